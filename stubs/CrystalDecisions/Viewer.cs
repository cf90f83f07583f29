// Stand-in for the outside report engine's viewer control (namespace CrystalDecisions.Windows.Forms): shows the
// plain-text form of its ReportSource (a ReportDocument, or an ICachedReport whose CreateReport() is used) in a
// read-only text box, and prints or exports it through the ReportDocument.
using System;
using System.Drawing;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.ReportSource;
using CrystalDecisions.Shared;

namespace CrystalDecisions.Windows.Forms
{
    public class CrystalReportViewer : Control
    {
        private readonly TextBox box = new TextBox { Multiline = true, ReadOnly = true, WordWrap = false, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericMonospace, 9f) };
        private object source;
        private ReportDocument document;

        public CrystalReportViewer() { Controls.Add(box); Size = new Size(400, 300); }

        /// <summary>A ReportDocument or an ICachedReport; setting it shows the report.</summary>
        public object ReportSource
        {
            get { return source; }
            set
            {
                source = value;
                document = value as ReportDocument ?? (value is ICachedReport ? ((ICachedReport)value).CreateReport() : null);
                RefreshReport();
            }
        }

        /// <summary>Shows the report's current content again.</summary>
        public void RefreshReport()
        {
            box.Text = document == null ? string.Empty : document.ToText().Replace(Environment.NewLine, "\n").Replace("\n", "\r\n");
        }

        public void PrintReport()
        {
            if (document != null) document.PrintToPrinter(1, false, 0, 0);
        }

        /// <summary>Asks for a file name and exports the report as text.</summary>
        public void ExportReport()
        {
            if (document == null) return;
            using (SaveFileDialog dlg = new SaveFileDialog { Filter = "Text (*.txt)|*.txt", FileName = document.Name + ".txt" })
                if (dlg.ShowDialog(this) == DialogResult.OK) document.ExportToDisk(ExportFormatType.Text, dlg.FileName);
        }
    }
}
