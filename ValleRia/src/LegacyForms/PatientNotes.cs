/*
 * Provides the patient notes window as five empty panels stacked top to bottom, handed to
 * WelnenixCallback.WelnenixLegacyPatientNotes.SetPatientNotes after InitializeComponent has
 * created them. Cross-tabbing follows the on-screen order and lands on the notes panel as the tab
 * stop.
 */
using System.Windows.Forms;
using System.ComponentModel;

namespace ValleRia.LegacyForms
{
    public class PatientNotes : BaseLegacyFrm, ISupportPanelCrossTabbing
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Only this panel is anchored on all four sides, so it takes up height changes; the strips
        /// above it are 29, 29, 29 and 33 high, so it begins at y 120.
        /// </summary>
        private System.Windows.Forms.Panel pnlNotes;
        private System.Windows.Forms.Panel pnlSaveButtons;
        private System.Windows.Forms.Panel pnlFormatButtons;
        private System.Windows.Forms.Panel pnlNoteType;
        private System.Windows.Forms.Panel pnlDateDescription;

        public PatientNotes()
        {
            InitializeComponent();

            // Placed after InitializeComponent because the panel fields stay null until it runs.
            WelnenixCallback.WelnenixLegacyPatientNotes.SetPatientNotes(pnlNotes, pnlFormatButtons, pnlSaveButtons, pnlNoteType, pnlDateDescription);
        }

        public override System.Drawing.Size GetMinWidthNHeight()
        {
            return new System.Drawing.Size(575, 411);
        }

        public override string GetWindowName()
        {
            return "PatientNotes";
        }

        #region ISupportPanelCrossTabbing Members

        public System.Windows.Forms.Panel[] GetPanelsInOrder()
        {
            // Matches the layout from top to bottom: y 0, 29, 58, 87, 120.
            return new Panel[] { pnlSaveButtons, pnlFormatButtons, pnlNoteType, pnlDateDescription, pnlNotes };
        }

        public System.Windows.Forms.Panel GetTabStop()
        {
            return this.pnlNotes;
        }

        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlNotes = new System.Windows.Forms.Panel();
            this.pnlSaveButtons = new System.Windows.Forms.Panel();
            this.pnlFormatButtons = new System.Windows.Forms.Panel();
            this.pnlNoteType = new System.Windows.Forms.Panel();
            this.pnlDateDescription = new System.Windows.Forms.Panel();
            this.SuspendLayout();

            this.pnlNotes.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlNotes.Location = new System.Drawing.Point(0, 120);
            this.pnlNotes.Name = "pnlNotes";
            this.pnlNotes.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlNotes.Size = new System.Drawing.Size(642, 89);
            this.pnlNotes.TabIndex = 0;

            this.pnlSaveButtons.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlSaveButtons.Location = new System.Drawing.Point(0, 0);
            this.pnlSaveButtons.Name = "pnlSaveButtons";
            this.pnlSaveButtons.Size = new System.Drawing.Size(642, 29);
            this.pnlSaveButtons.TabIndex = 1;

            this.pnlFormatButtons.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlFormatButtons.Location = new System.Drawing.Point(0, 29);
            this.pnlFormatButtons.Name = "pnlFormatButtons";
            this.pnlFormatButtons.Size = new System.Drawing.Size(642, 29);
            this.pnlFormatButtons.TabIndex = 2;

            this.pnlNoteType.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlNoteType.Location = new System.Drawing.Point(0, 58);
            this.pnlNoteType.Name = "pnlNoteType";
            this.pnlNoteType.Size = new System.Drawing.Size(642, 29);
            this.pnlNoteType.TabIndex = 3;

            this.pnlDateDescription.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlDateDescription.Location = new System.Drawing.Point(0, 87);
            this.pnlDateDescription.Name = "pnlDateDescription";
            this.pnlDateDescription.Size = new System.Drawing.Size(642, 33);
            this.pnlDateDescription.TabIndex = 4;

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(642, 208);
            this.Controls.Add(this.pnlDateDescription);
            this.Controls.Add(this.pnlNoteType);
            this.Controls.Add(this.pnlFormatButtons);
            this.Controls.Add(this.pnlSaveButtons);
            this.Controls.Add(this.pnlNotes);
            this.Name = "CollectionNotes";
            this.Text = "Patient Notes";
            this.ResumeLayout(false);

        }
        #endregion

    }
}
