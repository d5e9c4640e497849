using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.IO;
using System.Data;
using CoreTableModel;
using CoreFormModel;
using WinSkattMainClass;
using CoreSharedResources.Dialogs;
using CoreCommonTypes;
using CoreInfo;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using Microsoft.Win32;
using CoreMainForm;
using CoreConversionManager;
using CoreFileSerializer;
using System.Windows.Controls;
using System.ComponentModel;
using CoreImportExport;
using System.Resources;
using ChooseK10 = WinSkattDialogs.ChooseK10;

namespace CommonWinSkattFunctions
{
	/// <summary>
	/// Description of WinSkattForm.
	/// </summary>
	public partial class WinSkattForm : MainForm
	{
		/// <summary>
		/// Static, so the last sort direction and column are shared by every WinSkattForm instance.
		/// </summary>
		public static ListSortDirection column_LastSortDirection = ListSortDirection.Descending;
		public static GridViewColumn column_LastClicked = null;

		/// <summary>
		/// Funktion som skriver över fält på blankett ink1 med data från blankett k10
		/// Formuläret ska vara K10
		/// </summary>
		public bool GetValuesFromK10()
		{
			// When the first and last instance numbers of form 205 differ, there is more than one
			// K10, so the user has to pick which one to copy from.
			long k10MultNo = GetFirstMultNoInForm(205);
			if(k10MultNo != GetLastMultNoInForm(205))
			{
				ChooseK10.Open();
				if(!ChooseK10.Cancel)
				{
					k10MultNo = ChooseK10.GetMultNo();
				}
				else
				{
					// Returning here, before any field is cleared, leaves the ink1 fields
					// untouched when the user cancels the choice.
					return false;
				}
			}
			// Clear the targets first so that a value copied in an earlier run does not remain
			// when the chosen K10 lacks it.
			SetField(784000020, null);
			SetField(784000021, null);
			SetField(784000022, null);
			SetField(784000023, null);
			SetField(784000010, "");
			SetField(784000011, "");

			// The two X fields record which rule was chosen on K10: the first uses 205000025 and
			// the second uses 205005055.
			if(IsXSet(205000007, k10MultNo))
			{
				SetField(784000020, GetField(205000025, k10MultNo));
			}
			else if(IsXSet(205000008, k10MultNo))
			{
				SetField(784000020, GetField(205005055, k10MultNo));
			}
			else
			{
				// When neither rule is marked, the larger of the two amounts is used and the user
				// is told to check it.
				QuickMessage.Show("Du har på blankett K10 inte valt vilken regel du vill tillämpa.\nVi har hämtat det högsta värdet av sidan 1 och 2." +
					"\nDu bör kontrollera detta!");
				SetField(784000020, CTMath.MaxValue(GetField(205000025, k10MultNo), GetField(205005055, k10MultNo)));
			}
			SetField(784000021, GetField(205000905, k10MultNo));
			SetField(784000022, GetField(205000011, k10MultNo));
			SetField(784000023, CTMath.PosValue(GetField(205000306, k10MultNo) - GetField(205010021, k10MultNo)));
			SetField(784000010, GetXField(205000005, k10MultNo));
			SetField(784000011, GetXField(205000003, k10MultNo));
			return true;
		}

