/*
 * Shows and edits a client's basic data (identity number, address, fiscal year, municipality tax
 * rates, caseworker, deferral and status radio groups, progress dates) in numbered form fields. On
 * opening, PreProcessForm looks up the controls, copies the shared WinSkattMain.Instance.BasInfo
 * and AppData objects into the fields and, when a database connection exists, locks the client row
 * and compares it with the local data. ProcessControl and ProcessButtonClicked react to each edit
 * or click, re-derive the tax totals through SetTaxValues and refresh the difference state through
 * GetDifference. On save, SetBasuppgifter copies the fields back into the shared objects, writes
 * the database rows when the client is noted in the WK client, and releases the lock. The static
 * dbConnected flag and WinSkattMain.Instance.ClientLockedExternally decide whether any database
 * call or unlock happens.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Data;
using SkatteberakningDialogs;
using GeneralFormsInit;
using SkatteberakningMain;
using WinSkattInfo;
using WinSkattDialogs;
using WinSkattMainClass;
using CommonWinSkattFunctions;
using WinSkattWarningManager;
using CoreCommonTypes;
using CoreConversionManager;
using CoreEventManager;
using CoreFileSerializer;
using CoreFormModel;
using CoreImportExport;
using CoreInfo;
using CoreMain;
using CoreMainForm;
using CoreDataBase;
using CoreSharedResources;
using CoreSharedResources.Dialogs;
using CoreUtilities;


namespace Forms
{
    /// <summary>
    /// Basic-data worksheet driven through the overridden PreProcessForm, ProcessControl,
    /// ProcessButtonClicked and GetBasuppgifter entry points of WinSkattGeneralFormWorksheet. Field
    /// numbers such as 3000004 are passed to GetXField/SetField/EnableControl. Field 3000004 holds
    /// the organisation or personal number, and every database call in this class uses it as the
    /// client key.
    /// </summary>
    public class P_FTGSBASUPPG_1 : WinSkattGeneralFormWorksheet
    {
        private const int Offset = 35;
        public static bool Cancel = false;

        // insert your variables here
        private double KommmunSkatt = 0.0;
        /// <summary>
        /// Kyrkoavgift, BegravningsSkatt and KommmunSkatt hold the rates currently in use, filled
        /// from the KommunSkatt lookup or from AppData. SetTaxValues starts from them, and
        /// SetFTGInfoToDataBase writes them to the KommunSkatt, ForsamlSkatt and BegravSkatt
        /// columns. Kyrkoavgift is stored in and loaded from the ForsamlSkatt / ForsamlingsSkatt
        /// values, not from a column named after it.
        /// </summary>
        private double Kyrkoavgift = 0.0;
        private double BegravningsSkatt = 0.0;
        /// <summary>
        /// Static, so the value outlives one dialog instance, which is why PreProcessForm resets it
        /// before testing the connection. True means a connection was found and, in the noted-in-WK
        /// path, the client lock was taken. Every database read, write and unlock in this class is
        /// skipped while it is false, including the unlock in Save and in the cancel button.
        /// </summary>
        private static bool dbConnected = false;
        /// <summary>
        /// The control references below stay null until SetupControls looks them up by name. The
        /// IsFarProcess path of PreProcessForm returns before SetupControls runs, which is why
        /// GetBasuppgifter and SetTaxValues test KOMMUNALSKATT for null before touching text boxes.
        /// </summary>
        private ComboBox CBOXHANDINITIALER;
        private MainForm mainForm = new MainForm();
        private Button BTNNYHAND;
        private Button BTNIMPORT;
        private Button BTNDUBBLATAXAR;
        private Canvas MainCanvas;
        private Canvas BasCanvas;
        private Canvas FysikerCanvas;
        private Rectangle Rect;
        /// <summary>
        /// Caseworker initials are entered either in this free-text box or in CBOXHANDINITIALER.
        /// The combo box is shown while field 3000904 is checked and a connection exists; otherwise
        /// the text box is visible. Both PreProcessForm and the 3000904 case of ProcessControl swap
        /// their visibility together with the two database buttons.
        /// </summary>
        private TextBox TXTHANDINITIALER;
        private TextBox ORGNUMMER;
        private TextBox SATE;
        private TextBox RAKEN;
        private TextBox HUVUDBLANKETT;
        private TextBox KOMMUN;
        private TextBox TOTAL_SKATT;
        private TextBox KOMMUNALSKATT;
        private TextBox KYRKOAVGIFT;
        private TextBox BEGRAVNINGSAVGIFT;
        private TextBox TELBOST;
        private TextBox TELARB;
        /// <summary>
        /// Rich-text comment box bound to field 3000500. Its content is capped at 252 characters by
        /// RichTextBoxSetMaxLength, and the loading code truncates stored comments to about the
        /// same length.
        /// </summary>
        private RichTextBox KOMMENTAR;
        private StackPanel STACKPANELSATE;
        private TextBlock labelSate;
        private TextBlock labelCivil;

        /// <summary>
        /// Phone and e-mail of the caseworker, set only when NyhandlaggareDlg was shown in this
        /// dialog session. SetFTGInfoToDataBase writes them into columns 2 and 3 of the caseworker
        /// row; if the dialog was never shown, the empty strings are what gets written.
        /// </summary>
        private string handlaggareTel = "";
        private string handlaggareMail = "";

        #region Constructor

        //-----------------------------------------------------------------------
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pageNo"></param>
        /// <param name="multNo"></param>
        //-----------------------------------------------------------------------
        public P_FTGSBASUPPG_1
        (
            long pageNo,
            long multNo
        )
            : base
            (
            pageNo,
            multNo
            )
        {
            // Do not insert code here
        }

        #endregion

        #region PreProcessForm

        //-----------------------------------------------------------------------
        /// <summary>
        /// PreProcessijg the form
        /// </summary>
        //-----------------------------------------------------------------------
        public override int PreProcessForm()
        {
            // The base preprocessing runs first, before any field of this form is set.
            base.PreProcessForm();

            // When IsFarProcess is set, no controls are looked up and no lock is taken. The method
            // only loads the fields and, when connected and noted in WK, recomputes the global
            // difference flag without showing the difference dialog, then returns.
            if (IsFarProcess)
            {
                // Load basuppgifter
                GetBasuppgifter();

                // Both a connection and the NotWK flag are needed; without either,
                // DifferenceBasuppgifter keeps its previous value.
                if (DataBase.GetGenericConnection(DataBase.GetDataBaseType()) != null 
                    && WinSkattMain.Instance.AppData.NotWK)
                {
                    // The database basic-data row and the application row for the same client key
                    // are what BasUppgDifference compares against the local values.
                    DataRow WKBasInfo = DataBase.GetBasInfo(GetXField(3000004));
                    DataRow WSAppData = DataBase.GetAppData(GetXField(3000004), "winskatt");

                    // Show differences between WK and local basuppgifter
                    WinSkattMain.Instance.DifferenceBasuppgifter = BasUppgDifference.Open(WKBasInfo, WSAppData, false, false);
                }

                // Returning 0 here skips every later step, including SetupControls, the lock and
                // Initialize.
                return 0;
            }

            // 485 matches the height ShowFysiker(true) uses. Initialize later calls FilterByOrgNr,
            // which can change the size to the 650 by 520 company layout. SetupControls must run
            // before GetBasuppgifter so that the tax text boxes exist when GetBasuppgifter fills
            // them.
            WinSkattMain.Instance.DialogWindow.Height = 485;

            // Initialize controls
            SetupControls();

            // Get basinformation
            GetBasuppgifter();

            // Esablish conntecion with database. Refuse editing if fail
            dbConnected = false;
            // dbConnected was reset just above because the static field can still hold the
            // previous dialog's value. A non-null generic connection is the only test for being
            // connected.
            if (DataBase.GetGenericConnection(DataBase.GetDataBaseType()) != null)
            {
                dbConnected = true;
                // With a connection, the noted-in-WK checkbox is made editable. The external lock
                // state is read now so that the cancel and save paths know whether this dialog may
                // unlock the client.
                this.EnableControl(3000904, true);
                WinSkattMain.Instance.ClientLockedExternally = DataBase.IsClientLocked(GetXField(3000004), false);
            }
            else
            {
                // Without a connection, the new-caseworker and import buttons are disabled and
                // checkbox 3000904 is greyed out and unchecked, since nothing can be noted in the
                // WK client.
                EnableControl(3000900, false);
                EnableControl(3000901, false);
                EnableControl(3000904, false); // noteras i wkklient
                SetCheckBoxStatus(3000904, false);
            }

            // IsOrgNoValid gates both GetFTGInfoFromDataBase and SetFTGInfoToDataBase, and it
            // decides the early branch of the 3000004 case in ProcessControl.
            if (ValidatePersonNumber(GetXField(3000004)))
            {
                ApplicationRoot.BasInfo.IsOrgNoValid = true;
            }
            else
            {
                ApplicationRoot.BasInfo.IsOrgNoValid = false;
            }

            // Set behaviours
            if (dbConnected)
            {
                // NotWK is the shared flag for "noted in the WK client". Only in that case does
                // the dialog take the database lock and use database-backed caseworker lookup.
                if (WinSkattMain.Instance.AppData.NotWK)
                {
                    SetField(3000904, 1); // noteras i wkklient

                    // dbConnected has not changed since the enclosing test, so this block runs
                    // every time: the database buttons and the caseworker combo box are shown and
                    // the combo box is filled.
                    if (dbConnected)
                    {
                        BTNNYHAND.Visibility = System.Windows.Visibility.Visible;
                        BTNIMPORT.Visibility = System.Windows.Visibility.Visible;
                        CBOXHANDINITIALER.Visibility = System.Windows.Visibility.Visible;
                        TXTHANDINITIALER.Visibility = System.Windows.Visibility.Hidden;

                        // The stored initials go through GetHandlaggareFromDb. Empty initials let
                        // the combo box choose its own selection; unknown initials open the
                        // new-caseworker dialog.
                        GetHandlaggareFromDb(WinSkattMain.Instance.AppData.Handlaggare);
                    }

                    // The second argument is passed as false here; the 3000904 case of
                    // ProcessControl passes true for the same check.
                    if (DataBase.IsClientLocked(GetXField(3000004), false))
                    {
                        // The locked message and the field disabling happen only while the
                        // new-caseworker button is enabled, as read from the control itself at
                        // this moment.
                        if (this.BTNNYHAND.IsEnabled)
                        {
                            DisableAllFields(true);
                            WinSkattMain.Instance.ClientLockedExternally = true;

                            // An empty user name falls back to a message without a name, so the
                            // text never ends with "låst av  för".
                            string lockedByUser = DataBase.GetLockedByUserName(GetXField(3000004));

                            string message = "Klienten är låst av " + lockedByUser + " för redigering. Försök igen senare.";
                            if (lockedByUser == "")
                            {
                                message = "Klienten är låst för redigering. Försök igen senare.";
                            }

                            QuickMessage.Show(message);
                        }
                    }
                    else
                    {
                        // DisableAllFields(false) enables the name field 3000003 among the others,
                        // so it is disabled again right after. With a database, the name comes
                        // from the caseworker row rather than from typing.
                        DisableAllFields(false);
                        this.EnableControl(3000003, false);

                        WinSkattMain.Instance.ClientLockedExternally = false;

                        // The status radio group is set from AppData before the lock attempt, so
                        // it shows even when the lock fails.
                        SetStatus(WinSkattMain.Instance.AppData.Status);

                        // Try to lock database and refuse editing if lock fails
                        if (DataBase.LockClient(GetXField(3000004)))
                        {
                            // Only a successful lock leads to the comparison with the database
                            // row, which may show the red import button.
                            GetDifference();
                        }
                        else
                        {
                            // A failed lock is handled as if there were no connection: dbConnected
                            // turns false, so later GetDifference, save and cancel skip all
                            // database work and never unlock a lock this dialog does not own. The
                            // caseworker controls revert to the text-box variant and checkbox
                            // 3000904 is unchecked.
                            dbConnected = false;

                            BTNNYHAND.Visibility = System.Windows.Visibility.Hidden;
                            BTNIMPORT.Visibility = System.Windows.Visibility.Hidden;
                            CBOXHANDINITIALER.Visibility = System.Windows.Visibility.Hidden;
                            TXTHANDINITIALER.Visibility = System.Windows.Visibility.Visible;

                            this.EnableControl(3000003, true);
                            this.EnableControl(3000900, false); // nyhandläggare
                            this.EnableControl(3000901, false);
                            this.EnableControl(3000904, false); // noteras i wkklient
                            SetCheckBoxStatus(3000904, false);
                        }

                        // Pushes the field values set above to the controls; the method calls
                        // UpdateCtrls once more at its end.
                        UpdateCtrls();
                    }
                }
                else
                {
                    // Connected but not noted in WK: the checkbox is cleared. NotWK is already
                    // false on this branch; it is assigned again.
                    SetField(3000904, 0); // noteras i wkklient
                    WinSkattMain.Instance.AppData.NotWK = false;
                }
            }
            else
            {
                // Without a connection, the disabled checkbox still mirrors the stored NotWK flag.
                if (WinSkattMain.Instance.AppData.NotWK)
                {
                    SetField(3000904, 1); // noteras i wkklient
                }
                else
                {
                    SetField(3000904, 0); // noteras i wkklient
                }

                // The comment is written as plain text capped at 252 characters. For example, a
                // 300-character comment keeps its first 252. This replaces the value
                // GetBasuppgifter set, which had gone through GetFormattedRichTextBoxFromKlient.
                string Comments = WinSkattMain.Instance.BasInfo.Comments;
                if (Comments.Length > 252)
                {
                    Comments = Comments.Substring(0, 252);
                }
                SetField(3000500, Comments);
            }

            // Initialize fills the main-form field 3000013 and runs FilterByOrgNr, which sizes the
            // dialog for the person or company layout.
            this.Initialize("");

            // A focus request left in FocusField is used once and then cleared, so the next
            // opening falls back to the organisation-number box.
            SetFocus(WinSkattMain.Instance.FocusField);
            WinSkattMain.Instance.FocusField = "";

            // The field for the date a deferral was applied for is kept read-only.
            // DisableAllFields also disables it on every call.
            EnableControl(3000026, false); // datum sökt

            UpdateCtrls();

            return 0;
        }

        #endregion

        #region PostProcessForm

        //-----------------------------------------------------------------------
        /// <summary>
        /// Post-processijg the form
        /// </summary>
        //-----------------------------------------------------------------------
        public override int PostProcessForm()
        {
            // Nothing is done beyond the base postprocessing; the data is written back by
            // SetBasuppgifter from the save button instead.
            base.PostProcessForm();

            return 0;
        }

        #endregion

        #region ProcessControl

        //-----------------------------------------------------------------------
        /// <summary>
        /// Function handling checking or changing of controls in the form  
        ///         3000002..Handläggare initialer
        ///         3000004..Orgnummer/Personnummer
        ///         3000008..Postnr
        ///         3000017,18,19 OK
        ///         3000020,21,22 OK
        ///         
        ///         OK
        /// </summary>
        /// <param name="controlNo"></param>
        /// <returns></returns>
        /// <history>
        /// Date          Signature  Description
        /// 2013-01-07    --         Created
        /// </history>
        //-----------------------------------------------------------------------
        public override int ProcessControl
        (
            long controlNo
        )
        {
            // The base handling runs first, so this switch sees the control's updated value.
            base.ProcessControl(controlNo);

            // Each case reacts to one field. After the switch, GetDifference runs for every
            // control number, including ones not listed.
            switch (controlNo)
            {
                #region Orgnr
                // IsOrgNoValid is read as last set; within this class that is only in
                // PreProcessForm, so it reflects the number present when the dialog opened.
                case 3000004:

                    // Regna ut om det inte ska taxeras i INK1
                    if (!ApplicationRoot.BasInfo.IsOrgNoValid)
                    {
                        // With an invalid number, the layout is still filtered and focus returns
                        // to the number box, and the file-name check below is skipped.
                        FilterByOrgNr();
                        ORGNUMMER.Focus();
                        break;
                    }

                    FilterByOrgNr();

                    // The check runs only when a file is open and its name does not contain the
                    // new number. The file-naming setting is then read from the registry, and only
                    // the values 1, 2, 4 and 5 produce the warning that the file name still
                    // carries the old number.
                    if (WinSkattMain.Instance.FileName != "" &&
                        !WinSkattMain.Instance.FileName.Contains(GetXField(3000004)))
                    {
                        ModifyRegistry filTypeReader = WinSkattMain.Instance.GetRegistry("Software\\BL\\BL Skatt\\BL Skatt tax 2013\\installningar");
                        filTypeReader.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\filNamn\\filNamnTyp";
                        if (filTypeReader.Read("filNamnTyp") == "1" || filTypeReader.Read("filNamnTyp") == "2" ||
                            filTypeReader.Read("filNamnTyp") == "4" || filTypeReader.Read("filNamnTyp") == "5")
                        {
                            QuickMessage.Show("Obs! Filnamnet har det gamla organisationsnumret trots ändringen.", "Ändrat organisationsnummer");
                        }
                    }

                    break;
                #endregion

                #region Postnr
                // The post-office lookup reads a spreadsheet under the application folder's
                // Resources\Other path.
                case 3000008:

                    string filePath = WinSkattMain.Instance.ApplicationPath;
                    filePath += "\\Resources\\Other\\postnr.xls";

                    // Spaces are removed before the lookup, so a code typed as "123 45" and one
                    // typed as "12345" find the same town.
                    if (GetXField(3000008) != "")
                    {
                        SetField(3000009, Date.GetPostAdress(GetXField(3000008).Replace(" ", ""), filePath));
                    }

                    // A five-character code gets a space after the third character, so "12345"
                    // becomes "123 45". A value that already has the space is six characters long
                    // and is left unchanged.
                    if (GetXField(3000008).Length == 5)
                    {
                        SetField(3000008, GetXField(3000008).Insert(3, " "));
                    }
                    break;
                #endregion

                #region Rakenskapsår
                // CheckRYear runs first. The rest needs the "YYYYMMDD-YYYYMMDD" form of exactly 17
                // characters: from is characters 0 to 7, the dash is at 8, and to is characters 9
                // to 16.
                case 3000014:

                    CheckRYear(controlNo);
                    if (RAKEN.Text.Length != 17)
                    {
                        break;
                    }
                    string from = "";
                    string to = "";
                    from = (RAKEN.Text.Substring(0, 8));
                    to = (RAKEN.Text.Substring(9, 8));

                    // The double-taxation button is collapsed only for a plain calendar year,
                    // meaning a start of 0101, an end of 1231 and both halves containing 2012. Any
                    // other period shows it.
                    if (from.Substring(4, 4) == "0101" && to.Substring(4, 4) == "1231" && from.Contains("2012")
                        && to.Contains("2012"))
                    {
                        BTNDUBBLATAXAR.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    else
                    {
                        BTNDUBBLATAXAR.Visibility = System.Windows.Visibility.Visible;
                    }

                    long year = 0;
                    // The end year is taken from the first four characters of the end date. Any
                    // value other than 2012 only triggers an information message; the field keeps
                    // its value.
                    if (long.TryParse(to.Substring(0, 4), out year))
                    {
                        if (year != 2012)
                        {
                            QuickMessage.Show("Räkenskapsåret avslutas inte under 2012. I denna version kan man endast göra deklarationer för räkenskapsår som avslutats under 2012.", QuickMessage.Image.Information);
                        }
                    }

                    // CheckPrelSkatt reads characters 13 to 16 of RAKEN.Text, which is safe here
                    // because the length was checked to be 17 above.
                    CheckPrelSkatt();
                    break;
                #endregion

                #region Kommun, Lkf, Forsaml
                case 3000017:
                case 3000018:
                case 3000019:

                    // Each field searches the municipality table by its own value, and the boolean
                    // flags pick which column the value is matched against: the LKF code, the
                    // parish or the municipality. The lookup's result then overwrites all three
                    // fields.
                    if (controlNo == 3000017)
                    {
                        KommunSkatt.SearchDataTable("", "", GetXField(controlNo), true, false, false, false);
                    }
                    else if (controlNo == 3000018)
                    {
                        KommunSkatt.SearchDataTable("", GetXField(controlNo), "", false, false, true, false);
                    }
                    else
                    {
                        KommunSkatt.SearchDataTable(GetXField(controlNo), "", "", false, true, false, false);
                    }

                    // Update skattefält
                    SetField(3000019, KommunSkatt.Kommun);
                    // Rates are converted by replacing '.' with ',', fixing three decimals, then
                    // parsing. For example, "32.12" becomes "32,12", then "32,120", then 32.12.
                    KommmunSkatt = FormatString.StringToDouble(FormatString.SetNoOfDecimals(KommunSkatt.Skattesats.Replace('.', ','), 3));
                    Kyrkoavgift = FormatString.StringToDouble(FormatString.SetNoOfDecimals(KommunSkatt.KyrkoAvgift.Replace('.', ','), 3));
                    BegravningsSkatt = FormatString.StringToDouble(FormatString.SetNoOfDecimals(KommunSkatt.Begravningsavgift.Replace('.', ','), 3));

                    // Update globals
                    SetField(3000017, KommunSkatt.LKFkod);
                    // Writing back the parish and municipality from the same lookup keeps the
                    // three location fields consistent with each other.
                    SetField(3000018, KommunSkatt.Forsamling);
                    SetField(3000019, KommunSkatt.Kommun);

                    // Update tax textboxes
                    SetTaxValues();

                    break;
                #endregion

                #region Skattesatser
                case 3000020:
                case 3000021:
                case 3000022:

                    SetTaxValues();
                    break;
                #endregion

                #region Årtal civilstånd datum
                case 3000664:

                    // The year field drives DodsArBeforeCurrentBeskattningsar. An empty value just
                    // recomputes the taxes. A value that is not an integer from 1900 to 2099 shows
                    // a message and clears the field before the recompute, so "1899" or "abcd" end
                    // up as empty.
                    string DateCivil = GetXField(controlNo);
                    int civilYear;
                    if (DateCivil == "")
                    {
                        SetTaxValues();
                        break;
                    }
                    else if (!int.TryParse(DateCivil, out civilYear) || civilYear < 1900 ||
                        civilYear > 2099)
                    {
                        QuickMessage.Show("Felaktigt årtal angivet. Godkända år är 1900-2099");
                        SetField(controlNo, null);
                    }

                    // Update tax textboxes
                    SetTaxValues();

                    break;
                #endregion

                #region Bilaga status
                // The three deferral radios are kept mutually exclusive through SetAnstand.
                // Choosing "none" also recomputes the tax values.
                case 3000800:

                    SetTaxValues();
                    SetAnstand(WinSkattAppData.AnstandStatus.INGET);
                    break;

                case 3000801:
                    SetAnstand(WinSkattAppData.AnstandStatus.ENLIGTPLAN);
                    break;

                case 3000802:
                    SetAnstand(WinSkattAppData.AnstandStatus.INDIVIDUELLT);
                    break;

                // The six status radios map to the codes "32", "0", "1", "2", "4" and "8".
                // SetStatus clears the other five, and GetStatus reads them back in the same
                // order.
                case 3000803:
                    SetStatus("32");
                    break;

                case 3000804:
                    SetStatus("0");
                    break;

                case 3000805:
                    SetStatus("1");
                    break;

                case 3000806:
                    SetStatus("2");
                    break;

                case 3000807:
                    SetStatus("4");
                    break;

                case 3000808:
                    SetStatus("8");
                    break;
                #endregion

                #region Handläggare
                // When the client is not noted in WK, the typed initials go straight into AppData
                // and no database lookup is made.
                case 3000002:

                    // Beware! Leaves case early
                    if (GetField(3000904) != 1)
                    {
                        WinSkattMain.Instance.AppData.Handlaggare = GetXField(3000002);

                        break;
                    }

                    // Clearing the initials also clears the stored name and the name field, so no
                    // stale name stays paired with empty initials.
                    if (GetXField(3000002) == "")
                    {
                        WinSkattMain.Instance.AppData.Handlaggare = "";
                        WinSkattMain.Instance.AppData.HandlaggareNamn = "";
                        SetField(3000003, "");
                        break;
                    }

                    // Non-empty initials are looked up in the database, and the new-caseworker
                    // dialog opens when they are not found.
                    GetHandlaggareFromDb(GetXField(3000002));
                    break;
                #endregion

                #region Noteras i wkklient
                // Checking "noted in WK client" swaps in the combo box and database buttons, sets
                // NotWK, and loads the caseworker from 3000001 or, when that is empty, from
                // AppData.
                case 3000904:

                    if (GetField(3000904) == 1)
                    {
                        BTNNYHAND.Visibility = System.Windows.Visibility.Visible;
                        BTNIMPORT.Visibility = System.Windows.Visibility.Visible;
                        CBOXHANDINITIALER.Visibility = System.Windows.Visibility.Visible;
                        TXTHANDINITIALER.Visibility = System.Windows.Visibility.Hidden;

                        WinSkattMain.Instance.AppData.NotWK = true;

                        if (GetXField(3000001) != "")
                        {
                            GetHandlaggareFromDb(GetXField(3000001));
                        }
                        else
                        {
                            GetHandlaggareFromDb(WinSkattMain.Instance.AppData.Handlaggare);
                        }

                        // If the client was flagged as locked by someone else, the lock is
                        // re-checked with the argument true and the fields are disabled when it is
                        // still locked. Otherwise the dialog tries to take the lock. Success
                        // enables the fields and compares with the database; failure disables
                        // them, sets the external flag and tells the user.
                        if (WinSkattMain.Instance.ClientLockedExternally)
                        {
                            if (DataBase.IsClientLocked(GetXField(3000004), true))
                            {
                                DisableAllFields(true);
                            }
                        }
                        else if (DataBase.LockClient(GetXField(3000004)))
                        {
                            DisableAllFields(false);
                            GetDifference();
                        }
                        else
                        {
                            DisableAllFields(true);
                            WinSkattMain.Instance.ClientLockedExternally = true;
                            QuickMessage.Show("Klienten är låst för redigering. Försök igen senare.");
                        }

                        // The name field stays read-only while noted in WK, since the name comes
                        // from the caseworker row.
                        this.EnableControl(3000003, false);
                    }
                    else
                    {
                        // Unchecking reverts to the free-text initials and an editable name. It
                        // copies the initials into 3000001 and records "0" through
                        // SetCommunicationWithKlient. The lock is not released here; Save or
                        // cancel releases it when dbConnected is true and the client is not
                        // flagged as locked externally.
                        BTNNYHAND.Visibility = System.Windows.Visibility.Hidden;
                        BTNIMPORT.Visibility = System.Windows.Visibility.Hidden;
                        CBOXHANDINITIALER.Visibility = System.Windows.Visibility.Hidden;
                        TXTHANDINITIALER.Visibility = System.Windows.Visibility.Visible;

                        this.EnableControl(3000003, true);
                        WinSkattMain.Instance.AppData.NotWK = false;
                        DisableAllFields(false);

                        SetField(3000001, GetXField(3000002));
                        WinSkattMain.Instance.SetCommunicationWithKlient(GetXField(3000004), "0");
                    }

                    break;
                #endregion

                #region RadioButtons
                // Own rates: the three rate fields become editable only while this box holds "X",
                // and SetTaxValues then reads them from the text boxes.
                case 3000905:

                    if (GetXField(3000905) == "X")
                    {
                        EnableControls(true, new long[] { 3000020, 3000021, 3000022 });
                    }
                    else
                    {
                        EnableControls(false, new long[] { 3000020, 3000021, 3000022 });
                    }

                    SetTaxValues();
                    break;

                // When church membership is ticked and own rates are not used, the three rates are
                // looked up again by the LKF code, so the church fee comes from the table before
                // SetTaxValues shows it.
                case 3000908:

                    if (GetXField(3000908) == "X" && GetXField(3000905) == "")
                    {
                        KommunSkatt.SearchDataTable("", "", GetXField(3000017), true, false, false, false);
                        KommmunSkatt = FormatString.StringToDouble(FormatString.SetNoOfDecimals(KommunSkatt.Skattesats.Replace('.', ','), 3));
                        Kyrkoavgift = FormatString.StringToDouble(FormatString.SetNoOfDecimals(KommunSkatt.KyrkoAvgift.Replace('.', ','), 3));
                        BegravningsSkatt = FormatString.StringToDouble(FormatString.SetNoOfDecimals(KommunSkatt.Begravningsavgift.Replace('.', ','), 3));
                    }

                    SetTaxValues();
                    break;
                #endregion

                // Control numbers not listed fall through to the GetDifference call after the
                // switch, which still runs.
                default:
                    break;
            }

            // Update group box and totals in every control processed
            GetDifference();

            return 0;
        }

        #endregion

        #region ProcessButtonClicked

        //-----------------------------------------------------------------------
        /// <summary>
        /// Function handling checking or changing of buttons in the form
        /// 
        /// OK:
        ///         
        ///         3000666..Dödsdatum        
        ///         3000898..Cancel
        ///         3000899..Save
        ///         3000900..Ny handläggare
        ///         3000901..Import
        /// </summary>
        /// <param name="controlNo"></param>
        /// <returns></returns>
        /// <history>
        /// Date          Signature  Description
        /// 2013-01-07    --         Created
        /// </history>
        //-----------------------------------------------------------------------
        public override int ProcessButtonClicked(long controlNo)
        {
            // The base button handling runs first; each case below then handles one button number.
            base.ProcessButtonClicked(controlNo);

            switch (controlNo)
            {
                // The current death year is saved so it can be restored after the dialog, whatever
                // the user chooses. The form-900 data is created through CreateBerakning(102) when
                // it does not exist yet.
                case 3000666: // Dödsdatum

                    double OldValue = WinSkattMain.Instance.BasInfo.DodsAr;

                    if (!WinSkattMain.Instance.AnyForm.FormExist(900, 1))
                    {// GrundData is missing, open it
                        SkatteberakningMain.Skatteberakning.CreateBerakning(102);
                    }

                    // For the year 2012, form fields are preset and DodsAr is set temporarily.
                    // Field 900000031 set to 1 here is the value GetBasuppgifter reads to treat
                    // the death year as 2012.
                    if (GetXField(3000664) == "2012")
                    {
                        WinSkattMain.Instance.AnyForm.SetField(931010121, 0, 1);
                        WinSkattMain.Instance.AnyForm.SetField(900000031, 1, 1);
                        WinSkattMain.Instance.AnyForm.SetField(900000067, 0, 1);
                        WinSkattMain.Instance.AnyForm.SetField(900000068, 0, 1);
                        WinSkattMain.Instance.BasInfo.DodsAr = FormatString.StringToDouble(GetXField(3000664));
                    }

                    Grunddata GrundForm = new Grunddata(WinSkattMain.Instance.DialogWindow);
                    GrundForm.Initialize(1);
                    GrundForm.ShowDialog();

                    // Grunddata.Cancel is static and reflects the dialog just closed. On OK the
                    // dialog's values are processed; when Radio13 is checked, the year field is
                    // set to 2012. The calculation is then recreated.
                    if (!Grunddata.Cancel)
                    { // OK
                        GrundForm.ProcessDialog(); //Update info in form

                        if (GrundForm.Radio13.IsChecked.Value)
                        { // Civil
                            SetField(3000664, 2012.0);
                            UpdateCtrls();
                        }

                        SkatteberakningMain.Skatteberakning.CreateBerakning(102);
                    }

                    // Restoring DodsAr here makes the change depend on the year field 3000664,
                    // which SetBasuppgifter copies into BasInfo on save.
                    WinSkattMain.Instance.BasInfo.DodsAr = OldValue;

                    break;

                // Cancel releases the lock only when this dialog holds it. It closes without
                // SetBasuppgifter, so edits never reach the shared BasInfo or AppData objects.
                case 3000898: // cancel

                    // Clear locks
                    if (dbConnected && !WinSkattMain.Instance.ClientLockedExternally)
                    {
                        DataBase.UnLockClient(GetXField(3000004));
                    }

                    CloseDialog(this.Canvas);
                    break;

                // SetBasuppgifter writes the shared objects and the database and unlocks. Save
                // then repeats the unlock check and closes the dialog.
                case 3000899: // update info button

                    SetBasuppgifter();
                    Save();
                    break;

                // The dialog reports through static properties; empty initials mean it was
                // cancelled and nothing changes.
                case 3000900: // ny handläggare button

                    NyhandlaggareDlg nyHandl = new NyhandlaggareDlg("", "");
                    nyHandl.ShowDialog();

                    if (NyhandlaggareDlg.Initialer == "")
                    {
                        break;
                    }

                    // The code treats a row whose first item is empty as an unknown caseworker.
                    // For a known one, "No" leaves the method before any field changes.
                    DataRow RHandlaggare = DataBase.GetHandlaggare(NyhandlaggareDlg.Initialer);
                    QuickMessage.ReturnValue ret = new QuickMessage.ReturnValue();

                    // Handlaggare exists, but do you want to update?
                    if (RHandlaggare.ItemArray[0].ToString() != "")
                    {
                        ret = QuickMessage.Show("Angivna initialer existerar redan i databasen. Vill du uppdatera uppgifterna?",
                            "Handläggare existerar", QuickMessage.Type.YesNo, QuickMessage.Image.Information);

                        if (ret == QuickMessage.ReturnValue.No)
                        {
                            return 0;
                        }
                    }

                    string dummyparam = "";
                    // The combo box is refilled with the new initials selected. Name and initials
                    // go into the fields, and phone and mail are kept for SetFTGInfoToDataBase,
                    // which writes the caseworker row on save; nothing is written to the database
                    // here.
                    WinSkattMain.Instance.SetHandlaggare(ref CBOXHANDINITIALER, ref dummyparam, NyhandlaggareDlg.Initialer);

                    SetField(3000003, NyhandlaggareDlg.Namn);
                    SetField(3000002, NyhandlaggareDlg.Initialer);

                    handlaggareTel = NyhandlaggareDlg.Telefon;
                    handlaggareMail = NyhandlaggareDlg.Epost;

                    UpdateCtrls();

                    break;

                // Unlike the call after every control, this one passes true so the difference
                // dialog is shown and can bring database values into the form.
                case 3000901: // import from wk

                    GetDifference(true);
                    UpdateCtrls();
                    break;

                case 3000902: // dubblaTaxeringar

                    DubblaTaxeringar.Open(WinSkattMain.Instance.AppData.IsDubblaTaxeringsAr);
                    break;

                // The picker opens at the current municipality, or at an empty search when none is
                // set.
                case 3000903:    // kommunskatt

                    if (GetXField(3000019).Length != 0)
                    {
                        KommunSkatt.Open(false, GetXField(3000019));
                    }
                    else
                    {
                        KommunSkatt.Open(false, "");
                    }

                    // On OK the rates and the three location fields are updated exactly as in the
                    // 3000017 to 3000019 control case, then the taxes are recomputed.
                    if (!KommunSkatt.Cancel)
                    { // Set controls to new stuff
                        SetField(3000019, KommunSkatt.Kommun);
                        KommmunSkatt = FormatString.StringToDouble(FormatString.SetNoOfDecimals(KommunSkatt.Skattesats.Replace('.', ','), 3));
                        Kyrkoavgift = FormatString.StringToDouble(FormatString.SetNoOfDecimals(KommunSkatt.KyrkoAvgift.Replace('.', ','), 3));
                        BegravningsSkatt = FormatString.StringToDouble(FormatString.SetNoOfDecimals(KommunSkatt.Begravningsavgift.Replace('.', ','), 3));

                        // Update globals
                        SetField(3000017, KommunSkatt.LKFkod);
                        SetField(3000018, KommunSkatt.Forsamling);
                        SetField(3000019, KommunSkatt.Kommun);

                        // Update tax textboxes
                        SetTaxValues();
                    }
                    break;

                default:
                    break;
            }

            return 0;
        }

        #endregion

        /// <summary>
        /// Each key event is forwarded first to the silent and then to the normal CoreBotManager
        /// instance.
        /// </summary>
        public void PreviewKeyDown(object sender, KeyEventArgs e)
        {
            CoreBotManager.CoreBotManager.SilentInstance.HandleKeyboardEvent(e);
            CoreBotManager.CoreBotManager.Instance.HandleKeyboardEvent(e);
        }

        /// <summary>
        /// Does nothing without dbConnected. Otherwise it compares the database rows with the local
        /// data, stores the result in the global DifferenceBasuppgifter flag, and shows the dialog
        /// only when showDiffDlg is true (the import button passes true).
        /// </summary>
        public void GetDifference(bool showDiffDlg = false)
        {
            if (dbConnected)
            {
                DataRow WKBasInfo = DataBase.GetBasInfo(GetXField(3000004));
                DataRow WSAppData = DataBase.GetAppData(GetXField(3000004), "winskatt");

                // Show differences between WK and local basuppgifter
                WinSkattMain.Instance.DifferenceBasuppgifter = BasUppgDifference.Open(WKBasInfo, WSAppData, showDiffDlg, false);

                // A difference shows the import button, but only while 3000904 is checked; no
                // difference collapses it.
                if (WinSkattMain.Instance.DifferenceBasuppgifter == true)
                {
                    HideSyncButton(false);
                }
                else
                {
                    HideSyncButton(true);
                }
            }
        }

        /// <summary>
        /// Hiding always collapses the button. Showing applies the red button template, and happens
        /// only when checkbox 3000904 holds 1; otherwise the button keeps its current visibility.
        /// </summary>
        private void HideSyncButton(bool hide)
        {
            if (hide)
            {
                BTNIMPORT.Visibility = Visibility.Collapsed;
            }
            else if (GetField(3000904) == 1)
            {
                BTNIMPORT.Template = (ControlTemplate)WinSkattMain.Instance.MainWindow.FindResource("NormalRedGlassBtn");
                BTNIMPORT.Visibility = Visibility.Visible;
            }
        }

        #region Initialize
        //-----------------------------------------------------------------------
        /// <summary>
        /// Initializes the fields in the form
        /// </summary>
        /// <history>
        /// Date          Signature  Description
        /// 2011-05-03    --         Created
        /// </history>
        //-----------------------------------------------------------------------
        private void SetupControls()
        {
            // Each control is found by name on the active dialog's canvas and cast with "as". A
            // missing name or a different control type yields null, and the member accesses below
            // then throw, so the layout must contain every one of these names.
            MainCanvas = WinSkattMain.Instance.ActiveFormDialog.Canvas.FindName("P_FTGSBASUPPG_1") as Canvas;
            Rect = WinSkattMain.Instance.ActiveFormDialog.Canvas.FindName("rectangle1") as Rectangle;

            BasCanvas = WinSkattMain.Instance.ActiveFormDialog.Canvas.FindName("BasCanvas") as Canvas;
            FysikerCanvas = WinSkattMain.Instance.ActiveFormDialog.Canvas.FindName("FysikerCanvas") as Canvas;

            Grid MainGrid = WinSkattMain.Instance.ActiveFormDialog.Canvas.FindName("BasGrid") as Grid;
            // The collapsible säte stack lives inside BasGrid, so it is looked up from that grid
            // rather than from the canvas.
            STACKPANELSATE = MainGrid.FindName("KollapsadStack") as StackPanel;

            TXTHANDINITIALER = WinSkattMain.Instance.ActiveFormDialog.Canvas.FindName("P_FTGSBASUPPG_1_1") as TextBox;
            // Starting state: free-text initials visible, a non-editable combo box hidden and both
            // database buttons hidden. PreProcessForm switches these when the client is noted in
            // WK.
            TXTHANDINITIALER.Visibility = Visibility.Visible;
            CBOXHANDINITIALER = WinSkattMain.Instance.ActiveFormDialog.Canvas.FindName("P_FTGSBASUPPG_1_2") as ComboBox;
            CBOXHANDINITIALER.IsEditable = false;
            CBOXHANDINITIALER.Visibility = System.Windows.Visibility.Hidden;
            ORGNUMMER = WinSkattMain.Instance.ActiveFormDialog.Canvas.FindName("P_FTGSBASUPPG_1_4") as TextBox;
            TELBOST = WinSkattMain.Instance.ActiveFormDialog.Canvas.FindName("P_FTGSBASUPPG_1_11") as TextBox;
            TELARB = WinSkattMain.Instance.ActiveFormDialog.Canvas.FindName("P_FTGSBASUPPG_1_33") as TextBox;
            HUVUDBLANKETT = WinSkattMain.Instance.ActiveFormDialog.Canvas.FindName("P_FTGSBASUPPG_1_13") as TextBox;
            // The main-form field is set by code only (Initialize and FilterByOrgNr), so the box
            // is disabled.
            HUVUDBLANKETT.IsEnabled = false;
            RAKEN = WinSkattMain.Instance.ActiveFormDialog.Canvas.FindName("P_FTGSBASUPPG_1_14") as TextBox;
            SATE = WinSkattMain.Instance.ActiveFormDialog.Canvas.FindName("P_FTGSBASUPPG_1_16") as TextBox;
            KOMMUN = WinSkattMain.Instance.ActiveFormDialog.Canvas.FindName("P_FTGSBASUPPG_1_18") as TextBox;
            KOMMUNALSKATT = WinSkattMain.Instance.ActiveFormDialog.Canvas.FindName("P_FTGSBASUPPG_1_20") as TextBox;
            KYRKOAVGIFT = WinSkattMain.Instance.ActiveFormDialog.Canvas.FindName("P_FTGSBASUPPG_1_21") as TextBox;
            BEGRAVNINGSAVGIFT = WinSkattMain.Instance.ActiveFormDialog.Canvas.FindName("P_FTGSBASUPPG_1_22") as TextBox;
            TOTAL_SKATT = WinSkattMain.Instance.ActiveFormDialog.Canvas.FindName("P_FTGSBASUPPG_1_23") as TextBox;
            KOMMENTAR = WinSkattMain.Instance.ActiveFormDialog.Canvas.FindName("P_FTGSBASUPPG_1_500") as RichTextBox;
            BTNNYHAND = WinSkattMain.Instance.ActiveFormDialog.Canvas.FindName("P_FTGSBASUPPG_1_900") as Button;
            BTNNYHAND.Visibility = System.Windows.Visibility.Hidden;
            BTNIMPORT = WinSkattMain.Instance.ActiveFormDialog.Canvas.FindName("P_FTGSBASUPPG_1_901") as Button;
            BTNIMPORT.Visibility = System.Windows.Visibility.Hidden;
            BTNDUBBLATAXAR = WinSkattMain.Instance.ActiveFormDialog.Canvas.FindName("P_FTGSBASUPPG_1_902") as Button;
            labelSate = WinSkattMain.Instance.ActiveFormDialog.Canvas.FindName("labelSate") as TextBlock;
            labelCivil  = WinSkattMain.Instance.ActiveFormDialog.Canvas.FindName("labelCivil") as TextBlock;
        }

        private void SetSateVisible()
        {
            return;
        }

        /// <summary>
        /// Maps the name stored in FocusField to a control. An empty or unknown name focuses the
        /// organisation-number box.
        /// </summary>
        private void SetFocus(string fileldToFocus)
        {
            switch (fileldToFocus)
            {
                case "OrgNr":
                    ORGNUMMER.Focus();
                    break;
                case "Kommun":
                    KOMMUN.Focus();
                    break;
                case "BSkatt":
                    BEGRAVNINGSAVGIFT.Focus();
                    break;
                case "Raken":
                    RAKEN.Focus();
                    break;
                case "Comments":
                    KOMMENTAR.Focus();
                    break;
                default:
                    ORGNUMMER.Focus();
                    break;
            }
        }

        /// <summary>
        /// true gives the person layout: the fysiker canvas is shown, the säte stack is collapsed,
        /// and the window is 815 by 485. false gives the company layout: the fysiker canvas is
        /// collapsed, the säte stack is shown, and the window is 650 by 520. The canvas and the
        /// background rectangle follow the same height.
        /// </summary>
        private void ShowFysiker(bool show)
        {
            if (show)
            {
                FysikerCanvas.Visibility = System.Windows.Visibility.Visible;
                STACKPANELSATE.Visibility = System.Windows.Visibility.Collapsed;
                WinSkattMain.Instance.DialogWindow.Width = 815;
                WinSkattMain.Instance.DialogWindow.Height = 485;
                MainCanvas.Height = 485;
                Rect.Height = 485;
            }
            else
            {
                FysikerCanvas.Visibility = System.Windows.Visibility.Collapsed;
                STACKPANELSATE.Visibility = System.Windows.Visibility.Visible;
                WinSkattMain.Instance.DialogWindow.Width = 650;
                WinSkattMain.Instance.DialogWindow.Height = 520;
                MainCanvas.Height = 520;
                Rect.Height = 520;
            }
        }

        //-----------------------------------------------------------------------
        /// <summary>
        /// Saves the form and closes it
        /// </summary>
        /// <history>
        /// Date          Signature  Description
        /// 2011-05-03    --         Created
        /// </history>
        //-----------------------------------------------------------------------
        public void Save()
        {
            // Clear locks
            if (dbConnected && !WinSkattMain.Instance.ClientLockedExternally)
            {
                // The lock is released only when this dialog took it, meaning a connection exists
                // and the client is not flagged as locked by someone else.
                DataBase.UnLockClient(GetXField(3000004));
            }

            // close window
            CloseDialog(this.Canvas);
        }
        //-----------------------------------------------------------------------

        #endregion

        #region Initialize
        //-----------------------------------------------------------------------
        /// <summary>
        /// Initializes the fields in the form
        /// </summary>
        /// <history>
        /// Date          Signature  Description
        /// 2011-05-03    --         Created
        /// </history>
        //-----------------------------------------------------------------------
        private void Initialize(string fieldFocus = "")
        {
            // The hint shows the number pattern; SetBasuppgifter treats that exact pattern text as
            // an empty number.
            WinSkattMain.Instance.SetHintText(ORGNUMMER, "XXXXXX-XXXX");

            // Setting Huvudbl               
            switch (WinSkattMain.Instance.AnyForm.GetMainForm())
            {
                case 102:
                    SetField(3000013, "INK1");
                    break;
                case 135:
                    SetField(3000013, "INK2");
                    FilterByOrgNr();
                    break;
                case 190:
                    SetField(3000013, "INK3");
                    break;
                case 140:
                    SetField(3000013, "INK4");
                    break;
                default:
                    SetField(3000013, "");
                    break;
            }

            // Own rates ("X" in 3000905) make the three rate boxes editable; otherwise they only
            // show looked-up values.
            if (GetXField(3000905) == "X")
            {
                KOMMUNALSKATT.IsEnabled = true;
                BEGRAVNINGSAVGIFT.IsEnabled = true;
                KYRKOAVGIFT.IsEnabled = true;
            }
            else
            {
                KOMMUNALSKATT.IsEnabled = false;
                BEGRAVNINGSAVGIFT.IsEnabled = false;
                KYRKOAVGIFT.IsEnabled = false;
            }

            // FilterByOrgNr runs after 3000013 is set because it reads that field; with main form
            // 135 it runs twice.
            FilterByOrgNr();
        }
        //-----------------------------------------------------------------------

        #endregion

        #region Anstånd och status


        private void SetAnstand(WinSkattAppData.AnstandStatus anstand)
        {
            // Sets the three deferral radios so that exactly one is on. INGET and any value other
            // than the two named cases select 3000800.
            switch (anstand)
            {
                case WinSkattAppData.AnstandStatus.ENLIGTPLAN:
                    SetField(3000800, false);
                    SetField(3000801, true);
                    SetField(3000802, false);
                    break;
                case WinSkattAppData.AnstandStatus.INDIVIDUELLT:
                    SetField(3000800, false);
                    SetField(3000801, false);
                    SetField(3000802, true);
                    break;
                default:
                    SetField(3000800, 1);
                    SetField(3000801, 0);
                    SetField(3000802, 0);
                    break;
            }
        }

        /// <summary>
        /// Reads the radios in priority order. If neither 3000800 nor 3000801 is 1, the result is
        /// INDIVIDUELLT, even when no radio is set.
        /// </summary>
        private WinSkattAppData.AnstandStatus GetAnstand()
        {
            if (GetField(3000800) == 1)
            {
                return WinSkattAppData.AnstandStatus.INGET;
            }
            else if (GetField(3000801) == 1)
            {
                return WinSkattAppData.AnstandStatus.ENLIGTPLAN;
            }

            return WinSkattAppData.AnstandStatus.INDIVIDUELLT;
        }

        /// <summary>
        /// The first set radio in the order 3000803 to 3000807 wins. If none of them is set, the
        /// result is "8".
        /// </summary>
        private string GetStatus()
        {
            if (GetField(3000803) == 1)
            {
                return "32";
            }
            else if (GetField(3000804) == 1)
            {
                return "0";
            }
            else if (GetField(3000805) == 1)
            {
                return "1";
            }
            else if (GetField(3000806) == 1)
            {
                return "2";
            }
            else if (GetField(3000807) == 1)
            {
                return "4";
            }

            return "8";
        }

        /// <summary>
        /// Exactly one of the six status radios ends up on. Any code not listed, including an empty
        /// one, selects "32" like the first case.
        /// </summary>
        private void SetStatus(string status)
        {
            switch (status)
            {
                case "32":
                    SetField(3000803, true);
                    SetField(3000804, false);
                    SetField(3000805, false);
                    SetField(3000806, false);
                    SetField(3000807, false);
                    SetField(3000808, false);
                    break;
                case "0":
                    SetField(3000803, false);
                    SetField(3000804, true);
                    SetField(3000805, false);
                    SetField(3000806, false);
                    SetField(3000807, false);
                    SetField(3000808, false);
                    break;
                case "1":
                    SetField(3000803, false);
                    SetField(3000804, false);
                    SetField(3000805, true);
                    SetField(3000806, false);
                    SetField(3000807, false);
                    SetField(3000808, false);
                    break;
                case "2":
                    SetField(3000803, false);
                    SetField(3000804, false);
                    SetField(3000805, false);
                    SetField(3000806, true);
                    SetField(3000807, false);
                    SetField(3000808, false);
                    break;
                case "4":
                    SetField(3000803, false);
                    SetField(3000804, false);
                    SetField(3000805, false);
                    SetField(3000806, false);
                    SetField(3000807, true);
                    SetField(3000808, false);
                    break;
                case "8":
                    SetField(3000803, false);
                    SetField(3000804, false);
                    SetField(3000805, false);
                    SetField(3000806, false);
                    SetField(3000807, false);
                    SetField(3000808, true);
                    break;
                default:// 32
                    SetField(3000803, true);
                    SetField(3000804, false);
                    SetField(3000805, false);
                    SetField(3000806, false);
                    SetField(3000807, false);
                    SetField(3000808, false);
                    break;
            }
        }
        #endregion

        #region GetHandlaggareFromDb

        /// <summary>
        /// Fills the initials 3000002 and name 3000003 from the database for the given initials.
        /// With empty initials, the combo box's own selection is used; with unknown initials, the
        /// new-caseworker dialog opens and its result is saved.
        /// </summary>
        public void GetHandlaggareFromDb(string initialer = "")
        {
            string CBOXInitialer = "";
            // The current name is read before anything changes, so the new-caseworker dialog can
            // be prefilled with it.
            string loadPersNamn = GetXField(3000003);

            if (initialer == "")
            {
                // SetHandlaggare refills the combo box and returns the selected initials through
                // the ref parameter. An empty result clears both fields.
                WinSkattMain.Instance.SetHandlaggare(ref CBOXHANDINITIALER, ref CBOXInitialer, initialer);
                if (CBOXInitialer == "")
                {
                    SetField(3000002, "");
                    SetField(3000003, "");
                    return;
                }

                SetField(3000002, CBOXInitialer);
                if (CBOXInitialer != "")
                {
                    DataRow HandlaggareFranWK = DataBase.GetHandlaggare(CBOXInitialer);
                    if ( HandlaggareFranWK != null)
                    {
                        // Column 1 of the caseworker row holds the name.
                        SetField(3000003, HandlaggareFranWK.ItemArray[1].ToString());
                    }
                }
            }
            else
            {
                //Check if initials already exist in database
                DataRow RHandlaggare = DataBase.GetHandlaggare(initialer);
                // A row whose first item is empty is treated as "not in the database", so the user
                // is asked for the details.
                if (RHandlaggare.ItemArray[0].ToString() == "" && initialer != "")
                {
                    //NEW Handläggare - open dialog to add person
                    NyhandlaggareDlg nyHandläggare = new NyhandlaggareDlg(initialer, loadPersNamn);
                    nyHandläggare.ShowDialog();

                    //brand new Handlaggare: reset comboBox
                    WinSkattMain.Instance.SetHandlaggare(ref CBOXHANDINITIALER, ref CBOXInitialer, initialer);
                    SetField(3000003, NyhandlaggareDlg.Namn);
                    SetField(3000002, initialer);

                    handlaggareTel = NyhandlaggareDlg.Telefon;
                    handlaggareMail = NyhandlaggareDlg.Epost;

                    QuickMessage.ReturnValue ret2 = new QuickMessage.ReturnValue();

                    bool updateWKDB = false;
                    bool saveToDB = true;

                    // Handlaggare exists, but do you want to update?
                    if (RHandlaggare.ItemArray[0].ToString() != "")
                    {
                        ret2 = QuickMessage.Show("Angivna initialer existerar redan i databasen. Vill du uppdatera uppgifterna?",
                            "Handläggare existerar", QuickMessage.Type.YesNo, QuickMessage.Image.Information);

                        if (ret2 == QuickMessage.ReturnValue.Yes)
                        {
                            updateWKDB = true; // Update existing WK handlaggare 
                        }
                        else
                        {
                            saveToDB = false;  // Do not save in DB file
                        }
                    }

                    // Add handlaggare to database                
                    if (saveToDB && NyhandlaggareDlg.Initialer != "")
                    {
                        RHandlaggare[0] = NyhandlaggareDlg.Initialer;
                        RHandlaggare[1] = NyhandlaggareDlg.Namn;
                        RHandlaggare[2] = NyhandlaggareDlg.Telefon;
                        RHandlaggare[3] = NyhandlaggareDlg.Epost;

                        DataBase.AddOrUpdateHandlaggare(RHandlaggare, updateWKDB);
                    }

                    UpdateCtrls();
                    return;
                }
                //Existing person - show data for handläggare
                CBOXInitialer = "";
                // For a known caseworker, the combo box is refilled with no preset selection, and
                // the given initials are then written into 3000002 directly.
                WinSkattMain.Instance.SetHandlaggare(ref CBOXHANDINITIALER, ref CBOXInitialer, "");
                if (initialer != "")
                {
                    CBOXInitialer = initialer;
                }
                SetField(3000002, CBOXInitialer);

                if (CBOXInitialer != "")
                {
                    DataRow HandlaggareFranWK = DataBase.GetHandlaggare(CBOXInitialer);
                    if (HandlaggareFranWK != null)
                    {
                        // The name is taken from column 1 of a second lookup of the same initials.
                        SetField(3000003, HandlaggareFranWK.ItemArray[1]);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns false when the client has no application row or its NoterasIWinKlient value is
        /// "0"; any other value, including an empty one, counts as true.
        /// </summary>
        public bool GetCommunicateWithKlient()
        {
            DataRow AppData = DataBase.GetAppData(GetXField(3000004), "winskatt");

            if (AppData == null)
            {
                return false;
            }

            if (AppData["NoterasIWinKlient"].ToString() != null)
            {
                if (AppData["NoterasIWinKlient"].ToString() == "0")
                {
                    return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Enables or disables the editable fields in three ranges: 3000001 to 3000032, 3000800 to
        /// 3000808, and 3000900 to 3000908. Checkbox 3000904 is skipped, so its enabled state stays
        /// as PreProcessForm set it.
        /// </summary>
        private void DisableAllFields(bool disable)
        {
            for (long i = 3000001; i < 3000033; i++)
            {
                this.EnableControl(i, !disable);
            }

            for (long i = 3000800; i < 3000809; i++)
            {
                this.EnableControl(i, !disable);
            }

            for (long i = 3000900; i < 3000909; i++)
            {
                if (i != 3000904)
                {
                    this.EnableControl(i, !disable);
                }
            }

            // These fields lie outside the three ranges and follow the same flag.
            this.EnableControl(3000664, !disable);
            this.EnableControl(3000666, !disable);
            this.EnableControl(3000033, !disable);
            // The rate fields follow the own-rates box even when disable is true, so they become
            // editable again whenever 3000905 holds "X".
            if (GetXField(3000905) == "X")
            {
                EnableControls(true, new long[] { 3000020, 3000021, 3000022 });
            }
            else
            {
                EnableControls(false, new long[] { 3000020, 3000021, 3000022 });
            }
            // The main form, the tax total and the applied-for date are disabled on every call,
            // whatever the flag.
            this.EnableControl(3000013, false);

            this.EnableControl(3000017, !disable);
            this.EnableControl(3000023, false);
            this.EnableControl(3000026, false);
            this.EnableControl(3000500, !disable);
        }

        /// <summary>
        /// Fills the form from the database rows. It does nothing without a valid number, without
        /// dbConnected, or when no basic-data row with a non-empty PersonalNo exists.
        /// </summary>
        public void GetFTGInfoFromDataBase()
        {
            // Valid orgnr, connection and dbrow
            if (!ApplicationRoot.BasInfo.IsOrgNoValid || !dbConnected)
            {
                return;
            }

            DataRow BasInfo = DataBase.GetBasInfo(GetXField(3000004));
            if (BasInfo == null || BasInfo["PersonalNo"].ToString() == "")
            {
                return;
            }

            if (BasInfo.ItemArray[0].ToString() != "")
            {
                SetField(3000004, BasInfo["PersonalNo"].ToString());
                SetField(3000005, BasInfo["Name"].ToString());
                // ExtraText8 goes into field 3000006, the same field GetBasuppgifter fills with
                // the C/O address.
                SetField(3000006, BasInfo["ExtraText8"].ToString());
                SetField(3000007, BasInfo["StreetAddress"].ToString());
                SetField(3000008, BasInfo["ZipCode"].ToString());
                SetField(3000009, BasInfo["City"].ToString());
                SetField(3000010, BasInfo["Country"].ToString());
                SetField(3000011, BasInfo["TelephoneNo"].ToString());
                SetField(3000033, BasInfo["TelephoneNoArb"].ToString());
                SetField(3000012, BasInfo["CustomNo"].ToString());
                SetField(3000664, (BasInfo["Civilstand"].ToString() != "") ? BasInfo["Civilstand"].ToString() : "");
                SetField(3000016, BasInfo["Sate"].ToString());
                
            }

            // The applied-for date is set from ExtraText9 even when the first item of the row is
            // empty.
            SetField(3000026, BasInfo["ExtraText9"]);

            DataRow AppData = DataBase.GetAppData(GetXField(3000004), "winskatt");
            if (AppData == null)
            {
                return;
            }

            string Comments = "";
            if (AppData.ItemArray[0].ToString() != "")
            {
                SetField(3000014, AppData["Rakenskapsar"].ToString());
                if (AppData["Handlaggare"].ToString() != "")
                {
                    GetHandlaggareFromDb(AppData["Handlaggare"].ToString());
                }
                // Empty database values become "0" for the two checkboxes and the three rates. The
                // total 3000023 is then the sum of the three rate fields as read back.
                SetField(3000905, (AppData["EgenKommunalSkatt"].ToString() == "") ? "0" : AppData["EgenKommunalSkatt"]);
                SetField(3000908, (AppData["MedlemISvenskaKyrkan"].ToString() == "") ? "0" : AppData["MedlemISvenskaKyrkan"]);
                SetField(3000017, AppData["LfkKod"].ToString());
                SetField(3000018, AppData["Forsamling"].ToString());
                SetField(3000019, AppData["Kommun"].ToString());
                SetField(3000020, (AppData["KommunSkatt"].ToString() == "") ? "0" : AppData["KommunSkatt"]);
                SetField(3000021, (AppData["BegravSkatt"].ToString() == "") ? "0" : AppData["BegravSkatt"]);
                SetField(3000022, (AppData["ForsamlSkatt"].ToString() == "") ? "0" : AppData["ForsamlSkatt"]);
                SetField(3000023, GetField(3000020) + GetField(3000021) + GetField(3000022));

                // Set global variables from database
                double Val = 0;
                // The rate fields are parsed into the global AppData rates and the private rate
                // fields. A value that fails to parse gives 0.
                double.TryParse(GetXField(3000020), out Val);
                WinSkattMain.Instance.AppData.KommunSkatt = Val;

                Val = 0;
                double.TryParse(GetXField(3000021), out Val);
                WinSkattMain.Instance.AppData.BegravningsSkatt = Val;

                Val = 0;
                double.TryParse(GetXField(3000022), out Val);
                WinSkattMain.Instance.AppData.ForsamlingsSkatt = Val;

                KommmunSkatt = WinSkattMain.Instance.AppData.KommunSkatt;
                BegravningsSkatt = WinSkattMain.Instance.AppData.BegravningsSkatt;
                Kyrkoavgift = WinSkattMain.Instance.AppData.ForsamlingsSkatt;

                // A comment made only of line breaks counts as empty and leaves field 3000500 as
                // it was.
                string strippedComments = AppData["Comments"].ToString().Replace("\r", "").Replace("\n", "");
                Comments = AppData["Comments"].ToString();
                if (strippedComments != "")
                {
                    if (Comments.Length > 252)
                    {
                        Comments = Comments.Substring(0, 253);
                    }

                    SetField(3000500, MainCore.GetFormattedRichTextBoxFromKlient(Comments));
                }

                // Deferral codes "0", "1" and "2" select a radio; any other stored value leaves
                // the radios as they were.
                switch (AppData["Anstand"].ToString())
                {
                    case "0":
                        SetAnstand(WinSkattAppData.AnstandStatus.INGET);
                        break;
                    case "1":
                        SetAnstand(WinSkattAppData.AnstandStatus.ENLIGTPLAN);
                        break;
                    case "2":
                        SetAnstand(WinSkattAppData.AnstandStatus.INDIVIDUELLT);
                        break;
                }

                // Only the six known status codes change the radios; anything else keeps the
                // current selection.
                switch (AppData["Status"].ToString())
                {
                    case "32":
                        SetStatus("32");
                        break;
                    case "0":
                        SetStatus("0");
                        break;
                    case "1":
                        SetStatus("1");
                        break;
                    case "2":
                        SetStatus("2");
                        break;
                    case "4":
                        SetStatus("4");
                        break;
                    case "8":
                        SetStatus("8");
                        break;
                }

                SetField(3000024, AppData["AnstandsDatumEnligtPlan"]);

                SetField(3000025, AppData["AnstandsDatumIndividuellt"]);

                // The SRU flags are 1 only for the stored text "1", and 0 for anything else.
                SetField(3000906, ((AppData["LamnasViaSRU"].ToString() == "1") ? 1 : 0));
                SetField(3000907, ((AppData["SRULamnad"].ToString() == "1") ? 1 : 0));

                SetField(3000027, AppData["DatumSRULamnad"]);

                SetField(3000028, AppData["DatumPaborjad"]);

                SetField(3000029, AppData["DatumFardig"]);

                SetField(3000030, AppData["DatumHosKlient"]);

                SetField(3000031, AppData["DatumUnderskriven"]);

                SetField(3000032, AppData["DatumLamnadTillSKM"]);

                SetTaxValues();
            }
        }

        /// <summary>
        /// Writes the form to the basic-data row, the application row and the caseworker row. It
        /// does nothing without a valid number or dbConnected. SetBasuppgifter calls it after
        /// filling AppData, so the AppData values used below already reflect the form.
        /// </summary>
        public void SetFTGInfoToDataBase()
        {
            // Valid orgnr, connection and dbrow
            if (!ApplicationRoot.BasInfo.IsOrgNoValid || !dbConnected)
            {
                return;
            }

            // Clearing the external-lock flag before writing means later unlock checks in this
            // dialog treat the lock as this dialog's own.
            WinSkattMain.Instance.ClientLockedExternally = false;

            DataRow BasInfo = DataBase.GetBasInfo(GetXField(3000004));

            if (BasInfo == null || GetXField(3000004) == "")
            {
                return;
            }

            BasInfo["PersonalNo"] = GetXField(3000004);
            BasInfo["Name"] = GetXField(3000005);
            BasInfo["ExtraText8"] = GetXField(3000006);
            BasInfo["StreetAddress"] = GetXField(3000007);
            BasInfo["ZipCode"] = GetXField(3000008);
            BasInfo["City"] = GetXField(3000009);
            BasInfo["Country"] = GetXField(3000010);
            BasInfo["TelephoneNo"] = GetXField(3000011);
            BasInfo["TelephoneNoArb"] = GetXField(3000033);
            BasInfo["CustomNo"] = GetXField(3000012);
            // An empty year field is stored as 0.
            BasInfo["Civilstand"] = (GetXField(3000664) != "") ? int.Parse(GetXField(3000664)) : 0;
            BasInfo["Sate"] = GetXField(3000016);
            BasInfo["ExtraText2"] = GetXField(3000034);

            // Validate strings for warnings against SQLconnection.updateBasInfo.

            BasInfo["ExtraText1"] = BasInfo["ExtraText1"].ToString();
            BasInfo["ExtraText6"] = BasInfo["ExtraText6"].ToString();
            BasInfo["ExtraText7"] = BasInfo["ExtraText7"].ToString();
            BasInfo["ExtraText9"] = BasInfo["ExtraText9"].ToString();
            BasInfo["ExtraText10"] = BasInfo["ExtraText10"].ToString();
            BasInfo["ExtraText11"] = BasInfo["ExtraText11"].ToString();
            BasInfo["ExtraText12"] = BasInfo["ExtraText12"].ToString();
            BasInfo["ExtraText14"] = BasInfo["ExtraText14"].ToString();
            BasInfo["ExtraText15"] = BasInfo["ExtraText15"].ToString();
            BasInfo["Comments"] = BasInfo["Comments"].ToString();

            BasInfo["beskrivningavverksamhet"] = BasInfo["beskrivningavverksamhet"].ToString();
            BasInfo["branch"] = BasInfo["branch"].ToString();
            BasInfo["speciellalagar"] = BasInfo["speciellalagar"].ToString();
            BasInfo["ovrigviktiginfo"] = BasInfo["ovrigviktiginfo"].ToString();
            BasInfo["foretagetsregdatum"] = BasInfo["foretagetsregdatum"].ToString();
            BasInfo["uppdragsavtalunderskrivet"] = BasInfo["uppdragsavtalunderskrivet"].ToString();
            BasInfo["evreviderat"] = BasInfo["evreviderat"].ToString();
            BasInfo["infoomverksamhetenkommentar"] = BasInfo["infoomverksamhetenkommentar"].ToString();

            // Update database row.
            if (!DataBase.SetBasInfo(BasInfo))
            {
                return;
            }

            DataRow AppData = DataBase.GetAppData(GetXField(3000004), "winskatt");

            AppData["PersonalNo"] = GetXField(3000004);

            AppData["Rakenskapsar"] = GetXField(3000014);
            AppData["ProgramName"] = "winskatt";
            AppData["Handlaggare"] = GetXField(3000002);

            // Save handlaggare
            DataRow Handlaggare = DataBase.GetHandlaggare(GetXField(3000002));

            // existsInDB tells AddOrUpdateHandlaggare whether to update an existing row; empty
            // initials skip the caseworker write.
            bool existsInDB = false;
            if (Handlaggare.ItemArray[0].ToString() != "")
            {
                existsInDB = true;
            }

            Handlaggare[0] = GetXField(3000002);
            Handlaggare[1] = GetXField(3000003);
            Handlaggare[2] = handlaggareTel;
            Handlaggare[3] = handlaggareMail;

            if (Handlaggare[0].ToString() != "")
            {
                DataBase.AddOrUpdateHandlaggare(Handlaggare, existsInDB);
            }

            // The stored flag follows NotWK: "1" when noted in WK, "0" otherwise.
            if (WinSkattMain.Instance.AppData.NotWK)
            { //noteras i WK
                AppData["NoterasIWinKlient"] = "1";
            }
            else // Not noteras i WK
            {
                AppData["NoterasIWinKlient"] = "0";
            }

            AppData["FilNamn"] = WinSkattMain.Instance.FileName;
            AppData["MedlemISvenskaKyrkan"] = WinSkattMain.Instance.AppData.MedlemISvenskaKyrkan; //3000908 X medl svenska kyrkan
            AppData["EgenKommunalSkatt"] = WinSkattMain.Instance.AppData.UseEgenKommunalSkatt; //3000905 X egenkommunalskatt

            AppData["LfkKod"] = WinSkattMain.Instance.AppData.LkfKod; //3000017
            AppData["Forsamling"] = WinSkattMain.Instance.AppData.Forsamling; //3000018
            AppData["Kommun"] = WinSkattMain.Instance.AppData.Kommun; //3000019
            // The rates come from the private fields. The text boxes are not read here.
            AppData["KommunSkatt"] = KommmunSkatt;
            AppData["BegravSkatt"] = BegravningsSkatt;
            AppData["ForsamlSkatt"] = Kyrkoavgift;
            AppData["Anstand"] = WinSkattMain.Instance.AppData.StatusAnstand; //..ANSTAND
            AppData["AnstandsDatumEnligtPlan"] = WinSkattMain.Instance.AppData.DatumAnstandEnligtPlan; //..ANST_EP_DATUM
            AppData["AnstandsDatumIndividuellt"] = WinSkattMain.Instance.AppData.DatumAnstandIndividuellt; //..ANST_IN_DATUM
            AppData["LamnasViaSRU"] = WinSkattMain.Instance.AppData.LamnasViaSRU; //..LAMNAS_SRU
            AppData["SRULamnad"] = WinSkattMain.Instance.AppData.SRULamnad; //..SRU_LAMNAD 
            AppData["DatumSRULamnad"] = WinSkattMain.Instance.AppData.DatumSRULamnad; //..SRU_DATUM
            // The status code is read from the radios through GetStatus, not taken from AppData.
            AppData["Status"] = GetStatus(); //..STATUS

            AppData["DatumPaborjad"] = GetXField(3000028); //..DATUM_PAB B? 
            AppData["DatumFardig"] = GetXField(3000029); //..DATUM_FARDIG klient f?rdig
            AppData["DatumHosKlient"] = GetXField(3000030); //..SKRIVET_ BSA datum
            AppData["DatumUnderskriven"] = GetXField(3000031); //..DATUM_UNDERSK deklarationen avl?mnad
            AppData["DatumLamnadTillSKM"] = GetXField(3000032); //..DATUM_LAMNAD_SKM deklarationsdatum, ?terl?mnat SKATT

            // The rich-text comment is converted to the client format before the row is saved.
            AppData["Comments"] = MainCore.FormatRichTextBoxForKlient(GetXField(3000500), null);

            DataBase.SetAppData(AppData);
        }

        /// <summary>
        /// Chooses the person or company layout and the main-form text from the number's
        /// declaration type and the main form. A number that is not a natural person's, while INK1
        /// is the main form, only shows a warning and leaves the layout unchanged.
        /// </summary>
        private void FilterByOrgNr()
        {
            if (WinSkattMain.Instance.GetIsFysiker(GetXField(3000004)) == false && GetXField(3000004) != "" &&
                GetXField(3000013) == "INK1" && GetXField(3000013) != "")
            {
                QuickMessage.Show("Du har INK1 som huvudblankett men angivit ett annat person-/organisationsnummer!", QuickMessage.Image.Information);
                return;
            }

            // Any declaration type other than P1 or None, or main form 135, 190 or 140, selects
            // the company layout.
            if ((WinSkattMain.GetTypeOfDeclaration(GetXField(3000004)) !=
                WinSkattMain.DeclarationType.P1 &&
                WinSkattMain.GetTypeOfDeclaration(GetXField(3000004)) !=
                WinSkattMain.DeclarationType.None) ||
                (GetMainForm() == 135 || GetMainForm() == 190 || GetMainForm() == 140))
            {
                ShowFysiker(false);
                // 17 legal characters
                if (RAKEN.Text.Length != 0 && RAKEN.Text.Length == 17)
                {
                    string from = "";
                    string to = "";

                    from = (RAKEN.Text.Substring(0, 8));
                    to = (RAKEN.Text.Substring(9, 8));

                    if (from.Substring(4, 4) == "0101" && to.Substring(4, 4) == "1231" && from.Contains("2012")
                        && to.Contains("2012"))
                    {
                        BTNDUBBLATAXAR.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    else
                    {
                        BTNDUBBLATAXAR.Visibility = System.Windows.Visibility.Visible;
                    }
                }
                else
                {
                    BTNDUBBLATAXAR.Visibility = System.Windows.Visibility.Visible;
                }

                // The three checks run in turn, so a later match overwrites 3000013. For example,
                // type P2 with main form 140 ends as INK4.
                if (WinSkattMain.GetTypeOfDeclaration(GetXField(3000004)) == WinSkattMain.DeclarationType.P2 || GetMainForm() == 135)
                {
                    SetField(3000013, "INK2");
                }

                if (WinSkattMain.GetTypeOfDeclaration(GetXField(3000004)) == WinSkattMain.DeclarationType.P3 || GetMainForm() == 190)
                {
                    SetField(3000013, "INK3");
                }

                if (WinSkattMain.GetTypeOfDeclaration(GetXField(3000004)) == WinSkattMain.DeclarationType.P4 || GetMainForm() == 140)
                {
                    SetField(3000013, "INK4");
                }
            }
            else
            {
                // Type P1 or main form 102 selects INK1 and hides the double-taxation button;
                // other cases only switch to the person layout.
                if (WinSkattMain.GetTypeOfDeclaration(GetXField(3000004)) == WinSkattMain.DeclarationType.P1 || GetMainForm() == 102)
                {
                    ShowFysiker(true);
                    SetField(3000013, "INK1");
                    BTNDUBBLATAXAR.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    ShowFysiker(true);
                }
            }
        }

        /// <summary>
        /// Returns to the person layout. The double-taxation button is shown unless the main form
        /// is 140, and 3000013 is cleared when there is no main form (0).
        /// </summary>
        private void ResetFilter()
        {
            ShowFysiker(true);

            if (WinSkattMain.Instance.AnyForm.GetMainForm() != 140)
            {
                BTNDUBBLATAXAR.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                BTNDUBBLATAXAR.Visibility = System.Windows.Visibility.Collapsed;
            }

            if (WinSkattMain.Instance.AnyForm.GetMainForm() == 0)
            {
                SetField(3000013, "");
            }
        }

        #region GetBasuppgifter

        /// <summary>
        /// Copies the shared BasInfo and AppData values into the form fields, derives the rates to
        /// use, and formats stored dates for display. It runs before SetupControls in the
        /// IsFarProcess path, so any step touching controls must handle them being null.
        /// </summary>
        public override void GetBasuppgifter()
        {
            SetField(3000004, WinSkattMain.Instance.BasInfo.PersonNo);
            SetField(3000005, WinSkattMain.Instance.BasInfo.Name);
            SetField(3000006, WinSkattMain.Instance.BasInfo.COadress);
            SetField(3000007, WinSkattMain.Instance.BasInfo.StreetAdress);
            SetField(3000008, WinSkattMain.Instance.BasInfo.ZipCode);
            SetField(3000009, WinSkattMain.Instance.BasInfo.City);
            SetField(3000010, WinSkattMain.Instance.BasInfo.Country);
            SetField(3000011, WinSkattMain.Instance.BasInfo.TelephoneNo);
            SetField(3000033, WinSkattMain.Instance.BasInfo.TelephoneNoArb);
            SetField(3000012, WinSkattMain.Instance.BasInfo.CustomNo);
            SetField(3000014, WinSkattMain.Instance.AppData.RakenAr);

            // The death year is reconciled with field 900000031 on form 900. A value of 1 makes it
            // 2012. Otherwise a stored 2012 is reset to 0, so the checkbox on that form wins.
            if (FormExist(900, 1))
            {
                if (WinSkattMain.Instance.AnyForm.GetField(900000031, 1) == 1)
                {
                    WinSkattMain.Instance.BasInfo.DodsAr = 2012.0;
                }
                else if (WinSkattMain.Instance.BasInfo.DodsAr == 2012.0)
                {
                    WinSkattMain.Instance.BasInfo.DodsAr = 0;
                }
            }

            SetField(3000664, (WinSkattMain.Instance.BasInfo.DodsAr != 0) ? WinSkattMain.Instance.BasInfo.DodsAr.ToString() : "");
            SetField(3000016, WinSkattMain.Instance.BasInfo.Sate);
            SetField(3000034, WinSkattMain.Instance.BasInfo.Signatory);

            string Comments = WinSkattMain.Instance.BasInfo.Comments;
            // Comments longer than 252 characters are cut to 252, then converted from the client
            // format for the rich-text box.
            if (Comments.Length > 252)
            {
                Comments = Comments.Substring(0, 252);
            }

            SetField(3000500, MainCore.GetFormattedRichTextBoxFromKlient(Comments));

            SetField(3000908, WinSkattMain.Instance.AppData.MedlemISvenskaKyrkan);
            SetField(3000905, WinSkattMain.Instance.AppData.UseEgenKommunalSkatt);

            // Set default LKF, forsamling och kommun i grunddialogen globalvariabeldata
            if ((WinSkattMain.Instance.AppData.LkfKod).Length != 0)
            {
                SetField(3000017, WinSkattMain.Instance.AppData.LkfKod);
            }
            if ((WinSkattMain.Instance.AppData.Forsamling).Length != 0)
            {
                SetField(3000018, WinSkattMain.Instance.AppData.Forsamling);
            }
            if ((WinSkattMain.Instance.AppData.Kommun).Length != 0)
            {
                SetField(3000019, WinSkattMain.Instance.AppData.Kommun);
            }

            // With own rates, the stored AppData rates are used. Otherwise the table is searched
            // using only the location values that are non-empty; each flag is set when its value
            // has text.
            if (IsXSet(3000905))
            {
                KommmunSkatt = WinSkattMain.Instance.AppData.KommunSkatt;
                Kyrkoavgift = WinSkattMain.Instance.AppData.ForsamlingsSkatt;
                BegravningsSkatt = WinSkattMain.Instance.AppData.BegravningsSkatt;
            }
            else
            {
                string loadComuna, loadLkf, loadForsaml;
                loadComuna = GetXField(3000019);
                loadLkf = GetXField(3000017);
                loadForsaml = GetXField(3000018);
                KommunSkatt.SearchDataTable(loadComuna, loadForsaml, loadLkf,
                    (loadLkf.Length == 0) ? false : true,
                    (loadComuna.Length == 0) ? false : true,
                    (loadForsaml.Length == 0) ? false : true,
                    false);

                KommmunSkatt = FormatString.StringToDouble(KommunSkatt.Skattesats);
                Kyrkoavgift = FormatString.StringToDouble(KommunSkatt.KyrkoAvgift);
                BegravningsSkatt = FormatString.StringToDouble(KommunSkatt.Begravningsavgift);
            }

            // The combo-box initials 3000002 are filled only for a client noted in WK; 3000001 is
            // always filled.
            if (WinSkattMain.Instance.AppData.NotWK)
            {
                SetField(3000002, WinSkattMain.Instance.AppData.Handlaggare);
            }

            SetField(3000001, WinSkattMain.Instance.AppData.Handlaggare);
            SetField(3000003, WinSkattMain.Instance.AppData.HandlaggareNamn);
            SetField(3000664, ((int)WinSkattMain.Instance.BasInfo.DodsAr != 0) ? WinSkattMain.Instance.BasInfo.DodsAr.ToString() : "");

            // The text boxes exist only after SetupControls; in the IsFarProcess path, this step
            // and SetTaxValues do nothing with them.
            if (KOMMUNALSKATT != null)
            {
                KOMMUNALSKATT.Text = FormatString.DoubleToString(KommmunSkatt);
                KYRKOAVGIFT.Text = FormatString.DoubleToString(Kyrkoavgift);
                BEGRAVNINGSAVGIFT.Text = FormatString.DoubleToString(BegravningsSkatt);
            }

            SetTaxValues();
            SetAnstand(WinSkattMain.Instance.AppData.StatusAnstand);
            SetStatus(WinSkattMain.Instance.AppData.Status);

            SetField(3000906, (WinSkattMain.Instance.AppData.LamnasViaSRU) ? 1 : 0);
            SetField(3000907, (WinSkattMain.Instance.AppData.SRULamnad) ? 1 : 0);

            // Each stored date is first shown as is. An 8-character value is then split by
            // Date.SplitDates and shown as "YYYY-MM-DD", so an 8-digit value gains two dashes. Any
            // other length stays unchanged.
            string yearToSet = "", monthToSet = "", dayToSet = "";
            SetField(3000024, WinSkattMain.Instance.AppData.DatumAnstandEnligtPlan);
            if (WinSkattMain.Instance.AppData.DatumAnstandEnligtPlan.Length == 8)
            {
                Date.SplitDates(WinSkattMain.Instance.AppData.DatumAnstandEnligtPlan, ref yearToSet, ref monthToSet, ref dayToSet);
                SetField(3000024, yearToSet + "-" + monthToSet + "-" + dayToSet);
            }

            SetField(3000025, WinSkattMain.Instance.AppData.DatumAnstandIndividuellt);
            if (WinSkattMain.Instance.AppData.DatumAnstandIndividuellt.Length == 8)
            {
                Date.SplitDates(WinSkattMain.Instance.AppData.DatumAnstandIndividuellt, ref yearToSet, ref monthToSet, ref dayToSet);
                SetField(3000025, yearToSet + "-" + monthToSet + "-" + dayToSet);
            }

            SetField(3000026, WinSkattMain.Instance.AppData.DatumAnstandSokt);
            if (WinSkattMain.Instance.AppData.DatumAnstandSokt.Length == 8)
            {
                Date.SplitDates(WinSkattMain.Instance.AppData.DatumAnstandSokt, ref yearToSet, ref monthToSet, ref dayToSet);
                SetField(3000026, yearToSet + "-" + monthToSet + "-" + dayToSet);
            }

            SetField(3000027, WinSkattMain.Instance.AppData.DatumSRULamnad);
            if (WinSkattMain.Instance.AppData.DatumSRULamnad.Length == 8)
            {
                Date.SplitDates(WinSkattMain.Instance.AppData.DatumSRULamnad, ref yearToSet, ref monthToSet, ref dayToSet);
                SetField(3000027, yearToSet + "-" + monthToSet + "-" + dayToSet);
            }

            SetField(3000028, WinSkattMain.Instance.AppData.DatumPoborjad);
            if (WinSkattMain.Instance.AppData.DatumPoborjad.Length == 8)
            {
                Date.SplitDates(WinSkattMain.Instance.AppData.DatumPoborjad, ref yearToSet, ref monthToSet, ref dayToSet);
                SetField(3000028, yearToSet + "-" + monthToSet + "-" + dayToSet);
            }

            SetField(3000029, WinSkattMain.Instance.AppData.DatumFardig);
            if (WinSkattMain.Instance.AppData.DatumFardig.Length == 8)
            {
                Date.SplitDates(WinSkattMain.Instance.AppData.DatumFardig, ref yearToSet, ref monthToSet, ref dayToSet);
                SetField(3000029, yearToSet + "-" + monthToSet + "-" + dayToSet);
            }

            SetField(3000030, WinSkattMain.Instance.AppData.DatumHosKlient);
            if (WinSkattMain.Instance.AppData.DatumHosKlient.Length == 8)
            {
                Date.SplitDates(WinSkattMain.Instance.AppData.DatumHosKlient, ref yearToSet, ref monthToSet, ref dayToSet);
                SetField(3000030, yearToSet + "-" + monthToSet + "-" + dayToSet);
            }

            SetField(3000031, WinSkattMain.Instance.AppData.DatumUnderskriven);
            if (WinSkattMain.Instance.AppData.DatumUnderskriven.Length == 8)
            {
                Date.SplitDates(WinSkattMain.Instance.AppData.DatumUnderskriven, ref yearToSet, ref monthToSet, ref dayToSet);
                SetField(3000031, yearToSet + "-" + monthToSet + "-" + dayToSet);
            }

            SetField(3000032, WinSkattMain.Instance.AppData.DatumTillSKM);
            if (WinSkattMain.Instance.AppData.DatumTillSKM.Length == 8)
            {
                Date.SplitDates(WinSkattMain.Instance.AppData.DatumTillSKM, ref yearToSet, ref monthToSet, ref dayToSet);
                SetField(3000032, yearToSet + "-" + monthToSet + "-" + dayToSet);
            }
        }
        #endregion

        #region SetBasuppgifter

        //-----------------------------------------------------------------------
        /// <summary>
        /// Sets static data in basuppgifter
        /// </summary>
        /// <history>
        /// Date          Signature  Description
        /// 2011-05-03    --         Created
        /// </history>
        //-----------------------------------------------------------------------
        private void SetBasuppgifter()
        {
            // The hint pattern counts as no number, so an untouched box stores an empty PersonNo.
            if (GetXField(3000004) == "XXXXXX-XXXX")
            {
                WinSkattMain.Instance.BasInfo.PersonNo = "";
            }
            else
            {
                WinSkattMain.Instance.BasInfo.PersonNo = GetXField(3000004);
            }
            WinSkattMain.Instance.BasInfo.Name = GetXField(3000005);
            WinSkattMain.Instance.BasInfo.COadress = GetXField(3000006);
            WinSkattMain.Instance.BasInfo.StreetAdress = GetXField(3000007);
            WinSkattMain.Instance.BasInfo.ZipCode = GetXField(3000008);
            WinSkattMain.Instance.BasInfo.City = GetXField(3000009);
            WinSkattMain.Instance.BasInfo.Country = GetXField(3000010);
            WinSkattMain.Instance.BasInfo.TelephoneNo = GetXField(3000011);
            WinSkattMain.Instance.BasInfo.TelephoneNoArb = GetXField(3000033);
            WinSkattMain.Instance.BasInfo.CustomNo = GetXField(3000012);
            WinSkattMain.Instance.BasInfo.Sate = GetXField(3000016);
            WinSkattMain.Instance.BasInfo.Signatory = GetXField(3000034);
            WinSkattMain.Instance.AppData.RakenAr = GetXField(3000014);
            // An empty year field gives 0 for DodsAr.
            WinSkattMain.Instance.BasInfo.DodsAr = (GetXField(3000664) != "") ? int.Parse(GetXField(3000664)) : 0;
            // Checkbox fields are read as "X" for set; anything else counts as false.
            WinSkattMain.Instance.AppData.MedlemISvenskaKyrkan = GetXField(3000908) == "X" ? true : false;
            WinSkattMain.Instance.AppData.UseEgenKommunalSkatt = GetXField(3000905) == "X" ? true : false;
            WinSkattMain.Instance.AppData.LkfKod = GetXField(3000017);
            WinSkattMain.Instance.AppData.Forsamling = GetXField(3000018);
            WinSkattMain.Instance.AppData.Kommun = GetXField(3000019);

            // The rates are parsed from the text boxes after '.' is replaced with ',' and three
            // decimals are fixed, the same conversion ProcessControl applies to looked-up rates.
            WinSkattMain.Instance.AppData.KommunSkatt = Double.Parse(FormatString.SetNoOfDecimals(KOMMUNALSKATT.Text.Replace('.', ','), 3));
            WinSkattMain.Instance.AppData.ForsamlingsSkatt = Double.Parse(FormatString.SetNoOfDecimals(KYRKOAVGIFT.Text.Replace('.', ','), 3));
            WinSkattMain.Instance.AppData.BegravningsSkatt = Double.Parse(FormatString.SetNoOfDecimals(BEGRAVNINGSAVGIFT.Text.Replace('.', ','), 3));

            // Noted in WK takes the initials from the combo-box field 3000002; otherwise from the
            // free-text field 3000001.
            if (WinSkattMain.Instance.AppData.NotWK)
            {
                WinSkattMain.Instance.AppData.Handlaggare = GetXField(3000002);
            }
            else
            {
                WinSkattMain.Instance.AppData.Handlaggare = GetXField(3000001);
            }

            WinSkattMain.Instance.AppData.HandlaggareNamn = GetXField(3000003);

            WinSkattMain.Instance.AppData.FilNamn = WinSkattMain.Instance.FileName;
            WinSkattMain.Instance.BasInfo.Comments = GetXField(3000500);

            WinSkattMain.Instance.AppData.StatusAnstand = GetAnstand();
            WinSkattMain.Instance.AppData.LamnasViaSRU = GetXField(3000906) == "X" ? true : false;
            WinSkattMain.Instance.AppData.SRULamnad = GetXField(3000907) == "X" ? true : false;

            WinSkattMain.Instance.AppData.DatumAnstandEnligtPlan = GetXField(3000024);
            WinSkattMain.Instance.AppData.DatumAnstandIndividuellt = GetXField(3000025);
            WinSkattMain.Instance.AppData.DatumAnstandSokt = GetXField(3000026);
            WinSkattMain.Instance.AppData.DatumSRULamnad = GetXField(3000027);
            WinSkattMain.Instance.AppData.DatumAnstandSokt = GetXField(3000026);

            WinSkattMain.Instance.AppData.Status = GetStatus();
            WinSkattMain.Instance.AppData.DatumPoborjad = GetXField(3000028);
            WinSkattMain.Instance.AppData.DatumFardig = GetXField(3000029);
            WinSkattMain.Instance.AppData.DatumHosKlient = GetXField(3000030);
            WinSkattMain.Instance.AppData.DatumUnderskriven = GetXField(3000031);
            WinSkattMain.Instance.AppData.DatumTillSKM = GetXField(3000032);

            WinSkattMain.GetTypeOfDeclaration(GetXField(3000004));

            // Only while this dialog holds the lock: the database rows are written if noted in WK,
            // the client is unlocked, and the difference flag is cleared because the data now
            // match.
            if (dbConnected && !WinSkattMain.Instance.ClientLockedExternally)
            {
                if (WinSkattMain.Instance.AppData.NotWK)
                {
                    SetFTGInfoToDataBase();
                }

                DataBase.UnLockClient(GetXField(3000004));

                WinSkattMain.Instance.DifferenceBasuppgifter = false;
            }

            #region MERGE
            // After saving, the form behind the dialog is refreshed. A worksheet in the FORMS
            // series is reprocessed and summed. Form 1 page 1000 rebuilds the declaration check,
            // warnings and comment tree. Form 801 is reprocessed. With no active form, form 1 is
            // shown.
            if (WinSkattMain.Instance.ActiveForm != null)
            {
                WinSkattMain.Instance.StatusInitialized(null, null);

                if (CoreInfo.ApplicationInfo.FormInfo.GetSerie(WinSkattMain.Instance.ActiveForm.FormNo) == (long)FormInformation.FormInfo.Serie.FORMS)
                {
                    WinSkattFormWorksheet TempForm = (WinSkattFormWorksheet)WinSkattMain.Instance.ActiveForm;
                    TempForm.PreProcessForm();
                    TempForm.SumAll();
                    TempForm.UpdateCtrls();
                }
                else if (WinSkattMain.Instance.ActiveForm.FormNo == 1)
                {
                    if (WinSkattMain.Instance.ActiveForm.PageNo == 1000)
                    {
                        WinSkattMain.Instance.ActiveForm.UpdateStatusOnDeklarationsKontroll();
                        WinSkattWarningManager.WinSkattWarningManager.Instance.ReInitialize();
                        P_BILAGEHANTERARE_1_Init.GetActiveForm().UpdateCommentTreeView();
                        P_BILAGEHANTERARE_1_Init.GetActiveForm().PopulateDeklarationskontroll();
                    }
                }
                else if (WinSkattMain.Instance.ActiveForm.FormNo == 801)
                {
                    WinSkattGeneralFormWorksheet TempForm = (WinSkattGeneralFormWorksheet)WinSkattMain.Instance.ActiveForm;
                    TempForm.PreProcessForm();
                    TempForm.UpdateCtrls();
                }
            }
            else
            {
                WinSkattMain.Instance.ShowForm(1, 1);
            }

            // An open tax-calculation dialog receives the INK1 values and is flagged for
            // recalculation.
            if (WinSkattMain.Instance.SkatteberakningDialogOpen)
            {
                if (GetXField(3000013) == "INK1")
                {
                    WinSkattMain.Instance.AnyForm.SetValuesToSB(1);
                }

                // Update skatteberäkning
                SkatteberakningMain.Skatteberakning.UpdateBerakning = true;
            }
            #endregion
            WinSkattMain.Instance.SetInitialTimersIfDirty();
            WinSkattMain.Instance.ShowScaleSlider(true);
        }
        //-----------------------------------------------------------------------

        #endregion

        private void SetTaxValues()
        {
            // Without the tax text boxes (before SetupControls), nothing is computed.
            if (KOMMUNALSKATT == null || KOMMUNALSKATT == null || BEGRAVNINGSAVGIFT == null)
            {
                return;
            }

            // Starts from the private rates. With own rates, the text boxes replace them; the
            // private fields themselves are left unchanged.
            double kommunskatt = KommmunSkatt;
            double kyrkoskatt = Kyrkoavgift;
            double begravningsavgift = BegravningsSkatt;

            bool diedBeforeTaxYear = DodsArBeforeCurrentBeskattningsar();

            // With custom rates, the values are read from the text boxes rather than from the
            // lookup. A box that does not hold a number after '.' is replaced with ',' counts as
            // 0.
            if (GetXField(3000905) == "X")
            {
                EnableControls(true, new long[] { 3000020, 3000021, 3000022 });
                Double.TryParse(FormatString.SetNoOfDecimals(KOMMUNALSKATT.Text.Replace('.', ','), 3), out kommunskatt);
                Double.TryParse(FormatString.SetNoOfDecimals(KYRKOAVGIFT.Text.Replace('.', ','), 3), out kyrkoskatt);
                Double.TryParse(FormatString.SetNoOfDecimals(BEGRAVNINGSAVGIFT.Text.Replace('.', ','), 3), out begravningsavgift);
                // A death year before the tax year disables the church and burial fields even with
                // own rates.
                if (diedBeforeTaxYear)
                {
                    EnableControls(false, new long[] { 3000021, 3000022 });
                }
            }
            else
            {
                EnableControls(false, new long[] { 3000020, 3000021, 3000022 });
            }

            // A member pays all three rates. A non-member gets a church fee of "0,000", and the
            // total is municipal plus burial. For example, with 32.12, 1.03 and 0.25, a member's
            // total is 33.40 and a non-member's 32.37, each shown with three decimals.
            if (GetXField(3000908) == "X")
            {
                KOMMUNALSKATT.Text = FormatString.SetNoOfDecimals(FormatString.DoubleToString(kommunskatt), 3);
                KYRKOAVGIFT.Text = FormatString.SetNoOfDecimals(FormatString.DoubleToString(kyrkoskatt), 3);
                BEGRAVNINGSAVGIFT.Text = FormatString.SetNoOfDecimals(FormatString.DoubleToString(begravningsavgift), 3);
                TOTAL_SKATT.Text = FormatString.SetNoOfDecimals(FormatString.DoubleToString(kommunskatt + kyrkoskatt + begravningsavgift), 3);
                SetField(3000020, FormatString.SetNoOfDecimals(FormatString.DoubleToString(kommunskatt), 3));
                SetField(3000021, FormatString.SetNoOfDecimals(FormatString.DoubleToString(kyrkoskatt), 3));
                SetField(3000022, FormatString.SetNoOfDecimals(FormatString.DoubleToString(begravningsavgift), 3));
                SetField(3000023, FormatString.SetNoOfDecimals(FormatString.DoubleToString(kommunskatt + kyrkoskatt + begravningsavgift), 3));
            }
            else
            {
                KOMMUNALSKATT.Text = FormatString.SetNoOfDecimals(FormatString.DoubleToString(kommunskatt), 3);
                KYRKOAVGIFT.Text = "0,000";
                BEGRAVNINGSAVGIFT.Text = FormatString.SetNoOfDecimals(FormatString.DoubleToString(begravningsavgift), 3);
                TOTAL_SKATT.Text = FormatString.SetNoOfDecimals(FormatString.DoubleToString(kommunskatt + begravningsavgift), 3);
                SetField(3000020, FormatString.SetNoOfDecimals(FormatString.DoubleToString(kommunskatt), 3));
                SetField(3000021, "0,000");
                SetField(3000022, FormatString.SetNoOfDecimals(FormatString.DoubleToString(begravningsavgift), 3));
                SetField(3000023, FormatString.SetNoOfDecimals(FormatString.DoubleToString(kommunskatt + begravningsavgift), 3));
            }

            // A death year before the tax year overrides the branch above: only the municipal rate
            // remains. With the numbers above, the total becomes 32.12 in both cases.
            if (diedBeforeTaxYear)
            {
                KOMMUNALSKATT.Text = FormatString.SetNoOfDecimals(FormatString.DoubleToString(kommunskatt), 3);
                KYRKOAVGIFT.Text = "0,000";
                BEGRAVNINGSAVGIFT.Text = "0,000";
                TOTAL_SKATT.Text = FormatString.SetNoOfDecimals(FormatString.DoubleToString(kommunskatt), 3);
                SetField(3000020, FormatString.SetNoOfDecimals(FormatString.DoubleToString(kommunskatt), 3));
                SetField(3000021, "0,000");
                SetField(3000022, "0,000");
                SetField(3000023, FormatString.SetNoOfDecimals(FormatString.DoubleToString(kommunskatt), 3));
            }

            UpdateCtrls();
        }

        /// <summary>
        /// True only for a parsed year from 1 to 2011. An empty or non-numeric field parses as 0
        /// and gives false, as does 2012 or later.
        /// </summary>
        private bool DodsArBeforeCurrentBeskattningsar()
        {
            int civilYear = 0;
            int.TryParse(GetXField(3000664), out civilYear);

            if (civilYear < 2012 && civilYear > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Closes the dialog without copying or unlocking anything.
        /// </summary>
        private void Avbryt(object sender, RoutedEventArgs e)
        {
            CloseDialog(this.Canvas);
        }

        private void Import(object sender, RoutedEventArgs e)
        {
            // Marks the routed event as handled so it goes no further; no import happens here.
            e.Handled = true;
        }
        
        /// <summary>
        /// Accepts an 8-digit date without dashes only when the year is above 999, the month is 1
        /// to 12 and the day exists in that month. For example, day 30 of February fails because
        /// DaysInMonth returns 28 or 29.
        /// </summary>
        public static bool GetIsDateValidFormat(string date) // YYYYMMDD
        {
            int testInt;

            if (date.Length == 8 && !date.Contains("-")) // YYYYMMDD
            {
                if (int.TryParse(date, out testInt))
                {
                    string year = date.Substring(0, 4);
                    if (int.Parse(year) > 999)
                    {
                        string month = date.Substring(4, 2);
                        if (int.Parse(month) > 0 && int.Parse(month) <= 12)
                        {
                            string day = date.Substring(6, 2);
                            int daysInMonth = DateTime.DaysInMonth(int.Parse(year), int.Parse(month));
                            if (int.Parse(day) > 0 && int.Parse(day) <= daysInMonth)
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        private void CheckPrelSkatt()
        {
            // Characters 13 to 16 of the 17-character period are the end month and day, so "0630"
            // gives 630, which selects 6 boxes. Callers must ensure the text is at least 17
            // characters long.
            long endMonthDay = FormatString.StringToLong(RAKEN.Text.Substring(13, 4));
            int noOfTextBoxes = 12; //Rakenskapsperioden är 12 månader bred
            int noOfTextBoxesPrev = PreliminarSkatt.numberofTextBoxes;

            // End month-day ranges map to box counts: up to 0430 gives 4, up to 0630 gives 6, up
            // to 0831 gives 8, and up to 1231 gives 12. A value in the gaps between ranges keeps
            // the default 12.
            if (endMonthDay >= 101 && endMonthDay <= 430)
            {
                noOfTextBoxes = 4;
            }
            else if (endMonthDay >= 501 && endMonthDay <= 630)
            {
                noOfTextBoxes = 6;
            }
            else if (endMonthDay >= 701 && endMonthDay <= 831)
            {
                noOfTextBoxes = 8;
            }
            else if (endMonthDay >= 901 && endMonthDay <= 1231)
            {
                noOfTextBoxes = 12;
            }

            // Nothing changes unless the box count differs from the stored count and form 935,
            // 939 or 370 exists. The stored count is only updated inside this branch, so a change
            // seen while all of them are missing is evaluated again on the next edit.
            if (noOfTextBoxes != noOfTextBoxesPrev && (WinSkattMain.Instance.AnyForm.FormExist(935, 1)
                || WinSkattMain.Instance.AnyForm.FormExist(939, 1) || WinSkattMain.Instance.AnyForm.FormExist(370, 1)))
            {
                //Hitta och modifiera
                if (WinSkattMain.Instance.AnyForm.FormExist(935, 1))
                {
                    UpdatePreliminarForINK2(noOfTextBoxes);
                }
                if (WinSkattMain.Instance.AnyForm.FormExist(939, 1))
                {
                    UpdatePreliminarForINK3(noOfTextBoxes);
                }
                if (WinSkattMain.Instance.AnyForm.FormExist(370, 1))
                {
                    UpdatePreliminarForINK4(noOfTextBoxes);
                }

                PreliminarSkatt.numberofTextBoxes = noOfTextBoxes;

                /*Simulera EventProcessControls för WinSkattGeneralForm, via
                SkatteberakningMain.Skatteberakning.SumAll(Slutligdialogen == true)
                */
                if (WinSkattMain.Instance.SkatteberakningDialogOpen)
                {
                    SkatteberakningMain.Skatteberakning.UpdateDialogBerakning = true;
                }
                else
                {
                    SkatteberakningMain.Skatteberakning.SumAll(true);
                }
            }
        }

        /// <summary>
        /// Trims the preliminary-tax months on form 935 (and silently on form 937, if present) to
        /// the given count, then writes the sum of the kept cells to field 935020014. For example,
        /// with 4, cells 005 to 012 are emptied and 001 to 004 plus 013 are summed. A count of 12
        /// changes nothing.
        /// </summary>
        private void UpdatePreliminarForINK2(int number)
        {
            if (number == 4)
            {
                if (WinSkattMain.Instance.AnyForm.IsAnythingInFields(1, new long[] { 935020005, 935020006, 935020007, 935020008, 935020009, 935020010, 935020011, 935020012 }))
                {
                    QuickMessage.Show("Du har fyllt i prelimimär skatt för perioden Jun 12 - Jan 13. Denna nollas p.g.a det angivna räkenskapsåret.", QuickMessage.Image.Information);
                    WinSkattMain.Instance.AnyForm.EmptyFields(1, new long[] { 935020005, 935020006, 935020007, 935020008, 935020009, 935020010, 935020011, 935020012 });
                    WinSkattMain.Instance.AnyForm.SetField(935020014, WinSkattMain.Instance.AnyForm.SumFields("1", new long[] { 935020001, 935020002, 935020003, 935020004, 935020013 }), 1);
                }
                if (WinSkattMain.Instance.AnyForm.FormExist(937, 1))
                {
                    if (WinSkattMain.Instance.AnyForm.IsAnythingInFields(1, new long[] { 937020005, 937020006, 937020007, 937020008, 937020009, 937020010, 937020011, 937020012 }))
                    {
                        WinSkattMain.Instance.AnyForm.EmptyFields(1, new long[] { 937020005, 937020006, 937020007, 937020008, 937020009, 937020010, 937020011, 937020012 });
                        WinSkattMain.Instance.AnyForm.SetField(937020014, WinSkattMain.Instance.AnyForm.SumFields("1", new long[] { 937020001, 937020002, 937020003, 937020004, 937020013 }), 1);
                    }
                }
            }
            else if (number == 6)
            {
                // With 6 boxes, cells 007 to 012 are emptied, and 001 to 006 plus 013 form the new
                // sum.
                if (WinSkattMain.Instance.AnyForm.IsAnythingInFields(1, new long[] { 935020007, 935020008, 935020009, 935020010, 935020011, 935020012 }))
                {
                    QuickMessage.Show("Du har fyllt i prelimimär skatt för perioden Aug 12 - Jan 13. Denna nollas p.g.a det angivna räkenskapsåret.", QuickMessage.Image.Information);
                    WinSkattMain.Instance.AnyForm.EmptyFields(1, new long[] { 935020007, 935020008, 935020009, 935020010, 935020011, 935020012 });
                    WinSkattMain.Instance.AnyForm.SetField(935020014, WinSkattMain.Instance.AnyForm.SumFields("1", new long[] { 935020001, 935020002, 935020003, 935020004, 935020005, 935020006, 935020013 }), 1);
                }
                if (WinSkattMain.Instance.AnyForm.FormExist(937, 1))
                {
                    if (WinSkattMain.Instance.AnyForm.IsAnythingInFields(1, new long[] { 937020007, 937020008, 937020009, 937020010, 937020011, 937020012 }))
                    {
                        WinSkattMain.Instance.AnyForm.EmptyFields(1, new long[] { 937020007, 937020008, 937020009, 937020010, 937020011, 937020012 });
                        WinSkattMain.Instance.AnyForm.SetField(937020014, WinSkattMain.Instance.AnyForm.SumFields("1", new long[] { 937020001, 937020002, 937020003, 937020004, 937020005, 937020006, 937020013 }), 1);
                    }
                }
            }
            else if (number == 8)
            {
                // With 8 boxes, cells 009 to 012 are emptied, and 001 to 008 plus 013 form the new
                // sum.
                if (WinSkattMain.Instance.AnyForm.IsAnythingInFields(1, new long[] { 935020009, 935020010, 935020011, 935020012 }))
                {
                    QuickMessage.Show("Du har fyllt i prelimimär skatt för perioden Okt 12 - Jan 13. Denna nollas p.g.a det angivna räkenskapsåret.", QuickMessage.Image.Information);
                    WinSkattMain.Instance.AnyForm.EmptyFields(1, new long[] { 935020009, 935020010, 935020011, 935020012 });
                    WinSkattMain.Instance.AnyForm.SetField(935020014, WinSkattMain.Instance.AnyForm.SumFields("1", new long[] { 935020001, 935020002, 935020003, 935020004, 935020005, 935020006, 935020007, 935020008, 935020013 }), 1);
                }
                if (WinSkattMain.Instance.AnyForm.FormExist(937, 1))
                {
                    if (WinSkattMain.Instance.AnyForm.IsAnythingInFields(1, new long[] { 937020009, 937020010, 937020011, 937020012 }))
                    {
                        WinSkattMain.Instance.AnyForm.EmptyFields(1, new long[] { 937020009, 937020010, 937020011, 937020012 });
                        WinSkattMain.Instance.AnyForm.SetField(937020014, WinSkattMain.Instance.AnyForm.SumFields("1", new long[] { 937020001, 937020002, 937020003, 937020004, 937020005, 937020006, 937020007, 937020008, 937020013 }), 1);
                    }
                }
            }
        }

        /// <summary>
        /// The same trimming as for INK2, applied to form 939 and, when present, form 941, with
        /// totals in 939020014 and 941020014. The message appears only for form 939.
        /// </summary>
        private void UpdatePreliminarForINK3(int number)
        {
            if (number == 4)
            {
                if (WinSkattMain.Instance.AnyForm.IsAnythingInFields(1, new long[] { 939020005, 939020006, 939020007, 939020008, 939020009, 939020010, 939020011, 939020012 }))
                {
                    QuickMessage.Show("Du har fyllt i prelimimär skatt för perioden Jun 12 - Jan 13. Denna nollas p.g.a det angivna räkenskapsåret.", QuickMessage.Image.Information);
                    WinSkattMain.Instance.AnyForm.EmptyFields(1, new long[] { 939020005, 939020006, 939020007, 939020008, 939020009, 939020010, 939020011, 939020012 });
                    WinSkattMain.Instance.AnyForm.SetField(939020014, WinSkattMain.Instance.AnyForm.SumFields("1", new long[] { 939020001, 939020002, 939020003, 939020004, 939020013 }), 1);
                }
                if (WinSkattMain.Instance.AnyForm.FormExist(941, 1))
                {
                    if (WinSkattMain.Instance.AnyForm.IsAnythingInFields(1, new long[] { 941020005, 941020006, 941020007, 941020008, 941020009, 941020010, 941020011, 941020012 }))
                    {
                        WinSkattMain.Instance.AnyForm.EmptyFields(1, new long[] { 941020005, 941020006, 941020007, 941020008, 941020009, 941020010, 941020011, 941020012 });
                        WinSkattMain.Instance.AnyForm.SetField(941020014, WinSkattMain.Instance.AnyForm.SumFields("1", new long[] { 941020001, 941020002, 941020003, 941020004, 941020013 }), 1);
                    }
                }
            }
            else if (number == 6)
            {
                if (WinSkattMain.Instance.AnyForm.IsAnythingInFields(1, new long[] { 939020007, 939020008, 939020009, 939020010, 939020011, 939020012 }))
                {
                    QuickMessage.Show("Du har fyllt i prelimimär skatt för perioden Aug 12 - Jan 13. Denna nollas p.g.a det angivna räkenskapsåret.", QuickMessage.Image.Information);
                    WinSkattMain.Instance.AnyForm.EmptyFields(1, new long[] { 939020007, 939020008, 939020009, 939020010, 939020011, 939020012 });
                    WinSkattMain.Instance.AnyForm.SetField(939020014, WinSkattMain.Instance.AnyForm.SumFields("1", new long[] { 939020001, 939020002, 939020003, 939020004, 939020005, 939020006, 939020013 }), 1);
                }
                if (WinSkattMain.Instance.AnyForm.FormExist(941, 1))
                {
                    if (WinSkattMain.Instance.AnyForm.IsAnythingInFields(1, new long[] { 941020007, 941020008, 941020009, 941020010, 941020011, 941020012 }))
                    {
                        WinSkattMain.Instance.AnyForm.EmptyFields(1, new long[] { 941020007, 941020008, 941020009, 941020010, 941020011, 941020012 });
                        WinSkattMain.Instance.AnyForm.SetField(941020014, WinSkattMain.Instance.AnyForm.SumFields("1", new long[] { 941020001, 941020002, 941020003, 941020004, 941020005, 941020006, 941020013 }), 1);
                    }
                }
            }
            else if (number == 8)
            {
                if (WinSkattMain.Instance.AnyForm.IsAnythingInFields(1, new long[] { 939020009, 939020010, 939020011, 939020012 }))
                {
                    QuickMessage.Show("Du har fyllt i prelimimär skatt för perioden Okt 12 - Jan 13. Denna nollas p.g.a det angivna räkenskapsåret.", QuickMessage.Image.Information);
                    WinSkattMain.Instance.AnyForm.EmptyFields(1, new long[] { 939020009, 939020010, 939020011, 939020012 });
                    WinSkattMain.Instance.AnyForm.SetField(939020014, WinSkattMain.Instance.AnyForm.SumFields("1", new long[] { 939020001, 939020002, 939020003, 939020004, 939020005, 939020006, 939020007, 939020008, 939020013 }), 1);
                }
                if (WinSkattMain.Instance.AnyForm.FormExist(941, 1))
                {
                    if (WinSkattMain.Instance.AnyForm.IsAnythingInFields(1, new long[] { 941020009, 941020010, 941020011, 941020012 }))
                    {
                        WinSkattMain.Instance.AnyForm.EmptyFields(1, new long[] { 941020009, 941020010, 941020011, 941020012 });
                        WinSkattMain.Instance.AnyForm.SetField(941020014, WinSkattMain.Instance.AnyForm.SumFields("1", new long[] { 941020001, 941020002, 941020003, 941020004, 941020005, 941020006, 941020007, 941020008, 941020013 }), 1);
                    }
                }
            }
        }

        /// <summary>
        /// Trims form 370 and, when present, form 375, whose cells run 101 to 111 with 100 counted
        /// last. With 4 boxes, cells 105 to 111 and 100 are emptied, and 101 to 104 plus 112 are
        /// summed into field 370000032 or 375000032.
        /// </summary>
        private void UpdatePreliminarForINK4(int number)
        {
            if (number == 4)
            {
                if (WinSkattMain.Instance.AnyForm.IsAnythingInFields(1, new long[] { 370000105, 370000106, 370000107, 370000108, 370000109, 370000110, 370000111, 370000100 }))
                {
                    QuickMessage.Show("Du har fyllt i prelimimär skatt för perioden Jun 12 - Jan 13. Denna nollas p.g.a det angivna räkenskapsåret.", QuickMessage.Image.Information);
                    WinSkattMain.Instance.AnyForm.EmptyFields(1, new long[] { 370000105, 370000106, 370000107, 370000108, 370000109, 370000110, 370000111, 370000100 });
                    WinSkattMain.Instance.AnyForm.SetField(370000032, WinSkattMain.Instance.AnyForm.SumFields("1", new long[] { 370000101, 370000102, 370000103, 370000104, 370000112 }), 1);
                }
                if (WinSkattMain.Instance.AnyForm.FormExist(375, 1))
                {
                    if (WinSkattMain.Instance.AnyForm.IsAnythingInFields(1, new long[] { 375000105, 375000106, 375000107, 375000108, 375000109, 375000110, 375000111, 375000100 }))
                    {
                        WinSkattMain.Instance.AnyForm.EmptyFields(1, new long[] { 375000105, 375000106, 375000107, 375000108, 375000109, 375000110, 375000111, 375000100 });
                        WinSkattMain.Instance.AnyForm.SetField(375000032, WinSkattMain.Instance.AnyForm.SumFields("1", new long[] { 375000101, 375000102, 375000103, 375000104, 375000112}), 1);
                    }
                }
            }
            else if (number == 6)
            {
                // With 6 boxes, cells 107 to 111 and 100 are emptied, and 101 to 106 plus 112 are
                // summed.
                if (WinSkattMain.Instance.AnyForm.IsAnythingInFields(1, new long[] { 370000107, 370000108, 370000109, 370000110, 370000111, 370000100 }))
                {
                    QuickMessage.Show("Du har fyllt i prelimimär skatt för perioden Aug 12 - Jan 13. Denna nollas p.g.a det angivna räkenskapsåret.", QuickMessage.Image.Information);
                    WinSkattMain.Instance.AnyForm.EmptyFields(1, new long[] { 370000107, 370000108, 370000109, 370000110, 370000111, 370000100 });
                    WinSkattMain.Instance.AnyForm.SetField(370000032, WinSkattMain.Instance.AnyForm.SumFields("1", new long[] { 370000101, 370000102, 370000103, 370000104, 370000105, 370000106, 370000112 }), 1);
                }
                if (WinSkattMain.Instance.AnyForm.FormExist(375, 1))
                {
                    if (WinSkattMain.Instance.AnyForm.IsAnythingInFields(1, new long[] { 375000107, 375000108, 375000109, 375000110, 375000111, 375000100 }))
                    {
                        WinSkattMain.Instance.AnyForm.EmptyFields(1, new long[] { 375000107, 375000108, 375000109, 375000110, 375000111, 375000100 });
                        WinSkattMain.Instance.AnyForm.SetField(375000032, WinSkattMain.Instance.AnyForm.SumFields("1", new long[] { 375000101, 375000102, 375000103, 375000104, 375000105, 375000106, 375000112 }), 1);
                    }
                }
            }
            else if (number == 8)
            {
                // With 8 boxes, cells 109 to 111 and 100 are emptied, and 101 to 108 plus 112 are
                // summed.
                if (WinSkattMain.Instance.AnyForm.IsAnythingInFields(1, new long[] { 370000109, 370000110, 370000111, 370000100 }))
                {
                    QuickMessage.Show("Du har fyllt i prelimimär skatt för perioden Okt 12 - Jan 13. Denna nollas p.g.a det angivna räkenskapsåret.", QuickMessage.Image.Information);
                    WinSkattMain.Instance.AnyForm.EmptyFields(1, new long[] { 370000109, 370000110, 370000111, 370000100 });
                    WinSkattMain.Instance.AnyForm.SetField(370000032, WinSkattMain.Instance.AnyForm.SumFields("1", new long[] { 370000101, 370000102, 370000103, 370000104, 370000105, 370000106, 370000107, 370000108, 370000112 }), 1);
                }
                if (WinSkattMain.Instance.AnyForm.FormExist(375, 1))
                {
                    if (WinSkattMain.Instance.AnyForm.IsAnythingInFields(1, new long[] { 375000109, 375000110, 375000111, 375000100 }))
                    {
                        WinSkattMain.Instance.AnyForm.EmptyFields(1, new long[] { 375000109, 375000110, 375000111, 375000100 });
                        WinSkattMain.Instance.AnyForm.SetField(375000032, WinSkattMain.Instance.AnyForm.SumFields("1", new long[] { 375000101, 375000102, 375000103, 375000104, 375000105, 375000106, 375000107, 375000108, 375000112 }), 1);
                    }
                }
            }
        }

        public void RichTextBoxSetMaxLength(object sender, KeyEventArgs e)
        {
            // The 252-character cap matches the truncation applied when comments are loaded.
            MainForm.RichTextBox_SetMaxLength(sender, e, 252);
        }
    }
}
