/*
 * Checks that TableModel keeps its tables when they go through a case file: CreateTable builds the
 * tables, GetAsSaveList and FileSerializer write them, and FromSaveList on a fresh model rebuilds
 * them. Two more checks cover CreateTable called again under a name that already exists, and
 * TrimTable removing rows on its own.
 */
using System.Collections.Generic;
using System.Data;
using CoreTableModel;
using Xunit;

namespace GaltaTra.Tests
{
    public class CoreTableModelTests
    {
        // Through the file as a saved case holds it: the model's list is one entry of the document.
        static List<object> AsStored(List<object> saveList)
        {
            // The save list goes in as the only element of the outer list, and element [0] is
            // taken back out, so the model sees what a saved case gives it; the finally block
            // removes the temp file even when a step throws.
            string file = System.IO.Path.GetTempFileName();
            try
            {
                CoreFileSerializer.FileSerializer.Serialize(file, new List<object> { saveList });
                return (List<object>)CoreFileSerializer.FileSerializer.Deserialize(file, false)[0];
            }
            finally { System.IO.File.Delete(file); }
        }

        [Fact]
        public void TableWrittenToSaveListIsReadBack()
        {
            var model = new TableModel();
            DataTable t = model.CreateTable("SelvatoForandring", new[] { "Rad", "Händelse", "Antal" },
                new object[] { typeof(int), typeof(string), typeof(double) });
            t.Rows.Add(1, "Köp", 12.5);
            // An empty string and a DBNull in one row show that the file keeps the two apart, as
            // the assert on row 1 below checks.
            t.Rows.Add(2, "", System.DBNull.Value);
            model.CreateTable("Depa", new[] { "Procent", "Depa" }, new object[] { typeof(string), typeof(string) });

            var loaded = new TableModel();
            loaded.FromSaveList(AsStored(model.GetAsSaveList()));

            Assert.Equal(2, loaded.TableList.Count);
            DataTable back = loaded.GetTable("SelvatoForandring");
            // The column's type must come back as double, not only its values.
            Assert.Equal(typeof(double), back.Columns["Antal"].DataType);
            Assert.Equal(new object[] { 1, "Köp", 12.5 }, back.Rows[0].ItemArray);
            Assert.Equal(new object[] { 2, "", System.DBNull.Value }, back.Rows[1].ItemArray);
            Assert.Empty(loaded.GetTable("Depa").Rows);
            // A name with no table gives null instead of throwing.
            Assert.Null(loaded.GetTable("Saknas"));
        }

        [Fact]
        public void CreateTableOnLoadedModelKeepsRowsAndAddsNewColumns()
        {
            // GetLoadList runs InitApplicationTables on the tables just read from the file.
            var model = new TableModel();
            model.CreateTable("Depa", new[] { "Procent" }, new object[] { typeof(string) }).Rows.Add("50");
            // A second call with the same name and one more column must not add a table: the row
            // already there keeps "50" and the table widens to two columns.
            DataTable t = model.CreateTable("Depa", new[] { "Procent", "Depa" }, new object[] { typeof(string), typeof(string) });
            Assert.Single(model.TableList);
            Assert.Equal("50", t.Rows[0]["Procent"]);
            Assert.Equal(2, t.Columns.Count);
        }

        [Fact]
        public void TrimTableDropsRowsEmptyOutsideTheSkippedColumns()
        {
            // P_SRUKONTROLL skips every column but the account number (1).
            var t = new DataTable("SruKontroll");
            t.Columns.Add("Rad", typeof(int)); t.Columns.Add("Kontonummer"); t.Columns.Add("UB");
            t.Rows.Add(1, "1930", "0,00");
            t.Rows.Add(2, " ", "0,00");
            // Only column 1 is looked at, so row 2 is dropped for its single space even though its
            // Rad and UB hold values, and row 1 stays for "1930".
            TableModel.TrimTable(t, new List<int> { 0, 2 });
            Assert.Single(t.Rows);
            Assert.Equal("1930", t.Rows[0][1]);
        }
    }
}
