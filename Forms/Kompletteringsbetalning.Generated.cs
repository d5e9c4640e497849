/*
 * Fills the header of a payment letter page when it opens. The name, address and postal fields are
 * copied from whichever of main forms 102, 135 or 140 is in use, and a subject line is built from
 * the person number. The date and signer name are filled only while they are still empty. The
 * other hooks just call the base class.
 */
using System;
using CoreMainForm;
using CoreTableModel;
using CoreCommonTypes;
using CoreFormModel;

namespace Forms
{
	/// <summary>
	/// Summary description for P_KOMP_1.
	/// </summary>
	public class P_KOMP_1: CommonWinSkattFunctions.WinSkattFormWorksheet

	{
		public P_KOMP_1(long pageNo, long multNo) : base(pageNo,multNo)
		{
		}

		public override int PreProcessForm()
		{
			base.PreProcessForm();
			
			string name = "", address = "", postNo = "";
			
			long mainFormNo = GetMainForm();
			// Any other main form leaves all three strings empty, so the three header fields are
			// overwritten with empty text.
			if (mainFormNo == 102)
			{
				name    = GetXField(102000001);
				address = GetXField(102000002);
				postNo  = GetXField(102000003);
			}
			else if (mainFormNo == 135)
			{
				name    = GetXField(135000001);
				address = GetXField(135000002);
				postNo  = GetXField(135000003);
			}
			else if (mainFormNo == 140)
			{
				name    = GetXField(140000001);
				address = GetXField(140000002);
				postNo  = GetXField(140000003);
			}

			SetField(292000006, name);
			SetField(292000007, address);
			SetField(292000008, postNo);
			SetField(292000009, "Angående kompletteringsbetalning till skattekontot för " + WinSkattMainClass.WinSkattMain.Instance.BasInfo.PersonNo);
			// Both defaults are written only into empty fields, so a date or name the user typed
			// is kept when the page is opened again.
			if (EmptyField(292000005))
			{
				SetField(292000005, System.DateTime.Now.ToShortDateString());
			}
			if (EmptyField(292000022))
			{
				SetField(292000022, WinSkattMainClass.WinSkattMain.Instance.BasInfo.Name);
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

			return 0;
		}

		public override int ProcessRightMouseButtonDown(long controlNo, long choice)
		{
			base.ProcessButtonClicked(controlNo);

			switch (controlNo)
			{
				default:
					break;
			}

			return 0;
		}	
	}
}
