/*
 * Checks the shared helpers of CoreCommonTypes with xUnit facts grouped by class: Date's handling
 * of yyyyMMdd dates and from-to ranges, CTMath's sign clamping, rounding and splitting of control
 * numbers, and FormatString's reading and writing of numbers with a decimal comma and of texts.
 * Each fact calls static methods, some also in extension form, with fixed inputs, so the expected
 * values record the rules the helpers keep. The facts share no state.
 */
using CoreCommonTypes;
using Xunit;

namespace GaltaTra.Tests
{
    public class CoreCommonTypesTests
    {
        #region Date

        [Fact]
        public void DateAddsDaysAcrossYearAndLeapDay()
        {
            // Adding one day rolls month and year over, 20021231 gives 20030101, and reaches
            // February 29 in a leap year.
            Assert.Equal("20030101", Date.AddXNoOfDays("20021231", 1));
            Assert.Equal("20040229", Date.AddXNoOfDays("20040228", 1));
            // A start date that does not exist, February 30, yields an empty string instead of a
            // date.
            Assert.Equal("", Date.AddXNoOfDays("20020230", 1));
            // Both ends of a range move one year forward, so a July to June year stays July to
            // June.
            Assert.Equal("20030701-20040630", Date.GetNextRakenAr("20020701-20030630"));
            Assert.Equal("20030101-20031231", Date.AddOneRakenYear("20020101-20021231"));
        }

        [Fact]
        public void DateAddsDaysToAHyphenatedDate()
        {
            // A hyphenated input is read, but the result is written without hyphens.
            Assert.Equal("20020911", Date.AddXNoOfDays("2002-09-10", 1));
        }

        [Fact]
        public void DateShortRangeGetsItsCentury()
        {
            // A two-digit year 94 is widened to 1994 on both ends of the range.
            Assert.Equal("19940101-19941231", Date.ShortDateToLongDate("940101-941231", false));
        }

        [Fact]
        public void DateValidationRejectsDaysThatDoNotExist()
        {
            Assert.True(Date.IsValidDate("2002-09-10"));
            Assert.False(Date.IsValidDate("2002-02-30"));
            // Only the hyphen form is accepted as a separator; slashes fail.
            Assert.False(Date.IsValidDate("2002/09/10"));
            // With length 8 the plain eight-digit form is expected: 2004 has February 29 but 2003
            // does not, and a ten-character hyphenated date fails this length.
            Assert.True(Date.IsValidDate("20040229", 8));
            Assert.False(Date.IsValidDate("20030229", 8));
            Assert.False(Date.IsValidDate("2002-09-10", 8));
            Assert.True(Date.ValidateDate("2002-09-10"));
            // A bare year is too short to be a date.
            Assert.False(Date.ValidateDate("2002"));
        }

        [Fact]
        public void DateCountsDaysWithBothEnds()
        {
            // Both end days are counted: 2004 is a leap year, so January 1 to December 31 gives
            // 366, and a one-day range gives 1.
            Assert.Equal(366, Date.GetNoOfExactDaysBetweenDays("20040101-20041231"));
            Assert.Equal(1, Date.GetNoOfExactDaysBetweenDays("20020101-20020101"));
            // An end date that does not exist, or a single date with no range, gives 0 rather than
            // an error.
            Assert.Equal(0, Date.GetNoOfExactDaysBetweenDays("20020101-20020230"));
            Assert.Equal(0, Date.GetNoOfExactDaysBetweenDays("2002-01-01"));
            // Month ranges are also counted inclusively: January to December is 12.
            Assert.Equal(12, Date.GetNoOfMonths("200201-200212"));
        }

