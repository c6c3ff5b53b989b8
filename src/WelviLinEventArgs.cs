using System;
using System.Linq;

namespace NationalInstruments.PackageManagement.Api
{
    /// <summary>
    /// This class holds all of the information needed for the callback to an async call to the WelviLin API.
    /// </summary>
    public class WelviLinEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the ClientLibraryRequest object created during an async request to an API method.
        /// </summary>
        public ClientLibraryRequest Request { get; set; }

        /// <summary>
        /// Gets the type of the async request.
        /// </summary>
        public WelviLinRequestType RequestType { get; set; }

        /// <summary>
        /// Gets the context that was passed in async method call.
        /// </summary>
        public object Context { get; set; }

        /// <summary>
        /// Gets the result from the WelviLin API async request.
        /// </summary>
        public WelviLinResult Result { get; set; }
    }
}
