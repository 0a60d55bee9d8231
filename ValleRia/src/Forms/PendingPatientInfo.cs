/*
 * Shows a side panel next to the legacy Patients editor while a pending-patient record is
 * reviewed. Show reads the record by key, creates this MDI form, stores it in Inst and calls
 * Setup. Setup launches the Patients view and places the two windows side by side. It then hands
 * the record id and this form to that view and renders an HTML summary into the browser control.
 * For a record without a chart number the summary lists the extra intake details; for one with a
 * chart number it lists the modified fields the view reports back. Closing clears Inst and
 * re-maximizes any child that Setup un-maximized.
 */
using System;
using System.Text;
using Welnenix.Legacy;
using System.Windows.Forms;
using Welnenix.DataAccessLayer;
using System.IO;
using System.Net;
using System.Reflection;

namespace ValleRia.Forms {
	public partial class PendingPatientInfo : BaseFrmMDI {
		/// <summary>
		/// The single open instance, or null. Show refuses to open a second one and OnClosed clears
		/// it, so other forms can test it before calling Show.
		/// </summary>
		public static PendingPatientInfo Inst;

		/// <summary>
		/// The MDI child that was maximized when Setup ran. It is set to Normal so the side-by-side
		/// layout can be seen, and it is maximized again in OnClosed.
		/// </summary>
		private Form MaximizedChild = null;
		private ValleRia.LegacyForms.BaseLegacyFrm PatEdit;

		public PendingPatientInfo() {
			InitializeComponent();

			this._nMinWidthNHeight = Size;
		}

		/// <summary>
		/// Throws if an instance is already open. Returns null after an error box when no row
		/// matches the key, so a caller should treat null as a deleted record.
		/// </summary>
		public static PendingPatientInfo Show( String pendingPatientKey ) {

			if( Inst != null ) {
				throw new Exception( "PendingPatientInfo:Show - already open" );
			}

			// The statement is still read inside Setup, so the connection is disposed only after
			// Setup has returned.
			using( WelnenixCon con = new WelnenixCon() ) {
				DbStmt s = con.NewStmt(true);
				s.AddPar("recId", pendingPatientKey);
				if (!s.Open("select * from PendingPatient where RecId = @recId")) {
					MessageBox.Show("This Pending Patients record no longer exists, it was deleted by another user.", "Record Not Found",
						MessageBoxButtons.OK, MessageBoxIcon.Error);
					return null;
				}


				// Inst is assigned before Setup, so it is already set while the legacy view is
				// launched and loaded.
				PendingPatientInfo frm = (PendingPatientInfo) FrmCreator.CreateNShowMDIForm(CSharp_MDIForms.PENDING_PATIENT_INFO, false);
				Inst = frm;
				frm.Setup(s);

				return frm;
			}
		}



		private void Setup(DbStmt s) {

			if (Global.MainForm.ActiveMdiChild != null && Global.MainForm.ActiveMdiChild.WindowState == FormWindowState.Maximized) {
				MaximizedChild = Global.MainForm.ActiveMdiChild;
				MaximizedChild.WindowState = FormWindowState.Normal;
			}

			// A missing or blank chart number is sent as "*NEW"; otherwise the trimmed test passes
			// and the stored chart number is sent. This is set before the Patients view is
			// launched on the next line.
			CallIntoLegacyWelnenix.SetPendingPatientToLoad(s.S("RecId"), s.S("Chart Number", "").Trim() == "" ? "*NEW" : s.S("Chart Number"));

			PatEdit = (ValleRia.LegacyForms.BaseLegacyFrm) ValleRia.Global.MFCAdapter.LaunchDialogOrView(Welnenix.Legacy.MfcCommand.Patients);
			// Centres the pair of windows in the MDI client area. For example, a client width of
			// 1200, PatEdit at 600 and this form at 480 give (1200-600-480)/2 = 60. When the pair
			// is wider than the client the value is clamped to 0.
			int newPatEditX = Math.Max(0, (MdiParent.ClientSize.Width - PatEdit.Width - this.Width)/2);
			PatEdit.SetBounds(newPatEditX, PatEdit.Location.Y, PatEdit.Size.Width, PatEdit.Size.Height);

			this.Show();//now that the Patient dialog is created, go ahead and show yourself, so you will be in front of it, and with a higher Z index.
			// Docks this form against the right edge of PatEdit at the same top, with the same
			// height; its own width is kept.
			this.SetBounds(PatEdit.Location.X + PatEdit.Width, PatEdit.Location.Y, this.Width, PatEdit.Height);			
			
			// The legacy dialog handle comes from PatEdit's first control. The reply is the
			// modified-field string that GenerateInfoDoc parses.
			String modFlds = (string) CallIntoLegacyWelnenix.SendUniversalMessage(
				((Welnenix.Legacy.ViewCtrl) PatEdit.Controls[0]).GetDialogHandle(), "LoadPendingPatient", new object[] { s.S( "RecId" ), this} );

			HtmlCtl.DocumentText = GenerateInfoDoc( s, modFlds );
		}

