/*
 * Builds and tears down the attachment-manager worksheet screen, which shows the return's forms as
 * tree entries that can be dragged, opened and inspected. PreProcessForm saves the current zoom
 * and worksheet appearance and forces left alignment. It then finds the tree views and canvases in
 * the form canvas by name and turns each included series-1 form into a tree item before drawing
 * connector lines, sorting and wiring mouse, drag and per-frame rendering handlers.
 * PostProcessForm undoes this in reverse: it saves and restores zoom and appearance, unhooks the
 * handlers, empties the trees and puts the template element back. The static BilagehanterareType
 * decides whether the FLIK1 layout (three form trees, a comment tree and Deklarationskontroll) or
 * the single-tree FLIK2 layout is built. Both methods work on the same fields, so PreProcessForm
 * must run before PostProcessForm.
 */
using System;
using System.Linq;
using System.Collections.Generic;
// WinSkatt framework internal functions
using CoreInfo;
using CoreEventManager;
using CoreFormModel;
using CoreFormMode;
// WinSkatt tax internal functions
using CommonWinSkattFunctions;
using WinSkattDialogs;
using WinSkattMainClass;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Input;
using System.Windows.Media.Animation;
using CoreUtilities;
using CoreDataBase;
using WinSkattWarningManager;

using System.Printing;
using System.Windows.Documents;
using System.Windows.Xps.Packaging;
using System.Windows.Xps;
using System.Windows.Markup;
using System.Windows.Annotations;
using System.Windows.Annotations.Storage;
using Microsoft.Win32;
using WinSkatt;
using System.Data;

using CoreSharedResources;

public partial class P_BILAGEHANTERARE : WinSkattGeneralFormWorksheet
{
    private const double scrollSpeed = 300;
    private const double scrollInterpolationPixels = 75;
    private const double resizeYOffset = 25;
    private const double resizeYMinimum = 550;
    /// <summary>
    /// Slider value from before this screen opened; PreProcessForm stores it and PostProcessForm
    /// puts it back after saving the screen's own zoom.
    /// </summary>
    private double oldZoomValue;
    /// <summary>
    /// Static, so every instance shares it; PreProcessForm reads it to pick which tree views,
    /// header items and tabs to set up.
    /// </summary>
    public static Type BilagehanterareType;
    public ScrollViewer MainScreen_Scroller;
    public Canvas MainScreen_Canvas;
    public Canvas Deklaration_Canvas;
    public TabControl MainScreen_TabControl;
    public TabControl SubTabCtrl;
    public TreeView TreeView1;
    public TreeView TreeView2;
    public TreeView TreeView3;
    public TreeView TreeView4;
    public TreeView TreeView5;
    public TreeView Kommentar_TreeView;
    /// <summary>
    /// Header items whose children are the form entries; in FLIK2 only TreeViewItem_Forms1 is
    /// assigned, so the other two stay null.
    /// </summary>
    public TreeViewItem TreeViewItem_Forms1;
    public TreeViewItem TreeViewItem_Forms2;
    public TreeViewItem TreeViewItem_Forms3;
    public TreeViewItem Kommentar_TreeViewItem;
    /// <summary>
    /// Template item from the markup; it is removed at startup and added back in PostProcessForm so
    /// a later PreProcessForm can find it again as the first child.
    /// </summary>
    public TreeViewItem TreeViewItem_DefaultElement;
    public Path Path_DefaultElement;
    public Canvas LineCanvas1;
    public Canvas LineCanvas2;
    public Canvas LineCanvas3;
    public int CurrentInserterPosition;
    public int CurrentInserterPosition_Level;
    private StackPanel Inserter_Element;
    /// <summary>
    /// Top-left corner of each forms header in its own tree view's coordinates, measured once after
    /// the markup is loaded.
    /// </summary>
    private Point StartupFirstElementOffset1;
    private Point StartupFirstElementOffset2;
    private Point OuterLineTranslate;
    /// <summary>
    /// Both are set just before the first UpdateConnections call: outer (45,14), inner (36,14).
    /// </summary>
    private Point InnerLineTranslate;
    public Image Default_Image_Hint = new Image();
    public Image Default_Image_Warning = new Image();
    public Image Default_Image_Finished = new Image();
    public Image Default_Image_Print = new Image();
    public Image Default_Image_Error = new Image();
    private bool Dragging;
    private Button CurrentDragButton;
    private Point StartDragMousePosition;
    private Point LastMousePosition;
    private Point LastMousePosition2;
    private Brush Default_Brush;
    private Brush Selected_Brush;
    public TreeViewItem LastClickedElement;
    public bool NeedLineUpdate;
    private bool CanDropToSort;
    private TreeViewItem LastValidDraggingElement;
    /// <summary>
    /// Vertical distance in canvas coordinates from the forms header to its first child; it is
    /// measured only when at least one form was added and otherwise stays 0.
    /// </summary>
    private double YBetweenTwoFormElements1;
    private DateTime deltaTimeHelper;
    private bool mainForm;
    private ScrollViewer DeklarationScroller;
    // Nullable is used if the user updates HideMood, and not just that a form is active
    public Nullable<bool> ShowErrors = null;
    public Nullable<bool> ShowWarnings = null;
    public Nullable<bool> ShowTips = null;
    public Nullable<bool> ShowHidden = null;
    private bool IsMultiple = true;
    public bool CanUpdateLayout;

