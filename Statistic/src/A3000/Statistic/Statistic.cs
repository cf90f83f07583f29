/*
 * Defines the statistic tables in the shared dataSetStatistic and switches the form between three
 * loaded data modes: network live data, ECC1 data and ECC2 data. The two Add…InfoTable methods
 * define the column schemas. Each Load method clones its source table into helper tables, fills
 * the ECC combo boxes, rebuilds the tab strip and navigation panels, and redraws the graph. It
 * then records the mode in CurrentDataTyp. The save and report handlers read CurrentDataTyp to
 * choose the table and the default file name, then write through a SaveFileDialog to XML,
 * tab-separated text or a text report. Errors during loading and reporting are caught and written
 * to the console.
 */
using System;
using System.IO;
using System.Windows.Forms;
using A3000.Statistic.Properties;
using System.Data;
using System.Text;
using System.Drawing.Printing;
using A3000.Statistic;

namespace A3000.Statistic
{
	public partial class Statistic : Form
	{
		/// <summary>
		/// Defines the ECCInfo schema. DataTableCollection.Add throws DuplicateNameException if a
		/// table of that name already exists, so this must run only once per data set.
		/// </summary>
		private void AddEcc1InfoTable()
		{
			this.dataSetStatistic.Tables.Add(new DataTable("ECCInfo"));
			DataTable table = this.dataSetStatistic.Tables["ECCInfo"];

			// Nr is a float here, while Ecc2Info uses an int NR. LoadEcc1 lists only rows whose Nr
			// equals 0.
			table.Columns.Add("Nr", typeof(float));
			table.Columns.Add("Date", typeof(DateTime));
			table.Columns.Add("EMSerial", typeof(string));
			table.Columns.Add("EMName", typeof(string));
			table.Columns.Add("ECCAddress", typeof(string));
			table.Columns.Add("ECCName", typeof(string));
			table.Columns.Add("TemperatureTD", typeof(float));
			table.Columns.Add("Temperature1", typeof(float));
			table.Columns.Add("Temperature2", typeof(float));
			table.Columns.Add("ActorCounter1", typeof(int));
			table.Columns.Add("ActorCounter2", typeof(int));
			table.Columns.Add("ActorRuntime1", typeof(int));
			table.Columns.Add("ActorRuntime2", typeof(int));
			table.Columns.Add("ActionCounter1", typeof(int));
			table.Columns.Add("ActionCounter2", typeof(int));
			table.Columns.Add("LastFlashHours", typeof(int));
			table.Columns.Add("LastTdHours", typeof(int));
			table.Columns.Add("LastTdSuccess", typeof(string));
			table.Columns.Add("LastAlarmHours", typeof(int));
			table.Columns.Add("OperationTime", typeof(int));
		}
		/// <summary>
		/// The Ecc2 schema uses upper-case names, string temperatures and DateTime columns for the
		/// last events. Other code must use these exact names; for example, the save handler reads
		/// DATETIME.
		/// </summary>
		private void AddEcc2InfoTable()
		{
			this.dataSetStatistic.Tables.Add(new DataTable("Ecc2Info"));
			DataTable table = this.dataSetStatistic.Tables["Ecc2Info"];

			table.Columns.Add("NR", typeof(int));
			table.Columns.Add("DATETIME", typeof(DateTime));
			table.Columns.Add("EM_SERIAL", typeof(string));
			table.Columns.Add("EM_NAME", typeof(string));
			table.Columns.Add("TEMP1", typeof(string));
			table.Columns.Add("TEMP2", typeof(string));
			table.Columns.Add("A1_COUNTER", typeof(int));
			table.Columns.Add("A2_COUNTER", typeof(int));
			table.Columns.Add("ACTION1_COUNTER", typeof(int));
			table.Columns.Add("ACTION2_COUNTER", typeof(int));
			table.Columns.Add("A1_RUNTIME", typeof(int));
			table.Columns.Add("A2_RUNTIME", typeof(int));
			table.Columns.Add("OP_TIME", typeof(int));
			table.Columns.Add("OP_VOLTAGE", typeof(float));
			table.Columns.Add("LAST_HYGFIX", typeof(DateTime));
			table.Columns.Add("LAST_HYGDYN", typeof(DateTime));
			table.Columns.Add("LAST_TD", typeof(DateTime));
			table.Columns.Add("LAST_TDSUCC", typeof(string));
			table.Columns.Add("LAST_CLEANING", typeof(DateTime));
			table.Columns.Add("TD_PHASE", typeof(int));
		}

