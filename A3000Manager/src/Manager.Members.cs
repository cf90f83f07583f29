using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;

namespace A3000.Manager
{
    /// <summary>
    /// Members of the Manager form that the other Manager files use: the data sets of the control
    /// center, the statistic logging and the report settings, the ID templates and the lookup tables
    /// of the editors.
    /// </summary>
    public partial class Manager
    {
        #region DataSets

        // Scheduler, Logic and Media (file Control.xml), bound to bnScheduler, bnLogic and bnMedia.
        private DataSet ControlCenterSet = NewDataSet("ControlCenterSet", true,
            "Scheduler", "Active:b,Date:d,Interval:i,DaysOfWeek:i,ECCAddress,ECCName,EMSerial,EMName,EMGroup,EMAction:i,OpMode:i,OpCondition:i,CheckTime:i,IsleAction:i",
            "Logic", "Action:i,Mode:i,Counter1:i,Counter2:i,TargetActuator:i,RemCredit:b,Source:i,Trigger:i,Pulse:b,ECCAddressSource,ECCNameSource,EMSerialSource,EMNameSource,ECCAddressTarget,ECCNameTarget,EMSerialTarget,EMNameTarget",
            "Media", "ECCAddress,ECCName,EMSerial,EMName,EMGroup,Actuator:i,ActMIN:i,ActMAX:i,ActTime:i,RunMIN:i,RunMAX:i,RunTime:i");

        // LiveInfo: one row per node sample (net*.xml); ECCInfo: 120 rows per node (ecc*.xml).
        // LastTdSuccess is "yes"/"no" in LiveInfo and 1/0 in ECCInfo (FilterECCData compares with '1').
        private DataSet LiveInfoSet = NewDataSet("LiveInfoSet", false,
            "LiveInfo", "Date:d,EMSerial,EMName,EMGroup,ECCAddress,ECCName,OperationMode,SupplyVoltage:f,Temperature1:f,Temperature2:f,TdPhase:i,ActorCounter1:i,ActorCounter2:i,LastDynFlashHours:i,LastFixedFlashHours:i,LastTdHours:i,LastTdSuccess",
            "ECCInfo", "Nr:f,Date:d,EMSerial,EMName,ECCAddress,ECCName,TemperatureTD:f,Temperature1:f,Temperature2:f,ActorCounter1:i,ActorCounter2:i,ActorRuntime1:i,ActorRuntime2:i,ActionCounter1:i,ActionCounter2:i,LastFlashHours:i,LastTdHours:i,LastTdSuccess:i,LastAlarmHours:i,OperationTime:i");

        // One row with the report settings (user chosen *.xml).
        private DataSet ReportSet = NewDataSet("ReportSet", false,
            "Report", "REPORT-Page1:b,REPORT-Page2:b,REPORT-Page3:b,REPORT-Page4:b,REPORT-PageStatusStatistics:b,REPORT-Page5:b,REPORT-Page6:b,REPORT-Addressee:b,REPORT-Typ,"
            + "COMPANY-Telsavex:b,COMPANY-Name,COMPANY-Street,COMPANY-City,COMPANY-Phone,COMPANY-Mail,COMPANY-Web,COMPANY-More1,"
            + "PROJECT-Project-Name,PROJECT-Structure-Name,PROJECT-Object-Nr,PROJECT-Street,PROJECT-City,"
            + "ORDERER-Name,ORDERER-Name2,ORDERER-Street,ORDERER-City,ORDERER-Phone,ORDERER-Contact,TECHNICIAN-Name,TECHNICIAN-Phone,CUSTOMER-Name,CUSTOMER-Phone,"
            + "CONFIG-TD1:b,CONFIG-TD2:b,CONFIG-TD3:b,CONFIG-TD4:b,CONFIG-TD-Info,CONFIG-HYG1:b,CONFIG-HYG2:b,CONFIG-HYG3:b,CONFIG-HYG4:b,CONFIG-HYG-Info,"
            + "CONFIG-CLN1:b,CONFIG-CLN2:b,CONFIG-CLN3:b,CONFIG-CLN4:b,CONFIG-CLN-Info,CONFIG-SET1:b,CONFIG-SET2:b,CONFIG-SET3:b,CONFIG-SET4:b,CONFIG-SET-Info,"
            + "CONFIG-PC1:b,CONFIG-PC2:b,CONFIG-PC3:b,CONFIG-PC4:b,CONFIG-PC-Info,CONFIG-Components,"
            + "SERVICE-Transfer:b,SERVICE-Transfer-Info,SERVICE-Briefing:b,SERVICE-Briefing-Info,SERVICE-Remarks,"
            + "PERSONNEL-Name1,PERSONNEL-Name2,PERSONNEL-Name3,PERSONNEL-Name4,PERSONNEL-Name5");

