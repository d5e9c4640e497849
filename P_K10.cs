/*
 * Computes a four-page worksheet from numbered fields. Each UpdatePage method reads inputs with
 * GetField, derives results with caps, two-thirds and proportional steps, and writes them back
 * with SetField. Pages share state only through these fields, so each page reads other pages'
 * results as they stand when it runs. Pages 1 to 3 save their key results on entry and call
 * SumLinkedForms(102L, 205L, false) only when one of them changed. Page 4 ends by recomputing page
 * 2.
 */
using System;
using System.Windows.Forms;
using CoreSharedResources;
using CoreConversionManager;
using CoreCommonTypes;
using CommonWinSkattFunctions;
using CoreUtilities;
using CoreInfo;
using CoreBotManager;
using CoreSharedResources.Dialogs;
using CoreFormModel;

using CoreMain;

/// <summary>
/// Worksheet over four linked pages; page 3 reads page 1 and page 2 results and page 2 reads the
/// page 4 result, so SumAll runs page 3 before page 2, page 4 recomputes page 2 at its end, and
/// page 3 then runs again on the final page 2 results.
/// </summary>
public class P_K10: WinSkattFormWorksheet {

	public P_K10(long pageNo, long multNo):base(pageNo, multNo) {}

	/// <summary>
	/// Page 2 may run more than once per pass: UpdatePage1 calls UpdatePage2 when 205005007 is set,
	/// and UpdatePage4 calls it at its end.
	/// </summary>
	public override void SumAll() {
		UpdatePage1();
		UpdatePage3();
		UpdatePage2();
		UpdatePage4();
		UpdatePage3();
	}
	

	public void GetSelvatoFileNameAndOrgNo() {
	}


	public void UpdatePage1() {
		double oldNdrGransa;
		oldNdrGransa = GetField(205000022L);
		double oldOverstigandeGransbelopp;
		oldOverstigandeGransbelopp = GetField(205000035L);

		SetField(205000030L, GetField(205000020L));

		// 205000012 is 143275 times the share 205000010 / 205000011, or 0 when 205000011 is empty.
		// For example, 30 of 100 gives 42982.5.
		if (! EmptyField(205000011L)) {
			SetField(205000012L, 143275d * (GetField(205000010L) / GetField(205000011L)));
		}

		if (EmptyField(205000011L)) {
			SetField(205000012L, 0);
		}

		SetField(205000013L, GetField(205000015L) * 1.0465);

		SetField(205000014L, GetField(205000012L) + GetField(205000013L));



		// When 205000026 is unset, 205000018 is 205000014 times 1 - 205000905 / 205000907 (for
		// example 1 - 1/4 = 0.75). When 205000907 is 0 it takes the full value, and when 205000026
		// is set it is 0.
		if (! IsXSet(205000026L)) {
			if (GetField(205000907L) != 0) {
				SetField(205000018L, CTMath.PosValue(GetField(205000014L) * (1 - GetField(205000905L) / GetField(205000907L))));
			}
			if (GetField(205000907L) == 0) {
				SetField(205000018L, CTMath.PosValue(GetField(205000014L)));
			}
		}

		if (IsXSet(205000026L)) {
			SetField(205000018L, 0);
		}

		SetField(205000019L, GetField(205000014L) - GetField(205000018L));

		SetField(205000021L, GetField(205000019L));

		double xk;
		xk = GetField(205000020L) - GetField(205000021L);

		// The difference xk goes to either 205000022 or 205000023, so one of them is always 0. A
		// positive part is capped at 4914000 minus 205000090 and floored at 0.
		if ( xk >= 0 ) {
			SetField(205000022L, CTMath.PosValue(CTMath.MinValue(xk, 4914000d - GetField(205000090L))));
			SetField(205000023L, 0);
		}

		if ( xk < 0 ) {

			SetField(205000023L, CTMath.AbsValue(xk));
			SetField(205000022L, 0);

		}

		// 205000024 reads page 3's 205010022 and 205010023 as they stand, so within SumAll it sees
		// page 3 results from before this pass. It is kept only when 205000026 is set.
		if (GetField(205000907L) != 0) {
			SetField(205000024L, CTMath.PosValue(CTMath.MaxValue( GetField(205010022L) + GetField(205010023L), GetField(205000023L) * (1 - GetField(205000905L) / GetField(205000907L)))));
		} else {
			SetField(205000024L, CTMath.PosValue(GetField(205010022L) + GetField(205010023L)));
		}

		if (! IsXSet(205000026L)) {
			SetField(205000024L, 0);
		}

		SetField(205000025L, CTMath.PosValue(GetField(205000023L) - GetField(205000024L)));

		SetField(205000031L, GetField(205000022L));

		SetField(205000033L, CTMath.PosValue(GetField(205000030L) - GetField(205000031L)));

		// For example, 205000019 = 30000 and 205000033 = 45000 give 205000040 = min(20000, 30000)
		// = 20000 and 205000041 = 15000, so 205000035 = 35000.
		SetField(205000040L, CTMath.MinValue(CTMath.TruncValue(GetField(205000019L) * 2 / 3), CTMath.TruncValue(GetField(205000033L) * 2 / 3)));

		SetField(205000041L, CTMath.PosValue(GetField(205000033L) - GetField(205000019L)));

		SetField(205000035L, GetField(205000040L) + GetField(205000041L));



		// With 205005007 set, page 2 takes 205000020 into 205005050 and 205005060 (a zero is not
		// copied) and is recomputed at once.
		if ( IsXSet(205005007L)) {

			if ( GetField(205000020L) != 0 ) {
				SetField(205005050L, GetField(205000020L));
			}

			if ( GetField(205000020L) != 0 ) {
				SetField(205005060L, GetField(205000020L));
			}
            UpdatePage2();
		}

		if (oldNdrGransa != GetField(205000022L) || oldOverstigandeGransbelopp != GetField(205000035L)) {
			SumLinkedForms(102L, 205L, false);
		}

	}


