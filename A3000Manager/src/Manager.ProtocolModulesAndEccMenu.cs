/*
 * Exports two tab-separated UTF-16 text reports of node settings, and handles the ECC and network
 * menu commands of the main form. Each export writes one header row of localized column names. It
 * then writes one row per node returned by Network.GetNodeListName, skipping nodes whose group is
 * 10 or higher, and pads absent settings with empty tab columns so values stay under their
 * headers. An exception during an export is shown in a message box, and the file keeps whatever
 * was written before it. The menu handlers act on SelectedIsle, often after a Yes/No confirmation,
 * and many call into Network and then redraw with Display.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using A3000.Manager.Properties;
using RENLABEX;

namespace A3000.Manager {
    public partial class Manager : Form, IA3000Host, IWin32Window {
        /// <summary>
        /// Builds the main settings report with 38 header columns. Each qualifying node gets its
        /// name, ECC address and group. The remaining columns are written only when the node's
        /// configuration has been read. FileMode.Create overwrites an existing file with the same
        /// name.
        /// </summary>
        private void GetProtocolEmDetail(string FileName) {
            try {
                using (var fileStream = new FileStream(FileName, FileMode.Create)) {
                    using (var streamWriter = new StreamWriter(fileStream, Encoding.Unicode)) {
                        var stringBuilder = new StringBuilder();
                        stringBuilder.Append("Name\t");
                        stringBuilder.Append("ECC IP " + Texte.ProtEcc01Address + "\t");
                        stringBuilder.Append(Texte.ProtSum07Group + "\t");
                        stringBuilder.Append(Texte.ProtSum06SerialID + "\t");
                        stringBuilder.Append("Firmware ID\t");
                        stringBuilder.Append("Hardware ID\t");
                        stringBuilder.Append(Texte.ProtEm01FittingID + "\t");
                        stringBuilder.Append("ID Info\t");
                        stringBuilder.Append(Texte.ProtEm02IDModified + "\t");
                        stringBuilder.Append(Texte.ProtFum26TempSensor + " [1|2][°C]\t");
                        stringBuilder.Append(Texte.ProtEm03DynHygSet + "\t");
                        stringBuilder.Append(Texte.ProtEm04DynHygChannel + "\t");
                        stringBuilder.Append(Texte.ProtEm05DynHygInterval + "\t");
                        stringBuilder.Append(Texte.ProtEm06DynHygRuntime + "\t");
                        stringBuilder.Append(Texte.ProtEm07FixHygSet + "\t");
                        stringBuilder.Append(Texte.ProtEm08FixHygChannel + "\t");
                        stringBuilder.Append(Texte.ProtEm09FixHygInterval + "\t");
                        stringBuilder.Append(Texte.ProtEm10FixHygRuntime + "\t");
                        stringBuilder.Append(Texte.ProtEm11PowerOnFlush + "\t");
                        stringBuilder.Append(Texte.ProtEm12PowerOnRuntime + "\t");
                        stringBuilder.Append(Texte.ProtEm13TriggerDelay + "\t");
                        stringBuilder.Append(Texte.ProtEm14TDRapidHeating + "\t");
                        stringBuilder.Append(Texte.ProtEm15TDInfluenceMode + "\t");
                        stringBuilder.Append(Texte.ProtEm16InfluenceTime + "\t");
                        stringBuilder.Append(Texte.ProtEm17TDCooling + "\t");
                        stringBuilder.Append(Texte.ProtEm18CoolingMode + "\t");
                        stringBuilder.Append(Texte.ProtEm19Cooling + "\t");
                        stringBuilder.Append(Texte.ProtEm20TDWaterSavingTemp + "\t");
                        stringBuilder.Append(Texte.ProtEm21PeakLoad + "\t");
                        stringBuilder.Append(Texte.ProtEm22DelayTime + "\t");
                        stringBuilder.Append(Texte.ProtEm23IncludedChannel + "\t");
                        stringBuilder.Append(Texte.ProtEm24RuntimeReduction + "\t");
                        stringBuilder.Append(Texte.ProtEm25CleaningTime + "\t");
                        stringBuilder.Append(Texte.ProtEm26CleaningSensor + "\t");
                        stringBuilder.Append("Aquapay\t");
                        stringBuilder.Append(Texte.ProtFum10TimePerUnit + " [" + Texte.ProtFum11Sec + "]\t");
                        stringBuilder.Append(Texte.ProtFum12TimeToPay + " [" + Texte.ProtFum11Sec + "]\t");
                        stringBuilder.Append(Texte.ProtFum14ExpirationTime + " [" + Texte.ProtFum15Min + "]\t");
                        // Trailing tabs are trimmed from every line, so a row whose last columns
                        // are empty ends early instead of carrying empty cells; the header is
                        // trimmed the same way.
                        streamWriter.WriteLine(stringBuilder.ToString().TrimEnd('\t'));
                        var list = Network.GetNodeListName(null, false);
                        var nodeListName = list;
                        foreach (var node in nodeListName) {
                            var group = node.Group;
                            // Nodes in group 10 or above are left out of the report entirely.
                            if (node.Group >= 10)
                                continue;
                            var stringBuilder2 = new StringBuilder();
                            stringBuilder2.Append(node.Name + "\t");
                            stringBuilder2.Append(node.ECC.Address + "\t");
                            stringBuilder2.Append(group + "\t");
                            // A ConfigRead of DateTime.MinValue means no configuration was read,
                            // so such a node gets only its name, address and group columns.
                            if (node.ConfigRead != DateTime.MinValue) {
                                // The serial is parsed as hex and reformatted as eight decimal
                                // digits with dots after the first and third digit, followed by
                                // the raw value. For example, "1A2B3" becomes 107187, then
                                // "00107187", then "0.01.07187 <1A2B3>". Serials of three
                                // characters or fewer are written unchanged, and a non-hex serial
                                // throws and ends the export.
                                var stringBuilder3 = new StringBuilder(node.Serial);
                                if (stringBuilder3.Length > 3) {
                                    // The builder holds exactly node.Serial at this point, so
                                    // Replace swaps the whole content for the decimal form.
                                    stringBuilder3.Replace(node.Serial, Convert.ToInt32(node.Serial, 16).ToString("00000000"));
                                    stringBuilder3.Insert(1, ".");
                                    stringBuilder3.Insert(4, ".");
                                    stringBuilder3.Append(" <" + node.Serial + ">");
                                }

                                stringBuilder2.Append((stringBuilder3 != null ? stringBuilder3.ToString() : null) + "\t");
                                // Dots in the firmware ID are written as underscores.
                                stringBuilder2.Append(node.Summary.FirmwareID.Replace('.', '_') + "\t");
                                // Hardware IDs longer than three characters are dotted in place
                                // and followed by a hex form and a module label. For example,
                                // "1101" becomes "1.10.1" and gets " <044D> EM", because 1101
                                // decimal is 0x44D, padded to four characters, and characters 1–2
                                // are "10".
                                var stringBuilder4 = new StringBuilder(node.Summary.HardwareID);
                                if (stringBuilder4.Length > 3) {
                                    var text = string.Empty;
                                    // Characters 1–2 of the ID select the module label. A code not
                                    // listed here leaves the label empty, so only the dotted ID
                                    // and hex form are written.
                                    switch (node.Summary.HardwareID.Substring(1, 2)) {
                                        case "01":
                                            text = "SM1";
                                            break;
                                        case "02":
                                            text = "SM2";
                                            break;
                                        case "03":
                                            text = "SM3";
                                            break;
                                        case "04":
                                            text = "SM4";
                                            break;
                                        case "05":
                                            text = "SM5";
                                            break;
                                        case "09":
                                            text = "SM2#";
                                            break;
                                        case "10":
                                            text = "EM";
                                            break;
                                        case "15":
                                            text = "LED";
                                            break;
                                    }

                                    stringBuilder4.Insert(1, ".");
                                    stringBuilder4.Insert(4, ".");
                                    // Convert.ToInt32 without a base parses the ID as decimal, so
                                    // an ID containing non-digits throws and ends the export.
                                    stringBuilder4.Append(" <" + Convert.ToInt32(node.Summary.HardwareID).ToString("X2").PadLeft(4, '0') + "> " + text);
                                }

                                stringBuilder2.Append((stringBuilder4 != null ? stringBuilder4.ToString() : null) + "\t");
                                // The fitting ID is zero-padded to five digits, for example 42
                                // becomes "00042".
                                stringBuilder2.Append(node.Channels.ID.ToString("00000") + "\t");
                                // GetIDInfo supplies the long description for the ID Info column.
                                stringBuilder2.Append(GetIDInfo(node, longinfo: true) + "\t");
                                stringBuilder2.Append((node.Basic.Modified ? Texte.Yes : "") + "\t");
                                // Both temperature limits share one column as "limit1|limit2",
                                // with "-" for an inactive sensor, for example "60|-".
                                stringBuilder2.Append((node.Basic.TempSensor1Active ? node.Basic.TempSensor1Limit.ToString() : "-") + "|");
                                stringBuilder2.Append((node.Basic.TempSensor2Active ? node.Basic.TempSensor2Limit.ToString() : "-") + "\t");
                                // The dynamic hygiene block adds exactly four columns (zones,
                                // channels, interval, runtime) in every branch below. This keeps
                                // the fixed hygiene, power-on and later columns aligned under
                                // their headers.
                                if (node.Basic.DynFlushActors > 0) {
                                    // The zone column shows "A|B", with "-" for a zone that is
                                    // off, for example "A|-".
                                    stringBuilder2.Append((node.Basic.pHySp2ZoneA ? "A" : "-") + "|");
                                    stringBuilder2.Append((node.Basic.pHySp2ZoneB ? "B" : "-") + "\t");
                                    // Firmware numbers 1 to 452 report three channels, with their
                                    // intervals and runtimes each joined by "|", for example
                                    // "30|30|60". A firmware number of 0 or above 452 uses the
                                    // branch below, which leaves the channel column empty and
                                    // writes only channel 1's values.
                                    if (node.Summary.FirmwareIDui != 0 && node.Summary.FirmwareIDui <= 452) {
                                        if (node.Basic.pHySp2ZoneA || node.Basic.pHySp2ZoneB) {
                                            stringBuilder2.Append((node.Basic.Hf2Active1 ? "1" : "-") + "|");
                                            stringBuilder2.Append((node.Basic.Hf2Active2 ? "2" : "-") + "|");
                                            stringBuilder2.Append((node.Basic.Hf2Active3 ? "3" : "-") + "\t");
                                            if (node.Basic.Hf2Active1 || node.Basic.Hf2Active2 || node.Basic.Hf2Active3) {
                                                stringBuilder2.Append(node.Basic.Hf2Interval1 + "|");
                                                stringBuilder2.Append(node.Basic.Hf2Interval2 + "|");
                                                stringBuilder2.Append(node.Basic.Hf2Interval3 + "\t");
                                                stringBuilder2.Append(node.Basic.Hf2Runtime1 + "|");
                                                stringBuilder2.Append(node.Basic.Hf2Runtime2 + "|");
                                                stringBuilder2.Append(node.Basic.Hf2Runtime3 + "\t");
                                            }
                                            else {
                                                // No channel is active, so the interval and runtime
                                                // columns stay empty.
                                                stringBuilder2.Append("\t" + "\t");
                                            }
                                        }
                                        else {
                                            // Neither zone is set, so the channel, interval and
                                            // runtime columns stay empty.
                                            stringBuilder2.Append("\t" + "\t" + "\t");
                                        }
                                    }
                                    else if (node.Basic.pHySp2ZoneA || node.Basic.pHySp2ZoneB) {
                                        stringBuilder2.Append("\t");
                                        // Only the low five bits of DynFlushActors decide whether
                                        // channel 1's interval and runtime are written.
                                        if ((node.Basic.DynFlushActors & 0x1F) != 0) {
                                            stringBuilder2.Append(node.Basic.Hf2Interval1 + "\t");
                                            stringBuilder2.Append(node.Basic.Hf2Runtime1 + "\t");
                                        }
                                        else {
                                            stringBuilder2.Append("\t" + "\t");
                                        }
                                    }
                                    else {
                                        stringBuilder2.Append("\t" + "\t" + "\t");
                                    }
                                }
                                else {
                                    // With no dynamic flush actors, all four columns of the block
                                    // are left empty.
                                    stringBuilder2.Append("\t" + "\t" + "\t" + "\t");
                                }

                                // The fixed hygiene block mirrors the dynamic one and is also four
                                // columns wide, but it has one shared interval and runtime rather
                                // than per-channel values.
                                if (node.Basic.FixFlushActors > 0) {
                                    stringBuilder2.Append((node.Basic.pHySp1ZoneA ? "A" : "-") + "|");
                                    stringBuilder2.Append((node.Basic.pHySp1ZoneB ? "B" : "-") + "\t");
                                    if (node.Summary.FirmwareIDui != 0 && node.Summary.FirmwareIDui <= 452) {
                                        if (node.Basic.pHySp1ZoneA || node.Basic.pHySp1ZoneB) {
                                            stringBuilder2.Append((node.Basic.Hf1Active1 ? "1" : "-") + "|");
                                            stringBuilder2.Append((node.Basic.Hf1Active2 ? "2" : "-") + "|");
                                            stringBuilder2.Append((node.Basic.Hf1Active3 ? "3" : "-") + "\t");
                                            if (node.Basic.Hf1Active1 || node.Basic.Hf1Active2 || node.Basic.Hf1Active3) {
                                                stringBuilder2.Append(node.Basic.Hf1Interval + "\t");
                                                stringBuilder2.Append(node.Basic.Hf1Runtime + "\t");
                                            }
                                            else {
                                                stringBuilder2.Append("\t" + "\t");
                                            }
                                        }
                                        else {
                                            stringBuilder2.Append("\t" + "\t" + "\t");
                                        }
                                    }
                                    else if (node.Basic.pHySp1ZoneA || node.Basic.pHySp1ZoneB) {
                                        stringBuilder2.Append("\t");
                                        // Only the low five bits of FixFlushActors decide whether
                                        // the shared interval and runtime are written.
                                        if ((node.Basic.FixFlushActors & 0x1F) != 0) {
                                            stringBuilder2.Append(node.Basic.Hf1Interval + "\t");
                                            stringBuilder2.Append(node.Basic.Hf1Runtime + "\t");
                                        }
                                        else {
                                            stringBuilder2.Append("\t" + "\t");
                                        }
                                    }
                                    else {
                                        stringBuilder2.Append("\t" + "\t" + "\t");
                                    }
                                }
                                else {
                                    stringBuilder2.Append("\t" + "\t" + "\t" + "\t");
                                }

                                // The power-on flush takes two columns, a Yes flag and its
                                // runtime. Both are empty when there are no power-on actors or the
                                // flush is off.
                                if (node.Basic.PonFlushActors > 0) {
                                    stringBuilder2.Append((node.Basic.PowerOnFlush ? Texte.Yes : "") + "\t");
                                    stringBuilder2.Append((node.Basic.PowerOnFlush ? node.Basic.ClnPowerOnTime.ToString() : "") + "\t");
                                }
                                else {
                                    stringBuilder2.Append("\t" + "\t");
                                }

                                // The trigger delay appears only when fixed flush actors exist or
                                // power-on flush is enabled.
                                stringBuilder2.Append((node.Basic.FixFlushActors > 0 || node.Basic.PowerOnFlush ? node.Basic.TriggerDelay.ToString() : "") + "\t");
                                // The thermal disinfection block is seven columns wide. It is
                                // filled only when at least one of the three actors has TD
                                // enabled, and otherwise padded with seven empty columns.
                                if (node.Basic.Actor1TD || node.Basic.Actor2TD || node.Basic.Actor3TD) {
                                    stringBuilder2.Append((node.TD.Speed ? Texte.Yes : "") + "\t");
                                    // The mode text is looked up in the form's combo-box item list
                                    // by the stored mode number. A number outside the list throws
                                    // and ends the export.
                                    stringBuilder2.Append(tdInvokeMode.Items[node.TD.InvokeMode] + "\t");
                                    // The influence time and the time-triggered value at the end
                                    // of the block are written only for invoke mode 0.
                                    stringBuilder2.Append((node.TD.InvokeMode == 0 ? node.TD.InvokeTime.ToString() : "") + "\t");
                                    stringBuilder2.Append((node.TD.Cool ? Texte.Yes : "") + "\t");
                                    if (node.TD.Cool) {
                                        stringBuilder2.Append(tdCoolMode.Items[node.TD.CoolMode] + "\t");
                                        // Cool mode 0 writes a time and any other mode writes a
                                        // temperature, both into the same column.
                                        if (node.TD.CoolMode == 0)
                                            stringBuilder2.Append(node.TD.CoolTime + "\t");
                                        else
                                            stringBuilder2.Append(node.TD.CoolTemp + "\t");
                                    }
                                    else {
                                        stringBuilder2.Append("\t" + "\t");
                                    }

                                    stringBuilder2.Append((node.TD.InvokeMode == 0 ? node.TD.TimeTriggeredTD.ToString() : "") + "\t");
                                }
                                else {
                                    stringBuilder2.Append("\t" + "\t" + "\t" + "\t" + "\t" + "\t" + "\t");
                                }

                                // The peak-load flag and its offset share the flag condition, so
                                // the offset is blank when the flag is off.
                                stringBuilder2.Append((node.Basic.GluPeakLoad2 ? Texte.Yes : "") + "\t");
                                stringBuilder2.Append((node.Basic.GluPeakLoad2 ? node.Basic.GluOffset.ToString() : "") + "\t");
                                // The included channels are written as "1|2|3", with "-" for each
                                // excluded channel, for example "1|-|3".
                                stringBuilder2.Append((node.Basic.GluCh1 ? "1" : "-") + "|");
                                stringBuilder2.Append((node.Basic.GluCh2 ? "2" : "-") + "|");
                                stringBuilder2.Append((node.Basic.GluCh3 ? "3" : "-") + "\t");
                                stringBuilder2.Append((node.Basic.GluPeakLoad1 ? Texte.Yes : "") + "\t");
                                stringBuilder2.Append(node.Basic.ClnSwitchOff + "\t");
                                // A cleaning trigger of 0 is written as empty. Other values index
                                // the clnTrigger combo-box items.
                                stringBuilder2.Append((node.Basic.ClnTrigger > 0 ? clnTrigger.Items[node.Basic.ClnTrigger] : "") + "\t");
                                // The payment block takes four columns. It is filled only when the
                                // node reports payment active and at least one of master, set A or
                                // set B is on. The mode column concatenates the master text plus a
                                // space, then "A", then "B", for example "AB" for both sets
                                // without master.
                                if (node.GetApcActive() && (node.Basic.ApcModeMaster || node.Basic.ApcModeSetA || node.Basic.ApcModeSetB)) {
                                    stringBuilder2.Append(node.Basic.ApcModeMaster ? Texte.ProtEm28MasterMode + " " : "");
                                    stringBuilder2.Append(node.Basic.ApcModeSetA ? "A" : "");
                                    stringBuilder2.Append((node.Basic.ApcModeSetB ? "B" : "") + "\t");
                                    // In master mode the supply unit and pay time are blanked.
                                    stringBuilder2.Append((node.Basic.ApcModeMaster ? "" : node.Basic.ApcSupplyUnit.ToString()) + "\t");
                                    // A pay or expiration time of byte.MaxValue (255) is written
                                    // as an empty cell.
                                    stringBuilder2.Append((node.Basic.ApcModeMaster || node.Basic.ApcPayTime == byte.MaxValue ? "" : node.Basic.ApcPayTime.ToString()) + "\t");
                                    stringBuilder2.Append((node.Basic.ApcExpTime == byte.MaxValue ? "" : node.Basic.ApcExpTime.ToString()) + "\t");
                                }
                                else {
                                    stringBuilder2.Append("\t" + "\t" + "\t" + "\t");
                                }

                                streamWriter.WriteLine(stringBuilder2.ToString().TrimEnd('\t'));
                            }
                        }
                    }
                }
            }
            catch (Exception ex) {
                // This catch also receives parse and index errors from the row loop, so the file
                // is left holding the rows written before the failing node.
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Builds the channel-set report. It has five leading columns, then 24 sets (three groups ×
        /// A/B × four) of four columns each, 101 columns in all. Unlike the main report, it also
        /// skips nodes whose ECC has no handler, and it omits the ECC address, group, firmware and
        /// hardware columns.
        /// </summary>
        private void GetProtocolEmPsDetail(string FileName) {
            try {
                using (var fileStream = new FileStream(FileName, FileMode.Create)) {
                    using (var streamWriter = new StreamWriter(fileStream, Encoding.Unicode)) {
                        var stringBuilder = new StringBuilder();
                        stringBuilder.Append("Name\t");
                        stringBuilder.Append(Texte.ProtSum06SerialID + "\t");
                        stringBuilder.Append(Texte.ProtEm01FittingID + "\t");
                        stringBuilder.Append("ID Info\t");
                        stringBuilder.Append(Texte.ProtEm02IDModified + "\t");
                        // Header labels count groups and sets from 1, so "[1A1]" heads the values
                        // of Set[0,0,0] and "[3B4]" heads Set[2,1,3].
                        for (var i = 1; i < 4; i++) {
                            for (var j = 0; j < 2; j++) {
                                for (var k = 1; k < 5; k++) {
                                    stringBuilder.Append(string.Concat("[", i, j == 0 ? "A" : "B", k, "] ") + Texte.ProtEmPs01Active + "\t");
                                    stringBuilder.Append(string.Concat("[", i, j == 0 ? "A" : "B", k, "] ") + Texte.ProtEmPs02FlowDuration + "\t");
                                    stringBuilder.Append(string.Concat("[", i, j == 0 ? "A" : "B", k, "] ") + Texte.ProtEmPs03FollowUpTime + "\t");
                                    stringBuilder.Append(string.Concat("[", i, j == 0 ? "A" : "B", k, "] ") + Texte.ProtEmPs04BusSensorRange + "\t");
                                }
                            }
                        }

                        streamWriter.WriteLine(stringBuilder.ToString().TrimEnd('\t'));
                        var list = Network.GetNodeListName(null, false);
                        var nodeListName = list;
                        foreach (var node in nodeListName) {
                            if (node.ECC.Handler == null || node.Group >= 10)
                                continue;
                            var stringBuilder2 = new StringBuilder();
                            stringBuilder2.Append(node.Name + "\t");
                            // Nodes whose configuration was never read get only a name column.
                            if (node.ConfigRead != DateTime.MinValue) {
                                var stringBuilder3 = new StringBuilder(node.Serial);
                                if (stringBuilder3.Length > 3) {
                                    stringBuilder3.Replace(node.Serial, Convert.ToInt32(node.Serial, 16).ToString("00000000"));
                                    stringBuilder3.Insert(1, ".");
                                    stringBuilder3.Insert(4, ".");
                                    stringBuilder3.Append(" <" + node.Serial + ">");
                                }

                                stringBuilder2.Append((stringBuilder3 != null ? stringBuilder3.ToString() : null) + "\t");
                                stringBuilder2.Append(node.Channels.ID.ToString("00000") + "\t");
                                stringBuilder2.Append(GetIDInfo(node, longinfo: true) + "\t");
                                stringBuilder2.Append((node.Basic.Modified ? Texte.Yes : "") + "\t");
                                // The loop order l, m, n matches the header order i, j, k, so each
                                // set's four values land under their own labels.
                                for (var l = 0; l < 3; l++) {
                                    for (var m = 0; m < 2; m++) {
                                        for (var n = 0; n < 4; n++) {
                                            // An active set writes Yes, then its runtime only when
                                            // the runtime is fixed, then its stop delay only when
                                            // it is above zero. Each of these leaves an empty
                                            // column otherwise.
                                            if (node.Channels.Set[l, m, n].Active) {
                                                stringBuilder2.Append(Texte.Yes + "\t");
                                                if (node.Channels.Set[l, m, n].FixedRuntime)
                                                    stringBuilder2.Append(node.Channels.Set[l, m, n].Runtime + "\t");
                                                else
                                                    stringBuilder2.Append("\t");

                                                if (node.Channels.Set[l, m, n].StopDelay > 0.0m)
                                                    stringBuilder2.Append(node.Channels.Set[l, m, n].StopDelay + "\t");
                                                else
                                                    stringBuilder2.Append("\t");

                                                // The sensor column lists eight bus entries joined
                                                // by "|" and closed with a tab. Each entry is a
                                                // range label from SensorRanges or "-". The flag
                                                // tracks whether any sensor is active; if none is, a
                                                // bare tab replaces "-|-|-|-|-|-|-|-".
                                                var flag = false;
                                                var stringBuilder4 = new StringBuilder();
                                                for (var num = 0; num < 8; num++) {
                                                    if (node.Channels.Set[l, m, n].SensorBusActive[num]) {
                                                        stringBuilder4.Append(SensorRanges[GetSensorBusRange(node.Channels.Set[l, m, n].SensorBusSetting[num])]);
                                                        flag = true;
                                                    }
                                                    else {
                                                        stringBuilder4.Append("-");
                                                    }

                                                    stringBuilder4.Append(num < 7 ? "|" : "\t");
                                                }

                                                stringBuilder2.Append(flag ? stringBuilder4.ToString() : "\t");
                                            }
                                            else {
                                                // An inactive set writes "No" plus three empty
                                                // columns, the same four-column width as an active
                                                // set.
                                                stringBuilder2.Append(Texte.No + "\t" + "\t" + "\t" + "\t");
                                            }
                                        }
                                    }
                                }

                                streamWriter.WriteLine(stringBuilder2.ToString().TrimEnd('\t'));
                            }
                        }
                    }
                }
            }
            catch (Exception ex) {
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Opens a fixed web address through the shell, whichever link in the text was clicked.
        /// </summary>
        private void richTextBoxProtocol_LinkClicked(object sender, LinkClickedEventArgs e) { Process.Start("www.vendor.example"); }

        /// <summary>
        /// Any edit of the protocol text sets the control's Tag to true.
        /// </summary>
        private void richTextBoxProtocol_TextChanged(object sender, EventArgs e) { richTextBoxProtocol.Tag = true; }

        /// <summary>
        /// Switches the navigator to the protocol pane, then calls the pane-change handler directly
        /// with null arguments instead of waiting for an event.
        /// </summary>
        private void reportToolStripMenuItem_Click(object sender, EventArgs e) {
            Navigator.SelectedPane = PaneProtocol;
            Navigator_SelectedPaneChanged(null, null);
        }

        /// <summary>
        /// The dialog shows the statistic interval and the live-info timer interval in seconds
        /// (milliseconds / 1000). NumericUpDown.Value throws when a value lies outside its
        /// Minimum–Maximum range, in which case both fields fall back to 10 and 20.
        /// </summary>
        private void logConfigurationMenuItem_Click(object sender, EventArgs e) {
            var dlgStartLog = new DlgStartLog();
            try {
                dlgStartLog.logInterval.Value = StatisticInterval;
                dlgStartLog.logIntervalTD.Value = timerLiveInfo.Interval / 1000;
            }
            catch {
                dlgStartLog.logInterval.Value = 10m;
                dlgStartLog.logIntervalTD.Value = 20m;
            }

            // Cancelling leaves every interval unchanged.
            if (dlgStartLog.ShowDialog() != DialogResult.OK)
                return;
            // The statistic interval is stored both in the form field and in the network
            // configuration.
            Network.Configuration.MeanInterval = StatisticInterval = (int)dlgStartLog.logInterval.Value;
            Network.Configuration.TDInterval = (int)dlgStartLog.logIntervalTD.Value;
            try {
                // The TD interval is kept in seconds and the timer uses milliseconds, so 20
                // becomes 20000. Timer.Interval throws for values below 1, so a stored 0 falls
                // back to 20000 ms in the timer while the configuration keeps 0.
                timerLiveInfo.Interval = Network.Configuration.TDInterval * 1000;
            }
            catch {
                timerLiveInfo.Interval = 20000;
            }
        }

        /// <summary>
        /// Toggles the menu check mark and stores the new state in the network configuration.
        /// </summary>
        private void ECCExpandInTree_Click(object sender, EventArgs e) {
            tsmiAutoExpand.Checked = !tsmiAutoExpand.Checked;
            Network.Configuration.AutoExand = tsmiAutoExpand.Checked;
        }

        private void tsmiSortByName_Click(object sender, EventArgs e) {
            // Selects the root tree node before sorting, then sorts both the tree and
            // Network.Isles and redraws so the two orders match.
            netTree.SelectedNode = netTree.Nodes[0];
            netTree.Sort();
            Network.Isles.Sort();
            Display();
        }

        private void NetReset(object sender, EventArgs e) {
            // The multi-config node references are dropped before the reset, and the panel's
            // controls are removed after it.
            MultiConfigIdNode = null;
            MultiConfigWorkNode = null;
            Network.Reset(true);
            netPanel.Controls.Clear();
        }

        /// <summary>
        /// The dialog opens with the configured port and multicast address. On OK, the root tree
        /// node is selected, the network is reconfigured with the entered values, and then
        /// everything is reset through NetReset.
        /// </summary>
        private void ConfigureNetwork(object sender, EventArgs e) {
            var dlgOpenConfig = new DlgOpenConfig();
            dlgOpenConfig.cPort.Value = Network.Configuration.EccPort;
            dlgOpenConfig.cMultiCast.Text = Network.Configuration.MulticastIp.ToString();
            if (dlgOpenConfig.ShowDialog() != DialogResult.OK)
                return;
            netTree.SelectedNode = netTree.Nodes[0];
            Network.Configure((int)dlgOpenConfig.cPort.Value, dlgOpenConfig.cMultiCast.Text);
            NetReset(null, null);
        }

        private void tsmiResetEccIp_Click(object sender, EventArgs e) {
            const string ip = "192.168.0.1";
            var dlgResetEccIP = new DlgResetEccIP();
            dlgResetEccIP.ShowDialog();
            // Only a Yes result proceeds; any other result, including OK, returns without
            // configuring.
            if (dlgResetEccIP.DialogResult != DialogResult.Yes)
                return;
            // The dialog's MAC is copied into a fresh six-byte array. CopyTo throws if mac has
            // more than six bytes. The array is passed with the fixed address constant and true.
            var array = new byte[6];
            dlgResetEccIP.mac.CopyTo(array, 0);
            Network.ConfigureEcc(array, ip, true);
        }

        /// <summary>
        /// The web server item and its separator are shown only when an isle is selected and its
        /// HWIdentNr equals the one value tested here.
        /// </summary>
        private void eccMenu_DropDownOpening(object sender, EventArgs e) { tsmiEccWEBServer.Visible = tssEccWEBServer.Visible = SelectedIsle != null && SelectedIsle.HWIdentNr == 1281; }

        private void tsmiEccWEBServer_Click(object sender, EventArgs e) { Process.Start("http://" + SelectedIsle.Address); }

        private void EccRename(object sender, EventArgs e) {
            // The tree node is found by the current name and ident before the rename, and the old
            // name is kept for the log entry written afterwards.
            var treeNode = TreeSearchIsle(SelectedIsle.Name, SelectedIsle.Ident, false);
            var name = SelectedIsle.Name;
            var text = TextInput.GetUserInput(Texte.NewName, SelectedIsle.Name);
            // A null input means the prompt was cancelled, so nothing is renamed.
            if (text == null)
                return;
            Network.RenameIsle(SelectedIsle, text);
            // The isle is renamed in Network even when no tree node was found; only the tree text
            // update is skipped.
            if (treeNode != null) treeNode.Text = text;

            Display();
            LogEvent.Add(SelectedIsle.Address, name, "MNr", "Rename ECC", SelectedIsle.Name);
        }

        private void eccNotes_Click(object sender, EventArgs e) {
            // Multiline is switched on before the prompt. A null result means cancel and leaves
            // the notes unchanged.
            TextInput.Multiline = true;
            var userInput = TextInput.GetUserInput(Texte.NotesFor.Replace("*", SelectedIsle.Name), SelectedIsle.Notes);
            if (userInput != null)
                SelectedIsle.Notes = userInput;
        }

        /// <summary>
        /// The template may hold a number between the first and last '#', which becomes the
        /// starting ID and is replaced by '*'. For example, "Room #12#" becomes "Room *" with ID
        /// 12. Without '#', the ID stays 1. A single '#' or non-digits between them leaves an
        /// unparsable number, so the method returns without starting identification.
        /// </summary>
        private void eccStartIdentification_Click(object sender, EventArgs e) {
            var text = TextInput.GetUserInput(Texte.IdentifyTemplate, "");
            if (text == null)
                return;
            uint id = 1;
            if (text.Contains("#")) {
                try {
                    var text2 = text.Substring(text.IndexOf('#'), text.LastIndexOf('#') - text.IndexOf('#') + 1);
                    text = text.Replace(text2, "*");
                    id = Convert.ToUInt32(text2.Replace("#", string.Empty));
                }
                catch (Exception) {
                    return;
                }
            }

            // A template without '*' gets " *" appended, for example "Room" becomes "Room *".
            if (!text.Contains("*"))
                text += " *";
            // Identification runs while a wait dialog is shown. Afterwards, Yes stops it with true
            // and redraws, and No stops it with false without redrawing.
            Network.StartIdentification(SelectedIsle, text, id);
            DlgProgress.ShowDialog(DlgProgress.Jobs.Wait, Texte.IdentifyProcess.Replace("*", SelectedIsle.Name), 0);
            if (MessageBox.Show(Texte.IdentifyOK, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
                Network.StopIdentification(SelectedIsle, true);
                Display();
            }
            else
                Network.StopIdentification(SelectedIsle, false);
        }

        private void EccConfiguration(object sender, EventArgs e) {
            // The local host addresses are fetched so the send-direct box can be pre-ticked when
            // the isle's destination IP is one of them.
            var hostAddresses = Dns.GetHostAddresses("");
            // Without a selected isle or a known MAC, the dialog cannot be filled, so a notice is
            // shown instead.
            if (SelectedIsle == null || SelectedIsle.MAC == null) {
                MessageBox.Show(Texte.MacNotReady, null, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            var dlgAddECC = new DlgAddECC();
            // The MAC is written as six upper-case hex pairs separated by colons.
            for (var i = 0; i < 6; i++) {
                dlgAddECC.cMAC.Text += SelectedIsle.MAC[i].ToString("X2");
                if (i < 5)
                    dlgAddECC.cMAC.Text += ":";
            }

            dlgAddECC.cSerial.Text = SelectedIsle.Serial;
            dlgAddECC.cPort.Text = Network.Configuration.ClientPort.ToString();
            dlgAddECC.cIP.Text = SelectedIsle.Address;
            dlgAddECC.tbDestIP.Text = SelectedIsle.DestinationIP.ToString();
            // Stops at the first local address equal to the destination IP; if none matches, the
            // box keeps its default state.
            for (var j = 0; j < hostAddresses.Length; j++) {
                if (!SelectedIsle.DestinationIP.Equals(hostAddresses[j]))
                    continue;
                dlgAddECC.cSendDirect.Checked = true;
                break;
            }

            // The initial send-direct state is saved so a change to it can be detected after the
            // dialog closes.
            var _SendDirect = dlgAddECC.cSendDirect.Checked;
            dlgAddECC.nicCleaningModeTime.Value = SelectedIsle.CleaningModeTime;
            if (dlgAddECC.ShowDialog() != DialogResult.OK)
                return;

            // A changed cleaning-mode time is applied on OK even when the address settings stay
            // the same.
            if (dlgAddECC.nicCleaningModeTime.Value != SelectedIsle.CleaningModeTime)
                SelectedIsle.SetCleaningModeTime((int)dlgAddECC.nicCleaningModeTime.Value);

            // When both the IP and the send-direct choice are unchanged, the ECC is not
            // reconfigured.
            if (dlgAddECC.cIP.Text == SelectedIsle.Address && dlgAddECC.cSendDirect.Checked == _SendDirect)
                return;
            // After reconfiguring with the entered IP and the multicast box state, the isle is
            // removed from the network and the panel is cleared.
            Network.ConfigureEcc(SelectedIsle, dlgAddECC.cIP.Text, dlgAddECC.cMulticast.Checked);
            RemoveECC(null, null);
            netPanel.Controls.Clear();
        }

        /// <summary>
        /// Reads the node configurations of the selected isle's modules.
        /// </summary>
        private void EccReadIDFromModules_Click(object sender, EventArgs e) { ReadNodeConfigurations(SelectedIsle); }

        /// <summary>
        /// Requests statistics from the selected isle's modules through EccStatistic.
        /// </summary>
        private void EccReadStatisticsFromModules_Click(object sender, EventArgs e) { EccStatistic(SelectedIsle, -1, null, true); }

        private void RemoveECC(object sender, EventArgs e) {
            // The multi-config references are cleared only when their work node belongs to the
            // isle being removed.
            if (MultiConfigWorkNode != null && MultiConfigWorkNode.ECC == SelectedIsle) {
                MultiConfigIdNode = null;
                MultiConfigWorkNode = null;
            }

            // The isle is held in a local before the root tree node is selected, so the isle
            // removed is the one selected when the command ran.
            var isle = SelectedIsle;
            netTree.SelectedNode = netTree.Nodes[0];
            Network.RemoveIsle(isle);
        }

        private void EccResetAllIncidents_Click(object sender, EventArgs e) {
            // The confirmation shows the clicked menu text and the isle name; any answer but Yes
            // aborts.
            if (MessageBox.Show(this, ((ToolStripMenuItem)sender).Text + "\n\n>> " + SelectedIsle.Name + "\n\n" + Texte.AreYouSure, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            var nodeList = Network.GetNodeList(SelectedIsle);
            // Confirms both warnings and messages on every node of the isle, then empties the
            // warning list view.
            foreach (var node in nodeList) {
                node.ConfirmWarnings();
                node.ConfirmMessages();
            }

            ndWarningList.Items.Clear();
        }

        private void EccResetAllStatistics_Click(object sender, EventArgs e) {
            if (MessageBox.Show(this, ((ToolStripMenuItem)sender).Text + "\n\n>> " + SelectedIsle.Name + "\n\n" + Texte.AreYouSure, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            var nodeList = new List<Node>();
            nodeList = Network.GetNodeList(SelectedIsle, false);
            // In Open run mode, statistics are cleared on each node object. In other modes,
            // counters 0 to 3 are reset on each node.
            if (RunMode == A3kRunMode.Open) {
                foreach (var node in nodeList)
                    node.ClearStatistic();
            }
            else {
                nodeList.ForEach(delegate(Node n) {
                    n.ResetStatisticCounter(0);
                    n.ResetStatisticCounter(1);
                    n.ResetStatisticCounter(2);
                    n.ResetStatisticCounter(3);
                });
            }
        }

        private void SetOpMode_Click(object sender, EventArgs e) {
            // The operation mode defaults to On and is replaced by the mode of whichever menu item
            // raised the event.
            var operationMode = Node.OperationMode.On;
            if (sender == SetOpModeOn)
                operationMode = Node.OperationMode.On;
            if (sender == SetOpModeOff)
                operationMode = Node.OperationMode.Off;
            if (sender == SetOpModeStandBy)
                operationMode = Node.OperationMode.StandBy;
            if (sender == SetOpModeCleaning)
                operationMode = Node.OperationMode.Cleaning;
            // The confirmation text combines the parent menu text, the clicked item and the isle
            // name.
            if (MessageBox.Show(this, ((ToolStripMenuItem)sender).OwnerItem.Text + " >> " + ((ToolStripMenuItem)sender).Text + "\n\n>> " + SelectedIsle.Name + "\n\n" + Texte.AreYouSure, Text, MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            var nodeList = Network.GetNodeList(SelectedIsle, false);
            // The chosen mode is sent to every node of the selected isle.
            foreach (var node in nodeList)
                node.SetOperationMode(operationMode);

            // With a demo handler, the view is redrawn at once so the new mode shows.
            if (SelectedIsle.Handler is DemoHandler)
                Display();
        }
    }
}
