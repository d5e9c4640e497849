/*
 * Builds a monthly instalment plan for a tax base on one worksheet. PreProcessForm picks a source
 * tax calculation form by entity type and by the 2012 or 2013 charge type. It copies that form's
 * period into 846000090 and its base into 846000025, and restores the count and amount that
 * ProcessControl stored for that year and variant. UpdateBetalningsPlan then derives
 * numberOfMonths from the period and writes the due-date texts, and SetBetalningsPlan spreads the
 * base over the amount slots from 846000030. ProcessControl checks edits to the count and amount,
 * stores them and rebuilds the amounts, with numberOfMonths and setText carrying state between
 * these calls.
 */
using System;
using CommonWinSkattFunctions;
using CoreFormModel;
using CoreCommonTypes;


using WinSkattMainClass;
using CoreSharedResources.Dialogs;
using CoreDataBase;

namespace Forms
{
    /// <summary>
    /// Worksheet form that reads values with GetField and GetXField and writes them with SetField,
    /// every one keyed by a long field number. The instance keeps numberOfMonths and setText
    /// between calls, so the limits ProcessControl applies come from whatever the last
    /// PreProcessForm run left behind.
    /// </summary>
    public class P_DEBABHB_1 : WinSkattFormWorksheet
    {

        #region Constructor

        /// <summary>
        /// Passes pageNo and multNo to the base unchanged; each new instance starts with
        /// numberOfMonths at 0 and setText at true.
        /// </summary>
        public P_DEBABHB_1(long pageNo, long multNo)
          : base(pageNo, multNo)
        {}

        #endregion

        #region Variables

        /// <summary>
        /// Count of payment months in the period, written only by UpdateBetalningsPlan while
        /// setText is true. It sets how many amount slots and due-date rows stay filled, and it is
        /// the upper limit for the count in ProcessControl. While it is still 0, any positive count
        /// entered there is reset to 0.
        /// </summary>
        int numberOfMonths ;
        /// <summary>
        /// Written by each transfer branch of PreProcessForm from the 2400 kr test and read only by
        /// UpdateBetalningsPlan. A PreProcessForm run that transfers nothing leaves the value from
        /// the previous run in place.
        /// </summary>
        bool setText = true;
        #endregion

        #region Events

