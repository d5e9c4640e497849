/*
 * Exports the basic details of each saved client file in a data folder into one
 * semicolon-separated text file, and imports a .pg file picked by the user. ExportAllBasuppgifter
 * finds the data folder through the registry and empties a Basuppgifter subfolder. It then
 * deserializes each .dek3 file and passes its BasInfo and app data to ExportBasUppgifter, which
 * appends one line per client to the shared export file. Once the loop ends, the whole export file
 * is read back, XOR-transformed character by character with a one-character key and written over
 * itself. ImportPG lets the user pick a .pg file, calls Close on the current instance and loads
 * the picked file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Microsoft.Win32;
using CoreMain;
using CoreMainForm;
using CoreSharedResources.Dialogs;
using CoreUtilities;
using CoreInfo;
using CoreFileSerializer;
using CoreWarningManager;
using WinSkattInfo;

namespace WinSkattMainClass
{
    public partial class WinSkattMain : MainCore
    {
        /// <summary>
        /// Exporterar alla basuppgifter i en fil som senare kan importeras i wk, eller på annan dator.
        /// </summary>
        public void ExportAllBasuppgifter()
        {
            try
            {
                // The data folder is read from a value under the current user's registry hive, and
                // every path below is built from it.
                var modReg = new ModifyRegistry();
                modReg.BaseRegistryKey = Microsoft.Win32.Registry.CurrentUser;
                modReg.SubKey = @"Software\BL\BL Skatt\BL Skatt tax 2013\mappar\data";
                string dataFolder = modReg.Read("data");
                string saveFilePath = dataFolder + "\\Basuppgifter\\exportList.dek3e";
                // The Basuppgifter folder is deleted with its contents and then recreated because
                // ExportBasUppgifter opens the export file in append mode. Without this, a file
                // left from an earlier run would get new lines added after the old ones.
                if (Directory.Exists(dataFolder + "\\Basuppgifter"))
                {
                    Directory.Delete(dataFolder + "\\Basuppgifter", true);
                }

                Directory.CreateDirectory(dataFolder + "\\Basuppgifter");
                // GetFiles lists only the top level of the data folder, so the export file inside
                // Basuppgifter is never picked up. The progress total counts every file found
                // there, not just the .dek3 ones.
                string[] filer = Directory.GetFiles(dataFolder);
                LoadingDlg.Open(100, false, "Exporterar...");
                LoadingDlg.NumberOfElements = filer.Length;
                int exportedCount = 0;
                foreach (string item in filer)
                {
                    // Only names ending in .dek3 are read. Any other file, a .dek3e included, is
                    // skipped but still counts toward the progress total.
                    if (item.EndsWith(".dek3"))
                    {
                        // The saved list holds BasInfo at index 0 and the app data at index 2, and
                        // both are read after the check below.
                        List<object> list = FileSerializer.Deserialize(item, true);
                        // A null result or a list of fewer than three entries is skipped silently,
                        // since reading index 2 would fail.
                        if (list != null && list.Count > 2)
                        {
                            BasInfo basInfo = new BasInfo();
                            basInfo.FromSaveList(list[0] as List<object>);
                            WinSkattAppData winSkattAppData = new WinSkattAppData();
                            winSkattAppData.FromSaveList(list[2] as List<object>);
                            bool written = true;
                            if (basInfo != null && winSkattAppData != null)
                            {
                                // The post-increment passes the count before this file, so the
                                // first file shows as element 0. exportedCount ends as the number
                                // of files handed to ExportBasUppgifter.
                                LoadingDlg.SetCurrentElement(exportedCount++);
                                // ExportBasUppgifter returns true both when it writes a line and
                                // when it skips a client whose person number fails validation.
                                // Only an exception inside it makes it return false and stop this
                                // loop.
                                written = ExportBasUppgifter(saveFilePath, basInfo, winSkattAppData);
                            }

                            // On false the method returns at once: ExportBasUppgifter has already
                            // shown its error and closed the loading dialog. The export file stays
                            // as written so far, without the character transform below.
                            if (!written)
                            {
                                return;
                            }
                        }
                    }
                }

                // No file reached ExportBasUppgifter, so the dialog is closed and the user is told
                // there is nothing to export. No transform is run.
                if (exportedCount == 0)
                {
                    LoadingDlg.ForceClose();
                    Mouse.SetCursor(Cursors.Arrow);
                    QuickMessage.Show("Inga filer att exportera!", "Export basuppgifter", QuickMessage.Type.OK, QuickMessage.Image.Information);
                    return;
                }

                // The whole export file is read into one string so that every line can be
                // transformed in a single pass.
                StreamReader streamReader = new StreamReader(saveFilePath, System.Text.Encoding.GetEncoding("windows-1252"));
                string content = streamReader.ReadToEnd();
                streamReader.Close();
                System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
                // With a one-character key, keyIndex is incremented to 1 after each character,
                // which reaches length 1, so it resets to 0. As a result every transformed
                // character is XORed with 'k' (0x6B).
                string key = "k";
                int length = key.Length;
                int keyIndex = 0;
                for (int j = 0; j < content.Length; j++)
                {
                    char c = content[j];
                    // Example: 'b' is 0x62, and 0x62 ^ 0x6B = 0x09, a tab, so a 'b' in the file is
                    // written out as a tab.
                    char c2 = (char)(content[j] ^ key[keyIndex]);
                    // These characters, and any character above 127 such as ¤ or å, are copied
                    // unchanged. 'k' is among them, so the XOR never turns it into character 0.
                    if (content[j] == 'f' || content[j] == 'k' || content[j] == 'K' || content[j] == ' ' || content[j] == 'a' || content[j] == '"' || content[j] == 'q' || content[j] == 'w' || content[j] == 'I' || content[j] > 127)
                    {
                        stringBuilder.Append(c);
                    }
                    else if (content[j] == '\r' || content[j] == '\n')
                    {
                        // Carriage returns and line feeds are kept, so the one-record-per-line
                        // layout survives the transform.
                        stringBuilder.Append(c);
                    }
                    else
                    {
                        stringBuilder.Append(c2);
                    }

                    // Moves to the next key character and wraps to the start at the end of the
                    // key.
                    keyIndex = ((++keyIndex >= length) ? 0 : keyIndex);
                }

                // The file is read and written back as windows-1252, the code page it was written
                // in, so characters such as the ¤ line-break marker come through unchanged.
                StreamWriter streamWriter = new StreamWriter(saveFilePath, false, System.Text.Encoding.GetEncoding("windows-1252"));
                // The writer was opened with append set to false, so the transformed text replaces
                // the file's content instead of following it.
                streamWriter.Write(stringBuilder);
                streamWriter.Close();
                // The dialog and cursor are reset only after the rewrite, so the success message
                // appears once the file is complete.
                LoadingDlg.ForceClose();
                Mouse.SetCursor(Cursors.Arrow);
                modReg.Write("", dataFolder);
                QuickMessage.Show("Exporten av basuppgifter är klar!", "Export", QuickMessage.Type.OK);
            }
            catch (Exception)
            {
                // Any exception from the folder handling, the export loop, the read or the rewrite
                // ends here. The dialog is closed, the cursor restored and a generic error shown,
                // and whatever is already on disk stays there.
                LoadingDlg.ForceClose();
                Mouse.SetCursor(Cursors.Arrow);
                QuickMessage.Show("Fel vid export av basuppgifter!", "Export", QuickMessage.Type.OK);
            }
        }

        /// <summary>
        /// Exporterar alla basuppgifter som senare kan importeras i winskatt, eller på annan dator.
        /// Exporterar BasInfo och AppData till en fil.
        /// </summary>
        /// <param name="filNamn">Filnamnet som ska exporteras till.</param>
        /// <param name="BasInfo">Basuppgifterna som ska exporteras.</param>
        /// <param name="AppData">Kompletteringsuppgifterna som ska exporteras.</param>
        /// <returns>Returnerar true ifall det lyckades annars false.</returns>
        public bool ExportBasUppgifter(string filNamn = "", BasInfo BasInfo = null, AppData AppData = null)
        {
            bool retval = true;
            try
            {
                new ModifyRegistry();
                string returnFolder = "";
                // With no file name given, the target is a .bok3e file named after FileName, in a
                // Basuppgifter folder next to it. An existing copy is deleted first so that only
                // this record ends up in it. A name passed in by the caller is appended to as it
                // is.
                if (filNamn == "")
                {
                    returnFolder = Path.GetDirectoryName(FileName);
                    if (!Directory.Exists(returnFolder + "\\Basuppgifter"))
                    {
                        Directory.CreateDirectory(returnFolder + "\\Basuppgifter");
                    }

                    filNamn = Path.GetDirectoryName(FileName) + "\\Basuppgifter\\" + Path.GetFileNameWithoutExtension(FileName) + ".bok3e";
                    if (File.Exists(filNamn))
                    {
                        File.Delete(filNamn);
                    }
                }

                var mainForm = new MainForm();
                // A client whose person number fails ValidatePersonNumber or is not exactly 11
                // characters long is skipped without writing. The method still returns true, so
                // the caller goes on with the next file.
                if (!mainForm.ValidatePersonNumber(BasInfo.PersonNo) || BasInfo.PersonNo.Length != 11)
                {
                    return retval;
                }

                // Each field is written as its value followed by ';', or as "Null;" when a string
                // is empty or a number is exactly 0.0. The fields follow the fixed order below, so
                // adding, removing or reordering one write shifts every later field.
                string fieldEnd = ";";
                string emptyField = "Null;";
                if (filNamn != "")
                {
                    Mouse.SetCursor(Cursors.Wait);
                    // Append mode lets ExportAllBasuppgifter collect one line per client in a
                    // single file, which that caller clears first.
                    StreamWriter streamWriter = new StreamWriter(filNamn, true, System.Text.Encoding.GetEncoding("windows-1252"));
                    streamWriter.Write((BasInfo.Name != "") ? (BasInfo.Name + fieldEnd) : emptyField);
                    streamWriter.Write((BasInfo.PersonNo != "") ? (BasInfo.PersonNo + fieldEnd) : emptyField);
                    streamWriter.Write((BasInfo.StreetAdress != "") ? (BasInfo.StreetAdress + fieldEnd) : emptyField);
                    streamWriter.Write((BasInfo.COadress != "") ? (BasInfo.COadress + fieldEnd) : emptyField);
                    streamWriter.Write((BasInfo.ZipCode != "") ? (BasInfo.ZipCode + fieldEnd) : emptyField);
                    streamWriter.Write((BasInfo.City != "") ? (BasInfo.City + fieldEnd) : emptyField);
                    streamWriter.Write((BasInfo.TelephoneNo != "") ? (BasInfo.TelephoneNo + fieldEnd) : emptyField);
                    streamWriter.Write((BasInfo.TelephoneNoArb != "") ? (BasInfo.TelephoneNoArb + fieldEnd) : emptyField);
                    streamWriter.Write((BasInfo.CustomNo != "") ? (BasInfo.CustomNo + fieldEnd) : emptyField);
                    streamWriter.Write((BasInfo.Country != "") ? (BasInfo.Country + fieldEnd) : emptyField);
                    streamWriter.Write((BasInfo.Sate != "") ? (BasInfo.Sate + fieldEnd) : emptyField);
                    streamWriter.Write((BasInfo.Signatory != "") ? (BasInfo.Signatory + fieldEnd) : emptyField);
                    // Double fields such as DodsAr become text through string concatenation, which
                    // formats with the current culture, so a decimal comma can appear. A value of
                    // exactly 0.0 becomes "Null;".
                    streamWriter.Write((BasInfo.DodsAr != 0.0) ? (BasInfo.DodsAr + fieldEnd) : emptyField);
                    // A line feed would split the record across lines, so each '\n' is replaced
                    // with '¤'. This changes Comments on the passed BasInfo object itself. Only
                    // '\n' is replaced.
                    if (BasInfo.Comments.Contains("\n"))
                    {
                        BasInfo.Comments = BasInfo.Comments.Replace('\n', '¤');
                    }

                    streamWriter.Write((BasInfo.Comments != "") ? (BasInfo.Comments + fieldEnd) : emptyField);
                    // The cast throws InvalidCastException if AppData is another AppData type.
                    // That exception, like one from a null BasInfo, lands in the catch and makes
                    // the method return false.
                    WinSkattAppData winSkattAppData = (WinSkattAppData)AppData;
                    streamWriter.Write(winSkattAppData.MedlemISvenskaKyrkan ? ("1" + fieldEnd) : ("0" + fieldEnd));
                    streamWriter.Write(winSkattAppData.UseEgenKommunalSkatt ? ("1" + fieldEnd) : ("0" + fieldEnd));
                    streamWriter.Write((winSkattAppData.LkfKod != "") ? (winSkattAppData.LkfKod + fieldEnd) : emptyField);
                    streamWriter.Write((winSkattAppData.Forsamling != "") ? (winSkattAppData.Forsamling + fieldEnd) : emptyField);
                    streamWriter.Write((winSkattAppData.Kommun != "") ? (winSkattAppData.Kommun + fieldEnd) : emptyField);
                    streamWriter.Write((winSkattAppData.KommunSkatt != 0.0) ? (winSkattAppData.KommunSkatt + fieldEnd) : emptyField);
                    streamWriter.Write((winSkattAppData.ForsamlingsSkatt != 0.0) ? (winSkattAppData.ForsamlingsSkatt + fieldEnd) : emptyField);
                    streamWriter.Write((winSkattAppData.BegravningsSkatt != 0.0) ? (winSkattAppData.BegravningsSkatt + fieldEnd) : emptyField);
                    // StatusAnstand is written as 1 for ENLIGTPLAN, 2 for INDIVIDUELLT and 0 for
                    // any other value.
                    string value = "0";
                    if (winSkattAppData.StatusAnstand == WinSkattAppData.AnstandStatus.ENLIGTPLAN)
                    {
                        value = "1";
                    }
                    else if (winSkattAppData.StatusAnstand == WinSkattAppData.AnstandStatus.INDIVIDUELLT)
                    {
                        value = "2";
                    }

                    streamWriter.Write(value + fieldEnd);
                    streamWriter.Write((winSkattAppData.DatumAnstandEnligtPlan != "") ? (winSkattAppData.DatumAnstandEnligtPlan + fieldEnd) : emptyField);
                    streamWriter.Write((winSkattAppData.DatumAnstandIndividuellt != "") ? (winSkattAppData.DatumAnstandIndividuellt + fieldEnd) : emptyField);
                    streamWriter.Write(winSkattAppData.LamnasViaSRU ? ("1" + fieldEnd) : ("0" + fieldEnd));
                    streamWriter.Write(winSkattAppData.SRULamnad ? ("1" + fieldEnd) : ("0" + fieldEnd));
                    streamWriter.Write((winSkattAppData.DatumSRULamnad != "") ? (winSkattAppData.DatumSRULamnad + fieldEnd) : emptyField);
                    // These fields are read through the AppData base type and the earlier ones
                    // through the cast WinSkattAppData. Both refer to the same object.
                    streamWriter.Write((AppData.Status != "") ? (AppData.Status + fieldEnd) : emptyField);
                    streamWriter.Write((AppData.DatumPoborjad != "") ? (AppData.DatumPoborjad + fieldEnd) : emptyField);
                    streamWriter.Write((AppData.DatumFardig != "") ? (AppData.DatumFardig + fieldEnd) : emptyField);
                    streamWriter.Write((winSkattAppData.DatumHosKlient != "") ? (winSkattAppData.DatumHosKlient + fieldEnd) : emptyField);
                    streamWriter.Write((winSkattAppData.DatumUnderskriven != "") ? (winSkattAppData.DatumUnderskriven + fieldEnd) : emptyField);
                    streamWriter.Write((AppData.DatumTillSKM != "") ? (AppData.DatumTillSKM + fieldEnd) : emptyField);
                    streamWriter.Write((AppData.RakenAr != "") ? (AppData.RakenAr + fieldEnd) : emptyField);
                    streamWriter.Write((AppData.FRakenAr != "") ? (AppData.FRakenAr + fieldEnd) : emptyField);
                    streamWriter.Write((AppData.Handlaggare != "") ? (AppData.Handlaggare + fieldEnd) : emptyField);
                    streamWriter.Write((AppData.HandlaggareNamn != "") ? (AppData.HandlaggareNamn + fieldEnd) : emptyField);
                    streamWriter.Write((AppData.FilNamn != "") ? (AppData.FilNamn + fieldEnd) : emptyField);
                    streamWriter.Write(AppData.NotWK ? ("1" + fieldEnd) : ("0" + fieldEnd));
                    // The newline ends this client's record, giving one line per call.
                    streamWriter.Write(Environment.NewLine);
                    streamWriter.Close();
                }
               
            }
            catch
            {
                // The error message, the cursor reset and the dialog close all happen here, so
                // ExportAllBasuppgifter can return straight away when it gets false.
                QuickMessage.Show("Fel vid export av basuppgifter!", "Fel", QuickMessage.Type.OK);
                Mouse.SetCursor(Cursors.Arrow);
                LoadingDlg.ForceClose();
                
                return false;
            }

            return retval;
        }

        /// <summary>
        /// Returns true only when the user confirms a file and LoadImportPG succeeds with it.
        /// </summary>
        public bool ImportPG()
        {
            OpenFileDialog fenraRex = new OpenFileDialog();
            ModifyRegistry modifyRegistry = new ModifyRegistry();
            modifyRegistry.BaseRegistryKey = Microsoft.Win32.Registry.CurrentUser;
            modifyRegistry.SubKey = @"Software\Programgruppen\winskatt2012\mappar\data";
            // The dialog starts in the ExportWinskatt folder under the registry's data folder when
            // that folder exists and holds at least one file.
            string exportFolder = modifyRegistry.Read("");
            exportFolder += "\\ExportWinskatt\\";
            if (Directory.Exists(exportFolder))
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(exportFolder);
                FileInfo[] files = directoryInfo.GetFiles();
                if (files.Length != 0)
                {
                    fenraRex.InitialDirectory = exportFolder;
                }
                else
                {
                    // If the registry folder is empty, the fallback is a fixed folder under the
                    // user's Documents folder, the same one used when the registry folder is
                    // missing. If the fallback does not exist either, InitialDirectory stays unset
                    // and the dialog opens in its own default.
                    exportFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Programgruppen\\ExportWinskatt\\";
                    if (Directory.Exists(exportFolder))
                    {
                        fenraRex.InitialDirectory = exportFolder;
                    }
                }
            }
            else
            {
                exportFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Programgruppen\\ExportWinskatt\\";
                if (Directory.Exists(exportFolder))
                {
                    fenraRex.InitialDirectory = exportFolder; 
                }
            }

            fenraRex.Filter = "PG-importfiler (*.pg)|*.pg";
            fenraRex.FilterIndex = 1;
            fenraRex.RestoreDirectory = true;
            fenraRex.Title = "Import av Winskattfiler";
            bool? dialogResult = fenraRex.ShowDialog();
            // ShowDialog yields true only when the user confirms a file. Cancelling or closing
            // gives false, and then nothing is changed.
            if (dialogResult.GetValueOrDefault() && dialogResult.HasValue)
            {
                // SaveBackupOnExit runs before Close only when forms are open, because the current
                // work is dropped before the import is loaded. If LoadImportPG then fails, the old
                // work stays closed and the method returns false.
                if (Instance.FormModel.Formlist.Count > 0)
                {
                    Instance.SaveBackupOnExit();
                }

                Instance.Close("", true);
                if (LoadImportPG(fenraRex.FileName))
                {
                    // After a successful load, the worksheet tabs are rebuilt and IsDirty is set,
                    // so the imported data counts as unsaved changes.
                    RecreateTabItemsToWorksheet();
                    IsDirty = true;
                    return true;
                }
            }
            return false;
        }
    }
}
