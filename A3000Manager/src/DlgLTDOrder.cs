/*
 * Lists every ECC and folder with a spin box for its network-wide disinfection start offset, and
 * on OK writes back only changed values.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace A3000.Manager
{
    /// <summary>
    /// Reihenfolge der netzweiten thermischen Desinfektion: je ECC und Ordner der Startversatz TD.index in
    /// Minuten (-1 = nimmt nicht teil). OK übernimmt die Werte; geänderte ECCs erhalten ihre TD-Einstellungen neu.
    /// </summary>
    public class DlgLTDOrder : Form
    {
        /// <summary>
        /// Parallel lists: entry i of hubs belongs to entry i of indexes; a hub seen twice gets one
        /// row only.
        /// </summary>
        private List<Hub> hubs = new List<Hub>();
        private List<NumericUpDown> indexes = new List<NumericUpDown>();

        public DlgLTDOrder()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            Panel list = new Panel();
            list.AutoScroll = true;
            list.SetBounds(0, 0, DlgLayout.LabelWidth + DlgLayout.FieldWidth + 30, 250);
            Controls.Add(list);
            int y = 10;
            foreach (List<Hub> source in new List<Hub>[] { Network.ECCs, Network.Folders })
                if (source != null)
                    foreach (Hub hub in source)
                    {
                        if (hubs.Contains(hub))
                            continue;
                        Label name = new Label();
                        name.SetBounds(10, y + 3, DlgLayout.LabelWidth, 20);
                        name.Text = hub.Name;
                        NumericUpDown index = DlgLayout.Numeric(new NumericUpDown(), -1, 1440);
                        index.SetBounds(20 + DlgLayout.LabelWidth, y, 80, 20);
                        index.Value = Math.Max(-1, Math.Min(1440, hub.TD.index));
                        list.Controls.Add(name);
                        list.Controls.Add(index);
                        hubs.Add(hub);
                        indexes.Add(index);
                        y += DlgLayout.RowHeight;
                    }
            Label note = new Label();
            note.SetBounds(10, 255, DlgLayout.LabelWidth + DlgLayout.FieldWidth + 10, 20);
            note.Text = "TD net wide index (min), -1 = no";
            Controls.Add(note);
            Button bOK = DlgLayout.Button("OK", DialogResult.OK), bCancel = DlgLayout.Button("Cancel", DialogResult.Cancel);
            bOK.Click += new EventHandler(bOK_Click);
            DlgLayout.Finish(this, 275, A3000.Manager.Properties.Texte.TDNetWide, bOK, bCancel);
            AcceptButton = bOK;
            CancelButton = bCancel;
        }

        private void bOK_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < hubs.Count; i++)
            {
                int index = (int)indexes[i].Value;
                if (hubs[i].TD.index == index)
                    continue;
                hubs[i].TD.index = index;
                // Hubs without an IP get the new value but no TransferSettings call.
                if (hubs[i].IP != null)
                    hubs[i].TD.TransferSettings();
            }
        }
    }
}
