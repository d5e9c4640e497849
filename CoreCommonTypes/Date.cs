/*
 * Parses, validates, converts and measures dates held as strings: mostly eight-digit yyyymmdd
 * values, ten-character yyyy-mm-dd values, and 17-character ranges of two eight-digit dates joined
 * by a hyphen. Most methods check the input length first. When it does not match, they return an
 * empty string, zero or the unchanged input instead of throwing. The range helpers first use
 * SplitDates to cut a range into its two dates. They then use ValidateDate, XDate2dDate or
 * GetNoOfExactDaysBetweenDays to check or measure those dates, so those helpers fix the formats
 * the rest rely on. All members are static and share no state; the only outside inputs are the
 * current clock in ShortDateToLongDate and the Excel sheet read by GetPostAdress.
 */
using System;
using System.Text;
using System.Windows.Controls;
using System.Windows;
using System.Data;


namespace CoreCommonTypes
{
    /// <summary>
    /// Holds only static methods and no fields, so any method can be called on its own in any
    /// order.
    /// </summary>
    public class Date
    {
        /// <summary>
        /// Returns the date noOfDays later, or earlier when negative, as eight digits yyyymmdd
        /// whether or not the input had hyphens; for example "2002-12-31" with 1 gives "20030101".
        /// </summary>
        public static string AddXNoOfDays(string date, int noOfDays)
        {
            string outDate = "";
            string year = "";
            string month = "";
            string day = "";

            int iyear = 0;
            int imonth = 0;
            int iday = 0;

            // ValidateDate removes hyphens, and SplitDates below only splits 8-character input, so
            // the hyphens are removed before the split too. An invalid date returns an empty
            // string.
            if (Date.ValidateDate(date))
            {
                Date.SplitDates(date.Replace("-", ""), ref year, ref month, ref day);
                iyear = int.Parse(year);
                imonth = int.Parse(month);
                iday = int.Parse(day);

                DateTime newDate = new DateTime(iyear,imonth, iday);

                // DateTime.AddDays carries over into the next month and year and handles leap
                // days; a result outside the DateTime range throws.
                newDate = newDate.AddDays(noOfDays);

                imonth = newDate.Month;
                iday = newDate.Day;

                // Month and day are padded to two digits, so month 3 becomes "03" and 11 stays
                // "11"; this keeps the result at eight characters for four-digit years.
                if (imonth < 10)
                    month = "0" + newDate.Month.ToString();
                else
                {
                    int im = newDate.Month;
                    month = im.ToString();
                }

                if (iday < 10)
                    day = "0" + newDate.Day.ToString();
                else
                {
                    int id = newDate.Day;
                    day = id.ToString();
                }

                year = newDate.Year.ToString();

                outDate = year + month + day;

            }

            return outDate;
        }

        /// <summary>
        /// Checks if a date is inside a certain raken year
        /// </summary>
        /// <param name="rYear">the raken year checked against</param>
        /// <param name="anskaffDate">date to be checked</param>
        /// <returns></returns>
        public static bool DateIsWithinRYear(string rYear, string anskaffDate)
        {
            string strUpg = "";
            string strStop = "";
            bool isWithin = false;

            // rYear is read as two eight-digit dates at positions 0 and 9, as in
            // "20020101-20021231"; shorter input leaves both bounds empty, so the result is false.
            if (rYear.Length >= 17)
            {
                strUpg = rYear.Substring(0, 8);
                strStop = rYear.Substring(9, 8);
            }

            if ((strUpg != "") && (strStop != "") && (anskaffDate != ""))
            {
                // Both bounds are inclusive and compared as integers, so anskaffDate must be eight
                // digits in the same yyyymmdd order; "20021231" lies within the range above and
                // "20030101" does not.
                if ((int.Parse(anskaffDate) >= int.Parse(strUpg))
                    && (int.Parse(anskaffDate) <= int.Parse(strStop)))
                {
                    isWithin = true;
                }
            }

            return isWithin;
        }

        /// <summary>
        /// Returns the text after the first hyphen, which for "20020101-20021231" is the end date
        /// "20021231"; an empty input gives an empty string.
        /// </summary>
        public static string GetCurrentRYearBasUpgStop(string RYearB)
        {
            string[] strArray = null;
            
            if (RYearB != "")
            {
                strArray = RYearB.Split('-');
                return strArray[1];
            }
            else
                return "";
        }

        /// <summary>
        /// pattern: s2002-01-01_s2002-12-31
        /// </summary>
        /// <param name="RYearB"></param>
        /// <returns></returns>
        public static string GetRYearLongToShortFormat(string RYearB)
        {
            string shortRYear = "";

            // Keeps characters 2-5 and 11-14 of a 17-character range, which are the two-digit year
            // and month of each date: "20020101-20021231" becomes "0201-0212". Any other length
            // gives an empty string.
            if (RYearB.Length == 17)
            {
                char[] array = RYearB.ToCharArray();
                shortRYear += array[2];
                shortRYear += array[3];
                shortRYear += array[4];
                shortRYear += array[5];
                shortRYear += '-';
                shortRYear += array[11];
                shortRYear += array[12];
                shortRYear += array[13];
                shortRYear += array[14];
            }

            return shortRYear;
        }

