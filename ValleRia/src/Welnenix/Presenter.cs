using System.Threading.Tasks;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Welnenix.Tests")]

namespace ValleRia
{
    /// <summary>
    /// Base of every presenter. The ViewFactory creates the presenter's view, sets View, and calls
    /// OnViewCreatedAsync on the UI thread once the view is shown.
    /// </summary>
    public class Presenter
    {
        public static Welnenix.ViewFactory ViewFactory { get; set; }

        internal Welnenix.IView View { get; set; }

        internal virtual Task OnViewCreatedAsync()
        {
            return Task.FromResult(0);
        }
    }
}