		/// <summary>
		/// Funktion som skriver över fält på blankett ink1 med data från blankett INK1
		/// Formuläret i sig ska vara INK1 -- används bara om beräkningsmetoden "Med läsbara värden för vissa fält" är vald
		/// </summary>
		/// <returns></returns>
		public void GetValuesFromINK1()
		{
			QuickMessage.Show("Vid hämtningen så förs inga uppgifter över beträffande skattereduktioner för Rot-/rutarbete samt gåva. Inte heller beträffande inkomst från utländsk arbetsgivare samt uppgifter för sjömän.",
				QuickMessage.Image.Information);
			// rensa alla fält
			long fld = 0;
			// Not every number in these ranges is a field, so GetIsFieldValid guards each
			// SetField.
			for(fld = 410000020; fld <= 410000131; fld++)
			{
				if(GetIsFieldValid(fld))
				{
					SetField(fld, null);
				}
			}
			for(fld = 410005040; fld <= 410005211; fld++)
			{
				if(GetIsFieldValid(fld))
				{
					SetField(fld, null);
				}
			}
			SetField(410005923, null, 1);
			SetField(410005924, null, 1);
			SetField(410005926, null, 1);
			SetField(410005927, null, 1);
			SetField(410005920, null, 1);
			SetField(410005921, null, 1);
			SetField(410005922, null, 1);
			SetField(410005925, null, 1);
			// överför data
			SetField(410000020, GetField(102005028));
			SetField(410000021, GetField(102005029));
			SetField(410000023, GetField(102005034));
			SetField(410000024, GetField(102005035));
			SetField(410000025, GetField(102005042));
			SetField(410000026, GetField(102005041));
			SetField(410000027, GetField(102005043));
			SetField(410000028, GetField(102005058));
			SetField(410000029, GetField(102005059));
			SetField(410000080, GetField(102005080));

			// When 410000001 reads "2013", fields 410000070 and 410000071 stay empty instead of
			// being copied.
			if(GetXField(410000001) == "2013")
			{
				SetField(410000070, null);
				SetField(410000071, null);
			}
			else
			{
				SetField(410000070, GetField(102005110));
				SetField(410000071, GetField(102005111));
			}
			SetField(410005190, GetField(102005120));
			SetField(410005191, GetField(102005123));
			SetField(410005192, GetField(102005125));
			SetField(410005193, GetField(102005129));
			SetField(410005194, GetField(102005132));
			SetField(410005195, GetField(102005134));
			SetField(410005196, GetField(102005136));
			SetField(410005197, GetField(102000080));
			SetField(410005198, GetField(102000083));
			SetField(410005199, GetField(102000089));
			// Uppdatera de fält som numera tagits bort från Deklarationen--Andrahandsuthyrning egenanvändning av privatbostad, sekundärt privat bostadsföretag
			if(GetField(102000062) != 0.0 || IsShowZero(102000062))
			{
				SetField(410005210, GetField(102000062));
			}
			else
			{
				SetField(410005210, GetField(102000061));
			}
			if(GetField(102000063) != 0.0 || IsShowZero(102000063))
			{
				SetField(410005211, GetField(102000063));
			}
			else
			{
				SetField(410005211, GetField(102000091));
			}

			SetField(410000040, GetField(102005039));
			SetField(410000041, GetField(102005040));

			// Överföring klar
			// Kontrollera positivt kapital på sid 11 KL2R, hämta i så fall beloppet.
			long multNo = GetFirstMultNoInForm(187);
			// kapslut starts from the first instance of form 187 only and is then added to for
			// every instance of form 196. An instance is counted only when its X field is unset
			// and its check field is non-zero.
			double kapslut = 0.0;
			if(FormExist(187, multNo))
			{
				if(!IsXSet(187000023, multNo))
				{
					if(GetField(187005075, multNo) != 0.0)
					{
						kapslut = GetField(187005072, multNo);
					}
				}
			}
			multNo = GetFirstMultNoInForm(196);
			// GetNextMultNoInForm returning 0 ends the walk over the instances of form 196.
			while(multNo != 0)
			{
				if(FormExist(196, multNo))
				{
					if(!IsXSet(196000011, multNo))
					{
						if(GetField(196000049, multNo) != 0.0)
						{
							kapslut += GetField(196000048, multNo);
						}
					}
				}
				multNo = GetNextMultNoInForm(196, multNo);
			}
			SetField(410000022, kapslut);
			// Överföring av underskott från närings- och periodiseringsfonder
			double ndf = GetField(102000928, 1);
			// 410000101 receives 102000928 itself. 410000104 receives the chosen source minus it,
			// so 100000 and 30000 give 70000.
			SetField(410000101, ndf, 1);
			if(GetField(102000011, 1) != 0.0 || IsShowZero(102000011))
			{
				ndf = GetField(102000011, 1) - ndf;
			}
			else
			{
				ndf = GetField(102000010, 1) - ndf;
			}
			SetField(410000104, ndf, 1);
			// Överföring av underksott enligt 4:e stycket
			double und = 0;
			if(GetField(102000021, 1) != 0.0 || IsShowZero(102000021))
			{
				und = GetField(102000021, 1);
			}
			else
			{
				und = GetField(102000020, 1);
			}
			if(GetField(102000023, 1) != 0.0 || IsShowZero(102000023))
			{
				und += GetField(102000023, 1);
			}
			else
			{
				und += GetField(102000022, 1);
			}
			SetField(410000102, und, 1);
			// Överföring av underskottsavdrag (fg år) enligt 66 kap 5 §
			if(GetField(102000013, 1) != 0.0 || IsShowZero(102000013))
			{
				SetField(410000105, GetField(102000013, 1), 1);
			}
			else
			{
				SetField(410000105, GetField(102000012, 1), 1);
			}
			// Överföring av belopp som ska föras till Fritidsbåtsberäkningen
			// Huruvida har vi fått några beloppsunderlag som ska överföras
			// Överför fält 33
			if(GetField(102000028, 1) != 0.0 || IsShowZero(102000028))
			{
				SetField(410005040, GetField(102000028, 1), 1);
			}
			else
			{
				SetField(410005040, GetField(102000027, 1), 1);
			}
			// Överför fält 34
			SetField(410005041, GetField(102000029, 1), 1);
			// Överför fält 35
			if(GetField(102000025, 1) != 0.0 || IsShowZero(102000025))
			{
				SetField(410005042, GetField(102000025, 1), 1);
			}
			else
			{
				SetField(410005042, GetField(102000024, 1), 1);
			}
			// Överför fält 47
			if(GetField(102000041, 1) != 0.0 || IsShowZero(102000041))
			{
				SetField(410005070, GetField(102000041, 1), 1);
			}
			else
			{
				SetField(410005070, GetField(102000040, 1), 1);
			}
			//Överför fält 49
			if(GetField(102000051, 1) != 0.0 || IsShowZero(102000051))
			{
				// Field 49 is the chosen amount plus 102005071. For example, 5000 and 1200 give
				// 6200.
				SetField(410005075, GetField(102000051, 1) + GetField(102005071, 1), 1);
			}
			else
			{
				SetField(410005075, GetField(102000050, 1) + GetField(102005071, 1), 1);
			}
			// Överför fält 46
			if(GetField(102000033, 1) != 0.0 || IsShowZero(102000033))
			{
				SetField(410005060, GetField(102000033, 1), 1);
			}
			else
			{
				SetField(410005060, GetField(102000032, 1), 1);
			}

			// överför fält 43
			SetField(410005050, GetField(102000014, 1), 1);
			SetField(410005051, GetField(102000016, 1), 1);
			SetField(410005052, GetField(102000017, 1), 1);
			SetField(410005053, GetField(102000018, 1), 1);
			SetField(410005073, GetField(102000046, 1), 1);
			SetField(410005076, GetField(102000056, 1), 1);
			SetField(410005071, GetField(102005070, 1), 1);
			SetField(410000080, GetField(102005080, 1), 1);
			SetField(410005923, GetField(102000049, 1), 1);
			SetField(410005924, GetField(102000052, 1), 1);
			SetField(410005926, GetField(102000066, 1), 1);
			SetField(410005927, GetField(102000067, 1), 1);

			// Hämta stämpelskatt
			if(GetField(102000043, 1) != 0.0 || IsShowZero(102000043))
			{
				SetField(410005920, GetField(102000043, 1), 1);
			}
			else
			{
				SetField(410005920, GetField(102000042, 1), 1);
			}
			if(GetField(102000058, 1) != 0.0 || IsShowZero(102000058))
			{
				SetField(410005921, GetField(102000058, 1), 1);
			}
			else
			{
				SetField(410005921, GetField(102000057, 1), 1);
			}
			if(GetField(102000048, 1) != 0.0 || IsShowZero(102000048))
			{
				SetField(410005922, GetField(102000048, 1), 1);
			}
			else
			{
				SetField(410005922, GetField(102000047, 1), 1);
			}
			if(GetField(102000065, 1) != 0.0 || IsShowZero(102000065))
			{
				SetField(410005925, GetField(102000065, 1), 1);
			}
			else
			{
				SetField(410005925, GetField(102000064, 1), 1);
			}
			// Hämta övrig preliminär skatt
			if(FormExist(900, 1))
			{
				// A non-zero 900005047 means other preliminary tax was entered in the dialog. Then
				// nothing is copied to 410000106, and the message asks the user to fill it in by
				// hand.
				if(GetField(900005047, 1) == 0.0)
					SetField(410000106, GetField(900005033, 1) + GetField(900005035, 1), 1);
				else
					QuickMessage.Show("Du har fyllt i övrig preliminär skatt i dialogen \"Prel. skatt tax 2013\" . Då sker ingen hämtning till fält 01 \"Avdragen A-skatt\". Du får manuellt fylla i fält 01 \"Avdragen A-skatt\"",
						QuickMessage.Image.Information);
			}

			// Hämta utländsk betalning
			WinSkattDialogs.Spec makeUtltPay = new WinSkattDialogs.Spec();
			// The foreign-payment spec is built for whichever form is active in WinSkattMain, not
			// for a fixed form number.
			makeUtltPay.PreProcessDialog(WinSkattMain.Instance.ActiveForm.FormNo);
			makeUtltPay.PostProcessDialog();
			makeUtltPay = null;

			SetField(410000920, "Om det finns inbetald F-skatt/SA-skatt så får du ta hänsyn till detta manuellt. Vill du få in summan i skatteberäkningen så kan du lägga till det i dialogen \"Kompletteringsbetalning\" på datumet 12/2");
		}

