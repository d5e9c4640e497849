/*
 * Shows a pick list of shares read from Aktie12.txt under the application's Resources\Textfiles
 * folder. GetAktieLista parses the file into a DataTable of five string columns. The dialog binds
 * that table to AktieList, narrows it by a Beteckning prefix as the user types in Sok, and on OK
 * copies the selected row into static fields. SearchDataTable does the same lookup without a
 * window and fills the same static fields from the first match. Because the results and Cancel are
 * static, every caller shares them and they keep their last values until overwritten.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using CoreSharedResources.Dialogs;


namespace WinSkattDialogs
{
	public partial class Aktielista : Window
	{
        
		#region public static variables

		/// <summary>
		/// Only Ok and Avbryt set this, so closing the window any other way leaves the value from
		/// the previous use.
		/// </summary>
		public static bool Cancel = false;
        /// <summary>
        /// These result fields are filled by Ok when a row is selected, or by SearchDataTable. Kurs
        /// is taken from the Slutkurs column.
        /// </summary>
        public static String Beteckning = "";
        public static String Typ = "";
        public static String ISIN = "";
        public static String Kurs = "";
        public static String Utdelning = "";

		#endregion public static variables

		public Aktielista()
		{
			InitializeComponent();
			GeneralDialogFunctions.DialogZoomManager.Instance.Initialize(this);
		}

		#region private variables

        /// <summary>
        /// Set when the list scrolls and cleared when the selection changes. Ok uses it to ignore
        /// invocations that follow a scroll.
        /// </summary>
        private bool IsScrolling;

		#endregion private variables

		
		#region Window events

		private void WindowLoaded(Object sender, RoutedEventArgs e)
		{
			GeneralDialogFunctions.DialogInitializeManager.Add(this);
		}

		/// <summary>
		/// Owner is the main window, or the window at the last index of its OwnedWindows when it
		/// owns any.
		/// </summary>
		private void WindowInitialized(Object sender, EventArgs e)
		{
			if (WinSkattMainClass.WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0)
			{
				this.Owner = WinSkattMainClass.WinSkattMain.Instance.MainWindow;
			}
			else
			{
				this.Owner = WinSkattMainClass.WinSkattMain.Instance.MainWindow.OwnedWindows[WinSkattMainClass.WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1];
			}
		}

		private void WindowClosed(Object sender, EventArgs e)
		{
			GeneralDialogFunctions.DialogZoomManager.Instance.Deinitialize(this);
		}

		#endregion Window events


		/// <summary>
		/// Opens the form
		/// </summary>
		public static void Open()
		{
			// ShowDialog blocks until the window closes, so the static results can be read as soon
			// as Open returns.
			Aktielista wnd = new Aktielista();
            wnd.Initialize();
            wnd.ShowDialog();
			wnd = null;
		}

        /// <summary>
        /// Initializes all the controls on the dialog
        /// </summary>
		private void Initialize()
		{
            this.InitAktieLista();
            this.Sok.Focus();
		}

		#region private events

        /// <summary>
        /// Eventhandler for the RadioButtons
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void RadioButton_Click(Object sender, RoutedEventArgs e)
		{
			RadioButton rdbtn = sender as RadioButton;

            // The rows are cleared and ItemsSource detached before the sender is checked. A
            // non-RadioButton sender therefore empties the list without reloading it.
            var table = AktieList.ItemsSource as DataTable;
            if(table != null)
            {
                table.Rows.Clear();
                AktieList.ItemsSource = null;
            }

			if (rdbtn == null)
			{
				return;
			}

            InitAktieLista();
		}

        /// <summary>
        /// Returns a databable containing all the information about the aktierna
        /// </summary>
        /// <returns></returns>
        public static DataTable GetAktieLista()
        {
            // The file is read again from disk on every call, so edits to it show up on the next
            // load or search.
            String filename = "Aktie12";
            Boolean again = true;
            // Fields are separated by "¤". Empty fields are kept in place, and a line with fewer
            // than five fields is skipped.
            String[] delimeters = { "¤" };
            String textfile = WinSkattMainClass.WinSkattMain.Instance.ApplicationPath;
            textfile = textfile + "\\" + "Resources" + "\\" + "Textfiles" + "\\" + filename + ".txt";

            // The columns follow the order of the fields in each line: name, price, dividend,
            // type, ISIN. Callers read them by index 0–4.
            DataTable dt = new DataTable("AktieList");
            String[] columnNames = { "Beteckning", "Slutkurs", "Utdelning", "Typ", "ISIN" };
            Object[] columnTypes = { typeof(string), typeof(string), typeof(string), typeof(string), typeof(string) };
            for (Int32 i = 0; i < columnTypes.Length; ++i)
            {
                dt.Columns.Add(columnNames[i], (Type)columnTypes[i]);
            }

            dt.AcceptChanges();

            // These are parallel lists that receive one entry per accepted line at the same index.
            // They are turned into rows only after the whole file has been read.
            List<String> namn = new List<String>();
            List<String> typ = new List<String>();
            List<String> isin = new List<String>();
            List<String> kurs = new List<String>();
            List<String> utdelning = new List<String>();
           
            try
            {
                String line = null;

                System.IO.TextReader txt;
                // Passing true lets the reader detect the encoding from a byte order mark.
                txt = new StreamReader(textfile, true);

                while (again)
                {
                    line = txt.ReadLine();
                    if(line != null)
                    {
                        String[] tempoutputs = line.Split(delimeters, StringSplitOptions.None);
                        // Each field is trimmed, and any fields after the fifth are ignored. For
                        // example, "X¤10¤2¤A¤B¤extra" splits into six parts, the first five are
                        // used, and "extra" is dropped.
                        if (tempoutputs.Length >= 5)
                        {
                            namn.Add(tempoutputs[0].Trim());
                            kurs.Add(tempoutputs[1].Trim());
                            utdelning.Add(tempoutputs[2].Trim());
                            typ.Add(tempoutputs[3].Trim());
                            isin.Add(tempoutputs[4].Trim());
                        }
                    }
                    else
                    {
                        again = false;
                    }
                }

                txt.Close();
                txt = null;
            }
            catch (IOException ioex)
            {
                QuickMessage.Show(ioex.ToString());
            }

            for (Int32 i = 0; i < namn.Count; i++)
            {
                DataRow newRow = dt.NewRow();
                newRow[0] = namn[i];
                newRow[1] = kurs[i];
                newRow[2] = utdelning[i];
                newRow[3] = typ[i];
                newRow[4] = isin[i];
                dt.Rows.Add(newRow);
            }

            namn.Clear();
            typ.Clear();
            isin.Clear();
            kurs.Clear();
            utdelning.Clear();

            return dt;
        }

        /// <summary>
        /// Sets the bindning for the aktielistan
        /// </summary>
        public void InitAktieLista()
        {
            // Each call builds a new table from the file and makes it the DataContext, so any
            // filter set on the previous table's view is dropped.
            AktieList.SelectionMode = System.Windows.Controls.SelectionMode.Single;
            this.AktieList.DataContext = GetAktieLista();
            this.AktieList.UpdateLayout();
        }

        /// <summary>
        /// Searches in databale for the given string and returns the aktie data for the first entry that matches
        /// </summary>
        /// <param name="namn">The name that is checked against</param>
        /// <returns>True or False based on if anaktie is found</returns>
        public static Boolean SearchDataTable(String namn)
        {
            // For example, namn "AB" matches both "ABB" and "ABC", but only the first row that
            // Select returns fills the static fields.
            DataTable dt = GetAktieLista();
            // The name is matched literally, as in the search box. The match is a prefix match; a
            // null name becomes empty and matches every row.
            string expression = "Beteckning LIKE '" + DepaDlg.EscapeLikeValue(namn ?? String.Empty) + "%'";

            DataRow[] res = dt.Select(expression, "");

            // Clear previous data
            Beteckning = "";
            Typ = "";
            ISIN = "";
            Kurs = "";
            Utdelning = "";

            // Returns on the first row, so any further matches are ignored.
            foreach (DataRow row in res)
            {
                Beteckning = row[0].ToString();
                Kurs = row[1].ToString();
                Utdelning = row[2].ToString();
                Typ = row[3].ToString();
                ISIN = row[4].ToString();

                return true;
            }
            return false;
        }

        /// <summary>
        /// EventHandler for Sok TextChanged event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_TextChanged(Object sender, TextChangedEventArgs e)
        {
            // Filters the DefaultView of the table in DataContext, so it relies on InitAktieLista
            // having run. Typing "Vo" shows only rows whose Beteckning starts with "Vo", and empty
            // text removes the filter.
            TextBox txt = sender as TextBox;
            if (txt == null)
            {
                return;
            }

            String newtext = txt.Text;
            
            if (newtext.Length > 0)
            {
                String filterText = "Beteckning LIKE '" + DepaDlg.EscapeLikeValue(newtext) + "%'";
                DataTable dtb = (DataTable)AktieList.DataContext;
                dtb.DefaultView.RowFilter = filterText;
            }
            else
            {
                DataTable dtb = (DataTable)AktieList.DataContext;
                dtb.DefaultView.RowFilter = "";
            }
        }

        /// <summary>
        /// PreviewKeyDown event for Sok
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The parameters</param>
        private void TextBox_KeyDown(Object sender, KeyEventArgs e)
        {
            // Same navigation as the Grunddata text boxes. Setting Handled stops Sok from also
            // processing these keys.
            switch (e.Key)
            {
                case Key.Return:
                    GeneralDialogFunctions.FocusNextCtrl(LayoutRoot.Children);
                    e.Handled = true;
                    break;

                case Key.Up:
                    GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children, 
                        System.Windows.Input.FocusNavigationDirection.Previous);
                    e.Handled = true;
                    break;

                case Key.Down:
                    GeneralDialogFunctions.FocusNextCtrl_Limited(LayoutRoot.Children);
                    e.Handled = true;
                    break;
            }
        }
                
        #region Buttons

		private void Ok(Object sender, RoutedEventArgs e)
		{
            // After the list has scrolled without a later selection change, Ok returns without
            // closing unless the pointer is over Button_Ok. A real click on the button still goes
            // through.
            if (IsScrolling && !Button_Ok.IsMouseOver)
			{
				return;
			}

            // When nothing is selected the static fields keep their earlier values, but Cancel is
            // still set to false.
            DataRowView drv = (DataRowView)AktieList.SelectedItem;

            if (drv != null)
            {
                Beteckning = drv.Row[0].ToString();
                Kurs = drv.Row[1].ToString();
                Utdelning = drv.Row[2].ToString();
                Typ = drv.Row[3].ToString();
                ISIN = drv.Row[4].ToString();
            }

			Cancel = false;
			Close();
		}

		private void Avbryt(Object sender, RoutedEventArgs e)
		{
			Cancel = true;
			Close();
		}
        #endregion Buttons
 
        #region AktieListScroll Events

        /// <summary>
        /// Eventhandler for AktieList ScrollViewer.ScrollChanged event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AktieLista_ScrollChanged(Object sender, ScrollChangedEventArgs e)
        {
            // Any scroll change, including one caused by the layout, marks the list as scrolling
            // until the next selection change.
            this.IsScrolling = true;
        }

        /// <summary>
        /// Eventhandler for AktieList SelectionChanged event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AktieLista_SelectionChanged(Object sender, SelectionChangedEventArgs e)
        {
            this.IsScrolling = false;
        }

        #endregion AktieListScroll Events
		#endregion private events
    }
}
