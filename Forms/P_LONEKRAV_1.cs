using System;
using CoreMain;
using CoreCommonTypes;
using CoreUtilities;
using CoreInfo;
using CoreFormModel;
using CoreTableModel;
using CommonWinSkattFunctions;

namespace Forms
{
    /// <summary>
    /// A "worksheet" type form.
    /// <para>
    /// 1. Always inherits the class WinSkattFunctions.WinSkattFormWorksheet.
    /// </para>
    /// </summary>
    public class P_LONEKRAV_1 : WinSkattFormWorksheet // Name of form. Clone this class to create new forms.
    {
        /// <summary>
        /// Meta.
        /// </summary>
        /// <param name="pageNo"></param>
        /// <param name="multNo"></param>
        public P_LONEKRAV_1(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }

        /// <summary>
        /// Is always fired before the form is loaded.
        /// </summary>
        /// <returns>Error code; 0 = no error.</returns>
        public override int PreProcessForm()
        {
            // Enable the use of the base form's preprocess method, which sets variable for use in the
            //  ProcessControl method call below:
            base.PreProcessForm();
            SumAll();
            return 0;
        }

        /// <summary>
        /// Is always fired after form is loaded. (Optional: You don't have to overload the method.)/// 
        /// </summary>
        /// <returns>Error code; 0 = no error.</returns>
        public override int PostProcessForm()
        {
            // Enable the use of the base form's postprocess method:
            base.PostProcessForm();

            return 0;
        }
        
        /// <summary>
        /// Fires always when a value changes in a control.
        /// </summary>
        /// <returns>Error code; 0 = no error.</returns>
        public override int ProcessControl(long controlNo)
        {
            // Enable the use of the base form's processControl method:
            base.ProcessControl(controlNo);

            switch (controlNo) 
            {
                case 770000010:
                case 770000020:
                    SumAll();
                    break;
                case 770000021:
                    // A warning is shown when the amount entered is below 770000020, but the value
                    // is still kept and the sums still run.
                    if (GetField(770000021) < GetField(770000020))
                    {
                        CoreSharedResources.Dialogs.QuickMessage.Show("Beloppet kan inte vara lägre än din kontanta ersättning i fältet ovan", "Fel", CoreSharedResources.Dialogs.QuickMessage.Type.OK, CoreSharedResources.Dialogs.QuickMessage.Image.Error);
                    }
                    SumAll();
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Fires when the right mouse button is pressed.
        /// </summary>
        /// <returns>Error code; 0 = no error.</returns>
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            ProcessButtonClicked(controlNo);

            switch (controlNo)
            {
            }
            return 0;
        }

        /// <summary>
        /// Row-field calculations.
        /// </summary>
        /// <returns>void</returns>
        public override void SumAll()
        {
            SetField(770000022, GetField(770000021));
            if (GetField(770000022) == 0) 
            {
                // With no amount, the requirement is the base 327600 on its own.
                SetField(770000023, 327600L);
            } 
            else 
            {
                // Example: 2000000 gives 2000000 * 0.05 + 327600 = 427600, rounded up by
                // CTMath.RoundUp with 1 as its first argument.
                SetField(770000023, CTMath.RoundUp(1, GetField(770000022) * 0.05 + 327600));
            }
            SetField(770000024, GetField(770000023));
            // PosValue clips a negative difference to 0, so the test just below is always true.
            double mellanskillnad = CTMath.PosValue(GetField(770000021) - GetField(770000020));
            double GralonvillaValde = 0;
            if (mellanskillnad >= 0) 
            {
                // This finds the salary X at which X = 327600 + 0.05 * (difference + X), which
                // gives X = (327600 + 0.05 * difference) / 0.95, capped at 546000. Example: a
                // difference of 1000000 gives 377600 / 0.95 = 397473.68, rounded up.
                if ((327600 + 0.05 * mellanskillnad) / 0.95 > 546000) 
                {
                    GralonvillaValde = 546000;
                } 
                else 
                {
                    GralonvillaValde = CTMath.RoundUp((327600 + 0.05 * mellanskillnad) / 0.95);
                }
            }
            // A verdict is shown only when both amounts are non-zero; otherwise the message is
            // cleared.
            if (GetField(770000021) != 0 && GetField(770000020) != 0) 
            {
                // When 770000010 is marked with X, the requirement is always treated as met. The
                // threshold used is the smaller of the requirement and 546000.
                if (GetXField(770000010) != "X" && GetField(770000020) < CTMath.MinValue(GetField(770000024), 546000)) 
                {
                    SetField(770000030, "Du klarar inte lönekravet. Med oförändrade löner på övriga hade din lön behövt vara " + GralonvillaValde.ToString() + " kr");
                } 
                else 
                {
                    SetField(770000030, "Du klarar lönekravet!");
                }
            }
            else
            {
                SetField(770000030, "");
            }
        }
    }
}
