/*
 * These handlers of the partial Manager form copy edits from the configuration controls into the
 * selected node's data and keep the dependent panels visible or hidden to match.
 * ConfigChangedHygActors and ConfigChangedWithToggle first adjust visibility for the controls that
 * raised them and then forward to ConfigChanged. ConfigChanged writes the control values into
 * SelectedNode according to its Group (12, 13, 14 or any other), refreshes the hex dump in the
 * status bar and calls VerifyNodeID. It then recomputes the actor and temperature panels from the
 * stored Basic settings. The flag LockChangedInt stops it from running again while a call is in
 * progress, and LockChanged skips the copying but still updates the panels.
 */
using System;
using System.Drawing.Text;
using System.IO.Ports;
using System.Windows.Forms;
using A3000.Manager.Properties;
using Control = System.Windows.Forms.Control;
using Exception = System.Exception;

namespace A3000.Manager
{
	public partial class Manager : Form, IA3000Host, IWin32Window
	{
		/// <summary>
		/// Handles the fix, dynamic and power-on flush actor checkboxes: shows the settings groups
		/// for the flush kind whose checkbox changed, then updates the shared groups and the "not
		/// configured" labels.
		/// </summary>
		private void ConfigChangedHygActors(object sender, EventArgs e)
		{
            // A nonzero firmware ID up to 452 returns before any visibility change and before
            // ConfigChanged runs, so nothing is copied to the node. For example, 452 returns here,
            // while 453 or 0 continues.
            if (SelectedNode.Summary.FirmwareIDui != 0 && SelectedNode.Summary.FirmwareIDui <= 452)
                return;

			// Only the group of the sender is recomputed; the groups of the other two flush kinds
			// keep whatever visibility an earlier call gave them.
			if (sender == chbFixFlushActor11 ||
				sender == chbFixFlushActor12 ||
				sender == chbFixFlushActor21 ||
				sender == chbFixFlushActor22 ||
				sender == chbFixFlushActor30)
			{
				// Actor x.2 counts only when its actor is double-load, read from
				// SelectedNode.Basic and not from the type combo box. So with Actor1DoubleLoad
				// false, a checked chbFixFlushActor12 alone leaves both groups hidden.
				gbHf1Set.Visible = gbHf1Flush.Visible =
					chbFixFlushActor11.Checked || // Einstellung Aktor 1.1
					(chbFixFlushActor12.Checked && SelectedNode.Basic.Actor1DoubleLoad) || // Einstellung Aktor 1.2
					chbFixFlushActor21.Checked || // Einstellung Aktor 2.1
					(chbFixFlushActor22.Checked && SelectedNode.Basic.Actor2DoubleLoad) || // Einstellung Aktor 2.2
					chbFixFlushActor30.Checked; // Einstellung Aktor 3.0
			}
			else if (sender == chbDynFlushActor11 ||
				sender == chbDynFlushActor12 ||
				sender == chbDynFlushActor21 ||
				sender == chbDynFlushActor22 ||
				sender == chbDynFlushActor30)
			{
				// Same rule as the fix group, applied to the dynamic flush checkboxes and the
				// second flush groups.
				gbHf2Set.Visible = gbHf2Flush1.Visible =
					chbDynFlushActor11.Checked || // Einstellung Aktor 1.1
					(chbDynFlushActor12.Checked && SelectedNode.Basic.Actor1DoubleLoad) || // Einstellung Aktor 1.2
					chbDynFlushActor21.Checked || // Einstellung Aktor 2.1
					(chbDynFlushActor22.Checked && SelectedNode.Basic.Actor2DoubleLoad) || // Einstellung Aktor 2.2
					chbDynFlushActor30.Checked; // Einstellung Aktor 3.0
			}
			else if (sender == chbPonFlushActor11 ||
					 sender == chbPonFlushActor12 ||
					 sender == chbPonFlushActor21 ||
					 sender == chbPonFlushActor22 ||
					 sender == chbPonFlushActor30)
			{
				// Power-on flush shows its length field, its labels and groupBox81, which the fix
				// label test below reads back.
				hf1PowerOnLength.Visible = label148.Visible = groupBox81.Visible = label208.Visible =
					chbPonFlushActor11.Checked || // Einstellung Aktor 1.1
					(chbPonFlushActor12.Checked && SelectedNode.Basic.Actor1DoubleLoad) || // Einstellung Aktor 1.2
					chbPonFlushActor21.Checked || // Einstellung Aktor 2.1
					(chbPonFlushActor22.Checked && SelectedNode.Basic.Actor2DoubleLoad) || // Einstellung Aktor 2.2
					chbPonFlushActor30.Checked; // Einstellung Aktor 3.0
			}


			// Recomputed on every call whatever the sender: these groups show when any fix or any
			// power-on actor is active, with the same double-load rule for x.2.
			groupBox19.Visible = groupBox82.Visible =
				chbFixFlushActor11.Checked || // Einstellung Aktor 1.1
				(chbFixFlushActor12.Checked && SelectedNode.Basic.Actor1DoubleLoad) || // Einstellung Aktor 1.2
				chbFixFlushActor21.Checked || // Einstellung Aktor 2.1
				(chbFixFlushActor22.Checked && SelectedNode.Basic.Actor2DoubleLoad) || // Einstellung Aktor 2.2
				chbFixFlushActor30.Checked || // Einstellung Aktor 3.0
				chbPonFlushActor11.Checked || // Einstellung Aktor 1.1
				(chbPonFlushActor12.Checked && SelectedNode.Basic.Actor1DoubleLoad) || // Einstellung Aktor 1.2
				chbPonFlushActor21.Checked || // Einstellung Aktor 2.1
				(chbPonFlushActor22.Checked && SelectedNode.Basic.Actor2DoubleLoad) || // Einstellung Aktor 2.2
				chbPonFlushActor30.Checked; // Einstellung Aktor 3.0

			// Visible read back from a WinForms control reports the effective state, so it is also
			// false while a parent container is hidden.
			lNotConfiguredDyn.Visible = !gbHf2Set.Visible;
			// The fix label shows only when neither the fix settings nor the power-on group
			// (groupBox81) is visible.
			lNotConfiguredFix.Visible = !gbHf1Set.Visible && !groupBox81.Visible;

			// Always forwards, so the node data follows the checkbox after the panels are updated.
			ConfigChanged(sender, e);
		}

