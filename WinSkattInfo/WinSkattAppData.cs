/*
 * Extends AppData with per-document settings and keeps them in step with an import path and a
 * nested save list. ResetAppData resets the base class first and then sets this class's defaults;
 * the constructor calls it, so a new object and a reset one start the same.
 * SetWinSkattAppDataFromImport applies one tag/value pair at a time. GetAsSaveList flattens both
 * this class's fields and inherited ones (_handlaggare, _status, _rakenArList, the two button
 * status lists) into "name=value" strings, with nested groups between "~<~" and "~>~" markers.
 * FromSaveList reads those names back, so the strings written by one method must match the names
 * looked up by the other.
 */
using System ;
using System.Collections.Generic ;
using System.Globalization ;
using CoreInfo;
using System.Xml.Serialization ;
using CoreFileSerializer ;

namespace WinSkattInfo
{
    /// <summary>
    /// Every field that must survive a save needs an entry in GetAsSaveList and a matching
    /// GetValueByName lookup in FromSaveList. A field missing from either side keeps its in-memory
    /// value instead of being restored.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(AppData))] // Behövs för serialiseringen
    public class WinSkattAppData : AppData
    {
        /// <summary>
        /// Stored as its integer value in both the save list and the import, so reordering or
        /// inserting members changes what saved files mean.
        /// </summary>
        public enum AnstandStatus { INGET, ENLIGTPLAN, INDIVIDUELLT } ; // 0, 1, 2
       
        private bool _isForenklatArsbokslut ;
        private bool _sieImported ;
        /// <summary>
        /// Three states: null is the reset value, and NullableBoolToString is used when saving so
        /// the null state is written separately from true and false.
        /// </summary>
        private bool? _rememberLastWorksheet ;
        private string _sruIndelningMall = "" ;
        private int _typeOfDeclaration ;
        private List<string> _formsInitialized ;
        private string _forsamling ;
        private string _lkfKod ;
        private string _kommun ;
        private double _civilstand ;
        private double _kommunSkatt ;
        private double _begravningsSkatt ;
        private double _forsamlingsSkatt ;
        private bool _medlemISvenskaKyrkan ;
        private bool _useEgenKommunalSkatt ;
        /// <summary>
        /// Tri-state like _rememberLastWorksheet; ResetAppData sets it to null rather than false.
        /// </summary>
        private bool? _dubblaTaxeringsAr ;
        private bool _sruLamnad ;
        private bool _lamnasViaSRU ;
        private AnstandStatus _statusAnstand ;
        /// <summary>
        /// The date fields are plain strings, written and read back as they are with no date
        /// parsing. ResetAppData sets them to "", so a fresh document saves them as a bare "name=".
        /// </summary>
        private string _datumAnstandEnligtPlan ;
        private string _datumAnstandIndividuellt ;
        private string _datumSRULamnad ;
        private string _datumAnstandSokt ;
        private string _datumHosKlient ;
        private string _datumUnderskriven ;
        private bool _showBorsDlg ;
        private bool _showVardepapper ;
        private bool _showSelvato ;
        private string _startYearBR = "" ;
        private string _startYearBJA = "" ;
        private bool _containsFormForExportSRU ;
        private bool _isRoundOffWarning ;
        private int _roundOffSum ;
        /// <summary>
        /// -1 is both the initializer and the ResetAppData value for the two key indexes.
        /// </summary>
        private int _roundOffKey1Index = -1 ;
        private int _roundOffKey2Index = -1 ;
        private List<string> _saved_Serier ; // för kryssrutorna i Serieköp

        /// <summary>
        /// Calling ResetAppData here gives a new instance the same defaults as an explicit reset,
        /// including the base class defaults.
        /// </summary>
        public WinSkattAppData()
        {
            ResetAppData();
        }

