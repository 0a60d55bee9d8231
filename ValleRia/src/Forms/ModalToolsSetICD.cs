/*
 * Lets the user check insurance records in a list and write one code set, and an optional ICD-10
 * effective date, to all checked records at once. On load, LoadRecs reads every Insurance record
 * into Recs, and LoadInsList rebuilds the rows from Recs, putting each record in its row's Tag.
 * The update button edits those tagged records in place and passes them to
 * Insurance.UpdateCodeSets. SetCtlState keeps the radio buttons and date picker in line with the
 * combo box, and a flag stops it from re-entering itself.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using Welnenix.DataAccessLayer;
using Welnenix.Legacy;
using PelvoNor;

namespace ValleRia.Forms
{
	/// <summary>
	/// Tool to set the default ICD code set and the ICD-10 effective date of the selected insurance companies.
	/// </summary>
	public partial class ModalToolsSetICD : BaseFrmModal
	{
		#region Public Methods

		/// <summary>
		/// Default constructor
		/// </summary>
		public ModalToolsSetICD()
		{
			InitializeComponent();
			// Created after InitializeComponent because it needs the list and the effective-date
			// column to exist already.
			this.ListSorter = new ListViewSorter(this.InsListCtl, this.OverrideDateCol, typeof(DateTime));
		}

		/// <summary>
		/// Gets the title of this dialog box
		/// </summary>
		/// <returns></returns>
		public override string GetWindowName()
		{
			return "Set ICD Version";
		}

		/// <summary>
		/// Allow this dialog to be resized
		/// </summary>
		/// <returns></returns>
		public override bool GetAllowResize()
		{
			return true;
		}

		/// <summary>
		/// Gets the minimum allowable dimensions of this control
		/// </summary>
		/// <returns></returns>
		public override Size GetMinWidthNHeight()
		{
			return new Size(680, 380);
		}

        public override CSharpDialogStartPosition GetInitStartPosition()
        {
            return CSharpDialogStartPosition.centered;
        }
		#endregion
		#region Control Events

		private void ModalToolsSetICD_Load(object sender, EventArgs e)
		{
            // Attach the Help system.
            HTMLHelp.HTMLHelp.AttachHelpCaptionButton(this, HTMLHelp.HelpContext.HELP_MODAL_TOOLS_SET_ICD);

            // Initialize the controls.
            this.CodeSetCtl.Items.Add("ICD-9");
            this.CodeSetCtl.Items.Add("ICD-10");
            // A selection must exist before SetCtlState runs, because SetCtlState calls
            // SelectedItem.ToString().
            this.CodeSetCtl.SelectedItem = "ICD-10";
            this.ProgBarCtl.Value = 0;
            this.ProgBarCtl.Visible = true;

            // Load the form.
            this.Refresh();
			// LoadRecs must run before LoadInsList, which only reads Recs. OnResize runs once the
			// rows exist, and SetCtlState runs last to apply the default ICD-10 choice.
			this.LoadRecs();
            this.LoadInsList();
			OnResize(null, null);
            this.SetCtlState();
		}
				private void ToggleBtnCtl_Click(object sender, EventArgs e)
		{
			if (this.InsListCtl.Items.Count == 0)
				return;
			// The new state is the opposite of the first row's state. For example, if row 0 is
			// unchecked and the other rows are mixed, every row becomes checked.
			bool bNewChecked = this.InsListCtl.Items[0].Checked == false;
			for (int nItem = 0; nItem < this.InsListCtl.Items.Count; nItem++)
				this.InsListCtl.Items[nItem].Checked = bNewChecked;
		}

		private void UpdateBtnCtl_Click(object sender, EventArgs e)
		{
			// Update the selected record(s).
			List<Insurance> sel = new List<Insurance>();
			for (int nRec = 0; nRec < this.InsListCtl.Items.Count; nRec++)
				if (this.InsListCtl.Items[nRec].Checked == true)
				{
					Insurance rec = (Insurance)this.InsListCtl.Items[nRec].Tag;
					// Tag holds the same object that is in Recs, so these edits change Recs
					// directly even if the save later fails.
					rec.CodeSet = this.CodeSetCtl.SelectedItem.ToString();
					if (this.ApplyOvrDtCtl.Checked == true)
						rec.CodeSetOvrDt = this.OvrDtCtl.Value;
					else
						rec.CodeSetOvrDt = DateTime.MinValue;
                    // ICD-9 always clears the date, whichever radio button is set.
                    if (rec.CodeSet == "ICD-9")
                        rec.CodeSetOvrDt = DateTime.MinValue;
					sel.Add(rec);
				}
			if (sel.Count == 0)
			{
				MessageBox.Show("Please select at least one insurance company", "Apply Update", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}

			// Update the code sets.
			this.ProgBarCtl.Value = 0;
            this.ProgBarCtl.Visible = true;
			this.Refresh();
			// On failure, Recs still holds the unsaved edits, so LoadRecs re-reads the stored
			// values before the list is rebuilt.
			if (Insurance.UpdateCodeSets(sel, true, true) == false)
			{
				MessageBox.Show("One or more Insurance records are in use. Please close any other windows and try again.", "Record Locked", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				this.LoadRecs();
			}
			// Runs on both success and failure, so the rows always show the records as they are in
			// Recs.
			this.LoadInsList();
		}

		private void CloseBtnCtl_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void InsListCtl_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			/* If any modifier keys are down, cancel this check event. */
			if (Control.ModifierKeys == Keys.Shift || Control.ModifierKeys == Keys.Control)
				e.NewValue = e.CurrentValue;
		}

		private void LoadRecs()
		{
			/* Load the insurance records. */
			this.Recs.Clear();
			foreach (Insurance rec in Insurance.EnumAll())
				this.Recs.Add(rec);
		}

		private void LoadInsList()
		{
			// The bar moves every tenth row. For 25 records it shows 10, then 20, and is then
			// hidden without reaching 25.
			this.ProgBarCtl.Maximum = this.Recs.Count;
			this.InsListCtl.Items.Clear();
            this.Refresh();
			foreach (Insurance rec in this.Recs)
			{
                // Type indexes the translate table. A negative or too-large value shows a
                // placeholder instead of throwing.
                string strType = rec.Type >= 0 && rec.Type < InsDescs.Length ? InsDescs[rec.Type] : "*** MISSING INSURANCE TYPE ***";
				// A MinValue date shows as an empty cell. Other dates use the short date pattern
				// of the current culture.
				this.InsListCtl.Items.Add(new ListViewItem(new string[] { rec.Code, rec.Name, strType, rec.CodeSet, rec.CodeSetOvrDt == DateTime.MinValue ? "" : rec.CodeSetOvrDt.ToString("d") })).Tag = rec;
				if ((this.InsListCtl.Items.Count % 10) == 0)
					this.ProgBarCtl.Value = this.InsListCtl.Items.Count;
			}
			this.ProgBarCtl.Visible = false;
		}

		private void InsListCtl_ColClick(object sender, ColumnClickEventArgs e)
		{
			this.ListSorter.Sort(e.Column);
		}

		private void OnResize(object s_, EventArgs e_)
		{
			/* Adjust the width of the Name column to fit the client area. */
			int nWidthSoFar = 0;
			foreach (ColumnHeader col in this.InsListCtl.Columns)
			{
				if (col != this.NameCol)
				    nWidthSoFar += col.Width;
			}
			// The Name column takes the width the other columns leave. For example, a client width
			// of 703 minus 100+124+63+127 = 414 gives 289.
			this.NameCol.Width = this.InsListCtl.ClientSize.Width - nWidthSoFar;
		}
		#endregion
		#region Private Members

		private ListViewSorter ListSorter;
        /// <summary>
        /// Static, so the table is read once and shared by every instance.
        /// </summary>
        private static string[] InsDescs = CallIntoLegacyWelnenix.GetTranslateTable(TranslateTable.TT_INSURANCE);
		private List<Insurance> Recs = new List<Insurance>();

        private void SetCtlState()
        {
            // Setting ClearOvrDtCtl.Checked below raises CheckedChanged, which calls back into
            // this method. The flag makes that nested call return at once.
            if (this.InSetCtlState == true)
                return;
            this.InSetCtlState = true;
            try
            {
                // Any code set other than ICD-10 disables the date options and forces the Clear
                // choice.
                if (this.CodeSetCtl.SelectedItem.ToString() != "ICD-10")
                {
                    this.ApplyOvrDtCtl.Enabled = false;
                    this.OvrDtCtl.Enabled = false;
                    this.ClearOvrDtCtl.Enabled = false;
                    this.ClearOvrDtCtl.Checked = true;
                }
                else
                {
                    this.ApplyOvrDtCtl.Enabled = true;
                    this.ClearOvrDtCtl.Enabled = true;
                    // The date picker is enabled only while the Apply choice is selected.
                    this.OvrDtCtl.Enabled = this.ApplyOvrDtCtl.Checked;
                }
            }
            finally
            {
                // Reset in finally so that an exception cannot leave later calls blocked.
                this.InSetCtlState = false;
            }
        }
        private void OnCtlStateChanged(object sender, EventArgs e)
        {
            SetCtlState();
        }
        bool InSetCtlState;
        #endregion
	}
}
