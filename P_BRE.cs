/*
 * Recalculates one instance of a two-page worksheet form from the forms linked to it and from its
 * own entries. UpdatePage1 first pulls share-weighted entry- and exit-year amounts from linked BN6
 * instances and asset and debt totals from ticked BPF instances, then adds values from linked
 * BREv2 instances and derives signed totals, allocation amounts and closing figures. UpdatePage2
 * derives page-2 opening, closing and owner-share values and writes fields 005 and 062 back to
 * page 1, while GetValuesFromFN6 fills page-2 fields from FN6 instances reached directly or
 * through a BN6. SumAll runs page 1 before page 2, so page 1 reads what page 2 wrote on the
 * previous pass, and the year-length factor of a linked BREv2, captured at construction, scales
 * the allocation basis. Every link query walks instance numbers with GetFirstMultNoInForm and
 * GetNextMultNoInForm until 0.
 */
using CommonWinSkattFunctions;
using CoreFormModel;
using CoreCommonTypes;
using System.Windows.Controls;
using System.Windows;

/// <summary>
/// BR0253D1, Fastighetschaktblad med uträkning (BR E)
/// Document type: PRIV_VERTIKAL_OVRIG
/// Form type: FORM
/// Purpose: Information form/calculation worksheet.
/// </summary>
public partial class P_BRE : WinSkattFormWorksheet
{
	/// <summary>
	/// Year-length factor of the linked BREv2 instance, computed by RYearLengthExact from that
	/// form's fields 187000012 and 187000013; it stays 1 when no link is found and multiplies the
	/// allocation basis in UpdatePage1.
	/// </summary>
	private double fatherRYearLength;

	/// <summary>
	/// The P_BRE constructor with pageNo and multNo arguments
	/// </summary>
	/// <param name="pageNo">FormModelPage number</param>
	/// <param name="multNo">Instance number opened</param>
	public P_BRE(long pageNo, long multNo) : base(pageNo, multNo)
	{
		// Reset to 1 before the link check below, so an unlinked instance uses the allocation
		// basis unscaled.
		fatherRYearLength = 1;

		// IsConnectedToFather is evaluated first and always, because of short-circuit evaluation,
		// so fatherRYearLength is refreshed at construction even when the other two conditions
		// fail; in this file it is the only caller. The control is disabled only when this
		// instance links to a BREv2, some BPF links to the first BREv2, and 185000092 is
		// unchecked.
		if (IsConnectedToFather() && IsNEConnectedToBPF() && !IsXSet(185000092))
		{
			//Disable control - GM(Disable "Ingående värden BAS" if nE connected to BPF)
			EnableControl(185000067, false);
		}
	}

	/// <summary>
	/// Totals calculation
	/// </summary>
	public override void SumAll()
	{
		// UpdatePage2 writes B_185000005 and B_185000062, which UpdatePage1 sums, so page-1 totals
		// use the page-2 results of the previous pass and a change on page 2 reaches page 1 on the
		// next SumAll.
		UpdatePage1();
		UpdatePage2();
	}

	/// <summary>
	/// Check if current BRE is linked to FN6
	/// </summary>
	/// <returns>Returns true if current BRE is linked to FN6</returns>
	public bool FN6isConnectedToBRE()
	{
		bool FN6isConnected = false;

		for (long fn6MultNo = GetFirstMultNoInForm(OF590_FN6); fn6MultNo != 0; fn6MultNo = GetNextMultNoInForm(OF590_FN6, fn6MultNo))
		{
			// Tests links to BRE instance 1 rather than GetMultNo(), unlike BN6isConnectedToBRE;
			// the loop visits every FN6 instance without stopping at the first match, which does
			// not change the result.
			if (FormModel.IsLinkedTo(OF590_FN6, fn6MultNo, OF185_BRE, 1))
			{
				FN6isConnected = true;
			}
		}

		return FN6isConnected;
	}

	/// <summary>
	/// Check if current BRE is linked to BN6
	/// </summary>
	/// <returns>Returns true if current BRE is linked to BN6</returns>
	public bool BN6isConnectedToBRE()
	{
		bool BN6isConnected = false;

		// True when any BN6 instance links to this BRE instance; with no BN6 instances the loop
		// body never runs and the result is false.
		for (long bn6MultNo = GetFirstMultNoInForm(OF585_BN6); bn6MultNo != 0; bn6MultNo = GetNextMultNoInForm(OF585_BN6, bn6MultNo))
		{
			if (FormModel.IsLinkedTo(OF585_BN6, bn6MultNo, OF185_BRE, GetMultNo()))
			{
				BN6isConnected = true;
			}
		}

		return BN6isConnected;
	}

	/// <summary>
	/// Check if chosen form is linked to BN6
	/// </summary>
	/// <returns>Returns true if chosen form is linked to BN6</returns>
	public bool FN6ConnectedToBN6()
	{
		bool FN6ConnectedToBN6 = false;

		long bn6MultNo = 0;
		long fn6MultNo = 0;

		bn6MultNo = GetFirstMultNoInForm(OF585_BN6);
		// True when any FN6 instance links to any BN6 instance, whichever BRE they belong to, so
		// the result is not scoped to the current BRE. Each call walks every FN6/BN6 pair, and
		// several methods call it more than once per pass.
		for (; bn6MultNo != 0; bn6MultNo = GetNextMultNoInForm(OF585_BN6, bn6MultNo))
		{
			fn6MultNo = GetFirstMultNoInForm(OF590_FN6);
			for (; fn6MultNo != 0; fn6MultNo = GetNextMultNoInForm(OF590_FN6, fn6MultNo))
			{
				if (FormModel.IsLinkedTo(OF590_FN6, fn6MultNo, OF585_BN6, bn6MultNo))
				{
					FN6ConnectedToBN6 = true;
				}
			}
		}

		return FN6ConnectedToBN6;
	}

