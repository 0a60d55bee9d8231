/*
 * Provides the logic behind a filter dialog. It edits a private copy of the caller's options and
 * keeps a map of saved filters, read from object storage under "ARTool2.OptionModel". The view can
 * select, save-as or delete saved filters. After each save or delete, the map is reloaded from
 * storage before the view refreshes its list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welnenix;
using static Welnenix.ViewFactory;
using System.Windows.Forms;
using System.Threading.Tasks;
using Infragistics.Win.UltraWinGrid;

namespace ValleRia.Modules.ARTool2
{
    public class FilterDlgPresenter : Presenter
    {
        internal interface IFilterDlg : IView
        {
            void LoadFilterList();
            void LoadOptions();
        }

        /// <summary>
        /// Keyed by filter name without the "custom:" prefix. LoadSavedFilters empties and refills
        /// it.
        /// </summary>
        internal Dictionary<string, OptionModel> SavedFilters = new Dictionary<string, OptionModel>();
        internal OptionModel Options;

        public FilterDlgPresenter(OptionModel options)
        {
            // clone
            string json = options.Serialize();
            // Round-tripping through JSON makes a separate copy, so edits in the dialog leave the
            // caller's object unchanged.
            this.Options = OptionModel.Deserialize(json);
        }

        private IFilterDlg View
        {
            get { return (IFilterDlg)base.View; }
        }

        internal async override Task OnViewCreatedAsync()
        {
            using (new ScopeExit(() => View.SetBusy(true), () => View.SetBusy(false)))
            {
                LoadSavedFilters();
            }
        }

        internal void OnSaveAs()
        {
            LoadSavedFilters();
            // Passes the names just reloaded from storage, together with the current options.
            SaveFilterDlgPresenter p = new SaveFilterDlgPresenter(SavedFilters.Select(kv => kv.Key), this.Options);
            if (ViewFactory.ShowModal(p, View) == ModalResult.OK)
            {
                using (new ScopeExit(() => View.SetBusy(true), () => View.SetBusy(false)))
                {
                    LoadSavedFilters();
                    View.LoadFilterList();
                }
            }
        }

        internal void OnDelete()
        {
            // With an empty FilterName there is no stored key to delete, so it returns without
            // prompting.
            if (Options.FilterName == "")
                return;
            if (ViewFactory.MessageBox(
                caption: "Delete Filter",
                message: "Do you reallly want to delete this saved filter?",
                type: MessageBoxType.OkCancel))
            {
                PelvoNor.ObjectStorage.Delete(
                    "ARTool2.OptionModel",
                    "custom:" + Options.FilterName,
                    "");
                // After deletion the options are reset to a new OptionModel before the view
                // reloads the options and the list.
                this.Options = new OptionModel(); // use default filter
                View.LoadOptions();
                LoadSavedFilters();
                View.LoadFilterList();
            }
        }

        internal void OnFilterSelected(string filterName)
        {
            if (SavedFilters.ContainsKey(filterName))
            {
                // Copied through JSON so that later edits don't change the entry held in
                // SavedFilters.
                this.Options = OptionModel.Deserialize(SavedFilters[filterName].Serialize());
                View.LoadOptions();
            }
        }


        private void LoadSavedFilters()
        {
            SavedFilters.Clear();
            foreach (var pair in PelvoNor.ObjectStorage.Enumerate("ARTool2.OptionModel", ""))
            {
                // Only keys with the prefix are kept, e.g. "custom:Overdue" becomes "Overdue";
                // other keys are skipped.
                if (pair.Key.StartsWith("custom:"))
                {
                    SavedFilters.Add(
                        pair.Key.Substring(("custom:").Length),
                        OptionModel.Deserialize(pair.Value));
                }

            }
        }
    }
}
