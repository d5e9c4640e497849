using System.Collections.Generic;
using System.Globalization;
using System.IO;
using CoreFileSerializer;
using FormInformation;
using WinSkattInfo;
using WinSkattMainClass;
using Xunit;

namespace GaltaTra.Tests
{
    // The start's logic that runs without WPF: a return's own application data through save and
    // open, the declaring type told from the person/organisation number (which picks the forms the
    // new-case guide and the menus offer), the coding of the licence list save and open use, and
    // the form table the tree, tabs and import read.
    public class StartTests
    {
        static List<object> ThroughFile(List<object> saveList)
        {
            string file = Path.GetTempFileName();
            try
            {
                FileSerializer.Serialize(file, new List<object> { saveList });
                return (List<object>)FileSerializer.Deserialize(file, false)[0];
            }
            finally { File.Delete(file); }
        }

        [Fact]
        public void ReturnAppDataIsKeptThroughSaveAndOpen()
        {
            var saved = new WinSkattAppData();
            saved.Handlaggare = "AB";
            saved.RakenAr = "20120101-20121231";
            saved.Kommun = "Exempelstad";
            saved.TypeOfDeclaration = 2;
            saved.StatusAnstand = WinSkattAppData.AnstandStatus.INDIVIDUELLT;
            saved.MedlemISvenskaKyrkan = false;
            saved.AddContextPopupButtonStatus = new object[] { (long)137, (long)1, "rbHamtaVardenFranBilaga", (long)4, true };

            var opened = new WinSkattAppData();
            opened.FromSaveList(ThroughFile(saved.GetAsSaveList()));

            Assert.Equal("AB", opened.Handlaggare);
            Assert.Equal("20120101-20121231", opened.RakenAr);
            Assert.Equal("Exempelstad", opened.Kommun);
            Assert.Equal(2, opened.TypeOfDeclaration);
            Assert.Equal(WinSkattAppData.AnstandStatus.INDIVIDUELLT, opened.StatusAnstand);
            Assert.False(opened.MedlemISvenskaKyrkan);
            // The three-state flag keeps "not answered" apart from no.
            Assert.Null(opened.IsDubblaTaxeringsAr);
            Assert.Equal(-1, opened.RoundOffKey1Index);
        }

        [Fact]
        public void ImportedAppDataReadsFlagsAsOneAndIgnoresUnknownKeys()
        {
            var appData = new WinSkattAppData();
            appData.SetWinSkattAppDataFromImport("AppData.SveKyrkan", "0");
            appData.SetWinSkattAppDataFromImport("AppData.LamnasViaSRU", "1");
            appData.SetWinSkattAppDataFromImport("AppData.StatusAnstand", "1");
            appData.SetWinSkattAppDataFromImport("AppData.Okand", "1");

            Assert.False(appData.MedlemISvenskaKyrkan);
            Assert.True(appData.LamnasViaSRU);
            Assert.Equal(WinSkattAppData.AnstandStatus.ENLIGTPLAN, appData.StatusAnstand);
        }

        // An imported tax rate keeps its decimals under a culture whose decimal separator is a
        // point (the comma is then a group separator).
        [Fact]
        public void ImportedTaxRateKeepsItsDecimalsUnderAPointCulture()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                var appData = new WinSkattAppData();
                appData.SetWinSkattAppDataFromImport("AppData.KommunSkatt", "32.12");
                Assert.Equal(32.12, appData.KommunSkatt);
            }
            finally { CultureInfo.CurrentCulture = culture; }
        }
    
        [Theory]
        [InlineData("550101-1234", WinSkattMain.DeclarationType.P1)]     // month digit 0: a person
        [InlineData("5512345678", WinSkattMain.DeclarationType.P1)]      // third digit 1 wins over the 55 start
        [InlineData("556677-8899", WinSkattMain.DeclarationType.P2)]     // a limited company
        [InlineData("7162345678", WinSkattMain.DeclarationType.P2)]      // 7 and a third digit of 2 or more
        [InlineData("9162345678", WinSkattMain.DeclarationType.P4)]      // a trading partnership
        [InlineData("8020001234", WinSkattMain.DeclarationType.None)]    // a foundation's 8 is no type of its own
        [InlineData("55667788", WinSkattMain.DeclarationType.None)]      // too short
        [InlineData(null, WinSkattMain.DeclarationType.None)]
        public void DeclaringTypeFollowsTheNumber(string number, WinSkattMain.DeclarationType expected)
        {
            Assert.Equal(expected, WinSkattMain.GetTypeOfDeclaration(number));
        }

        [Fact]
        public void LicenceListCodingIsUndoneAndWrapsWithinOneByte()
        {
            string list = "556677-8899¤-*-¤5501011234¤-*-¤";
            string coded = WinSkattMain.SimpleEncrypt(list);

            Assert.NotEqual(list, coded);
            Assert.Equal(list, WinSkattMain.SimpleDecrypt(coded));
            // The first character moves 170 steps, the second 171, each within 0..255.
            Assert.Equal(((char)(('5' + 170) % 256)).ToString() + (char)(('5' + 171) % 256), WinSkattMain.SimpleEncrypt("55"));
        }

        [Fact]
        public void FormTableNamesNumbersMainFormsAndSeries()
        {
            var info = new FormInfo();

            Assert.Equal(187, info.GetWorksheetNo("P_NE"));
            Assert.Equal("P_NEA", info.GetWorksheetName(188));
            Assert.Equal(0, info.GetWorksheetNo("P_OKAND"));
            Assert.Equal("NE", info.GetVisualFormName("P_NE"));
            Assert.Equal("Checklista", info.GetVisualFormName("P_CHECKLISTAINK2"));
            Assert.True(info.IsMainForm(102));
            Assert.False(info.IsMainForm(187));
            Assert.Equal((long)FormInfo.Serie.FORMS, info.GetSerie(187));
            Assert.Equal((long)FormInfo.Serie.GENERALFORMS, info.GetSerie(1));
            Assert.Equal(FormInfo.SubSerie.SERIE_4, FormInfo.GetSubSerie(200));
        }
    }
}
