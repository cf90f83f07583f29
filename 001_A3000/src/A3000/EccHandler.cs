using System;

namespace A3000
{
    /// <summary>
    /// Transport to the Ethernet controllers (ECC) over UDP.
    /// (Skeleton; the UDP transport and the description of the wire format follow here.)
    /// Node telegrams and frames: see CommHandler's header.
    /// </summary>
    public class EccHandler : CommHandler
    {
        private int Port;
        private string MulticastIp;

        public EccHandler(int port, string multicastIp)
        {
            Port = port;
            MulticastIp = multicastIp;
        }

        public void Configure(int port, string multicastIp)
        {
            Port = port;
            MulticastIp = multicastIp;
        }

        public void ConfigureEcc(byte[] mac, string ip, bool b)
        {
        }

        public void ConfigureEcc(Hub hub, string ip, bool multicast)
        {
        }

        protected override void Transmit(Hub ecc, string serial, byte[] telegram)
        {
        }

        protected override void TransmitEcc(Hub ecc, byte[] telegram)
        {
        }
    }
}
