/*
 * Holds basic identity, address and contact details plus backup settings, and moves them in and
 * out of a flat list of "name=value" strings. The constructor calls ResetBasInfo to fill in
 * defaults. SetBasInfoFromImport applies one tagged import value at a time through the public
 * properties. GetAsSaveList writes the fields between start and end markers. FromSaveList reads
 * them back through GetValueByName and overwrites only the fields whose names it finds.
 */
using System;
using System.Collections.Generic;
using static CoreFileSerializer.FileSerializer;

namespace CoreInfo
{
	[Serializable]
	public class BasInfo
	{
		/// <summary>
		/// Text fields for identity, address and contact details; ResetBasInfo sets each to an
		/// empty string.
		/// </summary>
		private string _personNo;
		private string _name;
		private string _cOadress;
		private string _streetAdress;
		private string _zipCode;
		private string _city;
		private string _telephoneNo;
		private string _telephoneNoArb;
		private string _customNo;
		private string _comments;
		private string _country;
		private string _sate;
		private string _signatory;
		/// <summary>
		/// Held as doubles. GetAsSaveList writes them with ToString and FromSaveList reads them
		/// with double.Parse, and both use the current culture.
		/// </summary>
		private double _noAdressFormat;
		private double _civilstand;
		private double _dodsAr;
		private bool _isKoncern;
		private bool _isModerforetag;
		private bool _isDotterforetag;

		//BACKUP
		private int _internBackupNoOfCopies;
		private bool _internBackupLopande;
		private bool _checkBoxInternCopy;
		private bool _checkBoxInternExit;

		/// <summary>
		/// After a reset, both copy counts start at 1, while the two scheduled intervals start at
		/// 0.
		/// </summary>
		private int _externBackupNoOfCopies;
		private bool _externBackupLopande;
		private bool _checkBoxExternCopy;
		private bool _checkBoxExternExit;

		private bool _checkBoxUSBCopy;
		private bool _checkBoxUSBExit;

		/// <summary>
		/// The time ranges and schedule intervals are plain integers; nothing in this class
		/// interprets their units.
		/// </summary>
		private int _timeRangeIntern;
		private int _timeRangeExtern;
		private int _scheduledBackupIntervalIntern;
		private int _scheduledBackupIntervalExtern;
		//END BACKUP
		private string _programVersion;
		private bool _isOrgNoValid;

		/// <summary>
		/// Saved and restored as plain text, with no path checks in this class.
		/// </summary>
		private string _backupFolderPath;

		/// <summary>
		/// Going through ResetBasInfo means a new instance starts with empty strings rather than
		/// null. The save list can therefore concatenate its text fields directly.
		/// </summary>
		public BasInfo()
		{
			ResetBasInfo();
		}

		/// <summary>
		/// Returns the fields it lists to their starting values: empty strings, zero numbers, false
		/// flags and one copy for each backup copy count. Because it is public, callers can also
		/// use it to clear a live instance.
		/// </summary>
		public void ResetBasInfo()
		{
			_personNo = "";
			_name = "";
			_cOadress = "";
			_streetAdress = "";
			_zipCode = "";
			_city = "";
			_telephoneNo = "";
			_telephoneNoArb = "";
			_customNo = "";
			_comments = "";
			_country = "";
			_sate = "";
			_signatory = "";
			_noAdressFormat = 0;
			_civilstand = 0;
			_dodsAr = 0;
			_isKoncern = false;
			_isModerforetag = false;
			_isDotterforetag = false;

			//BACKUP
			_internBackupNoOfCopies = 1;
			_internBackupLopande = false;
			_checkBoxInternCopy = false;
			_checkBoxInternExit = false;

			_externBackupNoOfCopies = 1;
			_externBackupLopande = false;
			_checkBoxExternCopy = false;
			_checkBoxExternExit = false;

			_scheduledBackupIntervalIntern = 0;
			_scheduledBackupIntervalExtern = 0;

			_checkBoxUSBCopy = false;
			_checkBoxUSBExit = false;
			//END BACKUP

			_programVersion = "";

			_isOrgNoValid = false;

			_backupFolderPath = "";
		}

