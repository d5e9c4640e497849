using SkatteberakningMain;
using Xunit;

namespace GaltaTra.Tests
{
    /// <summary>
    /// The tax calculation (Skatteberäkning) of a private person through the program's own
    /// calculation class Fysiker, with the 2012 rates a new Fysiker_Indata carries (BASBELOPP
    /// 44000, breakpoints 401100 and 574300, municipal rate 31 %, church fee 1 %).
    /// Fysiker.Compute cannot run here: its PensionsAvgift step reads
    /// WinSkattMain.Instance.AnyForm, the running program. The tests call the other steps in
    /// Compute's order; the person number is left empty, so the age checks take no branch that
    /// reaches the program either.
    /// </summary>
    public class TaxCalculationTests
    {
        private static Fysiker Person(out Fysiker_Indata i, out Fysiker_Utdata u)
        {
            i = new Fysiker_Indata();
            u = new Fysiker_Utdata();
            return new Fysiker(i, u);
        }

        /// <summary>Compute's steps up to the best rule, without PensionsAvgift.</summary>
        private static void IncomeSteps(Fysiker f, Fysiker_Utdata u)
        {
            f.Gd();
            f.SjoInkomst();
            f.AvdragNyckelperson();
            f.TaxeradInkomst();
            f.InkomstKap();
            f.GrundAvdrag();
            f.SkattepliktigInkomst();
            f.StatligSkatt(u.SkattepliktigInkomst, ref u.statligInkomstSkatt);
            f.KommunalSkatt();
            f.StatligSkattKap();
            f.AckInk();
            f.ExpansionsmedelsSkatt();
            f.BastaRegel();
        }

        [Fact]
        public void IncomeTaxOnEmploymentIncome()
        {
            Fysiker f = Person(out Fysiker_Indata i, out Fysiker_Utdata u);
            i.inkomstTjanst = 500000;
            i.underlagJobbSkatteavdrag = 500000;

            IncomeSteps(f, u);

            Assert.Equal(500000, u.TaxeradInkomst);
            // Above 7.88 base amounts: 0.293 * 44000 = 12892, rounded up to 12900.
            Assert.Equal(12900, u.grundAvdrag);
            Assert.Equal(487100, u.SkattepliktigInkomst);
            // 20 % of what lies above 401100.
            Assert.Equal(17200, u.statligInkomstSkatt);
            // 31 % of 487100, and the church fee of 1 %.
            Assert.Equal(151001, i.kommunalInkomstSkatt);
            Assert.Equal(4871, i.kyrkoavgift);
            Assert.Equal(155872, u.KommunalSkatt);
            // Job tax credit above 7 base amounts: (1.868 * 44000 - 12900) * 31 % = 21480.52.
            Assert.Equal(21480, f.CalcJobbSkattReduction());
        }

        [Fact]
        public void StateTaxHighBracketAndAnEstateFrom1991OrEarlier()
        {
            Fysiker f = Person(out Fysiker_Indata i, out Fysiker_Utdata u);
            double tax = 0;

            f.StatligSkatt(600000, ref tax);
            // 25 % above 574300 (6425) plus 20 % between the breakpoints (34640); the high part
            // is the one stored as statligSkatt25Skatt.
            Assert.Equal(41065, tax);
            Assert.Equal(6425, u.statligSkatt25Skatt);
            Assert.Equal(34640, u.statligSkatt20Skatt);

            // Such an estate is taxed on its taxed income, from the first krona at 20 %.
            i.dodsbo1991EllerTidigare = true;
            u.TaxeradForvarvsInkomst = 600000;
            f.StatligSkatt(0, ref tax);
            Assert.Equal(121285, tax);
        }

        [Fact]
        public void MunicipalFeesRoundedTogetherExceptStockholmAndTranasAndNoChurchFeeForNonMembers()
        {
            Fysiker f = Person(out Fysiker_Indata i, out Fysiker_Utdata u);
            u.SkattepliktigInkomst = 1990;
            i.forsamlingsSkatteSats = 0.5;
            i.begravningsSkatteSats = 0.5;

            i.kommun = "Kalmar";
            f.KommunalSkatt();
            // 1 % of 1990 is 19 together; the burial fee 9, the church fee the rest.
            Assert.Equal(9, i.begravningsavgift);
            Assert.Equal(10, i.kyrkoavgift);

            i.kommun = "Tranås";
            f.KommunalSkatt();
            Assert.Equal(9, i.kyrkoavgift);

            i.medlemISvenskaKyrkan = false;
            f.KommunalSkatt();
            Assert.Equal(0, i.kyrkoavgift);
            Assert.Equal(616 + 9, u.KommunalSkatt);
        }

