/*
 * Lists Word's line spacing rules as an enum. Members are numbered implicitly from 0, so
 * wdLineSpaceMultiple is 5.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
  [TypeIdentifier("00020905-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Word.WdLineSpacing")]
  public enum WdLineSpacing
  {
    wdLineSpaceSingle,
    wdLineSpace1pt5,
    wdLineSpaceDouble,
    wdLineSpaceAtLeast,
    wdLineSpaceExactly,
    wdLineSpaceMultiple,
  }
}
