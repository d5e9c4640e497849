/*
 * Describes a Word text range with its text, end position, font and paragraph formatting. It also
 * has methods that reposition the range and insert breaks or paragraphs. The range is obtained
 * from _Document.Range and can then be moved with SetRange before text or formatting is applied.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace Microsoft.Office.Interop.Word
{
  [Guid("0002095E-0000-0000-C000-000000000046")]
  [TypeIdentifier]
  [DefaultMember("Text")]
  [ComImport]
  public interface Range
  {
    /// <summary>
    /// Text is the default member, and it is marshaled to and from Word as a BSTR.
    /// </summary>
    string Text { [DispId(0)] [param: In] [param: MarshalAs(UnmanagedType.BStr)] set; [DispId(0)] [return: MarshalAs(UnmanagedType.BStr)] get; }

    int End { [DispId(4)] [param: In] set; [DispId(4)] get; }

    Font Font { [DispId(5)] [param: In] [param: MarshalAs(UnmanagedType.Interface)] set; [DispId(5)] [return: MarshalAs(UnmanagedType.Interface)] get; }

    Paragraphs Paragraphs { [DispId(59)] [return: MarshalAs(UnmanagedType.Interface)] get; }

    ParagraphFormat ParagraphFormat { [DispId(1102)] [param: In] [param: MarshalAs(UnmanagedType.Interface)] set; [DispId(1102)] [return: MarshalAs(UnmanagedType.Interface)] get; }

    int Italic { [DispId(131)] [param: In] set; [DispId(131)] get; }

    /// <summary>
    /// Start and End are character positions. Setting both to the same value collapses the range to
    /// an insertion point.
    /// </summary>
    [DispId(100)]
    void SetRange([In] int Start, [In] int End);

    /// <summary>
    /// Type is an optional VARIANT passed by reference. Missing.Value lets Word choose its default
    /// break.
    /// </summary>
    [DispId(122)]
    void InsertBreak([In, Optional, MarshalAs(UnmanagedType.Struct)] ref object Type);

    [DispId(161)]
    void InsertParagraphAfter();
  }
}