        public void ResetAppData()
        {
            base.ResetAppData();            // nollställer baseclass först !  
                        
            // Defaults after a reset: IsForenklatArsbokslut, MedlemISvenskaKyrkan and the three
            // Show flags start true. The other flags start false or null, numbers start at 0 (the
            // key indexes at -1), and strings start at "".
            IsForenklatArsbokslut = true ;
            SieImported = false ;
            RememberLastWorksheet = null ;
            SruIndelningMall = "" ;
            TypeOfDeclaration = 0 ;
            Kommun = "" ;
            Forsamling = "" ;
            LkfKod = "" ;   
            // Null rather than false, so a reset document has no answer for this setting until one
            // is set.
            IsDubblaTaxeringsAr = null ;

            KommunSkatt = 0 ;
            ForsamlingsSkatt = 0 ;
            BegravningsSkatt = 0 ;

            MedlemISvenskaKyrkan = true ;
            UseEgenKommunalSkatt = false ;

            RoundOffKey1Index = -1 ;
            RoundOffKey2Index = -1 ;
            IsRoundOffWarning = false ;
            RoundOffSum = 0 ;

            // Hantera Anstånd
            StatusAnstand = AnstandStatus.INGET ;
            // Every filing-status date is reset to an empty string, not null, so string
            // concatenation in GetAsSaveList never meets a null here after a reset.
            LamnasViaSRU = false ;
            ContainsFormForExportSRU = false ;
            SRULamnad = false ;
            DatumAnstandEnligtPlan = "";
            DatumAnstandIndividuellt = "";
            DatumSRULamnad = "";
            DatumAnstandSokt = "";
            DatumHosKlient = "";
            DatumUnderskriven = "";
        
            ShowBorsDlg = true ;
            ShowVardepapper = true ;
            ShowSelvato = true ;

            // Lagra första året i Blankett BR och bokslutsaffärerna
            StartYearBR = "" ;
            StartYearBJA = "" ;
        }

        /// <summary>
        /// Applies one imported tag/value pair to the matching property. A tag not listed in the
        /// switch is ignored with no error. Boolean tags are true only when the value is exactly
        /// "1"; "0", "true", "" and " 1" all give false.
        /// </summary>
        public void SetWinSkattAppDataFromImport(string tag, string value)
        {           
            switch (tag)
            {
                case "AppData.SveKyrkan":
                    MedlemISvenskaKyrkan = (value == "1") ? true : false ;
                    break;
                case "AppData.LamnasViaSRU":
                    LamnasViaSRU = (value == "1") ? true : false;
                    break;                
                case "AppData.StatusAnstand":
                    // int.Parse throws FormatException for a non-numeric value. The enum cast does
                    // no range check, so "5" is stored as an AnstandStatus with no named member,
                    // while "2" gives INDIVIDUELLT.
                    StatusAnstand = (AnstandStatus)int.Parse(value);
                    break ;
                case "AppData.Kommun":
                    Kommun = value ;
                    break ;
                case "AppData.Forsamling":
                    Forsamling = value ;
                    break ;
                // The tag is matched exactly as spelled here, "AppData.LfkKod", even though it
                // sets LkfKod; an importer must send this spelling.
                case "AppData.LfkKod":
                    LkfKod = value ;
                    break ;
                case "AppData.KommunSkatt":
                    // Commas are replaced by dots before parsing with the invariant culture. An
                    // imported "32.12" or "32,12" reads as 32.12 whatever the current culture's
                    // decimal separator is.
                    KommunSkatt = double.Parse(value.Replace(',', '.'), CultureInfo.InvariantCulture);
                    break ;
                // Parsed the same way as KommunSkatt. A null value throws on Replace, and an empty
                // or non-numeric one throws FormatException from double.Parse.
                case "AppData.ForsamlingsSkatt":
                    ForsamlingsSkatt = double.Parse(value.Replace(',', '.'), CultureInfo.InvariantCulture);                    
                    break ;
                case "AppData.BegravSkatt":
                    BegravningsSkatt = double.Parse(value.Replace(',', '.'), CultureInfo.InvariantCulture);                    
                    break ;
                case "AppData.EgenKommunalSkatt":
                    UseEgenKommunalSkatt = (value == "1") ? true : false;                    
                    break ;
                case "AppData.NotWK":
                    // NotWK is an inherited property; the import can set it even though this class
                    // does not declare it.
                    NotWK = (value == "1") ? true : false;                    
                    break ;
            }
        }

