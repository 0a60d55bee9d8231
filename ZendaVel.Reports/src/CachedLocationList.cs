/*
 * Serves LocationList reports to the Crystal Reports cache through ICachedReport. Its fixed
 * answers are: cacheable, no shared database logon, and the default timeout from
 * CachedReportConstants. Assignments to these properties are ignored.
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
	public class CachedLocationList : Component, ICachedReport
	{   
		public CachedLocationList()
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
			// A fresh LocationList is created on every call and given this component's Site,
			// placing it in the same container.
			LocationList rpt = new LocationList();
			rpt.Site = Site;
			return rpt;
		}
		public virtual string GetCustomizedCacheKey(RequestContext request)
		{
			// Returning null means the request adds nothing to the cache key.
			string key = null;
			return key;
		}
	}
}
