/*
 * Adjusts the tax-calculation window for the current kind of calculation, which the shared field
 * typeOfBerakning selects, by reading and writing fields through WinSkattMain.Instance.AnyForm.
 * GetPreliminarYear finds which of two years the existing preliminary forms carry, and
 * SetVisibleElements uses that result to show or hide each tab's Debiteringsforteckning list and,
 * on request, to move focus to the sibling tab. UpdateForPD4313 and UpdateForPD4XXX switch a tab
 * between its PD mode and its plain mode by setting header text, enabled flags, typeOfdebitering
 * and some form fields. ResetCurrentTab and GetYearFromActivePrelForm are helpers for the focus
 * switch.
 */
using System;
using CoreFormModel;
using CoreCommonTypes;
using System.Data;
using System.Drawing.Printing;
using WinSkattMainClass;

namespace SkatteberakningMain
{
	public partial class Skatteberakning 
	{
	  /// <summary>
	  /// Reports through its ref parameters which preliminary forms exist and which year each
	  /// holds. Only values equal to the accepted years are written: 2012 goes to year1, and 2013
	  /// (or 2014 from form 413) goes to year2. Otherwise year1 and year2 keep whatever the caller
	  /// passed in. prelExist is only ever set to true and never cleared, so the caller must start
	  /// it at false.
	  /// </summary>
	  private void GetPreliminarYear (ref long year1, ref long year2, ref bool prelExist)
    {

      // Every existence check runs up front, whatever the calculation type, and each case then
      // reads only the flags it needs. The field ids read later begin with the digits of the form
      // checked here.
      bool prel_410_1_exist = WinSkattMain.Instance.AnyForm.FormExist(410, 1);
      bool prel_411_1_exist = WinSkattMain.Instance.AnyForm.FormExist(411, 1);
      bool prel_415_1_exist = WinSkattMain.Instance.AnyForm.FormExist(415, 1);
      bool prel_409_1_exist = WinSkattMain.Instance.AnyForm.FormExist(409, 1);
      bool prel_418_1_exist = WinSkattMain.Instance.AnyForm.FormExist(418, 1);
      bool prel_413_1_exist = WinSkattMain.Instance.AnyForm.FormExist(413, 1);

      // The company-type cases read forms 409 and 413, and the Fysiker cases read forms 410, 411,
      // 415 and 418. The default case leaves all three ref values untouched.
      switch (typeOfBerakning)
      {
        case TypeOfBerakning.Aktiebolag:
        case TypeOfBerakning.AktiebolagNY:
        case TypeOfBerakning.Handelsbolag:
        case TypeOfBerakning.HandelsbolagNY:
          // Any form other than these two does not count for company types, so with neither
          // present prelExist stays false.
          if (prel_409_1_exist || prel_413_1_exist)
          {
            long year = 0;

            prelExist = true;

            if (prel_409_1_exist)
            {
              // The year is taken from characters 9 to 12 of the field text. For example, a value
              // whose characters at index 9 to 12 are "2013" gives 2013. Substring throws if the
              // text is shorter than 13 characters.
              year = FormatString.StringToLong(WinSkattMain.Instance.AnyForm.GetXField(409000001, 1).Substring(9, 4));
            
              if (year == long.Parse("2012"))
              {
                year1 = year;
              }
              else
              {
                // A year other than 2012 or 2013 from form 409 writes neither ref value.
                if (year == long.Parse("2013"))
                {
                  year2 = year;
                }
              }
            }

            // Form 413 is read after form 409, so when both carry the same year, 413 writes that
            // slot last. A 409 year of 2012 and a 413 year of 2013 fill both slots.
            if (prel_413_1_exist)
            {
              year = FormatString.StringToLong(WinSkattMain.Instance.AnyForm.GetXField(413000001, 1).Substring(9, 4));

              // This break leaves the whole switch, not just the if, which ends the method.
              if (year == long.Parse("2012"))
              {
                year1 = year;
                break;
              }

              // Unlike form 409, form 413 also accepts 2014 as the second year.
              if ((year == long.Parse("2013")) || (year == long.Parse("2014")))
              {
                year2 = year;
                break;
              }
              break;
            }
            break;
          }
          break;                         
        // This case repeats the company logic exactly: the same forms, the same character slice
        // and the same accepted years.
        case TypeOfBerakning.Stiftelse:
        case TypeOfBerakning.StiftelseNY:
          if (prel_409_1_exist || prel_413_1_exist)
          {
            prelExist = true;
            long year = 0;

            if (prel_409_1_exist)
            {
              if (prel_409_1_exist)
              {
                year = FormatString.StringToLong(WinSkattMain.Instance.AnyForm.GetXField(409000001, 1).Substring(9, 4));
              }

              if (year == long.Parse("2012"))
              {
                year1 = year;
              }
              else
              {
                if (year == long.Parse("2013"))
                {
                  year2 = year;
                }
              }
            }

            // As in the company case, form 413 runs last and may overwrite the slot that form 409
            // filled.
            if (prel_413_1_exist)
            {
              year = FormatString.StringToLong(WinSkattMain.Instance.AnyForm.GetXField(413000001, 1).Substring(9, 4));
                      
              if (year == long.Parse("2012"))
              {
                year1 = year;
                break;
              }

              if ((year == long.Parse("2013")) || (year == long.Parse("2014")))
              {
                year2 = year;
                break;
              }
              break;
            }
            break;
          }
          break;                          
        // For Fysiker the forms are tested in the order 410, 418, 411, 415, and each year is the
        // whole field value converted to a number rather than a slice.
        case TypeOfBerakning.Fysiker:
        case TypeOfBerakning.FysikerNY:
          if (prel_410_1_exist || prel_411_1_exist || prel_415_1_exist || prel_418_1_exist)
          {             
            // year starts at 0 and each form that exists overwrites it. Every test below runs
            // whether or not its own form was read, so it sees the latest value read. For example,
            // with only 410 holding 2012, year1 is set again by each later test. With none holding
            // an accepted year, nothing changes.
            long year = 0;

            prelExist = true;

            if (prel_410_1_exist)
            {
              year = FormatString.StringToLong(WinSkattMain.Instance.AnyForm.GetXField(410000001, 1));

            }

            if (year == long.Parse("2012"))
            {
              year1 = year;
            }
            else
            {
              if (year == long.Parse("2013"))
              {
                year2 = year;
              }
            }

            // Form 418 comes after 410, so if both hold accepted years, the later read decides the
            // second write.
            if (prel_418_1_exist)
            {
              year = FormatString.StringToLong(WinSkattMain.Instance.AnyForm.GetXField(418000001, 1));
            }

            if (year == long.Parse("2012"))
            {
              year1 = year;
            }
            else
            {
              if (year == long.Parse("2013"))
              {
                year2 = year;
              }
            }


            if (prel_411_1_exist)
            {
              year = FormatString.StringToLong(WinSkattMain.Instance.AnyForm.GetXField(411000001, 1));
            }

            if (year == long.Parse("2012"))
            {
              year1 = year;
            }
            else
            {
              if (year == long.Parse("2013"))
              {
                year2 = year;
              }
            }

            // Form 415 is read from field 50 rather than field 1, unlike the other preliminary
            // forms.
            if (prel_415_1_exist)
            {
              year = FormatString.StringToLong(WinSkattMain.Instance.AnyForm.GetXField(415000050, 1));
            }

            // Only 2012 and 2013 are accepted here, with no 2014, and the breaks end the method.
            if (year == long.Parse("2012"))
            {
              year1 = year;
              break;
            }

            if (year == long.Parse("2013"))
            {
              year2 = year;
              break;
            }
            break;
          }

          break;
        default:
          break;
      }
    }
		
