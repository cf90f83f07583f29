/*
 * Builds two reports of the network from the in-memory Network model: a readable text protocol in
 * a RichTextBox and a tab-separated table file. GetProtocolDetail appends sections for folders,
 * ECCs and leaves (EMs) in that order, and a leaf's detail block depends on its Group number and
 * on whether its configuration has been read. GetProtocolEccDetail writes a header row and then
 * one row per folder, per CAN-handled isle and per ECC with a handler, under the same 14 columns.
 * Both methods call Network.AskAndWaitTDConfig for each listed ECC before reading its TD values,
 * and both stop at the first exception.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows.Forms;



using A3000.Manager.Properties;

namespace A3000.Manager
{
	/// <summary>
	/// Main structure of manager.
	/// </summary>
	public partial class Manager : Form, IA3000Host
	{
		#region General																												

		#region GetProtocolDetail																								
		/// <summary>
		/// Writes all detail informations of leaves and folders into a protocol.
		/// </summary>
		/// <param name="ProtocolEditor">The control that shows the protocol.</param>
		private void GetProtocolDetail(RichTextBox ProtocolEditor)
		{
			// The empty catch swallows any exception, so the first failing step (for example a bad
			// serial or an out-of-range list index) ends the protocol silently and leaves whatever
			// text was already appended.
			try
			{
				//general
				ProtocolEditor.AppendText("\n");
				ProtocolEditor.AppendText("[Details]*******************************\n\n");
				ProtocolEditor.AppendText("\n");

				//folders
				ProtocolEditor.AppendText("[Folders]*******************************\n\n");
				// Each folder gets its TD timing values and notes; folders are not filtered,
				// unlike the ECCs and leaves below.
				foreach (Hub Folder in Network.Folders)
				{
					//folder name
					ProtocolEditor.AppendText("Name = " + Folder.Name + "\n");
					ProtocolEditor.AppendText("TD preheating time = " + Folder.TD.PreHeat + " min \n");
					ProtocolEditor.AppendText("TD reheating time = " + Folder.TD.ReHeat + " min \n");
					ProtocolEditor.AppendText("TD treatment time = " + Folder.TD.Einwirkzeit + " min \n");
					ProtocolEditor.AppendText("TD security window = " + Folder.TD.Sicherheitszeitfenster + " min \n");
					// An index of -1 means no net-wide index and prints "no"; any other value
					// prints followed by " min".
					ProtocolEditor.AppendText("TD net wide Index = " + (Folder.TD.index == -1 ? "no \n" : Folder.TD.index + " min \n"));
					ProtocolEditor.AppendText("Notes = " + Folder.Notes + "\n\n");
				}

				//ecc's
				ProtocolEditor.AppendText("[ECC's]*********************************\n\n");
				foreach (Hub ECC in Network.ECCs)
				{
					// ECCs without a handler are skipped entirely, so they produce no section in
					// the protocol.
					if (ECC.Handler != null)
					{
						// Called for each listed ECC before any of its TD fields are read below,
						// so the request and wait happen once per ECC and in network order.
						Network.AskAndWaitTDConfig(ECC);

						//general
						ProtocolEditor.AppendText("Name = " + ECC.Name + "\n");
						// Formats the first six MAC bytes as two-digit uppercase hex joined by
						// colons, for example bytes 0, 26, 255, … become "00:1A:FF:…"; MAC must
						// hold at least six entries.
						string MacAddress = string.Empty;
						for (int i = 0; i < 6; i++)
						{
							MacAddress += ECC.MAC[i].ToString("X2");
							if (i < 5)
								MacAddress += ":";
						}
						ProtocolEditor.AppendText("MAC-Address = " + MacAddress + "\n");
						ProtocolEditor.AppendText("IP-Address = " + ECC.Address + "\n");
						ProtocolEditor.AppendText("Destination port = " + ECC.DestinationPort + "\n");
						ProtocolEditor.AppendText("Firmware = " + ECC.Firmware + "\n");

						ProtocolEditor.AppendText("Cleaning mode time = " + ECC.CleaningModeTime + " min \n");
						ProtocolEditor.AppendText("TD preheating time = " + ECC.TD.PreHeat + " min \n");
						ProtocolEditor.AppendText("TD reheating time = " + ECC.TD.ReHeat + " min \n");
						ProtocolEditor.AppendText("TD treatment time = " + ECC.TD.Einwirkzeit + " min \n");
						ProtocolEditor.AppendText("TD security window = " + ECC.TD.Sicherheitszeitfenster + " min \n");
						ProtocolEditor.AppendText("Confirm TD at ECC = " + (ECC.TD.ConfirmTD ? "yes" : "no") + "\n");
						ProtocolEditor.AppendText("TD netwide Index = " + (ECC.TD.index == -1 ? "no \n" : ECC.TD.index + " min \n"));
						ProtocolEditor.AppendText("Notes = " + ECC.Notes + "\n\n");
					}
				}

				//leaves
				ProtocolEditor.AppendText("[EM's]**********************************\n\n");
				// Every node in the returned list is checked below, and only those whose ECC has a
				// handler are written.
				foreach (Node Node in Network.GetNodeListName((Hub)null, false))
				{
					// Group is read once here and reused both for the "Group =" line and for
					// choosing the detail layout in the switch further down.
					int Group = Node.Group;
					//only existing leaves
					if (Node.ECC.Handler != null)
					{
						ProtocolEditor.AppendText(">> START of EM <" + Node.Name + ">\n\n");

						//general
						ProtocolEditor.AppendText("Name = " + Node.Name + "\n");
						ProtocolEditor.AppendText("Folders = " + Node.GetFolderNames() + "\n");
						ProtocolEditor.AppendText("ECC-IP-Address = " + Node.ECC.Address + "\n");
						ProtocolEditor.AppendText("Group = " + Group + "\n");
						// DateTime.MinValue marks a node whose configuration was never read; such
						// a node gets only its general lines and the END marker.
						if (Node.ConfigRead != DateTime.MinValue)
						{
							// The serial is hex text: it is parsed base 16, written as eight
							// decimal digits and dotted, e.g. "1E240" → 123456 → "00123456" →
							// "0.01.23456 <1E240>".
							StringBuilder Serial = new StringBuilder(Node.Serial);
							// Serials of three characters or fewer are printed unchanged; a
							// non-hex serial or one too large for Int32 throws and ends the
							// protocol through the outer catch.
							if (Serial.Length > 3)
							{
								// Node.Serial is the builder's whole content at this point, so
								// this Replace swaps the entire text for the decimal form.
								Serial.Replace(Node.Serial, Convert.ToInt32(Node.Serial, 16).ToString("00000000"));
								Serial.Insert(1, ".");
								Serial.Insert(4, ".");
								Serial.Append(" <" + Node.Serial + ">");
							}
							ProtocolEditor.AppendText("Serial ID = " + Serial + "\n");
							ProtocolEditor.AppendText("Firmware ID = " + Node.Summary.FirmwareID + "\n");
							StringBuilder HardwareID = new StringBuilder(Node.Summary.HardwareID);
							// Hardware IDs of three characters or fewer are printed as they are,
							// with no type name.
							if (HardwareID.Length > 3)
							{
							string nodeType = string.Empty;
							// The two characters at positions 1 and 2 pick the type name; a code
							// not listed leaves nodeType empty, so the line ends in "> " with
							// nothing after it.
							switch (Node.Summary.HardwareID.Substring(1, 2))
							{
								case "01":
									nodeType = "SM1";
									break;
								case "02":
									nodeType = "SM2";
									break;
									case "03":
									nodeType = "SM3";
									break;
								case "04":
									nodeType = "SM4";
									break;
								case "05":
									nodeType = "SM5";
									break;
								case "09":
									nodeType = "SM2#";
									break;
								case "10":
									nodeType = "EM";
									break;

								case "15":
									nodeType = "LED";
									break;

							}
							

							// Dots go after the first character and after the next two, then the
							// decimal ID is shown again as hex padded to four digits, e.g. "0100"
							// → "0.10.0 <0064> EM".
							HardwareID.Insert(1, ".");
								HardwareID.Insert(4, ".");
								// Convert.ToInt32 here parses the hardware ID as decimal, not hex,
								// so an ID with non-digit characters throws and ends the protocol.
								HardwareID.Append(" <" + Convert.ToInt32(Node.Summary.HardwareID).ToString("X2").PadLeft(4,'0') + "> "+ nodeType);
							}
							ProtocolEditor.AppendText("Hardware ID = " + HardwareID + "\n");
							ProtocolEditor.AppendText("Production date = " + Node.Summary.ProductionDate.ToShortDateString() + "\n");

							// Groups 13 and 14 get their own short layouts; every other group is
							// treated as a standard module with the full settings dump.
							switch (Group)
							{
								case 13:
									//thermal disinfection master
									ProtocolEditor.AppendText("EM = Thermal Disinfection master\n\n");
									ProtocolEditor.AppendText("Phase3 valve open = " + (Node.TdMaster.Phase3ValveOpen ? "yes" : "no") + "\n");
									ProtocolEditor.AppendText("Phase3 target temperature = " + Node.TdMaster.Phase3HotWaterTemp + " °C \n");
									ProtocolEditor.AppendText("Phase3 maximum time = " + Node.TdMaster.Phase3WaitTime + " h\n");
									ProtocolEditor.AppendText("Phase4 quick heating = " + (Node.TdMaster.Phase4QuickHeating ? "yes" : "no") + "\n");
									ProtocolEditor.AppendText("Phase6 target temperature = " + Node.TdMaster.Phase6CoolWaterTemp + " °C \n\n");

									//statistics
									ProtocolEditor.AppendText(">> Statistics\n\n");
									ProtocolEditor.AppendText("Operation time = " + Node.Statistic.OperationTime + " h \n");
									// 255 in these hour counters means no value and is printed as
									// "..." instead of a number.
									ProtocolEditor.AppendText("Last incident = " + (Node.Statistic.LastAlarmHours == 255 ? "..." : Node.Statistic.LastAlarmHours.ToString()) + " h \n");
									ProtocolEditor.AppendText("Last TD = " + (Node.Statistic.LastTdHours == 255 ? "..." : Node.Statistic.LastTdHours.ToString()) + " h \n");

									//events
									ProtocolEditor.AppendText(">> Events\n\n");
									// Each warning prints as day.month plus time without the year,
									// then its description; an empty list prints "No Events"
									// instead.
									for (int i = 0; i < Node.warnings.Count; i++)
										ProtocolEditor.AppendText(Node.warnings[i].Time.ToString("dd.MM HH:mm:ss") + " - " + Node.warnings[i].Description + "\n");
									if (Node.warnings.Count == 0)
										ProtocolEditor.AppendText("No Events \n");
									ProtocolEditor.AppendText("\n");
									break;
								case 14:
									//reservoir heater
									ProtocolEditor.AppendText("EM = Reservoir heater\n");
									ProtocolEditor.AppendText("Target temperature = " + Node.ReservoirHeater.TargetTemp + " °C \n");
									// Sensor types 0 and 1 are shown by their text in the
									// rhTempSensor list; any higher value prints "no".
									ProtocolEditor.AppendText("Temp. sensor = " + (Node.ReservoirHeater.SensorType < 2 ? rhTempSensor.Items[(int)Node.ReservoirHeater.SensorType].ToString() : "no") + "\n");
									// The maximum time is printed only when FirmwareIDui is at
									// least 540; below that "..." appears in its place.
									ProtocolEditor.AppendText("Maximum time = " + (Node.Summary.FirmwareIDui >= 540 ? Node.ReservoirHeater.MaxTime.ToString() : "...") + " h\n");
									ProtocolEditor.AppendText("\n");

									//statistics
									ProtocolEditor.AppendText(">> Statistics\n\n");
									ProtocolEditor.AppendText("Operation time = " + Node.Statistic.OperationTime + " h \n");
									ProtocolEditor.AppendText("Last incident = " + (Node.Statistic.LastAlarmHours == 255 ? "..." : Node.Statistic.LastAlarmHours.ToString()) + " h \n");
									ProtocolEditor.AppendText("Last TD = " + (Node.Statistic.LastTdHours == 255 ? "..." : Node.Statistic.LastTdHours.ToString()) + " h \n");

									//events
									ProtocolEditor.AppendText(">> Events\n\n");
									for (int i = 0; i < Node.warnings.Count; i++)
										ProtocolEditor.AppendText(Node.warnings[i].Time.ToString("dd.MM HH:mm:ss") + " - " + Node.warnings[i].Description + "\n");
									if (Node.warnings.Count == 0)
										ProtocolEditor.AppendText("No Events\n");

									ProtocolEditor.AppendText("\n");
									break;
								default:
									//standard electronic modul
									ProtocolEditor.AppendText("EM = Standard electronic modul\n\n");

									//overview
									ProtocolEditor.AppendText(">> Overview\n\n");
									// The ID is zero-padded to five digits, e.g. 42 becomes
									// "00042".
									ProtocolEditor.AppendText("ID = " + Node.Channels.ID.ToString("00000") + "\n");
									ProtocolEditor.AppendText("ID Info = " + GetIDInfo(Node, false) + "\n");
									ProtocolEditor.AppendText("ID modified = " + (Node.Basic.Modified == true ? "yes" : "no") + "\n");
									ProtocolEditor.AppendText("Operation mode = " + Node.Live.OperationMode + "\n");
									// A TimeZone of 1 shows set B; every other value, not only 0,
									// shows set A.
									ProtocolEditor.AppendText("Active set = " + (Node.Live.TimeZone == 1 ? "B" : "A") + "\n");
									// Voltage is rounded to one decimal place, e.g. 23.96 prints
									// as "24.0".
									ProtocolEditor.AppendText("Operating voltage = " + Node.Live.SupplyVoltage.ToString("0.0") + " V\n");
									ProtocolEditor.AppendText("\n");

									//statistic
									ProtocolEditor.AppendText(">> Statistics\n\n");
									ProtocolEditor.AppendText("Action counter 1 = " + Node.Statistic.ActionCounter1 + "\n");
									ProtocolEditor.AppendText("Action counter 2 = " + Node.Statistic.ActionCounter2 + "\n");
									ProtocolEditor.AppendText("Actuator counter 1 = " + Node.Statistic.ActorCounter1 + "\n");
									ProtocolEditor.AppendText("Actuator counter 2 = " + Node.Statistic.ActorCounter2 + "\n");
									ProtocolEditor.AppendText("Actuator 1 runtime = " + Node.Statistic.ActorRuntime1 + " s \n");
									ProtocolEditor.AppendText("Actuator 2 runtime = " + Node.Statistic.ActorRuntime2 + " s \n");
									ProtocolEditor.AppendText("Operation time = " + Node.Statistic.OperationTime + " h \n");
									ProtocolEditor.AppendText("Last incident = " + (Node.Statistic.LastAlarmHours == 255 ? "..." : Node.Statistic.LastAlarmHours.ToString()) + " h \n");
									ProtocolEditor.AppendText("Last fixed hygiene flush = " + (Node.Statistic.LastFixedFlashHours == 255 ? "..." : Node.Statistic.LastFixedFlashHours.ToString()) + " h \n");
									ProtocolEditor.AppendText("Last dynamic hygiene flush = " + (Node.Statistic.LastDynFlashHours == 255 ? "..." : Node.Statistic.LastDynFlashHours.ToString()) + " h \n");
									ProtocolEditor.AppendText("Last TD = " + (Node.Statistic.LastTdHours == 255 ? "..." : Node.Statistic.LastTdHours.ToString()) + " h \n");
									// The success flag is shown only when a last TD exists; with
									// the 255 marker it prints "..." like the hours line above.
									if (Node.Statistic.LastTdHours == 255)
										ProtocolEditor.AppendText("Last TD success = ... \n");
									else
										ProtocolEditor.AppendText("Last TD success = " + (Node.Statistic.LastTdSuccess ? "yes" : "no") + "\n");
									// DateTime.MinValue stands for no cleaning yet and prints
									// "..."; otherwise the date uses the current culture's default
									// format.
									ProtocolEditor.AppendText("Last cleaning = " + (Node.Statistic.LastCleaning == DateTime.MinValue ? "..." : Node.Statistic.LastCleaning.ToString()) + "\n\n");

									//events
									ProtocolEditor.AppendText(">> Events\n\n");
									for (int i = 0; i < Node.warnings.Count; i++)
										ProtocolEditor.AppendText(Node.warnings[i].Time.ToString("dd.MM HH:mm:ss") + " - " + Node.warnings[i].Description + "\n");
									if (Node.warnings.Count == 0)
										ProtocolEditor.AppendText("No Events\n");

									ProtocolEditor.AppendText("\n");

									//notes
									ProtocolEditor.AppendText(">> Notes\n\n");
									// Notes are appended as they are; an empty string adds nothing
									// and is replaced by "No Notes".
									ProtocolEditor.AppendText(Node.Notes);
									if (Node.Notes == string.Empty)
										ProtocolEditor.AppendText("No Notes");
									ProtocolEditor.AppendText("\n\n");

									//basic-settings
									ProtocolEditor.AppendText(">> Basic > Hygiene flush > Dynamic hygiene flush\n\n");
									ProtocolEditor.AppendText("Active in set A = " + (Node.Basic.pHySp2ZoneA ? "yes" : "no") + "\n");
									ProtocolEditor.AppendText("Active in set B = " + (Node.Basic.pHySp2ZoneB ? "yes" : "no") + "\n");
									ProtocolEditor.AppendText("Active in channel 1 = " + (Node.Basic.Hf2Active1 ? "yes" : "no") + "\n");
									ProtocolEditor.AppendText("Interval = " + Node.Basic.Hf2Interval1 + " h \n");
									ProtocolEditor.AppendText("Runtime = " + Node.Basic.Hf2Runtime1 + " sec \n");
									ProtocolEditor.AppendText("Active in channel 2 = " + (Node.Basic.Hf2Active2 ? "yes" : "no") + "\n");
									ProtocolEditor.AppendText("Interval = " + Node.Basic.Hf2Interval2 + " h \n");
									ProtocolEditor.AppendText("Runtime = " + Node.Basic.Hf2Runtime2 + " sec \n");
									ProtocolEditor.AppendText("Active in channel 3 = " + (Node.Basic.Hf2Active3 ? "yes" : "no") + "\n");
									ProtocolEditor.AppendText("Interval = " + Node.Basic.Hf2Interval3 + " h \n");
									ProtocolEditor.AppendText("Runtime = " + Node.Basic.Hf2Runtime3 + " sec \n");
									ProtocolEditor.AppendText("\n");

									ProtocolEditor.AppendText(">> Basic > Hygiene flush > Fixed hygiene flush\n\n");
									ProtocolEditor.AppendText("Active in set A = " + (Node.Basic.pHySp1ZoneA ? "yes" : "no") + "\n");
									ProtocolEditor.AppendText("Active in set B = " + (Node.Basic.pHySp1ZoneB ? "yes" : "no") + "\n");
									ProtocolEditor.AppendText("Interval = " + Node.Basic.Hf1Interval + " h \n");
									ProtocolEditor.AppendText("Runtime = " + Node.Basic.Hf1Runtime + " sec \n");
									ProtocolEditor.AppendText("Active in channel 1 = " + (Node.Basic.Hf1Active1 ? "yes" : "no") + "\n");
									ProtocolEditor.AppendText("Active in channel 2 = " + (Node.Basic.Hf1Active2 ? "yes" : "no") + "\n");
									ProtocolEditor.AppendText("Active in channel 3 = " + (Node.Basic.Hf1Active3 ? "yes" : "no") + "\n");
									ProtocolEditor.AppendText("Power-on flush = " + (Node.Basic.PowerOnFlush ? "yes" : "no") + "\n");
									ProtocolEditor.AppendText("Runtime = " + Node.Basic.ClnPowerOnTime + " sec \n");
									ProtocolEditor.AppendText("Trigger delay = " + Node.Basic.TriggerDelay + " sec \n");
									ProtocolEditor.AppendText("\n");

									ProtocolEditor.AppendText(">> Basic > Thermal Disinfection > TD-flow\n\n");
									ProtocolEditor.AppendText("Rapid heating = " + (Node.TD.Speed ? "yes" : "no") + "\n");
									ProtocolEditor.AppendText("Influence sensor = " + (Node.TD.InvokeSensor ? "yes" : "no") + "\n");
									// The mode numbers index the items of the form's own combo
									// boxes, so a value outside a list's range throws and ends the
									// protocol.
									ProtocolEditor.AppendText("Influence mode = " + tdInvokeMode.Items[Node.TD.InvokeMode] + "\n");
									ProtocolEditor.AppendText("Influence time = " + Node.TD.InvokeTime + " min \n");
									ProtocolEditor.AppendText("Cooling active = " + (Node.TD.Cool ? "yes" : "no") + "\n");
									ProtocolEditor.AppendText("Cooling mode = " + tdCoolMode.Items[Node.TD.CoolMode] + "\n");
									ProtocolEditor.AppendText("Cooling time = " + Node.TD.CoolTime + " min \n");
									ProtocolEditor.AppendText("Cooling temp. = " + Node.TD.CoolTemp + " °C \n\n");

									ProtocolEditor.AppendText(">> Basic > Thermal Disinfection > Water saving\n\n");
									ProtocolEditor.AppendText("Valve closing Temp. = " + Node.TD.TimeTriggeredTD + " °C \n\n");

									ProtocolEditor.AppendText(">> Basic > Special functions > Peak load program\n\n");
									ProtocolEditor.AppendText("Activate peak load = " + (Node.Basic.GluPeakLoad2 ? "yes" : "no") + "\n");
									ProtocolEditor.AppendText("Delay time = " + Node.Basic.GluOffset + " sec \n");
									ProtocolEditor.AppendText("Active in channel 1 = " + (Node.Basic.GluCh1 ? "yes" : "no") + "\n");
									ProtocolEditor.AppendText("Active in channel 2 = " + (Node.Basic.GluCh2 ? "yes" : "no") + "\n");
									ProtocolEditor.AppendText("Active in channel 3 = " + (Node.Basic.GluCh3 ? "yes" : "no") + "\n");
									ProtocolEditor.AppendText("Runtime reduction = " + (Node.Basic.GluPeakLoad1 ? "yes" : "no") + "\n");
									ProtocolEditor.AppendText("Block local channels simultaneously = " + (Node.Basic.GluIntern ? "yes" : "no") + "\n");

									ProtocolEditor.AppendText("\n");

									ProtocolEditor.AppendText(">> Basic > Special functions > Cleaning\n\n");
									ProtocolEditor.AppendText("Cleaning mode time = " + Node.Basic.ClnSwitchOff + " min \n");
									// The cleaning trigger is also shown as the text of the
									// matching clnTrigger list item.
									ProtocolEditor.AppendText("Triggered by sensor = " + clnTrigger.Items[Node.Basic.ClnTrigger] + "\n\n");

									//channel program
									ProtocolEditor.AppendText(">> Program structure > Runtimes and Sensor Settings > Channel/Set/active Program\n\n");
									// Walks all 3 channels × 2 sets × 4 programs, 24 slots in all,
									// and writes only the active ones, labelled from 1 and with
									// sets as A or B.
									for (int iChannel = 0; iChannel < 3; iChannel++)
										for (int iSet = 0; iSet < 2; iSet++)
											for (int iProgram = 0; iProgram < 4; iProgram++)
												if (Node.Channels.Set[iChannel, iSet, iProgram].Active == true)
												{
													ProtocolEditor.AppendText(">> Channel = " + (iChannel + 1) + " / Set = " + (iSet == 0 ? "A" : "B") + " / Program = " + (iProgram + 1) + "\n\n");
													// A runtime line appears only for programs with a
													// fixed runtime; the follow-up time is written for
													// every active program.
													if (Node.Channels.Set[iChannel, iSet, iProgram].FixedRuntime == true)
														ProtocolEditor.AppendText("Runtime = " + Node.Channels.Set[iChannel, iSet, iProgram].Runtime + " sec \n");
													ProtocolEditor.AppendText("Follow-up time = " + Node.Channels.Set[iChannel, iSet, iProgram].StopDelay + " sec \n");
													// Up to eight bus sensors are checked, and only
													// those marked active print their setting.
													for (int iSensor = 0; iSensor < 8; iSensor++)
													{
														if (Node.Channels.Set[iChannel, iSet, iProgram].SensorBusActive[iSensor] == true)
															ProtocolEditor.AppendText("Sensor " + (iSensor + 1) + " Setting = " + Node.Channels.Set[iChannel, iSet, iProgram].SensorBusSetting[iSensor] + "\n");
													}
													ProtocolEditor.AppendText("\n");
												}

									// The END marker is written inside the default case, so group
									// 13 and 14 sections end after their events list without one.
									ProtocolEditor.AppendText(">> END of EM <" + Node.Name + ">\n\n");
									break;
							}
						}
						else
						{
							// The unread-config branch still writes the END marker, so every leaf
							// has a closing line except groups 13 and 14.
							ProtocolEditor.AppendText("\n");
							ProtocolEditor.AppendText(">> END of EM <" + Node.Name + ">\n\n");
						}
					}
				}
			}

			catch
			{
			}
		}
		#endregion

		#region GetProtocolEccDetail															
		/// <summary>
		/// Writes the folders, isles and all IP adresses and ports of ECC's into a file in excel format.
		/// </summary>
		private void GetProtocolEccDetail(string FileName)
		{
			// Any exception, from opening the file or from the data, is reported in a message box
			// and no further rows are written.
			try
			{
				// FileMode.Create overwrites an existing file, so each export starts from an empty
				// file.
				using (FileStream FS = new FileStream(FileName, FileMode.Create))
				{
					// Encoding.Unicode writes UTF-16 with a byte order mark; the rows are
					// tab-separated so a spreadsheet can split them into columns.
					using (StreamWriter SW = new StreamWriter(FS, Encoding.Unicode))
					{
						//table header
						StringBuilder TableHeader = new StringBuilder();
						// The header has 14 columns; every data row below follows this order,
						// leaving cells empty where a row has no value.
						TableHeader.Append("Name" + "\t");
						TableHeader.Append("MAC-" + Texte.ProtEcc01Address + "\t");
						TableHeader.Append("IP-" + Texte.ProtEcc01Address + "\t");
						TableHeader.Append("Port" + "\t");
						TableHeader.Append("Firmware" + "\t");
						TableHeader.Append(Texte.ProtEcc02Fittings + "\t");
						TableHeader.Append(Texte.ProtEcc03CleaningTime + "\t");
						TableHeader.Append(Texte.ProtEcc04TDPreheatingTime + "\t");
						TableHeader.Append(Texte.ProtEcc05TDReheatingTime + "\t");
						TableHeader.Append(Texte.ProtEcc06TDTreatmentTime + "\t");
						TableHeader.Append(Texte.ProtEcc07TDSecurityWindow + "\t");
						TableHeader.Append(Texte.ProtEcc08ConfirmTDECC + "\t");
						TableHeader.Append(Texte.ProtEcc09TDNetwideIndex + "\t");
						TableHeader.Append(Texte.ProtEcc10Notes + "\t");
						// Trailing tabs are trimmed, so a row whose last cells are empty simply
						// stops early instead of ending in empty columns.
						SW.WriteLine(TableHeader.ToString().TrimEnd(new char[] { '\t' }));

						//folders
						foreach (Hub Folder in Network.Folders)
						{
							// Alive and total node counts go into the fittings column as
							// "alive|total", e.g. 3 of 5 gives "3|5".
							int NodesAlive = Folder.AliveNodes;
							int NodesTotal = Folder.TotalNodes;
							//write
							StringBuilder FolderLine = new StringBuilder();
							FolderLine.Append(Folder.Name + "\t");
							// These four tabs leave the MAC, IP, port and firmware cells empty,
							// since a folder has none of them.
							FolderLine.Append("\t\t\t\t");
							FolderLine.Append(NodesAlive.ToString() + "|");
							FolderLine.Append(NodesTotal.ToString() + "\t");
							// Leaves the cleaning-time cell empty; the TD values then fill columns
							// 8 to 11.
							FolderLine.Append("\t");
							FolderLine.Append(Folder.TD.PreHeat + "\t");
							FolderLine.Append(Folder.TD.ReHeat + "\t");
							FolderLine.Append(Folder.TD.Einwirkzeit + " \t");
							FolderLine.Append(Folder.TD.Sicherheitszeitfenster + "\t");
							// Leaves the confirm-TD cell empty, and an index of -1 becomes an
							// empty index cell.
							FolderLine.Append("\t");
							FolderLine.Append((Folder.TD.index == -1 ? "" : Folder.TD.index.ToString()) + "\t");
							FolderLine.Append(Folder.Notes);
							SW.WriteLine(FolderLine.ToString().TrimEnd(new char[] { '\t' }));
						}

						//isles
						foreach (Hub Isle in Network.Isles)
							if (Isle.Handler is CanHandler)
							{
								// Only isles whose handler is a CanHandler reach this point; their
								// rows use the same layout as folder rows.
								int NodesAlive = Isle.AliveNodes;
								int NodesTotal = Isle.TotalNodes;
								//write
								StringBuilder IsleLine = new StringBuilder();
								IsleLine.Append(Isle.Name + "\t");
								IsleLine.Append("\t\t\t\t");
								IsleLine.Append(NodesAlive.ToString() + "|");
								IsleLine.Append(NodesTotal.ToString() + "\t");
								IsleLine.Append("\t");
								IsleLine.Append(Isle.TD.PreHeat + "\t");
								IsleLine.Append(Isle.TD.ReHeat + "\t");
								IsleLine.Append(Isle.TD.Einwirkzeit + " \t");
								IsleLine.Append(Isle.TD.Sicherheitszeitfenster + "\t");
								IsleLine.Append("\t");
								IsleLine.Append((Isle.TD.index == -1 ? "" : Isle.TD.index.ToString()) + "\t");
								IsleLine.Append(Isle.Notes);
								SW.WriteLine(IsleLine.ToString().TrimEnd(new char[] { '\t' }));
							}

						//ecc's
						foreach (Hub Hub in Network.ECCs)
							if (Hub.Handler != null)
							{
								// As in the protocol, ECCs without a handler produce no row.
								int NodesAlive = Hub.AliveNodes;
								int NodesTotal = Hub.TotalNodes;
								string MacAddress = string.Empty;
								// Builds the same colon-separated six-byte hex MAC string as the
								// text protocol.
								for (int i = 0; i < 6; i++)
								{
									MacAddress += Hub.MAC[i].ToString("X2");
									if (i < 5)
										MacAddress += ":";
								}

								StringBuilder HubLine = new StringBuilder();
								// The TD request runs after the node counts and MAC have been read
								// but before any TD field is appended to the row.
								Network.AskAndWaitTDConfig(Hub);
								HubLine.Append(Hub.Name + "\t");
								HubLine.Append(MacAddress + "\t");
								HubLine.Append(Hub.Address + "\t");
								HubLine.Append(Hub.DestinationPort + "\t");
								// Dots in the firmware text are replaced with underscores before
								// it goes into its cell.
								HubLine.Append(Hub.Firmware.Replace('.', '_') + "\t");
								HubLine.Append(NodesAlive.ToString() + "|");
								HubLine.Append(NodesTotal.ToString() + "\t");
								HubLine.Append(Hub.CleaningModeTime + "\t");
								HubLine.Append(Hub.TD.PreHeat + "\t");
								HubLine.Append(Hub.TD.ReHeat + "\t");
								HubLine.Append(Hub.TD.Einwirkzeit + "\t");
								HubLine.Append(Hub.TD.Sicherheitszeitfenster + "\t");
								// Confirm TD shows the localized yes text or an empty cell, and an
								// index of -1 again gives an empty cell.
								HubLine.Append((Hub.TD.ConfirmTD ? Texte.Yes : "") + "\t");
								HubLine.Append((Hub.TD.index == -1 ? "" : Hub.TD.index.ToString()) + "\t");
								HubLine.Append(Hub.Notes);
							// Trimming trailing tabs here can drop the index and confirm cells too
							// when they and the notes are all empty.
							SW.WriteLine(HubLine.ToString().TrimEnd(new char[] { '\t' }));
							}
					}
				}
			}

			catch (Exception ex)
			{
				// The error is shown modally over this form, with the form's title as the caption.
				MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		#endregion

		#endregion
	}
}
