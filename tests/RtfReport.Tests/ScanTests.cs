/*
 * Tests the scan command. The Report helper adds each source as an EkReportDataItem with no alias,
 * and the templates refer to the sources as a and b, in the order they were added. The tests cover
 * the source kinds a scan accepts, the scanentry and scanfooter parts, the page option and noeof.
 * They also cover while conditions, the SUM, CTN and CTS counters, VAR, the scan events, and the
 * messages for misused scan commands.
 */
using System;
using System.Collections.Generic;
using System.Data;
using AldaTec;
using BraviTo;
using BriroZo;
using LanteVel;
using Xunit;

namespace RtfReport.Tests
{
    public class ScanTests
    {
        /// <summary>
        /// Each row's Name is n followed by its amount, so 1 gives n1.
        /// </summary>
        static DataTable Table(params object[] amounts)
        {
            DataTable table = new DataTable();
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Amount", typeof(decimal));
            foreach (object amount in amounts)
            {
                table.Rows.Add("n" + amount, amount);
            }
            return table;
        }

        static CyleTec Report(params object[] sources)
        {
            CyleTec report = new CyleTec();
            foreach (object source in sources)
            {
                EkReportDataItem item = new EkReportDataItem();
                item.Source = source;
                report.ReportData.Add(item);
            }
            return report;
        }

        [Theory]
        [InlineData(0, "[n1][n2]")]
        [InlineData(1, "[n1][n2]")]
        [InlineData(2, "[n1][n2]")]
        [InlineData(3, "[n1][n2]")]
        [InlineData(4, "[n1]")]
        [InlineData(5, "[n1]")]
        [InlineData(6, "[n1][n2]")]
        public void ScanWritesItsPartForEachRecord(int kind, string expected)
        {
            DataTable table = Table(1, 2);
            // Kinds 0 to 6 are a table, a view, a row array, a row view array, a single row, a
            // single row view and a data reader; the single ones give one record.
            object[] sources = { table, table.DefaultView, table.Select(), new DataRowView[] { table.DefaultView[0], table.DefaultView[1] },
                table.Rows[0], table.DefaultView[0], table.CreateDataReader() };
            // With noeof the scan starts at the reader's current row, so one Read moves onto the
            // first row and both rows are written.
            if (kind == 6)
            {
                ((IDataReader)sources[6]).Read();
            }
            Assert.Equal("<" + expected + ">", TestReport.Run(Report(sources[kind]),
                @"<\\scan(a)" + (kind == 6 ? ", noeof" : "") + @"\\[\\a:Name\\]\\endscan\\>"));
        }

        [Fact]
        public void EntryFooterAndPage()
        {
            // Text before scanentry is written once as a header, the entry part is written for
            // each record with \page between records because of the page option, and the footer is
            // written once after the last record.
            Assert.Equal(@"head\par [n1]\page [n2]\page [n3]\par foot\par end", TestReport.Run(Report(Table(1, 2, 3)),
                @"\\scan(a), page\\\par head\par \\scanentry\\[\\a:Name\\]\\scanfooter\\\par foot\par \\endscan\\\par end"));
            // When scan and endscan stand alone in paragraph groups, the command text is dropped
            // but the groups stay.
            Assert.Equal(@"{\rtf1\ansi\pard\plain{\loch }\pard\plain{\loch - n1}\par\pard\plain{\loch }\pard\plain{\loch - n2}\par\pard\plain{\loch }\pard\plain{\loch End}\par}",
                TestReport.Run(Report(Table(1, 2)), @"{\rtf1\ansi\pard\plain{\loch \\scan(a)\\}\par\pard\plain{\loch - \\a:Name\\}\par\pard\plain{\loch \\endscan\\}\par\pard\plain{\loch End}\par}"));
        }

        [Fact]
        public void NoeofKeepsThePositionAndSkipsAnEmptySourceWhole()
        {
            CyleTec report = Report(Table(1, 2), Table());
            // Next moves the first source onto its second row; noeof then starts the scan there,
            // so only n2 is written.
            report.ReportData[0].Next();
            Assert.Equal("<[n2]>", TestReport.Run(report, @"<\\scan(a), noeof\\[\\a:Name\\]\\endscan\\>"));
            // The empty source b skips its whole part, including the nested scan of a, and only
            // the braces are left.
            Assert.Equal("<{}{}>", TestReport.Run(report, @"<{\\scan(b), noeof\\}x{\\b:Name\\\\scan(a)\\i\\endscan\\y\\endscan\\}>"));
        }

