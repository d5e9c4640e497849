using System.Collections.Generic;

namespace CorePrintEngine
{
    /// <summary>
    /// A list to print: its columns, and its rows, each row one string holding the column values
    /// in column order separated by '¤'. The guides and the SRU export hand it to the preview,
    /// whose "LISTA" report lays it out.
    /// </summary>
    public class Report
    {
        public List<Column> Columns;
        public List<string> UserData;
    }

    /// <summary>
    /// One column of a Report: its heading and its width on the page.
    /// </summary>
    public class Column
    {
        public string Rubrik = "";
        public double Bredd;
    }
}
