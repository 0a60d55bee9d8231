/*
 * Acts as the cached-report component for PatientList, giving the Crystal Reports caching layer a
 * fixed set of cache settings. It also provides a factory method that builds a report tied to this
 * component's Site. Setters on the three settings have empty bodies, so the values shown in the
 * getters are the only ones ever returned.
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

[System.Drawing.ToolboxBitmap(typeof(ExportOptions) , "report.bmp")] public class CachedPatientList : System.ComponentModel.Component, CrystalDecisions.ReportSource.ICachedReport
{
	public CachedPatientList()
	{
	}

	/// <summary>
	/// True on every read. Writes are silently discarded.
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
	/// Returns a new PatientList each time, with Site copied from this component.
	/// </summary>
	public virtual ReportDocument CreateReport()
	{
		PatientList rpt = new PatientList ();
		rpt.Site = Site;
		return rpt;
	}
	/// <summary>
	/// The request is ignored and null is always returned, so the key is identical across requests.
	/// </summary>
	public virtual String GetCustomizedCacheKey(RequestContext request)
	{
		String key = null;
		return key;
	}
}
}
