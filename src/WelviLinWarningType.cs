using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;

namespace NationalInstruments.PackageManagement.Api
{
    /// <summary>
    /// Types of warnings.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1712:DoNotPrefixEnumValuesWithTypeName", Justification = "WelviLin nativecode not done yet")]
    public enum WelviLinWarningType : uint
    {
        /// <summary>
        /// A warning of some kind.
        /// </summary>
        [Description("Indicates a general warning. Uses warning struct WELVILIN_GENERAL_WARNING_INFO.")]
        GeneralWarning = 0,

        /// <summary>
        /// Proxy authentication required
        /// </summary>
        [Description("Indicates that a file request needs proxy credentials to continue. Uses warning struct WELVILIN_PROXY_AUTHENTICATION_REQUIRED_INFO.")]
        ProxyAuthenticationRequired = 1,

        /// <summary>
        /// Max count
        /// </summary>
        MaxCount = 2,
    }
}
