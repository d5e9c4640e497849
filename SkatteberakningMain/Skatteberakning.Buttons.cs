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
		private void RadionButton_Clicked(object sender, RoutedEventArgs e)
		{
			RadioButton radioButton = sender as RadioButton;
			if (radioButton == null)
			{
				return;
			}
			Skatteberakning.TypeOfBerakning type
			 = this.typeOfBerakning;
			switch (type)
			{
			case Skatteberakning.TypeOfBerakning.Aktiebolag:
				if (radioButton.Name == this.Aktiebolag_Auto.Name)
				{
					bool? isChecked
					 = radioButton.IsChecked;
					// True only when IsChecked is exactly true: false gives 1, and null fails the
					// HasValue test. A radio button's uncheck event (false) or an indeterminate
					// state (null) therefore does nothing, so each switch acts once, on the button
					// that became checked.
					if (((isChecked.GetValueOrDefault() ? 0 : (isChecked.HasValue ? 1 : 0)) == 0) && isChecked.HasValue)
					{
						this.Aktiebolag_Transfer.Visibility = Visibility.Collapsed;
						// The code passed to GetValuesFromForms follows the calculation type:
						// Fysiker 1, FysikerNY 2, Aktiebolag 3, AktiebolagNY 4, Stiftelse 5,
						// StiftelseNY 6. SumCurrentBerakning uses the same pairs, so keep both in
						// step.
						WinSkattMain.Instance.AnyForm.GetValuesFromForms((long)3);
						// The mode field is written only when the form exists on the return;
						// otherwise the choice lives only in the radio buttons.
						if (WinSkattMain.Instance.AnyForm.FormExist((long)905, (long)1))
						{
							CommonWinSkattFunctions.WinSkattFormWorksheet anyForm = WinSkattMain.Instance.AnyForm;
							long num = (long)905000026;
							bool? nullable = this.Aktiebolag_Manuellt.IsChecked;
							// Stores 1 when Manuellt is checked and 0 otherwise. Manuellt is read
							// here rather than radioButton, so the field holds the mode even
							// though the Auto button raised the event.
							anyForm.SetField(num, (nullable.GetValueOrDefault() && nullable.HasValue ? 1 : 0), 1);
						}
						this.Sum("BS", (long)2);
						// Leaving the switch here skips the Manuellt name test for the same click.
						break;
					}
				}
				if (radioButton.Name == this.Aktiebolag_Manuellt.Name)
				{
					bool? nullable1 = radioButton.IsChecked;
					if (((nullable1.GetValueOrDefault() ? 0 : (nullable1.HasValue ? 1 : 0)) == 0) && nullable1.HasValue)
					{
						this.Aktiebolag_Transfer.Visibility = Visibility.Visible;
						if (WinSkattMain.Instance.AnyForm.FormExist((long)905, (long)1))
						{
							CommonWinSkattFunctions.WinSkattFormWorksheet winSkattFormWorksheet = WinSkattMain.Instance.AnyForm;
							long num1 = (long)905000026;
							bool? nullable2 = this.Aktiebolag_Manuellt.IsChecked;
							winSkattFormWorksheet.SetField(num1, (nullable2.GetValueOrDefault() && nullable2.HasValue ? 1 : 0), 1);
						}
					}
				}
				break;

			case Skatteberakning.TypeOfBerakning.AktiebolagNY:
				if (radioButton.Name == this.Aktiebolag_AutoNY.Name)
				{
					bool? nullable3 = radioButton.IsChecked;
					if (((nullable3.GetValueOrDefault() ? 0 : (nullable3.HasValue ? 1 : 0)) == 0) && nullable3.HasValue)
					{
						this.Aktiebolag_TransferNY.Visibility = Visibility.Collapsed;
						WinSkattMain.Instance.AnyForm.GetValuesFromForms((long)4);
						if (WinSkattMain.Instance.AnyForm.FormExist((long)915, (long)1))
						{
							CommonWinSkattFunctions.WinSkattFormWorksheet anyForm1 = WinSkattMain.Instance.AnyForm;
							long num2 = (long)915000026;
							bool? nullable4 = this.Aktiebolag_ManuelltNY.IsChecked;
							anyForm1.SetField(num2, (nullable4.GetValueOrDefault() && nullable4.HasValue ? 1 : 0), 1);
						}
						this.Sum("BSNY", (long)2);
						break;
					}
				}
				if (radioButton.Name == this.Aktiebolag_ManuelltNY.Name)
				{
					bool? nullable5 = radioButton.IsChecked;
					if (((nullable5.GetValueOrDefault() ? 0 : (nullable5.HasValue ? 1 : 0)) == 0) && nullable5.HasValue)
					{
						this.Aktiebolag_TransferNY.Visibility = Visibility.Visible;
						if (WinSkattMain.Instance.AnyForm.FormExist((long)915, (long)1))
						{
							CommonWinSkattFunctions.WinSkattFormWorksheet winSkattFormWorksheet1 = WinSkattMain.Instance.AnyForm;
							long num3 = (long)915000026;
							bool? nullable6 = this.Aktiebolag_ManuelltNY.IsChecked;
							winSkattFormWorksheet1.SetField(num3, (nullable6.GetValueOrDefault() && nullable6.HasValue ? 1 : 0), 1);
						}
					}
				}
				break;

			case Skatteberakning.TypeOfBerakning.Stiftelse:
				if (radioButton.Name == this.Stiftelse_Auto.Name)
				{
					bool? nullable7 = radioButton.IsChecked;
					if (((nullable7.GetValueOrDefault() ? 0 : (nullable7.HasValue ? 1 : 0)) == 0) && nullable7.HasValue)
					{
						this.Stiftelse_Transfer.Visibility = Visibility.Collapsed;
						WinSkattMain.Instance.AnyForm.GetValuesFromForms((long)5);
						if (WinSkattMain.Instance.AnyForm.FormExist((long)920, (long)1))
						{
							CommonWinSkattFunctions.WinSkattFormWorksheet anyForm2 = WinSkattMain.Instance.AnyForm;
							long num4 = (long)920000026;
							bool? nullable8 = this.Stiftelse_Manuellt.IsChecked;
							anyForm2.SetField(num4, (nullable8.GetValueOrDefault() && nullable8.HasValue ? 1 : 0), 1);
						}
						this.Sum("SS", (long)2);
						break;
					}
				}
				if (radioButton.Name == this.Stiftelse_Manuellt.Name)
				{
					bool? nullable9 = radioButton.IsChecked;
					if (((nullable9.GetValueOrDefault() ? 0 : (nullable9.HasValue ? 1 : 0)) == 0) && nullable9.HasValue)
					{
						this.Stiftelse_Transfer.Visibility = Visibility.Visible;
						if (WinSkattMain.Instance.AnyForm.FormExist((long)920, (long)1))
						{
							CommonWinSkattFunctions.WinSkattFormWorksheet winSkattFormWorksheet2 = WinSkattMain.Instance.AnyForm;
							long num5 = (long)920000026;
							bool? nullable10 = this.Stiftelse_Manuellt.IsChecked;
							winSkattFormWorksheet2.SetField(num5, (nullable10.GetValueOrDefault() && nullable10.HasValue ? 1 : 0), 1);
						}
					}
				}
				break;

			case Skatteberakning.TypeOfBerakning.StiftelseNY:
				if (radioButton.Name == this.Stiftelse_AutoNY.Name)
				{
					bool? nullable11 = radioButton.IsChecked;
					if (((nullable11.GetValueOrDefault() ? 0 : (nullable11.HasValue ? 1 : 0)) == 0) && nullable11.HasValue)
					{
						this.Stiftelse_TransferNY.Visibility = Visibility.Collapsed;
						WinSkattMain.Instance.AnyForm.GetValuesFromForms((long)6);
						if (WinSkattMain.Instance.AnyForm.FormExist((long)925, (long)1))
						{
							CommonWinSkattFunctions.WinSkattFormWorksheet anyForm3 = WinSkattMain.Instance.AnyForm;
							long num6 = (long)925000026;
							bool? nullable12 = this.Stiftelse_ManuelltNY.IsChecked;
							anyForm3.SetField(num6, (nullable12.GetValueOrDefault() && nullable12.HasValue ? 1 : 0), 1);
						}
						this.Sum("SSNY", (long)2);
						break;
					}
				}
				if (radioButton.Name == this.Stiftelse_ManuelltNY.Name)
				{
					bool? nullable13 = radioButton.IsChecked;
					if (((nullable13.GetValueOrDefault() ? 0 : (nullable13.HasValue ? 1 : 0)) == 0) && nullable13.HasValue)
					{
						this.Stiftelse_TransferNY.Visibility = Visibility.Visible;
						if (WinSkattMain.Instance.AnyForm.FormExist((long)925, (long)1))
						{
							CommonWinSkattFunctions.WinSkattFormWorksheet winSkattFormWorksheet3 = WinSkattMain.Instance.AnyForm;
							long num7 = (long)925000026;
							bool? nullable14 = this.Stiftelse_ManuelltNY.IsChecked;
							winSkattFormWorksheet3.SetField(num7, (nullable14.GetValueOrDefault() && nullable14.HasValue ? 1 : 0), 1);
						}
					}
				}
				break;

			case Skatteberakning.TypeOfBerakning.Fysiker:
				if (radioButton.Name == this.Fysiker_Auto.Name)
				{
					bool? nullable15 = radioButton.IsChecked;
					if (((nullable15.GetValueOrDefault() ? 0 : (nullable15.HasValue ? 1 : 0)) == 0) && nullable15.HasValue)
					{
						this.Fysiker_Transfer.Visibility = Visibility.Collapsed;
						WinSkattMain.Instance.AnyForm.GetValuesFromForms((long)1);
						if (WinSkattMain.Instance.AnyForm.FormExist((long)900, (long)1))
						{
							CommonWinSkattFunctions.WinSkattFormWorksheet anyForm4 = WinSkattMain.Instance.AnyForm;
							long num8 = (long)900010111;
							bool? nullable16 = this.Fysiker_Manuellt.IsChecked;
							anyForm4.SetField(num8, (nullable16.GetValueOrDefault() && nullable16.HasValue ? 1 : 0), 1);
						}
						this.Sum("SB", (long)2);
						break;
					}
				}
				if (radioButton.Name == this.Fysiker_Manuellt.Name)
				{
					bool? nullable17 = radioButton.IsChecked;
					if (((nullable17.GetValueOrDefault() ? 0 : (nullable17.HasValue ? 1 : 0)) == 0) && nullable17.HasValue)
					{
						this.Fysiker_Transfer.Visibility = Visibility.Visible;
						if (WinSkattMain.Instance.AnyForm.FormExist((long)900, (long)1))
						{
							CommonWinSkattFunctions.WinSkattFormWorksheet winSkattFormWorksheet4 = WinSkattMain.Instance.AnyForm;
							long num9 = (long)900010111;
							bool? nullable18 = this.Fysiker_Manuellt.IsChecked;
							winSkattFormWorksheet4.SetField(num9, (nullable18.GetValueOrDefault() && nullable18.HasValue ? 1 : 0), 1);
						}
					}
				}
				break;

			case Skatteberakning.TypeOfBerakning.FysikerNY:
				if (radioButton.Name == this.FysikerNY_Auto.Name)
				{
					bool? nullable19 = radioButton.IsChecked;
					if (((nullable19.GetValueOrDefault() ? 0 : (nullable19.HasValue ? 1 : 0)) == 0) && nullable19.HasValue)
					{
						this.FysikerNY_Transfer.Visibility = Visibility.Collapsed;
						WinSkattMain.Instance.AnyForm.GetValuesFromForms((long)2);
						if (WinSkattMain.Instance.AnyForm.FormExist((long)910, (long)1))
						{
							CommonWinSkattFunctions.WinSkattFormWorksheet anyForm5 = WinSkattMain.Instance.AnyForm;
							long num10 = (long)910010111;
							bool? nullable20 = this.FysikerNY_Manuellt.IsChecked;
							anyForm5.SetField(num10, (nullable20.GetValueOrDefault() && nullable20.HasValue ? 1 : 0), 1);
						}
						this.Sum("SBNY", (long)2);
						break;
					}
				}
				if (radioButton.Name == this.FysikerNY_Manuellt.Name)
				{
					bool? nullable21 = radioButton.IsChecked;
					if (((nullable21.GetValueOrDefault() ? 0 : (nullable21.HasValue ? 1 : 0)) == 0) && nullable21.HasValue)
					{
						this.FysikerNY_Transfer.Visibility = Visibility.Visible;
						if (WinSkattMain.Instance.AnyForm.FormExist((long)910, (long)1))
						{
							CommonWinSkattFunctions.WinSkattFormWorksheet winSkattFormWorksheet5 = WinSkattMain.Instance.AnyForm;
							long num11 = (long)910010111;
							bool? nullable22 = this.FysikerNY_Manuellt.IsChecked;
							winSkattFormWorksheet5.SetField(num11, (nullable22.GetValueOrDefault() && nullable22.HasValue ? 1 : 0), 1);
						}
					}
				}
				break;

			case Skatteberakning.TypeOfBerakning.Handelsbolag:
				if (radioButton.Name == this.HB_Auto.Name)
				{
					bool? nullable23 = radioButton.IsChecked;
					// Handelsbolag switches to automatic without GetValuesFromForms, and it
					// recalculates with Sum mode 0 instead of 2, unlike the other types.
					if (((nullable23.GetValueOrDefault() ? 0 : (nullable23.HasValue ? 1 : 0)) == 0) && nullable23.HasValue)
					{
						this.HB_Transfer.Visibility = Visibility.Collapsed;
						if (WinSkattMain.Instance.AnyForm.FormExist((long)370, (long)1))
						{
							CommonWinSkattFunctions.WinSkattFormWorksheet anyForm6 = WinSkattMain.Instance.AnyForm;
							long num12 = (long)370000005;
							bool? nullable24 = this.HB_Manuellt.IsChecked;
							anyForm6.SetField(num12, (nullable24.GetValueOrDefault() && nullable24.HasValue ? 1 : 0), 1);
						}
						this.Sum("SH", (long)0);
						break;
					}
				}
				if (radioButton.Name == this.HB_Manuellt.Name)
				{
					bool? nullable25 = radioButton.IsChecked;
					if (((nullable25.GetValueOrDefault() ? 0 : (nullable25.HasValue ? 1 : 0)) == 0) && nullable25.HasValue)
					{
						this.HB_Transfer.Visibility = Visibility.Visible;
						if (WinSkattMain.Instance.AnyForm.FormExist((long)370, (long)1))
						{
							CommonWinSkattFunctions.WinSkattFormWorksheet winSkattFormWorksheet6 = WinSkattMain.Instance.AnyForm;
							long num13 = (long)370000005;
							bool? nullable26 = this.HB_Manuellt.IsChecked;
							winSkattFormWorksheet6.SetField(num13, (nullable26.GetValueOrDefault() && nullable26.HasValue ? 1 : 0), 1);
						}
					}
				}
				break;

			case Skatteberakning.TypeOfBerakning.HandelsbolagNY:
				if (radioButton.Name == this.HB_AutoNY.Name)
				{
					bool? nullable27 = radioButton.IsChecked;
					if (((nullable27.GetValueOrDefault() ? 0 : (nullable27.HasValue ? 1 : 0)) == 0) && nullable27.HasValue)
					{
						this.HB_TransferNY.Visibility = Visibility.Collapsed;
						if (WinSkattMain.Instance.AnyForm.FormExist((long)375, (long)1))
						{
							CommonWinSkattFunctions.WinSkattFormWorksheet anyForm7 = WinSkattMain.Instance.AnyForm;
							long num14 = (long)375000005;
							bool? nullable28 = this.HB_ManuelltNY.IsChecked;
							anyForm7.SetField(num14, (nullable28.GetValueOrDefault() && nullable28.HasValue ? 1 : 0), 1);
						}
						this.Sum("SHNY", (long)0);
						break;
					}
				}
				if (radioButton.Name == this.HB_ManuelltNY.Name)
				{
					bool? nullable29 = radioButton.IsChecked;
					if (((nullable29.GetValueOrDefault() ? 0 : (nullable29.HasValue ? 1 : 0)) == 0) && nullable29.HasValue)
					{
						this.HB_TransferNY.Visibility = Visibility.Visible;
						if (WinSkattMain.Instance.AnyForm.FormExist((long)375, (long)1))
						{
							CommonWinSkattFunctions.WinSkattFormWorksheet winSkattFormWorksheet7 = WinSkattMain.Instance.AnyForm;
							long num15 = (long)375000005;
							bool? nullable30 = this.HB_ManuelltNY.IsChecked;
							winSkattFormWorksheet7.SetField(num15, (nullable30.GetValueOrDefault() && nullable30.HasValue ? 1 : 0), 1);
						}
					}
				}
				break;
			}
			// e may be null when this handler is called directly from code rather than by a routed
			// event.
			if (e != null)
			{
				e.Handled = true;
			}
		}

		/// <summary>
		/// Each tax-item dialog follows the same pattern. It is initialised for the current
		/// calculation type, shown modally, and then applied and recalculated only when its static
		/// Cancel flag is false after ShowDialog returns.
		/// </summary>
		private void Avkastningsskatt_Click(object sender, RoutedEventArgs e)
		{
			SkatteberakningDialogs.Avkastningsskatt avkastningsskatt = new SkatteberakningDialogs.Avkastningsskatt(this);
			// GetIfEnableControls passes true only in manual mode, so the dialog can tell whether
			// its fields should be editable.
			avkastningsskatt.Initialize(this.GetIfEnableControls(), (int)this.typeOfBerakning);
			avkastningsskatt.ShowDialog();
			if (!SkatteberakningDialogs.Avkastningsskatt.Cancel)
			{
				avkastningsskatt.ProcessDialog((int)this.typeOfBerakning);
				// false makes SumCurrentBerakning take the Sum mode 0 path and skip the form
				// re-read.
				this.SumCurrentBerakning(false);
			}
			avkastningsskatt = null;
			e.Handled = true;
		}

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

		private void PreliminarSkatt_Click(object sender, RoutedEventArgs e)
		{
			SkatteberakningDialogs.PreliminarSkatt preliminarSkatt = new SkatteberakningDialogs.PreliminarSkatt(this);
			// PreliminarSkatt gets no enable flag, so it is initialised the same way in automatic
			// and manual mode.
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

		private void Utlandsk_skatt_Click(object sender, RoutedEventArgs e)
		{
			SkatteberakningDialogs.UtlandskSkatt utlandskSkatt = new SkatteberakningDialogs.UtlandskSkatt(this);
			// UtlandskSkatt also needs the static typeOfdebitering. The same value is passed again
			// to ProcessDialog, so it must not change while the dialog is open.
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
		/// Opens the billing statement. Companies, foundations and partnerships use form 846, and
		/// individuals use form 840.
		/// </summary>
		private void Debiteringsforteckning_Click(object sender, RoutedEventArgs e)
		{
			bool num;
			Button button = sender as Button;
			if (button == null)
			{
				return;
			}
			num = (this.typeOfBerakning == Skatteberakning.TypeOfBerakning.Aktiebolag || this.typeOfBerakning == Skatteberakning.TypeOfBerakning.AktiebolagNY || this.typeOfBerakning == Skatteberakning.TypeOfBerakning.Stiftelse || this.typeOfBerakning == Skatteberakning.TypeOfBerakning.StiftelseNY || this.typeOfBerakning == Skatteberakning.TypeOfBerakning.Handelsbolag ? true : this.typeOfBerakning == Skatteberakning.TypeOfBerakning.HandelsbolagNY);
			bool flag = num;
			if (flag)
			{
				// When form 846 is already the active form, it is preprocessed and its controls
				// refreshed in place instead of being shown again. This depends on the active form
				// being a CoreMainForm.FormControlEvent.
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
				// Any other calculation type opens no form.
				num = (this.typeOfBerakning == Skatteberakning.TypeOfBerakning.Fysiker ? true : this.typeOfBerakning == Skatteberakning.TypeOfBerakning.FysikerNY);
				bool flag1 = num;
				if (flag1)
				{
					WinSkattMain.Instance.ShowForm((long)840, (long)1);
				}
			}
		}

		/// <summary>
		/// skipDialogs true re-reads the form values and sums with mode 2, the same path as
		/// switching to automatic. false sums with mode 0. Handelsbolag and HandelsbolagNY always
		/// use mode 0 whatever skipDialogs is.
		/// </summary>
		public void SumCurrentBerakning(bool skipDialogs = false)
		{
			Skatteberakning.TypeOfBerakning type = this.typeOfBerakning;
			switch (type)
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

			case Skatteberakning.TypeOfBerakning.Handelsbolag:
				this.Sum("SH", (long)0);
				break;

			case Skatteberakning.TypeOfBerakning.HandelsbolagNY:
				this.Sum("SHNY", (long)0);
				break;
			}
		}

		/// <summary>
		/// Returns true only when the type's Auto button is explicitly unchecked (IsChecked ==
		/// false), that is, in manual mode. A null IsChecked or an unknown type gives false, which
		/// means controls disabled.
		/// </summary>
		public bool GetIfEnableControls()
		{
			bool flag;
			Skatteberakning.TypeOfBerakning type = this.typeOfBerakning;
			switch (type)
			{
			case Skatteberakning.TypeOfBerakning.Aktiebolag:
				bool? isChecked = this.Aktiebolag_Auto.IsChecked;
				flag = (isChecked.GetValueOrDefault() ? false : isChecked.HasValue);
				break;

			case Skatteberakning.TypeOfBerakning.AktiebolagNY:
				bool? nullable = this.Aktiebolag_AutoNY.IsChecked;
				flag = (nullable.GetValueOrDefault() ? false : nullable.HasValue);
				break;

			case Skatteberakning.TypeOfBerakning.Stiftelse:
				bool? isChecked1 = this.Stiftelse_Auto.IsChecked;
				flag = (isChecked1.GetValueOrDefault() ? false : isChecked1.HasValue);
				break;

			case Skatteberakning.TypeOfBerakning.StiftelseNY:
				bool? nullable1 = this.Stiftelse_AutoNY.IsChecked;
				flag = (nullable1.GetValueOrDefault() ? false : nullable1.HasValue);
				break;

			case Skatteberakning.TypeOfBerakning.Fysiker:
				bool? isChecked2 = this.Fysiker_Auto.IsChecked;
				flag = (isChecked2.GetValueOrDefault() ? false : isChecked2.HasValue);
				break;

			case Skatteberakning.TypeOfBerakning.FysikerNY:
				bool? nullable2 = this.FysikerNY_Auto.IsChecked;
				flag = (nullable2.GetValueOrDefault() ? false : nullable2.HasValue);
				break;

			case Skatteberakning.TypeOfBerakning.Handelsbolag:
				bool? isChecked3 = this.HB_Auto.IsChecked;
				flag = (isChecked3.GetValueOrDefault() ? false : isChecked3.HasValue);
				break;

			case Skatteberakning.TypeOfBerakning.HandelsbolagNY:
				bool? nullable3 = this.HB_AutoNY.IsChecked;
				flag = (nullable3.GetValueOrDefault() ? false : nullable3.HasValue);
				break;

			default:
				flag = false;
				break;
			}
			return flag;
		}

		private void Forhandsgranska_Click(object sender, RoutedEventArgs e)
		{
			// The preview setting is a single registry value shared by all calculation types,
			// stored as the string "1" or "0".
			ModifyRegistry registry = WinSkattMain.Instance.GetRegistry("Software\\BL\\BL Skatt\\BL Skatt tax 2013\\installningar");
			CheckBox checkBox = sender as CheckBox;
			if (checkBox.IsChecked.Value)
			{
				registry.Write("ForhandsgranskaUtskriftSB", "1");
			}
			else
			{
				registry.Write("ForhandsgranskaUtskriftSB", "0");
			}
			// The value is read back after writing and pushed to all eight preview checkboxes, so
			// every tab shows the same stored setting. Any value other than "0", including a
			// missing one, shows as checked.
			string str = registry.Read("ForhandsgranskaUtskriftSB");
			this.Fysiker_forhandsgranska.IsChecked = new bool?(str == "0" != true);
			this.FysikerNY_forhandsgranska.IsChecked = new bool?(str == "0" != true);
			this.AB_forhandsgranska.IsChecked = new bool?(str == "0" != true);
			this.AktiebolagNY_forhandsgranska.IsChecked = new bool?(str == "0" != true);
			this.HB_forhandsgranska.IsChecked = new bool?(str == "0" != true);
			this.HBNY_forhandsgranska.IsChecked = new bool?(str == "0" != true);
			this.Stiftelse_forhandsgranska.IsChecked = new bool?(str == "0" != true);
			this.StiftelseNY_forhandsgranska.IsChecked = new bool?(str == "0" != true);
		}

		/// <summary>
		/// Recalculates the type that matches the button name before the document is built, so the
		/// printout reflects current values. Kund and Komplett share one recalculation. Buttons
		/// with any other name print without recalculating.
		/// </summary>
		public void Print_Clicked(object sender, RoutedEventArgs e)
		{
			Button name = sender as Button;
			if (name == null)
			{
				return;
			}
			string str = name.Name;
			if (str != null)
			{
				switch (str)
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
			// A missing setting is stored as "0", so the first print goes straight to the printer
			// rather than to preview.
			if (registry.Read("ForhandsgranskaUtskriftSB") == null)
			{
				registry.Write("ForhandsgranskaUtskriftSB", "0");
			}
			string str1 = registry.Read("ForhandsgranskaUtskriftSB");
			List<FixedDocument> fixedDocuments = new List<FixedDocument>();
			FixedDocument uIElement = WinSkattDialogs.PreviewDialog.GetFixedDocument(name.Name);
			// If no document exists for this button name, the list stays empty and that empty list
			// is still passed to preview or print.
			if (uIElement != null)
			{
				fixedDocuments.Add(uIElement);
			}
			// Only the exact string "1" opens the preview. Every other value prints.
			if (str1 == "1")
			{
				WinSkattDialogs.PreviewDialog.Show(fixedDocuments);
			}
			else
			{
				// printChoice is set on the shared XpsPrintHelper immediately before Print, so it
				// must stay directly ahead of that call.
				XpsPrintHelper.printChoice = (int)CoreSharedConstants.Constants.PrintChoice.printerChoice;
				WinSkattMain.Instance.Print(fixedDocuments, true);
			}
		}
	}
}
