/*
 * Enumerates request kinds in pool, configuration, repository, package and complex groups. Only
 * NotSet and PoolListAvailablePackages have explicit values, 0 and 1. Every later member counts up
 * from there, so ConfigurationGet is 4, RepositoryCreateFromFileList 10, PackagePack 16,
 * ListDisplayableEulas 25, ComplexSolverTransaction 26 and MaxCount 27; inserting a member
 * anywhere shifts all the requests after it.
 */
using System.Collections.Generic;

namespace NationalInstruments.PackageManagement.Api
{
    public enum WelviLinRequestType : uint
    {
        // 0 is unused
        NotSet = 0,

        /* Pool */
        /// List the available packages
        PoolListAvailablePackages = 1,
        PoolListInstalledPackages,
        PoolListUpgradable,

        /* Configuration */
        ConfigurationGet,
        ConfigurationSet,
        ConfigurationRepositoryAdd,
        ConfigurationRepositoryRemove,
        ConfigurationRepositoryEdit,
        ConfigurationRepositoryList,

        /* Repository  */
        RepositoryCreateFromFileList,
        RepositoryCreateFromPackagesDirectory,
        RepositoryAddPackages,
        RepositoryCheck,
        RepositoryUpdate,
        RepositoryListPackages,

        /* Package */
        PackagePack,
        PackageUnpack,
        PackageListActions,
        PackageInvokeAction,
        PackageInstall,
        PackageUpgrade,
        PackageRemove,
        PackageDownload,
        PackageListFields,
        ListDisplayableEulas,

        /* Complex */
        ComplexSolverTransaction,
        MaxCount
    }
}
