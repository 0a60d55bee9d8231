using System;
using System.Windows.Forms;
using ValleRia;
using Welnenix.Platform;

namespace Welnenix
{
    /// <summary>
    /// Creates the view of a presenter and shows it, modeless or modal, plus the common message
    /// boxes. The view of a presenter "X.FooPresenter" is the form "X.FooView" of the same assembly.
    /// </summary>
    public class ViewFactory
    {
        public enum ModalResult { OK, Cancel }

        public enum MessageBoxType { Info, OkCancel }

        WfViewBase CreateView(Presenter p)
        {
            Type pt = p.GetType();
            string name = pt.FullName.EndsWith("Presenter") ? pt.FullName.Substring(0, pt.FullName.Length - "Presenter".Length) + "View" : pt.FullName + "View";
            Type vt = pt.Assembly.GetType(name);
            if (vt == null || !typeof(WfViewBase).IsAssignableFrom(vt))
                throw new InvalidOperationException("No view for " + pt.FullName);
            var view = (WfViewBase)Activator.CreateInstance(vt, true);
            view.Attach(p);
            p.View = view;
            view.OnPresenterReady();
            view.Shown += async (s, a) =>
            {
                try
                {
                    await p.OnViewCreatedAsync();
                }
                catch (Exception e)
                {
                    ShowException(e, true);
                    if (!view.IsDisposed)
                        view.Close();
                }
            };
            return view;
        }

        public void Show<TPresenter>(TPresenter p) where TPresenter : Presenter
        {
            CreateView(p).Show();
        }

        public ModalResult ShowModal<TPresenter>(TPresenter p, IView owner = null) where TPresenter : Presenter
        {
            using (WfViewBase view = CreateView(p))
            {
                view.ShowDialog(owner as IWin32Window);
                return view.Result;
            }
        }

        /// <summary>
        /// Returns true when the user pressed OK (always for Info).
        /// </summary>
        public bool MessageBox(string caption, string message, MessageBoxType type)
        {
            if (type == MessageBoxType.Info)
            {
                System.Windows.Forms.MessageBox.Show(ActiveOwner(), message, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return true;
            }
            return System.Windows.Forms.MessageBox.Show(ActiveOwner(), message, caption, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK;
        }

        public void ShowError(string message)
        {
            System.Windows.Forms.MessageBox.Show(ActiveOwner(), message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// closing tells the user that the window the error came from is being closed.
        /// </summary>
        public void ShowException(Exception e, bool closing = false)
        {
            WelnenixLogging.Log_ApplicationError(e.ToString());
            System.Windows.Forms.MessageBox.Show(ActiveOwner(), e.Message + (closing ? Environment.NewLine + Environment.NewLine + "The window will be closed." : ""),
                "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Returns the chosen file name, or null when cancelled.
        /// </summary>
        public string SaveAsDlg(string title, string filter, string initialDirectory, bool overwritePrompt, IView owner)
        {
            using (var dlg = new SaveFileDialog { Title = title, Filter = filter, InitialDirectory = initialDirectory, OverwritePrompt = overwritePrompt })
                return dlg.ShowDialog(owner as IWin32Window) == DialogResult.OK ? dlg.FileName : null;
        }

        static IWin32Window ActiveOwner()
        {
            return Form.ActiveForm;
        }
    }
}
