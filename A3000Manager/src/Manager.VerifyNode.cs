/*
 * Compares the node being edited (SelectedNode) with a reference copy (VerifyNode) field by field
 * and marks every differing setting in the form: the control's background through SetControlBg, a
 * modified image on each tab that holds a difference, and a modified image on each
 * channel/set/counter button. VerifyNode is filled first, from the multi-configuration node, from
 * a stored ".node" file for the node's ID, or from SelectedNode itself. Boolean accumulators carry
 * results upward: one per tab group, one per parameter set, one for the settings page and one for
 * the channel page. The method also writes each compared set's Modified flag back onto
 * SelectedNode and can refresh the node's ID bubble.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace A3000.Manager
{
    public partial class Manager : System.Windows.Forms.Form, IA3000Host
    {
		#region Node Daten auswerten

		/// <summary>
		/// Runs inside a try block that holds LockChanged at true for the whole comparison. Every
		/// highlight is recomputed from scratch on each call, so it can be called again after any
		/// edit. The allSets argument is replaced on the first line: every parameter set is
		/// compared unless the channel page is the selected page, in which case only SelectedSet
		/// updates the shared per-set controls.
		/// </summary>
		public void VerifyNodeID(bool setBubble, bool allSets)
		{
			// When the channel page is showing, only the set shown there is compared in detail, so
			// its controls are not overwritten by the other 23 sets.
			allSets = (nodeTab.SelectedPage != tabChannel);

			// Any exception is written to the console and LockChanged is cleared, so the form is
			// not left with the flag stuck at true; highlights already written before the failure
			// stay as they are.
			try
			{
				// LockChanged is cleared again on both exits, at the end of the try block and in
				// the catch block.
				LockChanged = true;
				// n collects whether any active parameter set on any channel differs; it drives
				// the channel tab image.
				bool n = false;

				// Wenn der Node Typ ungültig ist wird die Bubble immer angezeigt, da die Daten noch
				// nicht vom Node geholt wurden und daher immer geändert sind.
				if (SelectedNode.Group == 12 || SelectedNode.Group == 13 || SelectedNode.Group==14)
				{
					// For these groups no field comparison runs at all; only the bubble is
					// refreshed, with ID 0 and the node's own Modified flag.
					SetIDImage(0, SelectedNode.Basic.Modified);
				}
				else
				{
					// VerifyNode source, first choice: when the selected node is the one being
					// multi-configured, the multi-configuration node is the reference. Each
					// section is copied by serializing it to a telegram and reading that back.
					if (SelectedNode.Serial == MultiConfigSerial && MultiConfigIdNode != null)
					{
						VerifyNode.Basic.FromTelegram(MultiConfigIdNode.Basic.ToTelegram());
						VerifyNode.XBasic.FromTelegram(MultiConfigIdNode.XBasic.ToTelegram());
						VerifyNode.Channels.FromData(MultiConfigIdNode.Channels.ToTelegram());
						VerifyNode.Counters.FromData(MultiConfigIdNode.Counters.ToTelegram());
						VerifyNode.TD.FromData(MultiConfigIdNode.TD.ToTelegram());
						// The channel ID is assigned on its own after the channel data is read, so
						// VerifyNode carries the same ID as the multi-configuration node.
						VerifyNode.Channels.ID = MultiConfigIdNode.Channels.ID;
					}
					else if (File.Exists(IDFileDirectory + "\\" + SelectedNode.Channels.ID.ToString("00000") + ".node") == true)
					{
						// The file is only read when VerifyNode does not already hold that ID.
						// Repeated calls for the same node reuse the loaded reference instead of
						// reading the file again.
						if (VerifyNode.Channels.ID != SelectedNode.Channels.ID)
						{
							VerifyNode.LoadFromFile(IDFileDirectory + "\\" + SelectedNode.Channels.ID.ToString("00000") + ".node");
						}
					}
					else
					{
						// Fallback: with no multi-config node and no file, the node is compared
						// against a copy of itself, so none of the comparisons below find a
						// difference.
						VerifyNode.Basic.FromTelegram(SelectedNode.Basic.ToTelegram());
						VerifyNode.XBasic.FromTelegram(SelectedNode.XBasic.ToTelegram());
						VerifyNode.Channels.FromData(SelectedNode.Channels.ToTelegram());
						VerifyNode.Counters.FromData(SelectedNode.Counters.ToTelegram());
						VerifyNode.TD.FromData(SelectedNode.TD.ToTelegram());
						// 65000 marks this self-copy. Because it normally differs from
						// SelectedNode.Channels.ID, the modified panel at the end is painted
						// Gainsboro.
						VerifyNode.Channels.ID = 65000;
					}

					// Diagnostic trace of which reference ID was chosen for the selected node.
					Console.WriteLine("SelectedNode.Name = " + SelectedNode.Name + " SelectedNode.Channels.ID = " + SelectedNode.Channels.ID.ToString() + " / VerifyNode.Channels.ID = " + VerifyNode.Channels.ID.ToString());

                    // Cleared before any comparison; the colour of the modified panel at the end
                    // is chosen from this flag.
                    VerifyNode.Basic.Modified = false;

					// xxx collects the settings sub-tabs for tabSettings, zzz collects one
					// parameter set (it is also set by the sensor-bus grid), and uuu collects one
					// tab at a time and is reset before each group.
					bool xxx = false;
					bool zzz = false;
					bool uuu = false;

					// The four master toolbar boxes are reset here because the set loop below only
					// repaints them for the channel picked in the toolbar combo boxes. Without
					// this reset, a highlight from an earlier call or channel would stay visible.
					tstbMasterFlowDurationSetA.BackColor = SystemColors.Window;
					tstbMasterFlowDurationSetB.BackColor = SystemColors.Window;
					tstbMasterSensorRangeSetA.BackColor = SystemColors.Window;
					tstbMasterSensorRangeSetB.BackColor = SystemColors.Window;

					// Release group: each call is given the mismatch test and its return value is
					// ORed into uuu, so one differing field is enough to flag tabRelease.
					uuu |= SetControlBg(chbApcModeMaster, SelectedNode.Basic.ApcModeMaster != VerifyNode.Basic.ApcModeMaster);
					uuu |= SetControlBg(chbApcModeSetA, SelectedNode.Basic.ApcModeSetA != VerifyNode.Basic.ApcModeSetA);
					
                    uuu |= SetControlBg(chbApcModeSetB, SelectedNode.Basic.ApcModeSetB != VerifyNode.Basic.ApcModeSetB);

					// The supply unit time is only treated as changed while the node is not in APC
					// master mode.
					uuu |= SetControlBg(nudApcSupplyUnitTime, (SelectedNode.Basic.ApcModeMaster == false) && (SelectedNode.Basic.ApcSupplyUnit != VerifyNode.Basic.ApcSupplyUnit));
					
					// The checkbox compares only whether each side's pay time is other than 255.
					// Example: selected 30 and reference 255 give true != false, so the box is
					// marked; selected 30 and reference 40 leave the box unmarked, and the
					// difference shows on the numeric field instead.
					uuu |= SetControlBg(chbApcPayTime,(SelectedNode.Basic.ApcModeMaster == false) && ((SelectedNode.Basic.ApcPayTime != 255) != (VerifyNode.Basic.ApcPayTime != 255)));
                    
					// The numeric pay time is only compared when the selected value is not 255.
					// Otherwise its background is not touched in this call.
					if (SelectedNode.Basic.ApcPayTime != 255)
					{
                        uuu |= SetControlBg(nudApcPayTime, (SelectedNode.Basic.ApcModeMaster == false) && (SelectedNode.Basic.ApcPayTime != VerifyNode.Basic.ApcPayTime));
                    }
					
					// Same 255 test as the pay time, but without the master-mode condition.
					uuu |= SetControlBg(chbApcExpTime, (SelectedNode.Basic.ApcExpTime != 255) != (VerifyNode.Basic.ApcExpTime != 255));
					if (SelectedNode.Basic.ApcExpTime != 255)
					{
						uuu |= SetControlBg(nudApcExpTime, SelectedNode.Basic.ApcExpTime != VerifyNode.Basic.ApcExpTime);
					}

					uuu |= SetControlBg(_gluCh1, SelectedNode.Basic.GluCh1 != VerifyNode.Basic.GluCh1);
					uuu |= SetControlBg(_gluCh2, SelectedNode.Basic.GluCh2 != VerifyNode.Basic.GluCh2);
					uuu |= SetControlBg(_gluCh3, SelectedNode.Basic.GluCh3 != VerifyNode.Basic.GluCh3);
					uuu |= SetControlBg(gluPeakLoad1, SelectedNode.Basic.GluPeakLoad1 != VerifyNode.Basic.GluPeakLoad1);
					uuu |= SetControlBg(gluPeakLoad2, SelectedNode.Basic.GluPeakLoad2 != VerifyNode.Basic.GluPeakLoad2);
					uuu |= SetControlBg(gluIntern, SelectedNode.Basic.GluIntern != VerifyNode.Basic.GluIntern);
					uuu |= SetControlBg(gluOffset, SelectedNode.Basic.GluOffset != VerifyNode.Basic.GluOffset);

					uuu |= SetControlBg(clnSwitchOff, SelectedNode.Basic.ClnSwitchOff != VerifyNode.Basic.ClnSwitchOff);
					uuu |= SetControlBg(clnTrigger, SelectedNode.Basic.ClnTrigger != VerifyNode.Basic.ClnTrigger);

					// The release tab result is not ORed into xxx, so it does not affect the
					// tabSettings image.
					tabRelease.TabImage = uuu == true ? ImageModified : null;

					// Start of the flush group, which ends at the tabHFlush image and is also kept
					// out of xxx.
					uuu = false;
					// Firmware IDs from 1 to 452 use the per-zone flags below; 0 and anything
					// above 452 use the actor bitmasks. Example: 452 takes this branch, while 453
					// or an unreported 0 takes the else branch.
					if (SelectedNode.Summary.FirmwareIDui != 0 && SelectedNode.Summary.FirmwareIDui <= 452) // old flush logic
					{
						uuu |= SetControlBg(_hf2Active1, SelectedNode.Basic.Hf2Active1 != VerifyNode.Basic.Hf2Active1);
						uuu |= SetControlBg(_hf2Active2, SelectedNode.Basic.Hf2Active2 != VerifyNode.Basic.Hf2Active2);
						uuu |= SetControlBg(_hf2Active3, SelectedNode.Basic.Hf2Active3 != VerifyNode.Basic.Hf2Active3);
						uuu |= SetControlBg(hf2Interval2, SelectedNode.Basic.Hf2Interval2 != VerifyNode.Basic.Hf2Interval2);
						uuu |= SetControlBg(hf2Interval3, SelectedNode.Basic.Hf2Interval3 != VerifyNode.Basic.Hf2Interval3);
						uuu |= SetControlBg(hf2Runtime2, SelectedNode.Basic.Hf2Runtime2 != VerifyNode.Basic.Hf2Runtime2);
						uuu |= SetControlBg(hf2Runtime3, SelectedNode.Basic.Hf2Runtime3 != VerifyNode.Basic.Hf2Runtime3);
						uuu |= SetControlBg(_hf1Active1, SelectedNode.Basic.Hf1Active1 != VerifyNode.Basic.Hf1Active1);
						uuu |= SetControlBg(_hf1Active2, SelectedNode.Basic.Hf1Active2 != VerifyNode.Basic.Hf1Active2);
						uuu |= SetControlBg(_hf1Active3, SelectedNode.Basic.Hf1Active3 != VerifyNode.Basic.Hf1Active3);
					}
					else // new flush logic
					{
						// Bitmask layout as used here: bit 1 and bit 4 are the first outputs of
						// actors 1 and 2, bits 2 and 8 their second outputs, and bit 16 belongs to
						// actor 3. Example: 0x03 against 0x01 differs only in bit 2.
						uuu |= SetControlBg(chbDynFlushActor11, (SelectedNode.Basic.DynFlushActors & 1) != (VerifyNode.Basic.DynFlushActors & 1));
						uuu |= SetControlBg(chbDynFlushActor21, (SelectedNode.Basic.DynFlushActors & 4) != (VerifyNode.Basic.DynFlushActors & 4));

						// The second output of actor 1 is only compared when actor 1 is double
						// load. Otherwise a difference in bit 2 is not flagged and the checkbox
						// keeps its previous background.
						if (SelectedNode.Basic.Actor1DoubleLoad == true)
						{
							uuu |= SetControlBg(chbDynFlushActor12, (SelectedNode.Basic.DynFlushActors & 2) != (VerifyNode.Basic.DynFlushActors & 2));
						}

						if (SelectedNode.Basic.Actor2DoubleLoad == true)
						{
							uuu |= SetControlBg(chbDynFlushActor22, (SelectedNode.Basic.DynFlushActors & 8) != (VerifyNode.Basic.DynFlushActors & 8));
						}

						uuu |= SetControlBg(chbDynFlushActor30, (SelectedNode.Basic.DynFlushActors & 16) != (VerifyNode.Basic.DynFlushActors & 16));

						// Fixed flush uses the same bit layout and double-load conditions as the
						// dynamic mask above.
						uuu |= SetControlBg(chbFixFlushActor11, (SelectedNode.Basic.FixFlushActors & 1) != (VerifyNode.Basic.FixFlushActors & 1));
						uuu |= SetControlBg(chbFixFlushActor21, (SelectedNode.Basic.FixFlushActors & 4) != (VerifyNode.Basic.FixFlushActors & 4));

						if (SelectedNode.Basic.Actor1DoubleLoad == true)
						{
							uuu |= SetControlBg(chbFixFlushActor12, (SelectedNode.Basic.FixFlushActors & 2) != (VerifyNode.Basic.FixFlushActors & 2));
						}

						if (SelectedNode.Basic.Actor2DoubleLoad == true)
						{
							uuu |= SetControlBg(chbFixFlushActor22, (SelectedNode.Basic.FixFlushActors & 8) != (VerifyNode.Basic.FixFlushActors & 8));
						}

						uuu |= SetControlBg(chbFixFlushActor30, (SelectedNode.Basic.FixFlushActors & 16) != (VerifyNode.Basic.FixFlushActors & 16));

						// Power-on flush uses the same bit layout again.
						uuu |= SetControlBg(chbPonFlushActor11, (SelectedNode.Basic.PonFlushActors & 1) != (VerifyNode.Basic.PonFlushActors & 1));
						uuu |= SetControlBg(chbPonFlushActor21, (SelectedNode.Basic.PonFlushActors & 4) != (VerifyNode.Basic.PonFlushActors & 4));

						if (SelectedNode.Basic.Actor1DoubleLoad == true)
						{
							uuu |= SetControlBg(chbPonFlushActor12, (SelectedNode.Basic.PonFlushActors & 2) != (VerifyNode.Basic.PonFlushActors & 2));
						}

						if (SelectedNode.Basic.Actor2DoubleLoad == true)
						{
							uuu |= SetControlBg(chbPonFlushActor22, (SelectedNode.Basic.PonFlushActors & 8) != (VerifyNode.Basic.PonFlushActors & 8));
						}

						uuu |= SetControlBg(chbPonFlushActor30, (SelectedNode.Basic.PonFlushActors & 16) != (VerifyNode.Basic.PonFlushActors & 16));
					}

					// Compared for every firmware, after whichever branch ran; the results join
					// the same uuu.
					uuu |= SetControlBg(hf2ActiveA, SelectedNode.Basic.pHySp2ZoneA != VerifyNode.Basic.pHySp2ZoneA);
					uuu |= SetControlBg(hf2ActiveB, SelectedNode.Basic.pHySp2ZoneB != VerifyNode.Basic.pHySp2ZoneB);

					uuu |= SetControlBg(hf2Interval1, SelectedNode.Basic.Hf2Interval1 != VerifyNode.Basic.Hf2Interval1);
					uuu |= SetControlBg(hf2Runtime1, SelectedNode.Basic.Hf2Runtime1 != VerifyNode.Basic.Hf2Runtime1);

					uuu |= SetControlBg(hf1ActiveA, SelectedNode.Basic.pHySp1ZoneA != VerifyNode.Basic.pHySp1ZoneA);
					uuu |= SetControlBg(hf1ActiveB, SelectedNode.Basic.pHySp1ZoneB != VerifyNode.Basic.pHySp1ZoneB);
					uuu |= SetControlBg(hf1Interval, SelectedNode.Basic.Hf1Interval != VerifyNode.Basic.Hf1Interval);
					uuu |= SetControlBg(hf1Runtime, SelectedNode.Basic.Hf1Runtime != VerifyNode.Basic.Hf1Runtime);

					uuu |= SetControlBg(hf1PowerOnActive, SelectedNode.Basic.PowerOnFlush != VerifyNode.Basic.PowerOnFlush);
					uuu |= SetControlBg(hf1PowerOnLength, SelectedNode.Basic.ClnPowerOnTime != VerifyNode.Basic.ClnPowerOnTime);
					uuu |= SetControlBg(ndTriggerDelay, SelectedNode.Basic.TriggerDelay != VerifyNode.Basic.TriggerDelay);

					// TD settings that depend on a mode are only compared when that mode makes
					// them apply; otherwise the test passed is false and the control is drawn
					// unmarked.
					uuu |= SetControlBg(tdFast, SelectedNode.TD.Speed != VerifyNode.TD.Speed);
					uuu |= SetControlBg(tdInvokeMode, SelectedNode.TD.InvokeMode != VerifyNode.TD.InvokeMode);
					// The invoke time and the time-triggered value only count while InvokeMode is
					// 0.
					uuu |= SetControlBg(tdInvokeTime, SelectedNode.TD.InvokeMode == 0 ? SelectedNode.TD.InvokeTime != VerifyNode.TD.InvokeTime : false);
					uuu |= SetControlBg(nicTDTriggerTime, SelectedNode.TD.InvokeMode == 0 ? SelectedNode.TD.TimeTriggeredTD != VerifyNode.TD.TimeTriggeredTD : false);
					uuu |= SetControlBg(tdCool, SelectedNode.TD.Cool != VerifyNode.TD.Cool);
					// CoolMode counts only with Cool on. CoolTime counts only for CoolMode 0, and
					// CoolTemp only for any other CoolMode.
					uuu |= SetControlBg(tdCoolMode, SelectedNode.TD.Cool ? SelectedNode.TD.CoolMode != VerifyNode.TD.CoolMode : false);
					uuu |= SetControlBg(tdCoolTime, SelectedNode.TD.Cool && SelectedNode.TD.CoolMode == 0 ? SelectedNode.TD.CoolTime != VerifyNode.TD.CoolTime : false);
					uuu |= SetControlBg(tdCoolTemp, SelectedNode.TD.Cool && SelectedNode.TD.CoolMode != 0 ? SelectedNode.TD.CoolTemp != VerifyNode.TD.CoolTemp : false);
					uuu |= SetControlBg(tdSecurityMode, SelectedNode.TD.Security != VerifyNode.TD.Security);
					uuu |= SetControlBg(_tdValveMode, SelectedNode.TD.ValveMode != VerifyNode.TD.ValveMode);

					// The flush tab image reflects both the firmware-dependent flush fields and
					// the TD fields.
					tabHFlush.TabImage = uuu == true ? ImageModified : null;

					// Actor group: feeds tabActors and, unlike release and flush, is ORed into
					// xxx.
					uuu = false;
					uuu |= SetControlBg(ndActor1Type, SelectedNode.Basic.Actor1DoubleLoad != VerifyNode.Basic.Actor1DoubleLoad);
					uuu |= SetControlBg(ndActor1Mode, SelectedNode.Basic.Actor1TimeMode != VerifyNode.Basic.Actor1TimeMode);
					uuu |= SetControlBg(ndActor2Type, SelectedNode.Basic.Actor2DoubleLoad != VerifyNode.Basic.Actor2DoubleLoad);
					uuu |= SetControlBg(ndActor2Mode, SelectedNode.Basic.Actor2TimeMode != VerifyNode.Basic.Actor2TimeMode);
					uuu |= SetControlBg(ndActor1Low, SelectedNode.Basic.Actor1Low != VerifyNode.Basic.Actor1Low);
					uuu |= SetControlBg(ndActor1High, SelectedNode.Basic.Actor1High != VerifyNode.Basic.Actor1High);
					uuu |= SetControlBg(ndActor2Low, SelectedNode.Basic.Actor2Low != VerifyNode.Basic.Actor2Low);
					uuu |= SetControlBg(ndActor2High, SelectedNode.Basic.Actor2High != VerifyNode.Basic.Actor2High);
					uuu |= SetControlBg(ndActor1Pwm, SelectedNode.Basic.PWMAktor1 != VerifyNode.Basic.PWMAktor1);
					uuu |= SetControlBg(ndActor2Pwm, SelectedNode.Basic.PWMAktor2 != VerifyNode.Basic.PWMAktor2);
					uuu |= SetControlBg(ndActor3Pwm, SelectedNode.Basic.PWMAktor3 != VerifyNode.Basic.PWMAktor3);
					// Same firmware threshold as the flush branch; for newer firmware these three
					// controls are not recomputed.
					if (SelectedNode.Summary.FirmwareIDui != 0 && SelectedNode.Summary.FirmwareIDui <= 452)
					{
						uuu |= SetControlBg(ndActor1HFONFlush, SelectedNode.Basic.Actor1HFPWOn != VerifyNode.Basic.Actor1HFPWOn);
						uuu |= SetControlBg(ndActor2HFONFlush, SelectedNode.Basic.Actor2HFPWOn != VerifyNode.Basic.Actor2HFPWOn);
						uuu |= SetControlBg(ndActor3HFONFlush, SelectedNode.Basic.Actor3HFPWOn != VerifyNode.Basic.Actor3HFPWOn);
					}
					uuu |= SetControlBg(ndActor1AllowTD, SelectedNode.Basic.Actor1TD != VerifyNode.Basic.Actor1TD);
					uuu |= SetControlBg(ndActor2AllowTD, SelectedNode.Basic.Actor2TD != VerifyNode.Basic.Actor2TD);
					uuu |= SetControlBg(ndActor3AllowTD, SelectedNode.Basic.Actor3TD != VerifyNode.Basic.Actor3TD);
					uuu |= SetControlBg(ndActor1StartImpulse, SelectedNode.Basic.Actor1StartImpulse != VerifyNode.Basic.Actor1StartImpulse);
					uuu |= SetControlBg(ndActor2StartImpulse, SelectedNode.Basic.Actor2StartImpulse != VerifyNode.Basic.Actor2StartImpulse);
					uuu |= SetControlBg(ndActor3StartImpulse, SelectedNode.Basic.Actor3StartImpulse != VerifyNode.Basic.Actor3StartImpulse);
					// Actor1StopImpulse is shown in two different controls depending on
					// Actor1TimeMode. With time mode off it is compared on the stop-pulse control,
					// and the impulse polarity is compared too.
					uuu |= SetControlBg(ndActor1StopPulse, SelectedNode.Basic.Actor1TimeMode == false ? SelectedNode.Basic.Actor1StopImpulse != VerifyNode.Basic.Actor1StopImpulse : false);
					uuu |= SetControlBg(ndActor1PolarityStop, SelectedNode.Basic.Actor1TimeMode == false ? SelectedNode.Basic.Actor1Impulse != VerifyNode.Basic.Actor1Impulse : false);
					uuu |= SetControlBg(ndActor2StopPulse, SelectedNode.Basic.Actor2TimeMode == false ? SelectedNode.Basic.Actor2StopImpulse != VerifyNode.Basic.Actor2StopImpulse : false);
					uuu |= SetControlBg(ndActor2PolarityStop, SelectedNode.Basic.Actor2TimeMode == false ? SelectedNode.Basic.Actor2Impulse != VerifyNode.Basic.Actor2Impulse : false);
					// With time mode on, the same stop value is compared on the PWM control, and
					// Direction replaces Impulse as the polarity source. The control for the
					// inactive mode gets false and is drawn unmarked.
					uuu |= SetControlBg(ndActor1StopPWM, SelectedNode.Basic.Actor1TimeMode == true ? SelectedNode.Basic.Actor1StopImpulse != VerifyNode.Basic.Actor1StopImpulse : false);
					uuu |= SetControlBg(ndActor1Polarity, SelectedNode.Basic.Actor1TimeMode == true ? SelectedNode.Basic.Actor1Direction != VerifyNode.Basic.Actor1Direction : false);
					uuu |= SetControlBg(ndActor2StopPWM, SelectedNode.Basic.Actor2TimeMode == true ? SelectedNode.Basic.Actor2StopImpulse != VerifyNode.Basic.Actor2StopImpulse : false);
					uuu |= SetControlBg(ndActor2Polarity, SelectedNode.Basic.Actor2TimeMode == true ? SelectedNode.Basic.Actor2Direction != VerifyNode.Basic.Actor2Direction : false);
					// Actor 3 has no time-mode switch here; its stop PWM is always compared.
					uuu |= SetControlBg(ndActor3StopPWM, SelectedNode.Basic.Actor3StopImpulse != VerifyNode.Basic.Actor3StopImpulse);
					uuu |= SetControlBg(ndEnableNetFlush, SelectedNode.Basic.EnableNetFlush != VerifyNode.Basic.EnableNetFlush);
					tabActors.TabImage = uuu == true ? ImageModified : null;

					// Folds the actor tab into the settings page result.
					xxx |= uuu;

					uuu = false;

					// Sensor group: feeds tabSensors and xxx.
					uuu |= SetControlBg(ndSensor1Mode, SelectedNode.Basic.Sensor1Mode != VerifyNode.Basic.Sensor1Mode);
					uuu |= SetControlBg(ndSensor2Mode, SelectedNode.Basic.Sensor2Mode != VerifyNode.Basic.Sensor2Mode);
					uuu |= SetControlBg(ndSensor3Mode, SelectedNode.Basic.Sensor3Mode != VerifyNode.Basic.Sensor3Mode);
					uuu |= SetControlBg(ndSensor2CounterModus, SelectedNode.Basic.Sensor2CountMode != VerifyNode.Basic.Sensor2CountMode);
					uuu |= SetControlBg(cbMessageActive, SelectedNode.Basic.MessagesActive != VerifyNode.Basic.MessagesActive);
					uuu |= SetControlBg(ndTempSensor1, SelectedNode.Basic.TempSensor1Active != VerifyNode.Basic.TempSensor1Active);
					// A temperature limit only counts as changed while its sensor is active on the
					// selected node.
					uuu |= SetControlBg(ndTempSensor1Limit, SelectedNode.Basic.TempSensor1Active ? SelectedNode.Basic.TempSensor1Limit != VerifyNode.Basic.TempSensor1Limit : false);
					uuu |= SetControlBg(ndTempSensor2, SelectedNode.Basic.TempSensor2Active != VerifyNode.Basic.TempSensor2Active);
					uuu |= SetControlBg(ndTempSensor2Limit, SelectedNode.Basic.TempSensor2Active ? SelectedNode.Basic.TempSensor2Limit != VerifyNode.Basic.TempSensor2Limit : false);
					// Mirrors the temperature comparison on the master toolbar combo box. This
					// result is not ORed into uuu, and an index outside 0 to 2 (e.g. -1 with
					// nothing selected) leaves its colour untouched.
					switch(tscbMasterTempSensor.SelectedIndex)	
						{	case 0:
								tscbMasterTempSensor.BackColor = SelectedNode.Basic.TempSensor1Active != VerifyNode.Basic.TempSensor1Active ?
																 ColorModified : SystemColors.Window;
								break;
							// Index 1 shows sensor 2 only.
							case 1:
								tscbMasterTempSensor.BackColor = SelectedNode.Basic.TempSensor2Active != VerifyNode.Basic.TempSensor2Active ?
																 ColorModified : SystemColors.Window;
								break;
							// Index 2 covers both sensors: a change in either one marks the box.
							case 2:	
								tscbMasterTempSensor.BackColor = SelectedNode.Basic.TempSensor1Active != VerifyNode.Basic.TempSensor1Active ?
																 ColorModified :
																 (SelectedNode.Basic.TempSensor2Active != VerifyNode.Basic.TempSensor2Active ?
																 ColorModified : SystemColors.Window);
								break;
						}

					// Copies the backgrounds just set on the tab's limit controls. This must stay
					// after those SetControlBg calls, or the toolbar would show the previous
					// call's colour.
					tstbMasterTempSensor1Limit.BackColor = ndTempSensor1Limit.BackColor;
					tstbMasterTempSensor2Limit.BackColor = ndTempSensor2Limit.BackColor;

					// The parameter switch option belongs to the sensor tab result.
					uuu |= SetControlBg(ndWedelCodeSwitchSet, SelectedNode.Basic.ParameterSwitchOption != VerifyNode.Basic.ParameterSwitchOption);
					tabSensors.TabImage = uuu == true ? ImageModified : null;

					xxx |= uuu;
					uuu = false;

					// Message group: the heartbeat flag plus 24 message entries, indices 0 to 23
					// matched to cbMessage1 to cbMessage24.
					uuu |= SetControlBg(ndListenMasterHB, SelectedNode.Basic.ListenMasterHB != VerifyNode.Basic.ListenMasterHB);
					uuu |= SetControlBg(cbMessage1, SelectedNode.XBasic.messages[0] != VerifyNode.XBasic.messages[0]);
					uuu |= SetControlBg(cbMessage2, SelectedNode.XBasic.messages[1] != VerifyNode.XBasic.messages[1]);
					uuu |= SetControlBg(cbMessage3, SelectedNode.XBasic.messages[2] != VerifyNode.XBasic.messages[2]);
					uuu |= SetControlBg(cbMessage4, SelectedNode.XBasic.messages[3] != VerifyNode.XBasic.messages[3]);
					uuu |= SetControlBg(cbMessage5, SelectedNode.XBasic.messages[4] != VerifyNode.XBasic.messages[4]);
					uuu |= SetControlBg(cbMessage6, SelectedNode.XBasic.messages[5] != VerifyNode.XBasic.messages[5]);
					uuu |= SetControlBg(cbMessage7, SelectedNode.XBasic.messages[6] != VerifyNode.XBasic.messages[6]);
					uuu |= SetControlBg(cbMessage8, SelectedNode.XBasic.messages[7] != VerifyNode.XBasic.messages[7]);
					uuu |= SetControlBg(cbMessage9, SelectedNode.XBasic.messages[8] != VerifyNode.XBasic.messages[8]);
					uuu |= SetControlBg(cbMessage10, SelectedNode.XBasic.messages[9] != VerifyNode.XBasic.messages[9]);
					uuu |= SetControlBg(cbMessage11, SelectedNode.XBasic.messages[10] != VerifyNode.XBasic.messages[10]);
					uuu |= SetControlBg(cbMessage12, SelectedNode.XBasic.messages[11] != VerifyNode.XBasic.messages[11]);
					uuu |= SetControlBg(cbMessage13, SelectedNode.XBasic.messages[12] != VerifyNode.XBasic.messages[12]);
					uuu |= SetControlBg(cbMessage14, SelectedNode.XBasic.messages[13] != VerifyNode.XBasic.messages[13]);
					uuu |= SetControlBg(cbMessage15, SelectedNode.XBasic.messages[14] != VerifyNode.XBasic.messages[14]);
					uuu |= SetControlBg(cbMessage16, SelectedNode.XBasic.messages[15] != VerifyNode.XBasic.messages[15]);
					uuu |= SetControlBg(cbMessage17, SelectedNode.XBasic.messages[16] != VerifyNode.XBasic.messages[16]);
					uuu |= SetControlBg(cbMessage18, SelectedNode.XBasic.messages[17] != VerifyNode.XBasic.messages[17]);
					uuu |= SetControlBg(cbMessage19, SelectedNode.XBasic.messages[18] != VerifyNode.XBasic.messages[18]);
					uuu |= SetControlBg(cbMessage20, SelectedNode.XBasic.messages[19] != VerifyNode.XBasic.messages[19]);
					uuu |= SetControlBg(cbMessage21, SelectedNode.XBasic.messages[20] != VerifyNode.XBasic.messages[20]);
					uuu |= SetControlBg(cbMessage22, SelectedNode.XBasic.messages[21] != VerifyNode.XBasic.messages[21]);
					uuu |= SetControlBg(cbMessage23, SelectedNode.XBasic.messages[22] != VerifyNode.XBasic.messages[22]);
					uuu |= SetControlBg(cbMessage24, SelectedNode.XBasic.messages[23] != VerifyNode.XBasic.messages[23]);

					// The messages tab also counts toward tabSettings.
					tabMessages.TabImage = uuu == true ? ImageModified : null;

					xxx |= uuu;
					uuu = false;

					// Each counter's flag byte is split into three fields: bits 0 to 2 for the
					// count, bit 3 for the mode and bits 4 to 7 for the threshold action. Example:
					// 0x5B gives count 3, mode 1 and action 5, so two flag values that differ only
					// in bit 3 mark only the mode control.
					uuu |= SetControlBg(c1Count, (SelectedNode.Counters.Counter1Flags & 7) != (VerifyNode.Counters.Counter1Flags & 7));
					uuu |= SetControlBg(c1Mode, ((SelectedNode.Counters.Counter1Flags >> 3) & 1) != ((VerifyNode.Counters.Counter1Flags >> 3) & 1));
					uuu |= SetControlBg(c1ThresholdAction, ((SelectedNode.Counters.Counter1Flags >> 4) & 15) != ((VerifyNode.Counters.Counter1Flags >> 4) & 15));
					// Threshold values are compared whole, outside the flag byte.
					uuu |= SetControlBg(c1Threshold, SelectedNode.Counters.Counter1Threshhold != VerifyNode.Counters.Counter1Threshhold);
					uuu |= SetControlBg(c2Count, (SelectedNode.Counters.Counter2Flags & 7) != (VerifyNode.Counters.Counter2Flags & 7));
					uuu |= SetControlBg(c2Mode, ((SelectedNode.Counters.Counter2Flags >> 3) & 1) != ((VerifyNode.Counters.Counter2Flags >> 3) & 1));
					uuu |= SetControlBg(c2ThresholdAction, ((SelectedNode.Counters.Counter2Flags >> 4) & 15) != ((VerifyNode.Counters.Counter2Flags >> 4) & 15));
					uuu |= SetControlBg(c2Threshold, SelectedNode.Counters.Counter2Threshhold != VerifyNode.Counters.Counter2Threshhold);
					// Counter tab result; it is then folded into xxx.
					tabCounters.TabImage = uuu == true ? ImageModified : null;

					xxx |= uuu;
					uuu = false;

					// Sensor-bus grid: 8 channels with 8 entries each, stored flat in
					// Basic.sensors at channel * 8 + (idx - 1). Example: channel 2, idx 3 reads
					// sensors[18].
					for(int channel = 0; channel < 8; channel++)
					{
						// idx starts at 1 because grid index 0 is not compared. Cells are painted
						// Pink or White directly instead of going through SetControlBg.
						for(int idx = 1; idx < 9; idx++)
						{
							if (SelectedNode.Basic.sensors[channel * 8 + (idx - 1)] != VerifyNode.Basic.sensors[channel * 8 + (idx - 1)])
							{
								dataSensor[idx, channel].Style.BackColor = Color.Pink;
								// Sets zzz as well as uuu. zzz is reset at the start of every set
								// iteration below, so this does not mark any parameter set.
								uuu |= zzz = true;
							}
							else
							{
								dataSensor[idx, channel].Style.BackColor = Color.White;
							}
						}
					}

					// The sensor-bus tab is the last sub-tab folded into xxx before tabSettings is
					// decided.
					tabSBus.TabImage = uuu == true ? ImageModified : null;

					xxx |= uuu;
					uuu = false;

					// tabSettings reflects the actors, sensors, messages, counters and sensor-bus
					// tabs only.
					tabSettings.TabImage = xxx == true ? ImageModified : null;

					// xxx is not read again after this point.
					xxx = false;

					// Parameter sets are addressed as [channel, set, counter]: 3 channels, 2 sets
					// (A and B) and 4 counters, 24 sets in all.
					for (int channel = 0; channel < 3; channel++)
					{
						for (int set = 0; set < 2; set++)
						{
							for (int counter = 0; counter < 4; counter++)
							{
                                // Both accumulators start clean for every set, so one set's
                                // differences never mark another set's button.
                                zzz = false;
								uuu = false;

								// Each pair holds the same position in the two nodes, so the
								// comparisons below are made field for field.
								Node.ChannelConfig.ParameterSet masterSetSelected = SelectedNode.Channels.Set[channel, set, counter];
								Node.ChannelConfig.ParameterSet masterSetVerify = VerifyNode.Channels.Set[channel, set, counter];

								// The toolbar runtime box is repainted only for the channel chosen
								// in its combo box and only for sets that use fixed runtime and
								// the touch-panel runtime. Set index 0 feeds box A and 1 feeds box
								// B; when several counters qualify, the last one visited decides
								// the colour.
								if (masterSetSelected.TouchPanelRuntime == true && tscbMasterFlowDurationChannel.SelectedIndex == channel && masterSetSelected.FixedRuntime == true)	// ist Medienabgabe aktiv? / im Modus fix?
								{
									if (set == 0)
									{
										tstbMasterFlowDurationSetA.BackColor = masterSetSelected.Runtime != masterSetVerify.Runtime ? ColorModified : SystemColors.Window;
									}
									else
									{
										tstbMasterFlowDurationSetB.BackColor = masterSetSelected.Runtime != masterSetVerify.Runtime ? ColorModified : SystemColors.Window;
									}
								}

								// Same scheme for the sensor range boxes. All eight sensor-bus
								// settings count, so a change in any of them marks the box for
								// that set.
								if (masterSetSelected.TouchPanelSensorReach == true && tscbMasterSensorRangeChannel.SelectedIndex == channel)	// ist Reichweite aktiv?
								{
									bool changed = false;

									changed |= masterSetSelected.SensorBusSetting[0] != masterSetVerify.SensorBusSetting[0];
									changed |= masterSetSelected.SensorBusSetting[1] != masterSetVerify.SensorBusSetting[1];
									changed |= masterSetSelected.SensorBusSetting[2] != masterSetVerify.SensorBusSetting[2];
									changed |= masterSetSelected.SensorBusSetting[3] != masterSetVerify.SensorBusSetting[3];
									changed |= masterSetSelected.SensorBusSetting[4] != masterSetVerify.SensorBusSetting[4];
									changed |= masterSetSelected.SensorBusSetting[5] != masterSetVerify.SensorBusSetting[5];
									changed |= masterSetSelected.SensorBusSetting[6] != masterSetVerify.SensorBusSetting[6];
									changed |= masterSetSelected.SensorBusSetting[7] != masterSetVerify.SensorBusSetting[7];

									if (set == 0)
									{
										tstbMasterSensorRangeSetA.BackColor = changed == true ? ColorModified : SystemColors.Window;
									}
									else
									{
										tstbMasterSensorRangeSetB.BackColor = changed == true ? ColorModified : SystemColors.Window;
									}
								}

								// Detailed comparison runs for every set when allSets is true;
								// otherwise only for the set shown on the channel page. The
								// per-set controls and the four program tabs are shared, so with
								// allSets the last active set visited is the one whose highlights
								// remain.
								if (allSets || masterSetSelected == SelectedSet)
								{
									// Inactive sets are skipped here: their Modified flag and
									// button image are left as they are.
									if (masterSetSelected.Active)
									{
										// These results go straight into zzz, so they mark the set
										// button but not any program tab image.
										zzz |= SetControlBg(chActive, masterSetSelected.Active != masterSetVerify.Active);

                                        zzz |= SetControlBg(radioButtonRuntimeMain, masterSetSelected.TouchPanelRuntime != masterSetVerify.TouchPanelRuntime);
										zzz |= SetControlBg(radioButtonRuntimeService, masterSetSelected.TouchPanelRuntime != masterSetVerify.TouchPanelRuntime);
										zzz |= SetControlBg(radioButtonSensorMain, masterSetSelected.TouchPanelSensorReach != masterSetVerify.TouchPanelSensorReach);
										zzz |= SetControlBg(radioButtonSensorService, masterSetSelected.TouchPanelSensorReach != masterSetVerify.TouchPanelSensorReach);

										// Program-times group, collected in uuu for tabProgTimes.
										// Each value behind an optional feature is compared only
										// while that feature is on in the selected set.
										uuu |= SetControlBg(chMedienabgabe, masterSetSelected.FixedRuntime != masterSetVerify.FixedRuntime);
										uuu |= SetControlBg(chRuntime, masterSetSelected.FixedRuntime ? masterSetSelected.Runtime != masterSetVerify.Runtime : false);
										uuu |= SetControlBg(chStartDelay, masterSetSelected.StartDelay != masterSetVerify.StartDelay);
										uuu |= SetControlBg(chStopDelay, masterSetSelected.StopDelay != masterSetVerify.StopDelay);
										uuu |= SetControlBg(nicSperrzeit1, masterSetSelected.Inhibit1 ? masterSetSelected.SensorInhibitTime1 != masterSetVerify.SensorInhibitTime1 : false);
										uuu |= SetControlBg(nicSperrzeit2, masterSetSelected.Inhibit2 ? masterSetSelected.SensorInhibitTime2 != masterSetVerify.SensorInhibitTime2 : false);
										uuu |= SetControlBg(nicSicherheitsabschaltung, masterSetSelected.SecurityStop ? masterSetSelected.Sicherheitsabschaltung != masterSetVerify.Sicherheitsabschaltung : false);
										uuu |= SetControlBg(nicMaxReflexzeit, masterSetSelected.MaximumReflection ? masterSetSelected.MaximumReflectionTime != masterSetVerify.MaximumReflectionTime : false);
										uuu |= SetControlBg(chkExposureTime, masterSetSelected.ExposureTime != masterSetVerify.ExposureTime);
										uuu |= SetControlBg(nicExposureTime, masterSetSelected.ExposureTime ? (masterSetSelected.ExposureTimeValue != masterSetVerify.ExposureTimeValue):false);
										uuu |= SetControlBg(chSecurityStop, masterSetSelected.SecurityStop != masterSetVerify.SecurityStop);
										uuu |= SetControlBg(chMaximumReflection, masterSetSelected.MaximumReflection != masterSetVerify.MaximumReflection);
										uuu |= SetControlBg(chkTrigger, masterSetSelected.Trigger != masterSetVerify.Trigger);
										uuu |= SetControlBg(chInhibit1, masterSetSelected.Inhibit1 != masterSetVerify.Inhibit1);
										uuu |= SetControlBg(chInhibit2, masterSetSelected.Inhibit2 != masterSetVerify.Inhibit2);
										
										// The tab image is rewritten for each set compared in
										// detail, so it does not keep results from earlier sets.
										tabProgTimes.TabImage = uuu == true ? ImageModified : null;

										zzz |= uuu;
										uuu = false;

										// Start and stop edge conditions and the warning number,
										// collected for tabProgConditions.
										uuu |= SetControlBg(chStartOnPositiveSensorEdge, masterSetSelected.StartOnPositiveSensorEdge != masterSetVerify.StartOnPositiveSensorEdge);
										uuu |= SetControlBg(chStartOnNegativeSensorEdge, masterSetSelected.StartOnNegativeSensorEdge != masterSetVerify.StartOnNegativeSensorEdge);
										uuu |= SetControlBg(chStopOnPositiveSensorEdge, masterSetSelected.StopOnPositiveSensorEdge != masterSetVerify.StopOnPositiveSensorEdge);
										uuu |= SetControlBg(chStopOnNegativeSensorEdge, masterSetSelected.StopOnNegativeSensorEdge != masterSetVerify.StopOnNegativeSensorEdge);
										uuu |= SetControlBg(chIssueWarning, masterSetSelected.IssueWarningNumber != masterSetVerify.IssueWarningNumber);
										
										tabProgConditions.TabImage = uuu == true ? ImageModified : null;

										zzz |= uuu;
										uuu = false;

										// Actor enable is compared as Mode nonzero on both sides,
										// so two different nonzero modes count as unchanged here.
										uuu |= SetControlBg(chActor1, (masterSetSelected.Actors[0].Mode != 0) != (masterSetVerify.Actors[0].Mode != 0));

										// PWM, trigger pulse and direction apply only to an
										// enabled, single-load actor in time mode; otherwise their
										// controls are drawn unmarked.
										bool willSet = masterSetSelected.Actors[0].Mode != 0 && SelectedNode.Basic.Actor1DoubleLoad == false && SelectedNode.Basic.Actor1TimeMode == true;
										uuu |= SetControlBg(chActor1PWM, willSet ? masterSetSelected.Actors[0].PWM != masterSetVerify.Actors[0].PWM : false);
										uuu |= SetControlBg(chActor1Trigger, willSet ? masterSetSelected.Actors[0].TriggerPulseTime != masterSetVerify.Actors[0].TriggerPulseTime : false);
										uuu |= SetControlBg(chActor1Direction, willSet ? masterSetSelected.Actors[0].Left != masterSetVerify.Actors[0].Left : false);

										// Start and stop pulse times apply to a single-load actor
										// outside time mode; this condition does not look at the
										// actor's Mode.
										willSet = SelectedNode.Basic.Actor1DoubleLoad == false && SelectedNode.Basic.Actor1TimeMode == false;
										uuu |= SetControlBg(chActor1Start, willSet ? masterSetSelected.Actors[0].StartPulseTime != masterSetVerify.Actors[0].StartPulseTime : false);
										uuu |= SetControlBg(chActor1Stop, willSet ? masterSetSelected.Actors[0].StopPulseTime != masterSetVerify.Actors[0].StopPulseTime : false);

										// For a double-load actor only the load selection, taken
										// from Mode, is compared.
										willSet = SelectedNode.Basic.Actor1DoubleLoad == true;
										uuu |= SetControlBg(chActor1Load, willSet ? masterSetSelected.Actors[0].Mode - 1 != masterSetVerify.Actors[0].Mode - 1 : false);

										// Actor 2 follows the same rules, with actor 2's
										// double-load and time-mode flags from the node basics.
										uuu |= SetControlBg(chActor2, (masterSetSelected.Actors[1].Mode != 0) != (masterSetVerify.Actors[1].Mode != 0));
										willSet = masterSetSelected.Actors[1].Mode != 0 && SelectedNode.Basic.Actor2DoubleLoad == false && SelectedNode.Basic.Actor2TimeMode == true;
										uuu |= SetControlBg(chActor2PWM, willSet ? masterSetSelected.Actors[1].PWM != masterSetVerify.Actors[1].PWM : false);
										uuu |= SetControlBg(chActor2Trigger, willSet ? masterSetSelected.Actors[1].TriggerPulseTime != masterSetVerify.Actors[1].TriggerPulseTime : false);
										uuu |= SetControlBg(chActor2Direction, willSet ? masterSetSelected.Actors[1].Left != masterSetVerify.Actors[1].Left : false);

										willSet = SelectedNode.Basic.Actor2DoubleLoad == false && SelectedNode.Basic.Actor2TimeMode == false;
										uuu |= SetControlBg(chActor2Start, willSet ? masterSetSelected.Actors[1].StartPulseTime != masterSetVerify.Actors[1].StartPulseTime : false);
										uuu |= SetControlBg(chActor2Stop, willSet ? masterSetSelected.Actors[1].StopPulseTime != masterSetVerify.Actors[1].StopPulseTime : false);

										willSet = SelectedNode.Basic.Actor2DoubleLoad == true;
										uuu |= SetControlBg(chActor2Load, willSet ? masterSetSelected.Actors[1].Mode - 1 != masterSetVerify.Actors[1].Mode - 1 : false);

										// Actor 3 has no double-load or time-mode switch here; PWM
										// and trigger are compared whenever its Mode is nonzero.
										uuu |= SetControlBg(chActor3, (masterSetSelected.Actors[2].Mode != 0) != (masterSetVerify.Actors[2].Mode != 0));
										willSet = masterSetSelected.Actors[2].Mode != 0;
										uuu |= SetControlBg(chActor3PWM, willSet ? masterSetSelected.Actors[2].PWM != masterSetVerify.Actors[2].PWM : false);
										uuu |= SetControlBg(chActor3Trigger, willSet ? masterSetSelected.Actors[2].TriggerPulseTime != masterSetVerify.Actors[2].TriggerPulseTime : false);

										tabProgActors.TabImage = uuu == true ? ImageModified : null;

										zzz |= uuu;
										uuu = false;

										// Sensor group for tabProgSensors. The temperature-sensor
										// And and protection flags only count while that sensor's
										// mode is nonzero.
										uuu |= SetControlBg(chTempSensor2, masterSetSelected.TempSensor2Mode != masterSetVerify.TempSensor2Mode);
										uuu |= SetControlBg(chTempSensor1, masterSetSelected.TempSensor1Mode != masterSetVerify.TempSensor1Mode);
										uuu |= SetControlBg(_chTempSensor1Mode, masterSetSelected.TempSensor1Mode != masterSetVerify.TempSensor1Mode);
										uuu |= SetControlBg(_chTempSensor1And, masterSetSelected.TempSensor1Mode != 0 ? masterSetSelected.TempSensor1And != masterSetVerify.TempSensor1And : false);
										uuu |= SetControlBg(chTempSensor1Protection, masterSetSelected.TempSensor1Mode != 0 ? masterSetSelected.TempSensor1Protection != masterSetVerify.TempSensor1Protection : false);
										uuu |= SetControlBg(_chTempSensor2Mode, masterSetSelected.TempSensor2Mode != masterSetVerify.TempSensor2Mode);
										uuu |= SetControlBg(_chTempSensor2And, masterSetSelected.TempSensor2Mode != 0 ? masterSetSelected.TempSensor2And != masterSetVerify.TempSensor2And : false);									
										// Digital sensor n uses SensorActive[n-1], bit n-1 of
										// DigSensorAnd (0x01, 0x02, 0x04) and SensorNormal[n].
										// Example: sensor 2 reads SensorActive[1], mask 0x02 and
										// SensorNormal[2].
										uuu |= SetControlBg(chSensor1, masterSetSelected.SensorActive[0] != masterSetVerify.SensorActive[0]);
										uuu |= SetControlBg(_chSensor1And, masterSetSelected.SensorActive[0] ? ((masterSetSelected.DigSensorAnd & 0x01) != (masterSetVerify.DigSensorAnd & 0x01)) : false);
										uuu |= SetControlBg(chSensor1State, masterSetSelected.SensorActive[0] ? masterSetSelected.SensorState[0] != masterSetVerify.SensorState[0] : false);
										uuu |= SetControlBg(chSensor1Normal, masterSetSelected.SensorActive[0] ? masterSetSelected.SensorNormal[1] != masterSetVerify.SensorNormal[1] : false);
										uuu |= SetControlBg(chSensor2, masterSetSelected.SensorActive[1] != masterSetVerify.SensorActive[1]);
										uuu |= SetControlBg(_chSensor2And, masterSetSelected.SensorActive[1] ? ((masterSetSelected.DigSensorAnd & 0x02) != (masterSetVerify.DigSensorAnd & 0x02)) : false );
										uuu |= SetControlBg(chSensor2State, masterSetSelected.SensorActive[1] ? masterSetSelected.SensorState[1] != masterSetVerify.SensorState[1] : false);
										uuu |= SetControlBg(chSensor2Normal, masterSetSelected.SensorActive[1] ? masterSetSelected.SensorNormal[2] != masterSetVerify.SensorNormal[2] : false);
										uuu |= SetControlBg(chSensor3, masterSetSelected.SensorActive[2] != masterSetVerify.SensorActive[2]);
										uuu |= SetControlBg(_chSensor3And, masterSetSelected.SensorActive[2] ? ((masterSetSelected.DigSensorAnd & 0x04) != (masterSetVerify.DigSensorAnd & 0x04)) : false);
										uuu |= SetControlBg(chSensor3State, masterSetSelected.SensorActive[2] ? masterSetSelected.SensorState[2] != masterSetVerify.SensorState[2] : false);
										uuu |= SetControlBg(chSensor3Normal, masterSetSelected.SensorActive[2] ? masterSetSelected.SensorNormal[3] != masterSetVerify.SensorNormal[3] : false);

										// Trigger inputs use TriggerAnd bits 0x01 to 0x08 in the
										// same way, for trigger inputs 1 to 3 and A3.
										uuu |= SetControlBg(chTrigger1, masterSetSelected.TriggerActive[0] != masterSetVerify.TriggerActive[0]);
										uuu |= SetControlBg(_chTrigger1And, masterSetSelected.TriggerActive[0] ? ((masterSetSelected.TriggerAnd & 0x01) != (masterSetVerify.TriggerAnd & 0x01)) : false);
										uuu |= SetControlBg(chTrigger2, masterSetSelected.TriggerActive[1] != masterSetVerify.TriggerActive[1]);
										uuu |= SetControlBg(_chTrigger2And, masterSetSelected.TriggerActive[1] ? ((masterSetSelected.TriggerAnd & 0x02) != (masterSetVerify.TriggerAnd & 0x02)) : false );
										uuu |= SetControlBg(chTrigger3, masterSetSelected.TriggerActive[2] != masterSetVerify.TriggerActive[2]);
										uuu |= SetControlBg(_chTrigger3And, masterSetSelected.TriggerActive[2] ? ((masterSetSelected.TriggerAnd & 0x04) != (masterSetVerify.TriggerAnd & 0x04)) : false );

										uuu |= SetControlBg(chTriggerA3, masterSetSelected.TriggerActive[3] != masterSetVerify.TriggerActive[3]);
										uuu |= SetControlBg(_chTriggerA3And, masterSetSelected.TriggerActive[3] ? ((masterSetSelected.TriggerAnd & 0x08) != (masterSetVerify.TriggerAnd & 0x08)) : false );
 										// SensorNormal[0] belongs to trigger A3; digital sensors
 										// start at index 1, as above.
 										uuu |= SetControlBg(chTriggerA3Normal, masterSetSelected.TriggerActive[3] ? masterSetSelected.SensorNormal[0] != masterSetVerify.SensorNormal[0] : false);

										// Eight sensor-bus inputs follow; only bus 1 and bus 8
										// have an And flag, and each range counts only while its
										// bus input is active.
										uuu |= SetControlBg(SensorTriggerMode, masterSetSelected.StartOnSensorState != masterSetVerify.StartOnSensorState);
										uuu |= SetControlBg(_chSensor1Active, masterSetSelected.SensorBusActive[0] != masterSetVerify.SensorBusActive[0]);
										uuu |= SetControlBg(_chSensor2Active, masterSetSelected.SensorBusActive[1] != masterSetVerify.SensorBusActive[1]);
										uuu |= SetControlBg(_chSensor3Active, masterSetSelected.SensorBusActive[2] != masterSetVerify.SensorBusActive[2]);
										uuu |= SetControlBg(_chSensor4Active, masterSetSelected.SensorBusActive[3] != masterSetVerify.SensorBusActive[3]);
										uuu |= SetControlBg(_chSensor5Active, masterSetSelected.SensorBusActive[4] != masterSetVerify.SensorBusActive[4]);
										uuu |= SetControlBg(_chSensor6Active, masterSetSelected.SensorBusActive[5] != masterSetVerify.SensorBusActive[5]);
										uuu |= SetControlBg(_chSensor7Active, masterSetSelected.SensorBusActive[6] != masterSetVerify.SensorBusActive[6]);
										uuu |= SetControlBg(_chSensor8Active, masterSetSelected.SensorBusActive[7] != masterSetVerify.SensorBusActive[7]);
										uuu |= SetControlBg(_chSensorBus1And, masterSetSelected.SensorBusActive[0] ? masterSetSelected.SensorBus1And != masterSetVerify.SensorBus1And : false);
										uuu |= SetControlBg(_chSensorBus8And, masterSetSelected.SensorBusActive[7] != false ? masterSetSelected.SensorBus8And != masterSetVerify.SensorBus8And : false);
										uuu |= SetControlBg(chSensor1Range, masterSetSelected.SensorBusActive[0] ? masterSetSelected.SensorBusSetting[0] != masterSetVerify.SensorBusSetting[0] : false);
										uuu |= SetControlBg(chSensor2Range, masterSetSelected.SensorBusActive[1] ? masterSetSelected.SensorBusSetting[1] != masterSetVerify.SensorBusSetting[1] : false);
										uuu |= SetControlBg(chSensor3Range, masterSetSelected.SensorBusActive[2] ? masterSetSelected.SensorBusSetting[2] != masterSetVerify.SensorBusSetting[2] : false);
										uuu |= SetControlBg(chSensor4Range, masterSetSelected.SensorBusActive[3] ? masterSetSelected.SensorBusSetting[3] != masterSetVerify.SensorBusSetting[3] : false);
										uuu |= SetControlBg(chSensor5Range, masterSetSelected.SensorBusActive[4] ? masterSetSelected.SensorBusSetting[4] != masterSetVerify.SensorBusSetting[4] : false);
										uuu |= SetControlBg(chSensor6Range, masterSetSelected.SensorBusActive[5] ? masterSetSelected.SensorBusSetting[5] != masterSetVerify.SensorBusSetting[5] : false);
										uuu |= SetControlBg(chSensor7Range, masterSetSelected.SensorBusActive[6] ? masterSetSelected.SensorBusSetting[6] != masterSetVerify.SensorBusSetting[6] : false);
										uuu |= SetControlBg(chSensor8Range, masterSetSelected.SensorBusActive[7] ? masterSetSelected.SensorBusSetting[7] != masterSetVerify.SensorBusSetting[7] : false);

										tabProgSensors.TabImage = uuu == true ? ImageModified : null;

										// The set is marked when any of its four program groups or
										// its activation and touch-panel fields differ.
										zzz |= uuu;

										// Writes the result onto SelectedNode's own set, so later
										// calls that skip this set in detail can still report it
										// through Modified.
										masterSetSelected.Modified = zzz;
										// The button for this exact [channel, set, counter] shows
										// either the modified image or the plain active image.
										SetButtons[channel, set, counter].Image = zzz == true ? ImageModified : Properties.Resources.Active;
										n |= zzz;
										uuu = false;
										zzz = false;
									}
								}
								// Runs for every active set, compared in detail or not. Example:
								// on the channel page only SelectedSet is recompared, yet a
								// different active set flagged on an earlier call keeps n true and
								// so keeps the channel tab marked.
								if (masterSetSelected.Active) n |= masterSetSelected.Modified;
							}
						}
					}

					// Wenn der aktuelle Set inaktiv ist, aber einer der anderen Sets für den Channel den selben Counter verwendet,
					// dann kann der aktuelle Set nicht geändert worden sein, er soll aber wieder auf deaktiv gestellt werden

					if (SelectedSet.Active == false)
					{
						// Each program tab is only cleared when it currently shows the modified
						// image; its controls are reset to unmarked and the image removed.
						if (tabProgTimes.TabImage != null)
						{
							// Tabimage löschen, da die Änderungen entfernt wurden, das Bild würde dann ungewollt angezeigt werden.
							SetControlBg(chMedienabgabe, false);
							SetControlBg(chRuntime, false);
							SetControlBg(chStartDelay, false);
							SetControlBg(chStopDelay, false);
							SetControlBg(nicSperrzeit1, false);
							SetControlBg(nicSperrzeit2, false);
							SetControlBg(nicSicherheitsabschaltung, false);
							SetControlBg(nicMaxReflexzeit, false);
							SetControlBg(chkExposureTime, false);
							SetControlBg(nicExposureTime, false);
							SetControlBg(chSecurityStop, false);
							SetControlBg(chMaximumReflection, false);
							SetControlBg(chkTrigger, false);
							SetControlBg(chInhibit1, false);
							SetControlBg(chInhibit2, false);
							tabProgTimes.TabImage = null;
						}

						if (tabProgSensors.TabImage != null)
						{
							// Tabimage löschen, da die Änderungen entfernt wurden, das Bild würde dann ungewollt angezeigt werden.
							SetControlBg(_chSensor1Active, false);
							SetControlBg(_chSensor2Active, false);
							SetControlBg(_chSensor3Active, false);
							SetControlBg(_chSensor4Active, false);
							SetControlBg(_chSensor5Active, false);
							SetControlBg(_chSensor6Active, false);
							SetControlBg(_chSensor7Active, false);
							SetControlBg(_chSensor8Active, false);
							SetControlBg(_chSensorBus1And, false);
							SetControlBg(_chSensorBus8And, false);
							SetControlBg(chSensor1Range, false);
							SetControlBg(chSensor2Range, false);
							SetControlBg(chSensor3Range, false);
							SetControlBg(chSensor4Range, false);
							SetControlBg(chSensor5Range, false);
							SetControlBg(chSensor6Range, false);
							SetControlBg(chSensor7Range, false);
							SetControlBg(chSensor8Range, false);
							SetControlBg(chSensor1, false);
							SetControlBg(_chSensor1And, false);
							SetControlBg(chSensor1State, false);
							SetControlBg(chSensor1Normal, false);
							SetControlBg(chSensor2, false);
							SetControlBg(_chSensor2And, false);
							SetControlBg(chSensor2State, false);
							SetControlBg(chSensor2Normal, false);
							SetControlBg(chSensor3, false);
							SetControlBg(_chSensor3And, false);
							SetControlBg(chSensor3State, false);
							SetControlBg(chSensor3Normal, false);
							SetControlBg(chTempSensor1, false);
							SetControlBg(_chTempSensor1Mode, false);
							SetControlBg(_chTempSensor1And, false);
							SetControlBg(chTempSensor1Protection, false);
							SetControlBg(chTempSensor2, false);
							SetControlBg(_chTempSensor2Mode, false);
							SetControlBg(_chTempSensor2And, false);
							SetControlBg(chTrigger1, false);
							SetControlBg(_chTrigger1And, false);
							SetControlBg(chTrigger2, false);
							SetControlBg(_chTrigger2And, false);
							SetControlBg(chTrigger3, false);
							SetControlBg(_chTrigger3And, false);
							SetControlBg(chTriggerA3, false);
							SetControlBg(_chTriggerA3And, false);
							SetControlBg(chTriggerA3Normal, false);
							SetControlBg(SensorTriggerMode, false);
							tabProgSensors.TabImage = null;
						}

						if (tabProgConditions.TabImage != null)
						{
							// Tabimage löschen, da die Änderungen entfernt wurden, das Bild würde dann ungewollt angezeigt werden.
							SetControlBg(chStartOnPositiveSensorEdge, false);
							SetControlBg(chStartOnNegativeSensorEdge, false);
							SetControlBg(chStopOnPositiveSensorEdge, false);
							SetControlBg(chStopOnNegativeSensorEdge, false);
							SetControlBg(chIssueWarning, false);
							tabProgConditions.TabImage = null;
						}

						if (tabProgActors.TabImage != null)
						{
							// Tabimage löschen, da die Änderungen entfernt wurden, das Bild würde dann ungewollt angezeigt werden.
							SetControlBg(chActor1, false);
							SetControlBg(chActor1PWM, false);
							SetControlBg(chActor1Trigger, false);
							SetControlBg(chActor1Direction, false);
							SetControlBg(chActor1Start, false);
							SetControlBg(chActor1Stop, false);
							SetControlBg(chActor1Load, false);
							SetControlBg(chActor2, false);
							SetControlBg(chActor2PWM, false);
							SetControlBg(chActor2Trigger, false);
							SetControlBg(chActor2Direction, false);
							SetControlBg(chActor2Start, false);
							SetControlBg(chActor2Stop, false);
							SetControlBg(chActor2Load, false);
							SetControlBg(chActor3, false);
							SetControlBg(chActor3PWM, false);
							SetControlBg(chActor3Trigger, false);
							tabProgActors.TabImage = null;
						}
					}

                    // The channel tab is marked when any active set differs, using both the fresh
                    // results and stored Modified flags.
                    tabChannel.TabImage = n == true ? ImageModified : null;

					// The panel colour is only taken from the reference when the reference really
					// belongs to this node's ID. The 65000 self-copy and a reference for another
					// ID fall to the else branch.
					if (SelectedNode.Channels.ID == VerifyNode.Channels.ID)
					{
						// VerifyNode.Basic.Modified was cleared before the comparisons; this reads
						// it again to choose Pink or Gainsboro.
						SetControl(panelModified, VerifyNode.Basic.Modified == true ? Color.Pink : Color.Gainsboro);
						if(setBubble)
						{
							// The bubble is only refreshed when the caller asks for it. It shows
							// the node's own Modified flag, not the comparison results.
							SetIDImage(SelectedNode.Channels.ID, SelectedNode.Basic.Modified);
						}
					}
					else
					{
						// A reference for a different ID is never shown as modified on the panel;
						// the bubble update is the same as in the other branch.
						SetControl(panelModified, Color.Gainsboro);
						if(setBubble)
						{
							SetIDImage(SelectedNode.Channels.ID, SelectedNode.Basic.Modified);
						}
					}
                    
				}
				// Normal exit: clears the flag set at the start. The group 12 to 14 path also
				// reaches this line.
				LockChanged = false;
			}
			catch(Exception dE)
			{
				// The error is logged to the console only; nothing is rethrown to the caller.
				Console.WriteLine("VerifyNodeID-Error> " + dE.Message);
				LockChanged = false;
			}
		}
	#endregion


	}
}
