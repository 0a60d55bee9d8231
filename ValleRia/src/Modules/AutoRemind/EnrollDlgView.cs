/*
 * Builds the AutoRemind credentials dialog. It shows the user ID and masked password fields
 * prefilled from the presenter, and a link that hands off to the presenter's enrollment action. On
 * OK the trimmed entries are written back to the presenter before OnOk runs.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ValleRia.Modules.AutoRemind {
	/// <summary>
	/// Takes the AutoRemind user ID and password; the link opens the enrollment site.
	/// </summary>
	public class EnrollDlgView : WfViewBase<EnrollDlgPresenter> {
		TextBox UserIdCtl, PasswordCtl;
		internal override void OnPresenterReady() {
			base.OnPresenterReady();
			var panel=new Panel();
			panel.Controls.Add(new Label { Text="Enter the user ID and password from the AutoRemind enrollment.", AutoSize=true, Location=new Point(12,10) });
			var enroll=new LinkLabel { Name="EnrollCtl", Text="Not enrolled yet? Enroll now...", AutoSize=true, Location=new Point(12,32) };
			// The view only forwards the click; opening the enrollment site is left to the
			// presenter.
			enroll.Click+=(s,a)=>Presenter.OnEnroll();
			panel.Controls.Add(enroll);
			panel.Controls.Add(new Label { Text="User ID:", AutoSize=true, Location=new Point(12,63) });
			// The boxes start with the presenter's current values, so reopening the dialog shows
			// what was entered before.
			panel.Controls.Add(UserIdCtl=new TextBox { Name="UserIdCtl", Width=200, Location=new Point(90,60), Text=Presenter.UserId });
			panel.Controls.Add(new Label { Text="Password:", AutoSize=true, Location=new Point(12,93) });
			panel.Controls.Add(PasswordCtl=new TextBox { Name="PasswordCtl", Width=200, Location=new Point(90,90), UseSystemPasswordChar=true, Text=Presenter.Password });
			// InitDialog's OK runs only this action and does not close the form, so closing or
			// keeping the dialog open is up to Presenter.OnOk. The fields are copied first so OnOk
			// sees the edited values.
			InitDialog("AutoRemind",panel,()=>{
				Presenter.UserId=UserIdCtl.Text.Trim();
				Presenter.Password=PasswordCtl.Text.Trim();
				Presenter.OnOk();
			});
			// Set after InitDialog, because that call adds the docked content and the button row.
			ClientSize=new Size(380,170);
		}
	}
}