	/// <summary>
	/// Calculation of values from connected forms BPF into BRE
	/// </summary>
	public void GetValuesFromBPF()
	{
		long bpfMultNo = GetFirstMultNoInForm(OF730_BPF);
		double asset = 0;
		double debts = 0;
		bool isConnected = false;

		// Only BPF instances with checkbox 730000921 ticked contribute; e.g. two ticked instances
		// with 730000015 values 100000 and 50000 give an asset total of 150000.
		for (; bpfMultNo != 0; bpfMultNo = GetNextMultNoInForm(OF730_BPF, bpfMultNo))
		{
			if (IsXSet(730000921, bpfMultNo))
			{
				isConnected = true;
				asset += GetField(730000015, bpfMultNo);
				debts += GetField(730000035, bpfMultNo);
			}
		}

		// When IsFarProcess is set the sums are discarded and the fields become editable as in the
		// unconnected case; in that branch both fields keep whatever value they already hold,
		// nothing is zeroed.
		if (isConnected && !IsFarProcess)
		{
			SetReadOnlyOnControls(true, true, B_185000010, B_185000067);
			SetField(B_185000010, asset);
			SetField(B_185000067, debts);
		}
		else
		{
			SetReadOnlyOnControls(false, false, B_185000010, B_185000067);
		}
	}

	/// <summary>
	/// Calculation of values from connected form BN6 into BRE
	/// </summary>
	public void GetValuesFromBN6()
	{
		if (BN6isConnectedToBRE())
		{
			// Every BN6-fed field is cleared before the sums below are written, so amounts from
			// BN6 instances that are no longer linked do not linger; the fields are then locked
			// while they hold computed values.
			SetZeroField(
				B_185000901, B_185000902, B_185000003, B_185000004, B_185000006,
				B_185000007, B_185000008, B_185000009, B_185000013, B_185000035,
				B_185000060, B_185000061, B_185000063, B_185000064, B_185000065,
				B_185000066, B_185000069);

			// Years start
			if (!IsXSet(B_185000092) && FN6ConnectedToBN6())
			{
				SetField(B_185000062, 0);
				EnableControl(B_185000062, false);
			}

			SetReadOnlyOnControls(
				true, true, B_185000901, B_185000902, B_185000003, B_185000004, B_185000006,
				B_185000007, B_185000008, B_185000009, B_185000013, B_185000035,
				B_185000060, B_185000061, B_185000063, B_185000064, B_185000065,
				B_185000066, B_185000069);

			// Field 35 is fixed at 100 so the weighting by field 35 in UpdatePage1 keeps the full
			// BN6-derived amount.
			SetField(B_185000035, 100);

			// Same pattern for 005: zeroed and disabled here, then refilled further down with the
			// entry-year acquisition sum when an FN6 links to a BN6.
			if (FN6ConnectedToBN6())
			{
				SetField(B_185000005, 0);
				EnableControl(B_185000005, false);
			}
			// Years end

			long bn6MultNo;

			double automobileAssetEntryYear = 0;
			double automobilePrivateUseEntryYear = 0;
			double inventoryAcquatisitionValueEntryYear = 0;
			double inventoryTakenUpEntryYear = 0;
			double inventoryReceivedEntryYear = 0;
			double capitalAssetsEntryYear = 0;
			double capitalDebtsEntryYear = 0;
			double foreignExchangeRatesEntryYear = 0;

			double automobileAssetExitYear = 0;
			double automobilePrivateUseExitYear = 0;
			double inventoryAcquatisitionValueExitYear = 0;
			double inventoryTakenUpExitYear = 0;
			double inventoryReceivedExitYear = 0;
			double capitalAssetsExitYear = 0;
			double capitalDebtsExitYear = 0;
			double foreignExchangeRatesExitYear = 0;

			double ownershipPart = 0;
			double ownershipPartExitYear = 0;

			for (bn6MultNo = GetFirstMultNoInForm(OF585_BN6); bn6MultNo != 0; bn6MultNo = GetNextMultNoInForm(OF585_BN6, bn6MultNo))
			{
				if (FormModel.IsLinkedTo(OF585_BN6, bn6MultNo, OF185_BRE, GetMultNo()))
				{
					// Ownership percentages are stored as 0–100 and divided by 100; they are
					// reassigned for each BN6, not summed. Example: 585000055 = 50 and 585000017 =
					// 200000 add 100000 to automobileAssetEntryYear, while exit-year amounts use
					// the separate share in 585005055.
					ownershipPart = GetField(585000055, bn6MultNo) / 100;
					ownershipPartExitYear = GetField(585005055, bn6MultNo) / 100;

					automobileAssetEntryYear += GetField(585000017, bn6MultNo) * ownershipPart;
					automobilePrivateUseEntryYear += GetField(585000008, bn6MultNo) * ownershipPart;
					inventoryAcquatisitionValueEntryYear += GetField(585000021, bn6MultNo) * ownershipPart;
					inventoryTakenUpEntryYear += GetField(585000009, bn6MultNo) * ownershipPart;
					// Entry-year groups sum several BN6 fields through SumFieldsMultNo before
					// weighting; the exit-year block mirrors them with 585005xxx numbers, so
					// adding a field on one side needs its counterpart on the other.
					inventoryReceivedEntryYear += SumFieldsMultNo(bn6MultNo,
						585000005, 585000006, 585000007, 585000010, 585000011,
						585000012, 585000013, 585000014, 585000015, 585000019,
						585000020, 585000022, 585000023) * ownershipPart;
					capitalAssetsEntryYear += SumFieldsMultNo(bn6MultNo,
						585000025, 585000026, 585000027, 585000028, 585000030,
						585000031, 585000032) * ownershipPart;
					capitalDebtsEntryYear += GetField(585000034, bn6MultNo) * ownershipPart;
					foreignExchangeRatesEntryYear += SumFieldsMultNo(bn6MultNo,
						585000033, 585000040) * ownershipPart;

					automobileAssetExitYear += GetField(585005017, bn6MultNo) * ownershipPartExitYear;
					automobilePrivateUseExitYear += GetField(585005008, bn6MultNo) * ownershipPartExitYear;
					inventoryAcquatisitionValueExitYear += GetField(585005021, bn6MultNo) * ownershipPartExitYear;
					inventoryTakenUpExitYear += GetField(585005009, bn6MultNo) * ownershipPartExitYear;
					inventoryReceivedExitYear += SumFieldsMultNo(bn6MultNo,
						585005005, 585005006, 585005007, 585005010, 585005011,
						585005012, 585005013, 585005014, 585005015, 585005019,
						585005020, 585005022, 585005023) * ownershipPartExitYear;
					capitalAssetsExitYear += SumFieldsMultNo(bn6MultNo,
						585005025, 585005026, 585005027, 585005028, 585005030,
						585005031, 585005032) * ownershipPartExitYear;
					capitalDebtsExitYear += GetField(585005034, bn6MultNo) * ownershipPartExitYear;
					foreignExchangeRatesExitYear += SumFieldsMultNo(bn6MultNo,
						585005033, 585005040) * ownershipPartExitYear;
				}
			}

			SetField(B_185000901, automobileAssetEntryYear);
			// ConstMultiply receives target B_185000003, source B_185000901 and factor 0.5; the
			// exit-year pair 060/902 below gets the same factor.
			ConstMultiply(B_185000003, B_185000901, 0.5);
			SetField(B_185000004, automobilePrivateUseEntryYear);

			// 005 and 062 are written only when an FN6 links to a BN6; otherwise their sums are
			// computed but not stored, and these two fields are left to UpdatePage2.
			if (FN6ConnectedToBN6())
			{
				SetField(B_185000005, inventoryAcquatisitionValueEntryYear);
			}

			SetField(B_185000006, inventoryTakenUpEntryYear);
			SetField(B_185000007, inventoryReceivedEntryYear);
			SetField(B_185000008, capitalAssetsEntryYear);
			SetField(B_185000009, capitalDebtsEntryYear);
			SetField(B_185000013, foreignExchangeRatesEntryYear);
			SetField(B_185000902, automobileAssetExitYear);
			ConstMultiply(B_185000060, B_185000902, 0.5);
			SetField(B_185000061, automobilePrivateUseExitYear);

			if (!IsXSet(B_185000092) && FN6ConnectedToBN6())
			{
				SetField(B_185000062, inventoryAcquatisitionValueExitYear);
			}

			SetField(B_185000063, inventoryTakenUpExitYear);
			SetField(B_185000064, inventoryReceivedExitYear);
			SetField(B_185000065, capitalAssetsExitYear);
			SetField(B_185000066, capitalDebtsExitYear);
			SetField(B_185000069, foreignExchangeRatesExitYear);
		}
		else
		{
			// Unlinked: the same field list becomes editable again with values left as they are;
			// 005 and 062 are not in this list.
			SetReadOnlyOnControls(false, false, B_185000901, B_185000902, B_185000003, B_185000004, B_185000006,
				B_185000007, B_185000008, B_185000009, B_185000013, B_185000035,
				B_185000060, B_185000061, B_185000063, B_185000064, B_185000065,
				B_185000066, B_185000069);
		}
	}

