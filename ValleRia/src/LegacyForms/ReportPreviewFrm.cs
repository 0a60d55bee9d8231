/*
 * Provides a report preview window as a 31-pixel button strip above a preview panel that stretches
 * with the form. Both panels are handed to
 * WelnenixCallback.WelnenixLegacyReportPreview.SetReportPreviewPanels once InitializeComponent has
 * created them.
 */
using System.Windows.Forms;
using System.ComponentModel;

namespace ValleRia.LegacyForms
{
    public class ReportPreviewFrm : BaseLegacyFrm
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Panel pnlReportPreview;
        private System.Windows.Forms.Panel pnlReportPreviewButtons;

        public ReportPreviewFrm()
        {
            InitializeComponent();

            // Needs the panels built by InitializeComponent first; the preview panel is passed
            // before the button strip, the reverse of their on-screen order.
            WelnenixCallback.WelnenixLegacyReportPreview.SetReportPreviewPanels(pnlReportPreview, pnlReportPreviewButtons);
        }

        public override CSharpFormStartPosition GetInitStartPosition()
        {
            return CSharpFormStartPosition.full;
        }

        public override System.Drawing.Size GetMinWidthNHeight()
        {
            // Same as the designed client size of 580 by 257.
            return new System.Drawing.Size(580, 257);
        }

        public override string GetWindowName()
        {
            return "ReportPreviewForm";
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is released only when disposing is true, while base.Dispose runs in every
            // case.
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
            this.pnlReportPreview = new System.Windows.Forms.Panel();
            this.pnlReportPreviewButtons = new System.Windows.Forms.Panel();
            this.SuspendLayout();

            this.pnlReportPreview.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlReportPreview.Location = new System.Drawing.Point(0, 31);
            this.pnlReportPreview.Name = "pnlReportPreview";
            this.pnlReportPreview.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlReportPreview.Size = new System.Drawing.Size(580, 224);
            this.pnlReportPreview.TabIndex = 0;

            this.pnlReportPreviewButtons.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlReportPreviewButtons.Location = new System.Drawing.Point(0, 0);
            this.pnlReportPreviewButtons.Name = "pnlReportPreviewButtons";
            this.pnlReportPreviewButtons.Size = new System.Drawing.Size(580, 31);
            this.pnlReportPreviewButtons.TabIndex = 1;

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(580, 257);
            this.Controls.Add(this.pnlReportPreviewButtons);
            this.Controls.Add(this.pnlReportPreview);
            this.Name = "ReportPreviewFrm";
            this.Text = "UNINITIALIZED TEXT";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
