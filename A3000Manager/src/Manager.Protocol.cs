/*
 * Builds a multi-page commissioning protocol as text in the protocol rich text box, fills its
 * summary page from the loaded network model, and writes the text plus three CSV detail files to a
 * folder the user picks. Both menu handlers can first re-read node configurations if the user
 * agrees, and they stop early when that read fails. The create handler writes the pages in a fixed
 * order, separated by form-feed characters, and calls GetProtocolSummary for the third page. It
 * then saves the text and passes file names derived from the chosen name to the three detail
 * exporters. The save handler skips the text and only writes the CSV files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Timers;
using System.Windows.Forms;
using TD.SandDock;
using TD.Eyefinder;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;
using A3000.Manager.Properties;

namespace A3000.Manager
{
    public partial class Manager : Form, IA3000Host
    {
        #region Protocol Pane

        /// <summary>
        /// Regenerates the protocol from scratch on every call. The box is cleared below, so any
        /// edits made by hand in the pane are lost before the new template is written.
        /// </summary>
        private void createProtocolMenuItem_Click(object sender, EventArgs e)
        {
            // Answering Yes refreshes node data before it is summarised, and a false return from
            // ReadNodeConfigurations cancels the command with the box untouched. Answering No goes
            // on with whatever configuration is already loaded.
            if (MessageBox.Show(this, Texte.ReadConfig, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                if (ReadNodeConfigurations() == false)
                    return;

            richTextBoxProtocol.Clear();


            // Page 1 header: page label and current local time in the culture's default format.
            // Later pages repeat this pattern, each with its own DateTime.Now, so their stamps can
            // differ slightly.
            richTextBoxProtocol.AppendText("[" + Texte.Prot01Side1 + " / " + System.DateTime.Now.ToString() + "]" + "\n" + "\n" + "\n");
            // The sender's contact block is written as literal text, not taken from Texte like the
            // surrounding labels.
            richTextBoxProtocol.AppendText("Telsavex Dalnetro GmbH\n");
            richTextBoxProtocol.AppendText("Musterstraße 1\n");
            richTextBoxProtocol.AppendText("D-00000 Musterstadt\n\n");
            richTextBoxProtocol.AppendText("Tel. +49 (0) 0000 000-0\n");
            richTextBoxProtocol.AppendText("Fax  +49 (0) 0000 000-100\n");
            richTextBoxProtocol.AppendText("Mail info@company.example\n");
            richTextBoxProtocol.AppendText("Web  www.company.example\n\n");
            // Text is this form's caption, so the protocol records the program name as shown in
            // the title bar at creation time.
            richTextBoxProtocol.AppendText("Software: " + Text + "\n\n\n");

            richTextBoxProtocol.AppendText(Texte.Prot03Certificate + "\n\n");
            // "[_]" prints an empty tick box. The "..." fields further down are placeholders to be
            // filled in the editor or by hand.
            richTextBoxProtocol.AppendText("[_] " + Texte.Prot13ProjectCommissionning + " " + "\n\n");
            richTextBoxProtocol.AppendText("[_] " + Texte.Prot14PartCommissionning + " " + "\n\n");
            richTextBoxProtocol.AppendText("[_] " + Texte.Prot05Acceptance + "\n\n");
            richTextBoxProtocol.AppendText("[_] " + Texte.Prot06CurrentStatus + "\n\n");
            richTextBoxProtocol.AppendText("[_] " + Texte.Prot07Service + "\n\n\n");

            // Prot10Street and Prot11Location are used in both the site block and the orderer
            // block, so changing either text changes both.
            richTextBoxProtocol.AppendText(Texte.Prot11ProjectObject + ": ... " + "\n\n");
            richTextBoxProtocol.AppendText(Texte.Prot11StructureUnit + ": ... " + "\n\n");
            richTextBoxProtocol.AppendText(Texte.Prot11ObjectNr + ": ... " + "\n\n");
            richTextBoxProtocol.AppendText(Texte.Prot10Street + ": ... " + "\n\n");
            richTextBoxProtocol.AppendText(Texte.Prot11Location + ": ... " + "\n\n\n");

            richTextBoxProtocol.AppendText(Texte.Prot08Orderer + "\n\n");
            richTextBoxProtocol.AppendText(Texte.Prot09Name + ": ... " + "\n\n");
            richTextBoxProtocol.AppendText(Texte.Prot10Street + ": ... " + "\n\n");
            richTextBoxProtocol.AppendText(Texte.Prot11Location + ": ... " + "\n\n");
            richTextBoxProtocol.AppendText(Texte.Prot11Phone + ": ... " + "\n\n\n");

            richTextBoxProtocol.AppendText(Texte.Prot12TelsavexTechnician + ": ... " + "\n\n\n");


            // The leading '\f' marks a page break in the plain-text file. Pages 3 to 5 start the
            // same way.
            richTextBoxProtocol.AppendText('\f' + "[" + Texte.Prot01Side2 + " / " + System.DateTime.Now.ToString() + "]" + "\n" + "\n" + "\n");
            // Each check item follows the same five-line pattern: state, checked, OK, accepted,
            // remarks. Thermal disinfection uses Prot161configured as its state line; the next
            // three items use Prot211Initiated.
            richTextBoxProtocol.AppendText(Texte.Prot16ThermalDisinfection + "\n\n");
            richTextBoxProtocol.AppendText(Texte.Prot161configured + "\n");
            richTextBoxProtocol.AppendText(Texte.Prot17Checked + "\n");
            richTextBoxProtocol.AppendText(Texte.Prot18OK + "\n");
            richTextBoxProtocol.AppendText(Texte.Prot19Accepted + "\n");
            richTextBoxProtocol.AppendText(Texte.Prot20Remarks + ": ...\n\n");

            richTextBoxProtocol.AppendText(Texte.Prot23HygieneFlushing + "\n\n");
            richTextBoxProtocol.AppendText(Texte.Prot211Initiated + "\n");
            richTextBoxProtocol.AppendText(Texte.Prot17Checked + "\n");
            richTextBoxProtocol.AppendText(Texte.Prot18OK + "\n");
            richTextBoxProtocol.AppendText(Texte.Prot19Accepted + "\n");
            richTextBoxProtocol.AppendText(Texte.Prot20Remarks + ": ...\n\n");

            richTextBoxProtocol.AppendText(Texte.Prot22SwitchOff + "\n\n");
            richTextBoxProtocol.AppendText(Texte.Prot211Initiated + "\n");
            richTextBoxProtocol.AppendText(Texte.Prot17Checked + "\n");
            richTextBoxProtocol.AppendText(Texte.Prot18OK + "\n");
            richTextBoxProtocol.AppendText(Texte.Prot19Accepted + "\n");
            richTextBoxProtocol.AppendText(Texte.Prot20Remarks + ": ...\n\n");

            richTextBoxProtocol.AppendText(Texte.Prot21SetReversal + "\n\n");
            richTextBoxProtocol.AppendText(Texte.Prot211Initiated + "\n");
            richTextBoxProtocol.AppendText(Texte.Prot17Checked + "\n");
            richTextBoxProtocol.AppendText(Texte.Prot18OK + "\n");
            richTextBoxProtocol.AppendText(Texte.Prot19Accepted + "\n");
            richTextBoxProtocol.AppendText(Texte.Prot20Remarks + ": ...\n\n");


            // PC connection uses Prot241Realized as its state line. Document transfer and operator
            // briefing below keep only the executed and remarks lines.
            richTextBoxProtocol.AppendText(Texte.Prot24PcConnection + "\n\n");
            richTextBoxProtocol.AppendText(Texte.Prot241Realized + "\n");
            richTextBoxProtocol.AppendText(Texte.Prot17Checked + "\n");
            richTextBoxProtocol.AppendText(Texte.Prot18OK + "\n");
            richTextBoxProtocol.AppendText(Texte.Prot19Accepted + "\n");
            richTextBoxProtocol.AppendText(Texte.Prot20Remarks + ": ...\n\n");

            richTextBoxProtocol.AppendText(Texte.Prot25TransferDocuments + "\n\n");
            richTextBoxProtocol.AppendText(Texte.Prot251Executed + "\n");
            richTextBoxProtocol.AppendText(Texte.Prot20Remarks + ": ...\n\n");

            richTextBoxProtocol.AppendText(Texte.Prot26OperatorBriefing + "\n\n");
            richTextBoxProtocol.AppendText(Texte.Prot251Executed + "\n");
            richTextBoxProtocol.AppendText(Texte.Prot20Remarks + ": ...\n\n");


            // Page 3 is the only page built from live data. GetProtocolSummary appends straight
            // into this box, so its text lands between this header and the Details block.
            richTextBoxProtocol.AppendText('\f' + "[" + Texte.Prot01Side3 + " / " + System.DateTime.Now.ToString() + "]" + "\n" + "\n" + "\n");
            GetProtocolSummary( richTextBoxProtocol );

            richTextBoxProtocol.AppendText("[Details]" + "\n" + "\n");

            // These lines only point to the CSV files. The suffixes must stay in step with the
            // ones used after saving, so that the printed references name the files actually
            // written.
            richTextBoxProtocol.AppendText("\tECC's / Folders:" + "\n");
            richTextBoxProtocol.AppendText("\t" +"Details in CSV-" + Texte.Prot27File + " ..._Ecc.csv"  + "\n");
            richTextBoxProtocol.AppendText("\tEM's:" + "\n");
            richTextBoxProtocol.AppendText("\t" +"Details in CSV-" + Texte.Prot27File + " ..._Em.csv"   + "\n");
            richTextBoxProtocol.AppendText("\t" + Texte.Prot28EMsProgramStructure+":" + "\n");
            richTextBoxProtocol.AppendText("\t" +"Details in CSV-" + Texte.Prot27File + " ..._EmPs.csv" + "\n");


            // Page 4 holds five identical name and signature blocks for operators numbered 1 to 5.
            richTextBoxProtocol.AppendText('\f' + "[" + Texte.Prot01Side4 + " / " + System.DateTime.Now.ToString() + "]" + "\n" + "\n" + "\n");
            richTextBoxProtocol.AppendText(Texte.Prot29BriefingAccepted + "\n\n\n");
            richTextBoxProtocol.AppendText(Texte.Prot30Operator + " 1" + " \n\n");
            richTextBoxProtocol.AppendText("Name: ... " + "\n\n");
            richTextBoxProtocol.AppendText(Texte.Prot31DateSignature + ": ______________________________________________________ " + "\n\n\n");
            richTextBoxProtocol.AppendText(Texte.Prot30Operator + " 2" + " \n\n");
            richTextBoxProtocol.AppendText("Name: ... " + "\n\n");
            richTextBoxProtocol.AppendText(Texte.Prot31DateSignature + ": ______________________________________________________ " + "\n\n\n");
            richTextBoxProtocol.AppendText(Texte.Prot30Operator + " 3" + " \n\n");
            richTextBoxProtocol.AppendText("Name: ... " + "\n\n");
            richTextBoxProtocol.AppendText(Texte.Prot31DateSignature + ": ______________________________________________________ " + "\n\n\n");
            richTextBoxProtocol.AppendText(Texte.Prot30Operator + " 4" + " \n\n");
            richTextBoxProtocol.AppendText("Name: ... " + "\n\n");
            richTextBoxProtocol.AppendText(Texte.Prot31DateSignature + ": ______________________________________________________ " + "\n\n\n");
            richTextBoxProtocol.AppendText(Texte.Prot30Operator + " 5" + " \n\n");
            richTextBoxProtocol.AppendText("Name: ... " + "\n\n");
            richTextBoxProtocol.AppendText(Texte.Prot31DateSignature + ": ______________________________________________________ " + "\n\n\n");


            // Page 5 holds remarks lines, the acceptance line with today's date, and signature
            // blocks for the customer and the technician.
            richTextBoxProtocol.AppendText('\f' + "[" + Texte.Prot01Side5 + " / " + System.DateTime.Now.ToString() + "]" + "\n" + "\n" + "\n");
            richTextBoxProtocol.AppendText(Texte.Prot20Remarks + ": " + "\n\n");
            richTextBoxProtocol.AppendText("... " + "\n\n");
            richTextBoxProtocol.AppendText("... " + "\n\n");
            richTextBoxProtocol.AppendText("... " + "\n\n");
            richTextBoxProtocol.AppendText("... " + "\n\n\n\n");
            richTextBoxProtocol.AppendText(Texte.Prot32SystemAccepted + " " + "\n\n");
            // Unlike the page headers, this date uses ToLongDateString, so no time of day appears.
            richTextBoxProtocol.AppendText(Texte.Prot33Date + ": " + System.DateTime.Now.ToLongDateString() + "\n\n\n");
            richTextBoxProtocol.AppendText(Texte.Prot34Customer + " " + "\n\n");
            richTextBoxProtocol.AppendText("Name: ... " + "\n\n");
            richTextBoxProtocol.AppendText(Texte.Prot35Signature + ": ________________________________________________________ " + "\n\n\n");
            richTextBoxProtocol.AppendText(Texte.Prot12TelsavexTechnician + " " + "\n\n");
            richTextBoxProtocol.AppendText("Name: ... " + "\n\n");
            richTextBoxProtocol.AppendText(Texte.Prot35Signature + ": ________________________________________________________ " + "\n\n\n");
            richTextBoxProtocol.AppendText("\n\n");


            // The dialog opens in the last project directory. The txt filter is listed first, so
            // it is the default.
            SaveFileDialog SaveFileDlg = new SaveFileDialog();
            SaveFileDlg.Title = saveProtocolMenuItem.Text;
            SaveFileDlg.InitialDirectory = ProjectDirectory;
            SaveFileDlg.Filter = "Protocol files (*.txt)|*.txt|" + "All files (*.*)|*.*";

            if (SaveFileDlg.ShowDialog() == DialogResult.OK)
            {
                // PlainText writes the text without RTF formatting, and the form feeds stay in the
                // file as page breaks.
                richTextBoxProtocol.SaveFile(SaveFileDlg.FileName, RichTextBoxStreamType.PlainText);
                // Tag is set to false only after a successful save. Cancelling the dialog skips
                // this and every step down to the pane switch.
                richTextBoxProtocol.Tag = false;

                FileInfo ProtocolFolder = new FileInfo(SaveFileDlg.FileName);
                // Storing the chosen folder makes it the starting folder for the next dialog and
                // decides where the CSV files go.
                ProjectDirectory = ProtocolFolder.DirectoryName;
                LastProtocolName = ProtocolFolder.Name;
                MainFrame.Text = ProtocolFolder.Name;

                // Worked example: saving as C:\P\Site.txt produces C:\P\Site_Ecc.csv,
                // C:\P\Site_Em.csv and C:\P\Site_EmPs.csv, next to the text file.
                string FileNameWithoutExt = Path.GetFileNameWithoutExtension(SaveFileDlg.FileName);
                GetProtocolEccDetail(ProtocolFolder.DirectoryName + "\\" + FileNameWithoutExt + "_Ecc.csv");
                GetProtocolEmDetail(ProtocolFolder.DirectoryName + "\\" + FileNameWithoutExt + "_Em.csv");
                GetProtocolEmPsDetail(ProtocolFolder.DirectoryName + "\\" + FileNameWithoutExt + "_EmPs.csv");
            }

            // Selects the protocol pane, then calls the pane-change handler directly with null
            // sender and args. The handler therefore runs whether or not setting SelectedPane
            // raised its event.
            Navigator.SelectedPane = PaneProtocol;
            Navigator_SelectedPaneChanged(null, null);

        }
        /// <summary>
        /// Writes only the three CSV detail files, not the protocol text. It leaves the main frame
        /// caption, the box and the selected pane as they were.
        /// </summary>
        private void saveProtocolMenuItem_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(this, Texte.ReadConfig, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                if (ReadNodeConfigurations() == false)
                    return;
            SaveFileDialog SaveFileDlg = new SaveFileDialog();
            SaveFileDlg.Title = saveProtocolMenuItem.Text;
            SaveFileDlg.InitialDirectory = ProjectDirectory;
            // The chosen name supplies only a folder and a base name. Picking C:\P\Site.csv yields
            // C:\P\Site_Ecc.csv, Site_Em.csv and Site_EmPs.csv; this handler itself writes nothing
            // to Site.csv.
            SaveFileDlg.Filter = "Protocol files (*.csv)|*.csv|" + "All files (*.*)|*.*";

            if (SaveFileDlg.ShowDialog() == DialogResult.OK)
            {
                FileInfo ProtocolFolder = new FileInfo(SaveFileDlg.FileName);
                ProjectDirectory = ProtocolFolder.DirectoryName;
                // LastProtocolName takes the file name exactly as chosen, extension included.
                LastProtocolName = ProtocolFolder.Name;

                string FileNameWithoutExt = Path.GetFileNameWithoutExtension(SaveFileDlg.FileName);
                GetProtocolEccDetail(ProtocolFolder.DirectoryName + "\\"+ FileNameWithoutExt + "_Ecc.csv");
                GetProtocolEmDetail(ProtocolFolder.DirectoryName + "\\" + FileNameWithoutExt + "_Em.csv");
                GetProtocolEmPsDetail(ProtocolFolder.DirectoryName + "\\" + FileNameWithoutExt + "_EmPs.csv");
            }
        }

        /// <summary>
        /// Appends the summary page to the given editor. It covers placeholders for installed
        /// components, the folder names, and for each ECC its I/O placeholders, a tally of node
        /// types and the details of its function modules.
        /// </summary>
        private void GetProtocolSummary(RichTextBox ProtocolEditor)
        {
            // The empty catch means an exception ends the summary where it occurred. Text appended
            // before that point stays, and nothing is reported to the caller.
            try
            {
                ProtocolEditor.AppendText( "[" + Texte.ProtSum01Summary + "]" + "\n" + "\n");

                // Four placeholder lines where installed components are listed by hand.
                ProtocolEditor.AppendText(">> " + Texte.ProtSum02InstalledComponents + " :" + "\n" + "\n");
                ProtocolEditor.AppendText("   ... " + "\n" + "\n");
                ProtocolEditor.AppendText("   ... " + "\n" + "\n");
                ProtocolEditor.AppendText("   ... " + "\n" + "\n");
                ProtocolEditor.AppendText("   ... " + "\n" + "\n");

                //
                //Folder
                //
                ProtocolEditor.AppendText("\n");
                // The count is printed before sorting, which only reorders, so it matches the
                // names listed after it.
                ProtocolEditor.AppendText(">> Folder [" + Network.Folders.Count + "]" + "\n" + "\n");
                // Sorts the folder collection itself with Hub's comparison, so the new order
                // remains for any later use of Network.Folders. The ECC list below is handled the
                // same way.
                Network.Folders.Sort();
                foreach (Hub Ecc in Network.Folders)
                {
                    ProtocolEditor.AppendText("\tName: " + Ecc.Name + "\n");
                }
                ProtocolEditor.AppendText("\n" + "\n");

                //
                // ECC
                //
                ProtocolEditor.AppendText(">> ECC's [" + Network.ECCs.Count + "]" + "\n" + "\n");
                Network.ECCs.Sort();
                foreach (Hub Ecc in Network.ECCs)
                {
                    // The EM count in the ECC header comes from AliveNodes, not from the node list
                    // tallied below.
                    int iGroupSize = Ecc.AliveNodes;

                    // The header, the fixed input and output placeholders and the EM count appear
                    // only for an ECC with a Handler. The type tally and module details below are
                    // written for every ECC.
                    if (Ecc.Handler != null )
                    {
                        ProtocolEditor.AppendText(Ecc.Name + " [" + Ecc.Address + "]" + "\n" + "\n");

                        ProtocolEditor.AppendText("\t"+Texte.ProtSum03Input + " 1 (" + Texte.Prot16ThermalDisinfection + ") : ..." + "\n");
                        ProtocolEditor.AppendText("\t" + Texte.ProtSum03Input + " 2 (" + Texte.Prot23HygieneFlushing + ") : ..." + "\n");
                        ProtocolEditor.AppendText("\t" + Texte.ProtSum03Input + " 3 (" + Texte.Prot22SwitchOff + ") : ..." + "\n");
                        ProtocolEditor.AppendText("\t" + Texte.ProtSum03Input + " 4 (" + Texte.Prot21SetReversal + ") : ..." + "\n" + "\n");
                        ProtocolEditor.AppendText("\t" + Texte.ProtSum04Output + " 1 (" + Texte.Prot16ThermalDisinfection + ") : ..." + "\n");
                        ProtocolEditor.AppendText("\t" + Texte.ProtSum04Output + " 2 ("+Texte.Error+") : ..." + "\n" + "\n");

                        ProtocolEditor.AppendText("\t>> EM's [" + iGroupSize.ToString() + "]" + "\n" + "\n");
                    }

                    // This one list feeds both the type tally and the per-module details that
                    // follow.
                    List<Node> LocalNodeList = Network.GetNodeListName(Ecc, false);
                    // Tallies nodes by channel ID. Slot i counts IDs from i*1000 to i*1000+999,
                    // IDs 1 to 999 go to slot 99 instead of slot 0, and ID 0 lands in slot 0.
                    // Example: IDs 2500, 2010 and 500 give slot 2 = 2 and slot 99 = 1.
                    int[] LocalNodeIdCount = new int[100];
                    foreach (Node Em in LocalNodeList)
                    {
                        if (( Em.Channels.ID > 0 ) && ( Em.Channels.ID < 1000 ))
                        {
                            LocalNodeIdCount[99]++;
                        }
                        else
                        {
                            LocalNodeIdCount[Em.Channels.ID / 1000]++;
                        }
                    }
                    // Slots print in index order, so the 1 to 999 group (slot 99) comes last. Each
                    // non-empty slot prints its count and the IDInfoText entry at the same index.
                    // The "##" format drops leading zeros, so a count of 3 prints as "3".
                    for (int i = 0; i < 100; i++)
                    {
                        if (LocalNodeIdCount[i] > 0)
                        {
                            ProtocolEditor.AppendText("\t" + LocalNodeIdCount[i].ToString("##") + " x " + IDInfoText[i] +"\n");
                        }
                    }
                    ProtocolEditor.AppendText("\n");

                    foreach (Node Em in LocalNodeList)
                    {
                        int iGroup = Em.Group;
                        System.Text.StringBuilder HardwareID;

                        // Only nodes with Group above 9 are described; all others appear in the
                        // tally alone.
                        if (Em.Group > 9)
                        {
                            ProtocolEditor.AppendText("\t>> "+Texte.FunctionModule+"\n\n");

                            ProtocolEditor.AppendText("\tName = " + Em.Name + "\n");

                            // A ConfigRead of DateTime.MinValue counts as never read, and only a
                            // blank line follows the name.
                            if ( Em.ConfigRead != System.DateTime.MinValue)
                            {
                                // DEVICES
                                System.Text.StringBuilder SerialID;
                                // The serial is parsed as hex and reshown as eight decimal digits,
                                // with dots after the first and third digits and the original in
                                // angle brackets. For example, "1A2B" gives 6699, then "00006699",
                                // then "0.00.06699 <1A2B>". Serials of three characters or fewer
                                // print unchanged.
                                SerialID = new System.Text.StringBuilder(Em.Serial);
                                if (SerialID.Length > 3)
                                {
                                    SerialID.Replace(Em.Serial, Convert.ToInt32(Em.Serial, 16).ToString("00000000"));
                                    SerialID.Insert(1, ".");
                                    SerialID.Insert(4, ".");
                                    SerialID.Append( " <" + Em.Serial + ">" );
                                }
                                ProtocolEditor.AppendText("\t" + Texte.ProtSum06SerialID + " = " + SerialID + "\n");

                                //
                                // Firmware ID
                                //
                                ProtocolEditor.AppendText("\tFirmware ID = " + Em.Summary.FirmwareID + "\n");

                                //
                                // Hardware ID
                                //
                                HardwareID = new System.Text.StringBuilder(Em.Summary.HardwareID);
                                // Characters 2 and 3 of the hardware ID pick the device type text,
                                // and unknown codes leave it empty. The ID is then dotted like the
                                // serial and followed by its decimal value in hex, padded to four
                                // digits: "01023" becomes "0.10.23 <03FF> EM".
                                if (HardwareID.Length > 3)
                                {
                                    string DeviceType = string.Empty;
                                    switch (Em.Summary.HardwareID.Substring(1, 2))
                                    {
                                        case "01":
                                            DeviceType = "SM1";
                                            break;
                                        case "02":
                                            DeviceType = "SM2";
                                            break;
                                        case "03":
                                            DeviceType = "SM3";
                                            break;
                                        case "04":
                                            DeviceType = "SM4";
                                            break;
                                        case "05":
                                            DeviceType = "SM5";
                                            break;
                                        case "09":
                                            DeviceType = "SM2#";
                                            break;
                                        case "10":
                                            DeviceType = "EM";
                                            break;
                                        case "15":
                                            DeviceType = "LED";
                                            break;
                                    }
                                    HardwareID.Insert(1, ".");
                                    HardwareID.Insert(4, ".");
                                    HardwareID.Append( " <" + Convert.ToInt32(Em.Summary.HardwareID).ToString("X2").PadLeft(4, '0') + "> " + DeviceType );
                                }
                                ProtocolEditor.AppendText("\tHardware ID = " + HardwareID + "\n");
                                //
                                // Gruppe
                                //
                                ProtocolEditor.AppendText("\t"+Texte.ProtSum07Group+" = " + iGroup.ToString());
                                // Groups 12, 13 and 14 add a module name and their own parameters.
                                // Any other group above 9 gets only its group number.
                                switch (Em.Group)
                                {
                                    case 12:
                                        ProtocolEditor.AppendText(" (" + Texte.ProtFum01AquapayMasterModule + ")" + "\n");

                                        // OperationMulti chooses between the multi-EM and
                                        // single-fitting mode texts.
                                        ProtocolEditor.AppendText("\t" + Texte.ProtFum02OperationMode + " = "+(Em.ApMaster.OperationMulti ? Texte.ProtFum03MultiEM : Texte.ProtFum04SingleFitting) + "\n");
                                        // Volume payment prints SupplyUnit as litres per unit plus
                                        // the litres per impulse. Time payment prints SupplyUnit
                                        // as seconds per unit.
                                        if (Em.ApMaster.PayUnitVolume)
                                        {
                                            ProtocolEditor.AppendText("\t" + Texte.ProtFum05PayUnitVolume + "\n");
                                            ProtocolEditor.AppendText("\t" + Texte.ProtFum06VolumePerUnit + " = " + Em.ApMaster.SupplyUnit.ToString() + " " + Texte.ProtFum07Liters + "\n");
                                            ProtocolEditor.AppendText("\t" + Texte.ProtFum08VolumePerImpulse + " = " + Em.ApMaster.VolumeCounter.ToString() + " " + Texte.ProtFum07Liters + "\n");
                                        }
                                        else
                                        {
                                            ProtocolEditor.AppendText("\t" + Texte.ProtFum09PayUnitTime+ "\n");
                                            ProtocolEditor.AppendText("\t" + Texte.ProtFum10TimePerUnit + " = " + Em.ApMaster.SupplyUnit.ToString() + " " + Texte.ProtFum11Sec + "\n");
                                        }
                                        // A value of 255 prints the no-limit text, here and in the
                                        // expiration and release-delay lines. Any other value
                                        // prints with its unit, so 30 becomes "30" plus the
                                        // seconds text.
                                        ProtocolEditor.AppendText("\t" + Texte.ProtFum12TimeToPay + " = " + (Em.ApMaster.PayTime == 255 ? Texte.ProtFum13NoLimit : Em.ApMaster.PayTime.ToString() + " " + Texte.ProtFum11Sec) + "\n");
                                        // Expiration time, in minutes, appears only for volume
                                        // payment. The release delay below appears only in
                                        // single-fitting mode.
                                        if (Em.ApMaster.PayUnitVolume)
                                        {
                                            ProtocolEditor.AppendText("\t" + Texte.ProtFum14ExpirationTime + " = " + (Em.ApMaster.ExpTime == 255 ? Texte.ProtFum13NoLimit : Em.ApMaster.ExpTime.ToString() + " " + Texte.ProtFum15Min) + "\n");
                                        }
                                        if (!Em.ApMaster.OperationMulti)
                                        {
                                            ProtocolEditor.AppendText("\t" + Texte.ProtFum16ReleaseDelay + " = " + (Em.ApMaster.ReleaseDelay == 255 ? Texte.ProtFum13NoLimit : Em.ApMaster.ReleaseDelay.ToString() + " " + Texte.ProtFum11Sec) + "\n");
                                        }
                                        ProtocolEditor.AppendText("\t" + Texte.Prot22SwitchOff + " = " + Em.ApMaster.ClnSwitchOff.ToString() + " " + Texte.ProtFum15Min + "\n");

                                        ProtocolEditor.AppendText("\n");
                                        break;
                                    case 13:
                                        ProtocolEditor.AppendText(" (" + Texte.ProtFum17ThermalDisinfectionMasterModule + ")" + "\n");

                                        // Flags print as Texte.Yes or Texte.No. Temperatures are
                                        // in °C and the phase 3 maximum time uses the Std unit
                                        // text.
                                        ProtocolEditor.AppendText("\t" + Texte.ProtFum18Phase3OpenReturnValve + " = " + (Em.TdMaster.Phase3ValveOpen ? Texte.Yes : Texte.No ) + "\n");
                                        ProtocolEditor.AppendText("\t" + Texte.ProtFum19Phase3TargetTemperature + " = " + Em.TdMaster.Phase3HotWaterTemp.ToString() + " °C " + "\n");
                                        ProtocolEditor.AppendText("\t" + Texte.ProtFum20Phase3MaximumTime + " = " + Em.TdMaster.Phase3WaitTime.ToString() + " " + Texte.ProtFum21Std + "\n");
                                        ProtocolEditor.AppendText("\t" + Texte.ProtFum22Phase4QuickHeating + " = " + (Em.TdMaster.Phase4QuickHeating ? Texte.Yes : Texte.No) + "\n");
                                        ProtocolEditor.AppendText("\t" + Texte.ProtFum23Phase6TargetTemperature + " = " + Em.TdMaster.Phase6CoolWaterTemp.ToString() + " °C " + "\n");

                                        ProtocolEditor.AppendText("\n");
                                        break;
                                    case 14:
                                        ProtocolEditor.AppendText(" (" + Texte.ProtFum24ReservoirHeaterModule + ")" + "\n");

                                        ProtocolEditor.AppendText("\t" + Texte.ProtFum25TargetTemperature + " = " + Em.ReservoirHeater.TargetTemp.ToString() + " °C " + "\n");
                                        // SensorType 0 or 1 uses the matching entry of the
                                        // rhTempSensor combo box as display text; 2 and above
                                        // print the No text.
                                        ProtocolEditor.AppendText("\t" + Texte.ProtFum26TempSensor + " = " + (Em.ReservoirHeater.SensorType < 2 ? rhTempSensor.Items[(int)Em.ReservoirHeater.SensorType].ToString() : Texte.No ) + "\n");
                                        // MaxTime prints only when FirmwareIDui is at least 540.
                                        // Older firmware shows "..." in its place.
                                        ProtocolEditor.AppendText("\t" + Texte.ProtFum20Phase3MaximumTime + " = " + (Em.Summary.FirmwareIDui >= 540 ? Em.ReservoirHeater.MaxTime.ToString() : "...") + " " + Texte.ProtFum21Std + "\n");

                                        ProtocolEditor.AppendText("\n");
                                        break;
                                }
                            }
                            else
                            {
                                ProtocolEditor.AppendText("\n");
                            }
                        }
                    }
                }
                ProtocolEditor.AppendText("\n");
            }
            catch { }
        }
        #endregion
    }
}