	/// <summary>
	/// Calculation of values from connected form FN6 into BRE
	/// </summary>
	public void GetValuesFromFN6()
	{
		long fn6MultNo = 0;
		long bn6MultNo = 0;
		bool incomeFonInd = false;
		bool incomeNaerInd = false;
		bool incomeNaerFoInd = false;
		bool occLandConstrBuildInd = false;
		bool isTypeSelected = false;
		bool hasResidesInHouseHold = false;

		double incomeFonActRevMix = 0;
		double incomeFonActRevOwnProperties = 0;
		double incomeFonIsActRevMix = 0;
		double incomeFonIsActRevOwnProperties = 0;
		double incomeFonTotalActRev = 0;
		double incomeFoTotalActRevMix = 0;
		double incomeFoTotalActRevOwnProperties = 0;
		double incomeNaerActRevMix = 0;
		double incomeNaerActRevOwnProperties = 0;
		double incomeNaerTotalActRev = 0;
		double incomeNaerFoActRevMix = 0;
		double incomeNaerFoActRevOwnProperties = 0;
		double incomeNaerFoOtherAmounts = 0;
		double incomeNaerFoFixAndDepr = 0;
		double incomeNaerFoSalarySoFik = 0;
		double incomeNaerFoTotalActRevOwnProperties = 0;
		double incomeNaerFoTotalActRevMix = 0;

		fn6MultNo = GetFirstMultNoInForm(OF590_FN6);
		// hasResidesInHouseHold is set when an FN6 instance exists at the number one above the
		// first FN6 instance; it only gates the final block of this method.
		if (FormExist(OF590_FN6, fn6MultNo + 1))
		{
			hasResidesInHouseHold = true;
		}

		// Fields 185000001 and 062 are editable only when an FN6 links to BRE instance 1, and
		// read-only otherwise.
		if (FN6isConnectedToBRE())
		{
			SetReadOnlyOnControls(false, false, 185000001, B_185000062); // BYTE/INVESTERING + x Års avskrivning
		}
		else
		{
			SetReadOnlyOnControls(true, true, 185000001, B_185000062);
		}

		// Values come from FN6 instances linked directly to BRE instance 1 or through a BN6, and
		// both loops below add into the same totals.
		if (FN6isConnectedToBRE() || (FN6ConnectedToBN6() && BN6isConnectedToBRE()))
		{
			// The clear includes type checkboxes 001–004, which the selection further down only
			// ever sets to true, so a tick from an earlier pass does not persist.
			SetZeroField(
				B_185005001, B_185005002, B_185005003, B_185005004, B_185005010,
				B_185005011, B_185005012, B_185005013, B_185005014, B_185005016,
				B_185005015, B_185005020, B_185005022, B_185005023, B_185005024,
				B_185005025, B_185005026, B_185005027, B_185005028, B_185005032,
				B_185005029);

			SetReadOnlyOnControls(
				true, true, B_185005001, B_185005002, B_185005003, B_185005004, B_185005010,
				B_185005011, B_185005012, B_185005013, B_185005014, B_185005016,
				B_185005015, B_185005020, B_185005022, B_185005023, B_185005024,
				B_185005025, B_185005026, B_185005027, B_185005028, B_185005032,
				B_185005029);

			// Bostad i Sverige
			fn6MultNo = GetFirstMultNoInForm(OF590_FN6);
			for (; fn6MultNo != 0; fn6MultNo = GetNextMultNoInForm(OF590_FN6, fn6MultNo))
			{
				if (FormModel.IsLinkedTo(OF590_FN6, fn6MultNo, OF185_BRE, 1))
				{
					// With 590000035 unchecked, 590000015 is compared with 590000029; with it
					// checked, 590000012 with 590000026. A strictly larger first value routes the
					// instance's amounts into the Fon totals, otherwise, ties included, into the
					// Naer totals; the checked branch adds fewer fields. Example: 015 = 300000 and
					// 029 = 300000 go to the Naer group.
					if (!IsXSet(590000035, fn6MultNo))
					{
						if (GetField(590000015, fn6MultNo) > GetField(590000029, fn6MultNo))
						{
							incomeFonActRevMix += GetField(590000110, fn6MultNo);
							incomeFonActRevOwnProperties += GetField(590000111, fn6MultNo);
							incomeFonIsActRevMix += GetField(590000112, fn6MultNo);
							incomeFonIsActRevOwnProperties += GetField(590000113, fn6MultNo);
							incomeFonTotalActRev += GetField(590000114, fn6MultNo);
							incomeFoTotalActRevMix += GetField(590000116, fn6MultNo);
							incomeFoTotalActRevOwnProperties += GetField(590000115, fn6MultNo);
						}
						else
						{
							incomeNaerActRevMix += GetField(590000120, fn6MultNo);
							incomeNaerActRevOwnProperties += GetField(590000122, fn6MultNo);
							incomeNaerTotalActRev += GetField(590000123, fn6MultNo);
							incomeNaerFoActRevMix += GetField(590000124, fn6MultNo);
							incomeNaerFoActRevOwnProperties += GetField(590000125, fn6MultNo);
							incomeNaerFoOtherAmounts += GetField(590000126, fn6MultNo);
							incomeNaerFoFixAndDepr += GetField(590000127, fn6MultNo);
							incomeNaerFoSalarySoFik += GetField(590000128, fn6MultNo);
							incomeNaerFoTotalActRevMix += GetField(590000132, fn6MultNo);
							incomeNaerFoTotalActRevOwnProperties += GetField(590000129, fn6MultNo);
						}
					}
					else
					{
						if (GetField(590000012, fn6MultNo) > GetField(590000026, fn6MultNo))
						{
							incomeFonActRevMix += GetField(590000110, fn6MultNo);
							incomeFonActRevOwnProperties += GetField(590000111, fn6MultNo);
							incomeFonIsActRevMix += GetField(590000112, fn6MultNo);
						}
						else
						{
							incomeNaerActRevMix += GetField(590000120, fn6MultNo);
							incomeNaerActRevOwnProperties += GetField(590000122, fn6MultNo);
							incomeNaerTotalActRev += GetField(590000123, fn6MultNo);
							incomeNaerFoActRevMix += GetField(590000124, fn6MultNo);
							incomeNaerFoActRevOwnProperties += GetField(590000125, fn6MultNo);
							incomeNaerFoOtherAmounts += GetField(590000126, fn6MultNo);
						}
					}
				}
			}

			// Boende i hushållet utomlands
			bn6MultNo = GetFirstMultNoInForm(OF585_BN6);
			// Same routing as the loop above, applied to every FN6 linked to any BN6; an FN6
			// linked both directly and through a BN6 is added once in each loop.
			for (; bn6MultNo != 0; bn6MultNo = GetNextMultNoInForm(OF585_BN6, bn6MultNo))
			{
				fn6MultNo = GetFirstMultNoInForm(OF590_FN6);
				for (; fn6MultNo != 0; fn6MultNo = GetNextMultNoInForm(OF590_FN6, fn6MultNo))
				{
					if (FormModel.IsLinkedTo(OF590_FN6, fn6MultNo, OF585_BN6, bn6MultNo))
					{
						if (!IsXSet(590000035, fn6MultNo))
						{
							if (GetField(590000015, fn6MultNo) > GetField(590000029, fn6MultNo))
							{
								incomeFonActRevMix += GetField(590000110, fn6MultNo);
								incomeFonActRevOwnProperties += GetField(590000111, fn6MultNo);
								incomeFonIsActRevMix += GetField(590000112, fn6MultNo);
								incomeFonIsActRevOwnProperties += GetField(590000113, fn6MultNo);
								incomeFonTotalActRev += GetField(590000114, fn6MultNo);
								incomeFoTotalActRevMix += GetField(590000116, fn6MultNo);
								incomeFoTotalActRevOwnProperties += GetField(590000115, fn6MultNo);
							}
							else
							{
								incomeNaerActRevMix += GetField(590000120, fn6MultNo);
								incomeNaerActRevOwnProperties += GetField(590000122, fn6MultNo);
								incomeNaerTotalActRev += GetField(590000123, fn6MultNo);
								incomeNaerFoActRevMix += GetField(590000124, fn6MultNo);
								incomeNaerFoActRevOwnProperties += GetField(590000125, fn6MultNo);
								incomeNaerFoOtherAmounts += GetField(590000126, fn6MultNo);
								incomeNaerFoFixAndDepr += GetField(590000127, fn6MultNo);
								incomeNaerFoSalarySoFik += GetField(590000128, fn6MultNo);
								incomeNaerFoTotalActRevMix += GetField(590000132, fn6MultNo);
								incomeNaerFoTotalActRevOwnProperties += GetField(590000129, fn6MultNo);
							}
						}
						else
						{
							if (GetField(590000012, fn6MultNo) > GetField(590000026, fn6MultNo))
							{
								incomeFonActRevMix += GetField(590000110, fn6MultNo);
								incomeFonActRevOwnProperties += GetField(590000111, fn6MultNo);
								incomeFonIsActRevMix += GetField(590000112, fn6MultNo);
							}
							else
							{
								incomeNaerActRevMix += GetField(590000120, fn6MultNo);
								incomeNaerActRevOwnProperties += GetField(590000122, fn6MultNo);
								incomeNaerTotalActRev += GetField(590000123, fn6MultNo);
								incomeNaerFoActRevMix += GetField(590000124, fn6MultNo);
								incomeNaerFoActRevOwnProperties += GetField(590000125, fn6MultNo);
								incomeNaerFoOtherAmounts += GetField(590000126, fn6MultNo);
							}
						}
					}
				}
			}

			SetField(B_185005010, incomeFonActRevMix);
			SetField(B_185005011, incomeFonActRevOwnProperties);
			SetField(B_185005012, incomeFonIsActRevMix);
			SetField(B_185005013, incomeFonIsActRevOwnProperties);
			SetField(B_185005014, incomeFonTotalActRev);
			SetField(B_185005016, incomeFoTotalActRevMix);
			SetField(B_185005015, incomeFoTotalActRevOwnProperties);
			SetField(B_185005020, incomeNaerActRevMix);
			SetField(B_185005022, incomeNaerActRevOwnProperties);
			SetField(B_185005023, incomeNaerTotalActRev);
			SetField(B_185005024, incomeNaerFoActRevMix);
			SetField(B_185005025, incomeNaerFoActRevOwnProperties);
			SetField(B_185005026, incomeNaerFoOtherAmounts);
			SetField(B_185005027, incomeNaerFoFixAndDepr);
			SetField(B_185005028, incomeNaerFoSalarySoFik);
			SetField(B_185005032, incomeNaerFoTotalActRevMix);
			SetField(B_185005029, incomeNaerFoTotalActRevOwnProperties);

			// The four type flags are gathered across all FN6 instances, linked or not.
			fn6MultNo = GetFirstMultNoInForm(OF590_FN6);
			for (; fn6MultNo != 0; fn6MultNo = GetNextMultNoInForm(OF590_FN6, fn6MultNo))
			{
				if (IsXSet(590000005, fn6MultNo))
				{
					occLandConstrBuildInd = true;
				}
				if (IsXSet(590000006, fn6MultNo))
				{
					incomeFonInd = true;
				}
				if (IsXSet(590000007, fn6MultNo))
				{
					incomeNaerInd = true;
				}
				if (IsXSet(590000008, fn6MultNo))
				{
					incomeNaerFoInd = true;
				}
			}

			// A type checkbox is ticked only when exactly one of the four flags is set; e.g.
			// 590000005 and 590000006 both set fail every test, leave isTypeSelected false and set
			// 021 to 0.
			if (occLandConstrBuildInd && !incomeFonInd && !incomeNaerInd && !incomeNaerFoInd)
			{
				SetCheckBoxStatus(B_185005001, true);
				isTypeSelected = true;
			}
			if (!occLandConstrBuildInd)
			{
				if (incomeFonInd && !incomeNaerInd && !incomeNaerFoInd)
				{
					SetCheckBoxStatus(B_185005002, true);
					isTypeSelected = true;
				}
			}
			if (!occLandConstrBuildInd && !incomeFonInd)
			{
				if (incomeNaerInd && !incomeNaerFoInd)
				{
					SetCheckBoxStatus(B_185005003, true);
					isTypeSelected = true;
				}
			}
			if (!occLandConstrBuildInd && !incomeFonInd && !incomeNaerInd)
			{
				if (incomeNaerFoInd)
				{
					SetCheckBoxStatus(B_185005004, true);
					isTypeSelected = true;
				}
			}
			if (isTypeSelected)
			{
				// Field 021 is copied from the first FN6 instance, whichever instances set the
				// flags.
				SetField(B_185005021, GetField(590000021, GetFirstMultNoInForm(OF590_FN6)));
			}
			else
			{
				SetField(B_185005021, 0);
			}
		}
		else
		{
			// Only this subset of the fields locked above becomes editable again; the rest keep
			// their read-only state.
			SetReadOnlyOnControls(false, false, B_185005001, B_185005002, B_185005003, B_185005004, B_185005010,
					B_185005011, B_185005013, B_185005014, B_185005020, B_185005023,
					B_185005024, B_185005025, B_185005027, B_185005028);
		}

		//Ev FNR värden
		fn6MultNo = GetFirstMultNoInForm(OF590_FN6);
		// Runs after the branch above in both outcomes and can overwrite its ticks: for each BN6
		// linked to the first FN6 it mirrors that FN6's four flags and 590000035 onto checkboxes
		// 001–004 and 035, and with 035 ticked clears 015 and 029. When several BN6 match, each
		// repeats the same writes.
		if ((fn6MultNo != 0) && !hasResidesInHouseHold)
		{
			bn6MultNo = GetFirstMultNoInForm(OF585_BN6);
			for (; bn6MultNo != 0; bn6MultNo = GetNextMultNoInForm(OF585_BN6, bn6MultNo))
			{
				if (FormModel.IsLinkedTo(OF590_FN6, fn6MultNo, OF585_BN6, bn6MultNo))
				{
					if (IsXSet(590000005, fn6MultNo))
					{
						SetCheckBoxStatus(B_185005001, true);
					}
					else
					{
						SetCheckBoxStatus(B_185005001, false);
					}
					if (IsXSet(590000006, fn6MultNo))
					{
						SetCheckBoxStatus(B_185005002, true);
					}
					else
					{
						SetCheckBoxStatus(B_185005002, false);
					}
					if (IsXSet(590000007, fn6MultNo))
					{
						SetCheckBoxStatus(B_185005003, true);
					}
					else
					{
						SetCheckBoxStatus(B_185005003, false);
					}
					if (IsXSet(590000008, fn6MultNo))
					{
						SetCheckBoxStatus(B_185005004, true);
					}
					else
					{
						SetCheckBoxStatus(B_185005004, false);
					}
					if (IsXSet(590000035, fn6MultNo))
					{
						SetCheckBoxStatus(B_185005035, true);

						// x års avskrivning - set empty values
						SetField(B_185005015, 0);
						SetField(B_185005029, 0);
					}
					else
					{
						SetCheckBoxStatus(B_185005035, false);
					}
				}
			}
		}
	}

