/*
 * Runs the package manager's transaction calls against one fixed feed. Each test opens a session
 * on that feed and starts a request through the manager. It then passes the started result and its
 * request to TestSession.Complete to get the final result. Outcomes are read from the events the
 * manager raises (transaction info, installed metadata, progress, EULA info, request completion)
 * and from options on the completed request. Simulate attaches its handler for a single call only,
 * while several tests attach handlers that stay for the whole session, so later calls in those
 * tests keep adding to the same list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace NationalInstruments.PackageManagement.Api.Tests
{
    public class TransactionTests
    {
        /// <summary>
        /// Records are separated by a blank line. The feed has two versions each of app and lib:
        /// app 2.0 needs lib 2.0 and either helper-a or helper-b, and only helper-b exists. It also
        /// has recommends, suggests, reboot and compatibility fields, a package whose dependency
        /// nothing provides, and two packages that point at EULA packages, only one of which is
        /// present.
        /// </summary>
        private const string Feed =
            "Package: app\nVersion: 1.0\nDepends: lib (>= 1.0)\n\n" +
            "Package: app\nVersion: 2.0\nDepends: lib (>= 2.0), helper-a | helper-b\nRecommends: docs\nSuggests: extras, lib\n" +
            "RebootNeeded: yes\nCompatibilityVersion: 2\n\n" +
            "Package: lib\nVersion: 1.0\n\nPackage: lib\nVersion: 2.0\n\nPackage: helper-b\nVersion: 1.0\n\n" +
            "Package: docs\nVersion: 1.0\n\nPackage: extras\nVersion: 1.0\n\n" +
            "Package: broken\nVersion: 1.0\nDepends: nowhere (>= 3.0)\n\n" +
            "Package: licensed\nVersion: 1.0\nEula: eula-main\n\nPackage: unlicensed\nVersion: 1.0\nEula: eula-missing\n\n" +
            "Package: eula-main\nVersion: 1.0\nPlugin: eula\nFilename: eula/license.rtf\n";

        /// <summary>
        /// Cast once here so tests can pass it where the flags parameter is a uint.
        /// </summary>
        private const uint AcceptLicenses = (uint)WelviLinTransactionFlag.AcceptLicenses;

        /// <summary>
        /// Callers dispose the session through using. The feed is registered under the repository
        /// name "main", which shows up in installed-package strings and EULA paths.
        /// </summary>
        private static TestSession FeedSession()
        {
            var session = new TestSession();
            session.AddFeed("main", Feed);
            return session;
        }

        /// <summary>
        /// TestSession.Complete takes the result the start call returned together with its request
        /// and yields the result the tests compare.
        /// </summary>
        private static WelviLinResult Run(WelviLinResult started, ClientLibraryRequest request) => TestSession.Complete(started, request);

        /// <summary>
        /// Names may pin a version as "name=version". Flags are passed through unchanged, so 0 adds
        /// no behavior and AcceptLicenses is needed for a package that has a EULA.
        /// </summary>
        private static WelviLinResult Execute(TestSession session, WelviLinSolverTransaction transaction, uint flags, params string[] names)
        {
            return Run(session.Manager.ExecuteTransactionInPackages(transaction, names, flags, null, out var request), request);
        }

        private static List<string> Simulate(TestSession session, WelviLinSolverTransaction transaction, params string[] names)
        {
            var operations = new List<string>();
            // Describe turns each reported operation into one string, kept in the order the
            // manager raises them.
            EventHandler<PackageTransactionInfoAvailableEventArgs> handler = (sender, e) => operations.Add(Describe(e.TransactionInfo));
            session.Manager.PackageTransactionInfoAvailable += handler;
            // The simulation must succeed; on any other result the helper fails the assertion
            // instead of returning a partial list.
            Assert.Equal(WelviLinResult.Success, Run(session.Manager.SimulateTransactionInPackages(transaction, names, 0, null, out var request), request));
            // Detaching the handler stops later calls in the same test from appending to a list
            // the caller already holds.
            session.Manager.PackageTransactionInfoAvailable -= handler;
            return operations;
        }

        private static string Describe(PackageTransactionInfo info)
        {
            // The format is type, name, source version, ">" and target version, so an upgrade of
            // lib from 1.0 to 2.0 gives "Upgrade lib 1.0>2.0". For a fresh install the tests
            // expect the same version on both sides, as in "Install app 2.0>2.0".
            return info.SolverTransactionType + " " + info.TargetPackage.PackageName + " " + info.SourcePackage.Version + ">" + info.TargetPackage.Version;
        }

        private static List<string> Installed(TestSession session)
        {
            var packages = new List<string>();
            // Each entry is "name version repository", such as "lib 2.0 main".
            session.Manager.InstalledPackageMetadataAvailable += (sender, e) => packages.Add(e.PackageMetadata.PackageName + " " + e.PackageMetadata.Version + " " + e.PackageMetadata.RepositoryName);
            Assert.Equal(WelviLinResult.Success, Run(session.Manager.GetInstalledPackages(0, null, out var request), request));
            return packages;
        }

        [Fact]
        public void SimulateInstallTakesTheNewestVersionAndItsDependenciesAndChangesNothing()
        {
            using (var session = FeedSession())
            {
                // With no pin, app 2.0 is chosen, pulling in lib 2.0 and helper-b, the only
                // existing alternative in helper-a | helper-b. Each dependency is listed before
                // the package that needs it, and docs and extras are not added.
                Assert.Equal(new[] { "Install lib 2.0>2.0", "Install helper-b 1.0>1.0", "Install app 2.0>2.0" }, Simulate(session, WelviLinSolverTransaction.Install, "app"));
                // A simulation must leave the installed list empty and must not create the
                // ".installed" file next to the configuration path.
                Assert.Empty(Installed(session));
                Assert.False(File.Exists(session.ConfigurationPath + ".installed"));
            }
        }

        [Fact]
        public void SimulateShowsUpgradesDowngradesAndRemovalsOfDependents()
        {
            using (var session = FeedSession())
            {
                // Pinning lib=1.0 together with app=1.0 keeps lib at 1.0, which app 1.0's lib (>=
                // 1.0) accepts.
                Assert.Equal(WelviLinResult.Success, Execute(session, WelviLinSolverTransaction.Install, 0, "lib=1.0", "app=1.0"));

                // Upgrading app moves lib to 2.0 to meet app 2.0's lib (>= 2.0) and adds helper-b.
                Assert.Equal(new[] { "Upgrade lib 1.0>2.0", "Install helper-b 1.0>1.0", "Upgrade app 1.0>2.0" }, Simulate(session, WelviLinSolverTransaction.Upgrade, "app"));
                session.AddFeed("older", "Package: lib\nVersion: 0.9\n");
                // Once a second feed offers lib 0.9, pinning lib=0.9 is reported as a downgrade
                // from the installed 1.0.
                Assert.Equal(new[] { "Downgrade lib 1.0>0.9" }, Simulate(session, WelviLinSolverTransaction.Install, "lib=0.9"));
                // Removing lib also removes app, which depends on it, and the dependent is listed
                // first.
                Assert.Equal(new[] { "Remove app 1.0>1.0", "Remove lib 1.0>1.0" }, Simulate(session, WelviLinSolverTransaction.Remove, "lib"));
                // Pinning the version that is already installed yields no operations.
                Assert.Empty(Simulate(session, WelviLinSolverTransaction.Install, "lib=1.0"));
            }
        }

        [Fact]
        public void ExecuteInstallsUpgradesAndRemovesAndKeepsTheInstalledFile()
        {
            using (var session = FeedSession())
            {
                var progress = new List<string>();
                // Each progress code selects the English template named "ActionType" plus the
                // code, and Arg1 and Arg2 fill its {0} and {1}. This yields lines such as
                // "Installing app to <configuration path>.installed".
                session.Manager.RequestMadeProgress += (sender, e) => progress.Add(string.Format(WelviLinStrings.GetString("ActionType" + e.Progress.ActionCode, WelviLinLanguage.English), e.Progress.Arg1, e.Progress.Arg2));

                Assert.Equal(WelviLinResult.Success, Execute(session, WelviLinSolverTransaction.Install, 0, "app=1.0"));
                Assert.Contains("Transaction step 'install' began for package 'app'", progress);
                Assert.Contains("Installing app to " + session.ConfigurationPath + ".installed", progress);
                Assert.Contains("Transaction step 'install' ended for package 'app'", progress);
                // Installing app=1.0 without pinning lib takes the newest lib that meets lib (>=
                // 1.0), which is 2.0. Dependencies are listed first.
                Assert.Equal(new[] { "lib 2.0 main", "app 1.0 main" }, Installed(session));

                // Upgrading app to 2.0 adds helper-b. Removing helper-b then also takes app 2.0,
                // since no helper-a exists to meet its helper-a | helper-b, which leaves only lib.
                Assert.Equal(WelviLinResult.Success, Execute(session, WelviLinSolverTransaction.Upgrade, 0, "app"));
                Assert.Equal(WelviLinResult.Success, Execute(session, WelviLinSolverTransaction.Remove, 0, "helper-b"));
                Assert.Contains("Removing helper-b", progress);

                // Closing and reopening the session on the same configuration path shows that the
                // installed state survives outside the session.
                session.Manager.FinalizeSession();
                session.Manager.InitializeSession(session.ConfigurationPath);
                Assert.Equal(new[] { "lib 2.0 main" }, Installed(session));
            }
        }

        [Fact]
        public void GetUpgradablePackagesListsNewerVersionsOfTheGivenFeeds()
        {
            using (var session = FeedSession())
            {
                // The result is not checked here; this only leaves lib 1.0 and app 1.0 installed.
                Execute(session, WelviLinSolverTransaction.Install, 0, "lib=1.0", "app=1.0");
                session.AddFeed("next", "Package: lib\nVersion: 3.0\n");
                var upgrades = new List<string>();
                // This handler stays attached for the rest of the test, so the list is cleared
                // between calls.
                session.Manager.PackageTransactionInfoAvailable += (sender, e) => upgrades.Add(Describe(e.TransactionInfo));

                // With no repository filter every feed counts, so lib is offered 3.0 from the
                // "next" feed.
                Assert.Equal(WelviLinResult.Success, Run(session.Manager.GetUpgradablePackages(0, null, out var all), all));
                Assert.Equal(new[] { "Upgrade lib 1.0>3.0", "Upgrade app 1.0>2.0" }, upgrades);

                upgrades.Clear();
                // Restricting the search to "main" caps lib at 2.0, and a repository name no feed
                // uses fails with RepositoryDoesNotExist.
                Assert.Equal(WelviLinResult.Success, Run(session.Manager.GetUpgradablePackages(0, new[] { "main" }, null, out var main), main));
                Assert.Equal(new[] { "Upgrade lib 1.0>2.0", "Upgrade app 1.0>2.0" }, upgrades);
                Assert.Equal(WelviLinResult.RepositoryDoesNotExist, Run(session.Manager.GetUpgradablePackages(0, new[] { "unknown" }, null, out var unknown), unknown));
            }
        }

        [Fact]
        public void ExecuteComplexTransactionSimulatesAndPerformsAllThreeKinds()
        {
            using (var session = FeedSession())
            {
                // Setup only: lib 1.0 and extras are installed, with no result check.
                Execute(session, WelviLinSolverTransaction.Install, 0, "lib=1.0", "extras");
                var operations = new List<string>();
                session.Manager.PackageTransactionInfoAvailable += (sender, e) => operations.Add(Describe(e.TransactionInfo));
                string[] install = { "docs" }, remove = { "extras" }, upgrade = { "lib" };

                // With the Simulate flag, the complex transaction reports the removal first, then
                // the install, then the upgrade.
                Assert.Equal(WelviLinResult.Success, Run(session.Manager.ExecuteComplexTransaction(install, remove, upgrade, (uint)WelviLinTransactionFlag.Simulate, null, out var simulated), simulated));
                Assert.Equal(new[] { "Remove extras 1.0>1.0", "Install docs 1.0>1.0", "Upgrade lib 1.0>2.0" }, operations);

                Assert.Equal(WelviLinResult.Success, Run(session.Manager.ExecuteComplexTransaction(install, remove, upgrade, 0, null, out var performed), performed));
                // The count is still 3, so the performing call raised no further transaction info
                // events.
                Assert.Equal(3, operations.Count);
                // After the real run, extras is gone, docs is added and lib is at 2.0.
                Assert.Equal(new[] { "lib 2.0 main", "docs 1.0 main" }, Installed(session));
            }
        }

        [Fact]
        public void ListDisplayableEulasAndInstallingAPackageThatNeedsOne()
        {
            using (var session = FeedSession())
            {
                EulaDisplayInfo eula = null;
                session.Manager.EulaDisplayInfoAvailable += (sender, e) => eula = e.EulaDisplayInfo;
                // The second and third name lists are left empty so that only the install list is
                // considered.
                string[] none = new string[0];

                // Listing for "licensed" reports the EULA package it names. The file path is that
                // package's Filename field placed under the session folder and the feed name
                // "main", and the content type matches the file's "rtf" extension.
                Assert.Equal(WelviLinResult.Success, Run(session.Manager.ListDisplayableEulas(new[] { "licensed" }, none, none, 0, null, out var list), list));
                Assert.Equal("eula-main", eula.EulaPackageInfo.PackageName);
                Assert.Equal(Path.Combine(session.Folder, "main", "eula", "license.rtf"), eula.EulaFilePath);
                Assert.Equal("rtf", eula.EulaContentType);
                Assert.Equal("licensed", Assert.Single(eula.Packages).PackageName);
                // "unlicensed" names eula-missing, which no feed offers, so listing fails with
                // EulaDisplayPackagesNotFound.
                Assert.Equal(WelviLinResult.EulaDisplayPackagesNotFound, Run(session.Manager.ListDisplayableEulas(new[] { "unlicensed" }, none, none, 0, null, out var missing), missing));

                // Without AcceptLicenses the install is refused and nothing gets installed, while
                // the same request with the flag succeeds.
                Assert.Equal(WelviLinResult.EulasNotAccepted, Execute(session, WelviLinSolverTransaction.Install, 0, "licensed"));
                Assert.Empty(Installed(session));
                Assert.Equal(WelviLinResult.Success, Execute(session, WelviLinSolverTransaction.Install, AcceptLicenses, "licensed"));
            }
        }

        [Fact]
        public void InvokeActionInPackageLaunchesAnInstalledPackageOnly()
        {
            using (var session = FeedSession())
            {
                Execute(session, WelviLinSolverTransaction.Install, 0, "docs");
                var progress = new List<string>();
                // Progress here is recorded as the code and the first argument only, giving
                // entries such as "Activating docs".
                session.Manager.RequestMadeProgress += (sender, e) => progress.Add(e.Progress.ActionCode + " " + e.Progress.Arg1);

                Assert.Equal(WelviLinResult.Success, Run(session.Manager.InvokeActionInPackage(WelviLinPluginAction.LaunchExecutable, "docs", 0, null, out var launch), launch));
                Assert.Contains("Activating docs", progress);
                // lib is in the feed but not installed, so launching it gives PackageDoesNotExist.
                // A NotSet action is rejected as a bad argument.
                Assert.Equal(WelviLinResult.PackageDoesNotExist, Run(session.Manager.InvokeActionInPackage(WelviLinPluginAction.LaunchExecutable, "lib", 0, null, out var missing), missing));
                Assert.Equal(WelviLinResult.InternalBadArgument, Run(session.Manager.InvokeActionInPackage(WelviLinPluginAction.NotSet, "docs", 0, null, out var other), other));
            }
        }

        [Fact]
        public void AnUnsolvableTransactionReportsItsProblemsAndChainedCauses()
        {
            using (var session = FeedSession())
            {
                List<SolverProblem> problems = null;
                WelviLinResult completed = WelviLinResult.Success;
                // The handler reads the size option first and then asks for an array of exactly
                // that many problems.
                session.Manager.RequestCompleted += (sender, e) =>
                {
                    completed = e.Result;
                    e.Request.GetCompletedOption(WelviLinRequestCompletedOption.SolverProblemsArraySize, out long count);
                    e.Request.GetCompletedOption(WelviLinRequestCompletedOption.SolverProblemsArray, count, out problems);
                };

                // "ghost" is in no feed, and "broken" depends on nowhere (>= 3.0), which nothing
                // provides, so two problems are expected, in that order.
                Assert.Equal(WelviLinResult.UnsolvableTransaction, Execute(session, WelviLinSolverTransaction.Install, 0, "ghost", "broken"));

                Assert.Equal(WelviLinResult.UnsolvableTransaction, completed);
                Assert.Equal(2, problems.Count);
                Assert.Equal((WelviLinResult.SolverProblemJobUnknownPackage, "ghost"), (problems[0].ProblemResult, problems[0].RelationDependencyName));
                SolverProblem unmet = problems[1];
                Assert.Equal(WelviLinResult.SolverProblemNothingProvidesDependency, unmet.ProblemResult);
                Assert.Equal(("broken", "nowhere", ">=", "3.0"), (unmet.SourcePackage.PackageName, unmet.RelationDependencyName, unmet.RelationDependencyOperation, unmet.RelationDependencyVersion));
                // The only solution offered is to drop the job that installs broken. Its
                // template's {0} is filled with the solution's RelationDependencyName to produce
                // the expected sentence.
                SolverSolution solution = Assert.Single(unmet.Solutions);
                Assert.Equal((WelviLinSolverSolution.JobInstall, "broken"), (solution.Solution, solution.Package.PackageName));
                Assert.Equal("Do not ask to install broken", string.Format(WelviLinStrings.GetSolverSolutionString(solution.Solution, WelviLinLanguage.English), solution.RelationDependencyName));
            }
        }

        [Fact]
        public void GetErrorInfoChainsOneCausePerSolverProblem()
        {
            using (var session = FeedSession())
            {
                Assert.Equal(WelviLinResult.UnsolvableTransaction, Run(session.Manager.ExecuteTransactionInPackages(WelviLinSolverTransaction.Install, new[] { "ghost", "broken" }, 0, null, out var request), request));

                // The error info wraps the overall result with one chained exception per solver
                // problem, in problem order. The second carries the source package and the missing
                // dependency as its arguments.
                WelviLinException info = request.GetErrorInfo();

                Assert.Equal(WelviLinResult.UnsolvableTransaction, info.Error);
                Assert.Equal(new[] { WelviLinResult.SolverProblemJobUnknownPackage, WelviLinResult.SolverProblemNothingProvidesDependency }, info.ChainedExceptions.ConvertAll(e => e.Error));
                Assert.Equal(new[] { "broken", "nowhere" }, info.ChainedExceptions[1].Args);
            }
        }

        [Fact]
        public void AnInstallGivesRecommendationsSuggestionsRebootAndForwardIncompatibility()
        {
            using (var session = FeedSession())
            {
                // With lib 1.0 installed first, installing app picks app 2.0, which also upgrades
                // lib.
                Execute(session, WelviLinSolverTransaction.Install, 0, "lib=1.0");
                Assert.Equal(WelviLinResult.Success, Run(session.Manager.ExecuteTransactionInPackages(WelviLinSolverTransaction.Install, new[] { "app" }, 0, null, out var request), request));

                // Each array option is read after its size option, and that size is passed back
                // in.
                request.GetCompletedOption(WelviLinRequestCompletedOption.RecommendedPackagesArraySize, out long recommendedCount);
                request.GetCompletedOption(WelviLinRequestCompletedOption.RecommendedPackagesArray, recommendedCount, out List<PackageMetadata> recommended);
                request.GetCompletedOption(WelviLinRequestCompletedOption.SuggestedPackagesArraySize, out long suggestedCount);
                request.GetCompletedOption(WelviLinRequestCompletedOption.SuggestedPackagesArray, suggestedCount, out List<PackageMetadata> suggested);
                request.GetCompletedOption(WelviLinRequestCompletedOption.RebootNeeded, out bool rebootNeeded);
                request.GetCompletedOption(WelviLinRequestCompletedOption.ForwardIncompatibility, out bool forwardIncompatibility);

                // lib is also listed under Suggests in app 2.0, yet the suggested list is expected
                // to hold only extras.
                Assert.Equal("docs", Assert.Single(recommended).PackageName);
                Assert.Equal("extras", Assert.Single(suggested).PackageName);
                // Both flags are expected to be true for app 2.0, whose record carries
                // RebootNeeded and CompatibilityVersion fields.
                Assert.True(rebootNeeded);
                Assert.True(forwardIncompatibility);
                // Reading a boolean option into a string throws InternalBadArgument instead of
                // converting the value.
                var notAString = Assert.Throws<WelviLinException>(() => request.GetCompletedOption(WelviLinRequestCompletedOption.RebootNeeded, out string text));
                Assert.Equal(WelviLinResult.InternalBadArgument, notAString.Error);
            }
        }

        [Fact]
        public void ATransactionRefusesWhatItCannotDo()
        {
            using (var session = FeedSession())
            {
                // Nothing is installed yet, so removing app gives PackageDoesNotExist and
                // upgrading it is unsolvable. Pinning a version that no feed has is unsolvable as
                // well.
                Assert.Equal(WelviLinResult.PackageDoesNotExist, Execute(session, WelviLinSolverTransaction.Remove, 0, "app"));
                Assert.Equal(WelviLinResult.UnsolvableTransaction, Execute(session, WelviLinSolverTransaction.Upgrade, 0, "app"));
                Assert.Equal(WelviLinResult.UnsolvableTransaction, Execute(session, WelviLinSolverTransaction.Install, 0, "app=3.0"));
                // Reinstall is refused by the start call itself and no request is created, so the
                // result is checked without Run.
                Assert.Equal(WelviLinResult.InternalBadArgument, session.Manager.ExecuteTransactionInPackages(WelviLinSolverTransaction.Reinstall, new[] { "app" }, 0, null, out var request));
                Assert.Null(request);
            }
        }
    }
}
