/*
 * Builds the application's MDI child windows and modal dialogs, and shows message boxes parented
 * to the right window. Each modal dialog created by CreateNShowDialog is pushed onto a static
 * stack. The top of that stack owns the next dialog and any message box shown without an explicit
 * parent. The stack is popped when a dialog's handle is destroyed, and emptying it re-enables the
 * docks and top-level windows that showing a dialog disabled. The static constructor publishes
 * entry points on ValleRiaCallback so that other code can open dialogs by enum name and launch
 * modules.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Welnenix.Platform;
using static Welnenix.Platform.Win32;

namespace ValleRia.Forms
{
    using Welnenix.Legacy;
    using Welnenix.Platform.Delegates;
    using ValleRia.Modules.DralerexIcd10Search;
    using ValleRia.Modules.AutoRemind;

    public static class FrmCreator
    {
        /// <summary>
        /// The most recent MDI form built by CreateNShowMDIForm; each call overwrites it and
        /// returns it.
        /// </summary>
        static private BaseFrmMDI _lastMDIFormCreated = null;
        /// <summary>
        /// The dialog built by the switch in CreateNShowDialog; the rest of that method configures,
        /// pushes and shows it.
        /// </summary>
        static private BaseFrmModal _lastModalFormCreated = null;
        /// <summary>
        /// The owner chosen for the newest dialog; ShowProgressDialogEx needs it because it calls
        /// ShowDialog itself after creating the dialog unshown.
        /// </summary>
        static private IWin32Window _lastOwner = null;
        /// <summary>
        /// Open dialogs, newest on top; an empty stack means Global.MainForm acts as owner and
        /// default message-box parent.
        /// </summary>
        static private Stack<Form> _ModalStack = new Stack<Form>();
        
        /// <summary>
        /// Lock taken only by ShowProgressDialogEx, around creating and configuring the progress
        /// dialog.
        /// </summary>
        private static object _CS_FrmCreator = new object();

        /// <summary>
        /// Runs before the first use of FrmCreator, so the callbacks stay unassigned until
        /// something touches this class.
        /// </summary>
        static FrmCreator()
        {
            // The string-based overload lets callers name a dialog, for example
            // "SHOW_PRACTICE_LIST", and get the DialogResult back as text such as "OK".
            ValleRiaCallback.CreateNShowDialog_Method = CreateNShowDialog2;

            ValleRiaCallback.LaunchAutoRemindForAppointment = AutoRemindModel.LaunchAppointment;
            ValleRiaCallback.LaunchAutoRemindForPatient = AutoRemindModel.LaunchPatient;
            ValleRiaCallback.LaunchDralerexIcd10Lookup = MainDlgPresenter.Run;
        }
        
        /// <summary>
        /// Matches CreateNShowMessageBox so that the call can be marshalled with
        /// ISynchronizeInvoke.Invoke.
        /// </summary>
        private delegate DialogResult ShowMessageBoxDelegate(IWin32Window parent, string Title, string Text, MessageBoxButtons MsgBoxButtons, MessageBoxIcon MsgBoxIcon);
        
        /// <summary>
        /// A parent that is not an ISynchronizeInvoke, including null, shows the box on the calling
        /// thread; a control owned by another thread re-runs this method on that thread.
        /// </summary>
        static private DialogResult CreateNShowMessageBox(IWin32Window parent, string Title, string Text, MessageBoxButtons MsgBoxButtons, MessageBoxIcon MsgBoxIcon)
        {
            ISynchronizeInvoke invoker = null;
            
            if (parent is ISynchronizeInvoke)
                invoker = parent as ISynchronizeInvoke;
            
            // Invoke blocks until the UI thread returns, and its boxed result is cast back to
            // DialogResult.
            if (invoker != null && invoker.InvokeRequired)
                return (DialogResult)invoker.Invoke(new ShowMessageBoxDelegate(CreateNShowMessageBox), new object[] { parent, Title, Text, MsgBoxButtons, MsgBoxIcon });

            // MsgBox.Show takes the text before the title, the reverse of this method's
            // parameters, and always uses the main form's icon.
            return MsgBox.Show(parent, Text, Title, MsgBoxButtons, MsgBoxIcon, Global.MainForm.Icon);
        }

        public static DialogResult ShowMessageBoxCustom(IWin32Window parent, string Title, string Text, MessageBoxButtons MsgBoxButtons, MessageBoxIcon MsgBoxIcon)
        {
            return CreateNShowMessageBox(parent, Title, Text, MsgBoxButtons, MsgBoxIcon);
        }

        /// <summary>
        /// Each parentless overload below parents the box to the top dialog if one is open,
        /// otherwise to the main form, so the box appears over whatever is modal.
        /// </summary>
        public static DialogResult ShowMessageBoxCustom(string Title, string Text, MessageBoxButtons MsgBoxButtons, MessageBoxIcon MsgBoxIcon)
        {
            if (GetTopDialogForm() == null)
            {
                return FrmCreator.CreateNShowMessageBox(Global.MainForm, Title, Text, MsgBoxButtons, MsgBoxIcon);
            }
            else
                return FrmCreator.CreateNShowMessageBox(FrmCreator.GetTopDialogForm(), Title, Text, MsgBoxButtons, MsgBoxIcon);
        }

        /// <summary>
        /// The overload pairs differ only in icon: None here, Asterisk for info, Hand for error and
        /// Exclamation for warning, all with an OK button.
        /// </summary>
        public static DialogResult ShowMessageBox(IWin32Window parent, string Title, string Text)
        {
            return CreateNShowMessageBox(parent, Title, Text, MessageBoxButtons.OK, MessageBoxIcon.None);
        }
        public static DialogResult ShowMessageBox(string Title, string Text)
        {
            if (GetTopDialogForm() == null)
            {
                return FrmCreator.CreateNShowMessageBox(Global.MainForm, Title, Text, MessageBoxButtons.OK, MessageBoxIcon.None);
            }
            else
                return FrmCreator.CreateNShowMessageBox(FrmCreator.GetTopDialogForm(), Title, Text, MessageBoxButtons.OK, MessageBoxIcon.None);
        }
        public static DialogResult ShowMessageBoxInfo(IWin32Window parent, string Title, string Text)
        {
            return CreateNShowMessageBox(parent, Title, Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
        public static DialogResult ShowMessageBoxInfo(string Title, string Text)
        {
            if (GetTopDialogForm() == null)
            {
                return FrmCreator.CreateNShowMessageBox(Global.MainForm, Title, Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
                return FrmCreator.CreateNShowMessageBox(FrmCreator.GetTopDialogForm(), Title, Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
        public static DialogResult ShowMessageBoxError(IWin32Window parent, string Title, string Text)
        {
            return CreateNShowMessageBox(parent, Title, Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
        public static DialogResult ShowMessageBoxError(string Title, string Text)
        {
            if (GetTopDialogForm() == null)
            {
                return FrmCreator.CreateNShowMessageBox(Global.MainForm, Title, Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            else
                return FrmCreator.CreateNShowMessageBox(FrmCreator.GetTopDialogForm(), Title, Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
        public static DialogResult ShowMessageBoxWarning(IWin32Window parent, string Title, string Text)
        {
            return CreateNShowMessageBox(parent, Title, Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
        public static DialogResult ShowMessageBoxWarning(string Title, string Text)
        {
            if (GetTopDialogForm() == null)
            {
                return FrmCreator.CreateNShowMessageBox(Global.MainForm, Title, Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
                return FrmCreator.CreateNShowMessageBox(FrmCreator.GetTopDialogForm(), Title, Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        /// <summary>
        /// NONE, or any unlisted value, yields a bare BaseFrmMDI that is returned without a parent,
        /// settings or showing; every listed type is wired up fully.
        /// </summary>
        public static BaseFrmMDI CreateNShowMDIForm(CSharp_MDIForms formType, bool bShow)
        {
            switch (formType)
            {
                case CSharp_MDIForms.WELNENIX_WEB_BROWSER:
                    _lastMDIFormCreated = new MaximizedWebBrowserFrm();
                    break;

                case CSharp_MDIForms.PENDING_PATIENTS_LIST:
                    _lastMDIFormCreated = new PendingPatients();
                    break;

                case CSharp_MDIForms.PENDING_PATIENT_INFO:
                    _lastMDIFormCreated = new PendingPatientInfo();
                    break;

                case CSharp_MDIForms.NONE:
                default:
                    _lastMDIFormCreated = new BaseFrmMDI();
                    break;
            }

            if (formType != CSharp_MDIForms.NONE)
            {
                // Captured in a local so that the handler closes this form and not whatever the
                // static field holds later.
                BaseFrmMDI createdForm = _lastMDIFormCreated;
                EventHandler eh = delegate
                {
                    createdForm.Close();
                };

                // CloseAllEvent lets a single signal close every open MDI form built here.
                CallIntoLegacyWelnenix.CloseAllEvent += eh;

                // The handler is removed on close so that the static event no longer references
                // the closed form or calls Close on it again.
                _lastMDIFormCreated.FormClosed += delegate
                {
                    CallIntoLegacyWelnenix.CloseAllEvent -= eh;
                };

                // Making the form an MDI child before loading settings and showing it keeps it
                // inside the main window.
                _lastMDIFormCreated.MdiParent = Global.MainForm;
                _lastMDIFormCreated.LoadAllInitialWindowSettings();

                if (bShow)
                    _lastMDIFormCreated.Show();
            }

            return _lastMDIFormCreated;
        }

        /// <summary>
        /// Returns IntPtr.Zero when no dialog is on the stack; reading Handle creates the handle if
        /// the top dialog has none yet.
        /// </summary>
        static public IntPtr GetTopDialogHWND()
        {
            if (_ModalStack.Count >= 1)
            {
                return _ModalStack.Peek().Handle;
            }
            else
                return IntPtr.Zero;
        }

        static public Form GetTopDialogForm()
        {
            if (_ModalStack.Count >= 1)
            {
                return _ModalStack.Peek();
            }
            else
                return null;
        }

        /// <summary>
        /// Wraps the fixed values in a ConfigureShowProgress delegate that copies them into its ref
        /// parameters, for example nMin 0 and nMax 100, and then defers to ShowProgressDialogEx.
        /// </summary>
        public static DialogResult ShowProgressDialog
            (bool bEnableUserCancel, bool bEnableThreadCancel, string Title,
             int nMin, int nMax, Intermediator intermediator, CalledUponClosed closecall)
        {
            ConfigureShowProgress config = delegate(
                ref bool _bEnableUserCancel, ref bool _bEnableThreadCancel, ref string _Title, ref int _nMin, ref int _nMax)
                {
                    _bEnableUserCancel = bEnableUserCancel;
                    _bEnableThreadCancel = bEnableThreadCancel;
                    _Title = Title;
                    _nMin = nMin;
                    _nMax = nMax;
                };

            return ShowProgressDialogEx(config, intermediator, closecall);    
        }

        /// <summary>
        /// Creates the progress dialog without showing it, so it is pushed and its owner is
        /// recorded, then configures it and shows it modally. Returns Abort if the top dialog is
        /// not a ModalShowProgress or no owner was recorded.
        /// </summary>
        public static DialogResult ShowProgressDialogEx(ConfigureShowProgress config,
             Intermediator intermediator, CalledUponClosed closecall)
        {
            ModalShowProgress modal = null;

            IWin32Window owner = null;

            lock (_CS_FrmCreator)
            {
                object emptyTag = null;
                // With bCallShowDialog false, the docks and top-level windows are not disabled and
                // ShowDialog is not called here.
                CreateNShowDialog(CSharp_Dialogs.SHOW_PROGRESS_DIALOG, ref emptyTag, false);

                if (GetTopDialogForm() is ModalShowProgress)
                {
                    modal = (ModalShowProgress)GetTopDialogForm();
                    modal.Config = config;
                    modal.Intermediator = intermediator;
                    modal.CloseCall = closecall;
                    owner = FrmCreator._lastOwner;
                }
            }

            // ShowDialog runs outside the lock, so the lock is not held for the dialog's lifetime.
            if (modal != null && owner != null)
                return modal.ShowDialog(owner);
            else
                return DialogResult.Abort;
        }

        public static DialogResult CreateNShowDialog(CSharp_Dialogs dialogType, ref Object Tag)
        {
            return CreateNShowDialog(dialogType, ref Tag, true);
        }

        /// <summary>
        /// Enum.Parse is case-sensitive and throws ArgumentException for a name that is not a
        /// CSharp_Dialogs member.
        /// </summary>
        public static String CreateNShowDialog2(string CSharp_Dialogs_dialogType, ref Object Tag)
        {
            return CreateNShowDialog((CSharp_Dialogs)Enum.Parse(typeof(CSharp_Dialogs), CSharp_Dialogs_dialogType), ref Tag).ToString();
        }

        public static DialogResult CreateNShowDialog(CSharp_Dialogs dialogType)
        {
            Object Tag = null;
            return CreateNShowDialog(dialogType, ref Tag, true);
        }

        /// <summary>
        /// Core path: build the dialog, load its settings, pick its owner, push it, pass Tag in,
        /// optionally show it modally, and copy Tag back out through the ref parameter.
        /// </summary>
        public static DialogResult CreateNShowDialog(CSharp_Dialogs dialogType, ref Object Tag, bool bCallShowDialog)
        {
            switch (dialogType)
            {

                case CSharp_Dialogs.PROMPT_FOR_SQL_DEFAULT_CREDENTIALS:
                    _lastModalFormCreated = new ModalSQLDefaultCredentials();
                    break;

                case CSharp_Dialogs.SHOW_PRACTICE_LIST:
                    _lastModalFormCreated = new ModalShowPracticeList();
                    break;

                case CSharp_Dialogs.BROWSE_FOR_PRACTICE:
                    _lastModalFormCreated = new ModalBrowsePractice();
                    break;

                case CSharp_Dialogs.CREATE_NEW_PRACTICE:
                    _lastModalFormCreated = new ModalNewPractice();
                    break;

                case CSharp_Dialogs.MANAGE_SQL_LOGINS:
                    _lastModalFormCreated = new ModalSQLManageLogins();
                    break;

                case CSharp_Dialogs.DAL_LEGACY_DBMOVE:
                    _lastModalFormCreated = new ModalDALLegacyDBMove();
                    break;

                case CSharp_Dialogs.AUTH_FOR_SQL_ADMIN:
                    _lastModalFormCreated = new ModalConfirmSACredential();
                    break;

                case CSharp_Dialogs.SHOW_PROGRESS_DIALOG:
                    _lastModalFormCreated = new ModalShowProgress();
                    break;

                case CSharp_Dialogs.TOOLS_SET_ICD:
                    _lastModalFormCreated = new ModalToolsSetICD();
                    break;

                case CSharp_Dialogs.PATIENT_INTAKE_VIEWER:
                    _lastModalFormCreated = new PatientIntakeViewer();
                    break;

                default:
                    break;
            }

            // Settings are loaded before ShowDialog so that the saved position and size apply when
            // the dialog opens.
            _lastModalFormCreated.LoadAllInitialWindowSettings();

            //we need to handle this event because we might have lingering references to the dialog in dotNET
            _lastModalFormCreated.HandleDestroyed += _lastModalFormCreated_HandleDestroyed;


            IWin32Window owner = null;
            
            // Nesting example: a dialog opened while ModalNewPractice is showing is owned by
            // ModalNewPractice, and the first dialog is owned by the main form.
            if (_ModalStack.Count == 0)
            {
                owner = Global.MainForm;
            }
            else
            {
                owner = _ModalStack.Peek();
            }

            _lastOwner = owner;
            // Pushed before ShowDialog so that code running while it is open, such as parentless
            // message boxes, sees it as the top dialog.
            _ModalStack.Push(_lastModalFormCreated);
            // Tag carries input into the dialog; the dialog may replace it before it closes.
            _lastModalFormCreated.Tag = Tag;
            DialogResult res = DialogResult.None;
            if (bCallShowDialog)
            {
                // Only a dialog that is actually shown disables the docks and legacy top-level
                // windows; HandleDestroyed re-enables them once the stack is empty.
                LytecMainActions.Handle_DocksEnable(false);
                CallIntoLegacyWelnenix.EnableDisableTopLevelWindows(false);
                res = _lastModalFormCreated.ShowDialog(owner);
            }
            // When the dialog was not shown, Tag comes back unchanged and the result is None.
            Tag = _lastModalFormCreated.Tag;
            return res;
        }

        /// <summary>
        /// Pops the top entry without checking the sender, so the stack stays in step only if
        /// dialogs are destroyed newest first.
        /// </summary>
        private static void _lastModalFormCreated_HandleDestroyed(object sender, EventArgs e)
        {
            _ModalStack.Pop();
            if (_ModalStack.Count == 0)
            {
                LytecMainActions.Handle_DocksEnable(true);
                CallIntoLegacyWelnenix.EnableDisableTopLevelWindows(true);
            }
        }
    }
}
