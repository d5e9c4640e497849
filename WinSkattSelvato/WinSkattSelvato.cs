/*
 * Computes, for one company's shareholding, a year-by-year table of low-taxed dividend room from
 * the start year to 2013, and fills derived fields on the yearly salary-basis forms that this
 * table draws on. Sum fixes the run order: it first writes each salary-basis form's results
 * through AnyForm.GetField and SetField for the company's form multiple, then rebuilds the indexed
 * pre-1990 cost table SelvatoIndexUppraknat, then rebuilds SelvatoUtdelningsBerakning one row per
 * year. Each row's 28 columns come from helpers that read the change table SelvatoForandring, the
 * dividend table SelvatoUttagenUtdelning, fixed per-year rate and amount tables, earlier cells of
 * the same row and the previous year's row. Every helper picks its data from GuideSelvato when
 * that is set and from ActiveForetagSELVATO otherwise, so all steps of one run work on the same
 * company. The public lookups map a year to the form field numbers that hold the company and
 * personal results, and turn those values into display text.
 */
using System;
using System.Collections.Generic;
using CoreMainForm;
using CoreFormModel;
using CoreCommonTypes;
using WinSkattMainClass;
using CoreTableModel;
using System.Data;
using System.Reflection;
using System.Windows.Controls;


namespace WinSkattSelvato
{
    /// <summary>
    /// Entry point for the low-taxed dividend calculation. It works on the guide company when one
    /// is open, and otherwise on the active company.
    /// </summary>
    public class WinSkattSelvato
    {
        /// <summary>
        /// Recalculates everything in dependency order: first the salary-basis forms, then the
        /// indexed pre-1990 cost table, then the year-by-year dividend table.
        /// </summary>
        public static void Sum()
        {
            // The form field multiple that identifies this company's copy of each form. It stays 0
            // if neither company source is set.
            long mult = 0;
            if (WinSkattMain.Instance.GuideSelvato != null)
                mult = WinSkattMain.Instance.GuideSelvato.ftgMultNo;
            else if (WinSkattMain.Instance.ActiveForetagSELVATO != null)
                mult = WinSkattMain.Instance.ActiveForetagSELVATO.MultNo;

            // Each year's salary-basis form must be summed before SetMainCalcUtdelningsUtrymme
            // runs, because GetLonebaseratUtrymme reads the per-year result fields these methods
            // write.
            SumLoneunderlag1993(mult);
            SumLoneunderlag1994(mult);
            SumLoneunderlag1995(mult);
            // From 1996 the forms are summed by the SumN methods, which use a different field
            // layout. The company result lands in field 013 or 014 and the personal result in
            // field 019. GetFieldNoLoneunderlagFTGUtrymme and GetFieldNoLoneunderlagMittUtrymme
            // map a year back to these fields, so a change to a form's layout must be mirrored in
            // those lookups.
            SumNLoneunderlag1996(mult);
            SumNLoneunderlag1997(mult);
            SumNLoneunderlag1998(mult);
            SumNLoneunderlag1999(mult);
            SumNLoneunderlag2000(mult);
            SumNLoneunderlag2001(mult);
            SumNLoneunderlag2002(mult);
            SumNLoneunderlag2003(mult);
            SumNLoneunderlag2004(mult);
            // From 2005 the forms use a different pass test. Field 039 is compared with the
            // smaller of a computed amount in field 040 and a fixed amount in field 041. The forms
            // also copy several inputs and results into fields 050 to 061.
            SumNLoneunderlag2005(mult);
            SumNLoneunderlag2006(mult);
            SumNLoneunderlag2007(mult);
            SumNLoneunderlag2008(mult);
            SumNLoneunderlag2009(mult);
            SumNLoneunderlag2010(mult);
            // From 2011 the value in field 011 is computed from field 053 instead of 007, field
            // 003 is left out of field 013, and a value of 1 in field 150 passes the threshold
            // test.
            SumNLoneunderlag2011(mult);
            SumNLoneunderlag2012(mult);

            // This must run before the main calculation. GetIngaendeAnskKostIndex and
            // GetIngaendeSkillnadsbeloppIndex total the SelvatoIndexUppraknat rows that this step
            // rebuilds.
            SetIndexUppraknadAnsUtgift();

            // Returns nothing. All results stay in the company's tables and form fields, so
            // callers read them from there after Sum finishes.
            SetMainCalcUtdelningsUtrymme();
        }

        /// <summary>
        /// Rebuilds SelvatoUtdelningsBerakning from scratch, one row per year from the start year to
        /// 2013. Most helpers read earlier cells of the same row, or the previous year's row. The
        /// order of the assignments inside the loop is therefore part of the logic.
        /// </summary>
        private static void SetMainCalcUtdelningsUtrymme()
        {
            string kopdatum = "";
            // These four values stay 0 unless manual entry is on. They are written only into the
            // opening row, never into the yearly rows.
            double ManuellDittAntalAktier = 0;
            double ManuellOmkostnadsbelopp = 0;
            double ManuellUtdelningsutrymme = 0;
            double ManuellTotaltAntalAktier = 0;
            // ManuellIngang chooses between the two kinds of opening row below: the indexed 1990
            // row for early holdings, or the manual opening row built from typed values.
            bool ManuellIngang = false;
            // With manual entry, the opening figures come from typed values. Otherwise only the
            // purchase date and the total share count are read. The parses leave 0 when the text
            // is not numeric.
            if (WinSkattMain.Instance.GuideSelvato != null)
            {
                // With manual entry the entered income year stands in for the purchase date. The
                // yearly loop then starts at that year instead of 1991.
                if (WinSkattMain.Instance.GuideSelvato.ftg.ManuellIngang == true)
                {
                    ManuellIngang = true;
                    kopdatum = WinSkattMain.Instance.GuideSelvato.ftg.ManuellIngangInkomstAr;
                    double.TryParse(WinSkattMain.Instance.GuideSelvato.ftg.ManuellIngangDittAntalAktier, out ManuellDittAntalAktier);
                    double.TryParse(WinSkattMain.Instance.GuideSelvato.ftg.ManuellIngangOmkostnadsbelopp, out ManuellOmkostnadsbelopp);
                    double.TryParse(WinSkattMain.Instance.GuideSelvato.ftg.ManuellIngangUtdelningsutrymme, out ManuellUtdelningsutrymme);
                    double.TryParse(WinSkattMain.Instance.GuideSelvato.ftg.ManuellIngangTotaltAntalAktier, out ManuellTotaltAntalAktier);
                }
                else
                {
                    // Without manual entry the purchase date only sets iKopdatum. The yearly loop
                    // still starts at 1991, so a holding bought in, for example, 2000 also gets
                    // rows for 1991 to 1999.
                    kopdatum = WinSkattMain.Instance.GuideSelvato.ftg.KopDatumAktier;
                    double.TryParse(WinSkattMain.Instance.GuideSelvato.ftg.KopArAntalAktierTotalt, out ManuellTotaltAntalAktier);
                }
            }
            else if (WinSkattMain.Instance.ActiveForetagSELVATO != null)
            {
                if (WinSkattMain.Instance.ActiveForetagSELVATO.ManuellIngang == true)
                {
                    ManuellIngang = true;
                    kopdatum = WinSkattMain.Instance.ActiveForetagSELVATO.ManuellIngangInkomstAr;
                    double.TryParse(WinSkattMain.Instance.ActiveForetagSELVATO.ManuellIngangDittAntalAktier, out ManuellDittAntalAktier);
                    double.TryParse(WinSkattMain.Instance.ActiveForetagSELVATO.ManuellIngangOmkostnadsbelopp, out ManuellOmkostnadsbelopp);
                    double.TryParse(WinSkattMain.Instance.ActiveForetagSELVATO.ManuellIngangUtdelningsutrymme, out ManuellUtdelningsutrymme);
                    double.TryParse(WinSkattMain.Instance.ActiveForetagSELVATO.ManuellIngangTotaltAntalAktier, out ManuellTotaltAntalAktier);
                }
                else
                {
                    kopdatum = WinSkattMain.Instance.ActiveForetagSELVATO.KopDatumAktier;
                    double.TryParse(WinSkattMain.Instance.ActiveForetagSELVATO.KopArAntalAktierTotalt, out ManuellTotaltAntalAktier);
                }
            }

            // The result table comes from the same company source as the inputs read above. If
            // neither source is set, dtbl stays null.
            DataTable dtbl = null;
            if (WinSkattMain.Instance.GuideSelvato != null)
                dtbl = WinSkattMain.Instance.GuideSelvato.ftg.TableModel.GetTable("SelvatoUtdelningsBerakning");
            else if (WinSkattMain.Instance.ActiveForetagSELVATO != null)
                dtbl = WinSkattMain.Instance.ActiveForetagSELVATO.TableModel.GetTable("SelvatoUtdelningsBerakning");

            // The date is reduced to a year. If that year does not parse, nothing happens after
            // this point and the table is left as it was.
            kopdatum = CoreCommonTypes.Date.ConvertDateToYear(kopdatum.Replace("-", ""));
            int iKopdatum = 0;
            if (int.TryParse(kopdatum, out iKopdatum))
            {
                // loopYear is set further down according to the entry mode. index numbers the rows
                // from 1 in the order they are added, opening rows included.
                int loopYear = 0;
                int index = 1;
                // The table is cleared only after a valid start year is found, so an unparsable
                // date leaves the previous results in place.
                dtbl.Rows.Clear();
                // aktuelltAr is the last year calculated. The fixed year tables in
                // GetSchablonBelopp, GetSLRUppraknat and GetSLRUppraknatHuvudRegel only hold
                // values up to 2013, so later years would get 0 rates and amounts.
                int aktuelltAr = 2013;
                // For holdings from 1990 or earlier, a 1990 opening row carries the indexed
                // acquisition cost (column 3) and the indexed difference (column 19).
                // GetAnskKostnad picks up column 3 as the previous-year cost for 1991.
                if (iKopdatum <= 1990 && ManuellIngang == false)
                {
                    double ingaendeanskkostindex = GetIngaendeAnskKostIndex();
                    double ingaendeskillnadsbelopp = GetIngaendeSkillnadsbeloppIndex();
                    // SetDefaultValues fills every column first, so the columns this opening row
                    // does not set read as 0 or empty text when later helpers cast them.
                    DataRow tmpdr = dtbl.NewRow();
                    SetDefaultValues(tmpdr);
                    // Column 0 is the running row number. Column 1 is the year as text;
                    // GetSparUtdFG, GetAnskKostnad and GetUnderlag find the previous year's row by
                    // parsing this column.
                    tmpdr[0] = index;
                    tmpdr[1] = "1990";
                    tmpdr[3] = ingaendeanskkostindex;
                    tmpdr[19] = ingaendeskillnadsbelopp;

                    dtbl.Rows.Add(tmpdr);
                    // AcceptChanges marks the new row as Unchanged straight away, so the table
                    // holds no pending additions when the yearly rows start.
                    dtbl.AcceptChanges();
                    index++;
                }
                // With manual entry, an opening row is labelled with the year before the entered
                // income year. GetSparUtdFG then finds its column 11 as saved room, and
                // GetAnskKostnad finds its column 12 as prior added cost, for the first calculated
                // year.
                if(ManuellIngang == true)
                {
                    // With manual entry the loop starts at the entered year itself, because the
                    // opening row already stands in for the year before.
                    loopYear = iKopdatum;
                    DataRow tmpdr = dtbl.NewRow();
                    SetDefaultValues(tmpdr);
                    tmpdr[0] = index;
                    // For example, an entered income year of 2008 gives an opening row labelled
                    // 2007. The loop then starts at 2008 and reads that row's columns 11 and 12 as
                    // the previous year.
                    tmpdr[1] = (iKopdatum - 1).ToString();
                    tmpdr[11] = ManuellUtdelningsutrymme; 
                    tmpdr[12] = ManuellOmkostnadsbelopp; 

                    // Column 15 of the opening row keeps the entered own share count for display.
                    // The yearly rows fill column 15 again through GetAntalAktierSchablon and do
                    // not read this value.
                    tmpdr[15] = ManuellDittAntalAktier;

                    dtbl.Rows.Add(tmpdr);
                    dtbl.AcceptChanges();
                    index++;
                }
                else
                    loopYear = 1991;
                // A start year after 2013 produces no yearly rows. Only the opening rows, if any,
                // remain.
                if (iKopdatum <= aktuelltAr)
                {
                    // These locals only carry one helper's result into its column during a pass.
                    // Values from one year reach the next through the rows already in dtbl, not
                    // through these variables.
                    double sparutdfg = 0; //from CLX12 last year
                    double ansktillkommandeavgifter = 0;
                    double SLRUppraknatVarde = 0;
                    double uttUtdelning = 0;
                    double totKvarstaendeUtdUtrymme = 0;
                    double utn = 0;
                    double ballt = 0;
                    // ansktillkommande is assigned only once loopYear passes the start year or
                    // 2008. Until then it keeps its initial 0. Once that condition holds it stays
                    // true for every later year, because loopYear only grows, so no year ever
                    // reuses a stale value.
                    double ansktillkommande = 0;
                    double substansvarde = 0;
                    double LonebaseratUtrymme = 0;
                    double EJanvandaskyldighetMinDelSchablon = 0;
                    double AntalAktierSchablon = 0;
                    double MinDelSchablon = 0;
                    double UppraknatAretsGransbelopp = 0;
                    double EK93Belopp = 0;
                    double SLRUppraknatHuvudRegel = 0;
                    double AretsGransBeloppHuvudRegel = 0;
                    double UtnyttjatSparatUtrymme = 0;
                    string kolanvendteregel = "";

                    double totutthuvud = 0;
                    double totuttFSG = 0;

                    // A 0/1 flag for the current pass. It is handed to
                    // GetTillkommerAvgarAnskaffKostFore as a bool.
                    double isStartYear = 0;
                    // The for has no initialiser because loopYear was already set above, to 1991
                    // or to the manual income year.
                    for (; loopYear <= aktuelltAr; loopYear++)
                    {
                        // A new row for each year. It joins dtbl only at the end of the pass, so
                        // lookups of year − 1 made during the pass never find this row.
                        DataRow dr = dtbl.NewRow();
                        SetDefaultValues(dr);
                        dr[0] = index;
                        dr[1] = loopYear.ToString();
                        // Column 9 is 1 if the year has dividends and no sale or outgoing gift
                        // dated before the first dated dividend. It is 0 otherwise, and also 0
                        // when there is no dividend at all. GetTillkommerAvgarAnskaffKost and
                        // GetUtnyttjatSparat read it later.
                        totutthuvud = GetUtdForeFSG(loopYear);
                        dr[9] = totutthuvud;
                        // Column 27 must be set before the call below, because
                        // GetTillkommerAvgarAnskaffKostFore reads drUTD[27].
                        totuttFSG = GetUtdForeKop(loopYear);
                        dr[27] = totuttFSG;
                        isStartYear = 0;
                        // For example, with a purchase date in 1995, only the 1995 pass gets 1.
                        // With manual entry the first pass is always the start year.
                        isStartYear = loopYear == iKopdatum ? 1 : 0;
                        // Column 26 must be written before GetAnskKostnad, which adds dr[26] into
                        // this year's acquisition cost.
                        ansktillkommandeavgifter = GetTillkommerAvgarAnskaffKostFore(dr, loopYear, isStartYear == 1);
                        dr[26] = ansktillkommandeavgifter;
                        // The saved room from the previous year's row (column 11). That row is
                        // already in dtbl because rows are added in ascending year order at the
                        // end of each pass.
                        sparutdfg = GetSparUtdFG(dtbl, loopYear); //CLX12 M
                        dr[2] = sparutdfg;

                        // From 2009, and in any year after the start year, changes dated this year
                        // are added to column 12. The next year's GetAnskKostnad and GetUnderlag
                        // then read that column from this row.
                        if (loopYear > iKopdatum || loopYear > 2008)
                            ansktillkommande = GetTillkommerAvgarAnskaffKost(dr, loopYear);
                        dr[12] = ansktillkommande;
                        // Acquisition cost = previous row's column 3 + previous row's column 12 +
                        // this row's column 26. For example, 100000 + 20000 + 5000 = 125000.
                        totutthuvud = GetAnskKostnad(dtbl, dr, loopYear);
                        dr[3] = totutthuvud;
                        // Column 18 is non-zero only for 1991 to 1993. GetUnderlag uses it only in
                        // those years, as a floor on the basis.
                        substansvarde = GetSubstansVarde(loopYear);
                        dr[18] = substansvarde;
                        // Column 5 is a percent rate. GetUppraknatSparat divides it by 100 before
                        // multiplying.
                        SLRUppraknatVarde = GetSLRUppraknat(loopYear);//CLX12 CA T
                        dr[5] = SLRUppraknatVarde;
                        // Columns 13–16 must all be filled before GetMinDelSchablon, which reads
                        // them from dr.
                        MinDelSchablon = GetSchablonBelopp(loopYear);
                        dr[13] = MinDelSchablon;
                        double MinDelSchablonEjanvandas = GetSchablonEjAnvandas(loopYear);
                        dr[14] = MinDelSchablonEjanvandas;
                        AntalAktierSchablon = GetAntalAktierSchablon(loopYear);
                        dr[15] = AntalAktierSchablon;
                        // The same local is reused. Column 15 holds the share count that counts
                        // for the standard amount, and column 16 holds the total share count.
                        AntalAktierSchablon = GetAntalAktierTotalt(loopYear);
                        dr[16] = AntalAktierSchablon;
                        EJanvandaskyldighetMinDelSchablon = GetMinDelSchablon(dr, loopYear);
                        dr[17] = EJanvandaskyldighetMinDelSchablon;
                        // Columns 3, 20 and 21 are needed by GetMaxEK93Anskaffning. Columns 22 and
                        // 23 are then needed by GetAretsGransBeloppHuvud.
                        EK93Belopp = GetEK93(loopYear);
                        dr[20] = EK93Belopp;
                        SLRUppraknatHuvudRegel = GetSLRUppraknatHuvudRegel(loopYear);//CLX12 CA W
                        dr[21] = SLRUppraknatHuvudRegel;
                        UppraknatAretsGransbelopp = GetMaxEK93Anskaffning(dr, loopYear);
                        dr[22] = UppraknatAretsGransbelopp;
                        // From 1994 this is the previous year's personal salary-basis amount from
                        // the forms, which Sum computed just before this method ran.
                        LonebaseratUtrymme = GetLonebaseratUtrymme(loopYear);
                        dr[23] = LonebaseratUtrymme;
                        AretsGransBeloppHuvudRegel = GetAretsGransBeloppHuvud(dr, loopYear);
                        dr[24] = AretsGransBeloppHuvudRegel;

                        // Both branches make the same call. GetUnderlag tells 1991 and later years
                        // apart from the year alone.
                        if (loopYear == iKopdatum)
                        {
                            // Reads columns 3, 5, 18, 20, 23 and 26 of this row, so they must be
                            // set before this call.
                            ballt = GetUnderlag(dtbl, dr, loopYear, iKopdatum); //from CLX12
                        }
                        else
                        {
                            ballt = GetUnderlag(dtbl, dr, loopYear, iKopdatum); //CLX12 T
                        }
                        dr[4] = ballt;

                        // Uses columns 2, 4 and 5, so it must follow GetUnderlag.
                        UtnyttjatSparatUtrymme = GetUppraknatSparat(dr, loopYear);
                        dr[6] = UtnyttjatSparatUtrymme;

                        // Before 2006 this takes column 6. From 2006 it takes the larger of
                        // columns 17 and 24.
                        utn = GetAretsGransBelopp(dr, loopYear); //CLX12 T
                        dr[7] = utn;
                        // The sum of all dividends whose year column equals this year, dated or
                        // not. GetkvarStaendeUtdUtr subtracts it from the room.
                        uttUtdelning = GetUttagenUtdelning(loopYear); //CLX12 last year
                        dr[8] = uttUtdelning;
                        // Uses columns 2, 6, 7 and 9. The result goes to column 10, which
                        // GetkvarStaendeUtdUtr subtracts.
                        UtnyttjatSparatUtrymme = GetUtnyttjatSparat(dr, loopYear);
                        dr[10] = UtnyttjatSparatUtrymme;
                        // Column 11 is carried forward: the next year reads it as saved room
                        // through GetSparUtdFG.
                        totKvarstaendeUtdUtrymme = GetkvarStaendeUtdUtr(dr, loopYear);
                        dr[11] = totKvarstaendeUtdUtrymme;
                        // Only the 1990 opening row carries a value in column 19. Yearly rows keep
                        // 0.
                        dr[19] = 0;
                        kolanvendteregel = GetAnvandRegel(dr, loopYear);
                        dr[25] = kolanvendteregel;
                        // Only the rule for the year before the last calculated year is stored on
                        // the company.
                        if (loopYear == aktuelltAr - 1)
                        {
                            // With aktuelltAr at 2013 this is the 2012 pass. The guide company
                            // takes precedence, in the same way as for reading the inputs.
                            if (WinSkattMain.Instance.GuideSelvato != null)
                                WinSkattMain.Instance.GuideSelvato.ftg.Regel = kolanvendteregel;
                            else if (WinSkattMain.Instance.ActiveForetagSELVATO != null)
                                WinSkattMain.Instance.ActiveForetagSELVATO.Regel = kolanvendteregel;
                        }

                        // The row must be added and accepted before the next pass, because the
                        // next year looks it up by year.
                        dtbl.Rows.Add(dr);
                        dtbl.AcceptChanges();
                        index++;
                    }
                }

            }
        }