		protected override void OnClosed( EventArgs e ) {
			base.OnClosed( e );
			Inst = null;
			if( MaximizedChild != null ) {
				MaximizedChild.WindowState = FormWindowState.Maximized;
			}
		}

		/// <summary>
		/// Builds a label from a column name by ordered substring replacement. The specific "INSn
		/// Insured " forms run before the bare "INSn ", so "INS1 Insured Last Name" becomes
		/// "Primary Insured Last Name" and not "Primary Insured Insured Last Name". "Number"
		/// becomes "#" last, for example "Chart Number" becomes "Chart #".
		/// </summary>
		private string FldDesc( string fieldName ) {
			fieldName = fieldName.Replace( "EMail", "E-Mail" );
			fieldName = fieldName.Replace( "EMP ", "Employer " );
			fieldName = fieldName.Replace( "INS1 Name", "Primary Insurance " );
			fieldName = fieldName.Replace( "INS1 Insured ", "Primary Insured " );
			fieldName = fieldName.Replace( "INS1 ", "Primary Insured " );
			fieldName = fieldName.Replace( "INS2 Name", "Secondary Insurance " );
			fieldName = fieldName.Replace( "INS2 Insured ", "Secondary Insured " );
			fieldName = fieldName.Replace( "INS2 ", "Secondary Insured " );
			fieldName = fieldName.Replace( "INS3 Name", "Tertiary Insurance " );
			fieldName = fieldName.Replace( "INS3 Insured ", "Tertiary Insured " );
			fieldName = fieldName.Replace( "INS3 ", "Tertiary Insured " );
			fieldName = fieldName.Replace( "Guar ", "Guarantor " );
			fieldName = fieldName.Replace( "Number", "#" );
			return fieldName;
		}

		private string GenerateInfoDoc( DbStmt s, string modFlds ) {

			// GetManifestResourceStream returns null when the resource name does not match, and
			// the StreamReader constructor then throws.
			StreamReader sr = new StreamReader( Assembly.GetExecutingAssembly().GetManifestResourceStream( "ValleRia.Templates.PendingPatientInfo.html" ) );
			string doc = sr.ReadToEnd();
			sr.Dispose();

			// This is the same blank test Setup uses to choose "*NEW", so the title and the rows
			// agree with what the legacy view was told.
			bool isNew = s.S( "Chart Number", "" ).Trim() == ""; //either new or modified
			StringBuilder sb = new StringBuilder();

			if( isNew ) {
				doc = doc.Replace( "$(title)", "Additional New Patient Information" );

				// First add the employer info, if an employer is given
				if( NotBlank( s, "Employer" ) ) {
					AddRow( sb, "Employer", s.S( "Employer", "" ), true, true ); // sometimes missing
					AddAddressIf( sb, s, "Address", "EMP Street 1", "EMP Street 2", "EMP City", "EMP State", "EMP Zip Code" );
				}

				// Guarantor is given if patient guarantor is not marked as self, and a name was given
				if( s.S( "Self", "0" ) != "1" && s.S( "Self", "N" ) != "Y" && AnyNotBlank( s, new String[] { "Guar Last Name", "Guar First Name" } ) ) {
					AddRow( sb, "Guarantor Last Name", s.S( "Guar Last Name", "" ), true, true );
					AddRow( sb, "Guarantor First Name", s.S( "Guar First Name", "" ), true, false );
					AddRow( sb, "Guarantor Middle Name", s.S( "Guar Middle Name", "" ), true, false );
					AddAddressIf( sb, s, "Address", "Guar Street 1", "Guar Street 2", "Guar City", "Guar State", "Guar Zip Code" );
					if( NotBlank( s, "Guar Home Phone" ) ) {
						AddRow( sb, "Guarantor Home Phone", s.S( "Guar Home Phone" ), true, false ); // sometimes missing
					}
					if( NotBlank( s, "Guar Cell Phone" ) ) {
						AddRow( sb, "Guarantor Cell Phone", s.S( "Guar Cell Phone" ), true, false ); // sometimes missing
					}
					if( NotBlank( s, "Guar Work Phone" ) ) {
						AddRow( sb, "Guarantor Work Phone", s.S( "Guar Work Phone" ), true, false ); // sometimes missing
					}
				}

				// Referring physician can be assumed if a name can be given... sometimes missing, however
				if( NotBlank( s, "Referring Provider" ) ) {
					AddRow( sb, "Referring Physician", s.S( "Referring Provider", "" ), true, true );
				}

				// Insurance, only present if any of its fields is given
				AddInsuranceIf( sb, s, "INS1", "Primary" );
				AddInsuranceIf( sb, s, "INS2", "Secondary" );
				AddInsuranceIf( sb, s, "INS3", "Tertiary" );


				// A new patient with nothing optional filled in still gets a single placeholder
				// row.
				if( sb.Length == 0 ) {
					AddRow( sb, "", "No additional patient information was provided.", false, true );
				}
			} else {

				doc = doc.Replace( "$(title)", "Modified Patient Information" );
				if( modFlds.Length == 0 ) {
					AddRow( sb, "", "No values were modified.", false, true );
				} else {
					// The text is read as newline-separated triples of field, old value and new
					// value. The bound Length-1 keeps a trailing newline's empty element from
					// starting a triple. For example, "Sex\n1\n2\n" splits into 4 items: i=0 reads
					// items 0 to 2, then i=3 fails 3<3.
					String[] modFA = modFlds.Split( new char[] { '\n' } );
					for( int i = 0; i < modFA.Length - 1; i += 3 ) {
						String fld = modFA[i], old = modFA[i + 1], newVal = modFA[i + 2];
						AddRow( sb, FldDesc( fld ), newVal, true, true );
						AddRow( sb, "Previous Value", old, false, false );
					}
				}


			}
			doc = doc.Replace( "$(rows)", sb.ToString() );

			return doc;
		}

