/*
 * Drives one worksheet page of form 225. Its main grid has nine rows of seven controls, 225000008
 * to 225000070, and the comments below call the columns +0 to +6 from each row's first control;
 * each row also has a date control in 225000160–225000168. ProcessControl reacts to an edit by
 * checking dates, averaging and recomputing the row through ProcessOneRowPage1, then refreshing
 * with UpdatePage1. The right-click handlers insert or delete rows and keep the date controls in
 * step through MoveDateRow, and InitDateNotification redraws a marker and tooltip for every dated
 * row. MakeK4FromTransactions rebuilds every instance of form 225 from sorted transactions, using
 * the fields below as running cursors for sections A, C and D.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Diagnostics;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;


using CoreCommonTypes;
using CoreInfo;
using CoreFormModel;
using CoreMain;
using CoreMainForm;
using CoreSharedResources;
using CoreTableModel;
using CommonWinSkattFunctions;
using CoreFormMode;
using CoreWarningManager;
using WinSkattMainClass;
using WinSkattDialogs;

namespace Forms
{
    public class P_K4_1 : P_K4
    {
        /// <summary>
        /// Next free row start in section A while MakeK4FromTransactions runs; it advances by 7 and
        /// wraps to 225000008 after the last row.
        /// </summary>
        long startControlNoSectA;
        /// <summary>
        /// Start control of the last section A row; filling it makes SetToSectionA create a new
        /// form instance.
        /// </summary>
        long stopControlNoSectA;
        /// <summary>
        /// First of the section A date controls; countSectA is added to it to reach the date
        /// control of the row being filled.
        /// </summary>
        long dateControlNoSectA;
        /// <summary>
        /// Rows filled on the current section A instance, reset to 0 whenever a new instance is
        /// created.
        /// </summary>
        long countSectA;

        /// <summary>
        /// Cursor for section C, whose seven rows run from 225005169 to 225005211 in steps of 7.
        /// </summary>
        long startControlNoSectC;
        long stopControlNoSectC;

        /// <summary>
        /// Cursor for section D, whose seven rows run from 225005278 to 225005320 in steps of 7.
        /// </summary>
        long startControlNoSectD;
        long stopControlNoSectD;

        /// <summary>
        /// Classification of the transaction being placed; MakeK4FromTransactions sets exactly one
        /// of these per transaction.
        /// </summary>
        bool IsSectionA;
        bool IsSectionC;
        bool IsSectionD;

        /// <summary>
        /// Instance number the SetToSection methods write to; each method loads it from its own
        /// section counter before writing.
        /// </summary>
        long multNo = 1;
        /// <summary>
        /// Per-section instance counters, so sections A, C and D each move to a new instance at
        /// their own pace.
        /// </summary>
        long multNoSectA = 1;
        long multNoSectC = 1;
        long multNoSectD = 1;

        public P_K4_1(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }

        //------------------------------------------------------------------------------------
        // Preprocess
        //------------------------------------------------------------------------------------
        public override int PreProcessForm()
        {
            // Base setup runs first. Menus, markers and hyperlinks are set up only when
            // IsFarProcess is false, while UpdatePage1 runs in either case.
            base.PreProcessForm();

            if (IsFarProcess == false)
            {
                // Each of columns +0, +1 and +2 gets a range menu over its nine controls, then
                // every control in the column is registered one by one, stepping by the row width
                // of 7.
                InitializePopupMenu(225000008L, 225000064L, new string[] { "Ange datum", "Ta bort datum" }, new long[] { 225000008L });
                for (long i = 225000008L; i <= 225000064L; i += 7L)
                {
                    InitializePopupMenu(i);
                }
                InitializePopupMenu(225000009L, 225000065L, new string[] { "Ange datum", "Ta bort datum" }, new long[] { 225000009L });
                for (long i = 225000009L; i <= 225000065L; i += 7L)
                {
                    InitializePopupMenu(i);
                }
                InitializePopupMenu(225000010L, 225000066L, new string[] { "Infoga rad", "Ta bort rad" }, new long[] { 225000010L });
                for (long i = 225000010L; i <= 225000066L; i += 7L)
                {
                    InitializePopupMenu(i);
                }
                // Column +3 gets per-control menus only, with no item texts given here.
                for (long i = 225000011L; i <= 225000067L; i += 7L)
                {
                    InitializePopupMenu(i);
                }

                // Draws markers for rows whose date control already holds a value when the page
                // opens.
                InitDateNotification();

                //Check if user is connected to external 2198 form
                GetValuesFromBSA();

                // The three hyperlinks are enabled only when GetMainForm returns 102 or 0. The
                // middle link's text "2198" is what ProcessLeftButtonClicked later resolves to a
                // form number.
                if (GetMainForm() == 102 || GetMainForm() == 0)
                {
                    this.EnableControls(true, 225000900, 225000901, 225000902);
                    this.SetHyperlinkText(225000900, "54");
                    this.SetHyperlinkText(225000901, "2198");
                    this.SetHyperlinkText(225000902, "81");
                }
                else
                {
                    this.EnableControls(false, 225000900, 225000901, 225000902);
                }
            }

            UpdatePage1();
            return 0;
        }

        //------------------------------------------------------------------------------------
        // Postprocess
        //------------------------------------------------------------------------------------
        public override int PostProcessForm()
        {
            base.PostProcessForm();
            return 0;
        }

        //------------------------------------------------------------------------------------
        // Process
        //------------------------------------------------------------------------------------
        public override int ProcessControl(long controlNo)
        {
            // Base processing comes first. The three switches then run in order: per-control
            // checks, row recalculation, and a template refresh after UpdatePage1.
            base.ProcessControl(controlNo);
            
            switch (controlNo)
            {
                // The general date control and the nine row date controls are validated by
                // CheckDate.
                case 225000004L:
                case 225000160L:
                case 225000161L:
                case 225000162L:
                case 225000163L:
                case 225000164L:
                case 225000165L:
                case 225000166L:
                case 225000167L:
                case 225000168L:
                    CheckDate(controlNo, 0);
                    break;
                // Column +1 of each row; the first row's control is 225000009 and each later row's
                // is 7 higher.
                case 225000009L:
                case 225000016L:
                case 225000023L:
                case 225000030L:
                case 225000037L:
                case 225000044L:
                case 225000051L:
                case 225000058L:
                case 225000065L:
                    //set same value automaticly
                    if (controlNo > 225000009L)
                    {
                        if (GetXField(controlNo) == "\"" || GetXField(controlNo) == "+")
                        {
                            SetField(controlNo, GetXField(controlNo - 7L));
                        }
                    }
                    // The date dialog opens only while this instance is connected to the 2198 form
                    // and the rbK4Datum context button status is false.
                    if (WinSkattMainClass.WinSkattMain.Instance.IsConnectedTo2198(this.FormNo, GetMultNo()))
                    {
                        long fieldNo = CoreMainForm.MainForm.ControlNoToFieldNo(controlNo);
                        // Maps the row to its date control by integer division of the field number
                        // by 7. For example, a field number of 16 gives 16 / 7 = 2, minus 1 is 1,
                        // hence 225000161.
                        long dateControlNo = (Math.Abs(fieldNo / 7L) - 1L) + 225000160L;

                        if (WinSkattMainClass.WinSkattMain.Instance.AppData.GetContextButtonStatus(FormNo, MultNo, "rbK4Datum") == false)
                        {
                            DateK4Dlg dlg = new DateK4Dlg();

                            // The dialog starts on the row's stored date, or empty when none is
                            // stored.
                            if (CoreCommonTypes.Date.DateWithHyphen(GetXField(dateControlNo, MultNo)) != "")
                            {
                                dlg.SetDate(CoreCommonTypes.Date.DateWithHyphen(GetXField(dateControlNo, MultNo)));
                            }
                            else
                            {
                                dlg.SetDate("");
                            }

                            dlg.ShowDialog();
                            // The result is read from DateK4Dlg's static Date. An empty Date with
                            // Cancel false clears the row's date, while a cancel changes nothing.
                            if (DateK4Dlg.Date != "")
                            {
                                // When instance 1 of form 228 exists and the forms are linked,
                                // column +2 is filled from form 228. The lookup uses this row's +0
                                // and +1 values and the chosen date, and yields 0 when no row
                                // matches.
                                if (this.FormExist(228, 1) && IsLinked(225, 228))
                                {
                                    SetField(controlNo + 2, GetUtnyttjatAnskVarde2198(GetXField(controlNo - 1L), GetXField(controlNo), DateK4Dlg.Date), MultNo);
                                }
                                // The marker is drawn before the date is stored, using the date
                                // just chosen.
                                SetupDateNotification(GetControlObject(controlNo) as TextBox, DateK4Dlg.Date);
                                SetField(dateControlNo, DateK4Dlg.Date, MultNo);
                            }
                            else if (dlg.Cancel == false)
                            {
                                InitDateNotification();
                                SetField(dateControlNo, "", MultNo);
                            }
                        }
                    }
                    break;
                default:
                    break;
            }

            // A change to +0, +1, +2 or the row's date goes through GetAverageValue with that
            // row's four controls before the row is recomputed. Changes to +3, +5 or +6 only
            // recompute. Each case passes the row's +6 control to ProcessOneRowPage1.
            switch (controlNo)
            {
                case 225000008L:
                case 225000009L:
                case 225000160L:
                case 225000010L:
                    GetAverageValue(225000008L, 225000009L, 225000160L, 225000010L);
                    ProcessOneRowPage1(225000014L);
                    break;
                case 225000011L:
                case 225000013L:
                case 225000014L:
                    ProcessOneRowPage1(225000014L);
                    break;
                case 225000015L:
                case 225000016L:
                case 225000161L:
                case 225000017L:
                    GetAverageValue(225000015L, 225000016L, 225000161L, 225000017L);
                    ProcessOneRowPage1(225000021L);
                    break;
                case 225000018L:
                case 225000020L:
                case 225000021L:
                    ProcessOneRowPage1(225000021L);
                    break;
                case 225000022L:
                case 225000023L:
                case 225000162L:
                case 225000024L:
                    GetAverageValue(225000022L, 225000023L, 225000162L, 225000024L);
                    ProcessOneRowPage1(225000028L);
                    break;
                case 225000025L:
                case 225000027L:
                case 225000028L:
                    ProcessOneRowPage1(225000028L);
                    break;
                case 225000029L:
                case 225000030L:
                case 225000163L:
                case 225000031L:
                    GetAverageValue(225000029L, 225000030L, 225000163L, 225000031L);
                    ProcessOneRowPage1(225000035L);
                    break;
                case 225000032L:
                case 225000034L:
                case 225000035L:
                    ProcessOneRowPage1(225000035L);
                    break;
                case 225000036L:
                case 225000037L:
                case 225000164L:
                case 225000038L:
                    GetAverageValue(225000036L, 225000037L, 225000164L, 225000038L);
                    ProcessOneRowPage1(225000042L);
                    break;
                case 225000039L:
                case 225000041L:
                case 225000042L:
                    ProcessOneRowPage1(225000042L);
                    break;
                case 225000043L:
                case 225000044L:
                case 225000165L:
                case 225000045L:
                    GetAverageValue(225000043L, 225000044L, 225000165L, 225000045L);
                    ProcessOneRowPage1(225000049L);
                    break;
                case 225000046L:
                case 225000048L:
                case 225000049L:
                    ProcessOneRowPage1(225000049L);
                    break;
                case 225000050L:
                case 225000051L:
                case 225000166L:
                case 225000052L:
                    GetAverageValue(225000050L, 225000051L, 225000166L, 225000052L);
                    ProcessOneRowPage1(225000056L);
                    break;
                case 225000053L:
                case 225000055L:
                case 225000056L:
                    ProcessOneRowPage1(225000056L);
                    break;
                case 225000057L:
                case 225000058L:
                case 225000167L:
                case 225000059L:
                    GetAverageValue(225000057L, 225000058L, 225000167L, 225000059L);
                    ProcessOneRowPage1(225000063L);
                    break;
                case 225000060L:
                case 225000062L:
                case 225000063L:
                    ProcessOneRowPage1(225000063L);
                    break;
                case 225000064L:
                case 225000065L:
                case 225000168L:
                case 225000066L:
                    GetAverageValue(225000064L, 225000065L, 225000168L, 225000066L);
                    ProcessOneRowPage1(225000070L);
                    break;
                case 225000067L:
                case 225000069L:
                case 225000070L:
                    ProcessOneRowPage1(225000070L);
                    break;
                // 225000322 runs SumLinkedForms for forms 102 and 225.
                case 225000322L:
                    SumLinkedForms(102, 225, false);
                    break;
                default:
                    break;
            }

            // Runs after any row recalculation so the page totals see the new row values.
            UpdatePage1();

            // Edits to column +2 or +3 of any row refresh template instance 225000 and the
            // insert/delete menus.
            switch (controlNo)
            {
                case 225000010L:
                case 225000011L:
                case 225000017L:
                case 225000018L:
                case 225000024L:
                case 225000025L:
                case 225000031L:
                case 225000032L:
                case 225000038L:
                case 225000039L:
                case 225000045L:
                case 225000046L:
                case 225000052L:
                case 225000053L:
                case 225000059L:
                case 225000060L:
                case 225000066L:
                case 225000067L:
                    WinSkattMainClass.WinSkattMain.Instance.CreateTemplateForm(225000L, MultNo);
                    SetupInfogaTaBortPopupMenu(225, 225000);
                    break;
                default:
                    break;
            }

            return 0;
        }

        /// <summary>
        /// Searches every instance of form 228, in the order GetFirstMultNoInForm and
        /// GetNextMultNoInForm give. It wants a row whose first three fields equal beteckning and
        /// date and start with f or F, and whose fourth equals antal. Rows are 8 controls wide from
        /// 228000001 to 228000169, so each instance has 22 rows. The first match returns its +6
        /// field parsed as a number, which is 0 when parsing fails; no match also returns 0.
        /// </summary>
        long GetUtnyttjatAnskVarde2198(string antal, string beteckning, string date)
        {
            long Value = 0;
            for (long mult = GetFirstMultNoInForm(228) ; mult != 0; mult = GetNextMultNoInForm(228, mult))
            {
                for (long x = 228000001L; x <= 228000169L; x += 8L)
                {
                    string fieldValue = GetXField(x, mult);
                    string fieldValue2 = GetXField(x + 1, mult);
                    string fieldValue3 = GetXField(x + 2, mult);
                    string fieldValue4 = GetXField(x + 3, mult);

                    // Matching is exact and case-sensitive for every field except the third, which
                    // is lowered before the prefix test.
                    if (fieldValue == beteckning && fieldValue2 == date && fieldValue3.ToLower().StartsWith("f") && fieldValue4 == antal)
                    {
                        long val = 0;
                        long.TryParse(GetXField(x + 6, mult).ToString(), out val);
                        return val;
                    }
                }
            }

            return Value;
        }

        /// <summary>
        /// Builds the right-click menu per column. Column +1 gets date items depending on whether
        /// the row's date is set, +0 and +2 get insert/delete items, and +3 gets the automation
        /// item depending on whether the user has overridden it. Any other control gets null.
        /// </summary>
        public override string[] ProcessDynamicContextPopUpMenuItems(long controlNo)
        {
            string[] menuItems = null;

            switch (controlNo)
            {
                case 225000009L:
                case 225000016L:
                case 225000023L:
                case 225000030L:
                case 225000037L:
                case 225000044L:
                case 225000051L:
                case 225000058L:
                case 225000065L:
                    long fieldNo = CoreMainForm.MainForm.ControlNoToFieldNo(controlNo);
                    // Same row-to-date-control mapping as in ProcessControl; a non-empty date
                    // turns the menu into change/remove items.
                    long dateControlNo = (Math.Abs(fieldNo / 7L) - 1L) + 225000160L;
                    if (GetXField(dateControlNo, MultNo) != "")
                        menuItems = new string[] { "Ändra/Visa datum", "Ta bort datum" };
                    else
                        menuItems = new string[] { "Ange datum" };
                    break;

                case 225000008L:
                case 225000015L:
                case 225000022L:
                case 225000029L:
                case 225000036L:
                case 225000043L:
                case 225000050L:
                case 225000057L:
                case 225000064L:

                case 225000010L:
                case 225000017L:
                case 225000024L:
                case 225000031L:
                case 225000038L:
                case 225000045L:
                case 225000052L:
                case 225000059L:
                case 225000066L:
                    menuItems = new string[] { "Infoga rad", "Ta bort rad" };
                    break;

                case 225000011L:
                case 225000018L:
                case 225000025L:
                case 225000032L:
                case 225000039L:
                case 225000046L:
                case 225000053L:
                case 225000060L:
                case 225000067L:
                    // IsUserChangedField tells whether +3 holds a manual value. If so, the single
                    // item offers to switch the automatic value back on, which
                    // ProcessRightMouseButtonDown performs.
                    if (IsUserChangedField(controlNo))
                        menuItems = new string[] { "Koppla på automatiken igen" };
                    else
                        menuItems = new string[] { "Automatiken är påslagen..." };
                    break;
            }

            return menuItems;
        }

        //------------------------------------------------------------------------------------
        // ProcessRightMouseButtonDown
        //------------------------------------------------------------------------------------

        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            // The control is processed as a button click before the menu choice is handled.
            ProcessButtonClicked(controlNo);
            switch (controlNo)
            {
                case 225000011L:
                case 225000018L:
                case 225000025L:
                case 225000032L:
                case 225000039L:
                case 225000046L:
                case 225000053L:
                case 225000060L:
                case 225000067L:
                    // Clearing the user-changed flag lets ProcessOneRowPage1, given the row's +6
                    // control (controlNo + 3), recompute +3 from +2.
                    SetUserChangedField(controlNo, false);
                    ProcessOneRowPage1(controlNo + 3);
                    break;

                case 225000008L:
                case 225000015L:
                case 225000022L:
                case 225000029L:
                case 225000036L:
                case 225000043L:
                case 225000050L:
                case 225000057L:
                case 225000064L:
                        // The row's date control is derived from its +1 neighbour. Dates shift
                        // only when the shared worksheet handler returns 1 for the insert or
                        // delete.
                        long fR_1 = CoreMainForm.MainForm.ControlNoToFieldNo(controlNo + 1);
                        long dateControlNo_1 = (Math.Abs(fR_1 / 7L) - 1L) + 225000160L;

                        if (WinSkattFormWorksheet.ProcessRightMouseButtonDown_External(controlNo, choice, this) == 1)
                            MoveDateRow(dateControlNo_1, choice);
                    break;

                case 225000009L:
                case 225000016L:
                case 225000023L:
                case 225000030L:
                case 225000037L:
                case 225000044L:
                case 225000051L:
                case 225000058L:
                case 225000065L:
                    long fR_2 = CoreMainForm.MainForm.ControlNoToFieldNo(controlNo);
                    long dateControlNo_2 = (Math.Abs(fR_2 / 7L) - 1L) + 225000160L;
                    // Choice 1 edits the date; choice 2 clears it without a dialog.
                    if (choice == 1)
                    {
                        DateK4Dlg dlg = new DateK4Dlg();

                        // With no stored date, the dialog is prefilled with today's date in the
                        // current culture's short format.
                        if (CoreCommonTypes.Date.DateWithHyphen(GetXField(dateControlNo_2, MultNo)) != "")
                            dlg.SetDate(CoreCommonTypes.Date.DateWithHyphen(GetXField(dateControlNo_2, MultNo)));
                        else
                            dlg.SetDate(DateTime.Today.ToShortDateString());

                        dlg.ShowDialog();

                        if (DateK4Dlg.Date != "")
                        {
                            SetupDateNotification(GetControlObject(controlNo) as TextBox, DateK4Dlg.Date);
                            SetField(dateControlNo_2, DateK4Dlg.Date, MultNo);
                        }
                        else if (dlg.Cancel == false)
                        {
                            SetField(dateControlNo_2, "", MultNo);
                            InitDateNotification();
                        }
                    }

                    if (choice == 2)
                    {
                        SetField(dateControlNo_2, "", MultNo);
                        InitDateNotification();
                    }

                    break;
                case 225000010L:
                case 225000017L:
                case 225000024L:
                case 225000031L:
                case 225000038L:
                case 225000045L:
                case 225000052L:
                case 225000059L:
                case 225000066L:
                    // Like the +0 case, but the date row comes from the +1 neighbour to the left,
                    // and the worksheet handler receives the active form rather than this page.
                    long fR_3 = CoreMainForm.MainForm.ControlNoToFieldNo(controlNo - 1);
                    long dateControlNo_3 = (Math.Abs(fR_3 / 7L) - 1L) + 225000160L;

                    if (WinSkattFormWorksheet.ProcessRightMouseButtonDown_External(controlNo, choice, WinSkattMain.Instance.ActiveForm as WinSkattFormWorksheet) == 1)
                        MoveDateRow(dateControlNo_3, choice);

                    break;

                default:
                    // Every other control goes straight to the shared worksheet handler.
                    WinSkattFormWorksheet.ProcessRightMouseButtonDown_External(controlNo, choice, this);
                    break;
            }

            return 0;
        }

        //flytta datuma
        void MoveDateRow(long toControlNo, long choice)
        {
            // Keeps the nine date controls aligned with the grid after a row insert or delete.
            // Choice 1 shifts values down and then empties toControlNo: with 225000162, 168 takes
            // 167 and so on until 163 takes 162. The value that was in 225000168 is dropped.
            long from = 225000168L;
            if (choice == 1) //infoga
            {
                long fromMove = from - 1;
                while (toControlNo < from)
                {
                    string value = GetXField(fromMove);
                    SetField(from, value);
                    --from;
                    --fromMove;
                }
                SetField(toControlNo, "");
            }

            // Choice 2 shifts values up and empties the last date control: with 225000162, 162
            // takes 163 and so on until 167 takes 168.
            if (choice == 2) //ta bort
            {
                for (long i = toControlNo + 1; i <= from; i++)
                {
                    string value = GetXField(i);
                    SetField(toControlNo, value);
                    ++toControlNo;
                }
                SetField(from, "");
            }

            // Markers and menus are rebuilt because the dates now belong to different rows.
            InitDateNotification();
            SetupInfogaTaBortPopupMenu(this.FormNo, this.PageNo);
        }


        //Lägga ut när datum gäller 
        public void InitDateNotification()
        {
            // Rebuilds all date markers from scratch. Every marker and every TextBox tooltip is
            // removed first, then each of the nine +1 controls whose row has a stored date gets
            // its marker and tooltip again.
            RemoveDateNotification();
            for (long i = 225000009L; i <= 225000065L; i += 7L)
            {
                long fR = CoreMainForm.MainForm.ControlNoToFieldNo(i);
                long dateControlNo = (Math.Abs(fR / 7L) - 1L) + 225000160L;
                if (GetXField(dateControlNo, MultNo) != "")
                {
                    SetupDateNotification(GetControlObject(i) as TextBox, GetXField(dateControlNo, MultNo));
                }
            }
        }

        //help method for method above
        public void SetupDateNotification(TextBox target, string date)
        {
            // Draws a blue right triangle with 5-unit legs and a thin black edge in the top-right
            // corner of target, and sets a tooltip with the date. A null target is ignored.
            if (target == null) return;

            double lengthPolygon = 5;

            Polygon myPolygon = new Polygon();
            myPolygon.Stroke = System.Windows.Media.Brushes.Black;
            myPolygon.Fill = System.Windows.Media.Brushes.Blue;
            myPolygon.StrokeThickness = 0.2;

            Point p1 = new Point(0, 0);
            Point p2 = new Point(-lengthPolygon, 0);
            Point p3 = new Point(0, lengthPolygon);

            PointCollection myPointCollection = new PointCollection();
            myPointCollection.Add(p1);
            myPointCollection.Add(p2);
            myPointCollection.Add(p3);
            myPolygon.Points = myPointCollection;

            // Hit testing and focus are off so clicks and tabbing reach the text box underneath.
            myPolygon.IsHitTestVisible = false;
            myPolygon.Focusable = false;

            // The target is expected to sit directly in a Canvas, because the marker is added to
            // its parent and positioned with Canvas coordinates.
            Canvas tempCanvas = target.Parent as Canvas;

            tempCanvas.Children.Add(myPolygon);

            // RemoveDateNotification finds markers by this name.
            myPolygon.Name = "DateNotification";

            double offset = 1.0;
            Canvas.SetTop(myPolygon, Canvas.GetTop(target) + offset);
            // The points run left and down from the origin, and the origin sits 1 inside the box's
            // right and top edges. A box at left 100 with width 80 puts the triangle between x 174
            // and 179.
            Canvas.SetLeft(myPolygon, Canvas.GetLeft(target) + target.Width - offset);

            target.ToolTip = "Transaktionsdatum: " + CoreCommonTypes.Date.DateWithHyphen(date);

            tempCanvas.UpdateLayout();
        }

        /// <summary>
        /// Walks every control under the page's Canvas. It clears the tooltip on each TextBox, not
        /// only the date rows, and removes each DateNotification polygon from its parent Canvas.
        /// Removing children inside the loop works because the loop walks the separate list filled
        /// by GetAllControls.
        /// </summary>
        public void RemoveDateNotification()
        {
            List<object> controls = new List<object>();
            MainCore.GetAllControls(Canvas, ref controls);

            for (int i = 0; i < controls.Count; i++)
            {
                // The GetType comparison matches exact types only, so subclasses of TextBox or
                // Polygon are skipped.
                if (controls[i].GetType() == typeof(TextBox))
                {
                    TextBox teb = controls[i] as TextBox;
                    teb.ToolTip = null;
                }
                if (controls[i].GetType() == typeof(Polygon))
                {
                    Polygon pol = controls[i] as Polygon;
                    if (pol.Name == "DateNotification" && pol.Parent.GetType() == typeof(Canvas))
                    {
                        Canvas tempCanvas = pol.Parent as Canvas;
                        tempCanvas.Children.Remove(pol);
                    }
                }
            }
            controls.Clear();
        }

        /// <summary>
        /// Opens the form behind each of the three hyperlinks. 225000900 and 225000902 open P_1 at
        /// the fields of 102000042 and 102000057 without linking. 225000901 resolves its form from
        /// its hyperlink text, opens it at 228000001, and links that form to this instance.
        /// </summary>
        public override int ProcessLeftButtonClicked(long controlNo)
        {
            base.ProcessLeftButtonClicked(controlNo);

            switch (controlNo)
            {
                case 225000900L:
                case 225000901L:
                case 225000902L:
                    {
                        string formText = GetHyperlinkText(controlNo);
                        long controlNoToShow = 0;

                        bool copyLinkInfo = true;

                        switch (controlNo)
                        {

                            case 225000900L:
                                formText = "P_1";
                                controlNoToShow = 102000042;
                                copyLinkInfo = false;
                                break;
                            case 225000902L:
                                formText = "P_1";
                                controlNoToShow = 102000057;
                                copyLinkInfo = false;
                                break;
                            default:
                                controlNoToShow = 228000001;
                                break;
                        }

                        long formNo = GetFormNoFromHyperlinkText(formText);
                        // The target instance defaults to the first free one. For an existing form
                        // that isn't a main form, the instance already linked to this one is
                        // reused; failing that, a multiple form whose first free number is above 1
                        // opens at its first instance.
                        long toMultNo = GetFirstFreeMultNoInForm(formNo);

                        Form currentForm = FormModel.GetForm(this.FormNo, MultNo);

                        bool formExist = FormExist(formNo);

                        if (formExist && ApplicationInfo.FormInfo.IsMainForm(formNo) == false)
                        {
                            if (FormModel.GetFirstFormLinkedToForm(formNo, currentForm) != null)
                                toMultNo = FormModel.GetFirstFormLinkedToForm(formNo, currentForm).MultNo;
                            else if (ApplicationInfo.FormInfo.IsMultiple(formNo) && toMultNo > 1) //you have already copied link info and want to be able to enter new values in the new form
                                toMultNo = GetFirstMultNoInForm(formNo);
                        }

                        WinSkattMain.Instance.ShowForm(formNo, 0, MainForm.ControlNoToFieldNo(controlNoToShow), toMultNo);
                        // The target's links are cleared with RemoveAllLinks before this instance
                        // is added as its link.
                        if (copyLinkInfo)
                        {
                            Form toForm = FormModel.GetForm(formNo, toMultNo);
                            toForm.RemoveAllLinks();
                            toForm.AddLink(currentForm);
                        }
                    }
                    break;
                default:
                    break;

            }

            return 0;
        }

        //------------------------------------------------------------------------------------
        // other process i.e changed and click events
        //------------------------------------------------------------------------------------
        public void ProcessOneRowPage1(long controlNo) //now for page 1
        {
            // Recomputes one row given its +6 control. Unless the user set +3, it becomes
            // CTMath.MaxValue of itself and 20 % of +2. The difference +2 − +3 is then rounded
            // down into +5 through PosValue and into +6 through AbsNegValue. A negative +3 always
            // returns to automatic, and a zero counts as user-set only when IsShowZero holds. For
            // example, 10000 in +2 gives a candidate of 0.20 × 10000 = 2000 for +3.
            if (GetField(controlNo - 3) < 0)
                SetUserChangedField(controlNo - 3, false);
            if (GetField(controlNo - 3) == 0)
                if (IsShowZero(controlNo - 3))
                    SetUserChangedField(controlNo - 3, true);
                else
                    SetUserChangedField(controlNo - 3, false);
            if (IsUserChangedField(controlNo - 3) == false)
                SetField(controlNo - 3, CoreCommonTypes.CTMath.MaxValue(GetField(controlNo - 3), GetField(controlNo - 4) * 0.20));
            double value = GetField(controlNo - 4) - GetField(controlNo - 3);
            SetField(controlNo - 1, CoreCommonTypes.CTMath.RoundDown(CoreCommonTypes.CTMath.PosValue(value)));
            SetField(controlNo, CoreCommonTypes.CTMath.RoundDown(CoreCommonTypes.CTMath.AbsNegValue(value)));
        }

        //----------------------------------------------------------------------------------------------------------
        //Make K4 from transactions
        public override void MakeK4FromTransactions()
        {
            // Deletes every instance of form 225, always taking the highest number, and removes
            // the worksheet tab of each instance above 1. The loop ends when GetLastMultNoInForm
            // returns 0.
            multNo = WinSkattMain.Instance.AnyForm.GetLastMultNoInForm(225);
            while (multNo != 0)
            {
                WinSkattMain.Instance.DeleteForm(225, multNo);
                if (multNo > 1)
                    WinSkattMain.Instance.DeleteTabItemToWorksheet(225, multNo);
                multNo = WinSkattMain.Instance.AnyForm.GetLastMultNoInForm(225);
            }

            multNo = 1;

            WinSkattMain.Instance.CreateForm(225, multNo, false);

            // Section A has nine rows (225000008 to 225000064, step 7) and sections C and D seven
            // each. These bounds must match the wrap values inside the SetToSection methods.
            startControlNoSectA = 225000008L;
            stopControlNoSectA = 225000064L;

            dateControlNoSectA = 225000160L;
            countSectA = 0;

            startControlNoSectC = 225005169L;
            stopControlNoSectC = 225005211L;

            startControlNoSectD = 225005278L;
            stopControlNoSectD = 225005320L;

            IsSectionA = false;
            IsSectionC = false;
            IsSectionD = false;

            // Each transaction is classified by column 10: C if IsToSetOnK4PartC holds, else D if
            // IsToSetOnK4PartD holds, else A. Only transactions whose column 0 date passes
            // IsWitinRakenYear are written.
            DataTable dt = Specifikation.GetAllSortedTransactions("");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                IsSectionA = false;
                IsSectionC = false;
                IsSectionD = false;

                DataRow dr = dt.Rows[i];

                if (IsToSetOnK4PartC(dr[10].ToString()) == true)
                {
                    IsSectionC = true;
                }
                else if (IsToSetOnK4PartD(dr[10].ToString()) == true)
                {
                    IsSectionD = true;
                }                
                else
                {
                    IsSectionA = true;
                }

                if (WinSkattMain.IsWitinRakenYear(dr[0].ToString()) == true)
                {
                    if (IsSectionA == true)
                    {
                        SetToSectionA(dr);
                    }
                    if (IsSectionC == true)
                    {
                        SetToSectionC(dr);
                    }
                    if (IsSectionD == true)
                    {
                        SetToSectionD(dr);
                    }
                }
            }

            // Tabs are recreated for the instances the section methods added along the way.
            WinSkattMain.Instance.RecreateTabItemsToWorksheet();
        }

        /// <summary>
        /// Writes one sale into the next section A row. Rows whose column 1 isn't exactly "Sälj"
        /// are ignored and leave the cursor where it is. +0 gets column 2 without hyphens, +1
        /// column 9, +2 the price GetFprisForShare returns for column 8, and +3 column 5 as given.
        /// The result FPRIS − |column 5| goes to +5 when positive, or as a positive number to +6
        /// when negative, with the other set to 0; a price of 12000 with −9000 in column 5 puts
        /// 3000 in +5.
        /// </summary>
        private void SetToSectionA(DataRow row)
        {
            multNo = multNoSectA;

            if (row[1].ToString() == "Sälj")
            {
                double FPRIS = WinSkattMain.Instance.GetFprisForShare(row[8].ToString(),false);
                // Double.Parse throws when column 5 isn't a number in the current culture.
                double gainOrLoss = FPRIS - Math.Abs(Double.Parse(row[5].ToString()));
                SetField(startControlNoSectA, row[2].ToString().Replace("-", ""), multNo);
                SetField(startControlNoSectA + 1, row[9].ToString(), multNo);

                SetField(startControlNoSectA + 2, FPRIS, multNo);
                SetField(startControlNoSectA + 3, row[5].ToString(), multNo);
                if (gainOrLoss > 0)
                {
                    SetField(startControlNoSectA + 5, Math.Abs(gainOrLoss), multNo);
                    SetField(startControlNoSectA + 6, 0, multNo);
                }
                if (gainOrLoss < 0)
                {
                    SetField(startControlNoSectA + 5, 0, multNo);
                    SetField(startControlNoSectA + 6, Math.Abs(gainOrLoss), multNo);
                }
                if (gainOrLoss == 0)
                {
                    SetField(startControlNoSectA + 5, 0, multNo);
                    SetField(startControlNoSectA + 6, 0, multNo);
                }

                // The date goes to the date control of the row just filled, using countSectA as
                // the row index.
                SetField(dateControlNoSectA + countSectA, Date.DateWithHyphen(row[0].ToString()), multNo);
                countSectA++;

                // After the ninth row the cursor wraps and a new instance is created, so the tenth
                // sale lands in row one of instance 2.
                if (startControlNoSectA == stopControlNoSectA)
                {
                    startControlNoSectA = 225000008;
                    multNo++;
                    multNoSectA++;
                    WinSkattMain.Instance.CreateForm(225, multNo);
                    countSectA = 0;
                }
                else
                {
                    startControlNoSectA += 7;
                }
            }
        }

        /// <summary>
        /// Works like SetToSectionA for section C, but these rows hold the date themselves at +2,
        /// so the price goes to +3 and column 5 to +4. No separate date control or row count is
        /// kept.
        /// </summary>
        private void SetToSectionC(DataRow row)
        {
            multNo = multNoSectC;

            if (row[1].ToString() == "Sälj")
            {
                double FPRIS = WinSkattMain.Instance.GetFprisForShare(row[8].ToString(),false);
                double gainOrLoss = FPRIS - Math.Abs(Double.Parse(row[5].ToString()));
                SetField(startControlNoSectC, row[2].ToString().Replace("-", ""), multNo);
                SetField(startControlNoSectC + 1, row[9].ToString(), multNo);
                SetField(startControlNoSectC + 2, Date.DateWithHyphen(row[0].ToString()), multNo);
                SetField(startControlNoSectC + 3, FPRIS, multNo);
                SetField(startControlNoSectC + 4, row[5].ToString(), multNo);
                if (gainOrLoss > 0)
                {
                    SetField(startControlNoSectC + 5, Math.Abs(gainOrLoss), multNo);
                    SetField(startControlNoSectC + 6, 0, multNo);
                }
                if (gainOrLoss < 0)
                {
                    SetField(startControlNoSectC + 5, 0, multNo);
                    SetField(startControlNoSectC + 6, Math.Abs(gainOrLoss), multNo);
                }
                if (gainOrLoss == 0)
                {
                    SetField(startControlNoSectC + 5, 0, multNo);
                    SetField(startControlNoSectC + 6, 0, multNo);
                }

                // After the seventh row the counter moves on, the instance with the new number is
                // created, and the cursor wraps to 225005169.
                if (startControlNoSectC == stopControlNoSectC)
                {
                    startControlNoSectC = 225005169;
                    multNoSectC++;
                    multNo++;
                    WinSkattMain.Instance.CreateForm(225, multNo);
                }
                else
                {
                    startControlNoSectC += 7;
                }
            }
        }

        /// <summary>
        /// Mirrors SetToSectionC for section D rows 225005278 to 225005320, with its own instance
        /// counter.
        /// </summary>
        private void SetToSectionD(DataRow row)
        {
            multNo = multNoSectD;

            if (row[1].ToString() == "Sälj")
            {
                double FPRIS = WinSkattMain.Instance.GetFprisForShare(row[8].ToString(),false);
                double gainOrLoss = FPRIS - Math.Abs(Double.Parse(row[5].ToString()));
                SetField(startControlNoSectD, row[2].ToString().Replace("-", ""), multNo);
                SetField(startControlNoSectD + 1, row[9].ToString(), multNo);
                SetField(startControlNoSectD + 2, Date.DateWithHyphen(row[0].ToString()), multNo);
                SetField(startControlNoSectD + 3, FPRIS, multNo);
                SetField(startControlNoSectD + 4, row[5].ToString(), multNo);
                if (gainOrLoss > 0)
                {
                    SetField(startControlNoSectD + 5, Math.Abs(gainOrLoss), multNo);
                    SetField(startControlNoSectD + 6, 0, multNo);
                }
                if (gainOrLoss < 0)
                {
                    SetField(startControlNoSectD + 5, 0, multNo);
                    SetField(startControlNoSectD + 6, Math.Abs(gainOrLoss), multNo);
                }
                if (gainOrLoss == 0)
                {
                    SetField(startControlNoSectD + 5, 0, multNo);
                    SetField(startControlNoSectD + 6, 0, multNo);
                }

                // After the seventh row the counter moves on, a new instance is created, and the
                // cursor wraps to 225005278.
                if (startControlNoSectD == stopControlNoSectD)
                {
                    startControlNoSectD = 225005278;
                    multNoSectD++;
                    multNo++;
                    WinSkattMain.Instance.CreateForm(225, multNo);
                }
                else
                {
                    startControlNoSectD += 7;
                }
            }
        }
        
    }
}