        /// <summary>
        /// Builds a data set from pairs of table name and column list ("Name:type", type b = bool,
        /// i = int, f = float, d = DateTime, none = string). With defaults, a new row starts with
        /// false, 0, "" and now instead of DBNull (rows added through a BindingNavigator).
        /// </summary>
        private static DataSet NewDataSet(string name, bool defaults, params string[] tables)
        {
            DataSet set = new DataSet(name);
            for (int t = 0; t < tables.Length; t += 2)
            {
                DataTable table = set.Tables.Add(tables[t]);
                foreach (string spec in tables[t + 1].Split(','))
                {
                    string[] part = spec.Split(':');
                    Type type = part.Length < 2 ? typeof(string) : part[1] == "b" ? typeof(bool) : part[1] == "i" ? typeof(int) : part[1] == "f" ? typeof(float) : typeof(DateTime);
                    DataColumn column = table.Columns.Add(part[0], type);
                    if (defaults && type != typeof(DateTime))
                        column.DefaultValue = type == typeof(bool) ? (object)false : type == typeof(int) ? (object)0 : string.Empty;
                }
                if (defaults)
                    // a date starts at the moment the row is added
                    table.TableNewRow += (sender, e) =>
                    {
                        foreach (DataColumn column in e.Row.Table.Columns)
                            if (column.DataType == typeof(DateTime))
                                e.Row[column] = DateTime.Now;
                    };
            }
            return set;
        }

        #endregion

        // ID templates (*.node files), key = five-digit ID, value = Node; sorted for the ID lists.
        private System.Collections.SortedList IdNodes = new System.Collections.SortedList();

        // Serial of the virtual node of the multi configuration (Hub.Recalc does not count it).
        private const string MultiConfigSerial = "FFFFFF";

        private string LastProjectName = string.Empty;
        private string LastNetDBName = string.Empty;
        private string LastEccDBName = string.Empty;
        private string LastProtocolName = string.Empty;
        private string sHandlerMode = string.Empty;

        // Marks a changed tab page and the background of a changed value (as the sensor grid does).
        private Image ImageModified = Properties.Resources.Modified;
        private Color ColorModified = Color.Pink;

        // Sensor ranges by index of GetSensorBusRange: 0, the 29 distances in cm, zones Z1..Z3 (enum cmRange).
        private static readonly string[] SensorRanges = Array.ConvertAll(Enum.GetNames(typeof(cmRange)), s => s.Substring(2));
        // Only the distances (index 0..29).
        private static readonly string[] SensorRangesNoZone = Array.FindAll(SensorRanges, s => !s.StartsWith("Z"));

        // Operation modes offered by ndMode / tscbNodeMode and the scheduler (OpMode - 1).
        private static readonly Node.OperationMode[] EditModes = { Node.OperationMode.On, Node.OperationMode.Off, Node.OperationMode.StandBy, Node.OperationMode.Cleaning };

        private int StatisticInterval = 10;         // minutes between two LiveInfo rows of a node
        private int PollCycle = 1;                  // > 0: nodes start with Statistic.PollCycle 0 and are read first
        private DateTime StatisticSaved = DateTime.Now;

        // Days of the scheduler, index = (int)DayOfWeek (0 = Sunday).
        private static readonly bool[] MondayToSunday = { true, true, true, true, true, true, true };
        private static readonly bool[] MondayToSaturday = { false, true, true, true, true, true, true };
        private static readonly bool[] MondayToFriday = { false, true, true, true, true, true, false };
        private static readonly bool[] SaturdayAndSunday = { true, false, false, false, false, false, true };

        // Image indices of TreeImages for the nodes of netTree.
        private enum iconIndex { inspect = 4, reject = 5, reject_squip = 6, room = 7, nogroup = 7, ios = 8 }

        // Warnings the PC raises itself (Node.LiveWarning; texts Warning132/133).
        private enum Warning : byte { MissingHygieneFlushing = 132, MissingDisinfection = 133 }