		/// <summary>
		/// Writes nothing when all five fields are blank. Otherwise it writes the titled street-1
		/// row, then street 2 only if present, then a "City, State Zip" row when any of those three
		/// is set. Blank parts keep their separators, so a state of "TX" alone gives ", TX ".
		/// </summary>
		private void AddAddressIf( StringBuilder sb, DbStmt s, string title, string street1Fld, string street2Fld, string cityFld, string stateFld, string zipFld ) {
			if( AnyNotBlank( s, new String[] { street1Fld, street2Fld, cityFld, stateFld, zipFld } ) ) {
				AddRow( sb, title, s.S( street1Fld, "" ), true, false );
				if( NotBlank( s, street2Fld ) ) {
					AddRow( sb, "", s.S( street2Fld, "" ), true, false );
				}
				if( AnyNotBlank( s, new String[] { cityFld, stateFld, zipFld } ) ) {
					AddRow( sb, "", s.S( cityFld, "" ) + ", " + s.S( stateFld, "" ) + " " + s.S( zipFld, "" ), true, false );
				}
			}
		}

		/// <summary>
		/// The block appears when any name or address field with this prefix is non-blank. A middle
		/// name alone does not trigger it. The prefix forms column names such as "INS2 City".
		/// </summary>
		private void AddInsuranceIf( StringBuilder sb, DbStmt s, string prefix, string title ) {
			if( AnyNotBlank( s, new String[] { prefix + " Name", prefix + " Last Name", prefix + " First Name", prefix + " Street 1",
					prefix + " Street 2", prefix + " City", prefix + " State", prefix + " Zip Code" } ) ) {
				AddRow( sb, title + " Insurance", s.S( prefix + " Name", "" ), true, true );
				AddRow( sb, "Policy Holder Last Name", s.S( (prefix + " Last Name"), "" ), true, false );
				AddRow( sb, "Policy Holder First Name", s.S( (prefix + " First Name"), "" ), true, false );
				AddRow( sb, "Policy Holder Middle Name", s.S( (prefix + " Middle Name"), "" ), true, false );
				AddAddressIf( sb, s, "Address", prefix + " Street 1", prefix + " Street 2", prefix + " City", prefix + " State", prefix + " Zip Code" );
			}
		}

		private bool NotBlank( DbStmt s, string fldName ) {
			return s.S( fldName, "" ).Trim() != "";
		}

		/// <summary>
		/// Returns at the first non-blank field; an empty list gives false.
		/// </summary>
		private bool AnyNotBlank( DbStmt s, params string[] fldNames ) {
			for( int i = 0; i < fldNames.Length; i++ ) {
				if( NotBlank( s, fldNames[i] ) ) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Appends one table row. The label is HTML-encoded and its spaces become &amp;nbsp; so it
		/// does not wrap. An empty label gives a blank cell, used for continuation lines such as a
		/// second street row. The "newsect" class marks the first row of a group for the template's
		/// styling.
		/// </summary>
		private void AddRow( StringBuilder sb, string name, string value, bool isBold, bool isNewSect ) {
			if( isNewSect ) {
				sb.Append( "<tr class=\"newsect\">" );
			} else {
				sb.Append( "<tr>" );
			}
			if( name != "" ) {
				sb.Append( "<td>" + WebUtility.HtmlEncode( name ).Replace( " ", "&nbsp;" ) + "</td>" );
			} else {
				sb.Append( "<td>&nbsp;</td>" );
			}
			sb.Append( "<td>" );
			if( isBold ) { sb.Append( "<b>" ); }
			sb.Append( WebUtility.HtmlEncode( value ) );
			if( isBold ) { sb.Append( "</b>" ); }
			sb.Append( "</td>" );

			sb.AppendLine( "</tr>" );
		}		
	}
}
