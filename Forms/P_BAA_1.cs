/*
 * Drives the calculations for this form page. When the page loads, it pulls values through
 * GetValuesFromBAAB and GetValuesFromBAR, runs SumAll, and sets up two hyperlinks and the context
 * menus. After any field change it fills ditto-marked cells from the row above, checks dates,
 * reruns the calculation for the affected row and rebuilds the column totals. Twenty regular rows
 * start at control 545000008 and sit seven numbers apart, each with a date field at 545000160 plus
 * its row index. One extra row starts at 545000184 and uses date field 545000180. Right-click
 * menus can hand user-edited fields back to the automatic calculation, or copy a value from form
 * 250.
 */
using System;


using CoreMainForm;
using CoreFormModel;
using CoreInfo;

using WinSkattMainClass;

using CommonWinSkattFunctions;


using CoreMain;

namespace Forms
{
  /// <summary>
  /// Each page control is addressed by a long number of the form 545000xxx, and every handler below
  /// dispatches on those numbers.
  /// </summary>
  public class P_BAA_1 : P_BAA
  {
    public P_BAA_1(long pageNo, long multNo) : base(pageNo, multNo) { }

    public override int PreProcessForm()
    {
      // The base page is prepared first, then the imports run, and SumAll runs only after both
      // imports so that its totals include what they brought in.
      base.PreProcessForm();

      GetValuesFromBAAB();
      GetValuesFromBAR();

      SumAll();

      // The hyperlink texts set here are read back in ProcessLeftButtonClicked to resolve which
      // form to open, so they must stay in step with GetFormNoFromHyperlinkText.
      SetHyperlinkText(545000905L, "BAAb");
      SetHyperlinkText(545000906L, "BAR");

      // Context meny
      InitializePopupMenu(545000302L);
      InitializePopupMenu(545000187L);
      // Registers a popup menu on the field at offset 3 of each of the 20 rows (545000011,
      // 545000018, …, 545000144), matching the cases in ProcessRightMouseButtonDown and
      // ProcessDynamicContextPopUpMenuItems.
      for (long cNo = 545000011L; cNo <= 545000144L; cNo = cNo + 7) { InitializePopupMenu(cNo); }

      return 0;
    }

    public override int PostProcessForm()
    {
      base.PostProcessForm();

      return 0;
    }

