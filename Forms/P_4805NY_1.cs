/*
 * Fills the declarant's identity and address from the shared basic information when the page
 * opens, then recomputes age-based contribution amounts and reductions whenever a relevant field
 * changes. The birth year is read from the first two characters of field 440000015, and the age
 * tests classify the declarant from it. SumAll picks one rate, writes one contribution from its
 * base, applies the same rate to three reductions unless the user typed them, caps each reduction
 * and writes the net total to 440000044. ProcessControl and SumAll share the user-changed flags on
 * 440000070 to 440000072: ProcessControl sets or clears them, and SumAll reads them to decide
 * which reductions to recompute.
 */
using System;
using System.Drawing;
using CoreCommonTypes;
using CoreFormModel;
using CoreSharedResources;
using CommonWinSkattFunctions;

namespace Forms
{
    //-------------------------------------------------------
    public class P_4805NY_1 : WinSkattFormWorksheet
    {
        //---------------------------------------------------
        public P_4805NY_1(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }
        /// <summary>
        /// The declarant's identity and address are copied in every time the form is opened,
        /// replacing whatever those fields held.
        /// </summary>
        public override int PreProcessForm()
        {
            base.PreProcessForm();
            SetField(440000005, WinSkattMainClass.WinSkattMain.Instance.BasInfo.PersonNo);
            SetField(440000006, WinSkattMainClass.WinSkattMain.Instance.BasInfo.Name);
            // The c/o line goes before the street, separated by a comma, only when one is present.
            if (WinSkattMainClass.WinSkattMain.Instance.BasInfo.COadress.Length != 0)
                SetField(440000020, WinSkattMainClass.WinSkattMain.Instance.BasInfo.COadress + ", " + WinSkattMainClass.WinSkattMain.Instance.BasInfo.StreetAdress);
            else
                SetField(440000020, WinSkattMainClass.WinSkattMain.Instance.BasInfo.StreetAdress);
            // The postal line joins zip code and city with one space, so two empty values leave
            // just a space.
            SetField(440000021, WinSkattMainClass.WinSkattMain.Instance.BasInfo.ZipCode + " " + WinSkattMainClass.WinSkattMain.Instance.BasInfo.City);
            // SumAll runs on open so the computed fields match the stored inputs even if nothing
            // is edited.
            SumAll();
            return 0;
        }
        //---------------------------------------------------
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
                // Field 440000015 is what every age test reads, so a change there can move the
                // declarant to another rate and needs a full recomputation.
                case 440000015:
                    CheckPersonNumber(controlNo, 0);
                    SumAll();
                    break;
                case 440000028:
                case 440000029:
                case 440000030:
                case 440000035:
                case 440000043:
                    SumAll();
                    break;
                // Changing a base amount drops any manual override of its reduction so SumAll
                // computes it again.
                case 440000060:
                    SetUserChangedField(440000070, false);
                    SumAll();
                    break;
                case 440000061:
                    SetUserChangedField(440000071, false);
                    SumAll();
                    break;
                case 440000062:
                    SetUserChangedField(440000072, false);
                    SumAll();
                    break;
                // A reduction typed by the user is marked so SumAll keeps it instead of
                // recomputing.
                case 440000070:
                case 440000071:
                case 440000072:
                    SetUserChangedField(controlNo, true);
                    SumAll();
                    break;
                // Country code fields are only validated and do not affect any sum.
                case 440000087:
                case 440000088:
                    CheckCountryCode(controlNo);
                    break;
            }
            return 0;
        }
        //---------------------------------------------------
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            // The right-click is passed to the base button handler, and nothing here reacts to the
            // choice.
            base.ProcessButtonClicked(controlNo);
            switch (controlNo)
            {
            }
            return 0;
        }
        //---------------------------------------------------
        public bool IsBornLaterThanPensionsYear()
        {
            string s = GetXField(440000015);
            // The year is always prefixed "19": "50" gives 1950, which is 1948 or later, so true;
            // a value of two characters or fewer also counts as later.
            if (s.Length > 2)
            {
                String year = "19" + s.Substring(0, 2);
                if (FormatString.StringToDouble(year) >= FormatString.StringToDouble("1948"))
                    return true;
                return false;
            }
            return true;
        }
        public bool IsBornPensionsYear()
        {
            string s = GetXField(440000015);
            if (s.Length > 2)
            {
                String year = "19" + s.Substring(0, 2);
                // "45" gives 1945, which is neither 1948 or later nor 1937 or earlier, so true;
                // "37" gives 1937 and is false.
                if ((IsBornLaterThanPensionsYear() == false) && (FormatString.StringToDouble(year) > FormatString.StringToDouble("1937")))
                    return true;
            }
            else return true;
            return false;
        }
        public bool IsBornEarlierThanPensionsYear()
        {
            string s = GetXField(440000015);
            // The over-hundred flag wins over the digits, and BornAfter2000 chooses the century
            // before the year is compared with 1937.
            if (OverHundredYearsOld(s))
                return true;
            if (s.Length > 2)
            {
                string year;
                if (BornAfter2000(s))
                    year = "20"; else year = "19";
                year += s.Substring(0, 2);
                if (FormatString.StringToDouble(year) <= FormatString.StringToDouble("1937"))
                    return true;
            }
            return false;
        }
        //---------------------------------------------------
        public bool IsUngdom()
        {
            String bDay = GetXField(440000015);
            if (OverHundredYearsOld(bDay))
                return false;
            if (bDay.Length > 2)
            {
                string year;
                if (BornAfter2000(bDay))
                    year = "20"; else
                    year = "19";
                year += bDay.Substring(0, 2);
                // The cut-off is 2012 - 25 = 1987, so "90" gives 1990 and is young, while "86"
                // gives 1986 and is not.
                double res = FormatString.StringToLong(year);
                double res2 = FormatString.StringToLong("2012") - 25;
                if (res >= res2)
                    return true;
            }
            return false;
        }
        public bool IsUndantagPension()
        {
            String bDay = GetXField(440000015);
            String year = "19";
            // Only the "19" prefix is used here, with no BornAfter2000 check; a short value leaves
            // "19", parsed as 19, which fails the test.
            if (bDay.Length > 2)
                year += bDay.Substring(0, 2);
            Double res = FormatString.StringToDouble(year);
            // Unlike the 4805 form this uses 1948 as the limit, so birth years 1938 to 1947 get
            // the reduced rate.
            Double res2 = FormatString.StringToDouble("1948");
            // "45" gives 1945 and returns true, "47" gives 1947 and is also true here, and "48"
            // gives 1948 and is false.
            return (res < res2) && (res > FormatString.StringToDouble("1937"));
        }
        public bool IsUnderArton()
        {
            String year;
            String birthDate = GetXField(440000015);
            if (OverHundredYearsOld(birthDate))
                return false;
            if (birthDate.Length > 2)
            {
                if (BornAfter2000(birthDate))
                    year = "20"; else year = "19";
                year += birthDate.Substring(0, 2);
                // "96" gives 1996 + 18 = 2014, above 2012, so true; "94" reaches exactly 2012 and
                // is false.
                if (FormatString.StringToLong(year) + 18 > FormatString.StringToLong("2012"))
                    return true;
            }
            return false;
        }
        //---------------------------------------------------
        public bool IsPensionarGamlaSystemet()
        {
            String bDay = GetXField(440000015);
            // Counts as the old system when flagged over a hundred or born 1937 or earlier; an
            // empty or short value is false.
            if (OverHundredYearsOld(bDay))
                return true;
            if (bDay.Length > 2)
            {
                string year;
                if (BornAfter2000(bDay))
                    year = "20"; else
                    year = "19";
                year += bDay.Substring(0, 2);
                if (FormatString.StringToDouble(year) <= FormatString.StringToDouble("1937"))
                    return true;
            }
            return false;
        }
        //---------------------------------------------------
        //---------------------------------------------------
        public override void SumAll()
        {
            // Clearing all three first means an amount from a previous age group does not remain
            // when the declarant moves to another rate.
            SetField(440000040, 0);
            SetField(440000041, 0);
            SetField(440000042, 0);
            // percent stays 0 when no age group matches, which makes every computed reduction 0
            // and caps any entered one at 0.
            Double percent = 0;
            // With an empty birth field every test is false, so the full rate applies; a declarant
            // born 1937 or earlier and not under eighteen matches no branch.
            if (IsUngdom())
            {
                // Example: 200 000 kr at 0.1549 gives 30 980 kr, with any fraction rounded down.
                SetField(440000041, CTMath.RoundDown(0.1549 * GetField(440000029)));
                percent = 0.1549;
            }
            else if (IsUndantagPension())
            {
                // Example: 100 000 kr at 0.1021 gives 10 210 kr.
                SetField(440000042, CTMath.RoundDown(0.1021 * GetField(440000030)));
                percent = 0.1021;
            }
            else if (IsUnderArton() || IsPensionarGamlaSystemet() == false)
            {
                // Example: 50 000 kr at 0.3142 gives 15 710 kr.
                SetField(440000040, CTMath.RoundDown(0.3142 * GetField(440000028)));
                percent = 0.3142;
            }
            if (IsUserChangedField(440000070) == false)
            {
                // Clearing the flag after the write lets the next SumAll recompute this field
                // again instead of keeping it as typed.
                SetField(440000070, CTMath.RoundDown(GetField(440000060) * percent));
                SetUserChangedField(440000070, false);
            }
            if (IsUserChangedField(440000071) == false)
            {
                SetField(440000071, CTMath.RoundDown(GetField(440000061) * percent));
                SetUserChangedField(440000071, false);
            }
            if (IsUserChangedField(440000072) == false)
            {
                SetField(440000072, CTMath.RoundDown(GetField(440000062) * percent));
                SetUserChangedField(440000072, false);
            }

            // Each reduction is capped at its base times the percent; example: base 10 000 kr at
            // 0.1549 allows at most 1 549 kr. The capped value is written without rounding down.
            if (GetField(440000070) > GetField(440000060) * percent)
            {
                // The warning shows the unrounded limit; 10 001 kr at 0.1549 allows 1 549.1549 kr.
                // Once the cap is written the field equals its limit, so later runs warn again
                // only if the base is lowered.
                CoreSharedResources.Dialogs.QuickMessage.Show("Preliminär skattereduktion kan vara max " +
                    FormatString.DoubleToString(GetField(440000060) * percent) + " kr", CoreSharedResources.Dialogs.QuickMessage.Image.Warning);
                // Writing the cap back goes through SetField, so the user-changed flag on this
                // field is left as it was.
                SetField(440000070, GetField(440000060) * percent);
            }
            // The second reduction is checked the same way against its own base, field 440000061.
            if (GetField(440000071) > GetField(440000061) * percent)
            {
                CoreSharedResources.Dialogs.QuickMessage.Show("Preliminär skattereduktion kan vara max " +
                    FormatString.DoubleToString(GetField(440000061) * percent) + " kr", CoreSharedResources.Dialogs.QuickMessage.Image.Warning);
                SetField(440000071, GetField(440000061) * percent);
            }
            // The third reduction is checked against field 440000062.
            if (GetField(440000072) > GetField(440000062) * percent)
            {
                CoreSharedResources.Dialogs.QuickMessage.Show("Preliminär skattereduktion kan vara max " +
                    FormatString.DoubleToString(GetField(440000062) * percent) + " kr", CoreSharedResources.Dialogs.QuickMessage.Image.Warning);
                SetField(440000072, GetField(440000062) * percent);
            }
            // The total is never negative because PosValue clamps it at zero.
            SetField(440000044, CTMath.PosValue(GetField(440000040) + GetField(440000041) + GetField(440000042) + GetField(440000043)
                - GetField(440000070) - GetField(440000071) - GetField(440000072)));
        }
        //---------------------------------------------------



        //---------------------------------------------------
    }
    //-------------------------------------------------------
}
