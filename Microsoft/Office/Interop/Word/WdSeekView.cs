/*
 * Lists the document parts a view can move editing into. The values are numbered implicitly from 0
 * to 10, so reordering members changes what Word receives.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
  [TypeIdentifier("00020905-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Word.WdSeekView")]
  public enum WdSeekView
  {
    wdSeekMainDocument,
    wdSeekPrimaryHeader,
    wdSeekFirstPageHeader,
    wdSeekEvenPagesHeader,
    wdSeekPrimaryFooter,
    wdSeekFirstPageFooter,
    wdSeekEvenPagesFooter,
    wdSeekFootnotes,
    wdSeekEndnotes,
    wdSeekCurrentPageHeader,
    wdSeekCurrentPageFooter,
  }
}
