/*
 * Writes tax form data as tagged text lines to a StreamWriter. CreateInfoSru writes a description
 * block and a sender block, and DoExport then writes form blocks, each opened by a #BLANKETT
 * header and closed by #BLANKETTSLUT. DoExport takes its list of forms from the main form found at
 * construction. For every instance of every listed form except 145, it first runs a check pass
 * that only records whether any field would be written, and then, if so, the write pass. Both
 * passes load a mapping file into a fresh SieImport, build a data list of control numbers with
 * values from the FormModel, and send each entry through ExceptionHandler before Format. Field
 * lookups fall back to the instance last set by SetMultNo, so that call has to come before the
 * data list is built.
 */
using System;
using System.IO;
using System.Collections;
using CoreCommonTypes;
using CoreFormModel;
using CoreInfo;
using CoreImportExport.SIE;
using CoreSharedResources;
using CoreSharedResources.Dialogs;
using WinSkattMainClass;
using CommonWinSkattFunctions;

namespace WinSkattExportSRU
{
  /// <summary>
  /// One export run. It holds the output stream, the form model and person data, and the sender
  /// strings from SetInfo1 and SetInfo2. It also holds state passed between the steps of one
  /// instance: the current form number in formNoSru, the current instance in multNo, the rounding
  /// switch and the noSRUValues flag. The check pass and the write pass read and overwrite these
  /// same fields, so they must not run interleaved for two instances.
  /// </summary>
  public class WinSkattExportSRU
  {
      /// <summary>
      /// Tags that frame each form block: the form header, the identity line, one #UPPGIFT line per
      /// exported field, the block end, and the end-of-file marker that ExportFileEnd writes.
      /// </summary>
      public const string blankettStr = "#BLANKETT";
      public const string identitetStr = "#IDENTITET";
      public const string upgStr = "#UPPGIFT";
      public const string blankettSlutStr = "#BLANKETTSLUT";
      public const string filSlutStr = "#FIL_SLUT";

      /// <summary>
      /// Tags of the description block. ExportInfoHeader and CreateInfoSru write the product,
      /// period, program and file name lines as full literals instead of building them from
      /// produktStr, periodStr, programStr and filNStr.
      /// </summary>
      public const string databesk_StartStr = "#DATABESKRIVNING_START";
      public const string produktStr = "#PRODUKT";
      public const string periodStr = "#PERIOD";
      public const string skapadStr = "#SKAPAD";
      public const string programStr = "#PROGRAM";
      public const string filNStr = "#FILNAMN";

      public const string databesk_SlutStr = "#DATABESKRIVNING_SLUT";

      public const string kommentarStr = "#SYSTEMINFO";

      /// <summary>
      /// Tags of the sender block written by ExportInfoEnd, which starts with #MEDIELEV_START and
      /// ends with #MEDIELEV_SLUT.
      /// </summary>
      public const string medieL_StartStr = "#MEDIELEV_START";

      /// <summary>
      /// Each sender tag is followed by one space and its value on the same line. ExportInfoEnd
      /// cuts most of these values to fixed lengths before writing.
      /// </summary>
      public const string orgNrStr = "#ORGNR";
      public const string namnStr = "#NAMN";
      public const string adressStr = "#ADRESS";
      public const string pNrStr = "#POSTNR";
      public const string pOrtStr = "#POSTORT";
      public const string avdelningStr = "#AVDELNING";
      public const string kontaktStr = "#KONTAKT";
      public const string eMailStr = "#EMAIL";
      public const string telefonStr = "#TELEFON";
      public const string faxStr = "#FAX";

      public const string medieL_SlutStr = "#MEDIELEV_SLUT";

      /// <summary>
      /// Can be null. WriteStr then writes nothing, but every other step still runs, including the
      /// setting of isFormHeaderExported that decides DoExport's result.
      /// </summary>
      private StreamWriter fileStream;
      /// <summary>
      /// CreateExportArray replaces this with a new object for every check and write pass. Its
      /// sruArray holds the mapping lines, and its dataList holds the entries that CreateDataList
      /// builds from them.
      /// </summary>
      private CoreImportExport.SIE.SieImport sieImport;
      /// <summary>
      /// Form number of the instance being processed. ExportForm and CheckExportForm set it, and
      /// the per-field ExportFormX and CheckExportFormX read it, because those overloads receive no
      /// form number of their own. ExceptionHandler and both Format overloads therefore follow
      /// whichever form was set last.
      /// </summary>
      private long formNoSru;
      /// <summary>
      /// True means the check pass has found nothing to write for the current instance.
      /// CheckExportFormX can only clear it, and DoExport sets it back to true after each instance.
      /// </summary>
      private bool noSRUValues = true;
      /// <summary>
      /// Return value of DoExport. It starts as true and is set to false only at the end of
      /// DoExport, when no form header was written.
      /// </summary>
      private bool sucess = true;

      private bool RSchema = false;
      private bool BasUppgifter = false;
      /// <summary>
      /// Set by ExportFormHeader. ExportFileEnd reads it to decide on the end-of-file marker, and
      /// DoExport reads it to decide its result.
      /// </summary>
      private bool isFormHeaderExported = false;

      /// <summary>
      /// Set by the full constructor. fileName is then overwritten there with a fixed name under
      /// path.
      /// </summary>
      private string path;
      private string fileName;

      private bool isEtjanst;

      /// <summary>
      /// Source of every field value and instance number. GetMainForm, GetFirstMultNo and
      /// GetNextMultNo in DoExport, and all lookup methods read from it. The short constructor
      /// leaves it null, so methods that read forms cannot be used on such an instance.
      /// </summary>
      private FormModel formModel;
      /// <summary>
      /// Supplies the person number and name written in every form header, including each partner
      /// row written by ExportDelagare.
      /// </summary>
      private BasInfo basInfo;
      /// <summary>
      /// Form number found by GetMainForm at construction, or 0 when there is none. DoExport
      /// switches on it to choose which forms to export and in what order.
      /// </summary>
      private long mainForm;

      /// <summary>
      /// Sets only the stream. formModel, basInfo and the sender fields stay null, so this instance
      /// can write lines through WriteStr, but any method that reads the model or the sender
      /// strings would throw.
      /// </summary>
      public WinSkattExportSRU(StreamWriter afileStream)
      {
          fileStream = afileStream;
      }

      /// <summary>
      /// Keeps the model and person data used for every form. The main form is looked up here, so
      /// formModel must already hold its forms.
      /// </summary>
      public WinSkattExportSRU(StreamWriter afileStream, string aPath, string aFileName, bool aIsEtjanst,
          FormModel aFormModel, BasInfo aBasInfo)
      {
          path = aPath;
          fileName = aFileName;
          isEtjanst = aIsEtjanst;
          formModel = aFormModel;
          basInfo = aBasInfo;
          // GetMainForm walks formModel.Formlist, so formModel has to be assigned before this
          // call, as it is a few statements earlier.
          mainForm = GetMainForm();
          isFormHeaderExported = false;
          
          // Overwrites the file name passed in with a fixed name under the given path.
          // CreateInfoSru writes the same fixed name into the header.
          fileName = aPath + "\\BLANKETTER.SRU";

              fileStream = afileStream;
            }

      /// <summary>
      /// Sender fields filled by SetInfo1 and read by ExportInfoEnd. They stay null until SetInfo1
      /// runs.
      /// </summary>
      string organisationsnummer;
      string foretag;
      string gatuadress;
      string postnummer;
      string postort;

      /// <summary>
      /// Stores the strings as given, with no trimming or length check. ExportInfoEnd trims the
      /// postal code, cuts the name, address and town, and passes organisationsnummer through
      /// FormatPnr, which puts a two-digit prefix in front of its raw digits.
      /// </summary>
      public void SetInfo1(string aOrganisationsnummer, string aForetag, string aGatuadress, string aPostnummer,
                           string aPostort)
      {
          organisationsnummer = aOrganisationsnummer;
          foretag = aForetag;
          gatuadress = aGatuadress;
          postnummer = aPostnummer;
          postort = aPostort;
      }

      /// <summary>
      /// Optional contact fields filled by SetInfo2. Each one is written only when its length is
      /// non-zero.
      /// </summary>
      string avdelning;
      string namn;
      string email;
      string telefon;
      string fax;
      /// <summary>
      /// When true, CheckExportFormX and ExportFormX round each entry's value with CTMath.Round
      /// before filtering. ExportForm and CheckExportForm both set it to false before building the
      /// data list.
      /// </summary>
      private bool round;
      /// <summary>
      /// Instance used by lookups that receive instance number 0, and by GetValue(controlNo, ref
      /// text) while CreateDataList reads the fields. Only SetMultNo changes it.
      /// </summary>
      private long multNo;

      /// <summary>
      /// Pass "" rather than null for a field that should be left out. ExportInfoEnd tests each of
      /// these with .Length, and an empty value leaves its line out of the sender block.
      /// </summary>
      public void SetInfo2(string aAvdelning, string aNamn, string aEmail, string aTel, string aFax)
      {
          avdelning = aAvdelning;
          namn = aNamn;
          email = aEmail;
          telefon = aTel;
          fax = aFax;
      }

      /// <summary>
      /// Writes the description block followed by the sender block. SetInfo1 and SetInfo2 must run
      /// before this call.
      /// </summary>
      public void CreateInfoSru()
      {
          // Output order: description start, product, period, creation time, program, then the
          // file name line, then the description end and the full sender block.
          ExportInfoHeader();
          // The file name is written as a literal matching the fixed name the full constructor
          // builds. The fileName field is not read here.
          WriteStr("#FILNAMN BLANKETTER.SRU");
          ExportInfoEnd();
      }

      /// <summary>
      /// Returns the number of the first form in the model's list that counts as a main form, or 0
      /// when there is none. DoExport treats 0 as its own case.
      /// </summary>
      public long GetMainForm()
      {
          Form form;
          // Formlist is scanned from the start and the first match wins. When several forms pass
          // IsMainForm, the earliest one in the list alone decides which forms DoExport writes.
          for (int i = 0; i < formModel.Formlist.Count; i++)
          {
              form = formModel.Formlist[i] as Form;
              if (ApplicationInfo.FormInfo.IsMainForm(form.FormNo))
              {
                  return form.FormNo;
              }
          }

          return 0;
      }

      /// <summary>
      /// Maps a form number to the name written after #BLANKETT. Unknown numbers give "", which
      /// leaves the form line without a name.
      /// </summary>
      public string GetFormName(long formNo)
      {
          // Each known form number maps to one fixed name string. For example, 205 returns the K10
          // string and 145, the form of the partner rows in ExportDelagare, returns the INK4DU
          // string. A number with no case, such as 999, returns "".
          long formNr = formNo;

          switch (formNr)
          {
              case 137:
                  return "INK2S-2013";
              case 136:
                  return "INK2R-2013";
              case 203:
                  return "INK3K-2013";
              case 204:
                  return "INK3SU-2013";
              case 191:
                  return "INK3R-2013";
              case 202:
                  return "INK3S-2013";
              case 141:
                  return "INK4R-2013";
              case 209:
                  return "INK4S-2013";
              case 145:
                  return "INK4DU-2013";
              case 187:
                  return "NE-2013";
              case 188:
                  return "NEA-2013";
              case 196:
                  return "N3A-2013";
              case 197:
                  return "N3B-2013";
              case 250:
                  return "N4-2013";
              case 186:
                  return "N7-2013";
              case 189:
                  return "N8-2013";
              case 194:
                  return "MB-2013";
              case 235:
                  return "T1-2013";
              case 220:
                  return "T2-2013";
              case 240:
                  return "K2-2013";
              case 225:
                  return "K4-2013";
              case 180:
                  return "K5-2013";
              case 195:
                  return "K6-2013";
              case 115:
                  return "K7-2013";
              case 245:
                  return "K8-2013";
              case 205:
                  return "K10-2013";
              case 207:
                  return "K10A-2013";
              case 206:
                  return "K12-2013";
              case 227:
                  return "K13-2013";
              case 120:
                  return "K15A-2013";
              case 210:
                  return "K15B-2013";
              case 126:
                  return "BAS-2013";
              // A form without a case still gets a header. The line then holds the tag followed by
              // a single space.
              default:
                  return "";
          }
      }

