/*
 * Exposes the embedded PatientChartLabel.rpt layout as a typed Crystal ReportClass. The resource
 * names and the generator flag are constants, and their setters ignore any input. Five section
 * properties and two parameter properties read the report and data definitions by index, so those
 * indices follow the order in the layout file, not the property names.
 */
namespace ZendaVel.Reports
{
    #region Namespaces.

using CrystalDecisions.Shared;
using System.ComponentModel;

using CrystalDecisions.Windows.Forms;


    #endregion

public class PatientChartLabel : CrystalDecisions.CrystalReports.Engine.ReportClass
{
  
    public PatientChartLabel()
    {
    }
    
    public override string ResourceName
    {
        get
        {
            return "PatientChartLabel.rpt";
        }
        set
        {
            // do nothing
        }
    }
    
    /// <summary>
    /// Every read returns true, and the setter cannot switch it off.
    /// </summary>
    public override bool NewGenerator
    {
        get
        {
            return true;
        }
        set
        {
            // do nothing
        }
    }
    
    /// <summary>
    /// This is the namespace ZendaVel.Reports followed by ResourceName.
    /// </summary>
    public override string FullResourceName
    {
        get
        {
            return "ZendaVel.Reports.PatientChartLabel.rpt";
        }
        set
        {
            // do nothing
        }
    }
    
    /// <summary>
    /// Sections go from 0 to 4: report header, page header, one detail section, report footer, then
    /// page footer.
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

    /// <summary>
    /// Chart_End is parameter 0 and Chart_Start is parameter 1. Swapping these two indices would
    /// swap the values callers set for the start and the end of the range.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public CrystalDecisions.Shared.IParameterField Parameter__UAC_Chart_End
    {
        get
        {
            return this.DataDefinition.ParameterFields[0];
        }
    }
    
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public CrystalDecisions.Shared.IParameterField Parameter__UAC_Chart_Start
    {
        get
        {
            return this.DataDefinition.ParameterFields[1];
        }
    }
}
}
