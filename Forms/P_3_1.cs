/*
 * Fills and maintains a worksheet whose fields are numbered 190000xxx. PreProcessForm sets the
 * tri-state checkbox pair from AppData and copies the telephone number and year fields. It then
 * pulls totals from linked forms 194, 202, 203 and 595 into fields it locks read-only. Editing a
 * control rechecks it, toggles the checkbox pair or flags the open tax-calculation dialog for a
 * rerun. The BUF hyperlinks open a target form, reusing a linked or existing multiple where there
 * is one, and relink it to this form only.
 */
using System;
using CoreInfo;
using CoreMainForm;
using CoreBotManager;
using CoreUtilities;
using CoreFormModel;
using CoreTableModel;
using CoreWarningManager;
using CoreConversionManager;
using CoreImportExport;
using CorePrintEngine;
using CoreFileSerializer;
using CoreCommonTypes;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls;
using CommonWinSkattFunctions;
using WinSkattMainClass;
using CoreSharedResources.Dialogs;

namespace Forms
{
	public class P_3_1 : WinSkattFormWorksheet
	{
		public P_3_1(long pageNo, long multNo)
			: base(pageNo, multNo)
		{
		}

		/// <summary>
		/// Each derived field is filled before base.PreProcessForm runs, and the method always
		/// returns 0.
		/// </summary>
		public override int PreProcessForm()
		{
			// The nullable flag maps onto the two checkboxes: null clears both, true marks only
			// 190000020, and false marks only 190000021, so at most one holds "X".
			if (!WinSkattMain.Instance.AppData.IsDubblaTaxeringsAr.HasValue)
			{
				SetField(190000020, null);
				SetField(190000021, null);
			}
			else if (WinSkattMain.Instance.AppData.IsDubblaTaxeringsAr == true)
			{
				SetField(190000021, null);
				SetField(190000020, "X");
			}
			else
			{
				SetField(190000021, "X");
				SetField(190000020, null);
			}

			// The telephone number is copied only when one exists and the field is still empty, so
			// a number the user typed is not overwritten.
			if (WinSkattMain.Instance.BasInfo.TelephoneNo.Length > 0 && EmptyField(190000072, MultNo))
			{
				SetField(190000072, WinSkattMain.Instance.BasInfo.TelephoneNo);
			}

			SetRYearFromBasUppg(190000010, 190000011, GetMultNo());
			GetValuesFromLinkedForms();
			GetValuesFromIXTEREN();
			SetValuesFromBUF_Forms(190);

			// The link text is what ProcessLeftButtonClicked turns back into a form number, so
			// 190000903 and 190000904 both lead to the same form.
			SetHyperlinkText(190000900, "BUFS");
			SetHyperlinkText(190000901, "BUFH");
			SetHyperlinkText(190000902, "BUFL");
			SetHyperlinkText(190000903, "BUFI");
			SetHyperlinkText(190000904, "BUFI");

			// A running calculation dialog is told to recompute; the combo-box items and layout
			// are refreshed as well only when IsFarProcess is false.
			if (WinSkattMain.Instance.SkatteberakningDialogOpen)
			{
				SkatteberakningMain.Skatteberakning.UpdateBerakning = true;
				if (!IsFarProcess)
				{
					SkatteberakningMain.Skatteberakning.UpdateComboBoxItems = true;
					SkatteberakningMain.Skatteberakning.Update_Layout = true;
				}
			}

			base.PreProcessForm();
			return 0;
		}

		/// <summary>
		/// Starts from the base result and replaces it with 1 only when the user declines to remove
		/// form 410.
		/// </summary>
		public override int PrePostProcessForm()
		{
			int ret = base.PrePostProcessForm();

			if (FormExist(410))
			{
				QuickMessage.ReturnValue rv = QuickMessage.Show("Du har lagt upp en 4314 och/eller 4314NY i din deklaration. Dessa blanketter måste du plocka bort när du har en INK3.\nVill du ta bort dem nu?", "", QuickMessage.Type.YESNO, QuickMessage.Image.INFORMATION);
				if (rv == QuickMessage.ReturnValue.YES)
				{
					// Only multiple 1 of forms 410 and 418 is deleted, each together with its
					// worksheet tab.
					WinSkattMain.Instance.DeleteForm(410, 1);
					WinSkattMain.Instance.DeleteTabItemToWorksheet(410, 1);

					WinSkattMain.Instance.DeleteForm(418, 1);
					WinSkattMain.Instance.DeleteTabItemToWorksheet(418, 1);
				}
				else
				{
					ret = 1;
				}
			}
			return ret;
		}

		public override int PostProcessForm()
		{
			base.PostProcessForm();
			return 0;
		}

