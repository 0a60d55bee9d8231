/*
 * Shows the practice list from the shared database in a read-only grid and lets the user open,
 * create, browse for, remove, rebuild and add the tutorial practice. Each change goes through the
 * legacy layer first and then calls LoadPracticeListGrid to rebind the grid. Reloads after a
 * removal keep the current sort column and row. In the filtered database view the grid shows only
 * allowed databases and the New, Browse, Delete, Add Tutorials and Delete-key paths are off.
 * Opening a practice closes the dialog with OK and puts the database name in Tag.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Welnenix.DataAccessLayer;
using static Welnenix.DataAccessLayer.SQLServerSpec;
using ValleRia.Ribbons;
using Welnenix.Legacy;
using Welnenix.Platform;
using System.Drawing;

namespace ValleRia.Forms
{
    public class ModalShowPracticeList : BaseFrmModal
    {
        public ModalShowPracticeList()
        {
            InitializeComponent();
        }

        public override string GetWindowName()
        {
            return "Show Practice List";
        }

        public override bool GetAllowResize()
        {
            return false;
        }

        public override System.Drawing.Size GetMinWidthNHeight()
        {
            return new System.Drawing.Size(677, 384);
        }

        public override CSharpDialogStartPosition GetInitStartPosition()
        {
            return CSharpDialogStartPosition.centered;
        }

        /// <summary>
        /// Loads the grid before styling columns, because the columns named here only exist once
        /// the DataTable is bound as DataSource. The Practice Name width comes from the legacy
        /// layer, with 200 passed as the default, and is saved back in
        /// ModalShowPracticeList_FormClosed.
        /// </summary>
        private void ModalShowPracticeLists_Load(object sender, EventArgs e)
        {
            HTMLHelp.HTMLHelp.AttachHelpCaptionButton(this, HTMLHelp.HelpContext.CONTEXT_IDD_PRACTICE_LIST_DIALOG);
            dataGridViewPracticeDBs.CellDoubleClick += dataGridViewPracticeDBs_CellDoubleClick;
            dataGridViewPracticeDBs.KeyDown += dataGridViewPracticeDBs_KeyDown;
            LoadPracticeListGrid(true, true);
            int virtualPracticeNameColWidth =
                CallIntoLegacyWelnenix.PracticeGetPracticeNameColumnWidth(PRACTICE_NAME_COLUMN_WIDTH);
            dataGridViewPracticeDBs.Columns["Practice Name"].Width = virtualPracticeNameColWidth;
            dataGridViewPracticeDBs.Columns["Last Opened Date"].HeaderText = "Last Opened";
            dataGridViewPracticeDBs.Columns["Last Opened Date"].Width = LAST_OPENED_DATE_COLUMN_WIDTH;
            // "g" is the general date format with short time, so a value shows as date plus hours
            // and minutes without seconds.
            dataGridViewPracticeDBs.Columns["Last Opened Date"].DefaultCellStyle.Format = "g";
            dataGridViewPracticeDBs.Columns["Last Opened Date"].Resizable = DataGridViewTriState.False;
            // Database Name takes the space the two fixed-width columns leave over.
            dataGridViewPracticeDBs.Columns["Database Name"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

            btnNewPractice.Enabled = !Global.Settings.IsDBFilteredView;
            btnBrowse.Enabled = !Global.Settings.IsDBFilteredView;
            btnDelete.Enabled = !Global.Settings.IsDBFilteredView;

            Skinning.SkinDataGridView(dataGridViewPracticeDBs);
        }

        /// <summary>
        /// Saves the width the user dragged Practice Name to, so the next Load restores it.
        /// </summary>
        private void ModalShowPracticeList_FormClosed(object sender, FormClosedEventArgs e)
        {
            CallIntoLegacyWelnenix.PracticeSetPracticeNameColumnWidth(dataGridViewPracticeDBs.Columns["Practice Name"].Width);
        }
        #region Getters

        /// <summary>
        /// Database name of the current row, or an empty string when there is no grid, no current
        /// row or a null cell; callers treat empty as "nothing selected".
        /// </summary>
        string SelectedPracticeDatabaseName
        {
            get
            {
                if (dataGridViewPracticeDBs != null
                    && dataGridViewPracticeDBs.CurrentRow != null
                    && dataGridViewPracticeDBs.CurrentRow.Cells["Database Name"].Value != null)
                    return dataGridViewPracticeDBs.CurrentRow.Cells["Database Name"].Value.ToString();
                return string.Empty;
            }
        }
        #endregion
        #region LoadGrid Functions

        /// <summary>
        /// Reads the grid state a reload has to restore. Defaults are "", None and 0, so an empty
        /// grid or an unsorted one yields no sort and row 0. Only the first column carrying a sort
        /// glyph is reported, since the loop returns there.
        /// </summary>
        private void GetSortedColumnNameNSortOrderNSelectedRowIndex(out string ColumnName, out SortOrder sortOrder, out int SelectedRowIndex)
        {
            ColumnName = "";
            sortOrder = SortOrder.None;
            SelectedRowIndex = 0;
            if (dataGridViewPracticeDBs == null)
                return;

            if (dataGridViewPracticeDBs.CurrentRow != null)
                SelectedRowIndex = dataGridViewPracticeDBs.CurrentRow.Index;
            foreach (DataGridViewColumn column in dataGridViewPracticeDBs.Columns)
            {
                if (column.HeaderCell.SortGlyphDirection != SortOrder.None)
                {
                    ColumnName = column.Name;
                    sortOrder = column.HeaderCell.SortGlyphDirection;
                    return;
                }
            }
        }

        /// <summary>
        /// Rebinds the grid to a fresh practice list. When both flags are true the old sort and
        /// selection are not read at all. When restoring, the sort is reapplied from the remembered
        /// column and direction, and the row is reselected by position, not by name. So after a
        /// delete the same index may land on the next practice.
        /// </summary>
        void LoadPracticeListGrid(bool IgnoreColumnSortOrder, bool IgnoreSelectedRow)
        {
            string Column_Name = "";
            SortOrder sortOrder = SortOrder.None;
            int SelectedRowIndex = 0;
            if (!IgnoreColumnSortOrder || !IgnoreSelectedRow)
            {
                GetSortedColumnNameNSortOrderNSelectedRowIndex(out Column_Name, out sortOrder, out SelectedRowIndex);
            }
            DataSet ds = WelnenixSpec.GetPracticeList();
            DataTable dt = ds.Tables[0];

            if (Global.Settings.IsDBFilteredView)
            {
                // Indices are gathered first and removed afterwards, since removing rows inside
                // the forward loop would shift the rows still to be checked.
                List<int> remove = new List<int>();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    if (!Global.Settings.IsDatabaseAllowed(dt.Rows[i]["Database Name"].ToString()))
                        remove.Add(i);
                }

                if (remove.Count > 0)
                {
                    // Removes from the highest index down so lower indices stay valid. With remove
                    // = [1, 3], row 3 goes first and row 1 is still row 1; removing row 1 first
                    // would move the old row 3 to index 2.
                    for (int i = remove.Count - 1; i >= 0; i--)
                    {
                        dt.Rows.RemoveAt(remove[i]);
                    }
                }
            }

            dataGridViewPracticeDBs.DataSource = dt;
            if (!IgnoreColumnSortOrder
                && !string.IsNullOrEmpty(Column_Name)
                && sortOrder != SortOrder.None
                && dataGridViewPracticeDBs != null)
            {
                dataGridViewPracticeDBs.Columns[Column_Name].HeaderCell.SortGlyphDirection = sortOrder;
                if (sortOrder == SortOrder.Ascending)
                    dataGridViewPracticeDBs.Sort(dataGridViewPracticeDBs.Columns[Column_Name], System.ComponentModel.ListSortDirection.Ascending);
                else
                    dataGridViewPracticeDBs.Sort(dataGridViewPracticeDBs.Columns[Column_Name], System.ComponentModel.ListSortDirection.Descending);
            }
            // Index 0 is not set here; only rows 1 and up are restored, and only if the reloaded
            // grid still has that many rows.
            if (!IgnoreSelectedRow
                && SelectedRowIndex > 0
                && SelectedRowIndex < dataGridViewPracticeDBs.Rows.Count)
                dataGridViewPracticeDBs.CurrentCell = dataGridViewPracticeDBs.Rows[SelectedRowIndex].Cells[0];

            bool hasTutorialDB = false;
            // In the filtered view this block is skipped, so Add Tutorials keeps whatever state it
            // had, which starts as disabled from the designer. Otherwise it is enabled only when
            // no row's database name matches the tutorial name, compared in upper case.
            if (!Global.Settings.IsDBFilteredView)
            {
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    string dbName = dr["Database Name"].ToString().ToUpper();
                    if (dbName == "Welnenix Tutorial".ToUpper())
                    {
                        hasTutorialDB = true;
                        break;
                    }
                }
                btnAddTutorials.Enabled = !hasTutorialDB && !Global.Settings.IsDBFilteredView;
            }
        }

        #endregion

        #region Event Handlers
        /// <summary>
        /// Enter opens the selected practice and Delete removes it from the list. Setting Handled
        /// stops the grid's own handling of these keys. Unlike the Delete button, the Delete key
        /// shows no confirmation prompt. In the filtered view the key is swallowed and nothing is
        /// removed.
        /// </summary>
        private void dataGridViewPracticeDBs_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                OpenPracticeDatabase(SelectedPracticeDatabaseName);
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Delete)
            {
                if (!Global.Settings.IsDBFilteredView)
                    DeletePracticeDatabaseFromList(SelectedPracticeDatabaseName);
                e.Handled = true;
            }
        }

        private void dataGridViewPracticeDBs_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            OpenPracticeDatabase(SelectedPracticeDatabaseName);
        }
        #endregion
        #region Private Modules

        /// <summary>
        /// The dialog is made fully transparent while the legacy open runs. On success it closes
        /// with OK and the name in Tag, so opacity is not restored. If the open fails and the
        /// database is missing on the server of the default credential, the user is offered removal
        /// of the list entry. If the open fails but the database exists, the dialog just reappears.
        /// </summary>
        void OpenPracticeDatabase(string PracticeDatabaseName)
        {
            if (string.IsNullOrEmpty(PracticeDatabaseName))
                return;

            Opacity = 0.0;
            if (CallIntoLegacyWelnenix.OpenPractice(PracticeDatabaseName))
            {
                Tag = PracticeDatabaseName;
                DialogResult = System.Windows.Forms.DialogResult.OK;
                Close();
                return;
            }
            else if (!SQLDatabase.DatabaseExists(DALSettings.DefaultCredential, PracticeDatabaseName))
            {
                var ret = FrmCreator.ShowMessageBoxCustom(@"Practice Database Doesn't Exist", string.Format("The Practice Database {0} could not be found on Server {1}. Would You like to Delete the Practice Database From the Practice List?", PracticeDatabaseName, DALSettings.DefaultCredential.ServerOrServerNInstance), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (ret == DialogResult.Yes)
                    DeletePracticeDatabaseFromList(PracticeDatabaseName);
            }
            Opacity = 1.0;
        }

        /// <summary>
        /// Stops if the legacy list deletion fails, so the grid, the recent-practice INI entry and
        /// the ribbon menu change only after the list itself changed. The grid reload keeps sort
        /// and selection.
        /// </summary>
        void DeletePracticeDatabaseFromList(string PracticeDatabasename)
        {
            if (string.IsNullOrEmpty(PracticeDatabasename))
                return;

            if (!CallIntoLegacyWelnenix.PracticeDeletePracticeList(PracticeDatabasename))
                return;

            LoadPracticeListGrid(false, false);
            INIFile.DeleteRecentPracticeEntry(PracticeDatabasename);
            RibbonTools.LoadRecentFileAppMenu();
        }

        /// <summary>
        /// Keeps any practice name the list already holds for the tutorial database and falls back
        /// to the database name. The three steps short-circuit in order: create the tutorial
        /// database, confirm it exists, then add or update the list entry. The grid reloads only if
        /// all three succeed.
        /// </summary>
        private void AddTutorialDatabase()
        {
            string PracticeName = WelnenixSpec.GetPracticeNameFromPracticeList("Welnenix Tutorial");
            if (string.IsNullOrEmpty(PracticeName))
                PracticeName = "Welnenix Tutorial";

            if (SQLWelnenixSpec.AddTutorialDatabase(DALSettings.DefaultCredential)
                && SQLDatabase.DatabaseExists(DALSettings.DefaultCredential, "Welnenix Tutorial")
                && CallIntoLegacyWelnenix.PracticeAddUpdatePracticeList(PracticeName, "Welnenix Tutorial"))
                LoadPracticeListGrid(true, true);
        }
        #endregion
        #region Buttons
        private void btnOpenPractice_Click(object sender, EventArgs e)
        {
            OpenPracticeDatabase(SelectedPracticeDatabaseName);
        }

        /// <summary>
        /// OK with output data means a practice was created and the list is reloaded from scratch.
        /// Abort means creation failed part way, and the user is warned.
        /// </summary>
        private void btnNewPractice_Click(object sender, EventArgs e)
        {
            object outputData = null;
            DialogResult ret = FrmCreator.CreateNShowDialog(CSharp_Dialogs.CREATE_NEW_PRACTICE, ref outputData);
            if (ret == DialogResult.OK && outputData != null)
                LoadPracticeListGrid(true, true);
            else if (ret == DialogResult.Abort)
                FrmCreator.ShowMessageBoxError(this, @"New Practice Creation Failed", @"An error occured creating the New Practice Database. The Database May have been partially created and may or may not work properly.");
        }

        /// <summary>
        /// A database picked in the browse dialog is listed under the placeholder practice name
        /// "&lt;Newly Added Practice&gt;", with the returned value as its database name. Abort
        /// means the browse dialog found no other usable databases.
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            object outputData = null;
            DialogResult ret = FrmCreator.CreateNShowDialog(CSharp_Dialogs.BROWSE_FOR_PRACTICE, ref outputData);
            if (ret == DialogResult.OK && outputData != null)
            {
                if (CallIntoLegacyWelnenix.PracticeAddUpdatePracticeList("<Newly Added Practice>", outputData.ToString()))
                    LoadPracticeListGrid(true, true);
            }
            else if (ret == DialogResult.Abort)
                FrmCreator.ShowMessageBoxInfo(this, @"No Other Valid Practice Databases Were Found", @"No other valid Databases for Practice Use were found on this SQL Instance");
        }

        /// <summary>
        /// Removes only the list entry after confirmation; DeletePracticeDatabaseFromList ignores
        /// an empty selection.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            const string deleteMsg = "This operation deletes the name of the practice from the list of available practices. It does not delete the data files associated with this practice.\nDelete practice name?";
            DialogResult ret = FrmCreator.ShowMessageBoxCustom(this, @"Delete Practice Name from Practice List", deleteMsg, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (ret != DialogResult.Yes)
                return;
            DeletePracticeDatabaseFromList(SelectedPracticeDatabaseName);
        }

        /// <summary>
        /// After confirmation, every listed database that is missing on the server of the default
        /// credential is removed from the list. Each removal also reloads the grid and updates the
        /// recent menu. The shared tables are then reindexed.
        /// </summary>
        private void btnRebuildIndex_Click(object sender, EventArgs e)
        {
            const string sAreYouSure = "The tables in the Practice List will now be rebuilt. Please be sure that nobody else is in Welnenix before continuing.\nContinue?";
            DialogResult ret = FrmCreator.ShowMessageBoxCustom(this, @"Rebuild Practice List", sAreYouSure, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (ret != DialogResult.Yes)
                return;

            //Remove practice list rows whose databases no longer exist
            DataSet ds = WelnenixSpec.GetPracticeList();
            DataTable dt = ds.Tables[0];
            foreach (DataRow dr in dt.Rows)
            {
                string dbName = dr["Database Name"].ToString();
                if (!SQLDatabase.DatabaseExists(DALSettings.DefaultCredential, dbName))
                    DeletePracticeDatabaseFromList(dbName);
            }
            WelnenixSpec.ReindexSharedDBTables();
            FrmCreator.ShowMessageBoxInfo(this, @"Rebuild Practice List", @"Finished rebuilding PracticeList");
        }

        private void btnAddTutorials_Click(object sender, EventArgs e)
        {
            AddTutorialDatabase();
        }

        /// <summary>
        /// Sets Cancel explicitly, so callers can tell a close apart from the OK set by a
        /// successful open.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        #endregion

        #region Windows Form Designer
        private System.ComponentModel.IContainer components;
        private DataGridView dataGridViewPracticeDBs;
        private Button btnOpenPractice;
        private Button btnNewPractice;
        private Button btnBrowse;
        private Button btnDelete;
        private Button btnRebuildIndex;
        private Button btnAddTutorials;
        private Button btnClose;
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
            this.dataGridViewPracticeDBs = new System.Windows.Forms.DataGridView();
            this.btnOpenPractice = new System.Windows.Forms.Button();
            this.btnNewPractice = new System.Windows.Forms.Button();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnRebuildIndex = new System.Windows.Forms.Button();
            this.btnAddTutorials = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewPracticeDBs)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridViewPracticeDBs
            // 
            this.dataGridViewPracticeDBs.AllowUserToAddRows = false;
            this.dataGridViewPracticeDBs.AllowUserToDeleteRows = false;
            this.dataGridViewPracticeDBs.AllowUserToResizeRows = false;
            this.dataGridViewPracticeDBs.BackgroundColor = System.Drawing.SystemColors.ButtonHighlight;
            this.dataGridViewPracticeDBs.CausesValidation = false;
            this.dataGridViewPracticeDBs.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewPracticeDBs.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dataGridViewPracticeDBs.GridColor = System.Drawing.SystemColors.ActiveCaption;
            this.dataGridViewPracticeDBs.Location = new System.Drawing.Point(12, 12);
            this.dataGridViewPracticeDBs.MultiSelect = false;
            this.dataGridViewPracticeDBs.Name = "dataGridViewPracticeDBs";
            this.dataGridViewPracticeDBs.ReadOnly = true;
            this.dataGridViewPracticeDBs.RowHeadersVisible = false;
            this.dataGridViewPracticeDBs.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewPracticeDBs.Size = new System.Drawing.Size(529, 324);
            this.dataGridViewPracticeDBs.StandardTab = true;
            this.dataGridViewPracticeDBs.TabIndex = 1;
            // 
            // btnOpenPractice
            // 
            this.btnOpenPractice.Location = new System.Drawing.Point(555, 11);
            this.btnOpenPractice.Name = "btnOpenPractice";
            this.btnOpenPractice.Size = new System.Drawing.Size(100, 23);
            this.btnOpenPractice.TabIndex = 2;
            this.btnOpenPractice.Text = "&Open Practice";
            this.btnOpenPractice.UseVisualStyleBackColor = true;
            this.btnOpenPractice.Click += new System.EventHandler(this.btnOpenPractice_Click);
            // 
            // btnNewPractice
            // 
            this.btnNewPractice.Location = new System.Drawing.Point(555, 50);
            this.btnNewPractice.Name = "btnNewPractice";
            this.btnNewPractice.Size = new System.Drawing.Size(100, 23);
            this.btnNewPractice.TabIndex = 3;
            this.btnNewPractice.Text = "&New Practice";
            this.btnNewPractice.UseVisualStyleBackColor = true;
            this.btnNewPractice.Click += new System.EventHandler(this.btnNewPractice_Click);
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(555, 87);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(100, 23);
            this.btnBrowse.TabIndex = 4;
            this.btnBrowse.Text = "&Browse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(555, 125);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(100, 23);
            this.btnDelete.TabIndex = 5;
            this.btnDelete.Text = "&Delete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnRebuildIndex
            // 
            this.btnRebuildIndex.Location = new System.Drawing.Point(555, 163);
            this.btnRebuildIndex.Name = "btnRebuildIndex";
            this.btnRebuildIndex.Size = new System.Drawing.Size(100, 23);
            this.btnRebuildIndex.TabIndex = 6;
            this.btnRebuildIndex.Text = "&Rebuild Index";
            this.btnRebuildIndex.UseVisualStyleBackColor = true;
            this.btnRebuildIndex.Click += new System.EventHandler(this.btnRebuildIndex_Click);
            // 
            // btnAddTutorials
            // 
            this.btnAddTutorials.Enabled = false;
            this.btnAddTutorials.Location = new System.Drawing.Point(555, 202);
            this.btnAddTutorials.Name = "btnAddTutorials";
            this.btnAddTutorials.Size = new System.Drawing.Size(100, 23);
            this.btnAddTutorials.TabIndex = 7;
            this.btnAddTutorials.Text = "&Add Tutorials";
            this.btnAddTutorials.UseVisualStyleBackColor = true;
            this.btnAddTutorials.Click += new System.EventHandler(this.btnAddTutorials_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(555, 239);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(100, 23);
            this.btnClose.TabIndex = 8;
            this.btnClose.Text = "&Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // ModalShowPracticeList
            // 
            this.AcceptButton = this.btnOpenPractice;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(661, 348);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnAddTutorials);
            this.Controls.Add(this.btnRebuildIndex);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.btnNewPractice);
            this.Controls.Add(this.btnOpenPractice);
            this.Controls.Add(this.dataGridViewPracticeDBs);
            this.Name = "ModalShowPracticeList";
            this.Text = "Practice List";
            this.Load += new System.EventHandler(this.ModalShowPracticeLists_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ModalShowPracticeList_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewPracticeDBs)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Fixed pixel width of Last Opened, which Load also marks as not resizable.
        /// </summary>
        private const int LAST_OPENED_DATE_COLUMN_WIDTH = 110;
        /// <summary>
        /// Default Practice Name width in pixels, passed to the legacy layer for when no saved
        /// width exists.
        /// </summary>
        const int PRACTICE_NAME_COLUMN_WIDTH = 200;
    }
}
