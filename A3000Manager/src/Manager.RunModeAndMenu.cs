/*
 * Applies the operator's run mode to the main window and handles the network menu commands.
 * SetA3kRunMode shows, hides, enables or disables menus, panes, group boxes and tab pages for the
 * Expert, Technician and Personnel modes, and SetEasyButton picks which easy-mode buttons appear
 * from the network configuration. The menu handlers open dialogs to choose a source and target
 * nodes, ask for confirmation with a Yes/No message box, and then pass the work to DlgProgress.
 * Importing IDs copies files into IDFileDirectory and reloads them, and flashing uses either the
 * demo path or a progress job. The import and flash handlers store the folder of the chosen file
 * in WorkDirectory, so the next file dialog opens there.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using TD.SandDock;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using System.Resources;
using TD.Eyefinder;
using System.Drawing.Printing;
namespace A3000.Manager
{
    public partial class Manager : System.Windows.Forms.Form, IA3000Host
	{
        private void SetA3kRunMode(A3kRunMode runmode)
        {
            // When the tree has nodes, the first one becomes the selected node before any mode
            // change; an empty tree leaves the selection unchanged.
            if (netTree.Nodes.Count > 0)
            {
                netTree.SelectedNode = netTree.Nodes[0];
            }

            // Each mode sets its own list of controls, and the Guest case sets none, so a control
            // keeps whatever state an earlier call gave it unless the new mode assigns it.
            switch (runmode)
            {
                case A3kRunMode.Expert:
                    tsmiSendID.Visible  = tsmiImportID.Visible = tsmiFlashModules.Visible =
                    tssFlashModules.Visible = netMenu.Visible = eccMenu.Visible = menuTD.Visible = true;
                    // Expert lists every pane, including the ID pane, which Technician and
                    // Personnel unlist.
                    PaneNetwork.Listed = PaneControlCenter.Listed = PaneLiveInfo.Listed = PaneId.Listed  = true;

                    // The protocol pane is listed only when the static CRRuntimeOK flag is true,
                    // in both Expert and Technician.
                    PaneProtocol.Listed = Manager.CRRuntimeOK;
                    // The node toolbar shows only while none of the four specialised node toolbars
                    // (operating, flow duration, sensor range, temperature action) is visible, so
                    // two toolbars never share that space.
                    nodeToolStrip.Visible = !this.tsNodeOperating.Visible && !this.tsNodeFlowDuration.Visible && !this.tsNodeSensorRange.Visible && !this.tsNodeTempAction.Visible;

                    comResetActor1.Visible = comResetActor2.Visible = comResetActorRuntime1.Visible = bRestOperationTime.Visible = tssStatisticsClear.Visible = tsbStatisticsClear.Visible = true;
                    radioButtonRuntimeMain.Enabled = radioButtonRuntimeService.Enabled =
                    radioButtonSensorMain.Enabled = radioButtonSensorService.Enabled =
                    groupBoxActivation.Visible = groupBoxTimes2.Visible = true;
                    chMedienabgabe.Enabled = true;
                    _chSensor1Active.Enabled = _chSensorBus1And.Enabled =
                    _chSensor2Active.Enabled = _chSensor3Active.Enabled =
                    _chSensor4Active.Enabled = _chSensor5Active.Enabled =
                    _chSensor6Active.Enabled = _chSensor7Active.Enabled =
                    _chSensor8Active.Enabled = _chSensorBus8And.Enabled = true;
                    groupBoxSensor.Visible = groupBoxTempSensor.Visible = groupBoxTrigger.Visible = gbSensorsApActive.Visible = groupBox36.Visible = groupBox51.Visible = true;
                    groupBox20.Visible = false;
                    groupBox4.Visible = groupBox5.Visible = groupBox6.Visible = groupBox50.Visible = true;
                    groupBox95.Visible = false;
                    ndTempSensor2.Enabled = ndTempSensor1.Enabled = true;
                    gbPonFlushActor.Visible = gbFixFlushActor.Visible  = gbDynFlushActor.Visible = true;
                    tlpTDMode.Visible = true;
                    // The basic tab control is emptied and refilled, so its pages always appear in
                    // the fixed order Actors, Sensors, SBus, Counters, Messages, with Actors
                    // selected.
                    tabControlBasic.TabPages.Clear();
                    tabControlBasic.TabPages.Add(tabActors);
                    tabControlBasic.TabPages.Add(tabSensors);
                    tabControlBasic.TabPages.Add(tabSBus);
                    tabControlBasic.TabPages.Add(tabCounters);
                    tabControlBasic.TabPages.Add(tabMessages);
                    // SetChildIndex puts each page at its index again after the five Add calls, so
                    // the order holds even if Add places pages differently.
                    tabControlBasic.TabPages.SetChildIndex(tabActors, 0);
                    tabControlBasic.TabPages.SetChildIndex(tabSensors, 1);
                    tabControlBasic.TabPages.SetChildIndex(tabSBus, 2);
                    tabControlBasic.TabPages.SetChildIndex(tabCounters, 3);
                    tabControlBasic.TabPages.SetChildIndex(tabMessages, 4);
                    tabControlBasic.SelectedPage = tabActors;
                    gluIntern.Visible = pPeakLoadChannel.Visible = label73.Visible = true;
                    groupBox66.Visible = groupBox38.Visible = groupBox67.Visible = gbApmVorSensoren.Visible = groupBox79.Visible = true;
                    groupBox93.Visible = false;
                    label7.Visible= cbActorTest.Visible= buttonStartActorTest.Visible = true;
                    break;

                case A3kRunMode.Technician:
                    tsmiSendID.Visible = tsmiImportID.Visible  = tsmiFlashModules.Visible =
                    tssFlashModules.Visible = netMenu.Visible = eccMenu.Visible = menuTD.Visible = true;
                    PaneProtocol.Listed = Manager.CRRuntimeOK;
                    PaneNetwork.Listed = PaneControlCenter.Listed = PaneLiveInfo.Listed = true; PaneId.Listed  = false;
                    nodeToolStrip.Visible = !this.tsNodeOperating.Visible && !this.tsNodeFlowDuration.Visible && !this.tsNodeSensorRange.Visible && !this.tsNodeTempAction.Visible;

                    // Technician hides the statistics-clear and operating-time reset controls but
                    // keeps the actor reset buttons visible; Expert shows both groups and
                    // Personnel hides both.
                    tssStatisticsClear.Visible = tsbStatisticsClear.Visible =  bRestOperationTime.Visible = false;
                    comResetActor1.Visible = comResetActor2.Visible = comResetActorRuntime1.Visible = comResetActorRuntime1.Visible = true;
                    radioButtonRuntimeMain.Enabled = radioButtonRuntimeService.Enabled =
                    radioButtonSensorMain.Enabled = radioButtonSensorService.Enabled =
                    groupBoxActivation.Visible = groupBoxTimes2.Visible = false;
                    chMedienabgabe.Enabled = false;
                    _chSensor1Active.Enabled = _chSensorBus1And.Enabled =
                    _chSensor2Active.Enabled = _chSensor3Active.Enabled =
                    _chSensor4Active.Enabled = _chSensor5Active.Enabled =
                    _chSensor6Active.Enabled = _chSensor7Active.Enabled =
                    _chSensor8Active.Enabled = _chSensorBus8And.Enabled = false;
                    groupBoxSensor.Visible = groupBoxTempSensor.Visible = groupBoxTrigger.Visible = gbSensorsApActive.Visible = groupBox36.Visible = groupBox51.Visible = false;
                    groupBox20.Visible = true;
                    groupBox4.Visible = groupBox5.Visible = groupBox6.Visible = groupBox50.Visible = false;
                    groupBox95.Visible = true;
                    ndTempSensor2.Enabled = ndTempSensor1.Enabled = false;
                    gbPonFlushActor.Visible = gbFixFlushActor.Visible  = gbDynFlushActor.Visible = false;
                    tlpTDMode.Visible = false;
                    groupBox70.Visible = false;
                    // In Technician and Personnel the basic tab control is cleared and not
                    // refilled, so it shows no pages.
                    tabControlBasic.TabPages.Clear();
                    gluIntern.Visible = pPeakLoadChannel.Visible = label73.Visible = false;
                    groupBox66.Visible = groupBox38.Visible = groupBox67.Visible = gbApmVorSensoren.Visible = groupBox79.Visible = false;
                    groupBox93.Visible = true;
                    label7.Visible= cbActorTest.Visible= buttonStartActorTest.Visible = false;
                    break;

                case A3kRunMode.Personnel:
                    tsmiSendID.Visible = tsmiImportID.Visible = tsmiFlashModules.Visible =
                    tssFlashModules.Visible = netMenu.Visible = eccMenu.Visible = menuTD.Visible = false;
                    PaneNetwork.Listed = PaneControlCenter.Listed = PaneLiveInfo.Listed = PaneProtocol.Listed = PaneId.Listed  = false;
                    // Personnel hides the four specialised node toolbars as well as the node
                    // toolbar, where the other modes only derive the node toolbar from them.
                    nodeToolStrip.Visible = this.tsNodeOperating.Visible = this.tsNodeFlowDuration.Visible = this.tsNodeSensorRange.Visible = this.tsNodeTempAction.Visible = false;

                    comResetActor1.Visible = comResetActor2.Visible = comResetActorRuntime1.Visible = bRestOperationTime.Visible = tssStatisticsClear.Visible = tsbStatisticsClear.Visible = false;
                    radioButtonRuntimeMain.Enabled = radioButtonRuntimeService.Enabled =
                    radioButtonSensorMain.Enabled = radioButtonSensorService.Enabled =
                    groupBoxActivation.Visible = groupBoxTimes2.Visible = false;
                    chMedienabgabe.Enabled = false;
                    _chSensor1Active.Enabled = _chSensorBus1And.Enabled =
                    _chSensor2Active.Enabled = _chSensor3Active.Enabled =
                    _chSensor4Active.Enabled = _chSensor5Active.Enabled =
                    _chSensor6Active.Enabled = _chSensor7Active.Enabled =
                    _chSensor8Active.Enabled = _chSensorBus8And.Enabled = false;
                    groupBoxSensor.Visible = groupBoxTempSensor.Visible = groupBoxTrigger.Visible = gbSensorsApActive.Visible = groupBox36.Visible = groupBox51.Visible = false;
                    groupBox20.Visible = true;
                    groupBox4.Visible = groupBox5.Visible = groupBox6.Visible = groupBox50.Visible = false;
                    groupBox95.Visible = true;
                    ndTempSensor2.Enabled = ndTempSensor1.Enabled = false;
                    gbPonFlushActor.Visible = gbFixFlushActor.Visible  = gbDynFlushActor.Visible = false;
                    tlpTDMode.Visible = false;
                    groupBox70.Visible = false;
                    tabControlBasic.TabPages.Clear();
                    gluIntern.Visible = pPeakLoadChannel.Visible = label73.Visible = false;
                    groupBox66.Visible = groupBox38.Visible = groupBox67.Visible = gbApmVorSensoren.Visible = groupBox79.Visible = false;
                    groupBox93.Visible = true;
                    label7.Visible= cbActorTest.Visible= buttonStartActorTest.Visible = false;
                    break;

                case A3kRunMode.Guest:
                    break;
            }

            // In every mode, Guest included, the node tab control ends with only the summary page.
            nodeTab.TabPages.Clear();
            nodeTab.TabPages.Add(tabSummary);
        }


        /// <summary>
        /// Both checks must pass: the argument must be true and Network.Configuration.EasyButton
        /// must match. A value of 1 shows the on/off pair and 2 shows the condition set A/B pair.
        /// Any other value, or a false argument, hides all four buttons.
        /// </summary>
        private void SetEasyButton(bool EasyButtonVisible)
        {
            buttonEasyModeOn.Visible       = EasyButtonVisible && Network.Configuration.EasyButton == 1;
            buttonEasyModeOff.Visible      = EasyButtonVisible && Network.Configuration.EasyButton == 1;
            buttonEasyConditionSetA.Visible= EasyButtonVisible && Network.Configuration.EasyButton == 2;
            buttonEasyConditionSetB.Visible= EasyButtonVisible && Network.Configuration.EasyButton == 2;
        }
		#region Menu
        /// <summary>
        /// Reads the configuration of all nodes through ReadNodeConfigurations.
        /// </summary>
        private void menuReadAllNodes_Click(object sender, EventArgs e)
        {
            this.ReadNodeConfigurations();
        }

        /// <summary>
        /// Sends configuration to selected nodes in one of three ways. cSendActual sends each
        /// node's own current configuration. cSendMultiConfig applies the template held in
        /// MultiConfigWorkNode. The remaining choice copies the configuration of one node picked
        /// from cListIDs. Each way uses its own row filter, confirmation text and DlgProgress call.
        /// </summary>
        private void menuSendNoteConfig_Click(object sender, EventArgs e)
        {
            DlgSendCfg cfg = new DlgSendCfg();
            // The dialog opens at the mouse pointer position.
            cfg.Left = Cursor.Position.X;
            cfg.Top  = Cursor.Position.Y;

            // Each list entry is the IdNodes key, a space and the text from GetIDInfo; the
            // single-source lookup further down depends on this layout.
            foreach (String id in IdNodes.Keys)
            {
                Node workNode  = (Node) IdNodes[id];
                cfg.cListIDs.Items.Add(id + " " + this.GetIDInfo(workNode, false));
            }

            // The template options are enabled only when a template node exists in
            // MultiConfigWorkNode, which also guards the dereferences of it below.
            cfg.cSendMultiConfig.Enabled = cfg.cbSendMultiConfig.Enabled = cfg.cbSendAllFirmware.Enabled = this.MultiConfigWorkNode != null;
            if (cfg.ShowDialog() == DialogResult.Cancel) return;
            // Choosing the ID source without picking a list entry ends the command with no
            // message.
            if (cfg.cSendID.Checked && cfg.cListIDs.SelectedIndex < 0) return;

            // newID and newFW stay 0 and empty unless a template send is chosen with the matching
            // "all" box unchecked. For example, a template with ID 42 and the "all IDs" box
            // unchecked gives newID 42.
            int  newID   = (cfg.cSendMultiConfig.Checked && !cfg.cbSendMultiConfig.Checked) ? this.MultiConfigWorkNode.Channels.ID    : 0;
            string newFW = (cfg.cSendMultiConfig.Checked && !cfg.cbSendAllFirmware.Checked) ? this.MultiConfigWorkNode.Summary.FirmwareID : string.Empty;

            // A zero ID is shown as OFF, and other IDs are padded to five digits, so 42 becomes
            // "00042", which matches the FittingID format in the filter below.
            string strNewId = newID == 0    ? "ID-" + A3000.Manager.Properties.Texte.Filter + " = OFF" :
                                        "ID-" + A3000.Manager.Properties.Texte.Filter + " = " + newID.ToString("00000");
            string strNewFW = newFW == string.Empty ? "Firmware-" + A3000.Manager.Properties.Texte.Filter + " = OFF" :
                                            "Firmware-" + A3000.Manager.Properties.Texte.Filter + " = " + newFW;

            dlgSelectNodes selectNodesDlg = new dlgSelectNodes();

            if (cfg.cSendActual.Checked)
            {
                // The actual-configuration send lists only nodes whose type is not -1 and whose
                // configuration has already been read.
                selectNodesDlg.table.DefaultView.RowFilter = "NOT Type = -1 AND ConfigRead = 1";
            }
            else if (cfg.cSendMultiConfig.Checked)
            {
                string filter = string.Empty;
                // The template filter is built as optional clauses, each ending in " AND ",
                // followed by a fixed tail. With firmware "01.23", ID 42 and both boxes unchecked
                // it reads: Firmware = '01.23' AND FittingID = '00042' AND Type <= 9 AND Type >= 0
                // AND ConfigRead = 1.
                filter  = !cfg.cbSendAllFirmware.Checked ? "Firmware = '" + this.MultiConfigWorkNode.Summary.FirmwareID + "' AND " : string.Empty;
                filter += !cfg.cbSendMultiConfig.Checked ? "FittingID = '"  + this.MultiConfigWorkNode.Channels.ID.ToString("00000") + "' AND " : string.Empty;
                filter += "Type <= 9 AND Type >= 0 AND ConfigRead = 1";
                selectNodesDlg.table.DefaultView.RowFilter = filter;
            }
            else
            {
                // The single-source send lists node types 0 to 9 and does not require the
                // configuration to have been read.
                selectNodesDlg.table.DefaultView.RowFilter = "Type <= 9 AND Type >= 0";
            }

            DialogResult result = selectNodesDlg.ShowDialog(this); if (result == DialogResult.Cancel) return;
            // The confirmation text depends on the mode: the template shows the ID and firmware
            // filters, the actual send shows only the menu text, and the single-source send shows
            // the chosen list entry.
            if (cfg.cSendMultiConfig.Checked)
                result = MessageBox.Show(this, A3000.Manager.Properties.Texte.ChangeTemplate_n
                    + "\n\n>> " +  strNewId + "\n>> " +  strNewFW
                    + "\n\n" + A3000.Manager.Properties.Texte.AreYouSure,
                    this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            else if (cfg.cSendActual.Checked)
                result = MessageBox.Show(this, ((ToolStripMenuItem)sender).Text
                    + "\n\n" + A3000.Manager.Properties.Texte.AreYouSure,
                    this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            else
                result = MessageBox.Show(this, ((ToolStripMenuItem)sender).Text
                    + "\n\n>> " + cfg.cListIDs.SelectedItem.ToString()
                    + "\n\n" + A3000.Manager.Properties.Texte.AreYouSure,
                    this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            if(result == DialogResult.No) return;

            if (cfg.cSendActual.Checked || cfg.cSendMultiConfig.Checked)
            {
                foreach (Node n in selectNodesDlg.SelectedNodes)
                {
                    if (cfg.cSendMultiConfig.Checked)
                    {
                        // For a template send each target first gets the template values through
                        // SetGroupValue. For both multi-node modes, Basic.Modified is then set
                        // from IdModified, before the progress job sends anything.
                        SetGroupValue(n);
                    }

                    n.Basic.Modified = IdModified(n);
                }

                // A null source node tells the job to send each node's own data.
                DlgProgress.ShowDialog(DlgProgress.Jobs.MultipleSendConfig, selectNodesDlg.SelectedNodes, (Node)null);
            }
            else
            {
                // The first five characters of the chosen entry are used as the IdNodes key, so
                // this lookup works only for five-character keys.
                Node send = (Node) IdNodes[cfg.cListIDs.SelectedItem.ToString().Substring(0,5)];
                DlgProgress.ShowDialog(DlgProgress.Jobs.MultipleSendConfig, selectNodesDlg.SelectedNodes, send);
            }

            if (this.SelectedNode != null )
            {
                // The view is refreshed after an actual-configuration send, or when the selected
                // node uses the DemoHandler.
                if (cfg.cSendActual.Checked || this.SelectedNode.ECC.Handler is DemoHandler) Display();
            }
        }

        /// <summary>
        /// Copies the chosen .node files into IDFileDirectory, replacing files with the same name,
        /// and then reloads all IDs with ReadIDs.
        /// </summary>
        private void tsmiImportID_Click(object sender, EventArgs e)
        {
            OpenFileDialog openIdDialog = new OpenFileDialog();
            openIdDialog.Title          = tsmiImportID.Text;
            openIdDialog.InitialDirectory = WorkDirectory;
            openIdDialog.Filter         = "ID files (*.node)|*.node";
            openIdDialog.Multiselect    = true;
            openIdDialog.Title          = tsmiImportID.Text;

            if (openIdDialog.ShowDialog() == DialogResult.OK)
            {
                // WorkDirectory takes the folder of the first chosen file.
                FileInfo workDirectoryInfo = new FileInfo(openIdDialog.FileName);
                WorkDirectory = workDirectoryInfo.DirectoryName;
                foreach (string idPath in openIdDialog.FileNames)
                {
                    // A failed copy shows a message for that file and the loop goes on, so the
                    // other files are still imported and ReadIDs still runs.
                    try
                    {
                        FileInfo iD = new FileInfo(idPath);
                        iD.CopyTo(IDFileDirectory + "\\" + iD.Name, true);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Cannot load the ID: " + idPath.Substring(idPath.LastIndexOf('\\')) + ". You may not have permission to read the file, or it may be corrupt.\n\nReported error: " + ex.Message);
                    }
                }

                ReadIDs();
            }
		}

        private void readStatisticMenuItem_Click(object sender, EventArgs e)
        {
            // Starts the statistics read through EccStatistic with fixed arguments.
            this.EccStatistic(null, -1, null, true);
        }

        private void viewGraphicToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The statistics program is looked up in AppDirectory by a fixed file name. If it is
            // missing, the command does nothing and shows no message.
            FileInfo fiGraphic = new FileInfo(AppDirectory + @"\Statisticsoftware AQUA 3000 open.exe");
            if (fiGraphic.Exists)
            {
                Process Statistic = new Process();
                Statistic.StartInfo.FileName = fiGraphic.FullName;
                Statistic.Start();
            }
        }

        /// <summary>
        /// Flashes an .S19 firmware file into the selected nodes. netTree.SelectedNode must not be
        /// null, because its name is read before any dialog opens. A name starting with "S" selects
        /// the sensor-bus flash job; any other name selects the multiple-node flash job.
        /// </summary>
        private void tsmiFlashModules_Click(object sender, EventArgs e)
        {
            bool     SensorBus = netTree.SelectedNode.Name.StartsWith("S");
            uint    SensorBusId = 0;
            DlgProgress.Jobs job = new DlgProgress.Jobs();

            OpenFileDialog openFlashDialog = new OpenFileDialog();
            openFlashDialog.Title = tsmiFlashModules.Text;
            openFlashDialog.Filter = "A3000 Firmware (*.S19)|*.S19";
            openFlashDialog.InitialDirectory = WorkDirectory;

            if (openFlashDialog.ShowDialog() == DialogResult.OK)
            {
                FileInfo workDirectoryInfo = new FileInfo(openFlashDialog.FileName);
                WorkDirectory = workDirectoryInfo.DirectoryName;

                dlgSelectNodes selectNodesDlg = new dlgSelectNodes();
                // Unlike the configuration send, flashing also lists nodes of type -1.
                selectNodesDlg.table.DefaultView.RowFilter = "Type <= 9 AND Type >= -1";

                if (selectNodesDlg.ShowDialog(this) == DialogResult.Cancel) return;

                if (SensorBus)
                {
                    job = DlgProgress.Jobs.FlashSensorBus;
                    // Everything after the first two characters of the node name is parsed as
                    // hexadecimal, so a name such as "S:1A" gives 26. Non-hex text throws here.
                    SensorBusId     = Convert.ToUInt32(netTree.SelectedNode.Name.Substring(2), 16);                 // Net ID (SensorBus)
                    int     image    = netTree.SelectedNode.ImageIndex;
                }
                else
                {
                    job = DlgProgress.Jobs.MultipleFlashLoad;
                }

                DialogResult result = MessageBox.Show(this, ((ToolStripMenuItem)sender).Text + "\n\n>> " + workDirectoryInfo.Name + "\n\n" + A3000.Manager.Properties.Texte.AreYouSure, this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.No) return;

                if (Network.HandlerMode == HandlerMode.DEMO)
                {
                    try
                    {
                        // In demo mode nothing is sent. The five characters before the last four
                        // of the file name become the firmware ID: for "X12.34.S19" that is
                        // "12.34", and with the dots removed it becomes 1234. A file name under
                        // nine characters, or text that is not numeric, throws, and the exception
                        // is only written to the console.
                        string firmwarename = workDirectoryInfo.Name.Substring(workDirectoryInfo.Name.Length - 9, 5);

                        foreach (Node pNode in selectNodesDlg.SelectedNodes)
                        {
                            pNode.Summary.FirmwareID = firmwarename;
                            pNode.Summary.FirmwareIDui = Convert.ToUInt32(pNode.Summary.FirmwareID.Replace(".", string.Empty));
                        }
                        this.Display();
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }
                }
                else
                {
                    // The real flash runs as a DlgProgress job that gets the selected nodes and
                    // the firmware path.
                    DlgProgress.ShowDialog(job, selectNodesDlg.SelectedNodes, openFlashDialog.FileName);

                    // A follow-up read runs only if the selected node needs an overview and no
                    // progress dialog instance is still open. Nodes with a group above 9 get a
                    // full configuration read, and the others get an overview read.
                    if (this.SelectedNode != null && this.SelectedNode.GetOverview && DlgProgress.Instance == null )
                    {
                        DlgProgress.Jobs pJobs;
                        if (this.SelectedNode.Group > 9) pJobs = DlgProgress.Jobs.GetConfiguration; else pJobs = DlgProgress.Jobs.GetOverview;

                        // TriedReadConfig is set before the read job starts, and the "*" in the
                        // message text is replaced with the node's control name.
                        this.SelectedNode.TriedReadConfig = true;
                        DlgProgress.ShowDialog(pJobs, A3000.Manager.Properties.Texte.MsgReadCfg.Replace("*", ((Control)this.SelectedNode).Name), this.SelectedNode);
                    }
                }
            }
        }

        /// <summary>
        /// Shows or hides the monitor panel, its splitter, the conversion and network-reset items
        /// and both dump items together, following the Checked state of tsmiMonitor.
        /// </summary>
        private void menuMonitor_CheckedChanged(object sender, EventArgs e)
        {
            if (tsmiMonitor.Checked)
            {
                monitorPanel.Visible = monitorSplitter.Visible = true;
                tsmiSnrConvert.Visible = netReset.Visible = true;
                DumpBasic.Visible = Dump.Visible = true;
            }
            else
            {
                monitorPanel.Visible = monitorSplitter.Visible = false;
                tsmiSnrConvert.Visible = netReset.Visible = false;
                DumpBasic.Visible = Dump.Visible = false;
            }
        }

        private void menuTerminal_Activate(object sender, EventArgs e)
        {
        }

        private void menuSnrConvert_Click(object sender, EventArgs e)
        {
            // The help dialog opens without blocking the main window, so each click opens a new
            // instance.
            DlgHelp dlgHelp = new DlgHelp();
            dlgHelp.Show();
        }
		#endregion menu/toolbars
	}
}
