using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;

namespace NationalInstruments.PackageManagement.Api
{
    /// <summary>
    /// Flags to alter the solver behavior.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1712:DoNotPrefixEnumValuesWithTypeName", Justification = "WelviLin nativecode not done yet")]
    public enum WelviLinSolverFlag : uint
    {
        /// <summary>
        /// None
        /// </summary>
        None                      = 0,

        /// <summary>
        /// Allow the solver to downgrade packages without asking for confirmation (i.e. reporting a problem).
        /// </summary>
        [Description("Allow the solver to downgrade packages without asking for confirmation (i.e. reporting a problem).")]
        AllowDowngrade            = (1 << 0),

        /// <summary>
        /// Allow the solver to change the name of an installed package, i.e. install a package with a different
        /// name that obsoletes the installed package. This option is on by default.
        /// </summary>
        [Description("Allow the solver to change the name of an installed package, i.e. install a package with a different name that obsoletes the installed package. This option is on by default.")]
        AllowNameChange           = (1 << 1),

        /// <summary>
        /// Allow the solver to change the architecture of an installed package without asking for confirmation.
        /// Note that changes to/from noarch are always considered to be allowed.
        /// </summary>
        [Description("Allow the solver to change the architecture of an installed package without asking for confirmation. Note that changes to/from noarch are always considered to be allowed.")]
        AllowArchChange           = (1 << 2),

        /// <summary>
        /// Allow the solver to change the vendor of an installed package without asking for confirmation.
        /// Each vendor is part of one or more vendor equivalence classes, normally installed packages may
        /// only change their vendor if the new vendor shares at least one equivalence class.
        /// </summary>
        [Description("Allow the solver to change the vendor of an installed package without asking for confirmation. Each vendor is part of one or more vendor equivalence classes, normally installed packages may only change their vendor if the new vendor shares at least one equivalence class.")]
        AllowVendorChange         = (1 << 3),

        /// <summary>
        /// Allow the solver to erase installed packages to fulfill the jobs. This flag also includes the above
        /// flags. You may want to set this flag if you only have SOLVER_ERASE jobs, as in that case it's better
        /// for the user to check the transaction overview instead of approving every single package that needs
        /// to be erased.
        /// </summary>
        [Description("Allow the solver to erase installed packages to fulfill the jobs. This flag also includes the above flags. You may want to set this flag if you only have SOLVER_ERASE jobs, as in that case it's better for the user to check the transaction overview instead of approving every single package that needs to be erased.")]
        AllowUninstall            = (1 << 4),

        /// <summary>
        /// If multiple packages obsolete an installed package, the solver checks the provides of every such package
        /// and ignores all packages that do not provide the installed package name. Thus, you can have an official
        /// update candidate that provides the old name, and other packages that also obsolete the package but are
        /// not considered for updating. If you cannot use this feature, you can turn it off by setting this flag.
        /// </summary>
        [Description("If multiple packages obsolete an installed package, the solver checks the provides of every such package and ignores all packages that do not provide the installed package name. Thus, you can have an official update candidate that provides the old name, and other packages that also obsolete the package but are not considered for updating. If you cannot use this feature, you can turn it off by setting this flag.")]
        NoUpdateProvide           = (1 << 5),

        /// <summary>
        /// Make the solver aware of special provides of the form used in SUSE systems to support package splits.
        /// </summary>
        [Description("Make the solver aware of special provides of the form used in SUSE systems to support package splits.")]
        SplitProvides             = (1 << 6),

        /// <summary>
        /// Do not process optional (aka weak) dependencies.
        /// </summary>
        [Description("Do not process optional (aka weak) dependencies.")]
        IgnoreRecommended         = (1 << 7),

        /// <summary>
        /// Install recommended or supplemented packages even if they have no connection to the current transaction.
        /// You can use this feature to implement a simple way for the user to install new recommended packages that
        /// were not available in the past.
        /// </summary>
        [Description("Install recommended or supplemented packages even if they have no connection to the current transaction. You can use this feature to implement a simple way for the user to install new recommended packages that were not available in the past.")]
        AddAlreadyRecommended     = (1 << 8),

        /// <summary>
        /// Turn off the inferior architecture checking that is normally done by the solver. Normally, the
        /// solver allows only the installation of packages from the best architecture if a package is available
        /// for multiple architectures.
        /// </summary>
        [Description("Turn off the inferior architecture checking that is normally done by the solver. Normally, the solver allows only the installation of packages from the best architecture if a package is available for multiple architectures.")]
        NoInfArchCheck            = (1 << 9),

