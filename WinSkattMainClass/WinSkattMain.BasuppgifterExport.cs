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
                var modReg = new ModifyRegistry();
                modReg.BaseRegistryKey = Microsoft.Win32.Registry.CurrentUser;
                modReg.SubKey = @"Software\BL\BL Skatt\BL Skatt tax 2013\mappar\data";
                string path2 = modReg.Read("data");
                string saveFilePath = path2 + "\\Basuppgifter\\exportList.dek3e";
                // The Basuppgifter folder is deleted and recreated first because
                // ExportBasUppgifter appends, and leftover lines from an earlier export would
                // otherwise remain in the file.
                if (Directory.Exists(path2 + "\\Basuppgifter"))
                {
                    Directory.Delete(path2 + "\\Basuppgifter", true);
                }

                Directory.CreateDirectory(path2 + "\\Basuppgifter");
                string[] filer = Directory.GetFiles(path2);
                LoadingDlg.Open(100, false, "Exporterar...");
                // The progress total counts every file in the folder, but only .dek3 files advance
                // it, so the bar may not reach the end.
                LoadingDlg.NumberOfElements = filer.Length;
                int num = 0;
                foreach (string item in filer)
                {
                    if (item.EndsWith(".dek3"))
                    {
                        // The saved list holds BasInfo at index 0 and the app data at index 2, and
                        // both are read after the check below.
                        List<object> list = FileSerializer.Deserialize(item, true);
                        if (list != null && list.Count > 2)
                        {
                            BasInfo basInfo = new BasInfo();
                            basInfo.FromSaveList(list[0] as List<object>);
                            WinSkattAppData winSkattAppData = new WinSkattAppData();
                            winSkattAppData.FromSaveList(list[2] as List<object>);
                            bool flag = true;
                            if (basInfo != null && winSkattAppData != null)
                            {
                                LoadingDlg.SetCurrentElement(num++);
                                flag = ExportBasUppgifter(saveFilePath, basInfo, winSkattAppData);
                            }

                            // A failed write stops the whole export without showing the summary
                            // message; ExportBasUppgifter has already shown its own error and
                            // closed the dialog.
                            if (!flag)
                            {
                                return;
                            }
                        }
                    }
                }

                // With no .dek3 files the export file was never created, so the method stops here
                // before trying to read it.
                if (num == 0)
                {
                    LoadingDlg.ForceClose();
                    Mouse.SetCursor(Cursors.Arrow);
                    QuickMessage.Show("Inga filer att exportera!", "Export basuppgifter", QuickMessage.Type.OK, QuickMessage.Image.Information);
                    return;
                }

                // The export file is read back whole only after every return has been appended, so
                // the scrambling runs once over all lines.
                StreamReader streamReader = new StreamReader(saveFilePath, System.Text.Encoding.GetEncoding("ISO-8859-15"));
                string text = streamReader.ReadToEnd();
                streamReader.Close();
                System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
                // The key is one character long, so the position counter below always wraps to
                // zero and every scrambled character is XORed with the same value.
                string text2 = "k";
                int length = text2.Length;
                int num3 = 0;
                for (int j = 0; j < text.Length; j++)
                {
                    char c = text[j];
                    char c2 = (char)(text[j] ^ text2[num3]);
                    // These letters, the space, the quote and every character above 127 are copied
                    // unchanged, so the reader must skip the same set before reversing the XOR.
                    if (text[j] == 'f' || text[j] == 'k' || text[j] == 'K' || text[j] == ' ' || text[j] == 'a' || text[j] == '"' || text[j] == 'q' || text[j] == 'w' || text[j] == 'I' || text[j] > 127)
                    {
                        stringBuilder.Append(c);
                    }
                    else if (text[j] == '\r' || text[j] == '\n')
                    {
                        stringBuilder.Append(c);
                    }
                    else
                    {
                        stringBuilder.Append(c2);
                    }

                    // The key index advances for every character, including those copied
                    // unchanged, so a reader must count skipped characters as well.
                    num3 = ((++num3 >= length) ? 0 : num3);
                }

                // The file is read as ISO-8859-15 but written back as windows-1252, so characters
                // where the two code pages differ change on the way out.
                StreamWriter streamWriter = new StreamWriter(saveFilePath, false, System.Text.Encoding.GetEncoding("windows-1252"));
                streamWriter.Write(stringBuilder);
                streamWriter.Close();
                LoadingDlg.ForceClose();
                Mouse.SetCursor(Cursors.Arrow);
                // The data folder path is written under the empty value name of the same key.
                modReg.Write("", path2);
                QuickMessage.Show("Exporten av basuppgifter är klar!", "Export", QuickMessage.Type.OK);
            }
            catch (Exception)
            {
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
                string str = "";
                if (filNamn == "")
                {
                    str = Path.GetDirectoryName(FileName);
                    if (!Directory.Exists(str + "\\Basuppgifter"))
                    {
                        Directory.CreateDirectory(str + "\\Basuppgifter");
                    }

                    // With no file name given, the file goes in a Basuppgifter folder next to the
                    // current return, named after it with the .bok3e extension, and any older copy
                    // is removed.
                    filNamn = Path.GetDirectoryName(FileName) + "\\Basuppgifter\\" + Path.GetFileNameWithoutExtension(FileName) + ".bok3e";
                    if (File.Exists(filNamn))
                    {
                        File.Delete(filNamn);
                    }
                }

                var mainForm = new MainForm();
                // Returns whose personal number fails validation or is not 11 characters long are
                // skipped but still reported as success, so the batch export continues.
                if (!mainForm.ValidatePersonNumber(BasInfo.PersonNo) || BasInfo.PersonNo.Length != 11)
                {
                    return retval;
                }

                // Each field ends with a semicolon, and an empty text or a zero number is written
                // as "Null;" so the field order stays fixed for the reader.
                string text = ";";
                string text2 = "Null;";
                if (filNamn != "")
                {
                    Mouse.SetCursor(Cursors.Wait);
                    // The writer appends, so each call adds exactly one line for one return.
                    StreamWriter streamWriter = new StreamWriter(filNamn, true, System.Text.Encoding.GetEncoding("ISO-8859-15"));
                    streamWriter.Write((BasInfo.Name != "") ? (BasInfo.Name + text) : text2);
                    streamWriter.Write((BasInfo.PersonNo != "") ? (BasInfo.PersonNo + text) : text2);
                    streamWriter.Write((BasInfo.StreetAdress != "") ? (BasInfo.StreetAdress + text) : text2);
                    streamWriter.Write((BasInfo.COadress != "") ? (BasInfo.COadress + text) : text2);
                    streamWriter.Write((BasInfo.ZipCode != "") ? (BasInfo.ZipCode + text) : text2);
                    streamWriter.Write((BasInfo.City != "") ? (BasInfo.City + text) : text2);
                    streamWriter.Write((BasInfo.TelephoneNo != "") ? (BasInfo.TelephoneNo + text) : text2);
                    streamWriter.Write((BasInfo.TelephoneNoArb != "") ? (BasInfo.TelephoneNoArb + text) : text2);
                    streamWriter.Write((BasInfo.CustomNo != "") ? (BasInfo.CustomNo + text) : text2);
                    streamWriter.Write((BasInfo.Country != "") ? (BasInfo.Country + text) : text2);
                    streamWriter.Write((BasInfo.Sate != "") ? (BasInfo.Sate + text) : text2);
                    streamWriter.Write((BasInfo.Signatory != "") ? (BasInfo.Signatory + text) : text2);
                    streamWriter.Write((BasInfo.DodsAr != 0.0) ? (BasInfo.DodsAr + text) : text2);
                    // Newlines in the comment are replaced with ¤ so that a multi-line comment
                    // cannot break the one-line-per-return format.
                    if (BasInfo.Comments.Contains("\n"))
                    {
                        BasInfo.Comments = BasInfo.Comments.Replace('\n', '¤');
                    }

                    streamWriter.Write((BasInfo.Comments != "") ? (BasInfo.Comments + text) : text2);
                    // The cast assumes the app data is a WinSkattAppData; any other type throws
                    // and ends in the catch block.
                    WinSkattAppData winSkattAppData = (WinSkattAppData)AppData;
                    streamWriter.Write(winSkattAppData.MedlemISvenskaKyrkan ? ("1" + text) : ("0" + text));
                    streamWriter.Write(winSkattAppData.UseEgenKommunalSkatt ? ("1" + text) : ("0" + text));
                    streamWriter.Write((winSkattAppData.LkfKod != "") ? (winSkattAppData.LkfKod + text) : text2);
                    streamWriter.Write((winSkattAppData.Forsamling != "") ? (winSkattAppData.Forsamling + text) : text2);
                    streamWriter.Write((winSkattAppData.Kommun != "") ? (winSkattAppData.Kommun + text) : text2);
                    streamWriter.Write((winSkattAppData.KommunSkatt != 0.0) ? (winSkattAppData.KommunSkatt + text) : text2);
                    streamWriter.Write((winSkattAppData.ForsamlingsSkatt != 0.0) ? (winSkattAppData.ForsamlingsSkatt + text) : text2);
                    streamWriter.Write((winSkattAppData.BegravningsSkatt != 0.0) ? (winSkattAppData.BegravningsSkatt + text) : text2);
                    // The deferral status is written as 0, 1 for ENLIGTPLAN or 2 for INDIVIDUELLT;
                    // any other status also becomes 0.
                    string value = "0";
                    if (winSkattAppData.StatusAnstand == WinSkattAppData.AnstandStatus.ENLIGTPLAN)
                    {
                        value = "1";
                    }
                    else if (winSkattAppData.StatusAnstand == WinSkattAppData.AnstandStatus.INDIVIDUELLT)
                    {
                        value = "2";
                    }

                    streamWriter.Write(value + text);
                    streamWriter.Write((winSkattAppData.DatumAnstandEnligtPlan != "") ? (winSkattAppData.DatumAnstandEnligtPlan + text) : text2);
                    streamWriter.Write((winSkattAppData.DatumAnstandIndividuellt != "") ? (winSkattAppData.DatumAnstandIndividuellt + text) : text2);
                    streamWriter.Write(winSkattAppData.LamnasViaSRU ? ("1" + text) : ("0" + text));
                    streamWriter.Write(winSkattAppData.SRULamnad ? ("1" + text) : ("0" + text));
                    streamWriter.Write((winSkattAppData.DatumSRULamnad != "") ? (winSkattAppData.DatumSRULamnad + text) : text2);
                    streamWriter.Write((AppData.Status != "") ? (AppData.Status + text) : text2);
                    streamWriter.Write((AppData.DatumPoborjad != "") ? (AppData.DatumPoborjad + text) : text2);
                    streamWriter.Write((AppData.DatumFardig != "") ? (AppData.DatumFardig + text) : text2);
                    streamWriter.Write((winSkattAppData.DatumHosKlient != "") ? (winSkattAppData.DatumHosKlient + text) : text2);
                    streamWriter.Write((winSkattAppData.DatumUnderskriven != "") ? (winSkattAppData.DatumUnderskriven + text) : text2);
                    streamWriter.Write((AppData.DatumTillSKM != "") ? (AppData.DatumTillSKM + text) : text2);
                    streamWriter.Write((AppData.RakenAr != "") ? (AppData.RakenAr + text) : text2);
                    streamWriter.Write((AppData.FRakenAr != "") ? (AppData.FRakenAr + text) : text2);
                    streamWriter.Write((AppData.Handlaggare != "") ? (AppData.Handlaggare + text) : text2);
                    streamWriter.Write((AppData.HandlaggareNamn != "") ? (AppData.HandlaggareNamn + text) : text2);
                    streamWriter.Write((AppData.FilNamn != "") ? (AppData.FilNamn + text) : text2);
                    streamWriter.Write(AppData.NotWK ? ("1" + text) : ("0" + text));
                    // The line break ends the record for this return.
                    streamWriter.Write(Environment.NewLine);
                    streamWriter.Close();
                }
               
            }
            catch
            {
                QuickMessage.Show("Fel vid export av basuppgifter!", "Fel", QuickMessage.Type.OK);
                Mouse.SetCursor(Cursors.Arrow);
                LoadingDlg.ForceClose();
                
                return false;
            }

            return retval;
        }

        public bool ImportPG()
        {
            OpenFileDialog fenraRex = new OpenFileDialog();
            ModifyRegistry modifyRegistry = new ModifyRegistry();
            modifyRegistry.BaseRegistryKey = Microsoft.Win32.Registry.CurrentUser;
            modifyRegistry.SubKey = @"Software\Programgruppen\winskatt2012\mappar\data";
            // The PG export folder is looked up under the older program's registry key, with
            // ExportWinskatt appended.
            string text = modifyRegistry.Read("");
            text += "\\ExportWinskatt\\";
            if (Directory.Exists(text))
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(text);
                FileInfo[] files = directoryInfo.GetFiles();
                // An empty export folder is treated as missing, so the dialog falls back to the
                // Programgruppen folder in Documents.
                if (files.Length != 0)
                {
                    fenraRex.InitialDirectory = text;
                }
                else
                {
                    text = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Programgruppen\\ExportWinskatt\\";
                    if (Directory.Exists(text))
                    {
                        fenraRex.InitialDirectory = text;
                    }
                }
            }
            else
            {
                text = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Programgruppen\\ExportWinskatt\\";
                if (Directory.Exists(text))
                {
                    fenraRex.InitialDirectory = text; 
                }
            }

            fenraRex.Filter = "PG-importfiler (*.pg)|*.pg";
            fenraRex.FilterIndex = 1;
            fenraRex.RestoreDirectory = true;
            fenraRex.Title = "Import av Winskattfiler";
            bool? flag = fenraRex.ShowDialog();
            // Only a confirmed dialog continues; cancelling or closing it returns false with the
            // open return untouched.
            if (flag.GetValueOrDefault() && flag.HasValue)
            {
                // A backup is saved only when forms are loaded, since the open return is closed
                // next to make room for the import.
                if (Instance.FormModel.Formlist.Count > 0)
                {
                    Instance.SaveBackupOnExit();
                }

                Instance.Close("", true);
                // The tabs are rebuilt and the data marked as changed only when the import
                // succeeds; on failure the previous return stays closed.
                if (LoadImportPG(fenraRex.FileName))
                {
                    RecreateTabItemsToWorksheet();
                    IsDirty = true;
                    return true;
                }
            }
            return false;
        }
    }
}
