/*
 * Handles page 2 of form 418. On open it writes the person number and refreshes fields 418005071
 * and 418005075 through the inherited GetValuesToPage2FromForms. Any control change flags the
 * tax-calculation dialog for recalculation, and three buttons open either the Spec dialog or the
 * HUSavdrag dialog.
 */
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
	public class P_4314NY_2 : P_4314NY
	{
		public P_4314NY_2(long pageNo, long multNo)
			: base(pageNo, multNo)
		{
		}
		public override int PreProcessForm()
		{
			base.PreProcessForm();
			SetField(418005032, WinSkattMain.Instance.BasInfo.PersonNo);
			GetValuesToPage2FromForms();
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
			if (WinSkattMain.Instance.SkatteberakningDialogOpen)
			{
				SkatteberakningMain.Skatteberakning.UpdateBerakning = true;
			}
			return 0;
		}
		public override int ProcessRightMouseButtonDown(long controlNo, long choice)
		{
			base.ProcessButtonClicked(controlNo);
			return 0;
		}
		public override int ProcessButtonClicked(long controlNo)
		{
			base.ProcessButtonClicked(controlNo);
			switch (controlNo)
			{
				case 418005900:
				case 418005901:
					{
						// Controls are refreshed and recalculation is flagged only when the Spec
						// dialog was not cancelled.
						WinSkattDialogs.Spec.Open(FormNo);
						if (WinSkattDialogs.Spec.Cancel == false)
						{
							UpdateCtrls();
							if (WinSkattMain.Instance.SkatteberakningDialogOpen)
							{
								SkatteberakningMain.Skatteberakning.UpdateBerakning = true;
							}
						}
						break;
					}
				case 418005902:
					{
						// Both branches show the same warning; the only difference is the flag
						// passed to HUSavdrag.Open, which is true when field 418000001 is above
						// 2012.
						if (FormatString.StringToLong(GetXField(418000001)) > FormatString.StringToLong("2012"))
						{
							QuickMessage.Show("Observera att du måste ha gjort en skatteberäkning på gällande siffror för att avdragsutrymmet ska bli korrekt", CoreSharedResources.Dialogs.QuickMessage.Image.Warning);
							WinSkattDialogs.HUSavdrag.Open(true);
						}
						else
						{
							QuickMessage.Show("Observera att du måste ha gjort en skatteberäkning på gällande siffror för att avdragsutrymmet ska bli korrekt", CoreSharedResources.Dialogs.QuickMessage.Image.Warning);
							WinSkattDialogs.HUSavdrag.Open(false);
						}
						break;
					}
			}
			return 0;
		}
	}
}
