/*
 * Drives a multi-page Actipro wizard window that collects the starting data for a company record
 * and writes it into that record's tables. initGuide has to run after construction: it binds ftg,
 * or creates a new one when none is given, and most methods read ftg first and fall back to
 * WinSkattMC.Instance.ActiveForetagSELVATO. The purchase date on PageUppgifter, or the manual
 * income year when cb_Forenklad is checked, sets the first year for the rows built on
 * PageLöneunderlag, PageUttagenUtdelning and PageEK, and through InitSubstansAndEK93 it also
 * decides the page order. The dividend page edits one row at a time through three text boxes keyed
 * by the unique id in column 4, while each PageEK row takes its base from the row of the year
 * before. Finishing adds one SelvatoForandring row when that table is empty and then calls Sum,
 * cancelling restores the snapshot of the open page, and the public finished and isImportLastYear
 * flags tell how the guide ended.
 */
namespace WinSkatt.Guides.NyFåab
{
	using System;
	using System.Collections;
	using System.Data;
	using System.Drawing.Printing;
	using System.IO;
	using System.Linq;
	using System.Printing;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using System.Windows.Input;
	using System.Windows.Shapes;
	using System.ComponentModel;

	using ActiproSoftware.Windows.Controls.Wizard;

	using WinSkattMC = WinSkattMainClass.WinSkattMain;


	/// <summary>
	/// Interaction logic for GuideNyFåab.xaml
	/// </summary>
	public partial class GuideNyFåab
	{
        /// <summary>
        /// Set to true by FinishPage_Finish and to false by On_Cancel; nothing else in this class
        /// assigns it, so it reads false until one of them runs.
        /// </summary>
        public bool finished;
        /// <summary>
        /// Set only by ImportForegaende, which then finishes the wizard at once, so a true value
        /// means the guide ended through the import button rather than through the pages.
        /// </summary>
        public bool isImportLastYear;
        /// <summary>
        /// The six manual start values are copied from ftg in initGuide and are not written
        /// anywhere else in this class. Whenever cb_Forenklad is checked, the row builders and the
        /// year checks parse the first four characters of manuellIngangInkomstAr as the first
        /// income year.
        /// </summary>
        public string manuellIngangInkomstAr = "";
        public string manuellIngangDittAntalaktier = "";
        public string manuellIngangTotaltAntalaktier = "";
        public string manuellIngangOmkostnadsbelopp = "";
        public string manuellIngangUtdelningsutrymme = "";
        public string manuellIngangSkillnadsbelopp = "";
        /// <summary>
        /// Written by InitSubstansAndEK93: both are true for a first year before 1990, only
        /// before1992 is true for 1990 and 1991, and neither is true from 1992 on. They keep their
        /// last values when the date is not valid.
        /// </summary>
        public bool before1990;
        public bool before1992;
        /// <summary>
        /// Null until initGuide runs. initGuide either stores the given company or creates a new
        /// one, so after it the fallback to ActiveForetagSELVATO in later methods is reached only
        /// when initGuide was not called.
        /// </summary>
        public WinSkattSelvato.ForetagSELVATO ftg;
        public long ftgMultNo;
        public bool openedWithNoActiveFTG;

        /// <summary>
        /// Unique id (column 4) of the dividend row whose values are shown in the three edit boxes.
        /// The value -1 means no row, and the next store from the boxes then creates a new row
        /// instead of overwriting one.
        /// </summary>
        private int CurrentUniqueIDUttagenUtdelning;
        /// <summary>
        /// The company's SelvatoUttagenUtdelning table, loaded when PageUttagenUtdelning opens. Its
        /// columns are used by index: 0 list id, 1 income year, 2 dividend date, 3 amount and 4
        /// unique id. It stays null until that page has loaded.
        /// </summary>
        DataTable MyMainDataTableUttagenUtdelning = null;
        /// <summary>
        /// Copy taken at the end of InitListViewUttagenUtdelning; On_Cancel copies it back when the
        /// user cancels on the dividend page.
        /// </summary>
        private DataTable copyOfMyDataTableUttagenUtdelning = null;
        //Store the direction of the sort in a local variable
        System.ComponentModel.ListSortDirection lastDirectionUttagenUtdelning = ListSortDirection.Ascending;
        //Store the last heder clicked here
        GridViewColumnHeader headerClickedUttagenUtdelning = new GridViewColumnHeader();
        /// <summary>
        /// Null until the first sortable header click. It is compared with the new header to decide
        /// whether to toggle the direction, and to clear the arrow of the column sorted before.
        /// </summary>
        GridViewColumnHeader lastHeaderClickedUttagenUtdelning = null;
        //Create and initialize an ArrayList which will hold all of the header names
        ArrayList headerArrayUttagenUtdelning = new ArrayList { "Inkomstår", "Datum för utdelning", "Mitt utdelningsbelopp" };

		/// <summary>
		/// The SelvatoBesk93 table behind BeskEgetListView, with columns 0 list id, 1 income year,
		/// 2 capital base, 3 correction, 4 own share count, 5 total share count and 6 own part of
		/// the base. copyOfMyDataTableBesk93 is its snapshot for On_Cancel.
		/// </summary>
		DataTable MyMainDataTableBesk93 = null;
		DataTable copyOfMyDataTableBesk93 = null;
        /// <summary>
        /// Armed by TextBox_MouseEnter and cleared by TextBox_MouseLeave or by the first drag in
        /// TextBox_MouseMove, so select-all happens at most once per pointer visit.
        /// </summary>
        bool shouldSelect;
        
	    /// <summary>
	    /// Initializes the <see cref="GuideNyFåab"/> class.
	    /// </summary>
		public GuideNyFåab(ActiproSoftware.Windows.Controls.Ribbon.RibbonWindow mainWindow)
		{
            InitializeComponent();
		    // One WinSkattForm instance provides the LostKeyboardFocus, PreviewKeyDown and
		    // TextChanged handlers for all the boxes below; the KeyDown handlers come from the
		    // static GeneralGuideFunctions instead.
		    CommonWinSkattFunctions.WinSkattForm form = new CommonWinSkattFunctions.WinSkattForm();
			// tb_Org gets OrgNr_TextChanged instead of the general text handler, and it gets no
			// KeyDown handler.
			tb_Org.TextChanged += new TextChangedEventHandler(form.OrgNr_TextChanged);
			tb_Org.PreviewKeyDown += new KeyEventHandler(form.PreviewKeyDown);
			tb_Org.LostKeyboardFocus += new KeyboardFocusChangedEventHandler(
			    form.LostKeyboardFocus_NoStoreCtrlData);
			tb_AntalForvarv.LostKeyboardFocus += new KeyboardFocusChangedEventHandler(form.LostKeyboardFocus_NoStoreCtrlData);
			tb_AntalForvarv.KeyDown += new KeyEventHandler(GeneralGuideFunctions.TextBox_KeyDown);
			tb_AntalForvarv.TextChanged += new TextChangedEventHandler(form.TextChanged_NoStoreCtrlData);
			tb_AntalTotaltVidForvarv.LostKeyboardFocus += new KeyboardFocusChangedEventHandler(form.LostKeyboardFocus_NoStoreCtrlData);
			tb_AntalTotaltVidForvarv.KeyDown += new KeyEventHandler(GeneralGuideFunctions.TextBox_KeyDown);
			tb_AntalTotaltVidForvarv.TextChanged += new TextChangedEventHandler(form.TextChanged_NoStoreCtrlData);
			tb_Anskaffningskostnad.LostKeyboardFocus += new KeyboardFocusChangedEventHandler(form.LostKeyboardFocus_NoStoreCtrlData);
			tb_Anskaffningskostnad.KeyDown += new KeyEventHandler(GeneralGuideFunctions.TextBox_KeyDown);
			tb_Anskaffningskostnad.TextChanged += new TextChangedEventHandler(form.TextChanged_NoStoreCtrlData);
			tb_DateForvarvForsta.LostKeyboardFocus += new KeyboardFocusChangedEventHandler(form.LostKeyboardFocus_NoStoreCtrlData);
			
			tBoxEKUnderlag.LostKeyboardFocus += new KeyboardFocusChangedEventHandler(form.LostKeyboardFocus_NoStoreCtrlData);
			tBoxEKUnderlag.KeyDown += new KeyEventHandler(GeneralGuideFunctions.TextBox_KeyDown);
			tBoxEKUnderlag.PreviewKeyDown += new KeyEventHandler(form.PreviewKeyDown);
			tBoxEKUnderlag.TextChanged += new TextChangedEventHandler(form.TextChanged_NoStoreCtrlData);
			tBoxEKTotAntal.LostKeyboardFocus += new KeyboardFocusChangedEventHandler(form.LostKeyboardFocus_NoStoreCtrlData);
			tBoxEKTotAntal.KeyDown += new KeyEventHandler(GeneralGuideFunctions.TextBox_KeyDown);
			tBoxEKTotAntal.PreviewKeyDown += new KeyEventHandler(form.PreviewKeyDown);
			tBoxEKTotAntal.TextChanged += new TextChangedEventHandler(form.TextChanged_NoStoreCtrlData);
			tBoxEKTotAntal.LostKeyboardFocus += new KeyboardFocusChangedEventHandler(form.LostKeyboardFocus_NoStoreCtrlData);
			
			tbSubstansunderlag.LostKeyboardFocus += new KeyboardFocusChangedEventHandler(form.LostKeyboardFocus_NoStoreCtrlData);
			tbSubstansunderlag.KeyDown += new KeyEventHandler(GeneralGuideFunctions.TextBox_KeyDown);
			tbSubstansunderlag.TextChanged += new TextChangedEventHandler(form.TextChanged_NoStoreCtrlData);
			tbSubstansAlternativtFVarde.LostKeyboardFocus += new KeyboardFocusChangedEventHandler(form.LostKeyboardFocus_NoStoreCtrlData);
			tbSubstansAlternativtFVarde.KeyDown += new KeyEventHandler(GeneralGuideFunctions.TextBox_KeyDown);
			tbSubstansAlternativtFVarde.TextChanged += new TextChangedEventHandler(form.TextChanged_NoStoreCtrlData);
			// The year and date boxes of the dividend page get no TextChanged handler here, unlike
			// the amount box.
			tbInkomstArUttagenUtdelning.LostKeyboardFocus += new KeyboardFocusChangedEventHandler(form.LostKeyboardFocus_NoStoreCtrlData);
			tbInkomstArUttagenUtdelning.KeyDown += new KeyEventHandler(GeneralGuideFunctions.TextBox_KeyDown);
			tbDatumUttagenUtdelning.LostKeyboardFocus += new KeyboardFocusChangedEventHandler(form.LostKeyboardFocus_NoStoreCtrlData);
			tbDatumUttagenUtdelning.KeyDown += new KeyEventHandler(GeneralGuideFunctions.TextBox_KeyDown);
			tbBeloppUttagenUtdelning.LostKeyboardFocus += new KeyboardFocusChangedEventHandler(form.LostKeyboardFocus_NoStoreCtrlData);
			tbBeloppUttagenUtdelning.KeyDown += new KeyEventHandler(GeneralGuideFunctions.TextBox_KeyDown);
			tbBeloppUttagenUtdelning.TextChanged += new TextChangedEventHandler(form.TextChanged_NoStoreCtrlData);
			// Single selection keeps SelectedItem as the one row that double-click and delete act
			// on.
			this.UttagenUtdelningListView.SelectionMode = System.Windows.Controls.SelectionMode.Single;

            // The import button shows only when the value read from this current-user key names a
            // folder that exists. initGuide later reads btnImportForegaende.IsEnabled to decide
            // how the first page opens.
            CoreUtilities.ModifyRegistry oReg = new CoreUtilities.ModifyRegistry();
            oReg.BaseRegistryKey = Microsoft.Win32.Registry.CurrentUser;
            oReg.SubKey = "Software\\Sollebex\\winfaab2012\\mappar\\data";
            string registryDataPath = oReg.Read("");
            if (registryDataPath != null && Directory.Exists(registryDataPath))
            {
                tbImportForegaende.Visibility = Visibility.Visible;
                btnImportForegaende.Visibility = Visibility.Visible;
                btnImportForegaende.IsEnabled = true;
            }
            else
            {
                tbImportForegaende.Visibility = Visibility.Collapsed;
                btnImportForegaende.Visibility = Visibility.Collapsed;
                btnImportForegaende.IsEnabled = false;
            }

		}

