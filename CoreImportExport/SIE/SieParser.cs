/*
 * Reads an SIE file line by line and passes balances, SRU links, the financial year and company
 * details to a SieImport. Compile skips blank and brace lines (and #VER/#TRANS rows when not a
 * full import) and hands each remaining line to Statement. Statement splits the line into words,
 * keeping quoted text together, then acts on the first tag it finds among #UB, #RES, #SRU, #RAR,
 * #ADRESS, #FNAMN and #ORGNR; other rows are read and ignored. A failing row shows a dialog whose
 * Cancel sets CancelImport, which ends the loop. There is no progress dialog, and the reader is
 * closed after one Compile call.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using CoreSharedResources.Dialogs;
using CoreCommonTypes;

/// <summary>
/// Summary description for SieImport.
/// </summary>
namespace CoreImportExport.SIE
{
    /// <summary>
    /// CompileSieFile
    /// </summary>
    public class SieParser
    {
        /// <summary>
        /// Public, so callers can read what the parse filled in; Statement writes name, personNo
        /// and the address fields of this object.
        /// </summary>
        public SieImport    sieImport;
        private string      fileName;
        /// <summary>
        /// Gates every Create call in Statement; nothing in this class changes it after
        /// construction.
        /// </summary>
        public  bool        full;
        /// <summary>
        /// Counts only the rows passed to Statement, so skipped rows are not included in the row
        /// number shown in messages.
        /// </summary>
        private int         lineNo;
        private TextReader  tr;
        private bool cancelImport;

        /// <summary>
        /// Konstruktor.
        /// </summary>
        public SieParser(SieImport aSieImport, string aFileName, bool aFull = true)
        {
            this.sieImport = aSieImport;
            this.fileName  = aFileName;
            this.full      = aFull;
            // Tab mode persists across rows: a row with neither tabs nor spaces keeps the previous
            // row's mode.
            this.TabSeparated = false;

            this.tr        = new StreamReader(aFileName, Encoding.GetEncoding(437)); //This encoding fixes problem with the reading of swedish exported SieFile.
       }

        /// <summary>
        /// CancelImport
        /// </summary>
        public bool CancelImport
        {
            get { return cancelImport; }
            set { cancelImport = value; }
        }

        private bool _tabSeparated;
        /// <summary>
        /// get/set TabSeparated
        /// </summary>
        public bool TabSeparated
        {
            get { return _tabSeparated; }
            set { _tabSeparated = value; }
        }

        /// <summary>
        /// SkipRow
        /// </summary>
        /// <param name="text"></param>
        /// <param name="fullImport"></param>
        /// <returns></returns>
        public bool SkipRow(string text, bool fullImport)
        {
            // && binds before ||, so blank and brace lines are always skipped while #VER and
            // #TRANS rows are skipped only when fullImport is false.
            if ((!fullImport) && (text.StartsWith("#VER") || text.StartsWith("#TRANS")) || text == "{" || text == "}" || text == "")
                return true;

            return false;
        }

        /// <summary>
        /// Compile
        /// </summary>
        /// <returns></returns>
        public bool Compile(bool fullImport = true)
        {
            if (tr == null)
                return false;
            string text = tr.ReadLine();
            // Statement can set CancelImport through an error dialog, and this check then stops
            // the loop before the next line.
            while (text != null && !CancelImport)
            {
                if (SkipRow(text, fullImport))
                {
                    text = tr.ReadLine();
                    continue;
                }
                Statement(text);
                text = tr.ReadLine();
            }
            tr.Close();
            // Returns true unless a dialog cancelled; rows confirmed with OK still count as
            // success.
            return !CancelImport;
        }//		End of Compile

        /// <summary>
        /// Statement
        /// </summary>
        private void Statement(string line)
        {
            string[] words;
            string   text;
            double   amount, startDate, endDate;
            long     accountNumber, sruNumber;

            // Any exception during splitting or parsing, such as a missing word or an unparsable
            // number, leads to the catch, which reports the row and asks whether to continue.
            try
            {
                lineNo++;
                words = new string[30];
                amount = 0;
                startDate = 0;
                endDate = 0;
                accountNumber = 0;
                sruNumber = 0;

                line = line.Trim();
                
                // A row with only tabs selects tab mode, a row with spaces selects space mode, and
                // a row with neither keeps the previous choice.
                if(line.Contains('\t') && !line.Contains(' '))
                    TabSeparated = true;
                else if(!line.Contains('\t') && line.Contains(' '))
                    TabSeparated = false;
                else if(line.Contains('\t') && line.Contains(' '))
                    TabSeparated = false;

                if (TabSeparated)
                {
                    // Each pair of adjacent tabs becomes one tab so that a doubled separator does
                    // not create an empty word.
                    line = Regex.Replace(line, "\t\t", "\t");
                    words = line.Split('\t');
                    for (int i = 0; i < words.Length; i++)
                    {
                        words[i] = words[i].Trim();
                    }
                }
                else
                {
                    string modifiedLine = "";
                    string oldString    = "";

                    // This tokenizing uses the same steps as in SieKontoParser, but without the
                    // #VER quote pass, and "" ends up as the word " ".
                    modifiedLine = Regex.Replace(line, "\t", " ");
                    modifiedLine = Regex.Replace(modifiedLine, "\"\"", "&&");

                    modifiedLine = Regex.Replace(modifiedLine, "\"", "%%");
                    int index = modifiedLine.IndexOf("%%");
                    int index2 = modifiedLine.IndexOf("%%", index + 1);
                    while (index != -1 && index2 != -1)
                    {
                        oldString = modifiedLine.Substring(index, index2 - index);
                        oldString = Regex.Replace(oldString, " ", "¤");
                        oldString = Regex.Replace(oldString, "%%", "\"");

                        modifiedLine = modifiedLine.Remove(index, (index2 - index));
                        modifiedLine = modifiedLine.Insert(index, oldString);

                        index = modifiedLine.IndexOf("%%", index2);

                        if (index == -1)
                        {
                            index2 = -1;
                        }
                        else
                        {
                            index2 = modifiedLine.IndexOf("%%", (index + 1));
                        }
                    }

                    modifiedLine = modifiedLine.Trim();
                    modifiedLine = Regex.Replace(modifiedLine, "      ", " ");
                    modifiedLine = Regex.Replace(modifiedLine, "     ", " ");
                    modifiedLine = Regex.Replace(modifiedLine, "    ", " ");
                    modifiedLine = Regex.Replace(modifiedLine, "   ", " ");
                    modifiedLine = Regex.Replace(modifiedLine, "  ", " ");

                    words = modifiedLine.Split(' ');

                    for (int i = 0; i < words.Length; i++)
                    {
                        words[i] = words[i].Trim();
                        words[i] = Regex.Replace(words[i], "&&", "\" \"");
                        words[i] = Regex.Replace(words[i], "%%", "\"");
                        words[i] = Regex.Replace(words[i], "¤", " ");
                    }
                }

                // Numbers here are parsed with their quotes still on, so a quoted field throws and
                // is reported by the catch.
                if (line.Contains("#UB"))
                {
                    accountNumber = long.Parse(words[1]);
                    sruNumber     = long.Parse(words[2]);
                    amount        = Double.Parse(FormatString.ComToDecOrDecToCom(words[3]));

                    if (full && accountNumber == 0 && sruNumber != 0)
                    {
                        // When the first number is 0 and the second is nonzero, the second number
                        // is parsed again and passed with the amount.
                        sieImport.CreateKontoNo(Int64.Parse(words[2]), amount);
                    }
                }
                else if (line.Contains("#RES"))
                {
                    accountNumber = long.Parse(words[1]);
                    sruNumber     = long.Parse(words[2]);
                    amount        = Double.Parse(FormatString.ComToDecOrDecToCom(words[3]));

                    if (full && accountNumber == 0 && sruNumber != 0)
                    {
                        // #RES rows are handled exactly like #UB rows, including the rule that the
                        // first number must be 0.
                        sieImport.CreateKontoNo(Int64.Parse(words[2]), amount);
                    }
                }
                else if (line.Contains("#SRU"))
                {
                    // The account is parsed as it is, while the SRU number has its quotes removed;
                    // both must pass the checks below before they are sent on as two whole
                    // numbers.
                    accountNumber = Int64.Parse(words[1]);
                    sruNumber     = Int64.Parse(words[2].Replace("\"",""));

                    if(full && accountNumber != 0 && sruNumber > 0)
                        { sieImport.CreateKontoNo(accountNumber, sruNumber); }
                }
                else if(line.Contains("#RAR"))
                {
                    // The year index is parsed without removing quotes; only 0 and -1 lead to a
                    // call below.
                    amount     = Double.Parse(words[1]);
                    int nrWords = words.Count();
                    bool valid = false;

                    if (nrWords == 4) //nitios blöa sie-fil. Tillåt inte något annat som daterad ska användas här.
                    {
                        // The dates are parsed as numbers before they are validated, so a
                        // non-numeric date throws to the catch rather than reaching the warning.
                        startDate = Double.Parse(words[2]);
                        endDate = Double.Parse(words[3]);
                        if (Date.IsValidDate(words[2], 8) && Date.IsValidDate(words[3], 8)) 
                            valid = true;
                    }

                    if (valid)
                    {
                        if (amount == 0)
                            sieImport.SetYear(startDate, endDate);

                        if (amount == -1)
                            sieImport.SetLastYear(startDate, endDate);
                    }
                    else
                    {
                        text = "Det är fel på rad " + lineNo.ToString() + " i SIE-filen, raden kommer inte läsas in i programmet." +
                               "SIE filen du försöker att läsa in innehåller ett felaktigt räkenskapsår. " +
                               "Filen kommer att läsas in men räkenskapsåret kommer ej att anges. Du kan i efterhand justera räkenskapsåret under Basuppgifter / Företagsuppgifter";

                        // A bad year range only shows a warning with an OK button; the import
                        // continues and the year is not set.
                        QuickMessage.Show(
                    text,
                    "Fel vid inläsning av SIE-fil",
                    QuickMessage.Type.WithOKButton,
                    QuickMessage.Image.Warning
                    );
                    }
                }
                else if(line.Contains("#ADRESS"))
                {
                    // Exactly five words are required; ExtractZipCode and ExtractCity both read
                    // the combined postal code and city from words[3].
                    if (words.Length == 5)
                    {
                        sieImport.contact     = words[1].Replace("\"", "").Trim();
                        sieImport.street      = words[2].Replace("\"", "").Trim();
                        sieImport.zipCode     = sieImport.ExtractZipCode(words[3]).Replace("\"", "").Trim();
                        sieImport.city        = sieImport.ExtractCity(words[3]).Replace("\"", "").Trim();
                        sieImport.telephoneNo = words[4].Replace("\"", "").Trim();
                    }
                    else
                    {
                        text = "Det är fel på rad " + lineNo.ToString() + " i SIE-filen, raden kommer inte läsas in i programmet.\n" +
                        "Ett eller flera obligatoriska fält saknas för att kunna läsa in adressuppgifter från SIE-filen.\n" +
                        "Vill du fortsätta inläsningen tryck Ok, avbryt inläsningen genom att trycka Avbryt";

                        QuickMessage.ReturnValue result = QuickMessage.Show(
                            text,
                            "Fel vid inläsning av SIE-fil",
                            QuickMessage.Type.WithOKCancelButton,
                            QuickMessage.Image.Error
                        );

                        if (result == QuickMessage.ReturnValue.Cancel)
                            CancelImport = true;
                    }
                }
                else if(line.Contains("#FNAMN"))
                {
                    // The company name has its quotes removed and is stored without any character
                    // replacement.
                    sieImport.name = words[1].Replace("\"","");
                }
                else if(line.Contains("#ORGNR"))
                {
                    sieImport.personNo = words[1].Replace("\"","");
                    // A hyphen is added after the sixth character when there is none, for example
                    // 5561234567 becomes 556123-4567; unlike #FNAMN, the value is not trimmed
                    // first.
                    if (!sieImport.personNo.Contains('-') && sieImport.personNo.Length > 6)
                        sieImport.personNo = sieImport.personNo.Insert(6, "-");
                }
            }//		End of try
            catch (Exception)
            {
                // The message shows the trimmed line and the processed-row count; Cancel sets
                // CancelImport so that Compile stops, and OK goes on with the next line.
                text = "Det är fel på rad " + lineNo.ToString() + " i SIE-filen, raden kommer inte läsas in i programmet.\n" +
                       "Raden innehåller detta: " + line +
                       "\nVill du fortsätta tryck Ok, avbryt inläsningen genom att trycka Avbryt";

                QuickMessage.ReturnValue result = QuickMessage.Show(
                text,
                "Fel vid inläsning av SIE-fil",
                QuickMessage.Type.WithOKCancelButton,
                QuickMessage.Image.Error
                );

                if (result == QuickMessage.ReturnValue.Cancel)
                    CancelImport = true;
            }
        }//		End of Statement
    }
}
