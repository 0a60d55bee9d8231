/*
 * Maps the embedded PatientLedger.rpt layout onto a typed ReportClass with far more section and
 * parameter accessors than the other report classes. The resource overrides name the layout to
 * load, and every other property reads ReportDefinition.Sections or DataDefinition.ParameterFields
 * by a hard-coded position. Those positions run from 0 to 36 for sections and from 0 to 10 for
 * parameters, and they must keep matching the order stored in the .rpt file. The digits in the
 * property names do not follow that order, so the index, not the name, decides which section comes
 * back.
 */
using CrystalDecisions.Shared;
using System.ComponentModel;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.ReportSource;

namespace ZendaVel.Reports
{
	public class PatientLedger : ReportClass
	{
		public PatientLedger()
		{
		}

		public override string ResourceName
		{
			get
			{
				return "PatientLedger.rpt";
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
				// This is the namespace-qualified partner of ResourceName, and both must change
				// together if the .rpt file is renamed or moved.
				return "ZendaVel.Reports.PatientLedger.rpt";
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
				// Two report headers at 0 and 1 and two page headers at 2 and 3 come first, so the
				// group headers start at 4.
				return this.ReportDefinition.Sections[0];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportHeaderSection2
		{
			get
			{
				return this.ReportDefinition.Sections[1];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section PageHeaderSection1
		{
			get
			{
				// PageHeaderSection1 at 2 and PageHeaderSection2 at 3 keep name and position in
				// step, unlike the group and detail sections that follow.
				return this.ReportDefinition.Sections[2];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section PageHeaderSection2
		{
			get
			{
				return this.ReportDefinition.Sections[3];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section GroupHeaderSection1
		{
			get
			{
				// Group headers fill positions 4 to 10 in the name order 1, 3, 4, 5, 6, 2, 7.
				// GroupHeaderSection1 is at 4, but GroupHeaderSection2 is at 9.
				return this.ReportDefinition.Sections[4];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section GroupHeaderSection3
		{
			get
			{
				return this.ReportDefinition.Sections[5];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section GroupHeaderSection4
		{
			get
			{
				return this.ReportDefinition.Sections[6];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section GroupHeaderSection5
		{
			get
			{
				return this.ReportDefinition.Sections[7];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section GroupHeaderSection6
		{
			get
			{
				// GroupHeaderSection6 at 8 ends the run of names 3, 4, 5, 6 that sits in order at
				// positions 5 to 8.
				return this.ReportDefinition.Sections[8];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section GroupHeaderSection2
		{
			get
			{
				// GroupHeaderSection2 comes after GroupHeaderSection6 at 8, and changing its index
				// to 5 would return the section that GroupHeaderSection3 reads.
				return this.ReportDefinition.Sections[9];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section GroupHeaderSection7
		{
			get
			{
				return this.ReportDefinition.Sections[10];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section DetailSection1
		{
			get
			{
				// Seven detail sections occupy positions 11 to 17, named 1, 5, 2, 3, 6, 4, 7 in
				// index order.
				return this.ReportDefinition.Sections[11];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section DetailSection5
		{
			get
			{
				// DetailSection5 is at 12, right after DetailSection1, and DetailSection2 follows
				// at 13.
				return this.ReportDefinition.Sections[12];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section DetailSection2
		{
			get
			{
				return this.ReportDefinition.Sections[13];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section DetailSection3
		{
			get
			{
				return this.ReportDefinition.Sections[14];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section DetailSection6
		{
			get
			{
				return this.ReportDefinition.Sections[15];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section DetailSection4
		{
			get
			{
				// DetailSection4 is at 16, one position before DetailSection7, which is the last
				// detail section at 17.
				return this.ReportDefinition.Sections[16];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section DetailSection7
		{
			get
			{
				return this.ReportDefinition.Sections[17];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section GroupFooterSection4
		{
			get
			{
				// Thirteen group footers run from 18 to 30, against seven group headers, and
				// GroupFooterSection4 comes first at 18.
				return this.ReportDefinition.Sections[18];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section GroupFooterSection2
		{
			get
			{
				return this.ReportDefinition.Sections[19];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section GroupFooterSection7
		{
			get
			{
				return this.ReportDefinition.Sections[20];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section GroupFooterSection8
		{
			get
			{
				return this.ReportDefinition.Sections[21];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section GroupFooterSection9
		{
			get
			{
				// GroupFooterSection8, 9 and 10 sit at 21, 22 and 23, a stretch where consecutive
				// names take consecutive positions.
				return this.ReportDefinition.Sections[22];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section GroupFooterSection10
		{
			get
			{
				return this.ReportDefinition.Sections[23];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section GroupFooterSection11
		{
			get
			{
				// GroupFooterSection11 at 24 comes before GroupFooterSection6 at 25, another place
				// where names and positions diverge.
				return this.ReportDefinition.Sections[24];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section GroupFooterSection6
		{
			get
			{
				return this.ReportDefinition.Sections[25];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section GroupFooterSection12
		{
			get
			{
				return this.ReportDefinition.Sections[26];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section GroupFooterSection13
		{
			get
			{
				return this.ReportDefinition.Sections[27];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section GroupFooterSection1
		{
			get
			{
				// GroupFooterSection1 is at 28, near the end of the group footers, followed by
				// GroupFooterSection3 at 29 and GroupFooterSection5 at 30.
				return this.ReportDefinition.Sections[28];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section GroupFooterSection3
		{
			get
			{
				return this.ReportDefinition.Sections[29];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section GroupFooterSection5
		{
			get
			{
				return this.ReportDefinition.Sections[30];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection3
		{
			get
			{
				// Report footers take positions 31 to 35 in the name order 3, 4, 5, 6, 1, so
				// ReportFooterSection1 is the last of them at 35.
				return this.ReportDefinition.Sections[31];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection4
		{
			get
			{
				return this.ReportDefinition.Sections[32];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection5
		{
			get
			{
				return this.ReportDefinition.Sections[33];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection6
		{
			get
			{
				return this.ReportDefinition.Sections[34];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection1
		{
			get
			{
				return this.ReportDefinition.Sections[35];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section PageFooterSection1
		{
			get
			{
				// This is the highest section index used, and on a layout with fewer than 37
				// sections this getter reads past the end of ReportDefinition.Sections.
				return this.ReportDefinition.Sections[36];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter__UAC_PracticeName
		{
			get
			{
				// There are eleven parameter fields at 0 to 10, and the first two share their
				// names and positions with InvalidPendTran and InventorySales.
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
		public IParameterField Parameter__UAC_ShowDetail
		{
			get
			{
				// UAC_ShowDetail takes position 2, which holds UAC_Guid in the other two report
				// classes.
				return this.DataDefinition.ParameterFields[2];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter__UAC_SubtotalByBilling
		{
			get
			{
				// UAC_SubtotalByBilling at 3 and UAC_SubtotalByProvider at 4 are adjacent, so
				// reordering them in the layout would swap what these two properties return.
				return this.DataDefinition.ParameterFields[3];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter__UAC_SubtotalByProvider
		{
			get
			{
				return this.DataDefinition.ParameterFields[4];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter__UAC_NewPage
		{
			get
			{
				// UAC_NewPage at 5 sits between the subtotal options at 3 and 4 and
				// UAC_ShowReferences at 6.
				return this.DataDefinition.ParameterFields[5];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter__UAC_ShowReferences
		{
			get
			{
				return this.DataDefinition.ParameterFields[6];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter__UAC_PatientInsurance
		{
			get
			{
				return this.DataDefinition.ParameterFields[7];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter__UAC_Guid
		{
			get
			{
				// UAC_Guid is at 8 here, so shared code must go through each class's own property
				// rather than a common index.
				return this.DataDefinition.ParameterFields[8];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter__UAC_CoverPage
		{
			get
			{
				return this.DataDefinition.ParameterFields[9];
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter__UAC_SimpleView
		{
			get
			{
				// UAC_SimpleView at 10 is the last parameter position read, and a layout with
				// fewer than eleven parameter fields would put it out of range.
				return this.DataDefinition.ParameterFields[10];
			}
		}
	}
}
