// Stand-in for the report application server's client document and controllers: a report's command table
// (the SQL it runs) is read and swapped here, for the report itself or for one of its subreports by name.
using System;
using System.Collections.Generic;
using System.Linq;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.ReportAppServer.Controllers;
using CrystalDecisions.ReportAppServer.DataDefModel;

namespace CrystalDecisions.ReportAppServer.DataDefModel
{
    public class CommandTable
    {
        public string CommandText { get; set; }
        public object Clone(bool deep) { return new CommandTable { CommandText = CommandText }; }
    }

    public class Tables : List<CommandTable> { }

    public class Database
    {
        /// <summary>
        /// Every report here starts with one command table whose CommandText is empty, whatever the
        /// layout file holds. The real engine reads the tables from the report itself.
        /// </summary>
        public Tables Tables { get; } = new Tables { new CommandTable() };
    }
}

namespace CrystalDecisions.ReportAppServer.Controllers
{
    public class DataDefController
    {
        public Database Database { get; } = new Database();
    }

    public class DatabaseController
    {
        private readonly Database database;
        internal DatabaseController(Database database) { this.database = database; }

        public void SetTableLocationEx(object curTable, object newTable)
        {
            int i = database.Tables.IndexOf(curTable as CommandTable);
            if (i < 0 || !(newTable is CommandTable))
                throw new ArgumentException("The table is not in this report");
            database.Tables[i] = (CommandTable)newTable;
        }
    }

    public class SubreportController
    {
        private readonly ReportDocument report;
        internal SubreportController(ReportDocument report) { this.report = report; }

        public ClientDoc.ReportClientDocument GetSubreport(string name)
        {
            var sub = report.Subreports.FirstOrDefault(s => s.Name == name);
            if (sub == null)
                throw new ArgumentException(string.Format("Report '{0}' has no subreport '{1}'", report.Name, name));
            return sub.ReportClientDocument;
        }
    }
}

namespace CrystalDecisions.ReportAppServer.ClientDoc
{
    public class ReportClientDocument
    {
        public DataDefController DataDefController { get; } = new DataDefController();
        public DatabaseController DatabaseController { get; }
        public SubreportController SubreportController { get; }

        internal ReportClientDocument(ReportDocument report)
        {
            DatabaseController = new DatabaseController(DataDefController.Database);
            SubreportController = new SubreportController(report);
        }

        internal string CommandText
        {
            get { var t = DataDefController.Database.Tables; return t.Count == 1 ? t[0].CommandText : null; }
        }
    }
}