        [Fact]
        public void DateAccountYearLengthInMonthsOrDays()
        {
            // With separate start and end dates, a whole calendar year is exactly 1.0.
            Assert.Equal(1.0, Date.GetExactAccountYearLength("20020101", "20021231"));
            // With false the length is counted in months: July 2002 to December 2003 is 18 months,
            // and 18 / 12 = 1.5.
            Assert.Equal(1.5, Date.GetExactAccountYearLength("20020701-20031231", false));
            // With true it is counted in days: January to June 2004 is 31+29+31+30+31+30 = 182
            // days, set against the 366 days of that leap year.
            Assert.Equal(182.0 / 366, Date.GetExactAccountYearLength("20040101-20040630", true));
            // An end date before the start gives 0.
            Assert.Equal(0, Date.GetExactAccountYearLength("20021231-20020101", false));
            // GetAccountYearLength gives 0.5 for January to June, so half years come out as
            // fractions of a year.
            Assert.Equal(0.5, Date.GetAccountYearLength("20020101", "20020630"));
            Assert.Equal(1, Date.GetAccountYearLength("20020101-20021231"));
        }

        [Fact]
        public void DateAccountYearAtMostAboutEighteenMonthsAndInOrder()
        {
            // An accounting year of 18 months, January 2002 to June 2003, is accepted; 24 months
            // is not, nor is a reversed range.
            Assert.True(Date.ValidateAcountYear("20020101-20030630"));
            Assert.False(Date.ValidateAcountYear("20020101-20031231"));
            Assert.False(Date.ValidateAcountYear("20021231-20020101"));
            bool inOrder = false;
            // ValidateDates reports through the ref parameter whether the two dates are in order.
            Assert.True(Date.ValidateDates("20020101-20021231", ref inOrder));
            Assert.True(inOrder);
            // The end date itself falls within the year; the day after it does not.
            Assert.True(Date.DateIsWithinRYear("20020101-20021231", "20021231"));
            Assert.False(Date.DateIsWithinRYear("20020101-20021231", "20030101"));
        }

        #endregion

        #region CTMath

        [Fact]
        public void CTMathSignClamps()
        {
            // PosValue turns a negative number into 0, and the extension form gives the same
            // result: 0 + 5 = 5.
            Assert.Equal(0, CTMath.PosValue(-5.0));
            Assert.Equal(5, (-5.0).PosValue() + 5.0.PosValue());
            // NegValue keeps negatives and turns positives into 0; AbsNegValue does the same but
            // returns the size of the negative.
            Assert.Equal(-300, CTMath.NegValue(-300));
            Assert.Equal(0, CTMath.NegValue(500));
            Assert.Equal(300, CTMath.AbsNegValue(-300));
            Assert.Equal(0, CTMath.AbsNegValue(500));
            Assert.Equal(42L, CTMath.AbsValue(-42L));
            // Truncation goes toward zero, so -2.9 becomes -2, not -3.
            Assert.Equal(-2, CTMath.TruncValue(-2.9));
        }

        [Fact]
        public void CTMathRoundsHalfAwayFromZero()
        {
            // Halves move away from zero in both directions: 2.5 gives 3 and -2.5 gives -3.
            Assert.Equal(3, CTMath.Round(2.5));
            Assert.Equal(-3, CTMath.Round(-2.5));
            Assert.Equal(2, CTMath.Round(2.49));
            // 1.005 is stored in binary just below 1.005, yet still rounds to 1.01.
            Assert.Equal(1.01, CTMath.RoundDecimals(2, 1.005));
        }

        [Fact]
        public void CTMathRoundsDownAndUpToAStep()
        {
            // RoundDown moves to the next lower multiple of the step, so negatives move away from
            // zero: -47 with step 10 gives -50.
            Assert.Equal(123400, CTMath.RoundDown(100, 123456));
            Assert.Equal(-50, CTMath.RoundDown(10, -47));
            // Without a step, 1005 × 0.3, that is 301.5, is cut to whole units: 301.
            Assert.Equal(301, CTMath.RoundDown(1005 * 0.3));
            // RoundUp moves to the next higher multiple, so -47 with step 10 gives -40.
            Assert.Equal(-40, CTMath.RoundUp(10, -47));
            // A sum that should be exactly 427600 stays there with step 1 and is not raised a
            // step.
            Assert.Equal(427600, CTMath.RoundUp(1, 2000000 * 0.05 + 327600));
            // Any positive fraction is raised to the next whole unit: 0.2 gives 1.
            Assert.Equal(1, CTMath.RoundUp(0.2));
            // 10000 × 0.3 × 0.4999 is 1499.7, and RoundAvskr gives 1499, so this rounding goes
            // down.
            Assert.Equal(1499, CTMath.RoundAvskr(10000 * 0.3 * 0.4999));
        }

