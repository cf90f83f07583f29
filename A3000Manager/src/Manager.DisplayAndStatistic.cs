/*
 * Switches the main form between three views (the isle overview, the node list of one isle, and
 * one node's detail) and collects, saves and shows statistics. Display picks the view from
 * SelectedIsle and SelectedNode. Two timers drive the statistics: timerStatistic asks one node per
 * tick to transfer its statistic, using PollCycle to track which nodes are done, and timerLiveInfo
 * appends rows to the LiveInfo table and writes it to a daily "net" XML file. The ECC path fills
 * the ECCInfo table, writes an "ecc" XML file and starts an external statistics program from
 * AppDirectory. LiveInfo must always hold at least one row, because timerLiveInfo reads the Date
 * of its last row.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using System.Data;
using System.Linq;

using TD.SandDock;
using TD.Eyefinder;

using CrystalDecisions.Windows.Forms;

namespace A3000.Manager
{
    public partial class Manager : Form, IA3000Host
    {
        #region Display()

        /// <summary>
        /// Chooses the view by selection: neither an isle nor a node gives the isle overview, an
        /// isle without a node gives its node list, and a selected node gives the node detail
        /// ending in DisplayNode. DisplayNode is called even when idMenu is visible and the toolbar
        /// setup is skipped.
        /// </summary>
        private void Display()
        {
            // Only hubs not yet on netPanel are added, so repeated calls do not add the same hub
            // twice.
            if (SelectedIsle == null && SelectedNode == null)
            {
                SetEasyButton(true);
                foreach (Hub isle in Network.Isles)
                {
                    if (!netPanel.Controls.Contains(isle))
                    {
                        // Hub.PaintHub is accessed through the type, so painting is switched off
                        // for every hub while one is added and layout is suspended. Both are
                        // restored right after.
                        netPanel.SuspendLayout();
                        Hub.PaintHub = false;
                        netPanel.Controls.Add(isle);
                        Hub.PaintHub = true;
                        netPanel.ResumeLayout();
                    }
                }
                // The overview returns without calling DisplayNode.
                return;
            }

            if (SelectedNode == null)
            {
                string str = String.Empty;
                // The easy button is disabled only while the function-module group is selected.
                SetEasyButton(SelectedGroup != (int)NodeGroup.GruppeFM);

                // Title suffix: the FM group gets its special text, a positive group gets its
                // description, and any other value (for example -1) gets nothing.
                if (SelectedGroup == (int)NodeGroup.GruppeFM)
                    str = " - " + Properties.Texte.FmSpecial;
                else
                    str = (SelectedGroup > 0) ? " - " + GroupDesc(SelectedGroup) : String.Empty;

                // Builds a title such as "<ViewNodes> - <isle name> - <group>", and appends the
                // isle's Info in parentheses when it is not empty.
                MainFrame.Text = Properties.Texte.ViewNodes + " - " + SelectedIsle.Name + str;
                if (SelectedIsle.Info != String.Empty)
                    MainFrame.Text += " (" + SelectedIsle.Info + ")";

                // ECC configuration is offered only for isles that have an IP.
                eccConfigure.Visible = (SelectedIsle.IP != null);
                // The panel is hidden while node controls are added and shown again afterwards, so
                // it is not redrawn after every add.
                netPanel.Visible = false;
                foreach (Node node in Network.GetNodeListName(SelectedIsle, true))
                {
                    // A node is added only if FAR.Show is set and its group matches. -1 selects
                    // all groups, an equal group matches, and groups 10 to 14 match when the FM
                    // group is selected, so a node in group 12 appears under FM.
                    if (node.FAR.Show)
                        if ((SelectedGroup == -1) || (node.Group == SelectedGroup) || (node.Group > 9 && node.Group < 15 && SelectedGroup == (int)NodeGroup.GruppeFM))
                            netPanel.Controls.Add(node);
                }
                netPanel.Visible = true;
                return;
            }

            // While idMenu is visible, the title and toolbar setup are skipped.
            if (!idMenu.Visible)
            {
                // Groups 10 to 14 are titled as function modules and all others as fittings.
                MainFrame.Text = ((SelectedNode.Group >= 10 && SelectedNode.Group <= 14) ? Properties.Texte.FunctionModule : Properties.Texte.ViewFitting) + " - " + SelectedNode.Name;

                SetEasyButton(SelectedNode.Group < 10);

                // Node tools are usable only if the tree selection's name does not start with "S"
                // and the node is alive or is the one being multi-configured. This reads
                // netTree.SelectedNode, so a tree selection must exist.
                bool enabled = !netTree.SelectedNode.Name.StartsWith("S") && (SelectedNode.Alive || SelectedNode.Serial == MultiConfigSerial);

                // The configuration drop-down button is left out so it keeps its state whatever
                // "enabled" is.
                foreach (ToolStripItem tsb in nodeToolStrip.Items)
                    if (tsb.Name != tsddbConfiguration.Name)
                        tsb.Enabled = enabled;

                // Global tscbMasters need to be available when no Node is selected
                foreach (ToolStripItem tsb in tsNodeOperating.Items)
                    if (tsb.Name != tsddbOperating.Name)
                        tsb.Enabled = enabled;
                // Besides the drop-down, the master channel combo is excluded. The same pattern
                // follows for the sensor-range strip.
                foreach (ToolStripItem tsb in tsNodeFlowDuration.Items)
                    if (tsb.Name != tsddbFlowDuration.Name && tsb.Name != tscbMasterFlowDurationChannel.Name)
                        tsb.Enabled = enabled;
                foreach (ToolStripItem tsb in tsNodeSensorRange.Items)
                        if (tsb.Name != tsddbSensorRange.Name && tsb.Name != tscbMasterSensorRangeChannel.Name)
                            tsb.Enabled = enabled;
                foreach (ToolStripItem tsb in tsNodeTempAction.Items)
                    if (tsb.Name != tsddbTempAction.Name)
                        tsb.Enabled = enabled;

                // A node without a group hides the four function toolstrips and shows only
                // nodeToolStrip. Nothing in this block makes them visible again.
                if (SelectedNode.Group == Node.cADDRESS_NO_GROUP)
                {
                    tsNodeOperating.Visible = 
                    tsNodeFlowDuration.Visible = 
                    tsNodeSensorRange.Visible =
                    tsNodeTempAction.Visible = false;

                    nodeToolStrip.Visible = true;
                }

                // Configuration buttons need a group, a configuration that has already been read
                // (ConfigRead not MinValue) and a live node.
                toolStripButton8.Enabled     =
                toolStripButton2.Enabled     =
                toolStripButton10.Enabled    =
                nodeTbConfigure.Enabled      = SelectedNode.Group != Node.cADDRESS_NO_GROUP && SelectedNode.ConfigRead != DateTime.MinValue && SelectedNode.Alive;

                // Reload and rename need a group, and the node must be alive or be the
                // multi-configuration serial.
                nodeTbReload.Enabled =
                nodeTbReload.Enabled =
                nodeTbRename.Enabled = SelectedNode.Group != Node.cADDRESS_NO_GROUP && (SelectedNode.Alive || SelectedNode.Serial == MultiConfigSerial);
                // ID creation and multi-config are shown only for groups below 10 whose
                // configuration was read.
                nodeTbCreateId.Visible = toolStripSeparator12.Visible = nodeTbMultiConfig.Visible = (SelectedNode.Group < 10 && SelectedNode.ConfigRead > DateTime.MinValue);

                //Statistik-Reihe
                tsStatistics.Enabled =
                comResetActor1.Enabled =
                comResetActor2.Enabled =
                comResetActorRuntime1.Enabled =
                comResetActorRuntime2.Enabled =
                bRestOperationTime.Enabled = 
                bGetMediaCounter.Enabled =
                bSetMediaCounter.Enabled =
                buttonStartChannelTest.Enabled =
                buttonStartActorTest.Enabled =
                cbTrigger1.Enabled =
                cbTrigger2.Enabled = SelectedNode.Alive;


                // The node control is moved into nodeContainer only when it is not already there.
                // The container is cleared first so a single node shows, placed at 0,0.
                Panel panel = nodeContainer;
                if (SelectedNode.Parent != panel)
                {
                    nodeContainer.Controls.Clear();
                    SelectedNode.Parent = panel;
                    SelectedNode.Top = SelectedNode.Left = 0;
                }
            }
            // Runs for every selected node, whether or not the toolbar block above ran.
            DisplayNode();
        }
        #endregion

        #region Statistic
        /// <summary>
        /// Starts at most one statistic transfer per tick. The first alive node in groups below 10,
        /// 13 or 14 whose Statistic.PollCycle differs from PollCycle is transferred, marked with
        /// the current cycle, and the loop breaks. When no node is left, PollCycle increments and
        /// the next round starts. With three eligible nodes, ticks one to three transfer and tick
        /// four increments.
        /// </summary>
        private void timerStatistic_Tick(object sender, EventArgs e)
        {
            bool checkStatistic = false;
            bool transfered = false;

            foreach (Node node in Network.Nodes.Values)
            {
                // If every node is in group 12, or there are no nodes, PollCycle never advances.
                // An increment only happens after the loop ran without a break, so every node was
                // checked by then.
                checkStatistic = checkStatistic || node.Group != 12;
                if (node.Alive)
                {
                    if ((node.Group < 10 || node.Group == 13 || node.Group == 14) && node.Statistic.PollCycle != PollCycle)
                    {
                        transfered = true;
                        node.TransferData(Node.TransferParts.Statistic);
                        node.Statistic.PollCycle = PollCycle;

                        break;
                    }
                }
            }

            if (checkStatistic && !transfered)
                PollCycle++;
        }

        /// <summary>
        /// At a day change the table is saved and cleared. Otherwise it is saved once an hour has
        /// passed since StatisticSaved. Reading the last row needs the placeholder row that
        /// LoadStatistic and NetStatisticSave keep in the table.
        /// </summary>
        private void timerLiveInfo_Tick(object sender, EventArgs e)
        {
            if (((DateTime)LiveInfoSet.Tables["LiveInfo"].Rows[LiveInfoSet.Tables["LiveInfo"].Rows.Count - 1]["Date"]).Day != DateTime.Now.Day)
                NetStatisticSave(true);
            else if (StatisticSaved.AddMinutes(60) < DateTime.Now)
                NetStatisticSave(false);

            foreach (Node node in Network.Nodes.Values)
            {
                // Only nodes whose statistic was read and that have been through at least one poll
                // cycle are logged.
                if (node.Statistic.ReadTime > DateTime.MinValue && node.Statistic.PollCycle > 0)
                {
                    // A row is logged when TdPhase is 5 or StatisticInterval minutes have passed
                    // since PollTime. PollTime is then reset to now, which restarts the interval.
                    if (node.Live.TdPhase == 5 || node.Statistic.PollTime.AddMinutes(StatisticInterval) < DateTime.Now)
                    {
                        DataRow liveData = LiveInfoSet.Tables["LiveInfo"].NewRow();
                        liveData["Date"] = DateTime.Now;
                        liveData["EMSerial"] = node.Serial;
                        liveData["EMName"] = node.Name;
                        liveData["EMGroup"] = node.Group;
                        liveData["ECCAddress"] = node.ECC.Address;
                        liveData["ECCName"] = node.ECC.Name;
                        liveData["OperationMode"] = node.Live.OperationMode;
                        liveData["SupplyVoltage"] = (float)node.Live.SupplyVoltage;
                        // Rounded to one decimal and floored at -25, so -30.46 becomes -30.5 and
                        // then -25, and 21.46 becomes 21.5.
                        liveData["Temperature1"] = (float)Math.Max( Math.Round(node.Live.Temperature1, 1), -25 );
                        liveData["Temperature2"] = (float)Math.Max(Math.Round(node.Live.Temperature2, 1), -25);
                        liveData["TdPhase"] = node.Live.TdPhase;
                        liveData["ActorCounter1"] = node.Statistic.ActorCounter1;
                        liveData["ActorCounter2"] = node.Statistic.ActorCounter2;
                        liveData["LastDynFlashHours"] = node.Statistic.LastDynFlashHours;
                        liveData["LastFixedFlashHours"] = node.Statistic.LastFixedFlashHours;
                        liveData["LastTdHours"] = node.Statistic.LastTdHours;
                        // Stored as the text "yes" or "no" here, while ECCInfo stores the bool
                        // itself.
                        liveData["LastTdSuccess"] = node.Statistic.LastTdSuccess ? "yes" : "no";
                        LiveInfoSet.Tables["LiveInfo"].Rows.Add(liveData);

                        (node.Statistic.PollTime) = DateTime.Now;
                    }
                }
            }
        }

        /// <summary>
        /// Group 0 and the no-group address return early, even when a node is given. The list is
        /// the single node, or GetNodeList for an isle or for group -1. Anything else, or an empty
        /// list, does nothing. The result of EccStatisticRead is not checked, so saving and showing
        /// follow even when the dialog does not return OK.
        /// </summary>
        public void EccStatistic(Hub isle, int group, Node node, bool read)
        {
            if (group == 0)
                return;

            if (group == Node.cADDRESS_NO_GROUP)
                return;

            List<Node> nodes;

            if (node != null)
            {
                // Read only one Node
                nodes = new List<Node>();
                nodes.Add(node);
            }
            else if (isle != null || group == -1)
            {
                // Read with Isle or Group
                nodes = new List<Node>(Network.GetNodeList(isle, group, 0, false, true, false));
            }
            else
                return;
 

            if (nodes.Count == 0)
                return;

            if (read)
                EccStatisticRead(nodes);

            string eccfile = EccStatisticSave(nodes);
            EccStatisticShow(eccfile);
        }

        public bool EccStatisticRead(List<Node> nodes)
        {
            // Returns true only when the progress dialog ends with OK.
            return DlgProgress.ShowDialog(DlgProgress.Jobs.MultipleReadStatistic, nodes,"") == DialogResult.OK;
        }


        /// <summary>
        /// Clears ECCInfo and writes 120 rows per node. The first is a summary with counters and
        /// index 0 of each temperature history, and rows 1 to 119 carry the rest of TdTemp. Temp1
        /// and Temp2 supply values only up to index 95, and -1000 fills rows 96 to 119. Returns the
        /// full path, or an empty string if an exception occurs before the name is built.
        /// </summary>
        public string EccStatisticSave(List<Node> nodes)
        {
            string FileName = string.Empty;
            DataTable eccTable = LiveInfoSet.Tables["ECCInfo"];

            try
            {
                eccTable.Clear();

                foreach (Node node in nodes)
                {
                    DataRow liveData = eccTable.NewRow();
                    // rowCounter restarts for each node, so Nr runs 0 to 119 inside every node's
                    // block. Two nodes give two such runs.
                    int rowCounter = 0;

                    liveData["Nr"] = rowCounter++;
                    liveData["Date"] = DateTime.Now;
                    liveData["EMSerial"] = node.Serial;
                    liveData["EMName"] = node.Name;
                    liveData["ECCAddress"] = node.ECC.Address;
                    liveData["ECCName"] = node.ECC.Name;
                    liveData["TemperatureTD"] = node.Statistic.TdTemp[0];
                    liveData["Temperature1"] = node.Statistic.Temp1[0];
                    liveData["Temperature2"] = node.Statistic.Temp2[0];
                    liveData["ActorCounter1"] = node.Statistic.ActorCounter1;
                    liveData["ActorCounter2"] = node.Statistic.ActorCounter2;
                    liveData["ActorRuntime1"] = node.Statistic.ActorRuntime1;
                    liveData["ActorRuntime2"] = node.Statistic.ActorRuntime2;
                    liveData["ActionCounter1"] = node.Statistic.ActionCounter1;
                    liveData["ActionCounter2"] = node.Statistic.ActionCounter2;
                    // Takes the smaller of the two flash-hour values, so 12 and 30 give 12.
                    liveData["LastFlashHours"] = node.Statistic.LastDynFlashHours < node.Statistic.LastFixedFlashHours
                                                 ? node.Statistic.LastDynFlashHours : node.Statistic.LastFixedFlashHours;
                    liveData["LastTdHours"] = node.Statistic.LastTdHours;
                    liveData["LastTdSuccess"] = node.Statistic.LastTdSuccess;
                    liveData["LastAlarmHours"] = node.Statistic.LastAlarmHours;
                    liveData["OperationTime"] = node.Statistic.OperationTime;
                                                            
                    eccTable.Rows.Add(liveData);

                    for (int r = 1; r < 120; r++)
                    {
                        liveData = eccTable.NewRow();
                        liveData["Nr"] = rowCounter++;
                        liveData["EMSerial"] = node.Serial;
                        liveData["TemperatureTD"] = node.Statistic.TdTemp[r];
                        if (r < 96)
                        {
                            liveData["Temperature1"] = node.Statistic.Temp1[r];
                            liveData["Temperature2"] = node.Statistic.Temp2[r];
                        }
                        else
                        {
                            liveData["Temperature1"] = -1000;
                            liveData["Temperature2"] = -1000;
                        }

                        eccTable.Rows.Add(liveData);
                    }
                }

                if (!Directory.Exists(StatisticDirectory))
                    Directory.CreateDirectory(StatisticDirectory);

                // The name is "ecc" plus a four-digit year, two-digit month and two-digit day, so
                // a second run on the same day overwrites the file.
                FileName = "ecc"
                           + DateTime.Now.Year.ToString("0000")
                           + DateTime.Now.Month.ToString("00")
                           + DateTime.Now.Day.ToString("00")
                           + ".xml";

                // The schema is written with the data so a reader recovers the column types.
                LiveInfoSet.Tables["ECCInfo"].WriteXml(StatisticDirectory + "\\" + FileName, XmlWriteMode.WriteSchema);

                LastEccDBName = FileName;
            }
            catch (Exception ex)
            {
                // Errors only go to the console, and the caller receives whatever FileName holds.
                Console.WriteLine("GenerateECCStatisticData-Error : " + ex.Message);
            }

            return (FileName == String.Empty) ? FileName : StatisticDirectory + "\\" + FileName;
        }


        /// <summary>
        /// Starts the external statistics program with the quoted file path, only when both the
        /// program and the file exist.
        /// </summary>
        public void EccStatisticShow(string eccfile)
        {
            FileInfo appFileInfo = new FileInfo(AppDirectory + "\\" + "Statisticsoftware AQUA 3000 open.exe");
            FileInfo eccFileInfo = new FileInfo(eccfile);

            if (appFileInfo.Exists && eccFileInfo.Exists)
            {
                Process p = new Process();
                p.StartInfo.FileName = appFileInfo.FullName;
                p.StartInfo.Arguments = "\"" + eccFileInfo.FullName + "\"";
                p.Start();
            }
        }


        /// <summary>
        /// Saves LiveInfo without clearing it, then opens today's net file filtered by the node's
        /// ECC address and name, or by the isle's address.
        /// </summary>
        public void NetStatistic(Hub isle, int group, Node node, bool read)
        {
            string number = string.Empty;
            string info = string.Empty;
            string name = string.Empty;
            
            NetStatisticSave(false);
            if (node != null)
            {
                number = node.Serial;
                name = node.Name;
                info = node.ECC.Address;
            }
            else if (isle != null)
            {
                info = isle.Address;
            }
            NetStatisticShow(info, name);
        }


        /// <summary>
        /// Does nothing while LiveInfo is empty. The file name comes from the last row's Date, not
        /// today, so at a day change the data lands in the previous day's file.
        /// </summary>
        public void NetStatisticSave(bool ClearStatistic)
        {
            if (LiveInfoSet.Tables["LiveInfo"].Rows.Count > 0)
            {
                DateTime LastDate = (DateTime)LiveInfoSet.Tables["LiveInfo"].Rows[LiveInfoSet.Tables["LiveInfo"].Rows.Count - 1]["Date"];

                if (!Directory.Exists(StatisticDirectory))
                    Directory.CreateDirectory(StatisticDirectory);

                string FileName = "net" + LastDate.Year.ToString("0000")
                                        + LastDate.Month.ToString("00")
                                        + LastDate.Day.ToString("00")
                                        + ".xml";

                LiveInfoSet.Tables["LiveInfo"].WriteXml(StatisticDirectory + "\\" + FileName, XmlWriteMode.WriteSchema);

                LastNetDBName = FileName;

                // After clearing, a placeholder row holding only Date is added. Its empty ECCName
                // keeps it out of the tree queries.
                if (ClearStatistic)
                {
                    LiveInfoSet.Tables["LiveInfo"].Clear();
                    // In anyway one entry must be done - otherwise timerLiveInfo can't read the date of the last entry
                    // Set default
                    DataRow liveData = LiveInfoSet.Tables["LiveInfo"].NewRow();
                    liveData["Date"] = DateTime.Now;
                    LiveInfoSet.Tables["LiveInfo"].Rows.Add(liveData);
                }
                // Resets the hourly save check in timerLiveInfo.
                StatisticSaved = DateTime.Now;
            }
        }


        /// <summary>
        /// Opens only today's net file, and only when database logging is on and both the file and
        /// the program exist. The arguments are the file, then the isle, then the node. When a node
        /// name is given all three are passed, even if the isle is empty.
        /// </summary>
        public void NetStatisticShow(string isle, string node)
        {
            FileInfo appFileInfo = new FileInfo(AppDirectory + "\\" + "Statisticsoftware AQUA 3000 open.exe");
            FileInfo netFileInfo = new FileInfo(StatisticDirectory + "\\" + "net"
                                               + DateTime.Now.Year.ToString("0000")
                                               + DateTime.Now.Month.ToString("00")
                                               + DateTime.Now.Day.ToString("00")
                                               + ".xml");
            if (Network.Configuration.DBLogState && netFileInfo.Exists && appFileInfo.Exists)
            {
                Process p = new Process();

                p.StartInfo.FileName = appFileInfo.FullName;
                if (node != String.Empty)
                    p.StartInfo.Arguments = "\"" + netFileInfo.FullName + "\" \"" + isle + "\" \"" + node + "\"";
                else if (isle != String.Empty)
                    p.StartInfo.Arguments = "\"" + netFileInfo.FullName + "\" \"" + isle + "\"";
                else
                    p.StartInfo.Arguments = "\"" + netFileInfo.FullName + "\"";

                p.Start();
            }
        }

        /// <summary>
        /// Rebuilds DBTree with a root copied from netTree's first node and one "C" child per
        /// distinct ECCName. Sorting by name puts equal names next to each other, so comparing with
        /// the previous name is enough to skip duplicates. Rows with an empty ECCName are filtered
        /// out.
        /// </summary>
        private void GetNETTree(DataTable NETTable)
        {
            DBTree.Nodes.Clear();
            DBTree.Nodes.Add(netTree.Nodes[0].Name, netTree.Nodes[0].Text);
            TreeNode parentNode = DBTree.Nodes[0];

            string criteria = String.Empty;
            string orderby = String.Empty;

            string oldData = String.Empty;

            criteria = "Date > '1/1/00' AND ECCName <> ''";
            orderby = "ECCName ASC";
            DataRow[] foundRows = NETTable.Select(criteria, orderby);

            foreach (DataRow liveData in foundRows)
            {
                if (liveData["ECCName"].ToString() != oldData)
                {
                    oldData = liveData["ECCName"].ToString();
                    parentNode.Nodes.Add("C", liveData["ECCName"].ToString());
                }
            }
            if (DBTree.Nodes.Count > 0)
                DBTree.Nodes[0].Expand();
        }
        /// <summary>
        /// Same tree building as GetNETTree, applied to the ECC table.
        /// </summary>
        private void GetECCTree(DataTable ECCTable)
        {
            DBTree.Nodes.Clear();
            DBTree.Nodes.Add(netTree.Nodes[0].Name, netTree.Nodes[0].Text);
            TreeNode parentNode = DBTree.Nodes[0];

            string criteria = String.Empty;
            string orderby = String.Empty;

            string oldData = String.Empty;

            criteria = "Date > '1/1/00' AND ECCName <> ''";
            orderby = "ECCName ASC";
            DataRow[] foundRows = ECCTable.Select(criteria, orderby);

            foreach (DataRow liveData in foundRows)
            {
                if (liveData["ECCName"].ToString() != oldData)
                {
                    oldData = liveData["ECCName"].ToString();
                    parentNode.Nodes.Add("C", liveData["ECCName"].ToString());
                }
            }
            if (DBTree.Nodes.Count > 0)
                DBTree.Nodes[0].Expand();
        }


        /// <summary>
        /// Clears LiveInfo and reloads today's net file into the DataSet if it exists. A
        /// placeholder row dated now is always appended, so timerLiveInfo has a date to read.
        /// Returns whether the file was found.
        /// </summary>
        private bool LoadStatistic()
        {
            bool result = false;
            LiveInfoSet.Tables["LiveInfo"].Clear();
            string FileName = "net" + DateTime.Now.Year.ToString("0000")
                                         + DateTime.Now.Month.ToString("00")
                                         + DateTime.Now.Day.ToString("00")
                                         + ".xml";
            if (File.Exists(StatisticDirectory + "\\" + FileName))
            {
                LiveInfoSet.ReadXml(StatisticDirectory + "\\" + FileName);
                result = true;
                LastNetDBName = FileName;
            }

            dgvTables.DataMember = "LiveInfo";
            DataRow liveData = LiveInfoSet.Tables["LiveInfo"].NewRow();
            liveData["Date"] = DateTime.Now;
            LiveInfoSet.Tables["LiveInfo"].Rows.Add(liveData);
            StatisticSaved = DateTime.Now;

            return result;
        }


        /// <summary>
        /// With logging on, it can first read statistics from all nodes. A non-OK result returns
        /// before the timers, indicator and log entry are changed. With logging off, LiveInfo is
        /// saved without clearing. The timers and the running indicator then follow DBLogState, and
        /// a start or stop event is logged.
        /// </summary>
        private void LogStatisticChanged(bool reading)
        {
            if (Network.Configuration.DBLogState)
            {
                if (reading && MessageBox.Show(this, Properties.Texte.ReadStatistic, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // The node dictionary's values are copied into a list because EccStatisticRead
                    // takes a List.
                    Node[] nodeArray = new Node[Network.Nodes.Count];
                    Network.Nodes.Values.CopyTo(nodeArray, 0);
                    List<Node> nodes = new List<Node>(nodeArray);
                    if (!EccStatisticRead(nodes))
                        return;
                }
                LoadStatistic();
            }
            else
                NetStatisticSave(false);

            timerStatistic.Enabled = timerLiveInfo.Enabled = pStatisticsRun.Visible = Network.Configuration.DBLogState;

            LogEvent.Add(CurrentVersion, CurrentSoftware, "LMNr", "Statistics", (timerStatistic.Enabled) ? "Start logging" : "Stop logging");
        }
        #endregion
    }
}