    /// <summary>
    /// Switches the selected tab between its PD mode (enable true) and its plain mode (enable
    /// false). PD mode reads a number from the tab's main form into the header, disables the
    /// preliminary-tax and deduction controls, zeroes one field and shows the
    /// Debiteringsforteckning list. Plain mode hides the list and sets typeOfdebitering to None.
    /// The Fysiker types are handled by UpdateForPD4XXX instead and fall to default here.
    /// </summary>
    private void UpdateForPD4313(bool enable = false)	
		{

			switch (typeOfBerakning)
	    {
	      case TypeOfBerakning.Aktiebolag:
			    if (enable)
          {
            // The returned text is put into the header as it is, so an empty field gives "PD  tax
            // 2013".
            string pdnr = WinSkattMain.Instance.AnyForm.GetXField(905010003, 1);

            this.Aktiebloag_Header.Text = "Skatteberäkning PD " + pdnr + " tax 2013";

            this.Aktiebolag_Skatteavdrag.IsEnabled = false;
			      this.PRELIMINARSKATT_HYPERLINK.IsEnabled = false;
            // The field is written only when form 905 exists, which keeps the header and list
            // change apart from any form write on a missing form.
            if (WinSkattMain.Instance.AnyForm.FormExist(905, 1))
            {
              WinSkattMain.Instance.AnyForm.SetField(905000015, 0, 1);
            }

            // Current-year tabs use Debitering2012 and the NY tabs use Debitering2013. This value
            // is the shared state that other parts of the class read for the chosen list.
            typeOfdebitering = DebiteringsForteckning.Debitering2012;
            this.Aktiebolag_Debiteringsforteckning.Visibility = System.Windows.Visibility.Visible;
           

          }
			    else
			    {
            // Plain mode sets Aktiebolag_Skatteavdrag to disabled here too, so only the
            // preliminary-tax link differs between the two modes.
            this.Aktiebloag_Header.Text = "Skatteberäkning INK2 tax 2013";

            this.Aktiebolag_Skatteavdrag.IsEnabled = false;
            this.PRELIMINARSKATT_HYPERLINK.IsEnabled = true;
			
            typeOfdebitering = DebiteringsForteckning.None;
            this.Aktiebolag_Debiteringsforteckning.Visibility = System.Windows.Visibility.Hidden;
			    }
			    break;

	      // Same pattern for Stiftelse against form 920. Here both modes set the same header text.
	      case TypeOfBerakning.Stiftelse:
			    if (enable)
          {
            string pdnr = WinSkattMain.Instance.AnyForm.GetXField(920010003, 1);

            this.Stiftelse_Header.Text = "Skatteberäkning INK3 tax 2013";

            this.Stiftelse_Skatteavdrag.IsEnabled = false;
			      this.PRELIMINARSKATT_HYPERLINK_SS.IsEnabled = false;
            if (WinSkattMain.Instance.AnyForm.FormExist(920, 1))
            {
              WinSkattMain.Instance.AnyForm.SetField(920000015, 0, 1);
            }

            typeOfdebitering = DebiteringsForteckning.Debitering2012;
            this.Stiftelse_Debiteringsforteckning.Visibility = System.Windows.Visibility.Visible;
          }
			    else
			    {
            this.Stiftelse_Header.Text = "Skatteberäkning INK3 tax 2013";
			      
            this.Stiftelse_Skatteavdrag.IsEnabled = false;
			      this.PRELIMINARSKATT_HYPERLINK_SS.IsEnabled = true;

            typeOfdebitering = DebiteringsForteckning.None;
            this.Stiftelse_Debiteringsforteckning.Visibility = System.Windows.Visibility.Hidden;
			    }
			    break;
          // Handelsbolag keys on form 370, and the field cleared is 370000032 rather than a field
          // ending in 015.
          case TypeOfBerakning.Handelsbolag:

          if (enable)
          {
            string pdnr = WinSkattMain.Instance.AnyForm.GetXField(370000003, 1);

            this.HB_Header.Text = "Skatteberäkning PD " + pdnr + " tax 2013";

          this.HBPRELIMINAR_HL.IsEnabled = false;
          this.HB_Skatteavdrag.IsEnabled = false;
          if (WinSkattMain.Instance.AnyForm.FormExist(370, 1))
          {
            WinSkattMain.Instance.AnyForm.SetField(370000032, 0, 1);
          }

          typeOfdebitering = DebiteringsForteckning.Debitering2012;
          this.HB_Debiteringsforteckning.Visibility = System.Windows.Visibility.Visible;
		}
		    else
		    {
          this.HB_Header.Text = "Skatteberäkning INK4 2013";

          this.HB_Skatteavdrag.IsEnabled = false;
          this.HBPRELIMINAR_HL.IsEnabled = true;

          typeOfdebitering = DebiteringsForteckning.None;
          this.HB_Debiteringsforteckning.Visibility = System.Windows.Visibility.Hidden;
		    }
	      break;

	      // The NY company tabs write no form fields in either mode. They only change header,
	      // deduction control, list visibility and typeOfdebitering.
	      case TypeOfBerakning.AktiebolagNY:
			    if (enable)
			    {
            string pdnr= WinSkattMain.Instance.AnyForm.GetXField(915010003, 1);

            this.Aktiebolag_SkatteavdragNY.IsEnabled = false;
            this.AktiebolagNY_Header.Text = "Skatteberäkning PD "+pdnr+" nästa år";
			
            typeOfdebitering = DebiteringsForteckning.Debitering2013;
            this.Aktiebolag_DebiteringsforteckningNY.Visibility = System.Windows.Visibility.Visible;
			    }
			    else
			    {
            this.Aktiebolag_SkatteavdragNY.IsEnabled = true;
            this.AktiebolagNY_Header.Text = "Skatteberäkning INK2 nästa år";
			
            typeOfdebitering = DebiteringsForteckning.None;
            this.Aktiebolag_DebiteringsforteckningNY.Visibility = System.Windows.Visibility.Hidden;
			    }
			    break;

	      // Both StiftelseNY modes set the same header, so only the deduction control and the list
	      // change.
	      case TypeOfBerakning.StiftelseNY:
			    if (enable)
          {
			      string pdnr= WinSkattMain.Instance.AnyForm.GetXField(925010003,1);

            this.StiftelseNY_Header.Text = "Skatteberäkning INK3 nästa år";
            this.Stiftelse_SkatteavdragNY.IsEnabled = false;
            
            typeOfdebitering = DebiteringsForteckning.Debitering2013;
            this.Stiftelse_DebiteringsforteckningNY.Visibility = System.Windows.Visibility.Visible;
			    }
			    else
			    {
            this.Stiftelse_SkatteavdragNY.IsEnabled = true;
            this.StiftelseNY_Header.Text = "Skatteberäkning INK3 nästa år";
			
            typeOfdebitering = DebiteringsForteckning.None;
            this.Stiftelse_DebiteringsforteckningNY.Visibility = System.Windows.Visibility.Hidden;
			    }
			    break;

	      // This is the only NY branch that disables both the preliminary link and the deduction
	      // control in PD mode and re-enables both in plain mode.
	      case TypeOfBerakning.HandelsbolagNY:
			    if (enable)
			    {
			      string pdnr= WinSkattMain.Instance.AnyForm.GetXField(375000003,1);

            this.HB_HeaderNY.Text = "Skatteberäkning PD "+pdnr+" nästa år";
			
            typeOfdebitering = DebiteringsForteckning.Debitering2013;
            this.HB_DebiteringsforteckningNY.Visibility = System.Windows.Visibility.Visible;

            this.HBPRELIMINAR_HLNY.IsEnabled = false;
            this.HB_SkatteavdragNY.IsEnabled = false;
			    }
			    else
			    {
            this.HBPRELIMINAR_HLNY.IsEnabled = true;
            this.HB_SkatteavdragNY.IsEnabled = true;
			
            this.HB_HeaderNY.Text = "Skatteberäkning INK4 nästa år";
			
            typeOfdebitering = DebiteringsForteckning.None;
            this.HB_DebiteringsforteckningNY.Visibility = System.Windows.Visibility.Hidden;
			    }
			    break;
			
	      default:
			    break;
	    }

		}