    public override int ProcessControl(long controlNo)
    {
      base.ProcessControl(controlNo);

      // This first switch handles field-level input before the row calculations run.
      switch (controlNo)
      {
        case 545000016:
        case 545000023:
        case 545000030:
        case 545000037:
        case 545000044:
        case 545000051:
        case 545000058:
        case 545000065:
        case 545000072:
        case 545000079:
        case 545000086:
        case 545000093:
        case 545000100:
        case 545000107:
        case 545000114:
        case 545000121:
        case 545000128:
        case 545000135:
        case 545000142:
          // A cell holding a ditto mark or "+" takes the value of the same column one row up,
          // seven numbers lower; for example, entering "+" in 545000023 copies 545000016.
          if (controlNo > 545000009 && (GetXField(controlNo, null) == "\"" || GetXField(controlNo, null) == "+")) { SetField(controlNo, GetXField(controlNo - 7, null)); }
          break;
        case 545000160:
        case 545000161:
        case 545000162:
        case 545000163:
        case 545000164:
        case 545000165:
        case 545000166:
        case 545000167:
        case 545000168:
        case 545000169:
        case 545000170:
        case 545000171:
        case 545000172:
        case 545000173:
        case 545000174:
        case 545000175:
        case 545000176:
        case 545000177:
        case 545000178:
        case 545000179:
        case 545000180:
          // These 21 controls are the per-row date fields: 545000160 to 545000179 for the regular
          // rows and 545000180 for the extra row.
          CheckDate(controlNo, 0L);
          break;
        case 545000185:
          // The extra row has no row directly above it, so its ditto cell copies from 545000142 in
          // the last regular row.
          if (GetXField(controlNo, null) == "\"" || GetXField(controlNo, null) == "+") { SetField(controlNo, GetXField(545000142, null)); }
          break;
      }

      if (controlNo >= 545000008 && controlNo <= 545000241)
      {
        // The offset gives a field's position within its row block. For example, 545000023 gives
        // offset 15, which is position 1 of row 2, so the average for that row is refreshed and
        // then the row is processed at 545000028.
        switch (controlNo - 545000008)
        {
          // Offsets 0–2 are a row's first three fields and 152 is its date field; these change the
          // average inputs, so GetAverageValue runs before ProcessOneRowPage1 reads the row. Each
          // later row follows the same pattern, with 7 added to the offsets and 1 to the date
          // offset.
          case 000:
          case 001:
          case 002:
          case 152:
            GetAverageValue(545000008L, 545000009L, 545000160L, 545000010L, 0L);
            ProcessOneRowPage1(545000014L);
            break;
          // Offsets 3, 5 and 6 affect only the row calculation; offset 4 of a row triggers nothing
          // here.
          case 003:
          case 005:
          case 006:
            ProcessOneRowPage1(545000014L);
            break;
          case 007:
          case 008:
          case 009:
          case 153:
            GetAverageValue(545000015L, 545000016L, 545000161L, 545000017L, 0L);
            ProcessOneRowPage1(545000021L);
            break;
          case 010:
          case 012:
          case 013:
            ProcessOneRowPage1(545000021L);
            break;
          case 014:
          case 015:
          case 016:
          case 154:
            GetAverageValue(545000022L, 545000023L, 545000162L, 545000024L, 0L);
            ProcessOneRowPage1(545000028L);
            break;
          case 017:
          case 019:
          case 020:
            ProcessOneRowPage1(545000028L);
            break;
          case 021:
          case 022:
          case 023:
          case 155:
            GetAverageValue(545000029L, 545000030L, 545000163L, 545000031L, 0L);
            ProcessOneRowPage1(545000035L);
            break;
          case 024:
          case 026:
          case 027:
            ProcessOneRowPage1(545000035L);
            break;
          case 028:
          case 029:
          case 030:
          case 156:
            GetAverageValue(545000036L, 545000037L, 545000164L, 545000038L, 0L);
            ProcessOneRowPage1(545000042L);
            break;
          case 031:
          case 033:
          case 034:
            ProcessOneRowPage1(545000042L);
            break;
          case 035:
          case 036:
          case 037:
          case 157:
            GetAverageValue(545000043L, 545000044L, 545000165L, 545000045L, 0L);
            ProcessOneRowPage1(545000049L);
            break;
          case 038:
          case 040:
          case 041:
            ProcessOneRowPage1(545000049L);
            break;
          case 042:
          case 043:
          case 044:
          case 158:
            GetAverageValue(545000050L, 545000051L, 545000166L, 545000052L, 0L);
            ProcessOneRowPage1(545000056L);
            break;
          case 045:
          case 047:
          case 048:
            ProcessOneRowPage1(545000056L);
            break;
          case 049:
          case 050:
          case 051:
          case 159:
            GetAverageValue(545000057L, 545000058L, 545000167L, 545000059L, 0L);
            ProcessOneRowPage1(545000063L);
            break;
          case 052:
          case 054:
          case 055:
            ProcessOneRowPage1(545000063L);
            break;
          case 056:
          case 057:
          case 058:
          case 160:
            GetAverageValue(545000064L, 545000065L, 545000168L, 545000066L, 0L);
            ProcessOneRowPage1(545000070L);
            break;
          case 059:
          case 061:
          case 062:
            ProcessOneRowPage1(545000070L);
            break;
          case 063:
          case 064:
          case 065:
          case 161:
            GetAverageValue(545000071L, 545000072L, 545000169L, 545000073L, 0L);
            ProcessOneRowPage1(545000077L);
            break;
          case 066:
          case 068:
          case 069:
            ProcessOneRowPage1(545000077L);
            break;
          case 070:
          case 071:
          case 072:
          case 162:
            GetAverageValue(545000078L, 545000079L, 545000170L, 545000080L, 0L);
            ProcessOneRowPage1(545000084L);
            break;
          case 073:
          case 075:
          case 076:
            ProcessOneRowPage1(545000084L);
            break;
          case 077:
          case 078:
          case 079:
          case 163:
            GetAverageValue(545000085L, 545000086L, 545000171L, 545000087L, 0L);
            ProcessOneRowPage1(545000091L);
            break;
          case 080:
          case 082:
          case 083:
            ProcessOneRowPage1(545000091L);
            break;
          case 084:
          case 085:
          case 086:
          case 164:
            GetAverageValue(545000092L, 545000093L, 545000172L, 545000094L, 0L);
            ProcessOneRowPage1(545000098L);
            break;
          case 087:
          case 089:
          case 090:
            ProcessOneRowPage1(545000098L);
            break;
          case 091:
          case 092:
          case 093:
          case 165:
            GetAverageValue(545000099L, 545000100L, 545000173L, 545000101L, 0L);
            ProcessOneRowPage1(545000105L);
            break;
          case 094:
          case 096:
          case 097:
            ProcessOneRowPage1(545000105L);
            break;
          case 098:
          case 099:
          case 100:
          case 166:
            GetAverageValue(545000106L, 545000107L, 545000174L, 545000108L, 0L);
            ProcessOneRowPage1(545000112L);
            break;
          case 101:
          case 103:
          case 104:
            ProcessOneRowPage1(545000112L);
            break;
          case 105:
          case 106:
          case 107:
          case 167:
            GetAverageValue(545000113L, 545000114L, 545000175L, 545000115L, 0L);
            ProcessOneRowPage1(545000119L);
            break;
          case 108:
          case 110:
          case 111:
            ProcessOneRowPage1(545000119L);
            break;
          case 112:
          case 113:
          case 114:
          case 168:
            GetAverageValue(545000120L, 545000121L, 545000176L, 545000122L, 0L);
            ProcessOneRowPage1(545000126L);
            break;
          case 115:
          case 117:
          case 118:
            ProcessOneRowPage1(545000126L);
            break;
          case 119:
          case 120:
          case 121:
          case 169:
            GetAverageValue(545000127L, 545000128L, 545000177L, 545000129L, 0L);
            ProcessOneRowPage1(545000133L);
            break;
          case 122:
          case 124:
          case 125:
            ProcessOneRowPage1(545000133L);
            break;
          case 126:
          case 127:
          case 128:
          case 170:
            GetAverageValue(545000134L, 545000135L, 545000178L, 545000136L, 0L);
            ProcessOneRowPage1(545000140L);
            break;
          case 129:
          case 131:
          case 132:
            ProcessOneRowPage1(545000140L);
            break;
          case 133:
          case 134:
          case 135:
          case 171:
            GetAverageValue(545000141L, 545000142L, 545000179L, 545000143L, 0L);
            ProcessOneRowPage1(545000147L);
            break;
          case 136:
          case 138:
          case 139:
            ProcessOneRowPage1(545000147L);
            break;
          // The extra row's date field is at offset 172 (545000180), and its fields are at offsets
          // 176–178 (545000184–545000186).
          case 172:
          case 176:
          case 177:
          case 178:
            GetAverageValue(545000184L, 545000185L, 545000180L, 545000186L, 0L);
            ProcessOneRowPage1(545000190L);
            break;
          case 179:
          case 181:
          case 182:
            ProcessOneRowPage1(545000190L);
            break;
          // Column totals add the result of GetLoopValues for the 20 regular rows (step 7) to the
          // extra row's field in that column. For example, 545000146 (offset 138 + 8, i.e. 146)
          // rebuilds 545000154 from 545000014…545000147 plus 545000190.
          case 145:
            SetField(545000153, GetLoopValues(545000013L, 545000146L, 7) + GetField(545000189L));
            break;
          case 146:
            SetField(545000154, GetLoopValues(545000014L, 545000147L, 7) + GetField(545000190L));
            break;
          case 192:
            SetField(545000200, GetLoopValues(545000010L, 545000143L, 7) + GetField(545000186L));
            break;
          case 193:
            SetField(545000201, GetLoopValues(545000011L, 545000144L, 7) + GetField(545000187L));
            break;
          default:
            break;
        }
      }

      // SumAll runs after every change, including changes that matched no case.
      SumAll();

      return 0;
    }

