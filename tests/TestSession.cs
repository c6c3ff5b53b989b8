using System;
using System.IO;
using Xunit;

// The native session is process-wide, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NationalInstruments.PackageManagement.Api.Tests
{
    /// <summary>
    /// A session of the native library on a configuration file in a new temporary folder.
    /// </summary>
    public sealed class TestSession : IDisposable
    {
        public TestSession(string configuration = "[config]\n")
        {
            Folder = Directory.CreateTempSubdirectory("welvilin-tests").FullName;
            ConfigurationPath = Path.Combine(Folder, "config.ini");
            File.WriteAllText(ConfigurationPath, configuration);
            PackageManager.ResetInstance();
            Assert.Equal(WelviLinResult.Success, Manager.InitializeSession(ConfigurationPath));
        }

        public string Folder { get; }

        public string ConfigurationPath { get; }

        public PackageManager Manager => PackageManager.Instance;

        /// <summary>
        /// Waits for a request that a PackageManager method started and returns its result.
        /// </summary>
        public static WelviLinResult Complete(WelviLinResult started, ClientLibraryRequest request)
        {
            Assert.Equal(WelviLinResult.Success, started);
            return request.WaitUntilRequestCompletes();
        }

        public void Dispose()
        {
            Manager.Dispose();
            PackageManager.ResetInstance();
            Directory.Delete(Folder, true);
        }
    }
}
