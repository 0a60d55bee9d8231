/*
 * Manages the scheduler MDI form and the two dock panes, calendar and appointment detail, that
 * every open scheduler form shares through static fields. SetAppointmentRelatedDockV must run
 * before the first form is built, because the constructor uses the stored dock manager and panels.
 * The first form to open loads the saved pane preferences from the legacy side and shows the
 * panes; later forms only add their event handlers. Dock manager events keep the visibility flags
 * current, and the toggle methods flip and save the preferences. Minimizing or closing the last
 * unminimized scheduler form hides all panes.
 */
using System;
using ValleRia;

namespace ValleRia.LegacyForms
{
    public class ScheduleAppointmentsFrm: BaseLegacyFrm
    {
        /// <summary>
        /// Set once by SetAppointmentRelatedDockV and shared by every scheduler form.
        /// </summary>
        static Infragistics.Win.UltraWinDock.UltraDockManager _ultraDockMgr = null;
        static System.Windows.Forms.Panel s_pnlCalendar          = null;
        static System.Windows.Forms.Panel s_pnlAppointmentDetail = null;

        /// <summary>
        /// User preference for each pane, loaded by the first form and saved on each toggle; it can
        /// differ from the actual visibility below.
        /// </summary>
        static bool s_bCalendarShow          = false;
        static bool s_bAppointmentDetailShow = false;
        /// <summary>
        /// Whether each pane is actually on screen, set only by the PaneDisplayed and PaneHidden
        /// handlers.
        /// </summary>
        static bool s_bIsCalendarVisible          = false;
        static bool s_bIsAppointmentDetailVisible = false;

        /// <summary>
        /// While set, the matching toggle method returns without acting, so a toggle arriving
        /// during ShowDocks or during the toggle's own Show or Close is ignored.
        /// </summary>
        static bool s_bTogglingCalendar      = false;
        static bool s_bTogglingAppointmentDetail = false;

        /// <summary>
        /// Number of open scheduler forms, incremented at the end of the constructor and
        /// decremented in FormClosed.
        /// </summary>
        static int s_nCountScheduler = 0;
        static bool s_bAllMinimized  = false;

        /// <summary>
        /// True only during HideDocks, so panes closed there do not change or save the stored
        /// preferences.
        /// </summary>
        static bool s_bHidingDocks = false;

        #region Static Functions
        static bool LoadCalendarDockSetting()
        {
            return Welnenix.Legacy.CallIntoLegacyWelnenix.LoadCalendarDockSetting();
        }
        static bool LoadAppointmentDetailDockSetting()
        {
            return Welnenix.Legacy.CallIntoLegacyWelnenix.LoadAppointmentDetailDockSetting();
        }
        static void SaveCalendarDockSetting(bool bVisible)
        {
            Welnenix.Legacy.CallIntoLegacyWelnenix.SaveCalendarDockSetting(bVisible);
        }
        static void SaveAppointmentDetailDockSetting(bool bVisible)
        {
            Welnenix.Legacy.CallIntoLegacyWelnenix.SaveAppointmentDetailDockSetting(bVisible);
        }
        /// <summary>
        /// Returns false as soon as it finds a scheduler child that is not minimized and is not
        /// formCurrent; null excludes no form. With no such child the result is true.
        /// </summary>
        static bool AllMinimized(System.Windows.Forms.Form formCurrent)
        {
            System.Windows.Forms.Form[] aForms = Global.MainForm.MdiChildren;
            foreach (System.Windows.Forms.Form it in aForms)
            {
                if (it is ScheduleAppointmentsFrm
                    && (it.WindowState != System.Windows.Forms.FormWindowState.Minimized)
                    && (it != formCurrent))
                {
                    // one calendar frm that's not minimized and it's not the frm going to be minimized
                    return false;
                }
            }
            // at this point, all other frms are minimized
            return true;
        }
        #endregion
        #region Generic Accessors
        internal System.Windows.Forms.Panel AppointmentGridPanel
        {
            get {
                return pnlAppointmentGrid;
            }
        }
        #endregion
        #region Factory Metod
        /// <summary>
        /// The view kind is set on the legacy side first, and LaunchSpecificForm then creates the
        /// form; a non-null result that is not a ScheduleAppointmentsFrm makes the cast throw.
        /// </summary>
        public static ScheduleAppointmentsFrm CreateSchedulerFrm()
        {
            Welnenix.Legacy.CallIntoLegacyWelnenix.SetCSharpSpecificViewToLaunch(Welnenix.Legacy.CSharpFormLauncher.Scheduler);
            return (ScheduleAppointmentsFrm)ValleRia.Global.MFCAdapter.LaunchSpecificForm();
        }

