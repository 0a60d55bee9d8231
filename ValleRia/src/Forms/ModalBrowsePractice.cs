/*
 * Offers, in a modal dialog, the databases on the default SQL Server that pass a practice check
 * but are missing from the Practice List, so the user can pick one. On Load the list is built
 * under a wait cursor. If the list is empty, the dialog ends itself with Abort; otherwise the
 * names fill the list box with the first one selected. Double-click and the Add button both end in
 * btnOK_Click, which puts the chosen name in Tag and closes with OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Welnenix.DataAccessLayer;
using static Welnenix.DataAccessLayer.SQLServerSpec;

namespace ValleRia.Forms
{
	/// <summary>
	/// Lists the practice databases on the default server that are not yet in the Practice List.
	/// Closes with OK and the chosen database name in Tag, or with Abort when there is none to
	/// offer.
	/// </summary>
	public class ModalBrowsePractice : BaseFrmModal
	{
		#region MEMBER_VARS | PROPERTIES
		//----------------------------------------------------------------------
		private IContainer components;
		private Label lblIntro;
		private ListBox lstDatabases;
		private Button btnOK;
		private Button btnCancel;
		#endregion

		#region FUNCTIONS
		//----------------------------------------------------------------------
		public ModalBrowsePractice()
		{
			InitializeComponent();
		}

		public override string GetWindowName()
		{
			return "Browse for Practice";
		}

		public override bool GetAllowResize()
		{
			return false;
		}

		public override Size GetMinWidthNHeight()
		{
			return new Size(342, 346);
		}

		public override CSharpDialogStartPosition GetInitStartPosition()
		{
			return CSharpDialogStartPosition.centered;
		}

		/// <summary>
		/// Databases of the server other than the system ones and the shared one, that pass the
		/// practice check and whose name is not in the Practice List (compared without case).
		/// </summary>
		private static List<string> FindPracticeDatabasesNotListed()
		{
			List<string> found = new List<string>();
			// Without a valid default credential no server is queried, and the empty list makes
			// Load abort the dialog.
			if (!DALSettings.IsValidDefaultCredential)
				return found;

			// Case-insensitive, so "Clinic" in the Practice List hides a server database named
			// "CLINIC". A null or tableless data set leaves the set empty, and then nothing is
			// filtered out by it.
			HashSet<string> listed = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			DataSet ds = WelnenixSpec.GetPracticeList();
			if (ds != null && ds.Tables.Count > 0)
			{
				foreach (DataRow dr in ds.Tables[0].Rows)
					listed.Add(dr["Database Name"].ToString());
			}

			string[] databases = SQLWelnenixSpec.DatabasesListNonDefaultAndNonCoreWelnenix(DALSettings.DefaultCredential);
			foreach (string database in databases)
			{
				// The cheap set lookup runs first, so the quick check against the server is only
				// made for names not already listed.
				if (!listed.Contains(database) && WelnenixSpec.IsValidPracticeDBQuickCheck(DALSettings.DefaultCredential, database))
					found.Add(database);
			}
			// Sorting without case gives, for example, "alpha", "Beta", "gamma" in that order
			// rather than putting capitals first.
			found.Sort(StringComparer.OrdinalIgnoreCase);
			return found;
		}

		private void ModalBrowsePractice_Load(object sender, EventArgs e)
		{
			List<string> databases;
			// The search runs on the UI thread, so the wait cursor stays until it returns.
			using (new WaitCursor(this))
				databases = FindPracticeDatabasesNotListed();

			// The caller tells the user when nothing was found.
			if (databases.Count == 0)
			{
				// Set once the dialog is up, which closes it.
				BeginInvoke(new MethodInvoker(delegate { DialogResult = DialogResult.Abort; }));
				return;
			}

			lblIntro.Text = string.Format("Practice Databases on SQL Server {0} that are not in the Practice List:", DALSettings.DefaultCredential.ServerOrServerNInstance);
			foreach (string database in databases)
				lstDatabases.Items.Add(database);
			// At least one item exists here, so index 0 is valid and OK works without a click
			// first.
			lstDatabases.SelectedIndex = 0;
		}

		private void lstDatabases_DoubleClick(object sender, EventArgs e)
		{
			// A double-click with nothing selected does nothing; btnOK_Click repeats the same
			// check.
			if (lstDatabases.SelectedItem != null)
				btnOK_Click(sender, e);
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			if (lstDatabases.SelectedItem == null)
				return;

			// The caller reads the chosen name from Tag after an OK result.
			Tag = lstDatabases.SelectedItem.ToString();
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
			this.lstDatabases = new System.Windows.Forms.ListBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblIntro
			// 
			this.lblIntro.Location = new System.Drawing.Point(12, 12);
			this.lblIntro.Name = "lblIntro";
			this.lblIntro.Size = new System.Drawing.Size(302, 30);
			this.lblIntro.TabIndex = 0;
			this.lblIntro.Text = "Practice Databases that are not in the Practice List:";
			// 
			// lstDatabases
			// 
			this.lstDatabases.FormattingEnabled = true;
			this.lstDatabases.Location = new System.Drawing.Point(15, 45);
			this.lstDatabases.Name = "lstDatabases";
			this.lstDatabases.Size = new System.Drawing.Size(299, 212);
			this.lstDatabases.TabIndex = 1;
			this.lstDatabases.DoubleClick += new System.EventHandler(this.lstDatabases_DoubleClick);
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(239, 272);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "Add";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(156, 272);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// ModalBrowsePractice
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(326, 310);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lstDatabases);
			this.Controls.Add(this.lblIntro);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ModalBrowsePractice";
			this.Text = "Browse for Practice";
			this.Load += new System.EventHandler(this.ModalBrowsePractice_Load);
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}
}