    public override int ProcessLeftButtonClicked(long controlNo)
    {
      base.ProcessLeftButtonClicked(controlNo);

      switch (controlNo)
      {
        case 545000905:
        case 545000906:
          // The displayed link text is uppercased before it is resolved to a form number.
          string lHyperLinkText = GetHyperlinkText(controlNo).ToUpper();
          long controlNoToShow = 0;

          bool changeToFormNo = true;

          long lFormNo = GetFormNoFromHyperlinkText(lHyperLinkText);
          // The target instance defaults to the first free instance number of the target form. The
          // checks below replace it with an existing instance where one applies.
          long lMultNo = GetFirstFreeMultNoInForm(lFormNo);

          Form thisForm = FormModel.GetForm(FormNo, MultNo);

          bool lFormExist = FormExist(lFormNo, 0);
          // For an existing non-main form, the instance already linked to this page is preferred.
          // Otherwise, for a form allowing several instances, the first instance is reused rather
          // than creating a new one.
          if (lFormExist && !ApplicationInfo.FormInfo.IsMainForm(lFormNo)) {
            if (FormModel.GetFirstFormLinkedToForm(lFormNo, thisForm) != null) {
              lMultNo = FormModel.GetFirstFormLinkedToForm(lFormNo, thisForm).MultNo;
            } else if (ApplicationInfo.FormInfo.IsMultiple(lFormNo) && lMultNo > 1) {
              lMultNo = GetFirstMultNoInForm(lFormNo);
            }
          }

          switch (controlNo)
          {
            case 545000905: controlNoToShow = 547000008; break;
            case 545000906: controlNoToShow = 546000001; break;
          }

          // Opens the target form scrolled to a fixed control per link: 547000008 for 545000905
          // and 546000001 for 545000906.
          WinSkattMain.Instance.ShowForm(lFormNo, 0, MainForm.ControlNoToFieldNo(controlNoToShow), lMultNo);
          if (changeToFormNo)
          {
            Form lTargetForm = FormModel.GetForm(lFormNo, lMultNo);

            // Clearing existing links before adding this page leaves this page as the target's
            // only link, which GetFirstFormLinkedToForm then finds on the next click.
            lTargetForm.RemoveAllLinks();
            lTargetForm.AddLink(thisForm);
          }

          break;

        default:

          break;
      }

      return 0;
    }