        /// <summary>
        /// The result is one group: "~&lt;~", then one "name=value" string per scalar field, then
        /// three named sub-groups, then "~&gt;~". Each sub-group is a "name=" entry, a "~&lt;~"
        /// marker, a List&lt;Object&gt; holding the elements, and "~&gt;~". For example, after a
        /// reset _typeOfDeclaration is written as "_typeOfDeclaration=0".
        /// </summary>
        public List<Object> GetAsSaveList()
        {
            List<Object> saveList = new List<Object>() ;

            // Opens the outer group that the final "~>~" closes; every "~<~" added below has a
            // matching "~>~" in the same list.
            saveList.Add("~<~") ;

            saveList.Add("_handlaggare=" + _handlaggare) ;
            saveList.Add("_handlaggareNamn=" + _handlaggareNamn) ;
            saveList.Add("_formMode=" + _formMode) ;
            // NullableBoolToString keeps null distinct, and FromSaveList reads it back with
            // StringToNullableBool.
            saveList.Add("_dubblaTaxeringsAr=" + FileSerializer.Constants.NullableBoolToString(_dubblaTaxeringsAr)) ;
            saveList.Add("_isForenklatArsbokslut=" + FileSerializer.Constants.BoolToString(_isForenklatArsbokslut)) ;
            saveList.Add("_sieImported=" + FileSerializer.Constants.BoolToString(_sieImported)) ;
            saveList.Add("_rememberLastWorksheet=" + FileSerializer.Constants.NullableBoolToString(_rememberLastWorksheet)) ;
            saveList.Add("_notWK=" + FileSerializer.Constants.BoolToString(_notWK)) ;
            saveList.Add("_lastWorksheet=" + _lastWorksheet) ;
            saveList.Add("_sruIndelningMall=" + _sruIndelningMall) ;
            saveList.Add("_typeOfDeclaration=" + _typeOfDeclaration.ToString()) ;
            saveList.Add("_forsamling=" + _forsamling) ;
            saveList.Add("_lkfKod=" + _lkfKod) ;
            saveList.Add("_kommun=" + _kommun) ;
            saveList.Add("_civilstand=" + _civilstand) ;
            
            // double.ToString and string concatenation use the current culture, so 32.12 is
            // written as "32,12" under a culture with a comma separator. FromSaveList parses with
            // the current culture too, so a value reads back correctly when saving and loading
            // share a culture.
            saveList.Add("_kommunSkatt=" + _kommunSkatt.ToString()) ;
            saveList.Add("_begravningsSkatt=" + _begravningsSkatt.ToString());
            saveList.Add("_forsamlingsSkatt=" + _forsamlingsSkatt.ToString());

            saveList.Add("_medlemISvenskaKyrkan=" + FileSerializer.Constants.BoolToString(_medlemISvenskaKyrkan)) ;
            saveList.Add("_useEgenKommunalSkatt=" + FileSerializer.Constants.BoolToString(_useEgenKommunalSkatt)) ;

            saveList.Add("_isRoundOffWarning=" + FileSerializer.Constants.BoolToString(_isRoundOffWarning)) ;
            saveList.Add("_roundOffSum=" + _roundOffSum.ToString()) ;
            saveList.Add("_roundOffKey1Index=" + _roundOffKey1Index.ToString()) ;
            saveList.Add("_roundOffKey2Index=" + _roundOffKey2Index.ToString()) ;
            // Written through the properties, which return the same backing fields as _startYearBR
            // and _startYearBJA.
            saveList.Add("_startYearBR=" + StartYearBR ) ;
            saveList.Add("_startYearBJA=" + StartYearBJA );

            // Written as the enum's integer, so ENLIGTPLAN becomes "_statusAnstand=1" and
            // FromSaveList casts it back.
            saveList.Add("_statusAnstand=" + ((int)_statusAnstand).ToString());
            saveList.Add("_sruLamnad=" + FileSerializer.Constants.BoolToString(_sruLamnad));
            saveList.Add("_lamnasViaSRU=" + FileSerializer.Constants.BoolToString(_lamnasViaSRU));                                   
            saveList.Add("_datumAnstandEnligtPlan=" + _datumAnstandEnligtPlan);
            saveList.Add("_datumAnstandIndividuellt=" + _datumAnstandIndividuellt);
            saveList.Add("_datumSRULamnad=" + _datumSRULamnad);
            saveList.Add("_datumAnstandSokt=" + _datumAnstandSokt);

            saveList.Add("_status=" + _status);
            saveList.Add("_datumPoborjad=" + _datumPoborjad);
            saveList.Add("_datumFardig=" + _datumFardig);
            saveList.Add("_datumHosKlient=" + _datumHosKlient);
            saveList.Add("_datumUnderskriven=" + _datumUnderskriven);
            saveList.Add("_datumTillSKM=" + _datumTillSKM);            
            
            
            // These three booleans are concatenated directly, so they appear as bool.ToString
            // gives them ("True"/"False"), not in the BoolToString form used for the other flags.
            saveList.Add("_showBorsDlg=" + _showBorsDlg);
            saveList.Add("_showVardepapper=" + _showVardepapper);
            saveList.Add("_filNamn=" + _filNamn);
            saveList.Add("_showSelvato=" + _showSelvato);

            saveList.Add("_containsFormForExportSRU=" + FileSerializer.Constants.BoolToString(_containsFormForExportSRU));

            // Rakenskapsar
            saveList.Add("_rakenArList=");             // Obs: "=" behövs p.g.a FromSaveList

            // Opens the _rakenArList sub-group. FromSaveList fetches its contents with
            // GetListByName("_rakenArList").
            saveList.Add("~<~");

            // Each Rakenskapsar adds its own save list as one element, so the nested list has one
            // entry per year, in list order.
            List<Object> rakArSaveList = new List<Object>();
            for (int i = 0; i < _rakenArList.Count; i++)
            {                
                rakArSaveList.Add(_rakenArList[i].GetAsSaveList());
            }

            saveList.Add(rakArSaveList);
            saveList.Add("~>~");

            // buttonStatus
            saveList.Add("_contextButtonStatusList=");                         
            saveList.Add("~<~");

            // The same variable is reused for a fresh list here, so the year sub-group already
            // added to saveList is unaffected.
            rakArSaveList = new List<Object>();
            for (int i = 0; i < _contextButtonStatusList.Count; i++ )
            {
                List<Object> elementSaveList = new List<Object>();
                elementSaveList.Add("~<~");

                // Each entry must be an Object[] of at least four items holding a boxed long, a
                // boxed long, a string and a bool. The unboxing casts below need exactly long, so
                // a boxed int in position 0 or 1 throws InvalidCastException.
                Object[] list = (Object[])_contextButtonStatusList[i];

                long type = (long)list[ 0 ] ;     // h/v rad i tblModel
                long index = (long)list[ 1 ] ;               // aktuell rad/kolumn (i vissa lägen används beteckningen size eller actID som index)
                string text = (string)list[ 2 ] ;     // aktuell text i Cellen
                bool pChecked = (bool)list[ 3 ] ;       // aktuellt flagga isBold, hemligBack, Italic, ej moms, Check, Specialrad

                // Each row becomes its own marked group of four strings. For example, { 3L, 7L,
                // "x", true } gives "~<~", "3", "7", "x", BoolToString(true) and "~>~".
                elementSaveList.Add(type.ToString());
                elementSaveList.Add(index.ToString());
                elementSaveList.Add(text);
                elementSaveList.Add(FileSerializer.Constants.BoolToString(pChecked));
                
                elementSaveList.Add("~>~");
                rakArSaveList.Add(elementSaveList);
            }
            saveList.Add(rakArSaveList);
            saveList.Add("~>~");

            // buttonStatus popup
            saveList.Add("_contextPopupButtonStatusList=");
            saveList.Add("~<~");

            rakArSaveList = new List<Object>();
            for (int i = 0; i < _contextPopupButtonStatusList.Count; i++)
            {
                List<Object> elementSaveList = new List<Object>();
                elementSaveList.Add("~<~");

                // Popup entries have five items; the extra long in position 3 comes before the
                // bool, so the flag sits at index 4 here, not 3.
                Object[] list = (Object[])_contextPopupButtonStatusList[i];

                long h_row = (long)list[0];     // h/v rad i tblModel
                long v_col = (long)list[1];                    // aktuell kolumn  (h_row bör vara -1 här )
                string text = (string)list[2];     // aktuell text i Cellen
                long rakArIndex = (long)list[3] ;               // aktuellt rakenskapsar. 
                bool pChecked = (bool)list[4];                 // aktuellt flagga isBold, hemligBack, Italic, ej moms, Check, hideTable

                elementSaveList.Add(h_row.ToString());
                elementSaveList.Add(v_col.ToString());
                elementSaveList.Add(text);
                elementSaveList.Add(rakArIndex.ToString());                
                elementSaveList.Add(FileSerializer.Constants.BoolToString(pChecked));

                elementSaveList.Add("~>~");
                rakArSaveList.Add(elementSaveList);
            }
            saveList.Add(rakArSaveList);
            saveList.Add("~>~");

            // Closes the outer group opened at the start; each nested group has already been
            // closed.
            saveList.Add("~>~") ;

            return saveList;
        }

