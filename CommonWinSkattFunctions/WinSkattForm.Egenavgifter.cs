/*
 * Moves values between forms held by the form model. It sums fields from child forms linked to a
 * father form and copies the totals into locked fields on that father. It writes personal and
 * municipal data from WinSkattMain.Instance onto page forms and totals depreciation values from
 * linked child instances. The default-percentage methods classify the person number with IsUngdom,
 * IsPensionar, IsUndantagPension and IsPensionarGamlaSystemet, or the NextYear variants that read
 * BasInfo.PersonNo directly. They then write a percentage unless IsUserChangedField reports a user
 * edit. Child instances are walked with GetFirstMultNoInForm and GetNextMultNoInForm until a zero
 * multiple number comes back, and only instances for which FormModel.IsLinkedTo names the father
 * and the current GetMultNo are used.
 */
using System;

using CoreCommonTypes;
using CoreMainForm;
using CoreFormModel;
using WinSkattMainClass;
using WinSkattDialogs;
using WinSkattInfo;


namespace CommonWinSkattFunctions
{
    public partial class WinSkattForm : MainForm
	{
		/// <summary>
		/// Sums fields from every instance of forms 565, 560, 570 and 575 that is linked to the
		/// current instance of aFatherFormNo. For father forms 102, 135, 190 and 140 it then writes
		/// each sum into that father's matching fields and locks them, or unlocks those fields
		/// where IsLinked reports no link to that child form. Returns true as soon as any linked
		/// child instance was found; with none, no field is touched and false is returned. Other
		/// father numbers get the return value but no field changes. Example: linked 570 instances
		/// holding 1000 and 500 give Sjuk = 1500.
		/// </summary>
		public bool SetValuesFromBUF_Forms(long aFatherFormNo)
		{
			bool retval = false;
			double ForalderAvgift1 = 0;
			double AterbaraPensionsavgift = 0;
			double ForalderAvgift = 0;
			double Sjuk = 0;
			double Ater = 0;
			double PensInkBel = 0;
			double Aterb = 0;
			double Delp = 0;
            double Tjanst = 0;
			// FormNo is reused for the four child forms in turn. A MultNo of 0 ends each walk.
			long FormNo = 565L;
			long MultNo = GetFirstMultNoInForm(FormNo);
			while (MultNo != 0)
			{
				// The test uses both aFatherFormNo and GetMultNo(), so instances tied to other
				// instances of the same father form are left out of the sums.
				if (FormModel.IsLinkedTo(FormNo, MultNo, aFatherFormNo, GetMultNo()))
				{
					// retval turns true on the first linked instance, even when all of that
					// instance's fields hold zero.
					retval = true;
					ForalderAvgift1 += GetField(565000146, MultNo);
					AterbaraPensionsavgift += GetField(565000147, MultNo);
				}
				MultNo = GetNextMultNoInForm(FormNo, MultNo);
			}
			FormNo = 560L;
			MultNo = GetFirstMultNoInForm(FormNo);
			while (MultNo != 0)
			{
				if (FormModel.IsLinkedTo(FormNo, MultNo, aFatherFormNo, GetMultNo()))
				{
					retval = true;
					PensInkBel += GetField(560000380, MultNo);
					Ater += GetField(560000146, MultNo);
					Aterb += GetField(560000147, MultNo);
					ForalderAvgift += GetField(560000148, MultNo);
				}
				MultNo = GetNextMultNoInForm(FormNo, MultNo);
			}
			FormNo = 570L;
			MultNo = GetFirstMultNoInForm(FormNo);
			while (MultNo != 0)
			{
				if (FormModel.IsLinkedTo(FormNo, MultNo, aFatherFormNo, GetMultNo()))
				{
					retval = true;
					Sjuk += GetField(570000076, MultNo);
				}
				MultNo = GetNextMultNoInForm(FormNo, MultNo);
			}
			FormNo = 575L;
			MultNo = GetFirstMultNoInForm(FormNo);
			while (MultNo != 0)
			{
				if (FormModel.IsLinkedTo(FormNo, MultNo, aFatherFormNo, GetMultNo()))
				{
					retval = true;
					Delp += GetField(575000076, MultNo);
					Tjanst += GetField(575000126, MultNo);
				}
				MultNo = GetNextMultNoInForm(FormNo, MultNo);
			}

			// With no linked child at all, the father's fields keep both their current values and
			// their read-only state.
			if (retval)
			{
				switch (aFatherFormNo)
				{
					case 102:
						// IsLinked is asked per child form here, apart from the sums above. A
						// father linked to 560 therefore gets these fields zeroed and locked even
						// when the 560 sums come to 0.
						if (IsLinked(102, 560))
						{
							// Zeroing first clears any earlier value before the sum is written,
							// and the call with true locks the fields so the copied totals are not
							// typed over.
							SetZeroField(102000080, 102000083, 102000089);
							SetReadOnlyOnControls(true, true, 102000080, 102000083, 102000089);

							SetField(102000080, Ater);
							SetField(102000083, Aterb);
							SetField(102000089, PensInkBel);
						}
						else
						{
							// Unlocking does not zero, so whatever the field holds stays there for
							// the user to edit.
							SetReadOnlyOnControls(false, false, 102000080, 102000083, 102000089);
						}
						if (IsLinked(102, 570))
						{
							// 570 feeds a single field, so the single-control lock and zero calls
							// are used.
							SetReadOnlyOnControl(102005129, true, true);
							SetZeroField(102005129);
							SetField(102005129, Sjuk);
						}
						else
						{
							SetReadOnlyOnControl(102005129, false);
						}

						if (IsLinked(102, 575))
						{
							// On 102 the 575 fields are locked before they are zeroed, the reverse
							// of the 560 block; both orders finish with the sums written.
							SetReadOnlyOnControls(true, true, 102005132, 102005134);
							SetZeroField(102005132, 102005134);
							SetField(102005132, Delp);
							SetField(102005134, Tjanst);
						}
						else
						{
							SetReadOnlyOnControls(false, false, 102005132, 102005134);
						}

						if (IsLinked(102, 565))
						{
							// The two 565 sums go to their own pair of fields and follow the same
							// lock, zero and write pattern.
							SetReadOnlyOnControls(true, true, 102005120, 102005123);
							SetZeroField(102005120, 102005123);
							SetField(102005120, ForalderAvgift1);
							SetField(102005123, AterbaraPensionsavgift);
						}
						else
						{
							SetReadOnlyOnControls(false, false, 102005120, 102005123);
						}
						break;

					// Form 135 receives the same sums under its own field ids. Here PensInkBel
					// goes to the first field, while on 102 it went to the third.
					case 135:
						if (IsLinked(135, 560))
						{
							SetZeroField(135000064, 135000072, 135000074);
							SetReadOnlyOnControls(true, true, 135000064, 135000072, 135000074);

							SetField(135000064, PensInkBel);
							SetField(135000072, Ater);
							SetField(135000074, Aterb);
						}
						else
						{
							SetReadOnlyOnControls(false, false, 135000064, 135000072, 135000074);
						}

						if (IsLinked(135, 565))
						{
							SetZeroField(135000052, 135000062);
							SetReadOnlyOnControls(true, true, 135000052, 135000062);
							SetField(135000052, ForalderAvgift1);
							SetField(135000062, AterbaraPensionsavgift);
						}
						else
						{
							SetReadOnlyOnControls(false, false, 135000052, 135000062);
						}

						if (IsLinked(135, 570))
						{
							SetZeroField(135000077);
							SetReadOnlyOnControl(135000077, true, true);
							SetField(135000077, Sjuk);
						}
						else
						{
							SetReadOnlyOnControl(135000077, false);
						}

						if (IsLinked(135, 575))
						{
							SetZeroField(135000082, 135000086);
							SetReadOnlyOnControls(true, true, 135000082, 135000086);
							SetField(135000082, Delp);
							SetField(135000086, Tjanst);
						}
						else
						{
							SetReadOnlyOnControls(false, false, 135000082, 135000086);
						}
						break;

					// Form 190 follows the same per-child pattern as 135 with its own ids.
					case 190:
						if (IsLinked(190, 560))
						{
							SetZeroField(190000146, 190000150, 190000160);
							SetReadOnlyOnControls(true, true, 190000146, 190000150, 190000160);

							SetField(190000146, PensInkBel);
							SetField(190000150, Ater);
							SetField(190000160, Aterb);
						}
						else
						{
							SetReadOnlyOnControls(false, false, 190000146, 190000150, 190000160);
						}

						if (IsLinked(190, 565))
						{
							// Only the first of the two 565 fields is zeroed here, while both are
							// locked and written.
							SetZeroField(190000140);
							SetReadOnlyOnControls(true, true, 190000140, 190000144);
							SetField(190000140, ForalderAvgift1);
							SetField(190000144, AterbaraPensionsavgift);
						}
						else
						{
							SetReadOnlyOnControls(false, false, 190000140, 190000144);
						}

						if (IsLinked(190, 570))
						{
							SetZeroField(190000094);
							SetReadOnlyOnControl(190000094, true, true);
							SetField(190000094, Sjuk);
						}
						else
						{
							SetReadOnlyOnControl(190000094, false);
						}

						if (IsLinked(190, 575))
						{
							SetZeroField(190000104, 190000112);
							SetReadOnlyOnControls(true, true, 190000104, 190000112);
							SetField(190000104, Delp);
							SetField(190000112, Tjanst);
						}
						else
						{
							SetReadOnlyOnControls(false, false, 190000104, 190000112);
						}
						break;

					// Form 140 writes the 560 values in a different order than they are zeroed.
					// Each SetField still targets its own id, so the order does not change the
					// result.
					case 140:
						if (IsLinked(140, 560))
						{
							SetZeroField(140000075, 140000130, 140000132);
							SetReadOnlyOnControls(true, true, 140000075, 140000130, 140000132);

							SetField(140000130, Ater);
							SetField(140000132, Aterb);
							SetField(140000075, PensInkBel);
						}
						else
						{
							SetReadOnlyOnControls(false, false, 140000075, 140000130, 140000132);
						}

						if (IsLinked(140, 565))
						{
							SetZeroField(140000073, 140000074);
							SetReadOnlyOnControls(true, true, 140000073, 140000074);
							SetField(140000073, ForalderAvgift1);
							SetField(140000074, AterbaraPensionsavgift);
						}
						else
						{
							SetReadOnlyOnControls(false, false, 140000073, 140000074);
						}

						if (IsLinked(140, 570))
						{
							SetZeroField(140000081);
							SetReadOnlyOnControl(140000081, true, true);
							SetField(140000081, Sjuk);
						}
						else
						{
							SetReadOnlyOnControl(140000081, false);
						}

						if (IsLinked(140, 575))
						{
							// Only the Delp field is zeroed before both 575 sums are written.
							SetZeroField(140000086);
							SetReadOnlyOnControls(true, true, 140000086, 140000090);
							SetField(140000086, Delp);
							SetField(140000090, Tjanst);
						}
						else
						{
							SetReadOnlyOnControls(false, false, 140000086, 140000090);
						}
						break;
				}
			}
			return retval;
		}

