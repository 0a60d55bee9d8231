/*
 * Exposes the embedded ClaimsManagementProcessChangeResults.rpt layout as a typed report document
 * with fifteen sections and six parameters. ResourceName and FullResourceName tell the ReportClass
 * base which embedded resource to load. The Section and IParameterField properties then index into
 * the loaded layout's ReportDefinition and DataDefinition, so they are only as correct as the
 * positions they hard-code.
 */
using System.ComponentModel;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace ZendaVel.Reports
{
	public class ClaimsManagementProcessChangeResults : ReportClass
	{
		public ClaimsManagementProcessChangeResults()
		{
		}
		
		public override string ResourceName
		{
			get { return "ClaimsManagementProcessChangeResults.rpt"; }
			// Empty setters here and below make every override return its constant, regardless of
			// what is assigned.
			set { /* do nothing */ }
		}
		public override bool NewGenerator
		{
			get { return true; }
			set { /* do nothing */ }
		}

		public override string FullResourceName
		{
			// The namespace-qualified name must match the embedded .rpt resource, or the layout
			// cannot be loaded.
			get { return "ZendaVel.Reports.ClaimsManagementProcessChangeResults.rpt"; }
			set { /* do nothing */ }
		}
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportHeaderSection2
		{
			// Property names do not track positions. The first section is called
			// ReportHeaderSection2, and later names are out of numeric order too, so the index is
			// what decides which section a property returns.
			get { return ReportDefinition.Sections[0];}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section PageHeaderSection1
		{
			get { return ReportDefinition.Sections[1];}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section GroupHeaderSection4
		{
			// The four group headers occupy indices 2 to 5 in the order 4, 1, 3, 2 by name. Code
			// that needs the outermost group should take this property, not GroupHeaderSection1.
			get { return ReportDefinition.Sections[2];}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section GroupHeaderSection1
		{
			get { return ReportDefinition.Sections[3];}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section GroupHeaderSection3
		{
			get { return ReportDefinition.Sections[4];}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section GroupHeaderSection2
		{
			get { return ReportDefinition.Sections[5];}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section DetailSection1
		{
			// There are two detail sections, at indices 6 and 7, even though their names are 1 and
			// 3.
			get { return ReportDefinition.Sections[6];}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section DetailSection3
		{
			get { return ReportDefinition.Sections[7];}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section GroupFooterSection1
		{
			// The group footers at indices 8 to 11 run 1 to 4 by name, which is the reverse of the
			// header naming above.
			get { return ReportDefinition.Sections[8];}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section GroupFooterSection2
		{
			get { return ReportDefinition.Sections[9];}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section GroupFooterSection3
		{
			get { return ReportDefinition.Sections[10];}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section GroupFooterSection4
		{
			get { return ReportDefinition.Sections[11];}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection1
		{
			// Two report footers, at 12 and 13, come before the page footer, which is the last
			// section at index 14.
			get { return ReportDefinition.Sections[12];}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection2
		{
			get { return ReportDefinition.Sections[13];}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section PageFooterSection1
		{
			get { return ReportDefinition.Sections[14];}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter__UAC_ReportTitle
		{
			// Six parameters are indexed 0 to 5. ReportTitle comes first here, which shifts
			// PracticeName and every later parameter one place compared with the list reports.
			get { return DataDefinition.ParameterFields[0]; }
		}
 
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter__UAC_PracticeName
		{
			get { return DataDefinition.ParameterFields[1]; }
		}
 
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter__UAC_RegistrationName
		{
			get { return DataDefinition.ParameterFields[2]; }
		}
 
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter__UAC_CoverPage
		{
			get { return DataDefinition.ParameterFields[3]; }
		}
 
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter__UAC_Guid
		{
			get { return DataDefinition.ParameterFields[4]; }
		}
 
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter__UAC_IncludeDetail
		{
			// IncludeDetail is the last parameter, at index 5. Adding or reordering parameters in
			// the layout changes what each of these properties returns.
			get { return DataDefinition.ParameterFields[5]; }
		}
	}
}
