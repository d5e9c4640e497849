/*
 * Worksheet classes for several forms, each derived from WinSkattFormWorksheet and overriding its
 * hooks for form load, form exit, control change, mouse clicks and recalculation. Every hook calls
 * the base implementation first and then adds form-specific work keyed on fixed control numbers.
 * The simple forms only run a person-number check on one control. The K12 pages and P_4_1
 * recompute derived fields in SumAll, which is reached from PreProcessForm and from
 * ProcessControl. When watched results change, SumAll pushes values to linked forms through
 * SumLinkedForms, and clicks on special areas open another form at a chosen field.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Xml.XPath;
using System.Reflection;
using CoreEventManager;
using CoreTableModel;
using CoreFormModel;
using CoreSharedResources.Dialogs;

using WinSkattInfo;
using WinSkattMainClass;
using CoreMainForm;
using CoreCommonTypes;
using CommonWinSkattFunctions;
using CoreConversionManager;

namespace Forms
{
	/// <summary>
	/// Worksheet whose hooks only forward to the base class and return 0, so it behaves exactly
	/// like WinSkattFormWorksheet.
	/// </summary>
	public class P_EGEN_1 : WinSkattFormWorksheet
	{
		public P_EGEN_1(long pageNo, long multNo) : base(pageNo, multNo)
		{
		}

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
			long lControlNo = controlNo;
			return 0;
		}
	}

	
	public class P_KU31_1 : WinSkattFormWorksheet
	{
		public P_KU31_1(long pageNo, long multNo) : base(pageNo, multNo)
		{
		}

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
			long lControlNo = controlNo;
			// Control 423000007 is the only control on this page that gets a person-number check
			// after the base processing.
			if (lControlNo == 423000007L)
			{
				base.CheckPersonNumber(controlNo, 0);
			}
			return 0;
		}

		public override int ProcessRightMouseButtonDown(long controlNo, long choice)
		{
			base.ProcessButtonClicked(controlNo);
			long lControlNo = controlNo;
			return 0;
		}
	}

	
	public class P_KU20_1 : WinSkattFormWorksheet
	{
		public P_KU20_1(long pageNo, long multNo) : base(pageNo, multNo)
		{
		}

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
			long lControlNo = controlNo;
			// Same pattern as P_KU31_1, with control 420000006 as the single person-number field.
			if (lControlNo == 420000006L)
			{
				base.CheckPersonNumber(controlNo, 0);
			}
			return 0;
		}

		public override int ProcessRightMouseButtonDown(long controlNo, long choice)
		{
			base.ProcessButtonClicked(controlNo);
			long lControlNo = controlNo;
			return 0;
		}
	}

	
	public class P_2320_1 : WinSkattFormWorksheet
	{
		public P_2320_1(long pageNo, long multNo) : base(pageNo, multNo)
		{
		}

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
			long lControlNo = controlNo;
			// Same pattern again, with control 421000006 as the single person-number field.
			if (lControlNo == 421000006L)
			{
				base.CheckPersonNumber(controlNo, 0);
			}
			return 0;
		}

		public override int ProcessRightMouseButtonDown(long controlNo, long choice)
		{
			base.ProcessButtonClicked(controlNo);
			long lControlNo = controlNo;
			return 0;
		}
	}

	
	public class P_K12_1 : WinSkattFormWorksheet
	{
		public P_K12_1(long pageNo, long multNo) : base(pageNo, multNo)
		{
		}

		public override int PreProcessForm()
		{
			base.PreProcessForm();
			// SumAll runs before the area transfer so the derived fields are current when the page
			// opens.
			SumAll();
			
			// The second and third arrays carry real form-102 control numbers only when form 102
			// is the main form. Otherwise they are zeros. The first array's values 50, 81 and 54
			// and the form-102 controls appear in the same order as the click mapping in
			// ProcessLeftButtonClicked.
			if (GetMainForm() == 102)
			{
				EvalAreaContentTransfer(206000900U, 206000902U, new long[] {
					0, 
					50, 
					81, 
					54}, new long[] {
					0, 
					102000040, 
					102000057, 
					102000042}, new long[] {
					0, 
					102000040, 
					102000057, 
					102000042});
			}
			else
			{
				EvalAreaContentTransfer(206000900U, 206000902U, new long[] {
					0, 
					50, 
					81, 
					54}, new long[] {
					0, 
					0, 
					0, 
					0}, new long[] {
					0, 
					0, 
					0, 
					0});
			}
			
			// Popupmeny för "Pensionspremier", kolumn 3 och 4
			base.InitializePopupMenu(206000016);
			base.InitializePopupMenu(206000036);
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
			long lControlNo = controlNo;
			switch (lControlNo)
			{
				case 206000002L:
				case 206000004L:
				{
					// Controls 206000002 and 206000004 are validated as person numbers. Neither
					// one triggers a recalculation.
					base.CheckPersonNumber(controlNo, 0);
					break;
				}
				case 206000006L:
				case 206000017L:
				case 206000018L:
				case 206000020L:
				case 206000025L:
				case 206000026L:
				{
					SumAll();
					break;
				}
				case 206000010L:
				case 206000016L:
				case 206000036L:
				{
					// Unlike the cases above, this always calls SumLinkedForms after SumAll, even
					// when SumAll's own change check found nothing to push.
					SumAll();
					SumLinkedForms(102L, 206L);
					break;
				}
			}
			return 0;
		}

		public override int ProcessRightMouseButtonDown(long controlNo, long choice)
		{
			base.ProcessButtonClicked(controlNo);
			long lControlNo = controlNo;
			// Choosing the popup item on one of the two pension-premium cells clears its
			// user-changed flag. It then reruns ProcessControl, so SumAll writes the automatic 5/6
			// value back into the cell and linked forms are updated.
			if (lControlNo == 206000016L || lControlNo == 206000036L)
			{
				base.SetUserChangedField(controlNo, false);
				// Beräkna nu...
				ProcessControl(controlNo);
			}
			return 0;
		}

		public override int ProcessLeftButtonClicked(long controlNo)
		{
			base.ProcessLeftButtonClicked(controlNo);
			
			// Hantera de områden som innehåller funktionalitet
			if((controlNo <= 206000902) && (controlNo >= 206000900))
			{
				long lControlNoFromPage = 0;
				
				switch((controlNo-206000900))
				{
					case 0:
					case 1:
					case 2:
						if(controlNo == 206000900)
							lControlNoFromPage = 102000040; // 50
						else if(controlNo == 206000901)
							lControlNoFromPage = 102000057; // 81
						else
							lControlNoFromPage = 102000042; // 54
						
						WinSkattMain.Instance.ShowForm(102, 0, MainForm.ControlNoToFieldNo(lControlNoFromPage), 1);
						break;
					default:
						break;
				}
			}
			
			return 0;
		}
		
		// Popupmeny för "Pensionspremier", kolumn 3 och 4
		public override string[] ProcessDynamicContextPopUpMenuItems(long controlNo)
		{
			// Returns null for every control except the two popup cells. Those get a single item
			// whose text depends on whether the user has overridden the computed value.
			string[] sItems = null;
			long lControlNo = controlNo;
			
			// Är cellen PP-kol 3 (ledigt) eller PP-kol 4 (ledigt), enligt de tabeller som gäller för kolumn 3 och 4?
			if(lControlNo == 206000016L || lControlNo == 206000036L)
			{
				// Har matte-fältet ändrats av användaren?
				if(IsUserChangedField(controlNo))
				{
					sItems = new String[] {"Koppla på automatiken igen"};
				}
				else
				{
					sItems = new String[] {"Automatiken är påslagen..."};
				}
			}
			
			return sItems;
		}

		public override void SumAll()
		{
			// Captures the old values of 206000039 and 206000036 and the user-changed state of
			// 206000036 before anything is rewritten. The final comparison needs these to decide
			// whether linked forms must be recalculated.
			double fOldPPAmount = base.GetField(206000039U);
			double fOldPPAmountBilaga4 = base.GetField(206000036U);
			bool bWasUserChangedPP_Bilaga4 = base.IsUserChangedField(206000036U);
			
			// A user-entered value in 206000016 is kept. Otherwise it is derived as 5/6 of
			// 206000010, e.g. 60000 gives 50000.
			if(!base.IsUserChangedField(206000016U))
			{
				SetField(206000016U, base.GetField(206000010U) * (5.0D / 6.0D));
			}
			
				
			// The sign of 206000025 minus 206000026 decides which side gets the amount. For
			// example, 100000 - 40000 = 60000 puts 60000 in 206000028 and 206000041, zeros
			// 206000029 and 206000039, and makes 206000036 50000 unless the user changed it.
			double fPLDiff = base.GetField(206000025U) - base.GetField(206000026U);
			
			if(fPLDiff > 0)
			{
				base.SetField(206000028U, fPLDiff);
				base.SetField(206000029U, 0);
				base.SetField(206000039U, 0);
				base.SetField(206000041U, base.GetField(206000028U));

				if(!bWasUserChangedPP_Bilaga4)
				{
					SetField(206000036U, base.GetField(206000041U) * (5.0D / 6.0D));
				}
			}
			else if(fPLDiff < 0)
			{
				SetField(206000028U, 0);
				SetField(206000029U, (CTMath.AbsValue(base.GetField(206000025) - base.GetField(206000026))));
				SetField(206000039U, (base.GetField(206000029U) * (5.0D / 6.0D)));
				base.SetField(206000041U, 0);
				if(!bWasUserChangedPP_Bilaga4)
				{
					base.SetField(206000036U, 0);
				}
			}
			else // fPLDiff == 0
			{
				SetField(206000028U, 0);
				SetField(206000029U, 0);
				SetField(206000039U, 0);
				base.SetField(206000041U, 0);
				if(!bWasUserChangedPP_Bilaga4)
				{
					base.SetField(206000036U, 0);
				}
			}
			
			// Linked forms are recalculated only when one of the two watched results changed. This
			// avoids redundant cascades on every edit.
			if(fOldPPAmount != base.GetField(206000039U, null) || fOldPPAmountBilaga4 != base.GetField(206000036U, null))
			{
				// Uppdatera länkade blanketter
				SumLinkedForms(102L, 206L);
			}
		}
	}

	public class P_K12_2 : WinSkattFormWorksheet
	{
		public P_K12_2(long pageNo, long multNo) : base(pageNo, multNo)
		{
		}

		public override int PreProcessForm()
		{
			base.PreProcessForm();
			
			// Överför namn och personnnummer till formuläret
			base.SetField(206005003U, WinSkattMain.Instance.BasInfo.Name);
			base.SetField(206005004U, WinSkattMain.Instance.BasInfo.PersonNo);
			
			if (GetMainForm() == 102)
			{
				// Same structure as on P_K12_1. The three form-102 controls match, in order, the
				// ones opened by clicks on areas 206005900 to 206005902.
				EvalAreaContentTransfer(206005900U, 206005902U, new long[] {
					0, 
					50, 
					83, 
					64}, new long[] {
					0, 
					102000040, 
					102000064, 
					102000047}, new long[] {
					0, 
					102000040, 
					102000064, 
					102000047});
			}
			else
			{
				EvalAreaContentTransfer(206005900U, 206005902U, new long[] {
					0, 
					50, 
					83, 
					64}, new long[] {
					0, 
					0, 
					0, 
					0}, new long[] {
					0, 
					0, 
					0, 
					0});
			}
			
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
			long lControlNo = controlNo;
			switch (lControlNo)
			{
				case 206005002L:
				case 206005004L:
				{
					CheckPersonNumber(controlNo, 0);
					break;
				}
				case 206005010L:
				case 206005012L:
				case 206005013L:
				case 206005020L:
				case 206005021L:
				case 206005022L:
				case 206005030L:
				case 206005033L:
				case 206005034L:
				case 206005040L:
				case 206005041L:
				case 206005043L:
				case 206005045L:
				{
					SumAll();
					break;
				}
			}
			return 0;
		}

		public override int ProcessRightMouseButtonDown(long controlNo, long choice)
		{
			base.ProcessButtonClicked(controlNo);
			long lControlNo = controlNo;
			return 0;
		}

		public override int ProcessLeftButtonClicked(long controlNo)
		{
			base.ProcessLeftButtonClicked(controlNo);
			
			// Hantera de områden som innehåller funktionalitet
			if((controlNo <= 206005902) && (controlNo >= 206005900))
			{
				long lControlNoFromPage = 0;
				
				switch((controlNo-206005900))
				{
					case 0:
					case 1:
					case 2:
						if(controlNo == 206005900)
							lControlNoFromPage = 102000040; // 50
						else if(controlNo == 206005901)
							lControlNoFromPage = 102000064; // 83
						else
							lControlNoFromPage = 102000047; // 64
						
						WinSkattMain.Instance.ShowForm(102, 0, MainForm.ControlNoToFieldNo(lControlNoFromPage), 1);
						break;
					default:
						break;
				}
			}
			
			return 0;
		}

		public override void SumAll()
		{
			// Old values of the three results watched at the end of SumAll, captured before the
			// recalculation overwrites them.
			double fBasisForAmortConv = GetField(206005023U);
			double fPPMinusSGI = GetField(206005046U);
			double fRedBlSGI = GetField(206005044U);
			
			// Avsättning till expansionsfond
			SetField(206005031U, CTMath.PosValue(GetField(206005030) - 428000.0));
			SetField(206005032U, GetField(206005031));
			// The quotient is only calculated when the divisor is non-zero. When 206005034 is 0,
			// field 206005036 is set to 0.
			if (GetField(206005034) != 0.0)
			{
				SetField(206005036U, GetField(206005032) * GetField(206005033) / GetField(206005034));
			}
			else
			{
				SetField(206005036U, 0);
			}
			// Beräkna nu summan
			SetField(206005012U, GetField(206005036));
			// The total in 206005014 depends on 206005012, which was just set from the quotient,
			// so this order of steps matters.
			SetField(206005014U, ((GetField(206005010) + GetField(206005012)) + GetField(206005013)));
			
			// Beräkna egenavgifter
			SetField(206005021U, (GetField(206005014) * (CTMath.RoundDecimals(4, 0.01155))));
			SetField(206005022U, GetField(206005013));
			
			// Beräkna nu arbetsgivaravgifter 31,42% först efter avdrag för ...
			double fDiff = GetField(206005020) - GetField(206005021) - GetField(206005022);
			
			// ... pensionskostnader
			if (fDiff > 0)
			{
				SetField(206005023U, fDiff);
				SetField(206005024U, 0);
			}
			else if (fDiff < 0)
			{
				SetField(206005023U, 0);
				SetField(206005024U, CTMath.AbsValue(fDiff));
			}
			
			else if(fDiff == 0)
			{
				SetField(206005023U, 0);
				SetField(206005024U, 0);
			}
			
			// Pensionspremier
			double fPPDiff = GetField(206005040) - GetField(206005041) + GetField(206005045);
			
			SetField(206005042U, CTMath.PosValue(fPPDiff));
			SetField(206005046U, CTMath.AbsNegValue(fPPDiff));					
			SetField(206005047U, GetField(206005042)); // Beräkna justerad SGI
			// 206005043 carries the negative-difference amount from 206005024 only while 206005040
			// is non-zero. Otherwise it is 0, which in turn changes the reduced base computed
			// below.
			if (GetField(206005040) != 0.0)
				SetField(206005043U, GetField(206005024)); // Ska bara visas om Löner finns
			else
				SetField(206005043U, 0); // Ska bara visas om Löner finns
			
			// Reducerat underlag SGI
			SetField(206005044U, CTMath.PosValue((GetField(206005047) - GetField(206005043))));

			// Same change-detection rule as on P_K12_1. Linked forms are summed only if at least
			// one of the three watched results differs from its value before recalculation.
			if(fBasisForAmortConv != GetField(206005023L, null) || fPPMinusSGI != GetField(206005046L, null) || fRedBlSGI != GetField(206005044, null))
			{
				// Uppdatera länkade blanketter
				SumLinkedForms(102L, 206L);
			}
			
		}
	}
	
	public class P_4_1 : WinSkattFormWorksheet
	{
		public P_4_1(long pageNo, long multNo) : base(pageNo, multNo)
		{
		}

		public override int PreProcessForm()
		{
			base.PreProcessForm();
			
			// Hantera telefonnummer
			if(WinSkattMain.Instance.BasInfo.TelephoneNo.Length != 0 && EmptyField(140000051, GetMultNo()))
			{
				SetField(140000051, WinSkattMain.Instance.BasInfo.TelephoneNo);
			}
			
			SetRYearFromBasUppg(140000008, 140000009, 1);
			
			SumAll();
			
			// Dubbla taxeringsår = normalår (X på normalår och detta kalkylvärde blir 0).
			if(WinSkattMain.Instance.AppData.IsDubblaTaxeringsAr == null)
			{
				SetField(140000020L, null);
				SetField(140000021L, null);
			}
			else if(WinSkattMain.Instance.AppData.IsDubblaTaxeringsAr == true)
			{
				SetField(140000021L, null);
				SetField(140000020L, "X");
			}
			else // Inte Dubbla taxeringsår
			{
				SetField(140000021L, "X");
				SetField(140000020L, null);
			}
			
			// Sätt upp hyperlänkar för utskrifterna
			SetHyperlinkText(140000901, "BUFS");
			SetHyperlinkText(140000902, "BUFH");
			SetHyperlinkText(140000903, "BUFL");
			SetHyperlinkText(140000905, "BUFI");
			SetHyperlinkText(140000906, "IXTEREN");
			
			// Om dialogrutan för Skatteberäkningsrutan är öppen ska informationen uppdateras
			if(WinSkattMain.Instance.SkatteberakningDialogOpen == true && IsFarProcess == false)
			{
				SkatteberakningMain.Skatteberakning.UpdateComboBoxItems = true;
				SkatteberakningMain.Skatteberakning.Update_Layout = true;
			}
			return 0;
		}

		public override int PrePostProcessForm()
		{
			int nRetValue = base.PrePostProcessForm();
			CoreSharedResources.Dialogs.QuickMessage.ReturnValue oRetVal;
			
			// Post-check...
			if(FormExist(410, 0))
			{
				oRetVal = QuickMessage.Show("Du har lagt upp en 4314 och/eller 4314NY i din deklaration. Dessa blanketter måste du plocka bort när du har en INK4.\nVill du ta bort dem nu?", "", QuickMessage.Type.Question, QuickMessage.Image.Yes);
				
				if(oRetVal == QuickMessage.ReturnValue.Yes)
				{
					WinSkattMain.Instance.DeleteForm(410, 1);
					WinSkattMain.Instance.DeleteTabItemToWorksheet(410, 1);
					WinSkattMain.Instance.DeleteForm(418, 1);
					WinSkattMain.Instance.DeleteTabItemToWorksheet(418, 1);
				}
				else
				{
					nRetValue = 1;
				}
			}
			
			return nRetValue;
		}

		public override int PostProcessForm()
		{
			base.PostProcessForm();
			return 0;
		}

		public override int ProcessControl(long controlNo)
		{
			base.ProcessControl(controlNo);
			
			long lControlNo = controlNo;
			switch(lControlNo)
			{
				case 140000005L:
				{
					CheckPersonNumber(controlNo, 0);
					break;
				}
				case 140000006L:
				case 140000007L:
				{
					// The pairs 140000006/140000007 and 140000020/140000021 are handled as linked
					// checkboxes: the state passed to ToggleCheckBoxStatusX comes from
					// CheckAllNone over both numbers of the pair.
					ToggleCheckBoxStatusX(controlNo, CheckAllNone(7, 6, "OR"));
					break;
				}
				case 140000008L:
				case 140000009L:
				{
					// Both controls of the pair are checked against 140000009.
					CheckRYear(controlNo, 140000009);
					break;
				}
				case 140000020L:
				case 140000021L:
				{
					ToggleCheckBoxStatusX(controlNo, CheckAllNone(21, 20, "OR"));
					break;
				}
				case 140000047L:
				{
					ToggleCheckBoxStatusX(controlNo, CheckAllNone(controlNo));
					break;
				}
			}
			
			// Om dialogrutan för Skatteberäkningsrutan är öppen ska informationen uppdateras
			if(WinSkattMain.Instance.SkatteberakningDialogOpen == true)
			{
				// Uppdatera berakningen
				SkatteberakningMain.Skatteberakning.UpdateBerakning = true;
			}

			return 0;
		}

		public override int ProcessRightMouseButtonDown(long controlNo, long choice)
		{
			base.ProcessButtonClicked(controlNo);
			long lControlNo = controlNo;
			return 0;
		}

		public override int ProcessLeftButtonClicked(long controlNo)
		{
			base.ProcessLeftButtonClicked(controlNo);
			string sHyperlinkText;
			long lControlNoFromPage = 0, lFormNo, lFirstFreeMultNo;
			CoreFormModel.Form oForm;
			bool bFormExist;
			
			// Hantera de områden som innehåller funktionalitet
			if((controlNo <= 140000906) && (controlNo >= 140000901) && (controlNo != 140000904))
			{
				sHyperlinkText = GetHyperlinkText(controlNo);
				lControlNoFromPage = 0;
				// The target form number comes from the hyperlink text. By default the first free
				// multiplicity of that form is opened.
				lFormNo = GetFormNoFromHyperlinkText(sHyperlinkText);
				lFirstFreeMultNo = GetFirstFreeMultNoInForm(lFormNo);
				
				switch((controlNo-140000901))
				{
					case 0:
						lControlNoFromPage = 560000004;
						break;
					case 1:
						lControlNoFromPage = 565000004;
						break;
					case 2:
						lControlNoFromPage = 570000004;
						break;
					case 4:
						lControlNoFromPage = 575000004;
						break;
					case 5:
						lControlNoFromPage = 595000010;
						break;
					default:
						break;
				}
				
				// Hämta ärende
				oForm = FormModel.GetForm(base.FormNo, base.MultNo);
				
				// Om formuläret finns i ärendet finns den eventuellt länkad till flera blanketter...
				bFormExist = base.FormExist(lFormNo, 0);
				// If the target form already exists and is not a main form, the copy linked to
				// this form is opened instead. Failing that, for a multiple form whose first free
				// number is above 1, the first existing copy is opened. For example, with copies 1
				// and 2, copy 1 is opened rather than the free copy 3.
				if(bFormExist == true && CoreInfo.ApplicationInfo.FormInfo.IsMainForm(lFormNo) == false)
				{
					// Hämta huvudblankett (alltså den blankett länkad till denna blankett som ska visas istället i fråga)
					if(FormModel.GetFirstFormLinkedToForm(lFormNo, oForm) != null)
						lFirstFreeMultNo = FormModel.GetFirstFormLinkedToForm(lFormNo, oForm).MultNo;
					else if(CoreInfo.ApplicationInfo.FormInfo.IsMultiple(lFormNo) == true && lFirstFreeMultNo > 1L)
						lFirstFreeMultNo = GetFirstMultNoInForm(lFormNo);
				}
				
				WinSkattMain.Instance.ShowForm(lFormNo, 0, MainForm.ControlNoToFieldNo(lControlNoFromPage), lFirstFreeMultNo);
			}
			
			return 0;
		}

		public override void SumAll()
		{
			// Values from the BUF forms are pulled in first. The link check below then decides
			// whether three fields are filled from form 595.
			SetValuesFromBUF_Forms(140);
			
			// While form 140 is linked to 595, fields 140000110 to 140000112 are made read-only
			// and take the linked values from 595. When there is no link, they are made editable
			// again and keep their own contents.
			if(IsLinked(140, 595))
			{
				SetReadOnlyOnControls(true, true, new long[] { 140000110, 140000111, 140000112 });
				SetField(140000110L, GetLinkValue(140, 595, 595000047));
				SetField(140000111L, GetLinkValue(140, 595, 595000055));
				SetField(140000112L, GetLinkValue(140, 595, 595000060));
			}
			else
			{
				SetReadOnlyOnControls(false, false, new long[] { 140000110, 140000111, 140000112 });
			}
			
			// Om dialogrutan för Skatteberäkningsrutan är öppen ska informationen uppdateras
			if(WinSkattMain.Instance.SkatteberakningDialogOpen == true)
			{
				SkatteberakningMain.Skatteberakning.UpdateBerakning = true;
			}
		}
	}
}
