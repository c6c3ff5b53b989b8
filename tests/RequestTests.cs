/*
 * Tests how ClientLibraryRequest objects behave, both when the package manager starts them and
 * when a test drives one directly with native callbacks. They check that events carry the caller's
 * context and request, and that cancelling from a handler stops the request. They also cover the
 * Open, Perform, PerformAsync, Reset and Close sequence with its IsCompleted state, and the error
 * info of a failed request. Raw callbacks must match the native signatures declared here and be
 * kept alive while native code may call them.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace NationalInstruments.PackageManagement.Api.Tests
{
    public class RequestTests
    {
        /// <summary>
        /// Native data callback; each call passes one record through data, read here as a
        /// configuration key.
        /// </summary>
        private delegate WelviLinResult DataCallback(uint requestHandle, WelviLinRequestType requestType, IntPtr data, uint dataLen, IntPtr userData);

        /// <summary>
        /// Native completion callback, which receives the request's final result.
        /// </summary>
        private delegate void CompletedCallback(uint requestHandle, WelviLinRequestType requestType, WelviLinResult result, IntPtr userData);

        [Fact]
        public void EventsCarryTheCallersContext()
        {
            using (var session = new TestSession())
            {
                var context = new object();
                var progress = new List<double>();
                WelviLinEventArgs completed = null;
                session.Manager.RequestMadeProgress += (sender, e) =>
                {
                    Assert.Same(context, e.Context);
                    Assert.Equal(WelviLinActionType.TransactionProgress, e.Progress.ActionCode);
                    progress.Add(e.Progress.PercentageCompleted);
                };
                session.Manager.RequestCompleted += (sender, e) => completed = e;

                TestSession.Complete(session.Manager.GetConfigurations(context, out ClientLibraryRequest request), request);

                // A configuration read reports exactly two progress steps, at 0 and at 100
                // percent.
                Assert.Equal(new[] { 0.0, 100.0 }, progress);
                Assert.Same(context, completed.Context);
                // The request in the event is the same object the out parameter returned.
                Assert.Same(request, completed.Request);
                Assert.Equal(WelviLinRequestType.ConfigurationGet, completed.RequestType);
                Assert.Equal(WelviLinResult.Success, completed.Result);
            }
        }

        [Fact]
        public void CancelFromAnEventHandlerStopsTheRequest()
        {
            // Three keys, so that stopping after the first is visible.
            using (var session = new TestSession("[config]\na=1\nb=2\nc=3\n"))
            {
                int keys = 0;
                session.Manager.ConfigurationKeyAvailable += (sender, e) =>
                {
                    keys++;
                    // Cancelling inside the first key's handler stops delivery of the other two
                    // and makes the request end with UserCancelledRequest.
                    e.Request.Cancel();
                };

                WelviLinResult result = TestSession.Complete(session.Manager.GetConfigurations(null, out ClientLibraryRequest request), request);

                Assert.Equal(WelviLinResult.UserCancelledRequest, result);
                Assert.Equal(1, keys);
            }
        }

        [Fact]
        public void ARequestUsedDirectlyPerformsWaitsResetsAndCloses()
        {
            using (var session = new TestSession("[config]\na=1\nb=2\n"))
            using (var request = new ClientLibraryRequest())
            {
                var keys = new List<string>();
                var completions = new List<WelviLinResult>();
                DataCallback onData = (handle, type, data, length, userData) =>
                {
                    keys.Add(new ConfigurationKey(data).Key);
                    return WelviLinResult.Success;
                };
                CompletedCallback onCompleted = (handle, type, result, userData) => completions.Add(result);

                // Callbacks are set as options after Open and before the request is performed.
                request.Open();
                request.SetOption(WelviLinRequestOption.OnCallbackData, onData);
                request.SetOption(WelviLinRequestOption.OnCallbackCompleted, onCompleted);
                Assert.False(request.IsCompleted);
                // Perform blocks until the request finishes, so IsCompleted is already true and
                // both keys have arrived.
                request.Perform(WelviLinRequestType.ConfigurationGet);
                Assert.True(request.IsCompleted);
                Assert.Equal(new[] { "a", "b" }, keys);

                // PerformAsync returns at once and the wait gives the result; this second run adds
                // a and b again, making four keys.
                request.PerformAsync(WelviLinRequestType.ConfigurationGet);
                Assert.Equal(WelviLinResult.Success, request.WaitUntilRequestCompletes());
                Assert.True(request.IsCompleted);
                Assert.Equal(4, keys.Count);

                // Reset clears the completion state and also drops the callbacks: the next Perform
                // adds no key and no completion, so only two completions are recorded.
                request.Reset();
                Assert.False(request.IsCompleted);
                request.Perform(WelviLinRequestType.ConfigurationGet);
                Assert.Equal(4, keys.Count);
                Assert.Equal(new[] { WelviLinResult.Success, WelviLinResult.Success }, completions);

                // Close invalidates the handle and clears IsCompleted.
                request.Close();
                Assert.Equal(Constants.WelviLinInvalidRequestHandle, request.Handle);
                Assert.False(request.IsCompleted);
                // Keeps both delegates reachable until after every native call that could invoke
                // them.
                GC.KeepAlive(onData);
                GC.KeepAlive(onCompleted);
            }
        }

        [Fact]
        public void GetErrorInfoTellsWhyARequestFailed()
        {
            using (var session = new TestSession())
            using (var request = new ClientLibraryRequest())
            {
                request.Open();
                // Sets a value but no attribute name.
                request.SetOption(WelviLinRequestOption.ConfigurationAttributeValue, "value");
                // A synchronous Perform reports failure by throwing a WelviLinException, and
                // GetErrorInfo afterwards returns the same error.
                var failed = Assert.Throws<WelviLinException>(() => request.Perform(WelviLinRequestType.ConfigurationSet));
                WelviLinException info = request.GetErrorInfo();

                Assert.Equal(WelviLinResult.EmptyConfigAttributeName, failed.Error);
                Assert.Equal(WelviLinResult.EmptyConfigAttributeName, info.Error);

                // The value set earlier stays on the request, so adding the name lets Perform
                // succeed and returns the error info to Success.
                request.SetOption(WelviLinRequestOption.ConfigurationAttributeName, "name");
                request.Perform(WelviLinRequestType.ConfigurationSet);
                Assert.Equal(WelviLinResult.Success, request.GetErrorInfo().Error);
            }
        }
    }
}
