/*
 * Provides the EDI notes window as five empty panels stacked top to bottom, which the constructor
 * passes to WelnenixCallback.WelnenixLegacyInsuranceNarrativeNotesView.SetInsuranceNarrativeNotes
 * after InitializeComponent creates them. GetPanelsInOrder lists them in on-screen order, and
 * GetTabStop picks the notes panel.
 */
using System.Windows.Forms;
using System.ComponentModel;


namespace ValleRia.LegacyForms
{
    public class InsuranceNarrativeNotesView : BaseLegacyFrm, ISupportPanelCrossTabbing
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Only the notes panel is anchored on all four sides, so it takes any change in form
        /// height; it starts at y 221, and its height of 197 reaches the client height, 221 + 197 =
        /// 418.
        /// </summary>
        private System.Windows.Forms.Panel pnlNotes;
        private System.Windows.Forms.Panel pnlSaveButtons;
        private System.Windows.Forms.Panel pnlFormatButtons;
        private System.Windows.Forms.Panel pnlDateDescription;
        private System.Windows.Forms.Panel pnlNarrEDINotes;

        public InsuranceNarrativeNotesView()
        {
            InitializeComponent();

            // Runs after InitializeComponent because the panel fields are null before it; the
            // argument order here differs from the on-screen order.
            WelnenixCallback.WelnenixLegacyInsuranceNarrativeNotesView.SetInsuranceNarrativeNotes(pnlNotes, pnlFormatButtons, pnlSaveButtons, pnlDateDescription, pnlNarrEDINotes);
        }

        public override System.Drawing.Size GetMinWidthNHeight()
        {
            return new System.Drawing.Size(680, 400);
        }

        public override string GetWindowName()
        {
            return "InsuranceNarrativeNotes";
        }

        #region ISupportPanelCrossTabbing Members

        public System.Windows.Forms.Panel[] GetPanelsInOrder()
        {
            // Follows the top-to-bottom order of the designed y positions: 0, 29, 58, 91, 221.
            return new Panel[] { pnlSaveButtons, pnlFormatButtons, pnlDateDescription, pnlNarrEDINotes, pnlNotes };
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
            this.pnlDateDescription = new System.Windows.Forms.Panel();
            this.pnlNarrEDINotes = new System.Windows.Forms.Panel();
            this.SuspendLayout();

            this.pnlNotes.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlNotes.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlNotes.Location = new System.Drawing.Point(-1, 221);
            this.pnlNotes.Name = "pnlNotes";
            this.pnlNotes.Size = new System.Drawing.Size(695, 197);
            this.pnlNotes.TabIndex = 0;

            this.pnlSaveButtons.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlSaveButtons.Location = new System.Drawing.Point(-1, 0);
            this.pnlSaveButtons.Name = "pnlSaveButtons";
            this.pnlSaveButtons.Size = new System.Drawing.Size(695, 29);
            this.pnlSaveButtons.TabIndex = 1;
            
            this.pnlFormatButtons.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlFormatButtons.Location = new System.Drawing.Point(-1, 29);
            this.pnlFormatButtons.Name = "pnlFormatButtons";
            this.pnlFormatButtons.Size = new System.Drawing.Size(695, 29);
            this.pnlFormatButtons.TabIndex = 2;

            this.pnlDateDescription.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlDateDescription.Location = new System.Drawing.Point(-1, 58);
            this.pnlDateDescription.Name = "pnlDateDescription";
            this.pnlDateDescription.Size = new System.Drawing.Size(695, 33);
            this.pnlDateDescription.TabIndex = 4;

            this.pnlNarrEDINotes.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlNarrEDINotes.Location = new System.Drawing.Point(-1, 91);
            this.pnlNarrEDINotes.Name = "pnlNarrEDINotes";
            this.pnlNarrEDINotes.Size = new System.Drawing.Size(695, 130);
            this.pnlNarrEDINotes.TabIndex = 5;

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(692, 418);
            this.Controls.Add(this.pnlNarrEDINotes);
            this.Controls.Add(this.pnlDateDescription);
            this.Controls.Add(this.pnlFormatButtons);
            this.Controls.Add(this.pnlSaveButtons);
            this.Controls.Add(this.pnlNotes);
            this.Name = "InsuranceNarrativeNotesView";
            this.Text = "EDI Notes";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
