// Stands in for the legacy application's callback registries (namespace WelnenixCallback): the shell hands them its
// functions and panels, the host keeps them and calls them back (see Host.cs).
using System;
using System.Drawing;
using System.Windows.Forms;
using CrossProduct.BillFlash;

namespace WelnenixCallback
{
    public static class BaseMfcAppAdapter
    {
        public static Action<IntPtr, Panel> PanelAttach;
        public static Action<int, Panel, int, Panel> PanelDialogAttach;
        public static Action<int, Panel> PanelViewAttach;
        public static Func<int, bool> DialogOrViewLaunch;
        public static Action<int, Panel, string> PanelDialogDirectAttach;

        public static void AssignMfcPanelAttachHandler(Action<IntPtr, Panel> f) { PanelAttach = f; }
        public static void AssignMfcPanelDialogAttachHandler(Action<int, Panel, int, Panel> f) { PanelDialogAttach = f; }
        public static void AssignMfcPanelViewAttachHandler(Action<int, Panel> f) { PanelViewAttach = f; }
        public static void AssignMfcDialogOrViewLaunchAttachHandler(Func<int, bool> f) { DialogOrViewLaunch = f; }
        public static void AssignMfcPanelDialogDirectAttachHandler(Action<int, Panel, string> f) { PanelDialogDirectAttach = f; }
    }

    public static class FormObjectCreator
    {
        public static Form MainForm;
        public static Func<int, Form> CreateForm;
        public static Action<Size, bool, string, int, string> SetInitialProperties;
        public static Action<Form, int> SetToPosition;
        public static Func<Form, bool> SupportsCrossPanelTabbing;
        public static Func<Form, Panel[]> GetPanelsInOrder;
        public static Func<Form, Panel> GetLastTabStop;
        public static Func<IntPtr> GetTopDialogHWND;

        public static void AssignWelnenixMainForm(Form mainForm) { MainForm = mainForm; }
        public static void AssignObjectCreatorFunction(Func<int, Form> f) { CreateForm = f; }
        public static void AssignInitPropertySetterFunction(Action<Size, bool, string, int, string> f) { SetInitialProperties = f; }
        public static void AssignSetToPositionFunction(Action<Form, int> f) { SetToPosition = f; }
        public static void AssignGetTopDialogHWND(Func<IntPtr> f) { GetTopDialogHWND = f; }

        public static void AssignCrossPanelTabbingFunctions(Func<Form, bool> supports, Func<Form, Panel[]> panelsInOrder, Func<Form, Panel> lastTabStop)
        {
            SupportsCrossPanelTabbing = supports; GetPanelsInOrder = panelsInOrder; GetLastTabStop = lastTabStop;
        }

        public static bool DoesFormSupportCrossTabbing(Form form)
        {
            return form != null && SupportsCrossPanelTabbing != null && SupportsCrossPanelTabbing(form);
        }
    }

    public static class WelnenixLegacyOpenClosePractice
    {
        public static Action OpenPractice, ClosePractice;
        public static Action<bool> ApplicationEnable;

        public static void AssignFunctionOpenPractice(Action f) { OpenPractice = f; }
        public static void AssignFunctionClosePractice(Action f) { ClosePractice = f; }
        public static void AssignFunctionApplicationEnable(Action<bool> f) { ApplicationEnable = f; }
    }

    public static class WelnenixRibbonBtEnableDisable
    {
        public static Action<string, bool> RibbonButtonShowHide;

        public static void AssignRibbonButtonShowHideFunction(Action<string, bool> f) { RibbonButtonShowHide = f; }
    }

    public static class WelnenixLegacySkinning
    {
        public static Action ApplySkin;
        public static Action<string, string, int> LoadSkinForWindow;
        public static Action<bool> AutoApplyNewThreads, AutoApplyNewWindows;

        public static void AssignSkinningFunctions(Action applySkin, Action<string, string, int> loadSkinForWindow,
            Action<bool> autoApplyNewThreads, Action<bool> autoApplyNewWindows)
        {
            ApplySkin = applySkin; LoadSkinForWindow = loadSkinForWindow;
            AutoApplyNewThreads = autoApplyNewThreads; AutoApplyNewWindows = autoApplyNewWindows;
        }
    }

