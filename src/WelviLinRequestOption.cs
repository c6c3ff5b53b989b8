using System;

namespace NationalInstruments.PackageManagement.Api
{
    /// <summary>
    /// Values from 1 onward are implicit and in declaration order, so new options must go just
    /// before MaxCount to keep existing numbers stable. Each Description names the value type the
    /// option carries.
    /// </summary>
    public enum WelviLinRequestOption : uint
    {
        // 0 is unused
        NotSet = 0,
        /// A void pointer to a function
        [System.ComponentModel.Description("function pointer")]
        OnCallbackWarning = 1,
        /// A void pointer to a function
        [System.ComponentModel.Description("function pointer")]
        OnCallbackData,
        /// A void pointer to a function
        [System.ComponentModel.Description("function pointer")]
        OnCallbackProgress,
        /// A void pointer to a function
        [System.ComponentModel.Description("function pointer")]
        OnCallbackCompleted,
        /// A void pointer to user-defined data
        [System.ComponentModel.Description("object pointer")]
        UserData,
        /// string array
        [System.ComponentModel.Description("string array")]
        PackageNamesArray,
        /// string array
        [System.ComponentModel.Description("string array")]
        PackagePathsArray,
        /// string array
        [System.ComponentModel.Description("string array")]
        ComplexInstallPackageNamesArray,
        /// string array
        [System.ComponentModel.Description("string array")]
        ComplexInstallPackagePathsArray,
        /// string array
        [System.ComponentModel.Description("string array")]
        ComplexUpgradePackageNamesArray,
        /// string array
        [System.ComponentModel.Description("string array")]
        ComplexUpgradePackagePathsArray,
        /// string array
        [System.ComponentModel.Description("string array")]
        ComplexRemovePackageNamesArray,
        /// string array
        [System.ComponentModel.Description("string array")]
        ComplexRemovePackagePathsArray,
        /// string array
        [System.ComponentModel.Description("string array")]
        RepositoryNamesArray,
        /// unsigned long
        [System.ComponentModel.Description("unsigned long")]
        Flags,
        /// Char*
        [System.ComponentModel.Description("string")]
        SourceDirectory,
        /// Char*
        [System.ComponentModel.Description("string")]
        DestinationDirectory,
        /// Char*
        [System.ComponentModel.Description("string")]
        FileListPath,
        /// Char*
        [System.ComponentModel.Description("string")]
        PackageName,
        /// Char*
        [System.ComponentModel.Description("string")]
        PackagePath,
        /// unsigned long
        [System.ComponentModel.Description("unsigned long (WelviLinPluginAction)")]
        PackageAction,
        /// Char*
        [System.ComponentModel.Description("string")]
        RepositoryUri,
        /// Char*
        [System.ComponentModel.Description("string")]
        RepositoryName,
        /// Char*
        [System.ComponentModel.Description("string")]
        RepositoryDirectory,
        /// Char*
        [System.ComponentModel.Description("string")]
        PackagesDirectory,
        /// Char*
        [System.ComponentModel.Description("string")]
        ConfigurationAttributeName,
        /// Char*
        [System.ComponentModel.Description("string")]
        ConfigurationAttributeValue,
        /// bool
        [System.ComponentModel.Description("bool")]
        DownloadDependencies,
        /// Char*
        [System.ComponentModel.Description("string")]
        ProxyServer,
        /// Char*
        [System.ComponentModel.Description("string")]
        ProxyCredentials,
        /// Char*
        [System.ComponentModel.Description("string")]
        DisableValidations,
        /// unsigned long
        [System.ComponentModel.Description("unsigned long")]
        SolverFlagMask,
        /// unsigned long
        [System.ComponentModel.Description("unsigned long")]
        SolverFlagValues,
        /// unsigned long
        [System.ComponentModel.Description("unsigned long")]
        PoolFlagMask,
        /// unsigned long
        [System.ComponentModel.Description("unsigned long")]
        PoolFlagValues,

        /// <summary>
        /// MaxCount must stay last.
        /// </summary>
        MaxCount
    }
}
