using System;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
  /// <summary>
  /// The application object that "new Application()" creates. Word itself cannot be had here, so
  /// the coclass is the Word stand-in (stubs/Microsoft.Office.Interop.Word).
  /// </summary>
  [Guid("00020970-0000-0000-C000-000000000046")]
  [CoClass(typeof(WordStandIn.WordApplication))]
  [ComImport]
  public interface Application : _Application
  {
  }
}
