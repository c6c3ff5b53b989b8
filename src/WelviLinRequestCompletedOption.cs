/*
 * Identifies the values of a completed request, and each Description names the native type of its
 * value. Numbering jumps from NotSet (0) straight to 14, and every array entry directly follows
 * its size entry.
 */
namespace NationalInstruments.PackageManagement.Api
{
    public enum WelviLinRequestCompletedOption : uint
    {
        // 0 is unused
        NotSet = 0,
        /// size_t
        [System.ComponentModel.Description("size_t")]
        SolverProblemsArraySize = 14,
        /// void pointer
        [System.ComponentModel.Description("object pointer")]
        SolverProblemsArray,
        /// size_t
        [System.ComponentModel.Description("size_t")]
        RecommendedPackagesArraySize,
        /// void pointer
        [System.ComponentModel.Description("object pointer")]
        RecommendedPackagesArray,
        /// size_t
        [System.ComponentModel.Description("size_t")]
        SuggestedPackagesArraySize,
        /// void pointer
        [System.ComponentModel.Description("object pointer")]
        SuggestedPackagesArray,
        /// bool
        [System.ComponentModel.Description("bool")]
        RebootNeeded,
        /// bool
        [System.ComponentModel.Description("bool")]
        ForwardIncompatibility,

        /// <summary>
        /// Counting up from 14 makes SolverProblemsArray 15, SuggestedPackagesArray 19,
        /// ForwardIncompatibility 21 and MaxCount 22.
        /// </summary>
        MaxCount
    }
}
