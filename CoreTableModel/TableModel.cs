using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

namespace CoreTableModel
{
    /// <summary>
    /// Holds the document's named DataTables (SruKontroll, Vardepapper, Transaktioner, the SELVATO
    /// tables, ...). The tables are saved with the document at index 4 of the save list, and each
    /// SELVATO company saves its own model.
    /// </summary>
    public class TableModel
    {
        #region Private Members

        private ArrayList tableList;

        #endregion

        #region Constructors

        public TableModel()
        {
            this.tableList = new ArrayList();
        }

        #endregion

        #region Public Members

        /// <summary>
        /// The DataTables in the order they were created or loaded.
        /// </summary>
        public ArrayList TableList
        {
            get { return tableList; }
            set { tableList = value; }
        }

        #endregion

        #region Tables

        /// <summary>
        /// Returns the table named tableName, or null when the model has none by that name.
        /// </summary>
        public DataTable GetTable(string tableName)
        {
            for (int i = 0; i < this.TableList.Count; i++)
            {
                DataTable table = this.TableList[i] as DataTable;
                if (table.TableName == tableName)
                {
                    return table;
                }
            }
            return null;
        }

        /// <summary>
        /// Puts table in the place of the table named tableName, or adds it when there is none.
        /// The table takes the name, so GetTable(tableName) finds it afterwards.
        /// </summary>
        public void SetTable(string tableName, DataTable table)
        {
            for (int i = 0; i < this.TableList.Count; i++)
            {
                DataTable oldTable = this.TableList[i] as DataTable;
                if (oldTable.TableName == tableName)
                {
                    table.TableName = tableName;
                    this.TableList[i] = table;
                    return;
                }
            }
            table.TableName = tableName;
            this.TableList.Add(table);
        }

        /// <summary>
        /// Creates the table with the given columns; dataTypes holds one Type per column name, in
        /// the same order. A table of that name that already stands (a loaded document's) is kept
        /// with its rows and only gets the columns it lacks, so older files gain the newer columns.
        /// </summary>
        public DataTable CreateTable(string tableName, string[] columnNames, object[] dataTypes)
        {
            DataTable table = GetTable(tableName);
            if (table == null)
            {
                table = new DataTable(tableName);
                this.TableList.Add(table);
            }

            for (int i = 0; i < columnNames.Length; i++)
            {
                if (!table.Columns.Contains(columnNames[i]))
                {
                    table.Columns.Add(columnNames[i], (Type)dataTypes[i]);
                }
            }
            return table;
        }

        /// <summary>
        /// Removes every row that is empty (null, DBNull or blank text) in all columns whose index
        /// is not in columnsToSkip. P_SRUKONTROLL skips every column but the account number, so rows
        /// without an account go.
        /// </summary>
        public static void TrimTable(DataTable table, List<int> columnsToSkip)
        {
            for (int i = table.Rows.Count - 1; i >= 0; i--)
            {
                DataRow row = table.Rows[i];
                // A deleted row holds no values; it leaves the table when changes are accepted.
                if (row.RowState == DataRowState.Deleted)
                    continue;

                bool isEmpty = true;

                for (int c = 0; c < table.Columns.Count; c++)
                {
                    if (columnsToSkip.Contains(c))
                        continue;

                    object value = row[c];
                    if (value != null && value != DBNull.Value && value.ToString().Trim() != "")
                    {
                        isEmpty = false;
                        break;
                    }
                }

                if (isEmpty)
                {
                    table.Rows.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Removes the rows that are empty in every column from all tables.
        /// </summary>
        public void TrimAllTables()
        {
            for (int i = 0; i < this.TableList.Count; i++)
            {
                TrimTable(this.TableList[i] as DataTable, new List<int>());
            }
        }

        #endregion

        #region Saving

        /// <summary>
        /// Returns the model as a save list of strings and nested lists, framed by "~&lt;~" and
        /// "~&gt;~" like the other models. One nested list per table:
        /// name, the columns (one list of name and type name each) and the rows (one list of cell
        /// texts each). Cells are written invariantly; an empty cell is written as "".
        /// </summary>
        public List<object> GetAsSaveList()
        {
            List<object> saveList = new List<object>();
            saveList.Add("~<~");

            for (int i = 0; i < this.TableList.Count; i++)
            {
                DataTable table = this.TableList[i] as DataTable;
                List<object> tableList = new List<object>();
                tableList.Add("~<~");
                tableList.Add(table.TableName);

                List<object> columnList = new List<object>();
                columnList.Add("~<~");
                for (int c = 0; c < table.Columns.Count; c++)
                {
                    DataColumn column = table.Columns[c];
                    columnList.Add(new List<object>() { "~<~", column.ColumnName, column.DataType.FullName, "~>~" });
                }
                columnList.Add("~>~");
                tableList.Add(columnList);

                List<object> rowList = new List<object>();
                rowList.Add("~<~");
                for (int r = 0; r < table.Rows.Count; r++)
                {
                    DataRow row = table.Rows[r];
                    // Rows deleted but not yet accepted hold no values to save.
                    if (row.RowState == DataRowState.Deleted)
                        continue;

                    List<object> cellList = new List<object>();
                    cellList.Add("~<~");
                    for (int c = 0; c < table.Columns.Count; c++)
                    {
                        cellList.Add(ValueToString(row[c]));
                    }
                    cellList.Add("~>~");
                    rowList.Add(cellList);
                }
                rowList.Add("~>~");
                tableList.Add(rowList);

                tableList.Add("~>~");
                saveList.Add(tableList);
            }

            saveList.Add("~>~");
            return saveList;
        }

        /// <summary>
        /// Reads a list made by GetAsSaveList with its markers already removed, so each item is a
        /// table's list: name, columns, rows. The tables are added to the model.
        /// </summary>
        public void FromSaveList(List<object> saveList)
        {
            for (int i = 0; i < saveList.Count; i++)
            {
                List<object> tableList = saveList[i] as List<object>;
                DataTable table = new DataTable((string)tableList[0]);

                List<object> columnList = tableList[1] as List<object>;
                for (int c = 0; c < columnList.Count; c++)
                {
                    List<object> column = columnList[c] as List<object>;
                    table.Columns.Add((string)column[0], Type.GetType((string)column[1]));
                }

                List<object> rowList = tableList[2] as List<object>;
                for (int r = 0; r < rowList.Count; r++)
                {
                    List<object> cellList = rowList[r] as List<object>;
                    DataRow row = table.NewRow();
                    for (int c = 0; c < table.Columns.Count && c < cellList.Count; c++)
                    {
                        row[c] = StringToValue((string)cellList[c], table.Columns[c].DataType);
                    }
                    table.Rows.Add(row);
                }
                table.AcceptChanges();

                this.TableList.Add(table);
            }
        }

        private static string ValueToString(object value)
        {
            if (value == null || value == DBNull.Value)
                return "";
            if (value is double)
                return ((double)value).ToString("R", CultureInfo.InvariantCulture);
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private static object StringToValue(string text, Type dataType)
        {
            if (dataType == typeof(string))
                return text;
            if (text == "")
                return DBNull.Value;
            return Convert.ChangeType(text, dataType, CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
