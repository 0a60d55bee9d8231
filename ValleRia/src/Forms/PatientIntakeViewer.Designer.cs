namespace ValleRia.Forms
{
    partial class PatientIntakeViewer
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.ListCtl = new System.Windows.Forms.ListBox();
            this.PrintCtl = new System.Windows.Forms.Button();
            this.CloseCtl = new System.Windows.Forms.Button();
            this.BrowserCtl = new System.Windows.Forms.WebBrowser();
            this.panel1 = new System.Windows.Forms.Panel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.panel1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ListCtl
            // 
            this.ListCtl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ListCtl.FormattingEnabled = true;
            this.ListCtl.IntegralHeight = false;
            this.ListCtl.Location = new System.Drawing.Point(0, 0);
            this.ListCtl.Name = "ListCtl";
            this.ListCtl.Size = new System.Drawing.Size(175, 560);
            this.ListCtl.TabIndex = 0;
            this.ListCtl.SelectedIndexChanged += new System.EventHandler(this.OnItemSelected);
            // 
            // PrintCtl
            // 
            this.PrintCtl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.PrintCtl.Location = new System.Drawing.Point(8, 568);
            this.PrintCtl.Name = "PrintCtl";
            this.PrintCtl.Size = new System.Drawing.Size(75, 23);
            this.PrintCtl.TabIndex = 1;
            this.PrintCtl.Text = "&Print...";
            this.PrintCtl.UseVisualStyleBackColor = true;
            this.PrintCtl.Click += new System.EventHandler(this.PrintCtl_Click);
            // 
            // CloseCtl
            // 
            this.CloseCtl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.CloseCtl.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CloseCtl.Location = new System.Drawing.Point(96, 568);
            this.CloseCtl.Name = "CloseCtl";
            this.CloseCtl.Size = new System.Drawing.Size(75, 23);
            this.CloseCtl.TabIndex = 2;
            this.CloseCtl.Text = "&Close";
            this.CloseCtl.UseVisualStyleBackColor = true;
            // 
            // BrowserCtl
            // 
            this.BrowserCtl.AllowWebBrowserDrop = false;
            this.BrowserCtl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.BrowserCtl.IsWebBrowserContextMenuEnabled = false;
            this.BrowserCtl.Location = new System.Drawing.Point(0, 0);
            this.BrowserCtl.MinimumSize = new System.Drawing.Size(20, 20);
            this.BrowserCtl.Name = "BrowserCtl";
            this.BrowserCtl.ScriptErrorsSuppressed = true;
            this.BrowserCtl.Size = new System.Drawing.Size(630, 599);
            this.BrowserCtl.TabIndex = 3;
            this.BrowserCtl.WebBrowserShortcutsEnabled = false;
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.BrowserCtl);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(634, 603);
            this.panel1.TabIndex = 4;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.ListCtl);
            this.splitContainer1.Panel1.Controls.Add(this.CloseCtl);
            this.splitContainer1.Panel1.Controls.Add(this.PrintCtl);
            this.splitContainer1.Panel1MinSize = 177;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.panel1);
            this.splitContainer1.Size = new System.Drawing.Size(815, 603);
            this.splitContainer1.SplitterDistance = 177;
            this.splitContainer1.TabIndex = 5;
            // 
            // PatientIntakeViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CloseCtl;
            this.ClientSize = new System.Drawing.Size(815, 603);
            this.Controls.Add(this.splitContainer1);
            this.Name = "PatientIntakeViewer";
            this.Text = "Patient Intake Information";
            this.panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListBox ListCtl;
        private System.Windows.Forms.Button PrintCtl;
        private System.Windows.Forms.Button CloseCtl;
        private System.Windows.Forms.WebBrowser BrowserCtl;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.SplitContainer splitContainer1;
    }
}
