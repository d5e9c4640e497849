/*
 * Drives page 1 of form 226, a grid of twelve sale rows per form instance, each row seven control
 * numbers wide starting at 226000008. On opening, PreProcessForm rebuilds the grid from the
 * transaction list, moving to new instances of the form every twelve sales, then calls
 * GetValuesFromBSA and refreshes the page. ProcessControl re-derives a row's cost floor and its
 * gain and loss whenever one of its inputs changes. The hyperlink controls 226000900 and 226000901
 * are enabled only when the main form is 102; a right-click on them opens another form, and for
 * 226000901 that form is linked back to this page.
 */
using System;

using CoreFormMode;
using CoreInfo;
using CoreCommonTypes;
using CoreFormModel;
using CoreMainForm;
using CoreWarningManager;

using WinSkattMainClass;

using WinSkattDialogs;

namespace Forms
{
    /// <summary>
    /// Row layout used throughout: for a row starting at control r = 226000008 + 7k (k = 0..11), r
    /// is the quantity, r+1 the description, r+2 the sale price, r+3 the cost amount, r+5 the gain
    /// and r+6 the loss, while the row's date sits at 226000160 + k.
    /// </summary>
    public class P_K4DIALOG_1 : P_K4DIALOG
    {
        public P_K4DIALOG_1(long pageNo, long multNo) : base(pageNo, multNo) { }

        public override int PreProcessForm()
        {
            base.PreProcessForm();

            // Runs before GetValuesFromBSA and UpdatePage1 so that both work on the rows just
            // rebuilt; the rebuild happens on every open and overwrites each row it reaches.
            MakeK4FromTransactions();

            GetValuesFromBSA();

            UpdatePage1();

            //tipsblankett
            if (GetMainForm() == 102) 
            {
                // For 226000901 the text "2198" set here is what ProcessRightMouseButtonDown later
                // turns into a form number; for 226000900 that handler ignores the text and uses
                // "P_1".
                EnableControls(true, 226000900, 226000901);
                SetHyperlinkText(226000900, "54"); //Skapa INK1
                SetHyperlinkText(226000901, "2198"); //Skapa 2198 + AL

                //DIALOG 2198
                if (!FormExist(196))
                    InitializePopupMenu(0, 0, ToArray(new string[] { "Skapa ny bilaga 2198" }), true, new long[] { 226000901});
                else
                    InitializePopupMenu(0, 0, ToArray(new string[] { "Gå till bilaga 2198" }), true, new long[] { 226000901});
                
                //DIALOG INK1
                if (!FormExist(102))
                    InitializePopupMenu(0, 0, ToArray(new string[] { "Skapa ny bilaga INK1" }), true, new long[] { 226000900});
                else
                    InitializePopupMenu(0, 0, ToArray(new string[] { "Gå till bilaga INK1" }), true, new long[] { 226000900 });
            }
            else
            {
                EnableControls(false, 226000900, 226000901);
            }

            return 0; // 0=ok, -1=cancel
        }

        public override int PostProcessForm()
        {
            base.PostProcessForm();

            return 0; // 0=ok, -1=cancel
        }

