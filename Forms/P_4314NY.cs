/*
 * Computes the derived fields of form 418 from the instances of forms 661, 662 and 414 that are
 * linked to this form's own instance, and locks or unlocks those fields depending on which links
 * exist. SumAll first fills field 418000050 from form 910 or form 900, then walks each linked
 * form's instances, accumulates totals in local variables and writes them back. It then calls
 * GetValuesToPage2FromForms, which makes a separate pass over 661 and 662 for two page 2 fields.
 * Finally it flags the tax-calculation dialog for recalculation when that dialog is open.
 * P_4314NY_1 and P_4314NY_2 derive from this class and call these methods from their own handlers.
 */
using System;
using CommonWinSkattFunctions;
using System.Windows;
using SkatteberakningMain;

using CoreSharedResources.Dialogs;
using CoreInfo;
using WinSkattInfo;
using WinSkattMainClass;
using WinSkattDialogs;
using CoreCommonTypes;

namespace Forms
{
	/// <summary>
	/// Shared base for both pages of form 418; it holds no state of its own beyond what the
	/// worksheet base provides.
	/// </summary>
	public class P_4314NY : WinSkattFormWorksheet
	{
		public P_4314NY(long pageNo, long multNo)
			: base(pageNo, multNo)
		{
		}
		public override void SumAll()
		{
			// Field 418000001, parsed as a long, selects the source: above 2012 it reads the first
			// instance of form 910, otherwise that of form 900.
			if (FormatString.StringToLong(GetXField(418000001)) > FormatString.StringToLong("2012"))
			{
				// The field is copied and locked only when the source instance exists and its flag
				// field equals 1; otherwise it is unlocked but its current value is kept, not
				// cleared.
				if (FormExist(910, 1) && GetField(910010011, 1) == 1)
				{
					SetReadOnlyOnControls(true, true, 418000050);
					SetField(418000050, GetField(910005135, 1));
				}
				else
				{
					SetReadOnlyOnControls(false, false, 418000050);
				}
			}
			else
			{
				if (FormExist(900, 1) && GetField(900010011, 1) == 1)
				{
					SetReadOnlyOnControls(true, true, 418000050);
					SetField(418000050, GetField(900005135, 1));
				}
				else
				{
					SetReadOnlyOnControls(false, false, 418000050);
				}
			}
			// With none of the three forms linked, all eight derived fields are unlocked and keep
			// whatever values they already hold.
			if (IsLinked(418, 661) || IsLinked(418, 662) || IsLinked(418, 414))
			{
				double sumIntakter = 0;
				double intakterStamma = 0;
				double sumNegKap = 0;
				double intakterStammaTot = 0;
				double sumIntakterMed = 0;
				double intakterStammaMed = 0;
				double sumNegKapAvdr = 0;
				double sumNegKapAvdrKval = 0;
				double sumNegKapAvdrExkl = 0;
				double sumNegKapAvdrTot = 0;
				// Each appendix unlocks the fields when it is absent, unless an earlier linked
				// appendix has already locked them; order of the three blocks matters.
				if (IsLinked(418, 661))
				{
					SetReadOnlyOnControls(true, true, 418000020, 418000021, 418000022, 418000023, 418000024, 418000025, 418000027, 418000028);
					long nForm = 661;
					long nMult = GetFirstMultNoInForm(nForm);
					// GetFirstMultNoInForm and GetNextMultNoInForm enumerate the instances of the
					// form, with 0 marking the end; only instances linked to this form's MultNo
					// are summed, so other instances are skipped.
					while (nMult != 0)
					{
						if (FormModel.IsLinkedTo(661, nMult, 418, MultNo))
						{
							// Flags 010 and 011 choose the base or the Med total, and flag 900
							// chooses the Stamma variant. Example: with 010 and 900 set, field 101
							// goes to intakterStamma only. An instance with both 010 and 011 set
							// is counted in both totals; with neither set, its field 101 is not
							// summed at all.
							if (IsXSet(661000010, nMult) && !IsXSet(661000900, nMult))
							{
								sumIntakter += CTMath.PosValue(GetField(661000101, nMult));
							}
							if (IsXSet(661000010, nMult) && IsXSet(661000900, nMult))
							{
								intakterStamma += CTMath.PosValue(GetField(661000101, nMult));
							}
							if (IsXSet(661000011, nMult) && !IsXSet(661000900, nMult))
							{
								sumIntakterMed += CTMath.PosValue(GetField(661000101, nMult));
							}
							if (IsXSet(661000011, nMult) && IsXSet(661000900, nMult))
							{
								intakterStammaMed += CTMath.PosValue(GetField(661000101, nMult));
							}
							// These four sums are taken from every linked instance whatever its
							// flags; field 089 is split by CTMath.AbsNegValue and CTMath.PosValue
							// into the totals later written to 027 and 028.
							sumNegKap += GetField(661000098, nMult);
							sumNegKapAvdr += GetField(661000056, nMult);
							sumNegKapAvdrExkl += CTMath.AbsNegValue(GetField(661000089, nMult));
							sumNegKapAvdrKval += CTMath.PosValue(GetField(661000089, nMult));
						}
						nMult = GetNextMultNoInForm(nForm, nMult);
					}
				}
				else
				{
					SetReadOnlyOnControls(false, false, 418000020, 418000021, 418000022, 418000023, 418000024, 418000025, 418000027, 418000028);
				}
				if (IsLinked(418, 662))
				{
					SetReadOnlyOnControls(true, true, 418000020, 418000021, 418000022, 418000023, 418000024, 418000025, 418000027, 418000028);
					long nForm = 662;
					long nMult = GetFirstMultNoInForm(nForm);
					while (nMult != 0)
					{
						if (FormModel.IsLinkedTo(662, nMult, 418, MultNo))
						{
							if (IsXSet(662000010, nMult) && !IsXSet(662000900, nMult))
							{
								sumIntakter += CTMath.PosValue(GetField(662000101, nMult));
							}
							if (IsXSet(662000010, nMult) && IsXSet(662000900, nMult))
							{
								intakterStamma += CTMath.PosValue(GetField(662000101, nMult));
							}
							if (IsXSet(662000011, nMult) && !IsXSet(662000900, nMult))
							{
								sumIntakterMed += CTMath.PosValue(GetField(662000101, nMult));
							}
							if (IsXSet(662000011, nMult) && IsXSet(662000900, nMult))
							{
								intakterStammaMed += CTMath.PosValue(GetField(662000101, nMult));
							}
							sumNegKap += GetField(662000098, nMult);
							sumNegKapAvdr += GetField(662000056, nMult);
							sumNegKapAvdrExkl += CTMath.AbsNegValue(GetField(662000089, nMult));
							sumNegKapAvdrKval += CTMath.PosValue(GetField(662000089, nMult));
							intakterStammaTot += GetField(662000021, nMult);
							sumNegKapAvdrTot += GetField(662000051, nMult);
						}
						nMult = GetNextMultNoInForm(nForm, nMult);
					}
				}
				else if (!IsLinked(418, 661))
				{
					SetReadOnlyOnControls(false, false, 418000020, 418000021, 418000022, 418000023, 418000024, 418000025, 418000027, 418000028);
				}
				if (IsLinked(418, 414))
				{
					// Form 414 locks only the first five fields and contributes nothing to 025,
					// 027 or 028.
					SetReadOnlyOnControls(true, true, 418000020, 418000021, 418000022, 418000023, 418000024);
					long nForm = 414;
					long nMult = GetFirstMultNoInForm(nForm);
					while (nMult != 0)
					{
						if (FormModel.IsLinkedTo(nForm, nMult, 418, MultNo))
						{
							// For 414 the bucket is chosen by flags 900 and 901 instead; the four
							// conditions cover every flag combination exactly once, so each linked
							// instance lands in one bucket.
							if (!IsXSet(414000900, nMult) && !IsXSet(414000901, nMult))
							{
								sumIntakter += CTMath.PosValue(GetField(414000035, nMult));
							}
							if (!IsXSet(414000900, nMult) && IsXSet(414000901, nMult))
							{
								intakterStamma += CTMath.PosValue(GetField(414000035, nMult));
							}
							if (IsXSet(414000900, nMult) && !IsXSet(414000901, nMult))
							{
								sumIntakterMed += CTMath.PosValue(GetField(414000035, nMult));
							}
							if (IsXSet(414000900, nMult) && IsXSet(414000901, nMult))
							{
								intakterStammaMed += CTMath.PosValue(GetField(414000035, nMult));
							}
							sumNegKap += GetField(414000012, nMult);
						}
						nMult = GetNextMultNoInForm(nForm, nMult);
					}
				}
				else if (!IsLinked(418, 661) && !IsLinked(418, 662))
				{
					SetReadOnlyOnControls(false, false, 418000020, 418000021, 418000022, 418000023, 418000024);
				}
				// With only 414 linked, fields 025, 027 and 028 are not written, and the 661
				// branch above has left them unlocked.
				if (IsLinked(418, 661) || IsLinked(418, 662))
				{
					SetField(418000025, sumNegKapAvdr);
					SetField(418000027, sumNegKapAvdrExkl);
					SetField(418000028, sumNegKapAvdrKval);
				}
				// These five fields are overwritten on every call that reaches here, so a total of
				// zero replaces any earlier entry.
				SetField(418000020, sumIntakter);
				SetField(418000021, intakterStamma);
				SetField(418000022, sumNegKap);
				SetField(418000023, sumIntakterMed);
				SetField(418000024, intakterStammaMed);
			}
			else
			{
				SetReadOnlyOnControls(false, false, 418000020, 418000021, 418000022, 418000023, 418000024, 418000025, 418000027, 418000028);
			}
			// Runs on every SumAll call so the page 2 values follow any change to the linked
			// forms.
			GetValuesToPage2FromForms();
			if (WinSkattMain.Instance.SkatteberakningDialogOpen)
			{
				SkatteberakningMain.Skatteberakning.UpdateBerakning = true;
			}
		}
		public void GetValuesToPage2FromForms()
		{
			// Only 661 and 662 feed page 2; with neither linked, fields 418005071 and 418005075
			// are left untouched.
			if (IsLinked(418, 661) || IsLinked(418, 662))
			{
				double sumUtnyttjaUnderskottAvd = 0;
				double sumOutnyttjadAvdr = 0;
				if (IsLinked(418, 661))
				{
					System.Int64 nForm = 661;
					System.Int64 nMult = GetFirstMultNoInForm(nForm);
					while (nMult != 0)
					{
						if (FormModel.IsLinkedTo(nForm, nMult, 418, MultNo))
						{
							// Field 074 of each linked instance is split by sign: the
							// CTMath.NegValue part goes to the first sum and the CTMath.PosValue
							// part to the second.
							sumUtnyttjaUnderskottAvd += CTMath.NegValue(GetField(661000074, nMult));
							sumOutnyttjadAvdr += CTMath.PosValue(GetField(661000074, nMult));
						}
						nMult = GetNextMultNoInForm(nForm, nMult);
					}
				}
				if (IsLinked(418, 662))
				{
					System.Int64 nForm = 662;
					System.Int64 nMult = GetFirstMultNoInForm(nForm);
					while (nMult != 0)
					{
						if (FormModel.IsLinkedTo(nForm, nMult, 418, MultNo))
						{
							sumUtnyttjaUnderskottAvd += CTMath.NegValue(GetField(662000074, nMult));
							sumOutnyttjadAvdr += CTMath.PosValue(GetField(662000074, nMult));
						}
						nMult = GetNextMultNoInForm(nForm, nMult);
					}
				}
				// The first sum is stored as its absolute value, so an accumulated -1200 is
				// written as 1200.
				SetField(418005071, CTMath.AbsValue(sumUtnyttjaUnderskottAvd));
				SetField(418005075, sumOutnyttjadAvdr);
			}
		}
	}
}
