/*
 * Hands out GuarantorList reports through the Crystal Reports ICachedReport contract. CreateReport
 * builds a new GuarantorList each time and passes it this component's Site. The cache settings are
 * fixed values whose setters throw the input away, and no request-specific cache key is produced.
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
/// The toolbox icon is looked up as a report.bmp resource in the assembly that defines
/// ExportOptions, not in this assembly.
/// </summary>
[ToolboxBitmapAttribute(typeof(CrystalDecisions.Shared.ExportOptions), "report.bmp")]
public class CachedGuarantorList : Component, CrystalDecisions.ReportSource.ICachedReport
{
  
    public CachedGuarantorList()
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
        
        // Any value assigned here is dropped, so IsCacheable reads true no matter what a caller or
        // the designer sets.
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
      ReportDocument document = new GuarantorList();
      // Copying Site puts the new report in the same container as this component, if there is one.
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
