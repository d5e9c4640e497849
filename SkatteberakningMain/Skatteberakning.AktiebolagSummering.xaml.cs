/*
 * Runs the Aktiebolag tax computation for this window and keeps two stored forms, 905 and 935, in
 * step with it and with the on-screen controls. The method first makes sure both forms exist.
 * Unless aChoice is 2, it then copies inputs from form 935 into form 905, loads an
 * Aktiebolag_Indata from form 905 and calls Compute on an Aktiebolag built over that input and a
 * fresh Aktiebolag_Utdata. Results and updated inputs go to form 905, to text blocks and controls,
 * and back into form 935. Shared state is WinSkattMain.Instance.AnyForm plus the typeOfdebitering
 * field, which picks one of two field layouts in form 935.
 */
namespace SkatteberakningMain
{
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Markup;
	using System.Windows.Media.Media3D;

	using CommonWinSkattFunctions;

	using CoreCommonTypes;

	using WinSkattMainClass;

	/// <summary>
	/// Interaction logic for Skatteberakning.xaml
	/// </summary>
	public partial class Skatteberakning : Window
	{
		/// <summary>
		/// Each call starts from new Aktiebolag_Indata, Aktiebolag_Utdata and Aktiebolag objects,
		/// so nothing from an earlier run is carried in memory; every lasting value lives in the
		/// form fields. aChoice is handed to skatt.choice unchanged. Inside this method it matters
		/// in one test only: the value 2 skips pulling inputs from form 935, so form 905 keeps what
		/// it already holds, while the mirror step at the end still copies form 905 into form 935.
		/// </summary>
		private void AktiebolagSummering(long aChoice)
		{
			Aktiebolag_Indata indata = new Aktiebolag_Indata();
			Aktiebolag_Utdata utdata = new Aktiebolag_Utdata();
			// indata is filled only after this constructor call, and utdata is read only after
			// Compute, so the computation works through these same two instances; replacing either
			// variable after this line would separate it from skatt.
			Aktiebolag skatt = new Aktiebolag(indata, utdata);

			// if 905 not exist - create it
			if (!WinSkattMain.Instance.AnyForm.FormExist(905, 1))
			{
				// Form 905 is created and seeded only when it is absent, so an existing form 905
				// keeps all its values, and 905000026 gets its starting 0 only here.
				WinSkattMain.Instance.CreateForm(905, 1);
				// The 0 seeded into 905010002 forces the form 935 block below to run for a newly
				// created form 905.
				WinSkattMain.Instance.AnyForm.SetField(905010002, 0, 1);
				WinSkattMain.Instance.AnyForm.SetField(905000002, 0, 1);
				WinSkattMain.Instance.AnyForm.SetField(905000003, 0, 1);
				WinSkattMain.Instance.AnyForm.SetField(905000012, 0, 1);
				WinSkattMain.Instance.AnyForm.SetField(905000020, 0, 1);
				WinSkattMain.Instance.AnyForm.SetField(905000001, 0, 1);
				WinSkattMain.Instance.AnyForm.SetField(905000015, 0, 1);
				WinSkattMain.Instance.AnyForm.SetField(905005118, 0, 1);
				// Seeding 905000099 with 0 decides the two flags set on form 935 just below: with
				// 0, 935005111 becomes 1 and 935005112 becomes 0.
				WinSkattMain.Instance.AnyForm.SetField(905000099, 0, 1);
				// 905010052 takes the BOLAGSSKATT_PROCENT held by a freshly constructed
				// Aktiebolag_Indata. The load step reads it back from this field, so every later
				// run uses the stored percentage, including any later edit to it, rather than the
				// class default.
				WinSkattMain.Instance.AnyForm.SetField(905010052, indata.BOLAGSSKATT_PROCENT, 1);
				WinSkattMain.Instance.AnyForm.SetField(905000026, 0, 1);       // manuellt = 0
				// A recommendation is written to the text field 905010003 only when the combo box
				// already has a selection; otherwise the field stays as CreateForm left it, and
				// the combo-box matching near the end falls back to the first item if nothing
				// matches.
				if (this.ABChooseBilaga.SelectedItem != null)
				{
					WinSkattMain.Instance.AnyForm.SetField(905010003, SetRecommendedFromActiveForm(), 1);
				}
			}

			// This block runs when form 935 is absent or the 905010002 flag is 0, and it sets the
			// flag to 1, so it normally runs once. Trace: first call, 905 absent → seeded flag 0 →
			// CreateForm(935, 1) runs even if form 935 already exists → flag 1. Later calls with
			// both forms present and flag 1 skip both blocks.
			if (!WinSkattMain.Instance.AnyForm.FormExist(935, 1) || WinSkattMain.Instance.AnyForm.GetField(905010002, 1) == 0)
			{
				WinSkattMain.Instance.CreateForm(935, 1);
				WinSkattMain.Instance.AnyForm.SetField(905010002, 1, 1);
				// 935005111 and 935005112 are always set as a pair of opposites from 905000099: 0
				// gives 1 and 0, and any other value gives 0 and 1. Later, 935005112 feeds
				// 905000099 during the import and disables the Aktiebolag_Ranta box when it is
				// exactly 1.
				WinSkattMain.Instance.AnyForm.SetField(935005111, WinSkattMain.Instance.AnyForm.GetField(905000099, 1) == 0 ? 1 : 0, 1);
				WinSkattMain.Instance.AnyForm.SetField(935005112, WinSkattMain.Instance.AnyForm.GetField(905000099, 1) == 0 ? 0 : 1, 1);
			}

			// Import step: with aChoice other than 2, each input in form 905 is overwritten from
			// its partner in form 935 before indata is loaded, so the computation sees the values
			// kept in 935. The pairs are not in numeric order (905000049 takes 935000014, for
			// instance), and the mirror step near the end reverses each pair. Changing a field
			// number here needs the matching change there, or the two forms drift apart after one
			// round trip.
			if (aChoice != 2)
			{
				WinSkattMain.Instance.AnyForm.SetField(905000001, WinSkattMain.Instance.AnyForm.GetField(935000007, 1), 1);
				WinSkattMain.Instance.AnyForm.SetField(905000002, WinSkattMain.Instance.AnyForm.GetField(935000015, 1), 1);
				WinSkattMain.Instance.AnyForm.SetField(905000003, WinSkattMain.Instance.AnyForm.GetField(935000017, 1), 1);
				WinSkattMain.Instance.AnyForm.SetField(905000009, WinSkattMain.Instance.AnyForm.GetField(935000018, 1), 1);
				WinSkattMain.Instance.AnyForm.SetField(905000010, WinSkattMain.Instance.AnyForm.GetField(935000019, 1), 1);
				WinSkattMain.Instance.AnyForm.SetField(905000020, WinSkattMain.Instance.AnyForm.GetField(935000034, 1), 1);
				WinSkattMain.Instance.AnyForm.SetField(905000040, WinSkattMain.Instance.AnyForm.GetField(935000002, 1), 1);
				WinSkattMain.Instance.AnyForm.SetField(905000041, WinSkattMain.Instance.AnyForm.GetField(935000009, 1), 1);
				WinSkattMain.Instance.AnyForm.SetField(905000042, WinSkattMain.Instance.AnyForm.GetField(935000003, 1), 1);
				WinSkattMain.Instance.AnyForm.SetField(905000049, WinSkattMain.Instance.AnyForm.GetField(935000014, 1), 1);
				WinSkattMain.Instance.AnyForm.SetField(905000043, WinSkattMain.Instance.AnyForm.GetField(935000004, 1), 1);
				WinSkattMain.Instance.AnyForm.SetField(905000044, WinSkattMain.Instance.AnyForm.GetField(935000005, 1), 1);
				WinSkattMain.Instance.AnyForm.SetField(905000045, WinSkattMain.Instance.AnyForm.GetField(935000016, 1), 1);
				WinSkattMain.Instance.AnyForm.SetField(905000046, WinSkattMain.Instance.AnyForm.GetField(935000006, 1), 1);
				WinSkattMain.Instance.AnyForm.SetField(905000047, WinSkattMain.Instance.AnyForm.GetField(935000008, 1), 1);
				WinSkattMain.Instance.AnyForm.SetField(905000048, WinSkattMain.Instance.AnyForm.GetField(935000012, 1), 1);
				WinSkattMain.Instance.AnyForm.SetField(905000096, WinSkattMain.Instance.AnyForm.GetField(935005002, 1), 1);
				WinSkattMain.Instance.AnyForm.SetField(905000097, WinSkattMain.Instance.AnyForm.GetField(935005004, 1), 1);
				WinSkattMain.Instance.AnyForm.SetField(905000098, WinSkattMain.Instance.AnyForm.GetField(935005007, 1), 1);
				// The flag is normalized here: only a stored 1 in 935005112 gives 1, and 0, 2 or
				// 0.5 all give 0. The mirror step later copies 905000099 back without this test.
				WinSkattMain.Instance.AnyForm.SetField(905000099, WinSkattMain.Instance.AnyForm.GetField(935005112, 1) == 1 ? 1 : 0, 1);
				// These four are text values read with GetXField rather than numbers; they fill
				// 905000110 to 905000113, which later feed the indata date fields.
				WinSkattMain.Instance.AnyForm.SetField(905000110, WinSkattMain.Instance.AnyForm.GetXField(935005001, 1), 1);
				WinSkattMain.Instance.AnyForm.SetField(905000111, WinSkattMain.Instance.AnyForm.GetXField(935005003, 1), 1);
				WinSkattMain.Instance.AnyForm.SetField(905000112, WinSkattMain.Instance.AnyForm.GetXField(935005005, 1), 1);
				WinSkattMain.Instance.AnyForm.SetField(905000113, WinSkattMain.Instance.AnyForm.GetXField(935005006, 1), 1);
				// typeOfdebitering picks which block of form 935 supplies 905000114 to 905000131.
				// The mirror step uses the same split, so changing typeOfdebitering between runs
				// switches both the source and the target block.
				if (typeOfdebitering == DebiteringsForteckning.Debitering2012)
				{
					// In the Debitering2012 branch, 905000114 takes 935010020, and the next
					// targets take 935010022 onward one by one, ending with 905000130 from
					// 935010037 (130 − 115 = 15 = 037 − 022).
					WinSkattMain.Instance.AnyForm.SetField(905000114, WinSkattMain.Instance.AnyForm.GetField(935010020, 1), 1);
					WinSkattMain.Instance.AnyForm.SetField(905000115, WinSkattMain.Instance.AnyForm.GetField(935010022, 1), 1);
					WinSkattMain.Instance.AnyForm.SetField(905000116, WinSkattMain.Instance.AnyForm.GetField(935010023, 1), 1);
					WinSkattMain.Instance.AnyForm.SetField(905000117, WinSkattMain.Instance.AnyForm.GetField(935010024, 1), 1);
					WinSkattMain.Instance.AnyForm.SetField(905000118, WinSkattMain.Instance.AnyForm.GetField(935010025, 1), 1);
					WinSkattMain.Instance.AnyForm.SetField(905000119, WinSkattMain.Instance.AnyForm.GetField(935010026, 1), 1);
					WinSkattMain.Instance.AnyForm.SetField(905000120, WinSkattMain.Instance.AnyForm.GetField(935010027, 1), 1);
					WinSkattMain.Instance.AnyForm.SetField(905000121, WinSkattMain.Instance.AnyForm.GetField(935010028, 1), 1);
					WinSkattMain.Instance.AnyForm.SetField(905000122, WinSkattMain.Instance.AnyForm.GetField(935010029, 1), 1);
					WinSkattMain.Instance.AnyForm.SetField(905000123, WinSkattMain.Instance.AnyForm.GetField(935010030, 1), 1);
					WinSkattMain.Instance.AnyForm.SetField(905000124, WinSkattMain.Instance.AnyForm.GetField(935010031, 1), 1);
					WinSkattMain.Instance.AnyForm.SetField(905000125, WinSkattMain.Instance.AnyForm.GetField(935010032, 1), 1);
					WinSkattMain.Instance.AnyForm.SetField(905000126, WinSkattMain.Instance.AnyForm.GetField(935010033, 1), 1);
					WinSkattMain.Instance.AnyForm.SetField(905000127, WinSkattMain.Instance.AnyForm.GetField(935010034, 1), 1);
					WinSkattMain.Instance.AnyForm.SetField(905000128, WinSkattMain.Instance.AnyForm.GetField(935010035, 1), 1);
					WinSkattMain.Instance.AnyForm.SetField(905000129, WinSkattMain.Instance.AnyForm.GetField(935010036, 1), 1);
					WinSkattMain.Instance.AnyForm.SetField(905000130, WinSkattMain.Instance.AnyForm.GetField(935010037, 1), 1);
					// Here the last target, 905000131, takes 935010021, which lies between the
					// other source numbers rather than after them; the mirror step keeps the same
					// pairing.
					WinSkattMain.Instance.AnyForm.SetField(905000131, WinSkattMain.Instance.AnyForm.GetField(935010021, 1), 1);
				}
				else
				{
					// Outside Debitering2012 the sources run in step: 905000114 + n takes
					// 935010001 + n for n from 0 to 17, so 905000131 takes 935010018.
					WinSkattMain.Instance.AnyForm.SetField(905000114, WinSkattMain.Instance.AnyForm.GetField(935010001, 1), 1);
					WinSkattMain.Instance.AnyForm.SetField(905000115, WinSkattMain.Instance.AnyForm.GetField(935010002, 1), 1);
					WinSkattMain.Instance.AnyForm.SetField(905000116, WinSkattMain.Instance.AnyForm.GetField(935010003, 1), 1);
					WinSkattMain.Instance.AnyForm.SetField(905000117, WinSkattMain.Instance.AnyForm.GetField(935010004, 1), 1);
					WinSkattMain.Instance.AnyForm.SetField(905000118, WinSkattMain.Instance.AnyForm.GetField(935010005, 1), 1);
					WinSkattMain.Instance.AnyForm.SetField(905000119, WinSkattMain.Instance.AnyForm.GetField(935010006, 1), 1);
					WinSkattMain.Instance.AnyForm.SetField(905000120, WinSkattMain.Instance.AnyForm.GetField(935010007, 1), 1);
					WinSkattMain.Instance.AnyForm.SetField(905000121, WinSkattMain.Instance.AnyForm.GetField(935010008, 1), 1);
					WinSkattMain.Instance.AnyForm.SetField(905000122, WinSkattMain.Instance.AnyForm.GetField(935010009, 1), 1);
					WinSkattMain.Instance.AnyForm.SetField(905000123, WinSkattMain.Instance.AnyForm.GetField(935010010, 1), 1);
					WinSkattMain.Instance.AnyForm.SetField(905000124, WinSkattMain.Instance.AnyForm.GetField(935010011, 1), 1);
					WinSkattMain.Instance.AnyForm.SetField(905000125, WinSkattMain.Instance.AnyForm.GetField(935010012, 1), 1);
					WinSkattMain.Instance.AnyForm.SetField(905000126, WinSkattMain.Instance.AnyForm.GetField(935010013, 1), 1);
					WinSkattMain.Instance.AnyForm.SetField(905000127, WinSkattMain.Instance.AnyForm.GetField(935010014, 1), 1);
					WinSkattMain.Instance.AnyForm.SetField(905000128, WinSkattMain.Instance.AnyForm.GetField(935010015, 1), 1);
					WinSkattMain.Instance.AnyForm.SetField(905000129, WinSkattMain.Instance.AnyForm.GetField(935010016, 1), 1);
					WinSkattMain.Instance.AnyForm.SetField(905000130, WinSkattMain.Instance.AnyForm.GetField(935010017, 1), 1);
					WinSkattMain.Instance.AnyForm.SetField(905000131, WinSkattMain.Instance.AnyForm.GetField(935010018, 1), 1);
				}

				// These three are copied for every typeOfdebitering value; only the next field
				// depends on it.
				WinSkattMain.Instance.AnyForm.SetField(905000016, WinSkattMain.Instance.AnyForm.GetField(935015022, 1), 1);
				WinSkattMain.Instance.AnyForm.SetField(905000017, WinSkattMain.Instance.AnyForm.GetField(935015023, 1), 1);
				WinSkattMain.Instance.AnyForm.SetField(905010050, WinSkattMain.Instance.AnyForm.GetField(935015028, 1), 1);
				// With Debitering2012, 905000015 is not refreshed from form 935, so
				// preliminarSkatt keeps whatever form 905 already held, which is 0 on a newly
				// created form.
				if (typeOfdebitering != DebiteringsForteckning.Debitering2012)
				{
					WinSkattMain.Instance.AnyForm.SetField(905000015, WinSkattMain.Instance.AnyForm.GetField(935020014, 1), 1); // innestaendeSkatt
				}
			}

			// indata
			indata.underlagBolagsSkatt = WinSkattMain.Instance.AnyForm.GetField(905000001, 1); // underlagBolagsSkatt
			// Load step: every input is read from form 905 after the import, so with aChoice 2
			// these are the values last stored in 905. Several fields read here, 905000012,
			// 905000018, 905000019 and 905000102, are never imported from form 935 in this method;
			// they carry over from earlier runs or from other edits of form 905.
			indata.underlagAvkastningsSkatt270 = WinSkattMain.Instance.AnyForm.GetField(905000002, 1); // underlagAvkastningsSkatt
			indata.underlagAvkastningsSkatt150 = WinSkattMain.Instance.AnyForm.GetField(905000003, 1); // underlagAvkastningsSkatt150
			indata.UBmoms = WinSkattMain.Instance.AnyForm.GetField(905000009, 1); // UBmoms
			indata.IBmoms = WinSkattMain.Instance.AnyForm.GetField(905000010, 1); // IBmoms

			indata.underlagPensionskostnader1789 = WinSkattMain.Instance.AnyForm.GetField(905000012, 1); // underlagPensionskostnader1789
			// namn and pNr are text fields read with GetXField. Nothing in this method writes
			// 905000013 or 905000014, so their values come from elsewhere.
			indata.namn = WinSkattMain.Instance.AnyForm.GetXField(905000013, 1); // namn
			indata.pNr = WinSkattMain.Instance.AnyForm.GetXField(905000014, 1); // pNr
			indata.preliminarSkatt = WinSkattMain.Instance.AnyForm.GetField(905000015, 1); // preliminarSkatt
			// betaltSenastFeb10 and betaltSenastMaj03 come from 935015022 and 935015023 during the
			// import, but betaltSenastJun30 (905000018) has no partner in form 935 here.
			indata.betaltSenastFeb10 = WinSkattMain.Instance.AnyForm.GetField(905000016, 1); // betaltSenastFeb10
			indata.betaltSenastMaj03 = WinSkattMain.Instance.AnyForm.GetField(905000017, 1); // betaltSenastMaj03
			indata.betaltSenastJun30 = WinSkattMain.Instance.AnyForm.GetField(905000018, 1); // betaltSenastJun30
			indata.kiRanta = WinSkattMain.Instance.AnyForm.GetField(905000019, 1); // kiRanta
			indata.underlagPensionskostnader2426 = WinSkattMain.Instance.AnyForm.GetField(905000020, 1); // underlagPensionskostnader2426
			indata.smahusFullAvgift = WinSkattMain.Instance.AnyForm.GetField(905000040, 1); // smahusFullAvgift
			indata.smahusHalvAvgift = WinSkattMain.Instance.AnyForm.GetField(905000041, 1); // smahusHalvAvgift
			indata.tomtSmahusHusUnderUppforande = WinSkattMain.Instance.AnyForm.GetField(905000042, 1); // tomtSmahusHusUnderUppforande;
			indata.tomtHyreshusUnderUppforande = WinSkattMain.Instance.AnyForm.GetField(905000049, 1); // tomtHyreshusUnderUppforande;
			indata.hyreshusFullAvgift = WinSkattMain.Instance.AnyForm.GetField(905000043, 1); // hyreshusFullAvgift
			indata.hyreshusHalvAvgift = WinSkattMain.Instance.AnyForm.GetField(905000044, 1); // hyreshusHalvAvgift
			indata.lokalerNy = WinSkattMain.Instance.AnyForm.GetField(905000045, 1); // lokalerNy
			indata.industriNy = WinSkattMain.Instance.AnyForm.GetField(905000046, 1); // industriNy
			indata.vattenkraftNy = WinSkattMain.Instance.AnyForm.GetField(905000047, 1); // vattenkraftNy
			indata.vindkraftverkNy = WinSkattMain.Instance.AnyForm.GetField(905000048, 1); // vindkraftverkNy
			// manuelTransfer is true only for a stored value of exactly 1; 0, 2 or any other
			// number gives false. The same field drives the Manuellt and Auto radio buttons
			// further down.
			indata.manuelTransfer = WinSkattMain.Instance.AnyForm.GetField(905000026, 1) == 1 ? true : false; // manuelTransfer
			indata.forseningsAvgift = WinSkattMain.Instance.AnyForm.GetField(905000102, 1); // forseningsAvgift
			// This replaces the class default of BOLAGSSKATT_PROCENT with the stored percentage
			// before Compute runs.
			indata.BOLAGSSKATT_PROCENT = WinSkattMain.Instance.AnyForm.GetField(905010052, 1); // bolagsskattProcent

			// Ränteparameter
			indata.kiRantaBasRanta = WinSkattMain.Instance.AnyForm.GetField(905000096, 1); // kiRantaBasRanta (procent)
			indata.kiRantaBasRantaAndrat = WinSkattMain.Instance.AnyForm.GetField(905000097, 1); // kiRantaBasRantaAndrat (procent)
			indata.kiRantaBeraknad = WinSkattMain.Instance.AnyForm.GetField(905000098, 1); // kiRantaBeraknad (kronor)
			// kiRantaAutoCalculate follows the same exact-1 rule. After the import it mirrors
			// whether 935005112 was exactly 1.
			indata.kiRantaAutoCalculate = WinSkattMain.Instance.AnyForm.GetField(905000099, 1) == 1 ? true : false; // autoberakning
			indata.kiRantaBasRantaDatum = WinSkattMain.Instance.AnyForm.GetXField(905000110, 1); // kiRantaBasrantaDatum
			indata.kiRantaBasRantaDatumAndrat = WinSkattMain.Instance.AnyForm.GetXField(905000111, 1); // kiRantaBasrantaDatumAndrat
			indata.kiRantaBeslutsDatum = WinSkattMain.Instance.AnyForm.GetXField(905000112, 1); // kiRantaBeslutsdatum
			indata.kiRantaBetalningDatum = WinSkattMain.Instance.AnyForm.GetXField(905000113, 1); // kiRantaBetalningsdatum
			indata.utlSummaSkatt = WinSkattMain.Instance.AnyForm.GetField(905000114, 1); // utlSummaSkatt
			indata.utlStInkSkatt = WinSkattMain.Instance.AnyForm.GetField(905000115, 1); // utlStInkSkatt
			indata.utlAvkastskatt = WinSkattMain.Instance.AnyForm.GetField(905000116, 1); // utlAvkastskatt
			indata.utlSummaStInkSkatt = WinSkattMain.Instance.AnyForm.GetField(905000117, 1); // utlSummaStInkSkatt
			indata.utlInkomst = WinSkattMain.Instance.AnyForm.GetField(905000118, 1); // utlInkomst
			indata.utlTotInkomstForeAvdrag = WinSkattMain.Instance.AnyForm.GetField(905000119, 1); // utlTotInkomstForeAvdrag
			indata.utlSummaSparrbelopp = WinSkattMain.Instance.AnyForm.GetField(905000120, 1); // utlSummaSparrbelopp
			indata.utlSkattAltSparrBelopp = WinSkattMain.Instance.AnyForm.GetField(905000121, 1); // utlSkattAltSparrBelopp
			indata.utlSvenskSkattForeAvdrag = WinSkattMain.Instance.AnyForm.GetField(905000122, 1); // utlSvenskSkattForeAvdrag
			indata.utlSvenskSkattEfterAvdrag = WinSkattMain.Instance.AnyForm.GetField(905000123, 1); // utlSvenskSkattEfterAvdrag
			indata.utlAvgarSkatteminskning = WinSkattMain.Instance.AnyForm.GetField(905000124, 1); // utlAvgarSkatteminskning
			indata.utlAterstar = WinSkattMain.Instance.AnyForm.GetField(905000125, 1); // utlAterstar
			indata.utlSkatt = WinSkattMain.Instance.AnyForm.GetField(905000126, 1); // utlSkatt
			indata.utlSkattCarryForward = WinSkattMain.Instance.AnyForm.GetField(905000127, 1); // utlSkattCarryForward
			indata.utlSkattInkomstAr = WinSkattMain.Instance.AnyForm.GetField(905000128, 1); // utlSkattInkomstAr (alltid 0 i 2012-2014)
			indata.utlSkatteMinskningCarryForward = WinSkattMain.Instance.AnyForm.GetField(905000129, 1); // utlSkattMinskningCarryForward
			indata.utlSvenskSkattEfterAvrakning = WinSkattMain.Instance.AnyForm.GetField(905000130, 1); // utlSvenskSkattEfterAvrakning
			indata.utlManuellInmatning = WinSkattMain.Instance.AnyForm.GetField(905000131, 1); // utlManuellInmatning
			indata.saldoPaSkattekonto = WinSkattMain.Instance.AnyForm.GetField(905010050, 1); // saldoPaSkattekonto

			// ny beräkning
			skatt.choice = aChoice;
			// Compute must run after every indata field above is set and before any utdata value
			// is written out. choice is assigned first so that Compute sees the caller's aChoice.
			skatt.Compute();

			// rantan
			WinSkattMain.Instance.AnyForm.SetField(905000019, indata.kiRanta, 1); // kiRanta
			// Interest and foreign-tax inputs are written back from indata after Compute, so any
			// values Compute places in them reach form 905 and, through the mirror step, form 935.
			// If Compute leaves them unchanged, this only rewrites what was read.
			WinSkattMain.Instance.AnyForm.SetField(905000096, indata.kiRantaBasRanta, 1); // kiRantaBasRantaa (procent)
			WinSkattMain.Instance.AnyForm.SetField(905000097, indata.kiRantaBasRantaAndrat, 1); // kiRantaBasRantaAndrat (procent)
			WinSkattMain.Instance.AnyForm.SetField(905000098, indata.kiRantaBeraknad, 1); // kiRantaBeraknad
			// The boolean goes back as 1 or 0. This normalized value is what the mirror step
			// copies into 935005112, so the next import reads a clean flag.
			WinSkattMain.Instance.AnyForm.SetField(905000099, indata.kiRantaAutoCalculate ? 1 : 0, 1); // autoberakning
			WinSkattMain.Instance.AnyForm.SetField(905000110, indata.kiRantaBasRantaDatum, 1); // kiRantaBasrantaDatum
			WinSkattMain.Instance.AnyForm.SetField(905000111, indata.kiRantaBasRantaDatumAndrat, 1); // kiRantaBasrantaDatumAndrat
			WinSkattMain.Instance.AnyForm.SetField(905000112, indata.kiRantaBeslutsDatum, 1); // kiRantaBeslutsdatum
			WinSkattMain.Instance.AnyForm.SetField(905000113, indata.kiRantaBetalningDatum, 1); // kiRantaBetalningsdatum
			WinSkattMain.Instance.AnyForm.SetField(905000114, indata.utlSummaSkatt, 1); // utlSummaSkatt
			WinSkattMain.Instance.AnyForm.SetField(905000115, indata.utlStInkSkatt, 1); // utlStInkSkatt
			WinSkattMain.Instance.AnyForm.SetField(905000116, indata.utlAvkastskatt, 1); // utlAvkastskatt
			WinSkattMain.Instance.AnyForm.SetField(905000117, indata.utlSummaStInkSkatt, 1); // utlSummaStInkSkatt
			WinSkattMain.Instance.AnyForm.SetField(905000118, indata.utlInkomst, 1); // utlInkomst
			WinSkattMain.Instance.AnyForm.SetField(905000119, indata.utlTotInkomstForeAvdrag, 1); // utlTotInkomstForeAvdrag
			WinSkattMain.Instance.AnyForm.SetField(905000120, indata.utlSummaSparrbelopp, 1); // utlSummaSparrbelopp
			WinSkattMain.Instance.AnyForm.SetField(905000121, indata.utlSkattAltSparrBelopp, 1); // utlSkattAltSparrBelopp
			WinSkattMain.Instance.AnyForm.SetField(905000122, indata.utlSvenskSkattForeAvdrag, 1); // utlSvenskSkattForeAvdrag
			WinSkattMain.Instance.AnyForm.SetField(905000123, indata.utlSvenskSkattEfterAvdrag, 1); // utlSvenskSkattEfterAvdrag
			WinSkattMain.Instance.AnyForm.SetField(905000124, indata.utlAvgarSkatteminskning, 1); // utlAvgarSkatteminskning
			WinSkattMain.Instance.AnyForm.SetField(905000125, indata.utlAterstar, 1); // utlAterstar
			WinSkattMain.Instance.AnyForm.SetField(905000126, indata.utlSkatt, 1); // utlSkatt
			WinSkattMain.Instance.AnyForm.SetField(905000127, indata.utlSkattCarryForward, 1); // utlSkattCarryForward
			WinSkattMain.Instance.AnyForm.SetField(905000128, indata.utlSkattInkomstAr, 1); // utlSkattInkomstAr (alltid 0 i 2012-2014)
			WinSkattMain.Instance.AnyForm.SetField(905000129, indata.utlSkatteMinskningCarryForward, 1); // utlSkattMinskningCarryForward
			WinSkattMain.Instance.AnyForm.SetField(905000130, indata.utlSvenskSkattEfterAvrakning, 1); // utlSvenskSkattEfterAvrakning
			WinSkattMain.Instance.AnyForm.SetField(905000131, indata.utlManuellInmatning, 1); // utlManuellInmatning

			// utdata
			WinSkattMain.Instance.AnyForm.SetField(905005001, utdata.InkomstKap, 1); // InkomstKap
			// Result fields: each utdata amount goes to its own field in form 905, and booleans
			// are stored as 1 for true and 0 for false. Several of these fields are read back
			// below to fill the text blocks, so the screen shows the stored values rather than
			// utdata directly.
			WinSkattMain.Instance.AnyForm.SetField(905005002, utdata.SkattepliktigInkomst, 1); // SkattepliktigInkomst
			WinSkattMain.Instance.AnyForm.SetField(905005003, utdata.TaxeradInkomst, 1); // TaxeradInkomst
			WinSkattMain.Instance.AnyForm.SetField(905005004, utdata.TaxeradForvarvsInkomst, 1); // TaxeradForvarvsInkomst
			WinSkattMain.Instance.AnyForm.SetField(905005005, utdata.UnderlagGd, 1); // UnderlagGd
			WinSkattMain.Instance.AnyForm.SetField(905005006, utdata.GrundAvdragsTak, 1); // GrundAvdragsTak
			WinSkattMain.Instance.AnyForm.SetField(905005007, utdata.StatligSkattKap, 1); // StatligSkattKap
			WinSkattMain.Instance.AnyForm.SetField(905005008, utdata.statligInkomstSkatt, 1); // statligInkomstSkatt
			WinSkattMain.Instance.AnyForm.SetField(905005009, utdata.KommunalSkatt, 1); // KommunalSkatt
			WinSkattMain.Instance.AnyForm.SetField(905005010, utdata.FastighetsSkatt, 1); // FastighetsSkatt
			WinSkattMain.Instance.AnyForm.SetField(905005011, utdata.avkastningsSkatt, 1); // avkastningsSkatt
			WinSkattMain.Instance.AnyForm.SetField(905005012, utdata.moms, 1); // moms
			WinSkattMain.Instance.AnyForm.SetField(905005013, utdata.expansionsmedelsSkatt, 1); // expansionsmedelsSkatt
			WinSkattMain.Instance.AnyForm.SetField(905005014, utdata.allmanSjukforsakringsavgift, 1); // allmanSjukforsakringsavgift
			WinSkattMain.Instance.AnyForm.SetField(905005015, utdata.pensionsAvgift, 1); // pensionsAvgift
			WinSkattMain.Instance.AnyForm.SetField(905005016, utdata.pensionsAvgift75Procent, 1); // pensionsAvgift75Procent
			WinSkattMain.Instance.AnyForm.SetField(905005017, utdata.summaSkatt, 1); // summaSkatt
			WinSkattMain.Instance.AnyForm.SetField(905005018, utdata.slutligSkatt, 1); // slutligSkatt
			WinSkattMain.Instance.AnyForm.SetField(905005019, utdata.preliminarSkatt, 1); // preliminarSkatt
			WinSkattMain.Instance.AnyForm.SetField(905005020, utdata.overskottEllerKvarSkatt, 1); // overskottEllerKvarSkatt
			WinSkattMain.Instance.AnyForm.SetField(905005021, utdata.overskottsRantaEllerKvarSkatteAvgift, 1); // overskottEllerKvarSkattAvgift
			WinSkattMain.Instance.AnyForm.SetField(905005022, utdata.attBetalaEllerAttAterfa, 1); // attBetalaEllerAttAterfa
			WinSkattMain.Instance.AnyForm.SetField(905005023, utdata.summaFyllnadsinbetalningar, 1); // summaFyllnadsinbetalningar
			// These flags decide the labels further down: 905005024 picks Kvarskatt or
			// Överskjutande skatt, and 905005026 picks Att betala or Att återfå.
			WinSkattMain.Instance.AnyForm.SetField(905005024, utdata.kvarSkatt ? 1 : 0, 1); // overskottEllerKvarSkatt
			WinSkattMain.Instance.AnyForm.SetField(905005025, utdata.kvarSkattAvgift ? 1 : 0, 1); // overskottEllerKvarSkattAvgift
			WinSkattMain.Instance.AnyForm.SetField(905005026, utdata.attBetala ? 1 : 0, 1); // attBetalaEllerAttAterfa
			WinSkattMain.Instance.AnyForm.SetField(905005027, utdata.sparrBelopp, 1); // sparrBelopp
			WinSkattMain.Instance.AnyForm.SetField(905005028, utdata.avdragNyckelperson, 1); // avdragNyckelperson
			WinSkattMain.Instance.AnyForm.SetField(905005029, utdata.slutligKommskatt, 1); // slutligKommskatt
			WinSkattMain.Instance.AnyForm.SetField(905005036, utdata.sjukforsakringsAvgift, 1); // sjukforsakringsAvgift
			WinSkattMain.Instance.AnyForm.SetField(905005037, utdata.arbetsSkadeAvgift, 1); // arbetsSkadeAvgift
			WinSkattMain.Instance.AnyForm.SetField(905005038, utdata.arbetsmarknadsAvgift, 1); // arbetsmarknadsAvgift
			WinSkattMain.Instance.AnyForm.SetField(905005039, utdata.loneAvgift, 1); // loneAvgift
			WinSkattMain.Instance.AnyForm.SetField(905005040, utdata.egenAvgifter, 1); // egenAvgifter
			WinSkattMain.Instance.AnyForm.SetField(905005041, utdata.loneSkatt, 1); // loneSkatt
			WinSkattMain.Instance.AnyForm.SetField(905005042, utdata.efterlevandeAvgift, 1); // efterlevandeAvgift
			WinSkattMain.Instance.AnyForm.SetField(905005043, utdata.aldersAvgift, 1); // aldersAvgift
			WinSkattMain.Instance.AnyForm.SetField(905005044, utdata.foraldraForsakringsAvgift, 1); // foraldraForsakringsAvgift
			WinSkattMain.Instance.AnyForm.SetField(905005045, utdata.egenAvgiftsProcentAndrat ? 1 : 0, 1); // egenAvgiftsProcentAndrat
			// 905005046 is always written as 0, whatever utdata holds.
			WinSkattMain.Instance.AnyForm.SetField(905005046, 0, 1); // standardegenAvgifter
			WinSkattMain.Instance.AnyForm.SetField(905005047, utdata.currentSjukforsakringsProcent, 1); // currentSjukforsakringsProcent
			WinSkattMain.Instance.AnyForm.SetField(905005048, utdata.currentArbetsSkadeProcent, 1); // currentArbetsSkadeProcent
			WinSkattMain.Instance.AnyForm.SetField(905005049, utdata.currentLoneAvgiftsProcent, 1); // currentLoneAvgiftsProcent
			WinSkattMain.Instance.AnyForm.SetField(905005050, utdata.currentArbetsmarknadsAvgiftsProcent, 1); // currentArbetsmarknadsAvgiftsProcent
			WinSkattMain.Instance.AnyForm.SetField(905005051, utdata.currentEfterlevandeAvgiftProcent, 1); // currentEfterlevandeAvgiftProcent
			WinSkattMain.Instance.AnyForm.SetField(905005052, utdata.currentAldersAvgiftProcent, 1); // currentAldersAvgiftProcent
			WinSkattMain.Instance.AnyForm.SetField(905005053, utdata.currentForaldraForsakringsAvgiftProcent, 1); // currentForaldraForsakringsAvgiftProcent
			WinSkattMain.Instance.AnyForm.SetField(905005054, utdata.currentSjukforsakringsAvgift, 1); // currentSjukforsakringsAvgift
			WinSkattMain.Instance.AnyForm.SetField(905005055, utdata.currentArbetsSkadeAvgift, 1); // currentArbetsSkadeAvgift
			WinSkattMain.Instance.AnyForm.SetField(905005056, utdata.currentArbetsmarknadsAvgift, 1); // currentArbetsmarknadsAvgift
			WinSkattMain.Instance.AnyForm.SetField(905005057, utdata.currentLoneAvgift, 1); // currentLoneAvgift
			WinSkattMain.Instance.AnyForm.SetField(905005058, utdata.currentEfterlevandeAvgift, 1); // currentEfterlevandeAvgift
			WinSkattMain.Instance.AnyForm.SetField(905005059, utdata.currentAldersAvgift, 1); // currentAldersAvgift
			WinSkattMain.Instance.AnyForm.SetField(905005060, utdata.currentForaldraForsakringsAvgift, 1); // currentForaldraForsakringsAvgift
			WinSkattMain.Instance.AnyForm.SetField(905005061, utdata.takReduktion, 1); // takReduktion
			WinSkattMain.Instance.AnyForm.SetField(905005062, utdata.maxReduktion, 1); // maxReduktion
			WinSkattMain.Instance.AnyForm.SetField(905005063, utdata.skatteReduktion, 1); // skatteReduktion
			WinSkattMain.Instance.AnyForm.SetField(905005064, utdata.kvatAttUtnytja, 1); // kvatAttUtnytja
			WinSkattMain.Instance.AnyForm.SetField(905005065, utdata.reduktionKapital, 1); // reduktionKapital
			WinSkattMain.Instance.AnyForm.SetField(905005066, utdata.reduktionRiskKapital, 1); // reduktionRiskKapital
			WinSkattMain.Instance.AnyForm.SetField(905005068, utdata.reduktionFastighetsSkatt, 1); // reduktionFastighetsSkatt
			WinSkattMain.Instance.AnyForm.SetField(905005069, utdata.reduktionForvarvsInkomst, 1); // reduktionForvarvsInkomst
			WinSkattMain.Instance.AnyForm.SetField(905005070, utdata.reduktionPensionsAvgift, 1); // reduktionPensionsAvgift
			WinSkattMain.Instance.AnyForm.SetField(905005072, utdata.grundAvdrag, 1); // grundAvdrag
			WinSkattMain.Instance.AnyForm.SetField(905005073, utdata.sarskiltAvdrag, 1); // sarskiltAvdrag
			WinSkattMain.Instance.AnyForm.SetField(905005074, utdata.nedsattPension, 1); // nedsattPension
			WinSkattMain.Instance.AnyForm.SetField(905005075, utdata.totaltSarskiltAvdrag, 1); // totaltSarskiltAvdrag
			WinSkattMain.Instance.AnyForm.SetField(905005076, utdata.vanligtGrundAvdragAnvands ? 1 : 0, 1); // vanligtGrundAvdragAnvands
			WinSkattMain.Instance.AnyForm.SetField(905005077, utdata.totalInkomstAttFordela, 1); // totalInkomstAttFordela
			WinSkattMain.Instance.AnyForm.SetField(905005078, utdata.antalFordelningsAr, 1); // antalFordelningsAr
			WinSkattMain.Instance.AnyForm.SetField(905005079, utdata.viktadInkomstAttFordela, 1); // viktadInkomstAttFordela
			WinSkattMain.Instance.AnyForm.SetField(905005080, utdata.beSkattningsbarInkomstEjAttFordela, 1); // beSkattningsbarInkomstEjAttFordela
			WinSkattMain.Instance.AnyForm.SetField(905005081, utdata.genomsnittligInkomst, 1); // genomsnittligInkomst
			WinSkattMain.Instance.AnyForm.SetField(905005082, utdata.skattPaInkomstUtanAckInk, 1); // skattPaInkomstUtanAckInk
			WinSkattMain.Instance.AnyForm.SetField(905005083, utdata.skattPerArPaAckInk, 1); // skattPerArPaAckInk
			WinSkattMain.Instance.AnyForm.SetField(905005084, utdata.skattPaAckInk, 1); // skattPaAckInk
			WinSkattMain.Instance.AnyForm.SetField(905005085, utdata.skatteMinskningMedAckInk, 1); // skatteMinskningMedAckInk
			WinSkattMain.Instance.AnyForm.SetField(905005086, utdata.sSkattMedAckInk, 1); // sSkattMedAckInk
			WinSkattMain.Instance.AnyForm.SetField(905005087, utdata.totalStatligSkattPaInkomst, 1); // totalStatligSkattPaInkomst
			WinSkattMain.Instance.AnyForm.SetField(905005088, utdata.ackInkAnvands ? 1 : 0, 1); // ackInkAnvands
			WinSkattMain.Instance.AnyForm.SetField(905005090, utdata.statligSkattForeNedS, 1); // statligSkattForeNedSpanning
			WinSkattMain.Instance.AnyForm.SetField(905005091, utdata.kapSkattForeNedS, 1); // kapSkattForeNedSpanning
			WinSkattMain.Instance.AnyForm.SetField(905005092, utdata.summaSkattForeNedS, 1); // summaSkattForeNedSpanning
			WinSkattMain.Instance.AnyForm.SetField(905005094, utdata.maxStatligNedS, 1); // maxStatligNedSpanning
			WinSkattMain.Instance.AnyForm.SetField(905005095, utdata.maxKapitalNedS, 1); // maxKapitalNedSpanning
			WinSkattMain.Instance.AnyForm.SetField(905005096, utdata.summaMaxNedS, 1); // summaMaxNedSpanning
			WinSkattMain.Instance.AnyForm.SetField(905005098, utdata.faktiskStatligNedS, 1); // faktiskStatligNedSpanning
			WinSkattMain.Instance.AnyForm.SetField(905005099, utdata.faktiskKapNedS, 1); // faktiskKapNedSpanning
			WinSkattMain.Instance.AnyForm.SetField(905005100, utdata.summaFaktiskNedS, 1); // summaFaktiskNedSpanning
			WinSkattMain.Instance.AnyForm.SetField(905005102, utdata.statligSkattEfterNedS, 1); // statligSkattEfterNedSpanning
			WinSkattMain.Instance.AnyForm.SetField(905005103, utdata.kapSkattEfterNedS, 1); // kapSkattEfterNedSpanning
			WinSkattMain.Instance.AnyForm.SetField(905005104, utdata.summaSkattEfterNedS, 1); // summaSkattEfterNedSpanning
			WinSkattMain.Instance.AnyForm.SetField(905005105, utdata.miskningSkattBegrRegel, 1); // miskningSkattBegrRegel
			WinSkattMain.Instance.AnyForm.SetField(905005106, utdata.begransningsRegelnAnvands ? 1 : 0, 1); // begransningsRegelnAnvands
			WinSkattMain.Instance.AnyForm.SetField(905005107, utdata.utlStFastSkatt, 1); // utlStFastSkatt
			WinSkattMain.Instance.AnyForm.SetField(905005108, utdata.utlStInkSkatt, 1); // utlStInkSkatt
			WinSkattMain.Instance.AnyForm.SetField(905005109, utdata.utlStKomSkatt, 1); // utlStKomSkatt
			WinSkattMain.Instance.AnyForm.SetField(905005110, utdata.utlStKapSkatt, 1); // utlStKapSkatt
			WinSkattMain.Instance.AnyForm.SetField(905005111, utdata.utlSparrBelopp, 1); // utlSparrBelopp
			WinSkattMain.Instance.AnyForm.SetField(905005112, utdata.utlExempSkatt, 1); // utlExempSkatt
			WinSkattMain.Instance.AnyForm.SetField(905005113, utdata.utlSkattAnvands ? 1 : 0, 1); // utlSkattAnvands
			WinSkattMain.Instance.AnyForm.SetField(905005114, utdata.kiRantaIsIntakt ? 1 : 0, 1); // kiRantaIsIntakt
			WinSkattMain.Instance.AnyForm.SetField(905005117, utdata.summaTaxUnderlag, 1); // summaTaxUnderlag
			WinSkattMain.Instance.AnyForm.SetField(905005118, utdata.bolagsSkatt, 1); // bolagsSkatt
			// 905005119 to 905005131 are reset to 0 on every run, so values left there by earlier
			// processing do not survive a recalculation.
			WinSkattMain.Instance.AnyForm.SetField(905005119, 0, 1); // preliminarIBskatt102
			WinSkattMain.Instance.AnyForm.SetField(905005120, 0, 1); // preliminarIBskatt103
			WinSkattMain.Instance.AnyForm.SetField(905005121, 0, 1); // preliminarIBskatt105
			WinSkattMain.Instance.AnyForm.SetField(905005122, 0, 1); // preliminarIBskatt206
			WinSkattMain.Instance.AnyForm.SetField(905005123, 0, 1); // preliminarIBskatt222
			WinSkattMain.Instance.AnyForm.SetField(905005124, 0, 1); // preliminarIBskatt227
			WinSkattMain.Instance.AnyForm.SetField(905005125, 0, 1); // preliminarIBskatt232
			WinSkattMain.Instance.AnyForm.SetField(905005126, 0, 1); // preliminarIBskatt255
			WinSkattMain.Instance.AnyForm.SetField(905005127, 0, 1); // preliminarIBskatt265
			WinSkattMain.Instance.AnyForm.SetField(905005128, 0, 1); // preliminarIBskatt282
			WinSkattMain.Instance.AnyForm.SetField(905005129, 0, 1); // preliminarIBskatt411
			WinSkattMain.Instance.AnyForm.SetField(905005130, 0, 1); // preliminarIBskatt413
			WinSkattMain.Instance.AnyForm.SetField(905005131, 0, 1); // preliminarIBskatt414
			// The same summaFyllnadsinbetalningar value is stored twice, in 905005023 and
			// 905010051; the Kompletteringsbetalning text block reads the 905010051 copy.
			WinSkattMain.Instance.AnyForm.SetField(905010051, utdata.summaFyllnadsinbetalningar, 1); // summaFyllnadsinbetalningar

			// Textfält
			Aktiebolag_Bolagsskatt.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(905005118, 1));
			// Display step: each text block is filled from a field already written above and
			// formatted by WinSkattForm.FormatInput, so this must follow those writes.
			// Summa_skatter shows slutligSkatt (905005018), and Skatteavdrag shows 905000015,
			// which is the preliminarSkatt input, not a computed value.
			Aktiebolag_Avkastningsskatt.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(905005011, 1));
			Aktiebolag_Moms.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(905005012, 1));
			Aktiebolag_Loneskatt.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(905005041, 1));
			Aktiebolag_Fastighetsskatt.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(905005010, 1));
			Aktiebolag_Summa_skatter.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(905005018, 1));
			Aktiebolag_Skatteavdrag.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(905000015, 1));
			Aktiebolag_Kompletteringsbetalning.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(905010051, 1));
			// This method never writes 905000102, so the forseningsAvgift shown here is whatever
			// form 905 held before the run.
			Aktiebolag_Forseningsavgift.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(905000102, 1));
			Aktiebolag_overskjutandeskatt.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(905005020, 1));
			// The interest passes through CTMath.AbsValue, so a stored -250 and a stored 250 both
			// reach FormatInput as 250. This line and the next pass an extra true to FormatInput
			// that the other blocks do not.
			Aktiebolag_Ranta.Text = WinSkattForm.FormatInput(CTMath.AbsValue(WinSkattMain.Instance.AnyForm.GetField(905000019, 1)), true);
			Aktiebolag_ATT_fa_betala.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(905005022, 1), true);

			// Textfält blockeras
			Overskjutande_KvarSkatt.Text = FormatString.DoubleToBool(WinSkattMain.Instance.AnyForm.GetField(905005024, 1)) ? "Kvarskatt" : "Överskjutande skatt";
			// DoubleToBool turns the stored 1 or 0 flags, written from utdata.kvarSkatt and
			// utdata.attBetala, back into booleans to choose the label text.
			AttFa_AttBetalaBlock.Text = FormatString.DoubleToBool(WinSkattMain.Instance.AnyForm.GetField(905005026, 1)) ? "Att betala" : "Att återfå";

			// eventuell utskriftinformation
			Aktiebolag_Kommentarer.Document.Blocks.Clear();
			// The comment box is cleared before a single paragraph holding the text of 905005140
			// is added, so repeated calls do not stack paragraphs. This method never writes
			// 905005140 or 905005139, so both the text and the Visa_pa_utskrift check state come
			// from values stored earlier.
			Aktiebolag_Kommentarer.Document.Blocks.Add(new System.Windows.Documents.Paragraph(new System.Windows.Documents.Run(WinSkattMain.Instance.AnyForm.GetXField(905005140, 1))));
			Aktiebolag_Visa_pa_utskrift.IsChecked = FormatString.DoubleToBool(WinSkattMain.Instance.AnyForm.GetField(905005139, 1));
			// Manuellt is checked only for exactly 1 and Auto only for exactly 0, so any other
			// stored value leaves both unchecked. This method writes 905000026 only when form 905
			// is first created, and then writes 0.
			Aktiebolag_Manuellt.IsChecked = WinSkattMain.Instance.AnyForm.GetField(905000026, 1) == 1 ? true : false;
			Aktiebolag_Auto.IsChecked = WinSkattMain.Instance.AnyForm.GetField(905000026, 1) == 0 ? true : false;
			// Aktiebolag_Ranta is disabled when 935005112 is exactly 1, the same flag that set
			// 905000099 during the import.
			Aktiebolag_Ranta.IsEnabled = WinSkattMain.Instance.AnyForm.GetField(935005112, 1) == 1 ? false : true;

			// Rekommendation från minidekl
			string chooseInk = WinSkattMain.Instance.AnyForm.GetXField(905010003, 1);
			// Combo-box sync: the stored text is compared with each item's Content.ToString(), and
			// the first equal item is selected, the break ending the search. Every item must be a
			// ComboBoxItem with non-null Content, since the cast throws InvalidCastException for
			// other item types.
			bool itIsSet = false;
			for (int i = 0; i < this.ABChooseBilaga.Items.Count; i++)
			{
				// The == comparison is ordinal and case-sensitive, so texts that differ only in
				// letter case or spacing do not match.
				if (chooseInk == ((ComboBoxItem)this.ABChooseBilaga.Items[i]).Content.ToString())
				{
					this.ABChooseBilaga.SelectedIndex = i;
					itIsSet = true;
					break;
				}
			}

			// it is not set take first
			if (!itIsSet && this.ABChooseBilaga.Items.Count > 0)
			{
				// With no match the first item is selected, and an empty list leaves SelectedIndex
				// as it was.
				this.ABChooseBilaga.SelectedIndex = 0;
			}

			// update
			WinSkattMain.Instance.AnyForm.SetField(935000007, WinSkattMain.Instance.AnyForm.GetField(905000001, 1), 1); // underlagBolagsSkatt
			// Mirror step: the inputs of form 905, as updated by Compute and the write-backs
			// above, are copied into their form 935 partners, reversing the import pairs. It runs
			// for every aChoice, including 2, so with aChoice 2 form 935 is overwritten from form
			// 905 rather than the other way round.
			WinSkattMain.Instance.AnyForm.SetField(935000015, WinSkattMain.Instance.AnyForm.GetField(905000002, 1), 1); // underlagAvkastningsSkatt
			WinSkattMain.Instance.AnyForm.SetField(935000017, WinSkattMain.Instance.AnyForm.GetField(905000003, 1), 1); // underlagAvkastningsSkatt150
			WinSkattMain.Instance.AnyForm.SetField(935000018, WinSkattMain.Instance.AnyForm.GetField(905000009, 1), 1); // UBmoms
			WinSkattMain.Instance.AnyForm.SetField(935000019, WinSkattMain.Instance.AnyForm.GetField(905000010, 1), 1); // IBmoms
			WinSkattMain.Instance.AnyForm.SetField(935000034, WinSkattMain.Instance.AnyForm.GetField(905000020, 1), 1); // underlagPensionsKostnader2426
			WinSkattMain.Instance.AnyForm.SetField(935000002, WinSkattMain.Instance.AnyForm.GetField(905000040, 1), 1); // smahusFullAvgift
			WinSkattMain.Instance.AnyForm.SetField(935000009, WinSkattMain.Instance.AnyForm.GetField(905000041, 1), 1); // smahusHalvAvgift
			WinSkattMain.Instance.AnyForm.SetField(935000003, WinSkattMain.Instance.AnyForm.GetField(905000042, 1), 1); // tomtSmaHusUnderUppforande
			WinSkattMain.Instance.AnyForm.SetField(935000014, WinSkattMain.Instance.AnyForm.GetField(905000049, 1), 1); // tomtHyreshusUnderUppforande
			WinSkattMain.Instance.AnyForm.SetField(935000004, WinSkattMain.Instance.AnyForm.GetField(905000043, 1), 1); // hyreshusFullaAvgift
			WinSkattMain.Instance.AnyForm.SetField(935000005, WinSkattMain.Instance.AnyForm.GetField(905000044, 1), 1); // hyreshusHalvAvgift
			WinSkattMain.Instance.AnyForm.SetField(935000016, WinSkattMain.Instance.AnyForm.GetField(905000045, 1), 1); // lokalerNy
			WinSkattMain.Instance.AnyForm.SetField(935000006, WinSkattMain.Instance.AnyForm.GetField(905000046, 1), 1); // inustriNy
			WinSkattMain.Instance.AnyForm.SetField(935000008, WinSkattMain.Instance.AnyForm.GetField(905000047, 1), 1); // vattenkraftNy
			WinSkattMain.Instance.AnyForm.SetField(935000012, WinSkattMain.Instance.AnyForm.GetField(905000048, 1), 1); // vindkraftverNy
			// 905000099 is copied as stored. After the write-back it is always 1 or 0, so
			// 935005112 ends up 1 or 0, and the complementary 935005111 set at creation is not
			// touched here.
			WinSkattMain.Instance.AnyForm.SetField(935005112, WinSkattMain.Instance.AnyForm.GetField(905000099, 1), 1); // autoberakning
			// These date fields are read as text with GetXField and passed to SetField, matching
			// how the import read them from form 935.
			WinSkattMain.Instance.AnyForm.SetField(935005001, WinSkattMain.Instance.AnyForm.GetXField(905000110, 1), 1); // kiRantaBasrantaDatum
			WinSkattMain.Instance.AnyForm.SetField(935005002, WinSkattMain.Instance.AnyForm.GetField(905000096, 1), 1); // kiRantaBasRanta
			WinSkattMain.Instance.AnyForm.SetField(935005003, WinSkattMain.Instance.AnyForm.GetXField(905000111, 1), 1); // kiRantaBasrantaDatumAndrat
			WinSkattMain.Instance.AnyForm.SetField(935005004, WinSkattMain.Instance.AnyForm.GetField(905000097, 1), 1); // kiRantaBasRantaAndrat
			WinSkattMain.Instance.AnyForm.SetField(935005005, WinSkattMain.Instance.AnyForm.GetXField(905000112, 1), 1); // kiRantaBeslutsdatum
			WinSkattMain.Instance.AnyForm.SetField(935005006, WinSkattMain.Instance.AnyForm.GetXField(905000113, 1), 1); // kiRantaBetalningsdatum
			WinSkattMain.Instance.AnyForm.SetField(935005007, WinSkattMain.Instance.AnyForm.GetField(905000098, 1), 1); // kiRantaBeraknad
			// Same typeOfdebitering split as the import, with the same out-of-order last pair
			// (905000131 to 935010021) in the Debitering2012 block. A value therefore survives a
			// round trip only while typeOfdebitering stays the same.
			if (typeOfdebitering == DebiteringsForteckning.Debitering2012)
			{
				WinSkattMain.Instance.AnyForm.SetField(935010020, WinSkattMain.Instance.AnyForm.GetField(905000114, 1), 1);
				WinSkattMain.Instance.AnyForm.SetField(935010022, WinSkattMain.Instance.AnyForm.GetField(905000115, 1), 1);
				WinSkattMain.Instance.AnyForm.SetField(935010023, WinSkattMain.Instance.AnyForm.GetField(905000116, 1), 1);
				WinSkattMain.Instance.AnyForm.SetField(935010024, WinSkattMain.Instance.AnyForm.GetField(905000117, 1), 1);
				WinSkattMain.Instance.AnyForm.SetField(935010025, WinSkattMain.Instance.AnyForm.GetField(905000118, 1), 1);
				WinSkattMain.Instance.AnyForm.SetField(935010026, WinSkattMain.Instance.AnyForm.GetField(905000119, 1), 1);
				WinSkattMain.Instance.AnyForm.SetField(935010027, WinSkattMain.Instance.AnyForm.GetField(905000120, 1), 1);
				WinSkattMain.Instance.AnyForm.SetField(935010028, WinSkattMain.Instance.AnyForm.GetField(905000121, 1), 1);
				WinSkattMain.Instance.AnyForm.SetField(935010029, WinSkattMain.Instance.AnyForm.GetField(905000122, 1), 1);
				WinSkattMain.Instance.AnyForm.SetField(935010030, WinSkattMain.Instance.AnyForm.GetField(905000123, 1), 1);
				WinSkattMain.Instance.AnyForm.SetField(935010031, WinSkattMain.Instance.AnyForm.GetField(905000124, 1), 1);
				WinSkattMain.Instance.AnyForm.SetField(935010032, WinSkattMain.Instance.AnyForm.GetField(905000125, 1), 1);
				WinSkattMain.Instance.AnyForm.SetField(935010033, WinSkattMain.Instance.AnyForm.GetField(905000126, 1), 1);
				WinSkattMain.Instance.AnyForm.SetField(935010034, WinSkattMain.Instance.AnyForm.GetField(905000127, 1), 1);
				WinSkattMain.Instance.AnyForm.SetField(935010035, WinSkattMain.Instance.AnyForm.GetField(905000128, 1), 1);
				WinSkattMain.Instance.AnyForm.SetField(935010036, WinSkattMain.Instance.AnyForm.GetField(905000129, 1), 1);
				WinSkattMain.Instance.AnyForm.SetField(935010037, WinSkattMain.Instance.AnyForm.GetField(905000130, 1), 1);
				WinSkattMain.Instance.AnyForm.SetField(935010021, WinSkattMain.Instance.AnyForm.GetField(905000131, 1), 1);
			}
			else
			{
				WinSkattMain.Instance.AnyForm.SetField(935010001, WinSkattMain.Instance.AnyForm.GetField(905000114, 1), 1); // utlSummaskatt
				WinSkattMain.Instance.AnyForm.SetField(935010002, WinSkattMain.Instance.AnyForm.GetField(905000115, 1), 1); // utlStInkSkatt
				WinSkattMain.Instance.AnyForm.SetField(935010003, WinSkattMain.Instance.AnyForm.GetField(905000116, 1), 1); // utlAvkastningsSkatt
				WinSkattMain.Instance.AnyForm.SetField(935010004, WinSkattMain.Instance.AnyForm.GetField(905000117, 1), 1); // utlSummaStInkSkatt
				WinSkattMain.Instance.AnyForm.SetField(935010005, WinSkattMain.Instance.AnyForm.GetField(905000118, 1), 1); // utlInkomst
				WinSkattMain.Instance.AnyForm.SetField(935010006, WinSkattMain.Instance.AnyForm.GetField(905000119, 1), 1); // utlTotInkomstForeAvdrag
				WinSkattMain.Instance.AnyForm.SetField(935010007, WinSkattMain.Instance.AnyForm.GetField(905000120, 1), 1); // utlSummaSparrbelopp
				WinSkattMain.Instance.AnyForm.SetField(935010008, WinSkattMain.Instance.AnyForm.GetField(905000121, 1), 1); // utlSkattAltSparrBelopp
				WinSkattMain.Instance.AnyForm.SetField(935010009, WinSkattMain.Instance.AnyForm.GetField(905000122, 1), 1); // utlSvenskSkattForeAvdrag
				WinSkattMain.Instance.AnyForm.SetField(935010010, WinSkattMain.Instance.AnyForm.GetField(905000123, 1), 1); // utlSvenskSkattEfterAvdrag
				WinSkattMain.Instance.AnyForm.SetField(935010011, WinSkattMain.Instance.AnyForm.GetField(905000124, 1), 1); // utlAvgarSkatteminskning
				WinSkattMain.Instance.AnyForm.SetField(935010012, WinSkattMain.Instance.AnyForm.GetField(905000125, 1), 1); // utlAterstar
				WinSkattMain.Instance.AnyForm.SetField(935010013, WinSkattMain.Instance.AnyForm.GetField(905000126, 1), 1); // utlSkatt
				WinSkattMain.Instance.AnyForm.SetField(935010014, WinSkattMain.Instance.AnyForm.GetField(905000127, 1), 1); // utlSkattCarryForward
				WinSkattMain.Instance.AnyForm.SetField(935010015, WinSkattMain.Instance.AnyForm.GetField(905000128, 1), 1); // utlSkattInkomstAr
				WinSkattMain.Instance.AnyForm.SetField(935010016, WinSkattMain.Instance.AnyForm.GetField(905000129, 1), 1); // utlSkatteminskningCarryForward
				WinSkattMain.Instance.AnyForm.SetField(935010017, WinSkattMain.Instance.AnyForm.GetField(905000130, 1), 1); // utlSvenskSkattEfterAvrakning
				WinSkattMain.Instance.AnyForm.SetField(935010018, WinSkattMain.Instance.AnyForm.GetField(905000131, 1), 1); // utlManuellInmatning
			}

			WinSkattMain.Instance.AnyForm.SetField(935015022, WinSkattMain.Instance.AnyForm.GetField(905000016, 1), 1); // betalatSenastFeb10
			WinSkattMain.Instance.AnyForm.SetField(935015023, WinSkattMain.Instance.AnyForm.GetField(905000017, 1), 1); // betalatSenastMaj3
			WinSkattMain.Instance.AnyForm.SetField(935015028, WinSkattMain.Instance.AnyForm.GetField(905010050, 1), 1); // saldoPaSkattekonto
			// As in the import, 905000015 goes back to 935020014 only outside Debitering2012.
			if (typeOfdebitering != DebiteringsForteckning.Debitering2012)
			{
				WinSkattMain.Instance.AnyForm.SetField(935020014, WinSkattMain.Instance.AnyForm.GetField(905000015, 1), 1); // innestaendeSkatt
			}

			// Frikoppla, så vid omräkning utan att ändra nåt annat kommer beräkningen ändå göras rätt!
			skatt = null;
			// Nothing below uses this run's objects; the refresh calls that follow work only from
			// the stored form fields.
			utdata = null;
			indata = null;

			// aktualisera kommentarerna
			string ink = WinSkattMain.Instance.AnyForm.GetXField(905010003, 1);
			// The active form is refreshed only when it exists, is number 846, and the text in
			// 905010003 does not contain INK2. The && order means Contains runs only after the
			// first two checks pass, and it then needs a non-null string. PreProcessForm runs
			// before UpdateCtrls, and both follow every field write above, so they see this run's
			// stored results.
			if (WinSkattMain.Instance.ActiveForm != null && WinSkattMain.Instance.ActiveForm.FormNo == 846 && !(ink.Contains("INK2")))
			{
				WinSkattMain.Instance.ActiveForm.PreProcessForm();
				WinSkattMain.Instance.ActiveForm.UpdateCtrls();
			}

			// UpdateActive4318 runs on every call, whether or not the form 846 refresh happened,
			// and last, after all stored fields are final.
			this.UpdateActive4318();
		}
	}
}
