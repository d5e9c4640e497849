/*
 * Imports the account balances of an SIE file into form 585 for the partial WinSkattMain class.
 * DoImportToBN6 parses the file, checks the active main form and the parsed personNo, and picks or
 * confirms the target instance of form 585. It then resets the shared accumulator fields with
 * InitSieDataFields and feeds each parsed account through ImportSieToBN6 or ImportSieToBN6EUBAS99,
 * which add IB and UB into those fields by account range. The sums are written to an IB block and
 * a UB block of page 585000. Accounts outside the summed ranges go to WriteMsgToForm, and
 * CreateCHSKSIE lays out _checkSIE on form 802, 35 rows per instance.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CommonWinSkattFunctions;
using Core = CoreMain.MainCore;
using FormWorksheet = CommonWinSkattFunctions.WinSkattFormWorksheet;
using CoreFormModel;
using CoreImportExport;
using CoreImportExport.SIE;
using CoreSharedResources;
using CoreFileSerializer;
using CoreSharedResources.Dialogs;
using CoreFormMode;
using CoreBotManager;
using System.Linq;


namespace WinSkattMainClass
{
    /// <summary>
    /// Custom class, inherited from MainCore.
    /// </summary>
    public partial class WinSkattMain : Core
    {
        /// <summary>
        /// Runs the whole import. multNo is only a fallback instance number, because the first
        /// existing instance of form 585 replaces it whenever there is one. importBas96 chooses
        /// between the two account mappings. Every early return (blocked main form, declined
        /// prompt, declined overwrite) happens before InitSieDataFields, so accumulators and forms
        /// are left as they were.
        /// </summary>
        public void DoImportToBN6(string filePath, long multNo, bool importBas96)
        {
            Konto k;
            bool isAB = false;
            bool isHB = false;
            SieKontoParser sp = null;

            // sieImport is assigned here without a local declaration, so the parsed name, personNo
            // and kontoList stay on the instance after the call.
            sieImport = new SieKontoImport();
            sp = new SieKontoParser(sieImport, filePath, true);
            // Compile runs the parse, and everything below reads its results from sieImport, so it
            // has to come before any check or prompt.
            sp.Compile(false);

            // A form with number 0 and instance 0 is built only so that GetMainForm can report
            // which main form is active.
            WinSkattForm form = new WinSkattForm(0, 0);

            // personNo is tested character by character. isAB needs a first character of 5 and a
            // third character other than 0 or 1. isHB needs a first character of 9, a second other
            // than 0, and a third other than 0 or 1. For example, "5560" gives isAB true, while
            // "5510" gives false because its third character is 1. Strings of three characters or
            // fewer leave both flags false.
            if (sieImport.personNo.Length > 3)
            {
                if (sieImport.personNo.Substring(0,1) == "5" && sieImport.personNo.Substring(2,1) != "0" && sieImport.personNo.Substring(2,1) != "1")
                {
                    isAB = true;
                }
                if (sieImport.personNo.Substring(0, 1) == "9" && sieImport.personNo.Substring(1, 1) != "0" && sieImport.personNo.Substring(2, 1) != "0" && sieImport.personNo.Substring(2, 1) != "1")     
                {
                    isHB = true;
                }
            }

            // Main forms 135, 190 and 140 stop the import with an OK message; any other main form
            // continues.
            if (form.GetMainForm() == 135 || form.GetMainForm() == 190 || form.GetMainForm() == 140)
            {
                QuickMessage.Show("Du måste byta till: Allmän självdeklaration för att importera denna SIE fil.", "BL Skatt 2013.5.107", QuickMessage.Type.OK, QuickMessage.Image.Asterisk, false, "");
                return;
            }
          
            // The probe form is dropped here; the variable is reused later for the form-585
            // writer.
            form = null;
       
            // The prompts only ask. Answering No returns before anything changes, and Yes
            // continues the same import as for an unflagged file. An empty personNo skips both
            // prompts.
            if (sieImport.personNo.Length != 0 && isAB != false)
            {
                    QuickMessage.ReturnValue q = QuickMessage.Show("Sie filen är sannolikt för ett AB, BL Skatt importerar till BN6. Vill du fortfarande importera filen till BN6?", "BL Skatt 2013.5.107", QuickMessage.Type.YesNo, QuickMessage.Image.Question, false, "");
                    if (q == QuickMessage.ReturnValue.No)
                        return;
            }
            else if (sieImport.personNo.Length != 0)
            {
                if (isHB == true)
                {
                    QuickMessage.ReturnValue q = QuickMessage.Show("Sie filen är sannolikt för ett HB, BL Skatt importerar till BN6. Vill du fortfarande importera filen till BN6?", "BL Skatt 2013.5.107", QuickMessage.Type.YesNo, QuickMessage.Image.Question, false, "");
                    if (q == QuickMessage.ReturnValue.No)
                        return;  
                }
            }

            // 585 is the form number used by every lookup, creation and field write below.
            long formNo = 585;
            long existingMultNo = 0;

            // With one existing instance, its number replaces multNo directly. With two or more,
            // the dialog lets the user choose, and cancelling keeps the first instance. The
            // caller's multNo is used only when form 585 has no instance yet.
            if (Instance.FormModel != null && Instance.FormModel.GetFirstMultNo(formNo) != 0) 
            {
                existingMultNo = Instance.FormModel.GetFirstMultNo(formNo);
                if (existingMultNo != 0 && Instance.FormModel.GetNextMultNo(formNo, existingMultNo) != 0)
                {
                    WinSkattDialogs.AskForMultiple.Open(formNo, "Importera till befintlig BN6");
                    if (!WinSkattDialogs.AskForMultiple.Cancel)
                        existingMultNo = WinSkattDialogs.AskForMultiple.GetMultNo();
                }
                multNo = existingMultNo;
            }


            // Overwriting is confirmed here because the page is cleared further down; any answer
            // other than Yes aborts.
            if (base.FormModel.GetForm(formNo, multNo) != null)
            {
                QuickMessage.ReturnValue ret = QuickMessage.Show("Vill du skriva över befintligt BN6? I annat fall avbryts importen.", "BL Skatt 2013.5.107", QuickMessage.Type.YesNo, QuickMessage.Image.Question, false, "");
                if (ret != QuickMessage.ReturnValue.Yes)
                    return;
            }

            // The reset has to come after every prompt and before the account loop.
            InitSieDataFields();
            
            // _checkSIE is emptied so the check form lists entries from this file only.
            _checkSIE.Clear();

            for (int i = 0; i < sieImport.kontoList.Count; i++)
            {
                // Each entry is cast to Konto, and its number, name, UB and IB are passed in that
                // order. importBas96 selects the same routine for every account.
                k = sieImport.kontoList[i] as Konto;

                if (importBas96)
                {
                    ImportSieToBN6(k.kontoNo, k.kontoName, k.UB, k.IB);
                }
                else
                {
                    ImportSieToBN6EUBAS99(k.kontoNo, k.kontoName, k.UB, k.IB);
                }
            }

            //Skapa blancketter för import och skriv values i fälten
            if ((object)base.FormModel.GetForm(102, 1) == null)
            {
                // Form 102, instance 1, is created together with its GUI form only when it does
                // not exist yet.
                CreateForm(102, 1);
                Instance.CreateGUIForm(102, 0, 0, 1);
            }


            // When multNo is 0, no form 585 is created here, so the write block below runs only if
            // GetForm already returns a form for instance 0.
            if (multNo > 0)
            {
                CreateForm(formNo, multNo);
                Instance.CreateGUIForm(formNo, 0, 0, multNo);
            }

            if ((object)base.FormModel.GetForm(formNo, multNo) != null)
            {
                // Field 585000055 is read before ClearFields and written back afterwards, so its
                // value survives the page being cleared. An empty field (null, as every amount
                // field of a new form is) reads as 0, as GetField reads it.
                Field f = base.FormModel.GetForm(formNo, multNo).GetPage(585000).GetField(585000055);
                double tmpYear5Fond = f.GetCurrent().Value.GetValueOrDefault();
                
                // Clearing happens after field 585000055 has been read and before any SetField, so
                // the old page content is replaced rather than merged.
                base.FormModel.GetForm(formNo, multNo).GetPage(585000).ClearFields();
   
                // Both branches write the same field numbers. Fields 585000xxx take the IB sums,
                // and fields 585005xxx with the same last three digits take the UB sums, so
                // 585000005 and 585005005 hold IB and UB of the same account group. Only the
                // source accumulators differ between the two mappings.
                if (importBas96)
                {
                    form = new WinSkattForm(formNo, multNo);

                    form.SetField(585000002, (object)sieImport.name);

                    form.SetField(585000005, (object)IBkonto1010_1019);
                    form.SetField(585000006, (object)IBkonto1020_1099);
                    form.SetField(585000010, (object)IBkonto1200_1299);
                    form.SetField(585000011, (object)IBkonto1300_1399);
                    form.SetField(585000013, (object)IBkonto1400_1469);
                    form.SetField(585000012, (object)IBkonto1470_1489);
                    form.SetField(585000015, (object)IBkonto1490_1499);
                    form.SetField(585000014, (object)IBkonto1500_1599);
                    form.SetField(585000007, (object)IBkonto1613_1617__1619);
                    form.SetField(585000017, (object)IBkonto1618);
                    form.SetField(585000019, (object)IBkonto1620_1639);
                    form.SetField(585000020, (object)IBkonto1640_1689);
                    form.SetField(585000023, (object)IBkonto1690_1799__1960_1969__1990_1999);
                    form.SetField(585000022, (object)IBkonto1800_1899);
                    form.SetField(585000025, (object)IBkonto2100_2199);
                    form.SetField(585000027, (object)IBkonto2300_2309__2340_2399);
                    form.SetField(585000026, (object)IBkonto2310_2339);
                    form.SetField(585000028, (object)IBkonto2410_2439__2480_2489);
                    form.SetField(585000031, (object)IBkonto2010_2090__2200_2299__2530_2699);
                    form.SetField(585000030, (object)IBkonto2510_2529);
                    form.SetField(585000032, (object)IBkonto2700_2799);
                    form.SetField(585000033, (object)IBkonto2820_2829);
                    form.SetField(585000034, (object)IBkonto2830_2839);
                    form.SetField(585000040, (object)IBkonto2800_2819__2840_2849__2860_2869__2880_2889);
                    // The value saved before ClearFields is restored here, inside the IB block.
                    form.SetField(585000055, (object)tmpYear5Fond);


                    form.SetField(585005002, (object)sieImport.name);

                    form.SetField(585005005, (object)UBkonto1010_1019);
                    form.SetField(585005006, (object)UBkonto1020_1099);
                    form.SetField(585005010, (object)UBkonto1200_1299);
                    form.SetField(585005011, (object)UBkonto1300_1399);
                    form.SetField(585005013, (object)UBkonto1400_1469);
                    form.SetField(585005012, (object)UBkonto1470_1489);
                    form.SetField(585005015, (object)UBkonto1490_1499);
                    form.SetField(585005014, (object)UBkonto1500_1599);
                    form.SetField(585005007, (object)UBkonto1613_1617__1619);
                    form.SetField(585005017, (object)UBkonto1618);
                    form.SetField(585005019, (object)UBkonto1620_1639);
                    form.SetField(585005020, (object)UBkonto1640_1689);
                    form.SetField(585005023, (object)UBkonto1690_1799__1960_1969__1990_1999);
                    form.SetField(585005022, (object)UBkonto1800_1899);
                    form.SetField(585005025, (object)UBkonto2100_2199);
                    form.SetField(585005027, (object)UBkonto2300_2309__2340_2399);
                    form.SetField(585005026, (object)UBkonto2310_2339);
                    form.SetField(585005028, (object)UBkonto2410_2439__2480_2489);
                    form.SetField(585005031, (object)UBkonto2010_2090__2200_2299__2530_2699);
                    form.SetField(585005030, (object)UBkonto2510_2529);
                    form.SetField(585005032, (object)UBkonto2700_2799);
                    form.SetField(585005033, (object)UBkonto2820_2829);
                    form.SetField(585005034, (object)UBkonto2830_2839);
                    form.SetField(585005040, (object)UBkonto2800_2819__2840_2849__2860_2869__2880_2889);

                    // UpdateCtrls comes after every SetField of the branch, so the controls show
                    // the final values.
                    form.UpdateCtrls();
                    form = null;
                }
                else
                {
                    // Same layout as the Bas96 branch, filled from the EU99 accumulators instead.
                    // For example, field 585000005 takes EU99IBkonto1900_1919 here in place of
                    // IBkonto1010_1019.
                    form = new WinSkattForm(formNo, multNo);

                    form.SetField(585000002, (object)sieImport.name);

                    form.SetField(585000005, (object)EU99IBkonto1900_1919);
                    form.SetField(585000006, (object)EU99IBkonto1920_1969);
                    form.SetField(585000010, (object)EU99IBkonto1500_1599);
                    form.SetField(585000011, (object)EU99IBkonto1700_1799);
                    form.SetField(585000013, (object)EU99IBkonto1600_1649__1660_1689);
                    form.SetField(585000012, (object)EU99IBkonto1650_1659);
                    form.SetField(585000015, (object)EU99IBkonto1690_1699);
                    form.SetField(585000014, (object)EU99IBkonto1400_1499);
                    form.SetField(585000007, (object)EU99IBkonto1974_1979);
                    form.SetField(585000017, (object)EU99IBkonto1973);
                    form.SetField(585000019, (object)EU99IBkonto1310_1319__1330_1339__1350_1359);
                    form.SetField(585000020, (object)EU99IBkonto1320_1329__1340_1349__1380_1399);
                    form.SetField(585000023, (object)EU99IBkonto1000_1099);
                    form.SetField(585000022, (object)EU99IBkonto1200_1299);
                    form.SetField(585000025, (object)EU99IBkonto2400_2499);
                    form.SetField(585000027, (object)EU99IBkonto2900_2909__2960_2999);
                    form.SetField(585000026, (object)EU99IBkonto2910_2959);
                    form.SetField(585000028, (object)EU99IBkonto2600_2659);
                    form.SetField(585000031, (object)EU99IBkonto2500_2519__2660_2699__2730_2899);
                    form.SetField(585000030, (object)EU99IBkonto2700_2719);
                    form.SetField(585000032, (object)EU99IBkonto2300_2399);
                    form.SetField(585000033, (object)EU99IBkonto2150_2159);
                    form.SetField(585000034, (object)EU99IBkonto2160_2179);
                    form.SetField(585000040, (object)EU99IBkonto2180_2196__2199);
                    form.SetField(585000055, (object)tmpYear5Fond);

                    form.SetField(585005002, (object)sieImport.name);

                    form.SetField(585005005, (object)EU99UBkonto1900_1919);
                    form.SetField(585005006, (object)EU99UBkonto1920_1969);
                    form.SetField(585005010, (object)EU99UBkonto1500_1599);
                    form.SetField(585005011, (object)EU99UBkonto1700_1799);
                    form.SetField(585005013, (object)EU99UBkonto1600_1649__1660_1689);
                    form.SetField(585005012, (object)EU99UBkonto1650_1659);
                    form.SetField(585005015, (object)EU99UBkonto1690_1699);
                    form.SetField(585005014, (object)EU99UBkonto1400_1499);
                    form.SetField(585005007, (object)EU99UBkonto1974_1979);
                    form.SetField(585005017, (object)EU99UBkonto1973);
                    form.SetField(585005019, (object)EU99UBkonto1310_1319__1330_1339__1350_1359);
                    form.SetField(585005020, (object)EU99UBkonto1320_1329__1340_1349__1380_1399);
                    form.SetField(585005023, (object)EU99UBkonto1000_1099);
                    form.SetField(585005022, (object)EU99UBkonto1200_1299);
                    form.SetField(585005025, (object)EU99UBkonto2400_2499);
                    form.SetField(585005027, (object)EU99UBkonto2900_2909__2960_2999);
                    form.SetField(585005026, (object)EU99UBkonto2910_2959);
                    form.SetField(585005028, (object)EU99UBkonto2600_2659);
                    form.SetField(585005031, (object)EU99UBkonto2500_2519__2660_2699__2730_2899);
                    form.SetField(585005030, (object)EU99UBkonto2700_2719);
                    form.SetField(585005032, (object)EU99UBkonto2300_2399);
                    form.SetField(585005033, (object)EU99UBkonto2150_2159);
                    form.SetField(585005034, (object)EU99UBkonto2160_2179);
                    form.SetField(585005040, (object)EU99UBkonto2180_2196__2199);

                    form.UpdateCtrls();
                    form = null;
                }
            }
            // showCHKSIE was cleared by InitSieDataFields, so the check form is rebuilt, and the
            // user pointed to it, only when the flag was set again during the account loop.
            if (showCHKSIE)
            {
                CreateCHSKSIE();
                QuickMessage.Show("Öppna blanketten CHKSIE för information angående SIE inläsningen.", "BL Skatt 2013.5.107", QuickMessage.Type.OK, QuickMessage.Image.Asterisk, false, "");
            }

        }

        /// <summary>
        /// Rebuilds form 802 from _checkSIE. All existing instances are deleted first. Then enough
        /// instances are created for every entry at 35 rows each, and each row gets four values
        /// taken from one entry split on the ¤ character. Each entry has to split into at least
        /// four parts.
        /// </summary>
        private void CreateCHSKSIE()
        {
            //Ta först bort gamla blanketter
            long tmpLastMult;
            // Deletes from the highest instance number downward, asking GetLastMultNoInForm again
            // after each delete until it returns 0. Only instances above 1 have their worksheet
            // tab removed.
            for (tmpLastMult = Instance.AnyForm.GetLastMultNoInForm(802); tmpLastMult != 0; tmpLastMult = Instance.AnyForm.GetLastMultNoInForm(802))
            {
                Instance.DeleteForm(802, tmpLastMult);
                if (tmpLastMult > 1)
                {
                    Instance.DeleteTabItemToWorksheet(802, tmpLastMult);
                }
            }

            string[] delimiterChars = { "¤" };
            int formCount = 1;

            // formCount is the entry count divided by 35, rounded up, with a minimum of 1. For
            // example, 80 entries give 80 / 35 = 2, plus 1 for the remainder of 10, so three forms
            // with 35, 35 and 10 rows. Twenty entries, or none, give one form.
            if (Instance._checkSIE.Count > 35)
            {
                formCount = Instance._checkSIE.Count / 35;
                if (Instance._checkSIE.Count % 35 != 0)
                {
                    formCount += 1;
                }
            }

            int formsLoop = 1;
            int entryIndex = 0;

            for (; formsLoop <= formCount; formsLoop++)
            {
                // Instance numbers run from 1 to formCount, and the same number is passed to
                // SetField, so each row lands on the form just created.
                Instance.CreateForm(802, formsLoop);
                Instance.CreateGUIForm(802, 0, 0, formsLoop);

                // Fields 802000015 to 802000185 in steps of 5 make 35 rows, each with four columns
                // at offsets 0 to 3. entryIndex is not reset between forms, so each form continues
                // where the previous one stopped.
                for (long checkLoop = 802000015; checkLoop <= 802000185 && entryIndex < Instance._checkSIE.Count; entryIndex++, checkLoop += 5)
                {
                    string tmpString = Instance._checkSIE[entryIndex].ToString();

                    // StringSplitOptions.None keeps empty parts in place, so an empty value
                    // between delimiters still keeps the four columns aligned.
                    string[] words = tmpString.Split(delimiterChars, StringSplitOptions.None);
                    AnyForm.SetField(checkLoop, words[0],formsLoop);
                    AnyForm.SetField(checkLoop + 1, words[1],formsLoop);
                    AnyForm.SetField(checkLoop + 2, words[2],formsLoop);
                    AnyForm.SetField(checkLoop + 3, words[3],formsLoop);
                }
            }

        }
        /// <summary>
        /// Sets every IB, UB, EU99 and plain konto accumulator back to 0 and clears showCHKSIE. The
        /// range routines only add with +=, so without this reset an earlier import's totals would
        /// carry over into the next one.
        /// </summary>
        public void InitSieDataFields()
        {
            IBkonto1010_1019 = 0;
            IBkonto1020_1099 = 0;
            IBkonto1200_1299 = 0;
            IBkonto1300_1399 = 0;
            IBkonto1400_1469 = 0;
            IBkonto1470_1489 = 0;
            IBkonto1490_1499 = 0;
            IBkonto1500_1599 = 0;
            IBkonto1613_1617__1619 = 0;
            IBkonto1618 = 0;
            IBkonto1620_1639 = 0;
            IBkonto1640_1689 = 0;
            IBkonto1690_1799__1960_1969__1990_1999 = 0;
            IBkonto1800_1899 = 0;
            IBkonto2100_2199 = 0;
            IBkonto2300_2309__2340_2399 = 0;
            IBkonto2310_2339 = 0;
            IBkonto2410_2439__2480_2489 = 0;
            IBkonto2010_2090__2200_2299__2530_2699 = 0;
            IBkonto2510_2529 = 0;
            IBkonto2700_2799 = 0;
            IBkonto2820_2829 = 0;
            IBkonto2830_2839 = 0;
            IBkonto2855 = 0;
            IBkonto2856 = 0;
            IBkonto2870_2879 = 0;
            IBkonto2800_2819__2840_2849__2860_2869__2880_2889 = 0;


            UBkonto1010_1019 = 0;
            UBkonto1020_1099 = 0;
            UBkonto1200_1299 = 0;
            UBkonto1300_1399 = 0;
            UBkonto1400_1469 = 0;
            UBkonto1470_1489 = 0;
            UBkonto1490_1499 = 0;
            UBkonto1500_1599 = 0;
            UBkonto1610_1612 = 0;
            UBkonto1613_1617__1619 = 0;
            UBkonto1618 = 0;
            UBkonto1620_1639 = 0;
            UBkonto1640_1689 = 0;
            UBkonto1690_1799__1960_1969__1990_1999 = 0;
            UBkonto1800_1899 = 0;
            UBkonto2100_2199 = 0;
            UBkonto2300_2309__2340_2399 = 0;
            UBkonto2310_2339 = 0;
            UBkonto2410_2439__2480_2489 = 0;
            UBkonto2010_2090__2200_2299__2530_2699 = 0;
            UBkonto2510_2529 = 0;
            UBkonto2700_2799 = 0;
            UBkonto2820_2829 = 0;
            UBkonto2830_2839 = 0;
            UBkonto2855 = 0;
            UBkonto2856 = 0;
            UBkonto2857 = 0;
            UBkonto2870_2879 = 0;
            UBkonto2800_2819__2840_2849__2860_2869__2880_2889 = 0;
            konto1000_1009 = 0;
            konto1600_1609 = 0;
            konto1900_1959 = 0;
            konto1970_1989 = 0;
            konto2091_2099 = 0;
            konto2440_2479 = 0;
            konto2490_2509 = 0;
            konto2850_2854__2858_2859 = 0;

            showCHKSIE = false;


            EU99IBkonto1900_1919 = 0;
            EU99IBkonto1920_1969 = 0;
            EU99IBkonto1500_1599 = 0;
            EU99IBkonto1700_1799 = 0;
            EU99IBkonto1600_1649__1660_1689 = 0;
            EU99IBkonto1650_1659 = 0;
            EU99IBkonto1690_1699 = 0;
            EU99IBkonto1400_1499 = 0;
            EU99IBkonto1974_1979 = 0;
            EU99IBkonto1973 = 0;
            EU99IBkonto1310_1319__1330_1339__1350_1359 = 0;
            EU99IBkonto1320_1329__1340_1349__1380_1399 = 0;
            EU99IBkonto1000_1099 = 0;
            EU99IBkonto1200_1299 = 0;
            EU99IBkonto2400_2499 = 0;
            EU99IBkonto2900_2909__2960_2999 = 0;
            EU99IBkonto2910_2959 = 0;
            EU99IBkonto2600_2659 = 0;
            EU99IBkonto2500_2519__2660_2699__2730_2899 = 0;
            EU99IBkonto2700_2719 = 0;
            EU99IBkonto2300_2399 = 0;
            EU99IBkonto2150_2159 = 0;
            EU99IBkonto2160_2179 = 0;
            EU99IBkonto2197 = 0;
            EU99IBkonto2180_2196__2199 = 0;

            EU99UBkonto1900_1919 = 0;
            EU99UBkonto1920_1969 = 0;
            EU99UBkonto1500_1599 = 0;
            EU99UBkonto1700_1799 = 0;
            EU99UBkonto1600_1649__1660_1689 = 0;
            EU99UBkonto1650_1659 = 0;
            EU99UBkonto1690_1699 = 0;
            EU99UBkonto1400_1499 = 0;
            EU99UBkonto1970_1972 = 0;
            EU99UBkonto1974_1979 = 0;
            EU99UBkonto1973 = 0;
            EU99UBkonto1310_1319__1330_1339__1350_1359 = 0;
            EU99UBkonto1320_1329__1340_1349__1380_1399 = 0;
            EU99UBkonto1000_1099 = 0;
            EU99UBkonto1200_1299 = 0;
            EU99UBkonto2400_2499 = 0;
            EU99UBkonto2900_2909__2960_2999 = 0;
            EU99UBkonto2910_2959 = 0;
            EU99UBkonto2600_2659 = 0;
            EU99UBkonto2500_2519__2660_2699__2730_2899 = 0;
            EU99UBkonto2700_2719 = 0;
            EU99UBkonto2300_2399 = 0;
            EU99UBkonto2150_2159 = 0;
            EU99UBkonto2160_2179 = 0;
            EU99UBkonto2197 = 0;
            EU99UBkonto2180_2196__2199 = 0;
        }
        /// <summary>
        /// Adds one account's IB and UB to the accumulator whose range holds KontoNo. Branches are
        /// tested in order and the first match wins. Numbers that match no branch, such as 1610 to
        /// 1612, 2000 to 2009, 2400 to 2409, or 2890 and above, add nothing and produce no message.
        /// </summary>
        public void ImportSieToBN6(long KontoNo, string KontoName, double UB, double IB)
        {
            // Bounds are exclusive on both sides, so > 1009 and < 1020 covers 1010 through 1019;
            // every branch below follows the same pattern.
            if (KontoNo > 1009 && KontoNo < 1020)
            {
                IBkonto1010_1019 += IB;
                UBkonto1010_1019 += UB;
            }
            else if (KontoNo > 1019 && KontoNo < 1100)
            {
                IBkonto1020_1099 += IB;
                UBkonto1020_1099 += UB;
            }
            else if (KontoNo > 1199 && KontoNo < 1300)
            {
                IBkonto1200_1299 += IB;
                UBkonto1200_1299 += UB;
            }
            else if (KontoNo > 1299 && KontoNo < 1400)
            {
                IBkonto1300_1399 += IB;
                UBkonto1300_1399 += UB;
            }
             else if (KontoNo > 1399 && KontoNo < 1470)
            {
                IBkonto1400_1469 += IB;
                UBkonto1400_1469 += UB;
            }
             else if (KontoNo > 1469 && KontoNo < 1490)
             {
                IBkonto1470_1489 += IB;
                UBkonto1470_1489 += UB;
             }
                else if (KontoNo > 1489 && KontoNo < 1500)
                {
                    IBkonto1490_1499 += IB;
                    UBkonto1490_1499 += UB;
                }
                else if (KontoNo > 1499 && KontoNo < 1600)
                {
                    IBkonto1500_1599 += IB;
                   UBkonto1500_1599 += UB;
                }
                else if (KontoNo > 1612 && KontoNo < 1618 || KontoNo == 1619)
                {
                    IBkonto1613_1617__1619 += IB;
                    UBkonto1613_1617__1619 += UB;
                }
                else if (KontoNo == 1618)
                {
                    IBkonto1618 += IB;
                    UBkonto1618 += UB;
                }
                else if (KontoNo > 1619 && KontoNo < 1640)
                {
                    IBkonto1620_1639 += IB;
                    UBkonto1620_1639 += UB;
                }
                else if (KontoNo > 1639 && KontoNo < 1690)
                {
                    IBkonto1640_1689 += IB;
                    UBkonto1640_1689 += UB;
                }
                else if (KontoNo > 1689 && KontoNo < 1800 || KontoNo > 1959 && KontoNo < 1970 || KontoNo > 1989 && KontoNo < 2000)
                {
                    IBkonto1690_1799__1960_1969__1990_1999 += IB;
                    UBkonto1690_1799__1960_1969__1990_1999 += UB;
                }
                else if (KontoNo > 1799 && KontoNo < 1900)
                {
                    IBkonto1800_1899 += IB;
                    UBkonto1800_1899 += UB;
                }
                else if (KontoNo > 2099 && KontoNo < 2200)
                {
                    // From here on amounts are negated before adding. For example, a UB of -12000
                    // on account 2150 adds 12000 to UBkonto2100_2199.
                    IBkonto2100_2199 += -IB;
                    UBkonto2100_2199 += -UB;
                }
                else if (KontoNo > 2299 && KontoNo < 2310 || KontoNo > 2339 && KontoNo < 2400)
                {
                    IBkonto2300_2309__2340_2399 += -IB;
                    UBkonto2300_2309__2340_2399 += -UB;
                }
                else if (KontoNo > 2309 && KontoNo < 2340)
                {
                    IBkonto2310_2339 += -IB;
                    UBkonto2310_2339 += -UB;
                }
                else if (KontoNo > 2409 && KontoNo < 2440 || KontoNo > 2479 && KontoNo < 2490)
                {
                    IBkonto2410_2439__2480_2489 += -IB;
                    UBkonto2410_2439__2480_2489 += -UB;
                }
                else if (KontoNo > 2009 && KontoNo < 2091 || KontoNo > 2199 && KontoNo < 2300 || KontoNo > 2529 && KontoNo < 2700)
                {
                    IBkonto2010_2090__2200_2299__2530_2699 += -IB;
                    UBkonto2010_2090__2200_2299__2530_2699 += -UB;
                }
                else if (KontoNo > 2509 && KontoNo < 2530)
                {
                    IBkonto2510_2529 += -IB;
                    UBkonto2510_2529 += -UB;
                }
                else if (KontoNo > 2699 && KontoNo < 2800)
                {
                    IBkonto2700_2799 += -IB;
                    UBkonto2700_2799 += -UB;
                }
                else if (KontoNo > 2819 && KontoNo < 2830)
                {
                    IBkonto2820_2829 += -IB;
                    UBkonto2820_2829 += -UB;
                }
                else if (KontoNo > 2829 && KontoNo < 2840)
                {
                    IBkonto2830_2839 += -IB;
                    UBkonto2830_2839 += -UB;
                }
                else if (KontoNo > 2869 && KontoNo < 2880)
                {
                    IBkonto2870_2879 += -IB;
                    UBkonto2870_2879 += -UB;
                    // No form field takes this range, so nonzero balances are listed on the check form.
                    if (IB != 0 || UB != 0)
                        WriteMsgToForm(KontoNo, KontoName, UB, IB);
                }
                else if (KontoNo > 2799 && KontoNo < 2820 || KontoNo > 2839 && KontoNo < 2850 || KontoNo > 2859 && KontoNo < 2870 || KontoNo > 2879 && KontoNo < 2890)
                {
                    IBkonto2800_2819__2840_2849__2860_2869__2880_2889 += -IB;
                    UBkonto2800_2819__2840_2849__2860_2869__2880_2889 += -UB;
                }
                else if (KontoNo > 999 && KontoNo < 1010 || KontoNo > 1099 && KontoNo < 1200 || KontoNo > 1599 && KontoNo < 1610 || KontoNo > 1899 && KontoNo < 1960 ||
                        KontoNo > 1969 && KontoNo < 1990 || KontoNo > 2090 && KontoNo < 2100 || KontoNo > 2439 && KontoNo < 2480 ||
                        KontoNo > 2489 && KontoNo < 2510 || KontoNo > 2849 && KontoNo < 2855 || KontoNo > 2854 && KontoNo < 2860)
                {
                    if (IB != 0 || UB != 0 )
                        WriteMsgToForm(KontoNo, KontoName, UB, IB);
                }
        }


    }
}
