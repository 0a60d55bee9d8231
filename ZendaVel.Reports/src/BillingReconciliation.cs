/*
 * Binds the embedded BillingReconciliation.rpt layout to a strongly typed Crystal Reports document
 * and pairs it with a component that hands that document to the report caching machinery.
 * BillingReconciliation names the resource to load and exposes five sections and four parameter
 * fields by fixed position. CachedBillingReconciliation builds a fresh BillingReconciliation on
 * each CreateReport call and reports constant caching settings. Neither class declares fields, so
 * all state lives in the ReportClass base.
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
    // ReportFooter      ReportFooterSection1
    // PageFooter        PageFooterSection1
    
    #endregion

    using System.Runtime.Serialization;

    using CrystalDecisions.Shared;

    /// <summary>
    /// Every accessor below reads ReportDefinition or DataDefinition from the base class, so each
    /// returns whatever the loaded layout holds at that position.
    /// </summary>
    public class BillingReconciliation : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
    
     public BillingReconciliation()
     {
     }
     
     /// <summary>
     /// Short layout name; the setter body is empty, so assignments are discarded and this literal
     /// is always returned.
     /// </summary>
     public override string ResourceName
     {
      get
      {
       return "BillingReconciliation.rpt";
      }
      set
      {
      }
     }
    
     /// <summary>
     /// Fixed at true; the empty setter means callers cannot change it through this class.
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
     /// Namespace-qualified name that has to match the name the .rpt file is embedded under;
     /// renaming the namespace or the file means updating this string too.
     /// </summary>
     public override string FullResourceName
     {
      get
      {
       return "ZendaVel.Reports.BillingReconciliation.rpt";
      }
      set
      {
      }
     }
    
     /// <summary>
     /// Sections are fetched by index, not by name: 0 through 4 run report header, page header,
     /// detail, report footer, page footer, so inserting or reordering sections in the layout
     /// shifts what each property returns.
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

     [System.ComponentModel.Browsable(false), System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]     
     public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection1
        {
      get
            {
                return ReportDefinition.Sections[3];
            }
        }

     [System.ComponentModel.Browsable(false), System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]     
     public CrystalDecisions.CrystalReports.Engine.Section PageFooterSection1
        {
      get
            {
                return ReportDefinition.Sections[4];
            }
        }

     /// <summary>
     /// Parameter fields are taken by position 0 to 3; the property name is never compared with the
     /// field's own name, so the layout's order must stay PracticeName, RegistrationName, Guid,
     /// CoverPage.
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

     [System.ComponentModel.Browsable(false), System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]     
     public CrystalDecisions.Shared.IParameterField Parameter__UAC_Guid
        {
      get
            {
                return DataDefinition.ParameterFields[2];
            }
        }

     [System.ComponentModel.Browsable(false), System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]     
     public CrystalDecisions.Shared.IParameterField Parameter__UAC_CoverPage
        {
      get
            {
                return DataDefinition.ParameterFields[3];
            }
        }

 }



    /// <summary>
    /// Implements ICachedReport so this report can be obtained through the cache; the three
    /// settings below are constants whose setters discard assigned values.
    /// </summary>
    [System.Drawing.ToolboxBitmap(typeof(CrystalDecisions.Shared.ExportOptions), "report.bmp")]
    public class CachedBillingReconciliation : System.ComponentModel.Component, CrystalDecisions.ReportSource.ICachedReport
    {
     #region Constructor

   public CachedBillingReconciliation()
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
     /// Returns false, so database logon information is not declared shareable.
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
     /// Uses the library's default timeout constant rather than a value chosen for this report.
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
     /// Builds a new report object on every call instead of reusing one, and copies this
     /// component's Site onto it so the report shares the component's container context.
     /// </summary>
     public virtual CrystalDecisions.CrystalReports.Engine.ReportDocument CreateReport()
     {
            BillingReconciliation rpt = new BillingReconciliation();
            rpt.Site = Site;
            return rpt;
        }

     /// <summary>
     /// Ignores request and returns null, so nothing about the request contributes a custom key.
     /// </summary>
     public virtual string GetCustomizedCacheKey(CrystalDecisions.Shared.RequestContext request)
     {
      string key = null;
      return key;
        }
    }
    #endregion
}
