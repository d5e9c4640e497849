using System.Windows;
using System.Windows.Controls;
using CoreMainForm;
using CoreFormModel;
using CoreCommonTypes;
using CommonWinSkattFunctions;
using WinSkattMainClass;




namespace Forms
{

    public class P_4813_1 : WinSkattFormWorksheet
    {


        public P_4813_1(long pageNo, long multNo) :
            base(pageNo, multNo)
        {


        } // base.PageNo, base.MultNo

        #region Events
        //
        // Använd mallen Events i menyn Redigera/Infoga text för att skapa händelser för detta formulär.
        //
        public override int PreProcessForm()
        {
            //
            // Användaren har valt formuläret
            //
            base.PreProcessForm();

            // Name and ID are copied from the basic information only until the user edits them;
            // after an edit the user's text is kept on every later open.
            if (!this.IsUserChangedField(380000005))
            {
                this.SetField(380000005, WinSkattMain.Instance.BasInfo.Name);
            }
            if (!this.IsUserChangedField(380000006))
            {
                this.SetField(380000006, WinSkattMain.Instance.BasInfo.PersonNo);
            }
            return 0;
        }

        public override int PostProcessForm()
        {
            //
            // Formuläret är klart att visas
            //
            base.PostProcessForm();
            return 0;
        }

        public override int ProcessControl(long controlNo)
        {
            //
            // Ett kontrollfält har ändrats
            //
            base.ProcessControl(controlNo);
            switch (controlNo)
            {
                // Marks the field as user-edited so PreProcessForm stops overwriting it from the
                // basic information.
                case 380000005:
                case 380000006:
                    this.SetUserChangedField(controlNo, true);
                    break;
                case 380000011:
                case 380000013:
                case 380000015:
                case 380000017:
                    // The four boxes act as one group: ticking one clears the others.
                    this.ToggleCheckBoxStatusX(controlNo, new long[] {
				380000011,
				380000013,
				380000015,
				380000017});
                    // Field 380000012 is emptied unless 380000011 is ticked, and field 380000016 is
                    // emptied unless 380000015 is ticked, so each keeps its value while its own box
                    // is set.
                    if (!this.IsXSet(380000011))
                    {
                        this.EmptyOneField(380000012, this.GetMultNo());
                    }
                    if (!this.IsXSet(380000015))
                    {
                        this.EmptyOneField(380000016, this.GetMultNo());
                    }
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
            base.ProcessButtonClicked(controlNo);
            switch (controlNo)
            {

            }
            return 0;
        }

        #endregion Knapphändelser

    } // class P_4813_1


} // namespace Forms
