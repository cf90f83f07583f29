/*
 * Reads a statistic file into dataSetStatistic and chooses the view from the tables it holds. It
 * then drives the NET and ECC1 graph and Info views. Choosing an ECC calls SelectEccEms, which
 * rebuilds the EM table and both EM combos. Selecting the first EM then runs the EM handler, where
 * SelectEmRows fills the Found table, setNetInfo or setEcc1Info fills the Info labels, and the
 * picture box is invalidated so its Paint handler redraws. Each graph combo and its Info twin copy
 * each other's SelectedIndex. The tables are looked up by name, so they must already exist in
 * dataSetStatistic.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using A3000.Statistic.Properties;

namespace A3000.Statistic
{
	public partial class Statistic : Form
	{
		/// <summary>
		/// Owns contextMenuEcc2, which InitializeComponent creates with this container.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private DataSet dataSetStatistic;
		/// <summary>
		/// Supplies the fonts and brush used by printNetInfo.
		/// </summary>
		private PrintInfo ActPrintInfo = new PrintInfo();
		// Static, so the Report dialog can put the chosen texts and indexes into it
		internal static ReportInfo ActReportInfo = new ReportInfo();
		public static string CurrentSoftware;
		public static string CurrentVersion;
		private string AllEccs = "All ECCs";
		// Index 1..7 = Monday..Sunday (the week axis starts on Monday), 0 = Sunday as DayOfWeek
		private string[] WeakShort = new string[] { Texte.WeakShort_Sun, Texte.WeakShort_Mon, Texte.WeakShort_Tue, Texte.WeakShort_Wed, Texte.WeakShort_Thu, Texte.WeakShort_Fri, Texte.WeakShort_Sat, Texte.WeakShort_Sun };
		/// <summary>
		/// Holds the file name without its folder, set by LoadFile.
		/// </summary>
		private string LastLoadDBName = String.Empty;
		private string LastSaveDBName = String.Empty;
		private int Ecc1MouseMinute;
		private DateTime Ecc2MouseDate;

		public Statistic()
		{
			InitializeComponent();
			Version version = new Version(Application.ProductVersion);
			CurrentVersion = version.Major.ToString() + '.' + version.Minor.ToString() + '.' + version.Build.ToString();
			CurrentSoftware = Application.ProductName;
			this.Text = CurrentSoftware + "  V" + CurrentVersion + BetaVersion;
			// Selects "Day", which already fires cbEcc2Period_SelectedIndexChanged while the form
			// is being built.
			this.cbEcc2Period.SelectedIndex = 0;
			// Saving stays off until a load enables it; LoadXml does so when the file held at
			// least one table.
			this.tsmiSave.Enabled = this.tsbSave.Enabled = false;
		}

		private void Statistic_Load(object sender, EventArgs e)
		{
			// Start file from the command line (Program.Main)
			if (prmDb != String.Empty)
			{
				LoadFile(prmDb);
			}
		}

		#region Load
		private void tsmiOpen_Click(object sender, EventArgs e)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.InitialDirectory = DataDirectory;
			openFileDialog.Filter = Texte.StatisticFilesLoad;
			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				// ECC and module of the command line belong to the start file only
				prmEcc = prmEm = String.Empty;
				LoadFile(openFileDialog.FileName);
			}
		}

		/// <summary>
		/// Reads a statistic file (DataSet XML with schema, as the manager writes it) and shows it by
		/// the table it holds: LiveInfo = NET, ECCInfo = ECC1, Ecc2Info = ECC2, any other = XML.
		/// </summary>
		private void LoadFile(string fileName)
		{
			// Reading into a separate set first means a failed read changes nothing that is shown.
			DataSet fileSet = new DataSet();
			try
			{
				fileSet.ReadXml(fileName);
			}
			catch (Exception ex)
			{
				// a file that can't be read leaves the one shown so far as it was
				Console.WriteLine("LoadFile-Error > " + ex.Message);
				return;
			}
			try
			{
				// Both grids are detached before the tables are cleared, so neither grid keeps
				// pointing at a removed table.
				this.dataGridViewData.DataMember = this.dataGridViewReport.DataMember = String.Empty;
				this.dataSetStatistic.Tables.Clear();
				FileInfo file = new FileInfo(fileName);
				// The folder of the file becomes DataDirectory, so the next open dialog starts
				// there.
				DataDirectory = file.DirectoryName;
				LastLoadDBName = file.Name;
				this.Text = CurrentSoftware + "  V" + CurrentVersion + BetaVersion + " - " + file.Name;

				// ECCInfo is tested first, so a file holding both ECCInfo and Ecc2Info shows as
				// ECC1; any other tables in such a file are dropped.
				if (fileSet.Tables.Contains("ECCInfo"))
				{
					// The ECC tables get the column types the views cast to, whatever the file declares
					AddEcc1InfoTable();
					CopyRows(fileSet.Tables["ECCInfo"], this.dataSetStatistic.Tables["ECCInfo"]);
					LoadEcc1(file.FullName);
				}
				else if (fileSet.Tables.Contains("Ecc2Info"))
				{
					AddEcc2InfoTable();
					CopyRows(fileSet.Tables["Ecc2Info"], this.dataSetStatistic.Tables["Ecc2Info"]);
					LoadEcc2(file.FullName);
				}
				else
				{
					// A DataTable can belong to only one DataSet, so each table is removed from
					// fileSet before it is added; index 0 is taken each time because the
					// collection shrinks.
					while (fileSet.Tables.Count > 0)
					{
						DataTable table = fileSet.Tables[0];
						fileSet.Tables.Remove(table);
						this.dataSetStatistic.Tables.Add(table);
					}
					if (this.dataSetStatistic.Tables.Contains("LiveInfo"))
						LoadNET(file.FullName);
					else
						LoadXml();
				}
			}
			catch (Exception ex)
			{
				// The shown tables may already be cleared at this point, so the data type is reset
				// to none.
				CurrentDataTyp = DataTyp.Non;
				Console.WriteLine("LoadFile-Error > " + ex.Message);
			}
		}

		/// <summary>
		/// Copies values by column name only: source columns missing from the target are skipped,
		/// and target columns missing from the source keep their defaults. Assigning a value
		/// converts it to the target column's type, and a failed conversion throws to LoadFile's
		/// handler.
		/// </summary>
		private void CopyRows(DataTable source, DataTable target)
		{
			foreach (DataRow row in source.Rows)
			{
				DataRow newRow = target.NewRow();
				foreach (DataColumn column in source.Columns)
				{
					if (target.Columns.Contains(column.ColumnName))
						newRow[column.ColumnName] = row[column];
				}
				target.Rows.Add(newRow);
			}
		}

		// Any other XML table: only the Data tab, the table chosen in tscbTables
		private void LoadXml()
		{
			// The list is rebuilt on each load, so it holds only the tables of the current file.
			this.tscbTables.Items.Clear();
			foreach (DataTable table in this.dataSetStatistic.Tables)
			{
				this.tscbTables.Items.Add(table.TableName);
			}
			this.tscbTables.Visible = this.toolStripSeparatorTableW.Visible = true;
			this.tabControlStatistic.TabPages.Clear();
			this.tabControlStatistic.TabPages.Add(this.tabPageData);
			CurrentDataTyp = DataTyp.XML;
			// Setting index 0 fires tscbTables_SelectedIndexChanged, which shows the first table
			// in the grid.
			this.tscbTables.SelectedIndex = this.tscbTables.Items.Count > 0 ? 0 : -1;
			this.tsmiSave.Enabled = this.tsbSave.Enabled = this.tscbTables.Items.Count > 0;
		}

		private void tscbTables_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.dataGridViewData.DataMember = this.tscbTables.Text;
		}

		private void tsmiExit_Click(object sender, EventArgs e)
		{
			this.Close();
		}
		#endregion Load

		#region NET and ECC1 selection
		/// <summary>
		/// Filter part for the ECC chosen in an ECC combo; the "all controllers" row (address "0") gives none.
		/// </summary>
		private string EccFilter(DataTable eccs, int index, string column)
		{
			// With column "ECCAddress" and address 12 the result is "ECCAddress = '12' AND ". The
			// trailing AND lets callers append the next condition, and doubled quotes keep a name
			// such as A'B valid in the expression.
			DataRow row = eccs.Rows[index];
			return row["ECCAddress"].ToString() == "0" ? String.Empty : column + " = '" + row[column].ToString().Replace("'", "''") + "' AND ";
		}

		/// <summary>
		/// Rebuilds the EM table of the chosen ECC (one row per EMSerial, sorted by name) and both EM
		/// combos, then selects the first EM; as cbEcc2ECCs_SelectedIndexChanged does for ECC2.
		/// </summary>
		private void SelectEccEms(DataTable source, string allEmsName, string filter, ComboBox cbEms, ComboBox cbiEms)
		{
			if (!this.dataSetStatistic.Tables.Contains(allEmsName))
			{
				// Clone copies only the schema, giving a table that ImportRow can fill.
				DataTable dt = source.Clone();
				dt.TableName = allEmsName;
				this.dataSetStatistic.Tables.Add(dt);
			}
			else
			{
				this.dataSetStatistic.Tables[allEmsName].Clear();
			}
			DataTable allEms = this.dataSetStatistic.Tables[allEmsName];
			// With EMSerial as the key, a second row for the same serial fails to import. The
			// empty catch below drops it, so only the first row of each EM in name order is kept.
			allEms.PrimaryKey = new DataColumn[] { allEms.Columns["EMSerial"] };

			cbEms.Items.Clear();
			cbEms.Text = String.Empty;
			cbiEms.Items.Clear();
			cbiEms.Text = String.Empty;
			// Sorting by EMName keeps allEms row i and combo item i the same EM; SelectEmRows and
			// printNetInfo rely on this index match.
			foreach (DataRow row in source.Select(filter, "EMName ASC"))
			{
				try { allEms.ImportRow(row); }
				catch (Exception) { }
			}
			foreach (DataRow row in allEms.Rows)
			{
				cbEms.Items.Add(row["EMName"].ToString());
				cbiEms.Items.Add(row["EMName"].ToString());
			}
			if (cbEms.Items.Count != 0)
			{
				// Selecting the first EM fires the EM combo's handler, which loads that EM's rows.
				cbEms.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Copies the rows of the EM chosen in the EM combo into the found table and shows it in the Data tab.
		/// </summary>
		private void SelectEmRows(DataTable source, string allEmsName, int index, string foundName, string filter, string sort)
		{
			// The found table must already exist, otherwise Clear throws and the caller's catch
			// logs the error.
			DataTable found = this.dataSetStatistic.Tables[foundName];
			found.Clear();
			if (index >= 0)
			{
				string serial = this.dataSetStatistic.Tables[allEmsName].Rows[index]["EMSerial"].ToString().Replace("'", "''");
				// The filter's {0} takes the escaped serial, for example "EMSerial = '1234'".
				foreach (DataRow row in source.Select(String.Format(filter, serial), sort))
				{
					found.ImportRow(row);
				}
			}
			this.dataGridViewData.DataMember = foundName;
		}

		private void cbNetEccs_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				this.Cursor = Cursors.WaitCursor;
				// An index of -1 (no selection) rebuilds nothing.
				if (this.cbNetEccs.SelectedIndex >= 0)
					SelectEccEms(this.dataSetStatistic.Tables["LiveInfo"], "AllNetEms", EccFilter(this.dataSetStatistic.Tables["AllNetEccs"], this.cbNetEccs.SelectedIndex, "ECCAddress") + "EMSerial <> ''", this.cbNetEms, this.cbNetiEms);
			}
			catch (Exception ex)
			{
				Console.WriteLine("SelectNetData-Error : " + ex.Message);
			}
			finally
			{
				this.Cursor = Cursors.Default;
				// The copy runs in finally, so the Info combo follows even after an error. Setting
				// an unchanged index raises no further event, so the two handlers do not loop.
				this.cbNetiEccs.SelectedIndex = this.cbNetEccs.SelectedIndex;
			}
		}

		private void cbNetiEccs_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.cbNetEccs.SelectedIndex = this.cbNetiEccs.SelectedIndex;
		}

		// The rows without a serial (the manager's placeholder rows) stay in as breaks
		private void cbNetEms_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				this.Cursor = Cursors.WaitCursor;
				// The filter keeps rows with a null or empty serial next to the chosen EM's rows
				// in date order; paintNet splits the curves at those rows.
				SelectEmRows(this.dataSetStatistic.Tables["LiveInfo"], "AllNetEms", this.cbNetEms.SelectedIndex, "FoundLiveEmRows", "(ISNULL(EMSerial,'') = '' OR EMSerial = '{0}')", "Date ASC");
				setNetInfo();
				this.pictureBoxNet.Invalidate();
			}
			catch (Exception ex)
			{
				Console.WriteLine("SelectEMData-Error : " + ex.Message);
			}
			finally
			{
				this.Cursor = Cursors.Default;
				this.cbNetiEms.SelectedIndex = this.cbNetEms.SelectedIndex;
			}
		}

		private void cbNetiEms_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.cbNetEms.SelectedIndex = this.cbNetiEms.SelectedIndex;
		}

		private void cbEcc1Eccs_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				this.Cursor = Cursors.WaitCursor;
				if (this.cbEcc1Eccs.SelectedIndex >= 0)
					SelectEccEms(this.dataSetStatistic.Tables["ECCInfo"], "AllEcc1Ems", "Nr = 0 AND " + EccFilter(this.dataSetStatistic.Tables["AllEcc1Eccs"], this.cbEcc1Eccs.SelectedIndex, "ECCName") + "EMSerial <> ''", this.cbEcc1Ems, this.cbEcc1iEms);
			}
			catch (Exception ex)
			{
				Console.WriteLine("SelectEcc1Data-Error : " + ex.Message);
			}
			finally
			{
				this.Cursor = Cursors.Default;
				this.cbEcc1iEccs.SelectedIndex = this.cbEcc1Eccs.SelectedIndex;
			}
		}

		private void cbEcc1iEccs_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.cbEcc1Eccs.SelectedIndex = this.cbEcc1iEccs.SelectedIndex;
		}

		// 120 rows per EM, row n = minute n
		private void cbEcc1Ems_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				this.Cursor = Cursors.WaitCursor;
				// Sorting by Nr puts record 0 first, which setEcc1Info reads as Rows[0].
				SelectEmRows(this.dataSetStatistic.Tables["ECCInfo"], "AllEcc1Ems", this.cbEcc1Ems.SelectedIndex, "FoundEcc1EmRows", "EMSerial = '{0}'", "Nr ASC");
				setEcc1Info();
				this.pictureBoxEcc1.Invalidate();
			}
			catch (Exception ex)
			{
				Console.WriteLine("SelectEMData-Error : " + ex.Message);
			}
			finally
			{
				this.Cursor = Cursors.Default;
				this.cbEcc1iEms.SelectedIndex = this.cbEcc1Ems.SelectedIndex;
			}
		}

		private void cbEcc1iEms_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.cbEcc1Ems.SelectedIndex = this.cbEcc1iEms.SelectedIndex;
		}

		private void pictureBoxNet_Paint(object sender, PaintEventArgs e)
		{
			// The screen uses no margins or scroll offset, so the visible width and the drawing
			// width are both the box width.
			paintNet(0, 0, 0, this.pictureBoxNet.Width, this.pictureBoxNet.Width, this.pictureBoxNet.Height, e.Graphics);
		}

		private void pictureBoxEcc1_Paint(object sender, PaintEventArgs e)
		{
			paintEcc1(0, 0, 0, this.pictureBoxEcc1.Width, this.pictureBoxEcc1.Width, this.pictureBoxEcc1.Height, e.Graphics);
		}
		#endregion NET and ECC1 selection

		#region Info NET and ECC1
		// Hours counters of 255 and more mean "longer ago", as in the reports
		private static string HoursText(object hours)
		{
			// The value must be a boxed int, otherwise the cast throws. 300 gives "> 254" followed
			// by the hours text.
			return ((int)hours < 255 ? ((int)hours).ToString() : "> 254") + " " + Texte.Hours;
		}

		private void ClearInfo()
		{
			// Resets every value label to "...", the text NewInfoRow starts them with, so values
			// from a former EM never stay visible.
			foreach (Label label in new Label[] { this.l_Info_TD_Last, this.l_Info_TD_Status, this.l_Info_TD_Time, this.l_Info_TD_Number, this.l_Info_Hyg_Last,
				this.l_Info_DynHyg_Last, this.l_Info_DynHyg_Number, this.l_Info_FixHyg_Last, this.l_Info_FixHyg_Number, this.l_Info_Actuator1_Runtime,
				this.l_Info_Actuator1_Counter, this.l_Info_Actuator2_Runtime, this.l_Info_Actuator2_Counter, this.l_Info_Action_Counter1,
				this.l_Info_Action_Counter2, this.l_Info_Operating_Hours })
			{
				label.Text = "...";
			}
			this.lEcc2Info_PeriodTime.Text = String.Empty;
		}

		/// <summary>
		/// Info of the chosen EM over the day of the net file: last values, and for the counters the
		/// change over the day with the last value in brackets (as setEcc2Info).
		/// </summary>
		public void setNetInfo()
		{
			ClearInfo();
			DataTable table = this.dataSetStatistic.Tables["FoundLiveEmRows"];
			// Break rows are left out here, so the first and last rows are real readings of the
			// EM.
			DataRow[] rows = table == null ? new DataRow[0] : table.Select("EMSerial <> ''", "Date ASC");
			if (rows.Length == 0)
				return;

			DataRow firstRow = rows[0];
			DataRow lastRow = rows[rows.Length - 1];
			this.lEcc2Info_PeriodTime.Text = ((DateTime)firstRow["Date"]).ToString("g") + " - " + ((DateTime)lastRow["Date"]).ToString("g");
			this.l_Info_TD_Last.Text = HoursText(lastRow["LastTdHours"]);
			// The net file stores the TD success as "yes"; setEcc1Info also accepts "True" or "1".
			this.l_Info_TD_Status.Text = lastRow["LastTdSuccess"].ToString() == "yes" ? Texte.TD_OK : Texte.TD_Failed;
			this.l_Info_DynHyg_Last.Text = HoursText(lastRow["LastDynFlashHours"]);
			this.l_Info_FixHyg_Last.Text = HoursText(lastRow["LastFixedFlashHours"]);
			// Counters show their change over the file; see DeltaText.
			this.l_Info_Actuator1_Counter.Text = DeltaText(firstRow["ActorCounter1"], lastRow["ActorCounter1"]);
			this.l_Info_Actuator2_Counter.Text = DeltaText(firstRow["ActorCounter2"], lastRow["ActorCounter2"]);

			// Events between neighbouring module rows, as the reports find them
			int tds = 0, dynHygs = 0, fixHygs = 0;
			DateTime tdStart = DateTime.MinValue;
			DateTime tdEnd = DateTime.MinValue;
			// The loop walks the table in its stored date order, not the filtered rows, and skips
			// any pair touching a break row, so an event across a break is not counted.
			for (int i = 1; i < table.Rows.Count; i++)
			{
				DataRow rowlast = table.Rows[i - 1];
				DataRow row = table.Rows[i];
				if (row["EMSerial"].ToString() == String.Empty || rowlast["EMSerial"].ToString() == String.Empty)
					continue;
				// A TD starts where TdPhase rises from 0. Phases 0, 2, 3, 0 count one TD, starting
				// at the second row and ending at the fourth.
				if ((int)row["TdPhase"] > 0 && (int)rowlast["TdPhase"] == 0)
				{
					tds++;
					tdStart = (DateTime)row["Date"];
				}
				if ((int)row["TdPhase"] == 0 && (int)rowlast["TdPhase"] > 0)
					tdEnd = (DateTime)row["Date"];
				// A drop in the hours since the last flush means a flush happened between the two
				// rows, for example 30 falling to 0.
				if ((int)row["LastDynFlashHours"] < (int)rowlast["LastDynFlashHours"])
					dynHygs++;
				if ((int)row["LastFixedFlashHours"] < (int)rowlast["LastFixedFlashHours"])
					fixHygs++;
			}
			this.l_Info_TD_Number.Text = tds.ToString();
			this.l_Info_DynHyg_Number.Text = dynHygs.ToString();
			this.l_Info_FixHyg_Number.Text = fixHygs.ToString();
			// Only the last TD start and end are used, and the duration shows only if the end lies
			// after the start; 1 h 35 min shows as "01:35".
			TimeSpan tdSpan = tdEnd - tdStart;
			if (tdStart > DateTime.MinValue && tdSpan > TimeSpan.Zero)
			{
				this.l_Info_TD_Time.Text = tdSpan.Hours.ToString("00") + ":" + tdSpan.Minutes.ToString("00");
			}
		}

		private static string DeltaText(object first, object last)
		{
			// First 120 and last 135 give "15  [ 135 ]"; a counter that fell, for example to 5,
			// gives "?  [ 5 ]".
			int value = Convert.ToInt32(last) - Convert.ToInt32(first);
			return string.Format("{0}  [ {1} ]", value >= 0 ? value.ToString() : "?", last);
		}

		/// <summary>
		/// Info of the chosen EM from its ECC1 record (row Nr 0): the values at reading time.
		/// </summary>
		public void setEcc1Info()
		{
			ClearInfo();
			DataTable table = this.dataSetStatistic.Tables["FoundEcc1EmRows"];
			if (table == null || table.Rows.Count == 0)
				return;

			DataRow row = table.Rows[0];
			this.lEcc2Info_PeriodTime.Text = ((DateTime)row["Date"]).ToString("g");
			this.l_Info_TD_Last.Text = HoursText(row["LastTdHours"]);
			// The ECC1 file may hold the success flag as a boolean or as 1.
			this.l_Info_TD_Status.Text = row["LastTdSuccess"].ToString() == "True" || row["LastTdSuccess"].ToString() == "1" ? Texte.TD_OK : Texte.TD_Failed;
			this.l_Info_Hyg_Last.Text = HoursText(row["LastFlashHours"]);
			this.l_Info_Actuator1_Runtime.Text = row["ActorRuntime1"].ToString() + " " + Texte.Seconds;
			this.l_Info_Actuator1_Counter.Text = row["ActorCounter1"].ToString();
			this.l_Info_Actuator2_Runtime.Text = row["ActorRuntime2"].ToString() + " " + Texte.Seconds;
			this.l_Info_Actuator2_Counter.Text = row["ActorCounter2"].ToString();
			// -1 = no action counter
			this.l_Info_Action_Counter1.Text = (int)row["ActionCounter1"] > -1 ? row["ActionCounter1"].ToString() : "...";
			this.l_Info_Action_Counter2.Text = (int)row["ActionCounter2"] > -1 ? row["ActionCounter2"].ToString() : "...";
			this.l_Info_Operating_Hours.Text = row["OperationTime"].ToString() + " " + Texte.Hours;
		}

		public void printNetInfo(int psLeft, int psTop, int psWidth, int psHeight, Graphics InfoPage)
		{
			DataTable tmpTable = this.dataSetStatistic.Tables["AllNetEms"];
			// The serial comes from AllNetEms at the Info combo's index, or is empty when there is
			// no table or no selection.
			string tmpEMSerial = tmpTable != null && this.cbNetiEms.SelectedIndex >= 0 ? tmpTable.Rows[this.cbNetiEms.SelectedIndex]["EMSerial"].ToString() : String.Empty;
			DataTable eccTable = this.dataSetStatistic.Tables["AllNetEccs"];
			string tmpECCAddress = eccTable != null && this.cbNetiEccs.SelectedIndex >= 0 ? eccTable.Rows[this.cbNetiEccs.SelectedIndex]["ECCAddress"].ToString() : String.Empty;

			StringFormat LeftString = new StringFormat();
			LeftString.Alignment = StringAlignment.Near;
			Rectangle printArea = new Rectangle(psLeft, psTop, psWidth, psHeight);
			// Every printed line, headers included, advances by the height of the regular font.
			int line = ActPrintInfo.FontRegulare.Height;

			void Print(string text, Font font, int lines)
			{
				// Text wider than the area wraps inside the rectangle, but Y moves only by the
				// given line count.
				InfoPage.DrawString(text, font, ActPrintInfo.BrushBlack, printArea, LeftString);
				printArea.Y += lines * line;
			}
			// A group box: its title, then caption and value of each label pair
			void PrintGroup(GroupBox group, params Label[] labels)
			{
				Print(group.Text, ActPrintInfo.FontUnderline, 1);
				for (int i = 0; i < labels.Length; i += 2)
					Print(labels[i].Text + ": " + labels[i + 1].Text, ActPrintInfo.FontRegulare, i + 2 < labels.Length ? 1 : 2);
			}

			Print(Texte.Header_Info + " - " + Statistic.CurrentSoftware + " - Version " + Statistic.CurrentVersion, ActPrintInfo.FontHeader, 2);
			// The address is printed only when it is set and is not the "0" of all ECCs.
			Print("ECC: " + this.cbNetiEccs.Text + (tmpECCAddress != "" && tmpECCAddress != "0" ? " [ " + tmpECCAddress + " ]" : ""), ActPrintInfo.FontRegulare, 1);
			Print("EM: " + this.cbNetiEms.Text + " [ " + tmpEMSerial + " ]", ActPrintInfo.FontRegulare, 2);
			Print(Texte.Report_Period + ": " + Texte.Info_Period_Total + " (" + this.lEcc2Info_PeriodTime.Text + ")", ActPrintInfo.FontRegulare, 2);
			PrintGroup(this.groupBox1, this.label10, this.l_Info_TD_Last, this.label15, this.l_Info_TD_Status, this.label18, this.l_Info_TD_Time, this.label21, this.l_Info_TD_Number);
			PrintGroup(this.groupBox2, this.label33, this.l_Info_DynHyg_Last, this.label24, this.l_Info_DynHyg_Number);
			PrintGroup(this.groupBox6, this.label51, this.l_Info_FixHyg_Last, this.label36, this.l_Info_FixHyg_Number);
			// Only the actuator counters are printed, since setNetInfo fills no runtimes.
			PrintGroup(this.groupBox3, this.label25, this.l_Info_Actuator1_Counter);
			PrintGroup(this.groupBox5, this.label37, this.l_Info_Actuator2_Counter);
		}
		#endregion Info NET and ECC1

		#region Grafik NET
		/// <summary>
		/// Draws the day of the net file for the chosen EM (FoundLiveEmRows): 24 hour columns,
		/// 0..100 °C (voltage on half that scale, as in the ECC2 graphic), temperatures and
		/// voltage as curves broken at the rows without serial, and bars for the events.
		/// </summary>
		public void paintNet(int MarginsX, int MarginsY, int xOffset, int xWidth, int BoxX, int BoxY, Graphics BoxArgs)
		{
			// For a 900 × 500 box: x0 = 30, y0 = 480, hourDelta = (900 − 90) / 24 = 33.75 and
			// degreeDelta = (500 − 60) / 100 = 4.4.
			float leftBorder = 30;
			float bottomBorder = 20;
			float markerSize = 5;
			float x0 = MarginsX + leftBorder - xOffset;
			float y0 = MarginsY + BoxY - bottomBorder;
			float hourDelta = (BoxX - 3 * leftBorder) / 24;
			float degreeDelta = (BoxY - 3 * bottomBorder) / 100;

			using (Font font = new Font("Verdana", 7))
			using (Pen black = new Pen(Brushes.Black))
			using (Pen grid = new Pen(Brushes.Gainsboro))
			using (StringFormat center = new StringFormat())
			using (StringFormat right = new StringFormat())
			using (StringFormat near = new StringFormat())
			{
				center.Alignment = center.LineAlignment = StringAlignment.Center;
				right.Alignment = StringAlignment.Far;
				right.LineAlignment = StringAlignment.Center;
				near.Alignment = StringAlignment.Near;
				near.LineAlignment = StringAlignment.Near;

				// 25 ticks mark hours 0 to 24; hour 0 gets no label or grid line.
				for (int i = 0; i < 25; i++)
				{
					float x = x0 + i * hourDelta;
					if (i != 0)
					{
						BoxArgs.DrawLine(grid, x, y0 - markerSize, x, MarginsY + bottomBorder + 16);
						BoxArgs.DrawString(i.ToString("00"), font, Brushes.Black, x, y0 + 2 * markerSize, center);
					}
					BoxArgs.DrawLine(black, x, y0 - markerSize, x, y0 + markerSize);
				}
				// 11 ticks mark 0 to 100 °C in steps of 10.
				for (int i = 0; i < 11; i++)
				{
					float y = y0 - i * 10 * degreeDelta;
					if (i != 0)
					{
						BoxArgs.DrawLine(grid, x0 + markerSize, y, MarginsX + BoxX - leftBorder, y);
						BoxArgs.DrawString((i * 10).ToString(), font, Brushes.Black, x0 - markerSize, y, right);
					}
					BoxArgs.DrawLine(black, x0 - markerSize, y, x0 + markerSize, y);
				}
				BoxArgs.DrawLine(black, x0, y0, MarginsX + BoxX - leftBorder + 4, y0);
				BoxArgs.DrawLine(black, x0, y0, x0, MarginsY + bottomBorder);
				BoxArgs.DrawString("[" + Texte.Hours + "]", font, Brushes.Black, MarginsX + BoxX - leftBorder + 4, y0 + 2 * markerSize, center);
				BoxArgs.DrawString("[°C]  [100°C --> 50VDC]", font, Brushes.Black, x0 - markerSize, MarginsY + 2, near);
				using (Pen gold = new Pen(Brushes.Goldenrod))
				{
					// TD minimum at 60 °C
					gold.DashPattern = new float[] { 8, 4, 2, 4 };
					// In the 500-high example the 60 °C line lies at y = 480 − 264 = 216.
					BoxArgs.DrawLine(gold, x0 + markerSize, y0 - 60 * degreeDelta, MarginsX + BoxX - leftBorder, y0 - 60 * degreeDelta);
				}

				// Legend
				string[] legend = { Texte.Temp1_red, Texte.Temp2_blue, Texte.Voltage_green, Texte.HygflashFix_pink, Texte.HygflashDyn_aqua, Texte.TDstart_black, Texte.TDokYes_green, Texte.TDokNot_red };
				Brush[] legendBrushes = { Brushes.Red, Brushes.Blue, Brushes.Green, Brushes.HotPink, Brushes.Aqua, Brushes.Black, Brushes.LimeGreen, Brushes.Red };
				float legendX = x0 + markerSize;
				// Each legend entry starts where the measured width of the one before ends.
				for (int i = 0; i < legend.Length; i++)
				{
					BoxArgs.DrawString("[" + legend[i] + "]", font, legendBrushes[i], legendX, MarginsY + bottomBorder + 2, near);
					legendX += BoxArgs.MeasureString("[" + legend[i] + "]", font).Width;
				}

				DataTable emTable = this.dataSetStatistic.Tables["FoundLiveEmRows"];
				DataRow[] emRows = emTable == null ? new DataRow[0] : emTable.Select("EMSerial <> ''", "Date ASC");
				// With fewer than two module rows, only the axes and legend are drawn.
				if (emRows.Length < 2)
					return;

				DataRow firstRow = emRows[0];
				// x is measured in hours since midnight of the first row's day, so a reading at
				// 13:30 lands at 30 + 13.5 × 33.75 ≈ 485.6.
				DateTime day = ((DateTime)firstRow["Date"]).Date;
				using (StringFormat title = new StringFormat())
				{
					title.Alignment = StringAlignment.Far;
					title.LineAlignment = StringAlignment.Far;
					// The title is right-aligned to the drawing width minus the offset, so it
					// stays at the right edge of the visible part.
					BoxArgs.DrawString(Texte.ReadingDate + " : " + day.ToShortDateString() + "    ECC : [" + firstRow["ECCAddress"] + "]  " + firstRow["ECCName"] + "    EM : [" + firstRow["EMSerial"] + "]  " + firstRow["EMName"], font, Brushes.Black, MarginsX + xWidth - xOffset - leftBorder, MarginsY + bottomBorder, title);
				}
				Func<DataRow, float> xOf = row => x0 + (float)((DateTime)row["Date"] - day).TotalHours * hourDelta;

				// Event bars between neighbouring module rows
				for (int i = 1; i < emTable.Rows.Count; i++)
				{
					DataRow rowlast = emTable.Rows[i - 1];
					DataRow row = emTable.Rows[i];
					if (row["EMSerial"].ToString() == String.Empty || rowlast["EMSerial"].ToString() == String.Empty)
						continue;
					// One bar at most per row pair, with TD start first, then TD end (green on
					// success, red otherwise), then fixed flush, then dynamic flush; each bar is
					// 10 °C high.
					Brush bar = null;
					if ((int)row["TdPhase"] > 0 && (int)rowlast["TdPhase"] == 0)
						bar = Brushes.Black;
					else if ((int)row["TdPhase"] == 0 && (int)rowlast["TdPhase"] > 0)
						bar = row["LastTdSuccess"].ToString() == "yes" ? Brushes.LimeGreen : Brushes.Red;
					else if ((int)row["LastFixedFlashHours"] < (int)rowlast["LastFixedFlashHours"])
						bar = Brushes.HotPink;
					else if ((int)row["LastDynFlashHours"] < (int)rowlast["LastDynFlashHours"])
						bar = Brushes.Aqua;
					if (bar != null)
					{
						using (Pen pen = new Pen(bar, 4))
							BoxArgs.DrawLine(pen, xOf(row), y0, xOf(row), y0 - 10 * degreeDelta);
					}
				}

				// Curves: each run of module rows between two break rows is drawn on its own (LiveGraph holds the run)
				DataTable graph = this.dataSetStatistic.Tables["LiveGraph"];
				// LiveGraph must exist with columns that ImportRow can fill from emTable.
				graph.Rows.Clear();
				for (int i = 0; i < emTable.Rows.Count; i++)
				{
					DataRow row = emTable.Rows[i];
					if (row["EMSerial"].ToString() != String.Empty)
						graph.ImportRow(row);
					// Module rows collect in LiveGraph; a break row or the last row ends the run.
					// Rows M M B M M M draw a two-point run at B and a three-point run at the end.
					// A run of one row is not drawn.
					if (row["EMSerial"].ToString() != String.Empty && i < emTable.Rows.Count - 1)
						continue;
					if (graph.Rows.Count > 1)
					{
						// Voltage uses twice the degree scale, so 50 V reaches the 100 °C line.
						// Temperature1 is drawn last and lies on top.
						DrawNetCurve(BoxArgs, graph, "SupplyVoltage", 2 * degreeDelta, Pens.Green, xOf, y0);
						DrawNetCurve(BoxArgs, graph, "Temperature2", degreeDelta, Pens.Blue, xOf, y0);
						DrawNetCurve(BoxArgs, graph, "Temperature1", degreeDelta, Pens.Red, xOf, y0);
					}
					graph.Rows.Clear();
				}
			}
		}

		// Values below 0 are drawn at 0
		private void DrawNetCurve(Graphics BoxArgs, DataTable graph, string column, float yDelta, Pen pen, Func<DataRow, float> xOf, float y0)
		{
			PointF[] points = new PointF[graph.Rows.Count];
			for (int i = 0; i < points.Length; i++)
			{
				DataRow row = graph.Rows[i];
				// Empty cells and negative values are drawn at 0.
				float value = row[column] == DBNull.Value ? 0 : Math.Max(Convert.ToSingle(row[column]), 0);
				points[i] = new PointF(xOf(row), y0 - value * yDelta);
			}
			BoxArgs.DrawLines(pen, points);
		}
		#endregion Grafik NET
	}
}