        /// <summary>
        /// Bit 10, value 1024. Bit positions must stay fixed, since callers combine these values
        /// with bitwise OR into one uint. This enum has no Flags attribute, so ToString on a
        /// combination returns the number rather than member names. For example, AllowDowngrade |
        /// AllowArchChange is 1 + 4 = 5, and ToString prints "5". This member carries "N/A" as its
        /// Description and has no summary. Any code that shows Description text to users will
        /// display "N/A" for it.
        /// </summary>
        [Description("N/A")]
        KeepExplicitObsoletes     = (1 << 10),

        /// <summary>
        /// Make the SOLVER_FORCEBEST job option consider only packages that meet the policies for installed packages,
        /// i.e. no downgrades, no architecture change, no vendor change (see the first flags of this section). If
        /// the flag is not specified, the solver will enforce the installation of the best package
        /// ignoring the installed packages, which may conflict with the set policy.
        /// </summary>
        [Description("Make the SOLVER_FORCEBEST job option consider only packages that meet the policies for installed packages, i.e. no downgrades, no architecture change, no vendor change (see the first flags of this section). If the flag is not specified, the solver will enforce the installation of the best package ignoring the installed packages, which may conflict with the set policy.")]
        BestObeyPolicy            = (1 << 11),

        /// <summary>
        /// Do not enable auto-targeting up update and distupgrade jobs. See the section on targeted updates for
        /// more information.
        /// </summary>
        [Description("Do not enable auto-targeting up update and distupgrade jobs. See the section on targeted updates for more information.")]
        NoAutoTarget              = (1 << 12),

        /// <summary>
        /// Like SOLVER_FLAG_ALLOW_DOWNGRADE, but used in distupgrade mode.
        /// </summary>
        [Description("Like SOLVER_FLAG_ALLOW_DOWNGRADE, but used in distupgrade mode.")]
        DupAllowDowngrade         = (1 << 13),

        /// <summary>
        /// Like SOLVER_FLAG_ALLOW_ARCHCHANGE, but used in distupgrade mode.
        /// </summary>
        [Description("Like SOLVER_FLAG_ALLOW_ARCHCHANGE, but used in distupgrade mode.")]
        DupAllowArchChange        = (1 << 14),

        /// <summary>
        /// Like SOLVER_FLAG_ALLOW_VENDORCHANGE, but used in distupgrade mode.
        /// </summary>
        [Description("Like SOLVER_FLAG_ALLOW_VENDORCHANGE, but used in distupgrade mode.")]
        DupAllowVendorChange      = (1 << 15),

        /// <summary>
        /// Like SOLVER_FLAG_ALLOW_NAMECHANGE, but used in distupgrade mode.
        /// </summary>
        [Description("Like SOLVER_FLAG_ALLOW_NAMECHANGE, but used in distupgrade mode.")]
        DupAllowNameChange        = (1 << 16),

        /// <summary>
        /// Do not allow orphaned packages to be deinstalled if they get in the way of resolving other packages.
        /// </summary>
        [Description("Do not allow orphaned packages to be deinstalled if they get in the way of resolving other packages.")]
        KeepOrphans               = (1 << 17),

        /// <summary>
        /// Ignore dependencies of orphaned packages that get in the way of resolving non-orphaned ones. Setting
        /// the flag might result in no longer working packages in case they are orphaned.
        /// </summary>
        [Description("Ignore dependencies of orphaned packages that get in the way of resolving non-orphaned ones. Setting the flag might result in no longer working packages in case they are orphaned.")]
        BreakOrphans              = (1 << 18),

        /// <summary>
        /// Resolve installed packages before resolving the given jobs. Setting this flag means that the solver
        /// will prefer picking a package version that fits the other installed packages over updating installed
        /// packages.
        /// </summary>
        [Description("Resolve installed packages before resolving the given jobs. Setting this flag means that the solver will prefer picking a package version that fits the other installed packages over updating installed packages.")]
        FocusInstalled            = (1 << 19),

        /// <summary>
        /// Turn on yum-like package split handling. See the yum documentation for more details.
        /// </summary>
        [Description("Turn on yum-like package split handling. See the yum documentation for more details.")]
        YumObsoletes              = (1 << 20),

        /// <summary>
        /// This is somewhat the opposite of SOLVER_FLAG_NO_UPDATEPROVIDE, Only packages that provied the
        /// installed package names are considered for updating.
        /// </summary>
        [Description("This is somewhat the opposite of SOLVER_FLAG_NO_UPDATEPROVIDE, Only packages that provied the installed package names are considered for updating.")]
        NeedUpdateProvide         = (1 << 21),
    }
}
