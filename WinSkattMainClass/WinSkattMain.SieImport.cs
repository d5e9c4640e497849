/*
 * Imports an SIE file into the tax form chosen by formNo, optionally also into BN6 and BNE, and
 * then refreshes the application's base information. DoImport checks the personnummer and that the
 * current main form matches the target, asks before overwriting, opens the form and clears or
 * zeroes its fields. It then fills the form through CreateImportArray, sieImport.CreateDataList
 * and ImportValues, and for the main declaration forms parses the file a second time with
 * SieKontoParser so ImportKontoValue can add account-level values. The class fields _checkSRU,
 * _checkSIE, showCHKSRU and fName are shared with the class's other methods. On success all forms
 * are updated, and for company-type forms AppData is reset while a few of its values are kept.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Xml.Serialization;

using CommonWinSkattFunctions;

using CoreSharedResources;
using CoreSharedResources.Dialogs;



using CoreFormModel;


using CoreDataBase;

using CoreMain;


using CoreEventManager;

using CoreUtilities;

using CoreConversionManager;

using CoreWarningManager;

using CorePrintEngine;

using CoreMainForm;
using CoreImportExport.SIE;
using CoreImportExport;
using CoreCommonTypes;

using WinSkattInfo;
using CoreInfo;
using Rakenskapsar = CoreInfo.AppData.Rakenskapsar;

namespace WinSkattMainClass
{
	public partial class WinSkattMain : MainCore
	{
		/// <summary>
		/// Do the actually import.
		/// </summary>
		public bool DoImport(SieImport sieImport, string filePath, long formNo, bool importIsArsbokslut,
			bool importBas96, bool importToBN6, bool importToBNE)
		{
			// Created only to ask GetMainForm which main form is active; the reference is dropped
			// once the switch below has used it.
			WinSkattForm winSkattForm = new WinSkattForm(0, 0);
			// Fresh lists on every import, so check entries from an earlier import do not carry
			// over into this one.
			_checkSRU = new ArrayList();
			_checkSIE = new ArrayList();

			// Stays empty for formNo 0. It later decides whether BasInfo and AppData are
			// refreshed, and the BN6 import overwrites it.
			string importToFormName = "";
			// Defaults to instance 1. Only the NEA and BNE dialogs can change it.
			long multNo = 1;
			// Starts true, so the final update runs unless an import step below sets it false and
			// nothing sets it back.
			bool success = true;

			QuickMessage.ReturnValue qMValue;

			// An empty personnummer only asks the user; any answer other than Yes aborts before
			// anything is changed.
			if (sieImport.personNo.Length == 0)
			{
				qMValue = QuickMessage.Show("SIE-filen saknar personnummer. \nVill du fortsätta importen?", ApplicationRoot.FormName, CoreSharedResources.Dialogs.QuickMessage.Type.YesNo, CoreSharedResources.Dialogs.QuickMessage.Image.Question);

				if (qMValue != CoreSharedResources.Dialogs.QuickMessage.ReturnValue.Yes)
					return false;
			}

			// Each known worksheet may only be imported while GetMainForm returns 0 or the
			// matching main form; otherwise the user is told to switch and the method returns
			// false.
			switch (formNo)
			{
				case 0:
					break;

				case (long)WinSkattFormWorksheetEnum.Deklaration2:
					importToFormName = "Bolagsdeklaration";

					if (winSkattForm.GetMainForm() == 0 || winSkattForm.GetMainForm() == (long)WinSkattMainFormEnum.Bolagsdeklaration)
					{

					}
					else
					{
						QuickMessage.Show("Du måste byta till " + importToFormName +
							" för att importera denna SIE fil.", ApplicationRoot.FormName, QuickMessage.Type.Ok, QuickMessage.Image.Info);
						return false;
					}
					break;

				case (long)WinSkattFormWorksheetEnum.Handelsbolagsdekl:
					importToFormName = "Handelsbolagsdeklaration";

					if (winSkattForm.GetMainForm() == 0 || winSkattForm.GetMainForm() == (long)WinSkattMainFormEnum.Handelsbolagsdeklaration)
					{

					}
					else
					{
						QuickMessage.Show("Du måste byta till " + importToFormName +
							" för att importera denna SIE fil.", ApplicationRoot.FormName, QuickMessage.Type.Ok, QuickMessage.Image.Info);
						return false;
					}
					break;

				case (long)WinSkattFormWorksheetEnum.StiftelseDeklaration:
					importToFormName = "Stiftelsedeklaration";

					if (winSkattForm.GetMainForm() == 0 || winSkattForm.GetMainForm() == (long)WinSkattMainFormEnum.Stiftelsedeklaration)
					{

					}
					else
					{
						QuickMessage.Show("Du måste byta till " + importToFormName +
							" för att importera denna SIE fil.", ApplicationRoot.FormName, QuickMessage.Type.Ok, QuickMessage.Image.Info);
						return false;
					}
					break;


				case (long)WinSkattFormWorksheetEnum.Inkomstdeklaration1:
					importToFormName = "Inkomstdeklaration 1";

					if (winSkattForm.GetMainForm() == 0 || winSkattForm.GetMainForm() == (long)WinSkattMainFormEnum.Inkomstdeklaration1)
					{

					}
					else
					{
						QuickMessage.Show("Du måste byta till " + importToFormName +
							" för att importera denna SIE fil.", ApplicationRoot.FormName, QuickMessage.Type.Ok, QuickMessage.Image.Info);
						return false;
					}
					break;

				// NEA belongs under Inkomstdeklaration 1, so that main form is required and the
				// same name is recorded.
				case (long)WinSkattFormWorksheetEnum.NEA:
					importToFormName = "Inkomstdeklaration 1";

					if (winSkattForm.GetMainForm() == 0 || winSkattForm.GetMainForm() == (long)WinSkattMainFormEnum.Inkomstdeklaration1)
					{
						// The dialog appears only when first and last mult numbers differ. For
						// example, instances 1 and 2 give first 1 and last 2, and the dialog is
						// shown; with a single instance multNo stays 1.
						if (Instance.FormModel != null && Instance.FormModel.GetFirstMultNo(formNo) != 0 &&
							Instance.FormModel.GetFirstMultNo(formNo) != Instance.FormModel.GetLastMultNo(formNo))
						{
							//Already exists, ask to overwrite or import as a new	
							WinSkattDialogs.AskForMultiple.Open(formNo, "Importera till befintlig NEA");
							// A cancelled dialog does not abort; multNo simply keeps its value of
							// 1.
							if (!WinSkattDialogs.AskForMultiple.Cancel)
								multNo = WinSkattDialogs.AskForMultiple.GetMultNo();
						}
					}
					else
					{
						QuickMessage.Show("Du måste byta till " + importToFormName +
							" för att importera denna SIE fil.", ApplicationRoot.FormName, QuickMessage.Type.Ok, QuickMessage.Image.Info);
						return false;
					}
					break;

				// Any worksheet number not listed above cannot be mapped to a form, so the import
				// stops.
				default:
					QuickMessage.Show(ApplicationRoot.FormName + " kan inte avgöra till vilken blankett denna SIE fil ska importeras.", ApplicationRoot.FormName, QuickMessage.Type.Ok, QuickMessage.Image.Info);
					return false;

			}
			
			winSkattForm = null;

			// Confirm import
			if (Instance.FormModel != null && Instance.FormModel.GetFirstMultNo(formNo) != 0)
			{
				// Asked whenever any instance of the target worksheet exists, whichever multNo was
				// chosen; anything but Yes aborts.
				qMValue = QuickMessage.Show(@"Vill du skriva över befintlig " +
					ApplicationInfo.FormInfo.GetVisualFormName(ApplicationInfo.FormInfo.GetWorksheetName(formNo)) + @"? I annat fall avbryts importen.", "SIE-import",
					QuickMessage.Type.YesNo, QuickMessage.Image.Alert);

				if (qMValue != CoreSharedResources.Dialogs.QuickMessage.ReturnValue.Yes)
					return false;

			}

			if (Instance.FormModel != null)
			{
				// The BNE overwrite question comes before any field is touched, so declining
				// leaves every form unchanged.
				if (importToBNE && Instance.FormModel.GetFirstMultNo((long)WinSkattFormWorksheetEnum.KvittensBlankettNE) != 0)
				{
					qMValue = QuickMessage.Show(@"Vill du skriva över befintlig BNE? I annat fall avbryts importen.", "SIE-import",
						QuickMessage.Type.YesNo, QuickMessage.Image.Alert);

					if (qMValue != CoreSharedResources.Dialogs.QuickMessage.ReturnValue.Yes)
						return false;
				}
			}

			// Show form in import is not the main form

			if (formNo > 1 && multNo > 0)
				ShowForm(formNo, multNo);


			// Clear and import
			if (FormModel.GetForm(formNo, multNo) != null)
			{
				// Each form type is prepared differently: some pages are cleared, while the income
				// forms only have certain fields zeroed.
				switch (formNo)
				{
						// clear field also in page 3
					case (long)WinSkattFormWorksheetEnum.Deklaration2:
						// These values are read before ClearFields and written back afterwards so
						// they survive the clearing; swapping the order would lose them.
						string dubblaTaxeringsArJa = AnyForm.GetXField(136000050, 1), 
							dubblaTaxeringsArNej = AnyForm.GetXField(136000051, 1), 
							datum = AnyForm.GetXField(136000052, 1), 
							dubblaTaxeringsArJaSida3 = AnyForm.GetXField(136005001, 1), 
							dubblaTaxeringsArNejSida3 = AnyForm.GetXField(136005002, 1), 
							datumSida3 = AnyForm.GetXField(136005003, 1);
						double ranta_avd = AnyForm.GetField(136000888, 1);

						// Both page 1 and page 3 are cleared, which is why the page 3 copies are
						// saved as well.
						FormModel.GetForm(formNo, multNo).GetPage((long)WinSkattFormPageEnum.Deklaration2_1).ClearFields();
						FormModel.GetForm(formNo, multNo).GetPage((long)WinSkattFormPageEnum.Deklaration_3).ClearFields();

						AnyForm.SetField(136000050, dubblaTaxeringsArJa, 1);
						AnyForm.SetField(136000051, dubblaTaxeringsArNej, 1);
						AnyForm.SetField(136000052, datum, 1);
						AnyForm.SetField(136000888, ranta_avd, 1);
						AnyForm.SetField(136005001, dubblaTaxeringsArJaSida3, 1);
						AnyForm.SetField(136005002, dubblaTaxeringsArNejSida3, 1);
						AnyForm.SetField(136005003, datumSida3, 1);

						break;

					case (long)WinSkattFormWorksheetEnum.StiftelseDeklaration:
						// Stiftelsedeklaration - clear the form
						FormModel.GetForm(formNo, multNo).GetPage((long)WinSkattFormPageEnum.st_dekl_ek_1).ClearFields();
						// Only these two pages are cleared; other pages of the form keep their
						// values.
						FormModel.GetForm(formNo, multNo).GetPage((long)WinSkattFormPageEnum.Stiftelse_5).ClearFields();
						break;

					case (long)WinSkattFormWorksheetEnum.Handelsbolagsdekl:
						// Handelsbolagsdeklaration - clear the form
						
						FormModel.GetForm(formNo, multNo).GetPage((long)WinSkattFormPageEnum.ek_handelsbolag_1).ClearFields();
						// Same pattern as the foundation form: two pages cleared, the rest
						// untouched.
						FormModel.GetForm(formNo, multNo).GetPage((long)WinSkattFormPageEnum.Handelsbolag_5).ClearFields();
						break;

					case (long)WinSkattFormWorksheetEnum.Inkomstdeklaration1:
						// The årsbokslut mark is set only when the caller says the file is an
						// annual closing; it is never cleared here.
						if (importIsArsbokslut)
							AnyForm.SetField((long)WinSkattFormIDEnum.Inkomstdekaration1_Arsbokslut, "X", multNo);

						// These fields are zeroed rather than the page being cleared, so other
						// entries in the instance stay as they were.
						AnyForm.SetField(187000030, 0d, multNo);
						AnyForm.SetField(187000031, 0d, multNo);
						AnyForm.SetField(187000032, 0d, multNo);
						AnyForm.SetField(187000033, 0d, multNo);
						AnyForm.SetField(187000034, 0d, multNo);
						AnyForm.SetField(187000040, 0d, multNo);
						AnyForm.SetField(187000041, 0d, multNo);
						AnyForm.SetField(187000042, 0d, multNo);
						AnyForm.SetField(187000043, 0d, multNo);
						AnyForm.SetField(187000050, 0d, multNo);
						AnyForm.SetField(187000051, 0d, multNo);
						AnyForm.SetField(187000052, 0d, multNo);
						AnyForm.SetField(187000053, 0d, multNo);
						AnyForm.SetField(187000060, 0d, multNo);
						AnyForm.SetField(187000061, 0d, multNo);
						AnyForm.SetField(187000062, 0d, multNo);
						AnyForm.SetField(187000063, 0d, multNo);
						AnyForm.SetField(187000070, 0d, multNo);
						AnyForm.SetField(187000080, 0d, multNo);
						AnyForm.SetField(187000090, 0d, multNo);
						AnyForm.SetField(187000100, 0d, multNo);
						AnyForm.SetField(187000101, 0d, multNo);
						AnyForm.SetField(187000102, 0d, multNo);
						AnyForm.SetField(187000103, 0d, multNo);
						AnyForm.SetField(187000110, 0d, multNo);
						AnyForm.SetField(187000111, 0d, multNo);
						AnyForm.SetField(187000120, 0d, multNo);
						break;
					case (long)WinSkattFormWorksheetEnum.NEA:
						// The mark is set only if instance 1 of Inkomstdeklaration 1 exists, but
						// it is written to the chosen multNo.
						if (AnyForm.FormExist((long)WinSkattFormWorksheetEnum.Inkomstdeklaration1, 1))
						{
							if (importIsArsbokslut)
								AnyForm.SetField((long)WinSkattFormIDEnum.Inkomstdekaration1_Arsbokslut, "X", multNo);

						}
						// Form will not be cleared only set the blanket numbers to 0 so they are not added multiple times.
						AnyForm.SetField(188000030, 0d, multNo);
						AnyForm.SetField(188000031, 0d, multNo);
						AnyForm.SetField(188000032, 0d, multNo);
						AnyForm.SetField(188000033, 0d, multNo);
						AnyForm.SetField(188000034, 0d, multNo);
						AnyForm.SetField(188000040, 0d, multNo);
						AnyForm.SetField(188000041, 0d, multNo);
						AnyForm.SetField(188000042, 0d, multNo);
						AnyForm.SetField(188000043, 0d, multNo);
						AnyForm.SetField(188000050, 0d, multNo);
						AnyForm.SetField(188000051, 0d, multNo);
						AnyForm.SetField(188000052, 0d, multNo);
						AnyForm.SetField(188000053, 0d, multNo);
						AnyForm.SetField(188000060, 0d, multNo);
						AnyForm.SetField(188000061, 0d, multNo);
						AnyForm.SetField(188000062, 0d, multNo);
						AnyForm.SetField(188000063, 0d, multNo);
						AnyForm.SetField(188000070, 0d, multNo);
						AnyForm.SetField(188000080, 0d, multNo);
						AnyForm.SetField(188000090, 0d, multNo);
						AnyForm.SetField(188000100, 0d, multNo);
						AnyForm.SetField(188000101, 0d, multNo);
						AnyForm.SetField(188000102, 0d, multNo);
						AnyForm.SetField(188000103, 0d, multNo);
						AnyForm.SetField(188000110, 0d, multNo);
						AnyForm.SetField(188000111, 0d, multNo);
						AnyForm.SetField(188000120, 0d, multNo);
						break;

					default:
						break;
				}

				// Create import array

				string visualFormName = ApplicationInfo.FormInfo.GetVisualFormName(ApplicationInfo.FormInfo.GetWorksheetName(formNo));
				// False from here until the data list is built. If CreateImportArray or
				// CreateDataList fails, only a successful BNE import below can make it true again.
				success = false;

				if (CreateImportArray(sieImport, visualFormName, ApplicationRoot.ApplicationPath))
				{
					if (sieImport.CreateDataList())
					{
						
						// The target instance and worksheet are stored on sieImport before values
						// are written, with the worksheet number as a string.
						sieImport.multNo = multNo;
						sieImport.formNo = formNo.ToString();

						
						ImportValues(sieImport, formNo, multNo);

						if (formNo == (long)WinSkattFormWorksheetEnum.Deklaration2 ||
							formNo == (long)WinSkattFormWorksheetEnum.Inkomstdeklaration1 ||
							formNo == (long)WinSkattFormWorksheetEnum.NEA ||
							formNo == (long)WinSkattFormWorksheetEnum.StiftelseDeklaration ||
							formNo == (long)WinSkattFormWorksheetEnum.Handelsbolagsdekl)
						{
							//Needed to get periodinfo
							SieKontoImport siekontoImport = new SieKontoImport();
							// The same file is parsed again into a SieKontoImport. Values from it
							// are used only if Compile(false) succeeds; otherwise the import
							// continues without them.
							SieKontoParser parser = new SieKontoParser(siekontoImport, filePath, true);

							if (parser.Compile(false))
							{
								// The parsed name is kept in the class field fName for use by
								// other methods.
								fName = ((SieImport)siekontoImport).name;
								ImportKontoValue(siekontoImport, sieImport);
							}

							siekontoImport = null;
							parser = null;
						}

						if (formNo == (long)WinSkattFormWorksheetEnum.Handelsbolagsdekl)
						{
							// After import, a negative value in this field is replaced with 0.
							if (AnyForm.GetField(141000052, multNo) < 0)
							{
								AnyForm.SetField(141000052, 0, multNo);
							}
						}

						// Set before the balance check, so an imbalance only warns and does not
						// fail the import.
						success = true;

						// Check so that tot tillgångar = tot skulder.

						switch (formNo)
						{
							case (long)WinSkattFormWorksheetEnum.Deklaration2:

								// The two totals are compared for exact equality, so any
								// difference at all triggers the warning.
								if (AnyForm.GetField((long)WinSkattFormIDEnum.Deklaration2_TotalaTillgangar, multNo) != AnyForm.GetField((long)WinSkattFormIDEnum.Deklaration2_TotaltEgetKapital_OchSkulder, multNo))
								{
									QuickMessage.Show("Tillgångar och summa skulder och eget kapital är inte lika stora.", ApplicationRoot.FormName);
								}

								break;
							case (long)WinSkattFormWorksheetEnum.Inkomstdeklaration1:
								if (AnyForm.GetField((long)WinSkattFormIDEnum.Inkomstdekalaration1_TotaltEgetkapitalSkulder, multNo) != AnyForm.GetField((long)WinSkattFormIDEnum.Inkomstdekalaration1_SumTillgagarper31december, multNo))
								{
									QuickMessage.Show("Tillgångar och summa skulder och eget kapital är inte lika stora.", ApplicationRoot.FormName);
								}
								break;
							case (long)WinSkattFormWorksheetEnum.NEA:
								if (AnyForm.GetField((long)WinSkattFormIDEnum.NEA_TotaltEgetkapitalSkulder, multNo) != AnyForm.GetField((long)WinSkattFormIDEnum.NEA_SumTillgangarper31december, multNo))
								{
									QuickMessage.Show("Tillgångar och summa skulder och eget kapital är inte lika stora.", ApplicationRoot.FormName);
								}
								break;
						}
					}
				}
			}

			// Import to BN6

			if (importToBN6)
			{
				// BN6 always goes to instance 1. Afterwards importToFormName becomes the
				// application's form name, which then decides the BasInfo/AppData block below.
				DoImportToBN6(filePath, 1, importBas96);
				importToFormName = ApplicationRoot.FormName;
			}


			// When the main target is formNo 1 and only BNE is imported, the SRU message is turned
			// off here.
			if (formNo == 1)
			{
				if (importToBNE && !importToBN6)
				{
					// Do it here and not in conversion because 
					// SRU-kodkontroll only will be run at once.
					showCHKSRU = false;
				}
			}

			/* import to BNE */
			if (importToBNE)
			{
				// formNo is reused for BNE, so every later use of formNo refers to the BNE
				// worksheet.
				formNo = (long)WinSkattFormWorksheetEnum.KvittensBlankettNE;

				// Ask for multiple form
				// Already exists, ask to overwrite or import as a new	
				if (Instance.FormModel != null && Instance.FormModel.GetFirstMultNo(formNo) != 0 &&
					Instance.FormModel.GetFirstMultNo(formNo) != Instance.FormModel.GetLastMultNo(formNo))
				{
					WinSkattDialogs.AskForMultiple.Open(formNo, "Importera till befintlig BNE");
					// On cancel, multNo keeps its earlier value, which may be the instance chosen
					// for NEA, and the import continues.
					if (WinSkattDialogs.AskForMultiple.Cancel)
					{
						// Dont return here
					}
					else
						multNo = WinSkattDialogs.AskForMultiple.GetMultNo();
				}


				// Show form if BNE is not the main form
				if (formNo > 1 && multNo > 0)
					ShowForm(formNo, multNo);


				// Clear and import
				if (FormModel.GetForm(formNo, multNo) != null)
				{
					// clear the form
					for (long fId = 647000010; fId <= 647000120; fId++)
					{
						// Covers ids 647000010 to 647000120 inclusive, 111 ids in all. The ten
						// listed cases are left alone and every other valid id is set to null.
						switch (fId)
						{
							case 647000012:
							case 647000014:
							case 647000022:
							case 647000032:
							case 647000041:
							case 647000063:
							case 647000065:
							case 647000094:
							case 647000105:
							case 647000111:
							{
								// kvittensblanketten reserverad skall ej clearas

								break;
							}

							default:
							{
								// Only ids that GetIsFieldValid accepts for this instance are
								// cleared; gaps in the range are skipped.
								if (AnyForm.GetIsFieldValid(fId, multNo))
								{
									AnyForm.SetField(fId, null, multNo);
								}

								break;
							}

						}
					}

					// Import blankett BNE
					string visualFormName = ApplicationInfo.FormInfo.GetVisualFormName(ApplicationInfo.FormInfo.GetWorksheetName(formNo));

					// BNE values come from the same sieImport, rebuilt for the BNE form name.
					if (CreateImportArray(sieImport, visualFormName, ApplicationPath))
					{
						if (sieImport.CreateDataList())
						{

							sieImport.multNo = multNo;
							sieImport.formNo = formNo.ToString();


							ImportValues(sieImport, formNo, multNo);

							// A successful BNE import sets success true even if the main form
							// import failed earlier.
							success = true;

						}
					}
				}
				/* /import to BNE */
			}

			// showCHKSRU may have been set during the imports above; the message appears only
			// after all of them have finished.
			if (showCHKSRU)
				QuickMessage.Show("Något värde saknar eller har felaktig SRU-kod. Du kommer nu till SRU-kontrollen så du kan åtgärda detta.", ApplicationRoot.FormName, CoreSharedResources.Dialogs.QuickMessage.Type.Ok, QuickMessage.Image.Info);

			// Update forms
			if (success == true)
			{
				// Recalculation runs only on success. The base-info refresh below applies only to
				// the three company-type form names.
				UpdateAllForms();
				if (importToFormName == "Bolagsdeklaration" ||
					importToFormName == "Stiftelsedeklaration" ||
					importToFormName == "Handelsbolagsdeklaration")
				{
					// A personnummer of one character or "-" is ignored. A different valid number
					// resets BasInfo before the new values are written.
					if (sieImport.personNo.Length > 1 && sieImport.personNo != "-")
					{
						if (BasInfo.PersonNo != sieImport.personNo)
						{
							BasInfo.ResetBasInfo();
						}
					}

					// These values are read before ResetAppData and restored afterwards, so the
					// handler, status, start date, NotWK flag and year list survive the reset.
					List<Rakenskapsar> rakArList = Instance.AppData.RakenArList;
					string hand = AppData.Handlaggare;
					string handN = AppData.HandlaggareNamn;
					string stat = AppData.Status;
					string dPob = AppData.DatumPoborjad;
					bool notWk = AppData.NotWK;

					// Everything else in AppData returns to its reset state.
					AppData.ResetAppData();

					// Save values that we don't want to change
					AppData.Handlaggare = hand;
					AppData.HandlaggareNamn = handN;
					AppData.Status = stat;
					AppData.DatumPoborjad = dPob;
					AppData.NotWK = notWk;
					AppData.RakenArList = rakArList;

					// Uses the same length and "-" rule as above, so a rejected number leaves
					// BasInfo.PersonNo as the reset left it.
					if (sieImport.personNo.Length > 1 && sieImport.personNo != "-")
					{
						BasInfo.PersonNo = sieImport.personNo;
					}
					// Each field is copied only when it is non-empty, so empty SIE values never
					// overwrite what BasInfo holds.
					if (sieImport.name.Length != 0)
					{
						BasInfo.Name = sieImport.name;
					}
					if (sieImport.street.Length != 0)
					{
						BasInfo.StreetAdress = sieImport.street;
					}
					if (sieImport.zipCode.Length != 0)
					{
						BasInfo.ZipCode = sieImport.zipCode;
					}
					if (sieImport.city.Length != 0)
					{
						BasInfo.City = sieImport.city;
					}
					if (sieImport.telephoneNo.Length != 0)
					{
						BasInfo.TelephoneNo = sieImport.telephoneNo;
					}
					// "0-0" is treated the same as a missing year.
					if (sieImport.year.Length != 0 && sieImport.year != "0-0")
					{
						AppData.RakenAr = sieImport.year;
					}

					if (sieImport.lastYear.Length != 0 && sieImport.lastYear != "0-0")
					{
						AppData.FRakenAr = sieImport.lastYear;
					}

				}

				// Set for every successful import, whichever form was the target.
				AppData.SieImported = true;
			}
			// False for any early abort or failed import. True if the main form or BNE import
			// succeeded, or if no import step set it false.
			return success;
		}

	}



}
