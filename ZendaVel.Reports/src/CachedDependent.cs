/*
 * Exposes the Dependent report to a report host as a designer component that implements
 * ICachedReport. The host calls CreateReport to get a report instance and reads its caching
 * settings from the properties. Each of those values is fixed in its getter, and every setter
 * discards what it is given, so assigning them changes nothing.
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
    public class CachedDependent : Component, ICachedReport
    {
        public CachedDependent()
        {
        }

        /// <summary>
        /// Builds a new Dependent on every call and never reuses one. It passes on this component's
        /// Site so the report is sited in the same container; Site is null when this component was
        /// never sited.
        /// </summary>
        public virtual ReportDocument CreateReport()
        {
            Dependent rpt = new Dependent();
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
