/*
 * Handles page 3 of form 265. On load it runs UpdateFormogenhet3, totals the page with SumAll, and
 * enables the INK1 link only when the main form is 102 or unset. Edits to amount fields re-sum the
 * page, a right-click runs the shared worksheet menu handling, and clicking the link opens form
 * 102.
 */
using System.Windows;
using PNContent = System.Windows.Documents.TextElementCollection<System.Windows.Documents.Block>;
using CoreBotManager;
using CoreInfo;
using CoreMainForm;
using CoreFormModel;
using CoreCommonTypes;
using CoreSharedResources;
using WinSkattDialogs;

namespace Forms
{
    public class P_FR_3 : P_FR
    {
        public P_FR_3(long pageNo, long multNo) : base(pageNo, multNo) {}

        public override int PreProcessForm()
        {
            base.PreProcessForm();
            UpdateFormogenhet3();

            SumAll();

            if(GetMainForm() == 102 || GetMainForm() == 0)
            {
                EnableControls(true, 265010901);
                SetHyperlinkText(265010901, "INK1");
            }
            else
            {
                EnableControls(false, 265010901);
            }

            return 0;
        }

        public override int PostProcessForm()
        {
            base.PostProcessForm();

            return 0;
        }

        /// <summary>
        /// Fields up to 85 come in groups of four; remainders 2 and 3 are the left and right amount
        /// columns and only re-sum.
        /// </summary>
        public override int ProcessControl(long controlNo)
        {
            base.ProcessControl(controlNo);

            // The group-of-four test below uses the field number, not the control number.
            long fieldNo = MainForm.ControlNoToFieldNo(controlNo);

            if(fieldNo <= 85)
            {
                // For example, field 14 gives remainder 2 and field 15 gives remainder 3, so both
                // re-sum and return 1, skipping the table switch. Remainders 0 and 1, and fields
                // above 85, fall through to that switch.
                switch(fieldNo % 4)
                {
                    case 2: // Vänster kolumn
                    case 3: // Höger kolumn
                        SumAll();
                        return 1;
                }
            }

            // Table controls are matched by full control number; any other control changes nothing
            // and returns 0.
            switch(controlNo)
            {   
                // Tabell 1
                case 265010089:
                case 265010091:

                    SumAll();
                    break;

                // Tabell 2
                case 265010101:
    	        case 265010104:
    	        case 265010105:
    	        case 265010106:
    	        case 265010110:
    	        case 265010111:
    	        case 265010112:
    	        case 265010113:

                    SumAll();
                    break;
            }

            return 0;
        }

        public override int ProcessLeftButtonClicked(long controlNo)
        {
            base.ProcessLeftButtonClicked(controlNo);

            if(controlNo == 265010901)
            {
                // Opens form 102 at instance 1, not at a mapped field as page 1 does.
                WinSkattMainClass.WinSkattMain.Instance.ShowForm(102, 1); // INK1
            }

            return 0;
        }

        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            // The page's own button handler runs first, then the shared menu handling, then
            // SetupInfogaTaBortPopupMenu with form 265 and this page's control prefix 265010.
            ProcessButtonClicked(controlNo);
            CommonWinSkattFunctions.WinSkattFormWorksheet.ProcessRightMouseButtonDown_External(controlNo, choice, this);

            SetupInfogaTaBortPopupMenu(265, 265010);

            return 0;
        }
    }
}
