/*
 * Worksheet page that derives row amounts from percentages. Edits in an eleven-row grid (rows at
 * fields 80, 90 … 180) recompute each row's amount and its second-percentage amount, then refresh
 * three column totals. Edits in ten small blocks recompute a product and a percentage of it, after
 * which SumAll totals both across the blocks. Derived fields listed as cases are recomputed
 * whenever they are edited, so manual entries in them do not persist.
 */
namespace Forms
{
	public class P_BPJ_1 : CommonWinSkattFunctions.WinSkattFormWorksheet
	{
		public P_BPJ_1(System.Int64 pageNo, System.Int64 multNo) : base(pageNo, multNo)
		{
		}

		public override int PreProcessForm()
		{
			base.PreProcessForm();
			// Field 4 is refilled from the application's RakenAr on every open until the user
			// edits it.
			if (!base.IsUserChangedField(616000004))
			{
				base.SetField(616000004, WinSkattMainClass.WinSkattMain.Instance.AppData.RakenAr);
			}

			return 0;
		}

		public override int PostProcessForm()
		{
			base.PostProcessForm();
			return 0;
		}

		public override int ProcessControl(System.Int64 controlNo)
		{
			base.ProcessControl(controlNo);
			
			// Grid logic works on field numbers; controlNo plus or minus k addresses the field k
			// columns away in the same row.
			System.Int64 fieldNo = CoreMainForm.MainForm.ControlNoToFieldNo(controlNo);
			if (fieldNo >= 80 && fieldNo <= 184)
			{
				System.Int64 column = fieldNo % 10;
				
				// Each branch ends by recomputing column 4 from columns 2 and 3, then field 300
				// plus the row offset from column 4 and column 6. For example, on row 90,
				// 92=100000 and 93=30 give 94=30000, and 96=50 gives 310=15000.
				if (column >= 2 && column <= 4)
				{
					switch (column - 2)
					{
						case 0:
							// Ack.resbelopp
							base.ConstMultiply(controlNo + 2, controlNo, base.GetField(controlNo + 1) / 100.0D);
							
							// Ack.resbelopp > 5000000 kr
							base.ConstMultiply(controlNo + 218, controlNo + 2, base.GetField(controlNo + 4) / 100.0D); 
							break;
						// Only an edit of the percentage column goes through CheckPercent before
						// use.
						case 1:
							// Anskaffningsbelopp för bil och slädsnöskoter
							base.CheckPercent(controlNo, 0);
							base.ConstMultiply(controlNo + 1, controlNo - 1, base.GetField(controlNo) / 100.0D);
							
							// Anskaffningsbelopp för bil och slädsnöskoter > 5000000 kr
							base.ConstMultiply(controlNo + 217, controlNo + 1, base.GetField(controlNo + 3) / 100.0D);
							break;
						case 2:
							// Anskaffningsbelopp för övriga maskiner och inventarier
							base.ConstMultiply(controlNo, controlNo - 2, base.GetField(controlNo - 1) / 100.0D);
							
							// Anskaffningsbelopp för övriga maskiner och inventarier > 5000000 kr
							base.ConstMultiply(controlNo + 216, controlNo, base.GetField(controlNo + 2) / 100.0D);
							break;
						default:
							break;
					}
					// Totalt kvarvarande värde
					base.SetField(616000190, base.GetLoopValues(616000082, 616000182, 10));
					// Totalt ersättningsbelopp
					base.SetField(616000195, base.GetLoopValues(616000084, 616000184, 10));
					// Totalt nedsättningsbelopp > 5000000 kr
					base.SetField(616000196, base.GetLoopValues(616000300, 616000400, 10));
				}
			}
			// Standardavskrivning beräknad på x% (2:a tal efter . i fältnumret / 10)
			if (fieldNo >= 86 && fieldNo <= 186)
			{
				System.Int64 column = fieldNo % 10; 
				// A column 6 edit changes only the row's field-300 amount and its total, leaving
				// columns 2 to 4 as they are.
				if (column == 6)
				{
					// Nedsättningsbelopp > 5000000 kr
					base.ConstMultiply(controlNo + 214, controlNo - 2, base.GetField(controlNo) / 100.0D);
					// Totalt nedsättningsbelopp > 5000000 kr
					base.SetField(616000196, base.GetLoopValues(616000300, 616000400, 10));
				}
			}

			// The input fields of each block jump by goto to the block's result case, so editing
			// an input or the result itself runs the same recomputation.
			switch (controlNo)
			{
				case 616000020: // Datum
				case 616000021:// Antal dagar
				case 616000022:// Dagpenning
				case 616000023:// Ålderspensionsgrundande arbetsinkomst
				case 616000024:// Beräkning av intjänad ålderspension %
					goto case 616000200;
				case 616000025:
				case 616000026:
				case 616000027:
				case 616000028:
				case 616000029:
					goto case 616000210;
				case 616000030:
				case 616000031:
				case 616000032:
				case 616000033:
				case 616000034:
					goto case 616000220;
				case 616000035:
				case 616000036:
				case 616000037:
				case 616000038:
				case 616000039:
					goto case 616000230;
				// From this block on, the first field of each five (40, 45 … 65) is not routed, so
				// editing it never triggers a recomputation.
				case 616000041:
				case 616000042:
				case 616000043:
				case 616000044:
					goto case 616000240;
				case 616000046:
				case 616000047:
				case 616000048:
				case 616000049:
					goto case 616000250;
				case 616000051:
				case 616000052:
				case 616000053:
				case 616000054:
					goto case 616000260;
				case 616000056:
				case 616000057:
				case 616000058:
				case 616000059:
					goto case 616000270;
				case 616000061:
				case 616000062:
				case 616000063:
				case 616000064:
					goto case 616000280;
				case 616000066:
				case 616000067:
				case 616000068:
				case 616000069:
					goto case 616000290;
				
				// In each block the two inputs multiply into the product field, and that product
				// times the percentage gives the result. For example, 21=10 and 22=500 give
				// 23=5000, and 24=20 then gives 200=1000.
				case 616000200:
					base.SetField(616000023, base.GetField(616000021) * base.GetField(616000022));
					base.SetField(616000200, base.GetField(616000023) * (base.GetField(616000024) / 100.0D));
					SumAll();			
					break;
				case 616000210:
					base.SetField(616000028, base.GetField(616000026) * base.GetField(616000027));
					base.SetField(616000210, base.GetField(616000028) * (base.GetField(616000029) / 100.0D));
					SumAll();				
					break;
				case 616000220:
					base.SetField(616000033, base.GetField(616000031) * base.GetField(616000032));
					base.SetField(616000220, base.GetField(616000033) * (base.GetField(616000034) / 100.0D));
					SumAll();			
					break;
				case 616000230:
					base.SetField(616000038, base.GetField(616000036) * base.GetField(616000037));
					base.SetField(616000230, base.GetField(616000038) * (base.GetField(616000039) / 100.0D));
					SumAll();					
					break;
				case 616000240:
					base.SetField(616000043, base.GetField(616000041) * base.GetField(616000042));
					base.SetField(616000240, base.GetField(616000043) * (base.GetField(616000044) / 100.0D));
					SumAll();
					break;
				case 616000250:
					base.SetField(616000048, base.GetField(616000046) * base.GetField(616000047));
					base.SetField(616000250, base.GetField(616000048) * (base.GetField(616000049) / 100.0D));
					SumAll();
					break;
				case 616000260:
					base.SetField(616000053, base.GetField(616000051) * base.GetField(616000052));
					base.SetField(616000260, base.GetField(616000053) * (base.GetField(616000054) / 100.0D));
					SumAll();
					break;
				case 616000270:
					base.SetField(616000058, base.GetField(616000056) * base.GetField(616000057));
					base.SetField(616000270, base.GetField(616000058) * (base.GetField(616000059) / 100.0D));
					SumAll();
					break;
				case 616000280:
					base.SetField(616000063, base.GetField(616000061) * base.GetField(616000062));
					base.SetField(616000280, base.GetField(616000063) * (base.GetField(616000064) / 100.0D));
					SumAll();
					break;
				case 616000290:
					base.SetField(616000068, base.GetField(616000066) * base.GetField(616000067));
					base.SetField(616000290, base.GetField(616000068) * (base.GetField(616000069) / 100.0D));
					SumAll();
					break;
			}
			
			return 0;
		}

		public override int ProcessRightMouseButtonDown(System.Int64 controlNo, System.Int64 choice)
		{
			// choice is ignored; a right-button press is passed to the base as an ordinary button
			// click.
			base.ProcessButtonClicked(controlNo);
			
			return 0;
		}

		/// <summary>
		/// Field 70 totals the ten product fields and 71 the ten percentage results, one of each
		/// per block.
		/// </summary>
		public override void SumAll()
		{
			base.SetField(616000070, base.SumFields(new System.Int64[] { 616000023, 616000028, 616000033, 616000038, 616000043, 616000048, 616000053, 616000058, 616000063, 616000068 }));
			base.SetField(616000071, base.SumFields(new System.Int64[] { 616000200, 616000210, 616000220, 616000230, 616000240, 616000250, 616000260, 616000270, 616000280, 616000290 }));
		}
}
}