        [Fact]
        public void BasicDeductionGoneForAnEstateAndProratedForPartOfTheYear()
        {
            Fysiker f = Person(out Fysiker_Indata i, out Fysiker_Utdata u);
            i.inkomstTjanst = 300000;
            f.TaxeradInkomst();

            f.GrundAvdrag();
            // Between 3.11 and 7.88 base amounts: 1.081 * 44000 - 30000 = 17564, up to 17600.
            Assert.Equal(17600, u.grundAvdrag);

            i.manaderISverige = 6;
            f.GrundAvdrag();
            // Part of the year: 0.293 * 44000 * 6 / 12 = 6446, up to 6500.
            Assert.Equal(6500, u.grundAvdrag);

            i.manaderISverige = 12;
            i.dodsbo = true;
            f.GrundAvdrag();
            Assert.Equal(0, u.grundAvdrag);
            Assert.Equal(0, f.CalcJobbSkattReduction());
        }

        [Fact]
        public void CapitalIncomeAndItsTaxReduction()
        {
            Fysiker f = Person(out Fysiker_Indata i, out Fysiker_Utdata u);
            i.beskattningsbarInkomstKap = 50000;
            f.InkomstKap();
            f.StatligSkattKap();
            Assert.Equal(15000, u.StatligSkattKap);

            i.beskattningsbarInkomstKap = 199;
            f.InkomstKap();
            f.StatligSkattKap();
            Assert.Equal(0, u.StatligSkattKap);

            // A deficit of 150000 counts as 100000 + 70 % of the rest = 135000, reduced at 30 %.
            f = Person(out i, out u);
            i.inkomstTjanst = 500000;
            i.beskattningsbarInkomstKap = -150000;
            IncomeSteps(f, u);
            f.FastighetsSkatt();
            f.Skattereduktion();
            Assert.Equal(40500, u.reduktionKapital);
            Assert.Equal(17200 + 151001, u.takReduktion);
            Assert.Equal(40500, u.skatteReduktion);
        }

        [Fact]
        public void CapitalDeficitReductionCappedByTheTaxThereIs()
        {
            Fysiker f = Person(out Fysiker_Indata i, out Fysiker_Utdata u);
            i.beskattningsbarInkomstKap = -150000;
            IncomeSteps(f, u);
            f.FastighetsSkatt();
            f.Skattereduktion();

            Assert.Equal(40500, u.maxReduktion);
            Assert.Equal(0, u.skatteReduktion);
            Assert.Equal(40500, u.kvatAttUtnytja);
        }

        [Fact]
        public void SelfEmploymentContributions()
        {
            Fysiker f = Person(out Fysiker_Indata i, out Fysiker_Utdata u);
            i.aktivNVH = 200000;

            f.EgenAvgifter();

            // 5.11 + 1.17 + 10.21 + 2.6 + 0.30 + 0.37 + 9.21 % of 200000.
            Assert.Equal(10220, u.sjukforsakringsAvgift);
            Assert.Equal(20420, u.aldersAvgift);
            Assert.Equal(18420, u.loneAvgift);
            Assert.Equal(57940, u.totalEgenAvgKronor);
            // The general reduction: 5 % of the base, at most 10000.
            Assert.Equal(10000, u.nedsGenerellSumma);
            Assert.Equal(47940, u.egenAvgifter);
            // The inputs Init changes are put back.
            Assert.Equal(200000, i.aktivNVH);
        }

        [Fact]
        public void SelfEmploymentContributionsBelow1000AndTheReductionSharedWithPartnerships()
        {
            Fysiker f = Person(out Fysiker_Indata i, out Fysiker_Utdata u);
            i.aktivNVH = 999;
            f.EgenAvgifter();
            Assert.Equal(0, u.egenAvgifter);

            f = Person(out i, out u);
            i.aktivNVH = 200000;
            i.nedsGenerellDelagare = 15000;
            f.EgenAvgifter();
            // 20000 a year in all: 5000 is left after what the partnerships used.
            Assert.Equal(5000, u.nedsGenerellSumma);
            Assert.Equal(57940 - 5000, u.egenAvgifter);
        }

        [Fact]
        public void PropertyFee()
        {
            Fysiker f = Person(out Fysiker_Indata i, out Fysiker_Utdata u);
            i.smahusFullSkatt = 910000;
            i.smahusHalvSkatt = 1001;
            i.lokaler = 250000;
            i.hyreshusFullSkatt = 1000000;

            f.FastighetsSkatt();

            // 6825 + 3 (3.75 rounded down on its own) + 2500 + 4000.
            Assert.Equal(13328, u.FastighetsSkatt);
            Assert.Equal(2161001, u.summaTaxUnderlag);

            // The next year taxes rental housing at 0.3 % instead of 0.4 %.
            Fysiker_Indata_New iNy = new Fysiker_Indata_New();
            Fysiker_Utdata_New uNy = new Fysiker_Utdata_New();
            iNy.smahusFullSkatt = 910000;
            iNy.smahusHalvSkatt = 1001;
            iNy.lokaler = 250000;
            iNy.hyreshusFullSkatt = 1000000;
            new Fysiker_New(iNy, uNy).FastighetsSkatt();
            Assert.Equal(12328, uNy.FastighetsSkatt);
        }

