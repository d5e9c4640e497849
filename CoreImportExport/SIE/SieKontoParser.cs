/*
 * Parses an SIE accounting text file line by line and passes what it finds to a SieKontoImport.
 * Compile reads each line, skips blank and brace lines (and #VER/#TRANS rows when not a full
 * import), and passes every other line to Statement. Statement splits the line into words, keeping
 * quoted fields together, and then branches on the row's tag to call the import object or set its
 * fields. Shared state carries across rows: the tab-or-space mode, the full flag (a #SIETYP row
 * turns it on) and CancelImport, which a dialog answer can set to stop the loop. Build the parser,
 * then call Compile once.
 */
using System;
using System.IO;
using CoreSharedResources.Dialogs;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using CoreCommonTypes;

/// <summary>
/// Summary description for SieKontoImport.
/// </summary>
namespace CoreImportExport.SIE
{
    /// <summary>
    /// CompileSieKontoFile
    /// </summary>
    public class SieKontoParser
    {
        /// <summary>
        /// Receives every parsed value: Statement calls its Create and Set methods and writes its
        /// public fields, such as name, personNo and the address parts.
        /// </summary>
        private SieKontoImport  sieKontoImport;
        /// <summary>
        /// Kept so that Compile can reopen the same file through GetNumRowsInFile to size the
        /// progress dialog.
        /// </summary>
        private string    fileName;
        /// <summary>
        /// Gates most Create calls in Statement; it starts as the constructor argument and a
        /// #SIETYP row sets it to true, so the rows after that row are created even if the parser
        /// was built with aFull false.
        /// </summary>
        private bool      full;
        private TextReader tr;
        /// <summary>
        /// Tab mode carries over between rows: a row that has neither a tab nor a space keeps the
        /// mode the previous row set.
        /// </summary>
        private bool _tabSeparated;
        /// <summary>
        /// Counts only the rows that reach Statement; skipped blank and brace rows are not counted,
        /// so the row number shown in error messages counts processed rows.
        /// </summary>
        private int lineNo;
        /// <summary>
        /// Set to true by a Cancel answer in an error dialog or in the progress dialog; Compile
        /// stops reading as soon as it sees it.
        /// </summary>
        private bool cancelImport;

        /// <summary>
        /// Konstruktor.
        /// </summary>
        public SieKontoParser(SieKontoImport aSieKontoImport, string aFileName, bool aFull)
        {
            this.sieKontoImport = aSieKontoImport;
            this.full         = aFull;
            this.TabSeparated = false;
            this.CancelImport = false;

            this.fileName = aFileName;

            // The reader is opened here and closed at the end of Compile, so each instance can
            // parse its file only once.
            this.tr     = new StreamReader(aFileName, Encoding.GetEncoding(437)); //This encoding fixes problem with the reading of swedish exported SieFile.
        }

        /// <summary>
        /// GetNumRowsInFile
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public int GetNumRowsInFile(string fileName)
        {
            // Opens a second reader on the file without the code page that tr uses and counts
            // every line, blank and brace lines included, so the total matches the rowNr values
            // Compile reports.
            int nrRows = 0;
            StreamReader sr = new StreamReader(fileName);

            while (sr.ReadLine() != null)
		    {
		        nrRows++;
		    }

		    return nrRows;
        }

        /// <summary>
        /// SkipRow
        /// </summary>
        /// <param name="text"></param>
        /// <param name="fullImport"></param>
        /// <returns></returns>
        public bool SkipRow(string text, bool fullImport)
        {
            // The && binds tighter than ||, so #VER and #TRANS rows are skipped only when
            // fullImport is false, while "{", "}" and empty lines are always skipped; text is not
            // trimmed here, so an indented brace still reaches Statement, where no tag matches it
            // and nothing happens.
            if ((!fullImport) && (text.StartsWith("#VER") || text.StartsWith("#TRANS")) || text == "{" || text == "}" || text == "")
                return true;

            return false;
        }

