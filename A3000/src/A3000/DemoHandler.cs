using System;
using System.Collections.Generic;
using System.Threading;

namespace A3000
{
    /// <summary>
    /// HandlerMode.DEMO: the nodes of a loaded project (ECC.Handler == this) run in-process. A timer feeds
    /// Receive with a heartbeat built from each node's own state every second (mode, group, DemoZone, TD phase,
    /// temperatures), so what Node sets for a DemoHandler is echoed and the nodes stay alive. Telegrams that reach
    /// this handler are answered as a module would (applied to the node, then acknowledged); CheckState is answered
    /// with the state of a healthy ECC.
    /// </summary>
    public class DemoHandler : CommHandler
    {
        public static int HeartBeatPeriod = 1000;
        private Timer BeatTimer;
        private int Beating;

        public DemoHandler()
        {
        }

        public override void Start()
        {
            if (BeatTimer == null)
                BeatTimer = new Timer(Beat, null, 0, HeartBeatPeriod);
        }

        public override void Stop()
        {
            Timer timer = Interlocked.Exchange(ref BeatTimer, null);
            if (timer == null)
                return;
            timer.Dispose();
            // Dispose wartet einen laufenden Herzschlag nicht ab; der meldete sonst Module des verworfenen Netzes in ein
            // danach geladenes (AddNode haengt sie an den alten Hub). Begrenzt abwarten wie EccHandler.Stop.
            DateTime end = DateTime.Now.AddSeconds(1);
            while (Volatile.Read(ref Beating) == 1 && DateTime.Now < end)
                Thread.Sleep(1);
        }

        private void Beat(object state)
        {
            if (Interlocked.Exchange(ref Beating, 1) == 1)
                return;
            try
            {
                if (BeatTimer == null)      // schon gestoppt
                    return;
                List<Node> nodes;
                lock (Network.Nodes)
                    nodes = new List<Node>(Network.Nodes.Values);
                foreach (Node node in nodes)
                    // "FFFFFF" is the multi-config template (not counted by Hub.Recalc either); it stays offline
                    if (node.ECC != null && node.ECC.Handler == this && node.Serial != "FFFFFF")
                        Receive(node.ECC, node.Serial, HeartBeat(node));
            }
            catch (Exception ex)
            {
                Console.WriteLine("Demo heartbeat: " + ex.Message);
            }
            finally
            {
                Beating = 0;
            }
        }

        private static byte Temperature(decimal temp)
        {
            if (temp == 0 - 1000)
                return 0xFF;
            return (byte)Math.Max(0, Math.Min(254, (temp + 25) * 2));
        }

        // Aufbau wie von Node.LiveHeartBeat gelesen
        public static byte[] HeartBeat(Node node)
        {
            byte[] hb = new byte[8];
            hb[0] = (byte)CanMsg.Heartbeat;
            if (node.Group < 16)
            {
                hb[4] = (byte)(((int)node.Live.OperationMode << 4) | node.Group);
                hb[5] = Temperature(node.Live.Temperature1);
                hb[6] = (byte)((node.Live.TdPhase & 0x07) | (node.Live.ApBusy ? 0x08 : 0) | (node.DemoZone == 1 ? 0x10 : 0) | (node.Live.ApActive ? 0x80 : 0));
                hb[7] = Temperature(node.Live.Temperature2);
            }
            else
                hb[3] = 1;      // loader / init
            return hb;
        }

        protected override void Transmit(Hub ecc, string serial, byte[] telegram)
        {
            Node node = Network.GetNode(serial);
            if (node == null || telegram.Length == 0)
                return;
            switch ((Command)telegram[0])
            {
                case Command.Reset:
                    return;
                case Command.SetDayMode:
                    node.DemoZone = 1;
                    break;
                case Command.SetNightMode:
                    node.DemoZone = 0;
                    break;
                case Command.SetMode:
                    node.Live.OperationMode = (Node.OperationMode)telegram[1];
                    Network.Host.NodeConfigurationChanged(node, false);
                    break;
            }
            Receive(ecc, serial, new byte[] { (byte)CanMsg.Ack, telegram[0], telegram.Length > 1 ? telegram[1] : (byte)0, 0 });
            switch ((Command)telegram[0])
            {
                case Command.ReadEprom:
                case Command.ReadFlash:
                case Command.WriteEprom:
                case Command.TransferEnd:
                    // no memory image in the demo: the transfer ends at once
                    Receive(ecc, serial, new byte[] { (byte)CanMsg.TransferEnd, (byte)(node.TransferId >> 8), (byte)node.TransferId });
                    break;
            }
        }

        protected override void TransmitEcc(Hub ecc, byte[] telegram)
        {
            if (telegram.Length > 0 && telegram[0] == EccState)
                // 24.0 V, no USV, inputs inactive, power on, no error, no TD
                ReceiveEcc(ecc, new byte[] { EccState, 0, 0, 0, 0x02, 0xE8, 0x10, 0, 0xF0, 0, 0, 0, 0, 0 });
        }
    }
}
