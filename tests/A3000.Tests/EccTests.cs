/*
 * Runs the manager in ECC mode and the EccSimulator's Controller in the same process, talking UDP
 * over loopback. It checks discovery, configuration transfers, live commands, resets, and loss and
 * return of modules and controller. The constructor configures and initializes the static Network
 * on a free port, starts a controller with two modules, and waits until both are known, the first
 * has its name and its hub has its MAC. Dispose stops the simulator and shuts Network down, so
 * each test builds its own network. Waits are bounded polls, because heartbeats and answers arrive
 * on other threads.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using A3000;
using EccSimulator;
using Xunit;

namespace A3000.Tests
{
    // the manager in ECC mode (EccHandler on a free port) and the EccSimulator in-process, both on 127.0.0.1
    [Collection("Network")]
    public class EccTests : IDisposable
    {
        private readonly TestHost host = new TestHost();
        private readonly Controller Sim;
        private readonly Hub Ecc;
        private Node Node1;

        public EccTests()
        {
            // Binding to port 0 lets the system choose a free port; it is released at once and
            // handed to the manager.
            var probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            int port = ((IPEndPoint)probe.Client.LocalEndPoint).Port;
            probe.Close();
            Network.Configuration = new Network.Options { EccPort = port };
            // An empty IniFile, so no settings from disk take part.
            Network.ConfigFile = new RENLABEX.IniFile();
            Network.SortByECC = true;
            Network.Initialize(host, null, HandlerMode.ECC);
            // The first module serial is given without leading zeros and is looked up below as
            // "00E001".
            Sim = new Controller(0, new IPEndPoint(IPAddress.Loopback, port), new[] { "E001", "00E002" }) { Period = 200 };
            // the controller and its modules appear; the name is read as PeriodicCheck does it
            Assert.True(WaitFor(() => (Node1 = Network.GetNode("00E001")) != null && Network.GetNode("00E002") != null
                && Node1.Name == "Module 1" && Node1.ECC.MAC != null));
            Ecc = Node1.ECC;
        }

        public void Dispose()
        {
            // The simulator is disposed first, then the static Network is shut down, before the
            // next test initializes it again.
            Sim.Dispose();
            Network.Shutdown();
        }

        /// <summary>
        /// Polls every 20 ms for up to eight seconds and returns the final value of done, so
        /// callers can assert on it.
        /// </summary>
        private static bool WaitFor(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(8);
            while (!done() && DateTime.Now < end)
                Thread.Sleep(20);
            return done();
        }

        /// <summary>
        /// Waits for any running transfer first, because TransferData returning true only means a
        /// transfer was started; the outcome is read once Working drops.
        /// </summary>
        private static bool Transfer(Node node, Node.TransferParts parts, Node cfg = null)
        {
            Assert.True(WaitFor(() => !node.Working));
            Assert.True(node.TransferData(parts, cfg));
            Assert.True(WaitFor(() => !node.Working));
            return !node.TransferError;
        }

        [Fact]
        public void ControllerAndModulesAppear_ConfigurationIsReadWrittenAndReadBack()
        {
            Assert.Equal(new[] { Ecc }, Network.ECCs);
            Assert.Contains(Ecc, host.Isles);
            Assert.Equal("127.0.0.1", Ecc.Address);
            Assert.Equal(Sim.Port, Ecc.IP.Port);
            Assert.Equal(Sim.MAC, Ecc.MAC);
            Assert.Equal(Sim.Serial, Ecc.Serial);
            Assert.Equal(50u, Ecc.FirmwareID);
            // Alive and voltage appear only after PeriodicCheck has asked the controller for its
            // state, hence the wait.
            Assert.True(WaitFor(() => Ecc.Alive && Ecc.LiveVoltage == 24m));     // state asked by PeriodicCheck
            Assert.Same(Ecc, Network.GetNode("00E002").ECC);
            Assert.Equal(1, Node1.Group);
            Assert.True(Node1.Alive);

            Module m = Sim.Modules["00E001"];
            Assert.True(Transfer(Node1, Node.TransferParts.EMConfig | Node.TransferParts.Statistic));
            // Read values are compared with the simulator's EEPROM at its own offsets for Basic
            // and program data.
            Assert.Equal(m.Eeprom.Skip(Module.BasicAdr).Take(58), Node1.Basic.ToTelegram());
            Assert.Equal(m.Eeprom.Skip(Module.ProgsAdr).Take(968), Node1.Channels.ToTelegram());
            Assert.Equal(101, Node1.Channels.ID);
            Assert.Equal("0.4.40", Node1.Summary.FirmwareID);
            Assert.Equal(new DateTime(2020, 1, 15), Node1.Summary.ProductionDate);
            Assert.Equal(new[] { 1234, 200, 20, 60 }, new[] { (int)Node1.Statistic.MediaCounter, Node1.Statistic.OperationTime,
                Node1.Statistic.ActionCounter1, Node1.Statistic.ActorRuntime1 });

            var cfg = new Node("Written");
            cfg.Basic.TriggerDelay = 9;
            cfg.Basic.Hf1Runtime = 45;
            cfg.Channels.ID = 4711;
            cfg.Channels.Set[1, 0, 2].Active = true;
            cfg.TD.CoolTemp = 40m;
            Assert.True(Transfer(Node1, Node.TransferParts.WriteConfig | Node.TransferParts.NodeName, cfg));
            // Local values are zeroed before reading back, so matches can only come from the
            // module.
            Node1.Channels.ID = 0;
            Node1.Basic.TriggerDelay = 0;
            Assert.True(Transfer(Node1, Node.TransferParts.EMConfig | Node.TransferParts.NodeName));
            Assert.Equal(cfg.Basic.ToTelegram(), Node1.Basic.ToTelegram());
            Assert.Equal(cfg.Channels.ToTelegram(), Node1.Channels.ToTelegram());
            Assert.Equal(40m, Node1.TD.CoolTemp);
            Assert.Equal("Written", Node1.Name);
        }

        [Fact]
        public void ZoneModeAndTestsShowInTheNextHeartbeat()
        {
            Node node = Network.GetNode("00E002");
            Assert.True(WaitFor(() => node.Alive));
            Assert.True(node.SetZone(1));
            Assert.True(node.SetOperationMode(Node.OperationMode.StandBy));
            Assert.True(WaitFor(() => node.Live.TimeZone == 1 && node.Live.OperationMode == Node.OperationMode.StandBy));
            Assert.True(node.SetZone(0));
            Assert.True(WaitFor(() => node.Live.TimeZone == 0));

            Assert.True(node.TestActor(2, true));
            Assert.True(WaitFor(() => node.Live.Actor21 == Node.ActorState.On));
            Assert.True(node.StartHygFlush());
            Assert.True(WaitFor(() => node.Live.Actor11 == Node.ActorState.On));
            // After StartHygFlush this RAM byte of the module reads zero.
            Assert.Equal(0, Sim.Modules["00E002"].Flash[Module.RamAdr + 9]);

            // a module that does not answer: the command reports false (bounded wait)
            int old = CommHandler.AckTimeout;
            CommHandler.AckTimeout = 300;
            // The unpowered module does not ack, so with the shortened timeout SetZone returns
            // false quickly.
            Sim.Modules["00E002"].Powered = false;
            try { Assert.False(node.SetZone(1)); }
            finally { CommHandler.AckTimeout = old; }
        }

        [Fact]
        public void CleaningModeTimeReachesTheControllerAndComesBackInItsInfo()
        {
            Ecc.SetCleaningModeTime(30);
            Assert.True(WaitFor(() => Sim.CleaningModeTime == 30));
            // as after a restart of the manager: the info is asked anew
            Ecc.CleaningModeTime = 255;
            Ecc.MAC = null;
            Assert.True(WaitFor(() => Ecc.MAC != null && Ecc.CleaningModeTime == 30));
        }

        [Fact]
        public void ResetKeepsFoldersAndTheModulesReturnToThem()
        {
            Network.AddFolder(new[] { "Floor 1" });
            Hub floor = Network.GetFolder("Floor 1");
            Network.CopyNode(Node1, floor);
            // Reset(true) keeps the folder objects, while the old node objects are discarded.
            Network.Reset(true);
            Assert.Same(floor, Network.GetFolder("Floor 1"));
            // the controller and its modules announce themselves again; the module is back in its folder
            Assert.True(WaitFor(() => Network.GetNode("00E001") is Node back && back != Node1 && back.HasParentFolder(floor)));
            Assert.NotSame(Ecc, Network.GetNode("00E001").ECC);
        }

        [Fact]
        public void ModulesAndControllerGoLostAndComeBack()
        {
            Sim.Modules["00E001"].Powered = false;
            // Lets heartbeats already sent arrive before the checks are counted.
            Thread.Sleep(100);                  // heartbeats on the way
            // Without heartbeats, eleven PeriodicCheck calls mark the node dead, while the other
            // module, still powered, stays alive.
            for (int i = 0; i < 11; i++)
                Node1.PeriodicCheck();
            Assert.False(Node1.Alive);
            Assert.True(Network.GetNode("00E002").Alive);
            Sim.Modules["00E001"].Powered = true;
            Assert.True(WaitFor(() => Node1.Alive));

            Sim.Powered = false;
            Thread.Sleep(100);
            // The controller needs more missed checks: after 91 it is dead and its MAC is cleared.
            for (int i = 0; i < 91; i++)
                Ecc.PeriodicCheck();
            Assert.False(Ecc.Alive);
            Assert.Null(Ecc.MAC);
            Sim.Powered = true;
            // back: alive again and its MAC asked for anew
            Assert.True(WaitFor(() => Ecc.Alive && Ecc.MAC != null));
            // The returning controller reuses the same Hub object, found by its address.
            Assert.Same(Ecc, Network.GetECC("127.0.0.1"));
        }
    }
}
