/*
 * Handles a grid of 27 transaction rows of eight controls each for shares of a security. The
 * columns hold the security id, a column checked with CheckDate, an action, a quantity, a running
 * share total, a value change, a running value total and value per share. ProcessControl checks or
 * corrects a cell by its column, then calls ProcessOneRow with that row's last control.
 * ProcessOneRow carries the row above's totals into UpdateOneRow and keeps walking down while the
 * security id stays the same. The action column gets a six-item context menu whose choice is
 * written back and reprocessed through ProcessControl.
 */
using System;
using Forms;
using CoreCommonTypes;
using CoreFormModel;
using CoreFormMode;
using CoreMainForm;
using CoreWarningManager;
using CommonWinSkattFunctions;
using CoreConversionManager;
using System.Data;
using CoreSharedResources.Dialogs;
using System.Globalization;



namespace Forms
{
    /// <summary>
    /// Beskattning av kapital för delägare i fåmansföretag som sålt andelar, P_BAA_2, 
    /// </summary>

    public class P_BAA_2 : P_BAA
    {
        /// <summary>
        /// Both numbers go straight to the P_BAA constructor; this class adds no state of its own.
        /// </summary>
        public P_BAA_2(long pageNo, long multNo)
            : base(pageNo, multNo) { }

        #region object functionality

        /// <summary>
        /// Pre ProcessForm
        /// </summary>
        public override int PreProcessForm()
        {
            // Base class:
            base.PreProcessForm();
            // Called before ProcessOneRow, so the recalculation starts from whatever UpdateIB
            // leaves in the fields.
            UpdateIB();
            // 545005008 is the first row's last control, so this recomputes the first row and each
            // following row with the same security id; rows further down that start a different id
            // are not touched here.
            ProcessOneRow (545005008);

            // Steps by 8 from the first row's action control (column 3) to the last row's, 27
            // controls in all, the same set that ProcessDynamicContextPopUpMenuItems and
            // ProcessRightMouseButtonDown handle.
            for (long controlNo = 545005003; controlNo <= 545005211; controlNo += 8)
            {
                this.InitializePopupMenu(controlNo);
            }

            // Returns success whatever the base call returned.
            return CoreExitCode.SUCCESS;
        }

        public override int PostProcessForm()
        {
            // Base class:
            base.PostProcessForm();
            // Runs after the base post-processing has finished.
            UpdateAnskaffVarde();

            return CoreExitCode.SUCCESS;
        }
       