    /// <summary>
    /// Does for the Fysiker tabs what UpdateForPD4313 does for the company tabs, but also writes
    /// form fields in both directions. Field xx0010012 is set to 1 in PD mode and back to 0 in
    /// plain mode, on form 900 for Fysiker and on form 910 for FysikerNY. Other calculation types
    /// are ignored.
    /// </summary>
    private void UpdateForPD4XXX(bool enable = false)
    {
      switch (typeOfBerakning)
      {
        case TypeOfBerakning.Fysiker:
          if (enable)
          {
            // The PD number for Fysiker comes from field 37 of form 900. The same value later
            // decides list visibility.
            string pdnr = WinSkattMain.Instance.AnyForm.GetXField(900010037, 1);

            this.Fysiker_Header.Text = "Skatteberäkning PD " + pdnr + " tax 2013";
	
            this.FYSIKER_PRELIMINAR_HL.IsEnabled = false;
            // Clears the preliminary tax reduction text whenever PD mode is entered.
            Fysiker_Prelskattereduktion.Text = "";
          
				  if (WinSkattMain.Instance.AnyForm.FormExist(900, 1))
				  {
				    // Field 900005019 is zeroed only on the switch from 0 to 1, so calling this
				    // again while already in PD mode keeps its value.
				    if (WinSkattMain.Instance.AnyForm.GetField(900010012, 1)==0)
				    {
				      WinSkattMain.Instance.AnyForm.SetField(900005019, 0, 1);
				    }
				    // Marks form 900 as being in PD mode, then zeroes two further fields. All of
				    // this happens only when the form exists.
				    WinSkattMain.Instance.AnyForm.SetField(900010012, 1, 1);
				    WinSkattMain.Instance.AnyForm.SetField(900000027, 0, 1);
				    WinSkattMain.Instance.AnyForm.SetField(900000159, 0, 1);
				  }
				
				  // The list stays hidden for these two PD numbers only. For example, "4301" hides
				  // it and any other text, an empty string included, shows it.
				  if (pdnr!="4301" && pdnr!="4302")
				  {
				    this.Fysiker_Debiteringsforteckning.Visibility = System.Windows.Visibility.Visible;
				  }
				  else
				  {
				    this.Fysiker_Debiteringsforteckning.Visibility = System.Windows.Visibility.Hidden;
				  }
                  // typeOfdebitering is set even when the list is hidden.
                  typeOfdebitering = DebiteringsForteckning.Debitering2012;
          }
          else
          {   
				    // Plain mode clears only the flag field; the fields zeroed on entry to PD mode
				    // are not restored.
				    this.Fysiker_Header.Text = "Skatteberäkning INK1 tax 2013";
				
				    this.FYSIKER_PRELIMINAR_HL.IsEnabled = true;
            typeOfdebitering = DebiteringsForteckning.None;
            this.Fysiker_Debiteringsforteckning.Visibility = System.Windows.Visibility.Hidden;
				    if (WinSkattMain.Instance.AnyForm.FormExist(900, 1))
				    {
				      WinSkattMain.Instance.AnyForm.SetField(900010012, 0, 1);
				    }
          }
          break;

        // Same as Fysiker but against form 910, with Debitering2013. Here typeOfdebitering is set
        // before the visibility test instead of after it.
        case TypeOfBerakning.FysikerNY:
			    if (enable)
			    {
            string pdnr = WinSkattMain.Instance.AnyForm.GetXField(910010037, 1);

            this.FysikerNY_Header.Text = "Skatteberäkning PD " + pdnr + " dekl 2014";

            this.FYSIKERNY_PRELIMINAR_HL.IsEnabled = false;
            FysikerNY_Prelskattereduktion.Text = "";


				  if (WinSkattMain.Instance.AnyForm.FormExist(910, 1))
				  {
				    if (WinSkattMain.Instance.AnyForm.GetField(910010012, 1)==0)
				    {
				      WinSkattMain.Instance.AnyForm.SetField(910005019, 0, 1);
				    } 
				    WinSkattMain.Instance.AnyForm.SetField(910010012, 1, 1);
				    WinSkattMain.Instance.AnyForm.SetField(910000027, 0, 1);
				    WinSkattMain.Instance.AnyForm.SetField(910000159, 0, 1);
				  }
				
            typeOfdebitering = DebiteringsForteckning.Debitering2013;
				
				  if (pdnr!="4301" && pdnr!="4302")
				  {
				    this.FysikerNY_Debiteringsforteckning.Visibility = System.Windows.Visibility.Visible;
				  }
				  else
				  {
				    this.FysikerNY_Debiteringsforteckning.Visibility = System.Windows.Visibility.Hidden;
				  }
			    }
			    else
			    {
            // This header text differs from the one ResetCurrentTab writes for FysikerNY.
            this.FysikerNY_Header.Text = "Skatteberäkning INK1 dekl 2014";

            this.FYSIKERNY_PRELIMINAR_HL.IsEnabled = true;
            typeOfdebitering = DebiteringsForteckning.None;
            this.FysikerNY_Debiteringsforteckning.Visibility = System.Windows.Visibility.Hidden;
            if (WinSkattMain.Instance.AnyForm.FormExist(910, 1))
            {
              WinSkattMain.Instance.AnyForm.SetField(910010012, 0, 1);
            }
			    }
          break;
        default:
			    break;
      }
    }

