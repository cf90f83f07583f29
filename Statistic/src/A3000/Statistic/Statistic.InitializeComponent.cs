/*
 * Builds the whole form in code rather than with the designer. The menu and the tool bar share
 * click handlers. The NET, ECC and ECC 2 tabs each combine a white picture box in a filling panel
 * with a docked navigation row. The Info tab stacks three navigation rows above group boxes of
 * caption/value label pairs. The Data tab splits two read-only grids bound to dataSetStatistic.
 * Small static factories set the shared sizes and wire the handlers. Only the Data tab is shown at
 * first.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using A3000.Statistic.Properties;

namespace A3000.Statistic
{
	public partial class Statistic : Form
	{
		private MenuStrip menuStrip;
		/// <summary>
		/// Each tool bar button below reuses the click handler of its menu item, so both paths run
		/// the same code.
		/// </summary>
		private ToolStripMenuItem tsmiFile, tsmiOpen, tsmiSave, tsmiPageSetup, tsmiPrint, tsmi_Report, tsmiExit;
		private ToolStrip toolStrip;
		private ToolStripButton tsbOpen, tsbSave, tsbPrint, tsb_Report;
		private ToolStripSeparator toolStripSeparatorTableW;
		private ToolStripComboBox tscbTables;
		private TabControl tabControlStatistic;
		private TabPage tabPageNet, tabPageEcc1, tabPageEcc2, tabPageInfo, tabPageData;
		private Panel panelNet, panelEcc1, panelEcc2, panel_Neti_Navigation, panel_Ecc1i_Navigation, panel_Ecc2i_Navigation;
		private PictureBox pictureBoxNet, pictureBoxEcc1, pictureBoxEcc2;
		private ComboBox cbNetEccs, cbNetiEccs, cbNetEms, cbNetiEms, cbEcc1Eccs, cbEcc1iEccs, cbEcc1Ems, cbEcc1iEms;
		private ComboBox cbEcc2Eccs, cbEcc2iEccs, cbEcc2Ems, cbEcc2iEms, cbEcc2Period, cbEcc2iPeriod;
		private DateTimePicker dtpEcc2Date, dtpEcc2iDate;
		/// <summary>
		/// The bEcc2i_ buttons are wired to the same handlers as the bEcc2_ buttons.
		/// </summary>
		private Button bEcc2_first, bEcc2_prev, bEcc2_next, bEcc2_last, bEcc2i_first, bEcc2i_prev, bEcc2i_next, bEcc2i_last;
		private TrackBar trackBarEcc2;
		private Label l_Ecc1MouseInfo, l_ECC2MouseInfo, lEcc2Info_PeriodTime;
		private ContextMenuStrip contextMenuEcc2;
		private FlowLayoutPanel flowLayoutInfo;
		private GroupBox groupBox1, groupBox2, groupBox3, groupBox4, groupBox5, groupBox6, gb_Ecc1Info_Hyg, gb_Ecc1Info_Action;
		private Label label10, label15, label18, label21, label24, label25, label33, label36, label37, label45, label47, label48, label51, label55, label57, label63;
		private Label l_Info_TD_Last, l_Info_TD_Status, l_Info_TD_Time, l_Info_TD_Number, l_Info_Operating_Hours, l_Info_DynHyg_Last, l_Info_DynHyg_Number;
		private Label l_Info_FixHyg_Last, l_Info_FixHyg_Number, l_Info_Actuator1_Runtime, l_Info_Actuator1_Counter, l_Info_Actuator2_Runtime;
		private Label l_Info_Actuator2_Counter, l_Info_Action_Counter1, l_Info_Action_Counter2, l_Info_Hyg_Last;
		private SplitContainer splitContainerData;
		private DataGridView dataGridViewData, dataGridViewReport;
		private PrintDocument printInfoDoc, printEcc1ReportDoc, printEcc2ReportDoc, printNetReportDoc;
		private PageSetupDialog setupDlg;

		/// <summary>
		/// dataSetStatistic must be created before NewGrid runs, because each grid binds its
		/// DataSource to it.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.dataSetStatistic = new DataSet("dataSetStatistic");
			this.SuspendLayout();

			// Menu and tool bar
			this.tsmiOpen = new ToolStripMenuItem("Open...", Resources.openHS, new EventHandler(this.tsmiOpen_Click));
			this.tsmiSave = new ToolStripMenuItem("Save...", Resources.saveHS, new EventHandler(this.tsmiSave_Click));
			this.tsmiPageSetup = new ToolStripMenuItem("Page setup...", Resources.PrintSetupHS, new EventHandler(this.tsmiPageSetup_Click));
			this.tsmiPrint = new ToolStripMenuItem("Print...", Resources.PrintHS, new EventHandler(this.tsmiPrint_Click));
			this.tsmi_Report = new ToolStripMenuItem("Report...", null, new EventHandler(this.tsmi_Report_Click));
			this.tsmi_Report.ToolTipText = "Save report";
			this.tsmiExit = new ToolStripMenuItem("Exit", null, new EventHandler(this.tsmiExit_Click));
			this.tsmiFile = new ToolStripMenuItem("File");
			this.tsmiFile.DropDownItems.AddRange(new ToolStripItem[] { this.tsmiOpen, this.tsmiSave, new ToolStripSeparator(), this.tsmiPageSetup, this.tsmiPrint,
				new ToolStripSeparator(), this.tsmi_Report, new ToolStripSeparator(), this.tsmiExit });
			this.menuStrip = new MenuStrip();
			this.menuStrip.Items.Add(this.tsmiFile);

			this.tsbOpen = new ToolStripButton("Open", Resources.openHS, new EventHandler(this.tsmiOpen_Click));
			this.tsbSave = new ToolStripButton("Save", Resources.saveHS, new EventHandler(this.tsmiSave_Click));
			this.tsbSave.ToolTipText = "Save";
			this.tsbPrint = new ToolStripButton("Print", Resources.PrintHS, new EventHandler(this.tsmiPrint_Click));
			this.tsb_Report = new ToolStripButton("Report", null, new EventHandler(this.tsmi_Report_Click));
			this.toolStripSeparatorTableW = new ToolStripSeparator();
			this.tscbTables = new ToolStripComboBox();
			this.tscbTables.DropDownStyle = ComboBoxStyle.DropDownList;
			this.tscbTables.Size = new Size(200, 23);
			this.tscbTables.SelectedIndexChanged += new EventHandler(this.tscbTables_SelectedIndexChanged);
			this.toolStripSeparatorTableW.Visible = this.tscbTables.Visible = false;
			this.toolStrip = new ToolStrip();
			this.toolStrip.Items.AddRange(new ToolStripItem[] { this.tsbOpen, this.tsbSave, this.tsbPrint, new ToolStripSeparator(), this.tsb_Report, this.toolStripSeparatorTableW, this.tscbTables });
			foreach (ToolStripItem item in this.toolStrip.Items)
				item.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;

			// NET
			this.cbNetEccs = NewCombo(new EventHandler(this.cbNetEccs_SelectedIndexChanged));
			this.cbNetEms = NewCombo(new EventHandler(this.cbNetEms_SelectedIndexChanged));
			this.pictureBoxNet = NewPictureBox(new PaintEventHandler(this.pictureBoxNet_Paint));
			this.panelNet = NewGraphPanel(this.pictureBoxNet);
			this.tabPageNet = NewTabPage("NET", this.panelNet, null, NewNavigation("ECC:", this.cbNetEccs, "EM:", this.cbNetEms));

			// ECC1
			this.cbEcc1Eccs = NewCombo(new EventHandler(this.cbEcc1Eccs_SelectedIndexChanged));
			this.cbEcc1Ems = NewCombo(new EventHandler(this.cbEcc1Ems_SelectedIndexChanged));
			this.pictureBoxEcc1 = NewPictureBox(new PaintEventHandler(this.pictureBoxEcc1_Paint));
			this.pictureBoxEcc1.MouseMove += new MouseEventHandler(this.pictureBoxEcc1_MouseMove);
			this.pictureBoxEcc1.MouseEnter += new EventHandler(this.pictureBoxEcc1_MouseEnter);
			this.pictureBoxEcc1.MouseLeave += new EventHandler(this.pictureBoxEcc1_MouseLeave);
			this.panelEcc1 = NewGraphPanel(this.pictureBoxEcc1);
			this.l_Ecc1MouseInfo = new Label();
			this.tabPageEcc1 = NewTabPage("ECC", this.panelEcc1, this.l_Ecc1MouseInfo, NewNavigation("ECC:", this.cbEcc1Eccs, "EM:", this.cbEcc1Ems));

			// ECC2
			this.cbEcc2Eccs = NewCombo(new EventHandler(this.cbEcc2ECCs_SelectedIndexChanged));
			this.cbEcc2Ems = NewCombo(new EventHandler(this.cbEcc2Ems_SelectedIndexChanged));
			this.cbEcc2Period = NewCombo(new EventHandler(this.cbEcc2Period_SelectedIndexChanged));
			this.cbEcc2Period.Items.AddRange(new object[] { "Day", "Week", "Month" });
			this.dtpEcc2Date = NewDatePicker(new EventHandler(this.dtpEcc2Date_ValueChanged));
			this.bEcc2_first = NewNavButton("|<", Resources.nav_first, new EventHandler(this.bEcc2_first_Click));
			this.bEcc2_prev = NewNavButton("<", Resources.nav_prevs, new EventHandler(this.bEcc2_prev_Click));
			this.bEcc2_next = NewNavButton(">", Resources.nav_next, new EventHandler(this.bEcc2_next_Click));
			this.bEcc2_last = NewNavButton(">|", Resources.nav_last, new EventHandler(this.bEcc2_last_Click));
			this.trackBarEcc2 = new TrackBar();
			this.trackBarEcc2.AutoSize = false;
			this.trackBarEcc2.Size = new Size(100, 28);
			this.trackBarEcc2.Minimum = 1;
			this.trackBarEcc2.Maximum = 10;
			this.trackBarEcc2.Value = 1;
			this.trackBarEcc2.Scroll += new EventHandler(this.trackBarEcc2_Scroll);
			this.tsmi_ECC2_Period_Day = new ToolStripMenuItem("Day", null, new EventHandler(this.tsmi_ECC2_Period_Click), "tsmi_ECC2_Period_Day");
			this.tsmi_ECC2_Period_Week = new ToolStripMenuItem("Week", null, new EventHandler(this.tsmi_ECC2_Period_Click), "tsmi_ECC2_Period_Week");
			this.tsmi_ECC2_Period_Month = new ToolStripMenuItem("Month", null, new EventHandler(this.tsmi_ECC2_Period_Click), "tsmi_ECC2_Period_Month");
			this.contextMenuEcc2 = new ContextMenuStrip(this.components);
			this.contextMenuEcc2.Items.AddRange(new ToolStripItem[] { this.tsmi_ECC2_Period_Day, this.tsmi_ECC2_Period_Week, this.tsmi_ECC2_Period_Month });
			this.pictureBoxEcc2 = NewPictureBox(new PaintEventHandler(this.pictureBoxEcc2_Paint));
			// The width follows the zoom (trackBarEcc2), the panel scrolls
			this.pictureBoxEcc2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			this.pictureBoxEcc2.ContextMenuStrip = this.contextMenuEcc2;
			this.pictureBoxEcc2.MouseMove += new MouseEventHandler(this.pictureBoxEcc2_MouseMove);
			this.pictureBoxEcc2.MouseEnter += new EventHandler(this.pictureBoxEcc2_MouseEnter);
			this.pictureBoxEcc2.MouseLeave += new EventHandler(this.pictureBoxEcc2_MouseLeave);
			this.panelEcc2 = NewGraphPanel(this.pictureBoxEcc2);
			this.panelEcc2.AutoScroll = true;
			this.panelEcc2.Scroll += new ScrollEventHandler(this.panelEcc2_Scroll);
			this.l_ECC2MouseInfo = new Label();
			this.cbEcc2Eccs.Width = this.cbEcc2Ems.Width = 150;
			this.cbEcc2Period.Width = 80;
			this.tabPageEcc2 = NewTabPage("ECC 2", this.panelEcc2, this.l_ECC2MouseInfo, NewNavigation("ECC:", this.cbEcc2Eccs, "EM:", this.cbEcc2Ems, "Period:", this.cbEcc2Period,
				"Date:", this.dtpEcc2Date, null, this.bEcc2_first, null, this.bEcc2_prev, null, this.bEcc2_next, null, this.bEcc2_last, "Zoom:", this.trackBarEcc2));

			// Info: one navigation panel per data type, the group boxes below
			this.cbNetiEccs = NewCombo(new EventHandler(this.cbNetiEccs_SelectedIndexChanged));
			this.cbNetiEms = NewCombo(new EventHandler(this.cbNetiEms_SelectedIndexChanged));
			this.panel_Neti_Navigation = NewNavigation("ECC:", this.cbNetiEccs, "EM:", this.cbNetiEms);
			this.cbEcc1iEccs = NewCombo(new EventHandler(this.cbEcc1iEccs_SelectedIndexChanged));
			this.cbEcc1iEms = NewCombo(new EventHandler(this.cbEcc1iEms_SelectedIndexChanged));
			this.panel_Ecc1i_Navigation = NewNavigation("ECC:", this.cbEcc1iEccs, "EM:", this.cbEcc1iEms);
			this.cbEcc2iEccs = NewCombo(new EventHandler(this.cbEcc2iEccs_SelectedIndexChanged));
			this.cbEcc2iEms = NewCombo(new EventHandler(this.cbEcc2iEms_SelectedIndexChanged));
			this.cbEcc2iPeriod = NewCombo(new EventHandler(this.cbEcc2iPeriod_SelectedIndexChanged));
			this.cbEcc2iPeriod.Items.AddRange(new object[] { "Day", "Week", "Month" });
			this.dtpEcc2iDate = NewDatePicker(new EventHandler(this.dtpEcc2iDate_ValueChanged));
			// The info twins page the mirrored date like the graph buttons
			this.bEcc2i_first = NewNavButton("|<", Resources.nav_first, new EventHandler(this.bEcc2_first_Click));
			this.bEcc2i_prev = NewNavButton("<", Resources.nav_prevs, new EventHandler(this.bEcc2_prev_Click));
			this.bEcc2i_next = NewNavButton(">", Resources.nav_next, new EventHandler(this.bEcc2_next_Click));
			this.bEcc2i_last = NewNavButton(">|", Resources.nav_last, new EventHandler(this.bEcc2_last_Click));
			this.panel_Ecc2i_Navigation = NewNavigation("ECC:", this.cbEcc2iEccs, "EM:", this.cbEcc2iEms, "Period:", this.cbEcc2iPeriod, "Date:", this.dtpEcc2iDate,
				null, this.bEcc2i_first, null, this.bEcc2i_prev, null, this.bEcc2i_next, null, this.bEcc2i_last);
			this.lEcc2Info_PeriodTime = new Label();
			this.lEcc2Info_PeriodTime.Dock = DockStyle.Top;
			this.lEcc2Info_PeriodTime.Height = 24;
			this.lEcc2Info_PeriodTime.TextAlign = ContentAlignment.MiddleLeft;

			this.groupBox1 = NewGroup("Thermal disinfection", ref this.label10, Texte.Col_TdLast, ref this.l_Info_TD_Last, ref this.label15, Texte.Col_TdSuccess, ref this.l_Info_TD_Status);
			NewInfoRow(this.groupBox1, ref this.label18, "TD duration", ref this.l_Info_TD_Time);
			NewInfoRow(this.groupBox1, ref this.label21, "Number of TDs", ref this.l_Info_TD_Number);
			this.groupBox2 = NewGroup("Dynamic hygiene flush", ref this.label33, Texte.Col_HydLast, ref this.l_Info_DynHyg_Last, ref this.label24, "Number", ref this.l_Info_DynHyg_Number);
			this.groupBox6 = NewGroup(Texte.HygFlushFix, ref this.label51, Texte.Col_HyfLast, ref this.l_Info_FixHyg_Last, ref this.label36, "Number", ref this.l_Info_FixHyg_Number);
			this.gb_Ecc1Info_Hyg = new GroupBox();
			this.gb_Ecc1Info_Hyg.Text = Texte.HygFlush;
			NewInfoRow(this.gb_Ecc1Info_Hyg, ref this.label47, Texte.Col_HygLast, ref this.l_Info_Hyg_Last);
			this.groupBox3 = NewGroup("Actuator 1", ref this.label45, Texte.Col_A1Runtime, ref this.l_Info_Actuator1_Runtime, ref this.label25, Texte.Col_A1Counter, ref this.l_Info_Actuator1_Counter);
			this.groupBox5 = NewGroup("Actuator 2", ref this.label63, Texte.Col_A2Runtime, ref this.l_Info_Actuator2_Runtime, ref this.label37, Texte.Col_A2Counter, ref this.l_Info_Actuator2_Counter);
			this.gb_Ecc1Info_Action = NewGroup("Action counters", ref this.label55, Texte.Col_Action1Counter, ref this.l_Info_Action_Counter1, ref this.label48, Texte.Col_Action2Counter, ref this.l_Info_Action_Counter2);
			this.groupBox4 = new GroupBox();
			this.groupBox4.Text = "Operating time";
			NewInfoRow(this.groupBox4, ref this.label57, Texte.Col_OpTime, ref this.l_Info_Operating_Hours);
			this.flowLayoutInfo = new FlowLayoutPanel();
			this.flowLayoutInfo.Dock = DockStyle.Fill;
			this.flowLayoutInfo.FlowDirection = FlowDirection.TopDown;
			this.flowLayoutInfo.AutoScroll = true;
			this.flowLayoutInfo.Controls.AddRange(new Control[] { this.groupBox1, this.groupBox2, this.groupBox6, this.gb_Ecc1Info_Hyg, this.groupBox3, this.groupBox5, this.gb_Ecc1Info_Action, this.groupBox4 });
			this.tabPageInfo = new TabPage("Info");
			this.tabPageInfo.Controls.AddRange(new Control[] { this.flowLayoutInfo, this.lEcc2Info_PeriodTime, this.panel_Ecc2i_Navigation, this.panel_Ecc1i_Navigation, this.panel_Neti_Navigation });

			// Data: the shown table above, the last report below
			this.dataGridViewData = NewGrid();
			this.dataGridViewReport = NewGrid();
			this.splitContainerData = new SplitContainer();
			this.splitContainerData.Dock = DockStyle.Fill;
			this.splitContainerData.Orientation = Orientation.Horizontal;
			this.splitContainerData.Panel1.Controls.Add(this.dataGridViewData);
			this.splitContainerData.Panel2.Controls.Add(this.dataGridViewReport);
			this.tabPageData = new TabPage("Data");
			this.tabPageData.Controls.Add(this.splitContainerData);

			// Without a file only the Data tab shows; LoadNET, LoadEcc1 and LoadEcc2 put up the pages of their type
			this.tabControlStatistic = new TabControl();
			this.tabControlStatistic.Dock = DockStyle.Fill;
			this.tabControlStatistic.TabPages.Add(this.tabPageData);

			// Printing
			this.printInfoDoc = new PrintDocument();
			this.printInfoDoc.PrintPage += new PrintPageEventHandler(this.printInfoDoc_PrintPage);
			this.printEcc1ReportDoc = new PrintDocument();
			this.printEcc1ReportDoc.PrintPage += new PrintPageEventHandler(this.Ecc1Report_PrintPage);
			this.printEcc2ReportDoc = new PrintDocument();
			this.printEcc2ReportDoc.PrintPage += new PrintPageEventHandler(this.Ecc2Report_PrintPage);
			this.printNetReportDoc = new PrintDocument();
			this.printNetReportDoc.PrintPage += new PrintPageEventHandler(this.NetReport_PrintPage);
			this.setupDlg = new PageSetupDialog();
			this.setupDlg.Document = this.printInfoDoc;

			// Statistic
			this.ClientSize = new Size(1000, 700);
			this.Icon = Resources.A3000_Statistic;
			this.MainMenuStrip = this.menuStrip;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Controls.Add(this.tabControlStatistic);
			this.Controls.Add(this.toolStrip);
			this.Controls.Add(this.menuStrip);
			this.Load += new EventHandler(this.Statistic_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// The three period items share tsmi_ECC2_Period_Click and carry distinct Names.
		/// </summary>
		private ToolStripMenuItem tsmi_ECC2_Period_Day, tsmi_ECC2_Period_Week, tsmi_ECC2_Period_Month;

		private static ComboBox NewCombo(EventHandler selectedIndexChanged)
		{
			ComboBox combo = new ComboBox();
			// DropDownList lets the user pick only listed items, so SelectedIndex always names an
			// item or is -1.
			combo.DropDownStyle = ComboBoxStyle.DropDownList;
			combo.Width = 180;
			combo.SelectedIndexChanged += selectedIndexChanged;
			return combo;
		}

		private static DateTimePicker NewDatePicker(EventHandler valueChanged)
		{
			DateTimePicker picker = new DateTimePicker();
			picker.Format = DateTimePickerFormat.Short;
			picker.Width = 110;
			picker.ValueChanged += valueChanged;
			return picker;
		}

		private static Button NewNavButton(string text, Image image, EventHandler click)
		{
			Button button = new Button();
			button.Text = text;
			button.Image = image;
			button.Size = new Size(32, 24);
			button.Click += click;
			return button;
		}

		private static PictureBox NewPictureBox(PaintEventHandler paint)
		{
			PictureBox box = new PictureBox();
			box.BackColor = Color.White;
			box.Location = new Point(0, 0);
			box.Size = new Size(900, 500);
			// NewPictureBox anchors on all four sides; the ECC2 box later drops Right so its width
			// can follow the zoom.
			box.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			box.Paint += paint;
			return box;
		}

		private static Panel NewGraphPanel(PictureBox box)
		{
			Panel panel = new Panel();
			panel.Dock = DockStyle.Fill;
			panel.Size = new Size(900, 518);
			panel.Controls.Add(box);
			return panel;
		}

		// A row of controls, each after its caption (null = none)
		private static Panel NewNavigation(params object[] captionsAndControls)
		{
			FlowLayoutPanel panel = new FlowLayoutPanel();
			panel.Dock = DockStyle.Top;
			panel.Height = 34;
			panel.WrapContents = false;
			// The arguments come in caption/control pairs, so an odd count would make the i + 1
			// index run past the end.
			for (int i = 0; i < captionsAndControls.Length; i += 2)
			{
				if (captionsAndControls[i] != null)
				{
					Label caption = new Label();
					caption.Text = (string)captionsAndControls[i];
					caption.AutoSize = true;
					caption.Margin = new Padding(6, 8, 0, 0);
					panel.Controls.Add(caption);
				}
				// The control is added even when its caption is null, as for the navigation
				// buttons.
				panel.Controls.Add((Control)captionsAndControls[i + 1]);
			}
			return panel;
		}

		private static TabPage NewTabPage(string text, Panel graph, Label mouseInfo, Panel navigation)
		{
			TabPage page = new TabPage(text);
			page.Controls.Add(graph);
			// The NET page passes null here and gets no mouse info label.
			if (mouseInfo != null)
			{
				mouseInfo.Dock = DockStyle.Bottom;
				mouseInfo.Height = 20;
				mouseInfo.Visible = false;
				page.Controls.Add(mouseInfo);
			}
			// The control added last is docked first, so the navigation row claims the top edge
			// before the Fill panel takes the rest.
			page.Controls.Add(navigation);
			return page;
		}

		private static GroupBox NewGroup(string text, ref Label caption1, string text1, ref Label value1, ref Label caption2, string text2, ref Label value2)
		{
			GroupBox group = new GroupBox();
			group.Text = text;
			NewInfoRow(group, ref caption1, text1, ref value1);
			NewInfoRow(group, ref caption2, text2, ref value2);
			return group;
		}

		private static void NewInfoRow(GroupBox group, ref Label caption, string text, ref Label value)
		{
			// Each row adds two labels, so Count / 2 is the row index: the first row gets y = 20,
			// the second 42, the third 64.
			int y = 20 + group.Controls.Count / 2 * 22;
			caption = new Label();
			caption.Text = text;
			caption.SetBounds(10, y, 220, 20);
			value = new Label();
			value.Text = "...";
			value.SetBounds(235, y, 320, 20);
			group.Controls.Add(caption);
			group.Controls.Add(value);
			// The group grows with every row; after two rows it is 42 + 28 = 70 high.
			group.Size = new Size(570, y + 28);
		}

		private DataGridView NewGrid()
		{
			DataGridView grid = new DataGridView();
			grid.Dock = DockStyle.Fill;
			grid.ReadOnly = true;
			grid.AllowUserToAddRows = false;
			grid.AllowUserToDeleteRows = false;
			// DataMember is set later to choose which table of the set the grid shows.
			grid.DataSource = this.dataSetStatistic;
			return grid;
		}
	}
}
