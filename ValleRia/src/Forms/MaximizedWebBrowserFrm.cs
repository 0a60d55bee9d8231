/*
 * Shows web pages in one shared, maximized MDI browser window. ShowBillFlashInBrowser creates the
 * form on first use through FrmCreator and keeps it in a static field. A Disposed handler clears
 * that field, so later calls reuse the open window or build a new one. Each call sets the caption,
 * shows the form, navigates to the address and forces maximized placement. The overrides give the
 * base class this window's minimum size, name and start position.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Welnenix.Legacy;
using ValleRia.LegacyForms;

namespace ValleRia.Forms
{
    public class MaximizedWebBrowserFrm : BaseFrmMDI
    {
        /// <summary>
        /// This field is null before the first call and again after the form is disposed.
        /// </summary>
        internal static MaximizedWebBrowserFrm s_BFBrowserInstance;

        private IContainer components;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem refreshToolStripMenuItem;
        private WebBrowser webBrowserCtrl;

        public MaximizedWebBrowserFrm()
        {
            InitializeComponent();
        }

        public static void ShowBillFlashInBrowser(string title, string url)
        {
            if (s_BFBrowserInstance == null)
            {
                s_BFBrowserInstance = (MaximizedWebBrowserFrm)FrmCreator.CreateNShowMDIForm(
                    CSharp_MDIForms.WELNENIX_WEB_BROWSER, false);
                // Clearing the field on disposal stops the next call from touching a disposed
                // form.
                s_BFBrowserInstance.Disposed += s_BFBrowserInstance_Disposed;
            }
            s_BFBrowserInstance.Text = title;

            s_BFBrowserInstance.Show();
            // new Uri throws on a null, relative or malformed string, which happens after the form
            // is already shown.
            s_BFBrowserInstance.BrowserCtrl.Url = new Uri(url);
            // A WebBrowser without an engine (Mono) drops the address; the caption then shows it.
            if (s_BFBrowserInstance.BrowserCtrl.Url == null) s_BFBrowserInstance.Text = title + " - " + url;

            //Update the form start position
            FrmFunctions.SetToPosition(s_BFBrowserInstance,
                CSharpFormStartPosition.maximized);
        }

        static void s_BFBrowserInstance_Disposed(object sender, EventArgs e)
        {
            // Because this method is static, it can reset the shared field without needing the
            // instance.
            s_BFBrowserInstance = null;
        }

        #region Properties

        public WebBrowser BrowserCtrl
        {
            get {
                return webBrowserCtrl;
            }
        }

        #endregion

        private void refreshToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Refresh reloads whatever page the control currently shows.
            webBrowserCtrl.Refresh();
        }
        public override Size GetMinWidthNHeight()
        {
            return new Size(756, 447);
        }

        public override string GetWindowName()
        {
            return "LytecWebBrowser";
        }

        /// <summary>
        /// This matches the maximized placement that ShowBillFlashInBrowser applies after every
        /// navigation.
        /// </summary>
        public override CSharpFormStartPosition GetInitStartPosition()
        {
            return CSharpFormStartPosition.maximized;
        }

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            menuStrip1 = new MenuStrip();
            refreshToolStripMenuItem = new ToolStripMenuItem();
            webBrowserCtrl = new WebBrowser();
            menuStrip1.SuspendLayout();
            SuspendLayout();

            menuStrip1.Items.AddRange(new ToolStripItem[] {
            refreshToolStripMenuItem});
            menuStrip1.Location = new Point(0, 0);
            menuStrip1.Name = "menuStrip1";
            menuStrip1.Size = new Size(748, 24);
            menuStrip1.TabIndex = 0;
            menuStrip1.Text = "menuStrip1";
            // 
            // refreshToolStripMenuItem
            // 
            refreshToolStripMenuItem.Name = "refreshToolStripMenuItem";
            refreshToolStripMenuItem.Size = new Size(57, 20);
            refreshToolStripMenuItem.Text = "&Refresh";
            refreshToolStripMenuItem.Click += new EventHandler(refreshToolStripMenuItem_Click);
            // 
            // webBrowserCtrl
            // 
            webBrowserCtrl.Dock = DockStyle.Fill;
            webBrowserCtrl.Location = new Point(0, 24);
            webBrowserCtrl.MinimumSize = new Size(20, 20);
            webBrowserCtrl.Name = "webBrowserCtrl";
            webBrowserCtrl.ScriptErrorsSuppressed = true;
            webBrowserCtrl.Size = new Size(748, 396);
            webBrowserCtrl.TabIndex = 1;
            // 
            // MaximizedWebBrowserFrm
            // 
            AutoScaleDimensions = new SizeF(6, 13);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(748, 420);
            Controls.Add(webBrowserCtrl);
            Controls.Add(menuStrip1);
            MainMenuStrip = menuStrip1;
            Name = "MaximizedWebBrowserFrm";
            Text = "MaximizedWebBrowserFrm";
            menuStrip1.ResumeLayout(false);
            menuStrip1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
