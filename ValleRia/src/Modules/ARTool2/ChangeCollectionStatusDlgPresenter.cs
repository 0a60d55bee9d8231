/*
 * Checks a collection status code typed into a modal dialog. If the code is accepted, it is stored
 * in Status and the dialog closes with OK.
 */
using System;
using System.Threading.Tasks;
using Welnenix.Platform;
using static Welnenix.ViewFactory;


namespace ValleRia.Modules.ARTool2
{
	public class ChangeCollectionStatusDlgPresenter : Presenter
	{
		public string Status;


		internal override async Task OnViewCreatedAsync()
		{
		}


		internal void OnOK(string status)
		{
			// Input is trimmed and uppercased before checking. An empty result skips validation
			// and is accepted, so Status can end up empty.
			status = status.Trim().ToUpper();
			using (new ScopeExit(
				() => View.SetBusy(true),
				() => View.SetBusy(false))) {
				if (status != "" && !BillingModel.IsValidCollectionStatus(status)) {
					ViewFactory.ShowError("Invalid A/R Status Code");
					return;
				}

				Status = status;
				View.Close(ModalResult.OK);
			}
		}
	}
}
