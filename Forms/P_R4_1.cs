/*
 * Runs page 1 of P_R4. When the page opens it copies the person number into 141000020 and sets the
 * X pair 141000010/141000011 from the nullable IsDubblaTaxeringsAr flag. A null flag clears both
 * boxes, true ticks only the first and false ticks only the second. It then runs the shared
 * SumAll. Edits to that pair only toggle the boxes, and an edit to any other control reruns
 * UpdatePage1.
 */
#region

using CoreMainForm;
using WinSkattInfo;
using WinSkattMainClass;

#endregion

namespace Forms
{
    /// <summary>
    ///     FenraRex
    /// </summary>
    public class P_R4_1 : P_R4
    {
        public P_R4_1(long pageNo,
            long multNo) : base(pageNo,
                                multNo)
        {
        }

        public override int PreProcessForm()
        {
            base.PreProcessForm();

            SetField(141000020,
                     WinSkattMain.Instance.BasInfo.PersonNo);

            if (!WinSkattMain.Instance.AppData.IsDubblaTaxeringsAr.HasValue)
            {
                SetField(141000010,
                         null);
                SetField(141000011,
                         null);
            }
            else
            {
                if (WinSkattMain.Instance.AppData.IsDubblaTaxeringsAr.GetValueOrDefault())
                {
                    if (WinSkattMain.Instance.AppData.IsDubblaTaxeringsAr.HasValue)
                    {
                        SetField(141000011,
                                 null);
                        SetField(141000010,
                                 "X");
                    }
                }
                else
                {
                    SetField(141000011,
                             "X");
                    SetField(141000010,
                             null);
                }
            }

            SumAll();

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

            switch (controlNo)
            {
                // No recalculation follows, because UpdatePage1 reads neither box.
                case 141000010:
                case 141000011:
                    ToggleCheckBoxStatusX(controlNo,
                                          141000010,
                                          141000011);
                    break;

                default:
                    UpdatePage1();
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Right clicks are forwarded to ProcessButtonClicked; this page adds no menu handling of
        /// its own.
        /// </summary>
        public override int ProcessRightMouseButtonDown(long controlNo,
            long choice)
        {
            ProcessButtonClicked(controlNo);

            return 0;
        }
    }
}
