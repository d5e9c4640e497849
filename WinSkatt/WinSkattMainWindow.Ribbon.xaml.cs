/*
 * Handles the main window's ribbon events. The four worksheet-appearance radio buttons are kept in
 * step with the "WorksheetAppearance" registry value and with
 * WinSkattMain.Instance.WorksheetAppearance. The static WorksheetAppearanceInitializing flag is
 * set while code checks buttons itself, so the change handler does not react to those writes.
 * Other handlers show or hide the SELVATO company buttons based on the chosen company and its
 * share purchase year, and map the main form to a checklist form. They also feed static dialog
 * fields for share purchase and sale, and put a licence dialog in front of the Vardepapper tab.
 */
using System;
using System.Windows;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ActiproSoftware.Windows;
using ActiproSoftware.Windows.Controls.Ribbon;
using CoreDataBase;
using CoreMainForm;
using WinSkattMainClass;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives;
using ActiproSoftware.Windows.Controls.Ribbon.Themes;
using GaltaTra;
using CorePrintEngine;
using CoreUtilities;
using WinSkattWarningManager;
using RadioButton = System.Windows.Controls.RadioButton;

namespace WinSkatt
{
	/// <summary>
	/// Interaction logic for WinSkattMainWindow.xaml
	/// </summary>
	public partial class WinSkattMainWindow : ActiproSoftware.Windows.Controls.Ribbon.RibbonWindow
	{
		#region Members

		#region private static

		/// <summary>
		/// True while code, rather than the user, sets IsChecked on the appearance buttons, so
		/// WorksheetAppearance_Changed skips its registry write and zoom update. It is static
		/// because the static WorksheetAppearance_UpdateFromCurrentStatus also sets it.
		/// </summary>
		private static Boolean WorksheetAppearanceInitializing = false;

		#endregion

		#region private

		private Boolean mainWindowLoaded = false;

		#endregion

		#endregion

		#region Accessors

		#region public
		public String _selectedTheme
		{
			// The as-cast yields null when nothing is selected or the selected item is not a
			// String.
			get { return themeComboBox.SelectedItem as String; }
		}
		#endregion

		#region private
		private Boolean MainWindowLoaded
		{
			get { return mainWindowLoaded; }
			set { mainWindowLoaded = value; }
		}
		#endregion

		#endregion

		#region Event handlers

		/// <summary>
		/// Runs when the appearance group is initialized. It reads the stored appearance, falls
		/// back to "1" when none is stored, sets the shared enum and checks the matching button.
		/// The flag stays set throughout, so these checks are not treated as user changes.
		/// </summary>
		void WorksheetAppearanceInitialized(object sender, EventArgs e)
		{
			WorksheetAppearanceInitializing = true;

			RadioButton rpbWorksheetAppearanceRadioButton_Bredd = this.FindName("rpbWorksheetAppearanceRadioButton_Bredd") as RadioButton;
			RadioButton rpbWorksheetAppearanceRadioButton_Center = this.FindName("rpbWorksheetAppearanceRadioButton_Center") as RadioButton;
			RadioButton rpbWorksheetAppearanceRadioButton_Vänster = this.FindName("rpbWorksheetAppearanceRadioButton_Vänster") as RadioButton;
			RadioButton rpbWorksheetAppearanceRadioButton_Höger = this.FindName("rpbWorksheetAppearanceRadioButton_Höger") as RadioButton;
			ModifyRegistry reg = WinSkattMain.Instance.GetRegistry("Software\\BL\\BL Skatt\\BL Skatt tax 2013\\installningar");
			String value = reg.Read("WorksheetAppearance");
			// A missing or empty value is replaced by "1" and then read again, so the registry and
			// the enum hold the same value from the first run on.
			if (value == null || value == "")
			{
				reg.Write("WorksheetAppearance", "1");
			}
			value = reg.Read("WorksheetAppearance");
			// The cast does not range-check: a stored number outside the four named members checks
			// no button. int.Parse throws if the stored text is not an integer.
			WinSkattMain.Instance.WorksheetAppearance = (CoreMain.MainCore.WorksheetAppearanceEnum)int.Parse(value);
			if (WinSkattMain.Instance.WorksheetAppearance == CoreMain.MainCore.WorksheetAppearanceEnum.Worksheet)
			{
				rpbWorksheetAppearanceRadioButton_Bredd.IsChecked = true;
			}
			else if (WinSkattMain.Instance.WorksheetAppearance == CoreMain.MainCore.WorksheetAppearanceEnum.Worksheet2)
			{
				rpbWorksheetAppearanceRadioButton_Center.IsChecked = true;
			}
			else if (WinSkattMain.Instance.WorksheetAppearance == CoreMain.MainCore.WorksheetAppearanceEnum.Worksheet3)
			{
				rpbWorksheetAppearanceRadioButton_Vänster.IsChecked = true;
			}
			else if (WinSkattMain.Instance.WorksheetAppearance == CoreMain.MainCore.WorksheetAppearanceEnum.Worksheet4)
			{
				rpbWorksheetAppearanceRadioButton_Höger.IsChecked = true;
			}
			WorksheetAppearanceInitializing = false;
		}

