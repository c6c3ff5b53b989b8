using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;

namespace NationalInstruments.PackageManagement.Api
{
  /// <summary>
  /// Solver solution
  /// </summary>
  [SuppressMessage("Microsoft.Naming", "CA1712:DoNotPrefixEnumValuesWithTypeName", Justification = "The prefix is needed here, its the only way to avoid conflicts.")]
  public enum WelviLinSolverSolution : uint
  {
    /// <summary>
    /// Solver Solution not set
    /// </summary>
    [Description("Solver Solution not set")]
    NotSet = 0,

    /// <summary>
    /// Keep arch
    /// </summary>
    [Description("Keep %1% despite the inferior architecture")]
    InfarchKeep = 1,
    /// <summary>
    /// Install arch
    /// </summary>
    [Description("Install %1% despite the inferior architecture")]
    InfarchInstall = 2,

    /// <summary>
    /// Distupgrade keep
    /// </summary>
    [Description("Keep obsolete %1%")]
    DistupgradeKeep = 3,
    /// <summary>
    /// Distupgrade Install
    /// </summary>
    [Description("Install %1% from excluded feed")]
    DistupgradeInstall = 4,

    /// <summary>
    /// Best Keep
    /// </summary>
    [Description("Keep old version of %1%")]
    BestKeep = 5,
    /// <summary>
    /// Best Install
    /// </summary>
    [Description("Install %1% despite the old version")]
    BestInstall = 6,

    /// <summary>
    /// Removal
    /// </summary>
    [Description("Allow uninstallation of %1%")]
    Removal = 7,
    /// <summary>
    /// Replacement
    /// </summary>
    [Description("Allow replacement of %1% with %2%")]
    Replacement = 8,
    /// <summary>
    /// Downgrade
    /// </summary>
    [Description("Allow replacement of %1% with %2% (downgrade)")]
    Downgrade = 9,

    /// <summary>
    /// Name Change
    /// </summary>
    [Description("Allow replacement of %1% with %2% (name change)")]
    NameChange = 10,
    /// <summary>
    /// Arch change
    /// </summary>
    [Description("Allow replacement of %1% with %2% (architecture change)")]
    ArchChange = 11,
    /// <summary>
    /// Vendor change
    /// </summary>
    [Description("Allow replacement of %1% with %2% (vendor change)")]
    VendorChange = 12,

    /// <summary>
    /// Job Noop
    /// </summary>
    [Description("Do not ask to do nothing")]
    JobNoop = 13,
    /// <summary>
    /// installKeep
    /// </summary>
    [Description("Do not ask to keep %1% installed")]
    JobInstallKeep = 14,
    /// <summary>
    /// installKeep all
    /// </summary>
    [Description("Do not ask to keep all packages installed")]
    JobInstallKeepAll = 15,
    /// <summary>
    /// install
    /// </summary>
    [Description("Do not ask to install %1%")]
    JobInstall = 16,
    /// <summary>
    /// install all
    /// </summary>
    [Description("Do not ask to install all packages")]
    JobInstallAll = 17,
    /// <summary>
    /// install Provides
    /// </summary>
    [Description("Do not ask to install a package %1%")]
    JobInstallProvides = 18,
    /// <summary>
    /// install Provides all
    /// </summary>
    [Description("Do not ask to install a package that provides all packages")]
    JobInstallProvidesAll = 19,
    /// <summary>
    /// installOnef
    /// </summary>
    [Description("Do not ask to install one of %1%")]
    JobInstallOneOf = 20,
    /// <summary>
    /// installOneof all
    /// </summary>
    [Description("Do not ask to install one of all packages")]
    JobInstallOneOfAll = 21,

    /// <summary>
    /// remove
    /// </summary>
    [Description("Do not ask to uninstall %1%")]
    JobRemove = 22,
    /// <summary>
    /// remove all
    /// </summary>
    [Description("Do not ask to uninstall all packages")]
    JobRemoveAll = 23,
    /// <summary>
    /// removeKeep
    /// </summary>
    [Description("Do not ask to keep %1% uninstalled")]
    JobRemoveKeep = 24,
    /// <summary>
    /// removeKeep all
    /// </summary>
    [Description("Do not ask to keep all packages uninstalled")]
    JobRemoveKeepAll = 25,

    /// <summary>
    /// update
    /// </summary>
    [Description("Do not ask to update %1%")]
    JobUpdate = 26,
    /// <summary>
    /// update all
    /// </summary>
    [Description("Do not ask to update all packages")]
    JobUpdateAll = 27,

    /// <summary>
    /// weakenDeps
    /// </summary>
    [Description("Do not ask to break the dependencies of %1%")]
    JobWeakenDeps = 28,
    /// <summary>
    /// weakenDeps all
    /// </summary>
    [Description("Do not ask to break the dependencies of all packages")]
    JobWeakenDepsAll = 29,

    /// <summary>
    /// multiversion
    /// </summary>
    [Description("Do not ask to multi-version %1%")]
    JobMultiversion = 30,
    /// <summary>
    /// multiversion all
    /// </summary>
    [Description("Do not ask to multi-version all packages")]
    JobMultiversionAll = 31,

    /// <summary>
    /// Lock
    /// </summary>
    [Description("Do not ask to lock %1%")]
    JobLock = 32,
    /// <summary>
    /// Lock all
    /// </summary>
    [Description("Do not ask to lock all packages")]
    JobLockAll = 33,

    /// <summary>
    /// Distupgrade
    /// </summary>
    [Description("Do not ask to dist upgrade %1%")]
    JobDistUpgrade = 34,
    /// <summary>
    /// Distupgrade all
    /// </summary>
    [Description("Do not ask to dist upgrade all packages")]
    JobDistUpgradeAll = 35,

    /// <summary>
    /// Verify
    /// </summary>
    [Description("Do not ask to verify %1%")]
    JobVerify = 36,
    /// <summary>
    /// Verify all
    /// </summary>
    [Description("Do not ask to verify all packages")]
    JobVerifyAll = 37,

    /// <summary>
    /// Dropped
    /// </summary>
    [Description("Do not ask to uninstall %1% if orphaned")]
    JobDropOrphaned = 38,
    /// <summary>
    /// Dropped all
    /// </summary>
    [Description("Do not ask to uninstall all packages if orphaned")]
    JobDropOrphanedAll = 39,

    /// <summary>
    /// User installed
    /// </summary>
    [Description("Do not ask to regard %1% as userinstalled")]
    JobUserInstalled = 40,
    /// <summary>
    /// User installed all
    /// </summary>
    [Description("Do not ask to regard all packages as userinstalled")]
    JobUserInstalledAll = 41,

    /// <summary>
    /// Allow
    /// </summary>
    [Description("Do not ask to allow uninstallation of %1%")]
    JobUninstall = 42,
    /// <summary>
    /// Allow all
    /// </summary>
    [Description("Do not ask to allow uninstallation of all packages")]
    JobUninstallAll = 43,

    /// <summary>
    /// No solution
    /// </summary>
    [Description("No available solution")]
    JobNoSolution = 44,

    /// <summary>
    /// Max count.
    /// </summary>
    MaxCount = 45
  }
}
