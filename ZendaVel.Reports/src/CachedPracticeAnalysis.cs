/*
 * Hands PracticeAnalysis reports to the Crystal Reports cache through ICachedReport. It is fixed
 * as cacheable, with no shared database logon and the default timeout constant. Assigned property
 * values are ignored by the empty setters.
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
	public class CachedPracticeAnalysis : Component, ICachedReport
	{   
		public CachedPracticeAnalysis()
		{
		}
		[Browsable(false)] 
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] 
		public virtual bool IsCacheable
		{
			get
			{
				return true;
			}
			set
			{}
		}
		[Browsable(false)] 
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] 
		public virtual bool ShareDBLogonInfo
		{
			get
			{
				return false;
			}
			set
			{}
		}
		[Browsable(false)] 
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] 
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
			// Creates a separate PracticeAnalysis on each call and copies this component's Site
			// onto it, so both live in the same container.
			PracticeAnalysis rpt = new PracticeAnalysis();
			rpt.Site = Site;
			return rpt;
		}
		public virtual string GetCustomizedCacheKey(RequestContext request)
		{
			// Because null is returned, the request never contributes to the cache key.
			string key = null;
			return key;
		}
	}
}
