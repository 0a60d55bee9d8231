/*
 * Saves the current filter options under a user-supplied name, asking before overwriting a saved
 * filter of that name, and closes the dialog once saved.
 */
using System.Collections.Generic;

namespace ValleRia.Modules.ARTool2 {
	public class SaveFilterDlgPresenter : Presenter {
		internal IEnumerable<string> ExistingNames;
		internal OptionModel Options;
		public SaveFilterDlgPresenter(IEnumerable<string> existingNames,OptionModel options) {
			ExistingNames=existingNames;
			Options=options;
		}
		internal void OnOK(string name) {using (new ScopeExit(()=>View.SetBusy(true),()=>View.SetBusy(false))) {
			var origName=Options.FilterName;
			// The name is set before Serialize so the stored JSON carries it; an Insert returning
			// false leads to the overwrite prompt, and cancelling restores the old name and leaves
			// the dialog open.
			Options.FilterName=name;
			var json=Options.Serialize();
			if (!PelvoNor.ObjectStorage.Save("ARTool2.OptionModel","custom:"+Options.FilterName,"",MainPresenter.User,json,PelvoNor.ObjectStorage.SaveMode.Insert)) {
				if (!ViewFactory.MessageBox("Filter Already Exists","A filter with this name already exists.  This filter will be overwritten with your current selections.",Welnenix.ViewFactory.MessageBoxType.OkCancel)) {
					Options.FilterName=origName;
					return;
				}
				PelvoNor.ObjectStorage.Save("ARTool2.OptionModel","custom:"+Options.FilterName,"",MainPresenter.User,json,PelvoNor.ObjectStorage.SaveMode.Update);
			}
			View.Close(Welnenix.ViewFactory.ModalResult.OK);
		}}
	}
}
