/*
 * Wraps the embedded InventorySales.rpt layout as a typed ReportClass. ResourceName and
 * FullResourceName locate the layout, and NewGenerator is fixed to true. The section and parameter
 * properties index straight into ReportDefinition.Sections and DataDefinition.ParameterFields. Its
 * accessors match InvalidPendTran's position for position: sections 0 to 4 and parameters 0 to 3.
 */
using CrystalDecisions.Shared;
using System.ComponentModel;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.ReportSource;

namespace ZendaVel.Reports
{
	public class InventorySales : ReportClass
	{
		public InventorySales()
		{
		}

		public override string ResourceName
		{
			get
			{
				return "InventorySales.rpt";
			}
			set
			{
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
			}
		}

		public override string FullResourceName
		{
			get
			{
				// This is the namespace-qualified form of ResourceName, so if the .rpt is renamed
				// or moved, both strings change.
				return "ZendaVel.Reports.InventorySales.rpt";
			}
			set
			{
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportHeaderSection1
		{
			get
			{
				return this.ReportDefinition.Sections[0];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section PageHeaderSection1
		{
			get
			{
				return this.ReportDefinition.Sections[1];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section DetailSection1
		{
			get
			{
				// DetailSection1 at 2 is the only detail section this class exposes. On a layout
				// with fewer than three sections, this getter would index past the end.
				return this.ReportDefinition.Sections[2];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection1
		{
			get
			{
				return this.ReportDefinition.Sections[3];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section PageFooterSection1
		{
			get
			{
				return this.ReportDefinition.Sections[4];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter__UAC_PracticeName
		{
			get
			{
				return this.DataDefinition.ParameterFields[0];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter__UAC_RegistrationName
		{
			get
			{
				return this.DataDefinition.ParameterFields[1];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter__UAC_Guid
		{
			get
			{
				// UAC_Guid sits at 2 here but at 8 in PatientLedger, so code that reads it must
				// use the property of the specific report class rather than a shared number.
				return this.DataDefinition.ParameterFields[2];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter__UAC_CoverPage
		{
			get
			{
				return this.DataDefinition.ParameterFields[3];
			}
		}
	}
}