		/// <summary>
		/// Sets the default percentage in procentCNo unless the user has changed it. If passivCNo
		/// is not set, the value is 14 for IsUngdom, else 10 for a non-pensioner with either Sjoman
		/// flag, 10 for IsUndantagPension, 0 for IsPensionarGamlaSystemet, and 25 otherwise. If
		/// passivCNo is set, every branch gives 20 except the Sjoman one, which gives 10.
		/// Afterwards, with DodsAr equal to 2012 and an active form other than 414 or 662, the
		/// value is overwritten with 20. Example: passivCNo unset, born 1940, DodsAr 0 gives 10
		/// through IsUndantagPension.
		/// </summary>
		public void SetDefaultEgenavgiftsProcentOneFieldPassiv(long passivCNo, long procentCNo, bool thisYear)
		{
			bool fSjomanSaraskild = false;
			bool fSjomanSamboende = false;
			bool fIsPensionar = false;
			bool fUndantagPension = false;
			bool fIsUngdom = false;
			bool f2012 = false;
			// pNR stays empty in the next-year branch and when form 102 instance 1 is missing.
			// IsPensionar, IsUndantagPension and IsUngdom then use BasInfo.PersonNo, while
			// IsPensionarGamlaSystemet is handed the empty string.
			string pNR = "";

			if (thisYear)
			{
				if (FormExist(900, 1))
				{
					// DoubleToBool turns the stored numeric values of the two fields into the
					// Sjoman flags. They stay false when form 900 instance 1 does not exist.
					fSjomanSaraskild = FormatString.DoubleToBool(GetField(900000067, 1));
					fSjomanSamboende = FormatString.DoubleToBool(GetField(900000068, 1));
				}

				if (FormExist(102, 1))
				{
					pNR = GetXField(102000006, 1);
				}

				fIsPensionar = IsPensionar(pNR);
				fUndantagPension = IsUndantagPension(pNR);
				fIsUngdom = IsUngdom(pNR);
				// Both branches compare DodsAr with 2012, so thisYear does not affect f2012; only
				// the classification helpers and the source form change.
				f2012 = WinSkattMain.Instance.BasInfo.DodsAr == FormatString.StringToDouble("2012");
			}
			else
			{
				// For next year the Sjoman flags are read from form 910 instead of 900.
				if (FormExist(910, 1))
				{
					fSjomanSaraskild = FormatString.DoubleToBool(GetField(910000067, 1));
					fSjomanSamboende = FormatString.DoubleToBool(GetField(910000068, 1));
				}

				fIsPensionar = IsPensionarNextYear();
				fUndantagPension = IsUndantagPensionNextYear();
				fIsUngdom = IsUngdomNextYear();
				f2012 = WinSkattMain.Instance.BasInfo.DodsAr == FormatString.StringToDouble("2012");
			}

			// This guard covers every write below, including the 2012 override, so an edited
			// percentage is never replaced.
			if (!IsUserChangedField(procentCNo))
			{
				if (!IsXSet(passivCNo))
				{
                    // The branch order sets precedence: IsUngdom wins over everything, and the
                    // Sjoman test is checked before IsUndantagPension.
                    if (fIsUngdom)
                    {
                        SetField(procentCNo, 14d);
                    }
                    else
                    {
                        // The Sjoman flags only count for non-pensioners. A pensioner with a
                        // Sjoman flag falls through to the IsUndantagPension and
                        // IsPensionarGamlaSystemet tests.
                        if (!fIsPensionar && (fSjomanSaraskild || fSjomanSamboende))
                        {
                            SetField(procentCNo, 10d);
                        }
                        else if (fUndantagPension)
                        {
                            SetField(procentCNo, 10d);
                        }
                        else if (IsPensionarGamlaSystemet(pNR))
                        {
                            SetField(procentCNo, 0d);
                        }
                        else
                        {
                            SetField(procentCNo, 25d);
                        }
                    }

					// The override runs after the default, so it replaces whichever value was just
					// written. When there is no active form, no override happens and the default
					// stays.
					if (WinSkattMain.Instance.ActiveForm != null)
					{
						if (WinSkattMain.Instance.ActiveForm.FormNo != 414)
						{
							if (WinSkattMain.Instance.ActiveForm.FormNo != 662)
							{
								if (f2012)
								{
									SetField(procentCNo, 20d);
								}
							}
						}
					}
				}
                else
                {
                    // With passivCNo set, the outcome is 20 except for a non-pensioner with a
                    // Sjoman flag, who gets 10.
                    if (fIsUngdom)
                    {
                        SetField(procentCNo, 20d);
                    }
                    else
                    {
                        if (!fIsPensionar && (fSjomanSaraskild || fSjomanSamboende))
                        {
                            SetField(procentCNo, 10d);
                        }
                        else if (fUndantagPension)
                        {
                            SetField(procentCNo, 20d);
                        }
                        else if (IsPensionarGamlaSystemet(pNR))
                        {
                            SetField(procentCNo, 20d);
                        }
                        else
                        {
                            SetField(procentCNo, 20d);
                        }
                    }

					// Same override as in the unset case, with the two form-number tests joined in
					// one condition.
					if (WinSkattMain.Instance.ActiveForm != null)
					{
						if (WinSkattMain.Instance.ActiveForm.FormNo != 414 && WinSkattMain.Instance.ActiveForm.FormNo != 662)
						{
							if (f2012)
							{
								SetField(procentCNo, 20d);
							}
						}
					}
				}
			}
		}

