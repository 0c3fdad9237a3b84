/*
 * Tests for the report data classes. A data item wraps several ADO.NET source shapes behind one
 * cursor. The tests also cover the alias collection, a variable list whose names ignore case, a
 * list read and written through one position, and naming rules for user-defined functions. Each
 * test builds fresh objects, drives them with calls and asserts the results and exception
 * messages.
 */
using System;
using System.Data;
using AldaTec;
using BraviTo;
using BriroZo;
using Xunit;

namespace RtfReport.Tests
{
    public class DataTests
    {
        /// <summary>
        /// Every call returns a new two-row table, because a reader source uses up its rows and a
        /// reused table could keep cursor state.
        /// </summary>
        static DataTable Names()
        {
            DataTable table = new DataTable();
            table.Columns.Add("Name", typeof(string));
            table.Rows.Add("first");
            table.Rows.Add("second");
            return table;
        }

        /// <summary>
        /// Each kind number is also the SourceType the item must report, as asserted below; kinds 4
        /// and 5 hand over a single row.
        /// </summary>
        static object Source(int kind, DataTable table)
        {
            switch (kind)
            {
                case 0: return table;
                case 1: return table.DefaultView;
                case 2: return table.Select();
                case 3: return new DataRowView[] { table.DefaultView[0], table.DefaultView[1] };
                case 4: return table.Rows[0];
                case 5: return table.DefaultView[0];
                default:
                    // The reader is advanced once so that it already sits on the first row when
                    // the item receives it.
                    DataTableReader reader = table.CreateDataReader();
                    reader.Read();
                    return reader;
            }
        }

        /// <summary>
        /// The second argument is how many rows the item walks: 2 for collections and the reader, 1
        /// for a single DataRow or DataRowView.
        /// </summary>
        [Theory]
        [InlineData(0, 2)]
        [InlineData(1, 2)]
        [InlineData(2, 2)]
        [InlineData(3, 2)]
        [InlineData(4, 1)]
        [InlineData(5, 1)]
        [InlineData(6, 2)]
        public void EachSourceKindWalksItsRows(int kind, int rows)
        {
            EkReportDataItem item = new EkReportDataItem();
            item.Source = Source(kind, Names());
            Assert.Equal(kind, item.SourceType);
            // Column lookup ignores case, so "NAME" and "name" both resolve to column 0.
            Assert.Equal(0, item.IndexOf("NAME"));
            Assert.Equal(typeof(string), item.GetColumnType("name"));
            string[] expected = { "first", "second" };
            for (int i = 0; i < rows; i++)
            {
                Assert.False(item.Eof());
                Assert.Equal(i == 0, item.Bof());
                Assert.Equal(expected[i], item.GetItemByName("Name"));
                Assert.Equal(expected[i], item.GetItemByIndex(0));
                item.Next();
            }
            Assert.True(item.Eof());
            // Past the last row, a lookup by name returns an empty string instead of throwing.
            Assert.Equal("", item.GetItemByName("Name"));
            // Assigning a new source puts the cursor back on its first row.
            item.Source = Source(kind, Names());
            Assert.Equal("first", item.GetItemByName("Name"));
        }

        [Fact]
        public void CursorMovesAndReaderRefusesToGoBack()
        {
            EkReportDataItem item = new EkReportDataItem();
            item.Source = Names();
            // With two rows, Last moves to index 1, and two Prior calls are enough to reach Bof.
            item.Last();
            Assert.Equal(1, item.Position);
            item.Prior();
            item.Prior();
            Assert.True(item.Bof());
            // On an empty table, Last leaves Position at 0 and reports Eof.
            item.Source = new DataTable();
            item.Last();
            Assert.Equal(0, item.Position);
            Assert.True(item.Eof());

            item.Source = Source(6, Names());
            item.Alias = "r";
            // The message shows the alias upper-cased to "R"; First, Prior and Last all throw for
            // a reader source, which only moves forward.
            Assert.Equal("EkReportDataItem \"R\" with IDataReader source type does not support First method.",
                Assert.Throws<Exception>(() => item.First()).Message);
            Assert.Throws<Exception>(() => item.Prior());
            Assert.Throws<Exception>(() => item.Last());
        }

