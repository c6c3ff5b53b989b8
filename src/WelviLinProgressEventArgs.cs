using System;

namespace NationalInstruments.PackageManagement.Api
{
    /// <summary>
    /// Holds event arguments for the event handlers which handle the WelviLinProgressAvailable event.
    /// </summary>
    public class WelviLinProgressEventArgs : WelviLinEventArgs
    {
        /// <summary>
        /// Progress information for a given API call.
        /// </summary>
        public WelviLinProgress Progress { get; set; }
    }
}
