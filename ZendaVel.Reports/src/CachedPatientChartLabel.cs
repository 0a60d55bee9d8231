/*
 * Serves PatientChartLabel reports to the Crystal Reports cache by way of ICachedReport. Each
 * CreateReport call makes a fresh PatientChartLabel that shares this component's Site.
 * IsCacheable, ShareDBLogonInfo and CacheTimeOut return constants and ignore assignment, and
 * GetCustomizedCacheKey gives no key for any request.
 */
namespace ZendaVel.Reports
{
    #region Namespaces

using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.ReportSource;
using CrystalDecisions.Shared;
using System;
using System.Drawing;
using System.ComponentModel;

    #endregion
    
/// <summary>
/// The icon shown in the toolbox comes from a report.bmp resource in the assembly that holds
/// ExportOptions.
/// </summary>
[ToolboxBitmapAttribute(typeof(CrystalDecisions.Shared.ExportOptions), "report.bmp")]
public class CachedPatientChartLabel : Component, CrystalDecisions.ReportSource.ICachedReport
{
  
    public CachedPatientChartLabel()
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
        
        // The empty setter means designer or code assignments never change the value, which always
        // comes back as true.
        set
        {
        }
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
        {
        }
    }
    
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]

    public virtual System.TimeSpan CacheTimeOut
    {
        get
        {
            return CachedReportConstants.DEFAULT_TIMEOUT;
        }
        
        set
        {
        }
    }
    
    public virtual ReportDocument CreateReport()
    {
      ReportDocument document = new PatientChartLabel();
 	  // Sharing Site ties the new document to this component's container, so both report to the
 	  // same host.
 	  document.Site=Site;
      return document;
    }
    
    public virtual string GetCustomizedCacheKey(RequestContext request)
    {
      string key = null;
      return key;
    }
}
}
