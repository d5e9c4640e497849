/*
 * Second page of the form 228 transaction worksheet. It shares the row arithmetic of P_2198, but
 * its rows run from 228005008 to 228005216. On opening, the last named row of page 1 is carried
 * over as this page's opening row. Every later edit is sorted by field number modulo 8 into a
 * column of an eight-field row, and then ProcessOneRow recomputes from that row's last field down
 * through the rows below that share its name.
 */
using System;
using System.Globalization;
using CoreMainForm;
using CoreTableModel;
using CoreCommonTypes;
using CoreFormModel;
using CoreSharedResources.Dialogs;

namespace Forms
{
	/// <summary>
	/// Summary description for P_2198_2.
	/// </summary>
	public class P_2198_2: P_2198
	{
		public P_2198_2(long pageNo, long multNo) : base(pageNo,multNo)
		{
		}

		public override int PreProcessForm()
		{
			base.PreProcessForm();

			this.SetField(228005500,WinSkattMainClass.WinSkattMain.Instance.BasInfo.PersonNo);

			// The opening row must be refreshed before the recompute, because ProcessOneRow
			// starting at the first row walks down from it and reuses its totals.
			UpdateIB_OnPage2();

            // nu updateras allt på sidan 2
           
            ProcessOneRow(228005008);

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
			long fieldNo = MainForm.ControlNoToFieldNo(controlNo);
			// Remainders follow the layout UpdateOneRow uses: 1 name, 2 date, 3 action, 4
			// quantity, 5 running quantity, 6 amount, 7 running amount, 0 average. For example,
			// amount 228005014 (remainder 6) plus 2 reaches that row's last field, 228005016.
			long type = fieldNo%8;
			if ((type <= 7)&&(type >= 0)) 
				switch (type) 
				{
							case 1:
								// A ditto mark or plus sign copies the name from the row eight
								// fields above. The first row is excluded because there is no row
								// above it.
								if (controlNo > 228005008 && (GetXField(controlNo) == "\"" || GetXField(controlNo) == "+"))
									SetField(controlNo, GetXField(controlNo-8));
								break;

							case 2:
								CheckDate(controlNo);
								break;

							case 3:
								// An unknown action only raises an alert and stays in the field.
								// The short codes "K" and "FÖ" are rewritten to "Köp" and "Förs",
								// the forms the sign checks below compare against.
								if (!ValidAction(GetXField(controlNo)))
								{
									QuickMessage.Show("Felaktig händelse",QuickMessage.Image.Alert);
								}
								else
								{
									if (GetXField(controlNo).ToUpper(CultureInfo.InvariantCulture) == "K")
										SetField(controlNo, "Köp");
								}
								if (GetXField(controlNo).ToUpper(CultureInfo.InvariantCulture) == "FÖ")
									SetField(controlNo, "Förs");
								break;

							case 4:
								// A purchase quantity is forced positive and a sale quantity
								// negative, with an alert, before the row totals are rerun.
								if (GetXField(controlNo-1).ToUpper(CultureInfo.InvariantCulture) == "KÖP" && GetField(controlNo) < 0)
								{
									QuickMessage.Show("Eftersom transaktionen är ett 'Köp' kommer BL Skatt att korrigera värdet så att det redovisas positivt.",QuickMessage.Image.Alert);
									SetField(controlNo, CTMath.AbsValue(GetField(controlNo)));
								}
								if (GetXField(controlNo-1).ToUpper(CultureInfo.InvariantCulture) == "FÖRS" && GetField(controlNo) > 0)
								{
									QuickMessage.Show("Eftersom transaktionen är en 'Försäljning' kommer BL Skatt att korrigera värdet så att det redovisas negativt.",QuickMessage.Image.Alert);
									SetField(controlNo, -GetField(controlNo));
								}
								ProcessOneRow(controlNo+4);
								break;
							case 5:
								ProcessOneRow(controlNo+3);
								break;

							case 6:
								// The same sign rule for the amount column, whose action field
								// lies three fields back.
								if (GetXField(controlNo-3).ToUpper(CultureInfo.InvariantCulture) == "KÖP" && GetField(controlNo) < 0)
								{
									QuickMessage.Show("Eftersom transaktionen är ett 'Köp' kommer BL Skatt att korrigera värdet så att det redovisas positivt.",QuickMessage.Image.Alert);
									SetField(controlNo, CTMath.AbsValue(GetField(controlNo)));
								}
								if (GetXField(controlNo-3).ToUpper(CultureInfo.InvariantCulture) == "FÖRS" && GetField(controlNo) > 0)
								{
									QuickMessage.Show("Eftersom transaktionen är en 'Försäljning' kommer BL Skatt att korrigera värdet så att det redovisas negativt.",QuickMessage.Image.Alert);
									SetField(controlNo, -GetField(controlNo));
								}
								ProcessOneRow(controlNo+2);
								break;

							case 7:
								ProcessOneRow(controlNo+1);
								break;

					case 0:
						// An edit to the average column recomputes its own row, because that field
						// is already the row's last field.
						ProcessOneRow(controlNo);
						break;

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
				case 0:
					break;

				default:
                    // Control 0 is ignored. Any other control goes to the shared handler, and then
                    // the opening row is pulled from page 1 again.
                    CommonWinSkattFunctions.WinSkattFormWorksheet.ProcessRightMouseButtonDown_External(controlNo, choice, this);
                    UpdateIB_OnPage2();
					break;
			}

			return 0;
		}	
	}
}
