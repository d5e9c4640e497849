using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Xml;

using CoreMain;
using CoreMainForm;
using CoreInfo;
using CoreFormModel;
using CoreCommonTypes;
using CoreDataBase;
using CoreSharedResources.Dialogs;
using WinSkatt;
using WinSkatt.Guides.NyFåab;
using WinSkattInfo;
using WinSkattSelvato;

namespace WinSkattMainClass
{
    /// <summary>
    /// Members the main class's callers use that no file held: the registry keys of the data
    /// folder and of the settings, the depot share, the new/edit company guide, the handler of
    /// exceptions nothing else caught, the share price fetch and the import of a WinSkatt export
    /// (.pg) into a new return.
    /// </summary>
    public partial class WinSkattMain : MainCore
    {
        /// Registry key of the folder the returns are kept in ("data"), as the open guide reads it.
        private const string regKeyDataFolder = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\mappar\\data";

        /// Registry key of the program's settings.
        private const string regKeyInstallationsFolder = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\installningar";

        /// <summary>
        /// Registry keys and value names the dialogs read the program's settings under.
        /// </summary>
        public static class Registry
        {
            public const string ROOT_INSTALLNINGAR = regKeyInstallationsFolder;
            public const string SKRIVARE = "Skrivare";      // the printer chosen for the program
        }

        /// <summary>
        /// The return's application data as the program's own kind (WinSkattAppData, which
        /// WinSkattMain always holds), so its fields are reached without a cast.
        /// </summary>
        public new WinSkattAppData AppData
        {
            get { return (WinSkattAppData)base.AppData; }
            set { base.AppData = value; }
        }

        /// <summary>
        /// The depots of the Depa table as "percentage_name", the form the depot combo boxes split
        /// on '_' ("25_Aktier", or "_Aktier" with no share given).
        /// </summary>
        public List<string> GetDepaer()
        {
            List<string> depaer = new List<string>();
            DataTable dataDepa = Instance.TableModel.GetTable("Depa");
            if (dataDepa != null)
            {
                foreach (DataRow row in dataDepa.Rows)
                    depaer.Add(row["Procent"].ToString() + "_" + row["Depa"].ToString());
            }
            return depaer;
        }

        /// <summary>
        /// Adds a security to the Vardepapper table (name, type, ISIN code) when no row has its
        /// name; an existing security is left as it is.
        /// </summary>
        public static void AddToVardepapper(string namn, string typ, string isin)
        {
            DataTable vardepapper = Instance.TableModel.GetTable("Vardepapper");
            foreach (DataRow row in vardepapper.Rows)
            {
                if (row["Namn"].ToString() == namn)
                    return;
            }
            DataRow newRow = vardepapper.NewRow();
            newRow["Namn"] = namn;
            newRow["Typ"] = typ;
            newRow["IsInkod"] = isin;
            vardepapper.Rows.Add(newRow);
            vardepapper.AcceptChanges();
        }

        /// <summary>
        /// The number of shares of a security held in a depot: its buys and splits (a split's
        /// count may be negative) less its sales, in the Transaktioner table. The transaction with
        /// the GUID excludeGUID (the one being edited) is left out, and with a moment (date then
        /// time, in the form the transactions' Datum and Tid are written) only the transactions up
        /// to that moment count. A depot name may carry its percentage ("Aktier 25%"); "Visa alla depåer"
        /// counts every depot.
        /// </summary>
        public double GetNoOfShares(string namn, string depa, string excludeGUID = "", string dateTime = "")
        {
            string depaName = GetDepaWithOutProcentSign(depa);
            double noOfShares = 0;
            DataTable transaktioner = Instance.TableModel.GetTable("Transaktioner");
            foreach (DataRow row in transaktioner.Rows)
            {
                if (row["Namn"].ToString() != namn)
                    continue;
                if (depaName != "Visa alla depåer" && row["Depa"].ToString() != depaName)
                    continue;
                if (excludeGUID != "" && row["GUID"].ToString() == excludeGUID)
                    continue;
                if (dateTime != "" && string.CompareOrdinal(row["Datum"].ToString() + row["Tid"].ToString(), dateTime) > 0)
                    continue;

                double antal = 0;
                double.TryParse(row["Antal"].ToString(), out antal);
                string handelse = row["Händelse"].ToString();
                if (handelse.Contains("Köp") || handelse.Contains("Split"))
                    noOfShares += antal;
                else if (handelse.Contains("Sälj"))
                    noOfShares -= Math.Abs(antal);
            }
            return noOfShares;
        }

