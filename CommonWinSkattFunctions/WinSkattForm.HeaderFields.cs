/*
 * Fills the header fields of one open form instance with personal details from BasInfo (name,
 * person number, address parts, country, c/o line) and with values from AppData. SetHeader
 * switches on the form number and writes each value through AnyForm.SetField. The control number
 * for each write comes from MakeControlNo, given the form number times 1000 and a field offset.
 * The same kind of detail sits at different offsets on different forms, so every case carries its
 * own layout. Form numbers that are not listed fall through to default and get no header values.
 */
using CoreMainForm;
using CoreFormModel;

using WinSkattInfo;
using WinSkattMainClass;

namespace CommonWinSkattFunctions
{
    public partial class WinSkattForm : MainForm
    {
      #region HeaderField

      /// <summary>
      /// Reads the shared WinSkattMain.Instance, so BasInfo and AppData must be filled before this
      /// runs, and form must not be null. Each value is read at the moment of the call, so header
      /// fields only pick up later BasInfo edits if SetHeader is called again. Each write passes
      /// form.MultNo, the same value the incoming form carries.
      /// </summary>
      public static void SetHeader(Form form)
      {
        // Every write computes its base as form.FormNo * 1000 and passes it to MakeControlNo with
        // a per-form offset. For example, form 430 with offset 5 calls MakeControlNo(430000, 5).
        // The largest form number listed is 970, giving 970000, which is far inside int range.
        switch (form.FormNo)
        {
            // Forms 430 and 440 share one layout: person number at offset 5, name at 6, one
            // combined street line at 20 and zip plus city at 21.
            case 430:
            case 440:
                WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 5), WinSkattMain.Instance.BasInfo.PersonNo, form.MultNo);
                WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 6), WinSkattMain.Instance.BasInfo.Name, form.MultNo);
                // COadress is only prepended when it is non-empty, so that the field never starts
                // with a bare ", ". For example, a c/o value "X" and street "Y" give "X, Y", while
                // an empty c/o gives just "Y". Both COadress and StreetAdress must not be null,
                // because .Length is read and the strings are concatenated.
                if (WinSkattMain.Instance.BasInfo.COadress.Length > 0)
                    WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 20), WinSkattMain.Instance.BasInfo.COadress + ", " + WinSkattMain.Instance.BasInfo.StreetAdress, form.MultNo);
                else
                    WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 20), WinSkattMain.Instance.BasInfo.StreetAdress, form.MultNo);
                // Zip code and city are joined with a single space, e.g. "12345" and "Town" give
                // "12345 Town". If both are empty, the field still receives a lone space.
                WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 21), WinSkattMain.Instance.BasInfo.ZipCode + " " + WinSkattMain.Instance.BasInfo.City, form.MultNo);
                break;
            // Form 140 takes the full address block, with country at offset 14. Unlike 430 and
            // 440, it keeps the c/o line in its own field at offset 200 instead of merging it into
            // the street line.
            case 140:
              WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 5), WinSkattMain.Instance.BasInfo.PersonNo, form.MultNo);
              WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 10), WinSkattMain.Instance.BasInfo.Name, form.MultNo);
              WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 11), WinSkattMain.Instance.BasInfo.StreetAdress, form.MultNo);
              WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 12), WinSkattMain.Instance.BasInfo.ZipCode + " " + WinSkattMain.Instance.BasInfo.City, form.MultNo);
              WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 14), WinSkattMain.Instance.BasInfo.Country, form.MultNo);
              WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 200), WinSkattMain.Instance.BasInfo.COadress, form.MultNo);
                break;
            // Form 190 uses its own offsets: person number 7, name 12, street 13, zip and city 14,
            // country 180 and c/o 200.
            case 190:
              WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 12), WinSkattMain.Instance.BasInfo.Name, form.MultNo);
              WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 7), WinSkattMain.Instance.BasInfo.PersonNo, form.MultNo);
              WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 13), WinSkattMain.Instance.BasInfo.StreetAdress, form.MultNo);
              WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 14), WinSkattMain.Instance.BasInfo.ZipCode + " " + WinSkattMain.Instance.BasInfo.City, form.MultNo);
              WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 180), WinSkattMain.Instance.BasInfo.Country, form.MultNo);
              WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 200), WinSkattMain.Instance.BasInfo.COadress, form.MultNo);
                break;
            // Form 135 follows the same pattern as 140 but shifted, with name at 9 and country at
            // offset 120.
            case 135:
                WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 5), WinSkattMain.Instance.BasInfo.PersonNo, form.MultNo);
                WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 9), WinSkattMain.Instance.BasInfo.Name, form.MultNo);
                WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 10), WinSkattMain.Instance.BasInfo.StreetAdress, form.MultNo);
                WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 11), WinSkattMain.Instance.BasInfo.ZipCode + " " + WinSkattMain.Instance.BasInfo.City, form.MultNo);
                WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 120), WinSkattMain.Instance.BasInfo.Country, form.MultNo);
                WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 200), WinSkattMain.Instance.BasInfo.COadress, form.MultNo);
                break;
            // Form 292 gets only the two address lines at offsets 2 and 3, with no name or person
            // number.
            case 292:
                WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 2), WinSkattMain.Instance.BasInfo.StreetAdress, form.MultNo);
                WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 3), WinSkattMain.Instance.BasInfo.ZipCode + " " + WinSkattMain.Instance.BasInfo.City, form.MultNo);
                break;
            // These five forms share one two-field layout: name at offset 20 and person number at
            // 21.
            case 187:
            case 188:
            case 198:
            case 199:
            case 354:
                WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 20), WinSkattMain.Instance.BasInfo.Name, form.MultNo);
                WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 21), WinSkattMain.Instance.BasInfo.PersonNo, form.MultNo);
                break;
            // Form 400 packs the whole address into the single field at offset 3.
            case 400:
                WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 2), WinSkattMain.Instance.BasInfo.Name, form.MultNo);
                // The street part and its ", " separator are added only when StreetAdress is
                // non-empty. For example, street "S", zip "1" and city "C" give "S, 1 C". An empty
                // street gives "1 C".
                if (WinSkattMain.Instance.BasInfo.StreetAdress.Length > 0)
                  WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 3), WinSkattMain.Instance.BasInfo.StreetAdress + ", " + WinSkattMain.Instance.BasInfo.ZipCode + " " + WinSkattMain.Instance.BasInfo.City, form.MultNo);
                else
                  WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 3), WinSkattMain.Instance.BasInfo.ZipCode + " " + WinSkattMain.Instance.BasInfo.City, form.MultNo);
                WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 5), WinSkattMain.Instance.BasInfo.PersonNo, form.MultNo);
                break;
            // Forms 186, 194 and 245 place the name at offset 10 and the person number at 11.
            case 186:
            case 194:
            case 245:
                WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 10), WinSkattMain.Instance.BasInfo.Name, form.MultNo);
                WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 11), WinSkattMain.Instance.BasInfo.PersonNo, form.MultNo);
                break;
            // Forms 500, 505, 526 and 555 write the name at offset 1 and the person number at 3.
            case 500:
            case 505:
            case 526:
            case 555:
            WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 1), WinSkattMain.Instance.BasInfo.Name, form.MultNo);
                WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 3), WinSkattMain.Instance.BasInfo.PersonNo, form.MultNo);
                // Of this group, only form 555 also gets AppData.RakenAr at offset 6. The other
                // three stop after the person number.
                if (form.FormNo == 555)
                  WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 6), WinSkattMain.Instance.AppData.RakenAr, form.MultNo);
                break;
            // These seven forms share name at 1, person number at 2 and RakenAr at 3.
            case 545:
            case 546:
            case 547:
            case 548:
            case 710:
            case 820:
            case 970:
                WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 1), WinSkattMain.Instance.BasInfo.Name, form.MultNo);
                WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 2), WinSkattMain.Instance.BasInfo.PersonNo, form.MultNo);
                WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 3), WinSkattMain.Instance.AppData.RakenAr, form.MultNo);
                break;
            // This group writes the same offsets as the 500 group (name 1, person number 3) but
            // without the extra RakenAr write.
            case 330:
            case 510:
            case 515:
            case 525:
            case 616:
            case 618:
                WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 1), WinSkattMain.Instance.BasInfo.Name, form.MultNo);
                WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 3), WinSkattMain.Instance.BasInfo.PersonNo, form.MultNo);
                break;
            // Form 660 is the only case that writes person number at offset 1 before name at 2. It
            // also fills Kommun and a combined tax value from AppData.
            case 660:
                WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 2), WinSkattMain.Instance.BasInfo.Name, form.MultNo);
                WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 1), WinSkattMain.Instance.BasInfo.PersonNo, form.MultNo);
                WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 5), WinSkattMain.Instance.AppData.RakenAr, form.MultNo);
                WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 3), WinSkattMain.Instance.AppData.Kommun, form.MultNo);
                // Offset 4 receives one value formed by applying + to KommunSkatt,
                // ForsamlingsSkatt and BegravningsSkatt in that order, so the field gets whatever
                // that expression yields for their type.
                WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 4), WinSkattMain.Instance.AppData.KommunSkatt + WinSkattMain.Instance.AppData.ForsamlingsSkatt + WinSkattMain.Instance.AppData.BegravningsSkatt, form.MultNo);
                break;
            // Form 846 puts person number first at offset 1 and then name, street, and zip plus
            // city at offsets 2 to 4. It writes no country or c/o line.
            case 846:
              WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 1), WinSkattMain.Instance.BasInfo.PersonNo, form.MultNo);
              WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 2), WinSkattMain.Instance.BasInfo.Name, form.MultNo);
              WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 3), WinSkattMain.Instance.BasInfo.StreetAdress, form.MultNo);
              WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 4), WinSkattMain.Instance.BasInfo.ZipCode + " " + WinSkattMain.Instance.BasInfo.City, form.MultNo);
              break;
            // Forms 850, 855, 860 and 865 write name at 1 and person number at 2. Offset 3 is
            // filled from another form rather than from BasInfo.
            case 850:
            case 855:
            case 860:
            case 865:
            WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 1), WinSkattMain.Instance.BasInfo.Name, form.MultNo);
                WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 2), WinSkattMain.Instance.BasInfo.PersonNo, form.MultNo);
                // Offset 3 is copied only when FormExist(700, 1) reports that form 700 instance 1
                // is present. GetXField is called with a literal control number, not one built by
                // MakeControlNo. If form 700 instance 1 is absent, offset 3 is left untouched.
                if (WinSkattMain.Instance.AnyForm.FormExist(700, 1))
                    WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 3), WinSkattMain.Instance.AnyForm.GetXField(700000002, 1), form.MultNo);
                break;
            // Form 185 stores the person number far from the name, at offset 100.
            case 185:
                WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 1), WinSkattMain.Instance.BasInfo.Name, form.MultNo);
                WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 100), WinSkattMain.Instance.BasInfo.PersonNo, form.MultNo);
                break;
            // Form 730 writes RakenAr at offset 2, between the name at 1 and the person number at
            // 3.
            case 730:
              WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 1), WinSkattMain.Instance.BasInfo.Name, form.MultNo);
                WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 3), WinSkattMain.Instance.BasInfo.PersonNo, form.MultNo);
                WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 2), WinSkattMain.Instance.AppData.RakenAr, form.MultNo);
                break;
            // Form 595 uses name 1, person number 3 and RakenAr at 7.
            case 595:
                WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 1), WinSkattMain.Instance.BasInfo.Name, form.MultNo);
                WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 3), WinSkattMain.Instance.BasInfo.PersonNo, form.MultNo);
                WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 7), WinSkattMain.Instance.AppData.RakenAr, form.MultNo);
                break;
            // Form 102 has the largest header here. It combines municipality, person details,
            // address, country and c/o from both BasInfo and AppData with two tax values at
            // offsets 950 and 951.
            case 102:
                WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 5), WinSkattMain.Instance.AppData.Kommun, form.MultNo);
                WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 6), WinSkattMain.Instance.BasInfo.PersonNo, form.MultNo);
                WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 7), WinSkattMain.Instance.BasInfo.Name, form.MultNo);
                WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 8), WinSkattMain.Instance.BasInfo.StreetAdress, form.MultNo);
                WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 9), WinSkattMain.Instance.BasInfo.ZipCode + " " + WinSkattMain.Instance.BasInfo.City, form.MultNo);
                WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 60), WinSkattMain.Instance.BasInfo.Country, form.MultNo);
                WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 200), WinSkattMain.Instance.BasInfo.COadress, form.MultNo);
                WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 950), WinSkattMain.Instance.AppData.KommunSkatt, form.MultNo);
                // Unlike form 660, form 102 keeps KommunSkatt alone at 950 and puts only
                // ForsamlingsSkatt + BegravningsSkatt at 951.
                WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 951), WinSkattMain.Instance.AppData.ForsamlingsSkatt + WinSkattMain.Instance.AppData.BegravningsSkatt, form.MultNo);
                break;
          // Forms 420 to 426 share person number 4, name 1, street 2 and zip plus city 3. Form 425
          // is not listed, so it falls through to default and gets nothing.
          case 420:
          case 421:
          case 422:
          case 423:
          case 424:
          case 426:
            WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 4), WinSkattMain.Instance.BasInfo.PersonNo, form.MultNo);
            WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 1), WinSkattMain.Instance.BasInfo.Name, form.MultNo);
            WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 2), WinSkattMain.Instance.BasInfo.StreetAdress, form.MultNo);
            WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 3), WinSkattMain.Instance.BasInfo.ZipCode + " " + WinSkattMain.Instance.BasInfo.City, form.MultNo);
            break;
          // Form 650 keeps name, person number and RakenAr together at offsets 40 to 42.
          case 650:
            WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 40), WinSkattMain.Instance.BasInfo.Name, form.MultNo);
            WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 41), WinSkattMain.Instance.BasInfo.PersonNo, form.MultNo);
            WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 42), WinSkattMain.Instance.AppData.RakenAr, form.MultNo);
            break;
          // Forms 143, 144, 146 and 147 take person number 10 and name 11. Form 145 is handled
          // separately below with only a person number.
          case 143:
          case 144:
          case 146:
          case 147:
            WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 10), WinSkattMain.Instance.BasInfo.PersonNo, form.MultNo);
            WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 11), WinSkattMain.Instance.BasInfo.Name, form.MultNo);
            break;
          // Form 205 writes name at 3 and person number at 4.
          case 205:
            WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 3), WinSkattMain.Instance.BasInfo.Name, form.MultNo);
            WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 4), WinSkattMain.Instance.BasInfo.PersonNo, form.MultNo);
            break;
          // Form 700 holds its header at offsets 90 and 91. Forms 850 to 865 read form 700 through
          // GetXField.
          case 700:
            WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 90), WinSkattMain.Instance.BasInfo.Name, form.MultNo);
            WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 91), WinSkattMain.Instance.BasInfo.PersonNo, form.MultNo);
            break;
          // The cases from 207 through 126 each hold a two-field header of name and person number,
          // differing only in offsets.
          case 207:
            WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 2), WinSkattMain.Instance.BasInfo.Name, form.MultNo);
            WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 3), WinSkattMain.Instance.BasInfo.PersonNo, form.MultNo);
            break;
          case 181:
            WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 4), WinSkattMain.Instance.BasInfo.Name, form.MultNo);
            WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 5), WinSkattMain.Instance.BasInfo.PersonNo, form.MultNo);
            break;
          case 228:
            WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 501), WinSkattMain.Instance.BasInfo.Name, form.MultNo);
            WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 502), WinSkattMain.Instance.BasInfo.PersonNo, form.MultNo);
            break;
          case 189:
            WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 15), WinSkattMain.Instance.BasInfo.Name, form.MultNo);
            WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 16), WinSkattMain.Instance.BasInfo.PersonNo, form.MultNo);
            break;
          // Form 126 places the person number at offset 200, an offset that 140, 190, 135 and 102
          // use for the c/o line.
          case 126:
            WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 10), WinSkattMain.Instance.BasInfo.Name, form.MultNo);
            WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 200), WinSkattMain.Instance.BasInfo.PersonNo, form.MultNo);
            break;
          // Forms 613 and 830 share name at 3 and person number at 2 but differ in what goes to
          // offset 4.
          case 613:
          case 830:
            WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 3), WinSkattMain.Instance.BasInfo.Name, form.MultNo);
            WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 2), WinSkattMain.Instance.BasInfo.PersonNo, form.MultNo);
            // Form 613 receives a fixed string literal at offset 4. Form 830 receives
            // AppData.RakenAr there instead.
            if (form.FormNo == 613)
                WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 4), "2012-1231", form.MultNo);
            else
                WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 4), WinSkattMain.Instance.AppData.RakenAr, form.MultNo);
                break;
          // Form 542 writes name at offset 100 and person number at 101.
          case 542:
            WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 100), WinSkattMain.Instance.BasInfo.Name, form.MultNo);
            WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 101), WinSkattMain.Instance.BasInfo.PersonNo, form.MultNo);

            break;
          // Forms 589 and 604 write name at 1 and person number at 7.
          case 589:
          case 604:
            WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 1), WinSkattMain.Instance.BasInfo.Name, form.MultNo);
            WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 7), WinSkattMain.Instance.BasInfo.PersonNo, form.MultNo);
            // Only form 604 adds RakenAr at offset 5, so form 589 ends with the two personal
            // fields.
            if (form.FormNo == 604)
                WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 5), WinSkattMain.Instance.AppData.RakenAr, form.MultNo);
            break;
          // Forms 585 and 590 use name 1 and person number 3, the same offsets as the 330 group.
          case 585:
          case 590:
            WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 1), WinSkattMain.Instance.BasInfo.Name, form.MultNo);
            WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 3), WinSkattMain.Instance.BasInfo.PersonNo, form.MultNo);
            break;
          // This is the largest shared layout: name at offset 1 and person number at 2 for every
          // listed form.
          case 110:
          case 115:
          case 120:
          case 180:
          case 195:
          case 196:
          case 197:
          case 200:
          case 206:
          case 210:
          case 220:
          case 225:
          case 227:
          case 235:
          case 240:
          case 250:
          case 265:
          case 266:
          case 270:
          case 272:
          case 535:
          case 540:
          case 560:
          case 565:
          case 570:
          case 575:
          case 620:
          case 647:
            WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 1), WinSkattMain.Instance.BasInfo.Name, form.MultNo);
            WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 2), WinSkattMain.Instance.BasInfo.PersonNo, form.MultNo);
            // Only form 647 in this list also receives RakenAr, at offset 4.
            if (form.FormNo == 647)
                WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 4), WinSkattMain.Instance.AppData.RakenAr, form.MultNo);
            break;
          // Form 530 differs from the group above by putting the name at offset 10, while the
          // person number stays at 2 and RakenAr goes to 3.
          case 530:
            WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 10), WinSkattMain.Instance.BasInfo.Name, form.MultNo);
            WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 2), WinSkattMain.Instance.BasInfo.PersonNo, form.MultNo);
            WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 3), WinSkattMain.Instance.AppData.RakenAr, form.MultNo);
            break;
          // These forms and the cases that follow write only the person number, each at its own
          // offset: 1 here, then 2, 10, 11 and 20.
          case 136:
          case 137:
          case 630:
            WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 1), WinSkattMain.Instance.BasInfo.PersonNo, form.MultNo);
            break;
          case 145:
            WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 2), WinSkattMain.Instance.BasInfo.PersonNo, form.MultNo);
            break;
          case 202:
            WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 10), WinSkattMain.Instance.BasInfo.PersonNo, form.MultNo);
            break;
          case 191:
            WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 11), WinSkattMain.Instance.BasInfo.PersonNo, form.MultNo);
            break;
          // Forms 141, 203, 204 and 209 put the person number at offset 20, the offset where forms
          // 187 to 354 put the name.
          case 141:
          case 203:
          case 204:
          case 209:
            WinSkattMain.Instance.AnyForm.SetField(MakeControlNo(form.FormNo * 1000, 20), WinSkattMain.Instance.BasInfo.PersonNo, form.MultNo);
            break;

          // Any form number without a case leaves every field of that form as it was.
          default:
            break;
        }
      }
      #endregion
    }
}