        [Fact]
        public void AliasesAreTrimmedUpperCasedAndUnique()
        {
            EkReportDataCollection data = new EkReportDataCollection();
            // The alias is trimmed and upper-cased; empty aliases may repeat, so all three adds
            // succeed.
            data.Add(Names(), "  Orders ");
            data.Add(Names(), "");
            data.Add(Names(), "");
            Assert.Equal("ORDERS", data[0].Alias);
            Assert.Equal(0, data.FindAlias(" orders"));
            Assert.Equal(-1, data.FindAlias("Lines"));
            // A duplicate is found after normalizing, and the rejected add leaves Count at 3.
            Assert.Equal("Data alias with name ORDERS already exists",
                Assert.Throws<Exception>(() => data.Add(Names(), "orders")).Message);
            Assert.Equal(3, data.Count);
            Assert.Equal("Int32 is not a valid type for ReportData",
                Assert.Throws<Exception>(() => new EkReportDataItem().Source = 5).Message);
            // The non-generic IList.Add throws ArgumentException for objects that are not data
            // items.
            Assert.Throws<ArgumentException>(() => ((System.Collections.IList)data).Add("not an item"));
        }

        [Fact]
        public void VariableNamesIgnoreCase()
        {
            // Add, the indexer, Remove and ContainsKey all match names regardless of case; Add
            // throws on a clash, while setting through the indexer adds a new name.
            EkVarList vars = new EkVarList();
            EkReportVariable total = new EkReportVariable();
            total.Value = 5;
            vars.Add("Total", total);
            Assert.True(vars.ContainsKey("TOTAL"));
            Assert.Same(total, vars["total"]);
            Assert.Throws<ArgumentException>(() => vars.Add("toTal", new EkReportVariable()));
            vars["Sum"] = total;
            Assert.Same(total, vars["SUM"]);
            vars.Remove("tOtAl");
            Assert.False(vars.ContainsKey("Total"));
            vars.Add("x", total);
            vars.Clear();
            Assert.Equal(0, vars.Count);
        }

        [Fact]
        public void CmArrayListWritesAndReadsThroughOnePosition()
        {
            // One Position serves both Read and Write: writes at the end append, and a write
            // inside the list overwrites. Reading at Position 3 of 3 throws and leaves Position
            // unchanged, and writing at 5 throws EIOError.
            EkCmArrayList list = new EkCmArrayList();
            list.Write(1);
            list.Write(2);
            list.Write(3);
            list.Position = 1;
            Assert.Equal(2, list.Read());
            list.Position = 0;
            list.Write(9);
            list.Position = 0;
            Assert.Equal(9, list.Read());
            list.Position = 3;
            Assert.Throws<IndexOutOfRangeException>(() => list.Read());
            Assert.Equal(3, list.Position);
            list.Position = 5;
            Assert.Throws<EIOError>(() => list.Write(4));
        }

        [Fact]
        public void FunctionNamesAreCheckedAndUniqueInTheirList()
        {
            // Names are trimmed, and a name that starts with a digit or contains a hyphen is
            // rejected while the old name is kept. Adding the same instance again returns -1, but
            // a different function whose name differs only in case throws.
            EkUDFList functions = new EkUDFList();
            EkUDF first = new EkUDF();
            first.FunctionName = " UDF_1 ";
            Assert.Equal("UDF_1", first.FunctionName);
            Assert.Equal("Illegal function name 2UDF", Assert.Throws<EIllegalFunctionUse>(() => first.FunctionName = "2UDF").Message);
            Assert.Throws<EIllegalFunctionUse>(() => first.FunctionName = "my-fn");
            Assert.Equal("UDF_1", first.FunctionName);
            functions.Functions.Add(first);
            Assert.Equal(-1, functions.Functions.Add(first));

            EkUDF second = new EkUDF();
            second.FunctionName = "udf_1";
            Assert.Equal("User defined function with name udf_1 already exists",
                Assert.Throws<EIllegalFunctionUse>(() => functions.Functions.Add(second)).Message);
            Assert.Equal(1, functions.Functions.Count);
            second.FunctionName = "Other";
            functions.Functions.Add(second);
            Assert.Throws<EIllegalFunctionUse>(() => second.FunctionName = "UDF_1");
            // The lookup ignores case, and a listed function cannot be renamed onto another listed
            // name.
            Assert.Equal(1, functions.FindFunction("OTHER"));

            // The bounds keep min at or below max: setting min to 5 with max 2 raises max to 5,
            // and then setting max to 1 lowers min to 1.
            second.ArgMaxCount = 2;
            second.ArgMinCount = 5;
            Assert.Equal(5, second.ArgMaxCount);
            second.ArgMaxCount = 1;
            Assert.Equal(1, second.ArgMinCount);
        }
    }
}
