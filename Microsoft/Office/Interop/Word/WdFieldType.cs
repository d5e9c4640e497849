using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
  /// <summary>
  /// The kinds of field the export's footer inserts: the page number and the number of pages.
  /// </summary>
  [TypeIdentifier("00020905-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Word.WdFieldType")]
  public enum WdFieldType
  {
    wdFieldNumPages = 26,
    wdFieldPage = 33,
  }
}
