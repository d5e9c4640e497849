/*
 * Extends the base form page so that opening it and editing three specific controls refresh the
 * page with UpdatePage2, and the control edits also rerun SumAll. Each override calls its base
 * method first and returns 0 whatever the base returns.
 */
using System;
using System.Windows;

using CoreFormModel;
using CoreSharedResources.Dialogs;
using CoreCommonTypes;

namespace Forms
{
	public class P_UTDELUTRYMME2_2 : Forms.P_UTDELUTRYMME2
	{
		public P_UTDELUTRYMME2_2(Int64 pageNo, Int64 multNo)
			: base(pageNo, multNo)
		{
		}

		#region Events
		public override int PreProcessForm()
		{
			base.PreProcessForm();

			UpdatePage2();

			return 0;
		}

		public override int PostProcessForm()
		{
			base.PostProcessForm();

			return 0;
		}

		public override int ProcessControl(Int64 controlNo)
		{
			base.ProcessControl(controlNo);

			switch (controlNo)
			{
				case 784005010: //INTODAR REDOVISAT KONTANTERSÄ. 
				case 784005020: //KONTANT ERÖS SOM REDOVISAS  V1
					UpdatePage2();
					SumAll();
					break;
				case 784005021: // ÖVRIG MTRL FÖR VER BATTR
					// The check only warns and does not reject the value: entering 500 when the
					// field above holds 800 shows the error, then recalculation still runs.
					if (GetField(784005021) < GetField(784005020))
					{
						QuickMessage.Show("Beloppet kan inte vara lägre än din kontanta ersättning i fältet ovan", "Fel",
							QuickMessage.Type.OK, QuickMessage.Image.Error);
					}
					UpdatePage2();
					SumAll();
					break;
			}

			return 0;
		}

		public override int ProcessRightMouseButtonDown(Int64 controlNo, Int64 choice)
		{
			// A right click is handed to the base button-click handling, and the choice argument
			// is not used.
			base.ProcessButtonClicked(controlNo);

			return 0;
		}
		#endregion
	}
}