      /// <summary>
      /// Drops the first two characters of the worksheet name to get the mapping file name. A name
      /// shorter than two characters makes Substring throw.
      /// </summary>
      private string GetSruFileName(long formNo)
      {
          // Example: a worksheet name of five characters leaves its last three as the mapping name
          // that CreateExportArray loads. Form 205 computes this name too, even when a ticked
          // option later replaces it.
          return ApplicationInfo.FormInfo.GetWorksheetName(formNo).Substring(2);
      }

      /// <summary>
      /// Adds a two-digit prefix in front of the raw identity digits from GetPersonNumberRawData.
      /// Personal numbers get "19", or "20" when born after 2000; the over-hundred check is tested
      /// first and also gives "19". Coordination numbers get "18" when over a hundred years old,
      /// "20" when born after 2000, and "19" otherwise. Any other number gets "16". An empty input
      /// stays empty.
      /// </summary>
      private string FormatPnr(string s)
      {
          // GetIsFysiker is asked before IsSamordningsNr, so a number that both checks accept
          // takes the first branch. An empty string returns "" before any check runs, so the
          // identity helpers are never called with it.
          if (s.Length > 0)
          {
              // The order of the checks matters. The over-hundred test comes before the
              // born-after-2000 test, so an input that passes both gets the older prefix.
              if (WinSkattMain.Instance.GetIsFysiker(s))
              {
                  if (WinSkattForm.OverHundredYearsOld(s))
                  {
                      return "19" + CoreCommonTypes.FormatString.GetPersonNumberRawData(s);
                  }
                  else if (WinSkattMain.Instance.AnyForm.BornAfter2000(s))
                  {
                      return "20" + CoreCommonTypes.FormatString.GetPersonNumberRawData(s);
                  }
                  else
                  {
                      return "19" + CoreCommonTypes.FormatString.GetPersonNumberRawData(s);
                  }
              }
              else if (WinSkattMain.Instance.IsSamordningsNr(s))
              {
                  // In this branch the over-hundred test gives "18". In the GetIsFysiker branch
                  // the same test gives "19", the same prefix as the default there.
                  if (WinSkattForm.OverHundredYearsOld(s))
                  {
                      return "18" + CoreCommonTypes.FormatString.GetPersonNumberRawData(s);
                  }
                  else if (WinSkattMain.Instance.AnyForm.BornAfter2000(s))
                  {
                      return "20" + CoreCommonTypes.FormatString.GetPersonNumberRawData(s);
                  }
                  else
                  {
                      return "19" + CoreCommonTypes.FormatString.GetPersonNumberRawData(s);
                  }
              }
              else
              {
                  // Any input that neither check accepts gets "16" in front of its raw digits.
                  // This also applies to the sender's organisationsnummer in ExportInfoEnd
                  // whenever neither check accepts it.
                  return "16" + CoreCommonTypes.FormatString.GetPersonNumberRawData(s);
              }
          }
          else
              return "";
      }

      /// <summary>
      /// Writes "tag value", with the value cut to at most maxLength characters. For example, with
      /// maxLength 15 a 20-character name keeps its first 15. A null value throws.
      /// </summary>
      private void WriteStr(string string1, string string2, int maxLength)
      {
          // CTMath.MinValue picks the smaller of maxLength and the value's length, so a short
          // value is written whole. Example: tag #NAMN, value "Abc" and maxLength 30 give "#NAMN
          // Abc", and a 40-character value keeps its first 30.
          WriteStr(string1 + " " + string2.Substring(0, (int)CTMath.MinValue(maxLength, string2.Length)));
      }

          /// <summary>
          /// Output shape is "tag code value". ExportDelagarePart uses it for partner amounts, and
          /// the value goes through DoubleToString without the rounding and share rules of Format.
          /// </summary>
          private void WriteStr(string aString, long value1, double value2)
        {
            WriteStr(aString + " " + FormatString.LongToString(value1) + " " + FormatString.DoubleToString(value2));
        }

        /// <summary>
        /// Output shape is "tag code text". The code is printed through DoubleToString.
        /// </summary>
        private void WriteStr(string string1, long value, string string2)
        {
            // Used for every #UPPGIFT line in ExportFormX and for the identity line in
            // ExportDelagarePart. The text part is written as given, with no length limit applied
            // here.
            WriteStr(string1 + " " + FormatString.DoubleToString(value) + " " + string2);
        }

        /// <summary>
        /// Writing stops silently when no stream was given. Each call writes exactly one line.
        /// </summary>
        public void WriteStr(string text)
        {
            // All output of this class goes through this method. With a null stream the export
            // runs without output, yet DoExport still reports success if a header would have been
            // written.
            if (fileStream != null)
            {
                // No flush or close happens here. The code that supplied the StreamWriter decides
                // when the written lines reach the file.
                fileStream.WriteLine(text);
            }
        }

        /// <summary>
        /// The end-of-file marker is written only if at least one form header was written.
        /// </summary>
        private int ExportFileEnd()
        {
            if (isFormHeaderExported)
            {
                WriteStr(filSlutStr);
            }
            return 1;
        }

        /// <summary>
        /// Opens the description block. The product and period lines are fixed literals, and the
        /// creation time is taken at the moment of the call.
        /// </summary>
        private int ExportInfoHeader()
        {
            WriteStr(databesk_StartStr);
            WriteStr("#PRODUKT SRU2013");
            WriteStr("#PERIOD 2013");

            // DateTime.Now.ToString() depends on the current culture. Only ':' and '-' are
            // stripped, so the space between date and time remains, and other separators such as
            // '/' stay in the text.
            string now = DateTime.Now.ToString();
            now = now.Replace(":", "");
            now = now.Replace("-", "");

            // Example: if the culture formats the time as "yyyy-MM-dd HH:mm:ss", the two Replace
            // calls turn it into "yyyyMMdd HHmmss", and the line becomes the tag, a space, and
            // that text.
            WriteStr(skapadStr + " " + now);
            WriteStr("#PROGRAM FenraRex 2013.5.107 Sollebex i Stockholm AB");

            return 1;
        }

        /// <summary>
        /// Writes the sender block. SetInfo1 and SetInfo2 must have been called first with non-null
        /// strings, because every field here is read with .Length or .Trim().
        /// </summary>
        private int ExportInfoEnd()
        {
            // Closes the description block opened by ExportInfoHeader. CreateInfoSru writes the
            // file name line between the two.
            WriteStr(databesk_SlutStr);

            WriteStr(medieL_StartStr);

            // Unlike most sender lines, this one is not truncated. Its length is the two prefix
            // digits from FormatPnr plus whatever GetPersonNumberRawData returns.
            WriteStr(orgNrStr + " " + FormatPnr(organisationsnummer));
            // Limits in this block: name and address 30 characters, postal town 15, department and
            // contact 30, email 50, and telephone and fax 15 each.
            WriteStr(namnStr, foretag, 30);
            // avdelningStr is a non-empty constant, so only the second part of each condition
            // decides whether the line is written. Empty optional fields are left out.
            if (avdelningStr.Length > 0 && gatuadress.Length > 0)
            {
                WriteStr(adressStr, gatuadress, 30);
            }
            // The postal code is trimmed but never truncated, unlike the other sender fields.
            WriteStr(pNrStr + " " + postnummer.Trim());
            // The postal code and town are written even when empty, unlike the optional lines
            // below. An empty town gives the tag followed by one space.
            WriteStr(pOrtStr, postort, 15);
            if (avdelningStr.Length > 0 && avdelning.Length > 0)
            {
                WriteStr(avdelningStr, avdelning, 30);
            }
            if (avdelningStr.Length > 0 && namn.Length > 0)
            {
                WriteStr(kontaktStr, namn, 30);
            }
            if (avdelningStr.Length > 0 && email.Length > 0)
            {
                WriteStr(eMailStr, email, 50);
            }
            if (avdelningStr.Length > 0 && telefon.Length > 0)
            {
                WriteStr(telefonStr, telefon, 15);
            }
            if (avdelningStr.Length > 0 && fax.Length > 0)
            {
                WriteStr(faxStr, fax, 15);
            }

            // The closing tag is written even when every optional contact line was left out.
            WriteStr(medieL_SlutStr);

            return 1;
        }

        /// <summary>
        /// Starts a form block: the form name, then the person's identity number with a timestamp,
        /// then the name cut to 30 characters. It also records that the file has at least one form,
        /// which ExportFileEnd and DoExport both depend on.
        /// </summary>
        private int ExportFormHeader(long formNo, long multNo)
        {
            // Uses GetFormName, so a form number without a name still opens a block, with an empty
            // name after the tag.
            WriteStr(blankettStr + " " + GetFormName(formNo));

            string now = DateTime.Now.ToString();
            now = now.Replace(":", "");
            now = now.Replace("-", "");

            // A new timestamp is taken for each header, in the same format as the description
            // block. Two blocks written in different seconds can therefore carry different times.
            // An empty PersonNo gives two spaces in a row before the time.
            WriteStr(identitetStr + " " + FormatPnr(basInfo.PersonNo) + " " + now);
            // basInfo.Name is cut to 30 characters, the same limit used for the sender name.
            WriteStr(namnStr, basInfo.Name, 30);

            // Set as soon as any header is written, even if the form then writes no field lines.
            // One header is enough for DoExport to return true.
            isFormHeaderExported = true;

            return 1;
        }

        private int ExportForm(long formNo, long multNo)
        {
            // Must be set before CreateDataList and ExportFormX run, because ExceptionHandler and
            // both Format overloads get the form number only from this field.
            formNoSru = formNo;
            // Computed for every form, including 205 before the option fields are read. The
            // worksheet name must therefore be at least two characters long even when a ticked
            // option replaces it.
            string fName = GetSruFileName(formNo);

            // Form 205 reads its mapping from one of two worksheet names, chosen by which of two
            // option fields holds "X". The first option wins when both are set. If neither is set,
            // the name derived from the form number is kept.
            if (formNo == 205)
            {
                if (GetXValue(205000007, multNo) == "X")
                {
                    fName = "K10_1";
                }
                else if (GetXValue(205000008, multNo) == "X")
                {
                    fName = "K10_2";
                }
            }
            // The mapping is loaded, the data list is built, and only then are rows written. If
            // either step fails, the form writes no fields but still gets its header and end
            // marker from the caller.
            if (CreateExportArray(fName))
            {
                // Sets the instance that GetValue(controlNo, ref text) reads while CreateDataList
                // fills the list. It has to come before CreateDataList, or the values would come
                // from the previous instance.
                SetMultNo(multNo);
                // Rounding is turned off here, so raw values reach Format. Each code's own
                // rounding rule is applied there.
                SetDoRound(false);
                if (CreateDataList())
                {
                    ExportFormX();
                }
            }

            return 1;
        }

        /// <summary>
        /// Write pass for one field. Text fields go through the text Format, and numeric fields
        /// through the numeric Format. Each field becomes one "#UPPGIFT code value" line.
        /// </summary>
        private int ExportFormX(long sruNo, long multNo, double value, string text)
        {
            // The form rules in ExceptionHandler and Format follow formNoSru, which is the form
            // set by the ExportForm call that started this pass. The instance number comes from
            // the data entry itself.
            if (ExceptionHandler(formNoSru, multNo, sruNo, value, text))
            {
                // Non-empty text decides the text path. GetValueX returns 0 for text fields and
                // clears the text for numeric fields, so an entry normally carries only one of the
                // two.
                if (text.Length != 0)
                {
                    WriteStr(upgStr, sruNo, Format(formNoSru, sruNo, text));
                }
                else
                {
                    // The result of this call is not used. The next line formats the value again
                    // for output.
                    Format(formNoSru, sruNo, value);
                    // Example: on form 180, code 3606 with value 0.25 is formatted by Andel_4 as
                    // "0.2500" and written after the #UPPGIFT tag and the code.
                    WriteStr(upgStr, sruNo, Format(formNoSru, sruNo, value));

                }
            }
            return 1;
        }

