/*
 * Defines the string keys for basic information fields as constants in one static class. Most
 * values equal their constant names, but the last eight are all lowercase, so any case-sensitive
 * lookup has to use the constants rather than retyped names. The ExtraText keys skip numbers 3 to
 * 5 and 13.
 */
namespace CoreInfo
{
    public static class BasInfoConstants
    { 
        /// <summary>
        /// PersonalNo, NoterasIWinKlient and Comments have the same text as the matching constants
        /// in AppDataConstants, so both classes address the same keys.
        /// </summary>
        public const string PersonalNo = "PersonalNo"; 
        public const string Name = "Name"; 
        public const string StreetAddress = "StreetAddress"; 
        public const string ZipCode = "ZipCode"; 
        public const string City = "City"; 
        public const string TelephoneNo = "TelephoneNo"; 
        public const string TelephoneNoArb = "TelephoneNoArb"; 
        public const string CustomNo = "CustomNo"; 
        public const string Sate = "Sate"; 
        public const string Civilstand = "Civilstand"; 
        public const string NoAdressFormat = "NoAdressFormat"; 
        public const string NoterasIWinKlient = "NoterasIWinKlient"; 
        public const string Arkiverad = "Arkiverad"; 
        public const string Comments = "Comments"; 
        public const string Country = "Country"; 
        public const string ExtraText1 = "ExtraText1"; 
        public const string ExtraText2 = "ExtraText2"; 
        public const string ExtraText6 = "ExtraText6"; 
        public const string ExtraText7 = "ExtraText7"; 
        public const string ExtraText8 = "ExtraText8"; 
        public const string ExtraText9 = "ExtraText9"; 
        public const string ExtraText10 = "ExtraText10"; 
        public const string ExtraText11 = "ExtraText11"; 
        public const string ExtraText12 = "ExtraText12"; 
        public const string ExtraText14 = "ExtraText14"; 
        public const string ExtraText15 = "ExtraText15"; 
        public const string Beskrivningavverksamhet = "beskrivningavverksamhet"; 
        public const string Branch = "branch"; 
        public const string Speciellalagar = "speciellalagar"; 
        public const string Ovrigviktiginfo = "ovrigviktiginfo"; 
        public const string Foretagetsregdatum = "foretagetsregdatum"; 
        public const string Uppdragsavtalunderskrivet = "uppdragsavtalunderskrivet"; 
        public const string Evreviderat = "evreviderat"; 
        public const string Infoomverksamhetenkommentar = "infoomverksamhetenkommentar"; 
    }
}
