namespace NationalInstruments.PackageManagement.Api
{
    /// <summary>
    /// Contains the current download progree for WelviLin.
    /// </summary>
    public class WelviLinProgress
    {
        /// <summary>
        /// The current action.
        /// </summary>
        public WelviLinActionType ActionCode { get; set; }

        /// <summary>
        /// The percentage of the current action that has completed.
        /// </summary>
        public double PercentageCompleted { get; set; }

        /// <summary>
        /// Arguement to the progress (usually the current file being downloaded)
        /// </summary>
        public string Arg1 { get; set; }

        /// <summary>
        /// Arguement 2 to the progress
        /// </summary>
        public string Arg2 { get; set; }
    }
}