        public static System.Windows.Forms.Form LaunchSchedulerDefaultView()
        {
            ScheduleAppointmentsFrm formScheduler = ScheduleAppointmentsFrm.CreateSchedulerFrm();
            if (formScheduler != null)
            {
                // Hosts the legacy appointment-grid view inside the new form's grid panel; a null
                // form skips this and is returned as is.
                Global.MFCAdapter.CreateViewInsideOfPanel(
                    Welnenix.Legacy.MfcCommand.caform_scheduleappts,
                    formScheduler.AppointmentGridPanel
                    );
            }
            return formScheduler;
        }
        #endregion


        #region Event Delegates
        private void ScheduleAppointmentsFrm_Resize(object sender, EventArgs e)
        {
            System.Windows.Forms.FormWindowState eFormWindowsState = this.WindowState;
            if (eFormWindowsState == System.Windows.Forms.FormWindowState.Minimized)
            {
                // This form is counted too, and it is already minimized here; with two forms,
                // minimizing the second while the first is minimized hides the panes.
                s_bAllMinimized = AllMinimized(null);
                if (s_bAllMinimized == true)
                {
                    HideDocks();
                }
            }
            else if (s_bAllMinimized == true)
            {
                // Any non-minimized state after all forms were minimized brings the panes back
                // according to the stored preferences.
                s_bAllMinimized = false;
                ShowDocks();
            }
        }

        private void ScheduleAppointmentsFrm_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            // With the last form closed the panes are hidden outright; otherwise this closing form
            // is excluded, since it may still be unminimized and would keep the panes up.
            s_nCountScheduler--;
            if (s_nCountScheduler == 0)
            {
                HideDocks();
            }
            else
            {
                s_bAllMinimized = AllMinimized(this);
                if (s_bAllMinimized == true)
                    HideDocks();
            }
            // Removes the handlers this instance added in its constructor, as the dock manager and
            // panels outlive the form.
            _ultraDockMgr.PaneDisplayed -= new Infragistics.Win.UltraWinDock.PaneDisplayedEventHandler(_ultraDockMgr_PaneDisplayed);
            _ultraDockMgr.PaneHidden -= new Infragistics.Win.UltraWinDock.PaneHiddenEventHandler(_ultraDockMgr_PaneHidden);
            s_pnlCalendar.Paint -= new System.Windows.Forms.PaintEventHandler(s_pnlCalendar_Paint);
            s_pnlAppointmentDetail.Paint -= new System.Windows.Forms.PaintEventHandler(s_pnlAppointmentDetail_Paint);
        }

        private void ScheduleAppointmentsFrm_Deactivate(object sender, EventArgs e)
        {
        }
        private void ScheduleAppointmentsFrm_Activated(object sender, EventArgs e)
        {
        }

        #endregion