    /// <summary>
    /// Shows or hides the current tab's Debiteringsforteckning list from the values
    /// GetPreliminarYear produced. A current-year tab needs year1 equal to 2012, and an NY tab
    /// needs year2 equal to 2013 or 2014, or 2013 only for FysikerNY. The main form's PD field must
    /// also lack the plain form label. With focus true and the active form being a preliminary form
    /// of the other year, it resets this tab and moves to its sibling tab.
    /// </summary>
    private void SetVisibleElements(long year1, long year2, bool prelxist, bool focus)
    {
      switch (typeOfBerakning)
      {
        case TypeOfBerakning.Aktiebolag:
          if (prelxist && (year1 == long.Parse("2012")))
          {
			      string pdnr = WinSkattMain.Instance.AnyForm.GetXField(905010003, 1);
			      // A field that contains "INK2" marks the plain return, so the list is hidden.
			      // Any other text, the empty string included, shows it.
			      if (!pdnr.Contains("INK2"))
			      {
				      this.Aktiebolag_Debiteringsforteckning.Visibility = System.Windows.Visibility.Visible;
			      }
			      else
			      {
				      this.Aktiebolag_Debiteringsforteckning.Visibility = System.Windows.Visibility.Hidden;
			      }
          } else {
			      this.Aktiebolag_Debiteringsforteckning.Visibility = System.Windows.Visibility.Hidden;
          }
          // This branch only acts if an active form exists, and the year test uses the active form
          // alone, not year1 or year2.
          if (focus)
          {
		        if (prelxist && WinSkattMain.Instance.ActiveForm != null)
		        {
		    	    long prelYear=GetYearFromActivePrelForm();
			        // A preliminary form of a later year is open while the current-year tab is
			        // shown, so the NY tab takes over.
			        if (prelYear==long.Parse("2013") || prelYear==long.Parse("2014"))
			        {
				        // ResetCurrentTab runs while typeOfBerakning still names this tab, so it
				        // clears this tab before the selection changes.
				        this.ResetCurrentTab();      
                this.Focus();
                // The tab indices used in this method are Fysiker 0, FysikerNY 1, AktieBolag 2,
                // AktieBolag_NY 3, SS 4, Stiftelse_NY 5, HB_Item 6 and HB_ItemNY 7.
                this.tabControl.SelectedIndex=3;
                this.AktieBolag_NY.Focus();
			        }
		        }
          }
          break;
        case TypeOfBerakning.AktiebolagNY:
          if (prelxist)
          {
            // For example, year2 of 2014 from form 413 with a PD field lacking "INK2" shows the NY
            // list.
            if (year2 == long.Parse("2013") || (year2 == long.Parse("2014")))
            {
				      string pdnr = WinSkattMain.Instance.AnyForm.GetXField(915010003, 1);
				      if (!pdnr.Contains("INK2"))
				      {
				        this.Aktiebolag_DebiteringsforteckningNY.Visibility = System.Windows.Visibility.Visible;
              }
				      else
				      {
				        this.Aktiebolag_DebiteringsforteckningNY.Visibility = System.Windows.Visibility.Hidden;
				      }
            }
            else
            {
              this.Aktiebolag_DebiteringsforteckningNY.Visibility = System.Windows.Visibility.Hidden;
            }
          } else {
			      this.Aktiebolag_DebiteringsforteckningNY.Visibility = System.Windows.Visibility.Hidden;
          }
          if (focus)
          {
            if (prelxist && WinSkattMain.Instance.ActiveForm != null)
            {
              long prelYear=GetYearFromActivePrelForm();
              // On an NY tab the move goes the other way: an open 2012 form sends focus back to
              // the current-year tab.
              if (prelYear==long.Parse("2012"))
              {
                this.ResetCurrentTab();      
                this.Focus();
                this.tabControl.SelectedIndex=2;
                this.AktieBolag.Focus();
              }
            }
          }
          break;
	      case TypeOfBerakning.Fysiker:
			    // Fysiker checks the PD field from form 900 for "INK1"; the PD4XXX number test is
			    // not repeated here.
			    if (prelxist && (year1 == long.Parse("2012")))
			    {
				    string pdnr = WinSkattMain.Instance.AnyForm.GetXField(900010037, 1);
				    if (!pdnr.Contains("INK1"))
				    {
				      this.Fysiker_Debiteringsforteckning.Visibility = System.Windows.Visibility.Visible;
				    }
				    else
				    {
				      this.Fysiker_Debiteringsforteckning.Visibility = System.Windows.Visibility.Hidden;
				    }
			    }
			    else
			    {
			      this.Fysiker_Debiteringsforteckning.Visibility = System.Windows.Visibility.Hidden;
			    }
          if (focus)
          {
            if (prelxist && WinSkattMain.Instance.ActiveForm != null)
            {
              long prelYear=GetYearFromActivePrelForm();
              // Only 2013 triggers the move for Fysiker; 2014 is not tested, which matches the
              // years GetPreliminarYear accepts for the Fysiker forms.
              if (prelYear==long.Parse("2013"))
              {
                this.ResetCurrentTab();
                this.Focus();
                this.tabControl.SelectedIndex=1;
                this.FysikerNY.Focus();
            }
              
            }
          }
          break;
	      case TypeOfBerakning.FysikerNY:
			    // FysikerNY accepts only 2013 for year2, while the other NY tabs also take 2014.
			    if (prelxist  && (year2 == long.Parse("2013")))
			    {
				    string pdnr = WinSkattMain.Instance.AnyForm.GetXField(910010037, 1);
				    if (!pdnr.Contains("INK1"))
				    {
				      this.FysikerNY_Debiteringsforteckning.Visibility = System.Windows.Visibility.Visible;
				    }
				    else
				    {
				      this.FysikerNY_Debiteringsforteckning.Visibility = System.Windows.Visibility.Hidden;
				    }
			    }
			    else
			    {
			      this.FysikerNY_Debiteringsforteckning.Visibility = System.Windows.Visibility.Hidden;
			    }
          if (focus)
          {
            if (prelxist && WinSkattMain.Instance.ActiveForm != null)
            {
              long prelYear = GetYearFromActivePrelForm();
              if (prelYear==long.Parse("2012"))
              {
                this.ResetCurrentTab();
                this.Focus();
                this.tabControl.SelectedIndex=0;
                this.Fysiker.Focus();
              }
            }
          }
          break;
          case TypeOfBerakning.Handelsbolag:
          // Handelsbolag tests form 370's PD field for "INK4" and moves to index 7 on a 2013 or
          // 2014 form.
          if (prelxist && (year1 == long.Parse("2012")))
          {
			      string pdnr = WinSkattMain.Instance.AnyForm.GetXField(370000003, 1);
			      
			      if (!pdnr.Contains("INK4"))
			      {
				      this.HB_Debiteringsforteckning.Visibility = System.Windows.Visibility.Visible;
			      }
			      else
			      {
				      this.HB_Debiteringsforteckning.Visibility = System.Windows.Visibility.Hidden;
			      }
			    }
			    else
			    {
			      this.HB_Debiteringsforteckning.Visibility = System.Windows.Visibility.Hidden;
			    }
          if (focus)
          {
		        if (prelxist && (WinSkattMain.Instance.ActiveForm != null))
		        {
		    	    long prelYear=GetYearFromActivePrelForm();
			        if (prelYear==long.Parse("2013") || prelYear==long.Parse("2014"))
			        {
				        this.ResetCurrentTab();      
                this.Focus();
                this.tabControl.SelectedIndex=7;
                this.HB_ItemNY.Focus();
			        }
            }
          }
			    break;
	      case TypeOfBerakning.HandelsbolagNY:
          if (prelxist)
          {
            // Handelsbolag NY reads form 375 and moves back to index 6 on a 2012 form.
            if (year2 == long.Parse("2013") || (year2 == long.Parse("2014")))
            {
				      string pdnr = WinSkattMain.Instance.AnyForm.GetXField(375000003, 1);
				      if (!pdnr.Contains("INK4"))
				      {
				        this.HB_DebiteringsforteckningNY.Visibility = System.Windows.Visibility.Visible;
				      }
				      else
				      {
				        this.HB_DebiteringsforteckningNY.Visibility = System.Windows.Visibility.Hidden;
						    }
            }
            else
            {
              this.HB_DebiteringsforteckningNY.Visibility = System.Windows.Visibility.Hidden;
            }
          } else {
			      this.HB_DebiteringsforteckningNY.Visibility = System.Windows.Visibility.Hidden;
          }
          if (focus)
          {
            if (prelxist && WinSkattMain.Instance.ActiveForm != null)
            {
              long prelYear=GetYearFromActivePrelForm();
              if (prelYear==long.Parse("2012"))
              {
                this.ResetCurrentTab();      
                this.Focus();
                this.tabControl.SelectedIndex=6;
                this.HB_Item.Focus();
              }
            }
          }
          break;
	      case TypeOfBerakning.Stiftelse:
			    // Stiftelse reads form 920 and tests for "INK3"; its sibling is Stiftelse_NY at
			    // index 5.
			    if (prelxist && (year1 == long.Parse("2012")))
			    {
				    string pdnr = WinSkattMain.Instance.AnyForm.GetXField(920010003, 1);
				    if (!pdnr.Contains("INK3"))
				    {
				      this.Stiftelse_Debiteringsforteckning.Visibility = System.Windows.Visibility.Visible;
				    }
				    else
				    {
				      this.Stiftelse_Debiteringsforteckning.Visibility = System.Windows.Visibility.Hidden;
				    }
			    }
			    else
			    {
			      this.Stiftelse_Debiteringsforteckning.Visibility = System.Windows.Visibility.Hidden;
			    }
          if (focus)
          {
				    if (prelxist && (WinSkattMain.Instance.ActiveForm != null))
				    {
						    long prelYear=GetYearFromActivePrelForm();
					    if (prelYear==long.Parse("2013") || prelYear==long.Parse("2014"))
					    {
						    this.ResetCurrentTab();      
                  this.Focus();
                  this.tabControl.SelectedIndex=5;
                  this.Stiftelse_NY.Focus();
					    }

				    }
          }
			    break;

	      case TypeOfBerakning.StiftelseNY:
          if (prelxist)
          {
            // StiftelseNY reads form 925 and returns focus to SS at index 4 on a 2012 form.
            if (year2 == long.Parse("2013") || (year2 == long.Parse("2014")))
            {
				      string pdnr = WinSkattMain.Instance.AnyForm.GetXField(925010003, 1);
				      if (!pdnr.Contains("INK3"))
				      {
				        this.Stiftelse_DebiteringsforteckningNY.Visibility = System.Windows.Visibility.Visible;
				      }
				      else
					    {
				        this.Stiftelse_DebiteringsforteckningNY.Visibility = System.Windows.Visibility.Hidden;
						    }
            }
            else
            {
              this.Stiftelse_DebiteringsforteckningNY.Visibility = System.Windows.Visibility.Hidden;
            }
          } else {
			      this.Stiftelse_DebiteringsforteckningNY.Visibility = System.Windows.Visibility.Hidden;
          }
          if (focus)
          {
				    if (prelxist && (WinSkattMain.Instance.ActiveForm != null))
				    {
					    long prelYear=GetYearFromActivePrelForm();
					    if (prelYear==long.Parse("2012"))
					    {
						    this.ResetCurrentTab();      
                  this.Focus();
                  this.tabControl.SelectedIndex=4;
                  this.SS.Focus();
					    }
				    }
            }
          break;
      }
      // Runs after every case, the unmatched ones included, so visibility changes are laid out
      // before the method returns.
      this.UpdateLayout();
    }

