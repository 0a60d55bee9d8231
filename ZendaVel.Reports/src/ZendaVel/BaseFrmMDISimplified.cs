using System;
using System.Drawing;
using System.Windows.Forms;
using Welnenix.Platform;
using static Welnenix.Platform.Win32;

namespace ZendaVel
{
    /// <summary>
    /// Base form that sits inside an MDI parent, either filling its client area or moved
    /// off-screen, and applies the skin when it loads.
    /// </summary>
    public class BaseFrmMDISimplified : Form
    {
        public enum CSharpSimplifiedStartPosition
        {
            /// <summary>Class is off-screen and not viewable.</summary>
            offscreen = 0,
            /// <summary>Class covers full space of the parent window.</summary>
            full = 1
        }

        private AxXtremeSkinFramework.AxSkinFramework skinFramework;
        /// <summary>
        /// Defaults to full. The Load handler applies whatever position is stored here again.
        /// </summary>
        private CSharpSimplifiedStartPosition _StartPos = CSharpSimplifiedStartPosition.full;
        /// <summary>
        /// This static value is used as a normalization factor for the height of the form
        /// that depends on the type of OS running in the computer.
        /// </summary>
        private static int _nOffSetHeight ;
        private System.ComponentModel.IContainer components;

        public BaseFrmMDISimplified()
        {
            //
            // Required for Windows Form Designer support
            //
            this.InitializeComponent();
        }

        public BaseFrmMDISimplified(Form MdiParent, Icon Icon, AxXtremeSkinFramework.AxSkinFramework skinFramework, string title, CSharpSimplifiedStartPosition pos, Size? size)
        {
            this.InitializeComponent();

            this.MdiParent = MdiParent;
            this.Icon = Icon;
            this.skinFramework = skinFramework;
            this._StartPos = pos;
            SetWindowSettings(title, pos, size);
        }

        public void SetWindowSettings(string title, CSharpSimplifiedStartPosition pos, Size? size)
        {
            if(!string.IsNullOrEmpty(title))
                this.Text = title;

            // The minimum size is the size the form was designed in; unless the
            // form covers the full parent, the maximum size is fixed to it as well.

            var minAndMaxSize = this.Size;
            // This is read before Size changes below, so the minimum, and the fixed maximum for
            // non-full forms, equal the size the form had on entry.
            this.MinimumSize = minAndMaxSize;

            if ( size != null )
                Size = size.Value;
            else
            {
                // With no explicit size, the form matches the parent's client area, with the
                // shared offset added to the height.
                this.Size = new Size
                {
                    Height = this.Parent.ClientSize.Height + _nOffSetHeight,
                    Width = this.Parent.ClientSize.Width
                };
            }

            // For full, SetToPosition sizes the form again from the parent, which replaces any
            // size given above.
            var isFull = SetToPosition( this, pos );

            if ( isFull )
            {
                // A maximum of 0 by 0 means no upper limit.
                this.MaximumSize = new Size( 0, 0 );
                MaximizeBox = true;
                FormBorderStyle = FormBorderStyle.Sizable;
            }
            else
            {
                // A non-full form becomes a fixed dialog at its entry size.
                this.MaximumSize = minAndMaxSize;
                MaximizeBox = false;
                FormBorderStyle = FormBorderStyle.FixedDialog;
                SizeGripStyle = SizeGripStyle.Hide;
            }
        }

        public static bool SetToPosition( Form pForm, CSharpSimplifiedStartPosition pos )
        {
            var bFull = false;

            // A null form counts as not full.
            if ( pForm == null ) return false;

            switch ( pos )
            {
                case CSharpSimplifiedStartPosition.full:
                    bFull = true;
                    pForm.Top = 0;
                    pForm.Left = 0;
                    // The static offset is left by an earlier offscreen call and is cleared after
                    // use, so it affects only the next full placement. For example, offscreen then
                    // full with a parent 600 high gives a height of 617.
                    pForm.Height = pForm.Parent.ClientSize.Height + _nOffSetHeight;
                    pForm.Width = pForm.Parent.ClientSize.Width;
                    _nOffSetHeight = 0;
                    break;

                case CSharpSimplifiedStartPosition.offscreen:
                    _nOffSetHeight = 17;
                    // Only the location changes; the size stays as set before.
                    pForm.Location = new System.Drawing.Point( -400, 0 );
                    pForm.Invalidate();
                    break;
            }

            // just to make sure we always see the child form, we always invalidate it.
            pForm.Invalidate();
            return bFull;
        }

        private void BaseFrmMDISimplified_Load(object sender, System.EventArgs e)
        {
            // Skinning is done only at run time.
            if (!this.DesignMode)
                this.SkinForm((Form)sender);

            // Size is passed here, so the branch that reads Parent is not taken from Load.
            SetWindowSettings(Text, _StartPos, Size);
        }

        public void MouseClickActivate()
        {
            // Half the width and half the caption height, e.g. 264 wide gives x = 132.
            var x = Width / 2;
            var y = SystemInformation.CaptionHeight / 2;

            // The click goes to the cursor position, so the cursor is placed over the caption first.
            Cursor.Position = PointToScreen(new Point(x, -y));

            Win32Functions.mouse_event(MouseEvent.LeftDown | MouseEvent.LeftUp, x, y, 0, 0);
        }

        private void SkinForm(Form form)
        {
            try
            {
                // Without a skin framework, only the button styles change.
                if (skinFramework != null)
                    form.BackColor = skinFramework.GetColor(XtremeSkinFramework.XTPColorManagerColor.COLOR_BTNFACE);

                // Only direct child buttons are visited; buttons nested in containers keep their
                // style.
                foreach (Control c in form.Controls)
                {
                    if (c is Button)
                    {
						((Button)c).FlatStyle = FlatStyle.System;
                    }
                }

                if (skinFramework != null)
                    skinFramework.ApplyWindow(form.Handle.ToInt32());
            }
            catch (Exception)
            {
            }
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // BaseFrmMDISimplified
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(264, 189);
            this.Name = "BaseFrmMDISimplified";
            this.Text = "BaseFrmMDISimplified";
            this.Load += new System.EventHandler(this.BaseFrmMDISimplified_Load);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