            /// <summary>
            /// Closes a block opened by ExportFormHeader. DoExport and ExportDelagare call the two
            /// as a pair, with field lines in between.
            /// </summary>
            private int ExportFormEnd()
            {
                WriteStr(blankettSlutStr);
                return 1;
            }

            /// <summary>
            /// Runs the same load and data-list steps as ExportForm but only fills noSRUValues. The
            /// 205 worksheet choice is made the same way as in ExportForm.
            /// </summary>
            private void CheckExportForm(long aFormNo, long aMultNo)
            {
                // Sets the same state as ExportForm: formNoSru, a fresh SieImport and data list,
                // the current instance and rounding off. The write pass that follows builds
                // everything again instead of reusing this list.
                formNoSru = aFormNo;
                string fName = GetSruFileName(aFormNo);
                if (aFormNo == 205)
                {
                    if (GetXValue(205000007, aMultNo) == "X")
                    {
                        fName = "K10_1";
                    }
                    else if (GetXValue(205000008, aMultNo) == "X")
                    {
                        fName = "K10_2";
                    }
                }
                       
                // If the mapping fails to load, or no code resolves to a field, noSRUValues stays
                // true and DoExport writes nothing for this instance.
                if (CreateExportArray(fName))
                {
                    SetMultNo(aMultNo);
                    SetDoRound(false);
                    if (CreateDataList())
                    {
                        CheckExportFormX();
                    }
                }
            }

            /// <summary>
            /// Check pass: it writes nothing and only records whether any field of this instance
            /// would survive ExceptionHandler with content. The rules must match those in
            /// ExportFormX, or a block could be written empty or left out.
            /// </summary>
            private int CheckExportFormX(long sruNo, long multNo, double value, string text)
            {
                if (ExceptionHandler(formNoSru, multNo, sruNo, value, text))
                {
                    // After ExceptionHandler returns true, the entry has non-empty text or a
                    // non-zero value, because its final filter rejected the rest. The only way a
                    // zero gets here is the ShowZero return for form 194 code 6063.
                    if (text.Length != 0)
                    {
                        noSRUValues = false;
                    }
                    else if (value != 0)
                    {
                        noSRUValues = false;
                    }
                    else if (formNoSru == 194 && sruNo == 6063 && value == 0)
                    {
                        noSRUValues = false;
                    }

                }
                return 1;
            }

            /// <summary>
            /// Builds the suffix added to the missing-field message: two line breaks, then the
            /// worksheet name, page, field and instance numbers, so the failing field can be
            /// located.
            /// </summary>
            private string MoreInfo(long formNo, long pageNo, long fieldNo, long multNo)
            {
                string sFormName = ApplicationInfo.FormInfo.GetWorksheetName(formNo);

                return "\n\nBlankett: " + sFormName + ", Sida: " +pageNo.ToString() + ", Fält: " + 
                fieldNo.ToString() + ", Mult: " + multNo.ToString();
            }

            /// <summary>
            /// Example: with length 80, a 100-character text keeps its first 80 characters, and a
            /// 10-character text comes back unchanged. A null text throws.
            /// </summary>
            private string Truncate(string text, int length)
            {
                return text.Substring(0, (int)CTMath.MinValue(length, text.Length));
            }

            /// <summary>
            /// Text formatting by SRU code. The date and identity codes checked first apply to
            /// every form. After that, per-form codes truncate text to 36 or 80 characters,
            /// reformat dates or add the identity prefix. Unlisted codes pass through unchanged.
            /// </summary>
            private string Format(long formNo, long sruNo, string s)
            {
                // A code in this first switch returns here, whatever the form. A per-form case for
                // one of these codes below would never be reached.
                switch (sruNo)
                {
                    // These codes are handled the same way for every form, before any per-form
                    // rule is looked at.
                    case 7011:
                    case 7012:
                        return Date.FormatedDateToLongDate(s);
                    case 7025:
                        return FormatPnr(s);
                    case 7030:
                        return FormatPnr(s);
                    case 7040:
                        return FormatPnr(s);
                }

                // Example: form 240 code 3851 goes through FormatPnr, form 240 code 3800 keeps at
                // most 80 characters, and form 240 code 9999 falls through to return the text
                // unchanged.
                switch (formNo)
                {
                    case 204:
                        switch (sruNo)
                        {
                            case 8620:
                                return Truncate(s, 36);
                            case 8840:
                                return Truncate(s, 36);
                        }
                        break;
                    // Forms 240, 180 and 195 follow the same layout: a group of long texts cut to
                    // 80 characters, one identity code, and a group of date codes, each with its
                    // own code numbers.
                    case 240:
                        switch (sruNo)
                        {
                            case 3800:
                            case 3840:
                            case 3850:
                            case 3852:
                            case 3862:
                            case 3864:
                            case 3865:
                            case 3866:
                            case 3915:
                                return Truncate(s, 80);
                            case 3851:
                                return FormatPnr(s);
                            case 3841:
                            case 3842:
                            case 3853:
                            case 3854:
                            case 3867:
                            case 3868:
                                return Date.FormatedDateToLongDate(s);
                        }
                        break;
                    case 180:
                        switch (sruNo)
                        {
                            case 3600:
                            case 3640:
                            case 3650:
                            case 3652:
                            case 3662:
                            case 3664:
                            case 3665:
                            case 3666:
                                return Truncate(s, 80);
                            case 3651:
                                return FormatPnr(s);
                            case 3601:
                            case 3602:
                            case 3603:
                            case 3604:
                            case 3609:
                            case 3610:
                            case 3641:
                            case 3642:
                            case 3653:
                            case 3654:
                            case 3667:
                            case 3668:
                                return Date.FormatedDateToLongDate(s);
                        }
                        break;
                    case 195:
                        switch (sruNo)
                        {
                            case 3640:
                            case 3650:
                            case 3652:
                            case 3662:
                            case 3664:
                            case 3665:
                            case 3666:
                            case 3700:
                            case 3713:
                                return Truncate(s, 80);
                            case 3651:
                                return FormatPnr(s);
                            case 3641:
                            case 3642:
                            case 3653:
                            case 3654:
                            case 3667:
                            case 3668:
                            case 3701:
                            case 3702:
                            case 3703:
                            case 3704:
                            case 3709:
                            case 3710:
                                return Date.FormatedDateToLongDate(s);
                        }
                        break;
                    case 115:
                        switch (sruNo)
                        {
                            case 4100:
                                return Truncate(s, 80);
                            case 4101:
                            case 4104:
                                return Date.FormatedDateToLongDate(s);
                        }
                        break;
                    case 245:
                        switch (sruNo)
                        {
                            case 4000:
                            case 4001:
                                return Truncate(s, 80);
                            case 4002:
                            case 4005:
                                return Date.FormatedDateToLongDate(s);
                        }
                        break;
                    // Forms 205 and 207 both treat code 4530 as an identity number. Form 205 adds
                    // four more identity codes, and each form has one date code.
                    case 205:
                        switch (sruNo)
                        {
                            case 4530:
                            case 4560:
                            case 4564:
                            case 4565:
                            case 4566:
                                return FormatPnr(s);
                            case 4544:
                                return Date.FormatedDateToLongDate(s);
                        }
                        break;
                    case 207:
                        switch (sruNo)
                        {
                            case 4530:
                                return FormatPnr(s);
                            case 4837:
                                return Date.FormatedDateToLongDate(s);
                        }
                        break;
                    case 206:
                        switch (sruNo)
                        {
                            case 5030:
                            case 5031:
                                return FormatPnr(s);
                            case 5111:
                                return Date.FormatedDateToLongDate(s);
                        }
                        break;
                    case 227:
                        switch (sruNo)
                        {
                            case 5401:
                            case 5411:
                            case 5421:
                            case 5430:
                            case 5441:
                            case 5501:
                            case 5601:
                                return Truncate(s, 36);
                            case 5412:
                            case 5431:
                            case 5442:
                                return FormatPnr(s);
                        }
                        break;
                    case 120:
                        switch (sruNo)
                        {
                            case 5702:
                            case 5712:
                            case 5722:
                            case 5732:
                            case 5742:
                            case 5752:
                                return FormatPnr(s);
                            case 5703:
                            case 5713:
                            case 5723:
                            case 5733:
                            case 5743:
                            case 5753:
                                return Date.FormatedDateToLongDate(s);
                        }
                        break;
                    case 210:
                        switch (sruNo)
                        {
                            case 5801:
                            case 5851:
                                return FormatPnr(s);
                            case 5802:
                            case 5852:
                                return Date.FormatedDateToLongDate(s);
                        }
                        break;
                    case 250:
                        switch (sruNo)
                        {
                            case 8501:
                            case 8505:
                            case 8509:
                            case 8513:
                            case 8519:
                            case 8525:
                            case 8533:
                            case 8539:
                            case 8545:
                            case 8549:
                            case 8553:
                            case 8558:
                            case 8562:
                            case 8566:
                            case 8570:
                            case 8573:
                            case 8576:
                                return Truncate(s, 36);
                            case 8514:
                            case 8520:
                            case 8526:
                            case 8534:
                            case 8540:
                                return FormatPnr(s);
                        }
                        break;
                    case 186:
                        switch (sruNo)
                        {
                            case 8580:
                                return FormatPnr(s);
                        }
                        break;
                    // Forms 187, 188 and 220 each have a single rule here: code 7020 is cut to 80
                    // characters.
                    case 187:
                        switch (sruNo)
                        {
                            case 7020:
                                return Truncate(s, 80);
                        }
                        break;
                    case 188:
                        switch (sruNo)
                        {
                            case 7020:
                                return Truncate(s, 80);
                        }
                        break;
                    case 220:
                        switch (sruNo)
                        {
                            case 7020:
                                return Truncate(s, 80);
                        }
                        break;
                    case 126:
                        switch (sruNo)
                        {
                            case 1127:
                            case 1130:
                            case 1133:
                            // Identity fields among the 1127–1157 codes are every third code. The
                            // date fields sit one code below each of them, with 1112 and 1159 as
                            // additional date fields.
                            case 1136:
                            case 1139:
                            case 1142:
                            case 1145:
                            case 1148:
                            case 1151:
                            case 1154:
                            case 1157:
                                return FormatPnr(s);
                            case 1112:
                            case 1129:
                            case 1132:
                            case 1135:
                            case 1138:
                            case 1141:
                            case 1144:
                            case 1147:
                            case 1150:
                            case 1153:
                            case 1156:
                            case 1159:
                                return Date.FormatedDateToLongDate(s);
                        }
                        break;
                }
            
                // Any combination not listed above, including every code of a form without a case,
                // is written as the text came from the form.
                return s;
            }

      /// <summary>
      /// Numeric formatting by form and SRU code: shares with 4 decimals, amounts with 2 decimals,
      /// small values rounded up, or an explicit zero. Every other code is rounded to a whole
      /// number.
      /// </summary>
      private string Format(long formNo, long sruNo, double v)
        {
            // Each rule is keyed on form and code together, so a code gets special handling only
            // on the forms listed. For example, code 3706 is a share with four decimals on form
            // 195 and would be a whole number on any other form.
            switch (formNo)
            {
                case 225:
                    switch (sruNo)
                    {
                        case 3100:
                        case 3110:
                        case 3120:
                        case 3130:
                        case 3140:
                        case 3150:
                        case 3160:
                        case 3170:
                        case 3180:
                        case 3190:
                        case 3200:
                        case 3210:
                            return RoundUpSmall(v);
                    }
                    break;
                case 180:
                    switch (sruNo)
                    {
                        case 3606:
                        case 3626:
                        case 3634:
                        case 3646:
                        case 3656:
                        case 3670:
                            return Andel_4(v);
                    }
                    break;
                case 195:
                    switch (sruNo)
                    {
                        case 3634:
                        case 3646:
                        case 3656:
                        case 3670:
                        case 3706:
                        case 3729:
                            return Andel_4(v);
                    }
                    break;
                case 115:
                    switch (sruNo)
                    {
                        case 4118:
                            return Andel_4(v);
                    }
                    break;
                case 245:
                    switch (sruNo)
                    {
                        case 4019:
                            return Andel_4(v);
                    }
                    break;
                case 206:
                    switch (sruNo)
                    {
                        case 5110:
                        case 5303:
                            return DecimalStr(v);
                    }
                    break;
                case 227:
                    switch (sruNo)
                    {
                        case 5400:
                        case 5410:
                        case 5420:
                        case 5440:
                        case 5500:
                        case 5600:
                        case 5602:
                        case 5603:
                            return DecimalStr(v);
                    }
                    break;
                case 194:
                    switch (sruNo)
                    {
                        case 6063:
                            // This is the one code written as "0" when zero. ExceptionHandler lets
                            // that zero through only when the field has ShowZero set, and
                            // otherwise FilterOut drops it first.
                            return SetZeroField(v);
                    }
                    break;
                case 250:
                    switch (sruNo)
                    {
                        case 8517:
                        case 8523:
                        case 8529:
                            return DecimalStr(v);
                    }
                    break;
                case 189:
                    switch (sruNo)
                    {
                        case 8401:
                        case 8406:
                        case 8411:
                        case 8416:
                        case 8451:
                        case 8454:
                        case 8461:
                        case 8481:
                            return Andel_4(v);
                    }
                    break;
                case 240:
                    switch (sruNo)
                    {
                        case 3846:
                        case 3856:
                        case 3870:
                            return Andel_4(v);
                    }
                    break;
            }

            // Default for numeric codes: rounded to a whole number.
            return FormatString.DoubleToString(CTMath.Round(v));
        }

