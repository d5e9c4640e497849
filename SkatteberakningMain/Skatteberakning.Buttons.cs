/*
 * Handles the buttons and radio buttons of the tax calculation window. Each handler switches on
 * typeOfBerakning, so each of the eight calculation kinds uses its own controls, form numbers and
 * sum code. Switching between automatic and manual mode writes a manual flag into the matching
 * form, shows or hides the transfer panel, and in automatic mode pulls values from the forms and
 * re-sums. The tax-component dialogs share one sequence: they are initialized, shown modally, and
 * only if their static Cancel flag is clear is the result processed and SumCurrentBerakning
 * called. Printing re-sums the chosen calculation, then previews or prints the button's fixed
 * document according to a stored setting that the preview check boxes keep in step.
 */
using CommonWinSkattFunctions;
using CorePrintEngine;
using CoreUtilities;
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Resources;
using WinSkattMainClass;

namespace SkatteberakningMain
{
	public partial class Skatteberakning : Window, IComponentConnector
	{
		/// <summary>
		/// Reacts to a click on an Auto or Manuellt radio button of the active calculation kind. A
		/// radio button belonging to another kind matches none of the name checks and changes
		/// nothing, though the event is still marked handled.
		/// </summary>
		private void RadionButton_Clicked(object sender, RoutedEventArgs e)
		{
			RadioButton radioButton = sender as RadioButton;
			// A sender that is not a RadioButton returns before the end, so the event is left
			// unhandled.
			if (radioButton == null)
			{
				return;
			}
			switch (this.typeOfBerakning)
			{
			case Skatteberakning.TypeOfBerakning.Aktiebolag:
				if (radioButton.Name == this.Aktiebolag_Auto.Name)
				{
					bool? isChecked
					 = radioButton.IsChecked;
					// The expression is true only when IsChecked is true. True gives 0, which
					// passes; false gives 1, which fails; null gives 0 but fails HasValue. So only
					// the button that has just become checked acts.
					if (((isChecked.GetValueOrDefault() ? 0 : (isChecked.HasValue ? 1 : 0)) == 0) && isChecked.HasValue)
					{
						// Automatic mode hides the transfer panel, which manual mode shows again
						// below.
						this.Aktiebolag_Transfer.Visibility = Visibility.Collapsed;
						// Reads the form values with code 3 before summing, the same step
						// SumCurrentBerakning takes for Aktiebolag when skipDialogs is true.
						WinSkattMain.Instance.AnyForm.GetValuesFromForms((long)3);
						// The flag is written only when FormExist reports the form. Without it the
						// write is skipped and the sum below still runs.
						if (WinSkattMain.Instance.AnyForm.FormExist((long)905, (long)1))
						{
							bool? manuellt = this.Aktiebolag_Manuellt.IsChecked;
							// Stores 1 when the Manuellt button is checked and 0 when it is
							// unchecked or null. The value is read from that button, not from the
							// sender.
							WinSkattMain.Instance.AnyForm.SetField((long)905000026, (manuellt.GetValueOrDefault() && manuellt.HasValue ? 1 : 0), 1);
						}
						// Mode 2 is the same mode SumCurrentBerakning uses after pulling form
						// values. The break leaves the switch, so the Manuellt check is skipped
						// and e.Handled is still set.
						this.Sum("BS", (long)2);
						break;
					}
				}
				// Reached when the sender is not the Auto button, or is the Auto button but was
				// just unchecked.
				if (radioButton.Name == this.Aktiebolag_Manuellt.Name)
				{
					bool? isChecked = radioButton.IsChecked;
					if (((isChecked.GetValueOrDefault() ? 0 : (isChecked.HasValue ? 1 : 0)) == 0) && isChecked.HasValue)
					{
						// Manual mode only shows the transfer panel and updates the flag. No form
						// values are pulled and nothing is re-summed here.
						this.Aktiebolag_Transfer.Visibility = Visibility.Visible;
						if (WinSkattMain.Instance.AnyForm.FormExist((long)905, (long)1))
						{
							bool? manuellt = this.Aktiebolag_Manuellt.IsChecked;
							WinSkattMain.Instance.AnyForm.SetField((long)905000026, (manuellt.GetValueOrDefault() && manuellt.HasValue ? 1 : 0), 1);
						}
					}
				}
				break;

			// Same steps as Aktiebolag, but with form 915, pull code 4 and sum code BSNY.
			case Skatteberakning.TypeOfBerakning.AktiebolagNY:
				if (radioButton.Name == this.Aktiebolag_AutoNY.Name)
				{
					bool? isChecked = radioButton.IsChecked;
					if (((isChecked.GetValueOrDefault() ? 0 : (isChecked.HasValue ? 1 : 0)) == 0) && isChecked.HasValue)
					{
						this.Aktiebolag_TransferNY.Visibility = Visibility.Collapsed;
						WinSkattMain.Instance.AnyForm.GetValuesFromForms((long)4);
						if (WinSkattMain.Instance.AnyForm.FormExist((long)915, (long)1))
						{
							bool? manuellt = this.Aktiebolag_ManuelltNY.IsChecked;
							WinSkattMain.Instance.AnyForm.SetField((long)915000026, (manuellt.GetValueOrDefault() && manuellt.HasValue ? 1 : 0), 1);
						}
						this.Sum("BSNY", (long)2);
						break;
					}
				}
				if (radioButton.Name == this.Aktiebolag_ManuelltNY.Name)
				{
					bool? isChecked = radioButton.IsChecked;
					if (((isChecked.GetValueOrDefault() ? 0 : (isChecked.HasValue ? 1 : 0)) == 0) && isChecked.HasValue)
					{
						this.Aktiebolag_TransferNY.Visibility = Visibility.Visible;
						if (WinSkattMain.Instance.AnyForm.FormExist((long)915, (long)1))
						{
							bool? manuellt = this.Aktiebolag_ManuelltNY.IsChecked;
							WinSkattMain.Instance.AnyForm.SetField((long)915000026, (manuellt.GetValueOrDefault() && manuellt.HasValue ? 1 : 0), 1);
						}
					}
				}
				break;

			// Same steps, but with form 920, pull code 5 and sum code SS.
			case Skatteberakning.TypeOfBerakning.Stiftelse:
				if (radioButton.Name == this.Stiftelse_Auto.Name)
				{
					bool? isChecked = radioButton.IsChecked;
					if (((isChecked.GetValueOrDefault() ? 0 : (isChecked.HasValue ? 1 : 0)) == 0) && isChecked.HasValue)
					{
						this.Stiftelse_Transfer.Visibility = Visibility.Collapsed;
						WinSkattMain.Instance.AnyForm.GetValuesFromForms((long)5);
						if (WinSkattMain.Instance.AnyForm.FormExist((long)920, (long)1))
						{
							bool? manuellt = this.Stiftelse_Manuellt.IsChecked;
							WinSkattMain.Instance.AnyForm.SetField((long)920000026, (manuellt.GetValueOrDefault() && manuellt.HasValue ? 1 : 0), 1);
						}
						this.Sum("SS", (long)2);
						break;
					}
				}
				if (radioButton.Name == this.Stiftelse_Manuellt.Name)
				{
					bool? isChecked = radioButton.IsChecked;
					if (((isChecked.GetValueOrDefault() ? 0 : (isChecked.HasValue ? 1 : 0)) == 0) && isChecked.HasValue)
					{
						this.Stiftelse_Transfer.Visibility = Visibility.Visible;
						if (WinSkattMain.Instance.AnyForm.FormExist((long)920, (long)1))
						{
							bool? manuellt = this.Stiftelse_Manuellt.IsChecked;
							WinSkattMain.Instance.AnyForm.SetField((long)920000026, (manuellt.GetValueOrDefault() && manuellt.HasValue ? 1 : 0), 1);
						}
					}
				}
				break;

			// Same steps, but with form 925, pull code 6 and sum code SSNY.
			case Skatteberakning.TypeOfBerakning.StiftelseNY:
				if (radioButton.Name == this.Stiftelse_AutoNY.Name)
				{
					bool? isChecked = radioButton.IsChecked;
					if (((isChecked.GetValueOrDefault() ? 0 : (isChecked.HasValue ? 1 : 0)) == 0) && isChecked.HasValue)
					{
						this.Stiftelse_TransferNY.Visibility = Visibility.Collapsed;
						WinSkattMain.Instance.AnyForm.GetValuesFromForms((long)6);
						if (WinSkattMain.Instance.AnyForm.FormExist((long)925, (long)1))
						{
							bool? manuellt = this.Stiftelse_ManuelltNY.IsChecked;
							WinSkattMain.Instance.AnyForm.SetField((long)925000026, (manuellt.GetValueOrDefault() && manuellt.HasValue ? 1 : 0), 1);
						}
						this.Sum("SSNY", (long)2);
						break;
					}
				}
				if (radioButton.Name == this.Stiftelse_ManuelltNY.Name)
				{
					bool? isChecked = radioButton.IsChecked;
					if (((isChecked.GetValueOrDefault() ? 0 : (isChecked.HasValue ? 1 : 0)) == 0) && isChecked.HasValue)
					{
						this.Stiftelse_TransferNY.Visibility = Visibility.Visible;
						if (WinSkattMain.Instance.AnyForm.FormExist((long)925, (long)1))
						{
							bool? manuellt = this.Stiftelse_ManuelltNY.IsChecked;
							WinSkattMain.Instance.AnyForm.SetField((long)925000026, (manuellt.GetValueOrDefault() && manuellt.HasValue ? 1 : 0), 1);
						}
					}
				}
				break;

			// Fysiker writes its flag to field 900010111 of form 900, pulls with code 1 and sums
			// with SB.
			case Skatteberakning.TypeOfBerakning.Fysiker:
				if (radioButton.Name == this.Fysiker_Auto.Name)
				{
					bool? isChecked = radioButton.IsChecked;
					if (((isChecked.GetValueOrDefault() ? 0 : (isChecked.HasValue ? 1 : 0)) == 0) && isChecked.HasValue)
					{
						this.Fysiker_Transfer.Visibility = Visibility.Collapsed;
						WinSkattMain.Instance.AnyForm.GetValuesFromForms((long)1);
						if (WinSkattMain.Instance.AnyForm.FormExist((long)900, (long)1))
						{
							bool? manuellt = this.Fysiker_Manuellt.IsChecked;
							WinSkattMain.Instance.AnyForm.SetField((long)900010111, (manuellt.GetValueOrDefault() && manuellt.HasValue ? 1 : 0), 1);
						}
						this.Sum("SB", (long)2);
						break;
					}
				}
				if (radioButton.Name == this.Fysiker_Manuellt.Name)
				{
					bool? isChecked = radioButton.IsChecked;
					if (((isChecked.GetValueOrDefault() ? 0 : (isChecked.HasValue ? 1 : 0)) == 0) && isChecked.HasValue)
					{
						this.Fysiker_Transfer.Visibility = Visibility.Visible;
						if (WinSkattMain.Instance.AnyForm.FormExist((long)900, (long)1))
						{
							bool? manuellt = this.Fysiker_Manuellt.IsChecked;
							WinSkattMain.Instance.AnyForm.SetField((long)900010111, (manuellt.GetValueOrDefault() && manuellt.HasValue ? 1 : 0), 1);
						}
					}
				}
				break;

			// Same as Fysiker, but with form 910, field 910010111, pull code 2 and sum code SBNY.
			case Skatteberakning.TypeOfBerakning.FysikerNY:
				if (radioButton.Name == this.FysikerNY_Auto.Name)
				{
					bool? isChecked = radioButton.IsChecked;
					if (((isChecked.GetValueOrDefault() ? 0 : (isChecked.HasValue ? 1 : 0)) == 0) && isChecked.HasValue)
					{
						this.FysikerNY_Transfer.Visibility = Visibility.Collapsed;
						WinSkattMain.Instance.AnyForm.GetValuesFromForms((long)2);
						if (WinSkattMain.Instance.AnyForm.FormExist((long)910, (long)1))
						{
							bool? manuellt = this.FysikerNY_Manuellt.IsChecked;
							WinSkattMain.Instance.AnyForm.SetField((long)910010111, (manuellt.GetValueOrDefault() && manuellt.HasValue ? 1 : 0), 1);
						}
						this.Sum("SBNY", (long)2);
						break;
					}
				}
				if (radioButton.Name == this.FysikerNY_Manuellt.Name)
				{
					bool? isChecked = radioButton.IsChecked;
					if (((isChecked.GetValueOrDefault() ? 0 : (isChecked.HasValue ? 1 : 0)) == 0) && isChecked.HasValue)
					{
						this.FysikerNY_Transfer.Visibility = Visibility.Visible;
						if (WinSkattMain.Instance.AnyForm.FormExist((long)910, (long)1))
						{
							bool? manuellt = this.FysikerNY_Manuellt.IsChecked;
							WinSkattMain.Instance.AnyForm.SetField((long)910010111, (manuellt.GetValueOrDefault() && manuellt.HasValue ? 1 : 0), 1);
						}
					}
				}
				break;

			// Handelsbolag pulls no form values and sums with mode 0. This matches
			// SumCurrentBerakning, which treats both Handelsbolag kinds the same whatever
			// skipDialogs is.
			case Skatteberakning.TypeOfBerakning.Handelsbolag:
				if (radioButton.Name == this.HB_Auto.Name)
				{
					bool? isChecked = radioButton.IsChecked;
					if (((isChecked.GetValueOrDefault() ? 0 : (isChecked.HasValue ? 1 : 0)) == 0) && isChecked.HasValue)
					{
						this.HB_Transfer.Visibility = Visibility.Collapsed;
						if (WinSkattMain.Instance.AnyForm.FormExist((long)370, (long)1))
						{
							bool? manuellt = this.HB_Manuellt.IsChecked;
							WinSkattMain.Instance.AnyForm.SetField((long)370000005, (manuellt.GetValueOrDefault() && manuellt.HasValue ? 1 : 0), 1);
						}
						this.Sum("SH", (long)0);
						break;
					}
				}
				if (radioButton.Name == this.HB_Manuellt.Name)
				{
					bool? isChecked = radioButton.IsChecked;
					if (((isChecked.GetValueOrDefault() ? 0 : (isChecked.HasValue ? 1 : 0)) == 0) && isChecked.HasValue)
					{
						this.HB_Transfer.Visibility = Visibility.Visible;
						if (WinSkattMain.Instance.AnyForm.FormExist((long)370, (long)1))
						{
							bool? manuellt = this.HB_Manuellt.IsChecked;
							WinSkattMain.Instance.AnyForm.SetField((long)370000005, (manuellt.GetValueOrDefault() && manuellt.HasValue ? 1 : 0), 1);
						}
					}
				}
				break;

			// Same as Handelsbolag, with form 375 and sum code SHNY.
			case Skatteberakning.TypeOfBerakning.HandelsbolagNY:
				if (radioButton.Name == this.HB_AutoNY.Name)
				{
					bool? isChecked = radioButton.IsChecked;
					if (((isChecked.GetValueOrDefault() ? 0 : (isChecked.HasValue ? 1 : 0)) == 0) && isChecked.HasValue)
					{
						this.HB_TransferNY.Visibility = Visibility.Collapsed;
						if (WinSkattMain.Instance.AnyForm.FormExist((long)375, (long)1))
						{
							bool? manuellt = this.HB_ManuelltNY.IsChecked;
							WinSkattMain.Instance.AnyForm.SetField((long)375000005, (manuellt.GetValueOrDefault() && manuellt.HasValue ? 1 : 0), 1);
						}
						this.Sum("SHNY", (long)0);
						break;
					}
				}
				if (radioButton.Name == this.HB_ManuelltNY.Name)
				{
					bool? isChecked = radioButton.IsChecked;
					if (((isChecked.GetValueOrDefault() ? 0 : (isChecked.HasValue ? 1 : 0)) == 0) && isChecked.HasValue)
					{
						this.HB_TransferNY.Visibility = Visibility.Visible;
						if (WinSkattMain.Instance.AnyForm.FormExist((long)375, (long)1))
						{
							bool? manuellt = this.HB_ManuelltNY.IsChecked;
							WinSkattMain.Instance.AnyForm.SetField((long)375000005, (manuellt.GetValueOrDefault() && manuellt.HasValue ? 1 : 0), 1);
						}
					}
				}
				break;
			}
			// The null check lets this handler also be called directly with no event arguments.
			if (e != null)
			{
				e.Handled = true;
			}
		}

