/*
 * Builds in-memory lists from records read out of an accounting file, on top of the SRU handling
 * inherited from SieImport. Every Create method first looks for an existing entry through a
 * matching Find method. If it finds one it updates that entry in place, otherwise it appends a new
 * one. Ledger accounts are keyed by number in kontoList. Budget rows are keyed by number, year and
 * period in budgetKontoList. Vouchers are keyed by series and number in verList. Cost centres,
 * cost bearers and projects are plain lists whose child objects attach by parent value. Order of
 * calls matters: a voucher header must come before its lines, and a parent before its child
 * objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CoreCommonTypes;

namespace CoreImportExport.SIE
{
    /// <summary>
    /// Adds the account, voucher, budget, cost centre, cost bearer and project data of a file to
    /// the SRU handling in SieImport.
    /// </summary>
    public class SieKontoImport : SieImport
    {

        /// <summary>
        /// The lists are created here, after the base constructor has run, because every Find
        /// method reads Count without a null check. They must exist before the first Create or Find
        /// call.
        /// </summary>
        public SieKontoImport()
            : base()
        {
            CreateKontoList();
        }

        /// <summary>
        /// Replaces every list with a new empty ArrayList, so a second call would drop everything
        /// read so far. The result is true whenever the first four lists were created.
        /// </summary>
        private bool CreateKontoList()
        {
            bool retValue = false;
            kontoList = new ArrayList();
            budgetKontoList = new ArrayList();
            budgetDataList = new ArrayList();
            verList = new ArrayList();
            kstalleList = new ArrayList();
            kbarList = new ArrayList();
            projektList = new ArrayList();
            if (kontoList != null && budgetKontoList != null && budgetDataList != null && verList != null)
            {
                retValue = true;
            }
            return retValue;
        }

        /// <summary>
        /// Updates the account in place when it already exists, so the last line read for an
        /// account wins.
        /// </summary>
        public Konto CreateKontoNo(long aKontoNo, string aKontoName, double aUB, double aIB)
        {
            // The lookup is a linear scan of kontoList, so each call costs time in proportion to
            // the number of accounts already read.
            Konto konto = FindKontoNoX(aKontoNo);
            if (konto != null)
            {
                konto.kontoName = aKontoName;
                konto.UB = aUB;
                konto.IB = aIB;
            }
            else
            {
                // A new ledger account starts with no SRU numbers and with year and period 0,
                // which keeps it apart from budget rows.
                konto = new Konto(aKontoNo, aKontoName, aUB, aIB, 0, 0, 0, 0);
                if (konto != null)
                {
                    kontoList.Add(konto);
                }
            }
            return konto;
        }

        /// <summary>
        /// A voucher is identified by series and number together, and a repeat overwrites its
        /// details but keeps its lines.
        /// </summary>
        public Ver CreateVerNo(string aSerie, long aVerNo, long aVerDate, string aVerText, long aRegDate)
        {
            // The lookup needs both series and number. For example, series "A" number 5 and series
            // "B" number 5 are two separate vouchers.
            Ver ver = FindVerNoX(aSerie, aVerNo);
            if (ver != null)
            {
                ver.serie = aSerie;
                ver.verNo = aVerNo;
                ver.verDate = aVerDate;
                ver.verText = aVerText;
                ver.regDate = aRegDate;
            }
            else
            {
                ver = new Ver(aSerie, aVerNo, aVerDate, aVerText, aRegDate);
                if (ver != null)
                {
                    verList.Add(ver);
                }
            }
            // lastVer is set for a repeated header too. Lines read after a repeated "A" 5 header
            // are therefore appended to the transList it already had.
            lastVer = ver;
            return ver;
        }

        /// <summary>
        /// Only the name changes. Balances and SRU numbers already read for the account are kept.
        /// </summary>
        public Konto CreateKontoName(long aKontoNo, string aKontoName)
        {
            Konto konto = FindKontoNoX(aKontoNo);
            if (konto != null)
            {
                konto.kontoName = aKontoName;
            }
            else
            {
                konto = new Konto(aKontoNo, aKontoName, 0, 0, 0, 0, 0, 0);
                if (konto != null)
                {
                    kontoList.Add(konto);
                }
            }
            return konto;
        }

        /// <summary>
        /// Only the closing balance changes on an existing account.
        /// </summary>
        public Konto CreateUB(long aKontoNo, double aUB)
        {
            Konto konto = FindKontoNoX(aKontoNo);
            if (konto != null)
            {
                konto.UB = aUB;
            }
            else
            {
                // A balance for an account not seen before creates it with an empty name, and a
                // later name record fills the name in place.
                konto = new Konto(aKontoNo, "", aUB, 0, 0, 0, 0, 0);
                if (konto != null)
                {
                    kontoList.Add(konto);
                }
            }
            return konto;
        }

        /// <summary>
        /// Same pattern as CreateUB, but for the opening balance.
        /// </summary>
        public Konto CreateIB(long aKontoNo, double aIB)
        {
            Konto konto = FindKontoNoX(aKontoNo);
            if (konto != null)
            {
                konto.IB = aIB;
            }
            else
            {
                konto = new Konto(aKontoNo, "", 0, aIB, 0, 0, 0, 0);
                if (konto != null)
                {
                    kontoList.Add(konto);
                }
            }
            return konto;
        }

        /// <summary>
        /// The first SRU number goes into sruNo1. Every later one overwrites sruNo2, so only two
        /// are kept.
        /// </summary>
        public Konto CreateSruNo(long aKontoNo, long aSruNo)
        {
            // A value of 0 in sruNo1 means no SRU number yet. For example, reading 7201, then
            // 7202, then 7203 leaves sruNo1 = 7201 and sruNo2 = 7203.
            Konto konto = FindKontoNoX(aKontoNo);
            if (konto != null)
            {
                if (konto.sruNo1 == 0)
                {
                    konto.sruNo1 = aSruNo;
                }
                else
                {
                    konto.sruNo2 = aSruNo;
                }
            }
            else
            {
                // A new account takes the given number as its first SRU number, and its second
                // stays 0.
                konto = new Konto(aKontoNo, "", 0, 0, aSruNo, 0, 0, 0);
                if (konto != null)
                {
                    kontoList.Add(konto);
                }
            }
            return konto;
        }

        public Konto CreateBudgetKonto(long aPeriod, long aKontoNo, double aSaldo)
        {
            Konto konto;
            long year = 0;
            long period = 0;

            // The period value combines year and month as digits. For example, 202403 gives year
            // 2024.
            year = aPeriod / 100;
            period = aPeriod - (long)CTMath.RoundDown(100, aPeriod);
            // All three of account, year and period must match. One account with budgets for two
            // periods therefore gives two rows.
            konto = FindKontoNoB(aKontoNo, year, period);
            if (konto != null)
            {
                // The budget amount is kept in UB, and a repeat for the same account and period
                // overwrites it.
                konto.UB = aSaldo;
            }
            else
            {
                konto = new Konto(aKontoNo, "", aSaldo, 0, 0, 0, year, period);
                if (konto != null)
                {
                    // Budget rows never enter kontoList, so FindKontoNoX and the ledger Create
                    // methods never see them.
                    budgetKontoList.Add(konto);
                }
            }
            return konto;
        }

        /// <summary>
        /// No duplicate check: the same value read twice gives two entries, and objects attach to
        /// both.
        /// </summary>
        public Kstalle CreateKstalle(string aValue, string aText)
        {
            // The default constructor gives the new cost centre an empty objects list, ready for
            // CreateKstalleObject.
            Kstalle kstalle = new Kstalle();
            kstalle.text = aText;
            kstalle.value = aValue;
            kstalleList.Add(kstalle);
            return kstalle;
        }

        /// <summary>
        /// The object is added under every cost centre with that value. If the parent is not yet
        /// read, it is returned but stored nowhere, so the parents must be read first.
        /// </summary>
        public Kstalle.KstalleObject CreateKstalleObject(string aParentValue, string aValue, string aText)
        {
            Kstalle.KstalleObject kstalle = new Kstalle.KstalleObject(aParentValue, aValue, aText);
            kstalle.parentValue = aParentValue;
            kstalle.value = aValue;
            kstalle.text = aText;
            // The match uses string equality, which is ordinal and case-sensitive. For example,
            // parent "10" does not match "010".
            for (int i = 0; i < kstalleList.Count; i++)
            {
                if ((kstalleList[i] as Kstalle).value == aParentValue)
                {
                    (kstalleList[i] as Kstalle).objects.Add(kstalle);
                }
            }
            return kstalle;
        }

        /// <summary>
        /// No duplicate check, as with cost centres.
        /// </summary>
        public Kbar CreateKbar(string aValue, string aText)
        {
            Kbar kbar = new Kbar();
            kbar.text = aText;
            kbar.value = aValue;
            kbarList.Add(kbar);
            return kbar;
        }

        /// <summary>
        /// Same parent rule as cost centre objects: the parent must already exist or the object is
        /// not stored.
        /// </summary>
        public Kbar.KbarObject CreateKbarObject(string aParentValue, string aValue, string aText)
        {
            Kbar.KbarObject kbar = new Kbar.KbarObject(aParentValue, aValue, aText);
            kbar.parentValue = aParentValue;
            kbar.value = aValue;
            kbar.text = aText;
            // Each cost bearer whose value equals the parent value receives the object, as with
            // cost centres.
            for (int i = 0; i < kbarList.Count; i++)
            {
                if ((kbarList[i] as Kbar).value == aParentValue)
                {
                    (kbarList[i] as Kbar).objects.Add(kbar);
                }
            }
            return kbar;
        }

        /// <summary>
        /// Like cost centres and cost bearers, projects are appended without a duplicate check.
        /// </summary>
        public Projekt CreateProjekt(string aValue, string aText)
        {
            Projekt projekt = new Projekt();
            projekt.text = aText;
            projekt.value = aValue;
            projektList.Add(projekt);
            return projekt;
        }

        /// <summary>
        /// Same parent rule: the project must already exist or the object is not stored.
        /// </summary>
        public Projekt.ProjektObject CreateProjektObject(string aParentValue, string aValue, string aText)
        {
            Projekt.ProjektObject projekt = new Projekt.ProjektObject(aParentValue, aValue, aText);
            projekt.parentValue = aParentValue;
            projekt.value = aValue;
            projekt.text = aText;
            // Each project whose value equals the parent value receives the object.
            for (int i = 0; i < projektList.Count; i++)
            {
                if ((projektList[i] as Projekt).value == aParentValue)
                {
                    (projektList[i] as Projekt).objects.Add(projekt);
                }
            }
            return projekt;
        }

        //
        // Hittar Konto-Objektet med korrekt kontonr i kontoList
        // kontoNo
        //
        public Konto FindKontoNoX(long aKontoNo)
        {
            // The first entry is read before the loop, and each later read is guarded by the index
            // check so i never passes the end. The loop also stops at an entry that is not a
            // Konto, because the as cast yields null. The first match wins.
            if (kontoList.Count > 0)
            {
                Konto konto;
                int i = 0;
                konto = kontoList[i] as Konto;
                while (konto != null && i < kontoList.Count)
                {
                    if (aKontoNo == konto.kontoNo)
                    {
                        return konto;
                    }
                    i++;
                    if (i < kontoList.Count)
                    {
                        konto = kontoList[i] as Konto;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Both series and number must match, since the same number can repeat across series.
        /// </summary>
        public Ver FindVerNoX(string aSerie, long aVerNo)
        {
            // The scan pattern is the same as FindKontoNoX. The series is compared with string
            // equality, so a null series matches only a null series.
            if (verList.Count > 0)
            {
                Ver ver;
                int i = 0;
                ver = verList[i] as Ver;
                while (ver != null && i < verList.Count)
                {
                    if (aSerie == ver.serie && aVerNo == ver.verNo)
                    {
                        return ver;
                    }
                    i++;
                    if (i < verList.Count)
                    {
                        ver = verList[i] as Ver;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// A line always goes onto the voucher of the most recently read header, so it must follow its voucher
        /// header. A line with no voucher before it returns null and is dropped.
        /// </summary>
        public Trans CreateTrans(long aKontoNo, double aValue, string aTransText)
        {
            Trans trans = null;

            // verList is checked for content before lastVer is used. With no voucher read yet, the
            // result stays null.
            if (verList != null)
            {
                Ver ver = null;
                if (verList.Count > 0)
                {
                    ver = lastVer;
                }
                if (ver != null)
                {
                    // Lines are appended without merging, so two lines for the same account on one
                    // voucher stay separate entries.
                    trans = ver.CreateTrans(aKontoNo, aValue, aTransText);
                }
            }
            return trans;
        }

        /// <summary>
        /// Budget rows are kept per account, year and period, separate from kontoList.
        /// </summary>
        public Konto FindKontoNoB(long aKontoNo, long aYear, long aPeriod)
        {
            // The scan pattern is the same as FindKontoNoX, over budgetKontoList with the year and
            // period added to the key.
            if (budgetKontoList.Count > 0)
            {
                Konto konto;
                int i = 0;
                konto = budgetKontoList[i] as Konto;
                while (konto != null && i < budgetKontoList.Count)
                {
                    if (aKontoNo == konto.kontoNo && aYear == konto.year && aPeriod == konto.period)
                    {
                        return konto;
                    }
                    i++;
                    if (i < budgetKontoList.Count)
                    {
                        konto = budgetKontoList[i] as Konto;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Set only by CreateVerNo. It holds the voucher that the next lines are appended to.
        /// </summary>
        private Ver lastVer;
        /// <summary>
        /// Each ArrayList is untyped, and the Find methods recover items with as casts. kontoList
        /// holds ledger accounts with year and period 0.
        /// </summary>
        public ArrayList kontoList { get; set; }
        public ArrayList budgetKontoList { get; set; }
        public ArrayList budgetDataList { get; set; }
        /// <summary>
        /// Vouchers in the order their first header was read. A repeated header updates its entry
        /// rather than adding one.
        /// </summary>
        public ArrayList verList { get; set; }
        public ArrayList kstalleList { get; set; }
        public ArrayList kbarList { get; set; }
        public ArrayList projektList { get; set; }
    }


    /// <summary>
    /// Links one account to one SRU number, with the value that is summed into the form field.
    /// </summary>
    public class Sru
    {
        public Sru()
        {
            kontoNo = 0;
            sruNo = 0;
            value = 0;
        }
        /// <summary>
        /// Only the account number is required. The SRU number and the value default to 0.
        /// </summary>
        public Sru(long aKontoNo, long aSruNo = 0, double aValue = 0.0)
        {
            kontoNo = aKontoNo;
            sruNo = aSruNo;
            value = aValue;
        }
        public long kontoNo { get; set; }
        public long sruNo { get; set; }
        public double value { get; set; }
    }
    /// <summary>
    /// In kontoList year and period stay 0. They are only set for rows in budgetKontoList.
    /// </summary>
    public class Konto
    {
        public Konto()
        {
            kontoNo = 0;
            kontoName = "";
            IB = 0;
            UB = 0;
            sruNo1 = 0;
            sruNo2 = 0;
            year = 0;
            period = 0;
        }
        /// <summary>
        /// The parameter order puts UB before IB, the reverse of the property order, and every
        /// Create method here passes the closing balance first.
        /// </summary>
        public Konto(long aKontoNo, string aKontoName, double aUB, double aIB, long aSruNo1, long aSruNo2, long aYear, long aPeriod)
        {
            kontoNo = aKontoNo;
            kontoName = aKontoName;
            UB = aUB;
            IB = aIB;
            sruNo1 = aSruNo1;
            sruNo2 = aSruNo2;
            year = aYear;
            period = aPeriod;
        }
        public long kontoNo { get; set; }
        public string kontoName { get; set; }
        public double IB { get; set; }
        public double UB { get; set; }
        /// <summary>
        /// 0 in either SRU number means none, which CreateSruNo relies on to pick the slot.
        /// </summary>
        public long sruNo1 { get; set; }
        public long sruNo2 { get; set; }
        public long year { get; set; }
        public long period { get; set; }
    }

    /// <summary>
    /// A voucher with its lines in transList. Its dates are kept as numbers, with 0 when none is
    /// given.
    /// </summary>
    public class Ver
    {
        public Ver()
        {
            serie = "";
            verNo = 0;
            verDate = 0;
            verText = "";
            regDate = 0;
            transList = new ArrayList();
        }
        public Ver(string aSerie, long aVerNo, long aVerDate, string aVerText, long aRegDate)
        {
            serie = aSerie;
            verNo = aVerNo;
            verDate = aVerDate;
            verText = aVerText;
            regDate = aRegDate;
            transList = new ArrayList();
        }
        /// <summary>
        /// Each call appends a new line, so the lines keep the order in which they were read.
        /// </summary>
        public Trans CreateTrans(long aKontoNo, double aValue, string aTransText)
        {
            Trans trans = null;
            trans = new Trans(aKontoNo, aValue, aTransText);
            if (trans != null)
            {
                transList.Add(trans);
            }
            return trans;
        }

        public string serie { get; set; }
        public long verNo { get; set; }
        public long verDate { get; set; }
        public string verText { get; set; }
        public long regDate { get; set; }
        public ArrayList transList { get; set; } 
    }

    public class Trans
    {
        public Trans()
        {
            kontoNo = 0;
            value = 0;
            transText = "";
        }
        public Trans(long aKontoNo, double aValue, string aTransText)
        {
            kontoNo = aKontoNo;
            value = aValue;
            transText = aTransText;
        }

        public long kontoNo { get; set; }
        public double value { get; set; }
        public string transText { get; set; }
    }

    public class Kstalle
    {
        public List<KstalleObject> objects;
        public Kstalle()
        {
            text = "";
            value = "";
            objects = new List<KstalleObject>();
        }
        /// <summary>
        /// The given list is stored by reference, so later additions through either the caller's
        /// list or objects show up in both.
        /// </summary>
        public Kstalle(string aValue, string aText, List<KstalleObject> aObjects)
        {
            text = aText;
            value = aValue;
            objects = aObjects;
        }

        public string text { get; set; }
        public string value { get; set; }
        public class KstalleObject
        {
            public KstalleObject(string aParentValue, string aValue, string aText)
            {
                parentValue = aParentValue;
                value = aValue;
                text = aText;
            }
            public string parentValue { get; set; }
            public string value { get; set; }
            public string text { get; set; }
        }
    }

    public class Kbar
    {
        public List<KbarObject> objects;
        public Kbar()
        {
            text = "";
            value = "";
            objects = new List<KbarObject>();
        }
        /// <summary>
        /// The given list is stored by reference, as with Kstalle.
        /// </summary>
        public Kbar(string aValue, string aText, List<KbarObject> aObjects)
        {
            text = aText;
            value = aValue;
            objects = aObjects;
        }

        public string text { get; set; }
        public string value { get; set; }
        public class KbarObject
        {
            public KbarObject(string aParentValue, string aValue, string aText)
            {
                parentValue = aParentValue;
                value = aValue;
                text = aText;
            }
            public string parentValue { get; set; }
            public string value { get; set; }
            public string text { get; set; }
        }
    }

    public class Projekt
    {
        public List<ProjektObject> objects;
        public Projekt()
        {
            text = "";
            value = "";
            objects = new List<ProjektObject>();
        }
        /// <summary>
        /// The given list is stored by reference, as with Kstalle.
        /// </summary>
        public Projekt(string aValue, string aText, List<ProjektObject> aObjects)
        {
            text = aText;
            value = aValue;
            objects = aObjects;
        }

        public string text { get; set; }
        public string value { get; set; }
        public class ProjektObject
        {
            public ProjektObject(string aParentValue, string aValue, string aText)
            {
                parentValue = aParentValue;
                value = aValue;
                text = aText;
            }
            public string parentValue { get; set; }
            public string value { get; set; }
            public string text { get; set; }
        }
    }

    /// <summary>
    /// One summed form field keyed by a numeric code. multNo defaults to 1, the first instance of a
    /// form.
    /// </summary>
    public class Data
    {
        public Data()
        {
            controlNo = 0;
            multNo = 1;
            year = 0;
            period = 0;
            value = 0;
            text = "";
        }
        /// <summary>
        /// Year and period come last and default to 0, so a value without a period keeps both at 0.
        /// </summary>
        public Data(long aControlNo, long aMultNo = 1, double aValue = 0.0, string aText = "", long aYear = 0, long aPeriod = 0)
        {
            controlNo = aControlNo;
            multNo = aMultNo;
            year = aYear;
            period = aPeriod;
            value = aValue;
            text = aText;
        }

        public long controlNo { get; set; }
        public long multNo { get; set; }
        public long year { get; set; }
        public long period { get; set; }
        public double value { get; set; }
        public string text { get; set; }
    }

    /// <summary>
    /// As Data, but keyed by the field code as text, paired with multNo.
    /// </summary>
    public class DataSRU
    {
        public DataSRU()
        {
            // The default code is the text "0" rather than an empty string, matching the numeric 0
            // used by Data.
            controlNo = "0";
            multNo = 1;
            year = 0;
            period = 0;
            value = 0;
            text = "";
        }
        public DataSRU(string aControlNo, long aMultNo = 1, double aValue = 0.0, string aText = "", long aYear = 0, long aPeriod = 0)
        {
            controlNo = aControlNo;
            multNo = aMultNo;
            year = aYear;
            period = aPeriod;
            value = aValue;
            text = aText;
        }

        public string controlNo { get; set; }
        public long multNo { get; set; }
        public long year { get; set; }
        public long period { get; set; }
        public double value { get; set; }
        public string text { get; set; }
    }
}
