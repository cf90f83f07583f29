/*
 * Drives the manager's CommHandler, Hub, Node and Network against an in-process module that
 * answers each transmitted telegram by feeding reply frames straight back through Receive, so
 * every exchange completes without a bus. Each test points the static Network.Host at a fresh
 * TestHost, whose Added, Changed and Read collections record what the manager reports. Each test
 * also uses its own hub name and serial, so nodes left by other tests do not collide. Transfers
 * run in the background, so tests start them and then poll Node.Working. Static timing values are
 * changed for a single test and restored in finally.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using A3000;
using Xunit;

namespace A3000.Tests
{
    // Network is static: every test class that uses it runs in this collection
    [Collection("Network")]
    public class CommHandlerTests
    {
        // answers like a module: acks commands, serves reads from and stores writes into its memory
        private class Module : CommHandler
        {
            /// <summary>
            /// 64 KiB, so any 16-bit address taken from a telegram indexes it.
            /// </summary>
            public byte[] Memory = new byte[65536];
            /// <summary>
            /// When false, Transmit drops every telegram, so the manager waits for an ack that
            /// never comes.
            /// </summary>
            public bool Answer = true;
            /// <summary>
            /// Next memory address for written data; set by WriteEprom and advanced by each
            /// TransferData packet.
            /// </summary>
            private int WritePos;

            /// <summary>
            /// Hands a reply to the manager exactly as a frame received from the module; the call
            /// runs synchronously inside Transmit.
            /// </summary>
            public void Frame(Hub ecc, string serial, params byte[] f) { Receive(ecc, serial, f); }

            protected override void Transmit(Hub ecc, string serial, byte[] t)
            {
                if (!Answer)
                    return;
                // Bytes 1–2 and 3–4 of a telegram are read as big-endian address and length; bytes
                // 6–7 are echoed back in the transfer frames.
                int adr = t[1] << 8 | t[2], len = t[3] << 8 | t[4];
                switch ((Command)t[0])
                {
                    case Command.ReadEprom:
                    case Command.ReadFlash:
                        Frame(ecc, serial, (byte)CanMsg.Ack, t[0]);
                        // A read is answered with an Ack, then one TransferData frame per four
                        // bytes carrying the sequence number i/4, then TransferEnd; for a length
                        // of 24, i runs 0, 4, …, 20, giving six frames numbered 0 to 5.
                        for (int i = 0; i < len; i += 4)
                            Frame(ecc, serial, (byte)CanMsg.TransferData, t[6], t[7], (byte)(i / 4), Memory[adr + i], Memory[adr + i + 1], Memory[adr + i + 2], Memory[adr + i + 3]);
                        Frame(ecc, serial, (byte)CanMsg.TransferEnd, t[6], t[7]);
                        break;
                    case Command.WriteEprom:
                        WritePos = adr;
                        Frame(ecc, serial, (byte)CanMsg.Ack, t[0]);
                        break;
                    case Command.TransferData:
                        // Each TransferData telegram carries seven data bytes after its command
                        // byte, and they are stored at WritePos.
                        Array.Copy(t, 1, Memory, WritePos, 7);
                        WritePos += 7;
                        Frame(ecc, serial, (byte)CanMsg.Ack, t[0]);
                        break;
                    case Command.TransferEnd:
                        Frame(ecc, serial, (byte)CanMsg.TransferEnd, t[6], t[7]);
                        break;
                    default:
                        Frame(ecc, serial, (byte)CanMsg.Ack, t[0]);
                        break;
                }
            }
            /// <summary>
            /// Telegrams addressed to the hub itself are dropped.
            /// </summary>
            protected override void TransmitEcc(Hub ecc, byte[] telegram) { }
        }

        /// <summary>
        /// Polls every 5 ms for up to ten seconds and returns silently on timeout; the asserts that
        /// follow then report the failure.
        /// </summary>
        private static void WaitFor(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!done() && DateTime.Now < end)
                Thread.Sleep(5);
        }

        [Fact]
        public void HeartbeatOfUnknownSerialAddsNodeAndSetsItsState()
        {
            var host = new TestHost();
            Network.Host = host;
            var module = new Module();
            var ecc = new Hub("ECC HB", module);

            // group 3, mode On, Temp1 20°, ApActive, zone A
            module.Frame(ecc, "C0FF01", 0, 0, 0, 0, 0x23, 90, 0x90, 0xFF);
            // The unknown serial was added by the heartbeat itself and bound to the hub it came
            // through.
            Node node = Network.GetNode("C0FF01");
            Assert.NotNull(node);
            Assert.Same(ecc, node.ECC);
            Assert.Contains(node, host.Added);
            Assert.True(node.Alive && ecc.Alive);
            Assert.Equal(3, node.Group);
            Assert.Equal(Node.OperationMode.On, node.Live.OperationMode);
            Assert.Equal(20m, node.Live.Temperature1);
            Assert.True(node.Live.ApActive);
            Assert.Equal(0, node.Live.TimeZone);

            // Cleared so that the Contains check below proves the second heartbeat reported a
            // change.
            host.Changed.Clear();
            // Compared with the first frame, only the fifth and seventh data bytes differ.
            module.Frame(ecc, "C0FF01", 0, 0, 0, 0, 0x03, 90, 0x80, 0xFF);      // mode Off, zone B
            Assert.Equal(Node.OperationMode.Off, node.Live.OperationMode);
            Assert.Equal(1, node.Live.TimeZone);
            Assert.Contains(node, host.Changed);
        }

        [Fact]
        public void ReadRequestIsAnsweredWithTransferDataIntoTheConfiguration()
        {
            var host = new TestHost();
            Network.Host = host;
            var module = new Module();
            var ecc = new Hub("ECC RD", module);
            // The node exists beforehand here, so the transfer goes to a known module on this hub.
            Node node = Network.AddNode("C0FF02", "C0FF02", 1, null, ecc);
            var src = new Node();
            src.Basic.TriggerDelay = 7;
            src.Basic.Hf1Runtime = 12;
            for (int i = 0; i < 24; i++)
                src.XBasic.messages[i] = (byte)(i + 1);
            // The module's memory holds the reference configuration at the offsets the manager
            // reads from: 58 Basic bytes at 2544 and 24 XBasic bytes at 2616.
            Array.Copy(src.Basic.ToTelegram(), 0, module.Memory, 2544, 58);
            Array.Copy(src.XBasic.ToTelegram(), 0, module.Memory, 2616, 24);

            // TransferData returns once the transfer has started; its outcome is checked after
            // Working drops.
            Assert.True(node.TransferData(Node.TransferParts.BasicCfg | Node.TransferParts.XBasicCfg));
            WaitFor(() => !node.Working);

            Assert.False(node.TransferError);
            Assert.Equal(src.Basic.ToTelegram(), node.Basic.ToTelegram());
            Assert.Equal(src.XBasic.messages, node.XBasic.messages);
            // The host is told which parts were read, as one combined flags value.
            Assert.Contains(Node.TransferParts.BasicCfg | Node.TransferParts.XBasicCfg, host.Read);
        }

        [Fact]
        public void WriteIsSentInAckedPacketsAndReadBack()
        {
            Network.Host = new TestHost();
            var module = new Module();
            var ecc = new Hub("ECC WR", module);
            Node node = Network.AddNode("C0FF03", "C0FF03", 1, null, ecc);
            var cfg = new Node();
            for (int i = 0; i < 24; i++)
                cfg.XBasic.messages[i] = (byte)(0xA0 + i);

            // Passing cfg makes this a write of its XBasic part; the module stores the seven-byte
            // packets from the address given by WriteEprom.
            Assert.True(node.TransferData(Node.TransferParts.XBasicCfg, cfg));
            WaitFor(() => !node.Working);
            Assert.False(node.TransferError);
            Assert.Equal(cfg.XBasic.messages, module.Memory.Skip(2616).Take(24).ToArray());

            // Without cfg the same call reads, so the node's own copy now comes from module
            // memory.
            Assert.True(node.TransferData(Node.TransferParts.XBasicCfg));
            WaitFor(() => !node.Working);
            Assert.Equal(cfg.XBasic.messages, node.XBasic.messages);
        }

        [Fact]
        public void CommandsWaitForTheModulesAck()
        {
            Network.Host = new TestHost();
            var module = new Module();
            var ecc = new Hub("ECC ACK", module);
            Node node = Network.AddNode("C0FF04", "C0FF04", 1, null, ecc);
            // With Answer true every command is acked at once, so the calls return true.
            Assert.True(module.TestChannel(node, 1, true));
            Assert.True(module.SetOperationMode(node, Node.OperationMode.Off));

            int old = CommHandler.AckTimeout;
            // AckTimeout is static and shared by all handlers, so it is shortened only for this
            // call and restored in finally.
            CommHandler.AckTimeout = 100;
            module.Answer = false;
            try { Assert.False(module.SetZone(node, 1)); }
            finally { CommHandler.AckTimeout = old; }
            // After the failed wait, the node no longer expects an ack.
            Assert.Equal(0, node.WaitForAck);
        }

        [Fact]
        public void DemoNodeStaysAliveAndEchoesModeAndZone()
        {
            Network.Host = new TestHost();
            // DemoHandler produces heartbeats itself between Start and Stop instead of waiting for
            // frames.
            var demo = new DemoHandler();
            var hub = new Hub("Demo", demo);
            Node node = Network.AddNode("D0FF01", "Demo 1", 2, null, hub);
            int old = DemoHandler.HeartBeatPeriod;
            // The static period is shortened so heartbeats come quickly; it is restored in
            // finally.
            DemoHandler.HeartBeatPeriod = 20;
            demo.Start();
            try
            {
                WaitFor(() => node.Alive);
                Assert.Equal(0, node.Live.TimeZone);
                Assert.True(node.SetOperationMode(Node.OperationMode.Off));
                Assert.True(node.SetZone(1));
                Assert.True(node.StartHygFlush());
                WaitFor(() => node.Live.TimeZone == 1);
                // Lets more heartbeats pass, so the asserts below show that the set mode and zone
                // persist instead of being overwritten.
                Thread.Sleep(100);
                Assert.True(node.Alive);
                Assert.Equal(2, node.Group);
                Assert.Equal(Node.OperationMode.Off, node.Live.OperationMode);
                Assert.Equal(1, node.Live.TimeZone);
            }
            finally
            {
                demo.Stop();
                DemoHandler.HeartBeatPeriod = old;
            }
        }
    }
}
