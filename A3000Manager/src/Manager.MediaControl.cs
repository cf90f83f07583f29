/*
 * Event handlers for the media-control table on the manager form. Dropping a tree node onto the
 * editor fills the target fields (controller name and IP, EM group, name, serial), and the copy
 * button turns the current editor values into a new row of the "Media" table in ControlCenterSet.
 * The accept and reject buttons commit or roll back that table. The Start button switches between
 * editing and running and pushes each row's limits onto the matching nodes' Media settings, or
 * clears them. pMediaCtrl.Enabled is the shared mode flag: true means editing and false means
 * running, and pMediaCtrlRun is shown only while running.
 */
using System;
using System.Drawing.Printing;
using System.Data;
using System.Windows.Forms;
using System.Resources;
using System.ComponentModel;

using A3000;
using A3000.Properties;
using System.Collections.Generic;

#pragma warning disable MA0012 // Do not raise reserved exception type
#pragma warning disable RCS1192 // Unnecessary usage of verbatim string literal.
#pragma warning disable MA0011 // IFormatProvider is missing
#pragma warning disable MA0051 // Method is too long.
#pragma warning disable RCS1046 // Asynchronous method name should end with 'Async'.
#pragma warning disable IDE0060 // Entfernen Sie nicht verwendeten Parameter.
#pragma warning disable MA0016 // Prefer return collection abstraction instead of implementation.
#pragma warning disable S1066 // collapse();
#pragma warning disable S4277 //  Replace the usage of 'ISerializable' with 'System.Runtime.Serialization.SafeSerializationManager'.
#pragma warning disable MA0014
#pragma warning disable S125
#pragma warning disable MA0049 // Type name should not match containing namespace.
#pragma warning disable RCS1036 // Remove unnecessary blank line.


namespace A3000.Manager
{
    /// <summary>
    /// Displays network state.
    /// </summary>
    public partial class Manager : Form, IA3000Host
    {
        // Event-Handling