		/// <summary>
		/// Opens the return-tax dialog owned by this window. It passes the manual-mode flag and the
		/// calculation kind as an int.
		/// </summary>
		private void Avkastningsskatt_Click(object sender, RoutedEventArgs e)
		{
			SkatteberakningDialogs.Avkastningsskatt avkastningsskatt = new SkatteberakningDialogs.Avkastningsskatt(this);
			// GetIfEnableControls is true only when the Auto button is explicitly unchecked, so
			// the dialog learns whether the calculation is in manual mode.
			avkastningsskatt.Initialize(this.GetIfEnableControls(), (int)this.typeOfBerakning);
			avkastningsskatt.ShowDialog();
			// Cancel is a static member of the dialog class, read after ShowDialog returns. It
			// therefore reflects whatever the last shown dialog of that class left in it.
			if (!SkatteberakningDialogs.Avkastningsskatt.Cancel)
			{
				avkastningsskatt.ProcessDialog((int)this.typeOfBerakning);
				// Re-sums with skipDialogs false, which calls Sum with mode 0 and does not pull
				// form values first.
				this.SumCurrentBerakning(false);
			}
			avkastningsskatt = null;
			e.Handled = true;
		}

		/// <summary>
		/// Follows the same show, check Cancel, process and re-sum sequence as
		/// Avkastningsskatt_Click.
		/// </summary>
		private void Inkmstskatt_Click(object sender, RoutedEventArgs e)
		{
			SkatteberakningDialogs.Inkomstskatt inkomstskatt = new SkatteberakningDialogs.Inkomstskatt(this);
			inkomstskatt.Initialize(this.GetIfEnableControls(), (int)this.typeOfBerakning);
			inkomstskatt.ShowDialog();
			if (!SkatteberakningDialogs.Inkomstskatt.Cancel)
			{
				inkomstskatt.ProcessDialog((int)this.typeOfBerakning);
				this.SumCurrentBerakning(false);
			}
			e.Handled = true;
		}