		/// <summary>
		/// Passes the status group's Initialized event straight to the main class.
		/// </summary>
		void SatusInitialized(object sender, EventArgs e)
		{
			WinSkattMain.Instance.StatusInitialized(sender, e);
		}

		/// <summary>
		/// Handles a user change of appearance. It clears the three buttons that were not clicked,
		/// maps the clicked one to "0" through "3", saves that value, sets the enum and refreshes
		/// the zoom.
		/// </summary>
		void WorksheetAppearance_Changed(object sender, RoutedEventArgs e)
		{
			// Ignores events raised while code is setting the buttons, so restoring the state does
			// not write the registry or change the zoom again.
			if (WorksheetAppearanceInitializing == false)
			{
				RadioButton ChangedRadioButton = sender as RadioButton;

				// The buttons are looked up by name on each call, so these names must match the
				// XAML.
				RadioButton rpbWorksheetAppearanceRadioButton_Bredd = this.FindName("rpbWorksheetAppearanceRadioButton_Bredd") as RadioButton;
				RadioButton rpbWorksheetAppearanceRadioButton_Center = this.FindName("rpbWorksheetAppearanceRadioButton_Center") as RadioButton;
				RadioButton rpbWorksheetAppearanceRadioButton_Vänster = this.FindName("rpbWorksheetAppearanceRadioButton_Vänster") as RadioButton;
				RadioButton rpbWorksheetAppearanceRadioButton_Höger = this.FindName("rpbWorksheetAppearanceRadioButton_Höger") as RadioButton;
				if (ChangedRadioButton != rpbWorksheetAppearanceRadioButton_Bredd)
				{
					rpbWorksheetAppearanceRadioButton_Bredd.IsChecked = false;
				}
				if (ChangedRadioButton != rpbWorksheetAppearanceRadioButton_Center)
				{
					rpbWorksheetAppearanceRadioButton_Center.IsChecked = false;
				}
				if (ChangedRadioButton != rpbWorksheetAppearanceRadioButton_Vänster)
				{
					rpbWorksheetAppearanceRadioButton_Vänster.IsChecked = false;
				}
				if (ChangedRadioButton != rpbWorksheetAppearanceRadioButton_Höger)
				{
					rpbWorksheetAppearanceRadioButton_Höger.IsChecked = false;
				}

				// The value stays empty unless the sender is one of the four buttons, so the
				// handler must be wired only to those buttons for int.Parse below to succeed.
				String value = "";
				if (ChangedRadioButton == rpbWorksheetAppearanceRadioButton_Bredd)
				{
					// The digits follow button order: Bredd 0, Center 1, Vänster 2, Höger 3.
					// WorksheetAppearance_UpdateFromCurrentStatus maps Worksheet through
					// Worksheet4 to the same digits.
					value = "0";
				}
				else if (ChangedRadioButton == rpbWorksheetAppearanceRadioButton_Center)
				{
					value = "1";
				}
				else if (ChangedRadioButton == rpbWorksheetAppearanceRadioButton_Vänster)
				{
					value = "2";
				}
				else if (ChangedRadioButton == rpbWorksheetAppearanceRadioButton_Höger)
				{
					value = "3";
				}
				ModifyRegistry reg = WinSkattMain.Instance.GetRegistry("Software\\BL\\BL Skatt\\BL Skatt tax 2013\\installningar");
				reg.Write("WorksheetAppearance", value);
				WinSkattMain.Instance.WorksheetAppearance = (CoreMain.MainCore.WorksheetAppearanceEnum)int.Parse(value);
				// Called after the enum is set, so the zoom is computed for the newly chosen
				// appearance.
				WinSkattMain.Instance.UpdateZoom();
			}
		}

