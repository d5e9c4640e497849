using WinSkattMainClass;
using Xunit;
using Constants = CoreSharedConstants.Constants;

namespace GaltaTra.Tests
{
    // Pieces of the users' jobs that run without WPF and that no other test covers (the rest of
    // each job is followed through the code instead).
    public class JobsTests
    {
        // Backups: the internal and external backup timers take their period from the interval
        // the settings guide stores (its list texts are the registry values). Every label the
        // guide offers gives a period; "Ingen kopiering" gives none, and the timers are then not
        // made (a timer of 0 ms cannot be made).
        [Fact]
        public void BackupTimersTakeTheirPeriodFromTheSettingsGuidesLabels()
        {
            const double minute = 60 * 1000, hour = 60 * minute;
            Assert.Equal(new[] { 5 * minute, 15 * minute, 30 * minute, hour, 4 * hour, 8 * hour },
                new[] { "5 minuter", "15 minuter", "30 minuter", "1 timme", "4 timmar", "8 timmar" }
                    .Select(Constants.GetInternInterval));
            Assert.Equal(new[] { 8 * hour, 24 * hour, 48 * hour },
                new[] { "8 timmar", "1 dygn", "2 dygn" }.Select(Constants.GetExternInterval));
            Assert.Equal(0, Constants.GetInternInterval("Ingen kopiering"));
            Assert.Equal(0, Constants.GetExternInterval("Ingen kopiering"));
        }

        // Securities: the portfolio and K4 show a depå as "name share%" and look its share and
        // transactions up under the name alone.
        [Theory]
        [InlineData("Depå A 50%", "Depå A")]
        [InlineData("Visa alla depåer", "Visa alla depåer")]
        public void PortfolioDepaIsLookedUpWithoutItsShare(string shown, string name)
        {
            Assert.Equal(name, WinSkattMain.GetDepaWithOutProcentSign(shown));
        }
    }
}
