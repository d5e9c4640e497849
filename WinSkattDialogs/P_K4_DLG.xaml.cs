/*
 * Window that shows form 226 as half-scale pages, with one outer tab per instance (mult number) of
 * the form. Init puts the page templates for ids 226000 and 226005 into two scroll viewers defined
 * in XAML. When each page control loads, its handler creates the dialog controls for its instance
 * and, if the form holds more instances than there are outer tabs, builds tabs for the missing
 * ones through CreateTabMult. The initiated list of mult numbers is shared by Open, the Loaded and
 * focus handlers and Reload to avoid building a tab twice. GetAllSortedTransactions separately
 * fills a static table of per-security running totals from the Transaktioner table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls.Primitives;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Input;

using System.Data;


using Forms;
using CoreBotManager;
using CoreCommonTypes;
using CoreConversionManager;
using CoreFileSerializer;
using CoreFormModel;
using CoreInfo;
using CoreMain;
using CoreMainForm;
using CorePrintEngine;
using CoreSharedResources;
using CoreSharedResources.Dialogs;
using CoreTableModel;
using CoreUtilities;

using static WinSkattDialogs.GeneralDialogFunctions;
using ActiproSoftware.Windows;
using WinSkattMainClass;

namespace WinSkattDialogs
{
	/// <summary>
	/// Ett fönster som visar blanketten K4.
	/// </summary>
	public partial class K4_DLG : Window
	{
        public static System.Windows.Controls.Canvas Canvas = null;
        /// <summary>
        /// Static, so every instance of the window sees the same tables; K4DataTable is replaced on
        /// each call to GetAllSortedTransactions.
        /// </summary>
        public static System.Data.DataTable TransaktionerTable;
        public static System.Data.DataTable K4DataTable;
        /// <summary>
        /// Instance number of the selected outer tab, set by the focus handler; Reload also uses it
        /// as its loop cursor and leaves it at 0.
        /// </summary>
        long multNo = 1;
        /// <summary>
        /// Mult numbers, as strings, whose outer tab already has built content; Open seeds "1" so
        /// the first tab, which comes from XAML, is never rebuilt.
        /// </summary>
        List<string> initiated = new List<string>();
        /// <summary>
		/// Konstruktor. 
		/// </summary>
		public K4_DLG(  )
		{
			this.InitializeComponent();
		}

        /// <summary>
        /// Hantera programfönstrets Loaded-event.
        /// Detta inträffar då programfönstret har laddats in i
        /// datorns minne.
        /// </summary>
        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            GeneralDialogFunctions.DialogInitializeManager.Add(this);
        }

        
        /// <summary>
        /// Hantera programfönstrets Initialized-event.
        /// Detta inträffar då fönstrets initialisering är klar.
        /// </summary>
        private void WindowInitialized(object sender, EventArgs e)
        {
            if (WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0)
                Owner = WinSkattMain.Instance.MainWindow;
            else
                Owner = WinSkattMain.Instance.MainWindow.OwnedWindows[WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1];            
        }

        /// <summary>
        /// Non-modal, so Show returns at once; Init runs first so the templates and Loaded handlers
        /// are in place before the page controls load.
        /// </summary>
        public void Open() 
		{
            Canvas = null;
            initiated.Add("1");
            this.WindowStyle = WindowStyle.ToolWindow;
            this.Topmost = true;
            Init();
            this.Show();
		}
        public void Init()
		{
			// Instance 1 of form 226 is created before any page template is resolved.
			WinSkattMain.Instance.CreateForm(226, 1);
            // The resource key is the worksheet name plus the page number that page id 226000 maps
            // to.
            string name = ApplicationInfo.FormInfo.GetWorksheetName(226) + "_" + WinSkattMain.Instance.GetPageNo(226, 226000).ToString();
            ControlTemplate templ = WinSkattMain.Instance.MainWindow.FindResource(name) as ControlTemplate;

            string name2 = ApplicationInfo.FormInfo.GetWorksheetName(226) + "_" + WinSkattMain.Instance.GetPageNo(226, 226000).ToString();
            // LoadContent builds a throwaway copy of the page only to read its width and height,
            // so the host canvas matches the page size.
            Canvas can = (Canvas)((ControlTemplate)WinSkattMain.Instance.MainWindow.FindResource(name2)).LoadContent();
            
            ScrollViewer viewer = this.FindName("scrollViewer1") as ScrollViewer;
            // Horizontal scrolling is disabled so the Viewbox is fitted to the viewer's width and
            // only scrolls vertically.
            viewer.VerticalScrollBarVisibility = ScrollBarVisibility.Visible;
            viewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
            Viewbox box = viewer.Content as Viewbox;
            // Applied as a layout transform, so the half scale also shrinks the scroll extent, not
            // just the drawing.
            box.LayoutTransform = new ScaleTransform(0.5, 0.5);
            box.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
            box.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;

            Canvas page1Canvas = box.Child as Canvas;
            page1Canvas.Width = can.Width;
            page1Canvas.Height = can.Height;
            
            // Relies on the XAML putting a ContentControl as the canvas's first child; it receives
            // the page template and the handler that creates the dialog controls once it loads.
            ContentControl c = page1Canvas.Children[0] as ContentControl;
            c.Template = templ;            
            c.Loaded += new RoutedEventHandler(this.ProcessCreateFormControl);

            

            // Same steps for the second page, id 226005, hosted in scrollViewer2.
            name = ApplicationInfo.FormInfo.GetWorksheetName(226) + "_" + WinSkattMain.Instance.GetPageNo(226, 226005).ToString();
            templ = WinSkattMain.Instance.MainWindow.FindResource(name) as ControlTemplate;

            name2 = ApplicationInfo.FormInfo.GetWorksheetName(226) + "_" + WinSkattMain.Instance.GetPageNo(226, 226005).ToString();
            can = (Canvas)((ControlTemplate)WinSkattMain.Instance.MainWindow.FindResource(name2)).LoadContent();

            viewer = this.FindName("scrollViewer2") as ScrollViewer;
            viewer.VerticalScrollBarVisibility = ScrollBarVisibility.Visible;
            viewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
            box = viewer.Content as Viewbox;
            box.LayoutTransform = new ScaleTransform(0.5, 0.5);
            box.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
            box.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;

            page1Canvas = box.Child as Canvas;
            page1Canvas.Width = can.Width;
            page1Canvas.Height = can.Height;

            ContentControl c2 = page1Canvas.Children[0] as ContentControl;
            c2.Template = templ;
            c2.Loaded += new RoutedEventHandler(this.ProcessCreateFormControl);

            // GotFocus is a bubbling routed event, so the handler runs whenever focus moves to any
            // element inside the tab control.
            K4MainTabCtrl.GotFocus += new RoutedEventHandler(K4MainTabCtrl_GotFocus);           
         
		}

        /// <summary>
        /// Hantera programfönstrets Loaded-event för Form-konstruktionen.
        /// Detta inträffar då programfönstret har laddats in i
        /// datorns minne.
        /// </summary>
        private void ProcessCreateFormControl(object sender, RoutedEventArgs e)
        {
            
            // Instance 1 is used when the control has no Tag.
            long mult = 1;
            //kolla om taggen innehåller multNo:
            ContentControl ctrl = sender as ContentControl;
            if (ctrl.Tag != null)
            {
                // Tags set in CreateTabPage look like "K4-3-2" (prefix, instance, page), so
                // element 1 of the split gives the instance, here 3.
                mult = long.Parse(ctrl.Tag.ToString().Split('-')[1]);
            }
            
            
            
            // Controls for both pages are created for this instance each time a page control
            // raises Loaded.
            WinSkattMain.Instance.CreateDialogCtrl(226000, 0, mult);
            WinSkattMain.Instance.CreateDialogCtrl(226005, 0,  mult);

            // Only runs when the form's last instance number exceeds the tab count; e.g. last
            // instance 3 with one tab walks 1, 2, 3 and builds tabs for 2 and 3, skipping 1
            // because it is already in initiated.
            if (WinSkattMain.Instance.AnyForm.GetLastMultNoInForm(226) > this.K4MainTabCtrl.Items.Count)
            {
                // The loop ends only when GetNextMultNoInForm returns 0.
                for (; mult != 0; mult = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(226, mult))
                {
                    if (!initiated.Contains(mult.ToString()))
                    {
                        // CreateNewTab appends a placeholder first; CreateTabMult then inserts the
                        // built tab at index mult-1 and removes the tab after it, which is that
                        // placeholder when tabs are in instance order.
                        CreateNewTab(mult.ToString());
                        initiated.Add(mult.ToString());
                        
                        CreateTabMult(226, 226000, 0, mult, K4MainTabCtrl);
                    }
                    
                }

            }
            
        }

        /// <summary>
        /// Empty placeholder tab whose "K4-n" header lets the focus handler recover n; its content
        /// is built later by the focus handler or the Loaded handler.
        /// </summary>
        private void CreateNewTab(string multNo)
        {
            TabItem tabItem = new TabItem();
            
            tabItem.Header = "K4" + "-" + multNo;
            this.K4MainTabCtrl.Items.Add(tabItem);
        }

        private void K4MainTabCtrl_GotFocus(object sender, RoutedEventArgs e)
        {
            // The selected outer tab decides the current instance; a header without a dash is
            // treated as instance 1 and never rebuilt.
            TabItem item = K4MainTabCtrl.SelectedItem as TabItem;
            string header = item.Header.ToString();
            if (!header.Contains("-"))
            {
                multNo = 1;
                return;
            }
            // Headers are "K4-3" from CreateNewTab or "K4 - 3" from CreateTabMult; Trim removes
            // the spaces of the latter before parsing.
            string multNoText = header.Split('-')[1].Trim();
            multNo = long.Parse(multNoText);
            
            // A placeholder is built only the first time its tab gets focus; CreateTabMult swaps
            // it for the built tab and selects it.
            if (!initiated.Contains(multNoText))
            {
                initiated.Add(multNo.ToString());
                CreateTabMult(226, 226000, 0, multNo, K4MainTabCtrl);
            }
        }
        
        /// <summary>
        /// Builds the tab for one instance and swaps it in at position multNo-1. E.g. multNo 2: the
        /// new tab is inserted at index 1, the old tab shifts to index 2 and is removed, and index
        /// 1 is selected. multNo must fit in an int for the index parse.
        /// </summary>
        public void CreateTabMult(long formNo, long pageNo, long fieldNo, long multNo, TabControl tabCtrl)
        {
                                    
            TabItem tabItem = new TabItem();
            tabItem.Header = "K4 - " + multNo.ToString();
            tabItem.Content = CreateTabPage(formNo, pageNo, fieldNo, multNo);
            int index = int.Parse(multNo.ToString()) - 1;
            tabCtrl.Items.Insert(index, tabItem);
            tabCtrl.Items.RemoveAt(index + 1);
            tabCtrl.SelectedIndex = index;

        }

        /// <summary>
        /// Returns an inner tab control with one tab per page of the form, each holding a
        /// half-scale canvas whose single ContentControl is tagged with instance and page so
        /// ProcessCreateFormControl can read the instance.
        /// </summary>
        public TabControl CreateTabPage(long formNo, long pageNo, long fieldNo, long multNo)
        {

            TabControl tmpMultTabCtrl = new TabControl();

            long maxNoOfPages = WinSkattMain.Instance.GetFormNoOfPages(formNo);
            // Page 1's template is loaded only for its size, so every page canvas gets page 1's
            // width and height.
            string name = ApplicationInfo.FormInfo.GetWorksheetName(formNo) + "_" + 1;
            Canvas can = (Canvas)((ControlTemplate)WinSkattMain.Instance.MainWindow.FindResource(name)).LoadContent();
                       

            for (int j = 1; j <= maxNoOfPages; j++)
            {                
                ContentControl c = new ContentControl();
                c.Tag = "K4" + "-" + multNo.ToString() + "-" + j.ToString();
                
                ScrollViewer viewer = new ScrollViewer();
                viewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
                viewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
                viewer.Focusable = false;
                TabItem item = new TabItem();
                Viewbox b = new Viewbox();
                Canvas ca = new Canvas();
                ca.Width = can.Width;
                ca.Height = can.Height;
                
                ca.Children.Add(c);

                b.Child = ca;
                b.LayoutTransform = new ScaleTransform(0.5, 0.5);
                b.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
                b.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                viewer.Content = b;
                item.Content = viewer;

                // Page id from the page index: form 226, page 1 gives 226000000/1000 = 226000,
                // page 2 gives 226005000/1000 = 226005. The value is boxed as a long, matching the
                // (long) cast when binding.
                item.Tag = ((formNo * 1000000) + ((j - 1) * 5000)) / 1000;
                item.Header = "Sida " + j.ToString();

                //******
                // Bind tab till template, created from the xaml file
                //*****
                BindTabToTemplate(formNo, (long)item.Tag, fieldNo, multNo, item);
                tmpMultTabCtrl.Items.Add(item);
                
            }
            
 
            return tmpMultTabCtrl;
        }
        /// <summary>
        /// Expects the tab content built by CreateTabPage (scroll viewer, then Viewbox, then
        /// canvas, then ContentControl as first child); the page id is mapped to a page number for
        /// the resource key, and the Loaded handler creates the instance's controls once the page
        /// shows.
        /// </summary>
        public void BindTabToTemplate(long formNo, long pageNo, long fieldNo, long multNo, TabItem tmpTabItem)
        {
            string name = ApplicationInfo.FormInfo.GetWorksheetName(formNo) + "_" + WinSkattMain.Instance.GetPageNo(formNo, pageNo).ToString();
            ControlTemplate templ = WinSkattMain.Instance.MainWindow.FindResource(name) as ControlTemplate;

            ScrollViewer tmpScrollViewer = tmpTabItem.Content as ScrollViewer;
            Viewbox b = tmpScrollViewer.Content as Viewbox;
            Canvas children = b.Child as Canvas;
            ContentControl cc = children.Children[0] as ContentControl;
            cc.Template = templ;
            cc.Loaded += new RoutedEventHandler(this.ProcessCreateFormControl);
        }

        /// <summary>
        /// Replaces K4DataTable with a new ten-column table in which every column, numbers
        /// included, holds formatted text; AcceptChanges leaves the empty schema with no pending
        /// changes.
        /// </summary>
        private static void SetupK4DataTable()
        {
            K4DataTable = new DataTable("K4");

            string[] columnName = 
			{
				 "Namn",
                "Antal",	
					"Forspris",	
					"Omkostbelopp",	
					"Vinst",
					"Forlust",
					"Kvarvarandeomkost",
					"Genomsnittspris",
					"GUID",
					"Beteckning"
			};

            object[] columnSchema =
			{
				 typeof(string),
                typeof(string),
				typeof(string),
				typeof(string),
				typeof(string),
				typeof(string),
				typeof(string),
				typeof(string),
				typeof(string),
				typeof(string)
			};

            for (int i = 0; i < columnSchema.Length; i++)
            {
                K4DataTable.Columns.Add(columnName[i], (Type)columnSchema[i]);
            }

            K4DataTable.AcceptChanges();

        }

        public void Reload()
        {
            // Removes every tab except the first, and the matching initiated entries from the end.
            // initiated may hold fewer entries than tabs, since a placeholder tab is only added to
            // it when focused, but "1" is always first.
            for (int i = K4MainTabCtrl.Items.Count; i > 1; i--)
            {
                K4MainTabCtrl.Items.RemoveAt(i-1);
                if (i - 1 < initiated.Count)
                    initiated.RemoveAt(i-1);
            }
            // After MakeK4FromTransactions, the form's instances are walked from 1 until
            // GetNextMultNoInForm returns 0.
            Forms.P_K4DIALOG_1 frm = new P_K4DIALOG_1(226000, 1);
            WinSkattMain.Instance.CreateForm(226, 1);
            frm.MakeK4FromTransactions();
            multNo = 1;
            while (multNo != 0)
            {
                // Instance 1 keeps the existing first tab; every later instance gets a placeholder
                // that is not added to initiated, so the focus handler builds it when selected.
                if (multNo != 1)
                {
                    this.CreateNewTab(multNo.ToString());
                }
                
                multNo = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(226, multNo);
            }
        }
		public void Initialize() 
		{
            // Caches the Transaktioner table in the shared static field, as
            // GetAllSortedTransactions does.
            TransaktionerTable = WinSkattMain.Instance.TableModel.GetTable("Transaktioner");
            this.Title = "K4";
		}

        /// <summary>
        /// Walks transactions sorted by name, date and time, keeping running totals at average
        /// cost: a buy adds its quantity and cost, a sale removes quantity and cost at the current
        /// average price. Totals restart whenever column 2 differs from the previous row. Shows a
        /// message and returns null if any step throws, e.g. a non-numeric quantity.
        /// </summary>
        public static System.Data.DataTable GetAllSortedTransactions()
        {
            try
            {
                SetupK4DataTable();
                TransaktionerTable = WinSkattMain.Instance.TableModel.GetTable("Transaktioner");
                K4DataTable.Rows.Clear();
                string sortOrder = "Namn ASC, Datum ASC, Tid ASC";
                DataRow[] sortedRows = TransaktionerTable.Select("", sortOrder);
                double acum = 0;
                double omkostbelopp = 0;
                double kvarvarandeOmkost = 0;
                double genomsnittspris = 0;
                double forspris = 0;
                String previousName = "";
                foreach (DataRow row in sortedRows)
                {
                    if (previousName != row[2].ToString())
                    {
                        previousName = row[2].ToString();
                        acum = 0;
                        omkostbelopp = 0;
                        kvarvarandeOmkost = 0;
                        genomsnittspris = 0;
                        forspris = 0;

                    }
                    DataRow newRow = K4DataTable.NewRow();
                    double antal = double.Parse(row[6].ToString());
                    double omkost = 0;
                    string forsprisText = "";
                    // Cost is read only for a type exactly equal to "Köp" with a non-empty column
                    // 12; otherwise it counts as 0, while the buy branch below matches any type
                    // containing "Köp".
                    if (row[4].ToString() == "Köp" && row[12].ToString() != "")
                    {
                        omkost = double.Parse(row[12].ToString());
                    }
                    forsprisText = FormatString.SetNoOfDecimals(omkost.ToString(), 2);

                    if (row[4].ToString().Contains("Köp"))
                    {
                        acum = acum + antal;
                        forspris = 0;
                        kvarvarandeOmkost = omkostbelopp + omkost;
                        omkostbelopp = omkostbelopp + omkost;

                        // If the running quantity is 0 after a buy, this double division gives NaN
                        // or infinity instead of throwing.
                        genomsnittspris = omkostbelopp / acum; // (genomsnittspris)
                        forsprisText = FormatString.SetNoOfDecimals(forsprisText, 2);
                    }
                    else
                    {
                        
                        // A sale lowers cost at the current average without changing the average;
                        // e.g. holding 10 at average 100 and selling 4 gives sale cost 400,
                        // quantity 6 and remaining cost 600, with the sale cost and quantity
                        // stored as -400 and -4.
                        forsprisText = "";
                        acum = acum - antal;
                        forspris = antal * genomsnittspris;
                        kvarvarandeOmkost = kvarvarandeOmkost - forspris;
                        omkostbelopp = omkostbelopp - forspris;
                        forspris = -forspris;
                        antal = -antal;
                    }

                    // Cells are filled by position: column 3 and the transaction type from column
                    // 4, then quantity, running quantity, purchase cost, sale cost, remaining cost
                    // and average price, all as two-decimal text.
                    newRow[0] = row[3];
                    newRow[1] = row[4];
                    newRow[2] = FormatString.SetNoOfDecimals(antal.ToString(),2);
                    newRow[3] = FormatString.SetNoOfDecimals(acum.ToString(),2);
                    newRow[4] = forsprisText;
                    // Zero amounts are stored as empty cells rather than "0.00".
                    newRow[5] = forspris != 0 ? FormatString.SetNoOfDecimals(forspris.ToString(), 2) : "";
                    newRow[6] = kvarvarandeOmkost != 0 ? FormatString.SetNoOfDecimals(kvarvarandeOmkost.ToString(), 2) : ""; ;
                    newRow[7] = genomsnittspris != 0 ? FormatString.SetNoOfDecimals(genomsnittspris.ToString(), 2) : "";
                    // Columns 6 to 9 are the last four set up in SetupK4DataTable; index 8 carries
                    // the transaction's GUID and 9 the security, as in Specifikation.
                    newRow[8] = row[0];
                    newRow[9] = row[2];
                    K4DataTable.Rows.Add(newRow);                    
                }

                return K4DataTable;
            }
            catch (Exception ex)
            {
                // Every exception is caught here, so callers get null and must check for it.
                QuickMessage.Show("Fel vid utskrift av Transaktioner.");
                return null;
            }
        }

        /// <summary>
        /// Generell funktion som används i P_K4_DLG.xaml och på alla relevanta textfält, combobox osv...
        /// Kopplas till på Initialized i datagriden. 
        /// </summary>
        public void DataGridElement_Initialized(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Nothing is wired without an active form. The exact type checks skip subclasses of
            // TextBox, TextBlock and ComboBox.
            if (WinSkattMain.Instance.ActiveForm == null)
            {
                return;
            }
            if (sender.GetType() == typeof(TextBox))
            {
                TextBox txtBox = sender as TextBox;

                WinSkattMain.Instance.ActiveForm.SetupDataGridTextboxEvents(txtBox);

                // Removing a handler before adding it keeps repeated calls from attaching it
                // twice, since delegates for the same method and target compare equal.
                txtBox.GotFocus -= new RoutedEventHandler(this.DataGridTextBox_GotFocus);
                txtBox.GotFocus += new RoutedEventHandler(this.DataGridTextBox_GotFocus);

                txtBox.LostFocus -= new RoutedEventHandler(this.DataGridTextBox_LostFocus);
                txtBox.LostFocus += new RoutedEventHandler(this.DataGridTextBox_LostFocus);
            }

            if (sender.GetType() == typeof(TextBlock))
            {
                TextBlock txtBlock = sender as TextBlock;

                txtBlock.GotFocus -= new RoutedEventHandler(this.DataGridTextBox_GotFocus);
                txtBlock.GotFocus += new RoutedEventHandler(this.DataGridTextBox_GotFocus);
            }

            if (sender.GetType() == typeof(ComboBox))
            {
                ComboBox comboBox = sender as ComboBox;
 
                comboBox.GotFocus -= new RoutedEventHandler(this.DataGridTextBox_GotFocus);
                comboBox.GotFocus += new RoutedEventHandler(this.DataGridTextBox_GotFocus);

            }
        }
        
        /// <summary>
        /// Generell funktion som används i P_K4_DLG.xaml och på alla relevanta textfält, combobox osv...
        /// Kopplas till på Unloaded i datagriden.
        /// </summary>
        public void DataGridElement_Unloaded(object sender, RoutedEventArgs e)
        {
            // Detaches what the Initialized handler attached; with no active form it returns first
            // and the handlers stay attached.
            if (WinSkattMain.Instance.ActiveForm == null)
            {
                return;
            }
            if (sender.GetType() == typeof(TextBox))
            {
                TextBox txtBox = sender as TextBox;

                WinSkattMain.Instance.ActiveForm.ClearDataGridTextboxEvents(txtBox);

                txtBox.GotFocus -= new RoutedEventHandler(this.DataGridTextBox_GotFocus);
                txtBox.LostFocus -= new RoutedEventHandler(this.DataGridTextBox_LostFocus);
            }

            if (sender.GetType() == typeof(TextBlock))
            {
                TextBlock txtBlock = sender as TextBlock;
                txtBlock.GotFocus -= new RoutedEventHandler(this.DataGridTextBox_GotFocus);
            }

            if (sender.GetType() == typeof(ComboBox))
            {
                ComboBox comboBox = sender as ComboBox;
                comboBox.GotFocus -= new RoutedEventHandler(this.DataGridTextBox_GotFocus);
            }
        }

        private void DataGridTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            
        }

        private void DataGridTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            
        }

        public void DeleteRow(object sender, RoutedEventArgs e)
        {
            
        }

        public void ChangeDetails(object sender, RoutedEventArgs e)
        {
            
        }

        public void Print(object sender, RoutedEventArgs e)
        {
            
        }

        public void DataGridContextMenuOpen(object sender, RoutedEventArgs e)
        {
            
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            
        }

        
		private void Ok(object sender, RoutedEventArgs e)
		{
            // The main instance's open flag is reset before closing, exactly as in Avbryt.
            WinSkattMain.Instance.IsK4DialogOpen = false;
			
			this.Close();
		}

		private void Avbryt(object sender, RoutedEventArgs e)
		{
            WinSkattMain.Instance.IsK4DialogOpen = false;
			
			this.Close();
		}
	}
}
