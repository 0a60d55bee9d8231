namespace ValleRia.Forms
{
	partial class ModalToolsSetICD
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModalToolsSetICD));
			this.CodeSetCtl = new System.Windows.Forms.ComboBox();
			this.OvrDtCtl = new System.Windows.Forms.DateTimePicker();
			this.InsListCtl = new System.Windows.Forms.ListView();
			this.CodeCol = new System.Windows.Forms.ColumnHeader();
			this.NameCol = new System.Windows.Forms.ColumnHeader();
			this.TypeCol = new System.Windows.Forms.ColumnHeader();
			this.CodeSetCol = new System.Windows.Forms.ColumnHeader();
			this.OverrideDateCol = new System.Windows.Forms.ColumnHeader();
			this.ToggleBtnCtl = new System.Windows.Forms.Button();
			this.UpdateBtnCtl = new System.Windows.Forms.Button();
			this.CloseBtnCtl = new System.Windows.Forms.Button();
			this.ProgBarCtl = new System.Windows.Forms.ProgressBar();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.ApplyOvrDtCtl = new System.Windows.Forms.RadioButton();
			this.ClearOvrDtCtl = new System.Windows.Forms.RadioButton();
			this.SuspendLayout();
			// 
			// CodeSetCtl
			// 
			this.CodeSetCtl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.CodeSetCtl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.CodeSetCtl.FormattingEnabled = true;
			this.CodeSetCtl.Location = new System.Drawing.Point(208, 392);
			this.CodeSetCtl.Name = "CodeSetCtl";
			this.CodeSetCtl.Size = new System.Drawing.Size(64, 21);
			this.CodeSetCtl.TabIndex = 3;
			this.CodeSetCtl.SelectionChangeCommitted += new System.EventHandler(this.OnCtlStateChanged);
			// 
			// OvrDtCtl
			// 
			this.OvrDtCtl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.OvrDtCtl.DropDownAlign = System.Windows.Forms.LeftRightAlignment.Right;
			this.OvrDtCtl.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.OvrDtCtl.Location = new System.Drawing.Point(352, 418);
			this.OvrDtCtl.Name = "OvrDtCtl";
			this.OvrDtCtl.Size = new System.Drawing.Size(88, 20);
			this.OvrDtCtl.TabIndex = 5;
			// 
			// InsListCtl
			// 
			this.InsListCtl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.InsListCtl.CheckBoxes = true;
			this.InsListCtl.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.CodeCol,
            this.NameCol,
            this.TypeCol,
            this.CodeSetCol,
            this.OverrideDateCol});
			this.InsListCtl.FullRowSelect = true;
			this.InsListCtl.GridLines = true;
			this.InsListCtl.Location = new System.Drawing.Point(0, 0);
			this.InsListCtl.Name = "InsListCtl";
			this.InsListCtl.Size = new System.Drawing.Size(707, 357);
			this.InsListCtl.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.InsListCtl.TabIndex = 0;
			this.InsListCtl.UseCompatibleStateImageBehavior = false;
			this.InsListCtl.View = System.Windows.Forms.View.Details;
			this.InsListCtl.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.InsListCtl_ItemCheck);
			this.InsListCtl.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.InsListCtl_ColClick);
			// 
			// CodeCol
			// 
			this.CodeCol.Text = "Code";
			this.CodeCol.Width = 100;
			// 
			// NameCol
			// 
			this.NameCol.Text = "Name";
			this.NameCol.Width = 261;
			// 
			// TypeCol
			// 
			this.TypeCol.Text = "Type";
			this.TypeCol.Width = 124;
			// 
			// CodeSetCol
			// 
			this.CodeSetCol.Text = "Code Set";
			this.CodeSetCol.Width = 63;
			// 
			// OverrideDateCol
			// 
			this.OverrideDateCol.Text = "ICD-10 Effective Date";
			this.OverrideDateCol.Width = 127;
			// 
			// ToggleBtnCtl
			// 
			this.ToggleBtnCtl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.ToggleBtnCtl.AutoSize = true;
			this.ToggleBtnCtl.Location = new System.Drawing.Point(8, 473);
			this.ToggleBtnCtl.Name = "ToggleBtnCtl";
			this.ToggleBtnCtl.Size = new System.Drawing.Size(120, 23);
			this.ToggleBtnCtl.TabIndex = 7;
			this.ToggleBtnCtl.Text = "Select / De-select All";
			this.ToggleBtnCtl.UseVisualStyleBackColor = true;
			this.ToggleBtnCtl.Click += new System.EventHandler(this.ToggleBtnCtl_Click);
			// 
			// UpdateBtnCtl
			// 
			this.UpdateBtnCtl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.UpdateBtnCtl.AutoSize = true;
			this.UpdateBtnCtl.Location = new System.Drawing.Point(136, 473);
			this.UpdateBtnCtl.Name = "UpdateBtnCtl";
			this.UpdateBtnCtl.Size = new System.Drawing.Size(97, 23);
			this.UpdateBtnCtl.TabIndex = 8;
			this.UpdateBtnCtl.Text = "Update Selected";
			this.UpdateBtnCtl.UseVisualStyleBackColor = true;
			this.UpdateBtnCtl.Click += new System.EventHandler(this.UpdateBtnCtl_Click);
			// 
			// CloseBtnCtl
			// 
			this.CloseBtnCtl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.CloseBtnCtl.AutoSize = true;
			this.CloseBtnCtl.Location = new System.Drawing.Point(240, 473);
			this.CloseBtnCtl.Name = "CloseBtnCtl";
			this.CloseBtnCtl.Size = new System.Drawing.Size(75, 23);
			this.CloseBtnCtl.TabIndex = 9;
			this.CloseBtnCtl.Text = "Close";
			this.CloseBtnCtl.UseVisualStyleBackColor = true;
			this.CloseBtnCtl.Click += new System.EventHandler(this.CloseBtnCtl_Click);
			// 
			// ProgBarCtl
			// 
			this.ProgBarCtl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.ProgBarCtl.Location = new System.Drawing.Point(598, 473);
			this.ProgBarCtl.Name = "ProgBarCtl";
			this.ProgBarCtl.Size = new System.Drawing.Size(100, 23);
			this.ProgBarCtl.TabIndex = 10;
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 372);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(189, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "For the selected insurance companies:";
			// 
			// label2
			// 
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(24, 396);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(179, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Set the default code set for claims to";
			// 
			// ApplyOvrDtCtl
			// 
			this.ApplyOvrDtCtl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.ApplyOvrDtCtl.AutoSize = true;
			this.ApplyOvrDtCtl.Checked = true;
			this.ApplyOvrDtCtl.Location = new System.Drawing.Point(24, 420);
			this.ApplyOvrDtCtl.Name = "ApplyOvrDtCtl";
			this.ApplyOvrDtCtl.Size = new System.Drawing.Size(322, 17);
			this.ApplyOvrDtCtl.TabIndex = 4;
			this.ApplyOvrDtCtl.TabStop = true;
			this.ApplyOvrDtCtl.Text = "Use the ICD-9 code set for claims with a date of service prior to";
			this.ApplyOvrDtCtl.UseVisualStyleBackColor = true;
			this.ApplyOvrDtCtl.CheckedChanged += new System.EventHandler(this.OnCtlStateChanged);
			// 
			// ClearOvrDtCtl
			// 
			this.ClearOvrDtCtl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.ClearOvrDtCtl.AutoSize = true;
			this.ClearOvrDtCtl.Location = new System.Drawing.Point(24, 444);
			this.ClearOvrDtCtl.Name = "ClearOvrDtCtl";
			this.ClearOvrDtCtl.Size = new System.Drawing.Size(171, 17);
			this.ClearOvrDtCtl.TabIndex = 6;
			this.ClearOvrDtCtl.Text = "Clear the ICD-10 effective date";
			this.ClearOvrDtCtl.UseVisualStyleBackColor = true;
			this.ClearOvrDtCtl.CheckedChanged += new System.EventHandler(this.OnCtlStateChanged);
			// 
			// ModalToolsSetICD
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(708, 507);
			this.Controls.Add(this.ClearOvrDtCtl);
			this.Controls.Add(this.ApplyOvrDtCtl);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.ProgBarCtl);
			this.Controls.Add(this.CloseBtnCtl);
			this.Controls.Add(this.UpdateBtnCtl);
			this.Controls.Add(this.ToggleBtnCtl);
			this.Controls.Add(this.InsListCtl);
			this.Controls.Add(this.OvrDtCtl);
			this.Controls.Add(this.CodeSetCtl);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "ModalToolsSetICD";
			this.Text = "Set Insurance Code Set";
			this.Load += new System.EventHandler(this.ModalToolsSetICD_Load);
			this.ClientSizeChanged += new System.EventHandler(this.OnResize);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private System.Windows.Forms.ComboBox CodeSetCtl;
		private System.Windows.Forms.DateTimePicker OvrDtCtl;
		private System.Windows.Forms.ListView InsListCtl;
		private System.Windows.Forms.ColumnHeader CodeCol;
		private System.Windows.Forms.ColumnHeader NameCol;
		private System.Windows.Forms.ColumnHeader TypeCol;
		private System.Windows.Forms.ColumnHeader CodeSetCol;
		private System.Windows.Forms.ColumnHeader OverrideDateCol;
		private System.Windows.Forms.Button ToggleBtnCtl;
		private System.Windows.Forms.Button UpdateBtnCtl;
		private System.Windows.Forms.Button CloseBtnCtl;
		private System.Windows.Forms.ProgressBar ProgBarCtl;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.RadioButton ApplyOvrDtCtl;
		private System.Windows.Forms.RadioButton ClearOvrDtCtl;
	}
}