    /// <summary>
    /// Passes the page and multiple numbers to the worksheet base class unchanged.
    /// </summary>
    public P_BILAGEHANTERARE(System.Int64 pageNo, System.Int64 multNo) : base(pageNo, multNo) { }

    /// <summary>
    /// Cleared in PostProcessForm so a reopened screen starts with no drag elements.
    /// </summary>
    private List<DragElement> DragElements = new List<DragElement>();
    


    public override int PreProcessForm()
    {        
        // The base setup runs first; the fields it provides, such as Canvas and FormModel, are
        // used throughout below.
        base.PreProcessForm();

        var reg = WinSkattMain.Instance.GetRegistry("Software\\BL\\BL Skatt\\BL Skatt tax 2013\\installningar");
        var slider = (((FrameworkElement)(WinSkattMain.Instance.MainWindow)).FindName("scaleSliderForm")) as Slider;
        // The global zoom is remembered before it is replaced with this screen's own stored zoom.
        oldZoomValue = slider.Value;
        // On first use the key is seeded with 1, so the parse below always has a stored value to
        // read.
        if (reg.Read("zoomBilagehanterare") == null)
        {
            reg.Write("zoomBilagehanterare", 1d);
        }
        double regV = double.Parse(reg.Read("zoomBilagehanterare"));
        slider.Value = regV;

        if (!WinSkattMain.Instance.SkatteberakningDialogOpen)
        {
            // The appearance is copied into both fields so that the tax calculation dialog, if
            // opened on top of this screen, also finds the user's real appearance and not
            // VÄNSTER forced below.
            oldWorksheetAppearance = WinSkattMain.Instance.WorksheetAppearance;
            WinSkattMain.Instance.SavedWorksheetAppearance = WinSkattMain.Instance.WorksheetAppearance;            
        }
        else
        {
            oldWorksheetAppearance = WinSkattMain.Instance.SavedWorksheetAppearance;
        }
        // Forces the left-aligned (VÄNSTER) appearance while this screen is open; PostProcessForm
        // restores oldWorksheetAppearance, so both methods must keep touching the same fields.
        WinSkattMain.Instance.WorksheetAppearance = CoreMain.MainCore.WorksheetAppearanceEnum.VÄNSTER;        
        // Zoom is recomputed after the appearance changes, because both affect the same
        // slider-driven scaling.
        WinSkattMain.Instance.UpdateZoom();
        var wsPanelBTN = (((FrameworkElement)(WinSkattMain.Instance.MainWindow)).FindName("rpbWorksheetAppearancePopupButton")) as ActiproSoftware.Windows.Controls.Ribbon.Controls.PopupButton;        
        // The appearance picker is hidden while the appearance is forced; PostProcessForm makes it
        // visible again.
        wsPanelBTN.Visibility = System.Windows.Visibility.Hidden;

        // The scroller is the selected content of the inner tab control inside the root tab; its
        // Viewbox is pinned top-left so scaling grows from that corner.
        MainScreen_TabControl = WinSkattMain.Instance.GetActiveTabCtrl();
        TabItem ti = WinSkattMain.Instance.GetRootTabItem();
        TabControl tc = ti.Content as TabControl;
        MainScreen_Scroller = tc.SelectedContent as ScrollViewer;
        Viewbox scalingObject = MainScreen_Scroller.Content as Viewbox;
        scalingObject.HorizontalAlignment = HorizontalAlignment.Left;
        scalingObject.VerticalAlignment = VerticalAlignment.Top;

        MainScreen_Canvas = Canvas;
        Deklaration_Canvas = Canvas.FindName("DekCanvas") as Canvas;
        MessageList = ((WinSkattWarningManager.WinSkattWarningManager)WinSkattWarningManager.WinSkattWarningManager.Instance).GetFormMessageList;
        // The last mouse position starts at (-1,-1) before any mouse input has been recorded.
        LastMousePosition.X = -1;
        LastMousePosition.Y = -1;
        // A per-frame handler; PostProcessForm removes it again, so the two calls must stay paired
        // or the handler keeps firing after the screen closes.
        CompositionTarget.Rendering += new EventHandler(Update_Rendering);
        TreeView1 = Canvas.FindName("MyTreeView") as TreeView;
        TreeView2 = Canvas.FindName("MyTreeView2") as TreeView;
        TreeView3 = Canvas.FindName("MyTreeView3") as TreeView;
        TreeView4 = Canvas.FindName("MyTreeView4") as TreeView;
        TreeView5 = Canvas.FindName("MyTreeView5") as TreeView;
        Kommentar_TreeView = Canvas.FindName("KommentarTreeView") as TreeView;

        // Update hierachy lines when layout updated
        // Does not work when treeviewitem is collapsed.
        // Instead, we have our own rendering update
        // But, this is most efficient still
        TreeView1.LayoutUpdated += new EventHandler(TreeViewLayoutUpdated);
        TreeView4.LayoutUpdated += new EventHandler(TreeViewLayoutUpdated);
        TreeView5.LayoutUpdated += new EventHandler(TreeViewLayoutUpdated);

        // To add forms to DeklarationsKontroll
        DeklarationScroller = Canvas.FindName("DeklarrationViewer") as ScrollViewer;

        // In FLIK1 each tree's first item is the canvas that holds connector lines and its second
        // item is the forms header; the casts depend on that item order in the markup.
        if (BilagehanterareType == Type.FLIK1)
        {
            // Get necessary objects after main objects have been created
            TreeView2.LayoutUpdated += new EventHandler(TreeViewLayoutUpdated);
            TreeView3.LayoutUpdated += new EventHandler(TreeViewLayoutUpdated);
            LineCanvas1 = TreeView1.Items[0] as Canvas;
            LineCanvas2 = TreeView2.Items[0] as Canvas;
            LineCanvas3 = TreeView3.Items[0] as Canvas;

            TreeViewItem_Forms1 = TreeView1.Items[1] as TreeViewItem;
            TreeViewItem_Forms2 = TreeView2.Items[1] as TreeViewItem;
            TreeViewItem_Forms3 = TreeView3.Items[1] as TreeViewItem;
            Kommentar_TreeViewItem = Kommentar_TreeView.Items[0] as TreeViewItem;

        }
        else if (BilagehanterareType == Type.FLIK2)
        {
            LineCanvas1 = TreeView1.Items[0] as Canvas;
            TreeViewItem_Forms1 = TreeView1.Items[1] as TreeViewItem;
        }
        // Both layouts keep the template element as the first child of TreeViewItem_Forms1.
        TreeViewItem_DefaultElement = TreeViewItem_Forms1.Items[0] as TreeViewItem;
        string personText = "";
        // The person number is appended only when a name exists, e.g. name "N" and number "P" give
        // "N (P)", while an empty name gives an empty text even if a number is set.
        if (WinSkattMain.Instance.BasInfo.Name.Length != 0)
        {
            personText += WinSkattMain.Instance.BasInfo.Name;
        }

        if (WinSkattMain.Instance.BasInfo.PersonNo.Length != 0 && personText.Length != 0)
        {
            personText += " (" + WinSkattMain.Instance.BasInfo.PersonNo + ")";
        }
        TextBlock pText = Canvas.FindName("PersonText") as TextBlock;
        pText.FontFamily = new FontFamily("Arial");
        pText.Text = personText;

        // Knapp i bilagehanterare för anteckning.         
        if (WinSkattMain.Instance.FormModel.GetForm(801, 1) != null && GetXField(801000001, 1) != "")
        {
            var notesBtn = Canvas.FindName("AnteckningarImage") as Button;
            string visualcaption = "Gå till ";
            visualcaption += GetXField(801000880, 1);
            notesBtn.ToolTip = visualcaption;
            notesBtn.Visibility = Visibility.Visible;                       }

        Path_DefaultElement = Canvas.FindName("DefaultPath") as Path;
        Inserter_Element = Canvas.FindName("Inserter") as StackPanel;
        // Five status images (error, warning, tip, finished, print) are loaded once and kept as
        // defaults for the form entries.
        string uriPath_Images_Error = "pack://application:,,,/GaltaTra;component/Resources/Images/fel_64.png";
        ImageSource imgSource_Images_Error = new ImageSourceConverter().ConvertFromString(uriPath_Images_Error) as ImageSource;
        Default_Image_Error.Source = imgSource_Images_Error;
        string uriPath_Images_Warning = "pack://application:,,,/GaltaTra;component/Resources/Images/varning_64.png";
        ImageSource imgSource_Images_Warning = new ImageSourceConverter().ConvertFromString(uriPath_Images_Warning) as ImageSource;
        Default_Image_Warning.Source = imgSource_Images_Warning;

        string uriPath_Images_Tip = "pack://application:,,,/GaltaTra;component/Resources/Images/tips_64.png";
        ImageSource imgSource_Images_Tip = new ImageSourceConverter().ConvertFromString(uriPath_Images_Tip) as ImageSource;
        Default_Image_Hint.Source = imgSource_Images_Tip;

        string uriPath_Images_Finished = "pack://application:,,,/GaltaTra;component/Resources/Images/klar_64.png";
        ImageSource imgSource_Images_Finished = new ImageSourceConverter().ConvertFromString(uriPath_Images_Finished) as ImageSource;
        Default_Image_Finished.Source = imgSource_Images_Finished;

        string uriPath_Images_Print = "pack://application:,,,/GaltaTra;component/Resources/Images/print64.png";
        ImageSource imgSource_Images_Print = new ImageSourceConverter().ConvertFromString(uriPath_Images_Print) as ImageSource;
        Default_Image_Print.Source = imgSource_Images_Print;


        // The original button that is used to make 
        // current form appear on top in a sunken way
        Button resultBtn = Canvas.FindName("BrushButton") as Button;

        // We need to manually add scroll eventhandlers since
        // they don't bubble up in their own treeview, and 
        // instead they just reach the scrollViewer beneath
        // the actual treeviews        
        TreeView1.PreviewMouseWheel += new MouseWheelEventHandler(TreeView_PreviewMouseWheel);
        // TreeView2 is checked for null here and below because the FLIK2 markup may not contain
        // it.
        if (TreeView2 != null)
        {
            TreeView2.PreviewMouseWheel += new MouseWheelEventHandler(TreeView_PreviewMouseWheel);
        }
        MainScreen_Scroller.PreviewMouseWheel += new MouseWheelEventHandler(MainScreen_Scroller_PreviewMouseWheel);

        // Get startup offset
        GeneralTransform gt1 = TreeViewItem_Forms1.TransformToAncestor(TreeView1);
        StartupFirstElementOffset1 = gt1.Transform(new Point(0, 0));
        if (TreeView2 != null)
        {
            GeneralTransform gt2 = TreeViewItem_Forms2.TransformToAncestor(TreeView2);
            StartupFirstElementOffset2 = gt2.Transform(new Point(0, 0));
        }
        // To get background brush from default element
        var element_image = ((StackPanel)(TreeViewItem_DefaultElement.Header)).Children[0];
        Default_Brush = ((Button)element_image).Background;
        Selected_Brush = resultBtn.Background;

        ((Button)TreeViewItem_Forms1.Header).MouseDoubleClick += new MouseButtonEventHandler(ToggleExpanded);
        if (TreeView2 != null)
        {
            ((Button)TreeViewItem_Forms2.Header).MouseDoubleClick += new MouseButtonEventHandler(ToggleExpanded);
        }

        // The inserter, template element, template path and brush button are markup-only
        // templates, so they are hidden or removed before real items are added.
        Inserter_Element.Visibility = Visibility.Collapsed;
        RemoveElement(TreeViewItem_DefaultElement);
        Canvas.Children.Remove(Path_DefaultElement);
        Canvas.Children.Remove(resultBtn);

        // Filter to check for difference in Basuppgifter
        if (WinSkattMain.Instance.AppData.NotWK && DataBase.GetGenericConnection(DataBase.GetDataBaseType()) != null)
        {
            DataRow newbasinfo = DataBase.GetBasInfo(WinSkattMain.Instance.BasInfo.PersonNo);
            DataRow newappdata = DataBase.GetAppData(WinSkattMain.Instance.BasInfo.PersonNo, "winskatt");
            if (!WinSkattMain.Instance.AnyForm.FormExist(3, 0))
            {
                WinSkattMain.Instance.CreateForm(3, 1);
                var basuppg = (WinSkattGeneralFormWorksheet)WinSkattMain.Instance.CreateTemplateForm(3000, 1);
                basuppg.GetBasuppgifter();
            }
            // DifferenceBasuppgifter becomes true only when the comparison dialog reports a
            // difference; otherwise it keeps its earlier value in this branch.
            if (BasUppgDifference.Open(newbasinfo, newappdata, false, false))
            {
                WinSkattMain.Instance.DifferenceBasuppgifter = true;
            }
        }
        else
        {
            WinSkattMain.Instance.DifferenceBasuppgifter = false;
        }

        // In FLIK1 this becomes true once any included form belongs to another tab, and later
        // decides whether the "Övriga" tab is shown.
        bool addToFlik2 = false;
        if (BilagehanterareType == Type.FLIK1)
        {
            SortObjects();
        }

        // For each form in forms
        for (int i = 0; i < FormModel.Formlist.Count; i++)
        {
            Form OneForm = FormModel.Formlist[i] as Form;

            // Is not an deklaration or is not supposed to be included in the formModel
            if (CoreInfo.ApplicationInfo.FormInfo.GetSerie(OneForm.FormNo) != 1 || !IncludeInFormManager(OneForm.FormNo))
            {
                continue;
            }

            if (!addToFlik2 && BilagehanterareType == Type.FLIK1)
            {
                addToFlik2 = !IncludeInFlik(OneForm.FormNo);
            }

            // If it doesn't belong in this flik, skip it
            if (!IncludeInFlik(OneForm.FormNo))
            {
                continue;
            }

            string visualFormName0 = CoreInfo.ApplicationInfo.FormInfo.GetVisualFormName(CoreInfo.ApplicationInfo.FormInfo.GetWorksheetName(OneForm.FormNo));

            // Finds the 1-based position of this multiple among the multiples of the same form
            // number; e.g. multiples 5, 7 and 9 with MultNo 7 give index 2 and the name "X - 2".
            // The first multiple keeps the plain name.
            long index = 0;
            long nextMult = FormModel.GetFirstMultNo(OneForm.FormNo);
            while (nextMult != 0)
            {
                index++;
                if (nextMult == OneForm.MultNo)
                {
                    break;
                }
                nextMult = FormModel.GetNextMultNo(OneForm.FormNo, nextMult);
            }
            visualFormName0 = (index == 1 ? visualFormName0 : visualFormName0 + " - " + index.ToString());
            // The sort key is the visible name followed by the name read from the form.
            string sortFormName = visualFormName0 + GetNameFromForm(OneForm.FormNo, OneForm.MultNo, FormModel);
            
            TreeViewItem tempItem = CreateNewElement(sortFormName, visualFormName0, 
                OneForm.EnclNoExternal, 
                WinSkattMain.Instance.GetPrintForm(OneForm.FormNo, OneForm.EnclNoInternal), OneForm);
            // In FLIK1 linked forms go under the first header and the others under the second; if
            // the second header is missing, an unlinked form gets no entry.
            if (BilagehanterareType == Type.FLIK1)
            {
                if (CheckLinkedForms(OneForm))
                {
                    TreeViewItem_Forms1.Items.Add(tempItem);
                }
                else if (TreeViewItem_Forms2 != null)
                {
                    TreeViewItem_Forms2.Items.Add(tempItem);
                }
            }
            else
            {
                TreeViewItem_Forms1.Items.Add(tempItem);
            }
        }
        
        // The comment tree is hidden when there are no comments, but its item is still filled
        // below.
        if (WinSkattMain.Instance.BasInfo.Comments.Length == 0)
        {
            if (Kommentar_TreeView != null)
            {
                Kommentar_TreeView.Visibility = Visibility.Hidden;
            }
        }
                
        if (Kommentar_TreeViewItem != null)
        {
            Kommentar_TreeViewItem.Items.Add(CreateCommentItem());
        }
        
        // The line offsets must be set before UpdateConnections, and UpdateLayout comes first so
        // the transforms used for the lines see the newly added items.
        OuterLineTranslate = new Point(45.0, 14.0);
        InnerLineTranslate = new Point(36.0, OuterLineTranslate.Y);
        Canvas.UpdateLayout();
        UpdateConnections(TreeViewItem_Forms1);
        UpdateConnections(TreeViewItem_Forms2);
        SortByIndex(TreeViewItem_Forms1);
        SortByIndex(TreeViewItem_Forms2);
        
        // isInitialized is set early when DeklarationStatus already has entries and is set again
        // unconditionally further down.
        initialized = true;
        if (DeklarationStatus.Count != 0)
        {
            isInitialized = true;
        }

        Dragging = false;
        LastClickedElement = null;
        CanDropToSort = true;
        LastValidDraggingElement = null;

        // The spacing is measured from the header to its first child after layout, so the list
        // must not be empty.
        if (TreeViewItem_Forms1.Items.Count > 0)
        {
            GeneralTransform gp = TreeViewItem_Forms1.TransformToAncestor(Canvas);
            Point a = gp.Transform(new Point(0, 0));
            GeneralTransform gp2 = ((TreeViewItem)(TreeViewItem_Forms1.Items[0])).TransformToAncestor(Canvas);
            Point b = gp2.Transform(new Point(0, 0));
            YBetweenTwoFormElements1 = b.Y - a.Y;
        }

        UpdateCanvasHeight();
        UpdateContextPanels();

        MainScreen_Scroller.UpdateLayout();
        // Restores the vertical offset that PostProcessForm saved the last time the screen was
        // closed.
        MainScreen_Scroller.ScrollToVerticalOffset(startupVerticalOffset);

        // At rendering tier 0 a flat brush is used in place of the semi-transparent gradient.
        if (WinSkattMain.Instance.RenderingTier == 0)
        {
            MainScreen_Scroller.Background = new SolidColorBrush(Colors.WhiteSmoke);
        }
        else
        {
            MainScreen_Scroller.Background = GetLinearGradientBrushFromString("<LinearGradientBrush EndPoint=\"0.5,1\" StartPoint=\"0.5,0\"><GradientStop Color=\"#CCD0D0FF\" Offset=\"1\"/><GradientStop Color=\"#00000000\" Offset=\"0\"/></LinearGradientBrush>");
        }

        // Deklarationskontroll and the "Övriga" tab exist only in the FLIK1 layout.
        if (BilagehanterareType == Type.FLIK1)
        {
            PopulateDeklarationskontroll();
            Flik2DisableEnable(addToFlik2);
        }

        isInitialized = true;

        // The third forms header stays in the tree but cannot be interacted with.
        if (TreeViewItem_Forms3 != null)
        {
            TreeViewItem_Forms3.IsEnabled = false;
        }

        ((WinSkattMainWindow)WinSkattMain.Instance.MainWindow).IsKeyboardFocusWithinChanged += new DependencyPropertyChangedEventHandler(DragWasInterrupted);
        ((WinSkattMainWindow)WinSkattMain.Instance.MainWindow).PreviewMouseRightButtonDown += new MouseButtonEventHandler(DragWasInterrupted_RightClick);

        return 0;
    }