        /// <summary>
        /// A zero is written as the literal "0". Other values are rounded to whole numbers.
        /// </summary>
        private string SetZeroField(double v)
        {
            // The explicit literal makes a zero print as "0" whatever DoubleToString would give
            // for it. Any other value takes the same path as the default in Format.
            if (v == 0)
            {
                return "0";
            }

            return FormatString.DoubleToString(CTMath.Round(v));
        }

      /// <summary>
      /// Two-decimal amount: 12.345 is rounded to 2 decimals before formatting, and zero gives
      /// "0.00". The sign is kept, unlike Andel_4.
      /// </summary>
      private string DecimalStr(double d)
      {
          // Rounds before the zero test, so a value such as 0.004 becomes 0 and is written as
          // "0.00" instead of going through Double2String.
          d = CTMath.RoundDecimals(2, d);
          if (d != 0)
          {
              return FormatString.ComToDec(FormatString.Double2String(d, 2));
          }
          else
          return "0.00";
      }

      /// <summary>
      /// Values from 0 up to but not including 0.5 are written as "1", so a small positive amount
      /// is not rounded down to 0. For example, 0.3 gives "1" and 0.7 is rounded normally. Negative
      /// values are always rounded normally.
      /// </summary>
      private string RoundUpSmall(double d)
      {
          // Exactly 0.5 is outside the range and goes to CTMath.Round, because the upper bound is
          // exclusive. Example: 0 gives "1", 0.49 gives "1", and -0.3 is rounded normally.
          if (d >= 0 && d < 0.5) return "1"; else return FormatString.DoubleToString(CTMath.Round(d));
      }

      /// <summary>
      /// Share value: the absolute value rounded to 4 decimals, written with a decimal point. For
      /// example, 0.25 gives "0.2500" and -0.5 gives "0.5000". Zero after rounding always gives
      /// "0.0000".
      /// </summary>
      private string Andel_4(double d)
      {
          // PosValue is applied before rounding, so the sign never reaches the output. Example:
          // 0.00004 rounds to 0 and gives "0.0000", and 0.12345 gives four decimals after
          // rounding.
          d = CTMath.RoundDecimals(4, CTMath.PosValue(d));
          if (d != 0)
          {
              return FormatString.ComToDec(FormatString.Double2String(d, 4));
          }
          else
              return "0.0000";
      }


      ///<summary>
      ///Gives the value of field with specified field number and content is a number
      ///</summary>
      public double GetValueX(long controlNo, long aMultNo, ref string text)
        {
            // The three CTMath helpers split a control number into form, page and field numbers.
            // All five lookup methods below do the same split before reading the form model.
            long formNo = CTMath.ControlNoToFormNo(controlNo);
            long pageNo = CTMath.ControlNoToPageNo(controlNo);
            long fieldNo = CTMath.ControlNoToFieldNo(controlNo);

            long multNo = aMultNo;
            // An instance number of 0 means the instance currently being exported.
            if (multNo == 0)
            {
                multNo = this.multNo;
            }

            // Form and page object
            Form form = formModel.GetForm(formNo, multNo);
            

            // A missing form, page or field shows a message and falls through to return 0 with
            // text left unchanged. A caller that passes in "" therefore still sees "" and treats
            // the field as empty.
            if (form != null)
            {
                Page page = form.GetPage(pageNo);
                

                if (page != null)
                {
                    // Field object
                    Field field = page.GetField(fieldNo);
                    

                    // For a numeric field with a null value, text is cleared and the method falls
                    // through to return 0. Callers cannot tell this from a stored zero.
                    if (field != null)
                    {
                        // Value is requested
                        if (WinSkattMain.Instance.AnyForm.IsNumericFld(controlNo, multNo, formModel))
                        {
                            // Text is cleared even when the value is null, so callers can tell a
                            // numeric field from a text field by the text alone.
                            text = ""; 
                            if (field.GetCurrent().Value != null)
                                return (double)field.GetCurrent().Value;
                        }
                        // Text is requested
                        else
                            if (field.GetCurrent().Text != null)
                                        text = field.GetCurrent().Text;
                            else text = "";
                    }
                    else
                        QuickMessage.Show("GetField anropas med icke existerande fältnummer!" + MoreInfo(formNo, pageNo, fieldNo, multNo));
                    
                }
                else
                    QuickMessage.Show("GetField anropas med icke existerande sidanummer!");

            }
            else
                QuickMessage.Show("GetField anropas med icke existerande blankett!");
            
            // Reached for text fields, null numeric values and missing fields alike. Only the text
            // out-parameter tells these cases apart.
            return 0;
        }

        /// <summary>
        /// Returns the text of a text field. It returns "" for a null text, for a missing form,
        /// page or field, and for a numeric field, which also shows a message.
        /// </summary>
        private string GetXValue(long controlNo, long aMultNo)
        {
            long formNo = CTMath.ControlNoToFormNo(controlNo);
            long pageNo = CTMath.ControlNoToPageNo(controlNo);
            long fieldNo = CTMath.ControlNoToFieldNo(controlNo);

            long multNo = aMultNo;
            if (multNo == 0)
            {
                multNo = this.multNo;
            }

            // Form and page object
            Form form = formModel.GetForm(formNo, multNo);


            if (form != null)
            {
                Page page = form.GetPage(pageNo);


                if (page != null)
                {
                    // Field object
                    Field field = page.GetField(fieldNo);


                    if (field != null)
                    {
                        // Text is requested
                        if (!WinSkattMain.Instance.AnyForm.IsNumericFld(controlNo, multNo, formModel))
                        {
                            // A null text skips the return without any message and ends in the
                            // final return "".
                            if (field.GetCurrent().Text != null)
                                return field.GetCurrent().Text;
                        }
                        else
                        {
                            // ExportForm and CheckExportForm compare the result with "X". A
                            // numeric field here therefore shows a message and counts as not
                            // ticked.
                            QuickMessage.Show("GetField anropas med numeriskt fältattribut!");
                        }
                    }
                    else
                        QuickMessage.Show("GetField anropas med icke existerande fältnummer!" + MoreInfo(formNo, pageNo, fieldNo, multNo));

                }
                else
                    QuickMessage.Show("GetField anropas med icke existerande sidanummer!");

            }
            else
                QuickMessage.Show("GetField anropas med icke existerande blankett!");

            return "";
        }
        
        /// <summary>
        /// Returns the numeric value, or 0 when the value is null, the field is text-only, or the
        /// field is missing. Callers therefore cannot tell a zero from a missing field.
        /// </summary>
        private double GetValue(long controlNo, long aMultNo)
        {
            // ExceptionHandler compares this result with 0 to decide whether a numeric companion
            // field is set. ExportDelagare passes it straight to ExportDelagarePart, which writes
            // nothing for 0.
            long formNo = CTMath.ControlNoToFormNo(controlNo);
            long pageNo = CTMath.ControlNoToPageNo(controlNo);
            long fieldNo = CTMath.ControlNoToFieldNo(controlNo);

            long multNo = aMultNo;
            if (multNo == 0)
            {
                multNo = this.multNo;
            }

            // Form and page object
            Form form = formModel.GetForm(formNo, multNo);
            

            if (form != null)
            {
                Page page = form.GetPage(pageNo);
       

                if (page != null)
                {
                    // Field object
                    Field field = page.GetField(fieldNo);


                    if (field != null)
                    {
                        // Value is requested
                        if (WinSkattMain.Instance.AnyForm.IsNumericFld(controlNo, multNo, formModel))
                        {
                            if (field.GetCurrent().Value != null)
                                return (double)field.GetCurrent().Value;
                        }
                        else
                            QuickMessage.Show("GetField anropas med icke numeriskt fältattribut!");
                    }
                    else
                        QuickMessage.Show("GetField anropas med icke existerande fältnummer!" + MoreInfo(formNo, pageNo,
                                                                                                         fieldNo, multNo));
                }
                else
                    QuickMessage.Show("GetField anropas med icke existerande sidanummer!");

            }
            else
                QuickMessage.Show("GetField anropas med icke existerande blankett!");
            
            return 0;
        }

        /// <summary>
        /// Returns numeric fields as double.ToString(), which depends on the current culture, and
        /// text fields as they are. It returns "" otherwise.
        /// </summary>
        private string GetString(long controlNo, long aMultNo)
        {
            // ExportDelagare uses this to test whether a partner row is filled and to read the
            // identity number it then formats.
            long formNo = CTMath.ControlNoToFormNo(controlNo);
            long pageNo = CTMath.ControlNoToPageNo(controlNo);
            long fieldNo = CTMath.ControlNoToFieldNo(controlNo);

            long multNo = aMultNo;
            if (multNo == 0)
            {
                multNo = this.multNo;
            }

            // Form and page object
            Form form = formModel.GetForm(formNo, multNo);


            if (form != null)
            {
                Page page = form.GetPage(pageNo);


                if (page != null)
                {
                    // Field object
                    Field field = page.GetField(fieldNo);


                    if (field != null)
                    {
                        // Value is requested
                        if (WinSkattMain.Instance.AnyForm.IsNumericFld(controlNo, multNo, formModel))
                        {
                            if (field.GetCurrent().Value != null)
                                return ((double)field.GetCurrent().Value).ToString();
                        }
                        else if (field.GetCurrent().Text != null)
                            return field.GetCurrent().Text;
                    }
                    else
                        QuickMessage.Show("GetField anropas med icke existerande fältnummer!" + MoreInfo(formNo, pageNo,
                                                                                                         fieldNo, multNo));
                }
                else
                    QuickMessage.Show("GetField anropas med icke existerande sidanummer!");

            }
            else
                QuickMessage.Show("GetField anropas med icke existerande blankett!");
            return "";
        }

