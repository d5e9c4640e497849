using CommonWinSkattFunctions;
using CoreMainForm;
using WinSkattMainClass;
namespace Forms
{
    public class P_4893_1 : WinSkattFormWorksheet
    {
        #region Constructors
        /// <summary>
        /// Constructor.  Creates a new object every time the form is saved or viewed!  
        /// Therefore, any interim data should be kept in FormModel.FormSpecific 
        /// and can be recovered using GetFormSpecific().  <para>
        /// </para> FormModel.FormSpecific is saved with the form.
        /// </summary>
        /// <param name="pageNo">The first page of the form that the object contains data for.</param>
        /// <param name="multNo">The multiple number of the form that the object contains data for.</param>
        public P_4893_1(long pageNo, long multNo) :
            base(pageNo, multNo)
        {
        }
        #endregion Constructors
        #region Events
        //
        // Använd mallen Events i menyn Redigera/Infoga text för att skapa händelser för detta formulär.
        //
        /// <summary>
        /// This procedure is called right after the user has selected
        /// the form in WinSkatt. The form is visible when this procedure
        /// is called.
        ///
        /// This procedure should check if the used has entered information in
        /// other forms that could be automatically filled in to this form.
        /// </summary>
        /// <remarks>
        /// Use GetField() to get information from another form.<para>
        /// Use SetField() to set information in this form.
        /// </para></remarks>
        public override int PreProcessForm()
        {
            //
            // Användaren har valt formuläret
            //
            base.PreProcessForm();
            // The date defaults to today in the current culture's short format, and only when the
            // field is empty.
            if (GetXField(416000001) == "")
            {
                SetField(416000001, System.DateTime.Today.ToShortDateString());
            }
            // If either the name or the ID is known, both fields are filled from the basic
            // information and locked; if neither is, they are left editable for the user.
            if (WinSkattMain.Instance.BasInfo.Name != "" || WinSkattMain.Instance.BasInfo.PersonNo != "")
            {
                // The address line is built even when some parts are empty, which can leave bare
                // ", " separators.
                SetField(416000004, WinSkattMain.Instance.BasInfo.Name + ", " + WinSkattMain.Instance.BasInfo.StreetAdress + ", " + WinSkattMain.Instance.BasInfo.ZipCode + " " + WinSkattMain.Instance.BasInfo.City);
                SetField(416000006, WinSkattMain.Instance.BasInfo.PersonNo);
                SetReadOnlyOnControls(true, true, new long[] {
				416000004,
				416000006});
            }
            else
            {
                SetReadOnlyOnControls(false, false, new long[] {
				416000004,
				416000006});
            }
            // The phone field is locked once the basic information holds a number; otherwise the
            // user types it in.
            if (WinSkattMain.Instance.BasInfo.TelephoneNo != "")
            {
                SetReadOnlyOnControl(416000041, true, true);
                SetField(416000041, WinSkattMain.Instance.BasInfo.TelephoneNo);
            }
            else
            {
                SetReadOnlyOnControl(416000041, false);
            }
            return 0;
        }

        /// <summary>
        /// This procedure is called after the form is visible and 
        /// the PreProcessForm() method has been called.
        /// 
        /// This method normally doesn't need to be implemented.
        /// </summary>
        public override int PostProcessForm()
        {
            //
            // Formuläret är klart att visas
            //
            base.PostProcessForm();
            return 0;
        }

        /// <summary>
        /// This method is called when the user changes or sets a value in a field.
        /// 
        /// This method is typically used to calculate fields that depends on other fields.
        /// </summary>
        /// <param name="controlNo"></param>
        public override int ProcessControl(long controlNo)
        {
            //
            // Ett kontrollfält har ändrats
            //
            base.ProcessControl(controlNo);
            switch (controlNo)
            {
                case 416000001:
                    CheckDate(controlNo, 0L);
                    break;
                case 416000006:
                    this.CheckPersonNumber(controlNo, 0L);
                    break;
                case 416000008:
                case 416000009:
                    // The two boxes exclude each other.
                    ToggleCheckBoxStatusX(controlNo, new long[] {
				416000008,
				416000009});
                    break;

            }
            return 0;
        }

        #endregion Events

        #region Knapphändelser

        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            // Passes the right-click to the plain button handler; no control on this form reacts
            // to it further.
            ProcessButtonClicked(controlNo);
            switch (controlNo)
            {

            }
            return 0;
        }

        #endregion Knapphändelser

        #region Helpproc

        #endregion Helpproc

    } // class P_4893_1
}
