/*
 * Tests the statistic viewer on small XML files written in the same way the manager writes them.
 * One file holds LiveInfo rows for the NET view and one holds ECCInfo rows for the ECC1 view. Each
 * test gets a new Viewer that is shown on screen, whose static DataDirectory points at a new
 * temporary directory, and whose static start arguments prmEcc and prmEm are reset. Private
 * members are reached through Get and Call. LoadFile fills the tables of dataSetStatistic and the
 * combo boxes; the report methods fill ReportNet or ReportEcc1, and the writers produce CSV and
 * text files that Lines reads back. The save test answers the file dialog that tsmiSave_Click
 * opens, using a timer started beforehand.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Xunit;
using Viewer = A3000.Statistic.Statistic;

namespace A3000.Tests
{
    // The statistic viewer (002) on small files written as the manager writes them (DataTable.WriteXml with schema).
    public class StatisticTests : IDisposable
    {
        /// <summary>
        /// Covers every visibility and both instance and static members, so lookups by name do not
        /// depend on how a member is declared.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        /// <summary>
        /// The directory is created during field initialization, before the constructor hands its
        /// path to the viewer.
        /// </summary>
        private readonly string Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "a3k-stat-" + Guid.NewGuid().ToString("N"))).FullName;
        private readonly Viewer Form;

        public StatisticTests()
        {
            // The start arguments are static, so they are cleared to keep one test's module
            // selection out of the next.
            Viewer.prmEcc = Viewer.prmEm = string.Empty;
            // The static DataDirectory is set before the form is constructed, so the viewer works
            // in the test directory from the start.
            typeof(Viewer).GetField("DataDirectory", Any).SetValue(null, Dir);
            Form = new Viewer();
            Form.Show();
        }

        // The viewer takes the pages of other views out of its TabControl, where Form.Dispose does not reach them: a page left
        // with a window would still paint its graphic on data of a later file while the next tests pump messages.
        public void Dispose()
        {
            // The pages are collected before Close, while the form's fields still refer to them.
            TabPage[] pages = typeof(Viewer).GetFields(Any).Where(f => f.FieldType == typeof(TabPage)).Select(f => (TabPage)f.GetValue(Form)).ToArray();
            try
            {
                Form.Close();
            }
            finally
            {
                // Runs in finally so the form, the loose pages and the directory are cleaned up
                // even if Close throws.
                Form.Dispose();
                foreach (TabPage page in pages)
                    page.Dispose();
                Directory.Delete(Dir, true);
            }
        }

        private T Get<T>(string field) { return (T)typeof(Viewer).GetField(field, Any).GetValue(Form); }
        /// <summary>
        /// Invoke wraps an exception thrown by the called method in a TargetInvocationException.
        /// </summary>
        private object Call(string method, params object[] args) { return typeof(Viewer).GetMethod(method, Any).Invoke(Form, args); }
        private DataTable Table(string name) { return Get<DataSet>("dataSetStatistic").Tables[name]; }
        private string[] Items(string combo) { return Get<ComboBox>(combo).Items.Cast<object>().Select(o => o.ToString()).ToArray(); }
        /// <summary>
        /// The report writers' files are read as UTF-16, the encoding Encoding.Unicode names.
        /// </summary>
        private static string[] Lines(string file) { return File.ReadAllLines(file, Encoding.Unicode); }

        /// <summary>
        /// Columns come as space-separated "Name:Type" pairs, with the type resolved under the
        /// System namespace; e.g. "Nr:Int32" adds an Int32 column named Nr. The table belongs to a
        /// DataSet named "LiveInfoSet", which WriteXml uses as the root element.
        /// </summary>
        private static DataTable NewTable(string name, string columns)
        {
            DataTable table = new DataSet("LiveInfoSet").Tables.Add(name);
            foreach (string c in columns.Split(' '))
                table.Columns.Add(c.Split(':')[0], Type.GetType("System." + c.Split(':')[1]));
            return table;
        }

        // A day of LiveInfo: the placeholder row, "Shower" (ECC A) with a TD ending at 03:00,
        // "Basin" (ECC B) with a dynamic flush at 02:00 and a fixed flush at 03:00.
        private string WriteNetFile()
        {
            DataTable t = NewTable("LiveInfo", "Date:DateTime EMSerial:String EMName:String ECCAddress:String ECCName:String SupplyVoltage:Single "
                + "Temperature1:Single Temperature2:Single TdPhase:Int32 ActorCounter1:Int32 ActorCounter2:Int32 LastDynFlashHours:Int32 "
                + "LastFixedFlashHours:Int32 LastTdHours:Int32 LastTdSuccess:String");
            DateTime day = new DateTime(2024, 3, 5);
            // The placeholder row has only a date; its other columns stay DBNull, so its serial
            // reads back as an empty string.
            t.Rows.Add(day);
            // For each hour 1 to 4, the Shower row sits on the hour and the Basin row one minute
            // later, so the two modules alternate in time order.
            for (int h = 1; h <= 4; h++)
            {
                // Shower has TdPhase 2 only at hour 2. Its LastTdHours is 300 for hours 1 and 2,
                // then 0 and 1, with success "yes" from hour 3, so the counter restarting at hour
                // 3 marks one completed TD.
                t.Rows.Add(day.AddHours(h), "10001", "Shower", "127.0.0.1", "ECC A", 24f, 30f, 20f, h == 2 ? 2 : 0, 10 + h, 5, 40 + h, 50 + h, h < 3 ? 300 : h - 3, h < 3 ? "no" : "yes");
                // For Basin, LastDynFlashHours is 60 at hour 1 and then 0, 1, 2, and
                // LastFixedFlashHours is 70 until hour 2 and then 0, 1, so each counter restarts
                // once. LastTdHours stays 400 throughout.
                t.Rows.Add(day.AddHours(h).AddMinutes(1), "10002", "Basin", "127.0.0.2", "ECC B", 24f, 25f, 18f, 0, 20 + h, 7, h < 2 ? 60 : h - 2, h < 3 ? 70 : h - 3, 400, "no");
            }
            string file = Path.Combine(Dir, "net20240305.xml");
            // Writing the schema keeps the column types, so the viewer reads dates and numbers
            // back with their types.
            t.WriteXml(file, XmlWriteMode.WriteSchema);
            return file;
        }

        // ECCInfo as EccStatisticSave writes it: row Nr 0 holds everything, rows 1..119 the curves; Nr as int, temperatures as decimal.
        private string WriteEccFile()
        {
            DataTable t = NewTable("ECCInfo", "Nr:Int32 Date:DateTime EMSerial:String EMName:String ECCAddress:String ECCName:String TemperatureTD:Decimal "
                + "Temperature1:Decimal Temperature2:Decimal ActorCounter1:Int32 ActorCounter2:Int32 ActorRuntime1:Int32 ActorRuntime2:Int32 ActionCounter1:Int32 "
                + "ActionCounter2:Int32 LastFlashHours:Int32 LastTdHours:Int32 LastTdSuccess:Boolean LastAlarmHours:Int32 OperationTime:Int32");
            foreach (string em in new[] { "Shower", "Basin" })
            {
                bool shower = em == "Shower";
                t.Rows.Add(0, new DateTime(2024, 3, 5, 10, 0, 0), shower ? "10001" : "10002", em, "127.0.0.1", "ECC A", 20m, 30m, 12m,
                    shower ? 11 : 21, 5, 60, 30, 3, -1, shower ? 4 : 8, shower ? 12 : 400, shower, 0, 8760);
                // Curve rows Nr 1 to 119 plus row 0 give 120 rows per module. TemperatureTD cycles
                // through 20 + nr % 50, and from Nr 96 on both temperatures hold -1000.
                for (int nr = 1; nr < 120; nr++)
                {
                    DataRow row = t.Rows.Add();
                    row["Nr"] = nr; row["EMSerial"] = shower ? "10001" : "10002"; row["TemperatureTD"] = 20m + nr % 50;
                    row["Temperature1"] = nr < 96 ? 30m : -1000m; row["Temperature2"] = nr < 96 ? 12m : -1000m;
                }
            }
            string file = Path.Combine(Dir, "ecc20240305.xml");
            t.WriteXml(file, XmlWriteMode.WriteSchema);
            return file;
        }

        // Clicks the accept button of the next dialog with this title (the file dialogs the code opens)
        private static void AcceptDialog(string title)
        {
            // A Windows Forms timer ticks on the UI thread and keeps ticking inside the dialog's
            // modal message loop, so polling every 100 ms finds the dialog once it is open.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // Requiring an AcceptButton skips other open forms that share the title; disposing
                // the timer ensures only one dialog is accepted.
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == title && f.AcceptButton != null);
                if (dialog == null)
                    return;
                timer.Dispose();
                ((Button)dialog.AcceptButton).PerformClick();
            };
            timer.Start();
        }

        [Fact]
        public void NetFile_FillsTablesAndListsAndSelectsTheStartArguments()
        {
            // The start arguments make LoadFile preselect ECC B and Basin.
            Viewer.prmEcc = "127.0.0.2";
            Viewer.prmEm = "Basin";
            Call("LoadFile", WriteNetFile());

            Assert.Equal(Viewer.DataTyp.NET, Viewer.CurrentDataTyp);
            Assert.Equal(new[] { "NET", "Info", "Data" }, Get<TabControl>("tabControlStatistic").TabPages.Cast<TabPage>().Select(p => p.Text));
            Assert.Equal(new[] { "All ECCs", "ECC A", "ECC B" }, Items("cbNetEccs"));
            Assert.Equal("ECC B", Get<ComboBox>("cbNetEccs").Text);
            Assert.Equal(new[] { "Basin" }, Items("cbNetEms"));
            Assert.Equal("Basin", Get<ComboBox>("cbNetEms").Text);
            // the module's rows in time order, the placeholder row kept as a break
            DataTable found = Table("FoundLiveEmRows");
            // The placeholder row, with an empty serial, comes first, followed by Basin's four
            // rows.
            Assert.Equal(new[] { "", "10002", "10002", "10002", "10002" }, found.Rows.Cast<DataRow>().Select(r => r["EMSerial"].ToString()));
            Assert.Equal("FoundLiveEmRows", Get<DataGridView>("dataGridViewData").DataMember);
            // Each flush counter restarts once in Basin's rows, the dynamic one at hour 2 and the
            // fixed one at hour 3, giving one event of each.
            Assert.Equal("1", Get<Label>("l_Info_DynHyg_Number").Text);
            Assert.Equal("1", Get<Label>("l_Info_FixHyg_Number").Text);

            // all controllers: every module, and the info tab's combos follow
            Get<ComboBox>("cbNetEccs").SelectedIndex = 0;
            Assert.Equal(new[] { "Basin", "Shower" }, Items("cbNetEms"));
            Assert.Equal(Items("cbNetEms"), Items("cbNetiEms"));
            // Index 1 of the sorted list is Shower, and the NET combo follows the info combo's
            // selection.
            Get<ComboBox>("cbNetiEms").SelectedIndex = 1;
            Assert.Equal("Shower", Get<ComboBox>("cbNetEms").Text);
            // Shower's LastTdHours restarts at hour 3 with success "yes", which gives one TD with
            // status OK.
            Assert.Equal("1", Get<Label>("l_Info_TD_Number").Text);
            Assert.Equal("OK", Get<Label>("l_Info_TD_Status").Text);
        }

        [Fact]
        public void EccFile_FillsTablesAndListsWithTheViewsColumnTypes()
        {
            Viewer.prmEcc = "127.0.0.1";
            Viewer.prmEm = "Shower";
            Call("LoadFile", WriteEccFile());

            Assert.Equal(Viewer.DataTyp.ECC1, Viewer.CurrentDataTyp);
            Assert.Equal("ECC A", Get<ComboBox>("cbEcc1Eccs").Text);
            Assert.Equal(new[] { "Basin", "Shower" }, Items("cbEcc1Ems"));
            Assert.Equal("Shower", Get<ComboBox>("cbEcc1Ems").Text);
            DataTable found = Table("FoundEcc1EmRows");
            // Row Nr 0 plus the 119 curve rows of Shower.
            Assert.Equal(120, found.Rows.Count);
            // Nr is written as Int32 but arrives in the view's table as float, the column type
            // this view uses.
            Assert.Equal(typeof(float), found.Columns["Nr"].DataType);
            Assert.Equal(119f, found.Rows[119]["Nr"]);
            // OperationTime 8760 of the summary row is shown with the unit "Hours".
            Assert.Equal("8760 Hours", Get<Label>("l_Info_Operating_Hours").Text);
            // Shower's summary row has LastTdSuccess true.
            Assert.Equal("OK", Get<Label>("l_Info_TD_Status").Text);
        }

        [Fact]
        public void NetReports_WriteOneRowPerModuleOrEvent()
        {
            Call("LoadFile", WriteNetFile());
            Get<ComboBox>("cbNetEccs").SelectedIndex = 0;
            // Each tuple gives the report type, the output file stem, and the expected start and
            // end of one module's CSV line.
            foreach (var c in new[] { Tuple.Create(1, "thd", "Shower\t10001\t", "\t0\tOK"), Tuple.Create(2, "hyf", "Basin\t10002\t", "\t0"),
                                      Tuple.Create(3, "hyd", "Basin\t10002\t", "\t0"), Tuple.Create(4, "sts", "Shower\t10001\t", "\t14\t5\t24.0") })
            {
                Call("ReportNet", 1, c.Item1, 0, 1, false);   // all modules, output 0 = table only
                DataTable report = Table("ReportNet");
                string csv = Path.Combine(Dir, c.Item2 + ".csv"), txt = Path.Combine(Dir, c.Item2 + ".txt");
                Call("WriteReportNetToCSV", report, csv, c.Item2);
                Call("WriteReportNetToText", report, txt, c.Item2);

                string[] lines = Lines(csv);
                Assert.Equal(3, lines.Length);              // head line, one row per module (its event or its last row)
                // The expected voltage is formatted with "00.0" in the current culture, so the
                // expected decimal separator matches whatever the culture uses.
                Assert.Contains(lines, l => l.StartsWith(c.Item3) && l.EndsWith(c.Item4.Replace("24.0", (24f).ToString("00.0"))));
                string[] text = Lines(txt);
                // The text report's rows follow the line starting with "---".
                string[] rows = text.SkipWhile(l => !l.StartsWith("---")).Skip(1).ToArray();
                Assert.Equal(2, rows.Length);
                Assert.Contains(rows, l => l.StartsWith("Shower"));
                Assert.Contains(rows, l => l.StartsWith("Basin"));
            }
            // only modules with events: Basin has no TD
            Call("ReportNet", 1, 1, 0, 1, true);
            Assert.Equal(new[] { "10001" }, Table("ReportNet").Rows.Cast<DataRow>().Select(r => r["EMSerial"].ToString()));
        }

        [Fact]
        public void EccReports_WriteOneRowPerModule()
        {
            Call("LoadFile", WriteEccFile());
            // Basin's LastTdHours of 400 is shown as "> 254" with LastTdSuccess false as "Failed";
            // Shower shows 12 and OK.
            foreach (var c in new[] { Tuple.Create(1, "thd", "Shower\t10001\t12\tOK", "Basin\t10002\t> 254\tFailed"),
                                      Tuple.Create(2, "hyg", "Shower\t10001\t4", "Basin\t10002\t8"),
                                      Tuple.Create(4, "sts", "Shower\t10001\t11\t5\t60\t30\t3\t-1\t8760", "Basin\t10002\t21\t5") })
            {
                Call("ReportEcc1", 1, c.Item1, 0, 1);
                DataTable report = Table("ReportEcc1");
                string csv = Path.Combine(Dir, c.Item2 + ".csv"), txt = Path.Combine(Dir, c.Item2 + ".txt");
                Call("WriteReportEcc1ToCSV", report, csv, c.Item2);
                Call("WriteReportEcc1ToText", report, txt, c.Item2);

                string[] lines = Lines(csv);
                Assert.Equal(3, lines.Length);
                // Basin sorts before Shower, so it is on the first line after the header; only the
                // start of that line is compared.
                Assert.Equal(c.Item4, lines[1].Substring(0, c.Item4.Length));   // sorted by name
                Assert.Equal(c.Item3, lines[2]);
                string[] rows = Lines(txt).SkipWhile(l => !l.StartsWith("---")).Skip(1).ToArray();
                Assert.Equal(2, rows.Length);
                Assert.StartsWith("Basin", rows[0]);
            }
        }

        [Fact]
        public void Save_WritesTheTableAsCsvAndAsXmlTheViewerReadsBack()
        {
            Call("LoadFile", WriteNetFile());
            DataTable live = Table("LiveInfo");

            // NET view: the whole LiveInfo table, proposed as CSV
            AcceptDialog(Get<ToolStripButton>("tsbSave").ToolTipText);
            Call("tsmiSave_Click", null, EventArgs.Empty);
            // The proposed file name ends with the time of the last row, Basin at hour 4 plus one
            // minute, giving 0401.
            string[] csv = Lines(Path.Combine(Dir, "NET_Statistic_20240305_0401.csv"));
            Assert.Equal(string.Join("\t", live.Columns.Cast<DataColumn>().Select(c => c.ColumnName)), csv[0]);
            // One header line plus one line per LiveInfo row, the placeholder row included.
            Assert.Equal(live.Rows.Count + 1, csv.Length);

            // Data tab: the shown table as XML with schema, which the viewer reads back
            Get<TabControl>("tabControlStatistic").SelectedTab = Get<TabPage>("tabPageData");
            AcceptDialog(Get<ToolStripButton>("tsbSave").ToolTipText);
            Call("tsmiSave_Click", null, EventArgs.Empty);
            string xml = Directory.GetFiles(Dir, "DataTable_*.xml").Single();
            int rows = Table("FoundLiveEmRows").Rows.Count;
            // Loading the saved table back tests that the XML written by the save can be read as a
            // file of its own.
            Call("LoadFile", xml);   // a table of no view type opens in the Data tab, chosen in tscbTables
            Assert.Equal(Viewer.DataTyp.XML, Viewer.CurrentDataTyp);
            Assert.Equal(new[] { "FoundLiveEmRows" }, Get<ToolStripComboBox>("tscbTables").Items.Cast<object>().Select(o => o.ToString()));
            Assert.Equal("FoundLiveEmRows", Get<DataGridView>("dataGridViewData").DataMember);
            Assert.Equal(rows, Table("FoundLiveEmRows").Rows.Count);
            // The schema written with the table keeps TdPhase as Int32.
            Assert.Equal(typeof(int), Table("FoundLiveEmRows").Columns["TdPhase"].DataType);

            // a file that can't be read leaves the one shown as it was
            File.WriteAllText(Path.Combine(Dir, "bad.xml"), "<LiveInfoSet><LiveInfo>");
            Call("LoadFile", Path.Combine(Dir, "bad.xml"));
            Assert.Equal(Viewer.DataTyp.XML, Viewer.CurrentDataTyp);
            // The table shown before keeps its row count after the failed load.
            Assert.Equal(rows, Table("FoundLiveEmRows").Rows.Count);
        }
    }
}