		//Net
		private void LoadNET(string DbPath)
		{
			// An empty path returns without touching the UI or CurrentDataTyp. DbPath is used only
			// in this check.
			if (DbPath != String.Empty)
			{
				try
				{ 
					// Assumes LiveInfo is already filled. If the table is missing, the Clone call
					// below throws NullReferenceException, and the catch sets the mode to Non.
					dataGridViewData.DataMember = "LiveInfo";

					DataTable table = dataSetStatistic.Tables["LiveInfo"];

					// Clone copies only structure, no rows. FoundLiveEmRows and LiveGraph are
					// created once and are not cleared on later loads.
					if (!dataSetStatistic.Tables.Contains("FoundLiveEmRows"))
					{
						DataTable dt = table.Clone();
						dt.TableName = "FoundLiveEmRows";
						dataSetStatistic.Tables.Add(dt);
					}
					if (!dataSetStatistic.Tables.Contains("LiveGraph"))
					{
						DataTable dt = table.Clone();
						dt.TableName = "LiveGraph";
						dataSetStatistic.Tables.Add(dt);
					}

					// AllNetEccs is rebuilt on every load, so combo lists from an earlier load do
					// not carry over.
					if (!dataSetStatistic.Tables.Contains("AllNetEccs"))
					{
						DataTable dt = table.Clone();
						dt.TableName = "AllNetEccs";
						dataSetStatistic.Tables.Add(dt);
					}
					else
					{
						dataSetStatistic.Tables["AllNetEccs"].Clear();
					}
					DataTable table5 = dataSetStatistic.Tables["AllNetEccs"];
					// Keying on ECCAddress lets the table reject a second row with the same
					// address. The try/catch around ImportRow below skips such a row, so each
					// address is listed once.
					table5.PrimaryKey = new DataColumn[] { table5.Columns["ECCAddress"] };

					string expr = String.Empty;
					string expr2 = String.Empty;

					// Takes only rows with a non-empty ECCAddress, sorted by name, so the combo
					// items appear alphabetically.
					expr = "ECCAddress <> ''";
					expr2 = "ECCName ASC";

					DataRow[] foundRows = table.Select(expr, expr2);
					this.cbNetEccs.Items.Clear();
					this.cbNetEccs.Text = String.Empty;
					this.cbNetiEccs.Items.Clear();
					this.cbNetiEccs.Text = String.Empty;

					// The AllEccs entry, with address "0", is added before the imports, so it is
					// always item 0, and only when more than one row matched. For example, 3
					// matching rows give 4 items, while 1 row gives just that ECC.
					if (foundRows.Length > 1)
					{
						DataRow row2 = table5.NewRow();
						row2["ECCAddress"] = "0";
						row2["ECCName"] = this.AllEccs;

						table5.Rows.Add(row2);
					}

					foreach (DataRow row3 in foundRows)
					{
						try { table5.ImportRow(row3); }
						catch (Exception) { }
					}

					// Records the display name of the ECC whose address equals prmEcc, so it can
					// be preselected below.
					string prmItemName = String.Empty;
					foreach (DataRow row in table5.Rows)
					{
						this.cbNetEccs.Items.Add(row["ECCName"].ToString());
						this.cbNetiEccs.Items.Add(row["ECCName"].ToString());
						if (prmEcc != String.Empty && row["ECCAddress"].ToString() == prmEcc)
						{
							prmItemName = row["ECCName"].ToString();
						}
					}

					// The tab strip is cleared and rebuilt as Net, Info and Data with Net
					// selected. The panels and group boxes are toggled to the net layout.
					this.tscbTables.Visible = this.toolStripSeparatorTableW.Visible = false;
					this.tabControlStatistic.TabPages.Clear();
					this.tabControlStatistic.TabPages.Add(this.tabPageNet);
					this.tabControlStatistic.TabPages.Add(this.tabPageInfo);
					this.tabControlStatistic.TabPages.Add(this.tabPageData);
					this.tabControlStatistic.SelectTab(this.tabPageNet);
					this.panel_Ecc1i_Navigation.Visible = false;
					this.panel_Ecc2i_Navigation.Visible = false;
					this.panel_Neti_Navigation.Visible = true;
					this.groupBox6.Visible = true;
					this.gb_Ecc1Info_Hyg.Visible = false;
					this.gb_Ecc1Info_Action.Visible = false;

					// The picture box is resized to the panel, 18 pixels shorter, before
					// setNetInfo runs. Invalidate then queues a repaint at the new size.
					this.pictureBoxNet.Height = this.panelNet.Height - 18;
					this.pictureBoxNet.Width = this.panelNet.Width;
					this.setNetInfo();
					this.pictureBoxNet.Invalidate();
					// Selects the ECC matching prmEcc, or else index 0, which is AllEccs or the
					// only ECC. With an empty list, setting index 0 throws
					// ArgumentOutOfRangeException, which is handled by the catch below.
					this.cbNetEccs.SelectedIndex = prmItemName != String.Empty ? this.cbNetEccs.Items.IndexOf(prmItemName) : 0;
					// If prmEm is in the list, it is selected. An empty prmEm selects the first
					// item. A prmEm that is given but not found gives -1, which clears the
					// selection. cbNetEms itself is not refilled here.
					this.cbNetEms.SelectedIndex = prmEm != string.Empty && this.cbNetEms.Items.Contains(prmEm) ? this.cbNetEms.Items.IndexOf(prmEm) : (prmEm == String.Empty ? 0 : -1);

					// CurrentDataTyp is set last, so it becomes NET only when every earlier step
					// succeeded. Save is enabled only when LiveInfo has rows.
					this.tsmiSave.Enabled = this.tsbSave.Enabled = table.Rows.Count > 0;
					CurrentDataTyp = DataTyp.NET;
				}
				catch (Exception ex)
				{
					// Non has no case in the save switch and no branch in the report handler.
					CurrentDataTyp = DataTyp.Non;
					Console.WriteLine("MenuItemLoadNet-Error > " + ex.Message);
				}
			}
		}

