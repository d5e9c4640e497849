/*
 * Builds the main application object at startup and maps dialog page numbers to the initializer
 * objects that build those pages. The constructor prepares registry access, document settings,
 * application data and form information, then subscribes a per-frame rendering handler. When a
 * form control is requested, ProcessCreateFormControl picks the first main form in the form model
 * and hands it to CheckMainForm. CreateDialogCtrl answers dialog requests by constructing a page
 * initializer for each known page number and reports whether it handled the page. The many fields
 * hold user interface parts, dialog and guide state, backup timers and balance totals for account
 * ranges.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Threading;

using Microsoft.Win32;
using ActiproSoftware.Windows;
using ActiproSoftware.Windows.Controls;
using ActiproSoftware.Windows.Controls.Navigation;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Controls.Wizard;

using CommonWinSkattFunctions;
using CoreCommonTypes;
using CoreFormMode;
using CoreFormModel;
using CoreImportExport.SIE;
using CoreInfo;
using CoreMain;
using CorePrintEngine;
using CoreTableModel;
using CoreUtilities;
using CoreWarningManager;
using System.Reflection.Emit;

using WinSkattDialogs;
using WinSkattInfo;
using WinSkattSelvato;

using SkatteberakningMain;



using WinSkatt.Guides.NyFåab;
using WinSkatt.Guides.SIE;
using WinSkatt.Guides.VerktygInstallningar;


namespace WinSkattMainClass
{
	public partial class WinSkattMain : MainCore
	{
		/// <summary>
		/// References to status bar, zoom slider and worksheet appearance controls; none of them is
		/// assigned in the constructor, so each starts as null.
		/// </summary>
		TextBlock tmpTextBlockCompanyNameRakenAr;
		StatusBarItem tmpStatusBarItemDatabase;
        StatusBarItem tmpStatusBarItem;
        Slider tmpScaleSliderForm;
        PopupButton tmpWorksheetAppearancePopupButton;
        RepeatButton tmpScaleSliderFormZoomInButton;
        RepeatButton tmpScaleSliderFormZoomOutButton;
        TextBlock tmpScaleSliderInfoText;
        TextBlock tmpScaleSliderPercentText;
        /// <summary>
        /// Sort state for list views: the last clicked column starts as null and the direction
        /// starts as Descending.
        /// </summary>
        public GridViewColumn column_LastClicked;
        WorksheetAppearanceEnum savedWorksheetAppearance = WorksheetAppearanceEnum.Grid2;
        public ListSortDirection column_LastSortDirection = ListSortDirection.Descending;
		/// <summary>
		/// State of the K4 dialog: the active dialog reference starts as null and the open flag as
		/// false, while the delete warning is enabled by default.
		/// </summary>
		K4_DLG _activeK4Dialog;
		bool isK4DialogOpen;
        bool showDeleteWarningK4 = true;
        SkatteberakningMain.Skatteberakning _testSkatteBerakning;
        WinSkatt.Guides.VerktygInstallningar.GuideInstallningar _wgInstallningar;
        WinSkatt.Guides.SIE.GuideSIE wgSIE;
        bool IsSkatteberakningDialogOpen;
        CommonWinSkattFunctions.WinSkattForm activeForm;
        CommonWinSkattFunctions.WinSkattForm activeFormDialog;
        List<object> saveList;
        /// <summary>
        /// Static, so one import object is shared by every instance of this class; it starts as
        /// null.
        /// </summary>
        static SieKontoImport sieImport = null;
        WinSkattSelvato.ForetagSELVATO activeForetagSELVATO;
        List<ForetagSELVATO> foretagListSELVATO = new List<ForetagSELVATO>();

        WinSkatt.Guides.NyFåab.GuideNyFåab _wgSelvato;

        string _contentDir;

        /// <summary>
        /// Timers for internal and external backups; neither is created in the constructor, so both
        /// start as null.
        /// </summary>
        public System.Timers.Timer timerIntern;
        System.Timers.Timer timerExtern;
        /// <summary>
        /// Volatile so that a write from another thread, such as a System.Timers.Timer Elapsed
        /// handler on a pool thread, is seen by readers on other threads without caching.
        /// </summary>
        volatile bool saveInternBackup;
        volatile bool saveExternBackup;
        bool autoBackupEnabled = true;
        bool isSavingBackup;

        bool showCHKSIE = false;
        public bool showCHKSRU = false;
        bool showCHKFAAB = false;

        /// <summary>
        /// Starts at 2 and is not changed by the constructor.
        /// </summary>
        int renderingTier = 2;

        public CThemeManager ThemeManager;

        DataTable _sruKontroll;
        DataTable _sruIndelning;
        DataTable _vardepapper;
        DataTable _transaktioner;
        DataTable _transaktionerHistorik;
        DataTable _depa;
        bool previewDLGisOpen;
        string fName;
        List<string> gen1_FormInformation;
        Hashtable fieldMapping;
        Hashtable formsToCreateFromGen1;
        List<KeyValuePair<string, string>> fieldMapping2 = new List<KeyValuePair<string, string>>();
        List<string> _listBilagorInMenues = new List<string>();

        /// <summary>
        /// Totals named by account ranges, each starting at 0.0. The IB and UB groups do not pair
        /// up one to one: only the UB group has 1610_1612 and 2857, so code that walks the two
        /// groups side by side must not assume matching members.
        /// </summary>
        double IBkonto1010_1019;
        double IBkonto1020_1099;
        double IBkonto1100_1199;
        double IBkonto1200_1299;
        double IBkonto1300_1399;
        double IBkonto1400_1469;
        double IBkonto1470_1489;
        double IBkonto1490_1499;
        double IBkonto1500_1599;
        double IBkonto1613_1617__1619;
        double IBkonto1618;
        double IBkonto1620_1639;
        double IBkonto1640_1689;
        double IBkonto1690_1799__1960_1969__1990_1999;
        double IBkonto1800_1899;
        double IBkonto2100_2199;
        double IBkonto2300_2309__2340_2399;
        double IBkonto2310_2339;
        double IBkonto2410_2439__2480_2489;
        double IBkonto2010_2090__2200_2299__2530_2699;
        double IBkonto2510_2529;
        double IBkonto2700_2799;
        double IBkonto2820_2829;
        double IBkonto2830_2839;
        double IBkonto2855;
        double IBkonto2856;
        double IBkonto2870_2879;
        double IBkonto2800_2819__2840_2849__2860_2869__2880_2889;

        double UBkonto1010_1019;
        double UBkonto1020_1099;
        double UBkonto1100_1199;
        double UBkonto1200_1299;
        double UBkonto1300_1399;
        double UBkonto1400_1469;
        double UBkonto1470_1489;
        double UBkonto1490_1499;
        double UBkonto1500_1599;
        double UBkonto1610_1612;
        double UBkonto1613_1617__1619;
        double UBkonto1618;
        double UBkonto1620_1639;
        double UBkonto1640_1689;
        double UBkonto1690_1799__1960_1969__1990_1999;
        double UBkonto1800_1899;
        double UBkonto2100_2199;
        double UBkonto2300_2309__2340_2399;
        double UBkonto2310_2339;
        double UBkonto2410_2439__2480_2489;
        double UBkonto2010_2090__2200_2299__2530_2699;
        double UBkonto2510_2529;
        double UBkonto2700_2799;
        double UBkonto2820_2829;
        double UBkonto2830_2839;
        double UBkonto2855;
        double UBkonto2856;
        double UBkonto2857;
        double UBkonto2870_2879;
        double UBkonto2800_2819__2840_2849__2860_2869__2880_2889;

        double konto1000_1009;
        double konto1600_1609;
        double konto1900_1959;
        double konto1970_1989;
        double konto2091_2099;
        double konto2440_2479;
        double konto2490_2509;
        double konto2850_2854__2858_2859;

        /// <summary>
        /// The EU99 groups split the accounts into different ranges from the groups above, and
        /// 1970_1972 exists only on the UB side.
        /// </summary>
        double EU99IBkonto1900_1919;
        double EU99IBkonto1920_1969;
        double EU99IBkonto1500_1599;
        double EU99IBkonto1700_1799;
        double EU99IBkonto1600_1649__1660_1689;
        double EU99IBkonto1650_1659;
        double EU99IBkonto1690_1699;
        double EU99IBkonto1400_1499;
        double EU99IBkonto1974_1979;
        double EU99IBkonto1973;
        double EU99IBkonto1310_1319__1330_1339__1350_1359;
        double EU99IBkonto1320_1329__1340_1349__1380_1399;
        double EU99IBkonto1000_1099;
        double EU99IBkonto1200_1299;
        double EU99IBkonto2400_2499;
        double EU99IBkonto2900_2909__2960_2999;
        double EU99IBkonto2910_2959;
        double EU99IBkonto2600_2659;
        double EU99IBkonto2500_2519__2660_2699__2730_2899;
        double EU99IBkonto2700_2719;
        double EU99IBkonto2300_2399;
        double EU99IBkonto2150_2159;
        double EU99IBkonto2160_2179;
        double EU99IBkonto2197;
        double EU99IBkonto2180_2196__2199;

        double EU99UBkonto1900_1919;
        double EU99UBkonto1920_1969;
        double EU99UBkonto1500_1599;
        double EU99UBkonto1700_1799;
        double EU99UBkonto1600_1649__1660_1689;
        double EU99UBkonto1650_1659;
        double EU99UBkonto1690_1699;
        double EU99UBkonto1400_1499;
        double EU99UBkonto1970_1972;
        double EU99UBkonto1974_1979;
        double EU99UBkonto1973;
        double EU99UBkonto1310_1319__1330_1339__1350_1359;
        double EU99UBkonto1320_1329__1340_1349__1380_1399;
        double EU99UBkonto1000_1099;
        double EU99UBkonto1200_1299;
        double EU99UBkonto2400_2499;
        double EU99UBkonto2900_2909__2960_2999;
        double EU99UBkonto2910_2959;
        double EU99UBkonto2600_2659;
        double EU99UBkonto2500_2519__2660_2699__2730_2899;
        double EU99UBkonto2700_2719;
        double EU99UBkonto2300_2399;
        double EU99UBkonto2150_2159;
        double EU99UBkonto2160_2179;
        double EU99UBkonto2197;
        double EU99UBkonto2180_2196__2199;

        bool differenceBasuppgifter;
        public bool updateExpander;

        #region WinSkattMain constructor

        /// <summary>
        /// The order of steps matters: registry setup runs first because GetRegistry is used
        /// further down, and the form information is attached to ApplicationInfo before anything
        /// can look up forms.
        /// </summary>
        public WinSkattMain()
		{
            CreateRegistry();

            // Settings and application data are created before the form information, so both exist
            // as soon as form setup starts.
            DocSettings = new DocumentSettings.WinSkattDocSettings();
			AppData = new WinSkattAppData();

			FormInformation.FormInfo fi = new FormInformation.FormInfo();
			ApplicationInfo.FormInfo = fi;
            
			ApplicationInfo.PROGRAM_NAME = "BL Skatt 2013.5.107";
			// The directory part of the resource assembly's path becomes ApplicationPath and is
			// then stored under the value name "program" in the registry key opened by
			// GetRegistry.
			this.ApplicationPath = System.IO.Path.GetDirectoryName(Application.ResourceAssembly.Location);
			GetRegistry("Software\\BL\\BL Skatt\\BL Skatt tax 2013\\mappar\\program").Write("program", this.ApplicationPath);

            // Removing the handler first ensures this instance is subscribed no more than once;
            // removing a handler that is not attached does nothing. CompositionTarget.Rendering is
            // static and fires once per rendered frame, so while subscribed the handler keeps this
            // instance reachable.
            CompositionTarget.Rendering -= Update_Rendering;
            CompositionTarget.Rendering += Update_Rendering;
        }

        #endregion WinSkattMain constructor

        /// <summary>
        /// All three parameters are ignored. The form list is scanned in order, CheckMainForm is
        /// called for the first form that IsMainForm accepts, and the loop then stops; if no form
        /// is a main form, nothing happens.
        /// </summary>
        public override void ProcessCreateFormControl( long pageNo, long fieldNo, long multNo )
        {
        	foreach( CoreFormModel.Form form in FormModel.Formlist )
	        {
	        	if( ApplicationInfo.FormInfo.IsMainForm( form.FormNo ) )
	        	{
	        		CheckMainForm( form.FormNo );
                    break;
	        	}
	        }
        }

		/// <summary>
		/// Returns true only when pageNo matches a case below, and false otherwise. Each
		/// initializer is built with an object initializer and never stored, so any work it does
		/// must happen while it is being constructed and its properties set. Example: pageNo 957000
		/// creates P_ACKNY_1_Init and returns true, while pageNo 3001 matches no case and returns
		/// false.
		/// </summary>
		public override bool CreateDialogCtrl( long pageNo, long fieldNo, long multNo )
		{
			switch( pageNo )
			{
                case 3000L:
                    new GeneralFormsInit.P_FTGSBASUPPG_1_Init { PageNo = pageNo, FieldNo = fieldNo, MultNo = multNo }; // Company settings
                    return true;

                // Both K4 dialog pages used inside the SELVATO guide receive only MultNo. Unlike the
                // other cases, they do not get PageNo or FieldNo.
                case 226000L:
                    new FormsInit.P_K4DIALOG_1_Init { MultNo = multNo }; // K4 within SELVATO guide
                    return true;

                // This is the second K4 page inside the SELVATO guide. It differs from 226000 by 5,
                // the same gap that separates 225000 from 225005.
                case 226005L:
                    new FormsInit.P_K4DIALOG_2_Init { MultNo = multNo }; // K4 within SELVATO guide
                    return true;

 				// The two acknowledgement pages, 956000 and 957000, sit 1000 apart and both
 				// receive the page, field and multiple numbers.
 				case 956000L:
					new DLG_Init.P_ACK_1_Init { PageNo = pageNo, FieldNo = fieldNo, MultNo = multNo }; // Show message in Guides
					return true;

				case 957000L:
					new DLG_Init.P_ACKNY_1_Init { PageNo = pageNo, FieldNo = fieldNo, MultNo = multNo }; // Confirmation dialog
					return true;

                // The two pages that show K4 in Rich Text format use numbers 225000 and 225005.
                // These sit right next to the SELVATO K4 dialogs at 226000 and 226005, so keep the
                // two pairs distinct when adding new pages.
                case 225000L:
                    new DLG_Init.P_K4_1_Init { PageNo = pageNo, FieldNo = fieldNo, MultNo = multNo }; // Show K4 Förenklat i Rich Text format
                    return true;

                case 225005L:
                    new DLG_Init.P_K4_2_Init { PageNo = pageNo, FieldNo = fieldNo, MultNo = multNo }; // Show K4 Förenklat i Rich Text format
                    return true;

                // This page is also used inside the guide, yet unlike the K4 guide pages it
                // receives all three numbers, as page 3000 does.
                case 773000L:// Editera During Guide Fåab
                    new GeneralFormsInit.P_FAABFORANDRING_1_Init { PageNo = pageNo, FieldNo = fieldNo, MultNo = multNo }; // Editera företag i guide SELVATO
                    return true;
            }

			// Unknown page numbers fall through to false, which leaves it to the caller to handle
			// the page another way.
			return false;
		}
	}
}
