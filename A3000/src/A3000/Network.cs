/*
 * Keeps the program-wide register of hubs (ECCs, folders and an optional CAN hub) and nodes as
 * static state, and drives it from the settings, the communication handler and project files.
 * Initialize loads settings, builds the handler for the chosen mode, creates the root folder,
 * optionally loads a project, and then starts a one-second timer whose ticks run the periodic
 * checks of hubs and nodes on the UI thread. Handlers and the host add ECCs and nodes through
 * AddIsle and AddNode. Which hubs the host shows as isles depends on SortByECC, and a change to a
 * node's ECC or folders is reported to the host as a removal followed by a re-add. The Nodes
 * dictionary is locked on every access and iterated only through snapshots, while the hub lists
 * are not locked.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace A3000
{
    /// <summary>
    /// Netzwerk: Register der ECCs (Hubs), Ordner und Module (Nodes), Einstellungen und Projektdateien.
    /// </summary>
    public static class Network
    {
        #region Einstellungen

        /// <summary>
        /// Field names must match the key strings in OptionSections exactly, because SaveSettings
        /// looks each field up by that name through reflection; a renamed field without a matching
        /// string change would make GetField return null.
        /// </summary>
        public class Options
        {
            // [Options]
            public int IntMode;
            public bool AutoProject;
            public bool AutoExand;
            public bool CRRuntime;
            public bool AutoStartActive;
            public int AutoStartDelayTime = 15;
            public int EasyButton;
            public int A3kTDMode = 2;
            public string Language = string.Empty;
            // [Network]
            public bool Logging;
            public string LogFileFolder = string.Empty;
            public int EccPort = 1234;
            public IPAddress MulticastIp = IPAddress.Loopback;
            public int ClientPort = 1234;
            // [StatisticLog]
            public bool DBLogState;
            public int TDInterval = 20;
            public string StatisticsFolder = string.Empty;
            public int MeanInterval = 10;
            // [ControlCenter]
            public int CCRunState;
            // [Background]
            public int NwBgImage;
            public int NwBgImageLayout = 3;
            public int FtBgImage;
            public int FtBgImageLayout = 3;
            public string ExNwBgImagePath = string.Empty;
            public string ExFtBgImagePath = string.Empty;
            // [Sound]
            public int SoundActorSelect, SoundActorSound, SoundSensorSelect, SoundSensorSound, SoundWarningSelect, SoundWarningSound;
        }

        // Abschnitt jedes Feldes in der Konfigurationsdatei (wie der Manager sie liest)
        private static readonly string[,] OptionSections = {
            { "Options", "IntMode AutoProject AutoExand CRRuntime AutoStartActive AutoStartDelayTime EasyButton A3kTDMode Language" },
            { "Network", "Logging LogFileFolder EccPort MulticastIp ClientPort" },
            { "StatisticLog", "DBLogState TDInterval StatisticsFolder MeanInterval" },
            { "ControlCenter", "CCRunState" },
            { "Background", "NwBgImage NwBgImageLayout FtBgImage FtBgImageLayout ExNwBgImagePath ExFtBgImagePath" },
            { "Sound", "SoundActorSelect SoundActorSound SoundSensorSelect SoundSensorSound SoundWarningSelect SoundWarningSound" } };

        /// <summary>
        /// Shared instance: LoadSettings refreshes only Language, EccPort, MulticastIp and
        /// ClientPort, while SaveSettings writes back every field listed in OptionSections.
        /// </summary>
        public static Options Configuration = new Options();
        public static RENLABEX.IniFile ConfigFile = new RENLABEX.IniFile();

        #endregion

        #region Register

        public const string RootFolder = "AQUA3000open";
        public const string CanBusName = "CAN Bus";
        /// <summary>
        /// A node with this serial is left out of the periodic checks and of project saving, and
        /// GetNodeList skips it unless WithTemplate is set.
        /// </summary>
        private const string TemplateSerial = "FFFFFF";

        public static IA3000Host Host;
        public static CommHandler Handler;
        public static HandlerMode HandlerMode { get; set; }
        public static bool SortByECC { get; set; } = true;
        public static bool ShowInternals;
        public static string IdentifyTemplate = "*";
        public static int IdentifyCounter;

        /// <summary>
        /// Keyed by serial, so a serial appears at most once; every read and write takes lock
        /// (Nodes).
        /// </summary>
        public static Dictionary<string, Node> Nodes = new Dictionary<string, Node>();
        /// <summary>
        /// Hubs currently shown to the host: the ECCs plus the CAN hub when SortByECC is set,
        /// otherwise the folders. RebuildIsles rebuilds it from ECCs, Folders and CanHub.
        /// </summary>
        public static List<Hub> Isles = new List<Hub>();
        public static List<Hub> ECCs = new List<Hub>();
        public static List<Hub> Folders = new List<Hub>();

        /// <summary>
        /// Created only in CAN mode and kept outside ECCs, so AllHubs, GetECC and RebuildIsles add
        /// it separately.
        /// </summary>
        private static Hub CanHub;
        private static int DebugLevel;
        private static System.Threading.Timer CheckTimer;
        /// <summary>
        /// 0 or 1, swapped with Interlocked in CheckTick so that two timer callbacks never run a
        /// check at the same time.
        /// </summary>
        private static int Checking;
        /// <summary>
        /// SetModeOnTimeout of each node as it was before identification, so StopIdentification can
        /// restore it.
        /// </summary>
        private static Dictionary<Node, DateTime> IdentifyTimeouts = new Dictionary<Node, DateTime>();
        /// <summary>
        /// Folder names per serial, saved by Reset and consumed once by AddNode when that serial
        /// reports again without folders.
        /// </summary>
        private static Dictionary<string, string[]> ResetFolders = new Dictionary<string, string[]>();

        #endregion

        #region Start / Ende

        /// <summary>
        /// Stops the timer and the old handler first, so that no tick or handler callback touches
        /// the lists while Clear(true) empties them. LoadSettings must run before the switch
        /// because the ECC handler is built from EccPort and MulticastIp.
        /// </summary>
        public static void Initialize(IA3000Host host, string networkFile, HandlerMode mode)
        {
            StopTimer();
            Handler?.Stop();
            Host = host;
            HandlerMode = mode;
            Clear(true);
            LoadSettings();

            switch (mode)
            {
                case HandlerMode.DEMO: Handler = new DemoHandler(); break;
                case HandlerMode.CAN: Handler = new CanHandler(); break;
                default: Handler = new EccHandler(Configuration.EccPort, Configuration.MulticastIp?.ToString()); break;
            }
            Handler.Start();

            // The root folder is created after the handler starts; until it exists, NewNode drops
            // the null root entry from a node's folder list.
            Folders.Add(NewHub(RootFolder, null, null));
            if (mode == HandlerMode.CAN)
                CanHub = NewHub(CanBusName, CanBusName, Handler);
            RebuildIsles();
            foreach (Hub isle in Isles.ToArray())
                Host?.IsleAdded(isle);

            // A project is loaded only when AutoProject is set and the file exists; LoadNetwork
            // then replaces the isles just reported to the host.
            if (Configuration.AutoProject && !string.IsNullOrEmpty(networkFile) && File.Exists(networkFile))
                LoadNetwork(networkFile);

            // Lebenszeichen pruefen: Module nach 10, ECCs nach 90 Durchlaeufen ohne Meldung verloren
            CheckTimer = new System.Threading.Timer(CheckTick, null, 1000, 1000);
        }

        /// <summary>
        /// The timer is stopped first so that no check runs while hubs abort their TD and the
        /// handler stops; settings are written last.
        /// </summary>
        public static void Shutdown()
        {
            StopTimer();
            foreach (Hub hub in AllHubs())
                hub.TD.Abort();
            Handler?.Stop();
            SaveSettings();
        }

        /// <summary>
        /// Only nodes and ECCs are dropped. Folders and the CAN hub stay, and each node's folder
        /// names are kept in ResetFolders so that AddNode can put it back when it reports again.
        /// </summary>
        public static void Reset(bool restart)
        {
            // Module und ECCs verwerfen; sie melden sich ueber den Handler neu und kommen in ihre Ordner zurueck
            foreach (Node node in NodeArray())
            {
                ResetFolders[node.Serial] = node.GetFolderNames().Split(';');
                RemoveNode(node);
            }
            // The CAN hub is not in ECCs and therefore survives a reset.
            foreach (Hub hub in ECCs.ToArray())
                RemoveIsle(hub);
            if (restart && Handler != null)
            {
                Handler.Stop();
                Handler.Start();
            }
        }

        /// <summary>
        /// The port is always taken over, but an unparsable multicast string leaves MulticastIp
        /// unchanged while still being passed to the handler as given.
        /// </summary>
        public static void Configure(int port, string multicast)
        {
            Configuration.EccPort = port;
            if (IPAddress.TryParse(multicast, out IPAddress ip))
                Configuration.MulticastIp = ip;
            (Handler as EccHandler)?.Configure(port, multicast);
        }

        public static void ConfigureEcc(byte[] mac, string ip, bool b)
        {
            (Handler as EccHandler)?.ConfigureEcc(mac, ip, b);
        }

        /// <summary>
        /// Uses the hub's own handler, or the global one if the hub has none; nothing happens
        /// unless that handler is an EccHandler.
        /// </summary>
        public static void ConfigureEcc(Hub hub, string ip, bool multicast)
        {
            ((hub.Handler ?? Handler) as EccHandler)?.ConfigureEcc(hub, ip, multicast);
        }

        public static int GetDebugLevel()
        {
            return DebugLevel;
        }

        /// <summary>
        /// Any level above zero turns on internals and tracing. Every hub and node is invalidated
        /// so its display picks up the change.
        /// </summary>
        public static void SetDebugLevel(int level)
        {
            DebugLevel = level;
            ShowInternals = level > 0;
            Host?.SetTrace(level > 0);
            foreach (Hub hub in AllHubs())
                hub.Invalidate();
            foreach (Node node in NodeArray())
                node.Invalidate();
        }

        public static Hub GetCAN()
        {
            return CanHub;
        }

        private static void StopTimer()
        {
            CheckTimer?.Dispose();
            CheckTimer = null;
        }

        /// <summary>
        /// If a previous tick is still running (flag already 1), this tick is skipped instead of
        /// queued. The flag is cleared in finally, so an exception inside the check cannot block
        /// later ticks.
        /// </summary>
        private static void CheckTick(object state)
        {
            if (Interlocked.Exchange(ref Checking, 1) == 1)
                return;
            try
            {
                // Live- und PeriodicCheck-Aufrufe zeichnen Controls neu: im UI-Thread ausfuehren
                if (Host is Control c && c.IsHandleCreated && c.InvokeRequired)
                    c.Invoke(new MethodInvoker(PeriodicCheck));
                else
                    PeriodicCheck();
            }
            catch (Exception ex)
            {
                // Exceptions, including those raised through Control.Invoke, are only written to
                // the console so that the timer keeps running.
                Console.WriteLine("Network.PeriodicCheck: " + ex.Message);
            }
            finally
            {
                Checking = 0;
            }
        }

        /// <summary>
        /// Hubs without a handler (plain folders) and nodes without an ECC are skipped. Each call
        /// has its own try, so one failing hub or node does not stop the checks of the rest.
        /// </summary>
        private static void PeriodicCheck()
        {
            foreach (Hub hub in AllHubs())
                if (hub.Handler != null)
                    try { hub.PeriodicCheck(); } catch (Exception ex) { Console.WriteLine(hub.Name + ": " + ex.Message); }
            foreach (Node node in NodeArray())
                if (node.Serial != TemplateSerial && node.ECC != null)
                    try { node.PeriodicCheck(); } catch (Exception ex) { Console.WriteLine(node.Serial + ": " + ex.Message); }
        }

        /// <summary>
        /// Keys missing from the file fall back to the current values; ClientPort falls back to
        /// EccPort.
        /// </summary>
        private static void LoadSettings()
        {
            Configuration.Language = ConfigFile.GetString("Options", "Language", Configuration.Language);
            Configuration.EccPort = ConfigFile.GetInt("Network", "EccPort", Configuration.EccPort);
            // An unparsable multicast entry keeps the current address, which is loopback by
            // default.
            if (IPAddress.TryParse(ConfigFile.GetString("Network", "MulticastIp", Configuration.MulticastIp.ToString()), out IPAddress ip))
                Configuration.MulticastIp = ip;
            Configuration.ClientPort = ConfigFile.GetInt("Network", "ClientPort", Configuration.EccPort);
        }

        // Schreibt alle Felder von Configuration dorthin zurueck, wo der Manager sie liest
        private static void SaveSettings()
        {
            // With no sections loaded, nothing is written at all.
            if (ConfigFile.Sections == null)
                return;
            // Walks OptionSections row by row: column 0 is the section and column 1 is a
            // space-separated list of field names, so each field is stored under its own section.
            for (int i = 0; i < OptionSections.GetLength(0); i++)
                foreach (string key in OptionSections[i, 1].Split(' '))
                {
                    if (key == "AutoProject" && HandlerMode == HandlerMode.DEMO)
                        continue;   // der Manager liest AutoProject im DEMO-Modus nicht
                    // Reads the field by name; values other than bool are stored as text, for
                    // example an IPAddress through its ToString form.
                    object value = typeof(Options).GetField(key).GetValue(Configuration);
                    if (value is bool b)
                        ConfigFile.Set(OptionSections[i, 0], key, b);
                    else
                        ConfigFile.Set(OptionSections[i, 0], key, value?.ToString() ?? string.Empty);
                }
            ConfigFile.Write();
        }

        #endregion

        #region Ordner, ECCs, Module

        /// <summary>
        /// Ident and Address default to the name. Only hubs that have both an address and a
        /// handler, and that are not the CAN hub, get an IP endpoint, so IP != null is what later
        /// marks a network ECC.
        /// </summary>
        private static Hub NewHub(string name, string address, CommHandler handler)
        {
            Hub hub = new Hub(name, handler);
            hub.Ident = address ?? name;
            hub.Address = address ?? name;
            if (address != null && handler != null && address != CanBusName)
            {
                // "ip" oder "ip:port"
                int port = Configuration.ClientPort;
                string host = address;
                int pos = address.LastIndexOf(':');
                // Example: "name:4000" is not an IP, the colon is at position 4 and "4000" parses,
                // so host becomes "name" and port becomes 4000. A bare IPv6 literal parses as a
                // whole and is never split. Without a port suffix, ClientPort is used.
                if (!IPAddress.TryParse(address, out _) && pos > 0 && int.TryParse(address.Substring(pos + 1), out int p))
                {
                    host = address.Substring(0, pos);
                    port = p;
                }
                // A host part that is not an IP address yields IPAddress.None, but the endpoint is
                // still created.
                hub.IP = new IPEndPoint(IPAddress.TryParse(host, out IPAddress ip) ? ip : IPAddress.None, port);
                hub.DestinationIP = IPAddress.Any;
            }
            return hub;
        }

        /// <summary>
        /// When called off the UI thread, invokes the given delegate synchronously on the host
        /// control and returns true with its result. The re-entered call then sees InvokeRequired
        /// false and does the work itself.
        /// </summary>
        private static bool Marshal(Delegate d, object[] args, out object result)
        {
            result = null;
            if (Host is Control c && c.IsHandleCreated && c.InvokeRequired)
            {
                result = c.Invoke(d, args);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Idempotent per address: an existing ECC or the CAN hub with that address is returned,
        /// and it only takes the handler if it has none yet.
        /// </summary>
        public static Hub AddIsle(string address, CommHandler handler)
        {
            if (Marshal(new Func<string, CommHandler, Hub>(AddIsle), new object[] { address, handler }, out object r))
                return (Hub)r;
            Hub hub = GetECC(address);
            if (hub != null)
            {
                if (hub.Handler == null)
                    hub.Handler = handler;
                return hub;
            }
            // A new ECC is shown to the host only in ECC sort mode; in folder mode it becomes
            // visible after ToggleSortMode rebuilds the isles.
            hub = NewHub(address, address, handler);
            ECCs.Add(hub);
            if (SortByECC)
            {
                // der Host zeigt nur die Inseln der Sortierung (wie AddFolder und RemoveIsle)
                Isles.Add(hub);
                Host?.IsleAdded(hub);
            }
            return hub;
        }

        /// <summary>
        /// Existing names are skipped, and a duplicate within names is found by GetFolder once its
        /// first copy has been added, so each folder name exists only once.
        /// </summary>
        public static void AddFolder(string[] names)
        {
            foreach (string name in names)
                if (GetFolder(name) == null)
                {
                    Hub hub = NewHub(name, null, null);
                    Folders.Add(hub);
                    if (!SortByECC)
                    {
                        Isles.Add(hub);
                        Host?.IsleAdded(hub);
                    }
                }
        }

        /// <summary>
        /// For a known serial only the ECC can change; name, group and folders are ignored. A
        /// change of ECC is shown to the host as a remove followed by a re-add, because the node's
        /// isle changes with it.
        /// </summary>
        public static Node AddNode(string serial, string name, int group, string[] folders, Hub ecc)
        {
            if (Marshal(new Func<string, string, int, string[], Hub, Node>(AddNode), new object[] { serial, name, group, folders, ecc }, out object r))
                return (Node)r;
            Node node = GetNode(serial);
            if (node != null)
            {
                if (ecc != null && node.ECC != ecc)
                {
                    Host?.NodeRemoved(node);
                    node.ECC = ecc;
                    SetIsle(node);
                    Host?.NodeAdded(node);
                    RecalcAll();
                }
                return node;
            }
            // A node without given folders gets the folders saved by Reset for its serial, and the
            // entry is used only once.
            if (folders == null && ResetFolders.TryGetValue(serial, out folders))
                ResetFolders.Remove(serial);
            // Folders are created here first so that the host hears about new ones; NewNode would
            // create missing folders silently.
            if (folders != null)
                AddFolder(Array.FindAll(folders, f => f.Length > 0));
            node = NewNode(serial, name, group, folders, ecc);
            // The node is stored in the dictionary only after it is fully built, so snapshots
            // never see a half-initialised node.
            lock (Nodes)
                Nodes[serial] = node;
            Host?.NodeAdded(node);
            foreach (Hub isle in node.Isle)
                isle.Recalc();
            return node;
        }

        /// <summary>
        /// The root folder is always the first entry. Empty names and repeats are skipped, and
        /// missing folders are added to Folders without any host notification.
        /// </summary>
        private static Node NewNode(string serial, string name, int group, string[] folders, Hub ecc)
        {
            Node node = new Node(name);
            node.Serial = serial;
            node.Group = node.tmpGroup = group;
            node.ECC = ecc;
            List<Hub> list = new List<Hub> { GetFolder(RootFolder) };
            if (folders != null)
                foreach (string f in folders)
                    if (f.Length > 0)
                    {
                        if (GetFolder(f) == null)
                            Folders.Add(NewHub(f, null, null));
                        if (!list.Contains(GetFolder(f)))
                            list.Add(GetFolder(f));
                    }
            // Drops the root entry when the root folder does not exist, for example before
            // Initialize has created it.
            list.RemoveAll(h => h == null);
            node.Folder = list.ToArray();
            SetIsle(node);
            node.CalcSortKey();
            return node;
        }

        /// <summary>
        /// In ECC mode a node belongs to its ECC, or to no isle if it has none; in folder mode it
        /// belongs to all its folders, the root included.
        /// </summary>
        private static void SetIsle(Node node)
        {
            node.Isle = SortByECC ? (node.ECC != null ? new Hub[] { node.ECC } : new Hub[0]) : node.Folder;
        }

        /// <summary>
        /// The CAN hub is listed only in ECC mode; in folder mode the isles are exactly the
        /// folders.
        /// </summary>
        private static void RebuildIsles()
        {
            Isles.Clear();
            if (SortByECC)
            {
                Isles.AddRange(ECCs);
                if (CanHub != null)
                    Isles.Add(CanHub);
            }
            else
                Isles.AddRange(Folders);
        }

        /// <summary>
        /// Transfers are stopped before the host and the dictionary drop the node. Only the isles
        /// the node belonged to are recalculated.
        /// </summary>
        public static void RemoveNode(Node node)
        {
            if (node == null)
                return;
            node.StopTransfer();
            Host?.NodeRemoved(node);
            lock (Nodes)
                Nodes.Remove(node.Serial);
            foreach (Hub isle in node.Isle)
                isle.Recalc();
        }

        /// <summary>
        /// ECCs and the CAN hub take their nodes with them, while removing a folder only detaches
        /// nodes from it. The root folder is never removed.
        /// </summary>
        public static void RemoveIsle(Hub hub)
        {
            if (hub == null)
                return;
            if (hub.IP != null || hub == CanHub)
            {
                foreach (Node node in NodeArray())
                    if (node.ECC == hub)
                        RemoveNode(node);
            }
            else
            {
                if (hub.Name == RootFolder)
                    return;
                foreach (Node node in NodeArray())
                    if (node.HasParentFolder(hub))
                        RemoveFolder(node, hub);
            }
            hub.TD.Abort();
            // The host is told only if the hub is currently shown as an isle; the hub is removed
            // from every list either way.
            if (Isles.Contains(hub))
                Host?.IsleRemoved(hub);
            // The removal runs on all three lists, since the hub's kind is not tracked apart from
            // IP and CanHub.
            ECCs.Remove(hub);
            Folders.Remove(hub);
            Isles.Remove(hub);
            if (hub == CanHub)
                CanHub = null;
        }

        /// <summary>
        /// Does nothing if the node is not in that folder or the folder is the root, so every node
        /// keeps at least the root folder.
        /// </summary>
        public static void RemoveFolder(Node node, Hub folderIsle)
        {
            if (node == null || folderIsle == null || !node.HasParentFolder(folderIsle) || folderIsle.Name == RootFolder)
                return;
            Host?.NodeRemoved(node);
            node.Folder = Array.FindAll(node.Folder, h => h != folderIsle);
            SetIsle(node);
            Host?.NodeAdded(node);
            RecalcAll();
        }

        /// <summary>
        /// Adds the folder to the node's folders without removing any, so the node then appears in
        /// both.
        /// </summary>
        public static void CopyNode(Node node, Hub folder)
        {
            if (node == null || folder == null || node.HasParentFolder(folder))
                return;
            Host?.NodeRemoved(node);
            List<Hub> list = new List<Hub>(node.Folder) { folder };
            node.Folder = list.ToArray();
            SetIsle(node);
            Host?.NodeAdded(node);
            RecalcAll();
        }

        /// <summary>
        /// The sort key is recalculated because it may depend on the name; an unchanged name causes
        /// no host message.
        /// </summary>
        public static void RenameNode(Node node, string name)
        {
            if (node.Name == name)
                return;
            node.Name = name;
            node.CalcSortKey();
            node.Invalidate();
            Host?.NodeConfigurationChanged(node, false);
        }

        /// <summary>
        /// The host is told before Ident changes, so it can still find the entry under the old
        /// name. Only folders (no IP and no handler) take the new name as Ident and Address; ECCs
        /// keep their network address.
        /// </summary>
        public static void RenameIsle(Hub hub, string name)
        {
            string old = hub.Name;
            hub.Name = hub.__Name = name;
            // der Baum sucht den Ordner noch unter dem alten Ident
            Host?.IsleConfigurationChanged(hub, old);
            if (hub.IP == null && hub.Handler == null)
                hub.Ident = hub.Address = name;
            hub.Invalidate();
        }

        /// <summary>
        /// All isles are removed from the host under the old mode before the flag flips;
        /// ApplySortMode then re-adds everything under the new mode.
        /// </summary>
        public static void ToggleSortMode()
        {
            foreach (Hub isle in Isles.ToArray())
                Host?.IsleRemoved(isle);
            SortByECC = !SortByECC;
            ApplySortMode();
        }

        /// <summary>
        /// The order matters: isles must be assigned and rebuilt before the host receives isles and
        /// then nodes, so each node lands under an isle the host already knows.
        /// </summary>
        private static void ApplySortMode()
        {
            foreach (Node node in NodeArray())
                SetIsle(node);
            RebuildIsles();
            foreach (Hub isle in Isles.ToArray())
                Host?.IsleAdded(isle);
            foreach (Node node in NodeArray())
                Host?.NodeAdded(node);
            RecalcAll();
        }

        private static void RecalcAll()
        {
            foreach (Hub hub in AllHubs())
                hub.Recalc();
        }

        // alles verwerfen (ohne Host-Meldungen), bei all auch den Hauptordner
        private static void Clear(bool all)
        {
            foreach (Node node in NodeArray())
                node.StopTransfer();
            lock (Nodes)
                Nodes.Clear();
            ECCs.Clear();
            Isles.Clear();
            // With all false only the root folder is kept, and the CAN hub stays as well.
            Folders.RemoveAll(h => all || h.Name != RootFolder);
            if (all)
                CanHub = null;
        }

        #endregion

        #region Suchen

        /// <summary>
        /// A copy taken under the lock, so callers can iterate while nodes are added or removed,
        /// including by the methods they call.
        /// </summary>
        private static Node[] NodeArray()
        {
            lock (Nodes)
            {
                Node[] nodes = new Node[Nodes.Count];
                Nodes.Values.CopyTo(nodes, 0);
                return nodes;
            }
        }

        /// <summary>
        /// A fresh list every time, so the caller may change ECCs or Folders while iterating it.
        /// </summary>
        private static List<Hub> AllHubs()
        {
            List<Hub> hubs = new List<Hub>(ECCs);
            hubs.AddRange(Folders);
            if (CanHub != null)
                hubs.Add(CanHub);
            return hubs;
        }

        public static Node GetNode(string serial)
        {
            if (serial == null)
                return null;
            lock (Nodes)
                return Nodes.TryGetValue(serial, out Node node) ? node : null;
        }

        /// <summary>
        /// The CAN hub is matched before the ECC list, so a project entry "ECC=CAN Bus" finds it in
        /// CAN mode.
        /// </summary>
        public static Hub GetECC(string address)
        {
            if (CanHub != null && CanHub.Address == address)
                return CanHub;
            return ECCs.Find(h => h.Address == address);
        }

        public static Hub GetFolder(string name)
        {
            return Folders.Find(h => h.Name == name);
        }

        /// <summary>
        /// Prefers the hubs currently shown, then any hub with that name.
        /// </summary>
        public static Hub GetIsle(string name)
        {
            return Isles.Find(h => h.Name == name) ?? AllHubs().Find(h => h.Name == name);
        }

        public static List<Node> GetNodeList(Hub isle)
        {
            return GetNodeList(isle, false);
        }

        public static List<Node> GetNodeList(Hub isle, bool WithTemplate)
        {
            return GetNodeList(isle, -1, 0, null, WithTemplate, false, false);
        }

        public static List<Node> GetNodeList(Hub isle, int group)
        {
            return GetNodeList(isle, group, 0, null, false, false, false);
        }

        public static List<Node> GetNodeList(Hub isle, int group, int configId, bool WithTemplate, bool Sorted, bool IsOnline)
        {
            return GetNodeList(isle, group, configId, null, WithTemplate, Sorted, IsOnline);
        }

        /// <summary>
        /// Module eines ECC oder Ordners (isle null = ganzes Netz); group -1 = alle Gruppen, configId 0 und
        /// firmware leer = ohne Filter, IsOnline = nur lebende Module. Die Vorlage der Mehrfachkonfiguration nur mit WithTemplate.
        /// </summary>
        public static List<Node> GetNodeList(Hub isle, int group, int configId, string firmware, bool WithTemplate, bool Sorted, bool IsOnline)
        {
            // A node matches an isle either through its ECC or through one of its folders, so the
            // same call works in both sort modes.
            List<Node> list = new List<Node>();
            foreach (Node node in NodeArray())
            {
                if (isle != null && node.ECC != isle && !node.HasParentFolder(isle))
                    continue;
                if ((group != -1 && node.Group != group) || (configId != 0 && node.Channels.ID != configId))
                    continue;
                if (!string.IsNullOrEmpty(firmware) && node.Summary.FirmwareID != firmware)
                    continue;
                if ((!WithTemplate && node.Serial == TemplateSerial) || (IsOnline && !node.Alive))
                    continue;
                list.Add(node);
            }
            // Without a comparer, Sort uses the node's own comparison.
            if (Sorted)
                list.Sort();
            return list;
        }

        /// <summary>
        /// Culture-aware name order, independent of the node sort key.
        /// </summary>
        public static List<Node> GetNodeListName(Hub isle, bool WithTemplate)
        {
            List<Node> list = GetNodeList(isle, -1, 0, null, WithTemplate, false, false);
            list.Sort((a, b) => string.Compare(a.Name, b.Name, StringComparison.CurrentCulture));
            return list;
        }

        #endregion

        #region Identifikation, TD

        /// <summary>
        /// Only live nodes take part. Each one stores its old SetModeOnTimeout and gets On as the
        /// mode to return to afterwards.
        /// </summary>
        public static void StartIdentification(Hub isle, string template, uint startId)
        {
            IdentifyTemplate = template;
            IdentifyCounter = (int)startId;
            foreach (Node node in GetNodeList(isle, -1, 0, null, false, false, true))
            {
                // kein automatisches "Ein" waehrend der Identifikation
                IdentifyTimeouts[node] = node.Live.SetModeOnTimeout;
                // MaxValue keeps the timeout from ever expiring while identification runs.
                node.Live.SetModeOnTimeout = DateTime.MaxValue;
                node.Live.IdentifyOperationMode = Node.OperationMode.On;
                node.SetOperationMode(Node.OperationMode.Identify);
            }
        }

        /// <summary>
        /// Looks at all nodes, not only live ones, so nodes that went offline during identification
        /// still get their timeout back.
        /// </summary>
        public static void StopIdentification(Hub isle, bool keep)
        {
            IdentifyCounter = 0;
            foreach (Node node in GetNodeList(isle, -1, 0, null, false, false, false))
            {
                if (node.Live.IdentifyOperationMode == Node.OperationMode.Identify)
                {
                    // neuer Name ins Modul schreiben oder alten Namen wieder lesen
                    if (keep)
                        node.TransferData(Node.TransferParts.NodeName, node);
                    else
                        node.Summary.GetNameTimeout = DateTime.MinValue;
                    node.Live.IdentifyOperationMode = Node.OperationMode.On;
                }
                // Each saved timeout is restored once and then removed, so a second stop changes
                // nothing.
                if (IdentifyTimeouts.TryGetValue(node, out DateTime timeout))
                {
                    node.Live.SetModeOnTimeout = timeout;
                    IdentifyTimeouts.Remove(node);
                }
                // Only nodes that are alive are switched back to On.
                if (node.Alive)
                    node.SetOperationMode(Node.OperationMode.On);
            }
        }

        /// <summary>
        /// Builds an 8-byte telegram: command, PreHeat, ReHeat, Einwirkzeit, the window as high and
        /// low byte, the confirm flag and a trailing 0. Each value is cut to its low byte; a window
        /// of 300 becomes 1 and 44.
        /// </summary>
        private static byte[] TdTelegram(Hub isle, TdCommand command)
        {
            int window = isle.TD.Sicherheitszeitfenster;
            return new byte[] { (byte)command, (byte)isle.TD.PreHeat, (byte)isle.TD.ReHeat, (byte)isle.TD.Einwirkzeit,
                (byte)(window >> 8), (byte)window, (byte)(isle.TD.ConfirmTD ? 1 : 0), 0 };
        }

        /// <summary>
        /// Group 0 with the hub's address reaches every node of that hub through its handler; a hub
        /// without a handler sends nothing but still logs.
        /// </summary>
        public static void StartThermicDesinfection(Hub isle)
        {
            isle.Handler?.SendGroup(isle.Address, 0, true, TdTelegram(isle, TdCommand.Start));
            Host?.Log(isle, "Start Thermal Disinfection");
        }

        public static void SetThermicDesinfection(Hub isle)
        {
            // Einstellungen fuer das laufende Programm; sonst gehen sie mit dem naechsten Start mit
            if (isle.TD.Phase != TDPhase.None)
                isle.Handler?.SendGroup(isle.Address, 0, true, TdTelegram(isle, TdCommand.Start));
            Host?.Log(isle, "Thermal Disinfection Settings");
        }

        /// <summary>
        /// Stop carries no settings, so the remaining seven bytes are zero.
        /// </summary>
        public static void EndThermicDesinfection(Hub isle)
        {
            isle.Handler?.SendGroup(isle.Address, 0, true, new byte[] { (byte)TdCommand.Stop, 0, 0, 0, 0, 0, 0, 0 });
            Host?.Log(isle, "Stop Thermal Disinfection");
        }

        /// <summary>
        /// Only an EccHandler applies the cleaning time; the log entry is written either way.
        /// </summary>
        public static void SetCleaningModeTime(Hub isle)
        {
            (isle.Handler as EccHandler)?.SetCleaningModeTime(isle);
            Host?.Log(isle, "Cleaning Mode Time = " + isle.CleaningModeTime);
        }

        /// <summary>
        /// The handler is expected to set CheckCounter back to 0 when the status arrives. DoEvents
        /// keeps the UI responsive while waiting, and the method returns after the time limit even
        /// without an answer.
        /// </summary>
        public static void AskAndWaitTDConfig(Hub isle)
        {
            // Status anfragen und kurz (max. 2 s) auf die Antwort warten
            if (isle?.Handler == null)
                return;
            isle.CheckCounter = 1;
            isle.Handler.CheckState(isle);
            DateTime end = DateTime.Now.AddSeconds(2);
            while (isle.CheckCounter != 0 && DateTime.Now < end)
            {
                Thread.Sleep(10);
                Application.DoEvents();
            }
        }

        #endregion

        #region Projektdateien

        /// <summary>
        /// Backslashes are doubled first, so the backslashes added for CR and LF are not doubled
        /// again, and every value fits on one line.
        /// </summary>
        private static string Esc(string s)
        {
            return (s ?? string.Empty).Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n");
        }

        /// <summary>
        /// Reverses Esc: "\r" and "\n" become line breaks, any other escaped character is taken
        /// literally (so a doubled backslash gives one backslash), and a trailing lone backslash is
        /// kept.
        /// </summary>
        private static string Unesc(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    sb.Append(c == 'r' ? '\r' : c == 'n' ? '\n' : c);
                }
                else
                    sb.Append(s[i]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Serial, firmware and MAC are written only for hubs with an IP endpoint. CustomInfo
        /// fields are written by reflection, with bools as 1 and 0 and null fields skipped.
        /// </summary>
        private static void WriteHub(StreamWriter w, Hub hub)
        {
            w.WriteLine("Name=" + Esc(hub.Name));
            if (hub.IP != null)
            {
                w.WriteLine("Serial=" + Esc(hub.Serial));
                w.WriteLine("Firmware=" + Esc(hub.Firmware));
                w.WriteLine("FirmwareID=" + hub.FirmwareID);
                w.WriteLine("HWIdentNr=" + hub.HWIdentNr);
                if (hub.MAC != null)
                    w.WriteLine("MAC=" + Tools.HexDump(hub.MAC, false));
            }
            w.WriteLine("Notes=" + Esc(hub.Notes));
            w.WriteLine("CleaningModeTime=" + hub.CleaningModeTime);
            // Einwirkzeit is written with the invariant culture so that ReadHub can parse it on
            // any system locale.
            w.WriteLine("TD=" + hub.TD.index + ";" + hub.TD.PreHeat + ";" + hub.TD.ReHeat + ";" + hub.TD.Einwirkzeit.ToString(CultureInfo.InvariantCulture)
                + ";" + hub.TD.Sicherheitszeitfenster + ";" + (hub.TD.ConfirmTD ? 1 : 0));
            foreach (FieldInfo f in typeof(Hub.CustomizingInfo).GetFields())
            {
                object v = f.GetValue(hub.CustomInfo);
                if (v != null)
                    w.WriteLine("Custom." + f.Name + "=" + Esc(v is bool b ? (b ? "1" : "0") : v.ToString()));
            }
        }

        /// <summary>
        /// Applies one key of a hub entry. Unparsable numbers leave 0 behind, because TryParse
        /// writes its default into the field.
        /// </summary>
        private static void ReadHub(Hub hub, string key, string value)
        {
            switch (key)
            {
                // A folder's Ident and Address follow its name, as in RenameIsle.
                case "Name": hub.Name = hub.__Name = value; if (hub.IP == null && hub.Handler == null) hub.Ident = hub.Address = value; break;
                case "Serial": hub.Serial = value; break;
                case "Firmware": hub.Firmware = value; break;
                case "FirmwareID": uint.TryParse(value, out hub.FirmwareID); break;
                case "HWIdentNr": int.TryParse(value, out hub.HWIdentNr); break;
                case "MAC": hub.MAC = Tools.DeDump(value); break;
                case "Notes": hub.Notes = value; break;
                case "CleaningModeTime": int.TryParse(value, out hub.CleaningModeTime); break;
                // Expects exactly the six semicolon-separated fields in the order WriteHub uses.
                case "TD":
                    string[] td = value.Split(';');
                    hub.TD.index = int.Parse(td[0]);
                    hub.TD.PreHeat = int.Parse(td[1]);
                    hub.TD.ReHeat = int.Parse(td[2]);
                    hub.TD.Einwirkzeit = decimal.Parse(td[3], CultureInfo.InvariantCulture);
                    hub.TD.Sicherheitszeitfenster = int.Parse(td[4]);
                    hub.TD.ConfirmTD = td[5] == "1";
                    break;
                default:
                    if (key.StartsWith("Custom."))
                    {
                        // Unknown custom keys are ignored. Bool fields are set from "1", and all
                        // other fields receive the raw string.
                        FieldInfo f = typeof(Hub.CustomizingInfo).GetField(key.Substring(7));
                        if (f != null)
                            f.SetValue(hub.CustomInfo, f.FieldType == typeof(bool) ? (object)(value == "1") : value);
                    }
                    break;
            }
        }

        /// <summary>
        /// Projektdatei (.network): Zeilen "Schluessel=Wert"; "Folder=", "ECC=" und "Node=" beginnen einen Eintrag,
        /// die folgenden Zeilen gehoeren zu ihm. Die Konfiguration eines Moduls steht in Node.GetSaveString().
        /// </summary>
        public static void SaveNetwork(string file)
        {
            // Folders come first, then ECCs, then nodes, so at load time the hubs exist before the
            // nodes refer to them.
            using (StreamWriter w = new StreamWriter(file, false, Encoding.UTF8))
            {
                w.WriteLine("SortByECC=" + (SortByECC ? 1 : 0));
                foreach (Hub hub in Folders)
                {
                    w.WriteLine("Folder=" + Esc(hub.Name));
                    WriteHub(w, hub);
                }
                // ECCs that nodes refer to but that are not in ECCs, such as the CAN hub, are
                // written too.
                List<Hub> eccs = new List<Hub>(ECCs);
                foreach (Node node in NodeArray())
                    if (node.ECC != null && !eccs.Contains(node.ECC))
                        eccs.Add(node.ECC);
                foreach (Hub hub in eccs)
                {
                    w.WriteLine("ECC=" + Esc(hub.Address));
                    WriteHub(w, hub);
                }
                foreach (Node node in NodeArray())
                {
                    // The template node is not saved.
                    if (node.Serial == TemplateSerial)
                        continue;
                    w.WriteLine("Node=" + Esc(node.Serial));
                    w.WriteLine("Name=" + Esc(node.Name));
                    w.WriteLine("ECC=" + Esc(node.ECC?.Address));
                    w.WriteLine("Folders=" + Esc(node.GetFolderNames()));
                    w.WriteLine("Config=" + Esc(node.GetSaveString()));
                }
            }
        }

        /// <summary>
        /// Reads the whole file first, then removes the current network from the host and clears it
        /// while keeping the root folder. After that, every line is applied in order to the entry
        /// that is currently open.
        /// </summary>
        public static void LoadNetwork(string file)
        {
            string[] lines = File.ReadAllLines(file, Encoding.UTF8);

            // bisheriges Netz abmelden und verwerfen
            foreach (Node node in NodeArray())
                Host?.NodeRemoved(node);
            foreach (Hub isle in Isles.ToArray())
                Host?.IsleRemoved(isle);
            Clear(false);

            Hub hub = null;
            string serial = null, name = null, ecc = null, folders = null, config = null;
            // Builds the pending node, if one is open, from the collected values; an ECC address
            // not yet known becomes a new ECC on the global handler. The node is stored without a
            // host message, since ApplySortMode reports every node at the end.
            Action finishNode = delegate
            {
                if (serial != null)
                {
                    Hub owner = string.IsNullOrEmpty(ecc) ? null : GetECC(ecc);
                    if (owner == null && !string.IsNullOrEmpty(ecc))
                        ECCs.Add(owner = NewHub(ecc, ecc, Handler));
                    // A missing folder list splits into one empty name, which NewNode skips, so
                    // the node ends up in the root folder only.
                    Node n = NewNode(serial, name ?? serial, 0, (folders ?? "").Split(';'), owner);
                    n.FromSaveString(config ?? string.Empty);
                    // Group is passed as 0 and taken from the saved configuration afterwards, so
                    // tmpGroup is set only now.
                    n.tmpGroup = n.Group;
                    n.CalcSortKey();
                    lock (Nodes)
                        Nodes[serial] = n;
                }
                // Resets the collected values, so a second call without a new "Node=" line does
                // nothing.
                serial = name = ecc = folders = config = null;
            };
            foreach (string line in lines)
            {
                int pos = line.IndexOf('=');
                // Lines without '=' are skipped. The key is trimmed, but the value is kept as
                // written.
                if (pos < 0)
                    continue;
                string key = line.Substring(0, pos).Trim();
                string value = Unesc(line.Substring(pos + 1));
                // While a node entry is open, every key except "Node" and "Folder" belongs to it,
                // so a "Name=" or "ECC=" line there describes the node and does not start a hub.
                if (serial != null && key != "Node" && key != "Folder")
                {
                    if (key == "Name") name = value;
                    else if (key == "ECC") ecc = value;
                    else if (key == "Folders") folders = value;
                    else if (key == "Config") config = value;
                }
                else if (key == "SortByECC")
                    SortByECC = value == "1";
                else if (key == "Folder")
                {
                    finishNode();
                    hub = GetFolder(value);
                    if (hub == null)
                        Folders.Add(hub = NewHub(value, null, null));
                }
                else if (key == "ECC")
                {
                    // An "ECC=" line starts an ECC entry only outside node entries; the existing
                    // hub with that address is reused if there is one.
                    hub = GetECC(value);
                    if (hub == null)
                        ECCs.Add(hub = NewHub(value, value, Handler));
                }
                else if (key == "Node")
                {
                    // Clearing hub makes sure that later hub keys cannot fall back to the entry
                    // before the node.
                    finishNode();
                    hub = null;
                    serial = value;
                }
                else if (hub != null)
                    ReadHub(hub, key, value);
            }
            // Closes the last node, which no following "Node=" or "Folder=" line has ended.
            finishNode();

            // Applies the SortByECC read from the file and reports all isles and nodes to the
            // host.
            ApplySortMode();
        }

        #endregion
    }
}
