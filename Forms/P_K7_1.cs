using CoreCommonTypes;
using CommonWinSkattFunctions;
using CoreFormModel;
using CoreMainForm;
using WinSkattMainClass;
using CoreWarningManager;
using CoreInfo;
namespace Forms
{
    /// <summary>
    /// Summering från blanketterna som ska redovisas i förenklad NE.
    /// </summary>
    /// <remarks></remarks>
    public class P_K7_1 : WinSkattFormWorksheet
    {
        #region Constructors
        /// <summary>
        /// Constructor.  Creates a new object every time the form is saved or viewed!  
        /// Therefore, any interim data should be kept in FormModel.FormSpecific 
        /// and can be recovered using GetFormSpecific().  <para>
        /// </para> FormModel.FormSpecific is saved with the form.
        /// </summary>
        /// <param name="pageNo">The first page of the form that the object contains data for.</param>
        /// <param name="multNo">The multiple number of the form that the object contains data for.</param>
        public P_K7_1(long pageNo, long multNo) :
            base(pageNo, multNo)
        {
        }
        #endregion Constructors
        #region Events
        /// <summary>
        /// This procedure is called right after the user has selected
        /// the form in WinSkatt. The form is visible when this procedure
        /// is called.
        /// 
        /// This procedure should check if the used has entered information in
        /// other forms that could be automatically filled in to this form.
        /// </summary>
        /// <remarks>
        /// Use GetField() to get information from another form.<para>
        /// Use SetField() to set information in this form.
        /// </para></remarks>
        public override int PreProcessForm()
        {
            //
            // Användaren har valt formuläret
            //
            base.PreProcessForm();
            // Totals are recalculated before the links are set up, so linked 181 values are
            // current on every open.
            SumAll();
            // The NE, 75 and 88 links are active only under main form 102, and link 2197 is active
            // except under 135.
            if (GetMainForm() == 102L)
            {
                EnableControl(115000901, true);
                EnableControl(115000903, true);
                EnableControl(115000904, true);
                SetHyperlinkText(115000902, "2197"); // 2197
                SetHyperlinkText(115000901, "NE");
                SetHyperlinkText(115000903, "75");
                SetHyperlinkText(115000904, "88");
            }
            else
            {
                EnableControl(115000901, false);
                EnableControl(115000903, false);
                EnableControl(115000904, false);
            }
            if (GetMainForm() != 135L)
            {
                EnableControl(115000902, true);
            }
            else
            {
                EnableControl(115000902, false);
            }
            // When form 135 exists, 115000061 and 115000021 are locked.
            if (this.FormExist(135L, 0L))
            {
                SetReadOnlyOnControl(115000061, true, true);
                SetReadOnlyOnControl(115000021, true, true);
            }
            else
            {
                SetReadOnlyOnControl(115000061, false);
                SetReadOnlyOnControl(115000021, false);
            }
            return 0;
        }

        /// <summary>
        /// This procedure is called after the form is visible and 
        /// the PreProcessForm() method has been called.
        /// 
        /// This method normally doesn't need to be implemented.
        /// </summary>
        public override int PostProcessForm()
        {
            //
            // Formuläret är klart att visas
            //
            base.PostProcessForm();

            return 0;
        }

        /// <summary>
        /// This method is called when the user changes or sets a value in a field.
        /// 
        /// This method is typically used to calculate fields that depends on other fields.
        /// </summary>
        /// <param name="controlNo"></param>
        public override int ProcessControl(long controlNo)
        {
            //
            //' Ett kontrollfält har ändrats
            //
            base.ProcessControl(controlNo);
            switch (controlNo)
            {
                case 115000005:
                case 115000040:
                case 115000050:
                    CheckDate(controlNo, 0L);
                    break;
                case 115000055:
                case 115000056:
                    //Prelminärskatteunderlagsfältets checkboxar.
                    ToggleCheckBoxStatusX(controlNo, new long[] {
				115000055,
				115000056});
                    SumAll();
                    break;
                case 115000006:
                case 115000007:
                case 115000010:
                case 115000011:
                case 115000012:
                case 115000013:
                case 115000021:
                    SumAll();
                    break;
                case 115000032:
                    CheckPercent(controlNo, 0L);
                    SumAll();
                    break;
                case 115000060:
                case 115000061:
                    // Negative input is replaced with its absolute value so these amounts are
                    // always stored as zero or more.
                    if (GetField(controlNo) < 0.0)
                    {
                        SetField(controlNo, CTMath.AbsNegValue(GetField(controlNo)));
                    }
                    SumAll();
                    break;
                case 115000003:
                    // Refreshes the warnings for this form copy after field 115000003 changes.
                    WarningManager.Instance.UpdateCurrentForm(FormNo, MultNo, PageNo);
                    break;

            }
            return 0;
        }

        #endregion Events

        #region Knapphändelser

