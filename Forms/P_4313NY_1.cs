/*
 * Worksheet page that fills the taxpayer's name, address and person number from the shared
 * basic-info object, and keeps a derived period field (413000001) in step with two date fields.
 * PreProcessForm and edits to the start field 413000022 or the end field 413000023 both go through
 * UpdateBeskattningsAr. That method picks a fixed period end from the end date's month and year,
 * then writes either the entered start plus that end or a preset default. Edits to a listed group
 * of amount fields start a recalculation, or only flag one while the tax-calculation dialog is
 * open. Both paths set static Skatteberakning flags that the dialog reads.
 */
using System;
using CoreCommonTypes;
using CoreSharedResources.Dialogs;
using CommonWinSkattFunctions;
using CoreDataBase;
using SkatteberakningMain;
using CoreMainForm;

namespace Forms
{
	public class P_4313NY_1: WinSkattFormWorksheet
	{
		public P_4313NY_1(long pageNo, long multNo): base(pageNo, multNo) {}

		public override int PreProcessForm()
		{
            base.PreProcessForm();

            // Runs each time the page opens, so the period field is rebuilt from the stored dates;
            // if either date is empty it falls back to the default period.
            UpdateBeskattningsAr();

            // A non-empty C/O line is appended to the name after a comma; otherwise the name
            // stands alone.
            if (WinSkattMainClass.WinSkattMain.Instance.BasInfo.COadress.Length != 0)
                SetField(413000010, WinSkattMainClass.WinSkattMain.Instance.BasInfo.Name + ", " + WinSkattMainClass.WinSkattMain.Instance.BasInfo.COadress);
            else
                SetField(413000010, WinSkattMainClass.WinSkattMain.Instance.BasInfo.Name);

            // Street comes first, then zip code and city; with no street the field holds only zip
            // code and city.
            if (WinSkattMainClass.WinSkattMain.Instance.BasInfo.StreetAdress.Length != 0)
                SetField(413000011, WinSkattMainClass.WinSkattMain.Instance.BasInfo.StreetAdress + ", " + WinSkattMainClass.WinSkattMain.Instance.BasInfo.ZipCode + " " + WinSkattMainClass.WinSkattMain.Instance.BasInfo.City);
            else
                SetField(413000011, WinSkattMainClass.WinSkattMain.Instance.BasInfo.ZipCode + " " + WinSkattMainClass.WinSkattMain.Instance.BasInfo.City);

            SetField(413000012, WinSkattMainClass.WinSkattMain.Instance.BasInfo.PersonNo);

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
                case 413000022:
                case 413000023:
                    bool update = true;

                    CheckRYear(controlNo, 413000023);

                    // An empty end date is not checked. A value shorter than four characters is
                    // compared whole and is rejected.
                    string endYear = GetXField(controlNo).Length >= 4 ? GetXField(controlNo).Substring(0, 4) : GetXField(controlNo);
                    // Only the end-date field is limited, to end years 2013 and 2014; a start date
                    // with any year passes. A rejected end date is cleared and the period update
                    // is skipped, so 413000001 keeps its previous value.
                    if (controlNo == 413000023 && endYear.Length != 0 && endYear != "2014" && endYear != "2013")
                    {
                        update = false;

                        // Years 2015 and 2012 each get a message; any other rejected year, such as
                        // 2016, is cleared without one.
                        if (FormatString.StringToLong(endYear) == FormatString.StringToLong("2014") + 1)
                            QuickMessage.Show("För beskattningsår som avslutats under 2015 så har vi för närvarande inget stöd för detta i nuvarande version");
                        else if (endYear == "2012")
                            QuickMessage.Show("För beskattningsår som avslutas under 2012 så ska istället blankett 4313 användas");

                        SetField(controlNo, null);
                    }

                    if (update)
                        UpdateBeskattningsAr();
                    break;

                case 413000030:
                case 413000032:
                case 413000033:
                case 413000034:
                case 413000035:
                case 413000050:
                case 413000051:
                case 413000052:
                case 413000053:
                case 413000054:
                case 413000055:
                case 413000056:
                case 413000057:
                case 413000058:
                case 413000059:
                    // While the tax-calculation dialog is open only a flag is set, leaving the
                    // recalculation to that dialog; otherwise all sums are recomputed at once.
                    if (WinSkattMainClass.WinSkattMain.Instance.SkatteberakningDialogOpen)
                        Skatteberakning.UpdateBerakning = true;
                    else
                        Skatteberakning.SumAll(false);
                    break;
			}

			return 0;
		}

