/*
 * Converts a serial number between hex and decimal: each box's TextChanged handler parses its own
 * text and writes the converted value into the other box; unparseable text leaves the other box as
 * it is.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

namespace A3000.Manager
{
    /// <summary>
    /// Umrechnung von Seriennummern: die Nummer eines Moduls als Hex-Text (wie im Netzwerkbaum, z. B. "00A1F3")
    /// und dezimal; eine Eingabe in einem Feld füllt das andere.
    /// </summary>
    public class DlgHelp : Form
    {
        private TextBox tbHex, tbDec;
        /// <summary>
        /// Set raises this while writing, so the other box's handler does not convert back and
        /// loop.
        /// </summary>
        private bool updating;

        public DlgHelp()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            int y = 10;
            tbHex = new TextBox();
            tbDec = new TextBox();
            tbHex.TextChanged += new EventHandler(tbHex_TextChanged);
            tbDec.TextChanged += new EventHandler(tbDec_TextChanged);
            DlgLayout.Row(this, ref y, "Serial number (hex)", tbHex);
            DlgLayout.Row(this, ref y, "Serial number (decimal)", tbDec);
            Button bClose = DlgLayout.Button("Close", DialogResult.Cancel);
            bClose.Click += delegate { Close(); };
            DlgLayout.Finish(this, y, "Serial number", bClose);
            CancelButton = bClose;
        }

        private void tbHex_TextChanged(object sender, EventArgs e)
        {
            uint value;
            if (!updating && uint.TryParse(tbHex.Text.Trim(), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
                Set(tbDec, value.ToString());
        }

        private void tbDec_TextChanged(object sender, EventArgs e)
        {
            uint value;
            // NumberStyles.None accepts digits only; 4096 becomes "001000", at least six hex
            // digits.
            if (!updating && uint.TryParse(tbDec.Text.Trim(), NumberStyles.None, CultureInfo.InvariantCulture, out value))
                Set(tbHex, value.ToString("X6"));
        }

        private void Set(TextBox box, string text)
        {
            updating = true;
            box.Text = text;
            updating = false;
        }
    }
}
