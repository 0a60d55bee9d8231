/*
 * Provides a notes window made of three empty panels stacked top to bottom, which the constructor
 * hands to WelnenixCallback.WelnenixLegacyCollectionNotes.SetCollectionNotes once
 * InitializeComponent has created them. Cross-tabbing walks the panels in their on-screen order,
 * with the notes panel as the tab stop.
 */
using System.Windows.Forms;
using System.ComponentModel;

namespace ValleRia.LegacyForms
{
    public class CollectionNotes : BaseLegacyFrm, ISupportPanelCrossTabbing
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The notes panel is anchored on all four sides and stretches with the form, 58 + 150 =
        /// 208, the client height; the two button strips keep their height and stretch only in
        /// width.
        /// </summary>
        private System.Windows.Forms.Panel pnlNotes;
        private System.Windows.Forms.Panel pnlSaveButtons;
        private System.Windows.Forms.Panel pnlFormatButtons;

        public CollectionNotes()
        {
            InitializeComponent();
            // Must follow InitializeComponent, since the panel fields are null until it runs.
            WelnenixCallback.WelnenixLegacyCollectionNotes.SetCollectionNotes(pnlNotes, pnlFormatButtons, pnlSaveButtons);
        }


        public override System.Drawing.Size GetMinWidthNHeight()
        {
            return new System.Drawing.Size(482, 311);
        }

        #region ISupportPanelCrossTabbing Members

        public System.Windows.Forms.Panel[] GetPanelsInOrder()
        {
            // Matches the vertical layout: save buttons at y 0, format buttons at 29, notes at 58.
            return new Panel[] {pnlSaveButtons, pnlFormatButtons, pnlNotes};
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
            base.Dispose( disposing );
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
            this.SuspendLayout();

            this.pnlNotes.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlNotes.Location = new System.Drawing.Point(0, 58);
            this.pnlNotes.Name = "pnlNotes";
            this.pnlNotes.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlNotes.Size = new System.Drawing.Size(642, 150);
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
            
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(642, 208);
            this.Controls.Add(this.pnlFormatButtons);
            this.Controls.Add(this.pnlSaveButtons);
            this.Controls.Add(this.pnlNotes);
            this.Name = "CollectionNotes";
            this.Text = "Collection Notes";
            this.ResumeLayout(false);

        }
        #endregion

    }
}
