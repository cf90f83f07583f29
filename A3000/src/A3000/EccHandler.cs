using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace A3000
{
    /// <summary>
    /// Transport to the Ethernet controllers (ECC) over UDP. The manager listens on Configuration.EccPort (and joins
    /// Configuration.MulticastIp when that is a multicast group); an ECC sends to that port. The ECC's port is the source
    /// port of its datagrams, remembered in Hub.IP (Hub.Address = its IP, the key of Network.GetECC).
    /// Wire format: every datagram starts with a 4 byte header [kind, b1, b2, b3]:
    ///   kind 0x00 node:   [0, serial 24 bit BE, node payload]  both ways; the payload is the node telegram (to the ECC,
    ///                     command byte first, 8 bytes) or the node frame (from the ECC, CanMsg first), see CommHandler.
    ///   kind 0x01 state:  request [1,0,0,0] (CommHandler.CheckState); reply [1,0,0,0, volt 16 BE, in6, out7, in8, in9,
    ///                     error 16 BE, TD phase, TD status] (14 bytes, Hub.LiveState).
    ///   kind 0x02 event:  [2,0,0,0, event 16 BE] from the ECC (Hub.LiveEvent).
    ///   kind 0x03 info:   request [3,0,0,0] (sent while Hub.MAC is unknown); reply [3,0,0,0, MAC 6, HWIdentNr 16 BE,
    ///                     FirmwareID 16 BE, destination IP 4, destination port 16 BE, serial 8 ASCII (0-padded),
    ///                     cleaning mode time (min), firmware ASCII].
    ///   kind 0x04 config: [4,0,0,0, MAC 6, new IP 4, 1 = multicast / 0 = direct to the sender, manager port 16 BE,
    ///                     multicast group 4]; the ECC with that MAC takes it (ConfigureEcc).
    ///   kind 0x05 cleaning: [5,0,0,0, cleaning mode time (min)] to the ECC (SetCleaningModeTime); it keeps the value
    ///                     and reports it in its info reply (Hub.CleaningModeTime).
    /// Each ECC answers only what it can: a node datagram for an unknown serial is dropped.
    /// </summary>
    public class EccHandler : CommHandler
    {
        public const byte NodeFrame = 0x00, EccInfo = 0x03, EccConfig = 0x04, EccCleaning = 0x05;

        private int Port;
        private string MulticastIp;
        private UdpClient Socket;
        private Thread Listener;

        public EccHandler(int port, string multicastIp)
        {
            Port = port;
            MulticastIp = multicastIp;
        }

        public override void Start()
        {
            lock (this)
            {
                if (Socket != null)
                    return;
                UdpClient socket = new UdpClient(AddressFamily.InterNetwork);
                try
                {
                    // lange Lesevorgaenge kommen als dichte Folge kleiner Datagramme
                    socket.Client.ReceiveBufferSize = 1 << 20;
                    socket.Client.ReceiveTimeout = 200;
                    socket.Client.Bind(new IPEndPoint(IPAddress.Any, Port));
                    if (Group() != null)
                        socket.JoinMulticastGroup(Group());
                }
                catch (SocketException ex)
                {
                    socket.Close();
                    Network.Host?.Trace("ECC port " + Port + ": " + ex.Message, System.Drawing.Color.Red);
                    return;
                }
                Socket = socket;
                Listener = new Thread(Listen) { IsBackground = true, Name = "EccHandler " + Port };
                Listener.Start(socket);
            }
        }

        public override void Stop()
        {
            Thread listener;
            lock (this)
            {
                if (Socket == null)
                    return;
                Socket.Close();
                Socket = null;
                listener = Listener;
            }
            if (listener != Thread.CurrentThread)
                listener.Join(1000);
        }

        // new port / multicast group: the socket is bound anew
        public void Configure(int port, string multicastIp)
        {
            bool running = Socket != null;
            Stop();
            Port = port;
            MulticastIp = multicastIp;
            if (running)
                Start();
        }

        // "Reset ECC IP": the ECC is known only by its MAC; every ECC heard so far (and the multicast group) gets it
        public void ConfigureEcc(byte[] mac, string ip, bool b)
        {
            byte[] telegram = ConfigTelegram(mac, ip, b);
            if (telegram == null)
                return;
            foreach (Hub hub in Network.ECCs.ToArray())
                if (hub.Handler == this)
                    SendTo(hub.IP, telegram);
            if (Group() != null)
                SendTo(new IPEndPoint(Group(), Network.Configuration.ClientPort), telegram);
        }

        public void ConfigureEcc(Hub hub, string ip, bool multicast)
        {
            byte[] telegram = ConfigTelegram(hub.MAC, ip, multicast);
            if (telegram != null)
                SendTo(hub.IP, telegram);
        }

        public void SetCleaningModeTime(Hub hub)
        {
            SendTo(hub.IP, new byte[] { EccCleaning, 0, 0, 0, (byte)hub.CleaningModeTime });
        }

        private byte[] ConfigTelegram(byte[] mac, string ip, bool multicast)
        {
            if (mac == null || mac.Length != 6 || !IPAddress.TryParse(ip, out IPAddress address))
                return null;
            byte[] t = new byte[21];
            t[0] = EccConfig;
            Array.Copy(mac, 0, t, 4, 6);
            Array.Copy(address.GetAddressBytes(), 0, t, 10, 4);
            t[14] = (byte)(multicast ? 1 : 0);
            t[15] = (byte)(Port >> 8);
            t[16] = (byte)Port;
            Array.Copy((Group() ?? IPAddress.Any).GetAddressBytes(), 0, t, 17, 4);
            return t;
        }

        private IPAddress Group()
        {
            return IPAddress.TryParse(MulticastIp, out IPAddress ip) && ip.AddressFamily == AddressFamily.InterNetwork
                && (ip.GetAddressBytes()[0] & 0xF0) == 0xE0 ? ip : null;
        }

        protected override void Transmit(Hub ecc, string serial, byte[] telegram)
        {
            int snr = Convert.ToInt32(serial, 16);
            byte[] d = new byte[4 + telegram.Length];
            d[0] = NodeFrame;
            d[1] = (byte)(snr >> 16);
            d[2] = (byte)(snr >> 8);
            d[3] = (byte)snr;
            Array.Copy(telegram, 0, d, 4, telegram.Length);
            SendTo(ecc.IP, d);
        }

        protected override void TransmitEcc(Hub ecc, byte[] telegram)
        {
            SendTo(ecc.IP, telegram);
        }

        private void SendTo(IPEndPoint ep, byte[] d)
        {
            UdpClient socket = Socket;
            if (socket == null || ep == null)
                return;
            try { socket.Send(d, d.Length, ep); }
            catch (Exception ex) when (ex is SocketException || ex is ObjectDisposedException)
            {
                Console.WriteLine("EccHandler " + ep + ": " + ex.Message);
            }
        }

        private void Listen(object state)
        {
            UdpClient socket = (UdpClient)state;
            while (Socket == socket)
            {
                IPEndPoint from = null;
                byte[] d;
                try { d = socket.Receive(ref from); }
                catch (SocketException) { continue; }       // Timeout: Socket pruefen
                catch (ObjectDisposedException) { break; }
                try { Dispatch(from, d); }
                catch (Exception ex) { Console.WriteLine("EccHandler: " + ex); }
            }
        }

        private void Dispatch(IPEndPoint from, byte[] d)
        {
            // eigene Konfigurationstelegramme (ueber die Multicast-Gruppe zurueck) sind keine ECC
            if (d.Length < 4 || d[0] == EccConfig)
                return;
            // eine ECC, die sich zum ersten Mal meldet, wird ein Hub im Netz
            string address = from.Address.ToString();
            Hub ecc = Network.GetECC(address);
            bool isNew = ecc == null || ecc.Handler == null;
            if (isNew)
                ecc = Network.AddIsle(address, this);
            if (ecc.Handler != this)
                return;
            if (!from.Equals(ecc.IP))
                ecc.IP = from;
            // Kennung (MAC, Seriennummer, Firmware) erfragen: neu oder nach einem Verlust (PeriodicCheck loescht MAC)
            if (ecc.MAC == null && (isNew || d[0] == EccState))
                TransmitEcc(ecc, new byte[] { EccInfo, 0, 0, 0 });
            switch (d[0])
            {
                case NodeFrame:
                    byte[] frame = new byte[d.Length - 4];
                    Array.Copy(d, 4, frame, 0, frame.Length);
                    Receive(ecc, (d[1] << 16 | d[2] << 8 | d[3]).ToString("X6"), frame);
                    break;
                case EccInfo:
                    if (d.Length < 29)
                        return;
                    byte[] mac = new byte[6];
                    Array.Copy(d, 4, mac, 0, 6);
                    ecc.HWIdentNr = d[10] << 8 | d[11];
                    ecc.FirmwareID = (uint)(d[12] << 8 | d[13]);
                    byte[] ip = new byte[4];
                    Array.Copy(d, 14, ip, 0, 4);
                    ecc.DestinationIP = new IPAddress(ip);
                    ecc.DestinationPort = d[18] << 8 | d[19];
                    ecc.Serial = Encoding.ASCII.GetString(d, 20, 8).TrimEnd('\0');
                    ecc.CleaningModeTime = d[28];
                    ecc.Firmware = Encoding.ASCII.GetString(d, 29, d.Length - 29);
                    ecc.MAC = mac;
                    ReceiveEcc(ecc, d);
                    break;
                default:
                    ReceiveEcc(ecc, d);
                    break;
            }
        }
    }
}
