/*
 * Typed wrapper over the embedded FeeScheduleTypeList.rpt definition, exposing five sections and
 * four parameter fields by name. Each property looks up a fixed index in ReportDefinition.Sections
 * or DataDefinition.ParameterFields, so the names only hold while the .rpt keeps the same order.
 * Its layout matches CollectionStatusList position for position, but that match is kept by hand in
 * both classes, not shared code. The resource name getters return literals, and their setters do
 * nothing.
 */
using System.ComponentModel;
using System.CodeDom.Compiler;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;

namespace ZendaVel.Reports
{
public class FeeScheduleTypeList : CrystalDecisions.CrystalReports.Engine.ReportClass
{
        public FeeScheduleTypeList() 
        {
        }

        /// <summary>
        /// File name of the embedded report. Any value assigned is discarded.
        /// </summary>
        public override string ResourceName { 
                get { return "FeeScheduleTypeList.rpt";} 
                set { /* NOTE : Read Only Property */}
        }
        public override bool NewGenerator { 
                get { return true;} 
                set { /* NOTE : Read Only Property */} 
        }

        /// <summary>
        /// Namespace-qualified literal for the embedded .rpt. It is not derived from the class's
        /// namespace, so renaming either leaves the other unchanged.
        /// </summary>
        public override string FullResourceName { 
                get { return "ZendaVel.Reports.FeeScheduleTypeList.rpt";} 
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
	/// With a single detail section at index 2, the footers follow at 3 and 4.
	/// </summary>
	[Browsable (false),DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)] public CrystalDecisions.CrystalReports.Engine.Section DetailSection1 
	{
		get
		{
			return ReportDefinition.Sections[2];
		}
	}
	/// <summary>
	/// The report footer comes before the page footer by position. Inserting a section earlier in
	/// the .rpt would make this accessor return a different section.
	/// </summary>
	[Browsable (false),DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)] public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection1 
	{
		get
		{
			return ReportDefinition.Sections[3];
		}
	}
	[Browsable (false),DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)] public CrystalDecisions.CrystalReports.Engine.Section PageFooterSection1 
	{
		get
		{
			return ReportDefinition.Sections[4];
		}
	}
	/// <summary>
	/// PracticeName 0, RegistrationName 1, Guid 2, CoverPage 3. Any index-based code filling these
	/// parameters depends on that order.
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
	[Browsable (false),DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)] public CrystalDecisions.Shared.IParameterField Parameter__UAC_Guid 
	{
		get
		{
			return DataDefinition.ParameterFields[2];
		}
	}
	[Browsable (false),DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)] public CrystalDecisions.Shared.IParameterField Parameter__UAC_CoverPage 
	{
		get
		{
			return DataDefinition.ParameterFields[3];
		}
	}
}
}
