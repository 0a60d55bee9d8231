using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Welnenix.Legacy;
using Welnenix.Platform;
using Microsoft.Win32;

namespace ValleRia.Forms
{
	/// <summary>
	/// A dialog that can display various features of the current release.
	/// By default, it shows the features of the current versions, but 
	/// versions can be skipped after being seen once.
	/// </summary>
	public class ReleaseNotes : Form
	{
		/// <summary>
		/// Current version of notes, increment seen value in registry when changed.
		/// </summary>
		private const int CurrentNotesVer = 2014000;
		private const string CurrentNotesTitle = "Welnenix 2017 Highlights";
		private const string RegKeyName = "DontShowReleaseNotes";

		private int LastPrintPos = 0;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.PrintDialog PrintDlg;
		private System.Drawing.Printing.PrintDocument PrintDoc;
		private System.Windows.Forms.Button PrintBut;
		private System.Windows.Forms.CheckBox ShowAgain;
		private PrintableRichTextBox TextCtl;
		private System.Windows.Forms.Button OpenHelpBut;

		/// <summary>
		/// Default constructor.
		/// </summary>
		private ReleaseNotes()
			: base()
		{
			// Required designer support
			InitializeComponent();

			// We're being shown modally on top of legacy Welnenix
			CallIntoLegacyWelnenix.SkinModalDialog(this);

			// Runs after InitializeComponent, so these replace the designer's title and document
			// name.
			Text = CurrentNotesTitle;
			PrintDoc.DocumentName = CurrentNotesTitle;
			TextCtl.Rtf = Properties.Resources.ReleaseNotes;
		}

		/// <summary>
		/// Shows the notes if this is the first time that the current version has been run.
		/// </summary>
		/// <param name="parent">Determines whether window shown on default position or relative to another.</param>
		/// <returns>True if a new build is run for the first time, false if already seen.</returns>
		public static bool ShowIfNewNotes(Form parent)
		{
			using (RegistryKey regKey = Registry.CurrentUser.OpenSubKey(AppConstants.REGISTRY_NAME))
			{
				// A missing key or value reads as "0", and a non-numeric value fails TryParse and
				// leaves 0, so the notes are shown in both cases.
				string seenVer = (regKey == null) ? "0" : regKey.GetValue(RegKeyName, "0").ToString();
				int versionSeen = 0;
				int.TryParse(seenVer, out versionSeen);
				// If this version has already been displayed, don't show again.
				if (CurrentNotesVer <= versionSeen)
					return false;
			}

			ReleaseNotes notes = new ReleaseNotes();
			notes.Show(parent);
			return true;	// Only a guess -- exception could have occured while showing...
		}

		/// <summary>
		/// Handles printing the notes.
		/// </summary>
		private void PrintBut_Click(object sender, System.EventArgs e)
		{
			if (PrintDlg.ShowDialog() != DialogResult.OK)
				return;

			PrintDoc.Print();
		}

		/// <summary>
		/// Helper to set the current position to the beginning of the text.
		/// </summary>
		private void OnBeginPrint(object sender, PrintEventArgs e)
		{
			// Reset for each job so a second print starts at the top.
			LastPrintPos = 0;
		}

		/// <summary>
		/// Helper to specify if there are more pages.
		/// </summary>
		private void OnPrintPage(object sender, PrintPageEventArgs e)
		{
			// Print next portion and update last position
			LastPrintPos = TextCtl.Print(LastPrintPos, TextCtl.TextLength, e);
			// Print returns the index after the last character that fit, so pages continue until
			// that index reaches the end of the text.
			if (LastPrintPos < TextCtl.TextLength)
				e.HasMorePages = true;
			else
				e.HasMorePages = false;
		}

		/// <summary>
		/// Builds or clears the registry entries that control if the
		/// notes are shown automatically.
		/// </summary>
		private void OnShowAgainChanged(object sender, System.EventArgs e)
		{
			// Opened for writing but not created; if the key is missing, the choice is only
			// logged.
			using (RegistryKey regKey = Registry.CurrentUser.OpenSubKey(AppConstants.REGISTRY_NAME, true))
			{
				if (regKey == null)
				{
					WelnenixLogging.Log_ApplicationError("ReleaseNotes:OnShowAgainChanged - Can't open registry key");
					return;
				}

				// Unchecking stores the current version so ShowIfNewNotes skips it; checking
				// stores "0", which is below the current version, so the notes show again.
				regKey.SetValue(RegKeyName, ShowAgain.Checked ? "0" : CurrentNotesVer.ToString());
			}
		}