		private void Loneskatt_Click(object sender, RoutedEventArgs e)
		{
			SkatteberakningDialogs.Loneskatt loneskatt = new SkatteberakningDialogs.Loneskatt(this);
			loneskatt.Initialize(this.GetIfEnableControls(), (int)this.typeOfBerakning);
			loneskatt.ShowDialog();
			if (!SkatteberakningDialogs.Loneskatt.Cancel)
			{
				loneskatt.ProcessDialog((int)this.typeOfBerakning);
				this.SumCurrentBerakning(false);
			}
			e.Handled = true;
		}

		private void Moms_Click(object sender, RoutedEventArgs e)
		{
			SkatteberakningDialogs.Moms moms = new SkatteberakningDialogs.Moms(this);
			moms.Initialize(this.GetIfEnableControls(), (int)this.typeOfBerakning);
			moms.ShowDialog();
			if (!SkatteberakningDialogs.Moms.Cancel)
			{
				moms.ProcessDialog((int)this.typeOfBerakning);
				this.SumCurrentBerakning(false);
			}
			moms = null;
			e.Handled = true;
		}

		/// <summary>
		/// Unlike the income, payroll and VAT dialogs, this one is initialized with the calculation
		/// kind only and receives no manual-mode flag.
		/// </summary>
		private void PreliminarSkatt_Click(object sender, RoutedEventArgs e)
		{
			SkatteberakningDialogs.PreliminarSkatt preliminarSkatt = new SkatteberakningDialogs.PreliminarSkatt(this);
			preliminarSkatt.Initialize((int)this.typeOfBerakning);
			preliminarSkatt.ShowDialog();
			if (!SkatteberakningDialogs.PreliminarSkatt.Cancel)
			{
				preliminarSkatt.ProcessDialog((int)this.typeOfBerakning);
				this.SumCurrentBerakning(false);
			}
			preliminarSkatt = null;
			e.Handled = true;
		}

