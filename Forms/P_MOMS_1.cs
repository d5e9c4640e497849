using CoreMainForm;
using CoreFormModel;
using CoreSharedResources.Dialogs;
using CoreInfo;
using CommonWinSkattFunctions;
using CoreCommonTypes;


namespace Forms
{
    /// <summary>
    /// VAT page one. It handles the double-assessment year, the accounting year, and the optional
    /// explicit zero on 194000049 and 194000100.
    /// </summary>
    public class P_MOMS_1 : P_MOMS
    {

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pageNo">int The page number</param>
        /// <param name="multNo">int The entity number of a multi-form or 0 for a single-form</param>
        public P_MOMS_1(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }


        /// <summary>
        /// This method will be executed by the system before the form is made visible on the screen for the user
        /// </summary>
        public override int PreProcessForm()
        {
            base.PreProcessForm();

            // IsDubblaTaxeringsAr has three states. Null clears both boxes, true marks 194000006
            // and false marks 194000007, so the two boxes never both hold X after this block.
            if (!WinSkattMainClass.WinSkattMain.Instance.AppData.IsDubblaTaxeringsAr.HasValue)
            {
                SetField(194000006, null);
                SetField(194000007, null);
            }
            else if (WinSkattMainClass.WinSkattMain.Instance.AppData.IsDubblaTaxeringsAr.Value && WinSkattMainClass.WinSkattMain.Instance.AppData.IsDubblaTaxeringsAr.HasValue)
            {
                SetField(194000007, null);
                SetField(194000006, "X");
            }
            else
            {
                SetField(194000007, "X");
                SetField(194000006, null);
            }

            // The accounting year is copied from the basic information only while the user has
            // edited neither year field. Resetting the flags keeps later openings following the
            // basic information.
            if (!IsUserChangedField(194000003) && !IsUserChangedField(194000004))
            {
                this.SetRYearFromBasUppg(194000003, 194000004, this.GetMultNo());
                SetUserChangedField(194000003, false);
                SetUserChangedField(194000004, false);
            }
            // This runs after the year fields are settled, so the calendar-year check sees their
            // final values.
            SetIfKalenderAr(194000003, 194000004, GetMultNo());

            SumAll();
            // Passing init=true evaluates both zero menus but leaves their show-zero state as it
            // is. That keeps a zero the user chose to show visible when the page is reopened.
            InitializePopUpMenu(0, true);

            return 0;
        }

        /// <summary>
        /// This method will be executed by the system after the form has been closed for the user.
        /// </summary>
        public override int PostProcessForm()
        {
            base.PostProcessForm();

            return 0;
        }

        /// <summary>
        /// This method is run every time a control's Leave-event gets executed
        /// that means the method will be executed each time the user leaves the control
        /// using the keyboard or moves focus to another control
        /// </summary>
        /// <param name="controlNo">The control number for the control calling the method</param>
        public override int ProcessControl(long controlNo)
        {
            base.ProcessControl(controlNo);

            switch (controlNo)
            {
                // These two boxes are mutually exclusive. Changing them can affect the
                // calendar-year state, so that is rechecked before summing.
                case 194000001:
                case 194000002:
                    ToggleCheckBoxStatusX(controlNo, 194000001, 194000002);

                    SetIfKalenderAr(194000003, 194000004, GetMultNo());

                    SumAll();
                    break;
                case 194000003:
                case 194000004:
                    CheckRYear(controlNo, 194000004);

                    // Clearing a year field hands it back to the basic information. Any non-empty
                    // value counts as entered by the user.
                    if (EmptyField(controlNo))
                        SetUserChangedField(controlNo, false);
                    else
                        SetUserChangedField(controlNo, true);

                    // When both year fields are empty, they are refilled from the basic
                    // information. Otherwise the user's year is kept and only the calendar-year
                    // check runs.
                    if (!IsUserChangedField(194000003) && !IsUserChangedField(194000004))
                    {
                        this.SetRYearFromBasUppg(194000003, 194000004, this.GetMultNo());
                        SetIfKalenderAr(194000003, 194000004, GetMultNo());
                    }
                    else
                    {
                        SetIfKalenderAr(194000003, 194000004, GetMultNo());
                    }
                    break;
                case 194000006:
                case 194000007:
                    // The double-assessment boxes are exclusive. DubblaTaxeringsYear receives
                    // their state after the toggle, not before.
                    ToggleCheckBoxStatusX(controlNo, 194000006, 194000007);

                    DubblaTaxeringsYear(GetXField(194000006), GetXField(194000007));
                    SumAll();
                    break;
                // These inputs feed 194000049. InitializePopUpMenu at the end re-evaluates its
                // menu with this control number.
                case 194000045:
                case 194000046:
                case 194000047:
                    SumAll();
                    break;
                case 194000049:
                case 194000100:
                    SumAll();
                    break;
                default:
                    break;
            }

            InitializePopUpMenu(controlNo);

            return 0;
        }