        [Fact]
        public void CTMathBinaryErrorDoesNotCutAStepBelow()
        {
            // 0.29 × 100 is stored just below 29, yet rounding down keeps 29 rather than dropping
            // to 28.
            Assert.Equal(29, CTMath.RoundDown(1, 0.29 * 100));
            Assert.Equal(1.18, CTMath.RoundDecimalsDown(2, 1.188));
            // A value that already has exactly four decimals is kept as it is.
            Assert.Equal(1.1375, CTMath.RoundDecimalsDown(4, 1.1375));
        }

        [Fact]
        public void CTMathShareAndControlNumbers()
        {
            // GetAndel gives the amount times numerator over denominator: 910000 × 1 / 2 = 455000;
            // a zero denominator gives 0 instead of failing.
            Assert.Equal(455000, CTMath.GetAndel(910000, 1, 2));
            Assert.Equal(0, CTMath.GetAndel(910000, 1, 0));
            // The control number 102005041 splits into form 102, page 102005 (the form followed by
            // three page digits) and field 41 (the last three digits); a page number's form is its
            // digits minus the last three.
            Assert.Equal(102, CTMath.ControlNoToFormNo(102005041));
            Assert.Equal(102005, CTMath.ControlNoToPageNo(102005041));
            Assert.Equal(41, CTMath.ControlNoToFieldNo(102005041));
            Assert.Equal(102, CTMath.PageNoToFormNo(102005));
        }

        #endregion

        #region FormatString

        [Fact]
        public void FormatStringReadsSwedishNumbersAndZeroForBadText()
        {
            // Spaces between thousands are ignored, and either a comma or a point is read as the
            // decimal sign.
            Assert.Equal(1234.5, "1 234,50".StringToDouble());
            Assert.Equal(-1234.5, FormatString.StringToDouble("-1234.5"));
            // Empty text, letters and more than one decimal sign all give 0 instead of an
            // exception.
            Assert.Equal(0, FormatString.StringToDouble(""));
            Assert.Equal(0, FormatString.StringToDouble("12a"));
            Assert.Equal(0, FormatString.StringToDouble("1,2,3"));
            // StringToLong drops the decimals without rounding: 1234,9 gives 1234 and -2,5 gives
            // -2.
            Assert.Equal(1234, "1 234,9".StringToLong());
            Assert.Equal(-2, FormatString.StringToLong("-2,5"));
            // Twelve digits, beyond the int range, are read in full; a hyphenated date gives 0.
            Assert.Equal(195501011234, FormatString.StringToLong("195501011234"));
            Assert.Equal(0, FormatString.StringToLong("2013-01-01"));
        }

        [Fact]
        public void FormatStringWritesAmountsWithDecimalCommaAndZeroBlank()
        {
            // Zero is written as empty text, so a zero amount shows as a blank field.
            Assert.Equal("", FormatString.DoubleToString(0));
            Assert.Equal("1234,5", 1234.5.DoubleToString());
            Assert.Equal("-0,5", FormatString.DoubleToString(-0.5));
            // Whole numbers get no decimal part, so a date stored as a number comes back as its
            // digits.
            Assert.Equal("20130101", FormatString.DoubleToString(20130101));
            // 0.1 + 0.2 is stored just above 0.3, but is written as 0,3.
            Assert.Equal("0,3", FormatString.DoubleToString(0.1 + 0.2));
            // 1.188 is written starting with 1,18; its first four characters read back as 1.18.
            Assert.Equal(1.18, FormatString.StringToDouble(FormatString.DoubleToString(1.188).Substring(0, 4)));
            Assert.Equal("0,2500", FormatString.Double2String(0.25, 4));
            // ComToDec turns only a comma into a point; ComToDecOrDecToCom swaps whichever of the
            // two it finds.
            Assert.Equal("0.2500", FormatString.ComToDec("0,2500"));
            Assert.Equal("1234.50", FormatString.ComToDecOrDecToCom("1234,50"));
            Assert.Equal("1234,50", FormatString.ComToDecOrDecToCom("1234.50"));
            // LongToString writes zero as 0, unlike DoubleToString, which leaves it blank.
            Assert.Equal("0", FormatString.LongToString(0));
        }

