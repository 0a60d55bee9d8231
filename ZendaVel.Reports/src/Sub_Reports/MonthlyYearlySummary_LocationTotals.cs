/*
 * Typed wrapper over the embedded MonthlyYearlySummary_LocationTotals.rpt definition, naming its
 * six sections by fixed position in ReportDefinition.Sections. Unlike the top-level reports, it
 * exposes no parameter field accessors. Its resource path names a folder that differs from the
 * namespace in spelling. As elsewhere, each accessor depends on the section order stored in the
 * .rpt file, not on the section's name.
 */
using System.ComponentModel;
using System.CodeDom.Compiler;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;

namespace ZendaVel.Reports.Sub_Reports
{
public class MonthlyYearlySummary_LocationTotals : CrystalDecisions.CrystalReports.Engine.ReportClass
{
        public MonthlyYearlySummary_LocationTotals() 
        {
        }

        /// <summary>
        /// File name of the embedded report. The setter ignores values.
        /// </summary>
        public override string ResourceName { 
                get { return "MonthlyYearlySummary_LocationTotals.rpt";} 
                set { /* NOTE : Read Only Property */}
        }
        public override bool NewGenerator { 
                get { return true;} 
                set { /* NOTE : Read Only Property */} 
        }

        /// <summary>
        /// The path spells the folder "Sub Reports" with a space, while the namespace uses an
        /// underscore. This literal must therefore be kept in step with the embedded resource name
        /// rather than with the namespace.
        /// </summary>
        public override string FullResourceName { 
                get { return "ZendaVel.Reports.Sub Reports.MonthlyYearlySummary_LocationTotals.rpt";} 
                set { /* NOTE : Read Only Property */}
        }

	[Browsable (false),DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)] public CrystalDecisions.CrystalReports.Engine.Section ReportHeaderSection1 
	{
		get
		{
			return ReportDefinition.Sections[0];
		}
	}
	[Browsable (false),DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)] public CrystalDecisions.CrystalReports.Engine.Section PageHeaderSection1 
	{
		get
		{
			return ReportDefinition.Sections[1];
		}
	}
	/// <summary>
	/// Two detail sections sit at positions 2 and 3.
	/// </summary>
	[Browsable (false),DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)] public CrystalDecisions.CrystalReports.Engine.Section DetailSection1 
	{
		get
		{
			return ReportDefinition.Sections[2];
		}
	}
	[Browsable (false),DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)] public CrystalDecisions.CrystalReports.Engine.Section DetailSection2 
	{
		get
		{
			return ReportDefinition.Sections[3];
		}
	}
	/// <summary>
	/// The report footer is at 4 and the page footer at 5, one later than in the single-detail list
	/// reports because of the second detail section.
	/// </summary>
	[Browsable (false),DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)] public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection1 
	{
		get
		{
			return ReportDefinition.Sections[4];
		}
	}
	[Browsable (false),DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)] public CrystalDecisions.CrystalReports.Engine.Section PageFooterSection1 
	{
		get
		{
			return ReportDefinition.Sections[5];
		}
	}
}
}