    /// <summary>
    /// Undoes PreProcessForm using the fields it set; calling it first would fail on the still-null
    /// tree and scroller fields.
    /// </summary>
    public override int PostProcessForm()
    {
        base.PostProcessForm();
        var reg = WinSkattMain.Instance.GetRegistry("Software\\BL\\BL Skatt\\BL Skatt tax 2013\\installningar");
        var slider = (((FrameworkElement)(WinSkattMain.Instance.MainWindow)).FindName("scaleSliderForm")) as Slider;
        // The screen's zoom is saved to the registry before the slider goes back to the zoom that
        // was active before the screen opened.
        reg.Write("zoomBilagehanterare", slider.Value);
        slider.Value = oldZoomValue;
        WinSkattMain.Instance.WorksheetAppearance = oldWorksheetAppearance;
        WinSkattMain.Instance.SetWorksheetAppearanceStatus(WinSkattMain.Instance.WorksheetAppearance);
        WinSkattMain.Instance.UpdateZoom();
        var wsPanelBTN = (((FrameworkElement)(WinSkattMain.Instance.MainWindow)).FindName("rpbWorksheetAppearancePopupButton")) as ActiproSoftware.Windows.Controls.Ribbon.Controls.PopupButton;
        wsPanelBTN.Visibility = System.Windows.Visibility.Visible;

        // The scroll position is kept so the next PreProcessForm can return to it.
        startupVerticalOffset = MainScreen_Scroller.VerticalOffset;

        MessageList.Clear();
        // Removing with a new delegate works because delegates compare equal when their target and
        // method match.
        CompositionTarget.Rendering -= new EventHandler(Update_Rendering);
        initialized = false;
        DragElements.Clear();
        DestroyLines();
        // Handlers are removed recursively before the items are cleared.
        RemoveEvents(TreeViewItem_Forms1);
        RemoveEvents(TreeViewItem_Forms2);
        TreeViewItem_Forms1.Items.Clear();        
        if (TreeViewItem_Forms2 != null)
        {
            TreeViewItem_Forms2.Items.Clear();
        }
        if (Kommentar_TreeViewItem != null)
        {
            Kommentar_TreeViewItem.Items.Clear();
        }

        // Leaving the default element in case user opens Bilagehanterare again without restarting
        TreeViewItem_Forms1.Items.Add(TreeViewItem_DefaultElement);
        RemoveDeklarationEvents(TreeView4);
        RemoveDeklarationEvents(TreeView5);
        if (TreeView4 != null)
        {
            TreeView4.Items.Clear();
        }
        if (TreeView5 != null)
        {
            TreeView5.Items.Clear();
        }

        ((Button)TreeViewItem_Forms1.Header).MouseDoubleClick -= new MouseButtonEventHandler(ToggleExpanded);
        if (TreeViewItem_Forms2 != null)
        {
            ((Button)TreeViewItem_Forms2.Header).MouseDoubleClick -= new MouseButtonEventHandler(ToggleExpanded);
        }

        TreeView1.PreviewMouseWheel -= new MouseWheelEventHandler(TreeView_PreviewMouseWheel);
        if (TreeView2 != null)
        {
            TreeView2.PreviewMouseWheel -= new MouseWheelEventHandler(TreeView_PreviewMouseWheel);
        }
        MainScreen_Scroller.PreviewMouseWheel -= new MouseWheelEventHandler(MainScreen_Scroller_PreviewMouseWheel);

        TreeView1.LayoutUpdated -= new EventHandler(TreeViewLayoutUpdated);
        TreeView4.LayoutUpdated -= new EventHandler(TreeViewLayoutUpdated);
        TreeView5.LayoutUpdated -= new EventHandler(TreeViewLayoutUpdated);

        ((WinSkattMainWindow)WinSkattMain.Instance.MainWindow).IsKeyboardFocusWithinChanged -= new DependencyPropertyChangedEventHandler(DragWasInterrupted);
        ((WinSkattMainWindow)WinSkattMain.Instance.MainWindow).PreviewMouseRightButtonDown -= new MouseButtonEventHandler(DragWasInterrupted_RightClick);

        return 0;
    }

