// Fills a DataTable, runs the template that ships beside this program, and writes the RTF file.
using System;
using System.Data;
using AldaTec;
using BriroZo;
using LanteVel;

/// <summary>
/// Builds two tables, one function and one variable, hands them to a CyleTec report, and runs it on
/// the template beside the executable.
/// </summary>
class Program
{
    static void Main(string[] args)
    {
        DataTable customer = new DataTable("Customer");
        customer.Columns.Add("Name", typeof(string));
        customer.Columns.Add("City", typeof(string));
        customer.Columns.Add("Account No", typeof(int));
        customer.Rows.Add("Ann Smith", "Zürich", 1042);

        DataTable lines = new DataTable("Lines");
        lines.Columns.Add("Item", typeof(string));
        lines.Columns.Add("Qty", typeof(int));
        lines.Columns.Add("Price", typeof(decimal));
        lines.Columns.Add("Urgent", typeof(bool));
        lines.Rows.Add("Paper", 4, 2.50m, false);
        lines.Rows.Add("Toner", 1, 39.90m, true);
        lines.Rows.Add("Stapler", 2, 7.25m, false);

        // LineTotal(qty, price) multiplies its two arguments.
        EkUDF lineTotal = new EkUDF();
        lineTotal.FunctionName = "LineTotal";
        // Both bounds are 2, so LineTotal takes exactly two arguments.
        lineTotal.ArgMaxCount = 2;
        lineTotal.ArgMinCount = 2;
        // Convert.ToDecimal accepts the int Qty and the decimal Price cells alike; for example,
        // arguments 4 and 2.50 give 10.00.
        lineTotal.OnCalculate += (sender, e) => e.Result = Convert.ToDecimal(e.Args[0]) * Convert.ToDecimal(e.Args[1]);

        CyleTec report = new CyleTec();
        // The string is the alias by which the template names this table's fields.
        report.ReportData.Add(customer, "cust");
        report.ReportData.Add(lines, "lines");
        // A new list is assigned before any function is added to it.
        report.UDFList = new EkUDFList();
        report.UDFList.Functions.Add(lineTotal);
        EkReportVariable title = new EkReportVariable();
        title.Value = "Order";
        report.VarList.Add("Title", title);
        // BaseDirectory ends with a separator, so plain concatenation points to template.rtf next
        // to the executable.
        report.InFile = AppDomain.CurrentDomain.BaseDirectory + "template.rtf";
        // The first command-line argument, if there is one, names the output; otherwise it is
        // report.rtf in the working directory.
        report.OutFile = args.Length > 0 ? args[0] : "report.rtf";
        // Execute reads InFile and writes OutFile, so both are set before the call.
        report.Execute();
        Console.WriteLine("Wrote " + report.OutFile);
    }
}
