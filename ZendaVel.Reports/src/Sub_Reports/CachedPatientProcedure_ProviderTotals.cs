/*
 * Gives out PatientProcedure_ProviderTotals reports through the Crystal Reports ICachedReport
 * interface. CreateReport creates a new instance on each call and passes it this component's Site.
 * The cache flags and timeout are constant getters with setters that do nothing, and the cache key
 * method returns null for every request.
 */
namespace ZendaVel.Reports.Sub_Reports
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
/// The toolbox bitmap is taken from a report.bmp resource in the assembly where ExportOptions is
/// declared.
/// </summary>
[ToolboxBitmapAttribute(typeof(CrystalDecisions.Shared.ExportOptions), "report.bmp")]
public class CachedPatientProcedure_ProviderTotals : Component, CrystalDecisions.ReportSource.ICachedReport
{
  
    public CachedPatientProcedure_ProviderTotals()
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
      ReportDocument document = new PatientProcedure_ProviderTotals();
      // The new report takes this component's Site, so it sits in the same container.
      document.Site=Site;
      return document;
    }
    
    public virtual string GetCustomizedCacheKey(RequestContext request)
    {
      // The request is never read, so every call gets the same null key whatever the request
      // holds.
      string key = null;
      return key;
    }
}
}
