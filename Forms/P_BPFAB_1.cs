/*
 * Keeps one worksheet page's derived fields in step and splits an amount to be reversed across
 * yearly opening balances. PreProcessForm sets up a link control and context menus and sums linked
 * forms. ProcessControl recomputes a chain from the changed control: component sums, a base in
 * 830000009, a 25 percent ceiling in 830000019 and a remainder in 830000011. SetPFond then spreads
 * 830000008 over the years, oldest first. Right-click actions either copy values in and rerun
 * ProcessControl, or open the linked form. All state lives in the form's fields and their
 * user-changed flags, reached through the base class.
 */
using CoreCommonTypes;
using CoreFormModel;
using CoreInfo;
using CoreMainForm;
using CoreSharedResources;
using CoreSharedResources.Dialogs;
using CoreWarningManager;
using WinSkattMainClass;
using CommonWinSkattFunctions;

namespace Forms {
  public class P_BPFAB_1 : WinSkattFormWorksheet {
    public P_BPFAB_1 (long pageNo, long multNo) : base (pageNo, multNo) {
    }

    public override int PreProcessForm () {
      base.PreProcessForm ();

      // The link text doubles as the target form name, which the default branch of
      // ProcessRightMouseButtonDown turns back into a form number.
      SetHyperlinkText (830000901, "2S");

      // The link's menu is offered only under main form 135; its wording depends on whether form
      // 136, multiple 1, already exists. Under any other main form the link control is disabled.
      if (GetMainForm () == 135) {
        if (!FormExist (136, 1)) {
          InitializePopupMenu (0, 0, ToArray ("Skapa ny bilaga 2S"), true, 830000901);
        } else {
          InitializePopupMenu (0, 0, ToArray ("Gå till bilaga 2S"), true, 830000901);
        }
      }

      else {
        EnableControl (830000901, false);
      }

      InitializePopupMenu (830000010);
      InitializePopupMenu (830000031);
      InitializePopupMenu (830000036);

      // Pulls totals from linked form 137 into this page before any editing; SetPFond repeats this
      // whenever the opening total 830000017 changes.
      SumLinkedForms (137, 830, false);

      return 0;
    }

    public override int PostProcessForm () {
      base.PostProcessForm ();

      return 0;
    }

