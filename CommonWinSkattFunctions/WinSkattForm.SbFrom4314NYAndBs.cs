// Тут находяться классы отвечающие за обработку блоков и строк определенных форм файла WinSkatt



using CoreEventManager;
using CoreConversionManager;
using CorePrintEngine;


using System.Windows;

using CoreMainForm;
using CoreFormModel;
using CoreCommonTypes;


using WinSkattMainClass;


using CoreFileSerializer;


namespace CommonWinSkattFunctions
{
    public partial class WinSkattForm : MainForm
    {
        #region Renumber
        /// <summary>
        /// Copies and derives values from instance 1 of form 418 into this form, but only when form
        /// 418 exists and the selector text field holds "4314NY". The argument only chooses the
        /// target range. "SB" checks selector 900010037 and writes fields whose IDs begin with 900.
        /// Any other string, null included, checks selector 910010037 and writes the 910 series.
        /// Both branches run the same steps in the same order, so a change to one usually needs the
        /// same change in the other.
        /// </summary>
        public void GetValuesFrom4314NYtoSB(string type)
        {
            // String == compares by value and is case-sensitive, so "sb", an empty string or null
            // all take the else branch that writes the 910 series.
            if (type == "SB")
            {
                // When form 418 is absent or the selector differs, nothing is written, and earlier
                // values in the target fields stay as they were instead of being cleared.
                if (this.FormExist(418, 1))
                {
                    if (this.GetXField(900010037, 1) == "4314NY")
                    {
                        // personEinkSB is 1.67 percent of 418005072; for example 10000 * 1.67 /
                        // 100 gives 167. It is computed once and added into both 900000022 and
                        // 900000148, so both carry the same amount.
                        double personEinkSB = this.GetField(418005072, 1) * 1.67 / 100;
                        this.SetField(900000018, this.GetField(418000020, 1) + this.GetField(418000021, 1));//7
                        this.SetField(900000019, this.GetField(418000023, 1) + this.GetField(418000024, 1));//8
                        this.SetField(900000020, this.GetField(418000080, 1) + this.GetField(418005060, 1));//9
                        // The difference 418000040 − 418000041 goes through CTMath.PosValue before
                        // it is stored.
                        this.SetField(900000106, CTMath.PosValue(this.GetField(418000040, 1) - this.GetField(418000041, 1)));//10
                        // Three amounts are added: 418005070, 418005071 and personEinkSB. Then
                        // 418005073 and 418005074 are added, and 418005075, the PosValue of
                        // (418005076 − 1000) and 418005077 are subtracted. Example: with 418005076
                        // = 1500 the term is PosValue(500); with 800 it is PosValue(−200).
                        this.SetField(900000022, this.GetField(418005070, 1)
                            + this.GetField(418005071, 1) + personEinkSB + this.GetField(418005073, 1)
                            + this.GetField(418005074, 1) - this.GetField(418005075, 1)
                            - CTMath.PosValue(this.GetField(418005076, 1) - 1000)
                            - this.GetField(418005077, 1));//11
                        this.SetField(900000024, this.GetField(418005040, 1));//12
                        this.SetField(900000071, this.GetField(418000022, 1));//13

                        this.SetField(900000025, this.GetField(418000025, 1));//14
                        this.SetField(900000026, this.GetField(418000026, 1));//15

                        // The emptiness check asks the shared WinSkattMain.Instance.AnyForm, not
                        // this form. When that reports 418000061 empty, 900000049 is not written
                        // and keeps its previous value.
                        if (!WinSkattMainClass.WinSkattMain.Instance.AnyForm.EmptyField(418000061, 1))
                            this.SetField(900000049, this.GetField(418000061, 1)); //участие МВ

                        //Судебные Решения
                        //размер присужденных должнику алиментов или выплат некоммерческих организациий:
                        this.SetField(900000052, this.GetField(418005197, 1));
                        //размер присужденной должнику алиментов
                        this.SetField(900000082, this.GetField(418005198, 1));
                        //материальная выгода
                        this.SetField(900000054, this.GetField(418005199, 1));

                        //участие налогоплательщика
                        this.SetField(900000051, this.GetField(418005192, 1));
                        //участие налогоплательщика (начало)
                        this.SetField(900000055, this.GetField(418005190, 1));
                        //участие налогоплательщика (конец)
                        this.SetField(900000056, this.GetField(418005191, 1));

                        //участие Морского Ведомства
                        this.SetField(900000073, this.GetField(418005193, 1));
                        //участие Морского Ведомства (начало)
                        this.SetField(900000072, this.GetField(418005194, 1));
                        //участие Морского Ведомства (конец)
                        this.SetField(900000171, this.GetField(418005195, 1));

                        // The court-decision block above maps 418005190–418005199 onto targets
                        // that are not contiguous (900000051–056, 072, 073, 082, 170, 171), so no
                        // target ID can be worked out from its source ID by an offset.
                        this.SetField(900000170, this.GetField(418005196, 1));//Судебные решения

                        this.SetField(900000061, this.GetField(418000027, 1));//16
                        this.SetField(900000074, this.GetField(418000028, 1));//17

                        // The target holds the sum of 418000029 and 418005211.
                        this.SetField(900000060, this.GetField(418000029, 1) + this.GetField(418005211, 1));//18
                        this.SetField(900000095, this.GetField(418005210, 1));//Из данных отказ от дохода нерезидента

                        this.SetField(900000123, this.GetField(418000101, 1)
                            + this.GetField(418000112, 1));//27
                        // This is the same 418000020 + 418000021 sum that was already written to
                        // 900000018.
                        this.SetField(900000126, this.GetField(418000020, 1)
                            + this.GetField(418000021, 1));//28
                        // SumFieldsMultNo gets 1 and eleven form 418 field IDs, mixing the
                        // 4180001xx and 4180050xx ranges, and its result is added to 418000131.
                        this.SetField(900000135, this.GetField(418000131, 1)
                            + this.SumFieldsMultNo(1, 418000101, 418000102, 418000103, 418000104, 418000105, 418000115,
                            418000118, 418000119, 418005040, 418005041, 418005042));//36
                        this.SetField(900000136, this.GetField(418005050, 1));
                        this.SetField(900000137, this.GetField(418005051, 1));
                        this.SetField(900000138, this.GetField(418005052, 1));
                        this.SetField(900000139, this.GetField(418005053, 1));

                        // The calculation is PosValue(135 − PosValue(136 − 10000) − 137 − 138 −
                        // PosValue(139 − 5000)) over the 9000001xx targets just written. Example:
                        // with 136 = 12000 and 139 = 3000, the inner terms are PosValue(2000) and
                        // PosValue(−2000).
                        this.SetField(900000017, CTMath.PosValue(this.GetField(900000135, 1)
                            - CTMath.PosValue(this.GetField(900000136, 1) - 10000)
                            - this.GetField(900000137, 1) - this.GetField(900000138, 1)
                            - CTMath.PosValue(this.GetField(900000139, 1) - 5000)));
                        // There are three cases. If both day counts are zero, the defaults below
                        // are used. If 418005080 is larger, 900000116 becomes 1 and 418005080
                        // supplies the days. Otherwise, including two equal nonzero values,
                        // 900000116 becomes 0 and 418005081 supplies them. Example: 200 and 100
                        // give 115 = 1, 116 = 1, 117 = 0 and 118 = 200, while 150 and 150 give 116
                        // = 0 and 118 = 150.
                        if (this.GetField(418005080, 1) != 0.0 || this.GetField(418005081, 1) != 0.0)
                        {
                            if (this.GetField(418005080, 1) > this.GetField(418005081, 1))
                            {
                                this.SetField(900000115, 1);// если период дохода:непрерывный
                                this.SetField(900000116, 1);//если счет:должника

                                // At 365 or more, 900000117 becomes 1 and 900000118 is not written
                                // in this path, so it keeps whatever value it held before.
                                if (this.GetField(418005080, 1) >= 365)//количиство дней
                                    this.SetField(900000117, 1);//если доход получен за весь налоговый период
                                else
                                {
                                    this.SetField(900000117, 0);
                                    this.SetField(900000118, this.GetField(418005080, 1));//количиство дней
                                }
                            }
                            else
                            {
                                this.SetField(900000115, 1);// если период дохода:непрерывный
                                this.SetField(900000116, 0);//если счет:взыскателя
                                // The same 365 threshold is applied to 418005081; here too
                                // 900000118 is written only below it.
                                if (this.GetField(418005081, 1) >= 365)
                                    this.SetField(900000117, 1);//если доход получен за весь налоговый период
                                else
                                {
                                    this.SetField(900000117, 0);
                                    this.SetField(900000118, this.GetField(418005081, 1));//количиство дней
                                }
                            }
                        }
                        else
                        {
                            // Even when both counts are zero, 900000116 is set to 1, the same
                            // value the 418005080 path gives. 900000118 is zeroed explicitly here,
                            // unlike in the paths that reach 365.
                            this.SetField(900000115, 0);
                            this.SetField(900000116, 1);
                            this.SetField(900000117, 0);
                            this.SetField(900000118, 0);
                        }

                        // This holds only the first three terms of 900000022, with none of its
                        // additions or deductions. For example 1000 + 500 + 167 gives 1667.
                        this.SetField(900000148, this.GetField(418005070, 1)
                            + this.GetField(418005071, 1) + personEinkSB);
                        this.SetField(900000149, this.GetField(418005073, 1));
                        this.SetField(900000172, this.GetField(418005923, 1));
                        this.SetField(900000173, this.GetField(418005924, 1));
                        this.SetField(900000150, this.GetField(418005075, 1));
                        this.SetField(900000151, this.GetField(418005076, 1));
                        this.SetField(900000157, this.GetField(418005925, 1));
                        this.SetField(900000174, this.GetField(418005926, 1));
                        this.SetField(900000175, this.GetField(418005927, 1));

                        // 418005920–418005922 go to 900000152, 153 and 156. The targets skip IDs,
                        // so neighbouring targets do not mean neighbouring sources.
                        this.SetField(900000152, this.GetField(418005920, 1));
                        this.SetField(900000153, this.GetField(418005921, 1));
                        this.SetField(900000156, this.GetField(418005922, 1));

                        // 900000158 is rebuilt straight from form 418 fields and not from the
                        // 900000135–900000139 targets. It adds 020, 021, 101 and 112. It subtracts
                        // 022, 080, 051, 052 and 060, plus CTMath.MaxValue(0, 418005050 − 10000)
                        // and CTMath.MaxValue(0, 418005053 − 5000). The total is then wrapped in
                        // PosValue. Example: 418005050 = 12000 gives MaxValue(0, 2000).
                        this.SetField(900000158, CTMath.PosValue(this.GetField(418000020, 1) + this.GetField(418000021, 1)
                            - this.GetField(418000022, 1) - this.GetField(418000080, 1)
                            + this.GetField(418000101, 1) + this.GetField(418000112, 1)
                            - CTMath.MaxValue(0, this.GetField(418005050, 1) - 10000) - this.GetField(418005051, 1)
                            - this.GetField(418005052, 1) - CTMath.MaxValue(0, this.GetField(418005053, 1) - 5000)
                            - this.GetField(418005060, 1))); //39

                        // 900005019 holds 418000042 + 418000106, and 900010006 keeps 418000106 on
                        // its own.
                        this.SetField(900005019, this.GetField(418000042, 1) + this.GetField(418000106, 1));//49
                        this.SetField(900010006, this.GetField(418000106, 1));

                        // Values below 2000, negatives included, are stored as 0, and 2000 or more
                        // is copied unchanged. For example 1999 gives 0 and 2500 gives 2500.
                        if (this.GetField(418005200, 1) < 2000)
                            this.SetField(900010109, 0);
                        else
                            this.SetField(900010109, this.GetField(418005200, 1));

                    }
                }
            }
            else
            {
                // This is the non-"SB" branch. It has the same guard on form 418 but targets the
                // 910 series.
                if (this.FormExist(418, 1))
                {

                    // The selector is read from 910010037 here, not 900010037, so each series is
                    // gated by its own field.
                    if (this.GetXField(910010037, 1) == "4314NY")
                    {
                        // personEinkSB is computed the same way, 1.67 percent of 418005072, and
                        // again feeds both 910000022 and 910000148.
                        double personEinkSB = this.GetField(418005072, 1) * 1.67 / 100;
                        this.SetField(910000018, this.GetField(418000020, 1)
                            + this.GetField(418000021, 1));//7
                        this.SetField(910000019, this.GetField(418000023, 1)
                            + this.GetField(418000024, 1));//8
                        this.SetField(910000020, this.GetField(418000080, 1)
                           + this.GetField(418005060, 1));//9
                        this.SetField(910000106, CTMath.PosValue(
                            this.GetField(418000040, 1) - this.GetField(418000041, 1)));//10
                        // The formula is the same as 900000022: the 1000 threshold applies to
                        // 418005076 through PosValue, and 418005075 and 418005077 are subtracted
                        // in full.
                        this.SetField(910000022, this.GetField(418005070, 1) + this.GetField(418005071, 1) + personEinkSB
                            + this.GetField(418005073, 1)
                            + this.GetField(418005074, 1) - this.GetField(418005075, 1)
                            - CTMath.PosValue(this.GetField(418005076, 1) - 1000)
                            - this.GetField(418005077, 1));//11
                        this.SetField(910000024, this.GetField(418005040, 1));//12
                        this.SetField(910000071, this.GetField(418000022, 1));//13

                        this.SetField(910000025, this.GetField(418000025, 1));//14
                        this.SetField(910000026, this.GetField(418000026, 1));//15

                        // As in the "SB" branch, emptiness is checked through the shared AnyForm,
                        // and 910000049 is left unchanged when 418000061 is reported empty.
                        if (!WinSkattMainClass.WinSkattMain.Instance.AnyForm.EmptyField(418000061, 1))
                            this.SetField(910000049, this.GetField(418000061, 1)); //участие МВ

                        //Судебные Решения

                        //размер присужденных должнику алиментов или выплат некоммерческих организациий:
                        this.SetField(910000052, this.GetField(418005197, 1));
                        //размер присужденной должнику алиментов
                        this.SetField(910000082, this.GetField(418005198, 1));
                        //материальная выгода
                        this.SetField(910000054, this.GetField(418005199, 1));

                        //участие налогоплательщика
                        this.SetField(910000051, this.GetField(418005192, 1));
                        //участие налогоплательщика (начало)
                        this.SetField(910000055, this.GetField(418005190, 1));
                        //участие налогоплательщика (конец)
                        this.SetField(910000056, this.GetField(418005191, 1));

                        //участие Морского Ведомства
                        this.SetField(910000073, this.GetField(418005193, 1));
                        //участие Морского Ведомства (начало)
                        this.SetField(910000072, this.GetField(418005194, 1));
                        //участие Морского Ведомства (конец)
                        this.SetField(910000171, this.GetField(418005195, 1));

                        this.SetField(910000170, this.GetField(418005196, 1));//Судебные решения

                        this.SetField(910000061, this.GetField(418000027, 1));//16
                        this.SetField(910000074, this.GetField(418000028, 1));//17

                        this.SetField(910000060, this.GetField(418000029, 1) + this.GetField(418005211, 1));//18
                        this.SetField(910000095, this.GetField(418005210, 1));//Из данных отказ от дохода нерезидента

                        this.SetField(910000123, this.GetField(418000101, 1) + this.GetField(418000112, 1));//27

                        this.SetField(910000126, this.GetField(418000020, 1)
                            + this.GetField(418000021, 1));//28

                        // The same eleven IDs are passed to SumFieldsMultNo with 1, so 910000135
                        // and 900000135 match whenever the form 418 inputs are the same.
                        this.SetField(910000135, this.GetField(418000131, 1)
                            + this.SumFieldsMultNo(1, 418000101, 418000102, 418000103, 418000104, 418000105, 418000115,
                            418000118, 418000119, 418005040, 418005041, 418005042));//36
                        this.SetField(910000136, this.GetField(418005050, 1));
                        this.SetField(910000137, this.GetField(418005051, 1));
                        this.SetField(910000138, this.GetField(418005052, 1));
                        this.SetField(910000139, this.GetField(418005053, 1));


                        this.SetField(910000017, CTMath.PosValue(this.GetField(910000135, 1)
                            - CTMath.PosValue(this.GetField(910000136, 1) - 10000)
                            - this.GetField(910000137, 1) - this.GetField(910000138, 1)
                            - CTMath.PosValue(this.GetField(910000139, 1) - 5000)));

                        // The three-way choice on 418005080 and 418005081 is the same as in the
                        // "SB" branch, including the tie going to 418005081 with 910000116 set to
                        // 0.
                        if (this.GetField(418005080, 1) != 0.0 || this.GetField(418005081, 1) != 0.0)
                        {
                            if (this.GetField(418005080, 1) > this.GetField(418005081, 1))
                            {
                                this.SetField(910000115, 1);// если период дохода:непрерывный
                                this.SetField(910000116, 1);//если счет:должника

                                // At 365 or more, 910000118 is not written and keeps its earlier
                                // value.
                                if (this.GetField(418005080, 1) >= 365)//количиство дней
                                    this.SetField(910000117, 1);//если доход получен за весь налоговый период
                                else
                                {
                                    this.SetField(910000117, 0);
                                    this.SetField(910000118, this.GetField(418005080, 1));//количиство дней
                                }
                            }
                            else
                            {
                                this.SetField(910000115, 1);// если период дохода:непрерывный
                                this.SetField(910000116, 0);//если счет:взыскателя
                                if (this.GetField(418005081, 1) >= 365)
                                    this.SetField(910000117, 1);//если доход получен за весь налоговый период
                                else
                                {
                                    this.SetField(910000117, 0);
                                    this.SetField(910000118, this.GetField(418005081, 1));//количиство дней
                                }
                            }
                        }
                        else
                        {
                            // When both counts are zero, the defaults match the "SB" branch: 0, 1,
                            // 0 and 0.
                            this.SetField(910000115, 0);
                            this.SetField(910000116, 1);
                            this.SetField(910000117, 0);
                            this.SetField(910000118, 0);
                        }

                        this.SetField(910000148, this.GetField(418005070, 1)
                            + this.GetField(418005071, 1) + personEinkSB);
                        this.SetField(910000149, this.GetField(418005073, 1));
                        this.SetField(910000172, this.GetField(418005923, 1));
                        this.SetField(910000173, this.GetField(418005924, 1));
                        this.SetField(910000150, this.GetField(418005075, 1));
                        this.SetField(910000151, this.GetField(418005076, 1));
                        this.SetField(910000157, this.GetField(418005925, 1));
                        this.SetField(910000174, this.GetField(418005926, 1));
                        this.SetField(910000175, this.GetField(418005927, 1));

                        this.SetField(910000152, this.GetField(418005920, 1));
                        this.SetField(910000153, this.GetField(418005921, 1));
                        this.SetField(910000156, this.GetField(418005922, 1));
                        // 910000158 also reads form 418 directly and uses CTMath.MaxValue(0, …)
                        // for the amounts above the 10000 and 5000 thresholds.
                        this.SetField(910000158, CTMath.PosValue(this.GetField(418000020, 1) + this.GetField(418000021, 1)
                            - this.GetField(418000022, 1) - this.GetField(418000080, 1)
                            + this.GetField(418000101, 1) + this.GetField(418000112, 1)
                            - CTMath.MaxValue(0, this.GetField(418005050, 1) - 10000) - this.GetField(418005051, 1)
                            - this.GetField(418005052, 1) - CTMath.MaxValue(0, this.GetField(418005053, 1) - 5000)
                            - this.GetField(418005060, 1))); //39

                        this.SetField(910005019, this.GetField(418000042, 1) + this.GetField(418000106, 1));//49
                        this.SetField(910010006, this.GetField(418000106, 1));

                        // The 2000 threshold works as in the "SB" branch: 1999 gives 0 and 2000 is
                        // copied.
                        if (this.GetField(418005200, 1) < 2000)
                            this.SetField(910010109, 0);
                        else
                            this.SetField(910010109, this.GetField(418005200, 1));
                    }
                }
            }


        }
        /// <summary>
        /// Fills this form's fields from form 412 or form 409. "BSNY" writes the 915 series and
        /// first sets name and person number from WinSkattMain.Instance.BasInfo. Any other value
        /// writes the 905 series without those two. Form 412 is used when the selector text is
        /// "4620" and form 409 when it is "4313". Both checks read the same selector field, so at
        /// most one block runs per call.
        /// </summary>
        public void GetBSValuesFromForms(string type)
        {
            if (type == "BSNY")
            {
                // Name and PersonNo are written whenever type is "BSNY", even when neither form
                // 412 nor form 409 exists.
                this.SetField(915000013, WinSkattMainClass.WinSkattMain.Instance.BasInfo.Name);
                this.SetField(915000014, WinSkattMainClass.WinSkattMain.Instance.BasInfo.PersonNo);
                if (this.FormExist(412, 1) && this.GetXField(915010003, 1) == "4620")//Доходы выплаченные нераоезлидентам
                {
                    this.SetField(915000001, this.GetField(412005036, 1));//Сумма дохода иностранному гражданину
                    this.SetField(915000009, this.GetField(412005037, 1));//НДФЛ с обязательством
                    this.SetField(915000010, this.GetField(412005038, 1));//НДФЛ
                    this.SetField(915000020, 0);
                    this.SetField(915000012, 0);
                    // 412000016 is read as text through GetXField and converted with
                    // FormatString.StringToDouble before it is stored.
                    this.SetField(915000021, CoreCommonTypes.FormatString.StringToDouble(this.GetXField(412000016, 1)));
                    this.SetField(915000020, this.GetField(412005039, 1));//ставка НДФЛ
                }
                // 915000021 is filled here from 409000022 as well, and the non-"BSNY" branch sets
                // 905000021 the same way for form 409.
                if (this.FormExist(409, 1) && this.GetXField(915010003, 1) == "4313")
                {
                    this.SetField(915000021, CoreCommonTypes.FormatString.StringToDouble(this.GetXField(409000022, 1)));
                    this.SetField(915000001, this.GetField(409000030, 1));//030  Сумма дохода,выплаченного нерезиденту
                    this.SetField(915000002, this.GetField(409000034, 1));//034  Сумма процентов
                    this.SetField(915000003, this.GetField(409000033, 1));//033  В том числе сумма процентов за долгий период

                    this.SetField(915000020, this.GetField(409000032, 1));//032  Ставка налога
                    this.SetField(915000009, this.GetField(409000040, 1));//040  Сумма НДФЛ к удержанию
                    this.SetField(915000010, this.GetField(409000041, 1));//041  Сумма НДФЛ с обязательством

                    #region поля которые не найдены
                    // The region maps 409000050–409000059 to 915000040–915000049 out of source
                    // order. For example, 915000049 gets 409000052 and 915000043 gets 409000050.
                    this.SetField(915000040, this.GetField(409000057, 1));//057  Сумма кадастровой стоимости
                    this.SetField(915000041, this.GetField(409000058, 1));//058  Ставка налога
                    this.SetField(915000042, this.GetField(409000059, 1));//059  Сумма НДФЛ к удержанию

                    this.SetField(915000049, this.GetField(409000052, 1));//Сумма стоимости
                    this.SetField(915000043, this.GetField(409000050, 1));//Ставка налога
                    this.SetField(915000044, this.GetField(409000051, 1));//Сумма налога к удержанию

                    this.SetField(915000047, this.GetField(409000055, 1));//Сумма стоимости
                    this.SetField(915000045, this.GetField(409000053, 1));//Ставка налога
                    this.SetField(915000046, this.GetField(409000054, 1));//Сумма налога к удержанию
                    this.SetField(915000048, this.GetField(409000056, 1));//Не превышена ли сумма дохода
                    #endregion
                    // 915000015 is the last target written in the form 409 block, and its value
                    // comes from 409000035.
                    this.SetField(915000015, this.GetField(409000035, 1));//035 Сумма выплаты дохода в соответствии
                }
            }
            else
            {
                // Without "BSNY", only the 905 series is written, the selector is 905010003, and
                // BasInfo is not read.
                if (this.FormExist(412, 1) && this.GetXField(905010003, 1) == "4620")//Доходы выплаченные нераоезлидентам
                {
                    this.SetField(905000001, this.GetField(412005036, 1));//Сумма дохода иностранному гражданину
                    this.SetField(905000009, this.GetField(412005037, 1));//НДФЛ с обязательством
                    this.SetField(905000010, this.GetField(412005038, 1));//НДФЛ
                    this.SetField(905000020, 0);
                    this.SetField(905000012, 0);

                    this.SetField(905000021, CoreCommonTypes.FormatString.StringToDouble(this.GetXField(412000016, 1)));

                    this.SetField(905000020, this.GetField(412005039, 1));//ставка НДФЛ
                }
                // Form 409 fills the same targets as in the "BSNY" branch, including field 21.
                if (this.FormExist(409, 1) && this.GetXField(905010003, 1) == "4313")
                {
                    this.SetField(905000021, CoreCommonTypes.FormatString.StringToDouble(this.GetXField(409000022, 1)));
                    this.SetField(905000001, this.GetField(409000030, 1));//030  Сумма дохода,выплаченного нерезиденту
                    this.SetField(905000002, this.GetField(409000034, 1));//034  Сумма процентов
                    this.SetField(905000003, this.GetField(409000033, 1));//033  В том числе сумма процентов за долгий период

                    this.SetField(905000020, this.GetField(409000032, 1));//032  Ставка налога
                    this.SetField(905000009, this.GetField(409000040, 1));//040  Сумма НДФЛ к удержанию
                    this.SetField(905000010, this.GetField(409000041, 1));//041  Сумма НДФЛ с обязательством

                    #region поля которые не найдены
                    // These targets mirror the 915 region one-for-one; for example, 905000049 gets
                    // 409000052 and 905000048 gets 409000056.
                    this.SetField(905000040, this.GetField(409000057, 1));//057  Сумма кадастровой стоимости
                    this.SetField(905000041, this.GetField(409000058, 1));//058  Ставка налога
                    this.SetField(905000042, this.GetField(409000059, 1));//059  Сумма НДФЛ к удержанию

                    this.SetField(905000049, this.GetField(409000052, 1));//Сумма стоимости
                    this.SetField(905000043, this.GetField(409000050, 1));//Ставка налога
                    this.SetField(905000044, this.GetField(409000051, 1));//Сумма налога к удержанию

                    this.SetField(905000047, this.GetField(409000055, 1));//Сумма стоимости
                    this.SetField(905000045, this.GetField(409000053, 1));//Ставка налога
                    this.SetField(905000046, this.GetField(409000054, 1));//Сумма налога к удержанию
                    this.SetField(905000048, this.GetField(409000056, 1));//Не превышена ли сумма дохода
                    #endregion
                    this.SetField(905000015, this.GetField(409000035, 1));//035 Сумма выплаты дохода в соответствии

                }
            }
        }
        #endregion
    }
}
