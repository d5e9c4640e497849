/*
 * Word's save-options enum, matched by TypeIdentifier, with one member: do-not-save, value 0.
 */
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
  [TypeIdentifier("00020905-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Word.WdSaveOptions")]
  public enum WdSaveOptions
  {
    wdDoNotSaveChanges = 0,
  }
}
