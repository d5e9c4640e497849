/*
 * Fills 801000002 and 801000003 from BasInfo's name and personal number each time PreProcessForm
 * runs, so they follow the current basic data; the other overrides only call the base and return
 * 0.
 */
using CoreMainForm;
using CommonWinSkattFunctions;
using WinSkattMainClass;
using CoreFormModel;
using CoreCommonTypes;

namespace Forms
{
    public class P_ANTECKNINGAR_1 : WinSkattGeneralFormWorksheet
    {
        public P_ANTECKNINGAR_1(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }

        public override int PreProcessForm()
        {
            base.PreProcessForm();
            base.SetField(801000002, WinSkattMainClass.WinSkattMain.Instance.BasInfo.Name);
            base.SetField(801000003, WinSkattMainClass.WinSkattMain.Instance.BasInfo.PersonNo);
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
    }
}