        /// <summary>
        /// Runs the base handling first, then acts by the column of the edited control, where
        /// column 0 is a row's eighth control. Recalculations end in ProcessOneRow with the row's
        /// last control, which is controlNo plus eight minus the column.
        /// </summary>
        public override int ProcessControl(long controlNo)
        {
            base.ProcessControl(controlNo);
            long fieldNo = CoreMainForm.MainForm.ControlNoToFieldNo(controlNo);
            switch (controlNo)
            {
                // This control skips all row handling below.
                case 545005501:
                    return CoreExitCode.SUCCESS;
            }
            // The column comes from the field number while the offsets below are added to the
            // control number; the cases assume both give the same position within the row.
            long column = fieldNo % 8;
            if (column <= 7 && column >= 0)
            {
                switch (column)
                {
                    case 1:
                        #region
                        // Only rows after the first have a row above. Typing a double quote or
                        // plus sign copies the security id from the same column eight controls up,
                        // e.g. entering + in 545005017 copies 545005009.
                        if (controlNo > 545005008)
                        {
                            if (GetXField(controlNo, null) == "\"" || GetXField(controlNo, null) == "+")
                            {
                                SetField(controlNo, GetXField(controlNo - 8, null));
                            }
                        }
                        break;
                        #endregion
                    case 2:
                        #region
                        // Column 2 is handed to CheckDate with a second argument of 0; no
                        // recalculation follows.
                        CheckDate(controlNo, 0);

                        break;
                        #endregion
                    case 3:
                        #region
                        // An invalid action shows a warning and leaves the entry in place without
                        // recalculating; ValidAction compares case-insensitively.
                        if (!ValidAction(GetXField(controlNo,null)))
                        {
                            QuickMessage.Show("Felaktig händelse", QuickMessage.Image.Warning);
                            break;
                        }
                        // A lone K in either case is expanded to Köp, the form the sign checks in
                        // columns 4 and 6 compare against in upper case.
                        if (GetXField(controlNo, null).ToUpper(CultureInfo.InvariantCulture) == "K")
                        {
                            SetField(controlNo, "Köp");
                        }
                        
                        break;
                        #endregion
                    case 4:
                        #region
                        // "Köp" must be positive and "Försäljning" must be negative
                        #region
                        if (GetXField(controlNo - 1, null).ToUpper(CultureInfo.InvariantCulture) == "KÖP" && GetField(controlNo,null) < 0)
                        {
                            // The action one control to the left (column 3) decides the sign: Köp
                            // turns a negative quantity positive after a warning, e.g. -50 becomes
                            // 50. Other actions than Köp and Förs keep any sign.
                            QuickMessage.Show("Eftersom transaktionen är ett 'Köp' kommer WinSkatt att korrigera värdet så att det redovisas positivt.", QuickMessage.Image.Warning);
                            SetField(controlNo, CTMath.AbsValue(GetField(controlNo, null)));
                        }

                        // Förs negates a positive quantity, e.g. 50 becomes -50, which is the
                        // negative quantity IsSold needs to price the sale.
                        if (GetXField(controlNo - 1, null).ToUpper(CultureInfo.InvariantCulture) == "FÖRS" && GetField(controlNo, null) > 0)
                        {
                            QuickMessage.Show("Eftersom transaktionen är en 'Försäljning' kommer WinSkatt att korrigera värdet så att det redovisas negativt.", QuickMessage.Image.Warning);
                            SetField(controlNo, -GetField(controlNo, null));
                        }
                        #endregion
                        // +4 is this row's last control.
                        ProcessOneRow(controlNo + 4);

                        break;
                        #endregion
                    case 5:
                        #region
                        // Column 5 is a computed total, so an edit to it triggers a recalculation
                        // that overwrites it from the row above.
                        ProcessOneRow(controlNo + 3);
                        break;
                        #endregion

                    case 6:
                        #region
                        // "Köp" must be positive and "Försäljning" must be negative
                        #region
                        if (GetXField(controlNo - 3, null).ToUpper(CultureInfo.InvariantCulture) == "KÖP" && GetField(controlNo, null) < 0)
                        {
                            // Same sign rule as column 4, with the action three controls to the
                            // left; here it applies to column 6, which UpdateOneRow also fills for
                            // sales.
                            QuickMessage.Show("Eftersom transaktionen är ett 'Köp' kommer WinSkatt att korrigera värdet så att det redovisas positivt.", QuickMessage.Image.Warning);
                            SetField(controlNo, CTMath.AbsValue(GetField(controlNo, null)));
                        }

                        if (GetXField(controlNo - 3, null).ToUpper(CultureInfo.InvariantCulture) == "FÖRS" && GetField(controlNo, null) > 0)
                        {
                            QuickMessage.Show("Eftersom transaktionen är en 'Försäljning' kommer WinSkatt att korrigera värdet så att det redovisas negativt.", QuickMessage.Image.Warning);
                            SetField(controlNo, -GetField(controlNo, null));
                        }
                        #endregion
                        // +2 is this row's last control.
                        ProcessOneRow(controlNo + 2);

                        break;
                        #endregion
                    case 7:
                        #region
                        ProcessOneRow(controlNo + 1);
                        break;
                        #endregion
                    case 0:
                        #region
                        // Column 0 is already the row's last control.
                        ProcessOneRow(controlNo);
                        break;
                        #endregion
                }
            }
            return CoreExitCode.SUCCESS;
        }
         

        /// <summary>
        /// Calls the base button-click handling first. For the 27 action controls, choices 1 to 6
        /// follow the order of the menu built in ProcessDynamicContextPopUpMenuItems; other
        /// controls go to WinSkattFormWorksheet.
        /// </summary>
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            base.ProcessButtonClicked(controlNo);

