
/*
 * Event handlers of the Manager form that act on the node picked in the network tree, held in
 * SelectedNode, or on every node of SelectedIsle. They cover firmware flashing, reset, operation
 * mode, zone and group, channel and actor tests, master runtime, reach and temperature limits,
 * statistics and counters, the hex sensor grid, wall-memory presets and set selection. Long device
 * jobs go through DlgProgress.ShowDialog with a job kind. Direct Node calls are used for short
 * ones. Many edits are skipped while LockChanged is set. The master-setting handlers clear
 * LockMasterChanged and then redraw through DisplayNode and VerifyNodeID.
 */
using System;


using System.Collections.Generic;


using System.Data.SqlClient;

using System.Drawing;

using System.IO;

using System.Linq;



using System.Windows.Forms;



namespace A3000.Manager

{
    public partial class Manager : Form

    {

        #region - Local Menu (selected Node) > General

        /// <summary>
        /// Firmwarestand aktualisieren
        /// </summary>
        private void NodeUpdateFirmware(object sender, EventArgs e)

        {

            // The tree node's name decides the flash path: a name beginning with "S" takes the
            // sensor-bus branch further down, and any other name takes the plain load branch.
            bool is_sensorbus = netTree.SelectedNode.Name.StartsWith("S");



            // The dialog opens in the last used WorkDirectory, and only .S19 files are offered.
            OpenFileDialog FileDialog = new OpenFileDialog();

            FileDialog.Title = nodeTbUpdate.ToolTipText;

            FileDialog.Filter = "A3000 Firmware (*.S19)|*.S19";

            FileDialog.InitialDirectory = WorkDirectory;



            if (FileDialog.ShowDialog() == DialogResult.OK)

            {

                FileInfo fit = new FileInfo(FileDialog.FileName);

                // The folder of the chosen file becomes the new WorkDirectory, so the next update
                // dialog starts there even if the user then declines the confirmation.
                WorkDirectory = fit.DirectoryName;



                // The sender is cast to ToolStripButton for its tooltip text, so this handler must
                // only be wired to tool strip buttons; answering No leaves the node untouched.
                if (MessageBox.Show(

                    this,

                    ((ToolStripButton)sender).ToolTipText + "\n\n" +

                    ">> " + SelectedNode.Name + "\n" +

                    ">> " + fit.Name + "\n\n" +

                    Properties.Texte.AreYouSure,

                    Text,

                    MessageBoxButtons.YesNo,

                    MessageBoxIcon.Question

                ) == DialogResult.No)

                {

                    return;

                }



                // For a node whose ECC handler is a DemoHandler, no flash job runs at all; only
                // the firmware fields are rewritten from the file name and the view is redrawn.
                if (SelectedNode.ECC.Handler is DemoHandler)

                {

                    try

                    {

                        // The ID is the five characters that start nine from the end of the file
                        // name. For "ABC01.23.S19" the last nine are "01.23.S19", so FirmwareID is
                        // "01.23".
                        SelectedNode.Summary.FirmwareID = fit.Name.Substring(

                            fit.Name.Length - 9, 5

                        );

                        // Dropping the dots gives the numeric form: "01.23" becomes "0123" and
                        // then 123. A name shorter than nine characters or non-digit text throws,
                        // and the catch below only writes the message to the console.
                        SelectedNode.Summary.FirmwareIDui = Convert.ToUInt32(

                            SelectedNode.Summary.FirmwareID.Replace(".", string.Empty)

                        );

                        Display();

                    }

                    catch (Exception ex)

                    {

                        Console.WriteLine(ex.Message);

                    }

                }

                else

                {

                    // For a real device the job kind, the sensor-bus address and the boot flag are
                    // worked out first and passed together to one progress dialog.
                    DlgProgress.Jobs fw_job;

                    uint sensorbusid = 0;

                    bool boot = false;

                    if (is_sensorbus)

                    {

                        fw_job = DlgProgress.Jobs.FlashSensorBus;

                        // The characters from index 2 on are read as hexadecimal, so a name whose
                        // tail is "1A" gives sensorbusid 26.
                        sensorbusid = Convert.ToUInt32(netTree.SelectedNode.Name.Substring(2), 16);

                        // The boot flag is false only when the tree node shows image 7; every
                        // other image index sends true.
                        boot = netTree.SelectedNode.ImageIndex == 7 ? false : true;

                    }

                    else

                    {

                        fw_job = DlgProgress.Jobs.FlashLoad;

                    }



                    // Only a sensor-bus flash that ends with DialogResult.OK changes the tree
                    // icon; a plain load leaves the tree as it is.
                    if (DlgProgress.ShowDialog(fw_job, SelectedNode, FileDialog.FileName, sensorbusid, boot) == DialogResult.OK && is_sensorbus)

                    {

                        netTree.SelectedNode.ImageIndex = 8;

                    }

                }

            }

        }

        /// <summary>
        /// Reset
        /// </summary>
        private void nodeTbReset_Click(object sender, EventArgs e)
        {
            // The confirmation names the node and uses the button's own Text. Reset is sent only
            // on Yes.
            if (SelectedNode != null)
            {
                if (MessageBox.Show(
                    this,
                    ((ToolStripButton)sender).Text + "\n\n" +
                    ">> " + SelectedNode.Name + "\n\n" +
                    Properties.Texte.AreYouSure,
                    Text,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) == DialogResult.Yes
                    )
                {
                    SelectedNode.Reset();
                }
            }
        }