    /// <summary>
    /// Each case first rebuilds any sum the changed field feeds, then recomputes in dependency
    /// order: 830000009, then 830000019 and 830000011 from it, then the yearly split. Example:
    /// 005=1000 and all other terms 0 give 009=1000, 019=250, and 011=1000 minus 010.
    /// </summary>
    public override int ProcessControl (long controlNo) {   
      base.ProcessControl (controlNo);

      double tempSum = 0;

      switch (controlNo) {
      case 830000030:
      case 830000031:
      case 830000032:
      case 830000033:
      case 830000036:
        SetField (830000033, SumFields (830000030, 830000031, 830000032, 830000036));
        // The base is (005 + 033 + 008 + 035) minus (006 + 034). It must be recomputed after 033
        // because 033 is one of its terms.
        SetField (830000009, SumFields (830000005, 830000033, 830000008, 830000035) - SumFields (830000006, 830000034));
        SetField (830000019, CTMath.Round (CTMath.PosValue (GetField (830000009)) * 0.25));
        SetField (830000011, CTMath.PosValue (GetField (830000009) - GetField (830000010)));

        // SetYrkadPFond acts only when passed 830000010, so from this case it leaves 010 unchanged
        // and 011 uses the value already there.
        SetYrkadPFond (controlNo);
        SetPFond ();

        break;

      case 830000006:
      case 830000022:
      case 830000023:
      case 830000024:
      case 830000025:
        SetField (830000006, SumFields (830000022, 830000023, 830000024, 830000025));
        SetField (830000009, SumFields (830000005, 830000033, 830000008, 830000035) - SumFields (830000006, 830000034));
        SetField (830000019, CTMath.Round (CTMath.PosValue (GetField (830000009)) * 0.25));
        SetField (830000011, CTMath.PosValue (GetField (830000009) - GetField (830000010)));

        SetYrkadPFond (controlNo);
        SetPFond ();

        break;

      case 830000005:
      case 830000008:
      case 830000009:
      case 830000034:
      case 830000035:
        // The reversal 830000008 is capped at the sum of the six yearly opening values. Example:
        // openings totalling 700 and an entry of 900 are stored as 700.
        if (controlNo == 830000008) {
          if (GetField (830000008) > SumFields (830000020, 830000013, 830000014, 830000015, 830000016, 830000018)) {
            SetField (830000008, SumFields (830000020, 830000013, 830000014, 830000015, 830000016, 830000018));
          }
        }

        SetField (830000009, SumFields (830000005, 830000033, 830000008, 830000035) - SumFields (830000006, 830000034));
        SetField (830000019, CTMath.Round (CTMath.PosValue (GetField (830000009)) * 0.25));
        SetField (830000011, CTMath.PosValue (GetField (830000009) - GetField (830000010)));

        SetYrkadPFond (controlNo);
        SetPFond ();

        break;

      // 010 is validated before 011 is derived from it. SetPFond runs afterwards because it copies
      // 010 into 830000072.
      case 830000010:
        SetYrkadPFond (controlNo);
        SetField (830000011, CTMath.PosValue (GetField (830000009) - GetField (830000010)));
        SetPFond ();

        break;

      // These cases only warn and never change the entry. The first check compares the running
      // total of year entries so far with 830000008; the second compares the year's entry with
      // that year's opening value.
      case 830000052:
        tempSum = GetField (830000052);
        if (tempSum > GetField (830000008)) {
          QuickMessage.Show ("Återfört belopp 2007 överstiger återföringen enligt beräkningen ovan", QuickMessage.Image.Information);
        } else if (tempSum > GetField (830000020)) {
          QuickMessage.Show ("Återfört belopp 2007 överstiger ingående värde 2007", QuickMessage.Image.Information);
        }
        
        SetPFond ();

        break;

      case 830000053:
        tempSum = GetField (830000052) + GetField (830000053);
        if (tempSum > GetField (830000008)) {
          QuickMessage.Show ("Återfört belopp 2007/2008 överstiger återföringen enligt beräkningen ovan", QuickMessage.Image.Information);
        } else if (GetField (830000053) > GetField (830000013)) {
          QuickMessage.Show ("Återfört belopp 2008 överstiger ingående värde 2008", QuickMessage.Image.Information);
        }
        
        SetPFond ();
        
        break;

      case 830000054:
        tempSum = SumFields (830000052, 830000053, 830000054);
        if (tempSum > GetField (830000008)) {
          QuickMessage.Show ("Återfört belopp 2007-2009 överstiger återföringen enligt beräkningen ovan", QuickMessage.Image.Information);
        } else if (GetField (830000054) > GetField (830000014)) {
          QuickMessage.Show ("Återfört belopp 2009 överstiger ingående värde 2009", QuickMessage.Image.Information);
        }

        SetPFond ();
        
        break;

      case 830000055:
        tempSum = SumFields (830000052, 830000053, 830000054, 830000055);
        if (tempSum > GetField (830000008)) {
          QuickMessage.Show ("Återfört belopp 2007-2010 överstiger återföringen enligt beräkningen ovan", QuickMessage.Image.Information);
        } else if (GetField (830000055) > GetField (830000015)) {
          QuickMessage.Show ("Återfört belopp 2010 överstiger ingående värde 2010", QuickMessage.Image.Information);
        }

        SetPFond ();
        
        break;

      case 830000056:
        tempSum = SumFields (830000052, 830000053, 830000054, 830000055, 830000056);
        if (tempSum > GetField (830000008)) {
          QuickMessage.Show ("Återfört belopp 2007-2011 överstiger återföringen enligt beräkningen ovan", QuickMessage.Image.Information);
        } else if (GetField (830000056) > GetField (830000016)) {
          QuickMessage.Show ("Återfört belopp 2011 överstiger ingående värde 2011", QuickMessage.Image.Information);
        }

        SetPFond ();
        
        break;

      case 830000058:
        tempSum = SumFields (830000052, 830000053, 830000054, 830000055, 830000056, 830000058);
        if (tempSum > GetField (830000008)) {
          QuickMessage.Show ("Återfört belopp 2007-2012 överstiger återföringen enligt beräkningen ovan", QuickMessage.Image.Information);
        } else if (GetField (830000058) > GetField (830000018)) {
          QuickMessage.Show ("Återfört belopp 2012 överstiger ingående värde 2012", QuickMessage.Image.Information);
        }

        SetPFond ();
        
        break;

      // Opening values, closing values and totals only need the yearly split and sums redone.
      case 830000013:
      case 830000014:
      case 830000015:
      case 830000016:
      case 830000017:
      case 830000018:
      case 830000020:
      case 830000046:
      case 830000047:
      case 830000048:
      case 830000049:
      case 830000050:
      case 830000051:
      case 830000057:
        SetPFond ();

        break;
      }

      return 0;
    }