        /// <summary>
        /// Also hands the panels and the ShowDocks and HideDocks delegates to the legacy calendar
        /// callback.
        /// </summary>
        public static void SetAppointmentRelatedDockV(Infragistics.Win.UltraWinDock.UltraDockManager dockMgr, System.Windows.Forms.Panel Calendar, System.Windows.Forms.Panel AppointmentDetail)
        {
            _ultraDockMgr = dockMgr;
            s_pnlCalendar = Calendar;
            s_pnlAppointmentDetail = AppointmentDetail;
            WelnenixCallback.WelnenixLegacyCalendar.SetCalendarPanels(s_pnlCalendar, null, s_pnlAppointmentDetail, null);
            WelnenixCallback.WelnenixLegacyCalendar.AssignCalendarDocksFunctions(
                new WelnenixCallback.WelnenixLegacyCalendar.ShowCalendarDocksDelegate(ShowDocks),
                new WelnenixCallback.WelnenixLegacyCalendar.ShowCalendarDocksDelegate(HideDocks));
        }
        /// <summary>
        /// Hides every pane and disables both ribbon buttons without touching the preferences.
        /// </summary>
        public static void HideDocks()
        {
            s_bHidingDocks = true;
            _ultraDockMgr.HideAll();
            ValleRia.Ribbons.RibbonTools.EnableDisableRibbonButton("CalendarStateButton", false);
            ValleRia.Ribbons.RibbonTools.EnableDisableRibbonButton("AppointmentDetailStateButton", false);
            s_bHidingDocks = false;
        }

        /// <summary>
        /// Shows only panes whose preference is on and that are not already displayed, then enables
        /// both ribbon buttons and sets their pressed state from the preferences. The toggle guards
        /// are held during the ribbon calls so a toggle during them returns early.
        /// </summary>
        public static void ShowDocks()
        {
            if (s_pnlCalendar != null && s_bCalendarShow == true && s_bIsCalendarVisible != true)
            {
                _ultraDockMgr.PaneFromControl(s_pnlCalendar).Show();
            }
            if (s_pnlAppointmentDetail != null && s_bAppointmentDetailShow == true && s_bIsAppointmentDetailVisible != true)
            {
                _ultraDockMgr.PaneFromControl(s_pnlAppointmentDetail).Show();
            }
            s_bTogglingCalendar = true;
            s_bTogglingAppointmentDetail = true;
            ValleRia.Ribbons.RibbonTools.EnableDisableRibbonButton("CalendarStateButton", true);
            ValleRia.Ribbons.RibbonTools.EnableDisableRibbonButton("AppointmentDetailStateButton", true);
            ValleRia.Ribbons.RibbonTools.SetRibbonButtonState("AppointmentDetailStateButton", s_bAppointmentDetailShow);
            ValleRia.Ribbons.RibbonTools.SetRibbonButtonState("CalendarStateButton", s_bCalendarShow);
            s_bTogglingCalendar = false;
            s_bTogglingAppointmentDetail = false;
        }

        /// <summary>
        /// Acts on actual visibility, then flips and saves the preference; a visible calendar with
        /// preference true is closed and false is saved. Does nothing without a calendar panel or
        /// while a toggle or ShowDocks is running.
        /// </summary>
        public static void ToggleCalendarDock()
        {
            if (s_pnlCalendar != null && s_bTogglingCalendar != true)
            {
                s_bTogglingCalendar = true;
                if (s_bIsCalendarVisible == true)
                {
                    _ultraDockMgr.PaneFromControl(s_pnlCalendar).Close();
                }
                else
                {
                    _ultraDockMgr.PaneFromControl(s_pnlCalendar).Show();
                }
                if (s_bHidingDocks != true)
                {
                    s_bCalendarShow = !s_bCalendarShow;
                    SaveCalendarDockSetting(s_bCalendarShow);
                }
                s_bTogglingCalendar = false;
            }
        }
        /// <summary>
        /// Same steps as ToggleCalendarDock, for the appointment detail pane.
        /// </summary>
        public static void ToggleAppointmentDetailDock()
        {
            if (s_pnlAppointmentDetail != null && s_bTogglingAppointmentDetail != true)
            {
                s_bTogglingAppointmentDetail = true;
                if (s_bIsAppointmentDetailVisible == true)
                {
                    _ultraDockMgr.PaneFromControl(s_pnlAppointmentDetail).Close();
                }
                else
                {
                    _ultraDockMgr.PaneFromControl(s_pnlAppointmentDetail).Show();
                }
                if (s_bHidingDocks != true)
                {
                    s_bAppointmentDetailShow = !s_bAppointmentDetailShow;
                    SaveAppointmentDetailDockSetting(s_bAppointmentDetailShow);
                }
                s_bTogglingAppointmentDetail = false;
            }
        }

