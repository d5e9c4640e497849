/*
 * Declares Word's tab stop collection as a COM interface. ClearAll removes every tab stop it
 * holds.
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
  [Guid("00020955-0000-0000-C000-000000000046")]
  [DefaultMember("Item")]
  [ComImport]
  public interface TabStops : IEnumerable
  {
    [DispId(101)]
    void ClearAll();
  }
}
