namespace ValleRia.Forms {
	partial class PendingPatientInfo {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
	
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose( bool disposing ) {
			if( disposing && (components != null) ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}
	
		#region Component Designer generated code
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.HtmlCtl = new System.Windows.Forms.WebBrowser();
			this.SuspendLayout();
			// 
			// HtmlCtl
			// 
			this.HtmlCtl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.HtmlCtl.Location = new System.Drawing.Point( 0, 0 );
			this.HtmlCtl.MinimumSize = new System.Drawing.Size( 20, 20 );
			this.HtmlCtl.Name = "HtmlCtl";
			this.HtmlCtl.Size = new System.Drawing.Size( 479, 477 );
			this.HtmlCtl.TabIndex = 0;
			this.HtmlCtl.WebBrowserShortcutsEnabled = false;
			// 
			// PendingPatientInfo
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size( 480, 476 );
			this.ControlBox = false;
			this.Controls.Add( this.HtmlCtl );
			this.Name = "PendingPatientInfo";
			this.Text = "Pending Patient Information";
			this.ResumeLayout( false );

		}
		#endregion

		private System.Windows.Forms.WebBrowser HtmlCtl;
	}
}
