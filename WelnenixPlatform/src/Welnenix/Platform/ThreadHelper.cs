using System.Threading;
using System.Windows.Forms;

namespace Welnenix.Platform
{
    public static class ThreadHelper
    {
        /// <summary>Starts the method on a new background MTA thread and returns the thread.</summary>
        public static Thread SpawnSimpleThreadMTA(MethodInvoker method)
        {
            var t = new Thread(() => method()) { IsBackground = true };
            t.SetApartmentState(ApartmentState.MTA);
            t.Start();
            return t;
        }
    }
}
