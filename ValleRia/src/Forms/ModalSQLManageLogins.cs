/*
 * Resets the password of one SQL login chosen from the application's own login names. Load fills a
 * drop-down list with those names and selects the first one. On the reset button, the new password
 * and its confirmation are checked, each result is recorded in the error provider, and the results
 * are read back from it. Only when both fields pass does the SysAdmin authentication dialog run,
 * and then the change is sent through the data layer. Success ends with OK, and a failed change
 * sets Abort.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Welnenix.DataAccessLayer;
using static Welnenix.DataAccessLayer.SQLServerSpec;

namespace ValleRia.Forms
{
	/// <summary>
	/// Dialog that resets the password of one of the application's own SQL logins. It requires
	/// SysAdmin authentication before the change is made.
	/// </summary>
	public class ModalSQLManageLogins : BaseFrmModal
	{
		#region MEMBER_VARS | PROPERTIES
		//----------------------------------------------------------------------
		private IContainer components;
		/// <summary>
		/// Holds only the names added at load, and its selected item names the login whose password
		/// is changed.
		/// </summary>
		private ComboBox cmbLogins;
		private Label lblLogin;
		private TextBox txtNewPassword;
		private Label lblNewPassword;
		private Label lblSysAdminRequired;
		private Button btnSetPassword;
		private Button btnCancel;
		/// <summary>
		/// Holds one message per password box, and a non-empty message on either box stops the
		/// change.
		/// </summary>
		private ErrorProvider errorProvider1;
		private Label lblPasswordConfirm;
		private TextBox txtPasswordConfirm;
		#endregion

		#region FUNCTIONS
		//----------------------------------------------------------------------
		public ModalSQLManageLogins()
		{
			InitializeComponent();
		}

		public override string GetWindowName()
		{
			return "SQL Manage Logins";
		}

		public override bool GetAllowResize()
		{
			return false;
		}

		public override Size GetMinWidthNHeight()
		{
			return new Size(322, 232);
		}

		public override CSharpDialogStartPosition GetInitStartPosition()
		{
			return CSharpDialogStartPosition.centered;
		}

		private void ModalSQLManageLogins_Load(object sender, EventArgs e)
		{
			HTMLHelp.HTMLHelp.AttachHelpCaptionButton(this, HTMLHelp.HelpContext.CONTEXT_IDD_IDD_MANAGE_LOGINS);

			// Only names from WelnenixSQLUserNames are offered. The combo box is a DropDownList,
			// so no other name can be typed.
			foreach (string login in SQLWelnenixSpec.WelnenixSQLUserNames)
			{
				cmbLogins.Items.Add(login);
			}

			// With no logins, nothing is selected.
			if (cmbLogins.Items.Count > 0)
			{
				cmbLogins.SelectedIndex = 0;
			}
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			// Closes with no change made to any login.
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void btnSetPassword_Click(object sender, EventArgs e)
		{
			// Validate the Controls for New Password.
			if (Welnenix.DataAccessLayer.DataTypeValidation.IsValidPassword(txtNewPassword.Text) == false)
			{
				// Only the first failing check marks a field. The other field's mark is cleared so
				// that an error left by an earlier click does not block this attempt.
				errorProvider1.SetError(txtNewPassword, "Invalid Password");
				errorProvider1.SetError(txtPasswordConfirm, "");
			}
			else if (Welnenix.DataAccessLayer.DataTypeValidation.IsValidPassword(txtPasswordConfirm.Text) == false)
			{
				errorProvider1.SetError(txtPasswordConfirm, "Invalid Password Confirmation");
				errorProvider1.SetError(txtNewPassword, "");
			}
			else if (String.Compare(txtNewPassword.Text, txtPasswordConfirm.Text) != 0)
			{
				// The comparison is case-sensitive, so entries such as "Abc" and "abc" differ and
				// stop here.
				errorProvider1.SetError(txtPasswordConfirm, "Password and Password Confirmation must Match");
				errorProvider1.SetError(txtNewPassword, "");
			}
			else
			{
				// Both fields passed, so both marks are cleared and the check below lets the
				// change go ahead.
				errorProvider1.SetError(txtNewPassword, "");
				errorProvider1.SetError(txtPasswordConfirm, "");
			}

			// All Fields Must validate without error.
			if (String.IsNullOrEmpty(errorProvider1.GetError(txtNewPassword))
				&& String.IsNullOrEmpty(errorProvider1.GetError(txtPasswordConfirm)))
			{
				// Before Changing Password, we need the Authentication for SQL "SysAdmin"
				object notUsed = null;

				// The admin authentication dialog must return OK. Any other result leaves this
				// form open with nothing changed.
				if (FrmCreator.CreateNShowDialog(CSharp_Dialogs.AUTH_FOR_SQL_ADMIN, ref notUsed)
					!= DialogResult.OK)
				{
					// Returning here keeps the typed passwords, so the user can try the
					// authentication again.
					return;
				}

				// Set the Password for the SQL Login Account
				string userName = cmbLogins.SelectedItem.ToString();
				// The password is read after the authentication dialog closes, so the value sent
				// is whatever the box holds at that moment.
				string newPassword = txtNewPassword.Text;

				// The change runs with DALSettings.DefaultCredential.
				if (SQLSecurity.SQLServerLoginChangePassword(DALSettings.DefaultCredential, userName, newPassword))
				{
					FrmCreator.ShowMessageBoxInfo(this, "Login Password Set Successfully", string.Format("The New Password for Login \"{0}\" was set successfully", userName));
					DialogResult = DialogResult.OK;
					Close();
				}
				else
				{
					FrmCreator.ShowMessageBoxError(this, "Login Password Set Failed", string.Format("An error occured setting the New Password for Login \"{0}\"", userName));
					// Abort marks a failed change, which lets a caller tell it apart from the
					// Cancel set by the cancel button.
					DialogResult = DialogResult.Abort;
				}
			}
		}
		//----------------------------------------------------------------------

		#region Component Designer generated code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.cmbLogins = new System.Windows.Forms.ComboBox();
			this.lblLogin = new System.Windows.Forms.Label();
			this.txtNewPassword = new System.Windows.Forms.TextBox();
			this.lblNewPassword = new System.Windows.Forms.Label();
			this.lblSysAdminRequired = new System.Windows.Forms.Label();
			this.btnSetPassword = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
			this.txtPasswordConfirm = new System.Windows.Forms.TextBox();
			this.lblPasswordConfirm = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
			this.SuspendLayout();
			// 
			// cmbLogins
			// 
			this.cmbLogins.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbLogins.FormattingEnabled = true;
			this.cmbLogins.Location = new System.Drawing.Point(110, 52);
			this.cmbLogins.Name = "cmbLogins";
			this.cmbLogins.Size = new System.Drawing.Size(172, 21);
			this.cmbLogins.TabIndex = 0;
			// 
			// lblLogin
			// 
			this.lblLogin.AutoSize = true;
			this.lblLogin.Location = new System.Drawing.Point(68, 55);
			this.lblLogin.Name = "lblLogin";
			this.lblLogin.Size = new System.Drawing.Size(36, 13);
			this.lblLogin.TabIndex = 10;
			this.lblLogin.Text = "Login:";
			// 
			// txtNewPassword
			// 
			this.txtNewPassword.Location = new System.Drawing.Point(110, 82);
			this.txtNewPassword.Name = "txtNewPassword";
			this.txtNewPassword.PasswordChar = '*';
			this.txtNewPassword.Size = new System.Drawing.Size(172, 20);
			this.txtNewPassword.TabIndex = 1;
			// 
			// lblNewPassword
			// 
			this.lblNewPassword.AutoSize = true;
			this.lblNewPassword.Location = new System.Drawing.Point(23, 85);
			this.lblNewPassword.Name = "lblNewPassword";
			this.lblNewPassword.Size = new System.Drawing.Size(81, 13);
			this.lblNewPassword.TabIndex = 11;
			this.lblNewPassword.Text = "New Password:";
			// 
			// lblSysAdminRequired
			// 
			this.lblSysAdminRequired.Location = new System.Drawing.Point(17, 20);
			this.lblSysAdminRequired.Name = "lblSysAdminRequired";
			this.lblSysAdminRequired.Size = new System.Drawing.Size(274, 29);
			this.lblSysAdminRequired.TabIndex = 9;
			this.lblSysAdminRequired.Text = "Reset the Password for the selected SQL Server Login.";
			// 
			// btnSetPassword
			// 
			this.btnSetPassword.Location = new System.Drawing.Point(171, 156);
			this.btnSetPassword.Name = "btnSetPassword";
			this.btnSetPassword.Size = new System.Drawing.Size(111, 23);
			this.btnSetPassword.TabIndex = 4;
			this.btnSetPassword.Text = "Reset Password";
			this.btnSetPassword.UseVisualStyleBackColor = true;
			this.btnSetPassword.Click += new System.EventHandler(this.btnSetPassword_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(13, 156);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// errorProvider1
			// 
			this.errorProvider1.ContainerControl = this;
			// 
			// txtPasswordConfirm
			// 
			this.txtPasswordConfirm.Location = new System.Drawing.Point(110, 111);
			this.txtPasswordConfirm.Name = "txtPasswordConfirm";
			this.txtPasswordConfirm.PasswordChar = '*';
			this.txtPasswordConfirm.Size = new System.Drawing.Size(172, 20);
			this.txtPasswordConfirm.TabIndex = 2;
			// 
			// lblPasswordConfirm
			// 
			this.lblPasswordConfirm.AutoSize = true;
			this.lblPasswordConfirm.Location = new System.Drawing.Point(10, 114);
			this.lblPasswordConfirm.Name = "lblPasswordConfirm";
			this.lblPasswordConfirm.Size = new System.Drawing.Size(94, 13);
			this.lblPasswordConfirm.TabIndex = 12;
			this.lblPasswordConfirm.Text = "Confirm Password:";
			// 
			// ModalSQLManageLogins
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(306, 196);
			this.Controls.Add(this.lblPasswordConfirm);
			this.Controls.Add(this.txtPasswordConfirm);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnSetPassword);
			this.Controls.Add(this.lblSysAdminRequired);
			this.Controls.Add(this.lblNewPassword);
			this.Controls.Add(this.txtNewPassword);
			this.Controls.Add(this.lblLogin);
			this.Controls.Add(this.cmbLogins);
			this.Name = "ModalSQLManageLogins";
			this.Text = "Manage Logins";
			this.Load += new System.EventHandler(this.ModalSQLManageLogins_Load);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#endregion
	}
}
