/*
 * Typed wrapper over the embedded CollectionSummary.rpt definition, naming its eleven sections and
 * five parameter fields. As in the other report classes, every property is a positional lookup
 * into ReportDefinition.Sections or DataDefinition.ParameterFields, so each name depends entirely
 * on the order held in the .rpt file. This report adds group header and footer sections and a
 * ShowDetail parameter. As a result its footers sit at higher indexes than in the list reports,
 * and Guid and CoverPage move one position later.
 */
using System.ComponentModel;
using System.CodeDom.Compiler;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;

namespace ZendaVel.Reports
{
public class CollectionSummary : CrystalDecisions.CrystalReports.Engine.ReportClass
{
        public CollectionSummary() 
        {
        }

        /// <summary>
        /// Bare name of the embedded report file. Writes through the setter are ignored.
        /// </summary>
        public override string ResourceName { 
                get { return "CollectionSummary.rpt";} 
                set { /* NOTE : Read Only Property */}
        }
        public override bool NewGenerator { 
                get { return true;} 
                set { /* NOTE : Read Only Property */} 
        }

        /// <summary>
        /// Literal resource path that must match how the .rpt is embedded. It does not follow
        /// namespace changes on its own.
        /// </summary>
        public override string FullResourceName { 
                get { return "ZendaVel.Reports.CollectionSummary.rpt";} 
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
	/// Two group headers sit at positions 2 and 3, ahead of the detail section at 4.
	/// </summary>
	[Browsable (false),DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)] public CrystalDecisions.CrystalReports.Engine.Section GroupHeaderSection1 
	{
		get
		{
			return ReportDefinition.Sections[2];
		}
	}
	[Browsable (false),DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)] public CrystalDecisions.CrystalReports.Engine.Section GroupHeaderSection2 
	{
		get
		{
			return ReportDefinition.Sections[3];
		}
	}
	/// <summary>
	/// The detail section is at index 4 here, not 2 as in the two-header-free list reports, because
	/// the group headers come first.
	/// </summary>
	[Browsable (false),DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)] public CrystalDecisions.CrystalReports.Engine.Section DetailSection1 
	{
		get
		{
			return ReportDefinition.Sections[4];
		}
	}
	/// <summary>
	/// Group footers fill positions 5 to 8 in the name order 2, 3, 1, 4, so the number in a
	/// footer's name does not give its position. For example, GroupFooterSection1 is at index 7,
	/// not 5.
	/// </summary>
	[Browsable (false),DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)] public CrystalDecisions.CrystalReports.Engine.Section GroupFooterSection2 
	{
		get
		{
			return ReportDefinition.Sections[5];
		}
	}
	[Browsable (false),DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)] public CrystalDecisions.CrystalReports.Engine.Section GroupFooterSection3 
	{
		get
		{
			return ReportDefinition.Sections[6];
		}
	}
	[Browsable (false),DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)] public CrystalDecisions.CrystalReports.Engine.Section GroupFooterSection1 
	{
		get
		{
			return ReportDefinition.Sections[7];
		}
	}
	[Browsable (false),DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)] public CrystalDecisions.CrystalReports.Engine.Section GroupFooterSection4 
	{
		get
		{
			return ReportDefinition.Sections[8];
		}
	}
	/// <summary>
	/// Report footer at 9 and page footer at 10 close the collection. Adding or removing a group in
	/// the .rpt shifts both.
	/// </summary>
	[Browsable (false),DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)] public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection1 
	{
		get
		{
			return ReportDefinition.Sections[9];
		}
	}
	[Browsable (false),DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)] public CrystalDecisions.CrystalReports.Engine.Section PageFooterSection1 
	{
		get
		{
			return ReportDefinition.Sections[10];
		}
	}
	/// <summary>
	/// PracticeName and RegistrationName keep positions 0 and 1, as in the other collection report.
	/// </summary>
	[Browsable (false),DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)] public CrystalDecisions.Shared.IParameterField Parameter__UAC_PracticeName 
	{
		get
		{
			return DataDefinition.ParameterFields[0];
		}
	}
	[Browsable (false),DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)] public CrystalDecisions.Shared.IParameterField Parameter__UAC_RegistrationName 
	{
		get
		{
			return DataDefinition.ParameterFields[1];
		}
	}
	/// <summary>
	/// ShowDetail takes position 2, which puts Guid at 3 and CoverPage at 4. In
	/// CollectionStatusList, by contrast, Guid is at 2 and CoverPage at 3.
	/// </summary>
	[Browsable (false),DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)] public CrystalDecisions.Shared.IParameterField Parameter__UAC_ShowDetail 
	{
		get
		{
			return DataDefinition.ParameterFields[2];
		}
	}
	[Browsable (false),DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)] public CrystalDecisions.Shared.IParameterField Parameter__UAC_Guid 
	{
		get
		{
			return DataDefinition.ParameterFields[3];
		}
	}
	[Browsable (false),DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)] public CrystalDecisions.Shared.IParameterField Parameter__UAC_CoverPage 
	{
		get
		{
			return DataDefinition.ParameterFields[4];
		}
	}
}
}
