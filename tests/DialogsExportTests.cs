using System.Collections.Generic;
using System.Data;
using System.IO;
using CoreFileSerializer;
using CoreInfo;
using WinSkattSelvato;
using Xunit;

namespace GaltaTra.Tests
{
    public class DialogsExportTests
    {
        // The SRU export's description and sender blocks (INFO part) as the SRU format lays them
        // out: fixed tags in order, names cut to their field widths, empty optional lines left out.
        // The organisation number is left empty: telling a personal from an organisation number
        // goes through the main class (WinSkattMain), whose type initializer loads WPF.
        [Fact]
        public void SruExportWritesTheDescriptionAndSenderBlocks()
        {
            string file = Path.GetTempFileName();
            try
            {
                using (var writer = new StreamWriter(file))
                {
                    var export = new WinSkattExportSRU.WinSkattExportSRU(writer);
                    export.SetInfo1("", "Exempelföretagen Nordiska Handelsbolag", "Storgatan 1", " 123 45 ", "Stockholmsförorten");
                    export.SetInfo2("", "Anna Andersson", "", "08-123456", "");
                    export.CreateInfoSru();
                }

                string[] lines = File.ReadAllLines(file);
                Assert.Equal(new[] { "#DATABESKRIVNING_START", "#PRODUKT SRU2013", "#PERIOD 2013" }, lines[0..3]);
                Assert.StartsWith("#SKAPAD ", lines[3]);
                Assert.StartsWith("#PROGRAM ", lines[4]);
                Assert.Equal(new[]
                {
                    "#FILNAMN BLANKETTER.SRU",
                    "#DATABESKRIVNING_SLUT",
                    "#MEDIELEV_START",
                    "#ORGNR ",
                    "#NAMN Exempelföretagen Nordiska Hand",
                    "#ADRESS Storgatan 1",
                    "#POSTNR 123 45",
                    "#POSTORT Stockholmsföror",
                    "#KONTAKT Anna Andersson",
                    "#TELEFON 08-123456",
                    "#MEDIELEV_SLUT"
                }, lines[5..]);
            }
            finally
            {
                File.Delete(file);
            }
        }

        // A FÅAB company (what the SELVATO import fills in) is kept in the case file as its save
        // list: the company's values and its tables come back in place after save and open.
        [Fact]
        public void FaabCompanyWithItsTablesIsSavedInTheCaseFileAndReadBack()
        {
            var ftg = new ForetagSELVATO
            {
                Namn = "Fåmansbolaget AB",
                OrgNr = "556677-8899",
                KopDatumAktier = "19950101",
                ManuellIngang = true,
                ManuellIngangOmkostnadsbelopp = "100000",
                IsActiveftg = true,
                MultNo = 3,
                AntalAktierNu = "500"
            };
            DataTable loneunderlag = ftg.TableModel.GetTable("SelvatoLoneunderlag");
            loneunderlag.Rows.Add(1, "2012", "371400", "185700");

            string file = Path.GetTempFileName();
            try
            {
                // The companies stand in the case file as one list between markers, as the main class saves them.
                FileSerializer.Serialize(file, new List<object> { new BasInfo().GetAsSaveList(), new List<object> { "~<~", ftg.GetAsSaveList(), "~>~" } });
                List<object> opened = FileSerializer.Deserialize(file, true);

                var back = new ForetagSELVATO();
                back.FromSaveList((List<object>)((List<object>)opened[1])[0]);
                Assert.Equal("Fåmansbolaget AB", back.Namn);
                Assert.Equal("556677-8899", back.OrgNr);
                Assert.Equal("19950101", back.KopDatumAktier);
                Assert.True(back.ManuellIngang);
                Assert.Equal("100000", back.ManuellIngangOmkostnadsbelopp);
                Assert.True(back.IsActiveftg);
                Assert.Equal(3L, back.MultNo);
                Assert.Equal("500", back.AntalAktierNu);

                DataTable rows = back.TableModel.GetTable("SelvatoLoneunderlag");
                Assert.Equal(1, rows.Rows.Count);
                Assert.Equal("2012", rows.Rows[0]["InkomstAr"]);
                Assert.Equal("185700", rows.Rows[0]["MittLönebaseradeUtrymme"]);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