        #region Instance
        public override System.Drawing.Size GetMinWidthNHeight()
        {
            return new System.Drawing.Size(730, 450);
        }

        public override string GetWindowName()
        {
            // The window name is the numeric value of the legacy command, as a string.
            return ((int)Welnenix.Legacy.MfcCommand.caform_scheduleappts).ToString();
        }

        public override string GetInitWindowText()
        {
            return "Scheduler Appointment Form";
        }

        public ScheduleAppointmentsFrm()
        {
            InitializeComponent();
            // Gives the legacy calendar this form's grid and button panels, with null in the slots
            // that SetAppointmentRelatedDockV filled.
            WelnenixCallback.WelnenixLegacyCalendar.SetCalendarPanels(null, pnlAppointmentGrid, null, pnlAppointmentButtons);
            // Without a prior SetAppointmentRelatedDockV call these accesses fail with null
            // references. Each instance subscribes its own handlers to the shared objects.
            _ultraDockMgr.ShowPinButton = false;
            _ultraDockMgr.CaptionStyle = Infragistics.Win.UltraWinDock.CaptionStyle.VisualStudio2008;
            _ultraDockMgr.PaneFromControl(s_pnlCalendar).Settings.AllowPin = Infragistics.Win.DefaultableBoolean.False;
            _ultraDockMgr.PaneFromControl(s_pnlAppointmentDetail).Settings.AllowPin = Infragistics.Win.DefaultableBoolean.False;
            _ultraDockMgr.PaneDisplayed += new Infragistics.Win.UltraWinDock.PaneDisplayedEventHandler(_ultraDockMgr_PaneDisplayed);
            _ultraDockMgr.PaneHidden += new Infragistics.Win.UltraWinDock.PaneHiddenEventHandler(_ultraDockMgr_PaneHidden);
            s_pnlCalendar.Paint += new System.Windows.Forms.PaintEventHandler(s_pnlCalendar_Paint);
            s_pnlAppointmentDetail.Paint += new System.Windows.Forms.PaintEventHandler(s_pnlAppointmentDetail_Paint);

            if (s_nCountScheduler == 0)
            {
                // we only want to read the settings when this is the first one to open of this type
                s_bCalendarShow                   = LoadCalendarDockSetting();                          ;
                s_bAppointmentDetailShow          = LoadAppointmentDetailDockSetting();
                // Resets the other shared flags so state left by an earlier set of forms does not
                // carry over, then shows the panes.
                s_bIsCalendarVisible              = false;
                s_bIsAppointmentDetailVisible     = false;
                s_bTogglingCalendar               = false;
                s_bTogglingAppointmentDetail      = false;
                s_bAllMinimized                   = false;
                s_bHidingDocks                    = false;
                ShowDocks();
            }
            // Incremented only after the check above, so the first form sees zero.
            s_nCountScheduler++;
        }