        /// <summary>
        /// Builds the window without the handlers, the single-selection setting or the registry
        /// check done by the other constructor, so the import button keeps whatever state the XAML
        /// gives it.
        /// </summary>
        public GuideNyFåab()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Has to be called after construction and before pages load, because the page loaders read
        /// ftg and the boxes filled here. When showSpecificPage is not empty, it must be the name
        /// of a WizardPage in the XAML.
        /// </summary>
        public void initGuide(WinSkattSelvato.ForetagSELVATO aFtg, string showSpecificPage = "")
        {
            ftg = aFtg;

            wizard.FinishButtonEnabled = true;

            // If first time we start, hide (set to blank) Tillbaka buttons
            if (btnImportForegaende.IsEnabled == false)
            {
                // This check relies on the constructor that takes the main window, since only that
                // constructor sets IsEnabled from the registry.
                wizard.SelectedPage = ((FrameworkElement)wizard).FindName("PageUppgifter") as WizardPage;
                wizard.SelectedPage.BackButtonEnabled = false;
                wizard.SelectedPage.BackButtonVisible = false;
            }

            if (ftg != null)
            {
				ftgMultNo = ftg.MultNo;
                // An existing company also opens on PageUppgifter, but here Next is hidden as
                // well, unlike in the new-company branch below.
                wizard.SelectedPage = ((FrameworkElement)wizard).FindName("PageUppgifter") as WizardPage;
                wizard.SelectedPage.BackButtonEnabled = false;
                wizard.SelectedPage.BackButtonVisible = false;
                wizard.SelectedPage.NextButtonVisible = false;

				tb_Name.Text = ftg.Namn;
				// The organisation number box keeps its own text when the company has none, and
				// the date below is handled the same way. The share counts and the cost are copied
				// even when they are empty.
				if (ftg.OrgNr.Length > 0)
				{
					tb_Org.Text = ftg.OrgNr;
                }
                // The date box's KeyDown handler is attached here rather than in the constructor,
                // in both branches of this method.
                tb_DateForvarvForsta.KeyDown += new KeyEventHandler(GeneralGuideFunctions.TextBox_KeyDown);
                if (ftg.KopDatumAktier.Length > 0)
				{
					tb_DateForvarvForsta.Text = ftg.KopDatumAktier;
				}
				tb_AntalForvarv.Text = ftg.KopArAntalAktier;
				tb_AntalTotaltVidForvarv.Text = ftg.KopArAntalAktierTotalt;
				tb_Anskaffningskostnad.Text = ftg.Anskaffningskostnad;
                // The checkbox state copied here decides, in every later method, whether the
                // manual values or the date and count boxes are the source of the first year and
                // the share count.
                cb_Forenklad.IsChecked = this.ftg.ManuellIngang;
                this.manuellIngangInkomstAr = ftg.ManuellIngangInkomstAr;
                this.manuellIngangDittAntalaktier = ftg.ManuellIngangDittAntalAktier;
                this.manuellIngangTotaltAntalaktier = ftg.ManuellIngangTotaltAntalAktier;
                this.manuellIngangOmkostnadsbelopp = ftg.ManuellIngangOmkostnadsbelopp;
                this.manuellIngangUtdelningsutrymme = ftg.ManuellIngangUtdelningsutrymme;
                this.manuellIngangSkillnadsbelopp = ftg.ManuellIngangSkillnadsbelopp;
				tbSubstansunderlag.Text = ftg.Substansunderlag;
				tbSubstansAlternativtFVarde.Text = ftg.AlternativtFVarde;
				tBoxEKUnderlag.Text = ftg.KapUnderlagForeKorr;

				// Opening at a named page turns this into a single-page editor. Back and Next are
				// hidden, and Finish shows only for the salary base, equity and Substans pages.
				if (showSpecificPage != "")
				{
					// FindName returns null for a name that is not a registered element, and a
					// null page would throw on the next line.
					wizard.SelectedPage = ((FrameworkElement)wizard).FindName(showSpecificPage) as WizardPage;
					wizard.SelectedPage.BackButtonEnabled = false;
					wizard.SelectedPage.BackButtonVisible = false;
					wizard.SelectedPage.NextButtonVisible = false;
					wizard.SelectedPage.NextButtonEnabled = false;

					// Löneunderlag and EK
					if (showSpecificPage == "PageLöneunderlag" || showSpecificPage == "PageEK" || showSpecificPage == "PageSubstans")
					{
						wizard.SelectedPage.FinishButtonVisible = true;
					}
				}
            }
            else
            {
                ftg = new WinSkattSelvato.ForetagSELVATO();
				// A new company takes the multiple number returned for form 774.
				ftg.MultNo = WinSkattMC.Instance.AnyForm.GetLastMultNoInForm(774);
				ftgMultNo = ftg.MultNo;
                wizard.SelectedPage = ((FrameworkElement)wizard).FindName("PageUppgifter") as WizardPage;
                tb_DateForvarvForsta.KeyDown += new KeyEventHandler(GeneralGuideFunctions.TextBox_KeyDown);
			}

        }
		
		private void WindowLoaded(object sender, RoutedEventArgs e)
		{
				GeneralGuideFunctions.DialogInitializeManager.Add(this);
		}

		private void WindowInitialized(object sender, EventArgs e)
		{
			// The window is owned by the newest window the main window owns, or by the main window
			// itself when it owns none.
			if (WinSkattMC.Instance.MainWindow.OwnedWindows.Count == 0)
			{
				Owner = WinSkattMC.Instance.MainWindow;
			}
			else
			{
				Owner = WinSkattMC.Instance.MainWindow.OwnedWindows[WinSkattMC.Instance.MainWindow.OwnedWindows.Count-1];
			}
		}

		private void PageUppgifterLoaded(object sender, RoutedEventArgs e)
		{
            // The first page labels Next as Ifyllnadsguide. WizardPageUnselected puts back Nästa
            // when PageUppgifter is left, so the label belongs to this page only.
            wizard.NextButtonText = "Ifyllnadsguide";
            // Runs the Finish rule once on load, before any key is pressed.
            EnableFinishButtonPageUppgifter();
		}		

		/// <summary>
		/// Only a valid date rebuilds the year-dependent pages. An empty box or the placeholder
		/// ÅÅÅÅ-MM-DD is accepted without a message.
		/// </summary>
		private void DtpLostFocus(object sender, RoutedEventArgs e)
		{
			TextBox tb = tb_DateForvarvForsta;
			if (CoreCommonTypes.Date.IsValidDate(tb.Text) == true)
			{
				// A valid date recomputes before1990, before1992 and the Substans checkbox. From
				// 1992 on, it also sends Next from the current page to PageStartdatum.
				InitSubstansAndEK93();
			}
			else if (tb.Text.Length > 0 && tb.Text != "ÅÅÅÅ-MM-DD")
			{
				CoreSharedResources.Dialogs.QuickMessage.Show("Felaktigt datum, ange " +
							"datum enligt ÅÅÅÅ-MM-DD");
			}
		}

