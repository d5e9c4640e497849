/*
 * Modal selection dialog that loads a ¤-separated text file of cars into a DataTable, lets the
 * user narrow the list by typing, and writes the chosen row into the active form. Open builds the
 * window, Initialize fills the table and records which control asked, and ShowDialog blocks until
 * Ok or Avbryt closes it. The search box filters the table's DefaultView on the Bil column, and Ok
 * picks one of two field pairs from the stored control number. Scroll and selection events share
 * the IsScrolling flag, which Ok checks before acting.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using static WinSkattDialogs.GeneralDialogFunctions;
using WinSkattMainClass;
using CoreSharedResources.Dialogs; 

namespace WinSkattDialogs
{
    public partial class Billista : Window
    {
        #region Public Variables

        /// <summary>
        /// Set to false by Ok and true by Avbryt, so a caller can read how the dialog was left once
        /// Open returns; it is static and shared by every instance.
        /// </summary>
        public static bool Cancel;
        
        #endregion Public Variables
        #region Private Variables
        
        /// <summary>
        /// Control number passed to Open; Ok compares it with 700000001 to choose which pair of
        /// form fields receives the selection.
        /// </summary>
        long controlNo;
        /// <summary>
        /// True once the list has scrolled, and false again after the selection changes.
        /// </summary>
        bool IsScrolling;

        #endregion Private Variables

        #region PreProcessing
        public Billista()                                                                       // Init_Worksheet
        {
            InitializeComponent();
            DialogZoomManager.Instance.Initialize(this);
        }
	#region Control-Events
        void WindowLoaded(object sender, RoutedEventArgs e)
        {
            DialogInitializeManager.Add(this);      
        }

        void WindowInitialized(object sender, EventArgs e)
        {
            // Om det inte finns fler fönster är vi MainWindow annars tar vi fönstret som ligger överst
            if (WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0)
                this.Owner = WinSkattMain.Instance.MainWindow;                   
            else
                this.Owner = WinSkattMain.Instance.MainWindow.OwnedWindows[WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1]; 
        }

        void WindowClosed(object sender, EventArgs e)
        {
        	DialogZoomManager.Instance.Deinitialize(this);
        }
        #endregion Control-Events
        #endregion PreProcessing
        #region Dialog

        public static void Open(long controlNo)                                                 // OpenDialog
        {   
            var w = new Billista();   
            w.Initialize(controlNo);  // Kopplingar, läsa värden med mera sker här
            w.ShowDialog();

            w = null;
        }

        #endregion Dialog
        #region Algoritm

        void Initialize(long control)
        {
            BillistaLista("Billistan2013");    // Filnamn som skall läsas in
            Sok.Focus();
            controlNo = control;
        }

        void BillistaLista(string tag)
        {
            var readMore = true;

            // Lines are split on ¤ with empty entries dropped, so each line needs at least four
            // non-empty parts; parts past the fourth are ignored. Example: "X ¤ 7 ¤ 1000 ¤ Y"
            // gives Bil "X", Year "7", Value "1000", Model "Y".
            var separator = new string[] { "¤" };   

            // Ladda in hela listan till en tabell med alla kolumner sedan söker vi i den med filter
            var path = WinSkattMain.Instance.ApplicationPath;

            path = path + @"\Resources\Textfiles\" + tag + ".txt";

            // Add columns to table
            BilListaList.SelectionMode = SelectionMode.Single;

            var myTable = new DataTable("Skattekontor");

            var columns = new[] { "Bil", "Year", "Value","Model" };
            // Year and Value are double columns, so the strings copied into them later are
            // converted on assignment and must parse as numbers.
            object[] dataType = { typeof(string), typeof(double), typeof(double), typeof(string) };

            for (int i = 0; i < dataType.Length; i++)
            {
                myTable.Columns.Add(columns[i], (Type)dataType[i]);
            }

            myTable.AcceptChanges();

            var bil = new List<string>();
            var year = new List<string>();
            var value = new List<string>();
            var model = new List<string>();
			

            try
            {
				string line = null;
                // The second argument lets a byte order mark in the file choose the encoding;
                // without one the reader uses UTF-8.
                TextReader reader = new StreamReader(path, true);  // Ladda in textfilen med utf8

                while (readMore)
                {
                    line = reader.ReadLine();
                    if (line != null)
                    {
                        var parts = line.Split(separator, StringSplitOptions.RemoveEmptyEntries);
                        bil.Add(parts[0].Trim());
                        year.Add(parts[1].Trim());
                        value.Add(parts[2].Trim());
                        model.Add(parts[3].Trim());
                    }
                    else
                    {
                        readMore = false;
                    }
                }
                reader.Close();
                reader = null;
            }
            catch (IOException e)
            {
                // A missing file or directory is also an IOException, so after the message the
                // table is built from whatever lines were read, possibly none.
                QuickMessage.Show(e.ToString());
            }
            // Fyll tabellen med bilarna från listan
            for (var i = 0; i < bil.Count; i++)
            {
                var row = myTable.NewRow();
                row[0] = bil[i];
                row[1] = year[i];
                row[2] = value[i];
                row[3] = model[i];
                myTable.Rows.Add(row);
            }

            bil.Clear();
            year.Clear();
            value.Clear();
            model.Clear();
            // Binding the table as DataContext lets the list show its rows and lets
            // TextBox_TextChanged reach the same table to filter it.
            BilListaList.DataContext = myTable;
            BilListaList.UpdateLayout();
       }
        #endregion Algoritm
        #region Datahantering
       
        #region Control-Logic

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            var TB = sender as TextBox;

            if (TB == null)
                return;
            
            var searchtext = TB.Text;

            // An empty box removes the filter, so every row shows again.
            if(searchtext.Length != 0)
            {
                // Characters that the RowFilter syntax treats specially are escaped: *, %, [ and ]
                // are wrapped in brackets, and a single quote is doubled. Example: typing a*b'
                // yields the filter Bil LIKE'%a[*]b''%', a substring match on Bil.
                var escaped = new StringBuilder();
                foreach (var c in searchtext)
                {
                    if (c == '*' || c == '%' || c == '[' || c == ']')
                        escaped.Append('[').Append(c).Append(']');
                    else if (c == '\'')
                        escaped.Append("''");
                    else
                        escaped.Append(c);
                }

                var filter = "Bil LIKE'%" + escaped  + "%'";
                ((DataTable)BilListaList.DataContext).DefaultView.RowFilter = filter;
            }
            else
               ((DataTable)BilListaList.DataContext).DefaultView.RowFilter = "";
        }

        #endregion Control-Logic
        #endregion Datahantering
        #region Keyevents - Allmänna, Ska vara samma i alla dialoger
        void TextBox_KeyDown(object sender, KeyEventArgs e)  // Anropas direkt - KeyDown i textruta
        {
            switch (e.Key)
            {
                // Enter moves focus to the next control, and Up and Down step backward or forward
                // with the limited variant. Marking the event handled keeps the text box from
                // acting on the key itself.
                case Key.Return:
                    GeneralDialogFunctions.FocusNextCtrl(LayoutRoot.Children);
                    e.Handled = true;
                    break;
                case Key.Up:
                    GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children, FocusNavigationDirection.Previous);
                    e.Handled = true;
                    break;
                case Key.Down:
                    GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children);
                    e.Handled = true;
                    break;
            }
        }

        #endregion Keyevents
        #region Knappar - Allmänna

        void Ok(object sender, RoutedEventArgs e)
        {
            // While IsScrolling is set, the handler only goes on if the pointer is over Button_Ok;
            // an Ok call from anywhere else is ignored in that state.
            if (IsScrolling && !Button_Ok.IsMouseOver)
                return;

            var rowView = (DataRowView)BilListaList.SelectedItem;
            // With nothing selected, no field is written, but the dialog still closes with Cancel
            // false.
            if (rowView != null)
            {
                var row1 = rowView.Row;
                // The text written comes from column 0 (Bil), and the number comes from column 2
                // (Value), converted to double.
                var model = row1[0].ToString();
                Convert.ToDouble(row1[1]);
                var v = Convert.ToDouble(row1[2]);
                row1[3].ToString();

                // Control 700000001 sends the pair to fields 700000002 and 700000003; any other
                // control number uses 700000044 and 700000045.
                if (controlNo == 700000001)
                {
                    WinSkattMain.Instance.ActiveForm.SetField(700000002, model);
                    WinSkattMain.Instance.ActiveForm.SetField(700000003, v);
                }
                else
                {
                    WinSkattMain.Instance.ActiveForm.SetField(700000044, model);
                    WinSkattMain.Instance.ActiveForm.SetField(700000045, v);
                }
            }
            Cancel = false;
            Close();
        }

        void Avbryt(object sender, RoutedEventArgs e)
        {
            Cancel = true;
            Close();
        }

        #endregion Knappar - Allmänna
        #region ScrollEvents - Marklistan. Gäller som namn på kolumner

        /// <summary>
        /// Any scroll change sets the flag that Ok checks; picking a row clears it again and
        /// restores normal Ok handling.
        /// </summary>
        void BilListaList_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            IsScrolling = true;
        }

        void BilListaList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            IsScrolling = false;
        }
        #endregion ScrollEvents
    }
}