        /// <summary>
        /// Whether a date (YYYY-MM-DD or YYYYMMDD) falls within the return's fiscal year, both
        /// ends included.
        /// </summary>
        public static bool IsWitinRakenYear(string date)
        {
            return Date.DateIsWithinRYear(Instance.AppData.RakenAr, date.Replace("-", ""));
        }

        /// <summary>
        /// Whether the number is a Swedish personal identity number: ten digits (a hyphen or a plus
        /// sign between them) with a month digit of 0 or 1, as GetTypeOfDeclaration tells a person
        /// from a company, and a day that is no coordination number's.
        /// </summary>
        public bool GetIsFysiker(string personNo)
        {
            string digits = FormatString.GetPersonNumberRawData(personNo);
            return digits.Length == 10 && (digits[2] == '0' || digits[2] == '1') && !IsSamordningsNr(personNo);
        }

        /// <summary>
        /// Whether the number is a coordination number: a personal identity number whose day is
        /// raised by 60 (61 to 91).
        /// </summary>
        public bool IsSamordningsNr(string personNo)
        {
            string digits = FormatString.GetPersonNumberRawData(personNo);
            if (digits.Length != 10 || !(digits[2] == '0' || digits[2] == '1'))
                return false;
            int day = int.Parse(digits.Substring(4, 2));
            return day >= 61 && day <= 91;
        }

        /// <summary>
        /// Fills the handler combo box with the initials of the client register's handlers. The
        /// given initials, or else the box's choice before the refill, are chosen again when they
        /// are in the list, and handed back in selectedInitialer ("" when none is chosen).
        /// </summary>
        public void SetHandlaggare(ref ComboBox comboBox, ref string selectedInitialer, string initialer)
        {
            string chosen = initialer;
            if (chosen == "" && comboBox.SelectedItem != null)
                chosen = comboBox.SelectedItem.ToString();

            comboBox.Items.Clear();
            DataTable handlaggare = DataBase.GetHandlaggareList();
            if (handlaggare != null)
            {
                foreach (DataRow row in handlaggare.Rows)
                    comboBox.Items.Add(row[0].ToString());
            }

            comboBox.SelectedItem = comboBox.Items.Contains(chosen) ? chosen : null;
            selectedInitialer = comboBox.SelectedItem != null ? comboBox.SelectedItem.ToString() : "";
        }

        /// <summary>
        /// Writes to the client register whether the client's return is noted there
        /// (NoterasIWinKlient "1") or not ("0"); nothing is written without a register or a row for
        /// the client.
        /// </summary>
        public void SetCommunicationWithKlient(string personalNo, string noteras)
        {
            if (DataBase.GetGenericConnection(DataBase.GetDataBaseType()) == null)
                return;

            DataRow appDataRow = DataBase.GetAppData(personalNo, "winskatt");
            if (appDataRow == null)
                return;

            appDataRow["NoterasIWinKlient"] = noteras;
            DataBase.SetAppData(appDataRow);
        }

        /// <summary>
        /// The percentage of the holdings that belongs to the depot (the Procent column of the
        /// Depa table, as DepaDlg's "Fördela depå" writes it), or "" when the depot is not in the
        /// table. The callers parse it and treat anything that is not a positive number as 100 %.
        /// </summary>
        public string GetProcFordelning(string depa)
        {
            DataTable dataDepa = Instance.TableModel.GetTable("Depa");
            if (dataDepa == null)
                return "";

            foreach (DataRow row in dataDepa.Rows)
            {
                if (row["Depa"].ToString() == depa)
                    return row["Procent"].ToString();
            }
            return "";
        }

