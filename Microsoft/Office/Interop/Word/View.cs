/*
 * Declares a Word view. Setting SeekView to a WdSeekView value moves editing into a header, footer
 * or the main document.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace Microsoft.Office.Interop.Word
{
  [TypeIdentifier]
  [Guid("000209A5-0000-0000-C000-000000000046")]
  [DefaultMember("Type")]
  [ComImport]
  public interface View
  {
    WdSeekView SeekView { [DispId(28)] [param: In] set; [DispId(28)] get; }
  }
}
