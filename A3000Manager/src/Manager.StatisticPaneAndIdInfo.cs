/*
 * Backs the statistics pane, the report tree, the ID info pane and the device tree of the main
 * form. Statistics are read from XML into the shared LiveInfoSet. The grid shows a table chosen
 * through dgvTables.DataMember. A selection in DBTree copies matching rows into a FilterNET or
 * FilterECC table, which can be saved as XML or tab-separated text. The ID part loads *.node files
 * into IdNodes and the list box, fills the ID combo boxes from XML, and picks info text by
 * culture. The tree helpers find or create isle, group and node entries under RootNode, keeping
 * groups and nodes in order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace A3000.Manager
{
    using TD.Eyefinder;

    public partial class Manager : System.Windows.Forms.Form, IA3000Host
    {
        #region Statistics

        /// <summary>
        /// The file name decides the target table, compared in lower case: a name starting with
        /// "net" loads into LiveInfo and one starting with "ecc" loads into ECCInfo. Any other name
        /// loads nothing, but the tree selection is still cleared and saving is still disabled.
        /// </summary>
        private void tsmiLoadStatistics_Click(object sender, EventArgs e) {
            var filedlg = new OpenFileDialog();
            filedlg.Title = this.tsmiLoadStatistics.Text;
            filedlg.Filter = "Statistic files (*.xml)|*.xml|All files (*.*)|*.*";
            if (filedlg.ShowDialog() == DialogResult.OK && System.IO.File.Exists(filedlg.FileName)) {
                var fi = new System.IO.FileInfo(filedlg.FileName);
                if (fi.Name.ToLower().StartsWith("net")) {
                    // The loaded file replaces the LiveInfo rows, so active database logging is
                    // switched off first through LogStatisticChanged(true). If the user cancels,
                    // the method returns before anything is cleared or read.
                    if (Network.Configuration.DBLogState) {
                        if (MessageBox.Show(Properties.Texte.storeStatistics, Properties.Texte.storeStatisticsTitel, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK) {
                            Network.Configuration.DBLogState = false;
                            LogStatisticChanged(true);
                        }
                        else
                            return;
                    }

                    // ReadXml merges into the existing tables, so the old rows are cleared first
                    // to keep them from mixing with the file's rows.
                    LiveInfoSet.Tables["LiveInfo"].Clear();
                    LiveInfoSet.ReadXml(filedlg.FileName);
                    dgvTables.DataMember = "LiveInfo";
                    
                    // Index 1 is the value DBTree_AfterSelect maps to FilterNETData, so later tree
                    // selections filter this table.
                    tscbDB.SelectedIndex = 1;

                    GetNETTree(LiveInfoSet.Tables["LiveInfo"]);

                    LastNetDBName = fi.Name;
                    this.MainFrame.Text = LastNetDBName;
                }
                else if (fi.Name.ToLower().StartsWith("ecc")) {
                    LiveInfoSet.Tables["ECCInfo"].Clear();
                    LiveInfoSet.ReadXml(filedlg.FileName);

                    dgvTables.DataMember = "ECCInfo";

                    // Index 0 routes later tree selections to FilterECCData.
                    tscbDB.SelectedIndex = 0;

                    GetECCTree(LiveInfoSet.Tables["ECCInfo"]);

                    LastEccDBName = fi.Name;
                    this.MainFrame.Text = LastEccDBName;
                }

                // Clears the tree selection so that no filter is shown as applied to the freshly
                // loaded, unfiltered table.
                DBTree.SelectedNode = null;

                // The loaded table is not a filtered one. DBTree_AfterSelect enables the button
                // again once a filter has been applied.
                this.tsb5SaveStatistics.Enabled = false;
            }
        }

        /// <summary>
        /// Acts on whichever table the grid currently shows. LiveInfo is saved only while logging
        /// is active, through NetStatisticSave(false). ECCInfo is never saved here. The two filter
        /// tables go to a file the user picks.
        /// </summary>
        private void tsmiSaveStatistic_Click(object sender, EventArgs e) {
            switch (dgvTables.DataMember) {
                case "LiveInfo":
                    if (Network.Configuration.DBLogState) {
                        NetStatisticSave(false);

                        MessageBox.Show(Properties.Texte.StatisticsSaved, Properties.Texte.StatisticsSavedTitel, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    break;

                case "ECCInfo": return;

                case "FilterNET":
                    var fileDlg = new SaveFileDialog();
                    fileDlg.Title = this.tsmiSaveStatistic.Text;
                    fileDlg.Filter = "Statistics files (*.xml)|*.xml|Text files (*.csv)|*.csv|All files (*.*)|*.*";
                    if (fileDlg.ShowDialog() == DialogResult.OK) {
                        // The format follows the chosen extension. XML includes the schema so the
                        // column types travel with the data. A name ending in neither .xml nor
                        // .csv writes nothing.
                        if (fileDlg.FileName.ToLower().EndsWith(".xml"))
                            LiveInfoSet.Tables["FilterNET"].WriteXml(fileDlg.FileName, XmlWriteMode.WriteSchema);
                        else if (fileDlg.FileName.ToLower().EndsWith(".csv"))
                            WriteToCSV(LiveInfoSet.Tables["FilterNET"], fileDlg.FileName);
                    }
                    break;

                case "FilterECC":
                    var fileDlg1 = new SaveFileDialog();
                    fileDlg1.Title = this.tsmiSaveStatistic.Text;
                    fileDlg1.Filter = "Statistics files (*.xml)|*.xml|Text files (*.csv)|*.csv|All files (*.*)|*.*";
                    if (fileDlg1.ShowDialog() == DialogResult.OK) {
                        if (fileDlg1.FileName.ToLower().EndsWith(".xml"))
                            LiveInfoSet.Tables["FilterECC"].WriteXml(fileDlg1.FileName, XmlWriteMode.WriteSchema);
                        else if (fileDlg1.FileName.ToLower().EndsWith(".csv"))
                            WriteToCSV(LiveInfoSet.Tables["FilterECC"], fileDlg1.FileName);
                    }
                    break;
            }
        }

        /// <summary>
        /// Filters only while the live info pane is shown. Index 0 filters ECC data and index 1
        /// filters NET data. Any other index filters nothing, yet the title and the save button
        /// still change.
        /// </summary>
        private void DBTree_AfterSelect(object sender, TreeViewEventArgs e) {
            if (Navigator.SelectedPane == PaneLiveInfo) {
                switch (tscbDB.SelectedIndex) {
                    case 0: FilterECCData(); break;
                    case 1: FilterNETData(); break;
                }

                this.MainFrame.Text = Properties.Texte.DatabaseFiltered;

                this.tsb5SaveStatistics.Enabled = true;
            }
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted literal of a
        /// DataTable.Select expression; null becomes empty. Example: O'Neil becomes O''Neil, and
        /// the filter reads ECCName = 'O''Neil'.
        /// </summary>
        private static string FilterValue(string value) {
            return (value ?? string.Empty).Replace("'", "''");
        }

        /// <summary>
        /// Builds a DataTable.Select expression from the checkboxes and the kind of the selected
        /// tree node. It selects matching LiveInfo rows sorted by EMName, copies them into
        /// FilterNET and shows that table.
        /// </summary>
        private void FilterNETData() {
            string FilterRow, sortField = string.Empty;
            var liveInfoTable = LiveInfoSet.Tables["LiveInfo"];

            #region Init
            // FilterNET is created once as a schema-only clone of LiveInfo. Later calls reuse it,
            // so its columns match LiveInfo as it was at the first filter.
            if (!LiveInfoSet.Tables.Contains("FilterNET")) {
                var table = LiveInfoSet.Tables["LiveInfo"].Clone();
                table.TableName = "FilterNET";
                LiveInfoSet.Tables.Add(table);
            }

            #region FilterRow définieren
            FilterRow = string.Empty;

            string SelectedTD = string.Empty;

            // Each checked box appends another AND clause, so checking several boxes narrows the
            // result. The quoted values make these comparisons between strings.
            if (cbDBTdOk.Checked)
                SelectedTD = " AND EMGroup < '9' AND LastTDHours <> '255' AND LastTDSuccess = 'yes'";

            if (cbDBTdNotOk.Checked)
                SelectedTD += " AND EMGroup < '9' AND TdPhase = '0' AND LastTDHours <> '255' AND LastTDSuccess = 'no'";

            if (cbDBStartTd.Checked)
                SelectedTD += " AND EMGroup < '9' AND TdPhase <> '0'";

            if (cbDBStartFlush.Checked)
                SelectedTD += " AND (LastDynFlashHours = '0' OR LastFixedFlashHours = '0')";

            // The * wildcard matches any OperationMode value that ends in Cleaning.
            if (cbDBStartCleaning.Checked)
                SelectedTD += " AND OperationMode LIKE '*Cleaning'";

            #endregion

            #endregion

            // The first character of the node's Name gives its kind: R root, C isle, G group, N
            // node, S sensor bus member. For any other character FilterRow stays empty, and Select
            // then returns every row unsorted.
            switch (DBTree.SelectedNode.Name[0]) { 
                case 'R': 
                    // The root keeps all rows after the given date that have a serial, plus the
                    // checkbox clauses.
                    FilterRow = "Date > '1/1/00' AND EMSerial <> ''" + SelectedTD;
                    sortField = "EMName ASC";
                    break;

                case 'G':
                    // Takes the last two characters of the group label as the group number. If
                    // they are not a number, the group counts as the special range and gets the
                    // string range '10' to '15'.
                    string GroupLetter =
                        DBTree.SelectedNode.Text.Substring(DBTree.SelectedNode.Text.Length - 2, 2).Trim();
                    // Convert.ToByte throws for text that is not a number in 0..255, so such
                    // labels fall back to "0". A label ending in 0 also reaches the special range.
                    try {
                        Convert.ToByte(GroupLetter);
                    }
                    catch (Exception) {
                        GroupLetter = "0";
                    }
                    // A group's parent is its isle node, whose text is the ECC name matched here.
                    if (GroupLetter == "0")
                        FilterRow = "ECCName = '" + FilterValue(DBTree.SelectedNode.Parent.Text) + "' AND EMGroup >= '10' AND EMGroup <= '15' AND EMSerial <> ''" + SelectedTD;
                    else
                        FilterRow = "ECCName = '" + FilterValue(DBTree.SelectedNode.Parent.Text) + "' AND EMGroup = '" + GroupLetter + "' AND EMSerial <> ''" + SelectedTD;
                    sortField = "EMName ASC";
                    break;

                case 'C':
                    // The isle node's own text is the ECC name.
                    FilterRow = "ECCName = '" + FilterValue(DBTree.SelectedNode.Text) + "' AND EMSerial <> ''" + SelectedTD;
                    sortField = "EMName ASC";
                    break;

                case 'S':
                    // A sensor bus member sits under node, group and isle, so three Parent steps
                    // reach the isle. The parent node's Name is "N " plus the serial, and
                    // Substring(2) strips that prefix.
                    FilterRow = "ECCName = '" + FilterValue(DBTree.SelectedNode.Parent.Parent.Parent.Text) + "' AND EMSerial = '" + FilterValue(DBTree.SelectedNode.Parent.Name.Substring(2)) + "' AND EMSerial <> ''" + SelectedTD;
                    sortField = "EMName ASC";
                    break;

                case 'N':
                    // A node sits under group and isle, so two Parent steps reach the isle.
                    // Substring(2) removes the "N " prefix from its Name to leave the serial.
                    FilterRow = "ECCName = '" + FilterValue(DBTree.SelectedNode.Parent.Parent.Text) + "' AND EMSerial = '" + FilterValue(DBTree.SelectedNode.Name.Substring(2)) + "' AND EMSerial <> ''" + SelectedTD;
                    sortField = "EMName ASC";
                    break;
            }

            // Select returns an array of rows. FilterNET is cleared and refilled with copies from
            // ImportRow, so the rows of LiveInfo are left as they are.
            var result = liveInfoTable.Select(FilterRow, sortField);

            LiveInfoSet.Tables["FilterNET"].Clear();
            foreach (DataRow resultRow in result) {
                LiveInfoSet.Tables["FilterNET"].ImportRow(resultRow);
            }

            // Rebinding the grid to FilterNET displays the result.
            this.dgvTables.DataMember = "FilterNET";
        }

        /// <summary>
        /// Works like FilterNETData on ECCInfo and FilterECC, sorted by EMSerial. Here
        /// LastTDSuccess is compared with '1' rather than yes or no.
        /// </summary>
        private void FilterECCData() {
            string FilterRow, sortField = string.Empty;
            var liveInfoTable = LiveInfoSet.Tables["ECCInfo"];

            #region Init
            // FilterECC is created on first use as a schema-only clone of ECCInfo.
            if (!LiveInfoSet.Tables.Contains("FilterECC")) {
                var table = LiveInfoSet.Tables["ECCInfo"].Clone();
                table.TableName = "FilterECC";
                LiveInfoSet.Tables.Add(table);
            }

            FilterRow = string.Empty;

            string SelectedTD = string.Empty;

            if (cbDBTdOk.Checked)
                SelectedTD = " AND LastTDHours <> '255' AND LastTDSuccess = '1'";

            if (cbDBTdNotOk.Checked)
                SelectedTD += " AND LastTDHours <> '255' AND LastTDSuccess <> '1'";

            if (cbDBStartTd.Checked)
                SelectedTD += " AND LastTDHours = '0'";

            if (cbDBStartFlush.Checked)
                SelectedTD += " AND LastFlashHours = '0'";

            #endregion

            // Only R, C and N nodes build an expression. G, S and unknown kinds leave FilterRow
            // and sortField empty, so every ECCInfo row is copied unsorted.
            switch (DBTree.SelectedNode.Name[0])
            {
                case 'R': 
                    FilterRow = "EMSerial <> ''" + SelectedTD;
                    sortField = "EMSerial ASC";
                    break;

                case 'C':
                    FilterRow = "ECCName = '" + FilterValue(DBTree.SelectedNode.Text) + "' AND EMSerial <> ''" + SelectedTD;
                    sortField = "EMSerial ASC";
                    break;

                case 'N':
                    // In this tree the node's displayed text, not its Name, is matched against
                    // EMSerial.
                    FilterRow = "EMSerial = '" + FilterValue(DBTree.SelectedNode.Text) + "'" + SelectedTD;
                    sortField = "EMSerial ASC";
                    break;

                case 'G':
                    break;

                case 'S':
                    break;
            }

            // FilterECC is emptied before the rows are imported, so results from earlier
            // selections do not pile up.
            var result = liveInfoTable.Select(FilterRow, sortField);
            LiveInfoSet.Tables["FilterECC"].Clear();

            foreach (DataRow resul in result) {
                LiveInfoSet.Tables["FilterECC"].ImportRow(resul);
            }

            this.dgvTables.DataMember = "FilterECC";
        }

        /// <summary>
        /// Any change to a filter checkbox drops the tree selection, so the user must pick a node
        /// again to apply the new clauses.
        /// </summary>
        private void cbDB_CheckedChanged(object sender, EventArgs e) {
            DBTree.SelectedNode = null;
        }

        /// <summary>
        /// Writes a header line of column names and then one line per row. Fields are separated by
        /// tabs, whatever the file extension, and the file is UTF-16 (Encoding.Unicode).
        /// FileMode.Create overwrites an existing file.
        /// </summary>
        private void WriteToCSV(DataTable Table, string FileName) {
            using (FileStream fs = new FileStream(FileName, FileMode.Create)) {
                using (StreamWriter sw = new StreamWriter(fs, Encoding.Unicode)) {
                    // Copy Header to CSV File
                    StringBuilder sb = new StringBuilder();
                    int colCount = Table.Columns.Count;

                    for (int col = 0; col < colCount; col++) {
                        sb.Append(Table.Columns[col].ColumnName + "\t");
                    }
                    // TrimEnd removes the tab left after the last column name.
                    sw.WriteLine(sb.ToString().TrimEnd('\t'));

                    // Copy all Records with Table.Rows[row][col]
                    int rowCount = Table.Rows.Count;
                    for (int row = 0; row < rowCount; row++) {
                        StringBuilder sbRows = new StringBuilder();
                        DataRow dr = Table.Rows[row];

                        for (int col = 0; col < colCount; col++) {
                            sbRows.Append(dr[col].ToString() + "\t");
                        }
                        // Values are written with ToString, so DBNull becomes an empty field.
                        sw.WriteLine(sbRows.ToString().TrimEnd('\t'));
                    }
                }
            }
        }
        #endregion

        //
        // Report (Protokoll)
        //
        #region TreeView

        private void tvReport_AfterSelect(object sender, TreeViewEventArgs e) {
            // The group box captions return to their plain text on every call, even when the rest
            // is skipped.
            this.gbConfigEccInput.Text = Properties.Texte.Inputs;
            this.gbConfigEccOutput.Text = Properties.Texte.Outputs;

            // SelectLock lets other code change the selection without running this handler.
            if (SelectLock || tvReport.SelectedNode == null)
                return;

            // The order matters: highlights are reset, the previous isle's settings are written
            // back by SetCustomECC while SelectedIsle still names it, and only then is the new
            // isle chosen and loaded by GetCustomECC.
            if (Navigator.SelectedPane == PaneProtocol) {             
                // set default deep color
                foreach (TreeNode node1 in tvReport.Nodes) {
                    foreach (TreeNode node2 in node1.Nodes) {
                        node2.BackColor = Color.Transparent;
                    }
                }

                // save isle actuator settings
                if (SelectedIsle != null)
                    SetCustomECC();

                // select new node
                if (tvReport.SelectedNode.Name[0] == 'C')
                {
                    // An isle selection drops any node selection.
                    SelectedNode = null;

                    if (tvReport.SelectedNode.Name[0] == 'C')
                        SelectedIsle = Network.GetIsle(tvReport.SelectedNode.Text);

                    // Network.GetIsle may find no isle for the text. The node then gets no
                    // highlight or caption suffix, and the boxes are disabled below.
                    if (SelectedIsle != null) {
                        this.gbConfigEccInput.Text = Properties.Texte.Inputs + " - " + SelectedIsle.Name;
                        this.gbConfigEccOutput.Text = Properties.Texte.Outputs + " - " + SelectedIsle.Name;
                        tvReport.SelectedNode.BackColor = Color.Lime;
                    }
                }
                else
                    SelectedIsle = null;

                // Editing and pasting are enabled only while an isle is selected. Otherwise the
                // input and output boxes are disabled.
                if (SelectedIsle != null) {
                    GetCustomECC();
                    this.tsbPasteProjectData.Enabled = true;
                    this.gbConfigEccInput.Enabled = this.gbConfigEccOutput.Enabled = true;
                }
                else
                    this.gbConfigEccInput.Enabled = this.gbConfigEccOutput.Enabled = false;
            }
        }
        #endregion

        //
        // ID Info
        //
        #region Funktionen

        private void ImportIdInfoDataXML(string file) {
            // Expects a root element whose children are categories named after the 14 combo boxes,
            // each holding items with a "value" attribute. The boxes are cleared only when the
            // root has children, and each box starts with an empty entry so that no choice is
            // possible. Unknown categories are ignored.
            var doc = new XmlDocument();
            try {
                doc.Load(file);
                XmlNodeList nodeList = doc.DocumentElement.ChildNodes;

                if (nodeList.Count > 0) {
                    this.cb_IDInfoShortT1.Items.Clear();
                    this.cb_IDInfoShortT1.Items.Add("");
                    this.cb_IDInfoShortT2.Items.Clear();
                    this.cb_IDInfoShortT2.Items.Add("");
                    this.cb_IDInfoShortT3.Items.Clear();
                    this.cb_IDInfoShortT3.Items.Add("");
                    this.cb_IDInfoShortT4.Items.Clear();
                    this.cb_IDInfoShortT4.Items.Add("");

                    this.cb_IDInfoSensorT0.Items.Clear();
                    this.cb_IDInfoSensorT0.Items.Add("");
                    this.cb_IDInfoSensorT1.Items.Clear();
                    this.cb_IDInfoSensorT1.Items.Add("");
                    this.cb_IDInfoSensorT2.Items.Clear();
                    this.cb_IDInfoSensorT2.Items.Add("");
                    this.cb_IDInfoSensorT3.Items.Clear();
                    this.cb_IDInfoSensorT3.Items.Add("");
                    this.cb_IDInfoSensorT4.Items.Clear();
                    this.cb_IDInfoSensorT4.Items.Add("");

                    this.cb_IDInfoActuatorT0.Items.Clear();
                    this.cb_IDInfoActuatorT0.Items.Add("");
                    this.cb_IDInfoActuatorT1.Items.Clear();
                    this.cb_IDInfoActuatorT1.Items.Add("");
                    this.cb_IDInfoActuatorT2.Items.Clear();
                    this.cb_IDInfoActuatorT2.Items.Add("");
                    this.cb_IDInfoActuatorT3.Items.Clear();
                    this.cb_IDInfoActuatorT3.Items.Add("");
                    this.cb_IDInfoActuatorT4.Items.Clear();
                    this.cb_IDInfoActuatorT4.Items.Add("");

                    foreach (XmlNode category in nodeList) {
                        string CategorieName = category.Name;

                        if (category.ChildNodes.Count > 0) {
                            foreach (XmlNode item in category.ChildNodes) {
                                // An item without a value attribute throws here. The catch below
                                // then stops the import, leaving the boxes partly filled.
                                string KeyValue = item.Attributes["value"].Value;

                                switch (CategorieName) {
                                    case "IDInfoShortT1": this.cb_IDInfoShortT1.Items.Add(KeyValue); break;
                                    case "IDInfoShortT2": this.cb_IDInfoShortT2.Items.Add(KeyValue); break;
                                    case "IDInfoShortT3": this.cb_IDInfoShortT3.Items.Add(KeyValue); break;
                                    case "IDInfoShortT4": this.cb_IDInfoShortT4.Items.Add(KeyValue); break;

                                    case "IDInfoSensorT0": this.cb_IDInfoSensorT0.Items.Add(KeyValue); break;
                                    case "IDInfoSensorT1": this.cb_IDInfoSensorT1.Items.Add(KeyValue); break;
                                    case "IDInfoSensorT2": this.cb_IDInfoSensorT2.Items.Add(KeyValue); break;
                                    case "IDInfoSensorT3": this.cb_IDInfoSensorT3.Items.Add(KeyValue); break;
                                    case "IDInfoSensorT4": this.cb_IDInfoSensorT4.Items.Add(KeyValue); break;

                                    case "IDInfoActuatorT0": this.cb_IDInfoActuatorT0.Items.Add(KeyValue); break;
                                    case "IDInfoActuatorT1": this.cb_IDInfoActuatorT1.Items.Add(KeyValue); break;
                                    case "IDInfoActuatorT2": this.cb_IDInfoActuatorT2.Items.Add(KeyValue); break;
                                    case "IDInfoActuatorT3": this.cb_IDInfoActuatorT3.Items.Add(KeyValue); break;
                                    case "IDInfoActuatorT4": this.cb_IDInfoActuatorT4.Items.Add(KeyValue); break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception err) {
                // Errors are only written to the console; the boxes keep whatever was added before
                // the failure.
                System.Console.WriteLine("ImportIdInfoDataXML-Error : " + err.Message);
            }
        }

        /// <summary>
        /// Scans IDFileDirectory for *.node files. Names of exactly five characters become ID
        /// entries; all others are moved to an Invalid subfolder. Each entry is added to the list
        /// box and to IdNodes under the same key, and the first entry is selected at the end.
        /// </summary>
        public void ReadIDs() {
            // read local buffer
            if (Directory.Exists(IDFileDirectory)) {
                foreach (var file in Directory.GetFiles(IDFileDirectory, "*.node")) {
                    var id = Path.GetFileNameWithoutExtension(file);

                    // correct invalid id
                    if (id.Length == 5) {
                        // The key is rebuilt from the number with five digits, so the list text,
                        // the IdNodes key and the channel ID all come from the same value.
                        var number = Tools.ToInteger(Path.GetFileNameWithoutExtension(file));
                        id = number.ToString("00000");

                        // A key already in the list is skipped, so a second file that maps to the
                        // same ID is not loaded.
                        if (!this.Lb_IdListeLocal.Items.Contains(id)) {
                            // add only valid IDs
                            this.Lb_IdListeLocal.Items.Add(id);

                            var node = new Node(id);

                            node.LoadFromFile(file);

                            // wrong channel id
                            if (node.Channels.ID != number) {
                                // A stored channel ID that differs from the file's number is
                                // corrected and written back to disk. A failed write is only
                                // logged, and the corrected value is still used in memory.
                                node.Channels.ID = number;
                                try {
                                    // write back
                                    node.SaveToFile(IDFileDirectory + @"\" + node.Name + ".node");
                                }
                                catch (System.Exception err) {
                                    System.Console.WriteLine("ID.SaveToFile-Error : " + err.Message);
                                }
                            }

                            // sync actual ID
                            node.Channels.ID = number;

                            // The key matches the list item text, which
                            // Lb_IdListe_SelectedIndexChanged uses to look the node up.
                            this.IdNodes.Add(id, node);
                        }
                    }
                    else {
                        // sort out invalid file
                        try {
                            // The Invalid folder is created on demand. An existing file of the
                            // same name is deleted first because File.Move fails if the target
                            // exists.
                            if (!Directory.Exists(IDFileDirectory + @"\Invalid"))
                                Directory.CreateDirectory(IDFileDirectory + @"\Invalid");

                            if (File.Exists(IDFileDirectory + @"\Invalid\" + Path.GetFileName(file)))
                                File.Delete(IDFileDirectory + @"\Invalid\" + Path.GetFileName(file));

                            File.Move(file, IDFileDirectory + @"\Invalid\" + Path.GetFileName(file));
                        }
                        catch (System.Exception err) {
                            // On failure the file stays where it was and is skipped again on the
                            // next scan.
                            System.Console.WriteLine("Invalid-ID Error: " + err.Message);
                        }
                    }
                }

                // Select first entry
                if (this.Lb_IdListeLocal.Items.Count > 0)
                    this.Lb_IdListeLocal.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Runs only in the ID pane. With no selection it shows EmptyNode and disables rename and
        /// remove; otherwise it shows the IdNodes entry keyed by the selected text. Display renders
        /// whichever node is in SelectedNode.
        /// </summary>
        private void Lb_IdListe_SelectedIndexChanged(object sender, System.EventArgs e) {
            if (sender != null) {
                if (Navigator.SelectedPane == PaneId) {
                    if (((ListBox)sender).SelectedIndex == -1) {
                        this.MainFrame.Text = string.Empty;
                        this.SelectedNode = this.EmptyNode;

                        Display();

                        this.idRename.Enabled = false;
                        this.idRemove.Enabled = false;
                    }
                    else {
                        this.MainFrame.Text = "ID - " + ((ListBox)sender).SelectedItem.ToString();
                        this.SelectedNode = (Node)this.IdNodes[((ListBox)sender).SelectedItem.ToString()];

                        Display();

                        this.idRename.Enabled = true;
                        this.idRemove.Enabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the info text of the ID definition in the current language.
        /// </summary>
        public string GetIDInfo(Node node, bool longinfo) {
            string output = string.Empty;
            var id = node.Channels.ID;
            var idHex = node.Channels.ID.ToString("00000");
            // The language is the first two letters of the culture name, so de-AT and de-DE both
            // choose the German texts.
            var lang = System.Globalization.CultureInfo.CurrentCulture.Name.Substring(0,2);

            // The five-digit key is the same format ReadIDs uses for IdNodes. German uses Notes or
            // ShortInfo, English the _en fields, and every other language the _xx fields.
            if (this.IdNodes.Contains(idHex)) {
                switch (lang) {
                    case "de":
                        output = longinfo ? ((Node)this.IdNodes[idHex]).Notes : ((Node)this.IdNodes[idHex]).ShortInfo;
                        break;

                    case "en":
                        output = longinfo ? ((Node)this.IdNodes[idHex]).Notes_en : ((Node)this.IdNodes[idHex]).ShortInfo_en;
                        break;

                    default:
                        output = longinfo ? ((Node)this.IdNodes[idHex]).Notes_xx : ((Node)this.IdNodes[idHex]).ShortInfo_xx;
                        break;
                }
            }

            // With no text from the ID file, the general text for the thousands block is used. For
            // example ID 3456 uses IDInfoText[3], and IDs below 1000 use IDInfoText[99].
            if (output == string.Empty)
                output = (id >= 1000) ? IDInfoText[ id / 1000] : IDInfoText[99];

            return (output != string.Empty) ? output : "...";
        }

        /// <summary>
        /// Writes the notes text box to IDExportDirectory\filename.txt, overwriting any existing
        /// file. The export directory is created if it is missing.
        /// </summary>
        public void ExportIdNotes(string filename) {
            if (!System.IO.Directory.Exists(IDExportDirectory))
                System.IO.Directory.CreateDirectory(IDExportDirectory);

            using (FileStream fs = new FileStream(IDExportDirectory + "\\" + filename + ".txt", FileMode.Create)) {
                using (StreamWriter sw = new StreamWriter(fs)) {
                    for (int i = 0; i < this.tbIdNotes.Lines.Length; i++) {
                        string line = this.tbIdNotes.Lines[i];

                        // A single Replace pass turns three tabs into two, so the loop repeats
                        // until no double tab remains. Example: a, three tabs, b becomes a, two
                        // tabs, b and then a, one tab, b.
                        while (line.IndexOf("\t\t") != -1)
                            line =  line.Replace("\t\t", "\t");

                        // Leading and trailing tabs and spaces are removed from each exported
                        // line.
                        sw.WriteLine(line.Trim(new char[] { '\t', ' ' }));
                    }
                }
            }
        }
        #endregion

        #region Utility

        /// <summary>
        /// Gets the tree description of a group.
        /// </summary>
        private string GroupDesc(int group) {
            // The no-group value is checked first and gives the init text, -1 gives an empty text,
            // and 10 to 14 give the special text. Any other number fills the * placeholder, for
            // example 3 gives the group text with 3 in it. TreeSearchGroup matches groups by this
            // text.
            return 
                (group == Node.cADDRESS_NO_GROUP) ? Properties.Texte.TreeInit : 
                   (group == -1) ? string.Empty : 
                       ((group >= 10) && (group < 15)) ? Properties.Texte.FmSpecial : 
                           Properties.Texte.TreeGroup.Replace("*", group.ToString());
        }

        /// <summary>
        /// Looks exactly three levels below RootNode (isle, group, node) for a Name of "N " plus
        /// the serial. A node can sit under several isles, so every match is returned; no match
        /// gives an empty array.
        /// </summary>
        private TreeNode[] TreeSearchNode(string serialHex) {
            var items = new List<TreeNode>();

            foreach (TreeNode t1 in RootNode.Nodes) {
                foreach (TreeNode t2 in t1.Nodes) {
                    foreach (TreeNode t3 in t2.Nodes) {
                        if (t3.Name == "N " + serialHex) {
                            items.Add(t3);
                        }
                    }
                }
            }

            return items.ToArray();
        }

        private TreeNode[] TreeSearchNode(uint serial) {
            // The serial is written as six uppercase hex digits, for example 0x1A2B becomes
            // "001A2B".
            return TreeSearchNode(serial.ToString("X6"));
        }

        /// <summary>
        /// Returns one slot per isle of the node, each holding the node's tree entry under that
        /// isle's group. When add is false, or no isle or group is found, a slot stays null. When
        /// add is true, missing groups, isles and node entries are created.
        /// </summary>
        private TreeNode[] TreeSearchNode(Node node, bool add) {
            var nodes = new TreeNode[node.Isle.Length];

            for (var i = 0; i < node.Isle.Length; i++) {
                var isle = TreeSearchGroup(node.Isle[i].Name, node.Isle[i].Ident, node.Group, add);

                if (isle != null) {
                    foreach (TreeNode item in isle.Nodes) {
                        if (item.Name == "N " + node.Serial) {
                            nodes[i] = item;
                            break;
                        }
                    }

                    if (nodes[i] == null) {
                        if (add) {
                            var text = node.Name;

                            // A node that is not in On mode shows its mode description in brackets
                            // after its name.
                            if (node.Live.OperationMode != Node.OperationMode.On) {
                                text += " (" + node.GetOpModeDesc() + ")";
                            }
                            // Image 4 marks a live node and image 5 a node that is not alive. Each
                            // sensor bus member becomes an "S " child keyed by its six-digit hex
                            // address, with image 7 when flash-only and 8 otherwise.
                            var item = new TreeNode(text, (node.Alive? 4 : 5), (node.Alive? 4 : 5));

                            foreach (Node.SensorBusMember sensorBusMember in node.SensorBusMembers) {
                                item.Nodes.Add("S " + sensorBusMember.Address.ToString("X6"), sensorBusMember.Description, sensorBusMember.FlashOnly ? 7 : 8, sensorBusMember.FlashOnly ? 7 : 8);
                            }

                            // DSC_020 special for the FlashOnly client
                            if (node.Group == Node.cADDRESS_NO_GROUP) {
                                item.ImageIndex = 7;
                            }

                            // The selected image follows any change to ImageIndex, so the no-group
                            // icon also shows while the node is selected.
                            item.SelectedImageIndex = item.ImageIndex;

                            // This Name is what TreeSearchNode(string) and FilterNETData's N case
                            // rely on.
                            item.Name = "N " + node.Serial;

                            var inserted = false;
                            // Inserts before the first sibling whose text compares greater than
                            // the node's name, otherwise appends. Example: with siblings A and C,
                            // adding B finds C greater at index 1 and inserts there.
                            for (var j = 0; j < isle.Nodes.Count && !inserted; j++) {
                                if (isle.Nodes[j].Text.CompareTo(node.Name) == 1) {
                                    isle.Nodes.Insert(j, item);
                                    inserted = true;
                                }
                            }
                            if (!inserted) {
                                isle.Nodes.Add(item);
                            }

                            // Called only for a newly created tree entry, after it has been placed
                            // in the tree.
                            NodeSensorBusArrived(node);

                            nodes[i] = item;
                        }
                    }
                }
            }

            return nodes;
        }

        /// <summary>
        /// BEL_006
        /// </summary>
        private TreeNode TreeSearchIsle(string Name, string Ident, bool add) {
            // Isles are matched by Tag (Ident), not by name, so two isles sharing a name stay
            // separate entries.
            foreach (TreeNode item in this.RootNode.Nodes) {
                if (item.Tag.ToString() == Ident) {
                    return item;
                }
            }

            if (add) {
                TreeNode item;

                // The isle icon depends on Network.SortByECC: image 1 when sorting by ECC, image 2
                // otherwise.
                if (Network.SortByECC)
                    item = new TreeNode(Name, 1, 1);
                else
                    item = new TreeNode(Name, 2, 2);

                // The "C" name is what the report and statistics handlers test for an isle.
                item.Name = "C";                // to identify ecc 
                item.Tag = Ident;               // to identify a unique new ECC isle
                this.RootNode.Nodes.Add(item);
                this.RootNode.Expand();

                return item;
            }

            return null;
        }

        /// <summary>
        /// Finds a group under the isle by its GroupDesc text, creating the isle and the group when
        /// add is true. It returns null if the isle is missing, or if the group is missing and add
        /// is false.
        /// </summary>
        private TreeNode TreeSearchGroup(string Name, string network, int group, bool add) {
            var desc = GroupDesc(group);
            var isle = TreeSearchIsle(Name, network, add);
            
            if (isle != null) {
                foreach (TreeNode item in isle.Nodes) {
                    if (item.Text == desc) {
                        return item;
                    }
                }

                if (add) {
                    var item = new TreeNode(desc, 3, 3);
                    item.Name = "G";

                    // Special groups go first and the no-group entry goes last.
                    if ((group >= 10) && (group < 15))
                        isle.Nodes.Insert(0, item);
                    else if (group == Node.cADDRESS_NO_GROUP)
                        isle.Nodes.Add(item);
                    else {
                        // A numbered group is inserted before the first sibling whose text
                        // converts to a larger number or reads "Init", otherwise appended, so
                        // numbered groups stay in ascending order.
                        var inserted = false;
                        for (var i = 0; i < isle.Nodes.Count && !inserted; i++) {
                            if (Tools.ToInteger(isle.Nodes[i].Text) > group || isle.Nodes[i].Text == "Init") {
                                isle.Nodes.Insert(i, item);
                                inserted = true;
                            }
                        }
                        if (!inserted) {
                            isle.Nodes.Add(item);
                        }
                    }

                    return item;
                }

                return null;
            }

            return null;
        }
        #endregion
    }
}