        /// <summary>
        /// Returns false without any message when the form, page or field is missing.
        /// </summary>
        private bool IsShowZero(long controlNo, long aMultNo)
        {
            // Unlike the other lookups, no message is shown for a missing form, page or field, and
            // the field type is not checked.
            long formNo = CTMath.ControlNoToFormNo(controlNo);
            long pageNo = CTMath.ControlNoToPageNo(controlNo);
            long fieldNo = CTMath.ControlNoToFieldNo(controlNo);

            long multNo = aMultNo;
            if (multNo == 0)
            {
                multNo = this.multNo;
            }

            // Form and page object
            Form form = formModel.GetForm(formNo, multNo);


            if (form != null)
            {
                Page page = form.GetPage(pageNo);


                if (page != null)
                {
                    // Field object
                    Field field = page.GetField(fieldNo);


                    if (field != null)
                    {
                        // ShowZero is a per-field flag saying that a zero should still be shown.
                        // ExceptionHandler uses it to keep a zero in the export.
                        if (field.GetCurrent().ShowZero)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Form-level filter hook. It currently lets every code through.
        /// </summary>
        private bool FilterOut(long formNo, long sruNo)
        {
            return false;
        }

        /// <summary>
        /// "Empty" means zero-length text together with a numeric value of exactly 0.
        /// </summary>
        private bool FilterOut(double value, string text)
        {
            // Example: text "" with value 0 is filtered out, while text "" with 0.3 or text "X"
            // with 0 is kept. With rounding off, a tiny non-zero amount passes here and is only
            // rounded later, in Format.
            if (text.Length == 0 && value == 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Decides whether one field may be written. It returns false to skip the field and true to
        /// keep it. Rules are checked in order: the form-level filter, then code 999, then per-form
        /// rules for paired or dependent fields, and finally the empty-value filter.
        /// </summary>
        bool ExceptionHandler(long formNo, long multNo, long sruNo, double value, string text)
        {
            // s and v are out-buffers for GetValueX, and both start as "" on every call, so a
            // missing companion field, which leaves its buffer untouched, reads as empty. In the
            // form 240 branch s is reused for several lookups, and there a missing field keeps the
            // text of the previous lookup.
            string s = "";
            string v = "";

            if (FilterOut(formNo, sruNo))
            {
                return false;
            }


            // Code 999 is never exported for any form.
            if (sruNo != 999)
            {
                // Forms without a case here, and codes without a case in their form, go straight
                // to the empty-value filter at the end.
                switch (formNo)
                {
                    case 202:
                        switch (sruNo)
                        {
                            // For paired fields, the field is dropped when its companion field has
                            // content. This way only one field of the pair reaches the file.
                            case 7001:
                                // Example: if 202000012 holds any text, code 7001 is dropped, and
                                // if 202000011 holds text, code 7002 is dropped. When both are
                                // filled, neither code is written. When both are empty, both go on
                                // to the empty-value filter.
                                GetValueX(202000012, multNo, ref v);
                                if (v != "")
                                {
                                    return false;
                                }
                                break;
                            case 7002:
                                GetValueX(202000011, multNo, ref v);
                                if (v != "")
                                {
                                    return false;
                                }
                                break;
                            case 8040:
                                GetValueX(202000071, multNo, ref v);
                                if (v != "")
                                {
                                    return false;
                                }
                                break;
                            case 8041:
                                GetValueX(202000070, multNo, ref s);
                                if (s != "")
                                {
                                    return false;
                                }
                                break;
                            case 8044:
                                GetValueX(202000081, multNo, ref v);
                                if (v != "")
                                {
                                    return false;
                                }
                                break;
                            case 8045:
                                GetValueX(202000080, multNo, ref s);
                                if (s != "")
                                {
                                    return false;
                                }
                                break;
                            case 8686:
                                // Numeric companions follow the same pattern but test the value:
                                // any non-zero amount in the companion field, positive or
                                // negative, drops this code.
                                if (GetValue(202000021, multNo) != 0)
                                {
                                    return false;
                                }
                                break;
                            case 8695:
                                if (GetValue(202000041, multNo) != 0)
                                {
                                    return false;
                                }
                                break;
                            case 8786:
                                if (GetValue(202000020, multNo) != 0)
                                {
                                    return false;
                                }
                                break;
                            case 8795:
                                if (GetValue(202000040, multNo) != 0)
                                {
                                    return false;
                                }
                                break;
                        }
                        break;
                    // Same pairing pattern as form 202, with text companions for 7001, 7002 and
                    // 8040 to 8045 and numeric companions for 7650, 7670, 7750 and 7770.
                    case 137:
                        switch (sruNo)
                        {
                            case 7001:
                                GetValueX(137000051, multNo, ref v);
                                if (v != "")
                                {
                                    return false;
                                }
                                break;
                            case 7002:
                                GetValueX(137000050, multNo, ref v);
                                if (v != "")
                                {
                                    return false;
                                }
                                break;
                            case 7650:
                                if (GetValue(137000011, multNo) != 0)
                                {
                                    return false;
                                }
                                break;
                            case 7670:
                                if (GetValue(137000067, multNo) != 0)
                                {
                                    return false;
                                }
                                break;
                            case 7750:
                                if (GetValue(137000010, multNo) != 0)
                                {
                                    return false;
                                }
                                break;
                            case 7770:
                                if (GetValue(137000066, multNo) != 0)
                                {
                                    return false;
                                }
                                break;
                            case 8040:
                                GetValueX(137000131, multNo, ref v);
                                if (v != "")
                                {
                                    return false;
                                }
                                break;
                            case 8041:
                                GetValueX(137000130, multNo, ref v);
                                if (v != "")
                                {
                                    return false;
                                }
                                break;
                            case 8044:
                                GetValueX(137000133, multNo, ref v);
                                if (v != "")
                                {
                                    return false;
                                }
                                break;
                            case 8045:
                                GetValueX(137000132, multNo, ref v);
                                if (v != "")
                                {
                                    return false;
                                }
                                break;
                        }
                        break;
                    case 136:
                        switch (sruNo)
                        {
                            case 7001:
                                GetValueX(136000051, multNo, ref v);
                                if (v != "")
                                {
                                    return false;
                                }
                                break;
                            case 7002:
                                GetValueX(136000050, multNo, ref s);
                                if (s != "")
                                {
                                    return false;
                                }
                                break;
                            case 7450:
                                if (GetValue(136005056, multNo) != 0)
                                {
                                    return false;
                                }
                                break;
                            case 7550:
                                if (GetValue(136005055, multNo) != 0)
                                {
                                    return false;
                                }
                                break;
                        }
                        break;
                    case 209:
                        switch (sruNo)
                        {
                            case 7650:
                                if (GetValue(209000031, multNo) != 0)
                                {
                                    return false;
                                }
                                break;
                            case 7750:
                                if (GetValue(209000030, multNo) != 0)
                                {
                                    return false;
                                }
                                break;
                        }
                        break;
                    case 240:
                        // Applies to code 3800 and to 3840–3871 except 3858 and 3859. In that
                        // range, 3860 and 3861 each drop out when their companion field is filled.
                        if (sruNo == 3800 || (sruNo >= 3840 && sruNo <= 3871 && sruNo != 3858 && sruNo != 3859))
                        {
                            if (sruNo == 3860)
                            {
                                GetValueX(240000054, multNo, ref v);
                                if (v != "")
                                {
                                    return false;
                                }
                            }
                            else if (sruNo == 3861)
                            {
                                GetValueX(240000053, multNo, ref s);
                                if (s != "")
                                {
                                    return false;
                                }
                            }

                            // Every code in the range except 3800 is skipped when field 240000034
                            // is empty.
                            if (sruNo != 3800)
                            {
                                // Example: with 240000034 empty, code 3845 is dropped here, while
                                // 3800 goes on to the checks below.
                                GetValueX(240000034, multNo, ref s);
                                if (s == "")
                                {
                                    return false;
                                }
                            }

                            // Any content in 240005030, or a non-zero value in
                            // 240005031–240005033, suppresses the whole range, including 3800.
                            GetValueX(240005030, multNo, ref s);
                            if (s != "")
                            {
                                return false;
                            }
                            // Each of the three amounts is tested on its own, so one non-zero
                            // value among them is enough to drop the code.
                            if (GetValue(240005031, multNo) != 0)
                            {
                                return false;
                            }
                            if (GetValue(240005032, multNo) != 0)
                            {
                                return false;
                            }
                            if (GetValue(240005033, multNo) != 0)
                            {
                                return false;
                            }
                        }
                        // Form 240 codes outside the range, such as 3858 or 3900, skip all of the
                        // above and only meet the empty-value filter.
                        break;
                    case 180:
                        switch (sruNo)
                        {
                            case 3607:
                                GetValueX(180000008, multNo, ref v);
                                if (v != "")
                                {
                                    return false;
                                }
                                break;
                            case 3608:
                                GetValueX(180000007, multNo, ref s);
                                if (s != "")
                                {
                                    return false;
                                }
                                break;
                            case 3611:
                                GetValueX(180000027, multNo, ref v);
                                if (v != "")
                                {
                                    return false;
                                }
                                break;
                            case 3612:
                                GetValueX(180000028, multNo, ref s);
                                if (s != "")
                                {
                                    return false;
                                }
                                break;
                            case 3629:
                                if (GetValue(180000071, multNo) != 0)
                                {
                                    return false;
                                }
                                break;
                            case 3630:
                                if (GetValue(180000070, multNo) != 0)
                                {
                                    return false;
                                }
                                break;
                            case 3635:
                                // Unlike the other rules, this field is skipped when both
                                // referenced values are zero, not when one is set.
                                if (GetValue(180005075, multNo) == 0 && GetValue(180005066, multNo) == 0)
                                {
                                    return false;
                                }
                                break;
                        }
                        break;
                    case 195:
                        switch (sruNo)
                        {
                            case 3635:
                                // Same both-zero rule as code 3635 on form 180, read from this
                                // form's own fields. The pairs after it follow the usual pattern,
                                // where a filled companion drops the code.
                                if (GetValue(195005067, multNo) == 0 && GetValue(195005061, multNo) == 0)
                                {
                                    return false;
                                }
                                break;
                            case 3707:
                                GetValueX(195000010, multNo, ref v);
                                if (v != "")
                                {
                                    return false;
                                }
                                break;
                            case 3708:
                                GetValueX(195000009, multNo, ref s);
                                if (s != "")
                                {
                                    return false;
                                }
                                break;
                            case 3711:
                                GetValueX(195000053, multNo, ref v);
                                if (v != "")
                                {
                                    return false;
                                }
                                break;
                            case 3712:
                                GetValueX(195000052, multNo, ref s);
                                if (s != "")
                                {
                                    return false;
                                }
                                break;
                            case 3732:
                                if (GetValue(195000063, multNo) != 0)
                                {
                                    return false;
                                }
                                break;
                            case 3733:
                                if (GetValue(195000062, multNo) != 0)
                                {
                                    return false;
                                }
                                break;
                        }
                        break;
                    case 115:
                        switch (sruNo)
                        {
                            case 4102:
                                GetValueX(115000056, multNo, ref v);
                                if (v != "")
                                {
                                    return false;
                                }
                                break;
                            case 4103:
                                GetValueX(115000055, multNo, ref s);
                                if (s != "")
                                {
                                    return false;
                                }
                                break;
                            case 4123:
                                if (GetValue(115000063, multNo) != 0)
                                {
                                    return false;
                                }
                                break;
                            case 4124:
                                if (GetValue(115000022, multNo) != 0)
                                {
                                    return false;
                                }
                                break;
                        }
                        break;
                    case 245:
                        switch (sruNo)
                        {
                            case 4003:
                                GetValueX(245000023, multNo, ref v);
                                if (v != "")
                                {
                                    return false;
                                }
                                break;
                            case 4004:
                                GetValueX(245000022, multNo, ref s);
                                if (s != "")
                                {
                                    return false;
                                }
                                break;
                            case 4024:
                                if (GetValue(245000048, multNo) != 0)
                                {
                                    return false;
                                }
                                break;
                            case 4025:
                                if (GetValue(245000045, multNo) != 0)
                                {
                                    return false;
                                }
                                break;
                        }
                        break;
                    case 206:
                        switch (sruNo)
                        {
                            case 5114:
                                if (GetValue(206000029, multNo) != 0)
                                {
                                    return false;
                                }
                                break;
                            case 5115:
                                if (GetValue(206000028, multNo) != 0)
                                {
                                    return false;
                                }
                                break;
                            case 5208:
                                if (GetValue(206005024, multNo) != 0)
                                {
                                    return false;
                                }
                                break;
                            case 5209:
                                if (GetValue(206005023, multNo) != 0)
                                {
                                    return false;
                                }
                                break;
                        }
                        break;
                    case 194:
                        switch (sruNo)
                        {
                            // A zero in this field is kept when the form field is flagged
                            // ShowZero. Returning true here skips the empty-value filter at the
                            // end, which would otherwise drop the zero.
                            case 6063:
                                if (IsShowZero(194000049, multNo))
                                {
                                    return true;
                                }
                                break;
                            case 7001:
                                GetValueX(194000007, multNo, ref v);
                                if (v != "")
                                {
                                    return false;
                                }
                                break;
                            case 7002:
                                GetValueX(194000006, multNo, ref s);
                                if (s != "")
                                {
                                    return false;
                                }
                                break;
                        }
                        break;
                    case 196:
                        switch (sruNo)
                        {
                            // All six codes of this form are dropped when their numeric companion
                            // is non-zero. This form has no text pairs.
                            case 829:
                                if (GetValue(196000050, multNo) != 0)
                                {
                                    return false;
                                }
                                break;
                            case 843:
                                if (GetValue(196005030, multNo) != 0)
                                {
                                    return false;
                                }
                                break;
                            case 850:
                                if (GetValue(196000049, multNo) != 0)
                                {
                                    return false;
                                }
                                break;
                            case 860:
                                if (GetValue(196005028, multNo) != 0)
                                {
                                    return false;
                                }
                                break;
                            case 883:
                                if (GetValue(196010036, multNo) != 0)
                                {
                                    return false;
                                }
                                break;
                            case 884:
                                if (GetValue(196010035, multNo) != 0)
                                {
                                    return false;
                                }
                                break;
                        }
                        break;
                    case 197:
                        switch (sruNo)
                        {
                            // Both kinds of pair: text companions for 7001 and 7002, and numeric
                            // companions for 7809, 7830, 7909 and 7930.
                            case 7001:
                                GetValueX(197000041, multNo, ref v);
                                if (v != "")
                                {
                                    return false;
                                }
                                break;
                            case 7002:
                                GetValueX(197000040, multNo, ref s);
                                if (s != "")
                                {
                                    return false;
                                }
                                break;
                            case 7809:
                                if (GetValue(197000039, multNo) != 0)
                                {
                                    return false;
                                }
                                break;
                            case 7830:
                                if (GetValue(197000025, multNo) != 0)
                                {
                                    return false;
                                }
                                break;
                            case 7909:
                                if (GetValue(197000038, multNo) != 0)
                                {
                                    return false;
                                }
                                break;
                            case 7930:
                                if (GetValue(197000024, multNo) != 0)
                                {
                                    return false;
                                }
                                break;
                        }
                        break;
                    case 189:
                        switch (sruNo)
                        {
                            case 7001:
                                GetValueX(189000013, multNo, ref v);
                                if (v != "")
                                {
                                    return false;
                                }
                                break;
                            case 7002:
                                GetValueX(189000012, multNo, ref s);
                                if (s != "")
                                {
                                    return false;
                                }
                                break;
                        }
                        break;
                    case 187:
                        switch (sruNo)
                        {
                            case 7630:
                                if (GetValue(187005076, multNo) != 0)
                                {
                                    return false;
                                }
                                break;
                            case 7730:
                                if (GetValue(187005075, multNo) != 0)
                                {
                                    return false;
                                }
                                break;
                            case 8046:
                                GetValueX(187000131, multNo, ref v);
                                if (v != "")
                                {
                                    return false;
                                }
                                break;
                            case 8047:
                                GetValueX(187000130, multNo, ref s);
                                if (s != "")
                                {
                                    return false;
                                }
                                break;
                        }
                        break;
                    case 188:
                        switch (sruNo)
                        {
                            case 7680:
                                if (GetValue(188005031, multNo) != 0)
                                {
                                    return false;
                                }
                                break;
                            case 7780:
                                if (GetValue(188005030, multNo) != 0)
                                {
                                    return false;
                                }
                                break;
                        }
                        break;
                    case 235:
                        switch (sruNo)
                        {
                            case 2103:
                                if (GetValue(235000023, multNo) != 0)
                                {
                                    return false;
                                }
                                break;
                            case 2104:
                                if (GetValue(235000015, multNo) != 0)
                                {
                                    return false;
                                }
                                break;
                            case 2118:
                                if (GetValue(235000033, multNo) != 0)
                                {
                                    return false;
                                }
                                break;
                            case 2119:
                                if (GetValue(235000022, multNo) != 0)
                                {
                                    return false;
                                }
                                break;
                        }
                        break;
                    case 220:
                        switch (sruNo)
                        {
                            case 2204:
                                if (GetValue(220000021, multNo) != 0)
                                {
                                    return false;
                                }
                                break;
                            case 2205:
                                if (GetValue(220000020, multNo) != 0)
                                {
                                    return false;
                                }
                                break;
                            case 2235:
                                if (GetValue(220000035, multNo) != 0)
                                {
                                    return false;
                                }
                                break;
                            case 2236:
                                if (GetValue(220000028, multNo) != 0)
                                {
                                    return false;
                                }
                                break;
                        }
                        break;
                }
            }
            else
            {
                // Returning here also skips the empty-value filter, so a 999 entry is dropped even
                // when it has text or a non-zero value.
                return false;
            }
            
            // A field with no text and a zero value is skipped. Zero amounts therefore never
            // appear in the file unless a rule above has already returned true.
            if (FilterOut(value, text))
            {
                return false;
            }

            // Reached when the entry has text or a non-zero value and no rule above dropped it.
            return true;
        }

      /// <summary>
      /// The isETjanst argument is not read. The value given to the constructor is stored
      /// separately.
      /// </summary>
      public bool DoExport(bool isETjanst)
      {
          // The main form decides which forms are exported and in what order. The blocks appear in
          // the file in exactly this order, and each form's instances follow the model's
          // first/next order.
          switch (mainForm)
          {
              // Main form 102 gives the longest list: twenty-one forms, starting with 205 and 207
              // and ending with 196 and 186.
              case 102:
                  long formNo = 205;
                  // A first instance number of 0 skips the form entirely. The loop ends when
                  // GetNextMultNo returns 0, and every list below uses the same loop.
                  long multNo = formModel.GetFirstMultNo(formNo);
                  while (multNo != 0)
                  {
                      // The check pass leaves formNoSru, multNo and the data list set for this
                      // instance. ExportForm sets all of them again, so the write pass does not
                      // depend on what the check left behind.
                      CheckExportForm(formNo, multNo);
                      // The check pass above only ever clears noSRUValues; it never sets it. The
                      // header, fields and end marker are written only when some field in this
                      // instance would actually be exported.
                      if (!noSRUValues)
                      {
                          ExportFormHeader(formNo, multNo);
                          ExportForm(formNo, multNo);
                          ExportFormEnd();
                      }
                      // Resetting to true after each instance makes the next instance's check
                      // start from "nothing to export". Without this, one instance with data would
                      // cause every later instance to be written as well.
                      noSRUValues = true;
                      multNo = formModel.GetNextMultNo(formNo, multNo);
                  }

                  // In both lists that contain them, form 207 follows 205, so K10A blocks come
                  // after all K10 blocks.
                  formNo = 207;
                  multNo = formModel.GetFirstMultNo(formNo);
                  while (multNo != 0)
                  {
                      CheckExportForm(formNo, multNo);
                      if (!noSRUValues)
                      {
                          ExportFormHeader(formNo, multNo);
                          ExportForm(formNo, multNo);
                          ExportFormEnd();
                      }
                      noSRUValues = true;
                      multNo = formModel.GetNextMultNo(formNo, multNo);
                  }

                  formNo = 187;
                  multNo = formModel.GetFirstMultNo(formNo);
                  while (multNo != 0)
                  {
                      CheckExportForm(formNo, multNo);
                      if (!noSRUValues)
                      {
                          ExportFormHeader(formNo, multNo);
                          ExportForm(formNo, multNo);
                          ExportFormEnd();
                      }
                      noSRUValues = true;
                      multNo = formModel.GetNextMultNo(formNo, multNo);
                  }

                  formNo = 188;
                  multNo = formModel.GetFirstMultNo(formNo);
                  while (multNo != 0)
                  {
                      CheckExportForm(formNo, multNo);
                      if (!noSRUValues)
                      {
                          ExportFormHeader(formNo, multNo);
                          ExportForm(formNo, multNo);
                          ExportFormEnd();
                      }
                      noSRUValues = true;
                      multNo = formModel.GetNextMultNo(formNo, multNo);
                  }

                  // Form 194 is also in the lists for main forms 135 and 190, each time with the
                  // same check and write steps.
                  formNo = 194;
                  multNo = formModel.GetFirstMultNo(formNo);
                  while (multNo != 0)
                  {
                      CheckExportForm(formNo, multNo);
                      if (!noSRUValues)
                      {
                          ExportFormHeader(formNo, multNo);
                          ExportForm(formNo, multNo);
                          ExportFormEnd();
                      }
                      noSRUValues = true;
                      multNo = formModel.GetNextMultNo(formNo, multNo);
                  }

                  formNo = 250;
                  multNo = formModel.GetFirstMultNo(formNo);
                  while (multNo != 0)
                  {
                      CheckExportForm(formNo, multNo);
                      if (!noSRUValues)
                      {
                          ExportFormHeader(formNo, multNo);
                          ExportForm(formNo, multNo);
                          ExportFormEnd();
                      }
                      noSRUValues = true;
                      multNo = formModel.GetNextMultNo(formNo, multNo);
                  }

                  formNo = 189;
                  multNo = formModel.GetFirstMultNo(formNo);
                  while (multNo != 0)
                  {
                      CheckExportForm(formNo, multNo);
                      if (!noSRUValues)
                      {
                          ExportFormHeader(formNo, multNo);
                          ExportForm(formNo, multNo);
                          ExportFormEnd();
                      }
                      noSRUValues = true;
                      multNo = formModel.GetNextMultNo(formNo, multNo);
                  }

                  formNo = 235;
                  multNo = formModel.GetFirstMultNo(formNo);
                  while (multNo != 0)
                  {
                      CheckExportForm(formNo, multNo);
                      if (!noSRUValues)
                      {
                          ExportFormHeader(formNo, multNo);
                          ExportForm(formNo, multNo);
                          ExportFormEnd();
                      }
                      noSRUValues = true;
                      multNo = formModel.GetNextMultNo(formNo, multNo);
                  }

                  formNo = 220;
                  multNo = formModel.GetFirstMultNo(formNo);
                  while (multNo != 0)
                  {
                      CheckExportForm(formNo, multNo);
                      if (!noSRUValues)
                      {
                          ExportFormHeader(formNo, multNo);
                          ExportForm(formNo, multNo);
                          ExportFormEnd();
                      }
                      noSRUValues = true;
                      multNo = formModel.GetNextMultNo(formNo, multNo);
                  }

                  formNo = 240;
                  multNo = formModel.GetFirstMultNo(formNo);
                  while (multNo != 0)
                  {
                      CheckExportForm(formNo, multNo);
                      if (!noSRUValues)
                      {
                          ExportFormHeader(formNo, multNo);
                          ExportForm(formNo, multNo);
                          ExportFormEnd();
                      }
                      noSRUValues = true;
                      multNo = formModel.GetNextMultNo(formNo, multNo);
                  }

                  formNo = 225;
                  multNo = formModel.GetFirstMultNo(formNo);
                  while (multNo != 0)
                  {
                      CheckExportForm(formNo, multNo);
                      if (!noSRUValues)
                      {
                          ExportFormHeader(formNo, multNo);
                          ExportForm(formNo, multNo);
                          ExportFormEnd();
                      }
                      noSRUValues = true;
                      multNo = formModel.GetNextMultNo(formNo, multNo);
                  }

                  formNo = 180;
                  multNo = formModel.GetFirstMultNo(formNo);
                  while (multNo != 0)
                  {
                      CheckExportForm(formNo, multNo);
                      if (!noSRUValues)
                      {
                          ExportFormHeader(formNo, multNo);
                          ExportForm(formNo, multNo);
                          ExportFormEnd();
                      }
                      noSRUValues = true;
                      multNo = formModel.GetNextMultNo(formNo, multNo);
                  }

                  formNo = 195;
                  multNo = formModel.GetFirstMultNo(formNo);
                  while (multNo != 0)
                  {
                      CheckExportForm(formNo, multNo);
                      if (!noSRUValues)
                      {
                          ExportFormHeader(formNo, multNo);
                          ExportForm(formNo, multNo);
                          ExportFormEnd();
                      }
                      noSRUValues = true;
                      multNo = formModel.GetNextMultNo(formNo, multNo);
                  }

                  formNo = 115;
                  multNo = formModel.GetFirstMultNo(formNo);
                  while (multNo != 0)
                  {
                      CheckExportForm(formNo, multNo);
                      if (!noSRUValues)
                      {
                          ExportFormHeader(formNo, multNo);
                          ExportForm(formNo, multNo);
                          ExportFormEnd();
                      }
                      noSRUValues = true;
                      multNo = formModel.GetNextMultNo(formNo, multNo);
                  }

                  formNo = 245;
                  multNo = formModel.GetFirstMultNo(formNo);
                  while (multNo != 0)
                  {
                      CheckExportForm(formNo, multNo);
                      if (!noSRUValues)
                      {
                          ExportFormHeader(formNo, multNo);
                          ExportForm(formNo, multNo);
                          ExportFormEnd();
                      }
                      noSRUValues = true;
                      multNo = formModel.GetNextMultNo(formNo, multNo);
                  }

                  formNo = 206;
                  multNo = formModel.GetFirstMultNo(formNo);
                  while (multNo != 0)
                  {
                      CheckExportForm(formNo, multNo);
                      if (!noSRUValues)
                      {
                          ExportFormHeader(formNo, multNo);
                          ExportForm(formNo, multNo);
                          ExportFormEnd();
                      }
                      noSRUValues = true;
                      multNo = formModel.GetNextMultNo(formNo, multNo);
                  }

                  formNo = 227;
                  multNo = formModel.GetFirstMultNo(formNo);
                  while (multNo != 0)
                  {
                      CheckExportForm(formNo, multNo);
                      if (!noSRUValues)
                      {
                          ExportFormHeader(formNo, multNo);
                          ExportForm(formNo, multNo);
                          ExportFormEnd();
                      }
                      noSRUValues = true;
                      multNo = formModel.GetNextMultNo(formNo, multNo);
                  }

                  formNo = 120;
                  multNo = formModel.GetFirstMultNo(formNo);
                  while (multNo != 0)
                  {
                      CheckExportForm(formNo, multNo);
                      if (!noSRUValues)
                      {
                          ExportFormHeader(formNo, multNo);
                          ExportForm(formNo, multNo);
                          ExportFormEnd();
                      }
                      noSRUValues = true;
                      multNo = formModel.GetNextMultNo(formNo, multNo);
                  }

                  formNo = 210;
                  multNo = formModel.GetFirstMultNo(formNo);
                  while (multNo != 0)
                  {
                      CheckExportForm(formNo, multNo);
                      if (!noSRUValues)
                      {
                          ExportFormHeader(formNo, multNo);
                          ExportForm(formNo, multNo);
                          ExportFormEnd();
                      }
                      noSRUValues = true;
                      multNo = formModel.GetNextMultNo(formNo, multNo);
                  }

                  RSchema = false;
                  formNo = 196;
                  multNo = formModel.GetFirstMultNo(formNo);
                  while (multNo != 0)
                  {
                      CheckExportForm(formNo, multNo);
                      if (!noSRUValues)
                      {
                          ExportFormHeader(formNo, multNo);
                          ExportForm(formNo, multNo);
                          ExportFormEnd();
                      }
                      noSRUValues = true;
                      multNo = formModel.GetNextMultNo(formNo, multNo);
                  }

                  formNo = 186;
                  multNo = formModel.GetFirstMultNo(formNo);
                  while (multNo != 0)
                  {
                      CheckExportForm(formNo, multNo);
                      if (!noSRUValues)
                      {
                          ExportFormHeader(formNo, multNo);
                          ExportForm(formNo, multNo);
                          ExportFormEnd();
                      }
                      noSRUValues = true;
                      multNo = formModel.GetNextMultNo(formNo, multNo);
                  }
                  break;
              // Main form 135 exports eight forms, starting with 137 and 136 and ending with 186
              // and 189.
              case 135:
                  formNo = 137;
                  multNo = formModel.GetFirstMultNo(formNo);
                  while (multNo != 0)
                  {
                      CheckExportForm(formNo, multNo);
                      if (!noSRUValues)
                      {
                          ExportFormHeader(formNo, multNo);
                          ExportForm(formNo, multNo);
                          ExportFormEnd();
                      }
                      noSRUValues = true;
                      multNo = formModel.GetNextMultNo(formNo, multNo);
                  }

                  BasUppgifter = false;
                  formNo = 136;
                  multNo = formModel.GetFirstMultNo(formNo);
                  while (multNo != 0)
                  {
                      CheckExportForm(formNo, multNo);
                      if (!noSRUValues)
                      {
                          ExportFormHeader(formNo, multNo);
                          ExportForm(formNo, multNo);
                          ExportFormEnd();
                      }
                      noSRUValues = true;
                      multNo = formModel.GetNextMultNo(formNo, multNo);
                  }

                  // Form 126 appears only in this list. Its text codes use the identity and date
                  // rules of the text Format.
                  formNo = 126;
                  multNo = formModel.GetFirstMultNo(formNo);
                  while (multNo != 0)
                  {
                      CheckExportForm(formNo, multNo);
                      if (!noSRUValues)
                      {
                          ExportFormHeader(formNo, multNo);
                          ExportForm(formNo, multNo);
                          ExportFormEnd();
                      }
                      noSRUValues = true;
                      multNo = formModel.GetNextMultNo(formNo, multNo);
                  }

                  formNo = 194;
                  multNo = formModel.GetFirstMultNo(formNo);
                  while (multNo != 0)
                  {
                      CheckExportForm(formNo, multNo);
                      if (!noSRUValues)
                      {
                          ExportFormHeader(formNo, multNo);
                          ExportForm(formNo, multNo);
                          ExportFormEnd();
                      }
                      noSRUValues = true;
                      multNo = formModel.GetNextMultNo(formNo, multNo);
                  }

                  formNo = 197;
                  multNo = formModel.GetFirstMultNo(formNo);
                  while (multNo != 0)
                  {
                      CheckExportForm(formNo, multNo);
                      if (!noSRUValues)
                      {
                          ExportFormHeader(formNo, multNo);
                          ExportForm(formNo, multNo);
                          ExportFormEnd();
                      }
                      noSRUValues = true;
                      multNo = formModel.GetNextMultNo(formNo, multNo);
                  }

                  formNo = 250;
                  multNo = formModel.GetFirstMultNo(formNo);
                  while (multNo != 0)
                  {
                      CheckExportForm(formNo, multNo);
                      if (!noSRUValues)
                      {
                          ExportFormHeader(formNo, multNo);
                          ExportForm(formNo, multNo);
                          ExportFormEnd();
                      }
                      noSRUValues = true;
                      multNo = formModel.GetNextMultNo(formNo, multNo);
                  }

                  formNo = 186;
                  multNo = formModel.GetFirstMultNo(formNo);
                  while (multNo != 0)
                  {
                      CheckExportForm(formNo, multNo);
                      if (!noSRUValues)
                      {
                          ExportFormHeader(formNo, multNo);
                          ExportForm(formNo, multNo);
                          ExportFormEnd();
                      }
                      noSRUValues = true;
                      multNo = formModel.GetNextMultNo(formNo, multNo);
                  }

                  formNo = 189;
                  multNo = formModel.GetFirstMultNo(formNo);
                  while (multNo != 0)
                  {
                      CheckExportForm(formNo, multNo);
                      if (!noSRUValues)
                      {
                          ExportFormHeader(formNo, multNo);
                          ExportForm(formNo, multNo);
                          ExportFormEnd();
                      }
                      noSRUValues = true;
                      multNo = formModel.GetNextMultNo(formNo, multNo);
                  }
                  break;
              // Main form 190 exports nine forms, starting with 203, 204, 202 and 191.
              case 190:
                  formNo = 203;
                  multNo = formModel.GetFirstMultNo(formNo);
                  while (multNo != 0)
                  {
                      CheckExportForm(formNo, multNo);
                      if (!noSRUValues)
                      {
                          ExportFormHeader(formNo, multNo);
                          ExportForm(formNo, multNo);
                          ExportFormEnd();
                      }
                      noSRUValues = true;
                      multNo = formModel.GetNextMultNo(formNo, multNo);
                  }

                  formNo = 204;
                  multNo = formModel.GetFirstMultNo(formNo);
                  while (multNo != 0)
                  {
                      CheckExportForm(formNo, multNo);
                      if (!noSRUValues)
                      {
                          ExportFormHeader(formNo, multNo);
                          ExportForm(formNo, multNo);
                          ExportFormEnd();
                      }
                      noSRUValues = true;
                      multNo = formModel.GetNextMultNo(formNo, multNo);
                  }

                  formNo = 202;
                  multNo = formModel.GetFirstMultNo(formNo);
                  while (multNo != 0)
                  {
                      CheckExportForm(formNo, multNo);
                      if (!noSRUValues)
                      {
                          ExportFormHeader(formNo, multNo);
                          ExportForm(formNo, multNo);
                          ExportFormEnd();
                      }
                      noSRUValues = true;
                      multNo = formModel.GetNextMultNo(formNo, multNo);
                  }

                  formNo = 191;
                  multNo = formModel.GetFirstMultNo(formNo);
                  while (multNo != 0)
                  {
                      CheckExportForm(formNo, multNo);
                      if (!noSRUValues)
                      {
                          ExportFormHeader(formNo, multNo);
                          ExportForm(formNo, multNo);
                          ExportFormEnd();
                      }
                      noSRUValues = true;
                      multNo = formModel.GetNextMultNo(formNo, multNo);
                  }

                  formNo = 194;
                  multNo = formModel.GetFirstMultNo(formNo);
                  while (multNo != 0)
                  {
                      CheckExportForm(formNo, multNo);
                      if (!noSRUValues)
                      {
                          ExportFormHeader(formNo, multNo);
                          ExportForm(formNo, multNo);
                          ExportFormEnd();
                      }
                      noSRUValues = true;
                      multNo = formModel.GetNextMultNo(formNo, multNo);
                  }

                  RSchema = false;
                  formNo = 197;
                  multNo = formModel.GetFirstMultNo(formNo);
                  while (multNo != 0)
                  {
                      CheckExportForm(formNo, multNo);
                      if (!noSRUValues)
                      {
                          ExportFormHeader(formNo, multNo);
                          ExportForm(formNo, multNo);
                          ExportFormEnd();
                      }
                      noSRUValues = true;
                      multNo = formModel.GetNextMultNo(formNo, multNo);
                  }

                  formNo = 250;
                  multNo = formModel.GetFirstMultNo(formNo);
                  while (multNo != 0)
                  {
                      CheckExportForm(formNo, multNo);
                      if (!noSRUValues)
                      {
                          ExportFormHeader(formNo, multNo);
                          ExportForm(formNo, multNo);
                          ExportFormEnd();
                      }
                      noSRUValues = true;
                      multNo = formModel.GetNextMultNo(formNo, multNo);
                  }

                  formNo = 186;
                  multNo = formModel.GetFirstMultNo(formNo);
                  while (multNo != 0)
                  {
                      CheckExportForm(formNo, multNo);
                      if (!noSRUValues)
                      {
                          ExportFormHeader(formNo, multNo);
                          ExportForm(formNo, multNo);
                          ExportFormEnd();
                      }
                      noSRUValues = true;
                      multNo = formModel.GetNextMultNo(formNo, multNo);
                  }

                  formNo = 189;
                  multNo = formModel.GetFirstMultNo(formNo);
                  while (multNo != 0)
                  {
                      CheckExportForm(formNo, multNo);
                      if (!noSRUValues)
                      {
                          ExportFormHeader(formNo, multNo);
                          ExportForm(formNo, multNo);
                          ExportFormEnd();
                      }
                      noSRUValues = true;
                      multNo = formModel.GetNextMultNo(formNo, multNo);
                  }
                  break;
              // Main form 140 exports four forms through the usual check and write steps, and then
              // form 145 through ExportDelagare.
              case 140:
                  formNo = 209;
                  multNo = formModel.GetFirstMultNo(formNo);
                  while (multNo != 0)
                  {
                      CheckExportForm(formNo, multNo);
                      if (!noSRUValues)
                      {
                          ExportFormHeader(formNo, multNo);
                          ExportForm(formNo, multNo);
                          ExportFormEnd();
                      }
                      noSRUValues = true;
                      multNo = formModel.GetNextMultNo(formNo, multNo);
                  }

                  formNo = 141;
                  multNo = formModel.GetFirstMultNo(formNo);
                  while (multNo != 0)
                  {
                      CheckExportForm(formNo, multNo);
                      if (!noSRUValues)
                      {
                          ExportFormHeader(formNo, multNo);
                          ExportForm(formNo, multNo);
                          ExportFormEnd();
                      }
                      noSRUValues = true;
                      multNo = formModel.GetNextMultNo(formNo, multNo);
                  }

                  formNo = 197;
                  multNo = formModel.GetFirstMultNo(formNo);
                  while (multNo != 0)
                  {
                      CheckExportForm(formNo, multNo);
                      if (!noSRUValues)
                      {
                          ExportFormHeader(formNo, multNo);
                          ExportForm(formNo, multNo);
                          ExportFormEnd();
                      }
                      noSRUValues = true;
                      multNo = formModel.GetNextMultNo(formNo, multNo);
                  }

                  formNo = 186;
                  multNo = formModel.GetFirstMultNo(formNo);
                  while (multNo != 0)
                  {
                      CheckExportForm(formNo, multNo);
                      if (!noSRUValues)
                      {
                          ExportFormHeader(formNo, multNo);
                          ExportForm(formNo, multNo);
                          ExportFormEnd();
                      }
                      noSRUValues = true;
                      multNo = formModel.GetNextMultNo(formNo, multNo);
                  }

                  // For this form, each partner row becomes its own block through ExportDelagare,
                  // instead of going through the mapping-driven check and export pass.
                  formNo = 145;
                  multNo = formModel.GetFirstMultNo(formNo);
                  while (multNo != 0)
                  {
                      // No check pass runs here and noSRUValues is not touched. ExportDelagare
                      // decides for each row on its own, from the identity field alone.
                      ExportDelagare(multNo);
                      multNo = formModel.GetNextMultNo(formNo, multNo);
                  }
                  break;
              // When no main form was found (GetMainForm returned 0), only forms 205 and 207 are
              // exported.
              case 0:
                  formNo = 205;
                  multNo = formModel.GetFirstMultNo(formNo);
                  while (multNo != 0)
                  {
                      CheckExportForm(formNo, multNo);
                      if (!noSRUValues)
                      {
                          ExportFormHeader(formNo, multNo);
                          ExportForm(formNo, multNo);
                          ExportFormEnd();
                      }
                      noSRUValues = true;
                      multNo = formModel.GetNextMultNo(formNo, multNo);
                  }

                  formNo = 207;
                  multNo = formModel.GetFirstMultNo(formNo);
                  while (multNo != 0)
                  {
                      CheckExportForm(formNo, multNo);
                      if (!noSRUValues)
                      {
                          ExportFormHeader(formNo, multNo);
                          ExportForm(formNo, multNo);
                          ExportFormEnd();
                      }
                      noSRUValues = true;
                      multNo = formModel.GetNextMultNo(formNo, multNo);
                  }
                  break;
          }
          // No form header was written at all, so the export reports failure even though the info
          // part may already be in the stream.
          if (!isFormHeaderExported)
          {
              // A main form number with no case in the switch also ends here with no blocks
              // written, so DoExport returns false for it.
              sucess = false;
          }

          return sucess;
      }
      
      /// <summary>
      /// Creates a new SieImport for each form and loads the named mapping file from the
      /// application folder. A false result means the mapping could not be set up.
      /// </summary>
      public bool CreateExportArray(string fileName)
      {
          // The previous SieImport, with its mapping and data list, is dropped here, so nothing
          // from the last form or instance carries over.
          sieImport = new SieImport();
          // The fileName parameter hides the field of the same name, so this loads the per-form
          // mapping name and not the output file name.
          return WinSkattMain.Instance.CreateImportArray(sieImport, fileName, ApplicationRoot.ApplicationPath);
      }

        /// <summary>
        /// Goes through the built data list with the check rules, without writing anything. The
        /// values are rounded first only when rounding is on.
        /// </summary>
        public void CheckExportFormX()
        {
            // When reached through CheckExportForm, round is false, so values reach the check
            // unrounded. A value such as 0.3 therefore counts as content.
            DataSRU dataSRU;
            double v;

            if (sieImport.dataList != null)
            {
                for (int j = 0; j < sieImport.dataList.Count; j++)
                {
                    dataSRU = sieImport.dataList[j] as DataSRU;
                    

                    if (round)
                    {
                        v = CTMath.Round(dataSRU.value);
                    }
                    else
                    {
                        v = dataSRU.value;
                    }

                    // The stored control number is turned back into its code through the mapping,
                    // and each entry's own instance number is passed on to ExceptionHandler.
                    CheckExportFormX(sieImport.ControlNoToSruNo(dataSRU.controlNo), dataSRU.multNo,
                                 v, dataSRU.text);
                }
            }
        }

        /// <summary>
        /// Goes through the data list in list order, so the fields appear in the file in the order
        /// of the mapping's SRUKOD lines.
        /// </summary>
        public void ExportFormX()
        {
            DataSRU dataSRU;
            double v;

            if (sieImport.dataList != null)
            {
                for (int j = 0; j < sieImport.dataList.Count; j++)
                {
                    dataSRU = sieImport.dataList[j] as DataSRU;
              
                    if (round)
                    {
                        v = CTMath.Round(dataSRU.value);
                    }
                    else
                    {
                        v = dataSRU.value;
                    }
                    // Each entry gives at most one line. An entry rejected by ExceptionHandler
                    // leaves nothing in the file.
                    ExportFormX(sieImport.ControlNoToSruNo(dataSRU.controlNo), dataSRU.multNo,
                                 v, dataSRU.text);
                }
            }
        }

        /// <summary>
        /// Builds the data list from the mapping lines in sruArray. Each usable SRUKOD line becomes
        /// one entry with its control number and with the value and text read from the current
        /// instance set by SetMultNo.
        /// </summary>
        public bool CreateDataList()
        {
            // This stays false unless at least one code resolved to a field. A false result makes
            // the caller skip writing this form.
            bool sucess = false;
            // With a null sruArray the method returns false, and dataList keeps whatever it held
            // before.
            if (sieImport.sruArray != null)
            {
                // The list is rebuilt on every call, so entries from the previous form or instance
                // never leak into this one.
                sieImport.dataList = new ArrayList();

                if (sieImport.dataList != null)
                {
                    double v;
                    string text = "";

                    String line;
                    int I;
                    long controlNo;

                    long count = sieImport.sruArray.Count;
                    for (I = 0; I < count; I++)
                    {
                        line = sieImport.sruArray[I].ToString();
                        // Example: "SRUKOD 7011=..." passes all three tests. A line containing
                        // SIEONLY anywhere, or one without "=", is passed over.
                        if ( line.Contains("="))
                        {
                            // Only lines that contain "=" and "SRUKOD", and not "SIEONLY", produce
                            // export entries. Every other line of the mapping is ignored.
                            if (line.Contains("SRUKOD"))
                            {
                                if (!line.Contains("SIEONLY"))
                                {
                                    // Takes the text between the first "D" and the first "=" as
                                    // the SRU code. In a line such as "SRUKOD 7011=...", the first
                                    // "D" is the one ending "SRUKOD", so " 7011" is cut out and
                                    // trimmed to "7011". long.Parse throws if anything other than
                                    // digits and surrounding spaces is left.
                                    line = line.Substring(line.IndexOf("D") + 1, line.IndexOf("=") - (line.IndexOf("D") + 1));
                                    line = line.Trim();
                                    controlNo = sieImport.SruNoToConrolNo(long.Parse(line));
                                    // A code that maps to control number 0 has no field behind it
                                    // and adds nothing to the list.
                                    if (controlNo != 0)
                                    {
                                        // The control number may come back negative, so the field
                                        // is read through its absolute value. The sign is dropped
                                        // only afterwards, so the stored entry always carries the
                                        // positive control number.
                                        v = GetValue(CTMath.AbsValue(controlNo), ref text);

                                        if (controlNo < 0)
                                        {
                                            controlNo *= -1;
                                        }
                                        // The entry is stored with the positive control number as
                                        // a string, together with the value and text read just
                                        // above.
                                        sieImport.CreateControlNoSRU(controlNo.ToString(), v, text);
                                        // One resolved code is enough for a true result, even if
                                        // its field turns out empty. ExceptionHandler judges
                                        // emptiness later.
                                        sucess = true;
                                    }
                                }
                            }
                        }

                    }
                }
            }
            return sucess;
        }

        /// <summary>
        /// Reads from the instance last set by SetMultNo. The current instance must be set before
        /// CreateDataList runs.
        /// </summary>
        private double GetValue(long controlNo, ref string text)
        {
            return GetValueX(controlNo, multNo, ref text);
        }

        /// <summary>
        /// Writes the line only when the text is non-empty.
        /// </summary>
        private void ExportDelagarePart(long sruNo, string s)
        {
            // Used for the prefixed identity number. FormatPnr returns "" only for empty input, so
            // for a row that ExportDelagare writes, this line is always present.
            if (s.Length != 0)
            {
                WriteStr(upgStr, sruNo, s);
            }
        }

        /// <summary>
        /// Writes the line only for a non-zero value. This overload prints the value without the
        /// rounding rules used in Format.
        /// </summary>
        private void ExportDelagarePart(long sruNo, double d)
        {
            // Example: 0.25 is written as DoubleToString gives it, not as Andel_4 would give it,
            // and 0 writes nothing. A partner amount of zero therefore never appears.
            if (d != 0)
            {
                WriteStr(upgStr, sruNo, d);
            }
        }

        /// <summary>
        /// Exports up to 23 partner rows from form 145. Each row starts 10 control numbers after
        /// the previous one, so the rows begin at 145000040, 145000050, and so on. A row is written
        /// only when its identity field is non-empty, and each row gets its own header and end
        /// block.
        /// </summary>
        private void ExportDelagare(long multNo)
        {
            // Control number of row 1's identity field. The loop adds 10 after each row, whether
            // or not the row was written.
            long pnrControlNoStartValue = 145000040;

            for (int I = 1; I < 24; I++)
            {
                // GetString runs twice for a written row: once here to test it and once inside the
                // call that formats it. An empty identity leaves no block at all for that row.
                if (GetString(pnrControlNoStartValue, multNo) != "")
                {
                    // Each partner row becomes a separate block with the same person header from
                    // basInfo, so several form 145 blocks can follow each other for one instance.
                    ExportFormHeader(145, multNo);
                    ExportDelagarePart(8100, FormatPnr(GetString(pnrControlNoStartValue, multNo)));
                    // Offsets +1 to +5 from the row start map to codes 8101–8105.
                    // ExportDelagarePart drops zero values, so only non-zero amounts are written.
                    ExportDelagarePart(8101, GetValue(pnrControlNoStartValue + 1, multNo));
                    ExportDelagarePart(8102, GetValue(pnrControlNoStartValue + 2, multNo));
                    ExportDelagarePart(8103, GetValue(pnrControlNoStartValue + 3, multNo));
                    ExportDelagarePart(8104, GetValue(pnrControlNoStartValue + 4, multNo));
                    ExportDelagarePart(8105, GetValue(pnrControlNoStartValue + 5, multNo));
                    
                    ExportFormEnd();
                }
                pnrControlNoStartValue += 10;
            }
        }

        /// <summary>
        /// Sets the instance that field lookups with instance number 0 fall back to.
        /// </summary>
        private void SetMultNo(long aMultNo)
        {
            multNo = aMultNo;
        }

        /// <summary>
        /// Switches the rounding used by the check and write loops before filtering. Both export
        /// paths set it to false, so they leave all rounding to Format.
        /// </summary>
        private void SetDoRound(bool aRound)
        {
            round = aRound;
        }
    }
}
