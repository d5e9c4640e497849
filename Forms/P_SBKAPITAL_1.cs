/*
 * Fills a capital worksheet by copying values from a source form and deriving reduced amounts from
 * some of them. The source form is number 900 when the tax calculation type is Fysiker and 910
 * otherwise. Apart from the form prefix of the field numbers, both branches of SumAll are
 * identical. PreProcessForm runs the base step first and then SumAll, so the worksheet is refilled
 * each time it is preprocessed.
 */
using System.Windows;
using System.Windows.Controls;
using WinSkattMainClass;


using CoreCommonTypes;
using CommonWinSkattFunctions;

using SkatteberakningMain;

namespace Forms
{
    public class P_SBKAPITAL_1 : WinSkattFormWorksheet
    {

        public P_SBKAPITAL_1(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }

        #region WinSkattForm functions

        /// <summary>
        /// Runs the base preprocessing and then recalculates every derived field; it always returns
        /// 0.
        /// </summary>
        public override int PreProcessForm()
        {
            base.PreProcessForm();

            //Opdateres fra fysikerlignet
            SumAll();

            return 0;
        }

        public override int PostProcessForm()
        {
            base.PostProcessForm();

            return 0;
        }

        #endregion


        #region P_SBKAPITAL_1 Functions


        public override void SumAll()
        {
            // Picks the source form from the global calculation type, so this worksheet never
            // mixes values from forms 900 and 910.
            if (Skatteberakning.Instance.typeOfBerakning == Skatteberakning.TypeOfBerakning.Fysiker)
            {
                // If the first instance of the source form is missing, the method returns before
                // writing anything, so earlier worksheet values stay as they were.
                if (!FormExist(900, 1)) return;
                // Text field showing the fraction that is applied to the next pair of amounts.
                SetField(987000019, "22/30");
                SetField(987000003, GetField(900000148, 1));
                SetField(987000004, GetField(900000149, 1));
                SetField(987000005, GetField(900000156, 1));

                SetField(987000006, GetField(900000172, 1));
                // Multiplies before dividing, so 300 becomes 300 * 22 = 6600 and then 6600 / 30 =
                // 220.
                SetField(987000007, GetField(900000172, 1) * 22 / 30);
                SetField(987000008, GetField(900000173, 1));
                SetField(987000009, GetField(900000173, 1) * 0.9);

                SetField(987000010, GetField(900000150, 1));
                SetField(987000011, GetField(900000151, 1));
                // Subtracts 1000 and floors the result at zero, so 800 gives 0 and 2500 gives
                // 1500.
                SetField(987000012, CTMath.MaxValue(0, GetField(900000151, 1) - 1000));
                SetField(987000013, GetField(900000157, 1));
                SetField(987000014, GetField(900000157, 1) * 0.7);

                SetField(987000015, GetField(900000174, 1));
                SetField(987000016, GetField(900000174, 1) * 0.5);
                SetField(987000017, GetField(900000175, 1));
                SetField(987000018, GetField(900000175, 1) * 0.63);

                SetField(987000020, GetField(900000152, 1));
                SetField(987000021, GetField(900000153, 1));
                // A positive difference is copied as it is, while zero or a negative one is scaled
                // by 0.7; for example 100 - 400 = -300 gives -210.
                double difference = GetField(900000152, 1) - GetField(900000153, 1);
                SetField(987000022, difference);
                if (difference > 0) SetField(987000023, difference);
                else SetField(987000023, difference * 0.7);

                SetField(987000030, GetField(900000154, 1));
                SetField(987000031, GetField(900000155, 1));
                SetField(987000040, GetField(900005001, 1));
                SetField(987000029, GetField(900010108, 1));
            }
            else
            {
                // Mirrors the Fysiker branch with 910-prefixed source fields, so any change to one
                // branch has to be repeated here.
                if (!FormExist(910, 1)) return;
                SetField(987000019, "22/30");
                SetField(987000003, GetField(910000148, 1));
                SetField(987000004, GetField(910000149, 1));
                SetField(987000005, GetField(910000156, 1));

                SetField(987000006, GetField(910000172, 1));
                SetField(987000007, GetField(910000172, 1) * 22 / 30);
                SetField(987000008, GetField(910000173, 1));
                SetField(987000009, GetField(910000173, 1) * 0.9);

                SetField(987000010, GetField(910000150, 1));
                SetField(987000011, GetField(910000151, 1));
                SetField(987000012, CTMath.MaxValue(0, GetField(910000151, 1) - 1000));
                SetField(987000013, GetField(910000157, 1));
                SetField(987000014, GetField(910000157, 1) * 0.7);

                SetField(987000015, GetField(910000174, 1));
                SetField(987000016, GetField(910000174, 1) * 0.5);
                SetField(987000017, GetField(910000175, 1));
                SetField(987000018, GetField(910000175, 1) * 0.63);

                SetField(987000020, GetField(910000152, 1));
                SetField(987000021, GetField(910000153, 1));
                double difference = GetField(910000152, 1) - GetField(910000153, 1);
                SetField(987000022, difference);
                if (difference > 0) SetField(987000023, difference);
                else SetField(987000023, difference * 0.7);

                SetField(987000030, GetField(910000154, 1));
                SetField(987000031, GetField(910000155, 1));
                SetField(987000040, GetField(910005001, 1));
                SetField(987000029, GetField(910010108, 1));
            }

        }

        #endregion
    }
}