		/// <summary>
		/// Also passes the static typeOfdebitering to both Initialize and ProcessDialog. That value
		/// is shared by every instance of this window, not held per window.
		/// </summary>
		private void Utlandsk_skatt_Click(object sender, RoutedEventArgs e)
		{
			SkatteberakningDialogs.UtlandskSkatt utlandskSkatt = new SkatteberakningDialogs.UtlandskSkatt(this);
			utlandskSkatt.Initialize((int)this.typeOfBerakning, (int)Skatteberakning.typeOfdebitering);
			utlandskSkatt.ShowDialog();
			if (!SkatteberakningDialogs.UtlandskSkatt.Cancel)
			{
				utlandskSkatt.ProcessDialog((int)this.typeOfBerakning, (int)Skatteberakning.typeOfdebitering);
				this.SumCurrentBerakning(false);
			}
			utlandskSkatt = null;
			e.Handled = true;
		}

		/// <summary>
		/// Opens the debit list. Company, foundation and Handelsbolag kinds use form 846, and both
		/// Fysiker kinds use form 840. The event is not marked handled here.
		/// </summary>
		private void Debiteringsforteckning_Click(object sender, RoutedEventArgs e)
		{
			bool opensForm;
			Button button = sender as Button;
			// A sender that is not a Button is ignored.
			if (button == null)
			{
				return;
			}
			opensForm = (this.typeOfBerakning == Skatteberakning.TypeOfBerakning.Aktiebolag || this.typeOfBerakning == Skatteberakning.TypeOfBerakning.AktiebolagNY || this.typeOfBerakning == Skatteberakning.TypeOfBerakning.Stiftelse || this.typeOfBerakning == Skatteberakning.TypeOfBerakning.StiftelseNY || this.typeOfBerakning == Skatteberakning.TypeOfBerakning.Handelsbolag ? true : this.typeOfBerakning == Skatteberakning.TypeOfBerakning.HandelsbolagNY);
			if (opensForm)
			{
				// When form 846 is already the active form, it is pre-processed and its controls
				// refreshed instead of being opened again. The cast requires the active form to be
				// a CoreMainForm.FormControlEvent.
				if (WinSkattMain.Instance.ActiveForm != null && WinSkattMain.Instance.ActiveForm.FormNo == (long)846)
				{
					((CoreMainForm.FormControlEvent)WinSkattMain.Instance.ActiveForm).PreProcessForm();
					WinSkattMain.Instance.ActiveForm.UpdateCtrls();
				}
				else
				{
					WinSkattMain.Instance.ShowForm((long)846, (long)1);
				}
			} else
			{
				// Fysiker kinds always call ShowForm without checking the active form. Any kind
				// outside the eight leaves opensForm false and does nothing.
				opensForm = (this.typeOfBerakning == Skatteberakning.TypeOfBerakning.Fysiker ? true : this.typeOfBerakning == Skatteberakning.TypeOfBerakning.FysikerNY);
				if (opensForm)
				{
					WinSkattMain.Instance.ShowForm((long)840, (long)1);
				}
			}
		}

