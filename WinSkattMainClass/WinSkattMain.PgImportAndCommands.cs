/*
 * Carries imported and edited client data into the client database, the form model and the ribbon
 * UI of the main window, and handles the file commands around it. Import helpers turn XML table
 * rows into saved calculation-help objects, relink imported forms from packed form-information
 * strings, and route imported tag/value pairs into BasInfo, AppData or new company records. File
 * commands open a saved declaration, mail the current document as a serialized file, and shut down
 * by clearing temporary data, saving the zoom setting and closing preview dialogs. Controls are
 * looked up by XAML name through MainWindow.FindName, and some are cached in fields on first use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Drawing;
using System.Data;
using System.Diagnostics;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Linq;

using CoreCommonTypes;
using CoreFileSerializer;
using CoreMain;
using CoreMainForm;
using CoreInfo;
using CoreUtilities;
using CoreConversionManager;
using CoreDataBase;
using CoreImportExport;
using CoreWarningManager;
using CoreBotManager;
using CorePrintEngine;
using CoreFormModel;
using CoreTableModel;
using CommonWinSkattFunctions;
using WinSkattInfo;

using WinSkattDialogs;

using ActiproSoftware.Windows.Controls.Navigation;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;


using Color = System.Windows.Media.Color;
using Binding = System.Windows.Data.Binding;
using SendKeys = System.Windows.Forms.SendKeys;
using Button = ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;
using PopupButton = ActiproSoftware.Windows.Controls.Ribbon.Controls.PopupButton;
using Menu = ActiproSoftware.Windows.Controls.Ribbon.Controls.Menu;
using RibbonStackPanel = ActiproSoftware.Windows.Controls.Ribbon.Controls.StackPanel;
using StackPanel = System.Windows.Controls.StackPanel;
using WrapPanel = System.Windows.Controls.WrapPanel;
using Slider = System.Windows.Controls.Slider;
using TextBlock = System.Windows.Controls.TextBlock;
using StatusBarItem = System.Windows.Controls.Primitives.StatusBarItem;
using RepeatButton = System.Windows.Controls.Primitives.RepeatButton;


using WinSkatt.Guides.VerktygInstallningar;

using WinSkattSelvato;

namespace WinSkattMainClass {
    public partial class WinSkattMain : MainCore {

        /// <summary>
        /// Hämtar en PairKey: KeyValuePair med key och fältnummer.
        /// </summary>
        /// <param name="key">Keyn med tagname och blank.</param>
        /// <returns>KeyValuePair med key och fältnummer.</returns>
        KeyValuePair<string, string> GetFieldNoPair(string key) {
            // Starts as the default pair, with null key and value, which is what callers get when
            // no mapping entry qualifies.
            KeyValuePair<string, string> rPair = new KeyValuePair<string, string>();

            // Scans fieldMapping2 in order and keeps the first entry whose key contains the given
            // text and also contains a plus or minus sign; an entry holding only the text, with no
            // sign, is passed over.
            for (int i = 0; i < fieldMapping2.Count; i++) {
                if (fieldMapping2[i].Key.Contains(key)) {
                    if (fieldMapping2[i].Key.Contains("+") || fieldMapping2[i].Key.Contains("-")) {
                        rPair = fieldMapping2[i];
                        break;
                    }
                }
            }
            return rPair;
        }

        // Metoden trycker tillbaka bas- och appinfo till klientdatabasen.
        private void SetFTGUppgifterToDataBase() {
            // Returns silently when there is no database connection for the configured database
            // type, so nothing is written outside a client database.
            if (DataBase.GetGenericConnection(DataBase.GetDataBaseType()) == null)
                return;

            // An invalid person number, or a client locked in the database, also ends the method
            // before either row is touched.
            if (!Instance.AnyForm.ValidatePersonNumber(Instance.BasInfo.PersonNo))
                return;

            // Kontrollerar om kunden är låst
            if (DataBase.IsClientLocked(Instance.BasInfo.PersonNo, true))
                return;

            DataRow dr = DataBase.GetBasInfo(Instance.BasInfo.PersonNo);
            // The row lookup comes before the empty-number check, so GetBasInfo is still called
            // with an empty number before the method returns.
            if (dr == null || Instance.BasInfo.PersonNo == "")
                return;

            // GENERELLT: Datarow med inlästa värden: PersonalNo, Name, Komment, CustomNo, ZipCode, City
            dr["PersonalNo"] = Instance.BasInfo.PersonNo;            
            dr["Name"] = Instance.BasInfo.Name;
            dr["ExtraText8"] = Instance.BasInfo.COadress;
            dr["StreetAddress"] = Instance.BasInfo.StreetAdress;
            dr["ZipCode"] = Instance.BasInfo.ZipCode;
            dr["City"] = Instance.BasInfo.City;
            dr["Country"] = Instance.BasInfo.Country;

            // Splits a combined phone entry only when it has exactly two comma-separated parts and
            // no work number is set yet. For example "08-111, 070-222" gives TelephoneNo "08-111"
            // and TelephoneNoArb "070-222". Instance.BasInfo itself is changed, not just the row.
            string[] telephoneNumbers = new string[0];
            if (Instance.BasInfo.TelephoneNo.Contains(",")) {
                // Three or more comma parts, or an already filled work number, leave TelephoneNo
                // as it is, commas included.
                if (Instance.BasInfo.TelephoneNo.Split(',').Length == 2 && Instance.BasInfo.TelephoneNoArb == "") {
                    telephoneNumbers = Instance.BasInfo.TelephoneNo.Split(',');
                    Instance.BasInfo.TelephoneNo = telephoneNumbers[0].Trim();
                    Instance.BasInfo.TelephoneNoArb = telephoneNumbers[1].Trim();
                }
            }
            
            // Written after the split above so the row gets the separated numbers.
            dr["TelephoneNo"] = Instance.BasInfo.TelephoneNo;
            dr["TelephoneNoArb"] = Instance.BasInfo.TelephoneNoArb;
            dr["CustomNo"] = Instance.BasInfo.CustomNo;
            dr["Sate"] = Instance.BasInfo.Sate;

            // ############# PERSONAINFO #############
            dr["ExtraText2"] = "";  // Personnummerkoll
            // The descriptive and invoicing fields are cleared on every call, whatever they held
            // in the database.
            dr["ExtraText6"] = "";  // Varning, Bokslutsdatum
            dr["ExtraText7"] = "";  // Har kalender
            dr["ExtraText9"] = "";  // Personer i firman 
            dr["ExtraText10"] = ""; // Faktureringsmetod
            dr["ExtraText11"] = ""; // Antal timmar
            dr["ExtraText12"] = ""; // Pris timme
            dr["ExtraText14"] = ""; // Kommentar till fakturament
            dr["ExtraText15"] = ""; // Fakturaadress
            
            dr["Comments"] = ""; // Comments
            dr["beskrivningavverksamhet"] = ""; // Normaltext för info om verksamheten
            dr["branch"] = ""; // Normaltext för ruta med verksamhetens kärnverksamhet, typ låg bemanning/ med bemanning
            dr["speciellalagar"] = ""; // Normaltext för information om speciella lagar som gäller/ting att ta med från verksamheten
            dr["ovrigviktiginfo"] = ""; // Normaltext för övrig viktig information
            dr["foretagetsregdatum"] = ""; // Företagets registreringddatum
            dr["uppdragsavtalunderskrivet"] = ""; // Ifyllningsfält då uppdragsavtalet är underskrivet
            dr["evreviderat"] = ""; // Vad reviderar eller redovisar ni utöver bokföring?
            dr["infoomverksamhetenkommentar"] = "";

            // SPARA BasInfo
            DataBase.SetBasInfo(dr);

            // The app-data row is fetched after BasInfo is saved and is keyed on the same person
            // number plus the fixed program name.
            DataRow appDataRow = DataBase.GetAppData(Instance.BasInfo.PersonNo, "winskatt");

            appDataRow["PersonalNo"] = Instance.BasInfo.PersonNo;
            appDataRow["Rakenskapsar"] = Instance.AppData.RakenAr;
            appDataRow["ProgramName"] = "winskatt";
            appDataRow["Kommun"] = Instance.AppData.Kommun;
            appDataRow["Handlaggare"] = Instance.AppData.Handlaggare;

            // The boolean flag is stored as the text "1" or "0" in the row.
            if (Instance.AppData.NotWK)
                appDataRow["NoterasIWinKlient"] = "1";
            else
                appDataRow["NoterasIWinKlient"] = "0";

            appDataRow["FilNamn"] = Instance.AppData.FilNamn;	// Hämtas i CommonImport.Import()
            // Anstand and LamnasViaSRU come from AppData, while the other app fields come from
            // Instance.AppData.
            appDataRow["Anstand"] = AppData.StatusAnstand;
            appDataRow["AnstandsDatumEnligtPlan"] = "";  
            appDataRow["AnstandsDatumIndividuellt"] = "";  
            appDataRow["LamnasViaSRU"] = AppData.LamnasViaSRU;
            // Submission status, the workflow dates and Status are reset to their empty or zero
            // state each time this runs.
            appDataRow["SRULamnad"] = "0";
            appDataRow["DatumSRULamnad"] = "";  
            appDataRow["Status"] = "0";
            // Start date is today as a short date string, so its format follows the current
            // culture.
            appDataRow["DatumPaborjad"] = System.DateTime.Today.Date.ToShortDateString();
            appDataRow["DatumFardig"] = "";
            appDataRow["DatumHosKlient"] = "";
            appDataRow["DatumUnderskriven"] = "";  
            appDataRow["DatumLamnadTillSKM"] = "";  
            appDataRow["Comments"] = Instance.BasInfo.Comments;

            DataBase.SetAppData(appDataRow);
        }

        /// <summary>
        /// Läser in tabellen i filen.
        /// </summary>
        private void ImportBerakningshjalpTable(XmlNodeList tableList, int j) {
            // Clears the rows of the table returned by GetDataTable before any imported row is
            // read.
            System.Data.DataTable dt = BerakningshjalpObject.GetDataTable();
            dt.Rows.Clear();

            // j points at the element before the table data: j+1 holds the table number and j+2
            // holds the row nodes. j is a copy, so the caller's index does not move.
            int tableNoInt = int.Parse(tableList[++j].InnerText);
            XmlNodeList nodeList = tableList[++j].ChildNodes;

            try {
                for (int i = 0; i < nodeList.Count; i++) {

                    // Each child node is one row, and its children are cells named column1,
                    // column2 and so on.
                    XmlNodeList list = nodeList[i].ChildNodes;
                    long FormPosKey = 0;
                    long tableRowPosKey = 0;
                    string anteckningar = "";
                    string rubrikNamn = "";

                    List<string> speciList = new List<string>();
                    List<string> beloppDalList = new List<string>();

                    for (int k = 0; k < list.Count; k++) {
                        string nodeInnerText = list[k].InnerText;
                        string nodeLocalName = list[k].LocalName;
                        
                        // Columns 1, 2, 19 and 20 are fixed fields and are matched before the
                        // parity rule below, so they never land in the specification or amount
                        // lists.
                        if (nodeLocalName == "column1")											// formPosKey
                        {
                            FormPosKey = long.Parse(nodeInnerText);
                        } 
                        else if (nodeLocalName == "column2") 									// rubrikNamn
                        {
                            rubrikNamn = nodeInnerText;
                        } 
                        else if (nodeLocalName == "column19") 									// anteckningar
                        {
                            anteckningar = nodeInnerText;
                        } 
                        else if (nodeLocalName == "column20")									// tableRowPosKey
                        {
                            tableRowPosKey = long.Parse(nodeInnerText);
                        } 
                        else {
                            // KALL: Tar hand om data som läses med från xml berakningshjalptable och lägger värdet i halvkolumner
                            long thisColumnNo = long.Parse(nodeLocalName.Replace("column", ""));
                            // Any other column number is split by parity. Odd numbers such as
                            // column3 and column5 are specification cells, and even numbers such
                            // as column4 and column6 are amount cells, so each odd column pairs
                            // with the even one after it.
                            bool isOdd = (thisColumnNo % 2 == 1);
                            
                            if (isOdd) {	// Specifikation
                                speciList.Add(nodeInnerText);
                            } else {						// Belopp
                                beloppDalList.Add(nodeInnerText);
                            }
                        }
                    }

                    // The combined position key is split into form, page and field numbers by the
                    // MainForm helpers, and these place the object.
                    long formNo = MainForm.ControlNoToFormNo(FormPosKey);
                    long pageNo = MainForm.ControlNoToPageNo(FormPosKey);
                    long fieldNo = MainForm.ControlNoToFieldNo(FormPosKey);

                    // Här skapas table-blanketten med aktuellt FormPosKey, Rubriknamn och anteckningar
                    BerakningshjalpObject bho = new BerakningshjalpObject(formNo,tableRowPosKey,pageNo,fieldNo);
                    // The text "0" marks an empty cell in the file and becomes an empty string
                    // here.
                    bho.Rubrik = (rubrikNamn == "0" ? "" : rubrikNamn);
                    bho.Anteckningar = (anteckningar == "0" ? "" : anteckningar);


                    for (int j2 = 0; j2 < speciList.Count; j2++) {
                        // A pair where both cells are "0" is blanked. A row still gets added for
                        // it, so row positions stay aligned with the file.
                        if (speciList[j2] == "0" && beloppDalList[j2] == "0") {
                            speciList[j2] = "";
                            beloppDalList[j2] = "";
                        }

                        BerakningshjalpObject.BerakningshjalpObject_Row row = new BerakningshjalpObject.BerakningshjalpObject_Row();
                        // A lone "0" specification is also treated as empty, even when its amount
                        // cell has a value.
                        if (speciList[j2] == "0") {
                            row.Specifikation = "";
                        } else {
                            string specifikation1 = speciList[j2];
                            if (specifikation1.Contains("\n"))
                                specifikation1 = specifikation1.Replace("\n", "");	// detta är annars på skatteverkets önskan
                            row.Specifikation = specifikation1;
                        }

                        // Each row's Belopp is set to an empty string, whatever the amount cell
                        // held.
                        row.Belopp = "";
                        bho.BeloppRowList.Add(row);
                    }

                    // Each object is saved as soon as its row is read, so rows before a failing
                    // row stay saved.
                    BerakningshjalpObject.SaveBerakningshjalp(bho);
                    speciList.Clear();
                    beloppDalList.Clear();
                }
            } catch (System.Exception ex) {
                // Any parse or lookup failure, such as a cell name without a number, ends the
                // whole loop. The exception text is only kept in locals and nothing is reported.
                string exMessage = ex.Message;
                string exStackTrace = ex.StackTrace;
            }
		}

        private void ImportConnectForms() {
            // Nothing happens when no form information was loaded from the file.
            if (gen1_FormInformation != null && gen1_FormInformation.Count > 0) {
        
                // Vi går först igenom alla formulär som finns i filen som laddat för att extrahera formnr/multNr.
                long tmpFormno = 0;
                long tmpMultNo = 0;
                long tmpPrimKeyLink = 0;

                int count = gen1_FormInformation.Count;
                 
                for (int i = 0; i < count; i++) {
                    // Each entry holds fields separated by '¤': [0] form number, [1] multiple
                    // number, [2] the entry's own link key and [3] the key of the entry it links
                    // to.
                    var POST = gen1_FormInformation[i].Split('¤');
                    // Denna har ingen traditionell primkey. Därför har vi satt ihop formno, multno och formpageno till en sträng.
                    tmpFormno = FormatString.StringToLong(POST[0]);
                    tmpMultNo = FormatString.StringToLong(POST[1]);
                    // StringToLong turns the link key into a number, and zero means the entry
                    // links to nothing.
                    tmpPrimKeyLink = FormatString.StringToLong(POST[3]);

                    var tmpSerie = (FormInformation.FormInfo.Serie)ApplicationInfo.FormInfo.GetSerie(tmpFormno);
                    CoreFormModel.Form tmpFormN = Instance.FormModel.GetForm(tmpFormno, tmpMultNo);

                    // Only forms in the FORMS series that exist in the model and carry a non-zero
                    // link key are relinked. The series is looked up from each entry's tmpFormno.
                    if (tmpSerie == FormInformation.FormInfo.Serie.FORMS	&&	tmpFormN != null && tmpPrimKeyLink != 0) {
                        // Vi behöver ta bort existerande länkar som skapats i XML-import.
                        // Detta eftersom medföljande länkar sedan ska sparas ner.
                        bool fFormFlag = false;
                        // Vi går igenom alla formulär och tittar efter check-boxarna.
                        for (int j = 0; j < count && !fFormFlag; j++) {
                            var PO = gen1_FormInformation[j].Split('¤');

                            // Looks for the entry whose own key equals this entry's link key. This
                            // is a nested scan over all entries, so the work grows with the square
                            // of the entry count.
                            if (tmpPrimKeyLink == FormatString.StringToLong(PO[2])) {
                                FormInformation.FormInfo.Serie otherSerie = (FormInformation.FormInfo.Serie)ApplicationInfo.FormInfo.GetSerie(FormatString.StringToLong(PO[0]));
                                CoreFormModel.Form otherFormN = Instance.FormModel.GetForm(FormatString.StringToLong(PO[0]), FormatString.StringToLong(PO[1]));

                                if (otherSerie == FormInformation.FormInfo.Serie.FORMS && otherFormN != null) {
                                    // Existing links on the form are removed only after a valid
                                    // FORMS-series target is found. Forms whose target is missing
                                    // or outside that series keep the links they already had.
                                    CoreFormModel.Form currentForm = Instance.FormModel.GetForm(tmpFormno, tmpMultNo);
                                    // Remove all links. 
                                    currentForm.RemoveAllLinks();

                                    // Länka frivillig likvidation gemensamt: 102
                                    if (Instance.AnyForm.GetMainForm() == 102L) {
                                        // Special case for main form 102: form 194 links to form
                                        // 102 with multiple number 1 instead of the file's target,
                                        // and form 589 ends up with no link at all because its
                                        // links were just removed.
                                        if (tmpFormno == 194 || tmpFormno == 589) {
                                            if (tmpFormno == 589) {
                                                otherFormN = null;
                                            } else {
                                                otherFormN = Instance.FormModel.GetForm(102, 1);
                                            }
                                        }
                                    }

                                    // With main form 190 and form 202 present, forms 510, 515, 525
                                    // and 330 are redirected to form 202 with multiple number 1,
                                    // while 500 and 505 are left without links.
                                    if (Instance.AnyForm.GetMainForm() == 190L) {
                                        if (Instance.AnyForm.FormExist(202, 0)) {
                                            if (tmpFormno == 510L || tmpFormno == 515L || tmpFormno == 525L || tmpFormno == 330L || tmpFormno == 500L || tmpFormno == 505L) {
                                                if (tmpFormno == 500L || tmpFormno == 505L) {
                                                    otherFormN = null;
                                                } else {
                                                    otherFormN = Instance.FormModel.GetForm(202, 1);
                                                }
                                            } 
                                        }
                                    }

                                    // A null target means the form keeps the empty link list
                                    // produced above.
                                    if (otherFormN != null) {
                                        currentForm.AddLink(otherFormN);
                                    }
                                    
                                    // The flag stops the inner search at the first valid target,
                                    // so each form gets at most one link from this pass.
                                    fFormFlag = true;
                                }
                            }
                        }
                    }                  
                }
            }
        }

        /// <summary>
        /// Denna metod ändrar PGInfo för skattedeklarationen
        /// </summary>
        /// <param name="tag"></param>
        /// <param name="value"></param>
        private void SetImportedPGInfo(string tag, string value) {
            // A value equal to its own tag text is skipped in every branch. Any tag containing
            // BasInfo is handed over unchanged and ends the method.
            if (tag.Contains("BasInfo") && tag != value) {
                BasInfo.SetBasInfoFromImport(tag,value);
                return;
            }

            // ExternalId sätts till programversionen.
            if (tag == "AppData.ExternalId" && tag != value) {
                // Must be tested before the general AppData branch, because this tag also contains
                // AppData. The imported value is discarded and a fixed version string is stored
                // through BasInfo instead.
                BasInfo.SetBasInfoFromImport(tag, "2013.5.107");
                return;
            }

            // Just import
            if (tag.Contains("AppData") && tag != value && value.Length != 0 && value != "-") {
                // Vi tar nästa rakenskapsår för RakenAr och FRakenAr
                if (tag == "AppData.RakenAr" || tag == "AppData.FRakenAr")
                    value = CoreCommonTypes.Date.GetNextRakenAr(value);

                // Empty values and "-" never reach here. The same pair goes to both the general
                // and the program-specific AppData setter, with fiscal-year tags already moved to
                // the following year by GetNextRakenAr.
                AppData.SetAppDataFromImport(tag, value);
                AppData.SetWinSkattAppDataFromImport(tag, value);
            }
         }

        // Denna metod ändrar PGInfo för skattedeklarationen baserat på CSV-filen som satts ihop av en nedladdning från SELVATO.
        private void SetImportedPGInfoFromSELVATO(string tag, string value) {
            // Just import
            if (tag == "AppData.OrgNummer" || tag == "AppData.ForetagsNamn") {
                // Only the organisation-number and company-name tags are used; every other tag is
                // ignored.
                if (tag != value)	{
                    // Each organisation number starts a new company record. The previous active
                    // company is marked inactive first, so at most one record in the list has
                    // IsActiveftg set.
                    if (tag == "AppData.OrgNummer") {
                        if (Instance.ActiveForetagSELVATO != null) {
                            Instance.ActiveForetagSELVATO.IsActiveftg = false;
                            Instance.ActiveForetagSELVATO = null;
                        }

                        // ttg and Instance.ActiveForetagSELVATO are the same object, so setting
                        // MultNo and OrgNr below updates the active record.
                        ForetagSELVATO ttg = new ForetagSELVATO();
                        Instance.ActiveForetagSELVATO = ttg;
                        Instance.ActiveForetagSELVATO.IsActiveftg = true;

                        // Hämta nästa multNo
                        long multNo = Instance.AnyForm.GetLastMultNoInForm(774) + 1;

                        // The three forms are created with one shared multiple number, taken as
                        // the last one used in form 774 plus one. For example, a last number of 2
                        // gives 3 for forms 774, 772 and 775.
                        CreateForm(774, multNo);
                        CreateForm(772, multNo);
                        CreateForm(775, multNo);

                        ttg.MultNo = multNo;

                        // The record is added to the list before OrgNr is set, so the list entry
                        // carries the number through the shared reference.
                        Instance.ForetagListSELVATO.Add(ttg);
                        Instance.ActiveForetagSELVATO.OrgNr = value;
                    }

                    // A name is applied to whatever company is active, so the file must give each
                    // organisation number before its name. A name with no active company is
                    // dropped.
                    if (tag == "AppData.ForetagsNamn") {
                        if(Instance.ActiveForetagSELVATO != null)
                            Instance.ActiveForetagSELVATO.Namn = value;
                    }
                }
            }
         }

        /// <summary>
        /// Metoden skickar dokumentet via e-post
        /// </summary>
        public void SendFile() {
            // Takes the same list of objects that a normal save would write and serializes it to a
            // temporary file for mailing.
            List<object> list = Instance.GetSaveList(false);

            ModifyRegistry rk = new ModifyRegistry();
            rk.BaseRegistryKey = Microsoft.Win32.Registry.CurrentUser;
            rk.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\mappar\\data";

            // The attachment is written to the temporary directory, not to the user's data folder.
            string filePath = GetTemporaryFileDirectory();
        
            // Vi tar sparnamnet som filnamn
            if (base.FileName.Length == 0) {
                // Without a saved file name, the naming type is read from the registry and passed
                // to GetFileName to build a name.
                rk.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\filNamn\\filNamnTyp";	
                string sn = Instance.GetFileName(rk.Read("filNamnTyp"));
                
                if (sn.Length == 0) {
                    // An empty generated name falls back to the fixed name "Företag". A non-empty
                    // name has invalid file-name characters replaced first.
                    filePath += "\\Företag";
                } else {
                    sn = ReplaceInvalidCharsFilename(sn);
                    filePath = filePath + "\\" + sn;
                }
            } else {
                // With a saved file, only the last path segment is kept and ".dek3" is removed, so
                // adding the extension below never doubles it. For example, a saved file named
                // Bolag.dek3 in any folder becomes Bolag.dek3 in the temporary directory.
                string[] s = base.FileName.Split('\\');
                filePath = filePath + "\\" + s[s.Length - 1].Replace(".dek3","");
            }

            filePath = filePath + ".dek3";
                        
            // Write the list into an xml file 
            FileSerializer.Serialize(filePath, list);

            // The serialized file is the only attachment passed to the mail call.
            List<string> attachedFiles = new List<string>();
            attachedFiles.Add(filePath);  // Lägg till dek-fil!
            
            // Send dialog
            MapiMail.Send("BL Skatt 2013.5.107 Dokument", "", null, attachedFiles);
        }	

		/// <summary>
		/// Denna metod returnerar en modifiable registry.
		/// </summary>
		/// <returns></returns>
		public static CoreUtilities.ModifyRegistry GetRegistry() {
			
			// Returns a new registry helper for the current user, already pointed at the settings
			// subkey, so callers can Read or Write directly.
			CoreUtilities.ModifyRegistry mr = new CoreUtilities.ModifyRegistry();
			mr.BaseRegistryKey = Microsoft.Win32.Registry.CurrentUser;
			mr.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\installningar";
	
			return mr;
		}

		/// <summary>
		/// Denna metod sparar undan användarens inställningar (e.g. zoom)
		/// </summary>
		private void SaveAppSettings() {
			
			// Stores the current value of the form zoom slider under the name zoomBlankett in the
			// settings subkey.
			CoreUtilities.ModifyRegistry mr = GetRegistry("Software\\BL\\BL Skatt\\BL Skatt tax 2013\\installningar");

			// The slider is found by its XAML name, so it must still exist when this runs during
			// shutdown.
			Slider scaleSlider = MainWindow.FindName("scaleSliderForm") as Slider;
			mr.Write("zoomBlankett", scaleSlider.Value);
		}

		/// <summary>
		/// Guide kvarnen för inställningar
		/// </summary>
		public void GuideInstallningar(object sender, System.Windows.RoutedEventArgs e) {
            // A new guide window is created on every call and kept in the field, so the field
            // always refers to the latest one opened.
            _wgInstallningar = new GuideInstallningar();

            // The theme must be applied before ShowDialog, which blocks until the user closes the
            // guide.
            Instance.ThemeManager.SetTheme(_wgInstallningar);
            _wgInstallningar.ShowDialog();
        }

		/// <summary>
		/// Metoden öppnar en dialog-meny för användaren att välja en tidigare sparad fil
		/// </summary>
		/// <returns>true = open success. false = open cancelled</returns>
		public bool Open(object sender, System.Windows.RoutedEventArgs e) {

			// Stays false when the dialog is cancelled, as well as when loading fails.
			bool OpenIsOk = false;

			CoreUtilities.ModifyRegistry mr = new CoreUtilities.ModifyRegistry();
			mr.BaseRegistryKey = Microsoft.Win32.Registry.CurrentUser;
			mr.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\mappar\\data";
            string fileType = "Deklarationsfiler (*.dek3)|*.dek3|Alla filer (*.*)|*.*";
            string fileTypePrev = "Deklarationsfiler (*.dek2)|*.dek2|Alla filer (*.*)|*.*";


            // Previous-year mode is chosen by the sender: a ribbon Button with the previous-year
            // label or a Hyperlink tagged OpenPrev. Either one switches the registry folder key
            // and the file filter to the older format. Exact type checks mean that subclasses of
            // these controls do not match.
            if (sender.GetType() == typeof(Button)) {
                Button btn = sender as Button;

                if (btn.Label.ToString() == "Öppna föregående år") {
                    mr.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2012\\mappar\\data";
                    fileType = fileTypePrev;
                }
            }

            if (sender.GetType() == typeof(Hyperlink)) {
                Hyperlink btn = sender as Hyperlink;

                if (btn.Tag.ToString() == "OpenPrev") {
				    mr.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2012\\mappar\\data";
                    fileType = fileTypePrev;
                }
            }

			// The Windows Forms dialog is used here, so the result is compared with the Windows
			// Forms DialogResult.
			System.Windows.Forms.OpenFileDialog openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			string dataFolder = mr.Read("data");
			string documentsFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			
			// Starts in the stored data folder only if it is set and still exists on disk;
			// otherwise the user's Documents folder is used.
			if (dataFolder != null && dataFolder.Length != 0 && Directory.Exists(dataFolder)) {
				openFileDialog1.InitialDirectory = dataFolder;
			} else {
				openFileDialog1.InitialDirectory = documentsFolder;
			}

            openFileDialog1.Filter = fileType;

			openFileDialog1.FilterIndex = 1;
			openFileDialog1.RestoreDirectory = true;

			// A zero return from ReCreateDocument counts as a cancelled open even after the user
			// picked a file.
			if (openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                if (ReCreateDocument(openFileDialog1.FileName, true) != 0) {
					OpenIsOk = true;	// Open call success
				} else {
                    OpenIsOk = false;	// Open call cancel
                }
			}
			return OpenIsOk;
		}
	    
		/// <summary>
		/// Shutdown order: delete temporary files, trim tables, save the zoom setting while the
		/// slider still exists, disconnect the print driver only if one is connected, then close
		/// preview dialogs.
		/// </summary>
		public void Quit() {
			DeleteTempFolder();
			TableModel.TrimAllTables();

			SaveAppSettings();

			// Disconnect to performador
			if (PrintHelper.PrintDriverInterface != null)
				PrintHelper.DriverDisconnect();

			CloseAllDialogs();
		}

		public void CloseAllDialogs() {
            // The i--, i++ pair leaves the index at zero. Each pass removes the first entry, and
            // the loop ends when the list is empty.
            for (int i = 0; i < Instance.PreviewDlgList.Count; i--, i++) {
                WinSkattDialogs.PreviewDialog dlg = Instance.PreviewDlgList[i];
                // The entry is removed from the list before its dialog is closed, and null entries
                // are removed without a Close call.
                Instance.PreviewDlgList.RemoveAt(i);
                if (dlg != null) {
                    dlg.Close();
                }
            }
		}

		public override void ShowScaleSlider(bool show) {
			// Each status-bar and zoom control is looked up by name only while its cached field is
			// null, so later calls reuse the same control references.
			if (tmpTextBlockCompanyNameRakenAr == null) {
				tmpTextBlockCompanyNameRakenAr = MainWindow.FindName("companyNameAndRakenArText") as TextBlock;
			}
			if (tmpStatusBarItemDatabase == null) {
				tmpStatusBarItemDatabase = MainWindow.FindName("sbiDatabase") as StatusBarItem;
			}
			if (tmpStatusBarItem == null) {
                tmpStatusBarItem = MainWindow.FindName("sbiZoom") as StatusBarItem;
			}
			
			if (tmpScaleSliderForm == null) {
                tmpScaleSliderForm = MainWindow.FindName("scaleSliderForm") as Slider;
			}
			if (tmpWorksheetAppearancePopupButton == null) {
				tmpWorksheetAppearancePopupButton = MainWindow.FindName("rpbWorksheetAppearancePopupButton") as PopupButton;	
			}
            
            if (tmpScaleSliderFormZoomInButton == null) 
                tmpScaleSliderFormZoomInButton = MainWindow.FindName("scaleSliderFormZoomInButton") as RepeatButton;
            if (tmpScaleSliderFormZoomOutButton == null) 
                tmpScaleSliderFormZoomOutButton = MainWindow.FindName("scaleSliderFormZoomOutButton") as RepeatButton;
            
            if (tmpScaleSliderInfoText == null) 
                tmpScaleSliderInfoText = MainWindow.FindName("tbScaleSliderInfoText") as TextBlock;
            if (tmpScaleSliderPercentText == null) 
                tmpScaleSliderPercentText = MainWindow.FindName("tbScaleSliderPercentText") as TextBlock;
            
            // Showing makes the zoom slider, its buttons, its texts and the status-bar items
            // visible, then refreshes the company and fiscal-year text.
            if (show) {
				tmpScaleSliderForm.Visibility = Visibility.Visible;
				
				// The worksheet appearance button depends on the active form's page. With no
				// active form, its visibility is left as it was.
				if (ActiveForm != null) {
					if (ActiveForm.PageNo != 1000) {
						tmpWorksheetAppearancePopupButton.Visibility = Visibility.Visible;
					} else {
						tmpWorksheetAppearancePopupButton.Visibility = Visibility.Collapsed;
					}
				}				

				tmpScaleSliderFormZoomInButton.Visibility = Visibility.Visible;
				tmpScaleSliderFormZoomOutButton.Visibility = Visibility.Visible;

                tmpScaleSliderInfoText.Visibility = Visibility.Visible;
                tmpScaleSliderPercentText.Visibility = Visibility.Visible;
				
                tmpStatusBarItem.Visibility = Visibility.Visible;
				tmpStatusBarItemDatabase.Visibility = Visibility.Visible;
				tmpTextBlockCompanyNameRakenAr.Visibility = Visibility.Visible;

				UpdateFootNoteText();
			} else {
				// Hiding collapses every cached control, including the worksheet appearance
				// button, regardless of the active form.
				tmpScaleSliderForm.Visibility = Visibility.Collapsed;
				tmpWorksheetAppearancePopupButton.Visibility = Visibility.Collapsed;

                tmpScaleSliderFormZoomInButton.Visibility = Visibility.Collapsed;
                tmpScaleSliderFormZoomOutButton.Visibility = Visibility.Collapsed;

                tmpScaleSliderInfoText.Visibility = Visibility.Collapsed;
                tmpScaleSliderPercentText.Visibility = Visibility.Collapsed;
				
                tmpStatusBarItem.Visibility = Visibility.Collapsed;
				tmpStatusBarItemDatabase.Visibility = Visibility.Collapsed;
				tmpTextBlockCompanyNameRakenAr.Visibility = Visibility.Collapsed;
			}
		}

		/// <summary>
		/// Currently the footnote consists only of the company name and fiscal year.
		/// </summary>
		public void UpdateFootNoteText() {
			UpdateCompanyNameAndRakenArText();
		}

		public void UpdateCompanyNameAndRakenArText() {
			TextBlock companyNameAndRakenArText = MainWindow.FindName("companyNameAndRakenArText") as TextBlock;
			// The text is the company name, a tab, then the fiscal year, for example "Bolag
			// AB\t2013".
			companyNameAndRakenArText.Text = BasInfo.Name + "\t" + AppData.RakenAr;
		}

		public void UpdateContextPanelButtonsVisibility(string[] controls, bool[] show) {
			// controls and show are parallel arrays: show[k] sets the visibility of the control
			// named controls[k].
			RibbonStackPanel contextPanel = MainWindow.FindName("rspContextPanel") as RibbonStackPanel;
			int childrenLength = contextPanel.Children.Count;
			int controlsLength = controls.Length;
			int foundChildrenCount = 0;
				
			bool found = false;
			// Gå igenom alla barn till stackpanelen
			for (int i = 0; i < childrenLength && !found; i++) {
				// Every child of the context panel is treated as a WrapPanel. Only Buttons and
				// PopupButtons placed directly in it, plus Buttons inside a popup's Menu, are
				// checked.
				WrapPanel wrapPanel = contextPanel.Children[i] as WrapPanel;
				
				for (int j = 0, count = wrapPanel.Children.Count; j < count && !found; j++) {
					if (wrapPanel.Children[j].GetType() == typeof(Button)) {
						Button btn = wrapPanel.Children[j] as Button;

						// The inner loop ends at the first matching name. It also ends at once for
						// a control with an empty name, so unnamed controls are never changed.
						for (int k = 0; k < controlsLength; k++) {
							if (btn.Name == controls[k].ToString()) {
								if (show[k]) {
									btn.Visibility = Visibility.Visible;
								} else {
									btn.Visibility = Visibility.Collapsed;
								}
								// Each match adds one to the count, so a name appearing twice is
								// counted twice.
								foundChildrenCount++;
								break;
							} else if (btn.Name.Length == 0) {
								break;
							}
						}
					} else if (wrapPanel.Children[j].GetType() == typeof(PopupButton)) {
						PopupButton pbtn = wrapPanel.Children[j] as PopupButton;

						// Gå igenom alla knappar i popup knappen
						if (pbtn.PopupContent != null)
						if (pbtn.PopupContent.GetType() == typeof(Menu)) {
							Menu popuplistTmp = pbtn.PopupContent as Menu;
							
							// Buttons inside a popup menu are matched with the same rules as
							// top-level buttons, and each match counts toward the same total.
							for (int m = 0; m < popuplistTmp.Items.Count; m++) {
								if (popuplistTmp.Items[m].GetType() == typeof(Button)) {
									Button rsp = popuplistTmp.Items[m] as Button;
									
									for (int k = 0; k < controlsLength; k++)
									{
										if (rsp.Name == controls[k].ToString()){
											if (show[k]){
												rsp.Visibility = Visibility.Visible;
											}
											else{
												rsp.Visibility = Visibility.Collapsed;
											}
											foundChildrenCount++;
											break;
										}
										else if (rsp.Name.Length == 0)
										{
											break;
										}
									}
								}
							}
						}
						
						// The popup button's own name is checked after its menu items, so a single
						// call can change both the menu entries and the popup itself.
						for (int k = 0; k < controlsLength; k++) {
							if (pbtn.Name == controls[k].ToString()) {
                                if (show[k]){
									pbtn.Visibility = Visibility.Visible;
								}
								else{
									pbtn.Visibility = Visibility.Collapsed;
								}
								foundChildrenCount++;
								break;
							}
							else if (pbtn.Name.Length == 0) {
								break;
							}
						}
					}
					
					// The search stops once the number of matches equals the number of names. For
					// example, with two names, the walk ends right after the second match is
					// counted.
					if (foundChildrenCount == controlsLength) {
                        found = true;
						break;
					}
				}
			}
		}
		
		public object GetContextPanelItem(string name) {
			
			string xname = "";
			// The name must be at least three characters long, since its last three are read. A
			// trailing "..." turns on prefix matching, so "btnPrint..." matches a control named
			// "btnPrintAll".
			string pName = name.Substring(name.Length-3);
			if (pName == "...")
				xname = name.Substring(0, name.Length-3);
				
			// Searches Buttons and PopupButtons in the context panel's wrap panels, including
			// those placed one level deeper inside a StackPanel.
			RibbonStackPanel contextPanel = MainWindow.FindName("rspContextPanel") as RibbonStackPanel;

			foreach (Object panelChild in contextPanel.Children) {
				WrapPanel wrapPanel = panelChild as WrapPanel;

				foreach(Object wrapPanelChild in wrapPanel.Children) {
					if (wrapPanelChild.GetType() == typeof(StackPanel)) {
						StackPanel stackPanel = wrapPanelChild as StackPanel;
						foreach(Object stackPanelChild in stackPanel.Children)  {
							if (stackPanelChild.GetType() == typeof(Button)) {
								Button btn = stackPanelChild as Button;
								// A control matches on an exact name, or when prefix mode is on
								// and its name starts with the prefix. The first match in panel
								// order is returned.
								if ( btn.Name == name ||
									(xname.Length != 0 &&
									btn.Name.Length >= xname.Length &&
									btn.Name.Substring(0, xname.Length) == xname)) {
									return stackPanelChild;
								}
							}
							else if (stackPanelChild.GetType() == typeof(PopupButton)) {
								PopupButton btn = stackPanelChild as PopupButton;
								if (btn.Name == name ||
									(xname.Length != 0 &&
									btn.Name.Length >= xname.Length &&
									btn.Name.Substring(0, xname.Length) == xname)) {
									return stackPanelChild;
								}
							}
						}
					} else if (wrapPanelChild.GetType() == typeof(Button)) {
						Button btn = wrapPanelChild as Button;
						if ( btn.Name == name ||
							(xname.Length != 0 &&
							btn.Name.Length >= xname.Length &&
							btn.Name.Substring(0, xname.Length) == xname)) {
							return wrapPanelChild;
						}
					}
					else if (wrapPanelChild.GetType() == typeof(PopupButton)) {
						PopupButton btn = wrapPanelChild as PopupButton;
						if ( btn.Name == name ||
							(xname.Length != 0 &&
							btn.Name.Length >= xname.Length &&
							btn.Name.Substring(0, xname.Length) == xname)) {
							return wrapPanelChild;
						}
					}
				}
			}

			// Returns null when no control in the panel matches.
			return null;
		}
	}
}
