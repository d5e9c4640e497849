/*
 * Handles a page of form 250. It fills the reporting-year range from basic data until the user
 * edits it, validates the person number and year fields, and divides an amount by a count into
 * 250000035. It also pushes selected amounts up to a parent form, chosen by which of forms 137,
 * 203, 196 and 197 exist.
 */
using CommonWinSkattFunctions;

namespace Forms
{
	/// <summary>
	/// Anpassad för 2011
	/// </summary>
	public class P_N4_1 : WinSkattFormWorksheet
	{
		public P_N4_1(long pageNo, long multNo)
			: base(pageNo, multNo)
		{ }

		public override int PreProcessForm()
		{
			base.PreProcessForm();

			if (!IsUserChangedField(250000008) && !IsUserChangedField(250000009))
				SetRYearFromBasUppg(250000008, 250000009, GetMultNo());

			SetIfKalenderAr(250000008, 250000009, GetMultNo());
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

			switch (controlNo)
			{
				case 250000003:
					CheckPersonNumber(controlNo);
					break;

				case 250000008:
				case 250000009:
					CheckRYear(controlNo, 250000009);
					// A cleared year field loses its user-changed flag, so clearing both fields
					// hands the range back to basic data; otherwise the calendar-year check is run
					// again.
					if (EmptyField(controlNo))
						SetUserChangedField(controlNo, false);
					else
						SetUserChangedField(controlNo, true);

					if (!IsUserChangedField(250000008) && !IsUserChangedField(250000009))
					{
						SetRYearFromBasUppg(250000008, 250000009, this.MultNo);
					}
					else
						SetIfKalenderAr(250000008, 250000009, MultNo);
					break;

				case 250000006:
				case 250000007:
					ToggleCheckBoxStatusX(controlNo, 250000006, 250000007);
					SetIfKalenderAr(250000008, 250000009, MultNo);
					break;

				// Each of these inputs leads to SumAll, so an edit to any of them recomputes
				// 250000035.
				case 250000033:
				case 250000034:
				case 250000030:
				case 250000031:
				case 250000032:
				case 250000110: // inkomst livsfors
				case 250000111: // inkomst barnbidrag
				case 250000112: // inkomst övrigt
					SumAll();
					break;

                case 250000060:  // SRU 7503 inkomstår
                    SumAll(); // expanderat för 2011
                    break;

				case 250000061:  // SRU 7503 Prel skatt
					SumFatherForm();
					break;

				case 250000115: // inkomst socbidrag
					SumFatherForm();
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

		/// <summary>
		/// Calculate average of stipend and prize money
		/// </summary>
		public override void SumAll()
		{

            // Field 034 takes priority over 033 whenever it holds anything; the chosen amount is
            // divided by the count in 030.
            if (IsAnythingInField(250000034))
                SetField(250000035, DivideraMedAntal(250000034, 250000030));
            else
                SetField(250000035, DivideraMedAntal(250000033, 250000030));
		}

		/// <summary>
		/// Summera blankett L12 
		/// </summary>
		void SumFatherForm()
		{
			// Only the first existing form of 137, 203 and 196 is summed, in that order; 197 is
			// summed in addition whenever it exists.
			if (FormExist(137)) // SRU7500
				SumLinkedForms(137, 250, false);
			else if (FormExist(203)) // SRU11001
				SumLinkedForms(203, 250, false);
			else if (FormExist(196)) // SRU 7501
				SumLinkedForms(196, 250, false);

			if (FormExist(197)) // SRU 7502
				SumLinkedForms(197, 250, false);
		}
	}
}
