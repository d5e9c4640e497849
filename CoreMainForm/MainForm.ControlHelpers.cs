/*
 * Holds the helpers that the manual form code uses to read, check and change the fields and
 * controls on its pages. A control number packs form, page and field into one long value. Most
 * helpers split it with the ControlNoTo... and FormNoToControlNo methods, then read or write the
 * model through GetField, GetXField and SetField. Control lookups go through GetControlObject,
 * which looks up a named element on the current Canvas, and the check box and radio button setters
 * keep that element and the model value in step. When a multNo argument is 0, it is replaced by
 * the current MultNo or GetMultNo().
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using CoreFormModel;
using CoreCommonTypes;
using CoreInfo;
using CoreMain;

namespace CoreMainForm
{
    /// <summary>
    /// Basklass till manuell blankett
    /// </summary>
    public partial class MainForm : FormControlEvent
    {
        #region Attributes

        /// <summary>
        /// Normalises a year entered in a field: short years get a leading "20" or "200", and years
        /// that are too long or contain non-digits get a warning.
        /// </summary>
        public void CheckYear(long controlNo, long multNo = 0)
        {
            // A multNo of 0 means the current multiple, so callers can pass only the control
            // number.
            if (multNo == 0)
                multNo = MultNo;

            // An empty field is left alone, so clearing a year never triggers a warning.
            if (GetXField(controlNo, multNo) == "")
                return;

            if (IsNumericFld(controlNo, multNo))
            {

                double currentValue = GetField(controlNo, multNo);
                // Zero or negative values are left unchanged. A value of 9 becomes 2000 + 9 =
                // 2009, and a value of 12345 only gets a warning and is not changed.
                if (currentValue > 0)
                {
                    if (GetField(controlNo, multNo) < 100)
                        SetField(controlNo, 2000 + currentValue, multNo);
                    else if (GetField(controlNo, multNo) > 9999)
                        CoreSharedResources.Dialogs.QuickMessage.Show("För högt årtal", CoreSharedResources.Dialogs.QuickMessage.Image.Warning);
                }
            }
            else
            {
                string value = GetXField(controlNo, multNo);
                string yearVal = "";

                // Text fields must hold digits only; on failure the warning is shown and the text
                // is kept as typed.
                if (!FormatString.IsInteger(value))
                {
                    CoreSharedResources.Dialogs.QuickMessage.Show("Årtalet innehåller icke numeriska värden", CoreSharedResources.Dialogs.QuickMessage.Image.Warning);
                    return;
                }
                if (value.Length > 0)
                {
                    // Example: "9" becomes "2009" and "12" becomes "2012"; three or four digits
                    // are accepted as they are, and five or more digits only give a warning while
                    // the text stays.
                    switch (value.Length)
                    {
                        case 1:
                            yearVal = "200";  // 2009
                            yearVal += value;
                            SetField(controlNo, yearVal, multNo);
                            break;
                        case 2:
                            yearVal = "20";  // 2009
                            yearVal += value;
                            SetField(controlNo, yearVal, multNo);
                            break;
                        case 3:
                        case 4:
                            break;

                        default:
                            CoreSharedResources.Dialogs.QuickMessage.Show("För högt årtal", CoreSharedResources.Dialogs.QuickMessage.Image.Warning);
                            break;

                    }
                }
            }
        }

        /// <summary>
        /// Builds a brush from a fixed markup layout by splitting on spaces: the second token must
        /// carry the quoted start point "x,y", the third the end point, and each GradientStop tag
        /// must carry its quoted colour as second token and its offset as third. Any other
        /// attribute order or spacing makes the indexing or parsing throw.
        /// </summary>
        public LinearGradientBrush GetLinearGradientBrushFromString(string xamlCode)
        {
            LinearGradientBrush brush;
            GradientStopCollection gradientStops = new GradientStopCollection();
            string startPointExtract = xamlCode.Split(' ')[1];
            string startPointStr = startPointExtract.Split('"')[1];
            // Dots are turned into commas before double.Parse, so "0.5" is read as "0,5"; parsing
            // then relies on the current culture using a comma as decimal separator.
            double startPointX = double.Parse(startPointStr.Split(',')[0].Replace('.', ','));
            Point startPoint = new Point(startPointX, double.Parse(startPointStr.Split(',')[1].Replace('.', ',')));
            string endPointExtract = xamlCode.Split(' ')[2];
            string endPointStr = endPointExtract.Split('"')[1];
            double endPointX = double.Parse(endPointStr.Split(',')[0].Replace('.', ','));
            Point endPoint = new Point(endPointX, double.Parse(endPointStr.Split(',')[1].Replace('.', ',')));
            int gradStop = 0;
            // The search always restarts at the same index; it moves forward only because each
            // handled GradientStop tag is removed from the string at the end of the loop body.
            while ((gradStop = xamlCode.IndexOf("<GradientStop", gradStop)) != -1)
            {
                string current = xamlCode.Substring(gradStop, xamlCode.IndexOf('>', gradStop) + 1 - gradStop);
                string colorStr = current.Split(' ')[1];
                // The HTML-style colour text is read with System.Drawing and its alpha, red, green
                // and blue channels are copied into a WPF Color one by one.
                System.Drawing.Color rawColor = System.Drawing.ColorTranslator.FromHtml(colorStr.Split('"')[1]);
                Color colorExtract = new Color();
                colorExtract.R = rawColor.R;
                colorExtract.G = rawColor.G;
                colorExtract.B = rawColor.B;
                colorExtract.A = rawColor.A;
                string offsetStr = current.Split(' ')[2];
                double offset = double.Parse(offsetStr.Split('"')[1].Replace('.', ','));
                gradientStops.Add(new GradientStop(colorExtract, offset));
                // Removing the handled tag lets the next IndexOf find the following stop. Replace
                // removes every identical copy of the tag, so duplicate stops collapse into one.
                xamlCode = xamlCode.Replace(current, "");
            }
            brush = new LinearGradientBrush(gradientStops, endPoint, startPoint);
            return brush;
        }

        /// <summary>
        /// Removes the outline, effect and fill of the element named "rectangle1" on the current
        /// canvas. That element must exist as a Rectangle, or the first assignment throws.
        /// </summary>
        public void TerminalServiceThemeOnBlanketter()
        {
            Rectangle rect = new Rectangle();
            rect = Canvas.FindName("rectangle1") as Rectangle;
            rect.Stroke = null;
            rect.Effect = null;
            rect.Fill = null;
        }

        /// <summary>
        /// Takes the second underscore-separated part of a control name, so "A_12_3_7" gives
        /// "P_12"; a name without an underscore makes the index throw.
        /// </summary>
        public static string ControlNoToPageName(string controlNo)
        {
            string[] typeFind = controlNo.Split('_');

            return ("P_" + typeFind[1]);
        }


        /// <summary>
        /// For "A_12_3_7" this gives 3; the third part must parse as a long.
        /// </summary>
        public static long ControlNoToPageNo(string controlNo)
        {
            string[] typeFind = controlNo.Split('_');

            return long.Parse(typeFind[2]);
        }

        /// <summary>
        /// For "A_12_3_7" this gives 7; names with fewer than four parts give -1 instead of
        /// throwing.
        /// </summary>
        public static long ControlNoToFieldNo(string controlNo)
        {
            string[] typeFind = controlNo.Split('_');

            if (typeFind.Length >= 4)
                return long.Parse(typeFind[3]);
            else
                return -1;
        }
        /// <summary>
        /// Multipel-blnr - sätter text på en hyperlänk
        /// </summary>
        /// <param name="controlNo">control-nr</param>
        /// <param name="text">text som ska sättas</param>
        public void SetHyperlinkText(long controlNo, string text)
        {
            // Without a canvas no controls can be looked up, so the call is silently ignored.
            if (Canvas == null)
                return;

            TextBlock indikator = GetControlObject(controlNo) as TextBlock;
            if (indikator == null) return;
            // The first inline of the text block must be a Hyperlink; its content is replaced in
            // full by the new text.
            Hyperlink link = indikator.Inlines.FirstInline as Hyperlink;

            link.Inlines.Clear();
            link.Inlines.Add(text);
        }

        /// <summary>
        /// Hämtar texten i länken
        /// </summary>
        /// <param name="controlNo">Kontrollfältsnumret</param>
        /// <returns>Texten i länken</returns>
        public string GetHyperlinkText(long controlNo)
        {
            // Returns the whole text of the TextBlock that holds the link, or "" when the control
            // is not on the current page.
            TextBlock idicator = GetControlObject(controlNo) as TextBlock;
            if (idicator == null) return "";

            return idicator.Text;
        }

        /// <summary>
        /// Multipel-blnr - Slår på CheckBox (kryssruta), checkar den till annars fälls krysset
        /// </summary>
        /// <param name="controlNo">Kontrollfältsnumret</param>
        public void CheckBoxSwitchStatus(long controlNo)
        {
            // The check box must exist on the current canvas and have a definite state; a missing
            // control or an indeterminate (null) IsChecked makes this throw.
            CheckBox cb = GetCheckBox(controlNo);// Den aktuella checkboxen

            if ((bool)cb.IsChecked)
            {
                cb.IsChecked = false;
                SetField(controlNo, null); // Sätt aktuellt fält till NULL
            }
            else
            {
                cb.IsChecked = true;
                SetField(controlNo, 1); // Sätt aktuellt fält till 1
            }
        }

        /// <summary>
        /// Multipel-blnr - Slår på CheckBox (kryssruta), checkar den till annars fälls krysset
        /// </summary>
        /// <param name="controlNo">Kontrollfältsnumret</param>
        /// <param name="multno">Multnumret</param>
        public void CheckBoxSwitchStatus(long controlNo, long multno)
        {
            // The check box is looked up on the current canvas whatever multno is given; only the
            // model write uses multno.
            CheckBox cb = GetCheckBox(controlNo);// Den aktuella checkboxen

            if ((bool)cb.IsChecked)
            {
                cb.IsChecked = false;
                SetField(controlNo, null, multno); // Sätt aktuellt fält till NULL
            }
            else
            {
                cb.IsChecked = true;
                SetField(controlNo, 1, multno); // Sätt aktuellt fält till 1
            }
        }

        /// <summary>
        /// Multipel-blnr - Checkar(true) eller fäller(false) en CheckBox i ett kontrollfält
        /// </summary>
        /// <param name="controlNo">Kontrollfältsnumret</param>
        /// <param name="status">Kryssrutans status (checkad eller ej checkad)</param>
        public void CheckBoxSetStatus(long controlNo, bool status)
        {
            // Unchecking writes null rather than 0, so the field becomes empty in the model and
            // does not hold a zero value.
            CheckBox cb = GetCheckBox(controlNo); // Den aktuella checkboxen

            if (status == false)
            {
                cb.IsChecked = false;
                SetField(controlNo, null); // Sätt aktuellt fält till NULL
            }
            else
            {
                cb.IsChecked = true;
                SetField(controlNo, 1); // Sätt aktuellt fält till 1
            }
        }

        /// <summary>
        /// Multipel-blnr - Checkar(true) eller fäller(false) en CheckBox i ett kontrollfält
        /// </summary>
        /// <param name="controlNo">Kontrollfältsnumret</param>
        /// <param name="status">Kryssrutans status (checkad eller ej checkad)</param>
        /// <param name="multno">Multnumret</param>
        public void CheckBoxSetStatus(long controlNo, bool status, long multno)
        {
            // Same as the overload above, but the model value is written to the given multiple.
            CheckBox cb = GetCheckBox(controlNo); // Den aktuella checkboxen

            if (status == false)
            {
                cb.IsChecked = false;
                SetField(controlNo, null, multno); // Sätt aktuellt fält till NULL
            }
            else
            {
                cb.IsChecked = true;
                SetField(controlNo, 1, multno); // Sätt aktuellt fält till 1
            }
        }

        // Multipel-blnr - Slår på RadioButton , disablar om aktiv, annars checkar den
        /// <summary>
        /// Multipel-blnr - Slår på RadioButton , disablar om aktiv, annars checkar den
        /// </summary>
        /// <param name="controlNo">Kontrollfältsnumret</param>
        public void RadioButtonSwitchStatus(long controlNo)
        {
            // Unlike normal radio button behaviour, a checked button is unchecked here, and its
            // field is cleared to null; other buttons in the group are not touched.
            RadioButton rb = GetRadioButton(controlNo);// Den aktuella radioknappen

            if ((bool)rb.IsChecked)
            {
                rb.IsChecked = false;
                SetField(controlNo, null); // Sätt aktuellt fält till NULL
            }
            else
            {
                rb.IsChecked = true;
                SetField(controlNo, 1); // Sätt aktuellt fält till 1
            }
        }

        /// <summary>
        /// Multipel-blnr - Slår på RadioButton , disablar om aktiv, annars checkar den
        /// </summary>
        /// <param name="controlNo">Kontrollfältsnumret</param>
        /// <param name="multno">Multnumret</param>
        public void RadioButtonSwitchStatus(long controlNo, long multno)
        {
            // Same as the overload above, but the model value is written to the given multiple;
            // the button itself is still looked up on the current canvas.
            RadioButton rb = GetRadioButton(controlNo);// Den aktuella radioknappen

            if ((bool)rb.IsChecked)
            {
                rb.IsChecked = false;
                SetField(controlNo, null, multno); // Sätt aktuellt fält till NULL
            }
            else
            {
                rb.IsChecked = true;
                SetField(controlNo, 1, multno); // Sätt aktuellt fält till 1
            }
        }

        /// <summary>
        /// Multipel-blnr - Checkar eller fäller en RadioButton i ett kontrollfält
        /// </summary>
        /// <param name="controlNo">Kontrollfältsnumret</param>
        public void RadioButtonSetStatus(long controlNo, bool status)
        {
            // Like the check box setter: true stores 1, false stores null, and the button must
            // exist on the current canvas.
            RadioButton rb = GetRadioButton(controlNo); // Den aktuella radioknappen

            if (status == false)
            {
                rb.IsChecked = false;
                SetField(controlNo, null); // Sätt aktuellt fält till NULL
            }
            else
            {
                rb.IsChecked = true;
                SetField(controlNo, 1); // Sätt aktuellt fält till 1
            }
        }

        /// <summary>
        /// Multipel-blnr - Checkar eller fäller en RadioButton i ett kontrollfält
        /// </summary>
        /// <param name="controlNo">Kontrollfältsnumret</param>
        /// <param name="multno">Multnumret</param>
        public void RadioButtonSetStatus(long controlNo, bool status, long multno)
        {
            // Same as the overload above, but the model value is written to the given multiple.
            RadioButton rb = GetRadioButton(controlNo); // Den aktuella radioknappen

            if (status == false)
            {
                rb.IsChecked = false;
                SetField(controlNo, null, multno); // Sätt aktuellt fält till NULL
            }
            else
            {
                rb.IsChecked = true;
                SetField(controlNo, 1, multno); // Sätt aktuellt fält till 1
            }
        }


        //Multipel-blnr - Konstruerar kontrollfältsnr av excelvariabel
        /// <summary>
        /// Konstruerar kontrollfältsnr av excelvariabel och fältnr.
        /// </summary>
        /// <param name="formNo">Blankettnr. Blankettnr 
        /// består av: Blankettkod (från CSer) + blankettupplagsnr (2 sista siffrorna)</param>
        /// <param name="pageNo">Sidnr. Sida 1 = 000000+sidanr+fältnr, sida 2 = 0000+sidanr+fältnr</param>
        /// <returns>Kontrollfältsnr</returns>
        public static long FormNoToControlNo(long formNo, long pageNo, long fieldNo)
        {
            // A page number larger than formNo * 1000 counts as a sub-page. With formNo 5 and
            // pageNo 5010: 5010 > 5000, so the result is 5010 * 1000 + 42 = 5010042 for field 42.
            // With pageNo 5000 the result is 5 * 1000000 + 42 = 5000042.
            bool formSubPage = (pageNo - (formNo * 1000)) > 0 ? true : false;

            if (formSubPage)
                return (pageNo * 1000) + fieldNo;
            else
                return (formNo * 1000000) + fieldNo;
        }

        /// <summary>
        /// Uses the form and page currently shown by this instance.
        /// </summary>
        public long FormNoToControlNo(long fieldNo)
        {
            return MainForm.FormNoToControlNo(FormNo, PageNo, fieldNo);
        }

        /// <summary>
        /// Page 5010 belongs to form 5010 / 1000 = 5.
        /// </summary>
        public static long PageNoToFormNo(long pageNo)
        {
            return pageNo / 1000;
        }

        public static long ControlNoToFormNo(long controlNo)
        {
            // Integer division twice: 5010042 / 1000 / 1000 = 5.
            return controlNo / 1000 / 1000;
        }

        public static long ControlNoToPageNo(long controlNo)
        {
            // 5010042 / 1000 = 5010, so the page number keeps the form number in its leading
            // digits.
            return controlNo / 1000;
        }

        public static long ControlNoToFieldNo(long controlNo)
        {
            // Works like controlNo % 1000: 5010042 - 1000 * 5010 = 42. Field numbers therefore
            // must stay below 1000 to survive a round trip.
            long pageNo = controlNo / 1000;

            return controlNo - (1000 * pageNo);
        }

        /// <summary>
        /// Multipel-blnr - Sätter ihop en page och en field med 5xxyyy
        /// </summary>
        /// <param name="pageNo">Sidnummer</param>
        /// <param name="fieldNo">Fältnummer</param>
        /// <returns>Ihopsatt nyckel</returns>
        public static long MakeControlNo(long pageNo, long fieldNo)
        {
            // Page 5010 and field 42 give 5010042, the same layout as the sub-page branch of
            // FormNoToControlNo.
            return (pageNo * 1000) + fieldNo;
        }

        /// <summary>
        /// Text med blankett, sida, fält och mult för blankettens schemaverifieringsfel
        /// </summary>
        public string MoreInfo(long formNo, long pageNo, long fieldNo, long multNo)

        {
            // The text starts with two line breaks so that it can be appended to an existing error
            // message.
            string tagToUse = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetName(formNo);
            string schemaErrInfo;
            schemaErrInfo = "\n\nBlankett: " + tagToUse + ", Sida: " + pageNo + ", Fält: " + fieldNo + ", Mult: " + multNo;
            return schemaErrInfo;
        }

        /// <summary>
        /// Kontrollerar om givet formulär finns
        /// </summary>
        public bool FormExist(long formNo, long multNo = 0)
        {
            // A multNo of 0 checks the form's first multiple; the form counts as existing when the
            // model returns an instance for that pair.
            if (multNo == 0)
                multNo = GetFirstMultNoInForm(formNo);

            if (FormModel.GetForm(formNo, multNo) != null)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Returnerar första blankettens multNr till specificerad blankettYta
        /// </summary>
        /// <param name="formNo"> Blankett-nr. Blankettnr består av: Blankettkod (från CSer) + blankettupplagsnr (2 sista siffrorna)</param>
        public long GetFirstMultNoInForm(long formNo)
        {
            return FormModel.GetFirstMultNo(formNo);
        }

        /// <summary>
        /// Returnerar nästa multNr till angiven blankettYta
        /// </summary>
        public long GetNextMultNoInForm(long formNo, long multNo)
        {
            return FormModel.GetNextMultNo(formNo, multNo);
        }

        /// <summary>
        /// Returnerar föregående multNr till angiven blankettYta
        /// </summary>
        public long GetPrevMultNoInForm(long formNo, long multNo)
        {
            return FormModel.GetPrevMultNo(formNo, multNo);
        }

        /// <summary>
        /// Returnerar sista blankettens multNr till angiven blankettYta.
        /// </summary>
        public long GetLastMultNoInForm(long formNo)
        {
            return FormModel.GetLastMultNo(formNo);
        }

        public long GetFirstFreeMultNoInForm(long formNo)
        {
            // If multiples 1 to 3 are used in a multiple-capable form, the next free one is 4. A
            // form that is not multiple always gets 1, even when 1 is already used.
            long lastMultNoInUse = FormModel.GetLastMultNo(formNo);
            long firstFreeMultNo;

            if (lastMultNoInUse > 0 && ApplicationInfo.FormInfo.IsMultiple(formNo))
                firstFreeMultNo = lastMultNoInUse + 1;
            else
                firstFreeMultNo = 1;

            return firstFreeMultNo;
        }

        public long NofMultiples(long formNo)
        {
            // Walks the chain from the first multiple until GetNextMultNoInForm returns 0. For
            // multiples 1, 2 and 3 the walk is 1, 2, 3, 0, so n is 3; a form without multiples
            // gives 0.
            long multNo = GetFirstMultNoInForm(formNo);
            long n = 0;

            while (multNo != 0)
            {
                multNo = GetNextMultNoInForm(formNo, multNo);
                n++;
            }

            return n;
        }

        /// <summary>
        /// Hämta angivet formulärs (tekniska) blankettsekvensnr i aktuellt multNo.
        /// </summary>
        public long GetEnclNoInternal(long formNo)
        {
            long multNo = GetMultNo();
            return GetEnclNoInternal(formNo, multNo);
        }

        /// <summary>
        /// Hämta angivet formulärs (tekniska) blankettsekvensnr i viss multNo.
        /// </summary>
        public long GetEnclNoInternal(long formNo, long multNo)
        {
            // Gives 0 when the form does not exist for that multiple, so 0 also stands for "no
            // form".
            Form form = FormModel.GetForm(formNo, multNo);

            if (form != null)

                return form.EnclNoInternal;
            else
                return 0;
        }

        // Multipel-blnr
        /// <summary>
        /// Arrayloop: hämtar värdesumman för en rad med fält på sidan
        /// </summary>
        /// <param name="firstControlNo">Start-fältnr (sista siffran)</param>
        /// <param name="lastControlNo">Slut-fältnr (sista siffran)</param>
        /// <param name="step">Steglängd per hopp</param>
        /// <returns>Värdesumman</returns>
        public double GetLoopValues(long firstControlNo, long lastControlNo, long step)
        {
            // Sums every step-th field of the current multiple. With first 5010010, last 5010030
            // and step 10, fields 5010010, 5010020 and 5010030 are added.
            double sum = 0;						// Värdesumman
            long multNo = MultNo;		// Aktuellt mult-nr

            // Step must be positive, or the loop never ends; a first number above the last one
            // gives 0.
            while (firstControlNo <= lastControlNo)
            {
                sum += GetField(firstControlNo, multNo);	// Summera värden
                firstControlNo += step;						// Nästa fält
            }

            return sum;
        }

        /// <summary>
        /// Arrayloop: hämtar värdesumman för en rad med fält på sidan
        /// </summary>
        /// <param name="firstControlNo">Start-fältnr (sista siffran)</param>
        /// <param name="lastControlNo">Slut-fältnr (sista siffran)</param>
        /// <param name="step">Steglängd per hopp</param>
        /// <returns>Värdesumman</returns>
        public double GetLoopValues(
                        long firstControlNo,		// Start-fältnr (sista siffran)
                        long lastControlNo,		// Slut-fältnr (sista siffran)
                        long step,				// Steglängd per hopp			
                        long multNo,
                        long firstCheckBoxControlNo = 0,	// Check			
                        bool checkBox = false
            )
        {
            double sum = 0;						// Värdesumman

            // A multNo of 0 means the current multiple, taken from GetMultNo().
            if (multNo == 0)
                multNo = GetMultNo();			// Aktuellt mult-nr

            while (firstControlNo <= lastControlNo)
            {
                // Kolla om det är checkbox
                if (checkBox)
                {
                    // With checkBox set, each value counts only when the matching box field, moved
                    // forward in step with the value field, is set according to IsXSet.
                    if (IsXSet(firstCheckBoxControlNo, multNo))
                        sum += GetField(firstControlNo, multNo);// Summera värden

                    firstControlNo += step;			// Nästa fält
                    firstCheckBoxControlNo += step;	// Nästa fält
                }
                else if (firstCheckBoxControlNo != 0)
                {
                    // Without checkBox but with a box field number, the box field must hold
                    // exactly the text "X" for the value to count.
                    if (GetXField(firstCheckBoxControlNo, multNo) == "X")
                        sum += GetField(firstControlNo, multNo);// Summera värden

                    firstControlNo += step;			// Nästa fält
                    firstCheckBoxControlNo += step;	// Nästa fält
                }
                else
                {
                    // With no box field number, every field in the range is summed.
                    sum += GetField(firstControlNo, multNo);	// Summera värden
                    firstControlNo += step;						// Nästa fält
                }
            }

            return sum;
        }

        /// <summary>
        /// Adds the listed fields of the current multiple; an empty list gives 0.
        /// </summary>
        public double SumFields(params long[] controlNoList)
        {
            long multNo = MultNo;
            double sum = 0;

            foreach (long controlNo in controlNoList)
                sum += GetField(controlNo, multNo);

            return sum;
        }

        public double SumFields(string multNo, params long[] controlNoList)
        {
            double sum = 0;
            // The multiple arrives as text and long.Parse throws when it is not a whole number.
            long nMultNo = long.Parse(multNo);

            foreach (long controlNo in controlNoList)
                sum += GetField(controlNo, nMultNo);

            return sum;
        }

        /// <summary>
        /// Validerar att det ej angetts en högre procentsats än 100.
        /// </summary>
        public void CheckPercent(long controlNo, long multNo = 0)
        {
            // A multNo of 0 means the current multiple.
            if (multNo == 0)
                multNo = GetMultNo();

            // When FormBasic.ValidatePercent rejects the value, the user is warned and the field
            // is capped at 100.
            if (!FormBasic.ValidatePercent(GetField(controlNo, multNo)))
            {
                CoreSharedResources.Dialogs.QuickMessage.Show("För hög procentsats.");
                SetField(controlNo, 100d, multNo);
            }
        }

        /// <summary>
        /// Writes the fixed year constants into the field, as a long for numeric fields and as text
        /// otherwise; nextYear picks the higher constant.
        /// </summary>
        public void SetBeskattningsAr(long controlNo, bool nextYear = false)
        {
            if (nextYear)
            {
                if (IsNumericFld(controlNo))
                    SetField(controlNo, 2013L);
                else
                    SetField(controlNo, "2013");
            }
            else
            {
                if (IsNumericFld(controlNo))
                    SetField(controlNo, 2012L);
                else
                    SetField(controlNo, "2012");
            }
        }

        public bool IsNumericFld(long ControlNo, long multNo = 0, FormModel model = null)
        {
            CoreFormModel.Form form;
            CoreFormModel.Page page;
            CoreFormModel.Field field;
            long formNo;
            long pageNo;
            long fieldNo;

            // Finds the field through form, page and field lookups; a missing form, page or field
            // gives false.
            formNo = ControlNoToFormNo(ControlNo);
            if (multNo == 0)
                form = FormModel.GetForm(formNo, MultNo);
            else
                form = FormModel.GetForm(formNo, multNo);

            // A model given by the caller replaces the form found above, and this lookup uses
            // multNo exactly as passed, even when it is 0.
            if (model != null)
                form = model.GetForm(formNo, multNo);

            if (form != null)
            {
                pageNo = ControlNoToPageNo(ControlNo);
                page = form.GetPage(pageNo);

                if (page != null)
                {
                    fieldNo = ControlNoToFieldNo(ControlNo);
                    field = page.GetField(fieldNo);

                    // Only the twelve type codes listed here count as numeric; every other type
                    // gives false.
                    if (field != null)

                        if (field.Type.Equals("L") || field.Type.Equals("LF") || field.Type.Equals("LS") ||
                            field.Type.Equals("D") || field.Type.Equals("DD") || field.Type.Equals("DDS") ||
                            field.Type.Equals("F") || field.Type.Equals("FD") || field.Type.Equals("LN") ||
                            field.Type.Equals("DN") || field.Type.Equals("DS") || field.Type.Equals("FS"))
                            return true;
                        else
                            return false;
                }
            }

            return false;
        }

        public void CheckRYear(long controlNo)
        {
            bool correctOrder = true;
            // Date.ValidateDates checks the range text in the field and reports through
            // correctOrder whether the end date comes after the start date; any failure clears the
            // field after the message.
            if (!Date.ValidateDates(GetXField(controlNo), ref correctOrder))
            {
                CoreSharedResources.Dialogs.QuickMessage.Show("Felaktigt datum (ÅÅÅÅMMDD-ÅÅÅÅMMDD).");
                SetField(controlNo, null);
            }
            else
            {
                // A range in reverse order is cleared; a range in the right order that
                // Date.ValidateAcountYear rejects only gets a warning and is kept.
                if (!correctOrder)
                {
                    CoreSharedResources.Dialogs.QuickMessage.Show("Räkenskapsårets slutdag är före räkenskapsårets startdag.");
                    SetField(controlNo, null);
                }
                else // kontroll av längden på räkenskapsåret.
                    if (!Date.ValidateAcountYear(GetXField(controlNo)))
                        CoreSharedResources.Dialogs.QuickMessage.Show("För långt räkenskapsår");
            }
        }

        /// <summary>
        /// Checks a start and end date kept in two fields, controlNo - 1 for the start and
        /// controlNo for the end.
        /// </summary>
        public void CheckRYear(long currentControlNo, long controlNo)
        {
            //Radering av fält

            if (IsAnythingInField(currentControlNo) && currentControlNo == controlNo - 3)
            {
                // When the field the user just changed is three numbers before the end date field
                // and holds something, both date fields are cleared and no dates are checked.
                SetField(controlNo - 1, null);
                SetField(controlNo, null);
            }
            else if (IsAnythingInField(controlNo - 1) && IsAnythingInField(controlNo))
            {
                // With both dates present, the start date is checked first; when it fails, the end
                // date is not checked in this call.
                if (!Date.ValidateDate(GetXField(controlNo - 1)))
                {
                    CoreSharedResources.Dialogs.QuickMessage.Show("Felaktigt datum (Fr.o.m) (ÅÅÅÅMMDD).");
                    SetField(controlNo - 1, null);
                }
                else
                {
                    if (!Date.ValidateDate(GetXField(controlNo)))
                    {
                        CoreSharedResources.Dialogs.QuickMessage.Show("Felaktigt datum (T.o.m) (ÅÅÅÅMMDD).");
                        SetField(controlNo, null);
                    }
                    else
                    {
                        // The dates are compared as whole numbers: 20120630 < 20120101 is false,
                        // so that range is accepted. This works because year, month and day keep
                        // their fixed positions.
                        if (FormatString.StringToLong(GetXField(controlNo)) < FormatString.StringToLong(GetXField(controlNo - 1)))
                        {
                            CoreSharedResources.Dialogs.QuickMessage.Show("Räkenskapsårets slutdag är före räkenskapsårets startdag.");
                            SetField(controlNo, null);
                        }
                        else  // kontroll av längden på räkenskapsåret.
                            if (!Date.ValidateAcountYear(GetXField(controlNo - 1), GetXField(controlNo)))
                            CoreSharedResources.Dialogs.QuickMessage.Show("För långt räkenskapsår");
                    }
                }
            }
            else if (IsAnythingInField(controlNo - 1))
            {
                // With only one of the two dates present, just that date is checked for its
                // format.
                if (!Date.ValidateDate(GetXField(controlNo - 1)))
                {
                    CoreSharedResources.Dialogs.QuickMessage.Show("Felaktigt datum (Fr.o.m) (ÅÅÅÅMMDD).");
                    SetField(controlNo - 1, null);
                }
            }
            else if (IsAnythingInField(controlNo))
            {
                if (!Date.ValidateDate(GetXField(controlNo)))
                {
                    CoreSharedResources.Dialogs.QuickMessage.Show("Felaktigt datum (T.o.m) (ÅÅÅÅMMDD).");
                    SetField(controlNo, null);
                }
            }
        }

        /// <summary>
        /// Returns false at the first field that is empty: numeric fields count as empty at 0, text
        /// fields at "". An empty list gives true.
        /// </summary>
        public bool EverythingInFields(params long[] controlNoList)
        {
            foreach (long controlNo in controlNoList)
            {
                if (IsNumericFld(controlNo, MultNo))
                {
                    // The value is read without a multNo, while the type check above uses the
                    // current MultNo.
                    if (GetField(controlNo) == 0)
                        return false;
                }
                else if (GetXField(controlNo) == "")
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Kontrollera om ett fält har innehåll. (Antingen X eller ett värde från
        /// 0 och framåt)
        /// </summary>
        public bool IsAnythingInField(long controlNo, long multNo = 0)
        {
            if (multNo == 0)
                multNo = MultNo;

            // Field types 0 to 2 are treated as numeric and count as filled when not 0; types 3, 4
            // and 9 count as filled when their text is not empty. Any other type gives false.
            int ft = GetFieldType(controlNo, multNo);
            if (ft == 0 || ft == 1 || ft == 2)			// Numeriskt fält
            {
                if (GetField(controlNo, multNo) != 0)
                    return true;
            }
            else if (ft == 3 || ft == 4 || ft == 9)			// Textfält
            {
                if (GetXField(controlNo, multNo) != "")
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Kontrollera om något av fälten har innehåll. (Antingen X eller ett värde från
        /// 0 och framåt)
        /// </summary>
        public bool IsAnythingInFields(long multNo, params long[] controlNoList)
        {
            if (multNo == 0)
                multNo = MultNo;

            foreach (long controlNo in controlNoList)
            {
                // Unlike the single-field check, a numeric zero counts as content here when
                // IsShowZero reports it, and type 9 is not treated as text.
                int ft = GetFieldType(controlNo, multNo);
                if (ft == 0 || ft == 1 || ft == 2)			// Numeriskt fält
                {
                    if (GetField(controlNo, multNo) != 0)
                        return true;
                    else if (IsShowZero(controlNo, multNo))
                        return true;

                }
                else if (ft == 3 || ft == 4)			// Textfält
                {
                    if (GetXField(controlNo, multNo) != "")
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Kontrollera om något av fälten har innehåll. (Antingen X eller ett värde från
        /// 0 och framåt)
        /// </summary>
        public bool IsAnythingInFields(int step, long startControlNo, long endControlNo, long multNo = 0)
        {
            if (multNo == 0)
                multNo = MultNo;

            // Checks every step-th field from start to end and stops at the first with content;
            // step must be positive for the loop to end.
            for (long controlNo = startControlNo; controlNo <= endControlNo; controlNo += step)
            {
                int ft = GetFieldType(controlNo, multNo);
                if (ft == 0 || ft == 1 || ft == 2)			// Numeriskt fält
                {
                    if (GetField(controlNo, multNo) != 0)
                        return true;
                }
                else if (ft == 3 || ft == 4)			// Textfält
                {
                    if (GetXField(controlNo, multNo) != "")
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Testar om ett checkbox-fält eller radiobutton-fält i aktuell blanketten
        /// är ett ogiltigt fält eller ej satt.
        /// </summary>
        /// <param name="controlNo">Kontrollfältsnumret</param>
        public bool IsXSet(long controlNo)
        {
            // Uses the current multiple.
            return IsXSet(controlNo, MultNo);
        }

        /// <summary>
        /// Testar om ett checkbox-fält eller radiobutton-fält i aktuell blankettyta (multNo)
        /// är ett ogiltigt fält eller ej satt.
        /// </summary>
        /// <param name="controlNo">Kontrollfältsnumret</param>
        public bool IsXSet(long controlNo, long multNo)
        {
            CoreFormModel.Page page;
            CoreFormModel.Field field;
            CoreFormModel.Form form;
            long formNo;
            long pageNo;
            long fieldNo;

            formNo = ControlNoToFormNo(controlNo);
            pageNo = ControlNoToPageNo(controlNo);
            fieldNo = ControlNoToFieldNo(controlNo);

            form = FormModel.GetForm(formNo, multNo);

            if (form != null)
            {
                page = form.GetPage(pageNo);

                if (page != null)
                {
                    field = page.GetField(fieldNo);

                    if (field != null)
                    {
                        // These types store a number; the field counts as set when the value
                        // exists and is not 0.
                        if (field.Type == "C" || field.Type == "CS" || field.Type == "RB" || field.Type == "RBS" || field.Type == "CN" /*C+RB*/)
                        {
                            if (field.GetCurrent().Value != null &&(double)field.GetCurrent().Value !=0)
                                return true;
                            else
                                return false;
                        }
                        else if (field.Type == "CX" || field.Type == "CXS" || field.Type == "CXN" || field.Type == "CXF")
                        {
                            // These types store text, and any non-empty text counts as set.
                            if (field.GetCurrent().Text == "")
                                return false;
                            else
                                return true;
                        }
                        else
                            CoreSharedResources.Dialogs.QuickMessage.Show("Fältet du angett är inget checkbox eller radiobutton fält.");
                    }
                }
            }

            return false;
        }

        public object GetControlObject(long controlNo, Canvas alternativeCanvas = null)
        {
            // With a canvas given, the element is looked up by that canvas name plus "_" and the
            // field number; the page number is not checked.
            if (alternativeCanvas != null)
                return alternativeCanvas.FindName(alternativeCanvas.Name + "_" + ControlNoToFieldNo(controlNo));
            else if (Canvas != null)
            {
                string[] typeFind = Canvas.Name.Split('_');
                // Controls of other pages are not on the current canvas, so a control number whose
                // page differs from the canvas page gives null.
                long pageNo = GetPageNo(typeFind);
                long controlPageNo = controlNo / 1000;

                if (pageNo != controlPageNo)
                    return null;
                else
                {
                    // The page position is derived from the page number's offset within the form.
                    // For controlNo 5010042: (5010 - 5000) / 5 + 1 = 3, so the key ends in
                    // "_3_42".
                    long pageInForm = (ControlNoToPageNo(controlNo) - (ControlNoToFormNo(controlNo) * 1000)) / 5 + 1;
                    string key = typeFind[0] + "_" + typeFind[1] + "_" + pageInForm + "_" + ControlNoToFieldNo(controlNo);

                    return Canvas.FindName(key);
                }
            }

            return null;
        }

        public void SetControlForegroundBrush(long controlNo, Brush brush)
        {
            object control = GetControlObject(controlNo);

            if (control == null)
                return;

            // Only a control that is exactly a TextBox gets the brush; other control types are
            // left unchanged.
            if (control.GetType() == typeof(TextBox))
                (control as TextBox).Foreground = brush;
        }

        /// <summary>
        /// Multipel-blnr - Returnerar RadioButton i ett kontrollfält
        /// </summary>
        /// <param name="controlNo">Kontrollfältsnumret</param>
        /// <returns>RadioButton</returns>
        public System.Windows.Controls.RadioButton GetRadioButton(long controlNo)
        {
            // A control that is found is cast directly, so a control of another type throws; null
            // comes back when nothing is found.
            object control = GetControlObject(controlNo);
            if (control != null)
                return (System.Windows.Controls.RadioButton)control;

            return null;
        }

        public void ConstMultiply(long targetControlNo, long sourceControlNo, double constant)
        {
            // Adds 0.5 before CTMath.RoundDown: a source of 10 and a constant of 0.25 give 2.5 +
            // 0.5 = 3.0 before rounding. The source is read and the target written in the current
            // multiple.
            SetField(targetControlNo, CTMath.RoundDown(GetField(sourceControlNo) * constant + 0.5));
        }

        /// <summary>
        /// Unlike CheckBoxSetStatus, a missing check box is allowed; the model value is still
        /// written, 1 when set and null when not.
        /// </summary>
        public void SetCheckBoxStatus(long controlNo, bool set = true)
        {
            CheckBox cb = GetCheckBox(controlNo);

            if (set)
            {
                if (cb != null)
                    cb.IsChecked = true;

                SetField(controlNo, 1);
            }
            else
            {
                if (cb != null)
                    cb.IsChecked = false;

                SetField(controlNo, null);
            }
        }

        public void ToggleCheckBoxStatus(long clickedControlNo, params long[] controlNos)
        {
            // Makes the listed fields exclusive: every field other than the clicked one that is
            // set is cleared, and the clicked field follows its own state.
            foreach (long controlNo in controlNos)
            {
                CheckBox cb = GetControlObject(controlNo) as CheckBox;

                if (cb != null)
                {
                    if (controlNo != clickedControlNo)
                    {
                        // A check box that is shown takes its state from IsChecked, which must not
                        // be null.
                        if ((bool)cb.IsChecked)
                            SetField(controlNo, null);
                    }
                    else if (controlNo == clickedControlNo)
                    {
                        if ((bool)cb.IsChecked)
                            SetField(controlNo, 1);
                        else
                            SetField(controlNo, null);
                    }
                }
                else //Jobbar med formerna
                {
                    if (controlNo != clickedControlNo)
                    {
                        // Without a shown check box, the model value 1 stands for checked.
                        if (GetField(controlNo) == 1)
                            SetField(controlNo, null);
                    }
                    else if (controlNo == clickedControlNo)
                    {
                        // The clicked field keeps 1 if it already had it, and any other value is
                        // replaced by null.
                        if (GetField(controlNo) == 1)
                            SetField(controlNo, 1);
                        else
                            SetField(controlNo, null);
                    }
                }
            }
        }

        public void ToggleCheckBoxStatusX(long clickedControlNo, params long[] controlNos)
        {
            foreach (long controlNo in controlNos)
            {
                TextBox cb = GetControlObject(controlNo) as TextBox;

                if (cb != null) //Jobbar med checkbox1
                {
                    // A TextBox whose tag names a type that is not one of the CX types ends the
                    // whole loop with break, so later numbers in the list are not handled.
                    if (cb.Tag != null && cb.Tag.ToString() != "CX" && cb.Tag.ToString() != "CXS" && cb.Tag.ToString() != "CXN" && cb.Tag.ToString() != "CXF")
                        break;

                    // Only other fields holding "X" are cleared; the clicked field is never
                    // changed here.
                    if (controlNo != clickedControlNo)
                    {
                        string value = GetXField(controlNo, MultNo);

                        if (value == "X")
                            SetField(controlNo, null);
                    }
                }
                else //Jobbar med formerna
                {
                    // Fields that are not shown as a TextBox are handled through the model alone,
                    // in the current multiple.
                    string value = GetXField(controlNo, MultNo);

                    if (controlNo != clickedControlNo && value == "X")
                        SetField(controlNo, null);
                }

            }
        }

        /// <summary>
        /// Same lookup rules as GetRadioButton: null when the control is not found, a cast error
        /// when it is not a CheckBox.
        /// </summary>
        public CheckBox GetCheckBox(long controlNo)
        {
            object control = GetControlObject(controlNo);
            if (control != null)
                return (CheckBox)control;

            return null;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Copies the params values into a new array of the same length, so a call with separate
        /// arguments gives an array.
        /// </summary>
        public T[] ToArray<T>(params T[] objList)
        {
            T[] list = new T[objList.Length];

            for (int i = 0; i < list.Length; i++)
                list[i] = objList[i];

            return list;
        }

        #region Context menu

        /// <summary>
        /// Anropas från textboxes och sätter Context menyn och alla dess event
        /// </summary>
        private void TxtBoxContextMenu(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Builds a text box's context menu the first time the mouse event reaches it; boxes
            // that cannot take focus or hit tests get no menu.
            TextBox textBoxBerakningsKontrollen = sender as TextBox;
            if (!textBoxBerakningsKontrollen.Focusable || !textBoxBerakningsKontrollen.IsHitTestVisible)
            {
                return;
            }
            // A box that already has a menu keeps it, so the menu and its handlers are created
            // only once per box.
            if (textBoxBerakningsKontrollen.ContextMenu != null)
            {
                return;
            }

            ContextMenu ctxTxtMenu = new ContextMenu();
            ctxTxtMenu.Items.Clear();
            MenuItem menuItemCut = new MenuItem();
            MenuItem menuItemCopy = new MenuItem();
            MenuItem menuItemPaste = new MenuItem();
            //Lägger på text:
            menuItemCut.Header = "Klipp ut  ";
            menuItemCopy.Header = "Kopiera  ";
            menuItemPaste.Header = "Klistra in";

            // The editing commands do the cut, copy and paste. The click handler added here only
            // records which entry was chosen.
            menuItemCut.Command = ApplicationCommands.Cut;
            menuItemCopy.Command = ApplicationCommands.Copy;
            menuItemPaste.Command = ApplicationCommands.Paste;
            menuItemCut.Click += new System.Windows.RoutedEventHandler(TxtBoxContextMenuClick);
            menuItemCopy.Click += new System.Windows.RoutedEventHandler(TxtBoxContextMenuClick);
            menuItemPaste.Click += new System.Windows.RoutedEventHandler(TxtBoxContextMenuClick);
            ctxTxtMenu.Items.Add(menuItemCut);
            ctxTxtMenu.Items.Add(menuItemCopy);
            ctxTxtMenu.Items.Add(menuItemPaste);

            // InitializePopupMenuTargetManager receives the box and the menu before the menu is
            // attached.
            InitializePopupMenuTargetManager.Instance.AddToContextMenu(textBoxBerakningsKontrollen, ctxTxtMenu);
            // The extra entry for calculation help is added only to boxes that
            // MainCore.BerakningshjalpObject accepts.
            if (MainCore.BerakningshjalpObject.IsValidForBerakningshjalp(textBoxBerakningsKontrollen))
            {
                MenuItem menuItemBerakningsHjalp = new MenuItem();
                //Lägger på text:
                menuItemBerakningsHjalp.Header = "Beräkningshjälp och anteckningar";
                menuItemBerakningsHjalp.Click += new System.Windows.RoutedEventHandler(TxtBoxContextMenuClick);
                ctxTxtMenu.Items.Add(menuItemBerakningsHjalp);
            }

            textBoxBerakningsKontrollen.ContextMenu = ctxTxtMenu;
        }


        /// <summary>
        /// Anropas vid klick på ett val i textboxens context meny
        /// </summary>
        private void TxtBoxContextMenuClick(object sender, System.Windows.RoutedEventArgs e)
        {
            MenuItem thisItem = sender as MenuItem; // Vald menyrad
            ContextMenu ctxMenu = thisItem.Parent as ContextMenu; // Menyn som menyraden hör till

            // Menu positions are counted from 1, so the third entry, Paste, is position 3.
            int currentMenuItem = ctxMenu.Items.IndexOf(thisItem) + 1; // Hämta nuvarande entryposition
            TextBox theBox;
            switch (currentMenuItem)
            {
                // Only a click on the third entry sets _copyPaste; any other entry clears it
                // again.
                case 3:
                    _copyPaste = true;
                    break;

                default:
                    _copyPaste = false;
                    break;
            }

            // The calculation help entry is recognised by its exact header text, so that text must
            // match the header set when the menu is built.
            if (thisItem.Header.ToString() == "Beräkningshjälp och anteckningar")
            {
                // Du klickade på alternativet  Beräkningshjälp och anteckningar
                theBox = ctxMenu.PlacementTarget as TextBox;
                MainCore.Instance.OpenBerakningshjalp(theBox);
            }
        }

        #endregion

        public void InsertRow(long[] lastControlNoArray, long controlNo, long stepSize, long controlNoEnd)
        {
            // Gives every entry in the array the same step size.
            long[] stepArray = new long[lastControlNoArray.Length];
            for (int i = 0; i < stepArray.Length; ++i)
                stepArray[i] = stepSize;

            // Hands the work to the InsertRow overload that takes one step per entry.
            InsertRow(lastControlNoArray, controlNo, stepArray, controlNoEnd);
        }
        #endregion
    }   // public class MainForm
}   // namespace CoreMainForm
