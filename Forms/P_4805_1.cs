/*
 * Computes a contribution worksheet from the person number in 430000015. The methods that classify
 * age take the first two digits as the birth year, prefixed with "19", or with "20" when
 * BornAfter2000 says so. SumAll uses that classification to choose one rate and applies it to one
 * of three base amounts. It applies the same rate to the bases in 430000060–062 to get reductions
 * in 430000070–072, unless the user typed those values. The non-negative net goes into 430000044.
 * ProcessControl reruns SumAll after each relevant edit.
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
    public class P_4805_1 : WinSkattFormWorksheet
    {
        //---------------------------------------------------
        public P_4805_1(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }
        public override int PreProcessForm()
        {
            base.PreProcessForm();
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
                case 430000015:
                    // The person number is checked before recalculating, because every rate
                    // decision depends on it.
                    CheckPersonNumber(controlNo, 0);
                    SumAll();
                    break;
                case 430000028:
                case 430000029:
                case 430000030:
                case 430000035:
                case 430000043:
                case 430000060:
                    // Editing a reduction base clears the user-changed flag of its reduction, so
                    // SumAll recomputes that reduction from the new base.
                    if (controlNo == 430000060)
                        SetUserChangedField(430000070, false);
                    SumAll();
                    break;
                case 430000061:
                    if (controlNo == 430000061)
                        SetUserChangedField(430000071, false);
                    SumAll();
                    break;
                case 430000062:
                    if (controlNo == 430000062)
                        SetUserChangedField(430000072, false);
                    SumAll();
                    break;
                case 430000070:
                case 430000071:
                case 430000072:
                    // A reduction typed directly is flagged as user-changed, so SumAll keeps it
                    // instead of recomputing it.
                    SetUserChangedField(controlNo, true);
                    SumAll();
                    break;
                case 430000087:
                case 430000088:
                    CheckCountryCode(controlNo);
                    break;
            }
            return 0;
        }
        //---------------------------------------------------
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            base.ProcessButtonClicked(controlNo);
            switch (controlNo)
            {
            }
            return 0;
        }
        //---------------------------------------------------
        public bool IsBornLaterThanPensionsYear()
        {
            string s = GetXField(430000015);
            // Always uses the "19" prefix. For example, "48…" gives 1948, which is true. Input of
            // two characters or fewer also returns true.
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
            string s = GetXField(430000015);
            if (s.Length > 2)
            {
                String year = "19" + s.Substring(0, 2);
                // True for birth years 1938 through 1947, and for input of two characters or
                // fewer.
                if ((IsBornLaterThanPensionsYear() == false) && (FormatString.StringToDouble(year) > FormatString.StringToDouble("1937")))
                    return true;
            }
            else return true;
            return false;
        }
        public bool IsBornEarlierThanPensionsYear()
        {
            string s = GetXField(430000015);
            // Anyone OverHundredYearsOld counts as earlier, whatever the digits give.
            if (OverHundredYearsOld(s))
                return true;
            if (s.Length > 2)
            {
                string year;
                if (BornAfter2000(s))
                    year = "20"; else
                    year = "19";
                year += s.Substring(0, 2);
                if (FormatString.StringToDouble(year) <= FormatString.StringToDouble("1937"))
                    return true;
            }
            return false;
        }
        //---------------------------------------------------
        public bool IsUngdom()
        {
            String bDay = GetXField(430000015);
            if (OverHundredYearsOld(bDay))
                return false;
            if (bDay.Length > 2)
            {
                string year;
                if (BornAfter2000(bDay))
                    year = "20"; else
                    year = "19";
                year += bDay.Substring(0, 2);
                double res = FormatString.StringToLong(year);
                // The threshold is 2012 − 25 = 1987. For example, "87…" gives 1987, which is true.
                // Short input and anyone over a hundred give false.
                double res2 = FormatString.StringToLong("2012") - 25;
                if (res >= res2)
                    return true;
            }
            return false;
        }
        public bool IsUndantagPension()
        {
            String bDay = GetXField(430000015);
            String year = "19";
            Boolean ok = false;
            // Short input leaves the year as "19", which is value 19 and falls outside the range,
            // giving false. Longer input is true only for 1938 through 1946.
            if (bDay.Length > 2)
                year += bDay.Substring(0, 2);
            Double res = FormatString.StringToDouble(year);
            Double res2 = FormatString.StringToDouble("1947");
            if (res < res2)
                if (res > FormatString.StringToDouble("1937"))
                    ok = true;
            return ok;
        }
        public bool IsUnderArton()
        {
            String year;
            String birthDate = GetXField(430000015);
            if (OverHundredYearsOld(birthDate))
                return false;
            if (birthDate.Length > 2)
            {
                if (BornAfter2000(birthDate))
                    year = "20"; else year = "19";
                year += birthDate.Substring(0, 2);
                // True when year + 18 exceeds 2012, so 1995 gives true while 1994 gives 2012 and
                // false.
                if (FormatString.StringToLong(year) + 18 > FormatString.StringToLong("2012"))
                    return true;
            }
            return false;
        }
        //---------------------------------------------------
        public bool IsPensionarGamlaSystemet()
        {
            String bDay = GetXField(430000015);
            // Same test as IsBornEarlierThanPensionsYear: over a hundred, or a year of 1937 or
            // less.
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
            // All three rate fields are zeroed first, so only the branch chosen below leaves a
            // value.
            SetField(430000040, 0);
            SetField(430000041, 0);
            SetField(430000042, 0);
            Double percent = 0;
            // The branches are tried in order, and the first match wins. For example, 0.3142 ×
            // 100000 = 31420 goes to 430000040. If no branch matches, percent stays 0, so every
            // automatic reduction becomes 0.
            if (IsUngdom())
            {
                SetField(430000041, CTMath.RoundDown(0.1549 * GetField(430000029)));
                percent = 0.1549;
            }
            else if (IsUndantagPension())
            {
                SetField(430000042, CTMath.RoundDown(0.1021 * GetField(430000030)));
                percent = 0.1021;
            }
            else if (IsUnderArton() || IsPensionarGamlaSystemet() == false)
            {
                SetField(430000040, CTMath.RoundDown(0.3142 * GetField(430000028)));
                percent = 0.3142;
            }
            if (IsUserChangedField(430000070) == false)
            {
                // The flag is reset after SetField so the computed value is still treated as
                // automatic on the next run.
                SetField(430000070, CTMath.RoundDown(GetField(430000060) * percent));
                SetUserChangedField(430000070,false);
            }
            if (IsUserChangedField(430000071) == false)
            {
                SetField(430000071, CTMath.RoundDown(GetField(430000061) * percent));
                SetUserChangedField(430000071, false);
            }
            if (IsUserChangedField(430000072) == false)
            {
                SetField(430000072, CTMath.RoundDown(GetField(430000062) * percent));
                SetUserChangedField(430000072, false);
            }
            // The 50000 limit only shows a warning; the reductions are not capped.
            if ((GetField(430000070) + GetField(430000071) + GetField(430000072)) > 50000)
                CoreSharedResources.Dialogs.QuickMessage.Show("Preliminär skattereduktion kan vara max 50 000 kr", CoreSharedResources.Dialogs.QuickMessage.Image.Warning);
            // PosValue is applied to the base amounts plus 430000043 minus the three reductions.
            SetField(430000044, CTMath.PosValue(GetField(430000040) + GetField(430000041) + GetField(430000042) + GetField(430000043)
                - GetField(430000070) - GetField(430000071) - GetField(430000072)));
        }
        //---------------------------------------------------
        //---------------------------------------------------
    }
    //-------------------------------------------------------
}