        /// <summary>
        /// Ziel eines Eintrages in das SchnellmenÃ¼ hat sich verÃ¤ndert
        /// </summary>
        /// <param name="sender">Sender des Events</param>
        private void tbMediaCtrl_DragDrop(System.Object sender, System.Windows.Forms.DragEventArgs e)
        {
            // Only drags that carry a TreeNode are handled; any other payload is ignored and the
            // fields stay unchanged.
            if (e.Data.GetDataPresent("System.Windows.Forms.TreeNode", false))
            {
                TreeNode tn = (TreeNode)e.Data.GetData("System.Windows.Forms.TreeNode");

                // The first character of the node's Name selects the kind of target: 'N' is a
                // single EM, 'C' is a whole isle and 'G' is one group inside an isle. Any other
                // character clears the editor.
                switch (tn.Name[0])
                {
                    // Node of EMs
                    case 'N':
                        // The node key is the Name after its first two characters. The serial,
                        // controller and names are then copied from the node found.
                        Node sn = Network.GetNode(tn.Name.Substring(2));
                        if (sn is not null)
                        {
                            // In the success branches the time spinners keep their values; only
                            // the failure branches reset them to 0.
                            tbMediaCtrlEccName.Text = ((Control)sn.ECC).Name;
                            tbMediaCtrlEccIp.Text = sn.ECC.IP.Address.ToString();
                            tbMediaCtrlEmGroup.Text = string.Empty;
                            tbMediaCtrlEmName.Text = ((Control)sn).Name;
                            tbMediaCtrlEmSerial.Text = sn.Serial;
                        }
                        else
                        {
                            tbMediaCtrlEccName.Text = string.Empty;
                            tbMediaCtrlEccIp.Text = string.Empty;
                            tbMediaCtrlEmGroup.Text = string.Empty;
                            tbMediaCtrlEmName.Text = string.Empty;
                            tbMediaCtrlEmSerial.Text = string.Empty;
                            nudMediaCtrlActTime.Value = 0;
                            nudMediaCtrlRunTime.Value = 0;
                        }
                        break;

                    // Node of Isle EMs
                    case 'C':
                        // Isles are looked up by the tree node's display Text, not by its Name.
                        // The group field is set to "*", which the Start handler reads as "all
                        // groups" (-1).
                        Hub cn = Network.GetIsle(tn.Text);
                        if (cn is not null)
                        {
                            tbMediaCtrlEccName.Text = ((Control)cn).Name;
                            tbMediaCtrlEccIp.Text = cn.IP?.Address.ToString() ?? string.Empty;
                            tbMediaCtrlEmGroup.Text = "*";
                            tbMediaCtrlEmName.Text = string.Empty;
                            tbMediaCtrlEmSerial.Text = string.Empty;
                        }
                        else
                        {
                            tbMediaCtrlEccName.Text = string.Empty;
                            tbMediaCtrlEccIp.Text = string.Empty;
                            tbMediaCtrlEmGroup.Text = string.Empty;
                            tbMediaCtrlEmName.Text = string.Empty;
                            tbMediaCtrlEmSerial.Text = string.Empty;
                            nudMediaCtrlActTime.Value = 0;
                            nudMediaCtrlRunTime.Value = 0;
                        }
                        break;

                    // Node of Group EMs
                    case 'G':
                        // A group node is resolved through its parent, the isle, so it must have a
                        // Parent. The group number is the last character of its Text.
                        cn = Network.GetIsle(tn.Parent.Text);
                        string g = tn.Text.Substring(tn.Text.Length - 1, 1);
                        // If that last character is not a digit, g becomes empty. The check below
                        // then treats the drop as invalid and clears the fields.
                        if (!int.TryParse(g, out _))
                            g = string.Empty;

                        if (cn is not null && g != string.Empty)
                        {
                            tbMediaCtrlEccName.Text = ((Control)cn).Name;
                            tbMediaCtrlEccIp.Text = cn.IP?.Address.ToString() ?? string.Empty;
                            tbMediaCtrlEmGroup.Text = g;
                            tbMediaCtrlEmName.Text = string.Empty;
                            tbMediaCtrlEmSerial.Text = string.Empty;
                        }
                        else
                        {
                            tbMediaCtrlEccName.Text = string.Empty;
                            tbMediaCtrlEccIp.Text = string.Empty;
                            tbMediaCtrlEmGroup.Text = string.Empty;
                            tbMediaCtrlEmName.Text = string.Empty;
                            tbMediaCtrlEmSerial.Text = string.Empty;
                            nudMediaCtrlActTime.Value = 0;
                            nudMediaCtrlRunTime.Value = 0;
                        }
                        break;

                    default:
                        tbMediaCtrlEccName.Text = string.Empty;
                        tbMediaCtrlEccIp.Text = string.Empty;
                        tbMediaCtrlEmGroup.Text = string.Empty;
                        tbMediaCtrlEmName.Text = string.Empty;
                        tbMediaCtrlEmSerial.Text = string.Empty;
                        nudMediaCtrlActTime.Value = 0;
                        nudMediaCtrlRunTime.Value = 0;
                        break;
                }
            }
        }

        /// <summary>
        /// Accept all SchnellmenÃ¼ changes
        /// </summary>
        /// <param name="sender">Sender des Events</param>
        /// <param name="e">EventArgs</param>
        private void bntsbMediaAccept_Click(System.Object sender, System.EventArgs e)
        {
            // Moving focus to the navigator and calling EndEdit pushes any value still being
            // edited in a bound control into the current row. Without this, that edit would be
            // left out of AcceptChanges.
            bnMedia.Focus();
            bnMedia.BindingSource.EndEdit();
            // AcceptChanges marks every row of the Media table as unchanged. It becomes the new
            // baseline that a later RejectChanges returns to.
            ControlCenterSet.Tables["Media"].AcceptChanges();
        }

        /// <summary>
        /// Reject all SchnellmenÃ¼ changes
        /// </summary>
        /// <param name="sender">Sender des Events</param>
        /// <param name="e">EventArgs</param>
        private void bntsbMediaReject_Click(System.Object sender, System.EventArgs e)
        {
            bnMedia.Focus();
            bnMedia.BindingSource.EndEdit();
            // Because EndEdit runs first, the pending edit is committed into the row and then
            // undone along with every other change since the last AcceptChanges.
            ControlCenterSet.Tables["Media"].RejectChanges();
        }