		/// <summary>
		/// Läser i fält 196000942 (fält för arbetsgivardeklarationen) och läser in personalstyrkan- och personalkostnader
		/// för det aktuella räkenskapsåret.
		/// </summary>
		/// <returns></returns>
		public void GetIncomeFromHB()
		{
			// 196000942 holds the path to the employer's declaration file. Rows in it are matched
			// against the workplace code in 196000002.
			string queryFile = GetXField(196000942);
			string workplaceIndCode = GetXField(196000002);
			List<object> dataList = new List<object>();
			// When the file is missing or cannot be imported, the else branch clears the source
			// fields and unlocks the staff fields.
			if(File.Exists(queryFile) && WinSkattMain.Instance.ImportFile(queryFile, ref dataList))
			{
				// The import list is expected to hold BasInfo first and FormModel second. The as
				// casts give null on any other type.
				BasInfo bi = dataList[0] as BasInfo;
				FormModel fModel = dataList[1] as FormModel;
				// The name is written only when empty, but the personal number is always
				// overwritten from the file.
				if(EmptyField(196000003))
				{
					SetField(196000003, bi.Name);
				}
				SetField(196000004, bi.PersonNo);
				long frm1MultNo = fModel.GetFirstMultNo(145);
				Form frm = fModel.GetForm(145, frm1MultNo);
				// With no form 145 in the imported file, the data-source field is cleared and the
				// staff fields are left editable.
				if(frm == null)
				{
					SetField(196000940, "");	// 945 i "Typ av datakälla"
					SetReadOnlyOnControls(false, false, 196000013, 196000014);
					return;
				}
				// Hämta personalstyrkan
				WinSkattForm frm1 = (WinSkattFormWorksheet)WinSkattMain.Instance.CreateTemplateForm(frm.GetFirstPageNo(), frm.MultNo);
				if(IsXSet(196000902) || IsXSet(196000903))
				{
					double pStyrkaM1 = 0.0;
					double pStyrkaOM1 = 0.0;
					double pKostnadM1 = 0;
					double pKostnadOM1 = 0;
					bool found1 = false;
					// The search stops after the first instance of form 145 that has a matching
					// row. All matching rows in that instance are summed.
					while(frm1MultNo != 0 && !found1)
					{
						// Each row takes 10 field numbers, so this covers 23 rows from 145000040
						// to 145000260. The code is at offset 0 and the four amounts are at
						// offsets +1 to +4.
						for(long fld = 145000040; fld <= 145000260; fld += 10)
						{
							if(frm1.GetXField(fld, frm1MultNo, fModel) == workplaceIndCode)
							{
								pStyrkaM1 += GetField(fld + 1, frm1MultNo, fModel);
								pStyrkaOM1 += GetField(fld + 2, frm1MultNo, fModel);
								pKostnadM1 += GetField(fld + 3, frm1MultNo, fModel);
								pKostnadOM1 += GetField(fld + 4, frm1MultNo, fModel);
								found1 = true;
							}
						}
						frm1MultNo = fModel.GetNextMultNo(145, frm1MultNo);
					}
					if(IsXSet(196000902))
					{
						SetField(196000013, pStyrkaM1);
						SetField(196000014, pStyrkaOM1);
						// Staff numbers taken from the file are locked. In every other path the
						// same controls are unlocked.
						SetReadOnlyOnControls(true, true, 196000013, 196000014);
						ProcessControl(196000013);		// anropa ProcessControl för att räknan ut och fylla i personalstyrkan
					}
					else
					{
						SetReadOnlyOnControls(false, false, 196000013, 196000014);
					}
					if(IsXSet(196000903))
					{
						// Staff costs from the file are added to the amounts already in 196000059
						// and 196000058, not written over them.
						pKostnadM1 += GetField(196000059);
						pKostnadOM1 += GetField(196000058);
						SetField(196010023, pKostnadM1);
						SetField(196010025, pKostnadOM1);
						ProcessControl(196010023);		// anropa ProcessControl för att räknan ut och fylla i personalkostnaden
					}
				}
				else
				{
					SetReadOnlyOnControls(false, false, 196000013, 196000014);
				}
			}
			else
			{
				SetField(196000940, "");		// 945 i "Typ av datakälla"
				SetField(196000942, "");	// resetta fältet som innehåller namn och sökväg till arbetsgivardeklarationen.
				SetReadOnlyOnControls(false, false, 196000013, 196000014);
			}
		}

