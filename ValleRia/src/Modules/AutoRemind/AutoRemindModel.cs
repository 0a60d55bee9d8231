/*
 * Opens a web page for a remote service using credentials from the EDI Receiver row whose Code is
 * the receiver ID. The Launch methods build query parameters and pass them to DoLaunch, which
 * calls GetLoginInfo. If that row is missing, GetLoginInfo shows the enrollment dialog. The
 * dialog's OK path calls CreateEdiReceiver to create and fill the row, and the row is then read
 * again.
 */
using System;
using System.Diagnostics;
using Welnenix.DataAccessLayer;
using Welnenix.Legacy;
using Welnenix.Platform;
using static Welnenix.ViewFactory;


namespace ValleRia.Modules.AutoRemind
{
	public static class AutoRemindModel
	{
		public const string EdiReceiverId = "AUTOREMND";
		public const string EdiReceiverName = "AutoRemind";
		public const string EdiReceiverUrl = "https://lytec.autoremind.us";


		public static void Launch()
		{
			DoLaunch("remotepatientid=&remoteappointmentid=");
		}


		public static void LaunchPatient(string chartNo)
		{
			// The chart number is trimmed and percent-escaped so that characters such as & or
			// spaces cannot break the query string. A null chartNo throws.
			DoLaunch("remotepatientid=" + Uri.EscapeDataString(chartNo.Trim()) + "&remoteappointmentid=");
		}


		public static void LaunchAppointment(int apptId)
		{
			DoLaunch("remotepatientid=&remoteappointmentid=" + apptId);
		}


		public static void LaunchEnrollment()
		{
			Browser.Open("https://lytec.autoremind.us/#/?system=dralerex&username=");
		}


		private static void DoLaunch(string parms)
		{
			var loginInfo = GetLoginInfo();
			if (loginInfo == null) {
				return;
			}

			// An empty stored URL ends the launch without any message.
			var url = loginInfo.Item3.Trim();
			if (url == "") {
				return;
			}

			// A trailing slash is added before the fragment, so "host" becomes "host/#/?...".
			if (url[url.Length - 1] != '/') {
				url += '/';
			}

			url = url + "#/?system=dralerex&username=" + Uri.EscapeDataString(loginInfo.Item1.Trim()) + "&password=" + Uri.EscapeDataString(loginInfo.Item2.Trim()) +
				"&" + parms;
			Browser.Open(url);
		}


		internal static bool CreateEdiReceiver(string userId, string password)
		{
			if (!CallIntoLegacyWelnenix.CreateEdiReceiverRecord(EdiReceiverId, EdiReceiverName)) {
				Presenter.ViewFactory.ShowError("Unable to create the EDI Receiver record");
				return false;
			}

			using (WelnenixCon con = new WelnenixCon())
			using (DbStmt stmt = con.NewStmt()) {
				stmt.AddPar("uid", userId);
				stmt.AddPar("pwd", password);
				stmt.AddPar("url", EdiReceiverUrl);
				stmt.AddPar("code", EdiReceiverId);
				// Exactly one row must be updated. Zero rows or several rows count as failure.
				if (stmt.Exec("update [EDI Receiver] set [Submitter ID 1] = @uid, [Submit Password 1] = @pwd, [URL] = @url where [Code] = @code") != 1) {
					Presenter.ViewFactory.ShowError("Unable to update the EDI Receiver record");
					return false;
				}
			}

			return true;
		}


		private static Tuple<string, string, string> GetLoginInfo()
		{
			using (WelnenixCon con = new WelnenixCon())
			using (DbStmt stmt = con.NewStmt()) {
				// When no row is found, the enrollment dialog runs, and ReOpen then queries again
				// to pick up the row it created.
				if (!stmt.Open("select [Submitter ID 1], [Submit Password 1], [URL] from [EDI Receiver] where [Code] = 'AUTOREMND'")) {
					var presenter = new EnrollDlgPresenter();
					if (Presenter.ViewFactory.ShowModal(presenter) != ModalResult.OK) {
						return null;
					}

					if (!stmt.ReOpen()) {
						Presenter.ViewFactory.ShowError("Unable to find the EDI Receiver record");
						return null;
					}
				}

				return new Tuple<string, string, string>(
					stmt.S("Submitter ID 1"),
					stmt.S("Submit Password 1"),
					stmt.S("URL")
				);
			}
		}
	}
}