        public override int ProcessLeftButtonClicked(long controlNo)
        {
            //Öppnar angivit formulär och kopplar det i förekommande fall till detta formulär.
            base.ProcessLeftButtonClicked(controlNo);
            switch (controlNo)
            {
                case 115000901:
                case 115000902:
                case 115000903:
                case 115000904:
                    // The link text names the target form; 903 and 904 swap it for P_1 and open
                    // without linking back.
                    string linkText = GetHyperlinkText(controlNo);
                    long helpControlNo = 0;
                    bool createLink = true;
                    switch (controlNo)
                    {

                        case 115000901:
                            helpControlNo = 187000070;
                            break;

                        case 115000903:
                            {
                                helpControlNo = 102000052;
                                createLink = false;
                                linkText = "P_1";
                                break;
                            }
                        case 115000904:
                            createLink = false;
                            helpControlNo = 102000067;
                            linkText = "P_1";
                            break;

                        case 115000902:
                            helpControlNo = 181000010;
                            break;
                    }

                    long formNo = GetFormNoFromHyperlinkText(linkText);
                    long multNo = GetFirstFreeMultNoInForm(formNo);
                    Form thisForm = FormModel.GetForm(this.FormNo, MultNo);
                    bool exist = this.FormExist(formNo, 0L);

                    // An existing non-main form reuses the copy already linked to this form, or
                    // else its first copy, instead of opening a new blank one.
                    if (exist && !ApplicationInfo.FormInfo.IsMainForm(formNo))
                    {
                        if (FormModel.GetFirstFormLinkedToForm(formNo, thisForm) != null)
                        {
                            multNo = FormModel.GetFirstFormLinkedToForm(formNo, thisForm).MultNo;
                        }
                        else if (ApplicationInfo.FormInfo.IsMultiple(formNo) && multNo > 1L)
                        {
                            multNo = GetFirstMultNoInForm(formNo);
                        }
                    }

                    WinSkattMain.Instance.ShowForm(formNo, 0, CoreMainForm.MainForm.ControlNoToFieldNo(helpControlNo), multNo);
                    if (createLink)
                    {

                        var destForm = FormModel.GetForm(formNo, multNo);
                        // All existing links on the target are removed first, so it ends up linked
                        // only to this form.
                        destForm.RemoveAllLinks();
                        destForm.AddLink(thisForm);
                    }
                    break;
            }

            return 0;
        }

        #endregion Knapphändelser

        #region Helpprocedures 

        /// <summary>
        ///  Summerar formuläret
        /// </summary>
        /// <remarks></remarks>
        public override void SumAll()
        {
            // The previous outputs are saved to detect a change; linked forms are re-summed only
            // when 022 or 063 has changed.
            double oldField22 = GetField(115000022);
            double oldField63 = GetField(115000063);
            if (IsLinked(115, 181L))
            {
                // While 181 is linked, 011 and 012 are taken from it and locked so they cannot be
                // typed over.
                SetField(115000011, SumFieldsOnAllConnectedMultiplesFatherMultNo(MultNo, 115, 181, new long[] { 181000262 }));
                SetField(115000012, SumFieldsOnAllConnectedMultiplesFatherMultNo(MultNo, 115, 181, new long[] { 181005293 }));
                SetReadOnlyOnControls(true, true, new long[] { 115000011, 115000012 });
            }
            else
            {
                SetReadOnlyOnControls(false, false, new long[] { 115000011, 115000012 });
            }
            SetField(115000020, GetField(115000006) - GetField(115000007) - GetField(115000010) - GetField(115000011) - GetField(115000012) + GetField(115000013) + GetField(115000060));
            // A negative share counts as 100%. For example 20,000 at 50 gives 10,000; at -1 it
            // gives 20,000.
            if (GetField(115000032) < 0.0)
            {
                SetField(115000030, GetField(115000020));
            }
            else
            {
                SetField(115000030, GetField(115000020) * GetField(115000032) / 100d);
            }
            SetField(115000062, GetField(115000030) + GetField(115000061));
            // 022 keeps the positive remainder after 021 is taken off, and 063 the size of a
            // negative 062. For example 062 = -500 gives 022 = 0 and 063 = 500.
            SetField(115000022, CTMath.PosValue(GetField(115000062) - GetField(115000021)));
            SetField(115000063, CTMath.AbsNegValue(GetField(115000062)));
            // A non-short-circuit | is used, so both comparisons are always evaluated.
            if ((GetField(115000022) != oldField22) | (GetField(115000063) != oldField63))
            {
                // Form 137 is re-summed if it exists; form 102 is only the fallback.
                if (this.FormExist(137L, 0L))
                {
                    SumLinkedForms(137L, 115L, false);
                }
                else if (this.FormExist(102L, 0L))
                {
                    SumLinkedForms(102L, 115L, false);
                }
            }
        }
        #endregion Helpproc
    }
}
