using System;
using System.Windows.Forms;

namespace Welnenix.Platform.Delegates
{
    /// <summary>
    /// Passes a worker task's progress to the dialog's label and bar (marshalled to their thread)
    /// and the user's cancel request back to the task. Without controls it only keeps the cancel flag.
    /// </summary>
    public class ProgressBar_Intermediator
    {
        private readonly Label _label;
        private readonly ProgressBar _bar;

        public ProgressBar_Intermediator(Label subTaskLabel, ProgressBar bar)
        {
            _label = subTaskLabel;
            _bar = bar;
        }

        public bool UserCancelled { get; set; }

        public void SetTaskText(string text, int step, int totalSteps)
        {
            string shown = totalSteps > 0 ? string.Format("{0} ({1} of {2})", text, step, totalSteps) : text;
            OnUI(_label, () => _label.Text = shown);
        }

        public void SetProgress(int value)
        {
            OnUI(_bar, () => _bar.Value = Math.Max(_bar.Minimum, Math.Min(_bar.Maximum, value)));
        }

        private static void OnUI(Control c, Action a)
        {
            if (c == null || c.IsDisposed)
                return;
            if (c.InvokeRequired)
            {
                try { c.BeginInvoke(a); } catch (InvalidOperationException) { }
            }
            else
                a();
        }
    }
}