        /// <summary>
        /// Copies the base and settings from the tax calculation form that matches the entity type
        /// and year, then builds due dates and amounts. The calculation type chooses the 2012 or
        /// 2013 forms; any other type sets no year and skips the transfer.
        /// </summary>
        public override int PreProcessForm()
        {
            // The base class prepares the form first; its return value is not used, and this
            // method returns 0 on every path.
            base.PreProcessForm();
            // Stays 0 unless the charge type is one of the two handled. With 0 no year branch
            // inside the switch matches, so nothing is copied from a source form and no plan is
            // built, although the labels written at the top of cases 135, 190 and 140 are still
            // set.
            long mainYear = 0;
         // Resolved once before the switch. A 0 result from GetMainFormNo reaches the default case
         // and is handled with the limited-company source forms 905 and 915.
         long mainFormNo = GetMainFormNo();
            if (SkatteberakningMain.Skatteberakning.typeOfdebitering == SkatteberakningMain.Skatteberakning.DebiteringsForteckning.Debitering2012)
            {
                // The charge type, not the period's own end year, decides which pair of source
                // forms is read; long.Parse on the literal simply yields the number 2012.
                mainYear = long.Parse("2012");
            }
            else if (SkatteberakningMain.Skatteberakning.typeOfdebitering == SkatteberakningMain.Skatteberakning.DebiteringsForteckning.Debitering2013)
            {
                mainYear = long.Parse("2013");
            }
            
            // Rows 846000028 show zero so an instalment amount of 0 is visible rather than blank.
            SetOrganisationFromOrgNr();
            SetShowZero(true, 846000028);
         
            // The 135, 190 and 140 cases run the same steps in the same order: labels, year check,
            // source form check, variant check, copy of base and settings, the 2400 kr test, then
            // UpdateBetalningsPlan and SetBetalningsPlan. They differ in source form numbers, in
            // which fields are copied and in the message text; the default case skips the labels.
            switch (mainFormNo)
            {
                case 135:

                    // Companies and foundations use the label rows 846000012 and 846000013 only
                    // for partnership texts, so they are cleared here.
                    SetField(846000009, "Inkomst av näringsverksamhet");
                    SetField(846000012, null);
                    SetField(846000013, null);

                    // The year is later replaced by the end year of the copied period; the branch
                    // is chosen before that.
                    if (mainYear == 2012)
                    {
                        // In the company path form 905 is the source when the charge type is 2012
                        // and form 915 when it is 2013; the variant code is read from 905010003 on
                        // that form.
                        if (FormExist(905, 1))
                        {
                            // The variant code picks the period source (409000001 or 413000001)
                            // and the pair of stored fields that hold the user's instalment count
                            // and amount, so each variant restores its own entries. A code
                            // matching neither leaves the period and entries unchanged.
                            if (GetXField(905010003) == "4313")
                            {
                                SetField(846000090, GetXField(409000001));
                                // Characters 9 to 12 of the period text are its end year, so a
                                // period text shorter than 13 characters makes Substring throw
                                // here before anything else is copied.
                                mainYear = FormatString.StringToLong(GetXField(846000090).Substring(9, 4));
                                // Fields 846000702 and 846000703 are where ProcessControl saves
                                // the count and amount for charge type 2012 and variant 4313, so
                                // values entered earlier come back each time PreProcessForm runs.
                                SetField(846000027, GetField(846000702));
                                SetField(846000028, GetField(846000703));

                            }
                            else if (GetXField(905010003) == "4313NY")
                            {
                                // The 4313NY variant takes its period from 413000001 and restores
                                // the count and amount from 846000706 and 846000707, the same
                                // fields ProcessControl writes for any code other than 4313.
                                SetField(846000090, GetXField(413000001));
                                mainYear = FormatString.StringToLong(GetXField(846000090).Substring(9, 4));
                                SetField(846000027, GetField(846000706));
                                SetField(846000028, GetField(846000707));

                            }

                            // The field 846000010 is copied only when that source value is 0.
                            if (GetField(905000026, 1) == 0)
                            {
                                SetField(846000010, GetField(905000001));
                            }

                            // Copied on every transfer; SetMomsText tests this field for a nonzero
                            // value before it shows the VAT label, so a 0 here leads to the label
                            // being cleared.
                            SetField(846000011, GetField(905005012));

                            // A base under 2400 kr is not spread: the base is set to 0, a message
                            // is shown, and setText turns off the due dates. Example: 2399 kr
                            // gives no plan, 2400 kr gives a plan.
                            if (GetField(905005018) - GetField(905000015) < 2400)
                            {
                                // A base of 0 makes SetBetalningsPlan skip the even spread, so
                                // only entered instalments change the amount slots.
                                SetField(846000025, 0);
                                SetField(846000060, "Underlaget att fördela understiger 2400 kr, ingen fördelning kommer att ske.");
                                // SetBetalningsPlan still runs after this, using numberOfMonths
                                // from the last run in which setText was true, or 0 if there was
                                // none.
                                setText = false;
                            }
                            else
                            {
                                // Example: 905005018 at 50000 and 905000015 at 10000 store 40000
                                // as the base. The difference is recomputed on every run rather
                                // than taken from a stored result.
                                SetField(846000025, GetField(905005018) - GetField(905000015));
                                SetField(846000060, "");
                                // setText has to be reset here because the field survives between
                                // runs; a previous run under 2400 kr would otherwise keep the due
                                // dates cleared.
                                setText = true;
                            }

                         
                            // UpdateBetalningsPlan sets the month count that SetBetalningsPlan
                            // needs, so this order must stay.
                            UpdateBetalningsPlan();
                            SetBetalningsPlan();

                        }
                        else
                        {
                            // Without the source form nothing is copied and no plan is built.
                            QuickMessage.Show("Ingen skatteberäkning för aktiebolag är skapad, överföring är ej möjligt.", QuickMessage.Image.Information);
                        }
                    }
                    else if (mainYear == 2013)
                    {
                        // The 2013 branch repeats the 2012 steps with form 915 and the 2013
                        // storage fields: 846000700 and 846000701 for variant 4313, 846000704 and
                        // 846000705 for 4313NY.
                        if (FormExist(915, 1))
                        {

                            if (GetXField(915010003) == "4313")
                            {
                                SetField(846000090, GetXField(409000001));
                                mainYear = FormatString.StringToLong(GetXField(846000090).Substring(9, 4));
                                SetField(846000027, GetField(846000700));
                                SetField(846000028, GetField(846000701));

                            }
                            else if (GetXField(915010003) == "4313NY")
                            {
                                SetField(846000090, GetXField(413000001));
                                mainYear = FormatString.StringToLong(GetXField(846000090).Substring(9, 4));
                                SetField(846000027, GetField(846000704));
                                SetField(846000028, GetField(846000705));

                            }
                            // Same 0 test as in the 2012 branch, now on 915000026, decides whether
                            // 846000010 is overwritten from 915000001 or keeps its value.
                            if (GetField(915000026, 1) == 0)
                            {
                                SetField(846000010, GetField(915000001));
                            }

                            SetField(846000011, GetField(915005012));

                            // Example: 915005018 at 3000 and 915000015 at 1000 give 2000, under
                            // the limit, so the base becomes 0, the message is shown and no due
                            // dates appear.
                            if (GetField(915005018) - GetField(915000015) < 2400)
                            {
                                SetField(846000025, 0);
                                SetField(846000060, "Underlaget att fördela understiger 2400 kr, ingen fördelning kommer att ske.");
                                setText = false;
                            }
                            else
                            {
                                SetField(846000025, GetField(915005018) - GetField(915000015));
                                SetField(846000060, "");
                                setText = true;
                            }

                            
                            UpdateBetalningsPlan();
                            SetBetalningsPlan();

                        }
                        else
                        {
                            QuickMessage.Show("Ingen skatteberäkning för aktiebolag är skapad, överföring är ej möjligt.", QuickMessage.Image.Information);
                        }
                    }

                    break;
                // Foundations follow the company steps exactly, with source forms 920 for 2012 and
                // 925 for 2013; only the messages differ and name a foundation calculation.
                case 190:
                    SetField(846000009, "Inkomst av näringsverksamhet");
                    SetField(846000012, null);
                    SetField(846000013, null);
                    if (mainYear == 2012)
                    {
                        // The variant code comes from 920010003, but the storage fields for count
                        // and amount are shared with the company path (846000702 and 846000703,
                        // 846000706 and 846000707).
                        if (FormExist(920, 1))
                        {
                            if (GetXField(920010003) == "4313")
                            {
                                SetField(846000090, GetXField(409000001));
                                mainYear = FormatString.StringToLong(GetXField(846000090).Substring(9, 4));
                                SetField(846000027, GetField(846000702));
                                SetField(846000028, GetField(846000703));

                            }
                            else if (GetXField(920010003) == "4313NY")
                            {
                                SetField(846000090, GetXField(413000001));
                                mainYear = FormatString.StringToLong(GetXField(846000090).Substring(9, 4));
                                SetField(846000027, GetField(846000706));
                                SetField(846000028, GetField(846000707));

                            }

                            if (GetField(920000026, 1) == 0)
                            {
                                SetField(846000010, GetField(920000001));
                            }

                            SetField(846000011, GetField(920005012));

                            if (GetField(920005018) - GetField(920000015) < 2400)
                            {
                                SetField(846000025, 0);
                                SetField(846000060, "Underlaget att fördela understiger 2400 kr, ingen fördelning kommer att ske.");
                                setText = false;
                            }
                            else
                            {
                                SetField(846000025, GetField(920005018) - GetField(920000015));
                                SetField(846000060, "");
                                setText = true;
                            }

                           
                            UpdateBetalningsPlan();
                            SetBetalningsPlan();
                        }
                        else
                        {
                            QuickMessage.Show("Ingen skatteberäkning för stiftelse är skapad, överföring är ej möjligt.", QuickMessage.Image.Information);
                        }
                    }
                    else if (mainYear == 2013)
                    {
                        // Form 925 is the 2013 foundation source; apart from the form numbers this
                        // branch matches the 2013 company branch, including its storage fields.
                        if (FormExist(925, 1))
                        {

                            if (GetXField(925010003) == "4313")
                            {
                                SetField(846000090, GetXField(409000001));
                                mainYear = FormatString.StringToLong(GetXField(846000090).Substring(9, 4));
                                SetField(846000027, GetField(846000700));
                                SetField(846000028, GetField(846000701));

                            }
                            else if (GetXField(925010003) == "4313NY")
                            {
                                SetField(846000090, GetXField(413000001));
                                mainYear = FormatString.StringToLong(GetXField(846000090).Substring(9, 4));
                                SetField(846000027, GetField(846000704));
                                SetField(846000028, GetField(846000705));

                            }
                            if (GetField(925000026, 1) == 0)
                            {
                                SetField(846000010, GetField(925000001));
                            }

                            SetField(846000011, GetField(925005012));

                            if (GetField(925005018) - GetField(925000015) < 2400)
                            {
                                SetField(846000025, 0);
                                SetField(846000060, "Underlaget att fördela understiger 2400 kr, ingen fördelning kommer att ske.");
                                setText = false;
                            }
                            else
                            {
                                SetField(846000025, GetField(925005018) - GetField(925000015));
                                SetField(846000060, "");
                                setText = true;
                            }

                
                            UpdateBetalningsPlan();
                            SetBetalningsPlan();

                        }
                        else
                        {
                            QuickMessage.Show("Ingen skatteberäkning för stiftelse är skapad, överföring är ej möjligt.", QuickMessage.Image.Information);
                        }
                    }

                    break;
                // Trading partnerships take the base from the computed tax field and fill three
                // base rows instead of one.
                case 140:
                    // Unlike the 135 and 190 cases, all three labels get text here, including
                    // 846000012 and 846000013, which the company and foundation cases clear.
                    SetField(846000009, "Underlag för särskild löneskatt");
                    SetField(846000012, "Underlag för avkastningsskatt 15%");
                    SetField(846000013, "Underlag för avkastningsskatt 30%");

                    if (mainYear == 2012)
                    {
                        // Form 370 is the 2012 partnership source; its variant code is read from
                        // 370000003, a different field number pattern from the ...010003 used by
                        // the company and foundation forms.
                        if (FormExist(370, 1))
                        {
                            if (GetXField(370000003) == "4313")
                            {
                                SetField(846000090, GetXField(409000001));
                                mainYear = FormatString.StringToLong(GetXField(846000090).Substring(9, 4));
                                SetField(846000027, GetField(846000702));
                                SetField(846000028, GetField(846000703));
                            }
                            else if (GetXField(370000003) == "4313NY")
                            {
                                SetField(846000090, GetXField(413000001));
                                mainYear = FormatString.StringToLong(GetXField(846000090).Substring(9, 4));
                                SetField(846000027, GetField(846000706));
                                SetField(846000028, GetField(846000707));
                            }

                            // All three base rows are copied on every transfer, with no 0 test
                            // like the one on 905000026 in the company path.
                            SetField(846000010, GetField(370000015));
                            SetField(846000011, GetField(370000011));
                            SetField(846000014, GetField(370000010));
                            // The value compared with 2400 kr and stored as the base is this
                            // single field, not a difference of two fields as in the other cases.
                            double tax = GetField(370000044);

                                                  // The same 2400 kr limit applies, measured on the
                                                  // tax field itself rather than a difference.
                                                  if (tax < 2400)
                            {
                                SetField(846000025, 0);
                                SetField(846000060, "Underlaget att fördela understiger 2400 kr, ingen fördelning kommer att ske.");
                                setText = false;
                            }
                            else
                            {
                                // Example: 370000044 at 3600 gives a base of 3600; with a divisor
                                // of 12 the even spread in SetBetalningsPlan is 300 kr a month.
                                SetField(846000025, tax);
                                SetField(846000060, "");
                                setText = true;
                            }

                            UpdateBetalningsPlan();

                            SetBetalningsPlan();
                        }
                        else
                        {
                            QuickMessage.Show("Ingen skatteberäkning för handelsbolag är skapad, överföring är ej möjligt.", QuickMessage.Image.Information);
                        }
                    }
                    else if (mainYear == 2013)
                    {
                        // Form 375 is the 2013 partnership source, with its variant code at
                        // 375000003 and the 2013 storage fields for count and amount.
                        if (FormExist(375, 1))
                        {

                            if (GetXField(375000003) == "4313")
                            {
                                SetField(846000090, GetXField(409000001));
                                mainYear = FormatString.StringToLong(GetXField(846000090).Substring(9, 4));
                                SetField(846000027, GetField(846000700));
                                SetField(846000028, GetField(846000701));

                            }
                            else if (GetXField(375000003) == "4313NY")
                            {
                                SetField(846000090, GetXField(413000001));
                                mainYear = FormatString.StringToLong(GetXField(846000090).Substring(9, 4));
                                SetField(846000027, GetField(846000704));
                                SetField(846000028, GetField(846000705));

                            }
                            SetField(846000010, GetField(375000015));
                            SetField(846000011, GetField(375000011));
                            SetField(846000014, GetField(375000010));
                            double tax = GetField(375000044);

                            if (tax < 2400)
                            {
                                SetField(846000025, 0);
                                SetField(846000060, "Underlaget att fördela understiger 2400 kr, ingen fördelning kommer att ske.");
                                setText = false;
                            }
                            else
                            {
                                SetField(846000025, tax);
                                SetField(846000060, "");
                                setText = true;
                            }

                            UpdateBetalningsPlan();

                            SetBetalningsPlan();

                        }
                        else
                        {
                            QuickMessage.Show("Ingen skatteberäkning för handelsbolag är skapad, överföring är ej möjligt.", QuickMessage.Image.Information);
                        }
                    }  
                   
                    break;
                // Any other main form is handled as a limited company.
                default:
                    
                    // Unlike case 135 this path leaves 846000009, 846000012 and 846000013 as they
                    // were, then copies from the company forms 905 and 915 exactly as case 135
                    // does.
                    if (mainYear == 2012)
                    {
                        if (FormExist(905, 1))
                        {
                            if (GetXField(905010003) == "4313")
                            {
                                SetField(846000090, GetXField(409000001));
                                mainYear = FormatString.StringToLong(GetXField(846000090).Substring(9, 4));
                                SetField(846000027, GetField(846000702));
                                SetField(846000028, GetField(846000703));

                            }
                            else if (GetXField(905010003) == "4313NY")
                            {
                                SetField(846000090, GetXField(413000001));
                                mainYear = FormatString.StringToLong(GetXField(846000090).Substring(9, 4));
                                SetField(846000027, GetField(846000706));
                                SetField(846000028, GetField(846000707));

                            }

                            if (GetField(905000026, 1) == 0)
                            {
                                SetField(846000010, GetField(905000001));
                            }

                            SetField(846000011, GetField(905005012));

                            if (GetField(905005018) - GetField(905000015) < 2400)
                            {
                                SetField(846000025, 0);
                                SetField(846000060, "Underlaget att fördela understiger 2400 kr, ingen fördelning kommer att ske.");
                                setText = false;
                            }
                            else
                            {
                                SetField(846000025, GetField(905005018) - GetField(905000015));
                                SetField(846000060, "");
                                setText = true;
                            }


                            UpdateBetalningsPlan();
                            SetBetalningsPlan();

                        }
                        else
                        {
                            QuickMessage.Show("Ingen skatteberäkning för aktiebolag är skapad, överföring är ej möjligt.", QuickMessage.Image.Information);
                        }

                    }
                    else if (mainYear == 2013)
                    {
                        if (FormExist(915, 1))
                        {

                            if (GetXField(915010003) == "4313")
                            {
                                SetField(846000090, GetXField(409000001));
                                mainYear = FormatString.StringToLong(GetXField(846000090).Substring(9, 4));
                                SetField(846000027, GetField(846000700));
                                SetField(846000028, GetField(846000701));

                            }
                            else if (GetXField(915010003) == "4313NY")
                            {
                                SetField(846000090, GetXField(413000001));
                                mainYear = FormatString.StringToLong(GetXField(846000090).Substring(9, 4));
                                SetField(846000027, GetField(846000704));
                                SetField(846000028, GetField(846000705));

                            }
                            if (GetField(915000026, 1) == 0)
                            {
                                SetField(846000010, GetField(915000001));
                            }

                            SetField(846000011, GetField(915005012));

                            if (GetField(915005018) - GetField(915000015) < 2400)
                            {
                                SetField(846000025, 0);
                                SetField(846000060, "Underlaget att fördela understiger 2400 kr, ingen fördelning kommer att ske.");
                                setText = false;
                            }
                            else
                            {
                                SetField(846000025, GetField(915005018) - GetField(915000015));
                                SetField(846000060, "");
                                setText = true;
                            }


                            UpdateBetalningsPlan();
                            SetBetalningsPlan();

                        }
                        else
                        {
                            QuickMessage.Show("Ingen skatteberäkning för aktiebolag är skapad, överföring är ej möjligt.", QuickMessage.Image.Information);
                        }

                    }
                    
                    break;
            }
          
            // Runs after the switch so the VAT label is set even when no transfer took place.
            SetMomsText();
            // Returns 0 whether or not a transfer happened or a message was shown.
            return 0;


        }

