/*
 * Typed wrapper over the embedded PatientList.rpt definition, naming eight sections and five
 * parameter fields by their fixed positions in ReportDefinition.Sections and
 * DataDefinition.ParameterFields. Its layout differs from the other list reports: the report
 * header is named ReportHeaderSection2, there are four detail sections, and a ReportTitle
 * parameter comes first. Because every accessor is a positional lookup, the order in the .rpt file
 * is what binds each name to a section or parameter.
 */
using System.ComponentModel;
using System.CodeDom.Compiler;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;

namespace ZendaVel.Reports
{
public class PatientList : CrystalDecisions.CrystalReports.Engine.ReportClass
{
        public PatientList() 
        {
        }

        /// <summary>
        /// Embedded report file name. The setter ignores assignments.
        /// </summary>
        public override string ResourceName { 
                get { return "PatientList.rpt";} 
                set { /* NOTE : Read Only Property */}
        }
        public override bool NewGenerator { 
                get { return true;} 
                set { /* NOTE : Read Only Property */} 
        }

        /// <summary>
        /// Literal resource path of the embedded .rpt, kept separately from the namespace
        /// declaration.
        /// </summary>
        public override string FullResourceName { 
                get { return "ZendaVel.Reports.PatientList.rpt";} 
                set { /* NOTE : Read Only Property */}
        }

	/// <summary>
	/// The name ends in 2, but the section is at index 0. The accessor returns whichever section is
	/// first.
	/// </summary>
	[Browsable (false),DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)] public CrystalDecisions.CrystalReports.Engine.Section ReportHeaderSection2 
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
	/// Four detail sections occupy positions 2 through 5, so the report footer lands at 6 and the
	/// page footer at 7.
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
	[Browsable (false),DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)] public CrystalDecisions.CrystalReports.Engine.Section DetailSection3 
	{
		get
		{
			return ReportDefinition.Sections[4];
		}
	}
	[Browsable (false),DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)] public CrystalDecisions.CrystalReports.Engine.Section DetailSection4 
	{
		get
		{
			return ReportDefinition.Sections[5];
		}
	}
	/// <summary>
	/// Index 6 rather than 3, because the extra detail sections come before it.
	/// </summary>
	[Browsable (false),DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)] public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection1 
	{
		get
		{
			return ReportDefinition.Sections[6];
		}
	}
	[Browsable (false),DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)] public CrystalDecisions.CrystalReports.Engine.Section PageFooterSection1 
	{
		get
		{
			return ReportDefinition.Sections[7];
		}
	}
	/// <summary>
	/// ReportTitle at position 0 pushes PracticeName and RegistrationName to 1 and 2.
	/// </summary>
	[Browsable (false),DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)] public CrystalDecisions.Shared.IParameterField Parameter__UAC_ReportTitle 
	{
		get
		{
			return DataDefinition.ParameterFields[0];
		}
	}
	[Browsable (false),DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)] public CrystalDecisions.Shared.IParameterField Parameter__UAC_PracticeName 
	{
		get
		{
			return DataDefinition.ParameterFields[1];
		}
	}
	[Browsable (false),DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)] public CrystalDecisions.Shared.IParameterField Parameter__UAC_RegistrationName 
	{
		get
		{
			return DataDefinition.ParameterFields[2];
		}
	}
	/// <summary>
	/// CoverPage comes before Guid here, at 3 and then 4. That is the reverse of
	/// CollectionStatusList and FeeScheduleTypeList, so index-based parameter code cannot be reused
	/// across these reports unchanged.
	/// </summary>
	[Browsable (false),DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)] public CrystalDecisions.Shared.IParameterField Parameter__UAC_CoverPage 
	{
		get
		{
			return DataDefinition.ParameterFields[3];
		}
	}
	[Browsable (false),DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)] public CrystalDecisions.Shared.IParameterField Parameter__UAC_Guid 
	{
		get
		{
			return DataDefinition.ParameterFields[4];
		}
	}
}
}
