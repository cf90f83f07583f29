using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

namespace A3000
{
    /// <summary>
    /// Base of the transports (EccHandler, CanHandler, DemoHandler). Builds the node command telegrams from
    /// Command and hands them to Transmit; Receive/ReceiveEcc dispatch what the transport hears into Node/Hub.
    /// Node telegram (Transmit; payload for one node serial): [Command, args..] zero-padded to 8 bytes; each is acked.
    ///   SetDayMode/SetNightMode [6/5] (zone A/B), SetMode [0x29, mode], TestChannel/TestActor/TestTrigger [cmd, index, on],
    ///   ResetStatCounter [0x10, index], ClearStatistic [0x11], SetMediaCounter [0x3F, value*10 32 bit BE], StartHygFlush [0x3A],
    ///   Reset [0xFE] (1 byte, no ack). From Node.Transfer: request [ReadEprom/ReadFlash/WriteEprom, adrHi, adrLo, lenHi,
    ///   lenLo, 0, TransferIdHi, TransferIdLo], write packet [0x69, 7 data bytes], write end [0x6A, 0,0,0,0,0, IdHi, IdLo].
    ///   Flash (FlashLoad 0xFF / SendSensorBus 0x32, ack carries the sub command): start [cmd, 1, mode, loader version] or
    ///   [0x32, 1, sensor serial 24 bit BE, reset], data [cmd, 2, adr 24 bit BE, 1..3 data bytes] (5+n bytes), end [cmd, 3, reset].
    /// Node frame (Receive), first byte = CanMsg / TdMsg:
    ///   Heartbeat      [0x00, 0, 0, loader(0=application), mode&lt;&lt;4|group, b5, flags, b7]  (Node.LiveHeartBeat)
    ///   Ack            [0xF0, acknowledged command (, flash sub command, loader version on flash start)]
    ///   TransferData   [0x69, TransferIdHi, TransferIdLo, packet no, 4 data bytes]
    ///   TransferEnd    [0x6A, TransferIdHi, TransferIdLo]   (end of read data / confirms the write end telegram)
    ///   TransferFailed [0x6B, TransferIdHi, TransferIdLo]   (busy while preparing, else error)
    ///   LiveSensorInfo [0x36, info], Sensor1On..Sensor3Off [74..79], LiveActorGlobalBlock/LocalBlock [0x37/56, actor mask],
    ///   Aktor11On..Aktor22Off [80..87], LiveRuntimeReduction [57, value], LiveAquapayInfo [112, cabin, flags],
    ///   Warning [241, number], Message [242, number, state], NewSensorNode [0x30], StopTD [0xA5], TdMsg codes [code]
    /// ECC telegram (TransmitEcc/ReceiveEcc): 4 byte header [kind, 0, 0, 0], data from index 4.
    ///   kind EccState: request (CheckState) and reply (Hub.LiveState, 14 bytes); kind EccEvent: Hub.LiveEvent.
    /// </summary>
    public abstract class CommHandler
    {
        public enum FlashMode
        {
            Application = 0,
            Boot = 1
        }

        public const byte EccState = 0x01;
        public const byte EccEvent = 0x02;
        // sub commands of Command.FlashLoad / Command.SendSensorBus
        public const byte FlashStart = 1, FlashData = 2, FlashEnd = 3;
        // wait for an ack (ms)
        public static int AckTimeout = 2000;

        public virtual void Start() { }
        public virtual void Stop() { }

        protected abstract void Transmit(Hub ecc, string serial, byte[] telegram);
        protected abstract void TransmitEcc(Hub ecc, byte[] telegram);

        #region send

        protected static byte[] Telegram(Command cmd, params byte[] args)
        {
            byte[] t = new byte[8];
            t[0] = (byte)cmd;
            Array.Copy(args, 0, t, 1, Math.Min(7, args.Length));
            return t;
        }

        private void Out(Hub ecc, string serial, byte[] telegram)
        {
            if (Network.GetDebugLevel() > 0)
                Network.Host.Trace("> " + serial + " " + Tools.HexDump(telegram, true), System.Drawing.Color.Blue);
            Transmit(ecc, serial, telegram);
        }

        public void Send(string serial, byte[] telegram)
        {
            Node node = Network.GetNode(serial);
            if (node != null && node.ECC != null)
                Out(node.ECC, serial, telegram);
        }

        /// <summary>
        /// target: ECC address or node serial; group 0 = all groups; all: every node of the group behind that ECC,
        /// else only the target node (when it is in the group).
        /// </summary>
        public void SendGroup(string target, int group, bool all, byte[] telegram)
        {
            Node node = null;
            Hub ecc = Network.GetECC(target);
            if (ecc == null)
            {
                node = Network.GetNode(target);
                ecc = node == null ? null : node.ECC;
            }
            if (ecc == null)
                return;
            List<Node> nodes;
            lock (Network.Nodes)
                nodes = new List<Node>(Network.Nodes.Values);
            foreach (Node n in nodes)
                if (n.ECC == ecc && (group == 0 || n.Group == group) && (all || n == node))
                    Out(ecc, n.Serial, telegram);
        }

