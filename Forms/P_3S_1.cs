/*
 * Drives a worksheet whose computed fields are filled from its own inputs and from linked forms.
 * PreProcessForm sets the paired checkboxes from AppData.IsDubblaTaxeringsAr, pulls values from
 * form 191, and then calls SumAll. ProcessControl keeps checkbox pairs exclusive and reruns SumAll
 * whenever one of the fields that SumAll reads is edited. SumAll first refreshes the locked totals
 * from linked forms 330, 525, 515 and 510. It then derives fields 202000025 and 202000033, splits
 * the signed correction into fields 202000040 and 202000041, and cascades to linked forms only
 * when either of those two totals changed.
 */
using System;
using WinSkattInfo;
using CommonWinSkattFunctions;
using WinSkattMainClass;
using CoreCommonTypes;
using CoreEventManager;
using CoreFormModel;
using System.Windows.Controls;
using WinSkattDialogs;
using System.Linq;

namespace Forms
{
    public class P_3S_1 : WinSkattFormWorksheet
    {
        public P_3S_1(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }

        // *********************************************************
        // Section: Events
        // *********************************************************
        #region Events

        public override int PreProcessForm()
        {
            //Base - Please leave as first
            base.PreProcessForm();

            //Set Double tax year according to selection in Beskrivning
            if (WinSkattMain.Instance.AppData.IsDubblaTaxeringsAr == null)
            {
                // IsDubblaTaxeringsAr is a nullable bool: null clears both boxes, true marks
                // 202000011 and false marks 202000012, so at most one box is marked.
                SetField(202000011, null);
                SetField(202000012, null);
            }
            else if (WinSkattMain.Instance.AppData.IsDubblaTaxeringsAr == true)
            {
                SetField(202000012, null);
                SetField(202000011, "X");
            }
            else
            {
                SetField(202000012, "X");
                SetField(202000011, null);
            }

            //Get fields from linked forms
            GetValuesFromLinkedForms();

            SumAll();

            return 0;
        }


        public override int PostProcessForm()
        {
            //Base - Please leave as first
            base.PostProcessForm();
            
            return 0;
        }


        public override int ProcessControl(long controlNo)
        {
            //Base - Please leave as first
            base.ProcessControl(controlNo);

            switch (controlNo)
            {
                case 202000011:
                case 202000012:
                    // The two controls are handed over as a pair, so ToggleCheckBoxStatusX can
                    // treat them together. DubblaTaxeringsYear then receives the X state of both
                    // boxes after the toggle.
                    ToggleCheckBoxStatusX(controlNo, 202000011, 202000012);
                    DubblaTaxeringsYear(GetXField(202000011), GetXField(202000012));
                    break;
                case 202000070:
                case 202000071:
                    ToggleCheckBoxStatusX(controlNo, 202000070, 202000071);
                    break;
                case 202000080:
                case 202000081:
                    ToggleCheckBoxStatusX(controlNo, 202000080, 202000081);
                    break;
                // Each field listed below is an input that SumAll reads, so editing any of them
                // recomputes the derived fields.
                case 202000005:
                case 202000006:
                case 202000020:
                case 202000021:
                case 202000022:
                case 202000023:
                case 202000024:
                case 202000025:
                case 202000026:
                case 202000027:
                case 202000028:
                case 202000029:
                case 202000030:
                case 202000032:
                case 202000035:
                case 202000105:
                case 202000917:
                    SumAll();
                    break;
            }
            return 0;
        }


        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            //Base - Please leave as first
            base.ProcessButtonClicked(controlNo);

            return 0;
        }


        #endregion // Events

        // *********************************************************
        // Section: Other functions
        // *********************************************************
        #region Other functions

