/*
 * Drives a worksheet form that gathers totals from other forms linked to it, sums its own positive
 * and negative items into a net result, and lets hyperlinks open those linked forms.
 * PreProcessForm first pulls values from linked forms, then calls SumAll, so the copied values are
 * part of the first total. SumAll first runs GetValuesFromAvskrivningsbilagor and then loops over
 * the multiples of form 189. Every control change outside the three checkbox pairs runs SumAll
 * again. Hyperlink clicks go to ProcessLeftButtonClicked, which works out which form and multiple
 * to show.
 */
using CoreFormModel;
using CoreInfo;
using CoreCommonTypes;
using CoreMainForm;
using WinSkattMainClass;
using CommonWinSkattFunctions;

namespace Forms
{
	public class P_4S_1 : WinSkattFormWorksheet
	{
		public P_4S_1( long pageNo, long multNo )
			: base( pageNo, multNo )
		{
		}

		public override int PreProcessForm()
		{
			base.PreProcessForm();

			GetValuesFromLinkedForms();

			// The two checkbox pairs are flagged as user-changed before the first SumAll.
			SetUserChangedField(209000080, true);
			SetUserChangedField(209000081, true);
			SetUserChangedField(209000090, true);
			SetUserChangedField(209000091, true);
			SumAll();

			// The flag has three states. Null clears both boxes, true ticks 209000010, and false
			// ticks 209000011.
			if (!WinSkattMain.Instance.AppData.IsDubblaTaxeringsAr.HasValue)
			{
				SetField(209000010, null);
				SetField(209000011, null);
			}
			else if (WinSkattMain.Instance.AppData.IsDubblaTaxeringsAr == true)
			{
				SetField(209000011, null);
				SetField(209000010, "X");
			}
			else
			{
				SetField(209000011, "X");
				SetField(209000010, null);
			}

			SetHyperlinkText(209000900, "N3B");
			SetHyperlinkText(209000901, "N3B");
			SetHyperlinkText(209000904, "4DU");
			return 0;
		}

		public override int PostProcessForm()
		{
			base.PostProcessForm();
			return 0;
		}

		public override int ProcessControl( long controlNo )
		{
			base.ProcessControl(controlNo);

			switch (controlNo)
			{
				// Each pair goes to ToggleCheckBoxStatusX with both of its members. A checkbox
				// change returns without calling SumAll.
				case 209000010:
				case 209000011:
					//Markera den andra om inget är rattat
					base.ToggleCheckBoxStatusX(controlNo, new long[] { 209000010, 209000011 });
					break;

				case 209000080:
				case 209000081:
					//Markera den andra om inget är rattat
					base.ToggleCheckBoxStatusX(controlNo, new long[] { 209000080, 209000081 });
					break;

					case 209000090:
				case 209000091:
					//Markera den andra om inget är rattat
                    base.ToggleCheckBoxStatusX(controlNo, new long[] { 209000090, 209000091 });
					break;
				// Any other control may feed one of the summed fields, so the whole form is
				// recalculated.
				default:
					SumAll();
					break;
			}
			return 0;
		}

		/// <summary>
		/// A right-click is passed to the base class's button-clicked handler with the same control
		/// number. The choice argument is not used.
		/// </summary>
		public override int ProcessRightMouseButtonDown( long controlNo, long choice )
		{
			base.ProcessButtonClicked(controlNo);
			return 0;
		}

