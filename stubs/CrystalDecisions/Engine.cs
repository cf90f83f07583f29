// Stand-in for the outside report engine (namespace CrystalDecisions.CrystalReports.Engine), written from the
// manager's calls. It renders nothing graphically: a report keeps its sections, text objects (with the text the
// code sets), subreports, parameter values and data source in memory, and Export/ExportToDisk/ExportToStream/
// PrintToPrinter write them out as plain text (UTF-8, whatever the format asks for):
//   [Report <Name>]
//   [Section <Name>]                        then  <TextObjectName>=<Text>  per text object
//   [Section <Section>/<Subreport>/<Name>]  sections of a subreport placed in <Section>
//   [Parameters]                            then  <ParameterName>=<Value>  one line per current value
//   [Data <TableName>]                      then  a tab-separated header line and one line per row
// Values: \ CR LF TAB are written as \\ \r \n \t; other values with the invariant culture (true -> True).
// Report classes (e.g. a designed report deriving from ReportClass) declare their layout with AddSection,
// AddSubreport and AddParameterFields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Text;
using CrystalDecisions.Shared;

namespace CrystalDecisions.CrystalReports.Engine
{
    public enum ReportObjectKind { TextObject, SubreportObject }

    public abstract class ReportObject
    {
        public string Name { get; internal set; }
        public abstract ReportObjectKind Kind { get; }
    }

    public class TextObject : ReportObject
    {
        public override ReportObjectKind Kind { get { return ReportObjectKind.TextObject; } }
        public string Text { get; set; } = string.Empty;
    }

    public class SubreportObject : ReportObject
    {
        internal ReportDocument Subreport;
        public override ReportObjectKind Kind { get { return ReportObjectKind.SubreportObject; } }
        public string SubreportName { get { return Subreport.Name; } }
        /// <summary>The subreport placed here; <paramref name="subreportName"/> must be its name.</summary>
        public ReportDocument OpenSubreport(string subreportName)
        {
            if (subreportName != Subreport.Name) throw new ArgumentException("Invalid subreport name: " + subreportName, "subreportName");
            return Subreport;
        }
    }

    /// <summary>Named collection (report objects, sections); an unknown name is an error.</summary>
    public class NamedCollection<T> : IEnumerable<T> where T : class
    {
        internal readonly List<T> List = new List<T>();
        private readonly Func<T, string> name;
        internal NamedCollection(Func<T, string> name) { this.name = name; }
        public int Count { get { return List.Count; } }
        public T this[int index] { get { return List[index]; } }
        public T this[string key]
        {
            get
            {
                foreach (T item in List) if (name(item) == key) return item;
                throw new ArgumentException("Invalid name: " + key, "key");
            }
        }
        public IEnumerator<T> GetEnumerator() { return List.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return List.GetEnumerator(); }
    }

    public class ReportObjects : NamedCollection<ReportObject>
    {
        internal ReportObjects() : base(o => o.Name) { }
    }

    public class Sections : NamedCollection<Section>
    {
        internal Sections() : base(s => s.Name) { }
    }

    public class Section
    {
        internal Section(string name) { Name = name; ReportObjects = new ReportObjects(); }
        public string Name { get; private set; }
        public ReportObjects ReportObjects { get; private set; }
    }

    public class ReportDefinition
    {
        internal ReportDefinition() { Sections = new Sections(); }
        public Sections Sections { get; private set; }
        /// <summary>All report objects of all sections.</summary>
        public ReportObjects ReportObjects
        {
            get
            {
                ReportObjects all = new ReportObjects();
                foreach (Section s in Sections) all.List.AddRange(s.ReportObjects);
                return all;
            }
        }
    }

    public class PrintOptions
    {
        /// <summary>Printer for PrintToPrinter; empty = the default printer.</summary>
        public string PrinterName { get; set; } = string.Empty;
    }

