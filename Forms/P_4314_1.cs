/*
 * Drives the first page of the 4314 worksheet. On display it sets the income year, locks the
 * 070/071 pair for 2013, fills name, address and person number, runs the inherited SumAll and
 * builds a hyperlink menu for forms 661, 662 and 414. Edits revalidate the waiting-days field and
 * keep a three-field total. Clicks on the hyperlink open the chosen form, preferring an instance
 * already linked to this page.
 */
using System;
using CommonWinSkattFunctions;

namespace Forms
{
	public class P_4314_1 : P_4314
	{
		public P_4314_1(long pageNo, long multNo)
			: base(pageNo, multNo)
		{ }

		public override int PreProcessForm()
		{
			base.PreProcessForm();

			// The year is set before SumAll runs, because SumAll reads 410000001 to choose between
			// forms 910 and 900.
			if (!IsUserChangedField(410000001))
				SetBeskattningsAr(410000001, false);

			// For 2013 the two fields are zeroed and locked; ProcessControl repeats this test when
			// the year is edited, so both paths give the same result.
			if (GetXField(410000001) == "2013")
			{
				SetField(410000070, 0);
				SetField(410000071, 0);
				SetReadOnlyOnControls(true, true, 410000070,
											   410000071);
			}
			else
			{
				SetReadOnlyOnControls(false, false, 410000070,
											   410000071);
			}

			// Set personal information
			SetField(410000010, WinSkattMainClass.WinSkattMain.Instance.BasInfo.Name);
			// Street S, zip Z and city C give "S, Z C"; an empty street drops both the street and
			// the comma.
			if (WinSkattMainClass.WinSkattMain.Instance.BasInfo.StreetAdress.Length > 0)
				SetField(410000011, WinSkattMainClass.WinSkattMain.Instance.BasInfo.StreetAdress
								 + ", " + WinSkattMainClass.WinSkattMain.Instance.BasInfo.ZipCode + " " + WinSkattMainClass.WinSkattMain.Instance.BasInfo.City);
			else
				SetField(410000011, WinSkattMainClass.WinSkattMain.Instance.BasInfo.ZipCode + " " + WinSkattMainClass.WinSkattMain.Instance.BasInfo.City);

			SetField(410000012, WinSkattMainClass.WinSkattMain.Instance.BasInfo.PersonNo);
			SetField(410000002, WinSkattMainClass.WinSkattMain.Instance.BasInfo.PersonNo);

			SumAll();
			SetHyperlinkText(410000900, "BN/BNM/4315");
			// Each label offers to create a form that does not exist yet or to go to one that
			// does; the labels follow the order of the BN/BNM/4315 parts of the hyperlink text,
			// which the right-click handler picks by position.
			string popupMenuItem1 = (!FormExist(661)) ? "Skapa ny bilaga BN" : "Gå till bilaga BN";
			string popupMenuItem2 = (!FormExist(662)) ? "Skapa ny bilaga BNM" : "Gå till bilaga BNM";
			string popupMenuItem3 = (!FormExist(414)) ? "Skapa ny bilaga 4315" : "Gå till bilaga 4315";
			InitializePopupMenu(0, 0, ToArray(popupMenuItem1, popupMenuItem2, popupMenuItem3), true,
								410000900);

			if (WinSkattMainClass.WinSkattMain.Instance.SkatteberakningDialogOpen)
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
				case 410000001:
					if (GetXField(410000001) == "2013")
					{
						SetField(410000070, 0);
						SetField(410000071, 0);
						SetReadOnlyOnControls(true, true, 410000070,
														   410000071);
					}
					else
					{
						SetReadOnlyOnControls(false, false, 410000070,
													   410000071);
					}
					break;

				case 410000061:
					if (GetXField(410000001) == "2013")
					{
						// In 2013 the value 1 is accepted along with 7, 14, 30, 60 and 90, and any
						// other value is reset to 7 with a warning. In other years 1 is not
						// allowed, so entering 1 for 2012 gives 7.
						if (!(GetField(controlNo) == 7 || GetField(controlNo) == 14 || GetField(controlNo) == 30 ||
							GetField(controlNo) == 60 || GetField(controlNo) == 90 || GetField(controlNo) == 1))
						{
							SetField(controlNo, 7);

							CoreSharedResources.Dialogs.QuickMessage.Show("Karensdagar måste anges med 1, 7, 14, 30, 60 eller 90 dagar",
								CoreSharedResources.Dialogs.QuickMessage.Image.Warning);
						}
					}
					else
					{
						if (!(GetField(controlNo) == 7 || GetField(controlNo) == 14 || GetField(controlNo) == 30 ||
							GetField(controlNo) == 60 || GetField(controlNo) == 90))
						{
							SetField(controlNo, 7);

							CoreSharedResources.Dialogs.QuickMessage.Show("Karensdagar måste anges med 7, 14, 30, 60 eller 90 dagar",
								CoreSharedResources.Dialogs.QuickMessage.Image.Warning);
						}
					}

					break;

				case 410000112:
				case 410000113:
				case 410000114:
					// Editing any of the three parts recomputes 410000115 as their sum, e.g. 100 +
					// 200 + 0 = 300.
					SetField(410000115, GetField(410000112) + GetField(410000113) + GetField(410000114));
					break;
			}