        public override void SumAll()
        {
            // The totals are captured before recomputation so the comparison at the end can tell
            // whether linked forms need to be re-summed.
            double oldSumAvskBilFarg = GetField(202000040);
            double oldSumAvskBilFargSarskild = GetField(202000041);

            GetValuesFromAvskrivningBilagor();

            // A zero factor is replaced with a default. The formatted 1.188 keeps only its first
            // four characters, so it is truncated without rounding, for example "1.18" if it
            // formats as "1.188".
            if (GetField(202000005) == 0)
            {
                String defaultFactorText = FormatString.DoubleToString(1.188).Substring(0, 4);
                SetField(202000005, FormatString.StringToDouble(defaultFactorText));
            }

            //Beräkna antal dagar i räkenskapsåret
            string raknarYear = WinSkattMain.Instance.AppData.RakenAr;
            var year = WinSkattMain.Instance.AppData.RakenAr;

            // Only a 17-character RakenAr has its year read, taken from its first eight
            // characters. The comparison below is therefore reached only for that length.
            if (raknarYear.Length == 17)
            {
                year = year.Substring(0, 8);
                year = Date.GetYearFromFullDate(year);
            }

            // With no year, or a one-character year, the base rate applies without a year length.
            // For example, factor 1.18 and field 202000006 = 50 give 1.18 * 50 / 100 = 0.59.
            if (raknarYear.Length == 1 || raknarYear.Length == 0)
            {
                SetField(202000025, GetField(202000005) * (GetField(202000006) / 100));
            }
            else if ((raknarYear.Length == 17) && (FormatString.StringToLong(year) >= 2008))
            {
                // The same product is scaled by the account year length from
                // Date.GetExactAccountYearLength. Any other RakenAr length, or a year before 2008,
                // zeroes the field instead.
                double yearLength = Date.GetExactAccountYearLength(raknarYear, true);

                SetField(202000025, yearLength * GetField(202000005) * (GetField(202000006) / 100));
            }
            else
            {
                SetField(202000025, 0);
            }

            // For example, 250000 in field 202000105 gives 0.004 * 250000 = 1000, rounded down.
            SetField(202000033, CTMath.RoundDown(0.004 * GetField(202000105)));

            GetValuesFromAvskrivningBilagor();

            // The signed sum of all adjustments. Its positive part goes to 202000040 and its
            // negative part, as a magnitude, goes to 202000041.
            double correction = GetField(202000020) - GetField(202000021) - GetField(202000022) + GetField(202000023) - GetField(202000024) + GetField(202000025) + GetField(202000032) + GetField(202000033) + GetField(202000026) + GetField(202000027) - GetField(202000028) - GetField(202000029) + GetField(202000030);
            SetField(202000040, CTMath.PosValue(correction));
            SetField(202000041, CTMath.AbsNegValue(correction));

            // The rows for code 920 appear when either amount is non-zero. When both are zero they
            // are emptied and the amount is reset to 0.
            if (GetField(202000032) != 0 || GetField(202000035) != 0)
            {
                SetField(202000911, "I år deklarerad intäkt enligt kod 920");
                SetField(202000912, GetField(202000032));
            }
            else
            {
                SetField(202000911, "");
                SetField(202000912, 0);
            }

            if (GetField(202000035) != 0)
            {
                SetField(202000913, "Kvarvarande negativ justerad anskaffningsutgift");
                SetField(202000914, "som ska deklareras tax 2014-2020");
                // Remaining amount after this year's and last year's declared amounts. For
                // example, 100000 - (30000 + 20000) = 50000, passed through CTMath.PosValue.
                SetField(202000915, CTMath.PosValue((GetField(202000035) - (GetField(202000032) + GetField(202000917)))));
                SetField(202000916, "Förra årets deklarerade intäkt");
                // Field 202000917 is editable only while 202000035 is non-zero; otherwise it is
                // locked.
                SetReadOnlyOnControls(false, false, 202000917);
            }
            else
            {
                SetField(202000913, "");
                SetField(202000914, "");
                SetField(202000915, 0);
                SetField(202000916, "");
                SetReadOnlyOnControls(true, true, 202000917);
            }

            // Linked forms are re-summed only when a total actually changed, which avoids
            // cascading recomputation on every edit.
            if ((oldSumAvskBilFarg != GetField(202000040)) || (oldSumAvskBilFargSarskild != GetField(202000041)))
                SumLinkedForms(190, 202, false);
        }


