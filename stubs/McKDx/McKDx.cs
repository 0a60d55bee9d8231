// Stands in for the ICD-9 to ICD-10 mapping library: its import form (here a plain form that shows the arguments it is
// given) and the mapping utility that runs it.
using System;
using System.Data.Common;
using System.Windows.Forms;

namespace McKDx
{
    public class ICD10ImportForm : Form
    {
        public ICD10ImportForm(string providerName, string connectionString, string mappingDatabase, int codeLength)
        {
            var cs = new DbConnectionStringBuilder { ConnectionString = connectionString };
            cs.Remove("Password"); cs.Remove("Pwd");
            Text = "ICD-10 Mappings";
            Controls.Add(new TextBox
            {
                Multiline = true, ReadOnly = true, Dock = DockStyle.Fill,
                Text = string.Join(Environment.NewLine, "Provider: " + providerName, "Connection: " + cs.ConnectionString,
                    "Mapping database: " + mappingDatabase, "Diagnosis code length: " + codeLength)
            });
        }
    }

    public static class GUI
    {
        public static void ICD10MappingUtility(ICD10ImportForm importForm)
        {
            importForm.ShowDialog();
        }
    }
}
