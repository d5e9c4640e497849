/*
 * Extends the base worksheet form without adding behaviour of its own. The constructor passes
 * pageNo and multNo straight to the base. Each processing hook calls a base method and then
 * returns 0, whatever the base call returned; the right-click hook calls the base button-click
 * handler with controlNo.
 */
using System.Windows;
using System.Windows.Controls;
using CommonWinSkattFunctions;
using CoreTableModel;

namespace Forms
{
    public class P_SHCU_1 : WinSkattFormWorksheet
    {              
        public P_SHCU_1(long pageNo, long multNo) : base(pageNo, multNo)
        {
        }

        public override int PreProcessForm()
        {
            base.PreProcessForm();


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

            return 0;
        }
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            base.ProcessButtonClicked(controlNo);

            return 0;
        }
    }
}
