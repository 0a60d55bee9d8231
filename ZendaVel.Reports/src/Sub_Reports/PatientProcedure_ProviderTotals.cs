/*
 * Presents the embedded PatientProcedure_ProviderTotals.rpt layout as a typed Crystal ReportClass.
 * Two constant properties name the resource the base class loads, and NewGenerator is fixed at
 * true. Five section properties index ReportDefinition.Sections by position, and the report
 * exposes no parameter accessors. All setters accept a value and keep nothing.
 */
namespace ZendaVel.Reports.Sub_Reports
{
    #region Namespaces.

using CrystalDecisions.Shared;
using System.ComponentModel;

using CrystalDecisions.Windows.Forms;


    #endregion

public class PatientProcedure_ProviderTotals : CrystalDecisions.CrystalReports.Engine.ReportClass
{
  
    public PatientProcedure_ProviderTotals()
    {
    }
    
    public override string ResourceName
    {
        get
        {
            return "PatientProcedure_ProviderTotals.rpt";
        }
        set
        {
        }
    }
    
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
    /// The path segment here is "Sub Reports" with a space, while the namespace uses Sub_Reports.
    /// For that reason this string cannot be built from the namespace and has to be kept as
    /// written.
    /// </summary>
    public override string FullResourceName
    {
        get
        {
            return "ZendaVel.Reports.Sub Reports.PatientProcedure_ProviderTotals.rpt";
        }
        set
        {
        }
    }
    
    /// <summary>
    /// Indices 0 to 4 cover report header, page header, detail, report footer and page footer. If
    /// the layout gains or loses a section, these numbers must change with it.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public CrystalDecisions.CrystalReports.Engine.Section ReportHeaderSection1
    {
        get
        {
            return this.ReportDefinition.Sections[0];
        }
    }
    
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public CrystalDecisions.CrystalReports.Engine.Section PageHeaderSection1
    {
        get
        {
            return this.ReportDefinition.Sections[1];
        }
    }
    
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public CrystalDecisions.CrystalReports.Engine.Section DetailSection1
    {
        get
        {
            return this.ReportDefinition.Sections[2];
        }
    }
    
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection1
    {
        get
        {
            return this.ReportDefinition.Sections[3];
        }
    }
    
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public CrystalDecisions.CrystalReports.Engine.Section PageFooterSection1
    {
        get
        {
            return this.ReportDefinition.Sections[4];
        }
    }
}
}