		/* 
		 * När datum på första förvärv för aktierna fastställts ska detta datum ligga till grund för 
		 * hur många kolumner som visas i både canvasen Substans och canvasen Kapitalunderlaget för EK:s skull 
		 */
        private void InitSubstansAndEK93()
        {
            // The ftg branch and the ActiveForetagSELVATO branch apply the same year limits and
            // differ only in where the manual flag and year come from. Example: a purchase date of
            // 1989-06-01 gives year 1989, sets both flags and shows cb_Substans; 1991 sets only
            // before1992; 1995 clears both and points NextPage of the selected page at
            // PageStartdatum.
            if (ftg != null)
            {
                if (cb_Forenklad.IsChecked == true)
                {                    
                    int value = 0;                    
                    
                    // Years before 1990 show the Substans option. Years from 1992 on skip straight
                    // to the salary base question. A manual year that cannot be parsed counts as
                    // 1992 or later.
                    if (int.TryParse(manuellIngangInkomstAr, out value) && value < 1990)
                    {
                        before1990 = true;
                        before1992 = true;
                        cb_Substans.Visibility = Visibility.Visible;
                    }
                    else if (int.TryParse(manuellIngangInkomstAr, out value) && value < 1992)
                    {
                        before1990 = false;
                        before1992 = true;
                        cb_Substans.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        before1990 = false;
                        before1992 = false;
                        cb_Substans.Visibility = Visibility.Collapsed;
                        // NextPage is set on whatever page is selected when this runs; the two
                        // earlier branches leave NextPage as it is.
                        wizard.SelectedPage.NextPage =
                            ((FrameworkElement)wizard).FindName("PageStartdatum") as WizardPage;
                    }                    
                }
                else
                {
                    // Without the manual option, a date that fails IsValidDate changes nothing:
                    // the flags, the checkbox and NextPage keep their earlier values.
                    TextBox tb = tb_DateForvarvForsta;
                    if (CoreCommonTypes.Date.IsValidDate(tb.Text))
                    {
                        // The first four characters of a date that passed IsValidDate are taken as
                        // the year.
                        if (int.Parse(tb.Text.Substring(0, 4)) < 1990)
                        {
                            before1990 = true;
                            before1992 = true;
                            cb_Substans.Visibility = Visibility.Visible;
                        }
                        else if (int.Parse(tb.Text.Substring(0, 4)) < 1992)
                        {
                            before1990 = false;
                            before1992 = true;
                            cb_Substans.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            before1990 = false;
                            before1992 = false;
                            cb_Substans.Visibility = Visibility.Collapsed;
                            wizard.SelectedPage.NextPage =
                                ((FrameworkElement)wizard).FindName("PageStartdatum") as WizardPage;
                        }
                    }
                }                
            }
            else if (WinSkattMC.Instance.ActiveForetagSELVATO != null)
            {
                // Same rules as above, but the manual flag and year come from the active company;
                // the checkbox on this window is not consulted here.
                if (WinSkattMC.Instance.ActiveForetagSELVATO.ManuellIngang == true)
                {
                    int value = 0;

                    if (int.TryParse(WinSkattMC.Instance.ActiveForetagSELVATO.ManuellIngangInkomstAr, out value) && 
                            value < 1990)
                    {
                        before1990 = true;
                        before1992 = true;
                        cb_Substans.Visibility = Visibility.Visible;
                    }
                    else if (int.TryParse(WinSkattMC.Instance.ActiveForetagSELVATO.ManuellIngangInkomstAr, out value) 
                                && value < 1992)
                    {
                        before1990 = false;
                        before1992 = true;
                        cb_Substans.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        before1990 = false;
                        before1992 = false;
                        cb_Substans.Visibility = Visibility.Collapsed;
                        wizard.SelectedPage.NextPage =
                            ((FrameworkElement)wizard).FindName("PageStartdatum") as WizardPage;
                    }
                }
                else
                {
                    // Unlike the manual branch above, the date is still read from this window's
                    // tb_DateForvarvForsta.
                    TextBox tb = tb_DateForvarvForsta;
                    if (CoreCommonTypes.Date.IsValidDate(tb.Text))
                    {
                        if (int.Parse(tb.Text.Substring(0, 4)) < 1990)
                        {
                            before1990 = true;
                            before1992 = true;
                            cb_Substans.Visibility = Visibility.Visible;
                        }
                        else if (int.Parse(tb.Text.Substring(0, 4)) < 1992)
                        {
                            before1990 = false;
                            before1992 = true;
                            cb_Substans.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            before1990 = false;
                            before1992 = false;
                            cb_Substans.Visibility = Visibility.Collapsed;
                            wizard.SelectedPage.NextPage =
                                ((FrameworkElement)wizard).FindName("PageStartdatum") as WizardPage;
                        }
                    }
                }
            }
        }
	  	
        /// <summary>
        /// Restores the Next label set by PageUppgifterLoaded once the wizard moves away from
        /// PageUppgifter; leaving any other page does nothing.
        /// </summary>
        private void WizardPageUnselected(object sender, WizardSelectedPageChangeEventArgs e)
        {
            if (((FrameworkElement)e.OldSelectedPage).Name == "PageUppgifter")
            {
                wizard.NextButtonText = "Nästa";
            }
        }
		
		private void TextBox_KeyDown(object sender, KeyEventArgs e)
		{
            // On PageUppgifter every key re-runs the Finish rule. Return moves focus to the next
            // text box on PageUppgifter, PageUttagenUtdelning or PageEK, and any other page or key
            // is left alone.
            TextBox tb = sender as TextBox;
            if (tb != null)
            {
                if (((FrameworkElement)wizard.SelectedPage).Name == "PageUppgifter")
                    EnableFinishButtonPageUppgifter();

                switch (e.Key)
                {
                    case Key.Return:
                        if (((FrameworkElement)wizard.SelectedPage).Name == "PageUppgifter")
                        {
                            FocusNextCtrl(canvasUppgifter.Children);
                        }
                        else if (((FrameworkElement)wizard.SelectedPage).Name == "PageUttagenUtdelning")
                        {
                            FocusNextCtrl(canvasUttagenUtdelning.Children);
                        }						
                        else if (((FrameworkElement)wizard.SelectedPage).Name == "PageEK")
                        {
                            FocusNextCtrl(canvasEK.Children);
                        }
                        break;
                }
            }
		}

		public static void FocusNextCtrl(UIElementCollection elements)
		{
			// Moves forward in tab order; the search itself is done by the overload below.
			FocusNextCtrl(elements, FocusNavigationDirection.Next);
		}

        /// <summary>
        /// Focus moves in the given direction until it lands on a TextBox, whose text is then
        /// selected. Reaching a Button or CheckBox stops the search and selects nothing.
        /// </summary>
        public static void FocusNextCtrl(UIElementCollection elements, FocusNavigationDirection direction)
        {
            // isAllowed stays true only when the loop ends on a TextBox, which is the one case
            // where the text gets selected.
            bool isAllowed = true;
            FocusNavigationDirection keyDirection = direction;
            TraversalRequest traversalRequest = null;
            UIElement sender = null;

            do
            {
                // Each pass starts from the element that has keyboard focus at that moment, so
                // focus advances one stop per pass until a stop condition holds.
                traversalRequest = new TraversalRequest(keyDirection);
                sender = Keyboard.FocusedElement as UIElement;
                sender.MoveFocus(traversalRequest);

                // Keyboard.FocusedElement is dereferenced without a null check, so focus must
                // remain inside the window while the loop runs.
                if (Keyboard.FocusedElement.GetType() == typeof(System.Windows.Controls.RichTextBox))
                {
                    // A RichTextBox also ends the search. Focus stays on it and nothing is
                    // selected, as in the Button and CheckBox cases below.
                    isAllowed = false;
                    ((System.Windows.Controls.RichTextBox)(object)((Keyboard.FocusedElement as UIElement))).Focus();
                    break;
                }
                else if (Keyboard.FocusedElement.GetType() == typeof(System.Windows.Controls.Button))
                {
                    isAllowed = false;
                    break;
                }
                else if (Keyboard.FocusedElement.GetType() == typeof(System.Windows.Controls.CheckBox))
                {
                    ((System.Windows.Controls.CheckBox)(object)((Keyboard.FocusedElement as UIElement))).Focus();
                    isAllowed = false;
                    break;
                }
            }
            while (((Keyboard.FocusedElement as UIElement)).GetType() != typeof(System.Windows.Controls.TextBox));

            // The loop condition compares exact types, so only a plain TextBox reaches SelectAll.
            if (isAllowed == true)
            {
                ((System.Windows.Controls.TextBox)(object)((Keyboard.FocusedElement as UIElement))).SelectAll();
            }
		}

        #region Foraries
		private void Cb_loneunderlag_Checked(object sender, RoutedEventArgs e)
		{            
            // Setting the other box to false raises its Unchecked event, not Checked, so this
            // handler does not run again and only one navigation happens.
            CheckBox cb = sender as CheckBox;
                // The Ja and Nej boxes behave as a pair: checking one clears the other and
                // navigates.
                if (cb.Name == "cb_loneunderlagJa")
                {
                    cb_loneunderlagNej.IsChecked = false;
                    WizardCommands.GoToPage.Execute("PageLöneunderlag", wizard);
                }
                else if (cb.Name == "cb_loneunderlagNej")
                {
                    cb_loneunderlagJa.IsChecked = false;
                    WizardCommands.GoToPage.Execute("PageUtdelningTidigare", wizard);
                }
            
        }

        private void Cb_UtdelningErhållning_Checked(object sender, RoutedEventArgs e)
        {
            // Works like the pair above. Ja opens PageUttagenUtdelning and enables Finish with the
            // Slutför label; Nej enables Finish and routes Next from the current page to
            // finishPage2.
            CheckBox cb = sender as CheckBox;
            if (cb.Name == "cb_UtdelningErhållningJa")
            {
                cb_UtdelningErhållningNej.IsChecked = false;
                WizardCommands.GoToPage.Execute("PageUttagenUtdelning", wizard);
                wizard.FinishButtonEnabled = true;
				wizard.FinishButtonText = "Slutför";
            }
            else if (cb.Name == "cb_UtdelningErhållningNej")
            {
                cb_UtdelningErhållningJa.IsChecked = false;
                // With no earlier dividends, Finish becomes available and Next leads to the final
                // page.
                wizard.FinishButtonVisible = true;
                wizard.FinishButtonEnabled = true;
				wizard.FinishButtonText = "Slutför";
				wizard.NextButtonEnabled = false;
                wizard.NextButtonVisible = false;
                wizard.SelectedPage.NextPage =
                    ((FrameworkElement)wizard).FindName("finishPage2") as WizardPage;
            }
        }

