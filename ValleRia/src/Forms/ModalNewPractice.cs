/*
 * Gathers a practice name and a database name, validates them against the default server and the
 * Practice List, then runs the creation steps in order while reporting progress in the status
 * label. The database box follows the practice name until the user edits it, which
 * _autoDatabaseName tracks. btnOK_Click calls IsValidInput first, then disables both buttons and
 * runs CreatePractice on the UI thread under a wait cursor. After any attempt the dialog closes,
 * with OK and the name in Tag or with Abort and Tag null.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Welnenix.DataAccessLayer;
using Welnenix.Legacy;
using static Welnenix.DataAccessLayer.DataType;
using static Welnenix.DataAccessLayer.SQLServerSpec;

namespace ValleRia.Forms
{
	/// <summary>
	/// Creates a new practice database on the default server and adds it to the Practice List.
	/// Closes with OK and the database name in Tag, or with Abort when the creation failed part
	/// way (the database may then exist in part).
	/// </summary>
	public class ModalNewPractice : BaseFrmModal
	{
		#region MEMBER_VARS | PROPERTIES
		//----------------------------------------------------------------------
		private IContainer components;
		private Label lblIntro;
		private Label lblPracticeName;
		private TextBox txtPracticeName;
		private Label lblDatabaseName;
		private TextBox txtDatabaseName;
		private Label lblStatus;
		private Button btnOK;
		private Button btnCancel;
		private ErrorProvider errorProvider1;
		/// <summary>
		/// The database name last filled in from the practice name; while the box still holds it,
		/// typing a practice name keeps filling it in.
		/// </summary>
		private string _autoDatabaseName = string.Empty;
		#endregion

		#region FUNCTIONS
		//----------------------------------------------------------------------
		public ModalNewPractice()
		{
			InitializeComponent();
		}

		public override string GetWindowName()
		{
			return "New Practice";
		}

		public override bool GetAllowResize()
		{
			return false;
		}

		public override Size GetMinWidthNHeight()
		{
			return new Size(382, 238);
		}

		public override CSharpDialogStartPosition GetInitStartPosition()
		{
			return CSharpDialogStartPosition.centered;
		}

		/// <summary>
		/// Status line; also called by name from SQLWelnenixSpec.ExecuteConversion_2011_Update_Script.
		/// </summary>
		public void SetLabel(string text)
		{
			lblStatus.Text = text;
			// Refresh repaints at once; without it the text would only appear after the blocking
			// steps return and the UI thread paints again.
			lblStatus.Refresh();
		}

		private void ModalNewPractice_Load(object sender, EventArgs e)
		{
			errorProvider1.BlinkStyle = ErrorBlinkStyle.NeverBlink;
			if (DALSettings.IsDefaultCredentialSet)
				SetLabel(string.Format("The Practice will be created on SQL Server {0}.", DALSettings.DefaultCredential.ServerOrServerNInstance));
		}

		private void txtPracticeName_TextChanged(object sender, EventArgs e)
		{
			// With both empty at the start, typing "A" fills the box with the name made from "A".
			// Once the user types a different database name the two differ, so later practice-name
			// edits leave it alone; setting the box back to the last filled value resumes the
			// syncing.
			if (txtDatabaseName.Text == _autoDatabaseName)
			{
				_autoDatabaseName = DataTypeValidation.MakeValidDatabaseName(txtPracticeName.Text.Trim());
				txtDatabaseName.Text = _autoDatabaseName;
			}
		}

		private static bool IsInPracticeList(string databaseName)
		{
			DataSet ds = WelnenixSpec.GetPracticeList();
			if (ds == null || ds.Tables.Count == 0)
				return false;
			// A null or tableless Practice List counts as not listed.
			foreach (DataRow dr in ds.Tables[0].Rows)
			{
				if (string.Compare(dr["Database Name"].ToString(), databaseName, StringComparison.OrdinalIgnoreCase) == 0)
					return true;
			}
			return false;
		}

		private bool IsValidInput()
		{
			// Both names are trimmed, so a practice name of only spaces counts as empty.
			string practiceName = txtPracticeName.Text.Trim();
			string databaseName = txtDatabaseName.Text.Trim();

			errorProvider1.SetError(txtPracticeName, practiceName.Length == 0 ? "Enter a Practice Name" : "");

			// The checks stop at the first failure, so the server is only queried for names that
			// are well formed and not reserved, and the box shows a single message.
			if (!DataTypeValidation.IsValidDatabaseName(databaseName))
				errorProvider1.SetError(txtDatabaseName, "Invalid Database Name");
			else if (DataTypeValidation.IsSQLDefaultDatabase(databaseName)
				|| string.Compare(databaseName, SQLWelnenixSpec.WELNENIX_SHARED_DATABASE_NAME, StringComparison.OrdinalIgnoreCase) == 0)
				errorProvider1.SetError(txtDatabaseName, "This Database Name is reserved");
			else if (!DALSettings.IsValidDefaultCredential)
				errorProvider1.SetError(txtDatabaseName, "No valid Default SQL Server Credential");
			else if (SQLDatabase.DatabaseExists(DALSettings.DefaultCredential, databaseName))
				errorProvider1.SetError(txtDatabaseName, "A Database with this Name already exists on the SQL Server");
			else if (IsInPracticeList(databaseName))
				errorProvider1.SetError(txtDatabaseName, "This Database is already in the Practice List");
			else
				errorProvider1.SetError(txtDatabaseName, "");

			return String.IsNullOrEmpty(errorProvider1.GetError(txtPracticeName))
				&& String.IsNullOrEmpty(errorProvider1.GetError(txtDatabaseName));
		}

		/// <summary>
		/// Database and its logins, tables, views and the update chain to the latest version, then
		/// the Practice List entry. Each step reports its own error.
		/// </summary>
		private bool CreatePractice(string practiceName, string databaseName)
		{
			SQLLoginCredential credential = DALSettings.DefaultCredential;

			SetLabel(string.Format("Creating Database {0}", databaseName));
			// Each step returns false at once and leaves what earlier steps built. A retry with
			// the same name is then refused by IsValidInput because the database exists.
			if (!SQLWelnenixSpec.PracticeDatabaseCreate(credential, databaseName, credential.Password))
				return false;

			// The tables, views and update scripts run against the new database through this
			// credential.
			SQLLoginWithDBCredential dbCredential = credential.WithDatabaseName(databaseName);
			SetLabel("Creating tables");
			if (!SQLWelnenixSpec.ExecuteWelnenix_2010_DatabaseTableCreation_Script(dbCredential))
				return false;

			SetLabel("Creating views");
			if (!SQLWelnenixSpec.ExecuteWelnenix_2011_BuildViews_Script(dbCredential))
				return false;

			SetLabel("Updating database");
			if (!SQLWelnenixSpec.ExecuteConversion_2011_Update_Script(dbCredential, string.Empty, this))
				return false;

			SetLabel("Adding the Practice to the Practice List");
			// The result of this last step alone decides success once the database is fully built.
			return CallIntoLegacyWelnenix.PracticeAddUpdatePracticeList(practiceName, databaseName);
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			if (!IsValidInput())
				return;

			string databaseName = txtDatabaseName.Text.Trim();
			bool bCreated;
			// Disabled so the blocking run can't be cancelled or started twice; they are never
			// re-enabled because the dialog closes whatever the outcome.
			btnOK.Enabled = btnCancel.Enabled = false;
			using (new WaitCursor(this))
				bCreated = CreatePractice(txtPracticeName.Text.Trim(), databaseName);

			Tag = bCreated ? databaseName : null;
			// Abort also covers a failure of the Practice List step after the database was
			// completed.
			DialogResult = bCreated ? DialogResult.OK : DialogResult.Abort;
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
			this.lblPracticeName = new System.Windows.Forms.Label();
			this.txtPracticeName = new System.Windows.Forms.TextBox();
			this.lblDatabaseName = new System.Windows.Forms.Label();
			this.txtDatabaseName = new System.Windows.Forms.TextBox();
			this.lblStatus = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
			this.SuspendLayout();
			// 
			// lblIntro
			// 
			this.lblIntro.Location = new System.Drawing.Point(17, 15);
			this.lblIntro.Name = "lblIntro";
			this.lblIntro.Size = new System.Drawing.Size(330, 30);
			this.lblIntro.TabIndex = 0;
			this.lblIntro.Text = "Enter the Name of the new Practice. Its data is kept in a new SQL Server Database of the given Name.";
			// 
			// lblPracticeName
			// 
			this.lblPracticeName.AutoSize = true;
			this.lblPracticeName.Location = new System.Drawing.Point(17, 56);
			this.lblPracticeName.Name = "lblPracticeName";
			this.lblPracticeName.Size = new System.Drawing.Size(80, 13);
			this.lblPracticeName.TabIndex = 0;
			this.lblPracticeName.Text = "Practice Name:";
			// 
			// txtPracticeName
			// 
			this.txtPracticeName.Location = new System.Drawing.Point(114, 53);
			this.txtPracticeName.Name = "txtPracticeName";
			this.txtPracticeName.Size = new System.Drawing.Size(220, 20);
			this.txtPracticeName.TabIndex = 1;
			this.txtPracticeName.TextChanged += new System.EventHandler(this.txtPracticeName_TextChanged);
			// 
			// lblDatabaseName
			// 
			this.lblDatabaseName.AutoSize = true;
			this.lblDatabaseName.Location = new System.Drawing.Point(17, 86);
			this.lblDatabaseName.Name = "lblDatabaseName";
			this.lblDatabaseName.Size = new System.Drawing.Size(87, 13);
			this.lblDatabaseName.TabIndex = 0;
			this.lblDatabaseName.Text = "Database Name:";
			// 
			// txtDatabaseName
			// 
			this.txtDatabaseName.Location = new System.Drawing.Point(114, 83);
			this.txtDatabaseName.Name = "txtDatabaseName";
			this.txtDatabaseName.Size = new System.Drawing.Size(220, 20);
			this.txtDatabaseName.TabIndex = 2;
			// 
			// lblStatus
			// 
			this.lblStatus.Location = new System.Drawing.Point(17, 116);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(330, 30);
			this.lblStatus.TabIndex = 0;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(259, 160);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "Create";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(176, 160);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// errorProvider1
			// 
			this.errorProvider1.ContainerControl = this;
			// 
			// ModalNewPractice
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(366, 202);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lblStatus);
			this.Controls.Add(this.txtDatabaseName);
			this.Controls.Add(this.lblDatabaseName);
			this.Controls.Add(this.txtPracticeName);
			this.Controls.Add(this.lblPracticeName);
			this.Controls.Add(this.lblIntro);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ModalNewPractice";
			this.Text = "New Practice";
			this.Load += new System.EventHandler(this.ModalNewPractice_Load);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#endregion
	}
}
