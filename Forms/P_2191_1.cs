/*
 * A worksheet with ten pairs of input fields. It nets each pair into one of two result columns and
 * keeps a total for each column. It also offers two links into main form 102. When either field of
 * a pair changes, ProcessControl recomputes that pair's results and then calls SumAll. SumAll
 * rebuilds both totals and calls SumLinkedForms only if a total changed. PreProcessForm sets the
 * link state once, before the user works in the form.
 */
using CommonWinSkattFunctions;
using CoreFormModel;
using CoreCommonTypes;
using CoreMainForm;
using WinSkattMainClass;
using CoreSharedResources;
using CoreSharedResources.Dialogs;

namespace Forms
{
    public class P_2191_1 : WinSkattFormWorksheet
    {
        /// <summary>
        /// Holds no state of its own; the page and multiple numbers go to the base unchanged.
        /// </summary>
        public P_2191_1(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }

        /// <summary>
        /// The links to the main form are enabled only when the main form is 102 or none is set.
        /// </summary>
        public override int PreProcessForm()
        {
            // The base pre-processing runs before the link settings below, so those settings are
            // applied on top of whatever the base sets up.
            base.PreProcessForm();
			SetBeskattningsAr(198000010);
    		if(GetMainForm() == 102 || GetMainForm() == 0) {
                EnableControls(true, 198000900, 198000901 );
                // The link texts are the field labels "50" and "53" that the click handler's case
                // labels refer to.
                SetHyperlinkText(198000900, "50");
				SetHyperlinkText(198000901, "53");
            } else {
				// Disabling leaves any existing hyperlink text as it is; only the enabled branch
				// sets the text.
				EnableControls(false, 198000900, 198000901 );
			}  
            return 0;
        }

        public override int PostProcessForm()
        {
            // Only delegates to the base; this form does no post-processing of its own.
            base.PostProcessForm();
            return 0;
        }

        public override int ProcessControl(long controlNo)
        {
            // Base processing runs for every control before the netting below, including controls
            // that match no case.
            base.ProcessControl(controlNo);
			// Holds the difference of the pair being handled; for controls outside the pairs it
			// stays 0 and is never read.
			double kollaField = 0.0;

            // Each line pair is netted, and the difference goes to exactly one of two result
            // fields with the other set to zero, so a line never shows both. Example: 500 and 800
            // give 0 and 300. Equal values give 0 and 0.
            switch (controlNo)
            {
                // Each pair's inputs end in 2 and 3 and its results in 4 and 5 of the same block,
                // so inputs 032 and 033 feed results 034 and 035. Example: 800 and 500 give 300 in
                // 034 and 0 in 035, because only a strictly positive difference reaches the first
                // field.
                case 198000032:
                case 198000033:
                    kollaField = GetField(198000032) - GetField(198000033);
                    if (kollaField > 0) { SetField(198000034, kollaField); SetField(198000035, 0); }
                    else { SetField(198000034, 0); SetField(198000035, CTMath.AbsValue(kollaField)); }
                    // Totals are recomputed after every pair so they always follow the line
                    // values.
                    SumAll();
                    break;
                case 198000042:
                case 198000043:
                    kollaField = GetField(198000042) - GetField(198000043);
                    if (kollaField > 0) { SetField(198000044, kollaField); SetField(198000045, 0); }
                    else { SetField(198000044, 0); SetField(198000045, CTMath.AbsValue(kollaField)); }
                    SumAll();
                    break;
                case 198000052:
                case 198000053:
                    kollaField = GetField(198000052) - GetField(198000053);
                    if (kollaField > 0) { SetField(198000054, kollaField); SetField(198000055, 0); }
                    else { SetField(198000054, 0); SetField(198000055, CTMath.AbsValue(kollaField)); }
                    SumAll();
                    break;
                case 198000062:
                case 198000063:
                    kollaField = GetField(198000062) - GetField(198000063);
                    if (kollaField > 0) { SetField(198000064, kollaField); SetField(198000065, 0); }
                    else { SetField(198000064, 0); SetField(198000065, CTMath.AbsValue(kollaField)); }
                    SumAll();
                    break;
                case 198000072:
                case 198000073:
                    kollaField = GetField(198000072) - GetField(198000073);
                    if (kollaField > 0) { SetField(198000074, kollaField); SetField(198000075, 0); }
                    else { SetField(198000074, 0); SetField(198000075, CTMath.AbsValue(kollaField)); }
                    SumAll();
                    break;
                case 198000082:
                case 198000083:
                    kollaField = GetField(198000082) - GetField(198000083);
                    if (kollaField > 0) { SetField(198000084, kollaField); SetField(198000085, 0); }
                    else { SetField(198000084, 0); SetField(198000085, CTMath.AbsValue(kollaField)); }
                    SumAll();
                    break;
                case 198000092:
                case 198000093:
                    kollaField = GetField(198000092) - GetField(198000093);
                    if (kollaField > 0) { SetField(198000094, kollaField); SetField(198000095, 0); }
                    else { SetField(198000094, 0); SetField(198000095, CTMath.AbsValue(kollaField)); }
                    SumAll();
                    break;
                case 198000102:
                case 198000103:
                    kollaField = GetField(198000102) - GetField(198000103);
                    if (kollaField > 0) { SetField(198000104, kollaField); SetField(198000105, 0); }
                    else { SetField(198000104, 0); SetField(198000105, CTMath.AbsValue(kollaField)); }
                    SumAll();
                    break;
                case 198000112:
                case 198000113:
                    kollaField = GetField(198000112) - GetField(198000113);
                    if (kollaField > 0) { SetField(198000114, kollaField); SetField(198000115, 0); }
                    else { SetField(198000114, 0); SetField(198000115, CTMath.AbsValue(kollaField)); }
                    SumAll();
                    break;
                case 198000122:
                case 198000123:
                    kollaField = GetField(198000122) - GetField(198000123);
                    if (kollaField > 0) { SetField(198000124, kollaField); SetField(198000125, 0); }
                    else { SetField(198000124, 0); SetField(198000125, CTMath.AbsValue(kollaField)); }
                    SumAll();
                    break;
            }


            // Returns 0 whether or not controlNo matched a pair.
            return 0;
        }

