/*
 * Applies a batch edit from MultiConfigWorkNode to one target node. A field is copied only where
 * the work node's value differs from the same field in MultiConfigIdNode, which serves as the
 * baseline the edit is measured against. Fields the edit left at their baseline value are not
 * written, so the target keeps its own value for them even when that value differs from the
 * baseline. Which fields are eligible depends on the work node's Group and its FirmwareIDui, and,
 * for channel parameter sets, on the Active flag of both the work node and the target. LockChanged
 * is raised for the whole copy and lowered again whether the copy finishes or throws.
 */
using System;

namespace A3000.Manager
{
    public partial class Manager : System.Windows.Forms.Form, IA3000Host
    {
        #region ManageMultiConfig

        /// <summary>
        /// apply the values changed in the multi configuration work node to the given node
        /// </summary>
        /// <param name="node">current node</param>
        private void SetGroupValue(Node node)
        {
            // The try covers the whole copy, so any exception ends in the catch below instead of
            // reaching the caller. This includes a NullReferenceException from a null sub-object
            // such as Channels, XBasic, Counters or TD in any of the three nodes, or an index past
            // the end of one of their arrays. Assignments made before the exception are not
            // undone, so a failure can leave the target partly updated, with earlier groups of
            // fields changed and later groups untouched.
            try
            {
                // LockChanged is raised before the first field write and lowered at the end of the
                // try and again in the catch, so every way out of this method leaves it false.
                // Anyone adding an early return or a new exit path must lower it there as well. It
                // is raised and lowered even for groups 12 to 14, which write nothing.
                LockChanged = true;
                // The group is read from the work node, not from the target, so the choice between
                // skipping and copying does not depend on the target's own group. Example: with
                // MultiConfigWorkNode.Group = 13 the switch lands on an empty case and the target
                // is left as it was. Any value outside 12 to 14, say 3, runs the full copy under
                // default.
                switch (MultiConfigWorkNode.Group)
                {
                    // Groups 12, 13 and 14 have empty bodies. No field of the target is compared
                    // or written for them, and control goes straight on to lowering LockChanged.
                    case 12:
                        break;

                    case 13:
                        break;

                    case 14:
                        break;

                    default:
                        // Writes a console trace with the work node's name, its channel ID and
                        // VerifyNode's channel ID. This line dereferences
                        // MultiConfigWorkNode.Channels and VerifyNode.Channels, so a null
                        // VerifyNode or Channels throws here before any field is copied, and the
                        // catch reports it with the target still unchanged.
                        Console.WriteLine("MultiConfigWorkNode.Name = " + MultiConfigWorkNode.Name
                                + " MultiConfigWorkNode.Channels.ID = " + MultiConfigWorkNode.Channels.ID
                                + " / VerifyNode.Channels.ID = " + VerifyNode.Channels.ID);

                        #region Members of "Basic":

                        // Every block below follows one pattern: compare the work value with the
                        // baseline in MultiConfigIdNode and, only on a difference, write the work
                        // value into the target. Example: baseline Actor1DoubleLoad = 10, work 15
                        // and target 12 give target 15. Work 10 leaves the target at 12, because a
                        // value equal to the baseline counts as not edited.
                        if (MultiConfigWorkNode.Basic.Actor1DoubleLoad != MultiConfigIdNode.Basic.Actor1DoubleLoad)
                        {
                            node.Basic.Actor1DoubleLoad = MultiConfigWorkNode.Basic.Actor1DoubleLoad;
                        }

                        // The comparison is always against the baseline and never against the
                        // target. A write therefore also happens when the target already holds the
                        // work value; the value assigned is then the same one it had. Equally, no
                        // write happens when the target differs from the work value but the work
                        // value equals the baseline.
                        if (MultiConfigWorkNode.Basic.Actor1TimeMode != MultiConfigIdNode.Basic.Actor1TimeMode)
                        {
                            node.Basic.Actor1TimeMode = MultiConfigWorkNode.Basic.Actor1TimeMode;
                        }

                        if (MultiConfigWorkNode.Basic.Actor2DoubleLoad != MultiConfigIdNode.Basic.Actor2DoubleLoad)
                        {
                            node.Basic.Actor2DoubleLoad = MultiConfigWorkNode.Basic.Actor2DoubleLoad;
                        }

                        if (MultiConfigWorkNode.Basic.Actor2TimeMode != MultiConfigIdNode.Basic.Actor2TimeMode)
                        {
                            node.Basic.Actor2TimeMode = MultiConfigWorkNode.Basic.Actor2TimeMode;
                        }

                        // The low and high values of the two actors are compared and copied as
                        // four independent fields. An edit that changes only Actor1High writes
                        // only that field, so the target can end up pairing the edited high value
                        // with its own, unedited low value.
                        if (MultiConfigWorkNode.Basic.Actor1Low != MultiConfigIdNode.Basic.Actor1Low)
                        {
                            node.Basic.Actor1Low = MultiConfigWorkNode.Basic.Actor1Low;
                        }

                        if (MultiConfigWorkNode.Basic.Actor1High != MultiConfigIdNode.Basic.Actor1High)
                        {
                            node.Basic.Actor1High = MultiConfigWorkNode.Basic.Actor1High;
                        }

                        if (MultiConfigWorkNode.Basic.Actor2Low != MultiConfigIdNode.Basic.Actor2Low)
                        {
                            node.Basic.Actor2Low = MultiConfigWorkNode.Basic.Actor2Low;
                        }

                        if (MultiConfigWorkNode.Basic.Actor2High != MultiConfigIdNode.Basic.Actor2High)
                        {
                            node.Basic.Actor2High = MultiConfigWorkNode.Basic.Actor2High;
                        }

                        // These three PWM values live in Basic and are handled separately from the
                        // per-actor PWM inside each channel parameter set further down. Editing
                        // one level does not propagate to the other.
                        if (MultiConfigWorkNode.Basic.PWMAktor1 != MultiConfigIdNode.Basic.PWMAktor1)
                        {
                            node.Basic.PWMAktor1 = MultiConfigWorkNode.Basic.PWMAktor1;
                        }

                        if (MultiConfigWorkNode.Basic.PWMAktor2 != MultiConfigIdNode.Basic.PWMAktor2)
                        {
                            node.Basic.PWMAktor2 = MultiConfigWorkNode.Basic.PWMAktor2;
                        }

                        if (MultiConfigWorkNode.Basic.PWMAktor3 != MultiConfigIdNode.Basic.PWMAktor3)
                        {
                            node.Basic.PWMAktor3 = MultiConfigWorkNode.Basic.PWMAktor3;
                        }

                        // The three HFPWOn flags are considered only when the work node's
                        // FirmwareIDui lies in the range 1 to 452 inclusive. Example: 452 lets
                        // them through, while 453 and 0 skip all three. Firmware is read from the
                        // work node, not from the target, so every target is treated the same no
                        // matter which firmware it reports.
                        if (MultiConfigWorkNode.Summary.FirmwareIDui > 0 && MultiConfigWorkNode.Summary.FirmwareIDui <= 452)
                        {
                            if (MultiConfigWorkNode.Basic.Actor1HFPWOn != MultiConfigIdNode.Basic.Actor1HFPWOn)
                            {
                                node.Basic.Actor1HFPWOn = MultiConfigWorkNode.Basic.Actor1HFPWOn;
                            }

                            if (MultiConfigWorkNode.Basic.Actor2HFPWOn != MultiConfigIdNode.Basic.Actor2HFPWOn)
                            {
                                node.Basic.Actor2HFPWOn = MultiConfigWorkNode.Basic.Actor2HFPWOn;
                            }

                            if (MultiConfigWorkNode.Basic.Actor3HFPWOn != MultiConfigIdNode.Basic.Actor3HFPWOn)
                            {
                                node.Basic.Actor3HFPWOn = MultiConfigWorkNode.Basic.Actor3HFPWOn;
                            }
                        }

                        // From here on, the Basic fields are copied on any difference with no
                        // firmware test. They are applied whatever the outcome of the range check
                        // above.
                        if (MultiConfigWorkNode.Basic.Actor1TD != MultiConfigIdNode.Basic.Actor1TD)
                        {
                            node.Basic.Actor1TD = MultiConfigWorkNode.Basic.Actor1TD;
                        }

                        if (MultiConfigWorkNode.Basic.Actor2TD != MultiConfigIdNode.Basic.Actor2TD)
                        {
                            node.Basic.Actor2TD = MultiConfigWorkNode.Basic.Actor2TD;
                        }

                        if (MultiConfigWorkNode.Basic.Actor3TD != MultiConfigIdNode.Basic.Actor3TD)
                        {
                            node.Basic.Actor3TD = MultiConfigWorkNode.Basic.Actor3TD;
                        }

                        // Start impulses are copied for all three actors. Plain impulse values
                        // appear below only for actors 1 and 2. Actor3StopImpulse is handled
                        // further down, after the direction fields.
                        if (MultiConfigWorkNode.Basic.Actor1StartImpulse != MultiConfigIdNode.Basic.Actor1StartImpulse)
                        {
                            node.Basic.Actor1StartImpulse = MultiConfigWorkNode.Basic.Actor1StartImpulse;
                        }

                        if (MultiConfigWorkNode.Basic.Actor2StartImpulse != MultiConfigIdNode.Basic.Actor2StartImpulse)
                        {
                            node.Basic.Actor2StartImpulse = MultiConfigWorkNode.Basic.Actor2StartImpulse;
                        }

                        if (MultiConfigWorkNode.Basic.Actor3StartImpulse != MultiConfigIdNode.Basic.Actor3StartImpulse)
                        {
                            node.Basic.Actor3StartImpulse = MultiConfigWorkNode.Basic.Actor3StartImpulse;
                        }

                        // Each impulse field is independent, so editing only Actor1StopImpulse
                        // leaves the target's Actor1StartImpulse and Actor1Impulse unchanged.
                        if (MultiConfigWorkNode.Basic.Actor1StopImpulse != MultiConfigIdNode.Basic.Actor1StopImpulse)
                        {
                            node.Basic.Actor1StopImpulse = MultiConfigWorkNode.Basic.Actor1StopImpulse;
                        }

                        if (MultiConfigWorkNode.Basic.Actor1Impulse != MultiConfigIdNode.Basic.Actor1Impulse)
                        {
                            node.Basic.Actor1Impulse = MultiConfigWorkNode.Basic.Actor1Impulse;
                        }

                        if (MultiConfigWorkNode.Basic.Actor2StopImpulse != MultiConfigIdNode.Basic.Actor2StopImpulse)
                        {
                            node.Basic.Actor2StopImpulse = MultiConfigWorkNode.Basic.Actor2StopImpulse;
                        }

                        if (MultiConfigWorkNode.Basic.Actor2Impulse != MultiConfigIdNode.Basic.Actor2Impulse)
                        {
                            node.Basic.Actor2Impulse = MultiConfigWorkNode.Basic.Actor2Impulse;
                        }

                        // Direction is copied for actors 1 and 2 only; this method has no
                        // direction field for a third actor.
                        if (MultiConfigWorkNode.Basic.Actor1Direction != MultiConfigIdNode.Basic.Actor1Direction)
                        {
                            node.Basic.Actor1Direction = MultiConfigWorkNode.Basic.Actor1Direction;
                        }

                        if (MultiConfigWorkNode.Basic.Actor2Direction != MultiConfigIdNode.Basic.Actor2Direction)
                        {
                            node.Basic.Actor2Direction = MultiConfigWorkNode.Basic.Actor2Direction;
                        }

                        if (MultiConfigWorkNode.Basic.Actor3StopImpulse != MultiConfigIdNode.Basic.Actor3StopImpulse)
                        {
                            node.Basic.Actor3StopImpulse = MultiConfigWorkNode.Basic.Actor3StopImpulse;
                        }

                        // EnableNetFlush is a single Basic field. The flush actor masks that sit
                        // next to it in meaning are handled in the firmware-dependent branch
                        // further down.
                        if (MultiConfigWorkNode.Basic.EnableNetFlush != MultiConfigIdNode.Basic.EnableNetFlush)
                        {
                            node.Basic.EnableNetFlush = MultiConfigWorkNode.Basic.EnableNetFlush;
                        }

                        // Modes are copied for three sensors, each on its own difference. Of the
                        // count modes, only Sensor2CountMode is handled here.
                        if (MultiConfigWorkNode.Basic.Sensor1Mode != MultiConfigIdNode.Basic.Sensor1Mode)
                        {
                            node.Basic.Sensor1Mode = MultiConfigWorkNode.Basic.Sensor1Mode;
                        }

                        if (MultiConfigWorkNode.Basic.Sensor2Mode != MultiConfigIdNode.Basic.Sensor2Mode)
                        {
                            node.Basic.Sensor2Mode = MultiConfigWorkNode.Basic.Sensor2Mode;
                        }

                        if (MultiConfigWorkNode.Basic.Sensor3Mode != MultiConfigIdNode.Basic.Sensor3Mode)
                        {
                            node.Basic.Sensor3Mode = MultiConfigWorkNode.Basic.Sensor3Mode;
                        }

                        if (MultiConfigWorkNode.Basic.Sensor2CountMode != MultiConfigIdNode.Basic.Sensor2CountMode)
                        {
                            node.Basic.Sensor2CountMode = MultiConfigWorkNode.Basic.Sensor2CountMode;
                        }

                        if (MultiConfigWorkNode.Basic.MessagesActive != MultiConfigIdNode.Basic.MessagesActive)
                        {
                            node.Basic.MessagesActive = MultiConfigWorkNode.Basic.MessagesActive;
                        }

                        // A temperature sensor's active flag and its limit are separate fields.
                        // Editing only the limit changes the limit on the target while the target
                        // keeps its own active state, and the reverse also holds.
                        if (MultiConfigWorkNode.Basic.TempSensor1Active != MultiConfigIdNode.Basic.TempSensor1Active)
                        {
                            node.Basic.TempSensor1Active = MultiConfigWorkNode.Basic.TempSensor1Active;
                        }

                        if (MultiConfigWorkNode.Basic.TempSensor1Limit != MultiConfigIdNode.Basic.TempSensor1Limit)
                        {
                            node.Basic.TempSensor1Limit = MultiConfigWorkNode.Basic.TempSensor1Limit;
                        }

                        if (MultiConfigWorkNode.Basic.TempSensor2Active != MultiConfigIdNode.Basic.TempSensor2Active)
                        {
                            node.Basic.TempSensor2Active = MultiConfigWorkNode.Basic.TempSensor2Active;
                        }

                        if (MultiConfigWorkNode.Basic.TempSensor2Limit != MultiConfigIdNode.Basic.TempSensor2Limit)
                        {
                            node.Basic.TempSensor2Limit = MultiConfigWorkNode.Basic.TempSensor2Limit;
                        }

                        // ParameterSwitchOption closes the plain Basic fields. The regions that
                        // follow also read Basic, and XBasic, TD and Counters are separate
                        // sub-objects.
                        if (MultiConfigWorkNode.Basic.ParameterSwitchOption != MultiConfigIdNode.Basic.ParameterSwitchOption)
                        {
                            node.Basic.ParameterSwitchOption = MultiConfigWorkNode.Basic.ParameterSwitchOption;
                        }
                        #endregion

                        #region Members of "XBasic":
                        // XBasic.messages is handled one element at a time for indices 0x0 through
                        // 0x17, which is 0 through 23, so 24 entries. Each of the three nodes
                        // needs at least 24 entries there; an index past the end throws, and the
                        // catch then reports it after all Basic fields were already written.
                        // Because each element is compared on its own, editing one message changes
                        // only that index on the target.
                        if (MultiConfigWorkNode.XBasic.messages[0x0] != MultiConfigIdNode.XBasic.messages[0x0])
                        {
                            node.XBasic.messages[0x0] = MultiConfigWorkNode.XBasic.messages[0x0];
                        }

                        if (MultiConfigWorkNode.XBasic.messages[0x1] != MultiConfigIdNode.XBasic.messages[0x1])
                        {
                            node.XBasic.messages[0x1] = MultiConfigWorkNode.XBasic.messages[0x1];
                        }

                        if (MultiConfigWorkNode.XBasic.messages[0x2] != MultiConfigIdNode.XBasic.messages[0x2])
                        {
                            node.XBasic.messages[0x2] = MultiConfigWorkNode.XBasic.messages[0x2];
                        }

                        if (MultiConfigWorkNode.XBasic.messages[0x3] != MultiConfigIdNode.XBasic.messages[0x3])
                        {
                            node.XBasic.messages[0x3] = MultiConfigWorkNode.XBasic.messages[0x3];
                        }

                        if (MultiConfigWorkNode.XBasic.messages[0x4] != MultiConfigIdNode.XBasic.messages[0x4])
                        {
                            node.XBasic.messages[0x4] = MultiConfigWorkNode.XBasic.messages[0x4];
                        }

                        if (MultiConfigWorkNode.XBasic.messages[0x5] != MultiConfigIdNode.XBasic.messages[0x5])
                        {
                            node.XBasic.messages[0x5] = MultiConfigWorkNode.XBasic.messages[0x5];
                        }

                        if (MultiConfigWorkNode.XBasic.messages[0x6] != MultiConfigIdNode.XBasic.messages[0x6])
                        {
                            node.XBasic.messages[0x6] = MultiConfigWorkNode.XBasic.messages[0x6];
                        }

                        if (MultiConfigWorkNode.XBasic.messages[0x7] != MultiConfigIdNode.XBasic.messages[0x7])
                        {
                            node.XBasic.messages[0x7] = MultiConfigWorkNode.XBasic.messages[0x7];
                        }

                        // Index 0x8 is 8. The hex indices that follow run 0x9 to 0xf (9 to 15) and
                        // then 0x10 to 0x17 (16 to 23), with no gaps or repeats.
                        if (MultiConfigWorkNode.XBasic.messages[0x8] != MultiConfigIdNode.XBasic.messages[0x8])
                        {
                            node.XBasic.messages[0x8] = MultiConfigWorkNode.XBasic.messages[0x8];
                        }

                        if (MultiConfigWorkNode.XBasic.messages[0x9] != MultiConfigIdNode.XBasic.messages[0x9])
                        {
                            node.XBasic.messages[0x9] = MultiConfigWorkNode.XBasic.messages[0x9];
                        }

                        if (MultiConfigWorkNode.XBasic.messages[0xa] != MultiConfigIdNode.XBasic.messages[0xa])
                        {
                            node.XBasic.messages[0xa] = MultiConfigWorkNode.XBasic.messages[0xa];
                        }

                        if (MultiConfigWorkNode.XBasic.messages[0xb] != MultiConfigIdNode.XBasic.messages[0xb])
                        {
                            node.XBasic.messages[0xb] = MultiConfigWorkNode.XBasic.messages[0xb];
                        }

                        if (MultiConfigWorkNode.XBasic.messages[0xc] != MultiConfigIdNode.XBasic.messages[0xc])
                        {
                            node.XBasic.messages[0xc] = MultiConfigWorkNode.XBasic.messages[0xc];
                        }

                        if (MultiConfigWorkNode.XBasic.messages[0xd] != MultiConfigIdNode.XBasic.messages[0xd])
                        {
                            node.XBasic.messages[0xd] = MultiConfigWorkNode.XBasic.messages[0xd];
                        }

                        if (MultiConfigWorkNode.XBasic.messages[0xe] != MultiConfigIdNode.XBasic.messages[0xe])
                        {
                            node.XBasic.messages[0xe] = MultiConfigWorkNode.XBasic.messages[0xe];
                        }

                        if (MultiConfigWorkNode.XBasic.messages[0xf] != MultiConfigIdNode.XBasic.messages[0xf])
                        {
                            node.XBasic.messages[0xf] = MultiConfigWorkNode.XBasic.messages[0xf];
                        }

                        // The last eight message indices, 0x10 to 0x17, follow the same
                        // per-element rule as the first sixteen.
                        if (MultiConfigWorkNode.XBasic.messages[0x10] != MultiConfigIdNode.XBasic.messages[0x10])
                        {
                            node.XBasic.messages[0x10] = MultiConfigWorkNode.XBasic.messages[0x10];
                        }

                        if (MultiConfigWorkNode.XBasic.messages[0x11] != MultiConfigIdNode.XBasic.messages[0x11])
                        {
                            node.XBasic.messages[0x11] = MultiConfigWorkNode.XBasic.messages[0x11];
                        }

                        if (MultiConfigWorkNode.XBasic.messages[0x12] != MultiConfigIdNode.XBasic.messages[0x12])
                        {
                            node.XBasic.messages[0x12] = MultiConfigWorkNode.XBasic.messages[0x12];
                        }

                        if (MultiConfigWorkNode.XBasic.messages[0x13] != MultiConfigIdNode.XBasic.messages[0x13])
                        {
                            node.XBasic.messages[0x13] = MultiConfigWorkNode.XBasic.messages[0x13];
                        }

                        if (MultiConfigWorkNode.XBasic.messages[0x14] != MultiConfigIdNode.XBasic.messages[0x14])
                        {
                            node.XBasic.messages[0x14] = MultiConfigWorkNode.XBasic.messages[0x14];
                        }

                        if (MultiConfigWorkNode.XBasic.messages[0x15] != MultiConfigIdNode.XBasic.messages[0x15])
                        {
                            node.XBasic.messages[0x15] = MultiConfigWorkNode.XBasic.messages[0x15];
                        }

                        if (MultiConfigWorkNode.XBasic.messages[0x16] != MultiConfigIdNode.XBasic.messages[0x16])
                        {
                            node.XBasic.messages[0x16] = MultiConfigWorkNode.XBasic.messages[0x16];
                        }

                        if (MultiConfigWorkNode.XBasic.messages[0x17] != MultiConfigIdNode.XBasic.messages[0x17])
                        {
                            node.XBasic.messages[0x17] = MultiConfigWorkNode.XBasic.messages[0x17];
                        }
                        #endregion

                        #region Members of "TD":
                        // The TD sub-object contributes ten fields, each copied on its own
                        // difference with no firmware or group condition beyond the default case.
                        if (MultiConfigWorkNode.TD.Speed != MultiConfigIdNode.TD.Speed)
                        {
                            node.TD.Speed = MultiConfigWorkNode.TD.Speed;
                        }

                        if (MultiConfigWorkNode.TD.InvokeMode != MultiConfigIdNode.TD.InvokeMode)
                        {
                            node.TD.InvokeMode = MultiConfigWorkNode.TD.InvokeMode;
                        }

                        // InvokeMode and InvokeTime are copied independently, so an edit of just
                        // the time keeps the target's own mode.
                        if (MultiConfigWorkNode.TD.InvokeTime != MultiConfigIdNode.TD.InvokeTime)
                        {
                            node.TD.InvokeTime = MultiConfigWorkNode.TD.InvokeTime;
                        }

                        if (MultiConfigWorkNode.TD.TimeTriggeredTD != MultiConfigIdNode.TD.TimeTriggeredTD)
                        {
                            node.TD.TimeTriggeredTD = MultiConfigWorkNode.TD.TimeTriggeredTD;
                        }

                        // Cool, CoolMode, CoolTime and CoolTemp form the cooling settings. Each is
                        // a separate comparison, so any subset can be edited without touching the
                        // rest on the target.
                        if (MultiConfigWorkNode.TD.Cool != MultiConfigIdNode.TD.Cool)
                        {
                            node.TD.Cool = MultiConfigWorkNode.TD.Cool;
                        }

                        if (MultiConfigWorkNode.TD.CoolMode != MultiConfigIdNode.TD.CoolMode)
                        {
                            node.TD.CoolMode = MultiConfigWorkNode.TD.CoolMode;
                        }

                        if (MultiConfigWorkNode.TD.CoolTime != MultiConfigIdNode.TD.CoolTime)
                        {
                            node.TD.CoolTime = MultiConfigWorkNode.TD.CoolTime;
                        }

                        if (MultiConfigWorkNode.TD.CoolTemp != MultiConfigIdNode.TD.CoolTemp)
                        {
                            node.TD.CoolTemp = MultiConfigWorkNode.TD.CoolTemp;
                        }

                        // Security and ValveMode are the last TD fields. The remaining regions
                        // read from Basic and Counters again.
                        if (MultiConfigWorkNode.TD.Security != MultiConfigIdNode.TD.Security)
                        {
                            node.TD.Security = MultiConfigWorkNode.TD.Security;
                        }

                        if (MultiConfigWorkNode.TD.ValveMode != MultiConfigIdNode.TD.ValveMode)
                        {
                            node.TD.ValveMode = MultiConfigWorkNode.TD.ValveMode;
                        }
                        #endregion

                        #region Members of "GLU":
                        // The fields in this region live in Basic, not in a sub-object of their
                        // own. ListenMasterHB is copied here together with the three GluCh values,
                        // the two GluPeakLoad values, GluIntern and GluOffset.
                        if (MultiConfigWorkNode.Basic.ListenMasterHB != MultiConfigIdNode.Basic.ListenMasterHB)
                        {
                            node.Basic.ListenMasterHB = MultiConfigWorkNode.Basic.ListenMasterHB;
                        }

                        if (MultiConfigWorkNode.Basic.GluCh1 != MultiConfigIdNode.Basic.GluCh1)
                        {
                            node.Basic.GluCh1 = MultiConfigWorkNode.Basic.GluCh1;
                        }

                        if (MultiConfigWorkNode.Basic.GluCh2 != MultiConfigIdNode.Basic.GluCh2)
                        {
                            node.Basic.GluCh2 = MultiConfigWorkNode.Basic.GluCh2;
                        }

                        if (MultiConfigWorkNode.Basic.GluCh3 != MultiConfigIdNode.Basic.GluCh3)
                        {
                            node.Basic.GluCh3 = MultiConfigWorkNode.Basic.GluCh3;
                        }

                        // GluPeakLoad1 and GluPeakLoad2 are independent fields, so the target can
                        // end up with one edited and one of its own values.
                        if (MultiConfigWorkNode.Basic.GluPeakLoad1 != MultiConfigIdNode.Basic.GluPeakLoad1)
                        {
                            node.Basic.GluPeakLoad1 = MultiConfigWorkNode.Basic.GluPeakLoad1;
                        }

                        if (MultiConfigWorkNode.Basic.GluPeakLoad2 != MultiConfigIdNode.Basic.GluPeakLoad2)
                        {
                            node.Basic.GluPeakLoad2 = MultiConfigWorkNode.Basic.GluPeakLoad2;
                        }

                        if (MultiConfigWorkNode.Basic.GluIntern != MultiConfigIdNode.Basic.GluIntern)
                        {
                            node.Basic.GluIntern = MultiConfigWorkNode.Basic.GluIntern;
                        }

                        if (MultiConfigWorkNode.Basic.GluOffset != MultiConfigIdNode.Basic.GluOffset)
                        {
                            node.Basic.GluOffset = MultiConfigWorkNode.Basic.GluOffset;
                        }
                        #endregion

                        #region Members of "CLN":
                        // Two Basic fields form this region. ClnPowerOnTime, which shares the Cln
                        // prefix, is copied later in another region that has no firmware
                        // condition.
                        if (MultiConfigWorkNode.Basic.ClnSwitchOff != MultiConfigIdNode.Basic.ClnSwitchOff)
                        {
                            node.Basic.ClnSwitchOff = MultiConfigWorkNode.Basic.ClnSwitchOff;
                        }

                        if (MultiConfigWorkNode.Basic.ClnTrigger != MultiConfigIdNode.Basic.ClnTrigger)
                        {
                            node.Basic.ClnTrigger = MultiConfigWorkNode.Basic.ClnTrigger;
                        }
                        #endregion

                        #region Members of "APC":
                        // The APC values are Basic fields: the three mode settings first, then the
                        // supply unit, pay time and expiry time. Each is compared with the
                        // baseline on its own.
                        if (MultiConfigWorkNode.Basic.ApcModeMaster != MultiConfigIdNode.Basic.ApcModeMaster)
                        {
                            node.Basic.ApcModeMaster = MultiConfigWorkNode.Basic.ApcModeMaster;
                        }

                        if (MultiConfigWorkNode.Basic.ApcModeSetA != MultiConfigIdNode.Basic.ApcModeSetA)
                        {
                            node.Basic.ApcModeSetA = MultiConfigWorkNode.Basic.ApcModeSetA;
                        }

                        if (MultiConfigWorkNode.Basic.ApcModeSetB != MultiConfigIdNode.Basic.ApcModeSetB)
                        {
                            node.Basic.ApcModeSetB = MultiConfigWorkNode.Basic.ApcModeSetB;
                        }

                        if (MultiConfigWorkNode.Basic.ApcSupplyUnit != MultiConfigIdNode.Basic.ApcSupplyUnit)
                        {
                            node.Basic.ApcSupplyUnit = MultiConfigWorkNode.Basic.ApcSupplyUnit;
                        }

                        if (MultiConfigWorkNode.Basic.ApcPayTime != MultiConfigIdNode.Basic.ApcPayTime)
                        {
                            node.Basic.ApcPayTime = MultiConfigWorkNode.Basic.ApcPayTime;
                        }

                        if (MultiConfigWorkNode.Basic.ApcExpTime != MultiConfigIdNode.Basic.ApcExpTime)
                        {
                            node.Basic.ApcExpTime = MultiConfigWorkNode.Basic.ApcExpTime;
                        }
                        #endregion

                        #region Members of "Counter":
                        // Counters is a separate sub-object with a flag field and a threshold for
                        // each of two counters. The threshold member name is spelled Threshhold in
                        // that type.
                        if (MultiConfigWorkNode.Counters.Counter1Flags != MultiConfigIdNode.Counters.Counter1Flags)
                        {
                            node.Counters.Counter1Flags = MultiConfigWorkNode.Counters.Counter1Flags;
                        }

                        if (MultiConfigWorkNode.Counters.Counter1Threshhold != MultiConfigIdNode.Counters.Counter1Threshhold)
                        {
                            node.Counters.Counter1Threshhold = MultiConfigWorkNode.Counters.Counter1Threshhold;
                        }

                        if (MultiConfigWorkNode.Counters.Counter2Flags != MultiConfigIdNode.Counters.Counter2Flags)
                        {
                            node.Counters.Counter2Flags = MultiConfigWorkNode.Counters.Counter2Flags;
                        }

                        if (MultiConfigWorkNode.Counters.Counter2Threshhold != MultiConfigIdNode.Counters.Counter2Threshhold)
                        {
                            node.Counters.Counter2Threshhold = MultiConfigWorkNode.Counters.Counter2Threshhold;
                        }
                        #endregion

                        #region new with 243
                        // Uses the same firmware window as the HFPWOn flags, FirmwareIDui from 1
                        // to 452 inclusive, read from the work node. Inside it: Hf2Active1 to 3,
                        // Hf2Interval2 and 3, Hf2Runtime2 and 3, and Hf1Active1 to 3.
                        // Hf2Interval1, Hf2Runtime1, Hf1Interval and Hf1Runtime are copied later
                        // for every firmware value, so with firmware 300 all three Hf2 intervals
                        // are eligible, and with firmware 500 only the first.
                        if (MultiConfigWorkNode.Summary.FirmwareIDui > 0 && MultiConfigWorkNode.Summary.FirmwareIDui <= 452)
                        {
                            if (MultiConfigWorkNode.Basic.Hf2Active1 != MultiConfigIdNode.Basic.Hf2Active1)
                            {
                                node.Basic.Hf2Active1 = MultiConfigWorkNode.Basic.Hf2Active1;
                            }

                            if (MultiConfigWorkNode.Basic.Hf2Active2 != MultiConfigIdNode.Basic.Hf2Active2)
                            {
                                node.Basic.Hf2Active2 = MultiConfigWorkNode.Basic.Hf2Active2;
                            }

                            if (MultiConfigWorkNode.Basic.Hf2Active3 != MultiConfigIdNode.Basic.Hf2Active3)
                            {
                                node.Basic.Hf2Active3 = MultiConfigWorkNode.Basic.Hf2Active3;
                            }

                            if (MultiConfigWorkNode.Basic.Hf2Interval2 != MultiConfigIdNode.Basic.Hf2Interval2)
                            {
                                node.Basic.Hf2Interval2 = MultiConfigWorkNode.Basic.Hf2Interval2;
                            }

                            if (MultiConfigWorkNode.Basic.Hf2Interval3 != MultiConfigIdNode.Basic.Hf2Interval3)
                            {
                                node.Basic.Hf2Interval3 = MultiConfigWorkNode.Basic.Hf2Interval3;
                            }

                            if (MultiConfigWorkNode.Basic.Hf2Runtime2 != MultiConfigIdNode.Basic.Hf2Runtime2)
                            {
                                node.Basic.Hf2Runtime2 = MultiConfigWorkNode.Basic.Hf2Runtime2;
                            }

                            if (MultiConfigWorkNode.Basic.Hf2Runtime3 != MultiConfigIdNode.Basic.Hf2Runtime3)
                            {
                                node.Basic.Hf2Runtime3 = MultiConfigWorkNode.Basic.Hf2Runtime3;
                            }

                            // The three Hf1Active flags are gated by the same firmware window as
                            // the Hf2 fields above. Outside it they are never written by this
                            // method.
                            if (MultiConfigWorkNode.Basic.Hf1Active1 != MultiConfigIdNode.Basic.Hf1Active1)
                            {
                                node.Basic.Hf1Active1 = MultiConfigWorkNode.Basic.Hf1Active1;
                            }

                            if (MultiConfigWorkNode.Basic.Hf1Active2 != MultiConfigIdNode.Basic.Hf1Active2)
                            {
                                node.Basic.Hf1Active2 = MultiConfigWorkNode.Basic.Hf1Active2;
                            }

                            if (MultiConfigWorkNode.Basic.Hf1Active3 != MultiConfigIdNode.Basic.Hf1Active3)
                            {
                                node.Basic.Hf1Active3 = MultiConfigWorkNode.Basic.Hf1Active3;
                            }
                        }
                        #endregion

                        #region new with 251
                        else
                        {
                            // This else belongs to the firmware test above. It runs when
                            // FirmwareIDui is 0 or above 452, so the Hf fields and these flush
                            // masks are never both eligible in one call. Only the low five bits
                            // are compared (mask 0b0001_1111, which is 31). Example: work
                            // 0b1010_0011 and baseline 0b0100_0011 both mask to 0b0000_0011, so
                            // nothing is written even though the full values differ.
                            if ((MultiConfigWorkNode.Basic.DynFlushActors & 0b0001_1111) != (MultiConfigIdNode.Basic.DynFlushActors & 0b0001_1111))
                            {
                                // The value written is the masked work value, so any bits above
                                // bit 4 in the target's field are cleared, not kept. Example: a
                                // target holding 0b1110_0001, with work 0b0000_0110 and baseline
                                // 0b0000_0010, ends as 0b0000_0110.
                                node.Basic.DynFlushActors = MultiConfigWorkNode.Basic.DynFlushActors & 0b0001_1111;
                            }

                            // FixFlushActors follows the same rule: compare the low five bits of
                            // work and baseline and, on a difference, write the work value with
                            // bits 5 and up cleared. Example: work 0x25 masks to 0x05 and baseline
                            // 0x04 masks to 0x04, so the target becomes 0x05.
                            if ((MultiConfigWorkNode.Basic.FixFlushActors & 0b0001_1111) != (MultiConfigIdNode.Basic.FixFlushActors & 0b0001_1111))
                            {
                                node.Basic.FixFlushActors = MultiConfigWorkNode.Basic.FixFlushActors & 0b0001_1111;
                            }

                            // PonFlushActors uses the same five-bit mask as the two fields above.
                            // Because the written value is masked, applying the same edit twice
                            // gives the same target value.
                            if ((MultiConfigWorkNode.Basic.PonFlushActors & 0b0001_1111) != (MultiConfigIdNode.Basic.PonFlushActors & 0b0001_1111))
                            {
                                node.Basic.PonFlushActors = MultiConfigWorkNode.Basic.PonFlushActors & 0b0001_1111;
                            }
                        }
                        #endregion

                        #region new with 431
                        // This region has no firmware condition, so it runs for every
                        // FirmwareIDui, both inside and outside the 1 to 452 window used above.
                        // The two pHySp2 zone values are copied independently of each other.
                        if (MultiConfigWorkNode.Basic.pHySp2ZoneA != MultiConfigIdNode.Basic.pHySp2ZoneA)
                        {
                            node.Basic.pHySp2ZoneA = MultiConfigWorkNode.Basic.pHySp2ZoneA;
                        }

                        if (MultiConfigWorkNode.Basic.pHySp2ZoneB != MultiConfigIdNode.Basic.pHySp2ZoneB)
                        {
                            node.Basic.pHySp2ZoneB = MultiConfigWorkNode.Basic.pHySp2ZoneB;
                        }

                        // Hf2Interval1 and Hf2Runtime1 are copied here for any firmware. Their
                        // counterparts with index 2 and 3 only reach the target when the firmware
                        // lies in 1 to 452.
                        if (MultiConfigWorkNode.Basic.Hf2Interval1 != MultiConfigIdNode.Basic.Hf2Interval1)
                        {
                            node.Basic.Hf2Interval1 = MultiConfigWorkNode.Basic.Hf2Interval1;
                        }

                        if (MultiConfigWorkNode.Basic.Hf2Runtime1 != MultiConfigIdNode.Basic.Hf2Runtime1)
                        {
                            node.Basic.Hf2Runtime1 = MultiConfigWorkNode.Basic.Hf2Runtime1;
                        }

                        // The pHySp1 zone values mirror the pHySp2 pair above: two separate
                        // fields, each compared with the baseline on its own.
                        if (MultiConfigWorkNode.Basic.pHySp1ZoneA != MultiConfigIdNode.Basic.pHySp1ZoneA)
                        {
                            node.Basic.pHySp1ZoneA = MultiConfigWorkNode.Basic.pHySp1ZoneA;
                        }

                        if (MultiConfigWorkNode.Basic.pHySp1ZoneB != MultiConfigIdNode.Basic.pHySp1ZoneB)
                        {
                            node.Basic.pHySp1ZoneB = MultiConfigWorkNode.Basic.pHySp1ZoneB;
                        }

                        // Hf1Interval and Hf1Runtime are single values without an index and are
                        // copied for any firmware. The Hf1Active flags next to them in meaning
                        // only pass inside the firmware window.
                        if (MultiConfigWorkNode.Basic.Hf1Interval != MultiConfigIdNode.Basic.Hf1Interval)
                        {
                            node.Basic.Hf1Interval = MultiConfigWorkNode.Basic.Hf1Interval;
                        }

                        if (MultiConfigWorkNode.Basic.Hf1Runtime != MultiConfigIdNode.Basic.Hf1Runtime)
                        {
                            node.Basic.Hf1Runtime = MultiConfigWorkNode.Basic.Hf1Runtime;
                        }

                        // PowerOnFlush is a plain Basic field compared as a whole, unlike the
                        // five-bit flush actor masks in the firmware-dependent branch.
                        if (MultiConfigWorkNode.Basic.PowerOnFlush != MultiConfigIdNode.Basic.PowerOnFlush)
                        {
                            node.Basic.PowerOnFlush = MultiConfigWorkNode.Basic.PowerOnFlush;
                        }

                        // ClnPowerOnTime is copied here, apart from the two Cln fields in the CLN
                        // region, and has no firmware condition.
                        if (MultiConfigWorkNode.Basic.ClnPowerOnTime != MultiConfigIdNode.Basic.ClnPowerOnTime)
                        {
                            node.Basic.ClnPowerOnTime = MultiConfigWorkNode.Basic.ClnPowerOnTime;
                        }

                        // TriggerDelay is the last Basic field handled. After it come the sensor
                        // table and the channel parameter sets.
                        if (MultiConfigWorkNode.Basic.TriggerDelay != MultiConfigIdNode.Basic.TriggerDelay)
                        {
                            node.Basic.TriggerDelay = MultiConfigWorkNode.Basic.TriggerDelay;
                        }
                        #endregion

                        #region sensors
                        // The two loops visit sensor entries 0 to 63 exactly once each, using
                        // index x * 8 + y - 1 with x from 0 to 7 and y from 1 to 8. Example: x =
                        // 0, y = 1 gives 0; x = 2, y = 3 gives 18; x = 7, y = 8 gives 63. All
                        // three nodes therefore need at least 64 entries in Basic.sensors.
                        for (var x = 0; x < 8; x++)
                        {
                            // Because y starts at 1, the index subtracts 1 to start the table at
                            // 0. Changing either bound without adjusting the formula would skip an
                            // entry or run past the end.
                            for (var y = 1; y < 9; y++)
                            {
                                // Each entry is compared and copied on its own, so editing one
                                // sensor entry does not overwrite the other 63 on the target.
                                if (MultiConfigWorkNode.Basic.sensors[(x * 8) + y - 1] != MultiConfigIdNode.Basic.sensors[(x * 8) + y - 1])
                                {
                                    node.Basic.sensors[(x * 8) + y - 1] = MultiConfigWorkNode.Basic.sensors[(x * 8) + y - 1];
                                }
                            }
                        }
                        #endregion

                        #region Channel-Members:
                        // The three loops cover Channels.Set with bounds 3, 2 and 4, which gives
                        // 24 parameter sets visited once each in i, j, k order. Each of the three
                        // nodes needs a Set with at least those dimensions, or indexing throws and
                        // the catch stops the copy part way.
                        for (var i = 0; i < 3; i++)
                        {
                            for (var j = 0; j < 2; j++)
                            {
                                for (var k = 0; k < 4; k++)
                                {
                                    // paramWork is the edited set, paramId the baseline set and
                                    // paramRef the set in the target node. All writes below go
                                    // through paramRef, and the other two are only read.
                                    var paramWork = MultiConfigWorkNode.Channels.Set[i, j, k];
                                    var paramId = MultiConfigIdNode.Channels.Set[i, j, k];
                                    var paramRef = node.Channels.Set[i, j, k];

                                    // A set is skipped entirely unless it is Active in both the
                                    // work node and the target. The baseline's Active flag is not
                                    // consulted, and Active itself is never copied, so this method
                                    // cannot switch a set on or off. Example: work active and
                                    // target inactive means no field of that set is written, even
                                    // if its values were edited.
                                    if (paramWork.Active == true && paramRef.Active == true)
                                    {
                                        #region Members of "Params":
                                        // Inside an active set the same rule applies: compare the
                                        // work value with the baseline and copy on a difference. A
                                        // set that is active in both but unedited is therefore
                                        // left exactly as the target had it.
                                        if (paramWork.TouchPanelRuntime != paramId.TouchPanelRuntime)
                                        {
                                            paramRef.TouchPanelRuntime = paramWork.TouchPanelRuntime;
                                        }

                                        if (paramWork.TouchPanelSensorReach != paramId.TouchPanelSensorReach)
                                        {
                                            paramRef.TouchPanelSensorReach = paramWork.TouchPanelSensorReach;
                                        }

                                        if (paramWork.FixedRuntime != paramId.FixedRuntime)
                                        {
                                            paramRef.FixedRuntime = paramWork.FixedRuntime;
                                        }

                                        // FixedRuntime and Runtime are separate members and are
                                        // compared independently. Editing one does not touch the
                                        // other on the target.
                                        if (paramWork.Runtime != paramId.Runtime)
                                        {
                                            paramRef.Runtime = paramWork.Runtime;
                                        }

                                        if (paramWork.StartDelay != paramId.StartDelay)
                                        {
                                            paramRef.StartDelay = paramWork.StartDelay;
                                        }

                                        if (paramWork.StopDelay != paramId.StopDelay)
                                        {
                                            paramRef.StopDelay = paramWork.StopDelay;
                                        }

                                        // Both sensor inhibit times are copied separately. The
                                        // Inhibit1 and Inhibit2 members further down are also
                                        // independent of these times.
                                        if (paramWork.SensorInhibitTime1 != paramId.SensorInhibitTime1)
                                        {
                                            paramRef.SensorInhibitTime1 = paramWork.SensorInhibitTime1;
                                        }

                                        if (paramWork.SensorInhibitTime2 != paramId.SensorInhibitTime2)
                                        {
                                            paramRef.SensorInhibitTime2 = paramWork.SensorInhibitTime2;
                                        }

                                        // Sicherheitsabschaltung and SecurityStop are two distinct
                                        // members here, each with its own comparison and
                                        // assignment.
                                        if (paramWork.Sicherheitsabschaltung != paramId.Sicherheitsabschaltung)
                                        {
                                            paramRef.Sicherheitsabschaltung = paramWork.Sicherheitsabschaltung;
                                        }

                                        if (paramWork.MaximumReflectionTime != paramId.MaximumReflectionTime)
                                        {
                                            paramRef.MaximumReflectionTime = paramWork.MaximumReflectionTime;
                                        }

                                        // ExposureTime and ExposureTimeValue are separate members
                                        // and are copied independently.
                                        if (paramWork.ExposureTime != paramId.ExposureTime)
                                        {
                                            paramRef.ExposureTime = paramWork.ExposureTime;
                                        }

                                        if (paramWork.ExposureTimeValue != paramId.ExposureTimeValue)
                                        {
                                            paramRef.ExposureTimeValue = paramWork.ExposureTimeValue;
                                        }

                                        if (paramWork.SecurityStop != paramId.SecurityStop)
                                        {
                                            paramRef.SecurityStop = paramWork.SecurityStop;
                                        }

                                        if (paramWork.MaximumReflection != paramId.MaximumReflection)
                                        {
                                            paramRef.MaximumReflection = paramWork.MaximumReflection;
                                        }

                                        // Trigger is a single member. TriggerAnd and the
                                        // TriggerActive entries are handled later in their own
                                        // comparisons.
                                        if (paramWork.Trigger != paramId.Trigger)
                                        {
                                            paramRef.Trigger = paramWork.Trigger;
                                        }

                                        if (paramWork.Inhibit1 != paramId.Inhibit1)
                                        {
                                            paramRef.Inhibit1 = paramWork.Inhibit1;
                                        }

                                        if (paramWork.Inhibit2 != paramId.Inhibit2)
                                        {
                                            paramRef.Inhibit2 = paramWork.Inhibit2;
                                        }

                                        // The four edge flags, start and stop on positive and
                                        // negative sensor edges, are independent booleans or
                                        // values. Any combination of them may change in one call.
                                        if (paramWork.StartOnPositiveSensorEdge != paramId.StartOnPositiveSensorEdge)
                                        {
                                            paramRef.StartOnPositiveSensorEdge = paramWork.StartOnPositiveSensorEdge;
                                        }

                                        if (paramWork.StartOnNegativeSensorEdge != paramId.StartOnNegativeSensorEdge)
                                        {
                                            paramRef.StartOnNegativeSensorEdge = paramWork.StartOnNegativeSensorEdge;
                                        }

                                        if (paramWork.StopOnPositiveSensorEdge != paramId.StopOnPositiveSensorEdge)
                                        {
                                            paramRef.StopOnPositiveSensorEdge = paramWork.StopOnPositiveSensorEdge;
                                        }

                                        if (paramWork.StopOnNegativeSensorEdge != paramId.StopOnNegativeSensorEdge)
                                        {
                                            paramRef.StopOnNegativeSensorEdge = paramWork.StopOnNegativeSensorEdge;
                                        }

                                        // IssueWarningNumber is the last plain member of the set
                                        // before the per-actor values.
                                        if (paramWork.IssueWarningNumber != paramId.IssueWarningNumber)
                                        {
                                            paramRef.IssueWarningNumber = paramWork.IssueWarningNumber;
                                        }
                                        #endregion

                                        #region Members of "Actor":
                                        // Actors[0] and Actors[1] each have six members compared:
                                        // Mode, PWM, TriggerPulseTime, Left, StartPulseTime and
                                        // StopPulseTime. Every set's Actors needs at least three
                                        // entries in all three nodes, because index 2 is read
                                        // below.
                                        if (paramWork.Actors[0].Mode != paramId.Actors[0].Mode)
                                        {
                                            paramRef.Actors[0].Mode = paramWork.Actors[0].Mode;
                                        }

                                        if (paramWork.Actors[0].PWM != paramId.Actors[0].PWM)
                                        {
                                            paramRef.Actors[0].PWM = paramWork.Actors[0].PWM;
                                        }

                                        if (paramWork.Actors[0].TriggerPulseTime != paramId.Actors[0].TriggerPulseTime)
                                        {
                                            paramRef.Actors[0].TriggerPulseTime = paramWork.Actors[0].TriggerPulseTime;
                                        }

                                        if (paramWork.Actors[0].Left != paramId.Actors[0].Left)
                                        {
                                            paramRef.Actors[0].Left = paramWork.Actors[0].Left;
                                        }

                                        if (paramWork.Actors[0].StartPulseTime != paramId.Actors[0].StartPulseTime)
                                        {
                                            paramRef.Actors[0].StartPulseTime = paramWork.Actors[0].StartPulseTime;
                                        }

                                        if (paramWork.Actors[0].StopPulseTime != paramId.Actors[0].StopPulseTime)
                                        {
                                            paramRef.Actors[0].StopPulseTime = paramWork.Actors[0].StopPulseTime;
                                        }

                                        // The second actor repeats the six comparisons of the
                                        // first. Actor members are only written inside sets that
                                        // passed the Active check above.
                                        if (paramWork.Actors[1].Mode != paramId.Actors[1].Mode)
                                        {
                                            paramRef.Actors[1].Mode = paramWork.Actors[1].Mode;
                                        }

                                        if (paramWork.Actors[1].PWM != paramId.Actors[1].PWM)
                                        {
                                            paramRef.Actors[1].PWM = paramWork.Actors[1].PWM;
                                        }

                                        if (paramWork.Actors[1].TriggerPulseTime != paramId.Actors[1].TriggerPulseTime)
                                        {
                                            paramRef.Actors[1].TriggerPulseTime = paramWork.Actors[1].TriggerPulseTime;
                                        }

                                        if (paramWork.Actors[1].Left != paramId.Actors[1].Left)
                                        {
                                            paramRef.Actors[1].Left = paramWork.Actors[1].Left;
                                        }

                                        if (paramWork.Actors[1].StartPulseTime != paramId.Actors[1].StartPulseTime)
                                        {
                                            paramRef.Actors[1].StartPulseTime = paramWork.Actors[1].StartPulseTime;
                                        }

                                        if (paramWork.Actors[1].StopPulseTime != paramId.Actors[1].StopPulseTime)
                                        {
                                            paramRef.Actors[1].StopPulseTime = paramWork.Actors[1].StopPulseTime;
                                        }

                                        // For Actors[2], only Mode, PWM and TriggerPulseTime are
                                        // compared here. Its Left, StartPulseTime and
                                        // StopPulseTime on the target keep whatever values the
                                        // target already had.
                                        if (paramWork.Actors[2].Mode != paramId.Actors[2].Mode)
                                        {
                                            paramRef.Actors[2].Mode = paramWork.Actors[2].Mode;
                                        }

                                        if (paramWork.Actors[2].PWM != paramId.Actors[2].PWM)
                                        {
                                            paramRef.Actors[2].PWM = paramWork.Actors[2].PWM;
                                        }

                                        if (paramWork.Actors[2].TriggerPulseTime != paramId.Actors[2].TriggerPulseTime)
                                        {
                                            paramRef.Actors[2].TriggerPulseTime = paramWork.Actors[2].TriggerPulseTime;
                                        }
                                        #endregion

                                        #region Members of "TempSensor2Mode":
                                        // The temperature sensor settings of the set are
                                        // TempSensor1Mode, TempSensor2Mode, TempSensor1And,
                                        // TempSensor2And and TempSensor1Protection. Each is
                                        // compared separately.
                                        if (paramWork.TempSensor2Mode != paramId.TempSensor2Mode)
                                        {
                                            paramRef.TempSensor2Mode = paramWork.TempSensor2Mode;
                                        }

                                        if (paramWork.TempSensor1Mode != paramId.TempSensor1Mode)
                                        {
                                            paramRef.TempSensor1Mode = paramWork.TempSensor1Mode;
                                        }

                                        if (paramWork.TempSensor1And != paramId.TempSensor1And)
                                        {
                                            paramRef.TempSensor1And = paramWork.TempSensor1And;
                                        }

                                        if (paramWork.TempSensor1Protection != paramId.TempSensor1Protection)
                                        {
                                            paramRef.TempSensor1Protection = paramWork.TempSensor1Protection;
                                        }

                                        if (paramWork.TempSensor2And != paramId.TempSensor2And)
                                        {
                                            paramRef.TempSensor2And = paramWork.TempSensor2And;
                                        }

                                        // Only the low four bits of DigSensorAnd are compared
                                        // (mask 0b1111, which is 15). Example: work 0b0011_0101
                                        // and baseline 0b0000_0101 both mask to 5, so nothing is
                                        // written. Work 0b0000_1001 against baseline 0b0000_0001
                                        // writes 9.
                                        if ((paramWork.DigSensorAnd & 0b1111) != (paramId.DigSensorAnd & 0b1111))
                                        {
                                            // The value written is masked, so bits above bit 3 in
                                            // the target's DigSensorAnd are cleared on every
                                            // write. Like the flush masks, repeating the same edit
                                            // gives the same result.
                                            paramRef.DigSensorAnd = paramWork.DigSensorAnd & 0b1111;
                                        }

                                        // SensorActive and SensorState are handled for indices 0
                                        // to 2, and SensorNormal for 0 to 3, with index 0 of
                                        // SensorNormal copied further down. The arrays in all
                                        // three nodes need at least those lengths.
                                        if (paramWork.SensorActive[0] != paramId.SensorActive[0])
                                        {
                                            paramRef.SensorActive[0] = paramWork.SensorActive[0];
                                        }

                                        if (paramWork.SensorState[0] != paramId.SensorState[0])
                                        {
                                            paramRef.SensorState[0] = paramWork.SensorState[0];
                                        }

                                        if (paramWork.SensorNormal[1] != paramId.SensorNormal[1])
                                        {
                                            paramRef.SensorNormal[1] = paramWork.SensorNormal[1];
                                        }

                                        if (paramWork.SensorActive[1] != paramId.SensorActive[1])
                                        {
                                            paramRef.SensorActive[1] = paramWork.SensorActive[1];
                                        }

                                        if (paramWork.SensorState[1] != paramId.SensorState[1])
                                        {
                                            paramRef.SensorState[1] = paramWork.SensorState[1];
                                        }

                                        if (paramWork.SensorNormal[2] != paramId.SensorNormal[2])
                                        {
                                            paramRef.SensorNormal[2] = paramWork.SensorNormal[2];
                                        }

                                        if (paramWork.SensorActive[2] != paramId.SensorActive[2])
                                        {
                                            paramRef.SensorActive[2] = paramWork.SensorActive[2];
                                        }

                                        if (paramWork.SensorState[2] != paramId.SensorState[2])
                                        {
                                            paramRef.SensorState[2] = paramWork.SensorState[2];
                                        }

                                        if (paramWork.SensorNormal[3] != paramId.SensorNormal[3])
                                        {
                                            paramRef.SensorNormal[3] = paramWork.SensorNormal[3];
                                        }

                                        // TriggerAnd is copied together with TriggerActive entries
                                        // 0 to 3. Each entry is compared on its own, so editing
                                        // one trigger input leaves the others on the target
                                        // unchanged.
                                        if (paramWork.TriggerAnd != paramId.TriggerAnd)
                                        {
                                            paramRef.TriggerAnd = paramWork.TriggerAnd;
                                        }

                                        if (paramWork.TriggerActive[0] != paramId.TriggerActive[0])
                                        {
                                            paramRef.TriggerActive[0] = paramWork.TriggerActive[0];
                                        }

                                        if (paramWork.TriggerActive[1] != paramId.TriggerActive[1])
                                        {
                                            paramRef.TriggerActive[1] = paramWork.TriggerActive[1];
                                        }

                                        if (paramWork.TriggerActive[2] != paramId.TriggerActive[2])
                                        {
                                            paramRef.TriggerActive[2] = paramWork.TriggerActive[2];
                                        }

                                        if (paramWork.TriggerActive[3] != paramId.TriggerActive[3])
                                        {
                                            paramRef.TriggerActive[3] = paramWork.TriggerActive[3];
                                        }

                                        // SensorNormal[0] is handled here, after indices 1 to 3.
                                        // The end result does not depend on this position, because
                                        // each index is compared and written on its own.
                                        if (paramWork.SensorNormal[0] != paramId.SensorNormal[0])
                                        {
                                            paramRef.SensorNormal[0] = paramWork.SensorNormal[0];
                                        }

                                        // StartOnSensorState is a single member, separate from the
                                        // four edge flags earlier in the set.
                                        if (paramWork.StartOnSensorState != paramId.StartOnSensorState)
                                        {
                                            paramRef.StartOnSensorState = paramWork.StartOnSensorState;
                                        }

                                        // SensorBusActive is handled for all eight indices, 0 to
                                        // 7, each compared on its own. The array in every set of
                                        // all three nodes needs at least eight entries.
                                        if (paramWork.SensorBusActive[0] != paramId.SensorBusActive[0])
                                        {
                                            paramRef.SensorBusActive[0] = paramWork.SensorBusActive[0];
                                        }

                                        if (paramWork.SensorBusActive[1] != paramId.SensorBusActive[1])
                                        {
                                            paramRef.SensorBusActive[1] = paramWork.SensorBusActive[1];
                                        }

                                        if (paramWork.SensorBusActive[2] != paramId.SensorBusActive[2])
                                        {
                                            paramRef.SensorBusActive[2] = paramWork.SensorBusActive[2];
                                        }

                                        if (paramWork.SensorBusActive[3] != paramId.SensorBusActive[3])
                                        {
                                            paramRef.SensorBusActive[3] = paramWork.SensorBusActive[3];
                                        }

                                        if (paramWork.SensorBusActive[4] != paramId.SensorBusActive[4])
                                        {
                                            paramRef.SensorBusActive[4] = paramWork.SensorBusActive[4];
                                        }

                                        if (paramWork.SensorBusActive[5] != paramId.SensorBusActive[5])
                                        {
                                            paramRef.SensorBusActive[5] = paramWork.SensorBusActive[5];
                                        }

                                        if (paramWork.SensorBusActive[6] != paramId.SensorBusActive[6])
                                        {
                                            paramRef.SensorBusActive[6] = paramWork.SensorBusActive[6];
                                        }

                                        if (paramWork.SensorBusActive[7] != paramId.SensorBusActive[7])
                                        {
                                            paramRef.SensorBusActive[7] = paramWork.SensorBusActive[7];
                                        }

                                        // Only SensorBus1And and SensorBus8And are compared here.
                                        if (paramWork.SensorBus1And != paramId.SensorBus1And)
                                        {
                                            paramRef.SensorBus1And = paramWork.SensorBus1And;
                                        }

                                        if (paramWork.SensorBus8And != paramId.SensorBus8And)
                                        {
                                            paramRef.SensorBus8And = paramWork.SensorBus8And;
                                        }

                                        // SensorBusSetting is copied per index for 0 to 7,
                                        // matching the eight SensorBusActive entries. An edit to
                                        // one bus setting changes only that index on the target.
                                        if (paramWork.SensorBusSetting[0] != paramId.SensorBusSetting[0])
                                        {
                                            paramRef.SensorBusSetting[0] = paramWork.SensorBusSetting[0];
                                        }

                                        if (paramWork.SensorBusSetting[1] != paramId.SensorBusSetting[1])
                                        {
                                            paramRef.SensorBusSetting[1] = paramWork.SensorBusSetting[1];
                                        }

                                        if (paramWork.SensorBusSetting[2] != paramId.SensorBusSetting[2])
                                        {
                                            paramRef.SensorBusSetting[2] = paramWork.SensorBusSetting[2];
                                        }

                                        if (paramWork.SensorBusSetting[3] != paramId.SensorBusSetting[3])
                                        {
                                            paramRef.SensorBusSetting[3] = paramWork.SensorBusSetting[3];
                                        }

                                        if (paramWork.SensorBusSetting[4] != paramId.SensorBusSetting[4])
                                        {
                                            paramRef.SensorBusSetting[4] = paramWork.SensorBusSetting[4];
                                        }

                                        if (paramWork.SensorBusSetting[5] != paramId.SensorBusSetting[5])
                                        {
                                            paramRef.SensorBusSetting[5] = paramWork.SensorBusSetting[5];
                                        }

                                        if (paramWork.SensorBusSetting[6] != paramId.SensorBusSetting[6])
                                        {
                                            paramRef.SensorBusSetting[6] = paramWork.SensorBusSetting[6];
                                        }

                                        if (paramWork.SensorBusSetting[7] != paramId.SensorBusSetting[7])
                                        {
                                            paramRef.SensorBusSetting[7] = paramWork.SensorBusSetting[7];
                                        }
                                        #endregion
                                    }
                                }
                            }
                        }
                        #endregion
                        // Leaves the default case after the last parameter set is done. Control
                        // then reaches the lowering of LockChanged, the same point that groups 12
                        // to 14 reach directly.
                        break;
                }
                // Reached only after every eligible field was compared. An exception anywhere
                // above skips this line and lowers the flag in the catch instead.
                LockChanged = false;
            }
            catch (Exception ex1)
            {
                // Prints only the exception message and does not rethrow, so the caller gets no
                // signal that the copy stopped part way. Fields assigned before the exception stay
                // on the target, and the rest keep their earlier values.
                Console.WriteLine("SetGroupValue-Error> " + ex1.Message);
                // Lowering the flag here too means a failed copy does not leave LockChanged raised
                // for later work.
                LockChanged = false;
            }
        }
        #endregion
    }
}
