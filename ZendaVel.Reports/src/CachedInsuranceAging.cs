/*
 * Supplies InsuranceAging report instances to the Crystal Reports caching layer as a component.
 * Caching is enabled and logon sharing is disabled in fixed getters, and writes to these
 * properties are ignored. CreateReport builds a new report and copies this component's Site onto
 * it.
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

[System.Drawing.ToolboxBitmap(typeof(ExportOptions) , "report.bmp")] public class CachedInsuranceAging : System.ComponentModel.Component, CrystalDecisions.ReportSource.ICachedReport
{
	public CachedInsuranceAging()
	{
	}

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
	/// Returns the library's default timeout constant. Assigned values are thrown away, so the
	/// timeout cannot be changed per instance.
	/// </summary>
	[Browsable (false),DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)] public virtual TimeSpan CacheTimeOut{
	get{
		return CachedReportConstants.DEFAULT_TIMEOUT;
	}
	set{
	}
	}
	/// <summary>
	/// Constructs a new InsuranceAging per call. The shared Site links it to the same container as
	/// this component.
	/// </summary>
	public virtual ReportDocument CreateReport()
	{
		InsuranceAging rpt = new InsuranceAging ();
		rpt.Site = Site;
		return rpt;
	}
	/// <summary>
	/// Null for every request. Nothing from the request feeds into the key.
	/// </summary>
	public virtual String GetCustomizedCacheKey(RequestContext request)
	{
		String key = null;
		return key;
	}
}
}