        /// <summary>
        /// Copy selected SchnellmenÃ¼ item
        /// </summary>
        /// <param name="sender">Sender des Events</param>
        /// <param name="e">EventArgs</param>
        private void bntsbMediaCtrlCopy_Click(object sender, EventArgs e)
        {
            bnMedia.Focus();
            bnMedia.BindingSource.EndEdit();

            // The new row takes its values from the editor controls rather than from the selected
            // data row, so it copies what is on screen at this moment.
            DataTable mediatable = ControlCenterSet.Tables["Media"];
            DataRow dr = mediatable.NewRow();
            dr["ECCAddress"] = tbMediaCtrlEccIp.Text;
            dr["ECCName"] = tbMediaCtrlEccName.Text;
            dr["EMSerial"] = tbMediaCtrlEmSerial.Text;
            dr["EMName"] = tbMediaCtrlEmName.Text;
            dr["EMGroup"] = tbMediaCtrlEmGroup.Text;
            // SelectedIndex is -1 when nothing is chosen, and that is stored as 0. Index 0 is
            // stored as 0 in any case.
            dr["Actuator"] = cobMediaCtrlActor.SelectedIndex > 0 ? cobMediaCtrlActor.SelectedIndex : 0;
            // The spinners hold decimals; the int casts drop any fraction. The Start handler
            // unboxes these columns as int, so they must stay Int32.
            dr["ActMIN"] = (int)nudMediaCtrlActMIN.Value;
            dr["ActMAX"] = (int)nudMediaCtrlActMAX.Value;
            dr["ActTime"] = (int)nudMediaCtrlActTime.Value;
            dr["RunMIN"] = (int)nudMediaCtrlRunMIN.Value;
            dr["RunMAX"] = (int)nudMediaCtrlRunMAX.Value;
            dr["RunTime"] = (int)nudMediaCtrlRunTime.Value;
            // The row is added with state Added, until the next accept, reject or Start.
            mediatable.Rows.Add(dr);
        }

        /// <summary>
        /// Start or Stop SchnellmenÃ¼s
        /// </summary>
        /// <param name="sender">Sender des Events</param>
        /// <param name="e">EventArgs</param>
        private void bntsbMediaCtrlStart_Click(object sender, EventArgs e)
        {
            bnMedia.Focus();
            bnMedia.BindingSource.EndEdit();
            DataTable dt = ControlCenterSet.Tables["Media"];
            // Changes are accepted before the mode flips, so the rows applied below are exactly
            // the committed table.
            dt.AcceptChanges();

            // Toggling the editor panel switches the mode. After this line, Enabled == false means
            // media control is now running.
            pMediaCtrl.Enabled = !pMediaCtrl.Enabled;
            // The button shows the action it will perform next: "Start" while editing and "Stop"
            // while running.
            bntsbMediaStart.Text = pMediaCtrl.Enabled ? A3000.Manager.Properties.Texte.Start : A3000.Manager.Properties.Texte.Stop;
            // Setting AddNewItem and DeleteItem to null while running detaches the navigator's add
            // and delete buttons, so rows cannot be added or removed.
            bnMedia.AddNewItem = pMediaCtrl.Enabled ? bnMediaAddNewItem : null;
            bnMedia.DeleteItem = pMediaCtrl.Enabled ? bnMediaDeleteItem : null;

            pMediaCtrlRun.Visible = !pMediaCtrl.Enabled;
            // The chained assignment gives accept, reject and copy the editing flag; flag then
            // carries the same value to the navigator's add and delete buttons.
            bool flag = bntsbMediaAccept.Enabled = bntsbMediaReject.Enabled = bntsbMediaCopy.Enabled = pMediaCtrl.Enabled;
            bnMediaDeleteItem.Enabled = flag;
            bnMediaAddNewItem.Enabled = flag;

            // Schnellmenü Werte an EM übergeben
            foreach (DataRow dr in dt.Rows)
            {
                List<Node> nodes = new();
                // A non-empty EMGroup means a row aimed at an isle or group; an empty one means a
                // single EM found by serial. "*" becomes group -1, and any other group text must
                // parse as an integer or Convert.ToInt32 throws.
                if ((dr["EMGroup"].ToString() != string.Empty))
                {
                    // Network.SortByECC decides how the controller is looked up: by IP address
                    // (ECCAddress) or by folder name (ECCName).
                    if (Network.SortByECC)
                    {
                        nodes = Network.GetNodeList(Network.GetECC(dr["ECCAddress"].ToString()), dr["EMGroup"].ToString() == "*" ? -1 : Convert.ToInt32(dr["EMGroup"].ToString(), null), 0, false, false, false);
                    }
                    else
                    {
                        nodes = Network.GetNodeList(Network.GetFolder(dr["ECCName"].ToString()), dr["EMGroup"].ToString() == "*" ? -1 : Convert.ToInt32(dr["EMGroup"].ToString(), null), 0, false, false, false);
                    }
                }
                else
                {
                    // GetNode may return null for an unknown serial. The list then holds one null
                    // entry, which is why both loops below check each node.
                    nodes.Add(Network.GetNode(dr["EMSerial"].ToString()));
                }

                if (nodes.Count > 0)
                {
                    // Schnellmenü ist aktiv -> Beim EMs die Überwachungsfunktion ein und alle Werte übergeben
                    if (!pMediaCtrl.Enabled)
                    {
                        foreach (Node node in nodes)
                        {
                            if (node is not null)
                            {
                                node.Media.ActTime = (int)dr["ActTime"];
                                node.Media.RunTime = (int)dr["RunTime"];
                                // The actuator is set only if at least one of the two times is
                                // positive. For example, ActTime 0 and RunTime 30 still keeps the
                                // row's actuator, while 0 and 0 stores actuator 0.
                                node.Media.Actor = node.Media.ActTime > 0 || node.Media.RunTime > 0 ? (int)dr["Actuator"] : 0;
                                if (node.Media.ActTime > 0)
                                {
                                    node.Media.ActMIN = (int)dr["ActMIN"];
                                    node.Media.ActMAX = (int)dr["ActMAX"];
                                    // A positive time sets the minimum and maximum limits and
                                    // starts its check at the current time. A zero time clears the
                                    // limits and sets the check time to DateTime.MinValue.
                                    node.Media.CheckActTime = DateTime.Now;
                                }
                                else
                                {
                                    node.Media.ActMIN = 0;
                                    node.Media.ActMAX = 0;
                                    node.Media.CheckActTime = DateTime.MinValue;
                                }

                                if (node.Media.RunTime > 0)
                                {
                                    node.Media.RunMIN = (int)dr["RunMIN"];
                                    node.Media.RunMAX = (int)dr["RunMAX"];
                                    node.Media.CheckRunTime = DateTime.Now;
                                }
                                else
                                {
                                    node.Media.RunMIN = 0;
                                    node.Media.RunMAX = 0;
                                    node.Media.CheckRunTime = DateTime.MinValue;
                                }
                            }
                        }
                    }
                    // Schnellmenü ist inaktiv -> Beim EMs die Überwachungsfunktion aus, alle Werte auf 0/Min
                    else
                    {
                        foreach (Node node in nodes)
                        {
                            if (node is not null)
                            {
                                // When stopping, every monitored value on each targeted node is
                                // reset: the actuator, both check times, and all limits and times.
                                node.Media.Actor = 0;
                                node.Media.CheckActTime = node.Media.CheckRunTime = DateTime.MinValue;
                                node.Media.ActMIN = 0;
                                node.Media.ActMAX = 0;
                                node.Media.ActTime = 0;
                                node.Media.RunMIN = 0;
                                node.Media.RunMAX = 0;
                                node.Media.RunTime = 0;
                            }
                        }
                    }
                }
            }

            // Schnellmenü-Status speichern
            Network.Configuration.CCRunState = pMediaCtrlRun.Visible ? Network.Configuration.CCRunState | 4 : Network.Configuration.CCRunState & ~4;

            //Schnellmenü Event logging
            LogEvent.Add(CurrentVersion, CurrentSoftware, "MNr", "Control Center", pMediaCtrlRun.Visible ? "Start MediaControl" : "Stop MediaControl");
        }

