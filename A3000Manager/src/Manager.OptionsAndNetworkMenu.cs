/*
 * Runs the main form's options dialog and its network and file menu commands. The options handler
 * copies the current Network.Configuration values and form state into a new DlgOptions, shows it
 * modally, and on OK writes the choices back to the configuration. It then applies them live to
 * the panels, sounds, logging, timers and network connection. Changes to interface mode and
 * language are not applied live; they set a flag that ends in an offer to restart the application.
 * The network menu handlers load and save .network files, switch the tree between ECC and isle
 * sorting, add folders and load protocol text files. Each successful file dialog stores its folder
 * in ProjectDirectory, so the next dialog opens there.
 */
using System;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Media;
using System.Net.Sockets;
using A3000.Manager.Properties;
using RENLABEX;
using TD.Eyefinder;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace A3000.Manager
{
    public partial class Manager : Form, IA3000Host
    {
        #region EventHandler
        private void tsmiOptions_Click(object sender, System.EventArgs e)
        {
            DlgOptions dlgOptions = new DlgOptions();
            
            // Set only when the interface mode or the language changes. On Cancel it stays false,
            // so the restart prompt at the end never appears.
            bool bRestart = false;

            dlgOptions.cbAutoExpand.Checked = Network.Configuration.AutoExand;
            // Only 1 and 2 are known background modes: 1 ticks the background box alone, and 2
            // also ticks the external-image box. Any other value is reset to 0 in the
            // configuration before the dialog opens, so the reset sticks even if the user cancels.
            switch (Network.Configuration.NwBgImage)
            {
                case 1:
                    dlgOptions.cbNwBackground.Checked = true;
                    dlgOptions.cbNwExBackground.Checked = false;
                    break;

                case 2:
                    dlgOptions.cbNwBackground.Checked = true;
                    dlgOptions.cbNwExBackground.Checked = true;
                    break;

                default:
                    Network.Configuration.NwBgImage = 0;
                    dlgOptions.cbNwBackground.Checked = false;
                    dlgOptions.cbNwExBackground.Checked = false;
                    break;
            }
            dlgOptions.tbNwExBackgroundPath.Text = Network.Configuration.ExNwBgImagePath;
            // The combo index carries the panel's ImageLayout enum value, and on OK it is cast
            // straight back. The order of the combo items must therefore match the ImageLayout
            // enum order.
            dlgOptions.cbNwLayout.SelectedIndex = (int)netPanel.BackgroundImageLayout;

            // This is the same 0/1/2 mapping and reset as the network background, applied to the
            // summary panel.
            switch (Network.Configuration.FtBgImage)
            {
                case 1:
                    dlgOptions.cbFtBackground.Checked = true;
                    dlgOptions.cbFtExBackground.Checked = false;
                    break;

                case 2:
                    dlgOptions.cbFtBackground.Checked = true;
                    dlgOptions.cbFtExBackground.Checked = true;
                    break;

                default:
                    Network.Configuration.FtBgImage = 0;
                    dlgOptions.cbFtBackground.Checked = false;
                    dlgOptions.cbFtExBackground.Checked = false;
                    break;
            }
            dlgOptions.tbFtExBackgroundPath.Text = Network.Configuration.ExFtBgImagePath;
            dlgOptions.cbFtLayout.SelectedIndex = (int)panelSummary.BackgroundImageLayout;

            dlgOptions.cbSoundActorSelect.SelectedIndex = Network.Configuration.SoundActorSelect;
            dlgOptions.cbSoundActorSound.SelectedIndex = Network.Configuration.SoundActorSound;
            dlgOptions.cbSoundSensorSelect.SelectedIndex = Network.Configuration.SoundSensorSelect;
            dlgOptions.cbSoundSensorSound.SelectedIndex = Network.Configuration.SoundSensorSound;
            dlgOptions.cbSoundWarningSelect.SelectedIndex = Network.Configuration.SoundWarningSelect;
            dlgOptions.cbSoundWarningSound.SelectedIndex = Network.Configuration.SoundWarningSound;

            // Kept so that the code after OK can tell whether the run mode changed and, if so,
            // switch back to the network pane.
            A3kRunMode oldRunMode = RunMode;
            switch (RunMode)
            {
                case A3kRunMode.Expert:
                    dlgOptions.rbStartModeExpert.Checked = true;
                    break;

                // Technician is shown by the Customer radio button, and unknown modes fall back to
                // it as well. On OK the Customer button maps back to Technician.
                case A3kRunMode.Technician:
                    dlgOptions.rbStartModeCustomer.Checked = true;
                    break;

                case A3kRunMode.Personnel:
                    dlgOptions.rbStartModeUser.Checked = true;
                    break;

                default:
                    dlgOptions.rbStartModeCustomer.Checked = true;
                    break;
            }

            dlgOptions.cbAutostartActiv.Checked = Network.Configuration.AutoStartActive;
            dlgOptions.nudAutostartDelayTime.Value = Network.Configuration.AutoStartDelayTime;

            // These boxes start from what is visible on the form now, not from the configuration.
            dlgOptions.chbMonitor.Checked = monitorPanel.Visible;
            dlgOptions.chbDump.Checked = statusStrip1.Visible;

            // Values outside 0 to 2 reach the default label, tick None and are written back as 0
            // before the dialog opens.
            switch (Network.Configuration.EasyButton)
            {
                default:
                    dlgOptions.radioButtonEasyButtonNone.Checked = true;
                    Network.Configuration.EasyButton = 0;
                    break;
                case 0:
                    dlgOptions.radioButtonEasyButtonNone.Checked = true;
                    break;
                case 1:
                    dlgOptions.radioButtonEasyModeOnOff.Checked = true;
                    break;
                case 2:
                    dlgOptions.radioButtonEasyConditionSetAB.Checked = true;
                    break;
            }

            // The mode before editing is kept so that a change can trigger the restart prompt.
            // Values 0, 2 and 1 tick the Ecc, Can and Demo buttons; any other value leaves all
            // three unticked.
            int interface_mode = Network.Configuration.IntMode;
            dlgOptions.rbIntModeEcc.Checked = Network.Configuration.IntMode == 0;
            dlgOptions.rbIntModeCan.Checked = Network.Configuration.IntMode == 2;
            dlgOptions.rbIntModeDemo.Checked = Network.Configuration.IntMode == 1;

            // The old port and multicast text are kept so that the network is reconfigured only if
            // one of them really changes. The multicast address is compared as text.
            int oldPort = Network.Configuration.EccPort;
            string oldMultiCastIp = Network.Configuration.MulticastIp.ToString();
            dlgOptions.cPort.Value = Network.Configuration.EccPort;
            dlgOptions.cMultiCast.Text = Network.Configuration.MulticastIp.ToString();

            dlgOptions.chbNetworkLogging.Checked = Network.Configuration.Logging;
            dlgOptions.LoggingFolder = LogFileDirectory;
            bool bAutoProject = Network.Configuration.AutoProject;
            dlgOptions.cbAutoProject.Checked = Network.Configuration.AutoProject;

            // Setting a NumericUpDown value outside its Minimum to Maximum range throws. If either
            // assignment throws, both controls fall back to 10 and 20. The timer interval is in
            // milliseconds and is shown in whole seconds: 20500 ms becomes 20 by integer division.
            try
            {
                dlgOptions.logInterval.Value = StatisticInterval;
                dlgOptions.logIntervalTD.Value = timerLiveInfo.Interval / 1000;
            }
            catch
            {
                dlgOptions.logInterval.Value = 10;
                dlgOptions.logIntervalTD.Value = 20;
            }

            // The logging state before editing is kept so that LogStatisticChanged can be told
            // whether the final state differs from it.
            bool bOldState = Network.Configuration.DBLogState;
            dlgOptions.cbLogStatistics.Checked = Network.Configuration.DBLogState;
            dlgOptions.StatisticsFolder = StatisticDirectory;

            switch (Network.Configuration.Language)
            {
                case "cs-cz":
                    dlgOptions.rbCS_0x0005.Checked = true;
                    break;
                case "da-dk":
                    dlgOptions.rbDA_0x0006.Checked = true;
                    break;
                case "de-de":
                    dlgOptions.rbDE_0x0007.Checked = true;
                    break;
                case "en-gb":
                    dlgOptions.rbEN_0x0009.Checked = true;
                    break;
                case "es-es":
                    dlgOptions.rbES_0x000A.Checked = true;
                    break;
                case "fi-fi":
                    dlgOptions.rbFI_0x000B.Checked = true;
                    break;
                case "fr-fr":
                    dlgOptions.rbFR_0x000C.Checked = true;
                    break;
                case "it-it":
                    dlgOptions.rbIT_0x0010.Checked = true;
                    break;
                case "nl-nl":
                    dlgOptions.rbNL_0x0013.Checked = true;
                    break;
                case "pl-pl":
                    dlgOptions.rbPL_0x0015.Checked = true;
                    break;
                case "ru-ru":
                    dlgOptions.rbRU_0x0019.Checked = true;
                    break;
                case "sv-se":
                    dlgOptions.rbSV_0x001D.Checked = true;
                    break;
                // An unknown language ticks the HM button and is cleared to an empty string.
                // oldLanguage is captured only after this step, so clearing an unknown value does
                // not count as a change.
                default:
                    dlgOptions.rbHM_0x0000.Checked = true;
                    Network.Configuration.Language = string.Empty;
                    break;
            }
            string oldLanguage = Network.Configuration.Language;

            // Everything below runs only on OK. A cancelled dialog changes nothing except the
            // normalizations done above.
            if (dlgOptions.ShowDialog() == DialogResult.OK)
            {
                Network.Configuration.AutoExand = dlgOptions.cbAutoExpand.Checked;

                int interval;
                if (dlgOptions.cbNwBackground.Checked)
                {
                    // The external image is used only if its box is ticked and a path has been
                    // entered. Otherwise the built-in resource image is used and the mode is
                    // stored as 1.
                    if (dlgOptions.cbNwExBackground.Checked && dlgOptions.tbNwExBackgroundPath.Text != string.Empty)
                    {
                        Network.Configuration.NwBgImage = 2;

                        Network.Configuration.ExNwBgImagePath = dlgOptions.tbNwExBackgroundPath.Text;
                        // If loading fails, the error is written to the console and the panel
                        // keeps its previous image. The configuration still records mode 2 and the
                        // new path.
                        try
                        {
                            netPanel.BackgroundImage = Image.FromFile(Network.Configuration.ExNwBgImagePath);
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine("Load Background Error: " + ex.Message);
                        }
                    }
                    else
                    {
                        Network.Configuration.NwBgImage = 1;

                        netPanel.BackgroundImage = Resources.BackgroundImage;
                    }
                    netPanel.BackgroundImageLayout = (ImageLayout)dlgOptions.cbNwLayout.SelectedIndex;
                }
                else
                {
                    Network.Configuration.NwBgImage = 0;

                    // Turning the background off also resets the panel layout to Stretch. The
                    // layout chosen in the dialog is still saved below, so it returns when the
                    // background is switched on again.
                    netPanel.BackgroundImage = null;
                    netPanel.BackgroundImageLayout = ImageLayout.Stretch;
                }
                Network.Configuration.NwBgImageLayout = dlgOptions.cbNwLayout.SelectedIndex;

                if (dlgOptions.cbFtBackground.Checked)
                {
                    if (dlgOptions.cbFtExBackground.Checked && dlgOptions.tbFtExBackgroundPath.Text != string.Empty)
                    {
                        Network.Configuration.FtBgImage = 2;

                        Network.Configuration.ExFtBgImagePath = dlgOptions.tbFtExBackgroundPath.Text;
                        try
                        {
                            panelSummary.BackgroundImage = Image.FromFile(Network.Configuration.ExFtBgImagePath);
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine("Load Background Error: " + ex.Message);
                        }
                    }
                    else
                    {
                        Network.Configuration.FtBgImage = 1;

                        panelSummary.BackgroundImage = Resources.BackgroundImage;
                    }
                    panelSummary.BackgroundImageLayout = (ImageLayout)dlgOptions.cbFtLayout.SelectedIndex;
                }
                else
                {
                    Network.Configuration.FtBgImage = 0;

                    panelSummary.BackgroundImage = null;
                    panelSummary.BackgroundImageLayout = ImageLayout.Stretch;
                }
                Network.Configuration.FtBgImageLayout = dlgOptions.cbFtLayout.SelectedIndex;

                Network.Configuration.SoundActorSelect = dlgOptions.cbSoundActorSelect.SelectedIndex;
                Network.Configuration.SoundActorSound = dlgOptions.cbSoundActorSound.SelectedIndex;
                Network.Configuration.SoundSensorSelect = dlgOptions.cbSoundSensorSelect.SelectedIndex;
                Network.Configuration.SoundSensorSound = dlgOptions.cbSoundSensorSound.SelectedIndex;
                Network.Configuration.SoundWarningSelect = dlgOptions.cbSoundWarningSelect.SelectedIndex;
                Network.Configuration.SoundWarningSound = dlgOptions.cbSoundWarningSound.SelectedIndex;

                // A select index above 0 turns the beep on for that event class. The sound index
                // is passed through unchanged.
                BeepEvent.ActorBeep = Network.Configuration.SoundActorSelect > 0;
                BeepEvent.ActorSound = Network.Configuration.SoundActorSound;
                BeepEvent.SensorBeep = Network.Configuration.SoundSensorSelect > 0;
                BeepEvent.SensorSound = Network.Configuration.SoundSensorSound;
                BeepEvent.WarningBeep = Network.Configuration.SoundWarningSelect > 0;
                BeepEvent.WarningSound = Network.Configuration.SoundWarningSound;

                // If none of the three start-mode buttons is ticked, RunMode keeps its current
                // value. It is then stored as its integer enum value.
                if (dlgOptions.rbStartModeExpert.Checked)
                {
                    RunMode = A3kRunMode.Expert;
                }
                else if (dlgOptions.rbStartModeCustomer.Checked)
                {
                    RunMode = A3kRunMode.Technician;
                }
                else if (dlgOptions.rbStartModeUser.Checked)
                {
                    RunMode = A3kRunMode.Personnel;
                }
                Network.Configuration.A3kTDMode = (int)RunMode;
                if (RunMode != oldRunMode)
                {
                    Navigator.SelectedPane = PaneNetwork;
                }

                Network.Configuration.AutoStartActive = dlgOptions.cbAutostartActiv.Checked;
                Network.Configuration.AutoStartDelayTime = (int)dlgOptions.nudAutostartDelayTime.Value;

                // The monitor panel and its splitter are shown or hidden together.
                monitorPanel.Visible = monitorSplitter.Visible = dlgOptions.chbMonitor.Checked;
                
                statusStrip1.Visible =  dlgOptions.chbDump.Checked;
                // The form height switches between two fixed values depending on whether the
                // status strip is shown.
                if (statusStrip1.Visible)
                    this.Height = 762;
                else
                    this.Height = 740;

                // The value is reset to 0 first, so a state with no button ticked is stored as
                // None. SetEasyButton then applies the result.
                Network.Configuration.EasyButton = 0;
                if (dlgOptions.radioButtonEasyButtonNone.Checked)
                {
                    Network.Configuration.EasyButton = 0;
                }
                else if (dlgOptions.radioButtonEasyModeOnOff.Checked)
                {
                    Network.Configuration.EasyButton = 1;
                }
                else if (dlgOptions.radioButtonEasyConditionSetAB.Checked)
                {
                    Network.Configuration.EasyButton = 2;
                }
                SetEasyButton(true);

                // This is the reverse of the mapping used when the dialog was filled: Ecc is 0,
                // Can is 2 and Demo is 1. Any difference from interface_mode asks for a restart.
                if (dlgOptions.rbIntModeEcc.Checked)
                {
                    Network.Configuration.IntMode = 0;
                }
                else if (dlgOptions.rbIntModeCan.Checked)
                {
                    Network.Configuration.IntMode = 2;
                }
                else if (dlgOptions.rbIntModeDemo.Checked)
                {
                    Network.Configuration.IntMode = 1;
                }
                if (Network.Configuration.IntMode != interface_mode)
                    bRestart = true;

                Network.Configuration.Logging = dlgOptions.chbNetworkLogging.Checked;
                // Logging is stopped if it has been turned off or its folder has changed. It is
                // started again after the folder is stored, so a log whose folder moves restarts
                // with the new folder already set.
                if ((Network.Configuration.Logging == false) || (LogFileDirectory != dlgOptions.LoggingFolder))
                    LogEvent.Stop(true);
                Network.Configuration.LogFileFolder = LogFileDirectory = dlgOptions.LoggingFolder;
                if (Network.Configuration.Logging)
                    LogEvent.Start();

                // The root node is selected before the network is reconfigured and reset. Port and
                // multicast are applied together even if only one of them changed.
                if ((oldPort != dlgOptions.cPort.Value) ||
                    (oldMultiCastIp != dlgOptions.cMultiCast.Text))
                {
                    netTree.SelectedNode = netTree.Nodes[0];
                    Network.Configure((int)dlgOptions.cPort.Value, dlgOptions.cMultiCast.Text);
                    NetReset(null, null);
                }

                #region AutoProject
                // When AutoProject is turned on, the project name becomes the auto-project text.
                // The name is cleared only if AutoProject was on before, so a project name loaded
                // from a file survives while AutoProject stays off.
                Network.Configuration.AutoProject = dlgOptions.cbAutoProject.Checked;
                if (Network.Configuration.AutoProject)
                {
                    LastProjectName = Texte.AutoProject;
                }
                else if (bAutoProject)
                {
                    LastProjectName = string.Empty;
                }
                // The title shows the project name only while the selected node's name begins with
                // 'R'. The check needs a selected node whose Name is not empty. With an empty
                // name, the title is the network caption followed by sHandlerMode.
                if (netTree.SelectedNode.Name[0] == 'R')
                {
                    MainFrame.Text = LastProjectName != string.Empty ? Texte.ViewNetwork + " - " + LastProjectName : Texte.ViewNetwork + sHandlerMode;
                }
                #endregion
                // Both intervals are entered in seconds. The TD value is multiplied into timer
                // milliseconds, so 20 becomes 20000. A Windows Forms timer rejects an interval
                // below 1, so a value of 0 falls back to 20000.
                StatisticInterval = interval = (int)dlgOptions.logInterval.Value;
                Network.Configuration.MeanInterval = interval;
                Network.Configuration.TDInterval = (int)dlgOptions.logIntervalTD.Value;
                try
                {
                    timerLiveInfo.Interval = Network.Configuration.TDInterval * 1000;
                }
                catch
                {
                    timerLiveInfo.Interval = 20000;
                }

                #region Statistic
                // If the statistics folder changes while DB logging is on, logging is switched off
                // and LogStatisticChanged(true) runs before the new folder is stored. For example,
                // if logging was on, the folder changed and the box is still ticked, the next
                // block turns logging back on. That second call passes false, because the final
                // state equals bOldState.
                if (StatisticDirectory != dlgOptions.StatisticsFolder)
                {
                    if (Network.Configuration.DBLogState)
                    {
                        Network.Configuration.DBLogState = false;
                        LogStatisticChanged(true);
                    }
                    Network.Configuration.StatisticsFolder = StatisticDirectory = dlgOptions.StatisticsFolder;
                }
                if (Network.Configuration.DBLogState != dlgOptions.cbLogStatistics.Checked)
                {
                    Network.Configuration.DBLogState = dlgOptions.cbLogStatistics.Checked;
                    LogStatisticChanged(Network.Configuration.DBLogState != bOldState);
                }
                #endregion
                // The language is cleared first, so the HM button, which has no branch of its own,
                // stores an empty string. Any change from oldLanguage asks for a restart.
                Network.Configuration.Language = string.Empty;
                if (dlgOptions.rbCS_0x0005.Checked)
                {
                    Network.Configuration.Language = "cs-cz";
                }
                else if (dlgOptions.rbDA_0x0006.Checked)
                {
                    Network.Configuration.Language = "da-dk";
                }
                else if (dlgOptions.rbDE_0x0007.Checked)
                {
                    Network.Configuration.Language = "de-de";
                }
                else if (dlgOptions.rbEN_0x0009.Checked)
                {
                    Network.Configuration.Language = "en-gb";
                }
                else if (dlgOptions.rbES_0x000A.Checked)
                {
                    Network.Configuration.Language = "es-es";
                }
                else if (dlgOptions.rbFI_0x000B.Checked)
                {
                    Network.Configuration.Language = "fi-fi";
                }
                else if (dlgOptions.rbFR_0x000C.Checked)
                {
                    Network.Configuration.Language = "fr-fr";
                }
                else if (dlgOptions.rbIT_0x0010.Checked)
                {
                    Network.Configuration.Language = "it-it";
                }
                else if (dlgOptions.rbNL_0x0013.Checked)
                {
                    Network.Configuration.Language = "nl-nl";
                }
                else if (dlgOptions.rbPL_0x0015.Checked)
                {
                    Network.Configuration.Language = "pl-pl";
                }
                else if (dlgOptions.rbRU_0x0019.Checked)
                {
                    Network.Configuration.Language = "ru-ru";
                }
                else if (dlgOptions.rbSV_0x001D.Checked)
                {
                    Network.Configuration.Language = "sv-se";
                }
                if (Network.Configuration.Language != oldLanguage)
                    bRestart = true;
            }
            // Application.Restart runs only if the user answers Yes. On No, the new values stay in
            // the in-memory configuration and the running session continues with the old interface
            // mode and language.
            if (bRestart)
            {
                if (MessageBox.Show(Texte.changeOptions + "\n\n" + Texte.changeOptionsRestart,
                    Texte.AcceptChanges,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    Application.Restart();
                }
            }

        }

        private void menuQuit_Activate(object sender, System.EventArgs e)
        {
            Application.Exit();
        }

        // network
        private void netMenu_DropDownOpening(object sender, System.EventArgs e)
        {
            // The Auto-project menu tick is refreshed from the configuration each time the menu
            // opens, so it reflects changes made in the options dialog.
            tsmiAutoProject.Checked = Network.Configuration.AutoProject;
        }

        private void NetToggleSort(object sender, System.EventArgs e)
        {
            // A null sender means the caller only wants the controls updated to match the current
            // sort mode, without toggling. NetLoad calls it this way after loading a file. A real
            // click selects the root node, hides the panel while the mode flips and clears its
            // controls.
            if (sender != null)
            {
                netTree.SelectedNode = netTree.Nodes[0];

                netPanel.Visible = false;
                Network.ToggleSortMode();
                netPanel.Controls.Clear();
                netPanel.Visible = true;
            }

            // In ECC sorting, the isle, copy and remove commands are hidden and the identification
            // items are shown; isle sorting does the reverse. The toggle button's image and text
            // always describe the mode it will switch to, not the current one.
            if (Network.SortByECC)
            {
                netAddIsle.Visible = false;
                eccStartIdentification.Visible = toolStripMenuItem11.Visible = true;
                nodeTbCopy.Visible = nodeTbRemove.Visible = false;

                netToggleSort.Image = Resources.Folder;
                netToggleSort.Text = Texte.SortByIsle;
                eccMenu.Text = "ECC";
                netPanel.Controls.Clear();
            }
            else
            {
                netAddIsle.Visible = true;
                nodeTbCopy.Visible = nodeTbRemove.Visible = true;
                eccStartIdentification.Visible = toolStripMenuItem11.Visible = false;

                netToggleSort.Image = Resources.ECC;
                netToggleSort.Text = Texte.SortByECC;
                eccMenu.Text = Texte.Isle;
                netPanel.Controls.Clear();
            }
            Display();
        }

        private void NetAddFolder(object sender, System.EventArgs e)
        {
            // A null result from the input box adds nothing. A name that already exists as a
            // folder is also skipped, so folder names stay unique.
            string folderName = TextInput.GetUserInput(Texte.FolderCreate, "");
            if (folderName != null)
                if (Network.GetFolder(folderName) == null)
                    Network.AddFolder(new string[] { folderName });
        }

        private void NetLoad_Click(object sender, System.EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Title = netLoad.Text;
            ofd.InitialDirectory = ProjectDirectory;
            ofd.Filter = "Network files (*.network)|*.network|All files (*.*)|*.*";

            if (ofd.ShowDialog() == DialogResult.OK)
            {
                // After loading, NetToggleSort is called with a null sender so the menus match the
                // sort mode the loaded network brings. The file's folder and name, including the
                // extension, are remembered: C:\proj\plant.network gives the folder C:\proj and
                // the name plant.network.
                Network.LoadNetwork(ofd.FileName);
                NetToggleSort(null, null);

                FileInfo fileInfo = new FileInfo(ofd.FileName);
                ProjectDirectory = fileInfo.DirectoryName;
                LastProjectName = fileInfo.Name;
                if (netTree.SelectedNode.Name[0] == 'R')
                    MainFrame.Text = LastProjectName != string.Empty ? Texte.ViewNetwork + " - " + LastProjectName : Texte.ViewNetwork + sHandlerMode;
            }
        }

        private void tsmiAutoProject_Click(object sender, EventArgs e)
        {
            // The handler reads the item's Checked state as it is when the handler runs. With
            // AutoProject on, the project name is the menu item's own text.
            Network.Configuration.AutoProject = tsmiAutoProject.Checked;
            LastProjectName = Network.Configuration.AutoProject ? tsmiAutoProject.Text : string.Empty;
            if (netTree.SelectedNode.Name[0] == 'R')
                MainFrame.Text = LastProjectName != string.Empty ? Texte.ViewNetwork + " - " + LastProjectName : Texte.ViewNetwork + sHandlerMode;
        }

        private void NetSave_Click(object sender, System.EventArgs e)
        {
            // If the user answers Yes, the node configurations are read first, and a failed read
            // cancels the save before the file dialog appears. Answering No skips the read and
            // saves the network as it stands.
            if (MessageBox.Show(this, Texte.ReadConfig, this.Text,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                == DialogResult.Yes)
                if (!ReadNodeConfigurations())
                    return;

            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Title = netSave.Text;
            sfd.InitialDirectory = ProjectDirectory;
            sfd.Filter = "Network files (*.network)|*.network|All files (*.*)|*.*";

            if (sfd.ShowDialog() == DialogResult.OK)
            {
                // As with loading, the chosen folder and file name become ProjectDirectory and
                // LastProjectName. The title is updated only while an 'R' node is selected.
                Network.SaveNetwork(sfd.FileName);

                FileInfo fileInfo = new FileInfo(sfd.FileName);
                ProjectDirectory = fileInfo.DirectoryName;
                LastProjectName = fileInfo.Name;
                if (netTree.SelectedNode.Name[0] == 'R')
                    MainFrame.Text = LastProjectName != string.Empty ? Texte.ViewNetwork + " - " + LastProjectName : Texte.ViewNetwork + sHandlerMode;
            }
        }

        private void loadProtocolMenuItem_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Title = loadProtocolMenuItem.Text;
            ofd.InitialDirectory = ProjectDirectory;
            ofd.Filter = "Protocol files (*.txt)|*.txt|All files (*.*)|*.*";

            if (ofd.ShowDialog() == DialogResult.OK)
            {
                // The file is loaded as plain text into the protocol box. The protocol pane is
                // then selected, and the pane-change handler is called directly with null
                // arguments.
                richTextBoxProtocol.LoadFile(ofd.FileName, RichTextBoxStreamType.PlainText);
                Navigator.SelectedPane = this.PaneProtocol;
                Navigator_SelectedPaneChanged(null, null);

                // The protocol's name is kept in LastProtocolName, separate from the project name.
                // The window title becomes the bare file name, without the network caption.
                FileInfo fileInfo = new FileInfo(ofd.FileName);
                ProjectDirectory = fileInfo.DirectoryName;
                LastProtocolName = fileInfo.Name;
                MainFrame.Text = fileInfo.Name;
            }
        }
        #endregion
    }
}
