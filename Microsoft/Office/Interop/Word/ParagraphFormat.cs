using System;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
  /// <summary>
  /// Paragraph formatting of a range or selection; SpaceAfter is in points.
  /// </summary>
  [Guid("00020953-0000-0000-C000-000000000046")]
  [TypeIdentifier]
  [ComImport]
  public interface ParagraphFormat
  {
    float SpaceAfter { [DispId(106)] [param: In] set; [DispId(106)] get; }

    WdLineSpacing LineSpacingRule { [DispId(110)] [param: In] set; [DispId(110)] get; }

    TabStops TabStops { [DispId(1103)] [param: In] [param: MarshalAs(UnmanagedType.Interface)] set; [DispId(1103)] [return: MarshalAs(UnmanagedType.Interface)] get; }
  }
}
