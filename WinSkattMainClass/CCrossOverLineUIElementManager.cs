/*
 * Supplies pairs of control numbers for cross-over lines, plus helpers that read or clear a field
 * on a page. GetList builds the pairs and fills any zero second entry with the first number plus
 * one. GetText and Reset look the control up with Page.GetField; if the page has no such field,
 * GetText returns empty text and Reset does nothing. After clearing a field, Reset re-sums the
 * active form, so any totals built on that field are recalculated.
 */
using System.Collections.Generic;
using System.Windows;

using CoreMainForm;
using CoreFormModel;

namespace WinSkattMainClass
{
    public partial class WinSkattMain : CoreMain.MainCore
    {
        
        #region CCrossOverLineUIElementManager
        public partial class CCrossOverLineUIElementManager
        {
            /// <summary>
            /// Gets the lines that will be created that crosses from 1 to the other
            /// </summary>
            /// <returns>List of controlNumers that denotes a cross</returns>
            public static List<long[]> GetList()
            {
                // Each entry is a {from, to} pair. A zero second element means the partner is the
                // next control number, and the loop below fills it in.
                List<long[]> items = new List<long[]>();
                items.Add(new long[] { 102000010, 0 }); //10 11
                items.Add(new long[] { 102000012, 0 }); //12 13
                items.Add(new long[] { 102000020, 0 }); //20 21
                items.Add(new long[] { 102000022, 0 }); //22 23
                items.Add(new long[] { 102000024, 0 }); //24 25
                items.Add(new long[] { 102000027, 0 }); //27 28
                items.Add(new long[] { 102000032, 0 }); //32 33
                items.Add(new long[] { 102000040, 0 }); //40 41
                items.Add(new long[] { 102000042, 0 }); //42 43
                items.Add(new long[] { 102000047, 0 }); //47 48
                items.Add(new long[] { 102000050, 0 }); //50 51
                items.Add(new long[] { 102000057, 0 }); //57 58
                items.Add(new long[] { 102000064, 0 }); //64 65
                items.Add(new long[] { 102000061, 0 }); //61 62
                // Both numbers are given here, so the loop leaves this pair as it is.
                items.Add(new long[] { 102000091, 102000063 }); //91 63
                for (int i = 0; i < items.Count; i++)
                {
                    if (items[i][1] == 0)
                    {
                        // Example: {102000010, 0} becomes {102000010, 102000011}.
                        items[i][1] = items[i][0]+1;
                    }
                }
                return items;
            }

            // Variables needed, not garbagecollected
            static MainForm lastFormUsed = null;
            static object lastRootUsed = null;
            static Page lastpageUsed = null;

            private static string GetText(long controlNo, Page page)
            {
                // Returns an empty string, not null, when the page has no field with this number.
                Field field = page.GetField(controlNo);
                if (field != null)
                {
                    return field.GetCurrent().Text;
                }
                return "";
            }
            private static void Reset(long controlNo, Page page)
            {
                Field field = page.GetField(controlNo);
                if (field != null)
                {
                    // Both Value and Text are cleared on the field's current instance before any
                    // totals are recalculated.
                    field.GetCurrent().Value = null;
                    field.GetCurrent().Text = "";

                    if (WinSkattMain.Instance.ActiveForm != null)
                    {
                        // The form is found by the active form's number and by its MultNo, which
                        // is read through the FormControlEvent cast. A null form skips the
                        // re-summing.
                        CoreFormModel.Form form = WinSkattMain.Instance.FormModel.GetForm(WinSkattMain.Instance.ActiveForm.FormNo, ((FormControlEvent)WinSkattMain.Instance.ActiveForm).MultNo);
                        if (form != null)
                        {
                            //Sum the stuff
                            CommonWinSkattFunctions.WinSkattForm wsForm = WinSkattMain.Instance.CreateTemplateForm((form.PageList[0] as Page).PageNo, form.MultNo);
                            // Only the two worksheet kinds expose SumAll. Any other template form
                            // is not re-summed here.
                            if (wsForm is CommonWinSkattFunctions.WinSkattFormWorksheet)
                            {
                                (wsForm as CommonWinSkattFunctions.WinSkattFormWorksheet).SumAll(); 
                            }
                            else if (wsForm is CommonWinSkattFunctions.WinSkattGeneralFormWorksheet)
                            {
                                (wsForm as CommonWinSkattFunctions.WinSkattGeneralFormWorksheet).SumAll();
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