        /// <summary>
        /// Only the base post-processing runs; no field of this form is recalculated here, and 0 is
        /// returned.
        /// </summary>
        public override int PostProcessForm()
        {
            base.PostProcessForm();
            return 0;
        }

        /// <summary>
        /// Validates instalment entries and stores them in the year and variant fields that
        /// PreProcessForm reads back, then rebuilds the amounts.
        /// </summary>
        public override int ProcessControl(long controlNo)
        {
            // Base control handling runs first for every control number, including the two handled
            // below.
            base.ProcessControl(controlNo);
            // Resolved again on every call rather than kept from PreProcessForm. A result of 0, or
            // any number other than 135, 140 and 190, stores nothing in the switches below.
            long mainFormNo = GetMainFormNo();
            // The year follows the charge type, the same choice PreProcessForm uses to pick the
            // stored fields it reads back.
            string year = SkatteberakningMain.Skatteberakning.typeOfdebitering == SkatteberakningMain.Skatteberakning.DebiteringsForteckning.Debitering2012 ? "2012" : "2013";
            // Only the count 846000027 and the amount 846000028 are handled; any other control
            // number gets only the base handling.
            switch (controlNo)
            {
                case 846000027:
                    {
                        // The count must be between 0 and the months of the period; out-of-range
                        // values are replaced with the nearest limit and the plan is not rebuilt.
                        if (GetField(controlNo) < 0)
                        {
                            QuickMessage.Show("Antal Uppbörder kan ej vara negativt.", QuickMessage.Image.Warning);
                            SetField(controlNo, 0);
                            // The break leaves the outer switch, so the corrected value is neither
                            // stored nor used to rebuild the amounts, and the slots keep the plan
                            // built before the edit. Example: with numberOfMonths 10, an entry of
                            // 14 is reset to 10 and nothing else changes.
                            break;
                        }
                        else if (GetField(controlNo) > numberOfMonths)
                        {
                            QuickMessage.Show("Antal Uppbörder kan ej vara fler än " + FormatString.LongToString(numberOfMonths) + ".", QuickMessage.Image.Warning);
                            SetField(controlNo, numberOfMonths);
                            break;
                        }
                        else
                        {

                            // Years other than 2012 store into the 2013 fields. The "4313" test
                            // reads the variant from the source form; any other code is stored as
                            // the second variant.
                            if (year == "2012")
                            {
                                switch (mainFormNo)
                                {
                                    case 135:
                                        // Here the variant code is read with a second argument of
                                        // 1. The code 4313 stores into 846000702, and every other
                                        // code, 4313NY or an empty one included, stores into
                                        // 846000706.
                                        if (GetXField(905010003, 1) == "4313")
                                        {
                                            SetField(846000702, GetField(controlNo));
                                        }
                                        else
                                        {
                                            SetField(846000706, GetField(controlNo));
                                        }
                                        break;
                                    case 140:
                                        // Partnerships read the variant from 370000003 but share
                                        // the same storage fields as companies and foundations.
                                        if (GetXField(370000003, 1) == "4313")
                                        {
                                            SetField(846000702, GetField(controlNo));
                                        }
                                        else
                                        {
                                            SetField(846000706, GetField(controlNo));
                                        }    
                                        break;
                                    case 190:
                                        if (GetXField(920010003, 1) == "4313")
                                        {
                                            SetField(846000702, GetField(controlNo));
                                        }
                                        else
                                        {
                                            SetField(846000706, GetField(controlNo));
                                        }
                                        break;
                                    // Other main forms store nothing, yet the plan below is still
                                    // rebuilt.
                                    default:
                                        break;
                                }
                            }
                            else
                            {
                                switch (mainFormNo)
                                {
                                    case 135:
                                        if (GetXField(915010003, 1) == "4313")
                                        {
                                            SetField(846000700, GetField(controlNo));
                                        }
                                        else
                                        {
                                            SetField(846000704, GetField(controlNo));
                                        }
                                        break;
                                    case 140:
                                        if (GetXField(375000003, 1) == "4313")
                                        {
                                            SetField(846000700, GetField(controlNo));
                                        }
                                        else
                                        {
                                            SetField(846000704, GetField(controlNo));
                                        }
                                        break;
                                    case 190:
                                        if (GetXField(925010003, 1) == "4313")
                                        {
                                            SetField(846000700, GetField(controlNo));
                                        }
                                        else
                                        {
                                            SetField(846000704, GetField(controlNo));
                                        }
                                        break;
                                    default:
                                        break;
                                }
                            }
                            // Rebuilds the amounts with the numberOfMonths left by the last
                            // UpdateBetalningsPlan; the period is not read again, so the due dates
                            // stay as they were.
                            SetBetalningsPlan();
                            break;

                        }

                    }
                case 846000028:
                    // A negative amount is reset to 0 with a message worded for one or several
                    // instalments, then stored and applied like any other amount.
                    if (GetField(controlNo) < 0)
                    {
                        // The wording follows the current count: more than one instalment gives
                        // the plural text, and a count of 0 or 1 gives the singular text.
                        if (GetField(846000027) > 1)
                        {
                            QuickMessage.Show("Uppbördesbeloppen kan ej vara negativa.", QuickMessage.Image.Warning);
                        }
                        else
                        {
                            QuickMessage.Show("Uppbördesbeloppet kan ej vara negativt.", QuickMessage.Image.Warning);
                        }

                        SetField(controlNo, 0);
                    }
                    // Storage follows the count case: 2012 writes 846000703 or 846000707, other
                    // years write 846000701 or 846000705, chosen by the same variant tests.
                    if (year == "2012")
                    {
                        switch (mainFormNo)
                        {
                            case 135:
                                if (GetXField(905010003, 1) == "4313")
                                {
                                    SetField(846000703, GetField(controlNo));
                                }
                                else
                                {
                                    SetField(846000707, GetField(controlNo));
                                }
                                break;
                            case 140:
                                if (GetXField(370000003, 1) == "4313")
                                {
                                    SetField(846000703, GetField(controlNo));
                                }
                                else
                                {
                                    SetField(846000707, GetField(controlNo));
                                }
                                break;
                            case 190:
                                if (GetXField(920010003, 1) == "4313")
                                {
                                    SetField(846000703, GetField(controlNo));
                                }
                                else
                                {
                                    SetField(846000707, GetField(controlNo));
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        switch (mainFormNo)
                        {
                            case 135:
                                if (GetXField(915010003, 1) == "4313")
                                {
                                    SetField(846000701, GetField(controlNo));
                                }
                                else
                                {
                                    SetField(846000705, GetField(controlNo));
                                }
                                break;
                            case 140:
                                if (GetXField(375000003, 1) == "4313")
                                {
                                    SetField(846000701, GetField(controlNo));
                                }
                                else
                                {
                                    SetField(846000705, GetField(controlNo));
                                }
                                break;
                            case 190:
                                if (GetXField(925010003, 1) == "4313")
                                {
                                    SetField(846000701, GetField(controlNo));
                                }
                                else
                                {
                                    SetField(846000705, GetField(controlNo));
                                }
                                break;
                            default:
                                break; 
                        }                        
                    }
                    // An amount of 0 writes 0 into the first numberOfInstalments slots and leaves
                    // the whole base to the months after them.
                    SetBetalningsPlan();
                    break;
            }


            return 0;
        }

        /// <summary>
        /// A right click acts like a click on the same control.
        /// </summary>
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            // The choice argument is not passed on, and the return value of ProcessButtonClicked
            // is ignored; this method returns 0.
            ProcessButtonClicked(controlNo);
            return 0;
        }

        #endregion
		#region HelpMethods
		
		/// <summary>
		/// Builds the instalment amounts in fields 846000030 onward. The local numberOfInstalments
		/// is the count of instalments the user entered (846000027); the field numberOfMonths is
		/// the number of payment months in the fiscal year, set by
		/// UpdateBetalningsPlan, so that method must run first or the loops use a stale or zero
		/// count.
		/// </summary>
		private void SetBetalningsPlan()
        {
            // The cast drops any fraction, so 2.9 entered instalments count as 2.
            long numberOfInstalments = (long)GetField(846000027);
            // tax holds three values in turn: the even monthly share, then the base minus the
            // entered instalments, then that remainder's monthly share.
            double tax = 0;
            // Sum of the entered instalments. It is compared with the base to choose between the
            // remainder spread and the warnings below.
            double accounted = 0;
            // The divisor can differ from the number of visible months; for a year ending 30 April
            // with 4 months it is 12 - (4 - 4) = 12, not 4.
            int numberOfMonthsDevide = GetDivadeByMonth();

            // First spread the whole base evenly over every visible month. Example: 12000 kr over
            // a divisor of 12 gives 1000 kr in each of 12 slots. When the base is 0 (under 2400
            // kr) this step is skipped and the slots keep their old values until overwritten
            // below.
            if (GetField(846000025) > 0)
            {
                // Example: a base of 12000 with divisor 12 and numberOfMonths 4 writes 1000 into
                // each of the four slots the loop covers.
                tax = GetField(846000025) / numberOfMonthsDevide;

                // Slot i is field 846000030 + i, for i from 0 up to numberOfMonths - 1.
                for (int i = 0; i < this.numberOfMonths; i++)
                {
                    SetField(846000030 + i, tax);
                }
            }
            // Entered instalments then overwrite the first slots, all with the same amount from
            // 846000028, and their total is kept in accounted.
            if (numberOfInstalments > 0)
            {
                // Each entered instalment takes the same amount from 846000028; there is no
                // separate amount for each month.
                for (int i = 0; i < numberOfInstalments; i++)
                {
                    accounted += GetField(846000028);
                    SetField(846000030 + i, GetField(846000028));
                }

                // The remainder is spread only when there is a base and some months are left over.
                // Example: base 12000, 3 instalments of 2000 give accounted 6000, and the
                // remaining 6000 / (12 - 3) = 666.67 kr goes into each of slots 3 to 11.
                if (GetField(846000025) > 0 && numberOfInstalments < this.numberOfMonths)
                {
                    // Example: a base of 12000 and 2 instalments of 7000 give accounted 14000 and
                    // a remainder of -2000, which takes the negative branch below.
                    tax = GetField(846000025) - accounted;

                    // When the entered instalments exceed the base, the remaining months are set
                    // to 0 instead of a negative share.
                    if (tax < 0)
                    {
                        QuickMessage.Show("Summa enligt betalningsplanen överstiger den slutliga skatten.", QuickMessage.Image.Warning);

                        // Slots before numberOfInstalments keep their instalment amounts; only the
                        // months after them are set to 0.
                        for (long i = numberOfInstalments; i < this.numberOfMonths; i++)
                        {
                            SetField(846000030 + i, 0);
                        }
                    }
                    else
                    {
                        // The remainder is divided by the divisor minus the instalments, while the
                        // loop writes only up to numberOfMonths. Example: base 12000, divisor 12,
                        // numberOfMonths 10, three instalments of 2000 give 6000 / 9 = 666.67 in
                        // slots 3 to 9.
                        tax = tax / (numberOfMonthsDevide - numberOfInstalments);

                        for (long i = numberOfInstalments; i < this.numberOfMonths; i++)
                        {
                            SetField(846000030 + i, tax);
                        }
                    }

                }
                else if (accounted > GetField(846000025))
                {
                    QuickMessage.Show("Summa enligt betalningsplanen överstiger den slutliga skatten.", QuickMessage.Image.Warning);
                }
                else if(accounted < GetField(846000025))
                {
                    QuickMessage.Show("Den slutliga skatten överstiger summa enligt betalningsplanen.", QuickMessage.Image.Warning);
                }
                
            }

            // Slots past the last payment month of the fiscal year are blanked so a shorter year
            // never shows amounts left from a longer one.
            for (long i = this.numberOfMonths; i < 12; i++)
            {
                SetField(846000030 + i, null);
            }
        }

        /// <summary>
        /// Returns the divisor used to spread the base. Field 846000090 holds the period as
        /// start-end with a hyphen at index 8, so index 9 to 12 is the end year and index 13 to 16
        /// is the end month and day, read as a number (for example "0430" becomes 430).
        /// </summary>
        private int GetDivadeByMonth()
        {
            // The end month and day are parsed before the year test, so they are read even on the
            // 2013 and 2014 path that does not use them; a period text shorter than 17 characters
            // makes Substring throw.
            long month = FormatString.StringToLong(GetXField(846000090).Substring(13, 4));

            // For periods ending in 2013 or 2014 the base is split only over the months shown.
            if (GetXField(846000090).Substring(9, 4) == "2013" ||
                GetXField(846000090).Substring(9, 4) == "2014")
            {
                return numberOfMonths;
            }
            else
            {
                switch (month)
                {
                    // For a period ending 30 April the divisor is 12 minus the months missing
                    // before April; with numberOfMonths 2 it is 12 - (4 - 2) = 10. The 30 June and
                    // 31 August cases follow the same rule with 6 and 8.
                    case 430:
                        int top4 = 4 - numberOfMonths;
                        return 12 - top4;
                    case 630:
                        int top6 = 6 - numberOfMonths;
                        return 12 - top6;
                    case 831:
                        // Example for an end of 0831 with numberOfMonths 8: 8 - 8 = 0, so the
                        // divisor is the full 12.
                        int top8 = 8 - numberOfMonths;
                        return 12 - top8;
                    // For 31 December this reduces to numberOfMonths itself: 12 - (12 - n) = n.
                    case 1231:
                        int top12 = 12 - numberOfMonths;
                        return 12 - top12;
                    // Any other end date divides by 12 whatever the number of months.
                    default:
                        return 12;
                }   
            }
            
        }

        /// <summary>
        /// Fills the twelve due-date texts 846000070 to 846000081 for a period starting in the
        /// given month, each row one month after the first. Months outside 1 to 12 leave the texts
        /// as they were, and the loop at the end still blanks the rows past numberOfMonths.
        /// </summary>
        private void SetBetalningsPlanText(int month)
        {
            // Each case writes all twelve rows 846000070 to 846000081 with fixed texts whose years
            // are 2012 and 2013, whatever year the period itself has. UpdateBetalningsPlan sends
            // every 2014 start and every 2013 start ending in 2013 or 2014 to separate tables.
            switch (month)
            {
                // Start month 1 puts the first due date in February; each later case shifts the
                // whole list by one month.
                case 1:
                    // Row 846000070 holds the first due date and each following field the next
                    // month, so for start month 1 the last row already falls in the following
                    // year.
                    SetField(846000070, "13 Feb 2012");
                    SetField(846000071, "12 Mar 2012");
                    SetField(846000072, "12 Apr 2012");
                    SetField(846000073, "14 Maj 2012");
                    SetField(846000074, "12 Jun 2012");
                    SetField(846000075, "12 Jul 2012");
                    SetField(846000076, "17 Aug 2012");
                    SetField(846000077, "12 Sep 2012");
                    SetField(846000078, "12 Okt 2012");
                    SetField(846000079, "12 Nov 2012");
                    SetField(846000080, "12 Dec 2012");
                    SetField(846000081, "17 Jan 2013");
                    break;
                case 2:
                    SetField(846000070, "12 Mar 2012");
                    SetField(846000071, "12 Apr 2012");
                    SetField(846000072, "14 Maj 2012");
                    SetField(846000073, "12 Jun 2012");
                    SetField(846000074, "12 Jul 2012");
                    SetField(846000075, "17 Aug 2012");
                    SetField(846000076, "12 Sep 2012");
                    SetField(846000077, "12 Okt 2012");
                    SetField(846000078, "12 Nov 2012");
                    SetField(846000079, "12 Dec 2012");
                    SetField(846000080, "17 Jan 2013");
                    SetField(846000081, "13 Feb 2013");
                    break;
                case 3:
                    SetField(846000070, "12 Apr 2012");
                    SetField(846000071, "14 Maj 2012");
                    SetField(846000072, "12 Jun 2012");
                    SetField(846000073, "12 Jul 2012");
                    SetField(846000074, "17 Aug 2012");
                    SetField(846000075, "12 Sep 2012");
                    SetField(846000076, "12 Okt 2012");
                    SetField(846000077, "12 Nov 2012");
                    SetField(846000078, "12 Dec 2012");
                    SetField(846000079, "17 Jan 2013");
                    SetField(846000080, "13 Feb 2013");
                    SetField(846000081, "12 Mar 2013");
                    break;
                case 4:
                    SetField(846000070, "14 Maj 2012");
                    SetField(846000071, "12 Jun 2012");
                    SetField(846000072, "12 Jul 2012");
                    SetField(846000073, "17 Aug 2012");
                    SetField(846000074, "12 Sep 2012");
                    SetField(846000075, "12 Okt 2012");
                    SetField(846000076, "12 Nov 2012");
                    SetField(846000077, "12 Dec 2012");
                    SetField(846000078, "17 Jan 2013");
                    SetField(846000079, "13 Feb 2013");
                    SetField(846000080, "12 Mar 2013");
                    SetField(846000081, "12 Apr 2013");
                    break;
                case 5:
                    SetField(846000070, "12 Jun 2012");
                    SetField(846000071, "12 Jul 2012");
                    SetField(846000072, "17 Aug 2012");
                    SetField(846000073, "12 Sep 2012");
                    SetField(846000074, "12 Okt 2012");
                    SetField(846000075, "12 Nov 2012");
                    SetField(846000076, "12 Dec 2012");
                    SetField(846000077, "17 Jan 2013");
                    SetField(846000078, "13 Feb 2013");
                    SetField(846000079, "12 Mar 2013");
                    SetField(846000080, "12 Apr 2013");
                    SetField(846000081, "14 Maj 2013");
                    break;
                case 6:
                    SetField(846000070, "12 Jul 2012");
                    SetField(846000071, "17 Aug 2012");
                    SetField(846000072, "12 Sep 2012");
                    SetField(846000073, "12 Okt 2012");
                    SetField(846000074, "12 Nov 2012");
                    SetField(846000075, "12 Dec 2012");
                    SetField(846000076, "17 Jan 2013");
                    SetField(846000077, "13 Feb 2013");
                    SetField(846000078, "12 Mar 2013");
                    SetField(846000079, "12 Apr 2013");
                    SetField(846000080, "14 Maj 2013");
                    SetField(846000081, "12 Jun 2013");
                    break;
                case 7:
                    SetField(846000070, "17 Aug 2012");
                    SetField(846000071, "12 Sep 2012");
                    SetField(846000072, "12 Okt 2012");
                    SetField(846000073, "12 Nov 2012");
                    SetField(846000074, "12 Dec 2012");
                    SetField(846000075, "17 Jan 2013");
                    SetField(846000076, "13 Feb 2013");
                    SetField(846000077, "12 Mar 2013");
                    SetField(846000078, "12 Apr 2013");
                    SetField(846000079, "14 Maj 2013");
                    SetField(846000080, "12 Jun 2013");
                    SetField(846000081, "12 Jul 2013");
                    break;
                case 8:
                    SetField(846000070, "12 Sep 2012");
                    SetField(846000071, "12 Okt 2012");
                    SetField(846000072, "12 Nov 2012");
                    SetField(846000073, "12 Dec 2012");
                    SetField(846000074, "17 Jan 2013");
                    SetField(846000075, "13 Feb 2013");
                    SetField(846000076, "12 Mar 2013");
                    SetField(846000077, "12 Apr 2013");
                    SetField(846000078, "14 Maj 2013");
                    SetField(846000079, "12 Jun 2013");
                    SetField(846000080, "12 Jul 2013");
                    SetField(846000081, "17 Aug 2013");
                    break;
                case 9:
                    SetField(846000070, "12 Okt 2012");
                    SetField(846000071, "12 Nov 2012");
                    SetField(846000072, "12 Dec 2012");
                    SetField(846000073, "17 Jan 2013");
                    SetField(846000074, "13 Feb 2013");
                    SetField(846000075, "12 Mar 2013");
                    SetField(846000076, "12 Apr 2013");
                    SetField(846000077, "14 Maj 2013");
                    SetField(846000078, "12 Jun 2013");
                    SetField(846000079, "12 Jul 2013");
                    SetField(846000080, "17 Aug 2013");
                    SetField(846000081, "12 Sep 2013");
                    break;
                case 10:
                    SetField(846000070, "12 Nov 2012");
                    SetField(846000071, "12 Dec 2012");
                    SetField(846000072, "17 Jan 2013");
                    SetField(846000073, "13 Feb 2013");
                    SetField(846000074, "12 Mar 2013");
                    SetField(846000075, "12 Apr 2013");
                    SetField(846000076, "14 Maj 2013");
                    SetField(846000077, "12 Jun 2013");
                    SetField(846000078, "12 Jul 2013");
                    SetField(846000079, "17 Aug 2013");
                    SetField(846000080, "12 Sep 2013");
                    SetField(846000081, "12 Okt 2013");
                    break;
                case 11:
                    SetField(846000070, "12 Dec 2012");
                    SetField(846000071, "17 Jan 2013");
                    SetField(846000072, "13 Feb 2013");
                    SetField(846000073, "12 Mar 2013");
                    SetField(846000074, "12 Apr 2013");
                    SetField(846000075, "14 Maj 2013");
                    SetField(846000076, "12 Jun 2013");
                    SetField(846000077, "12 Jul 2013");
                    SetField(846000078, "17 Aug 2013");
                    SetField(846000079, "12 Sep 2013");
                    SetField(846000080, "12 Okt 2013");
                    SetField(846000081, "12 Nov 2013");
                    break;
                case 12:
                    SetField(846000070, "17 Jan 2013");
                    SetField(846000071, "13 Feb 2013");
                    SetField(846000072, "12 Mar 2013");
                    SetField(846000073, "12 Apr 2013");
                    SetField(846000074, "14 Maj 2013");
                    SetField(846000075, "12 Jun 2013");
                    SetField(846000076, "12 Jul 2013");
                    SetField(846000077, "17 Aug 2013");
                    SetField(846000078, "12 Sep 2013");
                    SetField(846000079, "12 Okt 2013");
                    SetField(846000080, "12 Nov 2013");
                    SetField(846000081, "12 Dec 2013");
                    break;
                default:
                    break;
            }
            // Only the first numberOfMonths rows stay; for a 10-month period rows 10 and 11 are
            // cleared. numberOfMonths has to be set before this method is called.
            for (int i = numberOfMonths; i < 12; i++)
            {
                SetField(846000070 + i, null);
            }
        }

        /// <summary>
        /// Sets numberOfMonths from the period in 846000090 and writes the matching due dates. It
        /// must run before SetBetalningsPlan, which reads numberOfMonths.
        /// </summary>
        private void UpdateBetalningsPlan()
        {
            // setText is false when the base is under 2400 kr; then numberOfMonths is left
            // unchanged and every due date is cleared.
            if (setText)
            {
                // The period is split on the hyphen into start and end dates; a period without a
                // hyphen leaves dates[1] missing and the index throws.
                string[] dates = GetXField(846000090).Split('-');
                DateTime startDate;
                DateTime endDate;

                // The TryParse results are not checked; an unparsable date stays
                // DateTime.MinValue, year 1, and falls into the generic branches below.
                DateTime.TryParse(CoreCommonTypes.Date.DateWithHyphen(dates[0]), out startDate);
                DateTime.TryParse(CoreCommonTypes.Date.DateWithHyphen(dates[1]), out endDate);

                // A period starting in 2011 uses the end month as the count and the table as if
                // the start were January; for an end in August this gives 8 rows from February
                // onward.
                if (startDate.Year == 2011)
                {
                    numberOfMonths = endDate.Month;
                    SetBetalningsPlanText(1);
                }
                else
                {
                    // Periods spanning two years other than into 2014 count months with the shared
                    // helper, then fall through to the table choice below.
                    if (startDate.Year != endDate.Year && endDate.Year != FormatString.StringToLong("2014"))
                    {
                        // Example: start year 2012 and end year 2013 take this branch, and the
                        // start month then picks a row of the 2012 table below. A start in 2014
                        // with an end in 2015 also lands here and then uses the 2014 table.
                        numberOfMonths = (int)CoreCommonTypes.Date.GetNoOfMonthsBetweenDates(dates[0], dates[1]);
                    }
                    else
                    {
                        // A period fully inside 2013 counts inclusive months; March to December
                        // gives 12 - 3 + 1 = 10. The 2013 table is used and the return skips the
                        // table choice below.
                        if (startDate.Year == FormatString.StringToLong("2013") && endDate.Year == FormatString.StringToLong("2013"))
                        {
                            numberOfMonths = endDate.Month - startDate.Month + 1;
                            // numberOfMonths is set on the line above because
                            // Set2013BetalningsPlanText blanks every row from that count onward.
                            Set2013BetalningsPlanText(startDate.Month);
                            return;
                        }
                        else if (startDate.Year == FormatString.StringToLong("2013") && endDate.Year == FormatString.StringToLong("2014"))
                        {
                            // Example: a period from month 7 of 2013 to month 6 of 2014 uses the
                            // helper's count and the 2013 table row for start month 7. Both 2013
                            // branches return, so the table choice below is never reached for
                            // them.
                            numberOfMonths = (int)CoreCommonTypes.Date.GetNoOfMonthsBetweenDates(dates[0], dates[1]);
                            Set2013BetalningsPlanText(startDate.Month);
                            return;
                        }
                        else
                        {
                            // Same-year periods other than 2013, and start years other than 2013
                            // that end in 2014, use the inclusive count end month - start month +
                            // 1.
                            numberOfMonths = endDate.Month - startDate.Month + 1;
                        }

                    }
                    // Only a start year of 2014 picks the 2014 table; every other remaining start
                    // year uses the table in SetBetalningsPlanText.
                    if (startDate.Year == int.Parse("2014"))
                    {
                        // Example: a 2014 period from month 3 to month 12 gives numberOfMonths 12
                        // - 3 + 1 = 10 and the start-month-3 rows of the 2014 table.
                        Set2014BetalningsPlanText(startDate.Month);
                    }
                    else
                    {
                        // Example: a 2012 period from month 1 to month 12 gives numberOfMonths 12
                        // and all twelve rows of case 1 in this table.
                        SetBetalningsPlanText(startDate.Month);    
                    }
                }
            }
            else
            {
                // All twelve due-date rows are cleared, not only those past numberOfMonths.
                for (int i = 0; i < 12; i++)
                {
                    SetField(846000070 + i, null);    
                }
                
            }
        }


        /// <summary>
        /// Same layout as SetBetalningsPlanText with the due dates for a period starting in 2014;
        /// month 1 gives a first due date in February 2014 and a last in January 2015.
        /// </summary>
        private void Set2014BetalningsPlanText(int month)
        {
            // The month argument is startDate.Month, so it is always between 1 and 12 when
            // UpdateBetalningsPlan calls this method.
            switch (month)
            {
                case 1:
                    SetField(846000070, "12 Feb 2014");
                    SetField(846000071, "12 Mar 2014");
                    SetField(846000072, "14 Apr 2014");
                    SetField(846000073, "12 Maj 2014");
                    SetField(846000074, "12 Jun 2014");
                    SetField(846000075, "14 Jul 2014");
                    SetField(846000076, "18 Aug 2014");
                    SetField(846000077, "12 Sep 2014");
                    SetField(846000078, "13 Okt 2014");
                    SetField(846000079, "12 Nov 2014");
                    SetField(846000080, "12 Dec 2014");
                    SetField(846000081, "19 Jan 2015");
                    break;
                case 2:
                    SetField(846000070, "12 Mar 2014");
                    SetField(846000071, "14 Apr 2014");
                    SetField(846000072, "12 Maj 2014");
                    SetField(846000073, "12 Jun 2014");
                    SetField(846000074, "14 Jul 2014");
                    SetField(846000075, "18 Aug 2014");
                    SetField(846000076, "12 Sep 2014");
                    SetField(846000077, "13 Okt 2014");
                    SetField(846000078, "12 Nov 2014");
                    SetField(846000079, "12 Dec 2014");
                    SetField(846000080, "19 Jan 2015");
                    SetField(846000081, "12 Feb 2015");
                    break;
                case 3:
                    SetField(846000070, "14 Apr 2014");
                    SetField(846000071, "12 Maj 2014");
                    SetField(846000072, "12 Jun 2014");
                    SetField(846000073, "14 Jul 2014");
                    SetField(846000074, "18 Aug 2014");
                    SetField(846000075, "12 Sep 2014");
                    SetField(846000076, "13 Okt 2014");
                    SetField(846000077, "12 Nov 2014");
                    SetField(846000078, "12 Dec 2014");
                    SetField(846000079, "19 Jan 2015");
                    SetField(846000080, "12 Feb 2015");
                    SetField(846000081, "12 Mar 2015");
                    break;
                case 4:
                    SetField(846000070, "12 Maj 2014");
                    SetField(846000071, "12 Jun 2014");
                    SetField(846000072, "14 Jul 2014");
                    SetField(846000073, "18 Aug 2014");
                    SetField(846000074, "12 Sep 2014");
                    SetField(846000075, "13 Okt 2014");
                    SetField(846000076, "12 Nov 2014");
                    SetField(846000077, "12 Dec 2014");
                    SetField(846000078, "19 Jan 2015");
                    SetField(846000079, "12 Feb 2015");
                    SetField(846000080, "12 Mar 2015");
                    SetField(846000081, "14 Apr 2015");
                    break;
                case 5:
                    SetField(846000070, "12 Jun 2014");
                    SetField(846000071, "14 Jul 2014");
                    SetField(846000072, "18 Aug 2014");
                    SetField(846000073, "12 Sep 2014");
                    SetField(846000074, "13 Okt 2014");
                    SetField(846000075, "12 Nov 2014");
                    SetField(846000076, "12 Dec 2014");
                    SetField(846000077, "19 Jan 2015");
                    SetField(846000078, "12 Feb 2015");
                    SetField(846000079, "12 Mar 2015");
                    SetField(846000080, "14 Apr 2015");
                    SetField(846000081, "12 Maj 2015");
                    break;
                case 6:
                    SetField(846000070, "14 Jul 2014");
                    SetField(846000071, "18 Aug 2014");
                    SetField(846000072, "12 Sep 2014");
                    SetField(846000073, "13 Okt 2014");
                    SetField(846000074, "12 Nov 2014");
                    SetField(846000075, "12 Dec 2014");
                    SetField(846000076, "19 Jan 2015");
                    SetField(846000077, "12 Feb 2015");
                    SetField(846000078, "12 Mar 2015");
                    SetField(846000079, "14 Apr 2015");
                    SetField(846000080, "12 Maj 2015");
                    SetField(846000081, "12 Jun 2015");
                    break;
                case 7:
                    SetField(846000070, "18 Aug 2014");
                    SetField(846000071, "12 Sep 2014");
                    SetField(846000072, "13 Okt 2014");
                    SetField(846000073, "12 Nov 2014");
                    SetField(846000074, "12 Dec 2014");
                    SetField(846000075, "19 Jan 2015");
                    SetField(846000076, "12 Feb 2015");
                    SetField(846000077, "12 Mar 2015");
                    SetField(846000078, "14 Apr 2015");
                    SetField(846000079, "12 Maj 2015");
                    SetField(846000080, "12 Jun 2015");
                    SetField(846000081, "14 Jul 2015");
                    break;
                case 8:
                    SetField(846000070, "12 Sep 2014");
                    SetField(846000071, "13 Okt 2014");
                    SetField(846000072, "12 Nov 2014");
                    SetField(846000073, "12 Dec 2014");
                    SetField(846000074, "19 Jan 2015");
                    SetField(846000075, "12 Feb 2015");
                    SetField(846000076, "12 Mar 2015");
                    SetField(846000077, "14 Apr 2015");
                    SetField(846000078, "12 Maj 2015");
                    SetField(846000079, "12 Jun 2015");
                    SetField(846000080, "14 Jul 2015");
                    SetField(846000081, "17 Aug 2015");
                    break;
                case 9:
                    SetField(846000070, "13 Okt 2014");
                    SetField(846000071, "12 Nov 2014");
                    SetField(846000072, "12 Dec 2014");
                    SetField(846000073, "19 Jan 2015");
                    SetField(846000074, "12 Feb 2015");
                    SetField(846000075, "12 Mar 2015");
                    SetField(846000076, "14 Apr 2015");
                    SetField(846000077, "12 Maj 2015");
                    SetField(846000078, "12 Jun 2015");
                    SetField(846000079, "14 Jul 2015");
                    SetField(846000080, "17 Aug 2015");
                    SetField(846000081, "12 Sep 2015");
                    break;
                case 10:
                    SetField(846000070, "12 Nov 2014");
                    SetField(846000071, "12 Dec 2014");
                    SetField(846000072, "19 Jan 2015");
                    SetField(846000073, "12 Feb 2015");
                    SetField(846000074, "12 Mar 2015");
                    SetField(846000075, "14 Apr 2015");
                    SetField(846000076, "12 Maj 2015");
                    SetField(846000077, "12 Jun 2015");
                    SetField(846000078, "14 Jul 2015");
                    SetField(846000079, "17 Aug 2015");
                    SetField(846000080, "12 Sep 2015");
                    SetField(846000081, "12 Okt 2015");
                    break;
                case 11:
                    SetField(846000070, "12 Dec 2014");
                    SetField(846000071, "19 Jan 2015");
                    SetField(846000072, "12 Feb 2015");
                    SetField(846000073, "12 Mar 2015");
                    SetField(846000074, "14 Apr 2015");
                    SetField(846000075, "12 Maj 2015");
                    SetField(846000076, "12 Jun 2015");
                    SetField(846000077, "14 Jul 2015");
                    SetField(846000078, "17 Aug 2015");
                    SetField(846000079, "12 Sep 2015");
                    SetField(846000080, "12 Okt 2015");
                    SetField(846000081, "12 Nov 2015");
                    break;
                case 12:
                    SetField(846000070, "19 Jan 2015");
                    SetField(846000071, "12 Feb 2015");
                    SetField(846000072, "12 Mar 2015");
                    SetField(846000073, "14 Apr 2015");
                    SetField(846000074, "12 Maj 2015");
                    SetField(846000075, "12 Jun 2015");
                    SetField(846000076, "14 Jul 2015");
                    SetField(846000077, "17 Aug 2015");
                    SetField(846000078, "12 Sep 2015");
                    SetField(846000079, "12 Okt 2015");
                    SetField(846000080, "12 Nov 2015");
                    SetField(846000081, "12 Dec 2015");
                    break;
                default:
                    break;
            }
            // Rows past numberOfMonths are blanked, so numberOfMonths must already match this
            // period.
            for (int i = numberOfMonths; i < 12; i++)
            {
                SetField(846000070 + i, null);
            }
        }

        /// <summary>
        /// Same layout as SetBetalningsPlanText with the due dates for a period starting in 2013;
        /// month 1 gives a first due date in February 2013 and a last in January 2014.
        /// </summary>
        private void Set2013BetalningsPlanText(int month)
        {
            // Called from the two 2013 branches of UpdateBetalningsPlan with startDate.Month after
            // numberOfMonths is set; start month 12 puts all twelve rows in 2014.
            switch (month)
            {
                case 1:
                    SetField(846000070, "13 Feb 2013");
                    SetField(846000071, "12 Mar 2013");
                    SetField(846000072, "12 Apr 2013");
                    SetField(846000073, "14 Maj 2013");
                    SetField(846000074, "12 Jun 2013");
                    SetField(846000075, "12 Jul 2013");
                    SetField(846000076, "19 Aug 2013");
                    SetField(846000077, "12 Sep 2013");
                    SetField(846000078, "14 Okt 2013");
                    SetField(846000079, "12 Nov 2013");
                    SetField(846000080, "12 Dec 2013");
                    SetField(846000081, "17 Jan 2014");
                    break;
                case 2:
                    SetField(846000070, "12 Mar 2013");
                    SetField(846000071, "12 Apr 2013");
                    SetField(846000072, "14 Maj 2013");
                    SetField(846000073, "12 Jun 2013");
                    SetField(846000074, "12 Jul 2013");
                    SetField(846000075, "19 Aug 2013");
                    SetField(846000076, "12 Sep 2013");
                    SetField(846000077, "14 Okt 2013");
                    SetField(846000078, "12 Nov 2013");
                    SetField(846000079, "12 Dec 2013");
                    SetField(846000080, "17 Jan 2014");
                    SetField(846000081, "12 Feb 2014");
                    break;
                case 3:
                    SetField(846000070, "12 Apr 2013");
                    SetField(846000071, "14 Maj 2013");
                    SetField(846000072, "12 Jun 2013");
                    SetField(846000073, "12 Jul 2013");
                    SetField(846000074, "19 Aug 2013");
                    SetField(846000075, "12 Sep 2013");
                    SetField(846000076, "14 Okt 2013");
                    SetField(846000077, "12 Nov 2013");
                    SetField(846000078, "12 Dec 2013");
                    SetField(846000079, "17 Jan 2014");
                    SetField(846000080, "12 Feb 2014");
                    SetField(846000081, "12 Mar 2014");
                    break;
                case 4:
                    SetField(846000070, "14 Maj 2013");
                    SetField(846000071, "12 Jun 2013");
                    SetField(846000072, "12 Jul 2013");
                    SetField(846000073, "19 Aug 2013");
                    SetField(846000074, "12 Sep 2013");
                    SetField(846000075, "14 Okt 2013");
                    SetField(846000076, "12 Nov 2013");
                    SetField(846000077, "12 Dec 2013");
                    SetField(846000078, "17 Jan 2014");
                    SetField(846000079, "12 Feb 2014");
                    SetField(846000080, "12 Mar 2014");
                    SetField(846000081, "14 Apr 2014");
                    break;
                case 5:
                    SetField(846000070, "12 Jun 2013");
                    SetField(846000071, "12 Jul 2013");
                    SetField(846000072, "19 Aug 2013");
                    SetField(846000073, "12 Sep 2013");
                    SetField(846000074, "14 Okt 2013");
                    SetField(846000075, "12 Nov 2013");
                    SetField(846000076, "12 Dec 2013");
                    SetField(846000077, "17 Jan 2014");
                    SetField(846000078, "12 Feb 2014");
                    SetField(846000079, "12 Mar 2014");
                    SetField(846000080, "14 Apr 2014");
                    SetField(846000081, "12 Maj 2014");
                    break;
                case 6:
                    SetField(846000070, "12 Jul 2013");
                    SetField(846000071, "19 Aug 2013");
                    SetField(846000072, "12 Sep 2013");
                    SetField(846000073, "14 Okt 2013");
                    SetField(846000074, "12 Nov 2013");
                    SetField(846000075, "12 Dec 2013");
                    SetField(846000076, "17 Jan 2014");
                    SetField(846000077, "12 Feb 2014");
                    SetField(846000078, "12 Mar 2014");
                    SetField(846000079, "14 Apr 2014");
                    SetField(846000080, "12 Maj 2014");
                    SetField(846000081, "12 Jun 2014");
                    break;
                case 7:
                    SetField(846000070, "19 Aug 2013");
                    SetField(846000071, "12 Sep 2013");
                    SetField(846000072, "14 Okt 2013");
                    SetField(846000073, "12 Nov 2013");
                    SetField(846000074, "12 Dec 2013");
                    SetField(846000075, "17 Jan 2014");
                    SetField(846000076, "12 Feb 2014");
                    SetField(846000077, "12 Mar 2014");
                    SetField(846000078, "14 Apr 2014");
                    SetField(846000079, "12 Maj 2014");
                    SetField(846000080, "12 Jun 2014");
                    SetField(846000081, "14 Jul 2014");
                    break;
                case 8:
                    SetField(846000070, "12 Sep 2013");
                    SetField(846000071, "14 Okt 2013");
                    SetField(846000072, "12 Nov 2013");
                    SetField(846000073, "12 Dec 2013");
                    SetField(846000074, "17 Jan 2014");
                    SetField(846000075, "12 Feb 2014");
                    SetField(846000076, "12 Mar 2014");
                    SetField(846000077, "14 Apr 2014");
                    SetField(846000078, "12 Maj 2014");
                    SetField(846000079, "12 Jun 2014");
                    SetField(846000080, "14 Jul 2014");
                    SetField(846000081, "18 Aug 2014");
                    break;
                case 9:
                    SetField(846000070, "14 Okt 2013");
                    SetField(846000071, "12 Nov 2013");
                    SetField(846000072, "12 Dec 2013");
                    SetField(846000073, "17 Jan 2014");
                    SetField(846000074, "12 Feb 2014");
                    SetField(846000075, "12 Mar 2014");
                    SetField(846000076, "14 Apr 2014");
                    SetField(846000077, "12 Maj 2014");
                    SetField(846000078, "12 Jun 2014");
                    SetField(846000079, "14 Jul 2014");
                    SetField(846000080, "18 Aug 2014");
                    SetField(846000081, "12 Sep 2014");
                    break;
                case 10:
                    SetField(846000070, "12 Nov 2013");
                    SetField(846000071, "12 Dec 2013");
                    SetField(846000072, "17 Jan 2014");
                    SetField(846000073, "12 Feb 2014");
                    SetField(846000074, "12 Mar 2014");
                    SetField(846000075, "14 Apr 2014");
                    SetField(846000076, "12 Maj 2014");
                    SetField(846000077, "12 Jun 2014");
                    SetField(846000078, "14 Jul 2014");
                    SetField(846000079, "18 Aug 2014");
                    SetField(846000080, "12 Sep 2014");
                    SetField(846000081, "13 Okt 2014");
                    break;
                case 11:
                    SetField(846000070, "12 Dec 2013");
                    SetField(846000071, "17 Jan 2014");
                    SetField(846000072, "12 Feb 2014");
                    SetField(846000073, "12 Mar 2014");
                    SetField(846000074, "14 Apr 2014");
                    SetField(846000075, "12 Maj 2014");
                    SetField(846000076, "12 Jun 2014");
                    SetField(846000077, "14 Jul 2014");
                    SetField(846000078, "18 Aug 2014");
                    SetField(846000079, "12 Sep 2014");
                    SetField(846000080, "13 Okt 2014");
                    SetField(846000081, "12 Nov 2014");
                    break;
                case 12:
                    SetField(846000070, "17 Jan 2014");
                    SetField(846000071, "12 Feb 2014");
                    SetField(846000072, "12 Mar 2014");
                    SetField(846000073, "14 Apr 2014");
                    SetField(846000074, "12 Maj 2014");
                    SetField(846000075, "12 Jun 2014");
                    SetField(846000076, "14 Jul 2014");
                    SetField(846000077, "18 Aug 2014");
                    SetField(846000078, "12 Sep 2014");
                    SetField(846000079, "13 Okt 2014");
                    SetField(846000080, "12 Nov 2014");
                    SetField(846000081, "12 Dec 2014");
                    break;
                default:
                    break;
            }
            // Rows past numberOfMonths are blanked, so numberOfMonths must already match this
            // period.
            for (int i = numberOfMonths; i < 12; i++)
            {
                SetField(846000070 + i, null);
            }
        }

        /// <summary>
        /// Sets the organisation type text 846000091 from the prefix of the ten-digit number.
        /// Numbers of other lengths, or prefixes that match no rule, leave the field as it was.
        /// </summary>
        private void SetOrganisationFromOrgNr()
        {
            // Hyphens are removed before the length test, so "556000-0000" passes as ten digits.
            string orgNr = WinSkattMain.Instance.BasInfo.PersonNo.Replace("-", "");
            // Example: a number that still has twelve characters after the hyphens are removed
            // fails the length test, and the type text keeps its value.
            if (orgNr != null && orgNr.Length == 10)
            {

                // 556 is tested before the single-digit prefixes, so a number starting with 556 is
                // never taken for another type, while other numbers starting with 5 match no rule.
                if (orgNr.StartsWith("556"))
                    SetField(846000091, "Aktiebolag");
                else if (orgNr.StartsWith("7"))
                {
                    // For numbers starting with 7 or 8 the third digit must be 2 or more before a
                    // type is set; a non-digit there makes int.Parse throw.
                    char c = orgNr[2];
                    // Example: a number starting 722 has third digit 2 and gets "Ekonomisk
                    // förening", while one starting 710 has third digit 0 and is left unchanged.
                    if (int.Parse(c.ToString()) >= 2)
                        SetField(846000091, "Ekonomisk förening");
                }
                else if (orgNr.StartsWith("8"))
                {
                    // Same third-digit rule for prefix 8: a number starting 823 sets the text, one
                    // starting 801 does not.
                    if (int.Parse(orgNr[2].ToString()) >= 2)
                        SetField(846000091, "Ideell förening/stiftelse");
                }
                else if (orgNr.StartsWith("9"))
                    SetField(846000091, "Handelsbolag");
            }
        }

        /// <summary>
        /// Sets or clears the label in 846000012. The trading partnership form (140) uses that
        /// label for its own base text, set in PreProcessForm, so no branch here overwrites it when
        /// mainForm is 140.
        /// </summary>
        private void SetMomsText()
        {

            // Uses the base GetMainForm directly, not GetMainFormNo, so only the running
            // calculation type can turn a 0 into 140 below; the presence of source forms plays no
            // part.
            long mainForm = GetMainForm();

            // With no main form open, a partnership tax calculation in progress is treated as form
            // 140.
            if (mainForm == 0)
            {
                // Without a running calculation mainForm stays 0, and the label branches below
                // treat it as a form other than the partnership form.
                if (SkatteberakningMain.Skatteberakning.Instance != null)
                {
                    if ((SkatteberakningMain.Skatteberakning.Instance.typeOfBerakning == SkatteberakningMain.Skatteberakning.TypeOfBerakning.Handelsbolag ||
                        SkatteberakningMain.Skatteberakning.Instance.typeOfBerakning == SkatteberakningMain.Skatteberakning.TypeOfBerakning.HandelsbolagNY))
                    {
                        // Only the local value changes; company and foundation calculation types
                        // leave it at 0.
                        mainForm = 140;
                    }
                }
            }

            // The VAT label is shown only when the period does not end in 2013 and the field
            // 846000011 is not zero.
            if ((GetXField(846000090).Length < 13 || GetXField(846000090).Substring(9, 4) != "2013") && GetField(846000011) != 0)
            {
                // GetMainForm is read again here, so the fallback to 140 above does not apply to
                // this test.
                if (WinSkattMain.Instance.BasInfo.PersonNo.Length != 0 && GetMainForm() != 140)
                {
                    // The label names the return, INK2 or INK3, matching the declaration type of
                    // the number; other types leave the label unchanged.
                    if (WinSkattMain.GetTypeOfDeclaration(WinSkattMain.Instance.BasInfo.PersonNo) == WinSkattMain.DeclarationType.P2)
                    {
                        // 846000012 is the row PreProcessForm clears for companies and
                        // foundations; this method runs after that clearing, so the VAT text
                        // written here is what remains.
                        SetField(846000012, "Moms att redovisa i INK2");
                    }
                    else if (WinSkattMain.GetTypeOfDeclaration(WinSkattMain.Instance.BasInfo.PersonNo) == WinSkattMain.DeclarationType.P3)
                    {
                        SetField(846000012, "Moms att redovisa i INK3");
                    }
                }
                else
                {
                    // Reached when the number is empty or the base main form is 140. The generic
                    // text is written unless the local value, including its fallback, is 140.
                    if (mainForm != 140)
                    {
                        SetField(846000012, "Moms i inkomstdeklaration");
                    }
                }

            }
            else
            {
                // A period ending in 2013, or a zero in 846000011, clears the label, again except
                // when the local main form is 140.
                if (mainForm != 140)
                {
                    SetField(846000012, null);
                }
            }
        
        }

        /// <summary>
        /// Finds the main form number: 135 for limited companies, 190 for foundations, 140 for
        /// trading partnerships. A nonzero form from the base class wins; otherwise the running tax
        /// calculation type decides, and only when there is none does the existence of a tax
        /// calculation form decide.
        /// </summary>
        private long GetMainFormNo()
        {
            // A nonzero value from the base class is returned unchanged, even when it is none of
            // 135, 140 and 190.
            long mainFormNo = base.GetMainForm();
           // When a tax calculation is running, its type is returned even if it matches no case,
           // which leaves 0.
           if (SkatteberakningMain.Skatteberakning.Instance != null && mainFormNo == 0)
            {
                switch (SkatteberakningMain.Skatteberakning.Instance.typeOfBerakning)
                {
                    case SkatteberakningMain.Skatteberakning.TypeOfBerakning.Aktiebolag:
                    case SkatteberakningMain.Skatteberakning.TypeOfBerakning.AktiebolagNY:
                        // The plain and the NY calculation types map to the same form number for
                        // each entity.
                        mainFormNo = 135;
                        break;
                    case SkatteberakningMain.Skatteberakning.TypeOfBerakning.Stiftelse:
                    case SkatteberakningMain.Skatteberakning.TypeOfBerakning.StiftelseNY:
                        mainFormNo = 190;
                        break;
                    case SkatteberakningMain.Skatteberakning.TypeOfBerakning.Handelsbolag:
                    case SkatteberakningMain.Skatteberakning.TypeOfBerakning.HandelsbolagNY:
                        mainFormNo = 140;
                        break;
                    default:
                        break;
                }
                return mainFormNo;
            }
            // Reached only when no calculation is running; a 0 here is then resolved from which
            // source forms exist.
            if (mainFormNo == 0)
            {
                // The existence checks run in this order, so a company calculation wins when
                // several exist.
                if (FormExist(905, 1)||FormExist(915, 1))
                {
                    // Either the 2012 or the 2013 source form is enough to pick the company
                    // number.
                    mainFormNo = 135;
                }
                else if (FormExist(920, 1)||FormExist(925, 1))
                {
                    mainFormNo = 190;
                }
                else if (FormExist(370, 1) || FormExist(375, 1))
                {
                    mainFormNo = 140;
                }
            }
            // Returns 0 when nothing matches; PreProcessForm then takes its default company path,
            // and ProcessControl stores no entries.
            return mainFormNo;
        }

        #endregion

    }
}
