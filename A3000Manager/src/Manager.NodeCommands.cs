/*
 * Part of the main form that drives node commands. It shows the selected node's channel sets in a
 * grid of buttons and in detail controls, and it sends configurations to one node, a group or an
 * isle through DlgSendCfg and DlgProgress. It also reads configurations, changes zone, mode, group
 * and name, tests a channel, and derives new ID templates from a node. The methods share form
 * state: SelectedNode, SelectedSet, the IdNodes template table, MultiConfigWorkNode and RunMode.
 * LockChanged is raised while DisplaySet fills controls, so that the change handlers don't write
 * those values back to the node.
 */
using System;
using System.Diagnostics.Eventing.Reader;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace A3000.Manager
{
    public partial class Manager
        : Form, IA3000Host
    {
        /// <summary>
        /// Refreshes the 3 x 2 x 4 grid of set buttons from SelectedNode's channel sets, so
        /// SelectedNode must not be null here. Each button shows the modified, active or inactive
        /// image, is enabled by the rules below, and appears checked when its set is the one on
        /// display.
        /// </summary>
        private void AdjustButtons()
        {
            // Enable/Disable MasterMode configuration buttons ...
            for (int G = 0; G < 3; G++)
            {
                for (int C = 0; C < 2; C++)
                {
                    for (int P = 0; P < 4; P++)
                    {
                        // Active sets show ImageModified when they have unsent changes and the
                        // Active image otherwise.
                        if (SelectedNode.Channels.Set[G, C, P].Active)
                        {
                            SetButtons[G, C, P].Image = SelectedNode.Channels.Set[G, C, P].Modified ? ImageModified : Properties.Resources.Active;
                        }
                        else
                        {
                            SetButtons[G, C, P].Image = Properties.Resources.Inactive;
                        }
                        // Inactive sets can be clicked only in Expert run mode, so only experts
                        // can open and activate them.
                        SetButtons[G, C, P].Enabled = SelectedNode.Channels.Set[G, C, P].Active || RunMode == A3kRunMode.Expert;
                        // Compares against SelectedSet so the set currently shown in the detail
                        // controls appears pressed.
                        SetButtons[G, C, P].Checked = SelectedNode.Channels.Set[G, C, P] == SelectedSet;
                    }
                }
            }
        }

        /// <summary>
        /// Sends configuration to several nodes after the user picks a source in DlgSendCfg: the
        /// actual node data, a multi-config from MultiConfigWorkNode, or an ID template from
        /// IdNodes. If node is given, has a read configuration and passes the filters, only that
        /// node is targeted. Otherwise every node of isle and group that passes the filters is
        /// targeted; group -1 means broadcast. Nothing is sent unless the user confirms.
        /// </summary>
        private void SendNoteConfig(Hub isle, int group, Node node)
        {
            // Group 0, groups 10 to 14 and the no-group address are never sent as a group.
            if (group == 0 || (group > 9 && group < 15) || group == Node.cADDRESS_NO_GROUP)
            {
                return; // That should be affected individualy per unit ...
            }

            // The dialog opens at the mouse pointer, next to the control that was clicked.
            DlgSendCfg dlg = new DlgSendCfg();
            dlg.Left = Control.MousePosition.X;
            dlg.Top = Control.MousePosition.Y;

            // Load the preselected channel-list ...
            foreach (object id in IdNodes.Keys)
            { dlg.cListIDs.Items.Add(id + " " + GetIDInfo((Node)IdNodes[id], false));}


            // make sure if a node is available to copy its channelsettings it is selected ...
            if (dlg.cSendActual.Enabled)
            { dlg.cSendActual.Checked = true; }

            // The three multi-config options are only offered when a multi-config work node
            // exists.
            dlg.cbSendMultiConfig.Enabled = dlg.cbSendAllFirmware.Enabled = dlg.cSendMultiConfig.Enabled = (MultiConfigWorkNode != null);
            if (dlg.ShowDialog() == DialogResult.Cancel)
            { return; }


            // If an ID should be copied, make sure one is selected
            if (dlg.cSendID.Checked && dlg.cListIDs.SelectedIndex < 0)
            { return; }

            // If multiupdate is selected, ask if the multi-update will be applied to all nodes
            int ConfigId = dlg.cSendMultiConfig.Checked && !dlg.cbSendMultiConfig.Checked ? MultiConfigWorkNode.Channels.ID : 0;
            // With multi-config and its "all" box unchecked, targets are limited to the work
            // node's channel ID or firmware. 0 and an empty string mean no filter.
            string Firmware = dlg.cSendMultiConfig.Checked && !dlg.cbSendAllFirmware.Checked ? MultiConfigWorkNode.Summary.FirmwareID  : string.Empty;

            // Builds the filter lines for the confirmation text. For example, a work node with ID
            // 123 gives "ID-" + Filter + " = 00123", and no ID filter gives "= OFF".
            string senddesc1 = (ConfigId == 0) ? "ID-" + Properties.Texte.Filter + " = OFF" : "ID-" + Properties.Texte.Filter + " = " + ConfigId.ToString("00000");
            string senddesc2 = (Firmware == string.Empty) ? "Firmware-" + Properties.Texte.Filter + " = OFF" : "Firmware-" + Properties.Texte.Filter + " = " + Firmware;

            // List of nodes addresses that will be affected by this telegram
            List<Node> address;
            // Check if changend node is available ...
            if ((node != null ) && node.ConfigRead != DateTime.MinValue &&
                ((ConfigId == 0) || (node.Channels.ID == ConfigId)) &&
                ((Firmware == string.Empty) || (node.Summary.FirmwareID == Firmware))
                )
            {
                // If so, confirm to affect this node only!
                address = new List<Node>();
                // A single node is used only when its configuration has been read (ConfigRead is
                // not DateTime.MinValue) and it matches both filters.
                address.Add(node);
            }
            else if (isle != null || group == -1)
                // Alle nodes inklusive master ... 
                // Group=-1 -> SendBroadcast    
            {
                // The filters and the ID-template choice are passed to GetNodeList, which returns
                // the nodes to address.
                address = new List<Node>(Network.GetNodeList(isle, group, ConfigId, Firmware, false, false, !dlg.cSendID.Checked));
            }
            else return;
            // An empty target list ends the command without a confirmation prompt.
            if (address == null || address.Count == 0)
            { return; }

            // Ask for confirmation ...
            DialogResult reply = dlg.cSendMultiConfig.Checked
                    ? MessageBox.Show(this, (address.Count <= 1 ? Properties.Texte.ChangeTemplate_1 : Properties.Texte.ChangeTemplate_x.Replace("*", address.Count.ToString())) + "\n\n>> " + senddesc1 + "\n>> " + senddesc2 + "\n\n" + Properties.Texte.AreYouSure,
                        Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                    : dlg.cSendActual.Checked
                    ? MessageBox.Show(this, (address.Count <= 1 ? Properties.Texte.ChangeConfig_1 : Properties.Texte.ChangeConfig_x.Replace("*", address.Count.ToString())) + "\n\n" + Properties.Texte.AreYouSure,
                        Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                    : MessageBox.Show(this, (address.Count <= 1 ? Properties.Texte.ChangeID_1 : Properties.Texte.ChangeID_x.Replace("*", address.Count.ToString())) + "\n\n>> " + dlg.cListIDs.SelectedItem.ToString() + "\n\n" + Properties.Texte.AreYouSure,
                        Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            // Do it!
            if (reply == DialogResult.Yes)
            {
                // The three send modes differ only in how each node is prepared and in the
                // template passed to DlgProgress.
                if (dlg.cSendMultiConfig.Checked)
                {
                    foreach (Node mnode in address)
                    {
                        // The multi-config values are applied first, so that IdModified sees the
                        // changed node.
                        SetGroupValue(mnode);
                        mnode.Basic.Modified = IdModified(mnode);
                    }
                    // No template node is passed, so each node's own prepared data is the source.
                    DlgProgress.ShowDialog(DlgProgress.Jobs.MultipleSendConfig, address, (Node)null);
                }
                else if (dlg.cSendActual.Checked)
                {
                    foreach (Node mnode in address)
                    {
                        mnode.Basic.Modified = IdModified(mnode);
                    }
                    // Same job as multi-config, but without applying the group values.
                    DlgProgress.ShowDialog(DlgProgress.Jobs.MultipleSendConfig, address, (Node)null);
                }
                else
                {
                    // Takes the first five characters of the list entry as the IdNodes key. This
                    // relies on keys being five-digit strings, as NodeCreateID formats them.
                    Node node2 = (Node)(IdNodes[dlg.cListIDs.SelectedItem.ToString().Substring(0, 5)]);
                    DlgProgress.ShowDialog(DlgProgress.Jobs.MultipleSendConfig, address, node2);
                }

                // Redisplays only when the shown node may have changed: when actual data was sent,
                // or when a demo handler is in use.
                if (SelectedNode != null) 
                {
                    if (dlg.cSendActual.Checked ||  SelectedNode.ECC.Handler is DemoHandler ) 
                    {
                        Display();
                    }
                }
            }
        }

        /// <summary>
        /// Reads the overview of every node in the network. Returns true only if the progress
        /// dialog ends with OK.
        /// </summary>
        private bool ReadNodeConfigurations()
        {
            Node[] data = new Node[Network.Nodes.Count];
            // Copies the dictionary values into an array, because DlgProgress takes a List of
            // nodes.
            Network.Nodes.Values.CopyTo(data, 0);
            return DlgProgress.ShowDialog(DlgProgress.Jobs.MultipleReadOverview, new List<Node>(data), "") == DialogResult.OK;
        }

        /// <summary>
        /// Same as above, limited to the nodes that GetNodeList returns for one isle.
        /// </summary>
        private bool ReadNodeConfigurations(Hub isle)
        {
            List<Node> list = new List<Node>();
            list = Network.GetNodeList(isle, false);
            return DlgProgress.ShowDialog(DlgProgress.Jobs.MultipleReadOverview, list, "") == DialogResult.OK;
        }

        /// <summary>
        /// Reads the nodes of one isle and group, with no ID filter (0).
        /// </summary>
        private bool ReadNodeConfigurations(Hub isle, int group)
        {
            List<Node> list = new List<Node>(Network.GetNodeList(isle, group, 0, false, true, false));
            return DlgProgress.ShowDialog(DlgProgress.Jobs.MultipleReadOverview, list, "") == DialogResult.OK;
        }

        /// <summary>
        /// LockChanged is true while DisplaySet fills the controls, so programmatic index changes
        /// are not sent back as zone changes.
        /// </summary>
        private void NodeSetZone(object sender, EventArgs e)
        {
            if (SelectedNode != null && LockChanged == false)
            {
                SelectedNode.SetZone(((ComboBox)sender).SelectedIndex);
            }
        }

        /// <summary>
        /// The menu item's Tag holds the operation mode as an integer. No LockChanged check is
        /// made, because menu clicks only come from the user.
        /// </summary>
        private void NodeSetMode(object sender, EventArgs e)
        {
            if (SelectedNode != null)
            {
                SelectedNode.SetOperationMode((Node.OperationMode)Tools.ToInteger(((ToolStripItem)sender).Tag));
            }
        }

        /// <summary>
        /// Convert.ToByte throws on text that is not a number from 0 to 255, so the combo box must
        /// contain only such entries.
        /// </summary>
        private void NodeSetGroup(object sender, EventArgs e)
        {
            byte pGroup = Convert.ToByte(((ComboBox)sender).Text);

            if (SelectedNode != null && LockChanged == false && SelectedNode.Group != pGroup)
            {
                // tmpGroup is stored before SetGroup is called. A group equal to the current one
                // sends nothing.
                SelectedNode.tmpGroup = pGroup;
                SelectedNode.SetGroup(pGroup);
            }
        }

        /// <summary>
        /// Switches a channel on for a test, holds it on while a wait dialog is open, then switches
        /// it off. The channel number comes from the menu item's Tag.
        /// </summary>
        private void NodeActivateChannel(object sender, EventArgs e)
        {
            int ch = Convert.ToInt32(((ToolStripItem)sender).Tag);

            if (SelectedNode != null)
            {
                // The wait cursor covers the switch-on request. It is restored in both the success
                // and the error case.
                Cursor = Cursors.WaitCursor;

                if (SelectedNode.TestChannel(ch, true))
                {
                    // The "*" in the message is replaced by the channel number. Switching off
                    // happens only after the dialog closes.
                    DlgProgress.ShowDialog(DlgProgress.Jobs.Wait, Properties.Texte.MsgChannelActive.Replace("*", ch.ToString()), 0);
                    SelectedNode.TestChannel(ch, false);
                }
                else
                {
                    // If switching on fails, no switch-off is sent.
                    MessageBox.Show(Properties.Texte.Error);
                }

                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Starts a hygiene flush on the selected node. This requires SelectedNode to be set.
        /// </summary>
        private void NodeStartFLush(object sender, EventArgs e)
        {
            SelectedNode.StartHygFlush();
        }

        /// <summary>
        /// EditModes maps combo indices to operation modes. A mode is sent only when it differs
        /// from the node's live mode, so selecting the current mode from code sends nothing.
        /// </summary>
        private void ndMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ndMode.SelectedIndex >= 0 && EditModes[ndMode.SelectedIndex] != SelectedNode.Live.OperationMode)
            {
                SelectedNode.SetOperationMode((Node.OperationMode)EditModes[ndMode.SelectedIndex]);
            }
        }

        /// <summary>
        /// Encodes a sensor-bus range index as a setting byte. Range 0 gives 0, and 1 to 29 add 2
        /// (1 -&gt; 3, 29 -&gt; 31). Larger ranges become multiples of 32 (30 -&gt; 32, 31 -&gt;
        /// 64, 32 -&gt; 96).
        /// </summary>
        private byte GetSensorBusSetting(int Range)
        {
            if (Range == 0)
            {
                return 0;
            }
            else
            {
                return (byte)(Range < 30 ? Range + 2 : (Range - 29) * 32);
            }
        }

        /// <summary>
        /// Decodes a setting byte back to the range index that GetSensorBusSetting started from.
        /// Values 3 to 31 subtract 2. From 32 on, the index is 29 plus the integer part of Setting
        /// / 32 (64 -&gt; 31, and 40 -&gt; 30). Round trips hold for ranges 0 to 32.
        /// </summary>
        private int GetSensorBusRange(byte Setting)
        {
            // Bit 7 is cleared before decoding, so it never changes the range shown.
            Setting &= 127;
            if (Setting < 3)
            {
                return 0;
            }
            else
            {
                return Setting >= 32 ? 31 + Setting / 32 - 2 : Setting - 2;
            }
        }


        /// <summary>
        /// Sends the selected node's configuration. Nodes in groups 10 to 14 send their own data
        /// directly after a confirmation, and are then reset. All other nodes go through
        /// DlgSendCfg, where the source can be the node's actual data, a multi-config, or an ID
        /// template copied into the node before sending.
        /// </summary>
        private void NodeSendConfiguration(object sender, EventArgs e)
        {
            // Send Configuration: IdSend for PC, Send Button for Eme ...
            if (SelectedNode.Group > 9 && SelectedNode.Group < 15)
            {
                // The clicked toolbar button's tooltip serves as the question text, so the sender
                // must be a ToolStripButton.
                if (MessageBox.Show(this, ((ToolStripButton)sender).ToolTipText + "\n\n>> " + SelectedNode.Name + "\n\n" + Properties.Texte.AreYouSure, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                { return; }

                // The node is both target and source of the send.
                DlgProgress.ShowDialog(DlgProgress.Jobs.SendConfiguration, "", SelectedNode, SelectedNode);
                SelectedNode.Reset();
            }
            else
            {
                DlgSendCfg dlg = new DlgSendCfg();
                dlg.Left = Control.MousePosition.X;
                dlg.Top = Control.MousePosition.Y;
                
                foreach (object id in IdNodes.Keys)
                { dlg.cListIDs.Items.Add(id + " " + GetIDInfo((Node)IdNodes[id], false)); }

                // Without a read configuration, the node's own data is not a valid source, so only
                // an ID template can be chosen.
                if (SelectedNode.ConfigRead == DateTime.MinValue)
                {
                    dlg.cSendID.Checked = true;
                    dlg.cSendActual.Enabled = false;
                }

                // Multi-config is offered only when a work node exists and the selected node's
                // serial differs from MultiConfigSerial.
                dlg.cbSendMultiConfig.Enabled = dlg.cbSendAllFirmware.Enabled = dlg.cSendMultiConfig.Enabled = (MultiConfigWorkNode != null && SelectedNode.Serial != MultiConfigSerial);

                dlg.Text = Properties.Texte.SendTo + " " + SelectedNode.Name;

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // If IDs should be copied, make sure IDs to be affecting
                    if (dlg.cSendID.Checked && dlg.cListIDs.SelectedIndex < 0)
                    { return; }

                    // In multi-send-mode make sure the selected nodes are of the same config type (if this aspect is not selected)
                    if (dlg.cSendMultiConfig.Checked && !dlg.cbSendMultiConfig.Checked && SelectedNode.Channels.ID != MultiConfigWorkNode.Channels.ID)
                    { return; }
                    // Unless its "all" box is checked, a multi-config is refused when the channel
                    // ID or the firmware differs from the work node's.
                    if (dlg.cSendMultiConfig.Checked && !dlg.cbSendAllFirmware.Checked && SelectedNode.Summary.FirmwareID != MultiConfigWorkNode.Summary.FirmwareID)
                    { return; }

                    Node toNode;
                    if (dlg.cSendActual.Checked || dlg.cSendMultiConfig.Checked)
                    {
                        // Set the selected node to the current multinode statum ...
                        if (dlg.cSendMultiConfig.Checked)
                        {
                            // The multi-config values are written into the selected node before it
                            // is sent as its own source.
                            SetGroupValue(SelectedNode); 
                        }

                        // After VerifyNodeID(true, true), the Modified flag is taken over from
                        // VerifyNode only when both carry the same channel ID.
                        VerifyNodeID(true, true);
                        if (SelectedNode.Channels.ID == VerifyNode.Channels.ID)
                        {
                            SelectedNode.Basic.Modified = VerifyNode.Basic.Modified;
                        }

                        toNode = SelectedNode;
                    }
                    else
                    {
                        // Copies the template's Basic, XBasic, Channels, Counters and TD blocks
                        // into the selected node through telegram round trips. The template is
                        // then passed as the source.
                        toNode = (Node)(IdNodes[dlg.cListIDs.SelectedItem.ToString().Substring(0, 5)]);
                        SelectedNode.Basic.FromTelegram(toNode.Basic.ToTelegram());
                        SelectedNode.XBasic.FromTelegram(toNode.XBasic.ToTelegram());
                        SelectedNode.Channels.FromData(toNode.Channels.ToTelegram()); ;
                        SelectedNode.Counters.FromData(toNode.Counters.ToTelegram());
                        SelectedNode.TD.FromData(toNode.TD.ToTelegram());
                    }
                    DlgProgress.ShowDialog(DlgProgress.Jobs.SendConfiguration, "", SelectedNode, toNode);


                    // After an ID template has been sent to a real node, the node is reset. Demo
                    // nodes and other send modes are only redisplayed.
                    if (dlg.cSendID.Checked && !(SelectedNode.ECC.Handler is DemoHandler))
                    {
                        SelectedNode.Reset();
                    }
                    else
                    {
                        DisplayNode();
                    }
                }
            }
        }

        /// <summary>
        /// Reads the selected node's configuration unless it is in the Emergyncy operation mode.
        /// </summary>
        private void NodeReadConfiguration(object sender, EventArgs e)
        {
            // Not if EmoOff ....
            if (SelectedNode.Live.OperationMode != Node.OperationMode.Emergyncy)
            {
                DlgProgress.ShowDialog(DlgProgress.Jobs.GetOverview, Properties.Texte.MsgReadCfg.Replace("*", SelectedNode.Name), SelectedNode);

                // The second VerifyNodeID call, with false, runs only when an active set is
                // selected.
                VerifyNodeID(true, true);
                if (SelectedSet != null && SelectedSet.Active == true)
                {
                    VerifyNodeID(true, false);
                }
            }
        }


        /// <summary>
        /// Decides in KeyDown whether the next KeyPress may reach the master text box. Top-row
        /// digits, keypad digits and Backspace are allowed. KeyDown is raised before KeyPress, so
        /// the flag is ready in time.
        /// </summary>
        private void tstbMaster_KeyDown(object sender, KeyEventArgs e)
        {
            nonNumberEntered = false;
            // Determine whether the keystroke is a number from the top of the keyboard.
            if (e.KeyCode < Keys.D0 || e.KeyCode > Keys.D9)
            {
                // Determine whether the keystroke is a number from the keypad.
                if (e.KeyCode < Keys.NumPad0 || e.KeyCode > Keys.NumPad9)
                {
                    // Determine whether the keystroke is a backspace.
                    if (e.KeyCode != Keys.Back)
                    {
                        nonNumberEntered = true;
                    }
                }
            }

            //If shift key was pressed, it's not a number.
            if (ModifierKeys == Keys.Shift)
            {
                // Shift with a digit key types a symbol, so it is treated as non-numeric. This
                // test matches Shift alone, not Shift combined with other modifiers.
                nonNumberEntered = true;
            }
        }

        /// <summary>
        /// Suppresses the character when KeyDown flagged it, so only digits and Backspace reach the
        /// box.
        /// </summary>
        private void tstbMaster_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (nonNumberEntered == true)
            {
                // Stop the character from being entered into the control since it is non-numerical.
                e.Handled = true;
            }
        }

        private void tstbMaster_Enter(object sender, EventArgs e)
        {
            // Sets LockMasterChanged when the box gets focus.
            LockMasterChanged = true;
        }

        /// <summary>
        /// Creates or overwrites an ID template from the selected node's read configuration. The
        /// template is written as IDFileDirectory\&lt;id&gt;.node, with the new ID and notes that
        /// name the source ID.
        /// </summary>
        private void NodeCreateID(object sender, EventArgs e)
        {
            if (SelectedNode != null && SelectedNode.ConfigRead != DateTime.MinValue)
            {
                // Suggests the first free ID from 65001 upward, stopping at 65534. For example, if
                // 65001 and 65002 exist, the suggestion is 65003.
                int suggested = 65001;

                while (IdNodes.ContainsKey(suggested.ToString("00000")) && suggested < 65534)
                {
                    suggested++;
                }

                // Keeps the node's current channel ID as five digits, for the "Based on ID" notes.
                string name = SelectedNode.Channels.ID.ToString("00000");
                // A null result means the input was cancelled, and nothing happens.
                string input = RENLABEX.TextInput.GetUserInput(Properties.Texte.IdCreate, suggested.ToString());

                if (input != null)
                {
                    int id = Tools.ToInteger(input);

                    // Accepted IDs: 65001..65534 in every mode, and 1..64999 only in Expert
                    // mode. 65000 is always rejected.
                    if (id != 0 && ((id < 65000 && RunMode == A3kRunMode.Expert) || (id > 65000 && id < 65535)))
                    {
                        // Pads the ID to the five-digit key format, for example 42 -> "00042", so
                        // it matches IdNodes keys and the Substring(0, 5) lookups.
                        input = id.ToString("00000");

                        // An existing ID may be overwritten after confirmation in MasterMode or
                        // for IDs 65001 to 65534. Any other existing ID is refused.
                        if (IdNodes.ContainsKey(input))
                        {
                            if (MasterMode || (id > 65000 && id < 65535) )
                            {
                                if (MessageBox.Show(Properties.Texte.IdOverwrite.Replace("*", input), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                                {
                                    return;
                                }
                            }
                            else
                            {
                                MessageBox.Show(Properties.Texte.IdExists.Replace("*", input), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                        }
                        else
                        {
                            // A new ID gets a placeholder Node in IdNodes and an entry in the
                            // local list, before its file is written.
                            IdNodes.Add(input, new Node(input));
                            Lb_IdListeLocal.Items.Add(input);
                        }

                        // The selected node is saved under the new file name first, so that
                        // LoadFromFile fills the template with its data. The template then gets
                        // its ID and notes in three languages and is saved again, overwriting the
                        // first file.
                        SelectedNode.SaveToFile(IDFileDirectory + "\\" + input + ".node");
                        ((Node)IdNodes[input]).LoadFromFile(IDFileDirectory + "\\" + input + ".node");
                        ((Node)IdNodes[input]).Channels.ID = id;
                        ((Node)IdNodes[input]).Notes =
"Kunden ID\r\nBasiert auf ID " + name;
                        ((Node)IdNodes[input]).Notes_en =
"Customer ID\r\nBased on ID " + name;
                        ((Node)IdNodes[input]).Notes_xx =
IDInfoText[65] + "\r\nBased on ID " + name;
                        ((Node)IdNodes[input]).SaveToFile(IDFileDirectory + "\\" + input + ".node");
                    }
                    else
                    {
                        MessageBox.Show(Properties.Texte.IdInvalid.Replace("*", input), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
        }

        /// <summary>
        /// Renames the selected node, sends the name through the Rename job and logs the old and
        /// new names. Cancelling the input (null) changes nothing.
        /// </summary>
        private void NodeRename(object sender, EventArgs e)
        {
            string oldName = SelectedNode.Name;
            string input = RENLABEX.TextInput.GetUserInput(Properties.Texte.NewName, SelectedNode.Name);

            if (input != null)
            {
                SelectedNode.Name = input;
                DlgProgress.ShowDialog(DlgProgress.Jobs.Rename, "", SelectedNode);
                LogEvent.Add(SelectedNode.Serial, oldName, "MNr", "Rename EM", SelectedNode.Name);
            }

            // With a demo handler, the host is notified of the change. This also happens when the
            // rename was cancelled.
            if (SelectedNode.ECC.Handler is DemoHandler)
            {
                Network.Host.NodeConfigurationChanged(SelectedNode, false);
            }
        }

        /// <summary>
        /// Rebuilds the copy menu each time it opens, so it lists the current isles by name.
        /// </summary>
        private void nodeTbCopy_DropDownOpening(object sender, EventArgs e)
        {
            nodeTbCopy.DropDownItems.Clear();

            foreach (Hub isle in Network.Isles)
            {
                nodeTbCopy.DropDownItems.Add(isle.Name);
            }
        }


        /// <summary>
        /// Resolves the clicked isle name to a folder. An unknown name is ignored.
        /// </summary>
        private void nodeTbCopy_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            Hub folder = Network.GetFolder(e.ClickedItem.Text);

            if (folder != null)
            {
                Network.CopyNode(SelectedNode, folder);
            }
        }

        /// <summary>
        /// Walks up the tree from the selected entry to its isle folder. Entries named with "S" sit
        /// three levels below it, and others two levels below.
        /// </summary>
        private void nodeTbRemove_Click(object sender, EventArgs e)
        {
            TreeNode folder = netTree.SelectedNode;
            if (folder.Name.StartsWith("S"))   folder = folder.Parent.Parent.Parent;
                                         else   folder = folder.Parent.Parent;

            Hub isle = Network.GetIsle(folder.Text);
            Network.RemoveFolder(SelectedNode, isle);
        }

        /// <summary>
        /// A LastTdHours of 0xFF makes the result empty. Otherwise it reports the last TD outcome
        /// as "OK" or the Failed text.
        /// </summary>
        private string GetLastTDSuccessString()
        {
            if (SelectedNode.Statistic.LastTdHours == 0xFF)
            {
                return "";
            }

            return SelectedNode.Statistic.LastTdSuccess ? "OK" : Properties.Texte.Failed;
        }

        /// <summary>
        /// Formats a counter limit: 254 is shown as "≥254", 255 as "...", and any other value as
        /// its number.
        /// </summary>
        private string GetLimitString(int Num)
        {
            return Num == 254 ? "≥254" : Num == 255 ? "..." : Num.ToString();
        }

        /// <summary>
        /// Copies SelectedSet into the channel detail controls, then verifies the node ID and fills
        /// the status-bar dump. LockChanged is raised during filling so that change handlers ignore
        /// these updates. If a control throws, the remaining controls are skipped, but the
        /// verification, the unlock and the dump still run.
        /// </summary>
        private void DisplaySet()
        {
            LockChanged = true;

            try
            {
                // Feste Reihenfolge -> Übersichtlichkeit!
                SetControl(chActive, SelectedSet.Active);
                // The main and service radio buttons are set as a pair, one true and one false.
                SetControl(radioButtonRuntimeMain, SelectedSet.TouchPanelRuntime);
                SetControl(radioButtonRuntimeService, !SelectedSet.TouchPanelRuntime);
                SetControl(radioButtonSensorMain, SelectedSet.TouchPanelSensorReach);
                SetControl(radioButtonSensorService, !SelectedSet.TouchPanelSensorReach);
                SetControl(chMedienabgabe, SelectedSet.FixedRuntime);
                SetControl(chRuntime, SelectedSet.Runtime);
                SetControl(chStopDelay, SelectedSet.StopDelay);
                SetControl(chkTrigger, SelectedSet.Trigger);
                SetControl(chStartDelay, SelectedSet.StartDelay);

                SetControl(chInhibit1, SelectedSet.Inhibit1);
                SetControl(nicSperrzeit1, SelectedSet.SensorInhibitTime1);
                SetControl(chInhibit2, SelectedSet.Inhibit2);
                SetControl(nicSperrzeit2, SelectedSet.SensorInhibitTime2);

                SetControl(chSecurityStop, SelectedSet.SecurityStop);
                SetControl(nicSicherheitsabschaltung, SelectedSet.Sicherheitsabschaltung);
                SetControl(chMaximumReflection, SelectedSet.MaximumReflection);
                SetControl(nicMaxReflexzeit, SelectedSet.MaximumReflectionTime);
                SetControl(chkExposureTime, SelectedSet.ExposureTime);
                SetControl(nicExposureTime, SelectedSet.ExposureTimeValue);

                // Sensor-bus flags 1 to 8 come from SensorBusActive. Only bus 1 and bus 8 have an
                // AND option.
                SetControl(_chSensor1Active, SelectedSet.SensorBusActive[0]);
                SetControl(_chSensorBus1And, SelectedSet.SensorBus1And);
                SetControl(_chSensor2Active, SelectedSet.SensorBusActive[1]);
                SetControl(_chSensor3Active, SelectedSet.SensorBusActive[2]);
                SetControl(_chSensor4Active, SelectedSet.SensorBusActive[3]);
                SetControl(_chSensor5Active, SelectedSet.SensorBusActive[4]);
                SetControl(_chSensor6Active, SelectedSet.SensorBusActive[5]);
                SetControl(_chSensor7Active, SelectedSet.SensorBusActive[6]);
                SetControl(_chSensor8Active, SelectedSet.SensorBusActive[7]);
                SetControl(_chSensorBus8And, SelectedSet.SensorBus8And);
                // The range boxes show the decoded index, not the raw setting byte.
                SetControl(chSensor1Range, GetSensorBusRange(SelectedSet.SensorBusSetting[0]));
                SetControl(chSensor2Range, GetSensorBusRange(SelectedSet.SensorBusSetting[1]));
                SetControl(chSensor3Range, GetSensorBusRange(SelectedSet.SensorBusSetting[2]));
                SetControl(chSensor4Range, GetSensorBusRange(SelectedSet.SensorBusSetting[3]));
                SetControl(chSensor5Range, GetSensorBusRange(SelectedSet.SensorBusSetting[4]));
                SetControl(chSensor6Range, GetSensorBusRange(SelectedSet.SensorBusSetting[5]));
                SetControl(chSensor7Range, GetSensorBusRange(SelectedSet.SensorBusSetting[6]));
                SetControl(chSensor8Range, GetSensorBusRange(SelectedSet.SensorBusSetting[7]));

                SetControl(chSensor1, SelectedSet.SensorActive[0]);
                // DigSensorAnd is a bit mask: bit values 1, 2 and 4 belong to digital sensors 1 to
                // 3.
                SetControl(_chSensor1And, (SelectedSet.DigSensorAnd & 1) != 0);
                SetControl(chSensor2, SelectedSet.SensorActive[1]);
                SetControl(_chSensor2And, (SelectedSet.DigSensorAnd & 2) != 0);
                SetControl(chSensor3, SelectedSet.SensorActive[2]);
                SetControl(_chSensor3And, (SelectedSet.DigSensorAnd & 4) != 0);
                // State and normal flags become index 0 or 1 for two-choice controls.
                // SensorNormal[0] belongs to trigger A3.
                SetControl(chSensor1State, SelectedSet.SensorState[0] ? 1 : 0);
                SetControl(chSensor2State, SelectedSet.SensorState[1] ? 1 : 0);
                SetControl(chSensor3State, SelectedSet.SensorState[2] ? 1 : 0);
                SetControl(chTriggerA3Normal, SelectedSet.SensorNormal[0] ? 1 : 0);
                SetControl(chSensor1Normal, SelectedSet.SensorNormal[1] ? 1 : 0);
                SetControl(chSensor2Normal, SelectedSet.SensorNormal[2] ? 1 : 0);
                SetControl(chSensor3Normal, SelectedSet.SensorNormal[3] ? 1 : 0);

                SetControl(chTempSensor1, SelectedSet.TempSensor1Mode != 0);
                // TempSensor1Mode 0 means off. Mode 2 selects the second choice, and any other
                // nonzero mode selects the first.
                SetControl(_chTempSensor1Mode, SelectedSet.TempSensor1Mode == 2 ? 1 : 0);
                SetControl(_chTempSensor1And, SelectedSet.TempSensor1And);
                SetControl(chTempSensor1Protection, SelectedSet.TempSensor1Protection);
                SetControl(chTempSensor2, SelectedSet.TempSensor2Mode != 0);
                SetControl(_chTempSensor2Mode, SelectedSet.TempSensor2Mode == 2 ? 1 : 0);
                SetControl(_chTempSensor2And, SelectedSet.TempSensor2And);

                SetControl(chTrigger1, SelectedSet.TriggerActive[0]);
                // TriggerAnd uses bit values 1, 2, 4 and 8 for triggers 1, 2, 3 and A3.
                SetControl(_chTrigger1And, (SelectedSet.TriggerAnd & 1) != 0);
                SetControl(chTrigger2, SelectedSet.TriggerActive[1]);
                SetControl(_chTrigger2And, (SelectedSet.TriggerAnd & 2) != 0);
                SetControl(chTrigger3, SelectedSet.TriggerActive[2]);
                SetControl(_chTrigger3And, (SelectedSet.TriggerAnd & 4) != 0);
                SetControl(chTriggerA3, SelectedSet.TriggerActive[3]);
                SetControl(_chTriggerA3And, (SelectedSet.TriggerAnd & 8) != 0);
                SetControl(SensorTriggerMode, SelectedSet.StartOnSensorState ? 1 : 0);
                SetControl(chStartOnPositiveSensorEdge, SelectedSet.StartOnPositiveSensorEdge);
                SetControl(chStartOnNegativeSensorEdge, SelectedSet.StartOnNegativeSensorEdge);
                SetControl(chStopOnPositiveSensorEdge, SelectedSet.StopOnPositiveSensorEdge);
                SetControl(chStopOnNegativeSensorEdge, SelectedSet.StopOnNegativeSensorEdge);

                SetControl(chIssueWarning, SelectedSet.IssueWarningNumber > 0);
                // IssueWarningNumber 0 means no warning, and n selects combo index n - 1 (for
                // example 3 -> index 2).
                SetControl(cobIssueWarning, SelectedSet.IssueWarningNumber > 0 ? SelectedSet.IssueWarningNumber - 1 : 0);

                SetControl(chActor1, SelectedSet.Actors[0].Mode != 0);
                SetControl(chActor1PWM, SelectedSet.Actors[0].PWM);
                SetControl(chActor1Trigger, SelectedSet.Actors[0].TriggerPulseTime);
                SetControl(chActor1Direction, SelectedSet.Actors[0].Left ? 1 : 0);
                SetControl(chActor1Start, SelectedSet.Actors[0].StartPulseTime);
                SetControl(chActor1Stop, SelectedSet.Actors[0].StopPulseTime);
                // The load combo shows Mode - 1, so mode 1 is index 0, and an inactive actor (mode
                // 0) gives -1.
                SetControl(chActor1Load, SelectedSet.Actors[0].Mode - 1);

                SetControl(chActor2, SelectedSet.Actors[1].Mode != 0);
                SetControl(chActor2PWM, SelectedSet.Actors[1].PWM);
                SetControl(chActor2Trigger, SelectedSet.Actors[1].TriggerPulseTime);
                SetControl(chActor2Direction, SelectedSet.Actors[1].Left ? 1 : 0);
                SetControl(chActor2Start, SelectedSet.Actors[1].StartPulseTime);
                SetControl(chActor2Stop, SelectedSet.Actors[1].StopPulseTime);
                SetControl(chActor2Load, SelectedSet.Actors[1].Mode - 1);

                SetControl(chActor3, SelectedSet.Actors[2].Mode != 0);
                SetControl(chActor3PWM, SelectedSet.Actors[2].PWM);
                SetControl(chActor3Trigger, SelectedSet.Actors[2].TriggerPulseTime);
            }
            catch
            {
            }

            // VerifyNodeID runs after filling, with LockChanged still raised.
            VerifyNodeID(true, false);

            LockChanged = false;

            // The channel tab shows the set's text form. Other tabs show hex dumps of the Basic,
            // Counter and TD telegrams, separated by "|".
            if (nodeTab.SelectedPage == tabChannel)
            {
                tsslDumpTyp.Text = "Channels";
                tsslDumpData.Text = SelectedSet.ToString();
            }
            else
            {
                tsslDumpTyp.Text = "Basic|Counter|ThermDes";
                tsslDumpData.Text = Tools.HexDump(SelectedNode.Basic.ToTelegram(), true)
                    + "|" + Tools.HexDump(SelectedNode.Counters.ToTelegram(), true)
                    + "|" + Tools.HexDump(SelectedNode.TD.ToTelegram(), true);
            }

        }

    }
}
