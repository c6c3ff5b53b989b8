/*
 * Drives the package manager singleton through one console session. It makes sure the
 * configuration file named on the command line exists and starts a session on it. It then adds and
 * updates the feed folder beside the executable and lists the feeds and the available packages.
 * Each listing attaches a handler to a manager event before starting the request, and Run blocks
 * until that request finishes, so output appears in call order. The install of viewer 1.0 is
 * simulated, its licenses are listed, and then it is performed with licenses accepted, followed by
 * listings of installed and upgradable packages before the manager is disposed.
 */
using System;
using System.IO;
using NationalInstruments.PackageManagement.Api;

namespace Example
{
    /// <summary>
    /// Adds the sample feed beside this program, lists what it holds, then simulates and performs
    /// the install of one package at its older version.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Cached once for all of Main; the Dispose call at the end of Main ends the session on
        /// this same object.
        /// </summary>
        private static readonly PackageManager Manager = PackageManager.Instance;

        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.WriteLine("usage: Example <configuration file>");
                // Exit code 2 marks a usage error, kept apart from the 1 that Fail returns for a
                // failed session start.
                return 2;
            }

            // InitializeSession refuses a path that does not exist, so a missing file is created
            // holding only an empty [config] section.
            if (!File.Exists(args[0]))
            {
                File.WriteAllText(args[0], "[config]\n");
            }

            WelviLinResult result = Manager.InitializeSession(args[0]);
            if (result != WelviLinResult.Success)
            {
                return Fail("InitializeSession", result);
            }

            // The feed is the folder named feed in the program's own output directory, so it has
            // to sit beside the executable.
            string feed = Path.Combine(AppContext.BaseDirectory, "feed");
            // Each manager call only starts a request; Run waits on the out request and reports
            // its final result. The feed has to be added under the name sample before
            // UpdateRepository can find it by that name.
            Run("add feed", Manager.AddRepositoryConfiguration(feed, "sample", null, out ClientLibraryRequest add), add);
            Run("update feed", Manager.UpdateRepository("sample", null, out ClientLibraryRequest update), update);

            Console.WriteLine("Feeds:");
            // Handlers are attached before the request that raises their event and stay attached
            // for the rest of Main, so any later request raising the same event also prints
            // through them.
            Manager.RepositoryConfigurationAvailable += (sender, e) =>
                Console.WriteLine($"  {e.RepositoryConfiguration.Name} -> {e.RepositoryConfiguration.Uri} (enabled: {e.RepositoryConfiguration.Enabled})");
            Run("list feeds", Manager.GetRepositoryConfigurations(null, out ClientLibraryRequest feeds), feeds);

            Console.WriteLine("Available packages:");
            Manager.PackageMetadataAvailable += (sender, e) =>
                Console.WriteLine($"  {e.PackageMetadata.PackageName} {e.PackageMetadata.Version}: {e.PackageMetadata.Description}");
            Run("list available packages", Manager.GetAvailablePackages(null, out ClientLibraryRequest available), available);

            // Package spec in name=version form; the same array drives the simulation, the license
            // listing and the real install.
            string[] install = { "viewer=1.0" };
            Console.WriteLine("Plan to install viewer 1.0:");
            Manager.PackageTransactionInfoAvailable += (sender, e) =>
                Console.WriteLine($"  {e.TransactionInfo.SolverTransactionType} {e.TransactionInfo.TargetPackage.PackageName} {e.TransactionInfo.TargetPackage.Version}");
            // The simulation only reports the planned steps through
            // PackageTransactionInfoAvailable; 0 passes no transaction flags.
            Run("simulate", Manager.SimulateTransactionInPackages(WelviLinSolverTransaction.Install, install, 0, null, out ClientLibraryRequest simulate), simulate);

            Console.WriteLine("EULAs to accept:");
            Manager.EulaDisplayInfoAvailable += (sender, e) =>
                Console.WriteLine($"  {e.EulaDisplayInfo.EulaPackageInfo.PackageName} ({e.EulaDisplayInfo.EulaContentType}): {e.EulaDisplayInfo.EulaFilePath}");
            // Passes empty arrays for the call's two other package lists.
            Run("list EULAs", Manager.ListDisplayableEulas(install, new string[0], new string[0], 0, null, out ClientLibraryRequest eulas), eulas);

            Console.WriteLine("Installing:");
            // Looks up a localized template by the action code's enum name and fills its {0} and
            // {1} with Arg1 and Arg2; for example, an ActionCode of TransactionProgress looks up
            // the key ActionTypeTransactionProgress.
            EventHandler<WelviLinProgressEventArgs> progress = (sender, e) =>
            {
                string text = WelviLinStrings.GetString("ActionType" + e.Progress.ActionCode, WelviLinLanguage.English);
                Console.WriteLine($"  [{e.Progress.PercentageCompleted,3}%] {string.Format(text, e.Progress.Arg1, e.Progress.Arg2)}");
            };
            Manager.RequestMadeProgress += progress;
            // AcceptLicenses lets the install go ahead with the licenses just listed; the enum is
            // cast because the call takes raw flag bits.
            Run("install", Manager.ExecuteTransactionInPackages(WelviLinSolverTransaction.Install, install, (uint)WelviLinTransactionFlag.AcceptLicenses, null, out ClientLibraryRequest performed), performed);
            // Unlike the listing handlers, the progress handler is detached after the install, so
            // the later listings print no progress lines.
            Manager.RequestMadeProgress -= progress;

            Console.WriteLine("Installed packages:");
            Manager.InstalledPackageMetadataAvailable += (sender, e) =>
                Console.WriteLine($"  {e.PackageMetadata.PackageName} {e.PackageMetadata.Version} from {e.PackageMetadata.RepositoryName}");
            Run("list installed packages", Manager.GetInstalledPackages(0, null, out ClientLibraryRequest installed), installed);

            Console.WriteLine("Upgradable packages:");
            Run("list upgradable packages", Manager.GetUpgradablePackages(0, null, out ClientLibraryRequest upgradable), upgradable);

            Manager.Dispose();
            return 0;
        }

        /// <summary>
        /// Waits for a started request and prints why it failed, if it did.
        /// </summary>
        private static void Run(string what, WelviLinResult started, ClientLibraryRequest request)
        {
            // A request whose start failed is never waited on, because a refused start hands back
            // no request; in that case the start code itself is reported.
            WelviLinResult result = started == WelviLinResult.Success ? request.WaitUntilRequestCompletes() : started;
            if (result != WelviLinResult.Success)
            {
                Fail(what, result);
            }
        }

        private static int Fail(string what, WelviLinResult result)
        {
            // Prints the manager's English description of the code together with the raw enum
            // name, and returns 1 for use as an exit code.
            Console.WriteLine($"  {what} failed: {Manager.GetErrorDescription(result, WelviLinLanguage.English)} ({result})");
            return 1;
        }
    }
}
