/*
 * Keeps a ledger of up to 27 transaction rows of eight controls each, ending at controls
 * 547005008, 547005016, ... 547005216. Each row holds an identifier, a date, an action, a quantity
 * change, a running quantity, an amount change, a running amount and an average. Editing any
 * column routes through ProcessControl to ProcessOneRow on the row's last control. ProcessOneRow
 * then carries the running quantity and amount forward through the following rows that share the
 * same identifier, using UpdateOneRow for each row. For a sale, UpdateOneRow uses IsSold to price
 * the amount change at the previous average, and ValidAction restricts which action codes are
 * accepted.
 */
namespace Forms
{
    using CoreCommonTypes;
    using CoreFormModel;
    using CoreMainForm;
    using CoreSharedResources.Dialogs;
    using System;
    using System.Globalization;

    /// <summary>
    /// For a row ending at control R: R-7 is the identifier, R-6 the date, R-5 the action, R-4 the
    /// quantity change, R-3 the running quantity, R-2 the amount change, R-1 the running amount and
    /// R the average per unit.
    /// </summary>
    public class P_BAAB_2 : P_BAAB
    {
        public P_BAAB_2(long pageNo, long multNo) : base(pageNo, multNo)
        {
        }

        public override int PreProcessForm()
        {
            base.PreProcessForm();

            // Context menu
            long stepSize = -8;
            long controlNoEnd = 27;
            string[] menuItems = ToArray<string>("Infoga rad", "Ta bort rad");
            long[] menuControlNos = { 547005216, 547005215, 547005214, 547005213, 547005212, 547005211, 547005210, 547005209 };

            InitializePopupMenu(stepSize, controlNoEnd, menuItems, menuControlNos);

            // UpdateIB runs first. ProcessOneRow(547005008) then recalculates the run that begins
            // at the first row, and it stops at the first row whose identifier differs.
            UpdateIB();

            ProcessOneRow(547005008);

            // Attaches the action menu to the action control of each of the 27 rows, 547005003
            // through 547005211, which is each row's end minus 5.
            long i = 547005003;
            while (i <= 547005211)
            {
                InitializePopupMenu(i);
                i += 8;
            }
            return 0;
        }

        /// <summary>
        /// UpdateAnskaffVarde runs after the base post-processing.
        /// </summary>
        public override int PostProcessForm()
        {
            base.PostProcessForm();
            UpdateAnskaffVarde();
            return 0;
        }

        public override int ProcessControl(long controlNo)
        {
            base.ProcessControl(controlNo);
            // Control 547005501 gets its base handling but no row recalculation.
            if (controlNo == 547005501L)
            {
                return 0;
            }

            // The column comes from the field number rather than the control number, and column 0
            // is a row's last control. The lower bound check matters because a C# remainder keeps
            // the sign of a negative dividend.
            long fieldNo = CoreMainForm.MainForm.ControlNoToFieldNo(controlNo);
            long column = fieldNo % 8;
            if ((column <= 7L) && (column >= 0L))
            {
                switch (((int)column))
                {
                    case 1:
                        // The first row's identifier is control 547005001, which is excluded here,
                        // so a ditto mark on it has no row above to copy from. Later rows copy the
                        // identifier 8 controls back.
                        if (controlNo > 547005008)
                        {
                            string value = base.GetXField(controlNo, null);
                            if ((value == "\"") || (value == "+"))
                            {
                                base.SetField(controlNo, base.GetXField(controlNo - 8L, null));
                            }
                        }
                        break;
                    case 2:
                        base.CheckDate(controlNo, 0L);
                        break;
                    case 3:
                        // An unknown code triggers an "invalid event" message and is left as
                        // typed. A single K, in either case, is expanded to Köp. This column does
                        // not recompute the row.
                        if (!ValidAction(base.GetXField(controlNo, null)))
                        {
                            QuickMessage.Show("Felaktig händelse", QuickMessage.Image.Exclamation);
                            break;
                        }
                        if (base.GetXField(controlNo, null).ToUpper(CultureInfo.InvariantCulture) == "K")
                        {
                            base.SetField(controlNo, "Köp");
                        }
                        break;
                    case 4:
                        // Forces the sign of the quantity change from the action two columns to
                        // the left: Köp makes it positive and Förs makes it negative. For example,
                        // -10 on a Köp row becomes 10. The row's last control is 4 ahead.
                        if ((base.GetXField(controlNo - 1L, null).ToUpper(CultureInfo.InvariantCulture) == "KÖP") && (base.GetField(controlNo) < 0d))
                        {
                            QuickMessage.Show("Eftersom transaktionen är ett 'Köp' kommer WinSkatt att korrigera värdet så att det redovisas positivt.", QuickMessage.Image.Exclamation);
                            base.SetField(controlNo, CTMath.AbsValue(base.GetField(controlNo)));
                        }
                        if ((base.GetXField(controlNo - 1L, null).ToUpper(CultureInfo.InvariantCulture) == "FÖRS") && (base.GetField(controlNo) > 0d))
                        {
                            QuickMessage.Show("Eftersom transaktionen är en 'Försäljning' kommer WinSkatt att korrigera värdet så att det redovisas negativt.", QuickMessage.Image.Exclamation);
                            base.SetField(controlNo, -base.GetField(controlNo));
                        }
                        this.ProcessOneRow(controlNo + 4L);
                        break;
                    case 5:
                        this.ProcessOneRow(controlNo + 3L);
                        break;
                    case 6:
                        // Applies the same sign rule to the amount change, reading the action 3
                        // controls back. The row's last control is 2 ahead.
                        if ((base.GetXField(controlNo - 3L, null).ToUpper(CultureInfo.InvariantCulture) == "KÖP") && (base.GetField(controlNo) < 0d))
                        {
                            QuickMessage.Show("Eftersom transaktionen är ett 'Köp' kommer WinSkatt att korrigera värdet så att det redovisas positivt.", QuickMessage.Image.Exclamation);
                            base.SetField(controlNo, CTMath.AbsValue(base.GetField(controlNo)));
                        }
                        if ((base.GetXField(controlNo - 3L, null).ToUpper(CultureInfo.InvariantCulture) == "FÖRS") && (base.GetField(controlNo) > 0d))
                        {
                            QuickMessage.Show("Eftersom transaktionen är en 'Försäljning' kommer WinSkatt att korrigera värdet så att det redovisas negativt.", QuickMessage.Image.Exclamation);
                            base.SetField(controlNo, -base.GetField(controlNo));
                        }
                        this.ProcessOneRow(controlNo + 2L);
                        break;
                    case 7:
                        this.ProcessOneRow(controlNo + 1L);
                        break;
                    case 0:
                        this.ProcessOneRow(controlNo);
                        break;
                    default:
                        break;
                }
            }
            return 0;
        }

