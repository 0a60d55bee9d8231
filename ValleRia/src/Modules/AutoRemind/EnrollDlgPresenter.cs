/*
 * Backs the enrollment dialog. OnEnroll opens the enrollment page. OnOk requires both credentials,
 * saves them through CreateEdiReceiver, and closes with OK only on success.
 */
using Welnenix.Legacy;
using Welnenix.Platform;
using static Welnenix.ViewFactory;


namespace ValleRia.Modules.AutoRemind
{
	public class EnrollDlgPresenter : Presenter
	{
		internal string Password = "";
		internal string UserId = "";


		internal void OnEnroll()
		{
			AutoRemindModel.LaunchEnrollment();
		}


		internal bool OnOk()
		{
			if (UserId == "" || Password == "") {
				ViewFactory.ShowError("Please enter the user ID and password obtained from the AutoRemind enrollment process.");
				return false;
			}

			// ScopeExit clears the busy state on every exit path, including the failure return.
			using (new ScopeExit(
				() => View.SetBusy(true),
				() => View.SetBusy(false))) {
				if (AutoRemindModel.CreateEdiReceiver(UserId, Password)) {
					View.Close(ModalResult.OK);
					return true;
				}

				return false;
			}
		}
	}
}
