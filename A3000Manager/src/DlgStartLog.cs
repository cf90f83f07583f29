/*
 * A modal OK/Cancel dialog with two grid-stepping number fields, limited to 1..1440 and 10..60,
 * which the caller presets and reads back directly.
 */
using System;
using System.Windows.Forms;

namespace A3000.Manager
{
    /// <summary>
    /// Intervalle der Statistik-Aufzeichnung: logInterval in Minuten, logIntervalTD (Aufzeichnung während
    /// der thermischen Desinfektion) in Sekunden; gleiche Grenzen wie im Optionsdialog.
    /// </summary>
    public class DlgStartLog : Form
    {
        public IncNumericUpDown logInterval, logIntervalTD;

        public DlgStartLog()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            int y = 10;
            logInterval = (IncNumericUpDown)DlgLayout.Numeric(new IncNumericUpDown(), 1, 1440);
            logIntervalTD = (IncNumericUpDown)DlgLayout.Numeric(new IncNumericUpDown(), 10, 60);
            DlgLayout.Row(this, ref y, "Logging interval (minutes)", logInterval);
            DlgLayout.Row(this, ref y, "TD logging interval (seconds)", logIntervalTD);
            Button bOK = DlgLayout.Button("OK", DialogResult.OK), bCancel = DlgLayout.Button("Cancel", DialogResult.Cancel);
            DlgLayout.Finish(this, y, A3000.Manager.Properties.Texte.LogStatistics, bOK, bCancel);
            AcceptButton = bOK;
            CancelButton = bCancel;
        }
    }
}