        /// <summary>
        /// pattern: 02-03-02
        /// </summary>
        /// <param name="RYearB"></param>
        /// <returns></returns>
        public static string GetRYearShortToLongFormat(string RYearB)
        {
            string longRYear = "";

            // Turns a nine-character short range back into yyyymm-yyyymm, so "0201-0212" becomes
            // "200201-200212", the form GetNoOfMonths reads; any other length gives an empty
            // string.
            if (RYearB.Length == 9)
            {
                char[] array = RYearB.ToCharArray();
                string strTemp = "";

                strTemp += array[0];
                strTemp += array[1];
                long shortYear = long.Parse(strTemp);

                // Two-digit years above 50 get the prefix 19 and the rest get 20, so "51" becomes
                // 1951 and "50" becomes 2050.
                if (shortYear > 50)
                {
                    longRYear += '1';
                    longRYear += '9';
                }
                else
                {
                    longRYear += '2';
                    longRYear += '0';
                }

                longRYear += array[0];
                longRYear += array[1];
                longRYear += array[2];
                longRYear += array[3];
                longRYear += '-';
                strTemp = "";
                strTemp += array[5];
                strTemp += array[6];
                shortYear = long.Parse(strTemp);
                if (shortYear > 50)
                {
                    longRYear += '1';
                    longRYear += '9';
                }
                else
                {
                    longRYear += '2';
                    longRYear += '0';
                }

                longRYear += array[5];
                longRYear += array[6];
                longRYear += array[7];
                longRYear += array[8];
            }


            return longRYear;
        }
        /// <summary>
        /// Gives the same result as GetCurrentRYearBasUpgStop: the text after the first hyphen.
        /// </summary>
        public static string GetTaxYear(string RYearB)
        {
            return GetCurrentRYearBasUpgStop(RYearB);
        }

        /// <summary>
        /// Calculate the amount of months between 2 dates
        /// Format: YYYYMM-YYYYMM
        /// </summary>
        /// <param name="Dates">Two dates in the format YYYYMM-YYYYMM</param>
        /// <returns>The amount of months between 2 dates</returns>
        public static int GetNoOfMonths(string Dates)
        {
            // Expects exactly 13 characters, yyyymm-yyyymm; any other length gives 0.
            if (Dates.Length == 13)
            {
                string[] dates = Dates.Split('-');
                string date1 = dates[0];
                string firstYear = dates[0].Substring(0, 4);
                string firstMonth = dates[0].Substring(4);
                string Date2 = dates[1];
                string lastYear = dates[1].Substring(0, 4);
                string lastMonth = dates[1].Substring(4);

                // The day is fixed at 1, so only year and month matter; a month outside 1-12 makes
                // the DateTime constructor throw.
                System.DateTime d1 = new DateTime(int.Parse(firstYear), int.Parse(firstMonth), 1);
                System.DateTime d2 = new DateTime(int.Parse(lastYear), int.Parse(lastMonth), 1);

                // (YearB - YearA) * 12 + (MonthB - MonthA)
                int monthsApart = d2.Month - d1.Month;
                int yearsApart = d2.Year - d1.Year;
                monthsApart += yearsApart * 12;

                // Both months are counted, so "200201-200212" gives 11 + 1 = 12 and two equal
                // months give 1; an end month before the start gives zero or a negative value.
                return monthsApart + 1;
            }
            else
                return 0;
        }

        public static double GetNoOfMonthsBetweenDates(string firstDate, string lastDate)
        {
            string strDate1 = "";
            double months = 0;

            // Only the first six characters (yyyymm) of each date are used, joined by a hyphen
            // into the 13-character form GetNoOfMonths needs. For example "20020115" and
            // "20021203" give "200201-200212" and so 12. A date shorter than six characters gives
            // 0.
            if ((firstDate.Length >= 6) && (lastDate.Length >= 6))
            {
                strDate1 = "";
                strDate1 += firstDate[0];
                strDate1 += firstDate[1];
                strDate1 += firstDate[2];
                strDate1 += firstDate[3];
                strDate1 += firstDate[4];
                strDate1 += firstDate[5];
                strDate1 += '-';
                strDate1 += lastDate[0];
                strDate1 += lastDate[1];
                strDate1 += lastDate[2];
                strDate1 += lastDate[3];
                strDate1 += lastDate[4];
                strDate1 += lastDate[5];
                months = GetNoOfMonths(strDate1);
            }

           return months;
        }

        /// <summary>
        /// Plain subtraction; in this file it receives values from XDate2dDate, so the result is
        /// usually fractional.
        /// </summary>
        public static double GetNoOfDaysBetweenTwoDates(double firstDate, double lastDate)
        {
            return (lastDate - firstDate);
        }

