/*
 * Seeds the header of form 143 and couples its check boxes in pairs. On open, fields 143000021 and
 * 143000020 receive today's date and WinSkattMain.Instance.AppData.HandlaggareNamn, but only when
 * a field is empty and not changed by the user, so reopening the form never overwrites an entry.
 * Each change to one of ten listed check boxes is passed to ToggleCheckBoxStatusX together with
 * both members of its pair. Other controls get only the base processing, and the right-click
 * handler forwards to the base button-click handling.
 */
using System;
using CommonWinSkattFunctions;
using System.Windows;
using SkatteberakningMain;

using CoreSharedResources.Dialogs;
using CoreInfo;
using WinSkattInfo;
using WinSkattMainClass;
using WinSkattDialogs;
using CoreCommonTypes;

namespace Forms
{
    public class P_CHECKLISTAINK1_1 : WinSkattFormWorksheet
    {
        public P_CHECKLISTAINK1_1(long pageNo, long multNo)
            : base(pageNo, multNo)
        {

        }
        public override int PreProcessForm()
        {
            base.PreProcessForm();
            // Both checks must pass: a field the user cleared stays empty, and an existing value
            // is kept. ToShortDateString formats the date using the current culture's short date
            // pattern.
            if (!IsUserChangedField(143000021) && EmptyField(143000021, 0))
                SetField(143000021, DateTime.Today.Date.ToShortDateString());
            if (!IsUserChangedField(143000020) && EmptyField(143000020, 0))
                SetField(143000020, WinSkattMain.Instance.AppData.HandlaggareNamn);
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
            // Each case hands the changed control along with its pair, so the same helper serves
            // all ten pairs.
            switch (controlNo)
            {
                // The first pair couples 143000001 with 143000042 rather than following the 1 and
                // 2 endings used by the other nine pairs.
                case 143000001:
                case 143000042:
                    {
                        ToggleCheckBoxStatusX(controlNo, 143000001L, 143000042);
                        break;
                    }
                case 143000031:
                case 143000032:
                    {
                        ToggleCheckBoxStatusX(controlNo, 143000031, 143000032);
                        break;
                    }
                case 143000051:
                case 143000052:
                    {
                        ToggleCheckBoxStatusX(controlNo, 143000051, 143000052);
                        break;
                    }
                case 143000061:
                case 143000062:
                    {
                        ToggleCheckBoxStatusX(controlNo, 143000061, 143000062);
                        break;
                    }
                case 143000071:
                case 143000072:
                    {
                        ToggleCheckBoxStatusX(controlNo, 143000071, 143000072);
                        break;
                    }
                case 143000081:
                case 143000082:
                    {
                        ToggleCheckBoxStatusX(controlNo, 143000081, 143000082);
                        break;
                    }
                case 143000091:
                case 143000092:
                    {
                        ToggleCheckBoxStatusX(controlNo, 143000091, 143000092);
                        break;
                    }
                case 143000101:
                case 143000102:
                    {
                        ToggleCheckBoxStatusX(controlNo, 143000101, 143000102);
                        break;
                    }
                case 143000111:
                case 143000112:
                    {
                        ToggleCheckBoxStatusX(controlNo, 143000111, 143000112);
                        break;
                    }
                case 143000121:
                case 143000122:
                    {
                        ToggleCheckBoxStatusX(controlNo, 143000121, 143000122);
                        break;
                    }
            }
            return 0;
        }
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            base.ProcessButtonClicked(controlNo);
            return 0;
        }
    }
}
