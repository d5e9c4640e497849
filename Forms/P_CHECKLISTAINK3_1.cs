/*
 * Sets up a checklist worksheet. Before the form is shown, it fills a date field with today's date
 * and a name field with the handler name from the application data. It leaves either field alone
 * if the user has already changed it or if it already has a value. When one box of a paired
 * control is processed, both numbers of that pair go to ToggleCheckBoxStatusX, so each pair is
 * handled as a unit. Right-clicks go to the base class's button handling and do nothing else here.
 */
namespace Forms
{
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using Data = System.Data;

	using ActiproSoftware.Windows.Controls.Ribbon;
	using ActiproSoftware.Windows.Controls.Ribbon.Controls;
	
	using CoreCommonTypes;
	using CoreConversionManager;
	using CoreDataBase;
	using CoreEventManager;
	using CoreFormModel;
	using CoreFormMode;
	using CoreInfo;
	using CoreMain;
	using CoreTableModel;
	using CoreUtilities;
	using CoreWarningManager;
	using CommonWinSkattFunctions;
	using WinSkattMainClass;

	public class P_CHECKLISTAINK3_1 : WinSkattFormWorksheet
	{
		  public P_CHECKLISTAINK3_1(long pageNo, long multNo) : base(pageNo, multNo)
		  {}

		  public override int PreProcessForm()
		  {
			 base.PreProcessForm();

			 // Today's date goes in only when the user has not edited this field and it is still
			 // empty, so a stored or typed value is never overwritten.
			 if(!IsUserChangedField(146000021) && EmptyField(146000021, 0))
				SetField(146000021, DateTime.Today.Date.ToShortDateString());

			 if(!IsUserChangedField(146000020) && EmptyField(146000020, 0))
				SetField(146000020, WinSkattMain.Instance.AppData.HandlaggareNamn);

			 return(0);
		  }

		  public override int PostProcessForm()
		  {
		      base.PostProcessForm();
		      return(0);
		  }

		  public override int ProcessControl(long controlNo)
		  {
			 base.ProcessControl(controlNo);

			 // Each case lists both controls of a pair. Whichever member was clicked, the helper
			 // receives the clicked number plus both pair numbers in fixed order.
			 switch(controlNo)
			 {
				case 146000001:
				case 146000042:
					ToggleCheckBoxStatusX(controlNo, 146000001, 146000042);
					break;

				case 146000031:
				case 146000032:
					ToggleCheckBoxStatusX(controlNo, 146000031, 146000032);
					break;

				case 146000051:
				case 146000052:
					ToggleCheckBoxStatusX(controlNo, 146000051, 146000052);
					break;

				case 146000061:
				case 146000062:
					ToggleCheckBoxStatusX(controlNo, 146000061, 146000062);
					break;

				case 146000071:
				case 146000072:
					ToggleCheckBoxStatusX(controlNo, 146000071, 146000072);
					break;

				case 146000081:
				case 146000082:
					ToggleCheckBoxStatusX(controlNo, 146000081, 146000082);
					break;

				case 146000091:
				case 146000092:
					ToggleCheckBoxStatusX(controlNo, 146000091, 146000092);
					break;

				case 146000101:
				case 146000102:
					ToggleCheckBoxStatusX(controlNo, 146000101, 146000102);
					break;

				case 146000111:
				case 146000112:
					ToggleCheckBoxStatusX(controlNo, 146000111, 146000112);
					break;
			 }

			 return(0);
		  }

		  public override int ProcessRightMouseButtonDown(long controlNo, long choice)
		  {
			 base.ProcessButtonClicked(controlNo);

			 switch(controlNo)
			 {
			 }

			 return(0);
		  }
	}
}
