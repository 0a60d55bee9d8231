// Stands in for the native legacy application hosted in-process (Welnenix.Legacy): its managed adapter, the calls into
// it, and its views. A plain host: it keeps what it is handed, opens and closes practices on the default server and
// calls the registered callbacks, shows its views as MDI children made by the registered form creator, keeps its
// per-practice settings in the practice's ObjectStorage, starts from its views' context menus what the native host starts
// in the field (intake documents, AutoRemind, ICD-10 lookup, its reports, ePay payments), and takes its dialogs' answers
// from LegacySettings:
//   "Login": "<user code>", "UserSecurity": ["<denied MfcUserSecurity>", ...], "BillFlash": ["<account>", ... up to 8],
//   "TranslateTable": { "Gender": [...], "TT_INSURANCE": [...] }, "AssignAgent": { "User", "Task", "DueDate" },
//   "<message>": reply of a host dialog to SendUniversalMessage (e.g. "LoadPendingPatient").
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CrossProduct.BillFlash;
using Newtonsoft.Json.Linq;
using PelvoNor;
using Welnenix.DataAccessLayer;
using WelnenixCallback;

namespace Welnenix.Legacy
{
    public class MfcAppAdapter
    {
        internal static MfcAppAdapter Current;
        const int GenericView = -1; // a form number the creator has no form for: it makes a plain legacy host form
        const int StartLastKnown = 5;

        public MfcAppAdapter(Form mainForm)
        {
            CallIntoLegacyWelnenix.GetLegacyMainFrmHandle();
            Current = this;
        }

        // The host's printed reports show in its report preview window; the Edit commands act on the focused window.
        static readonly HashSet<MfcCommand> s_Previews = new HashSet<MfcCommand> { MfcCommand.ID_FILE_ACCOUNTANTS_TOOLS_DAYSHEET_REPORT,
            MfcCommand.ID_FILE_ACCOUNTANTS_TOOLS_JOURNAL_REPORT, MfcCommand.ID_RPT_BILL_SMALLBAL_WRITE_OFF, MfcCommand.ID_REPORT_AUDIT_TRAIL,
            MfcCommand.ID_REPORTS_STATEMENTS_PREMAIL, MfcCommand.ID_REPORTSECURITYPROFILEREPORT, MfcCommand.ID_REPORTS_PATIENT_LABELS,
            MfcCommand.ID_REPORTS_INSURANCE_LABELS, MfcCommand.ID_REPORTS_FACILITY_LABELS, MfcCommand.ID_REPORTS_REFERRING_PROVIDER_LABELS,
            MfcCommand.ID_REPORTS_LABELS, MfcCommand.ID_REPORT_BIL_INSURANCE_LAG, MfcCommand.ID_REPORT_CUSTOM_PRINT, MfcCommand.ID_REPORT_RPTSELECT };
        internal static readonly Dictionary<MfcCommand, string> EditKeys = new Dictionary<MfcCommand, string> {
            { MfcCommand.ID_EDIT_UNDO, "UndoButton" }, { MfcCommand.ID_EDIT_CUT, "CutButton" }, { MfcCommand.ID_EDIT_COPY, "CopyButton" },
            { MfcCommand.ID_EDIT_PASTE, "PasteButton" }, { MfcCommand.ID_EDIT_SELECT_ALL, "SelectAllButton" }, { MfcCommand.ID_EDIT_FIND, "FindButton" },
            { MfcCommand.ID_EDIT_REPLACE, "ReplaceButton" }, { MfcCommand.ID_EDIT_COPY_RECORD, "CopyRecordButton" },
            { MfcCommand.ID_EDIT_CUT_RECORD, "CutRecordButton" }, { MfcCommand.ID_EDIT_PASTE_RECORD, "PasteRecordButton" } };
        readonly List<Form> _views = new List<Form>();

