/*
 * Copies values from linked worksheets 414, 661 and 662 into this page when it is prepared, and
 * locks each field a link fills. It also keeps checkbox groups, dependent enabling, and year and
 * date checks as controls change. The link blocks run in the order 414, 661, 662, so a later
 * linked block overwrites what an earlier one wrote: if all three are linked, 412005036 ends up
 * with the value from 662. ProcessControl runs the base handling first and then acts by control
 * number, and every handler returns 0.
 */
using System.Windows;
using System.Windows.Controls;
using System.Linq;

using WinSkattMainClass;
using CommonWinSkattFunctions;

using System.Data;
using GeneralFormsInit;

namespace Forms
{
    public class P_4620_2 : WinSkattFormWorksheet
    {
        public P_4620_2(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }

        #region Form Events

        public override int PreProcessForm()
        {
            base.PreProcessForm();

            // enable read-only status and add links based on data from other worksheets
            if (this.IsLinked(412, 414))
            {
                this.SetReadOnlyOnControl(412005036, true, true);
                this.SetField(412005036, this.GetLinkValue(412, 414, 414000035));
            }
            else
            {
                // Each unlinked branch makes editable again only those of its fields that no
                // earlier linked block has set read-only.
                this.SetReadOnlyOnControl(412005036, false);
            }

            // 661 fills both 412005036 and 412005040; when 414 is also linked, this block's value
            // for 412005036 replaces the one from 414.
            if (this.IsLinked(412, 661))
            {
                this.SetReadOnlyOnControls(true, true, new long[] { 412005036, 412005040 });
                this.SetField(412005036, this.GetLinkValue(412, 661, 661000101));
                this.SetField(412005040, this.GetLinkValue(412, 661, 661000056));
            }
            else
            {
                // Example: with 414 linked and 661 not, 412005036 keeps its value from 414 and
                // stays read-only, while 412005040 is made editable.
                if (!this.IsLinked(412, 414))
                {
                    this.SetReadOnlyOnControls(false, false, new long[] { 412005036 });
                }
                this.SetReadOnlyOnControls(false, false, new long[] { 412005040 });
            }

            if (this.IsLinked(412, 662))
            {
                // 662 fills the most fields, 412005036 to 412005038 and 412005040, and because it
                // runs last its values replace those from 414 and 661.
                this.SetReadOnlyOnControls(true, true, new long[] { 412005036, 412005037, 412005038, 412005040 });
                this.SetField(412005036, this.GetLinkValue(412, 662, 662000101));
                this.SetField(412005037, this.GetLinkValue(412, 662, 662000021));
                this.SetField(412005038, this.GetLinkValue(412, 662, 662000051));
                this.SetField(412005040, this.GetLinkValue(412, 662, 662000056));
            }
            else
            {
                // 412005037 and 412005038 are filled only by 662, so they are unlocked without
                // further checks.
                this.SetReadOnlyOnControls(false, false, new long[] { 412005037, 412005038 });
                // 412005036 can be filled by any of the three links, so it is unlocked only when
                // neither earlier link is active either.
                if (!this.IsLinked(412, 414) && !this.IsLinked(412, 661))
                {
                    this.SetReadOnlyOnControls(false, false, new long[] { 412005036 });
                }
                // 412005040 is also filled by 661, so it stays locked while that link is active.
                if (!this.IsLinked(412, 661))
                {
                    this.SetReadOnlyOnControls(false, false, new long[] { 412005040 });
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
            switch (controlNo)
            {
                //////two states (checkboxes)
                case 412005007:
                case 412005031:
                case 412005035:
                    {
                        // The three boxes exclude each other. Only 412005035 enables the
                        // sub-choice pair 412005032 and 412005033, and any other choice disables
                        // them.
                        base.ToggleCheckBoxStatusX(controlNo, new long[] { 412005007, 412005035, 412005031 });
                        // The state of 412005035 is read after the toggle, so enabling follows the
                        // group's new state whichever of the three boxes was clicked.
                        if (base.IsXSet(412005035))
                        {
                            base.EnableControls(true, new long[] { 412005032, 412005033 });
                        }
                        else
                        {
                            base.EnableControls(false, new long[] { 412005032, 412005033 });
                        }
                    }
                    break;
                case 412005032:
                case 412005033:
                    {
                        // The sub-choice pair is grouped on its own, apart from the three main
                        // boxes.
                        base.ToggleCheckBoxStatusX(controlNo, new long[] { 412005032, 412005033 });
                    }
                    break;
                //////two states (other)
                case 412005004:
                case 412005005:
                    {
                        base.ToggleCheckBoxStatusX(controlNo, new long[] { 412005004, 412005005 });
                    }
                    break;
                case 412005051:
                    {
                        base.CheckYear(controlNo);
                    }
                    break;
                case 412005077:
                    {
                        base.CheckDate(controlNo);
                    }
                    break;
                default:
                    break;
            }

            return 0;
        }

        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            base.ProcessButtonClicked(controlNo); //This method calls button methods, added in ProcessButtonClicked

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
