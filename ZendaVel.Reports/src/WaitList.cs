/*
 * Wraps the embedded WaitList.rpt layout as a typed Crystal Reports document and pairs it with a
 * component that the caching machinery can ask for it. Unlike the other reports here, WaitList has
 * seven sections, three of them detail sections, and lists CoverPage before Guid among its four
 * parameters. Both sections and parameters are resolved by position in the base class definitions.
 * CachedWaitList creates a new WaitList on each CreateReport call, copies its own Site onto it,
 * and answers every caching setting with a constant.
 */
namespace ZendaVel.Reports
{
    #region Auto-generated code
    #region Section Variables
    // This code was generated based on the data definition.
    // If you wish to make modifications to the data definition,
    // you must update this file as it will be overwritten whenever
    // the code is regenerated.
    // Section variables provide you to access and modify sections at runtime
    // - Access by name: ReportClassName.SectionName
    // 
    // Section Name      Variable Name
    // --------------    -----------------
    // ReportHeader      ReportHeaderSection1
    // PageHeader        PageHeaderSection1
    // Detail            DetailSection1
    // Detail            DetailSection2
    // Detail            DetailSection3
    // ReportFooter      ReportFooterSection1
    // PageFooter        PageFooterSection1
    
    #endregion

    using System.Runtime.Serialization;

    using CrystalDecisions.Shared;

    /// <summary>
    /// No fields of its own; each property returns a literal or an element of ReportDefinition or
    /// DataDefinition held by ReportClass.
    /// </summary>
    public class WaitList : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
    
     public WaitList()
     {
     }
     
     /// <summary>
     /// Layout name; the setter is empty, so this value cannot be replaced.
     /// </summary>
     public override string ResourceName
     {
      get
      {
       return "WaitList.rpt";
      }
      set
      {
      }
     }
    
     /// <summary>
     /// Always true regardless of assignments.
     /// </summary>
     public override bool NewGenerator
     {
      get
      {
       return true;
      }
      set
      {
      }
     }
    
     /// <summary>
     /// Must match the embedded resource name of WaitList.rpt including the namespace prefix.
     /// </summary>
     public override string FullResourceName
     {
      get
      {
       return "ZendaVel.Reports.WaitList.rpt";
      }
      set
      {
      }
     }
    
     /// <summary>
     /// Sections are indexed by position: 0 report header, 1 page header, 2 to 4 the three detail
     /// sections, 5 report footer, 6 page footer.
     /// </summary>
     [System.ComponentModel.Browsable(false), System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]     
     public CrystalDecisions.CrystalReports.Engine.Section ReportHeaderSection1
        {
      get
            {
                return ReportDefinition.Sections[0];
            }
        }

     [System.ComponentModel.Browsable(false), System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]     
     public CrystalDecisions.CrystalReports.Engine.Section PageHeaderSection1
        {
      get
            {
                return ReportDefinition.Sections[1];
            }
        }

     [System.ComponentModel.Browsable(false), System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]     
     public CrystalDecisions.CrystalReports.Engine.Section DetailSection1
        {
      get
            {
                return ReportDefinition.Sections[2];
            }
        }

     /// <summary>
     /// Index 3, the second detail section; adding or removing a detail section in the layout
     /// shifts this and both footer indices.
     /// </summary>
     [System.ComponentModel.Browsable(false), System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]      
     public CrystalDecisions.CrystalReports.Engine.Section DetailSection2
        {
      get
            {
                return ReportDefinition.Sections[3];
            }
        }

     [System.ComponentModel.Browsable(false), System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]     
     public CrystalDecisions.CrystalReports.Engine.Section DetailSection3
        {
      get
            {
                return ReportDefinition.Sections[4];
            }
        }

     /// <summary>
     /// The footers sit at 5 and 6 here, not 3 and 4 as in the five-section reports, because the
     /// two extra detail sections come before them.
     /// </summary>
     [System.ComponentModel.Browsable(false), System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]     
     public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection1
        {
      get
            {
                return ReportDefinition.Sections[5];
            }
        }

     [System.ComponentModel.Browsable(false), System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]     
     public CrystalDecisions.CrystalReports.Engine.Section PageFooterSection1
        {
      get
            {
                return ReportDefinition.Sections[6];
            }
        }

     /// <summary>
     /// Parameters are looked up by position 0 to 3 without a name check.
     /// </summary>
     [System.ComponentModel.Browsable(false), System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]     
     public CrystalDecisions.Shared.IParameterField Parameter__UAC_PracticeName
        {
      get
            {
                return DataDefinition.ParameterFields[0];
            }
        }

     [System.ComponentModel.Browsable(false), System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]     
     public CrystalDecisions.Shared.IParameterField Parameter__UAC_RegistrationName
        {
      get
            {
                return DataDefinition.ParameterFields[1];
            }
        }

     /// <summary>
     /// Index 2 is CoverPage in this report, whereas the other reports in this namespace put Guid
     /// at 2; code that sets parameters by index instead of through these properties has to allow
     /// for the swap.
     /// </summary>
     [System.ComponentModel.Browsable(false), System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]     
     public CrystalDecisions.Shared.IParameterField Parameter__UAC_CoverPage
        {
      get
            {
                return DataDefinition.ParameterFields[2];
            }
        }

     /// <summary>
     /// Guid is the last parameter, at index 3.
     /// </summary>
     [System.ComponentModel.Browsable(false), System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]     
     public CrystalDecisions.Shared.IParameterField Parameter__UAC_Guid
        {
      get
            {
                return DataDefinition.ParameterFields[3];
            }
        }

 }



    /// <summary>
    /// ICachedReport implementation for WaitList; the settings below are constants and their
    /// setters discard writes.
    /// </summary>
    [System.Drawing.ToolboxBitmap(typeof(CrystalDecisions.Shared.ExportOptions), "report.bmp")]
    public class CachedWaitList : System.ComponentModel.Component, CrystalDecisions.ReportSource.ICachedReport
    {
     #region Constructor

   public CachedWaitList()
   {
   }

    #endregion


     [System.ComponentModel.Browsable(false), System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]     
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

     /// <summary>
     /// Logon information is reported as not shareable.
     /// </summary>
     [System.ComponentModel.Browsable(false), System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]     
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

     /// <summary>
     /// Uses the library's default timeout constant.
     /// </summary>
     [System.ComponentModel.Browsable(false), System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]     
     public virtual System.TimeSpan CacheTimeOut
        {
      get
            {
                return CrystalDecisions.ReportSource.CachedReportConstants.DEFAULT_TIMEOUT;
            }
            set
            {
            }
        }

     /// <summary>
     /// Returns a new WaitList every time and copies Site onto it so it shares this component's
     /// container context.
     /// </summary>
     public virtual CrystalDecisions.CrystalReports.Engine.ReportDocument CreateReport()
     {
            WaitList rpt = new WaitList();
            rpt.Site = Site;
            return rpt;
        }

     /// <summary>
     /// Ignores request and returns null, so no request-based cache key is built.
     /// </summary>
     public virtual string GetCustomizedCacheKey(CrystalDecisions.Shared.RequestContext request)
     {
      string key = null;
      return key;
        }
    }
    #endregion
}
