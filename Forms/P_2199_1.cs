/*
 * Drives a worksheet whose PreProcessForm sets the taxation year and locks 110000033. It enables
 * two link controls only when GetMainForm returns 102 or 0. ProcessControl keeps checkbox groups
 * exclusive through ToggleCheckBoxStatusX and validates dates and percentages. It shows error
 * messages for inconsistent entries and recomputes through SumAll. SumAll forms 110000040 and
 * 110000024 as products unless the user typed them, then chains them into 110000041, 110000042,
 * 110000026, 110000027, 110000028, 110000032 and 110000033. Clicking either link control opens
 * form 102 at the field for control 102000046.
 */
using CoreMainForm;
using CommonWinSkattFunctions;
using CoreCommonTypes;
using CoreFormModel;
using WinSkattMainClass;
using CoreEventManager;
using CoreSharedResources.Dialogs;

namespace Forms
{
    public class P_2199_1 : WinSkattFormWorksheet
    {
        public P_2199_1(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }

        /// <summary>
        /// The base status is discarded; this override returns 0.
        /// </summary>
        public override int PreProcessForm()
        {
            base.PreProcessForm();

            base.SetBeskattningsAr(110000004);
            SetReadOnlyOnControl(110000033, true, true);
            // The link controls are enabled and labelled only when GetMainForm returns 102 or 0;
            // for any other value they are disabled.
            if (this.GetMainForm() == 102 || this.GetMainForm() == 0)
            {
                EnableControls(true, 110000901, 110000900);
                SetHyperlinkText(110000901, "51");
                SetHyperlinkText(110000900, "51");
            }
            else
            {
                EnableControls(false, 110000901, 110000900);
            }

            return 0;
        }

        public override int PostProcessForm()
        {
            base.PostProcessForm();
            return 0;
        }

        /// <summary>
        /// Returns 0 whatever happens; unlisted controls get only the base handling.
        /// </summary>
        public override int ProcessControl(long controlNo)
        {
            base.ProcessControl(controlNo);
            switch (controlNo)
            {
                #region Ex-länder
                // ToggleCheckBoxStatusX receives the clicked control plus all five group members.
                // SumAll follows because 110000010, 110000011 and 110000035 decide whether
                // 110000028 is computed or zeroed.
                case 110000010:

                case 110000011:

                case 110000012:

                case 110000013:

                case 110000035:
                    {
                        base.ToggleCheckBoxStatusX(controlNo, 110000010, 110000011, 110000012, 110000013, 110000035);
                        SumAll();
                        break;
                    }

                case 110000019:

                case 110000020:
                    {
                        base.CheckDate(controlNo);
                        break;
                    }

                // After the toggle, any content in 110000023 clears the date in 110000022, so a
                // date does not remain beside that checkbox.
                case 110000021:

                case 110000023:
                    {
                        //Endast en får kryssas på av de tidsbegränsade undantagen, 110000021 & 110000023
                        base.ToggleCheckBoxStatusX(controlNo, 110000021, 110000023);

                        if (base.IsAnythingInField(110000023))
                        {
                            base.SetField(110000022, "");//Ta bort datum i fält 110000022
                        }

                        break;
                    }
                // IsAnythingInField is read after CheckDate, so whatever CheckDate leaves in the
                // field decides which checkbox of the pair gets toggled.
                case 110000022:
                        {
                             //Om användaren ändrar värde i 110000022 - kryssa av checkrutan 110000021
                             //Checkrutan 110000023 är inkluderad för iakttagelse

                            //Kollar först rätt datum & ändrar också checkrutan om korrekt datum.
                            base.CheckDate(110000022);

                            if (base.IsAnythingInField(110000022))
                            { //Rätt datum - ändra checkbox i 110000021
                                base.ToggleCheckBoxStatus(110000021, 110000021, 110000023);
                            }
                            else
                            { //Tomt datumet - ändra checkbox i 110000023
                                base.ToggleCheckBoxStatus(110000023, 110000021, 110000023);
                            }
                            break;
                        }
                #endregion

                #region Bodel
                // Marking 110000024 as user-changed stops SumAll from replacing it with the
                // product of 110000050 and 110000051.
                case 110000024:
                    {

                        if (controlNo == 110000024)
                        {
                            base.SetUserChangedField(controlNo, true);
                        }
                        SumAll();
                        break;
                    }

                // Checks run only for a positive 110000029; at most one message appears because
                // the second test is an else-if, and SumAll runs either way.
                case 110000029:
                        {
                            if (GetField(110000029) > 0)
                            {
                                if (GetField(110000024) > 0 && !IsXSet(110000012) )
                                {
                                    //Avkastning av bodel finns men uthyrning inte förkryssad
                                    CoreSharedResources.Dialogs.QuickMessage.Show("Bostadsrätt ej förkryssat.", CoreSharedResources.Dialogs.QuickMessage.Image.Error);
                                }

                                else if (GetField(110000024) == 0 && GetField(110000025) > 0)
                                {
                                    //Avkastning i avyttring, men ingen intäkt i avyttring
                                    CoreSharedResources.Dialogs.QuickMessage.Show("Ej inmatning vid avyttring av alster.", CoreSharedResources.Dialogs.QuickMessage.Image.Error);
                                }
                            } 

                            SumAll();
                            break;
                        }

                // Same checks as for 110000029, except the first one tests IsXSet on 110000013
                // instead of 110000012.
                case 110000030:
                        {
                            if (GetField(110000030) > 0)
                            {
                                if (GetField(110000024) > 0 && !IsXSet(110000013))
                                {
                                    //Avkastning av hyresrätt finns men uthyrning inte förkryssad
                                    CoreSharedResources.Dialogs.QuickMessage.Show("Hyresrätt ej förkryssat.", CoreSharedResources.Dialogs.QuickMessage.Image.Error);
                                }

                                else if (GetField(110000024) == 0 && GetField(110000025) > 0)
                                {
                                    //Avkastning i avyttring, men ingen intäkt i avyttring
                                    CoreSharedResources.Dialogs.QuickMessage.Show("Ej inmatning vid avyttring av alster.", CoreSharedResources.Dialogs.QuickMessage.Image.Error);
                                }
                            }
                            SumAll();
                            break;
                        }

                // The message appears only when 110000031 is positive, 110000024 is zero and
                // 110000025 is positive; totals are recomputed regardless.
                case 110000031:
                        {
                            //Avkastning i avyttring, men ingen intäkt i avyttring
                            if (GetField(110000031) > 0 && GetField(110000024) == 0 && GetField(110000025)>0)
                            {
                                CoreSharedResources.Dialogs.QuickMessage.Show("Ej inmatning vid avyttring av alster.", CoreSharedResources.Dialogs.QuickMessage.Image.Error);
                            }
                            SumAll();
                            break;
                        }

                case 110000040:
                        {
                            //användaren har ändrat fält - undvik att räkna fram efter amortering bara för att användaren matat in ett värde
                            SetUserChangedField(controlNo, true);
                            SumAll();
                            break;
                        }

                // CheckPercent applies only to 110000909 and 110000910, the two values SumAll
                // divides by 100; the other fields go straight to recalculation.
                case 110000025:

                case 110000032:

                case 110000033:

                case 110000050:

                case 110000051:

                case 110000060:

                case 110000061:

                case 110000909:

                case 110000910:
                        {
                            if (controlNo == 110000909 || controlNo == 110000910)
                            {
                                base.CheckPercent(controlNo);
                            }

                            SumAll();
                            break;
                        }
                // These two pairs only toggle within themselves and skip SumAll, which reads none
                // of 110000036–110000039.
                case 110000036:

                case 110000037:
                        {
                            base.ToggleCheckBoxStatusX(controlNo, 110000036, 110000037);//340,trad-.förening&346,kooprätt tas ej bort 
                            break;
                        }
                case 110000038:

                case 110000039:
                        {
                            base.ToggleCheckBoxStatusX(controlNo, 110000038, 110000039);//341,348 bruksvärde tas ej bort 
                            break;   
                        }
                    #endregion
            }

            return 0;
        }

