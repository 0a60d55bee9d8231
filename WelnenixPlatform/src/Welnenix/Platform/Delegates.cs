using System.Windows.Forms;

namespace Welnenix.Platform.Delegates
{
    /// <summary>A task run inside the progress dialog; it reports through the intermediator.</summary>
    public delegate DialogResult Intermediator(ref ProgressBar_Intermediator progress);

    /// <summary>Called when the progress dialog closes.</summary>
    public delegate void CalledUponClosed(bool bCancelled, DialogResult result);

    /// <summary>Lets the progress dialog ask for its settings.</summary>
    public delegate void ConfigureShowProgress(ref bool bEnableUserCancel, ref bool bEnableThreadCancel, ref string Title, ref int nMin, ref int nMax);
}
