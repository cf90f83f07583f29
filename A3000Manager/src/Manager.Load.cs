/*
 * Runs the main form's startup. Manager_Load first creates the per-machine data folders and copies
 * missing ID and configuration files in from the install directory. It then reads the config file
 * into Network.Configuration, clamps out-of-range values, and moves the result into logging,
 * sounds, the run level, backgrounds, combo box contents, the ID info data and the network tree.
 * Near the end it calls Network.Initialize and reads the control-center data set. Manager_Shown
 * runs once the form is on screen and uses the DBLogState and CCRunState values loaded earlier to
 * start statistic logging and control-center parts, either automatically or after asking. The run
 * level, the handler mode and those flags must all be settled in Load before Shown reads them.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using System.Security.AccessControl;
using System.Security.Principal;

using A3000.Manager.Properties;

namespace A3000.Manager
{
    public partial class Manager : System.Windows.Forms.Form, IA3000Host
    {
        /// <summary>
        /// Form Load handler that performs the whole startup in a fixed order. Each file-system
        /// step sits in its own try/catch, so a failed folder, copy or image is logged or reported
        /// and startup still continues to the next step.
        /// </summary>
        private void Manager_Load(object sender, System.EventArgs e)
        {
            Height = 740;
            MainPanel.BackColor = ProfessionalColors.MenuStripGradientEnd;

            // Sets a provisional run mode before any configuration is read. The configured level
            // replaces it once the config file has been parsed further down.
            SetA3kRunMode(A3kRunMode.Personnel);

            System.Version AppVersion = new System.Version(Application.ProductVersion);
            CurrentVersion = AppVersion.Major.ToString() + '.' + AppVersion.Minor.ToString() + '.' + AppVersion.Build.ToString();
            UpdateVersion = AppVersion.Revision > 0 ? '.' + AppVersion.Revision.ToString() : string.Empty;
            CurrentSoftware = Application.ProductName;
            // Logging is started before the folder setup so those steps are recorded. It is
            // switched off later only if the config disables it.
            LogEvent.Start();
            LogEvent.Add(CurrentVersion, Application.ProductName, "MNr", "AppDirectory", AppDirectory);
            // The title is built from CurrentVersion and BetaVersion. UpdateVersion is not part of
            // it.
            string title = "Systemsoftware AQUA 3000 open  V" + CurrentVersion + BetaVersion;
            Text = title;
            LogEvent.Add(CurrentVersion, Application.ProductName, "MNr", "Softwareversion", Text);

            try
            {
                // The shared data folder is created if needed and then opened to all users with
                // full control, so that any account running the program can write to it.
                DirectoryInfo di = new DirectoryInfo(AppDataDirectory);
                if(!di.Exists)
                  di.Create();
                LogEvent.Add(CurrentVersion, Application.ProductName, "MNr", "CommonApplicationData", di.FullName);
                // Translates the well-known World SID into its account name instead of using a
                // fixed string, so the localized name of that group is used on any Windows
                // language.
                string everyone = ((NTAccount)((new SecurityIdentifier(WellKnownSidType.WorldSid, null)).Translate(typeof(NTAccount)))).ToString();
                DirectorySecurity ds = di.GetAccessControl();
                // ObjectInherit and ContainerInherit together with PropagationFlags.None make the
                // rule apply to the folder itself and to all files and subfolders beneath it.
                ds.AddAccessRule(new FileSystemAccessRule(everyone, FileSystemRights.FullControl, InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit,
                                                            PropagationFlags.None, AccessControlType.Allow));
                di.SetAccessControl(ds);
                LogEvent.Add(CurrentVersion, Application.ProductName, "MNr", "CommonApplicationData", "Access settings OK");

                // All five folders share one try block. If creating a folder or setting its access
                // rule throws, the folders after it in this block are not created during this
                // start, and only the error is logged.
                DirectoryInfo di1 = new DirectoryInfo(StatisticDirectory);
                if (!di1.Exists)
                    di1.Create();
                LogEvent.Add(CurrentVersion, Application.ProductName, "MNr", "CommonApplicationData", di1.FullName);

                DirectoryInfo di2 = new DirectoryInfo(LogFileDirectory);
                if (!di2.Exists)
                    di2.Create();
                LogEvent.Add(CurrentVersion, Application.ProductName, "MNr", "CommonApplicationData", di2.FullName);

                DirectoryInfo di3 = new DirectoryInfo(AppDataManualsDirectory);
                if (!di3.Exists)
                    di3.Create();
                LogEvent.Add(CurrentVersion, Application.ProductName, "MNr", "CommonApplicationData", di3.FullName);

                DirectoryInfo di4 = new DirectoryInfo(DemoDirectory);
                if (!di4.Exists)
                    di4.Create();
                LogEvent.Add(CurrentVersion, Application.ProductName, "MNr", "CommonApplicationData", di4.FullName);
             }
            catch (Exception ex)
            {
                LogEvent.Add(CurrentVersion, Application.ProductName, "MNr", "CommonApplicationData", "Error: " + ex.ToString());
            }

            try
            {
                // ID files are seeded only when the ID folder does not yet exist. Once the folder
                // is there, even if it is empty, nothing is copied again.
                if(!Directory.Exists(IDFileDirectory))
                {
                    Directory.CreateDirectory(IDFileDirectory);

                    // If the install ID folder is missing, GetFiles throws and the outer catch
                    // logs the error. The target folder has already been created at that point, so
                    // the copy is not retried on the next start.
                    string [] fileList = Directory.GetFiles(AppDirectory + "\\ID");
                    if(fileList.Length > 0)
                    {
                        foreach (string tempFile in fileList)
                        {
                            try
                            {
                                FileInfo file = new FileInfo(tempFile);
                                // Overwrite is true, but this code runs only right after the
                                // folder was created, so nothing is replaced in practice.
                                file.CopyTo(IDFileDirectory + "\\" + file.Name, true);
                            }
                            catch(Exception ex)
                            {
                                // Each file that fails is reported in its own message box and the
                                // loop moves on to the next file. The substring starts at the last
                                // backslash, so "C:\App\ID\a.x" is shown as "\a.x".
                                MessageBox.Show("Cannot copy the ID: " + tempFile.Substring(tempFile.LastIndexOf('\\')) +
                                                ". You may not have permission to read the file, or it may be corrupt." +
                                                "\n\nReported error: " + ex.Message);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogEvent.Add(CurrentVersion, Application.ProductName, "MNr", "Copy ID-Files", "Error: " + ex.ToString());
            }

            try
            {
                // Each of the three files is copied from the install directory only when the
                // target is missing and the template exists. Because of that check, files the user
                // already has are never overwritten.
                if(File.Exists(AppConfigFile) == false && File.Exists(AppDirectory + "\\A3000 OPEN.config") == true)
                {
                    File.Copy(AppDirectory + "\\A3000 OPEN.config", AppConfigFile);
                }

                if(File.Exists(AutoProjecFile) == false && File.Exists(AppDirectory + "\\A3000 OPEN.network") == true)
                {
                    File.Copy(AppDirectory + "\\A3000 OPEN.network", AutoProjecFile);
                }

                if(File.Exists(ControlCenterFile) == false && File.Exists(AppDirectory + "\\Control.xml") == true)
                {
                    File.Copy(AppDirectory + "\\Control.xml", ControlCenterFile);
                }
            }
            catch (Exception ex)
            {
                LogEvent.Add(CurrentVersion, Application.ProductName, "MNr", "Copy Config-Files", "Error: " + ex.ToString());
            }

            // Every getter below supplies a default, and that default is used when a section or
            // key is absent from the file.
            Network.ConfigFile.Read(AppConfigFile);
            Network.Configuration.IntMode         = Network.ConfigFile.GetInt("Options",    "IntMode",    0);
            // In IntMode 1 the AutoProject flag is not read from the file. It keeps whatever value
            // Network.Configuration already held.
            if(Network.Configuration.IntMode != 1)  // HandlerMode.ECC
                Network.Configuration.AutoProject = Network.ConfigFile.GetBool("Options",   "AutoProject",    false);
            Network.Configuration.AutoExand       = Network.ConfigFile.GetBool("Options",   "AutoExand",      false);
            Network.Configuration.CRRuntime       = Network.ConfigFile.GetBool("Options",   "CRRuntime",      false);
            Network.Configuration.AutoStartActive = Network.ConfigFile.GetBool("Options",   "AutoStartActive",false);
            Network.Configuration.AutoStartDelayTime = Network.ConfigFile.GetInt("Options", "AutoStartDelayTime",    15);
            // Delays outside 1..300 fall back to 15; for example, 0 or 500 both become 15.
            // Manager_Shown uses this value as the timeout of its auto-start dialog.
            if (Network.Configuration.AutoStartDelayTime < 1 || Network.Configuration.AutoStartDelayTime > 300)
                Network.Configuration.AutoStartDelayTime = 15;
            Network.Configuration.EasyButton      = Network.ConfigFile.GetInt("Options",    "EasyButton", 0);
            Network.Configuration.Logging         = Network.ConfigFile.GetBool("Network",   "Logging",    false);

            Network.Configuration.DBLogState      = Network.ConfigFile.GetBool("StatisticLog", "DBLogState",        false);
            Network.Configuration.TDInterval      = Network.ConfigFile.GetInt ("StatisticLog", "TDInterval",        20);
            Network.Configuration.StatisticsFolder= Network.ConfigFile.GetString ("StatisticLog", "StatisticsFolder",string.Empty);
            // The chained assignment stores the same mean interval both in the configuration and
            // in the form's StatisticInterval.
            StatisticInterval = Network.Configuration.MeanInterval = Network.ConfigFile.GetInt("StatisticLog", "MeanInterval", 10);
            Network.Configuration.CCRunState      = Network.ConfigFile.GetInt ("ControlCenter","CCRunState",        0);
            Network.Configuration.NwBgImage       = Network.ConfigFile.GetInt("Background", "NwBgImage",            0);
            Network.Configuration.NwBgImageLayout = Network.ConfigFile.GetInt("Background","NwBgImageLayout",       3);
            Network.Configuration.FtBgImage       = Network.ConfigFile.GetInt("Background", "FtBgImage",            0);
            Network.Configuration.FtBgImageLayout = Network.ConfigFile.GetInt("Background","FtBgImageLayout",       3);
            Network.Configuration.ExNwBgImagePath = Network.ConfigFile.GetString("Background","ExNwBgImagePath",    string.Empty);
            Network.Configuration.ExFtBgImagePath = Network.ConfigFile.GetString("Background","ExFtBgImagePath",    string.Empty);
            Network.Configuration.LogFileFolder      = Network.ConfigFile.GetString ("Network","LogFileFolder",      string.Empty);

            Network.Configuration.SoundActorSelect = Network.ConfigFile.GetInt ("Sound","SoundActorSelect",  0);
            Network.Configuration.SoundActorSound  = Network.ConfigFile.GetInt ("Sound","SoundActorSound",   0);
            Network.Configuration.SoundSensorSelect = Network.ConfigFile.GetInt ("Sound","SoundSensorSelect", 0);
            Network.Configuration.SoundSensorSound = Network.ConfigFile.GetInt ("Sound","SoundSensorSound",  0);
            Network.Configuration.SoundWarningSelect = Network.ConfigFile.GetInt ("Sound","SoundWarningSelect",  0);
            Network.Configuration.SoundWarningSound  = Network.ConfigFile.GetInt ("Sound","SoundWarningSound",   0);

            // The default is 2. A stored value below 1 is also forced back to 2 further down.
            Network.Configuration.A3kTDMode = Network.ConfigFile.GetInt ("Options","A3kTDMode",2);

            // A configured folder is used only if it exists on disk. Otherwise the configuration
            // is pointed back at the default path, so after load the field and the directory in
            // use always agree.
            if (Directory.Exists(Network.Configuration.LogFileFolder))
                LogFileDirectory = Network.Configuration.LogFileFolder;
            else
                Network.Configuration.LogFileFolder = LogFileDirectory;

            // Same rule for the statistics folder: an existing configured folder wins, and
            // otherwise the configuration takes the default path.
            if (Directory.Exists(Network.Configuration.StatisticsFolder))
                StatisticDirectory = Network.Configuration.StatisticsFolder;
            else
                Network.Configuration.StatisticsFolder = StatisticDirectory;

            // The || short-circuits, so when the CRRuntime flag is set the installed-software
            // check is skipped.
            CRRuntimeOK = Network.Configuration.CRRuntime || IsInstalled("SAP Crystal Reports runtime engine");

            // These entries log IntMode before it is clamped, so the log shows the raw value from
            // the file.
            LogEvent.Add(CurrentVersion, Application.ProductName, "MNr", "Configuration", "Connection: " + Network.Configuration.IntMode.ToString());
            LogEvent.Add(CurrentVersion, Application.ProductName, "MNr", "Configuration", "AutoProject: " + Network.Configuration.AutoProject.ToString());
            // A Select value above 0 turns the beep on for that category. The Sound value is
            // passed through as the chosen sound.
            BeepEvent.ActorBeep = Network.Configuration.SoundActorSelect > 0;
            BeepEvent.ActorSound = Network.Configuration.SoundActorSound;
            BeepEvent.SensorBeep = Network.Configuration.SoundSensorSelect > 0;
            BeepEvent.SensorSound = Network.Configuration.SoundSensorSound;
            BeepEvent.WarningBeep = Network.Configuration.SoundWarningSelect > 0;
            BeepEvent.WarningSound = Network.Configuration.SoundWarningSound;

            // Entries written up to this point were recorded because logging was started
            // unconditionally at the top.
            if(!Network.Configuration.Logging)
                LogEvent.Stop(false);

            // Clamps the stored levels. A3kTDMode below 1 becomes 2, and an IntMode above 1
            // becomes 0; for example, 3 becomes 0.
            if (Network.Configuration.A3kTDMode < 1)
                Network.Configuration.A3kTDMode = 2;
            if(Network.Configuration.IntMode > 1)
                Network.Configuration.IntMode = 0;

            chbReportHeaderTelsavex.Visible = false;
            chbReportHeaderTelsavex.Checked = false;

            // The clamped IntMode is cast straight to HandlerMode. In ECC mode the title suffix is
            // empty; in other modes it is " [ " plus the mode name plus " ]".
            Network.HandlerMode = (HandlerMode)Network.Configuration.IntMode;
            sHandlerMode = Network.HandlerMode == HandlerMode.ECC ? string.Empty : " [ " + Network.HandlerMode.ToString() + " ]";

            // MasterMode forces the Expert level. Otherwise the stored number is cast directly to
            // A3kRunMode, so stored values must match that enum's numbering.
            RunMode = MasterMode ? A3kRunMode.Expert : (A3kRunMode) Network.Configuration.A3kTDMode;

            SetA3kRunMode(RunMode);

            LogEvent.Add(CurrentVersion, Application.ProductName, "MNr", "Configuration", "Level: " + RunMode.ToString());

            // TDInterval is stored in seconds and the timer needs milliseconds; the default 20
            // becomes 20000.
            timerLiveInfo.Interval = Network.Configuration.TDInterval * 1000;

            labelIdImage.Image = global::A3000.Manager.Properties.Resources.Telsavex_o;

            // Background choice: 1 uses the built-in image and 2 loads the external file. If that
            // file fails to load, the error goes to the console and the panel keeps its current
            // image. Any other value leaves the panel unchanged.
            switch(Network.Configuration.NwBgImage)
            {
                case 1:
                    netPanel.BackgroundImage = global::A3000.Manager.Properties.Resources.BackgroundImage;
                    break;
                case 2:
                    try
                    {
                        netPanel.BackgroundImage = Image.FromFile(Network.Configuration.ExNwBgImagePath);
                    }
                    catch(Exception ex)
                    {
                        System.Console.WriteLine("Load Background Error: " + ex.Message);
                    }
                    break;
                default:
                    break;
            }
            // The layout is applied whatever image was chosen. The default 3 is
            // ImageLayout.Stretch.
            netPanel.BackgroundImageLayout = (ImageLayout) Network.Configuration.NwBgImageLayout;

            // The summary panel follows the same rules, using its own image and layout settings.
            switch(Network.Configuration.FtBgImage)
            {
                case 1:
                    panelSummary.BackgroundImage = global::A3000.Manager.Properties.Resources.BackgroundImage;
                    break;
                case 2:
                    try
                    {
                        panelSummary.BackgroundImage = Image.FromFile(Network.Configuration.ExFtBgImagePath);
                    }
                    catch(Exception ex)
                    {
                        System.Console.WriteLine("Load Background Error: " + ex.Message);
                    }
                    break;
                default:
                    break;
            }
            panelSummary.BackgroundImageLayout = (ImageLayout)Network.Configuration.FtBgImageLayout;

            // Both custom images are loaded in one block. If either load throws, both are reset to
            // the built-in images. A file that is simply absent leaves its field as it was.
            try
            {
                if(File.Exists(AppDataDirectory + "\\id65image_o.png"))
                    ID65Image_o = Image.FromFile(AppDataDirectory + "\\id65image_o.png");

                if(File.Exists(AppDataDirectory + "\\id65image_m.png"))
                    ID65Image_m = Image.FromFile(AppDataDirectory + "\\id65image_m.png");
            }
            catch (Exception ex)
            {
                ID65Image_o = global::A3000.Manager.Properties.Resources.Telsavex_o;
                ID65Image_m = global::A3000.Manager.Properties.Resources.Telsavex_m;

                LogEvent.Add(CurrentVersion, Application.ProductName, "MNr", "Load Customer Image",  "Error: " + ex.Message);
            }

            // Root node of the network tree. It is selected again after the network has been
            // initialized.
            RootNode = new System.Windows.Forms.TreeNode("AQUA3000open");
            RootNode.Name = "R";
            netTree.Nodes.Add(RootNode);

            EmptyNode = new Node();
            VerifyNode = new Node("VerifyNode");
            VerifyNode.Channels.ID = 99999;

            nodeToolStrip.Visible = true;

            tsNodeOperating.Visible = false;
            tsNodeFlowDuration.Visible = false;
            tsNodeSensorRange.Visible = false;
            tsNodeTempAction.Visible = false;

            // Buttons are indexed [a,b,c] to match their names psabc; for example,
            // SetButtons[1,0,2] is ps102. SetButton starts at the first button.
            SetButtons = new ToolStripButton[3,2,4]
                         {
                             {{ps000,ps001,ps002,ps003},
                              {ps010,ps011,ps012,ps013}},
                             {{ps100,ps101,ps102,ps103},
                              {ps110,ps111,ps112,ps113}},
                             {{ps200,ps201,ps202,ps203},
                              {ps210,ps211,ps212,ps213}}
                         };
            SetButton = ps000;

            // Pre-fills the lists with empty items so that assigning Items[i] for these indexes
            // (0..119 and 0..95) stays in range.
            for(int i = 0; i < 120; i++)
                stTdList.Items.Add("");
            for(int j = 0; j < 96; j++)
            {
                stTemp1List.Items.Add("");
                stTemp2List.Items.Add("");
            }

            // The chained assignments run right to left, placing the pulse and double panels
            // exactly over each actor's time panel.
            tdCm1.Left             = tdCm0.Left;
            tlpActor1PulsePanel.Left    = chActor1DoublePanel.Left    = tlpActor1TimePanel.Left;
            tlpActor2PulsePanel.Left    = chActor2DoublePanel.Left    = tlpActor2TimePanel.Left;
            tlpActor1PulsePanel.Top     = chActor1DoublePanel.Top     = tlpActor1TimePanel.Top;
            tlpActor2PulsePanel.Top     = chActor2DoublePanel.Top     = tlpActor2TimePanel.Top;

            // The actor 2 and channel 2 lists are cleared and then copied from their
            // designer-filled counterparts, so both sides always show the same items in the same
            // order.
            ndActor2Type.Items.Clear();
            foreach(object o in ndActor1Type.Items)
                ndActor2Type.Items.Add(o);
            ndActor2Mode.Items.Clear();
            foreach(object o in ndActor1Mode.Items)
                ndActor2Mode.Items.Add(o);
            chActor2Direction.Items.Clear();
            foreach(object o in chActor1Direction.Items)
                chActor2Direction.Items.Add(o);
            c2Count.Items.Clear();
            foreach(object o in c1Count.Items)
                c2Count.Items.Add(o);
            c2Mode.Items.Clear();
            foreach(object o in c1Mode.Items)
                c2Mode.Items.Add(o);

            // Both controls are filled in the same order from EditModes, so one index means the
            // same mode in each.
            foreach(Node.OperationMode em in EditModes)
            {
                ndMode.Items.Add(Node.GetModeDesc(em));
                tscbNodeMode.Items.Add(Node.GetModeDesc(em));
            }

            chSensor1Range.Items.AddRange(SensorRanges);
            chSensor2Range.Items.AddRange(SensorRanges);
            chSensor3Range.Items.AddRange(SensorRanges);
            chSensor4Range.Items.AddRange(SensorRanges);
            chSensor5Range.Items.AddRange(SensorRanges);
            chSensor6Range.Items.AddRange(SensorRanges);
            chSensor7Range.Items.AddRange(SensorRanges);
            chSensor8Range.Items.AddRange(SensorRanges);

            // FindStringExact returns -1 when the text is not in the list, which leaves that combo
            // box with no selection.
            cobTestRWkurz.Items.AddRange(SensorRanges);
            cobTestRWmittel.Items.AddRange(SensorRanges);
            cobTestRWkurz.SelectedIndex = cobTestRWkurz.FindStringExact("23");
            cobTestRWmittel.SelectedIndex = cobTestRWmittel.FindStringExact("47");

            cobApmStartSensorRange.Items.AddRange(SensorRangesNoZone);

            // Init must run before the borders are read. The loop runs to the length of LowBorders
            // and uses the same index into HighBorders, so HighBorders must be at least as long.
            Ampere.Init();
            for(int i = 0; i <  Ampere.LowBorders.Length; i++)
            {
                ndActor1Low.Items.Add(Ampere.LowBorders[i]);
                ndActor1High.Items.Add(Ampere.HighBorders[i]);
                ndActor2Low.Items.Add(Ampere.LowBorders[i]);
                ndActor2High.Items.Add(Ampere.HighBorders[i]);
            }

            // Adds 31 warnings numbered 1 to 31, so combo index 0 corresponds to warning 1.
            for(int i = 1; i < 32; i++)
                cobIssueWarning.Items.Add(Node.GetWarningDesc(i));

            // Missing resource keys are turned into empty strings, so entries 0..99 of IDInfoText
            // are never null.
            for(int i = 0; i < 100; i++)
            {
                IDInfoText[i] = Texte.ResourceManager.GetString("IDInfoText" + i.ToString());
                IDInfoText[i] = IDInfoText[i] != null ? IDInfoText[i] : string.Empty;
            }

            cbApmVolumeCounter.SelectedIndex = 1;

            // These tabs are taken out of nodeTab at load.
            nodeTab.TabPages.Remove(tabReservoirHeater);
            nodeTab.TabPages.Remove(tabApMaster); nodeTab.TabPages.Remove(tabTdMaster);
            nodeTab.TabPages.Remove(tabScheduler);
            nodeTab.TabPages.Remove(tabLogicCtrl);
            nodeTab.TabPages.Remove(tabCleaning);
            nodeTab.TabPages.Remove(tabMediaCtrl);

            // One array of five localized actor texts is shared by all eight device combo boxes.
            string[] irGrDeviceActorTexts = new string[5];
            for (int i = 0; i < 5; i++)
                irGrDeviceActorTexts[i] = Texte.ResourceManager.GetString("IrGrDeviceActorText" + i.ToString());
            cb_IrGrDevice1AktorTyp.Items.AddRange(irGrDeviceActorTexts);
            cb_IrGrDevice2AktorTyp.Items.AddRange(irGrDeviceActorTexts);
            cb_IrGrDevice3AktorTyp.Items.AddRange(irGrDeviceActorTexts);
            cb_IrGrDevice4AktorTyp.Items.AddRange(irGrDeviceActorTexts);
            cb_IrGrDevice5AktorTyp.Items.AddRange(irGrDeviceActorTexts);
            cb_IrGrDevice6AktorTyp.Items.AddRange(irGrDeviceActorTexts);
            cb_IrGrDevice7AktorTyp.Items.AddRange(irGrDeviceActorTexts);
            cb_IrGrDevice8AktorTyp.Items.AddRange(irGrDeviceActorTexts);

            try
            {
                // A failed ID info import is written to the console only and does not stop
                // startup.
                FileInfo fi = new FileInfo(MgrIdInfoFile);
                ImportIdInfoDataXML(fi.FullName);
            }
            catch(Exception ex)
            {
                System.Console.WriteLine("ID-Infodatei lesen - Error > " + ex.Message);
            }

            try
            {
                // The function tree is filled only when its XML file exists.
                if (File.Exists(MgrIDInfoFunctionFile))
                {
                    var hdl = new XmlHandler();
                    hdl.XmlToTreeView(MgrIDInfoFunctionFile, tv_IDInfoFunktion);
                }
            }
            catch(Exception ex)
            {
                Console.WriteLine("TreeViewToXml failed: {0}", ex.ToString());
            }

            // The pane-change handler is called directly with null arguments, so that handler must
            // not rely on its sender or event args.
            Navigator.SelectedPane = PaneNetwork;
            Navigator_SelectedPaneChanged(null, null);

            // ReadIDs fills IdNodes, and its keys become the test ID choices. FindString selects
            // the first item that starts with "00001", or -1 if there is none.
            ReadIDs();
            foreach(string key in IdNodes.Keys)
            {
                cobTestID1.Items.Add(key);
            }
            cobTestID1.SelectedIndex = cobTestID1.FindString("00001");

            tsmiAutoExpand.Checked = Network.Configuration.AutoExand;

            // With AutoProject on, the project name is taken from the menu item's text. The title
            // shows the project name when there is one, and the handler-mode suffix otherwise.
            if(Network.Configuration.AutoProject)
                LastProjectName = tsmiAutoProject.Text;
            MainFrame.Text = LastProjectName != string.Empty ? Texte.ViewNetwork + " - " + LastProjectName : Texte.ViewNetwork + sHandlerMode;

            Navigator.ShowPanes = 0;

            // Loading a network file is offered only outside ECC mode, while resetting the ECC IP
            // is offered only in ECC mode.
            netLoad.Enabled = Network.HandlerMode != HandlerMode.ECC;
            tsmiResetEccIp.Enabled = Network.HandlerMode == HandlerMode.ECC;
            Network.SortByECC = true;

            // The sort toggle is hidden in LOGICAL mode. SortByECC is set before Initialize, and
            // the toggle is then run once after it.
            netToggleSort.Visible = toolStripMenuItem3.Visible = Network.HandlerMode != HandlerMode.LOGICAL;
            Network.Initialize(this, AutoProjecFile, Network.HandlerMode);
            NetToggleSort(null, null);

            // AfterSelect is called directly so the detail view is filled for the root node, since
            // setting SelectedNode alone is relied on elsewhere.
            netTree.SelectedNode = RootNode;
            netTree_AfterSelect(null, new TreeViewEventArgs(netTree.SelectedNode));

            try
            {
                // Control-center XML is read only outside ECC mode. AcceptChanges runs in either
                // case so the data set starts with no pending changes; a ReadXml error skips it.
                if(Network.HandlerMode != HandlerMode.ECC && File.Exists(ControlCenterFile))
                {
                    ControlCenterSet.ReadXml(ControlCenterFile);
                    LogEvent.Add(CurrentVersion, Application.ProductName, "MNr", "Control Center", "Read Xml OK");
                }
                ControlCenterSet.AcceptChanges();
            }
            catch(Exception ex)
            {
                LogEvent.Add(CurrentVersion, Application.ProductName, "MNr", "Control Center", "Read Xml Error: " + ex.Message);
            }

            // Default selections; several of these combo boxes sit on tabs removed above.
            cobSchedulerOpMode.SelectedIndex = 0;
            cobSchedulerOpCondition.SelectedIndex = 0;
            cobSchedulerInterval.SelectedIndex = 0;
            cobLogicCtrlSource.SelectedIndex = 0;
            cobLogicCtrlTargetTrigger.SelectedIndex = 0;
            cobLogicCtrlTargetActor.SelectedIndex = 0;
            cbLogicCtrlAction.SelectedIndex = 0;
            cobLogicCtrlCond.SelectedIndex = 0;
            cobSchedulerEmAction.SelectedIndex = 0;
            cobSchedulerEccAction.SelectedIndex = 0;
            cobSchedulerIntervalDay.SelectedIndex = 0;
            cobTestSensor.SelectedIndex = 7;

            tscbDB.SelectedIndex = 1;

            // One array of 30 localized input texts is shared by all eight input combo boxes.
            string[] coConfigEccInputTexts = new string[30];
            for (int i = 0; i < 30; i++)
                coConfigEccInputTexts[i] = Texte.ResourceManager.GetString("EccInputText" + i.ToString());
            coConfigEccInput1.Items.AddRange(coConfigEccInputTexts);
            coConfigEccInput2.Items.AddRange(coConfigEccInputTexts);
            coConfigEccInput3.Items.AddRange(coConfigEccInputTexts);
            coConfigEccInput4.Items.AddRange(coConfigEccInputTexts);
            coConfigEccInput5.Items.AddRange(coConfigEccInputTexts);
            coConfigEccInput6.Items.AddRange(coConfigEccInputTexts);
            coConfigEccInput7.Items.AddRange(coConfigEccInputTexts);
            coConfigEccInput8.Items.AddRange(coConfigEccInputTexts);

            // One array of 25 localized output texts is shared by all eight output combo boxes.
            string[] coConfigEccOutputTexts = new string[25];
            for (int i = 0; i < 25; i++)
                coConfigEccOutputTexts[i] = Texte.ResourceManager.GetString("EccOutputText" + i.ToString());
            coConfigEccOutput1.Items.AddRange(coConfigEccOutputTexts);
            coConfigEccOutput2.Items.AddRange(coConfigEccOutputTexts);
            coConfigEccOutput3.Items.AddRange(coConfigEccOutputTexts);
            coConfigEccOutput4.Items.AddRange(coConfigEccOutputTexts);
            coConfigEccOutput5.Items.AddRange(coConfigEccOutputTexts);
            coConfigEccOutput6.Items.AddRange(coConfigEccOutputTexts);
            coConfigEccOutput7.Items.AddRange(coConfigEccOutputTexts);
            coConfigEccOutput8.Items.AddRange(coConfigEccOutputTexts);

            // Runs last, after all controls have been filled and the run level has been set.
            SetEasyButton(true);
        }

        /// <summary>
        /// Runs after the form is first shown. With AutoStartActive, one timeout dialog lists what
        /// will start, and Cancel skips every auto-start for this session. Without it, each feature
        /// asks its own question.
        /// </summary>
        private void Manager_Shown(object sender, System.EventArgs e)
        {
            if(Network.Configuration.DBLogState || Network.Configuration.CCRunState > 0)
            {
                if(Network.Configuration.AutoStartActive)
                {
                    string infoText = string.Empty;
                    if (Network.Configuration.DBLogState)
                        infoText = Texte.StartStatisticAuto + "\n\n";
                    if (Network.Configuration.CCRunState > 0)
                        infoText += Texte.StartControlCenterAuto;

                    TimeOutMessageBox tomb = new TimeOutMessageBox();
                    tomb.InfoText = "\n" + infoText;
                    // Uses the delay that was clamped to 1..300 during load.
                    tomb.TimeOut = Network.Configuration.AutoStartDelayTime;
                    if (tomb.ShowDialog() == DialogResult.Cancel)
                        return;
                }
            }

            if(Network.Configuration.DBLogState)
            {
                // With AutoStartActive no question is asked. LogStatisticChanged gets true when
                // the user confirmed and false on an automatic start. A "No" in Expert or
                // Technician level clears DBLogState; other levels keep it.
                if(Network.Configuration.AutoStartActive || MessageBox.Show(this, Texte.StartStatistic, Text,
                                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    LogStatisticChanged(!Network.Configuration.AutoStartActive);
                else
                {
                    if(RunMode == A3kRunMode.Expert || RunMode == A3kRunMode.Technician)
                        Network.Configuration.DBLogState = false;
                }
            }

            if(Network.Configuration.CCRunState > 0)
            {
                // CCRunState is a bit set: 1 is the scheduler, 2 logic control and 4 media
                // control. A part counts as running when its run panel is visible. For example, 5
                // starts the scheduler and media control if they are not already running.
                if((Network.Configuration.CCRunState & 1) > 0 && !pSchedulerRun.Visible ||
                   (Network.Configuration.CCRunState & 2) > 0 && !pLogicCtrlRun.Visible  ||
                   (Network.Configuration.CCRunState & 4) > 0 && !pMediaCtrlRun.Visible)
                {
                    if(Network.Configuration.AutoStartActive || MessageBox.Show(this, Texte.StartControlCenter, Text,
                                                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // Each requested part that is not yet running is started by calling its
                        // start button's click handler with null arguments.
                        if((Network.Configuration.CCRunState & 1) > 0 && !pSchedulerRun.Visible)
                            bntsbSchedulerStart_Click(null,null);
                        if((Network.Configuration.CCRunState & 2) > 0 && !pLogicCtrlRun.Visible)
                            tsbLogicStart_Click(null,null);
                        if((Network.Configuration.CCRunState & 4) > 0 && !pMediaCtrlRun.Visible)
                            bntsbMediaCtrlStart_Click(null,null);
                    }
                    else
                    {
                        // Declining in Expert or Technician level clears all three bits. In other
                        // levels they are kept.
                        if(RunMode == A3kRunMode.Expert || RunMode == A3kRunMode.Technician)
                            Network.Configuration.CCRunState = 0;
                    }
                }
            }
        }
    }
}