            #region Handle context help
            switch (controlNo)
            {
                case 545005003:
                case 545005011:
                case 545005019:
                case 545005027:
                case 545005035:
                case 545005043:
                case 545005051:
                case 545005059:
                case 545005067:
                case 545005075:
                case 545005083:
                case 545005091:
                case 545005099:
                case 545005107:
                case 545005115:
                case 545005123:
                case 545005131:
                case 545005139:
                case 545005147:
                case 545005155:
                case 545005163:
                case 545005171:
                case 545005179:
                case 545005187:
                case 545005195:
                case 545005203:
                case 545005211:

                    // The chosen code is written and then run through ProcessControl, so
                    // ValidAction and the K expansion apply as if typed; a choice outside 1 to 6
                    // leaves the field unchanged.
                    switch (choice)
                    {
                        case 1:
                            this.SetField(controlNo, "IB");
                            this.ProcessControl(controlNo);
                            break;
                        case 2:
                            this.SetField(controlNo, "Köp");
                            this.ProcessControl(controlNo);
                            break;
                        case 3:
                            this.SetField(controlNo, "Förs");
                            this.ProcessControl(controlNo);
                            break;
                        case 4:
                            this.SetField(controlNo, "Split");
                            this.ProcessControl(controlNo);
                            break;
                        case 5:
                            this.SetField(controlNo, "N");
                            this.ProcessControl(controlNo);
                            break;
                        case 6:
                            this.SetField(controlNo, "F");
                            this.ProcessControl(controlNo);
                            break;
                       
               
                    }
                    break;

                default:
                    // A control outside the action column is handed to the shared worksheet
                    // handler together with this form.
                    WinSkattFormWorksheet.ProcessRightMouseButtonDown_External(controlNo, choice, this);
                    return CoreExitCode.SUCCESS;
            }
            #endregion

            return CoreExitCode.SUCCESS;
        }

        public override string[] ProcessDynamicContextPopUpMenuItems(long controlNo)
        {
            // Stays null for any control that is not an action control, so only those get items.
            string[] popUpItems = null;
            #region Handle Context help
            switch (controlNo)
            {
                case 545005003:
                case 545005011:
                case 545005019:
                case 545005027:
                case 545005035:
                case 545005043:
                case 545005051:
                case 545005059:
                case 545005067:
                case 545005075:
                case 545005083:
                case 545005091:
                case 545005099:
                case 545005107:
                case 545005115:
                case 545005123:
                case 545005131:
                case 545005139:
                case 545005147:
                case 545005155:
                case 545005163:
                case 545005171:
                case 545005179:
                case 545005187:
                case 545005195:
                case 545005203:
                case 545005211:

                    // Item order must match the choice numbers in ProcessRightMouseButtonDown:
                    // item 0 is choice 1 and writes IB, item 5 is choice 6 and writes F.
                    popUpItems = new string[6];
                    popUpItems[0] = "IB - Ingående balans";
                    popUpItems[1] = "Köp";
                    popUpItems[2] = "Förs - Försäljning";
                    popUpItems[3] = "Split";
                    popUpItems[4] = "N - Nyemission";
                    popUpItems[5] = "F - Fondemission";
                    break;
            #endregion
            }

            return popUpItems;             
        }
        /// <summary>
        /// Takes a row's last control. A row counts as a sale when its action is Förs, F or empty,
        /// its quantity (column 4) is negative and the share total carried from the row above is
        /// positive; the last test keeps UpdateOneRow from dividing by zero.
        /// </summary>
        public bool IsSold(long controlNo, double lastTotalNo)
        {
            // -5 is column 3 of the same row.
            string actionKey = GetXField(controlNo - 5, null).ToUpper(CultureInfo.InvariantCulture);
            
            if (actionKey == "FÖRS" || actionKey == "F" || actionKey.Length == 0 )
            {
                if (GetField(controlNo - 4,null) < 0 && lastTotalNo > 0)
                {
                    return true;

                }
                
            }
            return false;
        }

