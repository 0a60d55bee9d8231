/*
 * Strongly typed Crystal Reports class for the Dependent.rpt layout; CachedDependent.CreateReport
 * creates its instances. The engine finds the layout through ResourceName and FullResourceName.
 * The remaining properties return the layout's sections and parameter fields by position, so they
 * are correct only while the embedded layout keeps that order.
 */
namespace ZendaVel.Reports
{
    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.Shared;
    using System.ComponentModel;

    public class Dependent : ReportClass
    {
        public Dependent()
        {
        }

        /// <summary>
        /// Overridden to a constant true. The empty setter means the value cannot be changed at run
        /// time.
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

        public override string ResourceName
        {
            get { return "Dependent.rpt"; }
            set { }
        }

        /// <summary>
        /// The namespace-qualified manifest name of the embedded layout. Renaming the .rpt or
        /// moving it to another namespace means changing this string to match.
        /// </summary>
        public override string FullResourceName
        {
            get { return "ZendaVel.Reports.Dependent.rpt"; }
            set { }
        }

        /// <summary>
        /// Sections are read by index from ReportDefinition.Sections: ReportHeaderSection1 is 0,
        /// PageHeaderSection1 1, DetailSection1 2, ReportFooterSection1 3 and PageFooterSection1 4.
        /// Adding or reordering sections in the layout shifts these indices.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public CrystalDecisions.CrystalReports.Engine.Section DetailSection1
        {
            get
            {
                return this.ReportDefinition.Sections[2];
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public CrystalDecisions.CrystalReports.Engine.Section PageFooterSection1
        {
            get
            {
                return this.ReportDefinition.Sections[4];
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

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public CrystalDecisions.CrystalReports.Engine.Section ReportFooterSection1
        {
            get
            {
                return this.ReportDefinition.Sections[3];
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public CrystalDecisions.CrystalReports.Engine.Section ReportHeaderSection1
        {
            get
            {
                return this.ReportDefinition.Sections[0];
            }
        }

        /// <summary>
        /// Parameter fields are also positional: Parameter__UAC_PracticeName is 0,
        /// Parameter__UAC_RegistrationName 1, Parameter__UAC_Guid 2 and Parameter__UAC_CoverPage 3.
        /// The order is the layout's, not the order of these properties, so a parameter inserted
        /// earlier in the report moves every later index.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter__UAC_CoverPage
        {
            get
            {
                return this.DataDefinition.ParameterFields[3];
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public IParameterField Parameter__UAC_Guid
        {
            get
            {
                return this.DataDefinition.ParameterFields[2];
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

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public IParameterField Parameter__UAC_RegistrationName
        {
            get
            {
                return this.DataDefinition.ParameterFields[1];
            }
        }
    }
}