        // sends and waits (bounded) for the node's ack
        private bool Request(Node node, byte[] telegram, bool flash)
        {
            if (node == null || node.ECC == null)
                return false;
            if (flash)
                node.WaitForFlashAck = telegram[1];
            else
                node.WaitForAck = telegram[0];
            Out(node.ECC, node.Serial, telegram);
            DateTime timeOut = DateTime.Now.AddMilliseconds(AckTimeout);
            while (flash ? node.WaitForFlashAck == telegram[1] : node.WaitForAck == telegram[0])
            {
                if (timeOut < DateTime.Now)
                {
                    if (flash) node.WaitForFlashAck = 0xFF; else node.WaitForAck = 0;
                    return false;
                }
                Thread.Sleep(1);
            }
            return true;
        }

        public bool SendAndWait(Node node, Command cmd)
        {
            return Request(node, Telegram(cmd), false);
        }
        // 0 = zone A (day), 1 = zone B (night)
        public bool SetZone(Node node, int zone)
        {
            return Request(node, Telegram(zone == 1 ? Command.SetNightMode : Command.SetDayMode), false);
        }
        public bool SetOperationMode(Node node, Node.OperationMode mode)
        {
            return Request(node, Telegram(Command.SetMode, (byte)mode), false);
        }
        public bool TestChannel(Node node, int channel, bool start)
        {
            return Request(node, Telegram(Command.TestChannel, (byte)channel, (byte)(start ? 1 : 0)), false);
        }
        public bool TestActor(Node node, int actor, bool start)
        {
            return Request(node, Telegram(Command.TestActor, (byte)actor, (byte)(start ? 1 : 0)), false);
        }
        public bool TestTrigger(Node node, int trigger, bool set)
        {
            return Request(node, Telegram(Command.TestTrigger, (byte)trigger, (byte)(set ? 1 : 0)), false);
        }
        public bool ResetStatisticCounter(Node node, int index)
        {
            return Request(node, Telegram(Command.ResetStatCounter, (byte)index), false);
        }
        public bool ClearStatistic(Node node)
        {
            return Request(node, Telegram(Command.ClearStatistic), false);
        }
        // the module counts in tenths (the MediaCounter read divides by 10), big-endian as read
        public bool SetMediaCounter(Node node, uint value)
        {
            uint raw = value * 10;
            return Request(node, Telegram(Command.SetMediaCounter, (byte)(raw >> 24), (byte)(raw >> 16), (byte)(raw >> 8), (byte)raw), false);
        }

        public bool StartFlashLoader(Node node, FlashMode mode, byte loaderVersion)
        {
            return Request(node, Telegram(Command.FlashLoad, FlashStart, (byte)mode, loaderVersion), true);
        }
        public bool EndFlashLoader(Node node, bool reset)
        {
            return Request(node, Telegram(Command.FlashLoad, FlashEnd, (byte)(reset ? 1 : 0)), true);
        }
        public bool WriteFlashData(Node node, int adr, byte[] data)
        {
            return WriteFlash(node, Command.FlashLoad, adr, data);
        }
        public bool StartSensorBusFlashLoader(Node node, uint sensorSnr, bool reset)
        {
            return Request(node, Telegram(Command.SendSensorBus, FlashStart, (byte)(sensorSnr >> 16), (byte)(sensorSnr >> 8), (byte)sensorSnr, (byte)(reset ? 1 : 0)), true);
        }
        public bool EndSensorBusFlashLoader(Node node)
        {
            return Request(node, Telegram(Command.SendSensorBus, FlashEnd), true);
        }
        public bool WriteSensorBusFlashData(Node node, int adr, byte[] data)
        {
            return WriteFlash(node, Command.SendSensorBus, adr, data);
        }
        private bool WriteFlash(Node node, Command cmd, int adr, byte[] data)
        {
            for (int i = 0; i < data.Length; i += 3)
            {
                int n = Math.Min(3, data.Length - i), a = adr + i;
                byte[] t = new byte[5 + n];
                t[0] = (byte)cmd; t[1] = FlashData;
                t[2] = (byte)(a >> 16); t[3] = (byte)(a >> 8); t[4] = (byte)a;
                Array.Copy(data, i, t, 5, n);
                if (!Request(node, t, true))
                    return false;
            }
            return true;
        }

        // asks the ECC for its state; the reply goes to Hub.LiveState
        public void CheckState(Hub ecc)
        {
            TransmitEcc(ecc, new byte[] { EccState, 0, 0, 0 });
        }
        #endregion