    /// <summary>
    /// The three listed controls fill themselves from another field and then rerun ProcessControl,
    /// so the whole dependent chain updates. Any other control is treated as a hyperlink to another
    /// form.
    /// </summary>
    public override int ProcessRightMouseButtonDown (long controlNo, long choice) {
      ProcessButtonClicked (controlNo);

      switch (controlNo) {
      case 830000010:
        // The ceiling is copied into 830000010 only when 830000019 holds something; otherwise the
        // current value is kept and still revalidated.
        if (IsAnythingInField (830000019, 0)) {
          SetField (controlNo, GetField (830000019));
        }

        ProcessControl (controlNo);

        break;

      // Copies a value from form 137, multiple 1, into this control.
      case 830000031:
        SetField (controlNo, GetField (137000036, 1));

        ProcessControl (controlNo);

        break;

      case 830000036:
        SetField (controlNo, GetField (137000024, 1));

        ProcessControl (controlNo);

        break;

      default:
        string toForm = GetHyperlinkText (controlNo);
        long toControl = 0;
        // Only the 2S link has a target field; other links open the form with control 0.
        if (controlNo == 830000901) {
          toControl = 137000005;
        }

        long toFormNo = GetFormNoFromHyperlinkText (toForm);
        long toMultNo = GetFirstFreeMultNoInForm (toFormNo);

        bool bFormExist = FormExist (toFormNo, 0);
        // For a form that exists and is not a main form, the instance linked to this form is
        // preferred. If there is none and the form allows multiples, the first existing multiple
        // is used instead of a new free one.
        if (bFormExist && !ApplicationInfo.FormInfo.IsMainForm (toFormNo)) {
          Form fromForm = FormModel.GetForm (FormNo, MultNo);
          if (FormModel.GetFirstFormLinkedToForm (toFormNo, fromForm) != null) {
            toMultNo = FormModel.GetFirstFormLinkedToForm (toFormNo, fromForm).MultNo;
          } else if (ApplicationInfo.FormInfo.IsMultiple (toFormNo) && toMultNo > 1) {
            toMultNo = GetFirstMultNoInForm (toFormNo);
          }
        }

        WinSkattMain.Instance.ShowForm (toFormNo, 0, MainForm.ControlNoToFieldNo (toControl), toMultNo);

        break;
      }

      return 0;
    }

    /// <summary>
    /// Returns null for controls without a dynamic menu.
    /// </summary>
    public override string[] ProcessDynamicContextPopUpMenuItems (long controlNo) {
      string[] popUpMenuItems = null;

      switch (controlNo) {
      case 830000010:
        popUpMenuItems = new string[] { "Beräkna maximal avsättning." };

        break;

      case 830000031:
        popUpMenuItems = new string[] { "Hämta värden från 2S." };

        break;

      case 830000036:
        popUpMenuItems = new string[] { "Hämta värden från 2S." };

        break;
      }

      return popUpMenuItems;
    }