		//Eccs
		private void LoadEcc1(string DbPath)
		{
			if (DbPath != String.Empty)
			{
				try
				{
					// Follows the same steps as LoadNET, but works on ECCInfo and creates no graph
					// helper table.
					this.dataGridViewData.DataMember = "ECCInfo";

					DataTable table = this.dataSetStatistic.Tables["ECCInfo"];

					if (!this.dataSetStatistic.Tables.Contains("FoundEcc1EmRows"))
					{
						DataTable dt = table.Clone();
						dt.TableName = "FoundEcc1EmRows";
						this.dataSetStatistic.Tables.Add(dt);
					}

					if (!this.dataSetStatistic.Tables.Contains("AllEcc1Eccs"))
					{
						DataTable dt = table.Clone();
						dt.TableName = "AllEcc1Eccs";
						this.dataSetStatistic.Tables.Add(dt);
					}
					else
					{
						this.dataSetStatistic.Tables["AllEcc1Eccs"].Clear();
					}
					DataTable table5 = this.dataSetStatistic.Tables["AllEcc1Eccs"];
					// The key here is ECCName, not the address, so two ECCs sharing a name end up
					// as one combo entry.
					table5.PrimaryKey = new DataColumn[] { table5.Columns["ECCName"] };

					String expr = String.Empty;
					String expr2 = String.Empty;

					// Only rows with Nr = 0 and both an ECC name and an EM serial are listed.
					expr = "Nr = 0 AND ECCName <> '' AND EMSerial <> ''";
					expr2 = "ECCName ASC";

					DataRow[] foundRows = table.Select(expr, expr2);
					this.cbEcc1Eccs.Items.Clear();
					this.cbEcc1Eccs.Text = String.Empty;
					this.cbEcc1iEccs.Items.Clear();
					this.cbEcc1iEccs.Text = String.Empty;

					if (foundRows.Length > 1)
					{
						DataRow row2 = table5.NewRow();
						row2["ECCAddress"] = "0";
						row2["ECCName"] = this.AllEccs;
						table5.Rows.Add(row2);
					}

					foreach (DataRow row3 in foundRows)
					{
						try { table5.ImportRow(row3); }
						catch (Exception) 
						{ 
						}
					}

					String prmItemName = String.Empty;
					foreach (DataRow row in table5.Rows)
					{
						this.cbEcc1Eccs.Items.Add(row["ECCName"].ToString());
						this.cbEcc1iEccs.Items.Add(row["ECCName"].ToString());
						// prmEcc is still compared with ECCAddress, even though the table is keyed
						// by name.
						if (prmEcc != String.Empty && row["ECCAddress"].ToString() == prmEcc)
						{
							prmItemName = row["ECCName"].ToString();
						}
					}

					this.tscbTables.Visible = this.toolStripSeparatorTableW.Visible = false;
					this.tabControlStatistic.TabPages.Clear();
					this.tabControlStatistic.TabPages.Add(this.tabPageEcc1);
					this.tabControlStatistic.TabPages.Add(this.tabPageInfo);
					this.tabControlStatistic.TabPages.Add(this.tabPageData);
					this.tabControlStatistic.SelectTab(this.tabPageEcc1);
					// Shows the ECC1 navigation panel and the hygiene and action boxes, and hides
					// groupBox6.
					this.panel_Ecc1i_Navigation.Visible = true;
					this.panel_Ecc2i_Navigation.Visible = false;
					this.panel_Neti_Navigation.Visible = false;
					this.groupBox6.Visible = false;
					this.gb_Ecc1Info_Hyg.Visible = true;
					this.gb_Ecc1Info_Action.Visible = true;

					this.pictureBoxEcc1.Height = this.panelEcc1.Height - 18;
					this.pictureBoxEcc1.Width = this.panelEcc1.Width;
					this.setEcc1Info();
					this.pictureBoxEcc1.Invalidate();
					this.cbEcc1Eccs.SelectedIndex = prmItemName != String.Empty ? this.cbEcc1Eccs.Items.IndexOf(prmItemName) : 0;
					this.cbEcc1Ems.SelectedIndex = prmEm != string.Empty && this.cbEcc1Ems.Items.Contains(prmEm) ? this.cbEcc1Ems.Items.IndexOf(prmEm) : (prmEm == String.Empty ? 0 : -1);

					this.tsmiSave.Enabled = this.tsbSave.Enabled = table.Rows.Count > 0;
					CurrentDataTyp = DataTyp.ECC1;
				}
				catch (Exception ex)
				{
					CurrentDataTyp = DataTyp.Non;
					Console.WriteLine("MenuItemLoadEcc-Error > " + ex.Message);
				}
			}
		}