		/// <summary>
		/// Applies one imported tag/value pair. Matching is an exact, case-sensitive string switch,
		/// and tags not listed fall through without changing anything.
		/// </summary>
		public void SetBasInfoFromImport(string tag, string value)
		{
			// Any exception is swallowed, for example double.Parse rejecting a NoAdressFormat
			// value of "abc". The call then returns with that property unchanged, and the caller
			// gets no signal.
			try
			{
				switch (tag)
				{
					case "BasInfo.Name":
						Name = value;
						break;
					case "BasInfo.PersonNo":
						PersonNo = value;
						break;
					case "BasInfo.CustomNo":
						CustomNo = value;
						break;
					case "BasInfo.COadress":
						COadress = value;
						break;
					case "BasInfo.StreetAdress":
						StreetAdress = value;
						break;
					case "BasInfo.ZipCode":
						ZipCode = value;
						break;
					case "BasInfo.City":
						City = value;
						break;
					case "BasInfo.TelephoneNo":
						TelephoneNo = value;
						break;
					case "BasInfo.TelephoneNoArb":
						TelephoneNoArb = value;
						break;
					case "BasInfo.Comments":
						Comments = value;
						break;
					case "BasInfo.Country":
						Country = value;
						break;
					case "BasInfo.Sate":
						Sate = value;
						break;
					case "BasInfo.NoAdressFormat":
						NoAdressFormat = double.Parse(value);
						break;
					case "BasInfo.Civilstand":
						// This tag writes DodsAr rather than Civilstand: "2" gives 2009, "4" gives
						// 2007, and any other value leaves DodsAr as it was.
						if(value == "2")
							DodsAr = 2009;
						else if(value == "4")
							DodsAr = 2007;
						break;
					// The only tag outside the BasInfo group; its value lands in ProgramVersion.
					case "AppData.ExternalId":
						ProgramVersion = value;
						break;
				}
			}
			catch
			{
			}
		}


		/// <summary>
		/// Builds the persisted form: a "~&lt;~" start marker, one "name=value" string per field
		/// keyed by the private field name, then a "~&gt;~" end marker. For example, a city of
		/// "Malmo" becomes "_city=Malmo". These names must stay in step with FromSaveList, which
		/// looks entries up by the same text.
		/// </summary>
		public List<Object> GetAsSaveList()
		{
			List<Object> saveList = new List<Object>();

			saveList.Add("~<~");

			saveList.Add("_programVersion=" + _programVersion);
			saveList.Add("_personNo=" + _personNo);
			saveList.Add("_name=" + _name);
			saveList.Add("_customNo=" + _customNo);
			saveList.Add("_cOadress=" + _cOadress);
			saveList.Add("_streetAdress=" + _streetAdress);
			saveList.Add("_zipCode=" + _zipCode);
			saveList.Add("_city=" + _city);
			saveList.Add("_telephoneNo=" + _telephoneNo);
			saveList.Add("_telephoneNoArb=" + _telephoneNoArb);
			// Comments is the only string passed through Constants.FixNewlineSigns, both here and
			// again in FromSaveList when read back.
			saveList.Add("_comments=" + Constants.FixNewlineSigns(_comments));
			saveList.Add("_country=" + _country);
			saveList.Add("_sate=" + _sate);
			saveList.Add("_signatory=" + _signatory);
			// ToString uses the current culture, so under a comma-decimal culture 1.5 is written
			// "1,5". Reading it back depends on double.Parse running under the same culture.
			saveList.Add("_noAdressFormat=" + _noAdressFormat.ToString());
			saveList.Add("_civilstand=" + _civilstand.ToString());
			saveList.Add("_dodsAr=" + _dodsAr.ToString());
			saveList.Add("_isKoncern=" + Constants.BoolToString(_isKoncern));
			saveList.Add("_isModerforetag=" + Constants.BoolToString(_isModerforetag));
			saveList.Add("_isDotterforetag=" + Constants.BoolToString(_isDotterforetag));
			//BACKUP
			saveList.Add("_internBackupNoOfCopies=" + _internBackupNoOfCopies.ToString());
			saveList.Add("_internBackupLopande=" + Constants.BoolToString(_internBackupLopande));
			saveList.Add("_checkBoxInternCopy=" + Constants.BoolToString(_checkBoxInternCopy));
			saveList.Add("_checkBoxInternExit=" + Constants.BoolToString(_checkBoxInternExit));

			saveList.Add("_externBackupNoOfCopies=" + _externBackupNoOfCopies.ToString());
			saveList.Add("_externBackupLopande=" + Constants.BoolToString(_externBackupLopande));
			saveList.Add("_checkBoxExternCopy=" + Constants.BoolToString(_checkBoxExternCopy));
			saveList.Add("_checkBoxExternExit=" + Constants.BoolToString(_checkBoxExternExit));

			saveList.Add("_checkBoxUSBCopy=" + Constants.BoolToString(_checkBoxUSBCopy));
			saveList.Add("_checkBoxUSBExit=" + Constants.BoolToString(_checkBoxUSBExit));

			saveList.Add("_timeRangeIntern=" + _timeRangeIntern.ToString());
			saveList.Add("_timeRangeExtern=" + _timeRangeExtern.ToString());
			saveList.Add("_scheduledBackupIntervalIntern=" + _scheduledBackupIntervalIntern.ToString());
			saveList.Add("_scheduledBackupIntervalExtern=" + _scheduledBackupIntervalExtern.ToString());
			//BACKUP

			saveList.Add("_backupFolderPath=" + _backupFolderPath);


			saveList.Add("~>~");

			return saveList;
		}

