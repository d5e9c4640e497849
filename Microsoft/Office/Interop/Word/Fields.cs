/*
 * Describes Word's fields collection as a COM interface for inserting a field at a given range.
 * The GUID identifies the COM interface, and IEnumerable supplies enumeration.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace Microsoft.Office.Interop.Word
{
  [TypeIdentifier]
  [DefaultMember("Item")]
  [Guid("00020930-0000-0000-C000-000000000046")]
  [ComImport]
  public interface Fields : IEnumerable
  {
    /// <summary>
    /// Range is required. Type, Text and PreserveFormatting are optional VARIANTs passed by
    /// reference, and Missing.Value omits them.
    /// </summary>
    [DispId(105)]
    [return: MarshalAs(UnmanagedType.Interface)]
    Field Add([In, MarshalAs(UnmanagedType.Interface)] Range Range, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object Type, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object Text, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object PreserveFormatting);
  }
}