	public void UpdatePage2() {
		SetField(205005005L, WinSkattMainClass.WinSkattMain.Instance.BasInfo.PersonNo);

		double oldNdrGransa;
		oldNdrGransa = GetField(205005052L);

		double oldOverstigandeGransbelopp;
		oldOverstigandeGransbelopp = GetField(205005064L);


		long g2;
		g2 = 52100;

		SetField(205005006L, GetField(205000306L));

		// With 205005007 set, a nonzero 205000020 overwrites 205005050 and 205005060 and clears
		// the user-changed flag of 205005050. With it unset, the two fields are zeroed only if
		// 205005050 was not user-edited, so a typed value survives.
		if ( IsXSet(205005007L) ) {
			SetField(205005001L, GetField(205005006L) * 0.1065);

			if (GetField(205000020L) != 0) {
				SetField(205005050L, GetField(205000020L));
				SetField(205005060L, GetField(205000020L));
				SetUserChangedField(205005050L, false);
			}
		}

		if ( ! IsXSet(205005007L) ) {
			SetField(205005001L, 0);
			if ( ! IsUserChangedField(205005050L) ) {
				SetField(205005050L, 0);
				SetField(205005060L, 0);
				SetUserChangedField(205005050L, false);
			}
		}

		// A nonempty 205015002 takes page 4's 205015160 directly. Otherwise 205015160 is used only
		// when 205015010 is nonzero and reaches either 205015013 or g2 * 10 = 521000. For example,
		// 600000 against a 205015013 of 700000 passes on the second test.
		if ( GetXField(205015002L) != ""){
			SetField(205005002L, GetField(205015160L));
		}
		else {
			if ( GetField(205015010L) != 0 ) {
				if ( (GetField(205015010L) >= GetField(205015013L)) || (GetField(205015010L) >= (g2 * 10)) ) {
					SetField(205005002L, GetField(205015160L));
				}
				else SetField(205005002L, 0);
			}

			else {
				SetField(205005002L, 0);
			}
		}

		if (IsXSet(205005007L)) {
			SetField(205005003L, GetField(205000013L));
		}
		else {
			SetField(205005003L, 0);
		}

		// 205005004 through 205005064 follow page 1's steps for 205000014 through 205000035. The
		// difference is that 205005054 uses only the reduced 205005053, not page 3's fields.
		SetField(205005004L, GetField(205005001L) + GetField(205005002L) + GetField(205005003L));

		if ( ! IsXSet(205000026L) ) {
			if ( GetField(205000907L) != 0 ) {
				SetField(205005009L, CTMath.PosValue(GetField(205005004L) * (1 - GetField(205000905L) / GetField(205000907L))));
			}
			else {
				SetField(205005009L, CTMath.PosValue(GetField(205005004L)));
			}
		}
		else {
			SetField(205005009L, 0);
		}

		SetField(205005010L, GetField(205005004L) - GetField(205005009L));

		SetField(205005051L, GetField(205005010L));

		double xk;
		xk = GetField(205005050L) - GetField(205005051L);

		if ( xk >= 0 ) {
			SetField(205005052L, CTMath.PosValue(CTMath.MinValue(xk, 4914000d - GetField(205000090L))));
			SetField(205005053L, 0);
		}
		else if ( xk < 0 ) {
			SetField(205005053L, CTMath.AbsValue(xk));
			SetField(205005052L, 0);
		}

		if ( GetField(205000907L) != 0 ) {
			SetField(205005054L, CTMath.PosValue(GetField(205005053L) * (1 - GetField(205000905L) / GetField(205000907L))));
		}
		else {
			SetField(205005054L, CTMath.PosValue(GetField(205005053L)));
		}

		if ( ! IsXSet(205000026L) ) {
			SetField(205005054L, 0);
		}

		SetField(205005055L, CTMath.PosValue(GetField(205005053L) - GetField(205005054L)));

		SetField(205005061L, GetField(205005052L));

		SetField(205005063L, CTMath.PosValue(GetField(205005060L) - GetField(205005061L)));

		SetField(205005070L, CTMath.MinValue(CTMath.TruncValue(GetField(205005010L) * 2 / 3), CTMath.TruncValue(GetField(205005063L) * 2 / 3)));

		SetField(205005071L, CTMath.PosValue(GetField(205005063L) - GetField(205005010L)));

		SetField(205005064L, GetField(205005070L) + GetField(205005071L));

		if (oldNdrGransa != GetField(205005052L) || oldOverstigandeGransbelopp != GetField(205005064L)) {
			SumLinkedForms(102L, 205L, false);
		}



	}


