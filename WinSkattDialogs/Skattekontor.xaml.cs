using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Input.StylusPlugIns;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Data;
using System.IO;
using static WinSkattDialogs.GeneralDialogFunctions;

using WinSkattMainClass;

namespace WinSkattDialogs
{
    public partial class Skattekontor : System.Windows.Window
    {
        private bool IsScrolling = false;

        #region static

        /// <summary>
        /// These static fields hold the result of the last time the dialog was opened; if OK is
        /// pressed with no row selected, the previous values are kept.
        /// </summary>
        public static bool Cancel = false;
        public static string Namn = "";
        public static string GataBox = "";
        public static string Postadress = "";
        #endregion


        public Skattekontor()
        {
            InitializeComponent();
            DialogZoomManager.Instance.Initialize(this);
        }

        /// <summary>
        /// Method public static void Open()
        /// <para>Opens and Initializes the Skattekontor dialog</para>
        /// </summary>
        public static void Open()
        {
            Skattekontor D = new Skattekontor();
            D.Initialize();
            D.ShowDialog();
            // Open blocks until the dialog closes, so the static fields above can be read as soon
            // as it returns.
            D = null;
        }

        #region EventHandlers
        /// <summary>
        /// Event method WindowLoaded
        /// <para>Occurs when the window is loaded.</para>
        /// </summary>
        /// <param name="sender">Object that raised the event</param>
        /// <param name="e">Event arguments</param>
        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            DialogInitializeManager.Add(this);
        }

        /// <summary>
        /// Method WindowInitialized
        /// <para>Occurs when the window is initilalized</para>
        /// </summary>
        /// <param name="sender">Object that raised the event</param>
        /// <param name="e">Event arguments</param>
        private void WindowInitialized(object sender, EventArgs e)
        {
            // The new dialog is owned by the most recently opened owned window, so that it is
            // placed over the top dialog instead of over the main window.
            if (WinSkattMain.Instance.MainWindow.OwnedWindows.Count == 0)
            {
                this.Owner = WinSkattMain.Instance.MainWindow;
            }
            else
            {
                this.Owner = WinSkattMain.Instance.MainWindow.OwnedWindows[WinSkattMain.Instance.MainWindow.OwnedWindows.Count - 1];
            }
        }

        /// <summary>
        /// Method WindowClosed
        /// <para>Perform clean up when closed</para>
        /// </summary>
        /// <param name="sender">Object that raised the event</param>
        /// <param name="e">Event arguments</param>
        private void WindowClosed(object sender, EventArgs e)
        {
            DialogZoomManager.Instance.Deinitialize(this);
        }
        #endregion

        /// <summary>
        /// Method Initialize
        /// <para>Loads the default list of tax offices and focuses the search box</para>
        /// </summary>
        /// <return>Nothing</return>
        private void Initialize()
        {
            // The first argument is passed on but never read; only the tag, which names the file,
            // decides which list is loaded.
            SkatteKontorsLista("Skattakontor", "Skattekontor1");
            this.Sok.Focus();
        }

        /// <summary>
        /// Method RadioButton_Click
        /// <para>The RadioButton_Click method is used for the RadioButton to filter information</para>
        /// </summary>
        /// <param name="sender">Object that raised the event</param>
        /// <param name="e">Event arguments</param>
        private void RadioButton_Click(object sender, RoutedEventArgs e)
        {
            RadioButton Senderobject = sender as RadioButton;

            // The list is bound through DataContext, so this ItemsSource is a DataView and the
            // cast to DataTable gives null.
            DataTable SkatteKontor = SkattekontorList.ItemsSource as DataTable;

            if (SkatteKontor != null)
            {
                SkatteKontor.Rows.Clear();
                SkattekontorList.ItemsSource = null;
            }
            
            if (Senderobject == null)
            {
                return;
            }

            SkatteKontorsLista(Senderobject.Name, Senderobject.Tag.ToString());
        }

