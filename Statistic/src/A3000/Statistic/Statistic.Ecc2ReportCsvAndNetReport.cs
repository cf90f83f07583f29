/*
 * Prints the "ReportEcc2" table page by page, exports it as tab-separated text, and builds network
 * reports for the Statistic form. Ecc2Report_PrintRaws runs once per printed page. It picks a
 * column layout from ActReportInfo.ContentIndex and draws rows starting at ActPrintInfo.PrintRaw
 * until the page fills. It then stores where to resume in that shared object and sets
 * HasMorePages. ReportEcc2ToCSV asks for a file name and hands the writing to WriteReportEcc2ToCSV
 * through WriteReport, passing a content key that selects the columns. ReportNet fills the report
 * for the current module or for every module in cbNetEms, then sends a non-empty "ReportNet" table
 * to CSV, text or printer.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using A3000.Statistic.Properties;

namespace A3000.Statistic
{
	public partial class Statistic : Form
    {
		/// <summary>
		/// Draws one page of the Ecc2 report and is called once per print-page event. The top of
		/// the page comes from ActPrintInfo.PrintLine and the first row from ActPrintInfo.PrintRaw.
		/// Each page repeats the column header and rule, and the page number is drawn last.
		/// PrintLine is reset in the finally block, so only the first page can start below the top
		/// margin.
		/// </summary>
		private void Ecc2Report_PrintRaws(PrintPageEventArgs ReportPageEvent)
		{
			DataTable dataTable = dataSetStatistic.Tables["ReportEcc2"];
			Graphics graphics = ReportPageEvent.Graphics;
			// stringFormat left-aligns text columns, stringFormat2 right-aligns the serial and
			// numeric columns, and stringFormat3 pushes the page number to the bottom of its
			// rectangle.
			StringFormat stringFormat = new StringFormat();
			stringFormat.Alignment = StringAlignment.Near;
			StringFormat stringFormat2 = new StringFormat();
			stringFormat2.Alignment = StringAlignment.Far;
			StringFormat stringFormat3 = new StringFormat();
			stringFormat3.LineAlignment = StringAlignment.Far;
			// copyFrom is the moving cell rectangle. X starts at the left margin and Y at
			// PrintLine, and X and Width change for each column. Its height stays at the full
			// margin-bounds height.
			Rectangle copyFrom = new Rectangle(ReportPageEvent.PageSettings.Margins.Left, ActPrintInfo.PrintLine, ReportPageEvent.MarginBounds.Width, ReportPageEvent.MarginBounds.Height);
			// The margin bounds are grown by two text lines at the top and bottom, so the
			// bottom-aligned page number lands in the bottom margin. For example, with a font
			// height of 15 the rectangle ends 30 units below MarginBounds.Bottom.
			RectangleF copyTo = RectangleF.Inflate(ReportPageEvent.MarginBounds, 0f, (float)(2 * ActPrintInfo.FontRegulare.Height));
			try
			{
				// Values 1 to 4 choose the column layout. Any other value draws no table and only
				// prints the page number.
				switch (ActReportInfo.ContentIndex)
				{
				// Layout 1 has four columns: name, serial, last date and success. Header cells
				// advance X by exactly each column width.
				case 1:
					copyFrom.Width = ActPrintInfo.col_EmName;
					graphics.DrawString(Texte.Col_EmName, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, copyFrom, stringFormat);
					copyFrom.X += ActPrintInfo.col_EmName;
					copyFrom.Width = ActPrintInfo.col_EmSerial;
					graphics.DrawString(Texte.Col_EmSerial, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, copyFrom, stringFormat);
					copyFrom.X += ActPrintInfo.col_EmSerial;
					copyFrom.Width = ActPrintInfo.col_Date;
					graphics.DrawString(Texte.Col_TdLast, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, copyFrom, stringFormat);
					copyFrom.X += ActPrintInfo.col_Date;
					copyFrom.Width = ActPrintInfo.col_TdSuccess;
					graphics.DrawString(Texte.Col_TdSuccess, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, copyFrom, stringFormat);
					// After the header, the code moves down one line and widens the rectangle back
					// to the full margin width. It draws the rule through the middle of that line
					// and then skips the line, so data starts two lines below the header.
					copyFrom.Y += ActPrintInfo.FontRegulare.Height;
					copyFrom.X = ReportPageEvent.PageSettings.Margins.Left;
					copyFrom.Width = ReportPageEvent.MarginBounds.Width;
					graphics.DrawLine(ActPrintInfo.PenLine1, new Point(copyFrom.X, copyFrom.Y + ActPrintInfo.FontRegulare.Height / 2), new Point(copyFrom.X + copyFrom.Width, copyFrom.Y + ActPrintInfo.FontRegulare.Height / 2));
					copyFrom.Y += ActPrintInfo.FontRegulare.Height;
					// Resumes at the row saved by the previous page. The page is full once Y
					// passes the page height minus the top margin; for example, with a height of
					// 1169 and a margin of 100 it breaks when Y > 1069. It then saves the row
					// index and requests another page. HasMorePages is reset to false for each
					// drawn row, so the last page ends the job.
					for (int i2 = ActPrintInfo.PrintRaw; i2 < dataTable.Rows.Count; i2++)
					{
						if (copyFrom.Y > ReportPageEvent.PageSettings.Bounds.Height - ReportPageEvent.PageSettings.Margins.Top)
						{
							ActPrintInfo.PrintRaw = i2;
							ReportPageEvent.HasMorePages = true;
							break;
						}
						ReportPageEvent.HasMorePages = false;
						DataRow dataRow = dataTable.Rows[i2];
						copyFrom.Width = ActPrintInfo.col_EmName;
						// Names longer than 20 characters are cut to 17 characters plus "...",
						// which keeps them at 20. For example, a 25-character name prints as its
						// first 17 characters and an ellipsis.
						if (dataRow["EM_NAME"].ToString().Length > 20)
						{
							graphics.DrawString(dataRow["EM_NAME"].ToString().Substring(0, 17) + "...", ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, copyFrom, stringFormat);
						}
						else
						{
							graphics.DrawString(dataRow["EM_NAME"].ToString(), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, copyFrom, stringFormat);
						}
						// The serial cell is shifted left by col_step and right-aligned. Adding
						// col_step back afterwards puts the next column where its header is. For
						// example, with col_EmName 200, col_step 10 and col_EmSerial 100, the
						// serial spans left+190 to left+290 and the date starts at left+300.
						copyFrom.X += ActPrintInfo.col_EmName - ActPrintInfo.col_step;
						copyFrom.Width = ActPrintInfo.col_EmSerial;
						graphics.DrawString(dataRow["EM_SERIAL"].ToString(), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, copyFrom, stringFormat2);
						copyFrom.X += ActPrintInfo.col_EmSerial + ActPrintInfo.col_step;
						copyFrom.Width = ActPrintInfo.col_Date;
						graphics.DrawString(dataRow["LAST_TD"].ToString(), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, copyFrom, stringFormat);
						copyFrom.X += ActPrintInfo.col_Date;
						copyFrom.Width = ActPrintInfo.col_TdSuccess;
						// Only the exact text "OK" prints TD_OK. Any other value, including an
						// empty or null cell, prints TD_Failed.
						graphics.DrawString((dataRow["LAST_TDSUCC"].ToString() == "OK" ? Texte.TD_OK : Texte.TD_Failed), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, copyFrom, stringFormat);
						copyFrom.Y += ActPrintInfo.FontRegulare.Height;
						copyFrom.X = ReportPageEvent.PageSettings.Margins.Left;
					}
					break;
				// Layout 2 has three columns and shows LAST_HYGFIX under the Col_HyfLast header.
				// Paging and name shortening follow layout 1.
				case 2:
					copyFrom.Width = ActPrintInfo.col_EmName;
					graphics.DrawString(Texte.Col_EmName, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, copyFrom, stringFormat);
					copyFrom.X += ActPrintInfo.col_EmName;
					copyFrom.Width = ActPrintInfo.col_EmSerial;
					graphics.DrawString(Texte.Col_EmSerial, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, copyFrom, stringFormat);
					copyFrom.X += ActPrintInfo.col_EmSerial;
					copyFrom.Width = ActPrintInfo.col_FixHyg;
					graphics.DrawString(Texte.Col_HyfLast, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, copyFrom, stringFormat);
					copyFrom.Y += ActPrintInfo.FontRegulare.Height;
					copyFrom.X = ReportPageEvent.PageSettings.Margins.Left;
					copyFrom.Width = ReportPageEvent.MarginBounds.Width;
					graphics.DrawLine(ActPrintInfo.PenLine1, new Point(copyFrom.X, copyFrom.Y + ActPrintInfo.FontRegulare.Height / 2), new Point(copyFrom.X + copyFrom.Width, copyFrom.Y + ActPrintInfo.FontRegulare.Height / 2));
					copyFrom.Y += ActPrintInfo.FontRegulare.Height;
					for (int j = ActPrintInfo.PrintRaw; j < dataTable.Rows.Count; j++)
					{
						if (copyFrom.Y > ReportPageEvent.PageSettings.Bounds.Height - ReportPageEvent.PageSettings.Margins.Top)
						{
							ActPrintInfo.PrintRaw = j;
							ReportPageEvent.HasMorePages = true;
							break;
						}
						ReportPageEvent.HasMorePages = false;
						DataRow dataRow2 = dataTable.Rows[j];
						copyFrom.Width = ActPrintInfo.col_EmName;
						if (dataRow2["EM_NAME"].ToString().Length > 20)
						{
							graphics.DrawString(dataRow2["EM_NAME"].ToString().Substring(0, 17) + "...", ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, copyFrom, stringFormat);
						}
						else
						{
							graphics.DrawString(dataRow2["EM_NAME"].ToString(), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, copyFrom, stringFormat);
						}
						copyFrom.X += ActPrintInfo.col_EmName - ActPrintInfo.col_step;
						copyFrom.Width = ActPrintInfo.col_EmSerial;
						graphics.DrawString(dataRow2["EM_SERIAL"].ToString(), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, copyFrom, stringFormat2);
						copyFrom.X += ActPrintInfo.col_EmSerial + ActPrintInfo.col_step;
						copyFrom.Width = ActPrintInfo.col_FixHyg;
						graphics.DrawString(dataRow2["LAST_HYGFIX"].ToString(), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, copyFrom, stringFormat);
						copyFrom.Y += ActPrintInfo.FontRegulare.Height;
						copyFrom.X = ReportPageEvent.PageSettings.Margins.Left;
					}
					break;
				// Layout 3 matches layout 2 but shows LAST_HYGDYN under the Col_HydLast header.
				case 3:
					copyFrom.Width = ActPrintInfo.col_EmName;
					graphics.DrawString(Texte.Col_EmName, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, copyFrom, stringFormat);
					copyFrom.X += ActPrintInfo.col_EmName;
					copyFrom.Width = ActPrintInfo.col_EmSerial;
					graphics.DrawString(Texte.Col_EmSerial, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, copyFrom, stringFormat);
					copyFrom.X += ActPrintInfo.col_EmSerial;
					copyFrom.Width = ActPrintInfo.col_DynHyg;
					graphics.DrawString(Texte.Col_HydLast, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, copyFrom, stringFormat);
					copyFrom.Y += ActPrintInfo.FontRegulare.Height;
					copyFrom.X = ReportPageEvent.PageSettings.Margins.Left;
					copyFrom.Width = ReportPageEvent.MarginBounds.Width;
					graphics.DrawLine(ActPrintInfo.PenLine1, new Point(copyFrom.X, copyFrom.Y + ActPrintInfo.FontRegulare.Height / 2), new Point(copyFrom.X + copyFrom.Width, copyFrom.Y + ActPrintInfo.FontRegulare.Height / 2));
					copyFrom.Y += ActPrintInfo.FontRegulare.Height;
					for (int k = ActPrintInfo.PrintRaw; k < dataTable.Rows.Count; k++)
					{
						if (copyFrom.Y > ReportPageEvent.PageSettings.Bounds.Height - ReportPageEvent.PageSettings.Margins.Top)
						{
							ActPrintInfo.PrintRaw = k;
							ReportPageEvent.HasMorePages = true;
							break;
						}
						ReportPageEvent.HasMorePages = false;
						DataRow dataRow3 = dataTable.Rows[k];
						copyFrom.Width = ActPrintInfo.col_EmName;
						if (dataRow3["EM_NAME"].ToString().Length > 20)
						{
							graphics.DrawString(dataRow3["EM_NAME"].ToString().Substring(0, 17) + "...", ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, copyFrom, stringFormat);
						}
						else
						{
							graphics.DrawString(dataRow3["EM_NAME"].ToString(), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, copyFrom, stringFormat);
						}
						copyFrom.X += ActPrintInfo.col_EmName - ActPrintInfo.col_step;
						copyFrom.Width = ActPrintInfo.col_EmSerial;
						graphics.DrawString(dataRow3["EM_SERIAL"].ToString(), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, copyFrom, stringFormat2);
						copyFrom.X += ActPrintInfo.col_EmSerial + ActPrintInfo.col_step;
						copyFrom.Width = ActPrintInfo.col_DynHyg;
						graphics.DrawString(dataRow3["LAST_HYGDYN"].ToString(), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, copyFrom, stringFormat);
						copyFrom.Y += ActPrintInfo.FontRegulare.Height;
						copyFrom.X = ReportPageEvent.PageSettings.Margins.Left;
					}
					break;
				// Layout 4 has ten columns. The counter, runtime, action and operating columns are
				// right-aligned in the rows below.
				case 4:
					copyFrom.Width = ActPrintInfo.col_EmName;
					graphics.DrawString(Texte.Col_EmName, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, copyFrom, stringFormat);
					copyFrom.X += ActPrintInfo.col_EmName;
					copyFrom.Width = ActPrintInfo.col_EmSerial;
					graphics.DrawString(Texte.Col_EmSerial, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, copyFrom, stringFormat);
					copyFrom.X += ActPrintInfo.col_EmSerial;
					copyFrom.Width = ActPrintInfo.col_Counter;
					graphics.DrawString(Texte.Col_A1Counter, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, copyFrom, stringFormat);
					copyFrom.X += ActPrintInfo.col_Counter;
					copyFrom.Width = ActPrintInfo.col_Counter;
					graphics.DrawString(Texte.Col_A2Counter, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, copyFrom, stringFormat);
					copyFrom.X += ActPrintInfo.col_Counter;
					copyFrom.Width = ActPrintInfo.col_Runtime;
					graphics.DrawString(Texte.Col_A1Runtime, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, copyFrom, stringFormat);
					copyFrom.X += ActPrintInfo.col_Runtime;
					copyFrom.Width = ActPrintInfo.col_Runtime;
					graphics.DrawString(Texte.Col_A2Runtime, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, copyFrom, stringFormat);
					copyFrom.X += ActPrintInfo.col_Runtime;
					copyFrom.Width = ActPrintInfo.col_Action;
					graphics.DrawString(Texte.Col_Action1Counter, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, copyFrom, stringFormat);
					copyFrom.X += ActPrintInfo.col_Action;
					copyFrom.Width = ActPrintInfo.col_Action;
					graphics.DrawString(Texte.Col_Action2Counter, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, copyFrom, stringFormat);
					copyFrom.X += ActPrintInfo.col_Action;
					copyFrom.Width = ActPrintInfo.col_OpTime;
					graphics.DrawString(Texte.Col_OpTime, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, copyFrom, stringFormat);
					copyFrom.X += ActPrintInfo.col_OpTime;
					copyFrom.Width = ActPrintInfo.col_OpVoltage;
					graphics.DrawString(Texte.Col_OpVoltage, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, copyFrom, stringFormat);
					copyFrom.Y += ActPrintInfo.FontRegulare.Height;
					copyFrom.X = ReportPageEvent.PageSettings.Margins.Left;
					copyFrom.Width = ReportPageEvent.MarginBounds.Width;
					graphics.DrawLine(ActPrintInfo.PenLine1, new Point(copyFrom.X, copyFrom.Y + ActPrintInfo.FontRegulare.Height / 2), new Point(copyFrom.X + copyFrom.Width, copyFrom.Y + ActPrintInfo.FontRegulare.Height / 2));
					copyFrom.Y += ActPrintInfo.FontRegulare.Height;
					for (int l = ActPrintInfo.PrintRaw; l < dataTable.Rows.Count; l++)
					{
						if (copyFrom.Y > ReportPageEvent.PageSettings.Bounds.Height - ReportPageEvent.PageSettings.Margins.Top)
						{
							ActPrintInfo.PrintRaw = l;
							ReportPageEvent.HasMorePages = true;
							break;
						}
						ReportPageEvent.HasMorePages = false;
						DataRow dataRow4 = dataTable.Rows[l];
						copyFrom.Width = ActPrintInfo.col_EmName;
						if (dataRow4["EM_NAME"].ToString().Length > 20)
						{
							graphics.DrawString(dataRow4["EM_NAME"].ToString().Substring(0, 17) + "...", ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, copyFrom, stringFormat);
						}
						else
						{
							graphics.DrawString(dataRow4["EM_NAME"].ToString(), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, copyFrom, stringFormat);
						}
						copyFrom.X += ActPrintInfo.col_EmName - ActPrintInfo.col_step;
						copyFrom.Width = ActPrintInfo.col_EmSerial;
						graphics.DrawString(dataRow4["EM_SERIAL"].ToString(), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, copyFrom, stringFormat2);
						copyFrom.X += ActPrintInfo.col_EmSerial;
						copyFrom.Width = ActPrintInfo.col_Counter;
						graphics.DrawString(dataRow4["A1_COUNTER"].ToString(), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, copyFrom, stringFormat2);
						copyFrom.X += ActPrintInfo.col_Counter;
						copyFrom.Width = ActPrintInfo.col_Counter;
						graphics.DrawString(dataRow4["A2_COUNTER"].ToString(), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, copyFrom, stringFormat2);
						copyFrom.X += ActPrintInfo.col_Counter;
						copyFrom.Width = ActPrintInfo.col_Runtime;
						graphics.DrawString(dataRow4["A1_RUNTIME"].ToString(), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, copyFrom, stringFormat2);
						copyFrom.X += ActPrintInfo.col_Runtime;
						copyFrom.Width = ActPrintInfo.col_Runtime;
						graphics.DrawString(dataRow4["A2_RUNTIME"].ToString(), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, copyFrom, stringFormat2);
						copyFrom.X += ActPrintInfo.col_Runtime;
						copyFrom.Width = ActPrintInfo.col_Action;
						// The cell is unboxed as int, and values of -1 or less print as blank. A
						// null or non-int cell throws InvalidCastException, which the catch below
						// handles. In that case the rest of the page and its page number are
						// skipped.
						graphics.DrawString((((int)dataRow4["ACTION1_COUNTER"] > -1) ? dataRow4["ACTION1_COUNTER"].ToString() : string.Empty), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, copyFrom, stringFormat2);
						copyFrom.X += ActPrintInfo.col_Action;
						copyFrom.Width = ActPrintInfo.col_Action;
						graphics.DrawString((((int)dataRow4["ACTION2_COUNTER"] > -1) ? dataRow4["ACTION2_COUNTER"].ToString() : string.Empty), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, copyFrom, stringFormat2);
						copyFrom.X += ActPrintInfo.col_Action;
						copyFrom.Width = ActPrintInfo.col_OpTime;
						graphics.DrawString(dataRow4["OP_TIME"].ToString(), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, copyFrom, stringFormat2);
						copyFrom.X += ActPrintInfo.col_OpTime;
						copyFrom.Width = ActPrintInfo.col_OpVoltage;
						// The voltage is unboxed as float and printed with at least two integer
						// digits and one decimal. For example, 7 prints as "07.0" and 12.34 prints
						// as "12.3".
						graphics.DrawString(((float)dataRow4["OP_VOLTAGE"]).ToString("00.0"), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, copyFrom, stringFormat2);
						copyFrom.Y += ActPrintInfo.FontRegulare.Height;
						copyFrom.X = ReportPageEvent.PageSettings.Margins.Left;
					}
					break;
				}
				// PrintPage is post-incremented, so the current number is drawn and the next event
				// sees one more. For example, a value of 1 prints "Page 1" and stores 2.
				graphics = ReportPageEvent.Graphics;
				string text = Texte.Page + " ";
				int printPage = ActPrintInfo.PrintPage;
				ActPrintInfo.PrintPage = printPage + 1;
				graphics.DrawString(text + printPage, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, copyTo, stringFormat3);
			}
			catch (Exception ex)
			{
				// Drawing errors only go to the console. HasMorePages keeps whatever value it had
				// when the error occurred.
				Console.WriteLine("DoEcc2Report-Error > " + ex.Message);
			}
			finally
			{
				// Runs even after an error, so every following page starts at the top margin.
				ActPrintInfo.PrintLine = ReportPageEvent.PageSettings.Margins.Top;
			}
		}

		/// <summary>
		/// Builds a default file name of the form StatiticReport_&lt;content&gt;_YYYYMMDD_HHMM from
		/// ActReportInfo.ReportDate, with zero-padded fields. It then offers a save dialog that
		/// opens in DataDirectory.
		/// </summary>
		private void ReportEcc2ToCSV(string content)
		{
			DataTable reportresult = dataSetStatistic.Tables["ReportEcc2"];
			string text = string.Empty;
			if (text == string.Empty)
			{
				text = "StatiticReport_" + content + "_" + ActReportInfo.ReportDate.Year.ToString("0000") + ActReportInfo.ReportDate.Month.ToString("00") + ActReportInfo.ReportDate.Day.ToString("00") + "_" + ActReportInfo.ReportDate.Hour.ToString("00") + ActReportInfo.ReportDate.Minute.ToString("00");
			}
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.Title = tsmi_Report.ToolTipText;
			saveFileDialog.InitialDirectory = DataDirectory;
			saveFileDialog.FileName = text;
			// The dialog filter comes from the resource text Texte.ReportFilesSaveCSV.
			saveFileDialog.Filter = Texte.ReportFilesSaveCSV;
			if (saveFileDialog.ShowDialog() == DialogResult.OK)
			{
				// Data is written only when the chosen name ends in ".csv", checked
				// case-insensitively. The folder is remembered and OpenReport is called in either
				// case, unless the write fails.
				if (saveFileDialog.FileName.ToLower().EndsWith(".csv"))
				{
					// The write runs as a delegate inside WriteReport; the lambda captures the
					// table, the chosen path and the content key.
					if (!WriteReport(() => WriteReportEcc2ToCSV(reportresult, saveFileDialog.FileName, content)))
						return;
				}
				FileInfo fileInfo = new FileInfo(saveFileDialog.FileName);
				DataDirectory = fileInfo.DirectoryName;
				OpenReport(fileInfo.FullName);
			}
		}

		/// <summary>
		/// Writes one header line and then one line per row, with fields separated by tabs, using
		/// UTF-16 (Encoding.Unicode). FileMode.Create replaces any existing file. A content key
		/// with no matching case writes no lines.
		/// </summary>
		private void WriteReportEcc2ToCSV(DataTable reportresult, string filename, string content)
		{
			using (FileStream stream = new FileStream(filename, FileMode.Create))
			{
				using (StreamWriter streamWriter = new StreamWriter(stream, Encoding.Unicode))
				{
					// sb holds only the header, and each row gets a new builder. TrimEnd('\t')
					// removes every trailing tab, so empty last fields lose their separators too.
					// For example, for "hyf" a row "A\t1\t\t" becomes "A\t1".
					StringBuilder sb = new StringBuilder();
					switch (content)
					{
					// The "thd" key matches print layout 1: name, serial, last date and success
					// text.
					case "thd":
						sb.Append(Texte.Col_EmName + "\t");
						sb.Append(Texte.Col_EmSerial + "\t");
						sb.Append(Texte.Col_TdLast + "\t");
						sb.Append(Texte.Col_TdSuccess + "\t");
						streamWriter.WriteLine(sb.ToString().TrimEnd('\t'));
						{
							for (int k = 0; k < reportresult.Rows.Count; k++)
							{
								StringBuilder stringBuilder3 = new StringBuilder();
								DataRow dataRow5 = reportresult.Rows[k];
								stringBuilder3.Append(dataRow5["EM_NAME"].ToString() + "\t");
								stringBuilder3.Append(dataRow5["EM_SERIAL"].ToString() + "\t");
								stringBuilder3.Append(dataRow5["LAST_TD"].ToString() + "\t");
								// As in print, only the exact text "OK" maps to TD_OK.
								stringBuilder3.Append(((dataRow5["LAST_TDSUCC"].ToString() == "OK") ? Texte.TD_OK : Texte.TD_Failed) + "\t");
								streamWriter.WriteLine(stringBuilder3.ToString().TrimEnd('\t'));
							}
							break;
						}
					// The "hyf" key matches print layout 2 and writes LAST_HYGFIX.
					case "hyf":
						sb.Append(Texte.Col_EmName + "\t");
						sb.Append(Texte.Col_EmSerial + "\t");
						sb.Append(Texte.Col_HyfLast + "\t");
						streamWriter.WriteLine(sb.ToString().TrimEnd('\t'));
						for (int j = 0; j < reportresult.Rows.Count; j++)
						{
							StringBuilder stringBuilder2 = new StringBuilder();
							DataRow dataRow4 = reportresult.Rows[j];
							stringBuilder2.Append(dataRow4["EM_NAME"].ToString() + "\t");
							stringBuilder2.Append(dataRow4["EM_SERIAL"].ToString() + "\t");
							stringBuilder2.Append(dataRow4["LAST_HYGFIX"].ToString() + "\t");
							streamWriter.WriteLine(stringBuilder2.ToString().TrimEnd('\t'));
						}
						break;
					// The "hyd" key matches print layout 3 and writes LAST_HYGDYN.
					case "hyd":
						sb.Append(Texte.Col_EmName + "\t");
						sb.Append(Texte.Col_EmSerial + "\t");
						sb.Append(Texte.Col_HydLast + "\t");
						streamWriter.WriteLine(sb.ToString().TrimEnd('\t'));
						for (int l = 0; l < reportresult.Rows.Count; l++)
						{
							StringBuilder stringBuilder4 = new StringBuilder();
							DataRow dataRow6 = reportresult.Rows[l];
							stringBuilder4.Append(dataRow6["EM_NAME"].ToString() + "\t");
							stringBuilder4.Append(dataRow6["EM_SERIAL"].ToString() + "\t");
							stringBuilder4.Append(dataRow6["LAST_HYGDYN"].ToString() + "\t");
							streamWriter.WriteLine(stringBuilder4.ToString().TrimEnd('\t'));
						}
						break;
					// The "sts" key writes the layout 4 columns plus a DATETIME column after the
					// serial.
					case "sts":
						sb.Append(Texte.Col_EmName + "\t");
						sb.Append(Texte.Col_EmSerial + "\t");
						sb.Append(Texte.Col_DateTime + "\t");
						sb.Append(Texte.Col_A1Counter + "\t");
						sb.Append(Texte.Col_A2Counter + "\t");
						sb.Append(Texte.Col_A1Runtime + "\t");
						sb.Append(Texte.Col_A2Runtime + "\t");
						sb.Append(Texte.Col_Action1Counter + "\t");
						sb.Append(Texte.Col_Action2Counter + "\t");
						sb.Append(Texte.Col_OpTime + "\t");
						sb.Append(Texte.Col_OpVoltage + "\t");
						streamWriter.WriteLine(sb.ToString().TrimEnd('\t'));
						for (int i = 0; i < reportresult.Rows.Count; i++)
						{
							StringBuilder stringBuilder = new StringBuilder();
							DataRow dataRow = reportresult.Rows[i];
							stringBuilder.Append(dataRow["EM_NAME"].ToString() + "\t");
							stringBuilder.Append(dataRow["EM_SERIAL"].ToString() + "\t");
							stringBuilder.Append(dataRow["DATETIME"].ToString() + "\t");
							stringBuilder.Append(dataRow["A1_COUNTER"].ToString() + "\t");
							stringBuilder.Append(dataRow["A2_COUNTER"].ToString() + "\t");
							stringBuilder.Append(dataRow["A1_RUNTIME"].ToString() + "\t");
							stringBuilder.Append(dataRow["A2_RUNTIME"].ToString() + "\t");
							// A counter of -1 or less is written as a single space before the tab,
							// so the field is not empty and the column count stays intact before
							// TrimEnd. The same int cast applies, so a non-int cell throws.
							stringBuilder.Append(((int)dataRow["ACTION1_COUNTER"] > -1) ? (dataRow["ACTION1_COUNTER"].ToString() + "\t") : (" \t"));
							stringBuilder.Append(((int)dataRow["ACTION2_COUNTER"] > -1) ? (dataRow["ACTION2_COUNTER"].ToString() + "\t") : (" \t"));
							stringBuilder.Append(dataRow["OP_TIME"].ToString() + "\t");
							// Uses the same "00.0" voltage format as the printed report.
							stringBuilder.Append(((float)dataRow["OP_VOLTAGE"]).ToString("00.0") + "\t");
							streamWriter.WriteLine(stringBuilder.ToString().TrimEnd('\t'));
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// Fills the network report for one module or for every module, then routes the result by
		/// output code. When period is 1, the source is the "FoundLiveEmRows" table, and the first
		/// and last dates come from the first and last "LiveInfo" rows in "g" format. An empty
		/// LiveInfo table makes Rows[0] throw. For any other period, a null source table is passed
		/// on.
		/// </summary>
		private void ReportNet(int period, int content, int output, int modules, bool ifevent)
		{
			DataTable reportresult = null;
			DataTable dataTable = dataSetStatistic.Tables["LiveInfo"];
			string content2 = string.Empty;
			ActReportInfo.EccFile = LastLoadDBName;
			ActReportInfo.EccName = cbNetEccs.Text;
			if (period == 1)
			{
				reportresult = dataSetStatistic.Tables["FoundLiveEmRows"];
				ActReportInfo.FirstDate = ((DateTime)dataTable.Rows[0]["Date"]).ToString("g");
				ActReportInfo.LastDate = ((DateTime)dataTable.Rows[dataTable.Rows.Count - 1]["Date"]).ToString("g");
			}
			// When modules is 1, each entry in cbNetEms is selected in turn, and the second
			// argument is true for every entry after the first. When modules is 0, the selection
			// is left unchanged and the loop stops after one pass. An empty list runs no pass and
			// leaves content2 empty.
			for (int i = 0; i < cbNetEms.Items.Count; i++)
			{
				if (modules == 1)
				{
					cbNetEms.SelectedIndex = i;
				}
				// Content codes map to keys: 1 to "thd", 2 to "hyf", 3 to "hyd", 4 to "sts" and 5
				// to "stp". Codes 4 and 5 call the same status builder and do not pass ifevent.
				switch (content)
				{
				case 1:
					ReportNetOverTDs(reportresult, modules == 1 && i > 0, ifevent);
					content2 = "thd";
					break;
				case 2:
					ReportNetOverFixHygs(reportresult, modules == 1 && i > 0, ifevent);
					content2 = "hyf";
					break;
				case 3:
					ReportNetOverDynHygs(reportresult, modules == 1 && i > 0, ifevent);
					content2 = "hyd";
					break;
				case 4:
					ReportNetOverStatus(reportresult, modules == 1 && i > 0);
					content2 = "sts";
					break;
				case 5:
					ReportNetOverStatus(reportresult, modules == 1 && i > 0);
					content2 = "stp";
					break;
				}
				if (modules == 0)
				{
					break;
				}
			}
			// Output runs only when a non-empty "ReportNet" table exists. Codes 1, 2 and 3 choose
			// CSV, text and printer, and any other code produces nothing.
			if (dataSetStatistic.Tables.Contains("ReportNet") && dataSetStatistic.Tables["ReportNet"].Rows.Count > 0)
			{
				switch (output)
				{
				case 1:
					ReportNetToCSV(content2);
					break;
				case 2:
					ReportNetToText(content2);
					break;
				case 3:
					ReportNetToPrinter(content2);
					break;
				}
			}
			else
			{
				// The message is shown when "ReportNet" is missing or has no rows.
				MessageBox.Show(Texte.Report_NoData, tsb_Report.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}
	}
}