		/// <summary>
		/// Tar reda på om den valda deklarationsfilen innehåller rätt personnummer i förhållande till
		/// den deklation som du vill läsa in.
		/// </summary>
		/// <param name="fileName"></param>
		/// <param name="type"></param>
		/// <returns></returns>
		public string GetPNoFromFile(string fileName, WinSkattMain.DeclarationType type)
		{
			List<object> seriaList = new List<object>();
			if(File.Exists(fileName))
			{
				// Only .dek3 and .dek2 files are accepted. Every failure path returns an empty
				// string rather than null.
				if(!fileName.EndsWith(".dek3") && !fileName.EndsWith(".dek2"))
				{
					QuickMessage.Show("Deklarationsfilen verkar vara sparad i en nyare version av programmet. Den går inte att öppna i" +
						" detta program.", "Fel vid öppnande av fil");
					return "";
				}
				seriaList = FileSerializer.Deserialize(fileName, true, false);
				if(seriaList == null)
				{
					QuickMessage.Show("Filen verkar inte vara en deklarationsfil eller så har något gått fel när filen har sparats.",
						"Fel vid öppnande av fil");
					return "";
				}
				BasInfo bas = new BasInfo();
				bas.FromSaveList(seriaList[0] as List<object>);
				string personNo = bas.PersonNo;
				// A personal number whose declaration type differs from type also gives an empty
				// string, so callers cannot tell it from a read failure.
				if(WinSkattMain.GetTypeOfDeclaration(personNo) == type)
				{
					return personNo;
				}
				else
				{
					return "";
				}
			}
			return "";
		}

