namespace ValleRia.Forms {
	partial class PendingPatients {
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
			this.ListCtl = new System.Windows.Forms.ListView();
			this.ProviderCol = new System.Windows.Forms.ColumnHeader();
			this.LastNameCol = new System.Windows.Forms.ColumnHeader();
			this.FirstNameCol = new System.Windows.Forms.ColumnHeader();
			this.MiddleNameCol = new System.Windows.Forms.ColumnHeader();
			this.DobCol = new System.Windows.Forms.ColumnHeader();
			this.GenderCol = new System.Windows.Forms.ColumnHeader();
			this.ApptDateCol = new System.Windows.Forms.ColumnHeader();
			this.EditCtl = new System.Windows.Forms.Button();
			this.DeleteCtl = new System.Windows.Forms.Button();
			this.CloseCtl = new System.Windows.Forms.Button();
			this.RefreshCtl = new System.Windows.Forms.Button();
			this.IntakeDateCol = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// ListCtl
			// 
			this.ListCtl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ListCtl.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ProviderCol,
            this.LastNameCol,
            this.FirstNameCol,
            this.MiddleNameCol,
            this.DobCol,
            this.GenderCol,
            this.ApptDateCol,
            this.IntakeDateCol});
			this.ListCtl.FullRowSelect = true;
			this.ListCtl.GridLines = true;
			this.ListCtl.HideSelection = false;
			this.ListCtl.Location = new System.Drawing.Point( 0, 0 );
			this.ListCtl.Name = "ListCtl";
			this.ListCtl.Size = new System.Drawing.Size( 826, 464 );
			this.ListCtl.TabIndex = 0;
			this.ListCtl.UseCompatibleStateImageBehavior = false;
			this.ListCtl.View = System.Windows.Forms.View.Details;
			// 
			// ProviderCol
			// 
			this.ProviderCol.Text = "Provider";
			this.ProviderCol.Width = 122;
			// 
			// LastNameCol
			// 
			this.LastNameCol.Text = "Last Name";
			this.LastNameCol.Width = 118;
			// 
			// FirstNameCol
			// 
			this.FirstNameCol.Text = "First Name";
			this.FirstNameCol.Width = 104;
			// 
			// MiddleNameCol
			// 
			this.MiddleNameCol.Text = "Middle Name";
			this.MiddleNameCol.Width = 78;
			// 
			// DobCol
			// 
			this.DobCol.Text = "DOB";
			this.DobCol.Width = 79;
			// 
			// GenderCol
			// 
			this.GenderCol.Text = "Gender";
			this.GenderCol.Width = 62;
			// 
			// ApptDateCol
			// 
			this.ApptDateCol.Text = "Appointment Date";
			this.ApptDateCol.Width = 120;
			// 
			// EditCtl
			// 
			this.EditCtl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.EditCtl.Location = new System.Drawing.Point( 562, 480 );
			this.EditCtl.Name = "EditCtl";
			this.EditCtl.Size = new System.Drawing.Size( 75, 23 );
			this.EditCtl.TabIndex = 1;
			this.EditCtl.Text = "&Edit";
			this.EditCtl.UseVisualStyleBackColor = true;
			// 
			// DeleteCtl
			// 
			this.DeleteCtl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.DeleteCtl.Location = new System.Drawing.Point( 650, 480 );
			this.DeleteCtl.Name = "DeleteCtl";
			this.DeleteCtl.Size = new System.Drawing.Size( 75, 23 );
			this.DeleteCtl.TabIndex = 2;
			this.DeleteCtl.Text = "&Delete";
			this.DeleteCtl.UseVisualStyleBackColor = true;
			// 
			// CloseCtl
			// 
			this.CloseCtl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.CloseCtl.Location = new System.Drawing.Point( 738, 480 );
			this.CloseCtl.Name = "CloseCtl";
			this.CloseCtl.Size = new System.Drawing.Size( 75, 23 );
			this.CloseCtl.TabIndex = 3;
			this.CloseCtl.Text = "&Close";
			this.CloseCtl.UseVisualStyleBackColor = true;
			// 
			// RefreshCtl
			// 
			this.RefreshCtl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.RefreshCtl.Location = new System.Drawing.Point( 474, 480 );
			this.RefreshCtl.Name = "RefreshCtl";
			this.RefreshCtl.Size = new System.Drawing.Size( 75, 23 );
			this.RefreshCtl.TabIndex = 4;
			this.RefreshCtl.Text = "&Refresh";
			this.RefreshCtl.UseVisualStyleBackColor = true;
			// 
			// IntakeDateCol
			// 
			this.IntakeDateCol.Text = "Intake Date";
			this.IntakeDateCol.Width = 120;
			// 
			// PendingPatients
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size( 824, 517 );
			this.Controls.Add( this.RefreshCtl );
			this.Controls.Add( this.CloseCtl );
			this.Controls.Add( this.DeleteCtl );
			this.Controls.Add( this.EditCtl );
			this.Controls.Add( this.ListCtl );
			this.HelpButton = true;
			this.Name = "PendingPatients";
			this.Text = "Pending Patients";
			this.ClientSizeChanged += new System.EventHandler( this.OnResize );
			this.ResumeLayout( false );

		}
		#endregion

		private System.Windows.Forms.ListView ListCtl;
		private System.Windows.Forms.ColumnHeader ApptDateCol;
		private System.Windows.Forms.ColumnHeader ProviderCol;
		private System.Windows.Forms.ColumnHeader LastNameCol;
		private System.Windows.Forms.ColumnHeader MiddleNameCol;
		private System.Windows.Forms.ColumnHeader FirstNameCol;
		private System.Windows.Forms.ColumnHeader DobCol;
		private System.Windows.Forms.ColumnHeader GenderCol;
		private System.Windows.Forms.Button EditCtl;
		private System.Windows.Forms.Button DeleteCtl;
		private System.Windows.Forms.Button CloseCtl;
		private System.Windows.Forms.Button RefreshCtl;
		private System.Windows.Forms.ColumnHeader IntakeDateCol;
	}
}
