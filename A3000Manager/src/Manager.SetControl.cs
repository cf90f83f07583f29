/*
 * Keeps the Manager form's editing controls and the selected device settings in step. SetChanged
 * reads every control of the set editor into SelectedSet, using SelectedNode to decide how the
 * actor load boxes are read. SetIDImage shows the picture for a device type in labelIdImage.
 * SetControl writes one value into a control of any of several control kinds, clamping numbers and
 * indexes to what the control accepts. SetControlBg marks a control as changed or unchanged by its
 * background colour, flags VerifyNode as modified and sets a normal or error font.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.IO.Ports;
using System.Linq;
using A3000;
using CrystalDecisions.CrystalReports.Engine;
using System.Drawing.Printing;

namespace A3000.Manager
{
    public partial class Manager : Form, IA3000Host
    {
        /// <summary>
        /// Copies the whole state of the set editor into SelectedSet, field by field, overwriting
        /// every property it touches. It has no try/catch, so a null SelectedSet or SelectedNode,
        /// or a failed numeric cast, throws to the caller. Combo boxes read as flags count as true
        /// only when SelectedIndex is exactly 1, so index 0, index 2 or no selection (-1) all give
        /// false.
        /// </summary>
        private void SetChanged()
        {
            // Each of these two flags is true only when the "Main" radio button of its pair is
            // checked.
            this.SelectedSet.TouchPanelRuntime = this.radioButtonRuntimeMain.Checked;
            this.SelectedSet.TouchPanelSensorReach = this.radioButtonSensorMain.Checked;
            this.SelectedSet.FixedRuntime = this.chMedienabgabe.Checked;
            this.SelectedSet.StartOnPositiveSensorEdge = this.chStartOnPositiveSensorEdge.Checked;
            this.SelectedSet.StartOnNegativeSensorEdge = this.chStartOnNegativeSensorEdge.Checked;
            // Reads a mode from a combo box rather than a check box: index 1 gives true and any
            // other index gives false.
            this.SelectedSet.StartOnSensorState = this.SensorTriggerMode.SelectedIndex == 1;
            this.SelectedSet.StopOnPositiveSensorEdge = this.chStopOnPositiveSensorEdge.Checked;
            this.SelectedSet.StopOnNegativeSensorEdge = this.chStopOnNegativeSensorEdge.Checked;
            this.SelectedSet.SecurityStop = this.chSecurityStop.Checked;
            this.SelectedSet.MaximumReflection = this.chMaximumReflection.Checked;
            this.SelectedSet.Trigger = this.chkTrigger.Checked;
            this.SelectedSet.Inhibit1 = this.chInhibit1.Checked;
            this.SelectedSet.Inhibit2 = this.chInhibit2.Checked;
            // A mode of 0 means the sensor is off; otherwise the mode is the selected index plus
            // one, so index 0 stores 1 and index 2 stores 3. This keeps 0 free for "off" even when
            // the first list entry is selected.
            this.SelectedSet.TempSensor1Mode = (this.chTempSensor1.Checked ? ((byte)(this._chTempSensor1Mode.SelectedIndex + 1)) : ((byte)0));
            this.SelectedSet.TempSensor2Mode = (this.chTempSensor2.Checked ? ((byte)(this._chTempSensor2Mode.SelectedIndex + 1)) : ((byte)0));
            this.SelectedSet.TempSensor1And = this._chTempSensor1And.Checked;
            this.SelectedSet.TempSensor1Protection = this.chTempSensor1Protection.Checked;
            this.SelectedSet.TempSensor2And = this._chTempSensor2And.Checked;
            // Mode is 0 when the actor is unchecked. When it is checked and the node's basic
            // settings report a double load, the mode is the load box index plus one, so index 1
            // gives 2. Without a double load the mode is always 1, and the load box is ignored.
            this.SelectedSet.Actors[0].Mode = (byte)(this.chActor1.Checked ? this.SelectedNode.Basic.Actor1DoubleLoad ? (this.chActor1Load.SelectedIndex + 1) : 1 : 0);
            // The explicit decimal-to-byte cast throws OverflowException for values outside
            // 0..255, so the control's range must stay within a byte.
            this.SelectedSet.Actors[0].PWM = (byte)this.chActor1PWM.Value;
            // Decimal-to-int casts drop the fraction toward zero, so a control showing 12.7 stores
            // 12.
            this.SelectedSet.Actors[0].TriggerPulseTime = (int)this.chActor1Trigger.Value;
            // Direction index 1 stores Left = true, and any other index stores false.
            this.SelectedSet.Actors[0].Left = this.chActor1Direction.SelectedIndex == 1;
            this.SelectedSet.Actors[0].StartPulseTime = (int)this.chActor1Start.Value;
            this.SelectedSet.Actors[0].StopPulseTime = (int)this.chActor1Stop.Value;
            // Same rule as actor 1, using the actor 2 check box, load box and double-load flag.
            this.SelectedSet.Actors[1].Mode = (byte)(this.chActor2.Checked ? this.SelectedNode.Basic.Actor2DoubleLoad ? (this.chActor2Load.SelectedIndex + 1) : 1 : 0);
            this.SelectedSet.Actors[1].PWM = (byte)this.chActor2PWM.Value;
            this.SelectedSet.Actors[1].TriggerPulseTime = (int)this.chActor2Trigger.Value;
            this.SelectedSet.Actors[1].Left = this.chActor2Direction.SelectedIndex == 1;
            this.SelectedSet.Actors[1].StartPulseTime = (int)this.chActor2Start.Value;
            this.SelectedSet.Actors[1].StopPulseTime = (int)this.chActor2Stop.Value;
            // Actor 3 has no double-load branch: its mode is only 1 or 0. Only its mode, PWM and
            // trigger pulse time are written, so its direction and start/stop pulse times in
            // SelectedSet are left as they were.
            this.SelectedSet.Actors[2].Mode = (byte)(this.chActor3.Checked ? 1 : 0);
            this.SelectedSet.Actors[2].PWM = (byte)this.chActor3PWM.Value;
            this.SelectedSet.Actors[2].TriggerPulseTime = (int)this.chActor3Trigger.Value;
            // SensorActive uses indexes 0..2 for sensors 1..3. SensorNormal below is shifted by
            // one.
            this.SelectedSet.SensorActive[0] = this.chSensor1.Checked;
            this.SelectedSet.SensorActive[1] = this.chSensor2.Checked;
            this.SelectedSet.SensorActive[2] = this.chSensor3.Checked;
            // The mask is cleared first because the following lines only OR bits in. Without the
            // reset, a bit from an earlier call would stay set after its box was unchecked.
            this.SelectedSet.DigSensorAnd = 0;
            // Sensor 1 sets bit 1, sensor 2 sets bit 2 and sensor 3 sets bit 4. For example, boxes
            // 1 and 3 checked give 1 | 4 = 5.
            if (this._chSensor1And.Checked)
            {
                this.SelectedSet.DigSensorAnd |= 1;
            }
            if (this._chSensor2And.Checked)
            {
                this.SelectedSet.DigSensorAnd |= 2;
            }
            if (this._chSensor3And.Checked)
            {
                this.SelectedSet.DigSensorAnd |= 4;
            }
            // Index 0 of SensorNormal belongs to the A3 trigger input, so sensors 1..3 sit at
            // indexes 1..3. SensorActive and SensorState use 0..2 instead.
            this.SelectedSet.SensorNormal[0] = this.chTriggerA3Normal.SelectedIndex == 1;
            this.SelectedSet.SensorNormal[1] = this.chSensor1Normal.SelectedIndex == 1;
            this.SelectedSet.SensorNormal[2] = this.chSensor2Normal.SelectedIndex == 1;
            this.SelectedSet.SensorNormal[3] = this.chSensor3Normal.SelectedIndex == 1;
            // SensorState uses indexes 0..2 for sensors 1..3, again with index 1 of each combo box
            // meaning true.
            this.SelectedSet.SensorState[0] = this.chSensor1State.SelectedIndex == 1;
            this.SelectedSet.SensorState[1] = this.chSensor2State.SelectedIndex == 1;
            this.SelectedSet.SensorState[2] = this.chSensor3State.SelectedIndex == 1;
            // The A3 trigger is stored last, at index 3, after triggers 1..3.
            this.SelectedSet.TriggerActive[0] = this.chTrigger1.Checked;
            this.SelectedSet.TriggerActive[1] = this.chTrigger2.Checked;
            this.SelectedSet.TriggerActive[2] = this.chTrigger3.Checked;
            this.SelectedSet.TriggerActive[3] = this.chTriggerA3.Checked;
            // Cleared before the OR steps for the same reason as DigSensorAnd. Triggers 1, 2, 3
            // and A3 map to bits 1, 2, 4 and 8, so all four checked give 15.
            this.SelectedSet.TriggerAnd = 0;
            if (this._chTrigger1And.Checked)
            {
                this.SelectedSet.TriggerAnd |= 1;
            }
            if (this._chTrigger2And.Checked)
            {
                this.SelectedSet.TriggerAnd |= 2;
            }
            if (this._chTrigger3And.Checked)
            {
                this.SelectedSet.TriggerAnd |= 4;
            }
            // The A3 trigger takes the highest bit, 8, matching its last place in TriggerActive.
            if (this._chTriggerA3And.Checked)
            {
                this.SelectedSet.TriggerAnd |= 8;
            }
            // Eight sensor bus entries are written, at indexes 0..7. Only bus 1 and bus 8 have
            // their own And flags, stored as separate booleans rather than as a bit mask.
            this.SelectedSet.SensorBusActive[0] = this._chSensor1Active.Checked;
            this.SelectedSet.SensorBus1And = this._chSensorBus1And.Checked;
            this.SelectedSet.SensorBusActive[1] = this._chSensor2Active.Checked;
            this.SelectedSet.SensorBusActive[2] = this._chSensor3Active.Checked;
            this.SelectedSet.SensorBusActive[3] = this._chSensor4Active.Checked;
            this.SelectedSet.SensorBusActive[4] = this._chSensor5Active.Checked;
            this.SelectedSet.SensorBusActive[5] = this._chSensor6Active.Checked;
            this.SelectedSet.SensorBusActive[6] = this._chSensor7Active.Checked;
            this.SelectedSet.SensorBusActive[7] = this._chSensor8Active.Checked;
            this.SelectedSet.SensorBus8And = this._chSensorBus8And.Checked;
            // Each range box's selected index is turned into the stored setting by
            // GetSensorBusSetting, one call per bus sensor in index order.
            this.SelectedSet.SensorBusSetting[0] = this.GetSensorBusSetting(this.chSensor1Range.SelectedIndex);
            this.SelectedSet.SensorBusSetting[1] = this.GetSensorBusSetting(this.chSensor2Range.SelectedIndex);
            this.SelectedSet.SensorBusSetting[2] = this.GetSensorBusSetting(this.chSensor3Range.SelectedIndex);
            this.SelectedSet.SensorBusSetting[3] = this.GetSensorBusSetting(this.chSensor4Range.SelectedIndex);
            this.SelectedSet.SensorBusSetting[4] = this.GetSensorBusSetting(this.chSensor5Range.SelectedIndex);
            this.SelectedSet.SensorBusSetting[5] = this.GetSensorBusSetting(this.chSensor6Range.SelectedIndex);
            this.SelectedSet.SensorBusSetting[6] = this.GetSensorBusSetting(this.chSensor7Range.SelectedIndex);
            this.SelectedSet.SensorBusSetting[7] = this.GetSensorBusSetting(this.chSensor8Range.SelectedIndex);
            // A value of 0 means no warning; otherwise the selected index plus one is stored, so
            // the first list entry gives 1.
            this.SelectedSet.IssueWarningNumber = (this.chIssueWarning.Checked ? (this.cobIssueWarning.SelectedIndex + 1) : 0);
            // These times are taken from the controls' Value properties as they are, with no cast
            // or range check here.
            this.SelectedSet.Runtime = this.chRuntime.Value;
            this.SelectedSet.StartDelay = this.chStartDelay.Value;
            this.SelectedSet.StopDelay = this.chStopDelay.Value;
            this.SelectedSet.SensorInhibitTime1 = this.nicSperrzeit1.Value;
            this.SelectedSet.SensorInhibitTime2 = this.nicSperrzeit2.Value;
            this.SelectedSet.Sicherheitsabschaltung = this.nicSicherheitsabschaltung.Value;
            this.SelectedSet.MaximumReflectionTime = this.nicMaxReflexzeit.Value;
            this.SelectedSet.ExposureTime = this.chkExposureTime.Checked;
            // Same byte range rule as the PWM casts: a value above 255 makes this cast throw.
            this.SelectedSet.ExposureTimeValue = (byte)this.nicExposureTime.Value;
        }

        /// <summary>
        /// Shows the picture for a device type. The type is the thousands part of ID, so 5023 /
        /// 1000 = 5 selects the shower IR picture. Modified chooses between the "_m" picture and
        /// the "_o" picture. Several types share one picture. Any type not listed, including 0 for
        /// IDs below 1000, falls back to the Telsavex picture.
        /// </summary>
        public void SetIDImage(int ID, bool Modified)
        {
            try
            {
                // Integer division truncates toward zero, so 41999 gives 41, 999 gives 0 and -1500
                // gives -1. Both 0 and -1 fall to the default branch.
                switch ((ID / 1000))
                {
                    // Types 1 and 2 show the same picture. The same sharing happens for 5 and 7, 8
                    // and 9, 10 and 11, the WC IR types 12, 13, 16 and 17, and several combined
                    // types.
                    case 1:
                        {
                            this.labelIdImage.Image = (Modified ? global::A3000.Manager.Properties.Resources.Waschen_IR_m : global::A3000.Manager.Properties.Resources.Waschen_IR_o);
                            return;
                        }
                    case 2:
                        {
                            this.labelIdImage.Image = (Modified ? global::A3000.Manager.Properties.Resources.Waschen_IR_m : global::A3000.Manager.Properties.Resources.Waschen_IR_o);
                            return;
                        }
                    case 3:
                        {
                            this.labelIdImage.Image = (Modified ? global::A3000.Manager.Properties.Resources.Waschen_Piezo_m : global::A3000.Manager.Properties.Resources.Waschen_Piezo_o);
                            return;
                        }
                    case 4:
                        {
                            this.labelIdImage.Image = (Modified ? global::A3000.Manager.Properties.Resources.Waschen_Capa_m : global::A3000.Manager.Properties.Resources.Waschen_Capa_o);
                            return;
                        }
                    case 5:
                        {
                            this.labelIdImage.Image = (Modified ? global::A3000.Manager.Properties.Resources.Dusche_IR_m : global::A3000.Manager.Properties.Resources.Dusche_IR_o);
                            return;
                        }
                    case 6:
                        {
                            this.labelIdImage.Image = (Modified ? global::A3000.Manager.Properties.Resources.Dusche_Piezo_m : global::A3000.Manager.Properties.Resources.Dusche_Piezo_o);
                            return;
                        }
                    case 7:
                        {
                            this.labelIdImage.Image = (Modified ? global::A3000.Manager.Properties.Resources.Dusche_IR_m : global::A3000.Manager.Properties.Resources.Dusche_IR_o);
                            return;
                        }
                    case 8:
                        {
                            this.labelIdImage.Image = (Modified ? global::A3000.Manager.Properties.Resources.Urinal_IR_m : global::A3000.Manager.Properties.Resources.Urinal_IR_o);
                            return;
                        }
                    case 9:
                        {
                            this.labelIdImage.Image = (Modified ? global::A3000.Manager.Properties.Resources.Urinal_IR_m : global::A3000.Manager.Properties.Resources.Urinal_IR_o);
                            return;
                        }
                    case 10:
                        {
                            this.labelIdImage.Image = (Modified ? global::A3000.Manager.Properties.Resources.Urinal_Sensor_m : global::A3000.Manager.Properties.Resources.Urinal_Sensor_o);
                            return;
                        }
                    case 11:
                        {
                            this.labelIdImage.Image = (Modified ? global::A3000.Manager.Properties.Resources.Urinal_Sensor_m : global::A3000.Manager.Properties.Resources.Urinal_Sensor_o);
                            return;
                        }
                    case 12:
                        {
                            this.labelIdImage.Image = (Modified ? global::A3000.Manager.Properties.Resources.WC_IR_m : global::A3000.Manager.Properties.Resources.WC_IR_o);
                            return;
                        }
                    case 13:
                        {
                            this.labelIdImage.Image = (Modified ? global::A3000.Manager.Properties.Resources.WC_IR_m : global::A3000.Manager.Properties.Resources.WC_IR_o);
                            return;
                        }
                    case 14:
                        {
                            this.labelIdImage.Image = (Modified ? global::A3000.Manager.Properties.Resources.WC_Piezo_m : global::A3000.Manager.Properties.Resources.WC_Piezo_o);
                            return;
                        }
                    case 15:
                        {
                            this.labelIdImage.Image = (Modified ? global::A3000.Manager.Properties.Resources.WC_Capa_m : global::A3000.Manager.Properties.Resources.WC_Capa_o);
                            return;
                        }
                    case 16:
                        {
                            this.labelIdImage.Image = (Modified ? global::A3000.Manager.Properties.Resources.WC_IR_m : global::A3000.Manager.Properties.Resources.WC_IR_o);
                            return;
                        }
                    case 17:
                        {
                            this.labelIdImage.Image = (Modified ? global::A3000.Manager.Properties.Resources.WC_IR_m : global::A3000.Manager.Properties.Resources.WC_IR_o);
                            return;
                        }
                    case 18:
                        {
                            this.labelIdImage.Image = (Modified ? global::A3000.Manager.Properties.Resources.WC_Piezo_m : global::A3000.Manager.Properties.Resources.WC_Piezo_o);
                            return;
                        }
                    case 19:
                        {
                            this.labelIdImage.Image = (Modified ? global::A3000.Manager.Properties.Resources.WC_Capa_m : global::A3000.Manager.Properties.Resources.WC_Capa_o);
                            return;
                        }
                    case 20:
                        {
                            this.labelIdImage.Image = (Modified ? global::A3000.Manager.Properties.Resources.Seife_IR_m : global::A3000.Manager.Properties.Resources.Seife_IR_o);
                            return;
                        }
                    case 21:
                        {
                            this.labelIdImage.Image = (Modified ? global::A3000.Manager.Properties.Resources.Seife_Piezo_m : global::A3000.Manager.Properties.Resources.Seife_Piezo_o);
                            return;
                        }
                    case 22:
                        {
                            this.labelIdImage.Image = (Modified ? global::A3000.Manager.Properties.Resources.Seife_Capa_m : global::A3000.Manager.Properties.Resources.Seife_Capa_o);
                            return;
                        }
                    case 23:
                        {
                            this.labelIdImage.Image = (Modified ? global::A3000.Manager.Properties.Resources.Luft_IR_m : global::A3000.Manager.Properties.Resources.Luft_IR_o);
                            return;
                        }
                    case 24:
                        {
                            this.labelIdImage.Image = (Modified ? global::A3000.Manager.Properties.Resources.Luft_Piezo_m : global::A3000.Manager.Properties.Resources.Luft_Piezo_o);
                            return;
                        }
                    case 25:
                        {
                            this.labelIdImage.Image = (Modified ? global::A3000.Manager.Properties.Resources.Luft_Capa_m : global::A3000.Manager.Properties.Resources.Luft_Capa_o);
                            return;
                        }
                    case 26:
                        {
                            this.labelIdImage.Image = (Modified ? global::A3000.Manager.Properties.Resources.WaschenSeifeLuft_m : global::A3000.Manager.Properties.Resources.WaschenSeifeLuft_o);
                            return;
                        }
                    case 27:
                        {
                            this.labelIdImage.Image = (Modified ? global::A3000.Manager.Properties.Resources.WaschenSeifeLuft_m : global::A3000.Manager.Properties.Resources.WaschenSeifeLuft_o);
                            return;
                        }
                    case 28:
                        {
                            this.labelIdImage.Image = (Modified ? global::A3000.Manager.Properties.Resources.Spuel_m : global::A3000.Manager.Properties.Resources.Spuel_o);
                            return;
                        }
                    case 29:
                        {
                            this.labelIdImage.Image = (Modified ? global::A3000.Manager.Properties.Resources.WaschenUrinalWC_m : global::A3000.Manager.Properties.Resources.WaschenUrinalWC_o);
                            return;
                        }
                    case 30:
                        {
                            this.labelIdImage.Image = (Modified ? global::A3000.Manager.Properties.Resources.WaschenUrinalWC_m : global::A3000.Manager.Properties.Resources.WaschenUrinalWC_o);
                            return;
                        }
                    case 31:
                        {
                            this.labelIdImage.Image = (Modified ? global::A3000.Manager.Properties.Resources.WaschenUrinalWC_m : global::A3000.Manager.Properties.Resources.WaschenUrinalWC_o);
                            return;
                        }
                    case 32:
                        {
                            this.labelIdImage.Image = (Modified ? global::A3000.Manager.Properties.Resources.WaschenUrinalWC_m : global::A3000.Manager.Properties.Resources.WaschenUrinalWC_o);
                            return;
                        }
                    case 33:
                        {
                            this.labelIdImage.Image = (Modified ? global::A3000.Manager.Properties.Resources.Telsavex_m : global::A3000.Manager.Properties.Resources.Telsavex_o);
                            return;
                        }
                    case 34:
                        {
                            this.labelIdImage.Image = (Modified ? global::A3000.Manager.Properties.Resources.WaschenUrinal_m : global::A3000.Manager.Properties.Resources.WaschenUrinal_o);
                            return;
                        }
                    case 35:
                        {
                            this.labelIdImage.Image = (Modified ? global::A3000.Manager.Properties.Resources.UrinalWC_m : global::A3000.Manager.Properties.Resources.UrinalWC_o);
                            return;
                        }
                    case 36:
                        {
                            this.labelIdImage.Image = (Modified ? global::A3000.Manager.Properties.Resources.WaschenWC_m : global::A3000.Manager.Properties.Resources.WaschenWC_o);
                            return;
                        }
                    case 37:
                        {
                            this.labelIdImage.Image = (Modified ? global::A3000.Manager.Properties.Resources.WaschenUrinalWC_m : global::A3000.Manager.Properties.Resources.WaschenUrinalWC_o);
                            return;
                        }
                    case 38:
                        {
                            this.labelIdImage.Image = (Modified ? global::A3000.Manager.Properties.Resources.Telsavex_m : global::A3000.Manager.Properties.Resources.Telsavex_o);
                            return;
                        }
                    case 39:
                        {
                            this.labelIdImage.Image = (Modified ? global::A3000.Manager.Properties.Resources.Telsavex_m : global::A3000.Manager.Properties.Resources.Telsavex_o);
                            return;
                        }
                    case 40:
                        {
                            this.labelIdImage.Image = (Modified ? global::A3000.Manager.Properties.Resources.Waschen_IR_m : global::A3000.Manager.Properties.Resources.Waschen_IR_o);
                            return;
                        }
                    case 41:
                        {
                            this.labelIdImage.Image = (Modified ? global::A3000.Manager.Properties.Resources.Telsavex_m : global::A3000.Manager.Properties.Resources.Telsavex_o);
                            return;
                        }
                    // Type 65 is the only case that reads its pictures from the form's own fields
                    // instead of the project resources.
                    case 65:
                        {
                            this.labelIdImage.Image = (Modified ? this.ID65Image_m : this.ID65Image_o);
                            return;
                        }
                    // Every type with no case of its own, such as 42 to 64 or anything above 65,
                    // gets the same picture that types 33, 38, 39 and 41 use.
                    default:
                        {
                            this.labelIdImage.Image = (Modified ? global::A3000.Manager.Properties.Resources.Telsavex_m : global::A3000.Manager.Properties.Resources.Telsavex_o);
                            return;
                        }
                }
            }
            catch
            {
                // If loading a picture throws, the label gets the default picture so it is never
                // left on the previous device's picture.
                this.labelIdImage.Image = (Modified ? global::A3000.Manager.Properties.Resources.Telsavex_m : global::A3000.Manager.Properties.Resources.Telsavex_o);
            }
        }

        /// <summary>
        /// Writes value into control, with a conversion chosen by the control kind. The parameter
        /// is a Component rather than a Control because ToolStripComboBox and ToolStripTextBox are
        /// tool strip items, not controls. Control kinds not listed here are ignored. Any
        /// exception, such as a failed conversion, is swallowed, and the control keeps its old
        /// value. Convert.ToDecimal, ToInt32 and ToBoolean turn a null value into 0 or false
        /// instead of failing.
        /// </summary>
        public void SetControl(System.ComponentModel.Component control, object value)
        {
            try
            {
                // Out-of-range values are clamped instead of rejected, because assigning outside
                // Minimum..Maximum would throw. For example, with a range of 0..100, a value of
                // 150 is shown as 100 and -5 as 0.
                if (control is NumericUpDown)
                {
                    var nicControl = control as NumericUpDown;
                    decimal wert = Convert.ToDecimal(value);
                    if (wert < nicControl.Minimum)
                        wert = nicControl.Minimum;
                    else if (wert > nicControl.Maximum)
                        wert = nicControl.Maximum;
                    nicControl.Value = wert;
                }
                else if (control is ComboBox)
                {
                    var cmbControl = control as ComboBox;
                    int cwert = Convert.ToInt32(value);
                    // Index -1 is kept, which clears the selection. Any other index outside the
                    // item list falls back to 0: with three items, a value of 3 selects the first
                    // item.
                    if ((cwert < -1) || (cwert >= cmbControl.Items.Count))
                        cwert = 0;
                    cmbControl.SelectedIndex = cwert;
                }
                else if (control is ToolStripComboBox)
                {
                    // Same index rule as the ComboBox branch, for a combo box hosted in a tool
                    // strip.
                    var cmbControl = control as ToolStripComboBox;
                    int cwert = Convert.ToInt32(value);
                    if ((cwert < -1) || (cwert >= cmbControl.Items.Count))
                        cwert = 0;
                    cmbControl.SelectedIndex = cwert;
                }
                else if (control is CheckBox)
                {
                    var chkControl = (CheckBox)control;
                    // Convert.ToBoolean accepts a bool, a number (any nonzero value is true) or
                    // the strings "True" and "False" in any letter case. Other strings throw and
                    // are swallowed below.
                    bool xwert = Convert.ToBoolean(value);
                    chkControl.Checked = xwert;
                }
                else if (control is TextBox)
                {
                    var txtControl = (TextBox)control;
                    // A null value makes ToString throw here. The catch swallows this, so the text
                    // is left unchanged.
                    string swert = value.ToString();
                    txtControl.Text = swert;
                }
                else if (control is ToolStripTextBox)
                {
                    var txtControl = (ToolStripTextBox)control;
                    string swert = value.ToString();
                    txtControl.Text = swert;
                }
                else if (control is Label)
                {
                    // Controls derived from Label, such as LinkLabel, also land in this branch and
                    // get their text set.
                    var lblControl = (Label)control;
                    string swert = value.ToString();
                    lblControl.Text = swert;
                }
                else if (control is Panel)
                {
                    var pnlControl = (Panel)control;
                    // This is an unboxing cast, so value must be a boxed Color. Any other type, or
                    // null, throws, and the panel keeps its colour.
                    System.Drawing.Color dwert = (System.Drawing.Color)value;
                    pnlControl.BackColor = dwert;
                }
                else if (control is RadioButton)
                {
                    // CheckBox and RadioButton are sibling classes, so the earlier CheckBox test
                    // never catches a radio button.
                    var RadioButtonControl = (RadioButton)control;
                    bool xwert = Convert.ToBoolean(value);
                    RadioButtonControl.Checked = xwert;
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Colours a control to show whether its value differs from the device, and returns
        /// IsModified unchanged on both paths. Numeric and combo boxes reset to the window colour,
        /// check boxes and radio buttons to transparent, and grids to WhiteSmoke. Other control
        /// kinds keep their colour but still get the flag and font steps.
        /// </summary>
        public bool SetControlBg(Control control, bool IsModified)
        {
            try
            {
                if (control is NumericUpDown)
                {
                    if (IsModified)
                    {
                        // ColorModified is the one shared marker colour used by every control kind
                        // in this method.
                        control.BackColor = ColorModified;

                    }
                    else
                        control.BackColor = System.Drawing.SystemColors.Window;
                }
                else if (control is ComboBox)
                {
                    if (IsModified)
                    {
                        control.BackColor = ColorModified;
                    }
                    else
                        control.BackColor = System.Drawing.SystemColors.Window;
                }
                else if (control is CheckBox)
                {
                    // Check boxes and radio buttons reset to Transparent rather than the window
                    // colour, so their parent's background shows through again.
                    if (IsModified)
                    {
                        control.BackColor = ColorModified;
                    }
                    else
                        control.BackColor = System.Drawing.Color.Transparent;
                }
                else if (control is RadioButton)
                {
                    if (IsModified)
                    {
                        control.BackColor = ColorModified;
                    }
                    else
                        control.BackColor = System.Drawing.Color.Transparent;
                }
                else if (control is DataGridView)
                {
                    // A grid is coloured through BackgroundColor, the area behind its cells,
                    // rather than through BackColor as the other kinds are.
                    if (IsModified)
                    {
                        (control as DataGridView).BackgroundColor = ColorModified;
                    }
                    else
                        (control as DataGridView).BackgroundColor = System.Drawing.Color.WhiteSmoke;
                }
                // The node flag is only ever set to true here, never cleared, so one modified
                // control marks the whole node as modified until other code resets it.
                if (IsModified)
                    VerifyNode.Basic.Modified = true;
                // Reached only when nothing above threw, so the normal font also signals that the
                // colour and flag were applied.
                control.Font = OkFont.Font;
                return IsModified;
            }
            catch
            {
                // If anything in the try throws, for example reading VerifyNode.Basic while
                // VerifyNode is null, the control shows the error font. Its background may already
                // have been changed, because colouring comes before the node update.
                control.Font = ErrorFont.Font;
                return IsModified;
            }
        }
    }
}
