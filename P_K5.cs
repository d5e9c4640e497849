/*
 * Base for the K5 worksheet pages. SumAll computes a net amount from the page-1 acquisition and
 * expense fields, scales it by the percentage in 180000030, and derives 180000070 and 180000071
 * from it. It then always calls UpdatePage2, which fills the page-2 block chosen by the check
 * boxes 180000045 and 180000046. That block may search the form 240 multiples for a matching
 * description and clamps the entered 180005066 with warning dialogs. Linked form 102 is resummed
 * only when key results changed or the caller asks. GetTxt maps a one-letter code to a word.
 */
using System;
using WinSkattMainClass;
using CoreCommonTypes;

public class P_K5:CommonWinSkattFunctions.WinSkattFormWorksheet
{
    public P_K5(long pageNo, long multNo) : base(pageNo, multNo) { }
    /// <summary>
    /// A single letter is upper-cased with the invariant culture, so "n" and "N" both give
    /// "Nybyggnad". An unmapped letter, an empty text or any longer text is returned unchanged.
    /// </summary>
    public string GetTxt(long controlNo)
    {
        string typStr  = "";
        string retVal = GetXField(controlNo);
        if (retVal.Length == 1)
        {
            typStr = retVal.Substring(0,1).ToUpper(System.Globalization.CultureInfo.InvariantCulture);
            switch (typStr)
            {
                case "N": return "Nybyggnad";
                case "T": return "Tillbyggnad";
                case "O": return "Ombyggnad";
                case "V": return "Värdehöjande reparationer";
                case "U": return "Underhåll";
            }
        }
        return retVal;
    }

    public override void SumAll()
    {
         // The old values are read first so that a change in either can be passed to UpdatePage2
         // as updateInk1.
         double oldK5Val = this.GetField(180000070);
         double oldK6Val = this.GetField(180000071);
         bool gainOrLossChanged= false;

         // When form 180 is linked to 181, 180000016 and 180000017 become read-only sums of
         // 181000262 and 181005293 over the connected multiples. Otherwise they are made editable
         // again.
         if (this.IsLinked(180,181))
         {
            // Hämta ev. annat anskaffningspris och andra utgifter för byggnad med K7, K8 eller K9
            this.SetField(180000016, this.SumFieldsOnAllConnectedMultiplesFatherMultNo(this.GetMultNo(), 180,181, 181000262));
            this.SetField(180000017, this.SumFieldsOnAllConnectedMultiplesFatherMultNo(this.GetMultNo(), 180,181, 181005293));
            this.SetReadOnlyOnControls(true, true, 180000016, 180000017);
         }
         else 
         {
             this.SetReadOnlyOnControls(false, false, 180000016, 180000017);
         }

         // Example: 180000011 = 2000000 with 180000012, 015, 016 and 017 summing to 500000 gives
         // 180000043 = 1500000. At 50 percent, 180000042 = 750000.
         this.SetField(180000043, (this.GetField(180000011) - (this.SumFields(180000012, 180000015, 180000016, 180000017) )) );
         this.SetField(180000042, this.GetField(180000043) * ( this.GetField(180000030) / 100 ) );
         this.SetField(180000070, CTMath.PosValue(this.GetField(180000042) + this.GetField(180000019)));
         this.SetField(180000071, CTMath.AbsNegValue(this.GetField(180000042) + this.GetField(180000019)));
         this.SetField(180000072, this.GetField(180000030));
         // 180000073 is 1450000 scaled by the percentage (725000 at 50). UpdatePage2 uses it as a
         // cap.
         this.SetField(180000073, 1450000 * ( this.GetField(180000072) / 100 ));

         // This is an exact double comparison, so any difference counts as a change.
         if (oldK5Val != this.GetField(180000070) || oldK6Val != this.GetField(180000071))
             gainOrLossChanged = true;

      
         this.UpdatePage2(gainOrLossChanged);
    }

