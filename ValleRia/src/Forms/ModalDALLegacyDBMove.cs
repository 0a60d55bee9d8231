/*
 * Lets the user narrow a list of legacy-instance practice databases to the ones to copy, with Tag
 * carrying the data both ways. Load reads the incoming string[] and adds each entry checked.
 * Select All and Select None set every item through SetAllChecked. Copy collects the checked
 * names, refuses an empty selection, and replaces Tag with the new array before closing with OK;
 * on Cancel, Tag still holds the incoming array.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Welnenix.DataAccessLayer;

namespace ValleRia.Forms
{
	/// <summary>
	/// Lets the user pick which practice databases of the legacy WELNENIX_SQL instance get copied
	/// to the default server. Tag comes in as the string[] of candidates and goes back, on OK, as
	/// the string[] of the checked ones; the copy itself is done by the caller.
	/// </summary>
	public class ModalDALLegacyDBMove : BaseFrmModal
	{
		#region MEMBER_VARS | PROPERTIES
		//----------------------------------------------------------------------
		private IContainer components;
		private Label lblIntro;
		private CheckedListBox lstDatabases;
		private Button btnSelectAll;
		private Button btnSelectNone;
		private Button btnMove;
		private Button btnCancel;
		#endregion

		#region FUNCTIONS
		//----------------------------------------------------------------------
		public ModalDALLegacyDBMove()
		{
			InitializeComponent();
		}

		public override string GetWindowName()
		{
			return "Legacy Database Move";
		}

		public override bool GetAllowResize()
		{
			return false;
		}

		public override Size GetMinWidthNHeight()
		{
			return new Size(392, 356);
		}

		public override CSharpDialogStartPosition GetInitStartPosition()
		{
			return CSharpDialogStartPosition.centered;
		}

		private void ModalDALLegacyDBMove_Load(object sender, EventArgs e)
		{
			// Without a default credential, the designer text naming "the Default SQL Server" is
			// kept.
			if (DALSettings.IsDefaultCredentialSet)
				lblIntro.Text = string.Format("The following Practice Databases were found in the legacy WELNENIX_SQL Instance. Check the ones to copy to SQL Server {0}.", DALSettings.DefaultCredential.ServerOrServerNInstance);

			// Every database offered starts checked.
			string[] databases = Tag as string[];
			// A Tag that is null or not a string[] leaves the list empty, and Copy can then only
			// show the "No Database Selected" message.
			if (databases != null)
			{
				foreach (string database in databases)
					lstDatabases.Items.Add(database, true);
			}
		}

		private void SetAllChecked(bool bChecked)
		{
			// Goes by index over every item, whatever its current state.
			for (int i = 0; i < lstDatabases.Items.Count; i++)
				lstDatabases.SetItemChecked(i, bChecked);
		}

		private void btnSelectAll_Click(object sender, EventArgs e)
		{
			SetAllChecked(true);
		}

		private void btnSelectNone_Click(object sender, EventArgs e)
		{
			SetAllChecked(false);
		}

		private void btnMove_Click(object sender, EventArgs e)
		{
			List<string> selected = new List<string>();
			// CheckedItems follows list order, so the result keeps the incoming order minus
			// unchecked entries: {A, B, C} with B unchecked gives {A, C}.
			foreach (object item in lstDatabases.CheckedItems)
				selected.Add(item.ToString());

			// With nothing checked, the dialog stays open and Tag is untouched.
			if (selected.Count == 0)
			{
				FrmCreator.ShowMessageBoxInfo(this, "No Database Selected", "Check at least one Database to copy, or press Cancel.");
				return;
			}

			// Tag is replaced only on this OK path.
			Tag = selected.ToArray();
			DialogResult = DialogResult.OK;
			Close();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}
		//----------------------------------------------------------------------

		#region Component Designer generated code

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lblIntro = new System.Windows.Forms.Label();
			this.lstDatabases = new System.Windows.Forms.CheckedListBox();
			this.btnSelectAll = new System.Windows.Forms.Button();
			this.btnSelectNone = new System.Windows.Forms.Button();
			this.btnMove = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblIntro
			// 
			this.lblIntro.Location = new System.Drawing.Point(12, 12);
			this.lblIntro.Name = "lblIntro";
			this.lblIntro.Size = new System.Drawing.Size(352, 42);
			this.lblIntro.TabIndex = 0;
			this.lblIntro.Text = "The following Practice Databases were found in the legacy WELNENIX_SQL Instance. Check the ones to copy to the Default SQL Server.";
			// 
			// lstDatabases
			// 
			this.lstDatabases.CheckOnClick = true;
			this.lstDatabases.FormattingEnabled = true;
			this.lstDatabases.Location = new System.Drawing.Point(15, 60);
			this.lstDatabases.Name = "lstDatabases";
			this.lstDatabases.Size = new System.Drawing.Size(260, 214);
			this.lstDatabases.TabIndex = 1;
			// 
			// btnSelectAll
			// 
			this.btnSelectAll.Location = new System.Drawing.Point(284, 60);
			this.btnSelectAll.Name = "btnSelectAll";
			this.btnSelectAll.Size = new System.Drawing.Size(80, 23);
			this.btnSelectAll.TabIndex = 2;
			this.btnSelectAll.Text = "Select &All";
			this.btnSelectAll.UseVisualStyleBackColor = true;
			this.btnSelectAll.Click += new System.EventHandler(this.btnSelectAll_Click);
			// 
			// btnSelectNone
			// 
			this.btnSelectNone.Location = new System.Drawing.Point(284, 89);
			this.btnSelectNone.Name = "btnSelectNone";
			this.btnSelectNone.Size = new System.Drawing.Size(80, 23);
			this.btnSelectNone.TabIndex = 3;
			this.btnSelectNone.Text = "Select &None";
			this.btnSelectNone.UseVisualStyleBackColor = true;
			this.btnSelectNone.Click += new System.EventHandler(this.btnSelectNone_Click);
			// 
			// btnMove
			// 
			this.btnMove.Location = new System.Drawing.Point(289, 286);
			this.btnMove.Name = "btnMove";
			this.btnMove.Size = new System.Drawing.Size(75, 23);
			this.btnMove.TabIndex = 4;
			this.btnMove.Text = "Copy";
			this.btnMove.UseVisualStyleBackColor = true;
			this.btnMove.Click += new System.EventHandler(this.btnMove_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(200, 286);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// ModalDALLegacyDBMove
			// 
			this.AcceptButton = this.btnMove;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(376, 320);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnMove);
			this.Controls.Add(this.btnSelectNone);
			this.Controls.Add(this.btnSelectAll);
			this.Controls.Add(this.lstDatabases);
			this.Controls.Add(this.lblIntro);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ModalDALLegacyDBMove";
			this.Text = "Migrate Legacy Databases";
			this.Load += new System.EventHandler(this.ModalDALLegacyDBMove_Load);
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}
}
