/*
 * Copies the shared Berakningshjalp dialog into this worksheet's fields during PreProcessForm.
 * Heading, sum and notes are always copied, the formula only when RadioButton_Formelfalt is
 * checked, and the table rows only when RadioButton_Summeringstabell is checked.
 */
using System;
using System.Data;
using WinSkattDialogs;
using CommonWinSkattFunctions;
using CoreMain;
using CoreSharedResources.Dialogs;

namespace Forms
{
	public class P_BERAKNINGSHJALP_1 : WinSkattFormWorksheet
	{
		public P_BERAKNINGSHJALP_1(long pageNo, long multNo) : base(pageNo, multNo)
		{
		}

		public override int PreProcessForm()
		{
			base.PreProcessForm();

			Berakningshjalp dialog = Berakningshjalp.instance;

			SetField(193000010, dialog.TextBox_Rubrik.Text);

			if (dialog.RadioButton_Formelfalt.IsChecked == true)
				SetField(193000280, dialog.TextBox_Formel.Text);

			SetField(193000281, dialog.TextBox_Summa.Text);
			SetField(193000300, MainCore.GetRichTextBoxText(dialog.RichTextBox_Anteckningar));

			int rowCount = dialog.dataGrid.Items.Count;
			// Table rows go to fields in steps of 10 from 193000020, text at rowControlNo and amount at
			// rowControlNo + 1; rows with neither text nor amount use no slot.
			long rowControlNo = 193000020;

			if (dialog.RadioButton_Summeringstabell.IsChecked == true)
			{
				for (int i = 0; i < rowCount; i++)
				{
					DataRowView rowView = dialog.dataGrid.Items[i] as DataRowView;
					// Items that aren't DataRowView are skipped, such as the grid's new-row
					// placeholder.
					if (rowView == null)
						continue;
					string text = rowView.Row[0].ToString().Trim();
					string amount = rowView.Row[1].ToString().Trim();

					if (text.Length != 0 || amount.Length != 0)
					{
						SetField(rowControlNo, text);

						if (amount.Length != 0)
							SetField(rowControlNo + 1, amount);

						rowControlNo += 10;

						// Row n leaves rowControlNo at 193000020 + 10n, so slots run from
						// 193000020 to 193000210, which is 20 rows. The 20th stored row takes it
						// to 193000220, and if the grid holds any later item, even an empty one,
						// the warning shows and the rest are dropped.
						if (rowControlNo > 193000210 && i < rowCount - 1)
						{
							QuickMessage.Show("Alla rader får inte plats på utskriften", QuickMessage.Image.Warning);
							break;
						}
					}
				}
			}

			return 0;
		}

		public override int PostProcessForm()
		{
			base.PostProcessForm();
			return 0;
		}

		public override int ProcessControl(long controlNo)
		{
			base.ProcessControl(controlNo);
			return 0;
		}

		public override int ProcessRightMouseButtonDown(long controlNo, long choice)
		{
			base.ProcessButtonClicked(controlNo);
			return 0;
		}
	}
}
