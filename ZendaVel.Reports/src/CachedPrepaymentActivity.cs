/*
 * Provides PrepaymentActivity reports to a report host through ICachedReport, packaged as a
 * Component. Each call to CreateReport yields a new report sited like this component. The caching
 * members are constants with empty setters: a null customized key, the default timeout, cacheable,
 * and no shared logon info.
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
    public class CachedPrepaymentActivity : Component, ICachedReport
    {
        public CachedPrepaymentActivity()
        {
        }

        public virtual ReportDocument CreateReport()
        {
            PrepaymentActivity rpt = new PrepaymentActivity();
            rpt.Site = base.Site;
            return rpt;
        }

        public virtual string GetCustomizedCacheKey(RequestContext request)
        {
            return null;
        }

        /// <summary>
        /// These attributes hide the property from the property grid and keep it out of
        /// designer-generated code. Because the setter is empty, the timeout always comes from
        /// CachedReportConstants.DEFAULT_TIMEOUT whatever a caller assigns.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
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
