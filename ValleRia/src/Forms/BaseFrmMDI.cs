using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ValleRia.LegacyForms;
using Welnenix.Platform;
using ValleRia.Ribbons;

namespace ValleRia.Forms
{
    public partial class BaseFrmMDI : Form
    {
        // NOTE: Derived classes should override these members if
        // they want to have other values from the defaults

        // Defaults (9/18/2006)
        protected Size _nMinWidthNHeight = new Size(
            BaseLegacyFrm.DEFAULT_FORM_WIDTH,
            BaseLegacyFrm.DEFAULT_FORM_HEIGHT);
        // The initial width and height needed by baseFrm.exe

        private Boolean _bAllowResize = BaseLegacyFrm.DEFAULT_FORM_ALLOWED_RESIZE;
        // This should be set to false by derived windows that
        // don't need user-controlled resizing which
        // is a reasonable default

        private string _strInitWindowText = BaseLegacyFrm.DEFAULT_FORM_WINDOW_TEXT;
        //This is the initial window text for the form and it should
        //be overriden by derived classes.

        private string _strWindowName = BaseLegacyFrm.DEFAULT_FORM_WINDOW_NAME;
        //This is the window name for the form and it should
        //be overriden by derived classes.

        private CSharpFormStartPosition _InitStartPosition = CSharpFormStartPosition.centered;
        //This is the default initial start position of the form
        //It is best to place a window appropriately for what will be
        //done with the window when it opens

        /// <summary>
        /// 構造函數
        /// </summary>
        public BaseFrmMDI()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The fields are private, so derived classes change these defaults by overriding the
        /// getters.
        /// </summary>
        public virtual string GetWindowName()
        {
            return _strWindowName;
        }

        public virtual Size GetMinWidthNHeight()
        {
            return _nMinWidthNHeight;
        }

        public virtual Boolean GetAllowResize()
        {
            return _bAllowResize;
        }

        public virtual string GetInitWindowText()
        {
            return _strInitWindowText;
        }

        public virtual CSharpFormStartPosition GetInitStartPosition()
        {
            return _InitStartPosition;
        }

        public void LoadAllInitialWindowSettings()
        {
            // The title is replaced only while it still holds the default text, so a title already
            // set on the form is kept.
            if (Text == BaseLegacyFrm.DEFAULT_FORM_WINDOW_TEXT)
                Text = GetInitWindowText();

            Size size_windowsize = GetMinWidthNHeight();
            Height = size_windowsize.Height;
            Width = size_windowsize.Width;

            Size size_SizeObj;
            size_SizeObj = new Size();
            size_SizeObj.Height = size_windowsize.Height;
            size_SizeObj.Width = size_windowsize.Width;
            // The starting size is also the floor, so the user can never shrink the window below
            // it.
            MinimumSize = size_SizeObj;

            CSharpFormStartPosition csharpformstartposition_Start = GetInitStartPosition();
            bool b_Moved = FrmFunctions.SetToPosition(this, csharpformstartposition_Start);

            // Resizing is allowed when the derived class asks for it or when SetToPosition returns
            // true. Otherwise the window is locked to its starting size.
            if (GetAllowResize() || b_Moved)
            {
                // A zero Size means no upper limit in Windows Forms.
                MaximumSize = new Size(0, 0);
                MaximizeBox = true;
                FormBorderStyle = FormBorderStyle.Sizable;
            }
            else
            {
                // Setting the maximum equal to the minimum pins the window to exactly its starting
                // size.
                MaximumSize = size_SizeObj;
                MaximizeBox = false;
                FormBorderStyle = FormBorderStyle.FixedDialog;
                SizeGripStyle = SizeGripStyle.Hide;
            }
        }

        private void BaseFrmMDI_Load(object sender, EventArgs e)
        {
            // Skinning is skipped in the designer so the design surface stays unchanged.
            if (!DesignMode)
                ValleRia.Skinning.SkinForm((Form) sender);
        }

        private void BaseFrmMDI_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The position is saved only for windows that reopen where they were left. The window
            // name keys the saved entry. Saved while closing: Mono has already disposed an MDI
            // child's window when it raises FormClosed.
            if (GetInitStartPosition() == CSharpFormStartPosition.lastknown)
                Welnenix.Legacy.CallIntoLegacyWelnenix.SaveWindowPosition(Handle, GetWindowName());
        }

        /// <summary>
        /// 模擬鼠標點擊一次以激活窗口
        /// </summary>
        public void MouseClickActivate()
        {
            
            int xPosMouse = this.Width/2; //Center of client area
            int yPosMouse = SystemInformation.CaptionHeight/2; //Within the caption 
            Cursor.Position = PointToScreen(new Point(xPosMouse, -yPosMouse));
            
            int dwData = 0;
            int dwExtraInfo = 0;
            // The down and up flags are sent in one call, making a single click.
            Win32Functions.mouse_event(Win32.MouseEvent.MOUSEEVENTF_LEFTDOWN | Win32.MouseEvent.MOUSEEVENTF_LEFTUP, xPosMouse, yPosMouse, dwData, dwExtraInfo); //向Windows發送鼠標事件

        }


        private void BaseFrmMDI_Activated(object sender, EventArgs e)
        {
            // This is paired with the Deactivate handler, which disables the same edit actions.
            Welnenix.Legacy.CallIntoLegacyWelnenix.GetEditMenuEnableDisable(true);

            // When a minimized child is activated, focus is handed back to the main form.
            if (WindowState == FormWindowState.Minimized)
            {
                Global.MainForm.Focus(); //增加消息可補捉
            }


            
        }
       
        private void BaseFrmMDI_Deactivate(object sender, EventArgs e)
        {
            // With other children open, the next one's Activated handler refreshes the edit state.
            // When this is the last child, the buttons are cleared here.
            // Mono has already taken a closing child out of MdiChildren here.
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

        private void BaseFrmMDI_TextChanged(object sender, EventArgs e)
        {
            //系統標題顯示
            if (WindowState == FormWindowState.Maximized)
            {
                // A maximized MDI child's caption is shown in the parent's title bar, so the main
                // title is refreshed only in that state.
                Global.MainFormSpec.RefreshTitle(false);
            }


        }
        

    }
}