    /// <summary>
    /// Only delegates to the base class and always returns 0.
    /// </summary>
    public override int ProcessControl(System.Int64 controlNo)
    {
        base.ProcessControl(controlNo);

        return 0;
    }
    /// <summary>
    /// Walks the item's children depth-first and removes the five button handlers from every
    /// descendant; a null item, such as the missing second header in FLIK2, is skipped.
    /// </summary>
    private void RemoveEvents(TreeViewItem item)
    {
        if (item == null)
        {
            return;
        }
        for (int i=0; i<item.Items.Count; i++)
        {
            // Each child is expected to be a TreeViewItem whose header holds a button, as the cast
            // below assumes.
            var btn = GetButton(item.Items[i]);
            btn.MouseDoubleClick -= new MouseButtonEventHandler(GoToForm);
            btn.PreviewMouseLeftButtonDown -= new MouseButtonEventHandler(StartDrag);
            btn.PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(EndDrag);
            btn.Click -= new RoutedEventHandler(Element_Click);            
            btn.ContextMenuOpening -= new ContextMenuEventHandler(ContextMenuInitialize);
            if (((TreeViewItem)(item.Items[i])).Items.Count > 0)
            {                
                RemoveEvents((TreeViewItem)(item.Items[i]));
            }
        }        
    }
    /// <summary>
    /// Removes the warning double-click handler from the button of each top-level item in the given
    /// Deklarationskontroll tree; null trees are skipped.
    /// </summary>
    private void RemoveDeklarationEvents(TreeView view)
    {
        if (view == null)
        {
            return;
        }
        for (int i = 0; i < view.Items.Count; i++)
        {
            var btn = GetButton(view.Items[i]);
            btn.MouseDoubleClick -= new MouseButtonEventHandler(GoToWarning);
            if (((TreeViewItem)(view.Items[i])).Items.Count < 0)
            {
                btn = GetButton(((TreeViewItem)(view.Items[i])).Items[0]);
                btn.Click -= new RoutedEventHandler(GoToVarning);
            }
        }
    }
    /// <summary>
    /// Looks in the active tab control for the tab named P_BILAGEHANTERARE and, in its inner tab
    /// control, shows or hides the tab headed "Övriga".
    /// </summary>
    private void Flik2DisableEnable(bool exist)
    {
        var maintabc = WinSkattMain.Instance.GetActiveTabCtrl();
        foreach (TabItem frm in maintabc.Items)
        {
            if (frm.Name == "P_BILAGEHANTERARE")
            {
                var subtabc = frm.Content as TabControl;
                foreach (TabItem ti in subtabc.Items)
                {
                    if ((string)ti.Header == "Övriga")
                    {
                        // Hidden keeps the tab's layout space, whereas Collapsed would remove it.
                        if (exist)
                            ti.Visibility = Visibility.Visible;
                        else
                            ti.Visibility = Visibility.Hidden;
                    }
                }
                // The search stops after the first tab with a matching name.
                break;
            }
        }
        
    }
}