			if (WinSkattMainClass.WinSkattMain.Instance.SkatteberakningDialogOpen)
			{
				// Only a year change needs the dialog's combo items and layout rebuilt; every edit
				// asks for a new calculation.
				if (controlNo == 410000001)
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
				case 410000900:
					// The hyperlink text is split on '/', and choice 1, 2 or 3 picks part 0, 1 or
					// 2; any other choice leaves foundFormNo at 0, which the rest of the case then
					// uses.
					string[] hyperlinkItems = GetHyperlinkText(controlNo).Split('/');
					long foundFormNo = 0;
					switch (choice)
					{
						case 1: foundFormNo = GetFormNoFromHyperlinkText(hyperlinkItems[0]);
							break;
						case 2: foundFormNo = GetFormNoFromHyperlinkText(hyperlinkItems[1]);
							break;
						case 3: foundFormNo = GetFormNoFromHyperlinkText(hyperlinkItems[2]);
							break;
					}

					// Navigation starts from the first free instance number. For an existing form
					// that is not a main form, the first instance linked to this page is used;
					// failing that, a multiple form whose first free number is above 1 is opened
					// at its first instance.
					long multNo = GetFirstFreeMultNoInForm(foundFormNo);

					CoreFormModel.Form myform = FormModel.GetForm(FormNo, MultNo);
					bool existFound = FormExist(foundFormNo);

					if (existFound && !CoreInfo.ApplicationInfo.FormInfo.IsMainForm(foundFormNo))
					{
						if (FormModel.GetFirstFormLinkedToForm(foundFormNo, myform) != null)
						{
							multNo = FormModel.GetFirstFormLinkedToForm(foundFormNo, myform).MultNo;
						}
						else if (CoreInfo.ApplicationInfo.FormInfo.IsMultiple(foundFormNo) && multNo > 1)
						{
							multNo = GetFirstMultNoInForm(foundFormNo);
						}
					}
					WinSkattMainClass.WinSkattMain.Instance.ShowForm(foundFormNo, multNo);
					break;
			}


			return 0;
		}

		public override int ProcessLeftButtonClicked(long controlNo)
		{
			switch (controlNo)
			{
				case 410000900:
					string myHyperLinkText = GetHyperlinkText(controlNo);
					// A left click goes to the form named by the whole hyperlink text and chooses
					// the instance in the same way as the right-click menu.
					long foundFormNo = GetFormNoFromHyperlinkText(myHyperLinkText);
					long multNo = GetFirstFreeMultNoInForm(foundFormNo);

					CoreFormModel.Form myform = FormModel.GetForm(FormNo, MultNo);
					bool existFound = FormExist(foundFormNo);

					if (existFound && !CoreInfo.ApplicationInfo.FormInfo.IsMainForm(foundFormNo))
					{
						if (FormModel.GetFirstFormLinkedToForm(foundFormNo, myform) != null)
						{
							multNo = FormModel.GetFirstFormLinkedToForm(foundFormNo, myform).MultNo;
						}
						else if (CoreInfo.ApplicationInfo.FormInfo.IsMultiple(foundFormNo) && multNo > 1)
						{
							multNo = GetFirstMultNoInForm(foundFormNo);
						}
					}
					WinSkattMainClass.WinSkattMain.Instance.ShowForm(foundFormNo, multNo);
					break;
			}

			return 0;
		}
	}
}
