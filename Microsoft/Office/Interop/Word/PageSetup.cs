/*
 * Exposes page margins and header distance of a Word document section as float properties. The
 * getter and setter of each property share one dispatch identifier.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace Microsoft.Office.Interop.Word
{
  [TypeIdentifier]
  [Guid("00020971-0000-0000-C000-000000000046")]
  [ComImport]
  public interface PageSetup
  {
    float TopMargin { [DispId(100)] [param: In] set; [DispId(100)] get; }

    float BottomMargin { [DispId(101)] [param: In] set; [DispId(101)] get; }

    float HeaderDistance { [DispId(112)] [param: In] set; [DispId(112)] get; }
  }
}
