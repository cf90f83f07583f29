/*
 * Runs DlgProgress jobs for real against modules emulated in-process behind one hub, then checks
 * what ended up in their memories or in the nodes. Each emulated module has its own memory and
 * flash, keyed by serial. Telegrams are answered synchronously through Receive, and every write
 * and flash packet is acked as well. The constructor registers two nodes with Network for each
 * test, and Dispose removes them again. Each modal dialog runs under a watchdog that closes open
 * windows, so a failing job ends the test instead of blocking it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using A3000;
using A3000.Manager;
using Xunit;

namespace A3000.Tests
{
    // DlgProgress runs its jobs through Node.TransferData / the flash loader against modules that answer in-process
    [Collection("Network")]
    public class DialogTests : IDisposable
    {
        // modules behind one ECC: a memory per serial, reads served from it, writes and flash data stored in it
        private class Modules : CommHandler
        {
            /// <summary>
            /// Per-serial memory; a telegram for a serial without an entry throws
            /// KeyNotFoundException.
            /// </summary>
            public Dictionary<string, byte[]> Memory = new Dictionary<string, byte[]>();
            /// <summary>
            /// Flash images are only 256 bytes, so a flash address beyond that throws.
            /// </summary>
            public Dictionary<string, byte[]> Flash = new Dictionary<string, byte[]>();
            private int writePos;

            private void Frame(Hub ecc, string serial, params byte[] f) { Receive(ecc, serial, f); }

            protected override void Transmit(Hub ecc, string serial, byte[] t)
            {
                byte[] mem = Memory[serial];
                // Telegrams of four bytes or fewer carry no address and length, which then count
                // as zero.
                int adr = t.Length > 4 ? t[1] << 8 | t[2] : 0, len = t.Length > 4 ? t[3] << 8 | t[4] : 0;
                switch ((Command)t[0])
                {
                    case Command.ReadEprom:
                    case Command.ReadFlash:
                        Frame(ecc, serial, (byte)CanMsg.Ack, t[0]);
                        for (int i = 0; i < len; i += 4)
                            Frame(ecc, serial, (byte)CanMsg.TransferData, t[6], t[7], (byte)(i / 4), mem[adr + i], mem[adr + i + 1], mem[adr + i + 2], mem[adr + i + 3]);
                        Frame(ecc, serial, (byte)CanMsg.TransferEnd, t[6], t[7]);
                        // Reads and transfer ends return here and send no extra Ack; every other
                        // command falls through to the Ack at the end.
                        return;
                    case Command.WriteEprom:
                        writePos = adr;
                        break;
                    case Command.TransferData:
                        Array.Copy(t, 1, mem, writePos, 7);
                        writePos += 7;
                        break;
                    case Command.TransferEnd:
                        Frame(ecc, serial, (byte)CanMsg.TransferEnd, t[6], t[7]);
                        return;
                    case Command.FlashLoad:
                        // Only flash-data packets are stored: a 24-bit big-endian address comes
                        // from bytes 2–4 and the data runs from byte 5 to the end, so address
                        // bytes 00 00 10 place the data at 0x10.
                        if (t[1] == FlashData)
                            Array.Copy(t, 5, Flash[serial], t[2] << 16 | t[3] << 8 | t[4], t.Length - 5);
                        break;
                }
                // The ack echoes the command byte and the first argument byte, or 0 for a one-byte
                // telegram.
                Frame(ecc, serial, (byte)CanMsg.Ack, t[0], t.Length > 1 ? t[1] : (byte)0, 0);
            }
            protected override void TransmitEcc(Hub ecc, byte[] telegram) { }
        }

        private readonly Modules modules = new Modules();
        private readonly List<Node> nodes = new List<Node>();

        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets fresh memories and two
        /// freshly added nodes.
        /// </summary>
        public DialogTests()
        {
            Network.Host = new TestHost();
            Hub ecc = new Hub("ECC DLG", modules);
            foreach (string serial in new[] { "D1A001", "D1A002" })
            {
                modules.Memory[serial] = new byte[65536];
                modules.Flash[serial] = new byte[256];
                Node node = Network.AddNode(serial, "Dlg " + serial, 1, null, ecc);
                // Marked alive directly, since no heartbeat is sent here.
                node.Alive = true;
                nodes.Add(node);
            }
        }

        public void Dispose()
        {
            // Removes the nodes from the static Network so later tests do not see them.
            foreach (Node node in nodes)
                Network.RemoveNode(node);
        }

        // runs a job; a watchdog closes every open window (e.g. a failure report) so a broken job fails, not hangs
        private static DialogResult Run(Func<DialogResult> job)
        {
            // A WinForms timer ticks only while a message loop runs; the modal loop of ShowDialog
            // provides one, so after 30 s every open form, including the progress dialog, is
            // closed and ShowDialog returns.
            var watchdog = new Timer { Interval = 30000 };
            watchdog.Tick += delegate { foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Close(); };
            watchdog.Start();
            // Disposing stops the timer so it cannot fire into a later test.
            try { return job(); }
            finally { watchdog.Dispose(); }
        }

        [Fact]
        public void SendConfigurationJobLeavesTheConfigurationInEveryModule()
        {
            var cfg = new Node("cfg");
            cfg.Basic.TriggerDelay = 9;
            cfg.Channels.ID = 4242;
            for (int i = 0; i < 24; i++)
                cfg.XBasic.messages[i] = (byte)(0x40 + i);

            Assert.Equal(DialogResult.OK, Run(() => DlgProgress.ShowDialog(DlgProgress.Jobs.MultipleSendConfig, nodes, cfg)));

            // The dialog clears its Instance once it has closed.
            Assert.Null(DlgProgress.Instance);
            foreach (Node node in nodes)
            {
                byte[] mem = modules.Memory[node.Serial];
                // Each configuration part must sit at its offset in module memory: 58 Basic bytes
                // at 2544, 24 XBasic bytes at 2616 and 968 Channels bytes at 8.
                Assert.Equal(cfg.Basic.ToTelegram(), mem.Skip(2544).Take(58).ToArray());
                Assert.Equal(cfg.XBasic.ToTelegram(), mem.Skip(2616).Take(24).ToArray());
                Assert.Equal(cfg.Channels.ToTelegram(), mem.Skip(8).Take(968).ToArray());
            }
        }

        [Fact]
        public void ReadStatisticJobFillsTheStatisticOfEveryModule()
        {
            for (int n = 0; n < nodes.Count; n++)
            {
                byte[] ram = modules.Memory[nodes[n].Serial];
                ram[1060 + 4] = (byte)(7 + n);                  // LastTdHours
                // Read as two big-endian bytes: 0x01 high and n low give 256 + n.
                ram[1060 + 12] = 0x01; ram[1060 + 13] = (byte)n; // ActorCounter1 = 256 + n
            }

            Assert.Equal(DialogResult.OK, Run(() => DlgProgress.ShowDialog(DlgProgress.Jobs.MultipleReadStatistic, nodes, "")));

            for (int n = 0; n < nodes.Count; n++)
            {
                Assert.Equal(7 + n, nodes[n].Statistic.LastTdHours);
                Assert.Equal(256 + n, nodes[n].Statistic.ActorCounter1);
                // ReadTime is set when the statistic arrives.
                Assert.NotEqual(DateTime.MinValue, nodes[n].Statistic.ReadTime);
            }
        }

        [Fact]
        public void FlashLoadJobWritesTheS19DataIntoTheModule()
        {
            string file = Path.GetTempFileName();
            try
            {
                // two contiguous S1 records at 0x0010, one at 0x0040
                File.WriteAllLines(file, new[] { "S00600004844521B", "S107001001020304DE", "S107001405060708CA", "S1050040AABB55", "S9030000FC" });
                // ReadS19 returns blocks keyed by start address; the two contiguous records at
                // 0x10 and 0x14 form one block, so there are only two keys.
                Assert.Equal(new[] { 0x10, 0x40 }, DlgProgress.ReadS19(file).Select(b => b.Key).ToArray());

                Assert.Equal(DialogResult.OK, Run(() => DlgProgress.ShowDialog(DlgProgress.Jobs.FlashLoad, nodes[0], file, 0, false)));

                byte[] flash = modules.Flash[nodes[0].Serial];
                Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 }, flash.Skip(0x10).Take(8).ToArray());
                Assert.Equal(new byte[] { 0xAA, 0xBB }, flash.Skip(0x40).Take(2).ToArray());
                // The second module's flash stays all zero, because the job writes only to the
                // node it was given.
                Assert.All(modules.Flash[nodes[1].Serial], b => Assert.Equal(0, b));
            }
            finally { File.Delete(file); }
        }

        [Fact]
        public void S19WithWrongChecksumIsRejected()
        {
            string file = Path.GetTempFileName();
            try
            {
                // Per S-record rules the checksum is the ones' complement of the low byte of the
                // sum of count, address and data bytes: 07+00+10+01+02+03+04 = 0x21 gives 0xDE, so
                // DF is wrong.
                File.WriteAllLines(file, new[] { "S107001001020304DF" });
                Assert.Throws<InvalidDataException>(() => DlgProgress.ReadS19(file));
            }
            finally { File.Delete(file); }
        }
    }
}