	public void UpdatePage3() {
		SetField(205010005L, WinSkattMainClass.WinSkattMain.Instance.BasInfo.PersonNo);

		double oldNdrGransa;
		oldNdrGransa = GetField(205010042L);

		double oldOverstigandeGransbelopp;
		oldOverstigandeGransbelopp = GetField(205010014L);

		double oldFrisbelopp;
		oldFrisbelopp = GetField(205010024L);

		// Unless the user edited it, 205010001 becomes PosValue(205000907 - 205000905). Its flag
		// is cleared afterwards, so later passes keep recomputing it.
		if(! IsUserChangedField(205010001L)) {
			SetField(205010001L, CTMath.PosValue(GetField(205000907L) - GetField(205000905L)));
			SetUserChangedField(205010001L, false);
		}

		double xk;
		xk = GetField(205010010L) - GetField(205010011L);

		// A difference of exactly 0 takes the second branch and leaves both 205010012 and
		// 205010013 at 0.
		if (xk > 0) {
			SetField(205010012L, xk);
			SetField(205010013L, 0);
		}

		if (xk <= 0) {
			SetField(205010012L, 0);
			SetField(205010013L, CTMath.AbsValue(xk));
		}
		SetField(205010014L, GetField(205010013L) * (2d / 3));

		if ( GetField(205010012L) != 0 ) {
			SetField(205010020L, GetField(205010010L));
		}

		else {
			SetField(205010020L, 0);
		}



		// With a nonzero 205010902, that value is used as 205010021. SetReadOnlyOnControls gets
		// false for 205010022 and 205010023, and this branch writes neither, so their current
		// values stay.
		if ( GetField(205010902L) != 0 ) {
			SetField(205010021L, GetField(205010902L));
			SetReadOnlyOnControls(false, false, new long[] { 205010022L, 205010023L });
		}

		else {
			SetReadOnlyOnControls(true, true, new long[] { 205010022L, 205010023L });

			if ( GetField(205000907L) != 0 ) {
				SetField(205010021L, GetField(205005006L) * (1 - GetField(205000905L) / GetField(205000907L)));
			}

			// 205010023 is filled when 205000026 is unset and 205010022 when it is set, and the
			// other becomes 0. 205000007 picks page 1's amount, 205000008 picks page 2's, and
			// neither picks the larger of the two. Each choice is capped at 205010012.
			if (! IsXSet(205000026L)) {
				SetField(205010022L, 0);

				if (IsXSet(205000007L)) {
					SetField(205010023L, CTMath.MinValue(GetField(205010012L), GetField(205000018L)));
				}

				else {
                    if (IsXSet(205000008L))
                    {
                        SetField(205010023L, CTMath.MinValue(GetField(205010012L), GetField(205005009L)));
                    }

                    else {
						SetField(205010023L, CTMath.MinValue(GetField(205010012L), CTMath.MaxValue(GetField(205000018L), GetField(205005009L))));
					}
				}
			}


			else {
				if (IsXSet(205000007L)) {
					SetField(205010022L, CTMath.MinValue(GetField(205010012L), GetField(205000023L) * (1 - GetField(205000905L) / GetField(205000907L))));
				}

				else {if (IsXSet(205000008L)) {
						SetField(205010022L, CTMath.MinValue(GetField(205010012L), GetField(205005054L)));
					}

					else {
						SetField(205010022L, CTMath.MinValue(GetField(205010012L), CTMath.MaxValue(GetField(205000023L) * (1 - GetField(205000905L) / GetField(205000907L)), GetField(205005054L))));
					}
				}

				SetField(205010023L, 0);
			}

            // When 205000905 is at or above 205000907, all three deductions are zeroed. This
            // includes 205000907 = 0 with a non-negative 205000905.
            if (GetField(205000905L) >= GetField(205000907L)) {
				SetField(205010021L, 0);
				SetField(205010022L, 0);
				SetField(205010023L, 0);
			}
		}


		double aa;
		aa = CTMath.PosValue(GetField(205010020L) - GetField(205010021L) - GetField(205010022L) - GetField(205010023L));

		double g4;
		g4 = 54600;

		// The cap is 100 * g4 = 5460000 minus 205010025. For example, aa = 200000 with 205010025 =
		// 5400000 gives 205010024 = 60000.
		SetField(205010024L, CTMath.PosValue(CTMath.MinValue(aa, 100 * g4 - GetField(205010025L))));

		SetField(205010030L, GetField(205010012L));

		SetField(205010032L, GetField(205010024L));

		SetField(205010033L, CTMath.PosValue(GetField(205010030L) - GetField(205010032L)));

		// Of 205010033, the part up to 205010022 + 205010023 counts at two thirds and the rest
		// counts in full. For example, 90000 with 60000 gives 40000 + 30000 = 70000 in 205010042.
		SetField(205010040L, (2d / 3) * CTMath.MinValue(GetField(205010022L) + GetField(205010023L), GetField(205010033L)));

		SetField(205010041L, CTMath.PosValue(GetField(205010033L) - (GetField(205010022L) + GetField(205010023L))));

		SetField(205010042L, GetField(205010040L) + GetField(205010041L));



		if (oldNdrGransa != GetField(205010042L) || oldOverstigandeGransbelopp != GetField(205010014L) || oldFrisbelopp != GetField(205010024L)) {
			SumLinkedForms(102L, 205L, false);
		}


	}


