/*
 * Wraps the embedded PlaceOfServiceList.rpt layout as a typed report document. ReportClass loads
 * the resource named below, and the Section and IParameterField properties read fixed positions
 * from the loaded layout's ReportDefinition and DataDefinition.
 */
using System.ComponentModel;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace ZendaVel.Reports
{
	public class PlaceOfServiceList : ReportClass
	{
		public PlaceOfServiceList()
		{
		}
		
		public override string ResourceName
		{
			get { return "PlaceOfServiceList.rpt"; }
			// Values assigned here and in the next two setters are ignored, so the getters always
			// return these constants.
			set { /* do nothing */ }
		}
		public override bool NewGenerator
		{
			get { return true; }
			set { /* do nothing */ }
		}

		public override string FullResourceName
		{
			// This must match the embedded resource's namespace-qualified name; otherwise the
			// report cannot be loaded.
			get { return "ZendaVel.Reports.PlaceOfServiceList.rpt"; }
			set { /* do nothing */ }
		}
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportHeaderSection1
		{
			// The section order is report header, page header, detail, report footer, page footer,
			// at indices 0 to 4. An index beyond the layout's section count throws.
			get { return ReportDefinition.Sections[0];}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section PageHeaderSection1
		{
			get { return ReportDefinition.Sections[1];}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section DetailSection1
		{
			get { return ReportDefinition.Sections[2];}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection1
		{
			get { return ReportDefinition.Sections[3];}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section PageFooterSection1
		{
			get { return ReportDefinition.Sections[4];}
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
		public IParameterField Parameter__UAC_Guid
		{
			// Guid at 2 and CoverPage at 3 follow the same order as LocationList, not
			// BillingStatusCodeList. Reordering parameters in the layout silently remaps these
			// properties.
			get { return DataDefinition.ParameterFields[2]; }
		}
 
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter__UAC_CoverPage
		{
			get { return DataDefinition.ParameterFields[3]; }
		}
	}
}