		//Ecc's2.0
		private void LoadEcc2(string DbPath)
		{
			if (DbPath != String.Empty)
			{
				try
				{
					// An ECC2 file holds one ECC, so the ECC combos get a single entry: the
					// database file name without its extension, e.g. "data/site.xml" gives "site".
					this.dataGridViewData.DataMember = "Ecc2Info";

					DataTable table = this.dataSetStatistic.Tables["Ecc2Info"];

					if (!this.dataSetStatistic.Tables.Contains("FoundEcc2EmRows"))
					{
						DataTable dt = table.Clone();
						dt.TableName = "FoundEcc2EmRows";
						this.dataSetStatistic.Tables.Add(dt);
					}

					// The three helper tables are created once and keep their contents across
					// reloads.
					if (!this.dataSetStatistic.Tables.Contains("FoundEcc2EmPeriodRows"))
					{
						DataTable dt = table.Clone();
						dt.TableName = "FoundEcc2EmPeriodRows";
						this.dataSetStatistic.Tables.Add(dt);
					}

					if (!this.dataSetStatistic.Tables.Contains("Ecc2Graph"))
					{
						DataTable dt = table.Clone();
						dt.TableName = "Ecc2Graph";
						this.dataSetStatistic.Tables.Add(dt);
					}

					this.cbEcc2Eccs.Items.Clear();
					this.cbEcc2Eccs.Text = String.Empty;
					this.cbEcc2Eccs.Items.Add(Path.GetFileNameWithoutExtension(DbPath));
					this.cbEcc2iEccs.Items.Clear();
					this.cbEcc2iEccs.Text = String.Empty;
					this.cbEcc2iEccs.Items.Add(Path.GetFileNameWithoutExtension(DbPath));

					this.tscbTables.Visible = this.toolStripSeparatorTableW.Visible = false;
					this.tabControlStatistic.TabPages.Clear();
					this.tabControlStatistic.TabPages.Add(this.tabPageEcc2);
					this.tabControlStatistic.TabPages.Add(this.tabPageInfo);
					this.tabControlStatistic.TabPages.Add(this.tabPageData);
					this.tabControlStatistic.SelectTab(this.tabPageEcc2);

					this.panel_Ecc1i_Navigation.Visible = false;
					this.panel_Ecc2i_Navigation.Visible = true;
					this.panel_Neti_Navigation.Visible = false;
					this.groupBox6.Visible = true;
					this.gb_Ecc1Info_Hyg.Visible = false;
					this.gb_Ecc1Info_Action.Visible = true;

					this.pictureBoxEcc2.Height = this.panelEcc2.Height - 18;
					this.pictureBoxEcc2.Width = this.panelEcc2.Width;
					this.setEcc2Info();
					this.pictureBoxEcc2.Invalidate();
					// Index 0 always exists here because exactly one item was added above.
					this.cbEcc2Eccs.SelectedIndex = 0;
					this.cbEcc2Ems.SelectedIndex = prmEm != string.Empty && this.cbEcc2Ems.Items.Contains(prmEm) ? this.cbEcc2Ems.Items.IndexOf(prmEm) : (prmEm == String.Empty ? 0 : -1);

					// All eight navigation buttons and both save controls are enabled only when
					// Ecc2Info has rows.
					this.bEcc2_first.Enabled = this.bEcc2_prev.Enabled = this.bEcc2_next.Enabled = this.bEcc2_last.Enabled = this.bEcc2i_first.Enabled = this.bEcc2i_prev.Enabled = this.bEcc2i_next.Enabled = this.bEcc2i_last.Enabled = this.tsmiSave.Enabled = this.tsbSave.Enabled = table.Rows.Count > 0;
					CurrentDataTyp = DataTyp.ECC2;
				}
				catch (Exception ex)
				{ 
					CurrentDataTyp = DataTyp.Non;
					Console.WriteLine("MenuItemLoadEcc2-Error > " + ex.Message); 
				}
			}
		}

