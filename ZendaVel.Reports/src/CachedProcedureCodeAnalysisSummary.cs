/*
 * Designer component that hands out ProcedureCodeAnalysisSummary reports through ICachedReport.
 * The host gets a new report from CreateReport and reads fixed caching answers from the other
 * members: null for the customized key, the shared default timeout, always cacheable, and no
 * shared logon info. Setters accept values but store nothing.
 */
namespace ZendaVel.Reports
{
    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.ReportSource;
    using CrystalDecisions.Shared;
    using System;
    using System.ComponentModel;
    using System.Drawing;

    [ToolboxBitmap(typeof(CrystalDecisions.Shared.ExportOptions), "report.bmp")]
    public class CachedProcedureCodeAnalysisSummary : Component, ICachedReport
    {
        public CachedProcedureCodeAnalysisSummary()
        {
        }

        /// <summary>
        /// Builds a fresh ProcedureCodeAnalysisSummary for every call and copies this component's
        /// Site onto it, so the report lives in the same container as the component that created
        /// it.
        /// </summary>
        public virtual ReportDocument CreateReport()
        {
            ProcedureCodeAnalysisSummary rpt = new ProcedureCodeAnalysisSummary();
            rpt.Site = base.Site;
            return rpt;
        }

        public virtual string GetCustomizedCacheKey(RequestContext request)
        {
            return null;
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual TimeSpan CacheTimeOut
        {
            get
            {
                return CachedReportConstants.DEFAULT_TIMEOUT;
            }
            set
            {
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool IsCacheable
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public virtual bool ShareDBLogonInfo
        {
            get
            {
                return false;
            }
            set
            {
            }
        }
    }
}
