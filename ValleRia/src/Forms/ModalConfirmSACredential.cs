/*
 * Confirms that a SQL Server login with SysAdmin rights works on the default server before the
 * caller goes ahead. Load fills the read-only server box and the user name from the default
 * credential, or only suggests "sa" when none is set. OK first marks bad input through the
 * ErrorProvider, then builds a separate credential from the three boxes and checks it in one
 * server call. The dialog returns nothing but its DialogResult; the entered credential is not
 * kept.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Welnenix.DataAccessLayer;
using static Welnenix.DataAccessLayer.DataType;
using static Welnenix.DataAccessLayer.SQLServerSpec;

namespace ValleRia.Forms
{
	/// <summary>
	/// Asks for a SQL Server login with SysAdmin rights on the default server and closes with OK
	/// only when that login connects and holds the SysAdmin role. The default credential is left
	/// as it is.
	/// </summary>
	public class ModalConfirmSACredential : BaseFrmModal
	{
		#region MEMBER_VARS | PROPERTIES
		//----------------------------------------------------------------------
		private IContainer components;
		private Label lblIntro;
		private Label lblServer;
		private TextBox txtServer;
		private Label lblUsername;
		private TextBox txtUsername;
		private Label lblPassword;
		private TextBox txtPassword;
		private Button btnOK;
		private Button btnCancel;
		private ErrorProvider errorProvider1;
		#endregion

		#region FUNCTIONS
		//----------------------------------------------------------------------
		public ModalConfirmSACredential()
		{
			InitializeComponent();
		}

		public override string GetWindowName()
		{
			return "SQL SysAdmin Authorization";
		}

		public override bool GetAllowResize()
		{
			return false;
		}

		public override Size GetMinWidthNHeight()
		{
			return new Size(342, 238);
		}

		public override CSharpDialogStartPosition GetInitStartPosition()
		{
			return CSharpDialogStartPosition.centered;
		}

		private void ModalConfirmSACredential_Load(object sender, EventArgs e)
		{
			// Set before any error can be shown, so the icons stay steady.
			errorProvider1.BlinkStyle = ErrorBlinkStyle.NeverBlink;

			// The login is checked against the server of the default credential only.
			if (DALSettings.IsDefaultCredentialSet)
			{
				// txtServer is read-only, so when no default is set it keeps its empty designer
				// text and btnOK_Click flags it on every press; only Cancel then closes the
				// dialog.
				txtServer.Text = DALSettings.DefaultCredential.ServerOrServerNInstance;
				txtUsername.Text = DALSettings.DefaultCredential.User;
			}
			else
				txtUsername.Text = "sa";
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// All three errors are set before any is tested, so each box shows its own mark at
			// once. A corrected box is cleared by setting "".
			errorProvider1.SetError(txtServer, string.IsNullOrEmpty(txtServer.Text) ? "No Default SQL Server is set" : "");
			errorProvider1.SetError(txtUsername, DataTypeValidation.IsValidUserName(txtUsername.Text) ? "" : "Enter a Valid Username");
			errorProvider1.SetError(txtPassword, DataTypeValidation.IsValidPassword(txtPassword.Text) ? "" : "Enter a Valid Password");

			// Any non-empty error text stops here, before the server is contacted.
			if (!String.IsNullOrEmpty(errorProvider1.GetError(txtServer))
				|| !String.IsNullOrEmpty(errorProvider1.GetError(txtUsername))
				|| !String.IsNullOrEmpty(errorProvider1.GetError(txtPassword)))
				return;

			// Connection, login and SysAdmin role are all checked by this one call.
			SQLLoginCredential credential = new SQLLoginCredential(txtServer.Text, txtUsername.Text, txtPassword.Text);
			bool bValid;
			// The check blocks the UI thread, hence the wait cursor.
			using (new WaitCursor(this))
				bValid = SQLGeneral.SQLServerCheckConnectionNCredential(credential, 5);

			if (!bValid)
			{
				// The bool result does not tell which part failed, so the mark goes on the user
				// name box. It stays until the next OK press resets it through the username
				// validity check.
				errorProvider1.SetError(txtUsername, "Login failed or it does not have SysAdmin rights");
				FrmCreator.ShowMessageBoxError(this, "SQL SysAdmin Authorization Failed",
					string.Format("Failure to connect to SQL Server {0} with Login \"{1}\" and SysAdmin rights. Make sure the Credentials are Valid.", txtServer.Text, txtUsername.Text));
				return;
			}

			// Success is the only path to OK.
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
			this.lblServer = new System.Windows.Forms.Label();
			this.txtServer = new System.Windows.Forms.TextBox();
			this.lblUsername = new System.Windows.Forms.Label();
			this.txtUsername = new System.Windows.Forms.TextBox();
			this.lblPassword = new System.Windows.Forms.Label();
			this.txtPassword = new System.Windows.Forms.TextBox();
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
			this.lblIntro.Size = new System.Drawing.Size(290, 30);
			this.lblIntro.TabIndex = 0;
			this.lblIntro.Text = "This action needs a SQL Server Login with 'SysAdmin' Rights on the Default SQL Server.";
			// 
			// lblServer
			// 
			this.lblServer.AutoSize = true;
			this.lblServer.Location = new System.Drawing.Point(17, 56);
			this.lblServer.Name = "lblServer";
			this.lblServer.Size = new System.Drawing.Size(41, 13);
			this.lblServer.TabIndex = 0;
			this.lblServer.Text = "Server:";
			// 
			// txtServer
			// 
			this.txtServer.Location = new System.Drawing.Point(100, 53);
			this.txtServer.Name = "txtServer";
			this.txtServer.ReadOnly = true;
			this.txtServer.Size = new System.Drawing.Size(196, 20);
			this.txtServer.TabIndex = 0;
			this.txtServer.TabStop = false;
			// 
			// lblUsername
			// 
			this.lblUsername.AutoSize = true;
			this.lblUsername.Location = new System.Drawing.Point(17, 86);
			this.lblUsername.Name = "lblUsername";
			this.lblUsername.Size = new System.Drawing.Size(58, 13);
			this.lblUsername.TabIndex = 0;
			this.lblUsername.Text = "Username:";
			// 
			// txtUsername
			// 
			this.txtUsername.Location = new System.Drawing.Point(100, 83);
			this.txtUsername.Name = "txtUsername";
			this.txtUsername.Size = new System.Drawing.Size(196, 20);
			this.txtUsername.TabIndex = 1;
			// 
			// lblPassword
			// 
			this.lblPassword.AutoSize = true;
			this.lblPassword.Location = new System.Drawing.Point(17, 116);
			this.lblPassword.Name = "lblPassword";
			this.lblPassword.Size = new System.Drawing.Size(56, 13);
			this.lblPassword.TabIndex = 0;
			this.lblPassword.Text = "Password:";
			// 
			// txtPassword
			// 
			this.txtPassword.Location = new System.Drawing.Point(100, 113);
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.PasswordChar = '*';
			this.txtPassword.Size = new System.Drawing.Size(196, 20);
			this.txtPassword.TabIndex = 2;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(221, 160);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(138, 160);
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
			// ModalConfirmSACredential
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(326, 202);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.txtPassword);
			this.Controls.Add(this.lblPassword);
			this.Controls.Add(this.txtUsername);
			this.Controls.Add(this.lblUsername);
			this.Controls.Add(this.txtServer);
			this.Controls.Add(this.lblServer);
			this.Controls.Add(this.lblIntro);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ModalConfirmSACredential";
			this.Text = "SQL SysAdmin Authorization";
			this.Load += new System.EventHandler(this.ModalConfirmSACredential_Load);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#endregion
	}
}