        /// <summary>
        /// Uses the same classification and the same 14/10/10/0/25 table as the passive method with
        /// passivCNo unset. The DodsAr 2012 override to 20 here does not depend on which form is
        /// active.
        /// </summary>
        public void SetDefaultEgenavgiftsProcentAktiv(long procentCNo, bool thisYear)
        {
            bool fSjomanSaraskild = false;
            bool fSjomanSamboende = false;
            bool fIsPensionar = false;
            bool fUndantagPension = false;
            bool fIsUngdom = false;
            bool f2012 = false;
            string pNR = "";

            if (thisYear)
            {
                if (FormExist(900, 1))
                {
                    fSjomanSaraskild = FormatString.DoubleToBool(GetField(900000067, 1));
                    fSjomanSamboende = FormatString.DoubleToBool(GetField(900000068, 1));
                }

                if (FormExist(102, 1))
                {
                    pNR = GetXField(102000006, 1);
                }

                fIsPensionar = IsPensionar(pNR);
                fUndantagPension = IsUndantagPension(pNR);
                fIsUngdom = IsUngdom(pNR);
                f2012 = WinSkattMain.Instance.BasInfo.DodsAr == FormatString.StringToDouble("2012");
            }
            else
            {
                if (FormExist(910, 1))
                {
                    fSjomanSaraskild = FormatString.DoubleToBool(GetField(910000067, 1));
                    fSjomanSamboende = FormatString.DoubleToBool(GetField(910000068, 1));
                }

                fIsPensionar = IsPensionarNextYear();
                fUndantagPension = IsUndantagPensionNextYear();
                fIsUngdom = IsUngdomNextYear();
                f2012 = WinSkattMain.Instance.BasInfo.DodsAr == FormatString.StringToDouble("2012");
            }

            // Nothing is written when the user has edited procentCNo.
            if (!IsUserChangedField(procentCNo))
            {
                if (fIsUngdom)
                {
                    SetField(procentCNo, 14d);
                }
                else
                {
                    if (!fIsPensionar && (fSjomanSaraskild || fSjomanSamboende))
                    {
                        SetField(procentCNo, 10d);
                    }
                    else if (fUndantagPension)
                    {
                        SetField(procentCNo, 10d);
                    }
                    else if (IsPensionarGamlaSystemet(pNR))
                    {
                        SetField(procentCNo, 0d);
                    }
                    else
                    {
                        SetField(procentCNo, 25d);
                    }
                }

                // Written last, so for DodsAr 2012 the field always ends at 20 when it has not
                // been edited.
                if (f2012)
                {
                    SetField(procentCNo, 20d);
                }
            }
        }

