/*
 * Fills the worksheet's header fields from the shared basic-info object before the form is shown,
 * checks the date and personal-number fields as each is processed, and flags the tax-calculation
 * dialog for refresh while it is open. Each override calls its base method first, so the shared
 * worksheet handling still runs before the form-specific steps.
 */
using System.Windows;
using System.Windows.Controls;

using WinSkattMainClass;
using CommonWinSkattFunctions;

using System.Data;
using GeneralFormsInit;

namespace Forms
{           
    public class P_4301_1 : WinSkattFormWorksheet
    {
        public P_4301_1(long pageNo, long multNo) : base(pageNo, multNo)
        {
        }

        #region Form Events

        public override int PreProcessForm()
        {
            base.PreProcessForm();

            this.SetField(415000002, WinSkattMain.Instance.BasInfo.Name);
            this.SetField(415000003, WinSkattMain.Instance.BasInfo.StreetAdress);
            // Zip code and city share one field, joined by a single space.
            this.SetField(415000004, WinSkattMain.Instance.BasInfo.ZipCode + " " + WinSkattMain.Instance.BasInfo.City);
            this.SetField(415000005, WinSkattMain.Instance.BasInfo.PersonNo);
            this.SetField(415000006, WinSkattMain.Instance.BasInfo.TelephoneNo);
            this.SetField(415000007, WinSkattMain.Instance.BasInfo.TelephoneNoArb);

            // The tax year is filled in only while the user has not edited this field, so a manual
            // entry is never overwritten on later passes.
            if (!this.IsUserChangedField(415000050))
            {
                this.SetBeskattningsAr(415000050); //shows beskattningsar automatically in the beskattningsår-field
            }

            //Test if skatteberakningRuta is open then set UpdateSkatteberakningLayout to "true" and refresh layout.
            if (WinSkattMain.Instance.SkatteberakningDialogOpen == true)
            {
                // Only flags are set here; this method triggers no refresh of the dialog itself.
                SkatteberakningMain.Skatteberakning.UpdateComboBoxItems = true;
                SkatteberakningMain.Skatteberakning.Update_Layout = true;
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

            // Only the date field and the personal-number field get extra checks; every other
            // control number falls through to the default.
            switch (controlNo)
            {
                //////dates
                case 415000001:
                    {
                        this.CheckDate(controlNo);
                    }
                    break;
                //////Personnummer
                case 415000005:
                    {
                        this.CheckPersonNumber(controlNo);
                    }
                    break;
                default:
                    break;
            }

            // While the tax-calculation dialog is open, every processed field marks the
            // calculation for update. A change to the tax-year field also marks the combo items
            // and layout, as PreProcessForm does.
            if (WinSkattMain.Instance.SkatteberakningDialogOpen == true)
            {
                if (controlNo == 415000050)
                {
                    SkatteberakningMain.Skatteberakning.UpdateComboBoxItems = true;
                    SkatteberakningMain.Skatteberakning.Update_Layout = true;
                }

                SkatteberakningMain.Skatteberakning.UpdateBerakning = true;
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