	public void UpdatePage4() {
		SetField(205015005L, WinSkattMainClass.WinSkattMain.Instance.BasInfo.PersonNo);

		long g2;
		g2 = 52100;

		// 205015013 is 5% of 205015011 plus 6 * g2 = 312600 when 205015010 and 205015011 are both
		// nonzero. For example, 1000000 gives 362600, which page 2 compares 205015010 against.
		if ( GetField(205015010L) != 0 && GetField(205015011L) != 0 ) {
			SetField(205015013L, GetField(205015011L) * 0.05 + g2 * 6);
		}
		else {
			SetField(205015013L, 0);
		}

		SetField(205015125L, CTMath.PosValue(GetField(205015120L) + GetField(205015124L)));

		SetField(205015130L, GetField(205015125L));

		SetField(205015131L, GetField(205015130L) * 0.25);

		SetField(205015132L, GetField(205015125L));

		// Above 60 * g2 = 3126000 the amount counts again at 25%. For example, 4000000 gives
		// 1000000 + 218500 = 1218500 in 205015134.
		SetField(205015133L, CTMath.PosValue((GetField(205015132L) - 60*g2) * 0.25));

		SetField(205015134L, GetField(205015131L) + GetField(205015133L));

		// 205015141 and 205015142 default to page 1's 205000010 and 205000011 until the user edits
		// them. A total below the owned count only shows a warning, and 205015143 then becomes 0.
		if ( ! IsUserChangedField(205015141L)) {
			SetField(205015141L, GetField(205000010L));
		}

		if ( !IsUserChangedField(205015142L)) {
			SetField(205015142L, GetField(205000011L));
			if (GetField(205015142L) < GetField(205015141L) ) {
				QuickMessage.Show("Totala antalet aktier är mindre än antal ägda. Du måste korrigera detta.", "", QuickMessage.Type.Information, QuickMessage.Image.Warning);
			}
		}

		else {
			if (GetField(205015142L) < GetField(205015141L) ) {
				QuickMessage.Show("Totala antalet aktier är mindre än antal ägda. Du måste korrigera detta.", "", QuickMessage.Type.Information, QuickMessage.Image.Warning);
            }
		}

		// This check runs only on the first pass after a user edit of 205015158, because the flag
		// is cleared here.
		if ( IsUserChangedField(205015158L) ) {
			SetUserChangedField(205015158L, false);
			if (GetField(205015158L) < GetField(205015157L) ) {
				QuickMessage.Show("Totala antalet aktier är mindre än antal ägda. Du måste korrigera detta", "", QuickMessage.Type.Information, QuickMessage.Image.Warning);
			}
		}



		if (GetField(205015142L) >= GetField(205015141L) && GetField(205015142L) != 0 ) {
			SetField(205015143L, GetField(205015134L) * (GetField(205015141L) / GetField(205015142L)));
		}

		else {
			SetField(205015143L, 0);
		}
		SetField(205015152L, GetField(205015150L) + GetField(205015151L));

		SetField(205015153L, GetField(205015152L) * 0.25);

		// 3126000 equals 60 * g2, the same threshold as in 205015133.
		SetField(205015154L, CTMath.PosValue(GetField(205015152L) - 3126000) * 0.25);

		SetField(205015155L, GetField(205015153L) + GetField(205015154L));



		// 205015159 prorates 205015155 by 205015157 / 205015158 in the same way as 205015143. It
		// is 0 when the total is 0 or below the owned count.
		if (GetField(205015158L) >= GetField(205015157L) && GetField(205015158L) != 0 ) {
			SetField(205015159L, GetField(205015155L) * (GetField(205015157L) / GetField(205015158L)));
		}

		else {
			SetField(205015159L, 0);
		}

		SetField(205015160L, GetField(205015143L) + GetField(205015159L));


		// Page 2 is recomputed so that 205005002 can pick up the new 205015160.
		UpdatePage2();

	}




}//End of class.