    /// <summary>A report: layout, text objects, parameter values and data kept in memory, written out as plain text.</summary>
    public class ReportDocument : Component
    {
        private object dataSource;

        public ReportDocument()
        {
            Name = GetType().Name;
            ReportDefinition = new ReportDefinition();
            ParameterFields = new ParameterFields();
            ExportOptions = new ExportOptions();
            PrintOptions = new PrintOptions();
        }

        public string Name { get; protected set; }
        public bool IsSubreport { get; private set; }
        public ReportDefinition ReportDefinition { get; private set; }
        public ParameterFields ParameterFields { get; private set; }
        public ExportOptions ExportOptions { get; private set; }
        public PrintOptions PrintOptions { get; private set; }

        // ---- layout, for report classes ----
        /// <summary>Adds a section holding text objects with the given space-separated names.</summary>
        protected Section AddSection(string name, string textObjectNames)
        {
            return AddSection(this, name, textObjectNames);
        }

        private static Section AddSection(ReportDocument rpt, string name, string textObjectNames)
        {
            Section s = new Section(name);
            foreach (string n in (textObjectNames ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                s.ReportObjects.List.Add(new TextObject { Name = n });
            rpt.ReportDefinition.Sections.List.Add(s);
            return s;
        }

        /// <summary>Places a subreport named <paramref name="name"/> in a section; it gets one section with the given text objects.</summary>
        protected ReportDocument AddSubreport(Section section, string name, string sectionName, string textObjectNames)
        {
            ReportDocument sub = new ReportDocument { Name = name, IsSubreport = true };
            AddSection(sub, sectionName, textObjectNames);
            section.ReportObjects.List.Add(new SubreportObject { Name = name, Subreport = sub });
            return sub;
        }

        /// <summary>Declares parameter fields with the given space-separated names.</summary>
        protected void AddParameterFields(string names)
        {
            foreach (string n in names.Split(new[] { ' ', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                ParameterFields.Add(new ParameterField(n));
        }

        // ---- filling ----
        /// <summary>The subreport of that name placed in any section.</summary>
        public ReportDocument OpenSubreport(string subreportName)
        {
            foreach (Section s in ReportDefinition.Sections)
                foreach (ReportObject o in s.ReportObjects)
                    if (o is SubreportObject && o.Name == subreportName) return ((SubreportObject)o).Subreport;
            throw new ArgumentException("Invalid subreport name: " + subreportName, "subreportName");
        }

        /// <summary>Replaces the current values of a parameter field with one value.</summary>
        public void SetParameterValue(string name, object value)
        {
            ParameterValues v = ParameterFields[name].CurrentValues;
            v.Clear();
            v.AddValue(value);
        }

        /// <summary>The report's data: a DataSet (all its tables), a DataTable or any IEnumerable (one row per item).</summary>
        public void SetDataSource(object dataSource)
        {
            if (!(dataSource is DataSet || dataSource is DataTable || dataSource is IEnumerable) || dataSource is string)
                throw new ArgumentException("Unsupported data source", "dataSource");
            this.dataSource = dataSource;
        }

        public void Close() { dataSource = null; }

        // ---- output ----
        public void Export() { Export(ExportOptions); }

        public void Export(ExportOptions options)
        {
            DiskFileDestinationOptions d = options.ExportDestinationOptions as DiskFileDestinationOptions;
            if (options.ExportDestinationType != ExportDestinationType.DiskFile || d == null || string.IsNullOrEmpty(d.DiskFileName))
                throw new InvalidOperationException("Export needs a disk file destination.");
            ExportToDisk(options.ExportFormatType, d.DiskFileName);
        }

        public void ExportToDisk(ExportFormatType formatType, string fileName)
        {
            File.WriteAllText(fileName, ToText(), new UTF8Encoding(false));
        }

        public Stream ExportToStream(ExportFormatType formatType)
        {
            return new MemoryStream(new UTF8Encoding(false).GetBytes(ToText()));
        }

        /// <summary>Prints the plain text (pages startPageN..endPageN, both 0 = all) on PrintOptions.PrinterName.</summary>
        public void PrintToPrinter(int nCopies, bool collated, int startPageN, int endPageN)
        {
            string[] lines = ToText().Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            using (PrintDocument doc = new PrintDocument())
            using (Font font = new Font(FontFamily.GenericMonospace, 9f))
            {
                doc.DocumentName = Name;
                if (!string.IsNullOrEmpty(PrintOptions.PrinterName)) doc.PrinterSettings.PrinterName = PrintOptions.PrinterName;
                doc.PrinterSettings.Copies = (short)Math.Max(1, nCopies);
                doc.PrinterSettings.Collate = collated;
                int next = -1, page = 0;
                doc.PrintPage += (s, e) =>
                {
                    float h = font.GetHeight(e.Graphics);
                    int perPage = Math.Max(1, (int)(e.MarginBounds.Height / h));
                    if (next < 0) { page = Math.Max(1, startPageN); next = (page - 1) * perPage; }
                    for (int i = 0; i < perPage && next < lines.Length; i++, next++)
                        e.Graphics.DrawString(lines[next], font, Brushes.Black, e.MarginBounds.Left, e.MarginBounds.Top + i * h);
                    e.HasMorePages = next < lines.Length && (endPageN <= 0 || page < endPageN);
                    page++;
                };
                doc.Print();
            }
        }

        /// <summary>The plain-text form that export and print write (see the top of this file).</summary>
        public string ToText()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("[Report ").Append(Name).AppendLine("]");
            WriteSections(sb, "");
            sb.AppendLine("[Parameters]");
            foreach (ParameterField f in ParameterFields)
                foreach (ParameterValue v in f.CurrentValues)
                    sb.Append(f.Name).Append('=').AppendLine(Escape(v.Value));
            if (dataSource is DataSet)
                foreach (DataTable t in ((DataSet)dataSource).Tables) WriteTable(sb, t);
            else if (dataSource is DataTable)
                WriteTable(sb, (DataTable)dataSource);
            else if (dataSource != null)
            {
                sb.AppendLine("[Data]");
                foreach (object o in (IEnumerable)dataSource) sb.AppendLine(Escape(o));
            }
            return sb.ToString();
        }

        private void WriteSections(StringBuilder sb, string prefix)
        {
            foreach (Section s in ReportDefinition.Sections)
            {
                sb.Append("[Section ").Append(prefix).Append(s.Name).AppendLine("]");
                foreach (ReportObject o in s.ReportObjects)
                    if (o is TextObject) sb.Append(o.Name).Append('=').AppendLine(Escape(((TextObject)o).Text));
                foreach (ReportObject o in s.ReportObjects)
                    if (o is SubreportObject) ((SubreportObject)o).Subreport.WriteSections(sb, prefix + s.Name + "/" + o.Name + "/");
            }
        }

        private static void WriteTable(StringBuilder sb, DataTable t)
        {
            sb.Append("[Data ").Append(t.TableName).AppendLine("]");
            List<string> cells = new List<string>();
            foreach (DataColumn c in t.Columns) cells.Add(Escape(c.ColumnName));
            sb.AppendLine(string.Join("\t", cells));
            foreach (DataRow r in t.Rows)
            {
                if (r.RowState == DataRowState.Deleted) continue;
                cells.Clear();
                foreach (object v in r.ItemArray) cells.Add(Escape(v));
                sb.AppendLine(string.Join("\t", cells));
            }
        }

        private static string Escape(object value)
        {
            string s = value == null || value is DBNull ? string.Empty : Convert.ToString(value, CultureInfo.InvariantCulture);
            return s.Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n").Replace("\t", "\\t");
        }
    }

    /// <summary>Base of designed report classes.</summary>
    public class ReportClass : ReportDocument { }
}
