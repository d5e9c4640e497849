/*
 * Imports forms into the open declaration from two kinds of source. The first is another
 * declaration file picked in a guide. The second is a PG export whose values are converted into
 * the active company's tables and properties. For PG files, ImportSELVATO runs the steps in order:
 * license gate, file dialog, LoadImportSELVATO, then ConvertSELVATO. ConvertSELVATO rebuilds three
 * DataTables through the CreateRow helpers and fills _checkSELVATO with message pairs. Afterwards
 * a manual-entry or company dialog completes the data, totals are summed and tabs rebuilt.
 * CreateCHKWINFAAB then copies the shared _checkSELVATO pairs into checklist form 778 when
 * showCHKFAAB is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Data;
using System.Windows.Input;
using Microsoft.Win32;
using System.IO;
using System.Windows.Automation.Provider;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Automation.Peers;
using System.Windows.Markup;

using ActiproSoftware.Windows.Controls;

using ActiproSoftware.Windows.Controls.Ribbon;


using CoreMain;
using CoreUtilities;
using CoreTableModel;
using CommonWinSkattFunctions;
using WinSkatt;
using WinSkatt.Guides.ImportFranFil;
using CoreFileSerializer;
using CoreCommonTypes;
using CoreImportExport;
using CoreConversionManager;
using CoreBotManager;
using CoreFormModel;
using WinSkattDialogs;
using WinSkattSelvato;
using System.Windows.Media.Animation;
using WinSkattInfo;
using CoreInfo;
using CoreSharedResources.Dialogs;
using WinSkatt.Guides.NyFåab;


namespace WinSkattMainClass
{
    public partial class WinSkattMain : CoreMain.MainCore
    {
        #region FÅAB IMPORT

        #region Import Winfåab
        /// <summary>
        /// Copies the forms chosen in the import guide from a .dek3 file into the current
        /// declaration. Each selected form is either appended as a new instance, replaces an
        /// existing one after confirmation, or is refused. It is then renumbered, relinked to its
        /// father form and given a GUI tab. Nothing is imported unless a file path was returned and
        /// at least one form is selected.
        /// </summary>
        public void ImportFranAnnanDeklaration( System.Windows.RoutedEventArgs e)
        {
            // The guide gets the data and installation registry keys and the .dek3 extension
            // before InitGuide runs, because the guide reads them while it builds its file list.
            GuideImportFranFil bg = new GuideImportFranFil();
            bg.Icon = new BitmapImage(new Uri("pack://application:,,,/FenraRex.ico"));
            ActiproSoftware.Windows.Themes.ThemeManager.SetTheme(bg, (Instance.MainWindow as WinSkattMainWindow)._selectedTheme);

            bg.regKeyInne = regKeyDataFolder;
            bg.regKeySettings = regKeyInstallationsFolder;
            bg.extensionInne = ".dek3";
            bg.InitGuide(e);

            // An empty openPath ends the method without touching the declaration.
            if (bg.openPath != "")
            {
                if (bg.FileListViewBlanketter.SelectedItems != null && bg.FileListViewBlanketter.SelectedItems.Count != 0)
                {
                    List<object> importFileParameterList = new List<object>();
                    // ImportFile fills the parameter list; element 1 is later cast to the
                    // FormModel holding the source file's forms. When ImportFile returns false, no
                    // form is imported.
                    if (ImportFile(bg.openPath, ref importFileParameterList))
                    {
                        for (int j = 0; j < bg.FileListViewBlanketter.SelectedItems.Count; j++)
                        {
                            Blankett blanketten = (Blankett)bg.FileListViewBlanketter.SelectedItems[j];
                            // The allow-list key is "P_" followed by the visual name of the form's
                            // worksheet. Forms whose key is not in ListBilagorInMenues get the
                            // "not allowed" message instead.
                            string nyaForst = "P_" + ApplicationInfo.FormInfo.GetVisualFormName(ApplicationInfo.FormInfo.GetWorksheetName(blanketten.formNo));
                            if (ListBilagorInMenues.Contains(nyaForst))
                            {
                                // The Form object is taken straight from the source file's model
                                // and then edited and added to this declaration's Formlist.
                                FormModel fileFormModel = importFileParameterList[1] as FormModel;
                                Form form = fileFormModel.GetForm(blanketten.formNo, blanketten.multNo);
                                if (ApplicationInfo.FormInfo.IsMultiple(blanketten.formNo)) // Multepla ska alltid importeras
                                {
                                    // Multiple forms never collide: the new instance takes the
                                    // highest existing MultNo for that form number plus one, so
                                    // with instances 1 to 3 present it becomes 4.
                                    form.MultNo = Instance.AnyForm.GetLastMultNoInForm(blanketten.formNo) + 1;
                                }
                                else // Huvudblankett eller siffer blankett
                                {
                                    // A nonzero GetMainForm means the declaration already has a
                                    // main form. A second main form is refused and the loop moves
                                    // on to the next selected item.
                                    if ((AnyForm.GetMainForm() != 0) && // Finns redan huvudblankett och det är en huvudblankett som ska läggas in
                                    ApplicationInfo.FormInfo.IsMainForm(blanketten.formNo))
                                    {
                                        QuickMessage.Show("Huvudblankett finns redan i deklarationen, import kan ej göras av huvudblankett " + blanketten.BlankettNamn, "", QuickMessage.Type.OK, QuickMessage.Image.Error, false); 
                                        continue;
                                    }
                                    else if (AnyForm.FormExist(blanketten.formNo, blanketten.multNo)) // Finns redan blanketten
                                    {
                                        // When a form with the same number and MultNo exists, only
                                        // a Yes answer continues. The old form's model entry and
                                        // its tab are both deleted before the import goes on; any
                                        // other answer skips this item.
                                        QuickMessage.ReturnValue go = QuickMessage.Show("Blankett " + blanketten.blankettNamn + " finns redan vill du ersätta den befintliga blanketten i BL Skatt?", "", QuickMessage.Type.YesNo, QuickMessage.Image.Confirm, true, "NEJ");
                                        if (go == QuickMessage.ReturnValue.Yes)
                                        {
                                            DeleteForm(blanketten.formNo, blanketten.multNo);
                                            DeleteTabItemToWorksheet(blanketten.formNo, blanketten.multNo);
                                        }
                                        else
                                            continue;
                                    }
                                }
                                // The form gets the next free internal enclosure number in its
                                // series; if the last one is 5 it gets 6. The external number is
                                // set to -1.
                                int newEnclInt = Convert.ToInt32(Instance.FormModel.GetLastEnclNoInternal(form.SerieNo)) + 1;
                                int newEnclExt = -1;
                                form.EnclNoInternal = newEnclInt;
                                form.EnclNoExternal = newEnclExt;

                                // Links carried over from the source file are dropped before the
                                // form is linked into this declaration.
                                form.RemoveAllLinks();

                                long aWorksheetNo = AnyForm.GetMainForm();
                                long enclosureFormNo = blanketten.formNo; // ska alltid vara det
                                // GetFatherFormNo takes the form number by ref together with the
                                // current main form and updates it in place. The first instance of
                                // the resulting form then serves as the father. If no such form
                                // exists, no new link is set.
                                ApplicationInfo.FormInfo.GetFatherFormNo(ref enclosureFormNo, aWorksheetNo);
                                long aFormMultNo = base.FormModel.GetFirstMultNo(enclosureFormNo);
                                Form aFatherForm = base.FormModel.GetForm(enclosureFormNo, aFormMultNo);

                                // The link text has the form "formNo-enclNoInternal" of the father
                                // form.
                                if (aFatherForm != null)
                                    form.Link = aFatherForm.FormNo.ToString() + "-" + aFatherForm.EnclNoInternal.ToString();


                                // The form is added to the model first, then a GUI tab is created
                                // for the same form number and MultNo.
                                Instance.FormModel.Formlist.Add(form);
                                Instance.CreateGUIForm(blanketten.formNo, 0, 0, form.MultNo);
                            }
                            else
                            {
                                // Shown for each selected form that fails the allow-list check;
                                // the other selected forms are still processed.
                                QuickMessage.Show("Blankett " + blanketten.BlankettNamn + " är inte tillåten.", "Fel", QuickMessage.Type.OK, QuickMessage.Image.Error, false);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Importerar en FåabFil i PG-format till aktivt SELVATO-företag, med val mellan ändring och ny om aktivt redan fylld
        /// </summary>
        public bool ImportSELVATO()
        {
            // Returns false if the license dialog is not accepted, the file dialog is cancelled,
            // loading fails or conversion fails. Returns true only after the whole import,
            // including the follow-up dialogs and the checklist, has run.
            bool cancel = false;
            // The license dialog comes up on each import until it has been accepted once; after
            // that ShowSelvato is false and the dialog is skipped.
            if (Instance.AppData.ShowSelvato)
            {
                SelvatoLicens selvatoDialog = new SelvatoLicens();
                selvatoDialog.ShowDialog();
                if (selvatoDialog.OK)
                    Instance.AppData.ShowSelvato = false;
                else
                    return false;
            }

            // The dialog's starting folder is the default value of the registry subkey with the
            // export subfolder appended. It is used only when that folder exists; otherwise the
            // dialog keeps its own default folder.
            OpenFileDialog SelvatoFD = new OpenFileDialog();
            ModifyRegistry reg = new ModifyRegistry();
            reg.BaseRegistryKey = Microsoft.Win32.Registry.CurrentUser;
            reg.SubKey = "Software\\Programgruppen\\winfaab2012\\mappar\\data";
            string valData = reg.Read("");
            valData += "\\exportwinfåab\\";
            if (Directory.Exists(valData))
            {
                DirectoryInfo Inf = new DirectoryInfo(valData);
                Inf.GetFiles();
                SelvatoFD.InitialDirectory = valData;
            }


            // Only files with the .pg extension are offered.
            SelvatoFD.Filter = "PG-importfiler (*.pg)|*.pg";
            SelvatoFD.FilterIndex = 1;
            SelvatoFD.RestoreDirectory = true;
            SelvatoFD.Title = "Import av Winfåabfiler";
            if (SelvatoFD.ShowDialog() == true)
            {
                // After LoadImportSELVATO succeeds, ConvertSELVATO reads its values from form
                // fields under the active company's MultNo.
                if (LoadImportSELVATO(SelvatoFD.FileName))
                {
                    // ConvertSELVATO sets this flag when it adds a purchase or sale row without a
                    // share count. The flag controls whether the last checklist pair may be
                    // removed later.
                    bool anskaffFSGUtanAntal = false;
                    if (ConvertSELVATO(ref anskaffFSGUtanAntal))
                    {
                        // Menu choices are refreshed for the active company only after a
                        // successful conversion.
                        WinSkatt.WinSkattMainWindow.InitSelvatoMenuChoices(Instance.ActiveForetagSELVATO);
                        bool besk93ar98 = false;
                        if (Instance.ActiveForetagSELVATO.ManuellIngang)
                        {
                            // Manual-entry path: the registration dialog opens first. A single
                            // change row is then written from the manual year, cost and share
                            // count, labelled as a manual value. No row is written when the cost
                            // is zero, because CreateRowAnskaffningSELVATO skips zero amounts.
                            SELVATOManuellRegistrering.Open(false);
                            CreateRowAnskaffningSELVATO(1, Instance.ActiveForetagSELVATO.ManuellIngangInkomstAr, CoreCommonTypes.FormatString.StringToDouble(Instance.ActiveForetagSELVATO.ManuellIngangOmkostnadsbelopp), (int)CoreCommonTypes.FormatString.StringToLong(Instance.ActiveForetagSELVATO.ManuellIngangDittAntalAktier), true);

                            // The "no share count" checklist pair is always added last by
                            // ConvertSELVATO. When the only change row now has a count from the user,
                            // that last pair is removed, and the checklist is hidden if nothing
                            // else remains.
                            if (anskaffFSGUtanAntal && Instance.ActiveForetagSELVATO.ManuellIngangDittAntalAktier != "")
                            {
                                DataTable dt = Instance.ActiveForetagSELVATO.TableModel.GetTable("SelvatoForandring");
                                // The pair is removed only when the change table holds exactly one
                                // row, and only if at least two checklist entries exist.
                                if (dt.Rows.Count == 1 && _checkSELVATO.Count >= 2)
                                {
                                    _checkSELVATO.RemoveRange(_checkSELVATO.Count - 2, 2);
                                    if (_checkSELVATO.Count == 0)
                                        showCHKFAAB = false;
                                }
                            }

                            // A start year before 1993 asks for the 1993 equity check further
                            // down; for example "1991" sets besk93ar98.
                            if (Instance.ActiveForetagSELVATO.ManuellIngangInkomstAr != "" && Int32.Parse(Instance.ActiveForetagSELVATO.ManuellIngangInkomstAr) < 1993)
                                besk93ar98 = true;
                        }
                        else
                        {
                            // Company path: the user completes the required company data in the
                            // edit dialog. That dialog can also set the share count that the test
                            // below looks at.
                            QuickMessage.Show("Fyll i de obligatoriska uppgifterna i nästa dialog , tryck sedan OK");

                            NewRedigeraForetagSELVATO(Instance.ActiveForetagSELVATO);

                            if (anskaffFSGUtanAntal && Instance.ActiveForetagSELVATO.KopArAntalAktier != "")
                            {
                                DataTable dt = Instance.ActiveForetagSELVATO.TableModel.GetTable("SelvatoForandring");
                                if (dt.Rows.Count == 1 && _checkSELVATO.Count >= 2)
                                {
                                    _checkSELVATO.RemoveRange(_checkSELVATO.Count - 2, 2);
                                    if (_checkSELVATO.Count == 0)
                                        showCHKFAAB = false;
                                }
                            }

                            // KopDatumAktier starts with the year, because SetStartValuesSELVATO
                            // writes it as "yyyy-07-01". "1991-07-01" therefore gives 1991 and
                            // sets besk93ar98.
                            if (Int32.Parse(Instance.ActiveForetagSELVATO.KopDatumAktier.Substring(0, 4)) < 1993)
                                besk93ar98 = true;
                        }

                        // The equity guide opens only for a start year before 1993 and a positive
                        // value in field 783010017. That same field feeds the 1993 row of
                        // SelvatoBesk93 and the first checklist pair.
                        if (besk93ar98 && instance.AnyForm.GetField(783010017, Instance.ActiveForetagSELVATO.MultNo, null) > 0)
                        {
                            QuickMessage.Show("Kontrollera att värdena stämmer i nästa dialog \"Beskattat Eget Kapital 1993\", tryck sedan OK");
                            GuideSelvato = new GuideNyFåab(Instance.MainWindow);
                            Instance.GuideSelvato = GuideSelvato;
                            ThemeManager.SetTheme(_wgSelvato);
                            // The guide is opened directly on its "PageEK" page for the active
                            // company.
                            _wgSelvato.initGuide(Instance.ActiveForetagSELVATO, "PageEK");
                            _wgSelvato.ShowDialog();
                        }

                        // Totals are summed only after the tables and dialogs have been filled,
                        // and before the tabs are rebuilt and form 772 is shown.
                        WinSkattSelvato.WinSkattSelvato.Sum();

                        base.RecreateTabItemsToWorksheet();

                        Instance.ShowForm(772, Instance.ActiveForetagSELVATO.MultNo);

                        if (showCHKFAAB)
                        {
                            // The checklist form is rebuilt from _checkSELVATO, then shown. The
                            // list is cleared only after its text has been copied into form 778.
                            CreateCHKWINFAAB(Instance.ActiveForetagSELVATO.MultNo);
                            Instance.ShowForm(778, Instance.ActiveForetagSELVATO.MultNo);
                            _checkSELVATO.Clear();
                        }

                        // Settar deklaration dirty, eftersom von sannolikt vill spara den
                        Instance.IsDirty = true;
                        return true;
                    }
                    else
                        return false;
                }
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// Rebuilds checklist form 778 for the given MultNo. Any existing copy is deleted from both
        /// the model and the tabs, then a new form and tab are created. The company name and org
        /// number go into fields 1 and 2. Message pairs go into rows that start at 778000020 and
        /// step by 30, with the second text of each pair 10 fields after the first. Rows run up to
        /// 778000320, so at most 11 pairs, that is 22 entries, are written.
        /// </summary>
        private void CreateCHKWINFAAB(long multNo)
        {
            if (Instance.AnyForm.FormExist(778, multNo))
            {
                Instance.DeleteForm(778, multNo);
                Instance.DeleteTabItemToWorksheet(778, multNo);
            }

            Instance.CreateForm(778, multNo);
            Instance.CreateGUIForm(778, 0, 0, multNo);

            Instance.AnyForm.SetField(778000001, Instance.ActiveForetagSELVATO.Namn, multNo);
            Instance.AnyForm.SetField(778000002, Instance.ActiveForetagSELVATO.OrgNr, multNo);

            int j = 0;
            // j advances twice per pass, once inside the body and once in the loop header. With 4
            // entries, 778000020 and 778000030 get entries 0 and 1, and 778000050 and 778000060
            // get entries 2 and 3. Then j is 4 and the loop stops. The code relies on
            // ConvertSELVATO always adding entries in pairs.
            for (long i = 778000020; i <= 778000340 && j < Instance._checkSELVATO.Count; i += 30, j++)
            {
                string message = Instance._checkSELVATO[j].ToString();
                Instance.AnyForm.SetField(i, message, multNo);
                j++;
                message = Instance._checkSELVATO[j].ToString();
                Instance.AnyForm.SetField(i + 10, message, multNo);
            }
        }

        /// <summary>
        /// Appends a dividend row whatever the amount, zeros included. Columns 0 and 4 both hold
        /// rowCount and column 2 is an empty string.
        /// </summary>
        private void CreateRowUtdelningSELVATO(int rowCount, string inkAr, double belopp)
        {
            DataTable dt = Instance.ActiveForetagSELVATO.TableModel.GetTable("SelvatoUttagenUtdelning");
            DataRow r = dt.NewRow();
            r[0] = rowCount;
            r[1] = inkAr;
            r[2] = "";
            r[3] = belopp;
            r[4] = rowCount;
            dt.Rows.Add(r);
        }

        /// <summary>
        /// Adds a change row only for a nonzero amount and returns whether it did. Callers
        /// increment rowCount only on true, so row numbers stay contiguous. A positive amount
        /// becomes a purchase, or a manual value when manuellt is set; a negative amount becomes a
        /// sale. The date is the year followed by "0701", so "1995" gives "19950701". Column 4 is
        /// empty, column 6 is 0 and column 7 repeats rowCount.
        /// </summary>
        private bool CreateRowAnskaffningSELVATO(int rowCount, string inkAr, double belopp, int antal = 0, bool manuellt = false)
        {
            DataTable dt = Instance.ActiveForetagSELVATO.TableModel.GetTable("SelvatoForandring");
            if (belopp != 0)
            {
                DataRow r = dt.NewRow();
                r[0] = rowCount;
                if (belopp > 0)
                    if (manuellt)
                        r[1] = "Manuellt värde";
                    else
                        r[1] = "Köp";
                else
                    r[1] = "Förs";
                r[2] = inkAr + "0701";
                r[3] = antal;
                r[4] = "";
                r[5] = belopp;
                r[6] = 0;
                r[7] = rowCount;

                dt.Rows.Add(r);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Appends a 1993-equity row holding the year, the base value and the correction. The
        /// remaining three columns start at 0.
        /// </summary>
        private void CreateRowBesk93(int rowCount, string inkAr, double underlag, double korrigering)
        {
            DataTable dt = Instance.ActiveForetagSELVATO.TableModel.GetTable("SelvatoBesk93");
            DataRow r = dt.NewRow();
            r[0] = rowCount;
            r[1] = inkAr;
            r[2] = underlag;
            r[3] = korrigering;
            r[4] = 0;
            r[5] = 0;
            r[6] = 0;
            dt.Rows.Add(r);
        }

        /// <summary>
        /// Stores the start purchase as "year-07-01" together with its cost; "2006" gives
        /// "2006-07-01". A zero share count or total count leaves the existing property unchanged.
        /// </summary>
        private void SetStartValuesSELVATO(string year, double belopp, double mittAntal = 0, double totaltAntal = 0)
        {
            instance.ActiveForetagSELVATO.KopDatumAktier = year + "-07-01";
            instance.ActiveForetagSELVATO.Anskaffningskostnad = belopp.ToString();
            if (mittAntal != 0)
                instance.ActiveForetagSELVATO.KopArAntalAktier = mittAntal.ToString();
            if (totaltAntal != 0)
                instance.ActiveForetagSELVATO.KopArAntalAktierTotalt = totaltAntal.ToString();
        }

        /// <summary>
        /// Returns false only when there is no active company. A nonempty part does nothing and
        /// still returns true. For part "" it copies the mapped fields and sets up manual entry if
        /// one is present. Otherwise it rebuilds the change table. It then rebuilds the dividend
        /// and 1993-equity tables, sets prior-year values and builds the checklist, in that order.
        /// </summary>
        public bool ConvertSELVATO(ref bool anskaffFSGUtanAntal, string part = "")
        {
            if (instance.ActiveForetagSELVATO != null)
            {
                if (part == "")
                {
                    DataTable dt = null;
                    int rowCount = 1, j, inkAr = 0;
                    long aktivMultNo = instance.ActiveForetagSELVATO.MultNo;
                    double belopp = 0;

                    #region Importera likadana fält
                    CreateFieldMappingHashTable("0102f.pg1");

                    // Each entry of fieldMapping2 copies the numeric value of its key field number
                    // into its value field number, both under the active MultNo. This runs after
                    // CreateFieldMappingHashTable has been called with "0102f.pg1".
                    foreach (KeyValuePair<string, string> pair in fieldMapping2)
                    {
                        string key = pair.Key;
                        string value = pair.Value;

                        belopp = instance.AnyForm.GetField(CoreCommonTypes.FormatString.StringToLong(key), aktivMultNo, null);

                        instance.AnyForm.SetField(CoreCommonTypes.FormatString.StringToLong(value), belopp, aktivMultNo);
                    }
                    #endregion
                    string manuellIngangAr = "";
                    #region Importera tabellerna

                    #region Manuell ingång

                    // A year in field 8 of form 779 marks a manual start entry. When form 779
                    // is missing or that field is empty, the change table is cleared and
                    // rebuilt.
                    if (instance.AnyForm.FormExist(779, aktivMultNo))
                    {
                        // The manual start year is read as text; its amounts are stored as
                        // formatted strings. When the year is empty, the branch below rebuilds the
                        // change table.
                        manuellIngangAr = instance.AnyForm.GetXField(779000008, aktivMultNo, null);
                        if (manuellIngangAr != "")
                        {
                            instance.ActiveForetagSELVATO.ManuellIngang = true;
                            instance.ActiveForetagSELVATO.ManuellIngangInkomstAr = manuellIngangAr;
                            instance.ActiveForetagSELVATO.ManuellIngangOmkostnadsbelopp = WinSkattForm.FormatInput(instance.AnyForm.GetField(779000005, aktivMultNo, null));
                            instance.ActiveForetagSELVATO.ManuellIngangUtdelningsutrymme = WinSkattForm.FormatInput(instance.AnyForm.GetField(779000006, aktivMultNo, null));
                        }
                    }
                    if (manuellIngangAr == "")
                    {
                        #region Anskaffning/Förändring
                        dt = Instance.ActiveForetagSELVATO.TableModel.GetTable("SelvatoForandring");
                        dt.Rows.Clear();
                        rowCount = 1;
                        j = 0;
                        inkAr = 0;
                        // fsattFAST makes only the first nonzero amount, in the loops' year order,
                        // become the company's start purchase.
                        bool fsattFAST = false;
                        #region 90-talsskiftet
                        // Four fields, 783005018 to 783005030 in steps of 4. Each field's year is
                        // read as text from the field just before it. These rows never carry a
                        // share count, so every row added sets anskaffFSGUtanAntal.
                        for (long i = 783005018; i <= 783005032; i += 4)
                        {
                            string year = instance.AnyForm.GetXField(i - 1, aktivMultNo);
                            if (CreateRowAnskaffningSELVATO(rowCount, year, instance.AnyForm.GetField(i, aktivMultNo, null)))
                            {
                                anskaffFSGUtanAntal = true;
                                rowCount++;
                                if (!fsattFAST)
                                {
                                    SetStartValuesSELVATO(year, instance.AnyForm.GetField(i, aktivMultNo, null));
                                    fsattFAST = true;
                                }
                            }
                        }

                        // Eight fields, 783005036 to 783005050 in steps of 2, map to years 1990 to
                        // 1997 through j.
                        for (long i = 783005036; i <= 783005050; i += 2)
                        {
                            inkAr = 1990 + j;
                            if (CreateRowAnskaffningSELVATO(rowCount, inkAr.ToString(), instance.AnyForm.GetField(i, aktivMultNo, null)))
                            {
                                anskaffFSGUtanAntal = true;
                                rowCount++;
                                if (!fsattFAST)
                                {
                                    SetStartValuesSELVATO(inkAr.ToString(), instance.AnyForm.GetField(i, aktivMultNo, null));
                                    fsattFAST = true;
                                }
                            }
                            j++;
                        }
                        // Years 1998 and 1999 come from their own fields, 783005049 and 783005080.
                        if (CreateRowAnskaffningSELVATO(rowCount, "1998", instance.AnyForm.GetField(783005049, aktivMultNo, null)))
                        {
                            anskaffFSGUtanAntal = true;
                            rowCount++;
                            if (!fsattFAST)
                            {
                                SetStartValuesSELVATO("1998", instance.AnyForm.GetField(783005049, aktivMultNo, null));
                                fsattFAST = true;
                            }
                        }
                        if (CreateRowAnskaffningSELVATO(rowCount, "1999", instance.AnyForm.GetField(783005080, aktivMultNo, null)))
                        {
                            anskaffFSGUtanAntal = true;
                            rowCount++;
                            if (!fsattFAST)
                            {
                                SetStartValuesSELVATO("1999", instance.AnyForm.GetField(783005080, aktivMultNo, null));
                                fsattFAST = true;
                            }
                        }
                        #endregion

                        #region 00-10-talet
                        j = 0;
                        // Six fields, 783005120 to 783005125, map to years 2000 to 2005.
                        for (long i = 783005120; i <= 783005125; i++)
                        {
                            inkAr = 2000 + j;
                            if (CreateRowAnskaffningSELVATO(rowCount, inkAr.ToString(), instance.AnyForm.GetField(i, aktivMultNo, null)))
                            {
                                anskaffFSGUtanAntal = true;
                                rowCount++;
                                if (!fsattFAST)
                                {
                                    SetStartValuesSELVATO(inkAr.ToString(), instance.AnyForm.GetField(i, aktivMultNo, null));
                                    fsattFAST = true;
                                }
                            }
                            j++;
                        }

                        j = 0;
                        long antalControlNo = 783035600;
                        // Seven fields, 783005130 to 783005136, map to years 2006 to 2012. Each
                        // year's count field moves 10 ahead per year: 783035600 for 2006 and
                        // 783035660 for 2012. The count is read only for the first nonzero amount,
                        // while no start value is set yet. Later rows get count 0 and therefore
                        // set anskaffFSGUtanAntal.
                        for (long i = 783005130; i <= 783005136; i++)
                        {
                            inkAr = 2006 + j;
                            double antalI = 0;
                            if (!fsattFAST && instance.AnyForm.GetField(i, aktivMultNo, null) != 0)
                            {
                                antalI = instance.AnyForm.GetField(antalControlNo, aktivMultNo, null);
                            }
                            if (CreateRowAnskaffningSELVATO(rowCount, inkAr.ToString(), instance.AnyForm.GetField(i, aktivMultNo, null), (int)antalI))
                            {
                                if (antalI == 0)
                                {
                                    anskaffFSGUtanAntal = true;
                                }
                                rowCount++;
                                if (!fsattFAST)
                                {
                                    // The start values also take the total share count from the
                                    // field right after the year's count field.
                                    SetStartValuesSELVATO(inkAr.ToString(), instance.AnyForm.GetField(i, aktivMultNo, null), instance.AnyForm.GetField(antalControlNo, aktivMultNo, null), instance.AnyForm.GetField(antalControlNo + 1, aktivMultNo, null));
                                    fsattFAST = true;
                                }
                            }
                            j++;
                            antalControlNo += 10;
                        }
                        #endregion

                        #endregion
                    }

                    #region Uttagen/Utdelning
                    // initYear is the manual year, or the year at the start of KopDatumAktier. It
                    // stays 0, so every year is kept, when neither is available. Example: a start
                    // date of "1995-07-01" keeps dividend rows from 1995 onwards.
                    int initYear = 0;
                    if (manuellIngangAr != "")
                        initYear = Instance.ActiveForetagSELVATO.ManuellIngangInkomstAr != "" ? Int32.Parse(Instance.ActiveForetagSELVATO.ManuellIngangInkomstAr) : 0;
                    else
                        initYear = instance.ActiveForetagSELVATO.KopDatumAktier.Length > 4 ? Int32.Parse(instance.ActiveForetagSELVATO.KopDatumAktier.Substring(0, 4)) : 0;

                    // The dividend table is cleared and rebuilt. Every year at or after initYear
                    // gets a row, even with a zero amount. fsattFAST2 records whether any of those
                    // kept years had a nonzero dividend, which later adds a checklist pair.
                    bool fsattFAST2 = false;
                    dt = Instance.ActiveForetagSELVATO.TableModel.GetTable("SelvatoUttagenUtdelning");
                    dt.Rows.Clear();
                    rowCount = 1;
                    j = 0;
                    inkAr = 0;

                    // Six fields, 783035020 to 783035045 in steps of 5, map to years 1991 to 1996.
                    for (long i = 783035020; i <= 783035045; i += 5)
                    {
                        inkAr = 1991 + j;
                        if (inkAr >= initYear)
                        {
                            if (!fsattFAST2 && instance.AnyForm.GetField(i, aktivMultNo, null) != 0)
                            {
                                fsattFAST2 = true;
                            }
                            CreateRowUtdelningSELVATO(rowCount, inkAr.ToString(), instance.AnyForm.GetField(i, aktivMultNo, null));
                            rowCount++;
                        }
                        j++;
                    }
                    // Years 1997 to 2003 each come from their own field and follow the same
                    // initYear filter.
                    if (1997 >= initYear)
                    {
                        if (!fsattFAST2 && instance.AnyForm.GetField(783040065, aktivMultNo, null) != 0)
                        {
                            fsattFAST2 = true;
                        }
                        CreateRowUtdelningSELVATO(rowCount, "1997", instance.AnyForm.GetField(783040065, aktivMultNo, null));
                        rowCount++;
                    }
                    if (1998 >= initYear)
                    {
                        if (!fsattFAST2 && instance.AnyForm.GetField(783040078, aktivMultNo, null) != 0)
                        {
                            fsattFAST2 = true;
                        }
                        CreateRowUtdelningSELVATO(rowCount, "1998", instance.AnyForm.GetField(783040078, aktivMultNo, null));
                        rowCount++;
                    }
                    if (1999 >= initYear)
                    {
                        if (!fsattFAST2 && instance.AnyForm.GetField(783040085, aktivMultNo, null) != 0)
                        {
                            fsattFAST2 = true;
                        }
                        CreateRowUtdelningSELVATO(rowCount, "1999", instance.AnyForm.GetField(783040085, aktivMultNo, null));
                        rowCount++;
                    }
                    if (2000 >= initYear)
                    {
                        if (!fsattFAST2 && instance.AnyForm.GetField(783040120, aktivMultNo, null) != 0)
                        {
                            fsattFAST2 = true;
                        }
                        CreateRowUtdelningSELVATO(rowCount, "2000", instance.AnyForm.GetField(783040120, aktivMultNo, null));
                        rowCount++;
                    }
                    if (2001 >= initYear)
                    {
                        if (!fsattFAST2 && instance.AnyForm.GetField(783040149, aktivMultNo, null) != 0)
                        {
                            fsattFAST2 = true;
                        }
                        CreateRowUtdelningSELVATO(rowCount, "2001", instance.AnyForm.GetField(783040149, aktivMultNo, null));
                        rowCount++;
                    }
                    if (2002 >= initYear)
                    {
                        if (!fsattFAST2 && instance.AnyForm.GetField(783040159, aktivMultNo, null) != 0)
                        {
                            fsattFAST2 = true;
                        }
                        CreateRowUtdelningSELVATO(rowCount, "2002", instance.AnyForm.GetField(783040159, aktivMultNo, null));
                        rowCount++;
                    }
                    if (2003 >= initYear)
                    {
                        if (!fsattFAST2 && instance.AnyForm.GetField(783040169, aktivMultNo, null) != 0)
                        {
                            fsattFAST2 = true;
                        }
                        CreateRowUtdelningSELVATO(rowCount, "2003", instance.AnyForm.GetField(783040169, aktivMultNo, null));
                        rowCount++;
                    }

                    j = 0;
                    // Nine fields, 783040250 to 783040258, map to years 2004 to 2012.
                    for (long i = 783040250; i <= 783040258; i++)
                    {
                        inkAr = 2004 + j;
                        if (inkAr >= initYear)
                        {
                            if (!fsattFAST2 && instance.AnyForm.GetField(i, aktivMultNo, null) != 0)
                            {
                                fsattFAST2 = true;
                            }
                            CreateRowUtdelningSELVATO(rowCount, inkAr.ToString(), instance.AnyForm.GetField(i, aktivMultNo, null));
                            rowCount++;
                        }
                        j++;
                    }
                    #endregion

                    #region Besk93/ar98
                    // The 1993-equity table is rebuilt for every year, with no initYear filter.
                    // The correction is the year's value minus the next year's value. If 1994
                    // holds 100000 and 1995 holds 90000, the 1994 correction is 10000.
                    dt = Instance.ActiveForetagSELVATO.TableModel.GetTable("SelvatoBesk93");
                    dt.Rows.Clear();
                    rowCount = 1;
                    j = 0;
                    inkAr = 0;

                    CreateRowBesk93(rowCount, "1993", instance.AnyForm.GetField(783010017, aktivMultNo, null), instance.AnyForm.GetField(783010017, aktivMultNo, null) - instance.AnyForm.GetField(783010026, aktivMultNo, null));
                    rowCount++;
                    // Fields 783010026 to 783010035 in steps of 3 give years 1994 to 1997. The
                    // next-year field is 3 ahead, so 1997 subtracts 783010038, which is the 1998
                    // base.
                    for (long i = 783010026; i <= 783010035; i += 3)
                    {
                        inkAr = 1994 + j;
                        CreateRowBesk93(rowCount, inkAr.ToString(), instance.AnyForm.GetField(i, aktivMultNo, null), instance.AnyForm.GetField(i, aktivMultNo, null) - instance.AnyForm.GetField(i + 3, aktivMultNo, null));
                        rowCount++;
                        j++;
                    }
                    // The step between years changes here. 1998 subtracts field 783010050 and 1999
                    // subtracts 783010100, which are the bases of the rows that follow.
                    CreateRowBesk93(rowCount, "1998", instance.AnyForm.GetField(783010038, aktivMultNo, null), instance.AnyForm.GetField(783010038, aktivMultNo, null) - instance.AnyForm.GetField(783010050, aktivMultNo, null));
                    rowCount++;
                    CreateRowBesk93(rowCount, "1999", instance.AnyForm.GetField(783010050, aktivMultNo, null), instance.AnyForm.GetField(783010050, aktivMultNo, null) - instance.AnyForm.GetField(783010100, aktivMultNo, null));
                    rowCount++;
                    j = 0;
                    // Twelve fields, 783010100 to 783010155 in steps of 5, give years 2000 to
                    // 2011, each minus the field 5 ahead.
                    for (long i = 783010100; i <= 783010155; i += 5)
                    {
                        inkAr = 2000 + j;
                        CreateRowBesk93(rowCount, inkAr.ToString(), instance.AnyForm.GetField(i, aktivMultNo, null), instance.AnyForm.GetField(i, aktivMultNo, null) - instance.AnyForm.GetField(i + 5, aktivMultNo, null));
                        rowCount++;
                        j++;
                    }


                    #endregion

                    #region Föregående år
                    // Each of these three values is stored as text only when nonzero; zero becomes
                    // "".
                    Instance.ActiveForetagSELVATO.KapUnderlagForeKorr = instance.AnyForm.GetField(783010017, aktivMultNo, null) != 0 ? instance.AnyForm.GetField(783010017, aktivMultNo, null).ToString() : "";
                    Instance.ActiveForetagSELVATO.Substansunderlag = instance.AnyForm.GetField(783025024, aktivMultNo, null) != 0 ? instance.AnyForm.GetField(783025024, aktivMultNo, null).ToString() : "";
                    Instance.ActiveForetagSELVATO.AlternativtFVarde = instance.AnyForm.GetField(783025035, aktivMultNo, null) != 0 ? instance.AnyForm.GetField(783025035, aktivMultNo, null).ToString() : "";
                    #endregion

                    #region Ny sömnlöneberäkning
                    // Any text in field 783035663 sets field 772000004 to 1.
                    if (instance.AnyForm.GetXField(783035663, aktivMultNo, null) != "")
                        instance.AnyForm.SetField(772000004, 1, aktivMultNo);
                    #endregion

                    #region CheckLista
                    // The list is recreated on each conversion and filled only with pairs of
                    // strings. CreateCHKWINFAAB writes two entries per row, and ImportSELVATO
                    // removes the last two entries together.
                    _checkSELVATO = new System.Collections.ArrayList();

                    if (instance.AnyForm.GetField(783010017, aktivMultNo, null) > 0)
                    {
                        _checkSELVATO.Add("Du har i WinFåab fyllt i värden för beräkning av Beskattat Eget Kapital 1993.");
                        _checkSELVATO.Add("Du får i denna version in det totala underlaget. I senare version kan vi specificera det också.");
                    }

                    if (instance.AnyForm.GetField(783010020, aktivMultNo, null) != 0)
                    {
                        _checkSELVATO.Add("Vid beräkning av Beskattat Eget kapital tax 1993 har du i Winfåab angett att fondemission har skett.");
                        _checkSELVATO.Add("Fåab i BL skatt har ännu inte stöd för fondemission. Kontrollera att ditt värde är korrekt");
                    }

                    if (instance.AnyForm.GetField(782090017, aktivMultNo, null) > 0)
                    {
                        _checkSELVATO.Add("Du har fyllt i löneunderlag för löner utbetalda 2011 i WinFåab, kontrollera att dessa stämmer då dialogen har ändrats.");
                        // A single space keeps the entry count even where there is no second line
                        // of text.
                        _checkSELVATO.Add(" ");
                    }

                    if (fsattFAST2)
                    {
                        _checkSELVATO.Add("Du har angett att utdelning har tagits i WinFåab.");
                        _checkSELVATO.Add("Om köp eller försäljningar skett något av dessa år måste du komplettera med utdelningsdatum.");
                    }

                    if (instance.AnyForm.GetField(783010017, aktivMultNo, null) > 0)
                    {
                        if (instance.AnyForm.GetField(783005169, aktivMultNo, null) - instance.AnyForm.GetField(783005170, aktivMultNo, null) < 0
                            || instance.AnyForm.GetField(783005172, aktivMultNo, null) - instance.AnyForm.GetField(783005173, aktivMultNo, null) < 0)
                        {
                            _checkSELVATO.Add("Du har i WinFåab korrigerat Beskattat Eget kapital inkomståren 2011 eller 2012 på grund av utdelning.");
                            _checkSELVATO.Add("Om den korrigeringen ska påverka beräkningen för Inkomstår 2012 måste den läggas dit manuellt.");
                        }
                    }

                    if (instance.AnyForm.GetField(783035331, aktivMultNo, null) != 0 || instance.AnyForm.GetField(783035341, aktivMultNo, null) != 0
                        || instance.AnyForm.GetField(783035351, aktivMultNo, null) != 0 || instance.AnyForm.GetField(783035371, aktivMultNo, null) != 0)
                    {
                        _checkSELVATO.Add("Du har i Winfåab värden för utnyttjat gränsbelopp vid försäljning för något av åren 2009-2012.");
                        _checkSELVATO.Add("Du måste kontrollera att att försäljningen har kommit med och att rätt värde har räknats bort.");
                    }

                    // This pair must stay the last one added, because ImportSELVATO removes the last
                    // two entries once the count has been given.
                    if (anskaffFSGUtanAntal)
                    {
                        _checkSELVATO.Add("Efter importen finns köp eller försäljningar som inte har något antal aktier angivet.");
                        _checkSELVATO.Add("Komplettera med antal under menyn Utdelning och Anskaffning/förändring.");
                    }

                    // showCHKFAAB is set to true when at least one pair was added; this method
                    // does not reset it to false.
                    if (_checkSELVATO.Count > 0)
                    {
                        showCHKFAAB = true;
                    }
                    #endregion
                    #endregion
                    #endregion
                }
                return true;
            }
            return false;
        }

        #endregion

        #endregion
    }
}
