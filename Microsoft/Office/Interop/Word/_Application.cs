/*
 * Declares the Word application object. From it code reaches the documents collection and the
 * active window, can show or hide Word through Visible, and ends Word through Quit.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace Microsoft.Office.Interop.Word
{
  [DefaultMember("Name")]
  [TypeIdentifier]
  [Guid("00020970-0000-0000-C000-000000000046")]
  [ComImport]
  public interface _Application
  {
    Documents Documents { [DispId(6)] [return: MarshalAs(UnmanagedType.Interface)] get; }

    Window ActiveWindow { [DispId(4)] [return: MarshalAs(UnmanagedType.Interface)] get; }

    bool Visible { [DispId(23)] [param: In] set; [DispId(23)] get; }

    /// <summary>
    /// All three arguments are optional VARIANTs passed by reference. Passing Missing.Value leaves
    /// each at Word's default when Word quits.
    /// </summary>
    [DispId(1105)]
    void Quit([MarshalAs(UnmanagedType.Struct), In, Optional] ref object SaveChanges, [MarshalAs(UnmanagedType.Struct), In, Optional] ref object OriginalFormat, [MarshalAs(UnmanagedType.Struct), In, Optional] ref object RouteDocument);
  }
}
