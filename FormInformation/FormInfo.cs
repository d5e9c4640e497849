/*
 * Answers the shared CoreInfo.CoreInfo questions about this program's forms: which worksheet name
 * goes with which form number, which series and sub series a number belongs to, which tab and page
 * labels to show, and which existing form a new form is linked under. The constructor fills a
 * name-to-number table through InitializeWorksheetList, and the name, number and index lookups
 * scan it in order, so it must be filled before they are used. Most other answers are fixed
 * switches on the form number. Only GetFatherFormNo reads live form instances from
 * WinSkattMain.Instance, and it may show dialogs or create a form before returning.
 */
using System.Collections.Generic;
using System;

namespace FormInformation
{
    /// <summary>
    /// Almost every answer here is a switch keyed by form number, and the same numbers recur across
    /// GetSerie, GetSubSerie, IsMultiple, the tab-ID methods and GetFatherFormNo. A new form number
    /// therefore usually needs entries in several of these switches as well as a row in the
    /// worksheet table.
    /// </summary>
    public class FormInfo : CoreInfo.CoreInfo
    {
        #region Enums
        /// <summary>
        /// Member values are the numbers GetSerie returns. MultOK, IsTabHidden and both tab-ID
        /// methods cast that long to int and then to Serie, so a number with no member here reaches
        /// the default path of those switches.
        /// </summary>
        public enum Serie
        {
            /// <summary>
            /// GetSerie returns 0 for 3, 226, 773, 956 and 957.
            /// </summary>
            DIALOGS = 0,
            /// <summary>
            /// GetSerie returns this value for every number it does not list.
            /// </summary>
            FORMS = 1,
            /// <summary>
            /// MultOK refuses several instances of forms in this series, and the tab-ID methods
            /// pick their tab from a separate list of these numbers.
            /// </summary>
            GENERALFORMS = 2,
            /// <summary>
            /// IsTabHidden hides the tabs of this series together with GENERALFORMS.
            /// </summary>
            SPECIALFORMS = 3,
            /// <summary>
            /// GetSerie as written never returns 4, so no form number maps to this member.
            /// </summary>
            DIALOGFORM = 4,
            /// <summary>
            /// Since ENCL equals FORMS, a switch cannot list both as separate case labels; the
            /// compiler rejects the duplicate value.
            /// </summary>
            ENCL = FORMS        // the enclosures: the ordinary forms (series 1)
        }

        //Dessa enums används för att räkna ut MainTabCtrlID
        public enum SubSerie
        {
            /// <summary>
            /// GetSubSerie returns one of these members, and SERIE_1 is its starting value for
            /// every number not listed in its switch.
            /// </summary>
            SERIE_1 = 0,
            SERIE_2 = 1,
            SERIE_3 = 2,
            SERIE_4 = 3,
            SERIE_5 = 4,
            /// <summary>
            /// Sharing the value of SERIE_1, SINGLE_FILE compares equal to it, so a test for
            /// SINGLE_FILE also matches every result GetSubSerie left at SERIE_1.
            /// </summary>
            SINGLE_FILE = SERIE_1   // the forms GetSubSerie lists under no other sub series
        }

        /// <summary>
        /// Each entry is a two-element array: index 0 is the worksheet name, index 1 the form
        /// number written as decimal text. The lookups parse index 1 with Int64.Parse on each
        /// visit, so a row with non-numeric text would throw FormatException once a scan reached
        /// it. Field initializers run before base(), so the list already exists, though it may
        /// still be empty, if a lookup is reached during the base constructor.
        /// </summary>
        private List<string[]> worksheetList = new List<string[]>();

        #endregion Enums

        #region Initiate
        /// <summary>
        /// Fills the worksheet table after the base constructor has run. Until this has happened
        /// the lookups below give their not-found results: 0, empty text or -1.
        /// </summary>
        public FormInfo()
            : base()
        {
            // InitializeWorksheetList replaces the list instead of appending to it, so calling it
            // again resets the table to the same rows rather than duplicating them.
            InitializeWorksheetList();
        }
        #endregion Initiate

        #region Methods
        /// <summary>
        /// No form number is reported as XBRL; the argument is not read.
        /// </summary>
        public override bool IsXBRL(long formNo)
        {
            return false;
        }

        /// <summary>
        /// Nothing in this program limits shortcuts to some forms, so every form number is
        /// accepted, as in IsFormValid.
        /// </summary>
        public override bool IsShortcutValid(long formNo)
        {
            return true;
        }

        /// <summary>
        /// Turns a worksheet name into the label shown to the user. The name is first mapped to its
        /// form number through the worksheet table. A few numbers get a fixed label from the
        /// switch, and every other name, including one missing from the table, falls through to the
        /// prefix strip below.
        /// </summary>
        public override string GetVisualFormName(string name)
        {
            // An unknown name yields 0. That matches no case, so the name is handled like any
            // ordinary name by the Substring step.
            long formNo = this.GetWorksheetNo(name);

            switch (formNo)
            {
                // egenskapsbegrepp
                case 547:
                    // Each fixed label replaces the stripped name; for 547 ("P_BAAB") the strip
                    // alone would give "BAAB", which differs only by letter case.
                    return "BAAb";

                case 846:
                    return "DEB.F";

                case 770:
                    return "Lönekrav";

                case 780:
                    return "Utdelningsutrymme besk.år 2012";

                case 784:
                    return "Utdelningsutrymme besk.år 2013";

                // Dialogblanketter
                case 750:
                    return "Aktuell portfölj";

                case 125:
                    return "Användarinfo";

                case 142:
                    return "Följebrev";

                // Four worksheet numbers share one label here, so this label alone cannot be
                // turned back into a single worksheet name.
                case 143:
                case 144:
                case 146:
                case 147:
                    return "Checklista";
            }

            // Drops the first two characters, which in every table row is the P_ prefix: "P_K4"
            // becomes "K4". A name of two characters or fewer gives empty text. A null name
            // matches no row, so GetWorksheetNo returns 0, and the code then throws at
            // name.Length.
            if (name.Length > 2)
                return name.Substring(2);
            else
                return "";
        }

        /// <summary>
        /// Returns a new list holding only the names, in table order, so position i in the result
        /// matches the index GetWorksheetIndex reports for that row. Changing the returned list
        /// does not touch the table.
        /// </summary>
        public override List<string> GetWorksheetNameList()
        {
            List<string> list = new List<string>();

            for (int i = 0; i < worksheetList.Count; i++)
            {
                list.Add(worksheetList[i][0]);
            }

            return list;
        }

