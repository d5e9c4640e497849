/*
 * Fills and checks a worksheet page for a declaration whose taxation period is derived from a
 * start-date field (409000022) and an end-date field (409000023). On opening, PreProcessForm fills
 * those dates from the basic data unless the user has edited either one. It then rebuilds the
 * period string in 409000001, applies the VAT-related lock in CheckMoms, and copies the filer's
 * name, address and person number from the shared BasInfo. ProcessControl repeats the period and
 * lock steps when a date changes. It triggers a tax recalculation when an amount field changes,
 * either at once or deferred while the calculation dialog is open.
 */
using System;
using CoreCommonTypes;
using CoreFormModel;
using CoreSharedResources;
using CommonWinSkattFunctions;
using SkatteberakningMain;
using WinSkattMainClass;

namespace Forms
{
    public class P_4313_1 : WinSkattFormWorksheet
    {
        public P_4313_1(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }
        public override int PreProcessForm()
        {
            base.PreProcessForm();
            // The dates are pulled from the basic data only while neither date field carries the
            // user-changed flag. Resetting both flags afterwards keeps later openings refreshing
            // them as well.
            if (!IsUserChangedField(409000022) && !IsUserChangedField(409000023))
            {
                SetRYearFromBasUppg(409000022, 409000023, GetMultNo());

                SetUserChangedField(409000022, false);
                SetUserChangedField(409000023, false);
            }
            // Must run before CheckMoms, which reads the period string written into 409000001
            // here.
            UpdateBeskattningsAr();
            CheckMoms();

            
            //Uppgifter om deklaranten

            if (WinSkattMainClass.WinSkattMain.Instance.BasInfo.COadress.Length != 0)
                SetField(409000010, WinSkattMainClass.WinSkattMain.Instance.BasInfo.Name + ", " + WinSkattMainClass.WinSkattMain.Instance.BasInfo.COadress);
            else
                SetField(409000010, WinSkattMainClass.WinSkattMain.Instance.BasInfo.Name);
            if (WinSkattMainClass.WinSkattMain.Instance.BasInfo.StreetAdress.Length != 0)
                SetField(409000011, WinSkattMainClass.WinSkattMain.Instance.BasInfo.StreetAdress + ", " + WinSkattMainClass.WinSkattMain.Instance.BasInfo.ZipCode + " " + WinSkattMainClass.WinSkattMain.Instance.BasInfo.City);
            else
                SetField(409000011, WinSkattMainClass.WinSkattMain.Instance.BasInfo.ZipCode + " " + WinSkattMainClass.WinSkattMain.Instance.BasInfo.City);
            SetField(409000012, WinSkattMainClass.WinSkattMain.Instance.BasInfo.PersonNo);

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
                case 409000020:
                case 409000021:
                    // The two checkboxes are passed together as one group to
                    // ToggleCheckBoxStatusX.
                    ToggleCheckBoxStatusX(controlNo, new long[] { 409000020, 409000021 });
                    CheckRYear(controlNo, 409000023);
                    break;

                case 409000022:
                case 409000023:
                    // An end date whose first four characters read "2014" is rejected with a
                    // message and cleared, because that period belongs on another form.
                    if (controlNo == 409000023 && !EmptyField(controlNo, 0) && GetXField(controlNo).Substring(0, 4) == "2014")
                    {
                        CoreSharedResources.Dialogs.QuickMessage.Show("För beskattningsår som avslutats under 2014 så ska blanketten 4313NY användas.");
                        SetField(controlNo, null);
                    }
                    // Marking the field as user-changed stops PreProcessForm from overwriting the
                    // user's date the next time the page opens.
                    SetUserChangedField(controlNo, true);
                    CheckRYear(controlNo, 409000023);
                    UpdateBeskattningsAr();
                    CheckMoms();

                    break;

                case 409000030:
                case 409000031:
                case 409000032:
                case 409000033:
                case 409000034:
                case 409000035:
                case 409000040:
                case 409000041:
                case 409000050:
                case 409000051:
                case 409000052:
                case 409000053:
                case 409000054:
                case 409000055:
                case 409000056:
                case 409000057:
                case 409000058:
                case 409000059:
                    // While the tax calculation dialog is open, only a flag is set so the dialog
                    // recomputes. Otherwise SumAll(false) runs immediately.
                    if (WinSkattMain.Instance.SkatteberakningDialogOpen)
                        Skatteberakning.UpdateBerakning = true;
                    else
                        Skatteberakning.SumAll(false);

                    break;
                }
            return 0;
        }
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            base.ProcessButtonClicked(controlNo);
            switch (controlNo)
            {
            }
            return 0;
        }

        /// <summary>
        /// Returns false if either string fails to parse after Date.DateWithHyphen, or if the end
        /// lies more than 365 days after the start. For example, a start 395 days before the end
        /// gives false, which makes the caller fall back to a fixed twelve-month period.
        /// </summary>
        private bool CheckRYearLength(string date1, string date2)
        {
            DateTime firstDate;
            if (!DateTime.TryParse(Date.DateWithHyphen(date1), out firstDate))
                return false;
            DateTime secondDate;
            if (!DateTime.TryParse(Date.DateWithHyphen(date2), out secondDate))
                return false;
            if ((secondDate - firstDate).Days > 365)
                return false;
            return true;
        }
        private void UpdateBeskattningsAr()
        {
            // Only the end date chooses the period. After hyphens are removed, its first four
            // digits give the year and the next four give mmDD. For example, month-day 0915 yields
            // mmDD 915, which selects the December-end band.
            if (GetXField(409000022).Length != 0 && GetXField(409000023).Length != 0)
            {
                long year = FormatString.StringToLong(GetXField(409000023).Replace("-", "").Substring(0, 4));
                long mmDD = FormatString.StringToLong(GetXField(409000023).Replace("-", "").Substring(4, 4));

                // Each band picks the period end. Year 2012 uses the 2012 end, and any other year
                // uses the 2013 end. If the start lies within 365 days of that end, the period is
                // the start plus that end; otherwise it is a full preset twelve-month span. An
                // mmDD outside every band, such as 0 or 1300, leaves 409000001 unchanged.
                if (mmDD >= 101 && mmDD <= 430) //1 maj - 30 april
                {
                    if (year == 2012)
                    {
                        if (CheckRYearLength(GetXField(409000022), "20120430"))
                            SetField(409000001, GetXField(409000022).Replace("-", "") + "-20120430");
                        else
                            SetField(409000001, "20110501-20120430");
                    }
                    else
                    {
                        if (CheckRYearLength(GetXField(409000022), "20130430"))
                            SetField(409000001, GetXField(409000022).Replace("-", "") + "-20130430");
                        else
                            SetField(409000001, "20120501-20130430");
                    }
                }
                else if (mmDD >= 501 && mmDD <= 630) //1 juli - 30 juni
                {
                    if (year == 2012)
                    {
                        if (CheckRYearLength(GetXField(409000022), "20120630"))
                            SetField(409000001, GetXField(409000022).Replace("-", "") + "-20120630");
                        else
                            SetField(409000001, "20110701-20120630");
                    }
                    else
                    {
                        if (CheckRYearLength(GetXField(409000022), "20130630"))
                            SetField(409000001, GetXField(409000022).Replace("-", "") + "-20130630");
                        else
                            SetField(409000001, "20120701-20130630");
                    }
                }
                else if (mmDD >= 701 && mmDD <= 831) //1 sept - 31 aug
                {
                    if (year == 2012)
                    {
                        if (CheckRYearLength(GetXField(409000022), "20120831"))
                            SetField(409000001, GetXField(409000022).Replace("-", "") + "-20120831");
                        else
                            SetField(409000001, "20110901-20120831");
                    }
                    else
                    {
                        if (CheckRYearLength(GetXField(409000022), "20130831"))
                            SetField(409000001, GetXField(409000022).Replace("-", "") + "-20130831");
                        else
                            SetField(409000001, "20120901-20130831");
                    }
                }
                else if (mmDD >= 901 && mmDD <= 1231) //kalenderår.
                {
                    if (year == 2012)
                    {
                        if (CheckRYearLength(GetXField(409000022), "20121231"))
                            SetField(409000001, GetXField(409000022).Replace("-", "") + "-20121231");
                        else
                            SetField(409000001, "20120101-20121231");
                    }
                    else
                    {
                        if (CheckRYearLength(GetXField(409000022), "20131231"))
                            SetField(409000001, GetXField(409000022).Replace("-", "") + "-20131231");
                        else
                            SetField(409000001, "20130101-20131231");
                    }
                }
            }
            else
                SetField(409000001, "20120101-20121231");
            // When the calculation dialog is open, it is told to reload its combo box items and
            // layout so the new period shows there.
            if (WinSkattMain.Instance.SkatteberakningDialogOpen)
            {
                Skatteberakning.UpdateComboBoxItems = true;
                Skatteberakning.Update_Layout = true;
            }
        }
        private void CheckMoms()
        {
            // Characters 9–12 of the period string are the year of the period's end. When that
            // year equals the value of the "(409000040a)" constant, both VAT fields are cleared
            // and locked, and the tax result is recomputed because their amounts were removed.
            if (GetXField (409000001).Substring(9, 4) == SumAllConstants.DefineConst.String ("(409000040a)"))
            {
                SetField(409000040, null);
                SetField(409000041, null);
                SetReadOnlyOnControls(true, true, new long[] { 409000040, 409000041 });

                if (WinSkattMain.Instance.SkatteberakningDialogOpen)
                    Skatteberakning.UpdateBerakning = true;
                else
                    Skatteberakning.SumAll ();
            }
            else
                SetReadOnlyOnControls(false, false, new long[] { 409000040, 409000041 });
        }

    }

}