        /// <summary>
        /// Both link controls open form 102 at the field mapped from control 102000046; the base
        /// status is ignored and 0 returned.
        /// </summary>
        public override int ProcessLeftButtonClicked(long controlNo)
        {
            base.ProcessLeftButtonClicked(controlNo);
            switch (controlNo)
            {
                case 110000900:
                case 110000901:
                    {
                        WinSkattMainClass.WinSkattMain.Instance.ShowForm(102, 0, MainForm.ControlNoToFieldNo(102000046), 1);
                        break;
                    }
            }

            return 0;
        }

        /// <summary>
        /// Order matters: 110000040 and 110000024 must be settled before the fields derived from
        /// them are written.
        /// </summary>
        public override void SumAll()
        {
            // A computed value is written only while the user has not typed one, and the flag is
            // set back to false after the write so later runs keep recomputing it.
            if (!IsUserChangedField(110000040))
            {
                SetField(110000040, GetField(110000060) * GetField(110000061));
                SetUserChangedField(110000040, false);
            }

            // Example: 110000060 = 4 and 110000061 = 5 000 give 110000040 = 20 000. With 110000031
            // = 3 000, 110000041 = 17 000. At 110000909 = 30, 110000042 = 17 000 × 0.30 = 5 100.
            SetField(110000041, CTMath.PosValue(GetField(110000040) - GetField(110000031)));
            SetField(110000042, GetField(110000041) * (GetField(110000909) / 100));

            if (!IsUserChangedField(110000024))
            {
                SetField(110000024, GetField(110000050) * GetField(110000051));
                SetUserChangedField(110000024, false);
            }

            SetField(110000026, SumFields(110000024, 110000025));//Sum.IViktatSamfalligtDelagarforsaljningsintakterAvBostadslagenhetenHyresratten
            // 110000027 is CTMath.MinValue of the constant 21 000 and the sum just written to
            // 110000026.
            SetField(110000027, CTMath.MinValue(21000,(GetField(110000026))));

            // The checks compare with exactly "X". When none of the three fields matches,
            // 110000028 is set to 0, so unchecking removes an amount computed earlier.
            if (GetXField(110000010) == "X" || GetXField(110000011) == "X" || GetXField(110000035) == "X")
            {
                ConstMultiply(110000028, 110000024, 0.2);
            }
            else
            {
                SetField(110000028, 0);
            }

            // Four deductions are taken from 110000026 through PosValue. 110000033 then applies
            // the percentage in 110000910 to that result, for example 40 000 at 50 giving 20 000.
            SetField(110000032, CTMath.PosValue(GetField(110000026) - SumFields(110000027, 110000028, 110000029, 110000030)));
            SetField(110000033, GetField(110000032) * (GetField(110000910) / 100));//Sum.Bostadslagenhetens/HyresrättensSkattepliktigaVinstIAndelTilD1

                 if (GetField(110000033) > GetField(110000032))
                    {
                        CoreSharedResources.Dialogs.QuickMessage.Show("Den skatteskyldiges andel överstiger den totala andelen.", CoreSharedResources.Dialogs.QuickMessage.Image.Error);
                        SetField(110000033, GetField(110000032) * (GetField(110000910) / 100));
                    }
        }
    }
}