    public static class WelnenixLegacyAllRemainingCallbacks
    {
        public static Func<string, ePayTokenResult> BillFlashPooling;
        public static Action<string, IntPtr> BillFlashRemitHasBeenProcessed;
        public static Action<IntPtr, bool> BillFlashRemitPanelEnableDisable;
        public static Action<IntPtr> BillFlashRefresh;
        public static Func<string, string, string, string, string, string, string, string, string, string, string, string, bool> BillFlashInsertNew;
        public static Func<int, string[], bool> ShowCrystalReport;

        public static void AssignBillFlashPoolingFunc(Func<string, ePayTokenResult> f) { BillFlashPooling = f; }
        public static void AssignBillFlashRemitHasBeenProcessedFunc(Action<string, IntPtr> f) { BillFlashRemitHasBeenProcessed = f; }
        public static void AssignBillFlashRemitPanelEnableDisable(Action<IntPtr, bool> f) { BillFlashRemitPanelEnableDisable = f; }
        public static void AssignBillFlashRefresh(Action<IntPtr> f) { BillFlashRefresh = f; }
        public static void AssignBillFlashInsertNew(Func<string, string, string, string, string, string, string, string, string, string, string, string, bool> f) { BillFlashInsertNew = f; }
        public static void AssignShowCrystalReportFunc(Func<int, string[], bool> f) { ShowCrystalReport = f; }
    }

    /// <summary>Panels the calendar docks and each scheduler hand over; a null panel leaves the kept one.</summary>
    public static class WelnenixLegacyCalendar
    {
        public delegate void ShowCalendarDocksDelegate();
        public static Panel Calendar, AppointmentGrid, AppointmentDetail, AppointmentButtons;
        public static ShowCalendarDocksDelegate ShowDocks, HideDocks;

        public static void SetCalendarPanels(Panel calendar, Panel appointmentGrid, Panel appointmentDetail, Panel appointmentButtons)
        {
            Calendar = calendar ?? Calendar; AppointmentGrid = appointmentGrid ?? AppointmentGrid;
            AppointmentDetail = appointmentDetail ?? AppointmentDetail; AppointmentButtons = appointmentButtons ?? AppointmentButtons;
        }

        public static void AssignCalendarDocksFunctions(ShowCalendarDocksDelegate show, ShowCalendarDocksDelegate hide) { ShowDocks = show; HideDocks = hide; }
    }

    // The notes and preview forms hand the host the panels its windows live in; the host keeps the latest ones.
    public static class WelnenixLegacyPatientNotes
    {
        public static Panel[] Panels;
        public static void SetPatientNotes(Panel notes, Panel format, Panel save, Panel noteType, Panel dateDescription) { Panels = new[] { notes, format, save, noteType, dateDescription }; }
    }

    public static class WelnenixLegacyCollectionNotes
    {
        public static Panel[] Panels;
        public static void SetCollectionNotes(Panel notes, Panel format, Panel save) { Panels = new[] { notes, format, save }; }
    }

    public static class WelnenixLegacyJournalNotes
    {
        public static Panel[] Panels;
        public static void SetJournalNotes(Panel notes, Panel format, Panel save, Panel dateDescription) { Panels = new[] { notes, format, save, dateDescription }; }
    }

    public static class WelnenixLegacyInsuranceNarrativeNotesView
    {
        public static Panel[] Panels;
        public static void SetInsuranceNarrativeNotes(Panel notes, Panel format, Panel save, Panel dateDescription, Panel narrEdiNotes) { Panels = new[] { notes, format, save, dateDescription, narrEdiNotes }; }
    }

    public static class WelnenixLegacyReportPreview
    {
        public static Panel[] Panels;
        public static void SetReportPreviewPanels(Panel preview, Panel buttons) { Panels = new[] { preview, buttons }; }
    }
}
