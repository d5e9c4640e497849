/*
 * Keeps six document options (an automatic-rounding flag, a rounding amount, two heading texts and
 * two display flags) and turns them into a flat list of strings and back. The constructor resets
 * every option to its default. GetAsSaveList writes the values in a fixed order between two marker
 * strings. FromSaveList reads them back by position from index 0, so the list it gets must begin
 * at the first value rather than at the opening marker, and must keep that same order.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CoreCommonTypes;
using CoreUtilities;
using CoreMain;
using CoreFileSerializer;
using CoreInfo;
using System.Xml.Serialization;

namespace DocumentSettings
{
    [Serializable]
    [XmlInclude(typeof(DocSettings))]
    public class WinSkattDocSettings : DocSettings
    {
        private bool avrundaAutomatisktOmDiff;
        private long avrundaVidDiffBelopp;
        private string forDifferensRRtillRubrik;
        private string forDifferensBRtillRubrik;
        private bool visaNamnOrgNo;
        private bool visaInteIBvidK2ForstaRakenskapsAr;
        

        public WinSkattDocSettings()
        {
            // A new instance gets the same defaults as an explicit reset.
            ResetDocSettings();
        }

        /// <summary>
        /// Sets both flags and both display options to false, the amount to 0 and the headings to
        /// empty strings, all through the public properties.
        /// </summary>
        public override void ResetDocSettings()
        {
            AvrundaAutomatisktOMDiff = false;
            AvrundaVidDiffBelopp = 0;
            ForDifferensRRtillRubrik = "";
            ForDifferensBRtillRubrik = "";
            VisaNamnOrgNo = false;
            VisaInteIBvidK2ForstaRakenskapsAr = false;
        }

        /// <summary>
        /// Booleans go through BoolToString and the amount through ToString, so each item is a
        /// string. Adding or reordering an item here needs the same change in FromSaveList, which
        /// reads by index.
        /// </summary>
        public List<object> GetAsSaveList()
        {
            return new List<object>() {
                "~<~",
                FileSerializer.Constants.BoolToString(AvrundaAutomatisktOMDiff),
                AvrundaVidDiffBelopp.ToString(),
                ForDifferensRRtillRubrik,
                ForDifferensBRtillRubrik,
                FileSerializer.Constants.BoolToString(VisaNamnOrgNo),
                FileSerializer.Constants.BoolToString(VisaInteIBvidK2ForstaRakenskapsAr),
                "~>~"
            };
        }

        /// <summary>
        /// Each item is cast to string before it is parsed. Fewer than six items throws
        /// ArgumentOutOfRangeException, a non-string item throws InvalidCastException, and a
        /// non-numeric amount makes long.Parse throw FormatException.
        /// </summary>
        public void FromSaveList(List<object> saveList)
        {
            int index = 0;
            AvrundaAutomatisktOMDiff = FileSerializer.Constants.StringToBool((string)saveList[index++]);
            AvrundaVidDiffBelopp = long.Parse((string)saveList[index++]);
            ForDifferensRRtillRubrik = (string)saveList[index++];
            ForDifferensBRtillRubrik = (string)saveList[index++];
            VisaNamnOrgNo = FileSerializer.Constants.StringToBool((string)saveList[index++]);
            VisaInteIBvidK2ForstaRakenskapsAr = FileSerializer.Constants.StringToBool((string)saveList[index++]);
        }
        
        public bool AvrundaAutomatisktOMDiff { get => avrundaAutomatisktOmDiff; set => avrundaAutomatisktOmDiff = value; }
        public long AvrundaVidDiffBelopp { get => avrundaVidDiffBelopp; set => avrundaVidDiffBelopp = value; }
        public string ForDifferensRRtillRubrik { get => forDifferensRRtillRubrik; set => forDifferensRRtillRubrik = value; }
        public string ForDifferensBRtillRubrik { get => forDifferensBRtillRubrik; set => forDifferensBRtillRubrik = value; }
        public bool VisaNamnOrgNo { get => visaNamnOrgNo; set => visaNamnOrgNo = value; }
        public bool VisaInteIBvidK2ForstaRakenskapsAr { get => visaInteIBvidK2ForstaRakenskapsAr; set => visaInteIBvidK2ForstaRakenskapsAr = value; }
    }
}
