/*
 * Turns actions on the network tree of the main form into work on the network model: the read,
 * statistics, send, flush, zone and operating-mode commands, tree selection, drag and drop, the
 * node tool menu, debug sending and the database view switches. Most commands branch on the first
 * character of the selected tree node's name and act on the whole net, one isle, one group or one
 * node. netTree_AfterSelect fills SelectedNode, SelectedGroup and SelectedIsle, and the command
 * handlers read them, so a command acts on whatever the last selection stored. Right-clicking a
 * tree node selects it first, so context-menu commands act on the clicked node. StartFlushing,
 * ChangeZone and ChangeOperation share one sequence: filter the group, build the node list, ask
 * for confirmation, then call each node.
 */
using A3000;
using A3000.Manager.Properties;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using TD.SandDock;
using System.Windows.Forms;
namespace A3000.Manager
{
	public partial class Manager : Form, IA3000Host
	{
		/// <summary>
		/// Reads configurations for the selected tree node. 'R' reads everything, 'C' reads
		/// SelectedIsle, 'G' reads one group of SelectedIsle, and 'N' or 'S' goes through
		/// NodeReadConfiguration. The other command handlers below use the same dispatch.
		/// </summary>
		private void tsmiNetTreeReadID_Click(object sender, EventArgs e)
		{
			switch (netTree.SelectedNode.Name[0])
			{
				case 'R':
					ReadNodeConfigurations();
					return;
				case 'G':
					if (netTree.SelectedNode.Text == Texte.TreeInit)
					{
						SelectedGroup = Node.cADDRESS_NO_GROUP;
					}
					else if (netTree.SelectedNode.Text == Texte.FmSpecial)
					{
						SelectedGroup = (int)NodeGroup.GruppeFM;
					}
					else
					{
						try
						{
							// The group number is the last two characters of the node text; for
							// example, a text ending in "07" gives 7. A text shorter than two
							// characters makes Substring throw, and the catch sets 0, which the
							// range check then rejects.
							SelectedGroup = Convert.ToInt32(netTree.SelectedNode.Text.Substring(netTree.SelectedNode.Text.Length - 2, 2));
						}
						catch (Exception) { SelectedGroup = 0; }
					}
					// Only groups 1 to 128 are read. An unparsable text gives 0 and does nothing.
					if ((SelectedGroup > 0) && (SelectedGroup < 129))
						ReadNodeConfigurations(SelectedIsle, SelectedGroup);
					return;
				case 'C':
						ReadNodeConfigurations(SelectedIsle);
					return;
				case 'N':
				case 'S':
					// Both arguments are null, so the handler works from the current selection and
					// not from this call.
					NodeReadConfiguration(null, null);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Configuration.DBLogState chooses the statistics source: NetStatistic when it is set,
		/// EccStatistic otherwise. The scope arguments follow the same tree dispatch as the read
		/// command.
		/// </summary>
		private void tsmiNetTreeReadStatistics_Click(object sender, EventArgs e)
		{
			switch (netTree.SelectedNode.Name[0])
			{
				case 'R':
					if (Network.Configuration.DBLogState)
						NetStatistic(null, -1, null, true);
					else
						EccStatistic(null, -1, null, true);
					return;
				case 'G':
					if (netTree.SelectedNode.Text == Texte.TreeInit)
					{
						SelectedGroup = Node.cADDRESS_NO_GROUP;
					}
					else if (netTree.SelectedNode.Text == Texte.FmSpecial)
					{
						SelectedGroup = (int)NodeGroup.GruppeFM;
					}
					else
					{
						try
						{
							SelectedGroup = Convert.ToInt32(netTree.SelectedNode.Text.Substring(netTree.SelectedNode.Text.Length - 2, 2));
						}
						catch (Exception) { SelectedGroup = 0; }
					}
					// The else on the following lines pairs with the inner if, so a group outside
					// 1 to 128 calls neither statistics method.
					if ((SelectedGroup > 0) && (SelectedGroup < 129))
					if (Network.Configuration.DBLogState)
						NetStatistic(SelectedIsle, SelectedGroup, null, true);
					else
						EccStatistic(SelectedIsle, SelectedGroup, null, true);
					return;
				case 'C':
					if (Network.Configuration.DBLogState)
						NetStatistic(SelectedIsle, -1, null, true);
					else
						EccStatistic(SelectedIsle, -1, null, true);
					return;
				case 'N':
				case 'S':
					// NetStatistic receives group 0 together with the node, while EccStatistic
					// receives the node's own group.
					if (Network.Configuration.DBLogState)
						NetStatistic(SelectedIsle, 0, SelectedNode, true);
					else
						EccStatistic(SelectedIsle, SelectedNode.Group, SelectedNode, true);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Sends node configuration, scoped like the other commands: null isle and -1 for the whole
		/// net, -1 for an isle, a group number, or the single selected node with its group.
		/// </summary>
		private void tsmiNetTreeSendID_Click(object sender, EventArgs e)
		{
			switch (netTree.SelectedNode.Name[0])
			{
				case 'R':
					SendNoteConfig(null, -1, null);
					return;
				case 'G':
					if (netTree.SelectedNode.Text == Texte.TreeInit)
					{
						SelectedGroup = Node.cADDRESS_NO_GROUP;
					}
					else if (netTree.SelectedNode.Text == Texte.FmSpecial)
					{
						SelectedGroup = (int)NodeGroup.GruppeFM;
					}
					else
					{
						try
						{
							SelectedGroup = Convert.ToInt32(netTree.SelectedNode.Text.Substring(netTree.SelectedNode.Text.Length - 2, 2));
						}
						catch (Exception) { SelectedGroup = 0; }
					}
					if ((SelectedGroup > 0) && (SelectedGroup < 129))
						SendNoteConfig(SelectedIsle, SelectedGroup, null);
					return;
				case 'C':
					SendNoteConfig(SelectedIsle, -1, null);
					return;
				case 'N':
				case 'S':
					SendNoteConfig(SelectedIsle, SelectedNode.Group, SelectedNode);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Starts hygiene flushing for the selected scope. All filtering and the confirmation
		/// prompt happen in StartFlushing.
		/// </summary>
		private void tsmiNetTreeFlushing_Click(object sender, EventArgs e)
		{
			switch (netTree.SelectedNode.Name[0])
			{
				case 'R':
					StartFlushing(null, -1, null);
					return;
				case 'G':
					if (netTree.SelectedNode.Text == Texte.TreeInit)
					{
						SelectedGroup = Node.cADDRESS_NO_GROUP;
					}
					else if (netTree.SelectedNode.Text == Texte.FmSpecial)
					{
						SelectedGroup = (int)NodeGroup.GruppeFM;
					}
					else
					{
						try
						{
							SelectedGroup = Convert.ToInt32(netTree.SelectedNode.Text.Substring(netTree.SelectedNode.Text.Length - 2, 2));
						}
						catch (Exception) { SelectedGroup = 0; }
					}
					if ((SelectedGroup > 0) && (SelectedGroup < 129))
						StartFlushing(SelectedIsle, SelectedGroup, null);
					return;
				case 'C':
						StartFlushing(SelectedIsle, -1, null);
					return;
				case 'N':
				case 'S':
					StartFlushing(SelectedIsle, SelectedNode.Group, SelectedNode);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Group 0, groups 10 to 14 and 0xFF are rejected first. A non-null node limits the run to
		/// that node alone; otherwise the list comes from Network.GetNodeList for the isle and
		/// group.
		/// </summary>
		private void StartFlushing(Hub isle, int group, Node node)
		{
			if (group == 0)
				return;
			if (group > 9 && group < 15) // no flushing for master nodes
				return;
			if (group == 0xFF)
				return;
			List<Node> TreeNodes;

			if (node != null) // single node
			{
				TreeNodes = new List<Node>();
				TreeNodes.Add(node);
			}
			else if ((isle != null) | (group == -1)) // ecc or whole net
			{
				// The non-short-circuit | evaluates both sides, which has no effect here. A null
				// isle with a group other than -1 falls to the else below and returns without
				// doing anything.
				TreeNodes = new List<Node>(Network.GetNodeList(isle, group));
			}
			else return;
			if (TreeNodes.Count == 0)
				return;
			if (TreeNodes.Count > 0)
			{
				// With 3 nodes, the "*" in StartHyg_x becomes "3"; a single node uses StartHyg_1.
				// Nodes are flushed only if the user answers Yes.
				if (MessageBox.Show(this, (TreeNodes.Count > 1 ? Texte.StartHyg_x.Replace("*", TreeNodes.Count.ToString()) : Texte.StartHyg_1) + "\n\n" + Texte.AreYouSure, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					foreach (Node n in TreeNodes)
						n.StartHygFlush();
				}
			}
		}

		/// <summary>
		/// Set A maps to 0 when either the menu item or the easy-condition button sent the event.
		/// Any other sender, including the set B controls, maps to 1.
		/// </summary>
		private void tsmiNetTreeChangeZone_Click(object sender, EventArgs e)
		{
			int set = (sender == tsmiNetTreeChangeSetA || sender == buttonEasyConditionSetA) ? 0 : 1;
			switch (netTree.SelectedNode.Name[0])
			{
				case 'R':
						ChangeZone(null, -1, null, set);
					return;
				case 'G':
					if (netTree.SelectedNode.Text == Texte.TreeInit)
					{
						SelectedGroup = Node.cADDRESS_NO_GROUP;
					}
					else if (netTree.SelectedNode.Text == Texte.FmSpecial)
					{
						SelectedGroup = (int)NodeGroup.GruppeFM;
					}
					else
					{
						try
						{
							SelectedGroup = Convert.ToInt32(netTree.SelectedNode.Text.Substring(netTree.SelectedNode.Text.Length - 2, 2));
						}
						catch (Exception) { SelectedGroup = 0; }
					}
					if ((SelectedGroup > 0) && (SelectedGroup < 129))
						ChangeZone(SelectedIsle, SelectedGroup, null, set);
					return;
				case 'C':
					ChangeZone(SelectedIsle, -1, null, set);
					return;
				case 'N':
				case 'S':
						ChangeZone(SelectedIsle, SelectedNode.Group, SelectedNode, set);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Uses the same group filters and node-list building as StartFlushing. The set is sent to
		/// each node only after a Yes.
		/// </summary>
		private void ChangeZone(Hub isle, int group, Node node, int set)
		{
			if (group == 0)
				return;
			if (group > 9 && group < 15) // no zone change for master nodes
				return;
			List<Node> TreeNodes;
			if (group == 0xFF)
				return;
			if (node != null) // single node
			{
				TreeNodes = new List<Node>();
				TreeNodes.Add(node);
			}
			else if ((isle != null) |(group == -1)) // ecc or whole net
			{
				TreeNodes = new List<Node>(Network.GetNodeList(isle, group));
			}
			else return;
			if (TreeNodes.Count == 0)
				return;
			if (TreeNodes.Count > 0)
			{
				// The prompt shows the chosen set as [A] for 0 and [B] for anything else.
				if (MessageBox.Show(this, (TreeNodes.Count > 1 ? Texte.SetZone_x.Replace("*", TreeNodes.Count.ToString()) : Texte.SetZone_1) + " [" + (set==0 ? "A" : "B") + "]\n\n" + Texte.AreYouSure, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					foreach (Node n in TreeNodes)
						n.SetZone(set);
				}
			}
		}

		/// <summary>
		/// Each operating mode is reachable from a menu item and from an easy-mode button. Any
		/// other sender leaves before the tree is inspected.
		/// </summary>
		private void tsmiNetTreeChangeOperation_Click(object sender, EventArgs e)
		{
			Node.OperationMode state;

			if (sender == tsmiNetTreeChangeOperationOn || sender == buttonEasyModeOn)
				state = Node.OperationMode.On;
			else if (sender == tsmiNetTreeChangeOperationOff || sender == buttonEasyModeOff)
				state = Node.OperationMode.Off;
			else if (sender == tsmiNetTreeChangeOperationStandby || sender == buttonEasyModeStandby)
				state = Node.OperationMode.StandBy;
			else if (sender == tsmiNetTreeChangeOperationCleaning || sender == buttonEasyModeCleaning)
				state = Node.OperationMode.Cleaning;
			else return;
			// Unlike the other command handlers, these cases break instead of return, so the demo
			// refresh after the switch always runs.
			switch (netTree.SelectedNode.Name[0])
			{
				case 'R':
					ChangeOperation(null, -1, null, state);
					break;
				case 'G':
					if (netTree.SelectedNode.Text == Texte.TreeInit)
					{
						SelectedGroup = Node.cADDRESS_NO_GROUP;
					}
					else if (netTree.SelectedNode.Text == Texte.FmSpecial)
					{
						SelectedGroup = (int)NodeGroup.GruppeFM;
					}
					else
					{
						try
						{
							SelectedGroup = Convert.ToInt32(netTree.SelectedNode.Text.Substring(netTree.SelectedNode.Text.Length - 2, 2));
						}
						catch (Exception) { SelectedGroup = 0; }
					}
					if ((SelectedGroup > 0) && (SelectedGroup < 129))
						ChangeOperation(SelectedIsle, SelectedGroup, null, state);
					break;
				case 'C':
					ChangeOperation(SelectedIsle, -1, null, state);
					break;
				case 'N':
				case 'S':
					ChangeOperation(SelectedIsle, SelectedNode.Group, SelectedNode, state); 
					break;
				default:
					break;
			}
			// In demo handler mode the display is redrawn right away, so the new mode appears
			// without a reply from any device.
			if (Network.HandlerMode == HandlerMode.DEMO) Display();
		}

		/// <summary>
		/// Uses the same group filters and node-list building as StartFlushing. The prompt names
		/// the mode through Node.GetModeDesc before SetOperationMode is sent to each node.
		/// </summary>
		private void ChangeOperation(Hub isle, int group, Node node, A3000.Node.OperationMode mode)
		{
			if (group == 0)
				return;
			if (group > 9 && group < 15) // no mode change for master nodes
				return;
			if (group == 0xFF)
				return;
			List<Node> TreeNodes;

			if (node != null) // single node
			{
				TreeNodes = new List<Node>();
				TreeNodes.Add(node);
			}
			else if ((isle != null) | (group == -1)) // ecc or whole net
			{
				TreeNodes = new List<Node>(Network.GetNodeList(isle, group));
			}
			else return;
			if (TreeNodes.Count == 0)
				return;
			if (TreeNodes.Count > 0)
			{
				if (MessageBox.Show(this, (TreeNodes.Count > 1 ? Texte.SetMode_x.Replace("*", TreeNodes.Count.ToString()) : Texte.SetMode_1) + " [" + Node.GetModeDesc(mode) + "]\n\n" + Texte.AreYouSure, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					foreach (Node n in TreeNodes)
						n.SetOperationMode(mode);
				}
			}
		}

		/// <summary>
		/// Removes the multi-configuration work node from the network, if there is one, and then
		/// always clears the reference.
		/// </summary>
		private void tsmiNetTreeRemoveTemplate_Click(object sender, EventArgs e)
		{
			if (MultiConfigWorkNode != null)
				Network.RemoveNode(MultiConfigWorkNode);
			MultiConfigWorkNode = null;
		}

		/// <summary>
		/// The Configuration item needs a selected node that is not the template serial. Operating
		/// also needs group below 10 or group 15. The flow, sensor and temperature items need only
		/// the group condition.
		/// </summary>
		private void cmsTools_Opening(object sender, CancelEventArgs e)
		{
			tsmiToolsConfiguration.Visible = SelectedNode != null && SelectedNode.Serial != MultiConfigSerial;
			tsmiToolsOperating.Visible = SelectedNode != null && SelectedNode.Serial != MultiConfigSerial && (SelectedNode.Group < 10 || SelectedNode.Group == 15);
			tsmiToolsFlowDuration.Visible = tsmiToolsSensorRange.Visible = tsmiToolsTempAction.Visible = SelectedNode != null && (SelectedNode.Group < 10 || SelectedNode.Group == 15);
		}

		/// <summary>
		/// Hides every node tool strip, then shows only the one matching the clicked item, so at
		/// most one is visible before DisplayNode redraws.
		/// </summary>
		private void cmsTools_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			tsNodeOperating.Visible = false;
			tsNodeFlowDuration.Visible = false;
			tsNodeSensorRange.Visible = false;
			tsNodeTempAction.Visible = false;
			nodeToolStrip.Visible = false;
			tsNodeOperating.Visible = (e.ClickedItem == tsmiToolsOperating);
			tsNodeFlowDuration.Visible = (e.ClickedItem == tsmiToolsFlowDuration);
			tsNodeSensorRange.Visible = (e.ClickedItem == tsmiToolsSensorRange);
			tsNodeTempAction.Visible = (e.ClickedItem == tsmiToolsTempAction);
			nodeToolStrip.Visible = (e.ClickedItem == tsmiToolsConfiguration);
			DisplayNode();
		}

		/// <summary>
		/// Updates menus and panels for the new selection and stores SelectedNode, SelectedGroup
		/// and SelectedIsle for the command handlers. It does nothing while SelectLock is set or
		/// nothing is selected.
		/// </summary>
		private void netTree_AfterSelect(object sender, TreeViewEventArgs e)
		{
			if (SelectLock || netTree.SelectedNode == null)
				return;
			// The TD menu needs the Personnel or Technician run mode. When sorting by ECC, a node
			// that has a parent is also required.
			if (e != null)
				menuTD.Visible = (!Network.SortByECC || (e.Node.Parent != null)) && ((RunMode == A3kRunMode.Personnel) || (RunMode == A3kRunMode.Technician));
			else
				menuTD.Visible = false;
			tdSetLDTOrder.Visible = !Network.SortByECC;
			eccConfigureTD.Visible = (e.Node.Parent != null);
			// Renaming is offered only while Network.GetCAN() returns null.
			renameToolStripMenuItem.Visible = Network.GetCAN() == null;
			// Panels and selection state change only while the network pane is active; otherwise
			// the selection leaves the stored fields unchanged.
			if (Navigator.SelectedPane == PaneNetwork)
			{
				switch (netTree.SelectedNode.Name[0])
				{
					case 'R':
						// The title shows the last project name when there is one, and the
						// handler-mode suffix otherwise.
						MainFrame.Text = LastProjectName != String.Empty ? Texte.ViewNetwork + " - " + LastProjectName : Texte.ViewNetwork + sHandlerMode;
						eccMenu.Visible = false;
						nodePanel.Visible = false;
						netPanel.Visible = true;
						netPanel.Dock = DockStyle.Fill;
						// Whole-net selection clears node and isle and sets the group to -1, the
						// value the command methods treat as every group.
						SelectedNode = null;
						menuStrip1.ContextMenuStrip = null;
						SelectedGroup = -1;
						SelectedIsle = null;
						break;
					case 'G':
						eccMenu.Visible = (RunMode == A3kRunMode.Personnel) || (RunMode == A3kRunMode.Technician);
						nodePanel.Visible = false;
						netPanel.Visible = true;
						netPanel.Dock = DockStyle.Fill;
						SelectedNode = null;
						menuStrip1.ContextMenuStrip = null;
						if (netTree.SelectedNode.Text == Texte.TreeInit)
						{
							SelectedGroup = Node.cADDRESS_NO_GROUP;
						}
						else if (netTree.SelectedNode.Text == Texte.FmSpecial)
						{
							SelectedGroup = (int)NodeGroup.GruppeFM;
						}
						else
						{
							try
							{
								SelectedGroup = Convert.ToInt32(netTree.SelectedNode.Text.Substring(netTree.SelectedNode.Text.Length - 2, 2));
							}
							catch (Exception) { SelectedGroup = 0; }
						}
						// The group's parent tree node carries the isle name.
						SelectedIsle = Network.GetIsle(netTree.SelectedNode.Parent.Text);
						// Stop TD is shown while the isle's TD phase is anything but None; Start
						// TD is shown otherwise.
						if (SelectedIsle.TD.Phase != TDPhase.None)
						{
							eccStartTD.Visible = false;
							eccStopTD.Visible = true;
						}
						else
						{
							eccStartTD.Visible = true;
							eccStopTD.Visible = false;
						}
						break;
					case 'C':
						eccMenu.Visible = (RunMode == A3kRunMode.Personnel) || (RunMode == A3kRunMode.Technician);
						nodePanel.Visible = false;
						netPanel.Visible = true;
						netPanel.Dock = DockStyle.Fill;
						SelectedNode = null;
						menuStrip1.ContextMenuStrip = null;
						// -1 stands for all groups of the isle. The inner check is always true in
						// this case, so the isle is looked up from this node's own text.
						SelectedGroup = -1;
						if (netTree.SelectedNode.Name[0] == 'C')
							SelectedIsle = Network.GetIsle(netTree.SelectedNode.Text);
						else
							SelectedIsle = Network.GetIsle(netTree.SelectedNode.Parent.Text);
						if (SelectedIsle.TD.Phase != TDPhase.None)
						{
							eccStartTD.Visible = false;
							eccStopTD.Visible = true;
						}
						else
						{
							eccStartTD.Visible = true;
							eccStopTD.Visible = false;
						}
						break;
					case 'N':
					case 'S':
						// Group 0 marks a node selection.
						SelectedGroup = 0;
						// A node whose name starts with "S" is resolved through its parent's name.
						// In both cases the first two characters are dropped to form the lookup
						// key.
						if (netTree.SelectedNode.Name.StartsWith("S"))
							SelectedNode = Network.GetNode(netTree.SelectedNode.Parent.Name.Substring(2));
						else
							SelectedNode = Network.GetNode(netTree.SelectedNode.Name.Substring(2));
						SelectedIsle = Network.GetIsle(netTree.SelectedNode.Parent.Parent.Text);
						// The remove button appears only when TreeSearchNode finds more than one
						// tree entry for this node.
						nodeTbRemove.Visible = TreeSearchNode(SelectedNode, false).Length>1;
						eccMenu.Visible = false;
						nodePanel.Visible = true;
						netPanel.Visible = false;
						// The tabs are rebuilt only when the current set does not fit the node.
						// Triggers include a template still showing statistics, a group 10 to 14
						// node showing release, and a normal node missing release or statistics.
						if (((RunMode != A3kRunMode.Personnel) && (nodeTab.TabPages.Count < 2)) ||
							((SelectedNode.Serial == MultiConfigSerial) && nodeTab.TabPages.Contains(tabStatistic)) ||
							((SelectedNode.Group > 9 && SelectedNode.Group < 15) && nodeTab.TabPages.Contains(tabRelease)) ||
							((SelectedNode.Serial != MultiConfigSerial) && SelectedNode.Group < 10 && (!nodeTab.TabPages.Contains(tabRelease) || !nodeTab.TabPages.Contains(tabStatistic))))
						{
							if (RunMode == A3kRunMode.Personnel) // changes personal
							{
								if (SelectedNode.Group < 10 || SelectedNode.Group == 15)
								{
									nodeTab.TabPages.Clear();
									// Personnel sees all seven pages in this fixed order. The
									// template node then loses its statistics and functions pages.
									nodeTab.TabPages.AddRange(new TD.SandDock.TabPage[] { tabSummary, tabStatistic, tabRelease, tabHFlush, tabSettings, tabChannel, tabFunctions });
									nodeTab.TabPages.SetChildIndex(tabSummary, 0);
									nodeTab.TabPages.SetChildIndex(tabStatistic, 1);
									nodeTab.TabPages.SetChildIndex(tabRelease, 2);
									nodeTab.TabPages.SetChildIndex(tabHFlush, 3);
									nodeTab.TabPages.SetChildIndex(tabSettings, 4);
									nodeTab.TabPages.SetChildIndex(tabChannel, 5);
									nodeTab.TabPages.SetChildIndex(tabFunctions, 6);
									if (SelectedNode.Serial == MultiConfigSerial)
									{
										nodeTab.TabPages.Remove(tabStatistic);
										nodeTab.TabPages.Remove(tabFunctions);
									}
								}
							}
							if (RunMode == A3kRunMode.Technician) // changes engineer
							{
								if (SelectedNode.Group < 10 || SelectedNode.Group == 15)
								{
									nodeTab.TabPages.Clear();
									// Technician sees only the four summary, statistics, release
									// and flush pages, and statistics is dropped for the template.
									nodeTab.TabPages.AddRange(new TD.SandDock.TabPage[] { tabSummary, tabStatistic, tabRelease, tabHFlush });
									nodeTab.TabPages.SetChildIndex(tabSummary, 0);
									nodeTab.TabPages.SetChildIndex(tabStatistic, 1);
									nodeTab.TabPages.SetChildIndex(tabRelease, 2);
									nodeTab.TabPages.SetChildIndex(tabHFlush, 3);
									if (SelectedNode.Serial == MultiConfigSerial)
									{
										nodeTab.TabPages.Remove(tabStatistic);
									}
								}
							}
						}
						// Groups 12, 13 and 14 each get summary, statistics and one dedicated
						// page. The Contains checks keep an already built set from being cleared
						// again on every selection.
						if (SelectedNode.Group > 9)
						{
							if (RunMode == A3kRunMode.Personnel || RunMode == A3kRunMode.Technician)
							{
								if (SelectedNode.Group == 12 && !nodeTab.TabPages.Contains(tabApMaster))
								{
									nodeTab.TabPages.Clear();
									nodeTab.TabPages.AddRange(new TD.SandDock.TabPage[] { tabSummary, tabStatistic, tabApMaster });
								}
								if (SelectedNode.Group == 13 && !nodeTab.TabPages.Contains(tabTdMaster))
								{
									nodeTab.TabPages.Clear();
									nodeTab.TabPages.AddRange(new TD.SandDock.TabPage[] { tabSummary, tabStatistic, tabTdMaster });
								}
								if (SelectedNode.Group == 14 && !nodeTab.TabPages.Contains(tabReservoirHeater))
								{
									nodeTab.TabPages.Clear();
									nodeTab.TabPages.AddRange(new TD.SandDock.TabPage[] { tabSummary, tabStatistic, tabReservoirHeater });
								}
							}
						}
						// Nodes that ask for an overview get a configuration read, but only when
						// no progress dialog is open already.
						if (SelectedNode.GetOverview)
						{
							if (DlgProgress.Instance == null)
							{
								// The integer is cast to DlgProgress.Jobs to choose the job that
								// the dialog runs.
								int Parameter = 96;
								SelectedNode.TriedReadConfig = true;
								DlgProgress.ShowDialog((DlgProgress.Jobs)Parameter, Texte.MsgReadCfg.Replace("*", SelectedNode.Name), SelectedNode);
								// Node ID verification runs after the dialog returns.
								VerifyNodeID(true, true);
							}
						}
						break;
					default:
						break;
				}
				// Redraws for every kind of selection in the network pane.
				Display();
			}
		}

		/// <summary>
		/// When the net panel is showing and another tree node is about to be selected, its
		/// controls are cleared. The panel is hidden during the clear and shown again afterwards.
		/// </summary>
		private void netTree_BeforeSelect(object sender, TreeViewCancelEventArgs e)
		{
			if (netPanel.Visible)
			{
				if (e.Node != netTree.SelectedNode)
				{
					netPanel.Visible = false;
					netPanel.Controls.Clear();
					netPanel.Visible = true;
				}
			}
		}

		/// <summary>
		/// Handles a tree node dropped on the tree. With ECC sorting the node moves to another
		/// group of the same ECC; otherwise it is copied into the folder of the drop target.
		/// </summary>
		private void netTree_DragDrop(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(typeof(System.Windows.Forms.TreeNode)))
			{
				int newGroup = 0; 
				Hub drop2hub = null;
				Node isleNode;
				Node targetIsleNode;
				Hub targetIsle;

				Point targetPoint = ((TreeView)sender).PointToClient(new Point(e.X, e.Y)); // Retrieve the node at the drop location.
				// Retrieve the node that was dragged.
				TreeNode dragNode = (TreeNode)e.Data.GetData(typeof(System.Windows.Forms.TreeNode));
				// The root and its direct children cannot be dragged; only nodes at least two
				// levels deep move.
				if (dragNode.Parent == null)
				{
					return;
				}
				if (dragNode.Parent.Parent == null) // can't move ECC
				{
					return;
				}
				// A drop on empty space or on the root does nothing.
				TreeNode targetNode = ((TreeView)sender).GetNodeAt(targetPoint);
				// Nothing is dropped on the root or on empty space.
				if (targetNode == null || targetNode.Parent == null) // can't move to network
				{
					return;
				}
				// The dragged node's name without its first two characters is the network lookup
				// key.
				isleNode = Network.GetNode(dragNode.Name.Substring(2));
				if (isleNode == null)
					return;
				// A target only yields a group when it resolves to a node or isle with the same
				// ECC IP as the dragged node; otherwise newGroup stays 0 and nothing moves.
				if (Network.SortByECC) // default, move to another group of the same ECC
				{
					switch (targetNode.Name[0])
					{
						case 'G':
							if (targetNode.Nodes.Count > 0)
							{
								targetIsleNode = Network.GetNode(targetNode.Nodes[0].Name.Substring(2));
								if ((targetIsleNode != null) && (targetIsleNode.ECC.IP == isleNode.ECC.IP))
									newGroup = targetIsleNode.Group;
							}
							break;
						case 'C':
							targetIsle = Network.GetIsle(targetNode.Text);
							// Dropping on the isle itself moves the node to group 1.
							if ((targetIsle != null) && (targetIsle.IP == isleNode.ECC.IP))
								newGroup = 1;
							break;
						case 'S':
							targetIsleNode = Network.GetNode(targetNode.Parent.Name.Substring(2));
							if ((targetIsleNode != null) && (targetIsleNode.ECC.IP == isleNode.ECC.IP))
								newGroup = targetIsleNode.Group;
							break;
						case 'N':
							targetIsleNode = Network.GetNode(targetNode.Name.Substring(2));
							if ((targetIsleNode != null) && (targetIsleNode.ECC.IP == isleNode.ECC.IP))
								newGroup = targetIsleNode.Group;
							break;
					}
					// send move to new group order, 1..9, not 15 (special function)
					if ((newGroup > 0) && (newGroup < 10))
					{
						// Only groups 1 to 9 are sent. LockChanged blocks the change, and dropping
						// on the node's current group sends nothing, though the target still
						// expands.
						if (!LockChanged && (isleNode.Group != newGroup))
						{
							// tmpGroup is set before SetGroup, so the pending group is stored
							// before the order goes out.
							isleNode.tmpGroup = newGroup;
							isleNode.SetGroup((byte)newGroup);// send to group
						}
						targetNode.Expand();
					}
				}
				else // move complete isle to folder
				{
					switch (targetNode.Name[0])
					{
						case 'G':
							// The folder name is taken from the ancestor at the level of the
							// target's kind: the group's parent, the target itself, two levels
							// above a node, or three above an 'S' node.
							drop2hub = Network.GetFolder(targetNode.Parent.Text); // parent node of selectedNode is name of hub
							break;
						case 'C':
							drop2hub = Network.GetFolder(targetNode.Text); // parent node of selectedNode is name of hub
							break;
						case 'S':
							drop2hub = Network.GetFolder(targetNode.Parent.Parent.Parent.Text); // parent node of selectedNode is name of hub
							break;
						case 'N':
							drop2hub = Network.GetFolder(targetNode.Parent.Parent.Text); // parent node of selectedNode is name of hub
							break;
					}
					// move node to another folder
					if ((drop2hub != null) && (drop2hub.Name != "AQUA3000open"))  // is name of root
					{
						// The node is copied only into a folder whose name differs from the root's
						// literal name.
						Network.CopyNode(isleNode, drop2hub);
						targetNode.Expand();
					}
				}
			}
		}
		private void netTree_DragEnter(object sender, DragEventArgs e)
		{
			// Every drag entering the tree is offered as a move.
			e.Effect = DragDropEffects.Move;
		}
		/// <summary>
		/// Starts a move drag with the tree node as the data that netTree_DragDrop reads back.
		/// </summary>
		private void netTree_ItemDrag(object sender, ItemDragEventArgs e)
		{
			// Set the drag node and initiate the DragDrop.
			DoDragDrop(e.Item, DragDropEffects.Move);
		}

		/// <summary>
		/// Right-clicking selects the clicked node, so the context menu commands act on it and not
		/// on the previous selection.
		/// </summary>
		private void netTree_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
				netTree.SelectedNode = e.Node;
		}

		/// <summary>
		/// Sends the debug text to the selected node. Text like "*3:payload" or "#3:payload" sends
		/// the part after the colon to channel 3 through SendGroup, with the flag true only for
		/// "*". Any other text is sent whole through Send.
		/// </summary>
		private void DebugSend(object sender, EventArgs e)
		{
			try
			{
				if (SelectedNode != null)
				{
					if (debugSendText.Text.StartsWith("*") || debugSendText.Text.StartsWith("#"))
					{
						int pos = debugSendText.Text.IndexOf(":");
						if (pos != -1)
						{
							// The channel is the text between the first character and the first
							// colon. A leading * or # without a colon sends nothing, and any parse
							// or send exception is swallowed by the empty catch.
							int Channel = Convert.ToInt32(debugSendText.Text.Substring(1, pos - 1));
							SelectedNode.ECC.Handler.SendGroup(SelectedNode.Serial, Channel, ((debugSendText.Text.StartsWith("*"))), Tools.DeDump(debugSendText.Text.Substring(pos + 1)));
						}
					}
					else SelectedNode.ECC.Handler.Send(SelectedNode.Serial, Tools.DeDump(debugSendText.Text));
				}
			}
			catch { }
		}

		/// <summary>
		/// A right-click flips the debug level between 0 and 1 (0 becomes 1 and 1 becomes 0); a
		/// level of 2 would become -1.
		/// </summary>
		private void ToggleDebug(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
				Network.SetDebugLevel(1 - Network.GetDebugLevel());
		}

		private void DebugClear(object sender, EventArgs e)
		{
			debugMonitor.Clear();
		}


		/// <summary>
		/// Drag rules depend on the open page. The scheduler and media pages accept anything except
		/// the root and 'S' nodes, and the logic page accepts only 'N' nodes. Each accepted drag
		/// starts as a copy.
		/// </summary>
		private void tvControlCenter_ItemDrag(object sender, ItemDragEventArgs e)
		{
			switch (nodeTab.SelectedPage.Name)
			{
				case "tabScheduler":
					if (((TreeNode)e.Item).Name[0] == 'R') // can't schedule root
						return;
					if (((TreeNode)e.Item).Name[0] == 'S') // can't schedule slaves directly
						return;
					if (((TreeNode)e.Item).Name[0] == 'G')
					{
						// last char is fm channel number
						int channel; 
						// A group is draggable only when the last character of its text parses as
						// a digit; otherwise no drag starts.
						if (!int.TryParse(((TreeNode)e.Item).Text.Substring(((TreeNode)e.Item).Text.Length - 1, 1), out channel))
							return;
					}
					DoDragDrop(e.Item, DragDropEffects.Copy);
					break;
				case "tabLogicCtrl":
					// Anything other than an 'N' node leaves the switch without starting a drag.
					if (((TreeNode)e.Item).Name[0] != 'N') // only master
						break;
					DoDragDrop(e.Item, DragDropEffects.Copy);
					break;
				case "tabMediaCtrl": 
					if (((TreeNode)e.Item).Name[0] == 'R') // can't schedule root
						return;
					if (((TreeNode)e.Item).Name[0] == 'S') // can't schedule slaves directly
						return;
					if (((TreeNode)e.Item).Name[0] == 'G')
					{
						// last char is fm channel number
						int channel;
						if (!int.TryParse(((TreeNode)e.Item).Text.Substring(((TreeNode)e.Item).Text.Length - 1, 1), out channel))
							return;
					}
					DoDragDrop(e.Item, DragDropEffects.Copy);
					break;
			}
		}

		/// <summary>
		/// Clears the main frame title only while the control center pane is active.
		/// </summary>
		private void tvControlCenter_AfterSelect(object sender, TreeViewEventArgs e)
		{
			if (Navigator.SelectedPane == PaneControlCenter)
			{
				((Control)MainFrame).Text = string.Empty;
			}
		}

		/// <summary>
		/// Index 0 shows the ECCInfo table with cleaning and saving disabled. Index 1 shows
		/// LiveInfo with cleaning enabled and saving tied to DBLogState. Any other index changes
		/// neither the table nor the buttons.
		/// </summary>
		private void tscbDB_Click(object sender, EventArgs e)
		{
			switch (tscbDB.SelectedIndex)
			{
				case 0:  // EccDB
					dgvTables.DataMember = "ECCInfo";
					cbDBStartCleaning.Enabled = false;
					tsb5SaveStatistics.Enabled = false;
					if (Navigator.SelectedPane == PaneLiveInfo)
						((Control)MainFrame).Text = LastEccDBName;
					break;
				case 1:  // NetDB
					dgvTables.DataMember = "LiveInfo";
					cbDBStartCleaning.Enabled = true;
					// Saving statistics is possible only while database logging is on.
					tsb5SaveStatistics.Enabled = Network.Configuration.DBLogState;
					if (Navigator.SelectedPane == PaneLiveInfo)
						((Control)MainFrame).Text = LastNetDBName;
					break;

			}
			// The tree selection is cleared on every change, including an index that matched no
			// case.
			DBTree.SelectedNode = null;
		}

		/// <summary>
		/// Moves focus away from the combo box when it is left.
		/// </summary>
		private void tscbDB_Leave(object sender, EventArgs e)
		{
			cbDBTdOk.Focus();
		}

		/// <summary>
		/// Switches the grid to the filtered member of the current database and enables saving
		/// whatever DBLogState holds; any other index keeps the current member.
		/// </summary>
		private void tsb5DataMember_Click(object sender, EventArgs e)
		{
			switch (tscbDB.SelectedIndex)
			{
				case 0:  // EccDB
					dgvTables.DataMember = "FilterECC";
					break;
				case 1:  // NetDB
					dgvTables.DataMember = "FilterNET";
					break;
			}
			((Control)MainFrame).Text = Texte.DatabaseFiltered;
			tsb5SaveStatistics.Enabled = true;
		}

	}
}
