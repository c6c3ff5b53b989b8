/*
 * Turns message keys into display text for a chosen language, using a static table of templates
 * whose placeholders are written one-based as %n%. GetString looks up the key and then the
 * language, and passes the template through ToCSharpFormat. ToCSharpFormat rewrites the
 * placeholders into zero-based {n} indexes, the style used by .NET composite formatting.
 * GetSolverSolutionString sits on top of GetString: it checks that a WelviLinSolverSolution value
 * is in range and maps it through a switch to a table key. The table is built once, and nothing
 * shown here writes to it afterwards, so every call converts an unchanged template again. Every
 * non-English entry is an empty string, so other languages give an empty result with no fallback
 * to English.
 */
#pragma warning disable 1591 // // Missing XML comment
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace NationalInstruments.PackageManagement.Api
{
    public static class WelviLinStrings
    {
        /// <summary>
        /// Maps a message key to its text for each language. Placeholders are written one-based as
        /// %n% and are converted by ToCSharpFormat every time a string is fetched. Each new entry
        /// needs an item for every WelviLinLanguage value that callers may pass, or GetString throws
        /// for the missing ones.
        /// </summary>
        private static Dictionary<string, Dictionary<WelviLinLanguage, string>> _strings = new Dictionary<string, Dictionary<WelviLinLanguage, string>>()
        {
            {
                "ActionTypeTransactionProgress", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Overall progress" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "ActionTypeSolverTransactionStepBegin", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Transaction step '%1%' began for package '%2%'" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "ActionTypeSolverTransactionStepEnd", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Transaction step '%1%' ended for package '%2%'" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "ActionTypeResolvingDependencies", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Resolving dependencies for %1%" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "ActionTypeInstalling", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Installing %1% to %2%" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "ActionTypeRemoving", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Removing %1%" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "ActionTypeMoving", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Moving %1% to %2%" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "ActionTypeCompressing", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Compressing %1% into %2%" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "ActionTypeDecompressing", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Decompressing %1% from %2%" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "ActionTypeActivating", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Executing %1%" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "ActionTypeDownloading", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Downloading %1% from %2%" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "ActionTypeValidatingDownload", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Validating Download %1%" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "ActionTypeUploading", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Uploading %1% to %2%" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "ActionTypeUpdating", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Updating %1% Cache" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "ActionTypeValidating", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Validating" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "ActionTypeReadingPackageMetadata", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Reading package metadata inside %1%" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "ActionTypeReadingRepositoryMetadata", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Reading feed metadata inside '%1%'" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "ActionTypeAddingPackageToRepository", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Adding '%1%' to feed" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "ActionTypeRemovingPackageFromRepository", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Removing '%1%' from feed" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "ActionTypeGettingEulaDisplayInfo", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Getting information for EULA '%1%'" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "PluginActionLaunchExecutable", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Launch" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "ClientLibraryAndCliNotSameVersion", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Warning: The client library version (%1%) and command line interface version (%2%) are not the same." },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "SolverSolutionInfarchKeep", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Keep %1% despite the inferior architecture" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "SolverSolutionInfarchInstall", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Install %1% despite the inferior architecture" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "SolverSolutionDistupgradeKeep", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Keep obsolete %1%" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "SolverSolutionDistupgradeInstall", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Install %1% from excluded feed" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "SolverSolutionBestKeep", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Keep old version of %1%" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "SolverSolutionBestInstall", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Install %1% despite the old version" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "SolverSolutionRemoval", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Allow uninstallation of %1%" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "SolverSolutionReplacement", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Allow replacement of %1% with %2%" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "SolverSolutionDowngrade", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Allow replacement of %1% with %2% (downgrade)" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "SolverSolutionNameChange", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Allow replacement of %1% with %2% (name change)" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "SolverSolutionArchChange", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Allow replacement of %1% with %2% (architecture change)" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "SolverSolutionVendorChange", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Allow replacement of %1% with %2% (vendor change)" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "SolverSolutionJobNoop", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Do not ask to do nothing" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "SolverSolutionJobInstallKeep", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Do not ask to keep %1% installed" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "SolverSolutionJobInstallKeepAll", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Do not ask to keep all packages installed" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "SolverSolutionJobInstall", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Do not ask to install %1%" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "SolverSolutionJobInstallAll", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Do not ask to install all packages" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "SolverSolutionJobInstallProvides", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Do not ask to install a package %1%" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "SolverSolutionJobInstallProvidesAll", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Do not ask to install a package that provides all packages" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "SolverSolutionJobInstallOneOf", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Do not ask to install one of %1%" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "SolverSolutionJobInstallOneOfAll", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Do not ask to install one of all packages" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "SolverSolutionJobRemove", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Do not ask to uninstall %1%" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "SolverSolutionJobRemoveAll", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Do not ask to uninstall all packages" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "SolverSolutionJobRemoveKeep", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Do not ask to keep %1% uninstalled" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "SolverSolutionJobRemoveKeepAll", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Do not ask to keep all packages uninstalled" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "SolverSolutionJobUpdate", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Do not ask to update %1%" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "SolverSolutionJobUpdateAll", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Do not ask to update all packages" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "SolverSolutionJobWeakenDeps", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Do not ask to break the dependencies of %1%" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "SolverSolutionJobWeakenDepsAll", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Do not ask to break the dependencies of all packages" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "SolverSolutionJobMultiversion", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Do not ask to multi-version %1%" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "SolverSolutionJobMultiversionAll", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Do not ask to multi-version all packages" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "SolverSolutionJobLock", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Do not ask to lock %1%" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "SolverSolutionJobLockAll", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Do not ask to lock all packages" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "SolverSolutionJobDistUpgrade", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Do not ask to dist upgrade %1%" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "SolverSolutionJobDistUpgradeAll", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Do not ask to dist upgrade all packages" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "SolverSolutionJobVerify", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Do not ask to verify %1%" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "SolverSolutionJobVerifyAll", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Do not ask to verify all packages" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "SolverSolutionJobDropOrphaned", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Do not ask to uninstall %1% if orphaned" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "SolverSolutionJobDropOrphanedAll", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Do not ask to uninstall all packages if orphaned" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "SolverSolutionJobUserInstalled", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Do not ask to regard %1% as userinstalled" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "SolverSolutionJobUserInstalledAll", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Do not ask to regard all packages as userinstalled" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "SolverSolutionJobUninstall", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Do not ask to allow uninstallation of %1%" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "SolverSolutionJobUninstallAll", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "Do not ask to allow uninstallation of all packages" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
            {
                "SolverSolutionJobNoSolution", new Dictionary<WelviLinLanguage, string>()
                {
                    { WelviLinLanguage.English, "No available solution" },
                    { WelviLinLanguage.French, "" },
                    { WelviLinLanguage.German, "" },
                    { WelviLinLanguage.Japanese, "" },
                    { WelviLinLanguage.Korean, "" },
                    { WelviLinLanguage.SimplifiedChinese, "" },
                }
            },
        };

        /// <summary>
        /// Gets the appropriately localized strings
        /// </summary>
        public static string GetString(string mnemonic, WelviLinLanguage language)
        {
            // The two indexers fail in order. An unknown mnemonic raises KeyNotFoundException from
            // the outer dictionary before the language is looked at. A language with no entry
            // under a known key raises the same exception from the inner dictionary. A null
            // mnemonic throws ArgumentNullException. Nothing is cached, so the template is
            // converted on every call. For a language whose template is empty, the conversion
            // finds no placeholders and returns the empty string unchanged.
            return ToCSharpFormat(_strings[mnemonic][language]);
        }

        /// <summary>
        /// Converts a template with one-based %n% markers into zero-based {n} indexes in two
        /// passes. The first pass turns each %n% into {n} and counts the occurrences. The second
        /// pass shifts {1}, {2} and so on down by one. For example, "Installing %1% to %2%" becomes
        /// "Installing {1} to {2}" after the first pass and "Installing {0} to {1}" after the
        /// second. Braces already in the text are left as they are and are not escaped. A null
        /// argument makes the first IsMatch call throw ArgumentNullException.
        /// </summary>
        public static string ToCSharpFormat(string cppFormatString)
        {
            // Counts occurrences, not distinct numbers, so "%1% and %1%" gives 2. The second pass
            // uses this count as the highest number it renumbers, so templates are expected to
            // number their placeholders consecutively from 1. A template that uses only %2% counts
            // 1 and keeps {2}.
            var numberOfPlaceholders = 0;
            // Matches a percent sign, one or more decimal digits and a closing percent sign,
            // capturing the digits as group 1. "%10%" matches as a whole, while "%%" and "%a%" do
            // not match and stay in the text. A new Regex object is built on every call.
            var regex = new Regex("%([0-9]+)%");
            // Each replacement removes the two percent signs of one match and adds none, so the
            // loop must end. An empty or placeholder-free template skips the loop and leaves the
            // count at zero.
            while (regex.IsMatch(cppFormatString))
            {
                // In a Regex replacement pattern, $1 stands for the captured digits, so %7%
                // becomes {7}. The braces are literal because this is an ordinary string, not an
                // interpolated one.
                var converted = "{$1}";
                // A count argument of 1 replaces only the leftmost match, which lets the loop
                // count occurrences one at a time. For "%1%2%3%", the first call gives "{1}2%3%"
                // and the second gives "{1}2{3}".
                cppFormatString = regex.Replace(cppFormatString, converted, 1);
                // Adds one for every replacement, including repeats of the same number.
                numberOfPlaceholders++;
            }
            // Runs upward from the first index so that renumbering never chains. Every {1} has
            // already become {0} before any new {1} is made from a {2}, so a later step never
            // touches a value an earlier step produced. Running downward would turn {2} into {1}
            // and then that {1} into {0}, merging two arguments into one.
            for (int i = 0; i < numberOfPlaceholders; i++)
            {
                // The escaped braces make the braces literal in the search pattern. For i = 0 the
                // pattern is \{1\}, which matches exactly {1} and not {10} or {11}, because the
                // closing brace must follow the digit directly.
                var find = @"\{" + (i + 1) + @"\}";
                // The target index is one lower, so the first argument becomes {0}, the second
                // {1}, and so on.
                var replace = "{" + i + "}";
                // The static Regex.Replace changes every occurrence, so a placeholder used twice
                // in a template is shifted in both places.
                cppFormatString = Regex.Replace(cppFormatString, find, replace);
            }
            // For "Transaction step '%1%' began for package '%2%'" the result is "Transaction step
            // '{0}' began for package '{1}'". A template without placeholders, such as
            // "Validating", comes back unchanged.
            return cppFormatString;
        }

        /// <summary>
        /// Validates the range of the value, picks the table key for it through the switch and
        /// fetches the text with GetString. It therefore inherits that method's lookups and
        /// placeholder conversion, so a language with no entry still throws KeyNotFoundException
        /// there. An out-of-range value raises a plain System.Exception, so a caller must catch
        /// Exception itself to handle it.
        /// </summary>
        public static string GetSolverSolutionString(WelviLinSolverSolution solverSolution, WelviLinLanguage language)
        {
            // NotSet (0), and values at or above MaxCount (45), are rejected before the switch.
            // Only values 1 through 44 can reach a lookup.
            if (solverSolution <= WelviLinSolverSolution.NotSet ||
                solverSolution >= WelviLinSolverSolution.MaxCount)
                throw new Exception("Invalid WelviLinSolverSolution");
            // Each case passes a key made of SolverSolution followed by the member's own name.
            // Adding a member therefore needs both a case here and a table entry under that key. A
            // case whose key is not in the table makes GetString throw KeyNotFoundException.
            switch (solverSolution)
            {
                // The Infarch templates take one argument, so the English text converts to a
                // string with a single {0} for the package.
                case WelviLinSolverSolution.InfarchKeep: return GetString("SolverSolutionInfarchKeep", language);
                case WelviLinSolverSolution.InfarchInstall: return GetString("SolverSolutionInfarchInstall", language);
                // The Distupgrade pair also takes one argument each, with %1% becoming {0}.
                case WelviLinSolverSolution.DistupgradeKeep: return GetString("SolverSolutionDistupgradeKeep", language);
                case WelviLinSolverSolution.DistupgradeInstall: return GetString("SolverSolutionDistupgradeInstall", language);
                // The Best pair takes one argument each. For example, "Keep old version of %1%"
                // becomes "Keep old version of {0}".
                case WelviLinSolverSolution.BestKeep: return GetString("SolverSolutionBestKeep", language);
                case WelviLinSolverSolution.BestInstall: return GetString("SolverSolutionBestInstall", language);
                // Removal takes one argument: "Allow uninstallation of {0}".
                case WelviLinSolverSolution.Removal: return GetString("SolverSolutionRemoval", language);
                // Replacement and the four variants after it are the only solver templates with
                // two arguments. "Allow replacement of %1% with %2%" becomes "Allow replacement of
                // {0} with {1}", so a caller formatting it must supply both values.
                case WelviLinSolverSolution.Replacement: return GetString("SolverSolutionReplacement", language);
                // Same two arguments as Replacement, with a downgrade suffix after the second
                // placeholder.
                case WelviLinSolverSolution.Downgrade: return GetString("SolverSolutionDowngrade", language);
                // Two arguments, with a name change suffix.
                case WelviLinSolverSolution.NameChange: return GetString("SolverSolutionNameChange", language);
                // Two arguments, with an architecture change suffix.
                case WelviLinSolverSolution.ArchChange: return GetString("SolverSolutionArchChange", language);
                // Two arguments, with a vendor change suffix.
                case WelviLinSolverSolution.VendorChange: return GetString("SolverSolutionVendorChange", language);
                // JobNoop has no placeholder, so its converted text equals the template as
                // written.
                case WelviLinSolverSolution.JobNoop: return GetString("SolverSolutionJobNoop", language);
                // From here the Job members come in pairs. The plain member takes one argument,
                // converted to {0}, and its All variant on the next case has no placeholder.
                case WelviLinSolverSolution.JobInstallKeep: return GetString("SolverSolutionJobInstallKeep", language);
                // No placeholder: the text already names all packages, so the conversion leaves it
                // unchanged.
                case WelviLinSolverSolution.JobInstallKeepAll: return GetString("SolverSolutionJobInstallKeepAll", language);
                // One argument: "Do not ask to install {0}".
                case WelviLinSolverSolution.JobInstall: return GetString("SolverSolutionJobInstall", language);
                case WelviLinSolverSolution.JobInstallAll: return GetString("SolverSolutionJobInstallAll", language);
                // One argument; the All variant that follows has none.
                case WelviLinSolverSolution.JobInstallProvides: return GetString("SolverSolutionJobInstallProvides", language);
                case WelviLinSolverSolution.JobInstallProvidesAll: return GetString("SolverSolutionJobInstallProvidesAll", language);
                // One argument, which is substituted for the set of choices in "one of {0}".
                case WelviLinSolverSolution.JobInstallOneOf: return GetString("SolverSolutionJobInstallOneOf", language);
                case WelviLinSolverSolution.JobInstallOneOfAll: return GetString("SolverSolutionJobInstallOneOfAll", language);
                // One argument: "Do not ask to uninstall {0}".
                case WelviLinSolverSolution.JobRemove: return GetString("SolverSolutionJobRemove", language);
                case WelviLinSolverSolution.JobRemoveAll: return GetString("SolverSolutionJobRemoveAll", language);
                // One argument; the All variant that follows has none.
                case WelviLinSolverSolution.JobRemoveKeep: return GetString("SolverSolutionJobRemoveKeep", language);
                case WelviLinSolverSolution.JobRemoveKeepAll: return GetString("SolverSolutionJobRemoveKeepAll", language);
                // One argument; the All variant that follows has none.
                case WelviLinSolverSolution.JobUpdate: return GetString("SolverSolutionJobUpdate", language);
                case WelviLinSolverSolution.JobUpdateAll: return GetString("SolverSolutionJobUpdateAll", language);
                // One argument: "Do not ask to break the dependencies of {0}".
                case WelviLinSolverSolution.JobWeakenDeps: return GetString("SolverSolutionJobWeakenDeps", language);
                case WelviLinSolverSolution.JobWeakenDepsAll: return GetString("SolverSolutionJobWeakenDepsAll", language);
                // One argument; the All variant that follows has none.
                case WelviLinSolverSolution.JobMultiversion: return GetString("SolverSolutionJobMultiversion", language);
                case WelviLinSolverSolution.JobMultiversionAll: return GetString("SolverSolutionJobMultiversionAll", language);
                // One argument; the All variant that follows has none.
                case WelviLinSolverSolution.JobLock: return GetString("SolverSolutionJobLock", language);
                case WelviLinSolverSolution.JobLockAll: return GetString("SolverSolutionJobLockAll", language);
                // One argument; the All variant that follows has none.
                case WelviLinSolverSolution.JobDistUpgrade: return GetString("SolverSolutionJobDistUpgrade", language);
                case WelviLinSolverSolution.JobDistUpgradeAll: return GetString("SolverSolutionJobDistUpgradeAll", language);
                // One argument; the All variant that follows has none.
                case WelviLinSolverSolution.JobVerify: return GetString("SolverSolutionJobVerify", language);
                case WelviLinSolverSolution.JobVerifyAll: return GetString("SolverSolutionJobVerifyAll", language);
                // One argument: "Do not ask to uninstall {0} if orphaned". The suffix stays after
                // the converted index.
                case WelviLinSolverSolution.JobDropOrphaned: return GetString("SolverSolutionJobDropOrphaned", language);
                case WelviLinSolverSolution.JobDropOrphanedAll: return GetString("SolverSolutionJobDropOrphanedAll", language);
                // One argument; the All variant that follows has none.
                case WelviLinSolverSolution.JobUserInstalled: return GetString("SolverSolutionJobUserInstalled", language);
                case WelviLinSolverSolution.JobUserInstalledAll: return GetString("SolverSolutionJobUserInstalledAll", language);
                // One argument; the All variant that follows has none.
                case WelviLinSolverSolution.JobUninstall: return GetString("SolverSolutionJobUninstall", language);
                case WelviLinSolverSolution.JobUninstallAll: return GetString("SolverSolutionJobUninstallAll", language);
                // JobNoSolution is the last case and takes no argument.
                case WelviLinSolverSolution.JobNoSolution: return GetString("SolverSolutionJobNoSolution", language);
            }
            // Reached only by an in-range value that matches none of the cases above, such as an
            // integer cast to the enum that no case lists. The result is then an empty string
            // rather than an exception. This is the same value a non-English lookup returns, so a
            // caller cannot tell the two apart by the result alone.
            return string.Empty;
        }
    }
}
