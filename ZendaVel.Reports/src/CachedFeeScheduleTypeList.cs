/*
 * Lets the Crystal Reports caching layer create FeeScheduleTypeList reports through a component
 * interface. Every cache setting is hard-coded in a getter and the setters do nothing.
 * CreateReport attaches this component's Site to each report it builds.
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

[System.Drawing.ToolboxBitmap(typeof(ExportOptions) , "report.bmp")] public class CachedFeeScheduleTypeList : System.ComponentModel.Component, CrystalDecisions.ReportSource.ICachedReport
{
	public CachedFeeScheduleTypeList()
	{
	}

	[Browsable (false),DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)] public virtual bool IsCacheable{
	get{
		return true;
	}
	set{
	}
	}
	/// <summary>
	/// Returns false whatever was assigned. The setter discards values as the other two properties
	/// do.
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
	/// Each call returns a newly constructed FeeScheduleTypeList carrying this component's Site, so
	/// callers never share an instance through this method.
	/// </summary>
	public virtual ReportDocument CreateReport()
	{
		FeeScheduleTypeList rpt = new FeeScheduleTypeList ();
		rpt.Site = Site;
		return rpt;
	}
	/// <summary>
	/// Yields null regardless of the request passed in. The key therefore does not depend on
	/// anything in the request.
	/// </summary>
	public virtual String GetCustomizedCacheKey(RequestContext request)
	{
		String key = null;
		return key;
	}
}
}
