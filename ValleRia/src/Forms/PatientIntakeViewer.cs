/*
 * Shows the intake documents stored for one chart. The form's Tag supplies the chart number, and
 * OnLoad lists the matching image rows, newest date first. Selecting a row loads its stored bytes
 * into the browser as HTML text. Printing swaps in its own header and footer values under the
 * PageSetup registry key, then restores the saved ones the next time the form is activated.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace ValleRia.Forms
{
    public partial class PatientIntakeViewer : BaseFrmModal
    {
        public PatientIntakeViewer()
        {
            InitializeComponent();
            // Reads Size as InitializeComponent left it, so it must come after that call.
            _nMinWidthNHeight = this.Size;
        }

        protected override void  OnLoad(EventArgs e)
        {
 	         base.OnLoad(e);
             using (var con = new Welnenix.DataAccessLayer.WelnenixCon())
             using (var stmt = con.NewStmt())
             {
                 // Tag must hold the chart number before the form loads.
                 stmt.AddPar("chartNo", Tag);
                 stmt.Open("select [Unique ID], Name, [Image Date], [Image Size] from [Patient Image] where [Chart Number] = @chartNo and Dimensions = 'INTAKE' order by [Image Date] desc,[Image Size]");
                 while (stmt.Read())
                 {
                     // Rows with Image Size 0 show the name and date. The others are indented and
                     // show only the name. Because of the sort order, on any one date the size-0
                     // row comes first.
                     string dateText = stmt.I("Image Size") == 0 ? stmt.S("Name") + " " + stmt.T("Image Date").ToString("g") : "    " + stmt.S("Name");
                     ListCtl.Items.Add(new DateListItem { Title = dateText, RecId = stmt.I("Unique ID") });
                 }
                 // Setting the index raises SelectedIndexChanged, which loads the first document.
                 if (ListCtl.Items.Count > 0)
                     ListCtl.SelectedIndex = 0;
             }
        }

        private void OnItemSelected(object sender, EventArgs e)
        {
            using (var con = new Welnenix.DataAccessLayer.WelnenixCon())
            using (var stmt = con.NewStmt())
            {
                DateListItem item = (DateListItem)this.ListCtl.Items[this.ListCtl.SelectedIndex];
                int recId = item.RecId;
                stmt.AddPar("recId", recId);
                stmt.Open("select Image from [Patient Image] where [Unique ID] = @recId");
                // ISO-8859-1 maps each byte to exactly one character, so no byte sequence fails to
                // decode.
                string document = Encoding.GetEncoding("ISO-8859-1").GetString((Byte[])stmt.O("Image"));
                this.BrowserCtl.DocumentText = document;
            }
        }
        
        private void PrintCtl_Click(object sender, EventArgs e)
        {
			// A null saved value means the entry was absent, and the restore step then deletes it
			// instead of writing it.
			object savFooter = null, savHeader = null;
			try
			{
				using (Microsoft.Win32.RegistryKey pageSetup = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Internet Explorer\PageSetup", true))
				{
					savFooter = pageSetup.GetValue("footer");
					savHeader = pageSetup.GetValue("header");
					pageSetup.SetValue("footer", "&b&d");
					pageSetup.SetValue("header", "&w&bPage &p of &P");
				}
			}
			catch (Exception) { }
            // Restoring the settings is deferred to the next Activated event rather than done
            // right after this call.
            this.BrowserCtl.ShowPrintDialog();

			// Restore the page setup after print.
			EventHandler activateHandler = null;
			// activateHandler is declared as null first so that the delegate can refer to itself
			// when it unsubscribes.
			activateHandler = delegate(object s, System.EventArgs a)
			{
				try
				{
					using (Microsoft.Win32.RegistryKey pageSetup = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Internet Explorer\PageSetup", true))
					{
						if (savFooter == null)
							pageSetup.DeleteValue("footer", false);
						else
							pageSetup.SetValue("footer", savFooter);
						if (savHeader == null)
							pageSetup.DeleteValue("header", false);
						else
							pageSetup.SetValue("header", savHeader);
					}
				}
				catch (Exception) { }
				// Unsubscribing makes the restore run only once per print.
				this.Activated -= activateHandler;
			};
			this.Activated += activateHandler;
        }
    }

    /// <summary>
    /// ListBox displays ToString, which returns Title. RecId is the Unique ID used to fetch that
    /// row's Image.
    /// </summary>
    class DateListItem
    {
        public string Title;
        public int RecId;
        public override string ToString()
        {
            return Title;
        }
    }
}