    /// <summary>
    /// Keeps controlNo1 a computed default, min(value, controlNo2), unless the user typed a value
    /// that is non-negative, no greater than value and no greater than controlNo2. An entry
    /// breaking any of these loses its user-changed flag and is replaced. Example: value 300 and
    /// opening 200 give 200.
    /// </summary>
    public void SetDefaultValue (long controlNo1, long controlNo2, double value) {
      if ((GetField (controlNo1) < 0) || (GetField (controlNo1) > value) || (GetField (controlNo2) < GetField (controlNo1))) {
        SetUserChangedField (controlNo1, false);
      }
      
      if (!IsUserChangedField (controlNo1)) {
        SetField (controlNo1, CTMath.MinValue (value, GetField (controlNo2)));
      }
    }

    /// <summary>
    /// Splits reversal 830000008 oldest year first: each year takes the smaller of its opening
    /// value and what remains after earlier years. Example: 008=500, 020=200 and 013=400 give
    /// 052=200, 053=300 and 0 for later years.
    /// </summary>
    public void SetPFond () {
      // Captured before any change so the linked-form sums are redone only when the opening total
      // actually changed.
      double oldOpeningTotal = GetField (830000017);
      
      SetDefaultValue (830000052, 830000020, CTMath.PosValue (GetField (830000008)));

      SetDefaultValue (830000053, 830000013, CTMath.PosValue (GetField (830000008) - GetField (830000052)));

      SetDefaultValue (830000054, 830000014, CTMath.PosValue (GetField (830000008) - GetField (830000052) - GetField (830000053)));

      SetDefaultValue (830000055, 830000015, CTMath.PosValue (GetField (830000008) - GetField (830000052) - GetField (830000053) - GetField (830000054)));

      SetDefaultValue (830000056, 830000016, CTMath.PosValue (GetField (830000008) - GetField (830000052) - GetField (830000053) - GetField (830000054) - GetField (830000055)));

      SetDefaultValue (830000058, 830000018, CTMath.PosValue (GetField (830000008) - GetField (830000052) - GetField (830000053) - GetField (830000054) - GetField (830000055) - GetField (830000056)));
      
      // Closing value per year is opening minus reversed; only 830000049 also has PosValue
      // applied.
      SetField (830000046, Diff (830000020, 830000052));
      SetField (830000047, Diff (830000013, 830000053));
      SetField (830000048, Diff (830000014, 830000054));
      SetField (830000049, CTMath.PosValue (GetField (830000015) - GetField (830000055)));
      SetField (830000050, GetField (830000016) - GetField (830000056));
      SetField (830000060, GetField (830000018) - GetField (830000058));
      // The current allocation 830000010 becomes a row of its own, included in the closing total
      // 830000051.
      SetField (830000072, GetField (830000010));

      // Each total also includes one extra row (070, 071, 072) beyond the six years.
      SetField (830000017, SumFields (830000020, 830000013, 830000014, 830000015, 830000016, 830000018, 830000070));
      SetField (830000057, SumFields (830000052, 830000053, 830000054, 830000055, 830000056, 830000058, 830000071));
      SetField (830000051, SumFields (830000046, 830000047, 830000048, 830000049, 830000050, 830000060, 830000072));

      if (GetField (830000017) != oldOpeningTotal) {
        SumLinkedForms (137, 830, false);
      }
    }

    /// <summary>
    /// The existing check is skipped for any other control number, so callers passing other
    /// controls leave 830000010 as is.
    /// </summary>
    public void SetYrkadPFond (long controlNo) {
      if (controlNo == 830000010) {
        // An entry is replaced by 25 percent of the base when it was not typed by the user, is
        // negative, or exceeds the computed maximum in 830000019. As in 830000019, this value is
        // rounded.
        if (!IsUserChangedField (830000010) || (GetField (830000010) < 0) || (GetField (830000010) > CTMath.PosValue (GetField (830000019)))) {
          SetField (830000010, CTMath.Round (CTMath.PosValue (GetField (830000009)) * 0.25));
          // The replaced value counts as computed, so the next pass through this method will
          // recompute it rather than keep it.
          SetUserChangedField (830000010, false);
        }
      }
    }
  }
}
