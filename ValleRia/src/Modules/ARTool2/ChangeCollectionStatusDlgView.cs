/*
 * Builds a one-field dialog whose text box is prefilled from the presenter's Status and hands the
 * typed code to the presenter's OnOK on confirm.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ValleRia.Modules.ARTool2 {
	/// <summary>
	/// Asks for the new A/R status code; an empty code clears the status.
	/// </summary>
	public class ChangeCollectionStatusDlgView : WfViewBase<ChangeCollectionStatusDlgPresenter> {
		TextBox StatusCtl;
		internal override void OnPresenterReady() {
			base.OnPresenterReady();
			// Upper casing means OnOK always gets the code in capitals; a null Status starts the
			// box empty.
			StatusCtl=new TextBox { Name="StatusCtl", Width=120, Location=new Point(12,32), CharacterCasing=CharacterCasing.Upper, Text=Presenter.Status??"" };
			var panel=new Panel();
			panel.Controls.Add(new Label { Text="New A/R status code (empty to clear):", AutoSize=true, Location=new Point(12,10) });
			panel.Controls.Add(StatusCtl);
			// The lambda reads StatusCtl.Text only when OK is pressed, not when the dialog is
			// built.
			InitDialog("Change A/R Status",panel,()=>Presenter.OnOK(StatusCtl.Text));
			ClientSize=new Size(290,110);
		}
	}
}