        /// <summary>
        /// Opens the company guide (GuideNyFåab) for aFtg, or for a new company when aFtg is null.
        /// A new company's forms 774, 772 and 775 are created on the next free multiple of 774
        /// before the guide opens, so that the guide takes that multiple as the company's, and
        /// removed again if the guide is cancelled or ends with its "Importera", after which the
        /// SELVATO import runs as the main window's button runs it. When the guide is finished its
        /// fields are written to the company; a new company is added to the company list and
        /// becomes the active company, the way the SELVATO import adds one.
        /// </summary>
        public void NewRedigeraForetagSELVATO(ForetagSELVATO aFtg)
        {
            long multNo = Instance.AnyForm.GetLastMultNoInForm(774) + 1;
            bool dirty = IsDirty;
            if (aFtg == null)
            {
                CreateForm(774, multNo);
                CreateForm(772, multNo);
                CreateForm(775, multNo);
            }
            GuideSelvato = new GuideNyFåab(Instance.MainWindow);
            Instance.ThemeManager.SetTheme(_wgSelvato);
            _wgSelvato.initGuide(aFtg);
            _wgSelvato.ShowDialog();

            bool importLastYear = _wgSelvato.isImportLastYear;
            if (_wgSelvato.finished != true || importLastYear)
            {
                if (aFtg == null)
                {
                    DeleteFormSELVATO(774, multNo);
                    DeleteFormSELVATO(772, multNo);
                    DeleteFormSELVATO(775, multNo);
                    // The sums and the FÅAB forms go back to the active company.
                    GuideSelvato = null;
                    IsDirty = dirty;
                }
                if (importLastYear)
                    Instance.ImportSELVATO();
                return;
            }

            ForetagSELVATO ftg = _wgSelvato.ftg;
            ftg.Namn = _wgSelvato.tb_Name.Text;
            ftg.OrgNr = _wgSelvato.tb_Org.Text;
            ftg.KopDatumAktier = _wgSelvato.tb_DateForvarvForsta.Text;
            ftg.KopArAntalAktier = _wgSelvato.tb_AntalForvarv.Text;
            ftg.KopArAntalAktierTotalt = _wgSelvato.tb_AntalTotaltVidForvarv.Text;
            ftg.Anskaffningskostnad = _wgSelvato.tb_Anskaffningskostnad.Text;
            if (_wgSelvato.cb_Forenklad.IsChecked == true)
            {
                ftg.ManuellIngang = true;
                ftg.ManuellIngangInkomstAr = _wgSelvato.manuellIngangInkomstAr;
                ftg.ManuellIngangDittAntalAktier = _wgSelvato.manuellIngangDittAntalaktier;
                ftg.ManuellIngangTotaltAntalAktier = _wgSelvato.manuellIngangTotaltAntalaktier;
                ftg.ManuellIngangOmkostnadsbelopp = _wgSelvato.manuellIngangOmkostnadsbelopp;
                ftg.ManuellIngangUtdelningsutrymme = _wgSelvato.manuellIngangUtdelningsutrymme;
                ftg.ManuellIngangSkillnadsbelopp = _wgSelvato.manuellIngangSkillnadsbelopp;
            }
            else
            {
                ftg.ManuellIngang = false;
            }
            ftg.Substansunderlag = _wgSelvato.tbSubstansunderlag.Text;
            ftg.AlternativtFVarde = _wgSelvato.tbSubstansAlternativtFVarde.Text;
            ftg.KapUnderlagForeKorr = _wgSelvato.tBoxEKUnderlag.Text;

            if (aFtg == null)
            {
                if (Instance.ActiveForetagSELVATO != null)
                    Instance.ActiveForetagSELVATO.IsActiveftg = false;
                Instance.ForetagListSELVATO.Add(ftg);
                ftg.IsActiveftg = true;
                Instance.ActiveForetagSELVATO = ftg;
                WinSkattMainWindow.InitSelvatoMenuChoices(ftg);
            }

            WinSkattSelvato.WinSkattSelvato.Sum();
            if (aFtg == null)
                Instance.ShowForm(772, ftg.MultNo);
            else if (ActiveForm != null && ActiveForm.FormNo != 1)
            {
                ActiveForm.PreProcessForm();
                ActiveForm.UpdateCtrls();
            }
            Instance.IsDirty = true;
        }

        /// <summary>
        /// The application's last handler (App.Application_DispatcherUnhandledException): the
        /// exception goes to the error log (LogException) and the user is told; the program goes
        /// on. The user name, password, program name and version are those of the maker's error
        /// report service, which this build does not have: no report is sent.
        /// </summary>
        public void HandleException(DispatcherUnhandledExceptionEventArgs e, string userName, string password, string programName, string programVersion)
        {
            try
            {
                LogException(e.Exception);
            }
            catch
            {
            }
            QuickMessage.Show("Ett oväntat fel har inträffat, loggfil över felet har skapats. Kontakta programvaruleverantören!", programName + " " + programVersion, QuickMessage.Type.OK, QuickMessage.Image.Error);
            e.Handled = true;
        }

        /// <summary>
        /// Stand-in for the fetch of today's share prices from the exchange's price service
        /// (Börsinfo), which this build does not have: the prices (Dagenskurs and its date in the
        /// Vardepapper table) are left as they are and the user is pointed at "Ange
        /// marknadsvärde", where they are set by hand.
        /// </summary>
        public void GetAktieKurser()
        {
            QuickMessage.Show("Aktiekurserna kan inte hämtas. Ange marknadsvärdet för värdepapperen under \"Ange marknadsvärde\".", "Börsinfo", QuickMessage.Type.OK, QuickMessage.Image.Information);
        }

