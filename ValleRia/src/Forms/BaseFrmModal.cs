/*
 * Provides a modal dialog base whose window settings come from overridable getters: caption,
 * minimum size, start position and whether it may be resized. Subclasses change the protected size
 * field or override the getters. LoadAllInitialWindowSettings reads them in turn, sizes the form,
 * places it through FrmFunctions.SetToPositionModal, and then either fixes or frees its border.
 * The class never calls that method itself, so callers must invoke it. On load the form is skinned
 * outside the designer, and on close it stores its position under GetWindowName when the start
 * position is lastknown.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Welnenix.Legacy;
using ValleRia.LegacyForms;

namespace ValleRia.Forms
{
    public class BaseFrmModal : System.Windows.Forms.Form
    {
        private CSharpDialogStartPosition _InitStartPosition;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The defaults come from BaseLegacyFrm; GetMinWidthNHeight returns this field unless a
        /// subclass overrides it.
        /// </summary>
        protected Size _nMinWidthNHeight = new Size(BaseLegacyFrm.DEFAULT_FORM_WIDTH, BaseLegacyFrm.DEFAULT_FORM_HEIGHT);
        private bool _bAllowResize = BaseLegacyFrm.DEFAULT_FORM_ALLOWED_RESIZE;
        private string _strInitWindowText = BaseLegacyFrm.DEFAULT_FORM_WINDOW_TEXT;
        private string _strWindowName = BaseLegacyFrm.DEFAULT_FORM_WINDOW_NAME;

        public BaseFrmModal()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        public virtual string GetWindowName()
        {
            return _strWindowName;
        }

        public virtual Size GetMinWidthNHeight()
        {
            return _nMinWidthNHeight;
        }

        public virtual bool GetAllowResize()
        {
            return _bAllowResize;
        }

        public virtual string GetInitWindowText()
        {
            return _strInitWindowText;
        }

        public virtual CSharpDialogStartPosition GetInitStartPosition()
        {
            return _InitStartPosition;
        }

        public void LoadAllInitialWindowSettings()
        {
            //Header text
            if (Text == BaseLegacyFrm.DEFAULT_FORM_WINDOW_TEXT)
            {
                // The caption is replaced only while it still equals the legacy default, so a
                // caption set by a subclass or a caller is kept.
                Text = GetInitWindowText();
            }

            //Min height & width
            Size MinSize = this.GetMinWidthNHeight();
            // Mono's font scaling can make the form larger than the minimum it was designed for: keep that size.
            MinSize = new Size(Math.Max(MinSize.Width, Width), Math.Max(MinSize.Height, Height));
            // The dialog opens at its minimum size, and that size becomes the lower bound
            // for any later resizing.
            this.Height = MinSize.Height;
            this.Width = MinSize.Width;
            Size MinWidthNHeight = new Size();
            MinWidthNHeight.Height = MinSize.Height;
            MinWidthNHeight.Width = MinSize.Width;
            // The opening size also becomes the minimum. For example, a getter size of 400x300 on
            // a form that is 450x280 gives 450x300 for both.
            this.MinimumSize = MinWidthNHeight;

            //Initial start position
            CSharpDialogStartPosition InitStartPosition = this.GetInitStartPosition();
            // This runs after sizing, so any placement worked out from the form's size sees the
            // final dimensions.
            FrmFunctions.SetToPositionModal(this, InitStartPosition);

            //Resize limits
            if (this.GetAllowResize())
            {
                // In Windows Forms a MaximumSize of 0x0 means there is no upper bound.
                this.MaximumSize = new Size(0, 0);
                MaximizeBox = true;
                FormBorderStyle = FormBorderStyle.Sizable;
            }
            else
            {
                // With the maximum equal to the minimum, the form stays at its opening size.
                this.MaximumSize = MinWidthNHeight;
                MaximizeBox = false;
                FormBorderStyle = FormBorderStyle.FixedDialog;
                SizeGripStyle = SizeGripStyle.Hide;
                
            }
        }

        private void BaseFrmModal_FormClosed(object sender, FormClosedEventArgs e)
        {
            //Save the position if necessary
            if (GetInitStartPosition() == CSharpDialogStartPosition.lastknown)
            {
                // The window handle and GetWindowName identify the position that the legacy layer
                // saves.
                CallIntoLegacyWelnenix.SaveWindowPosition(Handle,
                GetWindowName());
            }
        }

        private void BaseFrmModal_Load(object sender, System.EventArgs e)
        {
            // Skinning is skipped in the designer, so the designer shows the form without it.
            if (!DesignMode)
                Skinning.SkinForm((Form)sender);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The components container is released only on an explicit Dispose, not during
            // finalization.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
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
            this.SuspendLayout();
            // 
            // BaseFrmModal
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(412, 134);
            this.Name = "BaseFrmModal";
            this.ShowInTaskbar = false;
            this.Text = "BaseFrmModal";
            this.Load += new System.EventHandler(this.BaseFrmModal_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.BaseFrmModal_FormClosed);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
