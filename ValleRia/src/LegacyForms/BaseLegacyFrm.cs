using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using ValleRia.Forms;

using Welnenix.Legacy;
using ValleRia.Ribbons;
using ValleRia;
using Welnenix.Platform;



namespace ValleRia.LegacyForms
{
    /// <summary>
    /// Base for legacy windows. It keeps the initial size, caption, resize mode, start position and
    /// name, and applies them through LoadAllInitialWindowSettings.
    /// </summary>
    public class BaseLegacyFrm : Form
    {
        public readonly static int DEFAULT_FORM_WIDTH = 300;
        public readonly static int DEFAULT_FORM_HEIGHT = 250;
        public readonly static bool DEFAULT_FORM_ALLOWED_RESIZE = true;
        public readonly static string DEFAULT_FORM_WINDOW_TEXT = "UNINITIALIZED TEXT";
        public readonly static string DEFAULT_FORM_WINDOW_NAME = "DEFAULT WINDOW NAME";
        public readonly static CSharpFormStartPosition DEFAULT_FORM_WINDOW_POSITION = 
            CSharpFormStartPosition.centered;

        private System.ComponentModel.IContainer components;

        private Size _nMinWidthNHeight = new Size(DEFAULT_FORM_WIDTH, DEFAULT_FORM_HEIGHT);
        private bool _bAllowResize = DEFAULT_FORM_ALLOWED_RESIZE;
        private string _strInitWindowText = DEFAULT_FORM_WINDOW_TEXT;
        private string _strWindowName = DEFAULT_FORM_WINDOW_NAME;
        private CSharpFormStartPosition _InitStartPosition = DEFAULT_FORM_WINDOW_POSITION;

        // SetInitialProperties
        //
        // Sets the initial properties of the form
        //  This function may be called by form that inherits the FrmBase or the Form that inherits that one
        // ..as a way of telling the underlying window processing framework how to deal with the initial 
        // ..display/size/sort of behaviors
        // 
        // Params:
        //  Size minWidthNHeight        sent in sizes of Initial width/height look and the minimum size allowed
        //  bool bAllowResize                sent in bool which says what the dialog allows as far as "resize dialog"
        //  string WindowText              window text to use as this windows "caption" (in the MDI bar)
        //  CSharpFormStartPosition                 pos                  Start position setting which tells where to start the window
        //  string WindowName               window name to use for initial position loading and possibly saving
        //
        public void SetInitialProperties(Size minWidthNHeight, bool bAllowResize, string WindowText, 
            CSharpFormStartPosition pos, string WindowName)
        {
            _bAllowResize = bAllowResize;

            // One positive dimension is enough to replace the 300x250 default. Size(400, 0) is
            // accepted, and the height then becomes 0.
            if (minWidthNHeight.Height > 0 || minWidthNHeight.Width > 0)
                _nMinWidthNHeight = minWidthNHeight;

            // An empty text keeps the default. A null WindowText or WindowName throws here.
            if (WindowText.Length > 0)
                _strInitWindowText = WindowText;

            _InitStartPosition = pos;
            if (WindowName.Length > 0)
                _strWindowName = WindowName;

            //Do the actual getting out of the rest of the initial settings
            LoadAllInitialWindowSettings();
        }

        //
        // GetWindowName
        //
        // Returns the window/dialog name that has been passed into the SetInitialProperties
        // ..function
        public virtual string GetWindowName()
        {
            return _strWindowName;
        }

        //
        // GetMinWidthNHeight
        //
        // Returns the dialog size that has been passed into the SetInitialProperties
        // ..function
        public virtual Size GetMinWidthNHeight()
        {
            return _nMinWidthNHeight;
        }

        //
        // GetAllowResize
        //
        // Returns the bool value for allowing resize that has been passed into the 
        // ..SetInitialProperties function
        public virtual bool GetAllowResize()
        {
            return _bAllowResize;
        }

        // GetInitWindowText
        //
        // Returns the dialog text that has been passed into SetInitialProperties
        // 
        public virtual string GetInitWindowText()
        {
            return _strInitWindowText;
        }

        //
        // GetInitStartPosition
        //
        // Returns the enum of type CSharpFormStartPosition that was used in the SetInitialProperties function
        //
        public virtual CSharpFormStartPosition GetInitStartPosition()
        {
            return _InitStartPosition;
        }

