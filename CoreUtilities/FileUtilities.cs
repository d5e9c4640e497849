using System;
using System.IO;

namespace CoreUtilities
{
    /// <summary>
    /// File helpers used by the import, conversion and backup code.
    /// </summary>
    public static class FileUtilities
    {
        /// <summary>
        /// Opens a resource or import file for reading (conversion tables, SRU templates, SRU and
        /// SIE import files) and gives its contents as a stream for a StreamReader or an
        /// XmlTextReader.
        /// Stand-in part: the program's own resource files are stored encoded by the publisher.
        /// Neither that encoding nor those files are in this repository, and under the project's
        /// rules no decoder is written for them, so the stream holds the file's bytes as stored:
        /// plain files read as they are.
        /// </summary>
        public static Stream DecryptFile(string fileName)
        {
            return new MemoryStream(File.ReadAllBytes(fileName));
        }

        /// <summary>
        /// Counts the lines left in the reader, reading it to its end.
        /// </summary>
        public static int CountLines(StreamReader reader)
        {
            int count = 0;
            while (reader.ReadLine() != null)
            {
                count++;
            }
            return count;
        }

        /// <summary>
        /// Deletes the file. Returns null when it went well, else the exception that stopped it,
        /// for the caller to log and report.
        /// </summary>
        public static Exception DeleteFile(string fileName)
        {
            try
            {
                File.Delete(fileName);
                return null;
            }
            catch (Exception e)
            {
                return e;
            }
        }
    }
}
