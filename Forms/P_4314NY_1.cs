/*
 * Drives page 1 of form 418. On open it fills the year, name, address and person number from the
 * application's base info, recomputes totals through the inherited SumAll, and builds a three-item
 * popup on hyperlink control 418000900 whose labels reflect whether forms 661, 662 and 414 exist.
 * ProcessControl checks one field against a fixed set of values and keeps one field equal to the
 * sum of three others. The right-click and left-click handlers open an instance of the form named
 * in the hyperlink text, reusing a linked or existing instance where one is found.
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
	public class P_4314NY_1 : P_4314NY
	{
		public P_4314NY_1(long pageNo, long multNo)
			: base(pageNo, multNo)
		{
		}
		public override int PreProcessForm()
		{
			base.PreProcessForm();
			// The year is set only until the user edits it, but the control is locked in either
			// case.
			if (!IsUserChangedField(418000001))
			{
				SetBeskattningsAr(418000001, true);
			}
			SetReadOnlyOnControl(418000001, true, true);
			SetField(418000010, WinSkattMain.Instance.BasInfo.Name);
			// Without a street address the line starts at the zip code, so no leading comma and
			// space appear.
			if (WinSkattMain.Instance.BasInfo.StreetAdress.Length != 0)
			{
				SetField(418000011, WinSkattMain.Instance.BasInfo.StreetAdress + ", " + WinSkattMain.Instance.BasInfo.ZipCode + " " + WinSkattMain.Instance.BasInfo.City);
			}
			else
			{
				SetField(418000011, WinSkattMain.Instance.BasInfo.ZipCode + " " + WinSkattMain.Instance.BasInfo.City);
			}
			SetField(418000012, WinSkattMain.Instance.BasInfo.PersonNo);
			// The right-click handler splits this text on '/' and indexes it by popup choice, so
			// its order must match the three menu items built below.
			SetHyperlinkText(418000900, "BN/BNM/4315");
			// SumAll comes after the year is set because it branches on field 418000001.
			SumAll();
			string popupMenuItem1 = "";
			// Each label switches between creating and going to the form, depending on whether
			// form 661, 662 or 414 exists.
			if (!FormExist(661, 0))
			{
				popupMenuItem1 = "Skapa ny bilaga BN";
			}
			else
			{
				popupMenuItem1 = "Gå till bilaga BN";
			}
			string popupMenuItem2 = "";
			if (!FormExist(662, 0))
			{
				popupMenuItem2 = "Skapa ny bilaga BNM";
			}
			else
			{
				popupMenuItem2 = "Gå till bilaga BNM";
			}
			string popupMenuItem3 = "";
			if (!FormExist(414, 0))
			{
				popupMenuItem3 = "Skapa ny bilaga 4315";
			}
			else
			{
				popupMenuItem3 = "Gå till bilaga 4315";
			}
			InitializePopupMenu(0, 0, ToArray(popupMenuItem1, popupMenuItem2, popupMenuItem3), true, 418000900);
			if (WinSkattMain.Instance.SkatteberakningDialogOpen)
			{
				SkatteberakningMain.Skatteberakning.UpdateComboBoxItems = true;
				SkatteberakningMain.Skatteberakning.Update_Layout = true;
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
			switch (controlNo)
			{
				case 418000061:
					{
						// Any value other than 1, 7, 14, 30, 60 or 90 is reset to 7 with a
						// warning; for example, 45 becomes 7.
						if (GetField(controlNo) != 7 && GetField(controlNo) != 14 && GetField(controlNo) != 30 && GetField(controlNo) != 60 && GetField(controlNo) != 90 && GetField(controlNo) != 1)
						{
							SetField(controlNo, 7);
							QuickMessage.Show("Karensdagar måste anges med 1, 7, 14, 30, 60 eller 90 dagar", CoreSharedResources.Dialogs.QuickMessage.Image.Warning);
						}
						break;
					}
				case 418000112:
				case 418000113:
				case 418000114:
					{
						// Editing any one of the three fields recomputes 418000115 as their sum;
						// for example, 100, 250 and 0 give 350.
						SetField(418000115, GetField(418000112) + GetField(418000113) + GetField(418000114));
						break;
					}
			}
			if (WinSkattMain.Instance.SkatteberakningDialogOpen)
			{
				// A change to the year also makes the dialog rebuild its combo box items and
				// layout, in addition to recalculating.
				if (controlNo == 418000001)
				{
					SkatteberakningMain.Skatteberakning.UpdateComboBoxItems = true;
					SkatteberakningMain.Skatteberakning.Update_Layout = true;
				}
				SkatteberakningMain.Skatteberakning.UpdateBerakning = true;
			}
			return 0;
		}
		public override int ProcessRightMouseButtonDown(long controlNo, long choice)
		{
			base.ProcessButtonClicked(controlNo);
			switch (controlNo)
			{
				case 418000900:
					{
						string[] hyperlinkItems = GetHyperlinkText(controlNo).Split('/');
						long formNoToCreate = 0;
						// choice is the 1-based popup item and selects the entry at the same
						// position in the split hyperlink text.
						switch (choice)
						{
							case 1:
								{
									formNoToCreate = GetFormNoFromHyperlinkText(hyperlinkItems[0]);
									break;
								}
							case 2:
								{
									formNoToCreate = GetFormNoFromHyperlinkText(hyperlinkItems[1]);
									break;
								}
							case 3:
								{
									formNoToCreate = GetFormNoFromHyperlinkText(hyperlinkItems[2]);
									break;
								}
						}
						// The default target is the first free instance number. If the form exists
						// and is not a main form, an instance linked to this form is preferred;
						// failing that, a multiple form opens its first instance when the free
						// number is above 1.
						long multNo = GetFirstFreeMultNoInForm(formNoToCreate);
						CoreFormModel.Form form = FormModel.GetForm(FormNo, MultNo);
						if (FormExist(formNoToCreate, 0))
						{
							if (!ApplicationInfo.FormInfo.IsMainForm(formNoToCreate))
							{
								if (FormModel.GetFirstFormLinkedToForm(formNoToCreate, form) != null)
								{
									multNo = FormModel.GetFirstFormLinkedToForm(formNoToCreate, form).MultNo;
								}
								else if (ApplicationInfo.FormInfo.IsMultiple(formNoToCreate) && multNo > 1)
								{
									multNo = GetFirstMultNoInForm(formNoToCreate);
								}
							}
						}
						WinSkattMain.Instance.ShowForm(formNoToCreate, multNo);
						break;
					}
			}
			return 0;
		}
		public override int ProcessLeftButtonClicked(long controlNo)
		{
			switch (controlNo)
			{
				case 418000900:
					{
						// A left click treats the whole hyperlink text as a single form name, then
						// picks the instance by the same rules as the right-click handler.
						string hyperlinkItem = GetHyperlinkText(controlNo);
						long formNoToCreate = GetFormNoFromHyperlinkText(hyperlinkItem);
						long multNo = GetFirstFreeMultNoInForm(formNoToCreate);
						CoreFormModel.Form form = FormModel.GetForm(FormNo, MultNo);
						if (FormExist(formNoToCreate, 0))
						{
							if (!ApplicationInfo.FormInfo.IsMainForm(formNoToCreate))
							{
								if (FormModel.GetFirstFormLinkedToForm(formNoToCreate, form) != null)
								{
									multNo = FormModel.GetFirstFormLinkedToForm(formNoToCreate, form).MultNo;
								}
								else if (ApplicationInfo.FormInfo.IsMultiple(formNoToCreate) && multNo > 1)
								{
									multNo = GetFirstMultNoInForm(formNoToCreate);
								}
							}
						}
						WinSkattMain.Instance.ShowForm(formNoToCreate, multNo);
						break;
					}
			}
			return 0;
		}
	}
}
