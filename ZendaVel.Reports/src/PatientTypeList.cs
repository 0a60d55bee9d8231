/*
 * Presents the embedded PatientTypeList.rpt layout as a typed Crystal Reports document and
 * provides a component through which the caching machinery creates it. PatientTypeList names the
 * resource and resolves five sections and four parameter fields by position within the base class
 * definitions. CachedPatientTypeList constructs a new PatientTypeList in CreateReport, passes
 * along its Site, and reports constant caching settings. Neither class declares fields; state is
 * kept by the ReportClass base.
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
    /// All members below delegate to ReportClass state, either returning literals or indexing the
    /// loaded report and data definitions.
    /// </summary>
    public class PatientTypeList : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
    
     public PatientTypeList()
     {
     }
     
     /// <summary>
     /// Returns the short layout name; assignments are swallowed by the empty setter.
     /// </summary>
     public override string ResourceName
     {
      get
      {
       return "PatientTypeList.rpt";
      }
      set
      {
      }
     }
    
     /// <summary>
     /// Constant true, unaffected by writes.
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
     /// Has to equal the embedded resource name of PatientTypeList.rpt, so moving the file or
     /// namespace needs a matching change here.
     /// </summary>
     public override string FullResourceName
     {
      get
      {
       return "ZendaVel.Reports.PatientTypeList.rpt";
      }
      set
      {
      }
     }
    
     /// <summary>
     /// Position-based lookup: 0 to 4 cover report header, page header, detail, report footer and
     /// page footer, and any reordering in the layout moves these properties onto other sections.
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
     /// Parameter index 0; the four parameter properties assume the layout order PracticeName,
     /// RegistrationName, Guid, CoverPage, and nothing checks the names.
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
    /// Lets PatientTypeList be handed out through ICachedReport; the properties below are fixed
    /// values with setters that discard input.
    /// </summary>
    [System.Drawing.ToolboxBitmap(typeof(CrystalDecisions.Shared.ExportOptions), "report.bmp")]
    public class CachedPatientTypeList : System.ComponentModel.Component, CrystalDecisions.ReportSource.ICachedReport
    {
     #region Constructor

   public CachedPatientTypeList()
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
     /// False: logon details are not marked as shareable.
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
     /// Takes the library's default timeout rather than its own value.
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
     /// Every call yields a separate PatientTypeList; Site is copied so it shares this component's
     /// container context.
     /// </summary>
     public virtual CrystalDecisions.CrystalReports.Engine.ReportDocument CreateReport()
     {
            PatientTypeList rpt = new PatientTypeList();
            rpt.Site = Site;
            return rpt;
        }

     /// <summary>
     /// request is never read; the method always yields null, so no custom key comes from the
     /// request.
     /// </summary>
     public virtual string GetCustomizedCacheKey(CrystalDecisions.Shared.RequestContext request)
     {
      string key = null;
      return key;
        }
    }
    #endregion
}
