/*
 * Gives typed access to the embedded PracticeAnalysis_ProviderTotals.rpt layout as a Crystal
 * ReportClass. The resource name properties and the generator flag are constants with setters that
 * discard input. Twelve section properties and two parameter properties read their collections by
 * fixed index, so they stay correct only while the .rpt keeps the section and parameter order
 * assumed here.
 */
namespace ZendaVel.Reports.Sub_Reports
{
    #region Namespaces.

using CrystalDecisions.Shared;
using System.ComponentModel;

using CrystalDecisions.Windows.Forms;


    #endregion

public class PracticeAnalysis_ProviderTotals : CrystalDecisions.CrystalReports.Engine.ReportClass
{
    public PracticeAnalysis_ProviderTotals()
    {
    }
    
    public override string ResourceName
    {
        get
        {
            return "PracticeAnalysis_ProviderTotals.rpt";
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
    /// As in the other sub-report, the segment "Sub Reports" contains a space and differs from the
    /// Sub_Reports namespace. The string must stay as it is rather than be derived from the class's
    /// namespace.
    /// </summary>
    public override string FullResourceName
    {
        get
        {
            return "ZendaVel.Reports.Sub Reports.PracticeAnalysis_ProviderTotals.rpt";
        }
        set
        {
        }
    }
    
    /// <summary>
    /// Sections are read by index from 0 to 11. The first three are report headers, so the page
    /// header only appears at index 3.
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
    public CrystalDecisions.CrystalReports.Engine.Section ReportHeaderSection2
    {
        get
        {
            return this.ReportDefinition.Sections[1];
        }
    }
    
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public CrystalDecisions.CrystalReports.Engine.Section ReportHeaderSection3
    {
        get
        {
            return this.ReportDefinition.Sections[2];
        }
    }
    
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public CrystalDecisions.CrystalReports.Engine.Section PageHeaderSection1
    {
        get
        {
            return this.ReportDefinition.Sections[3];
        }
    }
    
    /// <summary>
    /// The group header at index 4 and the group footer at index 8 enclose the detail sections at
    /// indices 5 to 7. Adding a detail section pushes every index after it up by one.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public CrystalDecisions.CrystalReports.Engine.Section GroupHeaderSection1
    {
        get
        {
            return this.ReportDefinition.Sections[4];
        }
    }
    
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public CrystalDecisions.CrystalReports.Engine.Section DetailSection1
    {
        get
        {
            return this.ReportDefinition.Sections[5];
        }
    }
    
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public CrystalDecisions.CrystalReports.Engine.Section DetailSection2
    {
        get
        {
            return this.ReportDefinition.Sections[6];
        }
    }
    
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public CrystalDecisions.CrystalReports.Engine.Section DetailSection3
    {
        get
        {
            return this.ReportDefinition.Sections[7];
        }
    }
    
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public CrystalDecisions.CrystalReports.Engine.Section GroupFooterSection1
    {
        get
        {
            return this.ReportDefinition.Sections[8];
        }
    }
    
    /// <summary>
    /// Two report footers sit at 9 and 10, and the page footer comes last at 11.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection1
    {
        get
        {
            return this.ReportDefinition.Sections[9];
        }
    }
    
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection2
    {
        get
        {
            return this.ReportDefinition.Sections[10];
        }
    }
    
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public CrystalDecisions.CrystalReports.Engine.Section PageFooterSection1
    {
        get
        {
            return this.ReportDefinition.Sections[11];
        }
    }

    /// <summary>
    /// Parameters are also read by position: ComparisonDateUsed is index 0 and ReportGroup is index
    /// 1. Reordering them in the layout would swap what these two properties return.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public CrystalDecisions.Shared.IParameterField Parameter__UAC_LINK_ComparisonDateUsed
    {
        get
        {
            return this.DataDefinition.ParameterFields[0];
        }
    }
    
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public CrystalDecisions.Shared.IParameterField Parameter__UAC_LINK_ReportGroup
    {
        get
        {
            return this.DataDefinition.ParameterFields[1];
        }
    }
}
}