        /// <summary>
        /// Shows the settings of the selected node (channel 1, zone A) in the ID info fields.
        /// </summary>
        private void IDInfoGetConfig()
        {
            Node node = SelectedNode;
            if (node == null)
                return;

            bool valid;
            decimal runtime = node.GetRuntime(0, 0, out valid);
            SetControl(tb_IDInfoFlowDuration, valid ? runtime.ToString() : "-");
            int sector = GetSensorBusRange(node.GetSensorReach(0, 0, out valid));
            SetControl(tb_IDInfoSensorRange, valid && sector < SensorRangesNoZone.Length ? SensorRangesNoZone[sector] : "-");

            Node.ChannelConfig.ParameterSet set = null;
            for (int i = 0; i < 4 && set == null; i++)
                if (node.Channels.Set[0, 0, i].Active)
                    set = node.Channels.Set[0, 0, i];
            SetControl(tb_IDInfoStopDelay, set != null ? set.StopDelay.ToString() : "-");
            SetControl(tb_IDInfoMaximumReflection, set != null ? set.MaximumReflectionTime.ToString() : "-");
            SetControl(tb_IDInfoSecurityStop, set != null ? set.Sicherheitsabschaltung.ToString() : "-");

            SetControl(tb_IDInfoTemp1Action, node.Basic.TempSensor1Active ? node.Basic.TempSensor1Limit.ToString() : "-");
            SetControl(tb_IDInfoTemp2Action, node.Basic.TempSensor2Active ? node.Basic.TempSensor2Limit.ToString() : "-");
            SetControl(tb_IDInfoHygDyn, node.Basic.DynFlushActors > 0 ? node.Basic.Hf2Interval1 + " / " + node.Basic.Hf2Runtime1 : "-");
            SetControl(tb_IDInfoHygFix, node.Basic.FixFlushActors > 0 ? node.Basic.Hf1Interval + " / " + node.Basic.Hf1Runtime : "-");
            SetControl(tb_IDInfoPowerOn, node.Basic.ClnPowerOnTime);
            SetControl(tb_IDInfoclnSwitchOff, node.Basic.ClnSwitchOff);
            SetControl(tb_IDInfogluPeakLoad1, node.Basic.GluPeakLoad1 ? Properties.Texte.Yes : Properties.Texte.No);
            SetControl(tb_IDInfogluPeakLoad2, node.Basic.GluPeakLoad2 ? Properties.Texte.Yes : Properties.Texte.No);
            SetControl(tb_IDInfoTDInvoke, node.TD.InvokeTime);
            SetControl(tb_IDInfoTDTrigger, node.TD.TimeTriggeredTD);
            SetControl(tb_IDInfoTDCool, node.TD.CoolTime + " / " + node.TD.CoolTemp);
            SetControl(tb_IDInfoAquapay, node.GetApcActive() ? Properties.Texte.Yes : Properties.Texte.No);
        }

        /// <summary>
        /// tsbCreateReport: fills the report with the texts and the parameters of the report pane
        /// and shows it.
        /// </summary>
        private void tsbCreateReport_Click(object sender, EventArgs e)
        {
            RptEccsNodes rpt = new RptEccsNodes();
            SetReportText(ref rpt);
            SetReportParameterFields(ref rpt);
            Form preview = new Form { Text = tsbCreateReport.Text, Size = new Size(800, 600) };
            preview.Controls.Add(new CrystalDecisions.Windows.Forms.CrystalReportViewer { Dock = DockStyle.Fill, ReportSource = rpt });
            preview.Show(this);
        }

        /// <summary>
        /// Sets the text of the text object objectName in a section of the report.
        /// </summary>
        private void SetReportTextObjects(Section section, string objectName, string text)
        {
            TextObject textObject = section.ReportObjects[objectName] as TextObject;
            if (textObject != null)
                textObject.Text = text;
        }

        /// <summary>
        /// Sets the text of the text object objectName in the subreport group (a subreport object
        /// of the section).
        /// </summary>
        private void SetReportTextObjects(Section section, string group, string objectName, string text)
        {
            SubreportObject subreport = section.ReportObjects[group] as SubreportObject;
            if (subreport == null)
                return;
            TextObject textObject = subreport.OpenSubreport(subreport.SubreportName).ReportDefinition.ReportObjects[objectName] as TextObject;
            if (textObject != null)
                textObject.Text = text;
        }
    }
}