        /// <summary>
        /// Control SchnellmenÃ¼-Buttons
        /// </summary>
        /// <param name="sender">Sender des Events</param>
        /// <param name="e">EventArgs</param>
        private void bnMediaDeleteItem_EnabledChanged(object sender, EventArgs e)
        {
            // The navigator itself enables and disables its delete item, for example when the
            // bound list becomes empty. This handler makes the copy button and the editor panel
            // follow that state.
            bnMedia.Focus();
            // While running, the run panel is visible, so Start stays usable as the stop button
            // even though the delete item was disabled by the Start handler.
            bntsbMediaStart.Enabled = pMediaCtrlRun.Visible || bnMediaDeleteItem.Enabled;
            // Because this handler and the Start handler both set pMediaCtrl.Enabled to the delete
            // item's enabled state, the mode flag stays consistent when either one runs.
            bntsbMediaCopy.Enabled = pMediaCtrl.Enabled = bnMediaDeleteItem.Enabled;
        }

        private void PaneProtocol_Click(object sender, EventArgs e)
        {
        }

        #region Designer generated code

        /// <summary>
        /// Releases the managed resources used by the form and optionally releases the unmanaged resources.
        /// </summary>
        /// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged
        /// resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on an explicit Dispose call (disposing
            // true) and only if the designer created it. base.Dispose runs in every case.
            if (disposing && components is not null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Designer generated code
    }
}
