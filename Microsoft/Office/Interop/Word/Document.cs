using System;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
  /// <summary>
  /// A document as Documents.Add returns it; its members are those of _Document.
  /// </summary>
  [Guid("0002096B-0000-0000-C000-000000000046")]
  [TypeIdentifier]
  [ComImport]
  public interface Document : _Document
  {
  }
}
