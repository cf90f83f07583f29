/*
 * A modal OK/Cancel dialog whose public controls the caller fills and reads: three time fields
 * starting at 1, 0 and 1 with 240 as upper limit, a grid-stepping field 0..360, and a confirmation
 * box.
 */
using System;
using System.Windows.Forms;
using A3000.Manager.Properties;

namespace A3000.Manager
{
    /// <summary>
    /// Einstellungen der thermischen Desinfektion einer ECC: Vorheiz-, Nachheiz- und Einwirkzeit,
    /// Sicherheitszeitfenster und Bestätigung an der ECC. Die Maxima von cZyk und nicSicherheit setzt der Aufrufer.
    /// </summary>
    public class DlgStartTD : Form
    {
        public NumericUpDown cPreHeat, cReHeat, cZyk;
        public IncNumericUpDown nicSicherheit;
        public CheckBox chkConfirmTD;

        public DlgStartTD()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            int y = 10;
            cPreHeat = DlgLayout.Numeric(new NumericUpDown(), 1, 240);
            cReHeat = DlgLayout.Numeric(new NumericUpDown(), 0, 240);
            cZyk = DlgLayout.Numeric(new NumericUpDown(), 1, 240);
            nicSicherheit = (IncNumericUpDown)DlgLayout.Numeric(new IncNumericUpDown(), 0, 360);
            chkConfirmTD = new CheckBox();
            chkConfirmTD.Text = Texte.ProtEcc08ConfirmTDECC;
            DlgLayout.Row(this, ref y, Texte.ProtEcc04TDPreheatingTime, cPreHeat);
            DlgLayout.Row(this, ref y, Texte.ProtEcc05TDReheatingTime, cReHeat);
            DlgLayout.Row(this, ref y, Texte.ProtEcc06TDTreatmentTime, cZyk);
            DlgLayout.Row(this, ref y, Texte.ProtEcc07TDSecurityWindow, nicSicherheit);
            DlgLayout.Field(this, ref y, chkConfirmTD, 10);
            Button bOK = DlgLayout.Button("OK", DialogResult.OK), bCancel = DlgLayout.Button("Cancel", DialogResult.Cancel);
            DlgLayout.Finish(this, y, Texte.StartTD, bOK, bCancel);
            AcceptButton = bOK;
            CancelButton = bCancel;
        }
    }
}
