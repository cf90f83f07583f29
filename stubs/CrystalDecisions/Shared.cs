// Stand-in for the outside report engine (namespace CrystalDecisions.Shared), written from the manager's calls:
// parameter fields with their current values (ParameterFields["name"].CurrentValues.AddValue(v)), export options,
// RequestContext, ExportOptions. Keeps everything in memory; see ReportDocument for the plain-text output.
using System;
using System.Collections;
using System.Collections.Generic;

namespace CrystalDecisions.Shared
{
    /// <summary>Output formats; this stand-in writes plain text for every format.</summary>
    public enum ExportFormatType { Text, PortableDocFormat, RichText, WordForWindows, Excel, CharacterSeparatedValues }

    public enum ExportDestinationType { NoDestination, DiskFile }

    public class DiskFileDestinationOptions
    {
        public string DiskFileName { get; set; }
    }

    /// <summary>Where and how ReportDocument.Export() writes the report.</summary>
    public class ExportOptions
    {
        public ExportFormatType ExportFormatType { get; set; }
        public ExportDestinationType ExportDestinationType { get; set; }
        /// <summary>A DiskFileDestinationOptions for ExportDestinationType.DiskFile.</summary>
        public object ExportDestinationOptions { get; set; }
    }

    /// <summary>The request a cached report is asked for (no members are read).</summary>
    public class RequestContext { }

    public abstract class ParameterValue
    {
        public abstract object Value { get; }
    }

    public class ParameterDiscreteValue : ParameterValue
    {
        private object value;
        public ParameterDiscreteValue() { }
        public ParameterDiscreteValue(object value) { this.value = value; }
        public override object Value { get { return value; } }
        public void SetValue(object v) { value = v; }
    }

    /// <summary>The values of one parameter field, in the order they were added.</summary>
    public class ParameterValues : IEnumerable<ParameterValue>
    {
        private readonly List<ParameterValue> list = new List<ParameterValue>();
        public int Count { get { return list.Count; } }
        public ParameterValue this[int index] { get { return list[index]; } }
        public void Add(ParameterValue value) { list.Add(value); }
        public void AddValue(object value) { list.Add(new ParameterDiscreteValue(value)); }
        public void Clear() { list.Clear(); }
        public IEnumerator<ParameterValue> GetEnumerator() { return list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return list.GetEnumerator(); }
    }

    public class ParameterField
    {
        public ParameterField() { CurrentValues = new ParameterValues(); }
        public ParameterField(string name) : this() { Name = name; }
        public string Name { get; set; }
        public ParameterValues CurrentValues { get; set; }
    }

    /// <summary>The parameter fields a report declares; an unknown name is an error.</summary>
    public class ParameterFields : IEnumerable<ParameterField>
    {
        private readonly List<ParameterField> list = new List<ParameterField>();
        public int Count { get { return list.Count; } }
        public ParameterField this[int index] { get { return list[index]; } }

        public ParameterField this[string name]
        {
            get
            {
                foreach (ParameterField f in list)
                    if (f.Name == name) return f;
                throw new ArgumentException("Invalid parameter field name: " + name, "name");
            }
        }

        public void Add(ParameterField field) { list.Add(field); }
        public IEnumerator<ParameterField> GetEnumerator() { return list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return list.GetEnumerator(); }
    }
}