		#region Save

		/// <summary>
		/// On the Data tab, saves whichever table the grid is bound to, with a name built from the
		/// current time. On other tabs, the table and name depend on CurrentDataTyp.
		/// </summary>
		private void tsmiSave_Click(object sender, System.EventArgs e)
		{
			if (this.tabControlStatistic.SelectedTab == this.tabPageData)
			{
				DataTable table = this.dataSetStatistic.Tables[this.dataGridViewData.DataMember];
				DateTime now = DateTime.Now;
				string fileName = "DataTable_" + now.ToString("yyyyMMdd_HHmm");

				// The last argument only preselects an entry of the Texte.StatisticFilesSave
				// filter. The entries themselves come from that resource text.
				WriteTable(table, fileName, 1);
			}
			else
			{
				switch (CurrentDataTyp)
				{
					case DataTyp.ECC1:
						{
							// ECC1 takes the file name time from the first row, while ECC2 and NET
							// take it from the last row. An empty table would throw here, but the
							// save controls are enabled only when the loaded table has rows.
							DataTable table = this.dataSetStatistic.Tables["EccInfo"];
							DateTime now = (DateTime)table.Rows[0]["Date"];
							string fileName = "ECC1_Statistic_" + now.ToString("yyyyMMdd_HHmm");

							WriteTable(table, fileName, 2);
						}
						break;
					case DataTyp.ECC2:
						{
							DataTable table = this.dataSetStatistic.Tables["Ecc2Info"];
							DateTime now = (DateTime)table.Rows[table.Rows.Count - 1]["DATETIME"];
							string fileName = "ECC2_Statistic_" + now.ToString("yyyyMMdd_HHmm");

							WriteTable(table, fileName, 1);
						}
						break;
					case DataTyp.NET:
						{
							DataTable table = this.dataSetStatistic.Tables["LiveInfo"];
							DateTime now = (DateTime)table.Rows[table.Rows.Count - 1]["Date"];
							string fileName = "NET_Statistic_" + now.ToString("yyyyMMdd_HHmm");

							WriteTable(table, fileName, 2);
						}
						break;
					case DataTyp.XML:
						{
							// In XML mode, the table is the one named by the toolbar table combo.
							DataTable table = this.dataSetStatistic.Tables[this.tscbTables.Text];
							DateTime now = DateTime.Now;
							string fileName = this.tscbTables.Text + "_" + now.ToString("yyyyMMdd_HHmm");

							WriteTable(table, fileName, 2);
						}
						break;
					// DAT mode has nothing to save.
					case DataTyp.DAT:
						break;
				}
			}
		}

