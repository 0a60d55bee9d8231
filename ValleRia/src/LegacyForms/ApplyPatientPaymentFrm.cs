/*
 * Builds the apply-patient-payment window from one panel that is always there and, only when
 * BillFlash credentials are reported as set at construction, a second panel on the left that holds
 * an ApplyPatientPaymentRemitPanel. The constructor makes this choice once and stores it in a flag
 * that the sizing, activation and minimum-size members read later. With the remit panel, the host
 * panel's SizeChanged event keeps the remit panel the same size as its host, and form activation
 * is forwarded to it. Without it, the left panel is removed and the other panel fills the form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;

namespace ValleRia.LegacyForms
{
    public class ApplyPatientPaymentFrm : BaseLegacyFrm
    {
        private System.ComponentModel.IContainer components;
        internal System.Windows.Forms.Panel pnlApplyPatientPaymentLegacy;
        internal System.Windows.Forms.Panel pnlApplyPatientPaymentNew;
        /// <summary>
        /// Set only in the constructor here; when it is false the remit panel is never created.
        /// </summary>
        private Boolean _bShowBillFlashRemitPanel;
        internal ApplyPatientPaymentRemitPanel _ApplyPatientPaymentRemitPanel;

        public ApplyPatientPaymentFrm()
        {
            InitializeComponent();

            // BillFlash
            _bShowBillFlashRemitPanel = Welnenix.Legacy.CallIntoLegacyWelnenix.AreBillFlashCredentialsSet();
            if (_bShowBillFlashRemitPanel == true)
            {
                _ApplyPatientPaymentRemitPanel = new ApplyPatientPaymentRemitPanel();
                // Tag carries a reference back to this form for the remit panel.
                _ApplyPatientPaymentRemitPanel.Tag = this;
                pnlApplyPatientPaymentNew.Controls.Add(_ApplyPatientPaymentRemitPanel);
                // Subscribed only on this branch, so the resize handler runs only when the remit
                // panel exists.
                pnlApplyPatientPaymentNew.SizeChanged += new EventHandler(pnlApplyPatientPaymentNew_SizeChanged);
            }
            else
            {
                // Removing the left-docked host leaves the other panel, designed at x 131, to be
                // moved to the origin and filled across the whole client area.
                this.Controls.Remove(pnlApplyPatientPaymentNew);

                pnlApplyPatientPaymentLegacy.Location = new System.Drawing.Point(0, 0);
                pnlApplyPatientPaymentLegacy.BorderStyle = BorderStyle.None;
                pnlApplyPatientPaymentLegacy.Dock = DockStyle.Fill;
            }
        }

        private void pnlApplyPatientPaymentNew_SizeChanged(object sender, EventArgs e)
        {
            if (_bShowBillFlashRemitPanel == true)
            {
                _ApplyPatientPaymentRemitPanel.Size = pnlApplyPatientPaymentNew.Size;
            }
        }

        public override CSharpFormStartPosition GetInitStartPosition()
        {
            return CSharpFormStartPosition.lastknown;
        }

        public override System.Drawing.Size GetMinWidthNHeight()
        {
            // The wider minimum makes room for the remit host: 767 - 634 = 133, the host panel's
            // designed width.
            if (_bShowBillFlashRemitPanel == true) return new System.Drawing.Size(767, 437);

            return new System.Drawing.Size(634, 437);
        }

        public override string GetWindowName()
        {
            return "ApplyPatientPaymentFrm";
        }

        /// <summary>
        /// Requires the remit panel, which exists only when the credentials check was true at
        /// construction; the same holds for DisableRemittanceListPanel and RefreshRemitPanel.
        /// </summary>
        public void EnableRemittanceListPanel()
        {
            _ApplyPatientPaymentRemitPanel.EnablePanelControls();
        }

        public void DisableRemittanceListPanel()
        {
            _ApplyPatientPaymentRemitPanel.DisablePanelControls();
        }

        public IntPtr GetDialogHandle()
        {
            // A form made without the strip has no remit dialog to match (the main form asks every payment form).
            return _ApplyPatientPaymentRemitPanel == null ? IntPtr.Zero : _ApplyPatientPaymentRemitPanel.GetAssociatedDialogLegacyHandle();
        }

        public void RefreshRemitPanel()
        {
            // Reuses the panel's refresh button handler, passing null for both the sender and the
            // event arguments.
            _ApplyPatientPaymentRemitPanel.btnRefresh_Click(null, null);
        }

        private void ApplyPatientPaymentFrm_Activated(object sender, EventArgs e)
        {
            // BillFlash
            if (_bShowBillFlashRemitPanel == true)
            {
                // Reset remit from amount in new patient pmt dlg
                _ApplyPatientPaymentRemitPanel.ApplyPatientPaymentFrm_Activated(sender, e);
            }
        }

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

        /// <summary>
        /// The designed layout puts a 133-pixel host docked left and the other panel at x 131,
        /// anchored on all sides and reaching 759, the client width; the constructor then reworks
        /// this layout depending on the credentials check.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlApplyPatientPaymentLegacy = new System.Windows.Forms.Panel();
            this.pnlApplyPatientPaymentNew = new System.Windows.Forms.Panel();
            this.SuspendLayout();

            // pnlApplyPatientPaymentLegacy
            this.pnlApplyPatientPaymentLegacy.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlApplyPatientPaymentLegacy.Location = new System.Drawing.Point(131, 0);
            this.pnlApplyPatientPaymentLegacy.Name = "pnlApplyPatientPaymentLegacy";
            this.pnlApplyPatientPaymentLegacy.Size = new System.Drawing.Size(628, 410);
            this.pnlApplyPatientPaymentLegacy.TabIndex = 0;

            // pnlApplyPatientPaymentNew
            this.pnlApplyPatientPaymentNew.BorderStyle = BorderStyle.FixedSingle;
            this.pnlApplyPatientPaymentNew.Dock = DockStyle.Left;
            this.pnlApplyPatientPaymentNew.Location = new System.Drawing.Point(0, 0);
            this.pnlApplyPatientPaymentNew.Name = "pnlApplyPatientPaymentNew";
            this.pnlApplyPatientPaymentNew.Size = new System.Drawing.Size(133, 410);
            this.pnlApplyPatientPaymentNew.TabIndex = 1;
            
            // ApplyPatientPaymentFrm
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(759, 410);
            this.Controls.Add(this.pnlApplyPatientPaymentNew);
            this.Controls.Add(this.pnlApplyPatientPaymentLegacy);
            this.Name = "ApplyPatientPaymentFrm";
            this.Text = "Apply Patient Payment";
            this.Activated += new EventHandler(ApplyPatientPaymentFrm_Activated);
            this.ResumeLayout(false);
        }
    }
}
