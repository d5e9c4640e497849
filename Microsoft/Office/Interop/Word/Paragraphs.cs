/*
 * Declares a Word paragraphs collection whose Alignment and LineSpacing setters apply to every
 * paragraph it holds. The collection comes from Range.Paragraphs.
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
  [Guid("00020958-0000-0000-C000-000000000046")]
  [DefaultMember("Item")]
  [ComImport]
  public interface Paragraphs : IEnumerable
  {
    WdParagraphAlignment Alignment { [DispId(101)] [param: In] set; [DispId(101)] get; }

    float LineSpacing { [DispId(109)] [param: In] set; [DispId(109)] get; }
  }
}
