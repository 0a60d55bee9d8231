/*
 * Wraps the CollectionStatusList report as a component that the Crystal Reports caching layer can
 * use to build report instances. The cache settings are fixed inside the getters. CreateReport
 * gives each new report this component's Site.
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

[System.Drawing.ToolboxBitmap(typeof(ExportOptions) , "report.bmp")] public class CachedCollectionStatusList : System.ComponentModel.Component, CrystalDecisions.ReportSource.ICachedReport
{
	public CachedCollectionStatusList()
	{
	}

	/// <summary>
	/// Always true. The empty setter discards any assignment, so neither the designer nor code can
	/// switch caching off for this report.
	/// </summary>
	[Browsable (false),DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)] public virtual bool IsCacheable{
	get{
		return true;
	}
	set{
	}
	}
	/// <summary>
	/// Always false, and assignments are ignored in the same way as for IsCacheable.
	/// </summary>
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
	/// Builds a new CollectionStatusList on every call rather than reusing one. It copies Site so
	/// the report sits in the same container as this component.
	/// </summary>
	public virtual ReportDocument CreateReport()
	{
		CollectionStatusList rpt = new CollectionStatusList ();
		rpt.Site = Site;
		return rpt;
	}
	/// <summary>
	/// Returns null for every request without reading the request, so the key never varies between
	/// callers.
	/// </summary>
	public virtual String GetCustomizedCacheKey(RequestContext request)
	{
		String key = null;
		return key;
	}
}
}
