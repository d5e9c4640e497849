using System;

namespace CoreCommonTypes
{
    /// <summary>
    /// Amount arithmetic for the forms and the tax calculation: sign clamps, minimum and maximum,
    /// and the rounding rules for kronor, hundreds of kronor and decimals.
    /// Rounding works on the value divided by the step. That quotient is first cleaned to 9
    /// decimals, so an amount that is whole up to binary error (0.29 * 100 = 28.999999999999996)
    /// is not cut a step below.
    /// </summary>
    public static class CTMath
    {
        private const int CleanDecimals = 9;

        #region Sign

        /// <summary>
        /// The positive part: a negative value gives 0. For example, 500 - 800 gives 0.
        /// </summary>
        public static double PosValue(this double value)
        {
            return value > 0 ? value : 0;
        }

        /// <summary>
        /// The negative part, sign kept: a positive value gives 0. For example, -300 gives -300 and
        /// 500 gives 0.
        /// </summary>
        public static double NegValue(double value)
        {
            return value < 0 ? value : 0;
        }

        /// <summary>
        /// The size of a value: -300 gives 300.
        /// </summary>
        public static double AbsValue(double value)
        {
            return Math.Abs(value);
        }

        public static long AbsValue(long value)
        {
            return Math.Abs(value);
        }

        /// <summary>
        /// The size of the negative part: -300 gives 300, while 0 and positive values give 0.
        /// </summary>
        public static double AbsNegValue(this double value)
        {
            return value < 0 ? -value : 0;
        }

        /// <summary>
        /// Drops the decimals toward zero: 2.9 gives 2 and -2.9 gives -2.
        /// </summary>
        public static double TruncValue(double value)
        {
            return Math.Truncate(value);
        }

        public static double MinValue(double value1, double value2)
        {
            return Math.Min(value1, value2);
        }

        public static double MaxValue(double value1, double value2)
        {
            return Math.Max(value1, value2);
        }

        #endregion

        #region Rounding

        /// <summary>
        /// Rounds to the nearest whole krona, a half away from zero: 2.5 gives 3 and -2.5 gives -3.
        /// </summary>
        public static double Round(double value)
        {
            return Math.Round(Clean(value), MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Rounds to the given number of decimals, a half away from zero: (2, 1.005) gives 1.01.
        /// </summary>
        public static double RoundDecimals(int noOfDecimals, double value)
        {
            double scale = Math.Pow(10, noOfDecimals);

            return Math.Round(Clean(value * scale), MidpointRounding.AwayFromZero) / scale;
        }

        /// <summary>
        /// Cuts to the given number of decimals, downward: (2, 1.188) gives 1.18 and (2, -1.181)
        /// gives -1.19.
        /// </summary>
        public static double RoundDecimalsDown(int noOfDecimals, double value)
        {
            double scale = Math.Pow(10, noOfDecimals);

            return Math.Floor(Clean(value * scale)) / scale;
        }

        /// <summary>
        /// Rounds down to a whole krona: 301.5 gives 301 and -47.5 gives -48.
        /// </summary>
        public static double RoundDown(double value)
        {
            return RoundDown(1, value);
        }

        /// <summary>
        /// Rounds down to a multiple of the step, toward minus infinity: (100, 123456) gives 123400,
        /// (10, 47) gives 40 and (10, -47) gives -50. Taxable income is rounded this way to whole
        /// hundreds of kronor.
        /// </summary>
        public static double RoundDown(double step, double value)
        {
            return Math.Floor(Clean(value / step)) * step;
        }

        /// <summary>
        /// Rounds up to a whole krona: 0.2 gives 1 and -47.5 gives -47.
        /// </summary>
        public static double RoundUp(double value)
        {
            return RoundUp(1, value);
        }

        /// <summary>
        /// Rounds up to a multiple of the step, toward plus infinity: (10, 41) gives 50 and
        /// (10, -47) gives -40.
        /// </summary>
        public static double RoundUp(double step, double value)
        {
            return Math.Ceiling(Clean(value / step)) * step;
        }

        /// <summary>
        /// A year's depreciation is the most that may be deducted, so it is rounded down to whole
        /// kronor and never rounded above the allowed amount: 10000 * 0.3 * 0.4999 gives 1499.
        /// </summary>
        public static double RoundAvskr(double value)
        {
            return RoundDown(1, value);
        }

        private static double Clean(double value)
        {
            return Math.Round(value, CleanDecimals);
        }

        #endregion

        /// <summary>
        /// The share of a value owned: value * part / total. A half share (1 of 2) of 910000 gives
        /// 455000. A total of 0 means no share is given and gives 0.
        /// </summary>
        public static double GetAndel(double value, double part, double total)
        {
            if (total == 0)
                return 0;

            return value * part / total;
        }

        #region Control numbers

        // A control number is form, page and field, three digits each: 102005041 is field 41 of
        // page 102005, which belongs to form 102.

        public static long ControlNoToFormNo(long controlNo)
        {
            return controlNo / 1000 / 1000;
        }

        public static long ControlNoToPageNo(long controlNo)
        {
            return controlNo / 1000;
        }

        public static long ControlNoToFieldNo(long controlNo)
        {
            return controlNo % 1000;
        }

        public static long PageNoToFormNo(long pageNo)
        {
            return pageNo / 1000;
        }

        #endregion
    }
}
