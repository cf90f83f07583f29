/*
 * Copies the state of SelectedNode into the Manager form's controls each time DisplayNode runs.
 * Controls shared by all node types are first shown or hidden by the node's Group and
 * Summary.FirmwareIDui. A switch on Group then fills either the overview and dedicated tab of
 * groups 12, 13 and 14, or, for every other group, the full actor, sensor, flushing, thermal
 * disinfection, Aquapay client, counter, message and notes pages plus the toolbars. LockChanged is
 * held true while controls are written. Each branch ends by writing hex telegrams to the status
 * bar dump, and any exception is only logged to the console.
 */
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO.Ports;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms;

namespace A3000.Manager
{

    /// <summary>
    /// Form which displays networked Aqua3000 and their settings and details
    /// </summary>
    public partial class Manager : Form, IA3000Host
    {
        //Displays the selected hardware on the relevant page
        public void DisplayNode()
        {
            try
            {
                // The node name is logged before any control is touched, so in the console output
                // it comes before any "DisplayNode() Exception" line written during the same
                // refresh.
                Console.WriteLine("Assigning Node " + SelectedNode.Name);
                // bFunc holds the group number and is only used as the text of ovGroup, in every
                // branch of the switch below.
                int bFunc = SelectedNode.Group;

                // The ID info button starts hidden on every refresh; only the default branch can
                // show it again, after the short ID info text has been filled.
                bIdInfo.Visible = false;
                // Flush, action, live-time and actor runtime controls apply only to nodes outside
                // groups 12, 13 and 14, so the whole chain shares one visibility value; for
                // example Group 13 gives false and hides every control in it, while Group 3 gives
                // true.
                labLastFixedFlush.Visible = labLastDynFlush.Visible = stLastFixedFlush.Visible =
                stLastDynFlush.Visible = labLastFixedFlushUnit.Visible = labLastDynFlushUnit.Visible = stLastTdSuccess.Visible = label27.Visible =
                stAction1.Visible = label28.Visible = lstAction1Source.Visible = stAction2.Visible = label29.Visible = lstAction2Source.Visible =
                stLiveTime1.Visible = label30.Visible = stLiveTime2.Visible = label174.Visible = stActor1Runtime.Visible = label173.Visible =
                stActor2Runtime.Visible = label178.Visible = label177.Visible = comResetActor1.Visible = comResetActor2.Visible =
                    comResetActorRuntime1.Visible = comResetActorRuntime2.Visible =
                        SelectedNode.Group != 12 && SelectedNode.Group != 13 && SelectedNode.Group != 14;
                // The last thermal disinfection time and the temperature statistics panel are
                // hidden only for group 12, so groups 13 and 14 keep them, unlike the controls in
                // the chain above.
                stLastTD.Visible = label41.Visible = pStatisticsTemp.Visible = label104.Visible = SelectedNode.Group != 12;

                //Only show these two lines for old HF2
                if (SelectedNode.Summary.FirmwareIDui != 0 && SelectedNode.Summary.FirmwareIDui <= 452)
                {
                    // With a firmware ID from 1 to 452 the layout with per-actor HF power-on
                    // checkboxes and three HF2 flush intervals is used, and the per-actor group
                    // boxes for dynamic, fixed and power-on flushing are hidden. A firmware ID of
                    // 0 fails the first test and goes to the else branch.
                    ndActor1HFONFlush.Visible = true;
                    ndActor2HFONFlush.Visible = true;
                    ndActor3HFONFlush.Visible = true;
                    gbDynFlushActor.Visible = false;
                    gbFixFlushActor.Visible = false;
                    gbPonFlushActor.Visible = false;

                    gbHf2Set.Visible = true;
                    // In this layout the group box titles come from the hidden labels lHf2Flush1
                    // and lHf1Set, while the else branch copies them from other group boxes, so
                    // each refresh resets the titles for the detected firmware.
                    gbHf2Flush1.Text = lHf2Flush1.Text;
                    _hf2Active1.Visible = true;
                    gbHf2Flush1.Visible = true;
                    gbHf2Flush2.Visible = true;
                    gbHf2Flush3.Visible = true;

                    gbHf1Set.Text = lHf1Set.Text;
                    gbHf1Set.Visible = true;
                    gbHf1Flush.Visible = true;
                    _hf1Active1.Visible = true;
                    _hf1Active2.Visible = true;
                    _hf1Active3.Visible = true;

                    // In this layout groupBox81, groupBox82 and the power-on length controls are
                    // always shown, whatever actors are selected.
                    groupBox81.Visible = true;
                    groupBox82.Visible = true;
                    hf1PowerOnLength.Visible = label148.Visible = label208.Visible = true;
                }
                else
                {
                    // Newer firmware selects flush actors through bit masks instead of the
                    // per-actor HF power-on checkboxes, which are therefore hidden.
                    ndActor1HFONFlush.Visible = false;
                    ndActor2HFONFlush.Visible = false;
                    ndActor3HFONFlush.Visible = false;
                    // The actor selection boxes for the three flush kinds are offered only in
                    // Expert run mode.
                    gbDynFlushActor.Visible = RunMode == A3kRunMode.Expert;
                    gbFixFlushActor.Visible = RunMode == A3kRunMode.Expert;
                    gbPonFlushActor.Visible = RunMode == A3kRunMode.Expert;

                    gbHf2Flush1.Text = gbHf1Flush.Text;
                    _hf2Active1.Visible = false;
                    gbHf2Flush2.Visible = false;
                    gbHf2Flush3.Visible = false;
                    // A flush kind counts as configured when its actor mask holds bit 1, 4 or 16,
                    // or bit 2 together with Actor1DoubleLoad, or bit 8 together with
                    // Actor2DoubleLoad; the checkbox mapping further down ties bits 1, 2, 4, 8 and
                    // 16 to actors 11, 12, 21, 22 and 30. Example: DynFlushActors = 2 with
                    // Actor1DoubleLoad false gives false, so the dynamic flush boxes stay hidden.
                    gbHf2Set.Visible =
                        gbHf2Flush1.Visible = (SelectedNode.Basic.DynFlushActors & (1 | 16 | 4)) != 0 ||
                        (SelectedNode.Basic.DynFlushActors & 2) != 0 && SelectedNode.Basic.Actor1DoubleLoad ||
                        (SelectedNode.Basic.DynFlushActors & 8) != 0 && SelectedNode.Basic.Actor2DoubleLoad;

                    gbHf1Set.Text = gbHf2Set.Text;
                    _hf1Active1.Visible = false;
                    _hf1Active2.Visible = false;
                    _hf1Active3.Visible = false;
                    // The same actor test is applied to FixFlushActors, and gbHf1Set and
                    // gbHf1Flush share the result.
                    gbHf1Set.Visible =
                        gbHf1Flush.Visible = (SelectedNode.Basic.FixFlushActors & (1 | 16 | 4)) != 0 ||
                        (SelectedNode.Basic.FixFlushActors & 2) != 0 && SelectedNode.Basic.Actor1DoubleLoad ||
                        (SelectedNode.Basic.FixFlushActors & 8) != 0 && SelectedNode.Basic.Actor2DoubleLoad;

                    // The power-on flush controls use the same test on PonFlushActors; for example
                    // PonFlushActors = 8 shows them only if Actor2DoubleLoad is set.
                    groupBox81.Visible =
                        hf1PowerOnLength.Visible = label148.Visible = label208.Visible = (SelectedNode.Basic.PonFlushActors & (1 | 16 | 4)) != 0 ||
                        (SelectedNode.Basic.PonFlushActors & 2) != 0 && SelectedNode.Basic.Actor1DoubleLoad ||
                        (SelectedNode.Basic.PonFlushActors & 8) != 0 && SelectedNode.Basic.Actor2DoubleLoad;
                    // groupBox19 and groupBox82 are shown when either the fixed flush mask or the
                    // power-on flush mask has a usable actor, so they stay visible if only one of
                    // the two is configured.
                    groupBox19.Visible =
                    groupBox82.Visible = (SelectedNode.Basic.FixFlushActors & (1 | 16 | 4)) != 0 ||
                        (SelectedNode.Basic.FixFlushActors & 2) != 0 && SelectedNode.Basic.Actor1DoubleLoad ||
                        (SelectedNode.Basic.FixFlushActors & 8) != 0 && SelectedNode.Basic.Actor2DoubleLoad ||
                        (SelectedNode.Basic.PonFlushActors & (1 | 16 | 4)) != 0 ||
                        (SelectedNode.Basic.PonFlushActors & 2) != 0 && SelectedNode.Basic.Actor1DoubleLoad ||
                        (SelectedNode.Basic.PonFlushActors & 8) != 0 && SelectedNode.Basic.Actor2DoubleLoad;
                }
                // The "not configured" hints mirror the group boxes set above; in the old firmware
                // layout both boxes are visible, so both hints are hidden.
                lNotConfiguredDyn.Visible = !gbHf2Set.Visible;
                // The fixed-flush hint appears only when neither the fixed flush settings nor the
                // power-on flush box is shown.
                lNotConfiguredFix.Visible = !gbHf1Set.Visible && !groupBox81.Visible;

                // LockChanged stays true while values are written into controls. The default
                // branch clears it before activating the set button, and it is cleared again after
                // the switch for the other branches.
                LockChanged = true;                 //No Result from buttons
                switch (SelectedNode.Group)
                {
                    case 12:    //AQUAPAY-MASTER
                        // The master tab is usable only after the node's configuration has been
                        // read at least once, which ConfigRead marks by holding something other
                        // than DateTime.MinValue.
                        tabApMaster.Enabled = SelectedNode.ConfigRead != DateTime.MinValue;
                        // The channel, flow duration, sensor range and temperature toolbars are
                        // hidden for this node type, and the node toolbar shows only in Expert or
                        // Technician mode.
                        tsNodeOperating.Visible = false;
                        tsNodeFlowDuration.Visible = false;
                        tsNodeSensorRange.Visible = false;
                        tsNodeTempAction.Visible = false;
                        nodeToolStrip.Visible = RunMode == A3kRunMode.Expert || RunMode == A3kRunMode.Technician;
                        //----------------------------------------
                        //Overview
                        if (Navigator.SelectedPane != PaneId)
                        {
                            // Mode and set text are refreshed only while the ID pane is not
                            // selected; on the ID pane the previous text stays.
                            SetControl(ovMode, SelectedNode.GetOpModeDesc());
                            SetControl(ovSet, "...");
                        }
                        // A supply voltage of zero or below shows "..." instead of a number;
                        // otherwise the "0.0" format rounds to one decimal, so 23.46 becomes "23.5
                        // V".
                        SetControl(ovVoltage, SelectedNode.Live.SupplyVoltage > 0 ? SelectedNode.Live.SupplyVoltage.ToString("0.0") + " V" : "...");
                        // Operation time is shown as the Statistic counter followed by the
                        // localized Hours text.
                        SetControl(ovOperationTime, SelectedNode.Statistic.OperationTime.ToString() + " " + Properties.Texte.Hours);
                        SetControl(ovApMode, SelectedNode.Live.ApActive ? Properties.Texte.On : Properties.Texte.Off);
                        // Cabin numbers above zero are padded to two digits, so 7 becomes "07",
                        // while zero shows "...".
                        SetControl(ovApCabin, SelectedNode.Aquapay.Cabin > 0 ? SelectedNode.Aquapay.Cabin.ToString("00") : "...");
                        SetControl(IDShortInfo, Properties.Texte.APMaster);
                        SetControl(ovArmature, "...");
                        // Indicator panels that have no meaning for an Aquapay master are greyed;
                        // only the cleaning panel can turn lime, when ClnSwitchOff is above zero.
                        SetControl(panelModified, Color.Gainsboro);
                        SetControl(panelPowerOnActive, Color.Gainsboro);
                        SetControl(panelHf2, Color.Gainsboro);
                        SetControl(panelHf1, Color.Gainsboro);
                        SetControl(panelPeakLoad, Color.Gainsboro);
                        SetControl(panelCleaning, SelectedNode.ApMaster.ClnSwitchOff > 0 ? Color.Lime : Color.Gainsboro);
                        // Nodes without an assigned group (Node.cADDRESS_NO_GROUP) show "..."
                        // instead of the group number.
                        SetControl(ovGroup, SelectedNode.Group != Node.cADDRESS_NO_GROUP ? bFunc.ToString() : "...");
                        SetControl(labelTdInvokeMode, "...");
                        SetControl(panelTdFast, Color.Gainsboro);
                        SetControl(panelTdCool, Color.Gainsboro);
                        // A live temperature above -25 colours the sensor panel, red for sensor 1
                        // and blue for sensor 2; -25 or lower leaves it grey, so -30 stays
                        // Gainsboro.
                        SetControl(panelTempSensor1, SelectedNode.Live.Temperature1 > -25 ? Color.Red : Color.Gainsboro);
                        SetControl(panelTempSensor2, SelectedNode.Live.Temperature2 > -25 ? Color.Blue : Color.Gainsboro);
                        // SetSpecialInfo and SetStatistic are called at the same point in all four
                        // branches, after the overview indicators and before the last incident
                        // label.
                        SetSpecialInfo();
                        SetStatistic();
                        // The newest entry of ndWarningList, its last item, is shown as the last
                        // incident; an empty list shows "...".
                        SetControl(labelLastIncident, ndWarningList.Items.Count > 0 ? ndWarningList.Items[ndWarningList.Items.Count - 1].ToString() : "...");
                        // nodeTbHidden's text follows FAR.Show, reading NodeVisible when it is set
                        // and NodeHidden otherwise.
                        nodeTbHidden.Text = SelectedNode.FAR.Show ? Properties.Texte.NodeVisible : Properties.Texte.NodeHidden;
                        //----------------------------------------
                        //Master
                        SetControl(rbApmModeStandAlone, !SelectedNode.ApMaster.OperationMulti);
                        // The two radio buttons receive opposite values of OperationMulti, so
                        // exactly one of them is checked.
                        SetControl(rbApmModeMultiEm, SelectedNode.ApMaster.OperationMulti);
                        SetControl(cbApmDisplay, SelectedNode.ApMaster.Display);
                        // Bit 0x20 of the first sensor byte drives the extended display checkbox;
                        // for example sensors[0] = 0x21 checks it and 0x01 does not.
                        SetControl(cbApmExtendedDisplay, (SelectedNode.Basic.sensors[0] & 0x20) == 0x20);
                        SetControl(cbApmStartSensorActive, SelectedNode.ApMaster.StartSensor);
                        // The start sensor range comes from sensor byte 8, converted by
                        // GetSensorBusRange into the combo box value.
                        SetControl(cobApmStartSensorRange, GetSensorBusRange(SelectedNode.Basic.sensors[8]));
                        SetControl(rbApmPayUnitTime, !SelectedNode.ApMaster.PayUnitVolume);
                        SetControl(rbApmPayUnitVolume, SelectedNode.ApMaster.PayUnitVolume);
                        // SupplyUnit is written into only the numeric box of the active pay unit;
                        // the box of the other unit keeps whatever value it held before.
                        if (SelectedNode.ApMaster.PayUnitVolume)
                        {
                            SetControl(nudApmSupplyUnitVolume, SelectedNode.ApMaster.SupplyUnit);
                        }
                        else
                        {
                            SetControl(nudApmSupplyUnitTime, SelectedNode.ApMaster.SupplyUnit);
                        }
                        SetControl(cbApmVolumeCounter, SelectedNode.ApMaster.VolumeCounter);
                        // A PayTime of 255 is shown as 0 with its checkbox cleared, and any lower
                        // value is shown as itself with the checkbox set; for example 30 shows 30
                        // and checks chbApmPayTime.
                        SetControl(nudApmPayTime, SelectedNode.ApMaster.PayTime < 255 ? SelectedNode.ApMaster.PayTime : (byte)0);
                        SetControl(chbApmPayTime, SelectedNode.ApMaster.PayTime < 255);
                        // ExpTime follows the same 255 rule as PayTime.
                        SetControl(nudApmExpTime, SelectedNode.ApMaster.ExpTime < 255 ? SelectedNode.ApMaster.ExpTime : (byte)0);
                        SetControl(chbApmExpTime, SelectedNode.ApMaster.ExpTime < 255);
                        SetControl(nudApmReleaseDelay, SelectedNode.ApMaster.ReleaseDelay);
                        // The release delay checkbox is checked whenever ReleaseDelay is above
                        // zero, while the numeric box always shows the raw value.
                        SetControl(chbApmReleaseDelay, SelectedNode.ApMaster.ReleaseDelay > 0);
                        // Inverted and positive flags map to combo index 1, and cleared flags to
                        // index 0.
                        SetControl(cobApmAktor11Mode, SelectedNode.ApMaster.Aktor11Inverted ? 1 : 0);
                        SetControl(cobApmAktor12Mode, SelectedNode.ApMaster.Aktor12Inverted ? 1 : 0);
                        SetControl(cobApmAktor21Mode, SelectedNode.ApMaster.Aktor21Inverted ? 1 : 0);
                        SetControl(cobApmAktor22Mode, SelectedNode.ApMaster.Aktor22Inverted ? 1 : 0);
                        SetControl(cobApmSensor1Mode, SelectedNode.ApMaster.Sensor1Positiv ? 1 : 0);
                        SetControl(cobApmSensor2Mode, SelectedNode.ApMaster.Sensor2Positiv ? 1 : 0);
                        SetControl(cobApmSensor3Mode, SelectedNode.ApMaster.Sensor3Inverted ? 1 : 0);
                        //----------------------------------------
                        SetControl(clnSwitchOff_ApM, SelectedNode.ApMaster.ClnSwitchOff);
                        // The cleaning trigger box is reset to 0 on each refresh instead of being
                        // loaded from the node.
                        SetControl(clnTrigger_ApM, 0);

                        // SetApMaster is called only after every master field above has been
                        // written.
                        SetApMaster();
                        tsslDumpTyp.Text = "Basic|Counter|ThermDes";
                        // The dump joins three hex telegrams with "|" in the order of the caption;
                        // for this node type the first slot holds the ApMaster telegram.
                        tsslDumpData.Text = Tools.HexDump(SelectedNode.ApMaster.ToTelegram(), true) + "|" + Tools.HexDump(SelectedNode.Counters.ToTelegram(), true) + "|" + Tools.HexDump(SelectedNode.TD.ToTelegram(), true);
                        // VerifyNodeID(true, false) closes each of the three special branches; the
                        // default branch does not call it.
                        VerifyNodeID(true, false);
                        break;
                    case 13:    //THERMAL DISINFECTION MASTER
                        // As for the Aquapay master, the thermal disinfection master tab unlocks
                        // only once ConfigRead has been set.
                        tabTdMaster.Enabled = SelectedNode.ConfigRead != DateTime.MinValue;
                        tsNodeOperating.Visible = false;
                        tsNodeFlowDuration.Visible = false;
                        tsNodeSensorRange.Visible = false;
                        tsNodeTempAction.Visible = false;
                        nodeToolStrip.Visible = RunMode == A3kRunMode.Expert || RunMode == A3kRunMode.Technician;
                        //----------------------------------------
                        //Overview
                        if (Navigator.SelectedPane != PaneId)
                        {
                            SetControl(ovMode, SelectedNode.GetOpModeDesc());
                            SetControl(ovSet, "...");
                        }
                        SetControl(ovVoltage, SelectedNode.Live.SupplyVoltage > 0 ? SelectedNode.Live.SupplyVoltage.ToString("0.0") + " V" : "...");
                        SetControl(ovOperationTime, SelectedNode.Statistic.OperationTime.ToString() + " " + Properties.Texte.Hours);
                        // Aquapay mode and cabin have no meaning for this node type and always
                        // show "...".
                        SetControl(ovApMode, "...");
                        SetControl(ovApCabin, "...");
                        SetControl(IDShortInfo, Properties.Texte.TDMaster);
                        SetControl(ovArmature, "...");
                        SetControl(panelModified, Color.Gainsboro);
                        SetControl(panelPowerOnActive, Color.Gainsboro);
                        SetControl(panelHf2, Color.Gainsboro);
                        SetControl(panelHf1, Color.Gainsboro);
                        SetControl(panelPeakLoad, Color.Gainsboro);
                        // Unlike the Aquapay master branch, the cleaning panel is always grey
                        // here.
                        SetControl(panelCleaning, Color.Gainsboro);
                        SetControl(ovGroup, SelectedNode.Group != Node.cADDRESS_NO_GROUP ? bFunc.ToString() : "...");
                        SetControl(labelTdInvokeMode, "...");
                        SetControl(panelTdFast, Color.Gainsboro);
                        SetControl(panelTdCool, Color.Gainsboro);
                        SetControl(panelTempSensor1, SelectedNode.Live.Temperature1 > -25 ? Color.Red : Color.Gainsboro);
                        SetControl(panelTempSensor2, SelectedNode.Live.Temperature2 > -25 ? Color.Blue : Color.Gainsboro);
                        SetSpecialInfo();
                        SetStatistic();
                        SetControl(labelLastIncident, ndWarningList.Items.Count > 0 ? ndWarningList.Items[ndWarningList.Items.Count - 1].ToString() : "...");
                        //----------------------------------------
                        //Master
                        SetControl(tdmP3ValveOpen, SelectedNode.TdMaster.Phase3ValveOpen);
                        SetControl(tdmP3Temp, SelectedNode.TdMaster.Phase3HotWaterTemp);
                        SetControl(tdmP3Time, SelectedNode.TdMaster.Phase3WaitTime);

                        SetControl(tdmP4QuickHeating, SelectedNode.TdMaster.Phase4QuickHeating);

                        SetControl(tdmP6TargetTemp, SelectedNode.TdMaster.Phase6CoolWaterTemp);
                        //----------------------------------------
                        nodeTbHidden.Text = SelectedNode.FAR.Show ? Properties.Texte.NodeVisible : Properties.Texte.NodeHidden;

                        tsslDumpTyp.Text = "Basic|Counter|ThermDes";
                        // The first dump slot holds the TdMaster telegram.
                        tsslDumpData.Text = Tools.HexDump(SelectedNode.TdMaster.ToTelegram(), true) + "|" + Tools.HexDump(SelectedNode.Counters.ToTelegram(), true) + "|" + Tools.HexDump(SelectedNode.TD.ToTelegram(), true);
                        VerifyNodeID(true, false);
                        break;
                    case 14:    //RESERVOIR-HEATER
                        // The reservoir heater tab unlocks once ConfigRead has been set, like the
                        // other special node types.
                        tabReservoirHeater.Enabled = SelectedNode.ConfigRead != DateTime.MinValue;
                        tsNodeOperating.Visible = false;
                        tsNodeFlowDuration.Visible = false;
                        tsNodeSensorRange.Visible = false;
                        tsNodeTempAction.Visible = false;
                        nodeToolStrip.Visible = RunMode == A3kRunMode.Expert || RunMode == A3kRunMode.Technician;

                        //----------------------------------------
                        //Overview
                        if (Navigator.SelectedPane != PaneId)
                        {
                            SetControl(ovMode, SelectedNode.GetOpModeDesc());
                            SetControl(ovSet, "...");
                        }
                        SetControl(ovVoltage, SelectedNode.Live.SupplyVoltage > 0 ? SelectedNode.Live.SupplyVoltage.ToString("0.0") + " V" : "...");
                        SetControl(ovOperationTime, SelectedNode.Statistic.OperationTime.ToString() + " " + Properties.Texte.Hours);
                        SetControl(ovApMode, "...");
                        SetControl(ovApCabin, "...");
                        SetControl(IDShortInfo, Properties.Texte.TDHeater);
                        SetControl(ovArmature, "...");
                        SetControl(panelModified, Color.Gainsboro);
                        SetControl(panelPowerOnActive, Color.Gainsboro);
                        SetControl(panelHf2, Color.Gainsboro);
                        SetControl(panelHf1, Color.Gainsboro);
                        SetControl(panelPeakLoad, Color.Gainsboro);
                        SetControl(panelCleaning, Color.Gainsboro);
                        SetControl(ovGroup, SelectedNode.Group != Node.cADDRESS_NO_GROUP ? bFunc.ToString() : "...");
                        SetControl(labelTdInvokeMode, "...");
                        SetControl(panelTdFast, Color.Gainsboro);
                        SetControl(panelTdCool, Color.Gainsboro);
                        SetControl(panelTempSensor1, SelectedNode.Live.Temperature1 > -25 ? Color.Red : Color.Gainsboro);
                        SetControl(panelTempSensor2, SelectedNode.Live.Temperature2 > -25 ? Color.Blue : Color.Gainsboro);
                        SetSpecialInfo();
                        SetStatistic();
                        SetControl(labelLastIncident, ndWarningList.Items.Count > 0 ? ndWarningList.Items[ndWarningList.Items.Count - 1].ToString() : "...");
                        //----------------------------------------

                        nodeTbHidden.Text = SelectedNode.FAR.Show ? Properties.Texte.NodeVisible : Properties.Texte.NodeHidden;

                        SetControl(rhTargetTemp, SelectedNode.ReservoirHeater.TargetTemp);
                        // Sensor types 0 and 1 are shown as they are, and any higher value falls
                        // back to index 0; for example SensorType 3 selects the first entry.
                        if (SelectedNode.ReservoirHeater.SensorType < 2)
                        {
                            SetControl(rhTempSensor, SelectedNode.ReservoirHeater.SensorType);
                        }
                        else
                        {
                            SetControl(rhTempSensor, 0);
                        }
                        // label59 and panel19 appear only for firmware ID 540 or higher; 0 is not
                        // treated specially here, so a firmware ID of 0 hides them.
                        label59.Visible = panel19.Visible = SelectedNode.Summary.FirmwareIDui >= 540;
                        SetControl(rhMaxTime, SelectedNode.ReservoirHeater.MaxTime);

                        tsslDumpTyp.Text = "Basic|Counter|ThermDes";
                        // The first dump slot holds the ReservoirHeater telegram.
                        tsslDumpData.Text = Tools.HexDump(SelectedNode.ReservoirHeater.ToTelegram(), true) + "|" + Tools.HexDump(SelectedNode.Counters.ToTelegram(), true) + "|" + Tools.HexDump(SelectedNode.TD.ToTelegram(), true);
                        VerifyNodeID(true, false);
                        break;
                    default:    //AQUAPAY-CLIENT/AQUA3000
                        // mode becomes the index in EditModes whose entry equals the live
                        // operation mode; the loop keeps the last match, and -1 stays when nothing
                        // matches.
                        int mode = -1;
                        for (int i = 0; i < EditModes.Length; i++)
                        {
                            if (SelectedNode.Live.OperationMode == EditModes[i])
                                mode = i;
                        }

                        // Each toolbar keeps its current visibility only in Expert or Technician
                        // mode, so this step can hide strips but never show them. The node and
                        // operating toolbars are also hidden for the multi-configuration entry
                        // (MultiConfigSerial).
                        nodeToolStrip.Visible = nodeToolStrip.Visible && SelectedNode.Serial != MultiConfigSerial && (RunMode == A3kRunMode.Expert || RunMode == A3kRunMode.Technician);
                        tsNodeOperating.Visible = tsNodeOperating.Visible && SelectedNode.Serial != MultiConfigSerial && (RunMode == A3kRunMode.Expert || RunMode == A3kRunMode.Technician);
                        tsNodeFlowDuration.Visible = tsNodeFlowDuration.Visible && (RunMode == A3kRunMode.Expert || RunMode == A3kRunMode.Technician);
                        tsNodeSensorRange.Visible = tsNodeSensorRange.Visible && (RunMode == A3kRunMode.Expert || RunMode == A3kRunMode.Technician);
                        tsNodeTempAction.Visible = tsNodeTempAction.Visible && (RunMode == A3kRunMode.Expert || RunMode == A3kRunMode.Technician);
                        // When a regular node is shown outside the ID pane and every toolbar ended
                        // up hidden, the node toolbar is brought back for Expert and Technician,
                        // so at least one strip stays available.
                        if (SelectedNode.Serial != MultiConfigSerial && Navigator.SelectedPane != PaneId && !(nodeToolStrip.Visible || tsNodeOperating.Visible || tsNodeFlowDuration.Visible || tsNodeSensorRange.Visible || tsNodeTempAction.Visible))
                        {
                            nodeToolStrip.Visible = RunMode == A3kRunMode.Expert || RunMode == A3kRunMode.Technician;
                        }
                        // For the multi-configuration entry the flow duration toolbar is the
                        // fallback instead, shown when none of the flow, sensor range or
                        // temperature strips is visible.
                        if (SelectedNode.Serial == MultiConfigSerial && Navigator.SelectedPane != PaneId && !(tsNodeFlowDuration.Visible || tsNodeSensorRange.Visible || tsNodeTempAction.Visible))
                        {
                            tsNodeFlowDuration.Visible = RunMode == A3kRunMode.Expert || RunMode == A3kRunMode.Technician;
                        }
                        // The toolbar mode combo receives the EditModes index found above, and the
                        // zone combo receives the time zone value directly.
                        SetControl(tscbNodeMode, mode);
                        SetControl(tscbNodeZone, SelectedNode.Live.TimeZone);
                        // Groups are numbered from 1 and the combo box from 0, so group 1 selects
                        // index 0.
                        SetControl(tscbNodeGroup, SelectedNode.Group - 1);
                        bool valid;
                        decimal runtime;
                        int sector;
                        // While LockMasterChanged is set, the flow duration fields are left
                        // untouched.
                        if (tsNodeFlowDuration.Visible && !LockMasterChanged)
                        {
                            // A channel combo without a selection (index -1) is moved to channel 0
                            // before it is used as an index.
                            tscbMasterFlowDurationChannel.SelectedIndex = tscbMasterFlowDurationChannel.SelectedIndex > -1 ? tscbMasterFlowDurationChannel.SelectedIndex : 0;
                            // GetRuntime is asked for set A (0) and then set B (1) of the chosen
                            // channel; an invalid result shows "xxxx" and disables the box.
                            runtime = SelectedNode.GetRuntime(tscbMasterFlowDurationChannel.SelectedIndex, 0, out valid);
                            if (valid)
                            {
                                SetControl(tstbMasterFlowDurationSetA, runtime);
                                // The value is editable only outside Personnel mode, and only when
                                // the node is alive or is the multi-configuration entry; the same
                                // rule gates every toolbar box below.
                                tstbMasterFlowDurationSetA.Enabled = RunMode != A3kRunMode.Personnel && (SelectedNode.Alive || SelectedNode.Serial == MultiConfigSerial);
                            }
                            else
                            {
                                SetControl(tstbMasterFlowDurationSetA, "xxxx");
                                tstbMasterFlowDurationSetA.Enabled = false;
                            }
                            runtime = SelectedNode.GetRuntime(tscbMasterFlowDurationChannel.SelectedIndex, 1, out valid);
                            if (valid)
                            {
                                SetControl(tstbMasterFlowDurationSetB, runtime);
                                tstbMasterFlowDurationSetB.Enabled = RunMode != A3kRunMode.Personnel && (SelectedNode.Alive || SelectedNode.Serial == MultiConfigSerial);
                            }
                            else
                            {
                                SetControl(tstbMasterFlowDurationSetB, "xxxx");
                                tstbMasterFlowDurationSetB.Enabled = false;
                            }
                        }
                        if (tsNodeSensorRange.Visible && !LockMasterChanged)
                        {
                            tscbMasterSensorRangeChannel.SelectedIndex = tscbMasterSensorRangeChannel.SelectedIndex > -1 ? tscbMasterSensorRangeChannel.SelectedIndex : 0;
                            // GetSensorReach returns the raw reach for set A, which
                            // GetSensorBusRange turns into an index into SensorRangesNoZone.
                            sector = GetSensorBusRange(SelectedNode.GetSensorReach(tscbMasterSensorRangeChannel.SelectedIndex, 0, out valid));
                            // The index must also be below the table length; an invalid reach or
                            // an index past the end shows "xx" and disables the box instead of
                            // reading outside the array.
                            if (valid && sector < SensorRangesNoZone.Length)
                            {
                                SetControl(tstbMasterSensorRangeSetA, SensorRangesNoZone[sector]);
                                tstbMasterSensorRangeSetA.Enabled = RunMode != A3kRunMode.Personnel && (SelectedNode.Alive || SelectedNode.Serial == MultiConfigSerial);
                            }
                            else
                            {
                                SetControl(tstbMasterSensorRangeSetA, "xx");
                                tstbMasterSensorRangeSetA.Enabled = false;
                            }
                            // The same lookup and bounds check are repeated for set B.
                            sector = GetSensorBusRange(SelectedNode.GetSensorReach(tscbMasterSensorRangeChannel.SelectedIndex, 1, out valid));
                            if (valid && sector < SensorRangesNoZone.Length)
                            {
                                SetControl(tstbMasterSensorRangeSetB, SensorRangesNoZone[sector]);
                                tstbMasterSensorRangeSetB.Enabled = RunMode != A3kRunMode.Personnel && (SelectedNode.Alive || SelectedNode.Serial == MultiConfigSerial);
                            }
                            else
                            {
                                SetControl(tstbMasterSensorRangeSetB, "xx");
                                tstbMasterSensorRangeSetB.Enabled = false;
                            }
                        }
                        // The temperature sensor combo is left alone while it has focus, so a
                        // selection in progress is not overwritten.
                        if (!tscbMasterTempSensor.Focused)
                        {
                            // Index 3 means both sensors, 2 only sensor 2, 1 only sensor 1, and 0
                            // none.
                            if (SelectedNode.Basic.TempSensor1Active && SelectedNode.Basic.TempSensor2Active)
                                tscbMasterTempSensor.SelectedIndex = 3;
                            else if (SelectedNode.Basic.TempSensor2Active)
                                tscbMasterTempSensor.SelectedIndex = 2;
                            else if (SelectedNode.Basic.TempSensor1Active)
                                tscbMasterTempSensor.SelectedIndex = 1;
                            else
                                tscbMasterTempSensor.SelectedIndex = 0;
                        }
                        // The limits are refreshed only when the temperature toolbar is visible
                        // and neither limit box has focus.
                        if (tsNodeTempAction.Visible && !tstbMasterTempSensor1Limit.Focused && !tstbMasterTempSensor2Limit.Focused)
                        {
                            if (SelectedNode.Basic.TempSensor1Active)
                            {
                                // Limits below -25 are raised to -25, so -40 is shown as -25; an
                                // inactive sensor shows "xxx" and a disabled box.
                                SetControl(tstbMasterTempSensor1Limit, SelectedNode.Basic.TempSensor1Limit > -25 ? SelectedNode.Basic.TempSensor1Limit : -25);
                                tstbMasterTempSensor1Limit.Enabled = RunMode != A3kRunMode.Personnel && (SelectedNode.Alive || SelectedNode.Serial == MultiConfigSerial);
                            }
                            else
                            {
                                SetControl(tstbMasterTempSensor1Limit, "xxx");
                                tstbMasterTempSensor1Limit.Enabled = false;
                            }
                            if (SelectedNode.Basic.TempSensor2Active)
                            {
                                SetControl(tstbMasterTempSensor2Limit, SelectedNode.Basic.TempSensor2Limit > -25 ? SelectedNode.Basic.TempSensor2Limit : -25);
                                tstbMasterTempSensor2Limit.Enabled = RunMode != A3kRunMode.Personnel && (SelectedNode.Alive || SelectedNode.Serial == MultiConfigSerial);
                            }
                            else
                            {
                                SetControl(tstbMasterTempSensor2Limit, "xxx");
                                tstbMasterTempSensor2Limit.Enabled = false;
                            }
                        }
                        // The enable flushing button appears only for Logic.Action 1, and the
                        // recharge button only for Action 3 with a Mode above zero.
                        bEnableFlushing.Visible = SelectedNode.Logic.Action == 1;
                        bLogicRecharge.Visible = SelectedNode.Logic.Action == 3 && SelectedNode.Logic.Mode > 0;
                        //----------------------------------------
                        //Overview
                        if (Navigator.SelectedPane != PaneId)
                        {
                            SetControl(ovMode, SelectedNode.GetOpModeDesc());
                            // TimeZone 1 is shown as set "B", and every other value as "A".
                            SetControl(ovSet, SelectedNode.Live.TimeZone == 1 ? "B" : "A");
                        }
                        // Unlike the special branches, a voltage of zero is shown as "0.0 V" here
                        // instead of "...".
                        SetControl(ovVoltage, SelectedNode.Live.SupplyVoltage.ToString("0.0") + " V");
                        SetControl(ovOperationTime, SelectedNode.Statistic.OperationTime.ToString() + " " + Properties.Texte.Hours);
                        // The Aquapay mode shows On or Off only when GetApcActive returns true;
                        // otherwise it shows "...".
                        if (SelectedNode.GetApcActive())
                        {
                            SetControl(ovApMode, SelectedNode.Live.ApActive ? Properties.Texte.On : Properties.Texte.Off);
                        }
                        else
                        {
                            SetControl(ovApMode, "...");
                        }
                        SetControl(ovApCabin, SelectedNode.Aquapay.Cabin > 0 ? SelectedNode.Aquapay.Cabin.ToString("00") : "...");
                        SetControl(IDShortInfo, GetIDInfo(SelectedNode, false));
                        // bIdInfo, hidden at the start of the refresh, is shown again unless
                        // IDShortInfo.Text is "...".
                        bIdInfo.Visible = IDShortInfo.Text != "...";
                        // The channel ID is padded to five digits, so 42 becomes "00042".
                        SetControl(ovArmature, SelectedNode.Channels.ID.ToString("00000"));

                        // Power-on indicator: with firmware 1 to 452 it needs PowerOnFlush and a
                        // ClnPowerOnTime above zero, while newer firmware also needs a usable
                        // actor in PonFlushActors, by the same bit test used for visibility above.
                        if (SelectedNode.Summary.FirmwareIDui != 0 && SelectedNode.Summary.FirmwareIDui <= 452)
                        {
                            SetControl(panelPowerOnActive, SelectedNode.Basic.PowerOnFlush && SelectedNode.Basic.ClnPowerOnTime > 0 ? Color.Lime : Color.Gainsboro);
                        }
                        else
                        {
                            SetControl(panelPowerOnActive, ((SelectedNode.Basic.PonFlushActors & (1 | 16 | 4)) != 0 ||
                                ((SelectedNode.Basic.PonFlushActors & 2) != 0 && SelectedNode.Basic.Actor1DoubleLoad) ||
                                ((SelectedNode.Basic.PonFlushActors & 8) != 0 && SelectedNode.Basic.Actor2DoubleLoad)) &&
                                (SelectedNode.Basic.PowerOnFlush && SelectedNode.Basic.ClnPowerOnTime > 0) ? Color.Lime : Color.Gainsboro);
                        }
                        // With firmware 1 to 452, HF2 is lime when zone A or B is enabled and any
                        // of the three intervals is active with interval and runtime above zero.
                        // HF1 needs a zone, any of its three active flags, and a runtime and
                        // interval above zero.
                        if (SelectedNode.Summary.FirmwareIDui != 0 && SelectedNode.Summary.FirmwareIDui <= 452)
                        {
                            SetControl(panelHf2, (SelectedNode.Basic.pHySp2ZoneA || SelectedNode.Basic.pHySp2ZoneB) && ((SelectedNode.Basic.Hf2Active1 && SelectedNode.Basic.Hf2Interval1 > 0 && SelectedNode.Basic.Hf2Runtime1 > 0) || (SelectedNode.Basic.Hf2Active2 && SelectedNode.Basic.Hf2Interval2 > 0 && SelectedNode.Basic.Hf2Runtime2 > 0) || (SelectedNode.Basic.Hf2Active3 && SelectedNode.Basic.Hf2Interval3 > 0 && SelectedNode.Basic.Hf2Runtime3 > 0)) ? Color.Lime : Color.Gainsboro);
                            SetControl(panelHf1, (SelectedNode.Basic.pHySp1ZoneA || SelectedNode.Basic.pHySp1ZoneB) && ((SelectedNode.Basic.Hf1Active1 || SelectedNode.Basic.Hf1Active2 || SelectedNode.Basic.Hf1Active3) && SelectedNode.Basic.Hf1Runtime > 0 && SelectedNode.Basic.Hf1Interval > 0) ? Color.Lime : Color.Gainsboro);
                        }
                        else
                        {
                            // Newer firmware checks the actor mask, a zone, and only interval 1
                            // and runtime 1 for HF2; for example DynFlushActors = 1, zone A on,
                            // interval 10 and runtime 5 give lime, while runtime 0 gives grey.
                            SetControl(panelHf2, ((SelectedNode.Basic.DynFlushActors & (1 | 16 | 4)) != 0 ||
                                ((SelectedNode.Basic.DynFlushActors & 2) != 0 && SelectedNode.Basic.Actor1DoubleLoad) ||
                                ((SelectedNode.Basic.DynFlushActors & 8) != 0 && SelectedNode.Basic.Actor2DoubleLoad)) &&
                                (SelectedNode.Basic.pHySp2ZoneA || SelectedNode.Basic.pHySp2ZoneB) && (SelectedNode.Basic.Hf2Interval1 > 0 && SelectedNode.Basic.Hf2Runtime1 > 0) ? Color.Lime : Color.Gainsboro);
                            SetControl(panelHf1, ((SelectedNode.Basic.FixFlushActors & (1 | 16 | 4)) != 0 ||
                                ((SelectedNode.Basic.FixFlushActors & 2) != 0 && SelectedNode.Basic.Actor1DoubleLoad) ||
                                ((SelectedNode.Basic.FixFlushActors & 8) != 0 && SelectedNode.Basic.Actor2DoubleLoad)) &&
                                (SelectedNode.Basic.pHySp1ZoneA || SelectedNode.Basic.pHySp1ZoneB) && (SelectedNode.Basic.Hf1Interval > 0 && SelectedNode.Basic.Hf1Runtime > 0) ? Color.Lime : Color.Gainsboro);
                        }
                        // Peak load lights when GluPeakLoad1 is set, or when GluPeakLoad2 is set
                        // together with at least one of the three channels.
                        SetControl(panelPeakLoad, (SelectedNode.Basic.GluPeakLoad2 && (SelectedNode.Basic.GluCh1 || SelectedNode.Basic.GluCh2 || SelectedNode.Basic.GluCh3)) || SelectedNode.Basic.GluPeakLoad1 ? Color.Lime : Color.Gainsboro);
                        SetControl(panelCleaning, SelectedNode.Basic.ClnSwitchOff > 0 ? Color.Lime : Color.Gainsboro);
                        SetControl(ovGroup, SelectedNode.Group != Node.cADDRESS_NO_GROUP ? bFunc.ToString() : "...");
                        // Thermal disinfection details are shown only if at least one of the three
                        // actors allows it; otherwise the label shows "..." and both panels are
                        // grey.
                        if (SelectedNode.Basic.Actor1TD || SelectedNode.Basic.Actor2TD || SelectedNode.Basic.Actor3TD)
                        {
                            // InvokeMode 0 shows the invoke time in minutes, so 30 becomes "30
                            // min"; any other mode shows the Dynamic text.
                            SetControl(labelTdInvokeMode, SelectedNode.TD.InvokeMode == 0 ? (SelectedNode.TD.InvokeTime + " min") : Properties.Texte.Dynamic);
                            SetControl(panelTdFast, SelectedNode.TD.Speed ? Color.Lime : Color.Gainsboro);
                            SetControl(panelTdCool, SelectedNode.TD.Cool ? Color.Lime : Color.Gainsboro);
                        }
                        else
                        {
                            SetControl(labelTdInvokeMode, "...");
                            SetControl(panelTdFast, Color.Gainsboro);
                            SetControl(panelTdCool, Color.Gainsboro);
                        }
                        // The sensor panels follow the configured active flags here, not the live
                        // temperature as in the special branches.
                        SetControl(panelTempSensor1, SelectedNode.Basic.TempSensor1Active ? Color.Red : Color.Gainsboro);
                        SetControl(panelTempSensor2, SelectedNode.Basic.TempSensor2Active ? Color.Blue : Color.Gainsboro);
                        SetSpecialInfo();

                        // A pending flush request paints the enable flushing button gold, and
                        // otherwise it is transparent.
                        bEnableFlushing.BackColor = SelectedNode.Logic.FlushRequest ? Color.Gold : Color.Transparent;
                        SetStatistic();
                        //Alarm
                        SetControl(labelLastIncident, ndWarningList.Items.Count > 0 ? ndWarningList.Items[ndWarningList.Items.Count - 1].ToString() : "...");
                        //----------------------------------------
                        //Voltage
                        SetControl(ovActor3, SelectedNode.Live.VoltageActor3.ToString("0.0") + " V");
                        // Actor 3 and sensor 3 voltages are shown with one decimal and no "..."
                        // fallback.
                        SetControl(ovVoltageSensor3, SelectedNode.Live.VoltageSensor3.ToString("0.0") + " V");
                        //----------------------------------------
                        SetControl(ndMode, (int)mode);
                        SetControl(ndZone, SelectedNode.Live.TimeZone);
                        // tdGroup uses the same zero-based offset as tscbNodeGroup.
                        SetControl(tdGroup, SelectedNode.Group - 1);
                        SetControl(ndEnableNetFlush, SelectedNode.Basic.EnableNetFlush);
                        // The actor type and mode flags map to combo index 1 when set and 0
                        // otherwise.
                        SetControl(ndActor1Type, SelectedNode.Basic.Actor1DoubleLoad ? 1 : 0);
                        SetControl(ndActor1Mode, SelectedNode.Basic.Actor1TimeMode ? 1 : 0);
                        SetControl(ndActor2Type, SelectedNode.Basic.Actor2DoubleLoad ? 1 : 0);
                        SetControl(ndActor2Mode, SelectedNode.Basic.Actor2TimeMode ? 1 : 0);
                        SetControl(ndActor1Low, SelectedNode.Basic.Actor1Low);
                        SetControl(ndActor1High, SelectedNode.Basic.Actor1High);
                        SetControl(ndActor2Low, SelectedNode.Basic.Actor2Low);
                        SetControl(ndActor2High, SelectedNode.Basic.Actor2High);
                        SetControl(ndActor1Pwm, SelectedNode.Basic.PWMAktor1);
                        SetControl(ndActor2Pwm, SelectedNode.Basic.PWMAktor2);
                        SetControl(ndActor3Pwm, SelectedNode.Basic.PWMAktor3);
                        SetControl(ndActor1PolarityStop, SelectedNode.Basic.Actor1Impulse);
                        SetControl(ndActor2PolarityStop, SelectedNode.Basic.Actor2Impulse);
                        SetControl(ndActor1HFONFlush, SelectedNode.Basic.Actor1HFPWOn);
                        SetControl(ndActor2HFONFlush, SelectedNode.Basic.Actor2HFPWOn);
                        SetControl(ndActor3HFONFlush, SelectedNode.Basic.Actor3HFPWOn);
                        SetControl(ndActor1AllowTD, SelectedNode.Basic.Actor1TD);
                        SetControl(ndActor2AllowTD, SelectedNode.Basic.Actor2TD);
                        SetControl(ndActor3AllowTD, SelectedNode.Basic.Actor3TD);
                        SetControl(ndActor1StartImpulse, SelectedNode.Basic.Actor1StartImpulse);
                        SetControl(ndActor2StartImpulse, SelectedNode.Basic.Actor2StartImpulse);
                        SetControl(ndActor3StartImpulse, SelectedNode.Basic.Actor3StartImpulse);
                        // The stop pulse boxes show the stored stop impulse times 10, so 7 shows
                        // 70, while the PWM stop boxes receive the raw value 7.
                        SetControl(ndActor1StopPulse, SelectedNode.Basic.Actor1StopImpulse * 10);
                        SetControl(ndActor2StopPulse, SelectedNode.Basic.Actor2StopImpulse * 10);
                        SetControl(ndActor1StopPWM, SelectedNode.Basic.Actor1StopImpulse);
                        SetControl(ndActor2StopPWM, SelectedNode.Basic.Actor2StopImpulse);
                        SetControl(ndActor3StopPWM, SelectedNode.Basic.Actor3StopImpulse);
                        SetControl(ndActor1Polarity, SelectedNode.Basic.Actor1Direction);
                        SetControl(ndActor2Polarity, SelectedNode.Basic.Actor2Direction);
                        // Sensor 1 mode is a flag mapped to index 0 or 1, while the sensor 2 and 3
                        // modes are passed as stored values.
                        SetControl(ndSensor1Mode, SelectedNode.Basic.Sensor1Mode ? 1 : 0);
                        SetControl(ndSensor2Mode, SelectedNode.Basic.Sensor2Mode);
                        SetControl(ndSensor3Mode, SelectedNode.Basic.Sensor3Mode);
                        SetControl(ndSensor2CounterModus, SelectedNode.Basic.Sensor2CountMode);
                        SetControl(cbMessageActive, SelectedNode.Basic.MessagesActive);
                        SetControl(ndTempSensor1, SelectedNode.Basic.TempSensor1Active);
                        SetControl(ndTempSensor1Limit, SelectedNode.Basic.TempSensor1Limit);
                        SetControl(ndTempSensor2, SelectedNode.Basic.TempSensor2Active);
                        SetControl(ndTempSensor2Limit, SelectedNode.Basic.TempSensor2Limit);
                        SetControl(ndWedelCodeSwitchSet, SelectedNode.Basic.ParameterSwitchOption);
                        // The 64 sensor bytes fill an 8 by 8 grid: the first index runs from 1 to
                        // 8 and the second from 0 to 7, so index 0 of the first dimension is not
                        // written. Byte sector*8 + (nr-1) goes to [nr, sector]; for example sector
                        // 2 and nr 3 read sensors[18]. The loop reuses the sector variable
                        // declared for the toolbar.
                        for (sector = 0; sector < 8; sector++)
                            for (int nr = 1; nr < 9; nr++)
                                dataSensor[nr, sector].Value = SelectedNode.Basic.sensors[sector * 8 + (nr - 1)];
                        //Macro ----------------------------------------
                        SetControl(cb_IrGrDevice1AktorTyp, SelectedNode.Basic.IrGrDevice1AktorTyp);
                        SetControl(cb_IrGrDevice2AktorTyp, SelectedNode.Basic.IrGrDevice2AktorTyp);
                        SetControl(cb_IrGrDevice3AktorTyp, SelectedNode.Basic.IrGrDevice3AktorTyp);
                        SetControl(cb_IrGrDevice4AktorTyp, SelectedNode.Basic.IrGrDevice4AktorTyp);
                        SetControl(cb_IrGrDevice5AktorTyp, SelectedNode.Basic.IrGrDevice5AktorTyp);
                        SetControl(cb_IrGrDevice6AktorTyp, SelectedNode.Basic.IrGrDevice6AktorTyp);
                        SetControl(cb_IrGrDevice7AktorTyp, SelectedNode.Basic.IrGrDevice7AktorTyp);
                        SetControl(cb_IrGrDevice8AktorTyp, SelectedNode.Basic.IrGrDevice8AktorTyp);
                        // The thermal disinfection panel appears only when at least one actor
                        // allows thermal disinfection.
                        pHygieneThermalDisinfection.Visible = SelectedNode.Basic.Actor1TD || SelectedNode.Basic.Actor2TD || SelectedNode.Basic.Actor3TD;
                        // The text of the first valve mode entry depends on the firmware, reading
                        // ValveModePremix below 540 and ValveModeMulti otherwise, with a firmware
                        // ID of 0 counting as below 540; it is set before the stored valve mode is
                        // selected.
                        _tdValveMode.Items[0] = SelectedNode.Summary.FirmwareIDui < 540 ? Properties.Texte.ValveModePremix : Properties.Texte.ValveModeMulti;
                        SetControl(tdFast, SelectedNode.TD.Speed);
                        SetControl(tdInvokeMode, SelectedNode.TD.InvokeMode);
                        SetControl(tdInvokeTime, SelectedNode.TD.InvokeTime);
                        SetControl(nicTDTriggerTime, SelectedNode.TD.TimeTriggeredTD);
                        SetControl(tdCool, SelectedNode.TD.Cool);
                        SetControl(tdCoolMode, SelectedNode.TD.CoolMode);
                        SetControl(tdCoolTime, SelectedNode.TD.CoolTime);
                        SetControl(tdCoolTemp, SelectedNode.TD.CoolTemp);
                        SetControl(_tdValveMode, SelectedNode.TD.ValveMode);
                        SetControl(tdSecurityMode, SelectedNode.TD.Security);
                        // The peak load flags, offset, channel choices and internal flag are
                        // loaded as stored; the overview peak load panel above is derived from the
                        // same values.
                        SetControl(gluPeakLoad1, SelectedNode.Basic.GluPeakLoad1);
                        SetControl(gluPeakLoad2, SelectedNode.Basic.GluPeakLoad2);
                        SetControl(gluOffset, SelectedNode.Basic.GluOffset);
                        SetControl(_gluCh1, SelectedNode.Basic.GluCh1);
                        SetControl(_gluCh2, SelectedNode.Basic.GluCh2);
                        SetControl(_gluCh3, SelectedNode.Basic.GluCh3);
                        SetControl(gluIntern, SelectedNode.Basic.GluIntern);
                        //------------------------------
                        pReleaseAquapay.Visible = SelectedNode.GetApcActive();
                        SetControl(chbApcModeMaster, SelectedNode.Basic.ApcModeMaster);
                        SetControl(chbApcModeSetA, SelectedNode.Basic.ApcModeSetA);
                        SetControl(chbApcModeSetB, SelectedNode.Basic.ApcModeSetB);
                        SetControl(nudApcSupplyUnitTime, SelectedNode.Basic.ApcSupplyUnit);
                        // 255 again means switched off, giving 0 in the numeric box and a cleared
                        // checkbox.
                        SetControl(nudApcPayTime, SelectedNode.Basic.ApcPayTime < 255 ? SelectedNode.Basic.ApcPayTime : (byte)0);
                        SetControl(chbApcPayTime, SelectedNode.Basic.ApcPayTime < 255);
                        SetControl(nudApcExpTime, SelectedNode.Basic.ApcExpTime < 255 ? SelectedNode.Basic.ApcExpTime : (byte)0);
                        SetControl(chbApcExpTime, SelectedNode.Basic.ApcExpTime < 255);
                        // groupBox70 is hidden for firmware 1 to 452, and for newer firmware it
                        // shows in Expert mode outside the ID pane. Only the newer branch
                        // refreshes the counter mode radios and MediaCounter, so in the old layout
                        // they keep their previous values.
                        if (SelectedNode.Summary.FirmwareIDui != 0 && SelectedNode.Summary.FirmwareIDui <= 452)
                        {
                            groupBox70.Visible = false;
                        }
                        else
                        {
                            groupBox70.Visible = RunMode == A3kRunMode.Expert && Navigator.SelectedPane != PaneId;
                            SetControl(rbApcModeCounterTime, !SelectedNode.Basic.ApcModeVolume);
                            SetControl(nudMediaCounter, SelectedNode.Statistic.MediaCounter);
                            SetControl(rbApcModeCounterVolume, SelectedNode.Basic.ApcModeVolume);
                        }
                        //------------------------------
                        SetApClient();
                        // The counter flags pack three fields: bits 0-2 hold the count, bit 3 the
                        // mode, and bits 4-7 the threshold action. For example 0xA5 gives count 5,
                        // mode 0 and action 10.
                        SetControl(c1Count, SelectedNode.Counters.Counter1Flags & 0x07);
                        SetControl(c1Mode, (SelectedNode.Counters.Counter1Flags & 0x08) >> 3);
                        SetControl(c1Threshold, SelectedNode.Counters.Counter1Threshhold);
                        SetControl(c1ThresholdAction, (SelectedNode.Counters.Counter1Flags & 0xF0) >> 4);
                        SetControl(c2Count, SelectedNode.Counters.Counter2Flags & 0x07);
                        SetControl(c2Mode, (SelectedNode.Counters.Counter2Flags & 0x08) >> 3);
                        SetControl(c2Threshold, SelectedNode.Counters.Counter2Threshhold);
                        SetControl(c2ThresholdAction, (SelectedNode.Counters.Counter2Flags & 0xF0) >> 4);
                        // Cleaning switch-off and trigger come from the Basic block here, while
                        // the Aquapay master branch takes switch-off from ApMaster and resets the
                        // trigger to 0.
                        SetControl(clnSwitchOff, SelectedNode.Basic.ClnSwitchOff);
                        SetControl(clnTrigger, SelectedNode.Basic.ClnTrigger);
                        SetControl(hf1PowerOnActive, SelectedNode.Basic.PowerOnFlush);
                        SetControl(hf1PowerOnLength, SelectedNode.Basic.ClnPowerOnTime);
                        SetControl(ndTriggerDelay, SelectedNode.Basic.TriggerDelay);
                        // Bits 1, 2, 4, 8 and 16 of PonFlushActors check the boxes for actors 11,
                        // 12, 21, 22 and 30, and the fixed and dynamic masks below use the same
                        // order.
                        SetControl(chbPonFlushActor11, (SelectedNode.Basic.PonFlushActors & 1) == 1);
                        SetControl(chbPonFlushActor12, (SelectedNode.Basic.PonFlushActors & 2) == 2);
                        SetControl(chbPonFlushActor21, (SelectedNode.Basic.PonFlushActors & 4) == 4);
                        SetControl(chbPonFlushActor22, (SelectedNode.Basic.PonFlushActors & 8) == 8);
                        SetControl(chbPonFlushActor30, (SelectedNode.Basic.PonFlushActors & 16) == 16);
                        SetControl(hf1ActiveA, SelectedNode.Basic.pHySp1ZoneA);
                        SetControl(hf1ActiveB, SelectedNode.Basic.pHySp1ZoneB);
                        // The three HF1 active checkboxes are filled in both layouts, though they
                        // are visible only in the old one.
                        SetControl(_hf1Active1, SelectedNode.Basic.Hf1Active1);
                        SetControl(_hf1Active2, SelectedNode.Basic.Hf1Active2);
                        SetControl(_hf1Active3, SelectedNode.Basic.Hf1Active3);
                        SetControl(hf1Interval, SelectedNode.Basic.Hf1Interval);
                        SetControl(hf1Runtime, SelectedNode.Basic.Hf1Runtime);
                        SetControl(chbFixFlushActor11, (SelectedNode.Basic.FixFlushActors & 1) == 1);
                        SetControl(chbFixFlushActor12, (SelectedNode.Basic.FixFlushActors & 2) == 2);
                        SetControl(chbFixFlushActor21, (SelectedNode.Basic.FixFlushActors & 4) == 4);
                        SetControl(chbFixFlushActor22, (SelectedNode.Basic.FixFlushActors & 8) == 8);
                        SetControl(chbFixFlushActor30, (SelectedNode.Basic.FixFlushActors & 16) == 16);
                        SetControl(hf2ActiveA, SelectedNode.Basic.pHySp2ZoneA);
                        SetControl(hf2ActiveB, SelectedNode.Basic.pHySp2ZoneB);
                        SetControl(_hf2Active1, SelectedNode.Basic.Hf2Active1);
                        // HF2 has three interval and runtime pairs, each with its own active flag,
                        // while HF1 has a single pair.
                        SetControl(hf2Interval1, SelectedNode.Basic.Hf2Interval1);
                        SetControl(hf2Runtime1, SelectedNode.Basic.Hf2Runtime1);
                        SetControl(_hf2Active2, SelectedNode.Basic.Hf2Active2);
                        SetControl(hf2Interval2, SelectedNode.Basic.Hf2Interval2);
                        SetControl(hf2Runtime2, SelectedNode.Basic.Hf2Runtime2);
                        SetControl(_hf2Active3, SelectedNode.Basic.Hf2Active3);
                        SetControl(hf2Interval3, SelectedNode.Basic.Hf2Interval3);
                        SetControl(hf2Runtime3, SelectedNode.Basic.Hf2Runtime3);
                        SetControl(chbDynFlushActor11, (SelectedNode.Basic.DynFlushActors & 1) == 1);
                        SetControl(chbDynFlushActor12, (SelectedNode.Basic.DynFlushActors & 2) == 2);
                        SetControl(chbDynFlushActor21, (SelectedNode.Basic.DynFlushActors & 4) == 4);
                        SetControl(chbDynFlushActor22, (SelectedNode.Basic.DynFlushActors & 8) == 8);
                        SetControl(chbDynFlushActor30, (SelectedNode.Basic.DynFlushActors & 16) == 16);
                        SetControl(ndListenMasterHB, SelectedNode.Basic.ListenMasterHB);
                        // Each of the 24 message bytes (0x00 to 0x17) checks its box when it lies
                        // between 1 and 254; both 255 and 0 leave it unchecked.
                        SetControl(cbMessage1, SelectedNode.XBasic.messages[0x00] < 255 ? SelectedNode.XBasic.messages[0x00] > 0 : false);
                        SetControl(cbMessage2, SelectedNode.XBasic.messages[0x01] < 255 ? SelectedNode.XBasic.messages[0x01] > 0 : false);
                        SetControl(cbMessage3, SelectedNode.XBasic.messages[0x02] < 255 ? SelectedNode.XBasic.messages[0x02] > 0 : false);
                        SetControl(cbMessage4, SelectedNode.XBasic.messages[0x03] < 255 ? SelectedNode.XBasic.messages[0x03] > 0 : false);
                        SetControl(cbMessage5, SelectedNode.XBasic.messages[0x04] < 255 ? SelectedNode.XBasic.messages[0x04] > 0 : false);
                        SetControl(cbMessage6, SelectedNode.XBasic.messages[0x05] < 255 ? SelectedNode.XBasic.messages[0x05] > 0 : false);
                        SetControl(cbMessage7, SelectedNode.XBasic.messages[0x06] < 255 ? SelectedNode.XBasic.messages[0x06] > 0 : false);
                        SetControl(cbMessage8, SelectedNode.XBasic.messages[0x07] < 255 ? SelectedNode.XBasic.messages[0x07] > 0 : false);
                        SetControl(cbMessage9, SelectedNode.XBasic.messages[0x08] < 255 ? SelectedNode.XBasic.messages[0x08] > 0 : false);
                        SetControl(cbMessage10, SelectedNode.XBasic.messages[0x09] < 255 ? SelectedNode.XBasic.messages[0x09] > 0 : false);
                        SetControl(cbMessage11, SelectedNode.XBasic.messages[0x0A] < 255 ? SelectedNode.XBasic.messages[0x0A] > 0 : false);
                        SetControl(cbMessage12, SelectedNode.XBasic.messages[0x0B] < 255 ? SelectedNode.XBasic.messages[0x0B] > 0 : false);
                        SetControl(cbMessage13, SelectedNode.XBasic.messages[0x0C] < 255 ? SelectedNode.XBasic.messages[0x0C] > 0 : false);
                        SetControl(cbMessage14, SelectedNode.XBasic.messages[0x0D] < 255 ? SelectedNode.XBasic.messages[0x0D] > 0 : false);
                        SetControl(cbMessage15, SelectedNode.XBasic.messages[0x0E] < 255 ? SelectedNode.XBasic.messages[0x0E] > 0 : false);
                        SetControl(cbMessage16, SelectedNode.XBasic.messages[0x0F] < 255 ? SelectedNode.XBasic.messages[0x0F] > 0 : false);
                        SetControl(cbMessage17, SelectedNode.XBasic.messages[0x10] < 255 ? SelectedNode.XBasic.messages[0x10] > 0 : false);
                        SetControl(cbMessage18, SelectedNode.XBasic.messages[0x11] < 255 ? SelectedNode.XBasic.messages[0x11] > 0 : false);
                        SetControl(cbMessage19, SelectedNode.XBasic.messages[0x12] < 255 ? SelectedNode.XBasic.messages[0x12] > 0 : false);
                        SetControl(cbMessage20, SelectedNode.XBasic.messages[0x13] < 255 ? SelectedNode.XBasic.messages[0x13] > 0 : false);
                        SetControl(cbMessage21, SelectedNode.XBasic.messages[0x14] < 255 ? SelectedNode.XBasic.messages[0x14] > 0 : false);
                        SetControl(cbMessage22, SelectedNode.XBasic.messages[0x15] < 255 ? SelectedNode.XBasic.messages[0x15] > 0 : false);
                        SetControl(cbMessage23, SelectedNode.XBasic.messages[0x16] < 255 ? SelectedNode.XBasic.messages[0x16] > 0 : false);
                        SetControl(cbMessage24, SelectedNode.XBasic.messages[0x17] < 255 ? SelectedNode.XBasic.messages[0x17] > 0 : false);
                        // The actor test button is enabled from NetFlushEnabled, a different
                        // property from the EnableNetFlush value loaded into ndEnableNetFlush.
                        buttonStartActorTest.Enabled = SelectedNode.Basic.NetFlushEnabled;

                        // LockChanged is released before SelectSet_Activate and AdjustButtons, so
                        // those run with the lock off; the special branches release it only after
                        // the switch.
                        LockChanged = false;
                        SelectSet_Activate(SetButton, null);        //Also writes set button info
                        AdjustButtons();

                        //2022-08-08: load value info control whenever the id-page is shown since we don't know wether the config has been changed via button read-single-node or opening the node... 
                        //load values from the wolke via rest only works, when we leave the id-page at least once 
                        if (Navigator.SelectedPane == PaneId)
                        {
                            // IDInfoGetConfig runs only while the ID pane is selected.
                            IDInfoGetConfig();
                        }
                        // The three notes boxes are loaded before the notes tab is chosen, because
                        // that choice reads their Text.
                        SetControl(tbIdNotes, SelectedNode.Notes);
                        SetControl(tbIdNotes_en, SelectedNode.Notes_en);
                        SetControl(tbIdNotes_xx, SelectedNode.Notes_xx);
                        // The first two letters of the current culture name pick an order of notes
                        // tabs, and the first non-empty one is selected. For "de" nothing changes
                        // when all three are empty, while "en" and "xx" fall back to the German
                        // tab; any other culture leaves the tab as it was.
                        switch (CultureInfo.CurrentCulture.Name.Substring(0, 2))
                        {
                            case "de":
                                if (tbIdNotes.Text != string.Empty)
                                    tcIdNotes.SelectedPage = tpNotes_de;
                                else if (tbIdNotes_en.Text != string.Empty)
                                    tcIdNotes.SelectedPage = tpNotes_en;
                                else if (tbIdNotes_xx.Text != string.Empty)
                                    tcIdNotes.SelectedPage = tpNotes_xx;
                                break;
                            case "en":
                                if (tbIdNotes_en.Text != string.Empty)
                                    tcIdNotes.SelectedPage = tpNotes_en;
                                else if (tbIdNotes_xx.Text != string.Empty)
                                    tcIdNotes.SelectedPage = tpNotes_xx;
                                else
                                    tcIdNotes.SelectedPage = tpNotes_de;
                                break;
                            case "xx":
                                if (tbIdNotes_xx.Text != string.Empty)
                                    tcIdNotes.SelectedPage = tpNotes_xx;
                                else if (tbIdNotes_en.Text != string.Empty)
                                    tcIdNotes.SelectedPage = tpNotes_en;
                                else
                                    tcIdNotes.SelectedPage = tpNotes_de;
                                break;
                        }
                        // The visibility text is set from FAR.Show as in the special branches.
                        nodeTbHidden.Text = SelectedNode.FAR.Show ? Properties.Texte.NodeVisible : Properties.Texte.NodeHidden;
                        // With the channel tab open, the dump shows the selected set's text; on
                        // any other tab it shows the Basic, Counter and TD telegrams joined by
                        // "|".
                        if (nodeTab.SelectedPage == tabChannel)
                        {   //Channels
                            tsslDumpTyp.Text = "Channels";
                            tsslDumpData.Text = SelectedSet.ToString();
                        }
                        else
                        {   //Basic + Counter + TD
                            tsslDumpTyp.Text = "Basic|Counter|ThermDes";
                            tsslDumpData.Text = Tools.HexDump(SelectedNode.Basic.ToTelegram(), true) + "|" + Tools.HexDump(SelectedNode.Counters.ToTelegram(), true) + "|" + Tools.HexDump(SelectedNode.TD.ToTelegram(), true);
                        }
                        break;
                }
                // Releases the lock for the three special branches; in the default branch it is
                // already false by this point.
                LockChanged = false;
            }
            catch (Exception ex)
            {
                // Only the exception message is logged. Controls written before the exception keep
                // their new values, and those after it are not updated.
                Console.WriteLine("DisplayNode() Exception: " + ex.Message);
            }
        }
    }
}
