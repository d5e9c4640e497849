/*
 * Exposes the Word documents collection to managed code as a COM interface through which a new
 * document is created. The runtime matches the interface to Word's by its GUID, and enumeration
 * comes from IEnumerable.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace Microsoft.Office.Interop.Word
{
  [Guid("0002096C-0000-0000-C000-000000000046")]
  [TypeIdentifier]
  [DefaultMember("Item")]
  [ComImport]
  public interface Documents : IEnumerable
  {
    /// <summary>
    /// Every argument is marshaled as a VARIANT and passed by reference. A caller that passes
    /// Missing.Value for an argument gets Word's default for it.
    /// </summary>
    [DispId(14)]
    [return: MarshalAs(UnmanagedType.Interface)]
    Document Add([In, Optional, MarshalAs(UnmanagedType.Struct)] ref object Template, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object NewTemplate, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object DocumentType, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object Visible);
  }
}