		/// <summary>
		/// Shows or hides the panel tied to the checkbox that raised the event, then forwards to
		/// ConfigChanged.
		/// </summary>
		private void ConfigChangedWithToggle(object sender, EventArgs e)
		{
			// Each listed checkbox drives one named panel: checked shows it, unchecked hides it.
			if (sender == chbApcPayTime)
				panel30.Visible = chbApcPayTime.Checked;
			else if (sender == chbApcExpTime)
				panel32.Visible = chbApcExpTime.Checked;
			else if (sender == tdCool)
				panel37.Visible = tdCool.Checked;
            else if (sender == hf1PowerOnActive)
                pPowerOnFlowDuration.Visible = hf1PowerOnActive.Checked;
            else if (sender == chbApmPayTime)
                panel39.Visible = chbApmPayTime.Checked;
            else if (sender == chbApmExpTime)
                pApmExpTime.Visible = chbApmExpTime.Checked;
            else if (sender == chbApmReleaseDelay)
                pApmReleaseDelay.Visible = chbApmReleaseDelay.Checked;
            else if (sender == chMedienabgabe)
                pMedienabgabe.Visible = chMedienabgabe.Checked;
			else if (sender == chInhibit1)
				panel21.Visible = chInhibit1.Checked;
			else if (sender == chInhibit2)
				panel22.Visible = chInhibit2.Checked;
			else if (sender == chSecurityStop)
				panel18.Visible = chSecurityStop.Checked;
			else if (sender == chMaximumReflection)
				panel20.Visible = chMaximumReflection.Checked;
			else if (sender == chkExposureTime)
				panel12.Visible = chkExposureTime.Checked;
			else
			{
				// Any other sender must be a CheckBox, since the cast throws on anything else.
				var cb = (CheckBox)sender;
				// Every sibling in the checkbox's parent is toggled, so such a checkbox must sit
				// in its own container with only the controls it governs.
				foreach (Control panel in cb.Parent.Controls)
				{
					if (!panel.Equals(cb))
						panel.Visible = cb.Checked;
				}
			}

			// Forwarded after the visibility change, whichever branch ran.
			ConfigChanged(sender, e);
		}

