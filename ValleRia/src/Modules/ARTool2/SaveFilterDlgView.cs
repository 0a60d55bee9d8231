using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ValleRia.Modules.ARTool2 {
	/// <summary>
	/// Asks for the name to save the current filter under; the saved names can be picked to
	/// overwrite one.
	/// </summary>
	public class SaveFilterDlgView : WfViewBase<SaveFilterDlgPresenter> {
		ComboBox NameCtl;
		internal override void OnPresenterReady() {
			base.OnPresenterReady();
			NameCtl=new ComboBox { Name="NameCtl", DropDownStyle=ComboBoxStyle.DropDown, Width=260, Location=new Point(12,32) };
			NameCtl.Items.AddRange(Presenter.ExistingNames.Cast<object>().ToArray());
			NameCtl.Text=Presenter.Options.FilterName??"";
			var panel=new Panel();
			panel.Controls.Add(new Label { Text="Save the current filter as:", AutoSize=true, Location=new Point(12,10) });
			panel.Controls.Add(NameCtl);
			InitDialog("Save Filter",panel,()=>{
				if (NameCtl.Text.Trim()=="") ViewFactory.ShowError("Please enter a name for the filter.");
				else Presenter.OnOK(NameCtl.Text.Trim());
			});
			ClientSize=new Size(290,110);
		}
	}
}
