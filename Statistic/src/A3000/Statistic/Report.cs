/*
 * A fixed-size dialog of radio groups. On OK, the checked index of each group is stored in the
 * public fields: content, period and output are offset by one, while modules stay 0-based. The
 * index and the chosen button's text are also copied into ActReportInfo. Which groups are enabled
 * depends on Statistic.CurrentDataTyp, which is read once when the form is built.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using A3000.Statistic.Properties;

namespace A3000.Statistic
{
	/// <summary>
	/// Options of a report: content, modules, period (ECC2 only), output and the event option.
	/// On OK the choice also goes into Statistic.ActReportInfo for the report headers.
	/// </summary>
	public class Report : Form
	{
		public int ReportContent = 1;		// 1 TD, 2 fixed hygiene, 3 dynamic hygiene, 4 status, 5 status plus
		public int ReportOutput = 1;		// 1 CSV, 2 text, 3 printer
		public int ReportModules = 0;		// 0 current module, 1 all modules
		public int ReportPeriod = 1;		// 1 all data, 2 selected period (ECC2)
		public bool ReportIfEvent = false;

		private RadioButton[] rbContent, rbModules, rbPeriod, rbOutput;
		private CheckBox cbIfEvent;
		private Button bOK, bCancel;

		public Report()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// Status plus has no layout of its own in the writers, so it is not offered
			GroupBox gbContent = NewGroup(Texte.Report_Content, 10, out this.rbContent, "Thermal disinfections", "Fixed hygiene flushes", "Dynamic hygiene flushes", "Status", "Status plus");
			this.rbContent[4].Enabled = false;
			GroupBox gbModules = NewGroup(Texte.Report_Modules, 160, out this.rbModules, "Selected module", "All modules");
			GroupBox gbPeriod = NewGroup(Texte.Report_Period, 240, out this.rbPeriod, "All data", "Selected period");
			gbPeriod.Enabled = Statistic.CurrentDataTyp == Statistic.DataTyp.ECC2;
			GroupBox gbOutput = NewGroup("Output", 320, out this.rbOutput, "CSV file", "Text file", "Printer");
			GroupBox gbOption = new GroupBox();
			gbOption.Text = Texte.Report_Option;
			gbOption.SetBounds(10, 425, 300, 50);
			this.cbIfEvent = new CheckBox();
			this.cbIfEvent.Text = Texte.Report_OptionEvent;
			this.cbIfEvent.SetBounds(10, 20, 280, 22);
			gbOption.Controls.Add(this.cbIfEvent);
			// ECC1 reports have no event option
			gbOption.Enabled = Statistic.CurrentDataTyp != Statistic.DataTyp.ECC1;

			this.bOK = new Button();
			this.bOK.Text = "OK";
			this.bOK.SetBounds(130, 485, 85, 26);
			this.bOK.Click += new EventHandler(this.bOK_Click);
			this.bCancel = new Button();
			this.bCancel.Text = "Cancel";
			this.bCancel.DialogResult = DialogResult.Cancel;
			this.bCancel.SetBounds(225, 485, 85, 26);

			this.Text = Texte.Header_Report;
			this.ClientSize = new Size(320, 520);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = this.MinimizeBox = this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.AcceptButton = this.bOK;
			this.CancelButton = this.bCancel;
			this.Controls.AddRange(new Control[] { gbContent, gbModules, gbPeriod, gbOutput, gbOption, this.bOK, this.bCancel });
			this.ResumeLayout(false);
		}

		private static GroupBox NewGroup(string text, int top, out RadioButton[] buttons, params string[] texts)
		{
			GroupBox group = new GroupBox();
			group.Text = text;
			// The height grows by 24 per option plus 26 for the caption. For example, three output
			// options give 98, so the output group at 320 ends at 418, before the option group at
			// 425.
			group.SetBounds(10, top, 300, 26 + texts.Length * 24);
			buttons = new RadioButton[texts.Length];
			for (int i = 0; i < texts.Length; i++)
			{
				buttons[i] = new RadioButton();
				buttons[i].Text = texts[i];
				buttons[i].SetBounds(10, 20 + i * 24, 280, 22);
				group.Controls.Add(buttons[i]);
			}
			// Pre-checking the first button means Checked finds an index, so the array lookups in
			// bOK_Click stay in range.
			buttons[0].Checked = true;
			return group;
		}

		private static int Checked(RadioButton[] buttons)
		{
			return Array.FindIndex(buttons, b => b.Checked);
		}

		private void bOK_Click(object sender, EventArgs e)
		{
			this.ReportContent = Checked(this.rbContent) + 1;
			this.ReportModules = Checked(this.rbModules);
			this.ReportPeriod = Checked(this.rbPeriod) + 1;
			this.ReportOutput = Checked(this.rbOutput) + 1;
			// The Enabled test drops a tick left in the checkbox while its group is disabled for
			// ECC1 data, since a child of a disabled container reports Enabled as false.
			this.ReportIfEvent = this.cbIfEvent.Checked && this.cbIfEvent.Enabled;

			Statistic.ReportInfo info = Statistic.ActReportInfo;
			info.ContentIndex = this.ReportContent;
			info.Content = this.rbContent[this.ReportContent - 1].Text;
			info.ModulesIndex = this.ReportModules;
			info.Modules = this.rbModules[this.ReportModules].Text;
			info.PeriodIndex = this.ReportPeriod;
			info.Period = this.rbPeriod[this.ReportPeriod - 1].Text;
			info.OutputIndex = this.ReportOutput;
			info.Output = this.rbOutput[this.ReportOutput - 1].Text;
			info.OptionIfEvent = this.ReportIfEvent;
			info.Option = this.ReportIfEvent ? Texte.Report_OptionEvent : "-";
			this.DialogResult = DialogResult.OK;
		}
	}
}
