namespace ValleRia.LegacyForms
{
    partial class ApplyPatientPaymentRemitPanel
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblRemittanceList;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.ListView listBoxRemittanceList;
        private System.Windows.Forms.Button btnUnselect;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblRemittanceList = new System.Windows.Forms.Label();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.listBoxRemittanceList = new System.Windows.Forms.ListView();
            this.btnUnselect = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblRemittanceList
            // 
            this.lblRemittanceList.AutoSize = true;
            this.lblRemittanceList.Location = new System.Drawing.Point(13, 14);
            this.lblRemittanceList.Name = "lblRemittanceList";
            this.lblRemittanceList.Size = new System.Drawing.Size(107, 13);
            this.lblRemittanceList.TabIndex = 1;
            this.lblRemittanceList.Text = "ePay Remittance List";
            // 
            // btnRefresh
            // 
            this.btnRefresh.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.btnRefresh.Location = new System.Drawing.Point(5, 351);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(122, 26);
            this.btnRefresh.TabIndex = 2;
            this.btnRefresh.Text = "Fetch new ePay items";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // listBoxRemittanceList
            // 
            this.listBoxRemittanceList.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.listBoxRemittanceList.Location = new System.Drawing.Point(5, 41);
            this.listBoxRemittanceList.MultiSelect = false;
            this.listBoxRemittanceList.Name = "listBoxRemittanceList";
            this.listBoxRemittanceList.ShowGroups = false;
            this.listBoxRemittanceList.ShowItemToolTips = true;
            this.listBoxRemittanceList.Size = new System.Drawing.Size(122, 305);
            this.listBoxRemittanceList.TabIndex = 3;
            this.listBoxRemittanceList.UseCompatibleStateImageBehavior = false;
            this.listBoxRemittanceList.View = System.Windows.Forms.View.List;
            this.listBoxRemittanceList.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listBoxRemittanceList_MouseClick);
            this.listBoxRemittanceList.SelectedIndexChanged += new System.EventHandler(this.listBoxRemittanceList_SelectedIndexChanged);
            // 
            // btnUnselect
            // 
            this.btnUnselect.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.btnUnselect.Location = new System.Drawing.Point(31, 380);
            this.btnUnselect.Name = "btnUnselect";
            this.btnUnselect.Size = new System.Drawing.Size(75, 26);
            this.btnUnselect.TabIndex = 4;
            this.btnUnselect.Text = "Unselect";
            this.btnUnselect.UseVisualStyleBackColor = true;
            this.btnUnselect.Click += new System.EventHandler(this.btnUnselect_Click);
            // 
            // ApplyPatientPaymentRemitPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = false;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.btnUnselect);
            this.Controls.Add(this.listBoxRemittanceList);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.lblRemittanceList);
            this.Name = "ApplyPatientPaymentRemitPanel";
            this.Size = new System.Drawing.Size(133, 410);
            this.Load += new System.EventHandler(this.ApplyPatientPaymentRemitPanel_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
