/*
 * Lets the user enter a holding by hand: income year, own and total share counts, base amount,
 * dividend room and difference amount. Open records in a static flag whether the values belong to
 * the guide or to the active company, then builds the dialog, wires events for four of the boxes,
 * loads the stored texts into the boxes and shows it modally. On Ok it checks the share counts,
 * writes the texts back to the same source and, for the company, updates matching rows of the
 * SelvatoForandring table, then marks the program as changed and recomputes the sums.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using CommonWinSkattFunctions;
using static WinSkattDialogs.GeneralDialogFunctions;
using WinSkattSelvato;
using CoreSharedResources.Dialogs;

namespace WinSkattDialogs
{
	/// <summary>
	/// Interaction logic for SELVATOManuellRegistrering.xaml
	/// </summary>
	public partial class SELVATOManuellRegistrering : Window
	{
		/// <summary>
		/// Dialog for manually entered share holdings and base amounts, read from and written to
		/// either the guide or the active company record.
		/// </summary>
		public SELVATOManuellRegistrering()
		{
			this.InitializeComponent();
	
			DialogZoomManager.Instance.Initialize(this);
		}

		/// <summary>
		/// Set true by Avbryt and false by Ok after saving; closing the window any other way leaves
		/// it at whatever the last dialog set, since it is static and shared.
		/// </summary>
		public static bool Cancel;

		/// <summary>
		/// Static, so the source chosen in Open applies to whichever instance is showing.
		/// </summary>
		private static bool openedFromGuide;

		private void WindowLoaded(object sender, RoutedEventArgs e)
		{
			DialogInitializeManager.Add(this);
		}

		private void WindowInitialized(object sender, System.EventArgs e)
		{
			// A dialog opened from another dialog is owned by the most recently owned window, so
			// it stays above the dialog that opened it.
			if(WinSkattMainClass.WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0)
				this.Owner = WinSkattMainClass.WinSkattMain.Instance.MainWindow;
			else
				this.Owner = WinSkattMainClass.WinSkattMain.Instance.MainWindow.OwnedWindows[WinSkattMainClass.WinSkattMain.Instance.MainWindow.OwnedWindows.Count-1];
		}

		private void WindowClosed(object sender, System.EventArgs e)
		{
			// Only four boxes receive the shared textbox events; the two share-count boxes are
			// left out of both setup and cleanup.
			WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(SELVATOManuellRegistreringInkomstAr);
			WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(SELVATOManuellRegistreringOmkostnadsbelopp);
			WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(SELVATOManuellRegistreringuUtdelutrymme);
			WinSkattMainClass.WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(SELVATOManuellRegistreringSkillnadsbelopp);
			// Pairs with the Initialize call in the constructor.
			DialogZoomManager.Instance.Deinitialize(this);
		}

		public static void Open(bool fromGuide)
		{
			// Must be set before the instance is built, because PreProcessDialog, run from
			// Initialize, reads it; the value stays set after the dialog closes until the next
			// Open.
			openedFromGuide = fromGuide;
            
			SELVATOManuellRegistrering selvatoManuellDialog = new SELVATOManuellRegistrering();
			// Loading happens before ShowDialog, which blocks until the window closes.
			selvatoManuellDialog.Initialize();
			selvatoManuellDialog.ShowDialog();
			selvatoManuellDialog = null;
		}
		
		private void Initialize()
		{
			// Each box wired here is released in WindowClosed; a box added to one list must be
			// added to the other.
			SetupEvents();
			PreProcessDialog();
		}
		
		private void SetupEvents()
		{
			WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(SELVATOManuellRegistreringInkomstAr);
			WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(SELVATOManuellRegistreringOmkostnadsbelopp);
			WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(SELVATOManuellRegistreringuUtdelutrymme);
			WinSkattMainClass.WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(SELVATOManuellRegistreringSkillnadsbelopp);
		}

		private void PreProcessDialog()
		{

			if (openedFromGuide)
			{
				// Guide values are copied as raw strings with no formatting, and written back the
				// same way in PostProcessDialog.
				SELVATOManuellRegistreringInkomstAr.Text = WinSkattMainClass.WinSkattMain.Instance.GuideSelvato.manuellIngangInkomstAr;
				SELVATOManuellRegistreringDittAntalAktier.Text = WinSkattMainClass.WinSkattMain.Instance.GuideSelvato.manuellIngangDittAntalaktier;
				SELVATOManuellRegistreringTotaltAntalAktier.Text = WinSkattMainClass.WinSkattMain.Instance.GuideSelvato.manuellIngangTotaltAntalaktier;
				SELVATOManuellRegistreringOmkostnadsbelopp.Text = WinSkattMainClass.WinSkattMain.Instance.GuideSelvato.manuellIngangOmkostnadsbelopp;
				SELVATOManuellRegistreringuUtdelutrymme.Text = WinSkattMainClass.WinSkattMain.Instance.GuideSelvato.manuellIngangUtdelningsutrymme;
				SELVATOManuellRegistreringSkillnadsbelopp.Text = WinSkattMainClass.WinSkattMain.Instance.GuideSelvato.manuellIngangSkillnadsbelopp;
			}
				
			else if (!openedFromGuide && WinSkattMainClass.WinSkattMain.Instance.ActiveForetagSELVATO != null)
			{
				// When the dialog is not opened from the guide and no company is active, neither
				// branch runs and the boxes keep their designer text.
				SELVATOManuellRegistreringInkomstAr.Text = WinSkattMainClass.WinSkattMain.Instance.ActiveForetagSELVATO.ManuellIngangInkomstAr;
				SELVATOManuellRegistreringDittAntalAktier.Text = WinSkattMainClass.WinSkattMain.Instance.ActiveForetagSELVATO.ManuellIngangDittAntalAktier;
				SELVATOManuellRegistreringTotaltAntalAktier.Text = WinSkattMainClass.WinSkattMain.Instance.ActiveForetagSELVATO.ManuellIngangTotaltAntalAktier;
				SELVATOManuellRegistreringOmkostnadsbelopp.Text = WinSkattMainClass.WinSkattMain.Instance.ActiveForetagSELVATO.ManuellIngangOmkostnadsbelopp;
				SELVATOManuellRegistreringuUtdelutrymme.Text = WinSkattMainClass.WinSkattMain.Instance.ActiveForetagSELVATO.ManuellIngangUtdelningsutrymme;
				SELVATOManuellRegistreringSkillnadsbelopp.Text = WinSkattMainClass.WinSkattMain.Instance.ActiveForetagSELVATO.ManuellIngangSkillnadsbelopp;
			}
		}
		
		private void PostProcessDialog()
		{
			if (openedFromGuide)
			{
				// Every box is written back, empty boxes included, so clearing a box clears the
				// stored value.
				WinSkattMainClass.WinSkattMain.Instance.GuideSelvato.manuellIngangInkomstAr = SELVATOManuellRegistreringInkomstAr.Text;
				WinSkattMainClass.WinSkattMain.Instance.GuideSelvato.manuellIngangDittAntalaktier = SELVATOManuellRegistreringDittAntalAktier.Text;
				WinSkattMainClass.WinSkattMain.Instance.GuideSelvato.manuellIngangTotaltAntalaktier = SELVATOManuellRegistreringTotaltAntalAktier.Text;
				WinSkattMainClass.WinSkattMain.Instance.GuideSelvato.manuellIngangOmkostnadsbelopp = SELVATOManuellRegistreringOmkostnadsbelopp.Text;
				WinSkattMainClass.WinSkattMain.Instance.GuideSelvato.manuellIngangUtdelningsutrymme = SELVATOManuellRegistreringuUtdelutrymme.Text;
				WinSkattMainClass.WinSkattMain.Instance.GuideSelvato.manuellIngangSkillnadsbelopp = SELVATOManuellRegistreringSkillnadsbelopp.Text;
			}
			else
			{
				// There is no null check on the company here, unlike in PreProcessDialog, so this
				// path needs an active company.
				WinSkattMainClass.WinSkattMain.Instance.ActiveForetagSELVATO.ManuellIngangInkomstAr = SELVATOManuellRegistreringInkomstAr.Text;
				// This share count is the value later copied into column 3 of each matching row.
				WinSkattMainClass.WinSkattMain.Instance.ActiveForetagSELVATO.ManuellIngangDittAntalAktier = SELVATOManuellRegistreringDittAntalAktier.Text;
				WinSkattMainClass.WinSkattMain.Instance.ActiveForetagSELVATO.ManuellIngangTotaltAntalAktier = SELVATOManuellRegistreringTotaltAntalAktier.Text;
				// The base amount is stored exactly as typed, spaces included; only the row
				// comparison below strips them.
				WinSkattMainClass.WinSkattMain.Instance.ActiveForetagSELVATO.ManuellIngangOmkostnadsbelopp = SELVATOManuellRegistreringOmkostnadsbelopp.Text;
				WinSkattMainClass.WinSkattMain.Instance.ActiveForetagSELVATO.ManuellIngangUtdelningsutrymme = SELVATOManuellRegistreringuUtdelutrymme.Text;
				WinSkattMainClass.WinSkattMain.Instance.ActiveForetagSELVATO.ManuellIngangSkillnadsbelopp = SELVATOManuellRegistreringSkillnadsbelopp.Text;

				//Hitta posten i SelvatoForandring som ska uppdateras. 
				System.Data.DataTable selvatoForandringTable = WinSkattMainClass.WinSkattMain.Instance.ActiveForetagSELVATO.TableModel.GetTable("SelvatoForandring");

				// A row is matched by income year plus "0101" in column 2 and by the base amount
				// without spaces in column 5; every matching row gets the new share count in
				// column 3.
				for (int i = 0; i < selvatoForandringTable.Rows.Count; i++)
				{
					// Example: income year 2023 and base amount "12 500" match a row whose column
					// 2 reads "20230101" and whose column 5 reads "12500"; that row then gets the
					// typed share count.
					System.Data.DataRow row = selvatoForandringTable.Rows[i];
					// Rows are only touched while manual entry is switched on for the company.
					if (WinSkattMainClass.WinSkattMain.Instance.ActiveForetagSELVATO.ManuellIngang && row[2] != null && row[2].ToString() == WinSkattMainClass.WinSkattMain.Instance.ActiveForetagSELVATO.ManuellIngangInkomstAr + "0101" &&
                        row[5] != null && row[5].ToString() == WinSkattMainClass.WinSkattMain.Instance.ActiveForetagSELVATO.ManuellIngangOmkostnadsbelopp.Replace(" ", ""))
						row[3] = WinSkattMainClass.WinSkattMain.Instance.ActiveForetagSELVATO.ManuellIngangDittAntalAktier;
				}
			}
		}
		
		private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Only TextBox senders are handled; any other sender is ignored.
            TextBox tbInput = sender as TextBox;
            if (tbInput == null) return;
            switch (e.Key)
            {
                // Return moves focus to the next control in LayoutRoot; marking the key handled
                // keeps it from reaching the box.
                case Key.Return:
                    GeneralDialogFunctions.FocusNextCtrl(LayoutRoot.Children);
                    e.Handled = true;
                    break;
                // Up uses the limited move with the Previous direction, while Down uses the same
                // helper with its default direction.
                case Key.Up:
                    GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children, FocusNavigationDirection.Previous);
                    e.Handled = true;
                    break;
                case Key.Down:
                    GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children);
                    e.Handled = true;
                    break;
            }
        }
		
		private void Ok(object sender, RoutedEventArgs e)
		{
			// Share counts are required only when a base amount is given; the warning's Ok
			// button keeps the dialog open for correction, while Cancel saves anyway.
			if (SELVATOManuellRegistreringOmkostnadsbelopp.Text != "")
			{
				// Only a truly empty string counts as missing, so a box holding just a space
				// passes the check.
				if (SELVATOManuellRegistreringDittAntalAktier.Text == "" || SELVATOManuellRegistreringTotaltAntalAktier.Text == "")
				{
					QuickMessage.ReturnValue qmMessage = QuickMessage.Show("Det saknas Antal aktier. För att beräkningen ska bli korrekt krävs detta.\nTryck Ok för att korrigera eller tryck Avbryt för att lämna utan att fylla i antal", String.Empty, QuickMessage.Type.OK_CANCEL, QuickMessage.Image.WARNING, false, String.Empty);
					// Any answer other than Cancel returns before saving, so the dialog stays open
					// with all edits intact.
					if(qmMessage != QuickMessage.ReturnValue.CANCEL)
					{	e.Handled = true; return;}
				}
			}

			// Values are saved before Cancel is cleared and before the sums are recomputed.
			PostProcessDialog();

			Cancel = false;
			
			// The program is marked as changed and totals are recomputed even when no value was
			// edited.
			WinSkattMainClass.WinSkattMain.Instance.IsDirty = true;

			 // Runs after PostProcessDialog, so the recalculation sees the newly written values.
			 WinSkattSelvato.WinSkattSelvato.Sum();
            
			// Closing raises WindowClosed, which releases the box events and the zoom handling.
			this.Close();
		}

        private void Avbryt(object sender, RoutedEventArgs e)
        {
            // Avbryt skips PostProcessDialog, the IsDirty flag and the recalculation, so nothing
            // typed in the dialog is kept.
            Cancel = true;
            this.Close();
        }
	}
}
