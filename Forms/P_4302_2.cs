using GaltaTra;
using CoreFormModel;
using CoreMainForm;
using SkatteberakningMain;
using System.Windows;
using System.Windows.Controls;
using WinSkattMainClass;

namespace Forms
{
    /// <summary>
    /// Second page of the 4302 form; fills the ID number and phone numbers from stored base data.
    /// </summary>
    public class P_4302_2 : P_4302
    {
        #region Constructors
        public P_4302_2(long pageNo, long multNo)
            : base(pageNo, multNo)
        { }
        #endregion Constructors

        #region Form Events
        /// <summary>
        /// Called before the complete form will be displayed for user
        /// </summary>
        /// <returns>0 or an error message</returns>
        public override int PreProcessForm()
        {
            base.PreProcessForm();

            // The ID number is always overwritten from base data, unlike the phone fields.
            SetField(411005001, WinSkattMain.Instance.BasInfo.PersonNo);

            // Phone numbers are filled from base data only until the user has edited them.
            if (!IsUserChangedField(411005075))
                SetField(411005075, WinSkattMain.Instance.BasInfo.TelephoneNo);

            if (!IsUserChangedField(411005076))
                SetField(411005076, WinSkattMain.Instance.BasInfo.TelephoneNoArb);
            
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
            base.ProcessControl(controlNo);

            switch (controlNo)
            {
                case 411005075:
                case 411005076:
                    // Leaving a phone field marks it as user changed, so later displays stop
                    // overwriting it from base data, even if the value is unchanged.
                    SetUserChangedField(controlNo, true);
                    break;
            }

            if (WinSkattMain.Instance.SkatteberakningDialogOpen)
            {
                // Any edit on this page flags the open tax calculation view to recalculate.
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
            ProcessButtonClicked(controlNo);

            switch (controlNo)
            {
            }

            return 0;
        }
        #endregion Form Events 
    }
}