        public Form LaunchDialogOrView(MfcCommand command)
        {
            if (EditKeys.ContainsKey(command)) { CallIntoLegacyWelnenix.Edit(command); return null; }
            int formType = command == MfcCommand.ID_PATIENT_NOTE ? 3 : command == MfcCommand.ID_ARMANAGEMENT_NOTES ? 2
                : command == MfcCommand.ListJournals ? 4 : command == MfcCommand.ID_SLA_NARR ? 5 : s_Previews.Contains(command) ? 6 : GenericView;
            return Launch(formType, command, command.ToString());
        }

        /// <summary>As the host does for each form it has the creator make: its properties, then its own window inside it.</summary>
        internal Form Launch(int formType, MfcCommand command, string title)
        {
            if (FormObjectCreator.CreateForm == null) return null;
            Form form = FormObjectCreator.CreateForm(formType);
            FormObjectCreator.SetInitialProperties?.Invoke(Size.Empty, true, title, StartLastKnown, title);
            // The notes and preview forms hand over their panels as they are made; the host's window goes into the first.
            Panel[] panels = formType == 2 ? WelnenixLegacyCollectionNotes.Panels : formType == 3 ? WelnenixLegacyPatientNotes.Panels
                : formType == 4 ? WelnenixLegacyJournalNotes.Panels : formType == 5 ? WelnenixLegacyInsuranceNarrativeNotesView.Panels
                : formType == 6 ? WelnenixLegacyReportPreview.Panels : null;
            if (formType == GenericView || panels != null) (panels?[0] ?? (Control)form).Controls.Add(new ViewCtrl(command, title));
            _views.Add(form);
            form.FormClosed += (s, e) => _views.Remove(form);
            form.Show();
            return form;
        }

        /// <summary>The host closes its views before the practice they show.</summary>
        internal void CloseViews() { foreach (Form f in _views.ToList()) f.Close(); }

        public Form LaunchSpecificForm()
        {
            CSharpFormLauncher? next = CallIntoLegacyWelnenix.s_NextForm;
            CallIntoLegacyWelnenix.s_NextForm = null;
            return next == null ? null : Launch((int)next.Value, MfcCommand.NONE, next.ToString());
        }

        public void CreateViewInsideOfPanel(MfcCommand command, Panel panel)
        {
            var view = new ViewCtrl(command, command.ToString());
            panel.Controls.Add(view);
            if (command == MfcCommand.caform_scheduleappts) CallIntoLegacyWelnenix.s_Scheduler = view;
        }

        public void AttachWndToPanel(Panel panel, IntPtr hWnd)
        {
            Control window = Control.FromHandle(hWnd);
            if (window != null) { window.Parent = panel; window.Dock = DockStyle.Fill; }
        }

        public void AttachViewAndLaunchOfDialogInsideOfPanel(int viewCommand, Panel viewPanel, int dialogCommand, Panel dialogPanel)
        {
            CreateViewInsideOfPanel((MfcCommand)viewCommand, viewPanel);
            CreateViewInsideOfPanel((MfcCommand)dialogCommand, dialogPanel);
        }

        public void LaunchDialogInsideOfPanel(int dialogCommand, Panel panel, string caption)
        {
            panel.Controls.Add(new ViewCtrl((MfcCommand)dialogCommand, caption));
        }
    }

    /// <summary>The control a legacy view or dialog lives in; here one plain window showing the command and the data passed in.</summary>
    public class ViewCtrl : Control
    {
        readonly Label _window;
        readonly string _caption;

        internal ViewCtrl(MfcCommand command, string caption)
        {
            _caption = caption;
            Dock = DockStyle.Fill;
            // The container never has the keyboard focus itself; the shell's key hook swallows keys sent to it.
            SetStyle(ControlStyles.Selectable, false);
            TabStop = false;
            _window = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Text = caption, ContextMenuStrip = HostMenu(command) };
            Controls.Add(_window);
        }

        internal string Content => _window.Text;
        internal string RemitData;
        internal void ShowData(string data) { _window.Text = data == null ? _caption : _caption + Environment.NewLine + data; }