    /// <summary>
    /// Returns the year held by the active form if it is one of the six preliminary forms, and 0
    /// otherwise. It reads the year from the same fields and in the same way as GetPreliminarYear.
    /// </summary>
    private long GetYearFromActivePrelForm()
    {
			
      if (WinSkattMain.Instance.ActiveForm!= null) 
			{
        long formNo = WinSkattMain.Instance.ActiveForm.FormNo;
        // Narrows to forms 409 to 418 before the switch. Forms 412, 414, 416 and 417 pass this
        // test but match no case.
        if (formNo <= 418 & formNo >= 409)
        {
          // The offset picks the form. For example, active form 415 gives 415 - 409 = 6, which
          // reads field 415000050.
          switch (formNo - 409)
          {
            case 0:
              // Forms 409 and 413 take the four-character slice at index 9, as in
              // GetPreliminarYear, and throw on text shorter than 13 characters.
              return FormatString.StringToLong(WinSkattMain.Instance.AnyForm.GetXField(409000001, 1).Substring(9, 4));
              
            case 4:
              return FormatString.StringToLong(WinSkattMain.Instance.AnyForm.GetXField(413000001, 1).Substring(9, 4));
             
            case 1:
              // Forms 410, 411 and 418 convert the whole field value.
              return FormatString.StringToLong(WinSkattMain.Instance.AnyForm.GetXField(410000001, 1));

            case 9:
              return FormatString.StringToLong(WinSkattMain.Instance.AnyForm.GetXField(418000001, 1));

            case 6:
              return FormatString.StringToLong(WinSkattMain.Instance.AnyForm.GetXField(415000050, 1));

            case 2:
              return FormatString.StringToLong(WinSkattMain.Instance.AnyForm.GetXField(411000001, 1));
          }
        }
        
        // Reached for the unmatched forms in range and for forms outside it. 0 never equals an
        // accepted year, so callers do not change focus.
        return 0;
      }

      // With no active form the result is also 0.
      return 0;
			
    }