        /// <summary>
        /// Each scalar is looked up by the name GetAsSaveList wrote. A null result leaves the field
        /// as it was, so a list lacking a name keeps the reset or earlier value. A present but
        /// malformed number makes int.Parse or double.Parse throw, leaving fields read before it
        /// updated and the rest unchanged.
        /// </summary>
        public void FromSaveList(List<Object> saveList)
        {
            string val = "" ;

            val = GetValueByName("_handlaggare" , saveList) ;            
            if (val != null)
                _handlaggare = val ;

            val = GetValueByName("_handlaggareNamn", saveList) ;            
            if (val != null)
                _handlaggareNamn = val ;

            val = GetValueByName("_formMode" , saveList) ;            
            if (val != null)
                _formMode = val ;
            
            val = GetValueByName("_dubblaTaxeringsAr", saveList);            
            if (val != null)
                _dubblaTaxeringsAr = FileSerializer.Constants.StringToNullableBool(val);

            val = GetValueByName("_isForenklatArsbokslut" , saveList) ;            
            if (val != null)
                _isForenklatArsbokslut = FileSerializer.Constants.StringToBool(val);

            val = GetValueByName("_sieImported" , saveList) ;            
            if (val != null)
                _sieImported = FileSerializer.Constants.StringToBool(val);

            val = GetValueByName("_rememberLastWorksheet", saveList);            
            if (val != null)
                _rememberLastWorksheet = FileSerializer.Constants.StringToNullableBool(val);

            val = GetValueByName("_notWK", saveList);            
            if (val != null)
                _notWK = FileSerializer.Constants.StringToBool(val);

            val = GetValueByName("_lastWorksheet", saveList);            
            if (val != null)
                _lastWorksheet = val;

            val = GetValueByName("_sruIndelningMall", saveList);           
            if (val != null)
                _sruIndelningMall = val;

            val = GetValueByName("_typeOfDeclaration", saveList);            
            // int.Parse uses the current culture and throws FormatException on text that is not an
            // integer.
            if(val != null)
                _typeOfDeclaration = int.Parse(val);

            val = GetValueByName("_forsamling", saveList);            
            if (val != null)
                _forsamling = val;

            val = GetValueByName("_lkfKod", saveList) ;           
            if (val != null)
                _lkfKod = val ;

            val = GetValueByName("_kommun" , saveList) ;            
            if (val != null)
                _kommun = val ;

            val = GetValueByName("_civilstand", saveList);            
            // Parsed with the current culture, matching how GetAsSaveList wrote the value with
            // ToString. Unlike the import path, there is no comma-to-dot conversion and no
            // invariant culture.
            if (val != null)
                _civilstand = double.Parse(val);

            val = GetValueByName("_kommunSkatt", saveList);            
            if (val != null)
                _kommunSkatt = double.Parse(val);

            val = GetValueByName("_begravningsSkatt", saveList) ;            
            if (val != null)
                _begravningsSkatt = double.Parse(val);

            val = GetValueByName("_forsamlingsSkatt" , saveList) ;            
            if (val != null)
                _forsamlingsSkatt = double.Parse(val);
            
            val = GetValueByName("_medlemISvenskaKyrkan", saveList);            
            if(val != null)
                _medlemISvenskaKyrkan = FileSerializer.Constants.StringToBool(val);

            val = GetValueByName("_useEgenKommunalSkatt", saveList) ;            
            if (val != null)
                _useEgenKommunalSkatt = FileSerializer.Constants.StringToBool(val);

            val = GetValueByName("_isRoundOffWarning", saveList) ;            
            if (val != null)
                _isRoundOffWarning = FileSerializer.Constants.StringToBool(val);

            val = GetValueByName("_roundOffSum", saveList);            
            if(val != null)
                _roundOffSum = int.Parse(val);

            val = GetValueByName("_roundOffKey1Index" , saveList) ;            
            if (val != null)
                _roundOffKey1Index = int.Parse(val);

            val = GetValueByName("_roundOffKey2Index" , saveList) ;            
            if (val != null)
                _roundOffKey2Index = int.Parse(val);

            val = GetValueByName("_startYearBR", saveList);            
            if (val != null)
                _startYearBR = val ;

            val = GetValueByName("_startYearBJA", saveList);            
            if (val != null)
                _startYearBJA = val ;

            // ----

            val = GetValueByName("_statusAnstand", saveList);            
            if(val != null)
                _statusAnstand = (AnstandStatus)int.Parse(val);

            val = GetValueByName("_sruLamnad", saveList) ;            
            if (val != null)
                _sruLamnad = FileSerializer.Constants.StringToBool(val);

            val = GetValueByName("_lamnasViaSRU", saveList);            
            if(val != null)
                _lamnasViaSRU = FileSerializer.Constants.StringToBool(val);                        

            val = GetValueByName("_datumAnstandEnligtPlan", saveList);            
            if(val != null)
                _datumAnstandEnligtPlan = val;

            val = GetValueByName("_datumAnstandIndividuellt", saveList) ;            
            if(val != null)
                _datumAnstandIndividuellt = val;

            val = GetValueByName("_datumSRULamnad", saveList);            
            if (val != null)
                _datumSRULamnad = val;

            val = GetValueByName("_datumAnstandSokt", saveList);            
            if (val != null)
                _datumAnstandSokt = val;
            
            val = GetValueByName("_status", saveList);            
            if(val != null)
                _status = val;

            val = GetValueByName("_datumPoborjad", saveList);            
            if(val != null)
                _datumPoborjad = val;

            val = GetValueByName("_datumFardig", saveList) ;            
            if (val != null)
                _datumFardig = val;

            val = GetValueByName("_datumHosKlient", saveList);            
            if (val != null)
                _datumHosKlient = val;
            
            val = GetValueByName("_datumUnderskriven", saveList) ;            
            if (val != null)
                _datumUnderskriven = val;

            val = GetValueByName("_datumTillSKM", saveList);            
            if (val != null)
                _datumTillSKM = val;

            // -----

            val = GetValueByName("_showBorsDlg", saveList) ;
            if (val != null)
                _showBorsDlg = FileSerializer.Constants.StringToBool(val);

            val = GetValueByName("_showVardepapper", saveList);            
            if (val != null)
                _showVardepapper = FileSerializer.Constants.StringToBool(val);

            val = GetValueByName("_filNamn", saveList);            
            if (val != null)
                _filNamn = val;

            val = GetValueByName("_showSelvato" , saveList);            
            if (val != null)
                _showSelvato = FileSerializer.Constants.StringToBool(val);

            val = GetValueByName("_containsFormForExportSRU", saveList);                        
            if (val != null)
                _containsFormForExportSRU = FileSerializer.Constants.StringToBool(val);

            // Hämta Rakenskapsar.
            List<Object> rakArSaveList = GetListByName("_rakenArList", saveList);

            // The year list is cleared before loading, so it ends up holding exactly the years in
            // the save list, rebuilt through Rakenskapsar.FromSaveList in their saved order.
            _rakenArList.Clear();
            for (int i = 0; i < rakArSaveList.Count; i++)
            {
                AppData.Rakenskapsar rak = new AppData.Rakenskapsar();                 
                rak.FromSaveList( rakArSaveList[i] as List<Object> );
                _rakenArList.Add(rak);
            }                      

            // Hämta knapparnas Status
            rakArSaveList = GetListByName("_contextButtonStatusList", saveList);


            for (int i = 0; i < rakArSaveList.Count ; i++)
            {
                List<Object> list = rakArSaveList[i] as List<Object> ;

                // Positions 0 to 3 are read back as the strings GetAsSaveList wrote for type,
                // index, text and flag.
                long type = long.Parse((string)list[0]);     // h/v rad i tblModel
                long index = long.Parse((string)list[1]);                    // aktuell rad/kolumn (i vissa lägen används beteckningen size eller actID som index)
                string text = (string)list[2];     // aktuell text i Cellen
                bool pChecked = FileSerializer.Constants.StringToBool( (string)list[3] );

                // The row is rebuilt as an Object[] with boxed longs, so the (long) casts in
                // GetAsSaveList succeed when the document is saved again.
                Object[] valueArray = new Object[] { type, index, text, pChecked };
                _contextButtonStatusList.Add(valueArray);                
            }


            // Hämta knapparnas Status i popup
            rakArSaveList = GetListByName("_contextPopupButtonStatusList", saveList);

            for (int i = 0; i < rakArSaveList.Count; i++)
            {
                List<Object> list = rakArSaveList[i] as List<Object>;

                long h_row = long.Parse((string)list[0]);     // h/v rad i tblModel
                long v_col = long.Parse((string)list[1]);        // aktuell kolumn  (h_row bör vara -1 här )
                string text = (string)list[2];     // aktuell text i Cellen
                long rakArIndex = long.Parse((string)list[3]);                    // aktuellt rakenskapsar.
                bool pChecked = FileSerializer.Constants.StringToBool( (string)list[4] );

                // Popup rows are rebuilt with five items, the year index as a long in position 3
                // and the flag in position 4, which is the layout GetAsSaveList expects.
                Object[] valueArray = new Object[] { h_row, v_col, text, rakArIndex, pChecked };
                _contextPopupButtonStatusList.Add(valueArray);
            }
        }


