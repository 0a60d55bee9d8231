namespace ValleRia.Forms
{
    partial class BaseFrmMDI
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
            this.SuspendLayout();
            // 
            // BaseFrmMDI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(410, 120);
            this.Name = "BaseFrmMDI";
            this.ShowInTaskbar = false;
            this.Text = "BaseFrmMDI";
            this.Deactivate += new System.EventHandler(this.BaseFrmMDI_Deactivate);
            this.Load += new System.EventHandler(this.BaseFrmMDI_Load);
            this.Activated += new System.EventHandler(this.BaseFrmMDI_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BaseFrmMDI_FormClosing);
            this.TextChanged += new System.EventHandler(this.BaseFrmMDI_TextChanged);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