        public override int ProcessControl(long controlNo)
        {
            base.ProcessControl(controlNo);

            // datum check
            switch (controlNo)
            {
                case 226000004:
                    CheckDate(controlNo);
                    break;

                // Description fields (row start + 1) of rows two to twelve; typing a double quote
                // or a plus copies the description of the row above, e.g. 226000023 takes the text
                // of 226000016.
                case 226000016:
                case 226000023:
                case 226000030:
                case 226000037:
                case 226000044:
                case 226000051:
                case 226000058:
                case 226000065:
                case 226000072:
                case 226000079:
                case 226000086:
                    if (controlNo > 226000009 && (GetXField(controlNo) == "\"" || GetXField(controlNo) == "+"))
                        SetField(controlNo, GetXField(controlNo - 7));
                    break;

                // Date fields of the twelve rows, one per row in order.
                case 226000160:
                case 226000161:
                case 226000162:
                case 226000163:
                case 226000164:
                case 226000165:
                case 226000166:
                case 226000167:
                case 226000168:
                case 226000169:
                case 226000170:
                case 226000171:
                    CheckDate(controlNo);
                    break;
            }

            // A change to a row's quantity, description, sale price or date calls GetAverageValue
            // with those four controls and then ProcessOneRowPage1 with the row's loss control;
            // edits to cost, gain or loss only rerun ProcessOneRowPage1.
            switch (controlNo)
            {
                case 226000008:
                case 226000009:
                case 226000010:
                case 226000160:
                    GetAverageValue(226000008, 226000009, 226000160, 226000010);
                    ProcessOneRowPage1(226000014);
                    break;
                case 226000011:
                case 226000013:
                case 226000014:
                    ProcessOneRowPage1(226000014);
                    break;
                case 226000015:
                case 226000016:
                case 226000017:
                case 226000161:
                    GetAverageValue(226000015, 226000016, 226000161, 226000017);
                    ProcessOneRowPage1(226000021);
                    break;
                case 226000018:
                case 226000020:
                case 226000021:
                    ProcessOneRowPage1(226000021);
                    break;
                case 226000022:
                case 226000023:
                case 226000024:
                case 226000162:
                    GetAverageValue(226000022, 226000023, 226000162, 226000024);
                    ProcessOneRowPage1(226000028);
                    break;
                case 226000025:
                case 226000027:
                case 226000028:
                    ProcessOneRowPage1(226000028);
                    break;
                case 226000029:
                case 226000030:
                case 226000031:
                case 226000163:
                    GetAverageValue(226000029, 226000030, 226000163, 226000031);
                    ProcessOneRowPage1(226000035);
                    break;
                case 226000032:
                case 226000034:
                case 226000035:
                    ProcessOneRowPage1(226000035);
                    break;
                case 226000036:
                case 226000037:
                case 226000038:
                case 226000164:
                    GetAverageValue(226000036, 226000037, 226000164, 226000038);
                    ProcessOneRowPage1(226000042);
                    break;
                case 226000039:
                case 226000041:
                case 226000042:
                    ProcessOneRowPage1(226000042);
                    break;
                case 226000043:
                case 226000044:
                case 226000045:
                case 226000165:
                    GetAverageValue(226000043, 226000044, 226000165, 226000045);
                    ProcessOneRowPage1(226000049);
                    break;
                case 226000046:
                case 226000048:
                case 226000049:
                    ProcessOneRowPage1(226000049);
                    break;
                case 226000050:
                case 226000051:
                case 226000052:
                case 226000166:
                    GetAverageValue(226000050, 226000051, 226000166, 226000052);
                    ProcessOneRowPage1(226000056);
                    break;
                case 226000053:
                case 226000055:
                case 226000056:
                    ProcessOneRowPage1(226000056);
                    break;
                case 226000057:
                case 226000058:
                case 226000059:
                case 226000167:
                    GetAverageValue(226000057, 226000058, 226000167, 226000059);
                    ProcessOneRowPage1(226000063);
                    break;
                case 226000060:
                case 226000062:
                case 226000063:
                    ProcessOneRowPage1(226000063);
                    break;
                case 226000064:
                case 226000065:
                case 226000066:
                case 226000168:
                    GetAverageValue(226000064, 226000065, 226000168, 226000066);
                    ProcessOneRowPage1(226000070);
                    break;
                case 226000067:
                case 226000069:
                case 226000070:
                    ProcessOneRowPage1(226000070);
                    break;
                case 226000071:
                case 226000072:
                case 226000073:
                case 226000169:
                    GetAverageValue(226000071, 226000072, 226000169, 226000073);
                    ProcessOneRowPage1(226000077);
                    break;
                case 226000074:
                case 226000076:
                case 226000077:
                    ProcessOneRowPage1(226000077);
                    break;
                case 226000078:
                case 226000079:
                case 226000080:
                case 226000170:
                    GetAverageValue(226000078, 226000079, 226000170, 226000080);
                    ProcessOneRowPage1(226000084);
                    break;
                case 226000081:
                case 226000083:
                case 226000084:
                    ProcessOneRowPage1(226000084);
                    break;
                case 226000085:
                case 226000086:
                case 226000087:
                case 226000171:
                    GetAverageValue(226000085, 226000086, 226000171, 226000087);
                    ProcessOneRowPage1(226000091);
                    break;
                case 226000088:
                case 226000090:
                case 226000091:
                    ProcessOneRowPage1(226000091);
                    break;
            }

            // Runs after every control, including ones that neither switch handles.
            UpdatePage1();

            return 0; // 0=ok, -1=cancel
        }

        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            base.ProcessButtonClicked(controlNo);

