/*
 * Exercises feed handling through the package manager: adding, editing and removing feed entries
 * in the configuration file, updating feeds from local Packages files, and reading the package
 * fields those files hold. Most tests build a TestSession, write Packages files into its temporary
 * folder and call manager methods through Run. Run asserts that each request started and returns
 * the result of waiting on it, so refusals are seen only as completion results. Results are
 * gathered through manager events or, in the lower-level tests, through a ClientLibraryRequest the
 * test opens itself with native callbacks set as options. One test builds a native warning record
 * by hand to check how it is read back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Xunit;

namespace NationalInstruments.PackageManagement.Api.Tests
{
    public class FeedTests
    {
        /// <summary>
        /// Sets every field the metadata test checks. The line starting with a space continues the
        /// Description, and the text ends with a newline so that another stanza can be appended
        /// after a blank line.
        /// </summary>
        private const string AlphaStanza =
            "Package: alpha\nSource: alpha-src\nVersion: 1.2.0-1\nSection: tools\nPriority: Optional\nArchitecture: x64\n" +
            "Essential: yes\nDepends: beta (>= 1.0), gamma | delta\nPre-Depends: pre\nRecommends: rec\nSuggests: sug\n" +
            "Breaks: brk\nConflicts: con\nProvides: prov\nReplaces: repl\nEnhances: enh\nInstalled-Size: 2048\n" +
            "Maintainer: Someone <someone@example.com>\nDescription: Alpha tool\n More about it.\nHomepage: https://example.com/alpha\n" +
            "Size: 1024\nFilename: pool/alpha_1.2.0-1.deb\nPlugin: file\nDisplayVersion: 1.2\nUserVisible: yes\nTags: tools\n" +
            "ReleaseNotes: Fixed things\nHardwareSupport: any\n";

        /// <summary>
        /// Matches the native warning callback; the warning pointer and count are read back with
        /// GeneralWarningInfo.MarshalList.
        /// </summary>
        private delegate bool WarningCallback(uint requestHandle, WelviLinRequestType requestType, WelviLinWarningType warningType, IntPtr warning, UIntPtr warningCount, IntPtr userData);

        /// <summary>
        /// Shorthand for TestSession.Complete: fails the test if the start call did not return
        /// Success, and otherwise returns the completed result.
        /// </summary>
        private static WelviLinResult Run(WelviLinResult started, ClientLibraryRequest request) => TestSession.Complete(started, request);

        [Fact]
        public void FeedsAreAddedEditedRemovedAndKeptInTheConfigurationFile()
        {
            using (var session = new TestSession())
            {
                var manager = session.Manager;
                // An empty Packages file is enough, since this test only touches the configuration
                // entry.
                string uri = session.WriteFeed("main", string.Empty);
                Assert.Equal(WelviLinResult.Success, Run(manager.AddRepositoryConfiguration(uri, "main", null, out var add), add));
                // The value no is accepted as false for Enabled, and an attribute name outside the
                // typed fields ends up in the Attributes map, as read back below.
                Assert.Equal(WelviLinResult.Success, Run(manager.EditRepositoryConfiguration("main", "Enabled", "no", null, out var disable), disable));
                Assert.Equal(WelviLinResult.Success, Run(manager.EditRepositoryConfiguration("main", "Mirror", "backup", null, out var attribute), attribute));

                // Restarting the session shows that the edits were written to the configuration
                // file.
                manager.FinalizeSession();
                manager.InitializeSession(session.ConfigurationPath);
                RepositoryConfiguration feed = Assert.Single(session.Feeds());
                Assert.Equal("main", feed.Name);
                Assert.Equal(uri, feed.Uri);
                Assert.False(feed.Enabled);
                // A feed added through the API reads back as configurable.
                Assert.True(feed.Configurable);
                Assert.Equal("backup", feed.Attributes["Mirror"]);

                Assert.Equal(WelviLinResult.Success, Run(manager.RemoveRepositoryConfiguration("main", null, out var remove), remove));
                Assert.Empty(session.Feeds());
            }
        }

        [Theory]
        [InlineData("/feeds/other", "", WelviLinResult.EmptyRepositoryName)]
        [InlineData("", "other", WelviLinResult.EmptyRepositoryUri)]
        [InlineData("/feeds/other", "main", WelviLinResult.RepositoryNameAlreadyTaken)]
        [InlineData("/feeds/main", "other", WelviLinResult.RepositoryUriAlreadyTaken)]
        public void AddRefusesAnEmptyOrTakenNameOrUri(string uri, string name, WelviLinResult expected)
        {
            // Starts with one feed, main at /feeds/main, so each row either clashes with it or
            // leaves a field empty; the count check shows that a refused add writes nothing.
            using (var session = new TestSession("[feed main]\nuri=/feeds/main\n"))
            {
                Assert.Equal(expected, Run(session.Manager.AddRepositoryConfiguration(uri, name, null, out var add), add));
                Assert.Single(session.Feeds());
            }
        }

        [Theory]
        [InlineData("missing", "Enabled", "true", WelviLinResult.RepositoryDoesNotExist)]
        [InlineData("fixed", "Enabled", "true", WelviLinResult.SettingNotConfigurable)]
        [InlineData("main", "Enabled", "maybe", WelviLinResult.AttributeValueNotValidBoolean)]
        [InlineData("main", "Uri", "", WelviLinResult.EmptyRepositoryUri)]
        public void EditRefusesWhatItCannotChange(string name, string attribute, string value, WelviLinResult expected)
        {
            // main is editable; fixed carries configurable=false, so edits to it fail with
            // SettingNotConfigurable while a bad value or an empty Uri on main is refused on its
            // own terms.
            using (var session = new TestSession("[feed main]\nuri=/feeds/main\n[feed fixed]\nuri=/feeds/fixed\nconfigurable=false\n"))
            {
                Assert.Equal(expected, Run(session.Manager.EditRepositoryConfiguration(name, attribute, value, null, out var edit), edit));
            }
        }

        [Fact]
        public void RemoveRefusesAnUnknownOrFixedFeed()
        {
            using (var session = new TestSession("[feed fixed]\nuri=/feeds/fixed\nconfigurable=false\n"))
            {
                Assert.Equal(WelviLinResult.RepositoryDoesNotExist, Run(session.Manager.RemoveRepositoryConfiguration("missing", null, out var unknown), unknown));
                // Both refusals are reported when the request completes, not at start.
                Assert.Equal(WelviLinResult.SettingNotConfigurable, Run(session.Manager.RemoveRepositoryConfiguration("fixed", null, out var fixedFeed), fixedFeed));
            }
        }

        [Fact]
        public void GetAvailablePackagesFillsEveryMemberFromTheStanza()
        {
            using (var session = new TestSession())
            {
                // The blank line between the stanzas starts a second package that has only a name
                // and a version.
                session.AddFeed("main", AlphaStanza + "\nPackage: beta\nVersion: 1.0\n");

                List<PackageMetadata> packages = session.AvailablePackages();

                Assert.Equal(new[] { "alpha", "beta" }, packages.ConvertAll(p => p.PackageName));
                PackageMetadata alpha = packages[0];
                Assert.Equal(("alpha-src", "1.2.0-1", "tools", "x64"), (alpha.Source, alpha.Version, alpha.Section, alpha.Architecture));
                Assert.Equal(WelviLinPriority.Optional, alpha.Priority);
                Assert.True(alpha.Essential);
                // Depends is split at commas, and an alternative written with | stays a single
                // entry.
                Assert.Equal(new[] { "beta (>= 1.0)", "gamma | delta" }, alpha.Depends);
                Assert.Equal(new[] { "pre", "rec", "sug", "brk", "con", "prov", "repl", "enh" },
                    new[] { alpha.PreDepends[0], alpha.Recommends[0], alpha.Suggests[0], alpha.Breaks[0], alpha.Conflicts[0], alpha.Provides[0], alpha.Replaces[0], alpha.Enhances[0] });
                // Both sizes are parsed as unsigned 64-bit numbers.
                Assert.Equal((2048UL, 1024UL), (alpha.InstalledSize, alpha.Size));
                Assert.Equal("Someone <someone@example.com>", alpha.Maintainer);
                // The continuation line is joined with a newline, and its leading space is
                // dropped.
                Assert.Equal("Alpha tool\nMore about it.", alpha.Description);
                Assert.Equal("https://example.com/alpha", alpha.Homepage);
                Assert.Equal("pool/alpha_1.2.0-1.deb", alpha.Filename);
                Assert.Equal(WelviLinPlugin.File, alpha.Plugin);
                // RepositoryName is filled from the feed's name rather than from any stanza field.
                Assert.Equal("main", alpha.RepositoryName);
                Assert.Equal(("1.2", "tools", "Fixed things", "any"), (alpha.DisplayVersion, alpha.Tags, alpha.ReleaseNotes, alpha.HardwareSupport));
                Assert.True(alpha.UserVisible);
                // Only the size of the Attributes map is pinned, not which fields fill it.
                Assert.Equal(5, alpha.Attributes.Count);
                // A package with no Depends line gives null, not an empty array.
                Assert.Null(packages[1].Depends);
            }
        }

        [Fact]
        public void OnlyEnabledUpdatedFeedsAreListedAndARemovedFeedLeavesThePool()
        {
            using (var session = new TestSession())
            {
                // main and extra are added and updated; later is only added and never updated.
                session.AddFeed("main", "Package: alpha\nVersion: 1.0\n");
                session.AddFeed("extra", "Package: beta\nVersion: 1.0\n");
                session.WriteFeed("later", "Package: gamma\nVersion: 1.0\n");
                Run(session.Manager.AddRepositoryConfiguration(Path.Combine(session.Folder, "later"), "later", null, out var add), add);
                Run(session.Manager.EditRepositoryConfiguration("extra", "Enabled", "false", null, out var disable), disable);
                // extra is left out because it is disabled, and later because it was never
                // updated, so only alpha remains.
                Assert.Equal(new[] { "alpha" }, session.AvailablePackages().ConvertAll(p => p.PackageName));

                // Removing main takes its packages out of the available pool, leaving nothing
                // listed.
                Run(session.Manager.RemoveRepositoryConfiguration("main", null, out var remove), remove);
                Assert.Empty(session.AvailablePackages());
            }
        }

        [Fact]
        public void UpdateRepositoryTakesAFeedFromTheConfigurationsAndAFileUri()
        {
            using (var session = new TestSession())
            {
                string folder = session.WriteFeed("main", "Package: alpha\nVersion: 1.0\n");
                // Adds the feed by its file URI instead of a plain path.
                Run(session.Manager.AddRepositoryConfiguration(new Uri(folder).AbsoluteUri, "main", null, out var add), add);
                var progress = new List<string>();
                // Records each progress step as its action code followed by Arg1.
                session.Manager.RequestMadeProgress += (sender, e) => progress.Add(e.Progress.ActionCode + " " + e.Progress.Arg1);

                RepositoryConfiguration feed = Assert.Single(session.Feeds());
                // This overload takes the configuration object read back from the manager rather
                // than a name.
                Assert.Equal(WelviLinResult.Success, Run(session.Manager.UpdateRepository(feed, null, out var update), update));

                Assert.Equal("alpha", Assert.Single(session.AvailablePackages()).PackageName);
                Assert.Contains("Updating main", progress);
                // The file URI is resolved to a local path: Arg1 names the Packages file inside
                // the feed folder.
                Assert.Contains("ReadingRepositoryMetadata " + Path.Combine(folder, "Packages"), progress);
            }
        }

        [Fact]
        public void UpdateRepositoryFailsForAMissingPackagesFileAndAnHttpFeed()
        {
            // empty points at a folder that has no Packages file, and web at an https URL; both
            // entries exist, unlike unknown.
            using (var session = new TestSession("[feed empty]\nuri=/nonexistent/feed\n[feed web]\nuri=https://example.com/feed\n"))
            {
                // Each case starts successfully and fails only on completion, each with its own
                // code.
                Assert.Equal(WelviLinResult.CannotLoadRepository, Run(session.Manager.UpdateRepository("empty", null, out var missing), missing));
                Assert.Equal(WelviLinResult.CouldNotDownloadRepository, Run(session.Manager.UpdateRepository("web", null, out var web), web));
                Assert.Equal(WelviLinResult.RepositoryDoesNotExist, Run(session.Manager.UpdateRepository("unknown", null, out var unknown), unknown));
            }
        }

        [Fact]
        public void AConfiguredProxyAsksForAuthenticationOnUpdate()
        {
            // Only a proxy server is configured; the feed itself is a local folder.
            using (var session = new TestSession("[config]\nproxy.server=http://proxy:3128\n"))
            {
                string uri = session.WriteFeed("main", "Package: alpha\nVersion: 1.0\n");
                Run(session.Manager.AddRepositoryConfiguration(uri, "main", null, out var add), add);
                // With no handler on ProxyAuthenticationRequired, the update fails with that code.
                Assert.Equal(WelviLinResult.ProxyAuthenticationRequired, Run(session.Manager.UpdateRepository("main", null, out var unhandled), unhandled));

                WelviLinProxyAuthenticationRequiredEventArgs asked = null;
                session.Manager.ProxyAuthenticationRequired += (sender, e) =>
                {
                    asked = e;
                    // Setting Handled lets the update continue, as the Success result below shows.
                    e.Handled = true;
                };
                Assert.Equal(WelviLinResult.Success, Run(session.Manager.UpdateRepository("main", null, out var handled), handled));
                // The event reports the feed URI being fetched and the configured proxy URL.
                Assert.Equal((uri, "http://proxy:3128"), (asked.RemoteUrl, asked.ProxyUrl));
            }
        }

        [Fact]
        public void AMalformedLineFailsTheUpdateThroughThePackageManager()
        {
            using (var session = new TestSession())
            {
                // The second line has no colon between name and value.
                string uri = session.WriteFeed("main", "Package: alpha\nno colon here\nVersion: 1.0\n");
                Run(session.Manager.AddRepositoryConfiguration(uri, "main", null, out var add), add);

                // Without a warning callback, the malformed line fails the whole update.
                Assert.Equal(WelviLinResult.MissingAttributeColonSeparator, Run(session.Manager.UpdateRepository("main", null, out var update), update));
                WelviLinException info = update.GetErrorInfo();
                Assert.Equal(WelviLinResult.MissingAttributeColonSeparator, info.Error);
                // The error info carries the offending line as its only argument.
                Assert.Equal(new[] { "no colon here" }, info.Args);
            }
        }

        [Fact]
        public void ACallersWarningCallbackAcceptsTheMalformedLine()
        {
            // The test owns this request, so it is disposed together with the session when the
            // using block ends.
            using (var session = new TestSession())
            using (var request = new ClientLibraryRequest())
            {
                string uri = session.WriteFeed("main", "Package: alpha\nno colon here\nVersion: 1.0\n");
                Run(session.Manager.AddRepositoryConfiguration(uri, "main", null, out var add), add);
                var warnings = new List<GeneralWarningInfo>();
                // Asserts that each warning is a general warning and collects count records from
                // the native array; returning true lets the update go on.
                WarningCallback onWarning = (handle, type, warningType, warning, count, userData) =>
                {
                    Assert.Equal(WelviLinWarningType.GeneralWarning, warningType);
                    warnings.AddRange(GeneralWarningInfo.MarshalList(warning, count));
                    return true;
                };

                // Options are set after Open and before Perform, which runs the update on this
                // request without going through a manager method.
                request.Open();
                request.SetOption(WelviLinRequestOption.RepositoryName, "main");
                request.SetOption(WelviLinRequestOption.OnCallbackWarning, onWarning);
                request.Perform(WelviLinRequestType.RepositoryUpdate);

                GeneralWarningInfo info = Assert.Single(warnings);
                Assert.Equal(WelviLinResult.MissingAttributeColonSeparator, info.Code);
                // LineNumber counts from 1, so the malformed text on the second line of Packages
                // gives 2.
                Assert.Equal((Path.Combine(uri, "Packages"), 2L), (info.FileName, info.LineNumber));
                Assert.Equal(new[] { "no colon here" }, info.Params);
                // The malformed line is skipped, and alpha still takes its version from the line
                // after it.
                PackageMetadata alpha = Assert.Single(session.AvailablePackages());
                Assert.Equal("1.0", alpha.Version);
                // Keeps the delegate reachable up to this point, because native code holds only a
                // function pointer to it.
                GC.KeepAlive(onWarning);
            }
        }

        [Fact]
        public void AWarningWithNoParametersAndANullListHasNoParams()
        {
            // Builds one native warning record by hand: a result code, a file name pointer, a
            // 64-bit line number and two null fields.
            IntPtr fileName = Marshal.StringToHGlobalUni("Packages");
            // The offsets assume 8-byte pointers: code at 0, file name at 8, line number at 16,
            // and the zeroed fields at 24 and 32, for 40 bytes in all.
            IntPtr warning = Marshal.AllocHGlobal(40);
            try
            {
                Marshal.WriteInt32(warning, 0, (int)WelviLinResult.MissingAttributeColonSeparator);
                Marshal.WriteIntPtr(warning, 8, fileName);
                Marshal.WriteInt64(warning, 16, 3L);
                Marshal.WriteIntPtr(warning, 24, IntPtr.Zero);
                Marshal.WriteIntPtr(warning, 32, IntPtr.Zero);

                // The record is read as an array holding one element.
                GeneralWarningInfo info = Assert.Single(GeneralWarningInfo.MarshalList(warning, (UIntPtr)1));
                Assert.Equal(("Packages", 3L), (info.FileName, info.LineNumber));
                // Zeroed parameter fields give an empty Params array rather than null.
                Assert.Empty(info.Params);
            }
            finally
            {
                // The record and the string are freed whether or not an assertion fails.
                Marshal.FreeHGlobal(warning);
                Marshal.FreeHGlobal(fileName);
            }
        }

        [Fact]
        public void ListFieldsReadsAControlFile()
        {
            using (var session = new TestSession())
            {
                // A single control file is parsed here, not a feed folder.
                string control = Path.Combine(session.Folder, "control");
                File.WriteAllText(control, "Package: alpha\nVersion: 2.0\nMaintainer: Someone\n");
                var fields = new List<PackageMetadata>();
                session.Manager.PackageFieldsAvailable += (sender, e) => fields.Add(e.PackageMetadata);

                // ListFields raises PackageFieldsAvailable once for the file's single stanza.
                Assert.Equal(WelviLinResult.Success, Run(session.Manager.ListFields(control, null, out var request), request));

                PackageMetadata alpha = Assert.Single(fields);
                Assert.Equal(("alpha", "2.0", "Someone"), (alpha.PackageName, alpha.Version, alpha.Maintainer));
            }
        }

        [Fact]
        public void ListFieldsRefusesAnEmptyOrMissingPath()
        {
            using (var session = new TestSession())
            {
                // An empty path and a path that does not exist give different errors.
                Assert.Equal(WelviLinResult.PackagePathCannotBeEmpty, Run(session.Manager.ListFields(string.Empty, null, out var empty), empty));
                Assert.Equal(WelviLinResult.InvalidPath, Run(session.Manager.ListFields(Path.Combine(session.Folder, "missing"), null, out var missing), missing));
            }
        }

        [Fact]
        public void BindEventsAndPerformTransactionRunsTheCallersOwnRequest()
        {
            using (var session = new TestSession())
            {
                string uri = session.WriteFeed("main", "Package: alpha\nVersion: 1.0\n");
                Run(session.Manager.AddRepositoryConfiguration(uri, "main", null, out var add), add);
                // Any object may serve as context; it comes back unchanged in the event args.
                var context = new object();
                WelviLinEventArgs completed = null;
                session.Manager.RequestCompleted += (sender, e) => completed = e;
                // The test opens the request and sets the feed name itself; the manager only binds
                // its events and starts it.
                var request = new ClientLibraryRequest();
                request.Open();
                request.SetOption(WelviLinRequestOption.RepositoryName, "main");

                // The request is passed by ref; the wait that follows gives its completion result.
                Assert.Equal(WelviLinResult.Success, session.Manager.BindEventsAndPerformTransaction(WelviLinRequestType.RepositoryUpdate, context, ref request));
                Assert.Equal(WelviLinResult.Success, request.WaitUntilRequestCompletes());

                // RequestCompleted carried the caller's context and the request type, and the
                // update filled the available pool.
                Assert.Same(context, completed.Context);
                Assert.Equal(WelviLinRequestType.RepositoryUpdate, completed.RequestType);
                Assert.Single(session.AvailablePackages());
            }
        }
    }
}
