/*
 * Exposes the embedded BillingStatusCodeList.rpt layout as a typed report document. The
 * ReportClass base loads the resource named by the properties below, and every Section and
 * IParameterField property then reads directly from that loaded layout's ReportDefinition and
 * DataDefinition.
 */
using System.ComponentModel;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace ZendaVel.Reports
{
	public class BillingStatusCodeList : ReportClass
	{
		public BillingStatusCodeList()
		{
		}
		
		public override string ResourceName
		{
			// This setter and the ones below discard any assigned value, so each getter always
			// returns its fixed constant, whatever a caller or designer writes.
			get { return "BillingStatusCodeList.rpt"; }
			set { /* do nothing */ }
		}
		public override bool NewGenerator
		{
			get { return true; }
			set { /* do nothing */ }
		}

		public override string FullResourceName
		{
			// This must match the namespace-qualified name under which the .rpt file is embedded;
			// renaming or moving the file breaks loading.
			get { return "ZendaVel.Reports.BillingStatusCodeList.rpt"; }
			set { /* do nothing */ }
		}
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportHeaderSection1
		{
			// Sections are fetched by position, 0 to 4 in this file. Reordering sections in the
			// layout silently changes which section each property returns, and an index past the
			// last section throws.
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
			// Indices follow this report's own parameter list. Here CoverPage is 2 and Guid is 3,
			// the reverse of LocationList, so indices cannot be copied between report classes.
			get { return DataDefinition.ParameterFields[0]; }
		}
 
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter__UAC_RegistrationName
		{
			get { return DataDefinition.ParameterFields[1]; }
		}
 
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter__UAC_CoverPage
		{
			get { return DataDefinition.ParameterFields[2]; }
		}
 
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter__UAC_Guid
		{
			get { return DataDefinition.ParameterFields[3]; }
		}
	}
}
