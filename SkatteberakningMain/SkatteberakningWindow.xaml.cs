/*
 * Copies values between numbered fields of the forms held by WinSkattMain.Instance.AnyForm, and
 * stores print-checkbox states in them. GetValuesFromHB picks target form 370 for Handelsbolag and
 * form 375 otherwise. It creates that form on first use, seeding a flag field and the text chosen
 * in a combo box, then reads the text back to decide which source form (140, 412, 409 or 413) to
 * copy from. CheckBox_Click turns each print checkbox into a 0/1 field, written only when its form
 * already exists. Every call addresses instance 1L, and each field id begins with the digits of
 * the form whose FormExist check guards it.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using cc = CoreCommonTypes;

using CommonWinSkattFunctions;
using WinSkattMainClass;

namespace SkatteberakningMain
{
    /// <summary>
    /// Interaction logic for Skatteberakning.xaml
    /// </summary>
    public partial class Skatteberakning : System.Windows.Window
    {
        /// <summary>
        /// Both branches follow the same steps and differ only in the target form, the combo box
        /// and the flag written on creation. Any mapping change must be made in both branches to
        /// keep forms 370 and 375 in step.
        /// </summary>
        private void GetValuesFromHB(TypeOfBerakning type)
        {
			if (type == TypeOfBerakning.Handelsbolag)
            {
				// Creation and seeding happen only once. Later calls keep the stored field
				// 370000003 and never read HBChooseBilaga again, so changing the combo box
				// afterwards does not change which source is copied.
				if(!WinSkattMain.Instance.AnyForm.FormExist(370L, 1L))
				{
					WinSkattMain.Instance.CreateForm(370L, 1L);
					// The flag is written as 0 here. Every copy block below requires field
					// 370000005 to read 1, so copying depends on that field being set to 1
					// elsewhere.
					WinSkattMain.Instance.AnyForm.SetField(370000005L, 0, 1L);
					// With no selection, field 370000003 is not written. When there is a
					// selection, the cast requires the item to be a ComboBoxItem; otherwise it
					// throws InvalidCastException.
					if (HBChooseBilaga.SelectedItem != null) {
						WinSkattMain.Instance.AnyForm.SetField (370000003L, ((ComboBoxItem)HBChooseBilaga.SelectedItem).Content.ToString (), 1L);
					}
				}
				// This stored text, not the combo box, selects the source form for the checks
				// below.
				string holdning = WinSkattMain.Instance.AnyForm.GetXField (370000003L, 1L, null);

				// The checks short-circuit left to right. Contains is an ordinal, case-sensitive
				// substring test, so text such as "XINK4" also matches while "ink4" does not.
				if ( WinSkattMain.Instance.AnyForm.GetField( 370000005L, 1L, null ) == 1 && WinSkattMain.Instance.AnyForm.FormExist(140L, 1L) && holdning.Contains("INK4"))
				{
					// Each SetField copies one numeric field from form 140 into the matching field
					// of form 370. Every target field here is written once, apart from 370000015.
					WinSkattMain.Instance.AnyForm.SetField( 370000010L, WinSkattMain.Instance.AnyForm.GetField(140000112L, 1L, null), 1L);
					WinSkattMain.Instance.AnyForm.SetField( 370000011L, WinSkattMain.Instance.AnyForm.GetField(140000111L, 1L, null), 1L);
					WinSkattMain.Instance.AnyForm.SetField( 370000015L, 0, 1L );
					// The difference is passed through PosValue before it is stored. For example,
					// with 140000110 = 500 and 140000113 = 200, the value given to PosValue is
					// 300.
					WinSkattMain.Instance.AnyForm.SetField( 370000015L, cc.CTMath.PosValue( WinSkattMain.Instance.AnyForm.GetField(140000110L, 1L, null) - WinSkattMain.Instance.AnyForm.GetField(140000113L, 1L, null)), 1L);
					WinSkattMain.Instance.AnyForm.SetField( 370000170L, WinSkattMain.Instance.AnyForm.GetField(140000076L, 1L, null), 1L);
					WinSkattMain.Instance.AnyForm.SetField( 370000060L, WinSkattMain.Instance.AnyForm.GetField(140000130L, 1L, null), 1L);
					WinSkattMain.Instance.AnyForm.SetField( 370000061L, WinSkattMain.Instance.AnyForm.GetField(140000132L, 1L, null), 1L);
					WinSkattMain.Instance.AnyForm.SetField( 370000062L, WinSkattMain.Instance.AnyForm.GetField(140000075L, 1L, null), 1L);
					WinSkattMain.Instance.AnyForm.SetField( 370000063L, WinSkattMain.Instance.AnyForm.GetField(140000073L, 1L, null), 1L);
					WinSkattMain.Instance.AnyForm.SetField( 370000064L, WinSkattMain.Instance.AnyForm.GetField(140000074L, 1L, null), 1L);
					WinSkattMain.Instance.AnyForm.SetField( 370000065L, WinSkattMain.Instance.AnyForm.GetField(140000081L, 1L, null), 1L);
					WinSkattMain.Instance.AnyForm.SetField( 370000066L, WinSkattMain.Instance.AnyForm.GetField(140000086L, 1L, null), 1L);
					WinSkattMain.Instance.AnyForm.SetField( 370000067L, WinSkattMain.Instance.AnyForm.GetField(140000090L, 1L, null), 1L);
					WinSkattMain.Instance.AnyForm.SetField( 370000068L, WinSkattMain.Instance.AnyForm.GetField(140000134L, 1L, null), 1L);
					// The return does not change the result. The next block requires holdning not
					// to contain "INK4", so it could not run after this one anyway.
					return;
				}

				// If the flag is not 1, nothing is copied and the method ends after this block.
				if (WinSkattMain.Instance.AnyForm.GetField( 370000005L, 1L, null) == 1 && !holdning.Contains("INK4"))
				{
					// These three tests compare the whole string for equality. Because holdning
					// can equal only one of "4620", "4313" and "4313NY", at most one of the three
					// blocks runs. If the chosen source form does not exist, nothing is copied.
					if (WinSkattMain.Instance.AnyForm.FormExist(412L, 1L) && holdning == "4620")
					{
						// Only one field is taken from form 412. The other fields of form 370 keep
						// whatever values they already had.
						WinSkattMain.Instance.AnyForm.SetField( 370000015L, WinSkattMain.Instance.AnyForm.GetField(412005039L, 1L, null), 1L);
					}
					// This block and the 413 block below use the same source field numbers in
					// forms 409 and 413. A new mapping added to one should normally be added to
					// the other.
					if (WinSkattMain.Instance.AnyForm.FormExist(409L, 1L) && holdning == "4313")
					{
						WinSkattMain.Instance.AnyForm.SetField( 370000170L, WinSkattMain.Instance.AnyForm.GetField(409000052L, 1L, null), 1L);
						WinSkattMain.Instance.AnyForm.SetField( 370000060L, WinSkattMain.Instance.AnyForm.GetField(409000057L, 1L, null), 1L);
						WinSkattMain.Instance.AnyForm.SetField( 370000061L, WinSkattMain.Instance.AnyForm.GetField(409000058L, 1L, null), 1L);
						WinSkattMain.Instance.AnyForm.SetField( 370000062L, WinSkattMain.Instance.AnyForm.GetField(409000059L, 1L, null), 1L);
						WinSkattMain.Instance.AnyForm.SetField( 370000063L, WinSkattMain.Instance.AnyForm.GetField(409000050L, 1L, null), 1L);
						WinSkattMain.Instance.AnyForm.SetField( 370000064L, WinSkattMain.Instance.AnyForm.GetField(409000051L, 1L, null), 1L);
						WinSkattMain.Instance.AnyForm.SetField( 370000067L, WinSkattMain.Instance.AnyForm.GetField(409000055L, 1L, null), 1L);
						WinSkattMain.Instance.AnyForm.SetField( 370000065L, WinSkattMain.Instance.AnyForm.GetField(409000053L, 1L, null), 1L);
						WinSkattMain.Instance.AnyForm.SetField( 370000066L, WinSkattMain.Instance.AnyForm.GetField(409000054L, 1L, null), 1L);
						WinSkattMain.Instance.AnyForm.SetField( 370000068L, WinSkattMain.Instance.AnyForm.GetField(409000056L, 1L, null), 1L);
						// Fields 370000010, 370000011 and 370000015 are also filled by the INK4
						// block, but field 370000032 is written only from forms 409 and 413.
						WinSkattMain.Instance.AnyForm.SetField( 370000010L, WinSkattMain.Instance.AnyForm.GetField(409000034L, 1L, null), 1L);
						WinSkattMain.Instance.AnyForm.SetField( 370000011L, WinSkattMain.Instance.AnyForm.GetField(409000033L, 1L, null), 1L);
						WinSkattMain.Instance.AnyForm.SetField( 370000015L, WinSkattMain.Instance.AnyForm.GetField(409000032L, 1L, null), 1L);
						WinSkattMain.Instance.AnyForm.SetField( 370000032L, WinSkattMain.Instance.AnyForm.GetField(409000035L, 1L, null), 1L);
					}
					// This is the same mapping as the 409 block, read from form 413, when the
					// stored text is exactly "4313NY".
					if (WinSkattMain.Instance.AnyForm.FormExist(413L, 1L) && holdning == "4313NY")
					{
						WinSkattMain.Instance.AnyForm.SetField( 370000170L, WinSkattMain.Instance.AnyForm.GetField(413000052L, 1L, null), 1L);
						WinSkattMain.Instance.AnyForm.SetField( 370000060L, WinSkattMain.Instance.AnyForm.GetField(413000057L, 1L, null), 1L);
						WinSkattMain.Instance.AnyForm.SetField( 370000061L, WinSkattMain.Instance.AnyForm.GetField(413000058L, 1L, null), 1L);
						WinSkattMain.Instance.AnyForm.SetField( 370000062L, WinSkattMain.Instance.AnyForm.GetField(413000059L, 1L, null), 1L);
						WinSkattMain.Instance.AnyForm.SetField( 370000063L, WinSkattMain.Instance.AnyForm.GetField(413000050L, 1L, null), 1L);
						WinSkattMain.Instance.AnyForm.SetField( 370000064L, WinSkattMain.Instance.AnyForm.GetField(413000051L, 1L, null), 1L);
						WinSkattMain.Instance.AnyForm.SetField( 370000067L, WinSkattMain.Instance.AnyForm.GetField(413000055L, 1L, null), 1L);
						WinSkattMain.Instance.AnyForm.SetField( 370000065L, WinSkattMain.Instance.AnyForm.GetField(413000053L, 1L, null), 1L);
						WinSkattMain.Instance.AnyForm.SetField( 370000066L, WinSkattMain.Instance.AnyForm.GetField(413000054L, 1L, null), 1L);
						WinSkattMain.Instance.AnyForm.SetField( 370000068L, WinSkattMain.Instance.AnyForm.GetField(413000056L, 1L, null), 1L);
						WinSkattMain.Instance.AnyForm.SetField( 370000010L, WinSkattMain.Instance.AnyForm.GetField(413000034L, 1L, null), 1L);
						WinSkattMain.Instance.AnyForm.SetField( 370000011L, WinSkattMain.Instance.AnyForm.GetField(413000033L, 1L, null), 1L);
						WinSkattMain.Instance.AnyForm.SetField( 370000015L, WinSkattMain.Instance.AnyForm.GetField(413000032L, 1L, null), 1L);
						WinSkattMain.Instance.AnyForm.SetField( 370000032L, WinSkattMain.Instance.AnyForm.GetField(413000035L, 1L, null), 1L);
						// Nothing follows this block in the method, so the return ends it just as
						// falling through would.
						return;
					}
				}
			}else
            {
				// This branch handles every TypeOfBerakning value other than Handelsbolag, writing
				// to form 375.
				if(!WinSkattMain.Instance.AnyForm.FormExist(375L, 1L))
				{
					WinSkattMain.Instance.CreateForm(375L, 1L);
					// Unlike the 370 branch, the flag is written as 1. A newly created form 375
					// therefore meets the flag condition of the copy blocks during this same call.
					WinSkattMain.Instance.AnyForm.SetField(375000005L, 1, 1L);
					if (HBNYChooseBilaga.SelectedItem != null) {
						WinSkattMain.Instance.AnyForm.SetField (375000003L, ((ComboBoxItem)HBNYChooseBilaga.SelectedItem).Content.ToString (), 1L);
					}
				}
				// As in the other branch, the selection is read back from the stored form field,
				// so a form 375 that already exists keeps its first selection.
				string holdning = WinSkattMain.Instance.AnyForm.GetXField (375000003L, 1L, null);
				// This follows the same INK4 mapping from form 140 as the Handelsbolag branch,
				// with the target ids moved to form 375.
				if ( WinSkattMain.Instance.AnyForm.GetField( 375000005L, 1L, null) == 1 && WinSkattMain.Instance.AnyForm.FormExist(140L, 1L) && holdning.Contains("INK4"))
				{
					WinSkattMain.Instance.AnyForm.SetField( 375000010L, WinSkattMain.Instance.AnyForm.GetField(140000112L, 1L, null), 1L);
					WinSkattMain.Instance.AnyForm.SetField( 375000011L, WinSkattMain.Instance.AnyForm.GetField(140000111L, 1L, null), 1L);
					WinSkattMain.Instance.AnyForm.SetField( 375000015L, 0, 1L );
					// Field 375000015 gets the same PosValue result as in the 370 branch,
					// calculated from the difference between fields 140000110 and 140000113.
					WinSkattMain.Instance.AnyForm.SetField( 375000015L, cc.CTMath.PosValue( WinSkattMain.Instance.AnyForm.GetField(140000110L, 1L, null) - WinSkattMain.Instance.AnyForm.GetField(140000113L, 1L, null)), 1L);
					WinSkattMain.Instance.AnyForm.SetField( 375000170L, WinSkattMain.Instance.AnyForm.GetField(140000076L, 1L, null), 1L);
					WinSkattMain.Instance.AnyForm.SetField( 375000060L, WinSkattMain.Instance.AnyForm.GetField(140000130L, 1L, null), 1L);
					WinSkattMain.Instance.AnyForm.SetField( 375000061L, WinSkattMain.Instance.AnyForm.GetField(140000132L, 1L, null), 1L);
					WinSkattMain.Instance.AnyForm.SetField( 375000062L, WinSkattMain.Instance.AnyForm.GetField(140000075L, 1L, null), 1L);
					WinSkattMain.Instance.AnyForm.SetField( 375000063L, WinSkattMain.Instance.AnyForm.GetField(140000073L, 1L, null), 1L);
					WinSkattMain.Instance.AnyForm.SetField( 375000064L, WinSkattMain.Instance.AnyForm.GetField(140000074L, 1L, null), 1L);
					WinSkattMain.Instance.AnyForm.SetField( 375000065L, WinSkattMain.Instance.AnyForm.GetField(140000081L, 1L, null), 1L);
					WinSkattMain.Instance.AnyForm.SetField( 375000066L, WinSkattMain.Instance.AnyForm.GetField(140000086L, 1L, null), 1L);
					WinSkattMain.Instance.AnyForm.SetField( 375000067L, WinSkattMain.Instance.AnyForm.GetField(140000090L, 1L, null), 1L);
					WinSkattMain.Instance.AnyForm.SetField( 375000068L, WinSkattMain.Instance.AnyForm.GetField(140000134L, 1L, null), 1L);
					return;
				}

				// If the flag does not read 1, or the text contains "INK4", nothing further is
				// copied.
				if (WinSkattMain.Instance.AnyForm.GetField( 375000005L, 1L, null) == 1 && !holdning.Contains("INK4"))
				{
					// This branch also tests for exactly "4620", "4313" or "4313NY", so at most
					// one of the following blocks runs.
					if (WinSkattMain.Instance.AnyForm.FormExist(412L, 1L) && holdning == "4620")
					{
						WinSkattMain.Instance.AnyForm.SetField( 375000015L, WinSkattMain.Instance.AnyForm.GetField(412005039L, 1L, null), 1L);
					}
					// This has the same field mapping as the 409 block in the Handelsbolag branch,
					// targeting form 375.
					if (WinSkattMain.Instance.AnyForm.FormExist(409L, 1L) && holdning == "4313")
					{
						WinSkattMain.Instance.AnyForm.SetField( 375000170L, WinSkattMain.Instance.AnyForm.GetField(409000052L, 1L, null), 1L);
						WinSkattMain.Instance.AnyForm.SetField( 375000060L, WinSkattMain.Instance.AnyForm.GetField(409000057L, 1L, null), 1L);
						WinSkattMain.Instance.AnyForm.SetField( 375000061L, WinSkattMain.Instance.AnyForm.GetField(409000058L, 1L, null), 1L);
						WinSkattMain.Instance.AnyForm.SetField( 375000062L, WinSkattMain.Instance.AnyForm.GetField(409000059L, 1L, null), 1L);
						WinSkattMain.Instance.AnyForm.SetField( 375000063L, WinSkattMain.Instance.AnyForm.GetField(409000050L, 1L, null), 1L);
						WinSkattMain.Instance.AnyForm.SetField( 375000064L, WinSkattMain.Instance.AnyForm.GetField(409000051L, 1L, null), 1L);
						WinSkattMain.Instance.AnyForm.SetField( 375000067L, WinSkattMain.Instance.AnyForm.GetField(409000055L, 1L, null), 1L);
						WinSkattMain.Instance.AnyForm.SetField( 375000065L, WinSkattMain.Instance.AnyForm.GetField(409000053L, 1L, null), 1L);
						WinSkattMain.Instance.AnyForm.SetField( 375000066L, WinSkattMain.Instance.AnyForm.GetField(409000054L, 1L, null), 1L);
						WinSkattMain.Instance.AnyForm.SetField( 375000068L, WinSkattMain.Instance.AnyForm.GetField(409000056L, 1L, null), 1L);
						WinSkattMain.Instance.AnyForm.SetField( 375000010L, WinSkattMain.Instance.AnyForm.GetField(409000034L, 1L, null), 1L);
						WinSkattMain.Instance.AnyForm.SetField( 375000011L, WinSkattMain.Instance.AnyForm.GetField(409000033L, 1L, null), 1L);
						WinSkattMain.Instance.AnyForm.SetField( 375000015L, WinSkattMain.Instance.AnyForm.GetField(409000032L, 1L, null), 1L);
						WinSkattMain.Instance.AnyForm.SetField( 375000032L, WinSkattMain.Instance.AnyForm.GetField(409000035L, 1L, null), 1L);
					}
					// This block has no return, but it is the last statement reached, so the
					// method ends here either way.
					if (WinSkattMain.Instance.AnyForm.FormExist(413L, 1L) && holdning == "4313NY")
					{
						WinSkattMain.Instance.AnyForm.SetField( 375000170L, WinSkattMain.Instance.AnyForm.GetField(413000052L, 1L, null), 1L);
						WinSkattMain.Instance.AnyForm.SetField( 375000060L, WinSkattMain.Instance.AnyForm.GetField(413000057L, 1L, null), 1L);
						WinSkattMain.Instance.AnyForm.SetField( 375000061L, WinSkattMain.Instance.AnyForm.GetField(413000058L, 1L, null), 1L);
						WinSkattMain.Instance.AnyForm.SetField( 375000062L, WinSkattMain.Instance.AnyForm.GetField(413000059L, 1L, null), 1L);
						WinSkattMain.Instance.AnyForm.SetField( 375000063L, WinSkattMain.Instance.AnyForm.GetField(413000050L, 1L, null), 1L);
						WinSkattMain.Instance.AnyForm.SetField( 375000064L, WinSkattMain.Instance.AnyForm.GetField(413000051L, 1L, null), 1L);
						WinSkattMain.Instance.AnyForm.SetField( 375000067L, WinSkattMain.Instance.AnyForm.GetField(413000055L, 1L, null), 1L);
						WinSkattMain.Instance.AnyForm.SetField( 375000065L, WinSkattMain.Instance.AnyForm.GetField(413000053L, 1L, null), 1L);
						WinSkattMain.Instance.AnyForm.SetField( 375000066L, WinSkattMain.Instance.AnyForm.GetField(413000054L, 1L, null), 1L);
						WinSkattMain.Instance.AnyForm.SetField( 375000068L, WinSkattMain.Instance.AnyForm.GetField(413000056L, 1L, null), 1L);
						WinSkattMain.Instance.AnyForm.SetField( 375000010L, WinSkattMain.Instance.AnyForm.GetField(413000034L, 1L, null), 1L);
						WinSkattMain.Instance.AnyForm.SetField( 375000011L, WinSkattMain.Instance.AnyForm.GetField(413000033L, 1L, null), 1L);
						WinSkattMain.Instance.AnyForm.SetField( 375000015L, WinSkattMain.Instance.AnyForm.GetField(413000032L, 1L, null), 1L);
						WinSkattMain.Instance.AnyForm.SetField( 375000032L, WinSkattMain.Instance.AnyForm.GetField(413000035L, 1L, null), 1L);
					}
				}
			}
		}
		/// <summary>
		/// One handler serves all eight print checkboxes. It chooses its action by the control's
		/// Name, so each case label must match a control name exactly, and a click from any other
		/// name is ignored.
		/// </summary>
		private void CheckBox_Click(object sender, RoutedEventArgs e)
		{
			CheckBox checkbox = sender as CheckBox;

			// The `as` cast yields null for a sender that is not a CheckBox, and such events are
			// ignored.
			if (checkbox == null)
			{
				return;
			}
			// Each case reads the named field of this window rather than the sender, although both
			// refer to the same control when the Name matches.
			switch (checkbox.Name)
			{
				case "Fysiker_Visa_pa_utskrift":

					if (WinSkattMain.Instance.AnyForm.FormExist(900L, 1L))
					{
						// IsChecked is a nullable bool, so both unchecked and indeterminate (null)
						// store 0. If form 900 does not exist, the click is not stored anywhere.
						WinSkattMain.Instance.AnyForm.SetField ( 900005139L, ( this.Fysiker_Visa_pa_utskrift.IsChecked == true ) ? 1 : 0, 1L );
					}

					break;

				case "FysikerNY_Visa_pa_utskrift":

					if (WinSkattMain.Instance.AnyForm.FormExist(910L, 1L))
					{
						WinSkattMain.Instance.AnyForm.SetField ( 910005139L, ( this.FysikerNY_Visa_pa_utskrift.IsChecked == true ) ? 1 : 0, 1L );
					}

					break;

				case "Aktiebolag_Visa_pa_utskrift":

					if (WinSkattMain.Instance.AnyForm.FormExist(905L, 1L))
					{
						WinSkattMain.Instance.AnyForm.SetField ( 905005139L, ( this.Aktiebolag_Visa_pa_utskrift.IsChecked == true ) ? 1 : 0, 1L );
					}

					break;

				case "AktiebolagNY_Visa_pa_utskrift":

					if (WinSkattMain.Instance.AnyForm.FormExist(915L, 1L))
					{
						WinSkattMain.Instance.AnyForm.SetField ( 915005139L, ( this.AktiebolagNY_Visa_pa_utskrift.IsChecked == true ) ? 1 : 0, 1L );
					}

					break;
				case "Stiftelse_Visa_pa_utskrift":

					if (WinSkattMain.Instance.AnyForm.FormExist(920L, 1L))
					{
						WinSkattMain.Instance.AnyForm.SetField ( 920005139L, ( this.Stiftelse_Visa_pa_utskrift.IsChecked == true ) ? 1 : 0, 1L );
					}

					break;

				case "StiftelseNY_Visa_pa_utskrift":

					if (WinSkattMain.Instance.AnyForm.FormExist(925L, 1L))
					{
						WinSkattMain.Instance.AnyForm.SetField ( 925005139L, ( this.StiftelseNY_Visa_pa_utskrift.IsChecked == true ) ? 1 : 0, 1L );
					}

					break;

				// The HB checkboxes write field 000051 of forms 370 and 375, while the forms in
				// the 900 range use field 005139.
				case "HB_Visa_pa_utskrift":

					if (WinSkattMain.Instance.AnyForm.FormExist(370L, 1L))
					{
						WinSkattMain.Instance.AnyForm.SetField ( 370000051L, ( this.HB_Visa_pa_utskrift.IsChecked == true ) ? 1 : 0, 1L );
					}
					break;

				// This case name puts NY at the end, unlike the other NY checkbox names, and it
				// must match the control name exactly.
				case "HB_Visa_pa_utskriftNY":

					if (WinSkattMain.Instance.AnyForm.FormExist(375L, 1L))
					{
						WinSkattMain.Instance.AnyForm.SetField ( 375000051L, ( this.HB_Visa_pa_utskriftNY.IsChecked == true ) ? 1 : 0, 1L );
					}
					break;
				}
		}
	}
}
