/*
 * Fills in and responds to one page of a form. Before display it copies the phone and personal
 * numbers from the shared base info and labels two hyperlinks. It also builds a popup menu whose
 * wording depends on whether forms 187 and 196 exist, loads values for form 102 and recalculates
 * page 2. Later, edits to a fixed list of controls rerun that page 2 update, and hyperlink clicks
 * open another form at a chosen copy number. The 102005901 button runs a calculation and a dialog,
 * writes two amounts back and refreshes page 1.
 */
using System;
using CoreInfo;
using CoreFormModel;
using CoreUtilities;
using WinSkattMainClass;
using SkatteberakningDialogs;
using GaltaTra;


namespace Forms
{
    //Enskild näringsverksamhet m.m. Rörelsens sammansättning
    public class P_1_2 : P_1
    {
        /// <summary>
        /// Page and copy numbers go to the base class unchanged; this class adds no state of its
        /// own.
        /// </summary>
        public P_1_2(long pageNo, long multNo) : base(pageNo, multNo)
        {
        }

        #region Constructors


        #endregion

        #region Events

        /// <summary>
        /// Override method
        /// </summary>
        /// <returns></returns>
        public override int PreProcessForm()
        {
            // The base processing runs first, so everything below works on fields the base has
            // already prepared.
            base.PreProcessForm();

            //Set values from taxReturn
            if (WinSkattMain.Instance.BasInfo.TelephoneNoArb.Length > 0 && EmptyField(102005151, GetMultNo()))
            {
                // The phone number is copied only when the base info has one and field 102005151
                // is still empty for this copy, so a value already in the field is kept.
                SetField(102005151, WinSkattMain.Instance.BasInfo.TelephoneNoArb);
            }

            // Unlike the phone number, the personal number is written on every pre-processing,
            // replacing whatever the field held.
            SetField(102005006, WinSkattMain.Instance.BasInfo.PersonNo);

            // Hyperlänkar

            SetHyperlinkText(102005900, "NE/N3A");

            // Link 102005918 has one target, while 102005900 holds two targets separated by a
            // slash, which the right-click handler splits.
            SetHyperlinkText(102005918, "MOMS");

            // The menu wording switches between "create new" and "go to" depending on whether form
            // 187 exists at copy 0; the N3A entry below does the same with form 196.
            String neAction;
            if (!FormExist(187, 0))
            {
                neAction = "Skapa ny bilaga NE";
            }
            else
            {
                neAction = "Gå till bilaga NE";
            }

            String n3aAction;
            if (!FormExist(196, 0))
            {
                n3aAction = "Skapa ny bilaga N3A";
            }
            else
            {
                n3aAction = "Gå till bilaga N3A";
            }

            long stepSize = 0;
            long controlNoEnd = 0;
            // Item order matters: right-click choice 1 maps to the part before the slash in
            // "NE/N3A" and choice 2 to the part after it, matching neAction then n3aAction.
            string[] itms = ToArray(new string[] { neAction, n3aAction });
            // The menu is attached only to control 102005900.
            InitializePopupMenu(stepSize, controlNoEnd, itms, true, new long[] { 102005900 });

            SetValuesFromBUF_Forms(102);

            // Page 2 is recalculated last, so it sees the fields set above.
            this.UpdatePage2();

            return 0;
        }

        /// <summary>
        /// Override method
        /// </summary>
        /// <returns></returns>
        public override int PostProcessForm()
        {
            base.PostProcessForm();

            return 0;
        }


