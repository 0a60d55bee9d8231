/*
 * Wraps the embedded LocationList.rpt layout as a typed report document. The ReportClass base
 * loads the resource named by the properties below, and the Section and IParameterField properties
 * then read fixed positions from that loaded layout's definitions.
 */
using System.ComponentModel;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace ZendaVel.Reports
{
	public class LocationList : ReportClass
	{
		public LocationList()
		{
		}
		
		public override string ResourceName
		{
			get { return "LocationList.rpt"; }
			// Assignments to this property and the next two are discarded, so each getter always
			// returns its constant.
			set { /* do nothing */ }
		}
		public override bool NewGenerator
		{
			get { return true; }
			set { /* do nothing */ }
		}

		public override string FullResourceName
		{
			// This must match the embedded resource's namespace-qualified name, or loading fails.
			get { return "ZendaVel.Reports.LocationList.rpt"; }
			set { /* do nothing */ }
		}
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportHeaderSection1
		{
			// Five sections, 0 to 4, in the order report header, page header, detail, report
			// footer, page footer. If the layout's sections are reordered, these properties
			// silently point elsewhere.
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
			// Guid is 2 and CoverPage is 3 here, the opposite of BillingStatusCodeList. Check the
			// report's own parameter order before reusing an index.
			get { return DataDefinition.ParameterFields[2]; }
		}
 
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter__UAC_CoverPage
		{
			get { return DataDefinition.ParameterFields[3]; }
		}
	}
}
