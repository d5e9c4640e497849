/*
 * Shows the person's companies in a WPF DataGrid and carries out the list's ribbon actions.
 * PreProcessForm sets the name label, builds the grid from
 * WinSkattMain.Instance.ForetagListSELVATO through InitializeDataGrid, and only then sets button
 * visibility. Choosing, editing and deleting act on the grid's selected item and update
 * ActiveForetagSELVATO and the menu. Deleting also removes the company's forms and rebuilds the
 * grid. The static members read the SELVATO table, and ForetagsListaAddFromDatabase replaces the
 * shared list's contents with one object per fetched row.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows.Controls;
using WinSkattMainClass;
using WinSkattSelvato;
using WinSkatt;
using CommonWinSkattFunctions;
using CoreCommonTypes;
using CoreDataBase;
using CoreSharedResources.Dialogs;

namespace Forms
{
	/// <summary>
	/// Worksheet listing the user's SELVATO companies; the rows are the shared
	/// WinSkattMain.Instance.ForetagListSELVATO objects, so edits here change that list.
	/// </summary>
	public class P_FORETAGSLISTA_1 : WinSkattGeneralFormWorksheet
	{
		private DataGrid myMainDataGrid;
		private ObservableCollection<ForetagSELVATO> foretagSELVATOCollection;
		private DataRowView myMainDataGrid_SavedCurrentItem;
		/// <summary>
		/// Cleared at the start of PreProcessForm and set by PostProcessForm.
		/// </summary>
		public bool postProcessStarted;
		/// <summary>
		/// False while PreProcessForm runs, and true once the grid and panels are set up.
		/// </summary>
		public bool preProcessDone;
		public bool DataGridTextBoxCallbackEnabled = true;

		public P_FORETAGSLISTA_1(long pageNo, long multNo) : base(pageNo, multNo)
		{
		}

		public override int PreProcessForm()
		{
			base.PreProcessForm();

			preProcessDone = false;
			postProcessStarted = false;

			TextBlock nameBlock = GetControlObject(771000001, null) as TextBlock;
			nameBlock.Text = WinSkattMain.Instance.BasInfo.Name;

			// UpdateContextPanels reads MyMainDataGrid, so InitializeDataGrid must assign it
			// first.
			InitializeDataGrid();
			base.Canvas.UpdateLayout();
			UpdateContextPanels();
			MyMainDataGrid.UpdateLayout();

			preProcessDone = true;
			return 0;
		}

		public override int PostProcessForm()
		{
			base.PostProcessForm();
			postProcessStarted = true;
			return 0;
		}

		public override int ProcessControl(long controlNo)
		{
			base.ProcessControl(controlNo);
			return 0;
		}

		public override int ProcessButtonClicked(long controlNo)
		{
			base.ProcessButtonClicked(controlNo);
			return 0;
		}

		/// <summary>
		/// Returns the single matching row when exactly one exists. When none match, it returns a
		/// new detached row filled with defaults: Regel 32, flags false, strings empty. When
		/// several match, it returns that new row unfilled. Any failure, including a missing
		/// connection, shows a message and returns null.
		/// </summary>
		public static DataRow GetSelvatoList(string personalNo)
		{
			try
			{
				DataSet result = new DataSet();
				// Single quotes are doubled so the value stays inside the SQL string literal, and
				// a null personalNo becomes an empty string.
				string query = "Select * from SELVATO WHERE  SELVATO.PersonalNo = '" + (personalNo ?? "").Replace("'", "''") + "'";

				IDbConnection connection = DataBase.GetGenericConnection(DataBase.GetDataBaseType());
				if (connection == null)
					throw new Exception();

				IDbDataAdapter adapter = DataBase.GetGenericDataAdapter((bool)DataBase.GetDataBaseType(), query, connection);
				adapter.Fill(result);

				DataTable table = result.Tables["Table"];
				// NewRow takes the table's schema but doesn't add the row, so the count checks
				// below still see only fetched rows.
				DataRow row = table.NewRow();

				if (result.Tables["Table"].Rows.Count == 0)
				{
					row["PersonalNo"] = personalNo;
					row["FtgNamn"] = "";
					row["PersonalNoFtg"] = "";
					row["DatumAktier"] = "";
					row["AntalAktier"] = "";
					row["TotAntalAktier"] = "";
					row["AnskVarde"] = "";
					row["Regel"] = 32;
					row["Kommentar"] = "";
					row["ManuellIngang"] = false;
					row["ManuellIngangInkomstAr"] = 0;
					row["ManuellIngangOmkBelopp"] = "";
					row["ManuellIngangUtdUtrymme"] = "";
					row["ManuellIngangSkillnadsBelopp"] = "";
					row["AktivtFtg"] = false;
				}

				connection.Close();

				if (result.Tables["Table"].Rows.Count == 1)
					return result.Tables["Table"].Rows[0];

				return row;
			}
			catch (Exception)
			{
				QuickMessage.Show("Fel i kommunikationen med databasen.  Kontrollera att Klient är korrekt installerad!");
				return null;
			}
		}

		/// <summary>
		/// First shows only rbForetagsListaNy. When the grid has a current item, the Valj, Redigera
		/// and TaBort buttons are shown as well, while rpbForetagsListaSkrivUt stays hidden either
		/// way.
		/// </summary>
		public void UpdateContextPanels()
		{
			string[] buttons = new string[] { "rbForetagsListaNy", "rbForetagsListaValj", "rbForetagsListaRedigera", "rbForetagsListaTaBort", "rpbForetagsListaSkrivUt" };
			bool[] visible = new bool[] { true, false, false, false, false };
			WinSkattMain.Instance.UpdateContextPanelButtonsVisibility(buttons, visible);

			if (MyMainDataGrid.CurrentItem != null)
			{
				string[] selectedButtons = new string[] { "rbForetagsListaNy", "rbForetagsListaValj", "rbForetagsListaRedigera", "rbForetagsListaTaBort", "rpbForetagsListaSkrivUt" };
				bool[] selectedVisible = new bool[] { true, true, true, true, false };
				WinSkattMain.Instance.UpdateContextPanelButtonsVisibility(selectedButtons, selectedVisible);
			}
		}

		public void ChangedRow()
		{
		}

		public void ForetagsListaNy()
		{
			WinSkattMain.Instance.NewRedigeraForetagSELVATO(null);
		}

		/// <summary>
		/// Clears IsActiveftg on every entry of the shared list so that only the selected company
		/// stays flagged. It then makes that company ActiveForetagSELVATO, refreshes the menu and
		/// shows form 772 for its MultNo.
		/// </summary>
		public void ForetagsListaValj()
		{
			if (MyMainDataGrid.SelectedItem != null)
			{
				ForetagSELVATO foretag = MyMainDataGrid.SelectedItem as ForetagSELVATO;

				for (int i = 0; i < WinSkattMain.Instance.ForetagListSELVATO.Count; i++)
				{
					WinSkattMain.Instance.ForetagListSELVATO[i].IsActiveftg = false;
				}

				foretag.IsActiveftg = true;
				WinSkattMain.Instance.ActiveForetagSELVATO = foretag;
				WinSkattMainWindow.InitSelvatoMenuChoices(WinSkattMain.Instance.ActiveForetagSELVATO);
				WinSkattMain.Instance.ShowForm(772, WinSkattMain.Instance.ActiveForetagSELVATO.MultNo);
			}
		}

		/// <summary>
		/// Makes the selected company active and refreshes the menu before passing it to
		/// NewRedigeraForetagSELVATO; ForetagsListaNy passes null instead. IsActiveftg flags are
		/// left unchanged.
		/// </summary>
		public void ForetagsListaRedigera()
		{
			if (MyMainDataGrid.SelectedItem != null)
			{
				ForetagSELVATO foretag = MyMainDataGrid.SelectedItem as ForetagSELVATO;

				WinSkattMain.Instance.ActiveForetagSELVATO = foretag;
				WinSkattMainWindow.InitSelvatoMenuChoices(WinSkattMain.Instance.ActiveForetagSELVATO);
				WinSkattMain.Instance.NewRedigeraForetagSELVATO(foretag);
			}
		}

		public void ForetagsListaTaBort()
		{
			if (MyMainDataGrid.SelectedItem != null)
			{
				ForetagSELVATO foretag = MyMainDataGrid.SelectedItem as ForetagSELVATO;

				QuickMessage.ReturnValue answer = QuickMessage.Show("Är du säker på att du vill ta bort företaget " + foretag.Namn + " ?", "Företagslista", QuickMessage.Type.YesNo, QuickMessage.Image.Question, false, "");
				if (answer == QuickMessage.ReturnValue.Yes)
				{
					// Forms 774, 772 and 775 for the company's MultNo are always removed, and form
					// 785 only when FormExist finds it.
					WinSkattMain.Instance.DeleteFormSELVATO(774, foretag.MultNo);
					WinSkattMain.Instance.DeleteFormSELVATO(772, foretag.MultNo);
					WinSkattMain.Instance.DeleteFormSELVATO(775, foretag.MultNo);

					if (WinSkattMain.Instance.AnyForm.FormExist(785, foretag.MultNo))
						WinSkattMain.Instance.DeleteFormSELVATO(785, foretag.MultNo);

					WinSkattMain.Instance.ForetagListSELVATO.Remove(foretag);
					// Rebuilt from the shared list so the removed company leaves the grid.
					InitializeDataGrid();

					// The active company is cleared when the list is now empty or the removed
					// company was active, either by flag or by reference, so ActiveForetagSELVATO
					// doesn't keep the removed object.
					if (WinSkattMain.Instance.ForetagListSELVATO.Count == 0 || foretag.IsActiveftg || ReferenceEquals(foretag, WinSkattMain.Instance.ActiveForetagSELVATO))
					{
						WinSkattMain.Instance.ActiveForetagSELVATO = null;
						WinSkattMainWindow.InitSelvatoMenuChoices(null);
					}
				}
			}
		}

		/// <summary>
		/// Returns early unless AppData.NotWK is true and PersonNo is non-empty. The shared list is
		/// cleared only when at least one row arrives, so an empty result keeps the current
		/// companies. ManuellIngang and IsActiveftg become true only when the column text is "1".
		/// </summary>
		public static void ForetagsListaAddFromDatabase()
		{
			if (!WinSkattMain.Instance.AppData.NotWK || WinSkattMain.Instance.BasInfo.PersonNo == "")
				return;

			DataTable table = DataBase.GetSelvatoList(WinSkattMain.Instance.BasInfo.PersonNo);

			if (table.Rows.Count > 0)
				WinSkattMain.Instance.ForetagListSELVATO.Clear();

			for (int i = 0; i < table.Rows.Count; i++)
			{
				ForetagSELVATO foretag = new ForetagSELVATO();
				DataRow row = table.Rows[i];

				foretag.OrgNr = row["PersonalNo"].ToString();
				foretag.Namn = row["FtgNamn"].ToString();
				foretag.OrgNr = row["PersonalNoFtg"].ToString();
				foretag.KopDatumAktier = row["DatumAktier"].ToString();
				foretag.KopArAntalAktier = row["AntalAktier"].ToString();
				foretag.KopArAntalAktierTotalt = row["TotAntalAktier"].ToString();
				foretag.Anskaffningskostnad = row["AnskVarde"].ToString();
				foretag.Regel = row["Regel"].ToString();
				foretag.Kommentar = row["Kommentar"].ToString();
				foretag.ManuellIngang = row["ManuellIngang"].ToString() == "1";
				foretag.ManuellIngangInkomstAr = row["ManuellIngangInkomstAr"].ToString();
				foretag.ManuellIngangOmkostnadsbelopp = row["ManuellIngangOmkBelopp"].ToString();
				foretag.ManuellIngangUtdelningsutrymme = row["ManuellIngangUtdUtrymme"].ToString();
				foretag.ManuellIngangSkillnadsbelopp = row["ManuellIngangSkillnadsBelopp"].ToString();
				foretag.IsActiveftg = row["AktivtFtg"].ToString() == "1";

				WinSkattMain.Instance.ForetagListSELVATO.Add(foretag);
			}
		}

		/// <summary>
		/// Puts the same objects as the shared list into a new collection and reformats their share
		/// counts in place. Spaces are stripped before each value goes to ThousandSeparator.
		/// Companies with ManuellIngang take their counts from the ManuellIngang fields.
		/// </summary>
		public void InitializeDataGrid()
		{
			MyMainDataGrid = base.Canvas.FindName("dataGrid") as DataGrid;
			MyMainDataGrid.UpdateLayout();

			ForetagSELVATOCollection = new ObservableCollection<ForetagSELVATO>();

			int activeIndex = -1;
			for (int i = 0; i < WinSkattMain.Instance.ForetagListSELVATO.Count; i++)
			{
				ForetagSELVATO foretag = WinSkattMain.Instance.ForetagListSELVATO[i];

				if (foretag.ManuellIngang)
				{
					foretag.KopArAntalAktier = FormatString.ThousandSeparator(foretag.ManuellIngangDittAntalAktier.Replace(" ", ""));
					foretag.KopArAntalAktierTotalt = FormatString.ThousandSeparator(foretag.ManuellIngangTotaltAntalAktier.Replace(" ", ""));
				}
				else
				{
					foretag.KopArAntalAktier = FormatString.ThousandSeparator(foretag.KopArAntalAktier.Replace(" ", ""));
					foretag.KopArAntalAktierTotalt = FormatString.ThousandSeparator(foretag.KopArAntalAktierTotalt.Replace(" ", ""));
				}

				foretag.AntalAktierNu = FormatString.ThousandSeparator(foretag.AntalAktierNu.Replace(" ", ""));
				foretag.Regel = foretag.Regel;

				ForetagSELVATOCollection.Add(foretag);

				// Matched by reference, not value, so only the same object as ActiveForetagSELVATO is
				// selected.
				if (WinSkattMain.Instance.ActiveForetagSELVATO != null && ReferenceEquals(foretag, WinSkattMain.Instance.ActiveForetagSELVATO))
					activeIndex = i;
			}

			MyMainDataGrid.ItemsSource = ForetagSELVATOCollection;
			MyMainDataGrid.SelectionMode = DataGridSelectionMode.Single;

			// When there is no active company, or it isn't in the list, no row is preselected.
			if (activeIndex != -1)
				MyMainDataGrid.SelectedIndex = activeIndex;

			MyMainDataGrid.UpdateLayout();
		}

		/// <summary>
		/// Clears DataContext only; ItemsSource, set by InitializeDataGrid, stays in place.
		/// </summary>
		public void Reinitialize()
		{
			MyMainDataGrid.DataContext = null;
			MyMainDataGrid.UpdateLayout();
			MyMainDataGrid.UpdateLayout();
		}

		public DataRowView MyMainDataGrid_SavedCurrentItem
		{
			get { return myMainDataGrid_SavedCurrentItem; }
			set { myMainDataGrid_SavedCurrentItem = value; }
		}

		public ObservableCollection<ForetagSELVATO> ForetagSELVATOCollection
		{
			get { return foretagSELVATOCollection; }
			set { foretagSELVATOCollection = value; }
		}

		/// <summary>
		/// Assigned by InitializeDataGrid from the canvas element named dataGrid and null until
		/// then, so the list actions and UpdateContextPanels need that call first.
		/// </summary>
		public DataGrid MyMainDataGrid
		{
			get { return myMainDataGrid; }
			set { myMainDataGrid = value; }
		}
	}
}
