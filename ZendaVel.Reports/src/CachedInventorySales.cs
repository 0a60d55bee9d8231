/*
 * Exposes InventorySales to the Crystal Reports cache through ICachedReport, and each CreateReport
 * call returns a new InventorySales carrying this component's Site. Caching is on, logon info is
 * not shared, and the timeout comes from CachedReportConstants.DEFAULT_TIMEOUT. All three setters
 * drop their values, so only a subclass overriding the virtual getters can change these settings.
 */
using CrystalDecisions.Shared;
using System;
using System.ComponentModel;
using System.Drawing;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.ReportSource;
using System.Runtime.CompilerServices;

namespace ZendaVel.Reports
{
	[ToolboxBitmap(typeof(ExportOptions), "report.bmp")]
	public class CachedInventorySales : Component, ICachedReport
	{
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

		public CachedInventorySales()
		{
		}

		public virtual ReportDocument CreateReport()
		{
			return new InventorySales()
			{
				Site = base.Site
			};
		}

		public virtual string GetCustomizedCacheKey(RequestContext request)
		{
			// Null comes back for every request, so no data from the RequestContext is turned into
			// a key here.
			string customizedCacheKey = null;
			return customizedCacheKey;
		}
	}
}
