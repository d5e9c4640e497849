/*
 * Collects the data of one import: identity fields, account-to-SRU entries and per-control-number
 * totals, plus a mapping table read from a decrypted resource file. CreateImportArray fills
 * sruArray with the "=" lines of that file. The CreateKontoNo overloads build sruList from account
 * numbers, SRU numbers and values. CreateDataList then turns each entry's SRU number into a
 * control number through that table and sums the values per control number in dataList. dataList
 * is null until CreateEmptyDataList or CreateDataList runs, and the control-number lookups
 * dereference it, so one of those must be called first.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using CoreCommonTypes;
using CoreUtilities;
using CoreSharedResources;

namespace CoreImportExport.SIE
{
    /// <summary>
    /// All members are public and settable, so callers can replace the lists directly. The methods
    /// assume sruList, SRUformNo, SRUmultNo, personNoList and nameList stay non-null, as the
    /// constructor leaves them.
    /// </summary>
    public class SieImport
    {
        /// <summary>
        /// Strings start empty rather than null, so tests such as personNo != "" work at once.
        /// formNo, oldName and oldPersonNo are not assigned and stay null, and multNo stays 0.
        /// dataList and sruArray start null; CreateEmptyDataList or CreateDataList creates the
        /// first, and CreateImportArray the second.
        /// </summary>
        public SieImport()
        {
            name = "";
            personNo = "";
            contact = "";
            street = "";
            zipCode = "";
            city = "";
            telephoneNo = "";
            year = "";
            lastYear = "";
            nameSet = false;
            personNoSet = false;
            yearSet = false;
            lastYearSet = false;
            doRound = true;
            newPersonNo = false;
            sruList = new ArrayList();
            dataList = null;
            sruArray = null;
            sieTyp = "";
            SRUformNo = new List<string>();
            SRUmultNo = new List<long>();
            personNoList = new List<string>();
            nameList = new List<string>();
        }

        /// <summary>
        /// Adds the pair to personNoList and nameList unless the same pair already sits at one
        /// shared index. Returns the new index when it adds the pair and -1 when the pair was
        /// already there, so an existing index is never returned.
        /// </summary>
        public int SetPersonNoAndNameList(string aPersonNo, string aName)
        {
            bool found = false;
            int index = -1;
            // Bounding the loop by the shorter list keeps the paired lookup in range after
            // SetPersonNoList or SetNameList has grown only one of the two lists.
            for (int i = 0; i < CTMath.MinValue(personNoList.Count, nameList.Count) && !found; i++)
            {
                if (aPersonNo == personNoList[i] && aName == nameList[i])
                {
                    found = true;
                }
            }
            if (!found)
            {
                personNoList.Add(aPersonNo);
                nameList.Add(aName);
                index = personNoList.Count - 1;
                found = true;
            }
            return index;
        }

        /// <summary>
        /// Works like the paired method but on personNoList alone: -1 for a number already present,
        /// otherwise the index it was appended at. nameList is untouched, so the two lists can
        /// differ in length.
        /// </summary>
        public int SetPersonNoList(string aPersonNo)
        {
            bool found = false;
            int index = -1;
            for (int i = 0; i < personNoList.Count && !found; i++)
            {
                if (aPersonNo == personNoList[i])
                {
                    found = true;
                }
            }
            if (!found)
            {
                personNoList.Add(aPersonNo);
                index = personNoList.Count - 1;
                found = true;
            }
            return index;
        }

        /// <summary>
        /// Mirrors SetPersonNoList for nameList: -1 when the name already exists, else the index of
        /// the newly appended name.
        /// </summary>
        public int SetNameList(string aName)
        {
            bool found = false;
            int index = -1;
            for (int i = 0; i < nameList.Count && !found; i++)
            {
                if (aName == nameList[i])
                {
                    found = true;
                }
            }
            if (!found)
            {
                nameList.Add(aName);
                index = nameList.Count - 1;
                found = true;
            }
            return index;
        }

        /// <summary>
        /// Keeps SRUformNo and SRUmultNo as parallel lists of a form code and its instance count. A
        /// new code starts at 1, and a known code is counted up only when isMultiple is true.
        /// Unlike the other Set methods, this one returns the index in both cases. Example: three
        /// calls with "K4" and true leave its counter at 3, while repeated calls with "R2" and
        /// false keep it at 1.
        /// </summary>
        public int SetSRUMultNoFormNo(string aFormNo, bool isMultiple)
        {
            bool found = false;
            int index = -1;
            // Codes are unique in SRUformNo because only unseen codes are appended, so at most one
            // index can match.
            for (int i = 0; i < SRUformNo.Count && !found; i++)
            {
                if (aFormNo == SRUformNo[i])
                {
                    found = true;
                    if (isMultiple)
                    {
                        SRUmultNo[i] = SRUmultNo[i] + 1;
                    }
                    else
                    {
                        SRUmultNo[i] = SRUmultNo[i];
                    }
                    index = i;
                }
            }
            if (!found)
            {
                SRUformNo.Add(aFormNo);
                SRUmultNo.Add(1);
                index = SRUformNo.Count - 1;
                found = true;
            }
            return index;
        }

        /// <summary>
        /// Maps a form code to the short form id that IsMultiple and ToFormId work with, by exact,
        /// case-sensitive comparison. For example, "INK2R" gives "R2" and "MB" gives "MOMS", while
        /// many codes map to themselves. Any code not listed yields "".
        /// </summary>
        public string GetFormNofromSRU(string aformNo)
        {
            if (aformNo == "INK2S")
            {
                return ("2S");
            }

            if (aformNo == "INK2R")
            {
                return ("R2");
            }

            if (aformNo == "BAS")
            {
                return ("BAS");
            }

            if (aformNo == "INK3S")
            {
                return ("3S");
            }

            if (aformNo == "INK3R")
            {
                return ("R3");
            }

            if (aformNo == "INK3SU")
            {
                return ("3SU");
            }

            if (aformNo == "INK3K")
            {
                return ("3K");
            }

            if (aformNo == "INK4S")
            {
                return ("4S");
            }

            if (aformNo == "INK4R")
            {
                return ("R4");
            }

            if (aformNo == "INK4DU")
            {
                return ("4DU");
            }

            if (aformNo == "MB")
            {
                return ("MOMS");
            }

            if (aformNo == "NE")
            {
                return ("NE");
            }

            if (aformNo == "NEA")
            {
                return ("NEA");
            }

            if (aformNo == "N3A")
            {
                return ("N3A");
            }

            if (aformNo == "N4")
            {
                return ("N4");
            }

            if (aformNo == "N3B")
            {
                return ("N3B");
            }

            if (aformNo == "N6")
            {
                return ("N6");
            }

            if (aformNo == "N7")
            {
                return ("N7");
            }

            if (aformNo == "N8")
            {
                return ("N8");
            }

            if (aformNo == "K2")
            {
                return ("K2");
            }

            if (aformNo == "K4")
            {
                return ("K4");
            }

            if (aformNo == "K5")
            {
                return ("K5");
            }

            if (aformNo == "K6")
            {
                return ("K6");
            }

            if (aformNo == "K7")
            {
                return ("K7");
            }

            if (aformNo == "K8")
            {
                return ("K8");
            }

            if (aformNo == "K9")
            {
                return ("K9");
            }

            if (aformNo == "K10")
            {
                return ("K10");
            }

            if (aformNo == "K10A")
            {
                return ("K10A");
            }

            if (aformNo == "K12")
            {
                return ("K12");
            }

            if (aformNo == "K13")
            {
                return ("K13");
            }

            if (aformNo == "K15A")
            {
                return ("K15A");
            }

            if (aformNo == "K15B")
            {
                return ("K15B");
            }

            if (aformNo == "T1")
            {
                return ("T1");
            }

            if (aformNo == "T2")
            {
                return ("T2");
            }

            return "";
        }

        /// <summary>
        /// Decides whether a form id may occur several times. The listed ids return false, and
        /// everything else returns true, including "" and unknown ids. The result has the shape of
        /// the isMultiple argument of SetSRUMultNoFormNo.
        /// </summary>
        public bool IsMultiple(string aformNo)
        {
            if (aformNo == "NE")
            {
                return (false);
            }

            if (aformNo == "2")
            {
                return (false);
            }

            if (aformNo == "2S")
            {
                return (false);
            }

            if (aformNo == "R2")
            {
                return (false);
            }

            if (aformNo == "3")
            {
                return (false);
            }

            if (aformNo == "3K")
            {
                return (false);
            }

            if (aformNo == "R3")
            {
                return (false);
            }

            if (aformNo == "3SU")
            {
                return (false);
            }

            if (aformNo == "4")
            {
                return (false);
            }

            if (aformNo == "4S")
            {
                return (false);
            }

            if (aformNo == "R4")
            {
                return (false);
            }

            return true;
        }

        /// <summary>
        /// Linear search for the first entry that has both this account number and this SRU number.
        /// Returns null for an empty list or when nothing matches. The scan also ends at the first
        /// element that is not an Sru, because the as-cast then yields null.
        /// </summary>
        public Sru FindKontoNo(long aKontoNo, long aSruNo)
        {
            if (sruList.Count > 0)
            {
                Sru sru;
                int i = 0;
                sru = sruList[i] as Sru;
                while (sru != null && i < sruList.Count)
                {
                    if (aKontoNo == sru.kontoNo && aSruNo == sru.sruNo)
                    {
                        return sru;
                    }
                    i++;
                    if (i < sruList.Count)
                    {
                        sru = sruList[i] as Sru;
                    }
                }
                return null;
            }
            return null;
        }


        /// <summary>
        /// Registers an account under an SRU number. First, an entry for the account stored with
        /// SRU number 0, as the value overload creates, is given aSruNo, which keeps a value
        /// recorded before the code was known. Example: CreateKontoNo(3010, 250.0) adds an entry
        /// with SRU 0 and value 250; a later CreateKontoNo(3010, 7410L) renumbers it to 7410, and
        /// the second lookup returns it with 250 kept. Only the first such entry is renumbered.
        /// </summary>
        public Sru CreateKontoNo(long aKontoNo, long aSruNo)
        {
            Sru sru = FindKontoNo(aKontoNo, 0);
            if (sru != null)
            {
                sru.sruNo = aSruNo;
            }
            // After any renumbering, this lookup finds that same entry; otherwise a new entry with
            // value 0 is appended. An account can therefore hold several entries, one per SRU
            // number.
            sru = FindKontoNo(aKontoNo, aSruNo);
            if (sru == null)
            {
                sru = new Sru(aKontoNo, aSruNo, 0);
                if (sru != null)
                {
                    sruList.Add(sru);
                }
            }
            return sru;
        }

        /// <summary>
        /// Sets aValue on every entry for the account, whatever its SRU number, replacing earlier
        /// values rather than adding to them, and returns the first of those entries. Example: an
        /// account mapped to SRU 7410 and 7411 gets 250 on both. If the account has no entry, a new
        /// one with SRU number 0 is appended for the other overload to renumber later.
        /// </summary>
        public Sru CreateKontoNo(long aKontoNo, double aValue)
        {
            Sru sru;
            Sru returnsru = null;
            if (sruList.Count > 0)
            {
                int i = 0;
                sru = sruList[i] as Sru;
                while (sru != null && i < sruList.Count)
                {
                    if (aKontoNo == sru.kontoNo)
                    {
                        sru.value = aValue;
                        if(returnsru == null)
                        {
                            returnsru = sru;
                        }
                    }
                    i++;
                    if (i < sruList.Count)
                    {
                        sru = sruList[i] as Sru;
                    }
                }
            }
            if (returnsru == null)
            {
                returnsru = new Sru(aKontoNo, 0, aValue);
                if (returnsru != null)
                {
                    sruList.Add(returnsru);
                }
            }
            return returnsru;
        }

        /// <summary>
        /// Adds aValue to the DataSRU keyed by the control number text and the current multNo, or
        /// appends a new DataSRU. aText is stored only when the entry is created. dataList must
        /// exist, and the lookup stops at the first element that is not a DataSRU.
        /// </summary>
        public DataSRU CreateControlNoSRU(string aControlNo, double aValue, string aText)
        {
            DataSRU data = FindControlNo(aControlNo, multNo);
            if (data != null)
            {
                data.value = data.value + aValue;
            }
            else
            {
                data = new DataSRU(aControlNo, multNo, aValue, aText, 0, 0);
                if (data != null)
                {
                    dataList.Add(data);
                }
            }
            return data;
        }

        /// <summary>
        /// Normalizes the control number before summing into dataList. A negative number is made
        /// positive and its value negated; a number above 1000000000 loses that amount and its
        /// value is negated again. Example: (-4711, 100) becomes (4711, -100), and (1000004711,
        /// 100) also becomes (4711, -100). (-1000004711, 100) passes both steps and ends as (4711,
        /// 100). The lookup ignores multNo, so equal control numbers share one total; a new entry
        /// takes the current multNo.
        /// </summary>
        public Data CreateControlNo(long aControlNo, double aValue)
        {
            Data data;
            if (aControlNo < 0)
            {
                aControlNo = -aControlNo;
                aValue = -aValue;
            }
            if (aControlNo > 1000000000)
            {
                aControlNo = aControlNo - 1000000000;
                aValue = -aValue;
            }
            data = FindControlNo(aControlNo);
            if (data != null)
            {
                data.value = data.value + aValue;
            }
            else
            {
                data = new Data(aControlNo, multNo, aValue, "", 0, 0);
                if (data != null)
                {
                    dataList.Add(data);
                }
            }
            return data;
        }

        /// <summary>
        /// Loads the mapping table by decrypting the file ApplicationPath + "\Resources\SRU\_" +
        /// aFileName + ".pg1", so "X" reads "_X.pg1" in that folder. Only non-empty lines
        /// containing "=" are kept. When the file does not exist, returns false and leaves any
        /// earlier sruArray in place; otherwise the old table is replaced.
        /// </summary>
        public bool CreateImportArray(string aFileName)
        {
            string myFile;
            bool retValue = false;

            myFile = ApplicationRoot.ApplicationPath + "\\Resources\\SRU\\_" + aFileName + ".pg1";
            if (File.Exists(myFile))
            {
                if (sruArray != null)
                {
                    sruArray = null;
                }
                sruArray = new ArrayList();
                if (sruArray != null)
                {
                    // Lines are kept in file order, and the SRU lookups return the first matching
                    // line, so order decides which of two duplicate lines wins.
                    StreamReader reader = new StreamReader(FileUtilities.DecryptFile(myFile));
                    string r = reader.ReadLine();
                    while (r != null)
                    {
                        if (r.Length > 0)
                        {
                            if (r.Contains("="))
                            {
                                sruArray.Add(r);
                            }
                        }
                        r = reader.ReadLine();
                    }
                    reader.Close();
                    retValue = true;
                }
            }
            return retValue;
        }

        /// <summary>
        /// Creates the list only when dataList is null; an existing list keeps its entries. Always
        /// returns true.
        /// </summary>
        public bool CreateEmptyDataList()
        {
            if (dataList == null)
            {
                dataList = new ArrayList();
            }
            return true;
        }

        /// <summary>
        /// Rebuilds dataList from scratch, discarding earlier entries. For each Sru it maps the SRU
        /// number to a control number, and CreateControlNo normalizes the sign and adds the value.
        /// Returns false without touching dataList when sruArray is null or sruList is empty, and
        /// true once an entry is processed. An SRU number with no mapping line yields 0, so its
        /// value is summed under control number 0.
        /// </summary>
        public bool CreateDataList()
        {
            bool retValue = false;
            if (sruArray != null)
            {
                if (sruList != null)
                {
                    if (sruList.Count > 0)
                    {
                        dataList = new ArrayList();
                        if (dataList != null)
                        {
                            Sru sru;
                            double aValue;
                            long aSruNo;
                            long aControlNo = 0;

                            int i = 0;
                            sru = sruList[i] as Sru;
                            while (sru != null && i < sruList.Count)
                            {
                                aSruNo = sru.sruNo;
                                aValue = sru.value;
                                // SruNoToConrolNo can return a negative number, which
                                // CreateControlNo turns into a positive control number with a
                                // negated value.
                                aControlNo = SruNoToConrolNo(aSruNo);
                                CreateControlNo(aControlNo, aValue);
                                retValue = true;
                                i++;
                                if (i < sruList.Count)
                                {
                                    sru = sruList[i] as Sru;
                                }
                            }
                            return retValue;
                        }
                    }
                }
            }
            return retValue;
        }

        /// <summary>
        /// Returns the first DataSRU whose control number text and instance number both match, or
        /// null. dataList must not be null, and the scan ends at the first element that is not a
        /// DataSRU.
        /// </summary>
        public DataSRU FindControlNo(string aControlNo, long aMultNo)
        {
            DataSRU data;
            int i = 0;

            if (dataList.Count > 0)
            {
                data = dataList[i] as DataSRU;
                while (data != null && i < dataList.Count)
                {
                    if (aControlNo == data.controlNo && aMultNo == data.multNo)
                    {
                        return data;
                    }
                    i++;
                    if (i < dataList.Count)
                    {
                        data = dataList[i] as DataSRU;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Matches on the control number alone, ignoring multNo, and returns the first Data found.
        /// Like the string overload, it needs a non-null dataList and stops at the first element
        /// that is not a Data.
        /// </summary>
        public Data FindControlNo(long aControlNo)
        {
            Data data;
            int i = 0;

            if (dataList.Count > 0)
            {
                data = dataList[i] as Data;
                while (data != null && i < dataList.Count)
                {
                    if (aControlNo == data.controlNo)
                    {
                        return data;
                    }
                    i++;
                    if (i < dataList.Count)
                    {
                        data = dataList[i] as Data;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The first SRUKOD line whose field code after "=" (read as in SruNoToConrolNo, without
        /// its sign) equals ControlNo wins. Lines marked SIEONLY are skipped. Returns 0 when
        /// nothing matches.
        /// </summary>
        public long ControlNoToSruNo(string ControlNo)
        {
            if (sruArray != null)
            {
                string line = "";
                string sruNo = "";

                for(int i = 0; i < sruArray.Count; i++)
                {
                    line = sruArray[i].ToString();
                    if (line.Contains("=") && line.Contains("SRUKOD") && !line.Contains("SIEONLY"))
                    {
                        if (line.Substring(line.IndexOf("=") + 1).Split(';', ':')[0].Trim().TrimStart('-') == ControlNo)
                        {
                            // The SRU number is the text between the first "D" in the line and the
                            // "=". For a line such as "SRUKOD 7410 = 4711;" that is " 7410 "
                            // before trimming. long.Parse throws if the trimmed text is not an
                            // integer.
                            sruNo = line.Substring(line.IndexOf("D") + 1, line.IndexOf("=") - (line.IndexOf("D") + 1));
                            sruNo = sruNo.Trim();
                            return long.Parse(sruNo);

                        }
                    }
                }
            }
            return (0);
        }
        /// <summary>
        /// Works the opposite way from ControlNoToSruNo: it finds the first SRUKOD line whose
        /// number before "=" equals aSruNo as text, then parses the field after the "=". Unlike
        /// that method, it does not skip lines marked SIEONLY, and it keeps the sign. Returns 0
        /// when sruArray is null or no line matches.
        /// </summary>
        public long SruNoToConrolNo(long aSruNo)
        {
            if (sruArray != null)
            {
                string line = "";
                string sruNo = "";

                for (int i = 0; i < sruArray.Count; i++)
                {
                    line = sruArray[i].ToString();
                    if (line.Contains("=") && line.Contains("SRUKOD"))
                    {
                        sruNo = line.Substring(line.IndexOf("D") + 1, line.IndexOf("=") - (line.IndexOf("D") + 1));
                        sruNo = sruNo.Trim();
                        // The comparison is on text, so a number written as "07410" in the file
                        // does not match 7410.
                        if (sruNo == aSruNo.ToString())
                        {
                            // Every ";" is removed before the field is cut at ":", so "=-4711:A;"
                            // yields "-4711". long.Parse throws if what remains is not an integer.
                            line = line.Replace(";", "");
                            line = line.Substring(line.IndexOf("=") + 1);
                            if (line.Contains(":"))
                            {
                                line = line.Substring(0, line.IndexOf(":"));
                            }
                            return long.Parse(line.Trim());
                        }
                    }
                }
            }
            return (0);
        }
        /// <summary>
        /// Runs the same search as SruNoToConrolNo but returns the trimmed field text unparsed. A
        /// non-numeric field therefore comes back as text instead of throwing, and "0" signals no
        /// match.
        /// </summary>
        public string SruNoToConrolNoString(long aSruNo)
        {
            if (sruArray != null)
            {
                string line = "";
                string sruNo = "";

                for (int i = 0; i < sruArray.Count; i++)
                {
                    line = sruArray[i].ToString();
                    if (line.Contains("=") && line.Contains("SRUKOD"))
                    {
                        sruNo = line.Substring(line.IndexOf("D") + 1, line.IndexOf("=") - (line.IndexOf("D") + 1));
                        sruNo = sruNo.Trim();
                        if (sruNo == aSruNo.ToString())
                        {
                            line = line.Replace(";", "");
                            line = line.Substring(line.IndexOf("=") + 1);
                            if (line.Contains(":"))
                            {
                                line = line.Substring(0, line.IndexOf(":"));
                            }
                            return line.Trim();
                        }
                    }
                }
            }
            return ("0");
        }

        /// <summary>
        /// Joins the two values with "-" through double.ToString, so the current culture decides
        /// the number format and any fractional part appears in the text.
        /// </summary>
        public void SetYear(double aYear1, double aYear2)
        {
            year = aYear1.ToString() + "-" + aYear2.ToString();
            yearSet = true;
        }

        /// <summary>
        /// Uses the same format as SetYear and stores the result in lastYear.
        /// </summary>
        public void SetLastYear(double aYear1, double aYear2)
        {
            lastYear = aYear1.ToString() + "-" + aYear2.ToString();
            lastYearSet = true;
        }

        /// <summary>
        /// For text longer than seven characters, returns the first seven after trimming; text of
        /// exactly seven is returned unchanged, and shorter text gives "". Example: "ABC DEF GHI"
        /// gives "ABC DEF".
        /// </summary>
        public string ExtractZipCode(string s)
        {
            if (s.Length > 7)
            {
                return s.Trim().Substring(0, 7);
            }
            else if (s.Length == 7)
            {
                return s;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// The city is whatever follows the first seven characters, trimmed, and only when
        /// ExtractZipCode found a seven-character code. For example, "ABC DEF GHI" gives "GHI", and
        /// shorter text gives "".
        /// </summary>
        public string ExtractCity(string s)
        {
            string zipCode = ExtractZipCode(s);
            if (zipCode.Length == 7)
            {
                return s.Substring(7).Trim();
            }
            return "";
        }

        /// <summary>
        /// Derives a form id from personNo as SetPersonNo builds it, and personNo needs at least
        /// three characters. The third character is tested first: "0" or "1" gives "NE" even when
        /// the first two are "55". Next, "55" gives "R2", 91 to 99 give "4", and anything else
        /// gives "NE"; an empty personNo gives "". Example: "552000-0000" has third character "2"
        /// and yields "R2".
        /// </summary>
        public string ToFormId()
        {
            if (personNo != "")
            {
                string firstDigits = personNo.Substring(0, 2);
                string thirdDigit = personNo.Substring(2, 1);

                if (thirdDigit == "0" || thirdDigit == "1")
                {
                    return "NE";
                }

                if (firstDigits == "55")
                {
                    return "R2";
                }

                if ((FormatString.StringToLong(firstDigits) >= 91) && (FormatString.StringToLong(firstDigits) <= 99))
                {
                    return "4";
                }

                return "NE";
            }

            return "";
        }

        /// <summary>
        /// Builds personNo as two parts joined by "-". The text of the first part is right-padded
        /// with "0" to six characters, so "1234" becomes "123400". The second part uses the
        /// absolute value, left-padded with zeros to four digits for 1 to 999, so 42 gives "0042".
        /// 0 becomes "0000" through the right-padding loop, and values of 10000 or more keep all
        /// their digits.
        /// </summary>
        public void SetPersonNo(long l1, long l2)
        {
            string s1 = FormatString.LongToString(l1);
            while (s1.Length < 6)
            {
                s1 = s1 + "0";
            }
            l2 = CTMath.AbsValue(l2);
            string s2 = FormatString.LongToString(l2);
            if (l2 < 1000 && l2 > 99)
            {
                s2 = "0" + s2;
            }
            else if (l2 < 100 && l2 > 9)
            {
                s2 = "00" + s2;
            }
            else if (l2 < 10 && l2 > 0)
            {
                s2 = "000" + s2;
            }
            while (s2.Length < 4)
            {
                s2 = s2 + "0";
            }
            s1 = s1 + "-" + s2;
            // A changed number moves the previous non-empty one to oldPersonNo and sets
            // newPersonNo to true; this method never sets it back to false.
            if (personNo != s1)
            {
                if (personNo != "")
                {
                    oldPersonNo = personNo;
                }
                newPersonNo = true;
            }
            personNo = s1;
            personNoSet = true;
        }
        /// <summary>
        /// Records the current personNo with the name in the paired lists when the name changed or
        /// personNo differs from oldPersonNo. The second test also holds before any number has been
        /// replaced, since oldPersonNo starts null. Call SetPersonNo first so the pair uses the new
        /// number; a duplicate pair is not added twice.
        /// </summary>
        public void SetName(string aName)
        {
            if ((name != aName) || (personNo != oldPersonNo))
            {
                SetPersonNoAndNameList(personNo, aName);
            }
            name = aName;
            nameSet = true;
        }

        public string formNo { get; set; }
        /// <summary>
        /// Instance counter stamped on new Data and DataSRU entries and matched by the string
        /// FindControlNo; it stays 0 unless a caller sets it.
        /// </summary>
        public long multNo { get; set; }
        public string name { get; set; }
        public string personNo { get; set; }
        public string contact { get; set; }
        public string street { get; set; }
        public string zipCode { get; set; }
        public string city { get; set; }
        public string telephoneNo { get; set; }
        public string year { get; set; }
        public string lastYear { get; set; }
        public bool nameSet { get; set; }
        public bool personNoSet { get; set; }
        public bool yearSet { get; set; }
        public bool lastYearSet { get; set; }
        public bool doRound { get; set; }
        public bool newPersonNo { get; set; }
        /// <summary>
        /// Sru entries, one per pair of account and SRU number, filled by the CreateKontoNo
        /// overloads and read by CreateDataList.
        /// </summary>
        public ArrayList sruList { get; set; }
        /// <summary>
        /// Holds Data or DataSRU totals. It is null until CreateEmptyDataList or CreateDataList
        /// runs, and every control-number lookup here needs it non-null.
        /// </summary>
        public ArrayList dataList { get; set; }
        /// <summary>
        /// Mapping lines loaded by CreateImportArray, kept as strings that each contain "=".
        /// </summary>
        public ArrayList sruArray { get; set; }
        /// <summary>
        /// Parallel to SRUmultNo: the form code at index i has its instance count at index i.
        /// </summary>
        public List<string> SRUformNo { get; set; }
        public List<long> SRUmultNo { get; set; }
        /// <summary>
        /// Parallel to nameList for pairs added by SetPersonNoAndNameList; the single-list Set
        /// methods can leave the two lists at different lengths.
        /// </summary>
        public List<string> personNoList { get; set; }
        public List<string> nameList { get; set; }
        public string oldName { get; set; }
        /// <summary>
        /// Null until SetPersonNo replaces a non-empty number; SetName compares personNo against
        /// it.
        /// </summary>
        public string oldPersonNo { get; set; }
        public string sieTyp { get; set; }
    }
}
