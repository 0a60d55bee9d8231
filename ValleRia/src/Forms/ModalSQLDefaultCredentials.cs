/*
 * Shows a fixed-size dialog that collects a SQL Server name or server\instance, a username and a
 * password, checks them, and stores them as the default SQL login in DALSettings. On load it fills
 * the server list from the UDL credentials and the locally installed instances, appends a browse
 * entry, and may prefill a password for known instance name endings. Choosing the browse entry
 * runs a network search inside a progress dialog, and two static fields carry its results back to
 * be merged into the list. OK runs the field validators, a connection test and a SysAdmin check
 * before assigning and confirming the default credential.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Welnenix.DataAccessLayer;
using static Welnenix.DataAccessLayer.DataType;
using static Welnenix.DataAccessLayer.SQLServerSpec;
using Welnenix.Platform.Delegates;

namespace ValleRia.Forms
{
	public class ModalSQLDefaultCredentials : BaseFrmModal
	{
		#region CONSTANTS
		// ---------------------------------------------------------------------
		private const string BROWSE_SQL_SERVERS_TEXT = "<Browse for more...>";
		#endregion

		#region MEMBER_VARS | PROPERTIES
		//----------------------------------------------------------------------
		private IContainer components;
		private Label lblIntro;
		private ComboBox cmbServerOrServerNInstance;
		private Label lblServerOrServerNInstance;
		private Label lblUsername;
		private TextBox txtUsername;
		private TextBox txtPassword;
		private Label lblPassword;
		private Label lblIntro2;
		private Button btnOK;
		private Button btnCANCEL;
		/// <summary>
		/// Position of the browse entry in the server list; -1 until Load appends it, and it is
		/// recomputed whenever that entry is moved to the end.
		/// </summary>
		private int _BrowseSQLServersOnNetworkIndex = -1;
		private ErrorProvider errorProvider1;
		private Label lblIntro3;
		/// <summary>
		/// Static, so these are shared by every instance of the form; they pass data from the
		/// search task to the code that runs after the progress dialog closes.
		/// </summary>
		private static string[] _foundNetworkedSQLInstances = null;
		private static ProgressBar_Intermediator _SQLBrowseProgress = null;
		#endregion

		#region FUNCTIONS
		// ---------------------------------------------------------------------
		public ModalSQLDefaultCredentials()
		{
			InitializeComponent();
		}

		public override string GetWindowName()
		{
			return "SQL Default Credentials";
		}

		public override bool GetAllowResize()
		{
			return false;
		}

		public override Size GetMinWidthNHeight()
		{
			return new Size(416, 398);
		}

		public override CSharpDialogStartPosition GetInitStartPosition()
		{
			return CSharpDialogStartPosition.centered;
		}

		private void ModalSQLDefaultCredentials_Load(object sender, EventArgs e)
		{
			HTMLHelp.HTMLHelp.AttachHelpCaptionButton(this, HTMLHelp.HelpContext.CONTEXT_IDD_FIND_PRACTICE_LIST);
			errorProvider1.BlinkStyle = ErrorBlinkStyle.NeverBlink;

			// Tag must hold a bool before the form loads, or this cast throws; false only changes
			// the Cancel button's caption.
			if (!(bool)Tag)
			{
				btnCANCEL.Text = "Exit Welnenix";
			}

			// Load Values from Global Configuration Settings for UDL, if available
			SQLLoginCredential credential = DALSettings.UDLFileCredentials;

			// A stored UDL credential supplies the first list entry plus the user and password;
			// without one, only the username is prefilled.
			if (credential != null)
			{
				cmbServerOrServerNInstance.Items.Add(credential.ServerOrServerNInstance);
				txtUsername.Text = credential.User;
				txtPassword.Text = credential.Password;
			}
			else
				txtUsername.Text = "sa";
			
			// Check if SQL Server is Currently Running, Enumerate the SQL Instances, or allow the User to Browse Network for SQL Servers
			// -----------------------------------------------------------------------------------------------------------------------------
			string[] runningSQLInstances = SQLGeneral.LocallyInstalledInstances();

			// A null result skips local enumeration, so the list may hold just the UDL server and
			// the browse entry.
			if (runningSQLInstances != null)
			{
				foreach (string instance in runningSQLInstances)
				{
					// WELNENIX_SQL and PP_SQL instances are left out because the server validator
					// rejects them as a target.
					if (instance.ToUpper().EndsWith("WELNENIX_SQL") == false &&
						instance.ToUpper().EndsWith("PP_SQL") == false)
					{
						// Adds an instance only if it is not already listed, such as a duplicate
						// of the UDL server; the second branch covers the empty list.
						if (cmbServerOrServerNInstance.Items.Count >= 1 &&
							cmbServerOrServerNInstance.Items.Contains(instance) == false)
						{
							cmbServerOrServerNInstance.Items.Add(instance);
						}
						else if (cmbServerOrServerNInstance.Items.Count == 0)
						{
							cmbServerOrServerNInstance.Items.Add(instance);
						}
					}
				}
			}
			
			// Add the "Browse" Item
			cmbServerOrServerNInstance.Items.Add(BROWSE_SQL_SERVERS_TEXT);
			// This must be set before any selection below, because setting SelectedItem or
			// SelectedIndex fires SelectedIndexChanged_Event, which compares against this index.
			_BrowseSQLServersOnNetworkIndex = (cmbServerOrServerNInstance.Items.Count - 1);

			// Preselect a known Instance (And Password)
			bool preSelectedItem = false;

			// Prefilling happens only when no UDL password was loaded; items are scanned in list
			// order, the UDL server included, and the first match wins.
			if (String.IsNullOrEmpty(txtPassword.Text) == true)
			{
				foreach (string item in cmbServerOrServerNInstance.Items)
				{
					if (item.ToUpper().EndsWith("LYTECMD") == true)
					{
						txtPassword.Text = "<SQL_SA_PASSWORD_MD>";
						cmbServerOrServerNInstance.SelectedItem = item;
						preSelectedItem = true;

						break;
					}
					else if (item.ToUpper().EndsWith("PP_SQL") == true)
					{
						txtPassword.Text = "<SQL_SA_PASSWORD_PP_SQL>";
						cmbServerOrServerNInstance.SelectedItem = item;
						preSelectedItem = true;

						break;
					}
				}
			}
			
			// Two or more items means at least one real server besides the browse entry; with the
			// browse entry alone nothing is selected, so no search starts on load.
			if (preSelectedItem == false && cmbServerOrServerNInstance.Items.Count >= 2)
			{
				cmbServerOrServerNInstance.SelectedIndex = 0;
			}
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			if (IsValidSQLCredential())
			{
				// The form is hidden while the stored credential is confirmed and shown again only
				// when that check fails.
				Opacity = 0.0;

				// Check Now that the DefaultCredential are currently valid
				DALSettings.DefaultCredential = new SQLLoginCredential(cmbServerOrServerNInstance.Text,
																		txtUsername.Text, txtPassword.Text);
				if (DALSettings.IsValidDefaultCredential)
				{
					DialogResult = DialogResult.OK;
					Close();
				}
				else
				{
					Opacity = 1.0;
				}
			}
		}

		private void btnCANCEL_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private bool IsValidSQLCredential()
		{
			// The validators are called directly so their error texts are set even for fields the
			// user never focused; the CancelEventArgs are discarded.
			cmbServerOrServerNInstance_Validating(this, new CancelEventArgs());
			txtUsername_Validating(this, new CancelEventArgs());
			txtPassword_Validating(this, new CancelEventArgs());
			
			// Check to make sure all field validations return no Error.
			string errMsgServerOrServerNInstance = errorProvider1.GetError(cmbServerOrServerNInstance);
			string errMsgUsername = errorProvider1.GetError(txtUsername);
			string errMsgPassword = errorProvider1.GetError(txtPassword);

			if (String.IsNullOrEmpty(errMsgServerOrServerNInstance)
				&& String.IsNullOrEmpty(errMsgUsername)
				&& String.IsNullOrEmpty(errMsgPassword))
			{
				string serverOrServerNInstance = cmbServerOrServerNInstance.Text;
				string username = txtUsername.Text;
				string password = txtPassword.Text;
				SQLLoginCredential sqlSACredentialToBeSet = new SQLLoginCredential(serverOrServerNInstance, username, password);
				
				// 1. Check to make sure the SQL Server is currently available with that user/password.
				// -----------------------------------------------------------------------------------
				if (SQLGeneral.SQLServerCheckConnectionNCredential(sqlSACredentialToBeSet, 5) == false)
				{
					// A failed connection returns before the SysAdmin check, leaving the error
					// icon on the server box.
					FrmCreator.ShowMessageBoxError("SQL Server Connection Failure", 
						"Failure to connect to specified SQL Server using the specified Credentials. Make sure Credentials are Valid and that the SQL Server is running and reachable over the Network.");
					errorProvider1.SetError(cmbServerOrServerNInstance, "Failure to connect to specified SQL Server using the specified Credentials");
					return false;
				}
				else
				{
					// Clearing here removes a connection error left by an earlier OK attempt.
					errorProvider1.SetError(cmbServerOrServerNInstance, "");
				}

				// 2. Make sure user has "SysAdmin" Role Rights on that SQL Server Instance
				// ------------------------------------------------------------------------
				if (SQLSecurity.SQLServerLoginIsSysAdmin(sqlSACredentialToBeSet, sqlSACredentialToBeSet.User) == false)
				{
					// The connecting login is also the one checked for SysAdmin membership, so a
					// working login without that role is still rejected.
					errorProvider1.SetError(txtUsername, "Specified User does not have SysAdmin rights on the specified SQL Server");
					return false;
				}
				else
				{
					errorProvider1.SetError(txtUsername, "");
				}

				return true;
			}
			else
			{
				return false;
			}
		}

		void cmbServerOrServerNInstance_Validating(object sender, CancelEventArgs e)
		{
			string serverName, instanceName;
			// The split result is used only for the instance-name checks; for example
			// "SERVER\pp_sql" splits to instance "pp_sql", which upper-cases to PP_SQL and is
			// refused.
			bool splitSuccessful = DataType.SplitServerOrServerNInstance(cmbServerOrServerNInstance.Text,
				out serverName,	out instanceName);
			
			// A malformed name is reported first; the instance tests are exact, case-insensitive
			// matches, unlike the suffix filter used when filling the list.
			if (DataTypeValidation.IsValidServerOrServerNInstanceName(cmbServerOrServerNInstance.Text) == false)
			{
				errorProvider1.SetError(cmbServerOrServerNInstance, "Invalid SQL Server Name");
			}
			else if (splitSuccessful == true && instanceName.ToUpper() == "WELNENIX_SQL")
			{
				errorProvider1.SetError(cmbServerOrServerNInstance, "WELNENIX_SQL Instance Name Not Allowed");
			}
			else if (splitSuccessful == true && instanceName.ToUpper() == "PP_SQL")
			{
				errorProvider1.SetError(cmbServerOrServerNInstance, "PP_SQL Instance Name Not Allowed");
			}
			else
			{
				errorProvider1.SetError(cmbServerOrServerNInstance, "");
			}
		}

		void txtUsername_Validating(object sender, CancelEventArgs e)
		{
			if (DataTypeValidation.IsValidUserName(txtUsername.Text) == false)
			{
				errorProvider1.SetError(txtUsername, "Enter a Valid Username");
			}
			else
			{
				errorProvider1.SetError(txtUsername, "");
			}
		}

		void txtPassword_Validating(object sender, CancelEventArgs e)
		{
			if (DataTypeValidation.IsValidPassword(txtPassword.Text) == false)
			{
				errorProvider1.SetError(txtPassword, "Enter a Valid Password");
			}
			else
			{
				errorProvider1.SetError(txtPassword, "");
			}
		}

		private void SelectedIndexChanged_Event(object sender, EventArgs e)
		{
			bool isBrowseNetwork = false;
			ComboBox comboBox = sender as ComboBox;

			// The -1 guard means that, before Load has added the browse entry, no selection counts
			// as a browse request.
			if (_BrowseSQLServersOnNetworkIndex > -1 &&
				comboBox.SelectedIndex == _BrowseSQLServersOnNetworkIndex)
			{
				isBrowseNetwork = true;
			}

			if (isBrowseNetwork == false)
			{
				// We are not browsing, therefore we are selecting a SQL Instance form the list. Fill in the Password
				if (String.IsNullOrEmpty(txtPassword.Text) == true && cmbServerOrServerNInstance.SelectedItem != null)
				{
					if (cmbServerOrServerNInstance.SelectedItem.ToString().ToUpper().EndsWith("LYTECMD") == true)
					{
						txtPassword.Text = "<SQL_SA_PASSWORD_MD>";
					}
					else if (cmbServerOrServerNInstance.SelectedItem.ToString().ToUpper().EndsWith("PP_SQL") == true)
					{
						txtPassword.Text = "<SQL_SA_PASSWORD_PP_SQL>";
					}
				}
			}
			else
			{
				// This is a browse command
				try
				{
					// Both statics are reset so that results from an earlier search cannot be
					// merged again if this one returns nothing.
					_foundNetworkedSQLInstances = null;
					_SQLBrowseProgress = null;

					// The task only fetches names and stores them in the static field; all changes
					// to the list happen in postOperation.
					Intermediator task = delegate(ref ProgressBar_Intermediator progress)
					{
						_SQLBrowseProgress = progress;

						progress.SetTaskText("Retrieving SQLBrowse Network Information", 0, 1);
						_foundNetworkedSQLInstances = SQLGeneral.SQLServerNamesAndInstaces(string.Empty);
						
						progress.SetProgress(1);

						return DialogResult.OK;
					};

					// After any outcome, cancelled or not, it selects index 0 when a real server
					// exists, otherwise -1, so the browse entry never stays selected; index 0
					// cannot be the browse entry when two or more items exist, so the handler does
					// not start another search.
					CalledUponClosed postOperation = delegate(bool bCancelled, DialogResult result)
					{
						// Results are merged only when the dialog was not cancelled, returned OK
						// and the search produced a list.
						if (bCancelled == false && result == DialogResult.OK && _foundNetworkedSQLInstances != null)
						{
							// Got the results
							int numItemsAdded = 0;

							foreach (string instance in _foundNetworkedSQLInstances)
							{
								// Skip the WELNENIX_SQL and PP_SQL instances
								if (instance.ToUpper().EndsWith("WELNENIX_SQL") == false &&
									instance.ToUpper().EndsWith("PP_SQL") == false)
								{
									// The same filter and duplicate rule as in Load apply, and
									// numItemsAdded counts only truly new entries.
									if (cmbServerOrServerNInstance.Items.Count >= 1 &&
										cmbServerOrServerNInstance.Items.Contains(instance) == false)
									{
										cmbServerOrServerNInstance.Items.Add(instance);
										numItemsAdded++;
									}
									else if (cmbServerOrServerNInstance.Items.Count == 0)
									{
										cmbServerOrServerNInstance.Items.Add(instance);
										numItemsAdded++;
									}
								}
							}

							// The browse entry is moved back to the end; for example [A, B,
							// Browse] with C and D added becomes [A, B, Browse, C, D], removing
							// index 2 gives [A, B, C, D], and re-adding puts Browse at index 4.
							if (numItemsAdded > 0)
							{
								// Remove the Browse Item and add it to the end of the List.
								cmbServerOrServerNInstance.Items.RemoveAt(_BrowseSQLServersOnNetworkIndex);
								cmbServerOrServerNInstance.Items.Add(BROWSE_SQL_SERVERS_TEXT);
								_BrowseSQLServersOnNetworkIndex = (cmbServerOrServerNInstance.Items.Count - 1);
								
								if (numItemsAdded == 1)
								{
									FrmCreator.ShowMessageBoxInfo(this, string.Format("{0} SQL Server Added", numItemsAdded),
										string.Format("{0} new SQL Server was found via SQLBrowse. {0} Item was added to the List.", numItemsAdded));
								}
								else
								{
									FrmCreator.ShowMessageBoxInfo(this, string.Format("{0} SQL Servers Added", numItemsAdded),
										string.Format("{0} new SQL Servers were found via SQLBrowse. {0} Items were added to the List.", numItemsAdded));
								}
							}
							else
							{
								FrmCreator.ShowMessageBoxInfo(this, "No SQL Servers Added", "No new SQL Servers were found via SQLBrowse. No new Items were added to the List.");
							}
						}

						// Since Picking <Browse...> doesn't actually do anything. Select the first item in the list, because
						// Selecting Nothing
						if (cmbServerOrServerNInstance.Items.Count >=2)
							cmbServerOrServerNInstance.SelectedIndex = 0;
						else
							cmbServerOrServerNInstance.SelectedIndex = -1;
					};

					// The search runs inside the progress dialog, and postOperation receives the
					// cancel flag and the DialogResult returned by the task.
					FrmCreator.ShowProgressDialog(false, true, "Searching Network for SQL Servers", 0, 1, task, postOperation);
				}
				catch (Exception ex)
				{
					// Exceptions raised while the progress dialog is being set up or run are
					// reported in an information box, and the list is left unchanged.
					FrmCreator.ShowMessageBoxInfo(this, "No SQL Servers Added", string.Format("An Error occured finding new SQL Servers via SQLBrowse. No new Items were added to the List.\n\n({0})", ex));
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
			// The components container owns errorProvider1, so disposing it releases the error
			// provider as well.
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModalSQLDefaultCredentials));
			this.lblIntro = new System.Windows.Forms.Label();
			this.cmbServerOrServerNInstance = new System.Windows.Forms.ComboBox();
			this.lblServerOrServerNInstance = new System.Windows.Forms.Label();
			this.lblUsername = new System.Windows.Forms.Label();
			this.txtUsername = new System.Windows.Forms.TextBox();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.lblPassword = new System.Windows.Forms.Label();
			this.lblIntro2 = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCANCEL = new System.Windows.Forms.Button();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
			this.lblIntro3 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
			this.SuspendLayout();
			// 
			// lblIntro
			// 
			this.lblIntro.Location = new System.Drawing.Point(30, 22);
			this.lblIntro.Name = "lblIntro";
			this.lblIntro.Size = new System.Drawing.Size(373, 64);
			this.lblIntro.TabIndex = 0;
			this.lblIntro.Text = resources.GetString("lblIntro.Text");
			// 
			// cmbServerOrServerNInstance
			// 
			this.cmbServerOrServerNInstance.FormattingEnabled = true;
			this.cmbServerOrServerNInstance.Location = new System.Drawing.Point(33, 186);
			this.cmbServerOrServerNInstance.Name = "cmbServerOrServerNInstance";
			this.cmbServerOrServerNInstance.Size = new System.Drawing.Size(325, 21);
			this.cmbServerOrServerNInstance.TabIndex = 0;
			this.cmbServerOrServerNInstance.Validating += new System.ComponentModel.CancelEventHandler(this.cmbServerOrServerNInstance_Validating);
			this.cmbServerOrServerNInstance.SelectedIndexChanged += new System.EventHandler(this.SelectedIndexChanged_Event);
			// 
			// lblServerOrServerNInstance
			// 
			this.lblServerOrServerNInstance.AutoSize = true;
			this.lblServerOrServerNInstance.Location = new System.Drawing.Point(30, 170);
			this.lblServerOrServerNInstance.Name = "lblServerOrServerNInstance";
			this.lblServerOrServerNInstance.Size = new System.Drawing.Size(41, 13);
			this.lblServerOrServerNInstance.TabIndex = 0;
			this.lblServerOrServerNInstance.Text = "Server:";
			// 
			// lblUsername
			// 
			this.lblUsername.AutoSize = true;
			this.lblUsername.Location = new System.Drawing.Point(30, 216);
			this.lblUsername.Name = "lblUsername";
			this.lblUsername.Size = new System.Drawing.Size(55, 13);
			this.lblUsername.TabIndex = 0;
			this.lblUsername.Text = "Username";
			// 
			// txtUsername
			// 
			this.txtUsername.Location = new System.Drawing.Point(33, 232);
			this.txtUsername.Name = "txtUsername";
			this.txtUsername.Size = new System.Drawing.Size(325, 20);
			this.txtUsername.TabIndex = 1;
			this.txtUsername.Validating += new System.ComponentModel.CancelEventHandler(this.txtUsername_Validating);
			// 
			// txtPassword
			// 
			this.txtPassword.Location = new System.Drawing.Point(33, 281);
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.PasswordChar = '*';
			this.txtPassword.Size = new System.Drawing.Size(325, 20);
			this.txtPassword.TabIndex = 2;
			this.txtPassword.Validating += new System.ComponentModel.CancelEventHandler(this.txtPassword_Validating);
			// 
			// lblPassword
			// 
			this.lblPassword.AutoSize = true;
			this.lblPassword.Location = new System.Drawing.Point(30, 265);
			this.lblPassword.Name = "lblPassword";
			this.lblPassword.Size = new System.Drawing.Size(53, 13);
			this.lblPassword.TabIndex = 0;
			this.lblPassword.Text = "Password";
			// 
			// lblIntro2
			// 
			this.lblIntro2.Location = new System.Drawing.Point(30, 73);
			this.lblIntro2.Name = "lblIntro2";
			this.lblIntro2.Size = new System.Drawing.Size(373, 30);
			this.lblIntro2.TabIndex = 0;
			this.lblIntro2.Text = "The Credentials Provided below must be valid SQL Server Login Credentials for that" +
    " SQL Server Instance with \'SysAdmin\' Rights";
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(283, 323);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 4;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCANCEL
			// 
			this.btnCANCEL.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCANCEL.Location = new System.Drawing.Point(192, 323);
			this.btnCANCEL.Name = "btnCANCEL";
			this.btnCANCEL.Size = new System.Drawing.Size(75, 23);
			this.btnCANCEL.TabIndex = 5;
			this.btnCANCEL.Text = "Cancel";
			this.btnCANCEL.UseVisualStyleBackColor = true;
			this.btnCANCEL.Click += new System.EventHandler(this.btnCANCEL_Click);
			// 
			// errorProvider1
			// 
			this.errorProvider1.ContainerControl = this;
			// 
			// lblIntro3
			// 
			this.lblIntro3.Location = new System.Drawing.Point(31, 114);
			this.lblIntro3.Name = "lblIntro3";
			this.lblIntro3.Size = new System.Drawing.Size(327, 43);
			this.lblIntro3.TabIndex = 6;
			this.lblIntro3.Text = "Specify the Server in the Server text/combox as follows: <ServerName>\\<InstanceNam" +
    "e>, Example: SERVER\\WelnenixMD   The Instance Name WELNENIX_SQL and PP_SQL are not allow" +
    "ed";
			// 
			// ModalSQLDefaultCredentials
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCANCEL;
			this.ClientSize = new System.Drawing.Size(408, 364);
			this.Controls.Add(this.lblIntro3);
			this.Controls.Add(this.btnCANCEL);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lblIntro2);
			this.Controls.Add(this.txtPassword);
			this.Controls.Add(this.lblPassword);
			this.Controls.Add(this.txtUsername);
			this.Controls.Add(this.lblUsername);
			this.Controls.Add(this.lblServerOrServerNInstance);
			this.Controls.Add(this.cmbServerOrServerNInstance);
			this.Controls.Add(this.lblIntro);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ModalSQLDefaultCredentials";
			this.Text = "Specify Default SQL Credentials";
			this.Load += new System.EventHandler(this.ModalSQLDefaultCredentials_Load);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#endregion
	}
}