        [Fact]
        public void FormatStringGroupsThousandsWithSpaces()
        {
            // Groups of three are counted from the decimal sign to the left, the sign stays in
            // front, and the decimals are left ungrouped.
            Assert.Equal("-1 234 567,891", "-1234567,891".ThousandSeparator());
            // Spaces already in the text are dropped before regrouping, so "12 34" becomes "1
            // 234"; text that is not a number comes back unchanged.
            Assert.Equal("1 234", FormatString.ThousandSeparator("12 34"));
            Assert.Equal("123", FormatString.ThousandSeparator("123"));
            Assert.Equal("abc", FormatString.ThousandSeparator("abc"));
        }

        [Fact]
        public void FormatStringCutsAndPadsDecimals()
        {
            // Extra decimals are cut without rounding: 1234,567 gives 1234,56.
            Assert.Equal("1234,56", FormatString.SetNoOfDecimals("1234,567", 2));
            // Missing decimals are padded with zeros, and a decimal point comes out as a comma.
            Assert.Equal("10,00", FormatString.SetNoOfDecimals("10", 2));
            Assert.Equal("12,500", FormatString.SetNoOfDecimals("12.5", 3));
            // With 0 decimals the decimal part is removed and the thousands spaces are kept.
            Assert.Equal("1 234", FormatString.SetNoOfDecimals("1 234,9", 0));
            // Empty text and NaN are returned as they are.
            Assert.Equal("", FormatString.SetNoOfDecimals("", 2));
            Assert.Equal("NaN", FormatString.SetNoOfDecimals("NaN", 2));
            Assert.Equal(2, FormatString.NoOfDecimals("12,50"));
            Assert.Equal(0, FormatString.NoOfDecimals("12"));
            // With a maximum, the number of decimals actually needed is returned: 0.5 needs 1,
            // 0.257 is capped at 2, and 3.0 needs 0.
            Assert.Equal(1, FormatString.NoOfDecimals(2, 0.5));
            Assert.Equal(2, FormatString.NoOfDecimals(2, 0.257));
            Assert.Equal(0, FormatString.NoOfDecimals(4, 3.0));
        }

        [Fact]
        public void FormatStringPersonNumbers()
        {
            // The raw form keeps only the digits; the formatted form puts a hyphen after the sixth
            // digit, and text too short to format is returned unchanged.
            Assert.Equal("5501011234", FormatString.GetPersonNumberRawData("550101+1234"));
            Assert.Equal("550101-1234", FormatString.FormatPersonNumber("5501011234"));
            Assert.Equal("550101-1234", FormatString.FormatPersonNumber("550101-1234"));
            Assert.Equal("55010", FormatString.FormatPersonNumber("55010"));
        }

        [Fact]
        public void FormatStringTextChecks()
        {
            Assert.False(FormatString.DoubleToBool(0));
            // Any nonzero value, even a negative one, is true.
            Assert.True(FormatString.DoubleToBool(-1));
            // Each word is lowercased after its first letter, and a letter after a space or a
            // hyphen starts a new word.
            Assert.Equal("Upplands Väsby", FormatString.UppercaseOnWordStart("UPPLANDS VÄSBY"));
            Assert.Equal("Upplands-Bro", FormatString.UppercaseOnWordStart("upplands-bro"));
            // Only letters and digits count; empty text and a hyphen fail.
            Assert.True(FormatString.IsNumericOrLetter("B7"));
            Assert.False(FormatString.IsNumericOrLetter(""));
            Assert.False(FormatString.IsNumericOrLetter("A-1"));
            Assert.True(FormatString.IsInteger("2013"));
            // Empty text counts as an integer, while any letter among the digits fails.
            Assert.True(FormatString.IsInteger(""));
            Assert.False(FormatString.IsInteger("20a3"));
            // A control character and a lone surrogate are removed, while a tab and a complete
            // surrogate pair (an emoji) are kept.
            Assert.Equal("<a>x\ty\U0001F600</a>", FormatString.SanitizeXmlString("<a>x\u0001\ty\U0001F600\uD800</a>"));
        }

        #endregion
    }
}
