/*
 * Lists the kinds of activity a package operation can report. Each member carries a Description
 * attribute whose text is a message template with positional markers %1% and %2% that stand for
 * arguments such as a package name or a path. Values are explicit and contiguous from 0 to 20 and
 * stored as uint, so an action can be passed around as a plain integer.
 */
namespace NationalInstruments.PackageManagement.Api
{
    public enum WelviLinActionType : uint
    {
        // unused at 0
        [System.ComponentModel.Description("Unset Value")]
        NotSet = 0,
        [System.ComponentModel.Description("Overall progress")]
        TransactionProgress = 1,
        [System.ComponentModel.Description("Transaction step '%1%' began for package '%2%'")]
        SolverTransactionStepBegin = 2,
        [System.ComponentModel.Description("Transaction step '%1%' ended for package '%2%'")]
        SolverTransactionStepEnd = 3,
        [System.ComponentModel.Description("Resolving dependencies for %1%")]
        ResolvingDependencies = 4,
        [System.ComponentModel.Description("Installing %1% to %2%")]
        Installing = 5,
        [System.ComponentModel.Description("Removing %1%")]
        Removing = 6,
        [System.ComponentModel.Description("Moving %1% to %2%")]
        Moving = 7,
        [System.ComponentModel.Description("Compressing %1% into %2%")]
        Compressing = 8,
        [System.ComponentModel.Description("Decompressing %1% from %2%")]
        Decompressing = 9,
        [System.ComponentModel.Description("Executing %1%")]
        Activating = 10,
        [System.ComponentModel.Description("Downloading %1% from %2%")]
        Downloading = 11,
        [System.ComponentModel.Description("Validating Download %1%")]
        ValidatingDownload = 12,
        [System.ComponentModel.Description("Uploading %1% to %2%")]
        Uploading = 13,
        [System.ComponentModel.Description("Updating %1% Cache")]
        Updating = 14,
        [System.ComponentModel.Description("Validating")]
        Validating = 15,
        [System.ComponentModel.Description("Reading package metadata inside %1%")]
        ReadingPackageMetadata = 16,
        [System.ComponentModel.Description("Reading feed metadata inside '%1%'")]
        ReadingRepositoryMetadata = 17,
        [System.ComponentModel.Description("Adding '%1%' to feed")]
        AddingPackageToRepository = 18,
        [System.ComponentModel.Description("Removing '%1%' from feed")]
        RemovingPackageFromRepository = 19,
        [System.ComponentModel.Description("Getting information for EULA '%1%'")]
        GettingEulaDisplayInfo = 20,

        /// <summary>
        /// MaxCount takes the next implicit value, 21, after GettingEulaDisplayInfo, so it equals
        /// the number of values 0 through 20 and is not an action itself; adding an action above it
        /// raises it by one.
        /// </summary>
        MaxCount
    }
}
