/*
 * Edits the change register for a shareholding. Rows live in the "SelvatoForandring" DataTable,
 * and form fields 773000001–773000006 are used as an edit buffer for one row at a time. The table
 * comes from the Selvato guide if one is open, otherwise from the active company. If the table is
 * empty, a starting row is added from that source's acquisition data. Each processed control
 * writes the buffer back to the row whose UniqueID equals currentUniqueID, or to a new row, and
 * then recomputes the totals. A snapshot is taken when the form opens; Avbryt restores it, while
 * Ok sorts the rows, publishes the share total and closes.
 */
namespace Forms
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Data;
	using System.Windows.Input;
	using Data = System.Data;
	using System.Windows.Controls.Primitives;
	using System.Windows.Shapes;

	
	using CommonWinSkattFunctions;
	using CoreCommonTypes;
	using CoreMain;
	using CoreSharedResources.Dialogs;
	using CoreUtilities;
	using WinSkattMainClass;
	using WinSkattSelvato;
	
	/// <summary>
	/// Change register for a holding of company shares. Rows live in the "SelvatoForandring" table and
	/// are matched by UniqueID, not by position, because the list can be re-sorted.
	/// </summary>
	public class P_FAABFORANDRING_1 : WinSkattGeneralFormWorksheet
	{
		/// <summary>
		/// Bound to the table through DataContext in InitListView; a double-click chooses which row
		/// is loaded into the edit fields.
		/// </summary>
		public ListView myListView;
		private  Data.DataTable		myMainDataTable;
		/// <summary>
		/// Snapshot taken at the end of InitListView, after any seeded row is added; Avbryt puts
		/// this copy back to discard the session's edits.
		/// </summary>
		private  Data.DataTable		copyOfMyDataTable;
		/// <summary>
		/// UniqueID of the row shown in the edit fields, or -1 when the fields belong to no row
		/// yet; StoreCurrent then creates a new row on the next change.
		/// </summary>
		private  int				currentUniqueID;
		public   bool				Cancel;
		/// <summary>
		/// Set once PostProcessForm runs; after that, double-clicks no longer load rows.
		/// </summary>
		public   bool				postProcessStarted;
		/// <summary>
		/// Year string taken from the acquisition or manual-entry date; ProcessControl rejects
		/// transaction dates with an earlier year.
		/// </summary>
		private  string				startYear = "";
		private  GridViewColumnHeader headerClicked = new GridViewColumnHeader();
		public  bool				manuelInmatning;

		/// <summary>
		/// lastDirection and lastHeaderClicked let a second click on the same header reverse the
		/// sort.
		/// </summary>
		private  ListSortDirection	lastDirection;
		private  GridViewColumnHeader lastHeaderClicked;
		/// <summary>
		/// Header captions that may be sorted; SortUttagenUtdelning maps each caption to its column
		/// name.
		/// </summary>
		private ArrayList			headerArray = new ArrayList(new String[] {"Händelse", "Datum", "Antal +/-", "Aktienr/kommentar", "Omkostnadsbelopp", "Skillnadsbelopp"});

		public P_FAABFORANDRING_1(long pageNo, long multNo) : base(pageNo, multNo)
		{}

		public override int PreProcessForm()
		{
		  base.PreProcessForm();

		  postProcessStarted = false;
		  
		  InitListView();

		  SumRows();

		  // Scans for the highest UniqueID so the most recently created row opens in the fields.
		  // With an empty table the value stays -1, so Recreate finds no row and clears the
		  // fields.
		  currentUniqueID = -1;
		  for (int i = 0; i < MyMainDataTable.Rows.Count; i++)
		  {
			  Data.DataRow dr = MyMainDataTable.Rows[i];
			  if (((int)dr["UniqueID"]) > currentUniqueID)
			  {
				  currentUniqueID = (int)dr["UniqueID"];
			  }
		  }
		  SetTarget(currentUniqueID);

		  return (0);
		}

		public void SetTarget(int targetUniqueID)
		{
			currentUniqueID = targetUniqueID;
			Recreate();			
		}

		/// <summary>
		/// Linear search by UniqueID, because list sorting can change row positions. If no row
		/// matches, the fields are cleared and currentUniqueID becomes -1.
		/// </summary>
		public void Recreate()
		{ 
			for (int i = 0; i < MyMainDataTable.Rows.Count; i++)
			{
				Data.DataRow dr = MyMainDataTable.Rows[i];
				if (((int)dr["UniqueID"]) ==  currentUniqueID)
				{
					Recreate(dr);
					return;
				}
			}
			ResetValues();
		}

		public void Recreate(Data.DataRow dr)
		{
			SetField(773000001, dr["Händelse"].ToString());
			SetField(773000002, dr["Datum"].ToString());

			// An empty numeric cell is shown as 0. Otherwise its text is parsed back to double,
			// for example "150" becomes 150.
			if (dr["Antal"]!=null && dr["Antal"].ToString()!="")
			{
				SetField(773000003, double.Parse(dr["Antal"].ToString()));
			}
			else
			{
				SetField(773000003, 0);
			}
			SetField(773000004, dr["Aktienr"].ToString());
			if (dr["Omkostnadsbelopp"]!=null && dr["Omkostnadsbelopp"].ToString()!="")
			{
				SetField(773000005, double.Parse(dr["Omkostnadsbelopp"].ToString()));
			}
			else
			{
				SetField(773000005, 0);
			}
			if (dr["Skillnadsbelopp"]!=null && dr["Skillnadsbelopp"].ToString()!="")
			{
				SetField(773000006, double.Parse(dr["Skillnadsbelopp"].ToString()));
			}
			else
			{
				SetField(773000006, 0);
			}
			UpdateCtrls();
			

		}

		public override int PostProcessForm()
		{
		  base.PostProcessForm();

		  postProcessStarted = true;

		  return (0);
		}

		public override int ProcessControl(long controlNo)
		{
			base.ProcessControl(controlNo);

		  // Date field: the entered date is reduced to a year and compared with startYear. With
		  // startYear "2015", a date in 2012 triggers the warning and the field is cleared. If
		  // either year fails to parse, no check is made.
		  if (controlNo == 773000002)
		  {
				string datetocheck = GetXField(controlNo);
				if (datetocheck!="")
				{
					datetocheck = Date.ConvertDateToYear(datetocheck);
					int iDatetocheck=0;
					int iStartYear=0;
					if (int.TryParse(datetocheck, out iDatetocheck) && int.TryParse(startYear, out iStartYear)){
						if (iDatetocheck<iStartYear)
						{
							QuickMessage.Show("Du har angett för tidigt datum.", QuickMessage.Image.Warning);
							SetField(controlNo, "");
						// Returns before StoreCurrent, so the rejected date is never written to
						// the row.
						return (0);
						}
					}
				}
							
		  }
		  else if((controlNo==773000001) || (controlNo==773000003) || (controlNo==773000005))
		  {
			  double Omkostnadsbelopp = GetField(773000005);
			  double Antal = GetField(773000003);

			  string Händelse = GetXField(773000001);
			  // Outflow events force both count and cost to be negative. For example, "Förs" with
			  // Antal 100 and cost 5000 becomes -100 and -5000. Zero and already-negative values
			  // are left as they are.
			  if(Händelse=="Förs" || Händelse=="Gåva/arv (-)")
			  {
				if (Omkostnadsbelopp>0)
				{
					SetField(773000005,Omkostnadsbelopp*-1);
					UpdateCtrls();
				}
				if (Antal>0)
				{
					SetField(773000003,Antal*-1);
					UpdateCtrls();
				}
				
			  }
			  // Inflow events force positive values; "Köp" entered with Antal -100 is stored as
			  // 100.
			  if(Händelse=="Köp" || Händelse=="Gåva/arv (+)")
			  {
				if (Omkostnadsbelopp<0)
				{
					SetField(773000005,Omkostnadsbelopp*-1);
					UpdateCtrls();
				}
				if (Antal<0)
				{
					SetField(773000003,Antal*-1);
					UpdateCtrls();
				}
				
			  }


		  }

		  // Every processed control, not only the fields above, writes the buffer back and
		  // recomputes the totals.
		  StoreCurrent();
		  SumRows();

		  return (0);
		}

		/// <summary>
		/// Updates the row matching currentUniqueID in place. When none matches, for example after
		/// ResetValues set -1, it appends a new row, which also moves currentUniqueID to that row,
		/// and fills it.
		/// </summary>
		public void StoreCurrent()
		{
			for (int i = 0; i < MyMainDataTable.Rows.Count; i++)
			{
				Data.DataRow dr = MyMainDataTable.Rows[i];
				if (((int)dr["UniqueID"]) ==  currentUniqueID)
				{
					SetValues(dr);
					return;
				}
			}
			CreateNewRow();
			SetValues(MyMainDataTable.Rows[MyMainDataTable.Rows.Count-1]);
			UpdateListViewText();
		}

		public void SetValues(Data.DataRow dr)
		{
			dr["Händelse"]		= GetXField(773000001);
			// The date is stored in hyphenated form; InitListView strips hyphens again before
			// reading a year from the start date.
			dr["Datum"]			= CoreCommonTypes.Date.DateWithHyphen(GetXField(773000002));
			dr["Antal"]			= GetField(773000003);
			dr["Aktienr"]		= GetXField(773000004);
			dr["Omkostnadsbelopp"]= GetField(773000005);
			dr["Skillnadsbelopp"]= GetField(773000006);
			UpdateListViewText();

			// Flags the document as modified so the change is saved.
			MainCore.IsDirty = true;
		}

		public void UpdateListViewText()
		{
			// Refreshing before the item containers exist is skipped, so calls made during
			// InitListView do nothing to the view.
			if (myListView.ItemContainerGenerator.Status != GeneratorStatus.ContainersGenerated)
			{
				return;
			}
			myListView.Items.Refresh();
		}

		public void MyListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			if (postProcessStarted)
				return;
			e.Handled = true;
			// Only clicks that land on a row's text, border or rectangle load a row. Clicks on
			// other elements, such as headers or scrollbars, return with the event already marked
			// handled.
			if (e.OriginalSource.GetType()!=typeof(System.Windows.Controls.TextBlock) && e.OriginalSource.GetType()!=typeof(System.Windows.Controls.Border) && e.OriginalSource.GetType() != typeof(System.Windows.Shapes.Rectangle))
				return;
			if (myListView.ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated)
			{
				Data.DataRowView drv = (System.Data.DataRowView)(myListView.SelectedItem);
				// The row is looked up by the UniqueID of the selected view item, so any sort
				// order applied to the view does not matter.
				for (int i = 0; i < MyMainDataTable.Rows.Count; i++)
				{
					if (((int)MyMainDataTable.Rows[i]["UniqueID"]) == ((int)drv["UniqueID"]))
					{
						SetTarget((int)drv["UniqueID"]);
						return;
					}
				}
			}
			e.Handled = true;
		}

		private void InitListView()
		{
			string kopDatumAktier = "";
			double kopArAntalAktier = 0;
			double anskaffningskostnad = 0;
			
			
			// The open guide takes priority over the active company. Both branches read the same
			// four values: table, manual-entry flag, start year, and initial count and cost.
			if (WinSkattMain.Instance.GuideSelvato != null)
			{
				MyMainDataTable = WinSkattMain.Instance.GuideSelvato.ftg.TableModel.GetTable("SelvatoForandring");
				CheckBox cb_Forenklad = WinSkattMain.Instance.GuideSelvato.FindName("cb_Forenklad") as CheckBox;
				manuelInmatning = (bool)cb_Forenklad.IsChecked;
				if (manuelInmatning)
				{
					startYear = WinSkattMain.Instance.GuideSelvato.ftg.ManuellIngangInkomstAr;
					double.TryParse(WinSkattMain.Instance.GuideSelvato.ftg.ManuellIngangDittAntalAktier, out kopArAntalAktier);
					double.TryParse(WinSkattMain.Instance.GuideSelvato.ftg.ManuellIngangOmkostnadsbelopp, out anskaffningskostnad);
				}
				else
				{
					TextBox tb_DateForvarvForsta = WinSkattMain.Instance.GuideSelvato.FindName("tb_DateForvarvForsta") as TextBox;
					startYear = tb_DateForvarvForsta.Text;
					kopDatumAktier = tb_DateForvarvForsta.Text;
					// The same variable is reused to read the count and then the cost TextBoxes of
					// the guide.
					tb_DateForvarvForsta = WinSkattMain.Instance.GuideSelvato.FindName("tb_AntalForvarv") as TextBox;
					double.TryParse(tb_DateForvarvForsta.Text, out kopArAntalAktier);
					tb_DateForvarvForsta = WinSkattMain.Instance.GuideSelvato.FindName("tb_Anskaffningskostnad") as TextBox;
					double.TryParse(tb_DateForvarvForsta.Text, out anskaffningskostnad);
				}
			}
			else if (WinSkattMain.Instance.ActiveForetagSELVATO != null)
			{
				MyMainDataTable = WinSkattMain.Instance.ActiveForetagSELVATO.TableModel.GetTable("SelvatoForandring");
				manuelInmatning = WinSkattMain.Instance.ActiveForetagSELVATO.ManuellIngang;
				if (WinSkattMain.Instance.ActiveForetagSELVATO.ManuellIngang)
				{
					startYear = WinSkattMain.Instance.ActiveForetagSELVATO.ManuellIngangInkomstAr;
					double.TryParse(WinSkattMain.Instance.ActiveForetagSELVATO.ManuellIngangDittAntalAktier, out kopArAntalAktier);
					double.TryParse(WinSkattMain.Instance.ActiveForetagSELVATO.ManuellIngangOmkostnadsbelopp, out anskaffningskostnad);
				}
				else
				{
					startYear = WinSkattMain.Instance.ActiveForetagSELVATO.KopDatumAktier;
					kopDatumAktier = WinSkattMain.Instance.ActiveForetagSELVATO.KopDatumAktier;
					double.TryParse(WinSkattMain.Instance.ActiveForetagSELVATO.KopArAntalAktier, out kopArAntalAktier);
					double.TryParse(WinSkattMain.Instance.ActiveForetagSELVATO.Anskaffningskostnad, out anskaffningskostnad);
				}
			}
			// Hyphens are removed before the year is taken, so a date stored as "2015-03-01" is
			// read the same as "20150301".
			startYear = CoreCommonTypes.Date.ConvertDateToYear(startYear.Replace("-", ""));
			if (manuelInmatning)
			{
				// Kolla så det inte redan finns ett manuellt värde
				bool ManValueExists = false;
				for (int i = 0; i < MyMainDataTable.Rows.Count; i++)
				{
					Data.DataRow dr = MyMainDataTable.Rows[i];
					if (dr["Händelse"].ToString() == "Manuellt värde")
					{
						ManValueExists = true;
						break;
					}
				}
				// Manual entry gets a single "Manuellt värde" opening row with the manual count
				// and cost. A bare four-digit year such as "2015" gets the date "20150101".
				if (!ManValueExists)
				{
					Data.DataRow dr = MyMainDataTable.NewRow();
					dr[0]			= 1;
					dr["Händelse"]		= "Manuellt värde";
					dr["Datum"]			= (startYear.Length == 4 ? startYear + "0101" : startYear);
					dr["Antal"]			= kopArAntalAktier;
					dr["Aktienr"]		= "";
					dr["Omkostnadsbelopp"]= anskaffningskostnad;
					dr["Skillnadsbelopp"]= 0;
					dr["UniqueID"]		= CreateNewUniqueID().ToString();

					// The opening row is placed first, and column 0 is then renumbered from 1 in
					// table order. AcceptChanges clears each row's modified state.
					MyMainDataTable.Rows.InsertAt(dr, 0);
					for (int i = 0; i < MyMainDataTable.Rows.Count; i++)
					{
						MyMainDataTable.Rows[i][0] = (int)(i + 1);
						MyMainDataTable.Rows[i].AcceptChanges();
					}
				}
			}
			else
			{
				// Without manual entry, an empty table is seeded with one "Köp" row built from the
				// acquisition date, count and cost.
				if (MyMainDataTable.Rows.Count == 0)
				{
					Data.DataRow dr = MyMainDataTable.NewRow();
					dr[0]			= 1;
					dr["Händelse"]		= "Köp";
					dr["Datum"]			= kopDatumAktier;
					dr["Antal"]			= kopArAntalAktier;
					dr["Aktienr"]		= "";
					dr["Omkostnadsbelopp"]= anskaffningskostnad;
					dr["Skillnadsbelopp"]= 0;
					dr["UniqueID"]		= CreateNewUniqueID().ToString();
					
					MyMainDataTable.Rows.Add(dr);
				}
			}

			myListView = this.Canvas.FindName("forandringListView") as ListView;

			UpdateColumnVisibility();

			myListView.UpdateLayout();
			myListView.PreviewMouseDoubleClick += new MouseButtonEventHandler(MyListView_MouseDoubleClick);

			myListView.DataContext = MyMainDataTable;
			myListView.SelectionMode = SelectionMode.Single;
			myListView.UpdateLayout();

			// Copy is taken after seeding, so cancelling keeps any row added above.
			copyOfMyDataTable = MyMainDataTable.Copy();
		}

		/// <summary>
		/// The Skillnadsbelopp column, its sum and its input field are shown only when the start
		/// year is before 1990. In the non-manual branches the date must be longer than four
		/// characters; in the manual branches four characters are enough. Otherwise they are
		/// collapsed, and the window, buttons, list and tab control are resized and moved to close
		/// the gap.
		/// </summary>
		public void UpdateColumnVisibility()
		{
			bool showColumn = false;
			int year;
			if (WinSkattMain.Instance.GuideSelvato != null)
			{
				if (manuelInmatning)
				{
					if (WinSkattMain.Instance.GuideSelvato.manuellIngangInkomstAr.Length >= 4 && int.TryParse(WinSkattMain.Instance.GuideSelvato.manuellIngangInkomstAr.Substring(0, 4), out year) && year < 1990)
					{
						showColumn = true;
					}
				}
				else 
				{
					if (WinSkattMain.Instance.GuideSelvato.tb_DateForvarvForsta.Text.Length > 4 && int.TryParse(WinSkattMain.Instance.GuideSelvato.tb_DateForvarvForsta.Text.Substring(0, 4), out year) && year < 1990)
					{
						showColumn = true;
					}
				}
			}
			else if (WinSkattMain.Instance.ActiveForetagSELVATO != null)
			{
				if (manuelInmatning)
				{
					if (WinSkattMain.Instance.ActiveForetagSELVATO.ManuellIngangInkomstAr.Length >= 4 && int.TryParse(WinSkattMain.Instance.ActiveForetagSELVATO.ManuellIngangInkomstAr.Substring(0, 4), out year) && year < 1990)
					{
						showColumn = true;
					}
				}
				else
				{
					if (WinSkattMain.Instance.ActiveForetagSELVATO.KopDatumAktier.Length > 4 && int.TryParse(WinSkattMain.Instance.ActiveForetagSELVATO.KopDatumAktier.Substring(0, 4), out year) && year < 1990)
					{
						showColumn = true;
					}
				}
			}

			TextBlock skillnadsBelppSumma = this.Canvas.FindName("SELVATOForandringarTbSkillnadsbeloppSumma") as TextBlock;
			TextBlock skillnadsBelopptext = this.Canvas.FindName("TblockSkillnadsbelopp") as TextBlock;
			TextBox rutaNrSkillnadsbelopp = this.Canvas.FindName("P_FAABFORANDRING_1_6") as TextBox;

			if (showColumn)
			{
				GridViewColumn gridViewColumn = this.Canvas.FindName("GridColSkillnadsbelopp") as GridViewColumn;
				// A width of 0 hides the grid column; 150 shows it.
				gridViewColumn.Width = 150d;
				skillnadsBelppSumma.Visibility = Visibility.Visible;
				skillnadsBelopptext.Visibility = Visibility.Visible;
				rutaNrSkillnadsbelopp.Visibility = Visibility.Visible;
			}
			else	
			{
				GridViewColumn gridViewColumn = this.Canvas.FindName("GridColSkillnadsbelopp") as GridViewColumn;
				gridViewColumn.Width = 0d;
				skillnadsBelppSumma.Visibility = Visibility.Collapsed;
				skillnadsBelopptext.Visibility = Visibility.Collapsed;
				rutaNrSkillnadsbelopp.Visibility = Visibility.Collapsed;

				ContentControl parent = this.Canvas.Parent as ContentControl;
				Window win = parent.Parent as Window;
				
				win.Width = 620;

				Button btn = this.Canvas.FindName("P_FAABFORANDRING_1_902") as Button;
				System.Windows.Controls.Canvas.SetLeft(btn, 395);
				btn = this.Canvas.FindName("P_FAABFORANDRING_1_903") as Button;
				System.Windows.Controls.Canvas.SetLeft(btn, 500);

				myListView.Width = 590;
				TabControl tabControl = this.Canvas.FindName("TabCtrl") as TabControl;
				tabControl.Width = 590;

				btn = Canvas.FindName("P_FAABFORANDRING_1_900") as Button;
				btn.Margin = new Thickness(365, 0, 0, 0);
			}

			this.Canvas.UpdateLayout();
		}

		/// <summary>
		/// Each non-empty cell is rounded to two decimals before it is added, and empty cells count
		/// as nothing. For example, Antal values 100 and -40 give a displayed total of 60. Ok later
		/// reads the Antal total from its TextBlock.
		/// </summary>
		public void SumRows()
		{
			double antalSumma = 0;
			double omkostnadsbeloppSumma = 0;
			double skillnadsbeloppSumma = 0;

			// Lägg till alla rader summorna
			for (int i = 0; i < MyMainDataTable.Rows.Count; i++)
			{
				Data.DataRow dr = MyMainDataTable.Rows[i];
				if (dr["Antal"].ToString() != "")
				{
					antalSumma += CTMath.RoundDecimals(2, (double)dr["Antal"]);
				}
				if (dr["Omkostnadsbelopp"].ToString() != "")
				{
					omkostnadsbeloppSumma += CTMath.RoundDecimals(2, (double)dr["Omkostnadsbelopp"]);
				}
				if (dr["Skillnadsbelopp"].ToString() != "")
				{
					skillnadsbeloppSumma += CTMath.RoundDecimals(2, (double)dr["Skillnadsbelopp"]);
				}
			}

			TextBlock summaText = this.Canvas.FindName("SELVATOForandringarTbAntalSumma") as TextBlock;
			summaText.Text = CoreCommonTypes.FormatString.ThousandSeparator(antalSumma.ToString());
			summaText = this.Canvas.FindName("SELVATOForandringarTbOmkostnadsbeloppSumma") as TextBlock;
			summaText.Text = CoreCommonTypes.FormatString.ThousandSeparator(omkostnadsbeloppSumma.ToString());
			summaText = this.Canvas.FindName("SELVATOForandringarTbSkillnadsbeloppSumma") as TextBlock;
			summaText.Text = CoreCommonTypes.FormatString.ThousandSeparator(skillnadsbeloppSumma.ToString());
		}

		public void DeleteSelected()
		{
			// Nothing happens without a selection or without a Yes from the confirmation dialog.
			if (myListView.SelectedItems.Count != 0)
			{
				QuickMessage.ReturnValue retVal = QuickMessage.Show("Är du säker att du vill ta bort den markerade raden?", "", QuickMessage.Type.YesNo, QuickMessage.Image.Question);
				if (retVal == QuickMessage.ReturnValue.Yes)
				{
					System.Data.DataRowView drv = (System.Data.DataRowView)(myListView.SelectedItem);
					for (int i = 0; i < MyMainDataTable.Rows.Count; i++)
					{
						// The row to delete is matched by UniqueID rather than by the selected
						// index, since the view may be sorted differently from the table.
						if (((int)MyMainDataTable.Rows[i]["UniqueID"]) == ((int)drv["UniqueID"]))
						{
							MyMainDataTable.Rows.RemoveAt(i);
							i--;
							break;
						}
					}
					UpdateListViewText();

					// Om raden som just togs bort är den som visas i rutorna kommer det
					// att bli dubbletter kvar i rutorna sen om man inte ändrar något.
					// Detta fall kollas här.
					bool findTarget = false;
					for (int i = 0; i < MyMainDataTable.Rows.Count; i++)
					{
						// Checks whether the row being edited still exists; if it does not, the
						// fields are cleared and currentUniqueID becomes -1, so the next change
						// creates a new row.
						if (((int)MyMainDataTable.Rows[i]["UniqueID"]) == currentUniqueID)
						{
							findTarget = true;
							break;
						}
					}
					if (!findTarget)
					{
						ResetValues();
					}
					MainCore.IsDirty = true;
				}
			}
		}

		/// <summary>
		/// Adds a blank row whose column 0 is the last row's column 0 plus one (1 for an empty
		/// table) and makes it the row being edited. AcceptChanges leaves the new row marked
		/// unchanged.
		/// </summary>
		public void CreateNewRow()
		{
			if (MyMainDataTable.Rows.Count > 0)
			{
				Data.DataRow dr = MyMainDataTable.NewRow();
				dr[0] = long.Parse(MyMainDataTable.Rows[MyMainDataTable.Rows.Count-1][0].ToString()) + 1;
				dr["Händelse"] = "";
				dr["Datum"] = "";
				dr["Antal"] = 0;
				dr["Aktienr"] = "";
				dr["Omkostnadsbelopp"] = 0;
				dr["Skillnadsbelopp"] = 0;
				dr["UniqueID"] = CreateNewUniqueID().ToString();
				
				MyMainDataTable.Rows.Add(dr);
				currentUniqueID = (int)dr["UniqueID"];
			}
			else
			{
				Data.DataRow dr = MyMainDataTable.NewRow();
				dr[0] = 1;
				dr["Händelse"] = "";
				dr["Datum"] = "";
				dr["Antal"] = 0;
				dr["Aktienr"] = "";
				dr["Omkostnadsbelopp"] = 0;
				dr["Skillnadsbelopp"] = 0;
				dr["UniqueID"] = CreateNewUniqueID();
				
				MyMainDataTable.Rows.Add(dr);
				currentUniqueID = (int)dr["UniqueID"];
			}
			MyMainDataTable.Rows[MyMainDataTable.Rows.Count-1].AcceptChanges();
			UpdateListViewText();
		}

		/// <summary>
		/// Returns one more than the largest UniqueID, or 0 for an empty table. IDs 0, 3 and 1 give
		/// 4.
		/// </summary>
		public int CreateNewUniqueID()
		{
			int maxUniqueID = 0;
			for (int i = 0; i < MyMainDataTable.Rows.Count; i++)
			{
				if (((int)MyMainDataTable.Rows[i]["UniqueID"]) >= maxUniqueID)
				{
					maxUniqueID = ((int)MyMainDataTable.Rows[i]["UniqueID"])+1;
				}
			}
			return maxUniqueID;
		}



		/// <summary>
		/// Clears all six fields and detaches them from any row by setting -1, then moves focus to
		/// the event field.
		/// </summary>
		public void ResetValues()
		{
			SetField(773000001, "");
			SetField(773000002, "");
			SetField(773000003, 0);
			SetField(773000004, "");
			SetField(773000005, 0);
			SetField(773000006, 0);
			UpdateCtrls();
			currentUniqueID = -1;
			SetFocusOnField(773000001);
		}

		public void ForandringGridViewColumnHeaderClicked(object sender, RoutedEventArgs e)
		{
			headerClicked = e.OriginalSource as GridViewColumnHeader;
			if (headerClicked != null)
			{
				string columnToSort = headerClicked.Column.Header.ToString();
				// Only headers listed in headerArray are sortable. A header clicked for the first
				// time sorts descending, and clicking it again toggles the direction.
				if (headerClicked != null && headerArray.IndexOf(columnToSort, 0) > -1)
				{
					ListSortDirection direction;

					if (headerClicked != lastHeaderClicked)
					{
						direction = ListSortDirection.Descending;
					}
					else
					{
						if (lastDirection == ListSortDirection.Ascending)
						{
							direction = ListSortDirection.Descending;
						}
						else
						{
							direction = ListSortDirection.Ascending;
						}
					}

					SortUttagenUtdelning(columnToSort, direction);


					if (direction == ListSortDirection.Ascending)
					{
						headerClicked.Column.HeaderTemplate = WinSkattMain.Instance.MainWindow.FindResource("HeaderTemplateArrowUp") as DataTemplate;
					}
					else
					{
						headerClicked.Column.HeaderTemplate = WinSkattMain.Instance.MainWindow.FindResource("HeaderTemplateArrowDown") as DataTemplate;
					}

					// Remove arrow from previously sorted header 
					if (lastHeaderClicked != null && lastHeaderClicked != headerClicked)
					{
						lastHeaderClicked.Column.HeaderTemplate = null;
					}

					lastHeaderClicked = headerClicked;
					lastDirection = direction;
				}
			}
		}

		private void SortUttagenUtdelning(string columnToSort, ListSortDirection direction) 
		{ 
			// Sorting acts on the default collection view, so the table's row order stays as it
			// is. The caption text is mapped to the underlying column name, for example "Antal
			// +/-" becomes "Antal".
			ICollectionView dataView = CollectionViewSource.GetDefaultView(myListView.ItemsSource) as ICollectionView; 
			if (dataView != null) 
			{ 
				dataView.SortDescriptions.Clear(); 
				SortDescription sd = new SortDescription();
				if (columnToSort == "Händelse")
				{
					sd = new SortDescription("Händelse", direction);
				}
				else if (columnToSort == "Datum")
				{
					sd = new SortDescription("Datum", direction);
				}
				else if (columnToSort == "Antal +/-")
				{
					sd = new SortDescription("Antal", direction);
				}
				else if (columnToSort == "Aktienr/kommentar")
				{
					sd = new SortDescription("Aktienr", direction);
				}
				else if (columnToSort == "Omkostnadsbelopp")
				{
					sd = new SortDescription("Omkostnadsbelopp", direction);
				}
				else if (columnToSort == "Skillnadsbelopp")
				{
					sd = new SortDescription("Skillnadsbelopp", direction);
				}

				dataView.SortDescriptions.Add(sd);
				dataView.Refresh();
			}
			// After sorting, the first item is selected.
			myListView.SelectedIndex = 0;
		}

		public void Ok()
		{
			// ToTable returns a new table in date order, and this form's table property is pointed
			// at it.
			Data.DataView dv = MyMainDataTable.DefaultView;
			dv.Sort = "Datum ASC";
			MyMainDataTable = dv.ToTable();

			// The displayed Antal total from SumRows becomes the current number of shares for
			// whichever source supplied the table.
			TextBlock summaText = this.Canvas.FindName("SELVATOForandringarTbAntalSumma") as TextBlock;
			if (WinSkattMain.Instance.GuideSelvato != null)
			{
				WinSkattMain.Instance.GuideSelvato.ftg.AntalAktierNu = summaText.Text;
			}
			else if (WinSkattMain.Instance.ActiveForetagSELVATO != null)
			{
				WinSkattMain.Instance.ActiveForetagSELVATO.AntalAktierNu = summaText.Text;
			}
			global::WinSkattSelvato.WinSkattSelvato.Sum();
			Cancel = false;
			this.CloseDialog(this.Canvas);
		}
            
		/// <summary>
		/// Discards the session by clearing the live table's rows and handing a fresh copy of the
		/// opening snapshot back to the same source's table model.
		/// </summary>
		public void Avbryt()
		{
			MyMainDataTable.Rows.Clear();
			MyMainDataTable = copyOfMyDataTable.Copy();
			if (WinSkattMain.Instance.GuideSelvato != null)
			{
				WinSkattMain.Instance.GuideSelvato.ftg.TableModel.SetTable("SelvatoForandring", MyMainDataTable);
			}
			else if (WinSkattMain.Instance.ActiveForetagSELVATO != null) 
			{
				WinSkattMain.Instance.ActiveForetagSELVATO.TableModel.SetTable("SelvatoForandring", MyMainDataTable);
			}
			Cancel = true;
			this.CloseDialog(this.Canvas);
		}

		public void UpdateContextPanels()
		{

		}

		public Data.DataTable MyMainDataTable{
			get
			{
				return myMainDataTable;
			}
			set
			{
				myMainDataTable = value;
			}
		}
	}
}