		/// <summary>
		/// Re-sums the active calculation. With skipDialogs false it calls Sum with mode 0. With
		/// true it first pulls form values using the kind's code and then sums with mode 2; for
		/// example Stiftelse calls GetValuesFromForms(5), then Sum("SS", 2). An unmatched kind does
		/// nothing.
		/// </summary>
		public void SumCurrentBerakning(bool skipDialogs = false)
		{
			switch (this.typeOfBerakning)
			{
			case Skatteberakning.TypeOfBerakning.Aktiebolag:
				if (!skipDialogs)
				{
					this.Sum("BS", (long)0);
				}
				else
				{
					WinSkattMain.Instance.AnyForm.GetValuesFromForms((long)3);
					this.Sum("BS", (long)2);
				}
				break;

			case Skatteberakning.TypeOfBerakning.AktiebolagNY:
				if (!skipDialogs)
				{
					this.Sum("BSNY", (long)0);
				}
				else
				{
					WinSkattMain.Instance.AnyForm.GetValuesFromForms((long)4);
					this.Sum("BSNY", (long)2);
				}
				break;

			case Skatteberakning.TypeOfBerakning.Stiftelse:
				if (!skipDialogs)
				{
					this.Sum("SS", (long)0);
				}
				else
				{
					WinSkattMain.Instance.AnyForm.GetValuesFromForms((long)5);
					this.Sum("SS", (long)2);
				}
				break;

			case Skatteberakning.TypeOfBerakning.StiftelseNY:
				if (!skipDialogs)
				{
					this.Sum("SSNY", (long)0);
				}
				else
				{
					WinSkattMain.Instance.AnyForm.GetValuesFromForms((long)6);
					this.Sum("SSNY", (long)2);
				}
				break;

			case Skatteberakning.TypeOfBerakning.Fysiker:
				if (!skipDialogs)
				{
					this.Sum("SB", (long)0);
				}
				else
				{
					WinSkattMain.Instance.AnyForm.GetValuesFromForms((long)1);
					this.Sum("SB", (long)2);
				}
				break;

			case Skatteberakning.TypeOfBerakning.FysikerNY:
				if (!skipDialogs)
				{
					this.Sum("SBNY", (long)0);
				}
				else
				{
					WinSkattMain.Instance.AnyForm.GetValuesFromForms((long)2);
					this.Sum("SBNY", (long)2);
				}
				break;

			// Both Handelsbolag kinds ignore skipDialogs and always sum with mode 0.
			case Skatteberakning.TypeOfBerakning.Handelsbolag:
				this.Sum("SH", (long)0);
				break;

			case Skatteberakning.TypeOfBerakning.HandelsbolagNY:
				this.Sum("SHNY", (long)0);
				break;
			}
		}

