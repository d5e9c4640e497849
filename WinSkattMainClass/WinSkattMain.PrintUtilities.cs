/*
 * Print helpers and document lifecycle code for the main application class. Print either sends a
 * list of prepared fixed documents to the printer saved in the registry, one job per document with
 * its own print ticket, or merges them through Merge and writes one file to a path picked in a
 * save dialog. ReCreateDocument loads a saved declaration file into the model. Reset and ResetGUI
 * return the model, dialogs and window to an empty state. Registry values hold the chosen printer,
 * the last PDF folder, the recent-file list and a list of organisation numbers, which
 * SimpleEncrypt and SimpleDecrypt encode and decode.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Xps.Packaging;
using System.Xml;
using ActiproSoftware.Windows.Controls.Navigation;
using ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives;
using ActiproSoftware.Windows.Controls.Wizard;
using CommonWinSkattFunctions;
using Microsoft.Win32;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;

using WinSkattEventManager;
using CorePrintEngine;
using static CorePrintEngine.WPFContent;
using CoreSharedConstants;
using CoreMain;
using CoreUtilities;
using CoreFormModel;
using CoreDataBase;
using CoreSharedResources.Dialogs;
using DocumentSettings;

using WinSkattInfo;
using CoreWarningManager;
using WinSkatt.Guides.NyFåab;
using WinSkattSelvato;

using ActiproSoftware.Windows.Themes;
using System.Reflection.Emit;
using WinSkatt;
using SkatteberakningMain;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;

namespace WinSkattMainClass
{
    public partial class WinSkattMain : MainCore //Bygger vi med .NET version 4.0 så ska inte väintera med async och await
    {
        #region PRINTUTILITIES

        /// <summary>
        /// Modify PrintTicket Xml setting of targeted standard print feature.
        /// </summary>
        /// <param name="ticket">The PrintTicket that's required to modify.</param>
        /// <param name="featureName">A print feature name. E.g.: PageResolution</param>
        /// <param name="newValue">New option value of target feature. E.g.: Resolution1200DPI</param>
        /// <returns>Modified PrintTicket.</returns>
        public static PrintTicket ModifyPrintTicket(PrintTicket ticket, string featureName, string newValue)
        {
            if (ticket == null)
            {
                throw new ArgumentNullException("ticket");
            }

            // XmlResolver is set to null so loading the ticket XML does not resolve external
            // entities or DTDs.
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(ticket.GetXmlStream());

            // Create an XmlNamespaceManager to resolve the PrintTicket namespace prefix.
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
            // Only the root element's own prefix is registered, so the psf: prefix in the XPath
            // below resolves only when the ticket's root element uses that prefix.
            nsmgr.AddNamespace(doc.DocumentElement.Prefix, doc.DocumentElement.NamespaceURI);

            // Modify the PageResolution node.
            string featurexpath = String.Format("//psf:Feature[@name='{0}']/psf:Option", featureName);
            // Only the first Option under the named Feature is changed. If the feature is absent,
            // modify is null and the new ticket carries the same settings as the input.
            XmlNode modify = doc.SelectSingleNode(featurexpath, nsmgr);
            if (modify != null)
            {
                modify.Attributes["name"].Value = newValue;
            }

            MemoryStream stream = new MemoryStream();
            doc.Save(stream);
            // The stream must be rewound because Save leaves its position at the end, and the
            // PrintTicket constructor reads from the current position.
            stream.Position = 0;
            PrintTicket ret = new PrintTicket(stream);

            return ret;
        }

        /// <summary>
        /// Returns true when printing or saving finished and false on cancel, an unavailable
        /// printer or a setup error. Errors in a single print job inside the printer loop are
        /// logged and shown, but they do not change the result. printChoice decides the path: the
        /// printer choice prints each document separately, and every other choice saves one merged
        /// file.
        /// </summary>
        public bool Print(List<FixedDocument> precalculatedDocument, bool showDialog = true)
        {
            // The content path is set before either branch, so both the printer path and the file
            // path use the same content directory.
            this.PrintHelper.SetContentPath(_contentDir);

            if (XpsPrintHelper.printChoice == (int)Constants.PrintChoice.printerChoice)
            {
                PrintQueue queue = new LocalPrintServer().DefaultPrintQueue;
                // A missing default queue or a queue without a name gives an empty string, and an
                // empty string is never written to the registry below.
                string defaultQueue = queue != null && queue.FullName != null ? queue.FullName : "";
                string winSkattQueue = "";

                //Kolla om en skrivare finns sparad i registret
                ModifyRegistry MyReg = Instance.GetRegistry("Software\\BL\\BL Skatt\\BL Skatt tax 2013\\installningar");
                // The default printer is stored only when no printer has been saved yet. After
                // that the saved value wins, even if the system default changes.
                if (MyReg.Read("Skrivare") == null && defaultQueue != "")
                    MyReg.Write("Skrivare", defaultQueue);

                winSkattQueue = MyReg.Read("Skrivare");
                PrintQueue foundPrintQueue = null;
                try
                {
                    PrintServer printServer = new PrintServer();
                    // Both local queues and connected network queues are searched, because the
                    // saved name is compared against FullName, which includes the server for
                    // shared printers.
                    PrintQueueCollection myPrintQueues = printServer.GetPrintQueues(
                    new[] { EnumeratedPrintQueueTypes.Local, EnumeratedPrintQueueTypes.Connections });

                    foreach (PrintQueue pq in myPrintQueues)
                    {
                        // A queue whose properties throw is skipped so one bad queue does not stop
                        // the search. If several queues share the name, the last one wins.
                        try
                        {
                            if (pq.FullName == winSkattQueue)
                                foundPrintQueue = pq;
                        }
                        catch
                        {
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogException(ex); //Logga felet
                    QuickMessage.Show("Fel vid kontroll av standardskrivare för programmet, loggfil över felet har skapats. Kontakta programvaruleverantören!",
                                                            "Fel",
                                                            QuickMessage.Type.OK,
                                                            QuickMessage.Image.Error,
                                                            false);
                    return false;
                }

                // The saved printer must exist and must not be flagged as unavailable, on an
                // unknown server or in error. Otherwise nothing is printed and the user is told
                // the chosen printer cannot be used.
                if (foundPrintQueue != null && !foundPrintQueue.IsNotAvailable && !foundPrintQueue.IsServerUnknown && !foundPrintQueue.IsInError)
                {
                    // The loading dialog is sized to the document count. When duplex pairing skips
                    // an index, the progress jumps by two.
                    LoadingDlg.Open(precalculatedDocument.Count, false, "Skriver ut...");
                    CPrintSettingsManager.MinorVariablesObject minorVariables = CPrintSettingsManager.GetMinorVariables();

                    for (int x = 0; x < precalculatedDocument.Count; x++)
                    {
                        LoadingDlg.SetCurrentElement(x);

                        #region CHANGING PRINT TICKET
                        PrintTicket ticket = new PrintTicket();
                        try
                        {
                            // Each document starts from a copy of the queue's user ticket, so
                            // ChangePrintTicketSetting can change it per document without touching
                            // the queue's own settings.
                            ticket = foundPrintQueue.UserPrintTicket.Clone();
                        }
                        catch (PrintQueueException pqe)
                        {
                            LoadingDlg.ForceClose();
                            LogException(pqe); //Logga felet
                            QuickMessage.Show("Fel vid kontroll av standardskrivare för programmet, loggfil över felet har skapats. Kontakta programvaruleverantören!",
                                                                    "Fel",
                                                                    QuickMessage.Type.OK,
                                                                    QuickMessage.Image.Error,
                                                                    false);
                            return false;
                        }
                        this.ChangePrintTicketSetting(foundPrintQueue, precalculatedDocument[x], ref ticket);
                        #endregion

                        #region  calcuate number of copies needed
                        FixedDocument doc = precalculatedDocument[x];
                        // Each document must have at least one page whose child is a FixedPage.
                        // Its Tag, when it is a PrintPageInfo, describes the form and page that
                        // are printed.
                        FixedPage f = doc.Pages[0].Child;
                        PrintPageInfo pi = f.Tag as PrintPageInfo;
                        FixedDocument document = null;
                        document = precalculatedDocument[x];
                        // With automatic duplex, page 1 of a two-page preprinted form is joined
                        // with the next document into one job, and x is advanced so that document
                        // is not printed again. For example, with documents [form page 1, form
                        // page 2, other], the loop prints the first two as one job and then the
                        // third.
                        if(!minorVariables.Manual_duplex)
                        {
                            if (ticket.Duplexing != Duplexing.OneSided && pi != null && pi.PageNo == 1 && Instance.GetFormNoOfPages(pi.FormNo) == 2 && pi.IsFortryckt)
                            {
                                document = precalculatedDocument[x];
                                if (precalculatedDocument.Count > x + 1)
                                {
                                    document = Instance.Merge(document, precalculatedDocument[x + 1]);
                                    x++;
                                }
                            }
                            #endregion
                        }

                        if (pi != null)
                        {
                            string formName = CoreInfo.ApplicationInfo.FormInfo.GetVisualFormName(CoreInfo.ApplicationInfo.FormInfo.GetWorksheetName(pi.FormNo));
                            // Replace removes every M, so "K10M" becomes "K10" and "1M" becomes
                            // "1" in the prompt.
                            if (formName == "1M" || formName == "K10M")
                                formName = formName.Replace("M", "");
                            // For preprinted forms, the user is asked to load the matching blank
                            // form before each job. Because pi comes from the first document, a
                            // merged pair gets one prompt naming page 1.
                            if (pi.IsFortryckt)
                                QuickMessage.Show("Ladda skrivaren med blankett " + formName + " sida " + pi.PageNo);
                        }

                        #region PRINTING

                        document.PrintTicket = ticket;
                        try
                        {
                            // A failed job is logged and reported, and the loop goes on with the
                            // next document.
                            this.PrintHelper.PrintDocument(document, foundPrintQueue, "");
                        }
                        catch (Exception ex)
                        {
                            LogException(ex); //Logga felet
                            QuickMessage.Show("Tyvärr har någonting gått fel vid utskriften, loggfil över felet har skapats.\nKontakta programvaruleverantören!",
                                                                   "Fel",
                                                                   QuickMessage.Type.OK,
                                                                   QuickMessage.Image.Error,
                                                                   false);
                        }

                        #endregion
                    }
                    LoadingDlg.ForceClose();
                    // Reaching here means every document was attempted, so true is returned even
                    // if some jobs reported errors.
                    return true;
                }
                else
                {
                    QuickMessage.Show("Skrivaren som är vald i Norvia Skatt är inte tillgänglig eller befinner sig i ett feltillstånd",
                                                           "Fel",
                                                           QuickMessage.Type.OK,
                                                           QuickMessage.Image.Error,
                                                           false);
                    return false;
                }
            }
            else
            {
                #region Saving ask
                // File branch: a save dialog is prepared whose filter and start folder depend on
                // the export type. RTF is the filter when no other choice matches.
                ModifyRegistry MyReg = new ModifyRegistry();
                MyReg.BaseRegistryKey = Microsoft.Win32.Registry.CurrentUser;
                string initialDir = "";
                string filterSaveDialog = "Document Files(*.rtf)|*.rtf";

                if (XpsPrintHelper.printChoice == (int)Constants.PrintChoice.pdfChoice)
                {
                    // Only the PDF choice reads a remembered start folder. The other types start
                    // in the user's documents folder.
                    MyReg.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\mappar\\pdf";
                    initialDir = MyReg.Read("pdf");
                    filterSaveDialog = "Document Files(*.pdf)|*.pdf";
                }
                if (XpsPrintHelper.printChoice == (int)Constants.PrintChoice.excelChoice)
                {
                    filterSaveDialog = "Document Files(*.xlsx)|*.xlsx";
                }
                if (XpsPrintHelper.printChoice == (int)Constants.PrintChoice.xpsChoice)
                {
                    filterSaveDialog = "XPS Files(*.xps)|*.xps";
                }
                if (XpsPrintHelper.printChoice == (int)Constants.PrintChoice.wordChoice)
                {
                    filterSaveDialog = "Word Files(*.doc)|*.doc";
                }
                MyReg.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\filNamn\\filNamnTyp";
                // The suggested file name comes from the naming setting stored in the registry. An
                // empty result falls back to "Företag"; otherwise characters not allowed in file
                // names are replaced.
                string fileName = Instance.GetFileName(MyReg.Read("filNamnTyp"));
                if (fileName.Length == 0)
                    fileName = "Företag";
                else
                    fileName = ReplaceInvalidCharsFilename(fileName);

                System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
                if (initialDir != null && initialDir.Length != 0)
                    saveFileDialog.InitialDirectory = initialDir;
                else
                    saveFileDialog.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                saveFileDialog.RestoreDirectory = true; //Remember last directory
                saveFileDialog.Filter = filterSaveDialog;
                saveFileDialog.FileName = fileName;
                #endregion
                bool printstatus = false;
                if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    try
                    {
                        FixedDocument DocumentToPrint = null;
                        // All documents are merged into the first one. Merge adds pages to the
                        // first document itself, so the caller's first list entry grows. An empty
                        // list leaves DocumentToPrint null.
                        for (int i = 0; i < precalculatedDocument.Count; i++)
                        {
                            if (DocumentToPrint == null)
                                DocumentToPrint = precalculatedDocument[i];
                            else
                                DocumentToPrint = this.Merge(DocumentToPrint, precalculatedDocument[i]);
                        }

                        // The extension check is case-sensitive, so a name ending in ".PDF" gets
                        // ".pdf" added. PDF, XPS and RTF output all go through PrintHelper with no
                        // print dialog and the file name.
                        string filename = saveFileDialog.FileName;
                        if (XpsPrintHelper.printChoice == (int)Constants.PrintChoice.pdfChoice)
                        {
                            if (!filename.EndsWith(".pdf"))
                                filename += ".pdf";
                        }
                        else if (XpsPrintHelper.printChoice == (int)Constants.PrintChoice.xpsChoice)
                        {
                            if (!filename.EndsWith(".xps"))
                                filename += ".xps";
                        }
                        else if (XpsPrintHelper.printChoice == (int)Constants.PrintChoice.excelChoice)
                        {
                            if (!filename.EndsWith(".xlsx"))
                                filename += ".xlsx";
                        }
                        // Excel and Word files are made by the program's own exports; ExportToWord
                        // adds ".doc" itself.
                        if (XpsPrintHelper.printChoice == (int)Constants.PrintChoice.excelChoice)
                            global::WinSkattExcelExport.WinSkattExcelExport.Instance.Export(DocumentToPrint, filename);
                        else if (XpsPrintHelper.printChoice == (int)Constants.PrintChoice.wordChoice)
                            global::WinSkattExcelExport.WinSkattExcelExport.Instance.ExportToWord(DocumentToPrint, filename.EndsWith(".doc") ? filename.Substring(0, filename.Length - 4) : filename);
                        else
                            this.PrintHelper.PrintDocument(DocumentToPrint, (PrintDialog)null, filename);
                        printstatus = true;
                    }
                    catch (Exception ex)
                    {
                        LogException(ex); //Logga felet
                        QuickMessage.Show("Tyvärr har någonting gått fel vid utskriften, loggfil över felet har skapats.\nKontakta programvaruleverantören!",
                                                                   "Fel",
                                                                   QuickMessage.Type.OK,
                                                                   QuickMessage.Image.Error,
                                                                   false);
                        // The loading dialog is closed only if it is open, because this branch may
                        // fail before any dialog was opened.
                        if(LoadingDlg.IsOpen())
                            LoadingDlg.ForceClose();
                        printstatus = false;
                    }
                }
                else
                {
                    // A cancelled dialog returns false without touching the documents.
                    return false;
                }
                return printstatus;
            }
        }

        /// <summary>
        /// Appends every page of doc2 to doc1 and returns doc1, which is changed in place. A null
        /// doc2 returns doc1 unchanged. doc2's pages are left empty, because their content is moved
        /// and not copied.
        /// </summary>
        public FixedDocument Merge(FixedDocument doc1, FixedDocument doc2)
        {
            List<PageContent> listPages = new List<PageContent>();
            if (doc2 == null)
                return doc1;
            for (int p = 0; p < doc2.Pages.Count; p++)
            {
                #region Flytta över innehållet på en A3 FixedPage till ny A4 FixedPage
                PageContent pc = doc2.Pages[p];
                FixedPage a3Content = (FixedPage)pc.Child;

                PrintPageInfo info = a3Content.Tag as PrintPageInfo;
                // Only the first child, expected to be a Canvas, is carried over. Any other
                // children of the page are dropped by the Clear call.
                Canvas pageCanvas = a3Content.Children[0] as Canvas;
                // The children must be cleared before the canvas is added to the new page, because
                // a WPF element can have only one parent.
                a3Content.Children.Clear();
                // create new page with correct size (cloned or new)			
                FixedPage newPage = new FixedPage();
                // The new page keeps the original width and height, so no resizing takes place
                // here.
                newPage.Width = a3Content.Width;
                newPage.Height = a3Content.Height;

                // The PrintPageInfo tag is copied so Print can still read form and page numbers
                // from the moved page.
                newPage.Tag = info;

                // get canvas element from original page and insert into new page

                newPage.Children.Add(pageCanvas);

                PageContent pageYA4 = new PageContent();

                //mycket viktigt att sätta alla sidor till första delen av dokumentet (self paper) i A3

                ((IAddChild)pageYA4).AddChild(newPage);



                listPages.Add(pageYA4);

                #endregion

            }

            // New pages are collected first and added afterwards, so doc2's page collection is not
            // changed while it is being read.
            for (int i = 0; i < listPages.Count; i++)
            {
                doc1.Pages.Add(listPages[i]);
            }

            return doc1;
        }
        #endregion

        /// <summary>
        /// Returns the form number to show after opening. It returns 0 when the file is already
        /// open, when closing the current document is refused, or when loading fails. A file that
        /// is not .dek2 or .dek3 also returns 0 after the window has been updated, so 0 does not
        /// always mean failure.
        /// </summary>
        public long ReCreateDocument(string openFile, bool changeFileName = true)
        {
            string message;
            // The check compares full paths exactly, so the same file reached through a different
            // path string is not caught.
            if (Instance.FileName.Length != 0 && Instance.FileName == openFile)
            {
                message = "Filen är redan öppnad.";
                QuickMessage.Show(message, message, QuickMessage.Type.OK, QuickMessage.Image.Error, false);
                return 0;
            }
            // The file is deserialized before the current document is closed, because Close
            // receives the list and may use it, for example to decide whether the file may be
            // opened.
            List<object> openList = CoreFileSerializer.FileSerializer.Deserialize(openFile, true); // Latest version
            if (this.Close(openFile, false, !changeFileName, openList))
            {
                LoadingDlg.Open(100, false, "Öppnar fil...");
                // Only .dek2 and .dek3 files, in any letter case, are loaded into the model. For
                // other extensions the model step is skipped, but the title, registry and timers
                // are still updated.
                bool corenew = openFile.EndsWith(".dek3", StringComparison.OrdinalIgnoreCase) || openFile.EndsWith(".dek2", StringComparison.OrdinalIgnoreCase);
                long formNo = 0;

                if (corenew)
                {
                    if (this.RecreateDocument(openFile, openList, "Norvia Skatt", changeFileName))
                    {
                        #region Applicationspecific code
                        // Entry 5 of the list, when present, is the company list. The first
                        // company flagged as active becomes the active company; if none is
                        // flagged, the active company is left as it was.
                        if (openList.Count > 5)
                        {
                            Instance.ForetagListSELVATO = openList[5] as List<ForetagSELVATO>;

                            for (int x = 0; x < Instance.ForetagListSELVATO.Count; x++)
                            {
                                if (Instance.ForetagListSELVATO[x].IsActiveftg)
                                {
                                    Instance.ActiveForetagSELVATO = Instance.ForetagListSELVATO[x];
                                    break;
                                }
                            }
                        }

                        // The declaration status list is taken only when the list has exactly
                        // seven entries.
                        if (openList.Count == 7)
                            P_BILAGEHANTERARE.DeklarationStatus = openList[6] as List<P_BILAGEHANTERARE.DeklarationObjects>;

                        // A main form found in the document is checked and returned. Otherwise
                        // formNo becomes -1, or the number of the first form in series 1 if one
                        // exists.
                        formNo = AnyForm.GetMainForm();
                        if (formNo != 0)
                        {
                            Instance.CheckMainForm(formNo);
                        }
                        else
                        {
                            formNo = -1;
                            for (int i = 0; i < Instance.FormModel.Formlist.Count; i++)
                            {
                                Form form = Instance.FormModel.Formlist[i] as Form;
                                if (CoreInfo.ApplicationInfo.FormInfo.GetSerie(form.FormNo) == 1)
                                {
                                    formNo = form.FormNo;
                                    break;
                                }
                            }
                        }
                        #endregion
                    }
                    else
                    {
                        LoadingDlg.ForceClose();
                        return 0;
                    }
                }

                //Uppdatera programmets fönsterhuvud med filens filnamn. 
                if (changeFileName)
                {
                    // The title shows only the last part after a backslash, for example
                    // "C:\data\firm.dek3" gives "firm.dek3".
                    string[] splitstring = openFile.Split(new char[] { '\\' });
                    string fileName = splitstring[splitstring.Length - 1];
                    this.UpdateApplicationTitle(fileName);
                }

                this.UpdateRegistry();
                this.NewInternTimer();
                this.NewExternTimer();

                IsInFile = true; //Måste göras efter att UpdateRegistry() funktionen har körts!
                IsDirty = false;
                // When form 3 page 1 exists, a template for form 3000 is created and preprocessed
                // right after loading.
                if (instance.AnyForm.FormExist(3, 1))
                {
                    WinSkattGeneralFormWorksheet anyForm = (WinSkattGeneralFormWorksheet)Instance.CreateTemplateForm(3000, 1);
                    anyForm.FarPreProcessForm();
                }

                // The deserialized list is cleared once its parts have been handed to the model,
                // on both the success and the refusal path.
                if (openList != null)
                {
                    openList.Clear();
                    openList = null;
                }

                LoadingDlg.ForceClose();
                return formNo;
            }
            if (openList != null)
            {
                openList.Clear();
                openList = null;
            }
            LoadingDlg.ForceClose();
            return 0;
        }

        #region PRINTER INIT

        /// <summary>
        /// Creates a new print helper and initializes its driver. Any exception from DriverInit
        /// triggers an attempt to install the printer.
        /// </summary>
        public void InitPrinterDriver()
        {
            //Load the correct printer driver
            this.PrintHelper = new XpsPrintHelper();
            try
            {
                this.PrintHelper.DriverInit(); //this implicitly saves the installed printer driver in the registry, so it only needs to be done once when the program installs or upgrades
            }
            catch
            {
                // An install result of 0 is treated as failure and reported. Other results go on
                // silently.
                int result = this.PrintHelper.InstallPrinter();
                if (result == 0)
                {
                    QuickMessage.Show("Installationen av Programgruppens dokumentkonverterare har misslyckats, det kan bero på att du inte har rättigheter att lägga till skrivare. Du kan inte skriva ut till PDF eller RTF (Word)",
                    "Fel installation av skrivare",
                    QuickMessage.Type.OK,
                    QuickMessage.Image.Error, false);
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns a fixed string that UpdateApplicationTitle puts into the window title.
        /// </summary>
        public string GetFullProgramVersionString()
        {
            return "2013.5.107";
        }

        /// <summary>
        /// The title is rebuilt from scratch on every call, so repeated calls do not stack file
        /// names. An empty name leaves only the program name and version.
        /// </summary>
        public void UpdateApplicationTitle(string fileName)
        {
            base.MainWindow.ApplicationName = "Norvia Skatt - " + GetFullProgramVersionString();
            if (fileName != "")
            {
                base.MainWindow.ApplicationName = base.MainWindow.ApplicationName + " - " + fileName;
            }
        }

        #region APPLICATION UI & STUFF

        /// <summary>
        /// Replaces the single character at index with newChar, which may be longer than one
        /// character. An index outside the string throws from Remove.
        /// </summary>
        public static string SetStringChar(string str, int index, string newChar)
        {
            str = str.Remove(index, 1);
            str = str.Insert(index, newChar);

            return str;
        }

        /// <summary>
        /// Shifts the character at position s upward 170 + s times, one step at a time. A value of
        /// exactly 255 wraps to 0. For example, 'A' (65) at index 0 becomes 235, and 100 at index 0
        /// becomes 14 after wrapping. SimpleDecrypt undoes this. The work grows with the square of
        /// the length.
        /// </summary>
        public static string SimpleEncrypt(string stringToEncrypt)
        {
            for (int s = 0; s < stringToEncrypt.Length; s++)
            {
                for (int q = 0; q < 170 + s; q++)
                {
                    // Only the value 255 wraps; characters above 255 keep rising without wrapping.
                    if (stringToEncrypt[s] == 255)
                        stringToEncrypt = SetStringChar(stringToEncrypt, s, '\0'.ToString());
                    else
                    {
                        int size = (int)((stringToEncrypt[s] + 1));
                        stringToEncrypt = SetStringChar(stringToEncrypt, s, ((char)size).ToString());
                    }
                }
            }

            return stringToEncrypt;
        }

        /// <summary>
        /// Inverse of SimpleEncrypt: each step moves the character down by one and turns 0 into
        /// 255. For example, 14 at index 0 goes to 0 after 14 steps, then to 255, then down to 100.
        /// </summary>
        public static string SimpleDecrypt(string stringToDecrypt)
        {
            for (int s = 0; s < stringToDecrypt.Length; s++)
            {
                for (int q = 0; q < 170 + s; q++)
                {
                    if (stringToDecrypt[s] == 0)
                        stringToDecrypt = SetStringChar(stringToDecrypt, s, ((char)255).ToString());
                    else
                    {
                        int size = (int)((stringToDecrypt[s] - 1));
                        stringToDecrypt = SetStringChar(stringToDecrypt, s, ((char)size).ToString());
                    }
                }
            }

            return stringToDecrypt;
        }

        /// <summary>
        /// Returns whether a file for the given organisation number may be opened under a limited
        /// licence. The limit forsök is zero here, and zero means the full version, so the method
        /// returns true before any registry access.
        /// </summary>
        public bool TryOpenLimitedVersion(string orgNo)
        {
            //Custom
            int forsök = 0;

            if (forsök == 0)//Fullversion
                return true;

            ModifyRegistry modReg = instance.GetRegistry("Software\\MyDesktopGUIManager\\");
            string data = modReg.Read("data2013");
            // A missing value is created as empty, so the read that follows always has a string to
            // decode.
            if (data == null)
                modReg.Write("data2013", "");

            data = modReg.Read("data2013");
            data = SimpleDecrypt(data);

            string delimiter = "¤-*-¤";
            // Entries are stored with a trailing delimiter, so the last split piece is dropped.
            // For example, "A¤-*-¤B¤-*-¤" gives A and B, and a value without the delimiter gives
            // an empty list.
            string[] bla = data.Split(new string[] { delimiter }, StringSplitOptions.None);
            List<string> lista = new List<string>();
            if (data.Contains(delimiter))
            {
                for (int i = 0; i < bla.Length - 1; i++)
                {
                    lista.Add(bla[i]);
                }
            }

            // Opening is refused only for a number not yet listed when the list is already full. A
            // number that is already listed can always be opened.
            if (!lista.Contains(orgNo) && lista.Count >= forsök)
            {
                QuickMessage.Show("Filen du försöker att öppna gör att du överskrider det maximala antalet som din licens tillåter, dvs. " + forsök + " st.", QuickMessage.Image.Star);
                return false;
            }
            lista.Clear();
            return true;
        }

        /// <summary>
        /// Returns false when the stored list has reached the limit. As in TryOpenLimitedVersion, a
        /// limit of zero returns true at once.
        /// </summary>
        public bool CanCreateNewLimitedVersion()
        {
            //Custom
            int forsök = 0;

            if (forsök == 0)//Fullversion
                return true;

            ModifyRegistry modReg = instance.GetRegistry("Software\\MyDesktopGUIManager\\");
            string data = modReg.Read("data2013");
            if (data == null)
                modReg.Write("data2013", "");

            data = modReg.Read("data2013");
            data = SimpleDecrypt(data);

            string delimiter = "¤-*-¤";
            string[] bla = data.Split(new string[] { delimiter }, StringSplitOptions.None);

            List<string> lista = new List<string>();
            if (data.Contains(delimiter))
            {
                for (int i = 0; i < bla.Length - 1; i++)
                {
                    lista.Add(bla[i]);
                }
            }

            if (lista.Count >= forsök)
            {
                lista.Clear();
                return false;
            }
            lista.Clear();
            return true;
        }

        /// <summary>
        /// Registers the current document's person number in the stored list when there is room and
        /// the user agrees. It returns true when the number is already listed or was added, and
        /// false when the list is full or the user declines.
        /// </summary>
        public bool TryAddLimitedVersion()
        {
            //Custom
            int forsök = 0;

            if (forsök == 0)//Fullversion
                return true;

            ModifyRegistry modReg = instance.GetRegistry("Software\\MyDesktopGUIManager\\");
            string data = modReg.Read("data2013");
            if (data == null)
                modReg.Write("data2013", "");

            // The number checked comes from the current document's BasInfo, so the document must
            // be loaded before this is called.
            string orgNo = this.BasInfo.PersonNo;

            data = modReg.Read("data2013");
            data = SimpleDecrypt(data);

            string delimiter = "¤-*-¤";
            string[] bla = data.Split(new string[] { delimiter }, StringSplitOptions.None);
            List<string> lista = new List<string>();
            if (data.Contains(delimiter))
            {
                for (int i = 0; i < bla.Length - 1; i++)
                {
                    lista.Add(bla[i]);
                }
            }

            // A number that is already listed passes without a prompt or a write, so saving the
            // same declaration again does not use up a slot.
            if (!lista.Contains(orgNo))
            {
                if (lista.Count >= forsök)
                {
                    QuickMessage.Show("Du har redan sparat det maximala antalet deklarationsfiler som din licens tillåter, dvs. " + forsök + " st.", QuickMessage.Image.Star);
                    lista.Clear();
                    return false;
                }
                else
                {
                    QuickMessage.ReturnValue ret = QuickMessage.Show("Hittills har du sparat " + lista.Count + " deklarationsfiler.\nDin licens tillåter " + forsök + " st.\nÄr du säker på att du vill spara denna deklarationsfil?", "", QuickMessage.Type.YesNo, QuickMessage.Image.Question);
                    if (ret == QuickMessage.ReturnValue.Yes)
                    {
                        lista.Add(orgNo);
                        data = "";
                        // The whole list is rewritten with a delimiter after every entry, matching
                        // the parsing above, and then encoded before it is stored.
                        for (int i = 0; i < lista.Count; i++)
                        {
                            data += lista[i];
                            data += delimiter;
                        }
                        modReg.Write("data2013", SimpleEncrypt(data));

                        //Uppdatera GUI
                        Instance.UpdateLimitedVersionUI();

                        lista.Clear();
                        return true;
                    }
                    else
                    {
                        lista.Clear();
                        return false;
                    }
                }
            }
            else
            {
                lista.Clear();
                return true;
            }
        }

        /// <summary>
        /// Disables the ribbon button for new files when CanCreateNewLimitedVersion returns false.
        /// Nothing is re-enabled here, so the button stays disabled until something else changes
        /// it.
        /// </summary>
        public void UpdateLimitedVersionUI()
        {
            //Custom
            int forsök = 0;

            if (!Instance.CanCreateNewLimitedVersion())
            {
                //Vi har överskridit antalet filer
                string text = "Du har redan sparat det maximala antalet företag som din licens tillåter, dvs. " + forsök.ToString() + " st." + " Du kan därför inte skapa nya filer.";
                WinSkattMainWindow winskatt = base.MainWindow as WinSkattMainWindow;
                winskatt.rbNy.IsEnabled = false;
                winskatt.rbNy.ToolTip = text;
                // The screen tip parts are cleared so the plain ToolTip text is the one the ribbon
                // shows.
                winskatt.rbNy.ScreenTipHeader = null;
                winskatt.rbNy.ScreenTipFooter = null;
                winskatt.rbNy.ScreenTipDescription = null;
                // Disabled controls show no tooltip by default, so this is needed for the
                // explanation to appear on the disabled button.
                ToolTipService.SetShowOnDisabled(winskatt.rbNy, true);
            }
        }

        /// <summary>
        /// Expects openList[0] to be the deserialized BasInfo. Its PersonNo is passed to the
        /// limited-version check that decides whether the file may open.
        /// </summary>
        public override bool CanBeOpened(List<object> openList)
        {
            CoreInfo.BasInfo bi = openList[0] as CoreInfo.BasInfo;
            string orgNo = bi.PersonNo;

            bool ret = this.TryOpenLimitedVersion(orgNo);
            return ret;
        }

        /// <summary>
        /// Reads a FormModel from an XML file with XmlSerializer. A missing file or bad XML shows a
        /// message box and returns null instead of throwing.
        /// </summary>
        public static FormModel Deserialize(string filename)
        {
            FormModel result = null;
            Stream openFileStream = null;

            try
            {
                // Open the file written above and read values from it.
                openFileStream = File.Open(filename, FileMode.Open);

                System.Xml.Serialization.XmlSerializer s = new System.Xml.Serialization.XmlSerializer(typeof(FormModel));

                result = (FormModel)s.Deserialize(openFileStream);
            }
            catch (Exception ex)
            {
                MessageBox.Show("The application failed to retrieve the inventory - " + ex.Message);
            }

            finally
            {
                // The stream is closed in finally, so it is released both after success and after
                // a caught failure.
                if (openFileStream != null)
                    openFileStream.Close();
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Viktigt att denna funktion körs innan this.DocSettings etc. sätts så att inte dessa nollas efter initiering
        /// </summary>
        public void Reset(bool isNewDocument)
        {
            // The order matters: the active form and position are cleared and dialogs closed
            // before the models are reset, and the document settings are replaced only after the
            // core model reset, so later initialisation works on fresh objects.
            ActiveForm = null;
            this.FormNo = 0;
            this.PageNo = 0;
            this.MultNo = 0;
            WorksheetInit.GeneralFunctions.LastFormOnLoaded = null;

            this.DeleteTabItemsToWorksheet();

            // The tax calculation dialog is closed only when it is flagged as open, and the flag
            // is cleared so later code does not try to close it again.
            if (SkatteberakningDialogOpen)
            {
                Skatteberakning.Instance.Close();
                SkatteberakningDialogOpen = false;
            }

            if (TestSkatteBerakning != null)
            {
                TestSkatteBerakning = null;
            }

            CloseAllDialogs();

            // Both initialisation flags of the attachment handler are cleared, so it starts over
            // for the next document.
            P_BILAGEHANTERARE.DeklarationStatus.Clear();
            P_BILAGEHANTERARE.initialized = false;
            P_BILAGEHANTERARE.isInitialized = false;

            CoreMain.MainCore.ResetModel();

            this.DocSettings = new DocumentSettings.WinSkattDocSettings();
            this.FormModel.ResetModel();

            AnyForm = null;

            ActiveForetagSELVATO = null;
            // The company list is emptied in place and not replaced, so code holding a reference
            // to it sees the empty list.
            instance.ForetagListSELVATO.Clear();
            GuideSelvato = null;
            WinSkattMainWindow.InitSelvatoMenuChoices(null);


            this.AppData.ResetAppData();

            this.StatusInitialized(null, null);

            WinSkattEventManager.WinSkattEventManager.Instance.Initialize(); //Initialize alla evaluation events

            ResetGUI();

            //Om filnamnet redan har satts till en sträng då eftersom fönstret har skapats av applikationen (autoloaded)
            //då nollställer vi denna variabel här. Annars blir det fel filelista senare.
            if (this.FileName.Length != 0)
            {
                ModifyRegistry modReg = new ModifyRegistry();
                modReg.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\filLista";
                modReg.SetFileName(this.FileName);
                SetFileList();

                this.FileName = "";
            }

            // Application tables are set up again after the file state is cleared, on both the new
            // and the open path.
            InitApplicationTables();

            // Only a new document hides the scale slider, checks the connection, loads the start
            // page and resets the title. When opening a file, ReCreateDocument sets the title
            // itself.
            if (isNewDocument)
            {
                instance.ShowScaleSlider(false);
                instance.CheckForInternetConnection();
                instance.InitWebBrowser("http://online.fenrarex.example");
                UpdateApplicationTitle("");
            }
            // A full collection is forced after the old model and window content have been
            // released.
            GC.Collect();
        }

        /// <summary>
        /// Empties the attachment list and each menu array that exists. ListBilagorInMenues is
        /// cleared without a null check, so it must already exist.
        /// </summary>
        public void ResetMenu()
        {
            //Återställ bilagelista
            ListBilagorInMenues.Clear();

            if (_arrayAvskrivningsbilagor != null)
            {
                _arrayAvskrivningsbilagor.Clear();
            }

            if (_arrayBerakningsbilagor != null)
            {
                _arrayBerakningsbilagor.Clear();
            }

            if (_arrayForberedandeDeklaration != null)
            {
                _arrayForberedandeDeklaration.Clear();
            }

            if (_arrayHuvudblanketter != null)
            {
                _arrayHuvudblanketter.Clear();
            }

            if (_arrayKapital != null)
            {
                _arrayKapital.Clear();
            }

            if (_arrayNaringsverksamhet != null)
            {
                _arrayNaringsverksamhet.Clear();
            }

            if (_arrayTjanst != null)
            {
                _arrayTjanst.Clear();
            }

            if (_arrayOvriga != null)
            {
                _arrayOvriga.Clear();
            }

            if (_arrayPreliminar != null)
            {
                _arrayPreliminar.Clear();
            }

            if (_arraySelvatoSimulering != null)
            {
                _arraySelvatoSimulering.Clear();
            }
        }

        /// <summary>
        /// Rebuilds the menus from the cleared lists, then resets the named status texts, panels
        /// and buttons in the main window. Every name looked up must exist in the window, because
        /// FindName results are used without null checks.
        /// </summary>
        public void ResetGUI()
        {
            ResetMenu();
            this.InitApplicationMenu();
            this.SetApplicationMenu();

            ShowScaleSlider(false);
            TextBlock txtTemp = ((System.Windows.FrameworkElement)base.MainWindow).FindName("companyNameAndRakenArText") as TextBlock;
            txtTemp.Text = "";

            txtTemp = ((System.Windows.FrameworkElement)base.MainWindow).FindName("bokslutbasmallText") as TextBlock;
            txtTemp.Text = "";

            txtTemp = ((System.Windows.FrameworkElement)base.MainWindow).FindName("arsredovisningbasmallText") as TextBlock;
            txtTemp.Text = "";

            txtTemp = ((System.Windows.FrameworkElement)base.MainWindow).FindName("SB_Output") as TextBlock;
            txtTemp.Text = "";

            SetAppButtonControls(false);

            NavigationBar nnbLeft = ((System.Windows.FrameworkElement)base.MainWindow).FindName("nnbLeft") as NavigationBar;
            ModifyRegistry modRegLeft = base.GetRegistry("Software\\BL\\BL Skatt\\BL Skatt tax 2013\\installningar");
            // The quick start panel is minimized only when the stored setting is exactly "0". A
            // missing value or any other value leaves it expanded.
            nnbLeft.IsMinimized = (modRegLeft.Read("snabbStartExpanded") == "0" ? true : false);
            nnbLeft.SelectedIndex = 0;
            nnbLeft.Title = "Snabbstart";

            NavigationBar nnbRight = ((System.Windows.FrameworkElement)base.MainWindow).FindName("nnbRight") as NavigationBar;
            nnbRight.Visibility = Visibility.Collapsed;

            GroupPresenter GroupPresenter = ((System.Windows.FrameworkElement)base.MainWindow).FindName("GroupPresenter") as GroupPresenter;
            GroupPresenter.Visibility = Visibility.Collapsed;


            ActiproSoftware.Windows.Controls.Ribbon.Controls.PopupButton btn = ((System.Windows.FrameworkElement)base.MainWindow).FindName("rpbStatusPopupButton") as ActiproSoftware.Windows.Controls.Ribbon.Controls.PopupButton;
            btn.FontStyle = System.Windows.FontStyles.Italic;
            // The status button goes back to its italic placeholder label until a status is
            // chosen.
            btn.Label = "Ändra här...   ";
        }

        /// <summary>
        /// setFileList: Fyller i Snabbstartens filnamnsnavigation med namn
        /// </summary>
        public void SetFileList()
        {
            // The four registry value names line up by index with the four hyperlinks below.
            List<string> valueNames = new List<string>();
            valueNames.Add("filnamn1");
            valueNames.Add("filnamn2");
            valueNames.Add("filnamn3");
            valueNames.Add("filnamn4");

            List<Hyperlink> links = new List<Hyperlink>();
            links.Add(((System.Windows.FrameworkElement)base.MainWindow).FindName("hlRecentFile1") as Hyperlink);
            links.Add(((System.Windows.FrameworkElement)base.MainWindow).FindName("hlRecentFile2") as Hyperlink);
            links.Add(((System.Windows.FrameworkElement)base.MainWindow).FindName("hlRecentFile3") as Hyperlink);
            links.Add(((System.Windows.FrameworkElement)base.MainWindow).FindName("hlRecentFile4") as Hyperlink);

            List<string> recentFiles = new List<string>();
            ModifyRegistry modReg = new ModifyRegistry();
            modReg.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\filLista";
            // Non-empty stored paths are collected in order, so gaps are closed. For example,
            // filnamn1 empty and filnamn2 "C:\a\x.dek3" leaves that path in slot 1 and null in
            // slots 2 to 4.
            for (int i = 0; i < valueNames.Count; i++)
            {
                string registryvalue = modReg.Read(valueNames[i]);
                if (registryvalue != null && registryvalue.Length != 0)
                {
                    recentFiles.Add(registryvalue);
                }
            }

            // The list is padded with null so every value name gets a value written back.
            while (valueNames.Count != recentFiles.Count)
            {
                recentFiles.Add(null);
            }

            // The compacted list is written back, so the registry stays in the same order as the
            // links.
            for (int i = 0; i < valueNames.Count; i++)
            {
                modReg.Write(valueNames[i], recentFiles[i]);
            }

            for (int i = 0; i < valueNames.Count; i++)
            {
                // The links are filled from a fresh registry read, so each link shows what was
                // actually stored after the write.
                string registryValue = modReg.Read(valueNames[i]);
                if (registryValue != null && registryValue.Length != 0)
                {
                    links[i].Inlines.Clear();
                    links[i].Inlines.Add(new System.Windows.Documents.Run(Path.GetFileName(registryValue)));
                    // The link shows only the file name, its tooltip holds the full path, and its
                    // Tag keeps the registry value name, which identifies the slot that was
                    // clicked.
                    links[i].Tag = valueNames[i];
                    links[i].Focusable = true;
                    links[i].IsEnabled = true;
                    links[i].ToolTip = registryValue;
                }
                else
                {
                    // Empty slots are emptied, made unfocusable and disabled, so an old entry
                    // cannot stay clickable.
                    links[i].Inlines.Clear();
                    links[i].Focusable = false;
                    links[i].IsEnabled = false;
                    links[i].ToolTip = null;
                }
            }
            valueNames.Clear();
            links.Clear();
            recentFiles.Clear();
        }

        /// <summary>
        /// Reacts only when the selected tab's name is "FORM" in any letter case. The event
        /// arguments are not used, and the loop stops at the first match.
        /// </summary>
        public void OnSelectionChanged(TabControl aTabControl, SelectionChangedEventArgs e)
        {
            foreach (TabItem item in aTabControl.Items)
            {
                if (item.IsSelected && item.Name.ToUpper() == "FORM".ToUpper())
                {
                    this.UpdateNothingAddedMessageOnTab(item);
                    // Focus moves to the forms ribbon after the tab's message is updated, so
                    // keyboard input goes there next.
                    SetFocusOnPanel("rtBlanketter"); //Sätt Focus på Blankettmenyn för snabbare inmatning av knappklickningar
                    break;
                }
            }
            return;
        }
    }
}
