/*
 * Holds one record made of text values, two flags, a long number and a TableModel of six typed
 * tables, and turns it into and back from a flat list of objects for saving. The constructor sets
 * every value empty and builds the six tables through InitSelvatoTables. GetAsSaveList writes the
 * values in a fixed order between "~<~" and "~>~" markers, with the tables as one nested list.
 * FromSaveList reads them back by position, so both methods must name the same members in the same
 * order. Number-like values are kept as strings and are not checked here.
 */
namespace WinSkattSelvato
{
	using System;
	using CoreTableModel;
	using CoreFileSerializer;
	using System.Collections.Generic;

	public class ForetagSELVATO
	{
		/// <summary>
		/// Every text field starts as an empty string, so getters return null only after a caller
		/// or FromSaveList assigns null.
		/// </summary>
		private string namn = "";
		private string orgNr = "";
		private string kopDatumAktier = "";
		private string kopArAntalAktier = "";
		private string kopArAntalAktierTotalt = "";
		private string anskaffningskostnad = "";
		private string regel = "";
		private string kommentar = "";
		private bool manuellIngang = false;
		private string manuellIngangInkomstAr = "";
		private string manuellIngangDittAntalAktier = "";
		private string manuellIngangTotaltAntalAktier = "";
		private string manuellIngangOmkostnadsbelopp = "";
		private string manuellIngangUtdelningsutrymme = "";
		private string manuellIngangSkillnadsbelopp = "";
		private string antalAktierNu = "";
		/// <summary>
		/// Backs the Substansunderlag property; the field and property names differ, and both save
		/// methods reach it only through that property.
		/// </summary>
		private string varde901231 = "";
		private string alternativtFVarde = "";
		private string kapUnderlagForeKorr = "";
		/// <summary>
		/// Has no initializer, so it starts false by default; the constructor sets it false again
		/// through IsActiveftg.
		/// </summary>
		private bool isActiveftg;
		/// <summary>
		/// Null until the constructor assigns a new TableModel; FromSaveList swaps it for another
		/// instance.
		/// </summary>
		private TableModel tableModel;
		private long multNo;

		/// <summary>
		/// Leaves a usable empty record: all text values empty, both flags false, MultNo zero and a
		/// TableModel holding six empty tables, so GetAsSaveList can run on a new instance at once.
		/// </summary>
		public ForetagSELVATO()
		{
			Namn = "";
			OrgNr = "";
			KopDatumAktier = "";
			KopArAntalAktier = "";
			KopArAntalAktierTotalt = "";
			Anskaffningskostnad = "";
			Regel = "";
			Kommentar = "";
			ManuellIngang = false;
			ManuellIngangInkomstAr = "";
			ManuellIngangDittAntalAktier = "";
			ManuellIngangTotaltAntalAktier = "";
			ManuellIngangOmkostnadsbelopp = "";
			ManuellIngangUtdelningsutrymme = "";
			ManuellIngangSkillnadsbelopp = "";
			Substansunderlag = "";
			AlternativtFVarde = "";
			KapUnderlagForeKorr = "";
			IsActiveftg = false;
			MultNo = 0;
			AntalAktierNu = "";
			TableModel = new TableModel();
			// Tables go onto the TableModel assigned just above; running this before that
			// assignment would pass null and fail on the first CreateTable call.
			InitSelvatoTables(TableModel);
		}

		public List<Object> GetAsSaveList()
		{
			// Returns 24 entries: the "~<~" marker, 21 values, the nested list from
			// TableModel.GetAsSaveList and the "~>~" marker. Flags become strings through
			// BoolToString and MultNo through ToString, so every value entry is a string except
			// the nested list.
			return new List<object>()
			{
				"~<~",
				Namn,
				OrgNr,
				KopDatumAktier,
				KopArAntalAktier,
				KopArAntalAktierTotalt,
				Anskaffningskostnad,
				Regel,
				Kommentar,
				FileSerializer.Constants.BoolToString(ManuellIngang),
				ManuellIngangInkomstAr,
				ManuellIngangDittAntalAktier,
				ManuellIngangTotaltAntalAktier,
				ManuellIngangOmkostnadsbelopp,
				ManuellIngangUtdelningsutrymme,
				ManuellIngangSkillnadsbelopp,
				Substansunderlag,
				AlternativtFVarde,
				KapUnderlagForeKorr,
				FileSerializer.Constants.BoolToString(IsActiveftg),
				MultNo.ToString(),
				AntalAktierNu,
				TableModel.GetAsSaveList(),
				"~>~"
			};
		}

