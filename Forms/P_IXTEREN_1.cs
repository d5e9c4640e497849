/*
 * Reruns the shared SumAll calculation of P_IXTEREN for the first IXTEREN page whenever the page
 * opens or one of its listed controls changes. Each override calls the base handler first, so the
 * base processing has already run when SumAll reads the fields.
 */
namespace Forms
{
    using System.CodeDom.Compiler;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Resources;

    public class P_IXTEREN_1 : P_IXTEREN
    {
        public P_IXTEREN_1(long pageNo, long multNo) : base(pageNo, multNo)
        {
        }//class constructor

        public override int PreProcessForm()
        {
            base.PreProcessForm();
            SumAll();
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

                // SumAll takes its year from 595000007, so CheckRYear runs before SumAll. For a
                // value beginning 20110101, SumAll takes characters 3–4, "11", and writes the
                // interest factor 2.76 into 595000037 and 595000054.
                case 595000007:
                    {
                        base.CheckRYear(controlNo);
                        SumAll();

                        break;
                    }
                case 595000016:
                case 595000018:
                //Expansionsfond endast fisk, jordbruk och skog                        
                case 595000023:
                case 595000025:
                case 595000027:
                case 595000032:
                case 595000034:
                case 595000042:
                case 595000044:
                case 595000045:
                case 595000057:
                case 595000053:
                case 595000055:
                case 595000056:
                case 595000067:
                case 595000068:
                case 595000190:
                case 595000191:
                case 595000192:
                    {
                        SumAll();
                    }
                    break;
            }            

            return 0;
        }       


        /// <summary>
        /// The choice argument is unused, and a right-click is handled as a click on the same
        /// control.
        /// </summary>
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            base.ProcessButtonClicked(controlNo);
            return 0;
        }
    }
}