        [Fact]
        public void WhileEndsTheLoop()
        {
            CyleTec report = Report(Table(1, 2, 3));
            report.UDFList = new EkUDFList();
            EkUDF below = new EkUDF();
            below.FunctionName = "Below";
            below.ArgMaxCount = 2;
            below.OnCalculate += (sender, e) => e.Result = Convert.ToDecimal(e.Args[0]) < Convert.ToDecimal(e.Args[1]);
            report.UDFList.Functions.Add(below);
            EkUDF next = new EkUDF();
            int count = 0;
            next.FunctionName = "Next";
            next.OnCalculate += (sender, e) => e.Result = ++count <= 2;
            report.UDFList.Functions.Add(next);
            // Each loop stops once while is false. Amounts 1 and 2 are below 3. scan() with no
            // source repeats while Next returns true, which happens twice. while(False) writes
            // nothing.
            Assert.Equal("<12|**|>", TestReport.Run(report,
                @"<\\scan(a), while(Below(a:Amount, 3))\\\\a:Amount\\\\endscan\\|\\scan(), while(Next())\\*\\endscan\\|\\scan(a), while(False)\\x\\endscan\\>"));
        }

        [Fact]
        public void CountsResetPerRunUnlessNoreset()
        {
            DataTable amounts = Table(2, 0, 3);
            amounts.Rows.Add(" ", DBNull.Value);
            CyleTec report = Report(Table(1, 2), amounts);
            // b is scanned once for each outer record. SUM over 2, 0, 3 and the null gives 5, and
            // T, marked NORESET, carries over to 10 on the second run. CTN gives 2, leaving out
            // the zero and the null, and CTS gives 3, leaving out the blank name.
            Assert.Equal("(5 5 2 3)(5 10 2 3)", TestReport.Run(report,
                @"\\scan(a)\\(\\scan(b), SUM(b:Amount, S), SUM(b:Amount, T, NORESET), CTN(b:Amount, N)\\\\scanfooter, CTS(b:Name, C)\\" +
                @"\\endscan\\\\S\\ \\T\\ \\N\\ \\C\\)\\endscan\\"));
            // VAR(Note) declares Note, which writes nothing in each of the two records.
            Assert.Equal("|[]|[]", TestReport.Run(report, @"\\scan(a), VAR(Note)\\|[\\Note\\]\\endscan\\"));
        }

        [Fact]
        public void ScanEventsAreRaised()
        {
            CyleTec report = Report(Table(1, 2), Table());
            List<string> events = new List<string>();
            report.OnScanBefore += info => events.Add("before " + info.Number);
            report.OnScanRecord += info => events.Add("record " + info.DataItem.Position);
            report.OnScanEof += info => events.Add("eof " + info.Number);
            TestReport.Run(report, @"\\scan(a)\\\\endscan\\\\scan(b)\\\\endscan\\");
            // before fires for each scan with its number, record fires for each row with its
            // position, and eof fires after the last row; the empty source b raises only before.
            Assert.Equal(new[] { "before 1", "record 0", "record 1", "eof 1", "before 2" }, events);
        }

        [Theory]
        [InlineData(@"\\scan(c)\\\\endscan\\", "Scan Alias not found: c")]
        [InlineData(@"\\scan(a)\\\\scanentry\\\\scanentry\\\\endscan\\", "Error: Scanentry already exists for scan block: scanentry")]
        [InlineData(@"\\scan(a), while(True), while(False)\\\\endscan\\", "More than one \"while\" function is not allowed in command scan(a),while(True),while(False)")]
        [InlineData(@"\\scan()\\\\endscan\\", "Either \"scan\" with DataSet or \"while\" function must be present in command scan()")]
        public void MisusedScanCommandsAreRefused(string template, string message)
        {
            // Each misuse throws EIllegalScanUse with the message given in the data.
            Assert.Equal(message, Assert.Throws<EIllegalScanUse>(() => TestReport.Run(Report(Table(1)), template)).Message);
        }
    }
}
