/*
 * Lays out an ECC settings dialog whose controls are public, so the caller fills them before
 * showing it and reads them back after OK.
 */
using System;
using System.Windows.Forms;
using A3000.Manager.Properties;

namespace A3000.Manager
{
    /// <summary>
    /// Einstellungen einer ECC: MAC und Seriennummer (nur Anzeige), Port, IP-Adresse, Ziel-IP, direkter Versand,
    /// Multicast und die Reinigungsmodus-Zeit.
    /// </summary>
    public class DlgAddECC : Form
    {
        public TextBox cMAC, cSerial, cPort, cIP, tbDestIP;
        public CheckBox cSendDirect, cMulticast;
        /// <summary>
        /// Limited to 0..255 by the layout helper.
        /// </summary>
        public IncNumericUpDown nicCleaningModeTime;

        public DlgAddECC()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            int y = 10;
            cMAC = new TextBox();
            cMAC.ReadOnly = true;
            cSerial = new TextBox();
            cSerial.ReadOnly = true;
            cPort = new TextBox();
            cIP = new TextBox();
            tbDestIP = new TextBox();
            cSendDirect = new CheckBox();
            cSendDirect.Text = "Send directly to this computer";
            cMulticast = new CheckBox();
            cMulticast.Text = "Multicast";
            nicCleaningModeTime = (IncNumericUpDown)DlgLayout.Numeric(new IncNumericUpDown(), 0, 255);
            DlgLayout.Row(this, ref y, "MAC", cMAC);
            DlgLayout.Row(this, ref y, "Serial number", cSerial);
            DlgLayout.Row(this, ref y, "Port", cPort);
            DlgLayout.Row(this, ref y, "IP address", cIP);
            DlgLayout.Row(this, ref y, "Destination IP", tbDestIP);
            DlgLayout.Field(this, ref y, cSendDirect, 10);
            DlgLayout.Field(this, ref y, cMulticast, 10);
            DlgLayout.Row(this, ref y, Texte.ProtEcc03CleaningTime, nicCleaningModeTime);
            Button bOK = DlgLayout.Button("OK", DialogResult.OK), bCancel = DlgLayout.Button("Cancel", DialogResult.Cancel);
            DlgLayout.Finish(this, y, "ECC", bOK, bCancel);
            AcceptButton = bOK;
            CancelButton = bCancel;
        }
    }
}
