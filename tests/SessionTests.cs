/*
 * Checks the manager's session lifecycle. FinalizeSession, Dispose and a failed InitializeSession
 * each leave the manager refusing requests; InitializeSession on an existing file, or
 * ResetInstance, brings it back into use.
 */
using System.IO;
using Xunit;

namespace NationalInstruments.PackageManagement.Api.Tests
{
    public class SessionTests
    {
        [Fact]
        public void FinalizeSessionEndsTheSessionAndInitializeSessionStartsItAgain()
        {
            using (var session = new TestSession())
            {
                Assert.Equal(WelviLinResult.Success, session.Manager.FinalizeSession());
                // Without a session, a start call is refused with InternalInvalidObjectState and
                // hands back no request.
                Assert.Equal(WelviLinResult.InternalInvalidObjectState, session.Manager.GetConfigurations(null, out ClientLibraryRequest refused));
                Assert.Null(refused);

                Assert.Equal(WelviLinResult.Success, session.Manager.InitializeSession(session.ConfigurationPath));
                Assert.Equal(WelviLinResult.Success, TestSession.Complete(session.Manager.GetConfigurations(null, out ClientLibraryRequest request), request));
            }
        }

        [Fact]
        public void DisposeFinalizesAndResetInstanceGivesANewInstance()
        {
            using (var session = new TestSession())
            {
                PackageManager first = PackageManager.Instance;
                // Dispose ends this instance's session, so its calls are refused from then on.
                first.Dispose();
                Assert.Equal(WelviLinResult.InternalInvalidObjectState, first.GetConfigurations(null, out _));

                // ResetInstance replaces the singleton, and the new instance needs its own
                // InitializeSession.
                PackageManager.ResetInstance();
                Assert.NotSame(first, PackageManager.Instance);
                Assert.Equal(WelviLinResult.Success, PackageManager.Instance.InitializeSession(session.ConfigurationPath));
            }
        }

        [Fact]
        public void AMissingConfigurationFileIsRefused()
        {
            using (var session = new TestSession())
            {
                string missing = Path.Combine(session.Folder, "missing.ini");
                // A missing file fails InitializeSession, and the manager is left with no session
                // to serve requests.
                Assert.Equal(WelviLinResult.FailedToOpenFile, session.Manager.InitializeSession(missing));
                Assert.Equal(WelviLinResult.InternalInvalidObjectState, session.Manager.GetConfigurations(null, out _));
            }
        }
    }
}