        /// <summary>
        /// Choices 1 to 6 follow the order of the items in ProcessDynamicContextPopUpMenuItems: IB,
        /// Köp, Förs, Split, N and F. ProcessControl then validates the stored code through its
        /// action column. Other controls go to the shared worksheet handler.
        /// </summary>
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            base.ProcessButtonClicked(controlNo);
            switch (controlNo)
            {
                case 547005003L:
                case 547005011L:
                case 547005019L:
                case 547005027L:
                case 547005035L:
                case 547005043L:
                case 547005051L:
                case 547005059L:
                case 547005067L:
                case 547005075L:
                case 547005083L:
                case 547005091L:
                case 547005099L:
                case 547005107L:
                case 547005115L:
                case 547005123L:
                case 547005131L:
                case 547005139L:
                case 547005147L:
                case 547005155L:
                case 547005163L:
                case 547005171L:
                case 547005179L:
                case 547005187L:
                case 547005195L:
                case 547005203L:
                case 547005211L:
                    switch (choice)
                    {
                        case 1L:
                            base.SetField(controlNo, "IB");
                            this.ProcessControl(controlNo);
                            break;
                        case 2L:
                            base.SetField(controlNo, "Köp");
                            this.ProcessControl(controlNo);
                            break;
                        case 3L:
                            base.SetField(controlNo, "Förs");
                            this.ProcessControl(controlNo);
                            break;
                        case 4L:
                            base.SetField(controlNo, "Split");
                            this.ProcessControl(controlNo);
                            break;
                        case 5L:
                            base.SetField(controlNo, "N");
                            this.ProcessControl(controlNo);
                            break;
                        case 6L:
                            base.SetField(controlNo, "F");
                            this.ProcessControl(controlNo);
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    CommonWinSkattFunctions.WinSkattFormWorksheet.ProcessRightMouseButtonDown_External(controlNo, choice, this);
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Returns the six action items for the 27 action controls and null for any other control.
        /// </summary>
        public override string[] ProcessDynamicContextPopUpMenuItems(long controlNo)
        {
            string[] popUpItems = null;
            switch (controlNo)
            {
                case 547005003L:
                case 547005011L:
                case 547005019L:
                case 547005027L:
                case 547005035L:
                case 547005043L:
                case 547005051L:
                case 547005059L:
                case 547005067L:
                case 547005075L:
                case 547005083L:
                case 547005091L:
                case 547005099L:
                case 547005107L:
                case 547005115L:
                case 547005123L:
                case 547005131L:
                case 547005139L:
                case 547005147L:
                case 547005155L:
                case 547005163L:
                case 547005171L:
                case 547005179L:
                case 547005187L:
                case 547005195L:
                case 547005203L:
                case 547005211L:
                    popUpItems = new string[]
                    {
                        "IB - Ingående balans",
                        "Köp",
                        "Förs - Försäljning",
                        "Split",
                        "N - Nyemission",
                        "F - Fondemission"
                    };
                    break;
                default:
                    break;
            }
            return popUpItems;
        }

        /// <summary>
        /// Takes a row's last control. An empty identifier leaves everything unchanged. A row whose
        /// identifier matches the row above starts from that row's running quantity (R-11) and
        /// running amount (R-9); any other row starts from zero. After that row, each following row
        /// with the same identifier is updated from its predecessor until the identifier changes.
        /// </summary>
        public void ProcessOneRow(long controlNo)
        {
            double lastTotalNo = 0d;
            double lastTotalKr = 0d;
            long firstControlNo = 547005008;
            long lastControlNo = 547005216;
            string securityId = base.GetXField(controlNo - 7L, null);
            if (securityId.Length != 0)
            {
                if (controlNo > firstControlNo)
                {
                    string lastSecurityId = base.GetXField(controlNo - 15L, null);
                    if (lastSecurityId == securityId)
                    {
                        lastTotalNo = base.GetField(controlNo - 11);
                        lastTotalKr = base.GetField(controlNo - 9);
                    }
                }
                this.UpdateOneRow(controlNo, lastTotalNo, lastTotalKr);
                if (controlNo < lastControlNo)
                {
                    controlNo += 8;
                    // The loop stops before 547005216, so the last row is handled separately
                    // below. It is updated only when both it and the row before it carry this
                    // identifier.
                    for (string nextSecurityId = base.GetXField(controlNo - 7L, null);
                         (nextSecurityId == securityId) && (controlNo < lastControlNo);
                         nextSecurityId = base.GetXField(controlNo - 7L, null))
                    {
                        lastTotalNo = base.GetField(controlNo - 11);
                        lastTotalKr = base.GetField(controlNo - 9);
                        this.UpdateOneRow(controlNo, lastTotalNo, lastTotalKr);
                        controlNo += 8;
                    }
                }
                if ((controlNo == lastControlNo) && (base.GetXField(controlNo - 7L, null) == securityId) && (base.GetXField(controlNo - 15L, null) == securityId))
                {
                    lastTotalNo = base.GetField(controlNo - 11);
                    lastTotalKr = base.GetField(controlNo - 9);
                    this.UpdateOneRow(controlNo, lastTotalNo, lastTotalKr);
                }
            }
        }

        /// <summary>
        /// Running quantity = previous quantity + change. On a sale the amount change is recomputed
        /// as previous average × quantity change. Example: with 100 units worth 5000 and a change
        /// of -20, the amount becomes 50 × -20 = -1000 before CTMath.RoundDown, the running amount
        /// 4000, the running quantity 80 and the average 50.
        /// </summary>
        public void UpdateOneRow(long controlNo, double lastTotalNo, double lastTotalKr)
        {
            base.SetField(controlNo - 3L, CTMath.PosValue(lastTotalNo + base.GetField(controlNo - 4)));
            if (this.IsSold(controlNo, lastTotalNo))
            {
                base.SetField(controlNo - 2L, CTMath.RoundDown((lastTotalKr / lastTotalNo) * base.GetField(controlNo - 4)));
            }
            base.SetField(controlNo - 1L, CTMath.PosValue(lastTotalKr + base.GetField(controlNo - 2)));
            // A zero or negative running quantity sets the average to 0 instead of dividing.
            if (base.GetField(controlNo - 3) > 0d)
            {
                base.SetField(controlNo, CTMath.PosValue(base.GetField(controlNo - 1) / base.GetField(controlNo - 3)));
            }
            else
            {
                base.SetField(controlNo, 0);
            }
        }

        /// <summary>
        /// Accepts K, KÖP, F, FÖRS, IB, SPLIT, N and an empty string, with case ignored through
        /// invariant upper-casing. Any other text is rejected.
        /// </summary>
        public bool ValidAction(string s)
        {
            s = s.ToUpper(CultureInfo.InvariantCulture);
            if (((s != "K") && (s != "KÖP")) && ((s != "F") && (s != "FÖRS")))
            {
                if (((s != "IB") && (s != "SPLIT")) && ((s != "N") && (s != "F")) && (s.Length != 0))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Counts a row as a sale when its action is FÖRS, F or empty, its quantity change is
        /// negative and the previous running quantity is positive. The last condition also keeps
        /// UpdateOneRow from dividing by zero.
        /// </summary>
        public bool IsSold(long controlNo, double lastTotalNo)
        {
            string action = base.GetXField(controlNo - 5L, null).ToUpper(CultureInfo.InvariantCulture);
            if (((action == "FÖRS") || (action == "F")) || (action.Length == 0))
            {
                if ((base.GetField(controlNo - 4) < 0d) && (lastTotalNo > 0d))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
