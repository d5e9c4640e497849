using System;
using System.Globalization;
using System.Text;

namespace CoreCommonTypes
{
    /// <summary>
    /// Swedish number and identity formats: decimal comma, a space between thousands, person and
    /// organisation numbers as YYMMDD-NNNN. Text is read back leniently: spaces are ignored and
    /// both ',' and '.' are taken as the decimal sign; text that is no number reads as 0.
    /// </summary>
    public static class FormatString
    {
        private static readonly NumberFormatInfo Swedish = new NumberFormatInfo
        {
            NumberDecimalSeparator = ",",
            NumberGroupSeparator = " ",
            NegativeSign = "-",
            PositiveSign = "+"
        };

        #region Text to number

        /// <summary>
        /// "1 234,50" and "1234.5" give 1234.5. Empty text, or text that is no number ("12a",
        /// "1,2,3"), gives 0.
        /// </summary>
        public static double StringToDouble(this string text)
        {
            decimal value;

            if (!TryParse(text, out value))
                return 0;

            return (double)value;
        }

        /// <summary>
        /// The whole-number part, decimals cut toward zero: "1 234,9" gives 1234 and "-2,5" gives
        /// -2. Empty text, or text that is no number, gives 0.
        /// </summary>
        public static long StringToLong(this string text)
        {
            decimal value;

            if (!TryParse(text, out value))
                return 0;

            return (long)decimal.Truncate(value);
        }

        private static bool TryParse(string text, out decimal value)
        {
            value = 0;

            if (string.IsNullOrEmpty(text))
                return false;

            string plain = RemoveSpaces(text).Replace(',', '.');

            return decimal.TryParse(plain, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint,
                                    CultureInfo.InvariantCulture, out value);
        }

        /// <summary>
        /// A stored flag: any value but 0 is set.
        /// </summary>
        public static bool DoubleToBool(double value)
        {
            return value != 0;
        }

        #endregion

        #region Number to text

        /// <summary>
        /// The amount as plain text with a decimal comma and no thousand separator: 1234.5 gives
        /// "1234,5" and 20130101 gives "20130101". Zero gives an empty text, as a zero amount is
        /// shown blank.
        /// </summary>
        public static string DoubleToString(this double value)
        {
            if (value == 0)
                return "";

            return value.ToString("0.###############", Swedish);
        }

        /// <summary>
        /// Exactly the given number of decimals, rounded, decimal comma: (0.25, 4) gives "0,2500".
        /// </summary>
        public static string Double2String(double value, int noOfDecimals)
        {
            return value.ToString("F" + noOfDecimals.ToString(CultureInfo.InvariantCulture), Swedish);
        }