        /// <summary>
        /// Compile
        /// </summary>
        /// <param name="fullImport"></param>
        /// <returns></returns>
        public bool Compile(bool fullImport = true)
        {
            bool success = false;
            // Counts every line read, skipped lines included, so it follows the same numbering as
            // the total used for the progress bar.
            int  rowNr  = 1;
            int noElementsInFile = 0;
            
            if (tr == null)
                return false;

            noElementsInFile = GetNumRowsInFile(fileName);

            // The progress dialog only opens for files of more than 10000 lines; for smaller files
            // every LoadingDlg.IsOpen check below is false, so no progress is shown and the
            // dialog's Cancel is never checked.
            if (noElementsInFile > 10000)
                LoadingDlg.Open(noElementsInFile, true, "Laddar in data...");
            
            string text = tr.ReadLine();
            
            // Statement can set CancelImport from an error dialog; this check stops the loop
            // before the next line is handled.
            while (text != null && !CancelImport)
            {
                // A skipped row still advances rowNr so the progress position stays in step with
                // the file.
                if (SkipRow(text, fullImport))
                {
                    text = tr.ReadLine();
                    rowNr += 1;
                    continue;
                }
                Statement(text);
                if (LoadingDlg.IsOpen())
                {
                    LoadingDlg.SetCurrentElement(rowNr);
                    LoadingDlg.SetText(text);
                }
                rowNr += 1;
                // Cancel in the progress dialog is checked after the current row has already been
                // passed to Statement, so that row's data is already in sieKontoImport.
                if (LoadingDlg.IsOpen() && LoadingDlg.Cancel)
                {
                    CancelImport = true;
                    break;
                }
                text = tr.ReadLine();
            }

            if (LoadingDlg.IsOpen())
            {
                LoadingDlg.ForceClose();
            }

            tr.Close();

            // Returns true only if nothing cancelled the import; rows that failed and were
            // confirmed with OK still count as success.
            if(!CancelImport)
                success = true;

            return success;
        }