		/// <summary>
		/// Restores fields from a list produced by GetAsSaveList. Each name is looked up on its
		/// own, so entry order does not matter. A missing name leaves that field at its current
		/// value, which lets a list with fewer entries load over the existing values.
		/// </summary>
		public void FromSaveList(List<Object> saveList)
		{
			string tempString = "";

			tempString = GetValueByName("_programVersion", saveList);
			// A null here means the name was absent. An empty string is a real saved value and is
			// applied.
			if (tempString != null)
				_programVersion = tempString;

			tempString = GetValueByName("_personNo", saveList);
			if (tempString != null)
				_personNo = tempString;

			tempString = GetValueByName("_name", saveList);
			if (tempString != null)
				_name = tempString;

			tempString = GetValueByName("_customNo", saveList);
			if (tempString != null)
				_customNo = tempString;

			tempString = GetValueByName("_cOadress", saveList);
			if (tempString != null)
				_cOadress = tempString;

			tempString = GetValueByName("_streetAdress", saveList);
			if (tempString != null)
				_streetAdress = tempString;

			tempString = GetValueByName("_zipCode", saveList);
			if (tempString != null)
				_zipCode = tempString;

			tempString = GetValueByName("_city", saveList);
			if (tempString != null)
				_city = tempString;

			tempString = GetValueByName("_telephoneNo", saveList);
			if (tempString != null)
				_telephoneNo = tempString;

			tempString = GetValueByName("_telephoneNoArb", saveList);
			if (tempString != null)
				_telephoneNoArb = tempString;

			tempString = GetValueByName("_comments", saveList);
			if (tempString != null)
				_comments = Constants.FixNewlineSigns(tempString);

			tempString = GetValueByName("_country", saveList);
			if (tempString != null)
				_country = tempString;

			tempString = GetValueByName("_sate", saveList);
			if (tempString != null)
				_sate = tempString;

			tempString = GetValueByName("_signatory", saveList);
			if (tempString != null)
				_signatory = tempString;

			// Unlike SetBasInfoFromImport, nothing catches here. A malformed number throws out of
			// the method, leaving fields read before it already updated and those after it
			// untouched.
			tempString = GetValueByName("_noAdressFormat", saveList);
			if (tempString != null)
				_noAdressFormat = double.Parse(tempString);

			tempString = GetValueByName("_civilstand", saveList);
			if (tempString != null)
				_civilstand = double.Parse(tempString);

			tempString = GetValueByName("_dodsAr", saveList);
			if (tempString != null)
				_dodsAr = double.Parse(tempString);

			tempString = GetValueByName("_isKoncern", saveList);
			if (tempString != null)
				_isKoncern = Constants.StringToBool(tempString);

			tempString = GetValueByName("_isModerforetag", saveList);
			if (tempString != null)
				_isModerforetag = Constants.StringToBool(tempString);

			tempString = GetValueByName("_isDotterforetag", saveList);
			if (tempString != null)
				_isDotterforetag = Constants.StringToBool(tempString);
			//BACKUP
			tempString = GetValueByName("_internBackupNoOfCopies", saveList);
			if (tempString != null)
				_internBackupNoOfCopies = int.Parse(tempString);

			tempString = GetValueByName("_internBackupLopande", saveList);
			if (tempString != null)
				_internBackupLopande = Constants.StringToBool(tempString);

			tempString = GetValueByName("_checkBoxInternCopy", saveList);
			if (tempString != null)
				_checkBoxInternCopy = Constants.StringToBool(tempString);

			tempString = GetValueByName("_checkBoxInternExit", saveList);
			if (tempString != null)
				_checkBoxInternExit = Constants.StringToBool(tempString);

			tempString = GetValueByName("_externBackupNoOfCopies", saveList);
			if (tempString != null)
				_externBackupNoOfCopies = int.Parse(tempString);

			tempString = GetValueByName("_externBackupLopande", saveList);
			if (tempString != null)
				_externBackupLopande = Constants.StringToBool(tempString);

			tempString = GetValueByName("_checkBoxExternCopy", saveList);
			if (tempString != null)
				_checkBoxExternCopy = Constants.StringToBool(tempString);

			tempString = GetValueByName("_checkBoxExternExit", saveList);
			if (tempString != null)
				_checkBoxExternExit = Constants.StringToBool(tempString);

			tempString = GetValueByName("_checkBoxUSBCopy", saveList);
			if (tempString != null)
				_checkBoxUSBCopy = Constants.StringToBool(tempString);

			tempString = GetValueByName("_checkBoxUSBExit", saveList);
			if (tempString != null)
				_checkBoxUSBExit = Constants.StringToBool(tempString);

			tempString = GetValueByName("_timeRangeIntern", saveList);
			if (tempString != null)
				_timeRangeIntern = int.Parse(tempString);

			tempString = GetValueByName("_timeRangeExtern", saveList);
			if (tempString != null)
				_timeRangeExtern = int.Parse(tempString);

			tempString = GetValueByName("_scheduledBackupIntervalIntern", saveList);
			if (tempString != null)
				_scheduledBackupIntervalIntern = int.Parse(tempString);

			tempString = GetValueByName("_scheduledBackupIntervalExtern", saveList);
			if (tempString != null)
				_scheduledBackupIntervalExtern = int.Parse(tempString);
			//BACKUP

			tempString = GetValueByName("_backupFolderPath", saveList);
			if (tempString != null)
				_backupFolderPath = tempString;
		}

