// Stand-in for the device: an Ethernet controller (ECC) with a few modules behind it, for running and testing the
// manager without hardware. It speaks the UDP format described at the top of 001 EccHandler.cs, on 127.0.0.1 here.
// Start: mono EccSimulator.exe <own port> <manager address> <manager port> <module serial> [<module serial> ...]
// While it runs, a line with a module serial switches that module off/on, "t <serial> [sensor 1..3]" touches that
// module's fitting (sensor event; Identify ends), "ecc" switches the whole controller off/on, "q" ends it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using A3000;

namespace EccSimulator
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 4 || !int.TryParse(args[0], out int port) || !IPAddress.TryParse(args[1], out IPAddress manager)
                || !int.TryParse(args[2], out int managerPort))
            {
                Console.WriteLine("usage: EccSimulator <own port> <manager address> <manager port> <module serial> [...]");
                return 1;
            }
            string[] serials = new string[args.Length - 3];
            Array.Copy(args, 3, serials, 0, serials.Length);
            using (Controller ecc = new Controller(port, new IPEndPoint(manager, managerPort), serials))
            {
                Console.WriteLine("ECC simulator " + ecc.Serial + " on port " + ecc.Port + " -> " + ecc.Manager + ", modules " + string.Join(" ", ecc.Modules.Keys));
                string line;
                while ((line = Console.ReadLine()) != null && line.Trim() != "q")
                {
                    line = line.Trim().ToUpperInvariant();
                    string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (w.Length > 1 && w[0] == "T" && ecc.Modules.TryGetValue(w[1], out Module t))
                        t.Touch(w.Length > 2 && int.TryParse(w[2], out int sensor) ? sensor : 1);
                    else if (line == "ECC")
                        Console.WriteLine("ECC " + ((ecc.Powered = !ecc.Powered) ? "on" : "off"));
                    else if (ecc.Modules.TryGetValue(line, out Module m))
                        Console.WriteLine(m.Serial + " " + ((m.Powered = !m.Powered) ? "on" : "off"));
                }
                if (line == null)
                    Thread.Sleep(Timeout.Infinite);     // ohne Konsole (Hintergrund): laeuft bis zum Abbruch
            }
            return 0;
        }
    }

    /// <summary>The controller: forwards node telegrams to its modules, answers state/info requests, sends heartbeats.</summary>
    public class Controller : IDisposable
    {
        public readonly Dictionary<string, Module> Modules = new Dictionary<string, Module>();
        public bool Powered = true;
        public int Period = 1000;               // heartbeat period (ms)
        public readonly IPEndPoint Manager;
        public readonly byte[] MAC;
        public readonly string Serial;
        public IPAddress ConfiguredIP;
        public bool Multicast;
        public IPAddress DestinationIP;
        public int CleaningModeTime = 255;      // min
        public DateTime TdStart = DateTime.MaxValue;    // laufende TD seit; MaxValue = keine
        public int TdStep = 5000;               // Dauer einer TD-Phase (ms)
        private readonly UdpClient Socket;
        private readonly Thread Listener;
        private readonly Timer Beat;
        private bool Closed;

        public int Port => ((IPEndPoint)Socket.Client.LocalEndPoint).Port;

        public Controller(int port, IPEndPoint manager, IEnumerable<string> serials)
        {
            Manager = manager;
            DestinationIP = manager.Address;
            Socket = new UdpClient(new IPEndPoint(IPAddress.Any, port));
            Socket.Client.ReceiveTimeout = 200;
            MAC = new byte[] { 0x02, 0, 0, 0, (byte)(Port >> 8), (byte)Port };
            Serial = "SIM" + Port.ToString("00000");
            int n = 0;
            foreach (string s in serials)
            {
                Module m = new Module(this, Convert.ToInt32(s, 16).ToString("X6"), ++n);
                Modules[m.Serial] = m;
            }
            Listener = new Thread(Listen) { IsBackground = true, Name = "EccSimulator" };
            Listener.Start();
            Beat = new Timer(Heartbeats, null, Timeout.Infinite, Timeout.Infinite);
            Beat.Change(0, Timeout.Infinite);
        }

        public void Dispose()
        {
            Closed = true;
            Beat.Dispose();
            Listener.Join(1000);
            Socket.Close();
        }

        // TD-Phase 1..7 (7 = abgeschlossen), danach 0 = keine TD
        public int TdPhase
        {
            get
            {
                double ms = (DateTime.Now - TdStart).TotalMilliseconds;
                return ms < 0 || ms >= 7 * TdStep ? 0 : 1 + (int)(ms / TdStep);
            }
        }

        internal void Td(bool start)
        {
            if (start == (TdPhase > 0))
                return;
            TdStart = start ? DateTime.Now : DateTime.MaxValue;
            Console.WriteLine("TD " + (start ? "started" : "stopped"));
        }

        internal void Send(byte[] d)
        {
            if (Powered && !Closed)
                try { Socket.Send(d, d.Length, Manager); }
                catch (Exception ex) when (ex is SocketException || ex is ObjectDisposedException) { }
        }

        private void Heartbeats(object state)
        {
            if (Closed)
                return;
            foreach (Module m in Modules.Values)
                m.Heartbeat();
            try { Beat.Change(Period, Timeout.Infinite); }
            catch (ObjectDisposedException) { }
        }

        private void Listen()
        {
            IPEndPoint from = null;
            while (!Closed)
            {
                byte[] d;
                try { d = Socket.Receive(ref from); }
                catch (SocketException) { continue; }
                if (!Powered || d.Length < 4)
                    continue;
                try
                {
                    switch (d[0])
                    {
                        case EccHandler.NodeFrame:
                            if (Modules.TryGetValue((d[1] << 16 | d[2] << 8 | d[3]).ToString("X6"), out Module m) && m.Powered)
                            {
                                byte[] t = new byte[d.Length - 4];
                                Array.Copy(d, 4, t, 0, t.Length);
                                m.Command(t);
                            }
                            break;
                        // Spannung 24 V, keine USV, Netz ein, Eingaenge aus (low-aktiv), SD-Karte, kein Fehler, TD-Phase, TD aktiv/nicht aktiv
                        case CommHandler.EccState:
                            int td = TdPhase;
                            Send(new byte[] { CommHandler.EccState, 0, 0, 0, 0x02, 0xE8, 0x10, 0, 0xF0, 0, 0, 0, (byte)td, (byte)(td > 0 ? 1 : 2) });
                            break;
                        case EccHandler.EccInfo: Send(Info()); break;
                        case EccHandler.EccCleaning:
                            if (d.Length > 4)
                                Console.WriteLine("cleaning mode time " + (CleaningModeTime = d[4]) + " min");
                            break;
                        case EccHandler.EccConfig:
                            if (d.Length < 21 || !d.Skip(4).Take(6).SequenceEqual(MAC))
                                break;
                            ConfiguredIP = new IPAddress(d.Skip(10).Take(4).ToArray());
                            Multicast = d[14] != 0;
                            DestinationIP = Multicast ? new IPAddress(d.Skip(17).Take(4).ToArray()) : from.Address;
                            Console.WriteLine("new IP configuration " + ConfiguredIP + (Multicast ? " multicast " : " direct ") + DestinationIP + ":" + (d[15] << 8 | d[16]));
                            break;
                    }
                }
                catch (Exception ex) { Console.WriteLine(ex); }
            }
        }

        private byte[] Info()
        {
            List<byte> d = new List<byte> { EccHandler.EccInfo, 0, 0, 0 };
            d.AddRange(MAC);
            d.AddRange(new byte[] { 0x05, 0x00, 0, 50 });       // HWIdentNr 1280, FirmwareID 50
            d.AddRange(DestinationIP.GetAddressBytes());
            d.AddRange(new byte[] { (byte)(Manager.Port >> 8), (byte)Manager.Port });
            d.AddRange(Encoding.ASCII.GetBytes(Serial.PadRight(8, '\0').Substring(0, 8)));
            d.Add((byte)CleaningModeTime);
            d.AddRange(Encoding.ASCII.GetBytes("1.0.50"));
            return d.ToArray();
        }
    }
}