		/// <summary>
		/// Copies all editor values for the selected node's group into its data objects, refreshes
		/// the status-bar dump and then recomputes the actor and sensor panels from the stored
		/// values.
		/// </summary>
		private void ConfigChanged(object sender, EventArgs e)
		{
			// Without a node there is nothing to write. While LockChangedInt is set, any handler
			// raised by a control this method changes returns here instead of running again.
			if (SelectedNode == null || LockChangedInt) 
				return;

			// Set before any control is touched, because the group 12 branch assigns a radio
			// button.
			LockChangedInt = true;

			// LockChanged skips the copying and VerifyNodeID, but the panel updates after this
			// block still run from the stored node values.
			if (!LockChanged)
			{
				// Group 12, 13 and 14 each fill their own data object; every other group fills TD,
				// Basic, XBasic and Counters.
				switch (SelectedNode.Group)
				{
					case 12:
						// Multi operation forces the time pay unit; rbApmPayUnitVolume is read
						// again further down, after this assignment.
						SelectedNode.ApMaster.OperationMulti = rbApmModeMultiEm.Checked;
						if (SelectedNode.ApMaster.OperationMulti)
							rbApmPayUnitTime.Checked = true;

						SelectedNode.ApMaster.Display = cbApmDisplay.Checked;
						SelectedNode.ApMaster.StartSensor = cbApmStartSensorActive.Checked;
						// Start sensor range is always stored as 32, whatever the range combo box
						// shows.
						SelectedNode.ApMaster.StartSensorRange = 32; // immer mittel

						SelectedNode.ApMaster.PayUnitVolume = rbApmPayUnitVolume.Checked;
						// SupplyUnit comes from the volume field or the time field, whichever pay
						// unit is active.
						if (rbApmPayUnitVolume.Checked)
							SelectedNode.ApMaster.SupplyUnit = (int)nudApmSupplyUnitVolume.Value;
						else
							SelectedNode.ApMaster.SupplyUnit = (int)nudApmSupplyUnitTime.Value;

						// Indices of 256 and above are stored as 0.
						SelectedNode.ApMaster.VolumeCounter = (byte)(cbApmVolumeCounter.SelectedIndex < 256?cbApmVolumeCounter.SelectedIndex:0); // 255 kann nicht als Wert genommen werden, da dies 'disabled' bedeutet
						// 255 marks pay and expiry time as switched off. The numeric controls must
						// stay within 0 to 255, because casting a decimal outside that range to
						// byte throws.
						SelectedNode.ApMaster.PayTime = chbApmPayTime.Checked ? (byte)nudApmPayTime.Value : (byte)255;
						SelectedNode.ApMaster.ExpTime = chbApmExpTime.Checked ? (byte)nudApmExpTime.Value : (byte)255;
						// Release delay is stored as 0 when its checkbox is off, unlike pay and
						// expiry time.
						SelectedNode.ApMaster.ReleaseDelay = chbApmReleaseDelay.Checked ? (byte)nudApmReleaseDelay.Value : (byte)0;

						// Index 1 of each mode combo box means inverted; any other index,
						// including none, means not inverted.
						SelectedNode.ApMaster.Aktor11Inverted = cobApmAktor11Mode.SelectedIndex == 1;
						SelectedNode.ApMaster.Aktor12Inverted = cobApmAktor12Mode.SelectedIndex == 1;
						SelectedNode.ApMaster.Aktor21Inverted = cobApmAktor21Mode.SelectedIndex == 1;
						SelectedNode.ApMaster.Aktor22Inverted = cobApmAktor22Mode.SelectedIndex == 1;

						// Index 1 sets the flag for sensors 1 and 2 (positive) and sensor 3
						// (inverted).
						SelectedNode.ApMaster.Sensor1Positiv = cobApmSensor1Mode.SelectedIndex == 1;
						SelectedNode.ApMaster.Sensor2Positiv = cobApmSensor2Mode.SelectedIndex == 1;
						SelectedNode.ApMaster.Sensor3Inverted = cobApmSensor3Mode.SelectedIndex == 1;

                        // sensors[0] is rebuilt from zero each time: bit 0x01 for multi, 0x04
                        // always, 0x08 for volume pay unit and 0x20 for extended display. For
                        // example, volume with extended display gives 0x2C.
                        SelectedNode.Basic.sensors[0] = 0x00; // Sensor 1 - Steuerung
                        SelectedNode.Basic.sensors[0] |= (byte)(SelectedNode.ApMaster.OperationMulti ? 0x01 : 0x00);
                        SelectedNode.Basic.sensors[0] |= 0x04; // Sensor 2 - Impulse
                        SelectedNode.Basic.sensors[0] |= (byte)(SelectedNode.ApMaster.PayUnitVolume ? 0x08 : 0x00);
                        SelectedNode.Basic.sensors[0] |= (byte)(cbApmExtendedDisplay.Checked ? 0x20 : 0x00);

						// SupplyUnit is split low byte first: 1000 gives sensors[1] = 232 and
						// sensors[2] = 3. Bits above 65535 are lost by the byte cast.
						SelectedNode.Basic.sensors[1] = (byte)(SelectedNode.ApMaster.SupplyUnit % 256);
						SelectedNode.Basic.sensors[2] = (byte)(SelectedNode.ApMaster.SupplyUnit / 256);
                        // Bytes 3 to 7 are always cleared for this group.
                        SelectedNode.Basic.sensors[3] = 0; // 3 Rindeck
                        SelectedNode.Basic.sensors[4] = 0; // 3 Nadelbar
                        SelectedNode.Basic.sensors[5] = 0; // 3 Temperaturgrenze
                        SelectedNode.Basic.sensors[6] = 0; // 4 Ultraschall bar
                        SelectedNode.Basic.sensors[7] = 0; // 4 SPI

						// Byte 8 is derived from the selected range index, independent of the
						// fixed StartSensorRange above.
						SelectedNode.Basic.sensors[8] = GetSensorBusSetting(cobApmStartSensorRange.SelectedIndex);

						SelectedNode.ApMaster.ClnSwitchOff = (int)clnSwitchOff_ApM.Value;
						SelectedNode.ApMaster.ClnTrigger = 0;//Evaluation on master not implemented yet

						// Called only after every ApMaster field and sensors byte above is
						// written.
						SetApMaster();

	                    // Three telegrams are shown hex-dumped and joined by "|", the first built
	                    // from ApMaster.
	                    tsslDumpTyp.Text = "Basic|Counter|ThermDes";
						tsslDumpData.Text = Tools.HexDump(SelectedNode.ApMaster.ToTelegram(), true) + "|" +
											Tools.HexDump(SelectedNode.Counters.ToTelegram(), true) + "|" + 
											Tools.HexDump(SelectedNode.TD.ToTelegram(), true);

						break;

					case 13:
						// Group 13 copies the phase settings into TdMaster and writes no Basic or
						// sensors fields.
						SelectedNode.TdMaster.Phase3ValveOpen = tdmP3ValveOpen.Checked;
						SelectedNode.TdMaster.Phase3HotWaterTemp = tdmP3Temp.Value;
						SelectedNode.TdMaster.Phase3WaitTime = (int)tdmP3Time.Value;
						SelectedNode.TdMaster.Phase4QuickHeating = tdmP4QuickHeating.Checked;
						SelectedNode.TdMaster.Phase6CoolWaterTemp = tdmP6TargetTemp.Value;

	                    // Same dump layout, with the TdMaster telegram first.
	                    tsslDumpTyp.Text = "Basic|Counter|ThermDes";
						tsslDumpData.Text = Tools.HexDump(SelectedNode.TdMaster.ToTelegram(), true) + "|" +
											Tools.HexDump(SelectedNode.Counters.ToTelegram(), true) + "|" +
											Tools.HexDump(SelectedNode.TD.ToTelegram(), true);
						break;

					case 14:
						// Group 14 stores the temperature sensor combo box index directly as a
						// byte.
						SelectedNode.ReservoirHeater.TargetTemp = rhTargetTemp.Value;
						SelectedNode.ReservoirHeater.SensorType = (byte)rhTempSensor.SelectedIndex;
						SelectedNode.ReservoirHeater.MaxTime = (int)rhMaxTime.Value;

					    // Same dump layout, with the ReservoirHeater telegram first.
					    tsslDumpTyp.Text = "Basic|Counter|ThermDes";
					    tsslDumpData.Text = Tools.HexDump(SelectedNode.ReservoirHeater.ToTelegram(), true) + "|" +
					                        Tools.HexDump(SelectedNode.Counters.ToTelegram(), true) + "|" +
					                        Tools.HexDump(SelectedNode.TD.ToTelegram(), true);
						break;

					default:
						// Every group other than 12, 13 and 14 takes this branch.
						SelectedNode.Notes = tbIdNotes.Text;
						SelectedNode.TD.Speed = tdFast.Checked;
						SelectedNode.TD.InvokeMode = tdInvokeMode.SelectedIndex;
						SelectedNode.TD.InvokeTime = tdInvokeTime.Value;
						SelectedNode.TD.Cool = tdCool.Checked;
						SelectedNode.TD.CoolMode = tdCoolMode.SelectedIndex;
						SelectedNode.TD.CoolTime = tdCoolTime.Value;
						SelectedNode.TD.CoolTemp = tdCoolTemp.Value;
						SelectedNode.TD.Security = tdSecurityMode.SelectedIndex;
						SelectedNode.TD.ValveMode = _tdValveMode.SelectedIndex;
						SelectedNode.TD.TimeTriggeredTD = nicTDTriggerTime.Value;

						SelectedNode.Basic.EnableNetFlush = ndEnableNetFlush.Checked;
						// Index 1 selects double load and time mode; index 0 or no selection gives
						// mono and pulse.
						SelectedNode.Basic.Actor1DoubleLoad = ndActor1Type.SelectedIndex == 1; //0 mono 1 double
						SelectedNode.Basic.Actor1TimeMode = ndActor1Mode.SelectedIndex == 1; //0 pulse 1 time
						SelectedNode.Basic.Actor2DoubleLoad = ndActor2Type.SelectedIndex == 1; //0 mono 1 double
						SelectedNode.Basic.Actor2TimeMode = ndActor2Mode.SelectedIndex == 1; //0 pulse 1 time

						SelectedNode.Basic.Actor1Low = ndActor1Low.SelectedIndex;
						SelectedNode.Basic.Actor1High = ndActor1High.SelectedIndex;
						SelectedNode.Basic.Actor2Low = ndActor2Low.SelectedIndex;
						SelectedNode.Basic.Actor2High = ndActor2High.SelectedIndex;

						SelectedNode.Basic.PWMAktor1 = (int)ndActor1Pwm.Value;
						SelectedNode.Basic.PWMAktor2 = (int)ndActor2Pwm.Value;
						SelectedNode.Basic.PWMAktor3 = (int)ndActor3Pwm.Value;

						SelectedNode.Basic.Actor1Impulse = ndActor1PolarityStop.SelectedIndex == 1; // true==Impulse
						SelectedNode.Basic.Actor2Impulse = ndActor2PolarityStop.SelectedIndex == 1; // true==Impulse
                        // Power-on flags per actor are copied only for nonzero firmware up to 452;
                        // newer or zero firmware uses the PonFlushActors mask below.
                        if (SelectedNode.Summary.FirmwareIDui != 0 && SelectedNode.Summary.FirmwareIDui <= 452)
                        {
                            SelectedNode.Basic.Actor1HFPWOn = ndActor1HFONFlush.Checked;
                            SelectedNode.Basic.Actor2HFPWOn = ndActor2HFONFlush.Checked;
                            SelectedNode.Basic.Actor3HFPWOn = ndActor3HFONFlush.Checked;
                        }

						SelectedNode.Basic.Actor1TD = ndActor1AllowTD.Checked;
						SelectedNode.Basic.Actor2TD = ndActor2AllowTD.Checked;
						SelectedNode.Basic.Actor3TD = ndActor3AllowTD.Checked;

						SelectedNode.Basic.Actor1StartImpulse = (int)ndActor1StartImpulse.Value;
						SelectedNode.Basic.Actor2StartImpulse = (int)ndActor2StartImpulse.Value;
						SelectedNode.Basic.Actor3StartImpulse = (int)ndActor3StartImpulse.Value;

						SelectedNode.Basic.Actor1Direction = (byte)ndActor1Polarity.SelectedIndex;
						SelectedNode.Basic.Actor2Direction = (byte)ndActor2Polarity.SelectedIndex;
						// In pulse mode the stop value is stored in tenths and truncated: 155
						// becomes 15. In time mode the PWM field is stored unchanged.
						if (!SelectedNode.Basic.Actor1TimeMode)
							SelectedNode.Basic.Actor1StopImpulse = (byte)(ndActor1StopPulse.Value/10);
						else
							SelectedNode.Basic.Actor1StopImpulse = (byte)ndActor1StopPWM.Value;
						if (!SelectedNode.Basic.Actor2TimeMode)
							SelectedNode.Basic.Actor2StopImpulse = (byte)(ndActor2StopPulse.Value/10);
						else
							SelectedNode.Basic.Actor2StopImpulse = (byte)ndActor2StopPWM.Value;
						SelectedNode.Basic.Actor3StopImpulse = (byte)ndActor3StopPWM.Value;

						SelectedNode.Basic.TempSensor1Active = ndTempSensor1.Checked;
						SelectedNode.Basic.TempSensor1Limit = ndTempSensor1Limit.Value;
						SelectedNode.Basic.TempSensor2Active = ndTempSensor2.Checked;
						SelectedNode.Basic.TempSensor2Limit = ndTempSensor2Limit.Value;

						// Sensor 1 mode is a flag (any index but 0 is true); sensors 2 and 3 store
						// the index itself.
						SelectedNode.Basic.Sensor1Mode = ndSensor1Mode.SelectedIndex == 0 ? false : true;
						SelectedNode.Basic.Sensor2Mode = ndSensor2Mode.SelectedIndex;
						SelectedNode.Basic.Sensor3Mode = ndSensor3Mode.SelectedIndex;
						SelectedNode.Basic.Sensor2CountMode = ndSensor2CounterModus.SelectedIndex == 1;

						SelectedNode.Basic.ParameterSwitchOption = ndWedelCodeSwitchSet.Checked;

						SelectedNode.Basic.IrGrDevice1AktorTyp = cb_IrGrDevice1AktorTyp.SelectedIndex;
						SelectedNode.Basic.IrGrDevice2AktorTyp = cb_IrGrDevice2AktorTyp.SelectedIndex;
						SelectedNode.Basic.IrGrDevice3AktorTyp = cb_IrGrDevice3AktorTyp.SelectedIndex;
						SelectedNode.Basic.IrGrDevice4AktorTyp = cb_IrGrDevice4AktorTyp.SelectedIndex;
						SelectedNode.Basic.IrGrDevice5AktorTyp = cb_IrGrDevice5AktorTyp.SelectedIndex;
						SelectedNode.Basic.IrGrDevice6AktorTyp = cb_IrGrDevice6AktorTyp.SelectedIndex;
						SelectedNode.Basic.IrGrDevice7AktorTyp = cb_IrGrDevice7AktorTyp.SelectedIndex;
						SelectedNode.Basic.IrGrDevice8AktorTyp = cb_IrGrDevice8AktorTyp.SelectedIndex;

						SelectedNode.Basic.GluCh1 = _gluCh1.Checked;
						SelectedNode.Basic.GluCh2 = _gluCh2.Checked;
						SelectedNode.Basic.GluCh3 = _gluCh3.Checked;
						SelectedNode.Basic.GluPeakLoad1 = gluPeakLoad1.Checked;
						SelectedNode.Basic.GluPeakLoad2 = gluPeakLoad2.Checked;
						SelectedNode.Basic.GluIntern = gluIntern.Checked;
						SelectedNode.Basic.GluOffset = gluOffset.Value;

                        SelectedNode.Basic.ApcModeMaster = chbApcModeMaster.Checked;
				        SelectedNode.Basic.ApcModeSetA = chbApcModeSetA.Checked;
				        SelectedNode.Basic.ApcModeSetB = chbApcModeSetB.Checked;
                        SelectedNode.Basic.ApcModeVolume = rbApcModeCounterVolume.Checked;

				        SelectedNode.Basic.ApcSupplyUnit = (int)nudApcSupplyUnitTime.Value;
				        SelectedNode.Basic.ApcPayTime = chbApcPayTime.Checked ? (byte)nudApcPayTime.Value : (byte)255;
                        SelectedNode.Basic.ApcExpTime = chbApcExpTime.Checked ? (byte)nudApcExpTime.Value : (byte)255;

						// Called after every Apc field above is set.
						SetApClient();

                        // only used up to release 452
						if (SelectedNode.Summary.FirmwareIDui != 0 && SelectedNode.Summary.FirmwareIDui <= 452 )
						{ 
							// Node 10 Module 2 Module 3 (old style)
							SelectedNode.Basic.Hf2Interval2 = (float)hf2Interval2.Value;
							SelectedNode.Basic.Hf2Runtime2 = (int)hf2Runtime2.Value;
							SelectedNode.Basic.Hf2Active1 = _hf2Active1.Checked;
							SelectedNode.Basic.Hf2Active2 = _hf2Active2.Checked;
							SelectedNode.Basic.Hf2Active3 = _hf2Active3.Checked;
							SelectedNode.Basic.Hf2Interval3 = (float)hf2Interval3.Value;
							SelectedNode.Basic.Hf2Runtime3 = (int)hf2Runtime3.Value;
							SelectedNode.Basic.Hf1Active1 = _hf1Active1.Checked;
							SelectedNode.Basic.Hf1Active2 = _hf1Active2.Checked;
							SelectedNode.Basic.Hf1Active3 = _hf1Active3.Checked;
						}
						else
						{
							// Each flush kind becomes a five-bit mask: 0x01 for 1.1, 0x02 for 1.2,
							// 0x04 for 2.1, 0x08 for 2.2 and 0x10 for 3.0. Actors 1.1 and 3.0 give
							// 0x11. The x.2 bits are stored even when the actor is not
							// double-load.
							int fixset = chbFixFlushActor11.Checked ? 0x01 : 0x00;//Aktor 1.1
							fixset = chbFixFlushActor12.Checked ? fixset | 0x02 : fixset;//Aktor 1.2
							fixset = chbFixFlushActor21.Checked ? fixset | 0x04 : fixset;//Aktor 2.1
							fixset = chbFixFlushActor22.Checked ? fixset | 0x08 : fixset;//Aktor 2.2
							fixset = chbFixFlushActor30.Checked ? fixset | 0x10 : fixset;//Aktor 3.0
							SelectedNode.Basic.FixFlushActors = fixset;
							// Power-on mask, same bit layout as fixset.
							int ponset = chbPonFlushActor11.Checked ? 0x01 : 0x00;//Aktor 1.1
							ponset = chbPonFlushActor12.Checked ? ponset | 0x02 : ponset;//Aktor 1.2
							ponset = chbPonFlushActor21.Checked ? ponset | 0x04 : ponset;//Aktor 2.1
							ponset = chbPonFlushActor22.Checked ? ponset | 0x08 : ponset;//Aktor 2.2
							ponset = chbPonFlushActor30.Checked ? ponset | 0x10 : ponset;//Aktor 3.0
							SelectedNode.Basic.PonFlushActors = ponset;

							// Dynamic mask, same bit layout as fixset.
							int dynset = chbDynFlushActor11.Checked ? 0x01 : 0x00;//Aktor 1.1
							dynset = chbDynFlushActor12.Checked ? dynset | 0x02 : dynset;//Aktor 1.2
							dynset = chbDynFlushActor21.Checked ? dynset | 0x04 : dynset;//Aktor 2.1
							dynset = chbDynFlushActor22.Checked ? dynset | 0x08 : dynset;//Aktor 2.2
							dynset = chbDynFlushActor30.Checked ? dynset | 0x10 : dynset;//Aktor 3.0
							SelectedNode.Basic.DynFlushActors = dynset;

						}



						// Node 10 Module 1 (same as Spolvorgänge)
						SelectedNode.Basic.Hf1Interval = (float)hf1Interval.Value;
						SelectedNode.Basic.Hf1Runtime = (int)hf1Runtime.Value;
						// Module 2 counts as active when either zone is checked; the zones are
						// also stored separately below.
						SelectedNode.Basic.Hf2Active = hf2ActiveA.Checked | hf2ActiveB.Checked;
						SelectedNode.Basic.Hf2Runtime1 = (int)hf2Runtime1.Value;
						SelectedNode.Basic.Hf2Interval1 = (float)hf2Interval1.Value;
						SelectedNode.Basic.pHySp1ZoneA = hf1ActiveA.Checked;
						SelectedNode.Basic.pHySp1ZoneB = hf1ActiveB.Checked;
						SelectedNode.Basic.pHySp2ZoneA = hf2ActiveA.Checked;
						SelectedNode.Basic.pHySp2ZoneB = hf2ActiveB.Checked;

						// These fields are written for every firmware, unlike the
						// version-dependent block above.
						SelectedNode.Basic.PowerOnFlush = hf1PowerOnActive.Checked;
						SelectedNode.Basic.TriggerDelay = (int)ndTriggerDelay.Value;
						SelectedNode.Basic.ClnPowerOnTime = (int)hf1PowerOnLength.Value;
						SelectedNode.Basic.ClnSwitchOff = (int)clnSwitchOff.Value;
						SelectedNode.Basic.ClnTrigger = clnTrigger.SelectedIndex;
						SelectedNode.Basic.MessagesActive = cbMessageActive.Checked;
						SelectedNode.Basic.ListenMasterHB = ndListenMasterHB.Checked;
						// Each checked message box stores its own one-based number and an
						// unchecked box stores 0, so cbMessage10 gives messages[9] = 0x0A.
						SelectedNode.XBasic.messages[0] = (byte)(cbMessage1.Checked ? 0x01 : 0x00);
						SelectedNode.XBasic.messages[1] = (byte)(cbMessage2.Checked ? 0x02 : 0x00);
						SelectedNode.XBasic.messages[2] = (byte)(cbMessage3.Checked ? 0x03 : 0x00);
						SelectedNode.XBasic.messages[3] = (byte)(cbMessage4.Checked ? 0x04 : 0x00);
						SelectedNode.XBasic.messages[4] = (byte)(cbMessage5.Checked ? 0x05 : 0x00);
						SelectedNode.XBasic.messages[5] = (byte)(cbMessage6.Checked ? 0x06 : 0x00);
						SelectedNode.XBasic.messages[6] = (byte)(cbMessage7.Checked ? 0x07 : 0x00);
						SelectedNode.XBasic.messages[7] = (byte)(cbMessage8.Checked ? 0x08 : 0x00);
						SelectedNode.XBasic.messages[8] = (byte)(cbMessage9.Checked ? 0x09 : 0x00);
						SelectedNode.XBasic.messages[9] = (byte)(cbMessage10.Checked ? 0x0A : 0x00);
						SelectedNode.XBasic.messages[10] = (byte)(cbMessage11.Checked ? 0x0B : 0x00);
						SelectedNode.XBasic.messages[11] = (byte)(cbMessage12.Checked ? 0x0C : 0x00);
						SelectedNode.XBasic.messages[12] = (byte)(cbMessage13.Checked ? 0x0D : 0x00);
						SelectedNode.XBasic.messages[13] = (byte)(cbMessage14.Checked ? 0x0E : 0x00);
						SelectedNode.XBasic.messages[14] = (byte)(cbMessage15.Checked ? 0x0F : 0x00);
						SelectedNode.XBasic.messages[15] = (byte)(cbMessage16.Checked ? 0x10 : 0x00);
						SelectedNode.XBasic.messages[16] = (byte)(cbMessage17.Checked ? 0x11 : 0x00);
						SelectedNode.XBasic.messages[17] = (byte)(cbMessage18.Checked ? 0x12 : 0x00);
						SelectedNode.XBasic.messages[18] = (byte)(cbMessage19.Checked ? 0x13 : 0x00);
						SelectedNode.XBasic.messages[19] = (byte)(cbMessage20.Checked ? 0x14 : 0x00);
						SelectedNode.XBasic.messages[20] = (byte)(cbMessage21.Checked ? 0x15 : 0x00);
						SelectedNode.XBasic.messages[21] = (byte)(cbMessage22.Checked ? 0x16 : 0x00);
						SelectedNode.XBasic.messages[22] = (byte)(cbMessage23.Checked ? 0x17 : 0x00);
						SelectedNode.XBasic.messages[23] = (byte)(cbMessage24.Checked ? 0x18 : 0x00);


						// Flags add the count index, the mode shifted by 3 and the threshold
						// action shifted by 4. Count 2, mode 1 and action 1 give 2 + 8 + 16 = 26
						// (0x1A). Because the parts are added, the count index must stay below 8
						// and the mode below 2.
						SelectedNode.Counters.Counter1Flags = (byte)(c1Count.SelectedIndex + (c1Mode.SelectedIndex << 3) + (c1ThresholdAction.SelectedIndex << 4));
						SelectedNode.Counters.Counter1Threshhold = (int)c1Threshold.Value;
						SelectedNode.Counters.Counter2Flags = (byte)(c2Count.SelectedIndex + (c2Mode.SelectedIndex << 3) + (c2ThresholdAction.SelectedIndex << 4));
						SelectedNode.Counters.Counter2Threshhold = (int)c2Threshold.Value;
						
						// Called only after all Basic, XBasic and Counters fields are written.
						SetChanged();

						//Hardware-Konfigurtion
						if (nodeTab.SelectedPage == tabChannel)
						{
							tsslDumpTyp.Text = "Channels";
							tsslDumpData.Text = SelectedSet.ToString();
						}
						else
						{
							tsslDumpTyp.Text = "Basic|Counter|ThermDes";
							tsslDumpData.Text = Tools.HexDump(SelectedNode.Basic.ToTelegram(), true) + "|" +
												Tools.HexDump(SelectedNode.Counters.ToTelegram(), true) + "|" +
												Tools.HexDump(SelectedNode.TD.ToTelegram(), true);
						}
						break;
				}

				// Runs for every group once the copying has finished.
				VerifyNodeID(true, false);
			}


			//Konfiguration
			chActor1DoublePanel.Visible = SelectedNode.Basic.Actor1DoubleLoad;
			// A double-load actor hides both its time and its pulse panel; otherwise exactly one
			// of them shows, chosen by time mode.
			tlpActor1TimePanel.Visible = !SelectedNode.Basic.Actor1DoubleLoad && SelectedNode.Basic.Actor1TimeMode;
			tlpActor1PulsePanel.Visible = !SelectedNode.Basic.Actor1DoubleLoad && !SelectedNode.Basic.Actor1TimeMode;

			chActor2DoublePanel.Visible = SelectedNode.Basic.Actor2DoubleLoad;
			tlpActor2TimePanel.Visible = !SelectedNode.Basic.Actor2DoubleLoad && SelectedNode.Basic.Actor2TimeMode;
			tlpActor2PulsePanel.Visible = !SelectedNode.Basic.Actor2DoubleLoad && !SelectedNode.Basic.Actor2TimeMode;

			chTempSensor1Panel.Enabled = SelectedNode.Basic.TempSensor1Active;
			chTempSensor2Panel.Enabled = SelectedNode.Basic.TempSensor2Active;

			// Unlike the panels above, these follow time mode only, whatever the load type.
			tlpActor1Pulse.Visible = !SelectedNode.Basic.Actor1TimeMode;
			tlpActor1Duration.Visible = SelectedNode.Basic.Actor1TimeMode;
			tlpActor2Pulse.Visible = !SelectedNode.Basic.Actor2TimeMode;
			tlpActor2Duration.Visible = SelectedNode.Basic.Actor2TimeMode;

			// Single-load actors are labelled "1" and "2", and their x.2 checkboxes are hidden on
			// all three flush kinds.
			chbDynFlushActor11.Text = chbFixFlushActor11.Text = chbPonFlushActor11.Text = SelectedNode.Basic.Actor1DoubleLoad ? "1.1" : "1";
			chbDynFlushActor12.Visible = chbFixFlushActor12.Visible = chbPonFlushActor12.Visible = SelectedNode.Basic.Actor1DoubleLoad;
			chbDynFlushActor21.Text = chbFixFlushActor21.Text = chbPonFlushActor21.Text = SelectedNode.Basic.Actor2DoubleLoad ? "2.1" : "2";
			chbDynFlushActor22.Visible = chbFixFlushActor22.Visible = chbPonFlushActor22.Visible = SelectedNode.Basic.Actor2DoubleLoad;

			// Both choices of each temperature mode combo box show the stored limit: 45 gives ">=
			// 45°C" and "< 45°C".
			decimal limit = SelectedNode.Basic.TempSensor1Limit;
			_chTempSensor1Mode.Items[0] = ">= " + limit + "°C";
			_chTempSensor1Mode.Items[1] = "< " + limit + "°C";
			limit = SelectedNode.Basic.TempSensor2Limit;
			_chTempSensor2Mode.Items[0] = ">= " + limit + "°C";
			_chTempSensor2Mode.Items[1] = "< " + limit + "°C";

			// Cleared only here at the end, so handlers raised by the assignments above returned
			// without running.
			LockChangedInt = false;
		}
	}
}