        /// <summary>
        /// Rebuilds the name-to-number table. Row order matters: the lookups scan from the top and
        /// stop at the first match, so if a name or number appeared twice, only its earlier row
        /// could be found. Inserting rows also shifts the positions GetWorksheetIndex reports for
        /// every row below them.
        /// </summary>
        public override void InitializeWorksheetList()
        {
            worksheetList = new List<string[]>();

            // Every name carries the P_ prefix. GetVisualFormName strips it by position and
            // GetFatherFormNo removes it with Replace when it builds dialog text, so a new row
            // without it would show with its first two characters cut off.
            worksheetList.Add(new string[] { "P_FR", "265" });
            worksheetList.Add(new string[] { "P_KL", "535" });
            worksheetList.Add(new string[] { "P_RU", "266" });
            worksheetList.Add(new string[] { "P_1", "102" });
            worksheetList.Add(new string[] { "P_1M", "103" });
            worksheetList.Add(new string[] { "P_2", "135" });
            worksheetList.Add(new string[] { "P_R2", "136" });
            worksheetList.Add(new string[] { "P_2S", "137" });
            worksheetList.Add(new string[] { "P_2005", "126" });
            worksheetList.Add(new string[] { "P_3", "190" });
            worksheetList.Add(new string[] { "P_R3", "191" });
            worksheetList.Add(new string[] { "P_3S", "202" });
            worksheetList.Add(new string[] { "P_3K", "203" });
            worksheetList.Add(new string[] { "P_3SU", "204" });
            worksheetList.Add(new string[] { "P_4", "140" });
            worksheetList.Add(new string[] { "P_R4", "141" });
            worksheetList.Add(new string[] { "P_4S", "209" });
            worksheetList.Add(new string[] { "P_4DU", "145" });
            worksheetList.Add(new string[] { "P_K2", "240" });
            worksheetList.Add(new string[] { "P_K4", "225" });
            // 226 is one of the few numbers GetSerie puts in the DIALOGS series, so GetTabCtrl_ID
            // returns empty text for it.
            worksheetList.Add(new string[] { "P_K4DIALOG", "226" });
            worksheetList.Add(new string[] { "P_K5", "180" });
            worksheetList.Add(new string[] { "P_K6", "195" });
            worksheetList.Add(new string[] { "P_K7", "115" });
            worksheetList.Add(new string[] { "P_K8", "245" });
            worksheetList.Add(new string[] { "P_K10", "205" });
            worksheetList.Add(new string[] { "P_K10M", "211" });
            worksheetList.Add(new string[] { "P_K10A", "207" });
            worksheetList.Add(new string[] { "P_K12", "206" });
            worksheetList.Add(new string[] { "P_K13", "227" });
            worksheetList.Add(new string[] { "P_K15A", "120" });
            worksheetList.Add(new string[] { "P_K15B", "210" });
            worksheetList.Add(new string[] { "P_2110B", "208" });
            worksheetList.Add(new string[] { "P_2191", "198" });
            worksheetList.Add(new string[] { "P_2192", "199" });
            worksheetList.Add(new string[] { "P_2197", "181" });
            worksheetList.Add(new string[] { "P_2198", "228" });
            worksheetList.Add(new string[] { "P_2199", "110" });
            worksheetList.Add(new string[] { "P_NE", "187" });
            worksheetList.Add(new string[] { "P_NEA", "188" });
            worksheetList.Add(new string[] { "P_2150", "354" });
            worksheetList.Add(new string[] { "P_N3A", "196" });
            worksheetList.Add(new string[] { "P_N3B", "197" });
            worksheetList.Add(new string[] { "P_N4", "250" });
            worksheetList.Add(new string[] { "P_N7", "186" });
            worksheetList.Add(new string[] { "P_N8", "189" });
            worksheetList.Add(new string[] { "P_MOMS", "194" });
            worksheetList.Add(new string[] { "P_2196", "184" });
            worksheetList.Add(new string[] { "P_T1", "235" });
            worksheetList.Add(new string[] { "P_T2", "220" });
            worksheetList.Add(new string[] { "P_1110J", "510" });
            worksheetList.Add(new string[] { "P_1110R", "515" });
            worksheetList.Add(new string[] { "P_1150", "525" });
            worksheetList.Add(new string[] { "P_1200", "500" });
            worksheetList.Add(new string[] { "P_1200F", "526" });
            worksheetList.Add(new string[] { "P_1212", "505" });
            worksheetList.Add(new string[] { "P_1233", "330" });
            worksheetList.Add(new string[] { "P_BAA", "545" });
            worksheetList.Add(new string[] { "P_BAAB", "547" });
            worksheetList.Add(new string[] { "P_BAAHB", "548" });
            worksheetList.Add(new string[] { "P_BAT", "272" });
            worksheetList.Add(new string[] { "P_BSA", "270" });
            worksheetList.Add(new string[] { "P_BAR", "546" });
            worksheetList.Add(new string[] { "P_BSU", "820" });
            worksheetList.Add(new string[] { "P_BK10", "620" });
            worksheetList.Add(new string[] { "P_BFU", "613" });
            worksheetList.Add(new string[] { "P_BNE", "647" });
            worksheetList.Add(new string[] { "P_BRE", "185" });
            worksheetList.Add(new string[] { "P_FN6", "590" });
            worksheetList.Add(new string[] { "P_BN6", "585" });
            worksheetList.Add(new string[] { "P_BR", "586" });
            worksheetList.Add(new string[] { "P_BJA", "630" });
            worksheetList.Add(new string[] { "P_BRN", "589" });
            worksheetList.Add(new string[] { "P_BPF", "730" });
            worksheetList.Add(new string[] { "P_BPFAB", "830" });
            worksheetList.Add(new string[] { "P_BPBF", "604" });
            worksheetList.Add(new string[] { "P_IXTEREN", "595" });
            worksheetList.Add(new string[] { "P_BPN", "650" });
            worksheetList.Add(new string[] { "P_BBLS", "660" });
            worksheetList.Add(new string[] { "P_BPR", "618" });
            worksheetList.Add(new string[] { "P_BJB", "530" });
            worksheetList.Add(new string[] { "P_BPJ", "616" });
            worksheetList.Add(new string[] { "P_BSK", "555" });
            worksheetList.Add(new string[] { "P_BSKA", "970" });
            worksheetList.Add(new string[] { "P_BBF", "700" });
            worksheetList.Add(new string[] { "P_BDF", "710" });
            worksheetList.Add(new string[] { "P_BUFH", "565" });
            worksheetList.Add(new string[] { "P_BUFI", "575" });
            worksheetList.Add(new string[] { "P_BUFL", "570" });
            worksheetList.Add(new string[] { "P_BUFS", "560" });
            worksheetList.Add(new string[] { "P_SB1", "540" });
            worksheetList.Add(new string[] { "P_SB2", "542" });
            worksheetList.Add(new string[] { "P_18A", "351" });
            worksheetList.Add(new string[] { "P_18B", "352" });
            worksheetList.Add(new string[] { "P_18BE", "353" });
            worksheetList.Add(new string[] { "P_3700", "355" });
            worksheetList.Add(new string[] { "P_4305", "400" });
            worksheetList.Add(new string[] { "P_4318", "335" });
            worksheetList.Add(new string[] { "P_4350", "337" });
            worksheetList.Add(new string[] { "P_2010", "350" });
            worksheetList.Add(new string[] { "P_2011", "360" });
            worksheetList.Add(new string[] { "P_4805", "430" });
            worksheetList.Add(new string[] { "P_4805NY", "440" });
            worksheetList.Add(new string[] { "P_KOMP", "292" });
            worksheetList.Add(new string[] { "P_4813", "380" });
            worksheetList.Add(new string[] { "P_KUSAM", "422" });
            worksheetList.Add(new string[] { "P_KU10", "424" });
            worksheetList.Add(new string[] { "P_KU20", "420" });
            worksheetList.Add(new string[] { "P_KU25", "426" });
            worksheetList.Add(new string[] { "P_KU31", "423" });
            worksheetList.Add(new string[] { "P_2320", "421" });
            worksheetList.Add(new string[] { "P_EGEN", "200" });
            worksheetList.Add(new string[] { "P_EGEN2", "201" });
            worksheetList.Add(new string[] { "P_R22", "192" });
            worksheetList.Add(new string[] { "P_BERAKNINGSHJALP", "193" });
            worksheetList.Add(new string[] { "P_DEBABHB", "846" });
            worksheetList.Add(new string[] { "P_DEBFYS", "840" });
            worksheetList.Add(new string[] { "P_4301", "415" });
            worksheetList.Add(new string[] { "P_4302", "411" });
            worksheetList.Add(new string[] { "P_4303", "417" });
            worksheetList.Add(new string[] { "P_4893", "416" });
            worksheetList.Add(new string[] { "P_4313", "409" });
            worksheetList.Add(new string[] { "P_4313NY", "413" });
            worksheetList.Add(new string[] { "P_4314", "410" });
            worksheetList.Add(new string[] { "P_4314NY", "418" });
            worksheetList.Add(new string[] { "P_4315", "414" });
            worksheetList.Add(new string[] { "P_BN", "661" });
            worksheetList.Add(new string[] { "P_BNM", "662" });
            worksheetList.Add(new string[] { "P_4620", "412" });
            worksheetList.Add(new string[] { "P_FOLJEBREVREKO", "142" });
            worksheetList.Add(new string[] { "P_CHECKLISTAINK1", "143" });
            worksheetList.Add(new string[] { "P_CHECKLISTAINK2", "144" });
            worksheetList.Add(new string[] { "P_CHECKLISTAINK3", "146" });
            worksheetList.Add(new string[] { "P_CHECKLISTAINK4", "147" });
            // Form 1 is treated specially elsewhere: GetSerie puts it in series 2, GetPageName
            // gives it named pages, GetGeneralFormContextPanelName gives it a caption, and the tab
            // methods list it under FORM.
            worksheetList.Add(new string[] { "P_BILAGEHANTERARE", "1" });
            worksheetList.Add(new string[] { "P_FTGSBASUPPG", "3" });
            worksheetList.Add(new string[] { "P_SRUKONTROLL", "800" });
            worksheetList.Add(new string[] { "P_ANTECKNINGAR", "801" });
            worksheetList.Add(new string[] { "P_BAKGRUND", "999" });
            worksheetList.Add(new string[] { "P_FAABFORANDRING", "773" });
            worksheetList.Add(new string[] { "P_ANVANDARINFO", "125" });
            worksheetList.Add(new string[] { "P_BSCU", "905" });
            worksheetList.Add(new string[] { "P_BSD", "935" });
            worksheetList.Add(new string[] { "P_BSNE", "915" });
            worksheetList.Add(new string[] { "P_BSNYD", "937" });
            worksheetList.Add(new string[] { "P_SSCU", "920" });
            worksheetList.Add(new string[] { "P_SSD", "939" });
            worksheetList.Add(new string[] { "P_SSNE", "925" });
            worksheetList.Add(new string[] { "P_SSNYD", "941" });
            worksheetList.Add(new string[] { "P_SBCU", "900" });
            worksheetList.Add(new string[] { "P_SBNE", "910" });
            worksheetList.Add(new string[] { "P_SBD", "931" });
            worksheetList.Add(new string[] { "P_SBNYD", "933" });
            worksheetList.Add(new string[] { "P_ACK", "956" });
            worksheetList.Add(new string[] { "P_ACKNY", "957" });
            worksheetList.Add(new string[] { "P_SBKAPITAL", "987" });
            worksheetList.Add(new string[] { "P_BRFAVG", "988" });
            worksheetList.Add(new string[] { "P_SHCU", "370" });
            worksheetList.Add(new string[] { "P_SHNE", "375" });
            worksheetList.Add(new string[] { "P_AKTUELLPORTFOLJ", "750" });
            worksheetList.Add(new string[] { "P_K4VARDEPAPPER", "752" });
            worksheetList.Add(new string[] { "P_LONEKRAV", "770" });
            worksheetList.Add(new string[] { "P_FORETAGSLISTA", "771" });
            worksheetList.Add(new string[] { "P_UTD", "772" });
            worksheetList.Add(new string[] { "P_UTD2", "775" });
            worksheetList.Add(new string[] { "P_LON", "774" });
            worksheetList.Add(new string[] { "P_UTDELUTRYMME", "780" });
            worksheetList.Add(new string[] { "P_UTDELUTRYMME2", "784" });
            worksheetList.Add(new string[] { "P_UTD2005", "785" });
            worksheetList.Add(new string[] { "P_CHKWINFAAB", "778" });
            worksheetList.Add(new string[] { "P_INGAENDEVARDENFAAB", "779" });
            worksheetList.Add(new string[] { "P_KAPVINSTFAAB", "781" });
            worksheetList.Add(new string[] { "P_LONFAAB", "782" });
            worksheetList.Add(new string[] { "P_NORMALUTDFAAB", "783" });
            worksheetList.Add(new string[] { "P_KORJOURNALSPEC", "850" });
            worksheetList.Add(new string[] { "P_DRIVMEDELSFORMAN", "855" });
            worksheetList.Add(new string[] { "P_KORJOURNALSAM", "860" });
            worksheetList.Add(new string[] { "P_KORJOURNALSPECMIL", "865" });
            worksheetList.Add(new string[] { "P_CHKSIE", "802" });
        }

