/*
 * Lists the rows of the PendingPatient table and lets the user refresh them, delete one, or open
 * one for review. Edit and delete both set the row's RecordLocked flag through LockRecord before
 * acting. Edit then opens PendingPatientInfo and reloads the list when that form closes; delete
 * removes the row and reloads. LoadList rebuilds every item from the table and tags each one with
 * its RecId. Edit and Delete are enabled on load from the user's security rights, and OnEdit
 * checks the edit right again.
 */
using System;
using Welnenix.DataAccessLayer;
using System.Windows.Forms;
using Welnenix.Legacy;

namespace ValleRia.Forms {
	public partial class PendingPatients : BaseFrmMDI {
		/// <summary>
		/// The three date columns are registered as DateTime so that their formatted text sorts as
		/// dates.
		/// </summary>
		private ListViewSorter Sorter;

		public PendingPatients() {
			InitializeComponent();
			Sorter = new ListViewSorter( ListCtl, new object[] {
				ApptDateCol, typeof( DateTime ),
				IntakeDateCol, typeof( DateTime ),
				DobCol, typeof( DateTime ),
			} );
			this._nMinWidthNHeight = this.Size;

			// The window position is restored and saved under the same key, so the form reopens
			// where it was closed.
			Welnenix.Legacy.CallIntoLegacyWelnenix.LoadWindowPosition( this, "PendingPatientsForm" );
			this.FormClosing += new FormClosingEventHandler( ( object s, FormClosingEventArgs a ) => {
				Welnenix.Legacy.CallIntoLegacyWelnenix.SaveWindowPosition( this.Handle, "PendingPatientsForm" );
			} );

			CloseCtl.Click += new EventHandler( ( object s, EventArgs a ) => {
				Close();
			} );
			EditCtl.Click += new EventHandler( ( object s, EventArgs a ) => {
				OnEdit();
			} );
			ListCtl.ItemActivate += new EventHandler( ( object s, EventArgs a ) => {
				OnEdit();
			} );
			ListCtl.ColumnClick += new ColumnClickEventHandler( ( object s, ColumnClickEventArgs a ) => {
				Sorter.Sort( a.Column );
			} );
			DeleteCtl.Click += new EventHandler( ( object s, EventArgs a ) => {
				OnDelete();
			} );
			RefreshCtl.Click += new EventHandler( ( object s, EventArgs a ) => {
				LoadList();
			} );

		}

		protected override void OnLoad( EventArgs e ) {
			base.OnLoad( e );
			LoadList();
			// Selecting the first row lets Edit or Delete act at once without a click.
			if( ListCtl.Items.Count > 0 ) {
				ListCtl.Items[0].Selected = true;
			}
			EditCtl.Enabled = CallIntoLegacyWelnenix.ToolsSecurityIsUserAllowed( MfcUserSecurity.EditPendingPatient );
			DeleteCtl.Enabled = CallIntoLegacyWelnenix.ToolsSecurityIsUserAllowed( MfcUserSecurity.DeletePendingPatient );
		}

		protected override void OnHelpRequested( HelpEventArgs hevent ) {
			hevent.Handled = true;
			HTMLHelp.HTMLHelp.ShowHelp( this, HTMLHelp.HelpContext.HELP_PENDING_PATIENTS );
		}

		/// <summary>
		/// Gives the Last Name column whatever width the others leave. With their designed widths
		/// summing to 685, a client width of 820 leaves Last Name 135.
		/// </summary>
		private void OnResize( object s_, EventArgs e_ ) {
			int width = 0;
			foreach( ColumnHeader col in ListCtl.Columns ) {
				if( col != LastNameCol ) {
					width += col.Width;
				}
			}
			LastNameCol.Width = ListCtl.ClientSize.Width - width;
		}

		/// <summary>
		/// The checks run in order: edit right, a selection, then no info form already open
		/// (PendingPatientInfo.Show throws in that case). The record is locked only after all three
		/// pass.
		/// </summary>
		private void OnEdit() {
			if( !CallIntoLegacyWelnenix.ToolsSecurityIsUserAllowed( MfcUserSecurity.EditPendingPatient ) ) {
				return;
			}

			if( ListCtl.SelectedItems.Count == 0 ) {
				MessageBox.Show( this, "Please select a record to edit first", "Nothing Selected", MessageBoxButtons.OK, MessageBoxIcon.Error );
				return;
			}

			if( PendingPatientInfo.Inst != null ) {
				MessageBox.Show( this, "Please close the existing patient first", "Patient Open", MessageBoxButtons.OK, MessageBoxIcon.Error );
				return;
			}

			string recId = (string) ListCtl.SelectedItems[0].Tag;
			if( !LockRecord( recId ) ) { return; }

			using( new WaitCursor( this ) ) {
				// A null result means the row vanished after it was locked, so the list is
				// reloaded to drop it.
				PendingPatientInfo info = PendingPatientInfo.Show( recId );
				if( info != null ) {
					info.FormClosed += new FormClosedEventHandler( ( object s, FormClosedEventArgs a ) => {
						OnInfoClosed();
					} );
				} else {
					LoadList(); // assume record was deleted
				}
			}

		}

