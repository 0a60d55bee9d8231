/*
 * Wraps the CollectionSummary report as a component for the Crystal Reports caching layer. Caching
 * is always on, database logon sharing is always off, and the timeout is the library's default
 * constant. All three properties ignore assignments. CreateReport hands each new report this
 * component's Site.
 */
using System;
using System.ComponentModel;
using System.CodeDom.Compiler;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;

namespace ZendaVel.Reports
{
using CrystalDecisions.ReportSource;
using CrystalDecisions.Windows.Forms;
using System.ComponentModel;
using CrystalDecisions.Shared;

[System.Drawing.ToolboxBitmap(typeof(ExportOptions) , "report.bmp")] public class CachedCollectionSummary : System.ComponentModel.Component, CrystalDecisions.ReportSource.ICachedReport
{
	public CachedCollectionSummary()
	{
	}

	/// <summary>
	/// Fixed at true. The setter body is empty, so any value assigned is dropped.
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
	[Browsable (false),DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)] public virtual TimeSpan CacheTimeOut{
	get{
		return CachedReportConstants.DEFAULT_TIMEOUT;
	}
	set{
	}
	}
	/// <summary>
	/// Creates a fresh CollectionSummary for each call and passes on this component's Site before
	/// returning it.
	/// </summary>
	public virtual ReportDocument CreateReport()
	{
		CollectionSummary rpt = new CollectionSummary ();
		rpt.Site = Site;
		return rpt;
	}
	/// <summary>
	/// Always returns null. The request parameter is never read, so the key is the same for every
	/// request.
	/// </summary>
	public virtual String GetCustomizedCacheKey(RequestContext request)
	{
		String key = null;
		return key;
	}
}
}