        /// <summary>
        /// Calculate exact days from 2 dates in the following format YYYYMMDD-YYYYMMDD
        /// </summary>
        /// <param name="Dates">The dates to calculate between</param>
        /// <returns></returns>
        public static double GetNoOfExactDaysBetweenDays(string Dates)
        {
            // Expects a 17-character range of two yyyymmdd dates; a wrong length or an invalid
            // calendar date gives 0.
            if (Dates.Length == 17)
            {
                string[] datesArray = Dates.Split('-');

                if (ValidateDate(datesArray[0]) && ValidateDate(datesArray[1]))
                {
                    string formatedDate1 = datesArray[0];
                    string formatedDate2 = datesArray[1];

                    string firstYear = formatedDate1.Substring(0, 4);
                    string firstMonth = formatedDate1.Substring(4, 2);
                    string firstDay = formatedDate1.Substring(6);

                    string Date2 = formatedDate2;
                    string lastYear = formatedDate2.Substring(0, 4);
                    string lastMonth = formatedDate2.Substring(4, 2);
                    string lastDay = formatedDate2.Substring(6);

                    System.DateTime d1 = new DateTime(int.Parse(firstYear), int.Parse(firstMonth), int.Parse(firstDay));
                    System.DateTime d2 = new DateTime(int.Parse(lastYear), int.Parse(lastMonth), int.Parse(lastDay));

                    TimeSpan ts = d2.Subtract(d1);

                    // Adding 1 counts both end days, so "20020101-20021231" gives 364 + 1 = 365
                    // and the same day twice gives 1; an end before the start gives zero or a
                    // negative count.
                    return ts.TotalDays + 1;
                }
                else
                    return 0;
            }
            else
                return 0;
        }

        /// <summary>
        /// Get the post adress associated with the postnr of the
        /// </summary>
        /// <param name="postnr">String with the post number 205 09 / 20509 / 2050 9</param>
        /// <param name="path">Adress of the excel file with all the zip codes</param>
        /// <returns></returns>
        public static string GetPostAdress(string postnr, string path)
        {
            // Opens the workbook at path through the Jet OLE DB provider; HDR=YES makes the first
            // row of sheet rec2 the header, so the query needs a column named postnr.
            string strConnection = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + path + ";Extended Properties=\"Excel 8.0;HDR=YES\"";
            System.Data.OleDb.OleDbConnection myConnection = new System.Data.OleDb.OleDbConnection(strConnection);

            string strCommand = "SELECT * FROM [rec2$] WHERE postnr=?";
            System.Data.OleDb.OleDbCommand myCommand = new System.Data.OleDb.OleDbCommand(strCommand, myConnection);
            // OLE DB parameters are matched by position, so the "?" name only pairs with the
            // single placeholder; a null postnr is sent as an empty string.
            myCommand.Parameters.AddWithValue("?", (object)postnr ?? "");

            try
            {
                myConnection.Open();
                System.Data.OleDb.OleDbDataReader myReader = myCommand.ExecuteReader();

                string s = "";
                DataTable datatable = new DataTable();
                datatable.Load(myReader);
                // The second column of the first matching row is returned with each word
                // capitalized. With no match, Rows[0] throws, and the catch turns that into an
                // empty string, as it does for a missing file or provider.
                DataRow row = datatable.Rows[0];
                s = row[1].ToString();
                s = FormatString.UppercaseOnWordStart(s);
                StringBuilder sb = new StringBuilder(s);
                return sb.ToString();
            }
            catch
            {
                return "";
            }
            finally
            {
                // Disposing in finally closes the connection whether the lookup returned a value
                // or failed.
                myCommand.Dispose();
                myConnection.Dispose();
            }
        }

        /// <summary>
        /// Checks if a char is Numeric
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        public static bool IsNumberic(char c)
        {
            // Only the ASCII digits 0-9 count; other Unicode digits that char.IsDigit would accept
            // return false here.
            if ((c == '0') || (c == '1') || (c == '2') || (c == '3') || (c == '4') || (c == '5') || (c == '6') || (c == '7') || (c == '8') || (c == '9'))
                // Numeric char
                return true;
            else
                // Non numeric char
                return false;
        }

        /// <summary>
        /// Checks if a date is valid, default Length 10
        /// </summary>
        /// <param name="date">The date a validate</param>
        /// <returns>True if date is valid false otherwise</returns>
        public static bool IsValidDate(string date)
        {
            // Uses the ten-character yyyy-mm-dd form as the default.
            return Date.IsValidDate(date, 10);
        }

