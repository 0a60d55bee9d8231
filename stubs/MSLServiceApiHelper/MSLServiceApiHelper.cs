// Stands in for the helper assembly the connectivity service hands out (GET.API.CODE.ASSEMBLY), loaded by API.ShowUI.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MSLServiceApiHelper
{
    public static class MSLServiceApiHelper
    {
        public static bool ShowUI(string server, string formName, string[] args, Action<Form> createdHook, Action<Form> closingHook)
        {
            using (var dlg = new Form { Name = formName, Text = formName, StartPosition = FormStartPosition.CenterParent,
                FormBorderStyle = FormBorderStyle.FixedDialog, MinimizeBox = false, MaximizeBox = false, ClientSize = new Size(360, 120) })
            {
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(270, 85) };
                dlg.Controls.Add(new Label { Text = "Server: " + server + "\r\nDatabase: " + (args != null && args.Length > 0 ? args[0] : ""),
                    Location = new Point(12, 12), Size = new Size(336, 60) });
                dlg.Controls.Add(ok);
                dlg.AcceptButton = ok;
                if (closingHook != null) dlg.FormClosing += (s, e) => closingHook(dlg);
                createdHook?.Invoke(dlg);
                return dlg.ShowDialog() == DialogResult.OK;
            }
        }
    }
}
