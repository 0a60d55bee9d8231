/*
 * Exposes the InsurancePolicy report as a cacheable report source: a report manager reads the
 * caching settings below and calls CreateReport whenever it needs a fresh instance. Every setting
 * is fixed, and each setter discards any assigned value.
 */
using System;

namespace ZendaVel.Reports
{
    [global::System.Drawing.ToolboxBitmap(typeof(CrystalDecisions.Shared.ExportOptions), "report.bmp")]
    public class CachedInsurancePolicy : global::System.ComponentModel.Component, CrystalDecisions.ReportSource.ICachedReport
    {
        public CachedInsurancePolicy()
        {
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual bool IsCacheable
        {
            get
            {
                // Caching is always enabled, whatever is assigned through the setter.
                return true;
            }
            set
            {
                return;
            }
        }

        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual bool ShareDBLogonInfo
        {
            get
            {
                // Database logon info is never shared between cached report instances.
                return false;
            }
            set
            {
                return;
            }
        }
        [global::System.ComponentModel.Browsable(false)]
        [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public virtual TimeSpan CacheTimeOut
        {
            get
            {
                // The timeout is the library's default constant and cannot be changed through this
                // property.
                return CrystalDecisions.ReportSource.CachedReportConstants.DEFAULT_TIMEOUT;
            }
            set
            {
                return;
            }
        }

        public virtual CrystalDecisions.CrystalReports.Engine.ReportDocument CreateReport()
        {
            var rpt = new InsurancePolicy();
            // Copying the Site places the new report in the same container context as this
            // component.
            rpt.Site = this.Site;
            return rpt;
        }

        public virtual string GetCustomizedCacheKey(CrystalDecisions.Shared.RequestContext request)
        {
            string key = null;
            // The return value of this method determines uniqueness of report instances in the cache.
            // Returning null lets the report manager choose an appropriate value.
            return key;
        }
    }
}