		private void Status_Changed(object sender, RoutedEventArgs e)
		{
			WinSkattMain.Instance.Status_Changed(sender, e);
		}

		/// <summary>
		/// Static, so it finds the buttons through WinSkattMain.Instance.MainWindow instead of
		/// this. It checks the button matching the current enum and writes that value back to the
		/// registry.
		/// </summary>
		public static void WorksheetAppearance_UpdateFromCurrentStatus()
		{
			WorksheetAppearanceInitializing = true;
			RadioButton rpbWorksheetAppearanceRadioButton_Bredd = WinSkattMain.Instance.MainWindow.FindName("rpbWorksheetAppearanceRadioButton_Bredd") as RadioButton;
			RadioButton rpbWorksheetAppearanceRadioButton_Center = WinSkattMain.Instance.MainWindow.FindName("rpbWorksheetAppearanceRadioButton_Center") as RadioButton;
			RadioButton rpbWorksheetAppearanceRadioButton_Vänster = WinSkattMain.Instance.MainWindow.FindName("rpbWorksheetAppearanceRadioButton_Vänster") as RadioButton;
			RadioButton rpbWorksheetAppearanceRadioButton_Höger = WinSkattMain.Instance.MainWindow.FindName("rpbWorksheetAppearanceRadioButton_Höger") as RadioButton;

			// All four are cleared first, so at most one button is checked afterwards.
			rpbWorksheetAppearanceRadioButton_Bredd.IsChecked = false;
			rpbWorksheetAppearanceRadioButton_Center.IsChecked = false;
			rpbWorksheetAppearanceRadioButton_Vänster.IsChecked = false;
			rpbWorksheetAppearanceRadioButton_Höger.IsChecked = false;
			if(WinSkattMain.Instance.WorksheetAppearance == CoreMain.MainCore.WorksheetAppearanceEnum.Worksheet)
			{
				rpbWorksheetAppearanceRadioButton_Bredd.IsChecked = true;
			}
			else if (WinSkattMain.Instance.WorksheetAppearance == CoreMain.MainCore.WorksheetAppearanceEnum.Worksheet2)
			{
				rpbWorksheetAppearanceRadioButton_Center.IsChecked = true;
			}
			else if (WinSkattMain.Instance.WorksheetAppearance == CoreMain.MainCore.WorksheetAppearanceEnum.Worksheet3)
			{
				rpbWorksheetAppearanceRadioButton_Vänster.IsChecked = true;
			}
			else if (WinSkattMain.Instance.WorksheetAppearance == CoreMain.MainCore.WorksheetAppearanceEnum.Worksheet4)
			{
				rpbWorksheetAppearanceRadioButton_Höger.IsChecked = true;
			}
			String value = "";
			if (WinSkattMain.Instance.WorksheetAppearance == CoreMain.MainCore.WorksheetAppearanceEnum.Worksheet)
			{
				value = "0";
			}
			else if (WinSkattMain.Instance.WorksheetAppearance == CoreMain.MainCore.WorksheetAppearanceEnum.Worksheet2)
			{
				value = "1";
			}
			else if (WinSkattMain.Instance.WorksheetAppearance == CoreMain.MainCore.WorksheetAppearanceEnum.Worksheet3)
			{
				value = "2";
			}
			else if (WinSkattMain.Instance.WorksheetAppearance == CoreMain.MainCore.WorksheetAppearanceEnum.Worksheet4)
			{
				value = "3";
			}
			ModifyRegistry reg = WinSkattMain.Instance.GetRegistry("Software\\BL\\BL Skatt\\BL Skatt tax 2013\\installningar");
			// When the enum matches none of the four members, nothing is checked and "1" is
			// stored. The enum is then reset to that value, so later reads agree with the
			// registry.
			if (value == "")
			{
				value = "1";
			}
			reg.Write("WorksheetAppearance", value);
			WinSkattMain.Instance.WorksheetAppearance = (CoreMain.MainCore.WorksheetAppearanceEnum)int.Parse(value);
			WorksheetAppearanceInitializing = false;
		}