		/// <summary>
		/// Returns true only when the active kind's Auto button has IsChecked exactly false. True
		/// gives false, null gives HasValue, which is false, and false gives true. The dialog
		/// handlers pass this to their dialogs.
		/// </summary>
		public bool GetIfEnableControls()
		{
			bool enableControls;
			switch (this.typeOfBerakning)
			{
			case Skatteberakning.TypeOfBerakning.Aktiebolag:
				bool? aktiebolagAuto = this.Aktiebolag_Auto.IsChecked;
				enableControls = (aktiebolagAuto.GetValueOrDefault() ? false : aktiebolagAuto.HasValue);
				break;

			case Skatteberakning.TypeOfBerakning.AktiebolagNY:
				bool? aktiebolagAutoNY = this.Aktiebolag_AutoNY.IsChecked;
				enableControls = (aktiebolagAutoNY.GetValueOrDefault() ? false : aktiebolagAutoNY.HasValue);
				break;

			case Skatteberakning.TypeOfBerakning.Stiftelse:
				bool? stiftelseAuto = this.Stiftelse_Auto.IsChecked;
				enableControls = (stiftelseAuto.GetValueOrDefault() ? false : stiftelseAuto.HasValue);
				break;

			case Skatteberakning.TypeOfBerakning.StiftelseNY:
				bool? stiftelseAutoNY = this.Stiftelse_AutoNY.IsChecked;
				enableControls = (stiftelseAutoNY.GetValueOrDefault() ? false : stiftelseAutoNY.HasValue);
				break;

			case Skatteberakning.TypeOfBerakning.Fysiker:
				bool? fysikerAuto = this.Fysiker_Auto.IsChecked;
				enableControls = (fysikerAuto.GetValueOrDefault() ? false : fysikerAuto.HasValue);
				break;

			case Skatteberakning.TypeOfBerakning.FysikerNY:
				bool? fysikerNYAuto = this.FysikerNY_Auto.IsChecked;
				enableControls = (fysikerNYAuto.GetValueOrDefault() ? false : fysikerNYAuto.HasValue);
				break;

			case Skatteberakning.TypeOfBerakning.Handelsbolag:
				bool? hbAuto = this.HB_Auto.IsChecked;
				enableControls = (hbAuto.GetValueOrDefault() ? false : hbAuto.HasValue);
				break;

			case Skatteberakning.TypeOfBerakning.HandelsbolagNY:
				bool? hbAutoNY = this.HB_AutoNY.IsChecked;
				enableControls = (hbAutoNY.GetValueOrDefault() ? false : hbAutoNY.HasValue);
				break;

			// An unmatched calculation kind reports controls as disabled.
			default:
				enableControls = false;
				break;
			}
			return enableControls;
		}