		/// <summary>
		/// Returns the text after the first '=' of the first string entry whose part before that
		/// '=' equals name, or null when none matches. The value is cut by length rather than
		/// split, so it may itself contain '=': "_comments=a=b" yields "a=b". Non-string entries,
		/// such as nested lists, are skipped.
		/// </summary>
		public static string GetValueByName(string name, List<Object> saveList)
		{
			for (int i = 0; i < saveList.Count; i++)
			{
				if (saveList[i].GetType() == typeof(string))
				{
					string tempName = saveList[i].ToString().Split('=')[0];
					if (tempName == name)
					{
						return saveList[i].ToString().Substring(tempName.Length + 1);
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Finds a string entry by the same name rule as GetValueByName and returns the element
		/// right after it as a list. It returns null if no entry matches or if that next element is
		/// not a List&lt;Object&gt;. The matching entry must not be the last element, or the index
		/// past the end throws.
		/// </summary>
		public static List<Object> GetListByName(string name, List<Object> saveList)
		{
			for (int i = 0; i < saveList.Count; i++)
			{
				if (saveList[i].GetType() == typeof(string))
				{
					string tempName = saveList[i].ToString().Split('=')[0];
					if (tempName == name)
					{
						return saveList[i + 1] as List<Object>;
					}
				}
			}

			return null;
		}




		/// <summary>
		/// Plain pass-through properties with no validation. SetBasInfoFromImport writes through
		/// them, while the save-list methods read and write the fields directly.
		/// </summary>
		public string PersonNo
		{
			get { return _personNo; }
			set { _personNo = value; }
		}
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}
		public string COadress
		{
			get { return _cOadress; }
			set { _cOadress = value; }
		}
		public string StreetAdress
		{
			get { return _streetAdress; }
			set { _streetAdress = value; }
		}
		public string ZipCode
		{
			get { return _zipCode; }
			set { _zipCode = value; }
		}
		public string City
		{
			get { return _city; }
			set { _city = value; }
		}
		public string TelephoneNo
		{
			get { return _telephoneNo; }
			set { _telephoneNo = value; }
		}
		public string TelephoneNoArb
		{
			get { return _telephoneNoArb; }
			set { _telephoneNoArb = value; }
		}
		public string CustomNo
		{
			get { return _customNo; }
			set { _customNo = value; }
		}
		public string Comments
		{
			get { return _comments; }
			set { _comments = value; }
		}
		public string Country
		{
			get { return _country; }
			set { _country = value; }
		}
		public string Sate
		{
			get { return _sate; }
			set { _sate = value; }
		}
		public string Signatory
		{
			get { return _signatory; }
			set { _signatory = value; }
		}
		/// <summary>
		/// The only import tag parsed as a number, so it is the case the catch in
		/// SetBasInfoFromImport covers.
		/// </summary>
		public double NoAdressFormat
		{
			get { return _noAdressFormat; }
			set { _noAdressFormat = value; }
		}
		public double Civilstand
		{
			get { return _civilstand; }
			set { _civilstand = value; }
		}
		/// <summary>
		/// Also set by the "BasInfo.Civilstand" import tag, as traced in SetBasInfoFromImport.
		/// </summary>
		public double DodsAr
		{
			get { return _dodsAr; }
			set { _dodsAr = value; }
		}
		public bool IsKoncern
		{
			get { return _isKoncern; }
			set { _isKoncern = value; }
		}
		public bool IsModerforetag
		{
			get { return _isModerforetag; }
			set { _isModerforetag = value; }
		}
		public bool IsDotterforetag
		{
			get { return _isDotterforetag; }
			set { _isDotterforetag = value; }
		}

		//BACKUP
		public int InternBackupNoOfCopies
		{
			get { return _internBackupNoOfCopies; }
			set { _internBackupNoOfCopies = value; }
		}
		public bool InternBackupLopande
		{
			get { return _internBackupLopande; }
			set { _internBackupLopande = value; }
		}
		public bool CheckBoxInternCopy
		{
			get { return _checkBoxInternCopy; }
			set { _checkBoxInternCopy = value; }
		}
		public bool CheckBoxInternExit
		{
			get { return _checkBoxInternExit; }
			set { _checkBoxInternExit = value; }
		}
		public int ExternBackupNoOfCopies
		{
			get { return _externBackupNoOfCopies; }
			set { _externBackupNoOfCopies = value; }
		}
		public bool ExternBackupLopande
		{
			get { return _externBackupLopande; }
			set { _externBackupLopande = value; }
		}
		public bool CheckBoxExternCopy
		{
			get { return _checkBoxExternCopy; }
			set { _checkBoxExternCopy = value; }
		}
		public bool CheckBoxExternExit
		{
			get { return _checkBoxExternExit; }
			set { _checkBoxExternExit = value; }
		}
		public int TimeRangeIntern
		{
			get { return _timeRangeIntern; }
			set { _timeRangeIntern = value; }
		}
		public int TimeRangeExtern
		{
			get { return _timeRangeExtern; }
			set { _timeRangeExtern = value; }
		}
		public int ScheduledBackupIntervalIntern
		{
			get { return _scheduledBackupIntervalIntern; }
			set { _scheduledBackupIntervalIntern = value; }
		}
		public int ScheduledBackupIntervalExtern
		{
			get { return _scheduledBackupIntervalExtern; }
			set { _scheduledBackupIntervalExtern = value; }
		}
		public bool CheckBoxUSBCopy
		{
			get { return _checkBoxUSBCopy; }
			set { _checkBoxUSBCopy = value; }
		}
		public bool CheckBoxUSBExit
		{
			get { return _checkBoxUSBExit; }
			set { _checkBoxUSBExit = value; }
		}
		//BACKUP

		public string ProgramVersion
		{
			// Filled from the "AppData.ExternalId" import tag, and written as the first entry
			// after the start marker in GetAsSaveList.
			get { return _programVersion; }
			set { _programVersion = value; }
		}

		public bool IsOrgNoValid
		{
			get { return _isOrgNoValid; }
			set { _isOrgNoValid = value; }
		}

		public string BackupFolderPath
		{
			// Written as the last entry before the end marker in GetAsSaveList.
			get { return _backupFolderPath; }
			set { _backupFolderPath = value; }
		}
	}
}
