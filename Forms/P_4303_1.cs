/*
 * Fills a worksheet page's taxation year and the taxpayer's name, person number and address from
 * the shared basic information before display, then checks fields as they are edited: one date
 * field, two free-text date ranges and two pairs of check boxes that are toggled together.
 */
using CommonWinSkattFunctions;

namespace Forms
{
	public class P_4303_1 : WinSkattFormWorksheet
	{
		public P_4303_1(long pageNo, long multNo)
			: base(pageNo, multNo)
		{ }

		public override int PreProcessForm()
		{
			base.PreProcessForm();

			// The year is filled only while the user has not changed the field, so a typed year
			// survives reopening the page.
			if (!IsUserChangedField(417000002))
				SetBeskattningsAr(417000002, true);

			SetField(417000004, WinSkattMainClass.WinSkattMain.Instance.BasInfo.Name);
			SetField(417000006, WinSkattMainClass.WinSkattMain.Instance.BasInfo.PersonNo);
			// With a c/o part the address reads "CO, Street"; with an empty c/o part it is the
			// street alone.
			if (WinSkattMainClass.WinSkattMain.Instance.BasInfo.COadress.Length > 0)
				SetField(417000005, WinSkattMainClass.WinSkattMain.Instance.BasInfo.COadress + ", " +
					WinSkattMainClass.WinSkattMain.Instance.BasInfo.StreetAdress);                  
			else
				SetField(417000005, WinSkattMainClass.WinSkattMain.Instance.BasInfo.StreetAdress);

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

			// Each case handles one edited control; any other control gets only the base handling
			// above.
			switch (controlNo)
			{
				case 417000001:
					CheckDate(controlNo);
					break;

				// Either box of a pair leads to the same ToggleCheckBoxStatusX call, which is
				// given the edited box and both members of the pair.
				case 417000016:
				case 417000017:
					ToggleCheckBoxStatusX(controlNo, 417000016, 417000017);
					break;

				case 417000023:
				case 417000024:
					ToggleCheckBoxStatusX(controlNo, 417000023, 417000024);
					break;

				case 417000011:
                    {
                        bool result = true;

                        string sDate = GetXField(controlNo);

                            // The text must be a range in the form shown in the message, and a
                            // failing value is cleared so it is not kept. The inner break leaves
                            // the switch at once, with the same effect as the outer one.
                            if (!CoreCommonTypes.Date.ValidateDates(sDate, ref result))
                            {
                                // Show warning and clear field
                                CoreSharedResources.Dialogs.QuickMessage.Show("Felaktigt datum (ÅÅÅÅMMDD-ÅÅÅÅMMDD).", CoreSharedResources.Dialogs.QuickMessage.Image.Warning);
                                SetField(controlNo, "");
                                break;
                            }
                    }
					break;

				case 417000029:
                    {
                        bool result = true;
                        string sDate = GetXField(controlNo);
                        if (!CoreCommonTypes.Date.ValidateDates(sDate, ref result))
                        {
                            // Show warning and clear field
                            CoreSharedResources.Dialogs.QuickMessage.Show("Felaktigt datum (ÅÅÅÅMMDD-ÅÅÅÅMMDD).", CoreSharedResources.Dialogs.QuickMessage.Image.Warning);
                            SetField(controlNo, "");
                            break;
                        }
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
