// Stand-in for the report engine's document model. Load takes a layout file by its name and reads nothing from it:
// a report has the areas, sections and objects it is given, one data source connection and one command table. It
// keeps the parameters and the data source it is handed, runs its command SQL through its connection (SQL client),
// and prints the result.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using CrystalDecisions.Shared;
using CrystalDecisions.ReportAppServer.ClientDoc;

namespace CrystalDecisions.CrystalReports.Engine
{
    public class ReportDocument : Component
    {
        private string fileName;
        private DataTable dataSource;
        private ReportClientDocument clientDocument;

        public virtual string ResourceName { get; set; }
        public virtual bool NewGenerator { get; set; }
        public virtual string FullResourceName { get; set; }

        public ReportDefinition ReportDefinition { get; } = new ReportDefinition();
        public DataDefinition DataDefinition { get; } = new DataDefinition();
        public SummaryInfo SummaryInfo { get; } = new SummaryInfo();
        public Subreports Subreports { get; } = new Subreports();
        public DataSourceConnections DataSourceConnections { get; } = new DataSourceConnections { new ConnectionInfo() };
        public bool IsSubreport { get; internal set; }

        public string Name
        {
            get { return fileName != null ? Path.GetFileName(fileName) : ResourceName ?? GetType().Name; }
        }

        public ReportClientDocument ReportClientDocument
        {
            get { return clientDocument ?? (clientDocument = new ReportClientDocument(this)); }
        }

        public void Load(string filename)
        {
            if (!File.Exists(filename))
                throw new FileNotFoundException("Report file not found", filename);
            fileName = filename;
        }

        public void SetDataSource(DataTable table) { dataSource = table; }

        public void SetParameterValue(string name, object value)
        {
            var p = DataDefinition.ParameterFields.FirstOrDefault(f => f.Name == name);
            if (p == null)
                DataDefinition.ParameterFields.Add(p = new ParameterFieldDefinition(name));
            p.Value = value;
        }

        public void Close()
        {
            dataSource = null;
            clientDocument = null;
        }

        // The rows the report shows: its command SQL run through its connection, else the data source it was given.
        internal DataTable GetRows()
        {
            string sql = ReportClientDocument.CommandText;
            if (string.IsNullOrEmpty(sql))
                return dataSource ?? new DataTable();
            var table = new DataTable();
            using (var conn = new SqlConnection(((ConnectionInfo)DataSourceConnections[0]).ConnectionString()))
            using (var adapter = new SqlDataAdapter(sql, conn))
                adapter.Fill(table);
            return table;
        }

        // "Name: value" for the given parameters, then for the ones set on the document itself.
        internal List<string> ParameterLines(ParameterFields given)
        {
            var lines = new List<string>();
            foreach (var p in given ?? new ParameterFields())
                lines.Add(p.Name + ": " + string.Join(", ", p.CurrentValues.OfType<ParameterDiscreteValue>().Select(v => Convert.ToString(v.Value))));
            foreach (var p in DataDefinition.ParameterFields.Where(d => given == null || given.All(g => g.Name != d.Name)))
                lines.Add(p.Name + ": " + Convert.ToString(p.Value));
            return lines;
        }

        /// <summary>
        /// This prints plain monospace text, not the report's formatted pages as the real engine
        /// does. The text is the parameter lines, a blank line, a tab-separated header and one
        /// tab-separated line per row, and reformatPageSettings is ignored.
        /// </summary>
        public void PrintToPrinter(PrinterSettings printerSettings, PageSettings pageSettings, bool reformatPageSettings)
        {
            var lines = ParameterLines(null);
            DataTable rows = GetRows();
            lines.Add("");
            lines.Add(string.Join("\t", rows.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
            lines.AddRange(rows.Rows.Cast<DataRow>().Select(r => string.Join("\t", r.ItemArray.Select(Convert.ToString))));

            using (var doc = new PrintDocument { PrinterSettings = printerSettings, DefaultPageSettings = pageSettings })
            using (var font = new Font(FontFamily.GenericMonospace, 9f))
            {
                int next = 0;
                doc.PrintPage += (s, e) =>
                {
                    float y = e.MarginBounds.Top, h = font.GetHeight(e.Graphics);
                    do
                    {
                        e.Graphics.DrawString(lines[next++], font, Brushes.Black, e.MarginBounds.Left, y);
                        y += h;
                    } while (next < lines.Count && y + h <= e.MarginBounds.Bottom);
                    e.HasMorePages = next < lines.Count;
                };
                doc.Print();
            }
        }
    }

    // A compiled report class (named by its ResourceName); with no layout file it has only the connection and command table.
    public class ReportClass : ReportDocument
    {
    }

    public class ReportDefinition
    {
        public Areas Areas { get; } = new Areas();
        public Sections Sections
        {
            get { var all = new Sections(); all.AddRange(Areas.SelectMany(a => a.Sections)); return all; }
        }
    }

    public class Areas : List<Area> { }
    public class Sections : List<Section> { }
    public class ReportObjects : List<ReportObject> { }
    public class DataSourceConnections : List<IConnectionInfo> { }
    public class ParameterFieldDefinitions : List<ParameterFieldDefinition> { }

    public class Subreports : Collection<ReportDocument>
    {
        protected override void InsertItem(int index, ReportDocument item)
        {
            item.IsSubreport = true;
            base.InsertItem(index, item);
        }
    }

    public class Area
    {
        public Area(AreaSectionKind kind) { Kind = kind; }
        public AreaSectionKind Kind { get; }
        public Sections Sections { get; } = new Sections();
    }

    public class Section
    {
        public Section(string name) { Name = name; }
        public string Name { get; }
        public ReportObjects ReportObjects { get; } = new ReportObjects();
        public SectionFormat SectionFormat { get; } = new SectionFormat();
    }

    public class SectionFormat
    {
        public bool EnableNewPageAfter { get; set; }
        public bool EnableResetPageNumberAfter { get; set; }
    }

    public abstract class ReportObject
    {
        public abstract ReportObjectKind Kind { get; }
        public Font Font { get; private set; }
        public Color Color { get; set; }
        public void ApplyFont(Font font) { Font = font; }
    }

    public class FieldObject : ReportObject
    {
        public FieldObject(string name) { Name = name; }
        public string Name { get; }
        public override ReportObjectKind Kind { get { return ReportObjectKind.FieldObject; } }
    }

    public class TextObject : ReportObject
    {
        public TextObject(string text) { Text = text; }
        public string Text { get; }
        public override ReportObjectKind Kind { get { return ReportObjectKind.TextObject; } }
    }

    public class DataDefinition
    {
        public ParameterFieldDefinitions ParameterFields { get; } = new ParameterFieldDefinitions();
    }

    public class ParameterFieldDefinition : IParameterField
    {
        internal ParameterFieldDefinition(string name) { Name = name; }
        public string Name { get; }
        public object Value { get; internal set; }
    }

    public class SummaryInfo
    {
        public string ReportComments { get; set; }
    }
}
