namespace A3000.Statistic
{
    using System;
    using System.Data;
    using System.Drawing;
    using System.Drawing.Printing;
    using System.Resources;
    using System.Windows.Forms;

    public partial class Statistic : System.Windows.Forms.Form
    {
        private void SetPrintMeasures(Graphics ReportPageGraphics)
        {
            ActPrintInfo.col_numFFFF = (int)ReportPageGraphics.MeasureString("65.535", ActPrintInfo.FontTableText).Width;
            ActPrintInfo.col_char06 = (int)ReportPageGraphics.MeasureString("xxxxxx", ActPrintInfo.FontTableText).Width;
            ActPrintInfo.col_char20 = (int)ReportPageGraphics.MeasureString("xxxxxxxxxxxxxxxxxxxx", ActPrintInfo.FontTableText).Width;
            ActPrintInfo.col_DateTime = (int)ReportPageGraphics.MeasureString(DateTime.Now.ToString() + " AM", ActPrintInfo.FontTableText).Width;
            ActPrintInfo.col_step = (int)ReportPageGraphics.MeasureString("x", ActPrintInfo.FontTableText).Width;
            ActPrintInfo.col_spaceMes = (int)ReportPageGraphics.MeasureString(" ", ActPrintInfo.FontTableText).Width;
            ActPrintInfo.col_spaceTxt = " ";
            ActPrintInfo.col_Date = (int)(Math.Max(ReportPageGraphics.MeasureString(Properties.Texte.Col_DateTime, ActPrintInfo.FontTableText).Width, ActPrintInfo.col_DateTime) + ActPrintInfo.col_spaceMes);
            ActPrintInfo.col_EmSerial = (int)(Math.Max(ReportPageGraphics.MeasureString(Properties.Texte.Col_EmSerial, ActPrintInfo.FontTableText).Width, ActPrintInfo.col_char06) + ActPrintInfo.col_spaceMes);
            ActPrintInfo.col_EmName = (int)(Math.Max(ReportPageGraphics.MeasureString(Properties.Texte.Col_EmName, ActPrintInfo.FontTableText).Width, ActPrintInfo.col_char20) + ActPrintInfo.col_spaceMes);
            ActPrintInfo.col_TdLast_h = (int)(Math.Max(ReportPageGraphics.MeasureString(Properties.Texte.Col_TdLast_h, ActPrintInfo.FontTableText).Width, ActPrintInfo.col_numFFFF) + ActPrintInfo.col_spaceMes);
            ActPrintInfo.col_TdSuccess = (int)(Math.Max(ReportPageGraphics.MeasureString(Properties.Texte.TD_OK, ActPrintInfo.FontTableText).Width, ReportPageGraphics.MeasureString(Properties.Texte.TD_Failed, ActPrintInfo.FontTableText).Width) + ActPrintInfo.col_spaceMes);
            ActPrintInfo.col_FixHyg = (int)(Math.Max(ReportPageGraphics.MeasureString(Properties.Texte.Col_HyfLast, ActPrintInfo.FontTableText).Width, ActPrintInfo.col_numFFFF) + ActPrintInfo.col_spaceMes);
            ActPrintInfo.col_DynHyg = (int)(Math.Max(ReportPageGraphics.MeasureString(Properties.Texte.Col_HydLast, ActPrintInfo.FontTableText).Width, ActPrintInfo.col_numFFFF) + ActPrintInfo.col_spaceMes);
            ActPrintInfo.col_Hyg_h = (int)(Math.Max(ReportPageGraphics.MeasureString(Properties.Texte.Col_HygLast_h, ActPrintInfo.FontTableText).Width, ActPrintInfo.col_numFFFF) + ActPrintInfo.col_spaceMes);
            ActPrintInfo.col_FixHyg_h = (int)(Math.Max(ReportPageGraphics.MeasureString(Properties.Texte.Col_HyfLast_h, ActPrintInfo.FontTableText).Width, ActPrintInfo.col_numFFFF) + ActPrintInfo.col_spaceMes);
            ActPrintInfo.col_DynHyg_h = (int)(Math.Max(ReportPageGraphics.MeasureString(Properties.Texte.Col_HydLast_h, ActPrintInfo.FontTableText).Width, ActPrintInfo.col_numFFFF) + ActPrintInfo.col_spaceMes);
            ActPrintInfo.col_Counter = (int)(Math.Max(ReportPageGraphics.MeasureString(Properties.Texte.Col_A1Counter, ActPrintInfo.FontTableText).Width, ActPrintInfo.col_numFFFF) + ActPrintInfo.col_spaceMes);
            ActPrintInfo.col_Runtime = (int)(Math.Max(ReportPageGraphics.MeasureString(Properties.Texte.Col_A1Runtime, ActPrintInfo.FontTableText).Width, ActPrintInfo.col_numFFFF) + ActPrintInfo.col_spaceMes);
            ActPrintInfo.col_Action = (int)(Math.Max(ReportPageGraphics.MeasureString(Properties.Texte.Col_Action1Counter, ActPrintInfo.FontTableText).Width, ActPrintInfo.col_numFFFF) + ActPrintInfo.col_spaceMes);
            ActPrintInfo.col_OpTime = (int)(Math.Max(ReportPageGraphics.MeasureString(Properties.Texte.Col_OpTime, ActPrintInfo.FontTableText).Width, ActPrintInfo.col_numFFFF) + ActPrintInfo.col_spaceMes);
            ActPrintInfo.col_OpVoltage = (int)(Math.Max(ReportPageGraphics.MeasureString(Properties.Texte.Col_OpVoltage, ActPrintInfo.FontTableText).Width, ActPrintInfo.col_numFFFF) + ActPrintInfo.col_spaceMes);
            ActPrintInfo.SetMeasures = false;
        }

