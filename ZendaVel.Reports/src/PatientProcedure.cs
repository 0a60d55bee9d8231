/*
 * Exposes the embedded PatientProcedure.rpt layout as a typed report document with one grouping
 * level, eight sections and six parameters. ReportClass loads the resource named below, and each
 * Section or IParameterField property then returns whatever sits at its hard-coded position in the
 * loaded layout.
 */
using System.ComponentModel;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace ZendaVel.Reports
{
	public class PatientProcedure : ReportClass
	{
		public PatientProcedure()
		{
		}

		public override string ResourceName
		{
			get { return "PatientProcedure.rpt"; }
			// Empty setters here and on the next two properties keep every getter returning its
			// constant.
			set { /* do nothing */ }
		}
		public override bool NewGenerator
		{
			get { return true; }
			set { /* do nothing */ }
		}

		public override string FullResourceName
		{
			// This must match the namespace-qualified name of the embedded .rpt resource, or the
			// layout will not load.
			get { return "ZendaVel.Reports.PatientProcedure.rpt"; }
			set { /* do nothing */ }
		}
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportHeaderSection1
		{
			get { return ReportDefinition.Sections[0];}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section PageHeaderSection1
		{
			get { return ReportDefinition.Sections[1];}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section GroupHeaderSection1
		{
			// The single group wraps the detail section: header at index 2, detail at 3, footer at
			// 4.
			get { return ReportDefinition.Sections[2];}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section DetailSection1
		{
			get { return ReportDefinition.Sections[3];}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section GroupFooterSection1
		{
			get { return ReportDefinition.Sections[4];}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection3
		{
			// Two report footers follow the group. The one named ReportFooterSection3 comes first,
			// at index 5, and ReportFooterSection1 comes second, at 6. The page footer is last, at
			// 7.
			get { return ReportDefinition.Sections[5];}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection1
		{
			get { return ReportDefinition.Sections[6];}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section PageFooterSection1
		{
			get { return ReportDefinition.Sections[7];}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter__UAC_PracticeName
		{
			get { return DataDefinition.ParameterFields[0]; }
		}
 
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter__UAC_RegistrationName
		{
			get { return DataDefinition.ParameterFields[1]; }
		}
 
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter__UAC_SubtotalByProvider
		{
			// SubtotalByProvider and NewPage sit at indices 2 and 3 between the shared parameters.
			// This pushes Guid to 4 and CoverPage to 5, so these indices differ from every other
			// report class.
			get { return DataDefinition.ParameterFields[2]; }
		}
 
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter__UAC_NewPage
		{
			get { return DataDefinition.ParameterFields[3]; }
		}
 
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter__UAC_Guid
		{
			get { return DataDefinition.ParameterFields[4]; }
		}
 
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter__UAC_CoverPage
		{
			get { return DataDefinition.ParameterFields[5]; }
		}
	}
}
