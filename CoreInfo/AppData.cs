/*
 * Holds per-document application state in a serializable abstract base: status and date strings, a
 * handler, an ordered list of Rakenskapsar entries, and three lists of object[] records. The
 * constructor calls ResetAppData, which sets every field to an empty string or a new list and sets
 * NotWK to true. Imported tag/value pairs reach the same properties through SetAppDataFromImport.
 * RakenAr, FRakenAr, FFRakenAr and StartRakenAr read positions 0, 1, 2 and last of the
 * Rakenskapsar list, and the setters first grow the list so the position exists. Static helpers
 * read and write flat save lists of "name=value" strings.
 */
using System;
using System.Collections.Generic;
using CoreCommonTypes;

namespace CoreInfo
{
    /// <summary>
    /// Because the class is marked [Serializable], whatever is put into the object lists has to be
    /// serializable too for an instance to be serialized.
    /// </summary>
    [Serializable]
    public abstract class AppData
    {
        protected string _status;
		protected string _filNamn;
		protected string _datumPoborjad;
		protected string _datumFardig;
        protected string _datumTillSKM = "";
		/// <summary>
		/// ResetAppData sets this to true, while an import sets it to true only for the text "1".
		/// </summary>
		protected bool _notWK;
        protected string _handlaggare;
        protected string _handlaggareNamn;
        protected string _formMode;

        /// <summary>
        /// The list order matters: index 0 backs RakenAr, index 1 backs FRakenAr, index 2 backs
        /// FFRakenAr and the last entry backs StartRakenAr. New entries get a MyUniqueID one above
        /// the current maximum.
        /// </summary>
        protected List<Rakenskapsar> _rakenArList;

        /// <summary>
        /// Each element is an object[] {formNo, multNo, button name, bool status}. formNo and
        /// multNo are compared through ToString and long.Parse, so any value whose text parses as a
        /// long matches.
        /// </summary>
        protected List <object> _contextButtonStatusList;
        /// <summary>
        /// Each element is an object[] {formNo, multNo, button name, index, bool status}, matched
        /// on the first four slots.
        /// </summary>
        protected List <object> _contextPopupButtonStatusList;
        protected List <string> _quickMessageIgnoreList;
        /// <summary>
        /// Each element is an object[] {name, value}, with both slots strings; AddOrUpdateAppData
        /// keeps names unique.
        /// </summary>
        protected List <object> _appDataList;
        protected List <string> _savedTabItems;
        protected string _lastWorksheet;

        public AppData()
        {
            ResetAppData();
        }

        /// <summary>
        /// The lists are replaced with new instances rather than cleared, so a list reference
        /// obtained earlier through a property keeps its old contents and is no longer linked to
        /// this object.
        /// </summary>
        public void ResetAppData()
        {
            _status = "";
            _filNamn = "";
            _datumPoborjad = "";
            _datumFardig = "";
            _datumTillSKM = "";
            _notWK = true;
            _handlaggare = "";
            _handlaggareNamn = "";
            _formMode= "";
            _rakenArList = new List<Rakenskapsar>();
            _contextButtonStatusList = new List<object>();
            _contextPopupButtonStatusList = new List<object>();
            _appDataList = new List<object>();
            _savedTabItems = new List<string>();
            _quickMessageIgnoreList = new List<string>();
            _lastWorksheet = "";
        }

        /// <summary>
        /// Tags that are not listed are ignored. Any exception raised while converting or setting a
        /// value is swallowed, and the affected property keeps its previous value.
        /// </summary>
        public void SetAppDataFromImport(string tag, string value)
        {
            try
            {
                switch(tag)
                {
                    case "AppData.RakenAr":
                        // When the list is empty, setting RakenAr creates the first entry.
                        RakenAr = value;
                        break;
                    case "AppData.FRakenAr":
                        FRakenAr = value;
                        break;
                    case "AppData.DatumPoborjad":
                        DatumPoborjad = Date.DateWithHyphen(value);
                        break;
                    case "AppData.Status":
                        Status = value;
                        break;
                    case "AppData.Handlaggare":
                        Handlaggare = value;
                        break;
                    case "AppData.FilNamn":
                        FilNamn = value;
                        break;
                    case "AppData.NotWK":
                        // Only the exact text "1" gives true; "true", "01" or an empty string all
                        // give false.
                        NotWK = (value == "1") ? true : false;
                        break;                    
                }
            }
            catch { }
        }

