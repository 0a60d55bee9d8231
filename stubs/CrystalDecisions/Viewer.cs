// Stand-in for the report viewer control: a page view holding a tab with the report's parameter values above a
// grid of the rows its command SQL returns, drawn when it is given its parameters and when it loads. The viewer
// switches it is given are kept.
using System;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace CrystalDecisions.Windows.Forms
{
    public enum ToolPanelViewType { None, GroupTree }
    public enum SelectionMode { None, Click }

    public class CrystalReportViewer : UserControl
    {
        private readonly PageView pageView = new PageView { Dock = DockStyle.Fill };
        private object reportSource;
        private ParameterFields parameterFieldInfo;

        public CrystalReportViewer() { Controls.Add(pageView); }

        public object ReportSource
        {
            get { return reportSource; }
            set { reportSource = value; if (Created) ShowReport(); }
        }

        public ParameterFields ParameterFieldInfo
        {
            get { return parameterFieldInfo; }
            set { parameterFieldInfo = value; ShowReport(); }
        }

        /// <summary>
        /// Only stored: nothing here reads them. No toolbar, group tree, logo or close button
        /// appears, and no selection formula filters the grid, while in the real viewer these
        /// switches change its toolbar, side panel and shown records.
        /// </summary>
        public int ActiveViewIndex { get; set; }
        public string SelectionFormula { get; set; }
        public string ViewTimeSelectionFormula { get; set; }
        public bool ShowGroupTreeButton { get; set; }
        public bool ShowCloseButton { get; set; }
        public bool EnableDrillDown { get; set; }
        public bool ShowRefreshButton { get; set; }
        public bool ShowLogo { get; set; }
        public ToolPanelViewType ToolPanelView { get; set; }
        public int ToolPanelWidth { get; set; }
        public SelectionMode SelectionMode { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            ShowReport();
        }

        private void ShowReport()
        {
            var report = reportSource as ReportDocument;
            if (report == null)
            {
                pageView.Show(new string[0], null);
                return;
            }
            try
            {
                pageView.Show(report.ParameterLines(parameterFieldInfo), report.GetRows());
            }
            catch (Exception ex)
            {
                pageView.Show(new[] { ex.Message }, null);
            }
        }
    }

    public class PageView : Control
    {
        private readonly TextBox parameters = new TextBox { Dock = DockStyle.Top, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };
        private readonly DataGridView grid = new DataGridView
            { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false };

        public PageView()
        {
            var tabs = new TabControl { Dock = DockStyle.Fill };
            var page = new TabPage("Main Report");
            page.Controls.Add(grid);
            page.Controls.Add(parameters);
            tabs.TabPages.Add(page);
            Controls.Add(tabs);
        }

        internal void Show(System.Collections.Generic.IList<string> parameterLines, System.Data.DataTable rows)
        {
            parameters.Lines = new System.Collections.Generic.List<string>(parameterLines).ToArray();
            parameters.Height = Math.Max(1, parameterLines.Count) * (parameters.Font.Height + 2) + 6;
            grid.DataSource = rows;
        }
    }
}
