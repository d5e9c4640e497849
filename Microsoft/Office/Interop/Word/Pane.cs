/*
 * Exposes a Word pane's selection and view. Code reaches the header and footer by getting View
 * from the pane and setting its SeekView.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace Microsoft.Office.Interop.Word
{
  [Guid("00020960-0000-0000-C000-000000000046")]
  [TypeIdentifier]
  [ComImport]
  public interface Pane
  {
    Selection Selection { [DispId(3)] [return: MarshalAs(UnmanagedType.Interface)] get; }

    View View { [DispId(10)] [return: MarshalAs(UnmanagedType.Interface)] get; }
  }
}
