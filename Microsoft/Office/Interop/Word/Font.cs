using System;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
  /// <summary>
  /// Character formatting of a range or selection. Bold is an int, as Word reports tri-state
  /// values.
  /// </summary>
  [Guid("00020952-0000-0000-C000-000000000046")]
  [TypeIdentifier]
  [ComImport]
  public interface Font
  {
    int Bold { [DispId(130)] [param: In] set; [DispId(130)] get; }

    string Name { [DispId(142)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set; [DispId(142)] [return: MarshalAs(UnmanagedType.BStr)] get; }

    float Size { [DispId(141)] [param: In] set; [DispId(141)] get; }
  }
}
