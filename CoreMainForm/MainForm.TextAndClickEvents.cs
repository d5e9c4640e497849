/*
 * Filters, reformats and validates input in the form's text boxes and routes clicks and focus
 * changes on its other controls. Each text box's Tag string picks its rules: numeric tags are
 * filtered while typing and reformatted when focus leaves, P and ORG/ORG2 fields get a hyphen
 * added as they are typed and are checked against their masks, and Z1/Z2 text goes through
 * FullyValidateAccounts. The Setup and Clear methods attach or detach these handlers, and each
 * Setup method removes a handler before adding it, so calling it again leaves one subscription per
 * handler. Most value changes follow one path: StoreCtrlData, then, when it returns true,
 * ProcessControl with the control's number and UpdateCtrls. The _copyPaste flag is read and then
 * reset by both text-changed handlers, while RichTextBox_ModifiedPaste and
 * RichTextBox_SetMaxLength_Event stop the paste and truncation code from re-entering itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using CoreCommonTypes;
using CoreMain;
using CoreSharedResources;
using CoreSharedResources.Dialogs;
using CoreInfo;
using CoreMainForm;
using RadioButton = System.Windows.Controls.RadioButton;
using TextBox = System.Windows.Controls.TextBox;

namespace CoreMainForm
{
	/// <summary>
	/// Managing of form
	/// </summary>
	public partial class MainForm : FormControlEvent
	{
		#region Setfocus For Accel Key Receive

		/// <summary>
		/// Climbs from Canvas through its TemplatedParent ContentControl, a parent Canvas, a
		/// Viewbox and a ScrollViewer, then focuses that ScrollViewer so the form gets keyboard
		/// input again. It stops early only when Canvas is null or the templated parent is not a
		/// ContentControl; past that point it expects exactly this tree shape.
		/// </summary>
		private void SetFocusOnScrollViewer()
		{
			if (Canvas != null)
			{
				var contentControl = Canvas.TemplatedParent as ContentControl;
				if (contentControl == null) return;
				var canvas = contentControl.Parent as Canvas;
				var viewbox = canvas.Parent as Viewbox;
				var scrollViewer = viewbox.Parent as ScrollViewer;
				scrollViewer.Focus();
			}
		}

		#endregion Setfocus For Accel Key Receive

		/// <summary>
		/// Runs when focus leaves a box and chooses its rules by Tag. It returns the same text box
		/// in every case, including a null Tag or an unknown tag, and it never reads the event
		/// args.
		/// </summary>
		public TextBox FormatTxtBoxContentWhenLostFocus(TextBox txtBox, KeyboardFocusChangedEventArgs e)
		{
			if (txtBox.Tag == null) return txtBox;

			var tag = txtBox.Tag.ToString();
			if (tag == "L" || tag == "LF" || tag == "LS" ||
				 tag == "D" || tag == "DS" || tag == "DD" || tag == "DDS" ||
				 tag == "F" || tag == "FD" || tag == "FS")
			{
				// Spaces and hyphens are stripped before parsing, so "" or a lone "-" gives 0. The
				// value is used only to drop the minus from a zero, e.g. "-0" becomes "0".
				double value = txtBox.Text.Replace("-", "") != "" ? double.Parse(txtBox.Text.Replace(" ", "").Replace("-", "")): 0;
				if (value == 0 && txtBox.Text.Contains("-"))
				{
					txtBox.Text = txtBox.Text.Replace("-", "");
				}
				txtBox.TextAlignment = TextAlignment.Right;
				txtBox.Text = txtBox.Text.Replace(" ", "");

					// The comma is the decimal separator, and whether the text contains one
					// chooses the branch, whatever the parsed value is.
					if (txtBox.Text.Contains(","))
					{
						// Only D, DS and F trim their decimals. DD, DDS, FD, FS and L-type text
						// that contains a comma goes to ThousandSeparator exactly as typed.
						if (tag == "D" || tag == "DS" || tag == "F")
						{
							double number = double.Parse(txtBox.Text);
							// Subtracting the truncated long leaves only the fraction: 12,50 gives
							// 0,5, while 12,00 gives 0, and then every decimal is dropped.
							number -= (long) number;

							if (number == 0)
							{
								// For example, "1234,00" is cut to "1234" before the thousand
								// separator is added.
								var without0S = txtBox.Text.Substring(0, txtBox.Text.IndexOf(','));
								txtBox.Text = FormatString.ThousandSeparator(without0S);
							}
							else
							{
								// NoOfDecimals is capped at 2 for D/DS and at 4 for F. A count of
								// 1 is raised to 2, so these fields never show exactly one
								// decimal.
								var decimalLength = FormatString.NoOfDecimals(tag == "D" || tag == "DS" ? 2 : 4,number);
								decimalLength = decimalLength == 1 ? 2 : decimalLength;
								// For a D field with fraction 0,5 the count becomes 2, then 2 - 2
								// = 0, and the text keeps its full length.
								// Only decimals typed beyond that count are cut, so a shorter
								// typed fraction keeps all its digits.
								int typedDecimals = txtBox.Text.Length - txtBox.Text.IndexOf(',') - 1;
								// Example: if NoOfDecimals gives 2 for an F field typed as 3,1200,
								// typedDecimals is 4, Min(4-2, 4-2) is 2, and two characters are
								// cut, leaving 3,12.
								decimalLength = Math.Max(0, Math.Min((tag == "D" || tag == "DS") ? 2 - decimalLength : 4 - decimalLength, typedDecimals - decimalLength));
								string withoutTrailing0S = txtBox.Text.Substring(0, txtBox.Text.Length - decimalLength);
								txtBox.Text = FormatString.ThousandSeparator(withoutTrailing0S);
							}
						}
						else
						{
							txtBox.Text = FormatString.ThousandSeparator(txtBox.Text);
						}
					}
					else
					{
						// Without a comma, both branches apply the same thousand separation, so
						// every numeric tag is handled alike.
						if (tag == "L" ||
							tag == "LF" ||
							tag == "LS")
						{
							txtBox.Text = FormatString.ThousandSeparator(txtBox.Text);
						}
						else
						{
							txtBox.Text = FormatString.ThousandSeparator(txtBox.Text);
						}
					}
			}
			else if (tag == "A")
			{
				ValidateDateTextBox(txtBox);
			}
			else if (tag == "P")
			{
				// Empty text and the mask text are left unchecked.
				if (txtBox.Text != "" && txtBox.Text != "ÅÅMM-ÅÅMM")
				{
					bool isValidPeriod = false;
					// A valid period is 9 characters with '-' at index 4 and two halves that parse
					// as long, e.g. 2401-2412. The month values themselves are not range-checked.
					if (txtBox.Text.Length == 9 && txtBox.Text[4] == '-')
					{
						var parts = txtBox.Text.Split('-');
						long dummy;
						if (long.TryParse(parts[0], out dummy) && long.TryParse(parts[1], out dummy))
						{
							isValidPeriod = true;
						}
					}

					// If the check fails, the error is shown, focus returns to the box, the text
					// is cleared and the method returns before anything else runs.
					if (!isValidPeriod)
					{
						QuickMessage.Show(string.Format("Felaktig inmatning(ÅÅMM-ÅÅMM)."), QuickMessage.Image.Error);
						txtBox.Focus();
						txtBox.Text = "";
						return txtBox;
					}
				}
			}
			else if (tag == "ORG" ||
						tag == "ORG2")
			{
				if (txtBox.Text != "" && txtBox.Text != "XXXXXX-XXXX")
				{
					bool isValidOrNr = false;
					// The number must be 11 characters with '-' or '+' at index 6 and two numeric
					// halves, e.g. 123456-7890. Only text that passes this shape check is handed
					// to ValidatePersonNumber, which makes the final decision.
					if (txtBox.Text.Length == 11)
					{
						if (txtBox.Text[6] == '-' || txtBox.Text[6] == '+')
						{
							char sep = txtBox.Text[6];
							var parts = txtBox.Text.Split(sep);
						
							long dummy;
							if (long.TryParse(parts[0], out dummy) && long.TryParse(parts[1], out dummy))
							{
								isValidOrNr = true;
							}
						}
					}

					if (isValidOrNr)
					{
						isValidOrNr = ValidatePersonNumber(txtBox.Text);
					}

					if (!isValidOrNr)
					{
						QuickMessage.Show("Felaktigt person/organisationsnummer.\nAnge med formen XXXXXX-XXXX", QuickMessage.Image.Error);
						// The result is kept in ApplicationRoot.BasInfo.IsOrgNoValid. Empty or
						// mask text also sets it to false.
						ApplicationRoot.BasInfo.IsOrgNoValid = false;
					}
					else
					{
						ApplicationRoot.BasInfo.IsOrgNoValid = true;
					}
				}
				else
				{
					ApplicationRoot.BasInfo.IsOrgNoValid = false; //No org.no.
				}
			}
			else if (tag == "Z1")
			{
				if (txtBox.Text != "")
				{
					// Se manual för hur denna berängning ska ske
					txtBox.Text = FullyValidateAccounts(txtBox.Text);
				}
			}
			else if (tag == "Z1_S1")
			{
				if (txtBox.Text != "")
				{
					if (!AccountExists(txtBox.Text))
					{
					}
				}
			}
			else if (tag == "Z2")
			{
				if (txtBox.Text != "")
				{
					// Se manual för hur denna berängning ska ske
					txtBox.Text = FullyValidateAccounts(txtBox.Text);
				}
			}
			return txtBox;
		}

		/// <summary>
		/// When the box holds text, any selection is collapsed to the start. A
		/// NullReferenceException from Select marks the event as handled instead of passing it on.
		/// </summary>
		public void LostFocus(object sender, RoutedEventArgs e)
		{
			var control = sender as TextBox;

			if (control.Text != "")
			{
				try
				{
					control.Select(0,0);
				}
				catch (NullReferenceException)
				{
					e.Handled = true;
				}
			}
		}

		/// <summary>
		/// Only the first entry in e.Changes is examined. The hyphen is added only when one
		/// character typed at offset 3 makes the text 4 long, so typing 2401 gives "2401-". Setting
		/// Text raises this handler again, but at length 5 it does nothing.
		/// </summary>
		public void Period_TextChanged(object sender, TextChangedEventArgs e)
		{
			var control = sender as TextBox;
			if (control.Text.Length == 4)
			{
				IEnumerator<TextChange> enumerator = e.Changes.GetEnumerator();
				enumerator.MoveNext();

				if (enumerator.Current.AddedLength == 1 &&
					 enumerator.Current.Offset == 3)
				{
					//Auto insert "-" after 3rd character.
					control.Text += "-";
					control.CaretIndex = control.Text.Length;
				}
			}
		}

		/// <summary>
		/// The hyphen is added only when the sixth character has just been typed and the text has
		/// neither '-' nor '+' yet, so 123456 becomes "123456-".
		/// </summary>
		public void OrgNr_TextChanged(object sender, TextChangedEventArgs e)
		{
			var control = sender as TextBox;

			if (control.Text.Length == 0) return;

			if (control.Text.Length == 6)
			{
				IEnumerator<TextChange> enumerator = e.Changes.GetEnumerator();
				enumerator.MoveNext();

				if (enumerator.Current.AddedLength == 1 &&
					 enumerator.Current.Offset == 5)
				{
					//Auto insert "-" after 6th character.
					if (!control.Text.Contains("-") && !control.Text.Contains("+"))
					{
						control.Text += "-";
						control.CaretIndex = control.Text.Length;
					}
				}
			}
			// Any length other than 11 clears IsOrgNoValid, so the flag can stay true only for
			// full-length text that passed the check when focus left.
			if (control.Text.Length != 11)
			{
				ApplicationRoot.BasInfo.IsOrgNoValid = false;
			}
		}

		/// <summary>
		/// Keeps a cross box at either "" or "X". The text is uppercased, and text longer than one
		/// character keeps only its second character, so typing after an existing X leaves just the
		/// new character: "Xa" becomes "A" and is then cleared, while "Xx" stays "X". Each
		/// assignment to Text raises this handler again, and the nested call already sees the
		/// reduced text.
		/// </summary>
		private void CX_TextChanged(object sender, TextChangedEventArgs e)
		{
			var control = sender as TextBox;
			if (control == null) return;
			control.Text = control.Text.ToUpper();
			if (control.Text.Length > 1)
			{
				control.Text = control.Text[1].ToString();
			}
			if (control.Text.Length == 1)
			{
				if (control.Text[0].ToString() != "X")
				{
					control.Text = "";
				}
			}
			control.CaretIndex = control.Text.Length;

			// When StoreCtrlData reports true, the control's number from its name is processed,
			// the controls are refreshed and the document is marked dirty.
			if (StoreCtrlData(control))
			{
				ProcessControl(GetControlNo(control.Name));
				UpdateCtrls();
				MainCore.IsDirty = true;
			}
		}

		/// <summary>
		/// A double-click switches between "" and "X". Any other text is left as it is.
		/// </summary>
		private void CX_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			var control = sender as TextBox;
			if (control == null) return;
			if (control.Text == "")
			{
				control.Text = "X";
				return;
			}
			if (control.Text == "X")
			{	
				control.Text = "";
			}
		}
		/// <summary>
		/// Text containing "=" in a control that BerakningshjalpObject.IsValidForBerakningshjalp
		/// accepts returns here, so it skips the numeric filter below.
		/// </summary>
		public void TextChanged(object sender, TextChangedEventArgs e)
		{
			var control = sender as TextBox;

			if (MainCore.BerakningshjalpObject.IsValidForBerakningshjalp(control) && control.Text.Contains("="))
				return;

			if (control.Tag == null)
				return;

			var controlType = control.Tag.ToString();
			var newValue = control.Text;
			double result = 0;

			// Endast siffror
			if (controlType == "L" ||
				 controlType == "LF" ||
				 controlType == "LS" ||
				 controlType == "D" ||
				 controlType == "DD" ||
				 controlType == "DS" ||
				 controlType == "DDS" ||
				 controlType == "F" ||
				 controlType == "FD" ||
				 controlType == "FS")
			{
				// "" and a lone "-" are let through so a negative number can be started. Any other
				// text that double.TryParse rejects under the current culture clears the box.
				if (newValue != "" && newValue != "-")
				{
					if (double.TryParse(newValue, out result) == false)
					{
						control.Text = "";
					}
				}
			}

			// After a paste, L-type values lose their decimals, e.g. "1 234,56" becomes "1234".
			// All three paste blocks test newValue, which was captured before this handler made
			// any changes.
			if (_copyPaste && newValue != "")
			{
				if (controlType == "L" ||
					 controlType == "LF" ||
					 controlType == "LS")
				{
					try
					{
						string val = control.Text.Replace(" ", "");
						double val2 = double.Parse(val);

						if (val.Contains(","))
						{
							int index = val.IndexOf(',');
							val = val.Remove(index);
							control.Text = val;
							control.CaretIndex = control.Text.Length;
						}
					}
					catch
					{
						control.Text = "";
					}
				}
			}
			if (_copyPaste && newValue != "")
			{
				if (controlType == "D" ||
					 controlType == "DD" ||
					 controlType == "DS" ||
					 controlType == "DDS")
				{
					try
					{
						string val = control.Text.Replace(" ", "");
						double val2 = double.Parse(val);
						// D-type values are rewritten with exactly two decimals in the current
						// culture, e.g. 12,5 becomes 12,50 where the comma is the separator.
						control.Text = string.Format("{0:0.00}", val2);
						control.CaretIndex = control.Text.Length;
					}
					catch
					{
						control.Text = "";
					}
				}
			}

			if (_copyPaste && newValue != "")
			{
				if (controlType == "F" ||
					 controlType == "FD" ||
					 controlType == "FS")
				{
					try
					{
						string val = control.Text.Replace(" ", "");
						double val2 = double.Parse(val);
						control.Text = string.Format("{0:0.0000}", val2);
						control.CaretIndex = control.Text.Length;
					}
					catch
					{
						control.Text = "";
					}
				}
			}
			// The flag is reset here so later keystrokes skip the paste reformatting.
			_copyPaste = false;
		}

		/// <summary>
		/// Nothing is filtered while MainCore.showDebugInfo is set. Tab and Return always pass
		/// through. Other keys go to CheckInput, and to CheckIfDecimal only if CheckInput did not
		/// handle them; if either returns true, the key is suppressed.
		/// </summary>
		public void KeyButtonDown_DataGrid(object sender, KeyEventArgs e)
		{
			if (MainCore.showDebugInfo) return;

			var inputHandled = false;
			var decimalHandled = false;
			var control = sender as TextBox;

			switch (e.Key)
			{
				case Key.Tab:
				case Key.Return:
					break;

				default:
					inputHandled = CheckInput(control,e);
					if (!inputHandled)
					{
						decimalHandled = CheckIfDecimal(control, e);
					}
					break;
			}
			if(inputHandled || decimalHandled)
				e.Handled = true;
		}

		/// <summary>
		/// Works like TextChanged, with these differences: there is no BerakningshjalpObject check,
		/// DataGrid_OnlyNumbers is treated like L, ORG fields get a hyphen, and every change sets
		/// IsDirty. Tag must not be null, and the setup methods attach this handler only when it is
		/// set.
		/// </summary>
		public void TextChanged_DataGrid(object sender, TextChangedEventArgs e)
		{
			var control = sender as TextBox;
			var controlType = control.Tag.ToString();
			var text = control.Text;
			double result = 0;

			// Endast siffror
			if (controlType == "L" ||
				 controlType == "LF" ||
				 controlType == "LS" ||
				 controlType == "D" ||
				 controlType == "DD" ||
				 controlType == "DS" ||
				 controlType == "DDS" ||
				 controlType == "F" ||
				 controlType == "FD" ||
				 controlType == "FS" ||
				 controlType == "DataGrid_OnlyNumbers")
			{
				if (text != "" && text != "-")
				{
					if (double.TryParse(text, out result) == false)
					{
						control.Text = "";
					}
				}
			}

			if (_copyPaste && text != "")
			{
				if (controlType == "L" ||
					 controlType == "LF" ||
					 controlType == "LS")
				{
					try
					{
						string val = control.Text.Replace(" ", "");
						double val2 = double.Parse(val);

						if (val.Contains(","))
						{
							int index = val.IndexOf(',');
							val = val.Remove(index);
							control.Text = val;
							control.CaretIndex = control.Text.Length;
						}
					}
					catch
					{
						control.Text = "";
					}
				}
			}
			if (_copyPaste && text != "")
			{
				if (controlType == "D" ||
					 controlType == "DD" ||
					 controlType == "DS" ||
					 controlType == "DDS")
				{
					try
					{
						string val = control.Text.Replace(" ", "");
						double val2 = double.Parse(val);
						control.Text = string.Format("{0:0.00}", val2);
						control.CaretIndex = control.Text.Length;
					}
					catch
					{
						control.Text = "";
					}
				}
			}

			if (_copyPaste && text != "")
			{
				if (controlType == "F" ||
					 controlType == "FD" ||
					 controlType == "FS")
				{
					try
					{
						string val = control.Text.Replace(" ", "");
						double val2 = double.Parse(val);
						control.Text = string.Format("{0:0.0000}", val2);
						control.CaretIndex = control.Text.Length;
					}
					catch
					{
						control.Text = "";
					}
				}
			}

			if (_copyPaste && text != "")
			{
				if (controlType == "DataGrid_OnlyNumbers")
				{
					try
					{
						string val = control.Text.Replace(" ", "");
						double val2 = double.Parse(val);

						if (val.Contains(","))
						{
							int index = val.IndexOf(',');
							val = val.Remove(index);
							control.Text = val;
							control.CaretIndex = control.Text.Length;
						}
					}
					catch
					{
						control.Text = "";
					}
				}
			}

			if (controlType == "ORG" ||
				 controlType == "ORG2")
			{
				// Formatera personnummer
				try
				{
					// Seven characters with no hyphen get one inserted at index 6, so "1234567"
					// becomes "123456-7". Clearing the text and then appending it leaves the caret
					// at the end.
					if (control.Text.Length == 7 && !control.Text.Contains("-"))
					{
						string val = control.Text.Insert(6, "-");
						control.Text = "";
						control.AppendText(val);
					}
				}
				catch
				{
					control.Text = "";
				}
			}
			_copyPaste = false;
			MainCore.IsDirty = true;
		}
		/// <summary>
		/// Each handler is removed before it is added, so repeated setup never stacks duplicates.
		/// Only tagged boxes get the key filter and TextChanged_DataGrid.
		/// </summary>
		public void SetupDialogTextboxEvents(TextBox textBox)
		{
			textBox.GotKeyboardFocus -= GotKeyboardFocus_NoStoreCtrlData;
			textBox.LostKeyboardFocus -= LostKeyboardFocus_NoStoreCtrlData;
			textBox.MouseEnter -= MouseEnter_NoStoreCtrlData;
			textBox.MouseLeave -= MouseLeave_NoStoreCtrlData;
			textBox.MouseMove -= MouseMove_NoStoreCtrlData;
			textBox.LostFocus -= LostFocus_NoStoreCtrlData;
			textBox.TextChanged -= TextChanged_NoStoreCtrlData;

			textBox.GotKeyboardFocus += GotKeyboardFocus_NoStoreCtrlData;
			textBox.LostKeyboardFocus += LostKeyboardFocus_NoStoreCtrlData;
			textBox.MouseEnter += MouseEnter_NoStoreCtrlData;
			textBox.MouseLeave += MouseLeave_NoStoreCtrlData;
			textBox.MouseMove += MouseMove_NoStoreCtrlData;
			textBox.LostFocus += LostFocus_NoStoreCtrlData;
			textBox.TextChanged += TextChanged_NoStoreCtrlData;

			if (textBox.Tag != null && textBox.Tag.ToString() != "" )
			{
				textBox.KeyDown -= KeyButtonDown_DataGrid;
				textBox.PreviewKeyDown -= PreviewKeyDown;
				textBox.TextChanged -= TextChanged_DataGrid;

				textBox.KeyDown += KeyButtonDown_DataGrid;
				textBox.PreviewKeyDown += PreviewKeyDown;
				textBox.TextChanged += TextChanged_DataGrid;
			}
		}

		public void ClearDialogTextboxEvents(TextBox textBox)
		{
			textBox.GotKeyboardFocus -= GotKeyboardFocus_NoStoreCtrlData;
			textBox.LostKeyboardFocus -= LostKeyboardFocus_NoStoreCtrlData;
			textBox.MouseEnter -= MouseEnter_NoStoreCtrlData;
			textBox.MouseLeave -= MouseLeave_NoStoreCtrlData;
			textBox.MouseMove -= MouseMove_NoStoreCtrlData;
			textBox.LostFocus -= LostFocus_NoStoreCtrlData;

			if (textBox.Tag != null && textBox.Tag.ToString() != "" )
			{
				textBox.KeyDown -= KeyButtonDown_DataGrid;
				textBox.PreviewKeyDown -= PreviewKeyDown;
				textBox.TextChanged -= TextChanged_DataGrid;
			}
		}

		/// <summary>
		/// The handler is removed before it is added so there is only ever one paste handler.
		/// </summary>
		public void SetupDialogRichTextBoxEvents(System.Windows.Controls.RichTextBox richTextBox)
		{
			DataObject.RemovePastingHandler(richTextBox, RichTextBox_OnPaste);
			DataObject.AddPastingHandler(richTextBox, RichTextBox_OnPaste);
		}

		public void ClearDialogRichTextBoxEvents(System.Windows.Controls.RichTextBox richTextBox)
		{
			DataObject.RemovePastingHandler(richTextBox, RichTextBox_OnPaste);
		}

		/// <summary>
		/// Pastes that contain no text are cancelled. On the first pass the flag is set, CRLF is
		/// turned into LF, the original paste is cancelled, the cleaned text is put on the
		/// clipboard and Paste is run again. That second paste comes back into this handler with
		/// the flag set, so it is let through and the flag is cleared. A box tagged MaxLength is
		/// then cut to 252 characters.
		/// </summary>
		public void RichTextBox_OnPaste(object sender, System.Windows.DataObjectPastingEventArgs e)
		{
			var control = sender as System.Windows.Controls.RichTextBox;
			var dataObject = e.SourceDataObject;
			bool isPlainText = dataObject.GetDataPresent(System.Windows.DataFormats.Text, true);

			if (!isPlainText)
			{
				e.CancelCommand();
				return;
			}
			if (!RichTextBox_ModifiedPaste)
			{
				RichTextBox_ModifiedPaste = true;
				var text = e.DataObject.GetData(typeof (string)) as string;
				text = text.Replace("\r\n", "\n");

				e.CancelCommand();
				System.Windows.Clipboard.SetData(DataFormats.Text, text); //Need it for the paste to work.
				ApplicationCommands.Paste.Execute(text, control);
				
				if (control.Tag != null && control.Tag.ToString() == "MaxLength")
					RichTextBox_SetMaxLength(sender, null, 252);
			}
			else
			{
				RichTextBox_ModifiedPaste = false;
			}
		}

		/// <summary>
		/// A maxLength of 0, which is the default, turns this off. Text at or over the limit is cut
		/// to its first maxLength characters and the caret moves to the end. The static flag makes
		/// any call that arrives while SetRichTextBoxText is running return at once.
		/// </summary>
		public static void RichTextBox_SetMaxLength(object sender, KeyEventArgs e, int maxLength = 0)
		{
			if (RichTextBox_SetMaxLength_Event || maxLength == 0)
				return;

			var control = sender as System.Windows.Controls.RichTextBox;
			var text = MainCore.GetRichTextBoxText(control);

			if (text.Length >= maxLength)
			{
				RichTextBox_SetMaxLength_Event = true;
				MainCore.SetRichTextBoxText(control, text.Substring(0, maxLength));
				RichTextBox_SetMaxLength_Event = false;

				control.CaretPosition = control.Document.ContentEnd;
			}
		}

		/// <summary>
		/// Also applies the default data-grid style. Numeric tags have drag-and-drop turned off.
		/// ORG/ORG2 boxes get OrgNr_TextChanged instead of TextChanged_DataGrid, so they do not go
		/// through the numeric filtering in that handler.
		/// </summary>
		public void SetupDataGridTextboxEvents(TextBox textBox)
		{
			textBox.GotKeyboardFocus -= GotKeyboardFocus_NoStoreCtrlData;
			textBox.LostKeyboardFocus -= LostKeyboardFocus_NoStoreCtrlData;
			textBox.MouseEnter -= MouseEnter_NoStoreCtrlData;
			textBox.MouseLeave -= MouseLeave_NoStoreCtrlData;
			textBox.MouseMove -= MouseMove_NoStoreCtrlData;
			textBox.LostFocus -= LostFocus_NoStoreCtrlData;

			textBox.GotKeyboardFocus += GotKeyboardFocus_NoStoreCtrlData;
			textBox.LostKeyboardFocus += LostKeyboardFocus_NoStoreCtrlData;
			textBox.MouseEnter += MouseEnter_NoStoreCtrlData;
			textBox.MouseLeave += MouseLeave_NoStoreCtrlData;
			textBox.MouseMove += MouseMove_NoStoreCtrlData;
			textBox.LostFocus += LostFocus_NoStoreCtrlData;

			textBox.Style = MainCore.GetDefaultDataGridTextBoxStyle();

			if (textBox.Tag != null && textBox.Tag.ToString() != "")
			{
				string controlType = textBox.Tag != null ? textBox.Tag.ToString() : "";

				if (controlType == "L" ||
					 controlType == "LF" ||
					 controlType == "LS" ||
					 controlType == "D" ||
					 controlType == "DD" ||
					 controlType == "DS" ||
					 controlType == "DDS" ||
					 controlType == "F" ||
					 controlType == "FD" ||
					 controlType == "FS")
				{
					textBox.AllowDrop = false;
				}

				textBox.KeyDown -= KeyButtonDown_DataGrid;
				textBox.PreviewKeyDown -= PreviewKeyDown;
				textBox.TextChanged -= TextChanged_DataGrid;
				textBox.TextChanged -= OrgNr_TextChanged;

				textBox.KeyDown += KeyButtonDown_DataGrid;
				textBox.PreviewKeyDown += PreviewKeyDown;

				if (textBox.Tag.ToString() == "ORG" ||
						 textBox.Tag.ToString() == "ORG2")
				{
					textBox.TextChanged += OrgNr_TextChanged;
				}
				else
				{
					textBox.TextChanged += TextChanged_DataGrid;
				}
			}
		}

		public void ClearDataGridTextboxEvents(TextBox textBox)
		{
			textBox.GotKeyboardFocus -= GotKeyboardFocus_NoStoreCtrlData;
			textBox.LostKeyboardFocus -= LostKeyboardFocus_NoStoreCtrlData;
			textBox.MouseEnter -= MouseEnter_NoStoreCtrlData;
			textBox.MouseLeave -= MouseLeave_NoStoreCtrlData;
			textBox.MouseMove -= MouseMove_NoStoreCtrlData;
			textBox.LostFocus -= LostFocus_NoStoreCtrlData;

			if (textBox.Tag != null && textBox.Tag.ToString() != "" )
			{
				textBox.KeyDown -= KeyButtonDown_DataGrid;
				textBox.PreviewKeyDown -= PreviewKeyDown;
				textBox.TextChanged -= TextChanged_DataGrid;
				textBox.TextChanged -= OrgNr_TextChanged;
			}
		}
		/// <summary>
		/// Sets the highlight border unless the new focus is null or a ContextMenu.
		/// </summary>
		private void RichTextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			var control = sender as System.Windows.Controls.RichTextBox;

			if (((e.NewFocus == null) || ((e.NewFocus != null) && e.NewFocus.GetType() == typeof(System.Windows.Controls.ContextMenu)))) return;

			control.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 250, 198, 28));
		}

		/// <summary>
		/// If focus moves to a ribbon application button, a popup button or a ribbon Button tagged
		/// RF, focus goes back to the scroll viewer. Named controls are then stored and processed,
		/// and the document is marked dirty.
		/// </summary>
		private void RichTextBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			var control = sender as System.Windows.Controls.RichTextBox;

			if ((e.NewFocus == null) || ((e.NewFocus != null) && (e.NewFocus.GetType() == typeof(System.Windows.Controls.ContextMenu)))) return;

			if (e.NewFocus.GetType() == typeof(ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ApplicationButton) ||
				 e.NewFocus.GetType() == typeof(ActiproSoftware.Windows.Controls.Ribbon.Controls.PopupButton))
			{
				SetFocusOnScrollViewer();
			}
			else if (e.NewFocus.GetType() == typeof(ActiproSoftware.Windows.Controls.Ribbon.Controls.Button))
			{
				var button = (ActiproSoftware.Windows.Controls.Ribbon.Controls.Button) e.NewFocus;
				if (button.Tag != null && button.Tag.ToString() == "RF")
				{
					SetFocusOnScrollViewer();
				}
			}

			if (control.Name != "" && StoreCtrlData(control))
			{
				ProcessControl(GetControlNo(control.Name));
				UpdateCtrls();
				MainCore.IsDirty = true;
			}
		}

		/// <summary>
		/// Controls with an empty Name are not stored. Unlike the check box and radio button
		/// handlers, this one does not set IsDirty.
		/// </summary>
		public void ComboBox_LostKeyboardFocus(object sender, RoutedEventArgs e)
		{
			var control = sender as System.Windows.Controls.ComboBox;

			if (control.SelectedItem != null && ((ComboBoxItem)control.SelectedItem).Content.ToString() == control.Text)
			{
				ComboBoxItem c = (ComboBoxItem)control.SelectedItem;
				control.Text = c.Content.ToString();
			}

			if (control.Name != "" && StoreCtrlData(control))
			{
				ProcessControl(GetControlNo(control.Name));
				UpdateCtrls();
			}
		}

		/// <summary>
		/// Copies the selected item's content into Text. SelectedItem has to be a ComboBoxItem for
		/// the cast to work.
		/// </summary>
		public void ComboBox_ChangedItem(object sender, RoutedEventArgs e)
		{
			var control = sender as System.Windows.Controls.ComboBox;
			if (control.SelectedItem != null)
			{
				ComboBoxItem c = (ComboBoxItem)control.SelectedItem;
				control.Text = c.Content.ToString();
			}
		}

		/// <summary>
		/// Check boxes and radio buttons mark the document dirty after processing, but expanders do
		/// not. All three set e.Handled even when nothing was stored.
		/// </summary>
		public void CheckBoxClicked(object sender, RoutedEventArgs e)
		{
			System.Windows.Controls.CheckBox control = sender as System.Windows.Controls.CheckBox;
			if (StoreCtrlData(control))
			{
				ProcessControl(GetControlNo(control.Name));
				UpdateCtrls();
				MainCore.IsDirty = true;
			}
			e.Handled = true;
		}

		public void RadioButtonClicked(object sender, RoutedEventArgs e)
		{
			RadioButton control = sender as RadioButton;
			if (StoreCtrlData(control))
			{
				ProcessControl(GetControlNo(control.Name));
				UpdateCtrls();
				MainCore.IsDirty = true;
			}
			e.Handled = true;
		}

		public void ExpanderClicked(object sender, RoutedEventArgs e)
		{
			Expander control = sender as Expander;
			if (StoreCtrlData(control))
			{
				ProcessControl(GetControlNo(control.Name));
				UpdateCtrls();
			}
			e.Handled = true;
		}

		/// <summary>
		/// The button name is split on '_' and the parts are passed to GetControlNo, whose result
		/// goes to ProcessButtonClicked.
		/// </summary>
		public void ButtonClicked(object sender, RoutedEventArgs e)
		{
			e.Handled = true;

			System.Windows.Controls.Button button = (System.Windows.Controls.Button) sender;
			var buttonNumberParts = button.Name.ToString().Split('_');

			ProcessButtonClicked(GetControlNo(buttonNumberParts));
		}

		/// <summary>
		/// The control number comes from the name of the hyperlink's parent TextBlock, and the
		/// click goes to ProcessLeftButtonClicked.
		/// </summary>
		public void HyperlinkClicked(object sender, RoutedEventArgs e)
		{
			e.Handled = true;
			var hyperlink = sender as Hyperlink;
			var textBlock = hyperlink.Parent as TextBlock;
			var textBlockNumberParts = textBlock.Name.ToString().Split('_');
			ProcessLeftButtonClicked(GetControlNo(textBlockNumberParts));
		}
	}
}
