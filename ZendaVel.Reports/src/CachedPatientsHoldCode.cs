/*
 * Designer component implementing ICachedReport for the PatientsHoldCode report. CreateReport
 * supplies a fresh instance, and the other members answer the host's caching questions with
 * constants: a null cache key for every request, CachedReportConstants.DEFAULT_TIMEOUT as the
 * timeout, cacheable, and no shared database logon information.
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
    public class CachedPatientsHoldCode : Component, ICachedReport
    {
        public CachedPatientsHoldCode()
        {
        }

        /// <summary>
        /// Each call creates its own PatientsHoldCode. Copying Site places the report in this
        /// component's container, so a caller gets a separate object per request rather than a
        /// shared one.
        /// </summary>
        public virtual ReportDocument CreateReport()
        {
            PatientsHoldCode rpt = new PatientsHoldCode();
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

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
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

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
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
