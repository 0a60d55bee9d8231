/*
 * Plugs a ClaimsManagementProcessChangeResults report into the Crystal Reports cache through
 * ICachedReport. It marks the report cacheable, does not share database logon information, and
 * uses the shared default timeout. The property setters ignore assigned values.
 */
using System.ComponentModel;
using System.Drawing;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.ReportSource;
using System;

namespace ZendaVel.Reports
{
	[ToolboxBitmap(typeof(ExportOptions), "report.bmp")]
	public class CachedClaimsManagementProcessChangeResults : Component, ICachedReport
	{   
		public CachedClaimsManagementProcessChangeResults()
		{
		}
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool IsCacheable
		{
			get
			{
				return true;
			}
			set
			{}
		}
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool ShareDBLogonInfo
		{
			get
			{
				return false;
			}
			set
			{}
		}
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual TimeSpan CacheTimeOut
		{
			get
			{
				return CachedReportConstants.DEFAULT_TIMEOUT;
			}
			set
			{}
		}
		public virtual ReportDocument CreateReport()
		{
			// Each call builds a new report instance rather than handing out a shared one.
			ClaimsManagementProcessChangeResults rpt = new ClaimsManagementProcessChangeResults();
			// The new report gets this component's Site, so it sits in the same container as its
			// cache wrapper.
			rpt.Site = Site;
			return rpt;
		}
		public virtual string GetCustomizedCacheKey(RequestContext request)
		{
			// Always null, so no request-specific key is supplied to set this report's cache
			// entries apart.
			string key = null;
			return key;
		}
	}
}
