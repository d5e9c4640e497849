using System;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
  /// <summary>
  /// A field that Fields.Add inserted; the export uses none of its members.
  /// </summary>
  [Guid("0002092F-0000-0000-C000-000000000046")]
  [TypeIdentifier]
  [ComImport]
  public interface Field
  {
  }
}