		/// <summary>
		/// Show full release notes from help file.
		/// </summary>
		private void OnOpenHelp(object sender, System.EventArgs e)
		{
			HTMLHelp.HTMLHelp.ShowHelp(ValleRia.Global.MainForm, HTMLHelp.HelpContext.HELP_RELEASE_NOTES);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// ShowAgain is set checked before its handler is attached, so opening the dialog writes
		/// nothing to the registry.
		/// </summary>
		private void InitializeComponent()
		{
			this.PrintDlg = new System.Windows.Forms.PrintDialog();
			this.PrintDoc = new System.Drawing.Printing.PrintDocument();
			this.PrintBut = new System.Windows.Forms.Button();
			this.ShowAgain = new System.Windows.Forms.CheckBox();
			this.OpenHelpBut = new System.Windows.Forms.Button();
			this.TextCtl = new ValleRia.Forms.PrintableRichTextBox();
			this.SuspendLayout();
			// 
			// PrintDlg
			// 
			this.PrintDlg.UseEXDialog = true;
			// 
			// PrintDoc
			// 
			this.PrintDoc.DocumentName = "Welnenix Release Highlights";
			this.PrintDoc.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.OnPrintPage);
			this.PrintDoc.BeginPrint += new System.Drawing.Printing.PrintEventHandler(this.OnBeginPrint);
			// 
			// PrintBut
			// 
			this.PrintBut.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.PrintBut.Location = new System.Drawing.Point(8, 316);
			this.PrintBut.Name = "PrintBut";
			this.PrintBut.Size = new System.Drawing.Size(75, 23);
			this.PrintBut.TabIndex = 1;
			this.PrintBut.Text = "&Print...";
			this.PrintBut.UseVisualStyleBackColor = true;
			this.PrintBut.Click += new System.EventHandler(this.PrintBut_Click);
			// 
			// ShowAgain
			// 
			this.ShowAgain.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.ShowAgain.AutoSize = true;
			this.ShowAgain.Checked = true;
			this.ShowAgain.CheckState = System.Windows.Forms.CheckState.Checked;
			this.ShowAgain.Location = new System.Drawing.Point(338, 319);
			this.ShowAgain.Name = "ShowAgain";
			this.ShowAgain.Size = new System.Drawing.Size(146, 17);
			this.ShowAgain.TabIndex = 2;
			this.ShowAgain.Text = "Show this again next time";
			this.ShowAgain.UseVisualStyleBackColor = true;
			this.ShowAgain.CheckedChanged += new System.EventHandler(this.OnShowAgainChanged);
			// 
			// OpenHelpBut
			// 
			this.OpenHelpBut.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.OpenHelpBut.AutoSize = true;
			this.OpenHelpBut.Location = new System.Drawing.Point(96, 316);
			this.OpenHelpBut.Name = "OpenHelpBut";
			this.OpenHelpBut.Size = new System.Drawing.Size(135, 23);
			this.OpenHelpBut.TabIndex = 4;
			this.OpenHelpBut.Text = "Open Full Release Notes";
			this.OpenHelpBut.UseVisualStyleBackColor = true;
			this.OpenHelpBut.Click += new System.EventHandler(this.OnOpenHelp);
			// 
			// TextCtl
			// 
			this.TextCtl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.TextCtl.Location = new System.Drawing.Point(8, 8);
			this.TextCtl.Name = "TextCtl";
			this.TextCtl.Size = new System.Drawing.Size(474, 300);
			this.TextCtl.TabIndex = 3;
			this.TextCtl.Text = "";
			// 
			// ReleaseNotes
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(490, 348);
			this.Controls.Add(this.OpenHelpBut);
			this.Controls.Add(this.TextCtl);
			this.Controls.Add(this.ShowAgain);
			this.Controls.Add(this.PrintBut);
			this.Name = "ReleaseNotes";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Release Highlights";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