        /// <summary>
        /// Three states: null after ResetAppData, otherwise true or false. It is saved and loaded
        /// through the nullable string helpers.
        /// </summary>
        public bool? IsDubblaTaxeringsAr
        {
            get { return _dubblaTaxeringsAr; }
            set { _dubblaTaxeringsAr = value; }
        }

        public bool IsForenklatArsbokslut
        {
            get { return _isForenklatArsbokslut ; }
            set { _isForenklatArsbokslut = value ; }
        }

        public bool SieImported
        {
            get { return _sieImported ; }
            set { _sieImported = value ; }
        }

        public bool? RememberLastWorksheet
        {
            get { return _rememberLastWorksheet ; }
            set { _rememberLastWorksheet = value ; }
        }

        public bool IsRoundOffWarning
        {
            get { return _isRoundOffWarning ; }
            set { _isRoundOffWarning = value ; }
        }

        public bool MedlemISvenskaKyrkan
        {
            get { return _medlemISvenskaKyrkan; }
            set { _medlemISvenskaKyrkan = value; }
        }

        public bool UseEgenKommunalSkatt
        {
            get { return _useEgenKommunalSkatt; }
            set { _useEgenKommunalSkatt = value; }
        }

        public int TypeOfDeclaration
        {
            get { return _typeOfDeclaration ; }
            set { _typeOfDeclaration = value ; }
        }