        /// <summary>
        /// Passes the control number to the base button-click handler; no control has its own
        /// right-click handling here.
        /// </summary>
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            base.ProcessButtonClicked(controlNo);

            switch (controlNo)
            {
            }

            return 0;
        }

        /// <summary>
        /// Returns true only when both dates parse after Date.DateWithHyphen and end minus start is
        /// at most 365 days. Example: 2013-05-01 to 2014-04-30 is 364 days and passes, and
        /// 2012-01-01 to 2012-12-31 is 365 days in a leap year and also passes. An empty or
        /// unparsable date returns false.
        /// </summary>
        private bool CheckRYearLength(string date1, string date2)
        {
            DateTime start;
            if (!DateTime.TryParse(Date.DateWithHyphen(date1), out start))
                return false;

            DateTime end;
            if (!DateTime.TryParse(Date.DateWithHyphen(date2), out end))
                return false;

            return (end - start).Days <= 365;
        }

        /// <summary>
        /// When the span fits in a year, writes 413000001 as the start date with its hyphens
        /// removed, then a hyphen, then periodEnd. Otherwise it writes defaultPeriod, or leaves the
        /// field unchanged when defaultPeriod is null.
        /// </summary>
        private void SetBeskattningsAr(string periodEnd, string defaultPeriod)
        {
            string startDate = GetXField(413000022);

            if (CheckRYearLength(startDate, periodEnd))
                SetField(413000001, startDate.Replace("-", "") + "-" + periodEnd);
            else if (defaultPeriod != null)
                SetField(413000001, defaultPeriod);
        }

        /// <summary>
        /// Places the end date's month and day (characters 5 to 8 once hyphens are removed) into
        /// one of four brackets, each with a fixed period end in that year. Example: end 2014-03-15
        /// gives monthDay 315, which falls in bracket 101-430 with period end 20140430. With start
        /// 2013-06-01 the field becomes 20130601-20140430.
        /// </summary>
        private void UpdateBeskattningsAr()
        {
            if (GetXField(413000022).Length != 0 && GetXField(413000023).Length != 0)
            {
                string endDate = GetXField(413000023).Replace("-", "");
                long year = FormatString.StringToLong(endDate.Substring(0, 4));
                long monthDay = FormatString.StringToLong(endDate.Substring(4, 4));

                if (monthDay >= 101 && monthDay <= 430)
                {
                    // Any end year other than 2012 or 2013 uses the 2014 values, so the year
                    // entered is not carried into the period.
                    if (year == 2012)
                        SetBeskattningsAr("20120430", "20110501-20120430");
                    else if (year == 2013)
                        SetBeskattningsAr("20130430", "20120501-20130430");
                    else
                        SetBeskattningsAr("20140430", "20130501-20140430");
                }
                else if (monthDay >= 501 && monthDay <= 630)
                {
                    if (year == 2012)
                        SetBeskattningsAr("20120630", "20110701-20120630");
                    else if (year == 2013)
                        SetBeskattningsAr("20130630", "20120701-20130630");
                    else
                        SetBeskattningsAr("20140630", "20130701-20140630");
                }
                else if (monthDay >= 701 && monthDay <= 831)
                {
                    // 2012 has no default in this bracket, so a start date more than a year before
                    // the period end leaves 413000001 unchanged.
                    if (year == 2012)
                        SetBeskattningsAr("20120831", null);
                    else if (year == 2013)
                        SetBeskattningsAr("20130831", "20120901-20130831");
                    else
                        SetBeskattningsAr("20140831", "20130901-20140831");
                }
                else if (monthDay >= 901 && monthDay <= 1231)
                {
                    // In the last branch only an end year of exactly 2014 has a default; for other
                    // years, a start that fails the length check leaves the field unchanged.
                    if (year == 2012)
                        SetBeskattningsAr("20121231", null);
                    else if (year == 2013)
                        SetBeskattningsAr("20131231", "20130101-20131231");
                    else
                        SetBeskattningsAr("20141231", year == 2014 ? "20140101-20141231" : null);
                }
            }
            else
            {
                // If either date is missing, the period falls back to the calendar year 2012.
                SetField(413000001, "20120101-20121231");
            }

            // Tells an open tax-calculation dialog to refresh its combo-box items and layout,
            // since the period may have changed.
            if (WinSkattMainClass.WinSkattMain.Instance.SkatteberakningDialogOpen)
            {
                Skatteberakning.UpdateComboBoxItems = true;
                Skatteberakning.Update_Layout = true;
            }
        }
    }
}
