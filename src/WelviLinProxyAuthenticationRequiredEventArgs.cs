namespace NationalInstruments.PackageManagement.Api
{
    /// <summary>
    /// Holds event arguments for the event handlers which handle the ProxyAuthenticationRequired event.
    /// </summary>
    public class WelviLinProxyAuthenticationRequiredEventArgs : WelviLinEventArgs
    {
        /// <summary>
        /// Gets or sets the URL of the remote repository for which authentication is requested.
        /// </summary>
        public string RemoteUrl { get; set; }

        /// <summary>
        /// Gets or sets the URL of the proxy server for which authentication is requested.
        /// </summary>
        public string ProxyUrl { get; set; }

        /// <summary>
        /// Gets or sets a boolean value indicating whether the authentication request is handled.
        /// </summary>
        public bool Handled { get; set; } = false;
    }
}