        public int RoundOffSum
        {
            get { return _roundOffSum; }
            set { _roundOffSum = value; }
        }

        public int RoundOffKey1Index
        {
            get { return _roundOffKey1Index; }
            set { _roundOffKey1Index = value; }
        }

        public int RoundOffKey2Index
        {
            get { return _roundOffKey2Index; }
            set { _roundOffKey2Index = value; }
        }

        public double Civilstand
        {
            get { return _civilstand; }
            set { _civilstand = value; }
        }        

        public double ForsamlingsSkatt
        {
            get { return _forsamlingsSkatt; }
            set { _forsamlingsSkatt = value; }
        }       
      
        public double KommunSkatt
        {
            get { return _kommunSkatt; }
            set { _kommunSkatt = value; }
        }        

        public double BegravningsSkatt
        {
            get { return _begravningsSkatt; }
            set { _begravningsSkatt = value; }
        }        
        

        public string Forsamling
        {
            get { return _forsamling; }
            set { _forsamling = value; }
        }        

        public string LkfKod
        {
            get { return _lkfKod; }
            set { _lkfKod = value; }
        }

        public string Kommun
        {
            get { return _kommun; }
            set { _kommun = value; }
        }

        /// <summary>
        /// Neither ResetAppData nor the save list touches this list, so it stays null until a
        /// caller assigns it.
        /// </summary>
        public List<string> FormsInitialized
        {
            get { return _formsInitialized; }
            set { _formsInitialized = value; }
        }        

