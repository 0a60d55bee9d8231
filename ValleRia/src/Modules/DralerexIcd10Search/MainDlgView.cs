using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace ValleRia.Modules.DralerexIcd10Search {
	/// <summary>
	/// The ICD-10 selector page opens in the system browser (the link); the selection is kept by
	/// the service under the token, and OK fetches it.
	/// </summary>
	public class MainDlgView : WfViewBase<MainDlgPresenter>, MainDlgPresenter.IMainDlg {
		internal override void OnPresenterReady() {
			base.OnPresenterReady();
			var panel=new Panel();
			panel.Controls.Add(new Label { Text="Select the ICD-10 code on the selector page, then press OK.", AutoSize=true, Location=new Point(12,10) });
			var link=new LinkLabel { Name="BrowserLinkCtl", Text=Presenter.BrowserUrl, AutoSize=false, AutoEllipsis=true, Width=440, Location=new Point(12,36) };
			link.Click+=(s,a)=>{
				try { AutoRemind.Browser.Open(Presenter.BrowserUrl); }
				catch (Exception e) { ViewFactory.ShowException(e); }
			};
			panel.Controls.Add(link);
			InitDialog("ICD-10 Search",panel,()=>Presenter.OnOk());
			ClientSize=new Size(470,110);
		}
	}
}
