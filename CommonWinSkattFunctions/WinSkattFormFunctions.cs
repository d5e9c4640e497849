/*
 * Helper methods for the tax form window that read and write form fields by control number and
 * occurrence, check what the user typed, and derive values from it. Most methods take a control
 * number and an optional occurrence, and treat an occurrence of 0 as the current one from
 * GetMultNo before calling GetField, GetXField or SetField. The person-number checks build on one
 * another: IsPensionarGamlaSystemet calls OverHundredYearsOld and BornAfter2000, and BornAfter2000
 * calls OverHundredYearsOld itself. The two dialog methods read the dialog's Cancel flag after
 * Open and write nothing when it is set; after their writes they call UpdateCtrls so the screen
 * shows the new values. The validators warn through QuickMessage rather than throwing, and all of
 * them except the person-number check also clear or zero the field they reject.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Threading;

using ActiproSoftware.Windows.Controls.Ribbon.Controls;

using CoreCommonTypes;

using CoreFormModel;

using CoreInfo;

using CoreMainForm;

using CoreSharedResources.Dialogs;

using CoreWarningManager;

using WinSkattDialogs;

using WinSkattMainClass;

namespace CommonWinSkattFunctions
{
    public partial class WinSkattForm : MainForm
    {
        /// <summary>
        /// Returns true when the two-digit year in an 11-character personal number is not above the
        /// current two-digit year, so it is read as a 2000s birth. With a current year of 24, "05"
        /// gives true and "85" gives false. Any other length, or a "+" marking someone over a
        /// hundred, gives false.
        /// </summary>
        public bool BornAfter2000(string pnr)
        {
            // Only the 11-character form with a separator at index 6 is read. A 10-character
            // number without a separator returns false here, so a caller such as
            // IsPensionarGamlaSystemet puts it in the 1900s.
            if (pnr.Length != 11)
            {
                return false;
            } // personnumret har inte riktigt format

            // A "+" separator skips the year comparison entirely and falls through to the final
            // false, so such a number is never read as a 2000s birth.
            if (!OverHundredYearsOld(pnr))
            {
                // Pensionärerna borde inte ports in...
                string birthYY = pnr.Substring(0, 2); // fick inte att fungera med FormattString.Substring(pnr,0,2)
                // The upper bound of 99 only fails for values that are not two plain digits.
                // Inside 00 to 99, only the comparison with the current year + 1 decides the
                // century.
                if (FormatString.StringToLong(birthYY) >= FormatString.StringToLong(GetTwoDigitYearString) + 1 && FormatString.StringToLong(birthYY) <= 99)
                {
                    // Example with a current two-digit year of 24: "85" gives 85 >= 25, so the
                    // birth is not read as a 2000s one and the caller uses the 1900s.
                    return false;
                }
                else
                {
                    // Example with a current two-digit year of 24: "24" equals the current year
                    // and "05" is below it, so both are read as 2000s births, including someone
                    // born this year.
                    return true;
                }
            }

            // Reached only for an 11-character number whose separator is "+".
            return false;
        }

        /// <summary>
        /// The "+" at index 6 is the separator in an 11-character number. A number without a
        /// separator, or with "-", never counts as over a hundred here.
        /// </summary>
        public static bool OverHundredYearsOld(string pnr)
        {
            // The length check comes first so that Substring(6, 1) below can never run on a string
            // too short to have an index 6.
            if (pnr.Length != 11)
            {
                return false;
            } // personnumret har inte riktigt format

            // Pensionärerna borde inte ports in...
            if (pnr.Substring(6, 1) == "+")
            {
                // Only the character at index 6 is looked at; the digits around it are not checked
                // here.
                return true;
            }

            // A "-" separator, or any other character at index 6, gives false.
            return false;
        }

        /// <summary>
        /// An empty argument falls back to the person number in the basic info. Someone over a
        /// hundred, or born in 1937 or earlier, counts as being on the old system. The century
        /// comes from BornAfter2000, so "37" becomes 1937 and "05" becomes 2005.
        /// </summary>
        public bool IsPensionarGamlaSystemet(string pNo = "")
        {
            // Only the empty default triggers the fallback. The stored number is read again on
            // each call, so later changes to the basic info are picked up.
            if (pNo.Length == 0)
            {
                pNo = WinSkattMain.Instance.BasInfo.PersonNo;
            }
            // This runs before the year is read because BornAfter2000 returns false for a "+"
            // number, which would put it in the 1900s. Example: "450101+1234" would become 1945
            // and give false below, but this check returns true first.
            if (OverHundredYearsOld(pNo))
            {
                return true;
            }
            // Stays empty for numbers too short to hold a year, and is then not used.
            string year = "";
            // A number of two characters or fewer has no year to read, so it returns false. A
            // number of 3 to 10 characters still gets a year, because BornAfter2000 then returns
            // false and the century becomes "19".
            if (pNo.Length > 2)
            {
                // The century comes from the current two-digit year via BornAfter2000, so the same
                // two digits can change century as the years pass.
                if (BornAfter2000(pNo))
                {
                    // Example with a current two-digit year of 24: "050101-1234" gives "2005",
                    // which is above 1937 and returns false below.
                    year = "20" + pNo.Substring(0, 2);
                }
                else
                {
                    // Example: "370101-1234" gives "1937" and counts as the old system below,
                    // while "380101-1234" gives "1938" and does not.
                    year = "19" + pNo.Substring(0, 2);
                }

                // The year string and the limit are compared as numbers, so "1937" and earlier
                // give true. Only the first two characters of pNo are used, whatever follows them.
                return FormatString.StringToDouble(year) <= FormatString.StringToDouble("1937");
            }

            // Reached for numbers of at most two characters, including an empty stored person
            // number after the fallback above.
            return false;
        }

        /// <summary>
        /// The worksheet is re-summed only when the dialog was not cancelled. Controls are
        /// refreshed before the warnings are reinitialised and re-evaluated for the current form,
        /// page and occurrence, so the warnings see the new sums.
        /// </summary>
        public void GrunddataK10()
        {
            // Cancel is read right after Open returns, so whether anything below runs depends on
            // how the user left the dialog.
            WinSkattDialogs.GrunddataK10.Open();

            if (!WinSkattDialogs.GrunddataK10.Cancel)
            {
                // The template form for the current page and occurrence is cast to the worksheet
                // type. The explicit cast throws if CreateTemplateForm returns a form of another
                // type.
                WinSkattFormWorksheet winSkattForm =
                    (WinSkattFormWorksheet)
                    WinSkattMain.Instance.CreateTemplateForm(PageNo, MultNo);
                // The totals are computed before UpdateCtrls and the warnings read the fields, so
                // both see summed values rather than stale ones.
                winSkattForm.SumAll();

                // Refreshes this form's controls from the field values now stored.
                UpdateCtrls();

                // ReInitialize runs before UpdateCurrentForm, so the current form, page and
                // occurrence are evaluated against the rebuilt warning state.
                WarningManager.Instance.ReInitialize();
                WarningManager.Instance.UpdateCurrentForm(FormNo, MultNo, PageNo);
            }
        }

        /// <summary>
        /// An empty field is accepted without a message. A valid number without a hyphen gets one
        /// inserted after the sixth character, so "8501011234" becomes "850101-1234". An invalid
        /// number is reported and left as typed.
        /// </summary>
        public void CheckPersonNumber(long controlNo, long multNo = 0)
        {
            // A multNo of 0 means the current occurrence, so every read below addresses the same
            // occurrence.
            if (multNo == 0)
            {
                multNo = GetMultNo();
            }

            // An empty text field is not validated, so clearing a field never raises the warning.
            if (GetXField(controlNo, multNo) == "")
            {
                // XField fungerar eftersom strängar förmodligen inte är formaterade
                return;
            }

            // The field text is passed as typed, with or without a hyphen, so the validator sees
            // both forms of the number.
            if (!ValidatePersonNumber(GetXField(controlNo, multNo)))
            {
                // Unlike the date and country-code checks, the invalid text is left in the field
                // so the user can correct it.
                QuickMessage.Show("Felaktigt person/organisationsnummer.", QuickMessage.Image.Warning);
                return;
            }
            else
            {
                // Only text with no hyphen at all is changed; text that already holds a hyphen is
                // left as it is, wherever the hyphen sits. Insert(6, "-") puts the hyphen between
                // the sixth and seventh characters.
                if (!GetXField(controlNo, multNo).Contains("-"))
                {
                    // SetField is called without multNo, unlike the reads above. When a nonzero
                    // multNo other than the current one is passed, the write goes through the
                    // overload that does not take it.
                    SetField(controlNo, GetXField(controlNo, multNo).Insert(6, "-"), multNo);
                }
            }
        }

        /// <summary>
        /// When the range cannot be parsed, or its end month is before its start month, the user is
        /// warned and the field is cleared. dateOK is true going in and is only turned false by the
        /// validator.
        /// </summary>
        public void CheckMYearShort(long controlNo, long multNo = 0)
        {
            // As in the other checks, 0 stands for the current occurrence, which is then used for
            // both the read and the clearing write.
            if (multNo == 0)
            {
                multNo = GetMultNo();
            }

            // This is a second result beside the return value and means that the months are in
            // order. It starts true, so it stays true unless the validator clears it.
            bool dateOK = true;
            // The return value answers whether the text can be read in the ÅÅMM-ÅÅMM form, and
            // dateOK answers whether the months are in order. Both are checked, in that order.
            if (!Date.ValidateMonthDatesShort(GetXField(controlNo, multNo), ref dateOK))
            {
                // The field is emptied through SetField with "", and the return skips the order
                // check, which would mean nothing for text that did not parse.
                QuickMessage.Show("Felaktigt datum (ÅÅMM-ÅÅMM).", QuickMessage.Image.Warning);
                SetField(controlNo, "", multNo);
                return;
            }

            // Reached only when the text parsed, so this warning is about the order of the months
            // alone.
            if (!dateOK)
            {
                QuickMessage.Show("Slutmånad är före startmånad.", QuickMessage.Image.Warning);
                // No return follows, but nothing else comes after this, so the method ends here
                // either way.
                SetField(controlNo, "", multNo);
            }
        }

        /// <summary>
        /// Accepts only the two-letter codes listed in the switch. Input is upper-cased with the
        /// current culture and written back before checking. An invalid or wrong-length entry is
        /// warned about and zeroed, and "" is returned; an empty field returns "" with no message.
        /// </summary>
        public string CheckCountryCodeEES(long controlNo)
        {
            // Stays "" when the field is empty, and that is the value the last return gives back.
            string ctrlText = "";
            // Holds the first letter, which selects the group in the outer switch.
            string fieldOne = "";

            // IsAnythingInField decides whether there is input at all, so an empty field returns
            // "" without a warning or a write.
            if (IsAnythingInField(controlNo))
            {
                ctrlText = GetXField(controlNo);
                // Upper-casing first lets lower-case input such as "se" match the upper-case cases
                // below.
                ctrlText = ctrlText.ToUpper(CultureInfo.CurrentCulture);

                // Any other length, whether one letter or three, goes to the else branch, which
                // warns and zeroes the field just like an unlisted pair.
                if (ctrlText.Length == 2)
                {
                    // The upper-cased text is written back before the check, so a valid code shows
                    // in capitals. For an invalid code this write is replaced by SetZeroField
                    // further down.
                    SetField(controlNo, ctrlText);
                    // The two letters are compared as one-character strings: the outer switch on
                    // the first letter picks a group, and the inner switch accepts only the second
                    // letters listed there.
                    fieldOne = ctrlText.Substring(0, 1);
                    string fieldTwo = ctrlText.Substring(1, 1);
                    // Starts true and is cleared by any default branch, inner or outer, so only a
                    // listed pair leaves it true.
                    bool isValid = true;

                    // Example: "DE" enters case "D" and matches "E", so isValid stays true. "DX"
                    // enters case "D" but hits the inner default, and "XX" hits the outer default;
                    // both give false.
                    switch (fieldOne)
                    {
                        case "A":
                            switch (fieldTwo)
                            {
                                case "T":
                                    break;
                                default:
                                    isValid = false;
                                    break;
                            }
                            break;
                        case "B":
                            switch (fieldTwo)
                            {
                                case "E":
                                case "G":
                                    break;
                                default:
                                    isValid = false;
                                    break;
                            }
                            break;
                        case "C":
                            switch (fieldTwo)
                            {
                                case "Y":
                                case "Z":
                                    break;
                                default:
                                    isValid = false;
                                    break;
                            }
                            break;
                        case "D":
                            switch (fieldTwo)
                            {
                                case "E":
                                case "K":
                                    break;
                                default:
                                    isValid = false;
                                    break;
                            }
                            break;
                        case "E":
                            switch (fieldTwo)
                            {
                                case "E":
                                case "S":
                                    break;
                                default:
                                    isValid = false;
                                    break;
                            }
                            break;
                        case "F":
                            switch (fieldTwo)
                            {
                                case "I":
                                case "R":
                                    break;
                                default:
                                    isValid = false;
                                    break;
                            }
                            break;
                        case "G":
                            switch (fieldTwo)
                            {
                                case "B":
                                case "I":
                                case "R":
                                    break;
                                default:
                                    isValid = false;
                                    break;
                            }
                            break;
                        case "H":
                            switch (fieldTwo)
                            {
                                case "U":
                                    break;
                                default:
                                    isValid = false;
                                    break;
                            }
                            break;
                        case "I":
                            switch (fieldTwo)
                            {
                                case "E":
                                case "S":
                                case "T":
                                    break;
                                default:
                                    isValid = false;
                                    break;
                            }
                            break;
                        case "L":
                            switch (fieldTwo)
                            {
                                case "I":
                                case "T":
                                case "U":
                                case "V":
                                    break;
                                default:
                                    isValid = false;
                                    break;
                            }
                            break;
                        case "M":
                            switch (fieldTwo)
                            {
                                case "T":
                                    break;
                                default:
                                    isValid = false;
                                    break;
                            }
                            break;
                        case "N":
                            switch (fieldTwo)
                            {
                                case "L":
                                case "O":
                                    break;
                                default:
                                    isValid = false;
                                    break;
                            }
                            break;
                        case "P":
                            switch (fieldTwo)
                            {
                                case "L":
                                case "T":
                                    break;
                                default:
                                    isValid = false;
                                    break;
                            }
                            break;
                        case "R":
                            switch (fieldTwo)
                            {
                                case "O":
                                    break;
                                default:
                                    isValid = false;
                                    break;
                            }
                            break;
                        case "S":
                            switch (fieldTwo)
                            {
                                case "E":
                                case "I":
                                case "K":
                                    break;
                                default:
                                    isValid = false;
                                    break;
                            }
                            break;
                        // Any first letter without its own group lands here, for example "J" or
                        // "Z" in this list.
                        default:
                            isValid = false;
                            break;
                    }

                    if (isValid)
                    {
                        // The upper-cased code is returned, the same text that was written to the
                        // field.
                        return ctrlText;
                    }

                    // Reached for a two-letter text that is not in the list.
                    QuickMessage.Show(
                        "Ni har ej angivit giltig EES landkod! Lista på landkoder finner ni i Informationsbanken.",
                        QuickMessage.Image.Warning);
                    // The field is reset through SetZeroField here, whereas the date check clears
                    // with SetField and "".
                    SetZeroField(controlNo);
                    // The assignment inside the return only yields "", because ctrlText is not
                    // used afterwards.
                    return ctrlText = "";
                }
                else
                {
                    // The wrong-length case shows the same message as an unlisted pair, so the
                    // user is not told which rule failed.
                    QuickMessage.Show(
                        "Ni har ej angivit giltig EES landkod! Lista på landkoder finner ni i Informationsbanken.",
                        QuickMessage.Image.Warning);
                    SetZeroField(controlNo);
                    return ctrlText = "";
                }
            }
            // Reached only when the field was empty, with ctrlText still at its starting "".
            return ctrlText;
        }

        /// <summary>
        /// Works the same way as the EES check but with a much longer list of codes. Empty input
        /// returns "" silently, and anything that is not two characters or not listed is warned
        /// about, zeroed and returned as "".
        /// </summary>
        public string CheckCountryCode(long controlNo)
        {
            // As in the EES check, this stays "" for an empty field and for any rejected input.
            string ctrlText = "";
            string fieldOne = "";

            if (IsAnythingInField(controlNo))
            {
                ctrlText = GetXField(controlNo);
                ctrlText = ctrlText.ToUpper(CultureInfo.CurrentCulture);

                // Three-letter input is rejected, not shortened to two letters.
                if (ctrlText.Length == 2)
                {
                    // Written back in capitals before the check, just as in the EES version.
                    SetField(controlNo, ctrlText);
                    fieldOne = ctrlText.Substring(0, 1);
                    string fieldTwo = ctrlText.Substring(1, 1);
                    bool isValid = true;

                    // Each list has its own switch, so adding a code to one check does not add it
                    // to the other.
                    switch (fieldOne)
                    {
                        // Within a group the order of the cases has no effect, because every
                        // listed letter falls through to the same break.
                        case "A":
                            switch (fieldTwo)
                            {
                                case "F":
                                case "I":
                                case "L":
                                case "D":
                                case "O":
                                case "G":
                                case "R":
                                case "M":
                                case "N":
                                case "U":
                                case "X":
                                case "Z":
                                case "E":
                                case "S":
                                case "T":
                                case "Q":
                                case "W":
                                    break;
                                default:
                                    isValid = false;
                                    break;
                            }
                            break;
                        case "B":
                            switch (fieldTwo)
                            {
                                case "S":
                                case "H":
                                case "D":
                                case "B":
                                case "E":
                                case "Z":
                                case "J":
                                case "T":
                                case "O":
                                case "A":
                                case "W":
                                case "R":
                                case "M":
                                case "N":
                                case "G":
                                case "F":
                                case "I":
                                case "Y":
                                case "V":
                                    break;
                                default:
                                    isValid = false;
                                    break;
                            }
                            break;
                        case "C":
                            switch (fieldTwo)
                            {
                                case "A":
                                case "C":
                                case "F":
                                case "K":
                                case "L":
                                case "N":
                                case "O":
                                case "R":
                                case "U":
                                case "Y":
                                case "D":
                                case "I":
                                case "M":
                                case "V":
                                case "G":
                                case "H":
                                case "X":
                                case "Z":
                                    break;
                                default:
                                    isValid = false;
                                    break;
                            }
                            break;
                        case "D":
                            switch (fieldTwo)
                            {
                                case "K":
                                case "J":
                                case "M":
                                case "O":
                                case "E":
                                case "Z":
                                    break;
                                default:
                                    isValid = false;
                                    break;
                            }
                            break;
                        case "E":
                            switch (fieldTwo)
                            {
                                case "C":
                                case "G":
                                case "H":
                                case "R":
                                case "E":
                                case "T":
                                case "S":
                                    break;
                                default:
                                    isValid = false;
                                    break;
                            }
                            break;
                        case "F":
                            switch (fieldTwo)
                            {
                                case "J":
                                case "I":
                                case "K":
                                case "O":
                                case "R":
                                case "M":
                                    break;
                                default:
                                    isValid = false;
                                    break;
                            }
                            break;
                        case "G":
                            switch (fieldTwo)
                            {
                                case "B":
                                case "F":
                                case "G":
                                case "I":
                                case "L":
                                case "P":
                                case "U":
                                case "Q":
                                case "A":
                                case "M":
                                case "E":
                                case "H":
                                case "R":
                                case "D":
                                case "T":
                                case "N":
                                case "W":
                                case "Y":
                                case "S":
                                    break;
                                default:
                                    isValid = false;
                                    break;
                            }
                            break;
                        case "H":
                            switch (fieldTwo)
                            {
                                case "T":
                                case "N":
                                case "R":
                                case "U":
                                case "M":
                                case "K":
                                    break;
                                default:
                                    isValid = false;
                                    break;
                            }
                            break;
                        case "I":
                            switch (fieldTwo)
                            {
                                case "M":
                                case "N":
                                case "D":
                                case "Q":
                                case "R":
                                case "E":
                                case "O":
                                case "S":
                                case "L":
                                case "T":
                                    break;
                                default:
                                    isValid = false;
                                    break;
                            }
                            break;
                        case "J":
                            switch (fieldTwo)
                            {
                                case "E":
                                case "M":
                                case "P":
                                case "O":
                                    break;
                                default:
                                    isValid = false;
                                    break;
                            }
                            break;
                        case "K":
                            switch (fieldTwo)
                            {
                                case "M":
                                case "H":
                                case "Z":
                                case "E":
                                case "G":
                                case "I":
                                case "W":
                                case "R":
                                case "N":
                                case "Y":
                                case "P":
                                    break;
                                default:
                                    isValid = false;
                                    break;
                            }
                            break;
                        case "L":
                            switch (fieldTwo)
                            {
                                case "A":
                                case "S":
                                case "V":
                                case "B":
                                case "R":
                                case "Y":
                                case "I":
                                case "T":
                                case "U":
                                case "C":
                                case "K":
                                    break;
                                default:
                                    isValid = false;
                                    break;
                            }
                            break;
                        case "M":
                            switch (fieldTwo)
                            {
                                case "E":
                                case "G":
                                case "K":
                                case "W":
                                case "Y":
                                case "V":
                                case "L":
                                case "T":
                                case "A":
                                case "H":
                                case "R":
                                case "U":
                                case "X":
                                case "Z":
                                case "D":
                                case "C":
                                case "N":
                                case "M":
                                case "O":
                                case "Q":
                                case "S":
                                case "P":
                                    break;
                                default:
                                    isValid = false;
                                    break;
                            }
                            break;
                        case "N":
                            switch (fieldTwo)
                            {
                                case "A":
                                case "R":
                                case "L":
                                case "P":
                                case "I":
                                case "E":
                                case "G":
                                case "O":
                                case "Z":
                                case "U":
                                case "F":
                                case "C":
                                    break;
                                default:
                                    isValid = false;
                                    break;
                            }
                            break;
                        // This group accepts a single second letter, so any other pair starting
                        // with "O" is rejected.
                        case "O":
                            switch (fieldTwo)
                            {
                                case "M":
                                    break;
                                default:
                                    isValid = false;
                                    break;
                            }
                            break;
                        case "P":
                            switch (fieldTwo)
                            {
                                case "H":
                                case "K":
                                case "W":
                                case "A":
                                case "G":
                                case "Y":
                                case "E":
                                case "L":
                                case "T":
                                case "F":
                                case "N":
                                case "R":
                                case "S":
                                case "M":
                                    break;
                                default:
                                    isValid = false;
                                    break;
                            }
                            break;
                        // Like "O", this group has just one accepted second letter.
                        case "Q":
                            switch (fieldTwo)
                            {
                                case "A":
                                    break;
                                default:
                                    isValid = false;
                                    break;
                            }
                            break;
                        case "R":
                            switch (fieldTwo)
                            {
                                case "O":
                                case "S":
                                case "W":
                                case "E":
                                case "U":
                                    break;
                                default:
                                    isValid = false;
                                    break;
                            }
                            break;
                        case "S":
                            switch (fieldTwo)
                            {
                                case "V":
                                case "B":
                                case "M":
                                case "T":
                                case "A":
                                case "N":
                                case "C":
                                case "L":
                                case "G":
                                case "K":
                                case "I":
                                case "O":
                                case "D":
                                case "R":
                                case "E":
                                case "Z":
                                case "Y":
                                case "H":
                                case "J":
                                    break;
                                default:
                                    isValid = false;
                                    break;
                            }
                            break;
                        case "T":
                            switch (fieldTwo)
                            {
                                case "W":
                                case "J":
                                case "Z":
                                case "D":
                                case "H":
                                case "G":
                                case "O":
                                case "T":
                                case "N":
                                case "R":
                                case "M":
                                case "V":
                                case "F":
                                case "K":
                                case "C":
                                case "P":
                                    break;
                                default:
                                    isValid = false;
                                    break;
                            }
                            break;
                        case "U":
                            switch (fieldTwo)
                            {
                                case "M":
                                case "G":
                                case "A":
                                case "Y":
                                case "S":
                                case "Z":
                                    break;
                                default:
                                    isValid = false;
                                    break;
                            }
                            break;
                        case "V":
                            switch (fieldTwo)
                            {
                                case "G":
                                case "C":
                                case "U":
                                case "A":
                                case "E":
                                case "N":
                                case "I":
                                    break;
                                default:
                                    isValid = false;
                                    break;
                            }
                            break;
                        case "W":
                            switch (fieldTwo)
                            {
                                case "S":
                                case "F":
                                    break;
                                default:
                                    isValid = false;
                                    break;
                            }
                            break;
                        // The outer cases need not be in alphabetical order; "Z" coming before "Y"
                        // changes nothing.
                        case "Z":
                            switch (fieldTwo)
                            {
                                case "A":
                                case "M":
                                case "W":
                                    break;
                                default:
                                    isValid = false;
                                    break;
                            }
                            break;
                        case "Y":
                            switch (fieldTwo)
                            {
                                case "E":
                                case "U":
                                case "T":
                                    break;
                                default:
                                    isValid = false;
                                    break;
                            }
                            break;
                        // First letters with no group of their own here, such as "X", fall to this
                        // default.
                        default:
                            isValid = false;
                            break;
                    }

                    // Only a pair that passed both switches reaches this return with the
                    // upper-cased text.
                    if (isValid)
                    {
                        return ctrlText;
                    }

                    // The warning names the general list, unlike the EES version's message.
                    QuickMessage.Show("Ni har ej angivit giltig landkod! Lista på landkoder finner ni i Informationsbanken.", QuickMessage.Image.Warning);
                    // Resets the rejected entry so the invalid code does not stay in the field.
                    SetZeroField(controlNo);
                    return ctrlText = "";
                }
                else
                {
                    // The wrong-length branch repeats the same warning and reset as an unlisted
                    // pair.
                    QuickMessage.Show("Ni har ej angivit giltig landkod! Lista på landkoder finner ni i Informationsbanken.", QuickMessage.Image.Warning);
                    SetZeroField(controlNo);
                    return ctrlText = "";
                }
            }
            // Reached only for an empty field, returning the initial "".
            return ctrlText;
        }

        /// <summary>
        /// Uses the GetField overload without an occurrence. Example: 500 in the first control and
        /// 200 in the second gives 300, and swapping them gives -300, which is returned as is.
        /// </summary>
        public double Diff(long controlNo1, long controlNo2)
        {
            return GetField(controlNo1) - GetField(controlNo2);
        }

        /// <summary>
        /// Lets the two values come from different occurrences, such as two rows of one form; no
        /// occurrence of 0 is replaced here.
        /// </summary>
        public double Diff(long controlNo1, long multNo1, long controlNo2, long multNo2)
        {
            return GetField(controlNo1, multNo1) - GetField(controlNo2, multNo2);
        }

        /// <summary>
        /// A zero divisor gives 0 instead of infinity or NaN. A negative divisor still divides.
        /// </summary>
        public double DivideraMedAntal(long controlNo, long antalControlNo)
        {
            // Example: 1000 over 4 gives 250, and 1000 over 0 gives 0 rather than infinity.
            if (GetField(antalControlNo) == 0)
            {
                return 0;
            }
            else
            {
                // The divisor field is read a second time here, after the zero check.
                return GetField(controlNo) / GetField(antalControlNo);
            }
        }

        /// <summary>
        /// A numeric field counts as empty when its value is 0, and a text field when its string
        /// has no characters. So a numeric field holding 0 is reported empty.
        /// </summary>
        public bool EmptyField(long ControlNo, long multNo = 0)
        {
            // A multNo of 0 stands for the current occurrence, which both the type check and the
            // read then use.
            if (multNo == 0)
            {
                multNo = GetMultNo();
            }

            // The field's type decides which test applies, so callers can pass either kind of
            // control without knowing which one it is.
            if (IsNumericFld(ControlNo, multNo))
            {
                // Any nonzero value, negative ones included, makes the field count as filled.
                if (GetField(ControlNo, multNo) != 0)
                {
                    return false;
                }
            }
            else
            {
                // Any character, a single space included, makes a text field count as filled.
                if (GetXField(ControlNo, multNo).Length != 0)
                {
                    return false;
                }
            }
            // Reached when the numeric value is 0 or the text has no characters.
            return true;
        }

        /// <summary>
        /// Clears one field in the way its type needs: 0.0 for a numeric field and "" for a text
        /// field. A multNo of 0 is first replaced by the current occurrence.
        /// </summary>
        public void EmptyOneField(long controlNo, long multNo = 0)
        {
            if (multNo == 0)
            {
                multNo = GetMultNo();
            }

            // The type is looked up for this control and occurrence, so clearing never writes text
            // into a numeric field.
            if (IsNumericFld(controlNo, multNo))
            {
                SetField(controlNo, 0.0, multNo);
            }
            else
            {
                SetField(controlNo, "", multNo);
            }
        }

        /// <summary>
        /// Unlike the single-field version, a multNo of 0 is passed through as is and not replaced
        /// by the current occurrence.
        /// </summary>
        public void EmptyFields(long multNo, params long[] controlNoList)
        {
            // An empty list does nothing. Each control's type is looked up on its own, so numeric
            // and text controls can be mixed in one call.
            foreach (long controlNo in controlNoList)
            {
                if (IsNumericFld(controlNo, multNo))
                {
                    SetField(controlNo, 0.0, multNo);
                }
                else
                {
                    SetField(controlNo, "", multNo);
                }
            }
        }

        /// <summary>
        /// Plain formatting with neither truncation nor rounding.
        /// </summary>
        public static string FormatInput(double value)
        {
            return FormatInput(value, false, false);
        }

        /// <summary>
        /// Truncates when trunkt is set and never rounds.
        /// </summary>
        public static string FormatInput(double value, bool trunkt)
        {
            return FormatInput(value, trunkt, false);
        }

        /// <summary>
        /// Zero gives an empty string, so zero amounts show as blank. When both flags are set,
        /// truncation takes priority over rounding.
        /// </summary>
        public static string FormatInput(double value, bool trunkt, bool round)
        {
            // An exact zero returns before any FormatString call is made.
            if (value == 0 || value == 0.0)  //Den ändra 0,00001 till 0 och thowsar då om man inte kollar
            {
                return "";
            }

            if (trunkt)
            {
                // Thousand separators are added first, and then the decimals are cut to none on
                // the separated string, so truncation happens on text rather than on the number.
                return FormatString.SetNoOfDecimals(FormatString.ThousandSeparator(FormatString.DoubleToString(value)), 0);
            }

            // Rounding happens on the number, through CTMath.Round, before it is turned into text.
            if (round)
            {
                return FormatString.ThousandSeparator(FormatString.DoubleToString(CTMath.Round(value)));
            }

            // With neither flag, the decimals are kept as DoubleToString produces them.
            return FormatString.ThousandSeparator(FormatString.DoubleToString(value));

        }

        /// <summary>
        /// Only forms 102, 135, 190, 140 and 380 have an address position. For any other form
        /// adressPos stays 0, and the three writes go to controls 0, 1 and 2. The name, street and
        /// postal address go into three consecutive control numbers.
        /// </summary>
        public void GetAdress()
        {
            // The tax office is picked in this dialog, and its name, street or box, and postal
            // address are read from it afterwards.
            Skattekontor.Open();

            // A cancelled dialog leaves every field and the controls untouched.
            if (!Skattekontor.Cancel)
            {
                long adressPos = 0;

                // The form number comes from the application's active form, not from this form's
                // FormNo, which GrunddataK10 uses.
                switch (WinSkattMain.Instance.ActiveForm.FormNo)
                {
                    case 102:
                        {
                            adressPos = 102000001;
                            break;
                        }
                    case 135:
                        {
                            adressPos = 135000001;
                            break;
                        }
                    case 190:
                        {
                            adressPos = 190000001;
                            break;
                        }
                    case 140:
                        {
                            adressPos = 140000001;
                            break;
                        }
                    case 380:
                        {
                            adressPos = 380000002;
                            break;
                        }
                }


                // Example for form 102: the name goes to 102000001, the street or box to
                // 102000002, and the postal address to 102000003.
                SetField(adressPos, Skattekontor.Namn);
                SetField(adressPos + 1, Skattekontor.GataBox);
                SetField(adressPos + 2, Skattekontor.Postadress);

                // One refresh after all three writes shows the new address at once.
                UpdateCtrls();
            }
        }

        /// <summary>
        /// Sums the control over every occurrence of the child form that is linked to the current
        /// occurrence of the father form. With no linked occurrences it returns 0.
        /// </summary>
        public double GetLinkValue(long FatherFormNo, long ChildFormNo, long ControlNo)
        {
            // Starts at 0, so a child form with no linked occurrences adds nothing.
            double value = 0;
            // The loop relies on 0 meaning that there are no more occurrences.
            for (long multNo = GetFirstMultNoInForm(ChildFormNo); multNo != 0; multNo = GetNextMultNoInForm(ChildFormNo, multNo))
            {
                // The father occurrence is always the current one from GetMultNo, so the sum
                // covers only the child rows linked to the row being edited.
                if (FormModel.IsLinkedTo(ChildFormNo, multNo, FatherFormNo, GetMultNo()))
                {
                    // Each linked child occurrence is read at its own multNo. Example: two linked
                    // rows holding 100 and 250 give 350.
                    value += GetField(ControlNo, multNo);
                }
            }
            return value;
        }

        /// <summary>
        /// Returns the number of the first form in list order that is a main form, or 0 when there
        /// is none. Every list entry is assumed to be a Form, because a failed cast gives null and
        /// the next line would throw.
        /// </summary>
        public long GetMainForm()
        {
            // The first match in Formlist order wins when several forms are main forms.
            for (int i = 0; i < FormModel.Formlist.Count; i++)
            {
                // The "as" cast gives null for an entry that is not a Form, and reading FormNo on
                // it then throws.
                Form frm = FormModel.Formlist[i] as Form;
                if (ApplicationInfo.FormInfo.IsMainForm(frm.FormNo))
                {
                    return frm.FormNo;
                }
            }

            return 0;
        }

        /// <summary>
        /// Passes 0, which the next overload replaces with the current occurrence.
        /// </summary>
        public double GetOneOfTwoValues(long fieldOne, long fieldTwo)
        {
            return GetOneOfTwoValues(fieldOne, fieldTwo, 0);
        }

        /// <summary>
        /// The second field wins when it is positive or marked to show zero, so an explicit 0 there
        /// overrides the first field. A negative second value without that mark falls back to the
        /// first field.
        /// </summary>
        public double GetOneOfTwoValues(long fieldOne, long fieldTwo, long multNo)
        {
            // A multNo of 0 stands for the current occurrence, and both fields are then read
            // there.
            if (multNo == 0)
            {
                multNo = GetMultNo();
            }

            // Example: first 300 and second 0 without show-zero gives 300; second 0 marked
            // show-zero gives 0; second 150 gives 150; second -50 without the mark gives 300.
            if (GetField(fieldTwo, multNo) > 0 || IsShowZero(fieldTwo, multNo))
            {
                return GetField(fieldTwo, multNo);
            }

            return GetField(fieldOne, multNo);
        }

        /// <summary>
        /// Same rule as above, but each field is read at its own occurrence and a 0 occurrence is
        /// passed on unchanged.
        /// </summary>
        public double GetOneOfTwoValues(long fieldOne, long fieldTwo, long multNofieldOne, long multNoFieldTwo)
        {
            if (GetField(fieldTwo, multNoFieldTwo) > 0 || IsShowZero(fieldTwo, multNoFieldTwo))
            {
                return GetField(fieldTwo, multNoFieldTwo);
            }

            return GetField(fieldOne, multNofieldOne);
        }

        /// <summary>
        /// The rate depends on two fields. An "X" in the tax-year field always gives 0.2426.
        /// Otherwise a returning year whose first four characters are below 1998 gives 0.2242, and
        /// anything else, including an empty field, gives 0.2426.
        /// </summary>
        public double GetLoneSkattPercent(long TaxYearCNo, long RYearCNo)
        {
            // The starting value is overwritten on every path below.
            double loneSkattPercent = 0.00;

            // Read once before the branches, even when the "X" branch does not use it.
            string returningYear = GetXField(RYearCNo);

            // Only an exact upper-case "X" takes this branch; "x" or "X " goes on to the year
            // check.
            if (GetXField(TaxYearCNo) == "X")
            {
                loneSkattPercent = 0.2426;
            }
            else
            {
                // The length check only guards against an empty string. A non-empty value shorter
                // than four characters would make Substring(0, 4) throw.
                if (returningYear.Length != 0 && FormatString.StringToLong(returningYear.Substring(0, 4)) < 1998)
                {
                    // Example: a returning year of "1997" gives 0.2242.
                    loneSkattPercent = 0.2242;
                }
                else
                {
                    // Example: a returning year of "1998", or an empty one, gives 0.2426.
                    loneSkattPercent = 0.2426;
                }
            }

            return loneSkattPercent;
        }

        /// <summary>
        /// Adds three months to the given month, rolling October to December into January to March
        /// of the next year; 2024, month 11, day 5 becomes month 2 of 2025. A month outside 1 to 12
        /// is left unchanged and still goes through the day rules.
        /// </summary>
        public static string GetFirstPayDate(long year, long month, long day)
        {
            string month_1;
            // Example: month 9 becomes 12 in the same year, while month 10 becomes 1 and the year
            // goes up by one.
            switch (month)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                    month += 3;
                    break;
                case 10:
                    year++;
                    month = 1;
                    break;
                case 11:
                    year++;
                    month = 2;
                    break;
                case 12:
                    year++;
                    month = 3;
                    break;
            }

            // The day only picks early or late in the target month. Before the 12th it becomes the
            // 12th, or the 17th in January and August; otherwise it becomes the 26th, or the 27th
            // in December. So day 5 in month 11 of 2024 gives "2025-02-12", and day 20 in month 9
            // gives "2024-12-27".
            if (day < 12)
            {
                // Example: an early day with a target month of 1 or 8 gives the 17th, and any
                // other target month gives the 12th.
                if (month == 1 || month == 8)
                {
                    day = 17;
                }
                else
                {
                    day = 12;
                }
            }
            else if (month == 12)
            {
                // Example: day 20 in month 9 moves to month 12 and gives the 27th.
                day = 27;
            }
            else
            {
                // Example: day 15 in month 2 moves to month 5 and gives the 26th.
                day = 26;
            }

            // Only the month is zero-padded; the day is always 12, 17, 26 or 27 here, so it is
            // already two digits.
            if (month < 10)
            {
                // Example: month 2 becomes "02", so the result sorts and reads as a fixed-width
                // date.
                month_1 = "0" + FormatString.LongToString(month);
            }
            else
            {
                month_1 = FormatString.LongToString(month);
            }

            // The year is written as LongToString gives it, so year 2025, month 2, day 12 gives
            // "2025-02-12".
            return FormatString.LongToString(year) + "-" + month_1 + "-" + FormatString.LongToString(day);
        }
    }
}
