using System;
using System.Collections.Generic;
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

        /// <summary>
        /// Writes a feed folder holding a Packages file and returns its path.
        /// </summary>
        public string WriteFeed(string name, string packages)
        {
            string folder = Path.Combine(Folder, name);
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "Packages"), packages);
            return folder;
        }

        /// <summary>
        /// Writes a feed, adds it to the configuration and updates it.
        /// </summary>
        public void AddFeed(string name, string packages)
        {
            string uri = WriteFeed(name, packages);
            Assert.Equal(WelviLinResult.Success, Complete(Manager.AddRepositoryConfiguration(uri, name, null, out ClientLibraryRequest add), add));
            Assert.Equal(WelviLinResult.Success, Complete(Manager.UpdateRepository(name, null, out ClientLibraryRequest update), update));
        }

        public List<PackageMetadata> AvailablePackages()
        {
            var packages = new List<PackageMetadata>();
            EventHandler<PackageMetadataEventArgs> handler = (sender, e) => packages.Add(e.PackageMetadata);
            Manager.PackageMetadataAvailable += handler;
            Assert.Equal(WelviLinResult.Success, Complete(Manager.GetAvailablePackages(null, out ClientLibraryRequest request), request));
            Manager.PackageMetadataAvailable -= handler;
            return packages;
        }

        public List<RepositoryConfiguration> Feeds()
        {
            var feeds = new List<RepositoryConfiguration>();
            EventHandler<RepositoryConfigurationAvailableEventArgs> handler = (sender, e) => feeds.Add(e.RepositoryConfiguration);
            Manager.RepositoryConfigurationAvailable += handler;
            Assert.Equal(WelviLinResult.Success, Complete(Manager.GetRepositoryConfigurations(null, out ClientLibraryRequest request), request));
            Manager.RepositoryConfigurationAvailable -= handler;
            return feeds;
        }

        public void Dispose()
        {
            Manager.Dispose();
            PackageManager.ResetInstance();
            Directory.Delete(Folder, true);
        }
    }
}