        /// <summary>
        /// Multikonfiguration
        /// </summary>
        private void nodeTbMultiConfig_Click(object sender, EventArgs e)
        {
            // Only a node whose configuration has been read at least once, so ConfigRead is past
            // DateTime.MinValue, can be copied into the multi-configuration nodes.
            if (SelectedNode != null && SelectedNode.ConfigRead > DateTime.MinValue)
            {
                // MultiConfigIdNode is created once and reused; each run overwrites its data with
                // the selected node's blocks.
                if (MultiConfigIdNode == null)

                    MultiConfigIdNode = new Node("MultiConfigIdNode");



                // Every block is copied by serialising the source with ToTelegram and loading the
                // result with FromTelegram or FromData, so the target gets its own state rather
                // than shared objects.
                MultiConfigIdNode.Basic.FromTelegram(SelectedNode.Basic.ToTelegram());

                MultiConfigIdNode.XBasic.FromTelegram(SelectedNode.XBasic.ToTelegram());

                MultiConfigIdNode.Channels.FromData(SelectedNode.Channels.ToTelegram());

                MultiConfigIdNode.Counters.FromData(SelectedNode.Counters.ToTelegram());

                MultiConfigIdNode.TD.FromData(SelectedNode.TD.ToTelegram());

                // The channel ID is assigned on its own line after the data transfer, so it ends
                // equal to the source ID whatever FromData left in it.
                MultiConfigIdNode.Channels.ID = SelectedNode.Channels.ID;



                // Any earlier work node is removed from the network before a new one is added, so
                // repeated clicks keep just one such node in the network.
                if (MultiConfigWorkNode != null)

                    Network.RemoveNode(MultiConfigWorkNode);



                // The work node is added under MultiConfigSerial in the selected node's group and
                // shares its ECC connection.
                MultiConfigWorkNode = Network.AddNode(

                    MultiConfigSerial,

                    Properties.Texte.MultiConfigName,

                    SelectedNode.Group,

                    new string[] { "AQUA3000open" },

                    SelectedNode.ECC

                );

                // Group and summary fields are copied by hand; ProductionDate is set to the
                // current time rather than taken from the source.
                MultiConfigWorkNode.tmpGroup = SelectedNode.Group;

                MultiConfigWorkNode.Summary.FirmwareID = SelectedNode.Summary.FirmwareID;

                MultiConfigWorkNode.Summary.FirmwareIDui = SelectedNode.Summary.FirmwareIDui;

                MultiConfigWorkNode.Summary.HardwareID = SelectedNode.Summary.HardwareID;

                MultiConfigWorkNode.Summary.ProductionDate = DateTime.Now;



                // The work node gets the same telegram round-trip copy as MultiConfigIdNode above,
                // then DisplayNode shows it.
                MultiConfigWorkNode.Basic.FromTelegram(SelectedNode.Basic.ToTelegram());

                MultiConfigWorkNode.XBasic.FromTelegram(SelectedNode.XBasic.ToTelegram());

                MultiConfigWorkNode.Channels.FromData(SelectedNode.Channels.ToTelegram());

                MultiConfigWorkNode.Counters.FromData(SelectedNode.Counters.ToTelegram());

                MultiConfigWorkNode.TD.FromData(SelectedNode.TD.ToTelegram());

                MultiConfigWorkNode.Channels.ID = SelectedNode.Channels.ID;

                DisplayNode();

            }

        }



        /// <summary>
        /// Knoten in der Verbundansicht ein-/ausblenden
        /// </summary>
        private void NodeSetDisplay(object sender, EventArgs e)

        {

            if (SelectedNode != null)

            {

                // Each click flips FAR.Show, and the button label is set from the new value so it
                // always names the current state.
                SelectedNode.FAR.Show = !SelectedNode.FAR.Show;



                nodeTbHidden.Text = SelectedNode.FAR.Show ?

                    Properties.Texte.NodeVisible :

                    Properties.Texte.NodeHidden;

            }

        }



        /// <summary>
        /// setzt Betriebsmodus
        /// </summary>
        private void tscbNodeMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The combo index selects an entry of EditModes. A mode is sent only when it differs
            // from the live mode, and an index of -1 sends nothing. SelectedNode is not checked
            // for null here.
            if (tscbNodeMode.SelectedIndex >= 0 && EditModes[tscbNodeMode.SelectedIndex] != SelectedNode.Live.OperationMode)
            {
                SelectedNode.SetOperationMode(EditModes[tscbNodeMode.SelectedIndex]);
            }
        }