        [Fact]
        public void PropertyFeeReductionForLowIncome()
        {
            Fysiker f = Person(out Fysiker_Indata i, out Fysiker_Utdata u);
            u.SkattepliktigInkomst = 50000;
            i.underlagFastighetsSkatt = 2000000;
            i.helEllerHalvFastighetSkatt = 1;

            f.Skattereduktion();

            // The base is capped at the value whose fee is 6000 * 54600 / 48000 = 6825: 910000.
            Assert.Equal(910000, u.underlagFastighetReduktion);
            // The fee above the larger of 2800 * 44000 / 41000 (3004) and 4 % of the income
            // (2000).
            Assert.Equal(6825 - 3004, u.reduktionFastighetsSkatt);
            i.helEllerHalvFastighetSkatt = 0;
            Assert.Equal(3412 - 3004, f.CalcFastighetReduction());

            u.SkattepliktigInkomst = 500000;
            Assert.Equal(0, f.CalcFastighetReduction());
        }

        [Fact]
        public void PreliminaryTaxAndFinalPayment()
        {
            Assert.Equal("20131212", Fysiker.GetFirstPayBackDate(2013, 12, 10));
            Assert.Equal("20140117", Fysiker.GetFirstPayBackDate(2013, 12, 28));
            Assert.Equal("20130817", Fysiker.GetFirstPayBackDate(2013, 7, 26));

            Fysiker f = Person(out Fysiker_Indata i, out Fysiker_Utdata u);
            i.inkomstTjanst = 500000;
            i.preliminarASkatt = 150000;
            // F-tax of 2000 a month for 12 months.
            i.Fskatt = 2000;
            i.SAskatt = 12;
            // Supplementary payment (kompletteringsbetalning) before 10 February.
            i.betaltSenastFeb10 = 5000;
            i.kiRantaAutoCalculate = true;

            IncomeSteps(f, u);
            f.Skatter();
            f.PreliminarSkatt();
            f.KIRanta();
            f.OverskottsRantaEllerKvarSkatteAvgift();

            Assert.Equal(173072, u.slutligSkatt);
            Assert.Equal(174000, u.preliminarSkatt);
            Assert.Equal(5000, u.summaFyllnadsinbetalningar);
            // 173072 - 174000 - 5000: overpaid, to be paid back.
            Assert.False(u.kvarSkatt);
            Assert.Equal(5928, u.overskottEllerKvarSkatt);
            Assert.False(u.attBetala);
            // 5928 at 45 % of 1.25 % from 14 February to 2 May and on to the payout on 12
            // December: 77.85 and 224.2 days as Date.XDate2dDate counts them (a year 365.25 days,
            // a month 30.6).
            Assert.True(u.kiRantaIsIntakt);
            Assert.Equal(5928 * 1.25 * 0.45 / 100 * (77.85 + 224.2) / 365, i.kiRantaBeraknad, 6);
            Assert.Equal(5928 + i.kiRantaBeraknad, u.attBetalaEllerAttAterfa, 6);

            i.preliminarASkatt = 160000;
            i.Fskatt = 0;
            i.preliminarFSkatt = 0;
            f.PreliminarSkatt();
            f.KIRanta();
            f.OverskottsRantaEllerKvarSkatteAvgift();
            Assert.True(u.kvarSkatt);
            Assert.True(u.attBetala);
            // Interest on tax still to pay is a cost and adds to it.
            Assert.Equal(8072 + i.kiRantaBeraknad, u.attBetalaEllerAttAterfa, 6);
        }

        [Fact]
        public void ManualInterestCostKeepsItsSignWhenTheCalculationRunsAgain()
        {
            Fysiker f = Person(out Fysiker_Indata i, out Fysiker_Utdata u);
            u.slutligSkatt = 10000;
            u.preliminarSkatt = 8000;
            // Interest typed in by hand and charged as a cost on the 2000 still to pay.
            i.kiRantaAutoCalculate = false;
            i.kiRanta = 300;

            f.OverskottsRantaEllerKvarSkatteAvgift();
            Assert.Equal(2300, u.attBetalaEllerAttAterfa);
            // A second run (the marginal-tax run does one) charges the same cost again.
            f.OverskottsRantaEllerKvarSkatteAvgift();
            Assert.True(u.attBetala);
            Assert.Equal(2300, u.attBetalaEllerAttAterfa);
            Assert.Equal(300, i.kiRanta);
        }
    }
}