		/// <summary>
		/// The name, directory and filter index only prefill the dialog; the user's choice decides
		/// the path and format.
		/// </summary>
		private void WriteTable(DataTable table, string filename, int index)
		{
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.Title = this.tsbSave.ToolTipText;
			saveFileDialog.InitialDirectory = DataDirectory;
			saveFileDialog.FileName = filename;
			saveFileDialog.Filter = Texte.StatisticFilesSave;
			saveFileDialog.FilterIndex = index;

			if (saveFileDialog.ShowDialog() == DialogResult.OK)
			{
				// Only .xml and .csv extensions write anything. Any other extension writes no
				// file, but still updates DataDirectory and LastSaveDBName.
				if (saveFileDialog.FileName.ToLower().EndsWith(".xml"))
				{
					// WriteSchema embeds the column definitions, so ReadXml can restore the column
					// types later.
					table.WriteXml(saveFileDialog.FileName, XmlWriteMode.WriteSchema);
				}
				else if (saveFileDialog.FileName.ToLower().EndsWith(".csv"))
				{
					WriteToCSV(table, saveFileDialog.FileName);
				}

				FileInfo file = new FileInfo(saveFileDialog.FileName);
				// Remembers the folder for the next dialog.
				DataDirectory = file.DirectoryName;
				LastSaveDBName = file.Name;
			}
		}

		/// <summary>
		/// Despite the .csv extension, writes tab-separated values in UTF-16 (Encoding.Unicode).
		/// FileMode.Create overwrites an existing file.
		/// </summary>
		private void WriteToCSV(DataTable Table, string FileName)
		{
			using (FileStream file = new FileStream(FileName, FileMode.Create))
			{
				using (StreamWriter sw = new StreamWriter(file, Encoding.Unicode))
				{
					// Write header
					StringBuilder strLine = new StringBuilder();
					for (int i = 0; i < Table.Columns.Count; i++)
					{
						strLine.Append(Table.Columns[i].ColumnName + "\t");
					}
					// TrimEnd removes every trailing tab. For example, columns "Nr", "Date" become
					// "Nr\tDate\t" and are written as "Nr\tDate".
					sw.WriteLine(strLine.ToString().TrimEnd(new char[] { '\t' }));

					// Write rows
					for (int Row = 0; Row < Table.Rows.Count; Row++)
					{
						StringBuilder strContent = new StringBuilder();
						DataRow rowContent = Table.Rows[Row];
						for (int Column = 0; Column < Table.Columns.Count; Column++)
						{
							// DBNull values become empty strings. Because of the TrimEnd below, a
							// row whose last values are empty loses those separators; e.g. "1",
							// "", "" is written as just "1".
							strContent.Append(rowContent[Column].ToString() + "\t");
						}
						sw.WriteLine(strContent.ToString().TrimEnd(new char[] { '\t' }));
					}
				}
			}
		}
		#endregion Save

