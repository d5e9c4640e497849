/*
 * A COM interface matched to Word's Selection through its GUID and TypeIdentifier. It gives the
 * selection's range, character and paragraph formatting, paragraphs, fields and page setup, and
 * TypeText.
 */
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
  /// <summary>
  /// The insertion point of a window or pane; TypeText writes at it and moves it on.
  /// </summary>
  [Guid("00020975-0000-0000-C000-000000000046")]
  [TypeIdentifier]
  [ComImport]
  public interface Selection
  {
    /// <summary>
    /// Each DispId is the dispatch number the call is made with. MarshalAs(Interface) passes the
    /// returned object as a COM interface pointer.
    /// </summary>
    Range Range { [DispId(400)] [return: MarshalAs(UnmanagedType.Interface)] get; }

    Font Font { [DispId(5)] [param: In] [param: MarshalAs(UnmanagedType.Interface)] set; [DispId(5)] [return: MarshalAs(UnmanagedType.Interface)] get; }

    ParagraphFormat ParagraphFormat { [DispId(1102)] [param: In] [param: MarshalAs(UnmanagedType.Interface)] set; [DispId(1102)] [return: MarshalAs(UnmanagedType.Interface)] get; }

    Paragraphs Paragraphs { [DispId(59)] [return: MarshalAs(UnmanagedType.Interface)] get; }

    Fields Fields { [DispId(64)] [return: MarshalAs(UnmanagedType.Interface)] get; }

    PageSetup PageSetup { [DispId(1101)] [param: In] [param: MarshalAs(UnmanagedType.Interface)] set; [DispId(1101)] [return: MarshalAs(UnmanagedType.Interface)] get; }

    [DispId(504)]
    void TypeText([In, MarshalAs(UnmanagedType.BStr)] string Text);
  }
}