        /// <summary>
        /// setzt Zone zu diesem Knoten
        /// </summary>
        private void tscbNodeZone_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (SelectedNode != null && !LockChanged)
            {
                // The zone index is the combo's SelectedIndex as it stands.
                SelectedNode.SetZone(((ToolStripComboBox)sender).SelectedIndex);
            }
        }

        /// <summary>
        /// setzt die Gruppe zu diesem Knoten
        /// </summary>
        private void tscbNodeGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The combo text must parse as a byte (0 to 255); otherwise nothing is sent.
            byte _g;

            // The group is sent only for a parseable byte that differs from the node's current
            // group.
            if (SelectedNode != null && !LockChanged && byte.TryParse(((ToolStripComboBox)sender).Text, out _g) && SelectedNode.Group != _g)
            {
                // tmpGroup is set before SetGroup, so it already holds the new value while the
                // group change is sent.
                SelectedNode.tmpGroup = _g;

                SelectedNode.SetGroup(_g);
            }
        }

        /// <summary>
        /// Kanaltest
        /// </summary>
        private void tsbStartChannelTest_Click(object sender, EventArgs e)
        {
            // Channels are numbered from 1, so combo index 0 means channel 1, and an empty
            // selection (-1) gives 0 and does nothing.
            int ch = tscbcbChannelTest.SelectedIndex + 1;

            if (ch > 0)

            {

                Cursor = Cursors.WaitCursor;

                // The wait dialog is shown only when the node confirms the channel switched on.
                // The test is switched off as soon as that dialog returns, whether it ran out or
                // was closed. The wait value here is fixed at 5 * 60 = 300.
                if (SelectedNode.TestChannel(ch, true))

                {

                    DlgProgress.ShowDialog(DlgProgress.Jobs.Wait, Properties.Texte.MsgChannelActive.Replace("*", ch.ToString()), 5 * 60);

                    SelectedNode.TestChannel(ch, false);

                }

                else

                {

                    MessageBox.Show(

                        this,

                        Properties.Texte.Error + ": " + Properties.Texte.NoResponse,

                        Text,

                        MessageBoxButtons.OK,

                        MessageBoxIcon.Error

                    );

                }

                // The wait cursor is reset on both outcomes, but only inside the ch > 0 branch
                // where it was set.
                Cursor = Cursors.Default;

            }

        }



        #endregion



        #region - Local Menu (selected Node) > Mastereinstellungen

        /// <summary>
        /// Flow aendern
        /// </summary>
        private void tscbMasterFlowDurationChannel_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Changing the channel only redraws; DisplayNode shows that channel's stored runtimes
            // in the two text boxes.
            DisplayNode();
        }

        /// <summary>
        /// Flow aendern
        /// </summary>
        private void tstbMasterFlowDurationSet_Leave(object sender, EventArgs e)
        {
            // The A box writes slot 0, and any other sender writes slot 1.
            int s = (sender == tstbMasterFlowDurationSetA ? 0 : 1);

            string sMaxInputRuntime = ((ToolStripTextBox)sender).Text;

            if (tscbMasterFlowDurationChannel.SelectedIndex > -1 && sMaxInputRuntime.Length > 0)

            {

                // The entry is capped at 6500 and rounded with decimal's default to-even rule.
                // "7000" gives 6500, "12.5" gives 12, and "13.5" gives 14. Negative values are not
                // capped, and text that is not a number makes decimal.Parse throw.
                decimal maxInputRuntime = Math.Round(Math.Min(decimal.Parse(sMaxInputRuntime), 6500));

                if (!LockChanged)

                {

                    SelectedNode.SetRuntime(tscbMasterFlowDurationChannel.SelectedIndex, s, maxInputRuntime);

                }

            }

            // Whether or not a value was sent, the master lock flag is cleared and the view and ID
            // check are refreshed.
            LockMasterChanged = false;

            DisplayNode();

            VerifyNodeID(false, true);

        }

        /// <summary>
        /// Reach aendern
        /// </summary>
        private void tscbMasterSensorRangeChannel_SelectedIndexChanged(object sender, EventArgs e)
        {
            DisplayNode();
        }

        /// <summary>
        /// Reach aendern
        /// </summary>
        private void tstbMasterSensorRangeSet_Leave(object sender, EventArgs e)
        {
            int s = (sender == tstbMasterSensorRangeSetA ? 0 : 1);

            string sMaxReach = ((ToolStripTextBox)sender).Text;

            int value;

            int avalue = 0;

            int index = 0;

            // newindex starts one past the end of SensorRangesNoZone, which is the result kept
            // when no entry is larger than the typed value.
            int newindex = SensorRangesNoZone.Length;

            if (tscbMasterSensorRangeChannel.SelectedIndex > -1 && sMaxReach.Length > 0)

            {

                if (!LockChanged)

                {

                    if (int.TryParse(sMaxReach, out value))

                    {

                        // The loop finds the first entry larger than the typed value. index keeps
                        // the distance from the last entry not larger than it, and avalue ends on
                        // the entry where the loop stopped.
                        for (int i = 0; i < SensorRangesNoZone.Length; i++)

                        {

                            if (int.TryParse(SensorRangesNoZone[i], out avalue))

                            {

                                if (avalue > value)

                                {

                                    newindex = i;

                                    break;

                                }

                                else

                                {

                                    index = (value - avalue);

                                }

                            }

                        }

                        // The nearer neighbour wins, and a tie goes to the lower one. With entries
                        // 10, 20, 30 and value 22: index is 2, the next entry 30 is 8 away, so
                        // newindex drops to 1 (20). With 28: index is 8 against 2, so newindex
                        // stays 2 (30). A value above every entry ends at the last entry. A value
                        // below the first leaves newindex at -1.
                        newindex = (index > System.Math.Abs(avalue - value)) ? newindex : (newindex - 1);

                        // The chosen table position is turned into the bus setting by
                        // GetSensorBusSetting and sent for the channel and slot s.
                        SelectedNode.SetSensorReach(

                            tscbMasterSensorRangeChannel.SelectedIndex, s, (decimal)GetSensorBusSetting(newindex)

                        );

                    }

                }

            }

            LockMasterChanged = false;

            DisplayNode();

            VerifyNodeID(false, true);

        }

        /// <summary>
        /// Temp aendern
        /// </summary>
        private void tscbMasterTempSensor_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The combo index works as two bits: bit 0 switches sensor 1 and bit 1 switches sensor
            // 2. Index 3 turns both on, and any index outside 0 to 3 leaves both flags unchanged.
            switch (tscbMasterTempSensor.SelectedIndex)
            {
                case 0:
                    SelectedNode.Basic.TempSensor1Active = false;
                    SelectedNode.Basic.TempSensor2Active = false;
                    break;

                case 1:
                    SelectedNode.Basic.TempSensor1Active = true;
                    SelectedNode.Basic.TempSensor2Active = false;
                    break;

                case 2:
                    SelectedNode.Basic.TempSensor1Active = false;
                    SelectedNode.Basic.TempSensor2Active = true;
                    break;

                case 3:
                    SelectedNode.Basic.TempSensor1Active = true;
                    SelectedNode.Basic.TempSensor2Active = true;
                    break;
            }

            LockMasterChanged = false;

            DisplayNode();

            // Unlike the runtime and reach handlers, the temperature handlers pass false as the
            // second VerifyNodeID argument.
            VerifyNodeID(false, false);
        }

        /// <summary>
        /// Temp aendern
        /// </summary>
        private void tstbMasterTempSensorLimit_Leave(object sender, EventArgs e)
        {
            string sLimit = ((ToolStripTextBox)sender).Text;

            // An empty box or a lone minus sign, as while typing a negative number, is ignored.
            if (sLimit.Length > 0 && sLimit != "-")

            {

                // The limit is capped at 102 and rounded to even. "150" gives 102 and "101.5"
                // gives 102. Other text that is not a number throws in decimal.Parse.
                decimal n = Math.Round(Math.Min(decimal.Parse(sLimit), 102));

                if (!LockChanged)

                {

                    // The text box that raised the event picks the field: the sensor 1 box writes
                    // TempSensor1Limit, any other box writes TempSensor2Limit.
                    if (sender == tstbMasterTempSensor1Limit)

                    {

                        SelectedNode.Basic.TempSensor1Limit = n;

                    }

                    else

                    {

                        SelectedNode.Basic.TempSensor2Limit = n;

                    }

                }

            }

            LockMasterChanged = false;

            DisplayNode();

            VerifyNodeID(false, false);

        }



        #endregion



        #region - Node Details                  

        /// <summary>
        /// Kanal Teiln. 1/4: Tab gewechselt?
        /// </summary>
        private void nodeTab_SelectedPageChanged(object sender, EventArgs e)
        {
            // Opening the channel tab runs the ID verification, and opening the notes editor loads
            // the ID info configuration; other tabs do nothing.
            if (nodeTab.SelectedPage == tabChannel)

                VerifyNodeID(true, false);

            if (nodeTab.SelectedPage == tabNotesEditor)

                IDInfoGetConfig();

        }

        #endregion



        /// <summary>
        /// lese Konfig+BusID
        /// </summary>
        private void panelSummary_Enter(object sender, EventArgs e)
        {
            DisplayNode();
        }



        #region - ID-Info

        /// <summary>
        /// während MWS-Db Auswahl gerade nicht verfügbar: ID Infofenster auf
        /// </summary>
        private void bIdInfo_Click(object sender, EventArgs e)

        {

            // The info box opens in "new" mode for run modes up to and including Technician. The
            // ID is padded to 5 digits, so 42 becomes "00042".
            bool is_new = RunMode <= A3kRunMode.Technician;

            (new IdInfoBox(IdNodes, SelectedNode.Channels.ID.ToString("00000"), is_new)).ShowDialog();

        }

        /// <summary>
        /// The list is rebuilt from IdNodes each time it drops down, so it shows the keys present
        /// at that moment.
        /// </summary>
        private void cobTestID_DropDown(object sender, EventArgs e)
        {
            ((ComboBox)sender).Items.Clear();

            foreach (string key in IdNodes.Keys)
            {
                Node node = (Node)IdNodes[key];

                ((ComboBox)sender).Items.Add(key);

            }
        }

        #endregion



        #region - Aktortest               

        private void bTestID1_Click(object sender, EventArgs e)
        {
            // Nothing happens until an ID has been picked.
            if (cobTestID1.SelectedIndex >= 0)

            {

                // The first five characters of the picked text are the IdNodes key, so every key
                // must be at least five characters long or Substring throws.
                Node node = (Node)IdNodes[cobTestID1.SelectedItem.ToString().Substring(0, 5)];



                // The picked ID node goes as the template to a multi-send job over every node of
                // SelectedIsle.
                DlgProgress.ShowDialog(

                    DlgProgress.Jobs.MultipleSendConfig,

                    Network.GetNodeList(SelectedIsle, false),

                    node

                );

            }

        }

        private void bTestID2_Click(object sender, EventArgs e)
        {
            // Each test button turns bTestReset orange-red, and only a reset run where every node
            // succeeds sets it back to transparent.
            bTestReset.BackColor = System.Drawing.Color.OrangeRed;

            if (cobTestID2.SelectedIndex >= 0)

            {

                Node node = (Node)IdNodes[cobTestID2.SelectedItem.ToString().Substring(0, 5)];



                DlgProgress.ShowDialog(

                    DlgProgress.Jobs.MultipleSendConfig,

                    Network.GetNodeList(SelectedIsle, false),

                    node

                );

            }

        }

        private void bTestRWkurz_Click(object sender, EventArgs e)

        {

            bTestReset.BackColor = System.Drawing.Color.OrangeRed;

            // A reach is written only when both combos have a choice and the sensor is active in
            // the first set Set[0,0,0]; otherwise nothing is sent.
            if (

                cobTestRWkurz.SelectedIndex >= 0 &&
                cobTestSensor.SelectedIndex >= 0 &&

                SelectedNode != null &&

                !LockChanged &&

                SelectedNode.Channels.Set[0, 0, 0].SensorBusActive[cobTestSensor.SelectedIndex]

            )

            {

                // The combo position is mapped through GetSensorBusSetting, and only the first set
                // is changed before the send.
                SelectedNode.Channels.Set[0, 0, 0].SensorBusSetting[cobTestSensor.SelectedIndex] =

                    GetSensorBusSetting(cobTestRWkurz.SelectedIndex);



                TestSendRW();

            }

        }

        private void bTestRWmittel_Click(object sender, EventArgs e)

        {

            bTestReset.BackColor = System.Drawing.Color.OrangeRed;

            if (

                cobTestRWmittel.SelectedIndex >= 0 &&
                cobTestSensor.SelectedIndex >= 0 &&

                SelectedNode != null &&

                !LockChanged &&

                SelectedNode.Channels.Set[0, 0, 0].SensorBusActive[cobTestSensor.SelectedIndex]

            )

            {

                SelectedNode.Channels.Set[0, 0, 0].SensorBusSetting[cobTestSensor.SelectedIndex] =

                    GetSensorBusSetting(cobTestRWmittel.SelectedIndex);



                TestSendRW();

            }

        }

        private void bTestRWmax_Click(object sender, EventArgs e)

        {

            bTestReset.BackColor = System.Drawing.Color.OrangeRed;

            if (
                    cobTestSensor.SelectedIndex >= 0
                    &&
                    SelectedNode != null
                    &&
                    !LockChanged
                    &&
                    SelectedNode.Channels.Set[0, 0, 0].SensorBusActive[cobTestSensor.SelectedIndex]
            )

            {

                // The maximum button writes the fixed value 31 straight into the setting instead
                // of mapping a combo position.
                SelectedNode.Channels.Set[0, 0, 0].SensorBusSetting[cobTestSensor.SelectedIndex] = 31;



                TestSendRW();

            }

        }

        /// <summary>
        /// alle RW fuer *einen* Sensor aktualisieren
        /// </summary>
        public void TestSendRW()
        {
            // VerifyNodeID runs first so VerifyNode is current. When its ID matches, its Modified
            // state is copied onto the selected node before the send.
            VerifyNodeID(true, false);

            if (SelectedNode.Channels.ID == VerifyNode.Channels.ID)
            {
                SelectedNode.Basic.Modified = VerifyNode.Basic.Modified;
            }

            // The selected node is both the source and the target of the reach job.
            DlgProgress.ShowDialog(DlgProgress.Jobs.SendBusSensorsRw, "Aktuelle ID", SelectedNode, SelectedNode);

            DisplayNode();

        }

        private void bTestGruppe15_Click(object sender, EventArgs e)

        {

            // zurueck auf %1111 1111 (255)

            _ = new List<Node>();

            // Every node of the island gets the no-group marker in tmpGroup and then group 255.
            // LockChanged is checked per node, so setting it mid-loop stops the remaining nodes.
            List<Node> nodelist = Network.GetNodeList(SelectedIsle, false);

            foreach (Node node in nodelist)
            {
                if (!LockChanged)

                {

                    node.tmpGroup = Node.cADDRESS_NO_GROUP;

                    node.SetGroup(255);

                }

            }

        }

        private void bTestStatistikReset_Click(object sender, EventArgs e)
        {
            if (SelectedNode != null)
            {
                // Both calls must succeed. Because of short-circuit evaluation, the operation time
                // is not zeroed when clearing the statistic fails.
                if (!SelectedNode.ClearStatistic() || !SelectedNode.SetOperationTime(0))
                {
                    MessageBox.Show(
                        this,
                        Properties.Texte.ClearStatisticFailed,
                        Text,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error
                    );

                    return;
                }

                // The statistic is read back only after both calls succeeded, so the view shows
                // the device's values.
                NodeGetStatistic(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Statistik auf 0
        /// </summary>
        private void bTestReset_Click(object sender, EventArgs e)
        {
            bool ok = true;



            // Yellow marks a reset in progress; the final colour below depends on whether every
            // node succeeded.
            bTestReset.BackColor = System.Drawing.Color.Yellow;



            _ = new List<Node>();

            List<Node> nodelist = Network.GetNodeList(SelectedIsle, false);

            // A failing node does not stop the loop. Each failure shows its own message captioned
            // with that node's Text, and ok remembers that at least one node failed.
            foreach (Node node in nodelist)
            {
                if (!node.ClearStatistic() || !node.SetOperationTime(0))
                {
                    ok = false;

                    MessageBox.Show(
                        this,
                        Properties.Texte.ClearStatisticFailed,
                        node.Text,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error
                    );

                }

            }

            bTestReset.BackColor = ok ?
                System.Drawing.Color.Transparent :
                System.Drawing.Color.OrangeRed;

        }

        private void cbTestAutoOn_CheckedChanged(object sender, EventArgs e)

        {

            _ = new List<Node>();

            List<Node> nodelist = Network.GetNodeList(SelectedIsle, false);

            foreach (Node node in nodelist)

            {

                // When checked, every island node gets DateTime.MinValue as its timeout; when
                // unchecked, it gets DateTime.MaxValue.
                node.Live.SetModeOnTimeout = cbTestAutoOn.Checked ? DateTime.MinValue : DateTime.MaxValue;

            }

        }



        #endregion



        #region - Local Menu (selected Node) > Statistik





        /// <summary>
        /// aktualisiert Node Statistik
        /// </summary>
        private void NodeGetStatistic(object sender, EventArgs e)
        {
            // The progress text has "*" replaced by the node name, and the statistic is fetched
            // through a GetStatistic job.
            DlgProgress.ShowDialog(

                DlgProgress.Jobs.GetStatistic,

                Properties.Texte.GetStatistic.Replace("*", SelectedNode.Name),

                SelectedNode

            );

        }

        /// <summary>
        /// aktualisiert Statistiktabelle
        /// </summary>
        private void buttonProtocol_Click(object sender, EventArgs e)
        {
            // With database logging on, NetStatistic is called with 0 in place of the group;
            // without it, EccStatistic gets the node's own group.
            if (Network.Configuration.DBLogState)

                NetStatistic(SelectedIsle, 0, SelectedNode, false);

            else

                EccStatistic(SelectedIsle, SelectedNode.Group, SelectedNode, false);

        }



        #endregion



        #region - Local Menu (selected Node) > Warnungen

        /// <summary>
        /// Alle Warnungs-/Nachrichten quittieren
        /// </summary>
        private void ResetWarnings(object sender, EventArgs e)
        {
            // Short-circuit keeps the dialog from opening when no node is selected, and only Yes
            // clears anything.
            if (SelectedNode != null &&
            MessageBox.Show(
                this,
                ((ToolStripButton)sender).Text + "\n\n" +
                ">> " + SelectedNode.Name + "\n\n" +
                Properties.Texte.AreYouSure,
                Text,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question
            ) == DialogResult.Yes)
            {
                // Warnings are confirmed before messages, and the on-screen list is emptied
                // without reading the node again.
                SelectedNode.ConfirmWarnings();

                SelectedNode.ConfirmMessages();

                ndWarningList.Items.Clear();
            }

        }



        #endregion



        #region - Statistik                     

        /// <summary>
        /// Click: Statistik loeschen
        /// </summary>
        private void stClearStatistc_Click(object sender, EventArgs e)
        {
            // The guard returns early when no node is selected or the answer is anything but Yes.
            if (SelectedNode == null ||
            MessageBox.Show(
                this,
                ((ToolStripButton)sender).Text + "\n\n" +
                ">> " + SelectedNode.Name + "\n\n" +
                Properties.Texte.AreYouSure,
                Text,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question
            ) != DialogResult.Yes)

            {

                return;

            }



            // Unlike the test-panel reset, this clears only the statistic and leaves the operation
            // time alone; on success the table is read back from the node.
            if (SelectedNode.ClearStatistic())

            {

                NodeGetStatistic(null, EventArgs.Empty);

            }

            else

            {

                MessageBox.Show(

                    this,

                    Properties.Texte.ClearStatisticFailed,

                    Text,

                    MessageBoxButtons.OK,

                    MessageBoxIcon.Error

                );

            }

        }

        /// <summary>
        /// Click: Zaehler loeschen
        /// </summary>
        private void statReset_Click(object sender, EventArgs e)
        {
            // The sender picks the counter: actor 1 count is 0, actor 2 count is 1, actor 1
            // runtime is 2. Any other sender resets counter 3, actor 2 runtime.
            if (sender.Equals(comResetActor1))

            {

                // After the counter reset is sent, the local copy is set to zero and the label is
                // updated at once, without reading the statistic again.
                SelectedNode.ResetStatisticCounter(0);

                SelectedNode.Statistic.ActionCounter1 = 0;

                stAction1.Text = SelectedNode.Statistic.ActionCounter1.ToString();

            }

            else if (sender.Equals(comResetActor2))

            {

                SelectedNode.ResetStatisticCounter(1);

                SelectedNode.Statistic.ActionCounter2 = 0;

                stAction2.Text = SelectedNode.Statistic.ActionCounter2.ToString();

            }

            else if (sender.Equals(comResetActorRuntime1))

            {

                SelectedNode.ResetStatisticCounter(2);

                SelectedNode.Statistic.ActorRuntime1 = 0;

                stActor1Runtime.Text = SelectedNode.Statistic.ActorRuntime1.ToString();

            }

            else

            {

                SelectedNode.ResetStatisticCounter(3);

                SelectedNode.Statistic.ActorRuntime2 = 0;

                stActor2Runtime.Text = SelectedNode.Statistic.ActorRuntime2.ToString();

            }

        }



        #endregion



        #region - Service

        /// <summary>
        /// setze Betriebsstundenzaehler
        /// </summary>
        private void bRestOperationTime_Click(object sender, EventArgs e)

        {

            if (SelectedNode != null)

            {

                // The operation time is zeroed before the node is reset.
                SelectedNode.SetOperationTime(0);



                SelectedNode.Reset();

            }

        }

        /// <summary>
        /// setze Wert des Mengenzaehlers
        /// </summary>
        private void bSetMediaCounter_Click(object sender, EventArgs e)

        {

            // The cast to uint drops any fraction, so 12.7 would send 12.
            SelectedNode.SetMediaCounter((uint)nudMediaCounter.Value);

        }

        /// <summary>
        /// lese Wert des Mengenzaehlers
        /// </summary>
        private void bGetMediaCounter_Click(object sender, EventArgs e)

        {

            // NumericUpDown.Value throws when the value lies outside its Minimum and Maximum, so
            // the read counter must fit the control's range.
            nudMediaCounter.Value = SelectedNode.GetMediaCounter();

        }



        #endregion



        #region - Edit('Config') > Tropfdauer

        /// <summary>
        /// Tropfdauer aendern
        /// </summary>
        private void tdInvokeMode_SelectedIndexChanged(object sender, EventArgs e)

        {

            // The fixed-sensor control appears only for mode 0. ConfigChanged is then called with
            // null arguments to mark the edit.
            tdInvokeSensorFixed.Visible = (tdInvokeMode.SelectedIndex == 0);



            ConfigChanged(null, null);

        }

        /// <summary>
        /// Freispuelmodus aendern
        /// </summary>
        private void tdCoolMode_SelectedIndexChanged(object sender, EventArgs e)

        {

            // Mode 0 shows tdCm0 and mode 1 shows tdCm1; any other mode hides both before the
            // change is marked.
            tdCm0.Visible = (tdCoolMode.SelectedIndex == 0);

            tdCm1.Visible = (tdCoolMode.SelectedIndex == 1);



            ConfigChanged(null, null);

        }



        #endregion



        #region - Edit('Config') > Aktor



        /// <summary>
        /// Anschusslimit min aendern
        /// </summary>
        private void ActorMinChanged(object sender, EventArgs e)

        {

            // The high limit is kept at or above the low one: with low at index 5 and high at 3,
            // high moves up to 5. A changed sender that is not the actor 1 low box is treated as
            // actor 2.
            if (sender == ndActor1Low)

                ndActor1High.SelectedIndex = Math.Max(ndActor1Low.SelectedIndex, ndActor1High.SelectedIndex);

            else

                ndActor2High.SelectedIndex = Math.Max(ndActor2Low.SelectedIndex, ndActor2High.SelectedIndex);



            ConfigChanged(null, null);

        }

        /// <summary>
        /// Anschusslimit max aendern
        /// </summary>
        private void ActorMaxChanged(object sender, EventArgs e)

        {

            // The low limit is kept at or below the high one: with high lowered to 2 while low is
            // 4, low moves down to 2.
            if (sender == ndActor1High)

                ndActor1Low.SelectedIndex = Math.Min(ndActor1Low.SelectedIndex, ndActor1High.SelectedIndex);

            else

                ndActor2Low.SelectedIndex = Math.Min(ndActor2Low.SelectedIndex, ndActor2High.SelectedIndex);



            ConfigChanged(null, null);

        }



        #endregion



        #region - ID-Edit('Config') > Sensor Config

        /// <summary>
        /// Hex Darstellung
        /// </summary>
        private void dataSensor_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)

        {

            // Column 0 is left unformatted; every other cell is shown as a two-digit hex byte.
            if (e.ColumnIndex == 0) return;



            // The value must be a boxed byte for the cast; 10 shows as "0x0A", and an empty cell
            // shows "0x00".
            if (e.Value != null)

                e.Value = "0x" + Convert.ToString((byte)e.Value, 0x10).ToUpper().PadLeft(2, '0');

            else

                e.Value = "0x00";



            e.FormattingApplied = true;

        }

        /// <summary>
        /// **0x** hexadezimal, **0b** binaer.
        /// </summary>
        private void dataSensor_CellParsing(object sender, DataGridViewCellParsingEventArgs e)

        {

            // convert to hex (0x) or binary (0b)

            int v;

            // The prefix chooses the base: "0x1F" gives 31, "0b101" gives 5, and plain "42" gives
            // 42. Unparseable text gives 0 on all three paths, because TryParse also leaves 0 on
            // failure.
            if (e.Value.ToString().ToLower().StartsWith("0x"))

            {

                e.Value = e.Value.ToString().Substring(2);

                try

                {

                    // Base 16 reads eight-digit values as two's complement, so "0xFFFFFFFF" gives
                    // -1, which the clamp below turns into 0.
                    v = Convert.ToInt32(e.Value.ToString(), 0x10);

                }

                catch (Exception)

                {

                    v = 0;

                }

            }

            else if (e.Value.ToString().ToLower().StartsWith("0b"))

            {

                e.Value = e.Value.ToString().Substring(2);

                try

                {

                    v = Convert.ToInt32(e.Value.ToString(), 2);

                }

                catch (Exception)

                {

                    v = 0;

                }

            }

            else

            {

                int.TryParse(e.Value.ToString(), out v);

            }

            // The result is clamped into byte range: "300" becomes 255 and "-4" becomes 0, so the
            // cast below cannot wrap.
            if (v < 0) v = 0;

            else if (v > 255) v = 255;



            // set view value

            e.Value = (byte)v;



            // Marking parsing as applied makes the grid keep this byte instead of running its own
            // conversion.
            e.ParsingApplied = true;

        }

        /// <summary>
        /// aendert eine Sensorparameter
        /// </summary>
        private void dataSensor_CellEndEdit(object sender, DataGridViewCellEventArgs e)

        {

            // The grid shows eight bytes per row after the label column, so column c of row r is
            // sensors[r * 8 + c - 1]. Row 2, column 3 writes index 18.
            SelectedNode.Basic.sensors[(e.RowIndex * 8) + (e.ColumnIndex - 1)] = (byte)dataSensor[e.ColumnIndex, e.RowIndex].Value;

        }



        #endregion



        #region - ID-Edit('Config') > Wandspeicher

        /// <summary>
        /// vorbelegen nach Schema Masterbedienspeicher
        /// </summary>
        private void cobApmFactorySettings_SelectedIndexChanged(object sender, EventArgs e)
        {

            // Each preset fills the wall-memory controls and then calls SetApMaster and
            // VerifyNodeID. Index 0 and any index above 3 change nothing.
            switch (cobApmFactorySettings.SelectedIndex)
            {
                case 1:
                    // Preset 1 is multi-phase with no release delay. Presets 2 and 3 are
                    // standalone with a delay of 5. Preset 3 switches to volume units, supply
                    // volume 20, supply time 0 and an expiry time of 5.
                    SetControl(this.rbApmModeMultiEm, true);                // <<<<<< mehrphasig EM
                    SetControl(this.cbApmDisplay, true);                    // Anzeigeinformation       Der gesammte Verbund stellt nur eine Anzeige (Master) 
                    SetControl(this.cbApmExtendedDisplay, false);           // Erweiterte Anzeige       Es wird eine Standardanzeige vorgehalten
                    SetControl(this.cbApmStartSensorActive, false);         // Anfahrsensor                          Anfahrsensor ist aus
                    SetControl(this.cobApmStartSensorRange, 2);             // Mittlere Reichweite (3.5 cm)     sinnvoll bei mehrphasigen Anlagen         
                    SetControl(this.rbApmPayUnitTime, true);                // Zeit als Ein-/AusgangssignalEinheit (sinnvoll bei P-Bus)
                    SetControl(this.nudApmSupplyUnitVolume, 00);            // 00 Volumen nicht relevant                                 
                    SetControl(this.nudApmSupplyUnitTime, 180);
                    SetControl(this.cbApmVolumeCounter, 01);
                    SetControl(this.nudApmPayTime, 10);
                    SetControl(this.chbApmPayTime, true);
                    SetControl(this.nudApmExpTime, 255);
                    SetControl(this.chbApmExpTime, false);
                    SetControl(this.nudApmReleaseDelay, 0);
                    SetControl(this.chbApmReleaseDelay, false);             // Sicherheitszeit AUS          
                    SetControl(this.cobApmAktor11Mode, 0);
                    SetControl(this.cobApmAktor12Mode, 0);
                    SetControl(this.cobApmAktor21Mode, 0);
                    SetControl(this.cobApmAktor22Mode, 1);
                    SetControl(this.cobApmSensor1Mode, 0);                  // Sensor 1 = FCP  aus 
                    SetControl(this.cobApmSensor2Mode, 0);                  // Sensor 2 = FCPsyn  aus  
                    SetControl(this.cobApmSensor3Mode, 1);                  // Sensor 3 = SH1  
                    SetApMaster();
                    VerifyNodeID(true, false);
                    break;

                case 2:
                    SetControl(this.rbApmModeStandAlone, true);             // <<<<<< EM standalone
                    SetControl(this.cbApmDisplay, true);                    // Anzeigeinformation
                    SetControl(this.cbApmExtendedDisplay, false);
                    SetControl(this.cbApmStartSensorActive, false);         // Anfahrsensor     
                    SetControl(this.cobApmStartSensorRange, 2);
                    SetControl(this.rbApmPayUnitTime, true);
                    SetControl(this.nudApmSupplyUnitVolume, 00);
                    SetControl(this.nudApmSupplyUnitTime, 180);
                    SetControl(this.cbApmVolumeCounter, 01);
                    SetControl(this.nudApmPayTime, 10);
                    SetControl(this.chbApmPayTime, true);
                    SetControl(this.nudApmExpTime, 255);
                    SetControl(this.chbApmExpTime, false);
                    SetControl(this.nudApmReleaseDelay, 5);
                    SetControl(this.chbApmReleaseDelay, true);              // Sicherheitszeit EIN    
                    SetControl(this.cobApmAktor11Mode, 0);
                    SetControl(this.cobApmAktor12Mode, 0);
                    SetControl(this.cobApmAktor21Mode, 0);
                    SetControl(this.cobApmAktor22Mode, 1);
                    SetControl(this.cobApmSensor1Mode, 0);                  // Sensor 1 = FCP  aus 
                    SetControl(this.cobApmSensor2Mode, 0);                  // Sensor 2 = FCPsyn  aus  
                    SetControl(this.cobApmSensor3Mode, 1);                  // Sensor 3 = SH1  
                    SetApMaster();
                    VerifyNodeID(true, false);
                    break;


                case 3:
                    SetControl(this.rbApmModeStandAlone, true);             // <<<<<< EM standalone
                    SetControl(this.cbApmDisplay, true);                    // Anzeigeinformation 
                    SetControl(this.cbApmExtendedDisplay, false);
                    SetControl(this.cbApmStartSensorActive, false);         // Anfahrsensor    
                    SetControl(this.cobApmStartSensorRange, 2);
                    SetControl(this.rbApmPayUnitVolume, true);              // Volumen als Ein-/AusgangssignalEinheit (P1 und P2 und W1 / W2)
                    SetControl(this.nudApmSupplyUnitVolume, 20);            //20  Volumeneinheit  Standard = 2.0 ml 
                    SetControl(this.nudApmSupplyUnitTime, 0);
                    SetControl(this.cbApmVolumeCounter, 01);
                    SetControl(this.nudApmPayTime, 10);
                    SetControl(this.chbApmPayTime, true);
                    SetControl(this.nudApmExpTime, 5);                      // Freispuelhaeufigkeit
                    SetControl(this.chbApmExpTime, true);
                    SetControl(this.nudApmReleaseDelay, 5);
                    SetControl(this.chbApmReleaseDelay, true);              // Sicherheitszeit EIN  
                    SetControl(this.cobApmAktor11Mode, 0);
                    SetControl(this.cobApmAktor12Mode, 0);
                    SetControl(this.cobApmAktor21Mode, 0);
                    SetControl(this.cobApmAktor22Mode, 1);
                    SetControl(this.cobApmSensor1Mode, 0);                  // Sensor 1 = FCP  aus 
                    SetControl(this.cobApmSensor2Mode, 0);                  // Sensor 2 = FCPsyn  aus  
                    SetControl(this.cobApmSensor3Mode, 1);                  // Sensor 3 = SH1  
                    SetApMaster();
                    VerifyNodeID(true, false);
                    break;
            }
        }

        #endregion



        /// <summary>
        /// hervorheben aktive Sets
        /// </summary>
        private void SelectSet_Activate(object sender, EventArgs e)

        {

            // Focus is moved to chMedienabgabe first, before any set data changes.
            chMedienabgabe.Focus();



            // alle Schaltflaechen zuruecksetzen

            foreach (ToolStripButton set in SetButtons)

            {

                // Every set button is cleared first, so after this handler only the clicked one is
                // checked.
                set.Checked = false;

            }



            // ausgewaehltes Set markieren

            SetButton = (ToolStripButton)sender;

            // The clicked button becomes SetButton, and the following lines read the set's
            // position from its name.
            SetButton.Checked = true;



            // SelectedSet fuer die Detailansicht steuern

            int s = Tools.ToInteger(SetButton.Name.ToString().Substring(2, 1));

            // Characters 2, 3 and 4 of the button name give the three set indices. A button named
            // xx012 picks Set[0, 1, 2], so each index is a single digit.
            int h = Tools.ToInteger(SetButton.Name.ToString().Substring(3, 1));

            int d = Tools.ToInteger(SetButton.Name.ToString().Substring(4, 1));

            SelectedSet = SelectedNode.Channels.Set[s, h, d];



            // The detail view is drawn for the new SelectedSet before the button states are
            // adjusted.
            DisplaySet();

            AdjustButtons();

        }



        #region - ID-Edit

        /// <summary>
        /// Laufzeit/Reichweite
        /// </summary>
        private void ConfigChanged2(object sender, EventArgs e)
        {
            // The runtime and sensor panels follow their radio buttons, and the original sender
            // and event are passed on to ConfigChanged.
            panelRuntimeMain.Visible = radioButtonRuntimeMain.Checked;

            panelSensorMain.Visible = radioButtonSensorMain.Checked;

            ConfigChanged(sender, e);

        }

        /// <summary>
        /// aendert den Set-Aktivstatus
        /// </summary>
        private void chActive_CheckedChanged(object sender, EventArgs e)

        {

            // The check box writes straight into the set now shown, then AdjustButtons refreshes
            // the set buttons.
            SelectedSet.Active = chActive.Checked;



            AdjustButtons();

        }

        #endregion



        #region - ID-Edit('Test') - Kanal-/Aktortest            

        /// <summary>
        /// Kanaltest
        /// </summary>
        private void TestChannel(object sender, EventArgs e)
        {
            // Channels count from 1 here as well. A test also needs a timeout above zero, which is
            // multiplied by 60 for the wait dialog: a value of 2 gives 120.
            int ch = cbChannelTest.SelectedIndex + 1;



            if (ch > 0 && chTestTimeout.Value > 0)

            {

                Cursor = Cursors.WaitCursor;

                // The channel is switched off after the wait dialog returns. When the node does
                // not confirm the start, an error is shown and no wait dialog appears.
                if (SelectedNode.TestChannel(ch, true))

                {

                    DlgProgress.ShowDialog(

                        DlgProgress.Jobs.Wait,

                        Properties.Texte.MsgChannelActive.Replace("*", ch.ToString()),

                        (int)chTestTimeout.Value * 60

                    );

                    SelectedNode.TestChannel(ch, false);

                }

                else

                {

                    MessageBox.Show(

                        this,

                        Properties.Texte.Error + ": " + Properties.Texte.NoResponse,

                        Text,

                        MessageBoxButtons.OK,

                        MessageBoxIcon.Error

                    );

                }

                Cursor = Cursors.Default;

            }

        }

        /// <summary>
        /// Aktortest
        /// </summary>
        private void TestActor(object sender, EventArgs e)
        {
            // Actors are indexed from 0, unlike channels, so only -1 means none is chosen.
            int a = cbActorTest.SelectedIndex;



            if (a > -1 && chTestTimeout.Value > 0)

            {

                Cursor = Cursors.WaitCursor;

                if (SelectedNode.TestActor(a, true))

                {

                    // The message shows the actor combo's visible text, and the actor is switched
                    // off once the wait ends.
                    DlgProgress.ShowDialog(

                        DlgProgress.Jobs.Wait,

                        Properties.Texte.MsgActorActive.Replace("*", cbActorTest.Text),

                        (int)chTestTimeout.Value * 60

                    );

                    SelectedNode.TestActor(a, false);

                }

                else

                {

                    MessageBox.Show(

                        this,

                        Properties.Texte.Error + ": " + Properties.Texte.NoResponse,

                        Text,

                        MessageBoxButtons.OK,

                        MessageBoxIcon.Error

                    );

                }

                Cursor = Cursors.Default;

            }

        }

        #endregion

    }

}
