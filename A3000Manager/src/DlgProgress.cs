/*
 * The static ShowDialog forms build a dialog from a copied node list plus an optional config, file
 * or wait time, and Run shows it modally while Instance points at it. OnShown starts a background
 * worker thread and a 100 ms timer. The worker walks the nodes through DoNode, which dispatches to
 * Transfer or Flash, and writes status, done, percent, failed, error and result. The timer copies
 * those fields to the labels and the bar, and closes the dialog one tick after finished is set,
 * first reporting any failures. Stop and closing the window only set cancel, which the worker
 * polls between steps.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using A3000.Manager.Properties;

namespace A3000.Manager
{
    /// <summary>
    /// Fortschrittsdialog für Aufträge an Module. Die statischen ShowDialog-Formen öffnen ihn modal; ein
    /// Arbeitsthread führt den Auftrag über die Node-Funktionen (TransferData, Flash-Loader) Modul für Modul aus,
    /// ein Timer zeigt den Fortschritt. Ergebnis: OK = alles erledigt, Cancel = abgebrochen, Abort = Fehler
    /// (die Module, bei denen es scheiterte, werden danach gemeldet). Instance ist gesetzt, solange er offen ist.
    /// </summary>
    public class DlgProgress : Form
    {
        /// <summary>
        /// Work and DoNode pick their steps from the job, and JobText and FailedText pick their
        /// texts from it.
        /// </summary>
        public enum Jobs
        {
            Wait = 0,
            SendConfiguration = 1,
            SendBusSensorsRw = 2,
            Rename = 3,
            GetStatistic = 4,
            FlashLoad = 5,
            FlashSensorBus = 6,
            // GetOverview | GetConfiguration (= 96, Manager.NetTree.cs): gelesen wird, was die Gruppe des Moduls hat
            GetOverview = 32,
            GetConfiguration = 64,
            /// <summary>
            /// DoNode treats exactly the four values from 128 upwards as multiple, and it handles
            /// unreachable nodes in them separately.
            /// </summary>
            MultipleSendConfig = 128,
            MultipleReadOverview = 129,
            MultipleReadStatistic = 130,
            MultipleFlashLoad = 131
        }

        /// <summary>
        /// Run sets this to the dialog being shown and afterwards restores the previous value, so
        /// nested dialogs unwind correctly.
        /// </summary>
        public static DlgProgress Instance;

        // Auftrag
        private Jobs job;
        /// <summary>
        /// This is an own copy of the caller's list, so the worker iterates a list the caller
        /// cannot change.
        /// </summary>
        private List<Node> nodes;
        /// <summary>
        /// Send jobs write this configuration; when it is null, each node sends its own.
        /// </summary>
        private Node config;
        private string file;
        private int seconds;
        /// <summary>
        /// With oneSensor, only the sensor bus member sensorBusId is flashed, and boot becomes its
        /// reset flag.
        /// </summary>
        private bool oneSensor, boot;
        private uint sensorBusId;

        // Zustand des Arbeitsthreads, vom Timer angezeigt
        private volatile bool cancel, finished;
        /// <summary>
        /// It stays OK unless Work ends stopped (Cancel) or ends with an error or failed nodes
        /// (Abort).
        /// </summary>
        private DialogResult result = DialogResult.OK;
        private string status = string.Empty, error;
        /// <summary>
        /// done counts finished nodes and percent is the progress within the current node;
        /// timer_Tick combines the two into the bar value.
        /// </summary>
        private int done, percent;
        private Node current;
        /// <summary>
        /// The worker fills this list, and the timer reads it only after finished is set.
        /// </summary>
        private List<Node> failed = new List<Node>();

        private IContainer components;
        private Label lText, lStatus;
        private ProgressBar progress;
        private Button bStop;
        /// <summary>
        /// This is a WinForms timer, so its ticks run on the UI thread and may touch controls.
        /// </summary>
        private System.Windows.Forms.Timer timer;

        #region statische Aufrufe

        public static DialogResult ShowDialog(Jobs job, string text, Node node)
        {
            return Run(new DlgProgress(job, text, new List<Node> { node }, null, null));
        }

        public static DialogResult ShowDialog(Jobs job, string text, Node node, Node config)
        {
            return Run(new DlgProgress(job, text, new List<Node> { node }, config, null));
        }

        // Warten: seconds > 0 läuft ab (OK), 0 wartet, bis der Benutzer beendet
        public static DialogResult ShowDialog(Jobs job, string text, int seconds)
        {
            DlgProgress dlg = new DlgProgress(job, text, new List<Node>(), null, null);
            dlg.seconds = seconds;
            return Run(dlg);
        }

        // Lesen mehrerer Module ("") oder Flashen mehrerer Module mit der S19-Datei file
        public static DialogResult ShowDialog(Jobs job, List<Node> nodes, string file)
        {
            return Run(new DlgProgress(job, null, nodes, null, file));
        }

        // Konfiguration an mehrere Module senden: config oder, wenn null, die eigene jedes Moduls
        public static DialogResult ShowDialog(Jobs job, List<Node> nodes, Node config)
        {
            return Run(new DlgProgress(job, null, nodes, config, null));
        }

        // Flashen eines Moduls oder eines Sensorbus-Teilnehmers (sensorBusId, boot = mit Neustart)
        public static DialogResult ShowDialog(Jobs job, Node node, string file, uint sensorBusId, bool boot)
        {
            DlgProgress dlg = new DlgProgress(job, null, new List<Node> { node }, null, file);
            // For FlashSensorBus only sensorBusId is flashed; for FlashLoad, sensorBusId and boot
            // are ignored and DoNode flashes the module with reset.
            dlg.oneSensor = job == Jobs.FlashSensorBus;
            dlg.sensorBusId = sensorBusId;
            dlg.boot = boot;
            return Run(dlg);
        }

        /// <summary>
        /// It returns the modal result, and the previous Instance is restored and the dialog
        /// disposed even if ShowDialog throws.
        /// </summary>
        private static DialogResult Run(DlgProgress dlg)
        {
            DlgProgress previous = Instance;
            Instance = dlg;
            try
            {
                return dlg.ShowDialog();
            }
            finally
            {
                Instance = previous;
                dlg.Dispose();
            }
        }
        #endregion

        private DlgProgress(Jobs job, string text, List<Node> nodes, Node config, string file)
        {
            this.job = job;
            this.nodes = nodes == null ? new List<Node>() : new List<Node>(nodes);
            this.config = config;
            this.file = file;
            InitializeComponent();
            // An empty or null text falls back to a text derived from the job.
            lText.Text = string.IsNullOrEmpty(text) ? JobText() : text;
            bStop.Text = job == Jobs.Wait ? Texte.Stop : Texte.StopTransfers;
        }

        /// <summary>
        /// The controls are built in code. The timer belongs to components, so Dispose releases it.
        /// Stop is also the CancelButton, so Escape runs bStop_Click.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            timer = new System.Windows.Forms.Timer(components);
            timer.Interval = 100;
            timer.Tick += new EventHandler(timer_Tick);
            lText = new Label();
            lText.SetBounds(10, 10, 380, 40);
            lStatus = new Label();
            lStatus.SetBounds(10, 55, 380, 20);
            progress = new ProgressBar();
            progress.SetBounds(10, 80, 380, 20);
            bStop = new Button();
            bStop.SetBounds(290, 110, 100, 23);
            bStop.Click += new EventHandler(bStop_Click);
            Controls.AddRange(new Control[] { lText, lStatus, progress, bStop });
            ClientSize = new Size(400, 143);
            Text = Application.ProductName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            CancelButton = bStop;
        }

        /// <summary>
        /// Flash jobs show the file name and Wait shows nothing. Every read job, including the
        /// combined value 96, falls to the read-configuration text.
        /// </summary>
        private string JobText()
        {
            switch (job)
            {
                case Jobs.SendConfiguration:
                case Jobs.SendBusSensorsRw:
                case Jobs.MultipleSendConfig: return Texte.SendConfig;
                case Jobs.Rename: return Texte.NewName;
                case Jobs.GetStatistic:
                case Jobs.MultipleReadStatistic: return Texte.ReadStatistic;
                case Jobs.FlashLoad:
                case Jobs.FlashSensorBus:
                case Jobs.MultipleFlashLoad: return Path.GetFileName(file);
                case Jobs.Wait: return string.Empty;
                default: return Texte.ReadConfig;
            }
        }

        /// <summary>
        /// Work starts once the dialog is shown. An endless wait gets a marquee bar; otherwise the
        /// bar has 100 steps per node, e.g. 3 nodes give 300, and no nodes still give 100.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (job == Jobs.Wait && seconds == 0)
                progress.Style = ProgressBarStyle.Marquee;
            progress.Maximum = Math.Max(1, nodes.Count) * 100;
            Thread worker = new Thread(Work);
            // As a background thread, a worker that is still running does not keep the process
            // alive at exit.
            worker.IsBackground = true;
            worker.Name = "DlgProgress " + job.ToString();
            worker.Start();
            timer.Start();
        }

        /// <summary>
        /// This only requests a stop, which the worker notices at its next check. Every job except
        /// Wait disables the button after the first click.
        /// </summary>
        private void bStop_Click(object sender, EventArgs e)
        {
            cancel = true;
            bStop.Enabled = job == Jobs.Wait;
        }

        // Schließen nur, wenn der Auftrag beendet ist; sonst gilt es als Abbruch
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Any close before the worker sets finished, e.g. through the close box, is refused
            // and turned into a stop request. timer_Tick closes the dialog later by setting
            // DialogResult.
            if (!finished)
            {
                e.Cancel = true;
                cancel = true;
            }
            base.OnFormClosing(e);
        }

        private bool closing;
        private void timer_Tick(object sender, EventArgs e)
        {
            lStatus.Text = status;
            if (progress.Style != ProgressBarStyle.Marquee)
                progress.Value = Math.Min(progress.Maximum, done * 100 + Math.Max(0, Math.Min(100, percent)));
            if (!finished)
                return;
            // einen Takt später schließen, damit per BeginInvoke übergebene Daten vorher ankommen
            if (!closing)
            {
                closing = true;
                return;
            }
            timer.Stop();
            // The warning with the failed nodes and any error appears only when the user did not
            // stop; after a stop, the caller sees just the result.
            if (!cancel && (error != null || failed.Count > 0))
            {
                string text = FailedText();
                if (error != null)
                    text += "\n\n" + error;
                foreach (Node node in failed)
                    text += "\n" + node.Name + " (" + node.Serial + ")";
                MessageBox.Show(this, text, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // Setting DialogResult closes the modal dialog, and OnFormClosing lets it pass because
            // finished is already true.
            DialogResult = result;
        }

        /// <summary>
        /// The heading of the failure message depends on the job kind: send (Rename included),
        /// statistic read, flash, or otherwise configuration read.
        /// </summary>
        private string FailedText()
        {
            switch (job)
            {
                case Jobs.SendConfiguration:
                case Jobs.SendBusSensorsRw:
                case Jobs.Rename:
                case Jobs.MultipleSendConfig: return Texte.MultiSendFailed;
                case Jobs.GetStatistic:
                case Jobs.MultipleReadStatistic: return Texte.MultiReadFailed;
                case Jobs.FlashLoad:
                case Jobs.FlashSensorBus:
                case Jobs.MultipleFlashLoad: return Texte.MultiFlashFailed;
                default: return Texte.MultiReadConfigFailed;
            }
        }

        #region Arbeitsthread

        /// <summary>
        /// This runs on the worker thread. result, error and failed are all settled before
        /// finished, which is the flag the timer waits for.
        /// </summary>
        private void Work()
        {
            try
            {
                if (job == Jobs.Wait)
                    Wait();
                else
                {
                    List<KeyValuePair<int, byte[]>> image = null;
                    // The S-record file is read once before the loop, and a bad file throws here
                    // and ends the whole job with error.
                    if (job == Jobs.FlashLoad || job == Jobs.MultipleFlashLoad || job == Jobs.FlashSensorBus)
                        image = ReadS19(file);
                    // cancel is checked before each node, so a stop takes effect at the latest
                    // when the current node returns.
                    for (int i = 0; i < nodes.Count && !cancel; i++)
                    {
                        current = nodes[i];
                        done = i;
                        percent = 0;
                        // With more than one node, the status puts the position before the name,
                        // e.g. "2/5  ".
                        status = (nodes.Count > 1 ? (i + 1).ToString() + "/" + nodes.Count.ToString() + "  " : string.Empty) + current.Name;
                        bool ok;
                        try
                        {
                            ok = DoNode(current, image);
                        }
                        catch (Exception ex)
                        {
                            // An exception in one node is only logged and counts as a failure for
                            // it; the loop goes on with the next node.
                            Console.WriteLine("DlgProgress " + job.ToString() + " " + current.Serial + ": " + ex.Message);
                            ok = false;
                        }
                        // Nodes interrupted by a stop are not reported as failed.
                        if (!ok && !cancel)
                            failed.Add(current);
                    }
                    // All nodes are marked done, so the bar reaches its maximum before the dialog
                    // closes.
                    done = nodes.Count;
                    percent = 0;
                }
            }
            catch (Exception ex)
            {
                // An InvalidDataException comes from ReadS19 and already carries its prefix; other
                // exceptions get the general error prefix.
                error = ex is InvalidDataException ? ex.Message : Texte.Error + ": " + ex.Message;
            }
            // Stopping an endless wait is its normal end and yields OK, while any other stop
            // yields Cancel. Errors or failed nodes without a stop yield Abort.
            if (cancel)
                result = job == Jobs.Wait && seconds == 0 ? DialogResult.OK : DialogResult.Cancel;
            else if (error != null || failed.Count > 0)
                result = DialogResult.Abort;
            finished = true;
        }

        /// <summary>
        /// It polls every 50 ms until cancel, or with seconds &gt; 0 until that time has passed.
        /// For example, 10 s after 2.5 s gives left 7.5, a status of 8 seconds and percent 25.
        /// </summary>
        private void Wait()
        {
            DateTime start = DateTime.Now;
            while (!cancel)
            {
                if (seconds > 0)
                {
                    double left = seconds - (DateTime.Now - start).TotalSeconds;
                    if (left <= 0)
                        break;
                    status = Math.Ceiling(left).ToString() + " " + Texte.Seconds;
                    percent = (int)(100 - left * 100 / seconds);
                }
                Thread.Sleep(50);
            }
        }

        // ein Modul bearbeiten; false = gescheitert
        private bool DoNode(Node node, List<KeyValuePair<int, byte[]>> image)
        {
            // Only these four jobs check Alive; a single-node job goes straight to the switch.
            bool multiple = job == Jobs.MultipleSendConfig || job == Jobs.MultipleReadOverview || job == Jobs.MultipleReadStatistic || job == Jobs.MultipleFlashLoad;
            if (multiple && !node.Alive)
                // nicht erreichbare Module: Lesen entfällt, Senden und Flashen scheitern
                return job == Jobs.MultipleReadOverview || job == Jobs.MultipleReadStatistic;
            switch (job)
            {
                case Jobs.SendConfiguration:
                case Jobs.MultipleSendConfig:
                    // This sends the group's write parts with config, or with the node's own data
                    // when config is null.
                    return Transfer(node, WriteParts(node), config ?? node);
                case Jobs.SendBusSensorsRw:
                    return Transfer(node, Node.TransferParts.SetBusSensorRw, config ?? node);
                case Jobs.Rename:
                    // geschriebenen Namen gleich im Baum zeigen (im DEMO-Modus meldet ihn auch NodeRename)
                    if (!Transfer(node, Node.TransferParts.NodeName, node))
                        return false;
                    // When Network.Host is null, the tree is not told of the new name, but the
                    // rename still counts as done.
                    Network.Host?.NodeConfigurationChanged(node, false);
                    return true;
                case Jobs.GetStatistic:
                case Jobs.MultipleReadStatistic:
                    return Transfer(node, Node.TransferParts.Statistic, null);
                case Jobs.FlashLoad:
                case Jobs.MultipleFlashLoad:
                    // The module itself is flashed in application mode and restarted at the end.
                    return Flash(node, image, false, 0, true);
                case Jobs.FlashSensorBus:
                    if (oneSensor)
                        return Flash(node, image, true, sensorBusId, boot);
                    // Without oneSensor, every member is flashed in turn from a snapshot of the
                    // list, and members not marked FlashOnly are restarted. The first failure
                    // skips the remaining members.
                    foreach (Node.SensorBusMember member in node.SensorBusMembers.ToArray())
                        if (!Flash(node, image, true, (uint)member.Address, !member.FlashOnly))
                            return false;
                    return true;
                default:
                    // GetOverview, GetConfiguration, beides (96), MultipleReadOverview
                    return Transfer(node, ReadParts(node), null);
            }
        }

        // Konfigurationsteile je Gruppe: Aquapay-Master 12, TD-Master 13, Speicherheizung 14, sonst Armaturenmodul
        private static Node.TransferParts ReadParts(Node node)
        {
            switch (node.Group)
            {
                case 12: return Node.TransferParts.AMConfig;
                case 13: return Node.TransferParts.TMConfig;
                case 14: return Node.TransferParts.THConfig;
                default: return Node.TransferParts.EMConfig | Node.TransferParts.Sensors;
            }
        }

        /// <summary>
        /// This uses the same group split as ReadParts, but with the write parts.
        /// </summary>
        private static Node.TransferParts WriteParts(Node node)
        {
            switch (node.Group)
            {
                case 12: return Node.TransferParts.WriteAMConfig;
                case 13: return Node.TransferParts.WriteTMConfig;
                case 14: return Node.TransferParts.WriteTHConfig;
                default: return Node.TransferParts.WriteConfig;
            }
        }

        // startet Node.TransferData (wartet eine laufende Übertragung ab) und verfolgt sie bis zum Ende
        private bool Transfer(Node node, Node.TransferParts parts, Node config)
        {
            // total stays 0 if the count throws; the transfer still runs, but percent is not
            // updated for this node.
            int total = 0;
            try
            {
                // GetTransferCount is asked without the sensor part, and sensors are added as 64
                // further items.
                total = node.GetTransferCount(parts & ~Node.TransferParts.Sensors) + ((parts & Node.TransferParts.Sensors) != 0 ? 64 : 0);
            }
            catch (Exception)
            {
            }
            // In the start phase, TransferData returns false while the node cannot start. It is
            // retried every 50 ms until it starts, a stop arrives, 30 s pass, or the sixth check
            // finds the node not working.
            DateTime limit = DateTime.Now.AddSeconds(30);
            int idle = 0;
            while (!node.TransferData(parts, config))
            {
                if (cancel || DateTime.Now > limit || (!node.Working && ++idle > 5))
                    return false;
                Thread.Sleep(50);
            }
            // In the follow phase, Working is polled every 20 ms, and a stop aborts the transfer
            // on the node before returning false.
            while (node.Working)
            {
                if (cancel)
                {
                    node.StopTransfer();
                    return false;
                }
                if (total > 0)
                    percent = Math.Min(99, node.TransferedDataCount * 100 / total);
                Thread.Sleep(20);
            }
            // A transfer that ran to its end succeeds unless the node reports a transfer error.
            return !node.TransferError;
        }

        // Flash-Loader starten (Löschen), Datenblöcke schreiben, beenden
        private bool Flash(Node node, List<KeyValuePair<int, byte[]>> image, bool sensor, uint sensorSnr, bool reset)
        {
            // The status prefix names the current node and, for a sensor member, its number as six
            // hex digits, e.g. 0x2F shows as "00002F".
            string who = current.Name + (sensor ? " S " + sensorSnr.ToString("X6") : string.Empty) + ": ";
            status = who + Texte.FlErase;
            if (!(sensor ? node.StartSensorBusFlashLoader(sensorSnr, reset) : node.StartFlashLoader(CommHandler.FlashMode.Application, node.Summary.LoaderVersion)))
                return false;
            int total = 0, written = 0;
            foreach (KeyValuePair<int, byte[]> block in image)
                total += block.Value.Length;
            status = who + Texte.FlWrite;
            // Each block goes out in pieces of at most 48 bytes at block address plus offset. For
            // example, 100 bytes at 0x1000 go as 48 at 0x1000, 48 at 0x1030 and 4 at 0x1060.
            foreach (KeyValuePair<int, byte[]> block in image)
                for (int pos = 0; pos < block.Value.Length; pos += 48)
                {
                    // A stop is honoured before every piece.
                    if (cancel)
                        return false;
                    byte[] data = new byte[Math.Min(48, block.Value.Length - pos)];
                    Array.Copy(block.Value, pos, data, 0, data.Length);
                    if (!(sensor ? node.WriteSensorBusFlashData(block.Key + pos, data) : node.WriteFlashData(block.Key + pos, data)))
                        return false;
                    written += data.Length;
                    // This is capped at 99 like Transfer, and Math.Max avoids a division by zero
                    // for an image without data.
                    percent = Math.Min(99, written * 100 / Math.Max(1, total));
                }
            status = who + Texte.FlEnd;
            // reset reaches only the module's end call; for sensor members it was already passed
            // to the start call.
            return sensor ? node.EndSensorBusFlashLoader() : node.EndFlashLoader(reset);
        }

        /// <summary>
        /// Liest eine Motorola-S-Record-Datei (S1/S2/S3 mit Prüfsumme) in zusammenhängende Blöcke (Adresse, Daten).
        /// Adressen über 24 Bit passen nicht in die Flash-Telegramme (FlWrongAdr).
        /// </summary>
        public static List<KeyValuePair<int, byte[]>> ReadS19(string fileName)
        {
            // addresses[i] is the start address of blocks[i], and the two lists grow together.
            List<int> addresses = new List<int>();
            List<List<byte>> blocks = new List<List<byte>>();
            foreach (string raw in File.ReadAllLines(fileName))
            {
                string line = raw.Trim();
                // Only S1, S2 and S3 data records are used; other record types and any other line
                // are skipped.
                if (line.Length < 4 || line[0] != 'S' || line[1] < '1' || line[1] > '3')
                    continue;
                // The number of address bytes is 2 for S1, 3 for S2 and 4 for S3.
                int adrLength = line[1] - '0' + 1;
                // The hex pairs after the type are the count byte, the address, the data and the
                // checksum.
                byte[] record = new byte[(line.Length - 2) / 2];
                int sum = 0;
                for (int i = 0; i < record.Length; i++)
                {
                    record[i] = Convert.ToByte(line.Substring(2 + 2 * i, 2), 16);
                    sum += record[i];
                }
                // The count byte must equal the number of bytes after it, all bytes including the
                // checksum must sum to 0xFF modulo 256, and the record must hold at least the
                // address and the checksum.
                if (record[0] != record.Length - 1 || (sum & 0xFF) != 0xFF || record.Length < adrLength + 2)
                    throw new InvalidDataException(Texte.Error + ": " + line);
                int address = 0;
                for (int i = 1; i <= adrLength; i++)
                    address = (address << 8) | record[i];
                // A four-byte address above 0x7FFFFFFF turns negative through the shift, and both
                // it and anything above 24 bits are rejected.
                if (address < 0 || address > 0xFFFFFF)
                    throw new InvalidDataException(Texte.FlWrongAdr + ": " + line);
                int last = blocks.Count - 1;
                // A record extends the last block when it starts right after that block's end. For
                // example, a 16-byte block at 0x1000 takes a record at 0x1010, while one at 0x1020
                // opens a new block.
                if (last < 0 || addresses[last] + blocks[last].Count != address)
                {
                    addresses.Add(address);
                    blocks.Add(new List<byte>());
                    last++;
                }
                // The data bytes lie between the address and the final checksum byte.
                for (int i = adrLength + 1; i < record.Length - 1; i++)
                    blocks[last].Add(record[i]);
            }
            List<KeyValuePair<int, byte[]>> image = new List<KeyValuePair<int, byte[]>>();
            for (int i = 0; i < blocks.Count; i++)
                image.Add(new KeyValuePair<int, byte[]>(addresses[i], blocks[i].ToArray()));
            return image;
        }
        #endregion

        /// <summary>
        /// This releases components, which owns the timer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
    }
}
