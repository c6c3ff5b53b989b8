/*
 * Checks three things: configuration keys are read from the session's file in file order,
 * SetConfiguration replaces or adds keys and writes them back so that a new session on the file
 * sees them, and an empty key name is refused when the request completes. A shared helper gathers
 * the keys through the ConfigurationKeyAvailable event.
 */
using System.Collections.Generic;
using Xunit;

namespace NationalInstruments.PackageManagement.Api.Tests
{
    public class ConfigurationTests
    {
        /// <summary>
        /// Collects every key the manager raises during one GetConfigurations request. The handler
        /// is never detached, so calling this twice on the same manager instance would collect each
        /// key twice.
        /// </summary>
        private static List<ConfigurationKey> GetConfigurations(TestSession session)
        {
            var keys = new List<ConfigurationKey>();
            session.Manager.ConfigurationKeyAvailable += (sender, e) => keys.Add(e.Configuration);
            // Complete asserts that the start returned Success and then waits, so any refusal
            // surfaces as the completion result.
            Assert.Equal(WelviLinResult.Success, TestSession.Complete(session.Manager.GetConfigurations(null, out ClientLibraryRequest request), request));
            return keys;
        }

        [Fact]
        public void GetConfigurationsRaisesTheFileKeysInOrder()
        {
            using (var session = new TestSession("[config]\ncache.dir=/tmp/cache\nlog.level=3\n"))
            {
                List<ConfigurationKey> keys = GetConfigurations(session);

                Assert.Equal(new[] { "cache.dir", "log.level" }, keys.ConvertAll(k => k.Key));
                Assert.Equal(new[] { "/tmp/cache", "3" }, keys.ConvertAll(k => k.Value));
            }
        }

        [Fact]
        public void SetConfigurationIsReadBackInANewSession()
        {
            using (var session = new TestSession("[config]\nlog.level=3\n"))
            {
                // The first call overwrites a key the file already has, and the second adds a key
                // the file lacks.
                Assert.Equal(WelviLinResult.Success, TestSession.Complete(session.Manager.SetConfiguration("log.level", "5", null, out ClientLibraryRequest replace), replace));
                Assert.Equal(WelviLinResult.Success, TestSession.Complete(session.Manager.SetConfiguration("proxy.server", "proxy:3128", null, out ClientLibraryRequest add), add));

                // Ending and restarting the session on the same path makes the keys come from the
                // file rather than from memory.
                session.Manager.FinalizeSession();
                session.Manager.InitializeSession(session.ConfigurationPath);
                List<ConfigurationKey> keys = GetConfigurations(session);

                // The replaced key keeps its place, and the new key follows it.
                Assert.Equal(new[] { "log.level=5", "proxy.server=proxy:3128" }, keys.ConvertAll(k => k.Key + "=" + k.Value));
            }
        }

        [Fact]
        public void AnEmptyKeyNameCompletesWithEmptyConfigAttributeName()
        {
            using (var session = new TestSession())
            {
                // Starts at Success so that the assertion below can only pass if RequestCompleted
                // fired with the failure.
                WelviLinResult completed = WelviLinResult.Success;
                session.Manager.RequestCompleted += (sender, e) => completed = e.Result;

                // The empty name is accepted at start and refused only when the request runs, so
                // the error arrives through both the wait and the event.
                WelviLinResult result = TestSession.Complete(session.Manager.SetConfiguration(string.Empty, "value", null, out ClientLibraryRequest request), request);

                Assert.Equal(WelviLinResult.EmptyConfigAttributeName, result);
                Assert.Equal(WelviLinResult.EmptyConfigAttributeName, completed);
            }
        }
    }
}