		private void FinishPage_Finish(object sender, RoutedEventArgs e)
		{
		    CoreBotManager.CoreBotManager.SilentInstance.SetupSilent(CoreMain.MainCore.Instance.GetRegistryForSkickaKrashfil());
            finished = true;
			e.Handled = true;
			// The dividend table is sorted only when PageUttagenUtdelning was loaded; otherwise
			// the field is still null and this step is skipped.
			if (MyMainDataTableUttagenUtdelning != null)
			{
                DataView dv = MyMainDataTableUttagenUtdelning.DefaultView;
                // The dividend rows are saved sorted by income year and then by date. ToTable
                // replaces the field with a sorted copy.
                dv.Sort = "InkomstAr, DatumUtdelning ASC";
                MyMainDataTableUttagenUtdelning = dv.ToTable();
			}
            // The table comes from ftg when it is set, or else from the active company, and useFtg
            // remembers which of the two receives AntalAktierNu later. With neither available,
            // ftgDt stays null and the row count check throws.
            DataTable ftgDt = null;
            bool useFtg = false;
            if (ftg != null)
            {                
                ftgDt = ftg.TableModel.GetTable("SelvatoForandring");
                useFtg = true;
            }
            else if (WinSkattMC.Instance.ActiveForetagSELVATO != null)
            {
                ftgDt = WinSkattMC.Instance.ActiveForetagSELVATO.TableModel.GetTable("SelvatoForandring");
            }
            //Only add row if there already is no rows
            if (ftgDt.Rows.Count == 0)
            {
                // An existing SelvatoForandring row means the start data is already stored. In
                // that case no row is added and AntalAktierNu is left unchanged, so running the
                // guide again adds no duplicate purchase.
                double numberresult = 0;
                double moneyresult = 0;
                if (cb_Forenklad.IsChecked == true)
                {
                    // No row is written unless both the amount and the share count parse. The
                    // current share count is still set either way.
                    if (Double.TryParse(manuellIngangOmkostnadsbelopp, out moneyresult) && 
                            Double.TryParse(manuellIngangDittAntalaktier, out numberresult))
                    {
                        // The row layout matches what GetMittAntalAktier reads: column 2 holds the
                        // acquisition date and column 3 the share count as a double. In both
                        // branches column 0 is 1 and columns 6 and 7 are 0.
                        DataRow drFtgDt = ftgDt.NewRow();
                        drFtgDt[0] = 1;
                        drFtgDt[1] = "Manuellt värde";
                        // A four-digit manual year is extended to January 1 of that year. Example:
                        // "1995" becomes "19950101".
                        drFtgDt[2] = manuellIngangInkomstAr.Length == 4 ? manuellIngangInkomstAr + "0101" : manuellIngangInkomstAr;
                        drFtgDt[3] = numberresult;
                        drFtgDt[4] = "";
                        drFtgDt[5] = moneyresult;
                        drFtgDt[6] = 0;
                        drFtgDt[7] = 0;
                        ftgDt.Rows.Add(drFtgDt);
                        ftgDt.AcceptChanges();
                    }
                    if(useFtg)
                    {
				        // AntalAktierNu takes the raw text, not the parsed number, so it is set
				        // even when parsing failed above.
				        ftg.AntalAktierNu = manuellIngangDittAntalaktier;
                    }
                    else
                    {
                        WinSkattMC.Instance.ActiveForetagSELVATO.AntalAktierNu = manuellIngangDittAntalaktier;
                    }
                }
                else
                {
                    if (Double.TryParse(tb_Anskaffningskostnad.Text, out moneyresult) &&
                            Double.TryParse(tb_AntalForvarv.Text, out numberresult))
                    {
                        DataRow drFtgDt = ftgDt.NewRow();
                        drFtgDt[0] = 1;
                        drFtgDt[1] = "Köp";
                        // The purchase date goes into the row as typed, for example 2001-03-15;
                        // GetMittAntalAktier strips the dashes before converting it.
                        drFtgDt[2] = tb_DateForvarvForsta.Text;
                        drFtgDt[3] = numberresult;
                        drFtgDt[4] = "";
                        drFtgDt[5] = moneyresult;
                        drFtgDt[6] = 0;
                        drFtgDt[7] = 0;
                        ftgDt.Rows.Add(drFtgDt);
                        ftgDt.AcceptChanges();
                    }
				    
                    if(useFtg)
                    {
				        ftg.AntalAktierNu = tb_AntalForvarv.Text;
                    }
                    else
                    {
                        WinSkattMC.Instance.ActiveForetagSELVATO.AntalAktierNu = tb_AntalForvarv.Text;
                    }
                }
            }
		    // Sum runs whether or not a row was added.
		    WinSkattSelvato.WinSkattSelvato.Sum();            
		}
        #endregion
		
        private void On_Cancel(object sender, RoutedEventArgs e)
        {
            finished = false;

            // Cancelling throws away edits made on the open page by restoring the snapshot taken
            // when the page loaded.
            if (((FrameworkElement)wizard.SelectedPage).Name == "PageUttagenUtdelning")
            {
                // Only the page that is open at cancel time is restored; this method does not
                // touch the other pages' tables.
                MyMainDataTableUttagenUtdelning.Rows.Clear();
                // The snapshot is copied again rather than handed over, so it stays intact if the
                // restored table is edited.
                MyMainDataTableUttagenUtdelning = copyOfMyDataTableUttagenUtdelning.Copy();
                if (ftg != null) 
                {
                    ftg.TableModel.SetTable("SelvatoUttagenUtdelning", MyMainDataTableUttagenUtdelning);
                }
                else if (WinSkattMC.Instance.ActiveForetagSELVATO != null) 
                {
                    WinSkattMC.Instance.ActiveForetagSELVATO.TableModel.SetTable("SelvatoBesk93", MyMainDataTableUttagenUtdelning);
                }
            }
            if (((FrameworkElement)wizard.SelectedPage).Name == "PageEK")
            {
				MyMainDataTableBesk93.Rows.Clear();
                MyMainDataTableBesk93 = copyOfMyDataTableBesk93.Copy();
                if (ftg != null) 
                {
                    ftg.TableModel.SetTable("SelvatoBesk93", MyMainDataTableBesk93);
                }
                else if (WinSkattMC.Instance.ActiveForetagSELVATO != null) 
                {
                    WinSkattMC.Instance.ActiveForetagSELVATO.TableModel.SetTable("SelvatoUttagenUtdelning", MyMainDataTableBesk93);
                }
            }
        }

        /// <summary>
        /// Importing jumps to the last page and finishes straight away. The caller sees
        /// isImportLastYear set to true.
        /// </summary>
        private void ImportForegaende(object sender, RoutedEventArgs e)
        {
            // The flag is set before the jump to finishPage2 and the call to ExecuteFinish.
            isImportLastYear = true;
            WizardCommands.GoToPage.Execute("finishPage2", wizard);
            wizard.ExecuteFinish();
            // e may be null, which lets other code call this method directly without an event.
            if (e != null)
            {
                e.Handled = true;
            }
        }

        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Spaces are removed on entry, for example 12 500 becomes 12500, and the text is
            // left-aligned while the box is being edited.
            TextBox tb = sender as TextBox;
            if (tb != null)
            {
                string text = tb.Text;
                text = text.Replace(" ", "");
                tb.Text = text;
                tb.TextAlignment = TextAlignment.Left;
            }
        }

