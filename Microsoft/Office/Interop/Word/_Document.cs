/*
 * Declares a Word document with access to its active window, its text ranges and saving under a
 * file name. Range yields text that code formats through the Range interface. The document's
 * window leads to the panes and views used for headers and footers.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace Microsoft.Office.Interop.Word
{
  [TypeIdentifier]
  [Guid("0002096B-0000-0000-C000-000000000046")]
  [DefaultMember("Name")]
  [ComImport]
  public interface _Document
  {
    /// <summary>
    /// The active window gives the pane, selection and view for this document.
    /// </summary>
    Window ActiveWindow { [DispId(42)] [return: MarshalAs(UnmanagedType.Interface)] get; }

    /// <summary>
    /// Start and End are optional character positions passed as VARIANTs by reference. Passing
    /// Missing.Value for an argument leaves it unset.
    /// </summary>
    [DispId(2000)]
    [return: MarshalAs(UnmanagedType.Interface)]
    Range Range([In, Optional, MarshalAs(UnmanagedType.Struct)] ref object Start, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object End);

    /// <summary>
    /// Every one of the sixteen arguments is an optional VARIANT passed by reference. Usually a
    /// caller supplies FileName, perhaps FileFormat, and passes Missing.Value for the rest. Because
    /// the parameters are ref, each argument must be a variable.
    /// </summary>
    [DispId(376)]
    void SaveAs([In, Optional, MarshalAs(UnmanagedType.Struct)] ref object FileName, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object FileFormat, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object LockComments, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object Password, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object AddToRecentFiles, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object WritePassword, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object ReadOnlyRecommended, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object EmbedTrueTypeFonts, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object SaveNativePictureFormat, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object SaveFormsData, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object SaveAsAOCELetter, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object Encoding, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object InsertLineBreaks, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object AllowSubstitutions, [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object LineEnding, [Optional, In, MarshalAs(UnmanagedType.Struct)] ref object AddBiDiMarks);
  }
}
