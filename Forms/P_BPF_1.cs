/*
 * Holds worksheet pages built on WinSkattFormWorksheet, and only P_BPF_1 has its own logic; the
 * P_SSD and P_BSNE classes just defer to their base. P_BPF_1 recalculates through SumAll and then
 * SetPFond, both on preprocessing and after edits to the listed amount controls. SumAll first
 * pulls values from a linked NE (187) or N3A (196) copy that CheckIfLinked finds. When totals
 * change, forms 185 or 660 are rebuilt through CreateTemplateForm and summed again. Right-clicks
 * fill the fund field or open NE or N3A.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using CoreMainForm;
using CoreCommonTypes;
using CoreSharedResources;
using CoreSharedResources.Dialogs;
using CommonWinSkattFunctions;
using WinSkattMainClass;
using CoreUtilities;
using CoreInfo;

namespace Forms
{
	/// <summary>
	/// Worksheet for form 730. It keeps 730000005 to 730000009 and the row columns consistent,
	/// mirrors linked NE or N3A values while 730000920 is set, and warns when reversed amounts
	/// exceed their limits.
	/// </summary>
	public class P_BPF_1 : WinSkattFormWorksheet
	{
		public P_BPF_1(long pageNo, long multNo) : base(pageNo, multNo) {}
		public override int PreProcessForm()
		{
			base.PreProcessForm();

			// SumAll runs first so that SetPFond distributes an already capped, and possibly
			// father-supplied, 730000006.
			SumAll();
			SetPFond();
			
			// A copy linked to any N3A copy can't keep 730000921 set, so it is cleared here
			// without a message, unlike in ProcessControl.
			if (IsXSet(730000921))
				for (long tempMultNo = GetFirstMultNoInForm(196); tempMultNo != 0; tempMultNo = GetNextMultNoInForm(196, tempMultNo))
					if (FormModel.IsLinkedTo(730, GetMultNo(), 196, tempMultNo))
						SetCheckBoxStatus(730000921, false);

			// ProcessRightMouseButtonDown splits this text on '/', so its two parts must stay in
			// the same order as the two menu labels built below: choice 1 maps to the first part,
			// any other choice to the second.
			SetHyperlinkText(730000902, "NE/N3A");


			string firstText;
			// Each label switches between create and go-to depending on whether any copy of form
			// 187 or 196 exists.
			if (!FormExist(187)) { firstText = "Skapa ny bilaga NE"; } else { firstText = "Gå till bilaga NE"; }
			string secondText;
			if (!FormExist(196)) { secondText = "Skapa ny bilaga N3A"; } else { secondText = "Gå till bilaga N3A"; }

			InitializePopupMenu(0, 0, ToArray(firstText, secondText), true, 730000902);
			InitializePopupMenu(730000008);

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

			// Every amount branch reruns the whole SumAll and SetPFond pass instead of updating
			// single dependent fields.
			switch (controlNo)
			{
				case 730000005: // in bokförd värde
				case 730000006: // avsättning i år
				case 730000007:
				case 730000008: // fond
				case 730000015:
				case 730000016:
				case 730000024:
				case 730000025:
				case 730000026:
				case 730000027:
				case 730000028:
				case 730000029:
				case 730000030:
				case 730000031:
				case 730000032:
				case 730000033:
				case 730000034:
				case 730000035:
				case 730000051:
				case 730000052:
					{
						SumAll();
						SetPFond();
						break;
					}
				case 730000011:
				case 730000012:
				case 730000013:
				case 730000014:
				case 730000050:
					{
						SumAll();
						SetPFond();
						// Changes to these rows also feed form 660. Its first copy, when present,
						// is rebuilt from its first page and summed again; the as-cast result is
						// used directly, so form 660 must map to a WinSkattFormWorksheet subclass.
						if (FormExist(660))
						{
							CoreFormModel.Form aForm = FormModel.GetForm(660, 1);
							WinSkattFormWorksheet winForm = WinSkattMain.Instance.CreateTemplateForm(aForm.GetFirstPageNo(), aForm.MultNo) as WinSkattFormWorksheet;
							winForm.PreProcessForm();
							winForm.SumAll();
						}

						break;
					}
				case 730000920: // Ändringsruta
					{
						// When unchecked, the three amounts become editable and the fund box gets
						// an opaque blue border (ARGB 255, 0, 0, 255). When checked, they are made
						// read-only again so SumAll can reload them from the father form.
						if(!IsXSet(730000920)) 
						{
							SetReadOnlyOnControls(false, false, 730000005, 730000006, 730000008);
							TextBox fondTextBox = GetControlObject(730000008) as TextBox;
							if (fondTextBox != null)
							{
								fondTextBox.BorderBrush = new
								System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0,0, 255));
								UpdateCtrls();
							}
						}
						else 
						{
							SetReadOnlyOnControls(true, true, 730000005, 730000006, 730000008);
						}
						
						SumAll();
						SetPFond();
						break;
					}
				case 730000921: // Specifikationsruta bilaga N3A
					{
						// Each linked N3A copy clears the box and shows the warning, so several
						// linked copies show it several times.
						if (IsXSet(730000921))
							for (long tempMultNo = GetFirstMultNoInForm(196); tempMultNo != 0; tempMultNo = GetNextMultNoInForm(196, tempMultNo))
								if (FormModel.IsLinkedTo(730, GetMultNo(), 196, tempMultNo))
								{
									SetCheckBoxStatus(730000921, false);
									QuickMessage.Show("BPF är kopplad till N3A, överföring till BRE är ej möjlig.", "BL Skatt 2013.5.107", QuickMessage.Type.OK, QuickMessage.Image.Warning, false, "");
								}
						break;
					}
				default:
					break;
			}
			return 0;
		}
		public override int ProcessRightMouseButtonDown(long controlNo, long choice)
		{
			base.ProcessButtonClicked(controlNo);

			switch (controlNo)
			{
				case 730000008:
					// Only applies while values aren't taken from a linked form: 008 gets 0.3
					// times CTMath.PosValue of 007, rounded, and 009 and 062 are derived from it.
					if(!IsXSet(730000920))
					{
						SetField(730000008, CTMath.Round(CTMath.PosValue(GetField(730000007)) * 0.3));
						SetField(730000009, CTMath.PosValue(GetField(730000007) - GetField(730000008)));
						SetField(730000062, GetField(730000008));
					}
					// ProcessControl then reruns SumAll and SetPFond with the new fund value.
					ProcessControl(controlNo);
					break;
				case 730000902:
					{
						// With the text "NE/N3A" set in PreProcessForm, index 0 is NE and index 1
						// is N3A. The control numbers chosen here pick the field the target form
						// opens at.
						string[] splitString = GetHyperlinkText(controlNo).Split(new char[] { '/' });
						long formControlField = 0;
						long formNo = 0;
						if (choice == 1)
						{
							formControlField = 187000010;
							formNo = GetFormNoFromHyperlinkText(splitString[0]);
						}
						else
						{
							formControlField = 196000001;
							formNo = GetFormNoFromHyperlinkText(splitString[1]);
						}
						// By default the first free copy opens. For an existing non-main form, the
						// copy linked to this one is preferred; failing that, a multiple form
						// whose first free copy is above 1 opens its first existing copy.
						long multNo = GetFirstFreeMultNoInForm(formNo);
						CoreFormModel.Form aForm = FormModel.GetForm(FormNo, MultNo);
						bool exist = FormExist(formNo);
						if (exist && !ApplicationInfo.FormInfo.IsMainForm(formNo))
						{
							if (FormModel.GetFirstFormLinkedToForm(formNo, aForm) != null)
								multNo = FormModel.GetFirstFormLinkedToForm(formNo, aForm).MultNo;
							else if (ApplicationInfo.FormInfo.IsMultiple(formNo) && multNo > 1)
								multNo = GetFirstMultNoInForm(formNo);
						}
						WinSkattMain.Instance.ShowForm(formNo, 0, MainForm.ControlNoToFieldNo(formControlField), multNo);
						break;
					}
			}
			return 0;
		}

		/// <summary>
		/// Sets the ref values only when the main form is 102 and a link is found; otherwise they
		/// stay as passed, so callers initialise them first. Only the first NE copy is tested, but
		/// every N3A copy is, so a linked N3A overrides NE and the last linked N3A wins.
		/// </summary>
		public void CheckIfLinked(ref long fatherForm, ref long fatherMultNo, ref bool hasFather)
		{
			if (GetMainForm() == 102)
			{
				long formNoNE = 187;
				long multNoNE = GetFirstMultNoInForm(formNoNE);
				if (multNoNE != 0)
					if (FormModel.IsLinkedTo(730, GetMultNo(), formNoNE, multNoNE))
					{
						fatherForm = formNoNE;
						fatherMultNo = multNoNE;
						hasFather = true;
					}

				long formNoN3A = 196;
				long multNoN3A = GetFirstMultNoInForm(formNoN3A);
				while (multNoN3A != 0)
				{
					if (FormModel.IsLinkedTo(730, GetMultNo(), formNoN3A, multNoN3A))
					{
						fatherForm = formNoN3A;
						fatherMultNo = multNoN3A;
						hasFather = true;
					}
					multNoN3A = GetNextMultNoInForm(formNoN3A, multNoN3A);
				}
			}
		}
		/// <summary>
		/// Keeps controlNo1 at MinValue(value, controlNo2) unless the user has changed it. A user
		/// value is discarded when it is negative, above value or above controlNo2: for example, 40
		/// against a value of 30 is reset and recalculated.
		/// </summary>
		public void SetDefaultValue(long controlNo1, long controlNo2, double value)
		{
			if (GetField(controlNo1) < 0 || GetField(controlNo1) > value || GetField(controlNo2) < GetField(controlNo1))
				SetUserChangedField(controlNo1, false);
			if (!IsUserChangedField(controlNo1))
				SetField(controlNo1, CTMath.MinValue(value, GetField(controlNo2)));
		}
		/// <summary>
		/// Spreads 730000006 over rows 024 to 028 and then 051, in that order. Each default is what
		/// the earlier rows left over, capped by its own row of 016, 011, 012, 013, 014 and 050.
		/// Remaining balances and the three column totals follow.
		/// </summary>
		public void SetPFond()
		{
			// The old totals are kept so that form 185 is recalculated only when 015 or 035
			// actually changes.
			double aOldRakSumma = GetField(730000015);
			double aOldNyPeriodSumma = GetField(730000035);

			SetDefaultValue(730000024, 730000016, CTMath.PosValue(GetField(730000006)));
			SetDefaultValue(730000025, 730000011, CTMath.PosValue(GetField(730000006) - GetField(730000024)));
			SetDefaultValue(730000026, 730000012, CTMath.PosValue(GetField(730000006) - GetField(730000024) - GetField(730000025)));
			SetDefaultValue(730000027, 730000013, CTMath.PosValue(GetField(730000006) - GetField(730000024) - GetField(730000025) - GetField(730000026)));
			SetDefaultValue(730000028, 730000014, CTMath.PosValue(GetField(730000006) - GetField(730000024) - GetField(730000025) - GetField(730000026) - GetField(730000027)));
			SetDefaultValue(730000051, 730000050, CTMath.PosValue(GetField(730000006) - GetField(730000024) - GetField(730000025) - GetField(730000026) - GetField(730000027) - GetField(730000028)));

			// Remaining balance per row is the opening balance less the reversal. It uses Diff for
			// the first three rows, PosValue for 013 and plain subtraction for 014 and 050.
			SetField(730000030, Diff(730000016, 730000024));
			SetField(730000031, Diff(730000011, 730000025));
			SetField(730000032, Diff(730000012, 730000026));
			SetField(730000033, CTMath.PosValue(GetField(730000013) - GetField(730000027)));
			SetField(730000034, GetField(730000014) - GetField(730000028));
			SetField(730000052, GetField(730000050) - GetField(730000051));
			// 062 mirrors 008 before the totals are formed, so 035 includes the fund value.
			SetField(730000062, GetField(730000008));

			// The column totals also include 060, 061 and 062, which sit outside the reversal
			// cascade.
			SetField(730000015, SumFields(730000016, 730000011, 730000012, 730000013, 730000014, 730000050, 730000060));
			SetField(730000029, SumFields(730000024, 730000025, 730000026, 730000027, 730000028, 730000051, 730000061));
			SetField(730000035, SumFields(730000030, 730000031, 730000032, 730000033, 730000034, 730000052, 730000062));

			if (aOldRakSumma != GetField(730000015) || aOldNyPeriodSumma != GetField(730000035))
			{
				// Only the first copy of form 185 is refreshed, built from its first page, and it
				// must map to a WinSkattFormWorksheet subclass.
				if (FormExist(185, 1))
				{
					CoreFormModel.Form aForm = FormModel.GetForm(185, 1);
					WinSkattFormWorksheet winForm = WinSkattMain.Instance.CreateTemplateForm(aForm.GetFirstPageNo(), aForm.MultNo) as WinSkattFormWorksheet;
					winForm.PreProcessForm();
					winForm.SumAll();
				}
			}
		}

		public override void SumAll()
		{
			
			bool hasFather = false;
			long fatherForm = 0; 
			long fatherMultNo = 0;
			CheckIfLinked(ref fatherForm, ref fatherMultNo, ref hasFather);

			if (hasFather)
			{
				// A nonzero 060 is written to the father copy's field (187005042 or 196000041) and
				// then cleared, so it is transferred only once.
				if (GetField(730000060) != 0)
				{
					if (fatherForm == 187)
						SetField(187005042, GetField(730000060), fatherMultNo);
					else if (fatherForm == 196)
						SetField(196000041, GetField(730000060), fatherMultNo);
					SetField(730000060, 0);
				}
			}

			// Outside IsFarProcess, a nonzero 060 is cleared even when there is no father.
			if (!IsFarProcess)
			{
				if(GetField(730000060) != 0) 
					SetField(730000060, 0);
			}


			// When linked and checked, the three fields are read-only and refreshed from the
			// father; for NE, 005 is 187005037 minus 187005040 plus 187005041.
			if (hasFather && IsXSet(730000920))
			{
				SetReadOnlyOnControls(true, true, 730000005, 730000006, 730000008);
				switch (fatherForm)
				{
						
					case 187: // NE
						SetField(730000005, GetField(187005037, fatherMultNo) - GetField(187005040, fatherMultNo) + GetField(187005041, fatherMultNo));
						SetField(730000006, GetField(187005042, fatherMultNo));
						SetField(730000008, GetField(187005050, fatherMultNo));
						break;
					case 196: // N3A
						SetField(730000005, GetField(196000052, fatherMultNo));
						SetField(730000006, GetField(196000041, fatherMultNo));
						SetField(730000008, GetField(196000038, fatherMultNo));
						break;
				}
			}
			else 
			{
				SetReadOnlyOnControls(false, false, 730000005, 730000006, 730000008);
				TextBox fondTextBox = GetControlObject(730000008) as TextBox;
				if (fondTextBox != null)
				{
					fondTextBox.BorderBrush = new
					System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 0, 255));
					UpdateCtrls();
				}
			}


			
			double sum = 0;
			// 006 may not exceed the sum of the opening balances: with balances totalling 500 and
			// 006 at 700, 006 becomes 500.
			if(GetField(730000006) > SumFields(730000016, 730000011, 730000012, 730000013, 730000014, 730000050))
				SetField(730000006, SumFields(730000016, 730000011, 730000012, 730000013, 730000014, 730000050));

			SetField(730000007, GetField(730000005) + GetField(730000006));
			// 017 holds the same rounded 0.3 figure that the right-click action writes into 008.
			SetField(730000017, CTMath.Round(CTMath.PosValue(GetField(730000007)) * 0.3));
			SetField(730000009, CTMath.PosValue(GetField(730000007) - GetField(730000008)));
			SetField(730000062, GetField(730000008));

			// Each step adds the next row to a running sum. If the sum exceeds 006, the total
			// warning shows; otherwise the row alone is compared with its opening balance. With
			// non-negative later rows, an excess in 024 repeats the total warning at every step.
			if(GetField(730000024) > GetField(730000006))
				QuickMessage.Show("Totalt återfört belopp överstiger återföringen enligt beräkningen ovan.", QuickMessage.Image.Warning);
			else if (GetField(730000024) > GetField(730000016))
				QuickMessage.Show("Återfört belopp överstiger den ingående balansen för det aktuella året.", QuickMessage.Image.Warning);
			sum = GetField(730000024) + GetField(730000025);
			if (sum > GetField(730000006))
				QuickMessage.Show("Totalt återfört belopp överstiger återföringen enligt beräkningen ovan.", QuickMessage.Image.Warning);
			else if (GetField(730000025) > GetField(730000011))
				QuickMessage.Show("Återfört belopp överstiger den ingående balansen för det aktuella året.", QuickMessage.Image.Warning);
			sum = GetField(730000024) + GetField(730000025) + GetField(730000026);
			if (sum > GetField(730000006))
				QuickMessage.Show("Totalt återfört belopp överstiger återföringen enligt beräkningen ovan.", QuickMessage.Image.Warning);
			else if (GetField(730000026) > GetField(730000012))
				QuickMessage.Show("Återfört belopp överstiger den ingående balansen för det aktuella året.", QuickMessage.Image.Warning);
			sum = GetField(730000024) + GetField(730000025) + GetField(730000026) + GetField(730000027);
			if (sum > GetField(730000006))
				QuickMessage.Show("Totalt återfört belopp överstiger återföringen enligt beräkningen ovan.", QuickMessage.Image.Warning);
			else if (GetField(730000027) > GetField(730000013))
				QuickMessage.Show("Återfört belopp överstiger den ingående balansen för det aktuella året.", QuickMessage.Image.Warning);
			sum = GetField(730000024) + GetField(730000025) + GetField(730000026) + GetField(730000027) + GetField(730000028);
			if (sum > GetField(730000006))
				QuickMessage.Show("Totalt återfört belopp överstiger återföringen enligt beräkningen ovan.", QuickMessage.Image.Warning);
			else if (GetField(730000028) > GetField(730000014))
				QuickMessage.Show("Återfört belopp överstiger den ingående balansen för det aktuella året.", QuickMessage.Image.Warning);
			sum = GetField(730000024) + GetField(730000025) + GetField(730000026) + GetField(730000027) + GetField(730000028) + GetField(730000051);
			if (sum > GetField(730000006))
				QuickMessage.Show("Totalt återfört belopp överstiger återföringen enligt beräkningen ovan.", QuickMessage.Image.Warning);
			else if (GetField(730000051) > GetField(730000050))
				QuickMessage.Show("Återfört belopp överstiger den ingående balansen för det aktuella året.", QuickMessage.Image.Warning);

		}
		/// <summary>
		/// Returns the one-item menu for 730000008 and null for any other control.
		/// </summary>
		public override string[] ProcessDynamicContextPopUpMenuItems(long controlNo)
		{
			string[] aList = null;
			switch (controlNo)
			{
				case 730000008:
					aList = (new string[]{"Sätt maximal periodiseringsfond"});
					break;
			}
			return aList;
		}
	}
	/// <summary>
	/// Pass-through page: each override calls its base and returns 0, and right-clicks go to
	/// base.ProcessButtonClicked with no case handled.
	/// </summary>
	public class P_SSD_1 : WinSkattFormWorksheet
	{
		public P_SSD_1(long pageNo, long multNo) : base(pageNo, multNo) {}
		public override int PreProcessForm()
		{
			base.PreProcessForm();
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
		public override int ProcessRightMouseButtonDown(long controlNo, long choice)
		{
			base.ProcessButtonClicked(controlNo);
			switch (controlNo)
			{
			}
			return 0;
		}
	}
	public class P_SSD_2 : WinSkattFormWorksheet
	{
		public P_SSD_2(long pageNo, long multNo) : base(pageNo, multNo) {}
		public override int PreProcessForm()
		{
			base.PreProcessForm();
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
		public override int ProcessRightMouseButtonDown(long controlNo, long choice)
		{
			base.ProcessButtonClicked(controlNo);
			switch (controlNo)
			{
			}
			return 0;
		}
	}
	public class P_SSD_3 : WinSkattFormWorksheet
	{
		public P_SSD_3(long pageNo, long multNo) : base(pageNo, multNo) {}
		public override int PreProcessForm()
		{
			base.PreProcessForm();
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
		public override int ProcessRightMouseButtonDown(long controlNo, long choice)
		{
			base.ProcessButtonClicked(controlNo);
			switch (controlNo)
			{
			}
			return 0;
		}
	}
	public class P_SSD_4 : WinSkattFormWorksheet
	{
		public P_SSD_4(long pageNo, long multNo) : base(pageNo, multNo) {}
		public override int PreProcessForm()
		{
			base.PreProcessForm();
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
		public override int ProcessRightMouseButtonDown(long controlNo, long choice)
		{
			base.ProcessButtonClicked(controlNo);
			switch (controlNo)
			{
			}
			return 0;
		}
	}
	public class P_SSD_5 : WinSkattFormWorksheet
	{
		public P_SSD_5(long pageNo, long multNo) : base(pageNo, multNo) {}
		public override int PreProcessForm()
		{
			base.PreProcessForm();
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
		public override int ProcessRightMouseButtonDown(long controlNo, long choice)
		{
			base.ProcessButtonClicked(controlNo);
			switch (controlNo)
			{
			}
			return 0;
		}
	}
	/// <summary>
	/// Same pass-through shape as P_SSD_1, used for the P_BSNE pages.
	/// </summary>
	public class P_BSNE_1 : WinSkattFormWorksheet
	{
		public P_BSNE_1(long pageNo, long multNo) : base(pageNo, multNo) {}
		public override int PreProcessForm()
		{
			base.PreProcessForm();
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
		public override int ProcessRightMouseButtonDown(long controlNo, long choice)
		{
			base.ProcessButtonClicked(controlNo);
			switch (controlNo)
			{
			}
			return 0;
		}
	}
	public class P_BSNE_2 : WinSkattFormWorksheet
	{
		public P_BSNE_2(long pageNo, long multNo) : base(pageNo, multNo) {}
		public override int PreProcessForm()
		{
			base.PreProcessForm();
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
		public override int ProcessRightMouseButtonDown(long controlNo, long choice)
		{
			base.ProcessButtonClicked(controlNo);
			switch (controlNo)
			{
			}
			return 0;
		}
	}
	/// <summary>
	/// Last pass-through page; behaviour would go into its empty switch or a SumAll override.
	/// </summary>
	public class P_BSNE_3 : WinSkattFormWorksheet
	{
		public P_BSNE_3(long pageNo, long multNo) : base(pageNo, multNo) { }
		public override int PreProcessForm()
		{
			base.PreProcessForm();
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