        /// <summary>
        /// Each repaint of a shared panel asks the legacy side to refresh the matching toolbar.
        /// </summary>
        private void s_pnlAppointmentDetail_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            Welnenix.Legacy.CallIntoLegacyWelnenix.RefreshAppointmentDetailToolbar();
        }

        private void s_pnlCalendar_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            Welnenix.Legacy.CallIntoLegacyWelnenix.RefreshCalendarToolbar();
        }

        /// <summary>
        /// Panes are told apart by their control's Name; a hidden pane unpresses its ribbon button
        /// and clears its visibility flag but keeps its preference.
        /// </summary>
        private void _ultraDockMgr_PaneHidden(object sender, Infragistics.Win.UltraWinDock.PaneHiddenEventArgs e)
        {
            Infragistics.Win.UltraWinDock.DockableControlPane pane = e.Pane;
            if (pane.Control.Name == "AppointmentDetails")
            {
                ValleRia.Ribbons.RibbonTools.SetRibbonButtonState("AppointmentDetailStateButton", false);
                s_bIsAppointmentDetailVisible = false;
            }
            else if (pane.Control.Name == "Calendar")
            {
                ValleRia.Ribbons.RibbonTools.SetRibbonButtonState("CalendarStateButton", false);
                s_bIsCalendarVisible = false;
            }
        }
        /// <summary>
        /// Only records visibility; ShowDocks sets the ribbon button state.
        /// </summary>
        private void _ultraDockMgr_PaneDisplayed(object sender, Infragistics.Win.UltraWinDock.PaneDisplayedEventArgs e)
        {
            Infragistics.Win.UltraWinDock.DockableControlPane pane = e.Pane;
            if (pane.Control.Name == "AppointmentDetails")
            {
                s_bIsAppointmentDetailVisible = true;
            }
            else if (pane.Control.Name == "Calendar")
            {
                s_bIsCalendarVisible = true;
            }
        }

        private void OnLoad(object sender, EventArgs e)
        {

        }
        #endregion

        #region Extended Methods

        public override CSharpFormStartPosition GetInitStartPosition()
        {
            return CSharpFormStartPosition.lastknown;
        }
        #endregion

        #region Clean Up Code
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Designer generated code
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel pnlAppointmentGrid;
        private System.Windows.Forms.Panel pnlAppointmentButtons;

        /// <summary>
        /// The grid panel stretches on all four edges while the button strip stays anchored to the
        /// bottom, filling the 71-pixel-high client area as 37 above 34.
        /// </summary>
        private void InitializeComponent() {
            this.pnlAppointmentGrid = new System.Windows.Forms.Panel();
            this.pnlAppointmentButtons = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // pnlAppointmentGrid
            // 
            this.pnlAppointmentGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlAppointmentGrid.BackColor = System.Drawing.SystemColors.Control;
            this.pnlAppointmentGrid.Location = new System.Drawing.Point(0, 0);
            this.pnlAppointmentGrid.Name = "pnlAppointmentGrid";
            this.pnlAppointmentGrid.Size = new System.Drawing.Size(721, 37);
            this.pnlAppointmentGrid.TabIndex = 0;
            // 
            // pnlAppointmentButtons
            // 
            this.pnlAppointmentButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlAppointmentButtons.BackColor = System.Drawing.SystemColors.Control;
            this.pnlAppointmentButtons.Location = new System.Drawing.Point(0, 37);
            this.pnlAppointmentButtons.Name = "pnlAppointmentButtons";
            this.pnlAppointmentButtons.Size = new System.Drawing.Size(721, 34);
            this.pnlAppointmentButtons.TabIndex = 1;
            // 
            // ScheduleAppointmentsFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(721, 71);
            this.Controls.Add(this.pnlAppointmentButtons);
            this.Controls.Add(this.pnlAppointmentGrid);
            this.Name = "ScheduleAppointmentsFrm";
            this.Text = "UNINITIALIZED TEXT";
            this.Deactivate += new System.EventHandler(this.ScheduleAppointmentsFrm_Deactivate);
            this.Load += new System.EventHandler(this.OnLoad);
            this.Activated += new System.EventHandler(this.ScheduleAppointmentsFrm_Activated);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ScheduleAppointmentsFrm_FormClosed);
            this.Resize += new System.EventHandler(this.ScheduleAppointmentsFrm_Resize);
            this.ResumeLayout(false);

        }

        #endregion
    }

}
