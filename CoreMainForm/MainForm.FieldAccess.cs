/*
 * Connects the form's WPF controls with the form data model, where a Form (found by form number
 * and multNo) holds Pages, each Page holds Fields, and each Field's live state is read and written
 * through GetCurrent(). Most methods take one long control number and split it with
 * ControlNoToFormNo, ControlNoToPageNo and ControlNoToFieldNo; overloads without a multNo use
 * this.MultNo. Key handlers use the field type kept in a TextBox's Tag to block keys or to
 * overwrite currency digits in place. Enable and read-only calls change the control on the Canvas
 * and, through the control number or the control's Name, the matching Field's IsEnabled or
 * IsReadOnly. The field getters and SetField show a QuickMessage and fall back to "", 0 or null
 * when the form, page or field is missing, while the flag methods and GetIsFieldValid skip missing
 * parts silently.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Drawing;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;                             //Brushes
using Microsoft.Win32;
using System.Timers;                                    //Timer
using System.Threading;                                 //Thread
using System.Diagnostics;                               //Unhandled Exception
using ActiproSoftware.Windows.Controls.Ribbon;
using System.Windows.Threading;
using System.Windows.Automation;
using CoreMain;
using CoreFormModel;
using Page = CoreFormModel.Page;

namespace CoreMainForm
{
public partial class MainForm : FormControlEvent
{
    /// <summary>
    /// Decides whether a keystroke in a form TextBox is refused: true blocks the key, false lets it
    /// through. Two cases block. In a calculation-help box whose text already holds "=", every key
    /// except Return, Tab and OemBackTab is blocked. In one of the ten numeric field types, every
    /// key except the top-row and numpad digits is blocked.
    /// </summary>
    public bool CheckInput(TextBox txtBox, KeyEventArgs e)
    {

        // *** Beräkningshjälpen! ***
        if (MainCore.BerakningshjalpObject.IsValidForBerakningshjalp(txtBox) && txtBox.Text.Contains("=")
            && e.Key != Key.Return && e.Key != Key.Return && e.Key != Key.Tab && e.Key != Key.OemBackTab)
        {
            // Return, Tab and OemBackTab fall through to the field-type check below. Every other
            // key in a calculation-help box whose text holds "=" returns true here.
            return true;
        }

        // A box without a Tag has no field type, so no key is blocked.
        string fieldType = txtBox.Tag != null ? txtBox.Tag.ToString() : "";
        // Numerisk tillåts i numeriska fält endast, även med Keyboard.IsKeyToggled(Key.NumLock);
        if (fieldType == "L" || fieldType == "LF" || fieldType == "LS" || fieldType == "D" || fieldType == "DD"
            || fieldType == "DS" || fieldType == "DDS" || fieldType == "F" || fieldType == "FD" || fieldType == "FS")
        {
            //Tillåt siffertangenter och numeriska tangentbordets siffror
            if ((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9))
            {
                //Tillåts.
            }
            else
            {
                //Annars ingenting.
                return true;
            }
        }
        // Reached for other field types, for a missing Tag, and for digit keys in the ten listed
        // types. In those ten types, Backspace, Delete, arrow keys, comma and minus all return
        // true above instead.
        return false;
    }

    /// <summary>
    /// Handles a key in a currency-type TextBox by writing the digit straight into the text,
    /// replacing the character under the caret, as the example above shows. Returns true when the
    /// text was edited here or the key was swallowed. Returns false when the text is left
    /// untouched: outside the six D/F types, in calculation-help mode with "=" in the text, or when
    /// the caret stands before the comma.
    /// </summary>
    public bool CheckIfDecimal(TextBox txtBox, KeyEventArgs e)
    {
        //Skriv decimaler för valutafält:
        //15 = 15,00; 1584 = 15,84; 7 = 0,07

        // *** Beräkningshjälpen! ***
        if (MainCore.BerakningshjalpObject.IsValidForBerakningshjalp(txtBox) && txtBox.Text.Contains("="))
        {
            // Calculation-help boxes holding "=" keep ordinary typing, so the in-place overwrite
            // below is skipped.
            return false;
        }

        // A missing Tag yields "", which matches none of the six types below, so the method ends
        // with false.
        string fieldType = txtBox.Tag != null ? txtBox.Tag.ToString() : "";
        //Om valutafält
        if (fieldType == "D" || fieldType == "DD" || fieldType == "DS" || fieldType == "DDS" || fieldType == "F" || fieldType == "FD")
        {
            // IndexOf gives -1 when there is no comma, so the caret test below is then true for
            // every caret position.
            int iPosComma = txtBox.Text.IndexOf(',');
            //Om markören står efter komma (eller komma saknas):
            if (txtBox.CaretIndex > iPosComma)
            {
                // Stays empty for any non-digit key. That turns the replacement below into a plain
                // deletion of the character under the caret.
                string strNumber = "";

                //Tangetter som räknas som siffror.
                if (e.Key >= Key.D0 && e.Key <= Key.D9)
                {
                    // Key enum names for the top-row digits are "D0" to "D9", so dropping the
                    // first character leaves the digit: Key.D7 gives "7".
                    strNumber = (e.Key).ToString().Substring(1);
                }
                else if (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)
                {
                    // Numpad key names are "NumPad0" to "NumPad9". The prefix is six characters
                    // long, so Key.NumPad4 gives "4".
                    strNumber = (e.Key).ToString().Substring(6);
                }
                
                // Edits a copy, so the TextBox is written only once, after both the Remove and the
                // Insert have succeeded.
                string strTxt = txtBox.Text;
                // Overwrite mode: the character under the caret is replaced by the typed digit. A
                // non-digit key leaves strNumber empty, so it deletes that character instead. If
                // the caret is at the end, Remove throws; the catch below lets the key through when
                // the text has no comma and swallows it otherwise.
                try
                {
                    //Ersätt aktuell siffra med ny.
                    strTxt = strTxt.Remove(txtBox.CaretIndex, 1);
                    // Inserting at the same index the Remove used puts the digit where the old
                    // character was. Example: text "15,84" with the caret at 3 and key D2 gives
                    // "15,4", then "15,24", and the caret moves to 4, in front of the final 4.
                    strTxt = strTxt.Insert(txtBox.CaretIndex, strNumber);
                    //Komma är på index och sätter automatiskt cursorn på index PLUS 1.
                    iPosComma = txtBox.CaretIndex + 1;
                    txtBox.Text = strTxt;
                    //Uppdatera cursorn, annars är den efter komma och kan inte ändra en ny siffra.
                    txtBox.CaretIndex = iPosComma;
                }
                catch {
                    // iPosComma still holds the comma index from IndexOf here, because the
                    // reassignment above comes after the Remove that threw.
                    return iPosComma >= 0;
                }
                return true;
            }
        }
        // Reached for non-currency types and when the caret is at or before the comma; the text is
        // not touched.
        return false;
    }

    /// <summary>
    /// Returns the index in canvas.Children of the first child whose runtime type is exactly
    /// TextBox; subclasses of TextBox do not match. Returns 0 when the canvas has no children or no
    /// TextBox, which cannot be told apart from a TextBox at index 0.
    /// </summary>
    public int GetDefaultFocusField(Canvas canvas)
    {
        //Sätt fokus på första TextBoxen på sidan.
        int ciCount = canvas.Children.Count;
        // Created only to supply the TextBox type for the exact-type comparison below.
        TextBox txtType = new TextBox();
        for (int i = 0; i < ciCount; i++)
        {
            if (canvas.Children[i].GetType() == txtType.GetType())
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// Opens the form, page and field encoded in controlNo through MainCore.ShowForm, using this
    /// window's current MultNo.
    /// </summary>
    public void ShowControl(long controlNo)
    {
        long multNo = this.MultNo;
        MainCore.Instance.ShowForm(ControlNoToFormNo(controlNo), ControlNoToPageNo(controlNo), ControlNoToFieldNo(controlNo), multNo);
    }

    /// <summary>
    /// Same as the overload above, but with an explicit multNo instead of this.MultNo.
    /// </summary>
    public void ShowControl(long controlNo, long multNo)
    {
        MainCore.Instance.ShowForm(ControlNoToFormNo(controlNo), ControlNoToPageNo(controlNo), ControlNoToFieldNo(controlNo), multNo);
    }

    /// <summary>
    /// Reports the Status flag of the form found by formNo and multNo, which this method reads as
    /// the print mark. Returns false when no such form exists.
    /// </summary>
    public bool IsMarkedForPrint(long formNo, long multNo)
    {
        Form form = this.FormModel.GetForm(formNo, multNo);
        if (form != null)
        {
            return form.Status;
        }
        return false;
    }

    public void SetMarkedForPrint(long formNo, long multNo, bool action)
    {
        // Compared with action below, so the two branches amount to form.Status = action. Nothing
        // happens when the form is not found.
        bool set = true;

        Form form = this.FormModel.GetForm(formNo, multNo);
        if (form != null)
        {
          if (action == set)
          {
              form.Status = true;
          }
          else
          {
              form.Status = false;
          }
        }
        return;
    }

    //Aktivera/avaktivera kontroll.
    public void EnableControl(object control, bool enableControl)
    {
        // Switches a GUI control on or off by exact runtime type. TextBox, ComboBox, Button and
        // RichTextBox change IsEnabled, while CheckBox, RadioButton and TextBlock switch between
        // Visible and Hidden and so keep their layout space. Any other type is left unchanged in
        // the GUI but can still update the model below.
        object theControl = control;

        // Handle null refrerence
        if (theControl == null) return;

        // Exact type comparison, so a control derived from TextBox falls through every branch.
        if (theControl.GetType() == typeof(TextBox))
        {
            TextBox txtBox = theControl as TextBox;
            txtBox.IsEnabled = enableControl;
        }

        else if (theControl.GetType() == typeof(ComboBox))
        {
            ComboBox comboBox = theControl as ComboBox;
            comboBox.IsEnabled = enableControl;
        }

        else if (theControl.GetType() == typeof(CheckBox))
        {
            CheckBox chkBox = theControl as CheckBox;
            if (enableControl)
            {
                chkBox.Visibility = Visibility.Visible;
            }
            else
            {
                // Hidden rather than Collapsed is the state IsEnabledControl tests for.
                chkBox.Visibility = Visibility.Hidden;
            }
        }

        else if (theControl.GetType() == typeof(RadioButton))
        {
            RadioButton rdButton = theControl as RadioButton;
            if (enableControl)
            {
                rdButton.Visibility = Visibility.Visible;
            }
            else
            {
                rdButton.Visibility = Visibility.Hidden;
            }
        }

        else if (theControl.GetType() == typeof(System.Windows.Controls.Button))
        {
            System.Windows.Controls.Button button = theControl as System.Windows.Controls.Button;
            button.IsEnabled = enableControl;
        }
        else if (theControl.GetType() == typeof(System.Windows.Controls.RichTextBox))
        {
            System.Windows.Controls.RichTextBox richTextBox = theControl as System.Windows.Controls.RichTextBox;
            richTextBox.IsEnabled = enableControl;
        }
        else if (theControl.GetType() == typeof(System.Windows.Controls.TextBlock))
        {
            System.Windows.Controls.TextBlock textBlock = theControl as System.Windows.Controls.TextBlock;
            if (enableControl)
            {
                textBlock.Visibility = Visibility.Visible;
            }
            else
            {
                textBlock.Visibility = Visibility.Hidden;
            }
        }

        // Om blankettkontroll, sätt aktiv på fältet i modellen också.
        if (control is FrameworkElement && (control as FrameworkElement).Name != "")
        {
            // Runs for every named FrameworkElement, whatever its type, including those no branch
            // above changed. A field number of 0 or less from the Name means the model is left
            // alone.
            long fieldNo = MainForm.ControlNoToFieldNo((control as FrameworkElement).Name);
            if (fieldNo > 0)
            {
                // Turns the name's page part into a zero-based page index. Each visual page after
                // the first adds 5 to the page number built below.
                long pageNo = MainForm.ControlNoToPageNo((control as FrameworkElement).Name) - 1;
                // The worksheet number is looked up by the page name decoded from the control's
                // Name.
                long workSheetNo = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(MainForm.ControlNoToPageName((control as FrameworkElement).Name));
                // Beräkna kontrollnumret i pageNo 1 för att använda EnableControlInModel.
                long tmpControlNo = MainForm.MakeControlNo((workSheetNo * 1000) + (pageNo * 5), fieldNo);

                // Example: with worksheet 2 and a page part of 2, pageNo is 1 and the page number
                // is 2 * 1000 + 1 * 5 = 2005, which MakeControlNo combines with fieldNo.
                // EnableControlInModel looks the form up through this.FormNo and this.MultNo, so
                // it uses only the page and field parts of tmpControlNo.
                this.EnableControlInModel(tmpControlNo, enableControl);
            }
        }
    }

    //Aktivera/avaktivera kontroll.
    public void EnableControl(long controlNo, bool enableControl)
    {
        // Without a Canvas nothing changes, in the GUI or in the model, because the model update
        // happens inside the object overload.
        if (this.Canvas == null) return;
        object theControl = this.GetControlObject(controlNo, null);

        // A control number with no matching control also leaves the model unchanged.
        if (theControl != null)
        {
          // Enabla Control i Gui.
          this.EnableControl(theControl, enableControl);
        }
    }

    // Aktivera/avaktivera fält i modellen.
    public void EnableControlInModel(long controlNo, bool isEnabled)
    {
        // Sets IsEnabled on the current state of one field in the form this window shows
        // (this.FormNo, this.MultNo); the form part of controlNo is not used. A missing form, page
        // or field is ignored without a message.
        long pageNo = MainForm.ControlNoToPageNo(controlNo);
        Form currentForm = this.FormModel.GetForm(this.FormNo, this.MultNo);
        if (currentForm != null)
        {
            Page currentPage = currentForm.GetPage(pageNo);
            if (currentPage != null)
            {
                long fieldNo = MainForm.ControlNoToFieldNo(controlNo);
                Field fieldSet = currentPage.GetField(fieldNo);
                if (fieldSet != null)
                {
                    // Obs! Enablar alla fälten i Formdata oavsett om de har kontroller i vyn.
                    fieldSet.GetCurrent().IsEnabled = isEnabled;
                }
            }
        }
    }

    //Sätt readOnly på strukturen i modellen som motsvarar en Control.
    public void SetReadOnlyOnControlInModel(long controlNo, bool readOnly)
    {
        // Counterpart to EnableControlInModel for IsReadOnly. It uses the same lookup through
        // this.FormNo and this.MultNo and silently skips a missing form, page or field in the same
        // way.
        long pageNo = MainForm.ControlNoToPageNo(controlNo);
        Form currentForm = this.FormModel.GetForm(this.FormNo, this.MultNo);
        if (currentForm != null)
        {
            Page currentPage = currentForm.GetPage(pageNo);
            if (currentPage != null)
            {
                long fieldNo = MainForm.ControlNoToFieldNo(controlNo);
                Field fieldSet = currentPage.GetField(fieldNo);
                if (fieldSet != null)
                {
                    fieldSet.GetCurrent().IsReadOnly = readOnly;
                }
            }
        }
    }

    //Sätt readOnly på en Control.
    public static void SetReadOnlyOnControl(object control, bool readOnly)
    {
        // Uses the ordinary read-only style; see the three-argument overload.
        SetReadOnlyOnControl(control, readOnly, false);
    }

    //Sätt readOnly på en Control.
    public static void SetReadOnlyOnControl(object control, bool readOnly, bool showBorderBrush)
    {
        // control must not be null, since GetType below throws on null; EnableControl, by
        // contrast, checks for null first. Types other than TextBox, CheckBox, RadioButton and
        // Button are left unchanged.
        object theControl = control;

        if (theControl.GetType() == typeof(TextBox))
        {
            TextBox txtBox = theControl as TextBox;
            if (readOnly == false)
            {
                // Making a TextBox editable again restores focus, the I-beam cursor, the default
                // style and the default border brush.
                txtBox.Focusable = true;
                txtBox.Cursor = System.Windows.Input.Cursors.IBeam;
                txtBox.Style = MainCore.GetDefaultTextBoxStyle();
                txtBox.BorderBrush = MainCore.GetDefaultBorderBrush(); // BorderBrush är rött som default för ReadOnly-fält (i Blankettmall.xaml). Annars blir ju de gula fälten röda om de är "ReadOnly".
            }
            else
            {
                // Read-only here means not focusable and showing an arrow cursor. This method
                // never sets IsReadOnly itself, so the look comes from the chosen Style.
                txtBox.Focusable = false;
                txtBox.Cursor = System.Windows.Input.Cursors.Arrow;
                // showBorderBrush picks the text-only read-only style; SetReadOnlyOnControls
                // passes its showTextOnly argument here.
                if (showBorderBrush)
                {
                    txtBox.Style = MainCore.GetReadOnlyTextOnlyTextBoxStyle();
                }
                else
                {
                    txtBox.Style = MainCore.GetReadOnlyTextBoxStyle();
                }
                txtBox.BorderBrush = null; // BorderBrush är rött som default för ReadOnly-fält (i Blankettmall.xaml). Annars blir ju de gula fälten röda om de är "ReadOnly".
            }
        }
        else if (theControl.GetType() == typeof(CheckBox))
        {
            CheckBox chkBox = theControl as CheckBox;
            if (readOnly == false)
            {
                // For CheckBox, RadioButton and Button only Focusable changes; their look and
                // IsEnabled stay as they are.
                chkBox.Focusable = true;
            }
            else
            {
                chkBox.Focusable = false;
            }
        }
        else if (theControl.GetType() == typeof(RadioButton))
        {
            RadioButton rdButton = theControl as RadioButton;
            if (readOnly == false)
            {
                rdButton.Focusable = true;
            }
            else
            {
                rdButton.Focusable = false;
            }
        }
        else if (theControl.GetType() == typeof(System.Windows.Controls.Button))
        {
            System.Windows.Controls.Button button = theControl as System.Windows.Controls.Button;
            if (readOnly == false)
            {
                button.Focusable = true;
            }
            else
            {
                button.Focusable = false;
            }
        }

    }

    //Sätt readOnly på gui-kontrollen och i modellen.
    public void SetReadOnlyOnControl(long controlNo, bool readOnly)
    {
        // With no Canvas, neither the control nor the model field is changed.
        if (this.Canvas == null) return;

        this.SetReadOnlyOnControl(controlNo, readOnly, false);        
    }

    //Sätt readOnly på gui-kontrollen och i modellen.
    public void SetReadOnlyOnControl(long controlNo, bool readOnly, bool showBorderBrush)
    {
        if (this.Canvas == null) return;

        // The model is updated below even when no control is found for controlNo, as long as a
        // Canvas exists.
        object theControl = this.GetControlObject(controlNo, null);

        if (theControl != null)
        {
           // Sätt GUI-fältet som ReadOnly.
            SetReadOnlyOnControl(theControl, readOnly, showBorderBrush);
        }
        SetReadOnlyOnControlInModel(controlNo, readOnly);
    }

    //Sätt readOnly på gui-kontrollerna och i modellen.
    public void SetReadOnlyOnControls(bool readOnly, bool showTextOnly, params long[] controlNos)
    {
        // Applies one read-only setting and one style choice to each control number in order; an
        // empty array does nothing.
        if (this.Canvas == null) return;

        for (int i = 0; i < controlNos.Length; i++)
        {
          this.SetReadOnlyOnControl(controlNos[i], readOnly, showTextOnly);
        }
    }

    //Aktivera/avaktivera kontroll.
    public void EnableControls(bool enableControl, params long[] controlNos)
    {
        // Each number goes through EnableControl(long), so each named control also updates its
        // field in the model.
        if (this.Canvas == null) return;

        for (int i = 0; i < controlNos.Length; i++)
        {
          EnableControl(controlNos[i], enableControl);
        }
    }

    //Kolla om kontrollen får redigeras.
    public static bool IsEnabledControl(object control)
    {
        // Answers whether a control can be edited, using a different signal for each type. A
        // TextBox counts as locked only when it is both not focusable and IsReadOnly. CheckBox,
        // RadioButton and Button count as locked when their Visibility is Hidden, which matches
        // how EnableControl hides CheckBox and RadioButton. Every other type, ComboBox included,
        // returns false, and a null control throws at GetType.
        object theControl = control;

        if (theControl.GetType() == typeof(TextBox))
        {
            TextBox txtBox = theControl as TextBox;
            // Both conditions must hold. SetReadOnlyOnControl clears only Focusable, so a TextBox
            // it locks counts as not editable here only if IsReadOnly is also true. A TextBox with
            // IsEnabled false still returns true.
            if (!txtBox.Focusable && txtBox.IsReadOnly)
            {
                return false;
            }
            return true;
        }
        else if (theControl.GetType() == typeof(CheckBox))
        {
            CheckBox chkBox = theControl as CheckBox;
            if (chkBox.Visibility == Visibility.Hidden)
            {
                return false;
            }
            return true;
        }
        else if (theControl.GetType() == typeof(RadioButton)) 
        {
            RadioButton rdButton = theControl as RadioButton;
            if (rdButton.Visibility == Visibility.Hidden)
            {
                return false;
            }
            return true;
        }
        else if (theControl.GetType() == typeof(System.Windows.Controls.Button))
        {
            System.Windows.Controls.Button button = theControl as System.Windows.Controls.Button;
            if (button.Visibility == Visibility.Hidden)
            {
                return false;
            }
            return true;
        }
        return false;
    }

    //Kolla om kontrollen får redigeras.
    public static bool IsControlEnabled(object control)
    {
      // A narrower check than IsEnabledControl: only a TextBox can return true, and only through
      // IsEnabled, the property EnableControl sets on text boxes.
      object theControl = control;

      if (theControl.GetType() == typeof(TextBox))
      {
        TextBox txtBox = theControl as TextBox;
        if (!txtBox.IsEnabled)
        {
          return false;
        }
        return true;
      }
      return false;
    }

    //Kolla om kontrollen får redigeras.
    public bool IsEnabledControl(long controlNo)
    {
        // A control number with no control on the Canvas gives false.
        object theControl = this.GetControlObject(controlNo, null);
        if (theControl == null) return false;
        return IsEnabledControl(theControl);
    }

    public bool IsControlEnabled(long controlNo)
    {
      object theControl = this.GetControlObject(controlNo, null);
      if (theControl == null) return false;
      return IsControlEnabled(theControl);
    }

    //Returnera formens multNo
    public long GetMultNo()
    {
        return MultNo;
    }

    public long GetFormNo()
    {
        return FormNo;
    }

    /// <summary>
    /// Builds a text name from a numeric control number: the worksheet name, "_", the visual page
    /// number, "_", then the field number.
    /// </summary>
    public string GetControlNo(long controlNo)
    {
        //Returnera kontrollnumret som Grafisk Ruta-Sida-Kontrollnr

        long formNo = MainForm.ControlNoToFormNo(controlNo);
        long pageNo = MainForm.ControlNoToPageNo(controlNo);
        long fieldNo = MainForm.ControlNoToFieldNo(controlNo);

        // The worksheet name comes from the form-number part of controlNo.
        string strWs = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetName(formNo);
        // Reverses the page encoding, where each visual page adds 5000 to the control number (5 to
        // the page number). For example, formNo 2 and pageNo 2005 give pageOffset 5000, so sida is 2;
        // pageNo 2000 gives pageOffset 0, so sida is 1.
        long pageOffset = (pageNo * 1000) - (formNo * 1000000);
        long sida = (pageOffset == 0 ? 1 : (pageOffset / 5000) + 1);
        // For example, field 15 on the second visual page gives the worksheet name followed by
        // "_2_15".
        return strWs + "_" + sida.ToString() + "_" + fieldNo.ToString();
    }

    /// <summary>
    /// Resolves a field name or number on the page currently shown (FormNo, PageNo, MultNo) to that
    /// field's ControlNo. An empty string, or a missing form, page or field, gives 0 without a
    /// message.
    /// </summary>
    public long GetControlNo(string ctrlNo)
    {
        //Datanamnet i LBCK kommer som Kolum4_0_0, vilket net ValidateData behöver se som GetControlNo
        if (ctrlNo.Length == 0)
        {
          return 0;
        }

        long formNo = FormNo;
        long pageNo = PageNo;
        long multNo = MultNo;
        long control = 0;

        Form currentForm = FormModel.GetForm(formNo, multNo);
        if (currentForm != null)
        {
            Page currentPage = currentForm.GetPage(pageNo);
            if (currentPage != null)
            {
                long fieldNo = 0;
                // A name containing "_" is decoded by ControlNoToFieldNo(string). Anything else
                // must be a plain number, because long.Parse throws FormatException otherwise.
                if (ctrlNo.Contains("_"))
                {
                  fieldNo = (ControlNoToFieldNo(ctrlNo));
                }
                else
                {
                  fieldNo = long.Parse(ctrlNo);
                }
                Field currentField = currentPage.GetField(fieldNo);
                if (currentField != null)
                {
                    control = currentField.ControlNo;
                }
            }
        }

        return control;
    }

    /// <summary>
    /// Only checks that at least four parts exist, which covers indexes 0 to 3 read by GetPageNo
    /// and GetControlNo(string[]). The parts themselves are not validated.
    /// </summary>
    public bool GetIsControlNoValid(string[] stringArray)
    {
      if (stringArray.Length >= 4)
      {
        return true;
      }
      return false;
    }

    public long GetPageNo(string[] stringArray)
    {
        // Parts 0 and 1 are joined with "_" again, so the name looked up keeps its own underscore.
        long ws =  CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(stringArray[0] + "_" + stringArray[1]);
        long wsNo = ws * 1000000;
        // Part 2 is the 1-based visual page, and each page after the first adds 5000. long.Parse
        // throws on non-numeric text.
        long valR = (long.Parse(stringArray[2]) - 1) * 5000;
        long sumKolSida = wsNo + valR; // (1009990 + 1004999) = 2014989
        // Dividing by 1000 gives worksheet * 1000 + (page - 1) * 5, exact because both terms are
        // multiples of 1000. Example: worksheet 2, page 2 gives 2005000 / 1000 = 2005.
        long sida = sumKolSida / 1000; // 2014989 / 1000 = 2014,989 = 2014
        return sida;
    }

    /// <summary>
    /// Builds the numeric control number worksheet * 1000000 + (page - 1) * 5000 + field from the
    /// four name parts. The first steps are the same as in GetPageNo, so for a field below 1000 the
    /// result divided by 1000 equals GetPageNo's result.
    /// </summary>
    public long GetControlNo(string[] stringArray)
    {
        //Datanamnet i LBCK kommer som Grafisk_Ruta_Sida_Kontrollnr

        long ws = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(stringArray[0] + "_" + stringArray[1]);
        long wsNo = ws * 1000000;
        long valR = (long.Parse(stringArray[2]) - 1) * 5000;
        long sumKolSida = wsNo + valR; // (1009990 + 1004999) = 2014989
        long kol = long.Parse(stringArray[3]);
        // Example: worksheet 2, page 2 and field 15 give 2000000 + 5000 + 15 = 2005015. Pages lie
        // 5000 apart, so field numbers up to 4999 keep each page's range separate.
        return sumKolSida + kol;
    }

    /// <summary>
    /// Writes value into the field named by controlNo on this.MultNo; the five-argument overload
    /// does the type-specific conversion.
    /// </summary>
    public void SetField(long controlNo, object value)
    {
        long multNo = this.MultNo;

        SetField(MainForm.ControlNoToFormNo(controlNo), MainForm.ControlNoToPageNo(controlNo),
          MainForm.ControlNoToFieldNo(controlNo), multNo, value);
    }

    public void SetField(long controlNo, object value, long multNo)
    {
        SetField(MainForm.ControlNoToFormNo(controlNo), MainForm.ControlNoToPageNo(controlNo),
          MainForm.ControlNoToFieldNo(controlNo), multNo, value);
    }

    /// <summary>
    /// Stores data in a field's current state according to the field type. Text types keep
    /// data.ToString() in Text, and number types fill both Value and Text. Checkbox and radio types
    /// store a number with "X" as Text, and A and date-picker text loses its dashes. A type that
    /// matches no branch is left unchanged without a message, while a missing form, page or field
    /// is reported through QuickMessage with MoreInfo.
    /// </summary>
    public void SetField(long formNo, long pageNo, long fieldNo, long multNo, object data)
    {

        Form currentForm = FormModel.GetForm(formNo, multNo) as Form;
        if (currentForm != null)
        {
            Page currentPage = currentForm.GetPage(pageNo);
            if (currentPage != null)
            {
                Field currentField = currentPage.GetField(fieldNo);
                if (currentField != null)
                {
                    if (currentField.Type == "X" || currentField.Type == "CX" || currentField.Type == "CXF" ||
                      currentField.Type == "CXS" || currentField.Type == "XF" || currentField.Type == "XS" ||
                      currentField.Type == "CB" || currentField.Type == "Z1" || currentField.Type == "Z1_S1" ||
                      currentField.Type == "Z2" || currentField.Type == "P" || currentField.Type == "ORG" || 
                      currentField.Type == "ORG2" || currentField.Type == "XN" || currentField.Type == "CXN") //Database: char 255
                    {
                        // For text types, null becomes an empty string; Value is not touched.
                        if (data != null)
                        {
                            currentField.GetCurrent().Text = data.ToString();
                        }
                        else
                        {
                            currentField.GetCurrent().Text = "";
                        }
                    }
                    else if (currentField.Type == "D" || currentField.Type == "DS" || currentField.Type == "DD" || 
                      currentField.Type == "DDS" || currentField.Type == "DN" || currentField.Type == "L" || currentField.Type == "LF" ||
                      currentField.Type == "LS" || currentField.Type == "LN" || currentField.Type == "F" 
                      || currentField.Type == "FD" || currentField.Type == "FS")                            //Database: num 15
                    {
                        double numericValue = Convert.ToDouble(data);
                        if (data != null && numericValue != 0 && !Double.IsInfinity(numericValue) && !Double.IsNaN(numericValue) &&
                          !Double.IsNegativeInfinity(numericValue) && !Double.IsPositiveInfinity(numericValue))
                        {
                            // Avrunda fält som är av typen L, LF, LS eller LN.
                            if (currentField.Type == "L" || currentField.Type == "LF" || currentField.Type == "LS" ||
                              currentField.Type == "LN")
                            {
                                // L-type values are stored after CTMath.Round, while Text below
                                // keeps data's own string form with spaces removed, so Text and
                                // Value can differ.
                                currentField.GetCurrent().Value = CoreCommonTypes.CTMath.Round(Convert.ToDouble(data));
                            }
                            else
                            {
                                currentField.GetCurrent().Value = Convert.ToDouble(data);
                            }
                            currentField.GetCurrent().Text = data.ToString().Replace(" ", ""); //Ta bort blanksteg
                        }
                        else //Om 0.. Sätt 0 om visa nollor, annars tomt.
                        {
                            // Besides zero, null, infinity and NaN also end up in this branch, so
                            // none of them is stored as such.
                            if (currentField.GetCurrent().ShowZero) //skriv0
                            {
                                currentField.GetCurrent().Value = 0;
                                currentField.GetCurrent().Text = "0";
                            }
                            else
                            {
                                currentField.GetCurrent().Value = null;
                                currentField.GetCurrent().Text = "";
                            }
                        }
                    }
                    else if (currentField.Type == "A" || currentField.Type == "AN") //Database: char 1
                    {
                        if (data != null)
                        {
                            // Dashes are removed from the text, so "12-3" is stored as "123".
                            currentField.GetCurrent().Text = data.ToString().Replace("-","");
                        }
                        else
                        {
                            currentField.GetCurrent().Text = "";
                        }
                    }
                    else if (currentField.Type == "C" || currentField.Type == "CN" || currentField.Type == "CS" ||
                      currentField.Type == "RB" || currentField.Type == "RBS")      //Database: num 1
                    {
                        if (data != null)
                        {
                            currentField.GetCurrent().Value = Convert.ToDouble(data);
                            // Text is set to "X" only for the value 1. Any other value clears
                            // Text.
                            if (currentField.GetCurrent().Value == 1)
                            {
                                currentField.GetCurrent().Text = "X";
                            }
                            else
                            {
                                currentField.GetCurrent().Text = "";
                            }
                        }
                        else
                        {
                            // Null clears both Value and Text here, whereas the number types pass
                            // null through the ShowZero choice.
                            currentField.GetCurrent().Value = null;
                            currentField.GetCurrent().Text = "";
                        }
                    }
                    else if (currentField.Type == "CBO")//Database: char 80
                    {
                        if (data != null)
                        {
                            currentField.GetCurrent().Text = data.ToString();
                        }
                        else
                        {
                            currentField.GetCurrent().Text = "";
                        }
                    }
                    else if (currentField.Type == "DTP") //När databasen fylls med USERDATE, ta BORT "-" innan (dd-MM-yyyy --> ddMMyyyy) för att få datumkontroll.
                    {
                        if (data != null)
                        {
                            currentField.GetCurrent().Text = data.ToString().Replace("-", "");
                        }
                        else
                        {
                            currentField.GetCurrent().Text = "";
                        }
                    }
                }
                else
                {
                    // Reached for a field number the page does not have; MoreInfo is built from
                    // formNo, pageNo, fieldNo and multNo.
                    CoreSharedResources.Dialogs.QuickMessage.Show("SetField anropas med icke existerande fältnummer!" + MoreInfo(formNo, pageNo, fieldNo, multNo));
                }
            }
            else
            {
                CoreSharedResources.Dialogs.QuickMessage.Show("SetField anropas med icke existerande sidanummer!" + MoreInfo(formNo, pageNo, fieldNo, multNo));
            }
        }
        else
        {
            CoreSharedResources.Dialogs.QuickMessage.Show("SetField anropas med icke existerande blankett!" + MoreInfo(formNo, pageNo, fieldNo, multNo));
        }
    }

    /// <summary>
    /// Reads the field on this.MultNo; see the four-argument overload.
    /// </summary>
    public string GetFieldText(long controlNo)
    {
        long multNo = this.MultNo;
        return GetFieldText(MainForm.ControlNoToFormNo(controlNo), MainForm.ControlNoToPageNo(controlNo),
          MainForm.ControlNoToFieldNo(controlNo), multNo);
    }

    public string GetFieldText(long controlNo, long multNo)
    {
        return GetFieldText(MainForm.ControlNoToFormNo(controlNo), MainForm.ControlNoToPageNo(controlNo),
          MainForm.ControlNoToFieldNo(controlNo), multNo);
    }

    /// <summary>
    /// Returns the stored Text only while Value is not null, so a field with text but no Value
    /// gives "". SetField's text, A, CBO and DTP branches set only Text, so for those types the
    /// result depends on a Value set elsewhere; GetXField returns Text without this check. A
    /// missing form, page or field shows a QuickMessage and gives "".
    /// </summary>
    public string GetFieldText(long formNo, long pageNo, long fieldNo, long multNo)
    {
        Form currentForm = FormModel.GetForm(formNo, multNo) as Form;
        if (currentForm != null)
        {
            Page currentPage = currentForm.GetPage(pageNo);
            if (currentPage != null)
            {
                Field currentField = currentPage.GetField(fieldNo);
                if (currentField != null)
                {
                    if (currentField.GetCurrent().Value != null)
                    {
                        return currentField.GetCurrent().Text;
                    }
                    else
                    {
                        return "";
                    }
                }
                else 
                {
                    CoreSharedResources.Dialogs.QuickMessage.Show("GetFieldText anropas med icke existerande fältnummer!" + MoreInfo(formNo, pageNo, fieldNo, multNo));
                }
            }
            else
            {
                CoreSharedResources.Dialogs.QuickMessage.Show("GetFieldText anropas med icke existerande sidanummer!");
            }
        }
        else
        {
            CoreSharedResources.Dialogs.QuickMessage.Show("GetFieldText anropas med icke existerande blankett!");
        }
        return "";
    }

    /// <summary>
    /// Returns the Field itself, so callers can reach GetCurrent() directly. Gives null after a
    /// QuickMessage when the form, page or field is missing.
    /// </summary>
    public Field GetFieldObj(long controlNo)
    {
      long multNo = this.MultNo;
      return GetFieldObj(MainForm.ControlNoToFormNo(controlNo), MainForm.ControlNoToPageNo(controlNo),
        MainForm.ControlNoToFieldNo(controlNo), multNo);
    }

    public Field GetFieldObj(long controlNo, long multNo)
    {
      return GetFieldObj(MainForm.ControlNoToFormNo(controlNo), MainForm.ControlNoToPageNo(controlNo),
        MainForm.ControlNoToFieldNo(controlNo), multNo);
    }

    public Field GetFieldObj(long formNo, long pageNo, long fieldNo, long multNo)
    {
      Form currentForm = FormModel.GetForm(formNo, multNo) as Form;
      if (currentForm != null)
      {
        Page currentPage = currentForm.GetPage(pageNo);
        if (currentPage != null)
        {
          Field currentField = currentPage.GetField(fieldNo);
          if (currentField != null)
          {
            return currentField;
          }
          else
          {
            CoreSharedResources.Dialogs.QuickMessage.Show("GetFieldObj anropas med icke existerande fältnummer!" + MoreInfo(formNo, pageNo, fieldNo, multNo));
          }
        }
        else
        {
          CoreSharedResources.Dialogs.QuickMessage.Show("GetFieldObj anropas med icke existerande sidanummer!");
        }
      }
      else
      {
        CoreSharedResources.Dialogs.QuickMessage.Show("GetFieldObj anropas med icke existerande blankett!");
      }
      return null;
    }

    /// <summary>
    /// The optional formModel lets the value be read from a FormModel other than this.FormModel.
    /// </summary>
    public double GetField(long controlNo, FormModel formModel = null)
    {
        long multNo = this.MultNo;
        return GetField(MainForm.ControlNoToFormNo(controlNo), MainForm.ControlNoToPageNo(controlNo),
          MainForm.ControlNoToFieldNo(controlNo), multNo, formModel);
    }

    public double GetField(long controlNo, long multNo, FormModel formModel = null)
    {
        return GetField(MainForm.ControlNoToFormNo(controlNo), MainForm.ControlNoToPageNo(controlNo),
          MainForm.ControlNoToFieldNo(controlNo), multNo, formModel);
    }

    /// <summary>
    /// Returns the numeric Value, with 0 for a null Value. It also returns 0, after a QuickMessage,
    /// for a missing form, page or field, so a 0 alone does not tell these cases apart.
    /// GetIsFieldValid can check that the field exists first, without a message.
    /// </summary>
    public double GetField(long formNo, long pageNo, long fieldNo, long multNo, FormModel formModel = null)
    {
        Form currentForm;
        if (formModel == null)
        {
            currentForm = FormModel.GetForm(formNo, multNo) as Form;
        }
        else
        { 
            currentForm = formModel.GetForm(formNo, multNo) as Form;
        }
        
        if (currentForm != null)
        {
            Page currentPage = currentForm.GetPage(pageNo);
            if (currentPage != null)
            {
                Field currentField = currentPage.GetField(fieldNo);
                if (currentField != null)
                {
                    if (currentField.GetCurrent().Value != null)
                    {
                        return (double)currentField.GetCurrent().Value;
                    }
                    else
                    {
                        return 0;
                    }
                }
                else
                {
                    CoreSharedResources.Dialogs.QuickMessage.Show("GetField anropas med icke existerande fältnummer!" + MoreInfo(formNo, pageNo, fieldNo, multNo));
                }
            }
            else 
            {
                CoreSharedResources.Dialogs.QuickMessage.Show("GetField anropas med icke existerande sidanummer!");
            }
        }
        else
        {
            CoreSharedResources.Dialogs.QuickMessage.Show("GetField anropas med icke existerande blankett!");
        }
        return 0;
    }



    /// <summary>
    /// Uses this.MultNo; the two-argument overload also treats a multNo of 0 as this.MultNo.
    /// </summary>
    public Boolean IsUserChangedField(long ControlNo)
    {
        return IsUserChangedField(ControlNo, this.MultNo);
    }

    public Boolean IsUserChangedField(long ControlNo, long multNo)
    {
        Form currentForm;
        long formNo = MainForm.ControlNoToFormNo(ControlNo);
        // A multNo of 0 stands for the current MultNo.
        if (multNo == 0)
        {
            currentForm = FormModel.GetForm(formNo, this.MultNo) as Form;
        }
        else
        {
            currentForm = FormModel.GetForm(formNo, multNo) as Form;
        }

        if (currentForm != null)
        {
            long pageNo = MainForm.ControlNoToPageNo(ControlNo);
            Page currentPage = currentForm.GetPage(pageNo);
            if (currentPage != null)
            {
                long fieldNo = MainForm.ControlNoToFieldNo(ControlNo);
                Field currentField = currentPage.GetField(fieldNo);

                // A missing page or field counts as not changed; no message is shown.
                if (currentField != null && currentField.GetCurrent().IsUserChangedField)
                {
                    return true;
                }
            }
        }

        return false;
    }


    public void SetUserChangedField(long controlNo, bool action)
    {
        long multNo = this.GetMultNo();
        this.SetUserChangedField(controlNo, multNo, action);
    }

    public void SetUserChangedField(long ControlNo, long multNo, Boolean action)
    {
        Form currentForm;
        long formNo = MainForm.ControlNoToFormNo(ControlNo);
        // Unlike IsUserChangedField, a multNo of 0 is passed to GetForm as is rather than replaced
        // by this.MultNo. A missing form, page or field is ignored.
        currentForm = FormModel.GetForm(formNo, multNo) as Form;

        if (currentForm != null)
        {
            long pageNo = MainForm.ControlNoToPageNo(ControlNo);
            Page currentPage = currentForm.GetPage(pageNo);
            if (currentPage != null)
            {
                long fieldNo = MainForm.ControlNoToFieldNo(ControlNo);
                Field currentField = currentPage.GetField(fieldNo);

                if (currentField != null)
                {
                    currentField.GetCurrent().IsUserChangedField = action;
                }
            }
        }
    }


    public void SetShowZero(Boolean show, params long[] controlNos)
    {
        SetShowZero(MultNo, show, controlNos);
    }

    /// <summary>
    /// Sets ShowZero on each listed field, skipping missing ones silently, then calls UpdateCtrls
    /// once after the loop, even when no field was found. The flag steers SetField's zero branch,
    /// so it applies to later writes of 0 or null.
    /// </summary>
    public void SetShowZero(long multNo,Boolean show, params long[] controlNos)
    {
        for (int i = 0; i < controlNos.Length; i++)
        {
            long formNo = MainForm.ControlNoToFormNo(controlNos[i]);
            long pageNo = MainForm.ControlNoToPageNo(controlNos[i]);
            long fieldNo = MainForm.ControlNoToFieldNo(controlNos[i]);

            Form currentForm = FormModel.GetForm(formNo, multNo) as Form;
            if (currentForm != null)
            {
                Page currentPage = currentForm.GetPage(pageNo);
                if (currentPage != null)
                {
                    Field currentField = currentPage.GetField(fieldNo);
                    if (currentField != null)
                    {
                        currentField.GetCurrent().ShowZero = show;
                    }
                }
            }
        }
        this.UpdateCtrls();
    }

    /// <summary>
    /// multNo defaults to 0, which means this.MultNo; a missing form, page or field gives false.
    /// </summary>
    public Boolean IsShowZero(long controlNo, long multNo = 0)
    {
        Form currentForm;
        long formNo = MainForm.ControlNoToFormNo(controlNo);
        long pageNo = MainForm.ControlNoToPageNo(controlNo);
        long fieldNo = MainForm.ControlNoToFieldNo(controlNo);

        if (multNo == 0)
        {
            currentForm = FormModel.GetForm(formNo, this.MultNo) as Form;
        }
        else
        {
            currentForm = FormModel.GetForm(formNo, multNo) as Form;
        }

        if (currentForm != null)
        {
            Page currentPage = currentForm.GetPage(pageNo);
            if (currentPage != null)
            {
                Field currentField = currentPage.GetField(fieldNo);
                if (currentField != null && currentField.GetCurrent().ShowZero)
                {
                    return true;
                }
            }
        }

        return false;
    }

    //Kolla om kontrollen är giltig i Form.
    public bool GetIsFieldValid(long controlNo)
    {
      long multNo = this.MultNo;
      return GetIsFieldValid(MainForm.ControlNoToFormNo(controlNo), MainForm.ControlNoToPageNo(controlNo),
        MainForm.ControlNoToFieldNo(controlNo), multNo);
    }

    public bool GetIsFieldValid(long controlNo, long multNo)
    {
      return GetIsFieldValid(MainForm.ControlNoToFormNo(controlNo), MainForm.ControlNoToPageNo(controlNo),
        MainForm.ControlNoToFieldNo(controlNo), multNo);
    }

    /// <summary>
    /// Only tests that the form, page and field exist, without the QuickMessage the getters show,
    /// so it can guard GetField, GetXField or SetField calls.
    /// </summary>
    public bool GetIsFieldValid(long formNo, long pageNo, long fieldNo, long multNo)
    {
      Form currentForm = FormModel.GetForm(formNo, multNo) as Form;
      if (currentForm != null)
      {
          Page currentPage = currentForm.GetPage(pageNo);
          if (currentPage != null)
          {
              Field currentField = currentPage.GetField(fieldNo);
              if (currentField != null)
              {
                return true;
              }
          }
      }
      return false;
    }

    public string GetXField(long controlNo, FormModel formModel = null)
    {
        long multNo = this.MultNo;
        return GetXField(MainForm.ControlNoToFormNo(controlNo), MainForm.ControlNoToPageNo(controlNo),
          MainForm.ControlNoToFieldNo(controlNo), multNo, formModel);
    }

    public string GetXField(long controlNo, long multNo, FormModel formModel = null)
    {
      return GetXField(MainForm.ControlNoToFormNo(controlNo), MainForm.ControlNoToPageNo(controlNo),
        MainForm.ControlNoToFieldNo(controlNo), multNo, formModel);
    }

    /// <summary>
    /// Returns the stored Text whether or not Value is set, unlike GetFieldText; formModel works as
    /// in GetField.
    /// </summary>
    public string GetXField(long formNo, long pageNo, long fieldNo, long multNo, FormModel formModel = null)
    {
        Form currentForm;
        if (formModel == null)
        {
            currentForm = FormModel.GetForm(formNo, multNo) as Form;
        }
        else
        {
            currentForm = formModel.GetForm(formNo, multNo) as Form;
        }

        if (currentForm != null)
        {
            Page currentPage = currentForm.GetPage(pageNo);
            if (currentPage != null)
            {
                Field currentField = currentPage.GetField(fieldNo);
                if (currentField != null)
                {
                  return currentField.GetCurrent().Text;
                }
                else
                {
                    CoreSharedResources.Dialogs.QuickMessage.Show("GetXField anropas med icke existerande fältnummer!" + MoreInfo(formNo, pageNo, fieldNo, multNo));
                }
            }
            else
            {
                CoreSharedResources.Dialogs.QuickMessage.Show("GetXField anropas med icke existerande sidanummer!");
            }
        }
        else
        {
            CoreSharedResources.Dialogs.QuickMessage.Show("GetXField anropas med icke existerande blankett!");
        }
        return "";
    }

    /// <summary>
    /// Passes null to SetField for each control. Number fields then get 0 and "0" or are cleared
    /// according to ShowZero, text fields get "", and checkbox and radio fields get a null Value.
    /// </summary>
    public void SetZeroField(params long[] controlNoArray)
    {
        for (int i = 0; i < controlNoArray.Length; i++)
        {
            SetField(controlNoArray[i], (object)null);
        }
    }

    public void CheckDate(long controlNo, long multNo = 0)
    {
        // A multNo of 0 means this.MultNo.
        if (multNo == 0)
        {
            multNo = this.MultNo;
        }

        // Empty fields are skipped. A non-empty text that ValidateDate rejects is reported and
        // then cleared by writing "" back through SetField.
        if (IsAnythingInField(controlNo, multNo) && 
            !CoreCommonTypes.Date.ValidateDate(GetXField(controlNo, multNo)))
        {
            CoreSharedResources.Dialogs.QuickMessage.Show("Felaktigt datum (ÅÅÅÅMMDD).", CoreSharedResources.Dialogs.QuickMessage.Image.Info);
            SetField(controlNo, "", multNo);
        }
    }

    /// <summary>
    /// Validates a date-range text on this.MultNo; an empty text is skipped.
    /// </summary>
    public void CheckDates(long controlNo)
    {
        string strVal = GetXField(controlNo);
        if (strVal != "")
        {
            // A value of thirteen characters with a dash at index 6, that is six characters, a
            // dash and six more, is handed to CheckYear. Everything else is checked as a full date
            // range.
            if (strVal.Length == 13 && (strVal.Substring(6, 1).Contains("-")))
            {
                CheckYear(controlNo, 0);
            }
            else
            {
                bool valid = true;
                // The return value covers the format check, while valid, passed by ref and
                // starting as true, carries the second condition reported below.
                if (!CoreCommonTypes.Date.ValidateDates(strVal, ref valid))
                {
                    CoreSharedResources.Dialogs.QuickMessage.Show("Felaktigt datum (ÅÅÅÅMMDD-ÅÅÅÅMMDD).", CoreSharedResources.Dialogs.QuickMessage.Image.Info);
                    // Both failures clear the field through SetField on this.MultNo.
                    SetField(controlNo, "");
                }
                else if (!valid)
                {
                    CoreSharedResources.Dialogs.QuickMessage.Show("Datum (T.o.m) är före datum (Fr.o.m).).", CoreSharedResources.Dialogs.QuickMessage.Image.Info);
                    SetField(controlNo, "");
                }
            }
        }
    }


}
}
