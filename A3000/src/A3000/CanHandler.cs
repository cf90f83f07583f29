using System;

namespace A3000
{
    /// <summary>
    /// Handler of the "CAN Bus" isle (HandlerMode.CAN). The code reaches it only through Network.GetCAN and the
    /// type tests in Node/Manager; no CAN device driver is part of the project, so this handler has no transport:
    /// Transmit sends nothing, nothing is received, and every command that waits for an ack returns false.
    /// </summary>
    public class CanHandler : CommHandler
    {
        public CanHandler()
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