    /// <summary>
    /// Returns the current tab to its plain state by hiding the list, restoring the plain header,
    /// resetting enabled flags and setting typeOfdebitering to None. Unlike the plain branches of
    /// UpdateForPD4313 and UpdateForPD4XXX, it writes no form fields, so flag fields such as
    /// 900010012 keep their value.
    /// </summary>
    private void ResetCurrentTab()
    {
      switch (typeOfBerakning)
      {
        case TypeOfBerakning.AktiebolagNY:
          
          // The NY company tab gets its deduction control back, while the current-year company tab
          // below keeps it disabled.
          this.Aktiebolag_SkatteavdragNY.IsEnabled = true;
          this.Aktiebolag_DebiteringsforteckningNY.Visibility = System.Windows.Visibility.Hidden;

          this.AktiebolagNY_Header.Text = "Skatteberäkning INK2 nästa år";

          typeOfdebitering = DebiteringsForteckning.None;
      
          break;
        case TypeOfBerakning.Aktiebolag:
          
          this.Aktiebolag_Debiteringsforteckning.Visibility = System.Windows.Visibility.Hidden;

          this.Aktiebloag_Header.Text = "Skatteberäkning INK2 tax 2013";

          this.Aktiebolag_Skatteavdrag.IsEnabled = false;
          this.PRELIMINARSKATT_HYPERLINK.IsEnabled = true;
          typeOfdebitering = DebiteringsForteckning.None;
          break;         
        case TypeOfBerakning.StiftelseNY:

          this.Stiftelse_SkatteavdragNY.IsEnabled = true;
          this.Stiftelse_DebiteringsforteckningNY.Visibility = System.Windows.Visibility.Hidden;


          this.StiftelseNY_Header.Text = "Skatteberäkning INK3 nästa år";

          typeOfdebitering = DebiteringsForteckning.None;
      
          break;
        case TypeOfBerakning.Stiftelse:
    
          this.Stiftelse_Debiteringsforteckning.Visibility = System.Windows.Visibility.Hidden;

          this.Stiftelse_Header.Text = "Skatteberäkning INK3 tax 2013";

          this.Stiftelse_Skatteavdrag.IsEnabled = false;
          this.PRELIMINARSKATT_HYPERLINK_SS.IsEnabled = true;
          typeOfdebitering = DebiteringsForteckning.None;
          break;

          case TypeOfBerakning.FysikerNY:

          this.FysikerNY_Debiteringsforteckning.Visibility = System.Windows.Visibility.Hidden;

          // This header text differs from the one the plain branch of UpdateForPD4XXX writes for
          // FysikerNY.
          this.FysikerNY_Header.Text = "Skatteberäkning INK1 nästa år";

          this.FYSIKERNY_PRELIMINAR_HL.IsEnabled = true;
          typeOfdebitering = DebiteringsForteckning.None;
      
          break;
        case TypeOfBerakning.Fysiker:

          this.Fysiker_Debiteringsforteckning.Visibility = System.Windows.Visibility.Hidden;

          this.Fysiker_Header.Text = "Skatteberäkning INK1 tax 2013";
   
          typeOfdebitering = DebiteringsForteckning.None;

          this.FYSIKER_PRELIMINAR_HL.IsEnabled = true;
      
          break;
      
        case TypeOfBerakning.HandelsbolagNY:

          this.HB_DebiteringsforteckningNY.Visibility = System.Windows.Visibility.Hidden;

          this.HB_HeaderNY.Text = "Skatteberäkning INK4 nästa år";
 
          this.HBPRELIMINAR_HLNY.IsEnabled = true;
          this.HB_SkatteavdragNY.IsEnabled = true;
          typeOfdebitering = DebiteringsForteckning.None;
      
          break;
        // Unlike the plain branch of UpdateForPD4313, this enables HB_Skatteavdrag.
        case TypeOfBerakning.Handelsbolag:

          this.HB_Debiteringsforteckning.Visibility = System.Windows.Visibility.Hidden;
          this.HB_Header.Text = "Skatteberäkning INK4 tax 2013";
 
          typeOfdebitering = DebiteringsForteckning.None;

          this.HBPRELIMINAR_HL.IsEnabled = true;
          this.HB_Skatteavdrag.IsEnabled = true;

          break;
      }
      // Called before the tab change in SetVisibleElements, so the reset is laid out before the
      // sibling tab is selected.
      this.UpdateLayout();
    }

  }
}