        /// <summary>
        /// Selects all text on the first drag after the pointer enters the box, but only if nothing
        /// is selected yet.
        /// </summary>
        private void TextBox_MouseMove(object sender, MouseEventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb != null)
            {
                if (e.LeftButton == MouseButtonState.Pressed && shouldSelect)
                {
                    if (tb.Text.Length > 0 && tb.SelectedText.Length == 0)
                    {
                        tb.SelectAll();
                    }
                    shouldSelect = false;
                }
                e.Handled = true;
            }
        }

        private void TextBox_MouseEnter(object sender, MouseEventArgs e)
        {
            shouldSelect = true;
            e.Handled = true;
        }

        private void TextBox_MouseLeave(object sender, MouseEventArgs e)
        {
            shouldSelect = false;
            e.Handled = true;
        }

        private void Btn_AntalForvarv_Click(object sender, RoutedEventArgs e)
        {
            // Nothing on this page is reloaded after this dialog closes.
            WinSkattMC.Instance.ShowDialog(773, 1);
        }

        private void Btn_ManuellReg_Click(object sender, RoutedEventArgs e)
        {
            // Open(true) shows the manual registration dialog. Only when it was not cancelled are
            // the Finish rule and the year-dependent page settings recomputed.
            WinSkattDialogs.SELVATOManuellRegistrering.Open(true);
            if (!WinSkattDialogs.SELVATOManuellRegistrering.Cancel)
            {
                EnableFinishButtonPageUppgifter();
                InitSubstansAndEK93();
            }
        }

        private void Cb_Forenklad_Checked(object sender, RoutedEventArgs e)
        {
            // The handler reads IsChecked rather than assuming the new state, so btn_ManuellReg
            // stays enabled only while the manual option is on.
            if (cb_Forenklad.IsChecked == true)
            {
                btn_ManuellReg.IsEnabled = true;
            }
            else
            {
                btn_ManuellReg.IsEnabled = false;
            }
        }

        private void EnableFinishButtonPageUppgifter()
        {
            // Finish is enabled either when manual values are on and the four manual fields are
            // filled, or when the date and both share counts are filled in.
            if (wizard.SelectedPage == PageUppgifter)
            {
                // Example: with the manual option on and only the manual year and own count
                // filled, the first test fails and the second decides from the three boxes. On any
                // page other than PageUppgifter, the Finish state is left unchanged.
                if (cb_Forenklad.IsChecked == true && manuellIngangInkomstAr != "" && manuellIngangDittAntalaktier != "" &&
                        manuellIngangTotaltAntalaktier != "" && manuellIngangOmkostnadsbelopp != "")
                {
                    wizard.FinishButtonEnabled = true;
                }
                else if (tb_DateForvarvForsta.Text != "" && tb_AntalForvarv.Text != "" && tb_AntalTotaltVidForvarv.Text != "")
                {
                    wizard.FinishButtonEnabled = true;
                }
                else
                {
                    wizard.FinishButtonEnabled = false;
                }
            }
        }

        #region ---=== PageLöneunderlag START ===---
		private void PageLöneunderlag_Loaded(object sender, RoutedEventArgs e)
		{
            PageLöneunderlag_LoadData();
        }

        private void PageLöneunderlag_LoadData()
        {
            // If both sources are null, mainTable stays null and the Clear below throws, so a
            // company must be bound first.
            DataTable mainTable = null;
            if (ftg != null)
            {
                mainTable = ftg.TableModel.GetTable("SelvatoLoneunderlag");
            }
            else if (WinSkattMC.Instance.ActiveForetagSELVATO != null)
            {
                mainTable = WinSkattMC.Instance.ActiveForetagSELVATO.TableModel.GetTable("SelvatoLoneunderlag");
            }
            // The table is rebuilt from scratch on every load. The amounts come from
            // GetValueFTGUtrymme and GetValueMittUtrymme, not from rows kept in this table.
            mainTable.Rows.Clear();
            int kalenderAr = 0;
            // Rows stop before income year 2014, so a first year of 2014 or later gives an empty
            // list.
            int maxYear = int.Parse("2014");
            if (cb_Forenklad.IsChecked == true)
            {
                if (manuellIngangInkomstAr.Length >= 4)
                {
                    // The year is taken from the first four characters. Text such as ÅÅÅÅ-MM-DD
                    // fails TryParse and leaves 0, which builds no rows.
                    kalenderAr = (int.TryParse(manuellIngangInkomstAr.Substring(0, 4), 
                                        out kalenderAr)) ? kalenderAr : 0;
                }
            }
            else if (tb_DateForvarvForsta.Text.Length >= 4)
            {
                kalenderAr = (int.TryParse(tb_DateForvarvForsta.Text.Substring(0, 4), 
                                        out kalenderAr)) ? kalenderAr : 0;
            }

            int listId = 1;

            if (kalenderAr != 0)
            {
                // Salary base rows start at income year 1994 at the earliest and stop before 2014.
                // Each row covers the salaries of the previous calendar year.
                if (kalenderAr < 1994)
                {
                    // Example: a first year of 1990 is raised to 1994, giving 20 rows for income
                    // years 1994 to 2013. The first row is labelled Löneunderlag inkomstår 1994
                    // (avser löner under 1993) and shows the 1993 values.
                    kalenderAr = 1994;
                }
                while (kalenderAr < maxYear)
                {
                    DataRow dr = mainTable.NewRow();
                    dr[0] = listId;
                    // The label must start with "Löneunderlag inkomstår " followed by a four-digit
                    // year. The double-click and button handlers recover the year by stripping
                    // that prefix.
                    dr[1] = "Löneunderlag inkomstår " + kalenderAr.ToString() + " (avser löner under " + (kalenderAr-1).ToString() + ")";
                    dr[2] = GetValueFTGUtrymme(kalenderAr - 1);
                    dr[3] = GetValueMittUtrymme(kalenderAr - 1);
                    listId++;
                    mainTable.Rows.Add(dr);
                    kalenderAr++;
                }
            }
            // The list is bound to the rebuilt table on every load, so the reload after a dialog
            // shows the new values.
            LoneUnderlagListView.DataContext = mainTable;
        }

        /* GetValueFTGUtrymme & GetValueMittUtrymme
         * If the user already have filled in information, we can see information 
         * in the list, other wise see nohing. 
         */
        private string GetValueFTGUtrymme(int year)
        {
            // Receives the calendar year, one less than the row's income year, and returns the
            // text shown in column 2.
            return WinSkattSelvato.WinSkattSelvato.GetValueFTGUtrymme(year);
        }

        private string GetValueMittUtrymme(int year)
        {
            return WinSkattSelvato.WinSkattSelvato.GetValueMittUtrymme(year);
        }

        private void PageLöneunderlag_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only double-clicks that land on a TextBlock or a Button inside the list are handled;
            // clicks on other parts of a row or on empty space are ignored.
            if (e.OriginalSource.GetType() != typeof(System.Windows.Controls.TextBlock) &&
                    e.OriginalSource.GetType() != typeof(System.Windows.Controls.Button))
            {
                return;
            }

            if ((sender as ListView).SelectedItem == null)
            {
                return;
            }
            DataRow dr = ((sender as ListView).SelectedItem as DataRowView).Row;
            if (dr != null && dr[1].ToString().Contains("Löneunderlag inkomstår"))
            {
                string year = dr[1].ToString();
                year = year.Replace("Löneunderlag inkomstår ", "");
                // After the prefix is removed, the first four characters are the income year.
                // Example: Löneunderlag inkomstår 2012 (avser löner under 2011) gives 2012, and
                // ShowLoneUnderlag receives 2011.
                year = year.Substring(0, 4);
                int intYear = 0;
                if (int.TryParse(year, out intYear))
                {
                    ShowLoneUnderlag(intYear - 1);
                }
            }
        }

        private void BtnLoneUnderlagInkAr_Click(object sender, RoutedEventArgs e)
        {
            Button bt = sender as Button;
		    // The button content must use the same label text as the list rows; content without
		    // the prefix is ignored.
		    if (bt.Content.ToString().Contains("Löneunderlag inkomstår")) 
			{
				string year = bt.Content.ToString();
		        year = year.Replace("Löneunderlag inkomstår ", "");
				year = year.Substring(0, 4);
                int intYear = 0;

                if (int.TryParse(year, out intYear))
				{
					ShowLoneUnderlag(intYear - 1);
				}
			}
        }

        // KalenderÅr or Inkomstår
        private void ShowLoneUnderlag(int kalenderAr)
        {
            // The calendar year picks the dialog: 2011 and later use SELVATO47, 2005 to 2010 use
            // SELVATO43, 1996 to 2004 use SELVATO44, and 1993 to 1995 use SELVATO42. Below 1993 no
            // dialog opens. The list is rebuilt only when the dialog was not cancelled.
            if (kalenderAr >= 2011)
            {
                WinSkattDialogs.SELVATO47Loneunderlag.Open(kalenderAr);
                if (!WinSkattDialogs.SELVATO47Loneunderlag.Cancel)
                {
                    PageLöneunderlag_LoadData();
                }
            }
            else if (kalenderAr >= 2005)
            {
                WinSkattDialogs.SELVATO43Loneunderlag.Open(kalenderAr);
                if (!WinSkattDialogs.SELVATO43Loneunderlag.Cancel)
                {
                    PageLöneunderlag_LoadData();
                }
            }
            else if (kalenderAr >= 1996)
            {
                WinSkattDialogs.SELVATO44Loneunderlag.Open(kalenderAr);
                if (!WinSkattDialogs.SELVATO44Loneunderlag.Cancel)
                {
                    PageLöneunderlag_LoadData();
                }
            }
            else if(kalenderAr >= 1993)
            {
                WinSkattDialogs.SELVATO42Loneunderlag.Open(kalenderAr);
                if (!WinSkattDialogs.SELVATO42Loneunderlag.Cancel)
                {
                    PageLöneunderlag_LoadData();
                }
            }
			
			// The active form 774 refreshes its controls after any of these dialogs, whether
			// cancelled or not, and also when no dialog opened.
			if (WinSkattMC.Instance.ActiveForm != null && WinSkattMC.Instance.ActiveForm.FormNo == 774)
			{
				WinSkattMC.Instance.ActiveForm.UpdateCtrls();
			}
        }
        #endregion ---=== PageLöneunderlag END ===---

        #region ---=== PageUttagenUtdelning ===---
        private void PageUttagenUtdelning_Loaded(object sender, RoutedEventArgs e)
        {
            // The table is loaded and given its default rows first, so the id scan below sees
            // those rows.
            InitListViewUttagenUtdelning();
            CurrentUniqueIDUttagenUtdelning = -1;
            // Starts with the row holding the highest unique id in the edit fields. When the table
            // is empty the id stays -1 and the fields are cleared.
            for (int i = 0; i < MyMainDataTableUttagenUtdelning.Rows.Count; i++)
            {
                DataRow dr = MyMainDataTableUttagenUtdelning.Rows[i];
                // The cast needs an int in column 4. Example: ids 0, 1 and 2 leave 2, so the row
                // with the highest id is shown first.
                if ((int)dr[4] > CurrentUniqueIDUttagenUtdelning)
                {
                    CurrentUniqueIDUttagenUtdelning = (int)dr[4];
                }
            }
            SetTargetUttagenUtdelning(CurrentUniqueIDUttagenUtdelning);
        }

        private void InitListViewUttagenUtdelning()
        {
            if (ftg != null)
            {
                MyMainDataTableUttagenUtdelning = ftg.TableModel.GetTable("SelvatoUttagenUtdelning");
            }
            else if (WinSkattMC.Instance.ActiveForetagSELVATO != null)
            {
                MyMainDataTableUttagenUtdelning = WinSkattMC.Instance.ActiveForetagSELVATO.TableModel.GetTable("SelvatoUttagenUtdelning");
            }
            // Default rows are created only when the table is empty: one per year from the first
            // year up to but not including 2013, each with a blank date and a zero amount.
            if (MyMainDataTableUttagenUtdelning.Rows.Count == 0)
            {
				int safe93ManualIncomeYear = 0;
                // Example: a first year of 2009 gives rows for 2009, 2010, 2011 and 2012, with
                // list ids 1 to 4 and unique ids 0 to 3; a first year of 2013 or later gives none.
                int toYear = int.Parse("2013");
				if (cb_Forenklad.IsChecked == true)
				{
				    if (manuellIngangInkomstAr.Length >= 4)
				    {
					    safe93ManualIncomeYear = (int.TryParse(manuellIngangInkomstAr.Substring(0, 4), 
											    out safe93ManualIncomeYear)) ? safe93ManualIncomeYear : 0;
				    }
				}
				else if (tb_DateForvarvForsta.Text.Length >= 4)
				{
					safe93ManualIncomeYear = (int.TryParse(tb_DateForvarvForsta.Text.Substring(0, 4), 
											out safe93ManualIncomeYear)) ? safe93ManualIncomeYear : 0;
				}
                int listId = 1;
                if (safe93ManualIncomeYear != 0)
                {
                    while (safe93ManualIncomeYear < toYear)
                    {
                        DataRow dr = MyMainDataTableUttagenUtdelning.NewRow();
                        dr[0] = listId;
                        dr[1] = safe93ManualIncomeYear.ToString();
                        dr[2] = "";
                        dr[3] = 0;
                        dr[4] = CreateNewUniqueIDUttagenUtdelning().ToString();
                        listId++;
                        MyMainDataTableUttagenUtdelning.Rows.Add(dr);
                        safe93ManualIncomeYear++;
                    }
                }

            }

            UttagenUtdelningListView.UpdateLayout();
            UttagenUtdelningListView.PreviewMouseDoubleClick +=
                new MouseButtonEventHandler(MyListView_MouseDoubleClickUttagenUtdelning);
            // The list is bound after the default rows are added, so they appear as soon as the
            // page opens.
            UttagenUtdelningListView.DataContext = MyMainDataTableUttagenUtdelning;
            UttagenUtdelningListView.UpdateLayout();
            // The snapshot is taken after the default rows are added, so cancelling returns to the
            // defaulted table rather than to an empty one.
            copyOfMyDataTableUttagenUtdelning = MyMainDataTableUttagenUtdelning.Copy();
        }

        /// <summary>
        /// Returns one more than the highest unique id in column 4, or 0 for an empty table. Column
        /// 4 is cast to int, so it must hold ints even though some callers assign a string.
        /// </summary>
        public int CreateNewUniqueIDUttagenUtdelning()
        {
            int id = 0;
            for (int i = 0; i < MyMainDataTableUttagenUtdelning.Rows.Count; i++)
            {
                // Example: ids 0, 3 and 1 give 4. Because the test is >=, a duplicated highest id
                // still yields one more than that id.
                if ((int)MyMainDataTableUttagenUtdelning.Rows[i][4] >= id)
                {
                    id = (int)MyMainDataTableUttagenUtdelning.Rows[i][4] + 1;
                }
            }
            return id;
        }

        private void UttagenUtdelningListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The event is marked handled only when a row is selected. Selection alone does not
            // change the edit boxes; only a double-click does.
            if ((sender as ListView).SelectedItem == null)
            {
                return;
            }
            e.Handled = true;
        }

        public void MyListView_MouseDoubleClickUttagenUtdelning(object sender, MouseButtonEventArgs e)
        {
            // Double-clicks are taken from a TextBlock, Border or Rectangle inside a row; other
            // sources are ignored.
            if (e.OriginalSource.GetType() != typeof(System.Windows.Controls.TextBlock) &&
                    e.OriginalSource.GetType() != typeof(System.Windows.Controls.Border) 
                    && e.OriginalSource.GetType() != typeof(System.Windows.Shapes.Rectangle))
            {
                return;
            }

            if ((sender as ListView).SelectedItem == null)
            {
                return;
            }
            // Rows are read only after the list has generated its item containers; before that the
            // click is just marked handled.
            if (UttagenUtdelningListView.ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated)
            {
                DataRow dr = ((sender as ListView).SelectedItem as DataRowView).Row;
                // The selected row's id is looked up in the table first, so only an id that still
                // exists becomes current.
                for (int i = 0; i < MyMainDataTableUttagenUtdelning.Rows.Count; i++)
                {
                    if ((int)MyMainDataTableUttagenUtdelning.Rows[i][4] == (int)dr[4])
                    {
                        SetTargetUttagenUtdelning((int)dr[4]);
                        break;
                    }
                }
            }
            e.Handled = true;
        }

        public void SetTargetUttagenUtdelning(int targetUniqueID)
        {
            // Setting the id and then refreshing the boxes keeps them in step: a matching row
            // fills them, and no match clears them and resets the id.
            CurrentUniqueIDUttagenUtdelning = targetUniqueID;
            RecreateUttagenUtdelning();
        }

        public void RecreateUttagenUtdelning()
        {
            for (int i = 0; i < MyMainDataTableUttagenUtdelning.Rows.Count; i++)
            {
                DataRow dr = MyMainDataTableUttagenUtdelning.Rows[i];
                if ((int)dr[4] == CurrentUniqueIDUttagenUtdelning)
                {
                    RecreateUttagenUtdelning(dr);
                    return;
                }
            }
            //Denna nedan är nödvändig för att nollställa om CurrentUniqueID >= riktig nivå
            ResetValuesUttagenUtdelning();
        }

        public void RecreateUttagenUtdelning(System.Data.DataRow dr)
        {
            // The boxes are filled straight from columns 1 to 3 without checks; validation runs
            // only when a box loses focus in StoreCurrentUttagenUtdelning.
            tbInkomstArUttagenUtdelning.Text = dr[1].ToString();
            tbDatumUttagenUtdelning.Text = dr[2].ToString();

            // A zero amount is shown as an empty box. SetValuesUttagenUtdelning turns an empty box
            // back into 0.
            if (dr[3] != null && dr[3].ToString() != "0")
            {
                tbBeloppUttagenUtdelning.Text = dr[3].ToString();
            }
            else
            {
                tbBeloppUttagenUtdelning.Text = "";
            }
            tbInkomstArUttagenUtdelning.Focus();
        }

        public void ResetValuesUttagenUtdelning()
        {
            tbInkomstArUttagenUtdelning.Text = "";
            tbDatumUttagenUtdelning.Text = "";
            tbBeloppUttagenUtdelning.Text = "";
            
            // The id -1 matches no row, so the next value stored from the boxes creates a new row;
            // the Ny button relies on this.
            CurrentUniqueIDUttagenUtdelning = -1;
            tbInkomstArUttagenUtdelning.Focus();
        }

        private bool IsValidUtdelningYear(string yearIn)
        {
            int firstYear = 0;
            // An empty year is refused without a message, so a cleared year box never stores
            // anything.
            if (yearIn.Length == 0)
            {
                return false;
            }
            if (cb_Forenklad.IsChecked == true)
            {
				if (manuellIngangInkomstAr.Length >= 4)
				{
					firstYear = (int.TryParse(manuellIngangInkomstAr.Substring(0, 4), out firstYear)) ? firstYear : 0;
				}
            }
            else if (tb_DateForvarvForsta.Text.Length >= 4)
            {
                firstYear = (int.TryParse(tb_DateForvarvForsta.Text.Substring(0, 4), 
                                        out firstYear)) ? firstYear : 0;
            }
            int yearInInt = 0;
            // Text that is not a number passes this check, because only parsable years are tested.
            if (Int32.TryParse(yearIn, out yearInInt))
            {
                // Years before 1991 are refused. Years before the first acquisition year, taken
                // from manual entry or the purchase date, are refused too. A year is refused
                // whenever the first acquisition year is unknown.
                if (yearInInt < 1991)
                {
                    CoreSharedResources.Dialogs.QuickMessage.Show("Du har angett ett felaktigt årtal, måste vara 1991 eller nyare");                    
                    return false;
                }
                else if (firstYear == 0)
                {
                    CoreSharedResources.Dialogs.QuickMessage.Show("Du har inte angett ett datum när första aktierna köptes, datumet ska anges på " +
                            "sidan, \"Uppgifter för kvalificerade andelar i fåmansbolag\" alternativt på sidan \"Manuell registrering av startvärden\" om" +
                            " du använder dig av manuella värden");
                    return false;
                }
                else if (yearInInt < firstYear)
                {
                    // Example: with a first acquisition year of 1995, entering 1993 shows this
                    // message and returns false, while 1995 and later pass.
                    CoreSharedResources.Dialogs.QuickMessage.Show("Du har angett ett för tidigt årtal, måste vara " +
                            firstYear + " eller nyare");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Runs when any of the three edit boxes loses focus. It checks the year and date, then
        /// writes the fields into the current row, or creates a new row when the current id matches
        /// none.
        /// </summary>
        public void StoreCurrentUttagenUtdelning(object sender, RoutedEventArgs e)
        {
            // The checks below depend only on the sender's name. A sender with none of the three
            // names skips them and goes straight to storing.
            TextBox src = sender as TextBox;
            if (src != null && src.Name == "tbBeloppUttagenUtdelning")
            {
                // This condition is always true, so leaving the amount box while the year box is
                // empty never stores anything.
                if (src.Text == "" || src.Text != "")
                {
                    if (tbInkomstArUttagenUtdelning.Text == "")
                    {
                        return;
                    }
                }
            }
            if (src != null && src.Name == "tbDatumUttagenUtdelning")
            {
                string tempText = src.Text;
                if (tempText != "")
                {
                    // The dividend date must fall within the entered income year. When the year
                    // box is empty it is filled from the date.
                    tempText = CoreCommonTypes.Date.ConvertDateToYear(tempText.Replace("-", ""));
                    // Example: 2010-05-03 becomes 20100503 before ConvertDateToYear. If the income
                    // year box holds 2011, the date is then refused and cleared.
                    if (!IsValidUtdelningYear(tempText))
                    {
                        // A refused date empties the box and nothing is stored, so the row keeps
                        // its earlier date.
                        src.Text = "";
                        return;
                    }
                    int invYear = 0;
                    int invKalenderAr = 0;
                    string incomeYearText = tbInkomstArUttagenUtdelning.Text;
                    if (incomeYearText != "")
                    {
                        if (int.TryParse(tempText, out invYear) && int.TryParse(incomeYearText, out invKalenderAr))
                        {
                            if (invYear != invKalenderAr)
                            {
                                CoreSharedResources.Dialogs.QuickMessage.Show("Du har angett ett felaktigt datum, datumet ska infalla under inkomståret.", CoreSharedResources.Dialogs.QuickMessage.Image.Error);
                                src.Text = "";
                                return;
                            }
                        }
                    }
                    else
                    {
                        tbInkomstArUttagenUtdelning.Text = CoreCommonTypes.Date.ConvertDateToYear(src.Text.Replace("-", ""));
                    }
                }
            }
            if (src != null && src.Name == "tbInkomstArUttagenUtdelning")
            {
                if (!IsValidUtdelningYear(src.Text))
                {
                    src.Text = "";
                    return;
                }
            }
            // A row with the current id takes all three box values, even when only one box
            // changed.
            for (int i = 0; i < MyMainDataTableUttagenUtdelning.Rows.Count; i++)
            {
                DataRow dr = MyMainDataTableUttagenUtdelning.Rows[i];
                if ((int)dr[4] == CurrentUniqueIDUttagenUtdelning)
                {
                    SetValuesUttagenUtdelning(dr);
                    return;
                }
            }
            // With no matching row and no year there is nothing to add; a new row needs at least
            // the year.
            if (tbInkomstArUttagenUtdelning.Text == "")
            {
                return;
            }
            CreateNewRowUttagenUtdelning();
            // The row just created is always the last one, so it takes the field values.
            SetValuesUttagenUtdelning(MyMainDataTableUttagenUtdelning.Rows[MyMainDataTableUttagenUtdelning.Rows.Count - 1]);
            UpdateListViewTextUttagenUtdelning();
        }

        public void CreateNewRowUttagenUtdelning()
        {
            if (MyMainDataTableUttagenUtdelning.Rows.Count > 0)
            {
                DataRow dr2 = MyMainDataTableUttagenUtdelning.NewRow();
                // The list id continues from the last row in table order, not from the highest
                // list id. Example: a last row with list id 4 gives 5.
                dr2[0] = long.Parse(MyMainDataTableUttagenUtdelning.Rows[MyMainDataTableUttagenUtdelning.Rows.Count - 1][0].ToString()) + 1;
                dr2[1] = "";

                dr2[2] = "";
                dr2[3] = 0;

                dr2[4] = CreateNewUniqueIDUttagenUtdelning().ToString();
                MyMainDataTableUttagenUtdelning.Rows.Add(dr2);
                // The new row becomes current, so later stores from the boxes update it instead of
                // adding more rows.
                CurrentUniqueIDUttagenUtdelning = (int)dr2[4];
            }
            else
            {
                DataRow dr2 = MyMainDataTableUttagenUtdelning.NewRow();
                dr2[0] = 1;
                dr2[1] = "";
                dr2[2] = "";
                dr2[3] = 0;
                dr2[4] = CreateNewUniqueIDUttagenUtdelning();
                MyMainDataTableUttagenUtdelning.Rows.Add(dr2);
                CurrentUniqueIDUttagenUtdelning = (int)dr2[4];
            }
            // AcceptChanges is applied to the new row only; other rows keep their row state.
            MyMainDataTableUttagenUtdelning.Rows[MyMainDataTableUttagenUtdelning.Rows.Count - 1].AcceptChanges();
            UpdateListViewTextUttagenUtdelning();
        }

        public void SetValuesUttagenUtdelning(System.Data.DataRow dr)
        {
            dr[1] = tbInkomstArUttagenUtdelning.Text;
            dr[2] = tbDatumUttagenUtdelning.Text;
            // Double.Parse throws on non-numeric amount text; only an empty box is turned into 0.
            dr[3] = (tbBeloppUttagenUtdelning.Text == "") ? 0 : Double.Parse(tbBeloppUttagenUtdelning.Text);

            UpdateListViewTextUttagenUtdelning();
            // Every store marks the main document dirty, even when the values did not change.
            CoreMain.MainCore.IsDirty = true;
        }

        public void UpdateListViewTextUttagenUtdelning()
        {
            // While the list has no generated containers, the refresh is skipped.
            if (UttagenUtdelningListView.ItemContainerGenerator.Status != GeneratorStatus.ContainersGenerated)
            {
                return;
            }
            UttagenUtdelningListView.Items.Refresh();
        }

        public void ClickedNyUttagenUtdelning(object sender, RoutedEventArgs e)
        {
            ResetValuesUttagenUtdelning();
        }

        public void ClickedTaBortUttagenUtdelning(object sender, RoutedEventArgs e)
        {
            DeleteSelectedUttagenUtdelning();
        }

        private void GridViewColumnHeaderClickedUttagenUtdelning(Object sender, RoutedEventArgs e)
        {
            // A source that is not a column header, or a header with no column, is ignored.
            headerClickedUttagenUtdelning = e.OriginalSource as GridViewColumnHeader;

            if (headerClickedUttagenUtdelning != null && headerClickedUttagenUtdelning.Column != null)
            {
                string header2 = headerClickedUttagenUtdelning.Column.Header.ToString();

                // Only the three headers in headerArrayUttagenUtdelning sort. Example: the first
                // click on Inkomstår sorts descending with the down arrow, a second click sorts
                // ascending with the up arrow, and a click on another column starts that column
                // descending and clears the arrow on Inkomstår.
                if (headerClickedUttagenUtdelning != null && headerArrayUttagenUtdelning.IndexOf(header2) > -1)
                {
                    ListSortDirection direction;
                    if (headerClickedUttagenUtdelning != lastHeaderClickedUttagenUtdelning)
                    {
                        // A new column always starts descending. Clicking the same column again
                        // toggles the direction.
                        direction = ListSortDirection.Descending;
                    }
                    else
                    {
                        if (lastDirectionUttagenUtdelning == ListSortDirection.Ascending)
                        {
                            direction = ListSortDirection.Descending;
                        }
                        else
                        {
                            direction = ListSortDirection.Ascending;
                        }
                    }

                    SortUttagenUtdelning(header2, direction);

                    if (direction == ListSortDirection.Ascending)
                    {
                        headerClickedUttagenUtdelning.Column.HeaderTemplate =
                          Resources[(object)"HeaderTemplateArrowUp"] as DataTemplate;
                    }
                    else
                    {
                        headerClickedUttagenUtdelning.Column.HeaderTemplate =
                          Resources[(object)"HeaderTemplateArrowDown"] as DataTemplate;
                    }

                    if (lastHeaderClickedUttagenUtdelning != null && lastHeaderClickedUttagenUtdelning != headerClickedUttagenUtdelning)
                    {
                        lastHeaderClickedUttagenUtdelning.Column.HeaderTemplate = null;
                    }

                    lastHeaderClickedUttagenUtdelning = headerClickedUttagenUtdelning;
                    lastDirectionUttagenUtdelning = direction;

                }
            }
        }

        private void SortUttagenUtdelning(string columnToSort, ListSortDirection direction)
        {
            // Sorting works on the default view of ItemsSource, so the rows of
            // MyMainDataTableUttagenUtdelning keep their order; when that view is null, nothing is
            // sorted.
            ICollectionView dataView = 
                System.Windows.Data.CollectionViewSource.GetDefaultView(UttagenUtdelningListView.ItemsSource);

            if (dataView != null)
            {
                dataView.SortDescriptions.Clear();

                SortDescription description = new SortDescription();


                if (columnToSort == "Inkomstår")
                {
                    // Sorting goes through the default collection view on the data column names,
                    // not the Swedish header texts.
                    description = new SortDescription("InkomstAr", direction);                    
                }
                else if (columnToSort == "Datum för utdelning")
                {
                    description = new SortDescription("DatumUtdelning", direction); 
                }
                else if (columnToSort == "Mitt utdelningsbelopp")
                {
                    description = new SortDescription("MittUtdelningsbelopp", direction); 
                }

                dataView.SortDescriptions.Add(description);
                dataView.Refresh();
            }
            // Sorting moves the selection to the first item.
            UttagenUtdelningListView.SelectedIndex = 0;
        }

        public void DeleteSelectedUttagenUtdelning()
        {
            // Nothing happens without a selected row, and the question dialog appears only when
            // there is one.
            if (UttagenUtdelningListView.SelectedItems.Count == 0)
            {
                return;
            }
            CoreSharedResources.Dialogs.QuickMessage.ReturnValue sel = 
                CoreSharedResources.Dialogs.QuickMessage.Show("Är du säker att du vill ta bort den markerade raden?",
                    "", CoreSharedResources.Dialogs.QuickMessage.Type.YesNo, CoreSharedResources.Dialogs.QuickMessage.Image.Question);
			// The YesNo dialog is compared with ReturnValue.Ok as its confirming answer.
			if (sel == CoreSharedResources.Dialogs.QuickMessage.ReturnValue.Ok)
            {
                DataRowView drv = (DataRowView)UttagenUtdelningListView.SelectedItem;
                int i;
                for (i = 0; i < MyMainDataTableUttagenUtdelning.Rows.Count; i++)
                {
                    // The row is found by its unique id, and only the first match is removed.
                    if ((int)MyMainDataTableUttagenUtdelning.Rows[i][4] == (int)drv[4])
                    {
                        MyMainDataTableUttagenUtdelning.Rows.RemoveAt(i);
                        i--;
                        break;
                    }
                }
                UpdateListViewTextUttagenUtdelning();
                bool found = false;
                // The current id is checked after removal. If the edited row was removed the boxes
                // are cleared, and if another row was removed they keep their contents.
                for (int j = 0; j < MyMainDataTableUttagenUtdelning.Rows.Count; j++)
                {
                    if ((int)MyMainDataTableUttagenUtdelning.Rows[j][4] == CurrentUniqueIDUttagenUtdelning)
                    {
                        found = true;
                        break;
                    }
                }
                // If the deleted row was the one being edited, the fields are cleared and the id
                // is reset, so nothing further writes to a removed row.
                if (!found)
                {
                    ResetValuesUttagenUtdelning();
                }
				CoreMain.MainCore.IsDirty = true;
            }
        }
        #endregion

        #region ---=== PageEK Start ===---
        private void PageEK_Loaded(object sender, RoutedEventArgs e)
        {
            PageEK_Loaded_LoadData();
        }

        private void PageEK_Loaded_LoadData()
        {
			// If both sources are null, MyMainDataTableBesk93 keeps its previous value, which is
			// null on the first load, and the row count check below then throws.
			if (ftg != null)
            {
                MyMainDataTableBesk93 = ftg.TableModel.GetTable("SelvatoBesk93");
            }
            else if (WinSkattMC.Instance.ActiveForetagSELVATO != null)
            {
                MyMainDataTableBesk93 = WinSkattMC.Instance.ActiveForetagSELVATO.TableModel.GetTable("SelvatoBesk93");
            }
            int safe93ManualIncomeYear = 0;
            // Example: a first year of 1991 starts at 1993 and builds 21 rows for 1993 to 2013; a
            // first year of 2014 or later builds none.
            int toYear = int.Parse("2014");
            if (cb_Forenklad.IsChecked == true)
			{
				if (manuellIngangInkomstAr.Length >= 4)
				{
					safe93ManualIncomeYear = (int.TryParse(manuellIngangInkomstAr.Substring(0, 4), 
											out safe93ManualIncomeYear)) ? safe93ManualIncomeYear : 0;
				}
            }
            else if (tb_DateForvarvForsta.Text.Length >= 4)
            {
                safe93ManualIncomeYear = (int.TryParse(tb_DateForvarvForsta.Text.Substring(0, 4), 
                                        out safe93ManualIncomeYear)) ? safe93ManualIncomeYear : 0;
            }
			// The total share count defaults to the total at acquisition from the first page. This
			// only happens while the box is empty.
			if (tBoxEKTotAntal.Text == "")
			{
				tBoxEKTotAntal.Text = tb_AntalTotaltVidForvarv.Text;
			}
			// Default rows are built only for an empty table. A table that has rows is
			// recalculated instead and keeps its stored corrections.
			if (MyMainDataTableBesk93.Rows.Count == 0)
            {
                int listId = 1;

                int rowYear = 0;
                if (safe93ManualIncomeYear != 0)
                {
                    // The table starts at 1993 even for earlier acquisitions. Rows run up to but
                    // not including toYear, which is 2014.
                    if (safe93ManualIncomeYear < 1993)
                    {
                        safe93ManualIncomeYear = 1993;
                    }
                    while (safe93ManualIncomeYear < toYear)
                    {
                        // Each row is added to the table before the next one is built, so
                        // GetKapUnderlagEK93 finds the previous year's row when it computes the
                        // base.
                        DataRow dr = MyMainDataTableBesk93.NewRow();
                        SetDefaultValues(dr);
                        dr[0] = listId;
                        dr[1] = safe93ManualIncomeYear.ToString();
                        // The 1993 row gets only default values and a zero correction. The
                        // computed columns start from 1994.
                        if (safe93ManualIncomeYear > 1993)
                        {
                            // Example: with tBoxEKUnderlag at 100000, the 1994 row gets base
                            // 100000, and since its correction is 0 the 1995 row also gets 100000.
                            dr[2] = GetKapUnderlagEK93(MyMainDataTableBesk93, dr);
                        }
                        dr[3] = 0;
                        if (safe93ManualIncomeYear > 1993)
                        {
                            dr[4] = (int.TryParse(dr[1].ToString(), out rowYear)) ? GetMittAntalAktier(rowYear) : 0;
                            double tempUserAntalAktier = 0;
                            // tBoxEKTotAntal is read again for each row, so every row holds the
                            // same total.
                            dr[5] = (double.TryParse(tBoxEKTotAntal.Text, out tempUserAntalAktier)) ? tempUserAntalAktier : 0;
                            double result = 1;
                            if (tempUserAntalAktier != 0)
                            {
                                result = (double)dr[4] / tempUserAntalAktier;
                            }
                            dr[6] = CoreCommonTypes.CTMath.PosValue((double)dr[2] - (double)dr[3]) * result;
                        }
                        listId++;
                        MyMainDataTableBesk93.Rows.Add(dr);
                        safe93ManualIncomeYear++;
                    }
                }
            }
            else
            {
                UpdateDataTable();
            }

            BeskEgetListView.DataContext = MyMainDataTableBesk93;
			// The copy is the snapshot that On_Cancel restores when the user cancels on this page.
			copyOfMyDataTableBesk93 = MyMainDataTableBesk93.Copy();
        }

        public void UpdateDataTable(string korr = "", string year = "")
        {
            // Rows are recalculated in table order, which is ascending by year for rows built by
            // PageEK_Loaded_LoadData. A row's new base therefore feeds the next row in the same
            // pass.
            if (MyMainDataTableBesk93 != null)
            {
                for (int i = 0; i < MyMainDataTableBesk93.Rows.Count; i++)
                {
                    DataRow dr = MyMainDataTableBesk93.Rows[i];
                    // The 1993 row keeps its default values and is never recalculated. It only
                    // feeds its correction into 1994.
                    if (dr[1].ToString() != "1993")
                    {
                        double dbl1 = 0;
                        // Only the row whose year matches the edited tooltip year takes the new
                        // correction. Every other row is recalculated with the correction it
                        // already has.
                        if (year != "" && dr[1].ToString() == year)
                        {
								// A correction that does not parse is stored as 0.
								dr[3] = (double.TryParse(korr, out dbl1)) ? dbl1 : 0;
								CoreMain.MainCore.IsDirty = true;
                        }
                        // The base is recomputed after the correction is set, and the next row
                        // reads both values in the same pass.
                        dr[2] = GetKapUnderlagEK93(MyMainDataTableBesk93, dr);
                        
                        int rowYear = 0;
                        dr[4] = (int.TryParse(dr[1].ToString(), out rowYear)) ? GetMittAntalAktier(rowYear) : 0;
                        double tempUserAntalAktier = 0;
                        dr[5] = (double.TryParse(tBoxEKTotAntal.Text, out tempUserAntalAktier)) ? tempUserAntalAktier : 0;
                        // "Din andel" is the corrected base times the share fraction. Example:
                        // base 80000, 50 of 200 shares gives 20000. When the total is 0 or blank
                        // the fraction falls back to 1, so the whole base is shown.
                        double result = 1;
                        if (tempUserAntalAktier != 0)
                        {
                            result = (double)dr[4] / tempUserAntalAktier;
                        }
                        dr[6] = CoreCommonTypes.CTMath.PosValue((double)dr[2] - (double)dr[3]) * result;
                    }
                }
            }
        }

        private double GetMittAntalAktier(int year)
        {

            double result = 0;

            // Both tables are read from ftg when it is set, or else from the active company; the
            // ToTable calls below give sorted copies in date order.
            DataTable ftgsMainDataTable = null;
            DataTable utredningOmUttagDataTable = null;
			if (ftg != null)
            {
                ftgsMainDataTable = ftg.TableModel.GetTable("SelvatoForandring");
                utredningOmUttagDataTable = ftg.TableModel.GetTable("SelvatoUttagenUtdelning");
            }
            else if (WinSkattMC.Instance.ActiveForetagSELVATO != null)
            {
                ftgsMainDataTable = WinSkattMC.Instance.ActiveForetagSELVATO.TableModel.GetTable("SelvatoForandring");
                utredningOmUttagDataTable = WinSkattMC.Instance.ActiveForetagSELVATO.TableModel.GetTable("SelvatoUttagenUtdelning");
            }
            DataView dv1 = ftgsMainDataTable.DefaultView;
            dv1.Sort = "Datum ASC";
            // Sorting through DefaultView and ToTable gives a sorted copy; the stored
            // SelvatoForandring and SelvatoUttagenUtdelning tables keep their own row order.
            ftgsMainDataTable = dv1.ToTable();
            dv1 = utredningOmUttagDataTable.DefaultView;
            dv1.Sort = "DatumUtdelning ASC";
            utredningOmUttagDataTable = dv1.ToTable();
            int tempDate = 0;
            // For income years up to 2008 the date of the first dividend recorded for that year is
            // looked up. A purchase made in that year then counts only if its date is earlier than
            // the dividend date. Example: a dividend dated 20050615 and a purchase on 20050701
            // leave the purchase out of 2005.
            if (year <= 2008)
            {
                int tempInt;

                for (int utredIndex = 0; utredIndex < utredningOmUttagDataTable.Rows.Count; utredIndex++)
                {
                    if (utredningOmUttagDataTable.Rows[utredIndex] != null)
                    {
                        DataRow tempRow = utredningOmUttagDataTable.Rows[utredIndex];
                        // tempDate keeps the yyyymmdd value of the first matching dividend in date
                        // order. It stays 0 when no dividend for the year has a date, and then
                        // every purchase in that year counts.
                        if (tempRow[1] != null && tempRow[1].ToString() != "" &&
                                int.TryParse(tempRow[1].ToString(), out tempInt) && tempInt == year &&
                                tempRow[2] != null && tempRow[2].ToString() != "" &&
                                int.TryParse(tempRow[2].ToString().Replace("-", ""), out tempDate))
                        {
                            break;
                        }
                    }
                }
            }
            // Each SelvatoForandring row adds its column 3 count when its acquisition year
            // qualifies; rows with an empty date or a year that does not parse are skipped.
            // Example for 2010: purchases of 100 in 2008 and 50 in 2010 give 100.
            for (int i = 0; i < ftgsMainDataTable.Rows.Count; i++)
            {
                string invInkomstaarOutputInitInputDate = "";
                if (ftgsMainDataTable.Rows[i] != null)
                {
                    DataRow dr = ftgsMainDataTable.Rows[i];
                    if (dr[2] != null && dr[2].ToString() != "")
                    {
                        invInkomstaarOutputInitInputDate = dr[2].ToString();
                        invInkomstaarOutputInitInputDate = CoreCommonTypes.Date.ConvertDateToYear(invInkomstaarOutputInitInputDate.Replace("-", ""));

                        int acquisitionYear = 0;
                        if (int.TryParse(invInkomstaarOutputInitInputDate, out acquisitionYear))
                        {
                            // From 2009 on only shares acquired in years before the income year
                            // count. Up to 2008 the acquisition year itself also counts, limited
                            // by the dividend date found above.
                            if (year >= 2009)
                            {
                                if (acquisitionYear < year && dr[3] != null)
                                {
                                    // dr[3] is read as a double here, so the share count column
                                    // must hold doubles. FinishPage_Finish writes the parsed
                                    // double into it.
                                    result += (double)dr[3];
                                }
                            }
                            else
                            {
                                // Example for 2007 with no dated dividend: purchases of 100 in
                                // 2005 and 50 in 2007 give 150.
                                if (acquisitionYear <= year && dr[3] != null)
                                {
                                    if (acquisitionYear == year && tempDate != 0)
                                    {
                                        string acquisitionDateText = dr[2].ToString().Replace("-", "");
                                        int acquisitionDate = 0;
                                        if (int.TryParse(acquisitionDateText, out acquisitionDate) && acquisitionDate < tempDate)
                                        {
                                            result += (double)dr[3];
                                        }
                                    }
                                    else
                                    {
                                        result += (double)dr[3];
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

		private void SetDefaultValues(DataRow dr)
		{
			// Every column is set, so the 1993 row, which skips the computed columns, holds zeros
			// there instead of nulls.
			dr[0] = 0;
			dr[1] = "";
			dr[2] = 0;
			dr[3] = 0;
            dr[4] = 0;
            dr[5] = 0;
			dr[6] = 0;
		}

		/// <summary>
		/// Returns the capital base for the row's income year: the previous year's base minus the
		/// previous year's correction, floored by PosValue. For 1994 the base comes from
		/// tBoxEKUnderlag instead. Example: 1995 with 1994 base 100000 and correction 20000 gives
		/// 80000.
		/// </summary>
		private double GetKapUnderlagEK93(DataTable dt, DataRow dRow)
		{
			int tempYear = 0;
			double baseAmount = 0;
			double correction = 0;
			// A row whose year does not parse gets 0. When no row exists for the previous year,
			// both values stay 0 and the result is 0, except for 1994.
			if (int.TryParse(dRow[1].ToString(), out tempYear))
			{
				for (int i = 0; i < dt.Rows.Count; i++)
				{
					DataRow dr = dt.Rows[i];
					int invIncomeYear = 0;
					// Rows are matched on year minus one. Because of this, each year's base
					// depends on the row before it, and UpdateDataTable must walk the rows in
					// ascending year order for changes to flow forward.
					if (int.TryParse(dr[1].ToString(), out invIncomeYear) && invIncomeYear == (tempYear - 1))
					{
						baseAmount = (double)dr[2];
						correction = (double)dr[3];
						break;
					}
				}
				if (tempYear == 1994)
				{
					baseAmount = 0;
					// For 1994, correction still holds the 1993 row's correction, so 1994 becomes
					// tBoxEKUnderlag minus that correction. A blank or unparsable box counts as 0.
					double.TryParse(tBoxEKUnderlag.Text, out baseAmount);
					return CoreCommonTypes.CTMath.PosValue(baseAmount - correction);
				}
				else
				{
					return CoreCommonTypes.CTMath.PosValue(baseAmount - correction);
				}
			}
			return 0;
		}

        protected void SelectCurrentItem(object sender, KeyboardFocusChangedEventArgs e)
        {
            // The sender must be a ListViewItem. Focus entering it, for example by tabbing into a
            // box inside the row, selects that row.
            ListViewItem item = (ListViewItem)sender;
            item.IsSelected = true;
        }

        private void BeskEgetTextLostFocus(object sender, RoutedEventArgs e)
        {
            // A recalculation runs whichever box lost focus. Only a box named
            // tbBeskEgetKorrigering also passes its year, so any other box recalculates with the
            // corrections unchanged.
            TextBox sendingTextbox = sender as TextBox;
            string incomeYear = "";
            if (sendingTextbox.Name == "tbBeskEgetKorrigering")
            {
                // The correction text box carries its row's income year in its tooltip, bound to
                // Row[1]. That year is how UpdateDataTable finds the edited row.
                incomeYear = sendingTextbox.ToolTip.ToString();
            }
            UpdateDataTable(sendingTextbox.Text, incomeYear);
        }
        #endregion
        /// <summary>
        /// Accepts exactly eight digits in yyyymmdd form with a real calendar day. Example:
        /// 20120229 passes and 20130229 fails. Dashes and years below 1000 are refused.
        /// </summary>
        public static bool GetIsDateValidFormat(string date)
        {
            int res = 0;
            // The length check, the dash check and TryParse together make sure the substrings
            // below parse as numbers.
            if (date.Length != 8 || date.Contains("-") || Int32.TryParse(date, out res) == false)
            {
                return false;
            }
            string year = date.Substring(0, 4);
            int datePart = Int32.Parse(year);
            // Years 0 to 999 are refused, which also keeps year 0 from reaching
            // DateTime.DaysInMonth, which rejects it.
            if (datePart <= 999)
            {
                return false;
            }
            string month = date.Substring(4, 2);
            datePart = Int32.Parse(month);
            // The month is checked before DaysInMonth is called, since that method throws for a
            // month outside 1 to 12.
            if (datePart <= 0 || datePart > 12)
            {
                return false;
            }
            string day = date.Substring(6, 2);
            // DaysInMonth applies leap years: 20000229 passes, and 19000229 fails because 1900 is
            // not a leap year.
            int daysInMonth = DateTime.DaysInMonth(Int32.Parse(year), Int32.Parse(month));
            datePart = Int32.Parse(day);
            if (datePart <= 0 || datePart > daysInMonth)
            {
                return false;
            }
            return true;
        }
	}
}
