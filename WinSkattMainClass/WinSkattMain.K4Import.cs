/*
 * Handles three import jobs. First, it sorts SIE account balances into range totals and lists any
 * leftover accounts for review. Second, it reads an encrypted conversion table into pairs of old
 * and new control numbers. Third, it imports a WinPortfölj K4 .pg file into form 225.
 * ImportSieToBN6EUBAS99 adds each account's opening (IB) and closing (UB) balance into the EU99
 * range fields, and hands some unmatched accounts to WriteMsgToForm, which fills _checkSIE and
 * raises showCHKSIE. CreateFieldMappingHashTable fills fieldMapping2 and formsToCreateFromGen1 for
 * later use. ImportK4Gen1 shows a file dialog and passes the chosen file to LoadImportK4Gen1. That
 * method decodes the file, replaces all instances of form 225, and walks the XML tree, writing
 * each non-empty field through AnyForm.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;
using System.Windows.Controls;
using System.IO;
using System.Xml;
using System.Windows;
using System.Data;

using CoreMain;
using CoreMainForm;
using CoreInfo;
using CoreFormModel;
using CommonWinSkattFunctions;
using CoreConversionManager;
using CoreSharedResources.Dialogs;

using Win32 = Microsoft.Win32;
using IO=System.IO;
using System.Runtime.InteropServices;
using CoreUtilities;
using CoreCommonTypes;

namespace WinSkattMainClass
{
    public partial class WinSkattMain : CoreMain.MainCore
    {
        #region CHECK SIE 
        /// <summary>
        /// Sends one account's balances to the first range whose test matches, then returns, so the
        /// order of the tests decides where an account lands. Every bound is exclusive: KontoNo
        /// &gt; 1899 &amp;&amp; KontoNo &lt; 1920 covers 1900 to 1919. The totals only grow here;
        /// nothing in this method resets them. Accounts in the 2000s are added with the sign
        /// flipped. For example, account 2440 with IB -5000 and UB -7000 adds 5000 to
        /// EU99IBkonto2400_2499 and 7000 to EU99UBkonto2400_2499.
        /// </summary>
        public void ImportSieToBN6EUBAS99(long KontoNo, string KontoName, double UB, double IB)
        {
            #region kontointervall 
            if (KontoNo > 1899 && KontoNo < 1920)
            {
                EU99IBkonto1900_1919 += IB;
                EU99UBkonto1900_1919 += UB;
                return;
            }
            if (KontoNo > 1919 && KontoNo < 1970)
            {
                EU99IBkonto1920_1969 += IB;
                EU99UBkonto1920_1969 += UB;
                return;
            }
            if (KontoNo > 1499 && KontoNo < 1600)
            {
                EU99IBkonto1500_1599 += IB;
                EU99UBkonto1500_1599 += UB;
                return;
            }
            if (KontoNo > 1699 && KontoNo < 1800)
            {
                EU99IBkonto1700_1799 += IB;
                EU99UBkonto1700_1799 += UB;
                return;
            }
            // Two separate ranges share one total. The gap between them, 1650 to 1659, is tested
            // next and kept in its own total.
            if ((KontoNo > 1599 && KontoNo < 1650) || (KontoNo > 1659 && KontoNo < 1690))
            {
                EU99IBkonto1600_1649__1660_1689 += IB;
                EU99UBkonto1600_1649__1660_1689 += UB;
                return;
            }
            if (KontoNo > 1649 && KontoNo < 1660)
            {
                EU99IBkonto1650_1659 += IB;
                EU99UBkonto1650_1659 += UB;
                return;
            }
            // Accounts 1690 to 1699 are kept apart from the 1660 to 1689 part of the shared total
            // above.
            if (KontoNo > 1689 && KontoNo < 1700)
            {
                EU99IBkonto1690_1699 += IB;
                EU99UBkonto1690_1699 += UB;
                return;
            }
            if (KontoNo > 1399 && KontoNo < 1500)
            {
                EU99IBkonto1400_1499 += IB;
                EU99UBkonto1400_1499 += UB;
                return;
            }
            // Account 1973 is outside this range (1974 to 1979) and has its own single-account
            // test just below.
            if (KontoNo > 1973 && KontoNo < 1980)
            {
                EU99IBkonto1974_1979 += IB;
                EU99UBkonto1974_1979 += UB;
                return;
            }
            if (KontoNo == 1973)
            {
                EU99IBkonto1973 += IB;
                EU99UBkonto1973 += UB;
                return;
            }
            // Three separate tens-ranges add into one total. The ranges in between are grouped by
            // the next test, so 1310 to 1359 alternates between the two totals ten accounts at a
            // time.
            if ((KontoNo > 1309 && KontoNo < 1320) || (KontoNo > 1329 && KontoNo < 1340) || (KontoNo > 1349 && KontoNo < 1360))
            {
                EU99IBkonto1310_1319__1330_1339__1350_1359 += IB;
                EU99UBkonto1310_1319__1330_1339__1350_1359 += UB;
                return;
            }
            if ((KontoNo > 1319 && KontoNo < 1330) || (KontoNo > 1339 && KontoNo < 1350) || (KontoNo > 1379 && KontoNo < 1400))
            {
                EU99IBkonto1320_1329__1340_1349__1380_1399 += IB;
                EU99UBkonto1320_1329__1340_1349__1380_1399 += UB;
                return;
            }
            // Covers accounts 1000 to 1099. Account 1100 itself fails this test and the later 1100
            // to 1199 test in the leftover check, because both bounds are strict.
            if (KontoNo > 999 && KontoNo < 1100)
            {
                EU99IBkonto1000_1099 += IB;
                EU99UBkonto1000_1099 += UB;
                return;
            }
            if (KontoNo > 1199 && KontoNo < 1300)
            {
                EU99IBkonto1200_1299 += IB;
                EU99UBkonto1200_1299 += UB;
                return;
            }
            if (KontoNo > 2399 && KontoNo < 2500)
            {
                // From here on, each balance is negated before it is added. A stored value of
                // -12000 therefore adds +12000 to its total.
                EU99IBkonto2400_2499 += -IB;
                EU99UBkonto2400_2499 += -UB;
                return;
            }
            // Two ranges, 2900 to 2909 and 2960 to 2999, share one total. The middle part, 2910 to
            // 2959, is tested next.
            if ((KontoNo > 2899 && KontoNo < 2910) || (KontoNo > 2959 && KontoNo < 3000))
            {
                EU99IBkonto2900_2909__2960_2999 += -IB;
                EU99UBkonto2900_2909__2960_2999 += -UB;
                return;
            }
            if (KontoNo > 2909 && KontoNo < 2960)
            {
                EU99IBkonto2910_2959 += -IB;
                EU99UBkonto2910_2959 += -UB;
                return;
            }
            // Covers 2600 to 2659. Because this test comes first, 2660 to 2699 can only reach the
            // shared three-range total that follows.
            if (KontoNo > 2599 && KontoNo < 2660)
            {
                EU99IBkonto2600_2659 += -IB;
                EU99UBkonto2600_2659 += -UB;
                return;
            }
            // Three ranges add into one total: 2500 to 2519, 2660 to 2699 and 2730 to 2899.
            // Accounts 2600 to 2659 never get here, because the earlier test has already returned
            // for them.
            if ((KontoNo > 2499 && KontoNo < 2520) || (KontoNo > 2659 && KontoNo < 2700) || (KontoNo > 2729 && KontoNo < 2900))
            {
                EU99IBkonto2500_2519__2660_2699__2730_2899 += -IB;
                EU99UBkonto2500_2519__2660_2699__2730_2899 += -UB;
                return;
            }
            if (KontoNo > 2699 && KontoNo < 2720)
            {
                EU99IBkonto2700_2719 += -IB;
                EU99UBkonto2700_2719 += -UB;
                return;
            }
            if (KontoNo > 2299 && KontoNo < 2400)
            {
                EU99IBkonto2300_2399 += -IB;
                EU99UBkonto2300_2399 += -UB;
                return;
            }
            // Accounts 2150 to 2159 and 2160 to 2179 go to two separate totals, while 2180 to 2196
            // and 2199 share one total further down.
            if (KontoNo > 2149 && KontoNo < 2160)
            {
                EU99IBkonto2150_2159 += -IB;
                EU99UBkonto2150_2159 += -UB;
                return;
            }
            if (KontoNo > 2159 && KontoNo < 2180)
            {
                EU99IBkonto2160_2179 += -IB;
                EU99UBkonto2160_2179 += -UB;
                return;
            }
            // Account 2197 has its own total. Account 2198 falls through to the leftover check
            // below, and 2199 joins the 2180 to 2196 total.
            if (KontoNo == 2197)
            {
                EU99IBkonto2197 += -IB;
                EU99UBkonto2197 += -UB;
                return;
            }
            if ((KontoNo > 2179 && KontoNo < 2197) || (KontoNo == 2199))
            {
                EU99IBkonto2180_2196__2199 += -IB;
                EU99UBkonto2180_2196__2199 += -UB;
                return;
            }
            // This is reached only when no range above matched. Accounts in the listed leftover
            // ranges are reported, but only when the opening or closing balance is non-zero.
            // Numbers outside both the ranges above and this list are dropped without any message.
            // For example, account 1850 with IB 0 and UB 300 matches 1800 < 1850 < 1899 and is
            // reported. The same account with both balances at 0 is not.
            if ((KontoNo > 0 && KontoNo < 999) || ((KontoNo > 1100 && KontoNo < 1199) || ((KontoNo > 1300 && KontoNo < 1309) || (KontoNo > 1360 && KontoNo < 1379) || (KontoNo > 1800 && KontoNo < 1899) || (KontoNo > 1980 && KontoNo < 1999) || (KontoNo > 2100 && KontoNo < 2149) || KontoNo == 2198 || (KontoNo > 2200 && KontoNo < 2299) || (KontoNo > 2520 && KontoNo < 2599) || (KontoNo > 2670 && KontoNo < 2699) || (KontoNo > 2720 && KontoNo < 2729))))
            {
                if (IB != 0 || UB != 0)
                {
                    WriteMsgToForm(KontoNo, KontoName, UB, IB);
                }
            }
            #endregion kontointervall
        }
        /// <summary>
        /// Adds one leftover account to _checkSIE as a single string of four parts separated by
        /// "¤". The balance order is IB then UB, even though the parameters come as UB then IB. It
        /// also sets showCHKSIE so the collected list can be shown.
        /// </summary>
        public void WriteMsgToForm(long KontoNo, string KontoName, double UB, double IB)
        {
            string MSGd = "";

            // The numbers are turned into text with default formatting, so the current culture
            // decides the decimal separator. For example, account 1850 named "Name" with IB 0 and
            // UB 300 becomes "1850¤Name¤0¤300".
            MSGd = KontoNo + "¤" + KontoName + "¤" + IB + "¤" + UB;
            _checkSIE.Add(MSGd);

            showCHKSIE = true;
        }
        #endregion CHECK SIE 
        #region UpdateAllForms
        /// <summary>
        /// Goes through every form in the model by index. For each form in series 1, it gets the
        /// worksheet for that form's first page and MultNo from CreateTemplateForm, and has the
        /// worksheet recompute its values.
        /// </summary>
        public void UpdateAllForms()
        {
            for (int cc = 0; cc < Instance.FormModel.Formlist.Count; cc++)
            {
                // Each list entry is cast with "as". The next line reads SerieNo directly, so
                // every entry must be a Form.
                Form form = Instance.FormModel.Formlist[cc] as Form;
                if (form.SerieNo == 1)
                {
                    WinSkattFormWorksheet create = (WinSkattFormWorksheet)Instance.CreateTemplateForm(form.GetFirstPageNo(), form.MultNo);
                    // Pre-processing runs before SumAll, so the sums are computed over fields that
                    // have already been processed.
                    create.FarPreProcessForm();
                    create.SumAll();
                }
            }
        }
        #endregion
        #region CreateFieldMappingHashTable
        /// <summary>
        /// Reads the encrypted conversion table named by fileName one line at a time. Lines that
        /// are empty or start with "//" are skipped. A line of the form old-&gt;new becomes a pair
        /// of control-number strings in fieldMapping2. A line whose old side contains "+" or "- "
        /// is a sum expression: each operand in it is rewritten to a control number. The form
        /// numbers on the new side are collected in formsToCreateFromGen1, with value 1.
        /// fieldMapping is reset to an empty Hashtable and is not filled here. An error on one line
        /// is shown in a message, and reading continues with the next line.
        /// </summary>
        private void CreateFieldMappingHashTable(string fileName)
        {
            fieldMapping = new Hashtable();
            fieldMapping2 = new List<KeyValuePair<string, string>>();
            formsToCreateFromGen1 = new Hashtable();

            string[] split;
            // The split uses RemoveEmptyEntries, so a line is used only when "->" gives exactly
            // two non-empty parts. Any other line is passed over without a message.
            string[] delimiter = { "->" };
            string oldField = "";
            string newField = "";
            bool debugRun = false;
            int total_lines = 0;
            // The line count only feeds the progress dialog, and both are tied to debugRun.
            if (debugRun)
            {
                StreamReader readtextfile = new StreamReader(CoreUtilities.FileUtilities.DecryptFile(ApplicationPath + "\\Resources\\Textfiles\\Conversions\\" + fileName));
                total_lines = (CoreUtilities.FileUtilities.CountLines(readtextfile));
                readtextfile.Close();
            }

            // The table is read from Resources\Textfiles\Conversions under ApplicationPath,
            // through FileUtilities.DecryptFile.
            StreamReader file = new StreamReader(CoreUtilities.FileUtilities.DecryptFile(ApplicationPath + "\\Resources\\Textfiles\\Conversions\\" + fileName));
            string txt = file.ReadLine();
            int dec_lines = 0;
            if (debugRun)
            {
                LoadingDlg.Open(total_lines, false, "Validerar konverteringtabell...");
            }
            while (txt != null)
            {
                dec_lines++;
                if (debugRun)
                {
                    LoadingDlg.SetCurrentElement(dec_lines);
                    LoadingDlg.SetText("Kontrollerar rad " + dec_lines + " av " + total_lines.ToString());
                }
                try
                {
                    txt = txt.Trim();
                    // Lines without "+" or "- " are plain one-to-one mappings. The check looks for
                    // a dash followed by a space, so a dash inside an identifier does not count.
                    if (txt.Length > 0 && !txt.StartsWith("//") && !txt.Contains("+") && !txt.Contains("- "))
                    {
                        split = txt.Split(delimiter, StringSplitOptions.RemoveEmptyEntries);
                        if (split.Length == 2)
                        {
                            oldField = split[0].Trim();
                            // A field name is split on '_' into the parts K_FORMNR_INSTANS_ROW.
                            // FORMNR is looked up as "P_" + FORMNR to get the worksheet number.
                            // The page number is worksheet * 1000 + (instance - 1) * 5. The row is
                            // padded to three digits and appended. For example, worksheet 120,
                            // instance 2 and row 7 give page 120005 and the string "120005007".
                            string[] oldFieldParts = oldField.Split('_');// K_FORMNR_INSTANS_ROW
                            long formNo = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo("P_" + oldFieldParts[1]);
                            // The instance number is parsed with long.Parse. If it is not numeric,
                            // or there are fewer than four parts, an exception is thrown and the
                            // per-line catch below handles it.
                            long pageNo = formNo * 1000 + (((long.Parse(oldFieldParts[2])) - 1) * 5);
                            long oldFieldNo = long.Parse(oldFieldParts[3]);
                            oldField = oldFieldNo.ToString();
                            // The padding only reaches three digits. A row number of 1000 or more
                            // is appended as it is, which makes a longer control string.
                            if (oldField.Length == 1)
                                oldField = "00" + oldField;
                            else if (oldField.Length == 2)
                                oldField = "0" + oldField;
                            oldField = pageNo.ToString() + oldField.ToString();

                            // The target side is parsed in the same way as the source side, using
                            // parts 1, 2 and 3 after splitting on '_'.
                            newField = split[1].Trim(); // K5_D_NNNNN
                            string[] newFieldParts = newField.Split('_');
                            formNo = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo("P_" + newFieldParts[1]);
                            // Targets in worksheet 201 record form 200 in formsToCreateFromGen1
                            // instead of 201. The control number itself is still built from 201.
                            if (formNo == 201)
                            {
                                if (!formsToCreateFromGen1.ContainsKey((long)200))
                                {
                                    formsToCreateFromGen1.Add((long)200, 1);
                                }
                            }
                            else
                            {
                                // The ContainsKey check keeps each form number listed only once,
                                // since Hashtable.Add throws on a duplicate key.
                                if (!formsToCreateFromGen1.ContainsKey(formNo))
                                {
                                    formsToCreateFromGen1.Add(formNo, 1);
                                }
                            }
                            pageNo = formNo * 1000 + (((long.Parse(newFieldParts[2])) - 1) * 5);
                            long newFieldNo = long.Parse(newFieldParts[3]);
                            newField = newFieldNo.ToString();
                            if (newField.Length == 1)
                                newField = "00" + newField;
                            else if (newField.Length == 2)
                                newField = "0" + newField;
                            newField = pageNo.ToString() + newField.ToString();

                            if (debugRun && !GetIsFieldValidDuringConversion(long.Parse(newField)))
                            {
                                QuickMessage.Show("Fel i konv.tabellen fält saknas, denna rad " + dec_lines + ": " + txt + " oldfield: " + oldField + " newfield: " + newField, "Fel vid inläsning av konverteringstabell", QuickMessage.Type.OK, QuickMessage.Image.Error);
                            }

                            // fieldMapping2 is a list, so the same old field can appear more than
                            // once. Pairs stay in file order.
                            fieldMapping2.Add(new KeyValuePair<string, string>(oldField, newField));
                        }
                    }
                    else if (!txt.StartsWith("//"))
                    {
                        // On a sum line, the old side is an expression such as A+B or A-B. Each
                        // operand is replaced in the expression text by its control number, so the
                        // operators stay in the stored key.
                        if (txt.Contains("+") || txt.Contains("- "))// Löser gammal summering om man komveterar från gammal programversion
                        {
                            split = txt.Split(delimiter, StringSplitOptions.RemoveEmptyEntries);
                            if (split.Length == 2)
                            {
                                //SUMMERING FELTAL 
                                oldField = split[0].Trim();
                                string oldFieldOrg = oldField;
                                string[] fieldParts;
                                long formNo;
                                long pageNo;
                                long fieldNo;

                                // The expression is split on '+' first. If the first or second '+'
                                // operand contains '-', it is split again on '-' so that its parts
                                // can be converted separately.
                                string[] oldfields = oldField.Split('+');
                                string[] oldfields_min_field = null;
                                string[] oldfields_plu_field = null;
                                if (oldfields[0].Contains("-"))
                                {
                                    oldfields_min_field = oldfields[0].Split('-');
                                }
                                if (oldfields.Length > 1)
                                {
                                    if (oldfields[1].Contains("-"))
                                    {
                                        oldfields_plu_field = oldfields[1].Split('-');
                                    }
                                }

                                if (oldfields != null)
                                {
                                    for (int tmp = 0; tmp < oldfields.Length; tmp++)
                                    {
                                        // Only operands without '-' are converted here. Operands
                                        // that contain '-' are handled through the min and plus
                                        // arrays below.
                                        if (!oldfields[tmp].Contains("-"))
                                        {
                                            fieldParts = oldfields[tmp].Split('_');// K_FORMNR_INSTANS_ROW
                                            formNo = ApplicationInfo.FormInfo.GetWorksheetNo("P_" + fieldParts[1]);
                                            pageNo = formNo * 1000 + (((long.Parse(fieldParts[2])) - 1) * 5);
                                            fieldNo = long.Parse(fieldParts[3]);
                                            oldField = fieldNo.ToString();
                                            if (oldField.Length == 1)
                                                oldField = "00" + oldField;
                                            else if (oldField.Length == 2)
                                                oldField = "0" + oldField;
                                            // String.Replace changes every occurrence of the
                                            // operand text in the whole expression. For example,
                                            // with worksheet 120, "K_X_1_5+K_Y_1_6" becomes
                                            // "120000005+…" with the second operand converted in
                                            // its own pass.
                                            oldFieldOrg = oldFieldOrg.Replace(oldfields[tmp], pageNo.ToString() + oldField.ToString());
                                        }
                                    }
                                }
                                // The parts of the first '+' operand, split on '-', are converted
                                // with the same rule as above.
                                if (oldfields_min_field != null)
                                {
                                    for (int tmp = 0; tmp < oldfields_min_field.Length; tmp++)
                                    {
                                        if (!oldfields_min_field[tmp].Contains("-"))
                                        {
                                            fieldParts = oldfields_min_field[tmp].Split('_');// K_FORMNR_INSTANS_ROW
                                            formNo = ApplicationInfo.FormInfo.GetWorksheetNo("P_" + fieldParts[1]);
                                            pageNo = formNo * 1000 + (((long.Parse(fieldParts[2])) - 1) * 5);
                                            fieldNo = long.Parse(fieldParts[3]);
                                            oldField = fieldNo.ToString();
                                            if (oldField.Length == 1)
                                                oldField = "00" + oldField;
                                            else if (oldField.Length == 2)
                                                oldField = "0" + oldField;
                                            oldFieldOrg = oldFieldOrg.Replace(oldfields_min_field[tmp], pageNo.ToString() + oldField.ToString());
                                        }
                                    }
                                }
                                // The parts of the second '+' operand, split on '-', are converted
                                // with the same rule.
                                if (oldfields_plu_field != null)
                                {
                                    for (int tmp = 0; tmp < oldfields_plu_field.Length; tmp++)
                                    {
                                        if (!oldfields_plu_field[tmp].Contains("-"))
                                        {
                                            fieldParts = oldfields_plu_field[tmp].Split('_');// K_FORMNR_INSTANS_ROW
                                            formNo = ApplicationInfo.FormInfo.GetWorksheetNo("P_" + fieldParts[1]);
                                            pageNo = formNo * 1000 + (((long.Parse(fieldParts[2])) - 1) * 5);
                                            fieldNo = long.Parse(fieldParts[3]);
                                            oldField = fieldNo.ToString();
                                            if (oldField.Length == 1)
                                                oldField = "00" + oldField;
                                            else if (oldField.Length == 2)
                                                oldField = "0" + oldField;
                                            oldFieldOrg = oldFieldOrg.Replace(oldfields_plu_field[tmp], pageNo.ToString() + oldField.ToString());
                                        }
                                    }
                                }
                                // The rewritten expression, such as "120000005+130000006", becomes
                                // the key stored with the new field.
                                oldField = oldFieldOrg.ToString();
                                oldFieldOrg = "";

                                //SKAPA NYTT FELTAL
                                newField = split[1].Trim(); // K5_D_NNNNN
                                // The target of a sum line is one field in the
                                // K_FORMNR_INSTANS_ROW form. It is converted like a plain target,
                                // but it is not added to formsToCreateFromGen1.
                                fieldParts = newField.Split('_');
                                formNo = ApplicationInfo.FormInfo.GetWorksheetNo("P_" + fieldParts[1]);
                                pageNo = formNo * 1000 + (((long.Parse(fieldParts[2])) - 1) * 5);
                                fieldNo = long.Parse(fieldParts[3]);
                                newField = fieldNo.ToString();
                                if (newField.Length == 1)
                                    newField = "00" + newField;
                                else if (newField.Length == 2)
                                    newField = "0" + newField;
                                newField = pageNo.ToString() + newField.ToString();

                                if (debugRun && !GetIsFieldValidDuringConversion(long.Parse(newField)))
                                    QuickMessage.Show("Fel i konv.tabellen fält saknas, denna rad " + dec_lines + ": " + txt + " oldfield: " + oldField + " newfield: " + newField, "Fel vid inläsning av konverteringstabell", QuickMessage.Type.OK, QuickMessage.Image.Error);

                                // The sum pair is appended to the same list as the plain mappings,
                                // so later code gets both kinds of key from fieldMapping2.
                                fieldMapping2.Add(new KeyValuePair<string, string>(oldField, newField));
                            }
                        }
                    }
                    // The next line is read inside both the try and the catch. A failing line
                    // therefore still moves the reader forward instead of being processed again.
                    txt = file.ReadLine();
                }
                catch
                {
                    // The message shows the raw line and whatever oldField and newField held when
                    // the failure happened. These may be left over from an earlier line.
                    QuickMessage.Show("Fel vid konvertering rad " + dec_lines + ": " + txt + " oldfield: " + oldField + " newfield: " + newField, "Fel vid inläsning av konverteringstabell", QuickMessage.Type.OK, QuickMessage.Image.Error);
                    txt = file.ReadLine();
                }
            }
            if (debugRun)
            {
                LoadingDlg.ForceClose();
            }
            file.Close();
        }
        #endregion
        /// <summary>
        /// Checks whether a control number exists on its form. For forms in the FORMS series, it
        /// creates instance 1 of the form, asks AnyForm.GetIsFieldValid, then calls
        /// FormModel.DeleteForms before returning the answer. For any other series it returns true
        /// without checking.
        /// </summary>
        private bool GetIsFieldValidDuringConversion(long controlNo)
        {            
            bool OK = true;
            // The form number comes from the control number in two steps: control number to page,
            // then page to form. It is then used to look up the series.
            FormInformation.FormInfo.Serie theirSerie = (FormInformation.FormInfo.Serie)ApplicationInfo.FormInfo.GetSerie(MainForm.PageNoToFormNo(MainForm.ControlNoToPageNo(controlNo)));
            if (theirSerie == FormInformation.FormInfo.Serie.FORMS)
            {
                CreateForm(MainForm.PageNoToFormNo(MainForm.ControlNoToPageNo(controlNo)), 1, false);
                OK = Instance.AnyForm.GetIsFieldValid(controlNo, 1);
                Instance.FormModel.DeleteForms();
                return OK;
            }
            else
            {
                return true;
            }
        }
        #region Importera WinPortfölj K4
        /// <summary>
        /// Shows a file-open dialog limited to *.pg files. The dialog starts in path only if that
        /// directory exists. It returns true, and sets IsDirty, only when the user confirms a file
        /// and LoadImportK4Gen1 reports success. A cancelled dialog or a rejected file returns
        /// false.
        /// </summary>
        public bool ImportK4Gen1(string path)
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            if (Directory.Exists(path))
            {
                DirectoryInfo di = new DirectoryInfo(path);
                di.GetFiles();
                dlg.InitialDirectory = path;
            }
            // Set filter for file extension and default file extension
            dlg.Filter = "PG-importfiler (*.pg)|*.pg";
            dlg.FilterIndex = 1;
            // RestoreDirectory puts the process's current directory back after the dialog closes,
            // so picking a file does not change relative paths used elsewhere.
            dlg.RestoreDirectory = true;
            dlg.Title = "Import av WinPortfölj K4";
            // Display OpenFileDialog by calling ShowDialog method 
            Nullable<bool> result = dlg.ShowDialog();

            // Get the selected file name
            if (result == true)
            {
                // Open document 
                if (LoadImportK4Gen1(dlg.FileName))
                {
                    // Marking the document dirty means the imported values count as unsaved
                    // changes.
                    IsDirty = true;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Loads a WinPortfölj file into form 225 and returns true only when the file name ends in
        /// .pg. Exceptions raised while decoding or parsing are logged and shown in a message. They
        /// do not change the return value, so a .pg file that fails halfway still returns true with
        /// part of its data imported.
        /// </summary>
        public bool LoadImportK4Gen1(string path)
        {
            // gen1_FormInformation is reset to a new empty list at the start of each load.
            gen1_FormInformation = new List<string>();

            // File.Open is outside the try. If the file cannot be opened, the exception goes to
            // the caller, and neither the catch nor the finally below runs.
            Stream stream = File.Open(path, FileMode.Open);
            StringBuilder sb = new StringBuilder();
            bool IsCompletePG = true;
            try
            {
                // For a file that is not .pg, the code still clears form 225 and creates instance
                // 1, but skips decoding and importing.
                if (!path.EndsWith(".pg", StringComparison.OrdinalIgnoreCase))
                    IsCompletePG = false;

                #region decrypt
                if (IsCompletePG)
                {
                    // Decodes the whole file as UTF-8 text. Each character is XORed with the key
                    // character, except 'f', which is copied unchanged, and '\r', which is
                    // dropped. The key index wraps to 0 at the key length, which with a
                    // one-character key keeps it at 0.
                    StreamReader binReader = new StreamReader(stream, System.Text.Encoding.UTF8, false);
                    string valta = "k";
                    int keylengtha = valta.Length;
                    int keycounta = 0;
                    string encoded = binReader.ReadToEnd();
                    for (int i = 0; i < encoded.Length; i++)
                    {
                        char achar = encoded[i];
                        char xorChar = (char)(encoded[i] ^ valta[keycounta]);
                        if (encoded[i] == 'f')
                        {
                            sb.Append(achar);
                        }
                        else if (encoded[i] != '\r')
                        {
                            sb.Append(xorChar);
                        }

                        // The key index moves forward for every input character, including the
                        // copied 'f' and the dropped '\r', so the position in the key follows the
                        // encoded text and not the output.
                        keycounta = (++keycounta < keylengtha) ? keycounta : 0;
                    }
                    binReader.Close();
                }
                #endregion

                // Removes every existing instance of form 225, highest MultNo first, until
                // GetLastMultNoInForm returns 0. Only instances above 1 have their own tab item to
                // delete.
                long currentMultNo = Instance.AnyForm.GetLastMultNoInForm(225);
                while (currentMultNo != 0)
                {
                    Instance.DeleteForm(225, currentMultNo);
                    if (currentMultNo > 1)
                        Instance.DeleteTabItemToWorksheet(225, currentMultNo);
                    currentMultNo = Instance.AnyForm.GetLastMultNoInForm(225);
                }



                // A fresh instance 1 of form 225 is created before any data is read, so the import
                // always has a first instance to write into.
                long multNo = 1;
                long formNo = 225;
                Instance.CreateForm(formNo, multNo, false);


                if (IsCompletePG)
                {
                    #region pg

                    // These parser variables are declared outside every loop. Their values carry
                    // over between sibling elements and between FormList entries, so a field is
                    // written using the latest FormNo, MultNo, page, Type and UC seen before it in
                    // the file.
                    long serieNo = 0;
                    multNo = 0;
                    long form_No = 0;
                    long pageNo = 0;
                    long sum_pageNo = 0;
                    long fieldNo = 0;

                    string tempFieldValue_type = "";
                    string tempFieldText_value = "";
                    double tempFieldValue_value = 0;
                    bool tempFieldUC_value = false;

                    // The decoded text goes through FormatString.SanitizeXmlString before the
                    // XmlReader parses it into an XmlDocument. A parse failure goes to the outer
                    // catch.
                    XmlReader reader = XmlReader.Create(new StringReader(FormatString.SanitizeXmlString(sb.ToString())));
                    XmlDocument doc = new XmlDocument();
                    doc.Load(reader);
                    reader.Close();

                    XmlElement root = doc.DocumentElement;
                    XmlNodeList nodes = root.ChildNodes;
                    for (int cc = 0; cc < nodes.Count; cc++)
                    {
                        XmlNode currentNode = nodes[cc];
                        // Expected shape: root → SerieList → anytype items. Each item's first
                        // child must be SerieNo, and only series 1 followed directly by a FormList
                        // sibling is imported.
                        if (currentNode.Name == "SerieList")
                        {
                            XmlNodeList SerieListnodes = currentNode.ChildNodes;
                            for (int cc2 = 0; cc2 < SerieListnodes.Count; cc2++)
                            {
                                if (SerieListnodes[cc2].Name == "anytype")
                                {
                                    // Only the first child of each SerieList item is looked at. An
                                    // item whose first child is not SerieNo is skipped whole.
                                    currentNode = SerieListnodes[cc2].FirstChild;
                                    if (currentNode.Name == "SerieNo")
                                    {
                                        serieNo = long.Parse(currentNode.FirstChild.Value);
                                        if (serieNo == 1)
                                        {
                                            currentNode = currentNode.NextSibling;
                                            if (currentNode.Name == "FormList")
                                            {
                                                XmlNodeList FormListnodes = currentNode.ChildNodes;
                                                for (int cc3 = 0; cc3 < FormListnodes.Count; cc3++)
                                                {
                                                    currentNode = FormListnodes[cc3];
                                                    if (currentNode.Name == "anytype")
                                                    {
                                                        bool Createmultno = true;
                                                        XmlNodeList anytypenodes = currentNode.ChildNodes;
                                                        for (int cc4 = 0; cc4 < anytypenodes.Count; cc4++)
                                                        {
                                                            if (anytypenodes[cc4].Name == "FormNo")
                                                            {
                                                                // Form number 710 in the file is mapped to 225. Any
                                                                // other form gets 0, which turns off the MultNo and
                                                                // PageList handling below for that entry.
                                                                form_No = long.Parse(anytypenodes[cc4].InnerText);
                                                                if (form_No == 710)
                                                                {
                                                                    form_No = 225;
                                                                }
                                                                else
                                                                {
                                                                    form_No = 0;
                                                                }
                                                            }

                                                            else if (anytypenodes[cc4].Name == "MultNo" && form_No != 0)
                                                            {
                                                                // Instance 1 already exists, so a new instance and
                                                                // its tab item are created only when MultNo is above
                                                                // 1. This also requires that the form has a
                                                                // worksheet name, and it happens at most once per
                                                                // FormList entry because of Createmultno.
                                                                multNo = long.Parse(anytypenodes[cc4].InnerText);
                                                                if (Createmultno && ApplicationInfo.FormInfo.GetWorksheetName(form_No).Length > 0 && multNo > 1)
                                                                {
                                                                    CreateForm(form_No, multNo, false);
                                                                    Createmultno = false;
                                                                    CreateTabItemToWorksheet(form_No, multNo);
                                                                }
                                                            }

                                                            else if (anytypenodes[cc4].Name == "EnclNoInternal")
                                                            {
                                                                string tempEnclNoInternal = anytypenodes[cc4].InnerText;
                                                            }

                                                            else if (anytypenodes[cc4].Name == "EnclNoExternal")
                                                            {
                                                                string tempEnclNoExternal = anytypenodes[cc4].InnerText;
                                                            }

                                                            else if (anytypenodes[cc4].Name == "LinkNo")
                                                            {
                                                                string tempLinkNo = anytypenodes[cc4].InnerText;
                                                            }

                                                            else if (anytypenodes[cc4].Name == "SerieNo")
                                                            {
                                                                serieNo = long.Parse(anytypenodes[cc4].InnerText);
                                                            }

                                                            else if (anytypenodes[cc4].Name == "Type")
                                                            {
                                                                // A form-level Type sets the field type used by
                                                                // later Value and Text elements, until a field-level
                                                                // Type element replaces it.
                                                                tempFieldValue_type = anytypenodes[cc4].InnerText;
                                                            }

                                                            else if (anytypenodes[cc4].Name == "NoOfPages")
                                                            {
                                                                string tempNoOfPages = anytypenodes[cc4].InnerText;
                                                            }

                                                            else if (anytypenodes[cc4].Name == "PageList" && form_No != 0)
                                                            {
                                                                XmlNodeList PageListnodes = anytypenodes[cc4].ChildNodes;
                                                                for (int cc5 = 0; cc5 < PageListnodes.Count; cc5++)
                                                                {
                                                                    currentNode = PageListnodes[cc5];
                                                                    if (currentNode.Name == "anytype")
                                                                    {
                                                                        XmlNodeList FormListnodesPageList = currentNode.ChildNodes;
                                                                        for (int cc6 = 0; cc6 < FormListnodesPageList.Count; cc6++)
                                                                        {
                                                                            if (FormListnodesPageList[cc6].Name == "PageNo")
                                                                            {
                                                                                // Page numbers that start with "710" are rewritten
                                                                                // to 225 using String.Replace, which changes every
                                                                                // "710" in the text. For example, "710005" becomes
                                                                                // "225005".
                                                                                string tempstrpage = FormListnodesPageList[cc6].InnerText;
                                                                                if (tempstrpage.StartsWith("710"))
                                                                                {
                                                                                    tempstrpage = tempstrpage.Replace("710", "225");
                                                                                }
                                                                                pageNo = long.Parse(tempstrpage);

                                                                                // With sum_pageNo at 0, the control numbers below
                                                                                // are built from pageNo.
                                                                                sum_pageNo = 0;
                                                                                MainForm mainForm = new MainForm(pageNo, multNo);
                                                                                FormInformation.FormInfo.Serie theirSerie = (FormInformation.FormInfo.Serie)ApplicationInfo.FormInfo.GetSerie(form_No);
                                                                                // A template form for the page and instance is
                                                                                // created only when form_No belongs to the FORMS
                                                                                // series.
                                                                                if (theirSerie == FormInformation.FormInfo.Serie.FORMS)
                                                                                {
                                                                                    CreateTemplateForm(pageNo, multNo);
                                                                                }
                                                                            }

                                                                            // The FieldList is used only when its first child is
                                                                            // an anytype. Each child is treated as a row, and
                                                                            // each element in a row is handled in document
                                                                            // order. Because the state is shared, Type, UC and
                                                                            // FieldNo must come before Value or Text in a row to
                                                                            // take effect.
                                                                            if (FormListnodesPageList[cc6].Name == "FieldList")
                                                                            {
                                                                                currentNode = FormListnodesPageList[cc6].FirstChild;
                                                                                if (currentNode.Name == "anytype")
                                                                                {
                                                                                    // Row objects
                                                                                    XmlNodeList rowObjects = FormListnodesPageList[cc6].ChildNodes;
                                                                                    for (int rowObject = 0; rowObject < rowObjects.Count; rowObject++)
                                                                                    {
                                                                                        // Field objects per row.
                                                                                        XmlNodeList fieldObjects = rowObjects[rowObject].ChildNodes;
                                                                                        for (int fieldObject = 0; fieldObject < fieldObjects.Count; fieldObject++)
                                                                                        {
                                                                                            try
                                                                                            {
                                                                                                // The text and number buffers are cleared before
                                                                                                // each element. This keeps a number from a Value
                                                                                                // element from leaking into a following Text
                                                                                                // element.
                                                                                                tempFieldText_value = "";
                                                                                                tempFieldValue_value = 0;
                                                                                                if (fieldObjects[fieldObject].Name == "Type")
                                                                                                {
                                                                                                    tempFieldValue_type = fieldObjects[fieldObject].InnerText;
                                                                                                }

                                                                                                if (fieldObjects[fieldObject].Name == "UC")
                                                                                                {
                                                                                                    tempFieldUC_value = bool.Parse(fieldObjects[fieldObject].InnerText);
                                                                                                }

                                                                                                if (fieldObjects[fieldObject].Name == "FieldNo")
                                                                                                {
                                                                                                    fieldNo = long.Parse(fieldObjects[fieldObject].InnerText);
                                                                                                }

                                                                                                if (fieldObjects[fieldObject].Name == "Value")
                                                                                                {
                                                                                                    if (tempFieldValue_type == "D" || tempFieldValue_type == "F")
                                                                                                    {
                                                                                                        // A '.' is replaced with the current culture's decimal
                                                                                                        // separator before the parse, and a text without '.'
                                                                                                        // is parsed in the current culture.
                                                                                                        if (fieldObjects[fieldObject].InnerText.Contains("."))
                                                                                                        {
                                                                                                            string TempStr = fieldObjects[fieldObject].InnerText.Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                                                                                                            tempFieldValue_value = double.Parse(TempStr);
                                                                                                        }
                                                                                                        else
                                                                                                        {
                                                                                                            tempFieldValue_value = double.Parse(fieldObjects[fieldObject].InnerText);
                                                                                                        }
                                                                                                    }
                                                                                                    // Type "L" goes through long.Parse. A value with a
                                                                                                    // decimal point throws, and the per-field catch
                                                                                                    // below handles it.
                                                                                                    if (tempFieldValue_type == "L")
                                                                                                        tempFieldValue_value = long.Parse(fieldObjects[fieldObject].InnerText);

                                                                                                    // Numeric zeros are not written, so fields whose
                                                                                                    // imported value is 0 keep their current value. A
                                                                                                    // non-zero value is set, marked with the latest UC
                                                                                                    // flag, and processed with FarProcessControl.
                                                                                                    if (tempFieldValue_value != 0)
                                                                                                    {
                                                                                                        string new_fieldno = "";
                                                                                                        if (sum_pageNo == 0)
                                                                                                        {
                                                                                                            // The control number is page * 1000 + field. For
                                                                                                            // example, page 225005 and field 12 give 225005012.
                                                                                                            new_fieldno = (pageNo * 1000 + fieldNo).ToString();
                                                                                                        }
                                                                                                        else
                                                                                                        {
                                                                                                            new_fieldno = (sum_pageNo * 1000 + fieldNo).ToString();
                                                                                                        }
                                                                                                        AnyForm.SetField(FormatString.StringToLong(new_fieldno), tempFieldValue_value, multNo);
                                                                                                        AnyForm.SetUserChangedField(FormatString.StringToLong(new_fieldno), multNo, tempFieldUC_value);
                                                                                                        AnyForm.FarProcessControl(FormatString.StringToLong(new_fieldno));
                                                                                                        tempFieldValue_value = 0;
                                                                                                    }
                                                                                                }

                                                                                                if (fieldObjects[fieldObject].Name == "Text")
                                                                                                {
                                                                                                    // Text is taken only for non-numeric field types. A
                                                                                                    // text that mentions ".bmp" is emptied, so it is not
                                                                                                    // written.
                                                                                                    if (tempFieldValue_type != "D" && tempFieldValue_type != "L" && tempFieldValue_type != "F")
                                                                                                    {
                                                                                                        string fieldText;
                                                                                                        fieldText = fieldObjects[fieldObject].InnerText;
                                                                                                        if (fieldText.Contains(".bmp"))
                                                                                                            tempFieldText_value = "";
                                                                                                        else
                                                                                                            tempFieldText_value = fieldText;
                                                                                                    }

                                                                                                    string new_fieldno = "";
                                                                                                    // Empty texts and the text "0" are skipped, so they
                                                                                                    // never overwrite a field.
                                                                                                    if (tempFieldText_value.Length > 0 && tempFieldText_value != "0")
                                                                                                    {
                                                                                                        if (sum_pageNo == 0)
                                                                                                        {
                                                                                                            new_fieldno = (pageNo * 1000 + fieldNo).ToString();
                                                                                                        }
                                                                                                        else
                                                                                                        {
                                                                                                            new_fieldno = (sum_pageNo * 1000 + fieldNo).ToString();
                                                                                                        }

                                                                                                        // Text is written only when the target instance of
                                                                                                        // form_No exists. The field type lookups that follow
                                                                                                        // only adjust the value before it is written.
                                                                                                        if (AnyForm.FormExist(form_No, multNo))
                                                                                                        {
                                                                                                            Form workForm = FormModel.GetForm(form_No, multNo);
                                                                                                            if (workForm != null)
                                                                                                            {
                                                                                                                CoreFormModel.Page workPage = workForm.GetPage(MainForm.ControlNoToPageNo(FormatString.StringToLong(new_fieldno)));
                                                                                                                if (workPage != null)
                                                                                                                {
                                                                                                                    Field workField = workPage.GetField(FormatString.StringToLong(new_fieldno));
                                                                                                                    if (workField != null)
                                                                                                                    {
                                                                                                                        // For check-box style fields (C, CS, CN), "X"
                                                                                                                        // becomes "1" and any other text becomes "0".
                                                                                                                        if (workField.Type == "C" || workField.Type == "CS" || workField.Type == "CN")
                                                                                                                        {
                                                                                                                            if (tempFieldText_value == "X")
                                                                                                                                tempFieldText_value = "1";
                                                                                                                            else
                                                                                                                                tempFieldText_value = "0";
                                                                                                                        }

                                                                                                                        // For a type A field fed from source type X: the
                                                                                                                        // value must be numeric once its dashes are removed,
                                                                                                                        // or it is emptied. A four-character value such as
                                                                                                                        // "YYYY" becomes "YYYY-01-01".
                                                                                                                        if (workField.Type == "A" && tempFieldValue_type == "X" && tempFieldText_value.Length > 0)
                                                                                                                        {
                                                                                                                            string justUDate = tempFieldText_value.Replace("-", "");
                                                                                                                            int numTest;
                                                                                                                            if (Int32.TryParse(justUDate, out numTest))
                                                                                                                            {
                                                                                                                                if (tempFieldText_value.Length == 4)
                                                                                                                                    tempFieldText_value = tempFieldText_value + "-01-01";
                                                                                                                            }
                                                                                                                            else
                                                                                                                                tempFieldText_value = "";
                                                                                                                        }

                                                                                                                        // For a type X field whose text contains both "¤"
                                                                                                                        // and "##", only the part after the last '#' is
                                                                                                                        // kept. For example, "a¤b##c" becomes "c".
                                                                                                                        if (workField.Type == "X" && tempFieldText_value.Length > 0 && tempFieldText_value.Contains("¤") && tempFieldText_value.Contains("##"))
                                                                                                                            tempFieldText_value = tempFieldText_value.Substring(tempFieldText_value.LastIndexOf('#') + 1);
                                                                                                                    }
                                                                                                                }
                                                                                                            }
                                                                                                            // The text is written even when the page or field
                                                                                                            // lookup above returned null; in that case only the
                                                                                                            // type-based adjustments are skipped.
                                                                                                            AnyForm.SetField(FormatString.StringToLong(new_fieldno), tempFieldText_value, multNo);
                                                                                                            AnyForm.SetUserChangedField(FormatString.StringToLong(new_fieldno), multNo, tempFieldUC_value);
                                                                                                            AnyForm.FarProcessControl(FormatString.StringToLong(new_fieldno));
                                                                                                        }

                                                                                                        tempFieldText_value = "";
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                            catch (Exception ex)
                                                                                            {
                                                                                                // One bad field clears the buffers, is logged, and
                                                                                                // shows a message. Parsing then continues with the
                                                                                                // next element, so several bad fields show several
                                                                                                // messages.
                                                                                                tempFieldText_value = "";
                                                                                                tempFieldValue_value = 0;
                                                                                                LogException(ex);
                                                                                                QuickMessage.Show("Fel vid import av WinPortföljfil, loggfil över felet har skapats. Kontakta programvaruleverantören!", "Fel", QuickMessage.Type.OK, QuickMessage.Image.Error); 
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Errors outside the per-field try, such as a failed XML parse or a bad FormNo or
                // MultNo, end the import at that point. Everything written up to then stays in
                // place.
                LogException(ex);
                QuickMessage.Show("Fel vid import av WinPortföljfil, loggfil över felet har skapats. Kontakta programvaruleverantören!", "Fel", QuickMessage.Type.OK, QuickMessage.Image.Error); 
            }
            finally
            {
                // The finally block closes the file stream whether the import succeeded or failed.
                if (stream != null)
                    stream.Close();
            }
            // The result reflects only the file extension check, not whether the import finished.
            return IsCompletePG;
        }              
        #endregion  
    }
}
