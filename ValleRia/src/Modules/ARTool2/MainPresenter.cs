/*
 * Drives the A/R aging window. It reads the aging bucket limits and the user's saved filter
 * options, then fills a per-user work table through a stored procedure. Next it loads a chain of
 * result lists (provider, insurance or responsible party, patient, then billings and details),
 * where each drilled selection narrows the next list. Drill selections become temporary tables on
 * the loading connection, and these feed an IN clause against the work table. Long queries run on
 * the thread pool and register their statement with StmtCanceler so that closing the view can
 * cancel them; a false result from the async loaders means the run was cancelled. Context menu
 * handlers act on the billings covered by the checked rows and then re-query the affected lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Win32;
using Welnenix.DataAccessLayer;
using Welnenix;
using Welnenix.Legacy;
using Welnenix.Platform;

namespace ValleRia.Modules.ARTool2
{
    using ContextHandler = System.Func<ResultList, int, int[], System.Collections.Generic.List<int>, System.Threading.Tasks.Task<bool>>;

    /// <summary>
    /// At most one presenter exists at a time: Launch creates it and ViewClosing clears it. User,
    /// BucketLabels and Instance are static, so they outlive the window; all other state belongs to
    /// the open instance.
    /// </summary>
    public class MainPresenter : Presenter
    {
        // Keeps track of the one statement currently running in the background so it can be cancelled.
        #region Inner Classes
        public class StmtCanceler : IDisposable
        {
            /// <summary>
            /// Static, so the one-running-statement rule holds across every thread and instance.
            /// Every write to these fields happens under the lock on the type object.
            /// </summary>
            private static DbStmt RunningStmt = null;
            /// <summary>
            /// Set to true only by Cancel. The constructor and Dispose reset it to false, so it
            /// only reports a cancel of the statement that is still registered.
            /// </summary>
            private static Boolean Canceled = false;

            /// <summary>
            /// Registers s as the running statement. A second registration while one is still held
            /// throws InvalidOperationException, so two background loads cannot overlap. Callers
            /// hold the registration in a using block so that Dispose releases it even when the
            /// query throws.
            /// </summary>
            public StmtCanceler(DbStmt s)
            {
                lock (typeof(StmtCanceler))
                {
                    if (RunningStmt != null)
                        throw new InvalidOperationException("StmtCanceler - Statement already set");
                    RunningStmt = s;
                    Canceled = false;
                }
            }

            /// <summary>
            /// Releases the registration and clears the cancel flag. Callers must read WasCanceled
            /// before this runs, which is why the loaders check it in a catch block nested inside
            /// the using.
            /// </summary>
            public void Dispose()
            {
                lock(typeof(StmtCanceler))
                {
                    RunningStmt = null;
                    Canceled = false;
                }
            }

            /// <summary>
            /// Cancels the registered statement and records that a cancel happened. With nothing
            /// registered it does nothing and leaves the flag alone. Clearing RunningStmt here
            /// means the later Dispose for the same statement only resets state.
            /// </summary>
            public static void Cancel()
            {
                lock (typeof(StmtCanceler))
                {
                    if (RunningStmt != null)
                    {
                        RunningStmt.Cancel();
                        RunningStmt = null;
                        Canceled = true;
                    }
                }
            }

            /// <summary>
            /// Reads the flag without taking the lock; the loaders call it from their catch block
            /// to tell a cancel from a real failure.
            /// </summary>
            public static Boolean WasCanceled()
            {
                return Canceled;
            }
        }
        #endregion

        /// <summary>
        /// The presenter drives the view through these members plus the inherited IView ones used
        /// below (SetBusy, Focus, Close).
        /// </summary>
        internal interface IMainView : IView
        {
            void LoadScreen();
            void RefreshList(ResultList r);
            IntPtr GetHandle();
        }

        /// <summary>
        /// The open presenter, or null when no window is open. Launch uses it to refocus instead of
        /// opening a second window, and ViewClosing resets it.
        /// </summary>
        private static MainPresenter Instance = null;
        internal const string ObjectStorageClass = "ARTool2";
        /// <summary>
        /// With LastFilterDataKey and the user code, this names where the last applied filter
        /// options are saved and loaded as JSON.
        /// </summary>
        internal const string OptionStorageClass = "ARTool2.OptionModel";
        internal const string LastFilterDataKey = "LastFilter";
        internal const string UserFilterNamePrefix = "custom:";

        // The display strings for each aging bucket (set by main dialog)
        internal static string[] BucketLabels = new string[5];

        // The current user code
        internal static string User;
        
        // List of filter options currently in effect, for display on main dialog.
        internal List<string> FilterText = new List<string>();

        // The results from running the query
        internal List<ResultList> ResultGroups = new List<ResultList>();
        /// <summary>
        /// Starting values only. MakeResultLists replaces both lists, and it builds the billing
        /// list from Options.InsuranceAging rather than this fixed true.
        /// </summary>
        internal BillingResultList BillingResults = new BillingResultList(true);
        internal DetailResultList DetailResults = new DetailResultList();

        // The currently selected options in the Filters dialog
        OptionModel Options = new OptionModel();

        #region Constructor
        /// <summary>
        /// Private, so Launch is the only way to create the presenter.
        /// </summary>
        MainPresenter()
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Casts the base view, so the view shown by ViewFactory must implement IMainView or every
        /// access throws InvalidCastException.
        /// </summary>
        IMainView View
        {
            get { return (IMainView)base.View; }
        }
        #endregion

        #region Static Methods
        /// <summary>
        /// Opens the window once. A second call while it is open only focuses the existing view.
        /// </summary>
        public static void Launch()
        {
            if (Instance != null)
            {
                Instance.View.Focus();
                return;
            }
            Instance = new MainPresenter();
            ViewFactory.Show<MainPresenter>(Instance);
        }
        #endregion

        #region FIRST TIME PAINTING - called in the model within the view thread
        /// <summary>
        /// The order matters. User must be known before the options are loaded, because they are
        /// stored per user code. The bucket labels must exist before MakeResultLists hands them to
        /// the lists. The lists must exist before LoadScreen shows them.
        /// </summary>
        internal override async Task OnViewCreatedAsync()
        {
            User = CallIntoLegacyWelnenix.GetOpenedUserCode();

            LoadBucketLabels();

            // A null result means nothing was saved for this user, so default options are used.
            string json = PelvoNor.ObjectStorage.Load(OptionStorageClass, LastFilterDataKey, User);
            Options = (json == null) ? new OptionModel() : OptionModel.Deserialize(json);
            // Fills FilterText in place with the summary lines shown on the main dialog.
            Options.GetFilterText(FilterText);

            // Built here so the first LoadScreen has lists to show. RunQueryAsync builds them
            // again once the work table is filled.
            MakeResultLists();

            View.LoadScreen();

            // An exception from the query propagates out of the view-created callback; a cancelled
            // query just returns false here.
            await RunQueryAsync();
        }

        /// <summary>
        /// Reads the four bucket limits from practice settings, then builds the five bucket labels
        /// and the matching start-bucket choices for the filter dialog.
        /// </summary>
        private void LoadBucketLabels()
        {
            using (new ScopeExit(() => View.SetBusy(true), () => View.SetBusy(false)))
            {
                using (WelnenixCon con = new WelnenixCon())
                using (DbStmt s = con.NewStmt())
                {
                    // The four setting IDs map in order onto settings[0] to settings[3], which
                    // become the bucket boundaries below.
                    s.AddPar("p1", 3);
                    s.AddPar("p2", 4);
                    s.AddPar("p3", 5);
                    s.AddPar("p4", 6);
                    int[] settings = new int[4];
                    if (s.Open("select [Setting ID], [Value] from [Practice Setting] " +
                               "where [Setting ID] in (@p1, @p2, @p3, @p4)"))
                    {
                        while (s.Read())
                        {
                            int settingId = s.I("Setting ID");
                            int val;
                            // A value that does not parse leaves val at 0, and a setting with no
                            // row keeps its 0 from the new array, so that boundary becomes 0.
                            int.TryParse(s.S("Value"), out val);
                            if (settingId == 3)
                                settings[0] = val;
                            else if (settingId == 4)
                                settings[1] = val;
                            else if (settingId == 5)
                                settings[2] = val;
                            else if (settingId == 6)
                                settings[3] = val;
                        }
                    }
                    else
                    {
                        // Used only when Open returns false; an open that returns no rows keeps
                        // the zeros instead.
                        settings[0] = 30; settings[1] = 60; settings[2] = 90; settings[3] = 120;
                    }
                    // With limits 30, 60, 90 and 120 the labels become "0-30", "31-60", "61-90",
                    // "91-120" and "> 120". Each bucket starts one day past the previous limit.
                    BucketLabels[0] = String.Format("{0}-{1}", 0, settings[0]);
                    BucketLabels[1] = String.Format("{0}-{1}", settings[0] + 1, settings[1]);
                    BucketLabels[2] = String.Format("{0}-{1}", settings[1] + 1, settings[2]);
                    BucketLabels[3] = String.Format("{0}-{1}", settings[2] + 1, settings[3]);
                    BucketLabels[4] = String.Format("> {0}", settings[3]);

                    // With limits 30, 60, 90 and 120 this gives "All", "31 days and older" and so
                    // on up to "121 days and older". Index 0 means no minimum bucket.
                    OptionModel.StartBuckets = new[] {
                            "All", 
                            (settings[0]+1).ToString() + " days and older", 
                            (settings[1]+1).ToString() + " days and older", 
                            (settings[2]+1).ToString() + " days and older", 
                            (settings[3]+1).ToString() + " days and older"
                        };
                }
            }
        }
        #endregion

        #region Query Execution
        // Returns true if the query began executing.  False otherwise.
        async Task<bool> RunQueryAsync()
        {
            // Returns false when the work table build or the first load was cancelled; the busy
            // state is cleared either way by ScopeExit.
            using (new ScopeExit(() => View.SetBusy(true), () => View.SetBusy(false)))
            {
                // Builds the work table and runs the aging stored procedure; every list below
                // reads from that table.
                if (!await BuildWorkTableAsync(true))
                    return false;
                // Rebuilt after the table is filled because Options, and so StartLevel and the
                // aging mode, may have changed. New lists also drop every drill selection.
                MakeResultLists();
                if (ResultGroups.Count > 0)
                {
                    // Load the first list immediately
                    if (!await LoadResultListAsync(ResultGroups[0], false))
                        return false;
                }
                else
                {
                    // A StartLevel above 2 leaves ResultGroups empty, so the billings list is the
                    // top level and loads unfiltered by any drill selection.
                    if (!await LoadResultListAsync(BillingResults, false))
                        return false;
                }
                View.LoadScreen();
                return true;
            }
        }

        /// <summary>
        /// Chooses the grouping levels from StartLevel and the aging mode. For example, StartLevel
        /// 1 in insurance aging gives two groups, insurance then patient; 0 gives three; 2 gives
        /// only patient; anything higher gives none.
        /// </summary>
        void MakeResultLists()
        {
            // Recreates billings and details with empty values, so any previous drill selections
            // on them are gone.
            BillingResults = new BillingResultList(Options.InsuranceAging);
            DetailResults = new DetailResultList();

            ResultGroups.Clear();
            if (Options.InsuranceAging)
            {
                if (Options.StartLevel <= 0)
                    ResultGroups.Add(new ProviderResultList(BucketLabels));
                if (Options.StartLevel <= 1)
                    ResultGroups.Add(new InsuranceResultList(BucketLabels));
                if (Options.StartLevel <= 2)
                    ResultGroups.Add(new PatientResultList(BucketLabels, Options));
            }
            else
            {
                if (Options.StartLevel <= 0)
                    ResultGroups.Add(new ProviderResultList(BucketLabels));
                if (Options.StartLevel <= 1)
                    ResultGroups.Add(new ResponsibleResultList(BucketLabels));
                if (Options.StartLevel <= 2)
                    ResultGroups.Add(new PatientResultList(BucketLabels, Options));
            }
        }

        /// <summary>
        /// Re-queries a list after a context action changed data, keeping its drilled rows through
        /// the saved keys. Billing and detail lists are refreshed together: a change to billings
        /// re-queries details too when they are loaded, and details are only requeried after
        /// billings.
        /// </summary>
        async Task<Boolean> RefreshResultsAsync(ResultList r)
        {
            using (new ScopeExit(() => View.SetBusy(true), () => View.SetBusy(false)))
            {
                if (r is BillingResultList)
                {
                    // Re-query the BillingResults list
                    if (! await LoadResultListAsync(BillingResults, true))
                        return false;
                    // If details is loaded, requery it as well
                    if (DetailResults.Values != null && ! await LoadResultListAsync(DetailResults, true))
                        return false;
                }
                else if (r is DetailResultList)
                {
                    // Re-query the BillingResults list
                    if (! await LoadResultListAsync(BillingResults, true))
                        return false;
                    // The detail query is filtered by the billing list's drilled rows, so billings
                    // are reloaded first so that those rows are current.
                    if (! await LoadResultListAsync(DetailResults, true))
                        return false;
                }
                else
                {
                    // A grouping list is reloaded alone; the lists below it keep their current
                    // values.
                    if (! await LoadResultListAsync(r, true))
                        return false;
                }
                // Only the list that was acted on is redrawn, even when details were requeried as
                // well.
                View.RefreshList(r);
                return true;
            }
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Cancels any running background statement so its loader returns false, and clears
        /// Instance so Launch can open a new window. Always returns true.
        /// </summary>
        internal bool ViewClosing()
        {
            StmtCanceler.Cancel();
            Instance = null;
            return true;
        }

        /// <summary>
        /// Declared async void, so this catch is the only place its exceptions are handled; any
        /// failure shows the error and closes the main view.
        /// </summary>
        internal async void OnSelectFiltersAsync()
        {
            try
            {
                FilterDlgPresenter p = new FilterDlgPresenter(Options);
                if (ViewFactory.ShowModal<FilterDlgPresenter>(p, View) == Welnenix.ViewFactory.ModalResult.OK)
                {
                    // Every list is cleared before the re-query, so old drill selections and
                    // values never mix with the new filter.
                    Options = p.Options;
                    DetailResults.ClearValues();
                    BillingResults.ClearValues();
                    foreach (ResultList r in ResultGroups)
                        r.ClearValues();

                    Options.GetFilterText(FilterText);
                    // A cancelled run returns early, so the new options are not saved as the
                    // user's last filter.
                    if (!await RunQueryAsync())
                        return;

                    // Saved only after a successful query, which keeps a filter that fails to run
                    // from being reloaded next time.
                    PelvoNor.ObjectStorage.Save(OptionStorageClass, LastFilterDataKey, User, User, Options.Serialize(), PelvoNor.ObjectStorage.SaveMode.Both);
                }
            }
            catch (Exception ex)
            {
                ViewFactory.ShowException(ex, true);
                View.Close();
            }
        }

        /// <summary>
        /// Sets the drill selection of one grouping level and loads the next level, or the billings
        /// after the last group. An itemIx of -1 stores an empty selection, and AddDrilledFilter
        /// then adds no filter for this level, so the next list shows every row.
        /// </summary>
        internal async Task OnGroupActivatedAsync(Int32 groupIx, Int32 itemIx)
        {
            ResultList r = ResultGroups[groupIx];
            if (itemIx == -1)
                r.DrilledIx = new Int32[]{};
            else
                r.DrilledIx = new Int32[]{itemIx};
            
            using (new ScopeExit(() => View.SetBusy(true), () => View.SetBusy(false)))
            {
                // The selection must be stored before this load, because GetDrilledFilters reads
                // DrilledIx while building the query.
                if (groupIx < ResultGroups.Count - 1)
                {
                    if (! await LoadResultListAsync(ResultGroups[groupIx+1], false))
                        return;
                }
                else
                {
                    if (!await LoadResultListAsync(BillingResults, false))
                        return;
                }
            }
            
            // Runs after the busy scope, and is skipped when the load was cancelled.
            View.LoadScreen();
        }

        /// <summary>
        /// Clears details, billings and every group below groupIx, while keeping the list at
        /// groupIx itself. For example, with three groups and groupIx 0, groups 2 and 1 are cleared
        /// and group 0 keeps its rows.
        /// </summary>
        internal void OnGroupResetSelection(int groupIx)
        {
            DetailResults.ClearValues();
            BillingResults.ClearValues();
            for (int i = ResultGroups.Count-1; i >= groupIx; i--)
                if (i != groupIx)
                    ResultGroups[i].ClearValues();
            View.LoadScreen();
        }

        /// <summary>
        /// Does nothing when the save dialog is cancelled; the writer is disposed when the using
        /// block ends.
        /// </summary>
        internal void OnGroupExport(int groupIx)
        {
            using (System.IO.StreamWriter w = GetExportStream())
            {
                if (w == null)
                    return;
                ExportResults(ResultGroups[groupIx], w);
            }
        }

        /// <summary>
        /// Exports billings and, when a billing selection has loaded details, appends the detail
        /// rows after a blank line in the same file.
        /// </summary>
        internal void OnBillingExport()
        {
            using (System.IO.StreamWriter w = GetExportStream())
            {
                if (w == null)
                    return;
                ExportResults(BillingResults, w);
                if (IsDrilled(BillingResults))
                {
                    w.WriteLine();
                    ExportResults(DetailResults, w);
                }
            }
        }

        /// <summary>
        /// Returns null when the dialog is cancelled. Otherwise it returns an open writer that the
        /// caller must dispose, and the file is overwritten, not appended. The folder is remembered
        /// only after the file opened.
        /// </summary>
        System.IO.StreamWriter GetExportStream()
        {
            string fileName = ViewFactory.SaveAsDlg("Export Results",
                                                    "CSV files (*.csv)|*.csv|Text files (*.txt)|*.txt|All files (*.*)|*.*",
                                                    GetExportPath(),
                                                    true,
                                                    View);
            if (fileName == null)
                return null;
            System.IO.StreamWriter strm = new System.IO.StreamWriter(fileName, false);
            SetExportPath(System.IO.Path.GetDirectoryName(fileName));
            return strm;
        }

        /// <summary>
        /// Writes a list as CSV: one heading line, then one line per row in Values, which includes
        /// the Totals row when there is one. Hidden columns are skipped in both.
        /// </summary>
        void ExportResults(ResultList r, System.IO.StreamWriter w)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            // Headings
            sb.Clear();
            foreach (FieldDef df in r.FieldDefs)
            {
                if (df.DataType == FieldType.Hidden)
                    continue;
                // Headings are always quoted, and the comma goes before each heading except the
                // first.
                sb.AppendFormat("{0}\"{1}\"", (sb.Length == 0 ? "" : ","), df.Heading);
            }
            w.WriteLine(sb.ToString());

            // Values
            foreach (List<Object> vals in r.Values)
            {
                sb.Clear();
                // The loop runs over FieldDefs only, so the key column that LoadResultListAsync
                // appends after the defined fields is never exported.
                for (int ix = 0; ix < r.FieldDefs.Count; ix++)
                {
                    FieldDef df = r.FieldDefs[ix];
                    if (df.DataType == FieldType.Hidden)
                        continue;
                    if (sb.Length > 0)
                        sb.Append(',');
                    string tVal = df.FormatVal(vals[ix]);
                    // Embedded quotes are doubled, so He said "hi" in a text column is written as
                    // "He said ""hi""".
                    tVal = tVal.Replace("\"", "\"\"");
                    if (df.DataType == FieldType.NumVal || df.DataType == FieldType.NumSum)
                        tVal = tVal.Replace("$", "").Replace(",", "");
                    // Text columns are always quoted. Any other value is quoted only if a comma is
                    // left in it, which can no longer happen for numbers after the line above.
                    bool quoted = df.DataType == FieldType.Text || tVal.Contains(',');
                    if (quoted)
                        sb.Append('"');
                    sb.Append(tVal);
                    if (quoted)
                        sb.Append('"');
                }
                w.WriteLine(sb.ToString());
            }
        }

        /// <summary>
        /// Reads the last export folder from the current user's registry key. A missing key or an
        /// empty value falls back to the user's documents folder.
        /// </summary>
        private string GetExportPath()
        {
            using (var key = Registry.CurrentUser.OpenSubKey(AppConstants.REGISTRY_NAME))
            {
                string path = (key == null) ? "" : key.GetValue("A/R Tracking Export Directory", "").ToString().Trim();
                if (String.IsNullOrEmpty(path))
                    path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                return path;
            }
        }

        /// <summary>
        /// Opens the key writable and does nothing if it does not exist, so the folder is stored
        /// only when the application key is already there.
        /// </summary>
        private void SetExportPath(String path)
        {
            using (var key = Registry.CurrentUser.OpenSubKey(AppConstants.REGISTRY_NAME, true))
            {
                if (key == null)
                    return;
                key.SetValue("A/R Tracking Export Directory", path);
            }
        }

        /// <summary>
        /// Stores every selected billing row as the drill selection and loads the details covering
        /// them. The view reloads only if the load was not cancelled.
        /// </summary>
        internal async void OnBillingsSelectedAsync(int[] selectedIx)
        {
            BillingResults.DrilledIx = selectedIx;
            using (new ScopeExit(() => View.SetBusy(true), () => View.SetBusy(false)))
            {
                if (!await LoadResultListAsync(DetailResults, false))
                    return;
            }
            View.LoadScreen();
        }

        /// <summary>
        /// Clearing details makes IsDrilled(BillingResults) false, so later queries no longer
        /// filter by the billing selection.
        /// </summary>
        internal void OnResetBillings()
        {
            DetailResults.ClearValues();
            View.LoadScreen();
        }

        /// <summary>
        /// Opens the charges and payments view for one billing row. It returns silently when the
        /// user lacks the payment right; the detail version below works the same way.
        /// </summary>
        internal void OnBillingActivated(int billIx)
        {
            // Check for protected C++ function of legacy CC&P
            if (!CallIntoLegacyWelnenix.ToolsSecurityIsUserAllowed(MfcUserSecurity.ACH_Payment))
                return;
            Int32 i = GetBillingFromResults(BillingResults, billIx);
            LegacyLaunch.ChargesPaymentsView(GetChartNoFromResults(BillingResults, billIx), i);
        }

        internal void OnDetailActivated(int detIx)
        {
            // Check for protected C++ function of legacy CC&P
            if (!CallIntoLegacyWelnenix.ToolsSecurityIsUserAllowed(MfcUserSecurity.ACH_Payment))
                return;
            Int32 i = GetBillingFromResults(DetailResults, detIx);
            LegacyLaunch.ChargesPaymentsView(GetChartNoFromResults(DetailResults, detIx), i);
        }

        /// <summary>
        /// The column index comes from the typed list: patient lists use their own index, billing
        /// and detail rows use the presenter's lists' indexes. Any other list type throws
        /// NotImplementedException.
        /// </summary>
        private string GetChartNoFromResults(ResultList results, int index)
        {
            if (results is PatientResultList)
                return (String)results.Values[index][((PatientResultList)results).ChartNoFieldIx];
            else if (results is BillingResultList)
                return (String)results.Values[index][BillingResults.ChartNoFieldIx];
            else if (results is DetailResultList)
                return (String)results.Values[index][DetailResults.ChartNoFieldIx];
            else
                throw new NotImplementedException(String.Format("MainPresenter:GetChartNoFromResults - Unhandled type '{0}'", results.GetType().Name));
        }

        /// <summary>
        /// Only insurance lists carry an insurance code column; any other type throws.
        /// </summary>
        private string GetInsuranceCodeFromResults(ResultList results, int index)
        {
            if (results is InsuranceResultList)
                return (string)results.Values[index][((InsuranceResultList)results).InsCodeFieldIx];
            else
                throw new NotImplementedException(String.Format("MainPresenter:GetInsuranceCodeFromResults - Unhandled type '{0}'", results.GetType().Name));
        }

        /// <summary>
        /// Reads the row from the presenter's own billing or detail list, not from the results
        /// argument, which only picks which list to use.
        /// </summary>
        private int GetBillingFromResults(ResultList results, int index)
        {
            if (results is BillingResultList)
                return (Int32)BillingResults.Values[index][BillingResults.BillingNoFieldIx];
            else if (results is DetailResultList)
                return (Int32)DetailResults.Values[index][DetailResults.BillingNoFieldIx];
            else
                throw new NotImplementedException(String.Format("MainPresenter:GetBillingFromResults - Unhandled type '{0}'", results.GetType().Name));
        }

        /// <summary>
        /// A list counts as drilled when the level below it has values. For the last group that
        /// level is the billings, and for billings it is the details. For example, with three
        /// groups, IsDrilled(ResultGroups[2]) is true once BillingResults.Values is set. Any other
        /// list, including details, is never drilled.
        /// </summary>
        internal bool IsDrilled(ResultList r)
        {
            int ix = ResultGroups.IndexOf(r);
            if (ix != -1)
                return (ix == ResultGroups.Count-1 ? BillingResults : ResultGroups[ix+1]).Values != null;
            else if (r == BillingResults)
                return DetailResults.Values != null;
            else
                return false;
        }

        /// <summary>
        /// Builds the context menu for a list. It checks six security rights, then queries the
        /// billings covered by the checked rows. Each entry gets that billing list and a handler,
        /// and the handler is null when the matching right is missing.
        /// </summary>
        internal List<MainView.ContextMenuEnt> GetContextMenuItems(ResultList results, int focusedIndex, int[] checkedIndex)
        {
            Boolean tAssignSec =      CallIntoLegacyWelnenix.ToolsSecurityIsUserAllowed(MfcUserSecurity.CollectionsEditProvAssignTaskDue);
            Boolean tOpenBillingSec = CallIntoLegacyWelnenix.ToolsSecurityIsUserAllowed(MfcUserSecurity.ACH_Payment);
            Boolean tOpenInsSec =     CallIntoLegacyWelnenix.ToolsSecurityIsUserAllowed(MfcUserSecurity.InsMgmtFinancial);
            Boolean tCollNoteSec =    CallIntoLegacyWelnenix.ToolsSecurityIsUserAllowed(MfcUserSecurity.AddCollectionNote);
            Boolean tMgmPatientSec =  CallIntoLegacyWelnenix.ToolsSecurityIsUserAllowed(MfcUserSecurity.PatMgmtAccounting);
            Boolean tBillflash =      CallIntoLegacyWelnenix.ToolsSecurityIsUserAllowed(MfcUserSecurity.BillFlashRead);
            // Gather list of IDs checked for this item
            List<int> billings = GetCoveredBillings(results, checkedIndex);
            // Build context menu messages
            String suffix = "\t(" + billings.Count.ToString() + " billing" + (billings.Count == 1 ? ")" : "s)");
            // The suffix shows the covered count, so one billing gives a tab plus "(1 billing)"
            // and three give "(3 billings)".
            String ctMmAddNote =     "Add A/R Note" + suffix;
            String ctMmAssign =      "Assign Agent and Task" + suffix;
            String ctMmChange =      "Change Agent, Task or Due Date" + suffix;
            String ctMmRemove =      "Remove Task" + suffix;
            String ctMmReBillIns =   "Rebill Insurance" + suffix;
            String ctMmEview =       "eView";
            String ctMmStmts =       "Add Patients to Statement Print Queue" + suffix;
            String ctMmLtrs =        "Add Patients to Collection Letter Print Queue" + suffix;
            String ctMmCollDtls =    "A/R Tracking Details";
            String ctMmOpenBilling = "Open Billing";
            String ctMmOpenInsur =   "Open Insurance";
            String ctMmOpenPatient = "Open Patient";
            String ctMmChgBillColl = "Change Billing A/R Status" + suffix;
            String ctMmChgPatColl =  "Change Patient A/R Status" + suffix;

            // Change, remove and status entries always get a handler, whatever the rights. A list
            // of any type not handled below yields null instead of a menu.
            List<MainView.ContextMenuEnt> ret = new List<MainView.ContextMenuEnt>();
            if (results is ProviderResultList)
            { 
                ret.Add(new MainView.ContextMenuEnt(ctMmAddNote, tCollNoteSec? new ContextHandler(OnContextAddCollectionNote) : null, billings));
                ret.Add(new MainView.ContextMenuEnt(ctMmAssign, tAssignSec? new ContextHandler(OnContextAssign) : null, billings));
                ret.Add(new MainView.ContextMenuEnt(ctMmChange, OnContextReassign, billings));
                ret.Add(new MainView.ContextMenuEnt(ctMmRemove, OnContextRemoveTask, billings));
                ret.Add(new MainView.ContextMenuEnt(ctMmChgBillColl, OnContextChangeBillingCollStatus, billings));
                ret.Add(new MainView.ContextMenuEnt(ctMmChgPatColl, OnContextChangePatientCollStatus, billings));
                // Insurance aging offers rebilling; patient aging offers the statement and
                // collection letter queues instead. The insurance group offers only rebilling
                // because it exists only in insurance aging.
                if (Options.InsuranceAging)
                    ret.Add(new MainView.ContextMenuEnt(ctMmReBillIns, OnContextRebillInsurance, billings));
                else
                {
                    ret.Add(new MainView.ContextMenuEnt(ctMmStmts, OnContextSendStatement, billings));
                    ret.Add(new MainView.ContextMenuEnt(ctMmLtrs, OnContextCollectionLetter, billings));
                }
            }
            else if (results is InsuranceResultList)
            {
                ret.Add(new MainView.ContextMenuEnt(ctMmOpenInsur, tOpenInsSec? new ContextHandler(OnContextOpenInsurance) : null, billings));
                ret.Add(new MainView.ContextMenuEnt(ctMmAddNote, tCollNoteSec? new ContextHandler(OnContextAddCollectionNote) : null, billings));
                ret.Add(new MainView.ContextMenuEnt(ctMmAssign, tAssignSec? new ContextHandler(OnContextAssign) : null, billings));
                ret.Add(new MainView.ContextMenuEnt(ctMmChange, OnContextReassign, billings));
                ret.Add(new MainView.ContextMenuEnt(ctMmRemove, OnContextRemoveTask, billings));
                ret.Add(new MainView.ContextMenuEnt(ctMmChgBillColl, OnContextChangeBillingCollStatus, billings));
                ret.Add(new MainView.ContextMenuEnt(ctMmChgPatColl, OnContextChangePatientCollStatus, billings));
                ret.Add(new MainView.ContextMenuEnt(ctMmReBillIns, OnContextRebillInsurance, billings));
            }
            else if (results is ResponsibleResultList)
            {
                ret.Add(new MainView.ContextMenuEnt(ctMmAddNote, tCollNoteSec? new ContextHandler(OnContextAddCollectionNote) : null, billings));
                ret.Add(new MainView.ContextMenuEnt(ctMmAssign, tAssignSec? new ContextHandler(OnContextAssign) : null, billings));
                ret.Add(new MainView.ContextMenuEnt(ctMmChange, OnContextReassign, billings));
                ret.Add(new MainView.ContextMenuEnt(ctMmRemove, OnContextRemoveTask, billings));
                ret.Add(new MainView.ContextMenuEnt(ctMmChgBillColl, OnContextChangeBillingCollStatus, billings));
                ret.Add(new MainView.ContextMenuEnt(ctMmChgPatColl, OnContextChangePatientCollStatus, billings));
                ret.Add(new MainView.ContextMenuEnt(ctMmStmts, OnContextSendStatement, billings));
                ret.Add(new MainView.ContextMenuEnt(ctMmLtrs, OnContextCollectionLetter, billings));
            }
            else if (results is PatientResultList)
            {
                ret.Add(new MainView.ContextMenuEnt(ctMmOpenPatient, tMgmPatientSec? new ContextHandler(OnContextOpenPatient) : null, billings));
                ret.Add(new MainView.ContextMenuEnt(ctMmAddNote, tCollNoteSec? new ContextHandler(OnContextAddCollectionNote) : null, billings));
                ret.Add(new MainView.ContextMenuEnt(ctMmAssign, tAssignSec? new ContextHandler(OnContextAssign) : null, billings));
                ret.Add(new MainView.ContextMenuEnt(ctMmChange, OnContextReassign, billings));
                ret.Add(new MainView.ContextMenuEnt(ctMmRemove, OnContextRemoveTask, billings));
                ret.Add(new MainView.ContextMenuEnt(ctMmChgBillColl, OnContextChangeBillingCollStatus, billings));
                ret.Add(new MainView.ContextMenuEnt(ctMmChgPatColl, OnContextChangePatientCollStatus, billings));
                ret.Add(new MainView.ContextMenuEnt(ctMmEview, tBillflash? new ContextHandler(OnContextBillflash) : null, billings));
                if (Options.InsuranceAging)
                    ret.Add(new MainView.ContextMenuEnt(ctMmReBillIns, OnContextRebillInsurance, billings));
                else
                {
                    ret.Add(new MainView.ContextMenuEnt(ctMmStmts, OnContextSendStatement, billings));
                    ret.Add(new MainView.ContextMenuEnt(ctMmLtrs, OnContextCollectionLetter, billings));
                }
            }
            else if (results is BillingResultList)
            {
                ret.Add(new MainView.ContextMenuEnt(ctMmOpenBilling, tOpenBillingSec? new ContextHandler(OnContextOpenBilling) : null, billings));
                ret.Add(new MainView.ContextMenuEnt(ctMmCollDtls, OnContextCollectionDetails, billings));
                ret.Add(new MainView.ContextMenuEnt(ctMmAddNote, tCollNoteSec? new ContextHandler(OnContextAddCollectionNote) : null, billings));
                ret.Add(new MainView.ContextMenuEnt(ctMmAssign, tAssignSec? new ContextHandler(OnContextAssign) : null, billings));
                ret.Add(new MainView.ContextMenuEnt(ctMmChange, OnContextReassign, billings));
                ret.Add(new MainView.ContextMenuEnt(ctMmRemove, OnContextRemoveTask, billings));
                ret.Add(new MainView.ContextMenuEnt(ctMmChgBillColl, OnContextChangeBillingCollStatus, billings));
                ret.Add(new MainView.ContextMenuEnt(ctMmChgPatColl, OnContextChangePatientCollStatus, billings));
                ret.Add(new MainView.ContextMenuEnt(ctMmEview, tBillflash? new ContextHandler(OnContextBillflash) : null, billings));
                if (Options.InsuranceAging)
                    ret.Add(new MainView.ContextMenuEnt(ctMmReBillIns, OnContextRebillInsurance, billings));
                else
                {
                    ret.Add(new MainView.ContextMenuEnt(ctMmStmts, OnContextSendStatement, billings));
                    ret.Add(new MainView.ContextMenuEnt(ctMmLtrs, OnContextCollectionLetter, billings));
                }
            }
            else if (results is DetailResultList)
            {
                ret.Add(new MainView.ContextMenuEnt(ctMmOpenBilling, tOpenBillingSec? new ContextHandler(OnContextOpenBilling) : null, billings));
                ret.Add(new MainView.ContextMenuEnt(ctMmCollDtls, OnContextCollectionDetails, billings));
                ret.Add(new MainView.ContextMenuEnt(ctMmAddNote, tCollNoteSec? new ContextHandler(OnContextAddCollectionNote) : null, billings));
                ret.Add(new MainView.ContextMenuEnt(ctMmAssign, tAssignSec? new ContextHandler(OnContextAssign) : null, billings));
                ret.Add(new MainView.ContextMenuEnt(ctMmChange, OnContextReassign, billings));
                ret.Add(new MainView.ContextMenuEnt(ctMmRemove, OnContextRemoveTask, billings));
                ret.Add(new MainView.ContextMenuEnt(ctMmChgBillColl, OnContextChangeBillingCollStatus, billings));
                ret.Add(new MainView.ContextMenuEnt(ctMmChgPatColl, OnContextChangePatientCollStatus, billings));
                ret.Add(new MainView.ContextMenuEnt(ctMmEview, tBillflash? new ContextHandler(OnContextBillflash) : null, billings));
                if (Options.InsuranceAging)
                    ret.Add(new MainView.ContextMenuEnt(ctMmReBillIns, OnContextRebillInsurance, billings));
                else
                {
                    ret.Add(new MainView.ContextMenuEnt(ctMmStmts, OnContextSendStatement, billings));
                    ret.Add(new MainView.ContextMenuEnt(ctMmLtrs, OnContextCollectionLetter, billings));
                }
            }
            else
                return null;
            return ret;
        }

        /// <summary>
        /// Nothing to do for zero billings; like every handler here it returns true unless a
        /// refresh was cancelled.
        /// </summary>
        async Task<Boolean> OnContextAddCollectionNote(ResultList results, int focusedIndex, int[] selectedIx, List<int> billings)
        {
            if (billings.Count > 0)
                LegacyLaunch.CollectionNotesViewAppend(billings);
            return true;
        }

        /// <summary>
        /// A null from the dialog means it was cancelled. Assignments are tagged 'I' for insurance
        /// aging and 'P' for patient aging, and the list is refreshed only when Assign reports a
        /// change.
        /// </summary>
        async Task<Boolean> OnContextAssign(ResultList results, int focusedIndex, int[] selectedIx, List<int> billings)
        {
            if (billings.Count == 0)
                return true;
            LegacyLaunch.AssignAgentParams p = LegacyLaunch.AssignAgentDlg(View.GetHandle(), "", false);
            if (p == null)
                return true;

            using (new ScopeExit(() => View.SetBusy(true), () => View.SetBusy(false)))
            {
                if (CollectionAssignmentModel.Assign(Options.InsuranceAging ? 'I' : 'P',
                                                     billings,
                                                     MainPresenter.User,
                                                     p.User,
                                                     p.Task,
                                                     p.DueDate))
                {
                    if (!await RefreshResultsAsync(results))
                        return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Same flow as OnContextAssign, except that the dialog is opened in change mode and the
        /// user is told when no billing had a task to change.
        /// </summary>
        async Task<Boolean> OnContextReassign (ResultList results, int focusedIndex, int[] selectedIx, List<int> billings)
        {
            if (billings.Count == 0)
                return true;
            LegacyLaunch.AssignAgentParams p = LegacyLaunch.AssignAgentDlg(View.GetHandle(), "", true);
            if (p == null)
                return true;

            bool refresh;
            using (new ScopeExit(() => View.SetBusy(true), () => View.SetBusy(false)))
            {
                refresh = CollectionAssignmentModel.Reassign(Options.InsuranceAging ? 'I' : 'P',
                                                             billings,
                                                             MainPresenter.User,
                                                             p.User,
                                                             p.Task,
                                                             p.DueDate);
                if (refresh)
                {
                    if (!await RefreshResultsAsync(results))
                        return false;
                }
            }
            // The message is shown only after the busy scope has closed.
            if (!refresh)
                ViewFactory.MessageBox("No Billings Re-assigned",
                                       "None of the selected billings had any assigned tasks to re-assign.",
                                       Welnenix.ViewFactory.MessageBoxType.Info);
            return true;
        }

        /// <summary>
        /// The confirmation is asked before the empty check, so it appears even when no billing is
        /// covered.
        /// </summary>
        async Task<Boolean> OnContextRemoveTask (ResultList results, int focusedIndex, int[] selectedIx, List<int> billings)
        {
            if (!ViewFactory.MessageBox("CONFIRM",
                                        "Remove open tasks from all selected billings?",
                                        Welnenix.ViewFactory.MessageBoxType.OkCancel))
                return true;
            if (billings.Count == 0)
                return true;
            bool refresh;
            using (new ScopeExit(() => View.SetBusy(true), () => View.SetBusy(false)))
            {
                refresh = CollectionAssignmentModel.RemoveTask(Options.InsuranceAging ? 'I' : 'P',
                                                               billings,
                                                               MainPresenter.User);
                if (refresh)
                {
                    if (!await RefreshResultsAsync(results))
                        return false;
                }
            }
            if (!refresh)
                ViewFactory.MessageBox("No Tasks Removed",
                                       "None of the selected billings had any assigned tasks to remove.",
                                       Welnenix.ViewFactory.MessageBoxType.Info);
            return true;
        }

        /// <summary>
        /// Applies the chosen status at billing level. There is no empty check and no refresh, so
        /// the list keeps showing the old status until it is re-queried.
        /// </summary>
        async Task<Boolean> OnContextChangeBillingCollStatus (ResultList results, int focusedIndex, int[] selectedIx, List<int> billings)
        {
            ChangeCollectionStatusDlgPresenter p = new ChangeCollectionStatusDlgPresenter() { Status = "" };
            if (ViewFactory.ShowModal<ChangeCollectionStatusDlgPresenter>(p, View) == Welnenix.ViewFactory.ModalResult.OK)
            {
                using (new ScopeExit(() => View.SetBusy(true), () => View.SetBusy(false)))
                {
                    BillingModel.ChangeCollectionStatus(billings,
                                                        MainPresenter.User,
                                                        p.Status,
                                                        BillingModel.CollectionStatusLevel.Billing);
                }
            }
            return true;
        }

        /// <summary>
        /// Same as the billing-level handler, but the status is applied at patient level.
        /// </summary>
        async Task<Boolean> OnContextChangePatientCollStatus (ResultList results, int focusedIndex, int[] selectedIx, List<int> billings)
        {
            ChangeCollectionStatusDlgPresenter p = new ChangeCollectionStatusDlgPresenter() { Status = "" };
            if (ViewFactory.ShowModal<ChangeCollectionStatusDlgPresenter>(p, View) == Welnenix.ViewFactory.ModalResult.OK)
            {
                using (new ScopeExit(() => View.SetBusy(true), () => View.SetBusy(false)))
                {
                    BillingModel.ChangeCollectionStatus(billings,
                                                        MainPresenter.User,
                                                        p.Status,
                                                        BillingModel.CollectionStatusLevel.Patient);
                }
            }
            return true;
        }

        /// <summary>
        /// Uses the focused row only, not the checked rows; it throws for anything but an insurance
        /// list.
        /// </summary>
        async Task<Boolean> OnContextOpenInsurance(ResultList results, int focusedIndex, int[] selectedIx_unused, List<int> billings_unused)
        {
            LegacyLaunch.InsuranceView(GetInsuranceCodeFromResults(results, focusedIndex));
            return true;
        }
        
        /// <summary>
        /// Uses the focused row; only patient, billing and detail lists have a chart number, and
        /// other types throw.
        /// </summary>
        async Task<Boolean> OnContextOpenPatient(ResultList results, int focusedIndex, int[] selectedIx_unused, List<int> billings_unused)
        {
            LegacyLaunch.PatientView(GetChartNoFromResults(results, focusedIndex));
            return true;
        }
        
        /// <summary>
        /// Routes to the activation handlers, which repeat the payment security check before
        /// opening the view.
        /// </summary>
        async Task<Boolean> OnContextOpenBilling(ResultList results, int focusedIndex, int[] selectedIx_unused, List<int> billings_unused)
        {
            if (results == BillingResults)
                OnBillingActivated(focusedIndex);
            else if (results == DetailResults)
                OnDetailActivated(focusedIndex);
            return true;
        }
        
        /// <summary>
        /// Reads the billing number of the focused row and opens its A/R tracking detail for the
        /// current aging mode; other list types throw.
        /// </summary>
        async Task<Boolean> OnContextCollectionDetails(ResultList results, int focusedIndex, int[] selectedIx_unused, List<int> billings_unused)
        {
            Int32 billingNo;
            if (results is BillingResultList)
                billingNo = (Int32)BillingResults.Values[focusedIndex][BillingResults.BillingNoFieldIx];
            else if (results is DetailResultList)
                billingNo = (Int32)DetailResults.Values[focusedIndex][DetailResults.BillingNoFieldIx];
            else
                throw new NotImplementedException("MainPresenter:OnContextCollectionDetails - programmer error");
            using (new ScopeExit(() => View.SetBusy(true), () => View.SetBusy(false)))
            {
                LegacyLaunch.CollectionDetailView(CollectionAssignmentModel.GetManagedCollectItem(MainPresenter.User, billingNo, Options.InsuranceAging ? 'I' : 'P'));
            }
            return true;
        }
        
        /// <summary>
        /// Asks for confirmation first. The list is refreshed when any billing was switched to bill
        /// insurance; otherwise the user is told that all of them already were.
        /// </summary>
        async Task<Boolean> OnContextRebillInsurance(ResultList results, int focusedIndex, int[] selectedIx, List<int> billings)
        {
            if (!ViewFactory.MessageBox("CONFIRM",
                                        "Re-bill insurance for all selected billings?",
                                        Welnenix.ViewFactory.MessageBoxType.OkCancel))
                return true;
            if (billings.Count == 0)
                return true;
            using (new ScopeExit(() => View.SetBusy(true), () => View.SetBusy(false)))
            {
                if (BillingModel.RebillInsurance(billings, MainPresenter.User))
                {
                    if (!await RefreshResultsAsync(results))
                        return false;
                }
                else
                {
                    ViewFactory.MessageBox("No Insurances Rebilled",
                                           "All of the selected billings were already set to bill the insurance.",
                                           Welnenix.ViewFactory.MessageBoxType.Info);
                }
            }
            return true;
        }
        
        /// <summary>
        /// Opens eView for the chart number of the focused row.
        /// </summary>
        async Task<Boolean> OnContextBillflash(ResultList results, int focusedIndex, int[] selectedIx_unused, List<int> billings_unused)
        {
            LegacyLaunch.BillFlashEview(GetChartNoFromResults(results, focusedIndex));
            return true;
        }
        
        /// <summary>
        /// Adds the patients behind the covered billings to the statement print queue. A return of
        /// 0 from AddToPrintQueue is reported as nothing added; no list is refreshed.
        /// </summary>
        async Task<Boolean> OnContextSendStatement(ResultList results, int focusedIndex, int[] selectedIx, List<int> billings)
        {
            if (!ViewFactory.MessageBox("CONFIRM",
                                        "Add patients for all selected billings to the Statement print queue?",
                                        Welnenix.ViewFactory.MessageBoxType.OkCancel))
                return true;
            // result won't handle, but needed to call into legacy
            if (CollectionLetterModel.AddToPrintQueue(COLLECTION_LETTER_TYPE.LT_SendStmt, billings, MainPresenter.User) == 0)
                ViewFactory.MessageBox("No Billings Added to Queue",
                                       "All of the selected billings were already in the Statement print queue",
                                       Welnenix.ViewFactory.MessageBoxType.Info);
            return true;
        }
        
        /// <summary>
        /// Same as the statement handler, but for the collection letter queue.
        /// </summary>
        async Task<Boolean> OnContextCollectionLetter(ResultList results, int focusedIndex, int[] selectedIx, List<int> billings)
        {
            if (!ViewFactory.MessageBox("CONFIRM",
                                        "Add patients for all selected billings to the Collection Letter print queue?",
                                        Welnenix.ViewFactory.MessageBoxType.OkCancel))
                return true;
            // result won't handle, but needed to call into legacy
            if (CollectionLetterModel.AddToPrintQueue(COLLECTION_LETTER_TYPE.LT_CollectLtr, billings, MainPresenter.User) == 0)
                ViewFactory.MessageBox("No Billings Added to Queue",
                                       "All of the selected billings were already in the Collection Letter print queue",
                                       Welnenix.ViewFactory.MessageBoxType.Info);
            return true;
        }

        #endregion

        #region Other Methods
        /// <summary>
        /// Runs synchronously inside a busy scope and is not registered with StmtCanceler, so it
        /// cannot be cancelled. Returns the distinct billing numbers in ascending order.
        /// </summary>
        private List<int> GetCoveredBillings(ResultList r, int[] currentSelIx)
        {
            using (new ScopeExit(() => View.SetBusy(true), () => View.SetBusy(false)))
            {
                using (WelnenixCon con = new WelnenixCon())
                using (DbStmt s = con.NewStmt())
                {
                    List<int> billingNos = new List<int>();
                    // The filter's temporary tables are created on this connection, so the query
                    // must run on the same connection to see them.
                    string whereClause = GetDrilledFilters(con, currentSelIx, r);
                    s.Open("select distinct(w.[Billing Num]) from " +
                           (Options.InsuranceAging ? "WrkInsuranceAging" : "WrkPatientAging") +
                           " w where " + whereClause + " order by w.[Billing Num]");
                    while (s.Read())
                        billingNos.Add(s.I("Billing Num"));
                    return billingNos;
                }
            }
        }

        /// <summary>
        /// Runs one list's query on the thread pool and fills its Values. Each row holds one value
        /// per field definition, plus the key value when the list has a key field. It returns false
        /// only when StmtCanceler cancelled the statement; other errors are rethrown to the
        /// awaiting caller.
        /// </summary>
        async Task<Boolean> LoadResultListAsync(ResultList results, Boolean reloading)
        {
            return await Task.Run(() =>
            {
                using (WelnenixCon con = new WelnenixCon())
                using (DbStmt s = con.NewStmt())
                using (new StmtCanceler(s))
                {
                    try
                    {
                        // The drilled rows' keys are saved before the values are cleared, so the
                        // reload can restore them by key rather than by the old row positions.
                        Object[] savedKeys = reloading ? results.GetDrilledKeys() : null;
                        results.ClearValues();
                        // Values is set to an empty list before the filters are built. That makes
                        // IsDrilled report the level above as drilled, so its selection is
                        // included in the where clause.
                        results.Values = new List<List<Object>>();

                        // Called with no selection or end list, so only levels that are already
                        // drilled add filters.
                        string whereClause = GetDrilledFilters(con);
                        results.RunQuery(s, Options, whereClause, reloading);

                        // One running total per column; only NumSum columns add to it.
                        Decimal[] sums = new Decimal[results.FieldDefs.Count];
                        results.HasSummaryRow = false;

                        // Bucketed lists collapse many source rows into one row per key group.
                        // BucketCalculator tells which phase each row is in: NewGroup, Continue,
                        // FlushGroup or EOF.
                        if (results.GroupToBuckets)
                        {
                            // Run through the results and calculate the buckets for each result sector
                            // before storing it in the results arrays.
                            List<Object> row = null;
                            // assigned and total count the distinct billings of the current key,
                            // and billNo and lastKey detect when the billing or the key changes.
                            Decimal assigned = 0;
                            Decimal total = 0;
                            int billNo = -1;
                            string lastKey = null;
                            // '?' means not checked yet; after the first counted row each becomes
                            // 'Y' or 'N'.
                            char hasAssigns = '?';
                            char hasBillNos = '?';
                            BucketCalculator bc = new BucketCalculator();
                            BucketCalculator.State b;
                            object key = null;

                            // Each ReadRow call gives the phase for the next row, using the key
                            // field to find group boundaries.
                            while ((b = bc.ReadRow(s, results.KeyFieldName)) != BucketCalculator.State.EOF)
                            {
                                if (b == BucketCalculator.State.FlushGroup)
                                {
                                    // Replace the dummy bucket values with actual bucket totals
                                    for (int ix = 0; ix < results.FieldDefs.Count; ix++)
                                    {
                                        // A field whose value expression starts with '*' is a
                                        // placeholder filled here from the group's counts or
                                        // buckets, not read from the row.
                                        if (results.FieldDefs[ix].ValExpr is string && ((string)results.FieldDefs[ix].ValExpr)[0] == '*')
                                        {
                                            object val;
                                            string tag = ((string)results.FieldDefs[ix].ValExpr).ToLower();
                                            // Tags are compared in lower case. An unknown tag is
                                            // stored as its lower-case text, which then does not
                                            // add to the sum.
                                            if (tag == "*assignedbillingct")
                                                val = assigned;
                                            else if (tag == "*unassignedbillingct")
                                                val = total - assigned;
                                            else if (tag == "*totalbillingct")
                                                val = total;
                                            else if (tag == "*buckettotal")
                                                val = bc.ResultBuckets.Sum();
                                            else if (tag.StartsWith("*bucket") && char.IsDigit(tag[7]))
                                            {
                                                int ix3 = -1;
                                                if(int.TryParse(tag.Substring(7), out ix3) && ix3 > 0 && ix3 <= bc.ResultBuckets.Length)
                                                    val = bc.ResultBuckets[ix3-1];
                                                else
                                                    val = tag;
                                            }
                                            else
                                                val = tag;
                                            // Placeholder sums are added once per group here,
                                            // since placeholders are skipped in the per-row
                                            // summing below.
                                            if (results.FieldDefs[ix].DataType == FieldType.NumSum)
                                            {
                                                results.HasSummaryRow = true;
                                                if (!(val is string))
                                                    sums[ix] += Convert.ToDecimal(val);
                                            }
                                            row[ix] = val;
                                        }
                                    }
                                    // The key saved when the group began goes after the defined
                                    // fields. AddDrilledFilter reads it later through GetKeyValue.
                                    if (results.KeyFieldName != null)
                                        row.Add(key);
                                    results.Values.Add(row);
                                }
                                else if (b == BucketCalculator.State.NewGroup)
                                {
                                    // The row takes its non-placeholder values from the group's
                                    // first source row; placeholders start as null until the
                                    // flush.
                                    row = new List<Object>(results.FieldDefs.Count);
                                    for (int ix2 = 0; ix2 < results.FieldDefs.Count; ix2++)
                                        if (! (results.FieldDefs[ix2].ValExpr is string) || ((string)results.FieldDefs[ix2].ValExpr)[0] != '*')
                                            row.Add(results.FieldDefs[ix2].GetVal(s));
                                        else
                                            row.Add(null);
                                    if (results.KeyFieldName != null)
                                        key = s.O(results.KeyFieldName);
                                }
                                // Every source row, the group's first included, adds its NumSum
                                // columns to the totals and counts its billing.
                                if (b == BucketCalculator.State.NewGroup || b == BucketCalculator.State.Continue)
                                {
                                    for (int ix = 0; ix < results.FieldDefs.Count; ix++)
                                    {
                                        if (! (results.FieldDefs[ix].ValExpr is string) || ((string)results.FieldDefs[ix].ValExpr)[0] != '*')
                                        {
                                            if (results.FieldDefs[ix].DataType == FieldType.NumSum)
                                            {
                                                results.HasSummaryRow = true;
                                                object val = results.FieldDefs[ix].GetVal(s);
                                                if (!(val is string))
                                                    sums[ix] += Convert.ToDecimal(val);
                                            }
                                        }
                                    }

                                    // Evaluate assigned billings for each new biling
                                    if (hasAssigns == '?')
                                    {
                                        // The columns are checked once on the first counted row,
                                        // since every row of one result set has the same columns.
                                        hasAssigns = s.HasFld("User Assigned") ? 'Y' : 'N';
                                        hasBillNos= s.HasFld("Billing Num") ? 'Y' : 'N';
                                    }
                                    // A billing is counted when its number differs from the
                                    // previous row, and the counts reset when the key text
                                    // changes. For example, key rows for billings 10, 10 and 11,
                                    // with only 11 assigned, give total 2 and assigned 1. A
                                    // billing repeated out of order is counted again.
                                    if (hasBillNos == 'Y' && billNo != s.I("Billing Num"))
                                    {
                                        if (s.S(results.KeyFieldName) != lastKey)
                                        {
                                            assigned = total = 0;
                                            lastKey = s.S(results.KeyFieldName);
                                        }
                                        total++;
                                        if (hasAssigns == 'Y' && s.S("User Assigned", "") != "")
                                            assigned++;
                                        billNo = s.I("Billing Num");
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Without bucketing, each source row becomes one list row.
                            while (s.Read())
                            {
                                List<Object> row = new List<Object>(results.FieldDefs.Count);
                                for (int ix = 0; ix < results.FieldDefs.Count; ix++)
                                {
                                    // NumSum fields are read with GetVal twice, once for the row
                                    // and once for the sum; string values count in neither sum.
                                    row.Add(results.FieldDefs[ix].GetVal(s));
                                    if (results.FieldDefs[ix].DataType == FieldType.NumSum)
                                    {
                                        results.HasSummaryRow = true;
                                        object val = results.FieldDefs[ix].GetVal(s);
                                        if (!(val is string))
                                            sums[ix] += Convert.ToDecimal(val);
                                    }
                                }
                                if (results.KeyFieldName!=null)
                                    row.Add(s.O(results.KeyFieldName));
                                results.Values.Add(row);
                            }
                        }
                        // Appended only when some NumSum column exists. Other columns hold null,
                        // and the row has no key value, so AddDrilledFilter never uses it as a
                        // selection.
                        if (results.HasSummaryRow)
                        {
                            List<Object> summaryRow = new List<Object>(results.FieldDefs.Count);
                            for (int ix = 0; ix < results.FieldDefs.Count; ix++)
                                if (results.FieldDefs[ix].DataType == FieldType.NumSum)
                                    summaryRow.Add(sums[ix]);
                                else
                                    summaryRow.Add(null);
                            // "Totals:" replaces whatever is in column 0, even a NumSum total
                            // there.
                            if (summaryRow.Count > 0)
                                summaryRow[0] = "Totals:";
                            results.Values.Add(summaryRow);
                        }
                        // On reload, Sort is given -1 and the keys saved before the query.
                        if (reloading)
                            results.Sort(-1, savedKeys);
                        return true;
                    }
                    catch(Exception)
                    {
                        // This check must run before StmtCanceler.Dispose resets the flag, which
                        // is why the catch sits inside the using.
                        if (StmtCanceler.WasCanceled())
                            return false;
                        throw;
                    }
                }
            });
        }

        /// <summary>
        /// An empty list adds no parameter. Otherwise the items are joined by ListToString with "|"
        /// as the separator, and the name gets "Exclude" when the list excludes. For example, an
        /// excluded insurance list goes in as parInsuranceListExclude.
        /// </summary>
        void AddListFilt(DbStmt s, List<string> items, bool include, string parmNameBase)
        {
            if (items.Count > 0)
                s.AddPar((include ? parmNameBase : parmNameBase + "Exclude"), OptionModel.ListToString(items, "|"));
        }

        /// <summary>
        /// A value of -1 means no choice and adds no parameter.
        /// </summary>
        void AddComboFilt(DbStmt s, int value, bool include, string parmNameBase)
        {
            if (value != -1)
                s.AddPar((include ? parmNameBase : parmNameBase + "Exclude"), value);
        }

        /// <summary>
        /// Adds only the filters the user set. The stored procedure receives any parameter it does
        /// not get without a value from here.
        /// </summary>
        void AddFilterParms(DbStmt s)
        {
            s.AddPar("parMinAgingBucket", Options.StartBucket);
            AddListFilt(s, Options.Insurances, Options.InsurancesInclude, "parInsuranceList");
            AddListFilt(s, Options.InsuranceCats, Options.InsuranceCatsInclude, "parInsuranceCatList");
            AddComboFilt(s, Options.InsuranceType, Options.InsuranceTypeInclude, "parInsuranceType");
            // Sent only when the three priorities are mixed. For example, primary only gives
            // parPrimaryResponsible = 1; all three on or all three off send nothing.
            if (Options.InsPrioPrimary != Options.InsPrioSecondary || Options.InsPrioSecondary != Options.InsPrioTertiary)
            { // Not all are true and not all false
                if (Options.InsPrioPrimary)
                    s.AddPar("parPrimaryResponsible", 1);
                if (Options.InsPrioSecondary)
                    s.AddPar("parSecondaryResponsible", 1);
                if (Options.InsPrioTertiary)
                    s.AddPar("parTertiaryResponsible", 1);
            }
            AddListFilt(s, Options.ChartNos, Options.ChartNosInclude, "parChartNoList");
            AddListFilt(s, Options.PatCodes, Options.PatCodesInclude, "parPatientCodeList");
            AddListFilt(s, Options.PatTypes, Options.PatTypesInclude, "parPatientTypeList");
            AddListFilt(s, Options.PatHoldCodes, Options.PatHoldCodesInclude, "parPatientHoldCodeList");
            AddListFilt(s, Options.BillStatusCodes, Options.BillStatusCodesInclude, "parBillingStatusCodeList");
            // Decimal.MinValue is the "no bound" value; any other value is sent as a limit.
            if (Options.BalanceFrom != Decimal.MinValue)
                s.AddPar("parBalanceFrom", Options.BalanceFrom);
            if (Options.BalanceTo != Decimal.MinValue)
                s.AddPar("parBalanceTo", Options.BalanceTo);
            AddListFilt(s, Options.PatArStatuses, Options.PatArStatusesInclude, "parPatArStatusList");
            AddListFilt(s, Options.BillArStatuses, Options.BillArStatusesInclude, "parBillArStatusList");
            if (Options.SvcDateFrom != DateTime.MinValue)
                s.AddPar("parSvcDateFrom", Options.SvcDateFrom);
            if (Options.SvcDateTo != DateTime.MinValue)
                s.AddPar("parSvcDateTo", Options.SvcDateTo);
            if (Options.BillCreatedFrom != DateTime.MinValue)
                s.AddPar("parBillCreatedFrom", Options.BillCreatedFrom);
            if (Options.BillCreatedTo != DateTime.MinValue)
                s.AddPar("parBillCreatedTo", Options.BillCreatedTo);
            if (Options.LastPrintedFrom != DateTime.MinValue)
                s.AddPar("parLastPrintedFrom", Options.LastPrintedFrom);
            if (Options.LastPrintedTo != DateTime.MinValue)
                s.AddPar("parLastPrintedTo", Options.LastPrintedTo);
            AddListFilt(s, Options.TranCodes, Options.TranCodesInclude, "parTranCodeList");
            AddListFilt(s, Options.DiagCodes, Options.DiagCodesInclude, "parDiagCodeList");
            // Assigned wins when both flags are set, and neither flag sends no assign status.
            if (Options.AssignStatusAssigned)
                s.AddPar("parAssignStatus", 'A');
            else if (Options.AssignStatusUnassigned)
                s.AddPar("parAssignStatus", 'U');
            AddListFilt(s, Options.AssignedTos, Options.AssignedTosInclude, "parAssignedToList");
            AddListFilt(s, Options.Tasks, Options.TasksInclude, "parTaskList");
            if (Options.TaskDueFrom != DateTime.MinValue)
                s.AddPar("parTaskDueFrom", Options.TaskDueFrom);
            if (Options.TaskDueTo != DateTime.MinValue)
                s.AddPar("parTaskDueTo", Options.TaskDueTo);
            AddListFilt(s, Options.Locations, Options.LocationsInclude, "parLocationList");
            AddListFilt(s, Options.Facilities, Options.FacilitiesInclude, "parFacilityList");
            AddListFilt(s, Options.Providers, Options.ProvidersInclude, "parProviderList");
        }

        /// <summary>
        /// Clears this user's rows from the work table for the current aging mode. When runQuery is
        /// true it then runs the matching stored procedure with the filter parameters to refill it.
        /// Returns false only when the run was cancelled.
        /// </summary>
        async Task<Boolean> BuildWorkTableAsync(Boolean runQuery)
        {
            return await Task.Run(() =>
            {
                using (WelnenixCon con = new WelnenixCon())
                using (DbStmt s = con.NewStmt())
                using (new StmtCanceler(s))
                {
                    try
                    {
                        s.AddPar("user", User);
                        // The same table name is used by GetCoveredBillings, so the two must agree
                        // on the aging mode.
                        string wrkTable = Options.InsuranceAging ? "WrkInsuranceAging" : "WrkPatientAging";

                        // Clear out work table in case of error
                        s.Exec("if object_id(N'" + wrkTable + "', N'U') is not null delete from [" + wrkTable + "] where [user] = @user");

                        // With runQuery false the table is only emptied.
                        if (runQuery)
                        {
                            s.AddPar("user", User);
                            AddFilterParms(s);
                            if (Options.InsuranceAging)
                                s.ExecSp("sp_InsuranceAging");
                            else
                                s.ExecSp("sp_PatientAging");
                        }
                        return true;
                    }
                    catch(Exception)
                    {
                        if (StmtCanceler.WasCanceled())
                            return false;
                        throw;
                    }
                }
            });
        }

        /// <summary>
        /// Builds the where clause that limits the work table to the drilled rows, walking the
        /// groups from the top. With no selection passed, only drilled levels are used. With a
        /// selection and an end list, the levels down to that list are used, and the passed
        /// selection fills in for any level that is not drilled yet. Billing and detail filters
        /// follow the groups.
        /// </summary>
        private string GetDrilledFilters(WelnenixCon con, int[] currentSelIx = null, ResultList last = null)
        {
            string ret = "";
            for(int ix = 0; ix < ResultGroups.Count; ix++)
            {
                ResultList r = ResultGroups[ix];
                // The walk stops at the first level that is not drilled, or that has no values
                // when a selection was passed; levels below it add nothing.
                if ((currentSelIx == null && !IsDrilled(r)) || (currentSelIx != null && r.Values == null))
                    break;
                // A drilled level contributes its stored selection, even when a selection was
                // passed; otherwise the passed selection is used. The level index is the temp
                // table tag, so the groups use "0", "1" and "2".
                AddDrilledFilter(con, r, (IsDrilled(r) ? r.DrilledIx : currentSelIx), ix.ToString(), ref ret);
                if (r == last)
                    return ret;
            }
            // Only a billing or detail end list, or no end list, gets here; for a group end list
            // the loop has already returned.
            if (last == BillingResults)
            {
                AddDrilledFilter(con, BillingResults, currentSelIx, "B", ref ret);
            }
            else if(last == DetailResults)
            {
                AddDrilledFilter(con, BillingResults, BillingResults.DrilledIx, "B", ref ret);
                AddDrilledFilter(con, DetailResults, currentSelIx, "D", ref ret);
            }
            else if (last == null)
            {
                if (IsDrilled(BillingResults))
                    AddDrilledFilter(con, BillingResults, BillingResults.DrilledIx, "B", ref ret);
                if (IsDrilled(DetailResults))
                    AddDrilledFilter(con, DetailResults, DetailResults.DrilledIx, "D", ref ret);
            }
            return ret;
        }

        /// <summary>
        /// Adds one "key in temp table" condition for a list and fills a temporary table with the
        /// keys of its selected rows. A null or empty selection adds neither.
        /// </summary>
        private void AddDrilledFilter(WelnenixCon con, ResultList r, int[] selIx, string listTag, ref string res)
        {
            if (selIx == null || selIx.Length == 0)
                return;

            // The table name is made only from the tag, so each list gets its own table on this
            // connection: #dd_0, #dd_B and so on.
            string tTmpTableName = String.Format("#dd_{0}", listTag);
            // Conditions are joined with " and ". For example, two levels give "w.[K0] in(select
            // [val] from [#dd_0]) and w.[K1] in(select [val] from [#dd_1])", where K0 and K1 stand
            // for the lists' key field names.
            res += String.Format("{0}w.[{1}] in(select [val] from [{2}])",
                                 (res == "" ? "" : " and "),
                                 r.KeyFieldName,
                                 tTmpTableName);
            using (DbTran tr = new DbTran(con))
            using (DbStmt s = con.NewStmt())
            {
                // The column is text, so every key is stored as its ToString text and compared
                // with the work table column in that form.
                s.Exec(String.Format("create table [{0}]([val] varchar(8000))",
                                     tTmpTableName));
                // The parameter exists before Prepare so the insert can be prepared once and
                // re-run for each key with SetPar and ReExec.
                s.AddPar("val", "");
                s.Prepare(String.Format("insert into [{0}]([val]) values(@val)",
                                        tTmpTableName));
                for (int x = 0; x < selIx.Length; x++)
                {
                    int ix = selIx[x];
                    // Indexes at or past the last data row are skipped, and so is the Totals row.
                    // For example, with 6 values and a summary row, index 5 is not inserted.
                    if (ix < r.Values.Count - (r.HasSummaryRow ? 1 : 0))
                    {
                        var val = r.GetKeyValue(ix);
                        s.SetPar("val", val.ToString());
                        s.ReExec();
                    }
                }
                // Commits the table and its rows; if no index passes, the table stays empty and
                // the condition matches nothing.
                tr.End(true);
            }
        }
        #endregion
    }
}