		public override int ProcessControl(long controlNo)
		{
			// The base handling runs first for every control; this switch only adds form-specific
			// steps.
			base.ProcessControl(controlNo);

			switch (controlNo)
			{
				case 190000007:
				{
					CheckPersonNumber(controlNo);

					break;
				}

				case 190000008:
				case 190000009:
				case 190000010:
				case 190000011:
				{
					// All four year controls are checked against 190000011, whichever of them
					// changed.
					base.CheckRYear(controlNo, 190000011);

					break;
				}

				case 190000020:
				case 190000021:
				{
					// The checkbox states after the toggle go to DubblaTaxeringsYear, the reverse
					// direction of PreProcessForm, which reads AppData into these boxes.
					base.ToggleCheckBoxStatusX(controlNo, 190000020, 190000021);
					DubblaTaxeringsYear(base.GetXField(190000020, null), base.GetXField(190000021, null));

					break;
				}

        case 190000031: //næringsverksamhet
        case 190000033:
        case 190000036:
        case 190000037:
        case 190000039:
        case 190000041:
        case 190000042:
				case 190000094:
				case 190000104:
				case 190000112:
				case 190000140:
				case 190000144:
				case 190000146:
				case 190000147:
				case 190000150:
				case 190000160:
				case 190000170:
				{
					// These amounts feed the tax calculation, so an edit only marks it for a rerun
					// when its dialog is open.
					if (WinSkattMain.Instance.SkatteberakningDialogOpen)
					{
						SkatteberakningMain.Skatteberakning.UpdateBerakning = true;
					}
					break;
				}
        case 190000043: //avregnad sf.skatt
        {
          // The typed value is rewritten through CTMath.PosValue before the dialog is flagged, so
          // the calculation sees the rewritten amount.
          base.SetField(190000043, CTMath.PosValue(base.GetField(190000043)));
          if (WinSkattMain.Instance.SkatteberakningDialogOpen)
          {
            SkatteberakningMain.Skatteberakning.UpdateBerakning = true;
          }
          break;
        }
			}

			return 0;
		}