        /// <summary>
        /// Checks if a string with user specified length is a date
        /// 19961230
        /// 0123456789
        /// 2002-09-10
        /// 0123456789
        /// </summary>
        /// <param name="date">The date to be validated</param>
        /// <param name="length">The length of the string</param>
        /// <returns>True if date false otherwise</returns>
        public static bool IsValidDate(string date, long length)
        {
            // Only lengths 10 (yyyy-mm-dd) and 8 (yyyymmdd) are handled; any other length, or a
            // string whose length differs from the one given, returns false.
            if (date.Length == length)
            {
                if (length == 10)
                {
                    // The character checks run first, so int.Parse only ever sees digits. The
                    // DateTime constructor then rejects impossible dates, so "2002-02-30" fails
                    // while "2004-02-29" passes.
                    if (Date.IsNumberic(date[0]) && Date.IsNumberic(date[1]) && Date.IsNumberic(date[2])
                        && Date.IsNumberic(date[3]) && date[4] == '-' && Date.IsNumberic(date[5]) && Date.IsNumberic(date[6])
                        && date[7] == '-' && Date.IsNumberic(date[8]) && Date.IsNumberic(date[9]))
                    {
                        string[] array = date.Split('-');
                        string year = array[0];
                        string month = array[1];
                        string day = array[2];

                        try
                        {
                            DateTime dt = new DateTime(int.Parse(year), int.Parse(month), int.Parse(day));
                        }
                        catch
                        {
                            return false;
                        }

                        return true;
                    }

                }
                else if (length == 8)
                {
                    // Applies the same check to the eight-digit form: "19961230" passes and
                    // "20021301" fails on month 13.
                    if (Date.IsNumberic(date[0]) && Date.IsNumberic(date[1]) && Date.IsNumberic(date[2])
                        && Date.IsNumberic(date[3]) && Date.IsNumberic(date[4]) && Date.IsNumberic(date[5])
                        && Date.IsNumberic(date[6]) && Date.IsNumberic(date[7]))
                    {
                        string year = date.Substring(0, 4);
                        string month = date.Substring(4, 2);
                        string day = date.Substring(6, 2);

                        try
                        {
                            DateTime dt = new DateTime(int.Parse(year), int.Parse(month), int.Parse(day));
                        }
                        catch
                        {
                            return false;
                        }

                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Formats a date with '-' between year, month and day
        /// Both full format and year are supported
        /// </summary>
        /// <param name="formatedDate">The date to be formated</param>
        /// <returns>The date in format yyyy-mm-dd</returns>
        public static string FormatedDateToLongDate(string formatedDate)
        {
            // Removes separators: the ten-character "2002-09-10" becomes "20020910", and a
            // 21-character range of two hyphenated dates becomes a 17-character range. Other
            // lengths are returned unchanged.
            string date = formatedDate;

            if (formatedDate.Length == 10)
            {
                date = date.Replace("-", "");
                date = date.Trim();
            }
            else if (formatedDate.Length == 21)
            {
                // Starts from the first 17 characters and overwrites each position with the next
                // wanted character of the input. It skips the hyphens at 4, 7, 15 and 18 but keeps
                // the one at 10 as the range separator, so "2002-01-01-2002-12-31" becomes
                // "20020101-20021231".
                date = date.Substring(0, 17);

                date = date.Remove(0, 1);
                date = date.Insert(0, formatedDate[0].ToString());
                date = date.Remove(1, 1);
                date = date.Insert(1, formatedDate[1].ToString());
                date = date.Remove(2, 1);
                date = date.Insert(2, formatedDate[2].ToString());
                date = date.Remove(3, 1);
                date = date.Insert(3, formatedDate[3].ToString());
                date = date.Remove(4, 1);
                date = date.Insert(4, formatedDate[5].ToString());
                date = date.Remove(5, 1);
                date = date.Insert(5, formatedDate[6].ToString());
                date = date.Remove(6, 1);
                date = date.Insert(6, formatedDate[8].ToString());
                date = date.Remove(7, 1);
                date = date.Insert(7, formatedDate[9].ToString());
                date = date.Remove(8, 1);
                date = date.Insert(8, formatedDate[10].ToString());
                date = date.Remove(9, 1);
                date = date.Insert(9, formatedDate[11].ToString());
                date = date.Remove(10, 1);
                date = date.Insert(10, formatedDate[12].ToString());
                date = date.Remove(11, 1);
                date = date.Insert(11, formatedDate[13].ToString());
                date = date.Remove(12, 1);
                date = date.Insert(12, formatedDate[14].ToString());

                date = date.Remove(13, 1);
                date = date.Insert(13, formatedDate[16].ToString());
                date = date.Remove(14, 1);
                date = date.Insert(14, formatedDate[17].ToString());

                date = date.Remove(15, 1);
                date = date.Insert(15, formatedDate[19].ToString());
                date = date.Remove(16, 1);
                date = date.Insert(16, formatedDate[20].ToString());


            }

            return date;
        }

        /// <summary>
        /// Returns the first four characters of an eight- or ten-character date, so "2002-09-10"
        /// gives "2002"; other lengths give an empty string.
        /// </summary>
        public static string GetYearFromFullDate(string date)
        {
            string year = "";

            if ((date.Length == 10) || (date.Length == 8))
            {
                year += date[0];
                year += date[1];
                year += date[2];
                year += date[3];
            }
            else
            {
                year = "";
            }

            return year;
        }

        /// <summary>
        /// Split the two dates into two different strings
        /// </summary>
        /// <param name="dates">Dates to be split</param>
        /// <param name="d1">The first date</param>
        /// <param name="d2">The second date</param>
        public static void SplitDates(string dates, ref string d1, ref string d2)
        {
            // A 17-character range yyyymmdd-yyyymmdd is cut at positions 0 and 9. Other lengths
            // set both outputs to empty strings, which IsValidDate and ValidateDate then reject.
            if (dates.Length == 17)
            {
                d1 = dates.Substring(0, 8);
                d2 = dates.Substring(9, 8);
            }
            else
            {
                d1 = "";
                d2 = "";
            }
        }

        /// <summary>
        /// Makes the same cut as the string overload but parses the halves to numbers, so
        /// "20020101-20021231" gives 20020101 and 20021231. Other lengths give 0 and 0, and halves
        /// with non-digits throw from long.Parse.
        /// </summary>
        public static void SplitDates(string dates, ref long d1, ref long d2)
        {
            if (dates.Length == 17)
            {
                d1 = long.Parse(dates.Substring(0, 8));
                d2 = long.Parse(dates.Substring(9, 8));
            }
            else
            {
                d1 = 0;
                d2 = 0;
            }
        }

        /// <summary>
        /// Splits one eight-digit date into year, month and day strings, so "20020910" gives
        /// "2002", "09" and "10"; other lengths give three empty strings.
        /// </summary>
        public static void SplitDates(string dates, ref string d1, ref string d2, ref string d3)
        {
            if (dates.Length == 8)
            {
                d1 = dates.Substring(0,4);
                d2 = dates.Substring(4, 2);
                d3 = dates.Substring(6, 2);
            }
            else
            {
                d1 = "";
                d2 = "";
                d3 = "";
            }
        }

        /// <summary>
        /// Split the two dates into two different strings
        /// </summary>
        /// <param name="dates">Dates to be split</param>
        /// <param name="d1">The first date</param>
        /// <param name="d2">The second date</param>
        public static void SplitDatesShort(string dates, ref string d1, ref string d2)
        {
            // Splits a nine-character short range such as "0201-0212" into "0201" and "0212";
            // other lengths give two empty strings.
            if (dates.Length == 9)
            {
                d1 = dates.Substring(0, 4);
                d2 = dates.Substring(5, 4);
            }
            else
            {
                d1 = "";
                d2 = "";
            }
        }

        public static string ConvertDateToYear(string date)
        {
            // An eight-digit date yields its first four characters; any other length is returned
            // unchanged, not emptied.
            if (date.Length == 8)
            {
                string strYear = "";
                strYear += date[0];
                strYear += date[1];
                strYear += date[2];
                strYear += date[3];

                if (strYear.Length == 4)
                    return strYear;
                else
                    return date;
            }
            else
                return date;
        }

        public static string ConvertDateToMonth(string date)
        {
            // An eight-digit date yields characters 4-5, so "20020910" gives "09"; other lengths
            // are returned unchanged.
            if (date.Length == 8)
            {
                string strMonth = "";
                strMonth += date[4];
                strMonth += date[5];

                if (strMonth.Length == 2)
                    return strMonth;
                else
                    return date;
            }
            else
                return date;
        }

        public static string ConvertDateToDay(string date)
        {
            // An eight-digit date yields characters 6-7, so "20020910" gives "10"; other lengths
            // are returned unchanged.
            if (date.Length == 8)
            {
                string strDay = "";
                strDay += date[6];
                strDay += date[7];

                if (strDay.Length == 2)
                    return strDay;
                else
                    return date;
            }
            else
                return date;
        }

        /// <summary>
        /// January and February become months 14 and 15 of the previous year and every other month
        /// becomes m + 1; the count is then y*365.25 + m*30.6 + d. The difference between two
        /// counts is only close to the real gap: 20020101 gives 731294.65 and 20021231 gives
        /// 731659.3, 364.65 apart, while the calendar gap is 364 days.
        /// </summary>
        public static double XDate2dDate(int y, int m, int d)
        {
            if ((m == 1) || (m == 2))
            {
                y--;
                m = m + 13;
            }
            else
            {
                m = m + 1;
            }
            double dy = y;
            double dm = m;
            double dd = d;

            double dayCount = dy * 365.25 + dm * 30.6 + dd;

            return dayCount;
        }

        /// <summary>
        /// String form of XDate2dDate for eight-digit yyyymmdd. Any other length becomes year,
        /// month and day 0, which the formula turns into 30.6, so two such inputs differ by 0.
        /// </summary>
        public static double XDate2dDate(string date)
        {
            int y = 0;
            int m = 0;
            int d = 0;

            XDate2DateFormat(date, ref y, ref m, ref d);

            return XDate2dDate(y,m,d);
        }

        /// <summary>
        /// Parses yyyymmdd into numbers through the three-output SplitDates; other lengths give
        /// zeros, and non-digits in an eight-character string throw from int.Parse.
        /// </summary>
        private static void XDate2DateFormat(string date, ref int y, ref int m, ref int d)
        {
            if (date.Length == 8)
            {
                string year = "";
                string month = "";
                string day = "";

                SplitDates(date, ref year, ref month, ref day);
                y = int.Parse(year);
                m = int.Parse(month);
                d = int.Parse(day);
            }
            else
            {
                y = 0;
                m = 0;
                d = 0;
            }
        }

        public static string ShortDateToLongDate(string shortDate, bool century)
        {
            // The string must parse as a long; a 13-character range is checked without its middle
            // '-'. Any input that is not numeric is returned unchanged.
            if (IsNumeric(shortDate.Length == 13 ? shortDate.Remove(6, 1) : shortDate) == true)
            {
                string returnDate = shortDate;
                System.DateTime dt = System.DateTime.Now;

                // For six-digit yymmdd with century set, a year up to ten past the current
                // two-digit year gets 20 and a later one gets 19. If the current two-digit year is
                // 20, the cutoff is 30, so "300101" becomes "20300101" and "310101" becomes
                // "19310101". Without century the prefix is 19.
                if (shortDate.Length == 6)
                {
                    if (century == true)
                    {
                        string year = dt.Year.ToString().Substring(2, 2);
                        string tempYear = shortDate.Substring(0, 2);

                        long lngYear = FormatString.StringToLong(year);
                        long lngTempYear = FormatString.StringToLong(tempYear);
                        long lngCutoffYear = lngYear + 10;

                        if (lngTempYear <= lngCutoffYear)
                            returnDate = "20" + shortDate;
                        else
                            returnDate = "19" + shortDate;
                    }
                    else
                        returnDate = "19" + shortDate;

                }
                else if ((shortDate.Length == 13) && (shortDate[6] == '-'))
                {
                    // A 13-character yymmdd-yymmdd range gets 19 before each half with no cutoff
                    // check, so "020101-021231" becomes "19020101-19021231". Numeric input of
                    // other lengths falls through and is returned unchanged.
                    returnDate = "";
                    returnDate += '1';
                    returnDate += '9';
                    returnDate += shortDate[0];
                    returnDate += shortDate[1];
                    returnDate += shortDate[2];
                    returnDate += shortDate[3];
                    returnDate += shortDate[4];
                    returnDate += shortDate[5];
                    returnDate += '-';
                    returnDate += '1';
                    returnDate += '9';
                    returnDate += shortDate[7];
                    returnDate += shortDate[8];
                    returnDate += shortDate[9];
                    returnDate += shortDate[10];
                    returnDate += shortDate[11];
                    returnDate += shortDate[12];
                }

                return returnDate;
            }
            else
                return shortDate;
        }

        /// <summary>
        /// Convert a string date into a DateTime
        /// </summary>
        /// <param name="date">String that cointains the date: yyyymmdd or yyyy-mm-dd</param>
        /// <returns>A DateTime</returns>
        public static DateTime GetDateTime(string date)
        {
            // Nothing is caught here: an invalid date, or fewer than eight characters after the
            // hyphens are removed, throws. Characters after the eighth are ignored.
            date = date.Replace("-", "");
            return new DateTime(int.Parse(date.Substring(0, 4)), int.Parse(date.Substring(4, 2)), int.Parse(date.Substring(6, 2)));
        }

        public static bool ValidateDate(string date)
        {
            // The hyphens are removed first, so "2002-09-10" and "20020910" are both accepted.
            // Only the first eight remaining characters are read, and a parse failure, an
            // out-of-range value or a too-short string all end in the catch and return false.
            date = date.Replace("-", "");

            try
            {
                DateTime dt = new DateTime(int.Parse(date.Substring(0, 4)), int.Parse(date.Substring(4, 2)), int.Parse(date.Substring(6, 2)));
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// An empty string counts as valid and leaves Date2GreaterDate1 as the caller set it; any
        /// other input must be a 17-character range.
        /// </summary>
        public static bool ValidateDates(string date, ref bool Date2GreaterDate1)
        {
            // No data provided
            if (date.Length == 0)
                return true;

            // Wrong length
            if (date.Length != 17)
                return false;


            string d1 = "";
            string d2 = "";

            Date.SplitDates(date, ref d1, ref d2);

            // The flag is written before the dates are validated and compares the two halves as
            // numbers, so equal dates count as being in order.
            Date2GreaterDate1 = FormatString.StringToLong(d2) >= FormatString.StringToLong(d1);

            return (ValidateDate(d1) && ValidateDate(d2));
        }

        /// <summary>
        /// Accepts a range only if both dates are valid, the end is not before the start, and the
        /// approximate span from XDate2dDate is under 555. An empty string passes all three:
        /// ValidateDates returns true, the flag stays true, and the two empty halves both count as
        /// 30.6, a span of 0.
        /// </summary>
        public static bool ValidateAcountYear(string date)
        {
            bool Date2GreaterDate1 = true;

            if (!ValidateDates(date, ref Date2GreaterDate1))
                return false;

            if (!Date2GreaterDate1)
                return false;


            string d1 = "";
            string d2 = "";

            Date.SplitDates(date, ref d1, ref d2);

            return ValidateAcountYear(d1, d2);
        }

        /// <summary>
        /// Tests the approximate XDate2dDate span of two yyyymmdd dates; "20020101" to "20021231"
        /// gives 364.65 and passes.
        /// </summary>
        public static bool ValidateAcountYear(string date1, string date2)
        {
            return Date.GetNoOfDaysBetweenTwoDates(Date.XDate2dDate(date1), Date.XDate2dDate(date2)) < 555;
        }

        /// <summary>
        /// For a nine-character short range, the flag is true when the second half sorts at or
        /// after the first: equal halves give 0 &gt;= 0, and a later second half gives a positive
        /// value against a negative one. The method returns true for every empty or nine-character
        /// input and false for any other length.
        /// </summary>
        public static bool ValidateMonthDatesShort(string date, ref bool Date2GreaterDate1)
        {
            if (date.Length == 0)
                return true;
            if (date.Length != 9)
                return false;

            string d1 = "";
            string d2 = "";

            Date.SplitDatesShort(date, ref d1, ref d2);

            Date2GreaterDate1 = d2.CompareTo(d1) >= d1.CompareTo(d2);

            return true;
        }


        /// <summary>
        /// Joins the two yyyymmdd dates into the 17-character range form that the other overload
        /// reads.
        /// </summary>
        public static double GetExactAccountYearLength(string date1, string date2, bool isCountDay = false)
        {
            return GetExactAccountYearLength(date1 + "-" + date2, isCountDay);
        }

        public static double GetExactAccountYearLength(string dates, bool isCountDay = false)
        {
            // Returns the span as a fraction of a year; an invalid or wrongly sized range gives an
            // inclusive day count of 0, and so a result of 0.
            double noOfDays = Date.GetNoOfExactDaysBetweenDays(dates);
            double noOfDaysInYear = 365;
            string d1 = "";
            string d2 = "";

            double noOfMonths = 0;
            double noOfYears = 0;

            if (noOfDays == 0)
                return 0;

            Date.SplitDates(dates, ref d1, ref d2);

            // An end date before the start leaves the result at 0.
            if ((d1!="") && (d2!="") && (long.Parse(d2)>=long.Parse(d1)))
            {
                int y1 = 0, m1 = 0, day1 = 0, y2 = 0, m2 = 0, day2 = 0;

                Date.XDate2DateFormat(d1, ref y1, ref m1, ref day1);
                Date.XDate2DateFormat(d2, ref y2, ref m2, ref day2);

                // The year counts as 366 days when 29 February of the start year or of the end
                // year lies inside the range, ends included; 20040101-20040615 contains it and is
                // measured against 366.
                if (DateTime.IsLeapYear(y1))
                {
                    DateTime dt1 = new DateTime(y1, m1, day1);
                    DateTime dt2 = new DateTime(y1, 2, 29);
                    DateTime dt3 = new DateTime(y2, m2, day2);

                    if ((DateTime.Compare(dt1, dt2) <= 0) && (DateTime.Compare(dt2, dt3) <= 0))
                        noOfDaysInYear = 366;
                }

                if (DateTime.IsLeapYear(y2))
                {
                    DateTime dt1 = new DateTime(y1, m1, day1);
                    DateTime dt2 = new DateTime(y2, 2, 29);
                    DateTime dt3 = new DateTime(y2, m2, day2);

                    if ((DateTime.Compare(dt1, dt2) <= 0) && (DateTime.Compare(dt2, dt3) <= 0))
                        noOfDaysInYear = 366;
                }



                // Without isCountDay, only a range running from the first of a month to the last
                // day of a month is counted in whole months. All other ranges divide the inclusive
                // day count by 365 or 366: 20020115-20030114 is 365 days, so the result is 1.0.
                if (!isCountDay)
                {
                    // The month count is 12*(y2-y1) + m2 + 1 - m1. So 20020101-20021231 gives 12
                    // months and 1.0, and 20020101-20030630 gives 18 months and 1.5; the division
                    // is done in double, so partial years stay fractional.
                    if ((day1 == 1) && (day2 == DateTime.DaysInMonth(y2, m2)))
                    {
                        noOfMonths = (12 * (y2 - y1) + (m2 + 1) - m1);
                        if (noOfMonths != 0)
                            noOfYears = noOfMonths / 12;
                    }
                    else if ((noOfDays != 0) && (noOfDaysInYear != 0))
                        noOfYears = noOfDays / noOfDaysInYear;
                }
                else if ((noOfDays != 0) && (noOfDaysInYear != 0))
                    noOfYears = noOfDays / noOfDaysInYear;
            }

            return noOfYears;
        }

        /// <summary>
        /// Convert integer value to sting for a date
        /// </summary>
        /// <param name="integer">An integer value to be converted</param>
        /// <returns>The numeric value as a string with added zeros</returns>
        public static string IntToStringAsDate(int integer)
        {
            // Pads a one-character result with a leading zero, so 5 gives "05"; 12 stays "12" and
            // longer values are left as they are.
            string returnString = integer.ToString();
            if (returnString.Length == 1)
                returnString = returnString.Insert(0, "0");

            return returnString;
        }

        /// <summary>
        /// Splits a 17-character range and measures it with the two-date overload; other lengths
        /// give empty halves, both counted as 30.6, so the span and the result are 0.
        /// </summary>
        public static double GetAccountYearLength(string year)
        {
            string d1 = "";
            string d2 = "";

            Date.SplitDates(year, ref d1, ref d2);

            return GetAccountYearLength(d1, d2);
        }

        /// <summary>
        /// Snaps the approximate XDate2dDate span to common lengths: over 180 and under 185 gives
        /// 0.5, over 360 and under 370 gives 1, and over 540 gives 1.5. Anything else is days /
        /// 365, so a span of 270 gives about 0.74. For example, 20020101-20020630 spans 180.05 and
        /// gives 0.5, and 20020101-20021231 spans 364.65 and gives 1.
        /// </summary>
        public static double GetAccountYearLength(string date1, string date2)
        {
            double days = Date.GetNoOfDaysBetweenTwoDates(Date.XDate2dDate(date1), Date.XDate2dDate(date2));

            if ((days > 180) && (days < 185))
                return 0.5;
            else if ((days > 360) && (days < 370))
                return 1;
            else if (days > 540)
                return 1.5;
            else
                return days / 365;
        }

        public static void SplitMonths(string months, ref string y1, ref string m1, ref string y2, ref string m2)
        {
            // Splits a 13-character yyyymm-yyyymm range, so "200201-200212" gives "2002", "01",
            // "2002" and "12" and the hyphen at position 6 is skipped; other lengths give four
            // empty strings.
            if (months.Length == 13)
            {
                y1 = months.Substring(0, 4);
                m1 = months.Substring(4, 2);
                y2 = months.Substring(7, 4);
                m2 = months.Substring(11, 2);

            }
            else
            {
                y1 = "";
                m1 = "";
                y2 = "";
                m2 = "";
            }
        }

        public static string DateWithHyphen(string date)
        {
            string outDate = "";
            if (date == "")
                return outDate;

            // The second insert at 7 already counts the first hyphen: "20020910" becomes
            // "2002-0910" and then "2002-09-10". Strings of any other length are returned
            // unchanged.
            if (date.Length == 8)
            {
                date = date.Insert(4, "-");
                date = date.Insert(7, "-");
                outDate = date;
            }
            else
                outDate = date;

            return outDate;
        }

        /// <summary>
        /// Treats the first two characters of date as a year in the 2000s, subtracts noOfYears and
        /// writes back the last two digits. So "020101" minus 1 gives "010101", and "000101" minus
        /// 1 reaches 1999 and gives "990101".
        /// </summary>
        public static string SubtractXYear(string date, long noOfYears)
        {
            string strYear = "";
            strYear = "20" + date;
            strYear = strYear.Substring(0, 4);
            long lngYear = FormatString.StringToLong(strYear);

            lngYear = lngYear - noOfYears;

            strYear = lngYear.ToString();
            strYear = strYear.Substring(2);

            date = date.Remove(0, 2);
            date = strYear + date;

            return date;
        }

        public static string AddOneRakenYear(string date)
        {
            
            string d1 = "";
            string d2 = "";

            Date.SplitDates(date, ref d1, ref d2);

            // Both halves must be valid eight-digit dates; otherwise, including for any length
            // other than 17, the input is returned unchanged. Each half then has its four-digit
            // year raised by one, so "20020101-20021231" becomes "20030101-20031231"; month and
            // day are copied as they are.
            if ((Date.IsValidDate(d1, 8)) && (Date.IsValidDate(d2,8)))
            {
                string year = d1.Substring(0, 4);

                d1 = d1.Remove(0, 4);

                long lngYear = FormatString.StringToLong(year);
                lngYear++;
                year = lngYear.ToString();

                d1 = year + d1;

                year = d2.Substring(0, 4);

                d2 = d2.Remove(0, 4);

                lngYear = FormatString.StringToLong(year);
                lngYear++;
                year = lngYear.ToString();
                

                d2 = year + d2;

                date = d1 + "-" + d2;

            }

            return date;
        }

        /// <summary>
        /// rakenAr (a long string format - contains two dates)
        /// </summary>
        /// <param name="rakenAr"></param>
        /// <returns></returns>
        public static string GetNextRakenAr(string rakenAr)
        {
            // Builds the range that follows the given one. It starts the day after the current end
            // date and ends on the same month and day one year later, so "20020101-20021231" gives
            // "20030101-20031231". The end date is the text after the first hyphen, so the input
            // needs the compact yyyymmdd-yyyymmdd form.
            string RetRAr = rakenAr;
            string endDate = "";
 
            endDate = RetRAr.Split('-')[1];

            string date = "";

            date = date + AddXNoOfDays(endDate, 1) + "-";

            // The new end year is the old end year plus one, read from its first four characters
            // and followed by the old month and day.
            date = date + (int.Parse(endDate.Substring(0, 4)) + 1).ToString();

            date = date + endDate.Substring(4);

            return date;
        }
        
        /// <summary>
        /// Returns true when the whole string parses as a 64-bit integer, and a leading sign is
        /// accepted; empty text, decimals and values outside the long range return false.
        /// </summary>
        public static bool IsNumeric( string date)
        {
           try
            {
                long.Parse(date) ;
                return true;
            }
            catch
            {
                return false;
            }

        }

        public static string GetMonthStr(string date)
        {
            string monthString="";

            // Reads characters 4-5 of a date of at least eight characters as the month and returns
            // its Swedish name, so "20020910" gives "September". Shorter input, or a month code
            // outside "01" to "12", gives an empty string; "2002-09-10" has "-0" at those
            // positions and so also gives an empty string.
            if (date.Length >= 8)
            {
                string year = date.Substring(0, 4);
                string month = date.Substring(4, 2);

                if (month == "01")
                    monthString = "Januari" ;
                else if (month == "02")
                    monthString = "Februari";
                else if (month == "03")
                    monthString = "Mars";
                else if (month == "04")
                    monthString = "April";
                else if (month == "05")
                    monthString = "Maj";
                else if (month == "06")
                    monthString = "Juni";
                else if (month == "07")
                    monthString = "Juli";
                else if (month == "08")
                    monthString = "Augusti";
                else if (month == "09")
                    monthString = "September";
                else if (month == "10")
                    monthString = "Oktober";
                else if (month == "11")
                    monthString = "November";
                else if (month == "12")
                    monthString = "December";
            }

            return monthString;
        }
    }
}