            switch (controlNo)
            {
                case 226000900:
                case 226000901:
                    {
                        //Drilldown
                        string hyperlinkText = GetHyperlinkText(controlNo);
                        long controlNoTo = 0;
                        bool doLinkTo = true;

                        // INK1 link: the target text is forced to "P_1", focus goes to field
                        // 102000042, and no link is written back.
                        if (controlNo == 226000900) //-> PI1/INK1
                        {
                            hyperlinkText = "P_1";
                            controlNoTo = 102000042;
                            doLinkTo = false;
                        }
                        else //-> PI2/INK
                        {
                            // Here the hyperlink text set in PreProcessForm decides the target
                            // form, and focus goes to 228000010.
                            controlNoTo = 228000010;
                        }
                        long to = GetFormNoFromHyperlinkText(hyperlinkText);
                        // Default instance for the jump, kept unless the checks below find an
                        // existing one to reuse.
                        long mNo = GetFirstFreeMultNoInForm(to);

                        Form fromForm = FormModel.GetForm(FormNo, MultNo); 
                        bool existing = FormExist(to);
                        // Main forms keep the default number. For another existing form, an
                        // instance already linked to this page wins; failing that, a
                        // multiple-instance form goes back to its first instance, so repeated
                        // clicks land on the same instance.
                        if (existing && !ApplicationInfo.FormInfo.IsMainForm(to))
                        {
                            if (FormModel.GetFirstFormLinkedToForm(to, fromForm) != null)
                            {
                                mNo = FormModel.GetFirstFormLinkedToForm(to, fromForm).MultNo;
                            }
                            else if (ApplicationInfo.FormInfo.IsMultiple(to))
                            {
                                if (mNo > 1)
                                    mNo = GetFirstMultNoInForm(to);
                            }
                        }

                        // ShowForm takes a field number, so the control number is converted first.
                        WinSkattMain.Instance.ShowForm(to, 0, MainForm.ControlNoToFieldNo(controlNoTo), mNo);

                        // Earlier links are removed so the target links back to this page's
                        // instance alone, which is what GetFirstFormLinkedToForm finds on the next
                        // click.
                        if (doLinkTo)
                        {
                            Form toForm = FormModel.GetForm(to, mNo);
                            toForm.RemoveAllLinks();
                            toForm.AddLink(fromForm); //From: P_1-grafen
                        }
                        break;
                    }
            }

            return 0; // 0=ok, -1=cancel
        }

        /// <summary>
        /// No buttons are handled on this page; only the base behaviour runs.
        /// </summary>
        public override int ProcessButtonClicked(long controlNo)
        {
            base.ProcessButtonClicked(controlNo);

            switch (controlNo)
            {
            }

            return 0; // 0=ok, -1=cancel
        }

        /// <summary>
        /// Takes a row's loss control (start + 6) and reaches its siblings by offset: controlNo - 4
        /// is the sale price, - 3 the cost, - 1 the gain. Raises an automatic cost to at least 20 %
        /// of the price, then splits price minus cost into gain and loss.
        /// </summary>
        public void ProcessOneRowPage1(long controlNo)
        {
            // A negative cost is never kept as the user's value, so the floor below replaces it.
            if (GetField(controlNo - 3) < 0)
                SetUserChangedField(controlNo - 3, false);

            // A zero cost counts as user-entered only when IsShowZero reports it; otherwise the
            // floor replaces it.
            if (GetField(controlNo - 3) == 0)
            {
                if (IsShowZero(controlNo - 3))
                    SetUserChangedField(controlNo - 3, true);
                else
                    SetUserChangedField(controlNo - 3, false);
            }

            // Example: price 10000 with an automatic cost of 500 becomes MaxValue(500, 2000); a
            // cost the user typed stays as it is even below 20 %.
            if (!IsUserChangedField(controlNo - 3))
                SetField(controlNo - 3, CTMath.MaxValue(GetField(controlNo - 3), GetField(controlNo - 4) * 0.20));

            // Price 10000 minus cost 2000 gives a gain of 8000 and a loss of 0; price 10000 with
            // cost 13000 gives a gain of 0 and a loss of 3000, each rounded down.
            double calc = GetField(controlNo - 4) - GetField(controlNo - 3);
            SetField(controlNo - 1, CTMath.RoundDown(CTMath.PosValue(calc))); //Forsaljningsbelopp
            SetField(controlNo, CTMath.RoundDown(CTMath.AbsNegValue(calc))); //Forlust
        }