        /// <summary>
        /// This method is executed when the user clicks on a button with the right mouse button
        /// </summary>
        /// <param name="controlNo">The number of the control (button) clicked</param>
        /// <param name="choice">The number of the PopupMenu item chosen by the user</param>
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            ProcessButtonClicked(controlNo);

            switch (controlNo)
            {
                case 194000049:
                    // The menu item toggles the field. If it is zero with no visible zero, an
                    // explicit 0 is shown; otherwise the shown zero is removed. The condition
                    // matches the menu text below, so the label always describes the action taken.
                    if ((GetField(194000049, MultNo) == 0) && !IsShowZero(194000049, MultNo))
                    {
                        SetShowZero(true, controlNo);
                        SetField(controlNo, 0);
                    }
                    else
                    {
                        SetShowZero(false, controlNo);
                    }
                    break;
                case 194000100:
                    if ((GetField(194000100, MultNo) == 0) && !IsShowZero(194000100, MultNo))
                    {
                        SetShowZero(true, controlNo);
                        SetField(controlNo, 0);
                    }
                    else
                    {
                        SetShowZero(false, controlNo);
                    }
                    break;
            }
            return 0;
        }


        /// <summary>
        /// This method sets the text of dynamic pop-up menu items on right mouse click
        /// </summary>
        public override string[] ProcessDynamicContextPopUpMenuItems(long controlNo)
        {
            // Controls without a dynamic menu get null.
            string[] popStr = null;

            switch (controlNo)
            {
                case 194000049:
                    if ((GetField(194000049, MultNo) == 0) && !IsShowZero(194000049, MultNo))
                    {
                        popStr = new string[] { "Sätt en nolla i fältet" };
                    }
                    else
                    {
                        popStr = new string[] { "Ta bort nollan i fältet" };
                    }
                    break;
                case 194000100:
                    if ((GetField(194000100, MultNo) == 0) && !IsShowZero(194000100, MultNo))
                    {
                        popStr = new string[] { "Sätt en nolla i fältet" };
                    }
                    else
                    {
                        popStr = new string[] { "Ta bort nollan i fältet" };
                    }
                    break;
            }
            return popStr;
        }

        #region Self created functions

        /// <summary>
        /// The zero menu is offered only while the field is empty or "0"; any other value removes
        /// it. On a control change (not init), show-zero is reset, so a zero shown earlier
        /// disappears once its inputs change.
        /// </summary>
        public void InitializePopUpMenu(long controlNo, bool init = false)
        {
            if (controlNo == 194000045 || controlNo == 194000046 || controlNo == 194000047 || init)
            {
                if (GetXField(194000049) == "" || GetXField(194000049) == "0")
                {
                    InitializePopupMenu(194000049);
                }
                else
                {
                    DeInitializePopupMenu(194000049);
                }
                if (!init) SetShowZero(false, 194000049);
            }
            if (controlNo == 194000100 || init)
            {
                bool showZero = IsShowZero(194000100, MultNo);
                if (GetXField(194000100) == "" || GetXField(194000100) == "0")
                {
                    InitializePopupMenu(194000100);
                }
                else
                {
                    DeInitializePopupMenu(194000100);
                }
                if (!init) SetShowZero(false, 194000100);
            }
        }

        #endregion
    }
}
