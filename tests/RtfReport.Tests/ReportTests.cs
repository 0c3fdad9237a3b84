/*
 * Tests data-field output. CustomerReport builds a one-row table aliased c and a Title variable,
 * and each test runs it either on the fields.rtf file in the Data folder beside the tests or on an
 * inline template. The tests check field and variable substitution, the escaping of braces and
 * non-ASCII characters, the clearing of missed fields, and constant literals. They also check the
 * errors raised for an endscan without a scan and for an if still open at the end.
 */
using System;
using System.Data;
using System.IO;
using AldaTec;
using BraviTo;
using LanteVel;
using Xunit;

namespace RtfReport.Tests
{
    public class ReportTests
    {
        static CyleTec CustomerReport()
        {
            DataTable table = new DataTable();
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("City", typeof(string));
            table.Columns.Add("Account No", typeof(int));
            // The braces and the ü in this row test escaping in the output.
            table.Rows.Add("Ann {Smith}", "Zürich", 1042);
            CyleTec report = new CyleTec();
            report.ReportData.Add(table, "c");
            EkReportVariable title = new EkReportVariable();
            title.Value = "Card";
            report.VarList.Add("Title", title);
            return report;
        }

        [Fact]
        public void DataFieldReportFromTemplateFile()
        {
            CyleTec report = CustomerReport();
            report.InFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "fields.rtf");
            report.OutFile = Path.GetTempFileName();
            report.Execute();
            string output = File.ReadAllText(report.OutFile);
            Assert.Contains(@"\pard Card\par", output);
            Assert.Contains(@"Ann \{Smith\}, Z\u252?rich, 1042, Ann \{Smith\}\par", output);
            // When missed fields are not cleared, a field naming a column that does not exist is
            // left as written.
            Assert.Contains(@"Phone: \\c:\b Phone\b0\\\par", output);
            Assert.StartsWith(@"{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}", output);
        }

        [Fact]
        public void MissedFieldsAreClearedToTheirCodes()
        {
            CyleTec report = CustomerReport();
            report.eoClearMissedFields = true;
            // With eoClearMissedFields, an unknown column, alias or name is removed, but RTF codes
            // inside the field, such as \b, stay.
            Assert.Equal(@"[\b ][][]", TestReport.Run(report, @"[\\c:\b Phone\\][\\Missing\\][\\z:Name\\]"));
        }

        [Fact]
        public void ConstantsVariablesAndTheEmptyField()
        {
            CyleTec report = CustomerReport();
            // Quoted text, a spaced number, true and a date in escaped braces are constants; the
            // date is written through Convert.ToString in the current culture. An empty field is
            // written back as \\, a variable name matches regardless of case, and an unknown name
            // stays as written.
            Assert.Equal(@"a b|12.50|True|" + Convert.ToString(new DateTime(2026, 1, 15)) + @"|\\|Card|\\Nope\\",
                TestReport.Run(report, @"\\""a b""\\|\\ 12.50 \\|\\true\\|\\\{2026-01-15\}\\|\\\\|\\title\\|\\Nope\\"));
        }

        [Fact]
        public void EndscanWithoutScanIsRefused()
        {
            EIllegalScanUse error = Assert.Throws<EIllegalScanUse>(() => TestReport.Run(new CyleTec(), @"x\\endscan\\"));
            Assert.Equal("Error: Endscan must be after scan: endscan", error.Message);
        }

        [Fact]
        public void AnOpenBlockAtTheEndIsRefused()
        {
            // An if left open at the end of the template throws EIllegalIFUse.
            Assert.Throws<EIllegalIFUse>(() => TestReport.Run(new CyleTec(), @"\\if(True)\\x"));
        }
    }
}