        #region receive

        private static void HubAlive(Hub ecc)
        {
            ecc.CheckCounter = 0;
            if (!ecc.Alive)
            {
                ecc.Alive = true;
                Network.Host.IsleConfigurationChanged(ecc, null);
                ecc.Invalidate();
            }
        }

        // Live-Meldungen zeichnen Controls neu: im UI-Thread des Hosts ausfuehren, ohne zu blockieren (dort kann
        // gerade ein Befehl auf sein Ack warten). Ack und Transferdaten setzen nur Flags und gehen sofort durch.
        private static bool ToUiThread(Delegate d, params object[] args)
        {
            if (Network.Host is Control c && c.IsHandleCreated && c.InvokeRequired)
            {
                try { c.BeginInvoke(d, args); }
                catch (InvalidOperationException) { }
                return true;
            }
            return false;
        }

        public void ReceiveEcc(Hub ecc, byte[] telegram)
        {
            if (ecc == null || telegram == null || telegram.Length < 4)
                return;
            if (ToUiThread(new Action<Hub, byte[]>(ReceiveEcc), ecc, telegram))
                return;
            HubAlive(ecc);
            if (telegram[0] == EccState)
                ecc.LiveState(telegram);
            else if (telegram[0] == EccEvent && telegram.Length >= 6)
                ecc.LiveEvent(telegram);
        }

        public void Receive(Hub ecc, string serial, byte[] frame)
        {
            if (frame == null || frame.Length == 0)
                return;
            if (Network.GetDebugLevel() > 0)
                Network.Host.Trace("< " + serial + " " + Tools.HexDump(frame, true), System.Drawing.Color.Green);
            Node node = Network.GetNode(serial);
            if (node != null && TransferFrame(node, frame))
                return;
            if (!ToUiThread(new Action<Hub, string, byte[]>(LiveFrame), ecc, serial, frame))
                LiveFrame(ecc, serial, frame);
        }

        private static bool TransferFrame(Node node, byte[] frame)
        {
            switch ((CanMsg)frame[0])
            {
                case CanMsg.Ack: Acknowledged(node, frame); break;
                case CanMsg.TransferData:
                    if (frame.Length < 8 || !SameTransfer(node, frame))
                        break;
                    if ((node.TransferSt & Node.TransferStatus.Preparing) != 0)
                        Prepared(node);
                    if ((node.TransferSt & Node.TransferStatus.AcceptTransferData) == Node.TransferStatus.AcceptTransferData)
                    {
                        node.TransferBuffer.AddRange(new byte[] { frame[4], frame[5], frame[6], frame[7] });
                        node.TransferProgress += 4;
                        node.TransferedDataCount += 4;
                    }
                    break;
                case CanMsg.TransferEnd:
                    if (SameTransfer(node, frame))
                        node.TransferSt |= Node.TransferStatus.TransferEnd;
                    break;
                case CanMsg.TransferFailed:
                    if (!SameTransfer(node, frame))
                        break;
                    if ((node.TransferSt & Node.TransferStatus.Preparing) != 0)
                        node.TransferSt |= Node.TransferStatus.Busy;
                    else       // beendet die Warteschleifen sofort
                        node.TransferSt = (node.TransferSt | Node.TransferStatus.Error | Node.TransferStatus.Cancel | Node.TransferStatus.TransferEnd) & ~Node.TransferStatus.WaitForAck;
                    break;
                default:
                    return false;
            }
            return true;
        }

