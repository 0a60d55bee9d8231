/*
 * Wraps the embedded GuarantorList.rpt layout as a typed Crystal ReportClass. The base class finds
 * the layout by the resource names returned here. The other properties reach its nine sections and
 * four parameter fields by position. Every overridden setter ignores its value, so the names and
 * the generator flag cannot be changed at run time.
 */
namespace ZendaVel.Reports
{
    #region Namespaces.

using CrystalDecisions.Shared;
using System.ComponentModel;

using CrystalDecisions.Windows.Forms;


    #endregion

public class GuarantorList : CrystalDecisions.CrystalReports.Engine.ReportClass
{
  
    public GuarantorList()
    {
    }
    
    /// <summary>
    /// This is the short file name. FullResourceName gives the same name with the namespace in
    /// front.
    /// </summary>
    public override string ResourceName
    {
        get
        {
            return "GuarantorList.rpt";
        }
        set
        {
            // do nothing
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
            // do nothing
        }
    }
    
    /// <summary>
    /// This is the namespace ZendaVel.Reports joined to ResourceName, so the two strings have to be
    /// changed together.
    /// </summary>
    public override string FullResourceName
    {
        get
        {
            return "ZendaVel.Reports.GuarantorList.rpt";
        }
        set
        {
            // do nothing
        }
    }
    
    /// <summary>
    /// Each section property picks ReportDefinition.Sections by position, not by name. The indices
    /// run from 0 here to 8 for PageFooterSection1. If sections are inserted or reordered in the
    /// layout, these properties return different sections, so the indices must be updated along
    /// with the .rpt file.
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
    
    /// <summary>
    /// DetailSection4 is at index 3, ahead of DetailSection2 and DetailSection3. The number in a
    /// name does not follow the order in the collection.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public CrystalDecisions.CrystalReports.Engine.Section DetailSection4
    {
        get
        {
            return this.ReportDefinition.Sections[3];
        }
    }
    
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public CrystalDecisions.CrystalReports.Engine.Section DetailSection2
    {
        get
        {
            return this.ReportDefinition.Sections[4];
        }
    }
    
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public CrystalDecisions.CrystalReports.Engine.Section DetailSection3
    {
        get
        {
            return this.ReportDefinition.Sections[5];
        }
    }
    
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public CrystalDecisions.CrystalReports.Engine.Section DetailSection5
    {
        get
        {
            return this.ReportDefinition.Sections[6];
        }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection1
    {
        get
        {
            return this.ReportDefinition.Sections[7];
        }
    }
    
    /// <summary>
    /// The report footer comes before the page footer in the collection, at index 7 against 8.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public CrystalDecisions.CrystalReports.Engine.Section PageFooterSection1
    {
        get
        {
            return this.ReportDefinition.Sections[8];
        }
    }

    /// <summary>
    /// Parameter accessors also index DataDefinition.ParameterFields by position, 0 to 3 in the
    /// order declared here. Renaming a parameter inside the layout leaves them working, but
    /// reordering the parameters makes each property return a different field.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public CrystalDecisions.Shared.IParameterField Parameter__UAC_PracticeName
    {
        get
        {
            return this.DataDefinition.ParameterFields[0];
        }
    }
    
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public CrystalDecisions.Shared.IParameterField Parameter__UAC_RegistrationName
    {
        get
        {
            return this.DataDefinition.ParameterFields[1];
        }
    }
    
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public CrystalDecisions.Shared.IParameterField Parameter__UAC_Guid
    {
        get
        {
            return this.DataDefinition.ParameterFields[2];
        }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public CrystalDecisions.Shared.IParameterField Parameter__UAC_CoverPage
    {
        get
        {
            return this.DataDefinition.ParameterFields[3];
        }
    }
}
}