        /// <summary>
        /// Imports a WinSkatt export (.pg, the same XOR-coded XML as the WinPortfölj and WinFåab
        /// exports) into the return that ImportPG has just closed: the PrivatePart's BasInfo and
        /// AppData entries (SetImportedPGInfo), every form of series 1 with its pages and fields,
        /// the links between the forms (ImportConnectForms), the calculation aid table
        /// (ImportBerakningshjalpTable) and the client's details to the client register
        /// (SetFTGUppgifterToDataBase). Returns false for a file that is no .pg or that could not
        /// be read.
        /// </summary>
        public bool LoadImportPG(string path)
        {
            gen1_FormInformation = new List<string>();

            if (!path.EndsWith(".pg", StringComparison.OrdinalIgnoreCase))
                return false;

            Stream stream = File.Open(path, FileMode.Open);
            StringBuilder sb = new StringBuilder();
            bool success = true;
            try
            {
                StreamReader binReader = new StreamReader(stream, System.Text.Encoding.UTF8, false);
                string key = "k";
                int keyIndex = 0;
                string encoded = binReader.ReadToEnd();
                for (int i = 0; i < encoded.Length; i++)
                {
                    if (encoded[i] == 'f')
                        sb.Append(encoded[i]);
                    else if (encoded[i] != '\r')
                        sb.Append((char)(encoded[i] ^ key[keyIndex]));
                    keyIndex = (++keyIndex < key.Length) ? keyIndex : 0;
                }
                binReader.Close();

                XmlReader reader = XmlReader.Create(new StringReader(FormatString.SanitizeXmlString(sb.ToString())));
                XmlDocument doc = new XmlDocument();
                doc.Load(reader);
                reader.Close();

                XmlNodeList nodes = doc.DocumentElement.ChildNodes;
                for (int i = 0; i < nodes.Count; i++)
                {
                    XmlNode node = nodes[i];
                    if (node.Name == "PrivatePart")
                    {
                        foreach (XmlNode entry in node.ChildNodes)
                            SetImportedPGInfo(entry.Name, entry.InnerText);
                    }
                    else if (node.Name == "SerieList")
                    {
                        ImportPGSerieList(node);
                    }
                    else if (node.Name == "TableList")
                    {
                        // Each table is an anytype whose children are the table's name, its
                        // number and its rows; ImportBerakningshjalpTable reads the two after the
                        // name.
                        foreach (XmlNode table in node.ChildNodes)
                        {
                            XmlNodeList tableNodes = table.ChildNodes;
                            for (int j = 0; j + 2 < tableNodes.Count; j++)
                            {
                                if (tableNodes[j].InnerText == Table.Berakningshjalp)
                                {
                                    ImportBerakningshjalpTable(tableNodes, j);
                                    break;
                                }
                            }
                        }
                    }
                }

                ImportConnectForms();
                SetFTGUppgifterToDataBase();
            }
            catch (Exception ex)
            {
                success = false;
                LogException(ex);
                QuickMessage.Show("Fel vid import av Winskattfil, loggfil över felet har skapats. Kontakta programvaruleverantören!", "Fel", QuickMessage.Type.OK, QuickMessage.Image.Error);
            }
            finally
            {
                stream.Close();
            }
            return success;
        }

        /// <summary>
        /// The forms of series 1 of an imported SerieList: each form is created (with its
        /// template pages for the FORMS series), its fields written as the WinPortfölj import
        /// writes them, and its number, multiple, enclosure number and link kept in
        /// gen1_FormInformation ("formNo¤multNo¤enclNo¤link") for ImportConnectForms.
        /// </summary>
        private void ImportPGSerieList(XmlNode serieList)
        {
            foreach (XmlNode serie in serieList.ChildNodes)
            {
                if (serie.Name != "anytype" || serie.FirstChild == null || serie.FirstChild.Name != "SerieNo")
                    continue;
                if (long.Parse(serie.FirstChild.InnerText) != 1)
                    continue;
                XmlNode formList = serie.FirstChild.NextSibling;
                if (formList == null || formList.Name != "FormList")
                    continue;

                foreach (XmlNode formNode in formList.ChildNodes)
                {
                    if (formNode.Name != "anytype")
                        continue;

                    long formNo = 0, multNo = 0;
                    string enclNo = "0", link = "0";
                    foreach (XmlNode part in formNode.ChildNodes)
                    {
                        switch (part.Name)
                        {
                            case "FormNo":
                                formNo = long.Parse(part.InnerText);
                                if (ApplicationInfo.FormInfo.GetWorksheetName(formNo).Length == 0)
                                    formNo = 0;
                                break;
                            case "MultNo":
                                if (formNo != 0)
                                {
                                    multNo = long.Parse(part.InnerText);
                                    if (!AnyForm.FormExist(formNo, multNo))
                                        CreateForm(formNo, multNo, false);
                                }
                                break;
                            case "EnclNoInternal":
                                enclNo = part.InnerText;
                                break;
                            case "LinkNo":
                                link = part.InnerText;
                                break;
                            case "PageList":
                                if (formNo != 0 && multNo != 0)
                                    ImportPGPageList(part, formNo, multNo);
                                break;
                        }
                    }

                    if (formNo != 0 && multNo != 0)
                        gen1_FormInformation.Add(formNo.ToString() + "¤" + multNo.ToString() + "¤" + enclNo + "¤" + link);
                }
            }
        }