        /// <summary>
        /// Method SkatteKontorsLista
        /// <para>Used to fill a datatable from the text file named by tag</para>
        /// </summary>
        /// <param name="kontor">Which button was pressed</param>
        /// <param name="tag">The name of the file to read</param>
        private void SkatteKontorsLista(string kontor, string tag)
        {
            bool SkaFortsatta = true;
            // Each line is expected to hold exactly name¤street¤postal address; empty fields are
            // dropped, so a line with fewer than three fields throws IndexOutOfRangeException, and
            // that exception is not caught below.
            string[] Avgransare = new string[1] { "¤" };
            string Filnamn = WinSkattMain.Instance.ApplicationPath;

            Filnamn = Filnamn + @"\Resources\Textfiles\" + tag + ".txt";

            SkattekontorList.SelectionMode = SelectionMode.Single;

            DataTable DT = new DataTable("Skattekontor");
            string[] ColumnNamn = new string[3] { "Name", "GataBox", "Postadress" };
            Type[] ColumnTyper = new Type[3] { typeof(string), typeof(string), typeof(string) };


            for (int i = 0; i < ColumnTyper.Length; ++i)
            {
                DT.Columns.Add(ColumnNamn[i], ColumnTyper[i]);
            }
            DT.AcceptChanges();

            List<string> Namn1 = new List<string>();
            List<string> Gata1 = new List<string>();
            List<string> Post1 = new List<string>();

            try
            {
                string Line = null;
                // The reader detects the file's encoding from its byte order mark and otherwise
                // reads it as UTF-8.
                TextReader tr1 = new StreamReader(Filnamn, true);
                while (SkaFortsatta)
                {
                    Line = tr1.ReadLine();
                    if (Line != null)
                    {
                        string[] Strings = Line.Split(Avgransare, StringSplitOptions.RemoveEmptyEntries);

                        Namn1.Add(Strings[0].Trim());
                        Gata1.Add(Strings[1].Trim());
                        Post1.Add(Strings[2].Trim());
                    }
                    else
                    {
                        SkaFortsatta = false;
                    }
                }

                tr1.Close();
                tr1 = null;

            }
            catch (IOException e)
            {
                CoreSharedResources.Dialogs.QuickMessage.Show(e.ToString());
            }
            for (int i = 0; i < Namn1.Count; ++i)
            {
                DataRow DR = DT.NewRow();
                DR[0] = Namn1[i];
                DR[1] = Gata1[i];
                DR[2] = Post1[i];
                DT.Rows.Add(DR);
            }
            Namn1.Clear();
            Gata1.Clear();
            Post1.Clear();

            // The XAML binds ItemsSource to DefaultView, so setting DataContext to a new table
            // replaces the list and drops any filter that was set.
            SkattekontorList.DataContext = DT;
            SkattekontorList.UpdateLayout();
        }

        /// <summary>
        /// Method TextBox_TextChanged
        /// <para>Triggers when the text in the textbox is changed.</para>
        /// </summary>
        /// <param name="sender">Object that raised the event</param>
        /// <param name="e">Event arguments</param>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox Senderobject = sender as TextBox;

            if (Senderobject==null)
            {
                return;
            }
            else
            {
                string Filter = Senderobject.Text;

                if (Filter.Length != 0)
                {
                    // Matches names that contain the search text anywhere; the user's input is
                    // escaped so it is taken literally.
                    string FilterString = "Name LIKE'%" + EscapeLikeValue(Filter) + "%'";
                    ((DataTable)this.SkattekontorList.DataContext).DefaultView.RowFilter = FilterString;
                }
                else
                {
                    ((DataTable)this.SkattekontorList.DataContext).DefaultView.RowFilter = "";
                }
            }
        }

        /// <summary>
        /// Escapes a value for use inside a LIKE pattern of a row filter
        /// </summary>
        /// <param name="value">The text to escape</param>
        /// <returns>The escaped text</returns>
        private static string EscapeLikeValue(string value)
        {
            StringBuilder Escaped = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                // In a RowFilter LIKE pattern, * and % are wildcards and brackets are used for
                // escaping, so each of these characters is wrapped in brackets: "a%b" becomes
                // "a[%]b".
                if (c == '*' || c == '%' || c == '[' || c == ']')
                {
                    Escaped.Append('[').Append(c).Append(']');
                }
                else if (c == '\'')
                {
                    // A single quote would end the string literal, so it is doubled.
                    Escaped.Append("''");
                }
                else
                {
                    Escaped.Append(c);
                }
            }
            return Escaped.ToString();
        }

        /// <summary>
        /// Event function for text box 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Return:
                    GeneralDialogFunctions.FocusNextCtrl(this.LayoutRoot.Children);
                    e.Handled = true;

                    break;
                case Key.Up:
                    GeneralDialogFunctions.FocusNextCtrl_Limited(this.LayoutRoot.Children, FocusNavigationDirection.Previous);
                    e.Handled = true;

                    break;
                case Key.Down:
                    GeneralDialogFunctions.FocusNextCtrl_Limited(this.LayoutRoot.Children);
                    e.Handled = true;

                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Method Ok
        /// <para>Used to save the selected item and close the window</para>
        /// </summary>
        /// <param name="sender">Object that raised the event</param>
        /// <param name="e">Event arguments</param>
        private void Ok(object sender, RoutedEventArgs e)
        {
            // A double-click that comes after a scroll, such as on the scrollbar, is ignored until
            // the selection changes; a click on the OK button itself is always accepted.
            if (IsScrolling && !Button_Ok.IsMouseOver)
            {
                return;
            }


            DataRowView DRVSelectedItem = (DataRowView)SkattekontorList.SelectedItem;

            if (DRVSelectedItem != null)
            {
                Skattekontor.Namn = DRVSelectedItem.Row[0].ToString();
                Skattekontor.GataBox = DRVSelectedItem.Row[1].ToString();
                Skattekontor.Postadress = DRVSelectedItem.Row[2].ToString();
            }

            Skattekontor.Cancel = false;
            this.Close();

        }

        /// <summary>
        /// Method Avbryt
        /// <para>If the cancel button is pressed the window should just close</para>
        /// </summary>
        /// <param name="sender">Object that raised the event</param>
        /// <param name="e">Event arguments</param>
        private void Avbryt(object sender, RoutedEventArgs e)
        {
            Skattekontor.Cancel = true;
            this.Close();
        }

        /// <summary>
        /// Checks if scrolling
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SkattekontorList_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            IsScrolling = true;
        }

        /// <summary>
        /// Check if selection of list of SkatteKontor (value) changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SkattekontorList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            IsScrolling = false;
        }
    }
}
