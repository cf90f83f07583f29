/*
 * Shows InfoText with a countdown and closes itself with OK once TimeOut seconds have passed.
 * Callers set both public fields before showing the form, because OnLoad copies them into the
 * label and the counter and then starts the one-second timer.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using A3000.Manager.Properties;

namespace A3000.Manager
{
    /// <summary>
    /// Meldung mit Ablaufzeit: zeigt InfoText und schließt nach TimeOut Sekunden von selbst mit OK.
    /// Abbrechen schließt mit Cancel (der Aufrufer bricht dann ab).
    /// </summary>
    public class TimeOutMessageBox : Form
    {
        public string InfoText = string.Empty;
        public int TimeOut = 10;

        private IContainer components;
        private Label lInfo, lTime;
        private Button bOK, bCancel;
        private System.Windows.Forms.Timer timer;
        private int remaining;

        public TimeOutMessageBox()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            components = new Container();
            timer = new System.Windows.Forms.Timer(components);
            timer.Interval = 1000;
            timer.Tick += new EventHandler(timer_Tick);
            lInfo = new Label();
            lInfo.SetBounds(10, 10, 360, 90);
            lTime = new Label();
            lTime.SetBounds(10, 105, 360, 20);
            Controls.Add(lInfo);
            Controls.Add(lTime);
            bOK = DlgLayout.Button("OK", DialogResult.OK);
            bCancel = DlgLayout.Button("Cancel", DialogResult.Cancel);
            DlgLayout.Finish(this, 125, Application.ProductName, bOK, bCancel);
            AcceptButton = bOK;
            CancelButton = bCancel;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            lInfo.Text = InfoText;
            remaining = TimeOut;
            ShowRemaining();
            timer.Start();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // The counter is decremented before the test: with TimeOut 3 the label shows 3, then
            // 2, then 1, and the third tick closes with OK about three seconds after loading. A
            // TimeOut of 0 or less still waits one tick.
            if (--remaining > 0)
                ShowRemaining();
            else
            {
                timer.Stop();
                DialogResult = DialogResult.OK;
            }
        }

        private void ShowRemaining()
        {
            lTime.Text = remaining.ToString() + " " + Texte.Seconds;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
    }
}
