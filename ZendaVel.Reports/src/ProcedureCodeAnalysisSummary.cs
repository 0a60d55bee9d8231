/*
 * Strongly typed Crystal Reports class for ProcedureCodeAnalysisSummary.rpt, created by
 * CachedProcedureCodeAnalysisSummary.CreateReport. The engine locates the embedded layout through
 * the two resource names. Every other property reads a parameter field or a section by fixed
 * position. It maps eight parameters and sixteen sections (indices 0 to 15), and several suffixes
 * in the property names differ from the order in which those sections appear in the collection.
 */
namespace ZendaVel.Reports
{
    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.Shared;
    using System.ComponentModel;

    public class ProcedureCodeAnalysisSummary : ReportClass
    {
        public ProcedureCodeAnalysisSummary()
        {
        }

        /// <summary>
        /// Always true; the empty setter makes assignments a no-op.
        /// </summary>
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

        /// <summary>
        /// ResourceName is the bare file name, and FullResourceName below adds the ZendaVel.Reports
        /// namespace prefix. Both have to describe the same embedded .rpt.
        /// </summary>
        public override string ResourceName
        {
            get { return "ProcedureCodeAnalysisSummary.rpt"; }
            set { }
        }

        public override string FullResourceName
        {
            get { return "ZendaVel.Reports.ProcedureCodeAnalysisSummary.rpt"; }
            set { }
        }

        /// <summary>
        /// ShowDetails and GROUPBY come last in the layout's parameter list, at 6 and 7, although
        /// they are declared first here. The full order is PracticeName 0, RegistrationName 1,
        /// NonSpecificTransactions 2, ReportTitle 3, Guid 4, CoverPage 5, ShowDetails 6, GROUPBY 7.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter__UAC_ShowDetails
        {
            get
            {
                return this.DataDefinition.ParameterFields[6];
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public IParameterField Parameter__UAC_GROUPBY
        {
            get
            {
                return this.DataDefinition.ParameterFields[7];
            }
        }


        /// <summary>
        /// A parameter inserted in the layout ahead of CoverPage would move it and every later
        /// field up by one. These getters would then return the wrong fields until their indices
        /// are updated.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter__UAC_CoverPage
        {
            get
            {
                return this.DataDefinition.ParameterFields[5];
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public IParameterField Parameter__UAC_Guid
        {
            get
            {
                return this.DataDefinition.ParameterFields[4];
            }
        }

        /// <summary>
        /// NonSpecificTransactions at 2 and ReportTitle at 3 sit between the registration name and
        /// Guid. That is why Guid and CoverPage are at 4 and 5 here.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter__UAC_NonSpecificTransactions
        {
            get
            {
                return this.DataDefinition.ParameterFields[2];
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public IParameterField Parameter__UAC_PracticeName
        {
            get
            {
                return this.DataDefinition.ParameterFields[0];
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public IParameterField Parameter__UAC_RegistrationName
        {
            get
            {
                return this.DataDefinition.ParameterFields[1];
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public IParameterField Parameter__UAC_ReportTitle
        {
            get
            {
                return this.DataDefinition.ParameterFields[3];
            }
        }

        /// <summary>
        /// The four detail sections occupy 5 to 8 in the order DetailSection3, DetailSection1,
        /// DetailSection5, DetailSection2. For example, the first detail section in the collection
        /// is DetailSection3 at 5, and DetailSection1 is the second, at 6.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public CrystalDecisions.CrystalReports.Engine.Section DetailSection1
        {
            get
            {
                return this.ReportDefinition.Sections[6];
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public CrystalDecisions.CrystalReports.Engine.Section DetailSection2
        {
            get
            {
                return this.ReportDefinition.Sections[8];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section DetailSection3
        {
            get
            {
                return this.ReportDefinition.Sections[5];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section DetailSection5
        {
            get
            {
                return this.ReportDefinition.Sections[7];
            }
        }

        /// <summary>
        /// Group footers follow the details at 9 to 11, in the order GroupFooterSection3,
        /// GroupFooterSection1, GroupFooterSection2.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section GroupFooterSection1
        {
            get
            {
                return this.ReportDefinition.Sections[10];
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public CrystalDecisions.CrystalReports.Engine.Section GroupFooterSection2
        {
            get
            {
                return this.ReportDefinition.Sections[11];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section GroupFooterSection3
        {
            get
            {
                return this.ReportDefinition.Sections[9];
            }
        }

        /// <summary>
        /// Group headers sit at 2 to 4 in the order GroupHeaderSection2, GroupHeaderSection1,
        /// GroupHeaderSection3. So the property with suffix 1 is at index 3, and the one with
        /// suffix 2 is at index 2.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section GroupHeaderSection1
        {
            get
            {
                return this.ReportDefinition.Sections[3];
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public CrystalDecisions.CrystalReports.Engine.Section GroupHeaderSection2
        {
            get
            {
                return this.ReportDefinition.Sections[2];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section GroupHeaderSection3
        {
            get
            {
                return this.ReportDefinition.Sections[4];
            }
        }

        /// <summary>
        /// The page footer is the last section, at 15, after the three report footers.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section PageFooterSection1
        {
            get
            {
                return this.ReportDefinition.Sections[15];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section PageHeaderSection1
        {
            get
            {
                return this.ReportDefinition.Sections[1];
            }
        }

        /// <summary>
        /// Report footers are at 12, 13 and 14, while their names end in 1, 2 and 4. The suffix
        /// cannot be used to compute the index: ReportFooterSection4 is at 14.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection1
        {
            get
            {
                return this.ReportDefinition.Sections[12];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection2
        {
            get
            {
                return this.ReportDefinition.Sections[13];
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection4
        {
            get
            {
                return this.ReportDefinition.Sections[14];
            }
        }

        /// <summary>
        /// Only the report header at 0 and the page header at 1 keep the same positions as in
        /// Dependent and PatientsHoldCode. Every later index is particular to this layout.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public CrystalDecisions.CrystalReports.Engine.Section ReportHeaderSection1
        {
            get
            {
                return this.ReportDefinition.Sections[0];
            }
        }


    }
}
