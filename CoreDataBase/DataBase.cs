/*
 * Reads and writes client records (BASINFO), per-program records (APPDATA), deferral dates
 * (ANSTAND), case handlers (HANDLAGGARE) and client-company links (SELVATO) in either a Jet .mdb
 * file over OLE DB or a SQL Server database, chosen by a registry value. GetDataBaseType picks the
 * backend, GetGenericConnection or GetOleDbConnection opens a connection from registry settings,
 * GetGenericDataAdapter wraps a query for that backend, and AddParameter binds the values. Readers
 * fill a DataSet and return a row, a table or a flag. Writers load a whole table with its schema,
 * copy an incoming row by column position into a new or found row, and let a command builder
 * produce the SQL for Update. Failures inside the try blocks are shown as a message and returned
 * as false, "" or null rather than thrown, and locking plus a few other writes run only on the OLE
 * DB backend.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.IO;
using System.Security.Principal;
using CoreSharedResources.Dialogs;
using CoreUtilities;

namespace CoreDataBase
{
    /// <summary>
    /// Holds only static methods and no fields, so nothing is cached between calls: the backend
    /// choice and connection settings are read from the registry whenever they are needed, and each
    /// method opens its own connection.
    /// </summary>
    public class DataBase
    {
        /// <summary>
        /// Returns true only when exactly one BASINFO row for PersonalNo has Locked = 1 and the
        /// name in column 18 of that row differs from the current Windows account name. ShowWarning
        /// only decides whether the message appears; the result is the same either way. A failure,
        /// including a missing connection, shows an error and returns false, so the caller treats
        /// the client as not locked.
        /// </summary>
        public static bool IsClientLocked(string PersonalNo, bool ShowWarning = true)
        {
            try
            {
                var dsUser = new DataSet();
                string personQuery = "Select * from BASINFO WHERE BASINFO.PersonalNo = @PersonalNo AND BASINFO.Locked = 1";
                // A null backend type makes GetGenericConnection return null, and that null is
                // turned into an exception so the catch below reports it like any other failure.
                IDbConnection conn = GetGenericConnection(GetDataBaseType());
                if (conn == null)
                {
                    throw new Exception();
                }
                // This line is reached only after a connection was opened, which needs a non-null
                // type, so the (bool) cast does not meet null here.
                IDbDataAdapter userDataAdapter = GetGenericDataAdapter((bool)GetDataBaseType(), personQuery, conn);
                AddParameter(userDataAdapter.SelectCommand, "@PersonalNo", PersonalNo);
                // Fill puts the result in a table named "Table", the adapter's default name, which
                // is why every reader in this class looks up Tables["Table"].
                userDataAdapter.Fill(dsUser);
                conn.Close();

                // används klienten?
                if (dsUser.Tables["Table"].Rows.Count == 1)
                {
                    // The value is read by position 18 rather than by column name. A DBNull there
                    // becomes "" through ToString, which selects the message without a name below.
                    string clientLockedByUser = dsUser.Tables["Table"].Rows[0].ItemArray[18].ToString();

                    // om Klient är låst, visa info om vem som har klienten låst för bearbetning.
                    string msg = "Klienten är låst av " + clientLockedByUser + " för redigering. Försök igen senare.";
                    if (clientLockedByUser == "")
                        msg = "Klienten är låst för redigering. Försök igen senare.";

                    // om klienten ska redigera på klientdata och det redan har påbörjat innebär det att man ska kunna gå vidare
                    string currentUser = WindowsIdentity.GetCurrent().Name;
                    // The comparison is exact and case-sensitive. LockClient stores the same
                    // WindowsIdentity name in LockedBy, so the account that took the lock is let
                    // through while everyone else is stopped.
                    if (currentUser == clientLockedByUser)
                        return false;

                    if (ShowWarning)
                        QuickMessage.Show(msg);
                    return true;
                }
                return false;
            }
            catch
            {
                QuickMessage.Show("Fel i funktionen IsClientLocked. Kontrollera att Klient är korrekt installerad!");
                return false;
            }
        }

        /// <summary>
        /// Runs the same query as IsClientLocked but returns column 18 of the single locked row as
        /// text. It returns "" when the client is not locked, when more than one locked row
        /// matches, when that column is DBNull, or after a message on failure. Unlike
        /// IsClientLocked it does not compare the name with the current user.
        /// </summary>
        public static string GetLockedByUserName(string PersonalNo)
        {
            try
            {
                var dsUser = new DataSet();
                string personQuery = "Select * from BASINFO WHERE BASINFO.PersonalNo = @PersonalNo AND BASINFO.Locked = 1";
                IDbConnection conn = GetGenericConnection(GetDataBaseType());
                if (conn == null)
                {
                    throw new Exception();
                }
                IDbDataAdapter userDataAdapter = GetGenericDataAdapter((bool)GetDataBaseType(), personQuery, conn);
                AddParameter(userDataAdapter.SelectCommand, "@PersonalNo", PersonalNo);
                userDataAdapter.Fill(dsUser);
                conn.Close();

                // används klienten?
                if (dsUser.Tables["Table"].Rows.Count == 1)
                {
                    return dsUser.Tables["Table"].Rows[0].ItemArray[18].ToString();
                }
                return "";
            }
            catch
            {
                QuickMessage.Show("Fel i funktionen IsClientLocked. Kontrollera att Klient är korrekt installerad!");
                return "";
            }
        }

        /// <summary>
        /// Marks the client locked and records the current Windows account name in LockedBy. Only
        /// the OLE DB backend is written: when the registry type is missing or selects SQL Server,
        /// the method returns true without touching the database. It returns false only when
        /// opening or the UPDATE throws; an UPDATE that matches no row still counts as success.
        /// </summary>
        public static bool LockClient(string PersonalNo)
        {
            bool rtVal = true;
            if (GetDataBaseType() == null || (bool)GetDataBaseType() == false)
            {
                return rtVal;
            }

            // GetOleDbConnection returns an open connection or null; a null is turned into an
            // exception so the catch shows the message and returns false.
            OleDbConnection conn = GetOleDbConnection(GetDataBaseType());
            try
            {
                if (conn == null)
                {
                    throw new Exception();
                }
                string userName = WindowsIdentity.GetCurrent().Name;
                var cmd = new OleDbCommand("UPDATE BASINFO SET Locked = 1 , LockedBy = @LockedBy WHERE PersonalNo = @PersonalNo", conn);
                // OLE DB binds these placeholders by position, so @LockedBy has to be added before
                // @PersonalNo to match their order in the UPDATE text.
                AddParameter(cmd, "@LockedBy", userName);
                AddParameter(cmd, "@PersonalNo", PersonalNo);
                cmd.ExecuteNonQuery();
                conn.Close();
                rtVal = true;
            }
            catch (Exception Ex)
            {
                QuickMessage.Show("Fel i funktionen LockClient. \nFelmeddelande = " + Ex.Message.ToString());
                if (conn != null)
                {
                    conn.Close();
                }
                rtVal = false;
            }
            finally
            {
                // Close runs here even when the try or the catch has already closed the
                // connection; closing an ADO.NET connection that is already closed does nothing.
                if (conn != null)
                {
                    conn.Close();
                }
            }
            return rtVal;
        }

        /// <summary>
        /// Clears Locked and sets LockedBy to empty text for the client, so IsClientLocked no
        /// longer matches the row. Like LockClient it does nothing on the SQL Server backend or
        /// when the type is unset. Errors are only shown to the user, because the method returns
        /// nothing.
        /// </summary>
        public static void UnLockClient(string PersonalNo)
        {
            if (GetDataBaseType() == null || (bool)GetDataBaseType() == false)
            {
                return;
            }

            OleDbConnection conn = GetOleDbConnection(GetDataBaseType());
            try
            {
                if (conn == null)
                {
                    throw new Exception();
                }
                var cmd = new OleDbCommand("UPDATE BASINFO SET Locked = 0, LockedBy = '' WHERE PersonalNo = @PersonalNo", conn);
                AddParameter(cmd, "@PersonalNo", PersonalNo);
                cmd.ExecuteNonQuery();
                conn.Close();
            }
            catch (Exception Ex)
            {
                QuickMessage.Show("Fel i funktionen UnLockClient. \nFelmeddelande = " + Ex.Message.ToString());
                if (conn != null)
                {
                    conn.Close();
                }
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Returns true only for exactly one BASINFO row with this number; zero rows, duplicates
        /// and any failure all give false. SetBasInfo and SetAppData call it, and each call opens
        /// and closes a connection of its own.
        /// </summary>
        public static bool PersonNoExist(string personalNo)
        {
            try
            {
                var dataSet = new DataSet();
                string personQuery = "Select * from BASINFO WHERE BASINFO.PersonalNo = @PersonalNo";
                IDbConnection conn = GetGenericConnection(GetDataBaseType());
                if (conn == null)
                {
                    throw new Exception();
                }
                IDbDataAdapter dataAdapter = GetGenericDataAdapter((bool)GetDataBaseType(), personQuery, conn);
                AddParameter(dataAdapter.SelectCommand, "@PersonalNo", personalNo);
                dataAdapter.Fill(dataSet);
                conn.Close();
                return dataSet.Tables["Table"].Rows.Count == 1;
            }
            catch
            {
                QuickMessage.Show("Fel i funktionen PersonNoExist. Kontrollera att Klient är korrekt installerad!");
                return false;
            }
        }

        /// <summary>
        /// Looks up the APPDATA row for this client and program and returns true only when its
        /// NoterasIWinKlient value prints as "1". No row, any other value, DBNull or a failure
        /// gives false, and when several rows match only the first one is read.
        /// </summary>
        public static bool GetExistInAppData(string personalNo, string winProg)
        {
            try
            {
                var dataSet = new DataSet();
                string sqlStr = "Select * from APPDATA WHERE  APPDATA.PersonalNo = @PersonalNo AND APPDATA.ProgramName = @ProgramName";
                IDbConnection conn = GetGenericConnection(GetDataBaseType());
                if (conn == null)
                {
                    throw new Exception();
                }
                IDbDataAdapter dataAdapter = GetGenericDataAdapter((bool)GetDataBaseType(), sqlStr, conn);
                AddParameter(dataAdapter.SelectCommand, "@PersonalNo", personalNo);
                AddParameter(dataAdapter.SelectCommand, "@ProgramName", winProg);
                dataAdapter.Fill(dataSet);
                DataTable dt = dataSet.Tables["Table"];
                dt.NewRow();
                // The connection is closed before the row check, so a missing row also releases it.
                conn.Close();
                if (dataSet.Tables["Table"].Rows.Count == 0)
                {
                    return false;
                }

                return dataSet.Tables["Table"].Rows[0]["NoterasIWinKlient"].ToString() == "1";
            }
            catch (Exception)
            {
                QuickMessage.Show("Fel i kommunikationen med databasen.  Kontrollera att Klient är korrekt installerad!");
                return false;
            }
        }

        /// <summary>
        /// Returns the Date column of the first ANSTAND row for the client, converted with
        /// ToString, so a DateTime column yields text in the current culture's format. No row, a
        /// DBNull date or a failure gives "".
        /// </summary>
        public static String GetAnstandsDatum(string personalNo)
        {
            try
            {
                var dataSet = new DataSet();
                string sqlStr = "Select * from ANSTAND WHERE  PersonalNo = @PersonalNo";
                IDbConnection conn = GetGenericConnection(GetDataBaseType());
                if (conn == null)
                {
                    throw new Exception();
                }
                IDbDataAdapter dataAdapter = GetGenericDataAdapter((bool)GetDataBaseType(), sqlStr, conn);
                AddParameter(dataAdapter.SelectCommand, "@PersonalNo", personalNo);
                dataAdapter.Fill(dataSet);
                DataTable dt = dataSet.Tables["Table"];
                dt.NewRow();
                conn.Close();
                if (dataSet.Tables["Table"].Rows.Count == 0)
                {
                    return "";
                }

                return dataSet.Tables["Table"].Rows[0]["Date"].ToString() != "" ? dataSet.Tables["Table"].Rows[0]["Date"].ToString() : "";
            }
            catch (Exception)
            {
                QuickMessage.Show("Fel i kommunikationen med databasen.  Kontrollera att Klient är korrekt installerad!");
                return "";
            }
        }

        /// <summary>
        /// Uses the same filter as GetExistInAppData but only counts rows: true for exactly one,
        /// false for none, for several or after an error. SetAppData uses it to choose between
        /// insert and update.
        /// </summary>
        public static bool AppDataExist(string personalNo, string progName)
        {
            try
            {
                var dataSet = new DataSet();
                string sqlStr = "Select * from APPDATA WHERE PersonalNo = @PersonalNo AND ProgramName = @ProgramName";
                IDbConnection conn = GetGenericConnection(GetDataBaseType());
                if (conn == null)
                {
                    throw new Exception();
                }
                IDbDataAdapter dataAdapter = GetGenericDataAdapter((bool)GetDataBaseType(), sqlStr, conn);
                AddParameter(dataAdapter.SelectCommand, "@PersonalNo", personalNo);
                AddParameter(dataAdapter.SelectCommand, "@ProgramName", progName);
                dataAdapter.Fill(dataSet);
                conn.Close();
                if (dataSet.Tables["Table"].Rows.Count == 1)
                {
                    return true;
                }
                return false;
            }
            catch
            {
                QuickMessage.Show("Fel i funktionen AppDataExist.  Kontrollera att Klient är korrekt installerad!");
                return false;
            }
        }

        /// <summary>
        /// Returns the stored BASINFO row when exactly one matches. With no match it returns a new
        /// row that is never added to the table, with the listed text columns set to "" and the
        /// three flag columns set to 0, so callers can read those fields without DBNull checks.
        /// Unlisted columns keep their defaults, and when two or more rows match the returned new
        /// row gets none of these blanks. Returns null after a message on failure.
        /// </summary>
        public static DataRow GetBasInfo(string personalNo)
        {
            try
            {
                var dataSet = new DataSet();
                string personQuery = "Select * from BASINFO WHERE BASINFO.PersonalNo = @PersonalNo";
                IDbConnection conn = GetGenericConnection(GetDataBaseType());
                if (conn == null)
                {
                    throw new Exception();
                }
                IDbDataAdapter dataAdapter = GetGenericDataAdapter((bool)GetDataBaseType(), personQuery, conn);
                AddParameter(dataAdapter.SelectCommand, "@PersonalNo", personalNo);
                dataAdapter.Fill(dataSet);

                DataTable dataTable = dataSet.Tables["Table"];
                // NewRow gives a row with the table's columns but leaves it detached. Saving such
                // a row goes through SetBasInfo, which copies its values by position into a row of
                // a freshly loaded table.
                DataRow newRow = dataTable.NewRow();
                if (dataSet.Tables["Table"].Rows.Count == 0)
                {
                    // fyll med nödvändiga tomma fält
                    newRow["PersonalNo"] = "";
                    newRow["Name"] = "";
                    newRow["StreetAddress"] = "";
                    newRow["ZipCode"] = "";
                    newRow["City"] = "";
                    newRow["TelephoneNo"] = "";
                    newRow["TelephoneNoArb"] = "";
                    newRow["CustomNo"] = "";
                    newRow["Sate"] = "";
                    newRow["Arkiverad"] = 0;
                    newRow["ExtraText11"] = "";            //Beslutat om sjukvårdsförsäkring
                    newRow["ExtraText14"] = 0;             //Visa data för nya fält
                    newRow["ExtraText15"] = 0;
                }
                conn.Close();
                if (dataSet.Tables["Table"].Rows.Count == 1)
                {
                    return dataSet.Tables["Table"].Rows[0];
                }
                else
                {
                    return newRow;
                }
            }
            catch (Exception)
            {
                QuickMessage.Show("Kontrollera att Klient 2013 är korrekt installerad!");
                return null;
            }
        }

        /// <summary>
        /// Returns every HANDLAGGARE row sorted by the Handlaggare column, in a table owned by a
        /// fresh DataSet. When no handlers exist the table is empty rather than null; null comes
        /// back only after a failure and its message.
        /// </summary>
        public static DataTable GetHandlaggareList()
        {
            // The connection is declared outside the try so that the catch can close it if Fill
            // fails after the connection was opened.
            IDbConnection conn = null;
            try
            {
                var dataSet = new DataSet();
                string personQuery = "Select * from HANDLAGGARE Order by Handlaggare";
                conn = GetGenericConnection(GetDataBaseType());
                if (conn == null)
                {
                    throw new Exception();
                }
                IDbDataAdapter dataAdapter = GetGenericDataAdapter((bool)GetDataBaseType(), personQuery, conn);
                dataAdapter.Fill(dataSet);
                DataTable dataTable = dataSet.Tables["Table"];
                conn.Close();
                return dataTable;
            }
            catch (Exception)
            {
                QuickMessage.Show("Fel i funktionen GetHandlaggareList. Kontrollera att Klient är korrekt installerad!");
                if (conn != null)
                {
                    conn.Close();
                }
                return null;
            }
        }

        /// <summary>
        /// Returns the handler row whose Handlaggare equals name when exactly one matches;
        /// otherwise it returns a detached placeholder row. With the default name "", only a row
        /// stored with an empty Handlaggare matches.
        /// </summary>
        public static DataRow GetHandlaggare(string name = "")
        {
            IDbConnection conn = null;
            try
            {
                var dataSet = new DataSet();
                string personQuery = "Select * from HANDLAGGARE Where Handlaggare = @Handlaggare";
                conn = GetGenericConnection(GetDataBaseType());
                if (conn == null)
                {
                    throw new Exception();
                }
                IDbDataAdapter dataAdapter = GetGenericDataAdapter((bool)GetDataBaseType(), personQuery, conn);
                AddParameter(dataAdapter.SelectCommand, "@Handlaggare", name);
                dataAdapter.Fill(dataSet);
                DataTable dataTable = dataSet.Tables["Table"];

                DataRow newRow = dataTable.NewRow();
                // Positions 6 through 9 get 0 and every other position gets "". For example, in a
                // 12-column table indices 0 to 5 and 10 to 11 become "" while 6, 7, 8 and 9 become
                // 0. The placeholder is built even when a real row is found, and it is then
                // discarded.
                for (int i = 0; i < newRow.ItemArray.Length; i++)
                {
                    if (i < 6 || i > 9)
                    {
                        newRow[i] = "";
                    }
                    else
                    {
                        // WM-nr, Strict, Lägenhet nr och Timlön
                        newRow[i] = 0;
                    }
                }
                conn.Close();

                if (dataSet.Tables["Table"].Rows.Count == 1)
                {
                    return dataSet.Tables["Table"].Rows[0];
                }
                else
                {
                    return newRow;
                }
            }
            catch (Exception)
            {
                QuickMessage.Show("Fel i funktionen GetHandlaggare. Kontrollera att Klient är korrekt installerad!");
                if (conn != null)
                {
                    conn.Close();
                }
                return null;
            }
        }

        /// <summary>
        /// Inserts or updates one BASINFO row from basInfoRow, copying values by column position.
        /// The incoming row must therefore have the table's column order and no more columns than
        /// the table, as rows from GetBasInfo do. It returns false without touching the database
        /// when column 0 is not exactly 11 characters long, and returns false after a message when
        /// any part of the save fails.
        /// </summary>
        public static bool SetBasInfo(DataRow basInfoRow)
        {
            // med personnr som inte är rätt längd så kan vi inte spara
            if (basInfoRow[0].ToString().Length != 11)
                return false;

            try
            {
                // The whole table is loaded because Update works from rows held in a DataTable
                // with a known state; only rows marked Added or Modified are written back.
                string sqlStr = "SELECT * FROM BASINFO";
                IDbConnection conn = GetGenericConnection(GetDataBaseType());
                if (conn == null)
                {
                    throw new Exception();
                }
                IDbDataAdapter dataAdapter = GetGenericDataAdapter((bool)GetDataBaseType(), sqlStr, conn);
                var dataSet = new DataSet("BASINFO");
                // FillSchema with SchemaType.Source copies the database's primary key into the
                // DataTable. Rows.Find below and the command builder's UPDATE both need that key,
                // and without it Find throws.
                dataAdapter.FillSchema(dataSet, SchemaType.Source);
                dataAdapter.Fill(dataSet);

                DataTable dataTable = dataSet.Tables["Table"];
                // The new row is created for both branches. In the update branch the variable is
                // replaced by the found row and this one is never used.
                DataRow newRow = dataTable.NewRow();

                // The existence check queries the database through a second connection, not the
                // loaded table. Exactly one match leads to update; zero or duplicate matches lead
                // to insert.
                if (PersonNoExist(basInfoRow.ItemArray[0].ToString()) == false)
                {
                    // Value i of the incoming row goes to column i of the table row, so the two
                    // column orders must agree.
                    for (int i = 0; i < basInfoRow.ItemArray.Length; i++)
                    {
                        if (i != 50) // får ej innehålla LinkFilePath
                        {
                            newRow[i] = basInfoRow[i];
                        }
                    }
                    dataTable.Rows.Add(newRow);
                }
                else
                {
                    // Find searches the primary key loaded by FillSchema. If no row matches,
                    // newRow is null and BeginEdit throws into the catch, which returns false.
                    newRow = dataTable.Rows.Find(basInfoRow.ItemArray[0].ToString());
                    // BeginEdit and EndEdit group the column writes into one change and leave the
                    // row Modified, which is the state Update turns into an UPDATE.
                    newRow.BeginEdit();
                    for (int i = 0; i < basInfoRow.ItemArray.Length; i++)
                    {
                        if (i != 50) // får ej innehålla LinkFilePath
                        {
                            newRow[i] = basInfoRow[i];
                        }
                    }
                    newRow.EndEdit();
                }

                // update the database with inserted row
                if ((bool)GetDataBaseType())
                    new OleDbCommandBuilder(dataAdapter as OleDbDataAdapter);
                else
                    new SqlCommandBuilder(dataAdapter as SqlDataAdapter);

                // The command builder created just above is not stored; creating it attaches it to
                // the adapter, and Update then uses the INSERT or UPDATE it generates from the
                // SELECT and the key. Without a builder, Update has no command for the changed row
                // and throws.
                dataAdapter.Update(dataSet);

                conn.Close();
            }
            catch (Exception Ex)
            {
                QuickMessage.Show("Fel i funktionen SetBasInfo. \nFelmeddelande = " + Ex.Message.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the APPDATA row for the client and program when exactly one exists. Otherwise it
        /// returns a detached new row, and when nothing matches, PersonalNo and ProgramName hold
        /// the arguments while the other listed fields hold "", 0 or 32. A caller can fill in that
        /// row and pass it to SetAppData. Returns null after a message on failure.
        /// </summary>
        public static DataRow GetAppData(string personalNo, string winProg)
        {
            try
            {
                var dataSet = new DataSet();
                string sqlStr = "Select * from APPDATA WHERE  APPDATA.PersonalNo = @PersonalNo AND APPDATA.ProgramName = @ProgramName";
                IDbConnection conn = GetGenericConnection(GetDataBaseType());
                if (conn == null)
                {
                    throw new Exception();
                }
                IDbDataAdapter dataAdapter = GetGenericDataAdapter((bool)GetDataBaseType(), sqlStr, conn);
                AddParameter(dataAdapter.SelectCommand, "@PersonalNo", personalNo);
                AddParameter(dataAdapter.SelectCommand, "@ProgramName", winProg);
                dataAdapter.Fill(dataSet);
                DataTable dt = dataSet.Tables["Table"];
                DataRow noValue = dt.NewRow();
                if (dataSet.Tables["Table"].Rows.Count == 0)
                {
                    // fyll med nödvändiga tomma fält
                    noValue["PersonalNo"] = personalNo;
                    noValue["Rakenskapsar"] = "";
                    noValue["ForegaendeRakenskapsar"] = "";
                    noValue["ProgramName"] = winProg;
                    noValue["DatumPaborjad"] = "";
                    noValue["DatumFardig"] = "";
                    noValue["DatumLamnadTillSKM"] = "";
                    noValue["Status"] = 32;       // statusnr för okänd är 32
                    noValue["Comments"] = "";
                    noValue["FilNamn"] = "";                // sökvägen för filen som öppnas i winprog
                    noValue["NoterasIWinKlient"] = 0;             // om winprog markerats som djupspecificerad klient
                    noValue["ProgramText"] = "";
                    noValue["ProgramPath"] = "";
                }
                conn.Close();
                if (dataSet.Tables["Table"].Rows.Count == 1)
                {
                    return dataSet.Tables["Table"].Rows[0];
                }
                else
                {
                    return noValue;
                }
            }
            catch (Exception)
            {
                QuickMessage.Show("Fel i kommunikationen med databasen.  Kontrollera att Klient är korrekt installerad!");
                return null;
            }
        }

        /// <summary>
        /// Inserts or updates one APPDATA row from appDataRow by column position. Position 0 holds
        /// the program name and position 1 the client number, the same order as the key
        /// (ProgramName, PersonalNo) that GetAlterTableString adds and drops. It returns false
        /// without writing when the client number is not 11 characters long or lacks a single
        /// BASINFO row, and after a message when the save throws. Around the save it may add the
        /// primary-key constraint on the database table and then drop it.
        /// </summary>
        public static bool SetAppData(DataRow appDataRow)
        {
            string PersNr = appDataRow[1].ToString();
            String progName = appDataRow.ItemArray[0].ToString();
            // personnr med felformat?
            if (PersNr.Length != 11)
                return false;

            // kund finns ej i register, spara ingen mkt information
            if (PersonNoExist(PersNr) == false)
                return false;

            try
            {
                // The full APPDATA table is loaded with its schema, and whether that schema
                // carries a key decides which ALTER TABLE steps run below.
                string sqlStr = "SELECT * FROM APPDATA";
                IDbConnection conn = GetGenericConnection(GetDataBaseType());
                if (conn == null)
                {
                    throw new Exception();
                }
                IDbDataAdapter dataAdapter = GetGenericDataAdapter((bool)GetDataBaseType(), sqlStr, conn);
                var dataSet = new DataSet("APPDATA");
                dataAdapter.FillSchema(dataSet, SchemaType.Source);
                dataAdapter.Fill(dataSet);

                DataTable dataTable = dataSet.Tables["Table"];

                //om ingen primarykey ska vi ta bort resultat som finns i db, ändra tabellstrukturen
                // om primary key fanns tidigare fanns det sambandsproblem med genererade dataset, bytta tabellstruktur gjorde skillnad
                if (dataTable.PrimaryKey.Length == 0)
                {
                    // The constraint is added through a separate connection that the using block
                    // disposes. The dataTable already loaded keeps the keyless schema it had, so
                    // this step changes only the database.
                    using (IDbConnection alterConn = GetGenericConnection((bool)GetDataBaseType()))
                    {
                        if ((bool)GetDataBaseType())
                            new OleDbCommand(GetAlterTableString(true), alterConn as OleDbConnection).ExecuteNonQuery();
                        else
                            new SqlCommand(GetAlterTableString(true), alterConn as SqlConnection).ExecuteNonQuery();
                    }

                    // Closing here does not stop the later Update, because a DbDataAdapter opens a
                    // closed connection for the call and closes it again afterwards.
                    conn.Close();
                }


                DataRow newRow = dataTable.NewRow();
                // Exactly one stored row for the program and client pair leads to update; none or
                // several lead to insert.
                if (AppDataExist(PersNr, progName) == false)
                {
                    for (int i = 0; i < appDataRow.ItemArray.Length; i++)
                    {
                        if (i != 46) // får ej innehålla LinkFilePath
                        {
                            newRow[i] = appDataRow[i];
                        }
                    }
                    dataTable.Rows.Add(newRow);
                }
                else
                {
                    // The key is set on the in-memory table from columns 0 and 1 so that Rows.Find
                    // can take the pair. The object array must follow that same order, program
                    // name first, and if nothing matches Find returns null and BeginEdit throws
                    // into the catch.
                    var pks = new DataColumn[2];
                    pks[0] = dataTable.Columns[0];
                    pks[1] = dataTable.Columns[1];
                    dataTable.PrimaryKey = pks;
                    newRow = dataTable.Rows.Find(new object[] { appDataRow.ItemArray[0].ToString(), appDataRow.ItemArray[1].ToString() });

                    newRow.BeginEdit();
                    for (int i = 0; i < appDataRow.ItemArray.Length; i++)
                    {
                        if (i != 46) // får ej innehålla LinkFilePath
                        {
                            newRow[i] = appDataRow[i];
                        }
                    }
                    newRow.EndEdit();
                }

                // update the database with inserted row
                if ((bool)GetDataBaseType())
                    new OleDbCommandBuilder(dataAdapter as OleDbDataAdapter);
                else
                    new SqlCommandBuilder(dataAdapter as SqlDataAdapter);

                // Update writes the one Added or Modified row through the command builder created
                // just above.
                dataAdapter.Update(dataSet);

                conn.Close();

                //om ingen primarykey ska vi ta bort resultat som finns i db, ändra tabellstrukturen
                // om primary key fanns tidigare fanns det sambandsproblem med genererade dataset, bytta tabellstruktur gjorde skillnad
                if (dataTable.PrimaryKey.Length > 0)
                {
                    // The drop runs whenever the in-memory table has a key, which happens either
                    // when FillSchema found one in the database or when the update branch set one
                    // above.
                    using (IDbConnection alterConn = GetGenericConnection((bool)GetDataBaseType()))
                    {
                        if ((bool)GetDataBaseType())
                            new OleDbCommand(GetAlterTableString(false), alterConn as OleDbConnection).ExecuteNonQuery();
                        else
                            new SqlCommand(GetAlterTableString(false), alterConn as SqlConnection).ExecuteNonQuery();
                    }

                    conn.Close();
                }
            }
            catch (Exception Ex)
            {
                QuickMessage.Show("Fel i funktionen SetAppData. \nFelmeddelande = " + Ex.Message.ToString());
                return false;
            }

            return true;
        }

        /// <summary>
        /// One exact match on the client and company pair means the link exists. SetSelvatoList uses
        /// this to choose between insert and update.
        /// </summary>
        public static bool SelvatoFTGExist(string PersonalNo, string PersonalNoFtg)
        {
            try
            {
                var dataSet = new DataSet();
                string sqlStr = "Select * from SELVATO WHERE PersonalNo = @PersonalNo AND PersonalNoFtg = @PersonalNoFtg";
                IDbConnection conn = GetGenericConnection(GetDataBaseType());
                if (conn == null)
                {
                    throw new Exception();
                }
                IDbDataAdapter dataAdapter = GetGenericDataAdapter((bool)GetDataBaseType(), sqlStr, conn);
                AddParameter(dataAdapter.SelectCommand, "@PersonalNo", PersonalNo);
                AddParameter(dataAdapter.SelectCommand, "@PersonalNoFtg", PersonalNoFtg);
                dataAdapter.Fill(dataSet);
                conn.Close();
                // Zero matches, several matches or a failure all give false, which sends
                // SetSelvatoList down the insert path.
                if (dataSet.Tables["Table"].Rows.Count == 1)
                {
                    return true;
                }
                return false;
            }
            catch
            {
                QuickMessage.Show("Fel i funktionen SelvatoFTGExist. Kontrollera att Klient är korrekt installerad!");
                return false;
            }
        }

        /// <summary>
        /// Returns all SELVATO rows for the client as a DataTable. The table is empty when there
        /// are no rows, and null comes back only after a failure and its message.
        /// </summary>
        public static DataTable GetSelvatoList(string PersonalNo)
        {
            IDbConnection conn = null;
            try
            {
                var dataSet = new DataSet();
                string sqlStr = "Select * from SELVATO WHERE PersonalNo = @PersonalNo";
                conn = GetGenericConnection(GetDataBaseType());
                if (conn == null)
                {
                    throw new Exception();
                }
                IDbDataAdapter dataAdapter = GetGenericDataAdapter((bool)GetDataBaseType(), sqlStr, conn);
                AddParameter(dataAdapter.SelectCommand, "@PersonalNo", PersonalNo);
                dataAdapter.Fill(dataSet);
                DataTable dataTable = dataSet.Tables["Table"];
                conn.Close();
                return dataTable;
            }
            catch (Exception)
            {
                QuickMessage.Show("Fel i funktionen GetSelvatoList. Kontrollera att Klient är korrekt installerad!");
                if (conn != null)
                {
                    conn.Close();
                }
                return null;
            }
        }

        /// <summary>
        /// Inserts or updates one SELVATO row keyed by the client number at position 0 and the
        /// company number at position 2 of selvatoListRow. Every column is copied by position with
        /// none skipped, so the row must match the table's column order and width. Returns false
        /// after a message on any failure.
        /// </summary>
        public static bool SetSelvatoList(DataRow selvatoListRow)
        {
            try
            {
                string sqlStr = "SELECT * FROM SELVATO";
                IDbConnection conn = GetGenericConnection(GetDataBaseType());
                if (conn == null)
                {
                    throw new Exception();
                }
                IDbDataAdapter dataAdapter = GetGenericDataAdapter((bool)GetDataBaseType(), sqlStr, conn);
                var dataSet = new DataSet("SELVATO");
                dataAdapter.FillSchema(dataSet, SchemaType.Source);
                dataAdapter.Fill(dataSet);

                DataTable dataTable = dataSet.Tables["Table"];
                DataRow newRow = dataTable.NewRow();
                if (SelvatoFTGExist(selvatoListRow.ItemArray[0].ToString(), selvatoListRow.ItemArray[2].ToString()) == false)
                {
                    for (int i = 0; i < selvatoListRow.ItemArray.Length; i++)
                    {
                        newRow[i] = selvatoListRow[i];
                    }
                    dataTable.Rows.Add(newRow);
                }
                else
                {
                    // Find's array must list the values in the order of the table's key columns as
                    // loaded by FillSchema; here position 0 is passed first and position 2 second.
                    // A missing row gives null, and BeginEdit then throws into the catch.
                    newRow = dataTable.Rows.Find(new object[] { selvatoListRow.ItemArray[0].ToString(), selvatoListRow.ItemArray[2].ToString() });
                    newRow.BeginEdit();
                    for (int i = 0; i < selvatoListRow.ItemArray.Length; i++)
                    {
                        newRow[i] = selvatoListRow[i];
                    }
                    newRow.EndEdit();
                }

                // update the database with inserted row
                if ((bool)GetDataBaseType())
                    new OleDbCommandBuilder(dataAdapter as OleDbDataAdapter);
                else
                    new SqlCommandBuilder(dataAdapter as SqlDataAdapter);

                // Update runs the command that the builder above generated for the Added or
                // Modified row.
                dataAdapter.Update(dataSet);

                conn.Close();
            }
            catch (Exception)
            {
                QuickMessage.Show("Fel i funktionen SetSelvatoList.  Kontrollera att Klient är korrekt installerad!");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the ALTER TABLE text that adds or drops the PK_APPDATA constraint over
        /// (ProgramName, PersonalNo). On the OLE DB backend the table is qualified with the full
        /// .mdb path from the registry as [path].[APPDATA]; on SQL Server the bare table name is
        /// used. Returns "" after a message on failure.
        /// </summary>
        private static String GetAlterTableString(bool add)
        {
            try
            {
                // The .mdb path is built from the same registry folder setting and file name as in
                // GetGenericConnection, so the ALTER targets the file the connections open.
                var reg = new ModifyRegistry { SubKey = "Software\\BL\\BL Klient\\BL Klient 2013\\mappar\\data" };
                string fDataPath = reg.Read("");
                var fileName = fDataPath + "\\wk2013.mdb";

                if ((bool)GetDataBaseType())
                {
                    if (add)
                        return "ALTER TABLE [" + fileName + "].[APPDATA] ADD CONSTRAINT PK_APPDATA PRIMARY KEY (ProgramName, PersonalNo)";

                    return "ALTER TABLE [" + fileName + "].[APPDATA] DROP CONSTRAINT [PK_APPDATA]";
                }
                if (add)
                    return "ALTER TABLE APPDATA ADD CONSTRAINT PK_APPDATA PRIMARY KEY (ProgramName, PersonalNo)";

                return "ALTER TABLE APPDATA DROP CONSTRAINT [PK_APPDATA]";

            }
            catch
            {
                QuickMessage.Show("Fel i funktionen GetAlterTableString.  Kontrollera att Klient är korrekt installerad!");
                return "";
            }
        }

        /// <summary>
        /// Checks the settings without opening any connection. For OLE DB it needs a data folder
        /// and an existing .mdb file in it; for SQL Server it needs a non-empty server and database
        /// name. A constructed connection object is never null, so true means only that these
        /// checks passed, not that the database answers. The user name and password are read and
        /// discarded, and the SQL string built here uses integrated security in every case.
        /// </summary>
        public static bool IsConnectionOK()
        {
            try
            {
                object type = GetDataBaseType();
                if (type == null)
                {
                    return false;
                }
                var access = (bool)type;
                var reg = new ModifyRegistry();
                if (access)
                {
                    string connStr = "Provider=Microsoft.JET.OLEDB.4.0;data source=";
                    reg.SubKey = "Software\\BL\\BL Klient\\BL Klient 2013\\mappar\\data";
                    string fDataPath = reg.Read("");
                    if (fDataPath != "" && fDataPath != null)
                    {
                        string fileName = fDataPath + "\\wk2013.mdb";
                        if (File.Exists(fileName) == false)
                        {
                            return false;
                        }
                        connStr = connStr + connStr + fileName;
                        var connection = new OleDbConnection(connStr);
                        return connection != null;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    // använd MS SQL
                    reg.SubKey = "Software\\BL\\BL Klient\\BL Klient 2013\\databas\\anvandarnamn";
                    reg.Read("");
                    reg.SubKey = "Software\\BL\\BL Klient\\BL Klient 2013\\databas\\losenord";
                    reg.Read("");
                    reg.SubKey = "Software\\BL\\BL Klient\\BL Klient 2013\\databas\\server";
                    string server = reg.Read("");
                    reg.SubKey = "Software\\BL\\BL Klient\\BL Klient 2013\\databas\\namn";
                    string dataName = reg.Read("");
                    // A missing server or database name shows a message here, while a missing data
                    // folder on the OLE DB side returns false without one.
                    if (server == "" || dataName == "")
                    {
                        QuickMessage.Show("Ingen kontakt med SQL-databasen. Kontrollera inställningarna.", "Fel i kommunikation med databasen", QuickMessage.Type.OK, QuickMessage.Image.Error);
                        return false;
                    }
                    string connectionString = "Server=" + server + ";Database=" + dataName + ";Trusted_Connection=Yes";
                    var connection = new SqlConnection(connectionString);
                    return connection != null;
                }
            }
            catch (Exception)
            {
                QuickMessage.Show("Fel i funktionen IsConnectionOK. Kontrollera att Klient är korrekt installerad!");
                return false;
            }
        }

        /// <summary>
        /// Returns an open connection for the backend selected by type: true means the Jet file
        /// over OLE DB, false means SQL Server. It returns null when type is null, settings are
        /// missing, the .mdb file does not exist or opening fails. The caller owns the returned
        /// connection and must close it. A non-null type has to be a boxed bool, or the cast throws
        /// into the catch.
        /// </summary>
        public static IDbConnection GetGenericConnection(object type)
        {
            string errMsg = "";
            try
            {
                var access = true;
                if (type == null)
                {
                    return null;
                }
                access = (bool)type;
                var reg = new ModifyRegistry();
                if (access)
                {
                    // använd MS Access
                    string connStr = "Provider=Microsoft.JET.OLEDB.4.0;data source=";
                    reg.SubKey = "Software\\BL\\BL Klient\\BL Klient 2013\\mappar\\data";
                    string fDataPath = reg.Read("");
                    // An empty or missing data-folder setting returns null without any message.
                    if (fDataPath != "" && fDataPath != null)
                    {
                        string fileName = fDataPath + "\\wk2013.mdb";
                        // When the file is missing no message is shown; control leaves this block
                        // and reaches the final return null.
                        if (File.Exists(fileName))
                        {
                            // errMsg is set just before Open, so an exception from Open gets the
                            // folder-permission hint in the catch. A failure that happens earlier
                            // leaves errMsg empty, and the raw exception text is shown instead.
                            errMsg = "Fel med filen " + fileName + ". Möjlig felkälla:\nKontrollera rättigheter för mappen " + fDataPath;
                            connStr = connStr + connStr + fileName;
                            var connection = new OleDbConnection(connStr);
                            connection.Open();
                            return connection;
                        }
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    // använd MS SQL
                    reg.SubKey = "Software\\BL\\BL Klient\\BL Klient 2013\\databas\\anvandarnamn";
                    string userName = reg.Read("");
                    reg.SubKey = "Software\\BL\\BL Klient\\BL Klient 2013\\databas\\losenord";
                    string password = reg.Read("");
                    reg.SubKey = "Software\\BL\\BL Klient\\BL Klient 2013\\databas\\server";
                    string server = reg.Read("");
                    reg.SubKey = "Software\\BL\\BL Klient\\BL Klient 2013\\databas\\namn";
                    string dataName = reg.Read("");
                    if (server == "" || dataName == "")
                    {
                        QuickMessage.Show("Ingen kontakt med SQL-databasen. Kontrollera inställningarna.", "Fel i kommunikation med databasen", QuickMessage.Type.OK, QuickMessage.Image.Error);
                        return null;
                    }

                    SqlConnection connection = null;
                    // Windows integrated security is used only when both the user name and the
                    // password are empty; a user name with an empty password still builds a SQL
                    // login string.
                    if (userName == "" && password == "")
                    {
                        // Integrerad inloggning i SQL för dom som vill ha det (säkerhet inloggad i Windows)
                        string connStr = "Server=" + server + ";Database=" + dataName + ";Trusted_Connection=Yes";
                        connection = new SqlConnection(connStr);
                    }
                    else
                    {
                        string connStr = "user id=" + userName + ";password=" + password + ";server=" + server + ";database=" + dataName;
                        connection = new SqlConnection(connStr);
                    }
                    // A bad server name, database name or login fails here at Open, and the catch
                    // turns the failure into a message and null.
                    connection.Open();
                    return connection;
                }
                return null;
            }
            catch (Exception Ex)
            {
                // Login errors are recognised by their message text and get their own message. Any
                // other failure shows errMsg when Open was reached on the OLE DB path, and the
                // exception text otherwise.
                if (Ex.Message.Contains("Login failed"))
                {
                    QuickMessage.Show("Inloggning mot databasen misslyckades. Kontrollera användarnamn och lösenord!", "Fel inloggningsuppgifter", QuickMessage.Type.OK, QuickMessage.Image.Error);
                }
                else
                {
                    if (errMsg != "")
                    {
                        QuickMessage.Show("Fel i funktionen GetGenericConnection. \n" + errMsg);
                    }
                    else
                    {
                        QuickMessage.Show("Fel i funktionen GetGenericConnection. \nFelmeddelande = " + Ex.Message.ToString());
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Wraps the query in an OleDbDataAdapter when access is true and in a SqlDataAdapter
        /// otherwise. conn is cast with as, so a connection of the other kind leaves the adapter
        /// with a null connection instead of failing here.
        /// </summary>
        public static IDbDataAdapter GetGenericDataAdapter(bool access, string question, IDbConnection conn)
        {
            try
            {
                if (access)
                {
                    return new OleDbDataAdapter(question, conn as OleDbConnection);
                }
                return new SqlDataAdapter(question, conn as SqlConnection);
            }
            catch (Exception)
            {
                QuickMessage.Show("Fel i funktionen GetGenericDataAdapter.  Kontrollera att Klient är korrekt installerad!");
                return null;
            }
        }

        /// <summary>
        /// Reads the backend choice from the registry. "1" gives true (Jet .mdb over OLE DB), any
        /// other non-empty text gives false (SQL Server), and a missing or empty value gives null,
        /// meaning not configured. The result is an object so that null can be returned, and
        /// callers that cast it with (bool) must rule out null first.
        /// </summary>
        public static object GetDataBaseType()
        {
            try
            {
                var reg = new ModifyRegistry();
                reg.SubKey = "Software\\BL\\BL Klient\\BL Klient 2013\\databas\\typ";
                string typeInReg = reg.Read("");
                if (string.IsNullOrEmpty(typeInReg))
                {
                    return null;
                }
                return typeInReg == "1";
            }
            catch (Exception)
            {
                QuickMessage.Show("Fel i funktionen GetDataBaseType.  Kontrollera att Klient är korrekt installerad!");
                return null;
            }
        }

        /// <summary>
        /// Loads HANDLAGGARE with its schema. It either adds handlaggareRow as a new row (update
        /// false) or copies it over the row whose key equals position 0 (update true). Values are
        /// copied by position and position 9 is never copied, so an insert leaves it at the table
        /// default and an update keeps the stored value. The caller chooses the branch because
        /// nothing here checks for an existing row, and failures such as an update whose key is not
        /// found return false after a message.
        /// </summary>
        public static bool AddOrUpdateHandlaggare(DataRow handlaggareRow, bool update = false)
        {
            try
            {
                const string sqlStr = "SELECT * FROM HANDLAGGARE";
                IDbConnection conn = GetGenericConnection(GetDataBaseType());
                if (conn == null)
                {
                    throw new Exception();
                }
                IDbDataAdapter dataAdapter = GetGenericDataAdapter((bool)GetDataBaseType(), sqlStr, conn);
                var dataSet = new DataSet("HANDLAGGARE");
                dataAdapter.FillSchema(dataSet, SchemaType.Source);
                dataAdapter.Fill(dataSet);

                DataTable dataTable = dataSet.Tables["Table"];
                DataRow newRow = dataTable.NewRow();

                if (update == false)
                {
                    for (int i = 0; i < handlaggareRow.ItemArray.Length; i++)
                    {
                        if (i != 9)
                        {
                            newRow[i] = handlaggareRow[i];
                        }
                    }
                    dataTable.Rows.Add(newRow);
                }
                else
                {
                    // Find with a single value needs FillSchema to have loaded a one-column
                    // primary key; with no match it returns null and BeginEdit throws into the
                    // catch.
                    newRow = dataTable.Rows.Find(handlaggareRow.ItemArray[0].ToString());
                    newRow.BeginEdit();
                    for (int i = 0; i < handlaggareRow.ItemArray.Length; i++)
                    {
                        if (i != 9)
                        {
                            newRow[i] = handlaggareRow[i];
                        }
                    }
                    newRow.EndEdit();
                }

                // update the database with inserted row
                if ((bool)GetDataBaseType())
                    new OleDbCommandBuilder(dataAdapter as OleDbDataAdapter);
                else
                    new SqlCommandBuilder(dataAdapter as SqlDataAdapter);

                dataAdapter.Update(dataSet);

                conn.Close();
            }
            catch (Exception)
            {
                QuickMessage.Show("Fel i funktionen AddNewHandlaggare.  Kontrollera att Klient är korrekt installerad!");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs the given non-query SQL text on the OLE DB backend exactly as passed, with no
        /// parameters, and returns true when it completes. On SQL Server or with no configured type
        /// it returns false without running anything.
        /// </summary>
        public static bool ExecuteQuestion(string query)
        {
            if (GetDataBaseType() == null || (bool)GetDataBaseType() == false)
            {
                return false;
            }

            OleDbConnection conn = null;
            try
            {
                conn = GetOleDbConnection(GetDataBaseType());
                if (conn == null)
                {
                    throw new Exception();
                }
                var cmd = new OleDbCommand(query, conn);
                cmd.ExecuteNonQuery();
            }
            catch (Exception)
            {
                QuickMessage.Show("Fel i funktionen ExecuteQuestion.  Kontrollera att Klient är korrekt installerad!");
                return false;
            }
            finally
            {
                // The finally block closes the connection on both success and failure; conn stays
                // null when GetOleDbConnection failed, so Close is skipped then.
                if (conn != null)
                {
                    conn.Close();
                }
            }
            return true;
        }

        /// <summary>
        /// Stores a file path in APPDATA.Filnamn for one client and program on the OLE DB backend.
        /// It returns false on SQL Server, when the type is unset, when no connection opens, or
        /// after a message when the UPDATE throws. An UPDATE that matches no row still returns
        /// true.
        /// </summary>
        public static bool SetFileNameToDataBase(string FileName, string PersonalNo, string programName)
        {
            if (GetDataBaseType() == null || (bool)GetDataBaseType() == false)
            {
                return false;
            }

            OleDbConnection conn = GetOleDbConnection(GetDataBaseType());
            try
            {
                if (conn == null)
                {
                    return false;
                }
                var cmd = new OleDbCommand("UPDATE APPDATA SET Filnamn = @FileName WHERE PersonalNo = @PersonalNo AND ProgramName = @ProgramName", conn);
                AddParameter(cmd, "@FileName", FileName);
                AddParameter(cmd, "@PersonalNo", PersonalNo);
                AddParameter(cmd, "@ProgramName", programName);
                cmd.ExecuteNonQuery();
                conn.Close();
            }
            catch (Exception)
            {
                QuickMessage.Show("Fel i funktionen SetFileNameToDataBase.  Kontrollera att Klient är korrekt installerad!");
                conn.Close();
                return false;
            }
            finally
            {
                if (conn != null)
                {
                    conn.Close();
                }
            }
            return true;
        }

        /// <summary>
        /// An OLE DB-only counterpart of GetGenericConnection. It returns an open connection to the
        /// .mdb file when type is true and the folder setting and file both exist. It returns null
        /// for a null or false type, a missing setting or file, or after a message on failure. The
        /// caller must close the connection, and unlike GetGenericConnection it shows nothing for
        /// missing settings.
        /// </summary>
        public static OleDbConnection GetOleDbConnection(object type)
        {
            try
            {
                bool access = true;
                if (type == null)
                {
                    return null;
                }
                access = (bool)type;
                if (access)
                {
                    string connStr = "Provider=Microsoft.JET.OLEDB.4.0;data source=";
                    var reg = new ModifyRegistry();
                    reg.SubKey = "Software\\BL\\BL Klient\\BL Klient 2013\\mappar\\data";
                    string fDataPath = reg.Read("");
                    if (fDataPath != "" && fDataPath != null)
                    {
                        string fileName = fDataPath + "\\wk2013.mdb";
                        if (File.Exists(fileName))
                        {
                            connStr = connStr + connStr + fileName;
                            var connection = new OleDbConnection(connStr);
                            connection.Open();
                            return connection;
                        }
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
                return null;
            }
            catch
            {
                QuickMessage.Show("Fel i funktionen GetGenericConnection. Kontrollera att Klient är korrekt installerad!");
                return null;
            }
        }

        // parametrar binds i den ordning de läggs till (OleDb) eller via namn (SQL)
        private static void AddParameter(IDbCommand command, string name, object value)
        {
            // CreateParameter makes the provider's own parameter type, so this one helper serves
            // OleDbCommand, SqlCommand and adapter SelectCommands alike.
            IDbDataParameter parameter = command.CreateParameter();
            parameter.ParameterName = name;
            // A null value is stored as empty text, so every placeholder receives a value and the
            // SQL compares against "" rather than NULL.
            parameter.Value = value ?? "";
            command.Parameters.Add(parameter);
        }
    }
}
