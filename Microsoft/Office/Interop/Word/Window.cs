/*
 * Declares a Word window. Its ActivePane leads to the pane's View, and Selection gives the
 * window's current selection.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace Microsoft.Office.Interop.Word
{
  [Guid("00020962-0000-0000-C000-000000000046")]
  [TypeIdentifier]
  [ComImport]
  [DefaultMember("Caption")]
  public interface Window
  {
    Pane ActivePane { [DispId(1)] [return: MarshalAs(UnmanagedType.Interface)] get; }

    Selection Selection { [DispId(4)] [return: MarshalAs(UnmanagedType.Interface)] get; }
  }
}