		/// <summary>
		/// Stores the preview-before-print choice as "1" or "0" under the settings key. It then
		/// reads the value back and copies it into all eight preview check boxes, so every
		/// calculation kind shows the same setting.
		/// </summary>
		private void Forhandsgranska_Click(object sender, RoutedEventArgs e)
		{
			ModifyRegistry registry = WinSkattMain.Instance.GetRegistry("Software\\BL\\BL Skatt\\BL Skatt tax 2013\\installningar");
			CheckBox checkBox = sender as CheckBox;
			// The sender must be a CheckBox whose IsChecked has a value, because Value is read
			// directly.
			if (checkBox.IsChecked.Value)
			{
				registry.Write("ForhandsgranskaUtskriftSB", "1");
			}
			else
			{
				registry.Write("ForhandsgranskaUtskriftSB", "0");
			}
			// The boxes are set from the value read back, not from the clicked box. Any stored
			// value other than "0", including null, checks them.
			string previewSetting = registry.Read("ForhandsgranskaUtskriftSB");
			// The expression is evaluated as (previewSetting == "0") != true, so "0" gives false
			// and anything else gives true.
			this.Fysiker_forhandsgranska.IsChecked = new bool?(previewSetting == "0" != true);
			this.FysikerNY_forhandsgranska.IsChecked = new bool?(previewSetting == "0" != true);
			this.AB_forhandsgranska.IsChecked = new bool?(previewSetting == "0" != true);
			this.AktiebolagNY_forhandsgranska.IsChecked = new bool?(previewSetting == "0" != true);
			this.HB_forhandsgranska.IsChecked = new bool?(previewSetting == "0" != true);
			this.HBNY_forhandsgranska.IsChecked = new bool?(previewSetting == "0" != true);
			this.Stiftelse_forhandsgranska.IsChecked = new bool?(previewSetting == "0" != true);
			this.StiftelseNY_forhandsgranska.IsChecked = new bool?(previewSetting == "0" != true);
		}

