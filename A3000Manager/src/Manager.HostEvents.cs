/*
 * Handles the main window's closing and key input, and implements the host callbacks that the
 * network layer raises for nodes and hubs (isles). Callbacks that can arrive on a background
 * thread re-enter through Invoke or BeginInvoke with the Call* delegate fields before they touch
 * controls. On the UI thread they keep the netTree entries, icons and captions in line with the
 * node and hub state, then refresh the view through netTree_AfterSelect or Display. The event
 * callbacks also beep according to the configured sound modes. Hub callbacks ping ECC addresses to
 * show or hide the panel11 warning. Separate helpers write log entries and search the registry's
 * uninstall entries for a program name.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using TD.SandDock;
using TD.Eyefinder;
using Network = A3000.Network;
using Node = A3000.Node;

using System.Linq;
using A3000.Properties;
using static A3000.Manager.Manager.LogEvent;
using System.Text.RegularExpressions;
using System.Net.NetworkInformation;
using Microsoft.Win32;

namespace A3000.Manager
{
    public partial class Manager : System.Windows.Forms.Form, IA3000Host
    {
        #region Form events
        /// <summary>
        /// Asks for confirmation when any of the four run panels is visible, then runs the shutdown
        /// sequence only if closing was not cancelled. The sequence saves statistics, writes the
        /// control center data, optionally saves the protocol, saves the auto project, shuts the
        /// network down and stops the log, in that order.
        /// </summary>
        private void Manager_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Starts from "allow closing" so the form closes unless one of the dialogs below sets
            // Cancel.
            e.Cancel = false;
            if (pStatisticsRun.Visible || pSchedulerRun.Visible || pLogicCtrlRun.Visible || pMediaCtrlRun.Visible)
            {
                string runningText = string.Empty;
                // With auto start active, a timed message box is shown instead of the Yes/No
                // question, and it only describes what will stop.
                if (Network.Configuration.AutoStartActive)
                {
                    if (pStatisticsRun.Visible)
                    {
                        // Plain assignment is safe here because this is the first text added. The
                        // two auto texts end up separated by a blank line when both apply.
                        runningText = Properties.Texte.StopStatisticAuto + "\n\n";
                    }
                    if (pSchedulerRun.Visible || pLogicCtrlRun.Visible || pMediaCtrlRun.Visible)
                    {
                        runningText += Properties.Texte.StopControlCenterAuto;
                    }
                    TimeOutMessageBox timeOutBox = new TimeOutMessageBox();
                    timeOutBox.InfoText = "\n" + runningText;
                    timeOutBox.TimeOut = 10;
                    // Only a Cancel result keeps the form open. Any other result from the timed
                    // box lets closing continue.
                    e.Cancel = timeOutBox.ShowDialog() == DialogResult.Cancel;
                }
                else
                {
                    // Builds a list with one ">>  " line per active function, using the tab
                    // captions as names. The last entry has no trailing newline.
                    runningText = Properties.Texte.ActiveFunctions + " :\n\n";
                    if (pStatisticsRun.Visible)
                    {
                        runningText = runningText + ">>  " + Properties.Texte.LogStatistics + "\n";
                    }
                    if (pSchedulerRun.Visible)
                    {
                        runningText = runningText + ">>  " + tabScheduler.Text + "\n";
                    }
                    if (pLogicCtrlRun.Visible)
                    {
                        runningText = runningText + ">>  " + tabLogicCtrl.Text + "\n";
                    }
                    if (pMediaCtrlRun.Visible)
                    {
                        runningText = runningText + ">>  " + tabMediaCtrl.Text;
                    }
                    DialogResult result = MessageBox.Show(this, tsmiQuit.Text + "\n\n" + runningText + "\n\n" + Properties.Texte.AreYouSure, this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    // Answering No cancels the close. Yes falls through to the shutdown sequence
                    // below.
                    e.Cancel = result == DialogResult.No;
                }
            }
            // Everything below runs only once closing is certain, so a cancelled close leaves the
            // network, the log and the files untouched.
            if (!e.Cancel)
            {
                if (Network.Configuration.DBLogState)
                {
                    NetStatisticSave(false);
                }
                if (Network.HandlerMode != HandlerMode.ECC)
                {
                    // RejectChanges discards the DataSet's uncommitted edits, so the file receives
                    // the last accepted state. WriteSchema stores the schema with the data.
                    ControlCenterSet.RejectChanges();
                    ControlCenterSet.WriteXml(ControlCenterFile, XmlWriteMode.WriteSchema);
                }
                // The protocol box's Tag is used as a bool "unsaved text" flag and must hold a
                // bool for this cast. The user is asked only when it is true. It is reset only
                // after a successful save, so a cancelled file dialog leaves the flag set.
                if ((bool)richTextBoxProtocol.Tag && MessageBox.Show(Properties.Texte.storeProtocol, Properties.Texte.storeProtocolTitel, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    SaveFileDialog saveDialog = new SaveFileDialog();
                    saveDialog.Title = saveProtocolMenuItem.Text;
                    saveDialog.InitialDirectory = ProjectDirectory;
                    saveDialog.Filter = "Protocol files (*.txt)|*.txt|All files (*.*)|*.*";
                    if (saveDialog.ShowDialog() == DialogResult.OK)
                    {
                        richTextBoxProtocol.SaveFile(saveDialog.FileName, RichTextBoxStreamType.PlainText);
                        richTextBoxProtocol.Tag = false;
                    }
                }
                // The project is saved automatically only when the option is on and an auto
                // project file name exists.
                if (Network.Configuration.AutoProject && AutoProjecFile != null)
                {
                    Network.SaveNetwork(AutoProjecFile);
                }
                // The network is shut down before the log is stopped with true.
                Network.Shutdown();
                LogEvent.Stop(true);
            }
        }

        /// <summary>
        /// F2 in the network pane renames the selected node if there is one, otherwise the selected
        /// isle. A node takes precedence over an isle. With nothing selected, F2 does nothing.
        /// </summary>
        private void Manager_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F2 && Navigator.SelectedPane == PaneNetwork)
            {
                if (SelectedNode != null)
                {
                    NodeRename(null, null);
                    return;
                }
                if (SelectedIsle != null)
                {
                    EccRename(null, null);
                    return;
                }
            }
            else
            {
                e.Handled = false;
            }
        }
        #endregion // Form events

        #region IA3000Host member
        /// <summary>
        /// Writes nothing unless the monitor checkbox is checked. Calls from other threads are
        /// re-run synchronously on the UI thread through CallTrace. Each line gets a
        /// minute:second.millisecond stamp, for example 5 min 7 s 42 ms gives "[05:07.042] text",
        /// and the box is then scrolled to the end.
        /// </summary>
        public void Trace(string text, Color color)
        {
            if (monitorActive.Checked)
            {
                if (this.InvokeRequired)
                {
                    this.Invoke(CallTrace, new object[] { text, color });
                }
                else
                {
                    debugMonitor.SelectionColor = color;
                    debugMonitor.AppendText("\r\n[" + DateTime.Now.Minute.ToString("00") + ":" + DateTime.Now.Second.ToString("00") + "." + DateTime.Now.Millisecond.ToString("000") + "] " + text);
                    Tools.ScrollDown(debugMonitor);
                }
            }
        }
        public void SetTrace(bool trace)
        {
        }

        /// <summary>
        /// Inserts a new node into the tree on the UI thread, marshalling through CallNewNode when
        /// needed. TreeSearchNode is called with true here, while the removal and click paths pass
        /// false.
        /// </summary>
        public void NodeAdded(Node node)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(CallNewNode, new object[] { node });
            }
            else
            {
                // For nodes of the selected isle, the auto-on test checkbox selects
                // DateTime.MinValue when checked and DateTime.MaxValue when unchecked for
                // SetModeOnTimeout.
                if (node.ECC == SelectedIsle) { node.Live.SetModeOnTimeout = cbTestAutoOn.Checked ? DateTime.MinValue : DateTime.MaxValue; }
                TreeNode[] treeNode = TreeSearchNode(node, true);
                for (int i = 0; i < treeNode.Length; i++)
                {
                    if (treeNode[i] != null && Network.Configuration.AutoExand) //'+' (expand) beim Selektierten Host
                    {
                        // Expands the grandparent and then the parent, which assumes every found
                        // entry sits at least two levels deep.
                        treeNode[i].Parent.Parent.Expand();
                        treeNode[i].Parent.Expand();
                    }
                }
                // Re-runs the selection handler with the current selection so the detail view
                // reflects the new node.
                netTree_AfterSelect(null, new TreeViewEventArgs(netTree.SelectedNode));
            }
        }

        /// <summary>
        /// Removes every tree entry found for the node. A parent folder that becomes empty is
        /// removed as well, then the detail view is refreshed.
        /// </summary>
        public void NodeRemoved(Node node)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(CallRemoveNode, new object[] { node });
            }
            else
            {
                TreeNode[] treeNode = TreeSearchNode(node, false);
                for (int i = 0; i < treeNode.Length; i++)
                {
                    if (treeNode[i] != null)
                    {
                        TreeNode parentTreeNode = treeNode[i].Parent;
                        treeNode[i].Remove();
                        // The parent is captured before Remove, because a removed entry no longer
                        // has a parent to check.
                        if (parentTreeNode.Nodes.Count == 0) parentTreeNode.Remove();
                    }
                }
                netTree_AfterSelect(null, new TreeViewEventArgs(netTree.SelectedNode));
            }
        }

        /// <summary>
        /// Selects the first tree entry found for the node and stops. Unlike the handlers above, it
        /// does not check InvokeRequired and sets the tree selection on the calling thread.
        /// </summary>
        public void NodeClicked(Node node)
        {
            TreeNode[] treeNode = TreeSearchNode(node, false);
            for (int i = 0; i < treeNode.Length; i++)
            {
                if (treeNode != null)
                {
                    netTree.SelectedNode = treeNode[i];
                    return;
                }
            }
        }

        /// <summary>
        /// Sound mode 1 beeps for every node and mode 2 for nodes of the selected isle. When the
        /// selected isle has no IP, mode 2 instead beeps once for each hub in the node's Folder
        /// that equals the isle. Mode 3 beeps only for the selected node, and any other value stays
        /// silent.
        /// </summary>
        public void NodeSensor(Node node)
        {
            switch (Network.Configuration.SoundSensorSelect)
            {
                case 1: // All
                    Manager.BeepEvent.Beep((int)BeepEvent.EventType.Sensor); break;
                case 2: // OneITR2
                    if (node.ECC == SelectedIsle)
                    {
                        BeepEvent.Beep((int)BeepEvent.EventType.Sensor);
                    }
                    else if (SelectedIsle != null && SelectedIsle.IP == null) // wenn die ausgewählte ECC eine CCom ist
                    {
                        foreach (Hub hub in node.Folder)
                        {
                            if (hub == SelectedIsle)
                            {
                                Manager.BeepEvent.Beep((int)BeepEvent.EventType.Sensor);
                            }
                        }
                    }
                    break;
                case 3: // Remote
                    if (node == SelectedNode) Manager.BeepEvent.Beep((int)BeepEvent.EventType.Sensor);
                    break;
            }
        }

        /// <summary>
        /// Same selection rules as NodeSensor, driven by SoundActorSelect and using the Weapon
        /// beep.
        /// </summary>
        public void NodeActor(Node node)
        {
            switch (Network.Configuration.SoundActorSelect)
            {
                case 1: // All
                    Manager.BeepEvent.Beep((int)BeepEvent.EventType.Weapon); break;
                case 2: // OneITR2
                    if (node.ECC == SelectedIsle)
                    {
                        BeepEvent.Beep((int)BeepEvent.EventType.Weapon);
                    }
                    else if (SelectedIsle != null && SelectedIsle.IP == null)
                    {
                        foreach (Hub hub in node.Folder)
                        {
                            if (hub == SelectedIsle)
                            {
                                Manager.BeepEvent.Beep((int)BeepEvent.EventType.Weapon);
                            }
                        }
                    }
                    break;
                case 3: // Remote
                    if (node == SelectedNode) Manager.BeepEvent.Beep((int)BeepEvent.EventType.Weapon);
                    break;
            }
        }

        /// <summary>
        /// Same selection rules as NodeSensor, driven by SoundWarningSelect and using the Warning
        /// beep.
        /// </summary>
        public void NodeWarnigsChanged(Node node)
        {
            switch (Network.Configuration.SoundWarningSelect)
            {
                case 1: // ALL
                    Manager.BeepEvent.Beep((int)BeepEvent.EventType.Warning); break;
                case 2: // OneECC
                    if (node.ECC == SelectedIsle)
                    {
                        BeepEvent.Beep((int)BeepEvent.EventType.Warning);
                    }
                    else if (SelectedIsle != null && SelectedIsle.IP == null)
                    {
                        foreach (Hub hub in node.Folder)
                        {
                            if (hub == SelectedIsle)
                            {
                                Manager.BeepEvent.Beep((int)BeepEvent.EventType.Warning);
                            }
                        }
                    }
                    break;
                case 3: // Remote
                    if (node == SelectedNode) Manager.BeepEvent.Beep((int)BeepEvent.EventType.Warning);
                    break;
            }



            // Only a background call for the selected node refreshes its tree entry,
            // asynchronously through CallConfigurationChanged with NewNode false. UI-thread calls
            // and other nodes get no refresh.
            if (this.InvokeRequired && node == SelectedNode)
            {
                this.Invoke(CallConfigurationChanged, new object[] { node, false });
            }
            else // if alarm changes in background
                return;
        }


        /// <summary>
        /// Adds a hub's tree entry on the UI thread and then redraws with Display.
        /// </summary>
        public void IsleAdded(Hub hub)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(CallNewHub, new object[] { hub });
            }
            else
            {
                // Only hubs not yet in Network.Folders and handled by an EccHandler are pinged.
                // The ping is synchronous and blocks the UI thread until it gets a reply or gives
                // up.
                if (!Network.Folders.Contains(hub) && hub.Handler is EccHandler) // its an ECC
                {
                    Ping ping = new Ping();
                    PingReply pingReply;
                    try
                    {
                        pingReply = ping.Send(hub.Address);
                        if (pingReply.Status != IPStatus.Success)
                        {
                            panel11.Visible = true;
                            LogEvent.Add(CurrentVersion, Application.ProductName, "MNr", "ECC cannot be reached", hub.Name + " " + hub.Address);
                        }
                    }
                    catch (Exception)
                    {
                        // A ping exception, for example on an address that cannot be resolved, is
                        // treated like an unreachable ECC: the warning panel is shown and the
                        // failure is logged.
                        panel11.Visible = true;
                        LogEvent.Add(CurrentVersion, Application.ProductName, "MNr", "ECC cannot be reached", hub.Name + " " + hub.Address);
                    }
                }
                TreeNode eccNode = TreeSearchIsle(hub.Name, hub.Ident, true);
                Display();
            }
        }

        /// <summary>
        /// called from network or from clicking on devices list
        /// </summary>
        /// <param name="isle"></param>
        public void IsleClicked(Hub isle)
        {
            // Looks the isle up by name and Ident without creating an entry. If nothing is found,
            // the selection stays unchanged.
            TreeNode clickedIsleNode = TreeSearchIsle(isle.Name, isle.Ident, false);

            if (clickedIsleNode != null)
            {
                netTree.SelectedNode = clickedIsleNode;
            }
        }

        public void IsleRemoved(Hub isle)
        {
            // Removes only the isle's own entry. Unlike NodeRemoved, it does not check
            // InvokeRequired.
            TreeNode clickedIsleNode = TreeSearchIsle(isle.Name, isle.Ident, false);
            if (clickedIsleNode != null)
            {
                clickedIsleNode.Remove();
            }
        }

        /// <summary>
        /// Rebuilds the sensor child entries when the transferred parts include the Sensors flag,
        /// or when Part is None. The view is redrawn only when the node is selected.
        /// </summary>
        public void NodeConfigurationRead(Node node, Node.TransferParts Part)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(CallConfigurationRead, new object[] { node, Part });
            }
            else
            {
                if ((Part & Node.TransferParts.Sensors) == Node.TransferParts.Sensors || Part == Node.TransferParts.None)
                {
                    TreeNode[] nodeNode = TreeSearchNode(node.Serial);
                    foreach (var item in nodeNode)
                    {
                        // The children are cleared first so a repeated read does not duplicate
                        // sensor entries.
                        item.Nodes.Clear();
                        foreach (Node.SensorBusMember member in node.SensorBusMembers)
                        {
                            // The key is "S " plus the address as six uppercase hex digits, for
                            // example address 0x1A2B gives "S 001A2B". FlashOnly members get the
                            // room icon and all others the ios icon.
                            string key = "S " + member.Address.ToString("X6");
                            item.Nodes.Add(key, member.Description, member.FlashOnly ? (int)iconIndex.room : (int)iconIndex.ios, member.FlashOnly ? (int)iconIndex.room : (int)iconIndex.ios);
                        }
                    }
                }
                if (node == SelectedNode)
                {
                    Display();
                }
            }
        }

        /// <summary>
        /// Statistics for a node that is not selected cause no redraw.
        /// </summary>
        public void NodeStatisticRead(Node node)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(CallStatisticRead, new object[] { node });
            }
            else
            {
                if (node == SelectedNode)
                {
                    netTree_AfterSelect(null, new TreeViewEventArgs(netTree.SelectedNode));
                }
            }
        }

        /// <summary>
        /// Unlike the other handlers, background calls are queued with BeginInvoke, so the calling
        /// thread does not wait. On the UI thread, it recomputes each tree entry's icon and caption
        /// and re-adds entries whose folder or text changed.
        /// </summary>
        public void NodeConfigurationChanged(Node node, bool NewNode)
        {
            if (this.InvokeRequired)
            {
                BeginInvoke(CallConfigurationChanged, new object[] { node, NewNode });
            }
            else
            {
                // The selection state is captured before entries are removed and re-added, because
                // those steps can change netTree's selection.
                bool isSelected = (SelectedNode == node);

                TreeNode[] nodeNode = TreeSearchNode(node.Serial);
                foreach (var item in nodeNode)
                {
                    // A null entry ends the whole method, so the reselection and refresh below are
                    // skipped as well.
                    if (item == null)
                        return;

                    TreeNode folderNode = item.Parent;

                    if (node.Group == Node.cADDRESS_NO_GROUP)
                    {
                        item.ImageIndex = (int)iconIndex.nogroup;
                    }
                    else
                    {
                        // The icon is nogroup when the node has no group, otherwise inspect when
                        // alive and reject when not. A transfer error overrides all of these with
                        // reject_squip.
                        item.ImageIndex = node.Alive ? (int)iconIndex.inspect : (int)iconIndex.reject;
                    }

                    item.ImageIndex = node.TransferError ? (int)iconIndex.reject_squip : item.ImageIndex;
                    item.ForeColor = System.Drawing.Color.Black;
                    item.SelectedImageIndex = item.ImageIndex;

                    string groupDesc = GroupDesc(node.Group);
                    string nodeName = node.Name;
                    if (node.Live.OperationMode != Node.OperationMode.On)
                    {
                        // The caption gets the operation mode description in parentheses whenever
                        // the mode is not On.
                        nodeName = nodeName + " (" + node.GetOpModeDesc() + ")";
                    }

                    // A changed group or caption is handled by removing the entry and adding it
                    // again through NodeAdded, with SelectLock held true around that. The old
                    // folder is dropped only if it is now empty and no longer matches the group.
                    if (folderNode.Text != groupDesc || item.Text != nodeName)
                    {
                        SelectLock = true;
                        item.Remove();
                        NodeAdded(node);
                        SelectLock = false;
                        if (folderNode.Nodes.Count == 0 && folderNode.Text != groupDesc)
                            folderNode.Remove();
                    }
                }
                if (isSelected)
                {
                    // For a CAN-handled node in IsleLock mode, the selection moves to the folder
                    // above its first entry. Otherwise it moves to the first non-null entry.
                    if (node.ECC.Handler is CanHandler && node.Live.OperationMode == Node.OperationMode.IsleLock)
                    {
                        nodeNode = TreeSearchNode(node.Serial);
                        netTree.SelectedNode = nodeNode[0].Parent; // Marker springt auf Squip-Ordner
                    }
                    else
                    {
                        nodeNode = TreeSearchNode(node.Serial);
                        for (int i = 0; i < nodeNode.Length; i++)
                        {
                            if (nodeNode[i] != null)
                            {
                                netTree.SelectedNode = nodeNode[i];
                                break;
                            }
                        }
                    }
                }
                // The statistics page is not refreshed while a progress dialog instance exists.
                if (isSelected && DlgProgress.Instance == null)
                {
                    netTree_AfterSelect(null, new TreeViewEventArgs(netTree.SelectedNode));    // actualize statisticPage                
                }
            }
        }

        public void NodeSensorBusArrived(Node node)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(CallSensorBusArrived, new object[] { node });
            }
            else
            {
                if (netTree.SelectedNode != null && netTree.SelectedNode.Name == "N " + node.Serial)
                {
                }

            }
        }


        /// <summary>
        /// Updates the isle's caption, the window title and the ECC reachability state on the UI
        /// thread.
        /// </summary>
        public void IsleConfigurationChanged(Hub isle, string OldName)
        {

            if (this.InvokeRequired)
            {
                this.Invoke(new HubChangedDelegate(IsleConfigurationChanged), new object[] { isle, OldName });
            }
            else
            {
                // Only a call with an old name renames the tree entry. Hubs without a handler also
                // get their Tag set to the new name.
                if (OldName != null)
                {
                    TreeNode eccNode = TreeSearchIsle(isle.Name, isle.Ident, false);
                    if (eccNode != null)
                    {
                        if (eccNode.Text != isle.Name)
                        {
                            eccNode.Text = isle.Name;
                            if (isle.Handler == null) eccNode.Tag = isle.Name;
                        }
                    }
                }

                if (netPanel.Visible && SelectedIsle != null && SelectedIsle.Equals(isle))
                {
                    MainFrame.Text = Properties.Texte.ViewNodes + " - " + SelectedIsle.Name;
                    // The isle's Info, when not empty, is appended to the title in parentheses.
                    if (SelectedIsle.Info != string.Empty) MainFrame.Text += " (" + SelectedIsle.Info + ")";
                }

                // A synchronous ping on the UI thread sets IPReachable. An exception counts as
                // unreachable.
                Ping ping = new Ping();
                PingReply pingReply;
                try
                {
                    pingReply = ping.Send(isle.Address);
                    if (pingReply.Status != IPStatus.Success)
                    {
                        isle.IPReachable = false;
                    }
                    else
                    {
                        isle.IPReachable = true;
                    }
                }
                catch (Exception)
                {
                    isle.IPReachable = false;
                }
                bool areAllIPReachable = true;

                Hub[] ecc;
                // Iterates over an array copy of the ECC list.
                ecc = A3000.Network.ECCs.ToArray();
                foreach (Hub hub in ecc)
                {
                    // The first unreachable EccHandler hub shows the warning and is logged. The
                    // loop then stops, so each call writes at most one entry. The panel is hidden
                    // only when no such hub is found.
                    if (!hub.IPReachable && hub.Handler is EccHandler)
                    {
                        panel11.Visible = true;
                        areAllIPReachable = false;
                        LogEvent.Add(CurrentVersion, Application.ProductName, "MNr", "ECC cannot be reached", hub.Name + " " + hub.Address);
                        break;
                    }
                }
                if (areAllIPReachable)
                {
                    panel11.Visible = false;
                }
            }
        }
        #endregion // IA3000Host member

        #region Log
        /// <summary>
        /// For the message "action", the node's logic trigger is tested first and an error box is
        /// shown if the test fails. The message is logged either way, keyed by the node's serial.
        /// </summary>
        public void Log(Node node, string message)
        {
            if (message == "action" && !node.Logic.Target.TestTrigger(node.Logic.Trigger, true))
            {
                MessageBox.Show(this, Properties.Texte.Error, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            LogEvent.Add(node.Serial, node.Name, "MNr", "Info", message);
        }

        /// <summary>
        /// Hub entries are keyed by the hub's address instead of a serial.
        /// </summary>
        public void Log(Hub hub, string message)
        {
            LogEvent.Add(hub.Address, hub.Name, "MNr", "Info", message);
        }
        #endregion // Log

        #region Folder Registry - IsInstalled

        /// <summary>
        /// Returns true when any subkey under the machine-wide uninstall key has a DisplayName
        /// containing ProgramName, compared case-insensitively. For example "abc" matches "My ABC
        /// Tool". An empty name returns false without reading the registry.
        /// </summary>
        private bool IsInstalled(string ProgramName)
        {
            if (ProgramName != "")
            {
                string s;
                s = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

                RegistryKey rk = Registry.LocalMachine;
                RegistryKey rk2 = Registry.LocalMachine;

                // Without an uninstall key (e.g. under Mono) nothing counts as installed.
                foreach (string sk1s in rk.OpenSubKey(s)?.GetSubKeyNames() ?? new string[0])
                {
                    // Subkeys without a DisplayName value are skipped.
                    object temp = rk2.OpenSubKey(s + "\\" + sk1s).GetValue("DisplayName");
                    if (temp != null)
                        if (temp.ToString().ToLower().Contains(ProgramName.ToLower()))
                            return true;
                }
            }
            return false;
        }
        #endregion Folder Registry - IsInstalled
    }
}
