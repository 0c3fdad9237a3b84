// Fills a DataTable, runs the template that ships beside this program, and writes the RTF file.
using System;
using System.Data;
using AldaTec;
using LanteVel;

class Program
{
    static void Main(string[] args)
    {
        DataTable customer = new DataTable("Customer");
        customer.Columns.Add("Name", typeof(string));
        customer.Columns.Add("City", typeof(string));
        customer.Columns.Add("Account No", typeof(int));
        customer.Rows.Add("Ann Smith", "Zürich", 1042);

        CyleTec report = new CyleTec();
        report.ReportData.Add(customer, "cust");
        EkReportVariable title = new EkReportVariable();
        title.Value = "Customer card";
        report.VarList.Add("Title", title);
        report.InFile = AppDomain.CurrentDomain.BaseDirectory + "template.rtf";
        report.OutFile = args.Length > 0 ? args[0] : "report.rtf";
        report.Execute();
        Console.WriteLine("Wrote " + report.OutFile);
    }
}
