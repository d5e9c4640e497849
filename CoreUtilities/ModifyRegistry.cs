using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Win32;

namespace CoreUtilities
{
    /// <summary>
    /// Reads and writes the program's settings as string values under one key of the Windows
    /// registry: SubKey below BaseRegistryKey (HKEY_CURRENT_USER unless set). Callers set SubKey to
    /// the settings folder they want, e.g. "Software\...\installningar" or "...\mappar\data".
    /// </summary>
    public class ModifyRegistry
    {
        /// <summary>
        /// The recent-file list kept by SetFileName: values filnamn1 (newest) to filnamn4.
        /// </summary>
        private const string FileListValueName = "filnamn";
        private const int FileListLength = 4;

        private RegistryKey baseRegistryKey = Registry.CurrentUser;
        private string subKey = "Software\\" + GetProgramName();

        public RegistryKey BaseRegistryKey
        {
            get { return baseRegistryKey; }
            set { baseRegistryKey = value; }
        }

        /// <summary>
        /// The key the values are read from and written to, relative to BaseRegistryKey. Until set,
        /// it is the program's own key, Software\ plus the name of the running program.
        /// </summary>
        public string SubKey
        {
            get { return subKey; }
            set { subKey = value; }
        }

        /// <summary>
        /// The value as a string, or null when the key or the value does not exist.
        /// </summary>
        public string Read(string keyName)
        {
            using (RegistryKey key = baseRegistryKey.OpenSubKey(subKey))
            {
                if (key == null)
                    return null;

                object value = key.GetValue(keyName);
                return value == null ? null : value.ToString();
            }
        }

        /// <summary>
        /// Writes the value, creating the key when it is missing. Numbers and flags are stored as
        /// their text (an int as a DWORD), and read back as text by Read. Writing null removes the
        /// value, so Read gives null for it afterwards.
        /// </summary>
        public void Write(string keyName, object value)
        {
            using (RegistryKey key = baseRegistryKey.CreateSubKey(subKey))
            {
                if (value == null)
                    key.DeleteValue(keyName, false);
                else
                    key.SetValue(keyName, value);
            }
        }

        /// <summary>
        /// Puts fileName first in the recent-file list under SubKey (filnamn1 to filnamn4): the
        /// entries before it move down one place, an earlier entry for the same file is dropped,
        /// and the oldest falls off when all four are taken.
        /// </summary>
        public void SetFileName(string fileName)
        {
            List<string> files = new List<string>();
            files.Add(fileName);

            for (int i = 1; i <= FileListLength; i++)
            {
                string file = Read(FileListValueName + i);
                if (file != null && file.Length != 0 && !string.Equals(file, fileName, StringComparison.OrdinalIgnoreCase))
                    files.Add(file);
            }

            for (int i = 1; i <= FileListLength; i++)
            {
                Write(FileListValueName + i, i <= files.Count ? files[i - 1] : null);
            }
        }

        private static string GetProgramName()
        {
            Assembly program = Assembly.GetEntryAssembly() ?? typeof(ModifyRegistry).Assembly;
            return program.GetName().Name;
        }
    }
}
