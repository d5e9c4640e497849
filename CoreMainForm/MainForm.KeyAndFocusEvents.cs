/*
 * Filters and rewrites keystrokes in text boxes according to each box's Tag string, and handles
 * their focus and mouse events. PreviewKeyDown blocks a key by marking it handled, or edits Text
 * and CaretIndex itself so the L, D and F types keep their sign, comma and fixed decimal count.
 * KeyButtonDown handles Tab and Return and whatever CheckInput or CheckIfDecimal accept. A box
 * whose text holds "=" is in calculation mode: both key handlers step aside for most keys, and
 * LostKeyboardFocus evaluates and saves the formula. TabPressed passes a Tab from KeyButtonDown to
 * GotKeyboardFocus, and _shouldSelect links the three mouse handlers. LostKeyboardFocus formats
 * the text and, when StoreCtrlData accepts it, reprocesses the control and marks the data dirty.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CoreMainForm
{
    public partial class MainForm : FormControlEvent
    {
        #region Things that needs to be moved out in case one doesn't use WPF FormControl_Event_<List> -  PreviewKeyDown

        /// <summary>
        /// Runs three filters in turn: calculation mode, then a per-Tag allow list, then the edits
        /// for sign, comma, Backspace, Delete and digits on the L, D and F types. The first two
        /// filters set Handled without returning, so a key they block still reaches the later
        /// branches; most edits of Text return at once. The sender must be a TextBox, because the
        /// cast result is used without a null check.
        /// </summary>
        public void PreviewKeyDown(object sender, KeyEventArgs e)
        {
            TextBox txtBox = sender as TextBox;
            // A box without a Tag has no field type, so no key rule applies to it.
            if (txtBox.Tag == null)
                return;
            // Kept only for the decimal-count tests in Backspace and Delete; every other branch
            // calls Tag.ToString() again.
            string tag = txtBox.Tag.ToString();

            //If Berakningshjalp is available
            if (CoreMain.MainCore.BerakningshjalpObject.IsValidForBerakningshjalp(txtBox))
            {

                //Om användaren anger "=" som första tecken ska alla knappanslag tolkas som siffror (tangentbordets 0-9 samt numpad 0-9)
                bool ShowBerakningshjalp = e.Key == Key.D0 && ((Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift)));
                // Shift+0 opens calculation mode. In a box without "=", e.g. "123", the text
                // becomes "=" with the caret after it and the key is swallowed. A box that already
                // holds "=" only swallows the key, so no second character is typed.
                if (ShowBerakningshjalp)
                {
                    if (txtBox.Text.Contains("="))
                        e.Handled = true;
                    else
                    {
                        txtBox.Text = "=";
                        txtBox.CaretIndex = 1;
                        e.Handled = true;
                        return;
                    }
                }


                // In calculation mode Return, Tab and BackTab go on to the rules below. Any other
                // key that Calculation accepts returns here and skips every Tag rule; a rejected
                // key is marked handled but still passes through those rules.
                if (txtBox.Text.Contains("="))
                {
                    if (!(e.Key == Key.Return || e.Key == Key.Return || e.Key == Key.Tab || e.Key == Key.OemBackTab))
                    {
                        if (CoreMain.MainCore.Calculation.IsKeyValidForCalculation(e.Key))
                        {
                            return;
                        }
                        else
                        {
                            e.Handled = true;
                        }
                    }
                }
            }

            // Control code flagga
            if (txtBox.Tag.ToString() == "A")
            {
                // Type "A" blocks every key except digits, numpad digits, the minus keys, the D
                // key, editing and arrow keys, Tab, Shift and Return.
                if (((int)e.Key < (int)Key.D0 || (int)e.Key > (int)Key.D9)
                    && ((int)e.Key < (int)Key.NumPad0 || (int)e.Key > (int)Key.NumPad9)
                    && e.Key != Key.Subtract && e.Key != Key.OemMinus
                    && e.Key != Key.D
                    && e.Key != Key.Back && e.Key != Key.Delete && e.Key != Key.Left && e.Key != Key.Right
                    && e.Key != Key.Tab && e.Key != Key.LeftShift && e.Key != Key.RightShift && e.Key != Key.Return && e.Key != Key.Return)
                {

                    e.Handled = true;
                }
            }

            else if (txtBox.Tag.ToString() == "P")
            {
                // Type "P" blocks keys outside its allowed set. Within that set, only top-row
                // digits and the minus keys count against a limit of 9 characters, e.g. at
                // "123456789" a top-row 5 is blocked.
                if (((int)e.Key >= (int)Key.D0 && (int)e.Key <= (int)Key.D9)
                    || ((int)e.Key >= (int)Key.NumPad0 && (int)e.Key <= (int)Key.NumPad9)
                    || e.Key == Key.Subtract || e.Key == Key.OemMinus
                    || e.Key == Key.Back
                    || e.Key == Key.Delete
                    || e.Key == Key.Left
                    || e.Key == Key.Right
                    || e.Key == Key.Tab
                    || e.Key == Key.LeftShift
                    || e.Key == Key.RightShift
                    || e.Key == Key.Return
                    || e.Key == Key.Return)
                {
                    if ((((int)e.Key >= (int)Key.D0 && (int)e.Key <= (int)Key.D9)
                        || e.Key == Key.Subtract || e.Key == Key.OemMinus) && txtBox.Text.Length == 9)
                    {
                        e.Handled = true;
                    }
                }
                else
                {
                    e.Handled = true;
                }
            }


            else if (txtBox.Tag.ToString() == "ORG" || txtBox.Tag.ToString() == "ORG2")
            {
                // Types "ORG" and "ORG2" also allow the plus keys. With nothing selected, a
                // top-row digit is blocked at 11 characters, and a sign key is blocked once the
                // text holds "+" or "-" or is 11 long, so "5566778899" takes exactly one sign. A
                // selection lifts both limits.
                if (((int)e.Key >= (int)Key.D0 && (int)e.Key <= (int)Key.D9)
                    || ((int)e.Key >= (int)Key.NumPad0 && (int)e.Key <= (int)Key.NumPad9)
                    || e.Key == Key.Subtract || e.Key == Key.OemMinus || e.Key == Key.OemPlus || e.Key == Key.Add
                    || e.Key == Key.Back
                    || e.Key == Key.Delete
                    || e.Key == Key.Left
                    || e.Key == Key.Right
                    || e.Key == Key.Tab
                    || e.Key == Key.LeftShift
                    || e.Key == Key.RightShift
                    || e.Key == Key.Return
                    || e.Key == Key.Return)
                {
                    if ((int)e.Key >= (int)Key.D0 && (int)e.Key <= (int)Key.D9)
                    {
                        if (txtBox.SelectedText == "" && txtBox.Text.Length == 11)
                        {
                            e.Handled = true;
                        }
                    }
                    else if ((e.Key == Key.Subtract || e.Key == Key.OemMinus || e.Key == Key.OemPlus || e.Key == Key.Add) && (txtBox.SelectedText == ""))
                    {
                        if (txtBox.Text.Contains("+") || txtBox.Text.Contains("-"))
                        {
                            e.Handled = true;
                        }
                        else if (txtBox.Text.Length == 11)
                        {
                            e.Handled = true;
                        }
                    }
                }
                else
                {
                    e.Handled = true;
                }
            }

            else if (txtBox.Tag.ToString() == "CX" || txtBox.Tag.ToString() == "CXS" || txtBox.Tag.ToString() == "CXN" || txtBox.Tag.ToString() == "CXF")
            {
                // Space toggles the text between "X" and empty and is swallowed; this branch
                // filters no other key.
                if (e.Key == Key.Space)
                {
                    if (txtBox.Text == "X")
                        txtBox.Text = "";
                    else
                        txtBox.Text = "X";

                    e.Handled = true;
                }

            }

            else if (txtBox.Tag.ToString() == "Z1" || txtBox.Tag.ToString() == "Z1_S1")
            {
                // Types "Z1" and "Z1_S1" accept only digits, editing and arrow keys, Home, End,
                // Tab, Shift and Return.
                if (((int)e.Key < (int)Key.D0 || (int)e.Key > (int)Key.D9)
                    && ((int)e.Key < (int)Key.NumPad0 || (int)e.Key > (int)Key.NumPad9)
                    && e.Key != Key.Back && e.Key != Key.Delete && e.Key != Key.Left && e.Key != Key.Right && e.Key != Key.End && e.Key != Key.Home
                    && e.Key != Key.Tab
                    && e.Key != Key.LeftShift
                    && e.Key != Key.RightShift && e.Key != Key.Return && e.Key != Key.Return)
                {
                    e.Handled = true;
                }
            }
            else if (txtBox.Tag.ToString() == "Z2")
            {
                if ((((int)e.Key < (int)Key.D0 || (int)e.Key > (int)Key.D9)
                    && ((int)e.Key < (int)Key.NumPad0 || (int)e.Key > (int)Key.NumPad9) || Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                    && e.Key != Key.OemComma && e.Key != Key.Decimal
                    && e.Key != Key.Subtract && e.Key != Key.OemMinus
                    && e.Key != Key.Back && e.Key != Key.Delete
                    && e.Key != Key.Space
                    && e.Key != Key.Left && e.Key != Key.Right && e.Key != Key.End && e.Key != Key.Home
                    && e.Key != Key.Tab
                    && e.Key != Key.LeftShift
                    && e.Key != Key.RightShift && e.Key != Key.Return && e.Key != Key.Return && e.Key != Key.U && e.Key != Key.I && e.Key != Key.B &&
                        !(e.Key == Key.D8 && Keyboard.IsKeyDown(Key.LeftShift)) &&
                        !(Keyboard.IsKeyDown(Key.RightShift)) &&
                        !(e.Key == Key.D9 && Keyboard.IsKeyDown(Key.LeftShift)) &&
                        !(Keyboard.IsKeyDown(Key.RightShift)))
                {
                    e.Handled = true;
                }
            }

            // Normal beteendekod för förvalsprogrammets datagrids
            if (txtBox.Tag.ToString() == "DataGrid_OnlyNumbers")
            {
                // This is a separate if, not part of the chain above. "DataGrid_OnlyNumbers" boxes
                // accept the same digit-only set as "Z1", minus Home and End.
                if (((int)e.Key < (int)Key.D0 || (int)e.Key > (int)Key.D9)
                        && ((int)e.Key < (int)Key.NumPad0 || (int)e.Key > (int)Key.NumPad9)
                        && e.Key != Key.Back && e.Key != Key.Delete && e.Key != Key.Left && e.Key != Key.Right
                    && e.Key != Key.Tab
                    && e.Key != Key.LeftShift
                    && e.Key != Key.RightShift && e.Key != Key.Return && e.Key != Key.Return)
                {
                    e.Handled = true;
                }
            }

            //Allow only Numbers(0-9)
            if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
            {
                // Shift plus a top-row digit ends the method here for every box. The L, D and F
                // types and "DataGrid_OnlyNumbers" swallow it, so shifted symbols never enter
                // those fields. Other types return and leave the key to the box's default
                // handling.
                if ((int)e.Key >= (int)Key.D0 && (int)e.Key <= (int)Key.D9)
                {
                    if (!(txtBox.Tag.ToString() == "L" || txtBox.Tag.ToString() == "LF" || txtBox.Tag.ToString() == "LS" || txtBox.Tag.ToString() == "D" || txtBox.Tag.ToString() == "DS" ||
                        txtBox.Tag.ToString() == "DDS" || txtBox.Tag.ToString() == "DD" || txtBox.Tag.ToString() == "F" || txtBox.Tag.ToString() == "FD" || txtBox.Tag.ToString() == "FS" || txtBox.Tag.ToString() == "DataGrid_OnlyNumbers"))
                        return;
                    //Prevent Number(0-9) from writing - (white space) and then number
                    e.Handled = true;
                    return;
                }
            }

            // From here the branches form one else-if chain on the key, so each key reaches at
            // most one of them. The L, LF, LS, D, DD, DS, DDS, F, FD and FS types have the empty
            // templates "0", "0,00" and "0,0000", as the minus branch shows. Space is swallowed in
            // these boxes and in "DataGrid_OnlyNumbers" boxes.
            if (e.Key == Key.Space)
            {
                if (txtBox.Tag.ToString() == "L" || txtBox.Tag.ToString() == "LF" || txtBox.Tag.ToString() == "LS" || txtBox.Tag.ToString() == "D" || txtBox.Tag.ToString() == "DS" ||
                   txtBox.Tag.ToString() == "DDS" || txtBox.Tag.ToString() == "DD" || txtBox.Tag.ToString() == "F" || txtBox.Tag.ToString() == "FS" || txtBox.Tag.ToString() == "FD" ||
                   txtBox.Tag.ToString() == "DataGrid_OnlyNumbers")
                {
                    e.Handled = true;
                    return;
                }
            }
            //Prevent  Paste Numbers
            else if (Keyboard.IsKeyDown(Key.LeftCtrl) && e.Key == Key.V || Keyboard.IsKeyDown(Key.RightCtrl) && e.Key == Key.V)
            {
                // A paste into an empty box or over a selection is let through, and _copyPaste is
                // set to true for the numeric types. For those types, any other paste, e.g. into
                // "12" with nothing selected, is blocked.
                if (txtBox.Text == "" || txtBox.SelectedText != "")
                {
                    if (txtBox.Tag.ToString() == "L" || txtBox.Tag.ToString() == "LF" || txtBox.Tag.ToString() == "LS" || txtBox.Tag.ToString() == "D" || txtBox.Tag.ToString() == "DS" ||
                    txtBox.Tag.ToString() == "DDS" || txtBox.Tag.ToString() == "DD" || txtBox.Tag.ToString() == "F" || txtBox.Tag.ToString() == "FD" || txtBox.Tag.ToString() == "FS" || txtBox.Tag.ToString() == "DataGrid_OnlyNumbers")
                        _copyPaste = true;
                    return;
                }

                if (txtBox.Tag.ToString() == "L" || txtBox.Tag.ToString() == "LF" || txtBox.Tag.ToString() == "LS" || txtBox.Tag.ToString() == "D" || txtBox.Tag.ToString() == "DS" ||
                    txtBox.Tag.ToString() == "DDS" || txtBox.Tag.ToString() == "DD" || txtBox.Tag.ToString() == "F" || txtBox.Tag.ToString() == "FD" || txtBox.Tag.ToString() == "FS" || txtBox.Tag.ToString() == "DataGrid_OnlyNumbers")
                {
                    e.Handled = true;
                    return;
                }
            }

            else if (e.Key == Key.Back)
            {
                /*Keep the original number's negative value*/
                if (txtBox.Tag.ToString() == "L" || txtBox.Tag.ToString() == "LF" || txtBox.Tag.ToString() == "LS")
                {
                    // In an L-type box, Backspace keeps the sign. For "-5" with the caret at the
                    // end, the digit becomes "0", giving "-0" with caret 1, instead of being
                    // deleted. At "-0" the caret only moves before the 0. In both cases the key is
                    // swallowed.
                    if (txtBox.Text.Contains("-"))
                    {
                        int textLength = txtBox.Text.Length;
                        int caretIndex = txtBox.CaretIndex;
                        if (textLength == 2 && caretIndex == 2 && txtBox.Text[1] != '0')
                        {
                            String text = txtBox.Text;
                            text = text.Remove(1, 1);
                            text = text.Insert(1, "0");
                            txtBox.Text = text;
                            txtBox.CaretIndex = (text.Length - 1);
                            e.Handled = true;
                            return;
                        }
                        else if (textLength == 2 && caretIndex == 2 && txtBox.Text[1] == '0')
                        {
                            txtBox.CaretIndex = 1;
                            e.Handled = true;
                            return;
                        }
                    }
                }
                else if (txtBox.Tag.ToString() == "D" || txtBox.Tag.ToString() == "DS" || txtBox.Tag.ToString() == "DDS" || txtBox.Tag.ToString() == "DD" || txtBox.Tag.ToString() == "F" || txtBox.Tag.ToString() == "FD" || txtBox.Tag.ToString() == "FS")
                {

                    // For D and F types, Backspace works on a pattern of integer part, comma and
                    // decimals: the comma is not deleted and the decimal count stays fixed.
                    // indexOfComma is -1 when the text has no comma.
                    int indexOfComma = txtBox.Text.IndexOf(',');
                    int caretIndex = txtBox.CaretIndex;

                    // Caret right after a one-digit integer part, e.g. "7,50" with caret 1: the
                    // digit is replaced by "0", giving "0,50". The key is not marked handled, so
                    // the box's own Backspace still runs on the new text. At "0,50" the caret only
                    // moves to 0.
                    if (caretIndex == 1 && indexOfComma == 1)
                    {
                        if (txtBox.Text[0] == '0')
                        {
                            txtBox.CaretIndex = 0;
                            e.Handled = true;
                            return;
                        }
                        else
                        {
                            String text = txtBox.Text;
                            text = text.Remove(0, 1);
                            text = "0" + text;
                            txtBox.Text = text;
                            return;
                        }
                    }
                    else if (indexOfComma != -1 && indexOfComma == caretIndex - 1 && txtBox.SelectedText == "")
                    {
                        // Caret just after the comma with no selection, e.g. "12,50" with caret 3:
                        // the caret steps over the comma to 2 and nothing is deleted.
                        txtBox.CaretIndex = indexOfComma; e.Handled = true;
                        return;
                    }

                    else if (caretIndex > indexOfComma && txtBox.SelectedText != "")
                    {
                        // A selection after the comma is cleared by dropping 2 or 4 characters
                        // from the caret and appending as many zeros. For example, "1,25" in a "D"
                        // box with the caret at 2 gives "1," + "00" = "1,00".
                        String text = txtBox.Text;
                        try
                        {
                            // Tags starting with "D" clear 2 decimals and the others clear 4. "DS" is
                            // a subset of "D", so the second test never changes the outcome. The
                            // catch also covers Remove running past the end when the caret is near
                            // it.
                            string replaceTxt = tag.StartsWith("D") || tag.StartsWith("DS") ? "00" : "0000";
                            int decimalCount = tag.StartsWith("D") || tag.StartsWith("DS") ? 2 : 4;

                            text = text.Remove(caretIndex, decimalCount);
                            text = text + replaceTxt;
                            txtBox.Text = text;
                            txtBox.CaretIndex = caretIndex;
                        }
                        catch
                        {
                            e.Handled = true;
                        }
                        e.Handled = true;
                        return;
                    }


                    else if (caretIndex > indexOfComma && indexOfComma != -1)
                    {
                        // Caret in the decimals with no selection: the digit before the caret is
                        // overwritten with "0" instead of removed. For example, "1,25" with caret
                        // 4 gives "1,20" with caret 3, so the decimals never shrink.
                        String text = txtBox.Text;
                        text = text.Remove(caretIndex - 1, 1);
                        text = text.Insert(caretIndex - 1, "0");
                        txtBox.Text = text;
                        txtBox.CaretIndex = caretIndex - 1;
                        e.Handled = true;
                        return;
                    }

                    else if (caretIndex == 2 && indexOfComma == 2 && txtBox.Text.Contains("-"))
                    {
                        // A negative with a one-digit integer part and the caret before the comma,
                        // e.g. "-5,00": the digit becomes "0" and the minus is removed, leaving
                        // "0,00". The key is left unhandled, so the default Backspace runs
                        // afterwards.
                        String text = txtBox.Text;
                        text = text.Remove(caretIndex - 1, 1);
                        text = text.Insert(caretIndex - 1, "0");

                        txtBox.Text = text.Replace("-", "");
                        return;
                    }
                    else if (txtBox.SelectedText != "" && !txtBox.SelectedText.Contains(","))
                    {
                        // The sign-free integer part and the selected text each go through
                        // FormatString.StringToLong and are compared as strings. If they match,
                        // the whole integer part is replaced by "0" and the sign is dropped:
                        // "-123,45" with "123" selected gives "0,45". If they differ, the default
                        // Backspace runs.
                        String text = null;
                        String selectedText = null;

                        text = txtBox.Text.Replace("-", "");
                        text = txtBox.Text.Contains("-") ? text.Substring(0, indexOfComma - 1) : text.Substring(0, indexOfComma);
                        selectedText = txtBox.SelectedText.Replace("-", "");

                        string integerPartNumber = CoreCommonTypes.FormatString.StringToLong(text).ToString();
                        string selectedNumber = CoreCommonTypes.FormatString.StringToLong(selectedText).ToString();

                        if (integerPartNumber.Equals(selectedNumber))
                        {
                            text = txtBox.Text.Replace("-", "");
                            text = text.Remove(0, selectedText.Length);
                            text = "0" + text;
                            txtBox.Text = text;
                            e.Handled = true;
                            return;
                        }
                    }
                    else if (caretIndex == indexOfComma && txtBox.SelectedText.Contains(","))
                    {
                        // Caret at the comma with a selection that includes it: the caret is
                        // placed at the comma and the key is swallowed.
                        txtBox.CaretIndex = indexOfComma;
                        e.Handled = true;
                        return;
                    }
                    else if (txtBox.SelectedText != "" && txtBox.SelectedText.Contains(","))
                    {
                        // Any other selection that spans the comma empties the box and leaves the
                        // key unhandled.
                        txtBox.Text = "";
                        return;
                    }

                }
            }
            else if (e.Key == Key.Delete)
            {
                // Delete mirrors Backspace for these types but acts on the character after the
                // caret. "FS" is not in this list, so an "FS" box gets the default Delete.
                if (txtBox.Tag.ToString() == "D" || txtBox.Tag.ToString() == "DS" || txtBox.Tag.ToString() == "DDS" || txtBox.Tag.ToString() == "DD" || txtBox.Tag.ToString() == "F" || txtBox.Tag.ToString() == "FD")
                {
                    int indexOfComma = txtBox.Text.IndexOf(',');
                    int caretIndex = txtBox.CaretIndex;

                    // Caret right before the comma: the caret moves past it and the comma stays.
                    if (indexOfComma == caretIndex)
                    {
                        txtBox.CaretIndex = indexOfComma + 1;
                        e.Handled = true;
                    }
                    else if (txtBox.SelectedText == "" && caretIndex == 0 && indexOfComma == 1)
                    {
                        // Caret before a one-digit integer part, e.g. "7,50" with caret 0: the
                        // digit becomes "0", giving "0,50" with caret 1. If the digit is already
                        // "0", the caret jumps past the comma.
                        if (txtBox.Text[0] == '0')
                        {
                            txtBox.CaretIndex = indexOfComma + 1;
                        }
                        else
                        {
                            String text = txtBox.Text;
                            text = text.Remove(caretIndex, 1);
                            text = "0" + text;
                            txtBox.Text = text;
                            txtBox.CaretIndex = caretIndex + 1;
                        }
                        e.Handled = true;
                    }
                    else if (caretIndex > indexOfComma && txtBox.SelectedText == "")
                    {
                        // Removes the digit after the caret and appends "0", so "1,25" with caret
                        // 2 becomes "1,50". At the end of the text Remove throws, and the catch
                        // only swallows the key.
                        String text = txtBox.Text;
                        try
                        {
                            text = text.Remove(caretIndex, 1);
                            text = text + "0";
                            txtBox.Text = text;
                            txtBox.CaretIndex = caretIndex;
                        }
                        catch
                        {
                            e.Handled = true;
                        }
                        e.Handled = true;
                        return;
                    }
                    else if (caretIndex > indexOfComma && txtBox.SelectedText != "")
                    {
                        // Clears 2 or 4 decimals as Backspace does with a selection. There is no
                        // return, so the L check below also runs; it matches no Tag in this
                        // branch.
                        String text = txtBox.Text;
                        try
                        {
                            string replaceTxt = tag.StartsWith("D") || tag.StartsWith("DS") ? "00" : "0000";
                            int decimalCount = tag.StartsWith("D") || tag.StartsWith("DS") ? 2 : 4;

                            text = text.Remove(caretIndex, decimalCount);
                            text = text + replaceTxt;
                            txtBox.Text = text;
                            txtBox.CaretIndex = caretIndex;
                        }
                        catch
                        {
                            e.Handled = true;
                        }
                        e.Handled = true;
                    }
                    else if (caretIndex == 1 && indexOfComma == 2 && txtBox.Text.Contains("-"))
                    {
                        // Caret right after the minus of a one-digit negative, e.g. "-5,00" with
                        // caret 1: the sign and the digit are removed and "0,00" is left.
                        String text = txtBox.Text.Replace("-", "");
                        text = text.Remove(0, 1);
                        text = "0" + text;
                        txtBox.Text = text;
                        e.Handled = true;
                    }
                    else if (txtBox.SelectedText != "" && !txtBox.SelectedText.Contains(","))
                    {
                        // Replaces the whole integer part the same way as Backspace does, e.g.
                        // "123,45" with "123" selected gives "0,45".
                        String text = null;
                        String selectedText = null;

                        text = txtBox.Text.Replace("-", "");
                        text = txtBox.Text.Contains("-") ? text.Substring(0, indexOfComma - 1) : text.Substring(0, indexOfComma);
                        selectedText = txtBox.SelectedText.Replace("-", "");

                        string integerPartNumber = CoreCommonTypes.FormatString.StringToLong(text).ToString();
                        string selectedNumber = CoreCommonTypes.FormatString.StringToLong(selectedText).ToString();

                        if (integerPartNumber.Equals(selectedNumber))
                        {
                            text = txtBox.Text.Replace("-", "");
                            text = text.Remove(0, selectedText.Length);
                            text = "0" + text;
                            txtBox.Text = text;
                            e.Handled = true;
                        }
                    }
                    else if (txtBox.SelectedText != "" && txtBox.SelectedText.Contains(","))
                    {
                        // A selection that spans the comma empties the box and leaves the key
                        // unhandled.
                        txtBox.Text = "";
                    }
                }

                // For "-5" in an L-type box with the caret after the minus, Delete turns the digit
                // into "0", giving "-0" with the caret at the end, so the sign stays.
                if (txtBox.Tag.ToString() == "L" || txtBox.Tag.ToString() == "LF" || txtBox.Tag.ToString() == "LS")
                {
                    int textLength = txtBox.Text.Length;
                    int caretIndex = txtBox.CaretIndex;
                    if (txtBox.Text.Contains("-") && caretIndex == 1 && textLength == 2)
                    {

                        txtBox.Text = txtBox.Text.Remove(1);
                        txtBox.Text = txtBox.Text.Insert(1, "0");
                        txtBox.CaretIndex = txtBox.Text.Length;
                        e.Handled = true;
                        return;
                    }
                }
            }


            else if (e.Key == Key.Add)
            {
                // Numpad plus on text containing "-" removes the first character and moves the
                // caret one left, or to the end if it was at 0, and swallows the key. On text
                // without "-" the key is not handled here.
                if ((txtBox.Tag.ToString() == "L" || txtBox.Tag.ToString() == "LF" || txtBox.Tag.ToString() == "LS" || txtBox.Tag.ToString() == "D" || txtBox.Tag.ToString() == "DS" ||
                    txtBox.Tag.ToString() == "DDS" || txtBox.Tag.ToString() == "DD" || txtBox.Tag.ToString() == "F" || txtBox.Tag.ToString() == "FD" || txtBox.Tag.ToString() == "FS") && txtBox.Text.Contains("-"))
                {
                    int caretIndex = txtBox.CaretIndex;

                    string text = txtBox.Text;
                    text = text.Remove(0, 1);
                    txtBox.Text = text;

                    if (caretIndex > 0)
                        txtBox.CaretIndex = caretIndex - 1;
                    else
                        txtBox.CaretIndex = text.Length;

                    e.Handled = true;
                    return;
                }

            }

            else if (e.Key == Key.OemMinus || e.Key == Key.Subtract)
            {
                // For the numeric types, minus toggles the sign instead of being typed, and the
                // key is always swallowed.
                if (txtBox.Tag.ToString() == "L" || txtBox.Tag.ToString() == "LF" || txtBox.Tag.ToString() == "LS" || txtBox.Tag.ToString() == "D" || txtBox.Tag.ToString() == "DS" ||
                   txtBox.Tag.ToString() == "DDS" || txtBox.Tag.ToString() == "DD" || txtBox.Tag.ToString() == "F" || txtBox.Tag.ToString() == "FD" || txtBox.Tag.ToString() == "FS")
                {
                    if (!txtBox.Text.Contains("-"))
                    {
                        int caretIndex = txtBox.CaretIndex;
                        string text = "";
                        if (txtBox.Tag.ToString() == "L" || txtBox.Tag.ToString() == "LF" || txtBox.Tag.ToString() == "LS")
                        {
                            // An empty box first gets its type's template, so a lone "-" is never
                            // left: an empty "D" box becomes "-0,00".
                            text = txtBox.Text == "" ? "0" : txtBox.Text;
                        }
                        else if (txtBox.Tag.ToString() == "D" || txtBox.Tag.ToString() == "DD" || txtBox.Tag.ToString() == "DS" || txtBox.Tag.ToString() == "DDS")
                        {
                            text = txtBox.Text == "" ? "0,00" : txtBox.Text;
                        }
                        else if (txtBox.Tag.ToString() == "F" || txtBox.Tag.ToString() == "FD" || txtBox.Tag.ToString() == "FS")
                        {
                            text = txtBox.Text == "" ? "0,0000" : txtBox.Text;
                        }


                        text = text.Insert(0, "-");
                        txtBox.Text = text;

                        // After the sign is added, a zero value puts the caret at the comma, or
                        // before the last character for L types ("-0" gets caret 1). A caret at 0
                        // goes to the end or to the comma. Otherwise the caret moves one right to
                        // stay on the same digit: "12,50" with caret 2 gives "-12,50" with caret
                        // 3.
                        if (txtBox.Text[1] == '0')
                        {
                            if (!(txtBox.Tag.ToString() == "L" || txtBox.Tag.ToString() == "LF" || txtBox.Tag.ToString() == "LS"))
                                txtBox.CaretIndex = text.IndexOf(',');
                            else
                                txtBox.CaretIndex = text.Length - 1;
                        }
                        else if (caretIndex == 0 && (txtBox.Tag.ToString() == "L" || txtBox.Tag.ToString() == "LS" || txtBox.Tag.ToString() == "LF"))
                        {
                            txtBox.CaretIndex = text.Length;
                        }
                        else if (caretIndex == 0 && (txtBox.Tag.ToString() == "D" || txtBox.Tag.ToString() == "DS" || txtBox.Tag.ToString() == "DDS" || txtBox.Tag.ToString() == "DD" || txtBox.Tag.ToString() == "F" || txtBox.Tag.ToString() == "FD" || txtBox.Tag.ToString() == "FS"))
                        {
                            int txtIndex = text.IndexOf(',');
                            if (txtIndex != -1)
                                txtBox.CaretIndex = txtIndex;
                            else
                                txtBox.CaretIndex = txtBox.Text.Length;
                        }
                        else if (caretIndex > 0)
                        {
                            txtBox.CaretIndex = caretIndex + 1;
                        }
                        e.Handled = true;
                        return;
                    }
                    else
                    {
                        // If the text already has the sign, the first character is removed. The
                        // caret moves one left, or to the end or the comma when it was at 0.
                        int caretIndex = txtBox.CaretIndex;
                        String text = txtBox.Text;
                        text = text.Remove(0, 1);
                        txtBox.Text = text;



                        if (caretIndex == 0 && (txtBox.Tag.ToString() == "L" || txtBox.Tag.ToString() == "LS" || txtBox.Tag.ToString() == "LF"))
                        {
                            txtBox.CaretIndex = text.Length;
                        }
                        else if (caretIndex == 0 && (txtBox.Tag.ToString() == "D" || txtBox.Tag.ToString() == "DS" || txtBox.Tag.ToString() == "DDS" || txtBox.Tag.ToString() == "DD" || txtBox.Tag.ToString() == "F" || txtBox.Tag.ToString() == "FD" || txtBox.Tag.ToString() == "FS"))
                        {
                            int txtIndex = text.IndexOf(',');
                            if (txtIndex != -1)
                                txtBox.CaretIndex = txtIndex;
                            else
                                txtBox.CaretIndex = txtBox.Text.Length;
                        }
                        else if (caretIndex > 0)
                        {
                            txtBox.CaretIndex = caretIndex - 1;
                        }
                        e.Handled = true;
                        return;
                    }

                }
            }

            else if (e.Key == Key.OemComma || e.Key == Key.Decimal)
            {
                // Comma or numpad decimal in a D or F box fills an empty box with its template and
                // puts the caret just after the comma, e.g. "" becomes "0,00" with caret 2. The
                // key is not marked handled. For other types this key ends the method.
                if (txtBox.Tag.ToString() == "D" || txtBox.Tag.ToString() == "DD" || txtBox.Tag.ToString() == "DS" || txtBox.Tag.ToString() == "DDS")
                {
                    if (txtBox.Text == "")
                        txtBox.Text = "0,00";
                    txtBox.CaretIndex = (txtBox.Text.IndexOf(',')) + 1;
                    return;
                }
                else if (txtBox.Tag.ToString() == "F" || txtBox.Tag.ToString() == "FD" || txtBox.Tag.ToString() == "FS")
                {
                    if (txtBox.Text == "")
                        txtBox.Text = "0,0000";
                    txtBox.CaretIndex = (txtBox.Text.IndexOf(',')) + 1;
                    return;
                }
            }
            else if (!CheckInput(txtBox, e))
            {
                // This branch runs only when CheckInput returns false, the result KeyButtonDown
                // treats as not handled. The edits below remove placeholder zeros and leave the
                // key unhandled, so its own input goes where the zero was.
                if (txtBox.Tag.ToString() == "L" || txtBox.Tag.ToString() == "LS" || txtBox.Tag.ToString() == "LF")
                {
                    int textLength = txtBox.Text.Length;
                    int caretIndex = txtBox.CaretIndex;

                    if (txtBox.Text.Contains("-"))
                    {
                        // "-0" with the caret at the end loses its 0 and becomes "-", so a typed
                        // digit follows the sign. With the caret right after the minus of a
                        // two-character negative, the character after the minus is removed the
                        // same way.
                        if (textLength == 2 && caretIndex == 2 && txtBox.Text[1] == '0')
                        {
                            String text = txtBox.Text;
                            text = text.Remove(1, 1);
                            txtBox.Text = text;
                            txtBox.CaretIndex = txtBox.Text.Length;
                            return;
                        }
                        else if (caretIndex == 1 && textLength == 2)
                        {
                            txtBox.Text = txtBox.Text.Remove(1, 1);
                            txtBox.CaretIndex = txtBox.Text.Length;
                            return;
                        }
                    }
                    else
                    {
                        // For non-negative L text, a leading "0" before the caret is removed, and
                        // a single character with the caret before it is cleared. A 0 key is
                        // swallowed whenever the text starts with "0" and neither earlier case
                        // applied.
                        if ((txtBox.Text != "") && (txtBox.Text[0] == '0') && caretIndex == 1)
                        {
                            String text = txtBox.Text;
                            text = text.Remove(0, 1);
                            txtBox.Text = text;
                            return;
                        }
                        else if (caretIndex == 0 && textLength == 1)
                        {
                            txtBox.Text = txtBox.Text.Remove(0, 1);
                            return;
                        }
                        else if ((txtBox.Text != "") && (txtBox.Text[0] == '0') && (e.Key == Key.D0 || e.Key == Key.NumPad0))
                        {
                            e.Handled = true;
                            return;
                        }
                    }
                }
                else if (txtBox.Tag.ToString() == "D" || txtBox.Tag.ToString() == "DD" || txtBox.Tag.ToString() == "DS" || txtBox.Tag.ToString() == "DDS" || txtBox.Tag.ToString() == "F" || txtBox.Tag.ToString() == "FD" || txtBox.Tag.ToString() == "FS") //By default after Insert comma nr have 00.00 format
                {
                    // A selection is dropped first, so typing over it starts a new number.
                    int commaIdx = txtBox.Text.IndexOf(',');
                    int caretIndex = txtBox.CaretIndex;

                    if (txtBox.SelectedText != "")
                    {
                        txtBox.Text = "";
                        commaIdx = -1;
                        caretIndex = 0;
                    }
                    // D types without a comma get ",00" appended with the caret before the comma,
                    // e.g. "12" becomes "12,00" with caret 2 and "" becomes ",00" with caret 0.
                    if (commaIdx == -1 && (txtBox.Tag.ToString() == "D" || txtBox.Tag.ToString() == "DD" || txtBox.Tag.ToString() == "DS" || txtBox.Tag.ToString() == "DDS"))
                    {
                        txtBox.Text = txtBox.Text.Insert(txtBox.Text.Length, ",00");
                        txtBox.CaretIndex = (txtBox.Text.IndexOf(','));
                        return;
                    }
                    else if (commaIdx == -1 && (txtBox.Tag.ToString() == "F" || txtBox.Tag.ToString() == "FD" || txtBox.Tag.ToString() == "FS"))
                    {
                        // F types replace the whole text with ",0000" instead of appending, so any
                        // text without a comma is discarded.
                        txtBox.Text = ",0000";
                        txtBox.CaretIndex = (txtBox.Text.IndexOf(','));
                        return;
                    }
                    else if (caretIndex == 0 && commaIdx == 1 && txtBox.Text[0] == '0'
                        && !(e.Key == Key.D0 || e.Key == Key.NumPad0)
                        )
                    {
                        String text = txtBox.Text;
                        text = text.Remove(caretIndex, 1);
                        txtBox.Text = text;
                        return;
                    }
                    else if (caretIndex == 1 && commaIdx == 1 && txtBox.Text[0] == '0'
                        && !(e.Key == Key.D0 || e.Key == Key.NumPad0))
                    {
                        String text = txtBox.Text;
                        text = text.Remove(0, 1);
                        txtBox.Text = text;
                        return;
                    }
                    else if (txtBox.Text.Contains("-") && txtBox.Text.Length == 5 && caretIndex == 2 && txtBox.Text[1] == '0')
                    {
                        String text = txtBox.Text;
                        text = text.Remove(1, 1);
                        txtBox.Text = text;
                        txtBox.CaretIndex = 1;
                        return;
                    }
                    else if ((caretIndex == 1 && commaIdx == 1 && txtBox.Text[0] == '0') && (e.Key == Key.D0 || e.Key == Key.NumPad0))
                    {
                        e.Handled = true;
                        return;
                    }
                    else if ((txtBox.Text.Contains("-") && caretIndex == 1) && (e.Key == Key.D0 || e.Key == Key.NumPad0))
                    {
                        e.Handled = true;
                        return;
                    }
                    else if (caretIndex == 0 && commaIdx != 0 && (e.Key == Key.D0 || e.Key == Key.NumPad0))
                    {
                        e.Handled = true;
                        return;
                    }
                }
            }
        }

        #endregion

        #region First the Move-parts -  GotKeyboardFocus

        /// <summary>
        /// Runs only on a real move between two non-null elements. It records this box as last
        /// focused, both in lastFocusedTextBox and through EventManager with its field number, and
        /// then prepares a numeric value for editing.
        /// </summary>
        public void GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (null != e.NewFocus && null != e.OldFocus && e.NewFocus != e.OldFocus)
            {
                TextBox textBox = sender as TextBox;
                lastFocusedTextBox = textBox;
                CoreEventManager.EventManager.Instance.SetLastFocusedElement(FormNo, MultNo, PageNo, ControlNoToFieldNo(textBox.Name));

                String itemTag = textBox.Tag != null ? textBox.Tag.ToString() : "";
                if (itemTag == "L" || itemTag == "LF" || itemTag == "LS" || itemTag == "D" || itemTag == "DD" ||
                    itemTag == "DS" || itemTag == "DDS" || itemTag == "F" || itemTag == "FD" || itemTag == "FS")
                {
                    // Numeric types lose all spaces and are left-aligned while being edited, e.g.
                    // "1 234" becomes "1234".
                    string text = textBox.Text;
                    text = text.Replace(" ", "");
                    textBox.Text = text;
                    textBox.TextAlignment = TextAlignment.Left;
                }

                // Only "D", "DS" and "F" are reformatted, to 2 or 4 decimals, through double.Parse
                // and the current culture. Empty text is skipped because double.Parse would throw
                // on it. Under a culture with comma decimals, "12,5" in a "D" box becomes "12,50".
                if ((itemTag == "D" || itemTag == "DS") && textBox.Text != "")
                {
                    textBox.Text = string.Format("{0:0.00}", double.Parse(textBox.Text));
                }
                else if (itemTag == "F" && textBox.Text != "")
                {
                    textBox.Text = string.Format("{0:0.0000}", double.Parse(textBox.Text));
                }
                
                // KeyButtonDown sets TabPressed on Tab, so a box reached by Tab gets all its text
                // selected. The flag is then reset, so a later focus change by other means does
                // not select everything.
                if (TabPressed)
                {
                    textBox.SelectAll();
                    TabPressed = false;
                }
            }
        }

        #endregion

        #region bool MouseDown, MouseEnter, MouseLeave, MouseMove

        /// <summary>
        /// _shouldSelect is true only while the pointer is over the box.
        /// </summary>
        public void MouseEnter(object sender, MouseEventArgs e)
        {
            _shouldSelect = true;
            e.Handled = true;
        }

        public void MouseLeave(object sender, MouseEventArgs e)
        {
            _shouldSelect = false;
            e.Handled = true;
        }

        public void MouseMove(object sender, MouseEventArgs e)
        {
            // The first move with the left button down after entering selects the whole text, if
            // there is text and nothing is selected yet. Clearing _shouldSelect lets later drags
            // make partial selections until the pointer leaves and comes back.
            TextBox textBox = sender as TextBox;

            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed && _shouldSelect)
            {
                if (textBox.Text != "" && textBox.SelectedText == "")
                {
                    textBox.SelectAll();
                }
                _shouldSelect = false;
            }
            e.Handled = true;
        }
        #endregion

        #region KeyButtonDown, LostKeyboardFocus

        public void KeyButtonDown(object sender, KeyEventArgs e)
        {
            // In debug mode no key processing takes place.
            if (CoreMain.MainCore.showDebugInfo)
                return;
            TextBox textBox = sender as TextBox;

            // In calculation mode, every key except Return, Tab and BackTab is left to the box, so
            // the formula is typed unchanged.
            if (CoreMain.MainCore.BerakningshjalpObject.IsValidForBerakningshjalp(textBox))
            {
                if (textBox.Text.Contains("=")
                    && (e.Key != Key.Return && e.Key != Key.Return && e.Key != Key.Tab && e.Key != Key.OemBackTab))
                    return;

            }



            bool inputHandled = false;
            bool decimalHandled = false;

            switch (e.Key)
            {
                // Tab only sets TabPressed; GotKeyboardFocus on the next box reads the flag and
                // resets it.
                case Key.Tab:
                    TabPressed = true;
                    break;
                // Return moves focus to the next control and is always marked handled below.
                case Key.Return:
                    FocusNextCtrl(FocusNavigationDirection.Next); /*Hop för Dict*/
                    break;

                // CheckIfDecimal is asked only when CheckInput did not handle the key. A true
                // result from either call suppresses the key.
                default:
                    inputHandled = CheckInput(textBox, e);
                    if (!inputHandled)
                    {
                        decimalHandled = CheckIfDecimal(textBox, e);
                    }
                    break;
            }

            if (inputHandled || decimalHandled || e.Key == Key.Return)
                e.Handled = true;
        }

        /// <summary>
        /// Event that occurs when the TextBox loses focus.
        /// </summary>
        public void LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            // If focus goes nowhere or into a context menu, the box is left untouched and nothing
            // is stored.
            if (e.NewFocus == null || (null != e.NewFocus && e.NewFocus.GetType() == typeof(System.Windows.Controls.ContextMenu)))
            {
                return;
            }
            else if (e.NewFocus.GetType() == typeof(ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ApplicationButton)
                || e.NewFocus.GetType() == typeof(ActiproSoftware.Windows.Controls.Ribbon.Controls.PopupButton)
                || e.NewFocus.GetType() == typeof(System.Windows.Documents.Hyperlink))
            {
                SetFocusOnScrollViewer();
            }
            else if(e.NewFocus.GetType() == typeof(ActiproSoftware.Windows.Controls.Ribbon.Controls.Button))
            {
                ActiproSoftware.Windows.Controls.Ribbon.Controls.Button focusElement = e.NewFocus as ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;
                if(focusElement.Tag != null && focusElement.Tag.ToString() == "RF")
                {
                    SetFocusOnScrollViewer();
                }
            }
            else if (e.NewFocus.GetType() == typeof(TabItem))
            {
                TabControl ctrl = (e.NewFocus as TabItem).Parent as TabControl;
                if (null != ctrl && ctrl.Name == "mainTabCtrl")
                    return;
            }

            // debug mode: inmatning av textboxvärden ej tillåtet, clickar man bort så föreligger inga events
            if (CoreMain.MainCore.showDebugInfo)
                return;

            bool hasProcessedBerakningshjälp = false;
            if (CoreMain.MainCore.BerakningshjalpObject.IsValidForBerakningshjalp(textBox))
            {
                // Every "=" is stripped, and the rest must pass GetIsValueValid before anything is
                // saved.
                if (textBox.Text.Contains("="))
                {
                    String value = textBox.Text.Replace("=", "");

                    if (CoreMain.MainCore.Calculation.GetIsValueValid(value))
                    {
                        #region
                        //Calculate value
                        hasProcessedBerakningshjälp = true;

                        // The field number is the fourth "_"-separated part of the box name, e.g.
                        // "a_1_2_45" gives 45, so the name needs at least four parts.
                        String[] tmp = textBox.Name.Split('_');
                        long fieldNo = long.Parse(tmp[3]);

                        // The calculation stored for this FormNo, MultNo, PageNo and field number
                        // is reused if it exists; otherwise a new one is made. Its formula,
                        // RadioButtonStatus 1 and sum are set, and it is saved before the box text
                        // is replaced.
                        bool exist = CoreMain.MainCore.BerakningshjalpObject.BerakningshjalpExist(FormNo, MultNo, PageNo, fieldNo);
                        CoreMain.MainCore.BerakningshjalpObject tmpBerakningshjalpObject = null;
                        if (exist)
                        {
                            tmpBerakningshjalpObject = CoreMain.MainCore.BerakningshjalpObject.GetBerakningshjalp(FormNo, MultNo, PageNo, fieldNo);
                        }
                        else
                        {
                            tmpBerakningshjalpObject = new CoreMain.MainCore.BerakningshjalpObject(FormNo, MultNo, PageNo, fieldNo);
                        }
                        //save value
                        tmpBerakningshjalpObject.Formel = value;
                        tmpBerakningshjalpObject.RadioButtonStatus = 1;
                        tmpBerakningshjalpObject.UpdateSum(textBox);

                        CoreMain.MainCore.BerakningshjalpObject.SaveBerakningshjalp(tmpBerakningshjalpObject);

                        // The result is shown with thousand separators: 0 decimals for Tags
                        // starting with "L", and 2 for all others, including a null Tag.
                        double result = CoreMain.MainCore.Calculation.GetCalculatedValue(value);
                        if (textBox.Tag != null && textBox.Tag.ToString().StartsWith("L"))
                        {
                            textBox.Text = CoreCommonTypes.FormatString.ThousandSeparator(CoreCommonTypes.FormatString.
                                                    SetNoOfDecimals(Convert.ToString(result), 0));
                        }
                        else
                        {
                            textBox.Text = CoreCommonTypes.FormatString.ThousandSeparator(CoreCommonTypes.FormatString.
                                                    SetNoOfDecimals(Convert.ToString(result), 2));
                        }

                        // Only a newly created calculation gets its UI element set up.
                        if (!exist)
                        {
                            CoreMain.MainCore.Instance.SetupBerakningshjalpUIElement(textBox);
                        }
                        #endregion
                    }
                    else
                    {
                        // An invalid formula is still passed to GetCalculatedValue, its result is
                        // ignored, and the box is emptied.
                        CoreMain.MainCore.Calculation.GetCalculatedValue(value);
                        textBox.Text = "";
                    }
                }
            }



            #region Remove the 0 if it is less than 0
            // From here on, the method uses the box that FormatTxtBoxContentWhenLostFocus returns.
            textBox = FormatTxtBoxContentWhenLostFocus(textBox, e);
            #endregion
            // StoreCtrlData runs only for a box with a name and a Tag, and the follow-up steps run
            // only when it returns true. A calculated value skips TextBox_ValueChanged because it
            // was already saved above. The control is processed, warnings refreshed and controls
            // updated, in that order, before the data is marked dirty.
            if (textBox.Name != "" && textBox.Tag != null && StoreCtrlData(textBox))
            {
                if (!hasProcessedBerakningshjälp)
                    CoreMain.MainCore.Instance.TextBox_ValueChanged(textBox);

                ProcessControl(GetControlNo(textBox.Name));
                CoreWarningManager.WarningManager.Instance.UpdateCurrentForm();
                UpdateCtrls();
                CoreMain.MainCore.IsDirty = true;
            }
        }

        #endregion
    }
}
