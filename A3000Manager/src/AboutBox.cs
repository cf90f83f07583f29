using System;
using System.Reflection;
using System.Windows.Forms;

namespace A3000.Manager
{
    /// <summary>
    /// Info-Fenster: Produktname, die vom Aufrufer übergebene Version, Firma und Copyright der Anwendung.
    /// </summary>
    public class AboutBox : Form
    {
        private string version;

        public AboutBox(string version)
        {
            // Set before InitializeComponent, which builds the version label from this field.
            this.version = version;
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            int y = 10;
            object[] copyright = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
            foreach (string line in new string[] {
                Application.ProductName,
                "Version " + version,
                Application.CompanyName,
                copyright.Length > 0 ? ((AssemblyCopyrightAttribute)copyright[0]).Copyright : string.Empty })
            {
                Label label = new Label();
                label.Text = line;
                DlgLayout.Field(this, ref y, label, 10);
            }
            Button bOK = DlgLayout.Button("OK", DialogResult.OK);
            DlgLayout.Finish(this, y, Application.ProductName, bOK);
            AcceptButton = CancelButton = bOK;
        }
    }
}