	public void GetValuesFromN1N2()
	{

	}

	/// <summary>
	/// Check if current non ego BRE is linked to BPF
	/// </summary>
	/// <returns>Returns true if current non ego BRE is linked to BPF</returns>
	public bool IsNEConnectedToBPF()
	{
		// Returns at the first BPF instance linked to the first BREv2 instance; later BREv2
		// instances are not examined, and with no BREv2 the result is false.
		for (long bpfMultNo = GetFirstMultNoInForm(OF730_BPF); bpfMultNo != 0; bpfMultNo = GetNextMultNoInForm(OF730_BPF, bpfMultNo))
		{
			long bre2MultNo = GetFirstMultNoInForm(OF187_BREv2);
			if (bre2MultNo != 0 && FormModel.IsLinkedTo(OF730_BPF, bpfMultNo, OF187_BREv2, bre2MultNo))
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Check if current BRE is linked to father (BREv2)
	/// </summary>
	/// <returns>Returns true if current BRE is linked to father</returns>
	public bool IsConnectedToFather()
	{
		// Stops at the first linked BREv2 and stores its year-length factor as a side effect;
		// without a link fatherRYearLength keeps its previous value.
		for (long breSecMultNo = GetFirstMultNoInForm(OF187_BREv2); breSecMultNo != 0; breSecMultNo = GetNextMultNoInForm(OF187_BREv2, breSecMultNo))
		{
			if (FormModel.IsLinkedTo(OF185_BRE, GetMultNo(), OF187_BREv2, breSecMultNo))
			{
				fatherRYearLength = RYearLengthExact(187000012, 187000013, breSecMultNo);
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Calculations of fields on page 1
	/// </summary>
	public void UpdatePage1()
	{
		// Step 1 - BN6
		GetValuesFromBN6();

		// Step 2 - BPF
		GetValuesFromBPF();

		double assetTemp = 0;

		// Step 3 - BREv2
		long firstBreMultNo = GetFirstMultNoInForm(OF185_BRE);
		// Step 3 works on the first BRE instance explicitly, whichever instance is being computed,
		// and only when it links to BREv2 instance 1; it reads 053 and 085 as they stand before
		// this pass recalculates 053 further down.
		if (FormModel.IsLinkedTo(OF185_BRE, firstBreMultNo, OF187_BREv2, 1))
		{
			SetField(B_185000055, GetField(187005040), firstBreMultNo);
			SetField(B_185000056, CTMath.PosValue(GetField(B_185000053, firstBreMultNo) - GetField(B_185000055, firstBreMultNo)), firstBreMultNo);

			// 086 and 087 are copied from BREv2 only while 092 is unchecked; with it ticked they
			// keep the user's values.
			if (!IsXSet(B_185000092, firstBreMultNo))
			{
				SetField(B_185000086, GetField(187005060), firstBreMultNo);
				SetField(B_185000087, GetField(187005061), firstBreMultNo);
			}

			// 088 is PosValue of 085 + 086 − 087; the same formula is applied to the current
			// instance at the end of this method when no BREv2 exists.
			SetField(B_185000088, CTMath.PosValue(GetField(B_185000085, firstBreMultNo) + GetField(B_185000086, firstBreMultNo) - GetField(B_185000087, firstBreMultNo)), firstBreMultNo);
		}

		assetTemp = 0;
		double debtsTemp = 0;

		// Step 4 - BREv2
		long breSecMulti = GetFirstMultNoInForm(OF187_BREv2);
		// Step 4 sums 187005032 of every BREv2 linked to this instance into 014, which enters both
		// totals below.
		for (; breSecMulti != 0; breSecMulti = GetNextMultNoInForm(OF187_BREv2, breSecMulti))
		{
			if (FormModel.IsLinkedTo(OF185_BRE, GetMultNo(), OF187_BREv2, breSecMulti))
			{
				debtsTemp += GetField(187005032, breSecMulti);
			}
		}
		SetField(B_185000014, debtsTemp);

		// Fields filled by GetValuesFromBN6 and GetValuesFromBPF in Steps 1 and 2 enter these
		// sums, so those calls must come first. The unweighted signed total goes through PosValue
		// into 016 and through AbsNegValue into 034.
		assetTemp = SumFields(B_185000003, B_185000004, B_185000005, B_185000006, B_185000007, B_185000014, B_185000031, B_185000032, B_185000033);
		assetTemp -= SumFields(B_185000008, B_185000009, B_185000010, B_185000013, B_185000015, B_185000030);

		SetField(B_185000016, CTMath.PosValue(assetTemp));
		SetField(B_185000034, CTMath.AbsNegValue(assetTemp));

		// Step 8 & Step 9
		double temporaryAssetVal = SumFields(B_185000003, B_185000004, B_185000005, B_185000006, B_185000007);
		// Steps 8–9 weight only the BN6-fed net by the share in field 35: e.g. 003–007 summing to
		// 300000, 008, 009 and 013 to 100000 and field 35 = 60 give 200000 × 60 / 100 = 120000,
		// before 014 and 031–033 are added and 010, 015 and 030 subtracted.
		temporaryAssetVal = (temporaryAssetVal - SumFields(B_185000008, B_185000009, B_185000013)) * GetField(B_185000035) / 100;
		temporaryAssetVal += SumFields(B_185000014, B_185000031, B_185000032, B_185000033);
		assetTemp = temporaryAssetVal - SumFields(B_185000010, B_185000015, B_185000030);

		// 050 and 051 are editable only when an OF196_NE1 instance exists.
		if (GetFirstMultNoInForm(OF196_NE1) == 0)
		{
			SetReadOnlyOnControls(true, true, B_185000050, B_185000051);
		}
		else
		{
			SetReadOnlyOnControls(false, false, B_185000050, B_185000051);
		}

		// The signed net weighted by the business share in field 35, as computed above, is the
		// basis for the allocations.
		double allocationBasis = assetTemp;

		// 050 is recomputed unless the user entered a non-negative value. It is zeroed first, so a
		// basis whose AbsValue is 50000 or less leaves 0; above that the basis times
		// fatherRYearLength goes through PosValue and the 0.0715 factor. Clearing the user-changed
		// flag marks the result as computed, so later passes recompute it too.
		if (!IsUserChangedField(B_185000050) || NegativeField(B_185000050))
		{
			SetField(B_185000050, 0);

			if (CTMath.AbsValue(allocationBasis) > 50000)
			{
				SetField(B_185000050, (CTMath.PosValue(allocationBasis * fatherRYearLength) * 0.0715));
			}

			SetUserChangedField(B_185000050, false);
		}

		// 051 follows the same rules but reads the scaled basis through AbsNegValue and uses the
		// 0.0265 factor.
		if (!IsUserChangedField(B_185000051) || NegativeField(B_185000051))
		{
			SetField(B_185000051, 0);

			if (CTMath.AbsValue(allocationBasis) > 50000)
			{
				SetField(B_185000051, (CTMath.AbsNegValue(allocationBasis * fatherRYearLength) * 0.0265));
			}

			SetUserChangedField(B_185000051, false);
		}

		SetField(B_185000052, GetField(B_185000032));

		// 053 and 054 take PosValue and AbsNegValue of the same expression 050 − 051 + 052, with
		// 052 a copy of 032; 056 then uses the 053 just written.
		SetField(B_185000053, CTMath.PosValue(GetField(B_185000050) - GetField(B_185000051) + GetField(B_185000052)));
		SetField(B_185000054, CTMath.AbsNegValue(GetField(B_185000050) - GetField(B_185000051) + GetField(B_185000052)));

		SetField(B_185000056, CTMath.PosValue(GetField(B_185000053) - GetField(B_185000055)));

		// Step 10 & 11 & 12 & Step 16 - 1/2
		if (!IsXSet(B_185000092))
		{
			debtsTemp = 0;
			breSecMulti = GetFirstMultNoInForm(OF187_BREv2);
			for (; breSecMulti != 0; breSecMulti = GetNextMultNoInForm(OF187_BREv2, breSecMulti))
			{
				if (FormModel.IsLinkedTo(OF185_BRE, GetMultNo(), OF187_BREv2, breSecMulti))
				{
					debtsTemp += GetField(187005076, breSecMulti);
				}
			}
			SetField(B_185000070, debtsTemp);

			SetField(B_185000071, GetField(B_185000031));
		}
		else
		{
			SetReadOnlyOnControl(B_185000062, false);
			SetReadOnlyOnControl(B_185000070, false);
			SetReadOnlyOnControl(B_185000071, false);
		}

		// Exit-year signed total, split into 074 and 075 the way 016 and 034 split the entry-year
		// total.
		assetTemp = SumFields(B_185000060, B_185000061, B_185000062, B_185000063, B_185000064, B_185000070, B_185000071, B_185000072);
		assetTemp -= SumFields(B_185000065, B_185000066, B_185000067, B_185000069, B_185000073);

		SetField(B_185000074, CTMath.PosValue(assetTemp));
		SetField(B_185000075, CTMath.AbsNegValue(assetTemp));

		// Step 13 & 15
		temporaryAssetVal = SumFields(B_185000060, B_185000061, B_185000062, B_185000063, B_185000064);
		temporaryAssetVal -= SumFields(B_185000065, B_185000066, B_185000069);
		temporaryAssetVal += SumFields(B_185000070, B_185000071, B_185000072);
		// Steps 13 and 15 regroup the same exit-year terms with no share weighting, unlike Step 8,
		// and only the PosValue of the result reaches 080.
		assetTemp = temporaryAssetVal - SumFields(B_185000067, B_185000073);

		SetField(B_185000080, CTMath.PosValue(assetTemp));

		// Step 14

		ConstMultiply(B_185000081, B_185000080, 1.3569);

		// Step 16 - 2/2
		breSecMulti = GetFirstMultNoInForm(OF187_BREv2);
		// With no BREv2, GetFirstMultNoInForm gives 0 and FormExist fails, so 086 and 087 are
		// cleared unless 092 is ticked and 088 is recomputed from this instance's own fields.
		if (!FormExist(OF187_BREv2, breSecMulti))
		{
			if (!IsXSet(B_185000092))
			{
				SetField(B_185000086, 0);
				SetField(B_185000087, 0);
			}

			SetField(B_185000088, CTMath.PosValue(GetField(B_185000085) + GetField(B_185000086) - GetField(B_185000087)));
		}

		// SumLinkedForms is called for OF187_BREv2 and OF185_BRE only when FormExist reports true
		// for instance number 0.
		if (FormExist(OF187_BREv2, 0))
		{
			SumLinkedForms(OF187_BREv2, OF185_BRE, false);
		}
	}

	/// <summary>
	/// Calculations of fields on page 2
	/// </summary>
	public void UpdatePage2()
	{
		// Runs only when no FN6 link exists, directly or through a BN6: it sets label texts,
		// derives page-2 values and writes 005 and 062 for page 1. The linked case is handled by
		// the block at the end of this method.
		if (!FN6ConnectedToBN6() && !FN6isConnectedToBRE())
		{
			SetField(B_185005939, "Jag önskar ta upp viss del av denna fastighet till mitt underlag"); //Include only part in my calculation
			SetField(B_185005935, "Fastigheten har sålts under året"); // sold this year
			// 032 and 016 are set first because the closing values 1.10.1 and 2.10.1 below
			// subtract them.
			SetField(B_185005032, CTMath.PosValue((GetField(B_185005030) - GetField(B_185005031)))); // NE-5.3
			SetField(B_185005016, (GetField(B_185005017) - GetField(B_185005018))); // NE-5.2
			
			if (GetField(B_185005232) != 0)
			{
				SetField(B_185005236, "Förra året justerades det utgående värdet.");
				SetField(B_185005237, "Kontrollera dina ingående värden");
			}
			
			if (GetXField(B_185005135) != "")
			{
				SetField(B_185005235, "Förra året såldes denna fastighet. Ta bort värdena manuellt.");
			}

			// Sold this year: closing values and exit-year share fields are cleared, and 005 still
			// gets the larger of 012 and 026, capped by 045 when owner-share checkbox 039 is
			// ticked. 045 is computed further down, so that cap uses the value from the previous
			// pass.
			if (IsXSet(B_185005035)) // Sold this year
			{
				SetField(B_185005015, 0);
				SetField(B_185005029, 0);
				SetField(B_185005050, ""); //	1.11.2	Högsta värde, årets utgång
				SetField(B_185005052, "");	//	1.11.3	Varav min andel
				SetField(B_185005053, 0);	//	0-100%
				SetField(B_185005054, ""); //	%

				if (!IsXSet(B_185000092))
				{
					SetField(B_185000062, 0);
				}

				if (IsXSet(B_185005039))
				{
					//Block 06
					SetField(B_185000005, CTMath.MinValue(CTMath.MaxValue(GetField(B_185005012), GetField(B_185005026)), GetField(B_185005045))); // 7.1.2 & 7.1.3
				}
				else
				{
					//Block 05
					SetField(B_185000005, CTMath.MaxValue(GetField(B_185005012), GetField(B_185005026))); // 7.1.1 
				}

				// The as-cast yields null for a control that is not a TextBox, which is then left
				// untouched; the owner-share block below makes 053 visible again only when the
				// property is not sold.
				TextBox control = GetControlObject(B_185005053, null) as TextBox;
				if (control != null)
				{
					control.Visibility = Visibility.Collapsed;
				}
			}
			else
			{
				// Not sold: each closing value is opening plus additions minus removals minus 016
				// or 032, passed through PosValue; 062 then takes the larger closing value, capped
				// by 055 when 039 is ticked, unless 092 is ticked.
				SetField(B_185005015, CTMath.PosValue(GetField(B_185005012) + GetField(B_185005013) - GetField(B_185005014) - GetField(B_185005016))); //1.10.1
				SetField(B_185005029, CTMath.PosValue(GetField(B_185005026) + GetField(B_185005027) - GetField(B_185005028) - GetField(B_185005032))); //2.10.1
				if (IsXSet(B_185005039))
				{
					SetField(B_185000005, CTMath.MinValue(CTMath.MaxValue(GetField(B_185005012), GetField(B_185005026)), GetField(B_185005045))); // 7.1.2 & 7.1.3
					if (!IsXSet(B_185000092))
					{
						SetField(B_185000062, CTMath.MinValue(CTMath.MaxValue(GetField(B_185005015), GetField(B_185005029)), GetField(B_185005055))); // 7.2.2 & 7.2.3
					}
				}
				else
				{
					SetField(B_185000005, CTMath.MaxValue(GetField(B_185005012), GetField(B_185005026))); // 7.1.1
					if (!IsXSet(B_185000092))
					{
						SetField(B_185000062, CTMath.MaxValue(GetField(B_185005015), GetField(B_185005029))); // 7.2
					}
				}
			}

			//Owner assets
			if (IsXSet(B_185005039))
			{
				TextBox controlCollapsedA = GetControlObject(B_185005043, null) as TextBox;
				if (controlCollapsedA != null)
				{
					controlCollapsedA.Visibility = Visibility.Visible;
				}

				SetField(B_185005040, "Högsta värde, årets ingång:"); //1.11.1
				SetField(B_185005042, "Varav min andel:"); //1.11.2
				SetField(B_185005044, "%");	//%

				if (!IsXSet(B_185005035))
				{
					//1.11.2
					SetField(B_185005050, "Högsta värde, årets utgång:"); //Högsta värde, årets utgång
					SetField(B_185005052, "Varav min andel:"); //Varav min andel
					SetField(B_185005054, "%");	//%
					TextBox controlCollapsedB = GetControlObject(B_185005053, null) as TextBox;
					if (controlCollapsedB != null)
					{
						controlCollapsedB.Visibility = Visibility.Visible;
					}
					// The share defaults to 100 whenever the user has not edited it or it is 0,
					// and clearing the flag keeps it treated as a default.
					if (!IsUserChangedField(B_185005053) || GetField(B_185005053) == 0)
					{
						SetField(B_185005053, 100);
						SetUserChangedField(B_185005053, false);
					}
				}

				if (!IsUserChangedField(B_185005043) || GetField(B_185005043) == 0)
				{
					SetField(B_185005043, 100);
					SetUserChangedField(B_185005043, false);
				}

				// Shares above 100 are capped, e.g. 150 becomes 100; values below 0 are not
				// adjusted here.
				if (GetField(B_185005043) > 100)
				{
					SetField(B_185005043, 100);
				}

				if (GetField(B_185005053) > 100)
				{
					SetField(B_185005053, 100);
				}

				// The larger opening (012, 026) or closing (015, 029) value is scaled by its
				// share, e.g. 400000 with share 25 gives 045 = 400000 × 25 / 100 = 100000.
				SetField(B_185005041, CTMath.MaxValue(GetField(B_185005012), GetField(B_185005026))); //1.11.1b
				SetField(B_185005051, CTMath.MaxValue(GetField(B_185005015), GetField(B_185005029)));	//1.11.2b
				SetField(B_185005045, ((GetField(B_185005041) * GetField(B_185005043)) / 100));	//1.11.1c
				SetField(B_185005055, ((GetField(B_185005051) * GetField(B_185005053)) / 100)); //1.11.2c
			}
			else
			{
				// Without owner share, both share textboxes are hidden and every owner-share label
				// and value is cleared, leaving 045 and 055 at 0.
				TextBox controlCollapsedA = GetControlObject(B_185005043, null) as TextBox;
				if (controlCollapsedA != null)
				{
					controlCollapsedA.Visibility = Visibility.Collapsed;
				}
				TextBox controlCollapsedB = GetControlObject(B_185005053, null) as TextBox;
				if (controlCollapsedB != null)
				{
					controlCollapsedB.Visibility = Visibility.Collapsed;
				}

				SetField(B_185005040, ""); //1.11.1
				SetField(B_185005041, 0);	//1.11.1b
				SetField(B_185005042, "");	//1.11.2
				SetField(B_185005043, 0);	//0-100%
				SetField(B_185005044, ""); //%
				SetField(B_185005045, 0);	//1.11.1c
				SetField(B_185005050, "");	//1.11.2
				SetField(B_185005051, 0);	//1.11.2b
				SetField(B_185005052, "");	//1.11.2
				SetField(B_185005053, 0);	//0-100%
				SetField(B_185005054, "");	//%
				SetField(B_185005055, 0);	//1.11.2c
			}
		}

		// With an FN6 link the owner-share and sold options are switched off: their textboxes are
		// hidden, checkboxes 039 and 035 unticked and disabled, and their fields cleared, so no
		// share or sold state remains if the link is later removed.
		if (FN6ConnectedToBN6() || FN6isConnectedToBRE())
		{
			TextBox controlA = GetControlObject(B_185005043, null) as TextBox;
			if (controlA != null)
			{
				controlA.Visibility = Visibility.Collapsed;
			}
			TextBox controlB = GetControlObject(B_185005053, null) as TextBox;
			if (controlB != null)
			{
				controlB.Visibility = Visibility.Collapsed;
			}

			SetField(B_185005939, ""); //Include only part in my calculation
			SetCheckBoxStatus(B_185005039, false);
			SetField(B_185005040, ""); //1.11.1
			SetField(B_185005041, 0);	//1.11.1b
			SetField(B_185005042, "");	//1.11.2
			SetField(B_185005043, 0);	//0-100%
			SetField(B_185005044, ""); //%
			SetField(B_185005045, 0);	//1.11.1c
			SetField(B_185005050, "");	//1.11.2
			SetField(B_185005051, 0);	//1.11.2b
			SetField(B_185005052, "");	//1.11.2
			SetField(B_185005053, 0);	//0-100%
			SetField(B_185005054, "");	//%
			SetField(B_185005055, 0);	//1.11.2c
			SetCheckBoxStatus(B_185005035, false);
			SetField(B_185005935, ""); // sold this year
			EnableControls(false, B_185005039, B_185005035);
		}
		else
		{
			// Without an FN6 link both checkboxes are enabled again for the user.
			EnableControls(true, B_185005039, B_185005035);
		}
	}
}
