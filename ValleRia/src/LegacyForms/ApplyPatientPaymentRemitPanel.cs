/*
 * Lists ePay remittance items kept in a database table and passes a chosen item into a legacy
 * Apply Patient Payment dialog. Refresh gets practice values from the legacy side and asks
 * BillFlash for remittances, as '|'-separated records of ';'-separated fields. It inserts each
 * record into the table and then rebuilds the list from the table. Selecting an item re-reads its
 * row by the id held in the item's Tag, checks that the row still matches the item's text and
 * tooltip, and sends a reordered string to the dialog. The control's own Tag must hold the owning
 * Form before any selection or Unselect.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Welnenix.Legacy;
using Welnenix.Platform;
using ValleRia.BusinessLogic;
using ValleRia.Forms;

namespace ValleRia.LegacyForms
{
    public partial class ApplyPatientPaymentRemitPanel : UserControl
    {
        /// <summary>
        /// Set just before remittance data is sent to the dialog. Unselect tells the dialog to
        /// clear its data only while this is true, and then resets it.
        /// </summary>
        private bool _RemitanceListItemWasSendToLegacy;
        private Logging _Log = Logging.GetLogger("Welnenix");

        public ApplyPatientPaymentRemitPanel()
        {
            InitializeComponent();
        }

        public void EnablePanelControls()
        {
            foreach (Control control in this.Controls)
                control.Enabled = true;
        }

        public void DisablePanelControls()
        {
            foreach (Control control in this.Controls)
                control.Enabled = false;
        }

        /// <summary>
        /// Casts this.Tag to Form, so the cast throws if Tag holds anything else.
        /// </summary>
        public IntPtr GetAssociatedDialogLegacyHandle()
        {
            return BaseLegacyFunctions.GetViewCtrl((Form)this.Tag).GetDialogHandle();
        }

        private void ApplyPatientPaymentRemitPanel_Load(object sender, EventArgs e)
        {
            Skinning.SkinUserControl(this);
        }

        private void listBoxRemittanceList_SelectedIndexChanged(object sender, EventArgs e)
        {
            ListView list = listBoxRemittanceList;
            ListViewItem selectedItem = null;
            if (list.SelectedItems.Count > 0)
                selectedItem = list.SelectedItems[0];

            // The "N/A" placeholder has an empty Tag, so selecting it does nothing.
            if (selectedItem != null && selectedItem.Tag != null && !string.IsNullOrEmpty(selectedItem.Tag.ToString()))
            {
                int remitId = -1;
                // The Tag holds fields[0] of the stored row, which is the id used to look the row
                // up again.
                if (int.TryParse(selectedItem.Tag.ToString(), out remitId) && remitId > -1)
                {
                    string remitData = RemittanceList.RetrieveRemittanceList(remitId);
                    // The row is gone from the table, so the list is rebuilt and the stale item
                    // disappears.
                    if (string.IsNullOrEmpty(remitData))
                    {
                        FillListBoxFromDBRemittanceList();
                        return;
                    }

                    // Indexes up to 12 are read below, so the stored row needs at least 13 fields.
                    string[] fields = remitData.Split(';');

                    // The stored row must still match what the list item shows
                    bool isSameItem = selectedItem.Text.Contains(fields[3]) && selectedItem.Text.Contains(fields[1]);
                    // FillListBoxFromDBRemittanceList puts fields[2] first in the tooltip, so this
                    // catches a row whose id now points at different data.
                    if (isSameItem)
                        isSameItem = selectedItem.ToolTipText.Contains(fields[2]);
                    if (!isSameItem)
                    {
                        FillListBoxFromDBRemittanceList();
                        return;
                    }

                    IntPtr dialogHandle = GetAssociatedDialogLegacyHandle();

                    // Empty fields are passed to the legacy dialog as a marker
                    for (int i = 0; i < fields.Length; i++)
                    {
                        if (fields[i] == string.Empty)
                            fields[i] = "@#$";
                    }

                    // Set before the call, so an exception inside the call still leaves Unselect
                    // able to notify the dialog.
                    _RemitanceListItemWasSendToLegacy = true;
                    // Field 0, the id, is not sent; the rest go in the order
                    // 3,1,2,6,7,8,4,5,9,10,11,12. For example, a row "7;A;B;C;…" is sent as
                    // "C;A;B;…".
                    CallIntoLegacyWelnenix.PassInRemitDataToApplyPatientPmtDialog(dialogHandle,
                        string.Format("{0};{1};{2};{3};{4};{5};{6};{7};{8};{9};{10};{11}",
                            fields[3], fields[1], fields[2], fields[6], fields[7], fields[8],
                            fields[4], fields[5], fields[9], fields[10], fields[11], fields[12]));
                }
            }
        }

        /// <summary>
        /// Rebuilds the list from the table each time the form is activated, which picks up rows
        /// added elsewhere.
        /// </summary>
        internal void ApplyPatientPaymentFrm_Activated(object sender, EventArgs e)
        {
            FillListBoxFromDBRemittanceList();
        }

        private void btnUnselect_Click(object sender, EventArgs e)
        {
            if (listBoxRemittanceList.SelectedIndices.Count > 0)
            {
                // MultiSelect is false, so this loop clears at most one item.
                for (int i = 0; i < listBoxRemittanceList.SelectedIndices.Count; i++)
                    listBoxRemittanceList.Items[listBoxRemittanceList.SelectedIndices[i]].Selected = false;
            }

            // The dialog is notified only when data was sent after the last Unselect.
            if (_RemitanceListItemWasSendToLegacy)
            {
                IntPtr dialogHandle = GetAssociatedDialogLegacyHandle();
                _RemitanceListItemWasSendToLegacy = false;
                CallIntoLegacyWelnenix.UnselectRemitDataInApplyPatientPmtDialog(dialogHandle);
            }
        }

        private void listBoxRemittanceList_MouseClick(object sender, MouseEventArgs e)
        {
            // Clicking the item that is already selected raises no SelectedIndexChanged, so this
            // re-runs the handler and sends the item's data again.
            listBoxRemittanceList_SelectedIndexChanged(sender, e);
        }

        internal void btnRefresh_Click(object sender, EventArgs e)
        {
            string practiceInfo1 = "";
            string practiceInfo2 = "";
            string practiceInfo3 = "";
            string practiceInfo4 = "";
            string practiceInfo5 = "";
            string practiceInfo6 = "";
            string practiceInfo7 = "";
            string practiceInfo8 = "";
            // Eight values are filled, but only the first seven are passed to ePayRemittanceList.
            CallIntoLegacyWelnenix.RetrieveBillFlashPracticeInformation(ref practiceInfo1, ref practiceInfo2, ref practiceInfo3,
                ref practiceInfo4, ref practiceInfo5, ref practiceInfo6, ref practiceInfo7, ref practiceInfo8);

            string remittances = Global.BillFlashSpec.BFlash.ePayRemittanceList(practiceInfo1, practiceInfo2, practiceInfo3,
                practiceInfo4, practiceInfo5, practiceInfo6, practiceInfo7);

            if (!string.IsNullOrEmpty(remittances))
            {
                bool allInserted = true;
                List<string> failedItems = new List<string>();
                // Each record must split into at least 12 fields (0–11), or the indexing throws.
                foreach (string remittance in remittances.Split('|'))
                {
                    string[] fields = remittance.Split(';');
                    if (!RemittanceList.InsertNewItemIntoRemittanceList(fields[0], fields[1], fields[2], fields[3], fields[4], fields[5],
                        fields[6], fields[7], fields[8], fields[9], fields[10], fields[11]))
                    {
                        allInserted = false;
                        failedItems.Add(string.Format("Error Occured inserting: {0};{1};{2};{3};{4};{5};{6};{7};{8};{9};{10};{11}",
                            fields[0], fields[1], fields[2], fields[3], fields[4], fields[5],
                            fields[6], fields[7], fields[8], fields[9], fields[10], fields[11]));
                    }
                }

                // Failed records are not retried. Each one is logged in full so it can be entered
                // by hand.
                if (!allInserted)
                {
                    _Log.Error("Error Occured Inserting new Remittance List items into Table");
                    foreach (string failedItem in failedItems)
                        _Log.Error(failedItem);
                    FrmCreator.ShowMessageBoxError("Remittance List Refresh Error",
                        "Error Occured Inserting new Remittance List items into Table. Items are lost. Please check the Application log file for item details and enter them manually.");
                }
            }

            // The list is rebuilt even when BillFlash returned nothing, so it always shows the
            // table's current rows.
            FillListBoxFromDBRemittanceList();
        }

        /// <summary>
        /// Returns true when the table has rows. Otherwise it shows a single "N/A" item with an
        /// empty Tag and returns false.
        /// </summary>
        internal bool FillListBoxFromDBRemittanceList()
        {
            listBoxRemittanceList.Items.Clear();
            string remittances = RemittanceList.RetrieveRemittanceList();
            if (!string.IsNullOrEmpty(remittances))
            {
                foreach (string remittance in remittances.Split('|'))
                {
                    string[] fields = remittance.Split(';');
                    // With fields[3] = "X" and fields[1] = "Y", the item text is "X-Y". The
                    // selection handler checks that both parts are still contained in it.
                    string item = string.Format("{0}-{1}", fields[3], fields[1]);
                    string toolTip = string.Format("{0};{1};{2};{3}", fields[2], fields[7], fields[8], fields[9]);
                    string tag = fields[0];
                    AddItemToListBoxRemittanceList(item, toolTip, tag);
                }
                return true;
            }

            AddItemToListBoxRemittanceList("N/A", string.Empty, string.Empty);
            return false;
        }

        private void AddItemToListBoxRemittanceList(string Item, string ToolTip, string Tag)
        {
            // An empty Item adds nothing. An empty or null tooltip or tag is stored as an empty
            // string, so the selection handler never sees a null Tag from here.
            if (!string.IsNullOrEmpty(Item))
            {
                ListViewItem listItem = new ListViewItem(Item);
                if (!string.IsNullOrEmpty(ToolTip))
                    listItem.ToolTipText = ToolTip;
                else
                    listItem.ToolTipText = string.Empty;

                if (!string.IsNullOrEmpty(Tag))
                    listItem.Tag = Tag;
                else
                    listItem.Tag = string.Empty;

                listBoxRemittanceList.Items.Add(listItem);
            }
        }

        /// <summary>
        /// Returns false when the index is out of range or Tag is null. In the null-Tag case, Item
        /// and ToolTip are already filled and only Tag stays empty.
        /// </summary>
        private bool RetrieveValuesFromIndexListBoxRemittanceList(int index, out string Item, out string ToolTip, out string Tag)
        {
            Item = string.Empty;
            ToolTip = string.Empty;
            Tag = string.Empty;
            try
            {
                ListViewItem listItem = listBoxRemittanceList.Items[index];
                Item = listItem.Text;
                ToolTip = listItem.ToolTipText;
                Tag = listItem.Tag.ToString();
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }
    }
}