        /// <summary>
        /// Appends the new entry at the end of the list; the four-argument overload assigns its ID.
        /// </summary>
        public void AddRakenAr(string rakenAr)
        {
            AddRakenAr(new Rakenskapsar(rakenAr));
        }

        public void AddRakenAr(Rakenskapsar rakenAr)
        {
            // Passing Count as the index makes Insert append.
            AddRakenAr(rakenAr, _rakenArList.Count);
        }

        public void AddRakenAr(string rakenAr, int index)
        {
            AddRakenAr(new Rakenskapsar(rakenAr), index);
        }

        /// <summary>
        /// Scans for the highest MyUniqueID, gives the entry that value plus one, then inserts it
        /// at index. With IDs 0, 3 and 1 present the new entry gets 4; with an empty list it gets
        /// 0. Any ID the caller set beforehand is overwritten. index must lie between 0 and Count,
        /// as List.Insert requires.
        /// </summary>
        public void AddRakenAr(Rakenskapsar rakenAr, int index)
        {
            int addId = -1;
            for (int i = 0; i < _rakenArList.Count; i++)
            {
                if (_rakenArList[i].MyUniqueID > addId)
                {
                    addId = _rakenArList[i].MyUniqueID;
                }
            }
            rakenAr.MyUniqueID = addId + 1;

            _rakenArList.Insert(index, rakenAr);
        }

        /// <summary>
        /// Appends an entry with an empty Intervall and the next free ID. The RakenAr and FRakenAr
        /// setters call it so that the list position they write to exists.
        /// </summary>
        private void InternalAddRakenAr()
        {
            Rakenskapsar addRAr = new Rakenskapsar();
            int addId = -1;
            for (int i = 0; i < _rakenArList.Count; i++)
            {
                if (_rakenArList[i].MyUniqueID > addId)
                {
                    addId = _rakenArList[i].MyUniqueID;
                }
            }
            addRAr.MyUniqueID = addId + 1;
            _rakenArList.Insert(_rakenArList.Count, addRAr);
        }

        /// <summary>
        /// Assigns the next free ID without adding the entry to the list. Two calls made before
        /// either entry is inserted return the same ID.
        /// </summary>
        public void UpdateMyUniqueID(Rakenskapsar rakenAr)
        {
            int addId = -1;
            for (int i = 0; i < _rakenArList.Count; i++)
            {
                if (_rakenArList[i].MyUniqueID > addId)
                {
                    addId = _rakenArList[i].MyUniqueID;
                }
            }
            rakenAr.MyUniqueID = addId + 1;
        }

        /// <summary>
        /// Returns the stored bool of the first record matching all three keys, or false when none
        /// matches. An unrecorded button therefore cannot be told apart from one recorded as false.
        /// </summary>
        public bool GetContextButtonStatus(long formNo, long multNo, string contextBtn)
        {
            foreach(object[] objs in _contextButtonStatusList)
            {
                if (long.Parse( objs[0].ToString()) == formNo &&
                    long.Parse( objs[1].ToString()) == multNo &&
                    (string)objs[2] == contextBtn )
                {
                    // The cast unboxes, so slot 3 must hold a bool.
                    return (bool)objs[3];
                }
            }
            return false;
        }

