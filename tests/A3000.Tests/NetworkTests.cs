/*
 * Exercises the static Network in DEMO mode. BuildProject creates one ECC hub with two nodes and a
 * folder, and the tests save and reload that project under another culture, watch the demo
 * modules' heartbeats, carry options across Shutdown and Initialize, and move nodes between
 * folders in both sort modes. All network state is static and shared. The constructor therefore
 * resets Configuration, ConfigFile and SortByECC, and Dispose shuts the network down. The
 * "Network" collection keeps xUnit from running these tests at the same time as the manager tests.
 * Each test instance works in its own temporary directory, which Dispose deletes.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using A3000;
using Xunit;

namespace A3000.Tests
{
    [Collection("Network")]
    public class NetworkTests : IDisposable
    {
        /// <summary>
        /// A new GUID for each test instance keeps the files of one test apart from another's.
        /// </summary>
        private readonly string Dir = Path.Combine(Path.GetTempPath(), "nettest" + Guid.NewGuid().ToString("N"));

        public NetworkTests()
        {
            Directory.CreateDirectory(Dir);
            Network.Configuration = new Network.Options();
            Network.ConfigFile = new RENLABEX.IniFile();
            Network.SortByECC = true;
        }

        public void Dispose()
        {
            Network.Shutdown();
            Directory.Delete(Dir, true);
        }

        /// <summary>
        /// Polls every 20 ms for at most five seconds, then returns the condition once more, so a
        /// condition that turns true right at the deadline still counts.
        /// </summary>
        private static bool WaitFor(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(5);
            while (!done() && DateTime.Now < end)
                Thread.Sleep(20);
            return done();
        }

        // ECC 127.0.0.1:5001 with two modules, a folder with one of them
        private static Node BuildProject()
        {
            // Initialize starts from an empty network, so each call of BuildProject begins with no
            // isles or nodes.
            Network.Initialize(new TestHost(), null, HandlerMode.DEMO);
            Hub ecc = Network.AddIsle("127.0.0.1:5001", Network.Handler);
            Network.RenameIsle(ecc, "Hall\\A");
            ecc.Notes = "line 1\r\nline 2";
            ecc.FirmwareID = 50;
            ecc.TD.PreHeat = 30;
            ecc.TD.Einwirkzeit = 100;
            ecc.TD.ConfirmTD = true;
            ecc.CleaningModeTime = 42;
            ecc.CustomInfo.Input2 = true;
            ecc.CustomInfo.Input2Function = "Zone B";
            Network.AddFolder(new[] { "Floor 1" });
            // The node ends up in the root folder as well as in "Floor 1", as the load test checks
            // through its Folder list.
            Node wc = Network.AddNode("00A1B2", "WC 1", 3, new[] { "Floor 1" }, ecc);
            wc.Channels.ID = 4711;
            wc.Basic.TriggerDelay = 7;
            wc.Summary.FirmwareID = "0434";
            // With a null folder list, the second node is only in the root folder.
            Network.AddNode("00A1B3", "WC 2", 4, null, ecc);
            return wc;
        }

        [Fact]
        public void SavedProjectLoadsBackIslesFoldersModulesAndConfigurations()
        {
            Node wc = BuildProject();
            // The date is set after BuildProject so that a value with hours and minutes has to
            // survive saving and loading.
            wc.Summary.ProductionDate = new DateTime(2024, 3, 31, 14, 5, 0);
            // The node's save string is taken before saving and compared after loading, so every
            // configuration value the string holds must come back unchanged.
            string config = wc.GetSaveString();
            string file = Path.Combine(Dir, "p.network");
            Network.SaveNetwork(file);

            // saved in one language, loaded in another
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // Under de-DE, numbers use a comma as the decimal separator, so loading there checks
            // that the file is read the same way whatever culture is current.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Network.Initialize(new TestHost(), null, HandlerMode.DEMO);
                // Initialize has dropped the nodes built before, so anything found afterwards
                // comes from the file.
                Assert.Empty(Network.Nodes);
                Network.LoadNetwork(file);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }

            Hub ecc = Network.GetECC("127.0.0.1:5001");
            Assert.Equal("Hall\\A", ecc.Name);
            Assert.Equal(5001, ecc.IP.Port);
            Assert.Same(Network.Handler, ecc.Handler);
            Assert.Equal("line 1\r\nline 2", ecc.Notes);
            Assert.Equal(new object[] { 30, 100m, true, 42, true, "Zone B" },
                new object[] { ecc.TD.PreHeat, ecc.TD.Einwirkzeit, ecc.TD.ConfirmTD, ecc.CleaningModeTime, ecc.CustomInfo.Input2, ecc.CustomInfo.Input2Function });
            Assert.Equal(new[] { ecc }, Network.Isles);
            // Two folders: the root folder and "Floor 1".
            Assert.Equal(2, Network.Folders.Count);

            Node loaded = Network.GetNode("00A1B2");
            Assert.Equal("WC 1", loaded.Name);
            Assert.Equal(config, loaded.GetSaveString());
            Assert.Equal(new DateTime(2024, 3, 31, 14, 5, 0), loaded.Summary.ProductionDate);
            Assert.Equal(3, loaded.Group);
            Assert.Same(ecc, loaded.ECC);
            Assert.Equal(new[] { Network.GetFolder(Network.RootFolder), Network.GetFolder("Floor 1") }, loaded.Folder);
            Assert.Equal(2, Network.GetNodeList(ecc).Count);
            Assert.Equal(new[] { loaded }, Network.GetNodeList(Network.GetFolder("Floor 1")));
        }

        [Fact]
        public void DemoModulesOfLoadedProjectAreAliveAndEchoModeAndZone()
        {
            BuildProject();
            string file = Path.Combine(Dir, "d.network");
            Network.SaveNetwork(file);
            Network.Initialize(new TestHost(), null, HandlerMode.DEMO);
            Network.LoadNetwork(file);
            Node node = Network.GetNode("00A1B3");

            // Demo modules of a loaded project come alive on their own; the test waits until both
            // modules of the ECC are counted alive.
            Assert.True(WaitFor(() => node.Alive && node.ECC.AliveNodes == 2));
            Assert.True(node.SetOperationMode(Node.OperationMode.StandBy));
            Assert.True(node.SetZone(1));
            // the next heartbeats carry the new mode and zone B
            Assert.True(WaitFor(() => node.Live.TimeZone == 1));
            // Waits a little over a second so that a later heartbeat also carries the new
            // operation mode.
            Thread.Sleep(1100);
            Assert.Equal(Node.OperationMode.StandBy, node.Live.OperationMode);
            // The group stays the saved value 4, so SetZone changes the live time zone but not the
            // group.
            Assert.Equal(4, node.Group);
        }

        [Fact]
        public void ChangedOptionsSurviveShutdownAndInitializeWithAutoProject()
        {
            string ini = Path.Combine(Dir, "a.config"), project = Path.Combine(Dir, "auto.network");
            BuildProject();
            Network.SaveNetwork(project);
            // Gives ConfigFile a path in the test directory. Reading it back successfully after
            // Shutdown shows that Shutdown wrote the options there.
            Network.ConfigFile.Read(ini);
            Network.Initialize(new TestHost(), project, HandlerMode.DEMO);
            // A new Options has AutoProject off, so Initialize ignores the project path and loads
            // nothing.
            Assert.Empty(Network.Nodes);            // AutoProject off
            Network.Configuration.EccPort = 4321;
            Network.Configuration.Language = "de-de";
            Network.Configuration.TDInterval = 33;
            Network.Configuration.ExNwBgImagePath = "c:\\x y.png";
            Network.Shutdown();

            // Fresh Options and a fresh IniFile make sure the values checked below can only come
            // from the file written at Shutdown.
            Network.Configuration = new Network.Options();
            Network.ConfigFile = new RENLABEX.IniFile();
            Assert.True(Network.ConfigFile.Read(ini));
            // as Manager.Load.cs reads them
            Assert.Equal(33, Network.ConfigFile.GetInt("StatisticLog", "TDInterval", 20));
            Assert.Equal("c:\\x y.png", Network.ConfigFile.GetString("Background", "ExNwBgImagePath", ""));
            Network.Configuration.AutoProject = true;
            // With AutoProject on, the same Initialize loads the project's two nodes and takes
            // port and language from the file read just before.
            Network.Initialize(new TestHost(), project, HandlerMode.DEMO);
            Assert.Equal(4321, Network.Configuration.EccPort);
            Assert.Equal("de-de", Network.Configuration.Language);
            Assert.Equal(2, Network.Nodes.Count);
        }

        [Fact]
        public void FoldersFollowCopyRemoveAndSortMode()
        {
            Node wc = BuildProject();
            Node wc2 = Network.GetNode("00A1B3");
            Hub floor = Network.GetFolder("Floor 1");
            // Copying adds wc2 to the folder without taking it out of the root, so the folder then
            // holds two nodes.
            Network.CopyNode(wc2, floor);
            // Leaving ECC sort mode makes Isles list the folders, and makes each node's Isle list
            // equal its Folder list.
            Network.ToggleSortMode();
            Assert.False(Network.SortByECC);
            Assert.Equal(Network.Folders, Network.Isles);
            Assert.Same(floor, Network.GetIsle("Floor 1"));
            Assert.Equal(wc2.Folder, wc2.Isle);
            Assert.Equal(2, Network.GetNodeList(floor, -1, 0, false, true, false).Count);

            Network.RemoveFolder(wc2, floor);
            // Removing a node from the root folder has no effect, so wc2 keeps exactly one isle,
            // the root.
            Network.RemoveFolder(wc2, Network.GetFolder(Network.RootFolder));   // never leaves the root
            Assert.Equal(new[] { wc }, Network.GetNodeList(floor));
            Assert.Single(wc2.Isle);
            // Filters on group 3, channel ID 4711 and firmware "0434", which only wc was given in
            // BuildProject.
            Assert.Equal(new[] { wc }, Network.GetNodeList(null, 3, 4711, "0434", false, false, false));

            // Renaming keeps the same Hub object under the new name and updates its Ident.
            Network.RenameIsle(floor, "Floor 2");
            Assert.Same(floor, Network.GetFolder("Floor 2"));
            Assert.Equal("Floor 2", floor.Ident);
            // Removing the folder leaves wc in the root folder only.
            Network.RemoveIsle(floor);
            Assert.Single(wc.Folder);
            Network.ToggleSortMode();
            // Switching back to ECC sort mode makes Isles list the single ECC again.
            Assert.Equal(new[] { wc.ECC }, Network.Isles);
        }
    }
}
