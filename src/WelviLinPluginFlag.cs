/*
 * Plugin and transaction flags are single bits from 1 to 32, so several can be set in one int and
 * tested one at a time; NotSet (0) means that none are set.
 */
namespace NationalInstruments.PackageManagement.Api
{
    public enum WelviLinPluginFlag : int
    {
        NotSet = 0, // indicating not set

        // What Package Manager will do after the transaction
        RebootNeededPostTransaction = 1 << 0,  // forces restart

        [System.ComponentModel.Description("if use cache is set, the transaction must return quickly")]
        UseCache = 1 << 1,

        [System.ComponentModel.Description("If defined, the user interface is running in interactive mode")]
        InteractiveMode = 1 << 2,

        [System.ComponentModel.Description("If defined, the user interface is graphical (and not command-line)")]
        GuiMode = 1 << 3,

        /// <summary>
        /// ForwardIncompatibility (16) and SuppressIncompatibilityErrors (32) are separate bits, so
        /// a value of 48 carries both at once.
        /// </summary>
        [System.ComponentModel.Description("If defined, legacy recorder is too old to load package data")]
        ForwardIncompatibility = 1 << 4,

        [System.ComponentModel.Description("If defined, agents will not throw when forward incompatibility errors are found")]
        SuppressIncompatibilityErrors = 1 << 5,
    }
}