		#region SELVATO
		/// <summary>
		/// Sets the company calculation ribbon for aFtg. With null, the menus are disabled and the
		/// company buttons hidden. The Basuppgifter button depends only on whether any company
		/// exists in ForetagListSELVATO.
		/// </summary>
		public static void InitSelvatoMenuChoices(WinSkattSelvato.ForetagSELVATO aFtg)
		{
			Boolean BoughtBefore1991 = false;
			Boolean BoughtBefore1993 = false;
			// KopDatumAktier must start with a four-digit year. Only the year is checked: before
			// 1991 sets both flags, 1991–1992 sets only BoughtBefore1993, and a later year or an invalid
			// date leaves both false. For example "19920315" shows the BeskEgetKap button but not
			// AnskaffningIndex or Substans.
			if (aFtg != null && CoreCommonTypes.Date.IsValidDate(aFtg.KopDatumAktier))
			{
				if (Int32.Parse(aFtg.KopDatumAktier.Substring(0, 4)) < 1991)
				{
					BoughtBefore1991 = true;
					BoughtBefore1993 = true;
				}
				else if (Int32.Parse(aFtg.KopDatumAktier.Substring(0, 4)) < 1993)
				{
					BoughtBefore1991 = false;
					BoughtBefore1993 = true;
				}
			}

			(WinSkattMain.Instance.MainWindow.FindName("rpbUtdelningSELVATO") as ActiproSoftware.Windows.Controls.Ribbon.Controls.PopupButton).IsEnabled = aFtg != null ? true : false;
			(WinSkattMain.Instance.MainWindow.FindName("rpbKapitalvinstSELVATO") as ActiproSoftware.Windows.Controls.Ribbon.Controls.PopupButton).IsEnabled = aFtg != null ? true : false;
			(WinSkattMain.Instance.MainWindow.FindName("rpbFramtidaBerakningSELVATO") as ActiproSoftware.Windows.Controls.Ribbon.Controls.PopupButton).IsEnabled = aFtg != null ? true : false;

			(WinSkattMain.Instance.MainWindow.FindName("rbBasuppgifterSELVATO") as ActiproSoftware.Windows.Controls.Ribbon.Controls.Button).Visibility = WinSkattMain.Instance.ForetagListSELVATO != null && WinSkattMain.Instance.ForetagListSELVATO.Count != 0 ? Visibility.Visible : Visibility.Collapsed;
			(WinSkattMain.Instance.MainWindow.FindName("rbUtdelningSELVATO") as ActiproSoftware.Windows.Controls.Ribbon.Controls.Button).Visibility = aFtg != null ? Visibility.Visible : Visibility.Collapsed;
			(WinSkattMain.Instance.MainWindow.FindName("rbAnskaffningSELVATO") as ActiproSoftware.Windows.Controls.Ribbon.Controls.Button).Visibility = aFtg != null ? Visibility.Visible : Visibility.Collapsed;
			(WinSkattMain.Instance.MainWindow.FindName("rbAnskaffningIndexSELVATO") as ActiproSoftware.Windows.Controls.Ribbon.Controls.Button).Visibility = aFtg != null && BoughtBefore1991 != false ? Visibility.Visible : Visibility.Collapsed;
			(WinSkattMain.Instance.MainWindow.FindName("rbUttagnaUtdSELVATO") as ActiproSoftware.Windows.Controls.Ribbon.Controls.Button).Visibility = aFtg != null ? Visibility.Visible : Visibility.Collapsed;
			(WinSkattMain.Instance.MainWindow.FindName("rbLoneunderlagSELVATO") as ActiproSoftware.Windows.Controls.Ribbon.Controls.Button).Visibility = aFtg != null ? Visibility.Visible : Visibility.Collapsed;
			(WinSkattMain.Instance.MainWindow.FindName("rbBeskEgetKapSELVATO") as ActiproSoftware.Windows.Controls.Ribbon.Controls.Button).Visibility = aFtg != null && BoughtBefore1993 != false ? Visibility.Visible : Visibility.Collapsed;
			(WinSkattMain.Instance.MainWindow.FindName("rbSubstansSELVATO") as ActiproSoftware.Windows.Controls.Ribbon.Controls.Button).Visibility = aFtg != null && BoughtBefore1991 != false ? Visibility.Visible : Visibility.Collapsed;
			(WinSkattMain.Instance.MainWindow.FindName("rbIngaendeVardenSELVATO") as ActiproSoftware.Windows.Controls.Ribbon.Controls.Button).Visibility = aFtg != null ? Visibility.Visible : Visibility.Collapsed;
			(WinSkattMain.Instance.MainWindow.FindName("rbKapitalSELVATO") as ActiproSoftware.Windows.Controls.Ribbon.Controls.Button).Visibility = aFtg != null ? Visibility.Visible : Visibility.Collapsed;
			// This button and the next are shown or collapsed with the company, and their labels
			// are rewritten on every call.
			ActiproSoftware.Windows.Controls.Ribbon.Controls.Button rbUtdelningFramtidaSELVATO = WinSkattMain.Instance.MainWindow.FindName("rbUtdelningFramtidaSELVATO") as ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;
			rbUtdelningFramtidaSELVATO.Visibility = aFtg != null ? Visibility.Visible : Visibility.Collapsed;
			rbUtdelningFramtidaSELVATO.Label = "Utdelningsberäkning inkomstår 2013";
			ActiproSoftware.Windows.Controls.Ribbon.Controls.Button rbKapitalvinstFramtidaSELVATO = WinSkattMain.Instance.MainWindow.FindName("rbKapitalvinstFramtidaSELVATO") as ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;
			rbKapitalvinstFramtidaSELVATO.Visibility = aFtg != null ? Visibility.Visible : Visibility.Collapsed;
			rbKapitalvinstFramtidaSELVATO.Label = "Kapitalvinstberäkning inkomstår 2013";
			ActiproSoftware.Windows.Controls.Ribbon.Controls.Group rgSelvatoBerakningar = WinSkattMain.Instance.MainWindow.FindName("rgSelvatoBerakningar") as ActiproSoftware.Windows.Controls.Ribbon.Controls.Group;
			// The group label comes from ActiveForetagSELVATO, not from aFtg, so the caller must have
			// made aFtg the active company.
			rgSelvatoBerakningar.Label = aFtg != null ? WinSkattMain.Instance.ActiveForetagSELVATO.Namn : "";
		}

	

