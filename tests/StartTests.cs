using System.Collections.Generic;
using System.IO;
using CoreFileSerializer;
using WinSkattInfo;
using Xunit;

namespace GaltaTra.Tests
{
    // The start: what a return's own application data keeps through save and open.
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
    }
}
