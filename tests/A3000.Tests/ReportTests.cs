/*
 * Creates a manager form without showing it, fills the text boxes that the report texts draw on,
 * and runs the form's private SetReportText and then SetReportParameterFields on one new
 * RptEccsNodes report. The report is exported to a temporary file, whose "[block]" sections
 * ReadBlocks splits apart. The test then checks that captions sharing a field name keep their own
 * text in each section, and that the parameter values are built from the filled boxes. The culture
 * is switched to de-DE for the German captions; the finally block restores it and deletes the
 * file.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using A3000.Manager;
using CrystalDecisions.Shared;
using Xunit;

namespace A3000.Tests
{
    // The report "ECCs and nodes" filled by the manager's own SetReportText / SetReportParameterFields, then exported.
    public class ReportTests
    {
        /// <summary>
        /// Reads a private instance field of the form by name and casts it to Control.
        /// </summary>
        private static Control Field(object form, string name)
        {
            return (Control)typeof(Manager.Manager).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        // Reads the exported plain text back into "[block]" -> lines.
        private static Dictionary<string, List<string>> ReadBlocks(string file)
        {
            // A line starting with "[" opens a new block keyed by that whole line, and each
            // following line is added to the latest block.
            var blocks = new Dictionary<string, List<string>>();
            List<string> cur = null;
            foreach (string line in File.ReadAllLines(file))
                if (line.StartsWith("[")) blocks[line] = cur = new List<string>();
                else cur.Add(line);
            return blocks;
        }

        [Fact]
        public void ManagerFillsReport_ExportGivesTextsAndParametersBack()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");   // German captions
            string file = Path.GetTempFileName();
            try
            {
                // The form is disposed after the export; only the report object in args is used
                // afterwards.
                using (Manager.Manager form = new Manager.Manager())
                {
                    Field(form, "tbProjectProObj").Text = "Project X";
                    ((CheckBox)Field(form, "chbReportKopf")).Checked = true;
                    Field(form, "tbReportCompanyName").Text = "Firm";
                    // An empty street becomes the empty part between two separators in the short
                    // address and an empty line in the long one.
                    Field(form, "tbReportCompanyStreet").Text = "";
                    Field(form, "tbReportCompanyLocation").Text = "Town";
                    // The same array goes to both methods, so both work on the one report instance
                    // that is then exported.
                    object[] args = { (RptEccsNodes)new CachedRptEccsNodes().CreateReport() };
                    foreach (string step in new[] { "SetReportText", "SetReportParameterFields" })
                        typeof(Manager.Manager).GetMethod(step, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, args);
                    ((RptEccsNodes)args[0]).ExportToDisk(ExportFormatType.PortableDocFormat, file);
                }
                var blocks = ReadBlocks(file);
                // Text12 exists in GroupHeaderSection2 and in the statistics subreport: each keeps its own caption.
                Assert.Contains("Text12=Reichweite A [cm]", blocks["[Section GroupHeaderSection2]"]);
                Assert.Contains("Text12=Name", blocks["[Section GroupFooterSection2/Statistik Armaturen/DetailSection1]"]);
                Assert.Contains("Text13=ID modifiziert [j/n]", blocks["[Section GroupHeaderSection2]"]);
                List<string> p = blocks["[Parameters]"];
                // The report expects exactly 69 parameter lines; adding or dropping a parameter
                // changes this count.
                Assert.Equal(69, p.Count);
                Assert.Contains("REPORT-Page-Cover=True", p);
                Assert.Contains("PROJECT-Project-Name=Project X", p);
                // The short address joins name, street and location with " - ": "Firm", "" and
                // "Town" give "Firm -  - Town".
                Assert.Contains("COMPANY-Address-Short=Firm -  - Town", p);
                Assert.Contains(@"COMPANY-Address-Long=Firm\r\n\r\nTown\r\n\r\n\r\n\r\n\r\n", p);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
                File.Delete(file);
            }
        }
    }
}