		/// <summary>
		/// Reads 21 values and then the table list by position, starting at index 0 with Namn, so
		/// the list passed in must begin at the first value and not at the "~&lt;~" marker that
		/// GetAsSaveList puts first. Each (string) cast throws InvalidCastException for an entry
		/// that is neither a string nor null, and a list that is too short throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public void FromSaveList(List<Object> saveList)
		{
			int index = 0;
			Namn = (string)saveList[index++];
			OrgNr = (string)saveList[index++];
			KopDatumAktier = (string)saveList[index++];
			KopArAntalAktier = (string)saveList[index++];
			KopArAntalAktierTotalt = (string)saveList[index++];
			Anskaffningskostnad = (string)saveList[index++];
			Regel = (string)saveList[index++];
			Kommentar = (string)saveList[index++];
			ManuellIngang = FileSerializer.Constants.StringToBool((string)saveList[index++]);
			ManuellIngangInkomstAr = (string)saveList[index++];
			ManuellIngangDittAntalAktier = (string)saveList[index++];
			ManuellIngangTotaltAntalAktier = (string)saveList[index++];
			ManuellIngangOmkostnadsbelopp = (string)saveList[index++];
			ManuellIngangUtdelningsutrymme = (string)saveList[index++];
			ManuellIngangSkillnadsbelopp = (string)saveList[index++];
			Substansunderlag = (string)saveList[index++];
			AlternativtFVarde = (string)saveList[index++];
			KapUnderlagForeKorr = (string)saveList[index++];
			IsActiveftg = FileSerializer.Constants.StringToBool((string)saveList[index++]);
			// long.Parse throws FormatException for text that is not a whole number; the text was
			// written by MultNo.ToString, so a saved -7 comes back as -7.
			MultNo = long.Parse((string)saveList[index++]);
			AntalAktierNu = (string)saveList[index++];
			// A fresh TableModel replaces the one the constructor built, so tables come only from
			// the saved list and are not initialised again by InitSelvatoTables.
			TableModel = new TableModel();
			// Index 21 holds the nested table list; the 'as' cast gives null instead of throwing
			// when that entry is not a List<Object>.
			TableModel.FromSaveList(saveList[index++] as List<Object>);
		}

		/// <summary>
		/// Creates six tables on the model passed in rather than on the TableModel property, each
		/// with an int Rad column first. Header names and value types pair up by position, so each
		/// pair of arrays must have the same length: SelvatoUtdelningsBerakning has 28 of each, and
		/// InkAr and AnvandRegel are its only string columns.
		/// </summary>
		public void InitSelvatoTables(TableModel tableModel)
		{
			string[] headerNames = null;
			Object[] valueTypes = null;

			// SelvatoForandringsTable 
			headerNames = new string[] { "Rad", "Händelse", "Datum", "Antal", "Aktienr", "Omkostnadsbelopp", "Skillnadsbelopp", "UniqueID" };
			valueTypes = new Object[] { typeof(int), typeof(string), typeof(string), typeof(double), typeof(string), typeof(double), typeof(double), typeof(int) };
			tableModel.CreateTable("SelvatoForandring", headerNames, valueTypes);

			// SelvatoUttagenUtdelningsTable 
			headerNames = new string[] { "Rad", "InkomstAr", "DatumUtdelning", "MittUtdelningsbelopp", "UniqueID" };
			valueTypes = new Object[] { typeof(int), typeof(string), typeof(string), typeof(double), typeof(int) };
			tableModel.CreateTable("SelvatoUttagenUtdelning", headerNames, valueTypes);

			// SelvatoLoneunderlagTable 
			headerNames = new string[] { "Rad", "InkomstAr", "FtgLönebaseradeUtrymme", "MittLönebaseradeUtrymme" };
			// The three columns after Rad are typed string here, so this table holds its values as
			// text, unlike the double columns used in the other tables.
			valueTypes = new Object[] { typeof(int), typeof(string), typeof(string), typeof(string) };
			tableModel.CreateTable("SelvatoLoneunderlag", headerNames, valueTypes);

			// SelvatoIndexUppraknatTable 
			headerNames = new string[] { "Rad", "AnskAr", "Anskaffningsutgift", "Index", "OmraknatOmkostnadsbelopp", "VaravSkillnadsbeloppet" };
			valueTypes = new Object[] { typeof(int), typeof(string), typeof(double), typeof(double), typeof(double), typeof(double) };
			tableModel.CreateTable("SelvatoIndexUppraknat", headerNames, valueTypes);

			// SelvatoUtdelningsBerakningTable 
			headerNames = new string[] { "Rad", "InkAr", "SparUtdFGAr", "AnskKostnad", "Underlag", "UpprakProc", "UpprakSparUtd", "AretsGransbelopp", "UttagenUtd",
			"UtdForeFsg", "UtnyttjatSparat", "KvarUtdUtrymme", "TillkommAvgarEfterBer", "SchablonFordela", "SchablonRegelEjTillaten", "SchablonAntalAktier",
			"SchablonTotAntalAktier", "SchablonAretsGransBel", "HuvudSubVarde", "HuvudSkillnads", "HuvudMinAndelEK1993", "HuvudUpprProc", "HuvudUpprBelopp",
			"HuvudLoneUtrymme", "HuvudAretsGransbelopp", "AnvandRegel", "TillkommAvgarForeBer", "UtdelningForeKop"};
			valueTypes = new Object[] { typeof(int), typeof(string), typeof(double), typeof(double), typeof(double), typeof(double), typeof(double), typeof(double),
			typeof(double), typeof(double), typeof(double), typeof(double), typeof(double), typeof(double), typeof(double), typeof(double), typeof(double),
			typeof(double), typeof(double), typeof(double), typeof(double), typeof(double), typeof(double), typeof(double), typeof(double), typeof(string),
		typeof(double), typeof(double)};
			tableModel.CreateTable("SelvatoUtdelningsBerakning", headerNames, valueTypes);

			// SelvatoBesk93Table 
			headerNames = new string[] { "Rad", "InkomstAr", "KapitalUnderlag", "Korrigering", "MittAntalAktier", "TotaltAntalAktier", "MinAndel" };
			valueTypes = new Object[] { typeof(int), typeof(string), typeof(double), typeof(double), typeof(double), typeof(double), typeof(double) };
			tableModel.CreateTable("SelvatoBesk93", headerNames, valueTypes);
		}

