/*
 * Prepares the main application object at startup. It stores the ribbon window, builds the empty
 * in-memory tables, seeds registry settings with defaults and fills the menu lists.
 * SetApplicationRoot records the window in both the shared ApplicationRoot holder and this
 * instance, then builds the tables. CreateRegistry only writes values that are absent, so user
 * choices survive restarts. It also carries the file-name setting over from an older registry key
 * and derives autoBackupEnabled. UpdateRegistry parses a value that CreateRegistry seeds, so
 * CreateRegistry is expected to have run first.
 */
using System.Collections;
using System.Windows;
using System.Windows.Forms;
using ActiproSoftware.Windows.Controls.Ribbon;
using CoreBotManager;
using CoreInfo;
using CoreMain;
using CoreSharedResources;
using CoreUtilities;

using CoreTableModel;
using CorePrintEngine;
using System.Data;
using System.Data.OleDb;
using WinSkattInfo;
using CoreFormMode;

namespace WinSkattMainClass
{
    public partial class WinSkattMain : MainCore
    {
        /// <summary>
        /// Stores the window in the shared ApplicationRoot and in this instance's MainWindow, then
        /// creates the application tables and reads the content folder into _contentDir. The tables
        /// are built before _contentDir is assigned.
        /// </summary>
        public void SetApplicationRoot(RibbonWindow aMainWindow)
        {
            CoreSharedResources.ApplicationRoot.MainWindow = aMainWindow;
            MainWindow = aMainWindow;

            InitApplicationTables();
            _contentDir = GetContentFolder;

            
        }

        /// <summary>
        /// Seeds every setting this method knows about under the 2013 settings key, writing a
        /// default only when Read returns null. Existing user values are never overwritten, so
        /// calling it on every start is harmless for stored settings.
        /// </summary>
        public void CreateRegistry()
        {
            ModifyRegistry mr = GetRegistry("Software\\BL\\BL Skatt\\BL Skatt tax 2013\\installningar");

            string value = mr.Read("snabbStartExpanded");
            if (value == null)
            {
                mr.Write("snabbStartExpanded", "1");
            }

            value = mr.Read("RememberLastWorksheet");
            if (value == null)
            {
                // This default is written as a bool rather than a string; UpdateRegistry later
                // reads it back with bool.Parse.
                mr.Write("RememberLastWorksheet", true);
            }

            value = mr.Read("OpenFileSavedColumn");
            if (value == null)
            {
                mr.Write("OpenFileSavedColumn", "Företag-Ascending");
            }

            value = mr.Read("ImportSRUSavedColumn");
            if (value == null)
            {
                mr.Write("ImportSRUSavedColumn", "Företag-Ascending");
            }

            value = mr.Read("silentbotmanager");
            if (value == null)
            {
                mr.Write("silentbotmanager", "0");
            }
            // Print settings get their registry defaults here, between the bot-manager and
            // internet-page entries.
            CPrintSettingsManager.InitializeRegistry();

            value = mr.Read("openinternetpage");
            if (value == null)
            {
                mr.Write("openinternetpage", "0");
            }

            value = mr.Read("checkforupdates");
            if (value == null)
            {
                mr.Write("checkforupdates", "0");
            }

            // The same ModifyRegistry object is pointed at the file-name subkey; its SubKey is
            // switched back to the settings key further down before the backup defaults are
            // written.
            mr.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\filNamn\\filNamnTyp";

            value = mr.Read("filNamnTyp");

            // Only when the new key has no filNamnTyp yet is the older winskatt2012 key consulted.
            // After one successful write this block is skipped on later starts.
            if (value == null)
            {
                ModifyRegistry tempmodyfi = GetRegistry(@"Software\Sollebex\winskatt2012\filNamn\filNamnTyp");

                // Read("") fetches the default (unnamed) value of the old key, not a named entry.
                string getValue = tempmodyfi.Read("");
                if (getValue != null)
                {
                    // Translates old codes to new ones: 0, 1 and 4 are kept as they are, 2 becomes
                    // 3, 8 becomes 2, 16 and 32 become 4, and 512 becomes 5. Any other code also
                    // falls back to 4. For example, an old value of "8" is stored as filNamnTyp =
                    // "2".
                    switch (getValue)
                    {
                        case "0":
                        case "1":
                        case "4":
                            mr.Write("filNamnTyp", getValue);
                            break;

                        case "2":
                            mr.Write("filNamnTyp", "3");
                            break;

                        case "8":
                            mr.Write("filNamnTyp", "2");
                            break;

                        case "16":
                        case "32":
                            mr.Write("filNamnTyp", "4");
                            break;
                        case "512":
                            mr.Write("filNamnTyp", "5");
                            break;
                        default:
                            mr.Write("filNamnTyp", "4");
                            break;
                    }
                }
                else
                {
                    // With no old value at all, the same fallback code "4" is used as for unknown
                    // old codes.
                    mr.Write("filNamnTyp", "4");
                }

            }




            // Restores the settings subkey so the backup defaults land beside the other settings
            // and not under filNamn\filNamnTyp.
            mr.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\installningar";

            if (mr.Read("backupFileOnClose") == null)
                mr.Write("backupFileOnClose", "0");

            if (mr.Read("backupAllFilesOnClose") == null)
                mr.Write("backupAllFilesOnClose", "0");

            if (mr.Read("timeIntervalIntern") == null)
                mr.Write("timeIntervalIntern", "5 minuter");

            if (mr.Read("timeIntervalExtern") == null)
                mr.Write("timeIntervalExtern", "Ingen kopiering");

            if (mr.Read("noOfCopiesIntern") == null)
                mr.Write("noOfCopiesIntern", "1");

            if (mr.Read("noOfCopiesExtern") == null)
                mr.Write("noOfCopiesExtern", "1");

            // Automatic backup is off only when the internal interval is exactly "Ingen
            // kopiering". On a fresh install the default "5 minuter" was just written above, so it
            // is on.
            if (mr.Read("timeIntervalIntern") == "Ingen kopiering")
                autoBackupEnabled = false;
            else
                autoBackupEnabled = true;


        }