        /// <summary>
        /// Overload with the same classification and the same passivCNo tables as the
        /// three-argument version, but without the DodsAr 2012 override. The result depends only on
        /// the person classification, the Sjoman flags and passivCNo.
        /// </summary>
        public void SetDefaultEgenavgiftsProcentOneFieldPassiv(long pNrCNo, long passivCNo, long procentCNo, bool thisYear)
        {
            bool fSjomanSaraskild = false;
            bool fSjomanSamboende = false;
            bool fIsPensionar = false;
            bool fUndantagPension = false;
            bool fIsUngdom = false;
            string pNR = "";

            if (thisYear)
            {
                if (FormExist(900, 1))
                {
                    fSjomanSaraskild = FormatString.DoubleToBool(GetField(900000067, 1));
                    fSjomanSamboende = FormatString.DoubleToBool(GetField(900000068, 1));
                }

                if (FormExist(102, 1))
                {
                    pNR = GetXField(102000006, 1);
                }

                fIsPensionar = IsPensionar(pNR);
                fUndantagPension = IsUndantagPension(pNR);
                fIsUngdom = IsUngdom(pNR);
            }
            else
            {
                if (FormExist(910, 1))
                {
                    fSjomanSaraskild = FormatString.DoubleToBool(GetField(910000067, 1));
                    fSjomanSamboende = FormatString.DoubleToBool(GetField(910000068, 1));
                }

                fIsPensionar = IsPensionarNextYear();
                fUndantagPension = IsUndantagPensionNextYear();
                fIsUngdom = IsUngdomNextYear();
            }

            if (!IsUserChangedField(procentCNo))
            {
                // Unset passivCNo selects the 14/10/10/0/25 table; set passivCNo gives 20 except
                // 10 for a non-pensioner with a Sjoman flag.
                if (!IsXSet(passivCNo))
                {
                    if (fIsUngdom)
                    {
                        SetField(procentCNo, 14d);
                    }
                    else
                    {
                        if (!fIsPensionar && (fSjomanSaraskild || fSjomanSamboende))
                        {
                            SetField(procentCNo, 10d);
                        }
                        else if (fUndantagPension)
                        {
                            SetField(procentCNo, 10d);
                        }
                        else if (IsPensionarGamlaSystemet(pNR))
                        {
                            SetField(procentCNo, 0d);
                        }
                        else
                        {
                            SetField(procentCNo, 25d);
                        }
                    }
                }
                else
                {
                    if (fIsUngdom)
                    {
                        SetField(procentCNo, 20d);
                    }
                    else
                    {
                        if (!fIsPensionar && (fSjomanSaraskild || fSjomanSamboende))
                        {
                            SetField(procentCNo, 10d);
                        }
                        else if (fUndantagPension)
                        {
                            SetField(procentCNo, 20d);
                        }
                        else if (IsPensionarGamlaSystemet(pNR))
                        {
                            SetField(procentCNo, 20d);
                        }
                        else
                        {
                            SetField(procentCNo, 20d);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies name, person number, address and municipal data from BasInfo and AppData into
        /// instance 1 of the form picked by aPageNo: 1 gives 900, 2 gives 910, 3 gives 905, 4 gives
        /// 915, 5 gives 920 and 6 gives 925. When that form instance does not exist nothing is
        /// written, and any other page number does nothing.
        /// </summary>
        public void SetValuesToSB(long aPageNo)
        {
            string Namn;
            string PNR;
            string Adress;
            string PostNr;
            string Kommun;
            string Forsamling;
            string LKFkod;
            // bArSjuk stays 0 and is written as 0 on pages 1 and 2.
            double bArSjuk = 0;
            double f64Skatt = 0;
            double f63Skatt = 0;
            double f66Skatt = 0;
            double fEgenKommunalSkatt = 0;
            bool bMedlemISvenskaKyrkan = true;
            string rakenár;
            WinSkattAppData appData = WinSkattMain.Instance.AppData;

            Namn = WinSkattMain.Instance.BasInfo.Name;
            PNR = WinSkattMain.Instance.BasInfo.PersonNo;
            Adress = WinSkattMain.Instance.BasInfo.StreetAdress;
            PostNr = WinSkattMain.Instance.BasInfo.ZipCode;
            Kommun = appData.Kommun;
            Forsamling = appData.Forsamling;
            LKFkod = appData.LkfKod;
            // The flag is held as 0 or 1 so it can go through the numeric SetField and be tested
            // against 0 on page 2.
            fEgenKommunalSkatt = (appData.UseEgenKommunalSkatt ? 1 : 0);
            bMedlemISvenskaKyrkan = appData.MedlemISvenskaKyrkan;
            rakenár = appData.RakenAr;

			switch (aPageNo)
			{
				case 1:
					if (FormExist(900, 1))
					{
						// At most one of the three flags is set, and only when DodsAr is non-zero.
						// Equal to refYear sets f66Skatt, the three years just below it set
						// f64Skatt, and anything earlier sets f63Skatt. Example with 2012: 2010
						// gives f64Skatt, 2008 gives f63Skatt, and 2013 sets none.
						double refYear = Double.Parse("2012");

						if (WinSkattMain.Instance.BasInfo.DodsAr != 0)
						{
							if (WinSkattMain.Instance.BasInfo.DodsAr == refYear)
							{
								f66Skatt = 1;
							}
							else
							{
								// The second clause of the else-if is already implied by the
								// first, so any year at or below refYear − 4 lands there.
								if (WinSkattMain.Instance.BasInfo.DodsAr > (refYear - 4) && WinSkattMain.Instance.BasInfo.DodsAr < refYear)
								{
									f64Skatt = 1;
								}
								else if (WinSkattMain.Instance.BasInfo.DodsAr <= (refYear - 4) && WinSkattMain.Instance.BasInfo.DodsAr < refYear)
								{
									f63Skatt = 1;
								}
							}
						}

						SetField(900000001, Namn, 1);
						SetField(900000002, PNR, 1);
						SetField(900000003, Adress, 1);
						SetField(900000004, PostNr, 1);
						SetField(900000005, Kommun, 1);
						SetField(900000006, Forsamling, 1);
						SetField(900000007, LKFkod, 1);
						SetField(900000065, fEgenKommunalSkatt, 1);
						SetField(900000016, bMedlemISvenskaKyrkan ? 1 : 0, 1);

						// All three year flags are written every time, so flags left from an
						// earlier DodsAr are reset to 0.
						SetField(900000014, bArSjuk, 1);
						SetField(900000015, f64Skatt, 1);
						SetField(900000092, f63Skatt, 1);
						SetField(900000031, f66Skatt, 1);

						// Page 1 copies the three rates from AppData as stored, with no lookup.
						SetField(900000008, appData.KommunSkatt, 1);
						SetField(900000105, appData.ForsamlingsSkatt, 1);
						SetField(900000104, appData.BegravningsSkatt, 1);
					}
					break;

				// Page 2 uses the same split measured against 2013.
				case 2:
					if (FormExist(910, 1))
					{
						// refYear is parsed from a string. Years above 2013 set none of the flags.
						double refYear = Double.Parse("2013");

						if (WinSkattMain.Instance.BasInfo.DodsAr != 0)
						{
							if (WinSkattMain.Instance.BasInfo.DodsAr == refYear)
							{
								f66Skatt = 1;
							}
							else
							{
								if (WinSkattMain.Instance.BasInfo.DodsAr > (refYear - 4) && WinSkattMain.Instance.BasInfo.DodsAr < refYear)
								{
									f64Skatt = 1;
								}
								else if (WinSkattMain.Instance.BasInfo.DodsAr <= (refYear - 4) && WinSkattMain.Instance.BasInfo.DodsAr < refYear)
								{
									f63Skatt = 1;
								}
							}
						}
		                SetField(910000001, Namn, 1);
		                SetField(910000002, PNR, 1);
		                SetField(910000003, Adress, 1);
		                SetField(910000004, PostNr, 1);

		                SetField(910000014, bArSjuk, 1);
		                SetField(910000015, f64Skatt, 1);
		                SetField(910000092, f63Skatt, 1);
		                SetField(910000031, f66Skatt, 1);

		                // The municipal fields on 910 are written only when field 910010053 of
		                // instance 1 equals 1. Otherwise Kommun, LKF code and rates keep their
		                // current values.
		                if (GetField(910010053, 1) == 1)
		                {
		                    SetField(910000005, Kommun, 1);
		                    SetField(910000006, Forsamling, 1);
		                    SetField(910000065, fEgenKommunalSkatt, 1);
		                    SetField(910000016, bMedlemISvenskaKyrkan ? 1 : 0, 1);

		                    // The LKF code is normalised with CheckValidLkfKod before the lookup.
		                    // The rates and KommunSkatt.LKFkod read below come from this search,
		                    // so it must run first.
		                    KommunSkatt.SearchDataTable(Kommun, "", CheckValidLkfKod(appData.LkfKod), true, true, false, true);

		                    double egenKommunSkatt = FormatString.StringToDouble(KommunSkatt.Skattesats);
		                    double egenKyrkoskatt = FormatString.StringToDouble(KommunSkatt.KyrkoAvgift);
		                    double egenBegravningskatt = FormatString.StringToDouble(KommunSkatt.Begravningsavgift);
		                    SetField(910000007, KommunSkatt.LKFkod, 1);

		                    // With UseEgenKommunalSkatt off, the kommun field gets Skattesats
		                    // minus KyrkoAvgift and Begravningsavgift. For example 32.5 − 1.0 −
		                    // 0.25 gives 31.25. With it on, the AppData rates are copied as on
		                    // page 1.
		                    if (fEgenKommunalSkatt == 0)
		                    {
		                        SetField(910000008, egenKommunSkatt - egenKyrkoskatt - egenBegravningskatt, 1);
		                        SetField(910000105, egenKyrkoskatt, 1);
		                        SetField(910000104, egenBegravningskatt, 1);
		                    }
		                    else
		                    {
		                        SetField(910000008, appData.KommunSkatt, 1);
		                        SetField(910000105, appData.ForsamlingsSkatt, 1);
		                        SetField(910000104, appData.BegravningsSkatt, 1); 
		                    }
		                }
		            }
					break;

				case 3:
					if (FormExist(905, 1))
					{
						SetField(905000013, Namn, 1);
						SetField(905000014, PNR, 1);
						// Only the first eight characters of RakenAr are parsed into a number. A
						// shorter string leaves the date field untouched.
						if (rakenár.Length >= 8)
						{
							string dat = rakenár.Substring(0, 8);
							SetField(905000021, FormatString.StringToDouble(dat), 1);
						}
					}
					break;

				case 4:
					if (FormExist(915, 1))
					{
						// Pages 4 to 6 repeat page 3 on forms 915, 920 and 925.
						SetField(915000013, Namn, 1);
						SetField(915000014, PNR, 1);
						if (rakenár.Length >= 8)
						{
							string dat = rakenár.Substring(0, 8);
							SetField(915000021, FormatString.StringToDouble(dat), 1);
						}
					}
					break;

				case 5:
					if (FormExist(920, 1))
					{
						SetField(920000013, Namn, 1);
						SetField(920000014, PNR, 1);
						if (rakenár.Length >= 8)
						{
							string dat = rakenár.Substring(0, 8);
							SetField(920000021, FormatString.StringToDouble(dat), 1);
						}
					}
					break;

				case 6:
					if (FormExist(925, 1))
					{
						SetField(925000013, Namn, 1);
						SetField(925000014, PNR, 1);
						if (rakenár.Length >= 8)
						{
							string dat = rakenár.Substring(0, 8);
							SetField(925000021, FormatString.StringToDouble(dat), 1);
						}
					}
					break;
			}
		}

		/// <summary>
		/// Replaces listed LKF codes with the code to use for the KommunSkatt lookup. Several codes
		/// can map to one, for example 056202 to 056204 all give 056201. Any code not listed, empty
		/// included, is returned unchanged.
		/// </summary>
		public string CheckValidLkfKod(string LkfKod)
		{
			switch (LkfKod)
			{
				case "038119":
					return "038117";
				case "056202":
				case "056203":
				case "056204":
					return "056201";
				case "068314":
					return "068313";
				case "138004":
				case "138008":
					return "138003";
				case "138413":
					return "138401";
				case "138411":
					return "138412";
				case "176302":
					return "176301";
				case "218208":
					return "218209";
				case "231302":
					return "231301";
				default:
					return LkfKod;
			}
		}

		/// <summary>
		/// Uses BasInfo.PersonNo when pNo is empty. Anyone OverHundredYearsOld counts. Otherwise
		/// the first two digits are read as 19YY, and a year before 1947 counts: '45…' gives 1945
		/// and true, while '47…' gives false. Two characters or fewer give false.
		/// </summary>
		public bool IsPensionar(string pNo = "")
		{
			if (pNo.Length == 0)
			{
                pNo = WinSkattMain.Instance.BasInfo.PersonNo;
			}

			if (OverHundredYearsOld(pNo))
			{
				return true;
			}

			if (pNo.Length > 2)
			{
				string birthYY = "19" + pNo.Substring(0, 2);
				return (FormatString.StringToDouble(birthYY) < FormatString.StringToDouble("1947"));
			}

			return false;
		}

		/// <summary>
		/// Both bounds are strict, so '38…' gives true, while '37…' and '47…' give false. Unlike
		/// IsPensionar it has no OverHundredYearsOld test and always uses the 19 prefix.
		/// </summary>
		public static bool IsUndantagPension(string pNo = "")
		{
			//Undantag ska finnas mellan 1938 och 1946
            if (pNo.Length == 0)
            {
                pNo = WinSkattMain.Instance.BasInfo.PersonNo;
            }

            string birthYY = "";

            if (pNo.Length > 2)
            {
                birthYY = "19" + pNo.Substring(0, 2);
            }

            double birthYear = FormatString.StringToDouble(birthYY);
            double tilldelningsAr = FormatString.StringToDouble("1947");

            return (birthYear < tilldelningsAr && birthYear > FormatString.StringToDouble("1937"));
		}

		/// <summary>
		/// Over a hundred years old gives false. The century comes from BornAfter2000, and the
		/// person counts when the birth year is at least 2012 − 26 = 1986: '86…' with 19 gives
		/// true, '85…' gives false. Two characters or fewer give false.
		/// </summary>
		public bool IsUngdom(string pNo = "")
		{
			if (pNo.Length == 0)
            {
                pNo = WinSkattMain.Instance.BasInfo.PersonNo;
			}

			if (OverHundredYearsOld(pNo))
			{
				return false;
			}

			string birthYY = "";

			if (pNo.Length > 2)
			{
				if (BornAfter2000(pNo))
				{
					birthYY = "20";
				}
				else
				{
					birthYY = "19";
				}

				birthYY = birthYY + pNo.Substring(0, 2);
				double birthYear = FormatString.StringToLong(birthYY);
				double tilldelningsAr = FormatString.StringToLong("2012") - 26;
				return (birthYear >= tilldelningsAr);
			}

			return false;
		}

		/// <summary>
		/// Same test as IsPensionar, but always on BasInfo.PersonNo and with the cutoff one year
		/// later, so a 1947 birth now counts.
		/// </summary>
		public bool IsPensionarNextYear()
		{
			string pNr = WinSkattMain.Instance.BasInfo.PersonNo;
			if (OverHundredYearsOld(pNr))
			{
				return true;
			}

			if (pNr.Length > 2)
			{
				string birthYY = "19" + pNr.Substring(0, 2);
				return (FormatString.StringToLong(birthYY) < FormatString.StringToLong("1948"));
			}

			return false;
		}

		/// <summary>
		/// Reads BasInfo.PersonNo directly. Births from 1938 to 1947 return true, one year wider at
		/// the top than IsUndantagPension.
		/// </summary>
		public static bool IsUndantagPensionNextYear()
		{
			string birthYY = "";
			string pNr = WinSkattMain.Instance.BasInfo.PersonNo;
			if (pNr.Length > 2)
			{
				birthYY = "19" + pNr.Substring(0, 2);
			}

			double birthYear = FormatString.StringToDouble(birthYY);
			double tilldelningsAr = FormatString.StringToDouble("1948");

			return (birthYear < tilldelningsAr && birthYear > FormatString.StringToDouble("1937"));
		}

		/// <summary>
		/// Same as IsUngdom on BasInfo.PersonNo with the threshold 2013 − 26 = 1987, so a 1986
		/// birth no longer counts.
		/// </summary>
		public bool IsUngdomNextYear()
		{
			string pNr = WinSkattMain.Instance.BasInfo.PersonNo;
			if (OverHundredYearsOld(pNr))
			{
				return false;
			}

			if (pNr.Length > 2)
			{
				string birthYY = "";
				if (BornAfter2000(pNr))
				{
					birthYY = "20" + pNr.Substring(0, 2);
				}
				else
				{
					birthYY = "19" + pNr.Substring(0, 2);
				}

				double birthYear = FormatString.StringToLong(birthYY);
				double tilldelningsAr = FormatString.StringToLong("2013") - 26;
				return (birthYear >= tilldelningsAr);
			}

			return false;
		}

        /// <summary>
        /// Zeroes all five outputs, then adds the values from every instance of ChildFormNo that is
        /// linked to the current FatherFormNo instance. The helper used is GetAvskrValues1110J for
        /// 510, GetAvskrValues1110R for 515 and GetAvskrValues1150 for 525. Any other child number
        /// leaves the outputs at zero, and d5 only grows for 525.
        /// </summary>
        public void GetAvskrValues(long FatherFormNo, long ChildFormNo, ref double d1, ref double d2, ref double d3, ref double d4, ref double d5)
        {
            // These locals take each helper's values by ref and are reused for every linked
            // instance before being added to the totals.
            double dAvskr1 = 0.0;
            double dAvskr2 = 0.0;
            double dAvskr3 = 0.0;
            double dAvskr4 = 0.0;
            double dAvskr5 = 0.0;

            // The outputs are ref parameters, so they are cleared to keep a caller's earlier
            // values out of the totals.
            d1 = 0.0;
            d2 = 0.0;
            d3 = 0.0;
            d4 = 0.0;
            d5 = 0.0;

            long lMultNo = GetFirstMultNoInForm(ChildFormNo);
            while (lMultNo != 0)
            {
                if (FormModel.IsLinkedTo(ChildFormNo, lMultNo, FatherFormNo, GetMultNo()))
                {
                    switch (ChildFormNo)
                    {
                        case 510:
                            {
                                // The 1110 helpers return four values, so d5 is left untouched for
                                // 510 and 515.
                                GetAvskrValues1110J(lMultNo, ref dAvskr1, ref dAvskr2, ref dAvskr3, ref dAvskr4);
                                
                                d1 += dAvskr1;
                                d2 += dAvskr2;
                                d3 += dAvskr3;
                                d4 += dAvskr4;
                            }
                            break;

                        case 515:
                            {
                                GetAvskrValues1110R(lMultNo, ref dAvskr1, ref dAvskr2, ref dAvskr3, ref dAvskr4);
                                
                                d1 += dAvskr1;
                                d2 += dAvskr2;
                                d3 += dAvskr3;
                                d4 += dAvskr4;
                            }
                            break;

                        case 525:
                            {
                                GetAvskrValues1150(lMultNo, ref dAvskr1, ref dAvskr2, ref dAvskr3, ref dAvskr4, ref dAvskr5);
                                
                                d1 += dAvskr1;
                                d2 += dAvskr2;
                                d3 += dAvskr3;
                                d4 += dAvskr4;
                                d5 += dAvskr5;
                            }
                            break;
                    }
                }

                // Advances outside the link test, so unlinked instances are skipped rather than
                // ending the walk.
                lMultNo = GetNextMultNoInForm(ChildFormNo, lMultNo);
            }
        }
    }
}
