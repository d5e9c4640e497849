/*
 * Income fields sum into 414000011 and cost fields into 414000032, and their difference goes into
 * 414000033. The fee in 414000034 is a percentage (414000036) of that difference unless the user
 * has overridden it, and that user-changed flag decides whether automation may overwrite the fee.
 * Field 414000035 combines the difference, the fee, 414000012 and 414000009. SumLinkedForms(410,
 * 414) runs when 414000035 changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CoreCommonTypes;
using CoreDataBase;
using CoreFormModel;
using CoreImportExport;
using CoreInfo;
using CorePrintEngine;
using CoreTableModel;
using CoreWarningManager;
using CoreConversionManager;
using CommonWinSkattFunctions;
using WinSkattMainClass;

namespace Forms
{
    public class P_4315_1 : WinSkattFormWorksheet
    {
        public P_4315_1(Int64 pageNo, Int64 multNo) : base(pageNo, multNo) { }

        public override Int32 PreProcessForm()
        {
            base.PreProcessForm();

            // The year is filled in only while the user has not edited it, so a typed year
            // survives reopening the page.
            if (IsUserChangedField(414000002) == false)
            {
                SetBeskattningsAr(414000002);
            }

            // When the basic info holds a name or a person number, both fields are locked and
            // copied from it. When it holds neither, the user types them.
            if (WinSkattMain.Instance.BasInfo.Name.Length > 0 || WinSkattMain.Instance.BasInfo.PersonNo.Length > 0)
            {
                SetReadOnlyOnControls(true, true, new Int64[] { 414000005, 414000006 });
                SetField(414000005, WinSkattMain.Instance.BasInfo.Name);
                SetField(414000006, WinSkattMain.Instance.BasInfo.PersonNo);
            }
            else
            {
                SetReadOnlyOnControls(false, false, new Int64[] { 414000005, 414000006 });
            }

            // SumAll brings the fee and 414000035 up to date before the page is shown. The popup
            // menu on the fee field feeds ProcessDynamicContextPopUpMenuItems.
            SumAll();
            InitializePopupMenu(414000034);

            return 0;
        }

        public override Int32 PostProcessForm()
        {
            base.PostProcessForm();

            return 0;
        }

        public override Int32 ProcessControl(Int64 controlNo)
        {
            base.ProcessControl(controlNo);

            double oldField35, field33;

            switch (controlNo)
            {
                case 414000001:
                case 414000003:
                    ToggleCheckBoxStatusX(controlNo, new Int64[] { 414000001, 414000003 });
                    break;

                case 414000002:
                    CheckYear(controlNo);
                    break;

                case 414000004:
                    CheckRYear(controlNo);
                    break;

                // 414000009 and 414000012 are not part of the income sum, but they still trigger
                // SumAll because both are added into 414000035 there. Example: 414000011 = 50000
                // and 414000032 = 20000 give 414000033 = 30000.
                case 414000008:
                case 414000009:
                case 414000010:
                case 414000012:
                case 414000040:
                case 414000041:
                case 414000042:
                    SetField(414000011, SumFields(new Int64[] { 414000008, 414000040, 414000041, 414000042, 414000010 }));
                    SetField(414000033, (GetField(414000011) - GetField(414000032)));
                    SumAll();
                    break;

                case 414000013:
                case 414000014:
                case 414000016:
                case 414000019:
                case 414000022:
                case 414000023:
                case 414000025:
                case 414000027:
                case 414000029:
                // The cost total is in its own case list, so a value typed over it is at once
                // replaced by the sum of the ten cost fields.
                case 414000032:
                case 414000043:
                    SetField(414000032, SumFields(new Int64[] { 414000013, 414000014, 414000016, 414000019, 414000022, 414000023, 414000025, 414000027, 414000029, 414000043 }));
                    SetField(414000033, (GetField(414000011) - GetField(414000032)));
                    SumAll();
                    break;

                // The earlier 414000035 is kept so that, at the end, linked forms are re-summed
                // only if it changed.
                case 414000006:
                case 414000034:
                case 414000036:
                case 414000900:
                case 414000901:
                    oldField35 = GetField(414000035);
                    field33 = GetField(414000033);

                    //Check this first so we can set default percentage if something blank                        
                    if (controlNo == 414000036)
                    {
                        CheckPercent(414000036);

                        // A negative percentage loses its user-changed flag before the
                        // default-percentage call below.
                        if (GetField(414000036) < 0)
                            SetUserChangedField(414000036, false);
                    }

                    SetDefaultEgenavgiftsProcentOneFieldPassiv(414000900, 414000036, false);

                    // When the amount left after the fee is under 1000, the fee is zeroed.
                    // Example: 25 percent on 1200 leaves 900, so 414000034 = 0. A zero 414000033
                    // also lands here.
                    if ((1 - GetField(414000036) / 100) * field33 < 1000)
                    {
                        SetField(414000034, 0);
                    }
                    else
                    {
                        // An override larger in size than the whole difference loses its flag and
                        // is recalculated below.
                        if (CTMath.AbsValue(GetField(414000034)) > CTMath.AbsValue(field33))
                        {
                            SetUserChangedField(414000034, false);
                        }

                        // An override above the rounded percentage of the difference raises a
                        // Yes/No question. Yes hands the fee back to the automatic calculation,
                        // and No keeps the user's figure.
                        if (IsUserChangedField(414000034) && (GetField(414000034) > CTMath.Round(field33 * GetField(414000036) / 100)))
                        {
                            String baseText = FormatString.DoubleToString(field33);
                            String percentText = FormatString.DoubleToString(GetField(414000036));

                            if (CoreSharedResources.Dialogs.QuickMessage.Show("Du har själv ändrat egenavgifterna på sidan 1, de överstiger nu " + percentText + " % av underlaget (" + baseText + "). Vill du att programmet automatiskt ska ändra detta ?", "", CoreSharedResources.Dialogs.QuickMessage.Type.YesNo, CoreSharedResources.Dialogs.QuickMessage.Image.Question) == CoreSharedResources.Dialogs.QuickMessage.ReturnValue.Yes)
                            {
                                SetUserChangedField(414000034, false);
                            }
                        }

                        // The automatic fee rounds down. Example: 25 percent of 30000 gives 7500.
                        if (!IsUserChangedField(414000034))
                            SetField(414000034, CTMath.RoundDown(field33 * GetField(414000036) / 100));
                    }

                    SetField(414000035, (GetField(414000033) - GetField(414000034) + GetField(414000012) + GetField(414000009)));
                    // Linked forms are also re-summed after any edit to 414000900 or 414000901,
                    // even when 414000035 is unchanged.
                    if (oldField35 != GetField(414000035) || controlNo == 414000900 || controlNo == 414000901)
                    {
                        SumLinkedForms(410, 414);
                    }
                    break;
            }
            return 0;
        }

        public override Int32 ProcessRightMouseButtonDown(Int64 controlNo, Int64 choice)
        {
            ProcessButtonClicked(controlNo);
            switch (controlNo)
            {
                // Clearing the override and rerunning ProcessControl recalculates the fee at once.
                case 414000034:
                    SetUserChangedField(controlNo, false);
                    ProcessControl(controlNo);

                    break;
            }

            return 0;
        }

        public override string[] ProcessDynamicContextPopUpMenuItems(Int64 controlNo)
        {
            //should return texts to display in popumenu:  {"Text1", "Text2.." };
            string[] result = null;

            // The menu text follows the user-changed flag on the fee; every other control gets
            // null.
            switch (controlNo)
            {
                case 414000034:
                    if (IsUserChangedField(controlNo))
                        result = new string[] { "Koppla på automatiken igen" };
                    else
                        result = new string[] { "Automatiken är påslagen..." };
                    break;
            }
            return result;
        }

        /// <summary>
        /// Unlike ProcessControl, SumAll applies no 1000 threshold and uses Round rather than
        /// RoundDown. It also replaces a negative fee, or one above the computed amount, and clears
        /// the flag. Example: 414000033 = 30000 at 25 percent gives 7500, so 414000035 = 22500 plus
        /// 414000012 and 414000009.
        /// </summary>
        public override void SumAll()
        {
            double oldField35 = GetField(414000035);
            SetDefaultEgenavgiftsProcentOneFieldPassiv(414000900, 414000036, false);

            if (!IsUserChangedField(414000034) || GetField(414000034) < 0 || GetField(414000034) > CTMath.Round(CTMath.PosValue(GetField(414000033)) * GetField(414000036) / 100))
            {
                SetField(414000034, CTMath.Round(CTMath.PosValue(GetField(414000033)) * GetField(414000036) / 100));
                SetUserChangedField(414000034, false);
            }

            SetField(414000035, (GetField(414000033) - GetField(414000034) + GetField(414000012) + GetField(414000009)));
            if (oldField35 != GetField(414000035))
                SumLinkedForms(410, 414);
        }
    }
}