		#region Report
		/// <summary>
		/// Stamps ReportDate before dispatching on CurrentDataTyp. ECC1 and NET always get period
		/// 1, and the other modes produce no report.
		/// </summary>
		private void tsmi_Report_Click(object sender, System.EventArgs e)
		{
			Report dlg = new Report();
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				try
				{
					ActReportInfo.ReportDate = DateTime.Now;
					if (CurrentDataTyp == DataTyp.ECC1)
					{
						ReportEcc1(1, dlg.ReportContent, dlg.ReportOutput, dlg.ReportModules);
					}
					else if (CurrentDataTyp == DataTyp.ECC2)
					{
						ReportEcc2(dlg.ReportPeriod, dlg.ReportContent, dlg.ReportOutput, dlg.ReportModules, dlg.ReportIfEvent);
					}
					else if (CurrentDataTyp == DataTyp.NET)
					{
						ReportNet(1,dlg.ReportContent, dlg.ReportOutput, dlg.ReportModules, dlg.ReportIfEvent);
					}
				}
				catch (Exception ex)
				{
					Console.WriteLine("DoReport-Error > " + ex.Message);
				}
			}
		}

		/// <summary>
		/// Only period 1 is handled. Any other value leaves foundRows null, so the Over methods
		/// throw and tsmi_Report_Click logs the error.
		/// </summary>
		private void ReportEcc1(int period, int content, int output, int modules)
		{
			DataTable foundRows = null;
			DataTable eccInfo = this.dataSetStatistic.Tables["ECCInfo"];
			string FileIndex = String.Empty;

			ActReportInfo.EccFile = LastLoadDBName;
			ActReportInfo.EccName = this.cbEcc1Eccs.Text;
			switch (period)
			{
				case 1: //actual Info
					foundRows = this.dataSetStatistic.Tables["FoundEcc1EmRows"];

					// Both first and last date come from row 0 of ECCInfo, so the report covers a
					// single point in time.
					ActReportInfo.FirstDate = ((DateTime)eccInfo.Rows[0]["Date"]).ToString("g");
					ActReportInfo.LastDate = ((DateTime)eccInfo.Rows[0]["Date"]).ToString("g");
					break;
			}

			// With modules == 1, each EM in cbEcc1Ems is selected in turn. The flag passed is
			// false for index 0, which clears the report table, and true afterwards, which
			// appends. For example, 3 EMs produce 3 report rows. With modules == 0, the loop ends
			// after one pass over the current selection.
			for (int index = 0; index < this.cbEcc1Ems.Items.Count; index++)
			{
				if (modules == 1)
				{
					this.cbEcc1Ems.SelectedIndex = index;
				}
				switch (content)
				{
					case 1:
						ReportEcc1OverTDs(foundRows, modules == 1 && index > 0);
						FileIndex = "thd";
						break;
					// Contents 2 and 3 call the same method and share the "hyg" file tag.
					case 2: //HygData
						ReportEcc1OverHygs(foundRows, modules == 1 && index > 0);
						FileIndex = "hyg";
						break;
					case 3: //HygTimes
						ReportEcc1OverHygs(foundRows, modules == 1 && index > 0);
						FileIndex = "hyg";
						break;
					case 4: //Status
						ReportEcc1OverStatus(foundRows, modules == 1 && index > 0);
						FileIndex = "sts";
						break;
					// StatusEvents differs from Status only in its file tag.
					case 5: //StatusEvents
						ReportEcc1OverStatus(foundRows, modules == 1 && index > 0);
						FileIndex = "stp";
						break;
				}

				if (modules == 0)
				{
					break;
				}
			}

			// Output goes ahead only if the report table exists and has rows; otherwise a warning
			// is shown.
			if (dataSetStatistic.Tables.Contains("ReportEcc1") && dataSetStatistic.Tables["ReportEcc1"].Rows.Count > 0)
			{
				switch (output)
				{
					case 1:
						//csv file
						ReportEcc1ToCSV(FileIndex);
						break;
					case 2:
						//Text
						ReportEcc1ToText(FileIndex);
						break;
					case 3:
						//Printer
						ReportEcc1ToPrinter(FileIndex);
						break;
				}
			}
			else
			{
				MessageBox.Show(Texte.Report_NoData, this.tsb_Report.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}
		/// <summary>
		/// On the first call, creates ReportEcc1 by cloning the source schema and binds the report
		/// grid to it. Later calls clear it unless appending. Only row 0 of the source is imported,
		/// and an empty source throws IndexOutOfRangeException.
		/// </summary>
		private void ReportEcc1OverTDs(DataTable table, bool allModules)
		{
			if (!this.dataSetStatistic.Tables.Contains("ReportEcc1"))
			{ 
				DataTable dt = table.Clone();
				dt.TableName = "ReportEcc1";
				this.dataSetStatistic.Tables.Add(dt);
				this.dataGridViewReport.DataMember = "ReportEcc1";
			}
			else if (!allModules)
			{
				this.dataSetStatistic.Tables["ReportEcc1"].Clear(); 
			}
			DataRow row = table.Rows[0];
			this.dataSetStatistic.Tables["ReportEcc1"].ImportRow(row);
		}

		/// <summary>
		/// Has the same body as ReportEcc1OverTDs.
		/// </summary>
		private void ReportEcc1OverHygs(DataTable table, bool allModules)
		{
			if (!this.dataSetStatistic.Tables.Contains("ReportEcc1"))
			{ 
				DataTable dt = table.Clone();
				dt.TableName = "ReportEcc1";
				this.dataSetStatistic.Tables.Add(dt);
				this.dataGridViewReport.DataMember = "ReportEcc1";
			}
			else if (!allModules)
			{
				this.dataSetStatistic.Tables["ReportEcc1"].Clear(); 
			}

			DataRow row = table.Rows[0];
			this.dataSetStatistic.Tables["ReportEcc1"].ImportRow(row);
		}

		/// <summary>
		/// Has the same body as ReportEcc1OverTDs.
		/// </summary>
		private void ReportEcc1OverStatus(DataTable table, bool allModules)
		{
			if (!this.dataSetStatistic.Tables.Contains("ReportEcc1"))
			{
				DataTable dt = table.Clone();
				dt.TableName = "ReportEcc1";
				this.dataSetStatistic.Tables.Add(dt);
				this.dataGridViewReport.DataMember = "ReportEcc1";
			}
			else if (!allModules)
			{
				this.dataSetStatistic.Tables["ReportEcc1"].Clear();
			}
			DataRow row = table.Rows[0];
			this.dataSetStatistic.Tables["ReportEcc1"].ImportRow(row);
		}

		private void ReportEcc1ToText(string content)
		{
			DataTable resultTable = this.dataSetStatistic.Tables["ReportEcc1"];

			string FileName = String.Empty;
			if (FileName == String.Empty)
			{
				// The default name is "StatiticReport_" plus the content tag plus ReportDate as
				// yyyyMMdd_HHmm, with every field zero-padded.
				FileName = "StatiticReport_" + content + "_"
				+ ActReportInfo.ReportDate.Year.ToString("0000")
				+ ActReportInfo.ReportDate.Month.ToString("00")
				+ ActReportInfo.ReportDate.Day.ToString("00")
				+ "_" + ActReportInfo.ReportDate.Hour.ToString("00")
				+ ActReportInfo.ReportDate.Minute.ToString("00");
			}

			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.Title = this.tsmi_Report.ToolTipText;
			saveFileDialog.InitialDirectory = DataDirectory;
			saveFileDialog.FileName = FileName;
			saveFileDialog.Filter = Texte.ReportFilesSaveTXT;

			if (saveFileDialog.ShowDialog() == DialogResult.OK)
			{
				// Only a .txt name writes the report, but the folder is remembered and OpenReport
				// is called with the chosen path in either case.
				if (saveFileDialog.FileName.ToLower().EndsWith(".txt"))
				{
					WriteReportEcc1ToText(resultTable, saveFileDialog.FileName, content);
				}

				FileInfo file = new FileInfo(saveFileDialog.FileName);
				DataDirectory = file.DirectoryName;
				OpenReport(file.FullName);
			}
		}
		#endregion Report
	}
}