        /// <summary>The commands of the host's own views that call the shell back, as its menus and buttons do in the field,
        /// with the values the user enters in the host's entry dialog; what comes back shows in the view.</summary>
        ContextMenuStrip HostMenu(MfcCommand command)
        {
            var menu = new ContextMenuStrip();
            Action<string, string[], Action<string[]>> item = (text, fields, run) => menu.Items.Add(text, null, (s, e) => { string[] v = Ask(text, fields); if (v != null) run(v); });
            switch (command)
            {
                case MfcCommand.Patients: case MfcCommand.ID_FILE_LIST_PATIENTS:
                    item("Intake Documents", new[] { "Chart Number" }, v =>
                    {
                        object chart = v[0];
                        ShowData("Intake documents of " + v[0] + ": " + Platform.ValleRiaReflect.LaunchDialog("PATIENT_INTAKE_VIEWER", ref chart));
                    });
                    item("AutoRemind", new[] { "Chart Number" }, v => Platform.ValleRiaCallback.LaunchAutoRemindForPatient(v[0]));
                    break;
                case MfcCommand.caform_scheduleappts:
                    item("AutoRemind", new[] { "Appointment ID" }, v => { int id; if (int.TryParse(v[0], out id)) Platform.ValleRiaCallback.LaunchAutoRemindForAppointment(id); });
                    break;
                case MfcCommand.ID_DIAGNOSIS_CODE:
                    item("ICD-10 Lookup", new[] { "ICD-9 Code", "ICD-10 Code" }, v =>
                    {
                        string[] found = Platform.ValleRiaCallback.LaunchDralerexIcd10Lookup(v[0], v[1]);
                        ShowData(found == null ? "No ICD-10 code selected" : "ICD-10 code: " + string.Join(" ", found));
                    });
                    break;
                case MfcCommand.ID_REPORT_RPTSELECT:
                    item("Print Report", new[] { "Report" }, v =>
                    {
                        CrystalReportType report;
                        if (Enum.TryParse(v[0], out report))
                            ShowData(report + (WelnenixLegacyAllRemainingCallbacks.ShowCrystalReport((int)report, new string[0]) ? " run" : " cancelled"));
                    });
                    break;
                case MfcCommand.ApplyPatientPayment:
                    // An ePay payment taken here: the ePay page in the shell's browser, then the shell polls for its confirmation,
                    // with the ePay list held; a confirmed payment goes into the list to be applied.
                    item("Take ePay Payment", new[] { "Account No", "Amount" }, v =>
                    {
                        string token = Guid.NewGuid().ToString("N");
                        WelnenixLegacyAllRemainingCallbacks.BillFlashRemitPanelEnableDisable(GetDialogHandle(), false);
                        CallIntoLegacyWelnenix.s_BillFlash?.ShowInBrowser("about:blank?ePayToken=" + token);
                        ePayTokenResult result = WelnenixLegacyAllRemainingCallbacks.BillFlashPooling(token);
                        if (result != null)
                        {
                            WelnenixLegacyAllRemainingCallbacks.BillFlashInsertNew(v[1], DateTime.Today.ToString("yyyy-MM-dd"), v[0], "", "", result.token, "CreditCard", "", "Payment", "", "", "");
                            WelnenixLegacyAllRemainingCallbacks.BillFlashRefresh(GetDialogHandle());
                        }
                        WelnenixLegacyAllRemainingCallbacks.BillFlashRemitPanelEnableDisable(GetDialogHandle(), true);
                        ShowData("ePay payment " + token + (result == null ? ": not confirmed" : ": confirmed"));
                    });
                    // Posting the payment of the ePay item passed in ("account;amount;date;confirmation id;...") clears it from the list.
                    menu.Items.Add("Apply ePay Item", null, (s, e) =>
                    {
                        if (RemitData == null) return;
                        string confirmationId = RemitData.Split(';')[3];
                        RemitData = null;
                        WelnenixLegacyAllRemainingCallbacks.BillFlashRemitHasBeenProcessed(confirmationId, GetDialogHandle());
                        ShowData("Applied ePay item " + confirmationId);
                    });
                    break;
                default:
                    return null;
            }
            return menu;
        }

