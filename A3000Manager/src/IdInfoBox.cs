/*
 * A read-only text window shows the description of one ID template, looked up by ID and by the
 * two-letter language of the current culture. German and English have their own fields, and every
 * other language uses the _xx fields.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;
using A3000.Manager.Properties;

namespace A3000.Manager
{
    /// <summary>
    /// Zeigt die Beschreibung einer ID (Armaturentyp-Vorlage aus idNodes) in der aktuellen Sprache:
    /// mit isNew die ausführlichen Notizen, sonst die Kurzinfo. Ohne Text erscheint NoInfoAvailable.
    /// </summary>
    public class IdInfoBox : Form
    {
        private TextBox tbInfo;

        public IdInfoBox(IDictionary idNodes, string id, bool isNew)
        {
            InitializeComponent();
            Text = "ID " + id;
            string info = string.Empty;
            Node node = idNodes != null && idNodes.Contains(id) ? (Node)idNodes[id] : null;
            if (node != null)
            {
                switch (CultureInfo.CurrentCulture.TwoLetterISOLanguageName)
                {
                    case "de": info = isNew ? node.Notes : node.ShortInfo; break;
                    case "en": info = isNew ? node.Notes_en : node.ShortInfo_en; break;
                    default: info = isNew ? node.Notes_xx : node.ShortInfo_xx; break;
                }
            }
            // Line breaks are first unified to \n and then all turned into \r\n, because a
            // multiline TextBox breaks lines only at \r\n.
            tbInfo.Text = string.IsNullOrEmpty(info) ? Texte.NoInfoAvailable : info.Replace("\r\n", "\n").Replace("\n", "\r\n");
            tbInfo.Select(0, 0);
        }

        private void InitializeComponent()
        {
            int y = 10;
            tbInfo = new TextBox();
            tbInfo.Multiline = true;
            tbInfo.ReadOnly = true;
            tbInfo.ScrollBars = ScrollBars.Vertical;
            tbInfo.Height = 200;
            DlgLayout.Field(this, ref y, tbInfo, 10);
            Button bOK = DlgLayout.Button("OK", DialogResult.OK);
            DlgLayout.Finish(this, y, "ID", bOK);
            AcceptButton = CancelButton = bOK;
        }
    }
}
