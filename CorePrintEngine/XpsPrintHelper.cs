using System;
using System.IO;
using System.IO.Packaging;
using System.Printing;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using CoreSharedConstants;

namespace CorePrintEngine
{
    /// <summary>
    /// Sends the program's finished pages (a FixedDocument) to a printer or to a file. printChoice
    /// says where the next print goes: Constants.PrintChoice.printerChoice (3) prints, the others
    /// save a file.
    ///
    /// Stand-in part: PDF, Word (RTF) and Excel files were made by an outside document converter,
    /// a printer driver installed with the program and reached through a COM interface (the
    /// "dokumentkonverterare"). It can't be had here, so no converter is connected:
    /// PrintDriverInterface stays null and saving in those formats fails with a message the caller
    /// logs and shows. Printing and XPS files are made with WPF's own XPS printing.
    /// </summary>
    public class XpsPrintHelper
    {
        /// <summary>
        /// Set by the print dialogs just before printing, read by the print code.
        /// </summary>
        public static int printChoice;

        private string contentPath = "";
        private object printDriverInterface;

        /// <summary>
        /// The connected document converter; null when none is connected.
        /// </summary>
        public object PrintDriverInterface
        {
            get { return printDriverInterface; }
        }

        /// <summary>
        /// The program's content folder, where the pages' resources are found.
        /// </summary>
        public void SetContentPath(string path)
        {
            contentPath = path;
        }

        /// <summary>
        /// Connects the document converter. No converter is available to this build, so nothing is
        /// connected.
        /// </summary>
        public void DriverInit()
        {
            printDriverInterface = null;
        }

        /// <summary>
        /// Installs the converter's printer. Returns 0 when it could not be installed, which is
        /// always the case here: there is no converter to install.
        /// </summary>
        public int InstallPrinter()
        {
            return 0;
        }

        public void DriverDisconnect()
        {
            printDriverInterface = null;
        }

        /// <summary>
        /// Prints the document on the print queue with the document's print ticket.
        /// </summary>
        public void PrintDocument(FixedDocument document, PrintQueue printQueue, string fileName)
        {
            XpsDocumentWriter writer = PrintQueue.CreateXpsDocumentWriter(printQueue);
            if (document.PrintTicket != null)
                writer.Write(document, document.PrintTicket as PrintTicket);
            else
                writer.Write(document);
        }

        /// <summary>
        /// Prints through the print dialog's printer when one is given; else saves the document to
        /// fileName in the format printChoice names.
        /// </summary>
        public void PrintDocument(FixedDocument document, PrintDialog printDialog, string fileName)
        {
            if (printDialog != null)
            {
                printDialog.PrintDocument(document.DocumentPaginator, Path.GetFileNameWithoutExtension(fileName));
                return;
            }

            if (printChoice == (int)Constants.PrintChoice.xpsChoice)
            {
                if (File.Exists(fileName))
                    File.Delete(fileName);

                using (XpsDocument xpsDocument = new XpsDocument(fileName, FileAccess.ReadWrite, CompressionOption.Normal))
                {
                    XpsDocument.CreateXpsDocumentWriter(xpsDocument).Write(document);
                }
                return;
            }

            throw new NotSupportedException("Ingen dokumentkonverterare är ansluten, filen " + fileName + " kan inte skapas.");
        }
    }
}