    /// <summary>
    /// Reads 180000070, 180000073 and 180000030, so SumAll must have refreshed them first.
    /// updateInk1 forces the SumLinkedForms call even when this method's own outputs are unchanged.
    /// </summary>
    public void UpdatePage2(bool updateInk1)
    {

        double oldK31Val = this.GetField(180005067);
        double oldK40Val = this.GetField(180005076);

        // This block is filled only when 180000046 alone is set. Example: 180000070 = 900000 and
        // 180000073 = 725000 give 180005075 = 725000 and 180005076 = 175000.
        if ((!this.IsXSet(180000045) && !this.IsXSet(180000046)) || this.IsXSet(180000045))
        {
            this.SetField(180005074, 0);
            this.SetField(180005075, 0);
            this.SetField(180005076, 0);
        }
        else
        {
            this.SetField(180005074, this.GetField(180000070));
            this.SetField(180005075, CTMath.MinValue(this.GetField(180000073), this.GetField(180005074)));
            this.SetField(180005076, this.GetField(180005074) - this.GetField(180005075));
        }



        // H4
        if ((!this.IsXSet(180000045) && !(this.IsXSet(180000046))) || (this.IsXSet(180000046)))
        {
            // The mirror case: this block is computed only when 180000045 alone is set. So at most
            // one block is nonzero, and both are zeroed when both boxes are set.
            this.SetZeroField(180005022, 180005024, 180005037, 180005056, 180005057, 180005061, 180005062, 180005065, 180005066, 180005067);
        }
        else
        {
            this.SetField(180005022, this.GetField(180005020) + this.GetField(180005021));
            // Example: 180005022 = 400000 and 180005023 = 25 give 180005024 = 100000.
            this.SetField(180005024, this.GetField(180005022) * this.GetField(180005023) / 100);
            this.SetField(180005037, this.GetField(180005035) * this.GetField(180005036) / 100);
            long multNo = 0;
            bool lLagerbyggnadFinns = false;
            double k2Gain = 0;
            // Form 240 is consulted only when 180005054 is marked.
            if (IsXSet(180005054))
            {
                // Searches the form 240 multiples for one whose 240000034 matches this sale's
                // description after trimming; when there are none, form 240 is opened and k2Gain
                // stays 0.
                multNo = this.GetFirstMultNoInForm(240);
                if (multNo == 0)
                {
                    WinSkattMain.Instance.ShowForm(240, 1);
                }
                while (multNo != 0)
                {
                    if (this.GetXField(240000034, multNo).Trim() == this.GetXField(180000003).Trim())
                    {
                        k2Gain = this.GetField(240000087, multNo);
                        // multNo is left on the matched multiple, and the later GetOneOfTwoValues
                        // call reads 240000087 there. Without a match, the loop ends with multNo
                        // at 0.
                        lLagerbyggnadFinns = true;
                        break;
                    }
                    multNo = this.GetNextMultNoInForm(240, multNo);
                }

            }

            // The largest of 180005024, 180005037 and k2Gain is compared with the scaled net.
            // Example: (2000000 - 500000) * 50 / 100 = 750000.
            double beraknatAktUppskovsBelopp = CTMath.MaxValue(CTMath.MaxValue(this.GetField(180005024), this.GetField(180005037)), k2Gain);

            double beraknatUppskovsbelopp = CTMath.PosValue((this.GetField(180000011) - this.GetField(180000012)) * (this.GetField(180000030) / 100));

            // If the largest amount is not below the scaled net, all four fields are 0. That sends
            // the cap check further down to its else-if branch.
            if (beraknatAktUppskovsBelopp < beraknatUppskovsbelopp)
            {
                
                this.SetField(180005056,  this.GetField(180000070));
                this.SetField(180005057, beraknatAktUppskovsBelopp);
                this.SetField(180005061, beraknatUppskovsbelopp);
                this.SetField(180005062,  this.GetField(180005056) + this.GetField(180005057) - this.GetField(180005061));
            }
            else
            {
                
                this.SetField(180005056, 0);
                this.SetField(180005057, 0);
                this.SetField(180005061, 0);
                this.SetField(180005062, 0);
            }
            this.SetField(180005065,  this.GetField(180000070));

            // The entered 180005066 is capped at the smallest of 180000073, 180000070 and (when
            // positive) 180005062. A warning states the cap, and the field is set to it.
            if (this.GetField(180005062) > 0)
            {
                if (this.GetField(180005066) > CTMath.MinValue(CTMath.MinValue(this.GetField(180000073), this.GetField(180000070)), this.GetField(180005062)))
                {
                    CoreSharedResources.Dialogs.QuickMessage.Show("Maximala uppskovsbeloppet är " + CTMath.MinValue(CTMath.MinValue(this.GetField(180000073), this.GetField(180000070)), this.GetField(180005062)).DoubleToString() + " kr.", "BL Skatt 2013.5.107", CoreSharedResources.Dialogs.QuickMessage.Type.OkOnly, CoreSharedResources.Dialogs.QuickMessage.Image.Warning);
                    this.SetField(180005066, CTMath.MinValue(CTMath.MinValue(this.GetField(180000073), this.GetField(180000070)), this.GetField(180005062)));
                }
            }
            else if (this.GetField(180005066) > CTMath.MinValue(this.GetField(180000073), this.GetField(180000070)))
            {
                CoreSharedResources.Dialogs.QuickMessage.Show("Maximala uppskovsbeloppet är " + CTMath.MinValue(this.GetField(180000073), this.GetField(180000070)).DoubleToString() + " kr.", "BL Skatt 2013.5.107", CoreSharedResources.Dialogs.QuickMessage.Type.OkOnly, CoreSharedResources.Dialogs.QuickMessage.Image.Warning);
                this.SetField(180005066, CTMath.MinValue(this.GetField(180000073), this.GetField(180000070)));
            }

            // After capping, a value above 0 and below 50000 is reset to 0. For example, 30000 is
            // cleared and 50000 is kept.
            if (this.GetField(180005066) > 0 && this.GetField(180005066) < 50000)
            {
                CoreSharedResources.Dialogs.QuickMessage.Show("Minimala uppskovsbeloppet är 50 000 kr.", "BL Skatt 2013.5.107", CoreSharedResources.Dialogs.QuickMessage.Type.OkOnly, CoreSharedResources.Dialogs.QuickMessage.Image.Warning);
                this.SetField(180005066, 0);
            }

            double maxAktUppskovsBelopp = GetOneOfTwoValues(180005024, 180005037);

            if (lLagerbyggnadFinns)
            {
                // When a form-240 match exists, the field chosen by this comparison is passed to
                // GetOneOfTwoValues together with 240000087 of the matched multiple.
                if (maxAktUppskovsBelopp == this.GetField(180005024))
                {
                    maxAktUppskovsBelopp = GetOneOfTwoValues(180005024, 240000087, MultNo, multNo);
                }
                else 
                {
                    maxAktUppskovsBelopp = GetOneOfTwoValues(180005037, 240000087, MultNo, multNo);
                }
            }
            else
            {
                if (maxAktUppskovsBelopp == this.GetField(180005024))
                {
                    maxAktUppskovsBelopp = this.GetField(180005024);
                }
                else
                {
                    maxAktUppskovsBelopp = this.GetField(180005037);
                }
            }

            // A remaining positive 180005066 is cleared when 180005062 is under 50000 and the kept
            // amount is below the same scaled net computed at 539.
            if (this.GetField(180005066) > 0 && this.GetField(180005062) < 50000 && maxAktUppskovsBelopp < (this.GetField(180000011) - this.GetField(180000012)) * (this.GetField(180000030) / 100))
            {
                CoreSharedResources.Dialogs.QuickMessage.Show("Du har inget uppskovsbelopp att göra avdrag för.", "BL Skatt 2013.5.107", CoreSharedResources.Dialogs.QuickMessage.Type.OkOnly, CoreSharedResources.Dialogs.QuickMessage.Image.Warning);
                this.SetField(180005066, 0);
            }

            // Example: 180005065 = 900000 and 180005066 = 200000 give 180005067 = 700000.
            this.SetField(180005067,  (this.GetField(180005065) - this.GetField(180005066)) );

        }

        // Otherwise no linked update is made, so form 102 keeps its previous sums.
        if (oldK31Val != this.GetField(180005067) || oldK40Val != this.GetField(180005076) || updateInk1)
        {
            this.SumLinkedForms(102,180,false);
        }

    }
}