        /// <summary>
        /// Returns 0 when the year has no dividend. Returns 1 when a dividend exists and no sale or
        /// outgoing gift that year is dated before the earliest dated dividend. Otherwise returns
        /// 0.
        /// </summary>
        private static double GetUtdForeFSG(int loopYear)
        {
            // ret starts at 1. Only a sale or outgoing gift dated before the first dated dividend
            // lowers it to 0.
            double ret = 1;

            DataTable dtblSELVATOForandring = null;
            DataTable dtblSELVATOUttagenUtdelning = null;
            if (WinSkattMain.Instance.GuideSelvato != null)
            {
                dtblSELVATOForandring = WinSkattMain.Instance.GuideSelvato.ftg.TableModel.GetTable("SelvatoForandring");
                dtblSELVATOUttagenUtdelning = WinSkattMain.Instance.GuideSelvato.ftg.TableModel.GetTable("SelvatoUttagenUtdelning");
            }
            else if (WinSkattMain.Instance.ActiveForetagSELVATO != null)
            {
                dtblSELVATOForandring = WinSkattMain.Instance.ActiveForetagSELVATO.TableModel.GetTable("SelvatoForandring");
                dtblSELVATOUttagenUtdelning = WinSkattMain.Instance.ActiveForetagSELVATO.TableModel.GetTable("SelvatoUttagenUtdelning");
            }
            // Both tables are copied in ascending date order. Stopping at the first dated dividend
            // then yields the earliest date of the year.
            DataView dv = dtblSELVATOForandring.DefaultView;
            dv.Sort = "Datum ASC";
            // Setting Sort on DefaultView also changes the order anyone else sees through that
            // view. ToTable then returns a new sorted table, so the loops below read copies of the
            // rows.
            dtblSELVATOForandring = dv.ToTable();

            dv = dtblSELVATOUttagenUtdelning.DefaultView;
            dv.Sort = "DatumUtdelning ASC";
            dtblSELVATOUttagenUtdelning = dv.ToTable();

            // After the loop, iDatumUtd holds the yyyymmdd value of the first dated dividend of
            // the year, or 0 when none has a date.
            int iDatumUtd = 0;
            double totutt = 0;
            int iDatumUtdYear = 0;

            for (int i = 0; i < dtblSELVATOUttagenUtdelning.Rows.Count; i++)
            {
                if (dtblSELVATOUttagenUtdelning.Rows[i] != null)
                {
                    DataRow dr = dtblSELVATOUttagenUtdelning.Rows[i];
                    // Dividends with no date add to the total and do not stop the scan. The first
                    // dated dividend adds its amount and ends the scan.
                    if (dr[1] != null && dr[1].ToString() != "" && int.TryParse(dr[1].ToString(), out iDatumUtdYear) && iDatumUtdYear == loopYear)
                    {
                        if (dr[2] != null && dr[2].ToString() != "")
                        {
                            if (int.TryParse(dr[2].ToString().Replace("-", ""), out iDatumUtd))
                            {
                                if (dr[3] != null)
                                    totutt += (double)dr[3];

                                break;
                            }
                        }
                        else
                        {
                            if (dr[3] != null)
                                totutt += (double)dr[3];
                        }
                    }
                }
            }
            // If no dividend amount was found for the year, the check stops here and returns 0. A
            // year whose dividend amounts add up to exactly 0 also ends here.
            if (totutt == 0)
            {
                return 0;
            }
            // Changes are read in date order. Only sales ("Förs") and outgoing gifts ("Gåva/arv
            // (-)") dated in this year can affect the result.
            for (int i = 0; i < dtblSELVATOForandring.Rows.Count; i++)
            {
                string fDatum = "";
                if (dtblSELVATOForandring.Rows[i] != null)
                {
                    DataRow dr = dtblSELVATOForandring.Rows[i];
                    if (dr[2] != null && dr[2].ToString() != "")
                    {
                        fDatum = dr[2].ToString();
                        // Only the year part of the change date is compared with loopYear. The
                        // full date is compared further down.
                        fDatum = CoreCommonTypes.Date.ConvertDateToYear(fDatum.Replace("-", ""));
                        int iFDatum = 0;
                        if (int.TryParse(fDatum, out iFDatum))
                        {
                            string typ = dr[1].ToString();
                            if (loopYear == iFDatum)
                            {
                                if (typ == "Förs" || typ == "Gåva/arv (-)")
                                {
                                    // When no dividend this year has a date, a sale or gift sets
                                    // ret to 1. Since ret can only be 0 through the dated branch,
                                    // the result stays 1 in that case.
                                    if (iDatumUtd != 0)
                                    {
                                        // Dates become yyyymmdd integers by removing the dashes,
                                        // so 20050315 < 20050601 compares correctly.
                                        string dateref = dr[2].ToString().Replace("-", "");
                                        int idateref = 0;
                                        if (int.TryParse(dateref, out idateref))
                                        {
                                            // A sale dated on the same day as the first dividend
                                            // is not before it, so it leaves ret unchanged.
                                            if (idateref < iDatumUtd) //75.5
                                            {
                                                ret = 0;
                                            }
                                        }
                                    }
                                    else
                                        ret = 1;
                                }
                            }
                        }
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Mirror of GetUtdForeFSG for purchases and incoming gifts. One difference: if no dividend
        /// that year has a date, any purchase in the year gives 0.
        /// </summary>
        private static double GetUtdForeKop(int loopYear)
        {
            // The same scan as GetUtdForeFSG. Its result goes to column 27, which
            // GetTillkommerAvgarAnskaffKostFore and GetTillkommerAvgarAnskaffKost read to decide
            // where a purchase's amount is counted.
            double ret = 1;

            DataTable dtblSELVATOForandring = null;
            DataTable dtblSELVATOUttagenUtdelning = null;
            if (WinSkattMain.Instance.GuideSelvato != null)
            {
                dtblSELVATOForandring = WinSkattMain.Instance.GuideSelvato.ftg.TableModel.GetTable("SelvatoForandring");
                dtblSELVATOUttagenUtdelning = WinSkattMain.Instance.GuideSelvato.ftg.TableModel.GetTable("SelvatoUttagenUtdelning");
            }
            else if (WinSkattMain.Instance.ActiveForetagSELVATO != null)
            {
                dtblSELVATOForandring = WinSkattMain.Instance.ActiveForetagSELVATO.TableModel.GetTable("SelvatoForandring");
                dtblSELVATOUttagenUtdelning = WinSkattMain.Instance.ActiveForetagSELVATO.TableModel.GetTable("SelvatoUttagenUtdelning");
            }
            DataView dv = dtblSELVATOForandring.DefaultView;
            dv.Sort = "Datum ASC";
            dtblSELVATOForandring = dv.ToTable();

            dv = dtblSELVATOUttagenUtdelning.DefaultView;
            dv.Sort = "DatumUtdelning ASC";
            dtblSELVATOUttagenUtdelning = dv.ToTable();

            // iDatumUtd ends as the first dated dividend of the year in yyyymmdd form, or 0 when
            // no dividend that year has a date.
            int iDatumUtd = 0;
            double totutt = 0;
            int iDatumUtdYear = 0;

            for (int i = 0; i < dtblSELVATOUttagenUtdelning.Rows.Count; i++)
            {
                if (dtblSELVATOUttagenUtdelning.Rows[i] != null)
                {
                    DataRow dr = dtblSELVATOUttagenUtdelning.Rows[i];
                    if (dr[1] != null && dr[1].ToString() != "" && int.TryParse(dr[1].ToString(), out iDatumUtdYear) && iDatumUtdYear == loopYear)
                    {
                        if (dr[2] != null && dr[2].ToString() != "")
                        {
                            if (int.TryParse(dr[2].ToString().Replace("-", ""), out iDatumUtd))
                            {
                                if (dr[3] != null)
                                    totutt += (double)dr[3];

                                break;
                            }
                        }
                        else
                        {
                            if (dr[3] != null)
                                totutt += (double)dr[3];
                        }
                    }
                }
            }
            // No dividend amount in the year gives 0 before any purchase is looked at.
            if (totutt == 0)
            {
                return 0;
            }
            for (int i = 0; i < dtblSELVATOForandring.Rows.Count; i++)
            {
                string fDatum = "";
                if (dtblSELVATOForandring.Rows[i] != null)
                {
                    DataRow dr = dtblSELVATOForandring.Rows[i];
                    if (dr[2] != null && dr[2].ToString() != "")
                    {
                        fDatum = dr[2].ToString();
                        fDatum = CoreCommonTypes.Date.ConvertDateToYear(fDatum.Replace("-", ""));
                        int iFDatum = 0;
                        if (int.TryParse(fDatum, out iFDatum))
                        {
                            string typ = dr[1].ToString();
                            if (loopYear == iFDatum)
                            {
                                // Only purchases ("Köp") and incoming gifts ("Gåva/arv (+)") dated
                                // in this year are tested.
                                if (typ == "Köp" || typ == "Gåva/arv (+)")
                                {
                                    if (iDatumUtd != 0)
                                    {
                                        string dateref = dr[2].ToString().Replace("-", "");
                                        int idateref = 0;
                                        if (int.TryParse(dateref, out idateref))
                                        {
                                            // Purchases on or after the first dividend date leave
                                            // ret unchanged. Once an earlier purchase has set 0,
                                            // no later row in this loop sets it back to 1.
                                            if (idateref < iDatumUtd)//75.6
                                            {
                                                ret = 0;
                                            }
                                        }
                                    }
                                    else
                                        ret = 0;
                                }
                            }
                        }
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Sum of column 5 of changes dated this year that count before the dividend. It is always
        /// 0 from 2009.
        /// </summary>
        private static double GetTillkommerAvgarAnskaffKostFore(DataRow drUTD, int loopYear, bool isStartYear)
        {
            // From 2009 no amount is counted here. GetTillkommerAvgarAnskaffKost then adds the
            // amounts of all purchases, sales and gifts of the year to column 12 instead.
            if (loopYear >= 2009)
            {
                return 0;
            }
            double ret = 0;
            DataTable dtblSELVATOForandring = null;
            DataTable dtblSELVATOUttagenUtdelning = null;
            if (WinSkattMain.Instance.GuideSelvato != null)
            {
                dtblSELVATOForandring = WinSkattMain.Instance.GuideSelvato.ftg.TableModel.GetTable("SelvatoForandring");
                dtblSELVATOUttagenUtdelning = WinSkattMain.Instance.GuideSelvato.ftg.TableModel.GetTable("SelvatoUttagenUtdelning");
            }
            else if (WinSkattMain.Instance.ActiveForetagSELVATO != null)
            {
                dtblSELVATOForandring = WinSkattMain.Instance.ActiveForetagSELVATO.TableModel.GetTable("SelvatoForandring");
                dtblSELVATOUttagenUtdelning = WinSkattMain.Instance.ActiveForetagSELVATO.TableModel.GetTable("SelvatoUttagenUtdelning");
            }
            DataView dv = dtblSELVATOForandring.DefaultView;
            dv.Sort = "Datum ASC";
            dtblSELVATOForandring = dv.ToTable();

            dv = dtblSELVATOUttagenUtdelning.DefaultView;
            dv.Sort = "DatumUtdelning ASC";
            dtblSELVATOUttagenUtdelning = dv.ToTable();

            // Only the date of the first dated dividend is needed here, so this loop keeps no
            // running total and stops at that dividend.
            int iDatumUtd = 0;
            for (int i = 0; i < dtblSELVATOUttagenUtdelning.Rows.Count; i++)
            {
                if (dtblSELVATOUttagenUtdelning.Rows[i] != null)
                {
                    DataRow dr = dtblSELVATOUttagenUtdelning.Rows[i];
                    int iDatumUtdYear = 0;
                    if (dr[1] != null && dr[1].ToString() != "" && int.TryParse(dr[1].ToString(), out iDatumUtdYear) && iDatumUtdYear == loopYear)
                    {
                        if (dr[2] != null && dr[2].ToString() != "")
                        {
                            if (int.TryParse(dr[2].ToString().Replace("-", ""), out iDatumUtd))
                            {
                                break;
                            }
                        }
                    }
                }
            }

            // Column 5 of each change dated in loopYear is a candidate amount. Which rows count
            // depends on their type and on their date relative to iDatumUtd.
            for (int i = 0; i < dtblSELVATOForandring.Rows.Count; i++)
            {
                string fDatum = "";
                if (dtblSELVATOForandring.Rows[i] != null)
                {
                    DataRow dr = dtblSELVATOForandring.Rows[i];
                    if (dr[2] != null && dr[2].ToString() != "")
                    {
                        fDatum = dr[2].ToString();
                        fDatum = CoreCommonTypes.Date.ConvertDateToYear(fDatum.Replace("-", ""));
                        int iFDatum = 0;
                        if (int.TryParse(fDatum, out iFDatum))
                        {
                            if (iFDatum == loopYear)
                            {
                                if (dr[5] != null)
                                {
                                    string typ = dr[1].ToString();
                                    // Rows of type "Manuellt värde" are never added here.
                                    if (typ != "Manuellt värde")
                                    {
                                        // Purchases and incoming gifts count only when column 27
                                        // is 0, or in the start year.
                                        if (typ == "Köp" || typ == "Gåva/arv (+)")
                                        {
                                            if ((double)drUTD[27] == 0 || isStartYear == true) //RAW 80.3
                                                ret += (double)dr[5];
                                        }
                                        else
                                        {
                                            // Other change types count if they are dated before
                                            // the first dated dividend of the year, or if no
                                            // dividend that year has a date.
                                            if (iDatumUtd != 0)
                                            {
                                                string dateref = dr[2].ToString().Replace("-", "");
                                                int idateref = 0;
                                                if (int.TryParse(dateref, out idateref))
                                                {
                                                    if (idateref < iDatumUtd) //75.10
                                                    {
                                                        // For example, with a first dividend dated 20040515,
                                                        // a change of another type dated 20040301 is added,
                                                        // while one dated 20040601 is not.
                                                        ret += (double)dr[5];
                                                    }
                                                }
                                            }
                                            else
                                                ret += (double)dr[5];
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

            }
            return ret;
        }
        /// <summary>
        /// Divides the remaining room at each sale (negative share change) in the year in
        /// proportion to the shares sold.
        /// </summary>
        private static double GetUtnyttjatSparat(DataRow drIn, int loopYear)
        {
            double UtnyttjatSparatUtrymme = 0;
            double KvarstaendeUtdUtrymme = 0;

            DataTable dtblSELVATOForandring = null;
            DataTable dtblSELVATOUttagenUtdelning = null;
            if (WinSkattMain.Instance.GuideSelvato != null)
            {
                dtblSELVATOForandring = WinSkattMain.Instance.GuideSelvato.ftg.TableModel.GetTable("SelvatoForandring");
                dtblSELVATOUttagenUtdelning = WinSkattMain.Instance.GuideSelvato.ftg.TableModel.GetTable("SelvatoUttagenUtdelning");
            }
            else if (WinSkattMain.Instance.ActiveForetagSELVATO != null)
            {
                dtblSELVATOForandring = WinSkattMain.Instance.ActiveForetagSELVATO.TableModel.GetTable("SelvatoForandring");
                dtblSELVATOUttagenUtdelning = WinSkattMain.Instance.ActiveForetagSELVATO.TableModel.GetTable("SelvatoUttagenUtdelning");
            }
            DataView dv = dtblSELVATOForandring.DefaultView;
            dv.Sort = "Datum ASC";
            dtblSELVATOForandring = dv.ToTable();

            dv = dtblSELVATOUttagenUtdelning.DefaultView;
            dv.Sort = "DatumUtdelning ASC";
            dtblSELVATOUttagenUtdelning = dv.ToTable();

            // list holds the running dividend total at each dated dividend up to this year, and
            // lDU holds its date. Later code keeps only entries dated on or before a given sale.
            List<double> list = new List<double>();
            List<int> lDU = new List<int>();

            int iDatumUtd = 0;

            double totutt = 0;
            int iDatumUtdYear = 0;
            // Rows are read in ascending dividend date, so each checkpoint total includes every
            // row read before it.
            for (int i = 0; i < dtblSELVATOUttagenUtdelning.Rows.Count; i++)
            {
                if (dtblSELVATOUttagenUtdelning.Rows[i] != null)
                {
                    DataRow dr = dtblSELVATOUttagenUtdelning.Rows[i];
                    // The running total includes every row, but only dated rows up to this year
                    // are recorded as checkpoints.
                    totutt += (double)dr[3];
                    if (dr[1] != null && dr[1].ToString() != "" && int.TryParse(dr[1].ToString(), out iDatumUtdYear) && iDatumUtdYear <= loopYear)
                    {
                        if (dr[2] != null && dr[2].ToString() != "")
                        {
                            if (int.TryParse(dr[2].ToString().Replace("-", ""), out iDatumUtd))
                            {
                                list.Add(totutt);
                                lDU.Add(iDatumUtd);
                            }
                        }
                    }
                }
            }
            double sumlandter = 0;
            double antal = 0;
            double selvato37 = 0;
            // Column 7 is this year's limit from GetAretsGransBelopp. It is part of the room left
            // at each sale.
            selvato37 = (double)drIn[7];
            // Up to 2008, this year's limit is ignored when column 9 is 0.
            if ((double)drIn[9] == 0 && loopYear <= 2008)
            {
                selvato37 = 0;
            }

            for (int i = 0; i < dtblSELVATOForandring.Rows.Count; i++)
            {
                string fDatum = "";
                if (dtblSELVATOForandring.Rows[i] != null)
                {
                    DataRow dr = dtblSELVATOForandring.Rows[i];
                    if (dr[2] != null && dr[2].ToString() != "")
                    {
                        fDatum = dr[2].ToString();
                        fDatum = CoreCommonTypes.Date.ConvertDateToYear(fDatum.Replace("-", ""));
                        int iFDatum = 0;
                        if (int.TryParse(fDatum, out iFDatum))
                        {
                            // sumlandter collects the shares held, in date order. Each sale is
                            // measured against the holding just before it. For example, with 1000
                            // held and 250 sold, the share is 250 / 1000 = 0.25 of the remaining
                            // room.
                            if (iFDatum <= loopYear)
                            {
                                if (iFDatum == loopYear)
                                {
                                    string dateref = dr[2].ToString().Replace("-", "");
                                    int idateref = 0;
                                    if (int.TryParse(dateref, out idateref))
                                    {
                                        // Column 3 of a change is the share count change. A
                                        // negative value is treated as a sale.
                                        antal = (double)dr[3];
                                        // Room left at the sale = saved + uplifted + limit −
                                        // dividends dated on or before the sale, never below 0.
                                        if (antal < 0)//75.8
                                        {
                                            totutt = 0;
                                            for (int lst = 0; lst < list.Count; lst++)
                                            {
                                                // The entries are in ascending date order, so the
                                                // loop ends holding the last total dated on or
                                                // before the sale. With no such entry, totutt stays
                                                // 0.
                                                if (lDU[lst] <= idateref)
                                                {
                                                    totutt = list[lst];
                                                }
                                            }
                                            KvarstaendeUtdUtrymme = CTMath.PosValue((double)drIn[2] + (double)drIn[6] + selvato37 - totutt);
                                            // A sale with no earlier holding adds nothing, which
                                            // avoids dividing by zero.
                                            if (sumlandter > 0)
                                            {
                                                // For example, 40000 room left at the sale, with 250
                                                // of 1000 held shares sold, adds 40000 × (250 /
                                                // 1000) = 10000 to the used room.
                                                UtnyttjatSparatUtrymme += KvarstaendeUtdUtrymme * (CTMath.AbsNegValue(antal) / sumlandter);
                                            }
                                        }
                                        // The sale itself is then added to the holding, so a later
                                        // sale in the same year is measured against the reduced
                                        // number of shares.
                                        sumlandter += (double)dr[3];
                                    }
                                }
                                else
                                {
                                    // Changes from earlier years only build up the holding. They
                                    // never add used room.
                                    sumlandter += (double)dr[3];
                                }
                            }
                        }
                    }
                }

            }
            return UtnyttjatSparatUtrymme;
        }
        /// <summary>
        /// Rule letter from 2006: "F" when the standard-rule amount (column 17) is greater than the
        /// main-rule amount (column 24), otherwise "H". A tie gives "H". Before 2006 the result is
        /// empty.
        /// </summary>
        private static string GetAnvandRegel(DataRow dr, int loopYear)
        {
            string ret = "";
            double CLX22 = 0;
            double HUUretval = 0;
            // Before 2006 the method returns empty text, so column 25 and the company's stored
            // Regel stay empty for those years.
            if (loopYear >= 2006)
            {
                CLX22 = (double)dr[17];
                HUUretval = (double)dr[24];

                if (CLX22 > HUUretval)
                {
                    return "F";
                }
                else
                {
                    return "H";
                }
            }
            return ret;
        }
        /// <summary>
        /// Only 1991–1993 get a value: the larger of the two entered amounts. Text that does not
        /// parse counts as 0.
        /// </summary>
        private static double GetSubstansVarde(int loopYear)
        {
            double subsvar = 0;
            double asaalt = 0;
            if (loopYear <= 1993 && loopYear >= 1991)
            {
                if (WinSkattMain.Instance.GuideSelvato != null)
                {
                    double.TryParse(WinSkattMain.Instance.GuideSelvato.ftg.Substansunderlag, out subsvar);
                    double.TryParse(WinSkattMain.Instance.GuideSelvato.ftg.AlternativtFVarde, out asaalt);
                }
                else if (WinSkattMain.Instance.ActiveForetagSELVATO != null)
                {
                    double.TryParse(WinSkattMain.Instance.ActiveForetagSELVATO.Substansunderlag, out subsvar);
                    double.TryParse(WinSkattMain.Instance.ActiveForetagSELVATO.AlternativtFVarde, out asaalt);
                }
            }
            // Outside 1991 to 1993 both values stay 0, so column 18 is 0 for every other year.
            return CTMath.MaxValue(subsvar, asaalt);
        }
        /// <summary>
        /// Returns 1 only for 2012 or 2013 when that year's form exists and its check box is set.
        /// All other cases give 0.
        /// </summary>
        private static double GetSchablonEjAnvandas(int loopYear)
        {
            long mult = 0;
            if (WinSkattMain.Instance.GuideSelvato != null)
                mult = WinSkattMain.Instance.GuideSelvato.ftgMultNo;
            else if (WinSkattMain.Instance.ActiveForetagSELVATO != null)
                mult = WinSkattMain.Instance.ActiveForetagSELVATO.MultNo;

            int iloopYear2012 = 2012;
            int iloopYear2013 = 2013;
            if (loopYear == iloopYear2012 || loopYear == iloopYear2013)
            {
                if (loopYear == iloopYear2012)
                {
                    // The form must exist for this company's multiple. If it does not, the check
                    // box is not read and the year gets 0.
                    if (WinSkattMain.Instance.AnyForm.FormExist(772, mult))
                    {
                        return WinSkattMain.Instance.AnyForm.IsXSet(772000004, mult) ? 1 : 0;
                    }
                }
                else
                {
                    if (loopYear == iloopYear2013)
                    {
                        if (WinSkattMain.Instance.AnyForm.FormExist(775, mult))
                        {
                            return WinSkattMain.Instance.AnyForm.IsXSet(775000004, mult) ? 1 : 0;
                        }
                    }

                    // Reached only for 2013 when its form does not exist.
                    return 0;
                }
            }
            return 0;
        }
        /// <summary>
        /// From 2009, column 5 of every purchase, sale and gift dated this year is added. Up to
        /// 2008, purchases count only when column 27 is 1, and sales only when column 9 is 1.
        /// </summary>
        private static double GetTillkommerAvgarAnskaffKost(DataRow drUTD, int loopYear)
        {
            double AnskTilltagXLS = 0;
            DataTable dtblSELVATOForandring = null;
            if (WinSkattMain.Instance.GuideSelvato != null)
                dtblSELVATOForandring = WinSkattMain.Instance.GuideSelvato.ftg.TableModel.GetTable("SelvatoForandring");
            else if (WinSkattMain.Instance.ActiveForetagSELVATO != null)
                dtblSELVATOForandring = WinSkattMain.Instance.ActiveForetagSELVATO.TableModel.GetTable("SelvatoForandring");
            DataView dv = dtblSELVATOForandring.DefaultView;
            dv.Sort = "Datum ASC";
            dtblSELVATOForandring = dv.ToTable();
            for (int i = 0; i < dtblSELVATOForandring.Rows.Count; i++)
            {
                string fDatum = "";
                if (dtblSELVATOForandring.Rows[i] != null)
                {
                    DataRow dr = dtblSELVATOForandring.Rows[i];
                    if (dr[2] != null && dr[2].ToString() != "")
                    {
                        fDatum = dr[2].ToString();
                        fDatum = CoreCommonTypes.Date.ConvertDateToYear(fDatum.Replace("-", ""));
                        int iFDatum = 0;
                        if (int.TryParse(fDatum, out iFDatum))
                        {
                            string typ = dr[1].ToString();
                            if (loopYear == iFDatum)
                            {
                                // Rows of any other type, including "Manuellt värde", are never
                                // added here.
                                if (typ == "Förs" || typ == "Gåva/arv (-)" || typ == "Köp" || typ == "Gåva/arv (+)")
                                {
                                    if (loopYear > 2008)
                                    {
                                        AnskTilltagXLS += (double)dr[5];
                                    }
                                    else
                                    {
                                        if (typ == "Köp" || typ == "Gåva/arv (+)")
                                        {
                                            // In years after the start year up to 2008, a purchase
                                            // is counted here when column 27 is 1.
                                            // GetTillkommerAvgarAnskaffKostFore counts it in
                                            // column 26 when column 27 is 0, so such a purchase is
                                            // not counted in both columns.
                                            if ((double)drUTD[27] == 1)
                                                AnskTilltagXLS += (double)dr[5];
                                        }
                                        else
                                        {
                                            // Up to 2008, sales and outgoing gifts count here only
                                            // when column 9 is 1.
                                            // GetTillkommerAvgarAnskaffKostFore counts them in
                                            // column 26 when they are dated before the first dated
                                            // dividend, or when no dividend that year has a date.
                                            if ((double)drUTD[9] == 1)
                                                AnskTilltagXLS += (double)dr[5];
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return AnskTilltagXLS;
        }
        /// <summary>
        /// Returns the year's amount from SelvatoBesk93 column 6, rounded to 2 decimals. It is 0 up to
        /// 1993 or when no row matches. A non-numeric year cell throws.
        /// </summary>
        private static double GetEK93(int loopYear)
        {
            DataTable dtblSELVATOBesk93 = null;
            if (WinSkattMain.Instance.GuideSelvato != null)
                dtblSELVATOBesk93 = WinSkattMain.Instance.GuideSelvato.ftg.TableModel.GetTable("SelvatoBesk93");
            else if (WinSkattMain.Instance.ActiveForetagSELVATO != null)
                dtblSELVATOBesk93 = WinSkattMain.Instance.ActiveForetagSELVATO.TableModel.GetTable("SelvatoBesk93");
            double UPPRAKNADE = 0;

            // From 1994 the table is searched. Earlier years skip the search and give 0.
            if (loopYear > 1993)
            {
                for (int i = 0; i < dtblSELVATOBesk93.Rows.Count; i++)
                {
                    DataRow dr = dtblSELVATOBesk93.Rows[i];
                    // The first row whose year matches ends the search, even when its column 6 is
                    // null.
                    if (dr[1] != null && dr[1].ToString() != "" && int.Parse(dr[1].ToString()) == loopYear)
                    {
                        if (dr[6] != null)
                        {
                            UPPRAKNADE = CTMath.RoundDecimals(2, (double)dr[6]);
                        }
                        return UPPRAKNADE;
                    }
                }
            }
            return UPPRAKNADE;
        }
        /// <summary>
        /// Produces column 7, this year's limit, through CTMath.RoundUp with 1 as its first
        /// argument. It compares the same two columns as GetAnvandRegel, so from 2006 the rule
        /// letter in column 25 names whichever side supplied this limit, and a tie goes to H.
        /// </summary>
        private static double GetAretsGransBelopp(DataRow dr, int loopYear)
        {
            double HUU205 = (double)dr[3];
            double HUU207 = (double)dr[5];
            double HUU203 = (double)dr[23];
            double HUU208 = (double)dr[20];
            double HUU799 = (double)dr[6];

            double CLX22 = (double)dr[17];
            double HUU787 = (double)dr[24];
            if (loopYear < 2006)
            {
                return CTMath.RoundUp(1, HUU799);
            }
            else
            {
                return CTMath.RoundUp(1, CTMath.MaxValue(CLX22, HUU787));
            }
        }
        /// <summary>
        /// Before 2006: (saved + basis) × rate / 100. For example, (0 + 100000) × 17.56 / 100 =
        /// 17560. From 2006 only the saved amount is uplifted.
        /// </summary>
        private static double GetUppraknatSparat(DataRow dr, int loopYear)
        {
            if (loopYear < 2006)
            {
                return CTMath.RoundDecimals(0, ((double)dr[2] + (double)dr[4]) * ((double)dr[5] / 100));
            }
            else
            {
                // From 2006 the basis in column 4 is always 0, because GetUnderlag returns 0 for
                // those years. Only the saved amount in column 2 is uplifted.
                return CTMath.RoundDecimals(0, (double)dr[2] * ((double)dr[5] / 100));
            }
        }
        /// <summary>
        /// Remaining room never goes below 0. From 2006 the uplifted amount (column 6) is added
        /// separately, because column 7 no longer contains it.
        /// </summary>
        private static double GetkvarStaendeUtdUtr(DataRow dr, int loopYear)
        {
            if (loopYear < 2006)
            {
                // For example, before 2006: 10000 saved + 17560 limit − 5000 taken − 0 used at
                // sales = 22560. The result becomes column 11 and next year's saved room.
                return CTMath.PosValue((double)dr[2] + (double)dr[7] - (double)dr[8] - (double)dr[10]);
            }
            else
            {
                return CTMath.PosValue((double)dr[6] + (double)dr[2] + (double)dr[7] - (double)dr[8] - (double)dr[10]);
            }
        }
        /// <summary>
        /// Main-rule amount from 2006 = capital part (column 22) + salary-based part (column 23).
        /// </summary>
        private static double GetAretsGransBeloppHuvud(DataRow dr, int loopYear)
        {
            if (loopYear < 2006)
            {
                // Before 2006 the main-rule amount is 0. GetAretsGransBelopp does not read it for
                // those years.
                return 0;
            }
            else
            {
                return (double)dr[22] + (double)dr[23];
            }

        }
        /// <summary>
        /// Uses the salary-basis result of the previous year. The existence check uses the
        /// company's own multiple.
        /// </summary>
        private static double GetLonebaseratUtrymme(int loopYear)
        {
            // Years before 1994 have no previous-year form among those summed by Sum, because the
            // first one covers 1993.
            if (loopYear < 1994)
                return 0;
            long mult = 0;
            if (WinSkattMain.Instance.GuideSelvato != null)
                mult = WinSkattMain.Instance.GuideSelvato.ftgMultNo;
            else if (WinSkattMain.Instance.ActiveForetagSELVATO != null)
                mult = WinSkattMain.Instance.ActiveForetagSELVATO.MultNo;
            GetFieldNoLoneunderlagMittUtrymme(loopYear - 1);
            if (WinSkattMain.Instance.AnyForm.FormExist(774, mult))
            {
                // For example, the 2010 row reads field 774080019 of the 2009 form. The 2012 and
                // 2013 rows read the 2011 and 2012 forms, where a second field is added as well.
                return GetValueMittUtrymmeAsDouble(loopYear - 1);
            }
            return 0;
        }
        /// <summary>
        /// From 2006, the larger of cost × rate and the column 20 amount × rate. For example,
        /// 100000 × 12.26 / 100 = 12260.
        /// </summary>
        private static double GetMaxEK93Anskaffning(DataRow dr, int loopYear)
        {
            double EK93 = 0;
            double AnskKost = 0;
            double UnPKT = 0;
            if (loopYear < 2006)
                return 0;

            // All three inputs are rounded to 2 decimals before multiplying, so column 22 matches
            // the rounded display values.
            EK93 = CTMath.RoundDecimals(2, (double)dr[20]);
            AnskKost = CTMath.RoundDecimals(2, (double)dr[3]);
            UnPKT = CTMath.RoundDecimals(2, (double)dr[21]);

            return CTMath.MaxValue((AnskKost * UnPKT / 100), (EK93 * UnPKT / 100));
        }
        /// <summary>
        /// Standard amount × own shares / total shares. For example, in 2009: 120000 × 300 / 1000 =
        /// 36000. From 2012 it is 0 when the opt-out box is set. A total of 0 always gives 0.
        /// </summary>
        private static double GetMinDelSchablon(DataRow dr, int loopYear)
        {
            double SchablonBelopp = 0;
            double SchablonAktierApplFakt = 0;
            double TotAntalAktierApplFakt = 0;
            double SchablonEjAnvandas = 0;
            if (loopYear < 2006)
                return 0;
            SchablonBelopp = CTMath.RoundDecimals(2, (double)dr[13]);
            SchablonEjAnvandas = (double)dr[14];
            SchablonAktierApplFakt = CTMath.RoundDecimals(2, (double)dr[15]);
            TotAntalAktierApplFakt = CTMath.RoundDecimals(2, (double)dr[16]);
            // Before 2012 the opt-out flag in column 14 is not read, so the standard amount always
            // applies when the total share count is non-zero.
            if (loopYear < 2012)
            {
                if (TotAntalAktierApplFakt != 0)
                    return SchablonBelopp * (SchablonAktierApplFakt / TotAntalAktierApplFakt);
                else
                    return 0;
            }
            else
            {
                return SchablonEjAnvandas == 0 && TotAntalAktierApplFakt != 0 ? SchablonBelopp * SchablonAktierApplFakt / TotAntalAktierApplFakt : 0;
            }
        }
        /// <summary>
        /// Fills all 28 columns so that later (double) casts never meet DBNull. Columns 1 and 25
        /// hold text.
        /// </summary>
        private static void SetDefaultValues(DataRow dr)
        {
            dr[0] = 0;
            // Column 1 must hold a year as text before a row is added. Lookups parse it with
            // int.Parse after first skipping an empty value with the != "" test.
            dr[1] = "";
            dr[2] = 0;
            dr[3] = 0;
            dr[4] = 0;
            dr[5] = 0;
            dr[6] = 0;
            dr[7] = 0;
            dr[8] = 0;
            dr[9] = 0;
            dr[10] = 0;
            dr[11] = 0;
            dr[12] = 0;
            dr[13] = 0;
            dr[14] = 0;
            dr[15] = 0;
            dr[16] = 0;
            dr[17] = 0;
            dr[18] = 0;
            dr[19] = 0;
            dr[20] = 0;
            dr[21] = 0;
            dr[22] = 0;
            dr[23] = 0;
            dr[24] = 0;
            dr[25] = "";
            dr[26] = 0;
            dr[27] = 0;

        }
        /// <summary>
        /// Fixed standard amount for each year from 2006 to 2013, written to column 13.
        /// GetMinDelSchablon then scales it by own shares / total shares. Years before 2006 or
        /// after 2013 give 0.
        /// </summary>
        private static double GetSchablonBelopp(int loopYear)
        {
            if (loopYear < 2006)
                return 0;
            switch (loopYear)
            {
                case 2006:
                    return 64950;
                case 2007:
                    return 89000;
                case 2008:
                    return 91800;
                case 2009:
                    return 120000;
                case 2010:
                    return 127250;
                case 2011:
                    return 127750;
                case 2012:
                    return 143275;
                case 2013:
                    return 150150;
                default:
                    return 0;
            }
        }
        /// <summary>
        /// Sum of the indexed cost column in SelvatoIndexUppraknat. It is 0 when that table is empty,
        /// which is the case for start years after 1990.
        /// </summary>
        private static double GetIngaendeAnskKostIndex()
        {
            DataTable dtbl = null;
            if (WinSkattMain.Instance.GuideSelvato != null)
                dtbl = WinSkattMain.Instance.GuideSelvato.ftg.TableModel.GetTable("SelvatoIndexUppraknat");
            else if (WinSkattMain.Instance.ActiveForetagSELVATO != null)
                dtbl = WinSkattMain.Instance.ActiveForetagSELVATO.TableModel.GetTable("SelvatoIndexUppraknat");
            double retval = 0;
            for (int i = 0; i < dtbl.Rows.Count; i++)
            {
                DataRow dr = dtbl.Rows[i];
                // Empty cells are skipped. Each value is rounded to 2 decimals before it is added.
                if (dr[4].ToString() != "")
                {
                    retval += CTMath.RoundDecimals(2, (double)dr[4]);
                }

            }
            return retval;
        }
        /// <summary>
        /// Same as GetIngaendeAnskKostIndex, but sums column 5, the indexed amount minus the cost.
        /// The sum goes to column 19 of the 1990 opening row.
        /// </summary>
        private static double GetIngaendeSkillnadsbeloppIndex()
        {
            DataTable dtbl = null;
            if (WinSkattMain.Instance.GuideSelvato != null)
                dtbl = WinSkattMain.Instance.GuideSelvato.ftg.TableModel.GetTable("SelvatoIndexUppraknat");
            else if (WinSkattMain.Instance.ActiveForetagSELVATO != null)
                dtbl = WinSkattMain.Instance.ActiveForetagSELVATO.TableModel.GetTable("SelvatoIndexUppraknat");
            double retval = 0;
            for (int i = 0; i < dtbl.Rows.Count; i++)
            {
                DataRow dr = dtbl.Rows[i];
                if (dr[5].ToString() != "")
                {
                    retval += CTMath.RoundDecimals(2, (double)dr[5]);
                }
            }
            return retval;
        }
        /// <summary>
        /// Returns the first row of the previous year. Column 11 rounded to 2 decimals is the saved
        /// room. It is 0 when no such row exists.
        /// </summary>
        private static double GetSparUtdFG(DataTable dt, int year)
        {
            double retval = 0;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt.Rows[i];
                // SetMainCalcUtdelningsUtrymme writes numeric years into column 1, and the != ""
                // test skips an empty year before int.Parse runs.
                if (dr[1] != null && dr[1].ToString() != "" && int.Parse(dr[1].ToString()) == year - 1)
                {
                    if (dr[11] != null)
                    {
                        retval = CTMath.RoundDecimals(2, (double)dr[11]);
                    }
                    return retval;
                }
            }
            return retval;
        }
        /// <summary>
        /// Produces column 3: the previous year's cost and added amount (columns 3 and 12 of the
        /// row labelled year − 1) plus this row's column 26. With no previous row, only column 26
        /// counts. Each year appears once in the table, so the loop finds at most one match even
        /// though it does not stop at it.
        /// </summary>
        private static double GetAnskKostnad(DataTable dt, DataRow dr, int year)
        {
            double AnskByVar = 0;
            double ansktillkommande = 0;
            double ManAnskByVar = 0; ;

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow drAge = dt.Rows[i];
                if (drAge[1] != null && drAge[1].ToString() != "" && int.Parse(drAge[1].ToString()) == year - 1)
                {
                    if (drAge[3] != null)
                    {
                        AnskByVar = CTMath.RoundDecimals(2, (double)drAge[3]);
                    }
                    if (drAge[12] != null)
                    {
                        ansktillkommande = CTMath.RoundDecimals(2, (double)drAge[12]);
                    }
                }
            }
            ManAnskByVar = CTMath.RoundDecimals(2, (double)dr[26]);

            return AnskByVar + ansktillkommande + ManAnskByVar;
        }
        /// <summary>
        /// Dividend basis for 1991–2005. It is always 0 from 2006, where the main rule replaces it.
        /// Columns 4 and 12 are read from the previous year's row.
        /// </summary>
        private static double GetUnderlag(DataTable dt, DataRow drow, int year, int startAr)
        {
            double ASA = 0;
            double ASAY = 0;
            double ASAW = 0;
            double UTNreg = 0;
            double UTN78 = 0;
            double UTN204 = 0;
            double UTRHUU = 0;
            double UTN205 = 0;

            double UTN1 = 0;
            // Only columns 4 and 12 of the previous year's row are read. Their values are used
            // only in 1992 and 1993.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow drAge = dt.Rows[i];
                if (drAge[1] != null && drAge[1].ToString() != "" && int.Parse(drAge[1].ToString()) == year - 1)
                {
                    if (drAge[4] != null)
                    {
                        UTN1 = CTMath.RoundDecimals(2, (double)drAge[4]);
                    }
                    if (drAge[12] != null)
                    {
                        UTN78 = CTMath.RoundDecimals(2, (double)drAge[12]);
                    }
                }
            }

            ASA = CTMath.RoundDecimals(2, (double)drow[3]);
            double HUU207 = CTMath.RoundDecimals(2, (double)drow[5]);
            UTN204 = CTMath.RoundDecimals(2, (double)drow[18]);
            UTN205 = CTMath.RoundDecimals(2, (double)drow[20]);
            UTRHUU = CTMath.RoundDecimals(2, (double)drow[23]);
            double ansktillkommande = CTMath.RoundDecimals(2, (double)drow[26]);
            // For 1991: the larger of acquisition cost and the value in column 18.
            if (year == 1991)
            {

                ASAW = CTMath.MaxValue(ASA, UTN204) ;
            }
            else if (year > 1991 && year < 1994)
            {
                // For example, in 1992: previous basis 150000 + previous added amount 10000 + this
                // year's 5000 = 165000. This is compared with column 18 + 5000, and the larger one
                // is kept.
                ASAY = UTN1 + UTN78 + ansktillkommande;
                ASAW = CTMath.MaxValue(ASAY, UTN204 + ansktillkommande);
            }
            else if (year < 1997)
            {
                // For 1994 to 1996: cost plus the salary-based part (column 23) when that sum
                // reaches column 20, otherwise column 20 alone, without column 23.
                if ((ASA + UTRHUU) >= UTN205)
                {
                    UTNreg = ASA + UTRHUU;
                }
                else
                {
                    UTNreg = UTN205;
                }
                ASAW = UTNreg;
            }
            else if (year < 2006)
            {
                // For 1997 to 2005, column 23 is added to both sides, so it is always part of the
                // basis.
                ASAW = CTMath.MaxValue((ASA + UTRHUU), (UTN205 + UTRHUU)) ;
            }
            return ASAW;
        }
        /// <summary>
        /// Yearly rate in percent. It is 0 outside 1991–2013.
        /// </summary>
        private static double GetSLRUppraknat(int year)
        {
            // The values from 2006 only uplift saved room, because from 2006 GetUppraknatSparat
            // multiplies column 2 alone by this rate.
            double retval = 0;
            switch (year)
            {
                case 1991:
                    retval = 17.56;
                    break;
                case 1992:
                    retval = 14.99;
                    break;
                case 1993:
                    retval = 15.12;
                    break;
                case 1994:
                    retval = 12.56;
                    break;
                case 1995:
                    retval = 15.86;
                    break;
                case 1996:
                    retval = 13.88;
                    break;
                case 1997:
                    retval = 12.02;
                    break;
                case 1998:
                    retval = 11.17;
                    break;
                case 1999:
                    retval = 9.38;
                    break;
                case 2000:
                    retval = 10.57;
                    break;
                case 2001:
                    retval = 10.06;
                    break;
                case 2002:
                    retval = 9.94;
                    break;
                case 2003:
                    retval = 9.85;
                    break;
                case 2004:
                    retval = 11.71;
                    break;
                case 2005:
                    retval = 10.95;
                    break;
                case 2006:
                    retval = 6.26;
                    break;
                case 2007:
                    retval = 6.54;
                    break;
                case 2008:
                    retval = 7.16;
                    break;
                case 2009:
                    retval = 5.89;
                    break;
                case 2010:
                    retval = 6.2;
                    break;
                case 2011:
                    retval = 5.84;
                    break;
                case 2012:
                    retval = 4.65;
                    break;
                case 2013:
                    retval = 4.49;
                    break;
            }
            return retval;
        }
        /// <summary>
        /// Same as GetSLRUppraknat up to 2005. From 2006 each value is exactly 6 higher.
        /// </summary>
        private static double GetSLRUppraknatHuvudRegel(int year)
        {
            double retval = 0;
            switch (year)
            {
                case 1991:
                case 1992:
                case 1993:
                case 1994:
                case 1995:
                case 1996:
                case 1997:
                case 1998:
                case 1999:
                case 2000:
                case 2001:
                case 2002:
                case 2003:
                case 2004:
                case 2005:
                    retval = GetSLRUppraknat(year);
                    break;
                case 2006:
                    // Column 21. GetMaxEK93Anskaffning uses it only from 2006, so the earlier
                    // cases only fill the column.
                    retval = 12.26;
                    break;
                case 2007:
                    retval = 12.54;
                    break;
                case 2008:
                    retval = 13.16;
                    break;
                case 2009:
                    retval = 11.89;
                    break;
                case 2010:
                    retval = 12.2;
                    break;
                case 2011:
                    retval = 11.84;
                    break;
                case 2012:
                    retval = 10.65;
                    break;
                case 2013:
                    retval = 10.49;
                    break;
            }
            return retval;
        }
        /// <summary>
        /// Sums column 3 of every dividend whose year column equals the year, dated or not, each
        /// rounded to 2 decimals. A non-empty year cell that is not numeric makes int.Parse throw.
        /// </summary>
        private static double GetUttagenUtdelning(int year)
        {
            double UTN76 = 0;
            DataTable dtblSELVATOUttagenUtdelning = null;
            if (WinSkattMain.Instance.GuideSelvato != null)
                dtblSELVATOUttagenUtdelning = WinSkattMain.Instance.GuideSelvato.ftg.TableModel.GetTable("SelvatoUttagenUtdelning");
            else if (WinSkattMain.Instance.ActiveForetagSELVATO != null)
                dtblSELVATOUttagenUtdelning = WinSkattMain.Instance.ActiveForetagSELVATO.TableModel.GetTable("SelvatoUttagenUtdelning");
            for (int i = 0; i < dtblSELVATOUttagenUtdelning.Rows.Count; i++)
            {
                DataRow dr = dtblSELVATOUttagenUtdelning.Rows[i];
                if (dr[1] != null && dr[1].ToString() != "" && int.Parse(dr[1].ToString()) == year && dr[3] != null)
                {
                    UTN76 += CTMath.RoundDecimals(2, (double)dr[3]);
                }
            }

            return UTN76;

        }
        /// <summary>
        /// Rebuilds SelvatoIndexUppraknat only when holdings date from 1990 or earlier. There is one
        /// row per year from the start year through 1990.
        /// </summary>
        private static void SetIndexUppraknadAnsUtgift()
        {
            DataTable dtblSELVATOForandring = null;
            DataTable dtblSELVATOIndexUppr = null;
            string kopdatum = "";
            if (WinSkattMain.Instance.GuideSelvato != null)
            {
                dtblSELVATOForandring = WinSkattMain.Instance.GuideSelvato.ftg.TableModel.GetTable("SelvatoForandring");
                dtblSELVATOIndexUppr = WinSkattMain.Instance.GuideSelvato.ftg.TableModel.GetTable("SelvatoIndexUppraknat");
                if (WinSkattMain.Instance.GuideSelvato.ftg.ManuellIngang == true)
                    kopdatum = WinSkattMain.Instance.GuideSelvato.ftg.ManuellIngangInkomstAr;
                else
                    kopdatum = WinSkattMain.Instance.GuideSelvato.ftg.KopDatumAktier;
            }
            else if (WinSkattMain.Instance.ActiveForetagSELVATO != null)
            {
                dtblSELVATOForandring = WinSkattMain.Instance.ActiveForetagSELVATO.TableModel.GetTable("SelvatoForandring");
                dtblSELVATOIndexUppr = WinSkattMain.Instance.ActiveForetagSELVATO.TableModel.GetTable("SelvatoIndexUppraknat");
                if (WinSkattMain.Instance.ActiveForetagSELVATO.ManuellIngang == true)
                    kopdatum = WinSkattMain.Instance.ActiveForetagSELVATO.ManuellIngangInkomstAr;
                else
                    kopdatum = WinSkattMain.Instance.ActiveForetagSELVATO.KopDatumAktier;
            }
            // The table is cleared before the start year is checked. A start year after 1990, or
            // an unreadable date, therefore leaves it empty, and both GetIngaende sums then return
            // 0.
            dtblSELVATOIndexUppr.Rows.Clear();
            DataView dv;
            kopdatum = CoreCommonTypes.Date.ConvertDateToYear(kopdatum.Replace("-", ""));

            int iKopdatum = 0;
            if (kopdatum != "" && int.TryParse(kopdatum, out iKopdatum))
            {
                if (iKopdatum <= 1990)
                {
                    dv = dtblSELVATOForandring.DefaultView;
                    dv.Sort = "Datum ASC";
                    dtblSELVATOForandring = dv.ToTable();
                    double utgift = 0;
                    int index = 1;
                    int iFDatum = 0;
                    for (int i = 0; i < dtblSELVATOForandring.Rows.Count; i++)
                    {
                        string fDatum = "";
                        if (dtblSELVATOForandring.Rows[i] != null)
                        {
                            DataRow dr = dtblSELVATOForandring.Rows[i];
                            if (dr[2] != null && dr[2].ToString() != "")
                            {
                                fDatum = dr[2].ToString();
                                fDatum = CoreCommonTypes.Date.ConvertDateToYear(fDatum.Replace("-", ""));
                                // Only changes dated from the start year through 1990 are indexed.
                                // Later changes go into the yearly rows instead.
                                if (int.TryParse(fDatum, out iFDatum) && iFDatum >= iKopdatum && iFDatum <= 1990)
                                {
                                    // The pattern has no wildcard, so the filter matches rows
                                    // whose AnskAr equals this year's text.
                                    string filter = "AnskAr LIKE '" + fDatum + "'";
                                    DataRow[] drows = dtblSELVATOIndexUppr.Select(filter);
                                    // A year already in the table is skipped. Several changes in
                                    // one year are summed once, by GetAnskaffningsUtgift.
                                    if (drows.Length == 0)
                                    {
                                        utgift = GetAnskaffningsUtgift(dtblSELVATOForandring, fDatum);
                                        double index1 = GetIndex(fDatum);
                                        // For example, 10000 spent in 1980 gives 10000 × 2.08 =
                                        // 20800, with a difference of 10800.
                                        double kolUppr = utgift * index1;
                                        double kolSkil = kolUppr - utgift;
                                        DataRow dr2 = dtblSELVATOIndexUppr.NewRow();
                                        // Columns: 0 row number, 1 year, 2 summed amount for the
                                        // year, 3 index factor, 4 indexed amount, 5 indexed amount
                                        // minus the amount.
                                        dr2[0] = index;
                                        dr2[1] = fDatum;
                                        dr2[2] = utgift;
                                        dr2[3] = GetIndex(fDatum);
                                        // 1990 amounts are kept at face value with no difference,
                                        // since its index is 1.
                                        if (iFDatum < 1990)
                                        {
                                            dr2[4] = kolUppr;
                                            dr2[5] = kolSkil;
                                        }
                                        else
                                        {
                                            dr2[4] = utgift;
                                            dr2[5] = 0;
                                        }
                                        index++;
                                        utgift = 0;
                                        // Rows are added without AcceptChanges. Select with its
                                        // default row state still finds them, so later changes in
                                        // the same year are skipped.
                                        dtblSELVATOIndexUppr.Rows.Add(dr2);
                                    }
                                }
                            }
                        }
                    }
                }
            }

        }
        /// <summary>
        /// From 2009: all share changes dated before this year. Up to 2008: changes up to and
        /// including this year, but changes in this year only if dated before the first dated
        /// dividend.
        /// </summary>
        private static double GetAntalAktierSchablon(int year)
        {
            double retval = 0;

            DataTable dtblSELVATOForandring = null;
            DataTable dtblSELVATOUttagenUtdelning = null;
            if (WinSkattMain.Instance.GuideSelvato != null)
            {
                dtblSELVATOForandring = WinSkattMain.Instance.GuideSelvato.ftg.TableModel.GetTable("SelvatoForandring");
                dtblSELVATOUttagenUtdelning = WinSkattMain.Instance.GuideSelvato.ftg.TableModel.GetTable("SelvatoUttagenUtdelning");
            }
            else if (WinSkattMain.Instance.ActiveForetagSELVATO != null)
            {
                dtblSELVATOForandring = WinSkattMain.Instance.ActiveForetagSELVATO.TableModel.GetTable("SelvatoForandring");
                dtblSELVATOUttagenUtdelning = WinSkattMain.Instance.ActiveForetagSELVATO.TableModel.GetTable("SelvatoUttagenUtdelning");
            }
            DataView dv = dtblSELVATOForandring.DefaultView;
            dv.Sort = "Datum ASC";
            dtblSELVATOForandring = dv.ToTable();

            dv = dtblSELVATOUttagenUtdelning.DefaultView;
            dv.Sort = "DatumUtdelning ASC";
            dtblSELVATOUttagenUtdelning = dv.ToTable();

            int iDatumUtd = 0;
            // From 2009 dividend dates do not matter, so the dividend scan is skipped and
            // iDatumUtd stays 0.
            if (year <= 2008)
            {
                int iDatumUtdYear = 0;
                for (int i = 0; i < dtblSELVATOUttagenUtdelning.Rows.Count; i++)
                {
                    if (dtblSELVATOUttagenUtdelning.Rows[i] != null)
                    {
                        DataRow dr = dtblSELVATOUttagenUtdelning.Rows[i];
                        if (dr[1] != null && dr[1].ToString() != "" && int.TryParse(dr[1].ToString(), out iDatumUtdYear) && iDatumUtdYear == year)
                        {
                            if (dr[2] != null && dr[2].ToString() != "")
                            {
                                if (int.TryParse(dr[2].ToString().Replace("-", ""), out iDatumUtd))
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            for (int i = 0; i < dtblSELVATOForandring.Rows.Count; i++)
            {
                string fDatum = "";
                if (dtblSELVATOForandring.Rows[i] != null)
                {
                    DataRow dr = dtblSELVATOForandring.Rows[i];
                    if (dr[2] != null && dr[2].ToString() != "")
                    {
                        fDatum = dr[2].ToString();


                        fDatum = CoreCommonTypes.Date.ConvertDateToYear(fDatum.Replace("-", ""));
                        int iFDatum = 0;
                        if (int.TryParse(fDatum, out iFDatum))
                        {
                            if (year >= 2009)
                            {
                                // From 2009 changes in the year itself are left out. For example,
                                // for 2010 only changes dated 2009 or earlier count.
                                if (iFDatum < year && dr[3] != null)
                                {
                                    retval += (double)dr[3];
                                }

                            }
                            else
                            {
                                if (iFDatum <= year && dr[3] != null)
                                {
                                    // When no dividend this year has a date, every change dated in
                                    // the year counts.
                                    if (iFDatum == year && iDatumUtd != 0)
                                    {
                                        string dateref = dr[2].ToString().Replace("-", "");
                                        int idateref = 0;
                                        if (int.TryParse(dateref, out idateref))
                                        {
                                            if (idateref < iDatumUtd)//75.4
                                            {
                                                retval += (double)dr[3];
                                            }
                                        }
                                    }
                                    else
                                    {
                                        retval += (double)dr[3];
                                    }
                                }
                            }
                        }
                    }
                }

            }
            return retval;
        }
        /// <summary>
        /// The year is not used. The total is the same for every year.
        /// </summary>
        private static double GetAntalAktierTotalt(int year)
        {
            // Text that does not parse gives 0 here. GetMinDelSchablon then returns 0 for every
            // year.
            double retval = 0;
            if (WinSkattMain.Instance.GuideSelvato != null)
            {
                if (WinSkattMain.Instance.GuideSelvato.ftg.ManuellIngang == true)
                    double.TryParse(WinSkattMain.Instance.GuideSelvato.ftg.ManuellIngangTotaltAntalAktier, out retval);
                else
                    double.TryParse(WinSkattMain.Instance.GuideSelvato.ftg.KopArAntalAktierTotalt, out retval);
            }
            else if (WinSkattMain.Instance.ActiveForetagSELVATO != null)
            {
                if (WinSkattMain.Instance.ActiveForetagSELVATO.ManuellIngang == true)
                    double.TryParse(WinSkattMain.Instance.ActiveForetagSELVATO.ManuellIngangTotaltAntalAktier, out retval);
                else
                    double.TryParse(WinSkattMain.Instance.ActiveForetagSELVATO.KopArAntalAktierTotalt, out retval);
            }

            return retval;
        }
        /// <summary>
        /// Sums column 5 of all changes whose date falls in the given year. The year is compared as
        /// text.
        /// </summary>
        private static double GetAnskaffningsUtgift(DataTable dt, string year)
        {
            double retval = 0;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string fDatum = "";
                if (dt.Rows[i] != null)
                {
                    DataRow dr = dt.Rows[i];
                    if (dr[2] != null && dr[2].ToString() != "")
                    {
                        fDatum = dr[2].ToString();

                        fDatum = CoreCommonTypes.Date.ConvertDateToYear(fDatum.Replace("-", ""));
                        // Both sides are year texts produced by ConvertDateToYear.
                        // SetIndexUppraknadAnsUtgift passes a year converted in the same way, so
                        // the texts match.
                        if (fDatum == year)
                        {
                            if (dr[5] != null)
                            {
                                retval += (double)dr[5];
                            }
                        }
                            
                    }
                }
            }
            return retval;
        }
        /// <summary>
        /// Salary-basis form for 1993. Each ratio is computed only when both operands are positive,
        /// otherwise 0, which avoids dividing by zero.
        /// </summary>
        private static void SumLoneunderlag1993(long mult)
        {
            // All values are read from and written to the form through AnyForm with this company's
            // multiple. Each field read here is either entered on the form or set earlier in this
            // method.
            double LonerSK10 = 0;
            if (WinSkattMain.Instance.AnyForm.GetField(774000004, mult, null) > 0
                && WinSkattMain.Instance.AnyForm.GetField(774000005, mult, null) > 0)
            {
                // Field 006 = 004 / 005 × 003. For example, 200 / 1000 × 500000 = 100000.
                LonerSK10 = WinSkattMain.Instance.AnyForm.GetField(774000004, mult, null) / WinSkattMain.Instance.AnyForm.GetField(774000005, mult, null) * WinSkattMain.Instance.AnyForm.GetField(774000003, mult, null);
                WinSkattMain.Instance.AnyForm.SetField(774000006, LonerSK10, mult);
            }
            else
                WinSkattMain.Instance.AnyForm.SetField(774000006, 0, mult);

            // Field 007 is overwritten with a fixed amount on every run, so a value typed into it
            // is not kept.
            WinSkattMain.Instance.AnyForm.SetField(774000007, 344000L, mult);
            // Field 008 = 001 − 002 + 006 − 007.
            double CR3_16u = WinSkattMain.Instance.AnyForm.GetField(774000001, mult, null) - WinSkattMain.Instance.AnyForm.GetField(774000002, mult, null) + WinSkattMain.Instance.AnyForm.GetField(774000006, mult, null) - WinSkattMain.Instance.AnyForm.GetField(774000007, mult, null);
            // The result is never below 0.
            CR3_16u = CTMath.PosValue(CR3_16u);
            WinSkattMain.Instance.AnyForm.SetField(774000008, CR3_16u, mult);

            // Field 012 copies 008, and field 011 is 1.5 × field 010.
            WinSkattMain.Instance.AnyForm.SetField(774000012, WinSkattMain.Instance.AnyForm.GetField(774000008, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774000011, WinSkattMain.Instance.AnyForm.GetField(774000010, mult, null) * 1.5, mult);

            // Field 015 = 0.1 × 013 / 014 × 012. For example, with 013 = 100, 014 = 1000 and 012 =
            // 500000: 0.1 × 0.1 × 500000 = 5000.
            if (WinSkattMain.Instance.AnyForm.GetField(774000014, mult, null) > 0 && WinSkattMain.Instance.AnyForm.GetField(774000013, mult, null) > 0)
                WinSkattMain.Instance.AnyForm.SetField(774000015, 0.1 * WinSkattMain.Instance.AnyForm.GetField(774000013, mult, null) / WinSkattMain.Instance.AnyForm.GetField(774000014, mult, null) * WinSkattMain.Instance.AnyForm.GetField(774000012, mult, null), mult);
            else
                WinSkattMain.Instance.AnyForm.SetField(774000015, 0, mult);

            // This test runs after field 015 is set, and overrides it with 0.
            if (WinSkattMain.Instance.AnyForm.GetField(774000011, mult, null) >= WinSkattMain.Instance.AnyForm.GetField(774000009, mult, null))
            {
                WinSkattMain.Instance.AnyForm.SetField(774000015, 0, mult);
            }
            // Field 016 = 015 × 0.1256. Field 017 takes field 009 only when 016 reaches it, and is
            // 0 otherwise.
            WinSkattMain.Instance.AnyForm.SetField(774000016, WinSkattMain.Instance.AnyForm.GetField(774000015, mult, null) * 0.1256, mult);
            if (WinSkattMain.Instance.AnyForm.GetField(774000016, mult, null) >= WinSkattMain.Instance.AnyForm.GetField(774000009, mult, null))
                WinSkattMain.Instance.AnyForm.SetField(774000017, WinSkattMain.Instance.AnyForm.GetField(774000009, mult, null), mult);
            else
                WinSkattMain.Instance.AnyForm.SetField(774000017, 0, mult);
            // Divides back by the same factor used for field 016, so a non-zero result equals
            // field 009 / 0.1256.
            WinSkattMain.Instance.AnyForm.SetField(774000018, WinSkattMain.Instance.AnyForm.GetField(774000017, mult, null) / 0.1256, mult);
        }
        /// <summary>
        /// Same arithmetic as SumLoneunderlag1993 on fields 774005xxx, with its own fixed amount in
        /// field 007 and factor 0.1586. Here field 015 is computed first, from whatever field 012
        /// holds before this run copies 008 into it.
        /// </summary>
        private static void SumLoneunderlag1994(long mult)
        {
            double Andelsvardet = 0;
            if (WinSkattMain.Instance.AnyForm.GetField(774005014, mult, null) > 0
                && WinSkattMain.Instance.AnyForm.GetField(774005013, mult, null) > 0)
            {
                WinSkattMain.Instance.AnyForm.SetField(774005015, 0.1 * WinSkattMain.Instance.AnyForm.GetField(774005013, mult, null) / WinSkattMain.Instance.AnyForm.GetField(774005014, mult, null) * WinSkattMain.Instance.AnyForm.GetField(774005012, mult, null), mult);
            }
            else
                WinSkattMain.Instance.AnyForm.SetField(774005015, 0, mult);
            if (WinSkattMain.Instance.AnyForm.GetField(774005004, mult, null) > 0
                && WinSkattMain.Instance.AnyForm.GetField(774005005, mult, null) > 0)
            {
                Andelsvardet = WinSkattMain.Instance.AnyForm.GetField(774005004, mult, null) / WinSkattMain.Instance.AnyForm.GetField(774005005, mult, null) * WinSkattMain.Instance.AnyForm.GetField(774005003, mult, null);
                WinSkattMain.Instance.AnyForm.SetField(774005006, Andelsvardet, mult);

            }
            else
                WinSkattMain.Instance.AnyForm.SetField(774005006, 0, mult);
            WinSkattMain.Instance.AnyForm.SetField(774005007, 352000L, mult);
            double SK101 = WinSkattMain.Instance.AnyForm.GetField(774005001, mult, null) - WinSkattMain.Instance.AnyForm.GetField(774005002, mult, null) + WinSkattMain.Instance.AnyForm.GetField(774005006, mult, null) - WinSkattMain.Instance.AnyForm.GetField(774005007, mult, null);
            SK101 = CTMath.PosValue(SK101);
            WinSkattMain.Instance.AnyForm.SetField(774005008, SK101, mult);

            WinSkattMain.Instance.AnyForm.SetField(774005012, WinSkattMain.Instance.AnyForm.GetField(774005008, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774005011, WinSkattMain.Instance.AnyForm.GetField(774005010, mult, null) * 1.5, mult);
            if (WinSkattMain.Instance.AnyForm.GetField(774005011, mult, null) >= WinSkattMain.Instance.AnyForm.GetField(774005009, mult, null))
            {
                WinSkattMain.Instance.AnyForm.SetField(774005015, 0, mult);
            }
            WinSkattMain.Instance.AnyForm.SetField(774005016, WinSkattMain.Instance.AnyForm.GetField(774005015, mult, null) * 0.1586, mult);
            if (WinSkattMain.Instance.AnyForm.GetField(774005016, mult, null) >= WinSkattMain.Instance.AnyForm.GetField(774005009, mult, null))
                WinSkattMain.Instance.AnyForm.SetField(774005017, WinSkattMain.Instance.AnyForm.GetField(774005009, mult, null), mult);
            else
                WinSkattMain.Instance.AnyForm.SetField(774005017, 0, mult);
            WinSkattMain.Instance.AnyForm.SetField(774005018, WinSkattMain.Instance.AnyForm.GetField(774005017, mult, null) / 0.1586, mult);
        }
        /// <summary>
        /// Same steps in the same order as SumLoneunderlag1994, on fields 774010xxx, with its own
        /// fixed amount and factor 0.1388.
        /// </summary>
        private static void SumLoneunderlag1995(long mult)
        {

            double Andelsvardet = 0;
            if (WinSkattMain.Instance.AnyForm.GetField(774010014, mult, null) > 0
                && WinSkattMain.Instance.AnyForm.GetField(774010013, mult, null) > 0)
                WinSkattMain.Instance.AnyForm.SetField(774010015, 0.1 * WinSkattMain.Instance.AnyForm.GetField(774010013, mult, null) / WinSkattMain.Instance.AnyForm.GetField(774010014, mult, null) * WinSkattMain.Instance.AnyForm.GetField(774010012, mult, null), mult);
            else
                WinSkattMain.Instance.AnyForm.SetField(774010015, 0, mult);

            if (WinSkattMain.Instance.AnyForm.GetField(774010004, mult, null) > 0
                && WinSkattMain.Instance.AnyForm.GetField(774010005, mult, null) > 0)
            {
                Andelsvardet = WinSkattMain.Instance.AnyForm.GetField(774010004, mult, null) / WinSkattMain.Instance.AnyForm.GetField(774010005, mult, null) * WinSkattMain.Instance.AnyForm.GetField(774010003, mult, null);
                WinSkattMain.Instance.AnyForm.SetField(774010006, Andelsvardet, mult);
            }
            else
                WinSkattMain.Instance.AnyForm.SetField(774010006, 0, mult);
            WinSkattMain.Instance.AnyForm.SetField(774010007, 357000L, mult);
            double SK101 = WinSkattMain.Instance.AnyForm.GetField(774010001, mult, null) - WinSkattMain.Instance.AnyForm.GetField(774010002, mult, null) + WinSkattMain.Instance.AnyForm.GetField(774010006, mult, null) - WinSkattMain.Instance.AnyForm.GetField(774010007, mult, null);
            SK101 = CTMath.PosValue(SK101);
            WinSkattMain.Instance.AnyForm.SetField(774010008, SK101, mult);

            WinSkattMain.Instance.AnyForm.SetField(774010012, WinSkattMain.Instance.AnyForm.GetField(774010008, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774010011, WinSkattMain.Instance.AnyForm.GetField(774010010, mult, null) * 1.5, mult);
            if (WinSkattMain.Instance.AnyForm.GetField(774010011, mult, null) >= WinSkattMain.Instance.AnyForm.GetField(774010009, mult, null))
            {
                WinSkattMain.Instance.AnyForm.SetField(774010015, 0, mult);
            }
            WinSkattMain.Instance.AnyForm.SetField(774010016, WinSkattMain.Instance.AnyForm.GetField(774010015, mult, null) * 0.1388, mult);
            if (WinSkattMain.Instance.AnyForm.GetField(774010016, mult, null) >= WinSkattMain.Instance.AnyForm.GetField(774010009, mult, null))
                WinSkattMain.Instance.AnyForm.SetField(774010017, WinSkattMain.Instance.AnyForm.GetField(774010009, mult, null), mult);
            else
                WinSkattMain.Instance.AnyForm.SetField(774010017, 0, mult);
            WinSkattMain.Instance.AnyForm.SetField(774010018, WinSkattMain.Instance.AnyForm.GetField(774010017, mult, null) / 0.1388, mult);

        }
        /// <summary>
        /// Salary-basis form for 1996. The pattern repeats for 1997–2004 with only the fixed amount
        /// changing.
        /// </summary>
        private static void SumNLoneunderlag1996(long mult)
        {
            // Field 011 = 007 × 009 / 010 when field 010 is positive, and 0 otherwise.
            if (WinSkattMain.Instance.AnyForm.GetField(774015010, mult, null) > 0)
                WinSkattMain.Instance.AnyForm.SetField(774015011, WinSkattMain.Instance.AnyForm.GetField(774015007, mult, null) * WinSkattMain.Instance.AnyForm.GetField(774015009, mult, null) / WinSkattMain.Instance.AnyForm.GetField(774015010, mult, null), mult);
            else
                WinSkattMain.Instance.AnyForm.SetField(774015011, 0, mult);
            WinSkattMain.Instance.AnyForm.SetField(774015012, 362000L, mult);
            // Field 013 = 001 − 002 − 003 + 011 − 012, never below 0. Field 013 is the
            // company-level result that GetFieldNoLoneunderlagFTGUtrymme returns for 1996.
            double SK101 = WinSkattMain.Instance.AnyForm.GetField(774015001, mult, null) - WinSkattMain.Instance.AnyForm.GetField(774015002, mult, null) - WinSkattMain.Instance.AnyForm.GetField(774015003, mult, null) + WinSkattMain.Instance.AnyForm.GetField(774015011, mult, null) - WinSkattMain.Instance.AnyForm.GetField(774015012, mult, null);
            SK101 = CTMath.PosValue(SK101);
            WinSkattMain.Instance.AnyForm.SetField(774015013, SK101, mult);

            WinSkattMain.Instance.AnyForm.SetField(774015014, WinSkattMain.Instance.AnyForm.GetField(774015013, mult, null), mult);
            // Field 017 = 013 × 015 / 016 when 016 is non-zero. For example, 200000 × 30 / 100 =
            // 60000.
            if (WinSkattMain.Instance.AnyForm.GetField(774015016, mult, null) != 0)
                WinSkattMain.Instance.AnyForm.SetField(774015017, WinSkattMain.Instance.AnyForm.GetField(774015013, mult, null) * WinSkattMain.Instance.AnyForm.GetField(774015015, mult, null) / WinSkattMain.Instance.AnyForm.GetField(774015016, mult, null), mult);
            else
                WinSkattMain.Instance.AnyForm.SetField(774015017, 0, mult);
            // Field 022 copies 021 and 023 is 1.2 times it. Field 024 copies 020 and 025 is 50
            // times it. Fields 023 and 025 are the threshold and the cap used below.
            WinSkattMain.Instance.AnyForm.SetField(774015022, WinSkattMain.Instance.AnyForm.GetField(774015021, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774015023, 1.2 * WinSkattMain.Instance.AnyForm.GetField(774015022, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774015024, WinSkattMain.Instance.AnyForm.GetField(774015020, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774015025, 50 * WinSkattMain.Instance.AnyForm.GetField(774015024, mult, null), mult);

            // When this box is set, the computed amount is used without the threshold test.
            if (WinSkattMain.Instance.AnyForm.IsXSet(774015026, mult))
            {
                WinSkattMain.Instance.AnyForm.SetField(774015019, WinSkattMain.Instance.AnyForm.GetField(774015017, mult, null), mult);
            }
            else
            {
                // Otherwise the amount is kept only if field 020 reaches 1.2 × field 021 or the
                // fixed amount. It is then capped at 50 × field 020.
                if (WinSkattMain.Instance.AnyForm.GetField(774015020, mult, null) >= WinSkattMain.Instance.AnyForm.GetField(774015023, mult, null)
                    || WinSkattMain.Instance.AnyForm.GetField(774015020, mult, null) >= 362000)
                {
                    // For example, with 020 = 400000 and 021 = 300000, field 023 = 360000, so the
                    // test passes and field 019 becomes the smaller of 017 and 50 × 400000.
                    WinSkattMain.Instance.AnyForm.SetField(774015019, CTMath.MinValue(WinSkattMain.Instance.AnyForm.GetField(774015017, mult, null), WinSkattMain.Instance.AnyForm.GetField(774015025, mult, null)), mult);
                }
                else
                {
                    WinSkattMain.Instance.AnyForm.SetField(774015019, 0, mult);
                }
            }
        }
        /// <summary>
        /// Identical to SumNLoneunderlag1996 on fields 774020xxx. Only the fixed amount differs,
        /// and it appears twice: in field 012 and in the threshold test. Both must change together.
        /// </summary>
        private static void SumNLoneunderlag1997(long mult)
        {
            if (WinSkattMain.Instance.AnyForm.GetField(774020010, mult, null) > 0)
                WinSkattMain.Instance.AnyForm.SetField(774020011, WinSkattMain.Instance.AnyForm.GetField(774020007, mult, null) * WinSkattMain.Instance.AnyForm.GetField(774020009, mult, null) / WinSkattMain.Instance.AnyForm.GetField(774020010, mult, null), mult);
            else
                WinSkattMain.Instance.AnyForm.SetField(774020011, 0, mult);
            WinSkattMain.Instance.AnyForm.SetField(774020012, 363000L, mult);
            double SK101 = WinSkattMain.Instance.AnyForm.GetField(774020001, mult, null) - WinSkattMain.Instance.AnyForm.GetField(774020002, mult, null) - WinSkattMain.Instance.AnyForm.GetField(774020003, mult, null) + WinSkattMain.Instance.AnyForm.GetField(774020011, mult, null) - WinSkattMain.Instance.AnyForm.GetField(774020012, mult, null);
            SK101 = CTMath.PosValue(SK101);
            WinSkattMain.Instance.AnyForm.SetField(774020013, SK101, mult);

            WinSkattMain.Instance.AnyForm.SetField(774020014, WinSkattMain.Instance.AnyForm.GetField(774020013, mult, null), mult);
            if (WinSkattMain.Instance.AnyForm.GetField(774020016, mult, null) != 0)
                WinSkattMain.Instance.AnyForm.SetField(774020017, WinSkattMain.Instance.AnyForm.GetField(774020013, mult, null) * WinSkattMain.Instance.AnyForm.GetField(774020015, mult, null) / WinSkattMain.Instance.AnyForm.GetField(774020016, mult, null), mult);
            else
                WinSkattMain.Instance.AnyForm.SetField(774020017, 0, mult);
            WinSkattMain.Instance.AnyForm.SetField(774020022, WinSkattMain.Instance.AnyForm.GetField(774020021, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774020023, 1.2 * WinSkattMain.Instance.AnyForm.GetField(774020022, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774020024, WinSkattMain.Instance.AnyForm.GetField(774020020, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774020025, 50 * WinSkattMain.Instance.AnyForm.GetField(774020024, mult, null), mult);


            if (WinSkattMain.Instance.AnyForm.IsXSet(774020026, mult))
            {
                WinSkattMain.Instance.AnyForm.SetField(774020019, WinSkattMain.Instance.AnyForm.GetField(774020017, mult, null), mult);
            }
            else
            {
                if (WinSkattMain.Instance.AnyForm.GetField(774020020, mult, null) >= WinSkattMain.Instance.AnyForm.GetField(774020023, mult, null)
                    || WinSkattMain.Instance.AnyForm.GetField(774020020, mult, null) >= 363000)
                {
                    WinSkattMain.Instance.AnyForm.SetField(774020019, CTMath.MinValue(WinSkattMain.Instance.AnyForm.GetField(774020017, mult, null), WinSkattMain.Instance.AnyForm.GetField(774020025, mult, null)), mult);
                }
                else
                {
                    WinSkattMain.Instance.AnyForm.SetField(774020019, 0, mult);
                }
            }
        }

        /// <summary>
        /// Same as SumNLoneunderlag1996 on fields 774025xxx, with 364000 both in field 012 and in
        /// the threshold test.
        /// </summary>
        private static void SumNLoneunderlag1998(long mult)
        {
            if (WinSkattMain.Instance.AnyForm.GetField(774025010, mult, null) > 0)
                WinSkattMain.Instance.AnyForm.SetField(774025011, WinSkattMain.Instance.AnyForm.GetField(774025007, mult, null) * WinSkattMain.Instance.AnyForm.GetField(774025009, mult, null) / WinSkattMain.Instance.AnyForm.GetField(774025010, mult, null), mult);
            else
                WinSkattMain.Instance.AnyForm.SetField(774025011, 0, mult);
            WinSkattMain.Instance.AnyForm.SetField(774025012, 364000L, mult);
            double SK101 = WinSkattMain.Instance.AnyForm.GetField(774025001, mult, null) - WinSkattMain.Instance.AnyForm.GetField(774025002, mult, null) - WinSkattMain.Instance.AnyForm.GetField(774025003, mult, null) + WinSkattMain.Instance.AnyForm.GetField(774025011, mult, null) - WinSkattMain.Instance.AnyForm.GetField(774025012, mult, null);
            SK101 = CTMath.PosValue(SK101);
            WinSkattMain.Instance.AnyForm.SetField(774025013, SK101, mult);

            WinSkattMain.Instance.AnyForm.SetField(774025014, WinSkattMain.Instance.AnyForm.GetField(774025013, mult, null), mult);
            if (WinSkattMain.Instance.AnyForm.GetField(774025016, mult, null) != 0)
                WinSkattMain.Instance.AnyForm.SetField(774025017, WinSkattMain.Instance.AnyForm.GetField(774025013, mult, null) * WinSkattMain.Instance.AnyForm.GetField(774025015, mult, null) / WinSkattMain.Instance.AnyForm.GetField(774025016, mult, null), mult);
            else
                WinSkattMain.Instance.AnyForm.SetField(774025017, 0, mult);
            WinSkattMain.Instance.AnyForm.SetField(774025022, WinSkattMain.Instance.AnyForm.GetField(774025021, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774025023, 1.2 * WinSkattMain.Instance.AnyForm.GetField(774025022, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774025024, WinSkattMain.Instance.AnyForm.GetField(774025020, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774025025, 50 * WinSkattMain.Instance.AnyForm.GetField(774025024, mult, null), mult);


            if (WinSkattMain.Instance.AnyForm.IsXSet(774025026, mult))
            {
                WinSkattMain.Instance.AnyForm.SetField(774025019, WinSkattMain.Instance.AnyForm.GetField(774025017, mult, null), mult);
            }
            else
            {
                if (WinSkattMain.Instance.AnyForm.GetField(774025020, mult, null) >= WinSkattMain.Instance.AnyForm.GetField(774025023, mult, null)
                    || WinSkattMain.Instance.AnyForm.GetField(774025020, mult, null) >= 364000)
                {
                    WinSkattMain.Instance.AnyForm.SetField(774025019, CTMath.MinValue(WinSkattMain.Instance.AnyForm.GetField(774025017, mult, null), WinSkattMain.Instance.AnyForm.GetField(774025025, mult, null)), mult);
                }
                else
                {
                    WinSkattMain.Instance.AnyForm.SetField(774025019, 0, mult);
                }
            }
        }

        /// <summary>
        /// Fields 774030xxx. The fixed amount is again 364000, the same as for 1998, so these
        /// results differ from 1998 only through the entered fields.
        /// </summary>
        private static void SumNLoneunderlag1999(long mult)
        {
            if (WinSkattMain.Instance.AnyForm.GetField(774030010, mult, null) > 0)
                WinSkattMain.Instance.AnyForm.SetField(774030011, WinSkattMain.Instance.AnyForm.GetField(774030007, mult, null) * WinSkattMain.Instance.AnyForm.GetField(774030009, mult, null) / WinSkattMain.Instance.AnyForm.GetField(774030010, mult, null), mult);
            else
                WinSkattMain.Instance.AnyForm.SetField(774030011, 0, mult);
            WinSkattMain.Instance.AnyForm.SetField(774030012, 364000L, mult);
            double SK101 = WinSkattMain.Instance.AnyForm.GetField(774030001, mult, null) - WinSkattMain.Instance.AnyForm.GetField(774030002, mult, null) - WinSkattMain.Instance.AnyForm.GetField(774030003, mult, null) + WinSkattMain.Instance.AnyForm.GetField(774030011, mult, null) - WinSkattMain.Instance.AnyForm.GetField(774030012, mult, null);
            SK101 = CTMath.PosValue(SK101);
            WinSkattMain.Instance.AnyForm.SetField(774030013, SK101, mult);

            WinSkattMain.Instance.AnyForm.SetField(774030014, WinSkattMain.Instance.AnyForm.GetField(774030013, mult, null), mult);
            if (WinSkattMain.Instance.AnyForm.GetField(774030016, mult, null) != 0)
                WinSkattMain.Instance.AnyForm.SetField(774030017, WinSkattMain.Instance.AnyForm.GetField(774030013, mult, null) * WinSkattMain.Instance.AnyForm.GetField(774030015, mult, null) / WinSkattMain.Instance.AnyForm.GetField(774030016, mult, null), mult);
            else
                WinSkattMain.Instance.AnyForm.SetField(774030017, 0, mult);
            WinSkattMain.Instance.AnyForm.SetField(774030022, WinSkattMain.Instance.AnyForm.GetField(774030021, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774030023, 1.2 * WinSkattMain.Instance.AnyForm.GetField(774030022, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774030024, WinSkattMain.Instance.AnyForm.GetField(774030020, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774030025, 50 * WinSkattMain.Instance.AnyForm.GetField(774030024, mult, null), mult);


            if (WinSkattMain.Instance.AnyForm.IsXSet(774030026, mult))
            {
                WinSkattMain.Instance.AnyForm.SetField(774030019, WinSkattMain.Instance.AnyForm.GetField(774030017, mult, null), mult);
            }
            else
            {
                if (WinSkattMain.Instance.AnyForm.GetField(774030020, mult, null) >= WinSkattMain.Instance.AnyForm.GetField(774030023, mult, null)
                    || WinSkattMain.Instance.AnyForm.GetField(774030020, mult, null) >= 364000)
                {
                    WinSkattMain.Instance.AnyForm.SetField(774030019, CTMath.MinValue(WinSkattMain.Instance.AnyForm.GetField(774030017, mult, null), WinSkattMain.Instance.AnyForm.GetField(774030025, mult, null)), mult);
                }
                else
                {
                    WinSkattMain.Instance.AnyForm.SetField(774030019, 0, mult);
                }
            }
        }

        /// <summary>
        /// Fields 774035xxx with 366000. As in every form from 1996, field 017 is computed before
        /// the check box is read, so field 019 can copy it directly.
        /// </summary>
        private static void SumNLoneunderlag2000(long mult)
        {
            if (WinSkattMain.Instance.AnyForm.GetField(774035010, mult, null) > 0)
                WinSkattMain.Instance.AnyForm.SetField(774035011, WinSkattMain.Instance.AnyForm.GetField(774035007, mult, null) * WinSkattMain.Instance.AnyForm.GetField(774035009, mult, null) / WinSkattMain.Instance.AnyForm.GetField(774035010, mult, null), mult);
            else
                WinSkattMain.Instance.AnyForm.SetField(774035011, 0, mult);
            WinSkattMain.Instance.AnyForm.SetField(774035012, 366000L, mult);
            double SK101 = WinSkattMain.Instance.AnyForm.GetField(774035001, mult, null) - WinSkattMain.Instance.AnyForm.GetField(774035002, mult, null) - WinSkattMain.Instance.AnyForm.GetField(774035003, mult, null) + WinSkattMain.Instance.AnyForm.GetField(774035011, mult, null) - WinSkattMain.Instance.AnyForm.GetField(774035012, mult, null);
            SK101 = CTMath.PosValue(SK101);
            WinSkattMain.Instance.AnyForm.SetField(774035013, SK101, mult);

            WinSkattMain.Instance.AnyForm.SetField(774035014, WinSkattMain.Instance.AnyForm.GetField(774035013, mult, null), mult);

            if (WinSkattMain.Instance.AnyForm.GetField(774035016, mult, null) != 0)
                WinSkattMain.Instance.AnyForm.SetField(774035017, WinSkattMain.Instance.AnyForm.GetField(774035013, mult, null) * WinSkattMain.Instance.AnyForm.GetField(774035015, mult, null) / WinSkattMain.Instance.AnyForm.GetField(774035016, mult, null), mult);
            else
                WinSkattMain.Instance.AnyForm.SetField(774035017, 0, mult);
            WinSkattMain.Instance.AnyForm.SetField(774035022, WinSkattMain.Instance.AnyForm.GetField(774035021, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774035023, 1.2 * WinSkattMain.Instance.AnyForm.GetField(774035022, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774035024, WinSkattMain.Instance.AnyForm.GetField(774035020, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774035025, 50 * WinSkattMain.Instance.AnyForm.GetField(774035024, mult, null), mult);


            if (WinSkattMain.Instance.AnyForm.IsXSet(774035026, mult))
            {
                WinSkattMain.Instance.AnyForm.SetField(774035019, WinSkattMain.Instance.AnyForm.GetField(774035017, mult, null), mult);
            }
            else
            {
                if (WinSkattMain.Instance.AnyForm.GetField(774035020, mult, null) >= WinSkattMain.Instance.AnyForm.GetField(774035023, mult, null)
                    || WinSkattMain.Instance.AnyForm.GetField(774035020, mult, null) >= 366000)
                {
                    WinSkattMain.Instance.AnyForm.SetField(774035019, CTMath.MinValue(WinSkattMain.Instance.AnyForm.GetField(774035017, mult, null), WinSkattMain.Instance.AnyForm.GetField(774035025, mult, null)), mult);
                }
                else
                {
                    WinSkattMain.Instance.AnyForm.SetField(774035019, 0, mult);
                }
            }
        }

        /// <summary>
        /// Fields 774040xxx with 369000. Field 019 of this form is what GetLonebaseratUtrymme reads
        /// for the 2002 row.
        /// </summary>
        private static void SumNLoneunderlag2001(long mult)
        {
            if (WinSkattMain.Instance.AnyForm.GetField(774040010, mult, null) > 0)
                WinSkattMain.Instance.AnyForm.SetField(774040011, WinSkattMain.Instance.AnyForm.GetField(774040007, mult, null) * WinSkattMain.Instance.AnyForm.GetField(774040009, mult, null) / WinSkattMain.Instance.AnyForm.GetField(774040010, mult, null), mult);
            else
                WinSkattMain.Instance.AnyForm.SetField(774040011, 0, mult);
            WinSkattMain.Instance.AnyForm.SetField(774040012, 369000L, mult);
            double SK101 = WinSkattMain.Instance.AnyForm.GetField(774040001, mult, null) - WinSkattMain.Instance.AnyForm.GetField(774040002, mult, null) - WinSkattMain.Instance.AnyForm.GetField(774040003, mult, null) + WinSkattMain.Instance.AnyForm.GetField(774040011, mult, null) - WinSkattMain.Instance.AnyForm.GetField(774040012, mult, null);
            SK101 = CTMath.PosValue(SK101);
            WinSkattMain.Instance.AnyForm.SetField(774040013, SK101, mult);

            WinSkattMain.Instance.AnyForm.SetField(774040014, WinSkattMain.Instance.AnyForm.GetField(774040013, mult, null), mult);
            if (WinSkattMain.Instance.AnyForm.GetField(774040016, mult, null) != 0)
                WinSkattMain.Instance.AnyForm.SetField(774040017, WinSkattMain.Instance.AnyForm.GetField(774040013, mult, null) * WinSkattMain.Instance.AnyForm.GetField(774040015, mult, null) / WinSkattMain.Instance.AnyForm.GetField(774040016, mult, null), mult);
            else
                WinSkattMain.Instance.AnyForm.SetField(774040017, 0, mult);
            WinSkattMain.Instance.AnyForm.SetField(774040022, WinSkattMain.Instance.AnyForm.GetField(774040021, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774040023, 1.2 * WinSkattMain.Instance.AnyForm.GetField(774040022, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774040024, WinSkattMain.Instance.AnyForm.GetField(774040020, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774040025, 50 * WinSkattMain.Instance.AnyForm.GetField(774040024, mult, null), mult);


            if (WinSkattMain.Instance.AnyForm.IsXSet(774040026, mult))
            {
                WinSkattMain.Instance.AnyForm.SetField(774040019, WinSkattMain.Instance.AnyForm.GetField(774040017, mult, null), mult);
            }
            else
            {
                if (WinSkattMain.Instance.AnyForm.GetField(774040020, mult, null) >= WinSkattMain.Instance.AnyForm.GetField(774040023, mult, null)
                    || WinSkattMain.Instance.AnyForm.GetField(774040020, mult, null) >= 369000)
                {
                    WinSkattMain.Instance.AnyForm.SetField(774040019, CTMath.MinValue(WinSkattMain.Instance.AnyForm.GetField(774040017, mult, null), WinSkattMain.Instance.AnyForm.GetField(774040025, mult, null)), mult);
                }
                else
                {
                    WinSkattMain.Instance.AnyForm.SetField(774040019, 0, mult);
                }
            }
        }


        /// <summary>
        /// Fields 774045xxx with 379000. Its field 019 feeds column 23 of the 2003 row.
        /// </summary>
        private static void SumNLoneunderlag2002(long mult)
        {
            if (WinSkattMain.Instance.AnyForm.GetField(774045010, mult, null) > 0)
                WinSkattMain.Instance.AnyForm.SetField(774045011, WinSkattMain.Instance.AnyForm.GetField(774045007, mult, null) * WinSkattMain.Instance.AnyForm.GetField(774045009, mult, null) / WinSkattMain.Instance.AnyForm.GetField(774045010, mult, null), mult);
            else
                WinSkattMain.Instance.AnyForm.SetField(774045011, 0, mult);
            WinSkattMain.Instance.AnyForm.SetField(774045012, 379000L, mult);
            double SK101 = WinSkattMain.Instance.AnyForm.GetField(774045001, mult, null) - WinSkattMain.Instance.AnyForm.GetField(774045002, mult, null) - WinSkattMain.Instance.AnyForm.GetField(774045003, mult, null) + WinSkattMain.Instance.AnyForm.GetField(774045011, mult, null) - WinSkattMain.Instance.AnyForm.GetField(774045012, mult, null);
            SK101 = CTMath.PosValue(SK101);
            WinSkattMain.Instance.AnyForm.SetField(774045013, SK101, mult);

            WinSkattMain.Instance.AnyForm.SetField(774045014, WinSkattMain.Instance.AnyForm.GetField(774045013, mult, null), mult);

            if (WinSkattMain.Instance.AnyForm.GetField(774045016, mult, null) != 0)
                WinSkattMain.Instance.AnyForm.SetField(774045017, WinSkattMain.Instance.AnyForm.GetField(774045013, mult, null) * WinSkattMain.Instance.AnyForm.GetField(774045015, mult, null) / WinSkattMain.Instance.AnyForm.GetField(774045016, mult, null), mult);
            else
                WinSkattMain.Instance.AnyForm.SetField(774045017, 0, mult);
            WinSkattMain.Instance.AnyForm.SetField(774045022, WinSkattMain.Instance.AnyForm.GetField(774045021, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774045023, 1.2 * WinSkattMain.Instance.AnyForm.GetField(774045022, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774045024, WinSkattMain.Instance.AnyForm.GetField(774045020, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774045025, 50 * WinSkattMain.Instance.AnyForm.GetField(774045024, mult, null), mult);

            if (WinSkattMain.Instance.AnyForm.IsXSet(774045026, mult))
            {
                WinSkattMain.Instance.AnyForm.SetField(774045019, WinSkattMain.Instance.AnyForm.GetField(774045017, mult, null), mult);
            }
            else
            {
                if (WinSkattMain.Instance.AnyForm.GetField(774045020, mult, null) >= WinSkattMain.Instance.AnyForm.GetField(774045023, mult, null)
                    || WinSkattMain.Instance.AnyForm.GetField(774045020, mult, null) >= 379000)
                {
                    WinSkattMain.Instance.AnyForm.SetField(774045019, CTMath.MinValue(WinSkattMain.Instance.AnyForm.GetField(774045017, mult, null), WinSkattMain.Instance.AnyForm.GetField(774045025, mult, null)), mult);
                }
                else
                {
                    WinSkattMain.Instance.AnyForm.SetField(774045019, 0, mult);
                }
            }
        }

        /// <summary>
        /// Fields 774050xxx with 386000. Its field 019 feeds column 23 of the 2004 row.
        /// </summary>
        private static void SumNLoneunderlag2003(long mult)
        {
            if (WinSkattMain.Instance.AnyForm.GetField(774050010, mult, null) > 0)
                WinSkattMain.Instance.AnyForm.SetField(774050011, WinSkattMain.Instance.AnyForm.GetField(774050007, mult, null) * WinSkattMain.Instance.AnyForm.GetField(774050009, mult, null) / WinSkattMain.Instance.AnyForm.GetField(774050010, mult, null), mult);
            else
                WinSkattMain.Instance.AnyForm.SetField(774050011, 0, mult);
            WinSkattMain.Instance.AnyForm.SetField(774050012, 386000L, mult);
            double SK101 = WinSkattMain.Instance.AnyForm.GetField(774050001, mult, null) - WinSkattMain.Instance.AnyForm.GetField(774050002, mult, null) - WinSkattMain.Instance.AnyForm.GetField(774050003, mult, null) + WinSkattMain.Instance.AnyForm.GetField(774050011, mult, null) - WinSkattMain.Instance.AnyForm.GetField(774050012, mult, null);
            SK101 = CTMath.PosValue(SK101);
            WinSkattMain.Instance.AnyForm.SetField(774050013, SK101, mult);

            WinSkattMain.Instance.AnyForm.SetField(774050014, WinSkattMain.Instance.AnyForm.GetField(774050013, mult, null), mult);

            if (WinSkattMain.Instance.AnyForm.GetField(774050016, mult, null) != 0)
                WinSkattMain.Instance.AnyForm.SetField(774050017, WinSkattMain.Instance.AnyForm.GetField(774050013, mult, null) * WinSkattMain.Instance.AnyForm.GetField(774050015, mult, null) / WinSkattMain.Instance.AnyForm.GetField(774050016, mult, null), mult);
            else
                WinSkattMain.Instance.AnyForm.SetField(774050017, 0, mult);
            WinSkattMain.Instance.AnyForm.SetField(774050022, WinSkattMain.Instance.AnyForm.GetField(774050021, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774050023, 1.2 * WinSkattMain.Instance.AnyForm.GetField(774050022, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774050024, WinSkattMain.Instance.AnyForm.GetField(774050020, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774050025, 50 * WinSkattMain.Instance.AnyForm.GetField(774050024, mult, null), mult);


            if (WinSkattMain.Instance.AnyForm.IsXSet(774050026, mult))
            {
                WinSkattMain.Instance.AnyForm.SetField(774050019, WinSkattMain.Instance.AnyForm.GetField(774050017, mult, null), mult);
            }
            else
            {
                if (WinSkattMain.Instance.AnyForm.GetField(774050020, mult, null) >= WinSkattMain.Instance.AnyForm.GetField(774050023, mult, null)
                    || WinSkattMain.Instance.AnyForm.GetField(774050020, mult, null) >= 386000)
                {
                    WinSkattMain.Instance.AnyForm.SetField(774050019, CTMath.MinValue(WinSkattMain.Instance.AnyForm.GetField(774050017, mult, null), WinSkattMain.Instance.AnyForm.GetField(774050025, mult, null)), mult);
                }
                else
                {
                    WinSkattMain.Instance.AnyForm.SetField(774050019, 0, mult);
                }
            }
        }

        /// <summary>
        /// Fields 774055xxx with 393000. This is the last form with the 1.2 × and 50 × test. Its
        /// field 019 feeds the 2005 row.
        /// </summary>
        private static void SumNLoneunderlag2004(long mult)
        {
            if (WinSkattMain.Instance.AnyForm.GetField(774055010, mult, null) > 0)
                WinSkattMain.Instance.AnyForm.SetField(774055011, WinSkattMain.Instance.AnyForm.GetField(774055007, mult, null) * WinSkattMain.Instance.AnyForm.GetField(774055009, mult, null) / WinSkattMain.Instance.AnyForm.GetField(774055010, mult, null), mult);
            else
                WinSkattMain.Instance.AnyForm.SetField(774055011, 0, mult);
            WinSkattMain.Instance.AnyForm.SetField(774055012, 393000L, mult);
            double SK101 = WinSkattMain.Instance.AnyForm.GetField(774055001, mult, null) - WinSkattMain.Instance.AnyForm.GetField(774055002, mult, null) - WinSkattMain.Instance.AnyForm.GetField(774055003, mult, null) + WinSkattMain.Instance.AnyForm.GetField(774055011, mult, null) - WinSkattMain.Instance.AnyForm.GetField(774055012, mult, null);
            SK101 = CTMath.PosValue(SK101);
            WinSkattMain.Instance.AnyForm.SetField(774055013, SK101, mult);

            WinSkattMain.Instance.AnyForm.SetField(774055014, WinSkattMain.Instance.AnyForm.GetField(774055013, mult, null), mult);

            if (WinSkattMain.Instance.AnyForm.GetField(774055016, mult, null) != 0)
                WinSkattMain.Instance.AnyForm.SetField(774055017, WinSkattMain.Instance.AnyForm.GetField(774055013, mult, null) * WinSkattMain.Instance.AnyForm.GetField(774055015, mult, null) / WinSkattMain.Instance.AnyForm.GetField(774055016, mult, null), mult);
            else
                WinSkattMain.Instance.AnyForm.SetField(774055017, 0, mult);
            WinSkattMain.Instance.AnyForm.SetField(774055022, WinSkattMain.Instance.AnyForm.GetField(774055021, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774055023, 1.2 * WinSkattMain.Instance.AnyForm.GetField(774055022, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774055024, WinSkattMain.Instance.AnyForm.GetField(774055020, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774055025, 50 * WinSkattMain.Instance.AnyForm.GetField(774055024, mult, null), mult);


            if (WinSkattMain.Instance.AnyForm.IsXSet(774055026, mult))
            {
                WinSkattMain.Instance.AnyForm.SetField(774055019, WinSkattMain.Instance.AnyForm.GetField(774055017, mult, null), mult);
            }
            else
            {
                if (WinSkattMain.Instance.AnyForm.GetField(774055020, mult, null) >= WinSkattMain.Instance.AnyForm.GetField(774055023, mult, null)
                    || WinSkattMain.Instance.AnyForm.GetField(774055020, mult, null) >= 393000)
                {
                    WinSkattMain.Instance.AnyForm.SetField(774055019, CTMath.MinValue(WinSkattMain.Instance.AnyForm.GetField(774055017, mult, null), WinSkattMain.Instance.AnyForm.GetField(774055025, mult, null)), mult);
                }
                else
                {
                    WinSkattMain.Instance.AnyForm.SetField(774055019, 0, mult);
                }
            }
        }

        /// <summary>
        /// From 2005 the test compares field 039 with the smaller of a computed and a fixed
        /// threshold. When it fails, or field 039 is 0, fields 017 and 019 become 0.
        /// </summary>
        private static void SumNLoneunderlag2005(long mult)
        {
            if (WinSkattMain.Instance.AnyForm.GetField(774060010, mult, null) > 0)
                WinSkattMain.Instance.AnyForm.SetField(774060011, WinSkattMain.Instance.AnyForm.GetField(774060007, mult, null) * WinSkattMain.Instance.AnyForm.GetField(774060009, mult, null) / WinSkattMain.Instance.AnyForm.GetField(774060010, mult, null), mult);
            else
                WinSkattMain.Instance.AnyForm.SetField(774060011, 0, mult);

            // Field 012 is still written from a fixed amount and subtracted in field 013 for 2005.
            WinSkattMain.Instance.AnyForm.SetField(774060012, 433000L, mult);

            double SK101 = WinSkattMain.Instance.AnyForm.GetField(774060001, mult, null) - WinSkattMain.Instance.AnyForm.GetField(774060002, mult, null) - WinSkattMain.Instance.AnyForm.GetField(774060003, mult, null) + WinSkattMain.Instance.AnyForm.GetField(774060011, mult, null) - WinSkattMain.Instance.AnyForm.GetField(774060012, mult, null);
            SK101 = CTMath.PosValue(SK101);
            WinSkattMain.Instance.AnyForm.SetField(774060013, SK101, mult);

            // Field 041 is a fixed amount. Field 040 is computed on the next line from fields 001
            // and 007, and the test uses the smaller of the two.
            WinSkattMain.Instance.AnyForm.SetField(774060041, 649500L, mult);
            // For example, 259800 + 0.05 × (1000000 + 200000) = 319800, which is below 649500, so
            // 319800 becomes the threshold.
            WinSkattMain.Instance.AnyForm.SetField(774060040, 259800 + .05 * (WinSkattMain.Instance.AnyForm.GetField(774060001, mult, null) + WinSkattMain.Instance.AnyForm.GetField(774060007, mult, null)), mult);
            if (WinSkattMain.Instance.AnyForm.GetField(774060039, mult, null) != 0
                && !WinSkattMain.Instance.AnyForm.EmptyField(774060040, mult) && !WinSkattMain.Instance.AnyForm.EmptyField(774060041, mult) && WinSkattMain.Instance.AnyForm.GetField(774060039, mult, null) >= CTMath.MinValue(WinSkattMain.Instance.AnyForm.GetField(774060040, mult, null), WinSkattMain.Instance.AnyForm.GetField(774060041, mult, null)))
            {
                // Unlike 1996 to 2004, field 014 is not copied from 013 here. It is read as it
                // stands, and GetFieldNoLoneunderlagFTGUtrymme returns field 014 as the company
                // result from 2005.
                if (WinSkattMain.Instance.AnyForm.GetField(774060016, mult, null) != 0)
                    WinSkattMain.Instance.AnyForm.SetField(774060017, WinSkattMain.Instance.AnyForm.GetField(774060014, mult, null) * WinSkattMain.Instance.AnyForm.GetField(774060015, mult, null) / WinSkattMain.Instance.AnyForm.GetField(774060016, mult, null), mult);
                WinSkattMain.Instance.AnyForm.SetField(774060019, WinSkattMain.Instance.AnyForm.GetField(774060017, mult, null), mult);
            }
            else
            {
                WinSkattMain.Instance.AnyForm.SetField(774060017, 0, mult);

                WinSkattMain.Instance.AnyForm.SetField(774060019, 0, mult);
            }


            // Field 050 = 001 + 007, and fields 051 and 060 repeat 050. Field 052 = 001, 053 =
            // 007, 054 and 055 = 013, 056 = 014, and 061 = 039.
            WinSkattMain.Instance.AnyForm.SetField(774060050, WinSkattMain.Instance.AnyForm.GetField(774060001, mult, null) + WinSkattMain.Instance.AnyForm.GetField(774060007, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774060051, WinSkattMain.Instance.AnyForm.GetField(774060050, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774060052, WinSkattMain.Instance.AnyForm.GetField(774060001, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774060053, WinSkattMain.Instance.AnyForm.GetField(774060007, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774060054, WinSkattMain.Instance.AnyForm.GetField(774060013, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774060055, WinSkattMain.Instance.AnyForm.GetField(774060013, mult, null), mult);

            WinSkattMain.Instance.AnyForm.SetField(774060056, WinSkattMain.Instance.AnyForm.GetField(774060014, mult, null), mult);

            WinSkattMain.Instance.AnyForm.SetField(774060060, WinSkattMain.Instance.AnyForm.GetField(774060050, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774060061, WinSkattMain.Instance.AnyForm.GetField(774060039, mult, null), mult);
        }

        /// <summary>
        /// Like SumNLoneunderlag2005 on fields 774065xxx, with new amounts in fields 040 and 041.
        /// Field 012 is no longer written.
        /// </summary>
        private static void SumNLoneunderlag2006(long mult)
        {
            if (WinSkattMain.Instance.AnyForm.GetField(774065010, mult, null) > 0)
                WinSkattMain.Instance.AnyForm.SetField(774065011, WinSkattMain.Instance.AnyForm.GetField(774065007, mult, null) * WinSkattMain.Instance.AnyForm.GetField(774065009, mult, null) / WinSkattMain.Instance.AnyForm.GetField(774065010, mult, null), mult);
            else
                WinSkattMain.Instance.AnyForm.SetField(774065011, 0, mult);

            // From 2006 there is no fixed deduction before clamping at 0.
            double SK101 = WinSkattMain.Instance.AnyForm.GetField(774065001, mult, null) - WinSkattMain.Instance.AnyForm.GetField(774065002, mult, null) - WinSkattMain.Instance.AnyForm.GetField(774065003, mult, null) + WinSkattMain.Instance.AnyForm.GetField(774065011, mult, null);
            SK101 = CTMath.PosValue(SK101);
            WinSkattMain.Instance.AnyForm.SetField(774065013, SK101, mult);

            WinSkattMain.Instance.AnyForm.SetField(774065041, 667500L, mult);
            // Field 040 = 267000 + 0.05 × (001 + 007), not rounded. From 2007 this step goes
            // through CTMath.Round.
            WinSkattMain.Instance.AnyForm.SetField(774065040, 267000 + .05 * (WinSkattMain.Instance.AnyForm.GetField(774065001, mult, null) + WinSkattMain.Instance.AnyForm.GetField(774065007, mult, null)), mult);
            if (WinSkattMain.Instance.AnyForm.GetField(774065039, mult, null) != 0
                && !WinSkattMain.Instance.AnyForm.EmptyField(774065040, mult) && !WinSkattMain.Instance.AnyForm.EmptyField(774065041, mult) && WinSkattMain.Instance.AnyForm.GetField(774065039, mult, null) >= CTMath.MinValue(WinSkattMain.Instance.AnyForm.GetField(774065040, mult, null), WinSkattMain.Instance.AnyForm.GetField(774065041, mult, null)))
            {
                if (WinSkattMain.Instance.AnyForm.GetField(774065016, mult, null) != 0)
                    WinSkattMain.Instance.AnyForm.SetField(774065017, WinSkattMain.Instance.AnyForm.GetField(774065014, mult, null) * WinSkattMain.Instance.AnyForm.GetField(774065015, mult, null) / WinSkattMain.Instance.AnyForm.GetField(774065016, mult, null), mult);
                WinSkattMain.Instance.AnyForm.SetField(774065019, WinSkattMain.Instance.AnyForm.GetField(774065017, mult, null), mult);
            }
            else
            {
                WinSkattMain.Instance.AnyForm.SetField(774065017, 0, mult);

                WinSkattMain.Instance.AnyForm.SetField(774065019, 0, mult);
            }

            WinSkattMain.Instance.AnyForm.SetField(774065050, WinSkattMain.Instance.AnyForm.GetField(774065001, mult, null) + WinSkattMain.Instance.AnyForm.GetField(774065007, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774065051, WinSkattMain.Instance.AnyForm.GetField(774065050, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774065052, WinSkattMain.Instance.AnyForm.GetField(774065001, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774065053, WinSkattMain.Instance.AnyForm.GetField(774065007, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774065054, WinSkattMain.Instance.AnyForm.GetField(774065013, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774065055, WinSkattMain.Instance.AnyForm.GetField(774065013, mult, null), mult);

            WinSkattMain.Instance.AnyForm.SetField(774065056, WinSkattMain.Instance.AnyForm.GetField(774065014, mult, null), mult);

            WinSkattMain.Instance.AnyForm.SetField(774065060, WinSkattMain.Instance.AnyForm.GetField(774065050, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774065061, WinSkattMain.Instance.AnyForm.GetField(774065039, mult, null), mult);
        }

        /// <summary>
        /// Same steps as SumNLoneunderlag2006 on fields 774070xxx, with new amounts in fields 040
        /// and 041.
        /// </summary>
        private static void SumNLoneunderlag2007(long mult)
        {
            if (WinSkattMain.Instance.AnyForm.GetField(774070010, mult, null) > 0)
                WinSkattMain.Instance.AnyForm.SetField(774070011, WinSkattMain.Instance.AnyForm.GetField(774070007, mult, null) * WinSkattMain.Instance.AnyForm.GetField(774070009, mult, null) / WinSkattMain.Instance.AnyForm.GetField(774070010, mult, null), mult);
            else
                WinSkattMain.Instance.AnyForm.SetField(774070011, 0, mult);

            double SK101 = WinSkattMain.Instance.AnyForm.GetField(774070001, mult, null) - WinSkattMain.Instance.AnyForm.GetField(774070002, mult, null) - WinSkattMain.Instance.AnyForm.GetField(774070003, mult, null) + WinSkattMain.Instance.AnyForm.GetField(774070011, mult, null);
            SK101 = CTMath.PosValue(SK101);
            WinSkattMain.Instance.AnyForm.SetField(774070013, SK101, mult);

            WinSkattMain.Instance.AnyForm.SetField(774070041, 688500L, mult);
            // From 2007 field 040 is rounded with CTMath.Round before the comparison with field
            // 039.
            WinSkattMain.Instance.AnyForm.SetField(774070040, CTMath.Round(275400 + .05 * (WinSkattMain.Instance.AnyForm.GetField(774070001, mult, null) + WinSkattMain.Instance.AnyForm.GetField(774070007, mult, null))), mult);
            if (WinSkattMain.Instance.AnyForm.GetField(774070039, mult, null) != 0
                && !WinSkattMain.Instance.AnyForm.EmptyField(774070040, mult) && !WinSkattMain.Instance.AnyForm.EmptyField(774070041, mult) && WinSkattMain.Instance.AnyForm.GetField(774070039, mult, null) >= CTMath.MinValue(WinSkattMain.Instance.AnyForm.GetField(774070040, mult, null), WinSkattMain.Instance.AnyForm.GetField(774070041, mult, null)))
            {
                if (WinSkattMain.Instance.AnyForm.GetField(774070016, mult, null) != 0)
                    WinSkattMain.Instance.AnyForm.SetField(774070017, WinSkattMain.Instance.AnyForm.GetField(774070014, mult, null) * WinSkattMain.Instance.AnyForm.GetField(774070015, mult, null) / WinSkattMain.Instance.AnyForm.GetField(774070016, mult, null), mult);
                WinSkattMain.Instance.AnyForm.SetField(774070019, WinSkattMain.Instance.AnyForm.GetField(774070017, mult, null), mult);
            }
            else
            {
                WinSkattMain.Instance.AnyForm.SetField(774070017, 0, mult);

                WinSkattMain.Instance.AnyForm.SetField(774070019, 0, mult);
            }


            WinSkattMain.Instance.AnyForm.SetField(774070050, WinSkattMain.Instance.AnyForm.GetField(774070001, mult, null) + WinSkattMain.Instance.AnyForm.GetField(774070007, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774070051, WinSkattMain.Instance.AnyForm.GetField(774070050, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774070052, WinSkattMain.Instance.AnyForm.GetField(774070001, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774070053, WinSkattMain.Instance.AnyForm.GetField(774070007, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774070054, WinSkattMain.Instance.AnyForm.GetField(774070013, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774070055, WinSkattMain.Instance.AnyForm.GetField(774070013, mult, null), mult);

            WinSkattMain.Instance.AnyForm.SetField(774070056, WinSkattMain.Instance.AnyForm.GetField(774070014, mult, null), mult);

            WinSkattMain.Instance.AnyForm.SetField(774070060, WinSkattMain.Instance.AnyForm.GetField(774070050, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774070061, WinSkattMain.Instance.AnyForm.GetField(774070039, mult, null), mult);
        }

        /// <summary>
        /// Fields 774075xxx. Field 041 is lower here than for 2007, so the smaller-of test may pick
        /// 041 more often.
        /// </summary>
        private static void SumNLoneunderlag2008(long mult)
        {
            if (WinSkattMain.Instance.AnyForm.GetField(774075010, mult, null) > 0)
                WinSkattMain.Instance.AnyForm.SetField(774075011, WinSkattMain.Instance.AnyForm.GetField(774075007, mult, null) * WinSkattMain.Instance.AnyForm.GetField(774075009, mult, null) / WinSkattMain.Instance.AnyForm.GetField(774075010, mult, null), mult);
            else
                WinSkattMain.Instance.AnyForm.SetField(774075011, 0, mult);

            double SK101 = WinSkattMain.Instance.AnyForm.GetField(774075001, mult, null) - WinSkattMain.Instance.AnyForm.GetField(774075002, mult, null) - WinSkattMain.Instance.AnyForm.GetField(774075003, mult, null) + WinSkattMain.Instance.AnyForm.GetField(774075011, mult, null);
            SK101 = CTMath.PosValue(SK101);
            WinSkattMain.Instance.AnyForm.SetField(774075013, SK101, mult);

            WinSkattMain.Instance.AnyForm.SetField(774075041, 480000L, mult);
            WinSkattMain.Instance.AnyForm.SetField(774075040, CTMath.Round(288000 + .05 * (WinSkattMain.Instance.AnyForm.GetField(774075001, mult, null) + WinSkattMain.Instance.AnyForm.GetField(774075007, mult, null))), mult);
            if (WinSkattMain.Instance.AnyForm.GetField(774075039, mult, null) != 0
                && !WinSkattMain.Instance.AnyForm.EmptyField(774075040, mult) && !WinSkattMain.Instance.AnyForm.EmptyField(774075041, mult) && WinSkattMain.Instance.AnyForm.GetField(774075039, mult, null) >= CTMath.MinValue(WinSkattMain.Instance.AnyForm.GetField(774075040, mult, null), WinSkattMain.Instance.AnyForm.GetField(774075041, mult, null)))
            {
                if (WinSkattMain.Instance.AnyForm.GetField(774075016, mult, null) != 0)
                    WinSkattMain.Instance.AnyForm.SetField(774075017, WinSkattMain.Instance.AnyForm.GetField(774075014, mult, null) * WinSkattMain.Instance.AnyForm.GetField(774075015, mult, null) / WinSkattMain.Instance.AnyForm.GetField(774075016, mult, null), mult);
                WinSkattMain.Instance.AnyForm.SetField(774075019, WinSkattMain.Instance.AnyForm.GetField(774075017, mult, null), mult);
            }
            else
            {
                WinSkattMain.Instance.AnyForm.SetField(774075017, 0, mult);

                WinSkattMain.Instance.AnyForm.SetField(774075019, 0, mult);
            }


            WinSkattMain.Instance.AnyForm.SetField(774075050, WinSkattMain.Instance.AnyForm.GetField(774075001, mult, null) + WinSkattMain.Instance.AnyForm.GetField(774075007, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774075051, WinSkattMain.Instance.AnyForm.GetField(774075050, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774075052, WinSkattMain.Instance.AnyForm.GetField(774075001, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774075053, WinSkattMain.Instance.AnyForm.GetField(774075007, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774075054, WinSkattMain.Instance.AnyForm.GetField(774075013, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774075055, WinSkattMain.Instance.AnyForm.GetField(774075013, mult, null), mult);

            WinSkattMain.Instance.AnyForm.SetField(774075056, WinSkattMain.Instance.AnyForm.GetField(774075014, mult, null), mult);

            WinSkattMain.Instance.AnyForm.SetField(774075060, WinSkattMain.Instance.AnyForm.GetField(774075050, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774075061, WinSkattMain.Instance.AnyForm.GetField(774075039, mult, null), mult);
        }

        /// <summary>
        /// Fields 774080xxx with new amounts in fields 040 and 041. The steps are unchanged from
        /// 2008.
        /// </summary>
        private static void SumNLoneunderlag2009(long mult)
        {
            if (WinSkattMain.Instance.AnyForm.GetField(774080010, mult, null) > 0)
                WinSkattMain.Instance.AnyForm.SetField(774080011, WinSkattMain.Instance.AnyForm.GetField(774080007, mult, null) * WinSkattMain.Instance.AnyForm.GetField(774080009, mult, null) / WinSkattMain.Instance.AnyForm.GetField(774080010, mult, null), mult);
            else
                WinSkattMain.Instance.AnyForm.SetField(774080011, 0, mult);

            double SK101 = WinSkattMain.Instance.AnyForm.GetField(774080001, mult, null) - WinSkattMain.Instance.AnyForm.GetField(774080002, mult, null) - WinSkattMain.Instance.AnyForm.GetField(774080003, mult, null) + WinSkattMain.Instance.AnyForm.GetField(774080011, mult, null);
            SK101 = CTMath.PosValue(SK101);
            WinSkattMain.Instance.AnyForm.SetField(774080013, SK101, mult);

            WinSkattMain.Instance.AnyForm.SetField(774080041, 509000L, mult);
            WinSkattMain.Instance.AnyForm.SetField(774080040, CTMath.Round(305400 + .05 * (WinSkattMain.Instance.AnyForm.GetField(774080001, mult, null) + WinSkattMain.Instance.AnyForm.GetField(774080007, mult, null))), mult);
            if (WinSkattMain.Instance.AnyForm.GetField(774080039, mult, null) != 0
                && !WinSkattMain.Instance.AnyForm.EmptyField(774080040, mult) && !WinSkattMain.Instance.AnyForm.EmptyField(774080041, mult) && WinSkattMain.Instance.AnyForm.GetField(774080039, mult, null) >= CTMath.MinValue(WinSkattMain.Instance.AnyForm.GetField(774080040, mult, null), WinSkattMain.Instance.AnyForm.GetField(774080041, mult, null)))
            {
                if (WinSkattMain.Instance.AnyForm.GetField(774080016, mult, null) != 0)
                    WinSkattMain.Instance.AnyForm.SetField(774080017, WinSkattMain.Instance.AnyForm.GetField(774080014, mult, null) * WinSkattMain.Instance.AnyForm.GetField(774080015, mult, null) / WinSkattMain.Instance.AnyForm.GetField(774080016, mult, null), mult);
                WinSkattMain.Instance.AnyForm.SetField(774080019, WinSkattMain.Instance.AnyForm.GetField(774080017, mult, null), mult);
            }
            else
            {
                WinSkattMain.Instance.AnyForm.SetField(774080017, 0, mult);

                WinSkattMain.Instance.AnyForm.SetField(774080019, 0, mult);
            }


            WinSkattMain.Instance.AnyForm.SetField(774080050, WinSkattMain.Instance.AnyForm.GetField(774080001, mult, null) + WinSkattMain.Instance.AnyForm.GetField(774080007, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774080051, WinSkattMain.Instance.AnyForm.GetField(774080050, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774080052, WinSkattMain.Instance.AnyForm.GetField(774080001, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774080053, WinSkattMain.Instance.AnyForm.GetField(774080007, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774080054, WinSkattMain.Instance.AnyForm.GetField(774080013, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774080055, WinSkattMain.Instance.AnyForm.GetField(774080013, mult, null), mult);

            WinSkattMain.Instance.AnyForm.SetField(774080056, WinSkattMain.Instance.AnyForm.GetField(774080014, mult, null), mult);

            WinSkattMain.Instance.AnyForm.SetField(774080060, WinSkattMain.Instance.AnyForm.GetField(774080050, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774080061, WinSkattMain.Instance.AnyForm.GetField(774080039, mult, null), mult);
        }

        /// <summary>
        /// Fields 774085xxx. This is the last form before field 150 can bypass the test.
        /// </summary>
        private static void SumNLoneunderlag2010(long mult)
        {
            if (WinSkattMain.Instance.AnyForm.GetField(774085010, mult, null) > 0)
                WinSkattMain.Instance.AnyForm.SetField(774085011, WinSkattMain.Instance.AnyForm.GetField(774085007, mult, null) * WinSkattMain.Instance.AnyForm.GetField(774085009, mult, null) / WinSkattMain.Instance.AnyForm.GetField(774085010, mult, null), mult);
            else
                WinSkattMain.Instance.AnyForm.SetField(774085011, 0, mult);

            double SK101 = WinSkattMain.Instance.AnyForm.GetField(774085001, mult, null) - WinSkattMain.Instance.AnyForm.GetField(774085002, mult, null) - WinSkattMain.Instance.AnyForm.GetField(774085003, mult, null) + WinSkattMain.Instance.AnyForm.GetField(774085011, mult, null);
            SK101 = CTMath.PosValue(SK101);
            WinSkattMain.Instance.AnyForm.SetField(774085013, SK101, mult);

            WinSkattMain.Instance.AnyForm.SetField(774085041, 511000L, mult);
            WinSkattMain.Instance.AnyForm.SetField(774085040, CTMath.Round(306600 + .05 * (WinSkattMain.Instance.AnyForm.GetField(774085001, mult, null) + WinSkattMain.Instance.AnyForm.GetField(774085007, mult, null))), mult);
            if (WinSkattMain.Instance.AnyForm.GetField(774085039, mult, null) != 0
                && !WinSkattMain.Instance.AnyForm.EmptyField(774085040, mult) && !WinSkattMain.Instance.AnyForm.EmptyField(774085041, mult) && WinSkattMain.Instance.AnyForm.GetField(774085039, mult, null) >= CTMath.MinValue(WinSkattMain.Instance.AnyForm.GetField(774085040, mult, null), WinSkattMain.Instance.AnyForm.GetField(774085041, mult, null)))
            {
                if (WinSkattMain.Instance.AnyForm.GetField(774085016, mult, null) != 0)
                    WinSkattMain.Instance.AnyForm.SetField(774085017, WinSkattMain.Instance.AnyForm.GetField(774085014, mult, null) * WinSkattMain.Instance.AnyForm.GetField(774085015, mult, null) / WinSkattMain.Instance.AnyForm.GetField(774085016, mult, null), mult);
                WinSkattMain.Instance.AnyForm.SetField(774085019, WinSkattMain.Instance.AnyForm.GetField(774085017, mult, null), mult);
            }
            else
            {
                WinSkattMain.Instance.AnyForm.SetField(774085017, 0, mult);

                WinSkattMain.Instance.AnyForm.SetField(774085019, 0, mult);
            }

            WinSkattMain.Instance.AnyForm.SetField(774085050, WinSkattMain.Instance.AnyForm.GetField(774085001, mult, null) + WinSkattMain.Instance.AnyForm.GetField(774085007, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774085051, WinSkattMain.Instance.AnyForm.GetField(774085050, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774085052, WinSkattMain.Instance.AnyForm.GetField(774085001, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774085053, WinSkattMain.Instance.AnyForm.GetField(774085007, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774085054, WinSkattMain.Instance.AnyForm.GetField(774085013, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774085055, WinSkattMain.Instance.AnyForm.GetField(774085013, mult, null), mult);

            WinSkattMain.Instance.AnyForm.SetField(774085056, WinSkattMain.Instance.AnyForm.GetField(774085014, mult, null), mult);

            WinSkattMain.Instance.AnyForm.SetField(774085060, WinSkattMain.Instance.AnyForm.GetField(774085050, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774085061, WinSkattMain.Instance.AnyForm.GetField(774085039, mult, null), mult);
        }

        /// <summary>
        /// Fields 774090xxx. Field 011 uses field 053 instead of 007, and field 013 leaves out
        /// field 003.
        /// </summary>
        private static void SumNLoneunderlag2011(long mult)
        {
            if (WinSkattMain.Instance.AnyForm.GetField(774090010, mult, null) > 0)
                WinSkattMain.Instance.AnyForm.SetField(774090011, WinSkattMain.Instance.AnyForm.GetField(774090053, mult, null) * WinSkattMain.Instance.AnyForm.GetField(774090009, mult, null) / WinSkattMain.Instance.AnyForm.GetField(774090010, mult, null), mult);
            else
                WinSkattMain.Instance.AnyForm.SetField(774090011, 0, mult);

            // Field 013 = 001 − 002 + 011, never below 0.
            double SK101 = WinSkattMain.Instance.AnyForm.GetField(774090001, mult, null) - WinSkattMain.Instance.AnyForm.GetField(774090002, mult, null) + WinSkattMain.Instance.AnyForm.GetField(774090011, mult, null);
            SK101 = CTMath.PosValue(SK101);
            WinSkattMain.Instance.AnyForm.SetField(774090013, SK101, mult);

            WinSkattMain.Instance.AnyForm.SetField(774090041, 521000L, mult);
            WinSkattMain.Instance.AnyForm.SetField(774090040, CTMath.Round(312600 + .05 * (WinSkattMain.Instance.AnyForm.GetField(774090001, mult, null) + WinSkattMain.Instance.AnyForm.GetField(774090007, mult, null))), mult);
            // From 2011 a set field 150 passes the test regardless of the thresholds.
            if ((WinSkattMain.Instance.AnyForm.GetField(774090150, mult, null) == 1)
                || (WinSkattMain.Instance.AnyForm.GetField(774090039, mult, null) != 0
                && !WinSkattMain.Instance.AnyForm.EmptyField(774090040, mult) && !WinSkattMain.Instance.AnyForm.EmptyField(774090041, mult) && WinSkattMain.Instance.AnyForm.GetField(774090039, mult, null) >= CTMath.MinValue(WinSkattMain.Instance.AnyForm.GetField(774090040, mult, null), WinSkattMain.Instance.AnyForm.GetField(774090041, mult, null))))
            {
                if (WinSkattMain.Instance.AnyForm.GetField(774090016, mult, null) != 0)
                    WinSkattMain.Instance.AnyForm.SetField(774090017, WinSkattMain.Instance.AnyForm.GetField(774090014, mult, null) * WinSkattMain.Instance.AnyForm.GetField(774090015, mult, null) / WinSkattMain.Instance.AnyForm.GetField(774090016, mult, null), mult);
                WinSkattMain.Instance.AnyForm.SetField(774090019, WinSkattMain.Instance.AnyForm.GetField(774090017, mult, null), mult);
            }
            else
            {
                WinSkattMain.Instance.AnyForm.SetField(774090017, 0, mult);

                WinSkattMain.Instance.AnyForm.SetField(774090019, 0, mult);
            }

            WinSkattMain.Instance.AnyForm.SetField(774090050, WinSkattMain.Instance.AnyForm.GetField(774090001, mult, null) + WinSkattMain.Instance.AnyForm.GetField(774090007, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774090051, WinSkattMain.Instance.AnyForm.GetField(774090050, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774090052, WinSkattMain.Instance.AnyForm.GetField(774090001, mult, null), mult);
            // Field 053 is not written from 007 here, because it now serves as an input to field
            // 011.
            WinSkattMain.Instance.AnyForm.SetField(774090054, WinSkattMain.Instance.AnyForm.GetField(774090013, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774090055, WinSkattMain.Instance.AnyForm.GetField(774090013, mult, null), mult);

            WinSkattMain.Instance.AnyForm.SetField(774090056, WinSkattMain.Instance.AnyForm.GetField(774090014, mult, null), mult);

            WinSkattMain.Instance.AnyForm.SetField(774090060, WinSkattMain.Instance.AnyForm.GetField(774090050, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774090061, WinSkattMain.Instance.AnyForm.GetField(774090039, mult, null), mult);
        }

        /// <summary>
        /// Same as SumNLoneunderlag2011 on fields 774095xxx, with new amounts in fields 040 and
        /// 041. Field 150 bypasses the test, and field 053 is an input only.
        /// </summary>
        private static void SumNLoneunderlag2012(long mult)
        {
            if (WinSkattMain.Instance.AnyForm.GetField(774095010, mult, null) > 0)
                WinSkattMain.Instance.AnyForm.SetField(774095011, WinSkattMain.Instance.AnyForm.GetField(774095053, mult, null) * WinSkattMain.Instance.AnyForm.GetField(774095009, mult, null) / WinSkattMain.Instance.AnyForm.GetField(774095010, mult, null), mult);
            else
                WinSkattMain.Instance.AnyForm.SetField(774095011, 0, mult);

            double SK101 = WinSkattMain.Instance.AnyForm.GetField(774095001, mult, null) - WinSkattMain.Instance.AnyForm.GetField(774095002, mult, null) + WinSkattMain.Instance.AnyForm.GetField(774095011, mult, null);
            SK101 = CTMath.PosValue(SK101);
            WinSkattMain.Instance.AnyForm.SetField(774095013, SK101, mult);

            WinSkattMain.Instance.AnyForm.SetField(774095041, 546000L, mult);
            WinSkattMain.Instance.AnyForm.SetField(774095040, CTMath.Round(327600 + .05 * (WinSkattMain.Instance.AnyForm.GetField(774095001, mult, null) + WinSkattMain.Instance.AnyForm.GetField(774095007, mult, null))), mult);
            if ((WinSkattMain.Instance.AnyForm.GetField(774095150, mult, null) == 1)
                || (WinSkattMain.Instance.AnyForm.GetField(774095039, mult, null) != 0
                && !WinSkattMain.Instance.AnyForm.EmptyField(774095040, mult) && !WinSkattMain.Instance.AnyForm.EmptyField(774095041, mult) && WinSkattMain.Instance.AnyForm.GetField(774095039, mult, null) >= CTMath.MinValue(WinSkattMain.Instance.AnyForm.GetField(774095040, mult, null), WinSkattMain.Instance.AnyForm.GetField(774095041, mult, null))))
            {
                if (WinSkattMain.Instance.AnyForm.GetField(774095016, mult, null) != 0)
                    WinSkattMain.Instance.AnyForm.SetField(774095017, WinSkattMain.Instance.AnyForm.GetField(774095014, mult, null) * WinSkattMain.Instance.AnyForm.GetField(774095015, mult, null) / WinSkattMain.Instance.AnyForm.GetField(774095016, mult, null), mult);
                WinSkattMain.Instance.AnyForm.SetField(774095019, WinSkattMain.Instance.AnyForm.GetField(774095017, mult, null), mult);
            }
            else
            {
                WinSkattMain.Instance.AnyForm.SetField(774095017, 0, mult);

                WinSkattMain.Instance.AnyForm.SetField(774095019, 0, mult);
            }

            WinSkattMain.Instance.AnyForm.SetField(774095050, WinSkattMain.Instance.AnyForm.GetField(774095001, mult, null) + WinSkattMain.Instance.AnyForm.GetField(774095007, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774095051, WinSkattMain.Instance.AnyForm.GetField(774095050, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774095052, WinSkattMain.Instance.AnyForm.GetField(774095001, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774095054, WinSkattMain.Instance.AnyForm.GetField(774095013, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774095055, WinSkattMain.Instance.AnyForm.GetField(774095013, mult, null), mult);

            WinSkattMain.Instance.AnyForm.SetField(774095056, WinSkattMain.Instance.AnyForm.GetField(774095014, mult, null), mult);

            WinSkattMain.Instance.AnyForm.SetField(774095060, WinSkattMain.Instance.AnyForm.GetField(774095050, mult, null), mult);
            WinSkattMain.Instance.AnyForm.SetField(774095061, WinSkattMain.Instance.AnyForm.GetField(774095039, mult, null), mult);
        }

        /// <summary>
        /// Field holding the company-level result per year. It is 0 for years outside 1993–2012.
        /// </summary>
        public static long GetFieldNoLoneunderlagFTGUtrymme(int year)
        {
            // Field 008 for 1993 to 1995, field 013 for 1996 to 2004, and field 014 from 2005.
            // These are the fields the Sum methods leave the company result in.
            long retval = 0;
            switch (year)
            {
                case 1993:
                    retval = 774000008;
                    break;
                case 1994:
                    retval = 774005008;
                    break;
                case 1995:
                    retval = 774010008;
                    break;
                case 1996:
                    retval = 774015013;
                    break;
                case 1997:
                    retval = 774020013;
                    break;
                case 1998:
                    retval = 774025013;
                    break;
                case 1999:
                    retval = 774030013;
                    break;
                case 2000:
                    retval = 774035013;
                    break;
                case 2001:
                    retval = 774040013;
                    break;
                case 2002:
                    retval = 774045013;
                    break;
                case 2003:
                    retval = 774050013;
                    break;
                case 2004:
                    retval = 774055013;
                    break;
                case 2005:
                    retval = 774060014;
                    break;
                case 2006:
                    retval = 774065014;
                    break;
                case 2007:
                    retval = 774070014;
                    break;
                case 2008:
                    retval = 774075014;
                    break;
                case 2009:
                    retval = 774080014;
                    break;
                case 2010:
                    retval = 774085014;
                    break;
                case 2011:
                    retval = 774090014;
                    break;
                case 2012:
                    retval = 774095014;
                    break;
           }
            return retval;
        }

        /// <summary>
        /// Empty text when the value is 0. From 2011, the field for part of the year is added in.
        /// </summary>
        public static string GetValueFTGUtrymme(int year)
        {
            long mult = 0;
            if (WinSkattMain.Instance.GuideSelvato != null)
                mult = WinSkattMain.Instance.GuideSelvato.ftgMultNo;
            else if (WinSkattMain.Instance.ActiveForetagSELVATO != null)
                mult = WinSkattMain.Instance.ActiveForetagSELVATO.MultNo;
            double tmpVal = 0;

            // Before 2011 GetFieldNoLoneunderlagFTGUtrymmeDelAvAret would give 0, so only the
            // single company field is read.
            if (year < 2011)
            {
                tmpVal = WinSkattMain.Instance.AnyForm.GetField(GetFieldNoLoneunderlagFTGUtrymme(year), mult, null);
                // The number goes through CoreCommonTypes.FormatString with 0 decimals. A value of
                // exactly 0 becomes empty text, and GetValueMittUtrymme tests for that.
                return tmpVal != 0 ? CoreCommonTypes.FormatString.ThousandSeparator(CoreCommonTypes.FormatString.SetNoOfDecimals(tmpVal.ToString(), 0)) : "";
            }
            else
            {
                tmpVal = WinSkattMain.Instance.AnyForm.GetField(GetFieldNoLoneunderlagFTGUtrymme(year), mult, null);
                tmpVal += WinSkattMain.Instance.AnyForm.GetField(GetFieldNoLoneunderlagFTGUtrymmeDelAvAret(year), mult, null);
                return tmpVal != 0 ? CoreCommonTypes.FormatString.ThousandSeparator(CoreCommonTypes.FormatString.SetNoOfDecimals(tmpVal.ToString(), 0)) : "";
            }
        }

        /// <summary>
        /// Empty when the company value is empty. Otherwise "Klarar ej kravet" when the personal
        /// value is 0, except from 2011 when the check field is 1.
        /// </summary>
        public static string GetValueMittUtrymme(int year)
        {
            long mult = 0;
            if (WinSkattMain.Instance.GuideSelvato != null)
                mult = WinSkattMain.Instance.GuideSelvato.ftgMultNo;
            else if (WinSkattMain.Instance.ActiveForetagSELVATO != null)
                mult = WinSkattMain.Instance.ActiveForetagSELVATO.MultNo;

            // The company value is fetched only to test for empty text. It is not part of the
            // returned value.
            string companyValue = GetValueFTGUtrymme(year);
            if (companyValue != "")
            {
                double tmpVal = WinSkattMain.Instance.AnyForm.GetField(GetFieldNoLoneunderlagMittUtrymme(year), mult, null);

                if (year >= 2011)
                {
                    tmpVal += WinSkattMain.Instance.AnyForm.GetField(GetFieldNoLoneunderlagMittUtrymme2(year), mult, null);
                }
                // For example, in 2011 with field 150 set to 1 and a personal value of 0, the
                // result is "0" formatted, not "Klarar ej kravet".
                if (year >= 2011 && WinSkattMain.Instance.AnyForm.GetField(GetFieldNoLoneunderlagMittUtrymmeNarstaendeCheck(year), mult, null) == 1)
                {
                    return CoreCommonTypes.FormatString.ThousandSeparator(CoreCommonTypes.FormatString.SetNoOfDecimals(tmpVal.ToString(), 0));
                }

                if (tmpVal == 0)
                {
                    return "Klarar ej kravet";
                }
                return CoreCommonTypes.FormatString.ThousandSeparator(CoreCommonTypes.FormatString.SetNoOfDecimals(tmpVal.ToString(), 0));
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Raw personal value. From 2011 it is the sum of two fields. For years without a field,
        /// the lookup uses field number 0.
        /// </summary>
        public static double GetValueMittUtrymmeAsDouble(int year)
        {
            long mult = 0;
            if (WinSkattMain.Instance.GuideSelvato != null)
                mult = WinSkattMain.Instance.GuideSelvato.ftgMultNo;
            else if (WinSkattMain.Instance.ActiveForetagSELVATO != null)
                mult = WinSkattMain.Instance.ActiveForetagSELVATO.MultNo;
            // There is no check of the company value or of field 150, so a 0 result stays 0.
            // GetLonebaseratUtrymme uses this value for column 23.
            double tmpVal = WinSkattMain.Instance.AnyForm.GetField(GetFieldNoLoneunderlagMittUtrymme(year), mult, null);

            if (year >= 2011)
            {
                tmpVal += WinSkattMain.Instance.AnyForm.GetField(GetFieldNoLoneunderlagMittUtrymme2(year), mult, null);
            }

            return tmpVal;
        }

        /// <summary>
        /// Second company-level field, for 2011 and 2012 only. Other years give 0, and
        /// GetValueFTGUtrymme reads it only from 2011.
        /// </summary>
        public static long GetFieldNoLoneunderlagFTGUtrymmeDelAvAret(int year)
        {
            long retval = 0;
            switch (year)
            {
                case 2011:
                    retval = 774090134;
                    break;
                case 2012:
                    retval = 774095134;
                    break;
            }
            return retval;
        }

        /// <summary>
        /// Personal-result field for each year: 015 for 1993 to 1995, and 019 from 1996. These are
        /// the fields the Sum methods write. GetLonebaseratUtrymme reads them for the year before
        /// each calculated year.
        /// </summary>
        public static long GetFieldNoLoneunderlagMittUtrymme(int year)
        {
            long retval = 0;
            switch (year)
            {
                case 1993:
                    retval = 774000015;
                    break;
                case 1994:
                    retval = 774005015;
                    break;
                case 1995:
                    retval = 774010015;
                    break;
                case 1996:
                    retval = 774015019;
                    break;
                case 1997:
                    retval = 774020019;
                    break;
                case 1998:
                    retval = 774025019;
                    break;
                case 1999:
                    retval = 774030019;
                    break;
                case 2000:
                    retval = 774035019;
                    break;
                case 2001:
                    retval = 774040019;
                    break;
                case 2002:
                    retval = 774045019;
                    break;
                case 2003:
                    retval = 774050019;
                    break;
                case 2004:
                    retval = 774055019;
                    break;
                case 2005:
                    retval = 774060019;
                    break;
                case 2006:
                    retval = 774065019;
                    break;
                case 2007:
                    retval = 774070019;
                    break;
                case 2008:
                    retval = 774075019;
                    break;
                case 2009:
                    retval = 774080019;
                    break;
                case 2010:
                    retval = 774085019;
                    break;
                case 2011:
                    retval = 774090019;
                    break;
                case 2012:
                    retval = 774095019;
                    break;
            }
            return retval;
        }
        /// <summary>
        /// Second personal field, 138, for 2011 and 2012. It is added to the main personal field
        /// from 2011.
        /// </summary>
        public static long GetFieldNoLoneunderlagMittUtrymme2(int year)
        {
            long retval = 0;
            switch (year)
            {
                case 2011:
                    retval = 774090138;
                    break;
                case 2012:
                    retval = 774095138;
                    break;
            }
            return retval;
        }
        /// <summary>
        /// Field 150 for 2011 and 2012. The Sum methods for those years treat a value of 1 as
        /// passing the threshold test, and GetValueMittUtrymme then shows the amount even when it
        /// is 0.
        /// </summary>
        public static long GetFieldNoLoneunderlagMittUtrymmeNarstaendeCheck(int year)
        {
            long retval = 0;
            switch (year)
            {
                case 2011:
                    retval = 774090150;
                    break;
                case 2012:
                    retval = 774095150;
                    break;
            }
            return retval;
        }

        /// <summary>
        /// Text that does not parse gives index 1.
        /// </summary>
        public static double GetIndex(string year)
        {
            // SetIndexUppraknadAnsUtgift passes the year text produced by ConvertDateToYear.
            int iyear = 0;
            if (int.TryParse(year, out iyear))
            {
                return GetIndex(iyear);
            }
            else
                return 1;
        }
        /// <summary>
        /// Years before 1970 use the 1970 index. Years after 1990 give 1.
        /// </summary>
        public static double GetIndex(int year)
        {
            // SetIndexUppraknadAnsUtgift multiplies a year's amount by this factor. For example,
            // 20000 in 1985 gives 20000 × 1.35 = 27000, with a difference of 7000.
            if (year < 1970)
            {
                return 5.04;
            }
            switch (year)
            {
                case 1970:
                    return 5.04;
                case 1971:
                    return 4.68;
                case 1972:
                    return 4.42;
                case 1973:
                    return 4.14;
                case 1974:
                    return 3.76;
                case 1975:
                    return 3.43;
                case 1976:
                    return 3.11;
                case 1977:
                    return 2.79;
                case 1978:
                    return 2.54;
                case 1979:
                    return 2.37;
                case 1980:
                    return 2.08;
                case 1981:
                    return 1.86;
                case 1982:
                    return 1.71;
                case 1983:
                    return 1.57;
                case 1984:
                    return 1.45;
                case 1985:
                    return 1.35;
                case 1986:
                    return 1.3;
                case 1987:
                    return 1.25;
                case 1988:
                    return 1.18;
                case 1989:
                    return 1.11;
                case 1990:
                    return 1;
                default:
                    return 1;
            }
        }
    }
}
