/*
 * Fills user contact fields from the current user's registry when the form opens and writes each
 * field back as soon as it changes. The generell flag chooses between two subkeys, one general and
 * one product-specific. The reg field is assigned only in InitFromReg, which PreProcessForm calls,
 * so the read and write helpers depend on the form having been pre-processed.
 */
using System;
using CoreFormModel;
using CoreInfo;
using CoreCommonTypes;
using WinSkattMainClass;
using CommonWinSkattFunctions;
using CoreMainForm;
using CoreUtilities;

namespace Forms
{
	public class P_ANVANDARINFO_1 : WinSkattFormWorksheet
	{
		private ModifyRegistry reg;

		public P_ANVANDARINFO_1(long pageNo, long multNo)
			: base(pageNo, multNo)
		{
		}

		public override int PreProcessForm()
		{
			base.PreProcessForm();

			InitFromReg();
			return 0;
		}

		/// <summary>
		/// A missing or empty registry value leaves the field as it is, rather than blanking it.
		/// </summary>
		private void SetFromReg(long controlNo, string key, bool generell = false)
		{
			if (generell)
			{
				reg.SubKey = "Software\\BL\\winsystem\\anvandarinfogenerell";
			}
			else
			{
				reg.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\anvandarinfo";
			}

			string val = reg.Read(key);
			if (val != null && val.Length > 0)
			{
				SetField(controlNo, val);
			}
		}

		/// <summary>
		/// A missing value leaves the checkbox unchanged. A stored value containing "X" ticks it,
		/// and any other value clears it. This matches the checkbox text that WriteToReg stores
		/// through GetXField.
		/// </summary>
		private void SetCheckBoxFromReg(long controlNo, string key)
		{
			reg.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\anvandarinfo";
			string val = reg.Read(key);
			if (val == null)
			{
				return;
			}
			else if (val.Contains("X"))
			{
				SetCheckBoxStatus(controlNo, true);
			}
			else
			{
				SetCheckBoxStatus(controlNo, false);
			}
				
			return;
		}

		/// <summary>
		/// Every call resets the shared SubKey, so the write never uses a subkey left over from an
		/// earlier call.
		/// </summary>
		private void WriteToReg(string key, long controlNo, bool generell = false)
		{
			if (generell)
			{
				reg.SubKey = "Software\\BL\\winsystem\\anvandarinfogenerell";
			}
			else
			{
				reg.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\anvandarinfo";
			}
			
			reg.Write(key, GetXField(controlNo));
		}

		private void InitFromReg()
		{
			reg = new ModifyRegistry();
			reg.BaseRegistryKey = Microsoft.Win32.Registry.CurrentUser;
			SetFromReg(125000010, "kundnummer", true);
			SetFromReg(125000011, "foretagsnamn", true);
			SetFromReg(125000012, "namn", true);
			SetFromReg(125000013, "adress", true);
			SetFromReg(125000014, "postnr", true);
			SetFromReg(125000015, "ort", true);
			SetFromReg(125000016, "epost", true);
			SetFromReg(125000017, "telefon", true);
			SetFromReg(125000018, "mobil", true);
			SetFromReg(125000019, "fax", true);
            SetFromReg(125000040, "folje1");
            SetFromReg(125000050, "folje2");
            SetFromReg(125000060, "folje3");
            SetFromReg(125000070, "folje4");
            
            SetFromReg(125000090, "folje5");
			SetFromReg(125000100, "anteckning" );
			SetCheckBoxFromReg(125000030, "auto_transfer");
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
				case 125000010:
					WriteToReg("kundnummer", controlNo, true);
					break;
				case 125000011:
					WriteToReg("foretagsnamn", controlNo, true);
					break;
				case 125000012:
					WriteToReg("namn", controlNo, true);
					break;
				case 125000013:
					WriteToReg("adress", controlNo, true);
					break;
				case 125000014:
					// The town is looked up from a spreadsheet under the application path, with
					// spaces removed from the entered code. A five-character entry is then
					// reformatted with a space after the third character, so "12345" becomes "123
					// 45". The formatted text is what gets written to the registry.
					string postFil = WinSkattMainClass.WinSkattMain.Instance.ApplicationPath + "\\Resources\\Other\\postnr.xls";
					if (GetXField(controlNo) != "")
					{
						SetField(125000015, CoreCommonTypes.Date.GetPostAdress(GetXField(controlNo).Replace(" ", ""), postFil));
					}
					if (GetXField(controlNo).Length == 5)
					{
						SetField(controlNo, GetXField(controlNo).Insert(3, " "));
					}
					WriteToReg("postnr", controlNo, true);
					break;
				case 125000015:
					WriteToReg("ort", controlNo, true);
					break;
				case 125000016:
					WriteToReg("epost", controlNo, true);
					break;
				case 125000017:
					WriteToReg("telefon", controlNo, true);
					break;
				case 125000018:
					WriteToReg("mobil", controlNo, true);
					break;
				case 125000019:
					WriteToReg("fax", controlNo, true);
					break;
                case 125000040:
                    WriteToReg("folje1", controlNo);
                    break;
				case 125000050:
					WriteToReg("folje2", controlNo);
					break;
				case 125000060:
					WriteToReg("folje3", controlNo);
					break;
				case 125000070:
					WriteToReg("folje4", controlNo);
					break;
                case 125000090:
                    WriteToReg("folje5", controlNo);
                    break;
				case 125000100:
					WriteToReg("anteckning", controlNo);
					break;
				case 125000030:
					WriteToReg("auto_transfer", controlNo);
					break;
			}
			return 0;
		}

		public override int ProcessRightMouseButtonDown( long controlNo, long choice )
		{
			base.ProcessButtonClicked(controlNo);
			return 0;
		}
	}
}