        public string SruIndelningMall
        {
            get { return _sruIndelningMall; }
            set { _sruIndelningMall = value; }
        }

        public bool SRULamnad
        {
            get { return _sruLamnad; }
            set { _sruLamnad = value; }
        }        

        public bool LamnasViaSRU
        {
            get { return _lamnasViaSRU; }
            set { _lamnasViaSRU = value; }
        }

        /// <summary>
        /// Values outside INGET, ENLIGTPLAN and INDIVIDUELLT can reach this field through the
        /// unchecked casts in the import and in FromSaveList.
        /// </summary>
        public AnstandStatus StatusAnstand
        {
            get { return _statusAnstand; }
            set { _statusAnstand = value; }
        }

        public string DatumAnstandEnligtPlan
        {
            get { return _datumAnstandEnligtPlan; }
            set { _datumAnstandEnligtPlan = value; }
        }

        public string DatumAnstandIndividuellt
        {
            get { return _datumAnstandIndividuellt; }
            set { _datumAnstandIndividuellt = value; }
        }

        public string DatumSRULamnad
        {
            get { return _datumSRULamnad; }
            set { _datumSRULamnad = value; }
        }

        public string DatumAnstandSokt
        {
            get { return _datumAnstandSokt; }
            set { _datumAnstandSokt = value; }
        }

