/*
 * Exposes the embedded PatientCodeList.rpt layout as a typed Crystal Reports document and supplies
 * a cacheable component that creates it. PatientCodeList fixes the resource name and maps five
 * sections and four parameters to positional lookups in the base class definitions.
 * CachedPatientCodeList returns a new PatientCodeList from each CreateReport call, carrying over
 * its own Site, and answers the cache's questions with constants. No fields are declared; the
 * report's state is held by ReportClass.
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
    /// Accessors here only index into ReportDefinition and DataDefinition, so their results depend
    /// entirely on the layout the base class loaded.
    /// </summary>
    public class PatientCodeList : CrystalDecisions.CrystalReports.Engine.ReportClass
    {
    
     public PatientCodeList()
     {
     }
     
     /// <summary>
     /// The empty setter makes this effectively read-only: the returned layout name never changes.
     /// </summary>
     public override string ResourceName
     {
      get
      {
       return "PatientCodeList.rpt";
      }
      set
      {
      }
     }
    
     /// <summary>
     /// Always true; values assigned through the setter are dropped.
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
     /// Must agree with the embedded resource name of the .rpt file in this assembly, namespace
     /// prefix included.
     /// </summary>
     public override string FullResourceName
     {
      get
      {
       return "ZendaVel.Reports.PatientCodeList.rpt";
      }
      set
      {
      }
     }
    
     /// <summary>
     /// Index 0 of the section list; the five section properties use indices 0 to 4 in header, page
     /// header, detail, report footer, page footer order, so a layout edit that moves sections
     /// changes what they return.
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
     /// Parameters are looked up by position 0 to 3, not by name; the layout must keep
     /// PracticeName, RegistrationName, Guid, CoverPage in that order for these properties to match
     /// their names.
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
    /// ICachedReport implementation for PatientCodeList; each setting below returns a literal and
    /// ignores writes.
    /// </summary>
    [System.Drawing.ToolboxBitmap(typeof(CrystalDecisions.Shared.ExportOptions), "report.bmp")]
    public class CachedPatientCodeList : System.ComponentModel.Component, CrystalDecisions.ReportSource.ICachedReport
    {
     #region Constructor

   public CachedPatientCodeList()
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
     /// False, so logon information is not offered for sharing.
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
     /// Defers to the library's default timeout constant.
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
     /// A fresh PatientCodeList is built per call; copying Site keeps it in the same container
     /// context as this component.
     /// </summary>
     public virtual CrystalDecisions.CrystalReports.Engine.ReportDocument CreateReport()
     {
            PatientCodeList rpt = new PatientCodeList();
            rpt.Site = Site;
            return rpt;
        }

     /// <summary>
     /// The request argument is unused and null is returned, so no request-specific key is
     /// produced.
     /// </summary>
     public virtual string GetCustomizedCacheKey(CrystalDecisions.Shared.RequestContext request)
     {
      string key = null;
      return key;
        }
    }
    #endregion
}
