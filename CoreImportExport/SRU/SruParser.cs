/*
 * Reads an SRU text file line by line and stores each record in the shared SieImport object, which
 * keeps the current form, name, person number and collected values. The constructor opens the
 * file; Compile loops over its lines, calls Statement on each and closes the reader when it stops.
 * Statement splits the line on tabs or spaces and acts on the #BLANKETT, #UPPGIFT, #NAMN or
 * #IDENTITET tag it contains. When a line throws, a Yes/No dialog appears, and answering No sets
 * CancelImport, which ends the loop in Compile.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using System.Windows.Forms;
namespace CoreImportExport.SRU
{
    public class SruParser
    {
        /// <summary>
        /// Set once sruImport's name and person number match the expected ones, and never reset, so
        /// the early stop in Compile can only happen after the expected identity has been seen.
        /// </summary>
        private bool foundPNo = false;

        private string fileName;
        private int lineNo;
        private TextReader tr;
        private bool cancelImport;
        private bool _tabSeparated;
        /// <summary>
        /// Expected identity for the import; a person number of "0" turns off the checks in
        /// Compile, but #UPPGIFT values are still stored only while sruImport matches both fields.
        /// </summary>
        protected string importPersonNo;
        protected string importName;
        public CoreImportExport.SIE.SieImport sruImport;
        /// <summary>
        /// When false, Compile stops as soon as sruImport reports name, person number and year as
        /// set, so no further lines are read.
        /// </summary>
        public bool full;

        public SruParser(CoreImportExport.SIE.SieImport aSruImport, string aFileName, string aImportPersonNo, string aImportName, bool aFull = true)
        {
            sruImport = aSruImport;
            fileName = aFileName;
            full = aFull;
            TabSeparated = false;
            // ISO-8859-1 maps each byte of the file to one character, so no byte sequence can fail
            // to decode.
            tr = new StreamReader(aFileName, Encoding.GetEncoding("ISO-8859-1"));
            foundPNo = false;
            this.importPersonNo = aImportPersonNo;
            this.importName = aImportName;
        }

        public bool CancelImport
        {
            get
            {
                return cancelImport;
            }
            set
            {
                cancelImport = value;
            }
        }

        public bool TabSeparated
        {
            get
            {
                return _tabSeparated;
            }
            set
            {
                _tabSeparated = value;
            }
        }
        /// <summary>
        /// Kompilera SRU-filen
        /// </summary>
        /// <returns></returns>
        public bool Compile(bool fullImport = true)
        {
            string line;
            if (tr == null)
            {
                return false;
            }

            line = tr.ReadLine();
            while (line != null && !CancelImport)
            {
                if (!full && sruImport.nameSet && sruImport.personNoSet && sruImport.yearSet)
                    break;
                if (importPersonNo != "0")
                {
                    //om att personnumret stämmer med det andra inlästa personnumret sätts foundPNo = true
                    if (sruImport.personNo == importPersonNo && sruImport.name == importName)
                    {
                        foundPNo = true;
                    }

                    //Om foundPNo är true och personnumret i sruImport är satt till ett annat än inlästa personnumret avbryts inläsningen
                    if (sruImport.personNo != "" && foundPNo == true && sruImport.personNoSet == true && sruImport.personNo != importPersonNo && sruImport.name != importName)
                    {
                        // Puts the expected identity back into sruImport before leaving the loop,
                        // so the values stored so far stay tied to the requested name and person
                        // number.
                        sruImport.personNo = importPersonNo;
                        sruImport.name = importName;
                        break;
                    }
                }
                Statement(line);
                line = tr.ReadLine();
            }

            tr.Close();

            // Returns false only after a cancel; reaching end of file and both breaks return true.
            return !CancelImport;
        }
        /// <summary>
        /// Klassificerar och sparar SRU-informationen
        /// </summary>
        /// <param name="line"></param>
        private void Statement(string line)
        {
            string spacedLine,
                controlNo,
                header_str_rest,
                formNo,
                tmpStr,
                errMsg,
                identity;
            long uppgFnr;
            double uppg_value = 0;
            string numFormat="";
            bool multiple = true;
            int mult = -1;
            string[] tuple;

            try
            {
                // Counts every line handed to Statement, including blank ones, so it matches the
                // line number in the file shown in the error message.
                lineNo += 1;
                tuple = new string[30];
                line = line.Trim();
                // The line is trimmed first, so only inner whitespace counts; a line with neither
                // tabs nor spaces keeps the mode chosen for the previous line.
                if (line.Contains('\t') && !line.Contains(' '))
                    TabSeparated = true;
                else if (!line.Contains('\t') && line.Contains(' '))
                    TabSeparated = false;
                else if (line.Contains('\t') && line.Contains(' '))
                    TabSeparated = false;

                if (TabSeparated)
                {
                    // Replaces non-overlapping tab pairs, so "#UPPGIFT\t\t7011\t100" becomes
                    // "#UPPGIFT\t7011\t100", while a run of three tabs still leaves two.
                    line = Regex.Replace(line,"\t\t","\t");
                    tuple = line.Split('\t');

                    for (int i = 0; i < tuple.Length; i++)
                        tuple[i] = tuple[i].Trim();
                }
                else
                {
                    spacedLine = "";
                    spacedLine = Regex.Replace(line, @"\t", " ");
                    spacedLine = spacedLine.Trim();

                    // Each extra space yields an empty field, so "#UPPGIFT  7011 100" gives
                    // tuple[1] = "", and long.Parse then throws into the catch.
                    tuple = spacedLine.Split(' ');

                    for (int i = 0; i < tuple.Length; i++)
                        tuple[i] = tuple[i].Trim();
                }
                // #BLANKETTSLUT also contains #BLANKETT, so it has to be excluded here, or else it
                // would be treated as the start of a new form.
                if (line.Contains("#BLANKETT") && !line.Contains("#BLANKETTSLUT"))
                {
                    //Tar bort #SRUversion i SRU-filen
                    tuple[1] = tuple[1].Replace("-2013","");

                    formNo = sruImport.GetFormNofromSRU(tuple[1]);

                    // The index mult picks the matching entries in SRUmultNo and SRUformNo, which
                    // become the current form for later #UPPGIFT lines.
                    multiple = sruImport.IsMultiple(formNo);
                    mult = sruImport.SetSRUMultNoFormNo(formNo, multiple);
                    sruImport.multNo = sruImport.SRUmultNo[mult];
                    sruImport.formNo = sruImport.SRUformNo[mult];
                }
                else if (line.Contains("#UPPGIFT"))
                {
                    if (sruImport.personNo == importPersonNo && sruImport.name == importName)
                    {
                        uppgFnr = long.Parse(tuple[1]);

                        // Key for the form's import array, the current formNo with "_k" appended.
                        header_str_rest = sruImport.formNo;
                        header_str_rest += "_k";

                        // Skapa importobjekt och CONTROLNO
                        if (sruImport.CreateImportArray(header_str_rest))
                        {
                            sruImport.CreateEmptyDataList();
                            controlNo = sruImport.SruNoToConrolNoString(uppgFnr);
                            // Keeps the raw text unless it parses as a double with the current
                            // culture, in which case the value's own ToString is used, so "0100"
                            // becomes "100".
                            numFormat = tuple[2];
                            if (double.TryParse(tuple[2], out uppg_value))
                                numFormat = uppg_value.ToString();

                            sruImport.CreateControlNoSRU(controlNo, uppg_value, numFormat);
                        }
                    }
                }
                else if (line.Contains("#NAMN"))
                {
                    tmpStr = "";
                    // Joins fields from index 1 with single spaces, so "#NAMN A B" gives "A B".
                    for (int i = 1; i < tuple.Length; i++)
                    {
                        if (i > 1)
                            tmpStr += " ";
                        tmpStr += tuple[i];
                    }
                    sruImport.SetName(tmpStr);
                }
                else if (line.Contains("#IDENTITET"))
                {
                    identity = tuple[1];
                    tmpStr = identity;
                    header_str_rest = "";
                    // For a 12-character identity such as YYYYMMDDNNNN, Substring(2, 6) keeps
                    // YYMMDD and the last four characters become the second part; identities of up
                    // to 10 characters are passed whole, with an empty second part.
                    if (identity.Length > 10)
                    {
                        tmpStr = tmpStr.Substring(tmpStr.Length - 10, (tmpStr.Length - 6));
                        header_str_rest = identity.Substring(identity.Length - 4);
                    }
                    sruImport.SetPersonNo(CoreCommonTypes.FormatString.StringToLong(tmpStr), CoreCommonTypes.FormatString.StringToLong(header_str_rest));
                }
            }
            catch (Exception)
            {
                // The dialog shows the counted line number and the trimmed line text so the user
                // can decide whether to skip it or stop.
                errMsg = "Det är fel på rad "
                    + lineNo.ToString()
                    + " i SIE-filen, raden kommer inte läsas in i programmet."
                    + "\nRaden innehåller detta: " + line + "\nVill du fortsätta tryck Ok, avbryt inläsningen genom att trycka Avbryt";
                CoreSharedResources.Dialogs.QuickMessage.ReturnValue answer = CoreSharedResources.Dialogs.QuickMessage.Show(errMsg, "Fel vid inläsning av SIE-fil", CoreSharedResources.Dialogs.QuickMessage.Type.YesNo, CoreSharedResources.Dialogs.QuickMessage.Image.Information);
                // Only an explicit No sets CancelImport; Compile then stops before the next line
                // and returns false.
                if (answer == CoreSharedResources.Dialogs.QuickMessage.ReturnValue.No)
                {
                    CancelImport = true;
                }
            }
        }
    }
}
