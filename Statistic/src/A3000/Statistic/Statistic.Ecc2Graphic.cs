/*
 * Draws the ECC² statistics chart for a day, week or month onto a Graphics surface, and turns
 * mouse positions over that chart back into times and readings. paintEcc2 reads the rows of the
 * FoundEcc2EmPeriodRows table in the form's data set. It plots temperature and voltage curves and
 * event bars against minutes since the period start, then draws axes, ticks, labels and a colour
 * legend. The mouse-move handler repeats the same start-of-period shifts to find the hovered time,
 * stores it in Ecc2MouseDate and shows the nearest row's values in l_ECC2MouseInfo. The period
 * menu handler later uses that stored time to set the date picker.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;
using static A3000.Statistic.Properties.Texte;

namespace A3000.Statistic
{
	public partial class Statistic : Form
	{
		#region Grafik Ecc2 (ECC² _ ECCH² _ ECCopen)

		/// <summary>
		/// PaintECC2 graphic
		/// </summary>
		/// <param name="MarginsX">int => _PageMargin_X[default: 10pt]</param>
		/// <param name="MarginsY">int => MarginsY[default: 10pt]</param>
		/// <param name="xOffset">int => _GraphicMargin-X[default: 50pt]</param>
		/// <param name="xWidth">int => _SheetWidth</param>
		/// <param name="BoxX">int => _imageWidth</param>
		/// <param name="BoxY">int => _imageHeight</param>
		/// <param name="BoxArgs">System.Drawing.Graphics: PaintEventArgs.Graphics</param>
		public void paintEcc2(int period, int MarginsX, int MarginsY, int xOffset, int xWidth, int BoxX, int BoxY, Graphics BoxArgs)
        {
            // BoxDX and BoxDY are half the length of the axis ticks and also serve as small label
            // offsets. BoxOffsetX and BoxOffsetY inset the plot, with its origin at MarginsX +
            // BoxOffsetX on the baseline MarginsY + BoxY - BoxOffsetY. Data and columns span BoxX
            // - 3*BoxOffsetX pixels across and BoxY - 3*BoxOffsetY up. BoxSPx is the tension
            // passed to DrawCurve, and 0 gives straight segments between points.
            float BoxDX = 5.0f;
			float BoxDY = 5;
            float BoxSPx = 0;
            float BoxOffsetX = 30;
            float BoxOffsetY = 20;
			float BoxLineWidth = 4;
            float BoxX_1, BoxY_1, BoxY1, BoxY2;
            float BoxY_2, BoxX1_2, BoxY1_2, BoxY_3;
            float BoxDoffset;
            int intMinutes;
            int TimeToShow;
            int Tspan;
            string TimeSpanToShow;
            // period selects the column layout: intMinutes is the number of columns, TimeToShow
            // the hours per column and Tspan the columns per labelled tick. A day has 24 one-hour
            // columns, a week has 28 six-hour columns labelled every 4 (one label per day), and a
            // month has 31 day columns. In each case intMinutes*TimeToShow*60 gives the minutes on
            // the x axis: 1440, 10080 or 44640. Any other value falls back to the day layout.
            switch (period)
            {
                case 0:
                    intMinutes = 24;
                    TimeToShow = 1;
                    Tspan = 1;
                    TimeSpanToShow = Hours;
                    break;
                case 1:
                    intMinutes = 7 * 4;
                    TimeToShow = 6;
                    Tspan = 4;
                    TimeSpanToShow = Days;
                    break;
                case 2:
                    intMinutes = 31;
                    TimeToShow = 24;
                    Tspan = 1;
                    TimeSpanToShow = Days;
                    break;
                default:
                    intMinutes = 24;
                    TimeToShow = 1;
                    Tspan = 1;
                    TimeSpanToShow = Hours;
                    break;
            }
            // Column width in pixels; for example, BoxX 1000 gives (1000 - 90)/24 ≈ 37.9 px per
            // hour on a day chart. The loop runs to intMinutes inclusive so the right edge also
            // gets a line, while column boundary 0 is skipped.
            BoxDoffset = (BoxX - 3 * BoxOffsetX) / (float)intMinutes;
            for (int ii = 0; ii < intMinutes + 1; ii++)
			{
                BoxX_1 = MarginsX + BoxOffsetX + ii * BoxDoffset;
                BoxY_1 = MarginsX + BoxOffsetX + ii * BoxDoffset;
                BoxY1 = MarginsY + BoxY - BoxOffsetY + BoxDY;
                BoxY2 = MarginsY + BoxY - BoxOffsetY - BoxDY;
                if (ii != 0 && ii % 1 == 0)
                {
                    // Each grid line runs from BoxDY above the baseline up to BoxOffsetY plus four
                    // line widths below the top margin.
                    BoxArgs.DrawLine(new Pen(Brushes.Gainsboro), BoxX_1, BoxY2, BoxY_1, MarginsY + BoxOffsetY + (BoxLineWidth * 4));                   //vertikale Linien einzeichnen 
                }
            }
            // Height of each of the ten horizontal grid divisions; each division is 10 units on
            // the temperature scale, so the top line stands for 100.
            BoxDoffset = (BoxY - 3 * BoxOffsetY) / 10.0f;
            using(StringFormat sfR = new StringFormat())
            using (Font ArialVB = new Font("Verdana", 7))
			for (int ii = 0; ii < 11; ii++)
			{
                BoxX_1 = MarginsX + BoxOffsetX - xOffset - BoxDX;
                BoxY_1 = MarginsX + BoxOffsetX - xOffset + BoxDX;
                BoxY1 = MarginsY + BoxY - (BoxOffsetY + ii * BoxDoffset); ;
                BoxY2 = MarginsY + BoxY - (BoxOffsetY + ii * BoxDoffset); ;
                if (ii != 0 && ii % 1 == 0)
                {
                    string BoxtemperatureString = (ii * 10).ToString();
                    sfR.Alignment = StringAlignment.Far;
                    sfR.LineAlignment = StringAlignment.Center;
                    // Horizontal grid lines start just right of the y axis, which sits xOffset
                    // left of the plot origin, and end at the plot's right edge. Level 0 is
                    // skipped because the x axis is drawn there later.
                    BoxArgs.DrawLine(new Pen(Brushes.Gainsboro), BoxY_1, BoxY2, MarginsX + BoxX - BoxOffsetX, BoxY1);                                           //horizontale Linien ymin
                }
            }
            #region Graphendarstellung
            // Curves and event bars are drawn only with at least two rows, since the event loop
            // compares each row with its predecessor and the title reads the second row.
            if (dataSetStatistic.Tables.Contains("FoundEcc2EmPeriodRows") && dataSetStatistic.Tables["FoundEcc2EmPeriodRows"].Rows.Count > 1)
            {
                DataTable dtEM = dataSetStatistic.Tables["FoundEcc2EmPeriodRows"];
                // Tdiv is pixels per minute of the period, TempDiv maps 0..100 onto the plot
                // height and Spanung maps 0..50 volts onto the same height, so 100 °C and 50 VDC
                // share the top line. For example, a 910 px wide day plot gives Tdiv = 910/1440 ≈
                // 0.63 px per minute.
                float Tdiv = (BoxX - 3 * BoxOffsetX) / (float)((intMinutes * TimeToShow * 60));
                float TempDiv = (BoxY - 3 * BoxOffsetY) / (50.0f * 2);                                                  //(ymin)
                float Spanung = (BoxY - 3 * BoxOffsetY) / 50.0f;                                                        //(ymin)
                // drFirst and drLast bound the time window, and hygiene event timestamps outside
                // it are not drawn.
                DataRow drFirst = dtEM.Rows[0];
                DataRow drLast = dtEM.Rows[dtEM.Rows.Count - 1];
                // All x positions are minutes since midnight of this start day. A week starts on
                // the Monday on or before the day, so a Sunday goes back six days.
                // A month starts on day 1. The hover handler uses the same shifts, so mouse dates
                // line up with the drawing.
                DateTime DateTimeToUse = new DateTime(((DateTime)drFirst["DATETIME"]).Year, ((DateTime)drFirst["DATETIME"]).Month, ((DateTime)drFirst["DATETIME"]).Day);
                if (period == 1)
                    DateTimeToUse = DateTimeToUse.AddDays(-(((int)DateTimeToUse.DayOfWeek + 6) % 7));
                if (period == 2)
                    DateTimeToUse = DateTimeToUse.AddDays(1 - DateTimeToUse.Day);
                // The caption is right-aligned to the top-right corner. It uses the second row's
                // date and EM serial and name, and the ECC name comes from the cbEcc2Eccs combo
                // box text.
                BoxX_1 = MarginsX + xWidth - xOffset - BoxOffsetX;
                BoxY_1 = MarginsY + (BoxOffsetY * 1);
                DataRow dr = dtEM.Rows[1];
                using (StringFormat sfL1 = new StringFormat())
                using (Font ArialYB9 = new Font("Verdana", 7))
                {
                    sfL1.Alignment = StringAlignment.Far;
                    sfL1.LineAlignment = StringAlignment.Far;
                    string sLege = ReadingDate + " : " + ((DateTime)dr["DATETIME"]).ToShortDateString() + "    " + "ECC : " + cbEcc2Eccs.Text + "    " + "EM : [" + dr["EM_SERIAL"].ToString() + "]  " + dr["EM_NAME"].ToString();
                    BoxArgs.DrawString(sLege, ArialYB9, Brushes.Black, BoxX_1, BoxY_1, sfL1);                       //Garphentitel aus Daten
                }
                // Each step compares a row with the one before it. A row with an empty EM_SERIAL
                // on either side skips the step, so no event is drawn across such a gap. minutes
                // is the whole-day offset of the current row from DateTimeToUse, and each event's
                // clock time is added to it.
                for (int ii = 1; ii < dtEM.Rows.Count; ii++)
                {
                    DataRow drOld = dtEM.Rows[ii - 1];
                    DataRow drCurr = dtEM.Rows[ii];
                    if (drOld["EM_SERIAL"].ToString() == string.Empty) continue;
                    if (drCurr["EM_SERIAL"].ToString() == string.Empty) continue;
                    DateTime dt = (DateTime)drCurr["DATETIME"];
                    TimeSpan diff = new DateTime(dt.Year, dt.Month, dt.Day) - DateTimeToUse;
                    int minutes = (int)diff.TotalMinutes;
                    PointF LeftPoint = new PointF();
                    PointF RightPoint = new PointF();
                    // A pink bar one grid division high (10 units times TempDiv) marks a
                    // LAST_HYGFIX timestamp that advanced since the previous row and lies between
                    // the first and last row times. Its x uses the current row's day plus only the
                    // clock time of LAST_HYGFIX: a row two days after the week start with
                    // LAST_HYGFIX at 13:30 lands at 2880 + 810 = 3690 minutes.
                    if ((DateTime)drCurr["LAST_HYGFIX"] > (DateTime)drOld["LAST_HYGFIX"] && (DateTime)drCurr["LAST_HYGFIX"] >= (DateTime)drFirst["DATETIME"] && (DateTime)drCurr["LAST_HYGFIX"] <= (DateTime)drLast["DATETIME"])
                    {
                        float LastFixValue = (float)minutes + ((DateTime)drCurr["LAST_HYGFIX"]).Hour * 60 + ((DateTime)drCurr["LAST_HYGFIX"]).Minute;
                        float LastFixHeight = 10.0f;
                        RightPoint.X = MarginsX + BoxOffsetX + LastFixValue * Tdiv;
                        RightPoint.Y = MarginsY + BoxY - BoxOffsetY - (LastFixHeight * TempDiv);
                        LeftPoint.X = MarginsX + BoxOffsetX + LastFixValue * Tdiv;
                        LeftPoint.Y = MarginsY + BoxY - BoxOffsetY;

                        BoxArgs.DrawLine(new Pen(Brushes.Pink, BoxLineWidth), LeftPoint, RightPoint);
                    }
                    // Same rule, position and height for LAST_HYGDYN, drawn in aqua.
                    if ((DateTime)drCurr["LAST_HYGDYN"] > (DateTime)drOld["LAST_HYGDYN"] && (DateTime)drCurr["LAST_HYGDYN"] >= (DateTime)drFirst["DATETIME"] && (DateTime)drCurr["LAST_HYGDYN"] <= (DateTime)drLast["DATETIME"])
                    {
                        float LastFixValue = (float)minutes + ((DateTime)drCurr["LAST_HYGDYN"]).Hour * 60 + ((DateTime)drCurr["LAST_HYGDYN"]).Minute;
                        float LastFixHeight = 10;
                        RightPoint.X = MarginsX + BoxOffsetX + LastFixValue * Tdiv;
                        RightPoint.Y = MarginsY + BoxY - BoxOffsetY - (LastFixHeight * TempDiv);
                        LeftPoint.X = MarginsX + BoxOffsetX + LastFixValue * Tdiv;
                        LeftPoint.Y = MarginsY + BoxY - BoxOffsetY;

                        BoxArgs.DrawLine(new Pen(Brushes.Aqua, BoxLineWidth), LeftPoint, RightPoint);
                    }
                    // TDstart is the step where TD_PHASE leaves 0, and TDok is a row back in phase
                    // 0 whose LAST_TD advanced. A start is marked in black at the row's own time.
                    // A finished run is marked at its LAST_TD clock time, green when LAST_TDSUCC
                    // is "OK" and red otherwise. Both bars are one grid division high.
                    bool TDstart = ((int)drCurr["TD_PHASE"] > 0) && ((int)drOld["TD_PHASE"] == 0);
                    bool TDok = ((int)drCurr["TD_PHASE"] == 0) && ((DateTime)drCurr["LAST_TD"] > (DateTime)drOld["LAST_TD"]);
                    PointF TDfix = new PointF();
                    if (((TDstart == true)) || (TDok == true))
                    {
                        float LastTDvalue = TDstart ? (float)minutes + ((DateTime)drCurr["DATETIME"]).Hour * 60 + ((DateTime)drCurr["DATETIME"]).Minute : (float)minutes + ((DateTime)drCurr["LAST_TD"]).Hour * 60 + ((DateTime)drCurr["LAST_TD"]).Minute; ;
                        float LastTDheight = 10.0f;
                        TDfix.X = MarginsX + BoxOffsetX + LastTDvalue * Tdiv;
                        TDfix.Y = MarginsY + BoxY - BoxOffsetY - (LastTDheight * TempDiv);
                        RightPoint.X = MarginsX + BoxOffsetX + LastTDvalue * Tdiv;
                        RightPoint.Y = MarginsY + BoxY - BoxOffsetY;
                        Brush LastTDcolor = TDstart ? Brushes.Black : ((string)drCurr["LAST_TDSUCC"] == "OK") ? Brushes.LimeGreen : Brushes.Red;

                        BoxArgs.DrawLine(new Pen(LastTDcolor, BoxLineWidth), RightPoint, TDfix);
                    }
                }
                // The Ecc2Graph table must already exist in the data set with a schema that
                // accepts the imported rows. It is used as a scratch buffer and emptied before the
                // loop and after each run.
                DataTable dtTemp = dataSetStatistic.Tables["Ecc2Graph"];
                dtTemp.Rows.Clear();
                // Rows are gathered into runs separated by rows with an empty EM_SERIAL, and a run
                // is plotted when such a row or the last row is reached. For rows A, B, gap, C, D,
                // E the curves are A–B and C–D–E. A run of one row is dropped because DrawCurve
                // needs two points. ii is incremented on read, so ii == Count marks the last row.
                for (int ii = 0; ii < dtEM.Rows.Count; )
                {
                    DataRow dr1 = dtEM.Rows[ii++];
                    if (dr1["EM_SERIAL"].ToString() != string.Empty)
                    {
                        dtTemp.ImportRow(dr1);
                    }
                    if (dr1["EM_SERIAL"].ToString() == string.Empty || ii == dtEM.Rows.Count)
                    {
                        if (dtTemp.Rows.Count > 1)
                        {
                            int kk = 0;
                            // Voltage curve in gray; negative voltages are drawn at 0, and the
                            // cast needs OP_VOLTAGE to hold a float. Each point's x is the row's
                            // whole-day offset plus its clock time in minutes, times Tdiv.
                            PointF[] VoltageCurvePoint = new PointF[dtTemp.Rows.Count];
                            foreach (DataRow drY in dtTemp.Rows)
                            {
                                DateTime CurrentDateTime = (DateTime)drY["DATETIME"];
                                TimeSpan CurrentTimeSpan = new DateTime(CurrentDateTime.Year, CurrentDateTime.Month, CurrentDateTime.Day) - DateTimeToUse;
                                float CurrentMinutesVal = ((int)CurrentTimeSpan.TotalMinutes) + ((DateTime)drY["DATETIME"]).Hour * 60 + ((DateTime)drY["DATETIME"]).Minute;
                                float CurrentSpanungVal = (float)drY["OP_VOLTAGE"] > 0 ? (float)drY["OP_VOLTAGE"] : 0;
                                VoltageCurvePoint[kk].X = MarginsX + BoxOffsetX + CurrentMinutesVal * Tdiv;
                                VoltageCurvePoint[kk++].Y = MarginsY + BoxY - BoxOffsetY - CurrentSpanungVal * Spanung;
                            }
                            BoxArgs.DrawCurve(new Pen(Brushes.Gray), VoltageCurvePoint, (float)BoxSPx);
                            // TEMP2 and TEMP1 are stored as text and parsed with Culture_de and
                            // NumberStyles.Number, and text that does not parse is plotted at 0.
                            // TEMP2 is drawn in blue and TEMP1 afterwards in red, so red lies on
                            // top where they overlap.
                            NumberStyles style = NumberStyles.Number;
                            int jj = 0;
                            PointF[] Temp2CurvePoint = new PointF[dtTemp.Rows.Count];
                            foreach (DataRow drY in dtTemp.Rows)
                            {
                                DateTime CurrentDateTime = (DateTime)drY["DATETIME"];
                                TimeSpan CurrentTimeSpan = new DateTime(CurrentDateTime.Year, CurrentDateTime.Month, CurrentDateTime.Day) - DateTimeToUse;
                                float CurrentMinutesVal = ((int)CurrentTimeSpan.TotalMinutes) + ((DateTime)drY["DATETIME"]).Hour * 60 + ((DateTime)drY["DATETIME"]).Minute;

                                float CurrentTempVal = float.TryParse(((string)drY["TEMP2"]), style, Culture_de, out float number) ? number : 0f;

                                Temp2CurvePoint[jj].X = MarginsX + BoxOffsetX + CurrentMinutesVal * Tdiv;
                                Temp2CurvePoint[jj++].Y = MarginsY + BoxY - BoxOffsetY - CurrentTempVal * TempDiv;
                            }
                            BoxArgs.DrawCurve(new Pen(Brushes.Blue), Temp2CurvePoint, (float)BoxSPx);
                            int jjj = 0;
                            PointF[] Temp1CurvePoint = new PointF[dtTemp.Rows.Count];
                            foreach (DataRow drY in dtTemp.Rows)
                            {
                                DateTime CurrentDateTime = (DateTime)drY["DATETIME"];
                                TimeSpan CurrentTimeSpan = new DateTime(CurrentDateTime.Year, CurrentDateTime.Month, CurrentDateTime.Day) - DateTimeToUse;
                                float CurrentMinutesVal = ((int)CurrentTimeSpan.TotalMinutes) + ((DateTime)drY["DATETIME"]).Hour * 60 +((DateTime)drY["DATETIME"]).Minute;

                                float CurrentTempVal = float.TryParse(((string)drY["TEMP1"]), style, Culture_de, out float number) ? number : 0f;

                                Temp1CurvePoint[jjj].X = MarginsX + BoxOffsetX + CurrentMinutesVal * Tdiv;
                                Temp1CurvePoint[jjj++].Y = MarginsY + BoxY - BoxOffsetY - CurrentTempVal * TempDiv;
                            }
                            BoxArgs.DrawCurve(new Pen(Brushes.Red), Temp1CurvePoint, (float)BoxSPx);
                        }
                        dtTemp.Rows.Clear();
                    }
                }
            }
            #endregion

            #region    Achsendarstellung
            //## Achse x
            BoxX_1 = MarginsX + BoxOffsetX;
            // The x axis runs from the plot origin to its right edge at the baseline; despite its
            // name, BoxY_1 holds an x coordinate here. The period's unit caption is centred on the
            // axis end, 2*BoxDY below it.
            BoxY_1 = MarginsX + BoxX - BoxOffsetX;
            BoxY1 = MarginsY + BoxY - BoxOffsetY;
			BoxY2 = MarginsY + BoxY - BoxOffsetY;
			    //X-Achse zeichnen von Start bis Start
			BoxArgs.DrawLine(new Pen(Brushes.Black), BoxX_1, BoxY1, BoxY_1, BoxY2);

			using (Font ArialYB1 = new Font("Verdana", 7))
			using (StringFormat sfCY = new StringFormat())
			{
				sfCY.Alignment = StringAlignment.Center;
				sfCY.LineAlignment = StringAlignment.Center;
				BoxArgs.DrawString("[" + TimeSpanToShow + "]", ArialYB1, Brushes.Black, BoxY_1, BoxY2 + (BoxDY * 2), sfCY);
			}

			// One tick per column boundary, both ends included. On a week chart the ticks at
			// multiples of Tspan (day boundaries) are black, and the 6-hour ticks between them are
			// light gray.
			BoxDoffset = (BoxX - 3 * BoxOffsetX) / (float)intMinutes;
            for (int ii = 0; ii < intMinutes + 1; ii++)
			{
                float BoxX_2 = MarginsX + BoxOffsetX + ii * BoxDoffset;
                BoxY_2 = MarginsX + BoxOffsetX + ii * BoxDoffset;
                BoxY1_2 = MarginsY + BoxY - BoxOffsetY + BoxDY;
                BoxY_3 = MarginsY + BoxY - BoxOffsetY - BoxDY;
                switch (period)
				{
                    case 0:
                        BoxArgs.DrawLine(new Pen(Brushes.Black), BoxX_2, BoxY1_2, BoxY_2, BoxY_3);
                        break;
                    case 1:
						if (ii % Tspan == 0)
						{
							BoxArgs.DrawLine(new Pen(Brushes.Black), BoxX_2, BoxY1_2, BoxY_2, BoxY_3);
						}
						else
						{
							BoxArgs.DrawLine(new Pen(Brushes.Gainsboro), BoxX_2, BoxY1_2, BoxY_2, BoxY_3);
						}
                        break;
                    case 2:
                        BoxArgs.DrawLine(new Pen(Brushes.Black), BoxX_2, BoxY1_2, BoxY_2, BoxY_3);
                        break;
					default:
                        BoxArgs.DrawLine(new Pen(Brushes.Black), BoxX_2, BoxY1_2, BoxY_2, BoxY_3);
                        break;
				}
                // Labels sit at every Tspan-th tick. Day charts show "01".."24" on the tick. On
                // week charts ii/Tspan runs 1..7 and each WeakShort entry sits two columns left of
                // the day boundary, in the middle of the day just ended, so WeakShort needs at
                // least eight entries. Month charts show "01".."31" half a column left, centred
                // over the day.
                if (ii != 0 && (ii % Tspan) == 0)
				{
					string BoxtimeCaption = (ii / Tspan).ToString("00");
                    using(StringFormat sfC = new StringFormat())
                    using(Font ArialYB4 = new Font("Verdana", 7))
                    {
						sfC.Alignment = StringAlignment.Center;
                        sfC.LineAlignment = StringAlignment.Center;
                        switch (period)
                        {
                            case 1:
                                BoxArgs.DrawString(WeakShort[(ii / Tspan)], ArialYB4, Brushes.Black, BoxY_2 - BoxDoffset * 2, BoxY1_2 + BoxDY, sfC);   //Zeitreihenbeschriftung |  kv 11 / 21
                                break;
                            case 2:
                                BoxArgs.DrawString(BoxtimeCaption, ArialYB4, Brushes.Black, BoxY_2 - BoxDoffset / 2, BoxY1_2 + BoxDY, sfC);   //Zeitreihenbeschriftung |  kv 11 / 21
                                break;
                            default:
                                BoxArgs.DrawString(BoxtimeCaption, ArialYB4, Brushes.Black, BoxY_2, BoxY1_2 + BoxDY, sfC);   //Zeitreihenbeschriftung |  kv 11 / 21
                                break;
                        }
					}
				}
			}
            // Legend row at the top left: each entry starts where the earlier ones end, using
            // running sums of MeasureString widths. The last entry is not measured since nothing
            // follows it, and each entry's brush matches its curve or bar colour.
            BoxX_1 = MarginsX + BoxOffsetX - xOffset + BoxDX;
            BoxY_1 = MarginsY + BoxOffsetY + 2;
            using (Font ArialYB1L = new Font("Verdana", 7))
            using (StringFormat sfLC = new StringFormat())
            {
                sfLC.Alignment = StringAlignment.Near;
                sfLC.LineAlignment = StringAlignment.Near;
                float Temp1letgendsize = BoxArgs.MeasureString("[" + Temp1_red + "]", ArialYB1L).Width;
                float Temp2letgendsize = Temp1letgendsize + BoxArgs.MeasureString("[" + Temp2_blue + "]", ArialYB1L).Width;
                float SpannunglegendSize = Temp2letgendsize + BoxArgs.MeasureString("[" + Voltage_grey + "]", ArialYB1L).Width;
                float HygFixLegendSize = SpannunglegendSize + BoxArgs.MeasureString("[" + HygflashFix_pink + "]", ArialYB1L).Width;
                float HygDynLegendSize = HygFixLegendSize + BoxArgs.MeasureString("[" + HygflashDyn_aqua + "]", ArialYB1L).Width;
                float TDstartLegendSize = HygDynLegendSize + BoxArgs.MeasureString("[" + TDstart_black + "]", ArialYB1L).Width;
                float TDokYesLegendSize = TDstartLegendSize + BoxArgs.MeasureString("[" + TDokYes_green + "]", ArialYB1L).Width;

                BoxArgs.DrawString("[" + Temp1_red + "]", ArialYB1L, Brushes.Red, BoxX_1, BoxY_1, sfLC);
                BoxArgs.DrawString("[" + Temp2_blue + "]", ArialYB1L, Brushes.Blue, BoxX_1 + Temp1letgendsize, BoxY_1, sfLC);
                BoxArgs.DrawString("[" + Voltage_grey + "]", ArialYB1L, Brushes.Gray, BoxX_1 + Temp2letgendsize, BoxY_1, sfLC);
                BoxArgs.DrawString("[" + HygflashFix_pink + "]", ArialYB1L, Brushes.HotPink, BoxX_1 + SpannunglegendSize, BoxY_1, sfLC);
                BoxArgs.DrawString("[" + HygflashDyn_aqua + "]", ArialYB1L, Brushes.Aqua, BoxX_1 + HygFixLegendSize, BoxY_1, sfLC);
                BoxArgs.DrawString("[" + TDstart_black + "]", ArialYB1L, Brushes.Black, BoxX_1 + HygDynLegendSize, BoxY_1, sfLC);
                BoxArgs.DrawString("[" + TDokYes_green + "]", ArialYB1L, Brushes.LimeGreen, BoxX_1 + TDstartLegendSize, BoxY_1, sfLC);
                BoxArgs.DrawString("[" + TDokNot_red + "]", ArialYB1L, Brushes.Red, BoxX_1 + TDokYesLegendSize, BoxY_1, sfLC);
            }

            //Temperaturskala
            //## Achse y
            BoxY_1 = MarginsX + BoxOffsetX - xOffset;
            BoxY_2 = MarginsX + BoxOffsetX - xOffset;
            BoxY1 = MarginsY + BoxOffsetY;
            BoxY2 = MarginsY + BoxY - BoxOffsetY;
            //Y-Achse zeichnen bis Start
            BoxArgs.DrawLine(new Pen(Brushes.Black), BoxY_2, BoxY1, BoxY_1, BoxY2);



            #region Sp&Grad 
            // "[°C]" is right-aligned just left of the axis top, and the shared scale note starts
            // just right of it.
            using (Font ArialB = new Font("Verdana", 7))
            using (StringFormat sfKLBL = new StringFormat())
            {
                sfKLBL.Alignment = StringAlignment.Far;
                sfKLBL.LineAlignment = StringAlignment.Far;
                BoxArgs.DrawString("[°C]",
                       ArialB, Brushes.Black, (float)BoxY_2 - BoxDY, (float)BoxY1, sfKLBL);
            }

            using (Font ArialB2 = new Font("Verdana", 7))
            using (StringFormat sfLBL = new StringFormat())
            {
                sfLBL.Alignment = StringAlignment.Near;
                sfLBL.LineAlignment = StringAlignment.Far;
                BoxArgs.DrawString("[100°C --> 50VDC]",
                ArialB2, Brushes.Black, BoxY_2 + BoxDX, BoxY1, sfLBL);
            }
            #endregion

            // Eleven ticks for 0..100 in steps of 10; labels skip 0 and are right-aligned at each
            // tick's left end.
            BoxDoffset = (BoxY - 3 * BoxOffsetY) / 10.0f;
            for (int ii = 0; ii < 11; ii++)
			{
                float BoxX1 = MarginsX + BoxOffsetX - xOffset - BoxDX;
                BoxX1_2 = MarginsX + BoxOffsetX - xOffset + BoxDX;
                BoxY1_2 = MarginsY + BoxY - (BoxOffsetY + ii * BoxDoffset);
                BoxY_3 = MarginsY + BoxY - (BoxOffsetY + ii * BoxDoffset);
                BoxArgs.DrawLine(new Pen(Brushes.Black), BoxX1, BoxY1_2, BoxX1_2, BoxY_3);                                                                   //kleine Striche an Y-Achse
                if (ii != 0 && ii % 1 == 0)
                {
                    string BoxtemperatureString = (ii * 10).ToString();
                    using(StringFormat sfR1 = new StringFormat())
                    using(Font ArialB1 = new Font("Verdana", 7))
                    {
                        sfR1.Alignment = StringAlignment.Far;
                        sfR1.LineAlignment = StringAlignment.Center;
                        BoxArgs.DrawString(BoxtemperatureString, ArialB1, Brushes.Black, BoxX1, BoxY_3, sfR1);                                              //Beschriftung ymin
                    }
                }
            }

            // Dash-dot line at grid level 6, which is 60 on the temperature scale and 30 VDC on
            // the voltage scale.
            BoxX1_2 = MarginsX + BoxOffsetX - xOffset + BoxDX;
            BoxY1_2 = MarginsY + BoxY - (BoxOffsetY + 6 * BoxDoffset);
            BoxY_3 = MarginsY + BoxY - (BoxOffsetY + 6 * BoxDoffset);
            Pen penStripped = new Pen(Brushes.Goldenrod);
            penStripped.DashStyle = DashStyle.DashDot;
            penStripped.DashPattern = new float[] { 8.0F, 4.0F, 2.0F, 4.0F };
            BoxArgs.DrawLine(penStripped, BoxX1_2, BoxY_3, BoxX - BoxOffsetX, BoxY1_2);
            #endregion
        }
        #endregion

		#region Ecc2MouseEvent

        /// <summary>
        /// Converts the mouse x into a time within the selected period, stores it in Ecc2MouseDate
        /// and shows the nearest data row's values in l_ECC2MouseInfo; outside the period the label
        /// is hidden.
        /// </summary>
        private void pictureBoxEcc2_MouseMove(object sender, MouseEventArgs e)
        {
            // The 31-pixel shift and the width less 90 stand for the plot's left edge and width,
            // so the hover time matches the drawing only while paintEcc2's margins agree with
            // them. Example: width 1090 on a day chart gives 1000/1440 px per minute, so e.X 331
            // maps to 300*1.44 = 432 minutes, 07:12.
            float MouseMarginX = e.X - 20 - 11;
            float drawHeight = pictureBoxEcc2.Width - 90;
            float PointPerMinute = 0.0f;
            DateTime startDateTime;
            DateTime endDateTime;
            string s_Temp1 = "...";
            string s_Temp2 = "...";
            string s_Voltage = "...";
            int imouseTime;
            // Period starts follow paintEcc2: the day, the Monday on or before it, or the first of
            // the month. The month scale always assumes 31 days like the drawing, while
            // endDateTime uses the real month length, so in a 30-day month the last column maps
            // past the end and hides the label.
            switch (cbEcc2Period.SelectedIndex)
            {
                case 0:
                    startDateTime = dtpEcc2Date.Value.Date;
                    endDateTime = startDateTime.AddDays(1);
                    PointPerMinute = (float)drawHeight / (24.0f * 60.0f);
                    break;
                case 1:
                    DateTime TempDateTime_1 = dtpEcc2Date.Value;
                    startDateTime = TempDateTime_1.Date.AddDays(-(((int)dtpEcc2Date.Value.DayOfWeek + 6) % 7));
                    endDateTime = startDateTime.AddDays(7);
                    PointPerMinute = (float)drawHeight / (7.0f * 24.0f * 60.0f);
                    break;
                case 2:
                    DateTime TempDateTime_2 = dtpEcc2Date.Value;
                    startDateTime = TempDateTime_2.Date.AddDays((1 - (dtpEcc2Date.Value.Day)));
                    endDateTime = startDateTime.AddDays(DateTime.DaysInMonth(dtpEcc2Date.Value.Year, dtpEcc2Date.Value.Month));
                    PointPerMinute = (float)drawHeight / (31.0f * 24.0f * 60.0f);
                    break;

                default:           //day
                    startDateTime = dtpEcc2Date.Value.Date;
                    endDateTime = startDateTime.AddDays(1);
                    PointPerMinute = (float)drawHeight / (24.0f * 60.0f);
                    break;
            }
            // Ecc2MouseDate is set before the range check, so it also keeps out-of-range times,
            // such as times before the start when e.X is under 31.
            imouseTime = (int)((float)MouseMarginX / PointPerMinute);
            Ecc2MouseDate = startDateTime.AddMinutes(imouseTime);
            if (Ecc2MouseDate >= startDateTime && Ecc2MouseDate < endDateTime)
            {
                if (dataSetStatistic.Tables.Contains("FoundEcc2EmPeriodRows") && dataSetStatistic.Tables["FoundEcc2EmPeriodRows"].Rows.Count > 1)
                {
                    DataTable dt = dataSetStatistic.Tables["FoundEcc2EmPeriodRows"];
                    // Finds the first pair of neighbouring rows that brackets the hovered time and
                    // reports the nearer one; at equal distance the later row wins. DBNull values
                    // give an empty string and show as "...". Voltages are formatted with one
                    // decimal and at least two integer digits.
                    for (int i = 0; i < dt.Rows.Count - 1; i++)
                    {
                        DataRow obj1 = dt.Rows[i];
                        DataRow obj2 = dt.Rows[i + 1];
                        DateTime date1 = (DateTime)obj1["DATETIME"];
                        DateTime date2 = (DateTime)obj2["DATETIME"];
                        if (Ecc2MouseDate >= date1 && Ecc2MouseDate <= date2)
                        {
                            if (Ecc2MouseDate - date1 < date2 - Ecc2MouseDate)
                            {
                                s_Temp1 = obj1["TEMP1"].ToString() != "" ? obj1["TEMP1"].ToString() : "...";
                                s_Temp2 = obj1["TEMP2"].ToString() != "" ? obj1["TEMP2"].ToString() : "...";
                                s_Voltage = obj1["OP_VOLTAGE"].ToString() != "" ? ((float)obj1["OP_VOLTAGE"]).ToString("00.0") : "...";
                                break;
                            }
                            s_Temp1 = obj2["TEMP1"].ToString() != "" ? obj2["TEMP1"].ToString() : "...";
                            s_Temp2 = obj2["TEMP2"].ToString() != "" ? obj2["TEMP2"].ToString() : "...";
                            s_Voltage = obj2["OP_VOLTAGE"].ToString() != "" ? ((float)obj2["OP_VOLTAGE"]).ToString("00.0") : "...";
                            break;
                        }
                    }
                }
                l_ECC2MouseInfo.Visible = true;
                // Shows the date and HH:MM, then the Temp1, Temp2 and Voltage resource labels,
                // each with its picked value or "...".
                string info = string.Format("{0} {1}:{2} / {3} = {4}°C / {5} = {6}°C / {7} = {8}VDC", Ecc2MouseDate.Date.ToShortDateString(), Ecc2MouseDate.Hour.ToString("D2"), Ecc2MouseDate.Minute.ToString("D2"), Temp1, s_Temp1, Temp2, s_Temp2, Voltage, s_Voltage);
                l_ECC2MouseInfo.Text = info;
            }
            else
            {
                l_ECC2MouseInfo.Visible = false;
            }
        }

        /// <summary>
        /// Shows the label before any move has updated it, so its text is whatever the last move
        /// set.
        /// </summary>
        private void pictureBoxEcc2_MouseEnter(object sender, EventArgs e)
        {
            l_ECC2MouseInfo.Visible = true;
        }

        private void pictureBoxEcc2_MouseLeave(object sender, EventArgs e)
        {
            l_ECC2MouseInfo.Visible = false;
        }

        /// <summary>
        /// Sets the period from the chosen menu item's name, then sets the date picker to the day
        /// of Ecc2MouseDate, the last hovered time. An unmatched name leaves the period unchanged
        /// but still sets the date. sender must be a ToolStripMenuItem or the cast throws.
        /// </summary>
        private void tsmi_ECC2_Period_Click(object sender, EventArgs e)
        {
            switch (((ToolStripMenuItem)sender).Name)
            {
                case "tsmi_ECC2_Period_Day":
                    cbEcc2Period.SelectedIndex = 0;
                    break;
                case "tsmi_ECC2_Period_Week":
                    cbEcc2Period.SelectedIndex = 1;
                    break;
                case "tsmi_ECC2_Period_Month":
                    cbEcc2Period.SelectedIndex = 2;
                    break;
            }
            dtpEcc2Date.Value = Ecc2MouseDate.Date;
        }
        #endregion

        /// <summary>
        /// Disposes the designer's component container only when called through Dispose rather than
        /// a finalizer, then lets the base form release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
    }
}
