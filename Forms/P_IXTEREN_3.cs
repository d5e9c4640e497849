/*
 * Handles the third IXTEREN page, where each group of controls yields one derived amount that
 * feeds one of two page totals, 595010016 or 595010054. A change recomputes the group's amount,
 * then the total, then SumAll, in that order. The order matters because SumAll copies one of those
 * totals into 595000012 and would otherwise carry the old figure. SumAll picks 595010054 when the
 * start in 595000007 is earlier than 20120101, and 595010016 otherwise. When the page opens,
 * SetDates fills the period fields 595010018 and 595010038.
 */
namespace Forms
{
    using System.CodeDom.Compiler;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Resources;

    public class P_IXTEREN_3 : P_IXTEREN
    {
        public P_IXTEREN_3(long pageNo, long multNo) : base(pageNo, multNo)
        {
        }//class constructor

        public override int PreProcessForm()
        {            
            base.PreProcessForm();            
            SetDates();            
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

            // Each case list also contains the field it writes, so editing a result recomputes it
            // from its inputs and replaces the typed value.
            switch (controlNo)
            {
                case 595010002:
                case 595010003:
                case 595010004:
                case 595010005:
                    {
                        // This is a product of three inputs, so 2, 3 and 5 give 30. The total
                        // below uses the stored 595010008 and 595010011 as they are, without
                        // recomputing them.
                        SetField(595010005, GetField(595010002, null) * GetField(595010003, null) * GetField(595010004, null));
                        // 595010016 subtracts the three group results from 595010001 and adds
                        // 595010015, for example 1000 − 30 − 150 − 0 + 0 = 820.
                        SetField(595010016, (GetField(595010001, null) - GetField(595010005, null) - GetField(595010008, null) -
                            GetField(595010011, null) + GetField(595010015, null)));
                        SumAll();
                        break;
                    }
                case 595010006:
                case 595010007:                
                case 595010008:
                    {
                        // This is a percentage row: the rate in 595010007 is divided by 100, so
                        // 1000 at 15 gives 150.
                        SetField(595010008, GetField(595010006, null) * (GetField(595010007, null) / 100.0));
                        SetField(595010016, (GetField(595010001, null) - GetField(595010005, null) - GetField(595010008, null) -
                            GetField(595010011, null) + GetField(595010015, null)));
                        SumAll();
                        break;
                    }
                case 595010009:
                case 595010010:                
                case 595010011:
                    {
                        // The third group of the first total uses the same percentage rule, with
                        // amount 595010009 and rate 595010010.
                        SetField(595010011, GetField(595010009, null) * (GetField(595010010, null) / 100.0));
                        SetField(595010016, (GetField(595010001, null) - GetField(595010005, null) - GetField(595010008, null) -
                            GetField(595010011, null) + GetField(595010015, null)));
                        SumAll();
                        break;
                    }
                case 595010001:
                case 595010015:
                case 595010016:
                    {
                        // Only the total is recomputed here, and the three group results enter at
                        // their stored values.
                        SetField(595010016, (GetField(595010001, null) - GetField(595010005, null) - GetField(595010008, null) -
                            GetField(595010011, null) + GetField(595010015, null)));
                        SumAll();
                        break;
                    }

                case 595010022:
                case 595010023:
                case 595010024:
                case 595010025:
                    {
                        // This is a three-factor product like 595010005, but it feeds the second
                        // total, 595010054.
                        SetField(595010025, GetField(595010022, null) * GetField(595010023, null) * GetField(595010024, null));                        
                        // 595010054 adds the four amounts 595010021, 595010034, 595010041 and
                        // 595010053 and subtracts the six group results. For example, added
                        // amounts summing to 5000 and results summing to 1200 give 3800.
                        SetField(595010054, (SumFields(595010021, 595010034, 595010041, 595010053) - 
                            SumFields(595010025, 595010030, 
                             595010033, 595010045, 595010049, 595010052)));

                        SumAll();
                        break;
                    }
                case 595010028:
                case 595010029:
                case 595010030:
                    {
                        // The percentage rows for the second total follow the same rule, amount ×
                        // rate / 100, so 2000 at 10 gives 200.
                        SetField(595010030, GetField(595010028, null) * (GetField(595010029, null) / 100.0));
                        SetField(595010054, (SumFields(595010021, 595010034, 595010041, 595010053) -
                           SumFields(595010025, 595010030,
                            595010033, 595010045, 595010049, 595010052)));
                        SumAll();
                        break;
                    }
                case 595010031:
                case 595010032:                
                case 595010033:
                    {
                        SetField(595010033, GetField(595010031, null) * (GetField(595010032, null) / 100.0));
                        SetField(595010054, (SumFields(595010021, 595010034, 595010041, 595010053) -
                                                      SumFields(595010025, 595010030,
                                       595010033, 595010045, 595010049, 595010052)));


                        SumAll();
                        break;
                    }
                case 595010042:
                case 595010043:
                case 595010044:
                case 595010045:
                    {
                        // The fourth group is again a three-factor product, and 595010045 enters
                        // the subtraction in 595010054.
                        SetField(595010045, GetField(595010042, null) * GetField(595010043, null) * GetField(595010044, null));
                        SetField(595010054, (SumFields(595010021, 595010034, 595010041, 595010053) -
                                                     SumFields(595010025, 595010030,
                                       595010033, 595010045, 595010049, 595010052)));


                        SumAll();
                        break;
                    }
                case 595010047:
                case 595010048:                
                case 595010049:
                    {
                        SetField(595010049, GetField(595010047, null) * (GetField(595010048, null) / 100.0));
                        SetField(595010054, (SumFields(595010021, 595010034, 595010041, 595010053) -
                                                      SumFields(595010025, 595010030,
                                       595010033, 595010045, 595010049, 595010052)));

                        SumAll();
                        break;
                    }
                case 595010050:
                case 595010051:
                case 595010052:
                    {
                        SetField(595010052, GetField(595010050, null) * (GetField(595010051, null) / 100.0));
                        SetField(595010054, (SumFields(595010021, 595010034, 595010041, 595010053) -
                                                          SumFields(595010025, 595010030,
                                           595010033, 595010045, 595010049, 595010052)));


                        SumAll();
                        break;
                    }

                case 595010021:
                case 595010034:
                case 595010041:
                case 595010053:
                case 595010054:
                    {
                        // Editing one of the added amounts, or the total itself, only recomputes
                        // 595010054 from the stored group results before SumAll runs.
                        SetField(595010054, (SumFields(595010021, 595010034, 595010041, 595010053) -
                                                   SumFields(595010025, 595010030,
                                   595010033, 595010045, 595010049, 595010052)));


                        SumAll();
                        break;
                    }
            }
            // The method returns 0 whether or not controlNo matched a case.
            return 0;
        }

        /// <summary>
        /// The choice argument is unused, and a right-click acts as a button click on the control.
        /// </summary>
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            base.ProcessButtonClicked(controlNo);            
            return 0;
        }
    }
}
