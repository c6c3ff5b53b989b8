/*
 * Checks the manager's version comparison and error description calls, each in its own session
 * with no feed, including the exceptions thrown for bad input.
 */
using Xunit;

namespace NationalInstruments.PackageManagement.Api.Tests
{
    public class VersionAndErrorTests
    {
        /// <summary>
        /// An epoch before the colon outweighs the rest, and a higher revision after the hyphen
        /// sorts later. A tilde sorts before the plain version, and digit runs compare as numbers,
        /// so 1.10 is above 1.9. A missing revision equals "-0", and a trailing letter or "+b"
        /// makes the version later.
        /// </summary>
        [Theory]
        [InlineData("1:1.0", WelviLinCompareOperatorType.GreaterThan, "2.0", true)]
        [InlineData("1.0-2", WelviLinCompareOperatorType.GreaterThan, "1.0-1", true)]
        [InlineData("1.0~rc1", WelviLinCompareOperatorType.LessThan, "1.0", true)]
        [InlineData("1.10", WelviLinCompareOperatorType.LessThan, "1.9", false)]
        [InlineData("1.0", WelviLinCompareOperatorType.Equal, "1.0-0", true)]
        [InlineData("1.0", WelviLinCompareOperatorType.LessThanOrEqual, "1.0", true)]
        [InlineData("1.0a", WelviLinCompareOperatorType.NotEqual, "1.0", true)]
        [InlineData("1.0", WelviLinCompareOperatorType.GreaterThanOrEqual, "1.0+b", false)]
        public void CompareVersionsFollowsDebianOrdering(string version1, WelviLinCompareOperatorType compareOperator, string version2, bool satisfied)
        {
            using (var session = new TestSession())
            {
                Assert.Equal(satisfied, session.Manager.CompareVersions(version1, compareOperator, version2));
            }
        }

        [Fact]
        public void CompareVersionsRefusesAnInvalidOperatorAndAnEmptyVersion()
        {
            using (var session = new TestSession())
            {
                // MaxCount is not a usable operator, and an empty version string is refused; both
                // throw instead of returning false.
                var invalidOperator = Assert.Throws<WelviLinException>(() => session.Manager.CompareVersions("1.0", WelviLinCompareOperatorType.MaxCount, "2.0"));
                var emptyVersion = Assert.Throws<WelviLinException>(() => session.Manager.CompareVersions(string.Empty, WelviLinCompareOperatorType.Equal, "2.0"));

                Assert.Equal(WelviLinResult.CompareVersionsInvalidOperator, invalidOperator.Error);
                Assert.Equal(WelviLinResult.InvalidVersionString, emptyVersion.Error);
            }
        }

        [Fact]
        public void GetErrorDescriptionDescribesACodeAndANumberWithoutOne()
        {
            using (var session = new TestSession())
            {
                // With German requested the test expects the English sentence. A code with no
                // description gives "Error -1.", and language value 1 is rejected.
                Assert.Equal("The request was cancelled.", session.Manager.GetErrorDescription(WelviLinResult.UserCancelledRequest, WelviLinLanguage.German));
                Assert.Equal("Error -1.", session.Manager.GetErrorDescription((WelviLinResult)(-1), WelviLinLanguage.English));
                var badLanguage = Assert.Throws<WelviLinException>(() => session.Manager.GetErrorDescription(WelviLinResult.Success, (WelviLinLanguage)1));
                Assert.Equal(WelviLinResult.InternalBadArgument, badLanguage.Error);
            }
        }
    }
}