        /// <summary>
        /// The choice argument is not used.
        /// </summary>
        public override int ProcessRightMouseButtonDown( long controlNo, long choice ) {
            // A right click is handled like a button click.
            ProcessButtonClicked( controlNo );

            return 0;
        }

        public override int ProcessLeftButtonClicked(long controlNo)
        {
            switch (controlNo)
            {
                // These links open form 102 scrolled to the field of controlNoToShow.
                case 198000900:	// Narings lankoarsaldo Fält 50
                case 198000901:	// Narings lankoarsaldo 2. Fält 53
                    // The 0 default is always replaced, because only the two link controls reach
                    // this case.
                    long controlNoToShow = 0L;
                    if (controlNo == 198000900)
                    {
                        controlNoToShow = 102000040; //Kontrollera rutan i blankett 1
                    }
                    else
                    {
                        controlNoToShow = 102000050; //Kontrollera rutan i blankett 1
                    }
                    // ShowForm expects a field number, so the control number is converted first.
                    WinSkattMain.Instance.ShowForm(102, 0, MainForm.ControlNoToFieldNo(controlNoToShow), 1);
                    break;
                // Other controls do nothing here, and this method does not call the base.
                default:
                    break;
            }

            return 0;
        }

        /// <summary>
        /// Field 154 totals the first result of every pair and field 155 the second. Example:
        /// results of 300 in 044 and 200 in 055, with all others 0, give 300 in 154 and 200 in 155.
        /// </summary>
        public override void SumAll()
        {
            // The old totals are kept before they are overwritten. Linked forms are re-summed only
            // when a total actually changes, which avoids needless recomputation of the main form.
            double kollaField1 = GetField(198000154);
            double kollaField2 = GetField(198000155);
            // The ten fields listed here must match the result fields written in ProcessControl. A
            // new line pair needs a case there and an entry in both arrays.
            SetField(198000154, SumFields(new long[] { 198000034, 198000044, 198000054, 198000064, 198000074, 198000084, 198000094, 198000104, 198000114, 198000124 }));
            SetField(198000155, SumFields(new long[] { 198000035, 198000045, 198000055, 198000065, 198000075, 198000085, 198000095, 198000105, 198000115, 198000125 }));
            // Uses exact double inequality, so any change at all in either total triggers the
            // linked re-sum.
            if ((kollaField1 != GetField(198000154)) || (kollaField2 != GetField(198000155)))
            {
                SumLinkedForms(102, 198, false);
            }
        }
    }
}
