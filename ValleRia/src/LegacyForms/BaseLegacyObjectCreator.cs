/*
 * Builds the legacy forms that the legacy side requests by number, and exposes positioning and
 * cross-panel tab helpers to it. AssignCreator registers these static functions with
 * WelnenixCallback.FormObjectCreator, and the int-taking variants cast the number to the matching
 * enum. CreateForm keeps the newest form in _lastFormCreated, and SetInitialPropertiesI acts on
 * that form, so properties must be set after the create call they belong to.
 */
using System.Drawing;
using System.Windows.Forms;
using Application = System.Windows.Forms.Application;

namespace ValleRia.LegacyForms
{
    /// <summary>
    /// This class creates all legacy objects ... for the legacy dlls.  The job of this class is to create legacy objects.
    /// </summary>
    internal class BaseLegacyObjectCreator
    {
        /// <summary>
        /// Form targeted by SetInitialPropertiesI; each CreateForm call replaces it.
        /// </summary>
        private static BaseLegacyFrm _lastFormCreated;

        #region FORMS FACTORY TYPE DEFINITIONS

        public static Form CreateForm(CSharpFormLauncher formType)
        {
            switch (formType)
            {
                case CSharpFormLauncher.LAUNCH_SCHEDULE_APPOINTMENTS:
                    _lastFormCreated = new ScheduleAppointmentsFrm();
                    break;
                case CSharpFormLauncher.LAUNCH_COLLECTION_NOTES:
                    _lastFormCreated = new CollectionNotes();
                    break;
                case CSharpFormLauncher.LAUNCH_PATIENT_NOTES:
                    _lastFormCreated = new PatientNotes();
                    break;
                case CSharpFormLauncher.LAUNCH_JOURNAL_VIEW:
                    _lastFormCreated = new JournalNotes();
                    break;
                case CSharpFormLauncher.LAUNCH_NARRATIVE_VIEW:
                    _lastFormCreated = new InsuranceNarrativeNotesView();
                    break;
                case CSharpFormLauncher.LAUNCH_REPORT_PREVIEW_VIEW:
                    _lastFormCreated = new ReportPreviewFrm();
                    break;
                case CSharpFormLauncher.LAUNCH_APPLY_PATIENT_PAYMENT:
                    _lastFormCreated = new ApplyPatientPaymentFrm();
                    break;
                case CSharpFormLauncher.LAUNCH_NIL:
                    _lastFormCreated = new BaseLegacyFrm();
                    break;
                default:
                    _lastFormCreated = new BaseLegacyFrm();
                    break;
            }

            // Only LAUNCH_NIL skips MDI parenting and loading the initial window settings. An
            // unrecognised value creates the same BaseLegacyFrm but still goes through this step.
            if (formType != CSharpFormLauncher.LAUNCH_NIL)
            {
                _lastFormCreated.MdiParent = Global.MainForm;
                _lastFormCreated.LoadAllInitialWindowSettings();
            }

            return _lastFormCreated;
        }

        public static Form CreateFormI(int formType)
        {
            return CreateForm((CSharpFormLauncher) formType);
        }

        public static void SetInitialPropertiesI(Size minWidthNHeight, bool bAllowResize, string WindowText, int pos, string WindowName)
        {
            // Before any CreateForm call there is no target form, so the call does nothing.
            if (_lastFormCreated == null)
            {
                return;
            }

            _lastFormCreated.SetInitialProperties(minWidthNHeight, bAllowResize, WindowText, (CSharpFormStartPosition) pos, WindowName);
        }

        /// <summary>
        /// A number matching no CSharpFormStartPosition member reaches the default case of
        /// SetToPosition and centers the form.
        /// </summary>
        public static void SetToPositionI(Form form, int CFormStartPosition)
        {
            BaseLegacyFunctions.SetToPosition(form, (CSharpFormStartPosition) CFormStartPosition);
        }

        /// <summary>
        /// Cross-panel tabbing is available only to forms implementing ISupportPanelCrossTabbing.
        /// The two getters below return null for any other form, including a null one.
        /// </summary>
        public static bool SupportsCrossPanelTabbing(Form form)
        {
            if (form is ISupportPanelCrossTabbing)
            {
                return true;
            }

            return false;
        }

        public static Panel[] GetPanelsInOrder(Form form)
        {
            if (SupportsCrossPanelTabbing(form))
            {
                return ((ISupportPanelCrossTabbing) form).GetPanelsInOrder();
            }

            return null;
        }

        public static Panel GetLastTabStop(Form form)
        {
            if (SupportsCrossPanelTabbing(form))
            {
                return ((ISupportPanelCrossTabbing) form).GetTabStop();
            }

            return null;
        }

        #endregion

        /// <summary>
        /// Each registration hands a static method from here or from FrmCreator to the callback
        /// hub, which is the route by which the legacy side reaches them.
        /// </summary>
        public static void AssignCreator(WelnenixMainForm MainForm)
        {
            WelnenixCallback.FormObjectCreator.AssignWelnenixMainForm(MainForm);
            WelnenixCallback.FormObjectCreator.AssignObjectCreatorFunction(CreateFormI);
            WelnenixCallback.FormObjectCreator.AssignInitPropertySetterFunction(SetInitialPropertiesI);
            WelnenixCallback.FormObjectCreator.AssignSetToPositionFunction(SetToPositionI);
            WelnenixCallback.FormObjectCreator.AssignCrossPanelTabbingFunctions(SupportsCrossPanelTabbing, GetPanelsInOrder, GetLastTabStop);
            WelnenixCallback.FormObjectCreator.AssignGetTopDialogHWND(ValleRia.Forms.FrmCreator.GetTopDialogHWND);
        }
    }
}