		/// <summary>
		/// Forwards to the main class together with the sender, which identifies the clicked ribbon
		/// control.
		/// </summary>
		void ShowFormSelvato(object sender, RoutedEventArgs e)
		{
			WinSkattMain.Instance.ShowFormSelvato(sender, e);
		}

		/// <summary>
		/// Opens the checklist form that belongs to the current main form: 102 to 143, 135 to 144,
		/// 190 to 146 and 140 to 147. Any other main form leaves FormNo at -1, so nothing opens. It
		/// also does nothing when the checklist is already the active form; for example, main form
		/// 135 with active form 144 makes no call.
		/// </summary>
		private void ShowChecklist(object sender, RoutedEventArgs e)
        {
            // With no active form, 0 is used, so any real checklist number differs from it and the
            // form is shown.
            Int64 currFormNo = WinSkattMain.Instance.ActiveForm != null ? WinSkattMain.Instance.ActiveForm.FormNo : 0;
			Int64 FormNo = -1;
            Int64 MainForm = WinSkattMain.Instance.AnyForm.GetMainForm();
			if (MainForm == 102 || MainForm == 135 || MainForm == 190 || MainForm == 140)
			{
				switch (MainForm)
				{
				case 102:
                    FormNo = 143;
					break;
				case 135:
					FormNo = 144;
					break;
				case 190:
					FormNo = 146;
					break;
				case 140:
					FormNo = 147;
                    break;
                }
			}
			if(FormNo > 0 && FormNo != currFormNo)
			{ 
				WinSkattMain.Instance.ShowForm(FormNo, 1);
            }
        }

		#endregion

		#region Fond tab
		private void ClickedNewForetagSELVATO(object sender, RoutedEventArgs e)
		{
			WinSkattMain.Instance.NewRedigeraForetagSELVATO(null);
		}

		private void ClickedBasuppgifterSELVATO(object sender, RoutedEventArgs e)
		{
			WinSkattMain.Instance.ShowForm(771, 1);
		}