        /// <summary>
        /// controlNo must be a row's last control. The security id is in column 1 (-7). The previous
        /// row's security id is at -15, and its share total and value total are at -11 and -9. Rows with
        /// no security id are not recalculated.
        /// </summary>
        public void ProcessOneRow(long controlNo)
        {
            string comparationMarker;
            // Column 1 of this row; an empty id leaves every row untouched.
            string securityId = this.GetXField(controlNo - 7, null);

                // Zero unless the row above has the same id, so a new id's first row starts from
                // nothing.
                double lastTotalNo = 0;
                double lastTotalKr = 0;

            // First and last rows' last controls, with 27 rows of 8 controls from one to the
            // other.
            long startRow = 545005008;
            long lastRow = 545005216;
                if (securityId.Length != 0)
            {
                if (controlNo > startRow)
                {
                    // Totals carry over only when the row above belongs to the same security id.
                    // Otherwise the row starts again from zero.
                    comparationMarker = GetXField(controlNo - 15, null);
                    
                    if (comparationMarker == securityId)
                    {
                        // -11 and -9 are the row above's share total (column 5) and value total
                        // (column 7).
                        lastTotalNo = GetField(controlNo - 11, null);
                        lastTotalKr = GetField(controlNo - 9,null);
                    }
                }
                    // This row is computed first, so the next row reads freshly written totals.
                    UpdateOneRow(controlNo, lastTotalNo, lastTotalKr);
                if (controlNo < lastRow)
                {
                    // The chain continues down through the consecutive rows of the same security id. It
                    // stops at the first row with a different security id.
                    controlNo += 8;
                    comparationMarker = GetXField(controlNo - 7, null);
                    
                    // Example: rows with id A ending at 545005016, 024 and 032 and id B at 040;
                    // starting at 016 updates 016, then 024 and 032 with the totals of the row
                    // above each, and stops on reaching 040.
                    while (comparationMarker == securityId && controlNo < lastRow)
                    {
                        lastTotalNo = GetField(controlNo - 11, null);
                        lastTotalKr = GetField(controlNo - 9, null);
                        UpdateOneRow(controlNo, lastTotalNo, lastTotalKr);
                        controlNo += 8;
                        comparationMarker = GetXField(controlNo - 7, null);
                    }
                }

                // lastRow is the last row's final control. The loop above stops before it, so
                // that row is handled separately.
                if (controlNo == lastRow && GetXField(controlNo - 7, null) == securityId && GetXField(controlNo - 15, null) == securityId)
                {
                    // The loop may stop on reaching lastRow without testing its id, so both ids
                    // are checked here before carrying the row above's totals.
                    lastTotalNo = GetField(controlNo - 11, null);
                    lastTotalKr = GetField(controlNo - 9, null);
                    UpdateOneRow(controlNo, lastTotalNo, lastTotalKr);
                }

            }
        }

        /// <summary>
        /// Fills columns 5 to 8 of one row from the carried totals. Example: carried 100 shares and
        /// 5000 kr, action Förs, quantity -20: column 5 becomes 80, column 6 becomes 5000 / 100 ×
        /// -20 = -1000 after CTMath.RoundDown, column 7 becomes 4000 and column 8 4000 / 80 = 50.
        /// </summary>
        public void UpdateOneRow(long controlNo, double lastTotalNo, double lastTotalKr)
        //             AndelarAntal   Transaction    Försäljnings-värde    Andelars
        //              Total             Köp            i N/kr                pos Vinst
        {
            // Column 5 is the running share total, passed through CTMath.PosValue.
            SetField(controlNo - 3, CTMath.PosValue(lastTotalNo + GetField(controlNo - 4,null)));

            // Column 6 is overwritten only for a sale; for other actions it keeps the value
            // entered.
            if (IsSold(controlNo, lastTotalNo) )
            {
                SetField(controlNo - 2, CTMath.RoundDown(lastTotalKr / lastTotalNo * GetField(controlNo - 4,null))); 
                // Divide total acquisition price 
                // by total number of stock
                // and multiply by row stock sold at negative value
            }
            // Column 7 adds this row's column 6, computed or entered, to the carried value total.
            SetField(controlNo - 1, CTMath.PosValue(lastTotalKr + GetField(controlNo - 2,null)));
            // A share total of zero or below sets column 8 to 0 instead of dividing.
            if (GetField(controlNo - 3,null) > 0)
            {
                SetField(controlNo, CTMath.PosValue(GetField(controlNo - 1,null) / GetField(controlNo - 3,null)));
            }
            else
            {
                SetField(controlNo, 0);
            }

        }

        /// <summary>
        /// Returns true for K, Köp, F, Förs, IB, Split, N and an empty string, compared after
        /// invariant upper-casing, so köp and KÖP both pass; anything else is rejected.
        /// </summary>
        public static bool ValidAction(string s)
            //
            // Denna funktion undersöker om en viss 
            // händelse för andelen är giltig
            //
        {
            s = s.ToUpper(CultureInfo.InvariantCulture);
            if (s == "K" || s == "KÖP" || s == "F" || s == "FÖRS")
            {
                return true;
            }
            else if (s == "IB" || s == "SPLIT" || s == "N" || s == "F" || s.Length == 0)
            {
                return true;
            }
            return false;
        }
        #endregion

    } // Class
}
