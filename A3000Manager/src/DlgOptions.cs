/*
 * Shows a fixed-size settings dialog whose pages are stacked panels, switched by the tree on the
 * left. The OK and Cancel buttons close it with the matching DialogResult. The caller sets
 * LoggingFolder and StatisticsFolder before showing it. The Load handler copies those into
 * read-only text boxes, selects the level page and calls SetLevel, which locks or hides groups by
 * Manager.RunMode. Most controls are public fields, so other code reads and sets the settings
 * through them directly, while checkbox handlers keep the background-image options enabled in a
 * chain and the play buttons preview the chosen system sound.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using A3000.Manager.Properties;


namespace A3000.Manager
{
    /// <summary>
    /// All logic lives in event handlers wired inside InitializeComponent, so renaming a handler
    /// means changing its wiring there too.
    /// </summary>
    public class DlgOptions : Form
    {
        // Mitglieder
        public string LoggingFolder;
        /// <summary>
        /// Together with LoggingFolder above, holds the folder that the matching read-only text box
        /// shows; the change and standard buttons always set the field and the box in one
        /// assignment, so after closing both agree.
        /// </summary>
        public string StatisticsFolder;

        /// <summary>
        /// Disposed in Dispose when set; InitializeComponent does not assign it, so it stays null
        /// and the null check there skips it.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Carries DialogResult.OK and is the AcceptButton, so Enter or a click closes the dialog
        /// with OK without any handler in this class running.
        /// </summary>
        private Button bOK;
        private Button bCancel;
        private GroupBox gbStartWorkLevel;
        /// <summary>
        /// Checked by default; with rbStartModeExpert hidden below Expert, the user and customer
        /// choices remain.
        /// </summary>
        public RadioButton rbStartModeUser;
        public RadioButton rbStartModeCustomer;
        public RadioButton rbStartModeExpert;
        private GroupBox gbIntMode;
        public RadioButton rbIntModeDemo;
        /// <summary>
        /// Visible only in Expert mode; rbIntModeEcc is the one checked by default.
        /// </summary>
        public RadioButton rbIntModeCan;
        public RadioButton rbIntModeEcc;
        private TreeView tvOptions;
        private Panel pInterface;
        private Panel pLevel;
        private Panel pLook;
        private GroupBox gbNwBackground;
        private GroupBox groupBox2;
        public CheckBox cbAutoExpand;
        public CheckBox cbNwBackground;
        private Panel pProject;
        private GroupBox gbProject;
        public CheckBox cbAutoProject;
        private GroupBox gbEthernetConfig;
        /// <summary>
        /// Free text; nothing here checks its format.
        /// </summary>
        public TextBox cMultiCast;
        private Label label1;
        private Label label2;
        /// <summary>
        /// Limited to 0 through 65535, default 1234.
        /// </summary>
        public NumericUpDown cPort;
        private Panel pStatistics;
        private GroupBox gbLogFunctionStatistics;
        private Label label3;
        private Label label6;
        /// <summary>
        /// Range 10 to 60 with default 20, while logInterval below runs 1 to 1440 with default 10.
        /// </summary>
        public IncNumericUpDown logIntervalTD;
        public IncNumericUpDown logInterval;
        private Panel pLanguage;
        /// <summary>
        /// Each language button shows a flag image from the project resources; the suffixes in the
        /// names are not read by any code in this class.
        /// </summary>
        public RadioButton rbSV_0x001D;
        public RadioButton rbPL_0x0015;
        public RadioButton rbNL_0x0013;
        public RadioButton rbIT_0x0010;
        public RadioButton rbFR_0x000C;
        public RadioButton rbFI_0x000B;
        public RadioButton rbEN_0x0009;
        public RadioButton rbES_0x000A;
        public RadioButton rbDE_0x0007;
        public RadioButton rbHM_0x0000;
        public RadioButton rbDA_0x0006;
        public RadioButton rbCS_0x0005;
        public CheckBox cbNwExBackground;
        private Button bNwExBackgroundPath;
        public TextBox tbNwExBackgroundPath;
        private GroupBox gbFtBackground;
        private Button bFtExBackgroundPath;
        public TextBox tbFtExBackgroundPath;
        public CheckBox cbFtExBackground;
        public CheckBox cbFtBackground;
        private Panel pLine;
        private Label lFtLayout;
        private Label lNwLayout;
        /// <summary>
        /// Both layout lists are drop-down-only with five resource items, so the user cannot type a
        /// value.
        /// </summary>
        public ComboBox cbFtLayout;
        public ComboBox cbNwLayout;
        private GroupBox gbCalculaition;
        private Label label7;
        /// <summary>
        /// One decimal place with step 0.1 (the decimal's scale bits give 1 over 10), default 9.
        /// </summary>
        public IncNumericUpDown nudFlowRate;
        private Label label4;
        private Label label5;
        /// <summary>
        /// Two decimal places with step 0.01; energy starts at 0, water at 4.
        /// </summary>
        public IncNumericUpDown nudEnergyCosts;
        public IncNumericUpDown nudWaterCosts;
        private GroupBox gbNetworkLogging;
        public CheckBox chbNetworkLogging;
        /// <summary>
        /// Read-only, so the buttons beside it are the only way to change the path.
        /// </summary>
        private TextBox tbNetworkLoggingPath;
        private Button bNetworkLoggingOpenFolder;
        private Label lNetworkLoggingPath;
        private Button bNetworkLoggingChangeFolder;
        public CheckBox cbLogStatistics;
        private Button bStatisticsLoggingChangeFolder;
        private TextBox tbStatisticsLoggingPath;
        private Button bStatisticsLoggingOpenFolder;
        private Label lStatisticsLoggingPath;
        private Panel panel1;
        private Label label8;
        private Button bNetworkLoggingStandardFolder;
        private Button bStatisticsLoggingStandardFolder;
        private GroupBox gbLanguage;
        private GroupBox gbMonitoring;
        /// <summary>
        /// Together with chbDump, lives in gbMonitoring, which SetLevel hides below Expert.
        /// </summary>
        public CheckBox chbMonitor;
        public CheckBox chbDump;
        private Panel pSound;
        private GroupBox gbSoundSensor;
        /// <summary>
        /// Each Sound list has six items whose index chooses the sound in bSoundPlay_Click, while
        /// the four-item Select lists are not read in this class.
        /// </summary>
        public ComboBox cbSoundSensorSound;
        public ComboBox cbSoundSensorSelect;
        private Button bSoundSensorPlay;
        private GroupBox gbSoundActor;
        public ComboBox cbSoundActorSound;
        public ComboBox cbSoundActorSelect;
        private Button bSoundActorPlay;
        private GroupBox gbSoundWarning;
        public ComboBox cbSoundWarningSound;
        public ComboBox cbSoundWarningSelect;
        private Button bSoundWarningPlay;
        public RadioButton rbRU_0x0019;
        private GroupBox gbAutostart;
        public CheckBox cbAutostartActiv;
        private Label label9;
        /// <summary>
        /// Range 1 to 300, default 15.
        /// </summary>
        public NumericUpDown nudAutostartDelayTime;
        private GroupBox groupBoxEasyButton;
        public RadioButton radioButtonEasyHygiene;
        public RadioButton radioButtonEasyModeStandby;
        public RadioButton radioButtonEasyModeCleaning;
        public RadioButton radioButtonEasyConditionSetAB;
        public RadioButton radioButtonEasyModeOnOff;
        public RadioButton radioButtonEasyButtonNone;

        // Konstruktoren

        // DlgOptions
        public DlgOptions()
        {
            // Builds every control and wires all handlers, so it must run before any other member
            // touches a control.
            InitializeComponent();
        }

        // SetLevel
        public void SetLevel()
        {
            // StartModeExpert
            rbStartModeExpert.Visible = (Manager.RunMode == Manager.A3kRunMode.Expert);

            // StartMode
            foreach (Control ctrl in gbStartWorkLevel.Controls)
            {
                // Locking depends on the declaration order of A3kRunMode. A group is editable only
                // when the current level's value is at or below Technician, so reordering that
                // enum changes who may edit these settings. Every group below uses the same test.
                ctrl.Enabled = Manager.RunMode <= Manager.A3kRunMode.Technician;
            }

            // Autostart
            foreach (Control ctrl in gbAutostart.Controls)
            {
                ctrl.Enabled = Manager.RunMode <= Manager.A3kRunMode.Technician;
            }

            // Monitoring
            gbMonitoring.Visible = (Manager.RunMode == Manager.A3kRunMode.Expert);

            // The easy-button choices get the same lock as the other groups, but unlike
            // gbMonitoring they are never hidden.
            foreach (Control ctrl in groupBoxEasyButton.Controls)
            {
                ctrl.Enabled = Manager.RunMode <= Manager.A3kRunMode.Technician;
            }


            // IntMode
            rbIntModeCan.Visible = Manager.RunMode == Manager.A3kRunMode.Expert;

            // EthernetConfig
            foreach (Control ctrl in gbEthernetConfig.Controls)
            {
                ctrl.Enabled = Manager.RunMode <= Manager.A3kRunMode.Technician;
            }

            // NetworkLogging
            foreach (Control ctrl in gbNetworkLogging.Controls)
            {
                ctrl.Enabled = Manager.RunMode <= Manager.A3kRunMode.Technician;
            }

            // NwBackground
            foreach (Control ctrl in gbNwBackground.Controls)
            {
                ctrl.Enabled = Manager.RunMode <= Manager.A3kRunMode.Technician;
            }

            // Reapplies the chain after the loop just enabled every control: the external-image
            // option is usable only while the background box is both enabled and checked. A
            // Technician with the background off therefore sees it greyed, and a locked level
            // keeps it disabled.
            cbNwExBackground.Enabled = cbNwBackground.Enabled && cbNwBackground.Checked;
            // Chained assignment gives the path box and browse button the same result, which needs
            // the external checkbox itself enabled and checked.
            tbNwExBackgroundPath.Enabled = bNwExBackgroundPath.Enabled = cbNwExBackground.Enabled && cbNwExBackground.Checked;

            // FtBackground
            foreach (Control ctrl in gbFtBackground.Controls)
            {
                ctrl.Enabled = Manager.RunMode <= Manager.A3kRunMode.Technician;
            }

            // Same chain as for the first background group.
            cbFtExBackground.Enabled = cbFtBackground.Enabled && cbFtBackground.Checked;
            tbFtExBackgroundPath.Enabled = bFtExBackgroundPath.Enabled = cbFtExBackground.Enabled && cbFtExBackground.Checked;

            // Sound
            foreach (Control ctrl in gbSoundActor.Controls)
            {
                ctrl.Enabled = Manager.RunMode <= Manager.A3kRunMode.Technician;
            }
            foreach (Control ctrl in gbSoundSensor.Controls)
            {
                ctrl.Enabled = Manager.RunMode <= Manager.A3kRunMode.Technician;
            }
            foreach (Control ctrl in gbSoundWarning.Controls)
            {
                ctrl.Enabled = Manager.RunMode <= Manager.A3kRunMode.Technician;
            }

            // Project
            foreach (Control ctrl in gbProject.Controls)
            {
                ctrl.Enabled = Manager.RunMode <= Manager.A3kRunMode.Technician;
            }

            // Statistics
            foreach (Control ctrl in gbLogFunctionStatistics.Controls)
            {
                ctrl.Enabled = Manager.RunMode <= Manager.A3kRunMode.Technician;
            }

            foreach (Control ctrl in gbCalculaition.Controls)
            {
                ctrl.Enabled = Manager.RunMode <= Manager.A3kRunMode.Technician;
            }



            // Language
            foreach (Control ctrl in gbLanguage.Controls)
            {
                // The language buttons follow the same level lock as the other groups.
                ctrl.Enabled = Manager.RunMode <= Manager.A3kRunMode.Technician;
            }
        }

        // Methoden

        // DlgOptions_Load
        private void DlgOptions_Load(object sender, EventArgs e)
        {
            // Logging - Ordnerpfade übernehmen
            tbNetworkLoggingPath.Text = LoggingFolder;
            // Both path boxes are read-only, so these fields are the only source of the paths
            // shown.
            tbStatisticsLoggingPath.Text = StatisticsFolder;

            // Level
            tvOptions.SelectedNode = tvOptions.Nodes["tvnLevel"];
            // Selecting the node raises AfterSelect, which brings pLevel to the front; SetLevel
            // then locks groups on every page at once, so the visible page does not matter.
            SetLevel();

            // Fokus auf TreeView setzen
            tvOptions.Focus();
        }

        // tvOptions_AfterSelect
        private void tvOptions_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Every page occupies the same area, so bringing one panel to the front is all the
            // switching there is; a node name not listed here leaves the current panel in front.
            switch (tvOptions.SelectedNode.Name)
            {
                case "tvnLevel":
                    pLevel.BringToFront();
                    break;

                case "tvnNetwork":
                    pInterface.BringToFront();
                    break;

                case "tvnLook":
                    pLook.BringToFront();
                    break;

                case "tvnSound":
                    pSound.BringToFront();
                    break;

                case "tvnProject":
                    pProject.BringToFront();
                    break;

                case "tvnStatistics":
                    pStatistics.BringToFront();
                    break;

                case "tvnLanguage":
                    pLanguage.BringToFront();
                    break;

            }
        }

        // bNwImagePath_Click
        private void bNwImagePath_Click(object sender, EventArgs e)
        {
            // On OK the full file path goes into the text box and the file's folder becomes
            // Manager.WorkDirectory, which is where browsing starts the next time the text box is
            // empty. Cancel changes neither.
            OpenFileDialog dlg = new OpenFileDialog();

            dlg.Title = cbNwExBackground.Text;
            dlg.Filter = Texte.ImageFiles + " (*.JPG;*.JPEG;*.PNG;*.BMP;*.GIF)|*.JPG;*.JPEG;*.PNG;*.BMP;*.GIF";
            dlg.InitialDirectory = (tbNwExBackgroundPath.Text == string.Empty) ? Manager.WorkDirectory : tbNwExBackgroundPath.Text;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                tbNwExBackgroundPath.Text = dlg.FileName;
                FileInfo fi = new FileInfo(dlg.FileName);
                Manager.WorkDirectory = fi.DirectoryName;
            }
        }

        // bFtExBackgroundPath
        private void bFtExBackgroundPath_Click(object sender, EventArgs e)
        {
            // Same flow as bNwImagePath_Click, for the second background group.
            OpenFileDialog dlg = new OpenFileDialog();

            dlg.Title = cbFtExBackground.Text;
            dlg.Filter = Texte.ImageFiles + " (*.JPG;*.JPEG;*.PNG;*.BMP;*.GIF)|*.JPG;*.JPEG;*.PNG;*.BMP;*.GIF";
            dlg.InitialDirectory = (tbFtExBackgroundPath.Text == string.Empty) ? Manager.WorkDirectory : tbFtExBackgroundPath.Text;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                tbFtExBackgroundPath.Text = dlg.FileName;
                FileInfo fi = new FileInfo(dlg.FileName);
                Manager.WorkDirectory = fi.DirectoryName;
            }
        }

        // cbNwBackground_CheckStateChanged
        private void cbNwBackground_CheckStateChanged(object sender, EventArgs e)
        {
            // Attached to CheckStateChanged. Unchecking the background also unchecks the
            // external-image option, which raises that box's CheckedChanged and disables its path
            // box and button.
            if (cbNwBackground.Checked == false)
            {
                cbNwExBackground.Checked = false;
            }

            cbNwExBackground.Enabled = cbNwBackground.Checked;
        }

        // cbNwExBackground_CheckedChanged
        private void cbNwExBackground_CheckedChanged(object sender, EventArgs e)
        {
            // Runs both for user clicks and for the programmatic uncheck in the handler above.
            tbNwExBackgroundPath.Enabled = bNwExBackgroundPath.Enabled = cbNwExBackground.Checked;
        }

        // cbFtBackground_CheckedChanged
        private void cbFtBackground_CheckedChanged(object sender, EventArgs e)
        {
            // Same cascade as cbNwBackground_CheckStateChanged, but attached to CheckedChanged.
            if (cbFtBackground.Checked == false)
            {
                cbFtExBackground.Checked = false;
            }

            cbFtExBackground.Enabled = cbFtBackground.Checked;
        }

        // cbFtExBackground_CheckedChanged
        private void cbFtExBackground_CheckedChanged(object sender, EventArgs e)
        {
            tbFtExBackgroundPath.Enabled = bFtExBackgroundPath.Enabled = cbFtExBackground.Checked;
        }

        // bNetworkLoggingOpenFolder_Click
        private void bNetworkLoggingOpenFolder_Click(object sender, EventArgs e)
        {
            // Lets the user pick a .log file starting in LoggingFolder and opens it in
            // notepad.exe. A start failure is written only to the console, so the dialog shows no
            // message.
            OpenFileDialog dlg = new OpenFileDialog();

            dlg.Title = lNetworkLoggingPath.Text;
            dlg.InitialDirectory = LoggingFolder;
            dlg.Filter = Texte.LogFiles + " (*.log)|*.log";

            if (dlg.ShowDialog() == DialogResult.OK )
            {
                try
                {
                    Process logging = new Process();
                    logging.StartInfo.FileName = "notepad.exe";
                    logging.StartInfo.Arguments = dlg.FileName;
                    logging.Start();
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Open Log File Error: " + ex.Message);
                }
            }
        }

        // bNetworkLoggingSetFolder_Click
        private void bNetworkLoggingSetFolder_Click(object sender, EventArgs e)
        {
            // Browsing starts at the current LoggingFolder; on OK the field and text box change
            // together, and on cancel both stay as they were.
            FolderBrowserDialog dlg = new FolderBrowserDialog();

            dlg.Description = Texte.ChangeFolderLogFiles;
            dlg.ShowNewFolderButton = true;
            dlg.SelectedPath = LoggingFolder;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                LoggingFolder = tbNetworkLoggingPath.Text = dlg.SelectedPath;
            }

        }

        // bNetworkLoggingStandardFolder_Click
        private void bNetworkLoggingStandardFolder_Click(object sender, EventArgs e)
        {
            // Resets to the Logs subfolder of Manager.AppDataDirectory, for example C:\Data
            // becomes C:\Data\Logs. The folder is neither created nor checked here.
            LoggingFolder = tbNetworkLoggingPath.Text = Manager.AppDataDirectory + @"\Logs";
        }

        // bStatisticsLoggingOpenFolder_Click
        private void bStatisticsLoggingOpenFolder_Click(object sender, EventArgs e)
        {
            // Same as the log viewer above, but for .xml files in StatisticsFolder.
            OpenFileDialog dlg = new OpenFileDialog();

            dlg.Title = lStatisticsLoggingPath.Text;
            dlg.InitialDirectory = StatisticsFolder;
            dlg.Filter = Texte.StatisticsFiles + " (*.xml)|*.xml";

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    Process logging = new Process();
                    logging.StartInfo.FileName = "notepad.exe";
                    logging.StartInfo.Arguments = dlg.FileName;
                    logging.Start();
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Open Statistics File Error: " + ex.Message);
                }
            }
        }

        // bStatisticsLoggingChangeFolder_Click
        private void bStatisticsLoggingChangeFolder_Click(object sender, EventArgs e)
        {
            // Same flow as bNetworkLoggingSetFolder_Click, for the statistics folder.
            FolderBrowserDialog dlg = new FolderBrowserDialog();

            dlg.Description = Texte.ChangeFolderStatisticsFiles;
            dlg.ShowNewFolderButton = true;
            dlg.SelectedPath = StatisticsFolder;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                StatisticsFolder = tbStatisticsLoggingPath.Text = dlg.SelectedPath;
            }
        }

        // bStatisticsLoggingStandardFolder_Click
        private void bStatisticsLoggingStandardFolder_Click(object sender, EventArgs e)
        {
            // Same as the log reset above, with the Statistic subfolder.
            StatisticsFolder = tbStatisticsLoggingPath.Text = Manager.AppDataDirectory + @"\Statistic";
        }

        // bSoundPlay_Click
        private void bSoundPlay_Click(object sender, EventArgs e)
        {
            // The three play buttons share this handler, and the sender's Name picks which Sound
            // list to read. An unknown button, or a list with nothing selected (SelectedIndex -1),
            // matches no case below and plays nothing.
            int index;

            switch (((Button)sender).Name)
            {
                case "bSoundSensorPlay":
                    index = cbSoundSensorSound.SelectedIndex;
                    break;
                case "bSoundActorPlay":
                    index = cbSoundActorSound.SelectedIndex;
                    break;
                case "bSoundWarningPlay":
                    index = cbSoundWarningSound.SelectedIndex;
                    break;
                default:
                    index = -1;
                    break;
            }

            // The case order has to match the six resource items of each Sound list: 0 is the
            // console beep, and 1 to 5 are the system sounds in the order shown.
            switch (index)
            {
                case 0:
                    Console.Beep();
                    break;
                case 1:
                    System.Media.SystemSounds.Asterisk.Play();
                    break;
                case 2:
                    System.Media.SystemSounds.Beep.Play();
                    break;
                case 3:
                    System.Media.SystemSounds.Exclamation.Play();
                    break;
                case 4:
                    System.Media.SystemSounds.Hand.Play();
                    break;
                case 5:
                    System.Media.SystemSounds.Question.Play();
                    break;
            }
        }

        // Dispose
        protected override void Dispose(bool disposing)
        {
            // The disposing flag is false when called from a finalizer, and then only the base
            // class runs.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows-Formular-Designer generierter Code

        // InitializeComponent
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgOptions));
            this.bOK = new System.Windows.Forms.Button();
            this.bCancel = new System.Windows.Forms.Button();
            this.gbStartWorkLevel = new System.Windows.Forms.GroupBox();
            this.rbStartModeUser = new System.Windows.Forms.RadioButton();
            this.rbStartModeCustomer = new System.Windows.Forms.RadioButton();
            this.rbStartModeExpert = new System.Windows.Forms.RadioButton();
            this.gbIntMode = new System.Windows.Forms.GroupBox();
            this.rbIntModeDemo = new System.Windows.Forms.RadioButton();
            this.rbIntModeCan = new System.Windows.Forms.RadioButton();
            this.rbIntModeEcc = new System.Windows.Forms.RadioButton();
            this.tvOptions = new System.Windows.Forms.TreeView();
            this.pInterface = new System.Windows.Forms.Panel();
            this.gbNetworkLogging = new System.Windows.Forms.GroupBox();
            this.bNetworkLoggingStandardFolder = new System.Windows.Forms.Button();
            this.bNetworkLoggingChangeFolder = new System.Windows.Forms.Button();
            this.tbNetworkLoggingPath = new System.Windows.Forms.TextBox();
            this.bNetworkLoggingOpenFolder = new System.Windows.Forms.Button();
            this.lNetworkLoggingPath = new System.Windows.Forms.Label();
            this.chbNetworkLogging = new System.Windows.Forms.CheckBox();
            this.gbEthernetConfig = new System.Windows.Forms.GroupBox();
            this.cMultiCast = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cPort = new System.Windows.Forms.NumericUpDown();
            this.pLevel = new System.Windows.Forms.Panel();
            this.groupBoxEasyButton = new System.Windows.Forms.GroupBox();
            this.radioButtonEasyConditionSetAB = new System.Windows.Forms.RadioButton();
            this.radioButtonEasyModeOnOff = new System.Windows.Forms.RadioButton();
            this.radioButtonEasyButtonNone = new System.Windows.Forms.RadioButton();
            this.radioButtonEasyHygiene = new System.Windows.Forms.RadioButton();
            this.radioButtonEasyModeCleaning = new System.Windows.Forms.RadioButton();
            this.radioButtonEasyModeStandby = new System.Windows.Forms.RadioButton();
            this.gbAutostart = new System.Windows.Forms.GroupBox();
            this.label9 = new System.Windows.Forms.Label();
            this.nudAutostartDelayTime = new System.Windows.Forms.NumericUpDown();
            this.cbAutostartActiv = new System.Windows.Forms.CheckBox();
            this.gbMonitoring = new System.Windows.Forms.GroupBox();
            this.chbMonitor = new System.Windows.Forms.CheckBox();
            this.chbDump = new System.Windows.Forms.CheckBox();
            this.pLook = new System.Windows.Forms.Panel();
            this.gbFtBackground = new System.Windows.Forms.GroupBox();
            this.lFtLayout = new System.Windows.Forms.Label();
            this.cbFtLayout = new System.Windows.Forms.ComboBox();
            this.bFtExBackgroundPath = new System.Windows.Forms.Button();
            this.tbFtExBackgroundPath = new System.Windows.Forms.TextBox();
            this.cbFtExBackground = new System.Windows.Forms.CheckBox();
            this.cbFtBackground = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cbAutoExpand = new System.Windows.Forms.CheckBox();
            this.gbNwBackground = new System.Windows.Forms.GroupBox();
            this.lNwLayout = new System.Windows.Forms.Label();
            this.cbNwLayout = new System.Windows.Forms.ComboBox();
            this.bNwExBackgroundPath = new System.Windows.Forms.Button();
            this.tbNwExBackgroundPath = new System.Windows.Forms.TextBox();
            this.cbNwExBackground = new System.Windows.Forms.CheckBox();
            this.cbNwBackground = new System.Windows.Forms.CheckBox();
            this.pProject = new System.Windows.Forms.Panel();
            this.gbProject = new System.Windows.Forms.GroupBox();
            this.cbAutoProject = new System.Windows.Forms.CheckBox();
            this.pStatistics = new System.Windows.Forms.Panel();
            this.gbCalculaition = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.nudFlowRate = new A3000.Manager.IncNumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.nudEnergyCosts = new A3000.Manager.IncNumericUpDown();
            this.nudWaterCosts = new A3000.Manager.IncNumericUpDown();
            this.gbLogFunctionStatistics = new System.Windows.Forms.GroupBox();
            this.bStatisticsLoggingStandardFolder = new System.Windows.Forms.Button();
            this.cbLogStatistics = new System.Windows.Forms.CheckBox();
            this.bStatisticsLoggingChangeFolder = new System.Windows.Forms.Button();
            this.tbStatisticsLoggingPath = new System.Windows.Forms.TextBox();
            this.bStatisticsLoggingOpenFolder = new System.Windows.Forms.Button();
            this.lStatisticsLoggingPath = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.logIntervalTD = new A3000.Manager.IncNumericUpDown();
            this.logInterval = new A3000.Manager.IncNumericUpDown();
            this.pLanguage = new System.Windows.Forms.Panel();
            this.gbLanguage = new System.Windows.Forms.GroupBox();
            this.rbRU_0x0019 = new System.Windows.Forms.RadioButton();
            this.rbHM_0x0000 = new System.Windows.Forms.RadioButton();
            this.rbSV_0x001D = new System.Windows.Forms.RadioButton();
            this.rbCS_0x0005 = new System.Windows.Forms.RadioButton();
            this.rbPL_0x0015 = new System.Windows.Forms.RadioButton();
            this.rbDA_0x0006 = new System.Windows.Forms.RadioButton();
            this.rbNL_0x0013 = new System.Windows.Forms.RadioButton();
            this.rbDE_0x0007 = new System.Windows.Forms.RadioButton();
            this.rbIT_0x0010 = new System.Windows.Forms.RadioButton();
            this.rbES_0x000A = new System.Windows.Forms.RadioButton();
            this.rbFR_0x000C = new System.Windows.Forms.RadioButton();
            this.rbEN_0x0009 = new System.Windows.Forms.RadioButton();
            this.rbFI_0x000B = new System.Windows.Forms.RadioButton();
            this.pLine = new System.Windows.Forms.Panel();
            this.pSound = new System.Windows.Forms.Panel();
            this.gbSoundWarning = new System.Windows.Forms.GroupBox();
            this.cbSoundWarningSound = new System.Windows.Forms.ComboBox();
            this.cbSoundWarningSelect = new System.Windows.Forms.ComboBox();
            this.bSoundWarningPlay = new System.Windows.Forms.Button();
            this.gbSoundActor = new System.Windows.Forms.GroupBox();
            this.cbSoundActorSound = new System.Windows.Forms.ComboBox();
            this.cbSoundActorSelect = new System.Windows.Forms.ComboBox();
            this.bSoundActorPlay = new System.Windows.Forms.Button();
            this.gbSoundSensor = new System.Windows.Forms.GroupBox();
            this.cbSoundSensorSound = new System.Windows.Forms.ComboBox();
            this.cbSoundSensorSelect = new System.Windows.Forms.ComboBox();
            this.bSoundSensorPlay = new System.Windows.Forms.Button();
            this.gbStartWorkLevel.SuspendLayout();
            this.gbIntMode.SuspendLayout();
            this.pInterface.SuspendLayout();
            this.gbNetworkLogging.SuspendLayout();
            this.gbEthernetConfig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cPort)).BeginInit();
            this.pLevel.SuspendLayout();
            this.groupBoxEasyButton.SuspendLayout();
            this.gbAutostart.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudAutostartDelayTime)).BeginInit();
            this.gbMonitoring.SuspendLayout();
            this.pLook.SuspendLayout();
            this.gbFtBackground.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.gbNwBackground.SuspendLayout();
            this.pProject.SuspendLayout();
            this.gbProject.SuspendLayout();
            this.pStatistics.SuspendLayout();
            this.gbCalculaition.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudFlowRate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudEnergyCosts)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudWaterCosts)).BeginInit();
            this.gbLogFunctionStatistics.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.logIntervalTD)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.logInterval)).BeginInit();
            this.pLanguage.SuspendLayout();
            this.gbLanguage.SuspendLayout();
            this.pSound.SuspendLayout();
            this.gbSoundWarning.SuspendLayout();
            this.gbSoundActor.SuspendLayout();
            this.gbSoundSensor.SuspendLayout();
            this.SuspendLayout();
            // 
            // bOK
            // 
            resources.ApplyResources(this.bOK, "bOK");
            this.bOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bOK.Name = "bOK";
            this.bOK.UseVisualStyleBackColor = true;
            // 
            // bCancel
            // 
            resources.ApplyResources(this.bCancel, "bCancel");
            this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bCancel.Name = "bCancel";
            this.bCancel.UseVisualStyleBackColor = true;
            // 
            // gbStartWorkLevel
            // 
            resources.ApplyResources(this.gbStartWorkLevel, "gbStartWorkLevel");
            this.gbStartWorkLevel.Controls.Add(this.rbStartModeUser);
            this.gbStartWorkLevel.Controls.Add(this.rbStartModeCustomer);
            this.gbStartWorkLevel.Controls.Add(this.rbStartModeExpert);
            this.gbStartWorkLevel.Name = "gbStartWorkLevel";
            this.gbStartWorkLevel.TabStop = false;
            // 
            // rbStartModeUser
            // 
            resources.ApplyResources(this.rbStartModeUser, "rbStartModeUser");
            this.rbStartModeUser.Name = "rbStartModeUser";
            this.rbStartModeUser.UseVisualStyleBackColor = true;
            // 
            // rbStartModeCustomer
            // 
            resources.ApplyResources(this.rbStartModeCustomer, "rbStartModeCustomer");
            this.rbStartModeCustomer.Checked = true;
            this.rbStartModeCustomer.Name = "rbStartModeCustomer";
            this.rbStartModeCustomer.TabStop = true;
            this.rbStartModeCustomer.UseVisualStyleBackColor = true;
            // 
            // rbStartModeExpert
            // 
            resources.ApplyResources(this.rbStartModeExpert, "rbStartModeExpert");
            this.rbStartModeExpert.Name = "rbStartModeExpert";
            this.rbStartModeExpert.UseVisualStyleBackColor = true;
            // 
            // gbIntMode
            // 
            resources.ApplyResources(this.gbIntMode, "gbIntMode");
            this.gbIntMode.Controls.Add(this.rbIntModeDemo);
            this.gbIntMode.Controls.Add(this.rbIntModeCan);
            this.gbIntMode.Controls.Add(this.rbIntModeEcc);
            this.gbIntMode.Name = "gbIntMode";
            this.gbIntMode.TabStop = false;
            // 
            // rbIntModeDemo
            // 
            resources.ApplyResources(this.rbIntModeDemo, "rbIntModeDemo");
            this.rbIntModeDemo.Name = "rbIntModeDemo";
            this.rbIntModeDemo.UseVisualStyleBackColor = true;
            // 
            // rbIntModeCan
            // 
            resources.ApplyResources(this.rbIntModeCan, "rbIntModeCan");
            this.rbIntModeCan.Name = "rbIntModeCan";
            this.rbIntModeCan.UseVisualStyleBackColor = true;
            // 
            // rbIntModeEcc
            // 
            resources.ApplyResources(this.rbIntModeEcc, "rbIntModeEcc");
            this.rbIntModeEcc.Checked = true;
            this.rbIntModeEcc.Name = "rbIntModeEcc";
            this.rbIntModeEcc.TabStop = true;
            this.rbIntModeEcc.UseVisualStyleBackColor = true;
            // 
            // tvOptions
            // 
            resources.ApplyResources(this.tvOptions, "tvOptions");
            this.tvOptions.HideSelection = false;
            this.tvOptions.Name = "tvOptions";
            this.tvOptions.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            ((System.Windows.Forms.TreeNode)(resources.GetObject("tvOptions.Nodes"))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject("tvOptions.Nodes1"))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject("tvOptions.Nodes2"))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject("tvOptions.Nodes3"))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject("tvOptions.Nodes4"))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject("tvOptions.Nodes5"))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject("tvOptions.Nodes6")))});
            this.tvOptions.ShowLines = false;
            this.tvOptions.ShowRootLines = false;
            this.tvOptions.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvOptions_AfterSelect);
            // 
            // pInterface
            // 
            resources.ApplyResources(this.pInterface, "pInterface");
            this.pInterface.Controls.Add(this.gbNetworkLogging);
            this.pInterface.Controls.Add(this.gbEthernetConfig);
            this.pInterface.Controls.Add(this.gbIntMode);
            this.pInterface.Name = "pInterface";
            // 
            // gbNetworkLogging
            // 
            this.gbNetworkLogging.Controls.Add(this.bNetworkLoggingStandardFolder);
            this.gbNetworkLogging.Controls.Add(this.bNetworkLoggingChangeFolder);
            this.gbNetworkLogging.Controls.Add(this.tbNetworkLoggingPath);
            this.gbNetworkLogging.Controls.Add(this.bNetworkLoggingOpenFolder);
            this.gbNetworkLogging.Controls.Add(this.lNetworkLoggingPath);
            this.gbNetworkLogging.Controls.Add(this.chbNetworkLogging);
            resources.ApplyResources(this.gbNetworkLogging, "gbNetworkLogging");
            this.gbNetworkLogging.Name = "gbNetworkLogging";
            this.gbNetworkLogging.TabStop = false;
            // 
            // bNetworkLoggingStandardFolder
            // 
            resources.ApplyResources(this.bNetworkLoggingStandardFolder, "bNetworkLoggingStandardFolder");
            this.bNetworkLoggingStandardFolder.Name = "bNetworkLoggingStandardFolder";
            this.bNetworkLoggingStandardFolder.UseVisualStyleBackColor = true;
            this.bNetworkLoggingStandardFolder.Click += new System.EventHandler(this.bNetworkLoggingStandardFolder_Click);
            // 
            // bNetworkLoggingChangeFolder
            // 
            resources.ApplyResources(this.bNetworkLoggingChangeFolder, "bNetworkLoggingChangeFolder");
            this.bNetworkLoggingChangeFolder.Name = "bNetworkLoggingChangeFolder";
            this.bNetworkLoggingChangeFolder.UseVisualStyleBackColor = true;
            this.bNetworkLoggingChangeFolder.Click += new System.EventHandler(this.bNetworkLoggingSetFolder_Click);
            // 
            // tbNetworkLoggingPath
            // 
            resources.ApplyResources(this.tbNetworkLoggingPath, "tbNetworkLoggingPath");
            this.tbNetworkLoggingPath.Name = "tbNetworkLoggingPath";
            this.tbNetworkLoggingPath.ReadOnly = true;
            // 
            // bNetworkLoggingOpenFolder
            // 
            resources.ApplyResources(this.bNetworkLoggingOpenFolder, "bNetworkLoggingOpenFolder");
            this.bNetworkLoggingOpenFolder.Name = "bNetworkLoggingOpenFolder";
            this.bNetworkLoggingOpenFolder.UseVisualStyleBackColor = true;
            this.bNetworkLoggingOpenFolder.Click += new System.EventHandler(this.bNetworkLoggingOpenFolder_Click);
            // 
            // lNetworkLoggingPath
            // 
            resources.ApplyResources(this.lNetworkLoggingPath, "lNetworkLoggingPath");
            this.lNetworkLoggingPath.Name = "lNetworkLoggingPath";
            // 
            // chbNetworkLogging
            // 
            resources.ApplyResources(this.chbNetworkLogging, "chbNetworkLogging");
            this.chbNetworkLogging.Name = "chbNetworkLogging";
            this.chbNetworkLogging.UseVisualStyleBackColor = true;
            // 
            // gbEthernetConfig
            // 
            resources.ApplyResources(this.gbEthernetConfig, "gbEthernetConfig");
            this.gbEthernetConfig.Controls.Add(this.cMultiCast);
            this.gbEthernetConfig.Controls.Add(this.label1);
            this.gbEthernetConfig.Controls.Add(this.label2);
            this.gbEthernetConfig.Controls.Add(this.cPort);
            this.gbEthernetConfig.Name = "gbEthernetConfig";
            this.gbEthernetConfig.TabStop = false;
            // 
            // cMultiCast
            // 
            resources.ApplyResources(this.cMultiCast, "cMultiCast");
            this.cMultiCast.Name = "cMultiCast";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // cPort
            // 
            resources.ApplyResources(this.cPort, "cPort");
            this.cPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.cPort.Name = "cPort";
            this.cPort.Value = new decimal(new int[] {
            1234,
            0,
            0,
            0});
            // 
            // pLevel
            // 
            resources.ApplyResources(this.pLevel, "pLevel");
            this.pLevel.Controls.Add(this.groupBoxEasyButton);
            this.pLevel.Controls.Add(this.gbAutostart);
            this.pLevel.Controls.Add(this.gbMonitoring);
            this.pLevel.Controls.Add(this.gbStartWorkLevel);
            this.pLevel.Name = "pLevel";
            // 
            // groupBoxEasyButton
            // 
            this.groupBoxEasyButton.Controls.Add(this.radioButtonEasyConditionSetAB);
            this.groupBoxEasyButton.Controls.Add(this.radioButtonEasyModeOnOff);
            this.groupBoxEasyButton.Controls.Add(this.radioButtonEasyButtonNone);
            this.groupBoxEasyButton.Controls.Add(this.radioButtonEasyHygiene);
            this.groupBoxEasyButton.Controls.Add(this.radioButtonEasyModeCleaning);
            this.groupBoxEasyButton.Controls.Add(this.radioButtonEasyModeStandby);
            resources.ApplyResources(this.groupBoxEasyButton, "groupBoxEasyButton");
            this.groupBoxEasyButton.Name = "groupBoxEasyButton";
            this.groupBoxEasyButton.TabStop = false;
            // 
            // radioButtonEasyConditionSetAB
            // 
            resources.ApplyResources(this.radioButtonEasyConditionSetAB, "radioButtonEasyConditionSetAB");
            this.radioButtonEasyConditionSetAB.Name = "radioButtonEasyConditionSetAB";
            this.radioButtonEasyConditionSetAB.TabStop = true;
            this.radioButtonEasyConditionSetAB.UseVisualStyleBackColor = true;
            // 
            // radioButtonEasyModeOnOff
            // 
            resources.ApplyResources(this.radioButtonEasyModeOnOff, "radioButtonEasyModeOnOff");
            this.radioButtonEasyModeOnOff.Name = "radioButtonEasyModeOnOff";
            this.radioButtonEasyModeOnOff.TabStop = true;
            this.radioButtonEasyModeOnOff.UseVisualStyleBackColor = true;
            // 
            // radioButtonEasyButtonNone
            // 
            resources.ApplyResources(this.radioButtonEasyButtonNone, "radioButtonEasyButtonNone");
            this.radioButtonEasyButtonNone.Name = "radioButtonEasyButtonNone";
            this.radioButtonEasyButtonNone.TabStop = true;
            this.radioButtonEasyButtonNone.UseVisualStyleBackColor = true;
            // 
            // radioButtonEasyHygiene
            // 
            resources.ApplyResources(this.radioButtonEasyHygiene, "radioButtonEasyHygiene");
            this.radioButtonEasyHygiene.Name = "radioButtonEasyHygiene";
            this.radioButtonEasyHygiene.TabStop = true;
            this.radioButtonEasyHygiene.UseVisualStyleBackColor = true;
            // 
            // radioButtonEasyModeCleaning
            // 
            resources.ApplyResources(this.radioButtonEasyModeCleaning, "radioButtonEasyModeCleaning");
            this.radioButtonEasyModeCleaning.Name = "radioButtonEasyModeCleaning";
            this.radioButtonEasyModeCleaning.TabStop = true;
            this.radioButtonEasyModeCleaning.UseVisualStyleBackColor = true;
            // 
            // radioButtonEasyModeStandby
            // 
            resources.ApplyResources(this.radioButtonEasyModeStandby, "radioButtonEasyModeStandby");
            this.radioButtonEasyModeStandby.Name = "radioButtonEasyModeStandby";
            this.radioButtonEasyModeStandby.TabStop = true;
            this.radioButtonEasyModeStandby.UseVisualStyleBackColor = true;
            // 
            // gbAutostart
            // 
            this.gbAutostart.Controls.Add(this.label9);
            this.gbAutostart.Controls.Add(this.nudAutostartDelayTime);
            this.gbAutostart.Controls.Add(this.cbAutostartActiv);
            resources.ApplyResources(this.gbAutostart, "gbAutostart");
            this.gbAutostart.Name = "gbAutostart";
            this.gbAutostart.TabStop = false;
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // nudAutostartDelayTime
            // 
            resources.ApplyResources(this.nudAutostartDelayTime, "nudAutostartDelayTime");
            this.nudAutostartDelayTime.Maximum = new decimal(new int[] {
            300,
            0,
            0,
            0});
            this.nudAutostartDelayTime.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudAutostartDelayTime.Name = "nudAutostartDelayTime";
            this.nudAutostartDelayTime.Value = new decimal(new int[] {
            15,
            0,
            0,
            0});
            // 
            // cbAutostartActiv
            // 
            resources.ApplyResources(this.cbAutostartActiv, "cbAutostartActiv");
            this.cbAutostartActiv.Name = "cbAutostartActiv";
            this.cbAutostartActiv.UseVisualStyleBackColor = true;
            // 
            // gbMonitoring
            // 
            this.gbMonitoring.Controls.Add(this.chbMonitor);
            this.gbMonitoring.Controls.Add(this.chbDump);
            resources.ApplyResources(this.gbMonitoring, "gbMonitoring");
            this.gbMonitoring.Name = "gbMonitoring";
            this.gbMonitoring.TabStop = false;
            // 
            // chbMonitor
            // 
            resources.ApplyResources(this.chbMonitor, "chbMonitor");
            this.chbMonitor.Name = "chbMonitor";
            this.chbMonitor.UseVisualStyleBackColor = true;
            // 
            // chbDump
            // 
            resources.ApplyResources(this.chbDump, "chbDump");
            this.chbDump.Name = "chbDump";
            this.chbDump.UseVisualStyleBackColor = true;
            // 
            // pLook
            // 
            resources.ApplyResources(this.pLook, "pLook");
            this.pLook.Controls.Add(this.gbFtBackground);
            this.pLook.Controls.Add(this.groupBox2);
            this.pLook.Controls.Add(this.gbNwBackground);
            this.pLook.Name = "pLook";
            // 
            // gbFtBackground
            // 
            resources.ApplyResources(this.gbFtBackground, "gbFtBackground");
            this.gbFtBackground.Controls.Add(this.lFtLayout);
            this.gbFtBackground.Controls.Add(this.cbFtLayout);
            this.gbFtBackground.Controls.Add(this.bFtExBackgroundPath);
            this.gbFtBackground.Controls.Add(this.tbFtExBackgroundPath);
            this.gbFtBackground.Controls.Add(this.cbFtExBackground);
            this.gbFtBackground.Controls.Add(this.cbFtBackground);
            this.gbFtBackground.Name = "gbFtBackground";
            this.gbFtBackground.TabStop = false;
            // 
            // lFtLayout
            // 
            resources.ApplyResources(this.lFtLayout, "lFtLayout");
            this.lFtLayout.Name = "lFtLayout";
            // 
            // cbFtLayout
            // 
            this.cbFtLayout.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFtLayout.FormattingEnabled = true;
            this.cbFtLayout.Items.AddRange(new object[] {
            resources.GetString("cbFtLayout.Items"),
            resources.GetString("cbFtLayout.Items1"),
            resources.GetString("cbFtLayout.Items2"),
            resources.GetString("cbFtLayout.Items3"),
            resources.GetString("cbFtLayout.Items4")});
            resources.ApplyResources(this.cbFtLayout, "cbFtLayout");
            this.cbFtLayout.Name = "cbFtLayout";
            // 
            // bFtExBackgroundPath
            // 
            resources.ApplyResources(this.bFtExBackgroundPath, "bFtExBackgroundPath");
            this.bFtExBackgroundPath.Name = "bFtExBackgroundPath";
            this.bFtExBackgroundPath.UseVisualStyleBackColor = true;
            this.bFtExBackgroundPath.Click += new System.EventHandler(this.bFtExBackgroundPath_Click);
            // 
            // tbFtExBackgroundPath
            // 
            resources.ApplyResources(this.tbFtExBackgroundPath, "tbFtExBackgroundPath");
            this.tbFtExBackgroundPath.Name = "tbFtExBackgroundPath";
            // 
            // cbFtExBackground
            // 
            resources.ApplyResources(this.cbFtExBackground, "cbFtExBackground");
            this.cbFtExBackground.Name = "cbFtExBackground";
            this.cbFtExBackground.UseVisualStyleBackColor = true;
            this.cbFtExBackground.CheckedChanged += new System.EventHandler(this.cbFtExBackground_CheckedChanged);
            // 
            // cbFtBackground
            // 
            resources.ApplyResources(this.cbFtBackground, "cbFtBackground");
            this.cbFtBackground.Name = "cbFtBackground";
            this.cbFtBackground.UseVisualStyleBackColor = true;
            this.cbFtBackground.CheckedChanged += new System.EventHandler(this.cbFtBackground_CheckedChanged);
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.cbAutoExpand);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // cbAutoExpand
            // 
            resources.ApplyResources(this.cbAutoExpand, "cbAutoExpand");
            this.cbAutoExpand.Name = "cbAutoExpand";
            this.cbAutoExpand.UseVisualStyleBackColor = true;
            // 
            // gbNwBackground
            // 
            resources.ApplyResources(this.gbNwBackground, "gbNwBackground");
            this.gbNwBackground.Controls.Add(this.lNwLayout);
            this.gbNwBackground.Controls.Add(this.cbNwLayout);
            this.gbNwBackground.Controls.Add(this.bNwExBackgroundPath);
            this.gbNwBackground.Controls.Add(this.tbNwExBackgroundPath);
            this.gbNwBackground.Controls.Add(this.cbNwExBackground);
            this.gbNwBackground.Controls.Add(this.cbNwBackground);
            this.gbNwBackground.Name = "gbNwBackground";
            this.gbNwBackground.TabStop = false;
            // 
            // lNwLayout
            // 
            resources.ApplyResources(this.lNwLayout, "lNwLayout");
            this.lNwLayout.Name = "lNwLayout";
            // 
            // cbNwLayout
            // 
            this.cbNwLayout.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbNwLayout.FormattingEnabled = true;
            this.cbNwLayout.Items.AddRange(new object[] {
            resources.GetString("cbNwLayout.Items"),
            resources.GetString("cbNwLayout.Items1"),
            resources.GetString("cbNwLayout.Items2"),
            resources.GetString("cbNwLayout.Items3"),
            resources.GetString("cbNwLayout.Items4")});
            resources.ApplyResources(this.cbNwLayout, "cbNwLayout");
            this.cbNwLayout.Name = "cbNwLayout";
            // 
            // bNwExBackgroundPath
            // 
            resources.ApplyResources(this.bNwExBackgroundPath, "bNwExBackgroundPath");
            this.bNwExBackgroundPath.Name = "bNwExBackgroundPath";
            this.bNwExBackgroundPath.UseVisualStyleBackColor = true;
            this.bNwExBackgroundPath.Click += new System.EventHandler(this.bNwImagePath_Click);
            // 
            // tbNwExBackgroundPath
            // 
            resources.ApplyResources(this.tbNwExBackgroundPath, "tbNwExBackgroundPath");
            this.tbNwExBackgroundPath.Name = "tbNwExBackgroundPath";
            // 
            // cbNwExBackground
            // 
            resources.ApplyResources(this.cbNwExBackground, "cbNwExBackground");
            this.cbNwExBackground.Name = "cbNwExBackground";
            this.cbNwExBackground.UseVisualStyleBackColor = true;
            this.cbNwExBackground.CheckedChanged += new System.EventHandler(this.cbNwExBackground_CheckedChanged);
            // 
            // cbNwBackground
            // 
            resources.ApplyResources(this.cbNwBackground, "cbNwBackground");
            this.cbNwBackground.Name = "cbNwBackground";
            this.cbNwBackground.UseVisualStyleBackColor = true;
            this.cbNwBackground.CheckStateChanged += new System.EventHandler(this.cbNwBackground_CheckStateChanged);
            // 
            // pProject
            // 
            resources.ApplyResources(this.pProject, "pProject");
            this.pProject.Controls.Add(this.gbProject);
            this.pProject.Name = "pProject";
            // 
            // gbProject
            // 
            resources.ApplyResources(this.gbProject, "gbProject");
            this.gbProject.Controls.Add(this.cbAutoProject);
            this.gbProject.Name = "gbProject";
            this.gbProject.TabStop = false;
            // 
            // cbAutoProject
            // 
            resources.ApplyResources(this.cbAutoProject, "cbAutoProject");
            this.cbAutoProject.Name = "cbAutoProject";
            this.cbAutoProject.UseVisualStyleBackColor = true;
            // 
            // pStatistics
            // 
            resources.ApplyResources(this.pStatistics, "pStatistics");
            this.pStatistics.Controls.Add(this.gbCalculaition);
            this.pStatistics.Controls.Add(this.gbLogFunctionStatistics);
            this.pStatistics.Name = "pStatistics";
            // 
            // gbCalculaition
            // 
            resources.ApplyResources(this.gbCalculaition, "gbCalculaition");
            this.gbCalculaition.Controls.Add(this.panel1);
            this.gbCalculaition.Controls.Add(this.label7);
            this.gbCalculaition.Controls.Add(this.nudFlowRate);
            this.gbCalculaition.Controls.Add(this.label4);
            this.gbCalculaition.Controls.Add(this.label5);
            this.gbCalculaition.Controls.Add(this.nudEnergyCosts);
            this.gbCalculaition.Controls.Add(this.nudWaterCosts);
            this.gbCalculaition.Name = "gbCalculaition";
            this.gbCalculaition.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.label8);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // nudFlowRate
            // 
            this.nudFlowRate.DecimalPlaces = 1;
            this.nudFlowRate.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            resources.ApplyResources(this.nudFlowRate, "nudFlowRate");
            this.nudFlowRate.Name = "nudFlowRate";
            this.nudFlowRate.Value = new decimal(new int[] {
            9,
            0,
            0,
            0});
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // nudEnergyCosts
            // 
            this.nudEnergyCosts.DecimalPlaces = 2;
            this.nudEnergyCosts.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            resources.ApplyResources(this.nudEnergyCosts, "nudEnergyCosts");
            this.nudEnergyCosts.Name = "nudEnergyCosts";
            // 
            // nudWaterCosts
            // 
            this.nudWaterCosts.DecimalPlaces = 2;
            this.nudWaterCosts.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            resources.ApplyResources(this.nudWaterCosts, "nudWaterCosts");
            this.nudWaterCosts.Name = "nudWaterCosts";
            this.nudWaterCosts.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
            // 
            // gbLogFunctionStatistics
            // 
            resources.ApplyResources(this.gbLogFunctionStatistics, "gbLogFunctionStatistics");
            this.gbLogFunctionStatistics.Controls.Add(this.bStatisticsLoggingStandardFolder);
            this.gbLogFunctionStatistics.Controls.Add(this.cbLogStatistics);
            this.gbLogFunctionStatistics.Controls.Add(this.bStatisticsLoggingChangeFolder);
            this.gbLogFunctionStatistics.Controls.Add(this.tbStatisticsLoggingPath);
            this.gbLogFunctionStatistics.Controls.Add(this.bStatisticsLoggingOpenFolder);
            this.gbLogFunctionStatistics.Controls.Add(this.lStatisticsLoggingPath);
            this.gbLogFunctionStatistics.Controls.Add(this.label3);
            this.gbLogFunctionStatistics.Controls.Add(this.label6);
            this.gbLogFunctionStatistics.Controls.Add(this.logIntervalTD);
            this.gbLogFunctionStatistics.Controls.Add(this.logInterval);
            this.gbLogFunctionStatistics.Name = "gbLogFunctionStatistics";
            this.gbLogFunctionStatistics.TabStop = false;
            // 
            // bStatisticsLoggingStandardFolder
            // 
            resources.ApplyResources(this.bStatisticsLoggingStandardFolder, "bStatisticsLoggingStandardFolder");
            this.bStatisticsLoggingStandardFolder.Name = "bStatisticsLoggingStandardFolder";
            this.bStatisticsLoggingStandardFolder.UseVisualStyleBackColor = true;
            this.bStatisticsLoggingStandardFolder.Click += new System.EventHandler(this.bStatisticsLoggingStandardFolder_Click);
            // 
            // cbLogStatistics
            // 
            resources.ApplyResources(this.cbLogStatistics, "cbLogStatistics");
            this.cbLogStatistics.Name = "cbLogStatistics";
            this.cbLogStatistics.UseVisualStyleBackColor = true;
            // 
            // bStatisticsLoggingChangeFolder
            // 
            resources.ApplyResources(this.bStatisticsLoggingChangeFolder, "bStatisticsLoggingChangeFolder");
            this.bStatisticsLoggingChangeFolder.Name = "bStatisticsLoggingChangeFolder";
            this.bStatisticsLoggingChangeFolder.UseVisualStyleBackColor = true;
            this.bStatisticsLoggingChangeFolder.Click += new System.EventHandler(this.bStatisticsLoggingChangeFolder_Click);
            // 
            // tbStatisticsLoggingPath
            // 
            resources.ApplyResources(this.tbStatisticsLoggingPath, "tbStatisticsLoggingPath");
            this.tbStatisticsLoggingPath.Name = "tbStatisticsLoggingPath";
            this.tbStatisticsLoggingPath.ReadOnly = true;
            // 
            // bStatisticsLoggingOpenFolder
            // 
            resources.ApplyResources(this.bStatisticsLoggingOpenFolder, "bStatisticsLoggingOpenFolder");
            this.bStatisticsLoggingOpenFolder.Name = "bStatisticsLoggingOpenFolder";
            this.bStatisticsLoggingOpenFolder.UseVisualStyleBackColor = true;
            this.bStatisticsLoggingOpenFolder.Click += new System.EventHandler(this.bStatisticsLoggingOpenFolder_Click);
            // 
            // lStatisticsLoggingPath
            // 
            resources.ApplyResources(this.lStatisticsLoggingPath, "lStatisticsLoggingPath");
            this.lStatisticsLoggingPath.Name = "lStatisticsLoggingPath";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // logIntervalTD
            // 
            resources.ApplyResources(this.logIntervalTD, "logIntervalTD");
            this.logIntervalTD.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.logIntervalTD.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.logIntervalTD.Name = "logIntervalTD";
            this.logIntervalTD.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
            // 
            // logInterval
            // 
            resources.ApplyResources(this.logInterval, "logInterval");
            this.logInterval.Maximum = new decimal(new int[] {
            1440,
            0,
            0,
            0});
            this.logInterval.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.logInterval.Name = "logInterval";
            this.logInterval.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // pLanguage
            // 
            resources.ApplyResources(this.pLanguage, "pLanguage");
            this.pLanguage.Controls.Add(this.gbLanguage);
            this.pLanguage.Name = "pLanguage";
            // 
            // gbLanguage
            // 
            resources.ApplyResources(this.gbLanguage, "gbLanguage");
            this.gbLanguage.Controls.Add(this.rbRU_0x0019);
            this.gbLanguage.Controls.Add(this.rbHM_0x0000);
            this.gbLanguage.Controls.Add(this.rbSV_0x001D);
            this.gbLanguage.Controls.Add(this.rbCS_0x0005);
            this.gbLanguage.Controls.Add(this.rbPL_0x0015);
            this.gbLanguage.Controls.Add(this.rbDA_0x0006);
            this.gbLanguage.Controls.Add(this.rbNL_0x0013);
            this.gbLanguage.Controls.Add(this.rbDE_0x0007);
            this.gbLanguage.Controls.Add(this.rbIT_0x0010);
            this.gbLanguage.Controls.Add(this.rbES_0x000A);
            this.gbLanguage.Controls.Add(this.rbFR_0x000C);
            this.gbLanguage.Controls.Add(this.rbEN_0x0009);
            this.gbLanguage.Controls.Add(this.rbFI_0x000B);
            this.gbLanguage.Name = "gbLanguage";
            this.gbLanguage.TabStop = false;
            // 
            // rbRU_0x0019
            // 
            this.rbRU_0x0019.Image = global::A3000.Manager.Properties.Resources.f_ru;
            resources.ApplyResources(this.rbRU_0x0019, "rbRU_0x0019");
            this.rbRU_0x0019.Name = "rbRU_0x0019";
            this.rbRU_0x0019.UseVisualStyleBackColor = true;
            // 
            // rbHM_0x0000
            // 
            this.rbHM_0x0000.Image = global::A3000.Manager.Properties.Resources.HomeHS;
            resources.ApplyResources(this.rbHM_0x0000, "rbHM_0x0000");
            this.rbHM_0x0000.Name = "rbHM_0x0000";
            this.rbHM_0x0000.UseVisualStyleBackColor = true;
            // 
            // rbSV_0x001D
            // 
            this.rbSV_0x001D.Image = global::A3000.Manager.Properties.Resources.f_sv;
            resources.ApplyResources(this.rbSV_0x001D, "rbSV_0x001D");
            this.rbSV_0x001D.Name = "rbSV_0x001D";
            this.rbSV_0x001D.UseVisualStyleBackColor = true;
            // 
            // rbCS_0x0005
            // 
            this.rbCS_0x0005.Image = global::A3000.Manager.Properties.Resources.f_cs;
            resources.ApplyResources(this.rbCS_0x0005, "rbCS_0x0005");
            this.rbCS_0x0005.Name = "rbCS_0x0005";
            this.rbCS_0x0005.UseVisualStyleBackColor = true;
            // 
            // rbPL_0x0015
            // 
            this.rbPL_0x0015.Image = global::A3000.Manager.Properties.Resources.f_pl;
            resources.ApplyResources(this.rbPL_0x0015, "rbPL_0x0015");
            this.rbPL_0x0015.Name = "rbPL_0x0015";
            this.rbPL_0x0015.UseVisualStyleBackColor = true;
            // 
            // rbDA_0x0006
            // 
            this.rbDA_0x0006.Image = global::A3000.Manager.Properties.Resources.f_da;
            resources.ApplyResources(this.rbDA_0x0006, "rbDA_0x0006");
            this.rbDA_0x0006.Name = "rbDA_0x0006";
            this.rbDA_0x0006.UseVisualStyleBackColor = true;
            // 
            // rbNL_0x0013
            // 
            this.rbNL_0x0013.Image = global::A3000.Manager.Properties.Resources.f_nl;
            resources.ApplyResources(this.rbNL_0x0013, "rbNL_0x0013");
            this.rbNL_0x0013.Name = "rbNL_0x0013";
            this.rbNL_0x0013.UseVisualStyleBackColor = true;
            // 
            // rbDE_0x0007
            // 
            this.rbDE_0x0007.Image = global::A3000.Manager.Properties.Resources.f_de;
            resources.ApplyResources(this.rbDE_0x0007, "rbDE_0x0007");
            this.rbDE_0x0007.Name = "rbDE_0x0007";
            this.rbDE_0x0007.UseVisualStyleBackColor = true;
            // 
            // rbIT_0x0010
            // 
            this.rbIT_0x0010.Image = global::A3000.Manager.Properties.Resources.f_it;
            resources.ApplyResources(this.rbIT_0x0010, "rbIT_0x0010");
            this.rbIT_0x0010.Name = "rbIT_0x0010";
            this.rbIT_0x0010.UseVisualStyleBackColor = true;
            // 
            // rbES_0x000A
            // 
            this.rbES_0x000A.Image = global::A3000.Manager.Properties.Resources.f_es;
            resources.ApplyResources(this.rbES_0x000A, "rbES_0x000A");
            this.rbES_0x000A.Name = "rbES_0x000A";
            this.rbES_0x000A.UseVisualStyleBackColor = true;
            // 
            // rbFR_0x000C
            // 
            this.rbFR_0x000C.Image = global::A3000.Manager.Properties.Resources.f_fr;
            resources.ApplyResources(this.rbFR_0x000C, "rbFR_0x000C");
            this.rbFR_0x000C.Name = "rbFR_0x000C";
            this.rbFR_0x000C.UseVisualStyleBackColor = true;
            // 
            // rbEN_0x0009
            // 
            this.rbEN_0x0009.Image = global::A3000.Manager.Properties.Resources.f_en;
            resources.ApplyResources(this.rbEN_0x0009, "rbEN_0x0009");
            this.rbEN_0x0009.Name = "rbEN_0x0009";
            this.rbEN_0x0009.UseVisualStyleBackColor = true;
            // 
            // rbFI_0x000B
            // 
            this.rbFI_0x000B.Image = global::A3000.Manager.Properties.Resources.f_fi;
            resources.ApplyResources(this.rbFI_0x000B, "rbFI_0x000B");
            this.rbFI_0x000B.Name = "rbFI_0x000B";
            this.rbFI_0x000B.UseVisualStyleBackColor = true;
            // 
            // pLine
            // 
            resources.ApplyResources(this.pLine, "pLine");
            this.pLine.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pLine.Name = "pLine";
            // 
            // pSound
            // 
            resources.ApplyResources(this.pSound, "pSound");
            this.pSound.Controls.Add(this.gbSoundWarning);
            this.pSound.Controls.Add(this.gbSoundActor);
            this.pSound.Controls.Add(this.gbSoundSensor);
            this.pSound.Name = "pSound";
            // 
            // gbSoundWarning
            // 
            resources.ApplyResources(this.gbSoundWarning, "gbSoundWarning");
            this.gbSoundWarning.Controls.Add(this.cbSoundWarningSound);
            this.gbSoundWarning.Controls.Add(this.cbSoundWarningSelect);
            this.gbSoundWarning.Controls.Add(this.bSoundWarningPlay);
            this.gbSoundWarning.Name = "gbSoundWarning";
            this.gbSoundWarning.TabStop = false;
            // 
            // cbSoundWarningSound
            // 
            this.cbSoundWarningSound.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSoundWarningSound.FormattingEnabled = true;
            this.cbSoundWarningSound.Items.AddRange(new object[] {
            resources.GetString("cbSoundWarningSound.Items"),
            resources.GetString("cbSoundWarningSound.Items1"),
            resources.GetString("cbSoundWarningSound.Items2"),
            resources.GetString("cbSoundWarningSound.Items3"),
            resources.GetString("cbSoundWarningSound.Items4"),
            resources.GetString("cbSoundWarningSound.Items5")});
            resources.ApplyResources(this.cbSoundWarningSound, "cbSoundWarningSound");
            this.cbSoundWarningSound.Name = "cbSoundWarningSound";
            // 
            // cbSoundWarningSelect
            // 
            this.cbSoundWarningSelect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSoundWarningSelect.FormattingEnabled = true;
            this.cbSoundWarningSelect.Items.AddRange(new object[] {
            resources.GetString("cbSoundWarningSelect.Items"),
            resources.GetString("cbSoundWarningSelect.Items1"),
            resources.GetString("cbSoundWarningSelect.Items2"),
            resources.GetString("cbSoundWarningSelect.Items3")});
            resources.ApplyResources(this.cbSoundWarningSelect, "cbSoundWarningSelect");
            this.cbSoundWarningSelect.Name = "cbSoundWarningSelect";
            // 
            // bSoundWarningPlay
            // 
            resources.ApplyResources(this.bSoundWarningPlay, "bSoundWarningPlay");
            this.bSoundWarningPlay.Image = global::A3000.Manager.Properties.Resources.AudioHS;
            this.bSoundWarningPlay.Name = "bSoundWarningPlay";
            this.bSoundWarningPlay.UseVisualStyleBackColor = true;
            this.bSoundWarningPlay.Click += new System.EventHandler(this.bSoundPlay_Click);
            // 
            // gbSoundActor
            // 
            resources.ApplyResources(this.gbSoundActor, "gbSoundActor");
            this.gbSoundActor.Controls.Add(this.cbSoundActorSound);
            this.gbSoundActor.Controls.Add(this.cbSoundActorSelect);
            this.gbSoundActor.Controls.Add(this.bSoundActorPlay);
            this.gbSoundActor.Name = "gbSoundActor";
            this.gbSoundActor.TabStop = false;
            // 
            // cbSoundActorSound
            // 
            this.cbSoundActorSound.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSoundActorSound.FormattingEnabled = true;
            this.cbSoundActorSound.Items.AddRange(new object[] {
            resources.GetString("cbSoundActorSound.Items"),
            resources.GetString("cbSoundActorSound.Items1"),
            resources.GetString("cbSoundActorSound.Items2"),
            resources.GetString("cbSoundActorSound.Items3"),
            resources.GetString("cbSoundActorSound.Items4"),
            resources.GetString("cbSoundActorSound.Items5")});
            resources.ApplyResources(this.cbSoundActorSound, "cbSoundActorSound");
            this.cbSoundActorSound.Name = "cbSoundActorSound";
            // 
            // cbSoundActorSelect
            // 
            this.cbSoundActorSelect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSoundActorSelect.FormattingEnabled = true;
            this.cbSoundActorSelect.Items.AddRange(new object[] {
            resources.GetString("cbSoundActorSelect.Items"),
            resources.GetString("cbSoundActorSelect.Items1"),
            resources.GetString("cbSoundActorSelect.Items2"),
            resources.GetString("cbSoundActorSelect.Items3")});
            resources.ApplyResources(this.cbSoundActorSelect, "cbSoundActorSelect");
            this.cbSoundActorSelect.Name = "cbSoundActorSelect";
            // 
            // bSoundActorPlay
            // 
            resources.ApplyResources(this.bSoundActorPlay, "bSoundActorPlay");
            this.bSoundActorPlay.Image = global::A3000.Manager.Properties.Resources.AudioHS;
            this.bSoundActorPlay.Name = "bSoundActorPlay";
            this.bSoundActorPlay.UseVisualStyleBackColor = true;
            this.bSoundActorPlay.Click += new System.EventHandler(this.bSoundPlay_Click);
            // 
            // gbSoundSensor
            // 
            resources.ApplyResources(this.gbSoundSensor, "gbSoundSensor");
            this.gbSoundSensor.Controls.Add(this.cbSoundSensorSound);
            this.gbSoundSensor.Controls.Add(this.cbSoundSensorSelect);
            this.gbSoundSensor.Controls.Add(this.bSoundSensorPlay);
            this.gbSoundSensor.Name = "gbSoundSensor";
            this.gbSoundSensor.TabStop = false;
            // 
            // cbSoundSensorSound
            // 
            this.cbSoundSensorSound.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSoundSensorSound.FormattingEnabled = true;
            this.cbSoundSensorSound.Items.AddRange(new object[] {
            resources.GetString("cbSoundSensorSound.Items"),
            resources.GetString("cbSoundSensorSound.Items1"),
            resources.GetString("cbSoundSensorSound.Items2"),
            resources.GetString("cbSoundSensorSound.Items3"),
            resources.GetString("cbSoundSensorSound.Items4"),
            resources.GetString("cbSoundSensorSound.Items5")});
            resources.ApplyResources(this.cbSoundSensorSound, "cbSoundSensorSound");
            this.cbSoundSensorSound.Name = "cbSoundSensorSound";
            // 
            // cbSoundSensorSelect
            // 
            this.cbSoundSensorSelect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSoundSensorSelect.FormattingEnabled = true;
            this.cbSoundSensorSelect.Items.AddRange(new object[] {
            resources.GetString("cbSoundSensorSelect.Items"),
            resources.GetString("cbSoundSensorSelect.Items1"),
            resources.GetString("cbSoundSensorSelect.Items2"),
            resources.GetString("cbSoundSensorSelect.Items3")});
            resources.ApplyResources(this.cbSoundSensorSelect, "cbSoundSensorSelect");
            this.cbSoundSensorSelect.Name = "cbSoundSensorSelect";
            // 
            // bSoundSensorPlay
            // 
            resources.ApplyResources(this.bSoundSensorPlay, "bSoundSensorPlay");
            this.bSoundSensorPlay.Image = global::A3000.Manager.Properties.Resources.AudioHS;
            this.bSoundSensorPlay.Name = "bSoundSensorPlay";
            this.bSoundSensorPlay.UseVisualStyleBackColor = true;
            this.bSoundSensorPlay.Click += new System.EventHandler(this.bSoundPlay_Click);
            // 
            // DlgOptions
            // 
            this.AcceptButton = this.bOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bCancel;
            this.Controls.Add(this.pLook);
            this.Controls.Add(this.pLevel);
            this.Controls.Add(this.pInterface);
            this.Controls.Add(this.pStatistics);
            this.Controls.Add(this.pProject);
            this.Controls.Add(this.pLanguage);
            this.Controls.Add(this.pSound);
            this.Controls.Add(this.tvOptions);
            this.Controls.Add(this.pLine);
            this.Controls.Add(this.bCancel);
            this.Controls.Add(this.bOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgOptions";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.DlgOptions_Load);
            this.gbStartWorkLevel.ResumeLayout(false);
            this.gbStartWorkLevel.PerformLayout();
            this.gbIntMode.ResumeLayout(false);
            this.gbIntMode.PerformLayout();
            this.pInterface.ResumeLayout(false);
            this.gbNetworkLogging.ResumeLayout(false);
            this.gbNetworkLogging.PerformLayout();
            this.gbEthernetConfig.ResumeLayout(false);
            this.gbEthernetConfig.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cPort)).EndInit();
            this.pLevel.ResumeLayout(false);
            this.groupBoxEasyButton.ResumeLayout(false);
            this.groupBoxEasyButton.PerformLayout();
            this.gbAutostart.ResumeLayout(false);
            this.gbAutostart.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudAutostartDelayTime)).EndInit();
            this.gbMonitoring.ResumeLayout(false);
            this.gbMonitoring.PerformLayout();
            this.pLook.ResumeLayout(false);
            this.gbFtBackground.ResumeLayout(false);
            this.gbFtBackground.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.gbNwBackground.ResumeLayout(false);
            this.gbNwBackground.PerformLayout();
            this.pProject.ResumeLayout(false);
            this.gbProject.ResumeLayout(false);
            this.gbProject.PerformLayout();
            this.pStatistics.ResumeLayout(false);
            this.gbCalculaition.ResumeLayout(false);
            this.gbCalculaition.PerformLayout();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudFlowRate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudEnergyCosts)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudWaterCosts)).EndInit();
            this.gbLogFunctionStatistics.ResumeLayout(false);
            this.gbLogFunctionStatistics.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.logIntervalTD)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.logInterval)).EndInit();
            this.pLanguage.ResumeLayout(false);
            this.gbLanguage.ResumeLayout(false);
            this.pSound.ResumeLayout(false);
            this.gbSoundWarning.ResumeLayout(false);
            this.gbSoundActor.ResumeLayout(false);
            this.gbSoundSensor.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
