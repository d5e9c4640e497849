/*
 * Holds the main window object's shared state and the helpers that work on the loaded return. The
 * helpers give a share's purchase value, build a table of sales from the transaction table, strip
 * the percentage from depot names, open saved declaration files, and scan the data folder. The
 * scan rewrites each .dek3 file with a flag telling whether it holds a form that can be exported
 * to SRU. GetObjectsFromFile and SaveObjectsToFile share one positional layout, so a change of
 * order in one must be made in the other. ImportToK10FromSELVATO reads everything it keeps from
 * the active K10 before clearing its pages, then writes that back and fills the form from the
 * SELVATO company. Helpers reach the table model and forms through the lazily created Instance,
 * and several properties wrap static fields, so their values are shared by every WinSkattMain
 * object.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

using CoreMain;
using CoreCommonTypes;
using CoreBotManager;
using CoreFormModel;
using CoreInfo;
using CoreTableModel;
using CoreUtilities;
using CoreFileSerializer;
using CoreSharedResources;
using CoreSharedResources.Dialogs;          // QuickMessage
using DocumentSettings;
using WinSkattInfo;
using WinSkattSelvato;
using CommonWinSkattFunctions;
using Specifikation = WinSkattDialogs.Specifikation;

namespace WinSkattMainClass
{
  public partial class WinSkattMain : MainCore
  {
    /// <summary>
    /// Static, so the value read and written through ClientLockedExternally is shared process-wide,
    /// starting unlocked.
    /// </summary>
    private static bool clientLockedExternally = false;
    public static int exceptionLevel = 0;
    
    /// <summary>
    /// Returns the purchase value of the first Transaktioner row whose GUID matches, as (kurs ×
    /// antal − kprov) × fordelning from columns 5, 6 and 7. For example, kurs 100, antal 10 and
    /// kprov 50 give 950, and with a 25 % distribution 237.5. No matching row returns 0.
    /// </summary>
    public double GetFprisForShare(string GUID, bool useFordelning = false)
    {
      // Single quotes are doubled so a GUID containing an apostrophe stays inside the filter
      // literal, and a null GUID becomes an empty pattern.
      string filter = "GUID LIKE '" + (GUID ?? "").Replace("'", "''") + "'";
      DataTable dataTable = Instance.TableModel.GetTable("Transaktioner");
      DataRow[] foundRows = dataTable.Select(filter, "");

      // The return inside the loop means only the first matching row is ever used, in the order
      // Select returns them.
      foreach (DataRow row in foundRows)
      {
        #region Fördelning
        double fordelning = 1;
        if (useFordelning)
        {
          // Column 9 holds the depot text passed to GetProcFordelning, and the result is read as a
          // percentage. A failed parse leaves fordelning at 0.
          double.TryParse(Instance.GetProcFordelning(row[9].ToString()), out fordelning);
          // Converts the percentage to a fraction, for example 25 to 0.25. Zero, negative or
          // unparsable values fall back to 1, so the full amount is used.
          fordelning = fordelning / 100 > 0 ? (fordelning / 100) : 1;
          // When field 750000003 shows the all-depots choice, the distribution is dropped and the
          // whole holding counts, whatever the row's depot says.
          if (Instance.ActiveForm.GetXField(750000003, null) == "Visa alla depåer")
          {
            fordelning = 1;
          }
        }
        #endregion
        double kurs = 0;
        double antal = 0;
        double kprov = 0;
        // Each TryParse leaves its value at 0 when the column is not numeric, so a bad cell zeroes
        // its part of the formula instead of throwing.
        double.TryParse(row[5].ToString(), out kurs);
        double.TryParse(row[6].ToString(), out antal);
        double.TryParse(row[7].ToString(), out kprov);

        double belopp = (kurs * antal - kprov) * fordelning;

        return belopp;
      }

      return 0;
    }

    /// <summary>
    /// Builds the K4 table with seven string columns and one row for each transaction whose column
    /// 1 is "Sälj", read from the list GetAllSortedTransactions returns. The purchase value comes
    /// from GetFprisForShare with the distribution applied, and diff is that value minus the
    /// absolute value of column 5. For example, fpris 1000 and column 5 of −1200 give diff −200, so
    /// Vinst is 0 and Forlust is −200. The negative sign is kept.
    /// </summary>
    public static DataTable MakeK4Table()
    {
      DataTable table = Specifikation.GetAllSortedTransactions("");
      DataTable returTable = new DataTable("K4");

      string[] columnNames = { "Datum", "Antal", "Beteckning", "Fpris", "Omkbelopp", "Vinst", "Forlust" };

      Type[] columnTypes = { typeof(string), typeof(string), typeof(string), typeof(string), typeof(string),
                             typeof(string), typeof(string)};

      for (int i = 0; i < columnTypes.Length; i++)
      {
        returTable.Columns.Add(columnNames[i], columnTypes[i]);
      }
      // Accepting changes after the columns and after each row leaves the returned table with
      // every row in the Unchanged state.
      returTable.AcceptChanges();
      for (int i = 0; i < table.Rows.Count; i++)
      {
        DataRow transRow = table.Rows[i];
        if (transRow[1].ToString() == "Sälj")
        {

          DataRow dataRow = returTable.NewRow();

          // Column 8 of the sale row is the GUID used to look up the matching purchase row.
          double fpris = Instance.GetFprisForShare(transRow[8].ToString(), true);
          // double.Parse throws on a non-numeric column 5, unlike the TryParse calls in
          // GetFprisForShare, so one bad sale row stops the whole table.
          double diff = fpris - Math.Abs((double.Parse(transRow[5].ToString())));

          dataRow[0] = transRow[0].ToString();
          // Every minus sign is removed from the quantity text, so sales stored as negative counts
          // show as positive numbers.
          dataRow[1] = transRow[2].ToString().Replace("-", "");
          dataRow[2] = transRow[9].ToString();
          // The double is stored in a string column, so the DataTable keeps it as text.
          dataRow[3] = fpris;
          dataRow[4] = transRow[5].ToString();

          // Exactly one of the three branches runs, so each row gets either a gain, a loss or two
          // zeros and never both amounts.
          if (diff > 0)
          {
            dataRow[5] = diff;
            dataRow[6] = 0;
          }
          if (diff < 0)
          {
            dataRow[5] = 0;
            dataRow[6] = diff;
          }
          if (diff == 0)
          {
            dataRow[5] = 0;
            dataRow[6] = 0;
          }


          returTable.Rows.Add(dataRow);
        }
        returTable.AcceptChanges();
      }
      return returTable;
    }

    /// <summary>
    /// Removes the last space-separated word from a depot name that contains '%', for example "ISK
    /// 50%" becomes "ISK". A single-word name and the all-depots entry are returned unchanged.
    /// Replace removes every occurrence of that last word, not only the final one, before the
    /// result is trimmed.
    /// </summary>
    public static string GetDepaWithOutProcentSign(string depa)
    {
      string[] parts = depa.Split(' ');

      if (parts.Length > 1 && depa.Contains("%") && depa != "Visa alla depåer")
      {
        depa = depa.Replace(parts[parts.Length - 1], "").Trim();
      }

      return depa;
    }

    #region Dialogs

    /// <summary>
    /// Static, so PreviewDlgList exposes one list shared by every WinSkattMain object.
    /// </summary>
    private static List<WinSkattDialogs.PreviewDialog> previewDlgList = new List<WinSkattDialogs.PreviewDialog>();
    
    #endregion

    #region ImportFile

    /// <summary>
    /// Loads a declaration file into list and returns whether it succeeded. Only names ending in
    /// .dek3 or .dek2 are tried, and any other extension is reported as a file from a newer program
    /// version. The raw list is then passed through GetLoadList, and a null from that step returns
    /// false with no message shown here.
    /// </summary>
    public bool ImportFile(string fileName, ref List<object> list)
    {
      if (!fileName.EndsWith(".dek3") && !fileName.EndsWith(".dek2"))
      {
        QuickMessage.Show("Deklarationsfilen verkar vara sparad i en nyare version av programmet. Den går inte att öppna i detta program.", "Fel vid öppnande av fil", QuickMessage.Type.OK, QuickMessage.Image.Error);
        return false;
      }

      // A null result passes the cast, but a non-null object that is not a List<object> makes the
      // cast throw.
      list = (List<object>)FileSerializer.Deserialize(fileName, true, false);

      if (list == null)
      {
        QuickMessage.Show("Filen verkar inte vara en deklarationsfil eller så har något gått fel när filen har sparats.", "Fel vid öppnande av fil", QuickMessage.Type.OK, QuickMessage.Image.Error);
        return false;
      }

      // list is overwritten with the converted result, so after a null here the caller's list is
      // null too.
      list = (List<object>)GetLoadList(list, false);

      if (list == null)
      {
        return false;
      }

      return true;
    }

    #endregion

    /// <summary>
    /// Clears the static LastFormOnLoaded reference, so the next form load is not treated as the
    /// same form as the previous one.
    /// </summary>
    public override void ResetLastFormLoaded()
    {
      WorksheetInit.GeneralFunctions.LastFormOnLoaded = null;
    }

    #region ExportSruEldaCheck

    /// <summary>
    /// Scans every file in the data folder named in the current user's registry. Each .dek3 file
    /// that loads is rewritten with ContainsFormForExportSRU set, and its last-write time is then
    /// put back. When forms exist but none pass OkToExportViaSRUELDA, the flag keeps the value
    /// loaded from the file, because it is set to false only when the form list is empty.
    /// </summary>
    public void CheckExportSruElda(bool showLoadDlg)
    {
      ModifyRegistry mr = new ModifyRegistry();
      mr.BaseRegistryKey = Microsoft.Win32.Registry.CurrentUser;

      mr.SubKey = @"Software\BL\BL Skatt\BL Skatt tax 2013\mappar\data";

      // The folder path comes from the "data" value, and Directory.GetFiles outside the try throws
      // if that path is missing or invalid.
      string rootPath = mr.Read("data");
      List<string> files = new List<string>(Directory.GetFiles(rootPath));

      // The progress dialog is sized by every file in the folder, including non-.dek3 files, so
      // each file moves the bar one step.
      if (showLoadDlg) LoadingDlg.Open(files.Count, false, "Kontrollerar filer");

      int count = 1;

      foreach (string file in files)
      {
        if (showLoadDlg) LoadingDlg.SetCurrentElement(count);
        count++;

        // Only .dek3 files are rewritten, and .dek2 files are skipped even though ImportFile
        // accepts them.
        if (file.EndsWith(".dek3"))
        {
          // Any exception while loading, saving or restoring the time is swallowed, so that file
          // is left as it was and the loop goes on with the next one.
          try
          {
            FileInfo info = new FileInfo(file);
            // The timestamp is captured before the rewrite so it can be restored afterwards, and
            // the scan does not change the file's visible modification time.
            DateTime dt = info.LastWriteTime;
            BasInfo tmpBasInfo = new BasInfo();
            FormModel tmpFormModel = new FormModel();
            WinSkattAppData tmpAppData = new WinSkattAppData();
            WinSkattDocSettings tmpDocSettings = new WinSkattDocSettings();
            TableModel tmpTableModel = new TableModel();
            List<ForetagSELVATO> tmpForetagSelvatoList = new List<ForetagSELVATO>();
            List<P_BILAGEHANTERARE.DeklarationObjects> tmpDekObjects = new List<P_BILAGEHANTERARE.DeklarationObjects>();

            if (GetObjectsFromFile(file,
                                   ref tmpBasInfo,
                                   ref tmpFormModel,
                                   ref tmpAppData,
                                   ref tmpDocSettings,
                                   ref tmpTableModel,
                                   ref tmpForetagSelvatoList,
                                   ref tmpDekObjects))
            {
              if (tmpFormModel.Formlist.Count == 0)
              {
                tmpAppData.ContainsFormForExportSRU = false;
              }
              else
              {
                for (int i = 0; i < tmpFormModel.Formlist.Count; i++)
                {
                  Form form = tmpFormModel.Formlist[i] as Form;

                  // The loop stops at the first form that qualifies, since one is enough to set
                  // the flag.
                  if (OkToExportViaSRUELDA(form.FormNo))
                  {
                    tmpAppData.ContainsFormForExportSRU = true;
                    break;
                  }
                }
              }

              SaveObjectsToFile(file,
                                tmpBasInfo,
                                tmpFormModel,
                                tmpAppData,
                                tmpDocSettings,
                                tmpTableModel,
                                tmpForetagSelvatoList,
                                tmpDekObjects);
              // Setting LastWriteTime after SaveObjectsToFile puts back the time captured above,
              // which the save itself would otherwise have changed.
              info.LastWriteTime = dt;
            }
          }
          catch { }
        }
      }

      if (showLoadDlg) LoadingDlg.ForceClose();
    }

    /// <summary>
    /// Reads a saved return in its fixed order: BasInfo, FormModel, app data, document settings and
    /// TableModel at indices 0 to 4. The SELVATO companies at index 5 and the declaration objects at
    /// index 6 are optional, so older files without them still load. Returns false only when
    /// deserialization yields null.
    /// </summary>
    public bool GetObjectsFromFile(string fileName,
                                   ref BasInfo tmpBasInfo,
                                   ref FormModel tmpFormModel,
                                   ref WinSkattAppData tmpAppData,
                                   ref WinSkattDocSettings tmpDocSettings,
                                   ref TableModel tmpTableModel,
                                   ref List<ForetagSELVATO> tmpForetagSelvatoList,
                                   ref List<P_BILAGEHANTERARE.DeklarationObjects> tmpDekObjects)
    {
      // The list is read as a whole, and indices 0 to 4 are accessed without a count check, so a
      // shorter list throws.
      List<object> dataList = (List<object>)FileSerializer.Deserialize(fileName, true, false);

      if (dataList == null) return false;

      tmpBasInfo.FromSaveList(dataList[0] as List<object>);
      tmpFormModel.FromSaveList(dataList[1] as List<object>);
      tmpAppData.FromSaveList(dataList[2] as List<object>);
      tmpDocSettings.FromSaveList(dataList[3] as List<object>);
      tmpTableModel.FromSaveList(dataList[4] as List<object>);

      if (dataList.Count > 5)
      {
        List<object> foretagSelvatoObjectList = dataList[5] as List<object>;

        // Each entry is passed to FromSaveList as a List<object>. The "~<~"/"~>~" marker strings
        // written by SaveObjectsToFile are read back as list bounds, not as entries.
        for (int i = 0; i < foretagSelvatoObjectList.Count; i++)
        {
          ForetagSELVATO tmpForetagSelvato = new ForetagSELVATO();
          tmpForetagSelvato.FromSaveList(foretagSelvatoObjectList[i] as List<object>);
          // Entries are appended to the caller's list rather than replacing it, so anything
          // already in it stays in front of the loaded companies.
          tmpForetagSelvatoList.Add(tmpForetagSelvato);
        }
      }

      if (dataList.Count > 6)
      {
        List<object> dekObjects = dataList[6] as List<object>;

        for (int i = 0; i < dekObjects.Count; i++)
        {
          P_BILAGEHANTERARE.DeklarationObjects tmpDekObject = new P_BILAGEHANTERARE.DeklarationObjects();
          tmpDekObject.FromSaveList(dekObjects[i] as List<object>);
          // As with the companies, declaration objects are appended to whatever the caller's list
          // already holds.
          tmpDekObjects.Add(tmpDekObject);
        }
      }

      return true;
    }

    /// <summary>
    /// Writes the seven parts in the same order GetObjectsFromFile reads them. Index 6 is always
    /// written, so a file saved here always carries both optional parts.
    /// </summary>
    public void SaveObjectsToFile(string fileName,
                                  BasInfo tmpBasInfo, 
                                  FormModel tmpFormModel, 
                                  WinSkattAppData tmpAppData,
                                  WinSkattDocSettings tmpDocSettings,
                                  TableModel tmpTableModel,
                                  List<ForetagSELVATO> tmpForetagSelvatoList,
                                  List<P_BILAGEHANTERARE.DeklarationObjects> tmpDekObjects)
    {
      List<object> tmpData = new List<object>();

      // Each part's GetAsSaveList result becomes one top-level entry, and its position is what
      // GetObjectsFromFile relies on.
      tmpData.Add((List<object>)tmpBasInfo.GetAsSaveList());
      tmpData.Add((List<object>)tmpFormModel.GetAsSaveList());
      tmpData.Add(tmpAppData.GetAsSaveList());
      tmpData.Add(tmpDocSettings.GetAsSaveList());
      tmpData.Add((List<object>)tmpTableModel.GetAsSaveList());

      List<object> foretagSelvatoObjectList = new List<object>();

      // With no SELVATO companies, the markers and an empty list are added as three separate
      // top-level items. With companies, the markers go inside the one list. The serializer
      // writes a list by its markers only, so both cases are read back as one list at index 5.
      if (tmpForetagSelvatoList.Count == 0)
      {
        tmpData.Add("~<~");
        tmpData.Add(foretagSelvatoObjectList);
        tmpData.Add("~>~");
      }
      else
      {
        foretagSelvatoObjectList.Add("~<~");

        for (int i = 0; i < tmpForetagSelvatoList.Count; i++)
        {
          foretagSelvatoObjectList.Add(tmpForetagSelvatoList[i].GetAsSaveList());
        }

        foretagSelvatoObjectList.Add("~>~");
        tmpData.Add(foretagSelvatoObjectList);
      }

      List<object> dekObjectsList = new List<object>();

      // The declaration objects are always wrapped in markers inside one list, even when there are
      // none, unlike the SELVATO branch above.
      dekObjectsList.Add("~<~");
      for (int i = 0; i < tmpDekObjects.Count; i++)
      {
        dekObjectsList.Add(tmpDekObjects[i].GetAsSaveList());
      }
      dekObjectsList.Add("~>~");
      tmpData.Add(dekObjectsList);

      FileSerializer.Serialize(fileName, tmpData);
    }    

    /// <summary>
    /// Returns true only for the form numbers listed in the condition, and false for every other
    /// number. CheckExportSruElda uses it to decide the export flag, so a form that should count
    /// for SRU export must be added here.
    /// </summary>
    public bool OkToExportViaSRUELDA(long formNo)
    {
      bool retur = false;

      if (formNo == WinSkattForms.BL_INK1_137 ||
          formNo == WinSkattForms.BL_INK1_136 ||
          formNo == WinSkattForms.BL_K10_203 ||
          formNo == WinSkattForms.BL_K11_202 ||
          formNo == WinSkattForms.BL_K12_204 ||
          formNo == WinSkattForms.BL_K4_191 ||
          formNo == WinSkattForms.BL_N3A_B_141 ||
          formNo == WinSkattForms.GM_4K10_209 ||
          formNo == WinSkattForms.BL_K7_196 ||
          formNo == WinSkattForms.BL_K9_197 ||
          formNo == WinSkattForms.I_226_250 ||
          formNo == WinSkattForms.Blankett_2001_186 ||
          formNo == WinSkattForms.Blankett_2003_189 ||
          formNo == WinSkattForms.BL_K10_205 ||
          formNo == WinSkattForms.BL_K10_R_207 ||
          formNo == WinSkattForms.BL_INK1_145 ||
          formNo == WinSkattForms.BL_INK1bilaga_187 ||
          formNo == WinSkattForms.BL_INK1bilaga_188 ||
          formNo == WinSkattForms.BL_N3A_B_194 ||
          formNo == WinSkattForms.BL_N3A_B_235 ||
          formNo == WinSkattForms.Fastighetsbilaga_221_220 ||
          formNo == WinSkattForms.Fastighetsbilaga_221_240 ||
          formNo == WinSkattForms.N3A_E_225 ||
          formNo == WinSkattForms.BL_K4_180 ||
          formNo == WinSkattForms.L3A_195 ||
          formNo == WinSkattForms.M_115 ||
          formNo == WinSkattForms.Blankett_2013_245 ||
          formNo == WinSkattForms.BL_3115_206 ||
          formNo == WinSkattForms.BL_Kb_227 ||
          formNo == WinSkattForms.Foretagsbilaga_120 ||
          formNo == WinSkattForms.BL_K60_210 ||
          formNo == WinSkattForms.K14_126
      )
      {
        retur = true;
      }

      return retur;
    }

    #endregion

    #region ImportToK10FromSELVATO

    /// <summary>
    /// Copies a SELVATO dividend calculation into the active K10 (form 205). Nothing happens without
    /// an active form or if the user declines the first question. Answering yes overwrites pages
    /// 205000 to 205015.
    /// </summary>
    public void ImportToK10FromSELVATO(ForetagSELVATO foretagSELVATO)
    {
      // With no active form the method returns without asking anything.
      if (Instance.ActiveForm != null)
      {
        DataTable dataTable = foretagSELVATO.TableModel.GetTable("SelvatoUtdelningsBerakning");
        // Field reads and writes on the K10 pass this number to pick the active instance, while
        // the checkbox calls below take none.
        long currentMultNo = Instance.ActiveForm.MultNo;
        string orgNrOriginal = "";
        string lonOrg1 = "";
        string lonOrg2 = "";
        string lonOrg3 = "";
        // It stays 0 unless field 205000090 had text, and it is written back after the clear in
        // both cases.
        double sprutUtanForutKupUtan = 0;

        bool overideOrgNr = false;

        if (QuickMessage.Show("Vill du skriva över befintliga K10? Annars avbryts importen.",
                              "Import från Fåab",
                              QuickMessage.Type.YesNo, QuickMessage.Image.Question) == QuickMessage.ReturnValue.Yes)
        {
          string orgNrFromSelvatoImport = foretagSELVATO.OrgNr;

          // The current organisation number is read before the pages are cleared, so it can be
          // written back when the SELVATO value is not taken.
          orgNrOriginal = Instance.ActiveForm.GetXField(205000006, currentMultNo);

          if (orgNrOriginal != orgNrFromSelvatoImport)
          {
            // An empty SELVATO number never overrides. Only a non-empty, different number asks the
            // user.
            if (orgNrFromSelvatoImport == "")
            {
              QuickMessage.Show("Organisationsnummer saknas i Fåab, organisationsnummer lämnas kvar på K10");
            }
            else
            {
              if (QuickMessage.Show("Organisationsnummer skiljer mellan K10 och Fåab? Vill du läsa in organistionsnummer från Fåab?",
                              "Import från Fåab",
                              QuickMessage.Type.YesNo, QuickMessage.Image.Question) == QuickMessage.ReturnValue.Yes)
              {
                overideOrgNr = true;
              }
            }
          }

          // The three page 4 organisation numbers are kept only when at least one is filled in and
          // the user says yes. Otherwise they are lost when page 205015 is cleared.
          if (Instance.ActiveForm.GetXField(205015020, currentMultNo) != "" ||
              Instance.ActiveForm.GetXField(205015021, currentMultNo) != "" ||
              Instance.ActiveForm.GetXField(205015022, currentMultNo) != "")
          {
            if (QuickMessage.Show("Vill du behålla organisationsnumren på sidan 4 då löneuttag gjorts i dotterföretag?",
                "Import från Fåab",
                QuickMessage.Type.YesNo, QuickMessage.Image.Question) == QuickMessage.ReturnValue.Yes)
            {
              lonOrg1 = Instance.ActiveForm.GetXField(205015020, currentMultNo);
              lonOrg2 = Instance.ActiveForm.GetXField(205015021, currentMultNo);
              lonOrg3 = Instance.ActiveForm.GetXField(205015022, currentMultNo);
            }
          }

          // The test is on the field's text, but the kept value is read back as a number with
          // GetField.
          if (Instance.ActiveForm.GetXField(205000090, currentMultNo) != "")
          {
            QuickMessage.Show("Du har angett under Grunddata att det finns utdelning som tjänstebeskattats hos närstående. " +
                              "Kontrollera att beloppet stämmer.");

            sprutUtanForutKupUtan = Instance.ActiveForm.GetField(205000090, currentMultNo);
          }

          // The four pages are cleared only after every value to keep has been read above. Moving
          // the clear earlier would make those reads return cleared fields.
          base.FormModel.GetForm(205, currentMultNo).GetPage(205000).ClearFields();
          base.FormModel.GetForm(205, currentMultNo).GetPage(205005).ClearFields();
          base.FormModel.GetForm(205, currentMultNo).GetPage(205010).ClearFields();
          base.FormModel.GetForm(205, currentMultNo).GetPage(205015).ClearFields();

          Instance.ActiveForm.SetField(205000090, sprutUtanForutKupUtan, currentMultNo);

          // The kept numbers go back only if at least one is non-empty. An empty string here means
          // the user declined or none was filled in.
          if (lonOrg1 != "" || lonOrg2 != "" || lonOrg3 != "")
          {
            Instance.ActiveForm.SetField(205015020, lonOrg1, currentMultNo);
            Instance.ActiveForm.SetField(205015021, lonOrg2, currentMultNo);
            Instance.ActiveForm.SetField(205015022, lonOrg3, currentMultNo);
          }



          // Regel decides the checkboxes. "F" and "H" set different combinations, and any other
          // value sets none of them here.
          if (foretagSELVATO.Regel == "F")
          {
            Instance.ActiveForm.SetCheckBoxStatus(205000920, true);
            Instance.ActiveForm.SetCheckBoxStatus(205000007, true);
            Instance.ActiveForm.SetCheckBoxStatus(205000008, false);
          }
          else if (foretagSELVATO.Regel == "H")
          {
            Instance.ActiveForm.SetCheckBoxStatus(205000920, true);
            Instance.ActiveForm.SetCheckBoxStatus(205000921, true);
            Instance.ActiveForm.SetCheckBoxStatus(205000007, false);
            Instance.ActiveForm.SetCheckBoxStatus(205000008, true);
          }

          // The company name is always taken from SELVATO, while the organisation number follows
          // the choice made earlier.
          Instance.ActiveForm.SetField(205000005, foretagSELVATO.Namn, currentMultNo);

          if (overideOrgNr)
          {
            Instance.ActiveForm.SetField(205000006, foretagSELVATO.OrgNr, currentMultNo);
          }
          else
          {
            Instance.ActiveForm.SetField(205000006, orgNrOriginal, currentMultNo);
          }

          // When several rows share a year, later rows overwrite earlier ones, so the last match
          // for each year is used. hasRow2 is true exactly when row2 is set.
          DataRow row1 = null;
          DataRow row2 = null;
          bool hasRow2 = false;

          #region Gets row1, row2 from the dividend calculation and sets the K10 fields.

          for (int i = 0; i < dataTable.Rows.Count; i++)
          {
            DataRow row = dataTable.Rows[i];

            int year = 0;
            // A DBNull cell passes the null test but gives an empty string, so TryParse fails and
            // the row is skipped.
            if (row[1] != null && int.TryParse(row[1].ToString(), out year))
            {
              if (year == int.Parse("2012"))
              {
                row1 = row;
              }
              if (year == int.Parse("2013"))
              {
                row2 = row;
                hasRow2 = true;
              }
            }
          }

          // Fields from the calculation are set only when both a 2012 and a 2013 row exist.
          if (hasRow2 && row1 != null)
          {
            Instance.ActiveForm.SetCheckBoxStatus(205000917, true);
            Instance.ActiveForm.SetCheckBoxStatus(205005918, true);

            // Column 15 of the 2012 row is written both to 205000907 and to 205000010.
            Instance.ActiveForm.SetField(205000907, row1[15], currentMultNo);
            Instance.ActiveForm.SetField(205000905, row2[15], currentMultNo);

            Instance.ActiveForm.SetField(205000010, row1[15], currentMultNo);
            Instance.ActiveForm.SetField(205000011, row1[16], currentMultNo);
            Instance.ActiveForm.SetField(205000306, row1[3], currentMultNo);
            Instance.ActiveForm.SetField(205000015, row1[2], currentMultNo);
            Instance.ActiveForm.SetField(205000020, row1[8], currentMultNo);

            // Field 774090152 of the SELVATO form instance is copied only when it is neither empty
            // nor "0", so a zero never overwrites the cleared K10 field.
            if (Instance.AnyForm.GetXField(774090152, foretagSELVATO.MultNo) != "" &&
                Instance.AnyForm.GetXField(774090152, foretagSELVATO.MultNo) != "0")
            {
              Instance.ActiveForm.SetField(205015002, Instance.AnyForm.GetXField(774090152, foretagSELVATO.MultNo), currentMultNo);
            }

            // These values are read through AnyForm using the SELVATO company's MultNo, not the
            // K10's, and are written to the active K10.
            Instance.ActiveForm.SetField(205015010, Instance.AnyForm.GetField(774090039, foretagSELVATO.MultNo), currentMultNo);
            Instance.ActiveForm.SetField(205015011, Instance.AnyForm.GetField(774090050, foretagSELVATO.MultNo), currentMultNo);
            Instance.ActiveForm.SetField(205015120, CTMath.PosValue(Instance.AnyForm.GetField(774090052, foretagSELVATO.MultNo) - Instance.AnyForm.GetField(774090002, foretagSELVATO.MultNo)), currentMultNo);
            Instance.ActiveForm.SetField(205015124, Instance.AnyForm.GetField(774090011, foretagSELVATO.MultNo), currentMultNo);
            Instance.ActiveForm.SetField(205015141, Instance.AnyForm.GetField(774090015, foretagSELVATO.MultNo), currentMultNo);
            Instance.ActiveForm.SetField(205015142, Instance.AnyForm.GetField(774090016, foretagSELVATO.MultNo), currentMultNo);
            Instance.ActiveForm.SetField(205015150, Instance.AnyForm.GetField(774090131, foretagSELVATO.MultNo), currentMultNo);
            Instance.ActiveForm.SetField(205015151, Instance.AnyForm.GetField(774090132, foretagSELVATO.MultNo), currentMultNo);
            Instance.ActiveForm.SetField(205015157, Instance.AnyForm.GetField(774090136, foretagSELVATO.MultNo), currentMultNo);
            Instance.ActiveForm.SetField(205015158, Instance.AnyForm.GetField(774090137, foretagSELVATO.MultNo), currentMultNo);


            // Column 15 must hold boxed double values in both rows, because unboxing any other
            // type here throws InvalidCastException.
            if ((double)row2[15] < (double)row1[15])
            {
              QuickMessage.Show("Kapitalvinstberäkningen på sidan 3 måste fyllas i manuellt.");
            }
          }
          #endregion

          // These three calls run after every write, even when no calculation rows matched, so the
          // cleared and refilled form is processed and its controls refreshed once.
          Instance.ActiveForm.GrunddataK10();
          Instance.ActiveForm.PreProcessForm();
          Instance.ActiveForm.UpdateCtrls();
        }
      }
    }

    #endregion

    #region Singleton

    /// <summary>
    /// Created on the first read of Instance and kept for the life of the process.
    /// </summary>
    private static WinSkattMain instance = null;
    public static WinSkattMain Instance
    {
      get
      {
        if (instance == null)
        {
          // Assigning MainCore.Instance right after creation makes base-class code that uses
          // MainCore.Instance see this same object.
          instance = new WinSkattMain();
          MainCore.Instance = instance;
        }

        return instance;
      }
    }

    #endregion

    #region Property

    /// <summary>
    /// Static and lazily created with arguments (0, 0). Setting it to null makes the next get build
    /// a new worksheet.
    /// </summary>
    private static CommonWinSkattFunctions.WinSkattFormWorksheet anyForm = null;
    public CommonWinSkattFunctions.WinSkattFormWorksheet AnyForm
    {
      get
      {
        if (anyForm == null)
        {
          anyForm = new CommonWinSkattFunctions.WinSkattFormWorksheet(0, 0);
        }
        return anyForm;
      }
      set
      {
        anyForm = value;
      }
    }

    /// <summary>
    /// Can be null. ImportToK10FromSELVATO checks for that before touching the form.
    /// </summary>
    public CommonWinSkattFunctions.WinSkattForm ActiveForm
    {
      get
      {
        return activeForm;
      }
      set
      {
        activeForm = value;
      }
    }

    public CommonWinSkattFunctions.WinSkattForm ActiveFormDialog
    {
      get
      {
        return activeFormDialog;
      }
      set
      {
        activeFormDialog = value;
      }
    }

    public List<object> SaveList
    {
      get
      {
        return saveList;
      }
      set
      {
        saveList = value;
      }
    }

    /// <summary>
    /// Hides the base member but reads and writes the same base.TableModel, so both views of the
    /// object share one table model.
    /// </summary>
    public new TableModel TableModel
    {
      get { return base.TableModel; }
      set { base.TableModel = value; }
    }

    /// <summary>
    /// Forwards to the static MainCore.IsDirty, so the dirty state is shared and not held per
    /// object.
    /// </summary>
    public new bool IsDirty
    {
      get { return MainCore.IsDirty; }
      set { MainCore.IsDirty = value; }
    }

    public bool DifferenceBasuppgifter
    {
      get { return differenceBasuppgifter; }
      set { differenceBasuppgifter = value; }
    }

    #region Imports

    /// <summary>
    /// Read-only here. Only the field behind it can change what this returns.
    /// </summary>
    public static CoreImportExport.SIE.SieKontoImport SieImport
    {
      get { return sieImport; }
    }

    /// <summary>
    /// The SRU and securities tables below are plain wrappers, and whatever table is assigned is
    /// returned unchanged.
    /// </summary>
    public DataTable SruIndelning
    {
      get { return _sruIndelning; }
      set { _sruIndelning = value; }
    }

    public DataTable SruKontroll
    {
      get { return _sruKontroll; }
      set { _sruKontroll = value; }
    }

    public DataTable Vardepapper
    {
      get { return _vardepapper; }
      set { _vardepapper = value; }
    }

    /// <summary>
    /// GetFprisForShare and MakeK4Table get their transaction data from the table model, not from
    /// this property.
    /// </summary>
    public DataTable Transaktioner
    {
      get { return _transaktioner; }
      set { _transaktioner = value; }
    }

    public DataTable TransaktionerHistorik
    {
      get { return _transaktionerHistorik; }
      set { _transaktionerHistorik = value; }
    }

    public DataTable Depa
    {
      get { return _depa; }
      set { _depa = value; }
    }

    #endregion

    #region Guides

    /// <summary>
    /// ImportToK10FromSELVATO takes its company as an argument and does not read this property.
    /// </summary>
    public WinSkattSelvato.ForetagSELVATO ActiveForetagSELVATO
    {
      get { return activeForetagSELVATO; }
      set { activeForetagSELVATO = value; }
    }

    public WinSkatt.Guides.NyFåab.GuideNyFåab GuideSelvato
    {
      get { return _wgSelvato; }
      set { _wgSelvato = value; }
    }

    #region K4 Dialog

    public WinSkattDialogs.K4_DLG ActiveK4Dialog
    {
      get { return _activeK4Dialog; }
      set { _activeK4Dialog = value; }
    }

    /// <summary>
    /// A flag set and cleared by the code that opens and closes the K4 dialog. Nothing here updates
    /// it by itself.
    /// </summary>
    public bool IsK4DialogOpen
    {
      get { return isK4DialogOpen; }
      set { isK4DialogOpen = value; }
    }

    #endregion 

    #endregion

    #region Transaktioner dialog

    public bool PreviewDLGisOpen
    {
      get { return previewDLGisOpen; }
      set { previewDLGisOpen = value; }
    }

    #endregion

    #region Delete Observations

    public bool ShowDeleteWarningK4
    {
      get { return showDeleteWarningK4; }
      set { showDeleteWarningK4 = value; }
    }

    #endregion

    #region Skattemodulen dialog

    /// <summary>
    /// Wraps IsSkatteberakningDialogOpen under a different name, so both names report the same
    /// flag.
    /// </summary>
    public bool SkatteberakningDialogOpen
    {
      get { return IsSkatteberakningDialogOpen; }
      set { IsSkatteberakningDialogOpen = value; }
    }

    public SkatteberakningMain.Skatteberakning TestSkatteBerakning
    {
      get { return _testSkatteBerakning; }
      set { _testSkatteBerakning = value; }
    }

    #endregion

    #region AutoBackup

    public bool AutoBackupEnabled
    {
      get { return autoBackupEnabled; }
      set { autoBackupEnabled = value; }
    }

    #endregion 

    /// <summary>
    /// Replacing the list through this setter swaps the static list for every WinSkattMain object.
    /// </summary>
    public List<WinSkattDialogs.PreviewDialog> PreviewDlgList
    {
      get { return previewDlgList; }
      set { previewDlgList = value; }
    }

    /// <summary>
    /// Reads and writes the static clientLockedExternally declared at the top of the class.
    /// </summary>
    public bool ClientLockedExternally
    {
      get { return clientLockedExternally; }
      set { clientLockedExternally = value; }
    }

    /// <summary>
    /// Static and starts as an empty string, so the focus field is shared process-wide.
    /// </summary>
    private static string focusField = "";
    public string FocusField
    {
      get { return focusField; }
      set { focusField = value; }
    }

    public MainCore.WorksheetAppearanceEnum SavedWorksheetAppearance
    {
      get { return savedWorksheetAppearance; }
      set { savedWorksheetAppearance = value; }
    }

    public int RenderingTier
    {
      get { return renderingTier; }
      set { renderingTier = value; }
    }

    /// <summary>
    /// Static and starts false. The flag is shared by every object, not per window.
    /// </summary>
    private static bool _updateActiveForm = false;
    public bool UpdateActiveForm
    {
      get { return _updateActiveForm; }
      set { _updateActiveForm = value; }
    }

    #region FåabImport

    public List<WinSkattSelvato.ForetagSELVATO> ForetagListSELVATO
    {
      get { return foretagListSELVATO; }
      set { foretagListSELVATO = value; }
    }

    #endregion

    /// <summary>
    /// These auto-properties are null until assigned and have no lazy creation, so callers must set
    /// a list before using it.
    /// </summary>
    public ArrayList _arrayAvskrivningsbilagor
      { get; set; }
    public ArrayList _arrayAvskrivningsbilagor1
      { get; set; }
    public ArrayList _arrayBerakningsbilagor
      { get; set; }
    public ArrayList _arrayBerakningsbilagor1
      { get; set; }
    public ArrayList _arrayBerakningsbilagor2
      { get; set; }
    public ArrayList _arrayBerakningsbilagor3
      { get; set; }
    public ArrayList _arrayBerakningsbilagor4
      { get; set; }
    public ArrayList _arrayBerakningsbilagor5
      { get; set; }
    public ArrayList _arrayBerakningsbilagor6
      { get; set; }
    public ArrayList _arrayBerakningsbilagor7
      { get; set; }
    public ArrayList _arrayBerakningsbilagor8
      { get; set; }
    public ArrayList _arrayBerakningsbilagor9
      { get; set; }
    public ArrayList _arrayForberedandeDeklaration
      { get; set; }
    public ArrayList _arrayForberedandeDeklaration1
      { get; set; }
    public ArrayList _arrayHuvudblanketter
      { get; set; }
    public ArrayList _arrayHuvudblanketter1
      { get; set; }
    public ArrayList _arrayHuvudblanketter2
      { get; set; }
    public ArrayList _arrayHuvudblanketter3
      { get; set; }
    public ArrayList _arrayHuvudblanketter4
      { get; set; }
    public ArrayList _arrayKapital
      { get; set; }
    public ArrayList _arrayKapital1
      { get; set; }
    public ArrayList _arrayKapital2
      { get; set; }
    public ArrayList _arrayKapital3
      { get; set; }
    public ArrayList _arrayKapital4
      { get; set; }
    public ArrayList _arrayKapital5
      { get; set; }
    public ArrayList _arrayKapital6
      { get; set; }
    public ArrayList _arrayKapital7
      { get; set; }
    public ArrayList _arrayNaringsverksamhet
      { get; set; }
    public ArrayList _arrayNaringsverksamhet1
      { get; set; }
    public ArrayList _arrayNaringsverksamhet2
      { get; set; }
    public ArrayList _arrayNaringsverksamhet3
      { get; set; }
    public ArrayList _arrayNaringsverksamhet4
      { get; set; }
    public ArrayList _arrayNaringsverksamhet5
      { get; set; }
    public ArrayList _arrayNaringsverksamhet6
      { get; set; }
    public ArrayList _arrayTjanst
      { get; set; }
    public ArrayList _arrayTjanst1
      { get; set; }
    public ArrayList _arrayOvriga
      { get; set; }
    public ArrayList _arrayOvriga1
      { get; set; }
    public ArrayList _arrayOvriga2
      { get; set; }
    public ArrayList _arrayOvriga3
      { get; set; }
    public ArrayList _arrayOvriga4
      { get; set; }
    public ArrayList _arrayOvriga5
      { get; set; }
    public ArrayList _arrayOvriga6
      { get; set; }
    public ArrayList _arrayOvriga7
      { get; set; }
    public ArrayList _arrayPreliminar
      { get; set; }
    public ArrayList _arrayPreliminar1
      { get; set; }
    public ArrayList _arrayPreliminar2
      { get; set; }
    public ArrayList _arrayPreliminar3
      { get; set; }
    public ArrayList _arrayPreliminar4
      { get; set; }
    public ArrayList _arraySelvatoSimulering
      { get; set; }
    public ArrayList _arraySelvatoSimulering1
      { get; set; }
    public ArrayList _faultyAccountSize
      { get; set; }
    /// <summary>
    /// Also null until assigned, unlike focusField, which starts as an empty string.
    /// </summary>
    public String _faultyAccountSizeString
      { get; set; }
    public ArrayList _checkSRU
      { get; set; }
    public ArrayList _checkSIE
      { get; set; }
    public ArrayList _checkSELVATO
      { get; set; }
    

    /// <summary>
    /// Plain wrapper, and the list assigned is returned as is with no copy made here.
    /// </summary>
    public List<string> ListBilagorInMenues
    {
      get { return _listBilagorInMenues; }
      set { _listBilagorInMenues = value; }
    }     

    #endregion
  }
}
