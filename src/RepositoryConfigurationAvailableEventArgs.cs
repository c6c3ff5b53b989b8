namespace NationalInstruments.PackageManagement.Api
{
    /// <summary>
    /// Holds event arguments for the event handlers which handle the RepositoryConfigurationAvailable event.
    /// </summary>
    public class RepositoryConfigurationAvailableEventArgs : WelviLinEventArgs
    {
        /// <summary>
        /// Gets or sets the event argument containing the Repository Configuration object.
        /// </summary>
        public RepositoryConfiguration RepositoryConfiguration { get; set; }
    }
}
