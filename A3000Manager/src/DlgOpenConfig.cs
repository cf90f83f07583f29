/*
 * A modal OK/Cancel dialog offers a port field limited to 0..65535 and a multicast text box, which
 * the caller fills and reads directly.
 */
using System;
using System.Windows.Forms;

namespace A3000.Manager
{
    /// <summary>
    /// Einstellungen der Netzwerkschnittstelle: UDP-Port und Multicast-Adresse der ECCs.
    /// </summary>
    public class DlgOpenConfig : Form
    {
        public NumericUpDown cPort;
        public TextBox cMultiCast;

        public DlgOpenConfig()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            int y = 10;
            cPort = DlgLayout.Numeric(new NumericUpDown(), 0, 65535);
            cMultiCast = new TextBox();
            DlgLayout.Row(this, ref y, "Port", cPort);
            DlgLayout.Row(this, ref y, "Multicast IP", cMultiCast);
            Button bOK = DlgLayout.Button("OK", DialogResult.OK), bCancel = DlgLayout.Button("Cancel", DialogResult.Cancel);
            DlgLayout.Finish(this, y, "Network", bOK, bCancel);
            AcceptButton = bOK;
            CancelButton = bCancel;
        }
    }
}
