/*
 * Checks how WelviLinStrings turns stored templates into .NET format strings and which solver
 * solution values it refuses.
 */
using System;
using Xunit;

namespace NationalInstruments.PackageManagement.Api.Tests
{
    public class WelviLinStringsTests
    {
        [Fact]
        public void GetStringGivesTheTemplateInDotNetFormat()
        {
            Assert.Equal("Installing {0} to {1}", WelviLinStrings.GetString("ActionTypeInstalling", WelviLinLanguage.English));
        }

        /// <summary>
        /// Each %n% becomes {n-1}, so a repeated number maps to the same index and text without a
        /// placeholder is left as it is.
        /// </summary>
        [Theory]
        [InlineData("%2% before %1%", "{1} before {0}")]
        [InlineData("%1% and %1% then %2%", "{0} and {0} then {1}")]
        [InlineData("no placeholder", "no placeholder")]
        public void ToCSharpFormatRenumbersPlaceholders(string template, string expected)
        {
            Assert.Equal(expected, WelviLinStrings.ToCSharpFormat(template));
        }

        [Fact]
        public void GetSolverSolutionStringRefusesValuesOutOfItsRange()
        {
            Assert.Equal("Do not ask to install {0}", WelviLinStrings.GetSolverSolutionString(WelviLinSolverSolution.JobInstall, WelviLinLanguage.English));
            Assert.Equal("No available solution", WelviLinStrings.GetSolverSolutionString(WelviLinSolverSolution.JobNoSolution, WelviLinLanguage.English));
            // Assert.Throws demands exactly Exception, not a subclass, for both NotSet and
            // MaxCount.
            Assert.Throws<Exception>(() => WelviLinStrings.GetSolverSolutionString(WelviLinSolverSolution.NotSet, WelviLinLanguage.English));
            Assert.Throws<Exception>(() => WelviLinStrings.GetSolverSolutionString(WelviLinSolverSolution.MaxCount, WelviLinLanguage.English));
        }
    }
}
