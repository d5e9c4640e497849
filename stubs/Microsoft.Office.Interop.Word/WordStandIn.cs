// Stand-in for Microsoft Word, the host program that the Word export (WinSkattExcelExport.
// ExportToWord) drives through the interop interfaces. Word cannot be had here, so this keeps the
// document the export builds: the text of the main story and of the footer, with the font,
// paragraph and page settings it is given, and on SaveAs writes the text into a plain file.
// Paragraph marks become line breaks, a page break stays a form feed, and a field is written as
// its field code in braces ({PAGE}, {NUMPAGES}). Nothing is shown; Visible is kept as set.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Microsoft.Office.Interop.Word;

namespace WordStandIn
{
    public class WordApplication : Application
    {
        private readonly WordDocuments documents;

        public WordApplication()
        {
            documents = new WordDocuments(this);
        }

        internal WordDocument ActiveDocument { get; set; }

        public Documents Documents { get { return documents; } }

        public Window ActiveWindow { get { return ActiveDocument != null ? ActiveDocument.ActiveWindow : null; } }

        public bool Visible { get; set; }

        // Quitting closes the documents unsaved, whatever SaveChanges says: the export quits only to discard.
        public void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
            ActiveDocument = null;
        }
    }

    internal class WordDocuments : Documents
    {
        private readonly WordApplication application;
        private readonly List<WordDocument> list = new List<WordDocument>();

        public WordDocuments(WordApplication application)
        {
            this.application = application;
        }

        public Document Add(ref object Template, ref object NewTemplate, ref object DocumentType, ref object Visible)
        {
            WordDocument document = new WordDocument();
            list.Add(document);
            application.ActiveDocument = document;
            return document;
        }

        public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
    }

    /// <summary>
    /// A story (the main text or the footer): its text and the formatting last set on it.
    /// </summary>
    internal class Story
    {
        public readonly StringBuilder Text = new StringBuilder();
        public readonly WordFont Font = new WordFont();
        public readonly WordParagraphFormat ParagraphFormat = new WordParagraphFormat();
        public readonly WordParagraphs Paragraphs = new WordParagraphs();
    }

    internal class WordDocument : Document
    {
        public readonly Story Main = new Story();
        public readonly Story Footer = new Story();
        public readonly WordPageSetup PageSetup = new WordPageSetup();
        private readonly WordWindow window;

        public WordDocument()
        {
            window = new WordWindow(this);
        }

        public Window ActiveWindow { get { return window; } }

        public Range Range(ref object Start, ref object End)
        {
            int start = Start is int ? (int)Start : 0;
            int end = End is int ? (int)End : Main.Text.Length;
            return new WordRange(Main, start, end);
        }

        public void SaveAs(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password, ref object AddToRecentFiles, ref object WritePassword, ref object ReadOnlyRecommended, ref object EmbedTrueTypeFonts, ref object SaveNativePictureFormat, ref object SaveFormsData, ref object SaveAsAOCELetter, ref object Encoding, ref object InsertLineBreaks, ref object AllowSubstitutions, ref object LineEnding, ref object AddBiDiMarks)
        {
            StringBuilder text = new StringBuilder(PlainText(Main));
            if (Footer.Text.Length != 0)
            {
                text.Append(Environment.NewLine).Append(PlainText(Footer));
            }
            File.WriteAllText(FileName.ToString(), text.ToString(), System.Text.Encoding.UTF8);
        }

        private static string PlainText(Story story)
        {
            return story.Text.ToString().Replace("\r\n", "\n").Replace("\r", "\n").Replace("\n", Environment.NewLine);
        }
    }

    internal class WordWindow : Window
    {
        private readonly WordPane pane;

        public WordWindow(WordDocument document)
        {
            pane = new WordPane(document);
        }

        public Pane ActivePane { get { return pane; } }

        public Selection Selection { get { return pane.Selection; } }
    }

    internal class WordPane : Pane
    {
        private readonly WordView view = new WordView();
        private readonly WordSelection selection;

        public WordPane(WordDocument document)
        {
            selection = new WordSelection(document, view);
        }

        public Selection Selection { get { return selection; } }

        public View View { get { return view; } }
    }

    internal class WordView : View
    {
        public WdSeekView SeekView { get; set; }
    }

    /// <summary>
    /// The insertion point: in the main story, or in the footer while the view looks at a footer.
    /// </summary>
    internal class WordSelection : Selection
    {
        private readonly WordDocument document;
        private readonly WordView view;
        private int mainPosition;
        private int footerPosition;

        public WordSelection(WordDocument document, WordView view)
        {
            this.document = document;
            this.view = view;
        }

        private bool InFooter
        {
            get
            {
                return view.SeekView == WdSeekView.wdSeekPrimaryFooter || view.SeekView == WdSeekView.wdSeekFirstPageFooter ||
                    view.SeekView == WdSeekView.wdSeekEvenPagesFooter || view.SeekView == WdSeekView.wdSeekCurrentPageFooter;
            }
        }

        internal Story Story { get { return InFooter ? document.Footer : document.Main; } }

        internal int Position
        {
            get { return Math.Min(InFooter ? footerPosition : mainPosition, Story.Text.Length); }
            set { if (InFooter) footerPosition = value; else mainPosition = value; }
        }

        public Range Range { get { return new WordRange(Story, Position, Position); } }

        public Font Font { get { return Story.Font; } set { } }

        public ParagraphFormat ParagraphFormat { get { return Story.ParagraphFormat; } set { } }

        public Paragraphs Paragraphs { get { return Story.Paragraphs; } }

        public Fields Fields { get { return new WordFields(this); } }

        public PageSetup PageSetup { get { return document.PageSetup; } set { } }

        public void TypeText(string Text)
        {
            int position = Position;
            Story.Text.Insert(position, Text);
            Position = position + Text.Length;
        }
    }

    internal class WordFields : Fields
    {
        private readonly WordSelection selection;

        public WordFields(WordSelection selection)
        {
            this.selection = selection;
        }

        /// <summary>
        /// Writes the field code at the range; the insertion point moves past it when it stood
        /// there.
        /// </summary>
        public Field Add(Range Range, ref object Type, ref object Text, ref object PreserveFormatting)
        {
            WordRange range = (WordRange)Range;
            string name = Type is WdFieldType ? ((WdFieldType)Type).ToString().Substring("wdField".Length).ToUpperInvariant() : Convert.ToString(Type);
            string code = "{" + name + "}";
            range.Story.Text.Insert(range.Start, code);
            if (range.Story == selection.Story && selection.Position >= range.Start)
            {
                selection.Position += code.Length;
            }
            return new WordField();
        }

        public IEnumerator GetEnumerator() { return new object[0].GetEnumerator(); }
    }

    internal class WordField : Field
    {
    }

    /// <summary>
    /// A stretch of a story between two character positions.
    /// </summary>
    internal class WordRange : Range
    {
        internal readonly Story Story;
        internal int Start;
        private int end;

        public WordRange(Story story, int start, int end)
        {
            Story = story;
            Start = Math.Min(start, story.Text.Length);
            this.end = Math.Min(Math.Max(end, Start), story.Text.Length);
        }

        /// <summary>
        /// Assigning replaces the range's content; the range then covers the new text.
        /// </summary>
        public string Text
        {
            get { return Story.Text.ToString(Start, end - Start); }
            set
            {
                Story.Text.Remove(Start, end - Start);
                Story.Text.Insert(Start, value);
                end = Start + value.Length;
            }
        }

        public int End { get { return end; } set { end = Math.Min(Math.Max(value, Start), Story.Text.Length); } }

        public Font Font { get { return Story.Font; } set { } }

        public Paragraphs Paragraphs { get { return Story.Paragraphs; } }

        public ParagraphFormat ParagraphFormat { get { return Story.ParagraphFormat; } set { } }

        public int Italic { get { return Story.Font.Italic; } set { Story.Font.Italic = value; } }

        public void SetRange(int Start, int End)
        {
            this.Start = Math.Min(Math.Max(Start, 0), Story.Text.Length);
            this.End = End;
        }

        /// <summary>
        /// A page break (a form feed) in place of the range; the range collapses after it.
        /// </summary>
        public void InsertBreak(ref object Type)
        {
            Text = "\f";
            Start = end;
        }

        /// <summary>
        /// A paragraph mark after the range, which then takes it in.
        /// </summary>
        public void InsertParagraphAfter()
        {
            Story.Text.Insert(end, "\r");
            end++;
        }
    }

    internal class WordFont : Font
    {
        public int Bold { get; set; }
        public int Italic { get; set; }
        public string Name { get; set; }
        public float Size { get; set; }
    }

    internal class WordParagraphFormat : ParagraphFormat
    {
        private readonly WordTabStops tabStops = new WordTabStops();

        public float SpaceAfter { get; set; }
        public WdLineSpacing LineSpacingRule { get; set; }
        public TabStops TabStops { get { return tabStops; } set { } }
    }

    internal class WordTabStops : TabStops
    {
        private readonly List<float> positions = new List<float>();

        public void ClearAll() { positions.Clear(); }

        public IEnumerator GetEnumerator() { return positions.GetEnumerator(); }
    }

    internal class WordParagraphs : Paragraphs
    {
        public WdParagraphAlignment Alignment { get; set; }
        public float LineSpacing { get; set; }

        public IEnumerator GetEnumerator() { return new object[0].GetEnumerator(); }
    }

    internal class WordPageSetup : PageSetup
    {
        public float TopMargin { get; set; }
        public float BottomMargin { get; set; }
        public float HeaderDistance { get; set; }
    }
}