        private void ImportPGPageList(XmlNode pageList, long formNo, long multNo)
        {
            foreach (XmlNode pageNode in pageList.ChildNodes)
            {
                if (pageNode.Name != "anytype")
                    continue;

                long pageNo = 0;
                foreach (XmlNode part in pageNode.ChildNodes)
                {
                    if (part.Name == "PageNo")
                    {
                        pageNo = long.Parse(part.InnerText);
                        if ((FormInformation.FormInfo.Serie)ApplicationInfo.FormInfo.GetSerie(formNo) == FormInformation.FormInfo.Serie.FORMS)
                            CreateTemplateForm(pageNo, multNo);
                    }
                    else if (part.Name == "FieldList" && pageNo != 0)
                    {
                        foreach (XmlNode fieldNode in part.ChildNodes)
                            ImportPGField(fieldNode, formNo, pageNo, multNo);
                    }
                }
            }
        }

        /// <summary>
        /// One field (Type, UC, FieldNo, then Value or Text): numbers other than 0 and texts other
        /// than "" and "0" are written, with the check box, year and "¤...##" text rules of the
        /// other .pg imports.
        /// </summary>
        private void ImportPGField(XmlNode fieldNode, long formNo, long pageNo, long multNo)
        {
            string type = "";
            bool userChanged = false;
            long fieldNo = 0;
            foreach (XmlNode part in fieldNode.ChildNodes)
            {
                try
                {
                    if (part.Name == "Type")
                        type = part.InnerText;
                    else if (part.Name == "UC")
                        userChanged = bool.Parse(part.InnerText);
                    else if (part.Name == "FieldNo")
                        fieldNo = long.Parse(part.InnerText);
                    else if (part.Name == "Value")
                    {
                        double value = 0;
                        if (type == "D" || type == "F")
                            value = double.Parse(part.InnerText.Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
                        if (type == "L")
                            value = long.Parse(part.InnerText);
                        if (value != 0)
                        {
                            long controlNo = pageNo * 1000 + fieldNo;
                            AnyForm.SetField(controlNo, value, multNo);
                            AnyForm.SetUserChangedField(controlNo, multNo, userChanged);
                            AnyForm.FarProcessControl(controlNo);
                        }
                    }
                    else if (part.Name == "Text")
                    {
                        string text = "";
                        if (type != "D" && type != "L" && type != "F" && !part.InnerText.Contains(".bmp"))
                            text = part.InnerText;
                        if (text.Length > 0 && text != "0")
                        {
                            long controlNo = pageNo * 1000 + fieldNo;
                            Form workForm = FormModel.GetForm(formNo, multNo);
                            CoreFormModel.Page workPage = workForm == null ? null : workForm.GetPage(MainForm.ControlNoToPageNo(controlNo));
                            Field workField = workPage == null ? null : workPage.GetField(controlNo);
                            if (workField != null)
                            {
                                if (workField.Type == "C" || workField.Type == "CS" || workField.Type == "CN")
                                    text = text == "X" ? "1" : "0";
                                if (workField.Type == "A" && type == "X" && text.Length > 0)
                                {
                                    int year;
                                    if (Int32.TryParse(text.Replace("-", ""), out year))
                                    {
                                        if (text.Length == 4)
                                            text = text + "-01-01";
                                    }
                                    else
                                        text = "";
                                }
                                if (workField.Type == "X" && text.Contains("¤") && text.Contains("##"))
                                    text = text.Substring(text.LastIndexOf('#') + 1);
                            }
                            AnyForm.SetField(controlNo, text, multNo);
                            AnyForm.SetUserChangedField(controlNo, multNo, userChanged);
                            AnyForm.FarProcessControl(controlNo);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogException(ex);
                }
            }
        }
    }
}
