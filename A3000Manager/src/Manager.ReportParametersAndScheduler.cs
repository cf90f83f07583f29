/*
 * Copies form state to and from data stores and drives the scheduler tab. Report settings are
 * packed into one row of ReportSet's "Report" table and saved as XML, or read back from XML into
 * the same controls. ProjectDirectory and LastProjectName are updated by both file dialogs. Custom
 * ECC input/output settings are copied between controls and SelectedIsle.CustomInfo. On the
 * scheduler tab, dropping a tree node fills the target fields and the navigator buttons edit the
 * "Scheduler" table; pScheduler.Enabled means "editing, not running", and the start button flips
 * it together with the timer, the navigator and a run-state bit.
 */
using System;
using System.Data.SqlClient;
using System.Net.Sockets;
using System.Windows.Forms;
using System.IO;
using System.Data.OleDb;
using System.Data;

using A3000.Manager.Properties;
using CrystalDecisions.Windows.Forms;
using CrystalDecisions.Shared;

using A3000;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace A3000.Manager
{
    public partial class Manager : Form, IA3000Host
    {
        /// <summary>
        /// Rebuilds the "Report" table as one row holding every report-setting control, then asks
        /// for a file and writes the whole ReportSet there; LoadeReportParameterFields reads the
        /// same column names back.
        /// </summary>
        private void SaveReportParameterFields()
        {
            DataTable table = this.ReportSet.Tables["Report"];

            // Clearing first keeps exactly one row in the table, so the loader's read of row 0
            // always finds the latest settings rather than an older row.
            table.Clear();
            // Check boxes are stored as bool and text controls as string; the loader casts the
            // check-box columns back with (bool), so their types must stay in step.
            DataRow row = table.NewRow();

            row["REPORT-Page1"] = this.chbReportKopf.Checked;
            row["REPORT-Page2"] = this.chbReportKonfig.Checked;
            row["REPORT-Page3"] = this.chbReportEccs.Checked;
            row["REPORT-Page4"] = this.chbReportModule.Checked;
            row["REPORT-PageStatusStatistics"] = this.chbReportFittings.Checked;
            row["REPORT-Page5"] = this.chbReportIDInfo.Checked;
            row["REPORT-Page6"] = this.chbReportUnterschrift.Checked;
            row["REPORT-Addressee"] = this.chbReportAddressee.Checked;
            row["REPORT-Typ"] = this.cbReportTyp.Text;

            row["COMPANY-Telsavex"] = this.chbReportHeaderTelsavex.Checked;
            row["COMPANY-Name"] = this.tbReportCompanyName.Text;
            row["COMPANY-Street"] = this.tbReportCompanyStreet.Text;
            row["COMPANY-City"] = this.tbReportCompanyLocation.Text;
            row["COMPANY-Phone"] = this.tbReportCompanyPhone.Text;
            row["COMPANY-Mail"] = this.tbReportCompanyMail.Text;
            row["COMPANY-Web"] = this.tbReportCompanyWeb.Text;
            row["COMPANY-More1"] = this.tbReportCompanyMore1.Text;

            row["PROJECT-Project-Name"] = this.tbProjectProObj.Text;
            row["PROJECT-Structure-Name"] = this.tbProjectStrUni.Text;
            row["PROJECT-Object-Nr"] = this.tbProjectObjNr.Text;
            row["PROJECT-Street"] = this.tbProjectStreet.Text;
            row["PROJECT-City"] = this.tbProjectLocation.Text;

            row["ORDERER-Name"] = this.tbOrdererName.Text;
            row["ORDERER-Name2"] = this.tbOrdererCustomerName.Text;
            row["ORDERER-Street"] = this.tbOrdererStreet.Text;
            row["ORDERER-City"] = this.tbOrdererLocation.Text;
            row["ORDERER-Phone"] = this.tbOrdererPhone.Text;
            row["ORDERER-Contact"] = this.tbOrdererCustomerName.Text;

            row["TECHNICIAN-Name"] = this.tbTechnicianName.Text;
            row["TECHNICIAN-Phone"] = this.tbTechnicianPhone.Text;

            row["CUSTOMER-Name"] = this.tbCustomerName.Text;
            row["CUSTOMER-Phone"] = this.tbCustomerPhone.Text;

            row["CONFIG-TD1"] = this.cbConfigTd1.Checked;
            row["CONFIG-TD2"] = this.cbConfigTd2.Checked;
            row["CONFIG-TD3"] = this.cbConfigTd3.Checked;
            row["CONFIG-TD4"] = this.cbConfigTd4.Checked;
            row["CONFIG-TD-Info"] = this.tbConfigTd.Text;
            row["CONFIG-HYG1"] = this.cbConfigHyg1.Checked;
            row["CONFIG-HYG2"] = this.cbConfigHyg2.Checked;
            row["CONFIG-HYG3"] = this.cbConfigHyg3.Checked;
            row["CONFIG-HYG4"] = this.cbConfigHyg4.Checked;
            row["CONFIG-HYG-Info"] = this.tbConfigHyg.Text;
            row["CONFIG-CLN1"] = this.cbConfigClean1.Checked;
            row["CONFIG-CLN2"] = this.cbConfigClean2.Checked;
            row["CONFIG-CLN3"] = this.cbConfigClean3.Checked;
            row["CONFIG-CLN4"] = this.cbConfigClean4.Checked;
            row["CONFIG-CLN-Info"] = this.tbConfigClean.Text;
            row["CONFIG-SET1"] = this.cbConfigSetRev1.Checked;
            row["CONFIG-SET2"] = this.cbConfigSetRev2.Checked;
            row["CONFIG-SET3"] = this.cbConfigSetRev3.Checked;
            row["CONFIG-SET4"] = this.cbConfigSetRev4.Checked;
            row["CONFIG-SET-Info"] = this.tbConfigSetRev.Text;
            row["CONFIG-PC1"] = this.cbConfigPc1.Checked;
            row["CONFIG-PC2"] = this.cbConfigPc2.Checked;
            row["CONFIG-PC3"] = this.cbConfigPc3.Checked;
            row["CONFIG-PC4"] = this.cbConfigPc4.Checked;
            row["CONFIG-PC-Info"] = this.tbConfigPc.Text;
            row["CONFIG-Components"] = this.tbConfigComponents.Text;

            row["SERVICE-Transfer"] = this.cbExecutedTraDoc.Checked;
            row["SERVICE-Transfer-Info"] = this.tbExecutedTraDoc.Text;
            row["SERVICE-Briefing"] = this.cbExecutedOpeBri.Checked;
            row["SERVICE-Briefing-Info"] = this.tbExecutedOpeBri.Text;
            row["SERVICE-Remarks"] = this.tbServiceRemarks.Text;

            row["PERSONNEL-Name1"] = this.tbPersonalName1.Text;
            row["PERSONNEL-Name2"] = this.tbPersonalName2.Text;
            row["PERSONNEL-Name3"] = this.tbPersonalName3.Text;
            row["PERSONNEL-Name4"] = this.tbPersonalName4.Text;
            row["PERSONNEL-Name5"] = this.tbPersonalName5.Text;

            // The row is added before the dialog opens; if the user cancels, the table still holds
            // this uncommitted row and nothing is written to disk.
            table.Rows.Add(row);

            SaveFileDialog sfDialog = new SaveFileDialog()
            {
                Title = this.tsbSaveReportSettings.ToolTipText,
                InitialDirectory = ProjectDirectory,
                Filter = "Report files (*.xml)|*.xml|All files (*.*)|*.*"
            };

            if (sfDialog.ShowDialog() == DialogResult.OK)
            {
                // Remembering the chosen folder and file name makes the next save or load dialog
                // open in the same place.
                FileInfo fi = new FileInfo(sfDialog.FileName);
                ProjectDirectory = fi.DirectoryName;
                LastProjectName = fi.Name;

                // Accepting changes first marks the row as unchanged, so the file holds plain
                // current values without pending row-state information.
                this.ReportSet.AcceptChanges();
                // WriteSchema embeds the table schema in the file; on reload it gives the columns
                // back their types, which the (bool) casts in the loader depend on.
                this.ReportSet.WriteXml(sfDialog.FileName, XmlWriteMode.WriteSchema);
            }
        }

        /// <summary>
        /// Reads a report-settings XML file chosen by the user into ReportSet and pushes the first
        /// row of its "Report" table back into the report controls, the reverse of
        /// SaveReportParameterFields.
        /// </summary>
        private void LoadeReportParameterFields()
        {
            OpenFileDialog ofDialog = new OpenFileDialog()
            {
                Title = this.tsbLoadReportSettings.ToolTipText,
                InitialDirectory = ProjectDirectory,
                Filter = "Report files (*.xml)|*.xml|All files (*.*)|*.*"
            };

            if (ofDialog.ShowDialog() == DialogResult.OK)
            {
                FileInfo fi = new FileInfo(ofDialog.FileName);
                ProjectDirectory = fi.DirectoryName;
                LastProjectName = fi.Name;

                // Clearing the data set first keeps rows from an earlier file from mixing with the
                // new file's rows.
                this.ReportSet.Clear();
                // ReadXml sits outside the try below, so an exception from a file it cannot parse
                // goes to the caller and no control is changed.
                this.ReportSet.ReadXml(ofDialog.FileName);
                this.ReportSet.AcceptChanges();

                DataTable table = this.ReportSet.Tables["Report"];

                // An empty "Report" table leaves every control untouched.
                if (table.Rows.Count > 0)
                {
                    DataRow row = table.Rows[0];

                    // The assignments run in order, so the first failure (a missing column, a
                    // DBNull, or a value that is not bool where a cast expects one) stops the
                    // rest. Controls above the failing line keep their new values and those below
                    // keep their old ones.
                    try
                    {
                        this.chbReportKopf.Checked = (bool)row["REPORT-Page1"];
                        this.chbReportKonfig.Checked = (bool)row["REPORT-Page2"];
                        this.chbReportEccs.Checked = (bool)row["REPORT-Page3"];
                        this.chbReportModule.Checked = (bool)row["REPORT-Page4"];
                        this.chbReportFittings.Checked = (bool)row["REPORT-PageStatusStatistics"];
                        this.chbReportIDInfo.Checked = (bool)row["REPORT-Page5"];
                        this.chbReportUnterschrift.Checked = (bool)row["REPORT-Page6"];
                        this.chbReportAddressee.Checked = (bool)row["REPORT-Addressee"];
                        this.cbReportTyp.Text = row["REPORT-Typ"].ToString();


                        this.chbReportHeaderTelsavex.Checked = (bool)row["COMPANY-Telsavex"];
                        this.tbReportCompanyName.Text = row["COMPANY-Name"].ToString();
                        this.tbReportCompanyStreet.Text = row["COMPANY-Street"].ToString();
                        this.tbReportCompanyLocation.Text = row["COMPANY-City"].ToString();
                        this.tbReportCompanyPhone.Text = row["COMPANY-Phone"].ToString();
                        this.tbReportCompanyMail.Text = row["COMPANY-Mail"].ToString();
                        this.tbReportCompanyWeb.Text = row["COMPANY-Web"].ToString();
                        this.tbReportCompanyMore1.Text = row["COMPANY-More1"].ToString();

                        this.tbProjectProObj.Text = row["PROJECT-Project-Name"].ToString();
                        this.tbProjectStrUni.Text = row["PROJECT-Structure-Name"].ToString();
                        this.tbProjectObjNr.Text = row["PROJECT-Object-Nr"].ToString();
                        this.tbProjectStreet.Text = row["PROJECT-Street"].ToString();
                        this.tbProjectLocation.Text = row["PROJECT-City"].ToString();

                        this.tbOrdererName.Text = row["ORDERER-Name"].ToString();
                        this.tbOrdererCustomerName.Text = row["ORDERER-Name2"].ToString();
                        this.tbOrdererStreet.Text = row["ORDERER-Street"].ToString();
                        this.tbOrdererLocation.Text = row["ORDERER-City"].ToString();
                        this.tbOrdererPhone.Text = row["ORDERER-Phone"].ToString();
                        this.tbOrdererCustomerName.Text = row["ORDERER-Contact"].ToString();

                        this.tbTechnicianName.Text = row["TECHNICIAN-Name"].ToString();
                        this.tbTechnicianPhone.Text = row["TECHNICIAN-Phone"].ToString();

                        this.tbCustomerName.Text = row["CUSTOMER-Name"].ToString();
                        this.tbCustomerPhone.Text = row["CUSTOMER-Phone"].ToString();

                        this.cbConfigTd1.Checked = (bool)row["CONFIG-TD1"];
                        this.cbConfigTd2.Checked = (bool)row["CONFIG-TD2"];
                        this.cbConfigTd3.Checked = (bool)row["CONFIG-TD3"];
                        this.cbConfigTd4.Checked = (bool)row["CONFIG-TD4"];
                        this.tbConfigTd.Text = row["CONFIG-TD-Info"].ToString();
                        this.cbConfigHyg1.Checked = (bool)row["CONFIG-HYG1"];
                        this.cbConfigHyg2.Checked = (bool)row["CONFIG-HYG2"];
                        this.cbConfigHyg3.Checked = (bool)row["CONFIG-HYG3"];
                        this.cbConfigHyg4.Checked = (bool)row["CONFIG-HYG4"];
                        this.tbConfigHyg.Text = row["CONFIG-HYG-Info"].ToString();
                        this.cbConfigClean1.Checked = (bool)row["CONFIG-CLN1"];
                        this.cbConfigClean2.Checked = (bool)row["CONFIG-CLN2"];
                        this.cbConfigClean3.Checked = (bool)row["CONFIG-CLN3"];
                        this.cbConfigClean4.Checked = (bool)row["CONFIG-CLN4"];
                        this.tbConfigClean.Text = row["CONFIG-CLN-Info"].ToString();
                        this.cbConfigSetRev1.Checked = (bool)row["CONFIG-SET1"];
                        this.cbConfigSetRev2.Checked = (bool)row["CONFIG-SET2"];
                        this.cbConfigSetRev3.Checked = (bool)row["CONFIG-SET3"];
                        this.cbConfigSetRev4.Checked = (bool)row["CONFIG-SET4"];
                        this.tbConfigSetRev.Text = row["CONFIG-SET-Info"].ToString();
                        this.cbConfigPc1.Checked = (bool)row["CONFIG-PC1"];
                        this.cbConfigPc2.Checked = (bool)row["CONFIG-PC2"];
                        this.cbConfigPc3.Checked = (bool)row["CONFIG-PC3"];
                        this.cbConfigPc4.Checked = (bool)row["CONFIG-PC4"];
                        this.tbConfigPc.Text = row["CONFIG-PC-Info"].ToString();
                        this.tbConfigComponents.Text = row["CONFIG-Components"].ToString();

                        this.cbExecutedTraDoc.Checked = (bool)row["SERVICE-Transfer"];
                        this.tbExecutedTraDoc.Text = row["SERVICE-Transfer-Info"].ToString();
                        this.cbExecutedOpeBri.Checked = (bool)row["SERVICE-Briefing"];
                        this.tbExecutedOpeBri.Text = row["SERVICE-Briefing-Info"].ToString();
                        this.tbServiceRemarks.Text = row["SERVICE-Remarks"].ToString();

                        this.tbPersonalName1.Text = row["PERSONNEL-Name1"].ToString();
                        this.tbPersonalName2.Text = row["PERSONNEL-Name2"].ToString();
                        this.tbPersonalName3.Text = row["PERSONNEL-Name3"].ToString();
                        this.tbPersonalName4.Text = row["PERSONNEL-Name4"].ToString();
                        this.tbPersonalName5.Text = row["PERSONNEL-Name5"].ToString();
                    }
                    catch (Exception Ex)
                    {
                        // The failure is only written to the console; the user sees no message.
                        Console.WriteLine("Load Report Settings" + Ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the eight input and eight output rows of the custom ECC panel into
        /// SelectedIsle.CustomInfo. Each row has an enabled flag (check box), a function text
        /// (combo box) and a notes text (text box). Does nothing when no isle is selected.
        /// </summary>
        public void SetCustomECC()
        {
            if (SelectedIsle != null)
            {
                // Index n of each control family maps to field n of CustomInfo, so Input3 takes
                // cbConfigEccInput3, coConfigEccInput3 and tbConfigEccInput3.
                SelectedIsle.CustomInfo.Input1 = cbConfigEccInput1.Checked;
                SelectedIsle.CustomInfo.Input2 = cbConfigEccInput2.Checked;
                SelectedIsle.CustomInfo.Input3 = cbConfigEccInput3.Checked;
                SelectedIsle.CustomInfo.Input4 = cbConfigEccInput4.Checked;
                SelectedIsle.CustomInfo.Input5 = cbConfigEccInput5.Checked;
                SelectedIsle.CustomInfo.Input6 = cbConfigEccInput6.Checked;
                SelectedIsle.CustomInfo.Input7 = cbConfigEccInput7.Checked;
                SelectedIsle.CustomInfo.Input8 = cbConfigEccInput8.Checked;

                SelectedIsle.CustomInfo.Input1Function = coConfigEccInput1.Text;
                SelectedIsle.CustomInfo.Input2Function = coConfigEccInput2.Text;
                SelectedIsle.CustomInfo.Input3Function = coConfigEccInput3.Text;
                SelectedIsle.CustomInfo.Input4Function = coConfigEccInput4.Text;
                SelectedIsle.CustomInfo.Input5Function = coConfigEccInput5.Text;
                SelectedIsle.CustomInfo.Input6Function = coConfigEccInput6.Text;
                SelectedIsle.CustomInfo.Input7Function = coConfigEccInput7.Text;
                SelectedIsle.CustomInfo.Input8Function = coConfigEccInput8.Text;

                SelectedIsle.CustomInfo.Input1Notes = tbConfigEccInput1.Text;
                SelectedIsle.CustomInfo.Input2Notes = tbConfigEccInput2.Text;
                SelectedIsle.CustomInfo.Input3Notes = tbConfigEccInput3.Text;
                SelectedIsle.CustomInfo.Input4Notes = tbConfigEccInput4.Text;
                SelectedIsle.CustomInfo.Input5Notes = tbConfigEccInput5.Text;
                SelectedIsle.CustomInfo.Input6Notes = tbConfigEccInput6.Text;
                SelectedIsle.CustomInfo.Input7Notes = tbConfigEccInput7.Text;
                SelectedIsle.CustomInfo.Input8Notes = tbConfigEccInput8.Text;

                // The outputs follow the same three-part pattern as the inputs.
                SelectedIsle.CustomInfo.Output1 = cbConfigEccOutput1.Checked;
                SelectedIsle.CustomInfo.Output2 = cbConfigEccOutput2.Checked;
                SelectedIsle.CustomInfo.Output3 = cbConfigEccOutput3.Checked;
                SelectedIsle.CustomInfo.Output4 = cbConfigEccOutput4.Checked;
                SelectedIsle.CustomInfo.Output5 = cbConfigEccOutput5.Checked;
                SelectedIsle.CustomInfo.Output6 = cbConfigEccOutput6.Checked;
                SelectedIsle.CustomInfo.Output7 = cbConfigEccOutput7.Checked;
                SelectedIsle.CustomInfo.Output8 = cbConfigEccOutput8.Checked;

                SelectedIsle.CustomInfo.Output1Function = coConfigEccOutput1.Text;
                SelectedIsle.CustomInfo.Output2Function = coConfigEccOutput2.Text;
                SelectedIsle.CustomInfo.Output3Function = coConfigEccOutput3.Text;
                SelectedIsle.CustomInfo.Output4Function = coConfigEccOutput4.Text;
                SelectedIsle.CustomInfo.Output5Function = coConfigEccOutput5.Text;
                SelectedIsle.CustomInfo.Output6Function = coConfigEccOutput6.Text;
                SelectedIsle.CustomInfo.Output7Function = coConfigEccOutput7.Text;
                SelectedIsle.CustomInfo.Output8Function = coConfigEccOutput8.Text;

                SelectedIsle.CustomInfo.Output1Notes = tbConfigEccOutput1.Text;
                SelectedIsle.CustomInfo.Output2Notes = tbConfigEccOutput2.Text;
                SelectedIsle.CustomInfo.Output3Notes = tbConfigEccOutput3.Text;
                SelectedIsle.CustomInfo.Output4Notes = tbConfigEccOutput4.Text;
                SelectedIsle.CustomInfo.Output5Notes = tbConfigEccOutput5.Text;
                SelectedIsle.CustomInfo.Output6Notes = tbConfigEccOutput6.Text;
                SelectedIsle.CustomInfo.Output7Notes = tbConfigEccOutput7.Text;
                SelectedIsle.CustomInfo.Output8Notes = tbConfigEccOutput8.Text;
            }
        }
        /// <summary>
        /// The reverse of SetCustomECC: fills the custom ECC controls from SelectedIsle.CustomInfo.
        /// With no isle selected the controls keep whatever they showed before.
        /// </summary>
        public void GetCustomECC()
        {
            if (SelectedIsle != null)
            {
                cbConfigEccInput1.Checked = SelectedIsle.CustomInfo.Input1;
                cbConfigEccInput2.Checked = SelectedIsle.CustomInfo.Input2;
                cbConfigEccInput3.Checked = SelectedIsle.CustomInfo.Input3;
                cbConfigEccInput4.Checked = SelectedIsle.CustomInfo.Input4;
                cbConfigEccInput5.Checked = SelectedIsle.CustomInfo.Input5;
                cbConfigEccInput6.Checked = SelectedIsle.CustomInfo.Input6;
                cbConfigEccInput7.Checked = SelectedIsle.CustomInfo.Input7;
                cbConfigEccInput8.Checked = SelectedIsle.CustomInfo.Input8;

                // Setting Text on a combo box shows the stored function text even when that text
                // is not one of its list items.
                coConfigEccInput1.Text = SelectedIsle.CustomInfo.Input1Function;
                coConfigEccInput2.Text = SelectedIsle.CustomInfo.Input2Function;
                coConfigEccInput3.Text = SelectedIsle.CustomInfo.Input3Function;
                coConfigEccInput4.Text = SelectedIsle.CustomInfo.Input4Function;
                coConfigEccInput5.Text = SelectedIsle.CustomInfo.Input5Function;
                coConfigEccInput6.Text = SelectedIsle.CustomInfo.Input6Function;
                coConfigEccInput7.Text = SelectedIsle.CustomInfo.Input7Function;
                coConfigEccInput8.Text = SelectedIsle.CustomInfo.Input8Function;

                tbConfigEccInput1.Text = SelectedIsle.CustomInfo.Input1Notes;
                tbConfigEccInput2.Text = SelectedIsle.CustomInfo.Input2Notes;
                tbConfigEccInput3.Text = SelectedIsle.CustomInfo.Input3Notes;
                tbConfigEccInput4.Text = SelectedIsle.CustomInfo.Input4Notes;
                tbConfigEccInput5.Text = SelectedIsle.CustomInfo.Input5Notes;
                tbConfigEccInput6.Text = SelectedIsle.CustomInfo.Input6Notes;
                tbConfigEccInput7.Text = SelectedIsle.CustomInfo.Input7Notes;
                tbConfigEccInput8.Text = SelectedIsle.CustomInfo.Input8Notes;

                cbConfigEccOutput1.Checked = SelectedIsle.CustomInfo.Output1;
                cbConfigEccOutput2.Checked = SelectedIsle.CustomInfo.Output2;
                cbConfigEccOutput3.Checked = SelectedIsle.CustomInfo.Output3;
                cbConfigEccOutput4.Checked = SelectedIsle.CustomInfo.Output4;
                cbConfigEccOutput5.Checked = SelectedIsle.CustomInfo.Output5;
                cbConfigEccOutput6.Checked = SelectedIsle.CustomInfo.Output6;
                cbConfigEccOutput7.Checked = SelectedIsle.CustomInfo.Output7;
                cbConfigEccOutput8.Checked = SelectedIsle.CustomInfo.Output8;

                coConfigEccOutput1.Text = SelectedIsle.CustomInfo.Output1Function;
                coConfigEccOutput2.Text = SelectedIsle.CustomInfo.Output2Function;
                coConfigEccOutput3.Text = SelectedIsle.CustomInfo.Output3Function;
                coConfigEccOutput4.Text = SelectedIsle.CustomInfo.Output4Function;
                coConfigEccOutput5.Text = SelectedIsle.CustomInfo.Output5Function;
                coConfigEccOutput6.Text = SelectedIsle.CustomInfo.Output6Function;
                coConfigEccOutput7.Text = SelectedIsle.CustomInfo.Output7Function;
                coConfigEccOutput8.Text = SelectedIsle.CustomInfo.Output8Function;

                tbConfigEccOutput1.Text = SelectedIsle.CustomInfo.Output1Notes;
                tbConfigEccOutput2.Text = SelectedIsle.CustomInfo.Output2Notes;
                tbConfigEccOutput3.Text = SelectedIsle.CustomInfo.Output3Notes;
                tbConfigEccOutput4.Text = SelectedIsle.CustomInfo.Output4Notes;
                tbConfigEccOutput5.Text = SelectedIsle.CustomInfo.Output5Notes;
                tbConfigEccOutput6.Text = SelectedIsle.CustomInfo.Output6Notes;
                tbConfigEccOutput7.Text = SelectedIsle.CustomInfo.Output7Notes;
                tbConfigEccOutput8.Text = SelectedIsle.CustomInfo.Output8Notes;
            }
        }

        /// <summary>
        /// Sets Enabled on every descendant of ctrl whose runtime type's short name equals
        /// typename, or on all descendants when typename is empty. ctrl itself is never changed.
        /// </summary>
        public void SetControlsStat(bool stat, System.Windows.Forms.Control ctrl, string typename)
        {
            foreach (System.Windows.Forms.Control control in ctrl.Controls)
            {
                // Recursing before testing the current control handles children depth-first, so
                // controls nested in panels and group boxes are reached too.
                this.SetControlsStat(stat, control, typename);

                Type ctrlTyp = control.GetType();

                // Type.Name is the class name without namespace and without base classes. For
                // example, "TextBox" matches a TextBox but not a control of a class derived from
                // it, whose Name differs.
                if (typename == string.Empty || ctrlTyp.Name == typename)
                {
                    control.Enabled = stat;
                }
            }
        }
        /// <summary>
        /// Sets Checked on every descendant whose exact type name is "CheckBox", at any depth below
        /// ctrl. ctrl itself is skipped, and classes derived from CheckBox do not match.
        /// </summary>
        public void SetControlsChecked(bool stat, System.Windows.Forms.Control ctrl)
        {
            foreach (System.Windows.Forms.Control control in ctrl.Controls)
            {
                // As in SetControlsStat, the recursion runs first so nested containers are covered
                // before the type test on the current control.
                this.SetControlsChecked(stat, control);

                if (control.GetType().Name == "CheckBox")
                {
                    ((CheckBox)control).Checked = stat;
                }
            }
        }

        /// <summary>
        /// Accepts any drag over the scheduler area as a copy; tbScheduler_DragDrop checks whether
        /// the dropped data is a tree node.
        /// </summary>
        private void tbScheduler_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Copy;
        }
        /// <summary>
        /// Fills the scheduler target fields from a tree node dropped from the network tree. The
        /// first character of the node's Name picks the kind of target: 'G' a group, 'C' a whole
        /// isle, 'N' a single node. An unknown target or a failed lookup resets the fields.
        /// </summary>
        private void tbScheduler_DragDrop(object sender, DragEventArgs e)
        {
            // Ermittle Informationen über die gezogene TreeNode-Instanz. 
            if (e.Data.GetDataPresent("System.Windows.Forms.TreeNode", false))
            {
                TreeNode nodeMove = (TreeNode)e.Data.GetData("System.Windows.Forms.TreeNode");
                Hub hub = null;

                // Each branch either fills the ECC name/IP and EM fields or runs the same reset
                // block. Only the reset blocks touch cobSchedulerEmAction and chbSchedulerActive,
                // so a successful drop keeps the EM action and active flag already chosen.
                switch (nodeMove.Name[0])
                {
                    case 'G':
                        {
                            // For a group node the isle is found by the text of its parent node.
                            hub = Network.GetIsle(nodeMove.Parent.Text);
                            // Only the last character of the node text is taken as the group
                            // number. Text ending in '3' gives group "3"; text ending in a
                            // non-digit empties it, which sends the drop to the reset branch.
                            string strText = nodeMove.Text.Substring(nodeMove.Text.Length - 1, 1);
                            int groupID;
                            if (!int.TryParse(strText, out groupID))
                                strText = string.Empty;

                            if (hub != null && strText != string.Empty)
                            {
                                this.tbSchedulerEccName.Text = hub.Name;
                                this.tbSchedulerEccIp.Text = hub.IP == null ? string.Empty : hub.IP.Address.ToString();
                                this.tbSchedulerEmGroup.Text = strText;
                                this.tbSchedulerEmName.Text = string.Empty;
                                this.tbSchedulerEmSerial.Text = string.Empty;
                                // Group targets take no isle-level action, so the ECC action combo
                                // is set to its first entry and locked.
                                this.cobSchedulerEccAction.SelectedIndex = 0;
                                this.cobSchedulerEccAction.Enabled = false;
                            }
                            else
                            {
                                this.tbSchedulerEccName.Text = string.Empty;
                                this.tbSchedulerEccIp.Text = string.Empty;
                                this.tbSchedulerEmGroup.Text = string.Empty;
                                this.tbSchedulerEmName.Text = string.Empty;
                                this.tbSchedulerEmSerial.Text = string.Empty;
                                this.cobSchedulerEmAction.SelectedIndex = 0;
                                this.cobSchedulerEccAction.SelectedIndex = 0;
                                this.cobSchedulerEccAction.Enabled = false;
                                this.chbSchedulerActive.Checked = false;
                            }
                        }
                        break;
                    case 'C':
                        {
                            // For an isle node the isle is looked up by the node's own text.
                            hub = Network.GetIsle(nodeMove.Text);

                            if (hub != null)
                            {
                                this.tbSchedulerEccName.Text = hub.Name;
                                this.tbSchedulerEccIp.Text = hub.IP == null ? string.Empty : hub.IP.Address.ToString();
                                // "*" in the group field stands for all groups of the isle. This
                                // is the only branch that enables the ECC action combo, and it
                                // does not change its current selection.
                                this.tbSchedulerEmGroup.Text = "*";
                                this.tbSchedulerEmName.Text = string.Empty;
                                this.tbSchedulerEmSerial.Text = string.Empty;
                                this.cobSchedulerEccAction.Enabled = true;
                            }
                            else
                            {
                                this.tbSchedulerEccName.Text = string.Empty;
                                this.tbSchedulerEccIp.Text = string.Empty;
                                this.tbSchedulerEmGroup.Text = string.Empty;
                                this.tbSchedulerEmName.Text = string.Empty;
                                this.tbSchedulerEmSerial.Text = string.Empty;
                                this.cobSchedulerEmAction.SelectedIndex = 0;
                                this.cobSchedulerEccAction.SelectedIndex = 0;
                                this.cobSchedulerEccAction.Enabled = false;
                                this.chbSchedulerActive.Checked = false;
                            }
                        }
                        break;
                    case 'N':
                        {
                            // The first two characters of the node name are dropped and the
                            // remainder is used as the key for the node lookup.
                            Node node = Network.GetNode(nodeMove.Name.Substring(2));

                            if (node != null)
                            {
                                // The isle fields come from the ECC the node belongs to. The group
                                // field stays empty because a single node is the target.
                                this.tbSchedulerEccName.Text = node.ECC.Name;
                                this.tbSchedulerEccIp.Text = node.ECC.IP == null ? string.Empty : node.ECC.IP.Address.ToString();
                                this.tbSchedulerEmGroup.Text = string.Empty;
                                this.tbSchedulerEmName.Text = node.Name;
                                this.tbSchedulerEmSerial.Text = node.Serial;
                                this.cobSchedulerEccAction.SelectedIndex = 0;
                                this.cobSchedulerEccAction.Enabled = false;
                            }
                            else
                            {
                                this.tbSchedulerEccName.Text = string.Empty;
                                this.tbSchedulerEccIp.Text = string.Empty;
                                this.tbSchedulerEmGroup.Text = string.Empty;
                                this.tbSchedulerEmName.Text = string.Empty;
                                this.tbSchedulerEmSerial.Text = string.Empty;
                                this.cobSchedulerEmAction.SelectedIndex = 0;
                                this.cobSchedulerEccAction.SelectedIndex = 0;
                                this.cobSchedulerEccAction.Enabled = false;
                                this.chbSchedulerActive.Checked = false;
                            }
                        }
                        break;
                    default:
                        {
                            this.tbSchedulerEccName.Text = string.Empty;
                            this.tbSchedulerEccIp.Text = string.Empty;
                            this.tbSchedulerEmGroup.Text = string.Empty;
                            this.tbSchedulerEmName.Text = string.Empty;
                            this.tbSchedulerEmSerial.Text = string.Empty;
                            this.cobSchedulerEmAction.SelectedIndex = 0;
                            this.cobSchedulerEccAction.SelectedIndex = 0;
                            this.cobSchedulerEccAction.Enabled = false;
                            this.chbSchedulerActive.Checked = false;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Commits the scheduler grid edits. Moving focus to the navigator makes the control being
        /// edited give up its pending value to the binding; EndEdit then closes the current row
        /// edit, so AcceptChanges includes that last change.
        /// </summary>
        private void bntsbSchedulerAccept_Click(object sender, EventArgs e)
        {
            this.bnScheduler.Focus();
            this.bnScheduler.BindingSource.EndEdit();

            this.ControlCenterSet.Tables["Scheduler"].AcceptChanges();
        }
        /// <summary>
        /// The same focus-and-EndEdit sequence, followed by RejectChanges. Values return to their
        /// state at the last AcceptChanges, and rows added since then, including copies made by
        /// bntsbSchedulerCopy_Click, are removed.
        /// </summary>
        private void bntsbSchedulerReject_Click(object sender, EventArgs e)
        {
            this.bnScheduler.Focus();
            this.bnScheduler.BindingSource.EndEdit();

            this.ControlCenterSet.Tables["Scheduler"].RejectChanges();
        }
        /// <summary>
        /// Adds a new Scheduler row built from the current editor controls rather than from the
        /// selected grid row. The row stays uncommitted until Accept, or until Start commits the
        /// table.
        /// </summary>
        private void bntsbSchedulerCopy_Click(object sender, EventArgs e)
        {
            this.bnScheduler.Focus();
            this.bnScheduler.BindingSource.EndEdit();

            DataTable table = this.ControlCenterSet.Tables["Scheduler"];
            DataRow row = table.NewRow();

            row["Active"] = this.chbSchedulerActive.Checked;
            row["Date"] = this.dtpSchedulerDate.Value;
            // Interval and DaysOfWeek are stored as combo indices, so the order of the combo items
            // is part of the stored format.
            row["Interval"] = this.cobSchedulerInterval.SelectedIndex;
            row["DaysOfWeek"] = this.cobSchedulerIntervalDay.SelectedIndex;
            row["ECCAddress"] = this.tbSchedulerEccIp.Text;
            row["ECCName"] = this.tbSchedulerEccName.Text;
            row["EMSerial"] = this.tbSchedulerEmSerial.Text;
            row["EMName"] = this.tbSchedulerEmName.Text;
            row["EMGroup"] = this.tbSchedulerEmGroup.Text;
            row["EMAction"] = this.cobSchedulerEmAction.SelectedIndex;
            // Dependent values are kept only for the action that uses them and are zero otherwise.
            // For example, with EmAction index 4 and the numeric box at 30, the row gets CheckTime
            // 30, OpMode 0 and OpCondition 0; with index 1 only OpMode is taken.
            row["OpMode"] = this.cobSchedulerEmAction.SelectedIndex == 1 ? this.cobSchedulerOpMode.SelectedIndex : 0;
            row["OpCondition"] = this.cobSchedulerEmAction.SelectedIndex == 2 ? this.cobSchedulerOpCondition.SelectedIndex : 0;
            row["CheckTime"] = this.cobSchedulerEmAction.SelectedIndex > 3 ? (int)this.nudSchedulerCheckTime.Value : 0;
            row["IsleAction"] = this.cobSchedulerEccAction.SelectedIndex;

            table.Rows.Add(row);
        }
        /// <summary>
        /// Toggles the scheduler between editing (pScheduler enabled) and running (run panel shown,
        /// timer on). Pending grid edits are committed first.
        /// </summary>
        private void bntsbSchedulerStart_Click(object sender, EventArgs e)
        {
            this.bnScheduler.Focus();
            this.bnScheduler.BindingSource.EndEdit();

            // When auto-start is active, the table is not committed here and the confirmation
            // below is skipped.
            if (!Network.Configuration.AutoStartActive)
            {
                DataTable table = this.ControlCenterSet.Tables["Scheduler"];
                // Committing here means Reject can no longer undo edits made before Start or Stop.
                table.AcceptChanges();

                DataRowCollection rows = table.Rows;
                bool reset = false;
                // pScheduler is enabled only while editing, so this check applies only when the
                // scheduler is about to start. It looks for any active row with an isle action
                // above zero.
                if (this.pScheduler.Enabled)
                {
                    foreach (DataRow row in rows)
                    {
                        if ((bool)row["Active"] == true && (int)row["IsleAction"] > 0)
                            reset = true;
                    }
                }

                // Answering No returns before anything is toggled, so the scheduler stays in
                // editing mode.
                if (reset && MessageBox.Show(this.tabScheduler.Text + " - " + this.gbSchedulerEccAction.Text +
                        "\n\n" + Texte.AreYouSureTD1 + "\n\n" + Texte.AreYouSureTD2 + "\n\n" + Texte.AreYouSure, this.Text,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                    return;
            }

            // After this flip, pScheduler.Enabled true means stopped; every following setting is
            // derived from it.
            this.pScheduler.Enabled = !this.pScheduler.Enabled;
            // The button shows the action it will perform next: Start while stopped, Stop while
            // running.
            this.bntsbSchedulerStart.Text = this.pScheduler.Enabled ? Texte.Start : Texte.Stop;

            // Removing the navigator's add and delete items while running stops the navigator from
            // creating or deleting rows on its own while the timer works on the table.
            this.bnScheduler.AddNewItem = this.pScheduler.Enabled ? this.bnSchedulerAddNewItem : null;
            this.bnScheduler.DeleteItem = this.pScheduler.Enabled ? this.bnSchedulerDeleteItem : null;

            this.pSchedulerRun.Visible = !this.pScheduler.Enabled;
            this.bnSchedulerAddNewItem.Enabled = this.bnSchedulerDeleteItem.Enabled = this.bntsbSchedulerCopy.Enabled = this.bntsbSchedulerAccept.Enabled = this.bntsbSchedulerReject.Enabled = pScheduler.Enabled;
            // The timer runs only while the editing panel is disabled, that is, while the
            // scheduler is running.
            this.timerScheduler.Enabled = !this.pScheduler.Enabled;

            // Bit 0 of CCRunState marks the scheduler as running, and the other bits are kept. For
            // example, 0x06 becomes 0x07 on start, and 0x07 becomes 0x06 on stop.
            Network.Configuration.CCRunState = this.pSchedulerRun.Visible
                        ? Network.Configuration.CCRunState | 0x01
                        : Network.Configuration.CCRunState & ~0x01;

            // The log text depends on the timer state that was just set, so it records the new
            // state.
            A3000.Manager.Manager.LogEvent.Add(
                CurrentVersion, CurrentSoftware, "MNr", "Control Center", this.timerScheduler.Enabled ? "Start Scheduler" : "Stop Scheduler"
            );
        }
    }
}
