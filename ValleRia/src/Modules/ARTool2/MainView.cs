/*
 * Presents a drill-down report in one form: a wrapped row of filter links, breadcrumb links for
 * drilled grouping levels, one list for the current grouping level, and two checkbox lists below
 * it, one for billings and one for detail lines. List loads copy rows from the presenter's result
 * lists into ListView items. Each item's Tag holds its row index in the result list, and each
 * column's Tag holds its field index, so sorting, selection and context-menu commands can
 * translate control positions back to result rows. Once the presenter is ready, event handlers
 * forward clicks, drill-downs, sorts and menu commands to it, and the presenter calls LoadScreen
 * or RefreshList to redraw. The shared Loading flag is raised while items are checked in code, so
 * the ItemChecked handler ignores those changes. Across sorts and refreshes, checked and selected
 * rows are remembered by key rather than by index, and restored after the reload.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ValleRia;

namespace ValleRia.Modules.ARTool2
{
    /// <summary>
    /// Implements the presenter's view interface; it reads the result lists through Presenter and
    /// reports user actions back to it.
    /// </summary>
    public class MainView : WfViewBase<MainPresenter>, MainPresenter.IMainView
    {
        /// <summary>
        /// Upper bound on the rows the billing list is sized to show while the detail list is also
        /// visible; see LoadBillResults.
        /// </summary>
        const int MaxBillingListItems = 10;

        /// <summary>
        /// Stretches lists to fill leftover height; Layout is called again after content or size
        /// changes.
        /// </summary>
        LayoutConstrainer LayoutConstrainer;
        readonly Color StripeBgColor = Color.FromArgb(255, 255, 200); //  '#ffffc8' Alternate billings
        readonly Color SubitemFgColor = Color.FromArgb(128, 128, 128);      // '#808080' Subitem text

        IContainer components;
        TableLayoutPanel MainLayoutPanel;
        GroupBox FilterGroupBox;
        GroupBox GroupingGroupBox;
        FlowLayoutPanel GroupLinkPanel;
        TableLayoutPanel GroupInstructionsPanel;
        LinkLabel SkipLevelCtl;
        Label label1;
        LinkLabel GroupExportCtl;
        ListView GroupListCtl;
        ColumnHeader columnHeader1;
        ColumnHeader columnHeader2;
        ColumnHeader columnHeader3;
        ColumnHeader columnHeader4;
        ColumnHeader columnHeader5;
        ColumnHeader columnHeader6;
        ColumnHeader columnHeader7;
        TableLayoutPanel BillInstructionsPanel;
        LinkLabel BillClearAllCtl;
        LinkLabel BillSelectAllCtl;
        LinkLabel LoadDetailsCtl;
        LinkLabel BillExportCtl;
        ListView BillResultsCtl;
        FlowLayoutPanel DetailInstructionsPanel;
        LinkLabel ItemSelectAllCtl;
        LinkLabel ItemClearAllCtl;
        ListView DetailResultsCtl;

        /// <summary>
        /// The group and detail lists are registered to fill the parent height from the start; the
        /// billing list is registered later in LoadBillResults, because its sizing depends on
        /// whether details are shown. Closing is cancelled whenever Presenter.ViewClosing returns
        /// false.
        /// </summary>
        public MainView()
        {
            InitializeComponent();

            LayoutConstrainer = new LayoutConstrainer(this);
            LayoutConstrainer.FillParentHeight(MainLayoutPanel, GroupListCtl, false);
            LayoutConstrainer.FillParentHeight(MainLayoutPanel, DetailResultsCtl, false);

            FormClosing += (s, a) => { if (!Presenter.ViewClosing()) a.Cancel = true; };
        }

        /// <summary>
        /// Returns result-row indices (item Tags), not control positions: checked rows for checkbox
        /// lists, selected rows otherwise. Example: billing items whose Tags are 3, 0 and 2, with
        /// the first and last checked, yield {3, 2}.
        /// </summary>
        int[] GetSelectedResultIndices(ListView ctl)
        {
            if (ctl.CheckBoxes)
                return ctl.CheckedItems.Cast<ListViewItem>().Select(item => (int)item.Tag).ToArray();
            else
                return ctl.SelectedItems.Cast<ListViewItem>().Select(item => (int)item.Tag).ToArray();
        }

        /// <summary>
        /// Attaches the control handlers to the presenter. Most handlers show an exception with
        /// true and then close the view; the two export handlers pass false and leave the view
        /// open.
        /// </summary>
        internal override void OnPresenterReady()
        {
            base.OnPresenterReady();

            FilterGroupBox.Click += (o, a) => Presenter.OnSelectFiltersAsync();

            // Activating the total row drills with row index -1, the same request the skip-level
            // link makes. Any other row passes its control index, which equals its result index
            // because LoadGroups adds every row of the group in value order.
            GroupListCtl.ItemActivate += async (s, a) =>
            {
                try
                {
                    int groupIx = ActiveGroupIx();
                    if (IsTotalRow(Presenter.ResultGroups[groupIx], GroupListCtl, GroupListCtl.SelectedItems[0].Index))
                        await Presenter.OnGroupActivatedAsync(groupIx, -1);
                    else
                        await Presenter.OnGroupActivatedAsync(groupIx, GroupListCtl.SelectedItems[0].Index);
                }
                catch (Exception e)
                {
                    ViewFactory.ShowException(e, true);
                    Close();
                }
            };

            // Right-click opens the context menu only over a non-total row, passing the focused
            // row's Tag and the current selection.
            GroupListCtl.MouseClick += (s, a) =>
            {
                try
                {
                    if (a.Button == MouseButtons.Right)
                    {
                        var item = GroupListCtl.GetItemAt(a.X, a.Y);
                        if (item != null && !IsTotalRow(Presenter.ResultGroups[ActiveGroupIx()], GroupListCtl, item.Index))
                        {
                            RunContextMenuAsync(GroupListCtl, Presenter.ResultGroups[ActiveGroupIx()], (int)GroupListCtl.FocusedItem.Tag,
                                GetSelectedResultIndices(GroupListCtl));
                        }
                    }
                }
                catch (Exception e)
                {
                    ViewFactory.ShowException(e, true);
                    Close();
                }
            };

            // Sorting reorders the result list, so the selected row is remembered by key before
            // the sort and looked up again afterwards. The total row is tracked by position
            // instead: if the last item was selected, whatever item ends up last is reselected.
            GroupListCtl.ColumnClick += (s, args) =>
            {
                try
                {
                    var list = Presenter.ResultGroups[ActiveGroupIx()];
                    int fieldIx = (int)GroupListCtl.Columns[args.Column].Tag;
                    bool totalRowFocused = GroupListCtl.SelectedIndices.Count > 0 && GroupListCtl.SelectedIndices[0] == GroupListCtl.Items.Count - 1;
                    object selKey = totalRowFocused || GroupListCtl.SelectedItems.Count == 0 ? null : list.GetKeyForIndex((int)GroupListCtl.SelectedItems[0].Tag);

                    list.Sort(fieldIx);

                    using (new PaintSuspender(this))
                    {
                        // A Sort reload keeps the existing columns and their widths.
                        LoadGroups(LoadReason.Sort);
                        if (totalRowFocused)
                        {
                            if (GroupListCtl.Items.Count > 0)
                            {
                                GroupListCtl.Items[GroupListCtl.Items.Count - 1].Selected = GroupListCtl.Items[GroupListCtl.Items.Count - 1].Focused = true;
                                GroupListCtl.EnsureVisible(GroupListCtl.Items.Count - 1);
                            }
                        }
                        else
                        {
                            // When the key is not found (-1), nothing is reselected; otherwise the
                            // value index is used directly as the item index.
                            int ix = list.GetIndexForKey(selKey);
                            if (ix != -1)
                            {
                                GroupListCtl.Items[ix].Selected = GroupListCtl.Items[ix].Focused = true;
                                GroupListCtl.EnsureVisible(ix);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    ViewFactory.ShowException(e, true);
                    Close();
                }
            };

            // Skipping a level is the same as drilling the active group with row -1.
            SkipLevelCtl.Click += async (s, a) =>
            {
                try
                {
                    await Presenter.OnGroupActivatedAsync(ActiveGroupIx(), -1);
                }
                catch (Exception e)
                {
                    ViewFactory.ShowException(e, true);
                    Close();
                }
            };

            GroupExportCtl.Click += (s, a) =>
            {
                try
                { Presenter.OnGroupExport(ActiveGroupIx()); }
                catch (Exception e)
                { ViewFactory.ShowException(e, false); }
            };

            // The same link toggles between two states: with no detail rows loaded it requests
            // details of the checked billings, and once details exist it returns to the billings.
            // UpdateBillInstructions keeps the link text in step with that state.
            LoadDetailsCtl.Click += (s, a) =>
            {
                try
                {
                    if (Presenter.DetailResults.Values == null)
                        Presenter.OnBillingsSelectedAsync(GetSelectedResultIndices(BillResultsCtl));
                    else
                        Presenter.OnResetBillings();
                }
                catch (Exception e)
                {
                    ViewFactory.ShowException(e, true);
                    Close();
                }
            };

            // The clicked row is checked first, so it is part of the selection passed to the menu
            // commands even if the user had not checked it.
            BillResultsCtl.MouseClick += (s, a) =>
            {
                try
                {
                    if (a.Button == MouseButtons.Right)
                    {
                        var item = BillResultsCtl.GetItemAt(a.X, a.Y);
                        if (item != null && !IsTotalRow(Presenter.BillingResults, BillResultsCtl, item.Index))
                        {
                            item.Checked = true;
                            int[] checkedIndices = GetSelectedResultIndices(BillResultsCtl);
                            RunContextMenuAsync(BillResultsCtl, Presenter.BillingResults, (int)BillResultsCtl.FocusedItem.Tag, checkedIndices);
                        }
                    }
                }
                catch (Exception e)
                {
                    ViewFactory.ShowException(e, true);
                    Close();
                }
            };

            BillResultsCtl.ItemActivate += (s, a) =>
            {
                try
                {
                    BillResultsCtl.SelectedItems[0].Checked = !BillResultsCtl.SelectedItems[0].Checked; // Double-click shows details, it does not toggle the check.
                    // The total row is toggled back like any other row but is never passed to
                    // OnBillingActivated.
                    if (!IsTotalRow(Presenter.BillingResults, BillResultsCtl, BillResultsCtl.SelectedItems[0].Index))
                        Presenter.OnBillingActivated((int)BillResultsCtl.SelectedItems[0].Tag);
                }
                catch (Exception e)
                {
                    ViewFactory.ShowException(e, true);
                    Close();
                }
            };

            BillResultsCtl.ItemChecked += (s, a) =>
            {
                try
                {
                    // Only user changes are handled here; loads and Select all/Clear all raise
                    // Loading, so their checks in code skip this block.
                    if (!Loading)
                    {
                        // Total row may not be selected.
                        if (a.Item.Checked && IsTotalRow(Presenter.BillingResults, BillResultsCtl, a.Item.Index))
                            a.Item.Checked = false;
                        UpdateBillInstructions();
                    }
                }
                catch (Exception e)
                {
                    ViewFactory.ShowException(e, true);
                    Close();
                }
            };

            // Checked rows and the selection are captured by key before sorting, because Sort
            // reorders Values and the item Tags would then point at different rows.
            // LoadBillResults restores both by key.
            BillResultsCtl.ColumnClick += (s, args) =>
            {
                try
                {
                    var checkedKeys = GetCheckedKeys(BillResultsCtl, Presenter.BillingResults);
                    object selKey = GetSelectedKey(BillResultsCtl, Presenter.BillingResults);
                    int fieldIx = (int)BillResultsCtl.Columns[args.Column].Tag;
                    Presenter.BillingResults.Sort(fieldIx);

                    using (new PaintSuspender(this))
                    {
                        LoadBillResults(LoadReason.Sort, checkedKeys, selKey);
                    }
                    LayoutConstrainer.Layout();
                }
                catch (Exception e)
                {
                    ViewFactory.ShowException(e, true);
                    Close();
                }
            };

            // Loading is raised so the ItemChecked handler does not run once per item. The
            // previous value is restored rather than cleared, so a surrounding load keeps its
            // flag. The total row is unchecked afterwards and the link text is updated once.
            Action<bool> BillSelectAll = (select) =>
            {
                var saveLoading = Loading;
                Loading = true;
                try
                {
                    foreach (ListViewItem item in BillResultsCtl.Items)
                        item.Checked = select;
                    // Turn off checking only if the total row is checked, which is the last one.
                    if (BillResultsCtl.Items.Count > 0 && IsTotalRow(Presenter.BillingResults, BillResultsCtl, BillResultsCtl.Items.Count - 1))
                        BillResultsCtl.Items[BillResultsCtl.Items.Count - 1].Checked = false;
                    UpdateBillInstructions();
                }
                catch (Exception e)
                {
                    ViewFactory.ShowException(e, true);
                    Close();
                }
                finally
                {
                    Loading = saveLoading;
                }
            };

            BillSelectAllCtl.Click += (s, a) => BillSelectAll(true);

            BillClearAllCtl.Click += (s, a) => BillSelectAll(false);

            BillExportCtl.Click += (s, a) =>
            {
                try
                { Presenter.OnBillingExport(); }
                catch (Exception e)
                { ViewFactory.ShowException(e, false); }
            };

            // Same right-click behaviour as the billing list: the clicked row is checked before
            // the menu opens.
            DetailResultsCtl.MouseClick += (s, a) =>
            {
                try
                {
                    if (a.Button == MouseButtons.Right)
                    {
                        var item = DetailResultsCtl.GetItemAt(a.X, a.Y);
                        if (item != null && !IsTotalRow(Presenter.DetailResults, DetailResultsCtl, item.Index))
                        {
                            item.Checked = true;
                            var checkedIndices = GetSelectedResultIndices(DetailResultsCtl);
                            RunContextMenuAsync(DetailResultsCtl, Presenter.DetailResults, (int)DetailResultsCtl.FocusedItem.Tag, checkedIndices);
                        }
                    }
                }
                catch (Exception e)
                {
                    ViewFactory.ShowException(e, true);
                    Close();
                }
            };

            DetailResultsCtl.ItemActivate += (s, a) =>
            {
                try
                {
                    DetailResultsCtl.SelectedItems[0].Checked = !DetailResultsCtl.SelectedItems[0].Checked; // Double-click shows details, it does not toggle the check.
                    Presenter.OnDetailActivated((int)DetailResultsCtl.SelectedItems[0].Tag);
                }
                catch (Exception e)
                {
                    ViewFactory.ShowException(e, true);
                    Close();
                }
            };

            // Unlike the billing version, this makes no total-row check and no instruction update.
            Action<bool> ItemSelectAll = (select) =>
            {
                var saveLoading = Loading;
                Loading = true;
                try
                {
                    foreach (ListViewItem item in DetailResultsCtl.Items)
                        item.Checked = select;
                }
                catch (Exception e)
                {
                    ViewFactory.ShowException(e, true);
                    Close();
                }
                finally
                {
                    Loading = saveLoading;
                }
            };

            ItemSelectAllCtl.Click += (s, a) =>
            {
                try
                {
                    ItemSelectAll(true);
                }
                catch (Exception e)
                {
                    ViewFactory.ShowException(e, true);
                    Close();
                }
            };

            ItemClearAllCtl.Click += (s, a) =>
            {
                try
                {
                    ItemSelectAll(false);
                }
                catch (Exception e)
                {
                    ViewFactory.ShowException(e, true);
                    Close();
                }
            };

            // Filter links are placed by pixel width, so every resize rebuilds them before the
            // lists are laid out again.
            MainLayoutPanel.SizeChanged += (s, a) =>
            {
                try
                {
                    using (new PaintSuspender(this))
                    {
                        LoadFilters();
                        MainLayoutPanel.PerformLayout();
                        LayoutConstrainer.Layout();
                    }
                }
                catch (Exception e)
                {
                    ViewFactory.ShowException(e, true);
                    Close();
                }
            };

            HelpRequested += (s, a) => HTMLHelp.HTMLHelp.ShowHelp(this, HTMLHelp.HelpContext.HELP_ARTOOL2_MAIN);
        }

        /// <summary>
        /// Maps checked control rows to their result rows (Tags) and then to keys, so checks can be
        /// restored after rows are reordered or reloaded.
        /// </summary>
        object[] GetCheckedKeys(ListView ctl, ResultList r)
        {
            return r.GetKeysForIndices(ctl.CheckedIndices.Cast<int>().Select(ctlIx => (int)ctl.Items[ctlIx].Tag).ToArray());
        }

        /// <summary>
        /// Key of the first selected row, or null when nothing is selected.
        /// </summary>
        object GetSelectedKey(ListView ctl, ResultList r)
        {
            return ctl.SelectedItems.Count == 0 ? null : r.GetKeyForIndex((int)ctl.SelectedItems[0].Tag);
        }

        /// <summary>
        /// One context-menu entry supplied by the presenter. A null Handler shows the label as a
        /// disabled item. Handler receives the result list, the focused row, the selected rows and
        /// CoveredBillings; a false result means the user cancelled the command.
        /// </summary>
        internal class ContextMenuEnt
        {
            internal string Label;
            internal Func<ResultList, int, int[], List<int>, System.Threading.Tasks.Task<bool>> Handler;
            internal List<int> CoveredBillings;

            internal ContextMenuEnt(string label, Func<ResultList, int, int[], List<int>, System.Threading.Tasks.Task<bool>> handler, List<int> coveredBillings)
            {
                Label = label;
                Handler = handler;
                CoveredBillings = coveredBillings;
            }
        }

        /// <summary>
        /// Builds and shows the context menu, then waits on the semaphore until a command handler
        /// finishes and releases it. The semaphore starts at zero, so WaitAsync completes only
        /// after a Release in a click handler. Unless the command was cancelled, focus returns to
        /// the same record, found again by key because the handler may have reloaded the lists.
        /// </summary>
        async void RunContextMenuAsync(ListView ctl, ResultList results, int focusedIndex, int[] selectedIndices)
        {
            List<ContextMenuEnt> contextMenuEnts;
            // Entries are fetched under a wait cursor; a null or empty result shows no menu.
            using (new WaitCursor(this))
                contextMenuEnts = Presenter.GetContextMenuItems(results, focusedIndex, selectedIndices);
            if (contextMenuEnts == null || contextMenuEnts.Count == 0)
                return;

            bool canceled = false;
            var sem = new System.Threading.SemaphoreSlim(0, 1);
            var contextMenu = new ContextMenu();
            foreach (var ent in contextMenuEnts)
            {
                var mi = contextMenu.MenuItems.Add(ent.Label);
                if (ent.Handler == null)
                    mi.Enabled = false;
                else
                {
                    // A false result marks the menu as cancelled, and an exception is shown and
                    // closes the view. Release runs after either outcome, so the awaiting method
                    // resumes.
                    mi.Click += async (sender, a) =>
                    {
                        try
                        {
                            if (!await ent.Handler(results, focusedIndex, selectedIndices, ent.CoveredBillings))
                                canceled = true;    // User pressed Cancel on a dialog.
                        }
                        catch (Exception e)
                        {
                            ViewFactory.ShowException(e, true);
                            Close();
                        }
                        sem.Release();
                    };
                }
            }

            // The key is captured before the menu runs, because indices may no longer match the
            // rows once a command has run.
            object focusedKey = results.GetKeyValue(focusedIndex);

            // Even if the user selects a command and does not cancel, the result lists might get reloaded by then!
            contextMenu.Show(ctl, ctl.PointToClient(Cursor.Position));
            await sem.WaitAsync();
            if (canceled)
                return;

            // Nothing is refocused when the focused row had no key.
            if (focusedKey != null)
            {
                // Because the same database row shows up in multiple list controls,
                // we want to maintain focus in the list control we're currently in.
                // The underlying list just has its values and keys replaced.

                focusedIndex = results.FindKey(focusedKey);
                if (focusedIndex != -1)
                {
                    // The row is matched by Tag, not by position, because the billing list may
                    // hold only drilled rows, so item positions and result indices can differ.
                    var item = ctl.Items.Cast<ListViewItem>().FirstOrDefault(item1 => (int)item1.Tag == focusedIndex);
                    if (item != null)
                    {
                        item.Selected = true;
                        item.Focused = true;
                        ctl.EnsureVisible(item.Index);
                    }
                }
                ctl.Focus();
            }
        }

        /// <summary>
        /// True when rowIx is a valid item whose result row is the last value of a list that has a
        /// summary row. Example: with 6 values and HasSummaryRow set, the item tagged 5 is the
        /// total and the item tagged 4 is not. An out-of-range rowIx, such as -1 for an empty list,
        /// gives false.
        /// </summary>
        bool IsTotalRow(ResultList r, ListView lv, int rowIx)
        {
            return r.HasSummaryRow && rowIx >= 0 && rowIx < lv.Items.Count && (int)lv.Items[rowIx].Tag == r.Values.Count - 1;
        }

        /// <summary>
        /// A full load rebuilds columns as well as rows for each area, top to bottom, under one
        /// paint suspension, and then lays out once.
        /// </summary>
        public void LoadScreen()
        {
            using (new PaintSuspender(this))
            {
                LoadFilters();
                LoadGroups(LoadReason.Full);
                LoadBillResults(LoadReason.Full, null, null);
                LoadDetailResults(LoadReason.Full, null);

                LayoutConstrainer.Layout();
            }
        }

        /// <summary>
        /// A change to billing or detail results reloads both of those lists, keeping checks and
        /// selection by key; any other list reloads only the grouping area.
        /// </summary>
        public void RefreshList(ResultList r)
        {
            if (r is BillingResultList || r is DetailResultList)
            {
                LoadBillResults(LoadReason.Refresh, GetCheckedKeys(BillResultsCtl, Presenter.BillingResults), GetSelectedKey(BillResultsCtl, Presenter.BillingResults));
                LoadDetailResults(LoadReason.Refresh, GetCheckedKeys(DetailResultsCtl, Presenter.DetailResults));
            }
            else
                LoadGroups(LoadReason.Refresh);
        }

        public IntPtr GetHandle()
        {
            return Handle;
        }

        Font _BoldListFont;
        /// <summary>
        /// One bold font is made from the first item's font and reused for every later total row.
        /// </summary>
        void SetBoldFont(ListViewItem lvi)
        {
            if (_BoldListFont == null)
                _BoldListFont = new Font(lvi.Font, lvi.Font.Style | FontStyle.Bold);
            lvi.Font = _BoldListFont;
        }

        /// <summary>
        /// Returns the first grouping level whose successor has no values, which is the level the
        /// user is working in. For the last group, the successor is BillingResults. Example: with
        /// three groups, where groups 0 and 1 have values and group 2 has null Values, the method
        /// returns 1. It returns -1 when every successor, billing results included, has values, or
        /// when there are no groups.
        /// </summary>
        int ActiveGroupIx()
        {
            for (int listIx = 0; listIx < Presenter.ResultGroups.Count; ++listIx)
            {
                var nextList = listIx == Presenter.ResultGroups.Count - 1 ? Presenter.BillingResults : Presenter.ResultGroups[listIx + 1];
                if (nextList.Values == null)
                    return listIx;
            }
            return -1;
        }

        /// <summary>
        /// Raised while list items are loaded or checked in code; ItemChecked handling is skipped
        /// while it is set.
        /// </summary>
        bool Loading;

        /// <summary>
        /// Rebuilds the filter links and packs them into rows first-fit: each link goes into the
        /// first row with enough width left, or else starts a new row. columnWidths[i] is the width
        /// still free in row i, and colIx is the row number.
        /// </summary>
        void LoadFilters()
        {
            FilterGroupBox.Controls.Clear();
            // DisplayRectangle excludes the group box caption; the horizontal padding is trimmed
            // so links stay inside the box.
            var clientRect = FilterGroupBox.DisplayRectangle;
            clientRect.X += FilterGroupBox.Padding.Left;
            clientRect.Width -= FilterGroupBox.Padding.Left + FilterGroupBox.Padding.Right;

            int lineSpacing = 5;
            int linkControlSpacing = 5;

            int proposedFinalLinksHeight = 0;
            List<int> columnWidths = new List<int>();
            int rowHeight = 0;
            // With no filter text yet, a single placeholder link is shown and sets the height.
            if (Presenter.FilterText.Count == 0)
            {
                var linkCtl = new LinkLabel()
                {
                    AutoSize = true,
                    Text = "Loading...",
                    BorderStyle = BorderStyle.None,
                    LinkBehavior = LinkBehavior.AlwaysUnderline,
                    Padding = new Padding(0, 2, 0, 2),
                    TabStop = false,
                    Location = new Point(clientRect.X, clientRect.Top)
                };
                linkCtl.Click += (s, a) => Presenter.OnSelectFiltersAsync();
                FilterGroupBox.Controls.Add(linkCtl);
                proposedFinalLinksHeight = linkCtl.Height;
            }
            else
                for (int linkIx = 0; linkIx < Presenter.FilterText.Count; ++linkIx)
                {
                    var linkCtl = new LinkLabel()
                    {
                        AutoSize = true,
                        Text = Presenter.FilterText[linkIx],
                        LinkBehavior = LinkBehavior.AlwaysUnderline,
                        Padding = new Padding(0, 2, 0, 2),
                        TabStop = false
                    };
                    linkCtl.Click += (s, a) => Presenter.OnSelectFiltersAsync();

                    FilterGroupBox.Controls.Add(linkCtl);

                    // The row height is taken from the first link and reused for all rows.
                    if (rowHeight == 0)
                        rowHeight = linkCtl.Height + lineSpacing;

                    int linkLeft = clientRect.X;    // Proposed.

                    // Find a column.
                    int colIx;
                    // Example with a client width of 400 and links 150, 200 and 100 wide: the
                    // first link starts row 0 and leaves 250 free. The second needs 5 + 200 = 205,
                    // fits, is placed at X + 155 and leaves 45. The third needs 105, fits nowhere,
                    // and starts row 1.
                    for (colIx = 0; colIx < columnWidths.Count; ++colIx)
                    {
                        int availWidth = columnWidths[colIx];
                        if (availWidth >= linkControlSpacing + linkCtl.Size.Width)
                        {
                            // Right minus the free width is where the previous link ended; the
                            // spacing is added after that point.
                            linkLeft = clientRect.Right - columnWidths[colIx] + linkControlSpacing;
                            columnWidths[colIx] -= linkControlSpacing + linkCtl.Size.Width;
                            break;
                        }
                    }

                    int linkTop = clientRect.Top + colIx * rowHeight;  // Proposed.
                    // The first link in a new row gets no leading spacing. A link wider than the
                    // whole row is shrunk to the row width and shown with an ellipsis.
                    if (colIx >= columnWidths.Count)
                    {
                        // Start a new column.
                        columnWidths.Add(clientRect.Width);
                        proposedFinalLinksHeight = (colIx + 1) * rowHeight;
                        linkLeft = clientRect.X;
                        columnWidths[colIx] -= linkCtl.Size.Width;
                        if (columnWidths[colIx] <= 0)
                        {
                            linkCtl.AutoSize = false;
                            linkCtl.AutoEllipsis = true;
                            linkCtl.Width = clientRect.Width;
                            linkCtl.Height = rowHeight - lineSpacing;
                        }
                    }
                    linkCtl.Location = new Point(linkLeft, linkTop);
                }

            // The height is the packed rows plus the group box's overhead outside the display area
            // (caption and padding), measured as ClientRectangle height minus DisplayRectangle
            // height.
            FilterGroupBox.Size = new Size(FilterGroupBox.Width,
                proposedFinalLinksHeight +
                    (FilterGroupBox.ClientRectangle.Height - FilterGroupBox.DisplayRectangle.Height));
        }

        /// <summary>
        /// Drilled levels become breadcrumb links; the first level that is not drilled fills the
        /// list and the loop stops there, so deeper levels are not shown. Everything starts hidden
        /// and is shown only for what gets loaded.
        /// </summary>
        void LoadGroups(LoadReason reason)
        {
            GroupLinkPanel.Controls.Clear();
            GroupListCtl.Visible = false;
            GroupingGroupBox.Visible = false;
            GroupInstructionsPanel.Visible = false;
            // Full also removes the columns, so they are re-added below; Sort and Refresh keep the
            // columns and only replace the items.
            if (reason == LoadReason.Full)
                GroupListCtl.Clear();   // Suspends for us.
            else
                GroupListCtl.Items.Clear();

            for (int groupIx = 0; groupIx < Presenter.ResultGroups.Count; ++groupIx)
            {
                ResultList rlist = Presenter.ResultGroups[groupIx];
                if (Presenter.IsDrilled(rlist))
                {
                    // The breadcrumb text is the level's label plus the breadcrumb field of its
                    // first drilled row. It becomes "all" when DrilledIx is empty and "?" when the
                    // level has no breadcrumb field.
                    var linkCtl = new LinkLabel()
                    {
                        AutoSize = true,
                        Text = rlist.BreadcrumbFieldIx == -1 ? "?" :
                            rlist.BreadcrumbLabel + ": " + (rlist.DrilledIx.Length == 0 ? "all" : rlist.Values[rlist.DrilledIx[0]][rlist.BreadcrumbFieldIx]),
                        LinkBehavior = LinkBehavior.AlwaysUnderline,
                        Padding = new Padding(0, 2, 0, 2),
                        TabStop = false
                    };
                    var groupIx_ = groupIx;     // Copy for the closure.
                    // Clicking a breadcrumb asks the presenter to reset that level's selection.
                    linkCtl.Click += (s, a) => Presenter.OnGroupResetSelection(groupIx_);

                    GroupLinkPanel.Controls.Add(linkCtl);
                    GroupingGroupBox.Visible = true;
                }
                else
                {
                    using (new ScopeExit(() => GroupListCtl.BeginUpdate(), () => GroupListCtl.EndUpdate()))
                    {
                        if (reason == LoadReason.Full)
                            AddListColumns(GroupListCtl, rlist);

                        if (rlist.Values != null)
                        {
                            for (int i = 0; i < rlist.Values.Count; i++)
                            {
                                ListViewItem item = MakeListViewItem(rlist, i);
                                GroupListCtl.Items.Add(item);
                                // Rows recorded in DrilledIx are selected and scrolled into view.
                                if (rlist.DrilledIx != null && rlist.DrilledIx.Contains(i))
                                {
                                    item.Selected = true;
                                    GroupListCtl.EnsureVisible(item.Index);
                                }
                            }

                            // If the last item is the total row, it is drawn bold.
                            int lastItemix = GroupListCtl.Items.Count - 1;
                            if (IsTotalRow(rlist, GroupListCtl, lastItemix))
                                SetBoldFont(GroupListCtl.Items[lastItemix]);
                        }
                        if (GroupListCtl.SelectedIndices.Count > 0)
                            GroupListCtl.EnsureVisible(GroupListCtl.SelectedIndices[0]);

                        GroupListCtl.Visible = true;
                        GroupInstructionsPanel.Visible = true;
                        // Column widths are recomputed on full loads and refreshes but kept on
                        // sort.
                        if (reason == LoadReason.Full || reason == LoadReason.Refresh)
                            ListViewUtil.ResizeCols(GroupListCtl, false);

                        ActiveControl = GroupListCtl;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Dates and both numeric kinds align right; every other type aligns left.
        /// </summary>
        HorizontalAlignment GetColAlignment(FieldDef fieldDef)
        {
            if (fieldDef.DataType == FieldType.Date)
                return HorizontalAlignment.Right;
            if (fieldDef.DataType == FieldType.NumVal)
                return HorizontalAlignment.Right;
            if (fieldDef.DataType == FieldType.NumSum)
                return HorizontalAlignment.Right;
            return HorizontalAlignment.Left;
        }

        /// <summary>
        /// While details are not loaded, the link shows the checked count and is disabled at zero,
        /// e.g. "Show details of selected billings (3)". Once details are loaded, it offers the way
        /// back.
        /// </summary>
        void UpdateBillInstructions()
        {
            if (Presenter.DetailResults.Values == null)
            {
                LoadDetailsCtl.Text = "Show details of selected billings (" + BillResultsCtl.CheckedIndices.Count + ")";
                LoadDetailsCtl.Enabled = BillResultsCtl.CheckedIndices.Count > 0;
            }
            else
                LoadDetailsCtl.Text = "Go back to billings";
        }

        /// <summary>
        /// Loading stays raised for the whole load, so checks set here do not reach ItemChecked.
        /// When billing results have no values, the list and its instructions are hidden, and the
        /// early return skips the lines that would show the instructions again.
        /// </summary>
        void LoadBillResults(LoadReason reason, object[] checkedKeys, object selectedKey)
        {
            using (new ScopeExit(() => { BillResultsCtl.BeginUpdate(); Loading = true; }, () => { BillResultsCtl.EndUpdate(); Loading = false; }))
            {
                if (reason == LoadReason.Full)
                    BillResultsCtl.Clear();
                else
                    BillResultsCtl.Items.Clear();

                if (Presenter.BillingResults.Values == null)
                {
                    BillResultsCtl.Visible = false;
                    BillInstructionsPanel.Visible = false;
                    return;
                }
                else
                {
                    if (reason == LoadReason.Full)
                        AddListColumns(BillResultsCtl, Presenter.BillingResults);
                    var bresults = Presenter.BillingResults;
                    for (int lineNo = 0; lineNo < Presenter.BillingResults.Values.Count; ++lineNo)
                    {
                        // When billing results are drilled and DrilledIx is set, only those rows
                        // are listed; otherwise every row is.
                        if (!Presenter.IsDrilled(Presenter.BillingResults) ||
                            bresults.DrilledIx == null ||
                            bresults.DrilledIx.Contains(lineNo))
                        {
                            var item = MakeListViewItem(bresults, lineNo);
                            // Checks restored from keys take priority; without keys, rows in
                            // DrilledIx are pre-checked when the list is not drilled.
                            if (checkedKeys != null)
                            {
                                if (checkedKeys.FirstOrDefault(keyVal => keyVal.Equals(Presenter.BillingResults.GetKeyValue(lineNo))) != null)
                                    item.Checked = true;
                            }
                            else if (!Presenter.IsDrilled(Presenter.BillingResults) && bresults.DrilledIx != null && bresults.DrilledIx.Contains(lineNo))
                                item.Checked = true;

                            BillResultsCtl.Items.Add(item);

                            // The previously selected record is reselected by key, since its row
                            // index may have changed.
                            if (selectedKey != null && selectedKey.Equals(Presenter.BillingResults.GetKeyValue((int)item.Tag)))
                            {
                                item.Selected = item.Focused = true;
                                BillResultsCtl.EnsureVisible(item.Index);
                            }
                        }
                    }

                    int lastItemix = BillResultsCtl.Items.Count - 1;
                    if (IsTotalRow(Presenter.BillingResults, BillResultsCtl, lastItemix))
                        SetBoldFont(BillResultsCtl.Items[lastItemix]);

                    // On a full load, the list either shrinks to at most MaxBillingListItems rows,
                    // when the detail list also needs room, or stretches to fill the remaining
                    // height.
                    if (reason == LoadReason.Full)
                    {
                        if (Presenter.DetailResults.Values != null)
                        {
                            // Resize the billings list to accommodate the size of itself, plus the title and instructions above it.
                            LayoutConstrainer.FillParentHeight(null, BillResultsCtl, false);

                            // Resize columns based available pixels , then shrink the height so it fits exactly the content.
                            ListViewUtil.ResizeCols(BillResultsCtl, false);
                            ListViewUtil.SizeHeightToFitItems(BillResultsCtl, 0, MaxBillingListItems);
                        }
                        else
                        {
                            // Resize columns based available pixels , then stretch the height to fill the remaining available vertical space.
                            ListViewUtil.ResizeCols(BillResultsCtl, false);
                            LayoutConstrainer.FillParentHeight(MainLayoutPanel, BillResultsCtl, false);
                        }
                    }
                    else if (reason == LoadReason.Refresh)
                    {
                        ListViewUtil.ResizeCols(BillResultsCtl, false);
                    }
                    BillResultsCtl.Visible = true;

                    ActiveControl = BillResultsCtl;
                }
            }
            BillInstructionsPanel.Visible = true;
            UpdateBillInstructions();
        }

        /// <summary>
        /// Lists detail lines, striped per billing, with subitem lines grayed and reduced to their
        /// display fields; on refresh, checks are restored from keys.
        /// </summary>
        void LoadDetailResults(LoadReason reason, object[] checkedKeys)
        {
            using (new ScopeExit(() => { DetailResultsCtl.BeginUpdate(); Loading = true; }, () => { DetailResultsCtl.EndUpdate(); Loading = false; }))
            {
                if (reason == LoadReason.Full)
                    DetailResultsCtl.Clear();
                else
                    DetailResultsCtl.Items.Clear();

                if (Presenter.DetailResults.Values == null)
                {
                    DetailResultsCtl.Visible = false;
                    DetailInstructionsPanel.Visible = false;
                    return;
                }
                DetailInstructionsPanel.Visible = true;

                if (reason == LoadReason.Full)
                    AddListColumns(DetailResultsCtl, Presenter.DetailResults);
                DetailResultList drl = Presenter.DetailResults;

                // Apply stripes. These apply to the granularity of billing, not each detail line.
                bool dstripe = true;
                // dstripe starts true and flips at the first billing, so the first billing is
                // unstriped. Example: billing numbers 7, 7, 9, 12 give no stripe, no stripe,
                // stripe, no stripe.
                int lastBillingNo = -1;
                for (int lineIx = 0; lineIx < drl.Values.Count; ++lineIx)
                {
                    // A line is a subitem only when its flag field equals a boxed int 1; only the
                    // ShowSubItemFieldIx fields are then filled.
                    var isSub = drl.Values[lineIx][drl.IsSubitemFieldIx].Equals(1);
                    var item = MakeListViewItem(drl, lineIx, isSub ? drl.ShowSubItemFieldIx : null);

                    int billingNo = (int)Presenter.DetailResults.Values[lineIx][Presenter.DetailResults.BillingNoFieldIx];
                    if (billingNo != lastBillingNo)
                    {
                        lastBillingNo = billingNo;
                        dstripe = !dstripe;
                    }
                    if (dstripe)
                        item.BackColor = StripeBgColor;
                    if (isSub)
                        item.ForeColor = SubitemFgColor;
                    if (checkedKeys != null)
                    {
                        if (checkedKeys.FirstOrDefault(keyVal => keyVal.Equals(Presenter.DetailResults.GetKeyValue(lineIx))) != null)
                            item.Checked = true;
                    }

                    DetailResultsCtl.Items.Add(item);
                }

                // Columns are sized only on full loads; refreshes and sorts keep the current
                // widths.
                if (reason == LoadReason.Full)
                    ListViewUtil.ResizeCols(DetailResultsCtl, false);

                DetailResultsCtl.Visible = true;
                ActiveControl = DetailResultsCtl;
            }
        }

        /// <summary>
        /// Builds one item with a cell for each non-hidden field, in field order. Fields outside
        /// onlyTheseCols become empty cells but still take their column. Example: with field 0
        /// hidden and onlyTheseCols {2}, the cells are "" for field 1 and the formatted value of
        /// field 2.
        /// </summary>
        ListViewItem MakeListViewItem(ResultList r, int lineNo, int[] onlyTheseCols = null)
        {
            var rowVals = new string[r.FieldDefs.Where(fd => fd.DataType != FieldType.Hidden).Count()];
            int colCount = 0;
            for (int fieldIx = 0; fieldIx < r.FieldDefs.Count; ++fieldIx)
            {
                string val = onlyTheseCols == null || onlyTheseCols.Contains(fieldIx) ? r.FieldDefs[fieldIx].FormatVal(r.Values[lineNo][fieldIx]) : "";
                if (r.FieldDefs[fieldIx].DataType != FieldType.Hidden)
                    rowVals[colCount++] = val;

            }

            var item = new ListViewItem(rowVals);
            item.Tag = lineNo;
            return item;
        }

        /// <summary>
        /// Each visible field gets a column with an initial width of 100 and its field index as
        /// Tag, which the ColumnClick handlers pass to Sort. On a full load, these replace the
        /// designer's placeholder columns, which Clear removes.
        /// </summary>
        void AddListColumns(ListView ctl, ResultList r)
        {
            // One for every visible field.
            for (int fieldIx = 0; fieldIx < r.FieldDefs.Count; ++fieldIx)
            {
                if (r.FieldDefs[fieldIx].DataType != FieldType.Hidden)
                {
                    ctl.Columns.Add(r.FieldDefs[fieldIx].Heading, 100, GetColAlignment(r.FieldDefs[fieldIx]));
                    ctl.Columns[ctl.Columns.Count - 1].Tag = fieldIx;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed layout: a single column of eight auto-sized rows holding, top to
        /// bottom, filters, breadcrumbs, group instructions, group list, billing instructions,
        /// billing list, detail instructions and detail list. The lists and instruction panels
        /// start hidden and are shown by the load methods.
        /// </summary>
        void InitializeComponent()
        {
            MainLayoutPanel = new TableLayoutPanel();
            FilterGroupBox = new GroupBox();
            GroupingGroupBox = new GroupBox();
            GroupLinkPanel = new FlowLayoutPanel();
            GroupInstructionsPanel = new TableLayoutPanel();
            SkipLevelCtl = new LinkLabel();
            label1 = new Label();
            GroupExportCtl = new LinkLabel();
            GroupListCtl = new ListView();
            columnHeader1 = new ColumnHeader();
            columnHeader2 = new ColumnHeader();
            columnHeader3 = new ColumnHeader();
            columnHeader4 = new ColumnHeader();
            columnHeader5 = new ColumnHeader();
            columnHeader6 = new ColumnHeader();
            columnHeader7 = new ColumnHeader();
            BillInstructionsPanel = new TableLayoutPanel();
            BillClearAllCtl = new LinkLabel();
            BillSelectAllCtl = new LinkLabel();
            LoadDetailsCtl = new LinkLabel();
            BillExportCtl = new LinkLabel();
            BillResultsCtl = new ListView();
            DetailInstructionsPanel = new FlowLayoutPanel();
            ItemSelectAllCtl = new LinkLabel();
            ItemClearAllCtl = new LinkLabel();
            DetailResultsCtl = new ListView();
            MainLayoutPanel.SuspendLayout();
            GroupingGroupBox.SuspendLayout();
            GroupInstructionsPanel.SuspendLayout();
            BillInstructionsPanel.SuspendLayout();
            DetailInstructionsPanel.SuspendLayout();
            SuspendLayout();

            // MainLayoutPanel
            MainLayoutPanel.ColumnCount = 1;
            MainLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            MainLayoutPanel.Controls.Add(FilterGroupBox, 0, 0);
            MainLayoutPanel.Controls.Add(GroupingGroupBox, 0, 1);
            MainLayoutPanel.Controls.Add(GroupInstructionsPanel, 0, 2);
            MainLayoutPanel.Controls.Add(GroupListCtl, 0, 3);
            MainLayoutPanel.Controls.Add(BillInstructionsPanel, 0, 4);
            MainLayoutPanel.Controls.Add(BillResultsCtl, 0, 5);
            MainLayoutPanel.Controls.Add(DetailInstructionsPanel, 0, 6);
            MainLayoutPanel.Controls.Add(DetailResultsCtl, 0, 7);
            MainLayoutPanel.Dock = DockStyle.Fill;
            MainLayoutPanel.Location = new Point(3, 3);
            MainLayoutPanel.Name = "MainLayoutPanel";
            MainLayoutPanel.RowCount = 8;
            for (int rowIx = 0; rowIx < 8; ++rowIx)
                MainLayoutPanel.RowStyles.Add(new RowStyle());
            MainLayoutPanel.Size = new Size(820, 547);
            MainLayoutPanel.TabIndex = 5;

            // FilterGroupBox
            FilterGroupBox.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            FilterGroupBox.Cursor = Cursors.Hand;
            FilterGroupBox.Location = new Point(3, 3);
            FilterGroupBox.Margin = new Padding(3, 3, 3, 0);
            FilterGroupBox.MinimumSize = new Size(50, 10);
            FilterGroupBox.Name = "FilterGroupBox";
            FilterGroupBox.Padding = new Padding(3, 5, 3, 5);
            FilterGroupBox.Size = new Size(814, 26);
            FilterGroupBox.TabIndex = 0;
            FilterGroupBox.TabStop = false;
            FilterGroupBox.Text = "Selected Filters and Options";

            // GroupingGroupBox
            GroupingGroupBox.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            GroupingGroupBox.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            GroupingGroupBox.Controls.Add(GroupLinkPanel);
            GroupingGroupBox.Location = new Point(3, 32);
            GroupingGroupBox.Margin = new Padding(3, 3, 3, 0);
            GroupingGroupBox.MinimumSize = new Size(50, 10);
            GroupingGroupBox.Name = "GroupingGroupBox";
            GroupingGroupBox.Padding = new Padding(3, 5, 3, 5);
            GroupingGroupBox.Size = new Size(814, 44);
            GroupingGroupBox.TabIndex = 9;
            GroupingGroupBox.TabStop = false;
            GroupingGroupBox.Text = "Selected Groupings";

            // GroupLinkPanel
            GroupLinkPanel.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            GroupLinkPanel.Location = new Point(3, 18);
            GroupLinkPanel.Name = "GroupLinkPanel";
            GroupLinkPanel.Size = new Size(808, 21);
            GroupLinkPanel.TabIndex = 0;

            // GroupInstructionsPanel
            GroupInstructionsPanel.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            GroupInstructionsPanel.AutoSize = true;
            GroupInstructionsPanel.ColumnCount = 3;
            GroupInstructionsPanel.ColumnStyles.Add(new ColumnStyle());
            GroupInstructionsPanel.ColumnStyles.Add(new ColumnStyle());
            GroupInstructionsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            GroupInstructionsPanel.Controls.Add(SkipLevelCtl, 1, 0);
            GroupInstructionsPanel.Controls.Add(label1, 0, 0);
            GroupInstructionsPanel.Controls.Add(GroupExportCtl, 2, 0);
            GroupInstructionsPanel.Location = new Point(3, 79);
            GroupInstructionsPanel.Name = "GroupInstructionsPanel";
            GroupInstructionsPanel.RowCount = 1;
            GroupInstructionsPanel.RowStyles.Add(new RowStyle());
            GroupInstructionsPanel.Size = new Size(814, 13);
            GroupInstructionsPanel.TabIndex = 14;
            GroupInstructionsPanel.Visible = false;

            // SkipLevelCtl
            SkipLevelCtl.Anchor = AnchorStyles.Left;
            SkipLevelCtl.AutoSize = true;
            SkipLevelCtl.LinkBehavior = LinkBehavior.AlwaysUnderline;
            SkipLevelCtl.Location = new Point(250, 0);
            SkipLevelCtl.Margin = new Padding(0);
            SkipLevelCtl.Name = "SkipLevelCtl";
            SkipLevelCtl.Size = new Size(73, 13);
            SkipLevelCtl.TabIndex = 1;
            SkipLevelCtl.TabStop = true;
            SkipLevelCtl.Text = "skip this level.";

            // label1
            label1.Anchor = AnchorStyles.Left;
            label1.AutoSize = true;
            label1.Location = new Point(3, 0);
            label1.Margin = new Padding(3, 0, 0, 0);
            label1.Name = "label1";
            label1.Size = new Size(247, 13);
            label1.TabIndex = 0;
            label1.Text = "Double-click a row to drill-down to the next level, or";
            label1.TextAlign = ContentAlignment.MiddleRight;
            label1.UseMnemonic = false;

            // GroupExportCtl
            GroupExportCtl.Anchor = AnchorStyles.Right;
            GroupExportCtl.AutoSize = true;
            GroupExportCtl.Location = new Point(765, 0);
            GroupExportCtl.Name = "GroupExportCtl";
            GroupExportCtl.Size = new Size(46, 13);
            GroupExportCtl.TabIndex = 2;
            GroupExportCtl.TabStop = true;
            GroupExportCtl.Text = "Export...";

            // GroupListCtl
            GroupListCtl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            GroupListCtl.AutoArrange = false;
            GroupListCtl.Columns.AddRange(new ColumnHeader[] { columnHeader1, columnHeader2, columnHeader3, columnHeader4, columnHeader5, columnHeader6, columnHeader7 });
            GroupListCtl.FullRowSelect = true;
            GroupListCtl.GridLines = true;
            GroupListCtl.HideSelection = false;
            GroupListCtl.Location = new Point(3, 98);
            GroupListCtl.MultiSelect = false;
            GroupListCtl.Name = "GroupListCtl";
            GroupListCtl.Size = new Size(814, 131);
            GroupListCtl.TabIndex = 0;
            GroupListCtl.UseCompatibleStateImageBehavior = false;
            GroupListCtl.View = View.Details;
            GroupListCtl.Visible = false;

            // Column headers
            columnHeader1.Text = "Provider";
            columnHeader1.Width = 150;
            columnHeader2.Text = "0-30";
            columnHeader2.TextAlign = HorizontalAlignment.Right;
            columnHeader2.Width = 100;
            columnHeader3.Text = "31-60";
            columnHeader3.TextAlign = HorizontalAlignment.Right;
            columnHeader3.Width = 100;
            columnHeader4.Text = "61-90";
            columnHeader4.TextAlign = HorizontalAlignment.Right;
            columnHeader4.Width = 100;
            columnHeader5.Text = "90-120";
            columnHeader5.TextAlign = HorizontalAlignment.Right;
            columnHeader5.Width = 100;
            columnHeader6.Text = ">120";
            columnHeader6.TextAlign = HorizontalAlignment.Right;
            columnHeader6.Width = 100;
            columnHeader7.Text = "Balance";
            columnHeader7.TextAlign = HorizontalAlignment.Right;
            columnHeader7.Width = 100;

            // BillInstructionsPanel
            BillInstructionsPanel.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            BillInstructionsPanel.AutoSize = true;
            BillInstructionsPanel.ColumnCount = 4;
            BillInstructionsPanel.ColumnStyles.Add(new ColumnStyle());
            BillInstructionsPanel.ColumnStyles.Add(new ColumnStyle());
            BillInstructionsPanel.ColumnStyles.Add(new ColumnStyle());
            BillInstructionsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            BillInstructionsPanel.Controls.Add(BillClearAllCtl, 2, 0);
            BillInstructionsPanel.Controls.Add(BillSelectAllCtl, 1, 0);
            BillInstructionsPanel.Controls.Add(LoadDetailsCtl, 0, 0);
            BillInstructionsPanel.Controls.Add(BillExportCtl, 3, 0);
            BillInstructionsPanel.Location = new Point(3, 235);
            BillInstructionsPanel.Name = "BillInstructionsPanel";
            BillInstructionsPanel.RowCount = 1;
            BillInstructionsPanel.RowStyles.Add(new RowStyle());
            BillInstructionsPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 13F));
            BillInstructionsPanel.Size = new Size(814, 13);
            BillInstructionsPanel.TabIndex = 15;
            BillInstructionsPanel.Visible = false;

            // BillClearAllCtl
            BillClearAllCtl.AutoSize = true;
            BillClearAllCtl.LinkBehavior = LinkBehavior.AlwaysUnderline;
            BillClearAllCtl.Location = new Point(236, 0);
            BillClearAllCtl.Name = "BillClearAllCtl";
            BillClearAllCtl.Size = new Size(44, 13);
            BillClearAllCtl.TabIndex = 2;
            BillClearAllCtl.TabStop = true;
            BillClearAllCtl.Text = "Clear all";

            // BillSelectAllCtl
            BillSelectAllCtl.AutoSize = true;
            BillSelectAllCtl.LinkBehavior = LinkBehavior.AlwaysUnderline;
            BillSelectAllCtl.Location = new Point(180, 0);
            BillSelectAllCtl.Name = "BillSelectAllCtl";
            BillSelectAllCtl.Size = new Size(50, 13);
            BillSelectAllCtl.TabIndex = 1;
            BillSelectAllCtl.TabStop = true;
            BillSelectAllCtl.Text = "Select all";

            // LoadDetailsCtl
            LoadDetailsCtl.AutoSize = true;
            LoadDetailsCtl.LinkBehavior = LinkBehavior.AlwaysUnderline;
            LoadDetailsCtl.Location = new Point(3, 0);
            LoadDetailsCtl.Name = "LoadDetailsCtl";
            LoadDetailsCtl.Size = new Size(171, 13);
            LoadDetailsCtl.TabIndex = 0;
            LoadDetailsCtl.TabStop = true;
            LoadDetailsCtl.Text = "<Show details of selected billings.>";

            // BillExportCtl
            BillExportCtl.Anchor = AnchorStyles.Right;
            BillExportCtl.AutoSize = true;
            BillExportCtl.Location = new Point(765, 0);
            BillExportCtl.Name = "BillExportCtl";
            BillExportCtl.Size = new Size(46, 13);
            BillExportCtl.TabIndex = 3;
            BillExportCtl.TabStop = true;
            BillExportCtl.Text = "Export...";

            // BillResultsCtl
            BillResultsCtl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            BillResultsCtl.CheckBoxes = true;
            BillResultsCtl.FullRowSelect = true;
            BillResultsCtl.GridLines = true;
            BillResultsCtl.HideSelection = false;
            BillResultsCtl.Location = new Point(3, 254);
            BillResultsCtl.Name = "BillResultsCtl";
            BillResultsCtl.Size = new Size(814, 131);
            BillResultsCtl.TabIndex = 1;
            BillResultsCtl.UseCompatibleStateImageBehavior = false;
            BillResultsCtl.View = View.Details;
            BillResultsCtl.Visible = false;

            // DetailInstructionsPanel
            DetailInstructionsPanel.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            DetailInstructionsPanel.AutoSize = true;
            DetailInstructionsPanel.Controls.Add(ItemSelectAllCtl);
            DetailInstructionsPanel.Controls.Add(ItemClearAllCtl);
            DetailInstructionsPanel.Location = new Point(3, 391);
            DetailInstructionsPanel.Name = "DetailInstructionsPanel";
            DetailInstructionsPanel.Size = new Size(814, 13);
            DetailInstructionsPanel.TabIndex = 13;
            DetailInstructionsPanel.Visible = false;

            // ItemSelectAllCtl
            ItemSelectAllCtl.AutoSize = true;
            ItemSelectAllCtl.Location = new Point(3, 0);
            ItemSelectAllCtl.Name = "ItemSelectAllCtl";
            ItemSelectAllCtl.Size = new Size(50, 13);
            ItemSelectAllCtl.TabIndex = 0;
            ItemSelectAllCtl.TabStop = true;
            ItemSelectAllCtl.Text = "Select all";

            // ItemClearAllCtl
            ItemClearAllCtl.AutoSize = true;
            ItemClearAllCtl.Location = new Point(59, 0);
            ItemClearAllCtl.Name = "ItemClearAllCtl";
            ItemClearAllCtl.Size = new Size(44, 13);
            ItemClearAllCtl.TabIndex = 1;
            ItemClearAllCtl.TabStop = true;
            ItemClearAllCtl.Text = "Clear all";

            // DetailResultsCtl
            DetailResultsCtl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            DetailResultsCtl.CheckBoxes = true;
            DetailResultsCtl.FullRowSelect = true;
            DetailResultsCtl.GridLines = true;
            DetailResultsCtl.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            DetailResultsCtl.HideSelection = false;
            DetailResultsCtl.Location = new Point(3, 410);
            DetailResultsCtl.MultiSelect = false;
            DetailResultsCtl.Name = "DetailResultsCtl";
            DetailResultsCtl.Size = new Size(814, 134);
            DetailResultsCtl.TabIndex = 2;
            DetailResultsCtl.UseCompatibleStateImageBehavior = false;
            DetailResultsCtl.View = View.Details;
            DetailResultsCtl.Visible = false;

            // MainView
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(826, 553);
            Controls.Add(MainLayoutPanel);
            Name = "MainView";
            Padding = new Padding(3);
            StartPosition = FormStartPosition.CenterParent;
            Text = "A/R Tracking";
            MainLayoutPanel.ResumeLayout(false);
            MainLayoutPanel.PerformLayout();
            GroupingGroupBox.ResumeLayout(false);
            GroupInstructionsPanel.ResumeLayout(false);
            GroupInstructionsPanel.PerformLayout();
            BillInstructionsPanel.ResumeLayout(false);
            BillInstructionsPanel.PerformLayout();
            DetailInstructionsPanel.ResumeLayout(false);
            DetailInstructionsPanel.PerformLayout();
            ResumeLayout(false);
        }

        /// <summary>
        /// How much a load rebuilds: Full clears, re-adds and sizes the columns; Sort keeps the
        /// columns and their widths; Refresh keeps the columns, and the group and billing lists
        /// resize their widths.
        /// </summary>
        enum LoadReason
        {
            Full,
            Sort,
            Refresh
        }
    }
}
