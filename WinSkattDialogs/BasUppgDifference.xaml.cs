/*
 * Compares the basic details and work status held in the open return with two client register
 * rows, shows them in a file column and a register column, and lets the user copy values either
 * way before writing the file column back to the return. Open is the entry point. It resets the
 * static flags, then calls GetDifference, which reads both sides field by field, sets one flag per
 * mismatch and marks the differing register boxes red. Only when something counts and the dialog
 * is wanted does it call Initialize, which fills both columns and enables copy buttons from those
 * flags. Each copy handler, SetAllValues and the merge button clear the flag of the row they
 * resolve and turn both boxes green. OK runs SetBasUppgifter and sets the static Save, which Open
 * reads after ShowDialog to choose its result through GetStillDifference.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using WinSkattMainClass;
using WinSkattInfo;
using WinSkattDialogs;
using System.Data;
using System.IO;
using CoreFormModel;
using AnstandStatus = WinSkattInfo.WinSkattAppData.AnstandStatus;

namespace WinSkattDialogs
{
    /// <summary>
    /// Interaction logic for BasUppgDifference.xaml
    /// </summary>
    public partial class BasUppgDifference : Window
    {
        #region Private Variables
        /// <summary>
        /// Register row with the client's basic details. Initialize stores it here, so Restore can
        /// run the comparison and refill the columns again from the same row without asking the
        /// caller.
        /// </summary>
        private DataRow basInfoRec;
        /// <summary>
        /// Register row with the work status, dates, deferral and comment. GetDifference stops
        /// before the work-status checks when it is null, and Open then never calls Initialize, so
        /// the unguarded reads of it in Initialize are only reached with a row present.
        /// </summary>
        private DataRow appDataRec;

        /// <summary>
        /// Each fil and klient string pair holds the two sides of one comparison in GetDifference.
        /// The fil prefix is the value read from the open return, and the klient prefix is the
        /// value read from a register row.
        /// </summary>
        private String filhandlaggare = "";
        private String klienthandlaggare = "";
        /// <summary>
        /// Copied from the isfysiker argument of Open. When true, GetDifference neither flags nor
        /// counts the personal fields, Initialize disables their buttons and boxes, and
        /// SetAllValues skips them.
        /// </summary>
        private static bool isFysiker = false;
        private String filnamn = "";
        private String klientnamn = "";
        private String filadress = "";
        private String klientadress = "";
        private String filpostadress = "";
        private String klientpostadress = "";
        private String filtel = "";
        private String filtelarb = "";
        private String klienttel = "";
        private String klienttelarb = "";
        /// <summary>
        /// One flag per compared field. True means the field differed and is still unresolved.
        /// GetDifference sets them, and the row's copy handler, SetAllValues, the merge button or
        /// Restore clears them. Because they are static, a second instance would see and change the
        /// same values.
        /// </summary>
        private static bool nameDiff = false;
        private static bool adressDiff = false;
        private static bool postadressDiff = false;
        private static bool cityDiff = false;
        private static bool telDiff = false;
        private static bool telArbDiff = false;
        private static bool customNoDiff = false;
        private static bool sateDiff = false;
        private static bool datumPoborjadDiff = false;
        private static bool datumKlarDiff = false;
        private static bool datumSKMDiff = false;
        private static bool handlaggareDiff = false;
        private static bool statusDiff = false;
        private static bool statusAnstandDiff = false;
        private static bool commentDiff = false;
        private static bool datumHosKlientDiff = false;
        private static bool datumUnderskrivenDiff = false;
        private static bool coDiff = false;
        private static bool countryDiff = false;
        private static bool datumAnstandEnligtplanDiff = false;
        private static bool datumAnstandIndividuelltDiff = false;
        private static bool sruDiff = false;
        private static bool datumsruDiff = false;
        private static bool signatoryDiff = false;
        /// <summary>
        /// True only after the OK handler ran. Cancel sets it false, and closing the window with
        /// its close box leaves the false value set by Open, so Open then treats the dialog as not
        /// saved.
        /// </summary>
        private static bool Save = false;
        /// <summary>
        /// Default text box border captured by Open. As a private field with this name,
        /// this.BorderBrush inside the class reads this copy and not the window's own border
        /// property, which is how the code restores unmarked borders.
        /// </summary>
        private Brush BorderBrush;
        private String filcity = "";
        private String klientcity = "";
        private String filcustomno = "";
        private String klientcustomno = "";
        private String filsate = "";
        private String klientsate = "";
        private String filraken = "";
        private String klientfraken = "";
        private String filstatus = "";
        private String klientstatus = "";
        private String fildatumpoborjad = "";
        private String klientdatumpoborjad = "";
        private String fildatumklar = "";
        private String klientdatumklar = "";
        private String fildatumskm = "";
        private String klientdatumskm = "";
        private String filcomment = "";
        private String klientcomment = "";
        private String fildatumhosklient = "";
        private String klientdatumhosklient = "";
        private String fildatumunderskriven = "";
        private String klientdatumunderskriven = "";
        private String filco = "";
        private String klientco = "";
        private String filland = "";
        private String klientland = "";
        /// <summary>
        /// Like the SRU pair below, these hold the box texts at the time of the comparison. The
        /// deferral and SRU differences are decided by their flags, not by comparing these strings.
        /// </summary>
        private String filstatusAnstand = "";
        private String klientstatusAnstand = "";
        private String fildatumenligtplan = "";
        private String fildatumindividuellt = "";
        private String klientdatumenligtplan = "";
        private String klientdatumindividuellt = "";
        private String filSRU = "";
        private String fildatumsru = "";
        private String klientSRU = "";
        private String klientdatumsru = "";
        private String filsignatory = "";
        private String klientsignatory = "";
        #endregion

        #region Public Variables
        #endregion

        #region Constructors
        /// <summary>
        /// The init flag is false when Open runs only the comparison and the window is never shown.
        /// In that case no owner is set and the zoom manager is not set up for it.
        /// </summary>
        public BasUppgDifference(bool init = true)
        {
            // Builds the named controls from the XAML. It must run even when the window is never
            // shown, because GetDifference colours boxes and disables buttons on this instance.
            InitializeComponent();

            if (init)
            {
                this.DiffWindow.Owner = WinSkattMain.Instance.DialogWindow;        // set parentwindow - use this to have modal connection to parent
                // Registers the window with the shared zoom manager. This is skipped for a
                // comparison-only instance, which is never displayed.
                GeneralDialogFunctions.DialogZoomManager.Instance.Initialize(this);
            }
        }

        /// <summary>
        /// Loaded fires only once the window is displayed, so a comparison-only Open never adds the
        /// window to the shared initialize manager.
        /// </summary>
        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            GeneralDialogFunctions.DialogInitializeManager.Add(this);
        }

        /// <summary>
        /// Handler for the Initialized event with no body. Setup happens in Open, GetDifference and
        /// Initialize instead.
        /// </summary>
        private void WindowInitialized(object sender, EventArgs e)
        {
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// Compares the open return with the client register rows. It shows the dialog only when
        /// showDiffDlg is true and at least one difference counts. It returns true while
        /// differences remain, and also when the user cancels. It returns false when nothing counts
        /// as different, when the personal number is empty, when appDataRec is null, or when the
        /// user saves with every checked flag resolved.
        /// </summary>
        public static bool Open(DataRow basInfoRec, DataRow appDataRec, bool showDiffDlg, bool isfysiker)
        {
            // The dialog object is built even when it will not be shown, because GetDifference
            // reads and colours its controls. Passing showDiffDlg as init skips the owner and zoom
            // setup when there is nothing to display.
            BasUppgDifference dlg = new BasUppgDifference(showDiffDlg);

            // isFysiker and all the diff flags are static, so they are shared by every instance.
            // They are reset here on each call so that a previous dialog's state does not leak
            // into this comparison.
            isFysiker = isfysiker;

            // Keeps the default border brush of a file text box. Initialize and the fysiker branch
            // use it to undo red or green borders on the file column.
            dlg.BorderBrush = dlg.FILENAME.BorderBrush;
            nameDiff = false;
            adressDiff = false;
            postadressDiff = false;
            cityDiff = false;
            telDiff = false;
            telArbDiff = false;
            customNoDiff = false;
            sateDiff = false;
            datumPoborjadDiff = false;
            datumKlarDiff = false;
            datumSKMDiff = false;
            handlaggareDiff = false;
            statusDiff = false;
            statusAnstandDiff = false;
            commentDiff = false;
            datumHosKlientDiff = false;
            datumUnderskrivenDiff = false;
            coDiff = false;
            countryDiff = false;
            datumAnstandEnligtplanDiff = false;
            datumAnstandIndividuelltDiff = false;
            sruDiff = false;
            datumsruDiff = false;
            signatoryDiff = false;
            // Save is reset too, so a true value left by an earlier saved dialog cannot make this
            // call look saved when the user cancels or closes the window.
            Save = false;

            // GetDifference must run before Initialize. It sets the diff flags that Initialize
            // then uses to enable each copy button.
            bool retFlag = dlg.GetDifference(basInfoRec, appDataRec);
            // When nothing counted as different, the dialog is skipped and false is returned at
            // once.
            if (retFlag)
            {
                // With showDiffDlg false the caller only wants the answer, so retFlag true is
                // returned and nothing is displayed.
                if (showDiffDlg)
                {
                    dlg.Initialize(basInfoRec, appDataRec);
                    // ShowDialog blocks until the window closes through OK, Cancel or the close
                    // box. Only the OK handler sets Save to true.
                    dlg.ShowDialog();

                    // Save is static and is set by the OK handler. It is read here after
                    // ShowDialog returns. Without OK, retFlag stays true, so the caller still sees
                    // a difference.
                    if (Save)
                    {
                        // After saving, the result depends on whether a checked flag is still set.
                        // Example: the user copied the name but left a differing phone number
                        // unresolved, so telDiff is still true and Open returns true.
                        if (dlg.GetStillDifference())
                            retFlag = true;
                        else
                            retFlag = false;
                    }
                    else
                        retFlag = true;
                }
            }

            // Drops the local reference. The static flags keep their values until the next Open
            // resets them.
            dlg = null;

            return retFlag;
        }

        /// <summary>
        /// Sets one diff flag per field and marks differing register fields with a red border.
        /// Buttons for equal fields are disabled. Values are compared after Trim, so "Anna " and
        /// "Anna" count as equal. Returns true if any counted difference was found.
        /// </summary>
        public bool GetDifference(DataRow basInfoRec, DataRow appDataRec)
        {
            // Starts false and is only ever raised. Each counted mismatch sets it to true, and no
            // later step lowers it again.
            bool retFlag = false;

            // An empty personal number means there is no register row to compare. Every register
            // field is marked red, and the result is false, so Open never shows the dialog for
            // such a client.
            if (basInfoRec["PersonalNo"].ToString() == "")
            {
                SetAllKlientFieldsRed();
                return false;
            }

            // GetXField reads a text field from the open return. The register side of each
            // comparison comes from a named column of basInfoRec, here ExtraText8.
            filco = WinSkattMain.Instance.AnyForm.GetXField(FormXSNFICsDataItems.CO);
            klientco = basInfoRec["ExtraText8"].ToString();
            // For a physical person ("fysiker"), a C/O difference is neither flagged nor counted.
            // The same goes for name, address, postal code, city, phones, seat and signatory.
            // Country, customer number and everything read from appDataRec are counted for every
            // client.
            if (filco.Trim() != klientco.Trim())
            {
                if (!isFysiker)
                {
                    this.KLIENTCO.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 110, 110));
                    coDiff = true;
                    retFlag = true;
                }
            }
            else
            {
                // Equal values disable both copy buttons of the row. For a fysiker client with a
                // differing value the buttons are not touched here, and Initialize disables them
                // later.
                btnFileCo.IsEnabled = false;
                btnKlientCo.IsEnabled = false;
            }

            // Name follows the same pattern as C/O: trimmed compare, and a red register box plus a
            // counted flag only for a client that is not a fysiker.
            filnamn = WinSkattMain.Instance.AnyForm.GetXField(FormXSNFICsDataItems.Name);       // fil
            klientnamn = basInfoRec["Name"].ToString();
            if (filnamn.Trim() != klientnamn.Trim())
            {
                if (!isFysiker)
                {
                    this.KLIENTNAME.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 110, 110));
                    nameDiff = true;
                    retFlag = true;
                }
            }
            else
            {
                btnFileName.IsEnabled = false;
                btnKlientName.IsEnabled = false;
            }

            // Street address is compared the same way, with Trim on both sides and the fysiker
            // guard on the flag.
            filadress = WinSkattMain.Instance.AnyForm.GetXField(FormXSNFICsDataItems.StreetAddress);       // fil
            klientadress = basInfoRec["StreetAddress"].ToString();
            if (filadress.Trim() != klientadress.Trim())
            {
                if (!isFysiker)
                {
                    this.KLIENTADRESS.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 110, 110));
                    adressDiff = true;
                    retFlag = true;
                }
            }
            else
            {
                this.btnFileAdress.IsEnabled = false;
                this.btnKlientAdress.IsEnabled = false;
            }
                        
            filpostadress = WinSkattMain.Instance.AnyForm.GetXField(FormXSNFICsDataItems.postalCode);       // fil
            klientpostadress = basInfoRec["ZipCode"].ToString();
            // Spaces are removed before comparing, so "123 45" in the file and "12345" in the
            // register count as equal.
            if (filpostadress.Replace(" ", "").Trim() != klientpostadress.Replace(" ", "").Trim())
            {
                if (!isFysiker)
                {
                    this.KLIENTZIPCODE.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 110, 110));
                    this.KLIENTCITY.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 110, 110));
                    postadressDiff = true;
                    retFlag = true;
                }
            }
            else
            {
                // An equal postal code disables the shared postal buttons. A differing city below
                // does not enable them again at this point.
                this.btnFilePostAdress.IsEnabled = false;
                this.btnKlientPostAdress.IsEnabled = false;
            }
                        
            // Postal code and city share one pair of copy buttons and both register boxes. A
            // difference in either one marks both boxes red. An equal city disables the shared
            // buttons here, but Initialize enables them again from postadressDiff || cityDiff.
            filcity = WinSkattMain.Instance.AnyForm.GetXField(FormXSNFICsDataItems.City);       // fil
            klientcity = basInfoRec["City"].ToString();
            if (filcity.Trim() != klientcity.Trim())
            {
                if (!isFysiker)
                {
                    this.KLIENTZIPCODE.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 110, 110));
                    this.KLIENTCITY.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 110, 110));
                    cityDiff = true;
                    retFlag = true;
                }
            }
            else
            {
                // If either the postal code or the city is equal, the shared buttons end up
                // disabled here, until Initialize sets them from the two flags.
                this.btnFilePostAdress.IsEnabled = false;
                this.btnKlientPostAdress.IsEnabled = false;
            }

            // Country has no fysiker guard, so a mismatch is flagged and counted for every client
            // type.
            filland = WinSkattMain.Instance.AnyForm.GetXField(FormXSNFICsDataItems.Country);       // fil
            klientland = basInfoRec["Country"].ToString();
            if (filland.Trim() != klientland.Trim())
            {
                this.KLIENTCOUNTRY.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 110, 110));
                countryDiff = true;
                retFlag = true;
            }
            else
            {
                this.btnFileCountry.IsEnabled = false;
                this.btnKlientCountry.IsEnabled = false;
            }
                        
            // Home telephone is compared as plain trimmed text, so "08-123" and "08 123" count as
            // different, unlike the postal code, where spaces are removed.
            filtel = WinSkattMain.Instance.AnyForm.GetXField(FormXSNFICsDataItems.TelephoneNo);       // fil
            klienttel = basInfoRec["TelephoneNo"].ToString();
            if (filtel.Trim() != klienttel.Trim())
            {
                if (!isFysiker)
                {
                    this.KLIENTTEL.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 110, 110));
                    telDiff = true;
                    retFlag = true;
                }
            }
            else
            {
                this.btnFileTel.IsEnabled = false;
                this.btnKlientTel.IsEnabled = false;
            }
            
            // Work telephone follows the same rule as home telephone, including the fysiker guard.
            filtelarb = WinSkattMain.Instance.AnyForm.GetXField(FormXSNFICsDataItems.TelephoneNoArb);       // fil
            klienttelarb = basInfoRec["TelephoneNoArb"].ToString();
            if (filtelarb.Trim() != klienttelarb.Trim())
            {
                if (!isFysiker)
                {
                    this.KLIENTTELARB.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 110, 110));
                    telArbDiff = true;
                    retFlag = true;
                }
            }
            else
            {
                this.btnFileTelArb.IsEnabled = false;
                this.btnKlientTelArb.IsEnabled = false;
            }

            // Customer number counts for every client. When equal, its register box is disabled as
            // well as both buttons.
            filcustomno = WinSkattMain.Instance.AnyForm.GetXField(FormXSNFICsDataItems.CustomNo);       // fil
            klientcustomno = basInfoRec["CustomNo"].ToString();
            if (filcustomno.Trim() != klientcustomno.Trim())
            {
                this.KLIENTCUSTOMNO.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 110, 110));
                customNoDiff = true;
                retFlag = true;
            }
            else
            {
                this.KLIENTCUSTOMNO.IsEnabled = false;
                this.btnFileCustomNo.IsEnabled = false;
                this.btnKlientCustomNo.IsEnabled = false;
            }
            
            // Seat follows the fysiker rule. When equal, its register box is disabled in addition
            // to the two buttons.
            filsate = WinSkattMain.Instance.AnyForm.GetXField(FormXSNFICsDataItems.Sate);       // fil                        
            klientsate = basInfoRec["Sate"].ToString();
            if (filsate.Trim() != klientsate.Trim())
            {
                if (!isFysiker)
                {
                    this.KLIENTSATE.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 110, 110));
                    sateDiff = true;
                    retFlag = true;
                }
            }
            else
            {
                this.KLIENTSATE.IsEnabled = false;
                this.btnFileSate.IsEnabled = false;
                this.btnKlientSate.IsEnabled = false;
            }

            // The signatory is read from the register column ExtraText2 and follows the fysiker
            // rule like the other personal fields.
            filsignatory = WinSkattMain.Instance.AnyForm.GetXField(FormXSNFICsDataItems.Signatory);       // fil                        
            klientsignatory = basInfoRec["ExtraText2"].ToString();
            if (filsignatory.Trim() != klientsignatory.Trim())
            {
                if (!isFysiker)
                {
                    this.KLIENTBEHORIGFIRMATECKNARE.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 110, 110));
                    signatoryDiff = true;
                    retFlag = true;
                }
            }
            else
            {
                this.KLIENTBEHORIGFIRMATECKNARE.IsEnabled = false;
                this.btnFileSignatory.IsEnabled = false;
                this.btnKlientSignatory.IsEnabled = false;
            }

            // Without an application data row, the method returns false at this point, whatever
            // was found above. The work-status fields below are then never compared.
            if (appDataRec == null)
                return false;

            // From here the register side comes from appDataRec. The handläggare comparison counts
            // for every client type.
            filhandlaggare = WinSkattMain.Instance.AnyForm.GetXField(FormXSNFICsDataItems.Handlaggare);     // fil
            klienthandlaggare = appDataRec["Handlaggare"].ToString();
            if (filhandlaggare.Trim() != klienthandlaggare.Trim())
            {
                this.KLIENTHANDLAGGARE.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 110, 110));
                handlaggareDiff = true;
                retFlag = true;
            }
            else
            {
                this.KLIENTHANDLAGGARE.IsEnabled = false;
                this.btnFileHandlaggare.IsEnabled = false;
                this.btnKlientHandlaggare.IsEnabled = false;
            }
            
            // ANSTAND - STATUS
            double filLamnasViaSru = 0;
            
            // The three deferral fields act as one choice, read in this order. If neither INGET
            // nor ENLIGTPLAN is 1, the file is taken as INDIVIDUELLT. The register value is
            // compared as the text of the enum's integer value.
            if (WinSkattMain.Instance.AnyForm.GetField(FormFNICsDataItems.AnstndInget) == 1)
            {
                // Example: if the return has AnstndInget set to 1, the register Anstand column
                // must hold the text of the INGET enum value as an integer, otherwise the flag is
                // set.
                int anstand = (int)AnstandStatus.INGET;
                if (anstand.ToString() != appDataRec["Anstand"].ToString())
                {
                    // The flag is set here without touching retFlag. The check after the three
                    // branches turns it into a red border and a counted difference.
                    statusAnstandDiff = true;
                }
            }
            else if (WinSkattMain.Instance.AnyForm.GetField(FormFNICsDataItems.AnstndEnlPlan) == 1)
            {
                int anstand = (int)AnstandStatus.ENLIGTPLAN;
                if (anstand.ToString() != appDataRec["Anstand"].ToString())
                {
                    statusAnstandDiff = true;
                }
            }
            else
            {
                int anstand = (int)AnstandStatus.INDIVIDUELLT;
                if (anstand.ToString() != appDataRec["Anstand"].ToString())
                {
                    statusAnstandDiff = true;
                }
            }

            // These boxes are still empty when Open calls GetDifference, because Initialize fills
            // them afterwards. Only the flag computed above decides the deferral difference.
            filstatusAnstand = this.FILEANSTANDSTATUS.Text;     // fil
            klientstatusAnstand = this.KLIENTANSTANDSTATUS.Text;     // klient
            if (statusAnstandDiff)
            {
                // A deferral mismatch both marks the register box red and counts toward the
                // result, for every client type.
                this.KLIENTANSTANDSTATUS.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 110, 110));
                retFlag = true;
            }
            else
            {
                // With no deferral mismatch, the register box and both copy buttons are disabled.
                this.KLIENTANSTANDSTATUS.IsEnabled = false;
                this.btnFileAnstand.IsEnabled = false;
                this.btnKlientAnstand.IsEnabled = false;
            }

            // DATUM
            fildatumenligtplan = WinSkattMain.Instance.AnyForm.GetXField(FormXSNFICsDataItems.DatumEnligtplan);     // fil
            klientdatumenligtplan = appDataRec["AnstandsDatumEnligtPlan"].ToString();            
            // Hyphens are removed on both sides, so "2015-03-01" and "20150301" count as equal.
            if (fildatumenligtplan.Replace("-", "").Trim() != klientdatumenligtplan.Replace("-", "").Trim())
            {
                this.KLIENTDATUMENLIGTPLAN.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 110, 110));
                datumAnstandEnligtplanDiff = true;
                retFlag = true;
            }
            else
            {
                this.KLIENTDATUMENLIGTPLAN.IsEnabled = false;
                this.btnFileDatumEnligtPlan.IsEnabled = false;
                this.btnKlientDatumEnligtPlan.IsEnabled = false;
            }

            // The individual deferral date uses the same hyphen-free, trimmed compare as the plan
            // date above.
            fildatumindividuellt = WinSkattMain.Instance.AnyForm.GetXField(FormXSNFICsDataItems.DatumIndividuellt);     // fil                        
            klientdatumindividuellt = appDataRec["AnstandsDatumIndividuellt"].ToString();
            if (fildatumindividuellt.Replace("-", "").Trim() != klientdatumindividuellt.Replace("-", "").Trim())
            {
                this.KLIENTDATUMINDIVIDUELLT.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 110, 110));
                datumAnstandIndividuelltDiff = true;
                retFlag = true;
            }
            else
            {
                this.KLIENTDATUMINDIVIDUELLT.IsEnabled = false;
                this.btnFileDatumIndividuellt.IsEnabled = false;
                this.btnKlientDatumIndividuellt.IsEnabled = false;
            }

            // This writes to the form during the comparison. The deferral date from the database
            // is stored in the return whether or not the dialog is shown or saved.
            WinSkattMain.Instance.AnyForm.SetField(FormXSNFICsDataItems.Anstaendsdatum, CoreDataBase.DataBase.GetAnstandsDatum(basInfoRec["PersonalNo"].ToString()));

            // SRU    
            filLamnasViaSru = WinSkattMain.Instance.AnyForm.GetField(FormFNICsDataItems.LamnasViaSRU);
            // TryParse below overwrites this value, including on failure, where the result is 0.
            double klientLamnasViaSru = 0;
            // If the register value cannot be parsed, klientLamnasViaSru stays 0. The file flag is compared as a
            // number, so a register value of "1" matches a file flag of 1.
            Double.TryParse(appDataRec["LamnasViaSRU"].ToString(), out klientLamnasViaSru);
            // Example: an empty register value does not parse and gives 0, so it matches a file
            // flag of 0 and no SRU difference is flagged.
            if (filLamnasViaSru != klientLamnasViaSru)
            {
                // Only the flag is set here. The check below turns it into a red border and a
                // counted difference.
                sruDiff = true;
            }

            // These texts are only captured. The flag set above alone decides the SRU difference.
            filSRU = this.FILELAMNASSRU.Text;     // fil
            klientSRU = this.KLIENTLAMNASSRU.Text;     // klient
            if (sruDiff)
            {
                this.KLIENTLAMNASSRU.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 110, 110));
                retFlag = true;
            }
            else
            {
                this.KLIENTLAMNASSRU.IsEnabled = false;
                this.btnFileLamnasSru.IsEnabled = false;
                this.btnKlientLamnasSru.IsEnabled = false;
            }


            // The SRU submission date uses the hyphen-free, trimmed compare like the other dates.
            fildatumsru = WinSkattMain.Instance.AnyForm.GetXField(FormXSNFICsDataItems.DatumSRU);     // fil                        
            klientdatumsru = appDataRec["DatumSRULamnad"].ToString();
            if (fildatumsru.Replace("-", "").Trim() != klientdatumsru.Replace("-", "").Trim())
            {
                this.KLIENTDATUMSRULAMNAD.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 110, 110));
                datumsruDiff = true;
                retFlag = true;
            }
            else
            {
                this.KLIENTDATUMSRULAMNAD.IsEnabled = false;
                this.btnFileDatumSruLamnad.IsEnabled = false;
                this.btnKlientDatumSruLamnad.IsEnabled = false;
            }

            // The status fields are checked in order, and the first one equal to 1 wins. None set
            // means code "8". A mismatch on "32" or "0" sets statusDiff but does not set retFlag,
            // so on its own it does not make the result true.
            if (WinSkattMain.Instance.AnyForm.GetField(FormFNICsDataItems.StatusInteStartad) == 1)
            {
                // Example: the return marks StatusInteStartad, so the register Status must be
                // exactly "32". A register value of "0" sets statusDiff but leaves retFlag as it
                // was.
                if ("32" != appDataRec["Status"].ToString())
                {
                    statusDiff = true;
                }
            }
            else if (WinSkattMain.Instance.AnyForm.GetField(FormFNICsDataItems.StatusPabor) == 1)
            {
                if ("0" != appDataRec["Status"].ToString())
                {
                    statusDiff = true;
                }
            }
            else if (WinSkattMain.Instance.AnyForm.GetField(FormFNICsDataItems.StatusKlar) == 1)
            {
                // From the Klar status on, a mismatch both sets statusDiff and counts toward the
                // result.
                if ("1" != appDataRec["Status"].ToString())
                {
                    statusDiff = true;
                    retFlag = true;
                }
            }
            else if (WinSkattMain.Instance.AnyForm.GetField(FormFNICsDataItems.StatusHosKlient) == 1)
            {
                if ("2" != appDataRec["Status"].ToString())
                {
                    statusDiff = true;
                    retFlag = true;
                }
            }
            else if (WinSkattMain.Instance.AnyForm.GetField(FormFNICsDataItems.StatusUndertecknad) == 1)
            {
                if ("4" != appDataRec["Status"].ToString())
                {
                    statusDiff = true;
                    retFlag = true;
                }
            }
            else if ("8" != appDataRec["Status"].ToString())
            {
                // None of the five status flags is 1, so the return is taken as code "8", the
                // Lämnad till SKV label in GetStatus, and any other register code counts as a
                // difference.
                statusDiff = true;
                retFlag = true;
            }

            filstatus = FILESTATUS.Text;    // fil
            klientstatus = this.KLIENTSTATUS.Text; // klient
            // statusDiff only sets the border and the buttons. GetStillDifference does not check
            // this flag.
            if (statusDiff)
            {
                this.KLIENTSTATUS.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 110, 110));
            }
            else
            {
                // With the status equal, the register status box and both buttons are disabled.
                this.KLIENTSTATUS.IsEnabled = false;
                this.btnFileStatus.IsEnabled = false;
                this.btnKlientStatus.IsEnabled = false;
            }
            
            fildatumpoborjad = WinSkattMain.Instance.AnyForm.GetXField(FormXSNFICsDataItems.DatumPborjad);     // fil                        
            klientdatumpoborjad = appDataRec["DatumPaborjad"].ToString();
            // A differing start date is flagged but never sets retFlag. It also is not part of
            // GetStillDifference.
            if (fildatumpoborjad.Replace("-", "").Trim() != klientdatumpoborjad.Replace("-", "").Trim())
            {
                this.KLIENTDATUMPABORJAD.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 110, 110));
                datumPoborjadDiff = true;
            }
            else
            {
                this.KLIENTDATUMPABORJAD.IsEnabled = false;
                this.btnFileDatumPaborjad.IsEnabled = false;
                this.btnKlientDatumPaborjad.IsEnabled = false;
            }

            fildatumklar = WinSkattMain.Instance.AnyForm.GetXField(FormXSNFICsDataItems.DatumKlar);     // fil
            // The register date is stripped of hyphens already here. The comparison below strips
            // them again, which has no further effect.
            klientdatumklar = appDataRec["DatumFardig"].ToString().Replace("-", "");
            // Trim runs after Replace, so a value with a leading space, such as " 20150301", still
            // matches "20150301".
            if (fildatumklar.Replace("-", "").Trim() != klientdatumklar.Replace("-", "").Trim())
            {
                this.KLIENTDATUMKLAR.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 110, 110));
                datumKlarDiff = true;
                retFlag = true;
            }
            else
            {
                this.KLIENTDATUMKLAR.IsEnabled = false;
                this.btnFileDatumKlar.IsEnabled = false;
                this.btnKlientDatumKlar.IsEnabled = false;
            }

            // The date at the client is stripped of hyphens when read, in the same way as the
            // finished date.
            fildatumhosklient = WinSkattMain.Instance.AnyForm.GetXField(FormXSNFICsDataItems.DatumHosKlien);     // fil
            klientdatumhosklient = appDataRec["DatumHosKlient"].ToString().Replace("-", "");
            if (fildatumhosklient.Replace("-", "").Trim() != klientdatumhosklient.Replace("-", "").Trim())
            {
                this.KLIENTDATUMHOSKLIENT.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 110, 110));
                datumHosKlientDiff = true;
                retFlag = true;
            }
            else
            {
                this.KLIENTDATUMHOSKLIENT.IsEnabled = false;
                this.btnFileDatumHosKlient.IsEnabled = false;
                this.btnKlientDatumHosKlient.IsEnabled = false;
            }

            // The signed date is also stripped of hyphens when read from the register.
            fildatumunderskriven = WinSkattMain.Instance.AnyForm.GetXField(FormXSNFICsDataItems.DatumUnders);     // fil
            klientdatumunderskriven = appDataRec["DatumUnderskriven"].ToString().Replace("-", "");
            if (fildatumunderskriven.Replace("-", "").Trim() != klientdatumunderskriven.Replace("-", "").Trim())
            {
                this.KLIENTDATUMUNDERSKRIVEN.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 110, 110));
                datumUnderskrivenDiff = true;
                retFlag = true;
            }
            else
            {
                this.KLIENTDATUMUNDERSKRIVEN.IsEnabled = false;
                this.btnFileDatumUnderskriven.IsEnabled = false;
                this.btnKlientDatumUnderskriven.IsEnabled = false;
            }

            // The DatumLamnadTillSKM column is read as it is and stripped of hyphens only inside
            // the compare.
            fildatumskm = WinSkattMain.Instance.AnyForm.GetXField(FormXSNFICsDataItems.DatumSkm);     // fil
            klientdatumskm = appDataRec["DatumLamnadTillSKM"].ToString();
            if (fildatumskm.Replace("-", "").Trim() != klientdatumskm.Replace("-", "").Trim())
            {
                this.KLIENTDATUMSKM.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 110, 110));
                datumSKMDiff = true;
                retFlag = true;
            }
            else
            {
                this.KLIENTDATUMSKM.IsEnabled = false;
                this.btnFileDatumSKV.IsEnabled = false;
                this.btnKlientDatumSKV.IsEnabled = false;
            }

            filcomment = WinSkattMain.Instance.AnyForm.GetXField(FormXSNFICsDataItems.Comment);     // fil
            klientcomment = appDataRec["Comments"].ToString();
            // Only CR and LF are removed, and nothing is trimmed. A comment that differs only in
            // line breaks counts as equal, but a trailing space counts as a difference.
            if (filcomment.Replace("\r", "").Replace("\n", "") != klientcomment.Replace("\r", "").Replace("\n", ""))
            {
                this.KLIENTCOMMENT.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 110, 110));
                commentDiff = true;
                retFlag = true;
            }
            else
            {
                // Equal comments disable the register box and both copy buttons.
                this.KLIENTCOMMENT.IsEnabled = false;
                this.btnFileComments.IsEnabled = false;
                this.btnKlientComments.IsEnabled = false;
                // The merge button only makes sense while the two comments differ.
                this.btnConcatenateComment.IsEnabled = false;
            }

            // Reached only when appDataRec was present. The result combines the register-field
            // checks above with the work-status checks.
            return retFlag;
        }

        /// <summary>
        /// Marks twenty register boxes red without setting any flag or disabling any button.
        /// GetDifference calls it when the personal number is empty.
        /// </summary>
        private void SetAllKlientFieldsRed()
        {
            this.KLIENTCO.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 110, 110));
            this.KLIENTNAME.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 110, 110));
            this.KLIENTADRESS.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 110, 110));
            this.KLIENTZIPCODE.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 110, 110));
            this.KLIENTCITY.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 110, 110));
            this.KLIENTTEL.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 110, 110));
            this.KLIENTTELARB.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 110, 110));
            this.KLIENTCUSTOMNO.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 110, 110));
            this.KLIENTSATE.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 110, 110));
            this.KLIENTHANDLAGGARE.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 110, 110));
            this.KLIENTDATUMPABORJAD.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 110, 110));
            this.KLIENTDATUMKLAR.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 110, 110));
            this.KLIENTDATUMSKM.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 110, 110));
            this.KLIENTCOUNTRY.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 110, 110));
            this.KLIENTDATUMENLIGTPLAN.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 110, 110));
            this.KLIENTDATUMINDIVIDUELLT.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 110, 110));
            this.KLIENTDATUMSRULAMNAD.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 110, 110));
            this.KLIENTCOMMENT.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 110, 110));
            this.KLIENTSTATUS.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 110, 110));
            this.KLIENTANSTANDSTATUS.BorderBrush = new SolidColorBrush(Color.FromArgb(255, 255, 110, 110));
        }

        /// <summary>
        /// Checks whether any difference is still unresolved after the user saved. Each copy action
        /// clears its flag, so this is false once every checked field has been copied in either
        /// direction. statusDiff and datumPoborjadDiff are not part of this check.
        /// </summary>
        private bool GetStillDifference()
        {
            // Twenty-two of the twenty-four diff flags are checked. Example: after OK with only
            // statusDiff still true, none of these is set, so this returns false and Open returns
            // false.
            if (nameDiff == true || adressDiff == true || postadressDiff == true || cityDiff == true || telDiff == true ||
                telArbDiff == true || customNoDiff == true || sateDiff == true || datumKlarDiff == true || datumSKMDiff == true ||
                handlaggareDiff == true || commentDiff == true || datumHosKlientDiff == true || datumUnderskrivenDiff == true ||
                coDiff == true || countryDiff == true || statusAnstandDiff == true || datumAnstandEnligtplanDiff == true ||
                datumAnstandIndividuelltDiff == true || sruDiff == true || datumsruDiff == true || signatoryDiff == true)
                return true;

            return false;
        }

        /// <summary>
        /// Fills both columns and sets which copy buttons are enabled from the flags set by
        /// GetDifference. Call GetDifference first, or every button is set from stale or reset
        /// flags.
        /// </summary>
        public void Initialize(DataRow BasInfoRec, DataRow AppDataRec)
        {
            // Keeps both rows, so Restore can compare and refill from them later.
            basInfoRec = BasInfoRec;
            appDataRec = AppDataRec;

            // The personal or organisation number is shown from the return only and takes no part
            // in the comparison.
            txtPersonOrgNummer.Text = WinSkattMain.Instance.AnyForm.GetXField(FormXSNFICsDataItems.PersOrgNr);

            // The file column is filled straight from the return on every call, so after Restore
            // any values copied in the dialog are replaced by the return's own values.
            this.FILECO.Text = WinSkattMain.Instance.AnyForm.GetXField(FormXSNFICsDataItems.CO);
            this.FILENAME.Text = WinSkattMain.Instance.AnyForm.GetXField(FormXSNFICsDataItems.Name);
            this.FILEADRESS.Text = WinSkattMain.Instance.AnyForm.GetXField(FormXSNFICsDataItems.StreetAddress);
            this.FILEZIPCODE.Text = WinSkattMain.Instance.AnyForm.GetXField(FormXSNFICsDataItems.postalCode);
            this.FILECITY.Text = WinSkattMain.Instance.AnyForm.GetXField(FormXSNFICsDataItems.City);
            this.FILETEL.Text = WinSkattMain.Instance.AnyForm.GetXField(FormXSNFICsDataItems.TelephoneNo);
            this.FILETELARB.Text = WinSkattMain.Instance.AnyForm.GetXField(FormXSNFICsDataItems.TelephoneNoArb);
            this.FILECUSTOMNO.Text = WinSkattMain.Instance.AnyForm.GetXField(FormXSNFICsDataItems.CustomNo);
            this.FILESATE.Text = WinSkattMain.Instance.AnyForm.GetXField(FormXSNFICsDataItems.Sate);
            this.FILEBEHORIGFIRMATECKNARE.Text = WinSkattMain.Instance.AnyForm.GetXField(FormXSNFICsDataItems.Signatory);
            this.FILEHANDLAGGARE.Text = WinSkattMain.Instance.AnyForm.GetXField(FormXSNFICsDataItems.Handlaggare);
            // Dates are shown with hyphens. The comparison in GetDifference strips them, so
            // display format does not affect equality.
            this.FILEDATUMPABORJAD.Text = CoreCommonTypes.Date.DateWithHyphen(WinSkattMain.Instance.AnyForm.GetXField(FormXSNFICsDataItems.DatumPborjad));
            this.FILEDATUMKLAR.Text = CoreCommonTypes.Date.DateWithHyphen(WinSkattMain.Instance.AnyForm.GetXField(FormXSNFICsDataItems.DatumKlar));
            this.FILEDATUMSKM.Text = CoreCommonTypes.Date.DateWithHyphen(WinSkattMain.Instance.AnyForm.GetXField(FormXSNFICsDataItems.DatumSkm));
            this.FILECOUNTRY.Text = WinSkattMain.Instance.AnyForm.GetXField(FormXSNFICsDataItems.Country);
            this.FILEDATUMENLIGTPLAN.Text = CoreCommonTypes.Date.DateWithHyphen(WinSkattMain.Instance.AnyForm.GetXField(FormXSNFICsDataItems.DatumEnligtplan));
            this.FILEDATUMINDIVIDUELLT.Text = CoreCommonTypes.Date.DateWithHyphen(WinSkattMain.Instance.AnyForm.GetXField(FormXSNFICsDataItems.DatumIndividuellt));
            this.FILEDATUMSRULAMNAD.Text = CoreCommonTypes.Date.DateWithHyphen(WinSkattMain.Instance.AnyForm.GetXField(FormXSNFICsDataItems.DatumSRU));
            this.FILEDATUMHOSKLIENT.Text = CoreCommonTypes.Date.DateWithHyphen(WinSkattMain.Instance.AnyForm.GetXField(FormXSNFICsDataItems.DatumHosKlien));
            this.FILEDATUMUNDERSKRIVEN.Text = CoreCommonTypes.Date.DateWithHyphen(WinSkattMain.Instance.AnyForm.GetXField(FormXSNFICsDataItems.DatumUnders));
            
            // Same priority as in GetDifference, so the label shown matches the value that was
            // compared.
            if (WinSkattMain.Instance.AnyForm.GetField(FormFNICsDataItems.AnstndInget) == 1)
            {
                this.FILEANSTANDSTATUS.Text = GetAnstand(AnstandStatus.INGET);
            }
            else if (WinSkattMain.Instance.AnyForm.GetField(FormFNICsDataItems.AnstndEnlPlan) == 1)
            {
                this.FILEANSTANDSTATUS.Text = GetAnstand(AnstandStatus.ENLIGTPLAN);
            }
            else 
            {
                this.FILEANSTANDSTATUS.Text = GetAnstand(AnstandStatus.INDIVIDUELLT);
            }

            // The file SRU flag is shown as Ja only when the field is exactly 1. Any other number
            // shows Nej.
            if (WinSkattMain.Instance.AnyForm.GetField(FormFNICsDataItems.LamnasViaSRU) == 1)
            {
                this.FILELAMNASSRU.Text = "Ja";
            }
            else 
            {
                this.FILELAMNASSRU.Text = "Nej";
            }

            // Same priority as GetDifference, so the label matches the code that was compared.
            // With no flag set, the label for "8" is shown.
            if (WinSkattMain.Instance.AnyForm.GetField(FormFNICsDataItems.StatusInteStartad) == 1)
            {
                this.FILESTATUS.Text = GetStatus("32");
            }
            else if (WinSkattMain.Instance.AnyForm.GetField(FormFNICsDataItems.StatusPabor) == 1)
            {
                this.FILESTATUS.Text = GetStatus("0");
            }
            else if (WinSkattMain.Instance.AnyForm.GetField(FormFNICsDataItems.StatusKlar) == 1)
            {
                this.FILESTATUS.Text = GetStatus("1");
            }
            else if (WinSkattMain.Instance.AnyForm.GetField(FormFNICsDataItems.StatusHosKlient) == 1)
            {
                this.FILESTATUS.Text = GetStatus("2");
            }
            else if (WinSkattMain.Instance.AnyForm.GetField(FormFNICsDataItems.StatusUndertecknad) == 1)
            {
                this.FILESTATUS.Text = GetStatus("4");
            }
            else
                this.FILESTATUS.Text = GetStatus("8");

            // Comments are cut to 252 characters for display on both sides. Text beyond that is
            // not shown and is not written back when saving, because SetBasUppgifter reads the
            // RichTextBox.
            string filecomment = WinSkattMain.Instance.AnyForm.GetXField(FormXSNFICsDataItems.Comment);
            if (filecomment.Length > 252)
                filecomment = filecomment.Substring(0, 252);
            // Example: a 300-character comment keeps its first 252 characters in one paragraph,
            // and the remaining 48 are not shown.
            Paragraph Data = new Paragraph(new Run(filecomment));
            // A line height of 1 keeps the single paragraph compact in the 70-pixel box.
            Data.LineHeight = 1;

            // Clearing first replaces any paragraph left by an earlier Initialize, such as before
            // Restore.
            FILECOMMENT.Document.Blocks.Clear();
            FILECOMMENT.Document.Blocks.Add(Data);

            // Without a personal number, the register column stays empty. The method returns
            // before setting button state, so the states from GetDifference remain.
            if (BasInfoRec["PersonalNo"].ToString() == "")
            {
                return;
            }

            // Both rows are read without a null check from here. Open calls Initialize only after
            // GetDifference returned true, which requires a non-null appDataRec.
            this.KLIENTCO.Text = basInfoRec["ExtraText8"].ToString();
            this.KLIENTNAME.Text = basInfoRec["Name"].ToString();
            this.KLIENTADRESS.Text = basInfoRec["StreetAddress"].ToString();
            this.KLIENTZIPCODE.Text = basInfoRec["ZipCode"].ToString();
            this.KLIENTCITY.Text = basInfoRec["City"].ToString();
            this.KLIENTTEL.Text = basInfoRec["TelephoneNo"].ToString();
            this.KLIENTTELARB.Text = basInfoRec["TelephoneNoArb"].ToString();
            this.KLIENTCUSTOMNO.Text = basInfoRec["CustomNo"].ToString();
            this.KLIENTSATE.Text = basInfoRec["Sate"].ToString();
            this.KLIENTBEHORIGFIRMATECKNARE.Text = basInfoRec["ExtraText2"].ToString();
            // Work-status values come from appDataRec, and dates are formatted with hyphens for
            // display.
            this.KLIENTHANDLAGGARE.Text = appDataRec["Handlaggare"].ToString();
            this.KLIENTDATUMPABORJAD.Text = CoreCommonTypes.Date.DateWithHyphen(appDataRec["DatumPaborjad"].ToString());
            this.KLIENTDATUMKLAR.Text = CoreCommonTypes.Date.DateWithHyphen(appDataRec["DatumFardig"].ToString());
            this.KLIENTDATUMSKM.Text = CoreCommonTypes.Date.DateWithHyphen(appDataRec["DatumLamnadTillSKM"].ToString());
            this.KLIENTCOUNTRY.Text = basInfoRec["Country"].ToString();
            this.KLIENTDATUMENLIGTPLAN.Text = CoreCommonTypes.Date.DateWithHyphen(appDataRec["AnstandsDatumEnligtPlan"].ToString());
            this.KLIENTDATUMINDIVIDUELLT.Text = CoreCommonTypes.Date.DateWithHyphen(appDataRec["AnstandsDatumIndividuellt"].ToString());
            this.KLIENTDATUMSRULAMNAD.Text = CoreCommonTypes.Date.DateWithHyphen(appDataRec["DatumSRULamnad"].ToString());
            this.KLIENTDATUMHOSKLIENT.Text = CoreCommonTypes.Date.DateWithHyphen(appDataRec["DatumHosKlient"].ToString());
            this.KLIENTDATUMUNDERSKRIVEN.Text = CoreCommonTypes.Date.DateWithHyphen(appDataRec["DatumUnderskriven"].ToString());

            // Any stored deferral value other than INGET or ENLIGTPLAN is shown as Individuellt.
            // This mirrors how GetDifference reads the file flags.
            if (appDataRec["Anstand"].ToString() == ((int)AnstandStatus.INGET).ToString())
                this.KLIENTANSTANDSTATUS.Text = GetAnstand(AnstandStatus.INGET);
            else if (appDataRec["Anstand"].ToString() == ((int)AnstandStatus.ENLIGTPLAN).ToString())
                this.KLIENTANSTANDSTATUS.Text = GetAnstand(AnstandStatus.ENLIGTPLAN);
            else
                this.KLIENTANSTANDSTATUS.Text = GetAnstand(AnstandStatus.INDIVIDUELLT);

            // Only the exact text "1" counts as Ja here. GetDifference compares the parsed number
            // instead.
            if (appDataRec["LamnasViaSRU"].ToString() == "1")
            {
                this.KLIENTLAMNASSRU.Text = "Ja";
            }
            else
            {
                this.KLIENTLAMNASSRU.Text = "Nej";
            }
            // GetStatus maps a stored code to its label. An unknown code is shown as "Ej
            // påbörjad".
            this.KLIENTSTATUS.Text = GetStatus(appDataRec["Status"].ToString());

            // The register comment is cut to 252 characters, like the file comment.
            string comment = appDataRec["Comments"].ToString();
            if (comment.Length > 252)
                comment = comment.Substring(0, 252);
            // A new Paragraph is needed, because the earlier one already belongs to the file box's
            // document and a block can have only one parent.
            Data = new Paragraph(new Run(comment));
            Data.LineHeight = 1;
            KLIENTCOMMENT.Document.Blocks.Clear();
            KLIENTCOMMENT.Document.Blocks.Add(Data);


                // Every text box in both columns is disabled, so the user cannot type. Values
                // change only through the copy buttons. Setting IsReadOnly to false has no visible
                // effect while IsEnabled is false.
                FILECO.IsEnabled = false;
                FILENAME.IsEnabled = false;
                FILEADRESS.IsEnabled = false;
                FILEZIPCODE.IsEnabled = false;
                FILECITY.IsEnabled = false;
                FILETEL.IsEnabled = false;
                FILETELARB.IsEnabled = false;
                FILECUSTOMNO.IsEnabled = false;                
                FILESATE.IsEnabled = false;
                FILEBEHORIGFIRMATECKNARE.IsEnabled = false;
                FILEHANDLAGGARE.IsEnabled = false;
                FILESTATUS.IsEnabled = false;
                FILEANSTANDSTATUS.IsEnabled = false;
                FILEDATUMPABORJAD.IsEnabled = false;
                FILEDATUMKLAR.IsEnabled = false;
                FILEDATUMSKM.IsEnabled = false;
                FILECOUNTRY.IsEnabled = false;
                FILEDATUMENLIGTPLAN.IsEnabled = false;
                FILEDATUMINDIVIDUELLT.IsEnabled = false;
                FILELAMNASSRU.IsEnabled = false;
                FILEDATUMSRULAMNAD.IsEnabled = false;
                FILEDATUMHOSKLIENT.IsEnabled = false;
                FILEDATUMUNDERSKRIVEN.IsEnabled = false;
                FILECOMMENT.IsEnabled = false;

                FILECO.IsReadOnly = false;
                FILENAME.IsReadOnly = false;
                FILEADRESS.IsReadOnly = false;
                FILEZIPCODE.IsReadOnly = false;
                FILECITY.IsReadOnly = false;
                FILETEL.IsReadOnly = false;
                FILETELARB.IsReadOnly = false;
                FILECUSTOMNO.IsReadOnly = false;                
                FILESATE.IsReadOnly = false;
                FILEBEHORIGFIRMATECKNARE.IsReadOnly = false;
                FILEHANDLAGGARE.IsReadOnly = false;
                FILESTATUS.IsReadOnly = false;
                FILEANSTANDSTATUS.IsReadOnly = false;
                FILELAMNASSRU.IsReadOnly = false;
                FILEDATUMPABORJAD.IsReadOnly = false;
                FILEDATUMKLAR.IsReadOnly = false;
                FILEDATUMSKM.IsReadOnly = false;
                FILECOUNTRY.IsReadOnly = false;
                FILEDATUMENLIGTPLAN.IsReadOnly = false;
                FILEDATUMINDIVIDUELLT.IsReadOnly = false;
                FILELAMNASSRU.IsReadOnly = false;
                FILEDATUMSRULAMNAD.IsReadOnly = false;
                FILEDATUMHOSKLIENT.IsReadOnly = false;
                FILEDATUMUNDERSKRIVEN.IsReadOnly = false;
                FILECOMMENT.IsReadOnly = false;

                // All register boxes are disabled as well. This also covers the boxes that
                // GetDifference disabled one by one for equal fields.
                KLIENTCO.IsEnabled = false;
                KLIENTNAME.IsEnabled = false;
                KLIENTADRESS.IsEnabled = false;
                KLIENTZIPCODE.IsEnabled = false;
                KLIENTCITY.IsEnabled = false;
                KLIENTTEL.IsEnabled = false;
                KLIENTTELARB.IsEnabled = false;
                KLIENTCUSTOMNO.IsEnabled = false;                
                KLIENTSATE.IsEnabled = false;
                KLIENTBEHORIGFIRMATECKNARE.IsEnabled = false;
                KLIENTHANDLAGGARE.IsEnabled = false;
                KLIENTSTATUS.IsEnabled = false;
                KLIENTANSTANDSTATUS.IsEnabled = false;
                KLIENTDATUMPABORJAD.IsEnabled = false;
                KLIENTDATUMKLAR.IsEnabled = false;
                KLIENTDATUMSKM.IsEnabled = false;
                KLIENTCOUNTRY.IsEnabled = false;
                KLIENTDATUMENLIGTPLAN.IsEnabled = false;
                KLIENTDATUMINDIVIDUELLT.IsEnabled = false;
                KLIENTLAMNASSRU.IsEnabled = false;
                KLIENTDATUMSRULAMNAD.IsEnabled = false;
                KLIENTDATUMHOSKLIENT.IsEnabled = false;
                KLIENTDATUMUNDERSKRIVEN.IsEnabled = false;
                KLIENTCOMMENT.IsEnabled = false;

                KLIENTCO.IsReadOnly = false;
                KLIENTNAME.IsReadOnly = false;
                KLIENTADRESS.IsReadOnly = false;
                KLIENTZIPCODE.IsReadOnly = false;
                KLIENTCITY.IsReadOnly = false;
                KLIENTTEL.IsReadOnly = false;
                KLIENTTELARB.IsReadOnly = false;
                KLIENTCUSTOMNO.IsReadOnly = false;                
                KLIENTSATE.IsReadOnly = false;
                KLIENTBEHORIGFIRMATECKNARE.IsReadOnly = false;
                KLIENTHANDLAGGARE.IsReadOnly = false;
                KLIENTSTATUS.IsReadOnly = false;
                KLIENTANSTANDSTATUS.IsReadOnly = false;
                KLIENTDATUMPABORJAD.IsReadOnly = false;
                KLIENTDATUMKLAR.IsReadOnly = false;
                KLIENTDATUMSKM.IsReadOnly = false;
                KLIENTCOUNTRY.IsReadOnly = false;
                KLIENTDATUMENLIGTPLAN.IsReadOnly = false;
                KLIENTDATUMINDIVIDUELLT.IsReadOnly = false;
                KLIENTLAMNASSRU.IsReadOnly = false;
                KLIENTDATUMSRULAMNAD.IsReadOnly = false;
                KLIENTDATUMHOSKLIENT.IsReadOnly = false;
                KLIENTDATUMUNDERSKRIVEN.IsReadOnly = false;
                KLIENTCOMMENT.IsReadOnly = false;

                // For a physical person, the personal fields are left out of the comparison. Their
                // copy buttons and register boxes are disabled, and both seat boxes are cleared.
                if (isFysiker)
                {
                    this.btnFileName.IsEnabled = false;
                    this.btnFileCo.IsEnabled = false;
                    this.btnFileAdress.IsEnabled = false;
                    this.btnFilePostAdress.IsEnabled = false;
                    this.btnFileTel.IsEnabled = false;
                    this.btnFileTelArb.IsEnabled = false;

                    this.btnKlientName.IsEnabled = false;
                    this.btnKlientCo.IsEnabled = false;
                    this.btnKlientAdress.IsEnabled = false;
                    this.btnKlientPostAdress.IsEnabled = false;
                    this.btnKlientTel.IsEnabled = false;
                    this.btnKlientTelArb.IsEnabled = false;

                    this.KLIENTCO.IsEnabled = false;
                    this.KLIENTNAME.IsEnabled = false;
                    this.KLIENTADRESS.IsEnabled = false;
                    this.KLIENTZIPCODE.IsEnabled = false;
                    this.KLIENTCITY.IsEnabled = false;
                    this.KLIENTTEL.IsEnabled = false;
                    this.KLIENTTELARB.IsEnabled = false;

                    this.btnFileSate.IsEnabled = false;
                    this.btnKlientSate.IsEnabled = false;
                    this.KLIENTSATE.IsEnabled = false;

                    // The seat is cleared for a physical person. SetBasUppgifter then writes an
                    // empty seat to the return on OK.
                    this.FILESATE.Text = "";
                    this.KLIENTSATE.Text = "";
                    FILESATE.BorderBrush = this.BorderBrush;
                }
                else
                {
                    // For other clients each personal-field button follows its flag, so a row
                    // resolved before Restore or equal from the start stays disabled.
                    this.btnFileName.IsEnabled = nameDiff;
                    this.btnFileAdress.IsEnabled = adressDiff;
                    this.btnFileCo.IsEnabled = coDiff;
                    // The second assignment overrides the first. The shared postal button is
                    // enabled when either the postal code or the city differs.
                    this.btnFilePostAdress.IsEnabled = postadressDiff;
                    this.btnFilePostAdress.IsEnabled = postadressDiff || cityDiff;
                    this.btnFileTel.IsEnabled = telDiff;
                    this.btnFileTelArb.IsEnabled = telArbDiff;

                    this.btnKlientName.IsEnabled = nameDiff;
                    this.btnKlientAdress.IsEnabled = adressDiff;
                    this.btnKlientCo.IsEnabled = coDiff;
                    this.btnKlientPostAdress.IsEnabled = postadressDiff;
                    // The same override applies to the register-side postal button. Either flag
                    // enables it.
                    this.btnKlientPostAdress.IsEnabled = postadressDiff || cityDiff;
                    this.btnKlientTel.IsEnabled = telDiff;
                    this.btnKlientTelArb.IsEnabled = telArbDiff;

                    // The personal fields' file borders return to the default, which removes green
                    // marks left from copies made before Restore.
                    this.FILECO.BorderBrush = this.BorderBrush;
                    FILENAME.BorderBrush = this.BorderBrush;
                    FILEADRESS.BorderBrush = this.BorderBrush;
                    FILEZIPCODE.BorderBrush = this.BorderBrush;
                    FILECITY.BorderBrush = this.BorderBrush;
                    FILETEL.BorderBrush = this.BorderBrush;
                    FILETELARB.BorderBrush = this.BorderBrush;
                    FILESATE.BorderBrush = this.BorderBrush;

                }
            // These fields are enabled from their flags for every client type. This also
            // re-enables the seat buttons that the fysiker branch just disabled, if sateDiff is
            // set. In GetDifference, sateDiff is only set for non-fysiker clients.
            this.btnFileHandlaggare.IsEnabled = handlaggareDiff;
            this.btnFileCountry.IsEnabled = countryDiff;
            this.btnFileSate.IsEnabled = sateDiff;
            this.btnFileCustomNo.IsEnabled = customNoDiff;
            this.btnFileStatus.IsEnabled = statusDiff;
            this.btnFileDatumPaborjad.IsEnabled = datumPoborjadDiff;
            this.btnFileDatumKlar.IsEnabled = datumKlarDiff;
            this.btnFileDatumHosKlient.IsEnabled = datumHosKlientDiff;
            this.btnFileDatumUnderskriven.IsEnabled = datumUnderskrivenDiff;
            this.btnFileDatumSKV.IsEnabled = datumSKMDiff;
            this.btnFileComments.IsEnabled = commentDiff;
            // The merge button follows commentDiff, so it can be used only while the two comments
            // still count as different.
            this.btnConcatenateComment.IsEnabled = commentDiff;
            this.btnFileSignatory.IsEnabled = signatoryDiff;
            this.btnFileAnstand.IsEnabled = statusAnstandDiff;
            this.btnFileDatumEnligtPlan.IsEnabled = datumAnstandEnligtplanDiff;
            this.btnFileDatumIndividuellt.IsEnabled = datumAnstandIndividuelltDiff;
            this.btnFileLamnasSru.IsEnabled = sruDiff;
            this.btnFileDatumSruLamnad.IsEnabled = datumsruDiff;
            this.btnFileComments.IsEnabled = commentDiff;

            // The register-side buttons mirror the file-side ones, field by field and from the
            // same flags.
            this.btnKlientHandlaggare.IsEnabled = handlaggareDiff;
            this.btnKlientCountry.IsEnabled = countryDiff;
            this.btnKlientSate.IsEnabled = sateDiff;
            this.btnKlientCustomNo.IsEnabled = customNoDiff;
            this.btnKlientStatus.IsEnabled = statusDiff;
            this.btnKlientDatumPaborjad.IsEnabled = datumPoborjadDiff;
            this.btnKlientDatumKlar.IsEnabled = datumKlarDiff;
            this.btnKlientDatumHosKlient.IsEnabled = datumHosKlientDiff;
            this.btnKlientDatumUnderskriven.IsEnabled = datumUnderskrivenDiff;
            this.btnKlientDatumSKV.IsEnabled = datumSKMDiff;
            this.btnKlientComments.IsEnabled = commentDiff;
            this.btnKlientSignatory.IsEnabled = signatoryDiff;
            this.btnKlientAnstand.IsEnabled = statusAnstandDiff;
            this.btnKlientDatumEnligtPlan.IsEnabled = datumAnstandEnligtplanDiff;
            this.btnKlientDatumIndividuellt.IsEnabled = datumAnstandIndividuelltDiff;
            this.btnKlientLamnasSru.IsEnabled = sruDiff;
            this.btnKlientDatumSruLamnad.IsEnabled = datumsruDiff;

            // Resets the file column borders from earlier red or green marks, for example after
            // Restore. The register borders are left as GetDifference set them.
            this.FILECUSTOMNO.BorderBrush = this.BorderBrush;
            FILEBEHORIGFIRMATECKNARE.BorderBrush = this.BorderBrush;
            FILEHANDLAGGARE.BorderBrush = this.BorderBrush;
            FILEDATUMPABORJAD.BorderBrush = this.BorderBrush;
            FILEDATUMKLAR.BorderBrush = this.BorderBrush;
            FILEDATUMSKM.BorderBrush = this.BorderBrush;
            
            FILECOUNTRY.BorderBrush = this.BorderBrush;
            FILEDATUMENLIGTPLAN.BorderBrush = this.BorderBrush;
            FILEDATUMINDIVIDUELLT.BorderBrush = this.BorderBrush;
            FILEDATUMSRULAMNAD.BorderBrush = this.BorderBrush;
            FILEDATUMHOSKLIENT.BorderBrush = this.BorderBrush;
            FILEDATUMUNDERSKRIVEN.BorderBrush = this.BorderBrush;
            FILECOMMENT.BorderBrush = this.BorderBrush;
            FILESTATUS.BorderBrush = this.BorderBrush;
            FILEANSTANDSTATUS.BorderBrush = this.BorderBrush;
            FILELAMNASSRU.BorderBrush = this.BorderBrush;
        }

        /// <summary>
        /// Converts a displayed deferral label back to the enum value. An unknown label falls back
        /// to INGET, for example an empty box.
        /// </summary>
        private int GetAnstand(string anstand)
        {
            // Example: "Enligt plan" gives the ENLIGTPLAN value, while "Individuellt " with a
            // trailing space falls to INGET, because the match is exact.
            if (anstand == "Inget anstånd")
                return (int)AnstandStatus.INGET;
            else if (anstand == "Enligt plan")
                return (int)AnstandStatus.ENLIGTPLAN;
            else if (anstand == "Individuellt")
                return (int)AnstandStatus.INDIVIDUELLT;
            else
                return (int)AnstandStatus.INGET;
        }

        /// <summary>
        /// Inverse of the method above. It produces the exact labels that the string overload
        /// recognises.
        /// </summary>
        private string GetAnstand(AnstandStatus anstand)
        {
            // Any enum value outside the three handled ones gives the INGET label, matching the
            // fallback of the string overload.
            if (anstand == AnstandStatus.INGET)
                return "Inget anstånd";
            else if (anstand == AnstandStatus.ENLIGTPLAN)
                return "Enligt plan";
            else if (anstand == AnstandStatus.INDIVIDUELLT)
                return "Individuellt";
            else
                return "Inget anstånd";
        }

        /// <summary>
        /// Works both ways. A status code ("32", "0", "1", "2", "4", "8") gives its label, and a
        /// label gives its code. Unknown input returns the label "Ej påbörjad", not a code. In
        /// SetBasUppgifter such text therefore matches none of the codes and falls through to
        /// Lämnad till SKV.
        /// </summary>
        private string GetStatus(string status)
        {
            // Codes are tested before labels, so a value is matched as a code first. Example: "1"
            // gives "Klar", and "Klar" gives "1".
            if (status == "32")
                return "Ej påbörjad";
            else if (status == "0")
                return "Påbörjad";
            else if (status == "1")
                return "Klar";
            else if (status == "8")
                return "Lämnad till SKV";
            else if (status == "4")
                return "Underskriven";
            else if (status == "2")
                return "Hos klient";
            else if (status == "Ej påbörjad")
                return "32";
            else if (status == "Påbörjad")
                return "0";
            else if (status == "Klar")
                return "1";
            else if (status == "Lämnad till SKV")
                return "8";
            else if (status == "Underskriven")
                return "4";
            else if (status == "Hos klient")
                return "2";
            else
                return "Ej påbörjad";
        }

        /// <summary>
        /// Writes every file-column value back to the open return, whether or not it was changed in
        /// the dialog. The register rows are not written here.
        /// </summary>
        private void SetBasUppgifter()
        {
            // Each SetField overwrites the return's value with the file box text, even for rows
            // the user never copied.
            WinSkattMain.Instance.AnyForm.SetField(FormXSNFICsDataItems.Name, FILENAME.Text);
            WinSkattMain.Instance.AnyForm.SetField(FormXSNFICsDataItems.CO, FILECO.Text);
            WinSkattMain.Instance.AnyForm.SetField(FormXSNFICsDataItems.StreetAddress, FILEADRESS.Text);
            WinSkattMain.Instance.AnyForm.SetField(FormXSNFICsDataItems.postalCode, FILEZIPCODE.Text);
            WinSkattMain.Instance.AnyForm.SetField(FormXSNFICsDataItems.City, FILECITY.Text);
            WinSkattMain.Instance.AnyForm.SetField(FormXSNFICsDataItems.TelephoneNo, FILETEL.Text);
            WinSkattMain.Instance.AnyForm.SetField(FormXSNFICsDataItems.TelephoneNoArb, FILETELARB.Text);
            WinSkattMain.Instance.AnyForm.SetField(FormXSNFICsDataItems.CustomNo, FILECUSTOMNO.Text);
            WinSkattMain.Instance.AnyForm.SetField(FormXSNFICsDataItems.Sate, FILESATE.Text);
            WinSkattMain.Instance.AnyForm.SetField(FormXSNFICsDataItems.Signatory, FILEBEHORIGFIRMATECKNARE.Text);
            WinSkattMain.Instance.AnyForm.SetField(FormXSNFICsDataItems.Handlaggare, FILEHANDLAGGARE.Text);
            WinSkattMain.Instance.AnyForm.SetField(FormXSNFICsDataItems.Country, FILECOUNTRY.Text);

            // Get handlaggare
            DataRow HandlaggarInfo = CoreDataBase.DataBase.GetHandlaggare(FILEHANDLAGGARE.Text);
            // The handläggare name from the file column is looked up, and the second column of the
            // returned row is written to the HandlaggarID field.
            WinSkattMain.Instance.AnyForm.SetField(FormXSNFICsDataItems.HandlaggarID, HandlaggarInfo[1]);

            // Anstandstatus
            if (GetAnstand(FILEANSTANDSTATUS.Text) == (int)AnstandStatus.INGET)
            {
                // Exactly one of the three deferral fields is set to 1 and the other two to 0, so
                // GetDifference reads the same choice on its next run.
                WinSkattMain.Instance.AnyForm.SetField(FormFNICsDataItems.AnstndInget, 1);
                WinSkattMain.Instance.AnyForm.SetField(FormFNICsDataItems.AnstndEnlPlan, 0);
                WinSkattMain.Instance.AnyForm.SetField(FormFNICsDataItems.AnstndIndiv, 0);
            }
            else if (GetAnstand(FILEANSTANDSTATUS.Text) == (int)AnstandStatus.ENLIGTPLAN)
            {
                WinSkattMain.Instance.AnyForm.SetField(FormFNICsDataItems.AnstndInget, 0);
                WinSkattMain.Instance.AnyForm.SetField(FormFNICsDataItems.AnstndEnlPlan, 1);
                WinSkattMain.Instance.AnyForm.SetField(FormFNICsDataItems.AnstndIndiv, 0);
            }
            else
            {
                WinSkattMain.Instance.AnyForm.SetField(FormFNICsDataItems.AnstndInget, 0);
                WinSkattMain.Instance.AnyForm.SetField(FormFNICsDataItems.AnstndEnlPlan, 0);
                WinSkattMain.Instance.AnyForm.SetField(FormFNICsDataItems.AnstndIndiv, 1);
            }
            
            // Dates are written as displayed, including hyphens.
            WinSkattMain.Instance.AnyForm.SetField(FormXSNFICsDataItems.DatumEnligtplan, FILEDATUMENLIGTPLAN.Text);
            WinSkattMain.Instance.AnyForm.SetField(FormXSNFICsDataItems.DatumIndividuellt, FILEDATUMINDIVIDUELLT.Text);

            // SRU
            if (FILELAMNASSRU.Text == "Ja")
            {
                // Example: a file box showing "Ja" stores 1, while "Nej" or any other text stores
                // 0.
                WinSkattMain.Instance.AnyForm.SetField(FormFNICsDataItems.LamnasViaSRU, 1);
            }
            else
            {
                WinSkattMain.Instance.AnyForm.SetField(FormFNICsDataItems.LamnasViaSRU, 0);
            }

            // The SRU date is written with the hyphens shown in the box.
            WinSkattMain.Instance.AnyForm.SetField(FormXSNFICsDataItems.DatumSRU, FILEDATUMSRULAMNAD.Text);

            // Status
            if (GetStatus(FILESTATUS.Text) == "32")
            {
                // Each branch sets one status field to 1 and clears the other five, so the
                // priority order in GetDifference finds exactly the chosen status.
                WinSkattMain.Instance.AnyForm.SetField(FormFNICsDataItems.StatusInteStartad, 1);
                WinSkattMain.Instance.AnyForm.SetField(FormFNICsDataItems.StatusPabor, 0);
                WinSkattMain.Instance.AnyForm.SetField(FormFNICsDataItems.StatusKlar, 0);
                WinSkattMain.Instance.AnyForm.SetField(FormFNICsDataItems.StatusHosKlient, 0);
                WinSkattMain.Instance.AnyForm.SetField(FormFNICsDataItems.StatusUndertecknad, 0);
                WinSkattMain.Instance.AnyForm.SetField(FormFNICsDataItems.StatusLamnadSKV, 0);
            }
            else if (GetStatus(FILESTATUS.Text) == "0")
            {
                WinSkattMain.Instance.AnyForm.SetField(FormFNICsDataItems.StatusInteStartad, 0);
                WinSkattMain.Instance.AnyForm.SetField(FormFNICsDataItems.StatusPabor, 1);
                WinSkattMain.Instance.AnyForm.SetField(FormFNICsDataItems.StatusKlar, 0);
                WinSkattMain.Instance.AnyForm.SetField(FormFNICsDataItems.StatusHosKlient, 0);
                WinSkattMain.Instance.AnyForm.SetField(FormFNICsDataItems.StatusUndertecknad, 0);
                WinSkattMain.Instance.AnyForm.SetField(FormFNICsDataItems.StatusLamnadSKV, 0);
            }
            else if (GetStatus(FILESTATUS.Text) == "1")
            {
                WinSkattMain.Instance.AnyForm.SetField(FormFNICsDataItems.StatusInteStartad, 0);
                WinSkattMain.Instance.AnyForm.SetField(FormFNICsDataItems.StatusPabor, 0);
                WinSkattMain.Instance.AnyForm.SetField(FormFNICsDataItems.StatusKlar, 1);
                WinSkattMain.Instance.AnyForm.SetField(FormFNICsDataItems.StatusHosKlient, 0);
                WinSkattMain.Instance.AnyForm.SetField(FormFNICsDataItems.StatusUndertecknad, 0);
                WinSkattMain.Instance.AnyForm.SetField(FormFNICsDataItems.StatusLamnadSKV, 0);
            }
            else if (GetStatus(FILESTATUS.Text) == "2")
            {
                WinSkattMain.Instance.AnyForm.SetField(FormFNICsDataItems.StatusInteStartad, 0);
                WinSkattMain.Instance.AnyForm.SetField(FormFNICsDataItems.StatusPabor, 0);
                WinSkattMain.Instance.AnyForm.SetField(FormFNICsDataItems.StatusKlar, 0);
                WinSkattMain.Instance.AnyForm.SetField(FormFNICsDataItems.StatusHosKlient, 1);
                WinSkattMain.Instance.AnyForm.SetField(FormFNICsDataItems.StatusUndertecknad, 0);
                WinSkattMain.Instance.AnyForm.SetField(FormFNICsDataItems.StatusLamnadSKV, 0);
            }
            else if (GetStatus(FILESTATUS.Text) == "4")
            {
                WinSkattMain.Instance.AnyForm.SetField(FormFNICsDataItems.StatusInteStartad, 0);
                WinSkattMain.Instance.AnyForm.SetField(FormFNICsDataItems.StatusPabor, 0);
                WinSkattMain.Instance.AnyForm.SetField(FormFNICsDataItems.StatusKlar, 0);
                WinSkattMain.Instance.AnyForm.SetField(FormFNICsDataItems.StatusHosKlient, 0);
                WinSkattMain.Instance.AnyForm.SetField(FormFNICsDataItems.StatusUndertecknad, 1);
                WinSkattMain.Instance.AnyForm.SetField(FormFNICsDataItems.StatusLamnadSKV, 0);
            }
            else
            {
                // Reached for code "8", and also for any text that GetStatus does not turn into
                // one of the other five codes.
                WinSkattMain.Instance.AnyForm.SetField(FormFNICsDataItems.StatusInteStartad, 0);
                WinSkattMain.Instance.AnyForm.SetField(FormFNICsDataItems.StatusPabor, 0);
                WinSkattMain.Instance.AnyForm.SetField(FormFNICsDataItems.StatusKlar, 0);
                WinSkattMain.Instance.AnyForm.SetField(FormFNICsDataItems.StatusHosKlient, 0);
                WinSkattMain.Instance.AnyForm.SetField(FormFNICsDataItems.StatusUndertecknad, 0);
                WinSkattMain.Instance.AnyForm.SetField(FormFNICsDataItems.StatusLamnadSKV, 1);
            }

            // The work dates are stored with the hyphens shown. GetDifference strips hyphens, so
            // this form still compares equal to a hyphen-free register date.
            WinSkattMain.Instance.AnyForm.SetField(FormXSNFICsDataItems.DatumPborjad, FILEDATUMPABORJAD.Text);
            WinSkattMain.Instance.AnyForm.SetField(FormXSNFICsDataItems.DatumKlar, FILEDATUMKLAR.Text);
            WinSkattMain.Instance.AnyForm.SetField(FormXSNFICsDataItems.DatumSkm, FILEDATUMSKM.Text);
            WinSkattMain.Instance.AnyForm.SetField(FormXSNFICsDataItems.DatumHosKlien, FILEDATUMHOSKLIENT.Text);
            WinSkattMain.Instance.AnyForm.SetField(FormXSNFICsDataItems.DatumUnders, FILEDATUMUNDERSKRIVEN.Text);

            // The full document range is read. Its text includes the paragraph's line break, which
            // the comparison in GetDifference ignores.
            TextRange textRange = new TextRange(FILECOMMENT.Document.ContentStart, FILECOMMENT.Document.ContentEnd);
            // Example: a box holding the single line "Hello" is stored as "Hello" followed by a
            // line break, which GetDifference then compares as "Hello".
            WinSkattMain.Instance.AnyForm.SetField(FormXSNFICsDataItems.Comment, textRange.Text);
        }

        /// <summary>
        /// hexCode must be a string that BrushConverter accepts, such as "#FF0000". Other input
        /// makes ConvertFrom throw.
        /// </summary>
        private void SetBorderBrushOfTextBox(TextBox TextBox, String hexCode)
        {
            BrushConverter bc = new BrushConverter();
            Brush brush = (Brush)bc.ConvertFrom(hexCode);

            // Replaces the border of the given box with the converted brush.
            TextBox.BorderBrush = brush;
        }

        /// <summary>
        /// Handler for the button that copies every remaining flagged value from the register
        /// column into the file column.
        /// </summary>
        private void btnCopyAllToFile_Clicked(object sender, RoutedEventArgs e)
        {
            SetAllValues(true);
            // Marks the routed click as handled, so it does not bubble to parent elements.
            e.Handled = true;
        }

        /// <summary>
        /// Handler for the button that copies every remaining flagged value from the file column
        /// into the register boxes. Only the boxes change here, not the register rows.
        /// </summary>
        private void btnCopyAllToKlient_Clicked(object sender, RoutedEventArgs e)
        {
            SetAllValues(false);
            e.Handled = true;
        }

        /// <summary>
        /// Copies every still-flagged field in one direction. toFile true copies register to file,
        /// and false copies file to register. Each copied field gets a green border, its buttons
        /// are disabled and its flag is cleared. Fields already resolved are left as they are.
        /// </summary>
        private void SetAllValues(bool toFile)
        {
            // Handläggare is copied for every client type, before the fysiker guard below.
            if (handlaggareDiff == true)
            {
                if (toFile)
                {
                    this.FILEHANDLAGGARE.Text = this.KLIENTHANDLAGGARE.Text;
                }
                else
                {
                    this.KLIENTHANDLAGGARE.Text = this.FILEHANDLAGGARE.Text;
                }
                // Green marks a resolved row. Initialize resets the file borders to the default
                // when Restore runs.
                FILEHANDLAGGARE.BorderBrush = new SolidColorBrush(Colors.Green);
                KLIENTHANDLAGGARE.BorderBrush = new SolidColorBrush(Colors.Green);
                btnFileHandlaggare.IsEnabled = false;
                btnKlientHandlaggare.IsEnabled = false;
                handlaggareDiff = false;
            }

            // Personal fields are skipped for a physical person, which matches GetDifference,
            // where they are never flagged.
            if (!isFysiker)
            {
                if (coDiff == true)
                {
                    if (toFile)
                    {
                        this.FILECO.Text = this.KLIENTCO.Text;
                    }
                    else
                    {
                        this.KLIENTCO.Text = this.FILECO.Text;
                    }
                    this.FILECO.BorderBrush = new SolidColorBrush(Colors.Green);
                    this.KLIENTCO.BorderBrush = new SolidColorBrush(Colors.Green);
                    btnFileCo.IsEnabled = false;
                    btnKlientCo.IsEnabled = false;
                    coDiff = false;
                }
                if (nameDiff == true)
                {
                    if (toFile)
                    {
                        FILENAME.Text = this.KLIENTNAME.Text;
                    }
                    else
                    {
                        KLIENTNAME.Text = this.FILENAME.Text;
                    }
                    FILENAME.BorderBrush = new SolidColorBrush(Colors.Green);
                    KLIENTNAME.BorderBrush = new SolidColorBrush(Colors.Green);
                    btnFileName.IsEnabled = false;
                    btnKlientName.IsEnabled = false;
                    nameDiff = false;
                }

                if (adressDiff == true)
                {
                    if (toFile)
                    {
                        FILEADRESS.Text = KLIENTADRESS.Text;
                    }
                    else
                    {
                        KLIENTADRESS.Text = FILEADRESS.Text;
                    }
                    FILEADRESS.BorderBrush = new SolidColorBrush(Colors.Green);
                    KLIENTADRESS.BorderBrush = new SolidColorBrush(Colors.Green);
                    btnFileAdress.IsEnabled = false;
                    btnKlientAdress.IsEnabled = false;
                    adressDiff = false;
                }

                // Postal code and city are always copied together, since they share one flag pair
                // and one set of buttons.
                if (cityDiff == true || postadressDiff == true)
                {
                    if (toFile)
                    {
                        FILEZIPCODE.Text = KLIENTZIPCODE.Text;
                        FILECITY.Text = KLIENTCITY.Text;
                    }
                    else
                    {
                        KLIENTZIPCODE.Text = FILEZIPCODE.Text;
                        KLIENTCITY.Text = FILECITY.Text;
                    }
                    FILEZIPCODE.BorderBrush = new SolidColorBrush(Colors.Green);
                    FILECITY.BorderBrush = new SolidColorBrush(Colors.Green);
                    KLIENTZIPCODE.BorderBrush = new SolidColorBrush(Colors.Green);
                    KLIENTCITY.BorderBrush = new SolidColorBrush(Colors.Green);
                    btnFilePostAdress.IsEnabled = false;
                    btnKlientPostAdress.IsEnabled = false;
                    cityDiff = false;
                    postadressDiff = false;
                }

                if (telDiff == true)
                {
                    if (toFile)
                    {
                        FILETEL.Text = KLIENTTEL.Text;
                    }
                    else
                    {
                        KLIENTTEL.Text = FILETEL.Text;
                    }
                    FILETEL.BorderBrush = new SolidColorBrush(Colors.Green);
                    KLIENTTEL.BorderBrush = new SolidColorBrush(Colors.Green);
                    btnFileTel.IsEnabled = false;
                    btnKlientTel.IsEnabled = false;
                    telDiff = false;
                }

                if (telArbDiff == true)
                {
                    if (toFile)
                    {
                        FILETELARB.Text = KLIENTTELARB.Text;
                    }
                    else
                    {
                        KLIENTTELARB.Text = FILETELARB.Text;
                    }
                    FILETELARB.BorderBrush = new SolidColorBrush(Colors.Green);
                    KLIENTTELARB.BorderBrush = new SolidColorBrush(Colors.Green);
                    btnFileTelArb.IsEnabled = false;
                    btnKlientTelArb.IsEnabled = false;
                    telArbDiff = false;
                }
            }

            // Country and every field after it are handled for any client type, matching the
            // checks in GetDifference.
            if (countryDiff == true)
            {
                if (toFile)
                {
                    FILECOUNTRY.Text = KLIENTCOUNTRY.Text;
                }
                else
                {
                    KLIENTCOUNTRY.Text = FILECOUNTRY.Text;
                }
                FILECOUNTRY.BorderBrush = new SolidColorBrush(Colors.Green);
                KLIENTCOUNTRY.BorderBrush = new SolidColorBrush(Colors.Green);
                btnFileCountry.IsEnabled = false;
                btnKlientCountry.IsEnabled = false;
                countryDiff = false;
            }

            if (customNoDiff == true)
            {
                if (toFile)
                {
                    FILECUSTOMNO.Text = KLIENTCUSTOMNO.Text;
                }
                else
                {
                    KLIENTCUSTOMNO.Text = FILECUSTOMNO.Text;
                }
                FILECUSTOMNO.BorderBrush = new SolidColorBrush(Colors.Green);
                KLIENTCUSTOMNO.BorderBrush = new SolidColorBrush(Colors.Green);
                btnFileCustomNo.IsEnabled = false;
                btnKlientCustomNo.IsEnabled = false;
                customNoDiff = false;
            }

            // GetDifference sets sateDiff only for a client that is not a fysiker, so this block
            // outside the guard still copies the seat only for such clients.
            if (sateDiff == true)
            {
                if (toFile)
                {
                    FILESATE.Text = KLIENTSATE.Text;
                }
                else
                {
                    KLIENTSATE.Text = FILESATE.Text;
                }
                FILESATE.BorderBrush = new SolidColorBrush(Colors.Green);
                KLIENTSATE.BorderBrush = new SolidColorBrush(Colors.Green);
                btnFileSate.IsEnabled = false;
                btnKlientSate.IsEnabled = false;
                sateDiff = false;
            }

            if (commentDiff == true)
            {
                // A FlowDocument can belong to only one RichTextBox. The comment is therefore
                // copied by serialising it to XAML and loading a new document, rather than by
                // assigning the same instance.
                MemoryStream ms = new MemoryStream();

                if (toFile)
                {
                    System.Windows.Markup.XamlWriter.Save(KLIENTCOMMENT.Document, ms);
                    // The stream is rewound after writing, otherwise XamlReader would start
                    // reading at the end and find no content.
                    ms.Seek(0, SeekOrigin.Begin);
                    FILECOMMENT.Document = System.Windows.Markup.XamlReader.Load(ms) as FlowDocument;
                }
                else
                {
                    System.Windows.Markup.XamlWriter.Save(FILECOMMENT.Document, ms);
                    ms.Seek(0, SeekOrigin.Begin);
                    KLIENTCOMMENT.Document = System.Windows.Markup.XamlReader.Load(ms) as FlowDocument;
                }
                FILECOMMENT.BorderBrush = new SolidColorBrush(Colors.Green);
                KLIENTCOMMENT.BorderBrush = new SolidColorBrush(Colors.Green);
                btnFileComments.IsEnabled = false;
                btnKlientComments.IsEnabled = false;
                // The merge button is disabled too, since after the copy the comments are the
                // same.
                btnConcatenateComment.IsEnabled = false;
                commentDiff = false;
            }

            // The status is copied as its label. GetStillDifference ignores statusDiff, but the
            // copy still reaches the return through SetBasUppgifter on OK.
            if (statusDiff == true)
            {
                if (toFile)
                {
                    FILESTATUS.Text = this.KLIENTSTATUS.Text;
                }
                else
                {
                    this.KLIENTSTATUS.Text = FILESTATUS.Text;
                }
                FILESTATUS.BorderBrush = new SolidColorBrush(Colors.Green);
                KLIENTSTATUS.BorderBrush = new SolidColorBrush(Colors.Green);
                btnFileStatus.IsEnabled = false;
                btnKlientStatus.IsEnabled = false;
                statusDiff = false;
            }

            if (datumPoborjadDiff == true)
            {
                if (toFile)
                {
                    FILEDATUMPABORJAD.Text = KLIENTDATUMPABORJAD.Text;
                }
                else
                {
                    KLIENTDATUMPABORJAD.Text = FILEDATUMPABORJAD.Text;
                }
                FILEDATUMPABORJAD.BorderBrush = new SolidColorBrush(Colors.Green);
                KLIENTDATUMPABORJAD.BorderBrush = new SolidColorBrush(Colors.Green);
                btnFileDatumPaborjad.IsEnabled = false;
                btnKlientDatumPaborjad.IsEnabled = false;
                datumPoborjadDiff = false;
            }

            if (datumKlarDiff == true)
            {
                if (toFile)
                {
                    FILEDATUMKLAR.Text = KLIENTDATUMKLAR.Text;
                }
                else
                {
                    KLIENTDATUMKLAR.Text = FILEDATUMKLAR.Text;
                }
                FILEDATUMKLAR.BorderBrush = new SolidColorBrush(Colors.Green);
                KLIENTDATUMKLAR.BorderBrush = new SolidColorBrush(Colors.Green);
                btnFileDatumKlar.IsEnabled = false;
                btnKlientDatumKlar.IsEnabled = false;
                datumKlarDiff = false;
            }

            if (datumSKMDiff == true)
            {
                if (toFile)
                {
                    FILEDATUMSKM.Text = KLIENTDATUMSKM.Text;
                }
                else
                {
                    KLIENTDATUMSKM.Text = FILEDATUMSKM.Text;
                }
                FILEDATUMSKM.BorderBrush = new SolidColorBrush(Colors.Green);
                KLIENTDATUMSKM.BorderBrush = new SolidColorBrush(Colors.Green);
                btnFileDatumSKV.IsEnabled = false;
                btnKlientDatumSKV.IsEnabled = false;
                datumSKMDiff = false;
            }

            if (datumHosKlientDiff == true)
            {
                if (toFile)
                {
                    FILEDATUMHOSKLIENT.Text = KLIENTDATUMHOSKLIENT.Text;
                }
                else
                {
                    KLIENTDATUMHOSKLIENT.Text = FILEDATUMHOSKLIENT.Text;
                }
                FILEDATUMHOSKLIENT.BorderBrush = new SolidColorBrush(Colors.Green);
                KLIENTDATUMHOSKLIENT.BorderBrush = new SolidColorBrush(Colors.Green);
                btnFileDatumHosKlient.IsEnabled = false;
                btnKlientDatumHosKlient.IsEnabled = false;
                datumHosKlientDiff = false;
            }

            if (datumUnderskrivenDiff == true)
            {
                if (toFile)
                {
                    FILEDATUMUNDERSKRIVEN.Text = KLIENTDATUMUNDERSKRIVEN.Text;
                }
                else
                {
                    KLIENTDATUMUNDERSKRIVEN.Text = FILEDATUMUNDERSKRIVEN.Text;
                }
                FILEDATUMUNDERSKRIVEN.BorderBrush = new SolidColorBrush(Colors.Green);
                KLIENTDATUMUNDERSKRIVEN.BorderBrush = new SolidColorBrush(Colors.Green);
                btnFileDatumUnderskriven.IsEnabled = false;
                btnKlientDatumUnderskriven.IsEnabled = false;
                datumUnderskrivenDiff = false;
            }

            if (statusAnstandDiff == true)
            {
                if (toFile)
                {
                    // The deferral label is copied as text. SetBasUppgifter maps it back to the
                    // three fields with the string overload of GetAnstand.
                    FILEANSTANDSTATUS.Text = KLIENTANSTANDSTATUS.Text;
                }
                else
                {
                    KLIENTANSTANDSTATUS.Text = FILEANSTANDSTATUS.Text;
                }
                FILEANSTANDSTATUS.BorderBrush = new SolidColorBrush(Colors.Green);
                KLIENTANSTANDSTATUS.BorderBrush = new SolidColorBrush(Colors.Green);
                btnFileAnstand.IsEnabled = false;
                btnKlientAnstand.IsEnabled = false;
                statusAnstandDiff = false;
            }


            if (datumAnstandEnligtplanDiff == true)
            {
                if (toFile)
                {
                    FILEDATUMENLIGTPLAN.Text = KLIENTDATUMENLIGTPLAN.Text;
                }
                else
                {
                    KLIENTDATUMENLIGTPLAN.Text = FILEDATUMENLIGTPLAN.Text;
                }
                FILEDATUMENLIGTPLAN.BorderBrush = new SolidColorBrush(Colors.Green);
                KLIENTDATUMENLIGTPLAN.BorderBrush = new SolidColorBrush(Colors.Green);
                btnFileDatumEnligtPlan.IsEnabled = false;
                btnKlientDatumEnligtPlan.IsEnabled = false;
                datumAnstandEnligtplanDiff = false;
            }

            if (datumAnstandIndividuelltDiff == true)
            {
                if (toFile)
                {
                    FILEDATUMINDIVIDUELLT.Text = KLIENTDATUMINDIVIDUELLT.Text;
                }
                else
                {
                    KLIENTDATUMINDIVIDUELLT.Text = FILEDATUMINDIVIDUELLT.Text;
                }
                FILEDATUMINDIVIDUELLT.BorderBrush = new SolidColorBrush(Colors.Green);
                KLIENTDATUMINDIVIDUELLT.BorderBrush = new SolidColorBrush(Colors.Green);
                btnFileDatumIndividuellt.IsEnabled = false;
                btnKlientDatumIndividuellt.IsEnabled = false;
                datumAnstandIndividuelltDiff = false;
            }

            // The SRU text, Ja or Nej, is copied as shown. SetBasUppgifter stores 1 only for the
            // exact text Ja.
            if (sruDiff == true)
            {
                if (toFile)
                {
                    FILELAMNASSRU.Text = KLIENTLAMNASSRU.Text;
                }
                else
                {
                    KLIENTLAMNASSRU.Text = FILELAMNASSRU.Text;
                }
                FILELAMNASSRU.BorderBrush = new SolidColorBrush(Colors.Green);
                KLIENTLAMNASSRU.BorderBrush = new SolidColorBrush(Colors.Green);
                btnFileLamnasSru.IsEnabled = false;
                btnKlientLamnasSru.IsEnabled = false;
                sruDiff = false;
            }

            if (datumsruDiff == true)
            {
                if (toFile)
                {
                    FILEDATUMSRULAMNAD.Text = KLIENTDATUMSRULAMNAD.Text;
                }
                else
                {
                    KLIENTDATUMSRULAMNAD.Text = FILEDATUMSRULAMNAD.Text;
                }
                FILEDATUMSRULAMNAD.BorderBrush = new SolidColorBrush(Colors.Green);
                KLIENTDATUMSRULAMNAD.BorderBrush = new SolidColorBrush(Colors.Green);
                btnFileDatumSruLamnad.IsEnabled = false;
                btnKlientDatumSruLamnad.IsEnabled = false;
                datumsruDiff = false;
            }

            if (signatoryDiff == true)
            {
                if (toFile)
                {
                    FILEBEHORIGFIRMATECKNARE.Text = KLIENTBEHORIGFIRMATECKNARE.Text;
                }
                else
                {
                    KLIENTBEHORIGFIRMATECKNARE.Text = FILEBEHORIGFIRMATECKNARE.Text;
                }
                FILEBEHORIGFIRMATECKNARE.BorderBrush = new SolidColorBrush(Colors.Green);
                KLIENTBEHORIGFIRMATECKNARE.BorderBrush = new SolidColorBrush(Colors.Green);
                btnFileSignatory.IsEnabled = false;
                btnKlientSignatory.IsEnabled = false;
                signatoryDiff = false;
            }
        }

        /// <summary>
        /// Appends the register comment to the file comment, with carriage returns removed, and
        /// puts the same combined text in both boxes. Example: "A\r\n" and "B\r\n" become "A\nB\n"
        /// on both sides.
        /// </summary>
        private void btnConcatenateComment_Clicked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Both ranges span the whole document, so their Text includes each paragraph's
                // trailing line break.
                TextRange fileText = new TextRange(FILECOMMENT.Document.ContentStart, FILECOMMENT.Document.ContentEnd);
                TextRange klientText = new TextRange(KLIENTCOMMENT.Document.ContentStart, KLIENTCOMMENT.Document.ContentEnd);

                // The LF left from each paragraph acts as the separator between the two texts.
                String newText = fileText.Text.Replace("\r", "") + klientText.Text.Replace("\r", "");

                // The existing documents are reused and only their blocks are replaced, so each
                // box keeps its own document instance.
                FlowDocument fileComment = FILECOMMENT.Document;
                FlowDocument klientComment = KLIENTCOMMENT.Document;

                // Two separate paragraphs hold the same text, because one block cannot belong to
                // both documents.
                Paragraph paraFileComment = new Paragraph();
                Paragraph paraKlientComment = new Paragraph();

                paraFileComment.Inlines.Add(newText);
                paraKlientComment.Inlines.Add(newText);

                fileComment.Blocks.Clear();
                klientComment.Blocks.Clear();

                fileComment.Blocks.Add(paraFileComment);
                klientComment.Blocks.Add(paraKlientComment);

                FILECOMMENT.Document = fileComment;
                KLIENTCOMMENT.Document = klientComment;
            }
            catch (Exception exc)
            {
            }

            // The merged row counts as resolved, so commentDiff no longer keeps GetStillDifference
            // true.
            FILECOMMENT.BorderBrush = new SolidColorBrush(Colors.Green);
            KLIENTCOMMENT.BorderBrush = new SolidColorBrush(Colors.Green);
            btnFileComments.IsEnabled = false;
            btnKlientComments.IsEnabled = false;
            btnConcatenateComment.IsEnabled = false;
            commentDiff = false;

            e.Handled = true;

            // The merge itself does not mark the return as changed. Only OK sets IsDirty.
            WinSkattMain.Instance.IsDirty = false;
        }

        /// <summary>
        /// Discards all copies made in the dialog. It clears the flags, compares again against the
        /// unchanged rows, and refills both columns from the return and the register.
        /// </summary>
        private void btnRestore_Clicked(object sender, RoutedEventArgs e)
        {
            nameDiff = false;
            adressDiff = false;
            postadressDiff = false;
            cityDiff = false;
            telDiff = false;
            telArbDiff = false;
            customNoDiff = false;
            sateDiff = false;
            datumPoborjadDiff = false;
            datumKlarDiff = false;
            datumSKMDiff = false;
            handlaggareDiff = false;
            statusDiff = false;
            statusAnstandDiff = false;
            commentDiff = false;
            datumHosKlientDiff = false;
            datumUnderskrivenDiff = false;
            coDiff = false;
            countryDiff = false;
            datumAnstandEnligtplanDiff = false;
            datumAnstandIndividuelltDiff = false;
            sruDiff = false;
            datumsruDiff = false;
            signatoryDiff = false;

            // GetDifference runs against the stored rows and the return, which the dialog has not
            // written to yet, so the original flags and red register borders come back.
            GetDifference(basInfoRec, appDataRec);
            // Initialize then refills both columns and sets each button from the recomputed flags.
            Initialize(basInfoRec, appDataRec);

            // The return is marked unchanged, since nothing from the dialog has been written to it
            // yet.
            WinSkattMain.Instance.IsDirty = false;
        }

        /// <summary>
        /// The values are written to the return before the window closes. Save is static, so Open
        /// can read it after ShowDialog returns.
        /// </summary>
        private void btnSpara_Clicked(object sender, RoutedEventArgs e)
        {
            // Writing comes first, so the return holds the file column before the window closes.
            SetBasUppgifter();
            this.Close();
            // Setting Save after Close still works, because ShowDialog in Open returns only after
            // this handler has finished.
            Save = true;
            // Tells the main window that the return now holds changed values.
            WinSkattMain.Instance.IsDirty = true;
        }

        private void btnAvbryt_Clicked(object sender, RoutedEventArgs e)
        {
            // Cancel writes nothing to the return. Open then returns true, since a difference had
            // been found.
            Save = false;
            this.Close();
        }

        /// <summary>
        /// Shared by both buttons of the row. A sender name containing "File" is the "&lt;" button,
        /// which copies register to file. Otherwise the file value is copied to the register box.
        /// Either way the row is marked resolved and both buttons are disabled.
        /// </summary>
        private void Handlaggare_Clicked(object sender, RoutedEventArgs e)
        {
            Button btn = (sender as Button);

            // The two buttons are told apart only by name, so renaming one in the XAML changes
            // which way it copies.
            if (btn.Name.Contains("File"))
            {
                // The copy is skipped when the texts are already equal. The row is still marked
                // resolved below.
                if (this.FILEHANDLAGGARE.Text != this.KLIENTHANDLAGGARE.Text)
                {
                    this.FILEHANDLAGGARE.Text = this.KLIENTHANDLAGGARE.Text;
                }
            }
            else
            {
                // The register box is written without a check. The register row itself is not
                // updated by this handler.
                this.KLIENTHANDLAGGARE.Text = this.FILEHANDLAGGARE.Text;
            }
            this.FILEHANDLAGGARE.BorderBrush = new SolidColorBrush(Colors.Green);
            this.KLIENTHANDLAGGARE.BorderBrush = new SolidColorBrush(Colors.Green);
            handlaggareDiff = false;
            e.Handled = true;
            btnFileHandlaggare.IsEnabled = false;
            btnKlientHandlaggare.IsEnabled = false;
        }

        /// <summary>
        /// Same pattern as Handlaggare_Clicked, for the name row.
        /// </summary>
        private void Name_Clicked(object sender, RoutedEventArgs e)
        {
            Button btn = (sender as Button);

            if (btn.Name.Contains("File"))
            {
                if (this.FILENAME.Text != this.KLIENTNAME.Text)
                {
                    this.FILENAME.Text = this.KLIENTNAME.Text;
                }
            }
            else
            {
                this.KLIENTNAME.Text = this.FILENAME.Text;
            }
            this.FILENAME.BorderBrush = new SolidColorBrush(Colors.Green);
            this.KLIENTNAME.BorderBrush = new SolidColorBrush(Colors.Green);
            nameDiff = false;
            e.Handled = true;
            this.btnFileName.IsEnabled = false;
            this.btnKlientName.IsEnabled = false;
        }

        /// <summary>
        /// Same pattern for the C/O row. Initialize disables its buttons for a fysiker client.
        /// </summary>
        private void CO_Clicked(object sender, RoutedEventArgs e)
        {
            Button btn = (sender as Button);

            if (btn.Name.Contains("File"))
            {
                if (this.FILECO.Text != this.KLIENTCO.Text)
                {
                    this.FILECO.Text = this.KLIENTCO.Text;
                }
            }
            else
            {
                this.KLIENTCO.Text = this.FILECO.Text;
            }
            this.FILECO.BorderBrush = new SolidColorBrush(Colors.Green);
            this.KLIENTCO.BorderBrush = new SolidColorBrush(Colors.Green);
            coDiff = false;
            e.Handled = true;
            this.btnFileCo.IsEnabled = false;
            this.btnKlientCo.IsEnabled = false;
        }

        /// <summary>
        /// Same pattern for the street address row.
        /// </summary>
        private void Adress_Clicked(object sender, RoutedEventArgs e)
        {
            Button btn = (sender as Button);

            if (btn.Name.Contains("File"))
            {
                if (this.FILEADRESS.Text != this.KLIENTADRESS.Text)
                {
                    this.FILEADRESS.Text = this.KLIENTADRESS.Text;
                }
            }
            else
            {
                this.KLIENTADRESS.Text = this.FILEADRESS.Text;
            }
            this.FILEADRESS.BorderBrush = new SolidColorBrush(Colors.Green);
            this.KLIENTADRESS.BorderBrush = new SolidColorBrush(Colors.Green);
            adressDiff = false;
            e.Handled = true;
            this.btnFileAdress.IsEnabled = false;
            this.btnKlientAdress.IsEnabled = false;
        }

        /// <summary>
        /// Postal code and city are copied as a pair, even when only one of them differed.
        /// </summary>
        private void PostAdress_Clicked(object sender, RoutedEventArgs e)
        {
            Button btn = (sender as Button);

            if (btn.Name.Contains("File"))
            {
                // Both values are copied if either one differs, so an equal city is rewritten with
                // the same text.
                if (this.FILEZIPCODE.Text != this.KLIENTZIPCODE.Text || this.FILECITY.Text != this.KLIENTCITY.Text)
                {
                    this.FILEZIPCODE.Text = this.KLIENTZIPCODE.Text;
                    this.FILECITY.Text = this.KLIENTCITY.Text;
                }
            }
            else
            {
                this.KLIENTZIPCODE.Text = this.FILEZIPCODE.Text;
                this.KLIENTCITY.Text = this.FILECITY.Text;
            }
            this.FILEZIPCODE.BorderBrush = new SolidColorBrush(Colors.Green);
            this.FILECITY.BorderBrush = new SolidColorBrush(Colors.Green);
            this.KLIENTZIPCODE.BorderBrush = new SolidColorBrush(Colors.Green);
            this.KLIENTCITY.BorderBrush = new SolidColorBrush(Colors.Green);
            cityDiff = false;
            postadressDiff = false;
            e.Handled = true;
            this.btnFilePostAdress.IsEnabled = false;
            this.btnKlientPostAdress.IsEnabled = false;
        }

        /// <summary>
        /// Same pattern for the country row, which can be compared for every client type.
        /// </summary>
        private void Land_Clicked(object sender, RoutedEventArgs e)
        {
            Button btn = (sender as Button);

            if (btn.Name.Contains("File"))
            {
                if (this.FILECOUNTRY.Text != this.KLIENTCOUNTRY.Text)
                {
                    this.FILECOUNTRY.Text = this.KLIENTCOUNTRY.Text;
                }
            }
            else
            {
                this.KLIENTCOUNTRY.Text = this.FILECOUNTRY.Text;
            }
            this.FILECOUNTRY.BorderBrush = new SolidColorBrush(Colors.Green);
            this.KLIENTCOUNTRY.BorderBrush = new SolidColorBrush(Colors.Green);
            countryDiff = false;
            e.Handled = true;
            this.btnFileCountry.IsEnabled = false;
            this.btnKlientCountry.IsEnabled = false;
        }

        /// <summary>
        /// Same pattern for the home telephone row.
        /// </summary>
        private void Tel_Clicked(object sender, RoutedEventArgs e)
        {
            Button btn = (sender as Button);

            if (btn.Name.Contains("File"))
            {
                if (this.FILETEL.Text != this.KLIENTTEL.Text)
                {
                    this.FILETEL.Text = this.KLIENTTEL.Text;
                }
            }
            else
            {
                this.KLIENTTEL.Text = this.FILETEL.Text;
            }
            this.FILETEL.BorderBrush = new SolidColorBrush(Colors.Green);
            this.KLIENTTEL.BorderBrush = new SolidColorBrush(Colors.Green);
            telDiff = false;
            e.Handled = true;
            this.btnFileTel.IsEnabled = false;
            this.btnKlientTel.IsEnabled = false;
        }

        /// <summary>
        /// Same pattern for the work telephone row.
        /// </summary>
        private void TelArb_Clicked(object sender, RoutedEventArgs e)
        {
            Button btn = (sender as Button);

            if (btn.Name.Contains("File"))
            {
                if (this.FILETELARB.Text != this.KLIENTTELARB.Text)
                {
                    this.FILETELARB.Text = this.KLIENTTELARB.Text;
                }
            }
            else
            {
                this.KLIENTTELARB.Text = this.FILETELARB.Text;
            }
            this.FILETELARB.BorderBrush = new SolidColorBrush(Colors.Green);
            this.KLIENTTELARB.BorderBrush = new SolidColorBrush(Colors.Green);
            telArbDiff = false;
            e.Handled = true;
            this.btnFileTelArb.IsEnabled = false;
            this.btnKlientTelArb.IsEnabled = false;
        }

        /// <summary>
        /// Same pattern for the customer number row.
        /// </summary>
        private void CustomNo_Clicked(object sender, RoutedEventArgs e)
        {
            Button btn = (sender as Button);

            if (btn.Name.Contains("File"))
            {
                if (this.FILECUSTOMNO.Text != this.KLIENTCUSTOMNO.Text)
                {
                    this.FILECUSTOMNO.Text = this.KLIENTCUSTOMNO.Text;
                }
            }
            else
            {
                this.KLIENTCUSTOMNO.Text = this.FILECUSTOMNO.Text;
            }
            this.FILECUSTOMNO.BorderBrush = new SolidColorBrush(Colors.Green);
            this.KLIENTCUSTOMNO.BorderBrush = new SolidColorBrush(Colors.Green);
            customNoDiff = false;
            e.Handled = true;
            this.btnFileCustomNo.IsEnabled = false;
            this.btnKlientCustomNo.IsEnabled = false;
        }

        /// <summary>
        /// Same pattern for the seat row. For a fysiker client both seat boxes were cleared by
        /// Initialize.
        /// </summary>
        private void Sate_Clicked(object sender, RoutedEventArgs e)
        {
            Button btn = (sender as Button);

            if (btn.Name.Contains("File"))
            {
                if (this.FILESATE.Text != this.KLIENTSATE.Text)
                {
                    this.FILESATE.Text = this.KLIENTSATE.Text;
                }
            }
            else
            {
                this.KLIENTSATE.Text = this.FILESATE.Text;
            }
            this.FILESATE.BorderBrush = new SolidColorBrush(Colors.Green);
            this.KLIENTSATE.BorderBrush = new SolidColorBrush(Colors.Green);
            sateDiff = false;
            e.Handled = true;
            this.btnFileSate.IsEnabled = false;
            this.btnKlientSate.IsEnabled = false;
        }

        /// <summary>
        /// The comparison ignores line breaks, as in GetDifference. The document is copied through
        /// XAML because a FlowDocument cannot be shared between two RichTextBoxes. The row is
        /// marked resolved even when nothing was copied.
        /// </summary>
        private void Comments_Clicked(object sender, RoutedEventArgs e)
        {
            Button btn = (sender as Button);

            // Example: a file comment "A", line break, "B", and a register comment "AB" count as
            // equal here, so nothing is copied, but the row is still resolved.
            if (btn.Name.Contains("File"))
            {
                TextRange fileText = new TextRange(FILECOMMENT.Document.ContentStart, FILECOMMENT.Document.ContentEnd);
                TextRange klientText = new TextRange(KLIENTCOMMENT.Document.ContentStart, KLIENTCOMMENT.Document.ContentEnd);

                bool diff = fileText.Text.Replace("\r", "").Replace("\n", "") != klientText.Text.Replace("\r", "").Replace("\n", "");
                if (diff)
                {
                    MemoryStream ms = new MemoryStream();
                    System.Windows.Markup.XamlWriter.Save(KLIENTCOMMENT.Document, ms);
                    ms.Seek(0, SeekOrigin.Begin);
                    FILECOMMENT.Document = System.Windows.Markup.XamlReader.Load(ms) as FlowDocument;
                }
            }
            else
            {
                // From the file side the document is copied without a compare.
                MemoryStream ms = new MemoryStream();
                System.Windows.Markup.XamlWriter.Save(FILECOMMENT.Document, ms);
                ms.Seek(0, SeekOrigin.Begin);
                KLIENTCOMMENT.Document = System.Windows.Markup.XamlReader.Load(ms) as FlowDocument;
            }
            this.FILECOMMENT.BorderBrush = new SolidColorBrush(Colors.Green);
            this.KLIENTCOMMENT.BorderBrush = new SolidColorBrush(Colors.Green);
            // Clearing the flag also disables the merge button, since the comments are now
            // considered equal.
            commentDiff = false;
            e.Handled = true;
            this.btnFileComments.IsEnabled = false;
            this.btnKlientComments.IsEnabled = false;
            this.btnConcatenateComment.IsEnabled = false;
        }

        /// <summary>
        /// Copies the displayed label. SetBasUppgifter turns it back into the status fields through
        /// GetStatus, so the label must stay one that GetStatus recognises.
        /// </summary>
        private void Status_Clicked(object sender, RoutedEventArgs e)
        {
            Button btn = (sender as Button);

            if (btn.Name.Contains("File"))
            {
                if (this.FILESTATUS.Text != this.KLIENTSTATUS.Text)
                {
                    this.FILESTATUS.Text = this.KLIENTSTATUS.Text;
                }
            }
            else
            {
                // Unlike most rows, the register-side copy here is also guarded by an equality
                // check.
                if (this.KLIENTSTATUS.Text != this.FILESTATUS.Text)
                {
                    this.KLIENTSTATUS.Text = this.FILESTATUS.Text;
                }
            }
            this.FILESTATUS.BorderBrush = new SolidColorBrush(Colors.Green);
            this.KLIENTSTATUS.BorderBrush = new SolidColorBrush(Colors.Green);
            statusDiff = false;
            e.Handled = true;
            btnFileStatus.IsEnabled = false;
            btnKlientStatus.IsEnabled = false;
        }

        /// <summary>
        /// Same pattern for the start date. GetStillDifference does not read its flag.
        /// </summary>
        private void DatumPoborjad_Clicked(object sender, RoutedEventArgs e)
        {
            Button btn = (sender as Button);

            if (btn.Name.Contains("File"))
            {
                if (this.FILEDATUMPABORJAD.Text != this.KLIENTDATUMPABORJAD.Text)
                {
                    this.FILEDATUMPABORJAD.Text = this.KLIENTDATUMPABORJAD.Text;
                }
            }
            else
            {
                this.KLIENTDATUMPABORJAD.Text = this.FILEDATUMPABORJAD.Text;
            }
            this.FILEDATUMPABORJAD.BorderBrush = new SolidColorBrush(Colors.Green);
            this.KLIENTDATUMPABORJAD.BorderBrush = new SolidColorBrush(Colors.Green);
            datumPoborjadDiff = false;
            e.Handled = true;
            this.btnFileDatumPaborjad.IsEnabled = false;
            this.btnKlientDatumPaborjad.IsEnabled = false;
        }

        /// <summary>
        /// Same pattern for the finished date. The copied text keeps the hyphens shown in the box.
        /// </summary>
        private void DatumKlar_Clicked(object sender, RoutedEventArgs e)
        {
            Button btn = (sender as Button);

            if (btn.Name.Contains("File"))
            {
                if (this.FILEDATUMKLAR.Text != this.KLIENTDATUMKLAR.Text)
                {
                    this.FILEDATUMKLAR.Text = this.KLIENTDATUMKLAR.Text;
                }
            }
            else
            {
                this.KLIENTDATUMKLAR.Text = this.FILEDATUMKLAR.Text;
            }
            this.FILEDATUMKLAR.BorderBrush = new SolidColorBrush(Colors.Green);
            this.KLIENTDATUMKLAR.BorderBrush = new SolidColorBrush(Colors.Green);
            datumKlarDiff = false;
            e.Handled = true;
            this.btnFileDatumKlar.IsEnabled = false;
            this.btnKlientDatumKlar.IsEnabled = false;
        }

        /// <summary>
        /// Same pattern for the DatumLamnadTillSKM row, whose buttons carry the SKV names.
        /// </summary>
        private void DatumSKM_Clicked(object sender, RoutedEventArgs e)
        {
            Button btn = (sender as Button);

            if (btn.Name.Contains("File"))
            {
                if (this.FILEDATUMSKM.Text != this.KLIENTDATUMSKM.Text)
                {
                    this.FILEDATUMSKM.Text = this.KLIENTDATUMSKM.Text;
                }
            }
            else
            {
                this.KLIENTDATUMSKM.Text = this.FILEDATUMSKM.Text;
            }
            this.FILEDATUMSKM.BorderBrush = new SolidColorBrush(Colors.Green);
            this.KLIENTDATUMSKM.BorderBrush = new SolidColorBrush(Colors.Green);
            datumSKMDiff = false;
            e.Handled = true;
            this.btnFileDatumSKV.IsEnabled = false;
            this.btnKlientDatumSKV.IsEnabled = false;
        }

        /// <summary>
        /// Same pattern for the date at the client.
        /// </summary>
        private void DatumHosklient_Clicked(object sender, RoutedEventArgs e)
        {
            Button btn = (sender as Button);

            if (btn.Name.Contains("File"))
            {
                if (this.FILEDATUMHOSKLIENT.Text != this.KLIENTDATUMHOSKLIENT.Text)
                {
                    this.FILEDATUMHOSKLIENT.Text = this.KLIENTDATUMHOSKLIENT.Text;
                }
            }
            else
            {
                this.KLIENTDATUMHOSKLIENT.Text = this.FILEDATUMHOSKLIENT.Text;
            }
            this.FILEDATUMHOSKLIENT.BorderBrush = new SolidColorBrush(Colors.Green);
            this.KLIENTDATUMHOSKLIENT.BorderBrush = new SolidColorBrush(Colors.Green);
            datumHosKlientDiff = false;
            e.Handled = true;
            this.btnFileDatumHosKlient.IsEnabled = false;
            this.btnKlientDatumHosKlient.IsEnabled = false;
        }

        /// <summary>
        /// Same pattern for the signed date.
        /// </summary>
        private void DatumUnderskriven_Clicked(object sender, RoutedEventArgs e)
        {
            Button btn = (sender as Button);

            if (btn.Name.Contains("File"))
            {
                if (this.FILEDATUMUNDERSKRIVEN.Text != this.KLIENTDATUMUNDERSKRIVEN.Text)
                {
                    this.FILEDATUMUNDERSKRIVEN.Text = this.KLIENTDATUMUNDERSKRIVEN.Text;
                }
            }
            else
            {
                this.KLIENTDATUMUNDERSKRIVEN.Text = this.FILEDATUMUNDERSKRIVEN.Text;
            }
            this.FILEDATUMUNDERSKRIVEN.BorderBrush = new SolidColorBrush(Colors.Green);
            this.KLIENTDATUMUNDERSKRIVEN.BorderBrush = new SolidColorBrush(Colors.Green);
            datumUnderskrivenDiff = false;
            e.Handled = true;
            this.btnFileDatumUnderskriven.IsEnabled = false;
            this.btnKlientDatumUnderskriven.IsEnabled = false;
        }

        /// <summary>
        /// The label copied here is turned back into the deferral fields through the string
        /// overload of GetAnstand on save.
        /// </summary>
        private void Anstand_Clicked(object sender, RoutedEventArgs e)
        {
            Button btn = (sender as Button);

            // Both directions are guarded by an equality check, as in the status row.
            if (btn.Name.Contains("File"))
            {
                if (this.FILEANSTANDSTATUS.Text != this.KLIENTANSTANDSTATUS.Text)
                {
                    this.FILEANSTANDSTATUS.Text = this.KLIENTANSTANDSTATUS.Text;
                }
            }
            else
            {
                if (this.KLIENTANSTANDSTATUS.Text != this.FILEANSTANDSTATUS.Text)
                {
                    this.KLIENTANSTANDSTATUS.Text = this.FILEANSTANDSTATUS.Text;
                }
            }
            this.FILEANSTANDSTATUS.BorderBrush = new SolidColorBrush(Colors.Green);
            this.KLIENTANSTANDSTATUS.BorderBrush = new SolidColorBrush(Colors.Green);
            statusAnstandDiff = false;
            e.Handled = true;
            this.btnFileAnstand.IsEnabled = false;
            this.btnKlientAnstand.IsEnabled = false;
        }

        /// <summary>
        /// Same pattern for the deferral date by plan.
        /// </summary>
        private void DatumEnligtplan_Clicked(object sender, RoutedEventArgs e)
        {
            Button btn = (sender as Button);

            if (btn.Name.Contains("File"))
            {
                if (this.FILEDATUMENLIGTPLAN.Text != this.KLIENTDATUMENLIGTPLAN.Text)
                {
                    this.FILEDATUMENLIGTPLAN.Text = this.KLIENTDATUMENLIGTPLAN.Text;
                }
            }
            else
            {
                this.KLIENTDATUMENLIGTPLAN.Text = this.FILEDATUMENLIGTPLAN.Text;
            }
            this.FILEDATUMENLIGTPLAN.BorderBrush = new SolidColorBrush(Colors.Green);
            this.KLIENTDATUMENLIGTPLAN.BorderBrush = new SolidColorBrush(Colors.Green);
            datumAnstandEnligtplanDiff = false;
            e.Handled = true;
            this.btnFileDatumEnligtPlan.IsEnabled = false;
            this.btnKlientDatumEnligtPlan.IsEnabled = false;
        }

        /// <summary>
        /// Same pattern for the individual deferral date.
        /// </summary>
        private void DatumIndividuellt_Clicked(object sender, RoutedEventArgs e)
        {
            Button btn = (sender as Button);

            if (btn.Name.Contains("File"))
            {
                if (this.FILEDATUMINDIVIDUELLT.Text != this.KLIENTDATUMINDIVIDUELLT.Text)
                {
                    this.FILEDATUMINDIVIDUELLT.Text = this.KLIENTDATUMINDIVIDUELLT.Text;
                }
            }
            else
            {
                this.KLIENTDATUMINDIVIDUELLT.Text = this.FILEDATUMINDIVIDUELLT.Text;
            }
            this.FILEDATUMINDIVIDUELLT.BorderBrush = new SolidColorBrush(Colors.Green);
            this.KLIENTDATUMINDIVIDUELLT.BorderBrush = new SolidColorBrush(Colors.Green);
            datumAnstandIndividuelltDiff = false;
            e.Handled = true;
            this.btnFileDatumIndividuellt.IsEnabled = false;
            this.btnKlientDatumIndividuellt.IsEnabled = false;
        }

        /// <summary>
        /// The text copied here must be exactly "Ja" for SetBasUppgifter to store 1.
        /// </summary>
        private void LamnasSRU_Clicked(object sender, RoutedEventArgs e)
        {
            Button btn = (sender as Button);

            if (btn.Name.Contains("File"))
            {
                // Both directions are guarded by an equality check, so equal Ja or Nej texts are
                // left untouched.
                if (this.FILELAMNASSRU.Text != this.KLIENTLAMNASSRU.Text)
                {
                    this.FILELAMNASSRU.Text = this.KLIENTLAMNASSRU.Text;
                }
            }
            else
            {
                if (this.KLIENTLAMNASSRU.Text != this.FILELAMNASSRU.Text)
                {
                    this.KLIENTLAMNASSRU.Text = this.FILELAMNASSRU.Text;
                }
            }
            this.FILELAMNASSRU.BorderBrush = new SolidColorBrush(Colors.Green);
            this.KLIENTLAMNASSRU.BorderBrush = new SolidColorBrush(Colors.Green);
            sruDiff = false;
            e.Handled = true;
            this.btnFileLamnasSru.IsEnabled = false;
            this.btnKlientLamnasSru.IsEnabled = false;
        }

        /// <summary>
        /// Same pattern for the SRU submission date. SetBasUppgifter writes it with its hyphens.
        /// </summary>
        private void SRULamnad_Clicked(object sender, RoutedEventArgs e)
        {
            Button btn = (sender as Button);

            if (btn.Name.Contains("File"))
            {
                if (this.FILEDATUMSRULAMNAD.Text != this.KLIENTDATUMSRULAMNAD.Text)
                {
                    this.FILEDATUMSRULAMNAD.Text = this.KLIENTDATUMSRULAMNAD.Text;
                }
            }
            else
            {
                this.KLIENTDATUMSRULAMNAD.Text = this.FILEDATUMSRULAMNAD.Text;
            }
            this.FILEDATUMSRULAMNAD.BorderBrush = new SolidColorBrush(Colors.Green);
            this.KLIENTDATUMSRULAMNAD.BorderBrush = new SolidColorBrush(Colors.Green);
            datumsruDiff = false;
            e.Handled = true;
            this.btnFileDatumSruLamnad.IsEnabled = false;
            this.btnKlientDatumSruLamnad.IsEnabled = false;
        }

        /// <summary>
        /// Same pattern for the signatory row, read from the ExtraText2 column of the register.
        /// </summary>
        private void Signatory_Clicked(object sender, RoutedEventArgs e)
        {
            Button btn = (sender as Button);

            if (btn.Name.Contains("File"))
            {
                if (this.FILEBEHORIGFIRMATECKNARE.Text != this.KLIENTBEHORIGFIRMATECKNARE.Text)
                {
                    this.FILEBEHORIGFIRMATECKNARE.Text = this.KLIENTBEHORIGFIRMATECKNARE.Text;
                }
            }
            else
            {
                this.KLIENTBEHORIGFIRMATECKNARE.Text = this.FILEBEHORIGFIRMATECKNARE.Text;
            }
            this.FILEBEHORIGFIRMATECKNARE.BorderBrush = new SolidColorBrush(Colors.Green);
            this.KLIENTBEHORIGFIRMATECKNARE.BorderBrush = new SolidColorBrush(Colors.Green);
            signatoryDiff = false;
            e.Handled = true;
            this.btnFileSignatory.IsEnabled = false;
            this.btnKlientSignatory.IsEnabled = false;
        }
        #endregion
    }
}
