using System.IO;
using LanteVel;

namespace RtfReport.Tests
{
    /// <summary>
    /// Runs a template given as text through a report, and returns what it wrote.
    /// </summary>
    static class TestReport
    {
        public static string Run(CyleTec report, string template)
        {
            string dir = Path.Combine(Path.GetTempPath(), "RtfReport.Tests");
            Directory.CreateDirectory(dir);
            report.InFile = Path.Combine(dir, Path.GetRandomFileName());
            report.OutFile = report.InFile + ".out";
            File.WriteAllText(report.InFile, template);
            report.Execute();
            return File.ReadAllText(report.OutFile);
        }
    }
}
