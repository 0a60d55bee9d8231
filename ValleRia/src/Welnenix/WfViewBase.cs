using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Welnenix;

namespace ValleRia
{
    /// <summary>
    /// WinForms base of the views: modal result, a nesting busy state that keeps the window
    /// closable, and the presenter link the ViewFactory sets.
    /// </summary>
    public class WfViewBase : Form, IView
    {
        internal ViewFactory.ModalResult Result = ViewFactory.ModalResult.Cancel;
        int BusyCount;
        readonly List<Control> DisabledByBusy = new List<Control>();

        protected static ViewFactory ViewFactory => ValleRia.Presenter.ViewFactory;

        internal virtual void Attach(ValleRia.Presenter p)
        {
        }

        internal virtual void OnPresenterReady()
        {
        }

        public void Close(ViewFactory.ModalResult result)
        {
            Result = result;
            if (!IsDisposed)
                Close();
        }

        /// <summary>
        /// Calls nest; the outermost true disables the child controls (not the form, so closing
        /// still works) and the matching false enables them again. A closed view ignores it.
        /// </summary>
        public void SetBusy(bool isBusy)
        {
            BusyCount += isBusy ? 1 : -1;
            if (IsDisposed || Disposing)
                return;
            if (isBusy && BusyCount == 1)
            {
                UseWaitCursor = true;
                foreach (Control c in Controls)
                    if (c.Enabled)
                    {
                        DisabledByBusy.Add(c);
                        c.Enabled = false;
                    }
            }
            else if (!isBusy && BusyCount <= 0)
            {
                BusyCount = 0;
                UseWaitCursor = false;
                foreach (Control c in DisabledByBusy)
                    if (!c.IsDisposed)
                        c.Enabled = true;
                DisabledByBusy.Clear();
            }
        }

        /// <summary>
        /// Dialog frame of the small views: the content fills the form above an OK / Cancel row;
        /// OK runs onOk, Cancel closes with ModalResult.Cancel.
        /// </summary>
        protected void InitDialog(string title, Control content, Action onOk)
        {
            var ok = new Button { Text = "OK", Name = "OkButton" };
            var cancel = new Button { Text = "Cancel", Name = "CancelButton", DialogResult = DialogResult.Cancel };
            ok.Click += (s, a) => onOk();
            cancel.Click += (s, a) => Close(ViewFactory.ModalResult.Cancel);
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Padding = new Padding(6) };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            content.Dock = DockStyle.Fill;
            Controls.Add(content);
            Controls.Add(buttons);
            Text = title;
            AcceptButton = ok;
            CancelButton = cancel;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }

        public new void Focus()
        {
            if (WindowState == FormWindowState.Minimized)
                WindowState = FormWindowState.Normal;
            Activate();
        }
    }

    public class WfViewBase<TPresenter> : WfViewBase where TPresenter : ValleRia.Presenter
    {
        protected internal TPresenter Presenter { get; private set; }

        internal override void Attach(ValleRia.Presenter p)
        {
            Presenter = (TPresenter)p;
        }
    }
}
