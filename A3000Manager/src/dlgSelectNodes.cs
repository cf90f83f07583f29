/*
 * Lists the network's modules in a grid with an editable checkbox column and returns the checked
 * ones in SelectedNodes. The constructor fills table from Network.Nodes and keeps each Node object
 * in a hidden column. The grid binds to table.DefaultView, so the caller's row filter also limits
 * which rows the All and None buttons change.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace A3000.Manager
{
    /// <summary>
    /// Auswahl von Modulen für Sammelaufträge. table hält je Modul des Netzes eine Zeile (Spalten Type = Gruppe,
    /// -1 ohne Gruppe; ConfigRead 1 = Konfiguration gelesen; Firmware; FittingID fünfstellig); der Aufrufer
    /// filtert über table.DefaultView.RowFilter. OK übernimmt die angehakten, sichtbaren Zeilen in SelectedNodes.
    /// </summary>
    public class dlgSelectNodes : Form
    {
        public DataTable table;
        public List<Node> SelectedNodes = new List<Node>();
        private DataGridView grid;

        public dlgSelectNodes()
        {
            table = new DataTable("Nodes");
            table.Columns.Add("Select", typeof(bool));
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Serial", typeof(string));
            table.Columns.Add("ECC", typeof(string));
            table.Columns.Add("Type", typeof(int));
            table.Columns.Add("ConfigRead", typeof(int));
            table.Columns.Add("Firmware", typeof(string));
            table.Columns.Add("FittingID", typeof(string));
            table.Columns.Add("Node", typeof(Node));
            // The values are copied into an array first, so the loop works on a fixed copy of the
            // collection.
            Node[] nodes = new Node[Network.Nodes.Count];
            Network.Nodes.Values.CopyTo(nodes, 0);
            // Group values above 15 are stored as -1. A ConfigRead of DateTime.MinValue is stored
            // as 0 and any other time as 1. The fitting ID is zero-padded, so 42 becomes "00042".
            foreach (Node node in nodes)
                if (node.Serial != "FFFFFF")        // Vorlage der Mehrfachkonfiguration, kein Modul
                    table.Rows.Add(false, node.Name, node.Serial, node.ECC == null ? string.Empty : node.ECC.Name,
                        node.Group <= 15 ? node.Group : -1, node.ConfigRead == DateTime.MinValue ? 0 : 1,
                        node.Summary.FirmwareID, node.Channels.ID.ToString("00000"), node);
            table.DefaultView.Sort = "Name";
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            ClientSize = new Size(580, 353);
            grid = new DataGridView();
            grid.SetBounds(10, 10, 560, 300);
            grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            grid.AllowUserToAddRows = grid.AllowUserToDeleteRows = false;
            grid.RowHeadersVisible = false;
            grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            grid.DataBindingComplete += new DataGridViewBindingCompleteEventHandler(grid_DataBindingComplete);
            grid.DataSource = table.DefaultView;
            Controls.Add(grid);
            Button bAll = DlgLayout.Button("All", DialogResult.None), bNone = DlgLayout.Button("None", DialogResult.None);
            bAll.Click += delegate { Check(true); };
            bNone.Click += delegate { Check(false); };
            Button bOK = DlgLayout.Button("OK", DialogResult.OK), bCancel = DlgLayout.Button("Cancel", DialogResult.Cancel);
            bOK.Click += new EventHandler(bOK_Click);
            int[] x = { 10, 95, 410, 495 };
            Button[] buttons = { bAll, bNone, bOK, bCancel };
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].SetBounds(x[i], 320, 75, 23);
                buttons[i].Anchor = AnchorStyles.Bottom | (i < 2 ? AnchorStyles.Left : AnchorStyles.Right);
                Controls.Add(buttons[i]);
            }
            Text = A3000.Manager.Properties.Texte.ViewNodes;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = ShowInTaskbar = false;
            AcceptButton = bOK;
            CancelButton = bCancel;
        }

        private void grid_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // Only Select stays editable. This runs after every binding, so columns the grid
            // regenerates stay locked and Node stays hidden.
            foreach (DataGridViewColumn column in grid.Columns)
                column.ReadOnly = column.Name != "Select";
            if (grid.Columns.Contains("Node"))
                grid.Columns["Node"].Visible = false;
        }

        private void Check(bool value)
        {
            // EndEdit commits a checkbox that is still being edited before the rows are changed or
            // read.
            grid.EndEdit();
            foreach (DataRowView row in table.DefaultView)
                row["Select"] = value;
        }

        private void bOK_Click(object sender, EventArgs e)
        {
            grid.EndEdit();
            SelectedNodes.Clear();
            foreach (DataRowView row in table.DefaultView)
                if ((bool)row["Select"])
                    SelectedNodes.Add((Node)row["Node"]);
        }
    }
}