		public override int ProcessLeftButtonClicked(long controlNo)
		{
			base.ProcessLeftButtonClicked(controlNo);

			switch (controlNo)
			{
				case 209000900:
				case 209000901:
				case 209000904:
					{
						string formText = GetHyperlinkText(controlNo);
						long parentControlNo = 0;
						// The target form number is taken from the link text set in
						// PreProcessForm. The first free multiple is the default to show.
						long parentFormNo = GetFormNoFromHyperlinkText(formText);

						long parentMultNoToShow = GetFirstFreeMultNoInForm(parentFormNo);

						if (controlNo == 209000900 || controlNo == 209000901) { parentControlNo = 197000010; }
						else if (controlNo == 209000904) { parentControlNo = 145000100; }

						Form thisForm = FormModel.GetForm(base.FormNo, base.MultNo);

						bool formExist = FormExist(parentFormNo);
						// A form that exists and is not a main form may already have a multiple.
						// The multiple linked to this form is preferred. Otherwise a multiple-type
						// form whose first free number is above 1 falls back to its first
						// multiple, so an existing one opens instead of a new one.
						if (formExist && !ApplicationInfo.FormInfo.IsMainForm(parentFormNo))
						{
							if (FormModel.GetFirstFormLinkedToForm(parentFormNo, thisForm) != null)
							{
								parentMultNoToShow = FormModel.GetFirstFormLinkedToForm(parentFormNo, thisForm).MultNo;
							}
							else if (ApplicationInfo.FormInfo.IsMultiple(parentFormNo) && parentMultNoToShow > 1)
							{
								parentMultNoToShow = GetFirstMultNoInForm(parentFormNo);
							}
						}

						// parentControlNo is converted to a field number so the opened form lands
						// on that field.
						WinSkattMain.Instance.ShowForm(parentFormNo, 0, MainForm.ControlNoToFieldNo(parentControlNo), parentMultNoToShow);
					}
					break;
			}
			return 0;
		}

		public override void SumAll()
		{

			GetValuesFromAvskrivningsbilagor();

		    //Bif i N3B
			long mult = GetFirstMultNoInForm(189);
			// Set when at least one multiple of form 189 is linked to multiple 1 of this form.
			// Only then are 209000034 and 209000038 driven from form 189.
			bool updateTinkNoPart = false;
			double skogsvalde = 0;
			double totalKapInk = 0;

			for ( ; mult != 0; mult = GetNextMultNoInForm(189, mult))
			{
				if (FormModel.IsLinkedTo(189, mult, 209, 1))
					{
						updateTinkNoPart = true;
						double initSkogsvalde = GetField(189000117, mult);
						double aretsSkogsvalde = GetField(189000081, mult) + GetField(189000111, mult);
						totalKapInk += GetField(189000061, mult) + GetField(189000091, mult);
						skogsvalde += initSkogsvalde + aretsSkogsvalde;
						
					}
			}
			if (updateTinkNoPart)
			{
				SetReadOnlyOnControl(209000034, true, true);
				// With links present, 209000038 is the summed value from form 189 plus this form's
				// own 209000039. Without links, it just mirrors 209000039.
				SetField(209000038, skogsvalde + GetField(209000039));
				SetField(209000034, totalKapInk);
			}
			else
			{
				SetReadOnlyOnControl(209000034, false);
				SetField(209000038, GetField(209000039));
			}

			// Derived from 209000007. For example, 100000 gives 400.
			SetField(209000055, GetField(209000007)  * 0.004);
			double tullPosValue = SumFields(209000030, 209000032, 209000033, 209000038, 209000040, 209000043, 209000044, 209000046, 209000049, 209000051, 209000055);
			// This is the net result: positive items minus negative items.
			double tullNetValue = tullPosValue - SumFields(209000031, 209000034, 209000035, 209000036, 209000037, 209000041, 209000042, 209000045, 209000047, 209000048, 209000050);
			// The net is passed to two fields, CTMath.PosValue into 209000060 and
			// CTMath.AbsNegValue into 209000061.
			SetField(209000060, CTMath.PosValue(tullNetValue));
			SetField(209000061, CTMath.AbsNegValue(tullNetValue));
			// Each note field is filled only while its trigger field is non-zero and is emptied
			// otherwise, so a stale note disappears on the next recalculation.
			if (GetField(209000151) != 0)
			{
				SetField( 209000902, "Marknadsvärdet av gjorda uttag ska manuellt läggas in på N3A");
			}
			else
			{
				SetField( 209000902, "");
			}
			
			if ( GetField(209000041) != 0)
			{
				SetField( 209000903, "Ta upp marknadsvärdet på delägarnas N3A kod 803 (ev. 802)");
			}
			else
			{
				SetField( 209000903, "");
			}
			
		}

