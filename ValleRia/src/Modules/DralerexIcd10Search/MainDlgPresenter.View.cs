/*
 * Declares the dialog's view interface, which adds nothing to IView.
 */
using Welnenix;

namespace ValleRia.Modules.DralerexIcd10Search
{
	public partial class MainDlgPresenter
	{
		internal interface IMainDlg : IView
		{
		}
	}
}
