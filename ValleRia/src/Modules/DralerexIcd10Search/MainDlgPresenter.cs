using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Welnenix.Platform;
using static Welnenix.ViewFactory;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;


namespace ValleRia.Modules.DralerexIcd10Search
{
	public partial class MainDlgPresenter : Presenter
	{
		private const string AppKey = "YOUR-APPLICATION-KEY";

		private static readonly string UrlBase = ConfigurationManager.AppSettings.Get("draleRexIcd10LookupUrl");
		internal string BrowserUrl;
		private string ResultCode;
		private string ResultDesc;
		private string Token;


		private MainDlgPresenter()
		{
		}


		internal override async Task OnViewCreatedAsync()
		{
			await base.OnViewCreatedAsync();
		}


		private IMainDlg View => (IMainDlg) base.View;


		private static string DoPost(string url, string body)
		{
			var req = WebRequest.CreateHttp(url);
			req.Method = "POST";
			req.ContentType = "text/json";
			using (var strm = new StreamWriter(req.GetRequestStream())) {
				strm.WriteLine(body);
			}

			using (var strm = new StreamReader(req.GetResponse().GetResponseStream())) {
				return strm.ReadToEnd();
			}
		}


		/// <summary>
		/// Returns a list of [code, description] if the user selected something, else null if they backed out.
		/// </summary>
		public static string[] Run(string icd9Code, string icd10Code)
		{
			try {
				var codeType = (icd10Code ?? "").Trim() != ""
					? 10
					: (icd9Code ?? "").Trim() != ""
						? 9
						: 0;

				var icdCode = codeType == 10
					? icd10Code.Trim()
					: codeType == 9
						? icd9Code.Trim()
						: null;

				// This is required to make the IE7 control work in IE9 mode (and all other versions for some reason)
				// Note I'm using 9000, the special LCIDs for IE 9+, though those are available starting with IE10!
				// NOTE: There is a setting for X86/X64, however, it appears that x86 is to be used by default on
				// X64 if you are running the x86 host, and x64 is to be used with the X64 host
				var regKey = Registry.CurrentUser.CreateSubKey(
					@"Software\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION");
				if (regKey.GetValue("Lytec.exe") == null) {
					regKey.SetValue("Lytec.exe", 9000, RegistryValueKind.DWord);
				}

				string parms;
				if (codeType == 9) {
					parms = $@"{{
					  'ApplicationKey': '{AppKey}'
					, 'OriginatingVocabularyList': [{{'Code': '{icdCode}', 'CodeType': 1}}]
					}}";
				}

				else if (codeType == 10) {
					parms = $@"{{
					  'ApplicationKey': '{AppKey}'
					, 'OriginatingVocabularyList': [{{'Code': '{icdCode}', 'CodeType': 3}}]
					}}";
				}
				else {
					parms = $@"{{
					  'ApplicationKey': '{AppKey}'
					, 'OriginatingVocabularyList': [{{'Code': null}}]
					}}";
				}

				string resp = DoPost(UrlBase + "/API/Selector/RequestToken", parms);
				var respJson = JObject.Parse(resp);
				var status = (string) respJson["Status"];
				if (status != "1") {
					WelnenixLogging.Log_ApplicationError("RequestToken -> " + resp);
					throw new Exception($"RequestToken returned status '{status}' ({(string) respJson["StatusMessage"]})");
				}

				var presenter = new MainDlgPresenter {Token = (string) respJson["Token"], BrowserUrl = UrlBase};
				presenter.BrowserUrl = presenter.BrowserUrl + "/?k=" + presenter.Token;
				if (ViewFactory.ShowModal(presenter) == ModalResult.OK) {
					return new[] {presenter.ResultCode, presenter.ResultDesc};
				}

				return null;
			}
			catch (Exception e) {
				ViewFactory.ShowException(e);
			}

			return null;
		}


		internal void OnOk()
		{
			string respStr = null;
			try {
				var parms = $@"{{'Token': '{Token}'}}";
				respStr = DoPost(UrlBase + "/API/Selector/RequestResults", parms);
				var respJson = JArray.Parse(respStr);
				if (respJson.Count == 0) {
					throw new Exception("Invalid response from server");
				}

				var icd10List = (JArray) respJson[0]["ICD10List"];
				if (icd10List == null) {
					throw new Exception("Invalid response from server");
				}

				if (icd10List.Count == 0) {
					ViewFactory.ShowError("Please select an ICD-10 code");
					return;
				}

				var item = icd10List[0];
				var code = (string) item["Code"];
				if (code == null) {
					throw new Exception("Invalid response from server");
				}

				if (code == "") {
					return;
				}

				var desc = (string) item["Description"] ?? "";
				ResultCode = code;
				ResultDesc = desc;
				View.Close(ModalResult.OK);
			}
			catch (Exception ex) {
				if (respStr != null) {
					WelnenixLogging.Log_SupportDebug("RequestResults -> " + respStr);
				}

				ViewFactory.ShowException(ex);
			}
		}
	}
}
