namespace NationalInstruments.PackageManagement.Api
{
    /// <summary>
    /// Holds event arguments for the event handlers which handle the ConfigurationKeyAvailable event.
    /// </summary>
    public class ConfigurationKeyAvailableEventArgs : WelviLinEventArgs
    {
        /// <summary>
        /// Gets or sets the event argument containing the ConfigurationKey object.
        /// </summary>
        public ConfigurationKey Configuration { get; set; }
    }
}