        public static string LongToString(long value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Puts a space between each group of three digits of the whole-number part: "-1234567,891"
        /// gives "-1 234 567,891". Spaces already there are put right first. Text whose whole-number
        /// part is not all digits ("abc", "1E+15") is returned as it is.
        /// </summary>
        public static string ThousandSeparator(this string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;

            string plain = RemoveSpaces(text);
            string sign = "";

            if (plain.StartsWith("-"))
            {
                sign = "-";
                plain = plain.Substring(1);
            }

            int separator = DecimalSeparatorIndex(plain);
            string wholePart = separator < 0 ? plain : plain.Substring(0, separator);
            string decimalPart = separator < 0 ? "" : plain.Substring(separator);

            if (!IsDigits(wholePart))
                return text;

            StringBuilder grouped = new StringBuilder();

            for (int i = 0; i < wholePart.Length; i++)
            {
                if (i > 0 && (wholePart.Length - i) % 3 == 0)
                    grouped.Append(' ');

                grouped.Append(wholePart[i]);
            }

            return sign + grouped.ToString() + decimalPart;
        }

        /// <summary>
        /// Cuts the decimals to the given number, without rounding, and pads them with zeros up to
        /// it, with a decimal comma: ("1234,567", 2) gives "1234,56", ("10", 2) gives "10,00" and
        /// ("1 234,9", 0) gives "1 234". Spaces in the whole-number part stay. Empty text, and text
        /// that is no number, is returned as it is.
        /// </summary>
        public static string SetNoOfDecimals(string text, int noOfDecimals)
        {
            if (string.IsNullOrEmpty(text))
                return text;

            int separator = DecimalSeparatorIndex(text);
            string wholePart = separator < 0 ? text : text.Substring(0, separator);
            string decimalPart = separator < 0 ? "" : text.Substring(separator + 1);

            string digits = RemoveSpaces(wholePart);
            if (digits.StartsWith("-"))
                digits = digits.Substring(1);

            if (digits.Length == 0 || !IsDigits(digits) || !IsDigits(decimalPart))
                return text;

            if (noOfDecimals <= 0)
                return wholePart;

            if (decimalPart.Length > noOfDecimals)
                decimalPart = decimalPart.Substring(0, noOfDecimals);
            else
                decimalPart = decimalPart.PadRight(noOfDecimals, '0');

            return wholePart + "," + decimalPart;
        }

        /// <summary>
        /// The number of decimals written in the text: "12,50" gives 2, "12" gives 0.
        /// </summary>
        public static int NoOfDecimals(string text)
        {
            int separator = DecimalSeparatorIndex(text);

            if (separator < 0)
                return 0;

            return text.Length - separator - 1;
        }

        /// <summary>
        /// The number of decimals the value needs, at most the given maximum: (2, 0.5) gives 1,
        /// (2, 0.25) gives 2, (2, 0.257) gives 2 and (4, 3.0) gives 0.
        /// </summary>
        public static int NoOfDecimals(int maxNoOfDecimals, double value)
        {
            for (int decimals = 0; decimals < maxNoOfDecimals; decimals++)
            {
                if (CTMath.RoundDecimals(decimals, value) == CTMath.RoundDecimals(maxNoOfDecimals, value))
                    return decimals;
            }

            return maxNoOfDecimals;
        }

        /// <summary>
        /// Turns a decimal comma into a point, or a point into a comma when there is no comma:
        /// "1234,50" gives "1234.50" (as written to an SIE file) and "1234.50" gives "1234,50".
        /// </summary>
        public static string ComToDecOrDecToCom(string text)
        {
            if (text.Contains(","))
                return text.Replace(',', '.');

            return text.Replace('.', ',');
        }

        /// <summary>
        /// A decimal comma becomes a point: "0,2500" gives "0.2500".
        /// </summary>
        public static string ComToDec(string text)
        {
            return text.Replace(',', '.');
        }

        #endregion

        #region Person numbers

        /// <summary>
        /// Only the digits of a person or organisation number: "550101-1234" and "550101+1234" give
        /// "5501011234".
        /// </summary>
        public static string GetPersonNumberRawData(string personNumber)
        {
            StringBuilder digits = new StringBuilder();

            foreach (char c in personNumber)
            {
                if (c >= '0' && c <= '9')
                    digits.Append(c);
            }

            return digits.ToString();
        }

        /// <summary>
        /// Ten digits YYMMDDNNNN get the hyphen before the last four: "5501011234" gives
        /// "550101-1234". Any other text is returned as it is.
        /// </summary>
        public static string FormatPersonNumber(string personNumber)
        {
            if (personNumber.Length != 10 || !IsDigits(personNumber))
                return personNumber;

            return personNumber.Substring(0, 6) + "-" + personNumber.Substring(6);
        }

        #endregion

        #region Text

        /// <summary>
        /// Each word starts with a capital and goes on in small letters; words are split by spaces
        /// and hyphens: "UPPLANDS VÄSBY" gives "Upplands Väsby", "upplands-bro" gives "Upplands-Bro".
        /// </summary>
        public static string UppercaseOnWordStart(string text)
        {
            StringBuilder result = new StringBuilder(text.Length);
            bool wordStart = true;

            foreach (char c in text)
            {
                result.Append(wordStart ? char.ToUpper(c) : char.ToLower(c));
                wordStart = (c == ' ' || c == '-');
            }

            return result.ToString();
        }

        /// <summary>
        /// True when the text is not empty and holds only letters and digits: "A", "12", "B7".
        /// </summary>
        public static bool IsNumericOrLetter(string text)
        {
            if (string.IsNullOrEmpty(text))
                return false;

            foreach (char c in text)
            {
                if (!char.IsLetterOrDigit(c))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// True when the text holds no character but the digits 0-9. An empty text holds none, so
        /// it passes: an empty year field is not an error.
        /// </summary>
        public static bool IsInteger(string text)
        {
            return IsDigits(text);
        }

        /// <summary>
        /// Removes the characters XML 1.0 does not allow (control characters other than tab, line
        /// feed and carriage return, lone surrogates, U+FFFE and U+FFFF), so a saved file with a
        /// stray control character can still be read.
        /// </summary>
        public static string SanitizeXmlString(string xml)
        {
            if (xml == null)
                return null;

            StringBuilder result = new StringBuilder(xml.Length);

            for (int i = 0; i < xml.Length; i++)
            {
                char c = xml[i];

                if (char.IsHighSurrogate(c) && i + 1 < xml.Length && char.IsLowSurrogate(xml[i + 1]))
                {
                    result.Append(c);
                    result.Append(xml[i + 1]);
                    i++;
                }
                else if (c == '\t' || c == '\n' || c == '\r'
                         || (c >= 0x20 && c <= 0xD7FF)
                         || (c >= 0xE000 && c <= 0xFFFD))
                {
                    result.Append(c);
                }
            }

            return result.ToString();
        }

        #endregion

        private static string RemoveSpaces(string text)
        {
            StringBuilder result = new StringBuilder(text.Length);

            foreach (char c in text)
            {
                if (!char.IsWhiteSpace(c))
                    result.Append(c);
            }

            return result.ToString();
        }

        private static int DecimalSeparatorIndex(string text)
        {
            return text.IndexOfAny(new[] { ',', '.' });
        }

        private static bool IsDigits(string text)
        {
            foreach (char c in text)
            {
                if (c < '0' || c > '9')
                    return false;
            }

            return true;
        }
    }
}