        /// <summary>
        /// Copies each sale transaction into the grid in table order, filling rows 226000008,
        /// 226000015 and so on of instance mNo, and creates a new instance of form 226 after the
        /// twelfth row.
        /// </summary>
        public void MakeK4FromTransactions()
        {
            // ctrl is the current row start and ctrlMax the last row's start; mNoCount counts rows
            // filled on the current instance and indexes its date control.
            long ctrl = 226000008;
            long ctrlMax = 226000085;
            long dateControlNo = 226000160;

            long mNo = 1;
            long mNoCount = 0;

            System.Data.DataTable table = Specifikation.GetAllSortedTransactions("");

            for (int i = 0; i < table.Rows.Count; i++) //skapar summering per origTransNo
            {
                // Rows whose column 1 is not "Sälj" are skipped without advancing ctrl.
                System.Data.DataRow row = table.Rows[i];


                //Forsaljning Aktier
                if (row[1].ToString() == "Sälj")
                {
                    //check for Försäljningspris
                    double FPrisWithFeesAndInterest = WinSkattMain.Instance.GetFprisForShare(row[8].ToString(), false);
                    // Diff compares the price returned for the share named in column 8 with the
                    // absolute value of column 5; double.Parse throws if column 5 is not a number
                    // in the current culture. Example: 12000 against -9000 gives Diff 3000, so
                    // gain 3000 and loss 0.
                    double Diff = FPrisWithFeesAndInterest - Math.Abs(double.Parse(row[5].ToString()));


                    //fyller de aktuella raderna
                    SetField(ctrl + 0, row[2].ToString().Replace("-", ""), mNo); //Antal
                    SetField(ctrl + 1, row[9].ToString(), mNo); //Beskrivning
                    SetField(ctrl + 2, FPrisWithFeesAndInterest, mNo); //Försäljningspris
                    SetField(ctrl + 3, row[5].ToString(), mNo); //Omkostnadsbelopp

                    // Exactly one of the three branches runs for a numeric Diff: a positive Diff
                    // becomes the gain, a negative one becomes a positive loss, and a break-even
                    // writes zero to both.
                    if (Diff > 0)
                    {
                        SetField(ctrl + 5, Diff, mNo); //Försäljningsbelopp, aktier
                        SetField(ctrl + 6, 0, mNo); //Förlust, aktier
                    }

                    if (Diff < 0)
                    {
                        SetField(ctrl + 5, 0, mNo); //Försäljningsbelopp, aktier
                        SetField(ctrl + 6, -Diff, mNo); //Förlust, aktier
                    }

                    if (Diff == 0) // annat fall
                    {
                        SetField(ctrl + 5, 0, mNo); //Försäljningsbelopp, aktier
                        SetField(ctrl + 6, 0, mNo); //Förlust, aktier
                    }

                    // main table
                    SetField(dateControlNo + mNoCount, row[0].ToString(), mNo);
                    // The date index follows the row count, e.g. the third sale on an instance
                    // writes its date to 226000162.
                    mNoCount += 1;

                    // After the row at 226000085, the twelfth, the next sale goes to a new
                    // instance mNo + 1; its date field is set here because the date set after the
                    // loop covers instance 1 alone.
                    if (ctrl == ctrlMax) 
                    {
                        ctrl = 226000008;
                        mNo += 1; 
                        WinSkattMain.Instance.CreateForm(226, mNo);

                        //datum
                        SetField(226000004, DateTime.Now.ToShortDateString(), mNo);

                        mNoCount = 0;
                    }
                    else
                    {
                        // Step to the next row start: 226000008, 226000015, up to 226000085.
                        ctrl +=  7;
                    }

                }
            }

            // datum
            SetField(226000004, DateTime.Now.ToShortDateString(), 1);
        }

    }
}