		private void ClickedValjBefintligt(object sender, RoutedEventArgs e)
		{
			// The dialog keeps its state in static fields, so they are set before Open to replace
			// values left from an earlier use.
			WinSkattDialogs.AktierKopSaljDlg.DisableButtons = false;
			WinSkattDialogs.AktierKopSaljDlg.TransaktionsTyp = "Köp";
			WinSkattDialogs.AktierKopSaljDlg.Depa = "Värdepappersdepå";
			WinSkattDialogs.AktierKopSaljDlg.Open();
			// The chosen depot, name and type are read back only when the dialog was not
			// cancelled.
			if (!WinSkattDialogs.AktierKopSaljDlg.Cancel)
			{
				String depa = WinSkattDialogs.AktierKopSaljDlg.Depa;
				String namn = WinSkattDialogs.AktierKopSaljDlg.Namn;
				String typ = WinSkattDialogs.AktierKopSaljDlg.Typ;
            }
		}

		private void ClickedValjFranBorslista(object sender, RoutedEventArgs e)
		{
			// The sender must be a ribbon Button, because its Name decides between buying and
			// selling.
			ActiproSoftware.Windows.Controls.Ribbon.Controls.Button btn = sender as ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;
			// A button name containing "Kop" opens the dialog as a purchase; any other name makes
			// it a sale.
			WinSkattDialogs.AktierKopSaljDlg.TransaktionsTyp = btn.Name.Contains("Kop") ? "Köp" : "Sälj";
			WinSkattDialogs.Aktielista.Open();
			// Only when a security was picked from the list are its designation, type and ISIN
			// copied into the purchase or sale dialog and that dialog opened. Cancelling the list
			// opens nothing.
			if (!WinSkattDialogs.Aktielista.Cancel)
			{
				WinSkattDialogs.AktierKopSaljDlg.Namn = WinSkattDialogs.Aktielista.Beteckning;
				WinSkattDialogs.AktierKopSaljDlg.Typ = WinSkattDialogs.Aktielista.Typ;
				WinSkattDialogs.AktierKopSaljDlg.Isin = WinSkattDialogs.Aktielista.ISIN;
				WinSkattDialogs.AktierKopSaljDlg.Open();
			}
		}

		private void ClickedAngeNytt(object sender, RoutedEventArgs e)
		{
		}

		#endregion

		/// <summary>
		/// When the ribbon is minimized, TabContentInner takes the ribbon background brush from the
		/// theme; when the ribbon is restored, the brush is removed.
		/// </summary>
		private void IsMinimizedChanged(object sender, BooleanPropertyChangedRoutedEventArgs e)
		{
			Brush brush = this.FindResource(RibbonCommonDictionary.RibbonBackgroundBrushKey) as Brush;
			ActiproSoftware.Windows.Controls.Ribbon.Ribbon ribbon = this.FindName("ribbonPanel") as ActiproSoftware.Windows.Controls.Ribbon.Ribbon;
			Border TabContentInner = this.FindName("TabContentInner") as Border;
			if (ribbon.IsMinimized == true)
			{
				TabContentInner.Background = brush;
			}
			else
			{
				// A null Background leaves the border without a brush of its own while the ribbon
				// is expanded.
				TabContentInner.Background = null;
			}
		}

		/// <summary>
		/// A Preview handler, so it runs before the tab reacts to the click. While
		/// AppData.ShowVardepapper is true, the licence dialog must be accepted before the tab can
		/// be used.
		/// </summary>
		private void rtVardepapper_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (WinSkattMain.Instance.AppData.ShowVardepapper == true)
			{
				WinSkattDialogs.VardepapperLicens visaLic = new WinSkattDialogs.VardepapperLicens();
				visaLic.ShowDialog();
				if (visaLic.OK)
				{
					// Clearing the flag stops the licence dialog from being shown again on later
					// clicks.
					WinSkattMain.Instance.AppData.ShowVardepapper = false;
					ActiproSoftware.Windows.Controls.Ribbon.Controls.Tab rtb = sender as ActiproSoftware.Windows.Controls.Ribbon.Controls.Tab;
					// Raises the tab's Click event with UserInput as the reason, so the tab still
					// responds to the click that opened the licence dialog.
					rtb.RaiseClickEvent(new ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs(ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteReason.UserInput));
				}
				else
				{
					// Marking the mouse-down handled when the licence is declined stops the tab
					// from processing it.
					e.Handled = true;
				}
			}
		}
		#endregion

	}
}
