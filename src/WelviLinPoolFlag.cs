namespace NationalInstruments.PackageManagement.Api
{
    /// <summary>
    /// Bit flags for the dependency solver's pool. They travel through the PoolFlagMask and
    /// PoolFlagValues request options, so each bit has to keep its position.
    /// </summary>
    public enum WelviLinPoolFlag : uint
    {
        /// <summary>
        /// None sets no flag, leaving every pool behavior at its default.
        /// </summary>
        None = 0,
        /*
         * Promote the epoch of the providing dependency to the requesting dependency if it does not contain an epoch.
         * Used at some time in old rpm versions, modern systems should never need this.
         */
        [System.ComponentModel.Description("Promote the epoch of the providing dependency to the requesting dependency if it does not contain an epoch. Used at some time in old rpm versions, modern systems should never need this.")]
        PromoteEpoch = (1 << 0),

        /*
         * Disallow the installation of packages that conflict with themselves. Debian always allows self-conflicting
         * packages, rpm used to forbid them but switched to also allowing them recently.
         */
        [System.ComponentModel.Description("Disallow the installation of packages that conflict with themselves. Debian always allows self-conflicting packages, rpm used to forbid them but switched to also allowing them recently.")]
        ForbidSelfConflicts = (1 << 1),

        /*
         * Make obsolete type dependency match against provides instead of just the name and version of packages. Very
         * old versions of rpm used the name/version, then it got switched to provides and later switched back
         * again to just name/version.
         */
        [System.ComponentModel.Description("Make obsolete type dependency match against provides instead of just the name and version of packages. Very old versions of rpm used the name/version, then it got switched to provides and later switched back again to just name/version.")]
        ObsoleteUsesProvides = (1 << 2),

        /*
         * An implicit obsoletes is the internal mechanism to remove the old package on an update. The default is to
         * remove all packages with the same name, rpm-5 switched to also removing packages providing the same name.
         */
        [System.ComponentModel.Description("An implicit obsoletes is the internal mechanism to remove the old package on an update. The default is to remove all packages with the same name, rpm-5 switched to also removing packages providing the same name.")]
        ImplicitObsoleteUsesProvides = (1 << 3),

        /*
         * Rpm's multilib implementation (used in RedHat and Fedora) distinguishes between 32bit and 64bit packages
         * (the terminology is that they have a different color). If obsoleteusescolors is set, packages with
         * different colors will not obsolete each other.
         */
        [System.ComponentModel.Description("Rpm's multilib implementation (used in RedHat and Fedora) distinguishes between 32bit and 64bit packages (the terminology is that they have a different color). If obsoleteusescolors is set, packages with different colors will not obsolete each other.")]
        ObsoleteUsesColors = (1 << 4),

        /*
         * Same as POOL_FLAG_OBSOLETEUSESCOLORS, but used to find out if packages of the same name can be installed in
         * parallel. For current Fedora systems, POOL_FLAG_OBSOLETEUSESCOLORS should be false and
         * POOL_FLAG_IMPLICITOBSOLETEUSESCOLORS should be true (this is the default if FEDORA is defined when
         * libsolv is compiled).
         */
        [System.ComponentModel.Description("Same as POOL_FLAG_OBSOLETEUSESCOLORS, but used to find out if packages of the same name can be installed in parallel. For current Fedora systems, POOL_FLAG_OBSOLETEUSESCOLORS should be false and POOL_FLAG_IMPLICITOBSOLETEUSESCOLORS should be true (this is the default if FEDORA is defined when libsolv is compiled).")]
        ImplicitObsoleteUsesColors = (1 << 5),

        /*
         * New versions of rpm consider the obsoletes of installed packages when checking for dependency, thus you
         * may not install a package that is obsoleted by some other installed package, unless you also erase
         * the other package.
         */
        [System.ComponentModel.Description("New versions of rpm consider the obsoletes of installed packages when checking for dependency, thus you may not install a package that is obsoleted by some other installed package, unless you also erase the other package.")]
        NoInstalledObsoletes = (1 << 6),

        /*
         * Mandriva added a new field called distepoch that gets checked in version comparison if the
         * epoch/version/release of two packages are the same.
         */
        [System.ComponentModel.Description("Mandriva added a new field called distepoch that gets checked in version comparison if the epoch/version/release of two packages are the same.")]
        HaveDistEpoch = (1 << 7),

        /*
         * If a package is installed in multiversionmode, rpm used to ignore both the implicit obsoletes and the
         * obsolete dependency of a package. This was changed to ignoring just the implicit obsoletes, thus
         * you may install multiple versions of the same name, but obsoleted packages still get removed.
         */
        [System.ComponentModel.Description("If a package is installed in multiversionmode, rpm used to ignore both the implicit obsoletes and the obsolete dependency of a package. This was changed to ignoring just the implicit obsoletes, thus you may install multiple versions of the same name, but obsoleted packages still get removed.")]
        NoObsoletesMultiversion = (1 << 8),

        /*
         * Make the addfileprovides method only add files from the standard locations (i.e. the bin and etc
         * directories). This is useful if you have only few packages that use non-standard file dependencies,
         * but you still want the fast speed that addfileprovides generates.
         */
        [System.ComponentModel.Description("Make the addfileprovides method only add files from the standard locations (i.e. the bin and etc directories). This is useful if you have only few packages that use non-standard file dependencies, but you still want the fast speed that addfileprovides generates.")]
        AddFileProvidesFiltered = (1 << 9),

        /// <summary>
        /// Last defined bit; any new flag takes 1 &lt;&lt; 11.
        /// </summary>
        NoWhatProvidesAux = (1 << 10),
    }
}