		/// <summary>
		/// Re-sums the calculation that belongs to the clicked print button. It then either
		/// previews or prints the document registered under that button's name.
		/// </summary>
		public void Print_Clicked(object sender, RoutedEventArgs e)
		{
			Button button = sender as Button;
			if (button == null)
			{
				return;
			}
			string buttonName = button.Name;
			if (buttonName != null)
			{
				// Both Fysiker print buttons share sum code SB, and both FysikerNY buttons share
				// SBNY. An unknown name skips the re-sum but still goes on to the printing step.
				switch (buttonName)
				{
				case "Aktiebolag_skriv_ut":
				{
					this.Sum("BS", (long)0);
					break;
				}
				case "Aktiebolag_skriv_utNY":
				{
					this.Sum("BSNY", (long)0);
					break;
				}
				case "Fysiker_Utskrift_kund":
				case "Fysiker_Utskrift_Komplett":
				{
					this.Sum("SB", (long)0);
					break;
				}
				case "Stiftelse_skriv_ut":
				{
					this.Sum("SS", (long)0);
					break;
				}
				case "Stiftelse_skriv_utNY":
				{
					this.Sum("SSNY", (long)0);
					break;
				}
				case "FysikerNY_Utskrift_kund":
				case "FysikerNY_Utskrift_Komplett":
				{
					this.Sum("SBNY", (long)0);
					break;
				}
				case "HB_skriv_ut":
				{
					this.Sum("SH", (long)0);
					break;
				}
				case "HB_skriv_utNY":
				{
					this.Sum("SHNY", (long)0);
					break;
				}
				default:
				{
					break;
				}
				}
			}
			ModifyRegistry registry = WinSkattMain.Instance.GetRegistry("Software\\BL\\BL Skatt\\BL Skatt tax 2013\\installningar");
			// A missing setting is first stored as "0", so on first use the document goes straight
			// to the printer.
			if (registry.Read("ForhandsgranskaUtskriftSB") == null)
			{
				registry.Write("ForhandsgranskaUtskriftSB", "0");
			}
			string previewSetting = registry.Read("ForhandsgranskaUtskriftSB");
			List<FixedDocument> fixedDocuments = new List<FixedDocument>();
			// The document is looked up by button name. When none is returned, the list stays
			// empty but is still passed to preview or print.
			FixedDocument fixedDocument = WinSkattDialogs.PreviewDialog.GetFixedDocument(button.Name);
			if (fixedDocument != null)
			{
				fixedDocuments.Add(fixedDocument);
			}
			// Only the exact value "1" opens the preview; every other value prints.
			if (previewSetting == "1")
			{
				WinSkattDialogs.PreviewDialog.Show(fixedDocuments);
			}
			else
			{
				// Sets the static print choice shared through XpsPrintHelper before sending the
				// list to the printer.
				XpsPrintHelper.printChoice = (int)CoreSharedConstants.Constants.PrintChoice.printerChoice;
				WinSkattMain.Instance.Print(fixedDocuments, true);
			}
		}
	}
}
