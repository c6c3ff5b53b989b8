using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;

namespace NationalInstruments.PackageManagement.Api
{

    /// <summary>
    /// Controls a transaction's behavior with flags. 
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1712:DoNotPrefixEnumValuesWithTypeName", Justification = "WelviLin nativecode not done yet")]
    public enum WelviLinTransactionFlag : uint
    {
        /// <summary>
        /// None
        /// </summary>
        None                         = 0,

        /// <summary>
        /// Force transaction
        /// </summary>
        [Description("Force transaction on locked packages")]
        ForceLocked                    = (1 << 0),

        /// <summary>
        /// Force removal of essential packages
        /// </summary>
        [Description("Force removal of essential packages")]
        ForceEssential                 = (1 << 1),

        /// <summary>
        /// Recursive operation on target
        /// </summary>
        [Description("Do recursive operation (usually to a folder)")]
        Recurse                        = (1 << 2),

        /// <summary>
        /// Create a new item and overwrite regardless of existence
        /// </summary>
        [Description("Create a new item (usually overwriting or truncating any existing item)")]
        Create                         = (1 << 3),

        /// <summary>
        /// Append to an existing item
        /// </summary>
        [Description("Append to an existing item")]
        Append                         = (1 << 4),

        /// <summary>
        /// Remove orphaned or unused entities
        /// </summary>
        [Description("Remove orphaned or unused entities")]
        AutoRemove                     = (1 << 5),

        /// <summary>
        /// Remove packages from the cache
        /// </summary>
        [Description("Remove packages from the system cache")]
        Purge                          = (1 << 6),

        /// <summary>
        /// Simulate a operation without affecting the system
        /// </summary>
        [Description("Operation is a simulation and will not affect the system")]
        Simulate                       = (1 << 7),

        /// <summary>
        /// Remove all packages
        /// </summary>
        [Description("Remove all the packages from the system")]
        RemoveAll                      = (1 << 8),

        /// <summary>
        /// Update all packages
        /// </summary>
        [Description("Upgrade all the packages from the system")]
        UpgradeAll                     = (1 << 9),

        /// <summary>
        /// Get recommendations and suggestions for the transaction, including already installed packages
        /// </summary>
        [Description("Get Recommendations and Suggestions for the current transaction, including already installed packages")]
        OutputTransactionRecommendations = (1 << 10),

        /// <summary>
        /// Requires UI in GUI mode
        /// </summary>
        [Description("If defined, the user interface is graphical (and not command-line)")]
        GuiMode                        = (1 << 11),

        /// <summary>
        /// User has accepted licenses
        /// </summary>
        [Description("Confirms that license agreements have been accepted")]
        AcceptLicenses               = (1 << 12),

        /// <summary>
        /// Use the cached system status
        /// </summary>
        [Description("If defined, the transaction will use the cached system status, incrementing the performance of certain transactions like ListInstalled. Use with care.")]
        UseCache                       = (1 << 13),

        /// <summary>
        /// Applies to the system and has to modify all user configurations.
        /// </summary>
        [Description("Transaction will modify all user confirations on the system.")]
        AppliesToSystem                = (1 << 14),

        /// <summary>
        /// Interactive mode to display any UI during the operation
        /// </summary>
        [Description("If defined, the user interface is running in interactive mode")]
        InteractiveMode                = (1 << 15),

        /// <summary>
        /// Errors that are caused by a forward incompatibility will be suppressed
        /// </summary>
        [Description("If defined, the user will suppress any errors caused by any forward incompatibility")]
        SuppressIncompatibilityErrors  = (1 << 16),
    };
}
