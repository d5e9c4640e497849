/*
 * Defines the helper types that the preview dialog uses to build, measure, paginate and search a
 * printed preview. DataInformation holds shared static page geometry, and Text, ImageObject,
 * Column, Newline, Pagebreak, Separator and RestartRows describe elements that are kept in object
 * lists. Several of these types read that geometry when they are constructed. The managers and the
 * paginator work on the finished FixedDocument. Their scans assume that each FixedPage's first
 * child is a Canvas whose TextBlocks carry their source Text in Tag. DefaultHeightManager must
 * load its file before SetDefaultHeight has any effect, and PageOverrideManager.Initialize must
 * run on the rendered document before GetPageName can return names.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using CoreCommonTypes;
using System.Printing;
using CoreFormModel;
using CorePrintEngine;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using System.Windows.Xps;
using ActiproSoftware.Windows.Controls.Ribbon;
using WinSkattMainClass;
using CoreSharedResources;
using System.Windows.Threading;
using CoreDataBase;
using CoreFileSerializer;

#endregion

namespace WinSkattDialogs
{
  /// <summary>
  /// Interaction logic for PreviewDialog.xaml
  /// </summary>
  public partial class PreviewDialog : Window
  {
    public partial class DataInformation
    {

      /// <summary>
      /// Static switch between portrait and landscape geometry. Column.CalculateAutoWidth and the
      /// Separator defaults read it, so it must be set before those elements are created or sized.
      /// </summary>
      public static bool HorizontalPage = false;
      /// <summary>
      /// The landscape size is the portrait PageSizeX and PageSizeY swapped.
      /// </summary>
      public static double HorizontalPageSizeX = 1122.56;
      public static double HorizontalPageSizeY = 793.76;
      public static double HorizontalPageXOffset = 75;
      public static double HorizontalPageYOffset = 75;

      public static double HorizontalPageMaximumYOffset = 75;

      public static double PageSizeX = 793.76;
      public static double PageSizeY = 1122.56;

      /// <summary>
      /// The A3 width equals the portrait height. Dividing by 1.0 leaves both values unchanged.
      /// </summary>
      public static double A3PageSizeX = (1122.56 / 1.0);
      public static double A3PageSizeY = (1587.32 / 1.0);

      public static double ElementToNextElementYOffset = 0;

      /// <summary>
      /// Margins in the same units as the page sizes. Text and ImageObject copy PageXOffset into
      /// PosX when they are constructed, so a later change here does not move elements that already
      /// exist.
      /// </summary>
      public static double PageMaximumYOffset = 75;
      public static double PageXOffset = 75;
      public static double PageYOffset = 75;

      public static double UserYOffset = 0;
    }
    /// <summary>
    /// String identifiers used to pick a report. Most come in pairs whose second value adds "NY".
    /// </summary>
    public class Report
    {
      public Report()
      {
      }

      public const string TEST = "TEST_RAPPORT";

      public const string AKTIEBOLAG = "Aktiebolag_skriv_ut";
      public const string AKTIEBOLAGNY = "Aktiebolag_skriv_utNY";

      public const string STIFTELSE = "Stiftelse_skriv_ut";
      public const string STIFTELSENY = "Stiftelse_skriv_utNY";

      public const string SPECIFIKATION = "Specifikation";
      public const string SPECIFIKATIONLIGGANDE = "SpecifikationLiggande";

      public const string AKTIELISTA = "Aktielista";
      public const string K4= "K4";
      public const string INNEHAV = "Innehav";


      public const string FYSIKER = "Fysiker_Utskrift_kund";
      public const string FYSIKERNY = "FysikerNY_Utskrift_kund";

      public const string HANDELSBOLAG = "HB_skriv_ut";
      public const string HANDELSBOLAGNY = "HB_skriv_utNY";

      public const string UTD = "UTD";
      public const string UTD2 = "UTD2";

      public const string FYSIKERKOMPLETT = "Fysiker_Utskrift_Komplett";
      public const string FYSIKERKOMPLETTNY = "FysikerNY_Utskrift_Komplett";

      public const string LISTA = "LISTA";
      public const string LISTALIGGANDE = "LISTALIGGANDE";

      public const string K4TOTAL = "K4Total";



    }

    /// <summary>
    /// Exposes only a sub-range of another paginator's pages, renumbered from zero. For example,
    /// range 3–5 over a 10-page document stores PageFrom 2 and PageTo 4, PageCount returns 3, and
    /// GetPage(0) returns inner page 2.
    /// </summary>
    public class UserDocumentPaginator : DocumentPaginator
    {
      private DocumentPaginator Paginator;
      private PageRange PageRange;

      public UserDocumentPaginator(DocumentPaginator paginator, PageRange pageRange)
      {
        Paginator = paginator;
        // Converts the 1-based PageRange to 0-based indices. PageTo is clamped to the last
        // existing page, so a range of 3–20 over 10 pages stores PageTo 9.
        PageRange.PageFrom = pageRange.PageFrom - 1;
        PageRange.PageTo = Math.Min(pageRange.PageTo - 1, Paginator.PageCount - 1);
      }

      public override DocumentPage GetPage(int pageNumber)
      {
        // There is no bounds check here. Callers are expected to stay below PageCount.
        return Paginator.GetPage(pageNumber + PageRange.PageFrom);
      }

      public override int PageCount
      {
        get
        {
          // make sure a valid range is selected
          if (PageRange.PageFrom > Paginator.PageCount - 1 || PageRange.PageFrom > PageRange.PageTo)
            return 0;
          return PageRange.PageTo - PageRange.PageFrom + 1;
        }
      }

      /// <summary>
      /// Always reports the count as final. The clamp on PageTo used the wrapped paginator's
      /// PageCount as it was at construction.
      /// </summary>
      public override bool IsPageCountValid
      {
        get { return true; }
      }

      public override Size PageSize
      {
        get { return Paginator.PageSize; }
        // Setting the size writes through to the wrapped paginator.
        set { Paginator.PageSize = value; }
      }

      public override IDocumentPaginatorSource Source
      {
        get { return Paginator.Source; }
      }
    }

    /// <summary>
    /// Caches measured heights of single-line Text elements by font size, so that SetDefaultHeight
    /// can preset a Text's DefaultSize. Each file line has the form "height-fontSize".
    /// </summary>
    public class DefaultHeightManager
    {
      public class DefaultHeight
      {
        public double Height;
        public int FontSizeRequired;

        /// <summary>
        /// Matches only non-wrapping text without line breaks whose font size equals
        /// FontSizeRequired. The element's own height plays no part.
        /// </summary>
        public bool IsValidFor(Text element)
        {
          if (element.TextWrapping == TextWrapping.NoWrap
            && element.Content.Contains("\n") == false
            && element.FontSize == FontSizeRequired)
          {
            return true;
          }
          return false;
        }
      }

      private List<DefaultHeight> DefaultHeightList = new List<DefaultHeight>();
      private bool Loaded = false;

      /// <summary>
      /// Returns the first matching entry in file order, or null if there is none.
      /// </summary>
      private DefaultHeight GetValidFor(Text element)
      {
        for (int i = 0; i < DefaultHeightList.Count; i++)
        {
          if (DefaultHeightList[i].IsValidFor(element))
          {
            return DefaultHeightList[i];
          }
        }

        return null;
      }

      public void LoadDefaultHeights()
      {
        // Loaded is set before the file check, so a missing file is not looked for again. In that
        // case the list stays empty and SetDefaultHeight does nothing.
        if (Loaded == false)
        {
          Loaded = true;
          string Path = WinSkattMainClass.WinSkattMain.Instance.ApplicationPath + "\\Resources\\Textfiles\\PreviewDialogDefaultHeights.txt";
          if (System.IO.File.Exists(Path) == true)
          {
            StreamReader Sr = new StreamReader(Path, Encoding.GetEncoding("ISO-8859-1"));

            while (Sr.EndOfStream == false)
            {
              string Data = Sr.ReadLine();

              // A line such as "14.5-10" gives Height 14.5 and FontSizeRequired 10. Both parses
              // use the current culture, the same culture the generator writes with. A line that
              // fails to parse throws, and the entries already added stay in the list.
              string[] splitArray = Data.Split('-');

              DefaultHeight Dh = new DefaultHeight();
              Dh.Height = double.Parse(splitArray[0]);
              Dh.FontSizeRequired = int.Parse(splitArray[1]);

              DefaultHeightList.Add(Dh);
            }

            Sr.Close();
          }
        }
      }


      /// <summary>
      /// Runs only while LeftCtrl, LeftShift and LeftAlt are all held. It measures every qualifying
      /// TextBlock in the displayed document and rewrites the heights file from those measurements.
      /// </summary>
      public void GenerateDefaultHeights(DocumentViewer documentViewer)
      {

        bool showAdvanced = Keyboard.IsKeyDown(Key.LeftCtrl) && Keyboard.IsKeyDown(Key.LeftShift) && Keyboard.IsKeyDown(Key.LeftAlt);

        if (showAdvanced == false)
        {
          return;
        }

        string Path = WinSkattMainClass.WinSkattMain.Instance.ApplicationPath + "\\Resources\\Textfiles\\PreviewDialogDefaultHeights.txt";

        // Opening the writer creates the file or empties an existing one before the document is
        // scanned.
        StreamWriter Sw = new StreamWriter(Path);

        List<DefaultHeight> DefaultHeightList_tmp = new List<DefaultHeight>();

        FixedDocument fd = documentViewer.Document as FixedDocument;

        for (int i = 0; i < fd.Pages.Count; i++)
        {
          FixedPage fp = fd.Pages[i].Child;

          // Only the first child of each page is inspected, on the assumption that it is the
          // page's Canvas.
          Canvas cav = fp.Children[0] as Canvas;

          for (int j = 0; j < cav.Children.Count; j++)
          {
            if (cav.Children[j].GetType() == typeof(TextBlock))
            {
              TextBlock tb = cav.Children[j] as TextBlock;

              if (tb.Tag.GetType() == typeof(Text))
              {
                Text text = tb.Tag as Text;

                if (text.TextWrapping == TextWrapping.NoWrap
                  && text.Content.Contains("\n") == false)
                {
                  DefaultHeight def = new DefaultHeight();
                  // DesiredSize is the size from the last layout measure, so the document must
                  // already have been laid out for these heights to be meaningful.
                  def.Height = tb.DesiredSize.Height;
                  def.FontSizeRequired = text.FontSize;


                  // Entries are de-duplicated on the pair of font size and height. One font size
                  // can therefore be written with several heights, and on load GetValidFor uses
                  // the first of them.
                  bool Contains = false;

                  for(int h = 0; h < DefaultHeightList_tmp.Count; h++)
                  {
                    if(DefaultHeightList_tmp[h].FontSizeRequired == def.FontSizeRequired && 
                      DefaultHeightList_tmp[h].Height == def.Height)
                    {
                      Contains = true;
                      break;
                    }
                  }

                  if(Contains == false)
                  {
                    DefaultHeightList_tmp.Add(def);
                  }
                }
              }
            }
          }
        }

        for (int i = 0; i < DefaultHeightList_tmp.Count; i++)
        {
          Sw.WriteLine(DefaultHeightList_tmp[i].Height.ToString() + "-" + DefaultHeightList_tmp[i].FontSizeRequired.ToString());
        }

        DefaultHeightList_tmp.Clear();

        Sw.Close();

        // Copies the new file into the Resources folder two levels above the application path,
        // overwriting any file already there.
        File.Copy(Path, WinSkattMainClass.WinSkattMain.Instance.ApplicationPath + "\\..\\..\\Resources\\Textfiles\\PreviewDialogDefaultHeights.txt", true);

        CoreSharedResources.Dialogs.QuickMessage.Show("New default heights have been created for the preview dialog.", "", CoreSharedResources.Dialogs.QuickMessage.Type.Ok, CoreSharedResources.Dialogs.QuickMessage.Image.Information, false, "");
      }

      /// <summary>
      /// Only the height is used. Width is set to 0, and elements without a match keep their
      /// current DefaultSize.
      /// </summary>
      public void SetDefaultHeight(Text element)
      {
        if (DefaultHeightList.Count == 0)
        {
          return;
        }

        DefaultHeight Dh = GetValidFor(element);

        if (Dh != null)
        {
          element.DefaultSize = new Size(0, Dh.Height);
        }
      }
    }

    /// <summary>
    /// Holds a list of elements of any of the element types.
    /// </summary>
    private class Carrier
    {
      public List<object> Elements = new List<object>();
    }

    /// <summary>
    /// One text element to be placed on a page. Width starts as NaN until it is assigned, for
    /// example by Column.CalculateAutoWidth. PageOverrideManager reads UserData.
    /// </summary>
    public class Text
    {
      public double PosX = DataInformation.PageXOffset;
      public double? ForceSetPosY = null;
      public string Content = "";
      public int FontSize = 12;
      public double Width = Double.NaN;
      public Brush Foreground = Brushes.Black;
      public string FontName = "Arial";
      public FontStyle FontStyle = FontStyles.Normal;
      public FontWeight FontWeight = FontWeights.Normal;
      public TextDecorationCollection TextDecoration;
      public TextWrapping TextWrapping = TextWrapping.NoWrap;
      public HorizontalAlignment HorizontalAlignment;
      public VerticalAlignment VerticalAlignment;
      public TextAlignment TextAlignment;
      public bool IgnoreHeightOnCalculations = false;
      /// <summary>
      /// Filled by DefaultHeightManager.SetDefaultHeight when a cached height matches.
      /// </summary>
      public Size? DefaultSize = null;

      public string UserData = "";
    }

    /// <summary>
    /// An image element. ValidateImage reads the file's size and scales it down proportionally so
    /// that it is no taller than MaxSizeY.
    /// </summary>
    public class ImageObject
    {
      public double PosX = DataInformation.PageXOffset;
      public double? ForceSetPosY = null;
      public double Width, Height;
      public string FileName = "";
      public double MaxSizeY = 600;
      public bool IgnoreHeightOnCalculations = false;

      private bool isValid = false;

      public string UserData = "";

      public void ValidateImage()
      {
        ImageSource img = null;

        // Each failure path (empty name, missing file, or a conversion that yields no ImageSource)
        // clears isValid and returns before Width and Height are touched.
        if (FileName.Length != 0)
        {
          if (System.IO.File.Exists(FileName))
          {
            img = new ImageSourceConverter().ConvertFromString(FileName) as ImageSource;

            if (img != null)
            {
              isValid = true;
            }
            else
            {
              isValid = false;
              return;
            }
          }
          else
          {
            isValid = false;
            return;
          }
        }
        else
        {
          isValid = false;
          return;
        }

        Width = img.Width;
        Height = img.Height;

        // For example, an 800×1200 image with MaxSizeY 600 gives a factor of 0.5 and ends up
        // 400×600. Images at or below the limit keep their size.
        if (Height > MaxSizeY)
        {
          double factor = MaxSizeY / Height;

          Width = Width * factor;
          Height = Height * factor;
        }
      }

      /// <summary>
      /// Returns false until ValidateImage has succeeded.
      /// </summary>
      public bool IsValid()
      {
        return isValid;
      }
    }

    /// <summary>
    /// Elements placed side by side by PosX, with helpers to size them and to copy layout from
    /// another Column.
    /// </summary>
    private class Column
    {
      /// <summary>
      /// A negative offset, so each computed width stops 3 units short of the next element or the
      /// margin.
      /// </summary>
      public static double AutoWidthOffset = -3;
      public List<object> Elements = new List<object>();
      public bool IgnoreHeightOnCalculations = false;

      public string UserData = "";

      /// <summary>
      /// A Text that is followed by another Text gets a width reaching to that Text's PosX. The
      /// last element, if it is a Text, reaches to the right margin. For example, in portrait a
      /// Text at 75 followed by one at 275 gets 200 − 3 = 197. A last Text at 400 gets 793.76 − 150
      /// − 325 − 3 = 315.76. Right-aligned texts, and texts followed by a non-Text, are left as
      /// they are. Widths come out positive only when the elements are in ascending PosX order.
      /// </summary>
      public void CalculateAutoWidth()
      {
        for (int i = 0; i < Elements.Count; i++)
        {
          if (i < Elements.Count - 1)
          {
            if ((Elements[i].GetType() == typeof(Text))
              && (Elements[i + 1].GetType() == typeof(Text)))
            {
              Text text = Elements[i] as Text;
              Text nextText = Elements[i + 1] as Text;

              if (text.TextAlignment != TextAlignment.Right)
              {
                text.Width = nextText.PosX - text.PosX;
                text.Width = text.Width + AutoWidthOffset;
              }
            }
          }
          else
          {
            if ((Elements[i].GetType() == typeof(Text)))
            {
              Text text = Elements[i] as Text;

              if (text.TextAlignment != TextAlignment.Right)
              {
                if (DataInformation.HorizontalPage == true)
                {
                  text.Width = DataInformation.HorizontalPageSizeX - (DataInformation.HorizontalPageXOffset * 2.0) - (text.PosX - DataInformation.HorizontalPageXOffset);
                }
                else
                {
                  text.Width = DataInformation.PageSizeX - (DataInformation.PageXOffset * 2.0) - (text.PosX - DataInformation.PageXOffset);
                }
                
                text.Width = text.Width + AutoWidthOffset;
              }
            }
          }
        }
      }

      /// <summary>
      /// Copies width, alignment and PosX index by index from other. other needs a Text at every
      /// index where this Column has one.
      /// </summary>
      public void UpdateDefault(Column other)
      {
        this.UpdateElementsWidth(other);
        this.UpdateElementsTextAlignment(other);
        this.UpdateElementsPosition(other);
      }

      /// <summary>
      /// Only Text elements are changed. Other element types are skipped.
      /// </summary>
      public void SetAsBold()
      {
        for (int i = 0; i < Elements.Count; i++)
        {
          if (Elements[i].GetType() == typeof(Text))
          {
            Text text = Elements[i] as Text;

            text.FontWeight = FontWeights.Bold;
          }
        }
      }

      public void UpdateElementsWidth(Column other)
      {
        for (int i = 0; i < Elements.Count; i++)
        {
          if (Elements[i].GetType() == typeof(Text))
          {
            Text this_text = Elements[i] as Text;
            Text other_text = other.Elements[i] as Text;

            this_text.Width = other_text.Width;
          }
        }
      }

      public void UpdateElementsTextAlignment(Column other)
      {
        for (int i = 0; i < Elements.Count; i++)
        {
          if (Elements[i].GetType() == typeof(Text))
          {
            Text this_text = Elements[i] as Text;
            Text other_text = other.Elements[i] as Text;

            this_text.TextAlignment = other_text.TextAlignment;
          }
        }
      }

      public void UpdateElementsPosition(Column other)
      {
        for (int i = 0; i < Elements.Count; i++)
        {
          if (Elements[i].GetType() == typeof(Text))
          {
            Text this_text = Elements[i] as Text;
            Text other_text = other.Elements[i] as Text;

            this_text.PosX = other_text.PosX;
          }
        }
      }
    }

    /// <summary>
    /// A vertical gap. A new instance takes the value DefaultNewlineHeight has at the moment it is
    /// constructed.
    /// </summary>
    private class Newline
    {
      public static double DefaultNewlineHeight = 10;
      public double Height = DefaultNewlineHeight;

      public Newline()
      {

      }

      public Newline(double height)
      {
        Height = height;
      }
    }

    /// <summary>
    /// Carries no data. Only its presence in an element list matters.
    /// </summary>
    private class Pagebreak
    {

    }

    /// <summary>
    /// A horizontal rule. Its width and X default to the content area between the margins,
    /// evaluated at construction: 643.76 wide at 75 in portrait, or 972.56 wide at 75 in landscape.
    /// </summary>
    private class Separator
    {
      public Brush Background = Brushes.Gray;
      public double? ForceSetPosY = null;
      public double Height = DefaultSeparatorHeight;
      public double Width = DefaultSeparatorWidth;
      public double PosX = DefaultSeparatorPosX;
      public bool IgnoreHeightOnCalculations = false;

      public string UserData = "";

      public static double DefaultSeparatorWidth
      {
        get
        {
          if (DataInformation.HorizontalPage == true)
          {
            return DataInformation.HorizontalPageSizeX - (DataInformation.HorizontalPageXOffset * 2.0);
          }
          return DataInformation.PageSizeX - (DataInformation.PageXOffset * 2.0);
        }
      }

      public static double DefaultSeparatorPosX
      {
        get
        {
          if (DataInformation.HorizontalPage == true)
          {
            return DataInformation.HorizontalPageXOffset;
          }
          return DataInformation.PageXOffset;
        }
      }

      public static double DefaultSeparatorHeight = 0.5;
    }

    /// <summary>
    /// A marker element that carries only UserData.
    /// </summary>
    private class RestartRows
    {
      public string UserData = "";
    }

    /// <summary>
    /// Maps page indices to names. SetupPageOverrides turns "PageOverride" markers in Text UserData
    /// into ranges running from a start Text to an end Text. Initialize then records every page on
    /// which a range's texts appear, and GetPageName joins the names recorded for a page.
    /// </summary>
    public class PageOverrideManager
    {
      private class PageOverride
      {
        public string PageName;
        public object StartElement;
        public object EndElement;
        /// <summary>
        /// Zero-based page indices without duplicates. AddOnPage ignores repeats.
        /// </summary>
        private List<int> OnPages = new List<int>();

        public PageOverride(object startElement, object endElement, string pageName)
        {
          this.PageName = pageName;
          this.StartElement = startElement;
          this.EndElement = endElement;
        }

        public void AddOnPage(int pageNumber)
        {
          if (OnPages.Contains(pageNumber) == false)
          {
            OnPages.Add(pageNumber);
          }
        }

        public bool IsOnPage(int pageNumber)
        {
          if (OnPages.Contains(pageNumber) == true)
          {
            return true;
          }

          return false;
        }

        public void Clear()
        {
          this.OnPages.Clear();
        }
      }

      private List<PageOverride> pageOverrideList = new List<PageOverride>();

      public void Add(object startElement, object endElement, string pageName)
      {
        pageOverrideList.Add(new PageOverride(startElement, endElement, pageName));
      }

      /// <summary>
      /// Must run after the document has been rendered into the viewer. SetupPageOverrides appends
      /// to the existing list, and Clear empties it. Each range is searched starting at startPage,
      /// the page where the previous range ended, which assumes the ranges follow document order.
      /// </summary>
      public void Initialize(DocumentViewer documentViewer)
      {
        SetupPageOverrides();

        FixedDocument fd = documentViewer.Document as FixedDocument;

        int startPage = 0;

        for (int j = 0; j < pageOverrideList.Count; j++)
        {
          PageOverride p = pageOverrideList[j];

          bool onPage = false;

          int lastPageInserted = -1;

          for (int i = startPage; i < fd.Pages.Count; i++)
          {
            FixedPage fp = fd.Pages[i].Child;

            bool exitFor = false;

            for (int k = 0; k < fp.Children.Count; k++)
            {
              Canvas c = fp.Children[k] as Canvas;

              for (int l = 0; l < c.Children.Count; l++)
              {
                UIElement u = c.Children[l];
                if (u.GetType() == typeof(TextBlock))
                {
                  TextBlock tb = u as TextBlock;
                  object t = tb.Tag;

                  if (t.GetType() == typeof(Text))
                  {
                    Text text = t as Text;

                    // A reference comparison: the Text stored in the TextBlock's Tag must be the
                    // very object that was marked.
                    if (p.StartElement as Text == text)
                    {
                      if (i != lastPageInserted)
                      {
                        p.AddOnPage(i);
                        lastPageInserted = i;
                      }

                      // Once the start Text is seen, each later TextBlock marks its page, until
                      // the end Text is reached. lastPageInserted keeps each page from being added
                      // twice in a row.
                      onPage = true;
                    }
                    else if (onPage == true)
                    {
                      if (i != lastPageInserted)
                      {
                        p.AddOnPage(i);
                        lastPageInserted = i;
                      }

                      if (p.EndElement as Text == text)
                      {
                        exitFor = true;
                        // Keeps i as the next start rather than i + 1, so the next range may begin
                        // on the same page this one ends on.
                        startPage = i;
                        break;
                      }
                    }
                  }
                }
              }
            }

            if (exitFor == true)
            {
              break;
            }
          }
        }
      }

      /// <summary>
      /// Walks dataInformation.dataList and collects each item's Texts through GetTexts. Every Text
      /// whose UserData contains "PageOverride" opens a new range and closes the open one at the
      /// Text just before it. The name is the token that follows "PageOverride" in the UserData
      /// split on '¤', so "PageOverride¤X" gives "X".
      /// </summary>
      private void SetupPageOverrides()
      {
        Text beginOverrideText = null;
        Text endOverrideText = null;

        List<Text> texts = new List<Text>();

        Text lastText = null;

        for (int i = 0; i < dataInformation.dataList.Count; i++)
        {
          GetTexts(dataInformation.dataList[i], ref texts);

          for (int j = 0; j < texts.Count; j++)
          {
            Text t = texts[j];

            if (t.UserData.Contains("PageOverride") == true)
            {
              //Starta ny pageOverride
              if (beginOverrideText == null)
              {
                beginOverrideText = t;
              }
              else
              {
                // The previous range ends at the Text just before the new marker.
                endOverrideText = lastText;

                string[] sp = beginOverrideText.UserData.Split('¤');
                string pageName = "";

                for (int k = 0; k < sp.Length; k++)
                {
                  if ((sp[k] == "PageOverride") == true)
                  {
                    pageName = sp[k + 1];
                    break;
                  }
                }

                this.Add(beginOverrideText, endOverrideText, pageName);

                beginOverrideText = null;
                endOverrideText = null;
                lastText = null;

                // The current marker opens the next range. Because lastText was cleared just
                // above, it is set to this marker at the bottom of the loop.
                beginOverrideText = t;
              }
            }

            lastText = t;
          }

          texts.Clear();

          if (beginOverrideText != null && endOverrideText != null)
          {
            string[] sp = beginOverrideText.UserData.Split('¤');
            string pageName = "";

            for (int k = 0; k < sp.Length; k++)
            {
              if ((sp[k] == "PageOverride") == true)
              {
                pageName = sp[k + 1];
                break;
              }
            }

            this.Add(beginOverrideText, endOverrideText, pageName);

            beginOverrideText = null;
            endOverrideText = null;
            lastText = null;
          }
        }

        // A range still open after all items ends at the last Text seen.
        if (beginOverrideText != null)
        {
          endOverrideText = lastText;

          if (beginOverrideText != null && endOverrideText != null)
          {

            string[] sp = beginOverrideText.UserData.Split('¤');
            string pageName = "";

            for (int k = 0; k < sp.Length; k++)
            {
              if ((sp[k] == "PageOverride") == true)
              {
                pageName = sp[k + 1];
                break;
              }
            }

            this.Add(beginOverrideText, endOverrideText, pageName);
          }
        }

      }

      /// <summary>
      /// Clears each override's pages and then the list itself, so the next Initialize starts from
      /// scratch.
      /// </summary>
      public void Clear()
      {
        for (int i = 0; i < pageOverrideList.Count; i++)
        {
          pageOverrideList[i].Clear();
        }

        pageOverrideList.Clear();
      }

      /// <summary>
      /// Takes a zero-based page index. Returns "" when no range covers the page, or several names
      /// joined with ", " when ranges overlap, such as "A, B".
      /// </summary>
      public string GetPageName(int pageNumber)
      {
        string returnPageName = "";

        for (int i = 0; i < pageOverrideList.Count; i++)
        {
          PageOverride p = pageOverrideList[i];
          if (p.IsOnPage(pageNumber) == true)
          {
            if (returnPageName.Length != 0)
            {
              returnPageName = returnPageName + ", ";
            }
            returnPageName = returnPageName + p.PageName;
          }
        }

        return returnPageName;
      }

    }

    /// <summary>
    /// Finds TextBlocks containing the search text, case-insensitively, and steps through them on
    /// repeated calls. The current match is highlighted by laying a TextBox with that text selected
    /// over the TextBlock and hiding the TextBlock itself. lastSearch and searchIndex carry the
    /// position from one call to the next.
    /// </summary>
    public class SearchSelector
    {
      private TextBox textBox = new TextBox();
      private TextBlock lastTextBlock = null;

      private string lastSearch = "";

      private int searchIndex = -1;

      public void Search(string text, DocumentViewer documentViewer, ListBox thumbnailListBox)
      {
        Search(text, documentViewer, thumbnailListBox, false);
      }

      public void Search(string text, DocumentViewer documentViewer, ListBox thumbnailListBox, bool searchPrevious)
      {
        // An empty search removes the highlight and resets the position.
        if (text.Length == 0)
        {
          UpdateTextBox(null, null, null, null);
          searchIndex = -1;
          lastSearch = "";
          return;
        }

        FixedDocument fd = documentViewer.Document as FixedDocument;

        List<TextBlock> textSearchInstances = new List<TextBlock>();

        string thousandSeparatedText = "";
        double textNumber = 0;
        // Numeric input is also matched in its thousand-separated form, so a typed number can find
        // a formatted amount.
        if (double.TryParse(text, out textNumber))
        {
          thousandSeparatedText = FormatString.ThousandSeparator(text);
        }

        for (int i = 0; i < fd.Pages.Count; i++)
        {
          FixedPage fp = fd.Pages[i].Child;

          //0 == default canvasen i varje sida.
          Canvas c = fp.Children[0] as Canvas;

          for (int j = 0; j < c.Children.Count; j++)
          {
            UIElement u = c.Children[j];

            if (u.GetType() != typeof(TextBlock))
              continue;

            TextBlock textBlock = u as TextBlock;

            // Both sides are lower-cased, which makes the match case-insensitive.
            if (textBlock.Text.ToLower().Contains(text.ToLower()) == true)
            {
              textSearchInstances.Add(textBlock);
            }
            else if(thousandSeparatedText != "" && textBlock.Text.ToLower().Contains(thousandSeparatedText.ToLower()) == true)
            {
              textSearchInstances.Add(textBlock);
            }
          }
        }

        // No matches removes the highlight, resets the state, and tells the user the text was not
        // found.
        if (textSearchInstances.Count == 0)
        {
          UpdateTextBox(null, null, null, null);
          searchIndex = -1;
          lastSearch = "";

          string information = "Det går inte att hitta \"" + text + "\".";

          CoreSharedResources.Dialogs.QuickMessage.Show(information, "", CoreSharedResources.Dialogs.QuickMessage.Type.Ok, CoreSharedResources.Dialogs.QuickMessage.Image.Warning, false, "");

          return;
        }

        // A new search text restarts from the first match.
        if (lastSearch != text)
        {
          searchIndex = -1;
        }

        // Indices wrap around the list. With 3 matches, stepping back from 0 goes to 2, and
        // stepping forward from 2 goes to 0. The first step of a new search lands on index 0 in
        // either direction.
        if (searchPrevious == true)
        {
          if (searchIndex == -1)
          {
            searchIndex = 0;

          }
          else
          {
            searchIndex = searchIndex - 1;
          }

          if (searchIndex < 0)
          {
            searchIndex = textSearchInstances.Count - 1;
          }
        }
        else
        {
          if (searchIndex == -1)
          {
            searchIndex = 0;

          }
          else
          {
            searchIndex = searchIndex + 1;
          }


          if (searchIndex == textSearchInstances.Count)
          {
            searchIndex = 0;
          }

        }

        UpdateTextBox(textSearchInstances[searchIndex], text, documentViewer, thumbnailListBox);

        lastSearch = text;

        textSearchInstances.Clear();
      }

      /// <summary>
      /// A single TextBox is reused. It is detached from its old Canvas first, because a WPF
      /// element can have only one parent.
      /// </summary>
      private void UpdateTextBox(TextBlock textBlock, string text, DocumentViewer documentViewer, ListBox thumbnailListBox)
      {
        if (textBox.Parent != null)
        {
          (textBox.Parent as Canvas).Children.Remove(textBox);
        }

        if (textBlock != null)
        {
          textBox.IsHitTestVisible = true;
          textBox.Focusable = true;

          textBox.Width = textBlock.Width;
          textBox.FontFamily = textBlock.FontFamily;
          textBox.FontSize = textBlock.FontSize;
          textBox.FontStyle = textBlock.FontStyle;
          textBox.FontWeight = textBlock.FontWeight;
          textBox.TextWrapping = textBlock.TextWrapping;
          textBox.Width = textBlock.Width;
          textBox.Height = textBlock.Height;
          textBox.Text = textBlock.Text;

          textBox.HorizontalAlignment = textBlock.HorizontalAlignment;
          textBox.VerticalAlignment = textBlock.VerticalAlignment;
          textBox.TextAlignment = textBlock.TextAlignment;

          textBox.BorderThickness = new Thickness(0, 0, 0, 0);
          textBox.Padding = new Thickness(-2, 0, -2, 0);
          // Focus is requested while the box is still focusable. Focusability and hit-testing are
          // switched off again after the selection is set.
          textBox.Focus();

          int selectStart = textBlock.Text.ToLower().IndexOf(text.ToLower());


          // If the raw text is not found, the match came from the thousand-separated form, so that
          // form and its length are used for the selection.
          if (selectStart == -1)
          {
            
            text = FormatString.ThousandSeparator(text);
            
            selectStart = textBlock.Text.ToLower().IndexOf(text.ToLower());
          }

          textBox.Select(selectStart, text.Length);

          textBox.UndoLimit = 0;
          textBox.IsUndoEnabled = false;
          textBox.Background = null;
          textBox.BorderBrush = null;
          textBox.IsHitTestVisible = false;
          textBox.Focusable = false;

          (textBlock.Parent as Canvas).Children.Add(textBox);

          Canvas.SetLeft(textBox, Canvas.GetLeft(textBlock));
          Canvas.SetTop(textBox, Canvas.GetTop(textBlock));

          // Places the overlay above the TextBlock at the same Canvas position.
          Panel.SetZIndex(textBox, 1);

          int page = GetPage(textBlock.Parent as Canvas, documentViewer);

          // GetPage returns a zero-based index, while GoToPage takes a page number starting at 1.
          documentViewer.GoToPage(page + 1);
          textBlock.BringIntoView();

          // Hides the original TextBlock so only the overlay shows. The TextBlock hidden before is
          // made visible again below, unless it is the same one.
          textBlock.Visibility = Visibility.Hidden;
        }

        if (lastTextBlock != null)
        {
          if (lastTextBlock != textBlock)
          {
            lastTextBlock.Visibility = Visibility.Visible;
          }
        }
        lastTextBlock = textBlock;
      }

      /// <summary>
      /// Returns the zero-based index of the page whose first Canvas is the given one, or -1 if
      /// none matches.
      /// </summary>
      private int GetPage(Canvas canvas, DocumentViewer documentViewer)
      {
        FixedDocument fd = documentViewer.Document as FixedDocument;

        for (int i = 0; i < fd.Pages.Count; i++)
        {
          FixedPage fp = fd.Pages[i].Child;

          //0 == default canvasen i varje sida.
          Canvas c = fp.Children[0] as Canvas;

          if (c == canvas)
          {
            return i;
          }
        }

        return -1;

      }

    }
  }
}