		public override int ProcessLeftButtonClicked(long controlNo)
		{
			base.ProcessLeftButtonClicked(controlNo);

			switch (controlNo)
			{
				case 190000900:
				case 190000901:
				case 190000902:
				case 190000903:
				case 190000904:
				{
					string hyperlinkText = GetHyperlinkText(controlNo);
					long toShowControlNo = 0;
					bool toLink = true;
					long toAddFormNo = GetFormNoFromHyperlinkText(hyperlinkText);
					// The first free multiple is the default, which would create a new instance of
					// the target form.
					long toAddMultNo = GetFirstFreeMultNoInForm(toAddFormNo);

					Form thisForm = FormModel.GetForm(FormNo, MultNo);
					bool formExist = FormExist(toAddFormNo);

					// For an existing, non-main form, a multiple already linked to this form wins;
					// otherwise, e.g. when the first free number is 3, the first existing multiple
					// is opened instead of a new one.
					if (formExist && !ApplicationInfo.FormInfo.IsMainForm(toAddFormNo))
					{
						if (FormModel.GetFirstFormLinkedToForm(toAddFormNo, thisForm) != null)
						{
							toAddMultNo = FormModel.GetFirstFormLinkedToForm(toAddFormNo, thisForm).MultNo;
						}
						else if (ApplicationInfo.FormInfo.IsMultiple(toAddFormNo) && toAddMultNo > 1)
						{
							toAddMultNo = GetFirstMultNoInForm(toAddFormNo);
						}
					}
					// The field to focus depends on the link; both 190000903 and 190000904 focus
					// 575000004.
					switch (controlNo)
					{
						case 190000900:
							{
								toShowControlNo = 560000004;
								break;
							}

						case 190000901:
							{
								toShowControlNo = 565000004;
								break;
							}

						case 190000902:
							{
								toShowControlNo = 570000004;
								break;
							}

						case 190000903:
						case 190000904:
							{
								toShowControlNo = 575000004;
								break;
							}
					}

					WinSkattMain.Instance.ShowForm(toAddFormNo, 0, MainForm.ControlNoToFieldNo(toShowControlNo), toAddMultNo);


					// toLink is always true, so after showing the form its links are replaced by a
					// single link to this form; if no model exists for that multiple, linking is
					// skipped.
					if (toLink)
					{
						Form frmModel = FormModel.GetForm(toAddFormNo, toAddMultNo);
						if (frmModel != null)
						{
							frmModel.RemoveAllLinks();
							frmModel.AddLink(thisForm);
						}
					}

					break;
				}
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
		/// When form 595 is linked, four fields become read-only computed totals; otherwise they
		/// are unlocked and keep whatever value they hold.
		/// </summary>
		void GetValuesFromIXTEREN()
		{
			if (IsLinked(190, 595))
			{
				SetReadOnlyOnControls(true, true, 190000036, 190000037, 190000039, 190000043);

				double summaNetto = 0;
				double summaNetto2 = 0;
				long multNo;
				// Walks every multiple of form 595 until GetNextMultNoInForm returns 0, summing
				// only multiples linked to multiple 1 of this form.
				for (multNo = GetFirstMultNoInForm(595); multNo != 0; multNo = GetNextMultNoInForm(595, multNo))
				{
					if (FormModel.IsLinkedTo(595, multNo, 190, 1))
					{
						double value = GetField(595000047, multNo);
						// Zero and positive amounts go to the first sum, negative ones through
						// AbsNegValue to the second; values 100, -30 and 50 give 150 in the first
						// sum and AbsNegValue(-30) in the second.
						if (value >= 0)
						{
							summaNetto += value;
						}
						else
						{
							summaNetto2 += CTMath.AbsNegValue(value);
						}
					}
				}

				double summaAv = GetLinkValue(190, 595, 595000055);
				double summaEgen = GetLinkValue(190, 595, 595000193);

				SetField(190000036, summaNetto); //eget anställda (340)
				SetField(190000043, summaNetto2); //avregnad särskild löneskatt (350)
				SetField(190000037, summaAv); //personal (330)
				SetField(190000039, summaEgen); //egenavgifter (329)
			}
			else
			{
				SetReadOnlyOnControls(false, false, 190000036, 190000037, 190000039, 190000043);
			}
		}

		private void GetValuesFromLinkedForms()
		{
			double summaRantekostnader = 0;
			double summaIackOver100TKR = 0;
			
			if (IsLinked(190, 194))
			{
				SetReadOnlyOnControls(true, true, 190000041, 190000042);

				bool showZero1 = false;
				bool showZero2 = false;

				// Show-zero is read from multiple 1 of form 194 only, while the sums below cover
				// every connected multiple.
				showZero1 = IsShowZero(194000049, 1);
				showZero2 = IsShowZero(194000100, 1);

				if (showZero1)
				{
					SetShowZero(true, 190000041);
				}
				else
				{
					SetShowZero(false, 190000041);
				}

				if (showZero2)
				{
					SetShowZero(true, 190000042);
				}
				else
				{
					SetShowZero(false, 190000042);
				}

				summaRantekostnader = SumFieldsOnAllConnectedMultiples(190, 194, 194000049);
				summaIackOver100TKR += SumFieldsOnAllConnectedMultiples(190, 194, 194000100);

				SetField(190000041, summaRantekostnader); //regel 153 //räntekostnader
				SetField(190000042, summaIackOver100TKR); //regel 156 //iån. av den del som överstiger 100 kkr
				
			}
			else
			{
				SetReadOnlyOnControls(false, false, 190000041, 190000042);
			}


			double summaRantekostnaderVar = 0;
			double summaLigander = 0;
			double summaRantekostnaderEgna = 0;
			double summaLigander2 = 0;
			bool ser202 = false;
			bool ser203 = false;

			// Forms 202 and 203 are read only at multiple 1, and only when that multiple is linked
			// to this form.
			if (FormModel.IsLinkedTo(202, 1, 190, 1))
			{
				ser202 = true;
				summaRantekostnaderVar += GetField(202000040, 1);
				summaLigander += GetField(202000041, 1);
			}

			if (FormModel.IsLinkedTo(203, 1, 190, 1))
			{
				ser203 = true;
				summaRantekostnaderEgna += GetField(203000050, 1);
				summaLigander2 += GetField(203000051, 1);
			}

			// When both are linked, form 203 takes precedence and the form 202 values are ignored;
			// with neither linked, the two fields are unlocked and keep their last values.
			if (ser203)
			{
				SetReadOnlyOnControls(true, true, 190000031, 190000033);
				SetField(190000031, summaRantekostnaderEgna); //regel 152 //varav räntekostn. för egna ligander
				SetField(190000033, summaLigander2); //regel 155 //varav ligändar
			}
			else
				if (ser202)
				{
					SetReadOnlyOnControls(true, true, 190000031, 190000033);
					SetField(190000031, summaRantekostnaderVar); //regel 152 //varav räntekostn. för egna ligander
					SetField(190000033, summaLigander); //regel 155 //varav ligändar	
				}
				else
				{
					SetReadOnlyOnControls(false, false, 190000031, 190000033);
				}
		}

	}
}