        /// <summary>
        /// Linear scan that compares names with ordinal, case-sensitive string equality, so "p_k4"
        /// does not match "P_K4". Returns the first matching row's number, or 0 when no row
        /// matches. No row uses 0, so callers can read 0 as not found.
        /// </summary>
        public override long GetWorksheetNo(string name)
        {
            for (int i = 0; i < worksheetList.Count; i++)
            {
                if (worksheetList[i][0] == name)
                {
                    // The number is stored as text and parsed only for the matching row, so a
                    // malformed number in another row does not affect this lookup.
                    return Int64.Parse(worksheetList[i][1]);
                }
            }

            return 0;
        }

        /// <summary>
        /// Reverse of GetWorksheetNo: parses each row's number until one equals formNo and returns
        /// that row's name, or empty text when none does. For example, 225 returns "P_K4". Each
        /// call parses rows from the top, so the cost grows with the position of the row.
        /// </summary>
        public override string GetWorksheetName(long formNo)
        {
            for (int i = 0; i < worksheetList.Count; i++)
            {
                if (Int64.Parse(worksheetList[i][1]) == formNo)
                {
                    return worksheetList[i][0];
                }
            }

            return "";
        }

        /// <summary>
        /// Runs the same scan as GetWorksheetName but returns the row position, which lines up with
        /// GetWorksheetNameList; -1 means the number has no row. For example, 265 is the first row
        /// and returns 0.
        /// </summary>
        public override int GetWorksheetIndex(long formNo)
        {
            for (int i = 0; i < worksheetList.Count; i++)
            {
                if (Int64.Parse(worksheetList[i][1]) == formNo)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Every form is reported as portrait; the argument is not read.
        /// </summary>
        public override bool LandscapeOrientation(long formNo)
        {
            return false;
        }

        /// <summary>
        /// Decides which existing form a form is linked under. On entry refFormNo holds the child
        /// form number, and on a true return it holds the chosen parent. mainForm picks the rule
        /// table: 102, 135, 140 and 190, the numbers IsMainForm accepts, each have their own, and
        /// any other value, including the default 0, uses the last table. Some branches set
        /// refFormNo to 0 on false, but others return false and leave the child number in place, so
        /// callers should read refFormNo only after a true result.
        /// </summary>
        public override bool GetFatherFormNo(ref long refFormNo, long mainForm = 0)
        {
            string worksheetName;
            // Each inner switch holds the full rule set for one main form. Every inner path ends
            // in a return, so control never falls from one main-form table into the next.
            switch (mainForm)
            {
                case 102:
                    // Table used when the main form is 102. Most children link straight under 102.
                    // The other cases either pick a fixed intermediate parent or check which forms
                    // already exist before choosing.
                    switch (refFormNo)
                    {
                        case 110:
                        case 115:
                        case 120:
                        case 180:
                        case 186:
                        case 187:
                        case 194:
                        case 195:
                        case 196:
                        case 198:
                        case 199:
                        case 205:
                        case 206:
                        case 207:
                        case 210:
                        case 220:
                        case 225:
                        case 227:
                        case 235:
                        case 240:
                        case 245:
                        case 265:
                        case 266:
                        case 354:
                        case 355:
                        case 535:
                        case 560:
                        case 565:
                        case 570:
                        case 575:
                        case 595:
                            refFormNo = 102;
                            return true;
                        // 185, 188 and 189 sit under 187 rather than directly under 102, which
                        // adds a second level to the tree.
                        case 185:
                        case 188:
                        case 189:
                            refFormNo = 187;
                            return true;
                        case 330:
                        case 505:
                        case 510:
                        case 515:
                        case 525:
                        case 526:
                        case 647:
                            // The display name is read before refFormNo is overwritten below,
                            // because after the assignment the lookup would yield the parent's
                            // name. Replace strips the prefix, so 647 gives "BNE" for the dialog
                            // text.
                            worksheetName = GetWorksheetName(refFormNo).Replace("P_", "");
                            // A form counts as present when fetching its first instance through
                            // GetFirstMultNo returns a non-null form. r1 tests 187 and r2 tests
                            // 188, and the pair selects one of four outcomes below.
                            bool r1 = (WinSkattMainClass.WinSkattMain.Instance.FormModel.GetForm(187, WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(187)) != null);
                            bool r2 = (WinSkattMainClass.WinSkattMain.Instance.FormModel.GetForm(188, WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(188)) != null);

                            // When only one of the two is present, the child links to it without
                            // asking. When neither is present, the final else falls back to 187
                            // even though no 187 instance was found.
                            if (r1 && !r2)
                                refFormNo = 187;

                            else if (r2 && !r1)
                                refFormNo = 188;

                            else if (r2 && r1)
                            {
                                // Both are present, so the user chooses. ABORT is read as yes to
                                // the question and links the child to 188; any other returned
                                // value links it to 187. The dialog type offers three buttons, but
                                // only ABORT is tested.
                                var answer = CoreSharedResources.Dialogs.QuickMessage.Show("Du har skapat både en NE och en eller flera NEA. "
                                                    + worksheetName + " kan kopplas till båda. Vill du koppla " + worksheetName + " till NEA ? (i annat fall kopplas " + worksheetName + " till NE) ",
                                                    "BL Skatt 2013.5.107", CoreSharedResources.Dialogs.QuickMessage.Type.ABORT_RETRY_IGNORE,
                                                    CoreSharedResources.Dialogs.QuickMessage.Image.QUESTION,
                                                    false, "");
                                if (answer == CoreSharedResources.Dialogs.QuickMessage.ReturnValue.ABORT)
                                {
                                    // Asks FormModel for the instance after the first. A non-zero
                                    // result means at least two instances of 188 exist, so the
                                    // user is told the link goes to the first one. The parent is
                                    // 188 either way.
                                    long first188 = WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(188);
                                    first188 = WinSkattMainClass.WinSkattMain.Instance.FormModel.GetNextMultNo(188, first188);
                                    if (first188 != 0)
                                    {
                                        CoreSharedResources.Dialogs.QuickMessage.Show("Du har flera NEA blanketter, " + worksheetName + " kommer kopplas till den första. Du får manuellt koppla om " + worksheetName + " i deklarationsöversikten om du vill koppla den till en annan NEA.", "BL Skatt 2013.5.107",
                                                            CoreSharedResources.Dialogs.QuickMessage.Type.OK, CoreSharedResources.Dialogs.QuickMessage.Image.EXCLAMATION, false, "");
                                    }
                                    refFormNo = 188;
                                }
                                else
                                    refFormNo = 187;
                            }
                            else
                                refFormNo = 187;

                            return true;
                        // 585 has the fixed parent 185, which links under 187 in this table, which
                        // links under 102, giving a chain three levels deep.
                        case 585:
                            refFormNo = 185;
                            return true;
                        case 590:
                            // 590 goes under 585 when a 585 instance exists and otherwise under
                            // 185. The default table sends it to 185 without checking.
                            bool r3 = (WinSkattMainClass.WinSkattMain.Instance.FormModel.GetForm(585, WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(585)) != null);
                            if (r3)
                                refFormNo = 585;
                            else
                                refFormNo = 185;
                            return true;
                        case 650:
                        case 730:
                            // Same scheme as the 187/188 choice above, with 196 as the
                            // alternative: r4 tests 187 and r5 tests 196. Here ABORT means yes to
                            // linking under 187, the reverse sense of the 188 dialog, so each
                            // dialog's ABORT branch must be read against its own question.
                            worksheetName = GetWorksheetName(refFormNo).Replace("P_", "");
                            bool r4 = (WinSkattMainClass.WinSkattMain.Instance.FormModel.GetForm(187, WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(187)) != null);
                            bool r5 = (WinSkattMainClass.WinSkattMain.Instance.FormModel.GetForm(196, WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(196)) != null);

                            if (r4 && !r5)
                                refFormNo = 187;

                            else if (r5 && !r4)
                                refFormNo = 196;

                            else if (r5 && r4)
                            {
                                var answer = CoreSharedResources.Dialogs.QuickMessage.Show("Du har skapat både NE och N3A. "
                                                    + worksheetName + " kan kopplas till båda. Vill du koppla " + worksheetName + " till NE? (i annat fall kopplas " + worksheetName + " till N3A) ",
                                                    "BL Skatt 2013.5.107",
                                                    CoreSharedResources.Dialogs.QuickMessage.Type.ABORT_RETRY_IGNORE,
                                                    CoreSharedResources.Dialogs.QuickMessage.Image.QUESTION,
                                                    false, "");
                                if (answer == CoreSharedResources.Dialogs.QuickMessage.ReturnValue.ABORT)
                                    refFormNo = 187;
                                else
                                    refFormNo = 196;
                            }
                            else
                                refFormNo = 187;

                            return true;
                        case 228:
                            // 228 may only go under 225. With no 225 instance it returns false
                            // with refFormNo 0. With exactly one it links there. With two or more
                            // it warns that the form will stay unlinked and returns false, because
                            // it cannot tell which 225 is meant.
                            bool r6 = (WinSkattMainClass.WinSkattMain.Instance.FormModel.GetForm(225, WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(225)) != null);
                            if (r6)
                            {
                                long nextMult = WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(225);
                                // GetNextMultNo, given the first instance number, returns 0 when
                                // there is no second instance; any other value means several 225
                                // forms exist.
                                nextMult = WinSkattMainClass.WinSkattMain.Instance.FormModel.GetNextMultNo(225, nextMult);
                                if (nextMult != 0)
                                {
                                    CoreSharedResources.Dialogs.QuickMessage.Show("Du har flera K4 blanketter, 2198 kommer hamna fristående. Du får manuellt koppla den till rätt K4 blankett.", "BL Skatt 2013.5.107",
                                                        CoreSharedResources.Dialogs.QuickMessage.Type.OK, CoreSharedResources.Dialogs.QuickMessage.Image.EXCLAMATION, false, "");
                                    refFormNo = 0;
                                    return false;
                                }
                                else
                                    refFormNo = 225;
                            }
                            else
                            {
                                refFormNo = 0;
                                return false;
                            }
                            return true;
                        case 181:
                            // 181 can go under 180, 195, 115 or 245, and r7 to r10 record which of
                            // these exist. It links only when exactly one of them exists.
                            bool r7 = (WinSkattMainClass.WinSkattMain.Instance.FormModel.GetForm(180, WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(180)) != null);
                            bool r8 = (WinSkattMainClass.WinSkattMain.Instance.FormModel.GetForm(195, WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(195)) != null);
                            bool r9 = (WinSkattMainClass.WinSkattMain.Instance.FormModel.GetForm(115, WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(115)) != null);
                            bool r10 = (WinSkattMainClass.WinSkattMain.Instance.FormModel.GetForm(245, WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(245)) != null);
                            // Each of the four ifs accepts the one case where a single candidate
                            // is present. For example, with only 245 present, r7, r8 and r9 are
                            // false and r10 is true, so only the last test matches and refFormNo
                            // becomes 245.
                            if (r7 && !r8 && !r9 && !r10)
                            {
                                refFormNo = 180;
                                return true;
                            }
                            if (!r7)
                            {
                                if (r8 && !r9 && !r10)
                                {
                                    refFormNo = 195;
                                    return true;
                                }
                            }
                            if (!r7 && !r8)
                            {
                                if (r9 && !r10)
                                {
                                    refFormNo = 115;
                                    return true;
                                }
                            }
                            if (!r7 && !r8 && !r9)
                            {
                                if (r10)
                                {
                                    refFormNo = 245;
                                    return true;
                                }
                            }

                            // Reached only when two or more candidates exist, and the user is told
                            // to link manually. Here and in the no-candidate case below, refFormNo
                            // still holds 181, so the caller must go by the false result.
                            if (r7 || r8 || r9 || r10)
                            {
                                CoreSharedResources.Dialogs.QuickMessage.Show("Du har skapat upp en eller flera av blanketterna K5, K6, K7 och K8. Du får koppla blankett 2197 manuellt.", "BL Skatt 2013.5.107",
                                                    CoreSharedResources.Dialogs.QuickMessage.Type.OK,
                                                    CoreSharedResources.Dialogs.QuickMessage.Image.EXCLAMATION,
                                                    false,
                                                    "");
                                return false;
                            }

                            return false;
                        case 546:
                            refFormNo = 225;
                            return true;
                        case 613:
                            bool r11 = (WinSkattMainClass.WinSkattMain.Instance.FormModel.GetForm(265, WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(265)) != null);
                            bool r12 = (WinSkattMainClass.WinSkattMain.Instance.FormModel.GetForm(266, WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(266)) != null);

                            // 613 chooses between 265 and 266 the same way. With neither present
                            // it defaults to 265, and in the both-present dialog ABORT means 265.
                            if (r11 && !r12)
                                refFormNo = 265;


                            else if (r12 && !r11)
                                refFormNo = 266;


                            else if (r12 && r11)
                            {
                                var answer = CoreSharedResources.Dialogs.QuickMessage.Show("Du har skapat både FR och RU. BFU kan kopplas till båda. Vill du koppla BFU till FR? (i annat fall kopplas BFU till RU) ",
                                                    "BL Skatt 2013.5.107",
                                                    CoreSharedResources.Dialogs.QuickMessage.Type.ABORT_RETRY_IGNORE,
                                                    CoreSharedResources.Dialogs.QuickMessage.Image.QUESTION,
                                                    false, "");
                                if (answer == CoreSharedResources.Dialogs.QuickMessage.ReturnValue.ABORT)
                                    refFormNo = 265;
                                else
                                    refFormNo = 266;
                            }
                            else
                                refFormNo = 265;
                            return true;
                        case 620:
                            refFormNo = 205;
                            return true;
                        case 272:
                            bool r13 = (WinSkattMainClass.WinSkattMain.Instance.FormModel.GetForm(270, WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(270)) != null);
                            if (!r13)
                            {
                                refFormNo = 270;
                                return true;
                            }
                            else
                                return false;
                        case 270:
                            return false;
                        case 414:
                            // 414 may go under 410 or 412. With exactly one present it links
                            // there. In every other case, including neither present, the user is
                            // asked, so this branch always ends with a parent and returns true.
                            bool r14 = (WinSkattMainClass.WinSkattMain.Instance.FormModel.GetForm(410, WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(410)) != null);
                            bool r15 = (WinSkattMainClass.WinSkattMain.Instance.FormModel.GetForm(412, WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(412)) != null);

                            if (r14 && !r15)
                                refFormNo = 410;


                            else if (r15 && !r14)
                                refFormNo = 412;


                            else if (r15 && r14)
                            {
                                // Both are present: ABORT links the child under 410, and any other
                                // answer links it under 412.
                                var answer = CoreSharedResources.Dialogs.QuickMessage.Show("Du har skapat både 4314 och 4620. 4315 kan kopplas till båda. Vill du koppla 4315 till 4314 ? (i annat fall kopplas 4315 till 4620) ",
                                                    "BL Skatt 2013.5.107",
                                                    CoreSharedResources.Dialogs.QuickMessage.Type.ABORT_RETRY_IGNORE,
                                                    CoreSharedResources.Dialogs.QuickMessage.Image.QUESTION,
                                                    false, "");
                                if (answer == CoreSharedResources.Dialogs.QuickMessage.ReturnValue.ABORT)
                                    refFormNo = 410;
                                else
                                    refFormNo = 412;
                            }
                            else
                            {
                                // Neither is present, yet the same question is still asked, so the
                                // chosen parent is a form number with no instance yet.
                                var answer = CoreSharedResources.Dialogs.QuickMessage.Show("Vill du koppla 4315 till 4314? I annat fall kopplas den till 4620.", "BL Skatt 2013.5.107",
                                                    CoreSharedResources.Dialogs.QuickMessage.Type.ABORT_RETRY_IGNORE,
                                                    CoreSharedResources.Dialogs.QuickMessage.Image.QUESTION,
                                                    false, "");
                                if (answer == CoreSharedResources.Dialogs.QuickMessage.ReturnValue.ABORT)
                                    refFormNo = 410;
                                else
                                    refFormNo = 412;
                            }
                            return true;
                        // 661 and 662 go straight under 410, whatever forms exist.
                        case 661:
                        case 662:
                            refFormNo = 410;
                            return true;
                        // Any unlisted child, including 102 itself, has no parent under this main
                        // form, so refFormNo becomes 0 and the result is false.
                        default:
                            refFormNo = 0;
                            return false;
                    }

                case 135:
                    // Table used when the main form is 135. Most direct children link under 135,
                    // and a second group goes under 137, which is itself a direct child.
                    switch (refFormNo)
                    {
                        case 137:
                        case 186:
                        case 194:
                        case 195:
                        case 560:
                        case 565:
                        case 570:
                        case 575:
                        case 595:
                        case 604:
                            refFormNo = 135;
                            return true;
                        case 115:
                        case 136:
                        case 189:
                        case 197:
                        case 245:
                        case 545:
                            // For this group, GetFirstMultNo(604) alone is the presence test: a
                            // non-zero first instance number means 604 exists. Without 604 the
                            // child links under 137. With 604 the result is false and refFormNo
                            // keeps the child number.
                            bool r1 = (WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(604) != 0);
                            if (!r1)
                            {
                                refFormNo = 137;
                                return true;
                            }
                            return false;
                        // Under 135, K5 is not a candidate parent for 2197. As in the 102 table,
                        // this case returns true only when it has found a single parent.
                        case 181:
                            // r2, r3 and r4 test 195, 115 and 245. The chain below sets refFormNo
                            // only when exactly one is present. Otherwise refFormNo stays 181, and
                            // a message is shown first when two or more are present.
                            bool r2 = (WinSkattMainClass.WinSkattMain.Instance.FormModel.GetForm(195, WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(195)) != null);
                            bool r3 = (WinSkattMainClass.WinSkattMain.Instance.FormModel.GetForm(115, WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(115)) != null);
                            bool r4 = (WinSkattMainClass.WinSkattMain.Instance.FormModel.GetForm(245, WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(245)) != null);
                            if (r2 && !r3 && !r4)
                                refFormNo = 195;
                            else if (!r2 && r3 && !r4)
                                refFormNo = 115;
                            else if (!r2 && !r3 && r4)
                                refFormNo = 245;
                            else if (r2 || r3 || r4)
                            {
                                CoreSharedResources.Dialogs.QuickMessage.Show("Du har skapat upp en eller flera av blanketterna K6, K7 och K8. Du får koppla blankett 2197 manuellt.", "BL Skatt 2013.5.107",
                                                    CoreSharedResources.Dialogs.QuickMessage.Type.OK,
                                                    CoreSharedResources.Dialogs.QuickMessage.Image.EXCLAMATION,
                                                    false,
                                                    "");
                            }

                            // With only 115 present, refFormNo becomes 115 and the result is true.
                            // With 195 and 245 present, or none, it stays 181 and the result is
                            // false.
                            return refFormNo != 181;
                        case 250:
                            // 250 chooses between 137 and 197. 604 counts as present by its first
                            // instance number (r6) and forces 197. With neither 197 nor 604 the
                            // child goes to 137. Only when 197 exists without 604 is the user
                            // asked, and there ABORT means 137.
                            bool r5 = (WinSkattMainClass.WinSkattMain.Instance.FormModel.GetForm(197, WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(197)) != null);
                            bool r6 = (WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(604) != 0);
                            if (r6)
                                refFormNo = 197;
                            else if (!r5 && !r6)
                                refFormNo = 137;
                            else
                            {
                                var answer = CoreSharedResources.Dialogs.QuickMessage.Show("Vill du koppla N4 till 2S? I annat fall kopplas den till N3B.", "BL Skatt 2013.5.107",
                                                    CoreSharedResources.Dialogs.QuickMessage.Type.ABORT_RETRY_IGNORE,
                                                    CoreSharedResources.Dialogs.QuickMessage.Image.QUESTION,
                                                    false, "");
                                if (answer == CoreSharedResources.Dialogs.QuickMessage.ReturnValue.ABORT)
                                    refFormNo = 137;
                                else
                                    refFormNo = 197;
                            }
                            return true;
                        case 546:
                            // The user chooses between 545 and 137 before anything is checked.
                            // This dialog is given an empty title, unlike the others.
                            var barAnswer = CoreSharedResources.Dialogs.QuickMessage.Show("Vill du koppla BAR till beräkningsbilaga BAA för tillämpning av fållan? (i annat fall kopplas BAR till 2S)", "",
                                                CoreSharedResources.Dialogs.QuickMessage.Type.ABORT_RETRY_IGNORE,
                                                CoreSharedResources.Dialogs.QuickMessage.Image.QUESTION,
                                                false, "");
                            if (barAnswer == CoreSharedResources.Dialogs.QuickMessage.ReturnValue.ABORT)
                            {
                                // Before linking under 545, this calls CreateForm(545, 1) when
                                // FormExist reports no 545, so this branch changes the form model.
                                // Any other answer links the child under 137 without creating
                                // anything.
                                if (!WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(545, 0))
                                    WinSkattMainClass.WinSkattMain.Instance.CreateForm(545, 1);
                                refFormNo = 545;
                            }
                            else
                                refFormNo = 137;
                            return true;
                        case 547:
                            refFormNo = 545;
                            return true;
                        case 548:
                            refFormNo = 197;
                            return true;
                        default:
                            refFormNo = 0;
                            return false;
                    }

                case 140:
                    // Table used when the main form is 140. No branch here reads the form model,
                    // so its answers depend only on the two numbers.
                    switch (refFormNo)
                    {
                        case 115:
                        case 145:
                        case 186:
                        case 209:
                        case 560:
                        case 565:
                        case 570:
                        case 575:
                        case 595:
                            refFormNo = 140;
                            return true;
                        case 141:
                        case 189:
                        case 197:
                        case 510:
                        case 515:
                        case 525:
                            // This group sits one level down, under 209, which links under 140 in
                            // the case above.
                            refFormNo = 209;
                            return true;
                        // 181 goes under 115 without checking whether a 115 exists, unlike in the
                        // 102, 135 and default tables.
                        case 181:
                            refFormNo = 115;
                            return true;
                        default:
                            refFormNo = 0;
                            return false;
                    }

                case 190:
                    // Table used when the main form is 190. Several children may go under either
                    // 202 or 203, and the choice depends on which of the two AnyForm.FormExist
                    // reports.
                    switch (refFormNo)
                    {
                        case 120:
                        case 180:
                        case 186:
                        case 189:
                        case 194:
                        case 195:
                        case 196:
                        case 202:
                        case 203:
                        case 204:
                        case 210:
                        case 225:
                        case 560:
                        case 565:
                        case 570:
                        case 575:
                        case 595:
                        case 730:
                        case 970:
                            refFormNo = 190;
                            return true;
                        case 197:
                        case 198:
                        case 250:
                        case 265:
                        case 545:
                        case 546:
                            // These children link under 203 only while 202 is reported absent. If
                            // 202 exists, the result is false and refFormNo keeps the child
                            // number.
                            if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(202, 1))
                                return false;
                            else
                                refFormNo = 203;
                            return true;
                        case 191:
                            refFormNo = 202;
                            return true;
                        case 330:
                        case 510:
                        case 515:
                        case 525:
                            // The mirror case: these children link under 202 only while 203 is
                            // reported absent.
                            if (WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(203, 1))
                                return false;
                            else
                                refFormNo = 202;
                            return true;
                        case 115:
                        case 245:
                            // 115 and 245 prefer 202. Traced: neither existing gives 202, only 203
                            // existing gives 203, only 202 existing gives 202, and both existing
                            // gives 202. So 203 is chosen only when it alone exists.
                            if (!WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(203, 1))
                            {
                                refFormNo = 202;
                            }
                            else if (!WinSkattMainClass.WinSkattMain.Instance.AnyForm.FormExist(202, 1))
                            {
                                refFormNo = 203;
                            }
                            else
                                refFormNo = 202;

                            return true;
                        // Same 228-under-225 rule as in the 102 table, including the warning and
                        // unlinked result when several 225 forms exist.
                        case 228:
                            bool r1 = (WinSkattMainClass.WinSkattMain.Instance.FormModel.GetForm(225, WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(225)) != null);
                            if (r1)
                            {
                                long nextMult = WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(225);
                                nextMult = WinSkattMainClass.WinSkattMain.Instance.FormModel.GetNextMultNo(225, nextMult);
                                if (nextMult != 0)
                                {
                                    CoreSharedResources.Dialogs.QuickMessage.Show("Du har flera K4 blanketter, 2198 kommer hamna fristående. Du får manuellt koppla den till rätt K4 blankett.", "BL Skatt 2013.5.107",
                                                        CoreSharedResources.Dialogs.QuickMessage.Type.OK, CoreSharedResources.Dialogs.QuickMessage.Image.EXCLAMATION, false, "");
                                    refFormNo = 0;
                                    return false;
                                }
                                else
                                    refFormNo = 225;
                            }
                            else
                            {
                                refFormNo = 0;
                                return false;
                            }
                            return true;
                        case 547:
                            refFormNo = 545;
                            return true;
                        default:
                            refFormNo = 0;
                            return false;
                    }

                default:
                    // Table for any other main form, including 0. Most links here are fixed and
                    // read no form state. Besides the children of 102, it gives 137, 202 and 209
                    // their own parents 135, 190 and 140, so a chain can be followed upward
                    // without knowing the main form.
                    switch (refFormNo)
                    {
                        case 110:
                        case 115:
                        case 120:
                        case 180:
                        case 187:
                        case 194:
                        case 195:
                        case 196:
                        case 199:
                        case 205:
                        case 206:
                        case 207:
                        case 210:
                        case 220:
                        case 225:
                        case 227:
                        case 235:
                        case 240:
                        case 245:
                            refFormNo = 102;
                            return true;
                        // Here 330, 510, 515 and 525 link straight under 137, whereas the 102
                        // table sends some of them through the 187/188 choice.
                        case 136:
                        case 330:
                        case 510:
                        case 515:
                        case 525:
                            refFormNo = 137;
                            return true;
                        case 137:
                        case 604:
                            refFormNo = 135;
                            return true;
                        case 141:
                            refFormNo = 209;
                            return true;
                        case 185:
                        case 188:
                        case 189:
                            refFormNo = 187;
                            return true;
                        case 191:
                            refFormNo = 202;
                            return true;
                        case 202:
                        case 203:
                        case 204:
                            refFormNo = 190;
                            return true;
                        case 209:
                            refFormNo = 140;
                            return true;
                        case 547:
                            refFormNo = 545;
                            return true;
                        case 548:
                            refFormNo = 197;
                            return true;
                        // 585 and 590 both link under 185 here with no check of existing forms;
                        // the 102 table sends 590 under 585 when one exists.
                        case 585:
                        case 590:
                            refFormNo = 185;
                            return true;
                        case 620:
                            refFormNo = 205;
                            return true;
                        case 661:
                        case 662:
                            refFormNo = 410;
                            return true;
                        case 526:
                        case 647:
                            // Same 187/188 choice as in the 102 table, but only for 526 and 647.
                            // The display name must again be read before refFormNo changes.
                            worksheetName = GetWorksheetName(refFormNo).Replace("P_", "");
                            bool r3 = (WinSkattMainClass.WinSkattMain.Instance.FormModel.GetForm(187, WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(187)) != null);
                            bool r4 = (WinSkattMainClass.WinSkattMain.Instance.FormModel.GetForm(188, WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(188)) != null);

                            if (r3 && !r4)
                                refFormNo = 187;
                            else if (r4 && !r3)
                                refFormNo = 188;
                            else if (r4 && r3)
                            {
                                var answer = CoreSharedResources.Dialogs.QuickMessage.Show("Du har skapat både en NE och en eller flera NEA. "
                                                    + worksheetName + " kan kopplas till båda. Vill du koppla " + worksheetName + " till NEA ? (i annat fall kopplas " + worksheetName + " till NE) ",
                                                    "BL Skatt 2013.5.107",
                                                    CoreSharedResources.Dialogs.QuickMessage.Type.ABORT_RETRY_IGNORE,
                                                    CoreSharedResources.Dialogs.QuickMessage.Image.QUESTION,
                                                    false, "");
                                if (answer == CoreSharedResources.Dialogs.QuickMessage.ReturnValue.ABORT)
                                {
                                    long first188 = WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(188);
                                    first188 = WinSkattMainClass.WinSkattMain.Instance.FormModel.GetNextMultNo(188, first188);
                                    if (first188 != 0)
                                    {
                                        CoreSharedResources.Dialogs.QuickMessage.Show("Du har flera NEA blanketter, " + worksheetName + " kommer kopplas till den första. Du får manuellt koppla om " + worksheetName + " i deklarationsöversikten om du vill koppla den till en annan NEA.", "BL Skatt 2013.5.107",
                                                            CoreSharedResources.Dialogs.QuickMessage.Type.OK, CoreSharedResources.Dialogs.QuickMessage.Image.EXCLAMATION, false, "");
                                    }
                                    refFormNo = 188;
                                }
                                else
                                    refFormNo = 187;
                            }
                            else
                                refFormNo = 187;

                            return true;
                        case 650:
                        case 730:
                            worksheetName = GetWorksheetName(refFormNo).Replace("P_", "");
                            bool r5 = (WinSkattMainClass.WinSkattMain.Instance.FormModel.GetForm(187, WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(187)) != null);
                            bool r6 = (WinSkattMainClass.WinSkattMain.Instance.FormModel.GetForm(196, WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(196)) != null);

                            if (r5 && !r6)
                                refFormNo = 187;
                            else if (r6 && !r5)
                                refFormNo = 196;
                            else if (r6 && r5)
                            {
                                var answer = CoreSharedResources.Dialogs.QuickMessage.Show("Du har skapat både NE och N3A. "
                                                    + worksheetName + " kan kopplas till båda. Vill du koppla " + worksheetName + " till NE? (i annat fall kopplas " + worksheetName + " till N3A) ",
                                                    "BL Skatt 2013.5.107",
                                                    CoreSharedResources.Dialogs.QuickMessage.Type.ABORT_RETRY_IGNORE,
                                                    CoreSharedResources.Dialogs.QuickMessage.Image.QUESTION,
                                                    false, "");
                                if (answer == CoreSharedResources.Dialogs.QuickMessage.ReturnValue.ABORT)
                                    refFormNo = 187;
                                else
                                    refFormNo = 196;
                            }
                            else
                                refFormNo = 187;

                            return true;
                        case 228:
                            bool r7 = (WinSkattMainClass.WinSkattMain.Instance.FormModel.GetForm(225, WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(225)) != null);
                            if (r7)
                            {
                                long nextMult = WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(225);
                                nextMult = WinSkattMainClass.WinSkattMain.Instance.FormModel.GetNextMultNo(225, nextMult);
                                if (nextMult != 0)
                                {
                                    CoreSharedResources.Dialogs.QuickMessage.Show("Du har flera K4 blanketter, 2198 kommer hamna fristående. Du får manuellt koppla den till rätt K4 blankett.", "BL Skatt 2013.5.107",
                                                        CoreSharedResources.Dialogs.QuickMessage.Type.OK, CoreSharedResources.Dialogs.QuickMessage.Image.EXCLAMATION, false, "");
                                    refFormNo = 0;
                                    return false;
                                }
                                else
                                    refFormNo = 225;
                            }
                            else
                            {
                                refFormNo = 0;
                                return false;
                            }
                            return true;
                        case 181:
                            bool r8 = (WinSkattMainClass.WinSkattMain.Instance.FormModel.GetForm(180, WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(180)) != null);
                            bool r9 = (WinSkattMainClass.WinSkattMain.Instance.FormModel.GetForm(195, WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(195)) != null);
                            bool r10 = (WinSkattMainClass.WinSkattMain.Instance.FormModel.GetForm(115, WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(115)) != null);
                            bool r11 = (WinSkattMainClass.WinSkattMain.Instance.FormModel.GetForm(245, WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(245)) != null);
                            // 181 links when exactly one of 180, 195, 115 and 245 exists. Two or
                            // more show a message and return false at once. With none, refFormNo
                            // stays 181, which the final comparison turns into false.
                            if (r8 && !r9 && !r10 && !r11)
                                refFormNo = 180;
                            else if (!r8 && r9 && !r10 && !r11)
                                refFormNo = 195;
                            else if (!r8 && !r9 && r10 && !r11)
                                refFormNo = 115;
                            else if (!r8 && !r9 && !r10 && r11)
                                refFormNo = 245;
                            else if (r8 || r9 || r10 || r11)
                            {
                                CoreSharedResources.Dialogs.QuickMessage.Show("Du har skapat upp en eller flera av blanketterna K5, K6, K7 och K8. Du får koppla blankett 2197 manuellt.", "BL Skatt 2013.5.107",
                                                    CoreSharedResources.Dialogs.QuickMessage.Type.OK,
                                                    CoreSharedResources.Dialogs.QuickMessage.Image.EXCLAMATION,
                                                    false,
                                                    "");
                                return false;
                            }

                            return refFormNo != 181;
                        case 414:
                            // Same 410/412 rule as in the 102 table: the user is asked whenever
                            // there is not exactly one candidate, and the branch always returns
                            // true.
                            bool r12 = (WinSkattMainClass.WinSkattMain.Instance.FormModel.GetForm(410, WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(410)) != null);
                            bool r13 = (WinSkattMainClass.WinSkattMain.Instance.FormModel.GetForm(412, WinSkattMainClass.WinSkattMain.Instance.FormModel.GetFirstMultNo(412)) != null);

                            if (r12 && !r13)
                                refFormNo = 410;
                            else if (r13 && !r12)
                                refFormNo = 412;
                            else if (r13 && r12)
                            {
                                var answer = CoreSharedResources.Dialogs.QuickMessage.Show("Du har skapat både 4314 och 4620. 4315 kan kopplas till båda. Vill du koppla 4315 till 4314 ? (i annat fall kopplas 4315 till 4620) ",
                                                    "BL Skatt 2013.5.107",
                                                    CoreSharedResources.Dialogs.QuickMessage.Type.ABORT_RETRY_IGNORE,
                                                    CoreSharedResources.Dialogs.QuickMessage.Image.QUESTION,
                                                    false, "");
                                if (answer == CoreSharedResources.Dialogs.QuickMessage.ReturnValue.ABORT)
                                    refFormNo = 410;
                                else
                                    refFormNo = 412;
                            }
                            else
                            {
                                var answer = CoreSharedResources.Dialogs.QuickMessage.Show("Vill du koppla 4315 till 4314? I annat fall kopplas den till 4620.", "BL Skatt 2013.5.107",
                                                    CoreSharedResources.Dialogs.QuickMessage.Type.ABORT_RETRY_IGNORE,
                                                    CoreSharedResources.Dialogs.QuickMessage.Image.QUESTION,
                                                    false, "");
                                if (answer == CoreSharedResources.Dialogs.QuickMessage.ReturnValue.ABORT)
                                    refFormNo = 410;
                                else
                                    refFormNo = 412;
                            }
                            return true;
                        default:
                            refFormNo = 0;
                            return false;
                    }
            }
        }

        /// <summary>
        /// Caption for the context panel of a general form, chosen by form number from a fixed
        /// list.
        /// </summary>
        public override string GetGeneralFormContextPanelName(long formNo)
        {
            switch (formNo)
            {
                case 1:
                    return "Deklarationsöversikt";

                case 125:
                    return "Användarinfo";

                case 142:
                    return "Följebrev";

                case 771:
                    return "Företagslista";

                case 750:
                    return "Aktuell portfölj";

                case 800:
                    return "SRU kontroll";

                case 999:
                    return "Bakgrund";

                case 801:
                    return "Anteckningar";

                case 772:
                    return "Utdelningsberäkning 2012";

                case 775:
                    return "Utdelningsberäkning 2013";

                case 785:
                    return "Utdelningsberäkning före 2005";

                default:
                    // Any number not listed gets this fixed text rather than empty text, so a
                    // caller cannot detect an unlisted number by testing for emptiness.
                    return "GetGeneralFormContextPanelName returned \"\"";
            }
        }

        /// <summary>
        /// Decides from the series alone whether a form may have several instances. The
        /// GENERALFORMS series is refused and every other series is allowed. IsMultiple makes a
        /// separate decision for each number.
        /// </summary>
        public override bool MultOK(long formNo)
        {
            // The series comes from CoreInfo.ApplicationInfo.FormInfo rather than from this
            // object's own GetSerie, and the long is narrowed to int before the cast to Serie.
            Serie serie = (Serie)(int)CoreInfo.ApplicationInfo.FormInfo.GetSerie(formNo);

            switch (serie)
            {
                case FormInfo.Serie.GENERALFORMS:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Returns false for the listed numbers and true for every other number, including unknown
        /// ones. For example, 102 returns false and 225 returns true, matching GetFatherFormNo,
        /// which looks for a second 225 instance.
        /// </summary>
        public override bool IsMultiple(long formNo)
        {
            //Enkeltblanketter (tryckbegränsade)
            switch (formNo)
            {
                case 102:
                case 103:
                case 125:
                case 135:
                case 136:
                case 137:
                case 140:
                case 141:
                case 143:
                case 144:
                case 146:
                case 147:
                case 185:
                case 187:
                case 190:
                case 191:
                case 192:
                case 193:
                case 194:
                case 202:
                case 203:
                case 204:
                case 209:
                case 337:
                case 355:
                case 370:
                case 375:
                case 409:
                case 410:
                case 411:
                case 412:
                case 413:
                case 415:
                case 418:
                case 530:
                case 545:
                case 548:
                case 650:
                case 660:
                case 661:
                case 662:
                case 771:
                case 800:
                case 830:
                case 840:
                case 846:
                case 900:
                case 905:
                case 910:
                case 915:
                case 920:
                case 925:
                case 931:
                case 933:
                case 935:
                case 937:
                case 939:
                case 941:
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Maps a form number to a Serie value. Only the listed numbers get 0 (DIALOGS), 2
        /// (GENERALFORMS) or 3 (SPECIALFORMS); every other number, including unknown ones and 0,
        /// gets 1 (FORMS). Examples: 226 gives 0, 800 gives 2, 370 gives 3 and 102 gives 1.
        /// </summary>
        public override long GetSerie(long formNo)
        {
            switch (formNo)
            {
                case 1:
                case 103:
                case 125:
                case 211:
                    return 2;
                case 3:
                case 226:
                    return 0;
                case 370:
                case 375:
                    return 3;
                case 750:
                case 771:
                case 772:
                case 774:
                case 775:
                case 779:
                case 781:
                case 782:
                case 783:
                case 785:
                    return 2;
                case 773:
                    return 0;
                case 800:
                case 801:
                    return 2;
                case 900:
                case 905:
                case 910:
                    return 3;
                case 915:
                case 920:
                case 925:
                    return 3;
                case 931:
                case 933:
                case 935:
                case 937:
                case 939:
                case 941:
                    return 3;
                case 956:
                case 957:
                    return 0;
                case 987:
                case 988:
                    return 3;
            }

            return 1;
        }

        /// <summary>
        /// Static, so it needs no instance and reads no table. Numbers in none of the lists keep
        /// the starting value. For example, 410 gives SERIE_4, 931 gives SERIE_3 and 102 gives
        /// SERIE_1. The lists are separate from GetSerie: 900 is series 3 there but SERIE_2 here.
        /// </summary>
        public static SubSerie GetSubSerie(long formNo)
        {
            SubSerie result = SubSerie.SERIE_1;

            switch (formNo)
            {
                case 370:
                case 375:
                case 900:
                case 905:
                case 910:
                case 915:
                case 920:
                case 925:
                    result = SubSerie.SERIE_2;
                    break;
                case 200:
                case 201:
                case 292:
                case 335:
                case 337:
                case 350:
                case 351:
                case 352:
                case 353:
                case 355:
                case 360:
                case 380:
                case 400:
                case 409:
                case 410:
                case 411:
                case 412:
                case 413:
                case 414:
                case 415:
                case 416:
                case 417:
                case 418:
                case 420:
                case 421:
                case 422:
                case 423:
                case 424:
                case 426:
                case 430:
                case 440:
                case 661:
                case 662:
                    result = SubSerie.SERIE_4;
                    break;
                case 771:
                case 772:
                case 774:
                case 775:
                case 779:
                case 781:
                case 782:
                case 783:
                case 785:
                    result = SubSerie.SERIE_5;
                    break;
                case 840:
                case 846:
                case 931:
                case 933:
                case 935:
                case 937:
                case 939:
                case 941:
                case 956:
                case 957:
                case 987:
                    result = SubSerie.SERIE_3;
                    break;
            }

            return result;
        }
        /// <summary>
        /// Label for one page of a form. The special forms are tested in order, and each returns
        /// from inside its branch, so only forms other than 1, 774, 586 and 630 reach the generic
        /// rule at the end.
        /// </summary>
        public override string GetPageName(long formNo, int page)
        {
            // Form 1 has named pages 1 and 2; any other page number gives empty text.
            if(formNo == 1)
                switch (page)
                {
                    case 1:
                        return "Taxeringsblanketter";
                    case 2:
                        return "Övriga";
                    default:
                        return "";
                }

            if (formNo == 774)
            {
                // The label is computed rather than looked up, so every page number yields one,
                // including 0 and negative values, and the label rises by one for each page.
                int year = 1993 + page;
                return year.ToString();
            }

            // Forms 586 and 630 share one fixed table for pages 1 to 18; pages outside that range
            // give empty text.
            if ((formNo == 586) || (formNo == 630))
                switch (page)
                {
                    case 1:
                        return "Tax. 1995";

                    case 2:
                        return "1996";
                    case 3:
                        return "1997";
                    case 4:
                        return "1998";
                    case 5:
                        return "1999";
                    case 6:
                        return "2000";
                    case 7:
                        return "2001";
                    case 8:
                        return "2002";
                    case 9:
                        return "2003";
                    case 10:
                        return "2004";
                    case 11:
                        return "2005";
                    case 12:
                        return "2006";
                    case 13:
                        return "2007";
                    case 14:
                        return "2008";
                    case 15:
                        return "2009";
                    case 16:
                        return "2010";
                    case 17:
                        return "2011";
                    case 18:
                        return "2012";
                    default:
                        return "";
                }

            // Only page 1 gets a word before its number. Every other page, including 0 and
            // negative ones, shows just the number, so page 3 gives "3".
            if (page == 1)
                return "Sida 1";
            else
                return page.ToString();
        }
        /// <summary>
        /// True for the four numbers that have their own table in GetFatherFormNo.
        /// </summary>
        public override bool IsMainForm(long formNo)
        {
            switch (formNo)
            {
                case 102:
                case 135:
                case 140:
                case 190:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Hides the tabs of GENERALFORMS and SPECIALFORMS, series 2 and 3 from GetSerie. For
        /// example, 1 and 370 are hidden, but 102 is not, and the DIALOGS series stays visible.
        /// </summary>
        public override bool IsTabHidden(long formNo)
        {
            Serie serie = (Serie)(int)GetSerie(formNo);

            switch (serie)
            {
                case Serie.GENERALFORMS:
                case Serie.SPECIALFORMS:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Matches the tab name exactly and case-sensitively, and hides only "FORM" and "OVRIGA".
        /// "FORM" is also the root tab GetMainTabCtrl_ID returns for most forms.
        /// </summary>
        public override bool IsRootTabHidden(string tabName)
        {
            switch (tabName)
            {
                case "FORM":
                case "OVRIGA":
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Chooses the root tab for a form. "GENERAL" comes only from GENERALFORMS numbers missing
        /// from the list below; listed ones and every other series get "FORM". For example, 800 is
        /// series 2 and unlisted, so it gets "GENERAL", while 801 gets "FORM".
        /// </summary>
        public override string GetMainTabCtrl_ID(long formNo)
        {
            Serie FormSerie = (Serie)(int)GetSerie(formNo);
            SubSerie FormSubSerie;

            switch (FormSerie)
            {
                case Serie.GENERALFORMS:
                    switch (formNo)
                    {
                        case 1:
                        case 125:
                        case 142:
                        case 771:
                        case 772:
                        case 774:
                        case 775:
                        case 779:
                        case 781:
                        case 782:
                        case 783:
                        case 785:
                        case 801:
                            return "FORM";
                    }
                    return "GENERAL";
                case Serie.FORMS:
                    FormSubSerie = GetSubSerie(formNo);
                    return "FORM";
            }

            return "FORM";
        }

        /// <summary>
        /// Chooses the inner tab. Unlisted GENERALFORMS numbers get "general_tab". FORMS,
        /// SPECIALFORMS and the listed general forms get "form_tab". DIALOGS and any other value
        /// get empty text. For example, 226 gives empty text and 370 gives "form_tab".
        /// </summary>
        public override string GetTabCtrl_ID(long formNo)
        {
            Serie FormSerie = (Serie)(int)GetSerie(formNo);
            SubSerie FormSubSerie;

            switch (FormSerie)
            {
                case Serie.FORMS:
                    FormSubSerie = GetSubSerie(formNo);
                    return "form_tab";
                case Serie.GENERALFORMS:
                    // This list holds the same numbers as the one in GetMainTabCtrl_ID, so a
                    // general form gets "FORM" there exactly when it gets "form_tab" here. A
                    // change made to only one of the lists breaks that pairing.
                    switch (formNo)
                    {
                        case 1:
                        case 125:
                        case 142:
                        case 771:
                        case 772:
                        case 774:
                        case 775:
                        case 779:
                        case 781:
                        case 782:
                        case 783:
                        case 785:
                        case 801:
                            return "form_tab";
                    }

                    return "general_tab";
                case Serie.SPECIALFORMS:
                    return "form_tab";
            }

            return "";
        }

        /// <summary>
        /// Every form number is accepted; the argument is not read.
        /// </summary>
        public override bool IsFormValid(long formNo)
        {
            return true;
        }
        #endregion Methods
    }
}
