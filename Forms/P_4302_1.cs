using GaltaTra;
using CoreFormModel;
using SkatteberakningMain;
using System.Windows;
using System.Windows.Controls;
using WinSkattMainClass;

namespace Forms
{
    /// <summary>
    /// First page of the 4302 form; fills taxation year and identity fields from stored base data
    /// and keeps an open tax calculation view in step with edits.
    /// </summary>
    public class P_4302_1 : P_4302
    {
        public P_4302_1(long pageNo, long multNo) : base(pageNo, multNo) { }

        #region Form Events

        /// <summary>
        /// Called before the complete form will be displayed for user
        /// </summary>
        /// <returns>0 or an error message</returns>
        public override int PreProcessForm()
        {
            base.PreProcessForm();

            // The year in field 265000004 is only set when form 265 exists, using its first
            // multiple instance.
            if (FormExist(265, GetFirstMultNoInForm(265)))
            {
                SetBeskattningsAr(265000004, false);
            }

            // The year field is refilled on every display until the user edits it; after that the
            // user's value is kept.
            if (!IsUserChangedField(411000001))
            {
                SetBeskattningsAr(411000001, true);
            }

            // Identity fields are overwritten on each display regardless of user edits, so base
            // data always wins here.
            SetField(411000002, WinSkattMain.Instance.BasInfo.PersonNo);
            SetField(411000003, WinSkattMain.Instance.BasInfo.Name);
            SetField(411000004, WinSkattMain.Instance.BasInfo.StreetAdress);
            SetField(411000005, WinSkattMain.Instance.BasInfo.ZipCode + " " + WinSkattMain.Instance.BasInfo.City);

            // Changing this page can alter choices and layout in the open tax calculation view, so
            // both are flagged for refresh.
            if (WinSkattMain.Instance.SkatteberakningDialogOpen)
            {
                Skatteberakning.UpdateComboBoxItems = true;
                Skatteberakning.Update_Layout = true;
            }

            return 0;
        }

        /// <summary>
        /// Called after the complete form has been displayed for user
        /// </summary>
        /// <returns>0 or an error message</returns>
        public override int PostProcessForm()
        {
            base.PostProcessForm();

            return 0;
        }

        /// <summary>
        /// Called when a user has left a control
        /// </summary>
        /// <param name="controlNo">The controlís number</param>
        /// <returns>0 or an error message</returns>
        public override int ProcessControl(long controlNo)
        {
            //We want to do this first, in case something else fails
            base.ProcessControl(controlNo);
            
            switch (controlNo)
            {
                case 411000002:
                    CheckPersonNumber(controlNo, 0);
                    break;
                case 411000022:
                case 411000023:
                case 411000029:
                    // The total is recomputed whenever any of its three inputs is left, so it
                    // never lags behind an edit to one of them.
                    SetField(411000024, GetField(411000022) + GetField(411000023) + GetField(411000029));
                    break;
            }

            if (WinSkattMain.Instance.SkatteberakningDialogOpen)
            {
                // Only the year field changes combo box items and layout; every other control just
                // requests a recalculation.
                if (controlNo == 411000001)
                {
                    Skatteberakning.UpdateComboBoxItems = true;
                    Skatteberakning.Update_Layout = true;
                }

                Skatteberakning.UpdateBerakning = true;
            }
            return 0;
        }

        /// <summary>
        /// Called when a button has been clicked
        /// </summary>
        /// <param name="controlNo">The controlís number</param>
        /// <returns>0 or an error message</returns>
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            // The right mouse button is routed through the normal button click handling.
            ProcessButtonClicked(controlNo);

            switch (controlNo)
            {
            }

            return 0;
        }

        #endregion Form Events
    }
}
