/*
 * Supplies MonthlyYearlySummary_LocationTotals report instances, from the Sub_Reports namespace,
 * to the Crystal Reports caching layer as a component. Caching is always reported as enabled,
 * logon sharing as disabled, and the timeout as the library default. Assignments to these
 * properties are discarded. CreateReport builds a new report linked to this component's Site.
 */
using System;
using System.ComponentModel;
using System.CodeDom.Compiler;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;

namespace ZendaVel.Reports.Sub_Reports
{
using CrystalDecisions.ReportSource;
using CrystalDecisions.Windows.Forms;
using System.ComponentModel;
using CrystalDecisions.Shared;

[System.Drawing.ToolboxBitmap(typeof(ExportOptions) , "report.bmp")] public class CachedMonthlyYearlySummary_LocationTotals : System.ComponentModel.Component, CrystalDecisions.ReportSource.ICachedReport
{
	public CachedMonthlyYearlySummary_LocationTotals()
	{
	}

	/// <summary>
	/// Always true. The empty setter means no caller can change it.
	/// </summary>
	[Browsable (false),DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)] public virtual bool IsCacheable{
	get{
		return true;
	}
	set{
	}
	}
	[Browsable (false),DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)] public virtual bool ShareDBLogonInfo{
	get{
		return false;
	}
	set{
	}
	}
	/// <summary>
	/// Returns the shared default constant. An assigned timeout is dropped rather than stored.
	/// </summary>
	[Browsable (false),DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)] public virtual TimeSpan CacheTimeOut{
	get{
		return CachedReportConstants.DEFAULT_TIMEOUT;
	}
	set{
	}
	}
	/// <summary>
	/// A new MonthlyYearlySummary_LocationTotals is built on each call and given this component's
	/// Site.
	/// </summary>
	public virtual ReportDocument CreateReport()
	{
		MonthlyYearlySummary_LocationTotals rpt = new MonthlyYearlySummary_LocationTotals ();
		rpt.Site = Site;
		return rpt;
	}
	/// <summary>
	/// Returns null for any request. The argument is unused, so the key is never request-specific.
	/// </summary>
	public virtual String GetCustomizedCacheKey(RequestContext request)
	{
		String key = null;
		return key;
	}
}
}
