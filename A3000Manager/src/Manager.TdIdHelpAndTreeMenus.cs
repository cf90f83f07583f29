/*
 * Runs the main form's menu, navigator and network-tree handlers: starting, stopping and
 * configuring thermal disinfection (TD), managing ID nodes, switching the UI language, opening
 * help PDFs and rearranging panels when the navigator pane changes. TD start and stop share state
 * through eccStopTD.Tag, which menuTD_DropDownOpening fills and StopTD reads, so the drop-down
 * must open before Stop is clicked. The ID handlers keep three things in step: the IdNodes table
 * keyed by the five-digit ID string, the Lb_IdListeLocal list and one ".node" file per ID in
 * IDFileDirectory. Several handlers read the first letter of a tree node's Name to tell what kind
 * of node it is, and walk up to the parent whose Name starts with 'C' to find the responsible
 * isle.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net.NetworkInformation;
using System.Resources;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using TD.SandDock;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.ReportSource;
using CrystalDecisions.Windows.Forms;
using RENLABEX;
using A3000.Manager.Properties;

namespace A3000.Manager
{
	public partial class Manager : Form, IA3000Host, IWin32Window
	{
		private void menuTD_DropDownOpening(object sender, EventArgs e)
		{
			// The Tag is cleared on every opening so a stale target from an earlier opening never
			// decides between Start and Stop; a network-wide run takes priority over any single
			// hub.
			eccStopTD.Tag = null;
			if (TdThread.NetWideTDRunning)
				eccStopTD.Tag = "NETWIDE";
			// Ecc Start und Stop Enabled
			if (eccStopTD.Tag == null)
				foreach (Hub ecc in Network.ECCs.ToArray())
					if (ecc.TD.Phase != TDPhase.None)
					{
						// Only the first ECC with any TD phase other than None is kept.
						eccStopTD.Tag = ecc;
						break;
					}
			if (eccStopTD.Tag == null)
				foreach (Hub fm in Network.Folders.ToArray())
					if (fm.TD.Phase != TDPhase.None)
					{
						// A folder in a non-completed phase ends the search at once. If every
						// active folder is Completed, the last one in the list stays the target.
						eccStopTD.Tag = fm;		// stop button shown if ecc has td running, even with finished flag
						if (fm.TD.Phase != TDPhase.Completed)
							break; // is somewhere running, so break loop
					}
			// Stop Button / Start Button
			if (eccStopTD.Tag == null)
			{
				// Start Button Container (ECC/Folder) Name
				string name = "";
				// The Start caption depends on the tree mode: sorted by ECC, only a selected isle
				// gives a target; otherwise the root gives the global caption and any other node
				// gives the network-wide one.
				if (Network.SortByECC)
				{
					if (SelectedIsle != null)
						name = Texte.TDLocal;
				}
				else
					if (netTree.SelectedNode.Parent == null)
					name = Texte.TDGlobal;
				else
					name = Texte.TDNetWide;
				// With no target the item keeps the plain caption and is disabled, so StartTD
				// cannot run without a target.
				if (name != "")
				{
					eccStartTD.Text = Texte.StartTD + name;
					eccStartTD.Enabled = true;
				}
				else
				{
					eccStartTD.Text = Texte.StartTD;
					eccStartTD.Enabled = false;
				}
				eccStopTD.Visible = false;
				eccStartTD.Visible = true;
			}
			else
			{
				eccStartTD.Visible = false;
				eccStopTD.Visible = true;
			}
		}

		private void eccConfigureTD_Click(object sender, EventArgs e)
		{
			// Verantwortlichen Isle ermitteln ...
			Hub ecc = SelectedIsle;
			// With no isle selected, the tree is walked up from the selected node until a Name
			// starting with 'C' is found. If none is found the loop runs past the root to null,
			// and nothing happens.
			if (ecc == null)
			{
				TreeNode tn = netTree.SelectedNode;
				while (tn != null && tn.Name[0] != 'C')
					tn = tn.Parent;
				if (tn != null)
					ecc = Network.GetIsle(tn.Text);
			}
			// .. und Werte abfragen
			if (ecc != null)
			{
				// In ECC-sorted mode the hub's TD configuration is requested and awaited before
				// the dialog reads ecc.TD, so the dialog shows current values.
				if (Network.SortByECC)
					Network.AskAndWaitTDConfig(ecc);
				DlgStartTD dlg = new DlgStartTD();
				// The maximums are set before the values, because a NumericUpDown rejects values
				// outside its range. A firmware ID above 42 raises the limits from 20 to 240 and
				// from 60 to 360.
				dlg.cZyk.Maximum = ecc.FirmwareID > 42 ? 240 : 20;
				dlg.nicSicherheit.Maximum = ecc.FirmwareID > 42 ? 360 : 60;
				// If any assignment throws, for example a stored value above the new maximum, the
				// rest of the block is skipped and the catch sets defaults. nicSicherheit gets no
				// default there, so it keeps whatever it already held.
				try
				{
					dlg.cPreHeat.Value = ecc.TD.PreHeat;
					dlg.cReHeat.Value = ecc.TD.ReHeat;
					dlg.cZyk.Value = ecc.TD.Einwirkzeit;
					dlg.nicSicherheit.Value = ecc.TD.Sicherheitszeitfenster;
					dlg.chkConfirmTD.Checked = ecc.TD.ConfirmTD;
					if (ecc.Handler == null)
						dlg.chkConfirmTD.Visible = false;
				}
				catch
				{
					dlg.cPreHeat.Value = 1;
					dlg.cReHeat.Value = 1;
					dlg.cZyk.Value = 1;
					dlg.chkConfirmTD.Checked = true;
				}
				// Values are written back only on OK, and TransferSettings is called after every
				// field is set, so the hub receives one complete set.
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					ecc.TD.PreHeat = (int)dlg.cPreHeat.Value;
					ecc.TD.ReHeat = (int)dlg.cReHeat.Value;
					ecc.TD.Einwirkzeit = dlg.cZyk.Value;
					ecc.TD.Sicherheitszeitfenster = (int)dlg.nicSicherheit.Value;
					ecc.TD.ConfirmTD = dlg.chkConfirmTD.Checked;
					ecc.TD.TransferSettings();
				}
			}
		}

		private void tdSetLDTOrder_Click(object sender, EventArgs e)
		{
			// The dialog is shown modally with this form as its owner.
			DlgLTDOrder dlg = new DlgLTDOrder();
			dlg.ShowDialog(this);
		}

		private void StartTD(object sender, EventArgs e)
		{
			// The branches here match the captions chosen in menuTD_DropDownOpening, and every
			// start asks for confirmation with the item's own caption first.
			if (Network.SortByECC)
			{
				if (SelectedIsle != null && MessageBox.Show(this, ((ToolStripMenuItem)sender).Text + "\n\n>> " + SelectedIsle.Name + "\n\n" + Texte.AreYouSure, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					SelectedIsle.TD.Start();
					LogEvent.Add(CurrentVersion, Application.ProductName, "MNr", "Thermal Disinfection", "Start: " + SelectedIsle.Name + " " + SelectedIsle.Address);
				}
			}
			else
			{
				TreeNode selected = netTree.SelectedNode;
				// The root node starts the network-wide run through TdThread, which is logged as
				// GLOBAL.
				if (selected.Parent == null)
				{
					if (MessageBox.Show(this, ((ToolStripMenuItem)sender).Text + "\n\n" + Texte.AreYouSure, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
					{
						TdThread.StartNetWideTD();
						LogEvent.Add(CurrentVersion, Application.ProductName, "MNr", "Thermal Disinfection", "Start: GLOBAL");
					}
				}
				else
				{
					// Below the root, the loop climbs to the first ancestor whose Name starts with
					// 'C'. It stops at the root if none is found, and that root's text is then
					// used to look up the isle.
					while (selected.Parent != null)
					{
						if (selected.Name[0] == 'C')
							break;
						selected = selected.Parent;
					}
					Hub ecc = Network.GetIsle(selected.Text);
					if (MessageBox.Show(this, ((ToolStripMenuItem)sender).Text + "\n\n>> " + ecc.Name + "\n\n" + Texte.AreYouSure, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
					{
						ecc.TD.Start();
						LogEvent.Add(CurrentVersion, Application.ProductName, "MNr", "Thermal Disinfection", "Start: NETWIDE " + ecc.Name);
					}
				}
			}
		}

		private void StopTD(object sender, EventArgs e)
		{
			// Tag holds either the string "NETWIDE" or a Hub, as set in menuTD_DropDownOpening. A
			// null Tag leaves the click with nothing to do.
			if (eccStopTD.Tag != null)
			{
				if (eccStopTD.Tag.GetType() == typeof(string) && eccStopTD.Tag.ToString() == "NETWIDE")
				{
					TdThread.StopNetWideTD(false);
					LogEvent.Add(CurrentVersion, Application.ProductName, "MNr", "Thermal Disinfection", "Stop: NETWIDE");
				}
				else
				{
					((Hub)eccStopTD.Tag).TD.Stop();
					LogEvent.Add(CurrentVersion, Application.ProductName, "MNr", "Thermal Disinfection", "Stop: " + ((Hub)eccStopTD.Tag).Name + " " + ((Hub)eccStopTD.Tag).Address);
				}
			}
		}

		private void idAdd_Activate(object sender, EventArgs e)
		{
			// A null result means the input dialog was cancelled.
			String newNodeID = RENLABEX.TextInput.GetUserInput(Texte.IdCreate, "");
			// Abbrechen wurde nicht gedrückt?
			if (newNodeID != null)
			{
				// Valid IDs are 1..64999 in Expert mode only, or 65001..65534 in any mode. 0,
				// 65000 and 65535 are never accepted here.
				int id = Tools.ToInteger(newNodeID);
				// ID gültig?
				if (((id != 0) && (id < 65000) && (RunMode == A3kRunMode.Expert))
					||
					((id > 65000) && (id < 65535)))
				{
					// The number is normalised to five digits before the duplicate check, so
					// inputs such as "123" and "00123" both become the key "00123".
					newNodeID = id.ToString("00000");
					// ID noch nicht verwendet?
					if (IdNodes.Contains(newNodeID) == false)
					{
						// The numeric ID is set on the channels as well as being used in the node
						// name and the file name.
						Node newNode = new Node(newNodeID);
						newNode.Channels.ID = id;
						// verhindern, dass beim Erstellen des neuen Knotens dieser Knoten stattdessen eingelesen wird!
						newNode.ConfigRead = DateTime.Now;
						// default Sensor BV/VV: Set Reinigung
						SetControl(cb_IrGrDevice1AktorTyp, 1);
						// These calls set the eight form combo boxes to 1; the new node itself is
						// not passed to them.
						SetControl(cb_IrGrDevice2AktorTyp, 1);
						SetControl(cb_IrGrDevice3AktorTyp, 1);
						SetControl(cb_IrGrDevice4AktorTyp, 1);
						SetControl(cb_IrGrDevice5AktorTyp, 1);
						SetControl(cb_IrGrDevice6AktorTyp, 1);
						SetControl(cb_IrGrDevice7AktorTyp, 1);
						SetControl(cb_IrGrDevice8AktorTyp, 1);
						// The file is written before the node enters IdNodes and the list, so a
						// failed save adds nothing to either.
						newNode.SaveToFile(IDFileDirectory + "\\" + newNodeID + ".node");
						IdNodes.Add(newNodeID, newNode);
						Lb_IdListeLocal.Items.Add(newNodeID);
					}
					else
						MessageBox.Show(Texte.IdExists.Replace("*", newNodeID), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				else
					MessageBox.Show(Texte.IdInvalid.Replace("*", newNodeID), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		/// <summary>
		/// A null node can be created only in Expert mode, and the early return keeps it to a
		/// single "00000" entry.
		/// </summary>
		private void idNullAdd_Click(object sender, EventArgs e)
		{
			if (RunMode == A3kRunMode.Expert)
			{
				// only one nullnode
				if (IdNodes.ContainsKey("00000"))
					return;
				// create
				Node newNode = new Node("00000");
				// The node is added to the table and list before its file is written, and is then
				// reloaded from that file so the in-memory node carries the values SaveNullFile
				// wrote.
				IdNodes.Add("00000", newNode);
				Lb_IdListeLocal.Items.Add("00000");
				// save null nodefile
				newNode.SaveNullFile(IDFileDirectory + "\\00000.node");
				// reload default values
				((Node)IdNodes["00000"]).LoadFromFile(IDFileDirectory + "\\00000.node");
			}
		}

		private void idRemove_Click(object sender, EventArgs e)
		{
			// The ID is read before the empty-node check, so the early return below only prevents
			// the removal itself.
			int NodeID = SelectedNode.Channels.ID;
			String IDFileName = NodeID.ToString("00000");
			// Leerer Knoten?
			if (SelectedNode.Equals(EmptyNode))
				return;
			// ID gültig?
			if (MasterMode || ((NodeID > 65000) && (NodeID < 65535)))
			{
				// sicher Löschen?
				DialogResult dlgResult = MessageBox.Show(Texte.RemoveID.Replace("*", IDFileName), "", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				// The list entry is removed by the list's selected index, which assumes
				// SelectedNode is the item selected in Lb_IdListeLocal. The table entry and the
				// file are then removed by the ID string.
				if (dlgResult == DialogResult.Yes)
				{
					Lb_IdListeLocal.Items.RemoveAt(Lb_IdListeLocal.SelectedIndex);
					IdNodes.Remove(IDFileName);
					File.Delete(IDFileDirectory + "\\" + IDFileName + ".node");
				}
			}
			else
				MessageBox.Show(Texte.IdInvalid.Replace("*", IDFileName), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		/// <summary>
		/// Outside MasterMode both the current and the new ID must lie in 65001..65534.
		/// </summary>
		private void idRename_Click(object sender, EventArgs e)
		{
			int NodeID = SelectedNode.Channels.ID;
			String IDFileName = NodeID.ToString("00000");
			Node node = SelectedNode;
			// Leerer Knoten?
			if (node.Equals(EmptyNode))
				return;
			// ID gültig?
			if (MasterMode || ((NodeID > 65000) && (NodeID < 65535)))
			{
				String newNodeID = RENLABEX.TextInput.GetUserInput(Texte.RenameID.Replace("*", IDFileName), "");
				// Abbrechen wurde nicht gedrückt?
				if (newNodeID != null)
				{
					int id = Tools.ToInteger(newNodeID);
					if (MasterMode || ((id > 65000) && (id < 65535)))
					{
						newNodeID = id.ToString("00000");
						// ID noch nicht verwendet?
						if (IdNodes.Contains(newNodeID) == false)
						{
							// The old file is deleted before the new one is written, so if saving
							// fails the node has no file on disk until it is saved again.
							File.Delete(IDFileDirectory + "\\" + IDFileName + ".node");
							// neue ID vormerken
							node.Channels.ID = id;
							node.Name = newNodeID;
							node.SaveToFile(IDFileDirectory + "\\" + newNodeID + ".node");
							// Aktuellen Eintrag umbenennen
							IdNodes.Remove(IDFileName);
							IdNodes.Add(newNodeID, node);
							Lb_IdListeLocal.Items[Lb_IdListeLocal.SelectedIndex] = newNodeID;
						}
						else
							MessageBox.Show(Texte.IdExists.Replace("*", newNodeID), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
					else
						MessageBox.Show(Texte.IdInvalid.Replace("*", newNodeID), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
			else
				MessageBox.Show(Texte.IdInvalid.Replace("*", IDFileName), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		/// <summary>
		/// Copying writes the source node to the new file name, loads a fresh node from that file,
		/// then stamps it with the new ID and name and saves again. The final file therefore
		/// matches the source except for those two fields.
		/// </summary>
		private void idCopy_Click(object sender, EventArgs e)
		{
			int NodeID = SelectedNode.Channels.ID;
			String IDFileName = NodeID.ToString("00000");
			Node node = SelectedNode;
			// Leerer Knoten?
			if (node.Equals(EmptyNode))
				return;
			String newNodeID = RENLABEX.TextInput.GetUserInput(Texte.IdCopy.Replace("*", IDFileName), "");
			// Abbrechen wurde nicht gedrückt?
			if (newNodeID != null)
			{
				// The accepted IDs are the same as in idAdd_Activate, and MasterMode accepts any
				// number.
				int id = Tools.ToInteger(newNodeID);
				// ID gültig?
				if (MasterMode ||
					((id != 0) && (id < 65000) && (RunMode == A3kRunMode.Expert))
					||
					((id > 65000) && (id < 65535)))
				{
					newNodeID = id.ToString("00000");
					// ID noch nicht verwendet?
					if (IdNodes.Contains(newNodeID) == false)
					{
						node.SaveToFile(IDFileDirectory + "\\" + newNodeID + ".node");
						Node newNode = new Node(newNodeID);
						// verhindern, dass beim Erstellen des neuen Knotens dieser Knoten stattdessen eingelesen wird!
						newNode.ConfigRead = DateTime.Now;
						IdNodes.Add(newNodeID, newNode);
						Lb_IdListeLocal.Items.Add(newNodeID);
						((Node)IdNodes[newNodeID]).LoadFromFile(IDFileDirectory + "\\" + newNodeID + ".node");
						((Node)IdNodes[newNodeID]).Channels.ID = id;
						((Node)IdNodes[newNodeID]).Name = newNodeID;
						((Node)IdNodes[newNodeID]).SaveToFile(IDFileDirectory + "\\" + newNodeID + ".node");
						// The new entry is selected in the list once its file already holds the
						// new ID.
						Lb_IdListeLocal.SelectedItem = newNodeID;
					}
					else
						MessageBox.Show(Texte.IdExists.Replace("*", newNodeID), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				else
					MessageBox.Show(Texte.IdInvalid.Replace("*", newNodeID), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		private void tsmiCopySet_Click(object sender, EventArgs e)
		{
			Node node = SelectedNode;
			// Leerer Knoten?
			if (node.Equals(EmptyNode))
				return;
			// CopySetAtoB changes the node in memory. ConfigChanged is then called with null
			// arguments to mark the change, and Display refreshes the controls from the node.
			node.Channels.CopySetAtoB();
			ConfigChanged(null, null);
			Display();
		}

		private void idSave_Click(object sender, EventArgs e)
		{
			Node node = SelectedNode;
			// Leerer Knoten?
			if (node.Equals(EmptyNode))
				return;
			int NodeID = node.Channels.ID;
			// Only IDs in 65001..65534 can be saved outside MasterMode.
			if (MasterMode || ((NodeID > 65000) && (NodeID < 65535)))
			{
				// notes
				node.Notes = tbIdNotes.Text.TrimEnd();
				node.Notes_en = tbIdNotes_en.Text.TrimEnd();
				node.Notes_xx = tbIdNotes_xx.Text.TrimEnd();
				// The file name comes from node.Name, so it follows the last rename or copy.
				node.SaveToFile(IDFileDirectory + "\\" + node.Name + ".node");
				// ShortInfo is set after the file is written, from the first line of tbIdNotes
				// only. A first line of 120 characters is cut to its first 96, then trimmed; a
				// shorter line is only trimmed.
				if (tbIdNotes.Lines.Length > 0)
					node.ShortInfo = (tbIdNotes.Lines[0].Length <= 96) ? tbIdNotes.Lines[0].Trim() : tbIdNotes.Lines[0].Substring(0, 96).Trim();
			}
			else
				MessageBox.Show(Texte.IdInvalid.Replace("*", node.Name), "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		private void toolStripMenuItemLang_Click(object sender, EventArgs e)
		{
			// The item's Tag is parsed as hexadecimal text, so a tag of "1d" gives 29 and selects
			// the last case. A tag that is not hexadecimal throws here.
			switch (Convert.ToInt32(((ToolStripMenuItem)sender).Tag.ToString(), 16))
			{
				// Tag 0 stores an empty string, and any value not listed falls back to "en-gb".
				case 0x00:
					Network.Configuration.Language = string.Empty;
					break;
				case 0x05:
					Network.Configuration.Language = "cs-cz";
					break;
				case 0x06:
					Network.Configuration.Language = "da-dk";
					break;
				case 0x07:
					Network.Configuration.Language = "de-de";
					break;
				case 0x09:
					Network.Configuration.Language = "en-gb";
					break;
				case 0x0A:
					Network.Configuration.Language = "es-es";
					break;
				case 0x0B:
					Network.Configuration.Language = "fi-fi";
					break;
				case 0x0C:
					Network.Configuration.Language = "fr-fr";
					break;
				case 0x10:
					Network.Configuration.Language = "it-it";
					break;
				case 0x13:
					Network.Configuration.Language = "nl-nl";
					break;
				case 0x15:
					Network.Configuration.Language = "pl-pl";
					break;
				case 0x1d:
					Network.Configuration.Language = "sv-se";
					break;
				default:
					Network.Configuration.Language = "en-gb";
					break;
			}
			// The setting is stored at once, but it takes effect only after a restart, which the
			// user can accept or postpone here.
			if (MessageBox.Show(Texte.changeOptions + "\n\n" + Texte.changeOptionsRestart, Texte.changeOptionsTitel, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				Application.Restart();
		}

		private void manualToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// local language in appdata dir, then local language in program dir, then English in program dir
			string manualfilename = string.Empty;
			// The language code is the first two characters of the current culture's name, so
			// "de-DE" looks for a file ending in "_de.pdf".
			FileInfo fi = new FileInfo(AppDataManualsDirectory + "\\18-05.648_manual_" + System.Threading.Thread.CurrentThread.CurrentCulture.Name.Substring(0, 2) + ".pdf");
			if (fi.Exists)
				manualfilename = fi.FullName;
			else
			{
				fi = new FileInfo(AppManualsDirectory + "\\18-05.648_manual_" + System.Threading.Thread.CurrentThread.CurrentCulture.Name.Substring(0, 2) + ".pdf");
				if (fi.Exists)
					manualfilename = fi.FullName;
				else
				{
					fi = new FileInfo(AppManualsDirectory + "\\18-05.648_manual_en.pdf");
					if (fi.Exists)
						manualfilename = fi.FullName;
				}
			}
			if (manualfilename != string.Empty)
			{
				// Only a Win32Exception from starting the associated program is caught, and it is
				// written to the console without telling the user. If no file is found, nothing
				// happens.
				try
				{
					Process myProcess = new Process();
					myProcess.StartInfo.FileName = manualfilename;
					myProcess.Start();
				}
				catch (System.ComponentModel.Win32Exception myException)
				{
					Console.WriteLine("Manual-Error: " + myException.NativeErrorCode.ToString() + " " + myException.Message);
				}
			}
		}

		private void tsmiInfo_Click(object sender, EventArgs e)
		{
			// local language in appdata dir, then local language in program dir, then English in program dir
			string lang = System.Threading.Thread.CurrentThread.CurrentCulture.Name.Substring(0, 2);
			string infofilename = string.Empty;
			// The search order is the same as for the manual, using the "_display_" file names.
			FileInfo fi = new FileInfo(AppDataManualsDirectory + "\\18-05.648_display_" + lang + ".pdf");
			if (fi.Exists)
				infofilename = fi.FullName;
			else
			{
				fi = new FileInfo(AppManualsDirectory + "\\18-05.648_display_" + lang + ".pdf");
				if (fi.Exists)
					infofilename = fi.FullName;
				else
				{
					fi = new FileInfo(AppManualsDirectory + "\\18-05.648_display_en.pdf");
					if (fi.Exists)
						infofilename = fi.FullName;
				}
			}
			if (infofilename != string.Empty)
			{
				try
				{
					Process myProcess = new Process();
					myProcess.StartInfo.FileName = infofilename;
					myProcess.Start();
				}
				catch (System.ComponentModel.Win32Exception myException)
				{
					Console.WriteLine("Info-Error: " + myException.NativeErrorCode.ToString() + " " + myException.Message);
				}
			}
		}

		private void menuAbout_Activate(object sender, EventArgs e)
		{
			// The three version strings are joined with no separator.
			new AboutBox(CurrentVersion + UpdateVersion + BetaVersion).ShowDialog();
		}

		private void Navigator_Click(object sender, EventArgs e)
		{
			// change from basic mode to technician mode via a hidden keystroke
			if (ModifierKeys == Keys.Shift && (RunMode != A3kRunMode.Technician))
			{
				// ModifierKeys must equal Shift exactly, so Shift combined with another modifier
				// key does not switch modes.
				RunMode = A3kRunMode.Technician;
				SetA3kRunMode(RunMode);
			}
		}

		/// <summary>
		/// Handles visual changes regarding the display of network nodes.
		/// </summary>
		private void Navigator_SelectedPaneChanged(object sender, EventArgs e)
		{
			// Display control
			SetA3kRunMode(RunMode);
			// Revert unwanted changes from last view
			if (!pSchedulerRun.Visible) ControlCenterSet.Tables["Scheduler"].RejectChanges();
			// Each table whose panel is hidden has its pending edits rolled back, so unsaved
			// changes in a panel the user left are discarded.
			if (!pLogicCtrl.Visible) ControlCenterSet.Tables["Logic"].RejectChanges();
			if (!pMediaCtrlRun.Visible) ControlCenterSet.Tables["Media"].RejectChanges();
			if (Navigator.SelectedPane == PaneId)
			{
				richTextBoxProtocol.Visible = false;
				dgvTables.Visible = false;
				ovVoltageSensor3.Visible = lVoltageSensor3.Visible = false;
				nodeTab.Visible = true;
				idMenu.Visible = true;
				netMenu.Visible = false;
				eccMenu.Visible = false;
				menuTD.Visible = false;
				nodePanel.Visible = true;
				netPanel.Visible = false;
				nodeToolStrip.Visible = false;
				tsNodeOperating.Visible = false;
				tsNodeFlowDuration.Visible = false;
				tsNodeSensorRange.Visible = false;
				tsNodeTempAction.Visible = false;
				tlpLive1.Visible = false;
				groupBox70.Visible = false;
				// The tabs are cleared and added again, then SetChildIndex fixes their order. The
				// notes editor is included only in MasterMode, at index 6.
				nodeTab.TabPages.Clear();
				nodeTab.TabPages.AddRange(new TD.SandDock.TabPage[] { tabRelease, tabHFlush, tabSettings, tabChannel, tabNotes, tabIDFilter });
				if (MasterMode)
					nodeTab.TabPages.Add(tabNotesEditor);
				nodeTab.TabPages.SetChildIndex(tabRelease, 0);
				nodeTab.TabPages.SetChildIndex(tabHFlush, 1);
				nodeTab.TabPages.SetChildIndex(tabSettings, 2);
				nodeTab.TabPages.SetChildIndex(tabChannel, 3);
				nodeTab.TabPages.SetChildIndex(tabNotes, 4);
				nodeTab.TabPages.SetChildIndex(tabIDFilter, 5);
				if (MasterMode)
					nodeTab.TabPages.SetChildIndex(tabNotesEditor, 6);
				nodeTab.SelectedPage = tabSettings;
				// pseudo event auslösen
				if (Lb_IdListeLocal.Visible)
					Lb_IdListe_SelectedIndexChanged(Lb_IdListeLocal, null);
				else
					Lb_IdListe_SelectedIndexChanged(Lb_IdListeFilter, null);
				// Easy- Button
				SetEasyButton(false);
			}
			else
				if (Navigator.SelectedPane == PaneProtocol)
				{
					richTextBoxProtocol.Visible = false;
					dgvTables.Visible = false;
					MainFrame.Text = LastProtocolName;
					nodeTab.Visible = true;
					idMenu.Visible = false;
					netMenu.Visible = false;
					eccMenu.Visible = false;
					menuTD.Visible = false;
					nodePanel.Visible = true;
					netPanel.Visible = false;
					nodeToolStrip.Visible = false;
					tsNodeOperating.Visible = false;
					tsNodeFlowDuration.Visible = false;
					tsNodeSensorRange.Visible = false;
					tsNodeTempAction.Visible = false;
					tlpLive1.Visible = false;
					eccStartTD.Visible = false;
					eccStopTD.Visible = false;
					nodeTab.TabPages.Clear();
					nodeTab.TabPages.Add(tabReport);
					nodeTab.TabPages.SetChildIndex(tabReport, 0);
					nodeTab.SelectedPage = tabReport;
					// The tree is copied only when the network root has children.
					// tvReport.Nodes[0].Nodes[0] then needs the copied root to have at least one
					// child.
					if ((netTree.Nodes[0]).Nodes.Count > 0)
						CopyTree(netTree, tvReport);
					if (tvReport.Nodes.Count > 0)
					{
						tvReport.Nodes[0].Expand();
						tvReport.SelectedNode = tvReport.Nodes[0].Nodes[0];
					}
					// Easy- Button
					SetEasyButton(false);
				}
				else
					if (Navigator.SelectedPane == PaneLiveInfo)
					{
						richTextBoxProtocol.Visible = false;
						idMenu.Visible = false;
						netMenu.Visible = true;
						eccMenu.Visible = false;
						menuTD.Visible = false;
						nodeToolStrip.Visible = false;
						tsNodeOperating.Visible = false;
						tsNodeFlowDuration.Visible = false;
						tsNodeSensorRange.Visible = false;
						tsNodeTempAction.Visible = false;
						nodeTab.Visible = false;
						nodePanel.Visible = true;
						dgvTables.Dock = DockStyle.Fill;
						dgvTables.Visible = true;
						if ((netTree.Nodes[0]).Nodes.Count > 0)
							CopyTree(netTree, DBTree);
						if (DBTree.Nodes.Count > 0)
							DBTree.Nodes[0].Expand();
						// The grid binds to the LiveInfo member of its data source.
						dgvTables.DataMember = "LiveInfo";
						MainFrame.Text = LastNetDBName;
						// Easy- Button
						SetEasyButton(false);
					}
					else
						if (Navigator.SelectedPane == PaneControlCenter)
						{
							richTextBoxProtocol.Visible = false;
							dgvTables.Visible = false;
							MainFrame.Text = string.Empty;
							nodeTab.Visible = true;
							idMenu.Visible = false;
							netMenu.Visible = false;
							eccMenu.Visible = false;
							menuTD.Visible = false;
							nodePanel.Visible = true;
							netPanel.Visible = false;
							nodeToolStrip.Visible = false;
							tsNodeOperating.Visible = false;
							tsNodeFlowDuration.Visible = false;
							tsNodeSensorRange.Visible = false;
							tsNodeTempAction.Visible = false;
							tlpLive1.Visible = false;
							eccStartTD.Visible = false;
							eccStopTD.Visible = false;
							nodeTab.TabPages.Clear();
							nodeTab.TabPages.Add(tabScheduler);
							nodeTab.TabPages.Add(tabLogicCtrl);
							nodeTab.TabPages.Add(tabMediaCtrl);
							nodeTab.TabPages.SetChildIndex(tabScheduler, 0);
							nodeTab.TabPages.SetChildIndex(tabLogicCtrl, 1);
							nodeTab.TabPages.SetChildIndex(tabMediaCtrl, 2);
							nodeTab.SelectedPage = tabScheduler;
							// The check boxes in the two scheduler action group boxes are set
							// through SetControlsStat with false.
							SetControlsStat(false, gbSchedulerEmAction, "CheckBox");
							SetControlsStat(false, gbSchedulerEccAction, "CheckBox");
							if ((netTree.Nodes[0]).Nodes.Count > 0)
								CopyTree(netTree, tvControlCenter);
							if (tvControlCenter.Nodes.Count > 0)
								tvControlCenter.Nodes[0].Expand();
							SetEasyButton(false);
						}
						else
						{
							richTextBoxProtocol.Visible = false;
							dgvTables.Visible = false;
							// The network view is the only branch that calls SetEasyButton(true),
							// after netTree_AfterSelect has re-run for the current selection to
							// rebuild the node display.
							ovVoltageSensor3.Visible = lVoltageSensor3.Visible = true;
							nodeTab.Visible = true;
							// These lines only ever hide items. An item already hidden stays
							// hidden, and one that is visible stays so only in Expert or
							// Technician mode.
							nodeToolStrip.Visible = nodeToolStrip.Visible && (RunMode == A3kRunMode.Expert || RunMode == A3kRunMode.Technician);
							tsNodeOperating.Visible = tsNodeOperating.Visible && (RunMode == A3kRunMode.Expert || RunMode == A3kRunMode.Technician);
							tsNodeFlowDuration.Visible = tsNodeFlowDuration.Visible && (RunMode == A3kRunMode.Expert || RunMode == A3kRunMode.Technician);
							tsNodeSensorRange.Visible = tsNodeSensorRange.Visible && (RunMode == A3kRunMode.Expert || RunMode == A3kRunMode.Technician);
							tsNodeTempAction.Visible = tsNodeTempAction.Visible && (RunMode == A3kRunMode.Expert || RunMode == A3kRunMode.Technician);
							idMenu.Visible = false;
							netMenu.Visible = RunMode == A3kRunMode.Expert || RunMode == A3kRunMode.Technician;
							tlpLive1.Visible = true;
							if (nodeTab.TabPages.Contains(tabNotes))
								nodeTab.TabPages.Remove(tabNotes);
							if (nodeTab.TabPages.Contains(tabIDFilter))
								nodeTab.TabPages.Remove(tabIDFilter);
							if (nodeTab.TabPages.Contains(tabNotesEditor))
								nodeTab.TabPages.Remove(tabNotesEditor);
							// Easy- Button werden geprüft
							netTree_AfterSelect(null, new TreeViewEventArgs(netTree.SelectedNode));
							SetEasyButton(true);
						}
		}

		private void CopyTree(TreeView FromTreeView, TreeView ToTreeView)
		{
			// Only the first root and its subtree are copied, and only Name and Text are carried
			// over. Tags, images and check states are not copied.
			ToTreeView.Nodes.Clear();
			ToTreeView.Nodes.Add(FromTreeView.Nodes[0].Name, FromTreeView.Nodes[0].Text);
			TreeNode tn = ToTreeView.Nodes[0];
			foreach (TreeNode stn in FromTreeView.Nodes[0].Nodes)
				CopyTreeNode(stn, tn);
		}

		private void CopyTreeNode(TreeNode FromTreeNode, TreeNode ToTreeNode)
		{
			// LastNode is the node just added, so the recursion appends children depth-first in
			// their original order.
			ToTreeNode.Nodes.Add(FromTreeNode.Name, FromTreeNode.Text);
			TreeNode tn = ToTreeNode.LastNode;
			foreach (TreeNode stn in FromTreeNode.Nodes)
				CopyTreeNode(stn, tn);
		}

		/// <summary>
		/// Bestimmt die Sichtbarkeit des Contextmenüs: Flächen- und Netzknoten
		/// </summary>
		private void cmsNetTree_Opening(object sender, CancelEventArgs e)
		{
			bool Group = false;
			bool Master = false;
			bool ECC = false;
			// The first letter of the node's Name picks the kind of node: 'G' group, 'C' isle, 'N'
			// and 'S' nodes, and 'R' changes nothing.
			switch (netTree.SelectedNode.Name[0])
			{
				case 'G':
					Group = (netTree.SelectedNode.Text == Texte.FmSpecial);
					break;
				case 'C':
					// The web-server item depends on the selected isle's hardware ident number
					// equalling 1281.
					ECC = (this.SelectedIsle != null) && (this.SelectedIsle.HWIdentNr == 1281);	// V3000G3
					break;
				case 'N':
				case 'S':
					// The node is looked up by the part of the Name after its first two
					// characters. A group number above 9, other than 15, counts as a group: 12
					// gives true, while 9 and 15 give false.
					Node n = Network.GetNode(netTree.SelectedNode.Name.Substring(2));
					Group = (n.Group > 9) && !(n.Group == 15);
					Master = n.Serial == MultiConfigSerial;
					break;
				case 'R':
					break;
			}
			tsmiNetTreeEccWEBServer.Visible = tssNetTreeEccWEBServer.Visible = ECC;
			tsmiNetTreeReadID.Visible = tsmiNetTreeReadStatistics.Visible = !Master;
			// RunMode <= Technician compares enum values, so these items appear in Technician mode
			// and in any mode whose value is lower.
			tsmiNetTreeSendID.Visible = toolStripSeparator28.Visible = !Master && RunMode <= A3kRunMode.Technician;
			tsmiNetTreeChangeOperation.Visible = tsmiNetTreeChangeSet.Visible = toolStripSeparator29.Visible = tsmiNetTreeStartFlushing.Visible = !Master && !Group && RunMode <= A3kRunMode.Technician;
			tsmiNetTreeRemoveTemplate.Visible = Master;
		}

		private void tsmiNetTreeEccWEBServer_Click(object sender, EventArgs e)
		{
			// The URL is formed from the selected isle's address and handed to Process.Start,
			// which opens it with the system's default handler. The item is visible only when an
			// isle with that hardware ident number is selected.
			Process.Start("http://" + SelectedIsle.Address);
		}
	}
}