        /// <summary>
        /// Statement
        /// </summary>
        /// <param name="line"></param>
        private void Statement(string line)
        {
            string[] words;
            string   text;
            double   amount, amount1, amount2;
            long     accountNumber, costPlace, projectNumber;

            // Any exception while splitting or parsing, such as a word index past the end or a
            // number that will not parse, goes to the catch at the end, which shows the row and
            // lets the user continue or cancel.
            try                
	        {
                lineNo++;

                words = new string [30];

		        amount  = 0;
                amount1 = 0;
                amount2 = 0;
                accountNumber = 0;
                costPlace     = 0;
                projectNumber = 0;
			    line = line.Trim();

                // A row with only tabs switches to tab mode, a row with spaces (with or without
                // tabs) switches to space mode, and a row with neither keeps the previous mode;
                // for example "#FLAGGA\t0" selects tab mode.
                if (line.Contains('\t') && !line.Contains(' '))
                    TabSeparated = true;
                else if (!line.Contains('\t') && line.Contains(' '))
                    TabSeparated = false;
                else if (line.Contains('\t') && line.Contains(' '))
                    TabSeparated = false;

                if (TabSeparated)
                {
                    // In tab mode, a #TRANS row that has a field before its tag is cut after the
                    // first tab, so the tag becomes words[0] as the #TRANS branch requires.
                    if (line.Contains("#TRANS") && line[0] != '#')
                        line = line.Substring(line.IndexOf('\t') + 1);

                    // Each pair of adjacent tabs becomes one tab before splitting, so that a
                    // doubled separator does not create an empty word.
                    line = Regex.Replace(line, "\t\t", "\t");
                    words = line.Split('\t');

                    for (int i = 0; i < words.Length; i++)
                    {
                        words[i] = words[i].Trim();
                    }
                }
                else
                {
                    // Before tokenizing, #VER rows get an extra pass over their quote characters
                    // that may delete quotes touching each other.
                    if (line.Contains("#VER"))
                    {
                        int index1 = -1;
                        int verIndex2 = -1;
                        int index3 = -1;
                        int index4 = -1;
                        int index5 = -1;
                        int index6 = -1;
                        int index7 = -1;
                        int index8 = -1;
                        bool index3exception = false;

                        // index1 to index8 hold the positions of the first eight quote characters,
                        // each search starting after the previous one; once a search returns -1,
                        // none of the later positions are searched.
                        index1 = line.IndexOf("\"");

                        if (index1 != -1 && index1 < line.Length)
                            verIndex2 = line.IndexOf("\"", (index1+1));

                        if (verIndex2 != -1 && verIndex2 < line.Length)
                            index3 = line.IndexOf("\"", (verIndex2+1));

                        if (index3 != -1 && index3 < line.Length)
                        {
                            // The fourth quote is searched for only when the third quote directly
                            // follows a non-space character, that is, when it touches the token
                            // before it.
                            if (line[index3 - 1].ToString() != " ")
                                index4 = line.IndexOf("\"", (index3+1));
                        }
                        if (index4 != -1 && index4 < line.Length)
                            index5 = line.IndexOf("\"", (index4+1));

                        if (index5 != -1 && index5 < line.Length)
                            index6 = line.IndexOf("\"", (index5+1));

                        if (index6 != -1 && index6 < line.Length)
                            index7 = line.IndexOf("\"", (index6+1));

                        if (index7 != -1 && index7 < line.Length)
                            index8 = line.IndexOf("\"", (index7+1));

                        // When the third and fourth quotes are adjacent, the third quote and the
                        // second quote are deleted; the third is removed first so that the earlier
                        // position verIndex2 is still valid. For example "A""" with quotes at 0,
                        // 2, 3 and 4 becomes "A".
                        if (index3 == (index4 - 1))
                        {
                            line = line.Remove(index3, 1);
                            line = line.Remove(verIndex2, 1);
                            index3exception = true;
                        }

                        // index6 and index7 were found before any deletion, so when the first
                        // merge already removed two characters ahead of them, both positions are
                        // shifted back by 2 before the adjacent sixth and seventh quotes are
                        // handled the same way.
                        if (index7 == (index8 - 1))
                        {
                            int index3exceptionInt = 0;

                            if (index3exception)
                                index3exceptionInt = 2;

                            line = line.Remove((index7-index3exceptionInt), 1);
                            line = line.Remove((index6-index3exceptionInt), 1);
                        }
                    }

                    string modifiedLine = "";
                    string oldString    = "";
                    
                    modifiedLine = Regex.Replace(line, "\t", " ");
                    // An empty quoted field "" is first turned into the placeholder && so that the
                    // quote pairing below does not treat it as opening and closing a field.
                    modifiedLine = Regex.Replace(modifiedLine, "\"\"", "&&"); //""

                    // Every remaining quote becomes %%; the loop then pairs these markers and,
                    // inside each pair, turns spaces into ¤, so that splitting on spaces later
                    // keeps a quoted text as one word.
                    modifiedLine = Regex.Replace(modifiedLine, "\"", "%%");
                    int index = modifiedLine.IndexOf("%%");
                    int index2 = modifiedLine.IndexOf("%%", index + 1);
                    // Trace for %%a b%% %%c d%%: the first segment becomes "a¤b, the string gets
                    // one character shorter, and the search from the old index2 skips the leftover
                    // closing %% and finds the next opening marker at the second field.
                    while (index != -1 && index2 != -1)
                    {
                        oldString = modifiedLine.Substring(index, index2 - index);
                        oldString = Regex.Replace(oldString, " ", "¤");
                        oldString = Regex.Replace(oldString, "%%", "\"");

                        modifiedLine = modifiedLine.Remove(index, (index2 - index));
                        modifiedLine = modifiedLine.Insert(index, oldString);

                        // Because the rewritten segment is one character shorter, each closing
                        // marker stays as %% and only becomes a quote in the word loop below.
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
                    // Runs of spaces are shrunk from the longest pattern down to the shortest; for
                    // example, seven spaces become two after the six-space step and then one after
                    // the last step, so Split sees single separators.
                    modifiedLine = Regex.Replace(modifiedLine, "      ", " ");
                    modifiedLine = Regex.Replace(modifiedLine, "     ", " ");
                    modifiedLine = Regex.Replace(modifiedLine, "    ", " ");
                    modifiedLine = Regex.Replace(modifiedLine, "   ", " ");
                    modifiedLine = Regex.Replace(modifiedLine, "  ", " ");

                    words = modifiedLine.Split(' ');

                    for (int i = 0; i < words.Length; i++)
                    {
                        words[i] = words[i].Trim();
                        // The placeholders are reversed per word, so an empty field "" comes out
                        // as the word " " with a space between quotes, which is why the project
                        // checks below compare words against that exact string.
                        words[i] = Regex.Replace(words[i], "&&", "\" \"");
                        words[i] = Regex.Replace(words[i], "%%", "\"");
                        words[i] = Regex.Replace(words[i], "¤", " ");
                    }
                }

                // #TRANS and #VER need the tag to be the exact first word; the other tags are
                // matched anywhere in the line, so a row is handled by the first branch in this
                // chain whose tag it contains.
                if (line.Contains("#TRANS") && words[0] == "#TRANS")
                {
                    accountNumber = long.Parse(words[1].Replace("\"", ""));
                    int pos = 3;
                    text = "";
                    bool negativeBracket = false;

                    // If the object list after the account starts with "{" but was split across
                    // words because of spaces inside it, pos moves forward to the word holding
                    // "}". For example #TRANS 1910 {1 "10"} 250 gives pos 3, and the amount is
                    // read from words[4]; if no "}" follows, the index runs past the end and the
                    // catch reports the row.
                    if (words[2].Contains("{") && !words[2].Contains("}"))
                    {
                        negativeBracket = true;
                        while (!words[pos].Contains("}"))
                        {
                            pos++;
                        }
                    }

                    if (!negativeBracket)
                    {
                        // A compact object list leaves the amount at words[3]; an amount
                        // containing a dot is passed through FormatString.ComToDecOrDecToCom
                        // before parsing, while other amounts are parsed as they are.
                        if (words[3].Contains("."))
                            amount = Double.Parse(FormatString.ComToDecOrDecToCom(words[3].Replace("\"", "")));
                        else
                            amount  = Double.Parse(words[3]);

                        // The transaction text is the sixth word with quotes removed; shorter rows
                        // keep an empty text.
                        if (words.Length >= 6)
                            text  = words[5].Replace("\"", "");
                    }
                    else
                    {
                        amount = Double.Parse(FormatString.ComToDecOrDecToCom(words[pos + 1].Replace("\"", "")));
                        if (words.Length >= (pos + 4))
                            text = words[pos + 3].Replace("\"", "");
                    }

                    // Zero accounts and zero amounts are never passed on, and nothing is created
                    // unless full is set.
                    if (full && accountNumber != 0 && amount != 0)
                    {
                        sieKontoImport.CreateTrans((accountNumber), amount, text);
                    }
                }
                else if (line.Contains("#VER") && words[0] == "#VER")
                {
                    // first and second record which of the first two words is an unquoted
                    // eight-character valid date, and so which of three layouts is used to read
                    // the remaining words.
                    bool first  = true;
                    bool second = true;
                    text         = "";
                    string description = "";
                    accountNumber     = 0;

                    if (words[1].Length == 8 && !words[1].ToString().Contains("\"")&& Date.IsValidDate(words[1], 8) == true)
                    {
                        first  = false;
                        second = false;
                    }

                    if (words[2].Length == 8 && !words[2].ToString().Contains("\"") && Date.IsValidDate(words[2], 8) == true)
                        second = false;

                    // If neither word is a date and the first word without quotes fails
                    // FormatString.IsNumericOrLetter, the row is dropped with no message.
                    if (second && !FormatString.IsNumericOrLetter(words[1].Replace("\"", "")))
                        return;

                    if (second && first != false)
                    {
                        // Layout with no date in words[1] or words[2]: words[1] is the text,
                        // words[2] the account, words[3] the cost place and words[4] the
                        // description.
                        text = words[1];
                        text = text.Replace("\"", "");
                        accountNumber  = long.Parse(words[2].Replace("\"", ""));
                        costPlace     = long.Parse(words[3].Replace("\"", ""));

                        if (words.Length >= 5)
                        {
                            description = words[4];
                            description  = description.Replace("\"","");
                        }
                        if (words.Length >= 6)
                        {
                            // An empty field, "" or " " leaves projectNumber at 0 without parsing;
                            // any other value goes through TryParse, and a value that is not a
                            // whole number also gives 0.
                            if (words[5] != "" && words[5] != "\"\"" && words[5] != "\" \"" && !(long.TryParse(words[5], out projectNumber)))
                                projectNumber = 0;
                        }
                    }
                    else if (second == false && first != false)
                    {
                        // Layout with the date in words[2]: words[1] is parsed into accountNumber,
                        // the date is parsed into costPlace, and the description and project move
                        // one word to the left.
                        accountNumber  = long.Parse((words[1].Replace("\"", "")));
                        costPlace     = long.Parse(words[2].Replace("\"", ""));

                        if (words.Length >= 4)
                        {
                            description = words[3];
                            description  = description.Replace("\"", "");
                        }
                        if (words.Length >= 5)
                        {
                            if (words[4] != "" && words[4] != "\"\"" && words[4] != "\" \"" && !(long.TryParse(words[4], out projectNumber)))
                                projectNumber = 0;
                        }
                    }
                    else
                    {
                        // Layout with the date in words[1]: the date is parsed into costPlace,
                        // words[2] is the description, and the project is still read from
                        // words[4].
                        costPlace = long.Parse(words[1].Replace("\"", ""));

                        if (words.Length >= 3)
                        {
                            description = words[2];
                            description  = description.Replace("\"", "");
                        }
                        if (words.Length >= 5)
                        {
                            if (words[4] != "" && words[4] != "\"\"" && words[4] != "\" \"" && !(long.TryParse(words[4], out projectNumber)))
                                projectNumber = 0;
                        }
                    }

                    // The values are passed on only in full mode, and in the date layouts text
                    // stays empty.
                    if(full)
                        sieKontoImport.CreateVerNo(text, accountNumber, costPlace, description, projectNumber);
                }
                else if (line.Contains("#PBUDGET"))
                {
                    // The first three words are parsed as whole numbers after removing quotes, and
                    // the object list in words[4] is handled like the bracket case in #TRANS, with
                    // the amount found after the word that closes it.
                    accountNumber = long.Parse(words[1].Replace("\"", ""));
                    costPlace = long.Parse(words[2].Replace("\"", ""));
                    projectNumber = long.Parse(words[3].Replace("\"", ""));
                    int pos = 5;
                    bool negativeBracket = false;

                    if (words[4].Contains("{") && !words[4].Contains("}"))
                    {
                        negativeBracket = true;
                        while (!words[pos].Contains("}"))
                        {
                            pos++;
                        }
                    }

                    if (!negativeBracket)
                    {
                        amount = Double.Parse(FormatString.ComToDecOrDecToCom(words[5].Replace("\"", "")));
                    }
                    else
                    {
                        amount = Double.Parse(FormatString.ComToDecOrDecToCom(words[pos + 1].Replace("\"", "")));
                    }
                    // A budget is created only when the first number is 0 and the project number
                    // is nonzero; other rows are parsed but then dropped.
                    if (full && accountNumber == 0 && projectNumber != 0)
                        sieKontoImport.CreateBudgetKonto(costPlace, projectNumber, amount);
                }
                else if (line.Contains("#KONTO"))
                {
                    // Account names are passed on whether or not full is set.
                    accountNumber = long.Parse(words[1].Replace("\"", ""));
                    text = words[2].Replace("\"", "");

                    sieKontoImport.CreateKontoName(accountNumber, text);
                }

                else if (line.Contains("#UB"))
                {
                    // The amount is converted without removing quotes first; the value is passed
                    // on only when the first number is 0 and the second is nonzero.
                    accountNumber = long.Parse(words[1].Replace("\"", ""));
                    costPlace   = long.Parse(words[2].Replace("\"", ""));
                    amount    = Double.Parse((FormatString.ComToDecOrDecToCom(words[3])));

                    if (full && accountNumber == 0 && costPlace != 0)
                        sieKontoImport.CreateUB(costPlace, amount);
                }
                else if (line.Contains("#IB"))
                {
                    accountNumber = long.Parse(words[1].Replace("\"", ""));
                    costPlace   = long.Parse(words[2].Replace("\"", ""));
                    amount    = Double.Parse((FormatString.ComToDecOrDecToCom(words[3])));

                    if (full && accountNumber == 0 && costPlace != 0)
                        sieKontoImport.CreateIB(costPlace, amount);
                }
                else if (line.Contains("#RES"))
                {
                    accountNumber = long.Parse(words[1].Replace("\"", ""));
                    costPlace   = long.Parse(words[2].Replace("\"", ""));
                    amount    = Double.Parse((FormatString.ComToDecOrDecToCom(words[3])));

                    if (full)
                    {
                        // A first number of 0 goes to CreateUB and -1 goes to CreateIB; any other
                        // first number is parsed and then ignored.
                        if (accountNumber == 0 && costPlace != 0)
                            sieKontoImport.CreateUB(costPlace, amount);
                        else if (accountNumber == -1 && costPlace != 0)
                            sieKontoImport.CreateIB(costPlace, amount);
                    }
                }
                else if (line.Contains("#SRU"))
                {
                    accountNumber = long.Parse(words[1].Replace("\"", ""));
                    costPlace     = long.Parse(words[2].Replace("\"", ""));

                    // Passed on only when the account is nonzero and the second number is
                    // positive.
                    if (full && accountNumber != 0 && costPlace > 0)
                        sieKontoImport.CreateSruNo(accountNumber, costPlace);
                }
                else if (line.Contains("#RAR"))
                {
                    // words[1] is the year index; only 0 (the current year) and -1 (the previous
                    // year) are used below.
                    amount    = Double.Parse(words[1].Replace("\"",""));
                    int nrWords = words.Count();

                    bool validDates = false;

                    if (nrWords == 4) //nitios blöa sie-fil. Tillåt inte att något annat som daterad ska användas här.
                    {
                        // Both dates are parsed as numbers before they are checked, so a
                        // non-numeric date throws and reaches the catch dialog rather than the
                        // warning below.
                        amount1 = Double.Parse(words[2].Replace("\"",""));
                        amount2 = Double.Parse(words[3].Replace("\"",""));

                        if (Date.IsValidDate(words[2], 8) && Date.IsValidDate(words[3], 8))
                            validDates = true;
                    }

                    if (validDates)
                    {
                        if (amount == 0)
                            sieKontoImport.SetYear(amount1, amount2);

                        if (amount == -1)
                            sieKontoImport.SetLastYear(amount1, amount2);
                    }
                    else
                    {
                        // A bad or missing year range only shows a warning with an OK button; the
                        // import goes on and the year is not set.
                        text = "Det är fel på rad " + lineNo.ToString() + " i SIE-filen, raden kommer inte läsas in i programmet." +
                               "SIE filen du försöker att läsa in innehåller ett felaktigt räkenskapsår. " +
                               "Filen kommer att läsas in men räkenskapsåret kommer ej att anges. Du kan i efterhand justera räkenskapsåret under Basuppgifter / Företagsuppgifter";

                        QuickMessage.Show(
                            text,
                            "Fel vid inläsning av SIE-fil",
                            QuickMessage.Type.WithOKButton,
                            QuickMessage.Image.Warning
                            );
                    }
                }
                else if (line.Contains("#ADRESS"))
                {
                    // The row must split into exactly five words; words[3] holds both the postal
                    // code and the city, which ExtractZipCode and ExtractCity each pull from the
                    // same word.
                    if (words.Length == 5)
                    {
                        sieKontoImport.contact     = words[1].Replace("\"", "").Trim();
                        sieKontoImport.street      = words[2].Replace("\"", "").Trim();
                        sieKontoImport.zipCode     = sieKontoImport.ExtractZipCode(words[3]).Replace("\"", "").Trim();
                        sieKontoImport.city        = sieKontoImport.ExtractCity(words[3]).Replace("\"", "").Trim();
                        sieKontoImport.telephoneNo = words[4].Replace("\"", "").Trim();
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
                        
                        // Choosing Cancel stops Compile before the next line; choosing OK skips
                        // only this row.
                        if (result == QuickMessage.ReturnValue.Cancel)
                            CancelImport = true;
                    }
                }
                else if (line.Contains("#FNAMN"))
                {
                    // Each character whose code is 9508 is replaced in place by an apostrophe
                    // before the quotes are stripped; the string length does not change, so the
                    // index i stays aligned with chars.
                    char[] chars = words[1].ToCharArray();

                    for (int i = 0; i < words[1].Length; i++)
                    {
                        if (chars[i] == 9508)
                        {
                            words[1] = words[1].Remove(i, 1);
                            words[1] = words[1].Insert(i, "'");
                        }
                    }
                    sieKontoImport.name = words[1].Replace("\"","");
                }
                else if (line.Contains("#ORGNR"))
                {
                    sieKontoImport.personNo = (words[1].Replace("\"", ""));
                    sieKontoImport.personNo = sieKontoImport.personNo.Trim();
                    // A hyphen is added after the sixth character when there is none, for example
                    // 5561234567 becomes 556123-4567.
                    if (!sieKontoImport.personNo.Contains('-') && sieKontoImport.personNo.Length > 6)
                        sieKontoImport.personNo = sieKontoImport.personNo.Insert(6, "-");
                }
                else if (line.Contains("#SIETYP"))
                {
                    // Besides storing the type, this turns on full for the rest of the file.
                    sieKontoImport.sieTyp = words[1].Replace("\"", "");
                    full = true;
                }
                else if (line.Contains("#DIM") && line.Contains("1") && words[1] == "1")
                {
                    // For dimension and object rows, words[1] must equal the number in the
                    // condition; the number word is passed on as it is, and the names and codes
                    // have their quotes removed.
                    sieKontoImport.CreateKstalle(words[1], words[2].Replace("\"", ""));
                }
                else if (line.Contains("#OBJEKT") && line.Contains("1") && words[1] == "1")
                {
                    sieKontoImport.CreateKstalleObject(words[1], words[2].Replace("\"", ""), words[3].Replace("\"", ""));    
                }
                else if (line.Contains("#DIM") && line.Contains("2") && words[1] == "2")
                {
                    sieKontoImport.CreateKbar(words[1], words[2].Replace("\"", ""));
                }
                else if (line.Contains("#OBJEKT") && line.Contains("2") && words[1] == "2")
                {
                    sieKontoImport.CreateKbarObject(words[1], words[2].Replace("\"", ""), words[3].Replace("\"", ""));
                }
                else if (line.Contains("#DIM") && line.Contains("6"))
                {
                    // This branch needs only a "6" somewhere in a #DIM row; the dimension 1 and 2
                    // rows are caught by the two #DIM branches above it.
                    sieKontoImport.CreateProjekt(words[1], words[2].Replace("\"", ""));
                }
                else if (line.Contains("#OBJEKT") && line.Contains("6") && words[1] == "6")
                {
                    sieKontoImport.CreateProjektObject(words[1], words[2].Replace("\"", ""), words[3].Replace("\"", ""));
                }
            }
            catch (Exception exc)
            {
                // The message shows the trimmed line and the processed-row count, and the rest of
                // the row is not handled.
                text = "Det är fel på rad " + lineNo.ToString() + " i SIE-filen, raden kommer inte läsas in i programmet.\n" +
                       "Raden innehåller detta: " + line +
                       "\nVill du fortsätta tryck Ok, avbryt inläsningen genom att trycka Avbryt";

                QuickMessage.ReturnValue result = QuickMessage.Show(
                text,
                "Fel vid inläsning av SIE-fil",
                QuickMessage.Type.WithOKCancelButton,
                QuickMessage.Image.Error
                );
                
                // Cancel stops the import at the next check in Compile; OK moves on to the next
                // line.
                if (result == QuickMessage.ReturnValue.Cancel)
                    CancelImport = true;
            }
        }//		End of Statement

        /// <summary>
        /// CancelImport
        /// </summary>
        public bool CancelImport
        {
            get { return cancelImport; }
            set { cancelImport = value; }
        }

        /// <summary>
        /// get/set TabSeparated
        /// </summary>
        public bool TabSeparated
        {
            get { return _tabSeparated; }
            set { _tabSeparated = value; }
        }
    }
}
