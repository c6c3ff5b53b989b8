namespace NationalInstruments.PackageManagement.Api
{
    /// <summary>
    /// Holds event arguments for the event handlers which handle the EulaDisplayInfoAvailable event.
    /// </summary>
    public class EulaDisplayInfoAvailableEventArgs : WelviLinEventArgs
    {
        /// <summary>
        /// Gets or sets the event argument containing the Eula Display Info object.
        /// </summary>
        public EulaDisplayInfo EulaDisplayInfo { get; set; }
    }
}