        /// <summary>
        /// Override method
        /// </summary>
        /// <param name="controlNo"></param>
        /// <returns></returns>
        public override int ProcessControl(long controlNo)
        {
            base.ProcessControl(controlNo);

            // Only the listed controls trigger the page 2 recalculation; other controls are
            // ignored, and 0 is returned in every case.
            switch (controlNo)
            {
                case 102005028:
                case 102005029:
                case 102005034:
                case 102005035:
                case 102005039:
                case 102005040:
                case 102005041:
                case 102005042:
                case 102005043:
                case 102005058:
                case 102005059:
                case 102005070:
                case 102005071:
                case 102005080:
                case 102005107:
                case 102005110:
                case 102005111:
                case 102005120:
                case 102005123:
                case 102005125:
                case 102005129:
                case 102005132:
                case 102005134:
                case 102005136:

                    this.UpdatePage2();

                    break;

                default:
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Override method
        /// </summary>
        /// <param name="controlNo"></param>
        /// <returns></returns>
        public override int ProcessLeftButtonClicked(long controlNo)
        {
            switch (controlNo)
            {
                // Left click handles only 102005918; the two targets of 102005900 are reached
                // through the right-click menu.
                case 102005918:

                    String hLinkText = GetHyperlinkText(controlNo);
                    long newFormNo = GetFormNoFromHyperlinkText(hLinkText);

                    // The default target is the first free copy of the target form; the checks
                    // below may replace it.
                    long multNo = GetFirstFreeMultNoInForm(newFormNo);
                    Form ownerForm = FormModel.GetForm(FormNo, MultNo);
                    bool linkToForm = FormExist(newFormNo, 0);

                    //Skapa eller aktivera ifyllningsbar koppling till annan bilaga
                    if (linkToForm && !ApplicationInfo.FormInfo.IsMainForm(newFormNo))
                    {
                        // When the target exists and is not a main form, a copy already linked to
                        // this owner form is preferred. Failing that, for a multiple form whose
                        // free copy number is above 1, the first existing copy is used instead.
                        if (FormModel.GetFirstFormLinkedToForm(newFormNo, ownerForm) != null)
                        {
                            //Sätt nedåt i flerkopior som är länkade
                            multNo = FormModel.GetFirstFormLinkedToForm(newFormNo, ownerForm).MultNo;
                        }
                        else if (ApplicationInfo.FormInfo.IsMultiple(newFormNo) && multNo > 1)
                        {
                            //Sätt till första UPPIFYLLDA POST
                            multNo = GetFirstMultNoInForm(newFormNo);
                        }
                    }

                    WinSkattMain.Instance.ShowForm(newFormNo, multNo);

                    break;

                default:
                    break;
            }
            return 0;
        }


        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            base.ProcessButtonClicked(controlNo);

            switch (controlNo)
            {
                case 102005900:
                case 102005918:

                    // For "NE/N3A", the split gives "NE" at index 0 and "N3A" at index 1.
                    string[] hLinkText = GetHyperlinkText(controlNo).Split('/');
                    long newFormNo = 0;

                    switch (choice)
                    {
                        case 1:
                            newFormNo = GetFormNoFromHyperlinkText(hLinkText[0]);
                            break;
                        case 2:
                            newFormNo = GetFormNoFromHyperlinkText(hLinkText[1]);
                            break;
                        // Any other choice leaves newFormNo at 0, and that value still goes into
                        // the copy lookup and ShowForm below.
                        default:
                            break;

                    }

                    // Copy selection here repeats the left-click logic: free copy first, then a
                    // linked copy, then the first existing copy.
                    long multNo = GetFirstFreeMultNoInForm(newFormNo);
                    Form ownerForm = FormModel.GetForm(FormNo, MultNo);
                    bool linkToForm = FormExist(newFormNo, 0);

                    //Skapa eller aktivera ifyllningsbar koppling till annan bilaga
                    if (linkToForm && !ApplicationInfo.FormInfo.IsMainForm(newFormNo))
                    {
                        if (FormModel.GetFirstFormLinkedToForm(newFormNo, ownerForm) != null)
                        {
                            //Sätt nedåt i flerkopior som är länkade
                            multNo = FormModel.GetFirstFormLinkedToForm(newFormNo, ownerForm).MultNo;
                        }
                        else if (ApplicationInfo.FormInfo.IsMultiple(newFormNo) && multNo > 1)
                        {
                            //Sätt till första UPPIFYLLDA POST
                            multNo = GetFirstMultNoInForm(newFormNo);
                        }
                    }

                    WinSkattMain.Instance.ShowForm(newFormNo, multNo);

                    break;

                default:
                    break;
            }

            return 0;
        }


        /// <summary>
        /// Override method
        /// </summary>
        /// <param name="controlNo"></param>
        /// <returns></returns>
        public override int ProcessButtonClicked(long controlNo)
        {
            base.ProcessButtonClicked(controlNo);

            switch (controlNo)
            {
                case 102005901: //Button Egenavgifter

                    //SKAPA bilaga
                    if (!FormExist(900, 1))
                    {
                        // The calculation for 102 is created before the dialog only when form 900
                        // copy 1 does not exist yet.
                        SkatteberakningMain.Skatteberakning.CreateBerakning(102);
                    }

                    // The dialog is initialized with 1 and shown modally; the cancel flag is then
                    // read from the class, not from this instance.
                    SpecEgenavgifter specEgenavgifter = new SpecEgenavgifter();
                    specEgenavgifter.Initialize(1);
                    specEgenavgifter.ShowDialog();

                    if (!SpecEgenavgifter.Cancel)
                    {
                        // On confirm, the dialog's input is applied and the calculation is
                        // rebuilt, so the amounts read next reflect what the user entered.
                        specEgenavgifter.ProcessDialog();

                        //Uppdatera beräkningarna 
                        SkatteberakningMain.Skatteberakning.CreateBerakning(102);

                        double nsEgenAvgSB = 0.0;
                        double nsEgenAvgVar = 0.0;
                        bool bNedSas = false;

                        // The three locals keep their defaults of 0.0, 0.0 and false unless
                        // GetNedsEgenAvgSB overwrites them.
                        GetNedsEgenAvgSB(ref nsEgenAvgSB, ref nsEgenAvgVar, ref bNedSas);

                        if (bNedSas == true)
                        {
                            // 102005109 receives the variable amount only when bNedSas is true;
                            // otherwise it is set to 0.
                            SetField(102005109, nsEgenAvgVar);
                        }
                        else
                        {
                            SetField(102005109, 0);
                        }

                        // A zero in 102005109 is shown only when form 900 copy 1 exists and field
                        // 900000178 equals 0; in every other case zero is hidden.
                        if (FormExist(900, 1) && GetField(900000178, null) == 0)
                        {
                            SetShowZero(true, new long[] { 102005109 });
                        }
                        else
                        {
                            SetShowZero(false, new long[] { 102005109 });
                        }

                        // 102005107 is set whatever bNedSas was.
                        SetField(102005107, nsEgenAvgSB);

                        // Page 1 is recalculated before the controls are refreshed, so the
                        // controls display the updated values.
                        this.UpdatePage1();

                        this.UpdateCtrls();
                    }
                    break;

                default:
                    break;
            }

            return 0;
        }

        #endregion

    }
}