		private void OnInfoClosed() {
			LoadList();
		}

		private void OnDelete() {
			if( ListCtl.SelectedItems.Count == 0 ) {
				MessageBox.Show( this, "Please select a record to delete first", "Nothing Selected", MessageBoxButtons.OK, MessageBoxIcon.Error );
				return;
			}

			string recId = (string) ListCtl.SelectedItems[0].Tag;
			if( MessageBox.Show( this, "Are you sure you want to delete the patient entered information?", "Confirm Delete",
				MessageBoxButtons.YesNo, MessageBoxIcon.Question ) != DialogResult.Yes ) {
				return;
			}

			if( !LockRecord( recId ) ) { return; }

			using( WelnenixCon con = new WelnenixCon() ) {
				using( DbStmt s = con.NewStmt() ) {
					s.AddPar( "recId", recId );
					s.Exec( "delete from PendingPatient where RecId = @recId" );
				}
			}

			LoadList();
		}


		private void LoadList() {

			// The position is kept, not the RecId, so after a reload the same index is selected.
			// If the list shrank, Math.Min clamps it to the end: index 5 with 3 rows selects index
			// 2.
			int reSelIdx = ListCtl.SelectedIndices.Count > 0 ? ListCtl.SelectedIndices[0] : -1;

			ListCtl.Items.Clear();
			using( new WaitCursor( this ) ) {
				using( WelnenixCon con = new WelnenixCon() ) {
					using( DbStmt s = con.OpenStmt( "select * from PendingPatient order by [Assigned Provider], [Last Name], [First Name], [Middle Name], ApptDate, IntakeDate" ) ) {
						while( s.Read() ) {
							// ApptDate may be null and then shows blank. IntakeDate is formatted
							// without that check. Both use a 12-hour clock with AM/PM.
							string apptDate = s.IsNull( "ApptDate" ) ? "" : s.T( "ApptDate" ).ToString( "MM/dd/yyyy hh:mm tt" );
							string intakeDate = s.T( "IntakeDate" ).ToString( "MM/dd/yyyy hh:mm tt" );
							string sex;
							// Sex is stored as a code and translated through the gender table. It
							// shows "?" when the lookup returns null and blank when no value is
							// stored.
							if( !string.IsNullOrEmpty( s.S( "Sex" ) ) ) {
								sex = CallIntoLegacyWelnenix.LookupTranslateDescription( TranslateTable.Gender, s.I( "Sex" ) ) ?? "?";
							} else {
								sex = "";
							}
							ListCtl.Items.Add( new ListViewItem( new string[] {									
									s.S("Assigned Provider", ""),
									s.S("Last Name", ""), 
									s.S("First Name", ""),
									s.S("Middle Name", ""),
									s.S("Date of Birth", ""),
									sex,
									apptDate,
									intakeDate, }
							) );
							// The RecId tag is the key that OnEdit and OnDelete read back from the
							// selected item.
							ListCtl.Items[ListCtl.Items.Count - 1].Tag = s.S( "RecId" );
						}
					}
				}
			}

			if( reSelIdx >= 0 && ListCtl.Items.Count > 0 ) {
				ListCtl.Items[Math.Min( reSelIdx, ListCtl.Items.Count - 1 )].Selected = true;
				ListCtl.EnsureVisible( ListCtl.SelectedIndices[0] );
			}
		}

		private bool LockRecord( string recId ) {
			using( new WaitCursor( this ) ) {
				using( WelnenixCon con = new WelnenixCon() ) {
					using( DbStmt s = con.NewStmt( false ) ) {
						s.AddPar( "recId", recId );
						if( s.Exec( "update PendingPatient set RecordLocked=1 where RecordLocked=0 and RecId=@recId" ) == 0 ) {
							s.RebindPars();
							if( s.Open( "select RecId from PendingPatient where RecId=@recId" ) ) {
								s.Close();
								MessageBox.Show( "This record is locked by another user.", "Record Locked",
									MessageBoxButtons.OK, MessageBoxIcon.Error );
							} else {
								MessageBox.Show( "This record no longer exists, it was deleted by another user", "Record Not Found",
									MessageBoxButtons.OK, MessageBoxIcon.Error );
							}
							return false;
						}
						return true;
					}
				}
			}

		}


	}
}
