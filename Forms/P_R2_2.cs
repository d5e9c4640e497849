/*
 * Handles the second page of form 136 as another P_R2 subclass, following the first page's pattern
 * with its own control numbers. When shown, it mirrors the nullable IsDubblaTaxeringsAr setting
 * into checkboxes 136005001/136005002, fills 136005030 with the personal number from the
 * application's basic info, and refreshes the page through UpdatePage2. Edits to the checkbox pair
 * go to DubblaTaxeringsYear, date control 136005003 goes to CheckDate, and both listed groups of
 * amount controls go to UpdatePage2.
 */
using System.Windows;
using CommonWinSkattFunctions;
using CoreFormModel;
using CoreInfo;
using WinSkattInfo;

namespace Forms
{
    public class P_R2_2 : P_R2
    {
        public P_R2_2(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }

        /// <summary>
        /// Preprocesses the form.
        /// </summary>
        public override int PreProcessForm()
        {
            base.PreProcessForm();

            // Null clears both boxes, true checks 136005001, and false checks 136005002. The ids
            // differ from the first page, so a change to this mapping must be made on both pages.
            if (!WinSkattMainClass.WinSkattMain.Instance.AppData.IsDubblaTaxeringsAr.HasValue)
            {
                SetField(136005001, null);
                SetField(136005002, null);
            }
            else if (WinSkattMainClass.WinSkattMain.Instance.AppData.IsDubblaTaxeringsAr == true)
            {
                SetField(136005002, null);
                SetField(136005001, "X");
            }
            else
            {
                SetField(136005002, "X");
                SetField(136005001, null);
            }

            // The personal number is copied each time the page is shown, overwriting whatever the
            // field held.
            SetField(136005030, WinSkattMainClass.WinSkattMain.Instance.BasInfo.PersonNo);

            // This page recalculates through UpdatePage2, where the first page uses SumAll.
            UpdatePage2();

            return 0;
        }

        /// <summary>
        /// PostProcesses the form.
        /// </summary>
        public override int PostProcessForm()
        {
            base.PostProcessForm();
            return 0;
        }

        /// <summary>
        /// Processes the control.
        /// </summary>
        public override int ProcessControl(long controlNo)
        {
            base.ProcessControl(controlNo);

            switch (controlNo)
            {
                case 136005001:
                case 136005002:
                    ToggleCheckBoxStatusX(controlNo, 136005001, 136005002);
                    // The toggle runs first so DubblaTaxeringsYear sees exclusive states, passed
                    // in the order 001 then 002.
                    DubblaTaxeringsYear(GetXField(136005001), GetXField(136005002));
                    break;
                case 136005003:
                    CheckDate(controlNo);
                    break;               
                case 136005010:
                case 136005011:
                case 136005012:
                case 136005013:
                case 136005014:
                case 136005015:
                case 136005016:
                case 136005017:
                case 136005018:
                case 136005019:
                case 136005020:
                case 136005021:
                case 136005022:
                case 136005023:
                case 136005024:
                case 136005025:
                case 136005026:
                case 136005027:
                    // Controls 136005010 to 136005027 recalculate the page.
                    UpdatePage2();
                    break;
                case 136005040:
                case 136005041:
                case 136005042:
                case 136005043:
                case 136005044:
                case 136005045:
                case 136005046:
                case 136005047:
                case 136005048:
                case 136005049:
                case 136005050:
                case 136005051:
                case 136005052:
                case 136005053:
                    // Controls 136005040 to 136005053 also recalculate the page. An input control
                    // in neither list leaves the page stale until it is shown again.
                    UpdatePage2();
                    break;

                default:
                    break;
            }

            return 0;
        }

        /// <summary>
        /// Processes the right mouse button down.
        /// </summary>
        /// <param name="controlNo">The control no.</param>
        /// <param name="choice">The choice: 1 - Show forms, 2 - Goto next form, 3 - Goto previous form</param>
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            ProcessButtonClicked(controlNo);

            return 0;
        }
    }
}
