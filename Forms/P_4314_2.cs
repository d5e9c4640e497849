/*
 * Page two of the 4314 worksheet. On display it fills the person number and the
 * 410005071/410005075 totals using its parent's method. Its buttons open the specification or HUS
 * deduction dialogs, and after edits it flags the tax calculation dialog for recalculation.
 */
using CommonWinSkattFunctions;

namespace Forms
{
	public class P_4314_2 : P_4314
	{
		public P_4314_2(long pageNo, long multNo):
			base(pageNo, multNo)
		{ }

		public override int PreProcessForm()
		{
			base.PreProcessForm();

			SetField(410005032, WinSkattMainClass.WinSkattMain.Instance.BasInfo.PersonNo);
			// The totals are read afresh from the linked 661 and 662 instances each time the page
			// is shown.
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

			if (WinSkattMainClass.WinSkattMain.Instance.SkatteberakningDialogOpen)
				SkatteberakningMain.Skatteberakning.UpdateBerakning = true;
			
			return 0;
		}

		public override int ProcessButtonClicked(long controlNo)
		{
			base.ProcessButtonClicked(controlNo);

			switch (controlNo)
			{
				case 410005900:
				case 410005901:
					WinSkattDialogs.Spec.Open(FormNo);
					// A cancelled specification dialog leaves the controls and the calculation
					// untouched.
					if (WinSkattDialogs.Spec.Cancel)
						break;

					UpdateCtrls();

					if (WinSkattMainClass.WinSkattMain.Instance.SkatteberakningDialogOpen)
						SkatteberakningMain.Skatteberakning.UpdateBerakning = true;

					break;

				case 410005902:
					// Both branches show the same reminder; the year decides only the flag passed
					// to HUSavdrag.Open, which is true when the income year is above 2012, e.g.
					// "2013".
					if (CoreCommonTypes.FormatString.StringToLong(GetXField(410000001)) > CoreCommonTypes.FormatString.StringToLong("2012"))
					{
						CoreSharedResources.Dialogs.QuickMessage.Show("Observera att du måste ha gjort en " +
							"skatteberäkning på gällande siffror för att avdragsutrymmet ska bli korrekt", CoreSharedResources.Dialogs.QuickMessage.Image.Warning);
						WinSkattDialogs.HUSavdrag.Open(true);
					}
					else
					{
						CoreSharedResources.Dialogs.QuickMessage.Show("Observera att du måste ha gjort en " +
													"skatteberäkning på gällande siffror för att avdragsutrymmet ska bli korrekt", CoreSharedResources.Dialogs.QuickMessage.Image.Warning);
						WinSkattDialogs.HUSavdrag.Open(false);
					}

					break;
			}

			return 0;
		}

		public override int ProcessRightMouseButtonDown(long controlNo, long choice)
		{
			base.ProcessButtonClicked(controlNo);

			switch (controlNo)
			{

			}



			return 0;
		}



	}
}