		/// <summary>
		/// Copies sums from linked forms 197 and 141 into fields 209000044/45 and 209000030/31 and
		/// locks those fields. When a link is absent, the fields are unlocked for manual entry and
		/// keep their value. Each sum covers every connected multiple.
		/// </summary>
		public void GetValuesFromLinkedForms()
		{
			double underskMedKapitaldel = 0;
            double underskUtanKapitaldel = 0;

			if (IsLinked(209, 197))
			{
				SetReadOnlyOnControls(true, true, 209000044, 209000045);

				underskMedKapitaldel += SumFieldsOnAllConnectedMultiples(209, 197, 197000024);
				underskUtanKapitaldel += SumFieldsOnAllConnectedMultiples(209, 197, 197000025);
				
				SetField(209000044, underskMedKapitaldel);
				SetField(209000045, underskUtanKapitaldel);
			}
			else
			{
				SetReadOnlyOnControls(false, false, 209000044, 209000045);
			}

			// The accumulators use +=, so they must be reset before the second block.
			underskUtanKapitaldel = 0;
            underskMedKapitaldel = 0;
			if (IsLinked(209, 141))
			{
				SetReadOnlyOnControls(true, true, 209000030, 209000031);

				underskMedKapitaldel += SumFieldsOnAllConnectedMultiples(209, 141, 141005052);
				underskUtanKapitaldel += SumFieldsOnAllConnectedMultiples(209, 141, 141005053);
				
				SetField(209000030, underskMedKapitaldel);
				SetField(209000031, underskUtanKapitaldel);
			}
			else
			{
				SetReadOnlyOnControls(false, false, 209000030, 209000031);
			}
		}

		/// <summary>
		/// Totals one field across each linked multiple of forms 330, 515, 510 and 505 into
		/// 209000070. It also totals two fields per linked multiple of form 525 into 209000071.
		/// </summary>
		private void GetValuesFromAvskrivningsbilagor()
		{
			long mult;
			double totalAretsAvskrivning = 0;
			double totalUrAvskr = 0;
			bool isLinkedTo330 = false;
			bool isLinkedTo525 = false;

            //avskrivningsbilaga inventarier N4A
			mult = GetFirstMultNoInForm(330);
			for ( ; mult != 0; mult = GetNextMultNoInForm(330, mult))
			{
				if (FormModel.IsLinkedTo(330, mult, 209, 1))
				{
                    isLinkedTo330 = true;
                    double aretsAvskr = GetField(330000173, mult);
					totalAretsAvskrivning += aretsAvskr;
				}
			}
            //avskrivningsbilaga goodwill och omstr. utgifter E20-E30
			mult = GetFirstMultNoInForm(525);
			for ( ; mult != 0; mult = GetNextMultNoInForm(525, mult))
			{
				if (FormModel.IsLinkedTo(525, mult, 209, 1))
				{
                    isLinkedTo525 = true;
                    totalUrAvskr += GetField(525000327, mult) + GetField(525005230, mult);
				}
			}
            //avskrivningsbilaga maskiner N3A
			mult = GetFirstMultNoInForm(515);
			for ( ; mult != 0; mult = GetNextMultNoInForm(515, mult))
			{
				if (FormModel.IsLinkedTo(515, mult, 209, 1))
				{
                    // Forms 515, 510 and 505 set the same flag as form 330. A link from any of
                    // these four forms locks 209000070 and fills it with the combined total.
                    isLinkedTo330 = true;
                    totalAretsAvskrivning += GetField(515000173, mult);
				}
			}
            //avskrivningsbilaga markanl. N3A
			mult = GetFirstMultNoInForm(510);
			for ( ; mult != 0; mult = GetNextMultNoInForm(510, mult))
			{
				if (FormModel.IsLinkedTo(510, mult, 209, 1))
				{
                    isLinkedTo330 = true;
                    totalAretsAvskrivning += GetField(510000181, mult);
				}
			}
            //avskrivningsbilaga byggnader N3A
			mult = GetFirstMultNoInForm(505);
			for ( ; mult != 0; mult = GetNextMultNoInForm(505, mult))
			{
				if (FormModel.IsLinkedTo(505, mult, 209, 1))
				{
                    isLinkedTo330 = true;
                    totalAretsAvskrivning += GetField(505000179, mult);
				}
			}
			if (isLinkedTo330)
			{
				SetReadOnlyOnControl(209000070, true, true);
				SetField(209000070, totalAretsAvskrivning );
			}
			else
			{
				SetReadOnlyOnControl(209000070, false);
			}
			if (isLinkedTo525)
			{
				SetReadOnlyOnControl(209000071, true, true);
				SetField(209000071, totalUrAvskr );
			}
			else
			{
				SetReadOnlyOnControl(209000071, false);
			}
		}

	}
}
