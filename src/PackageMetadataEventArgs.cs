namespace NationalInstruments.PackageManagement.Api
{
    /// <summary>
    /// Holds event arguments for the event handlers which handle the PackageMetadataAvailable event.
    /// </summary>
    public class PackageMetadataEventArgs : WelviLinEventArgs
    {
        /// <summary>
        /// The PackageMetadata object for the package associated with the Async callback.
        /// </summary>
        public PackageMetadata PackageMetadata { get; set; }
    }
}