        private void LiveFrame(Hub ecc, string serial, byte[] frame)
        {
            if (ecc != null)
                HubAlive(ecc);
            Node node = Network.GetNode(serial);
            if ((CanMsg)frame[0] == CanMsg.Heartbeat)
            {
                if (frame.Length < 8)
                    return;
                bool isNew = node == null;
                if (ecc != null && (isNew || node.ECC != ecc))
                    node = Network.AddNode(serial, serial, frame[3] == 0 ? frame[4] & 0x0F : 0xFF, null, ecc);
                if (node != null && (node.LiveHeartBeat(frame) || isNew))
                    Network.Host.NodeConfigurationChanged(node, isNew);
                return;
            }
            if (node == null)
                return;
            byte b1 = frame.Length > 1 ? frame[1] : (byte)0;
            switch ((CanMsg)frame[0])
            {
                case CanMsg.LiveSensorInfo:
                    if (b1 > 0 && b1 < 23)
                        node.LiveSensorInfo(b1);
                    break;
                case CanMsg.Sensor1On: node.LiveSensorInfo(1); break;
                case CanMsg.Sensor1Off: node.LiveSensorInfo(2); break;
                case CanMsg.Sensor2On: node.LiveSensorInfo(3); break;
                case CanMsg.Sensor2Off: node.LiveSensorInfo(4); break;
                case CanMsg.Sensor3On: node.LiveSensorInfo(5); break;
                case CanMsg.Sensor3Off: node.LiveSensorInfo(6); break;
                case CanMsg.LiveActorGlobalBlock: node.LiveActorInfo(Node.ActorState.GlobalBlocked, b1); break;
                case CanMsg.LiveActorLocalBlock: node.LiveActorInfo(Node.ActorState.InternalBlocked, b1); break;
                case CanMsg.Aktor11On: case CanMsg.Aktor12On: case CanMsg.Aktor21On: case CanMsg.Aktor22On:
                case CanMsg.Aktor11Off: case CanMsg.Aktor12Off: case CanMsg.Aktor21Off: case CanMsg.Aktor22Off:
                    // LiveActorInfo takes the mask of all actors that are on
                    int mask = (node.Live.Actor11 == Node.ActorState.On ? 1 : 0) | (node.Live.Actor12 == Node.ActorState.On ? 2 : 0)
                        | (node.Live.Actor21 == Node.ActorState.On ? 4 : 0) | (node.Live.Actor22 == Node.ActorState.On ? 8 : 0)
                        | (node.Live.Actor3 == Node.ActorState.On ? 16 : 0);
                    int bit = 1 << ((frame[0] - (byte)CanMsg.Aktor11On) & 3);
                    mask = frame[0] < (byte)CanMsg.Aktor11Off ? mask | bit : mask & ~bit;
                    node.LiveActorInfo(Node.ActorState.On, (byte)mask);
                    break;
                case CanMsg.LiveRuntimeReduction:
                    node.Live.RuntimeReduction = b1;
                    node.Invalidate();
                    break;
                case CanMsg.LiveAquapayInfo:
                    if (frame.Length >= 3)
                        node.LiveAquapayInfo(frame);
                    break;
                case CanMsg.Warning: node.LiveWarning(b1); break;
                case CanMsg.Message: node.LiveMessage(b1, frame.Length > 2 && frame[2] != 0); break;
                case CanMsg.NewSensorNode:
                    if (!node.Working)
                        node.TransferData(Node.TransferParts.Sensors);
                    break;
                case CanMsg.StopTD:
                    foreach (Hub folder in node.Folder)
                        if (folder.TD.PcDriven)
                            folder.TD.Stop();
                    break;
                default:
                    // TD-Meldungen (TdMsg) an den PC als Heizungs-Untereinheit
                    if (Enum.IsDefined(typeof(TdMsg), frame[0]))
                    {
                        if (node.Live.TdWaitForMsg == frame[0])
                        {
                            node.Live.TdWaitForMsg = 0;
                            node.Live.TdAck = true;
                        }
                        if ((TdMsg)frame[0] == TdMsg.FittingTDFinished)
                            node.Live.TdFinished = true;
                    }
                    break;
            }
        }

        private static bool SameTransfer(Node node, byte[] frame)
        {
            return frame.Length >= 3 && (frame[1] << 8 | frame[2]) == node.TransferId;
        }

        // the prepare phase of Node.Transfer is answered: data may follow (read) or be sent (write)
        private static void Prepared(Node node)
        {
            Node.TransferStatus st = node.TransferSt & ~Node.TransferStatus.Preparing;
            node.TransferSt = st | ((st & Node.TransferStatus.Receive) != 0 ? Node.TransferStatus.Receiving : Node.TransferStatus.Sending);
        }

        private static void Acknowledged(Node node, byte[] frame)
        {
            if (frame.Length < 2)
                return;
            byte cmd = frame[1];
            switch ((Command)cmd)
            {
                case Command.ReadEprom:
                case Command.ReadFlash:
                case Command.WriteEprom:
                    if ((node.TransferSt & Node.TransferStatus.Preparing) != 0)
                        Prepared(node);
                    break;
                case Command.TransferData:
                    node.TransferSt &= ~Node.TransferStatus.WaitForAck;
                    break;
                case Command.TransferEnd:
                    node.TransferSt |= Node.TransferStatus.TransferEnd;
                    break;
                case Command.FlashLoad:
                case Command.SendSensorBus:
                    if (frame.Length > 2 && frame[2] == node.WaitForFlashAck)
                    {
                        if ((Command)cmd == Command.FlashLoad && frame[2] == FlashStart && frame.Length > 3)
                            node.Summary.LoaderVersion = frame[3];
                        node.WaitForFlashAck = 0xFF;
                    }
                    return;
            }
            if (node.WaitForAck == cmd)
                node.WaitForAck = 0;
            if (cmd != 0 && node.Live.WaitForTDAck == cmd)
            {
                node.Live.WaitForTDAck = 0;
                node.Live.TdAck = true;
            }
        }
        #endregion
    }
}
