using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace A3000
{
    /// <summary>
    /// Thermische Desinfektion vom PC gesteuert (Ordner ohne IP, Hub.TDClass). Der PC spielt die Heizungs-
    /// Untereinheit: er sendet die TdCommand-Telegramme an Master (Gruppe 13), Heizung (14) und Armaturen
    /// und wartet auf deren TdMsg (CommHandler.Receive setzt Live.TdAck, wenn Live.TdWaitForMsg eintrifft).
    /// Phasen: 1 Vorheizen, 2 Freigabe, 3 Zirkulation, 4 Schnellaufheizung, 5 Desinfektion, 6 Kuehlen, 7 Nachheizen.
    /// Statisch: die netzweite TD (alle Ordner/ECCs mit TD.index >= 0, gestartet nach index Minuten).
    /// </summary>
    public class TdThread
    {
        private readonly Hub Isle;
        private Thread thread;
        private volatile bool stopRequest;

        // Abfrageintervall der Warteschleifen (ms)
        public static int PollInterval = 500;

        public TdThread(Hub isle)
        {
            Isle = isle;
        }

        public bool Running
        {
            get { return thread != null && thread.IsAlive; }
        }

        public void Start()
        {
            if (Running)
                return;
            stopRequest = false;
            thread = new Thread(Run) { IsBackground = true, Name = "TD " + Isle.Name };
            thread.Start();
        }

        /// <summary>
        /// Beendet die TD: die Knoten bekommen Stop (abort: EmergencyStop), die Phase geht auf None.
        /// Geht auch ohne vorheriges Start (TD eines frueheren Programmlaufs).
        /// </summary>
        public void Stop(bool abort = false)
        {
            // Abbruch (beim Beenden) nur, wenn hier noch eine TD laeuft
            if (abort && !Running && Isle.TD.Phase == TDPhase.None)
                return;
            stopRequest = true;
            if (Running && thread != Thread.CurrentThread)
                thread.Join(5 * PollInterval);
            List<Node> nodes = GetNodes();
            Send(Heaters(nodes), TdCommand.BoilerStopPreheating);
            Send(nodes, abort ? TdCommand.EmergencyStop : TdCommand.Stop);
            foreach (Node node in nodes)
                node.Live.TdWaitForMsg = 0;
            Isle.TD.Phase = TDPhase.None;
            Log(abort ? "Thermal Disinfection aborted" : "Thermal Disinfection stopped");
        }

        private void Run()
        {
            try
            {
                List<Node> nodes = GetNodes();
                List<Node> masters = nodes.Where(n => n.Group == (int)NodeGroup.TdMaster).ToList();
                List<Node> heaters = Heaters(nodes);
                List<Node> fittings = nodes.Where(n => n.Group <= (int)NodeGroup.Gruppe09 || n.Group == (int)NodeGroup.Gruppe15).ToList();
                Hub.TDClass td = Isle.TD;
                // Maximalzeiten aus der Konfiguration des Masters bzw. der Heizung (Stunden)
                TimeSpan masterTime = TimeSpan.FromHours(masters.Count > 0 ? masters.Max(n => n.TdMaster.Phase3WaitTime) : 3);
                TimeSpan heaterTime = TimeSpan.FromHours(heaters.Count > 0 ? heaters.Max(n => n.ReservoirHeater.MaxTime) : 3);
                Log("Thermal Disinfection started (" + nodes.Count + " nodes)");

                // 1: Vorheizen; ohne Heizungsmodul wird die Vorheizzeit abgewartet
                SetPhase(TDPhase.Phase1);
                Send(nodes, TdCommand.Start);
                if (heaters.Count > 0)
                    SendAndWait(heaters, TdCommand.BoilerStartPreheating, TdMsg.BoilerPreheatingFinished, heaterTime);
                else
                    Wait(TimeSpan.FromMinutes(td.PreHeat));

                // 2: Freigabe durch den Master
                SetPhase(TDPhase.Phase2);
                SendAndWait(masters, TdCommand.MasterStartRelease, TdMsg.MasterReleaseFinished, masterTime);

                // 3: Zirkulation, die Armaturen pulsen bis der Master fertig meldet
                SetPhase(TDPhase.Phase3);
                Send(fittings, TdCommand.FittingStartPulse);
                SendAndWait(masters, TdCommand.MasterStartCirculation, TdMsg.MasterCirculationFinished, masterTime);
                Send(fittings, TdCommand.FittingStopPulse);

                // 4: Schnellaufheizung (macht der Master selbst, Phase4QuickHeating)
                SetPhase(TDPhase.Phase4);

                // 5: Desinfektion an den Armaturen: Einwirkzeit + Sicherheitszeitfenster als Frist
                SetPhase(TDPhase.Phase5);
                SendAndWait(fittings, TdCommand.FittingStartTD, TdMsg.FittingTDFinished,
                    TimeSpan.FromMinutes((double)td.Einwirkzeit + td.Sicherheitszeitfenster));

                // 6: Kuehlen
                SetPhase(TDPhase.Phase6);
                Expect(fittings, TdMsg.FittingCoolingFinished);
                Send(fittings, TdCommand.FittingStartCooling);
                SendAndWait(masters, TdCommand.MasterStartCooling, TdMsg.MasterCoolingFinished, masterTime);
                WaitFor(fittings, masterTime);

                // 7: Nachheizen, dann Ende; die Phase bleibt Completed bis Stop
                SetPhase(TDPhase.Phase7);
                Wait(TimeSpan.FromMinutes(td.ReHeat));
                if (stopRequest)
                    return;
                Send(heaters, TdCommand.BoilerStopPreheating);
                Send(nodes, TdCommand.Stop);
                Isle.TD.Phase = TDPhase.Completed;
                Log("Thermal Disinfection finished");
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                Log("Thermal Disinfection error: " + ex.Message);
            }
        }

        private void SetPhase(TDPhase phase)
        {
            if (stopRequest)
                throw new OperationCanceledException();
            Isle.TD.Phase = phase;
            Isle.Info = Properties.Texte.Mode10 + " " + (int)phase;
            Log(Isle.Info);
        }

        private List<Node> GetNodes()
        {
            return Network.GetNodeList(Isle).Where(n => n.ECC != null && n.Group != (int)NodeGroup.Init).ToList();
        }

        private static List<Node> Heaters(List<Node> nodes)
        {
            return nodes.Where(n => n.Group == (int)NodeGroup.TdHeater).ToList();
        }

        private static void Send(List<Node> nodes, TdCommand cmd)
        {
            foreach (Node node in nodes)
                if (node.ECC != null && node.ECC.Handler != null)
                    node.ECC.Handler.Send(node.Serial, new byte[] { (byte)cmd, 0, 0, 0, 0, 0, 0, 0 });
        }

        private static void Expect(List<Node> nodes, TdMsg msg)
        {
            foreach (Node node in nodes)
            {
                node.Live.TdAck = false;
                node.Live.TdWaitForMsg = (byte)msg;
            }
        }

        private void SendAndWait(List<Node> nodes, TdCommand cmd, TdMsg msg, TimeSpan max)
        {
            Expect(nodes, msg);
            Send(nodes, cmd);
            WaitFor(nodes, max);
        }

        // wartet bis alle Knoten ihre Meldung geschickt haben, hoechstens max
        private void WaitFor(List<Node> nodes, TimeSpan max)
        {
            DateTime timeOut = DateTime.Now + max;
            while (nodes.Any(n => !n.Live.TdAck))
            {
                if (stopRequest)
                    throw new OperationCanceledException();
                if (DateTime.Now > timeOut)
                {
                    foreach (Node node in nodes.Where(n => !n.Live.TdAck))
                        Network.Host.Log(node, "Thermal Disinfection: no message " + (TdMsg)node.Live.TdWaitForMsg);
                    break;
                }
                Thread.Sleep(PollInterval);
            }
            foreach (Node node in nodes)
                node.Live.TdWaitForMsg = 0;
        }

        private void Wait(TimeSpan time)
        {
            DateTime end = DateTime.Now + time;
            while (DateTime.Now < end && !stopRequest)
                Thread.Sleep(PollInterval);
        }

        private void Log(string text)
        {
            Network.Host?.Log(Isle, text);
        }

        #region netzweite TD

        private static Thread netWideThread;
        private static volatile bool netWideStop;
        private static List<Hub> netWideHubs = new List<Hub>();

        public static bool NetWideTDRunning
        {
            get { return netWideThread != null && netWideThread.IsAlive; }
        }

        /// <summary>
        /// Startet die TD aller Ordner und ECCs mit TD.index >= 0, jeweils index Minuten nach dem Start
        /// (-1 = nicht in der netzweiten TD). Laeuft bis alle gestarteten TDs beendet sind.
        /// </summary>
        public static void StartNetWideTD()
        {
            if (NetWideTDRunning)
                return;
            netWideStop = false;
            lock (netWideHubs)
                netWideHubs.Clear();
            netWideThread = new Thread(NetWideRun) { IsBackground = true, Name = "TD netwide" };
            netWideThread.Start();
        }

        public static void StopNetWideTD(bool abort)
        {
            netWideStop = true;
            if (NetWideTDRunning && netWideThread != Thread.CurrentThread)
                netWideThread.Join(5 * PollInterval);
            lock (netWideHubs)
            {
                foreach (Hub hub in netWideHubs)
                    if (abort) hub.TD.Abort(); else hub.TD.Stop();
                netWideHubs.Clear();
            }
        }

        private static void NetWideRun()
        {
            DateTime start = DateTime.Now;
            List<Hub> hubs = Network.Folders.Concat(Network.ECCs).Where(h => h.TD.index >= 0).OrderBy(h => h.TD.index).ToList();
            foreach (Hub hub in hubs)
            {
                while (DateTime.Now < start.AddMinutes(hub.TD.index))
                {
                    if (netWideStop)
                        return;
                    Thread.Sleep(PollInterval);
                }
                if (netWideStop)
                    return;
                lock (netWideHubs)
                    netWideHubs.Add(hub);
                hub.TD.Start();
            }
            // laeuft, bis keine TD mehr aktiv ist (ECCs melden ihre Phase erst mit dem naechsten Status)
            DateTime grace = DateTime.Now.AddSeconds(30);
            while (!netWideStop && (DateTime.Now < grace || hubs.Any(h => h.TD.Phase != TDPhase.None && h.TD.Phase != TDPhase.Completed)))
                Thread.Sleep(PollInterval);
        }

        #endregion
    }
}
