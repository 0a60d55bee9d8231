/*
 * Strongly typed Crystal Reports class for PatientsHoldCode.rpt, instantiated by
 * CachedPatientsHoldCode.CreateReport. Its two resource-name overrides let the engine load the
 * embedded layout. Its other properties index the layout's five sections and four parameter fields
 * by fixed position, which ties them to the current layout.
 */
namespace ZendaVel.Reports
{
    using CrystalDecisions.CrystalReports.Engine;
    using CrystalDecisions.Shared;
    using System.ComponentModel;

    public class PatientsHoldCode : ReportClass
    {
        public PatientsHoldCode()
        {
        }

        /// <summary>
        /// A constant true; assignments are dropped by the empty setter.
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
            get { return "PatientsHoldCode.rpt"; }
            set { }
        }

        /// <summary>
        /// Must equal the manifest name under which PatientsHoldCode.rpt is embedded, namespace
        /// included. If the resource is renamed or moved, this string has to follow.
        /// </summary>
        public override string FullResourceName
        {
            get { return "ZendaVel.Reports.PatientsHoldCode.rpt"; }
            set { }
        }

        /// <summary>
        /// The section collection runs report header 0, page header 1, detail 2, report footer 3,
        /// page footer 4. Each getter hard-codes one of these numbers. A section added in the
        /// layout before DetailSection1, for example, would make index 2 return that new section.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section DetailSection1
        {
            get
            {
                return this.ReportDefinition.Sections[2];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CrystalDecisions.CrystalReports.Engine.Section PageFooterSection1
        {
            get
            {
                return this.ReportDefinition.Sections[4];
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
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
        /// Parameters sit at PracticeName 0, RegistrationName 1, Guid 2, CoverPage 3 in
        /// DataDefinition.ParameterFields. The property declaration order here is different and has
        /// no effect; only the index inside each getter matters.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public IParameterField Parameter__UAC_CoverPage
        {
            get
            {
                return this.DataDefinition.ParameterFields[3];
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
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

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IParameterField Parameter__UAC_RegistrationName
        {
            get
            {
                return this.DataDefinition.ParameterFields[1];
            }
        }
    }
}