        /// <summary>
        /// Loads RememberLastWorksheet into AppData only when it has no value yet, so a value
        /// already set in memory wins over the registry. bool.Parse throws if the entry is missing
        /// or is not "True"/"False" text (case-insensitive), which is why CreateRegistry seeds it
        /// first.
        /// </summary>
        public void UpdateRegistry()
        {
            ModifyRegistry mr = GetRegistry("Software\\BL\\BL Skatt\\BL Skatt tax 2013\\installningar");
            
            if (!AppData.RememberLastWorksheet.HasValue)
                AppData.RememberLastWorksheet = bool.Parse(mr.Read("RememberLastWorksheet"));
        }

        /// <summary>
        /// Convenience overload that builds the tables in this instance's own TableModel.
        /// </summary>
        public void InitApplicationTables()
        {
            InitApplicationTables(TableModel);
        }

        /// <summary>
        /// Defines each table as a pair of arrays, column names and column types matched by
        /// position, so both arrays must have the same length and order. Every table created here
        /// has matching counts. Apart from the int Rad column of SruKontroll, all columns are
        /// strings, so numbers and dates are held as text. It ends by seeding the Depa table with
        /// its default row.
        /// </summary>
        public void InitApplicationTables(TableModel tableModel)
        {
            string[] tempColumnNames = new string[] { "Rad", "Kontonummer","Benämning",	"UB",	"SRU1",	"SRU2", "FORMNO", "MULTNO" };
            object[] tempDataTypes = new object[] { typeof(int), typeof(string),
                                                    typeof(string), typeof(string),
                                                    typeof(string), typeof(string),
                                                    typeof(string), typeof(string) 
                                                  };

            tableModel.CreateTable("SruKontroll", tempColumnNames, tempDataTypes);

            // Here Rad is a string, unlike the int Rad in SruKontroll.
            tempColumnNames = new string[] { "Rad", "Kontointervall", "SRU1", "SRU2" };
            tempDataTypes = new object[] { typeof(string), typeof(string), typeof(string), typeof(string) };

            tableModel.CreateTable("SruIndelning", tempColumnNames, tempDataTypes);

            tempColumnNames = new string[] { "Typ",             "FormNo",			"MultNo",			"PageNo",			"FieldNo", 
                                             "Rubrik",          "Specifikation",	"Belopp",	        "Summa",			"Anteckningar", 
                                             "Formel",          "RadioButtonStatus" };
            tempDataTypes = new object[] {   typeof(string),    typeof(string),     typeof(string),     typeof(string),     typeof(string), 
                                             typeof(string),    typeof(string),     typeof(string),     typeof(string),     typeof(string),
                                             typeof(string),    typeof(string) };
            tableModel.CreateTable("Berakningshjalp", tempColumnNames, tempDataTypes);
            tempColumnNames = new string[] 
            {
                "Namn", "Typ", "IsInkod", "Antal", "Kurs", "Utdelning",
                "ShowZeroAntal", "ShowZeroKurs", "ShowZeroUtdelning",
                "Dagenskurs", "Dagenskursdatum" 
            };
            tempDataTypes = new object[] 
            {typeof(string), typeof(string), typeof(string), typeof(string), 
            typeof(string), typeof(string), typeof(string), typeof(string), 
            typeof(string), typeof(string), typeof(string)};

            tableModel.CreateTable("Vardepapper", tempColumnNames, tempDataTypes);

            // 36 columns; the 36-entry type array below must stay in step with it.
            tempColumnNames = new string[] 
            {
                "GUID","IsInkod","Namn","Datum","Händelse","Pris/Styck","Antal","Courtage","Värdetyp"
                ,"Depa","Tid","Kommentar","Anskaffningspris","Försäljningsintäkt","AntalAvyttradeAktier"
                ,"AvgårKontantVederlag","Uppskovsbelopp","ResterandeReavinst","AntalMottagnaAktier"
                ,"NamnMottagnaAktier","ReavinstFörVilkenUppskovYrkas","AktietypMottagenAktie"
                ,"Anskaffningsvärde(-)","AntalRätter","RätterPris/Styck","RätterTotalPris","ProcentsatsAvknoppning"
                ,"KopplatIDNummer", "KopplatAntalAktier", "Återuppskovförsäljning", "Återuppskovanskaff", 
                "FormNo", "ProcentuellFördelning", "AntalUrsprung", "APrisUrsprung","FprisUrsprung"
                           
            };

            tempDataTypes = new object[] 
            { 
                typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string)
                , typeof(string), typeof(string), typeof(string), typeof(string), typeof(string)
                , typeof(string), typeof(string), typeof(string), typeof(string), typeof(string)
                , typeof(string), typeof(string), typeof(string), typeof(string), typeof(string)
                , typeof(string), typeof(string), typeof(string), typeof(string), typeof(string)
                , typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string)
                , typeof(string), typeof(string), typeof(string), typeof(string)
            
            
            };

