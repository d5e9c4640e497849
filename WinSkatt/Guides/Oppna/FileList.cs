/*
 * Plain data holder for one listed file: company, file name, organisation number, customer number,
 * file date, path and name, all as strings. Each property only reads and writes its matching
 * public field, with no checks, so values may be null. Because the fields are public as well, code
 * can set them directly and skip the properties.
 */
using System.Windows;
using System.Windows.Controls;
using CoreCommonTypes;
using CoreUtilities;
using CoreMain;
using CommonWinSkattFunctions;
using CoreFormModel;
using CoreTableModel;
using CoreSharedResources.Dialogs;
using CoreBotManager;
namespace WinSkatt.Guides.Oppna {
    public class FileList {
       
        public string foretag;
        public string filnamn;
        public string orgnr;
        public string kundnr;
        public string fildatum;
        public string filepath;
        public string namn;

        /// <summary>
        /// The property name contains a non-ASCII letter, while its backing field foretag does not.
        /// </summary>
        public string Företag
        {
            get { return foretag; }
            set { foretag = value; }
        }

        public string Filnamn
        {
            get { return filnamn; }
            set { filnamn = value; }
        }

        public string Orgnr
        {
            get { return orgnr; }
            set { orgnr = value; }
        }

        public string Kundnr
        {
            get { return kundnr; }
            set { kundnr = value; }
        }

        public string Fildatum
        {
            get { return fildatum; }
            set { fildatum = value; }
        }

        public string FilePath {
            get { return filepath; }
            set { filepath = value; }
        }

        public string Namn {
            get {
                return namn;
            }
            set {
                namn = value;
            }
        }
    }
}