        /// <summary>The host's entry dialog: a text box for each field (a list of the host's reports for "Report"); null when cancelled.</summary>
        static string[] Ask(string title, string[] fields)
        {
            using (var form = new Form { Text = title, FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent,
                MinimizeBox = false, MaximizeBox = false, ShowInTaskbar = false, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink })
            {
                var table = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Padding = new Padding(8) };
                var boxes = fields.Select(f =>
                {
                    Control box = f == "Report" ? new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 320 } : (Control)new TextBox { Width = 200 };
                    (box as ComboBox)?.Items.AddRange(Enum.GetNames(typeof(CrystalReportType)).Skip(1).ToArray());
                    table.Controls.Add(new Label { Text = f, AutoSize = true, Anchor = AnchorStyles.Left });
                    table.Controls.Add(box);
                    return box;
                }).ToList();
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
                table.Controls.Add(ok);
                table.Controls.Add(cancel);
                form.Controls.Add(table);
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                return form.ShowDialog(FormObjectCreator.MainForm) == DialogResult.OK ? boxes.Select(b => b.Text).ToArray() : null;
            }
        }

        public IntPtr GetDialogHandle() { return _window.Handle; }
        public IntPtr GetViewHandle() { return _window.Handle; }
        public bool IsViewCtrlMessage(ref Message m) { return m.HWnd == Handle || m.HWnd == _window.Handle; }
        public bool IsSharpPreviewView() { return false; }
        // The host draws no dialog bars, dock bars or date pop-ups of its own here.
        public bool HasDialogBars() { return false; }
        public bool IsDialogBarMessage(ref Message m) { return false; }
        public bool IsDockBarMessage(ref Message m, Control dockPanel) { return false; }
        public bool IsDateCtrlPopUpMessage(ref Message m) { return false; }
        public bool PreProcessDialogBarMessage(ref Message m) { return false; }
        public bool PreProcessDockBarMessage(ref Message m) { return false; }
        public bool PreProcessDateCtrlPopUpMessage(ref Message m) { return false; }
        public void MouseEventOccured(ref Message m) { }
    }

    public static partial class CallIntoLegacyWelnenix
    {
        internal static CSharpFormLauncher? s_NextForm;
        internal static ViewCtrl s_Scheduler;
        static Form s_MainFrame;
        static string s_OpenPractice, s_CustomIniFile, s_PendingPatient, s_PendingChart;
        static int s_ScheduledTaskId;
        internal static BillFlash s_BillFlash;
        static readonly Dictionary<string, string> s_Settings = new Dictionary<string, string>();
        const string SETTINGS_CLASS = "WelnenixLegacy";

        /// <summary>The registered user of this copy: empty, so the shell's registration check stays in force, unless a test sets it.</summary>
        public static string RegisteredUser { get; set; }

        public static event EventHandler CloseAllEvent;

        public static string GetRegisteredUser() { return RegisteredUser ?? ""; }

        public static IntPtr GetLegacyMainFrmHandle()
        {
            if (s_MainFrame == null) s_MainFrame = new Form { ShowInTaskbar = false, Text = "Legacy main frame" };
            return s_MainFrame.Handle;
        }

        public static void EnableDisableTopLevelWindows(bool enable) { if (s_MainFrame != null) s_MainFrame.Enabled = enable; }
        public static void SetStaticNativeBFlashObj(BillFlash billFlash) { s_BillFlash = billFlash; }
        public static void SetCustomIniFile(string iniFile) { s_CustomIniFile = iniFile; }
        public static void SetCSharpSpecificViewToLaunch(CSharpFormLauncher form) { s_NextForm = form; }
        public static void SetPendingPatientToLoad(string recId, string chartNumberOrNew) { s_PendingPatient = recId; s_PendingChart = chartNumberOrNew; }

        /// <summary>Opens the default practice; a scheduled task would run unattended and end the program, and this host keeps none.</summary>
        public static bool RunLegacyParams(string defaultPracticeDb, int scheduledTaskId)
        {
            s_ScheduledTaskId = scheduledTaskId;
            if (!string.IsNullOrEmpty(defaultPracticeDb)) OpenPractice(defaultPracticeDb);
            return scheduledTaskId == 0;
        }

        #region Practice
        public static bool IsPracticeOpened() { return s_OpenPractice != null; }

        public static bool OpenPractice(string databaseName)
        {
            if (!DALSettings.IsValidDefaultCredential || !SQLServerSpec.SQLDatabase.DatabaseExists(DALSettings.DefaultCredential, databaseName))
                return false;
            if (!ClosePractice() || !DALSettings.SetUserDatabase(databaseName)) return false;
            s_OpenPractice = databaseName;
            DB.dbShared.RunSQLCommandTextExecuteNonQuery("UPDATE [dbo].[Practice List] SET [Last Opened Date] = GETDATE() WHERE [Database Name] = @db", "db", databaseName);
            WelnenixLegacyOpenClosePractice.OpenPractice?.Invoke();
            // As the native host does: the opened practice goes first in the INI's recent practices, then the menu is rebuilt.
            Platform.INIFile.AddRecentPracticeEntry(DALSettings.DefaultCredential.ServerOrServerNInstance, databaseName, WelnenixSpec.GetPracticeNameFromPracticeList(databaseName));
            Platform.ValleRiaCallback.LoadRecentFileAppMenu?.Invoke();
            return true;
        }

        public static bool ClosePractice()
        {
            if (s_OpenPractice == null) return true;
            MfcAppAdapter.Current?.CloseViews();
            CloseAllEvent?.Invoke(null, EventArgs.Empty);
            WelnenixLegacyOpenClosePractice.ClosePractice?.Invoke();
            DALSettings.ResetUserDatabase();
            s_OpenPractice = null;
            return true;
        }

        /// <summary>The practice lives on the old server, so a change of server closes it.</summary>
        public static void DefaultCredentialChanged_Handler() { ClosePractice(); }

        public static bool DatabaseNameExistsInPracticeList(string databaseName)
        {
            var ret = DB.dbShared.RunSQLCommandTextExecuteScalar("SELECT COUNT(*) FROM [dbo].[Practice List] WHERE [Database Name] = @db", "db", databaseName);
            return ret.Type == DataType.ESRetValEnum.VALUE_FETCHED && ret.Value != "0";
        }

        public static bool PracticeAddUpdatePracticeList(string practiceName, string databaseName)
        {
            var ret = DB.dbShared.RunSQLCommandTextExecuteNonQuery("UPDATE [dbo].[Practice List] SET [Practice Name] = @name WHERE [Database Name] = @db", "name", practiceName, "db", databaseName);
            if (ret.Type == DataType.NQRetValEnum.NO_ROWS_AFFECTED)
                ret = DB.dbShared.RunSQLCommandTextExecuteNonQuery("INSERT INTO [dbo].[Practice List] ([Practice Name], [Last Opened Date], [Database Name]) VALUES (@name, GETDATE(), @db)", "name", practiceName, "db", databaseName);
            return ret.Type != DataType.NQRetValEnum.FAILED;
        }

        public static bool PracticeDeletePracticeList(string databaseName)
        {
            return DB.dbShared.RunSQLCommandTextExecuteNonQuery("DELETE FROM [dbo].[Practice List] WHERE [Database Name] = @db", "db", databaseName).Type != DataType.NQRetValEnum.FAILED;
        }

        public static int PracticeGetPracticeNameColumnWidth(int defaultWidth) { return int.Parse(Setting("PracticeNameColumnWidth", defaultWidth.ToString())); }
        public static void PracticeSetPracticeNameColumnWidth(int width) { SaveSetting("PracticeNameColumnWidth", width.ToString()); }

        /// <summary>The user who logged into the open practice: the answer of the login dialog, none when the practice asks for no login.</summary>
        public static string GetOpenedUserCode() { return IsPracticeOpened() ? LegacySettings.Answer("Login")?.ToString() ?? "" : ""; }

        public static bool ToolsSecurityIsUserAllowed(MfcUserSecurity right)
        {
            return !(LegacySettings.Answer("UserSecurity") is JArray denied && denied.Any(d => (string)d == right.ToString()));
        }

        /// <summary>Encoder Pro is a separate subscription this host does not have.</summary>
        public static bool GetEncoderProStatus() { return false; }

        public static bool CreateEdiReceiverRecord(string code, string name)
        {
            return DB.dbUser.RunSQLCommandTextExecuteNonQuery("INSERT INTO [EDI Receiver] ([Code], [Name]) VALUES (@code, @name)", "code", code, "name", name).Type != DataType.NQRetValEnum.FAILED;
        }

        public static string[] GetTranslateTable(TranslateTable table)
        {
            return (LegacySettings.Answer("TranslateTable")?[table.ToString()] as JArray)?.Select(t => (string)t).ToArray() ?? new string[0];
        }

        public static string LookupTranslateDescription(TranslateTable table, int code)
        {
            string[] descriptions = GetTranslateTable(table);
            return code >= 0 && code < descriptions.Length ? descriptions[code] : null;
        }
        #endregion

        #region Settings kept per practice (ObjectStorage of the open practice; in memory while none is open)
        static string Setting(string name, string defaultValue)
        {
            string value;
            if (IsPracticeOpened()) value = ObjectStorage.Load(SETTINGS_CLASS, name, GetOpenedUserCode());
            else s_Settings.TryGetValue(name, out value);
            return value ?? defaultValue;
        }

        static void SaveSetting(string name, string value)
        {
            if (IsPracticeOpened()) ObjectStorage.Save(SETTINGS_CLASS, name, GetOpenedUserCode(), GetOpenedUserCode(), value);
            else s_Settings[name] = value;
        }

        public static string LoadQATbarSetting() { return Setting("QATbar", ""); }
        public static void SaveQATbarSetting(string keys) { SaveSetting("QATbar", keys); }
        public static bool LoadQABelowRibbon() { return Setting("QABelowRibbon", "False") == "True"; }
        public static void SaveQABelowRibbon(bool below) { SaveSetting("QABelowRibbon", below.ToString()); }
        public static bool LoadQARibbonMinimized() { return Setting("QARibbonMinimized", "False") == "True"; }
        public static void SaveQARibbonMinimized(bool minimized) { SaveSetting("QARibbonMinimized", minimized.ToString()); }
        public static bool LoadCalendarDockSetting() { return Setting("CalendarDock", "True") == "True"; }
        public static void SaveCalendarDockSetting(bool visible) { SaveSetting("CalendarDock", visible.ToString()); }
        public static bool LoadAppointmentDetailDockSetting() { return Setting("AppointmentDetailDock", "True") == "True"; }
        public static void SaveAppointmentDetailDockSetting(bool visible) { SaveSetting("AppointmentDetailDock", visible.ToString()); }

        /// <summary>Placement "x,y,width,height,state"; state 3 is maximized.</summary>
        public static void SaveWindowPosition(IntPtr hWnd, string windowName)
        {
            if (!(Control.FromHandle(hWnd) is Form form)) return;
            Rectangle r = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
            SaveSetting("Window." + windowName, string.Join(",", r.X, r.Y, r.Width, r.Height, form.WindowState == FormWindowState.Maximized ? 3 : 1));
        }

        public static bool GetWindowPosition(string windowName, ref Point xy, ref Size size, ref int state)
        {
            string saved = Setting("Window." + windowName, null);
            if (saved == null) return false;
            int[] v = saved.Split(',').Select(int.Parse).ToArray();
            xy = new Point(v[0], v[1]); size = new Size(v[2], v[3]); state = v[4];
            return true;
        }

        public static void LoadWindowPosition(Form form, string windowName)
        {
            Point xy = Point.Empty; Size size = Size.Empty; int state = 0;
            if (!GetWindowPosition(windowName, ref xy, ref size, ref state)) return;
            form.StartPosition = FormStartPosition.Manual;
            form.Bounds = new Rectangle(xy, size);
            if (state == 3) form.WindowState = FormWindowState.Maximized;
        }

        public static void DeleteWindowPositions()
        {
            foreach (string k in s_Settings.Keys.Where(k => k.StartsWith("Window.")).ToList()) s_Settings.Remove(k);
            if (IsPracticeOpened())
                foreach (var kv in ObjectStorage.Enumerate(SETTINGS_CLASS, GetOpenedUserCode()).ToList())
                    if (kv.Key.StartsWith("Window.")) ObjectStorage.Delete(SETTINGS_CLASS, kv.Key, GetOpenedUserCode());
        }
        #endregion

        #region Windows and messages
        public static void SkinModalDialog(Form form) { WelnenixLegacySkinning.LoadSkinForWindow?.Invoke(null, null, form.Handle.ToInt32()); }

        // The host's own windows take no part in the shell's key and mouse handling here: it has no splash screen, lock
        // screen or plug-ins, and its views are plain windows the shell's messages reach directly.
        /// <summary>The main window's messages; when it is asked to close, the host closes its practice first, as it does on exit.</summary>
        public static void ProcessPluginMessages(int msg, int wParam, int lParam) { if (msg == 0x10 /* WM_CLOSE */) ClosePractice(); }
        public static bool IsScreenLocked() { return false; }
        public static bool SendSplashScreenMessage(int hWnd, int msg, int wParam, int lParam) { return false; }
        public static bool SendHookMessageToFocusedWindow(int msg, int wParam, int lParam) { return false; }
        public static bool SendHookMessageToSpecificWindow(int hWnd, int msg, int wParam, int lParam) { return false; }
        public static void SendAfxMessageToFocusedWindow(int msg, int wParam, int lParam) { }
        public static void ShowSplashScreen(bool show) { }
        /// <summary>The Edit tools the active window can use: all text edits in a text box, Copy in a host view; the host keeps no records to find.</summary>
        public static void GetEditMenuEnableDisable(bool enable)
        {
            Control focus = Focused(out ViewCtrl view);
            foreach (var kv in MfcAppAdapter.EditKeys)
                WelnenixRibbonBtEnableDisable.RibbonButtonShowHide?.Invoke(kv.Value, enable && (focus is TextBoxBase && kv.Key <= MfcCommand.ID_EDIT_SELECT_ALL
                    || view != null && kv.Key == MfcCommand.ID_EDIT_COPY));
        }

        static Control Focused(out ViewCtrl view)
        {
            Form child = FormObjectCreator.MainForm?.ActiveMdiChild;
            Control focus = child?.ActiveControl;
            while (focus is ContainerControl c && c.ActiveControl != null) focus = c.ActiveControl;
            view = null;
            for (var all = new Stack<Control>(child == null ? new Control[0] : new Control[] { child }); all.Count > 0 && view == null;)
                foreach (Control x in all.Pop().Controls) { view = view ?? x as ViewCtrl; all.Push(x); }
            return focus;
        }

        internal static void Edit(MfcCommand command)
        {
            Control focus = Focused(out ViewCtrl view);
            if (focus is TextBoxBase t)
            {
                if (command == MfcCommand.ID_EDIT_UNDO) t.Undo(); else if (command == MfcCommand.ID_EDIT_CUT) t.Cut();
                else if (command == MfcCommand.ID_EDIT_COPY) t.Copy(); else if (command == MfcCommand.ID_EDIT_PASTE) t.Paste();
                else if (command == MfcCommand.ID_EDIT_SELECT_ALL) t.SelectAll();
            }
            else if (view != null && command == MfcCommand.ID_EDIT_COPY) Clipboard.SetText(view.Content);
        }
        public static void RefreshCalendarToolbar() { }
        public static void RefreshAppointmentDetailToolbar() { }
        /// <summary>Converts the host's old form files; this host has none.</summary>
        public static void ConvertForms() { }

        public static bool IsWindowAChildWindowOf(int parentHWnd, int hWnd)
        {
            for (Control c = Control.FromHandle((IntPtr)hWnd)?.Parent; c != null; c = c.Parent)
                if (c.Handle == (IntPtr)parentHWnd) return true;
            return false;
        }

        public static IntPtr GetHandleToActiveSchedulerInstance()
        {
            return s_Scheduler != null && !s_Scheduler.IsDisposed ? s_Scheduler.Handle : IntPtr.Zero;
        }

        /// <summary>A message to a host dialog; the dialog's reply comes from LegacySettings under the message's name.</summary>
        public static object SendUniversalMessage(IntPtr hDialog, string message, object[] args)
        {
            // The Patients dialog keeps the pending patient's side panel it is handed and closes it when it closes.
            Form dialog = Control.FromHandle(hDialog)?.FindForm();
            if (message == "LoadPendingPatient" && dialog != null && args.Length > 1 && args[1] is Form panel)
                dialog.FormClosed += (s, e) => { if (!panel.IsDisposed) panel.Close(); };
            return LegacySettings.Answer(message)?.ToString() ?? "";
        }
        #endregion

        #region BillFlash (the practice's ePay credentials are the answer of the host's BillFlash set-up dialog)
        public static bool AreBillFlashCredentialsSet() { return IsPracticeOpened() && LegacySettings.Answer("BillFlash") is JArray a && a.Count > 0; }

        public static void RetrieveBillFlashPracticeInformation(ref string p1, ref string p2, ref string p3, ref string p4,
            ref string p5, ref string p6, ref string p7, ref string p8)
        {
            string[] v = (LegacySettings.Answer("BillFlash") as JArray)?.Select(t => (string)t).ToArray() ?? new string[0];
            Func<int, string> at = i => i < v.Length ? v[i] : "";
            p1 = at(0); p2 = at(1); p3 = at(2); p4 = at(3); p5 = at(4); p6 = at(5); p7 = at(6); p8 = at(7);
        }

        public static void PassInRemitDataToApplyPatientPmtDialog(IntPtr hDialog, string data) { RemitData(hDialog, data); }
        public static void UnselectRemitDataInApplyPatientPmtDialog(IntPtr hDialog) { RemitData(hDialog, null); }

        static void RemitData(IntPtr hDialog, string data)
        {
            if (!(Control.FromHandle(hDialog)?.Parent is ViewCtrl view)) return;
            view.RemitData = data;
            view.ShowData(data);
        }
        #endregion
    }

    /// <summary>The host's views the A/R tool opens, each as a legacy view titled after it.</summary>
    public static class LegacyLaunch
    {
        public class AssignAgentParams
        {
            public string User = "";
            public string Task = "";
            public DateTime DueDate = DateTime.MinValue;
        }

        static void View(string title, int formType = -1) { MfcAppAdapter.Current?.Launch(formType, MfcCommand.NONE, title); }

        public static void ChargesPaymentsView(string chartNo, int billingNo) { View("Charges and Payments " + chartNo + " / " + billingNo); }
        public static void CollectionNotesViewAppend(List<int> billings) { View("Collection Notes " + string.Join(", ", billings), 2); }
        public static void InsuranceView(string insuranceCode) { View("Insurance " + insuranceCode); }
        public static void PatientView(string chartNo) { View("Patient " + chartNo); }
        public static void CollectionDetailView(ManagedCollectItem item) { View("Collection Detail " + item.szChart + " / " + item.BillingNo); }
        public static void BillFlashEview(string chartNo) { View("BillFlash eView " + chartNo); }

        /// <summary>The assign-agent dialog's answer from LegacySettings ("AssignAgent": User, Task, DueDate); none = cancelled.</summary>
        public static AssignAgentParams AssignAgentDlg(IntPtr owner, string agent, bool reassign)
        {
            JToken a = LegacySettings.Answer("AssignAgent");
            if (a == null) return null;
            return new AssignAgentParams
            {
                User = (string)a["User"] ?? "", Task = (string)a["Task"] ?? "",
                DueDate = a["DueDate"] == null ? DateTime.MinValue : (DateTime)a["DueDate"]
            };
        }
    }

    /// <summary>A billing's collection state as the host's collection detail view takes it.</summary>
    public class ManagedCollectItem
    {
        public string szLastName, szChart, szResponsibleCode, szResponsibleName, szTaskCode, szCollectAgent;
        public int BillingNo, nResponsibleIsFld, nWorkTaskID, lInsuranceResponsible;
        public bool bHasNotes;
        public double dblTotal;
        public DateTime lCompletedDate, lDueDate;
        public sbyte cType;
    }
}