        private void SetTextMeasures()
        {
            // set default width for text * characters
            ActPrintInfo.col_numFFFF = "65.535".Length;
            ActPrintInfo.col_char06 = "xxxxxx".Length;
            ActPrintInfo.col_char20 = "xxxxxxxxxxxxxxxxxxxx".Length;
            ActPrintInfo.col_DateTime = DateTime.Now.ToString().Length + " AM".Length;
            ActPrintInfo.col_spaceTxt = " ";
            ActPrintInfo.col_Date = Math.Max(Properties.Texte.Col_DateTime.Length, ActPrintInfo.col_DateTime);
            ActPrintInfo.col_EmSerial = Math.Max(Properties.Texte.Col_EmSerial.Length, ActPrintInfo.col_char06);
            ActPrintInfo.col_EmName = Math.Max(Properties.Texte.Col_EmName.Length, ActPrintInfo.col_char20);
            ActPrintInfo.col_TdLast_h = Math.Max(Properties.Texte.Col_TdLast_h.Length, ActPrintInfo.col_numFFFF);
            ActPrintInfo.col_TdSuccess = Math.Max(Properties.Texte.TD_OK.Length, Properties.Texte.TD_Failed.Length);
            ActPrintInfo.col_FixHyg = Math.Max(Properties.Texte.Col_HyfLast.Length, ActPrintInfo.col_numFFFF);
            ActPrintInfo.col_DynHyg = Math.Max(Properties.Texte.Col_HydLast.Length, ActPrintInfo.col_numFFFF);
            ActPrintInfo.col_Hyg_h = Math.Max(Properties.Texte.Col_HygLast_h.Length, ActPrintInfo.col_numFFFF);
            ActPrintInfo.col_FixHyg_h = Math.Max(Properties.Texte.Col_HyfLast_h.Length, ActPrintInfo.col_numFFFF);
            ActPrintInfo.col_DynHyg_h = Math.Max(Properties.Texte.Col_HydLast_h.Length, ActPrintInfo.col_numFFFF);
            ActPrintInfo.col_Counter = Math.Max(Properties.Texte.Col_A1Counter.Length, ActPrintInfo.col_numFFFF);
            ActPrintInfo.col_Runtime = Math.Max(Properties.Texte.Col_A1Runtime.Length, ActPrintInfo.col_numFFFF);
            ActPrintInfo.col_Action = Math.Max(Properties.Texte.Col_Action1Counter.Length, ActPrintInfo.col_numFFFF);
            ActPrintInfo.col_OpTime = Math.Max(Properties.Texte.Col_OpTime.Length, ActPrintInfo.col_numFFFF);
            ActPrintInfo.col_OpVoltage = Math.Max(Properties.Texte.Col_OpVoltage.Length, ActPrintInfo.col_numFFFF);
            ActPrintInfo.SetMeasures = false;
        }

