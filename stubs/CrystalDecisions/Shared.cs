// Stand-in for the report engine's shared types (parameters, connection info, enums) and its cached-report
// interface. Written from the calls the project makes; the enum names are the ones the project turns into text.
using System;
using System.Collections.Generic;

namespace CrystalDecisions.Shared
{
    /// <summary>
    /// Stored only, nothing here reads these four. FormDisplayStyle therefore leaves the host
    /// form's frame as Windows draws it, unlike the real manager, which draws the form's frame and
    /// caption in the ribbon style.
    /// </summary>
    public enum AreaSectionKind { ReportHeader, PageHeader, GroupHeader, Detail, GroupFooter, PageFooter, ReportFooter }
    public enum ReportObjectKind { FieldObject, TextObject, FieldHeadingObject }
    public enum ParameterType { ReportParameter }

    public interface IParameterField { }

    public abstract class ParameterValue { }

    public class ParameterDiscreteValue : ParameterValue
    {
        public object Value { get; set; }
    }

    public class ParameterValues : List<ParameterValue> { }

    public class ParameterField : IParameterField
    {
        public string Name { get; set; }
        public ParameterValues CurrentValues { get; } = new ParameterValues();
        public string ReportName { get; set; }
        public ParameterType ReportParameterType { get; set; }
    }

    public class ParameterFields : List<ParameterField> { }

    public interface IConnectionInfo
    {
        void SetConnection(string server, string database, bool integratedSecurity);
        void SetLogon(string user, string password);
    }

    // The one data source connection of a report: it keeps what it is given and builds the SQL client's string.
    public class ConnectionInfo : IConnectionInfo
    {
        /// <summary>
        /// Set here only through SetConnection and SetLogon, unlike the real class, whose
        /// properties can also be assigned directly.
        /// </summary>
        public string ServerName { get; private set; }
        public string DatabaseName { get; private set; }
        public bool IntegratedSecurity { get; private set; }
        public string UserID { get; private set; }
        public string Password { get; private set; }

        public void SetConnection(string server, string database, bool integratedSecurity)
        {
            ServerName = server; DatabaseName = database; IntegratedSecurity = integratedSecurity;
        }

        public void SetLogon(string user, string password) { UserID = user; Password = password; }

        internal string ConnectionString()
        {
            var b = new System.Data.SqlClient.SqlConnectionStringBuilder
                { DataSource = ServerName ?? "", InitialCatalog = DatabaseName ?? "", IntegratedSecurity = IntegratedSecurity };
            if (!IntegratedSecurity) { b.UserID = UserID ?? ""; b.Password = Password ?? ""; }
            return b.ConnectionString;
        }
    }

    /// <summary>
    /// Empty here, so none of the real class's export settings exist, such as the format and
    /// destination types.
    /// </summary>
    public class ExportOptions { }
    public class RequestContext { }
}

namespace CrystalDecisions.ReportSource
{
    public interface ICachedReport
    {
        bool IsCacheable { get; set; }
        bool ShareDBLogonInfo { get; set; }
        TimeSpan CacheTimeOut { get; set; }
        CrystalDecisions.CrystalReports.Engine.ReportDocument CreateReport();
        string GetCustomizedCacheKey(CrystalDecisions.Shared.RequestContext request);
    }

    public static class CachedReportConstants
    {
        public static readonly TimeSpan DEFAULT_TIMEOUT = TimeSpan.FromHours(6);
        public const bool DEFAULT_ISCACHEABLE = true;
        public const bool DEFAULT_SHAREDBLOGONINFO = false;
    }
}
