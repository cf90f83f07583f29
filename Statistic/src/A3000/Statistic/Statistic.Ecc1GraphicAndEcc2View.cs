/*
 * Draws a minute-by-minute temperature chart from the FoundEcc1EmRows table and shows the values
 * under the mouse. It also drives a chain of selections for ECC2 data, with each stage filling a
 * table in dataSetStatistic that the next stage reads. Choosing an ECC fills AllEcc2Ems and the EM
 * lists, and choosing an EM copies its rows into FoundEcc2EmRows. Changing the date or period
 * copies the matching rows into FoundEcc2EmPeriodRows, fills the info labels through setEcc2Info
 * and repaints the chart. Each control has an "i" twin, and the handlers copy the selection across
 * so both always show the same value.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Data;
using System.Windows.Forms;

namespace A3000.Statistic
{
	public partial class Statistic : System.Windows.Forms.Form
	{
        /// <summary>
        /// Paints a chart with 0 to 120 minutes across and 0 to 100 °C up onto BoxArgs, inside a
        /// box of BoxX by BoxY offset by the margins. Grid lines are drawn first, then the three
        /// curves, then the axes, tick labels and legend, so text and axes sit over the curves.
        /// </summary>
        public void paintEcc1(int MarginsX, int MarginsY, int xOffset, int xWidth, int BoxX, int BoxY, Graphics BoxArgs)
        {
            System.Drawing.Pen pen;
            float leftX;
            float leftY;
            float rightX ;
            float rightY;
            // These pixel insets place the plot area. Both axes use BoxX − 3·leftBorder or BoxY −
            // 3·bottomBorder as their length, leaving room for labels.
            float leftBorder = 30;
            float bottomBorder = 20;
            float markerSize = 5;
            float grids;
            float delta;
            float phase = 0;

            // There are 24 vertical divisions, each worth 5 minutes. For example, BoxX = 570 gives
            // delta = (570 − 90) / 24 = 20 px, so tick i sits at MarginsX + 30 + 20·i.
            grids = 24;
            delta = (BoxX - 3 * leftBorder) / grids;

            // This first pass draws the tick marks and light grey vertical grid lines before any
            // curve. The label strings built here are not drawn; the pass that draws them comes
            // after the curves.
            for (int i = 0; i < grids + 1; i++)
            {
                leftX = MarginsX + leftBorder + i * delta;
                rightX = MarginsX + leftBorder + i * delta;
                leftY = MarginsY + BoxY - bottomBorder - markerSize;
                rightY = MarginsY + BoxY - bottomBorder + markerSize;
                BoxArgs.DrawLine(new System.Drawing.Pen(System.Drawing.Brushes.Black), leftX, leftY, rightX, rightY);

                // Index 0 is the y axis itself, so it gets a tick but no grid line.
                if ((i != 0) && ((i % 1) == 0))
                {
                    string labelx = 0.ToString();
                    labelx = (i * 5).ToString("00");
                    System.Drawing.Font arialFont = new System.Drawing.Font("Verdana", 7);
                    System.Drawing.StringFormat strTextAlign = new System.Drawing.StringFormat();
                    strTextAlign.Alignment = System.Drawing.StringAlignment.Center;
                    strTextAlign.LineAlignment = System.Drawing.StringAlignment.Center;
                    // Each vertical grid line runs from the top of its tick up to MarginsY +
                    // bottomBorder + 16.
                    BoxArgs.DrawLine(new System.Drawing.Pen(System.Drawing.Brushes.Gainsboro), leftX, leftY, rightX, MarginsY + bottomBorder + 16);
                }
            }

            // The y range is split into 10 steps of 10 °C. With BoxY = 260, delta = (260 − 60) /
            // 10 = 20 px.
            delta = (BoxY - 3 * bottomBorder) / 10;
            for (int i = 0; i < 11; i++)
            {
                leftX = MarginsX + leftBorder - xOffset - markerSize;
                rightX = MarginsX + leftBorder - xOffset + markerSize;
                leftY = MarginsY + BoxY - (bottomBorder + i * delta);
                rightY = MarginsY + BoxY - (bottomBorder + i * delta);
                BoxArgs.DrawLine(new System.Drawing.Pen(System.Drawing.Brushes.Black), leftX, leftY, rightX, rightY);

                if ((i != 0) && ((i % 1) == 0))
                {
                    string labely = 0.ToString();
                    labely = (i * 10).ToString();
                    System.Drawing.Font arialFont = new System.Drawing.Font("Verdana", 7);
                    System.Drawing.StringFormat strTextAlignY = new System.Drawing.StringFormat();
                    strTextAlignY.Alignment = System.Drawing.StringAlignment.Far;
                    strTextAlignY.LineAlignment = System.Drawing.StringAlignment.Center;
                    // Each horizontal grid line starts at the right end of its tick and runs to
                    // MarginsX + BoxX − leftBorder.
                    BoxArgs.DrawLine(new System.Drawing.Pen(System.Drawing.Brushes.Gainsboro), rightX, rightY, MarginsX + BoxX - leftBorder, leftY);
                }
            }


            // Curves are drawn only when the table exists and has at least two rows, so each curve
            // gets two or more points.
            if (dataSetStatistic.Tables.Contains("FoundEcc1EmRows") && (dataSetStatistic.Tables["FoundEcc1EmRows"].Rows.Count > 1))
            {
                System.Drawing.PointF[] curvePoints = new System.Drawing.PointF[dataSetStatistic.Tables["FoundEcc1EmRows"].Rows.Count];
                System.Drawing.PointF[] curvePoints2 = new System.Drawing.PointF[dataSetStatistic.Tables["FoundEcc1EmRows"].Rows.Count];
                System.Drawing.PointF[] curvePointsTD = new System.Drawing.PointF[dataSetStatistic.Tables["FoundEcc1EmRows"].Rows.Count];

                // These are the pixel sizes of one minute and one degree. With BoxX = 570 and BoxY
                // = 260, xDelta = 480 / 120 = 4 and yDelta = 200 / 100 = 2. A reading of 45 °C at
                // minute 10 therefore plots at x = MarginsX + 70 and y = MarginsY + 260 − 20 − 90.
                float xDelta = (BoxX - 3 * leftBorder) / (grids * 5);
                float yDelta;

                yDelta = (BoxY - 3 * bottomBorder) / (10 * 10);

                System.Data.DataTable emTable = dataSetStatistic.Tables["FoundEcc1EmRows"];

                rightX = MarginsX + xWidth - xOffset - leftBorder;
                rightY = MarginsY + bottomBorder;


                System.Data.DataRow firstDataRow = dataSetStatistic.Tables["FoundEcc1EmRows"].Rows[0];
                System.Drawing.Font arialFont = new System.Drawing.Font("Verdana", 7);
                System.Drawing.StringFormat strTextAlignX = new System.Drawing.StringFormat();
                strTextAlignX.Alignment = System.Drawing.StringAlignment.Far;
                strTextAlignX.LineAlignment = System.Drawing.StringAlignment.Far;
                // The heading comes from the first row only. It is drawn right- and
                // bottom-aligned, so it ends at (rightX, rightY) just above the plot.
                string topLabel = Properties.Texte.ReadingDate + " : " + ((DateTime)firstDataRow["Date"]).ToString("g") + "    ECC : [" + firstDataRow["ECCAddress"]?.ToString() + "]  " + firstDataRow["ECCName"]?.ToString() + "    EM : [" + firstDataRow["EMSerial"].ToString() + "]  " + firstDataRow["EMName"].ToString();
                BoxArgs.DrawString(topLabel, arialFont, System.Drawing.Brushes.Black, rightX, rightY, strTextAlignX);


                // Each foreach writes one point per row into its array in table order, using i2 as
                // the running index. The arrays were sized to Rows.Count, so the counts match.
                int i2= 0;
                foreach (System.Data.DataRow emDataRow in emTable.Rows)
                {
                    // The TD curve spreads Nr over one sixth of the x scale, so Nr = 60 plots at
                    // minute 10. The (float) casts unbox, so Nr and the temperature columns must
                    // hold float values or an InvalidCastException is thrown.
                    float xValueTD = (float)emDataRow["Nr"] / 6;
                    // Readings of −25 or below are plotted at 0 °C rather than at their own value.
                    float yValueTD = ((float)emDataRow["TemperatureTD"] > -25) ? (float)emDataRow["TemperatureTD"] : 0;
                    curvePointsTD[i2].X=MarginsX + leftBorder + xValueTD*xDelta;
                    curvePointsTD[i2++].Y=MarginsY + BoxY - bottomBorder - yValueTD*yDelta;
                }
                // The orange TD curve is drawn first, then blue, then red, so red lies on top
                // where the curves overlap.
                BoxArgs.DrawCurve(new System.Drawing.Pen(System.Drawing.Brushes.DarkOrange), curvePointsTD, phase);


                i2= 0;
                foreach (System.Data.DataRow emDataRow in emTable.Rows)
                {
                    float xValue = (float)emDataRow["Nr"];
                    float yValue2 = ((float)emDataRow["Temperature2"] > -25) ? (float)emDataRow["Temperature2"] : 0;
                    curvePoints2[i2].X=MarginsX + leftBorder + xValue*xDelta;
                    curvePoints2[i2++].Y=MarginsY + BoxY - bottomBorder - yValue2*yDelta;
                }
                BoxArgs.DrawCurve(new System.Drawing.Pen(System.Drawing.Brushes.Blue), curvePoints2, phase);


                i2= 0;
                foreach (System.Data.DataRow emDataRow in emTable.Rows)
                {
                    float xValue = (float)emDataRow["Nr"];
                    float yValue = ((float)emDataRow["Temperature1"] > -25) ? (float)emDataRow["Temperature1"] : 0;
                    curvePoints[i2].X=MarginsX+leftBorder+xValue*xDelta;
                    curvePoints[i2++].Y=MarginsY+BoxY-bottomBorder-yValue*yDelta;
                }
                BoxArgs.DrawCurve(new System.Drawing.Pen(System.Drawing.Brushes.Red), curvePoints, phase);
            }

            // The x axis is drawn from the y axis to 4 px past the right end of the grid, and the
            // minutes unit label is placed just below that end.
            leftX = MarginsX + leftBorder;
            rightX = MarginsX + BoxX - leftBorder + 4;
            leftY = MarginsY + BoxY - bottomBorder;
            rightY = MarginsY + BoxY - bottomBorder;
            BoxArgs.DrawLine(new System.Drawing.Pen(System.Drawing.Brushes.Black), leftX, leftY, rightX, rightY);
            System.Drawing.Font arialFont2 = new System.Drawing.Font("Verdana", 7);
            System.Drawing.StringFormat strTextAlign2 = new System.Drawing.StringFormat();
            strTextAlign2.Alignment = System.Drawing.StringAlignment.Center;
            strTextAlign2.LineAlignment = System.Drawing.StringAlignment.Center;
            BoxArgs.DrawString("[" + Properties.Texte.Minutes + "]", arialFont2, System.Drawing.Brushes.Black, rightX, rightY + 2 * markerSize, strTextAlign2);

            // This second pass over the same 25 positions draws the black ticks again and the
            // minute labels under them.
            delta = (BoxX - 3 * leftBorder) / grids;
            for (int i = 0; i < grids + 1; i++)
            {
                leftX = MarginsX + leftBorder + i * delta;
                rightX = MarginsX + leftBorder + i * delta;
                leftY = MarginsY + BoxY - bottomBorder - markerSize;
                rightY = MarginsY + BoxY - bottomBorder + markerSize;
                BoxArgs.DrawLine(new System.Drawing.Pen(System.Drawing.Brushes.Black), leftX, leftY, rightX, rightY);

                if ((i != 0) && ((i % 1) == 0))
                {
                    string labelx = 0.ToString();
                    // The "00" format pads labels below 10, so i = 1 gives "05", i = 12 gives "60"
                    // and i = 24 gives "120".
                    labelx = (i * 5).ToString("00");
                    System.Drawing.Font arialFont = new System.Drawing.Font("Verdana", 7);
                    System.Drawing.StringFormat strTextAlign = new System.Drawing.StringFormat();
                    strTextAlign.Alignment = System.Drawing.StringAlignment.Center;
                    strTextAlign.LineAlignment = System.Drawing.StringAlignment.Center;
                    BoxArgs.DrawString(labelx, arialFont, System.Drawing.Brushes.Black, rightX, rightY + markerSize, strTextAlign);
                }
            }

            // The three legend entries are drawn on one line at the top left, each in its curve's
            // colour.
            leftX = MarginsX + leftBorder - xOffset + markerSize;
            leftY = MarginsY + bottomBorder + 2;
            System.Drawing.Font arialFont3 = new System.Drawing.Font("Verdana", 7);
            System.Drawing.StringFormat strTextAlign21 = new System.Drawing.StringFormat();
            strTextAlign21.Alignment = System.Drawing.StringAlignment.Near;
            strTextAlign21.LineAlignment = System.Drawing.StringAlignment.Near;
            // The offsets are running totals of the measured text widths, so each entry starts
            // where the previous one ends.
            float strOffset1 = BoxArgs.MeasureString("[" + Properties.Texte.Temp1_red + "]", arialFont3).Width;
            float strOffset2 = strOffset1 + BoxArgs.MeasureString("[" + Properties.Texte.Temp2_blue + "]", arialFont3).Width;
            float strOffset3 = strOffset2 + BoxArgs.MeasureString("[" + Properties.Texte.TempTD_orange + "]", arialFont3).Width;
            BoxArgs.DrawString("[" + Properties.Texte.Temp1_red + "]", arialFont3, System.Drawing.Brushes.Red, leftX, leftY, strTextAlign21);
            BoxArgs.DrawString("[" + Properties.Texte.Temp2_blue + "]", arialFont3, System.Drawing.Brushes.Blue, leftX + strOffset1, leftY, strTextAlign21); 
            BoxArgs.DrawString("[" + Properties.Texte.TempTD_orange + "]", arialFont3, System.Drawing.Brushes.DarkOrange, leftX + strOffset2, leftY, strTextAlign21);

            // The y axis is a vertical line at MarginsX + leftBorder − xOffset, with its unit
            // label drawn right- and bottom-aligned just left of the top end.
            leftX = MarginsX + leftBorder - xOffset;
            rightX = MarginsX + leftBorder - xOffset;
            leftY = MarginsY + bottomBorder;
            rightY = MarginsY + BoxY - bottomBorder;
            BoxArgs.DrawLine(new System.Drawing.Pen(System.Drawing.Brushes.Black), leftX, leftY, rightX, rightY);
            System.Drawing.Font arialFont4 = new System.Drawing.Font("Verdana", 7);
            System.Drawing.StringFormat strTextAlign5 = new System.Drawing.StringFormat();
            strTextAlign5.Alignment = System.Drawing.StringAlignment.Far;
            strTextAlign5.LineAlignment = System.Drawing.StringAlignment.Far;
            BoxArgs.DrawString("[°C]", arialFont4, System.Drawing.Brushes.Black, leftX - markerSize, leftY, strTextAlign5);

            // The y labels are 10, 20, … 100, right-aligned just left of each tick. Index 0 gets a
            // tick but no label.
            delta = (BoxY - 3 * bottomBorder) / 10;
            for (int i = 0; i < 11; i++)
            {
                leftX = MarginsX + leftBorder - xOffset - markerSize;
                rightX = MarginsX + leftBorder - xOffset + markerSize;

                leftY = MarginsY + BoxY - (bottomBorder + i * delta);
                rightY = MarginsY + BoxY - (bottomBorder + i * delta);

                BoxArgs.DrawLine(new System.Drawing.Pen(System.Drawing.Brushes.Black), leftX, leftY, rightX, rightY);
                if ((i != 0) && ((i % 1) == 0))
                {
                    string labely = 0.ToString();
                    labely = (i * 10).ToString();
                    System.Drawing.Font arialFont = new System.Drawing.Font("Verdana", 7);
                    System.Drawing.StringFormat strTextAlignY = new System.Drawing.StringFormat();
                    strTextAlignY.Alignment = System.Drawing.StringAlignment.Far;
                    strTextAlignY.LineAlignment = System.Drawing.StringAlignment.Center;
                    BoxArgs.DrawString(labely, arialFont, System.Drawing.Brushes.Black, leftX, leftY, strTextAlignY);

                }
            }

            // The dash-dot goldenrod line is drawn at the height of the sixth y step, the 60 °C
            // mark. Its dash pattern is 8 on, 4 off, 2 on, 4 off.
            rightX = MarginsX + leftBorder - xOffset + markerSize;
            rightY = MarginsY + BoxY - (bottomBorder + 6 * delta);
            leftY = MarginsY + BoxY - (bottomBorder + 6 * delta);
            pen = new System.Drawing.Pen(System.Drawing.Brushes.Goldenrod);
            pen.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDot;
            pen.DashPattern = new float[]{ 8, 4, 2, 4};
            BoxArgs.DrawLine(pen, rightX, rightY, BoxX - leftBorder, leftY);

        }

        /// <summary>
        /// Converts the pointer's x position into a minute index stored in Ecc1MouseMinute and
        /// shows that minute's temperatures in l_Ecc1MouseInfo.
        /// </summary>
        private void pictureBoxEcc1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
			// These offsets and the 90 px width reduction are fixed values. They use the picture
			// box's own width rather than the BoxX passed to paintEcc1.
			float xval = e.X - 20 - 11;
			float width = pictureBoxEcc1.Width - 90;
			float xDelta = 0;

			if (dataSetStatistic.Tables.Contains("FoundEcc1EmRows") && (dataSetStatistic.Tables["FoundEcc1EmRows"].Rows.Count > 1))
            {
                System.Data.DataTable emTable =dataSetStatistic.Tables["FoundEcc1EmRows"];
                DateTime firstDateTime = (DateTime)emTable.Rows[0]["Date"];
                int firstEmIndex = 0;
                int lastEmIndex = 120;
                xDelta = width / 120;
                // The int cast truncates toward zero. With a box width of 570, xDelta = 480 / 120
                // = 4, so e.X = 131 gives xval = 100 and minute 25. A pointer up to 3 px left of
                // the axis gives a small negative xval, which still truncates to minute 0.
                int mouseOffset = (int)(xval / xDelta);
                Ecc1MouseMinute = firstEmIndex + mouseOffset;


                // Only minutes 0 to 119 that the table holds read a row. Otherwise the label is
                // hidden.
                if ((Ecc1MouseMinute >= firstEmIndex) && (Ecc1MouseMinute < lastEmIndex) && (Ecc1MouseMinute < emTable.Rows.Count))
                {
                    // Rows are read by position, so row k is taken as minute k.
                    System.Data.DataRow drEmRow = emTable.Rows[Ecc1MouseMinute];
                    // A reading of 5.2 formats as "05.2". Readings of −25 or below show "..."
                    // instead of a number.
                    string temperature1  = ((float)drEmRow["Temperature1"] > -25) ? ((float)drEmRow["Temperature1"]).ToString("00.0") : "...";
                    string temperature2 = ((float)drEmRow["Temperature2"] > -25) ? ((float)drEmRow["Temperature2"]).ToString("00.0") : "...";
                    string temperatureTd;
                    // The TD value for a minute is read from row minute × 6, the inverse of the Nr
                    // / 6 spread used in the chart. Only an index below 120 and the row count is
                    // read; minutes 20 and above show "...".
                    if ((Ecc1MouseMinute*6 < 120) && (Ecc1MouseMinute*6 < emTable.Rows.Count))
                    {
                        System.Data.DataRow drTdRow = emTable.Rows[Ecc1MouseMinute*6];
                        temperatureTd = ((float)drTdRow["TemperatureTD"] > -25) ? ((float)drTdRow["TemperatureTD"]).ToString("00.0") : "...";
                    }
                    else
                    {
                        temperatureTd = "...";
                    }
                    l_Ecc1MouseInfo.Visible = true;
                    // The "000" format pads the minute to three digits, so minute 25 shows as
                    // "025".
                    string labelText = string.Format("{0} {1} / {2} = {3}°C / {4} = {5}°C / {6} = {7}°C", Ecc1MouseMinute.ToString("000"), Properties.Texte.Minutes, Properties.Texte.Temp1, temperature1, Properties.Texte.Temp2, temperature2, Properties.Texte.TempTd, temperatureTd);
                    l_Ecc1MouseInfo.Text = labelText;
                }
                else
                {
                    l_Ecc1MouseInfo.Visible = false;
                }
            }
        }

        /// <summary>
        /// Showing the label on enter and hiding it on leave brackets the MouseMove updates.
        /// MouseMove may hide it again when the pointer is outside the valid minutes.
        /// </summary>
        private void pictureBoxEcc1_MouseEnter(object sender, System.EventArgs e)
        {
            l_Ecc1MouseInfo.Visible = true;
        }

        private void pictureBoxEcc1_MouseLeave(object sender, System.EventArgs e)
        {
            l_Ecc1MouseInfo.Visible = false;
        }

        /// <summary>
        /// Rebuilds AllEcc2Ems from Ecc2Info, refills both EM lists and selects the first EM, which
        /// loads its rows. Any exception is written to the console, and the finally block still
        /// restores the cursor and syncs the twin list.
        /// </summary>
        private void cbEcc2ECCs_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                System.Data.DataTable ecc2InfoTable = dataSetStatistic.Tables["Ecc2Info"];
                   
                // On the first call the table is created as an empty copy of Ecc2Info's columns.
                // On later calls the existing table is emptied so the previous ECC's EMs are
                // removed.
                if (!dataSetStatistic.Tables.Contains("AllEcc2Ems"))
                {
                    System.Data.DataTable allEm =  ecc2InfoTable.Clone();
                    allEm.TableName = "AllEcc2Ems";
                    dataSetStatistic.Tables.Add(allEm);
                }
                else
                {
                    dataSetStatistic.Tables["AllEcc2Ems"].Clear();
                }          
                
                System.Data.DataTable allEcc2Ems = dataSetStatistic.Tables["AllEcc2Ems"];
                // The primary key on EM_SERIAL lets each serial be held only once.
                allEcc2Ems.PrimaryKey = new DataColumn[] { allEcc2Ems.Columns["EM_SERIAL"]};

                string filterText=string.Empty;
                string sortText=string.Empty;
                sortText= "EM_NAME ASC";

                // With an empty filter, Select returns every row, here sorted by EM_NAME.
                System.Data.DataRow[] dataRows = ecc2InfoTable.Select(filterText,sortText);
                cbEcc2Ems.Items.Clear();
                cbEcc2Ems.Text= string.Empty;
                cbEcc2iEms.Items.Clear();
                cbEcc2iEms.Text=string.Empty;

                // ImportRow throws on a serial that is already present, and the empty catch skips
                // that row. Only the first row of each serial in name order is kept.
                foreach(System.Data.DataRow dataRow in dataRows)
                {
                    try
                    {
                        allEcc2Ems.ImportRow(dataRow);
                    }
                    catch(Exception)
                    {
                    }
                }

                // Both lists are filled in the table's row order, so list index i matches row i of
                // AllEcc2Ems. cbEcc2Ems_SelectedIndexChanged relies on this match.
                foreach (System.Data.DataRow dataRow in allEcc2Ems.Rows)
                {
                    cbEcc2Ems.Items.Add(dataRow["EM_NAME"]);
                    cbEcc2iEms.Items.Add(dataRow["EM_NAME"]);
                }

                dataGridViewData.DataMember= "Ecc2Info";

                // Selecting index 0 runs cbEcc2Ems_SelectedIndexChanged, which loads that EM's
                // data. When there are no EMs, nothing is selected and the chart keeps its old
                // tables.
                if (cbEcc2Ems.Items.Count != 0)
                {
                    cbEcc2Ems.SelectedIndex= 0;
                }
            }
            catch(Exception ex)
            {
                Console.WriteLine("SelectEcc2Data-Error : "+ex.Message);
            }
            finally
            {
                this.Cursor = System.Windows.Forms.Cursors.Default;
                // A ComboBox raises SelectedIndexChanged only when the index changes. Copying the
                // index to the twin therefore comes back here at most once and then stops.
                cbEcc2iEccs.SelectedIndex= cbEcc2Eccs.SelectedIndex;
            }
        }
		
		private void cbEcc2iEccs_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			cbEcc2Eccs.SelectedIndex= cbEcc2iEccs.SelectedIndex;
		}

		/// <summary>
		/// Copies the selected EM's rows, sorted by time, into FoundEcc2EmRows, clamps the date
		/// picker to their date range and refreshes the period view. An empty result or a selected
		/// index of −1 throws inside the try, and the exception is logged.
		/// </summary>
		private void cbEcc2Ems_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
				System.Data.DataTable ecc2InfoTable = dataSetStatistic.Tables["Ecc2Info"];				
				System.Data.DataTable allEcc2EmsTable = dataSetStatistic.Tables["AllEcc2Ems"];

				// Rows whose EM_SERIAL is null or '0' match every EM. Single quotes in the serial
				// are doubled so the value stays one literal in the DataTable filter expression.
				string  filterText= "(ISNULL(EM_SERIAL,'0') = '0' OR EM_SERIAL = '"+allEcc2EmsTable.Rows[cbEcc2Ems.SelectedIndex]["EM_SERIAL"]?.ToString().Replace("'", "''")+"')";

				string sortText="DATETIME ASC";
				System.Data.DataRow[] dataRows = ecc2InfoTable.Select(filterText,sortText);
				// FoundEcc2EmRows must already exist, because it is cleared here and not created.
				// Its rows are then replaced with the filtered ones.
				dataSetStatistic.Tables["FoundEcc2EmRows"].Clear();

				foreach(System.Data.DataRow dataRow in dataRows)
				{
					dataSetStatistic.Tables["FoundEcc2EmRows"].ImportRow(dataRow);
				}

				dataGridViewData.DataMember= "FoundEcc2EmRows";

				System.Data.DataRow firstRow= dataSetStatistic.Tables["FoundEcc2EmRows"].Rows[0];
				System.Data.DataRow lastRow= dataSetStatistic.Tables["FoundEcc2EmRows"].Rows[dataSetStatistic.Tables["FoundEcc2EmRows"].Rows.Count-1];
				DateTime firstDate=  (DateTime)firstRow["DATETIME"] ;
				DateTime lastDate=  (DateTime)lastRow["DATETIME"] ;

				// If the chosen date falls outside the EM's first and last days, it jumps to the
				// last day with data.
				if((dtpEcc2Date.Value.Date<firstDate.Date) || (dtpEcc2Date.Value.Date>lastDate.Date))
				{
					dtpEcc2Date.Value= lastDate.Date;
					
				}
				// The refresh is called directly so the period is reloaded even when the date did
				// not change and the picker raised no event.
				dtpEcc2Date_ValueChanged(null,null);
			}
			catch(Exception ex)
			{ 
				Console.WriteLine("SelectEMData-Error : "+ex.Message);
			}
			finally
			{
				this.Cursor = System.Windows.Forms.Cursors.Default;				
				// This is the same mirror step as for the ECC lists: the twin list gets the same
				// index.
				cbEcc2iEms.SelectedIndex= cbEcc2Ems.SelectedIndex;
			}
		}

		private void cbEcc2iEms_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			cbEcc2Ems.SelectedIndex= cbEcc2iEms.SelectedIndex;
		}

		/// <summary>
		/// Jumps to the day of the first stored row. The comparison uses the full timestamp, while
		/// the value set is only its date part.
		/// </summary>
		private void bEcc2_first_Click(object sender, System.EventArgs e)
		{
			if (dataSetStatistic.Tables["FoundEcc2EmRows"].Rows.Count == 0) return;
			System.Data.DataRow firstRow= dataSetStatistic.Tables["FoundEcc2EmRows"].Rows[0];

			if(dtpEcc2Date.Value != (DateTime)firstRow["DATETIME"])
			{
				dtpEcc2Date.Value = ((DateTime)firstRow["DATETIME"]).Date;	
			}
		}

		/// <summary>
		/// Steps back one day, one week or one month, chosen by the period list. Any other index
		/// does not move.
		/// </summary>
		private void bEcc2_prev_Click(object sender, System.EventArgs e)
		{
			if (dataSetStatistic.Tables["FoundEcc2EmRows"].Rows.Count == 0) return;
			System.Data.DataRow firstRow= dataSetStatistic.Tables["FoundEcc2EmRows"].Rows[0];
			
			// The step is taken only while the picker is later than the first row's full
			// timestamp. A picker at midnight of the first day is not later than a first reading
			// taken later that day, so stepping stops there.
			if(dtpEcc2Date.Value > (DateTime)firstRow["DATETIME"])
			{
				switch (cbEcc2Period.SelectedIndex)
				{
					case 0:dtpEcc2Date.Value= dtpEcc2Date.Value.AddDays(-1);;break;
					case 1:dtpEcc2Date.Value= dtpEcc2Date.Value.AddDays(-7);;break;
					case 2:dtpEcc2Date.Value= dtpEcc2Date.Value.AddMonths(-1);;break;
				}
			}
		}

		/// <summary>
		/// Steps forward by the chosen period while the picker is earlier than the last row's full
		/// timestamp. Setting the picker triggers the period reload through its ValueChanged event.
		/// </summary>
		private void bEcc2_next_Click(object sender, System.EventArgs e)
		{
			if (dataSetStatistic.Tables["FoundEcc2EmRows"].Rows.Count == 0) return;
			System.Data.DataRow lastRow= dataSetStatistic.Tables["FoundEcc2EmRows"].Rows[dataSetStatistic.Tables["FoundEcc2EmRows"].Rows.Count-1];

			if(dtpEcc2Date.Value < (DateTime)lastRow["DATETIME"])
			{
				switch (cbEcc2Period.SelectedIndex)
				{
					case 0:dtpEcc2Date.Value= dtpEcc2Date.Value.AddDays(+1);;break;
					case 1:dtpEcc2Date.Value= dtpEcc2Date.Value.AddDays(+7);;break;
					case 2:dtpEcc2Date.Value= dtpEcc2Date.Value.AddMonths(+1);;break;
				}
			}
		}

		/// <summary>
		/// Jumps to the day of the last stored row, in the same way as the first-row button.
		/// </summary>
		private void bEcc2_last_Click(object sender, System.EventArgs e)
		{
			if (dataSetStatistic.Tables["FoundEcc2EmRows"].Rows.Count == 0) return;
			System.Data.DataRow lastRow= dataSetStatistic.Tables["FoundEcc2EmRows"].Rows[dataSetStatistic.Tables["FoundEcc2EmRows"].Rows.Count-1];
			
			if(dtpEcc2Date.Value != (DateTime)lastRow["DATETIME"])
			{
				dtpEcc2Date.Value = ((DateTime)lastRow["DATETIME"]).Date;	
			}
		}

		/// <summary>
		/// Reloads the period rows for the current date with the new period length, then mirrors
		/// the selection into the twin list.
		/// </summary>
		private void cbEcc2Period_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			dtpEcc2Date_ValueChanged(null,null);
			cbEcc2iPeriod.SelectedIndex = cbEcc2Period.SelectedIndex;
		}

		private void cbEcc2iPeriod_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			cbEcc2Period.SelectedIndex = cbEcc2iPeriod.SelectedIndex;
		}

        /// <summary>
        /// Selects all rows of the chosen period, then updates the info labels and the chart.
        /// </summary>
		private void dtpEcc2Date_ValueChanged(object sender, System.EventArgs e)
        {
            // Without EM rows nothing is selected or painted, but the twin picker is still synced
            // at the end.
            if (dataSetStatistic.Tables.Contains("FoundEcc2EmRows") && (dataSetStatistic.Tables["FoundEcc2EmRows"].Rows.Count > 0))
            {
                System.Data.DataTable ecc2InfoTable = dataSetStatistic.Tables["FoundEcc2EmRows"];
                string filterText = string.Empty;
                string sortText = string.Empty;
                DateTime periodDate1;
                DateTime periodDate2;
                switch (this.cbEcc2Period.SelectedIndex)
                {
                    case 0:
                        periodDate1 = dtpEcc2Date.Value.Date;
                        periodDate2 = dtpEcc2Date.Value.Date.AddDays(+1);
                        break;
                    case 1:
                        // The offset counts days since Monday, because DayOfWeek numbers Sunday as
                        // 0. Sunday gives (0 + 6) % 7 = 6 and Wednesday gives (3 + 6) % 7 = 2. The
                        // week runs from Monday up to, but not including, the next Monday.
                        periodDate1 = dtpEcc2Date.Value.Date.AddDays(-(((int)dtpEcc2Date.Value.DayOfWeek + 6) % 7));
                        periodDate2 = periodDate1.AddDays(7);
                        break;
                    case 2:
                        // The start is the first of the month, and the end is the first of the
                        // next month. For the 15th of a 30-day month, the start is 14 days back
                        // and the end is 30 − 15 + 1 = 16 days ahead.
                        periodDate1 = dtpEcc2Date.Value.Date.AddDays(1 - dtpEcc2Date.Value.Day);
                        periodDate2 = dtpEcc2Date.Value.Date.AddDays((DateTime.DaysInMonth(dtpEcc2Date.Value.Year, dtpEcc2Date.Value.Month) - dtpEcc2Date.Value.Day + 1));
                        break;
                    default:
                        periodDate1 = dtpEcc2Date.Value.Date;
                        periodDate2 = dtpEcc2Date.Value.Date.AddDays(+1);
                        break;
                }

                // Both bounds are written as text in a fixed pattern with the Culture_de field,
                // for use inside the filter expression.
                string queryPeriodDate1 = (periodDate1).ToString("yyyy.MM.dd HH:mm:ss",  Culture_de);
                string queryPeriodDate2 = (periodDate2).ToString("yyyy.MM.dd HH:mm:ss", Culture_de);

                // The period bounds are also stored in ActReportInfo, where they are read as
                // formatted text.
                ActReportInfo.PeriodFirstDate = periodDate1.ToString("g");
                ActReportInfo.PeriodLastDate = periodDate2.ToString("g");

                // The range is half-open: rows at periodDate1 are included, and rows at
                // periodDate2 belong to the next period.
                filterText = "(DATETIME >= '" + queryPeriodDate1 + "') AND (DATETIME < '" + queryPeriodDate2 + "')";
                sortText = "DATETIME ASC";

                System.Data.DataRow[] dataRows= ecc2InfoTable.Select(filterText,sortText);
                dataSetStatistic.Tables["FoundEcc2EmPeriodRows"].Clear();
                
                foreach (System.Data.DataRow dataRow in dataRows)
                {
                    dataSetStatistic.Tables["FoundEcc2EmPeriodRows"].ImportRow(dataRow);
                }
                
                dataGridViewData.DataMember = "FoundEcc2EmPeriodRows";

                // setEcc2Info and the helpers it calls read FoundEcc2EmPeriodRows, so this must
                // run after that table is refilled.
                setEcc2Info();

                pictureBoxEcc2.Invalidate();
            }
            
            // This always mirrors the date into the twin picker. A DateTimePicker raises
            // ValueChanged only on a change, so the two pickers stop after one round.
            dtpEcc2iDate.Value = dtpEcc2Date.Value;
        }

		private void dtpEcc2iDate_ValueChanged(object sender, System.EventArgs e)
		{
            dtpEcc2Date.Value = dtpEcc2iDate.Value;
		}

		/// <summary>
		/// Fills the info labels from the period rows, comparing the last period row with the first
		/// and with the whole EM range. Nothing is updated unless the period holds at least two
		/// rows, which also protects the helper methods it calls.
		/// </summary>
		public void setEcc2Info()
        {
            if (dataSetStatistic.Tables.Contains("FoundEcc2EmPeriodRows") && (dataSetStatistic.Tables["FoundEcc2EmPeriodRows"].Rows.Count > 1))   
			{
                System.Data.DataTable allEcc2Table = dataSetStatistic.Tables["FoundEcc2EmRows"];
                System.Data.DataTable ecc2InfoTable = dataSetStatistic.Tables["FoundEcc2EmPeriodRows"];
			
                // The first and last rows of FoundEcc2EmRows give the whole stored range for this
                // EM. The period's own first and last rows come next.
                System.Data.DataRow firstAllRow= allEcc2Table.Rows[0];
                System.Data.DataRow lastAllRow= allEcc2Table.Rows[allEcc2Table.Rows.Count-1];
                string firstAllDate = ((DateTime)firstAllRow["DATETIME"]).ToString("g");
                string lastAllDate =((DateTime)lastAllRow["DATETIME"]).ToString("g");

                System.Data.DataRow firstRow= ecc2InfoTable.Rows[0];
                System.Data.DataRow lastRow= ecc2InfoTable.Rows[ecc2InfoTable.Rows.Count-1];
                string firstDate= ((DateTime)firstRow["DATETIME"]).ToString("g");
                string lastDate=  ((DateTime)lastRow["DATETIME"]).ToString("g");

                // The label shows the period's first and last times, followed by the overall first
                // date and the period's last time in brackets.
                lEcc2Info_PeriodTime.Text = string.Format("{0} - {1}  [{2} - {1}] ", firstDate, lastDate, firstAllDate);

                l_Info_TD_Last.Text = ((DateTime)lastRow["LAST_TD"]).ToString("g");
                l_Info_TD_Status.Text = ((string)lastRow["LAST_TDSUCC"] == "OK") ? Properties.Texte.TD_OK : Properties.Texte.TD_Failed;
                l_Info_TD_Time.Text = getEcc2InfoTdTime();
                l_Info_TD_Number.Text = getEcc2InfoNumTds().ToString();
				
                // Each counter shows its growth over the period, then its absolute last value in
                // brackets. For example, OP_TIME of 1200 at the start and 1224 at the end shows
                // "24  [ 1224 ]". A negative difference, as after a counter reset, shows "?".
                string op_time = ((int)lastRow["OP_TIME"]).ToString();
                int val = ((int)lastRow["OP_TIME"] - (int)firstRow["OP_TIME"]);
                string valStr =  (val >= 0)? val.ToString() : "?";
                l_Info_Operating_Hours.Text = string.Format("{0}  [ {1} ]  {2} ", valStr, op_time, Properties.Texte.Hours);

                l_Info_DynHyg_Last.Text = ((DateTime)lastRow["LAST_HYGDYN"]).ToString("g");
                l_Info_DynHyg_Number.Text = getEcc2InfoNumber("LAST_HYGDYN").ToString();
                l_Info_FixHyg_Last.Text = ((DateTime)lastRow["LAST_HYGFIX"]).ToString("g");
                l_Info_FixHyg_Number.Text = getEcc2InfoNumber("LAST_HYGFIX").ToString();
                string value1 = ((int)lastRow["A1_RUNTIME"]).ToString();
                int val1 = ((int)lastRow["A1_RUNTIME"] - (int)firstRow["A1_RUNTIME"]);
                string val13 = (val1 >= 0) ? val1.ToString() : "?";
                l_Info_Actuator1_Runtime.Text = string.Format("{0}  [ {1} ]  {2} ", val13, value1, Properties.Texte.Seconds);

                string value11 = ((int)lastRow["A1_COUNTER"]).ToString();
                int val11 = ((int)lastRow["A1_COUNTER"] - (int)firstRow["A1_COUNTER"]);
                string val133 = (val11 >= 0) ? val11.ToString() : "?";
                l_Info_Actuator1_Counter.Text = string.Format("{0}  [ {1} ]", val133, value11);

                string value2 = ((int)lastRow["A2_RUNTIME"]).ToString();
                int val2 = ((int)lastRow["A2_RUNTIME"] - (int)firstRow["A2_RUNTIME"]);
                string val23 = (val2 >= 0) ? val2.ToString() : "?";
                l_Info_Actuator2_Runtime.Text = string.Format("{0}  [ {1} ]  {2} ", val23, value2, Properties.Texte.Seconds);

                string value21 = ((int)lastRow["A2_COUNTER"]).ToString();
                int val21 =((int)lastRow["A2_COUNTER"] - (int)firstRow["A2_COUNTER"]);
                string val233 = (val21 >= 0) ? val21.ToString()  : "?";
                l_Info_Actuator2_Counter.Text = string.Format("{0}  [ {1} ]", val233, value21);

                int value22 = ((int)lastRow["ACTION1_COUNTER"]);
                string valStr22 = value22.ToString();
                int val31 =((int)lastRow["ACTION1_COUNTER"] - (int)firstRow["ACTION1_COUNTER"]);
                string val32 = (val31 >= 0) ? val31.ToString()  : "?";
                // An action counter whose last value is −1 or lower shows "..." instead of
                // figures.
                l_Info_Action_Counter1.Text = (value22 > -1) ? string.Format("{0}  [ {1} ]", val32, valStr22) : "...";

                int value23 = ((int)lastRow["ACTION2_COUNTER"]);
                string valStr23 = value23.ToString();
                int val23_1 =((int)lastRow["ACTION2_COUNTER"] - (int)firstRow["ACTION2_COUNTER"]);
                string val24 = (val23_1 >= 0) ? val23_1.ToString()  : "?";
                l_Info_Action_Counter2.Text = (value23 > -1) ? string.Format("{0}  [ {1} ]", val24, valStr23) : "...";
            }
        }
		/// <summary>
		/// Counts how many times the timestamp in column col moves later from one row to the next.
		/// For example, t0, t0, t1, t1, t2 counts 2. The first row only serves as the starting
		/// reference.
		/// </summary>
		public int getEcc2InfoNumber(string col)
		{
            System.Data.DataTable ecc2InfoTable = dataSetStatistic.Tables["FoundEcc2EmPeriodRows"];
			int num =0;
			for(int i=1;i<ecc2InfoTable.Rows.Count;i++)
			{
				System.Data.DataRow actRow = ecc2InfoTable.Rows[i];
				System.Data.DataRow lastRow = ecc2InfoTable.Rows[i-1];
				if((DateTime)actRow[col]>(DateTime)lastRow[col])
				{num++;}
			}
			return num;
		}

		/// <summary>
		/// Counts transitions of TD_PHASE from 0 to a positive value. For example, 0, 0, 2, 3, 0, 1
		/// counts 2.
		/// </summary>
		public int getEcc2InfoNumTds()
		{
            System.Data.DataTable ecc2InfoTable = dataSetStatistic.Tables["FoundEcc2EmPeriodRows"];
			int num =0;
			for(int i=1;i<ecc2InfoTable.Rows.Count;i++)
			{
				System.Data.DataRow actRow = ecc2InfoTable.Rows[i];
				System.Data.DataRow lastRow = ecc2InfoTable.Rows[i-1];
				if(((int)actRow["TD_PHASE"]>0) && ((int)lastRow["TD_PHASE"]==0))
				{num++;}
			}
			return num;
		}
		
		/// <summary>
		/// Returns the length of the last TD run in the period as hh:mm, or "..." when no complete
		/// run can be measured. Rows[0] throws on an empty table, so callers need rows first, as
		/// setEcc2Info ensures.
		/// </summary>
		public string getEcc2InfoTdTime()
		{
            System.Data.DataTable ecc2InfoTable = dataSetStatistic.Tables["FoundEcc2EmPeriodRows"];
			// If no start or no end is found, these extreme defaults make the span much longer
			// than the period, so the check below rejects it.
			DateTime startTd = DateTime.MinValue;
			DateTime endTd = DateTime.MaxValue;
            
			System.Data.DataRow row = ecc2InfoTable.Rows[0];
			DateTime first= (DateTime)row["DateTime"];
			System.Data.DataRow lastRow = ecc2InfoTable.Rows[ecc2InfoTable.Rows.Count-1];
			DateTime last= (DateTime)lastRow["DATETIME"];

			TimeSpan span = last-first;

			// Each match overwrites the previous one, so only the last start and the last end in
			// the period are kept.
			for(int i=1;i<ecc2InfoTable.Rows.Count;i++)
			{
				System.Data.DataRow actRow = ecc2InfoTable.Rows[i];
				lastRow = ecc2InfoTable.Rows[i-1];
				if(((int)actRow["TD_PHASE"]>0) && ((int)lastRow["TD_PHASE"]==0))
				{startTd =(DateTime)actRow["DATETIME"];}
				if(((int)actRow["TD_PHASE"]==0) && ((int)lastRow["TD_PHASE"]>0))
				{endTd =(DateTime)actRow["DATETIME"];}
			}

			TimeSpan tdSpan = endTd-startTd;
			// An end before the start gives a span that is not positive and is rejected. This
			// happens when the last TD is still running at the period's end.
			if((tdSpan > TimeSpan.Zero) && (tdSpan < span))
			{
				// Only the Hours and Minutes parts are printed, and any whole days are not shown.
				// A start at 10:15 and an end at 11:40 gives "01:25".
				return tdSpan.Hours.ToString("00")+":"+tdSpan.Minutes.ToString("00");
			}
			else
			{
				return "...";
			}
		
		}
		
		/// <summary>
		/// The trackbar value acts as a zoom factor. A value of 3 makes the picture box three panel
		/// widths wide, and the repaint then draws at that width.
		/// </summary>
		private void trackBarEcc2_Scroll(object sender, System.EventArgs e)
		{
			pictureBoxEcc2.Width = panelEcc2.Width * trackBarEcc2.Value;
			pictureBoxEcc2.Invalidate();           
		}

		/// <summary>
		/// Scrolling moves the picture box, and its location feeds the paint call, so the chart is
		/// repainted.
		/// </summary>
		private void panelEcc2_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
			pictureBoxEcc2.Invalidate();
		}

		/// <summary>
		/// Passes the selected period index, two zero margins, the picture box's current X
		/// location, the panel width and the picture box size on to paintEcc2, which draws with
		/// e.Graphics.
		/// </summary>
		private void pictureBoxEcc2_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			paintEcc2(cbEcc2Period.SelectedIndex,0,0,pictureBoxEcc2.Location.X,panelEcc2.Width,pictureBoxEcc2.Width,pictureBoxEcc2.Height,e.Graphics);
		}
	}
}