		public string Namn
		{
			get { return namn; }
			set { namn = value; }
		}

		public string OrgNr
		{
			get { return orgNr; }
			set { orgNr = value; }
		}

		public string KopDatumAktier
		{
			get { return kopDatumAktier; }
			set { kopDatumAktier = value; }
		}

		public string KopArAntalAktier
		{
			get { return kopArAntalAktier; }
			set { kopArAntalAktier = value; }
		}

		public string KopArAntalAktierTotalt
		{
			get { return kopArAntalAktierTotalt; }
			set { kopArAntalAktierTotalt = value; }
		}

		public string Anskaffningskostnad
		{
			get { return anskaffningskostnad; }
			set { anskaffningskostnad = value; }
		}

		public string Regel
		{
			get { return regel; }
			set { regel = value; }
		}

		public string Kommentar
		{
			get { return kommentar; }
			set { kommentar = value; }
		}

		/// <summary>
		/// Saved through FileSerializer.Constants.BoolToString and restored with StringToBool,
		/// while the text values are stored as they are.
		/// </summary>
		public bool ManuellIngang
		{
			get { return manuellIngang; }
			set { manuellIngang = value; }
		}

		public string ManuellIngangInkomstAr
		{
			get { return manuellIngangInkomstAr; }
			set { manuellIngangInkomstAr = value; }
		}

		public string ManuellIngangDittAntalAktier
		{
			get { return manuellIngangDittAntalAktier; }
			set { manuellIngangDittAntalAktier = value; }
		}

		public string ManuellIngangTotaltAntalAktier
		{
			get { return manuellIngangTotaltAntalAktier; }
			set { manuellIngangTotaltAntalAktier = value; }
		}

		public string ManuellIngangOmkostnadsbelopp
		{
			get { return manuellIngangOmkostnadsbelopp; }
			set { manuellIngangOmkostnadsbelopp = value; }
		}

		public string ManuellIngangUtdelningsutrymme
		{
			get { return manuellIngangUtdelningsutrymme; }
			set { manuellIngangUtdelningsutrymme = value; }
		}

		public string ManuellIngangSkillnadsbelopp
		{
			get { return manuellIngangSkillnadsbelopp; }
			set { manuellIngangSkillnadsbelopp = value; }
		}

		/// <summary>
		/// Stored in the field varde901231 and read by FromSaveList at index 15, right after
		/// ManuellIngangSkillnadsbelopp.
		/// </summary>
		public string Substansunderlag
		{
			get { return varde901231; }
			set { varde901231 = value; }
		}

		public string AlternativtFVarde
		{
			get { return alternativtFVarde; }
			set { alternativtFVarde = value; }
		}

		public string KapUnderlagForeKorr
		{
			get { return kapUnderlagForeKorr; }
			set { kapUnderlagForeKorr = value; }
		}

		public bool IsActiveftg
		{
			get { return isActiveftg; }
			set { isActiveftg = value; }
		}

		/// <summary>
		/// Assigning a new model drops every existing table row; FromSaveList uses this setter to
		/// install the loaded tables.
		/// </summary>
		public TableModel TableModel
		{
			get { return tableModel; }
			set { tableModel = value; }
		}

		/// <summary>
		/// Goes through its decimal string when saved and loaded, for example 42 is written as "42"
		/// and parsed back to 42.
		/// </summary>
		public long MultNo
		{
			get { return multNo; }
			set { multNo = value; }
		}

		public string AntalAktierNu
		{
			get { return antalAktierNu; }
			set { antalAktierNu = value; }
		}
	}
}
