/*
 * Tests expressions inside \\...\\ fields: user-defined function calls with field, variable,
 * string and nested-call arguments, and the if/elsif/else/endif commands with conditions taken
 * from fields, variables and UDFs. Report builds a one-row table aliased sales, a Big variable and
 * the two UDFs Price and IsLarge. TestReport.Run writes each template to a file, runs it and
 * returns the output. The error cases check the exception type and message for unknown functions,
 * wrong argument counts and a misplaced else or elsif.
 */
using System;
using System.Data;
using AldaTec;
using BraviTo;
using BriroZo;
using LanteVel;
using Xunit;

namespace RtfReport.Tests
{
    public class ExpressionTests
    {
        /// <summary>
        /// Every function takes at least one argument; argMax sets the upper bound.
        /// </summary>
        static EkUDF Function(EkUDFList list, string name, ushort argMax, EkUDFOnCalculate calculate)
        {
            EkUDF function = new EkUDF();
            function.FunctionName = name;
            function.ArgMaxCount = argMax;
            function.ArgMinCount = 1;
            function.OnCalculate += calculate;
            list.Functions.Add(function);
            return function;
        }

        static CyleTec Report(bool flag, bool big, decimal amount)
        {
            DataTable table = new DataTable();
            table.Columns.Add("Flag", typeof(bool));
            table.Columns.Add("Amount", typeof(decimal));
            table.Rows.Add(flag, amount);
            CyleTec report = new CyleTec();
            report.ReportData.Add(table, "sales");
            EkReportVariable variable = new EkReportVariable();
            variable.Value = big;
            report.VarList.Add("Big", variable);
            report.UDFList = new EkUDFList();
            // Price formats its first argument with the second as the number of decimals:
            // Price(12.5, 2) gives "12.50" and Price(3, 1) gives "3.0".
            Function(report.UDFList, "Price", 2, (sender, e) => e.Result = Convert.ToDecimal(e.Args[0]).ToString("F" + e.Args[1]));
            // IsLarge is true above 100, so the case with amount 500 takes the udf branch.
            Function(report.UDFList, "IsLarge", 1, (sender, e) => e.Result = Convert.ToDecimal(e.Args[0]) > 100);
            return report;
        }

        [Fact]
        public void UdfInAFieldWritesItsResult()
        {
            CyleTec report = Report(false, false, 12.5m);
            object[] args = null;
            Function(report.UDFList, "Show", 5, (sender, e) => { args = e.Args; e.Result = "{" + e.Args.Length + "}"; });
            // Function names match regardless of case (show finds Show). RTF codes inside a field,
            // such as \b, are kept after its result, and braces in a result come out escaped as \{
            // and \}.
            Assert.Equal(@"12.50\b |\{5\}", TestReport.Run(report, @"\\Price(a:Amount, 2)\b \\|\\show(sales:Amount, Big, 'x y', Price(3, 1), a:Missing)\\"));
            // The arguments arrive as values: the field, the Big variable, the quoted string, the
            // nested call's result, and null for the missing column.
            Assert.Equal(new object[] { 12.5m, false, "x y", "3.0", null }, args);
        }

        [Theory]
        [InlineData(true, false, 0, "flag")]
        [InlineData(false, true, 0, "variable")]
        [InlineData(false, false, 500, "udf")]
        [InlineData(false, false, 0, "none")]
        public void IfElsifElseWritesTheTakenBranch(bool flag, bool big, int amount, string branch)
        {
            // The conditions are tried in order (Flag, then Big, then IsLarge(Amount), then else),
            // and only the taken part is written.
            Assert.Equal(@"Start\par " + branch + @"\par End", TestReport.Run(Report(flag, big, amount),
                @"Start\par \\if(a:Flag)\\\par flag\par \\elsif(Big)\\\par variable\par \\elsif(IsLarge(a:Amount))\\" +
                @"\par udf\par \\else\\\par none\par \\endif\\\par End"));
        }

        [Fact]
        public void NestedIfsInSkippedAndElsifParts()
        {
            CyleTec report = Report(false, true, 0);
            // A false if skips its whole part, nested ifs included, while the braces around the
            // commands stay.
            Assert.Equal(@"{E}", TestReport.Run(report, @"{\\if(False)\\{a\\if(True)\\b\\endif\\c}\\else\\E\\endif\\}"));
            Assert.Equal(@"<y m>", TestReport.Run(report,
                @"<\\if(False)\\x\\elsif(Big)\\y \\if(False)\\n\\elsif(True)\\m\\else\\o\\endif\\\\else\\w\\endif\\>"));
            // Braces opened or closed inside a skipped part are kept, so the groups stay balanced:
            // a false if keeps the { and the }, and a true if drops only the elsif's text.
            Assert.Equal(@"<{}b>", TestReport.Run(report, @"<\\if(False)\\a{\b \\elsif(True)}\\b\\endif\\>"));
            Assert.Equal(@"<{}>", TestReport.Run(report, @"<\\if(False)\\a{\b \\elsif(False)}\\b\\endif\\>"));
            Assert.Equal(@"<a{\b }>", TestReport.Run(report, @"<\\if(True)\\a{\b \\elsif(False)}\\b\\endif\\>"));
            // When the commands stand inside a {\loch } group, the taken text replaces them within
            // the group.
            Assert.Equal(@"\pard\plain{\loch Yes}\par\pard\plain{\loch Next}\par",
                TestReport.Run(report, @"\pard\plain{\loch \\if(True)\\Yes\\else\\No\\endif\\}\par\pard\plain{\loch Next}\par"));
        }

        [Fact]
        public void MisusedFunctionsAndCommandsAreRefused()
        {
            CyleTec report = Report(false, false, 0);
            // The message repeats the call as it was written.
            Assert.Equal("Function not found: Nope(1)", Assert.Throws<EIllegalFunctionUse>(() => TestReport.Run(report, @"\\Nope(1)\\")).Message);
            Assert.Throws<EIllegalFunctionUse>(() => TestReport.Run(report, @"\\Price(1, 2, 3)\\"));
            // IF takes exactly one argument.
            Assert.Throws<EIllegalFunctionUse>(() => TestReport.Run(report, @"\\if(a:Flag, Big)\\x\\endif\\"));
            Assert.Equal("Error: \"else\" must be after \"if\": else", Assert.Throws<EIllegalIFUse>(() => TestReport.Run(report, @"\\else\\")).Message);
            // An elsif after else is refused, and the message spells it elseif.
            Assert.Equal("Error: \"elseif\" is not expected: elsif(Big)",
                Assert.Throws<EIllegalIFUse>(() => TestReport.Run(report, @"\\if(Big)\\\\else\\\\elsif(Big)\\\\endif\\")).Message);
        }
    }
}