        //
        // LoadAllInitialWindowSettings
        //
        // This function takes the member values of the initial properties and applies them to the form
        public void LoadAllInitialWindowSettings()
        {
            // Replaced only while the caption is still the placeholder set in InitializeComponent.
            // That literal must stay equal to DEFAULT_FORM_WINDOW_TEXT.
            if (this.Text == DEFAULT_FORM_WINDOW_TEXT)
                this.Text = GetInitWindowText();

            Size nMinWidthNHeight = GetMinWidthNHeight();
            this.Height = nMinWidthNHeight.Height;
            this.Width = nMinWidthNHeight.Width;

            Size szMinDlgSize = new Size();
            szMinDlgSize.Height = nMinWidthNHeight.Height;
            // The minimum is 2 wider than the requested width. For 300x250 the minimum is 302x250,
            // which also widens the form to 302.
            szMinDlgSize.Width = nMinWidthNHeight.Width + 2;
            this.MinimumSize = szMinDlgSize;

            CSharpFormStartPosition initStartPos = GetInitStartPosition();

            bool bViewPartPos = BaseLegacyFunctions.SetToPosition(this, initStartPos);
            // Non-short-circuit, but SetToPosition has already run above. A true result makes the
            // window sizable even when resize was refused.
            if (GetAllowResize() | bViewPartPos)
            {
                // Size(0, 0) means no maximum.
                this.MaximumSize = new Size(0, 0);
                MaximizeBox = true;
                FormBorderStyle = FormBorderStyle.Sizable;
            }
            else
            {
                // Maximum equals minimum, so the size is locked.
                this.MaximumSize = szMinDlgSize;
                MaximizeBox = false;
                FormBorderStyle = FormBorderStyle.FixedDialog;
                SizeGripStyle = SizeGripStyle.Hide;
            }
        }

        public BaseLegacyFrm()
        {
            InitializeComponent();
        }

        private void BaseLegacyFrm_Activated(object sender, System.EventArgs e)
        {
            CallIntoLegacyWelnenix.GetEditMenuEnableDisable(true);

            // A minimized child that gets activated hands focus to the main form.
            if (this.WindowState == FormWindowState.Minimized)
                Global.MainForm.Focus();
        }

        public void MouseClickActivate()
        {
            //I was advise not to include the size border in the actual calculation because that will 
            //  make the application more scalable for later version when the size border is much wider
            int nX = Width / 2;
            // For example, width 300 and caption height 23 gives (150, 11).
            int nY = System.Windows.Forms.SystemInformation.CaptionHeight / 2;
            Cursor.Position = PointToScreen(new Point(nX, -nY));
            Win32Functions.mouse_event(Win32.MouseEvent.MOUSEEVENTF_LEFTDOWN |
                                       Win32.MouseEvent.MOUSEEVENTF_LEFTUP,
                                       nX, nY, 0, 0);
        }

        private void BaseLegacyFrm_Deactivate(object sender, System.EventArgs e)
        {
            // Ribbon edit buttons are disabled only when this is the sole MDI child. With other
            // children open they are left as they are. Mono has already taken a closing child out
            // of MdiChildren here.
            if (Global.MainForm.MdiChildren.Length <= 1)
            {
                RibbonTools.EnableDisableRibbonButton("CopyButton", false);
                RibbonTools.EnableDisableRibbonButton("CopyButton", false);
                RibbonTools.EnableDisableRibbonButton("CutButton", false);
                RibbonTools.EnableDisableRibbonButton("PasteButton", false);
                RibbonTools.EnableDisableRibbonButton("UndoButton", false);
                RibbonTools.EnableDisableRibbonButton("CopyRecordButton", false);
                RibbonTools.EnableDisableRibbonButton("CutRecordButton", false);
                RibbonTools.EnableDisableRibbonButton("PasteRecordButton", false);
                RibbonTools.EnableDisableRibbonButton("FindButton", false);
                RibbonTools.EnableDisableRibbonButton("ReplaceButton", false);
                RibbonTools.EnableDisableRibbonButton("SelectAllButton", false);
            }
        }

        private void BaseLegacyFrm_TextChanged(object sender, System.EventArgs e)
        {
            // Only a maximized child triggers a refresh of the main title.
            if (this.WindowState == FormWindowState.Maximized)
                Global.MainFormSpec.RefreshTitle(false);
        }

        private void BaseLegacyFrm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Saved only for lastknown, under GetWindowName(). If SetInitialProperties was never
            // given a name, the default name is used. Saved while closing: Mono has already
            // disposed an MDI child's window when it raises FormClosed.
            if (GetInitStartPosition() == CSharpFormStartPosition.lastknown)
                CallIntoLegacyWelnenix.SaveWindowPosition(this.Handle, this.GetWindowName());
        }

        private void OnLoad(object sender, EventArgs e)
        {
            // Skipped in the designer so skinning and icon loading run only at run time.
            if (!DesignMode)
                BaseLegacyFunctions.AssignIconNPerformSkinning(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // BaseLegacyFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 216);
            this.Name = "BaseLegacyFrm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "UNINITIALIZED TEXT";
            this.Deactivate += new System.EventHandler(this.BaseLegacyFrm_Deactivate);
            this.Load += new System.EventHandler(this.OnLoad);
            this.Activated += new System.EventHandler(this.BaseLegacyFrm_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BaseLegacyFrm_FormClosing);
            this.TextChanged += new System.EventHandler(this.BaseLegacyFrm_TextChanged);
            this.ResumeLayout(false);
        }
    }
}
