/*
 * Wraps the ServiceAging report as an ICachedReport component for a report host. CreateReport
 * returns a newly built report carrying this component's Site, and the caching members return
 * constants. The customized key is null for every request and the timeout is
 * CachedReportConstants.DEFAULT_TIMEOUT; setters store nothing.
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
    public class CachedServiceAging : Component, ICachedReport
    {
        public CachedServiceAging()
        {
        }

        public virtual ReportDocument CreateReport()
        {
            ServiceAging rpt = new ServiceAging();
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

        /// <summary>
        /// IsCacheable is hard-wired to true and ShareDBLogonInfo below to false. Both setters are
        /// empty, so a caller cannot switch caching or logon sharing on or off for this report.
        /// </summary>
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
