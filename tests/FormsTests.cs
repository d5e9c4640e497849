using Forms;
using Xunit;

namespace GaltaTra.Tests
{
    /// <summary>
    /// The form code's rules that run without WPF. Every form calculation reads and writes its fields
    /// through MainForm.GetField/SetField, whose error branches show a QuickMessage (a WPF window), so
    /// those paths are followed through the code instead (see the report/README).
    /// </summary>
    public class FormsTests
    {
        // Appendices (BUFH/BUFS): a deferred amount's value year decides whether it is taxed in
        // full (up to 2001), by half (2002-2006) or not at all (2007 on), against the year 2013.
        [Theory]
        [InlineData("2001", true, false, false)]
        [InlineData("2002", false, true, false)]
        [InlineData("2007", false, false, true)]
        public void BufValueYearDecidesHowMuchIsTaxed(string year, bool full, bool half, bool none)
        {
            bool hel = false, halv = false, ingen = false;
            P_BUFH_1.GetTypeOfTax(year, ref hel, ref halv, ref ingen);
            Assert.Equal(new[] { full, half, none }, new[] { hel, halv, ingen });
        }

        // K-forms (2110B, and BK10 for K10 which reads table 3): the index of an acquisition year;
        // a year before the table takes its first year's index, a year after it 1.
        [Fact]
        public void IndexTableOfAnAcquisitionYear()
        {
            Assert.Equal(2.08, P_2110B_1.GetIndex(3, 1980));
            Assert.Equal(5.04, P_2110B_1.GetIndex(3, 1965));
            Assert.Equal(1, P_2110B_1.GetIndex(3, 1995));
        }

        // FR: a holding period (YYYYMMDD-YYYYMMDD) counts as sold this year only when its end date
        // comes before the year end; the whole end date is compared. The form's constructor needs
        // WPF, the check itself does not.
        [Fact]
        public void FrHoldingPeriodToYearEndIsNotSold()
        {
            var fr = (P_FR)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(P_FR));
            Assert.False(fr.IsSoldDuringThisYear("20120101-20121231"));
        }
    }
}
