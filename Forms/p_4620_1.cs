/*
 * Fills the identity fields of this worksheet page from the shared basic user information, and
 * checks input as each control changes. PreProcessForm runs the base preparation and then writes
 * the personal number, name and address, so these fields are refreshed from the basic info every
 * time the page is prepared. ProcessControl lets the base handle the control first. It then acts
 * by control number: it groups checkboxes, keeps two choices from both being used at once,
 * validates a year and checks personal numbers. Every handler returns 0.
 */
using System.Windows;
using System.Windows.Controls;

using WinSkattMainClass;
using CommonWinSkattFunctions;

using System.Data;
using GeneralFormsInit;

namespace Forms
{
    public class P_4620_1 : WinSkattFormWorksheet
    {
        public P_4620_1(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }

        #region Form Events

        public override int PreProcessForm()
        {
            base.PreProcessForm();

            //Baspanel
            this.SetField(412000001, WinSkattMain.Instance.BasInfo.PersonNo);
            this.SetField(412000002, WinSkattMain.Instance.BasInfo.Name);
            // The address line leaves out the street part when the street is empty, so it never
            // starts with a comma: street S, zip Z and city C give "S, Z C", while an empty street
            // gives "Z C".
            if (WinSkattMain.Instance.BasInfo.StreetAdress.Length != 0)
            {
                this.SetField(412000003, (WinSkattMain.Instance.BasInfo.StreetAdress + ", " + WinSkattMain.Instance.BasInfo.ZipCode + " " + WinSkattMain.Instance.BasInfo.City));
            }
            else
            {
                this.SetField(412000003, (WinSkattMain.Instance.BasInfo.ZipCode + " " + WinSkattMain.Instance.BasInfo.City));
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

            switch (controlNo)
            {
                //////one-way-checkboxes
                case 412000004:
                case 412000005:
                case 412000006:
                case 412000012:
                    {
                        // Every member of a group passes the same full array, so the group is the
                        // same whichever box was clicked; 412000012 belongs with 412000004 to
                        // 412000006 even though its number lies apart.
                        base.ToggleCheckBoxStatusX(controlNo, new long[] { 412000004, 412000005, 412000006, 412000012 });
                    }
                    break;
                case 412000023:
                case 412000024:
                case 412000025:
                case 412000026:
                    {
                        base.ToggleCheckBoxStatusX(controlNo, new long[] { 412000023, 412000024, 412000025, 412000026 });
                        // Ticking one of these boxes clears field 412000027. Entering text in
                        // 412000027 clears all four boxes, so the two choices exclude each other.
                        if (base.IsXSet(controlNo))
                        {
                            base.SetZeroField(new long[] { 412000027 });
                        }
                    }
                    break;
                case 412000027:
                    {
                        // Only a non-empty value clears the boxes, so emptying the text field
                        // leaves the boxes as they are.
                        if (base.GetXField(412000027) != "")
                        {
                            base.SetZeroField(new long[] { 412000023, 412000024, 412000025, 412000026 });
                        }
                    }
                    break;
                case 412000040:
                case 412000041:
                    {
                        base.ToggleCheckBoxStatusX(controlNo, new long[] { 412000040, 412000041 });
                    }
                    break;
                case 412000018:
                case 412000019:
                    {
                        base.ToggleCheckBoxStatusX(controlNo, new long[] { 412000018, 412000019 });
                    }
                    break;
                //////year
                case 412000016:
                    base.CheckRYear(controlNo);
                    break;
                //////Personnummer
                case 412000007:
                case 412000029:
                case 412000031:
                case 412000033:
                case 412000082:
                    {
                        // Five separate person-number fields share one check, and the control
                        // number tells it which field to read.
                        this.CheckPersonNumber(controlNo);
                    }
                    break;
                default:
                    break;
            }

            return 0;
        }

        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            // Right-click runs the same button handling as a left click.
            base.ProcessButtonClicked(controlNo); //This method calls button methods, added in ProcessButtonClicked

            // No control has right-click handling of its own, so the base call above is all that
            // happens.
            switch (controlNo)
            {
                default:
                    break;
            }

            return 0;
        }

        #endregion
    }
}