        public string DatumHosKlient
        {
            get { return _datumHosKlient; }
            set { _datumHosKlient = value; }
        }

        public string DatumUnderskriven
        {
            get { return _datumUnderskriven; }
            set { _datumUnderskriven = value; }
        }

        /// <summary>
        /// Wraps the inherited field _datumTillSKM, which this class saves and restores by name.
        /// </summary>
        public string DatumTillSKM
        {
            get { return _datumTillSKM; }
            set { _datumTillSKM = value; }
        }

        public bool ShowBorsDlg
        {
            get { return _showBorsDlg; }
            set { _showBorsDlg = value; }
        }

        public bool ShowVardepapper
        {
            get { return _showVardepapper; }
            set { _showVardepapper = value; }
        }                

        public string StartYearBR
        {
            get { return _startYearBR; }
            set { _startYearBR = value; }
        }        

        public string StartYearBJA
        {
            get { return _startYearBJA; }
            set { _startYearBJA = value; }
        }

        public bool ShowSelvato
        {
            get { return _showSelvato; }
            set { _showSelvato = value; }
        }

        /// <summary>
        /// Reset to false and saved with BoolToString like the other filing flags.
        /// </summary>
        public bool ContainsFormForExportSRU
        {
            get { return _containsFormForExportSRU; }
            set { _containsFormForExportSRU = value ; }
        }

    }
}
