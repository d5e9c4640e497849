/*
 * Fills this page's period fields through SetDates when the page opens, and reruns SumAll after
 * any listed control changes. SumAll recomputes this page's percentage rows and totals together
 * with the first page. The base handler always runs before the page's own step.
 */
namespace Forms
{
    using System.CodeDom.Compiler;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Resources;

    public class P_IXTEREN_2 : P_IXTEREN
    {
        public P_IXTEREN_2(long pageNo, long multNo) : base(pageNo, multNo)
        {
        }//class constructor

        public override int PreProcessForm()
        {            
            base.PreProcessForm();            
            SetDates();            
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
            // Several listed controls, such as 595005002, 595005010 and 595005035, are outputs
            // that SumAll overwrites, so editing one of them triggers a recalculation that
            // replaces the typed value. For example, 595005001 = 10000 and 595005070 = 25 give
            // 595005002 = 2500, which then flows into the 595005010 total.
            switch (controlNo)
            {
                //R8 - A. Investeringsabdrag
                case 595005001:
                case 595005002:                
                case 595005003:
                case 595005005:
                case 595005006:                
                case 595005009:
                case 595005020:
                case 595005021:
                case 595005026:  
                case 595005030:
                case 595005034:
                case 595005040:
                case 595005042:
                case 595005044:
                case 595005046:
                case 595005010:
                case 595005035:
                case 595005070:
                case 595005071:
                case 595005072:
                case 595005080:
                case 595005081:
                case 595005090:
                case 595005091:
                case 595005092:
                //C. Ej utnyttjade avsattningar
                case 595005031:
                //D. Ökning av värdet på korrelerande poster i kapitalförsiktningen
                case 595005041:
                //G. Forenklingsmetod
                case 595005045:
                    {
                        SumAll();
                    }
                    break;
            }            

            return 0;
        }

        /// <summary>
        /// The choice argument is ignored, and the right-click is passed on as a button click for
        /// controlNo.
        /// </summary>
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            base.ProcessButtonClicked(controlNo);            
            return 0;
        }
    }
}