    public override int ProcessRightMouseButtonDown(long controlNo, long choice)
    {
      base.ProcessButtonClicked(controlNo);

      switch (controlNo)
      {
        case 545000011:
        case 545000018:
        case 545000025:
        case 545000032:
        case 545000039:
        case 545000046:
        case 545000053:
        case 545000060:
        case 545000067:
        case 545000074:
        case 545000081:
        case 545000088:
        case 545000095:
        case 545000102:
        case 545000109:
        case 545000116:
        case 545000123:
        case 545000130:
        case 545000137:
        case 545000144:
        case 545000187:
          // Writing -1 and then running ProcessControl recomputes the row. For example, 545000011
          // is offset 3, so ProcessOneRowPage1(545000014) runs, followed by SumAll.
          SetField(controlNo, -1);
          ProcessControl(controlNo);
          break;

        case 545000302:
          // Form 250 is read from its first instance; if no such form exists, the field is left
          // unchanged.
          long lMultNo = GetFirstMultNoInForm(250);
          if (FormExist(250, lMultNo))
          {
            // The field is set to the sum of fields 250000152 and 250000112, while the menu label
            // built in ProcessDynamicContextPopUpMenuItems shows only 250000152.
            SetField(545000302, GetField(250000152, lMultNo) + GetField(250000112, lMultNo));
            SumAll();
          }
          break;

        default:

          // Any other control falls through to the shared worksheet handler along with the chosen
          // menu item.
          WinSkattFormWorksheet.ProcessRightMouseButtonDown_External(controlNo, choice, this);
          break;
      }

      return 0;
    }

    public override string[] ProcessDynamicContextPopUpMenuItems(long controlNo)
    {
      string[] lReturnMenuItems;

      switch (controlNo)
      {
        case 545000011:
        case 545000018:
        case 545000025:
        case 545000032:
        case 545000039:
        case 545000046:
        case 545000053:
        case 545000060:
        case 545000067:
        case 545000074:
        case 545000081:
        case 545000088:
        case 545000095:
        case 545000102:
        case 545000109:
        case 545000116:
        case 545000123:
        case 545000130:
        case 545000137:
        case 545000144:
        case 545000187:

          // The single menu item depends on whether the user has overridden the field: an edited
          // field gets an item to restore automatic calculation, and an untouched one gets an
          // informational item.
          if (IsUserChangedField(controlNo))
          { lReturnMenuItems = new string[] { "Koppla på automatiken igen" }; }
          else { lReturnMenuItems = new string[] { "Automatiken är påslagen..." }; }

          break;

        case 545000302:
          // The label includes the current value of field 250000152 from form 250's first
          // instance, or says that the values cannot be fetched when that form is absent.
          if (FormExist(250, GetFirstMultNoInForm(250))) { lReturnMenuItems = new string[] { "Hämta värden från blankett N4 (" + GetField(250000152, GetFirstMultNoInForm(250)).ToString() + ")" }; }
          else { lReturnMenuItems = new string[] { "N4 finns ej. Inga värden kan hämtas." }; }

          break;

        default:
          // Returning null means this page adds no dynamic menu items for the control.
          lReturnMenuItems = null;

          break;
      }

      return lReturnMenuItems;
    }
  }
}