        /// <summary>
        /// Each loop walks the multiples of one form with GetFirstMultNoInForm and
        /// GetNextMultNoInForm until 0 is returned. It adds only the multiples linked to form 202,
        /// multiple 1.
        /// </summary>
        public void GetValuesFromAvskrivningBilagor()
        {
            double anskaffningsAvdrag = 0;
            double anskaffningsUtgift = 0;
            bool linked = false;
            bool linkedLigg = false;

            // Forms 330, 515 and 510 all feed anskaffningsAvdrag and set linked. Form 525 feeds
            // anskaffningsUtgift, adding two fields per multiple.
            long mn = GetFirstMultNoInForm(330);
            while (mn != 0)
            {
                if (FormModel.IsLinkedTo(330, mn, 202, 1))
                {
                    linked = true;
                    anskaffningsAvdrag = anskaffningsAvdrag + GetField(330000173, mn);
                }
                mn = GetNextMultNoInForm(330, mn);
            }

            mn = GetFirstMultNoInForm(525);
            while (mn != 0)
            {
                if (FormModel.IsLinkedTo(525, mn, 202, 1))
                {
                    linkedLigg = true;
                    anskaffningsUtgift = anskaffningsUtgift + GetField(525000327, mn) + GetField(525005230, mn);
                }
                mn = GetNextMultNoInForm(525, mn);
            }

            //Servitut med ersätt.avdrag
            mn = GetFirstMultNoInForm(515);
            while (mn != 0)
            {
                if (FormModel.IsLinkedTo(515, mn, 202, 1))
                {
                    linked = true;
                    anskaffningsAvdrag = anskaffningsAvdrag + GetField(515000173, mn);
                }
                mn = GetNextMultNoInForm(515, mn);
            }

            //Ersättningsfond
            mn = GetFirstMultNoInForm(510);
            while (mn != 0)
            {
                if (FormModel.IsLinkedTo(510, mn, 202, 1))
                {
                    linked = true;
                    anskaffningsAvdrag = anskaffningsAvdrag + GetField(510000181, mn);
                }
                mn = GetNextMultNoInForm(510, mn);
            }

            // If any multiple was linked, the field is locked and overwritten with the sum, even
            // when the sum is 0. Otherwise it is unlocked and keeps whatever was typed.
            if (linked)
            {
                SetReadOnlyOnControl(202000060, true, true);
                SetField(202000060, anskaffningsAvdrag);
            }
            else
            {
                SetReadOnlyOnControl(202000060, false);
            }

            if (linkedLigg)
            {
                SetReadOnlyOnControl(202000061, true, true);
                SetField(202000061, anskaffningsUtgift);
            }
            else
            {
                SetReadOnlyOnControl(202000061, false);
            }
        }


        /// <summary>
        /// When form 191 is linked, fields 202000020 and 202000021 are locked and filled with sums
        /// over all connected 191 multiples. Otherwise they are unlocked and left as entered.
        /// </summary>
        public void GetValuesFromLinkedForms()
        {
            double sumAcc = 0;
            double sumAccL = 0;

            if (IsLinked(202, 191))
            {
                SetReadOnlyOnControls(true, true, 202000020, 202000021);
                //Beräkna totalt kostnadsbelopp

                sumAcc = sumAcc + SumFieldsOnAllConnectedMultiples(202, 191, 191005080);

                //Beräkna totalt invändigt värde

                sumAccL = sumAccL + SumFieldsOnAllConnectedMultiples(202, 191, 191005081);

                SetField(202000020, sumAcc);
                SetField(202000021, sumAccL);
            }
            else
            {
                SetReadOnlyOnControls(false, false, 202000020, 202000021);
            }
        }
        #endregion // Other functions
    }
}