            tableModel.CreateTable("Transaktioner", tempColumnNames, tempDataTypes);

            // The history table repeats the Transaktioner column list exactly, 36 names in the
            // same order.
            tempColumnNames = new string[] 
            {
                "GUID","IsInkod","Namn","Datum","Händelse","Pris/Styck","Antal","Courtage","Värdetyp"
                ,"Depa","Tid","Kommentar","Anskaffningspris","Försäljningsintäkt","AntalAvyttradeAktier"
                ,"AvgårKontantVederlag","Uppskovsbelopp","ResterandeReavinst","AntalMottagnaAktier"
                ,"NamnMottagnaAktier","ReavinstFörVilkenUppskovYrkas","AktietypMottagenAktie"
                ,"Anskaffningsvärde(-)","AntalRätter","RätterPris/Styck","RätterTotalPris","ProcentsatsAvknoppning"
                ,"KopplatIDNummer", "KopplatAntalAktier", "Återuppskovförsäljning", "Återuppskovanskaff", 
                "FormNo", "ProcentuellFördelning", "AntalUrsprung", "APrisUrsprung","FprisUrsprung"
            };

            tempDataTypes = new object[] 
            { 
                typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string)
                , typeof(string), typeof(string), typeof(string), typeof(string), typeof(string)
                , typeof(string), typeof(string), typeof(string), typeof(string), typeof(string)
                , typeof(string), typeof(string), typeof(string), typeof(string), typeof(string)
                , typeof(string), typeof(string), typeof(string), typeof(string), typeof(string)
                , typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string)
                , typeof(string), typeof(string), typeof(string), typeof(string)
            
            
            };

            tableModel.CreateTable("TransaktionerHistorik", tempColumnNames, tempDataTypes);




            // Column order matters: CreateINGENDEPA writes by index 1, which is Depa.
            tempColumnNames = new string[]
            {
                "Procent", "Depa"
            };

            tempDataTypes = new object[]
            {
                typeof(string), typeof(string)
            };

            tableModel.CreateTable("Depa", tempColumnNames, tempDataTypes);

            // Runs after the Depa table exists, because CreateINGENDEPA looks the table up by
            // name.
            CreateINGENDEPA();




        }

        /// <summary>
        /// Ensures the Depa table holds one row named Värdepappersdepå, adding it only if absent,
        /// so repeated calls do not create duplicates. It reads the table through
        /// Instance.TableModel, not through the tableModel argument of InitApplicationTables.
        /// </summary>
        private void CreateINGENDEPA()
        {
            
            DataTable dataDepa = Instance.TableModel.GetTable("Depa");

            // The LIKE pattern has no wildcards, so it matches only a Depa value equal to
            // Värdepappersdepå.
            string strCompSortIngen = "Depa LIKE 'Värdepappersdepå'";
            DataRow[] rowsIngen = dataDepa.Select(strCompSortIngen, "");

            if (rowsIngen.Length == 0)
            {
                DataRow rowIngen = dataDepa.NewRow();
                // Index 1 is the Depa column; Procent at index 0 is left unset.
                rowIngen[1] = "Värdepappersdepå";

                dataDepa.Rows.Add(rowIngen);
                // AcceptChanges marks the new row Unchanged, so it is not reported as an added row
                // in a later change check.
                dataDepa.AcceptChanges();
            }

        }

        /// <summary>
        /// Builds every menu group in a fixed order, one InitMenu call per group. Each call
        /// replaces that group's lists, so calling this again rebuilds the menus rather than
        /// appending to them.
        /// </summary>
        public void InitApplicationMenu()
        {

            InitMenuAvskrivningsbilagor();
            InitMenuBerakningsbilagor();
            InitMenuForberedandeDeklaration();
            InitMenuHuvudblanketter();
            InitMenuKapital();
            InitMenuNaringsverksamhet();
            InitMenuTjanst();
            InitMenuOvriga();
            InitMenuPreliminar();
            InitMenuSelvato();


        }


        /// <summary>
        /// Recreates both lists, then fills the inner list with depreciation-attachment entries
        /// chosen by declaration type. Declaration type 1 and any value outside 1–4 get all seven
        /// forms. Types 2, 3 and 4 get six forms, the same list without 1200F. Each entry holds a
        /// tab-separated label, a P_ identifier, an icon path and true.
        /// </summary>
        public void InitMenuAvskrivningsbilagor()
        {
            _arrayAvskrivningsbilagor = new ArrayList();
            _arrayAvskrivningsbilagor1 = new ArrayList();

            // The enum returned by GetTypeOfDeclaration is cast to int so it can be switched on by
            // number.
            switch ((int)GetTypeOfDeclaration())
            {
                case 1:
                    // The runs of tabs in each label line the form titles up in columns; labels of
                    // different lengths use different tab counts.
                    _arrayAvskrivningsbilagor1.Add(new MenuItemDescription("1110J\tJordbruksbyggnader\t\t\t\t\t", "P_1110J", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayAvskrivningsbilagor1.Add(new MenuItemDescription("1110R\tRörelsebyggnader\t\t\t\t\t", "P_1110R", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayAvskrivningsbilagor1.Add(new MenuItemDescription("1150\tÖvriga markanläggningar\t\t\t\t\t", "P_1150", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayAvskrivningsbilagor1.Add(new MenuItemDescription("1200\tSkattemässiga avskrivningar maskiner och inventarier\t", "P_1200", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayAvskrivningsbilagor1.Add(new MenuItemDescription("1200F\tSkattemässiga avskrivningar maskiner och inventarier\t", "P_1200F", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayAvskrivningsbilagor1.Add(new MenuItemDescription("1212\tMaskinell utrustning som ingår i byggnader m.m.\t\t", "P_1212", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayAvskrivningsbilagor1.Add(new MenuItemDescription("1233\tFörbättringsutgifter på annans fastighet\t\t\t", "P_1233", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    break;
                case 2:
                case 3:
                case 4:
                    _arrayAvskrivningsbilagor1.Add(new MenuItemDescription("1110J\tJordbruksbyggnader\t\t\t\t\t", "P_1110J", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayAvskrivningsbilagor1.Add(new MenuItemDescription("1110R\tRörelsebyggnader\t\t\t\t\t", "P_1110R", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayAvskrivningsbilagor1.Add(new MenuItemDescription("1150\tÖvriga markanläggningar\t\t\t\t\t", "P_1150", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayAvskrivningsbilagor1.Add(new MenuItemDescription("1200\tSkattemässiga avskrivningar maskiner och inventarier\t", "P_1200", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayAvskrivningsbilagor1.Add(new MenuItemDescription("1212\tMaskinell utrustning som ingår i byggnader m.m.\t\t", "P_1212", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayAvskrivningsbilagor1.Add(new MenuItemDescription("1233\tFörbättringsutgifter på annans fastighet\t\t\t", "P_1233", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    break;

                default:
                    _arrayAvskrivningsbilagor1.Add(new MenuItemDescription("1110J\tJordbruksbyggnader\t\t\t\t\t", "P_1110J", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayAvskrivningsbilagor1.Add(new MenuItemDescription("1110R\tRörelsebyggnader\t\t\t\t\t", "P_1110R", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayAvskrivningsbilagor1.Add(new MenuItemDescription("1150\tÖvriga markanläggningar\t\t\t\t\t", "P_1150", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayAvskrivningsbilagor1.Add(new MenuItemDescription("1200\tSkattemässiga avskrivningar maskiner och inventarier\t", "P_1200", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayAvskrivningsbilagor1.Add(new MenuItemDescription("1200F\tSkattemässiga avskrivningar maskiner och inventarier\t", "P_1200F", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayAvskrivningsbilagor1.Add(new MenuItemDescription("1212\tMaskinell utrustning som ingår i byggnader m.m.\t\t", "P_1212", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    _arrayAvskrivningsbilagor1.Add(new MenuItemDescription("1233\tFörbättringsutgifter på annans fastighet\t\t\t", "P_1233", "/Resources/Images/Bilaga_blankett_vit_16.png", true));
                    break;
            }

            // The outer list ends up with a single element, the whole inner list, not the
            // individual menu items.
            _arrayAvskrivningsbilagor.Add(_arrayAvskrivningsbilagor1);
        }
    }
}