        /// <summary>
        /// Removes at most one record. With contextBtn empty it removes the first record for formNo
        /// and multNo, whatever its button; otherwise it removes only the exact match. The break
        /// right after Remove is required, because the foreach enumerator throws if the list
        /// changes and iteration continues.
        /// </summary>
        public void RemoveContextButtonStatus(long formNo, long multNo, string contextBtn = "")
        {
            foreach(object[] objs in _contextButtonStatusList)
            {
                if (long.Parse( objs[0].ToString()) == formNo &&
                    long.Parse( objs[1].ToString()) == multNo)
                {
                    if( (string)objs[2] == contextBtn || contextBtn == "")
                    {
                        _contextButtonStatusList.Remove(objs);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same lookup as GetContextButtonStatus with index as a fourth key, reading the bool from
        /// slot 4 and returning false when nothing matches.
        /// </summary>
        public bool GetContextPopupButtonStatus(long formNo, long multNo, string contextBtn, long index)
        {
            foreach(object[] objs in _contextPopupButtonStatusList)
            {
                if (long.Parse( objs[0].ToString()) == formNo &&
                    long.Parse( objs[1].ToString()) == multNo &&
                    (string)objs[2] == contextBtn &&
                    long.Parse( objs[3].ToString()) == index)
                {
                    return (bool)objs[4];
                }
            }
            return false;
        }

        /// <summary>
        /// Removes every popup record for formNo and multNo, whatever their button or index.
        /// Walking backwards with RemoveAt keeps the unvisited indices valid: with three records
        /// where the last two match, i runs 3, 2, 1 and removes index 2 and then index 1.
        /// </summary>
        public void RemoveContextPopupButtonStatus(long formNo, long multNo)
        {
            if(_contextPopupButtonStatusList.Count > 0)
            {
                int count = _contextPopupButtonStatusList.Count;

                for(int i = count; i > 0; i--)
                {
                    object [] objs = _contextPopupButtonStatusList[i - 1] as object[];
                    if (long.Parse( objs[0].ToString()) == formNo &&
                        long.Parse( objs[1].ToString()) == multNo)
                    {
                        _contextPopupButtonStatusList.RemoveAt(i - 1);
                    }
                }
            }
        }

        /// <summary>
        /// Removes only the first record matching all four keys; the break is required because the
        /// list is modified inside foreach.
        /// </summary>
        public void RemoveContextPopupButtonStatus(long formNo, long multNo, string contextBtn, long index)
        {
            if(_contextPopupButtonStatusList.Count > 0)
            {
                foreach(object[] objs in _contextPopupButtonStatusList)
                {
                    if (long.Parse( objs[0].ToString()) == formNo &&
                        long.Parse( objs[1].ToString()) == multNo &&
                        (string)objs[2] == contextBtn &&
                        long.Parse( objs[3].ToString()) == index)
                    {
                        _contextPopupButtonStatusList.Remove(objs);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns "" both when the name is absent and when it is stored with an empty value.
        /// </summary>
        public string GetAppData(string name)
        {
            foreach(object[] objs in _appDataList)
            {
                if ((string)objs[0] == name)
                {
                    return (string)objs[1];
                }
            }
            return "";
        }

        /// <summary>
        /// Removes the first pair with this name and stops there, which is also required because
        /// the list is modified inside foreach.
        /// </summary>
        public void RemoveAppData(string name)
        {
            if(_appDataList.Count > 0)
            {
                foreach(object[] objs in _appDataList)
                {
                    if ((string)objs[0] == name)
                    {
                        _appDataList.Remove(objs);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites every string element whose text before the first '=' equals name as name=value.
        /// Strings are stored as given, bools go through Constants.BoolToString, and any other type
        /// produces an empty value text. Non-string elements such as nested lists are skipped, and
        /// nothing is added when no name matches.
        /// </summary>
        public static void SetValueByName(string name, ref List<object> saveList, object value)
        {
            for(int i = 0; i < saveList.Count; i++)
            {
                if (saveList[i].GetType() == typeof(string))
                {
                    // Split cuts at every '=', but only vals[0] is used, so the name ends at the
                    // first '='.
                    string[] vals = saveList[i].ToString().Split('=');
                    string myName = vals[0];
                    if (myName == name)
                    {
                        string myValue = "";
                        if(value.GetType() == typeof(string))
                        {
                            myValue = (string)value;
                        }
                        else if(value.GetType() == typeof(Boolean))
                        {
                            myValue = CoreFileSerializer.FileSerializer.Constants.BoolToString((bool)value);
                        }

                        saveList[i] = myName + "=" + myValue;
                    }
                }
            }
        }

        /// <summary>
        /// Searches only string elements and compares the text before the first '='.
        /// </summary>
        public static string GetValueByName(string name, List<object> saveList)
        {
            for(int i = 0; i < saveList.Count; i++)
            {
                if (saveList[i].GetType() == typeof(string))
                {
                    string[] vals = saveList[i].ToString().Split('=');
                    string myName = vals[0];
                    if (myName == name)
                    {
                        // Takes everything after the first '=' so that a value may itself contain
                        // '='. For "A=x=y" and name "A" this returns "x=y".
                        return saveList[i].ToString().Substring(myName.Length + 1);
                    }
                }
            }
            // Returns null, not "", when no element matches, which lets callers distinguish a
            // missing key from an empty value.
            return null;
        }

        /// <summary>
        /// A nested list is expected to be stored as the element right after its name entry.
        /// </summary>
        public static List<object> GetListByName(string name, List<object> saveList)
        {
            for(int i = 0; i < saveList.Count; i++)
            {
                if (saveList[i].GetType() == typeof(string))
                {
                    string[] vals = saveList[i].ToString().Split('=');
                    string myName = vals[0];
                    if (myName == name)
                    {
                        // The as-cast gives null when the following element is not a List<object>.
                        return saveList[i + 1] as List<object>;
                    }
                }
            }
            return null;
        }

        public string Status
		{
			get { return _status; } 
			set	 { _status = value; } 
		}

		public string FilNamn
		{
			get { return _filNamn; }
			set	 { _filNamn = value; } 
		}

		public string DatumPoborjad
		{
			get { return _datumPoborjad; } 
			set	 { _datumPoborjad = value; } 
		}

		public string DatumFardig
		{
			get { return _datumFardig; } 
			set	 { _datumFardig = value; } 
		}

        public string DatumTillSKM
        {
            get { return _datumTillSKM; }
            set { _datumTillSKM = value; }
        }

		public bool NotWK
		{
			get { return _notWK; }  
			set	 { _notWK = value; }
        }

        public string LastWorksheet
        {
            get { return _lastWorksheet; }
            set { _lastWorksheet = value; }
        }

        public List <string> QuickMessageIgnoreList
        {
            get { return _quickMessageIgnoreList; }
            set { _quickMessageIgnoreList = value; }
        }

        public string Handlaggare
        {
            get { return _handlaggare; }
            set { _handlaggare = value; }
        }

        public string HandlaggareNamn
        {
            get { return _handlaggareNamn; }
            set { _handlaggareNamn = value; }
        }

        public string FormMode
        {
            get { return _formMode; }
            set { _formMode = value; }
        }

        public List <string> SavedTabItems
        {
            get { return _savedTabItems; }
            set { _savedTabItems = value; }
        }

        public List<Rakenskapsar> RakenArList
        {
            get { return _rakenArList; }
            set { _rakenArList = value; }
        }

        /// <summary>
        /// Returns the first entry whose Intervall matches the argument exactly, or null if there
        /// is none.
        /// </summary>
        public Rakenskapsar GetRakenskapsar(string rakenskapsar)
        {
            for (int i = 0; i < _rakenArList.Count; i++)
            {
                if (_rakenArList[i].Intervall == rakenskapsar)
                {
                    return _rakenArList[i];
                }
            }
            return null;
        }

        public string RakenAr
        {
            get 
            {
                if (_rakenArList.Count > 0)
                {
                    return _rakenArList[0].Intervall;
                }
                return "";
            }
            // Creates an entry when the list is empty, then overwrites only the Intervall of index
            // 0; an existing entry keeps its MyUniqueID.
            set
            {
                if (_rakenArList.Count == 0)
                {
                    InternalAddRakenAr();
                }
                _rakenArList[0].Intervall = value;
            }
        }

        public string FRakenAr
        {
            get 
            {
                if (_rakenArList.Count > 1)
                {
                    return _rakenArList[1].Intervall;
                }
                return "";
            }
            // An empty value is ignored, so FRakenAr cannot be cleared through this setter.
            // Otherwise the list grows to at least two entries, adding one or two empty entries as
            // needed, before index 1 is overwritten.
            set
            {
                if(value == "")
                {
                    return;
                }
                if (_rakenArList.Count == 1)
                {
                    InternalAddRakenAr();
                }
                else if (_rakenArList.Count == 0)
                {
                    InternalAddRakenAr();
                    InternalAddRakenAr();
                }

                _rakenArList[1].Intervall = value;
            }
        }

        /// <summary>
        /// This property is read-only; index 2 can only be filled through AddRakenAr or
        /// RakenArList.
        /// </summary>
        public string FFRakenAr
        {
            get 
            {
                if (_rakenArList.Count > 2)
                {
                    return _rakenArList[2].Intervall;
                }
                return "";
            }
        }

        /// <summary>
        /// Reads the last entry, so with a single entry it returns the same value as RakenAr.
        /// </summary>
        public string StartRakenAr
        {
            get 
            {
                if (_rakenArList.Count > 0)
                {
                    return _rakenArList[_rakenArList.Count - 1].Intervall;
                }
                return "";
            }
        }

        /// <summary>
        /// Pairs an Intervall text with an ID that AppData keeps unique within its list when
        /// entries are added through its methods.
        /// </summary>
        [Serializable]
        public class Rakenskapsar
        {
            public string Intervall = "";
            public int MyUniqueID;

            public Rakenskapsar()
            {
            }

            public Rakenskapsar(Rakenskapsar other)
            {
                Intervall = other.Intervall;
                MyUniqueID = other.MyUniqueID;
            }

            public Rakenskapsar(string intervall)
            {
                Intervall = intervall;
            }

            public Rakenskapsar(string intervall, int myUniqueID)
            {
                Intervall = intervall;
                MyUniqueID = myUniqueID;
            }

            /// <summary>
            /// Also copies MyUniqueID, so a copy placed in the same list shares the source entry's
            /// ID unless UpdateMyUniqueID is called.
            /// </summary>
            public void Copy(Rakenskapsar other)
            {
                Intervall = other.Intervall;
                MyUniqueID = other.MyUniqueID;
            }

            /// <summary>
            /// Wraps the two values in "~&lt;~" and "~&gt;~" marker strings and stores the ID as
            /// text.
            /// </summary>
            public List <object> GetAsSaveList()
            {
                List <object> saveList = new List <object>();
                saveList.Add("~<~");
                saveList.Add(Intervall);
                saveList.Add(MyUniqueID.ToString());
                saveList.Add("~>~");
                return saveList;
            }

            /// <summary>
            /// Reads Intervall from element 0 and MyUniqueID from element 1 as integer text. The
            /// caller must therefore pass a list that starts at the values, not at a leading
            /// marker; int.Parse throws when element 1 is not an integer.
            /// </summary>
            public void FromSaveList(List <object> saveList)
            {
                int i = 0;

                Intervall = (string)saveList[i++];
                MyUniqueID = int.Parse((string)saveList[i++]);
            }
        }

        /// <summary>
        /// A write-only property used as an add operation. The value must be an object[] {formNo,
        /// multNo, button, bool}. When a record with the same three keys already exists, the new
        /// value is dropped, so a changed bool is not stored until the old record has been removed.
        /// </summary>
        public object AddContextButtonStatus
        {
            set
            {
                if(_contextButtonStatusList.Count > 0)
                {
                    foreach(object[] objs in _contextButtonStatusList)
                    {
                        long objFormNo = long.Parse(objs[0].ToString());
                        long objMultNo = long.Parse(objs[1].ToString());
                        string objBtn = (string)objs[2];

                        // The new value is cast only inside the loop, so when the list is empty it
                        // is added without any check.
                        object[] newObjs = (object[])value;
                        long newObjFormNo = long.Parse(newObjs[0].ToString());
                        long newObjMultNo = long.Parse(newObjs[1].ToString());
                        string newObjBtn = (string)newObjs[2];

                        if (objFormNo == newObjFormNo && 
                            objMultNo == newObjMultNo &&
                            objBtn == newObjBtn)
                        {
                            return;
                        }
                    }
                }
                _contextButtonStatusList.Add(value);
            }
        }

        /// <summary>
        /// Same add-if-absent rule as AddContextButtonStatus, but with index as a fourth key. The
        /// value must be an object[] {formNo, multNo, button, index, bool}.
        /// </summary>
        public object AddContextPopupButtonStatus
        {
            set
            {
                if(_contextPopupButtonStatusList.Count > 0)
                {
                    foreach(object[] objs in _contextPopupButtonStatusList)
                    {
                        long objFormNo = long.Parse(objs[0].ToString());
                        long objMultNo = long.Parse(objs[1].ToString());
                        string objBtn = (string)objs[2];
                        long objIndex = long.Parse(objs[3].ToString());

                        object[] newObjs = (object[])value;
                        long newObjFormNo = long.Parse(newObjs[0].ToString());
                        long newObjMultNo = long.Parse(newObjs[1].ToString());
                        string newObjBtn = (string)newObjs[2];
                        long newObjIndex = long.Parse(newObjs[3].ToString());

                        if (objFormNo == newObjFormNo && 
                            objMultNo == newObjMultNo &&
                            objBtn == newObjBtn &&
                            objIndex == newObjIndex)
                        {
                            return;
                        }
                    }
                }
                _contextPopupButtonStatusList.Add(value);
            }
        }

        /// <summary>
        /// The value must be an object[] {name, value}. An existing pair with the same name has its
        /// value slot replaced in the stored array. Otherwise the caller's array itself is added,
        /// so later changes the caller makes to that array show up in the list.
        /// </summary>
        public object AddOrUpdateAppData
        {
            set
            {
                if(_appDataList.Count > 0)
                {
                    foreach(object[] objs in _appDataList)
                    {
                        string name = (string)objs[0];
                        string oldValue = (string)objs[1];

                        object[] newObjs = (object[])value;
                        string newName = (string)newObjs[0];
                        string newValue = (string)newObjs[1];

                        if (name == newName)
                        {
                            if (oldValue != newValue)
                            {
                                objs[1] = newValue;
                            }
                            return;
                        }
                    }
                }
                _appDataList.Add(value);
            }
        }

    }

    /// <summary>
    /// Key names and status codes as string constants. Each key's text equals its constant name;
    /// the Status constants hold numeric text instead.
    /// </summary>
    public static class AppDataConstants
    {
        public const string PersonalNo = "PersonalNo";
        public const string ProgramName = "ProgramName";
        public const string DatumEjPaborjad = "DatumEjPaborjad";
        public const string DatumPaborjad = "DatumPaborjad";
        public const string DatumFardig = "DatumFardig";
        public const string DatumLamnadTillSKM = "DatumLamnadTillSKM";
        public const string DatumHosKlient = "DatumHosKlient";
        public const string DatumUnderskriven = "DatumUnderskriven";
        public const string DatumSRULamnad = "DatumSRULamnad";
        public const string LamnasViaSRU = "LamnasViaSRU";
        public const string SRULamnad = "SRULamnad";
        public const string Status = "Status";
        public const string Anstand = "Anstand";
        public const string StatusEjPaborjad = "32";
        public const string StatusPaborjad = "0";
        public const string StatusFardig = "1";
        public const string StatusHosKlient = "2";
        public const string StatusUnderskriven = "4";
        public const string StatusLamnadTillSKM = "8";
        public const string StatusLamnadTillPRV = "256";
        public const string AnstandsDatumEnligtPlan = "AnstandsDatumEnligtPlan";
        public const string AnstandsDatumIndividuellt = "AnstandsDatumIndividuellt";
        public const string Rakenskapsar = "Rakenskapsar";
        public const string ForegaendeRakenskapsar = "ForegaendeRakenskapsar";
        public const string Comments = "Comments";
        public const string Handlaggare = "Handlaggare";
        public const string FilNamn = "FilNamn";
        public const string NoterasIWinKlient = "NoterasIWinKlient";
        public const string Kommun = "Kommun";
        public const string MedlemISvenskaKyrkan = "MedlemISvenskaKyrkan";
        public const string EgenKommunalSkatt = "EgenKommunalSkatt";
        public const string Forsamling = "Forsamling";
        public const string LfkKod = "LfkKod";
        public const string KommunSkatt = "KommunSkatt";
        public const string ForsamlSkatt = "ForsamlSkatt";
        public const string BegravSkatt = "BegravSkatt";
        public const string ProgramText = "ProgramText";
        public const string ProgramPath = "ProgramPath";
        public const string Fordelningsnyckel = "Fordelningsnyckel";
    }

    /// <summary>
    /// A serializable base whose subclasses each define how ResetDocSettings restores their
    /// settings.
    /// </summary>
    [Serializable]
    public abstract class DocSettings
    {
        public abstract void ResetDocSettings();
    }
}