		/// <summary>
		/// Metoden returnerar en lista med fält som inte ska räknas när man klickar på tabbsida för "Spara". Annars kan det hända
		/// att denna beräknas och påverkar då programmet och kan ge felaktigheter.
		/// </summary>
		/// <returns></returns>
		public override List<long> SaveTabItem_GetFormNosToIgnore()
		{
			// No form numbers are excluded at present, so the list is always empty.
			return new List<long>();
		}

		/// <summary>
		/// Funktionen returnerar true om inkomstslagen ska läggas in i beräkningsmatrisen för K4 på Del C.
		/// </summary>
		/// <param name="aType"></param>
		/// <returns></returns>
		public bool IsToSetOnK4PartC(string aType)
		{
			// These names must match the Värdetyp values selected in TransK4PartCExist, or the two
			// will disagree.
			if(aType == "Räntefonder" || aType == "Marknadsnot. obl. m.m.")
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Funktionen returnerar true om inkomstslagen ska läggas in i beräkningsmatrisen för K4 på Del D.
		/// </summary>
		/// <param name="aType"></param>
		/// <returns></returns>
		public bool IsToSetOnK4PartD(string aType)
		{
			// These names must match the Värdetyp values selected in TransK4PartDExist.
			if(aType == "Konvertibelt skuldebrev (ej mark.not)" || aType == "Aktieindexobl.(ej mark.not)" || aType == "Premieobligationer" ||
				aType == "Övriga värdepapper")
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returnerar om någon rad i tabellen "Transaktioner" för K4 kvarlåtenskap Del C vara satt. Alltså ska inkomstslaget läggas in.
		/// </summary>
		/// <returns></returns>
		public bool TransK4PartCExist()
		{
			// LIKE without wildcards matches the exact text only. Any exception from Select, such
			// as a missing column, is reported as false.
			string selection = @"Värdetyp LIKE 'Räntefonder' OR Värdetyp LIKE 'Marknadsnot. obl. m.m.'";
			DataTable dt = WinSkattMain.Instance.TableModel.GetTable("Transaktioner");
			try
			{
				DataRow[] foundRows = dt.Select(selection, "");
				if(foundRows.Length > 0)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			catch(Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Returnerar om någon rad i tabellen "Transaktioner" för K4 kvarlåtenskap Del D vara satt. Alltså ska inkomstslagen läggas in.
		/// </summary>
		/// <returns></returns>
		public bool TransK4PartDExist()
		{
			// The same four types as IsToSetOnK4PartD. Any exception from Select is reported as
			// false.
			string selection = @"Värdetyp LIKE 'Konvertibelt skuldebrev (ej mark.not)' OR Värdetyp LIKE 'Premieobligationer' OR " +
								@"Värdetyp LIKE 'Aktieindexobl.(ej mark.not)' OR Värdetyp LIKE 'Övriga värdepapper'";
			DataTable dt = WinSkattMain.Instance.TableModel.GetTable("Transaktioner");
			try
			{
				DataRow[] foundRows = dt.Select(selection, "");
				if(foundRows.Length > 0)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			catch(Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Hämtar 2-siffrig årsträng för fakturadatumet
		/// </summary>
		public static string GetTwoDigitYearString
		{
			get
			{
				string year;
				string yearString = "";
				year = FormatString.LongToString(DateTime.Today.Year);
				// Takes the last two characters of a four-digit year. Any other length gives an
				// empty string.
				if(year.Length == 4)
				{
					yearString = year.Substring(2, 2);
				}
				return yearString;
			}
		}

		public TableModel TableModel
		{
			get
			{
				// Both model properties forward to the single WinSkattMain instance, so every form
				// sees the same tables.
				return WinSkattMain.Instance.TableModel;
			}
		}

		public override FormModel FormModel
		{ 
			get
			{
				return WinSkattMain.Instance.FormModel;
			}
		}	
	}
}
