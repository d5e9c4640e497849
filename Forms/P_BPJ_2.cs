/*
 * Worksheet page that computes amounts from rate fields and keeps a ten-row debt grid balanced.
 * PreProcessForm supplies a default rate wherever a rate field is zero. ProcessControl then runs
 * three passes in order: fixed-field rules, the grid rule chosen by column, and recomputation of
 * any total field the user edited. QuickMessage warnings appear when entered debts exceed the row
 * total.
 */
using System;
using CoreCommonTypes;
using CoreSharedResources;

namespace Forms
{
	public class P_BPJ_2 : CommonWinSkattFunctions.WinSkattFormWorksheet
	{
		public P_BPJ_2(System.Int64 pageNo, System.Int64 multNo) : base(pageNo, multNo)
		{
		}

		public override int PreProcessForm()
		{
			base.PreProcessForm();

			// Standard skattesats %
			if(base.GetField(616005016) == 0)
			{
				// A zero rate counts as unset, so a 0 entered by the user is replaced with this
				// default on the next open.
				base.SetField(616005016, 185.0D);
			}
			// Standard skattesats %
			if(base.GetField(616005019) == 0)
			{
				base.SetField(616005019, 185.0D);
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
			
			switch (controlNo)
			{
				// Kryssrutor
				case 616005005:
				case 616005006:
					// Fields 5 and 6 are handed to ToggleCheckBoxStatusX as one group, whichever
					// of them is clicked.
					base.ToggleCheckBoxStatusX(controlNo, new System.Int64[] { 616005005, 616005006 });
					
					break;
				
				// Skatt i rörelse
				case 616005015:
				case 616005016:
				case 616005017:
					// Because the result 17 is itself a case, a manual entry there is immediately
					// overwritten by 15 times 16 percent.
					base.SetField(616005017, base.GetField(616005015) * base.GetField(616005016) / 100);
					break;
				
				// Skatt privat
				case 616005018:
				case 616005019:
				case 616005020:
					base.SetField(616005020, base.GetField(616005018) * base.GetField(616005019) / 100);
					break;
				
				// Summa egenavgifter
				case 616005035:
				case 616005036:
				case 616005037:
				case 616005038:
				case 616005039:
				case 616005040:
					// The sum of 35 to 40 is written only while 41 has not been edited by hand;
					// editing 41 sets the flag below and freezes the sum.
					if (!base.IsUserChangedField(616005041))
					{
						base.SetField(616005041, base.GetField(616005035) + base.GetField(616005036) + base.GetField(616005037) + base.GetField(616005038) + base.GetField(616005039) + base.GetField(616005040));
						base.SetUserChangedField(616005041, false);
					}
					break;
				
				// Summa skatt i rörelse - Obs. fält 616005041 har ändrats till textfält
				case 616005041:
					base.SetUserChangedField(616005041, true);
					break;

				default:
					break;
			}
			
			System.Int64 fieldNo = CoreMainForm.MainForm.ControlNoToFieldNo(controlNo);

			if (fieldNo >= 50 && fieldNo <= 129)
			{
				// Subtracting 30 aligns the columns so each row's total falls in column 5. Rows
				// start at 51, 59 … 123, with 54, 55, 56 and 57 as columns 0 to 3.
				fieldNo = fieldNo - 30;
				
				System.Int64 column = fieldNo % 8;
				switch (column)
				{
						// Skuld
					case 0:
						// Disponibelt
						base.SetField(controlNo + 1, CTMath.PosValue(base.GetField(controlNo - 3) - base.GetField(controlNo)));
						// Columns 0 and 1 split the row total: editing one sets the other to
						// PosValue of the total minus it. For example, total 1000 with 54=300
						// gives 55=PosValue(700).
						if(base.GetField(controlNo) > base.GetField(controlNo - 3))
						{
							CoreSharedResources.Dialogs.QuickMessage.Show("Skuld större än total skuld.", CoreSharedResources.Dialogs.QuickMessage.Image.Warning);
						}
						base.SetField( 616005131, base.GetLoopValues(616005054, 616005126, 8));
						base.SetField( 616005132, base.GetLoopValues(616005055, 616005127, 8));
						break;
					case 1:
						// Disponibelt
						base.SetField(controlNo - 1, CTMath.PosValue(base.GetField(controlNo - 4) - base.GetField(controlNo)));
						if(base.GetField(controlNo) > base.GetField(controlNo - 4))
						{
							CoreSharedResources.Dialogs.QuickMessage.Show("Skuld större än total skuld.", CoreSharedResources.Dialogs.QuickMessage.Image.Warning);
						}
						// Summa skuld
						base.SetField( 616005131, base.GetLoopValues(616005054, 616005126, 8));
						base.SetField( 616005132, base.GetLoopValues(616005055, 616005127, 8));
						break;
					case 2:
						// Summa disponibelt
						base.SetField( 616005133, base.GetLoopValues(616005056, 616005128, 8));
						break;
					case 3:
						// Summa mervärde, omvänd skattskyldighetmoms
						base.SetField(616005134, base.GetLoopValues(616005057, 616005129, 8));
						break;
					// Editing the row total recomputes column 1 from the total and column 0. It
					// then warns if the total is below the sum of both.
					case 5:
						// Beräknad privat skuld
						base.SetField(controlNo + 4, CTMath.PosValue(base.GetField(controlNo) - base.GetField(controlNo + 3)));
						
						if(base.GetField(controlNo) < base.GetField(controlNo + 3) + base.GetField(controlNo + 4))
						{
							CoreSharedResources.Dialogs.QuickMessage.Show("Total skuld är mindre än summan av privat skuld och skuld i rörelse.", CoreSharedResources.Dialogs.QuickMessage.Image.Warning);
						}
						// Summa netto
						base.SetField(616005130, base.GetLoopValues(616005051, 616005123, 8));
						// Summa skuld
						base.SetField(616005131, base.GetLoopValues(616005054, 616005126, 8));
						base.SetField(616005132, base.GetLoopValues(616005055, 616005127, 8));
						break;
					default:
						break;
				}
			}

			// Editing a total field directly recomputes it from its column, so totals cannot be
			// overridden by hand.
			switch (controlNo)
			{
				// Summa netto
				case 616005130:
					base.SetField(616005130, base.GetLoopValues(616005051, 616005123, 8));
					break;
				// Summa skuld
				case 616005131:
					base.SetField(616005131, base.GetLoopValues(616005054, 616005126, 8));
					break;
				case 616005132:
					base.SetField(616005132, base.GetLoopValues(616005055, 616005127, 8));
					break;

				// Summa disponibelt
				case 616005133:
					base.SetField(616005133, base.GetLoopValues(616005056, 616005128, 8));
					break;
				// Summa mervärde, omvänd skattskyldighetmoms
				case 616005134:
					base.SetField(616005134, base.GetLoopValues(616005057, 616005129, 8));
					break;
				default:
					break;
			}
			
			return 0;
		}

		public override int ProcessRightMouseButtonDown(System.Int64 controlNo, System.Int64 choice)
		{
			// choice is ignored, and the press is handled as a plain button click.
			base.ProcessButtonClicked(controlNo);
			
			return 0;
		}
	}
}
