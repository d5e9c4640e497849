/*
 * Holds process-wide static state (the main window, an AppData and a BasInfo instance, the
 * application path, a form name and a file name) behind plain get/set properties with no checks.
 * Any code in the process reads and overwrites the same values, and the last write wins.
 */
using CoreInfo;
using System.Windows;

namespace CoreSharedResources
{
    public class ApplicationRoot
    {
        private static Window mainWindow = null;
        private static AppData appData = null;
        private static BasInfo basInfo = null;
        private static string applicationPath = null;
        private static string formName = null;
        /// <summary>
        /// FileName starts as an empty string, while every other field starts as null. Code testing
        /// whether a value is unset must allow for both.
        /// </summary>
        private static string fileName = "";


        public static Window MainWindow
        {
            get { return ApplicationRoot.mainWindow; }
            set { ApplicationRoot.mainWindow = value; }
        }
        public static AppData AppData
        {
            get { return ApplicationRoot.appData; }
            set { ApplicationRoot.appData = value; }
        }
        public static BasInfo BasInfo
        {
            get { return ApplicationRoot.basInfo; }
            set { ApplicationRoot.basInfo = value; }
        }
        public static string ApplicationPath
        {
            get { return ApplicationRoot.applicationPath; }
            set { ApplicationRoot.applicationPath = value; }
        }
        public static string FormName
        {
            get { return ApplicationRoot.formName; }
            set { ApplicationRoot.formName = value; }
        }
        public static string FileName
        {
            get { return ApplicationRoot.fileName; }
            set { ApplicationRoot.fileName = value; }
        }
    }
}
