using System;
using System.Globalization;
using System.Windows.Forms;
using A3000.Manager.Properties;

namespace A3000.Manager
{
    /// <summary>
    /// Fragt die MAC-Adresse der ECC ab, deren IP-Adresse zurückgesetzt werden soll. Ja schließt mit
    /// DialogResult.Yes und mac enthält die sechs Bytes; eine ungültige Eingabe hält den Dialog offen.
    /// </summary>
    public class DlgResetEccIP : Form
    {
        public byte[] mac = new byte[6];
        private TextBox tbMAC;

        public DlgResetEccIP()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            int y = 10;
            tbMAC = new TextBox();
            DlgLayout.Row(this, ref y, "MAC (00:11:22:33:44:55)", tbMAC);
            Button bYes = DlgLayout.Button(Texte.Yes, DialogResult.None), bNo = DlgLayout.Button(Texte.No, DialogResult.No);
            bYes.Click += new EventHandler(bYes_Click);
            DlgLayout.Finish(this, y, "Reset ECC IP address", bYes, bNo);
            AcceptButton = bYes;
            CancelButton = bNo;
        }

        private void bYes_Click(object sender, EventArgs e)
        {
            if (ParseMac(tbMAC.Text, mac))
                DialogResult = DialogResult.Yes;
            else
                MessageBox.Show(this, "MAC: " + tbMAC.Text, Texte.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        // sechs Hex-Bytes, getrennt durch ':' oder '-' oder ohne Trennzeichen
        private static bool ParseMac(string text, byte[] result)
        {
            string hex = text.Trim().Replace(":", string.Empty).Replace("-", string.Empty);
            if (hex.Length != 12)
                return false;
            byte[] bytes = new byte[6];
            for (int i = 0; i < 6; i++)
                if (!byte.TryParse(hex.Substring(2 * i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out bytes[i]))
                    return false;
            bytes.CopyTo(result, 0);
            return true;
        }
    }
}