        private void tsmiPageSetup_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.setupDlg.ShowDialog() == DialogResult.OK)
                {
                    this.printInfoDoc.DefaultPageSettings = setupDlg.PageSettings;
                    this.printInfoDoc.PrinterSettings = setupDlg.PrinterSettings;
                }
            }
            catch (Exception exc)
            {
                Console.WriteLine("PageSetup-Error > " + exc.Message);
            }
        }

        private void tsmiPrint_Click(object sender, EventArgs e)
        {
            this.BeginInvoke(new PrintInfosDelegate(this.PrintInfos));
        }
        private void PrintInfos()
        {
            try
            {
                this.printInfoDoc.DefaultPageSettings = this.setupDlg.PageSettings;

                if (this.tabControlStatistic.SelectedTab == this.tabPageInfo)
                {
                    this.printInfoDoc.DocumentName = "AQUA3000open_StatisticInfo";
                }
                else
                {
                    this.printInfoDoc.DocumentName = "AQUA3000open_StatisticGraphic";
                }

                PrintDialog printDialog = new PrintDialog();
                printDialog.UseEXDialog = true;
                printDialog.Document = this.printInfoDoc;

                if (printDialog.ShowDialog() == DialogResult.OK)
                {
                    this.printInfoDoc.Print();
                }
            }
            catch (Exception exc)
            {
                Console.WriteLine("PrintDocument-Error > " + exc.Message);
            }
        }

        private void printInfoDoc_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            if (this.tabControlStatistic.SelectedTab == this.tabPageEcc1)
            {

                paintEcc1(e.PageSettings.Margins.Left, e.PageSettings.Margins.Top, 0, e.MarginBounds.Width, e.MarginBounds.Width, e.MarginBounds.Height, e.Graphics);
            }
            else if (this.tabControlStatistic.SelectedTab == this.tabPageEcc2)
            {
                paintEcc2(this.cbEcc2Period.SelectedIndex, e.PageSettings.Margins.Left, e.PageSettings.Margins.Top, 0, e.MarginBounds.Width, e.MarginBounds.Width, e.MarginBounds.Height, e.Graphics);
            }
            else if (this.tabControlStatistic.SelectedTab == this.tabPageNet)
            {
                paintNet(e.PageSettings.Margins.Left, e.PageSettings.Margins.Top, 0, e.MarginBounds.Width, e.MarginBounds.Width, e.MarginBounds.Height, e.Graphics);
            }
            else if (this.tabControlStatistic.SelectedTab == this.tabPageInfo)
            {
                if (CurrentDataTyp == DataTyp.ECC1)
                {
                    printEcc1Info(e.PageSettings.Margins.Left, e.PageSettings.Margins.Top, e.MarginBounds.Width, e.MarginBounds.Height, e.Graphics);
                }
                else if (CurrentDataTyp == DataTyp.ECC2)
                {
                    printEcc2Info(e.PageSettings.Margins.Left, e.PageSettings.Margins.Top, e.MarginBounds.Width, e.MarginBounds.Height, e.Graphics);
                }
                else if (CurrentDataTyp == DataTyp.NET)
                {
                    printNetInfo(e.PageSettings.Margins.Left, e.PageSettings.Margins.Top, e.MarginBounds.Width, e.MarginBounds.Height, e.Graphics);
                }
                else
                {

                    printNetInfo(e.PageSettings.Margins.Left, e.PageSettings.Margins.Top, e.MarginBounds.Width, e.MarginBounds.Height, e.Graphics);
                }
            }

        }

        	public void printEcc1Info(int psLeft, int psTop, int psWidth, int psHeight, Graphics InfoPage)
		{
			DataTable tmpTable = dataSetStatistic.Tables["AllEcc1Ems"];

			string tmpECCAddress = tmpTable.Rows[cbEcc1iEms.SelectedIndex]["ECCAddress"].ToString();
			string tmpECCName = tmpTable.Rows[cbEcc1iEms.SelectedIndex]["ECCName"].ToString();
			string tmpEMSerial = tmpTable.Rows[cbEcc1iEms.SelectedIndex]["EMSerial"].ToString();
			string tmpEMName = tmpTable.Rows[cbEcc1iEms.SelectedIndex]["EMName"].ToString();

			StringFormat LeftString = new StringFormat();
			LeftString.Alignment = StringAlignment.Near;

			Rectangle printArea = new Rectangle(psLeft, psTop, psWidth, psHeight);

			// Print Header
			InfoPage.DrawString(Properties.Texte.Header_Info + " - " + Statistic.CurrentSoftware + " - Version " + Statistic.CurrentVersion, ActPrintInfo.FontHeader, ActPrintInfo.BrushBlack, printArea, LeftString);
			printArea.Y += (2 * ActPrintInfo.FontRegulare.Height);

			InfoPage.DrawString("ECC: " + tmpECCName + (tmpECCAddress != "" ? " [ " + tmpECCAddress + " ]" : ""), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, printArea, LeftString);
			printArea.Y += (ActPrintInfo.FontRegulare.Height);

			InfoPage.DrawString("EM: " + tmpEMName + " [ " + tmpEMSerial + " ]", ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, printArea, LeftString);
			printArea.Y += (2 * ActPrintInfo.FontRegulare.Height);

			InfoPage.DrawString(Properties.Texte.Report_Period + ": " + Properties.Texte.Info_Period_Total + " (" + lEcc2Info_PeriodTime.Text + ")", ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, printArea, LeftString);
			printArea.Y += (2 * ActPrintInfo.FontRegulare.Height);


			InfoPage.DrawString(groupBox1.Text, ActPrintInfo.FontUnderline, ActPrintInfo.BrushBlack, printArea, LeftString);
			printArea.Y += (ActPrintInfo.FontRegulare.Height);

			InfoPage.DrawString(label10.Text + ": " + l_Info_TD_Last.Text, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, printArea, LeftString);
			printArea.Y += (ActPrintInfo.FontRegulare.Height);

			InfoPage.DrawString(label15.Text + ": " + l_Info_TD_Status.Text, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, printArea, LeftString);
			printArea.Y += (2 * ActPrintInfo.FontRegulare.Height);


			InfoPage.DrawString(gb_Ecc1Info_Hyg.Text, ActPrintInfo.FontUnderline, ActPrintInfo.BrushBlack, printArea, LeftString);
			printArea.Y += (ActPrintInfo.FontRegulare.Height);

			InfoPage.DrawString(label47.Text + ": " + l_Info_Hyg_Last.Text, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, printArea, LeftString);
			printArea.Y += (2 * ActPrintInfo.FontRegulare.Height);


			InfoPage.DrawString(groupBox3.Text, ActPrintInfo.FontUnderline, ActPrintInfo.BrushBlack, printArea, LeftString);
			printArea.Y += (ActPrintInfo.FontRegulare.Height);
			InfoPage.DrawString(label45.Text + ": " + l_Info_Actuator1_Runtime.Text, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, printArea, LeftString);
			printArea.Y += (ActPrintInfo.FontRegulare.Height);


			InfoPage.DrawString(label25.Text + ": " + l_Info_Actuator1_Counter.Text, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, printArea, LeftString);
			printArea.Y += (2 * ActPrintInfo.FontRegulare.Height);


			InfoPage.DrawString(groupBox5.Text, ActPrintInfo.FontUnderline, ActPrintInfo.BrushBlack, printArea, LeftString);
			printArea.Y += (ActPrintInfo.FontRegulare.Height);
			InfoPage.DrawString(label63.Text + ": " + l_Info_Actuator2_Runtime.Text, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, printArea, LeftString);
			printArea.Y += (ActPrintInfo.FontRegulare.Height);

			InfoPage.DrawString(label37.Text + ": " + l_Info_Actuator2_Counter.Text, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, printArea, LeftString);
			printArea.Y += (2 * ActPrintInfo.FontRegulare.Height);


			InfoPage.DrawString(gb_Ecc1Info_Action.Text, ActPrintInfo.FontUnderline, ActPrintInfo.BrushBlack, printArea, LeftString);
			printArea.Y += (ActPrintInfo.FontRegulare.Height);

			InfoPage.DrawString(label55.Text + ": " + l_Info_Action_Counter1.Text, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, printArea, LeftString);
			printArea.Y += (ActPrintInfo.FontRegulare.Height);

			InfoPage.DrawString(label48.Text + ": " + l_Info_Action_Counter2.Text, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, printArea, LeftString);
			printArea.Y += (2 * ActPrintInfo.FontRegulare.Height);


			InfoPage.DrawString(groupBox4.Text, ActPrintInfo.FontUnderline, ActPrintInfo.BrushBlack, printArea, LeftString);
			printArea.Y += (ActPrintInfo.FontRegulare.Height);
			InfoPage.DrawString(label57.Text + ": " + l_Info_Operating_Hours.Text, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, printArea, LeftString);
		}

        public void printEcc2Info(int psLeft, int psTop, int psWidth, int psHeight, Graphics InfoPage)
        {
            DataTable tmpTable = dataSetStatistic.Tables["AllEcc2Ems"];
            String tmpEMSerial = tmpTable.Rows[cbEcc2iEms.SelectedIndex]["EM_SERIAL"].ToString();
            String tmpEMName = tmpTable.Rows[cbEcc2iEms.SelectedIndex]["EM_NAME"].ToString();

            StringFormat LeftString = new StringFormat();
            LeftString.Alignment = StringAlignment.Near;

            Rectangle printArea = new Rectangle(psLeft, psTop, psWidth, psHeight);

            // Print Header
            InfoPage.DrawString(Properties.Texte.Header_Info + " - " + Statistic.CurrentSoftware + " - Version " + Statistic.CurrentVersion, ActPrintInfo.FontHeader, ActPrintInfo.BrushBlack, printArea, LeftString);
            printArea.Y += (2 * ActPrintInfo.FontRegulare.Height);

            InfoPage.DrawString("ECC: " + this.cbEcc2iEccs.Text, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, printArea, LeftString);
            printArea.Y += (ActPrintInfo.FontRegulare.Height);

            InfoPage.DrawString("EM: " + tmpEMName + " [ " + tmpEMSerial + " ]", ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, printArea, LeftString);
            printArea.Y += (2 * ActPrintInfo.FontRegulare.Height);

            InfoPage.DrawString(Properties.Texte.Report_Period + ": " + cbEcc2iPeriod.Text + " (" + lEcc2Info_PeriodTime.Text + ")", ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, printArea, LeftString);
            printArea.Y += (2 * ActPrintInfo.FontRegulare.Height);

            InfoPage.DrawString(groupBox1.Text, ActPrintInfo.FontUnderline, ActPrintInfo.BrushBlack, printArea, LeftString);
            printArea.Y += (ActPrintInfo.FontRegulare.Height);
            InfoPage.DrawString(label10.Text + ": " + l_Info_TD_Last.Text, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, printArea, LeftString);
            printArea.Y += (ActPrintInfo.FontRegulare.Height);
            InfoPage.DrawString(label15.Text + ": " + l_Info_TD_Status.Text, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, printArea, LeftString);
            printArea.Y += (ActPrintInfo.FontRegulare.Height);
            InfoPage.DrawString(label18.Text + ": " + l_Info_TD_Time.Text, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, printArea, LeftString);
            printArea.Y += (ActPrintInfo.FontRegulare.Height);
            InfoPage.DrawString(label21.Text + ": " + l_Info_TD_Number.Text, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, printArea, LeftString);
            printArea.Y += (2 * ActPrintInfo.FontRegulare.Height);

            InfoPage.DrawString(groupBox2.Text, ActPrintInfo.FontUnderline, ActPrintInfo.BrushBlack, printArea, LeftString);
            printArea.Y += (ActPrintInfo.FontRegulare.Height);
            InfoPage.DrawString(label33.Text + ": " + l_Info_DynHyg_Last.Text, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, printArea, LeftString);
            printArea.Y += (ActPrintInfo.FontRegulare.Height);
            InfoPage.DrawString(label24.Text + ": "+ l_Info_DynHyg_Number.Text, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, printArea, LeftString);
            printArea.Y += (2 * ActPrintInfo.FontRegulare.Height);

            InfoPage.DrawString(groupBox6.Text, ActPrintInfo.FontUnderline, ActPrintInfo.BrushBlack, printArea, LeftString);
            printArea.Y += (ActPrintInfo.FontRegulare.Height);
            InfoPage.DrawString(label51.Text + ": " + l_Info_FixHyg_Last.Text, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, printArea, LeftString);
            printArea.Y += (ActPrintInfo.FontRegulare.Height);
            InfoPage.DrawString(label36.Text + ": " + l_Info_FixHyg_Number.Text, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, printArea, LeftString);
            printArea.Y += (2 * ActPrintInfo.FontRegulare.Height);

            InfoPage.DrawString(groupBox3.Text, ActPrintInfo.FontUnderline, ActPrintInfo.BrushBlack, printArea, LeftString);
            printArea.Y += (ActPrintInfo.FontRegulare.Height);
            InfoPage.DrawString(label45.Text + ": " + l_Info_Actuator1_Runtime.Text, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, printArea, LeftString);
            printArea.Y += (ActPrintInfo.FontRegulare.Height);
            InfoPage.DrawString(label25.Text + ": " + l_Info_Actuator1_Counter.Text, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, printArea, LeftString);
            printArea.Y += (2 * ActPrintInfo.FontRegulare.Height);

            InfoPage.DrawString(groupBox5.Text, ActPrintInfo.FontUnderline, ActPrintInfo.BrushBlack, printArea, LeftString);
            printArea.Y += (ActPrintInfo.FontRegulare.Height);
            InfoPage.DrawString(label63.Text + ": " + l_Info_Actuator2_Runtime.Text, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, printArea, LeftString);
            printArea.Y += (ActPrintInfo.FontRegulare.Height);
            InfoPage.DrawString(label37.Text + ": " + l_Info_Actuator2_Counter.Text, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, printArea, LeftString);
            printArea.Y += (2 * ActPrintInfo.FontRegulare.Height);

            InfoPage.DrawString(gb_Ecc1Info_Action.Text, ActPrintInfo.FontUnderline, ActPrintInfo.BrushBlack, printArea, LeftString);
            printArea.Y += (ActPrintInfo.FontRegulare.Height);
            InfoPage.DrawString(label55.Text + ": " + l_Info_Action_Counter1.Text, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, printArea, LeftString);
            printArea.Y += (ActPrintInfo.FontRegulare.Height);
            InfoPage.DrawString(label48.Text + ": " + l_Info_Action_Counter2.Text, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, printArea, LeftString);
            printArea.Y += (2 * ActPrintInfo.FontRegulare.Height);

            InfoPage.DrawString(groupBox4.Text, ActPrintInfo.FontUnderline, ActPrintInfo.BrushBlack, printArea, LeftString);
            printArea.Y += (ActPrintInfo.FontRegulare.Height);
            InfoPage.DrawString(label57.Text + ": " + l_Info_Operating_Hours.Text, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, printArea, LeftString);

        }
    }
}
