/*
 * Builds, prints and exports module reports from tables held in the shared dataSetStatistic. The
 * ReportEcc1 table is either drawn page by page by Ecc1Report_PrintRaws, which keeps its place
 * across PrintPage events in ActPrintInfo, or saved as tab-separated text after ReportEcc1ToCSV
 * asks the user for a file name and hands it to WriteReportEcc1ToCSV. ReportEcc2 picks a source
 * table by period and walks the modules in cbEcc2Ems, letting a per-content builder such as
 * ReportEcc2OverTDs fill the ReportEcc2 table, then sends that table to the chosen output.
 * ActReportInfo carries the header values and the report date between these steps.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Text;
using System.Windows.Forms;
using A3000.Statistic.Properties;
using System.Drawing.Printing;

namespace A3000.Statistic
{
    public partial class Statistic : System.Windows.Forms.Form
    {
        #region Statistic-Ecc1-Report
        /// <summary>
        /// Draws one printed page of the ReportEcc1 table and is meant to run once per PrintPage
        /// event. Each page repeats the column headings, then prints rows from
        /// ActPrintInfo.PrintRaw onward until the next row would start too low. It then stores that
        /// row index back into PrintRaw and sets HasMorePages, so the next call picks up at the
        /// same row. Drawing starts at the vertical position in ActPrintInfo.PrintLine, and the
        /// finally block resets that value to the top margin for the pages that follow.
        /// </summary>
        private void Ecc1Report_PrintRaws(PrintPageEventArgs ReportPageEvent)
        {
            // An empty filter with the sort "EMName" returns every row in name order. The rows are
            // selected again on each page, so the index saved in PrintRaw only points at the right
            // row if the table does not change between pages.
            DataRow[] foundRows = dataSetStatistic.Tables["ReportEcc1"].Select("", "EMName");

            // Starts at the left margin at the current print line and spans the full margin width.
            // X and Width are then changed for each cell, and Y moves down one font height per
            // line.
            Rectangle PrintRect = new Rectangle(ReportPageEvent.PageSettings.Margins.Left,
                                                ActPrintInfo.PrintLine,
                                                ReportPageEvent.MarginBounds.Width,
                                                ReportPageEvent.MarginBounds.Height);

            Graphics gr = ReportPageEvent.Graphics;

            // sf_l left-aligns text cells and headings, sf_r right-aligns numeric cells, and sf_b
            // places text at the bottom of its rectangle. sf_b is used only for the page number.
            StringFormat sf_l = new StringFormat();
            sf_l.Alignment = StringAlignment.Near;

            StringFormat sf_r = new StringFormat();
            sf_r.Alignment = StringAlignment.Far;

            StringFormat sf_b = new StringFormat();
            sf_b.LineAlignment = StringAlignment.Far;

            // Grows the margin area by two font heights above and below, so the bottom-aligned
            // page number lands below the printed rows. For example, with margin bounds ending at
            // 1069 and a font height of 20, the rectangle ends at 1109.
            RectangleF PageNrRect = RectangleF.Inflate(ReportPageEvent.MarginBounds, 0, 2 * ActPrintInfo.FontRegulare.Height);

            try
            {
                // Picks the column set. A ContentIndex other than 1 to 4 draws no table on the
                // page, but the page number is still printed.
                switch (ActReportInfo.ContentIndex)
                {
                    case 1:  // TD's

                        // print Headline
                        PrintRect.Width = (int)ActPrintInfo.col_EmName;
                        // The headings advance X by the full column width. Data rows use the same
                        // widths but shift some columns by col_step.
                        gr.DrawString(Texte.Col_EmName, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, sf_l);
                        PrintRect.X += (int)ActPrintInfo.col_EmName;

                        PrintRect.Width = (int)ActPrintInfo.col_EmSerial;
                        gr.DrawString(Texte.Col_EmSerial, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, sf_l);
                        PrintRect.X += (int)ActPrintInfo.col_EmSerial;

                        PrintRect.Width = (int)ActPrintInfo.col_TdLast_h;
                        gr.DrawString(Texte.Col_TdLast_h, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, sf_l);
                        PrintRect.X += (int)ActPrintInfo.col_TdLast_h;

                        PrintRect.Width = (int)ActPrintInfo.col_TdSuccess;
                        gr.DrawString(Texte.Col_TdSuccess, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, sf_l);

                        // Drops below the heading and resets X and Width to the full margin width,
                        // so the rule below spans the whole row.
                        PrintRect.Y += ActPrintInfo.FontRegulare.Height;
                        PrintRect.X = ReportPageEvent.PageSettings.Margins.Left;
                        PrintRect.Width = ReportPageEvent.MarginBounds.Width;

                        // The separator sits halfway down the line below the headings, and the
                        // next step skips that whole line before the first data row.
                        gr.DrawLine(ActPrintInfo.PenLine1, new Point(PrintRect.X, PrintRect.Y + ActPrintInfo.FontRegulare.Height / 2),
                                                           new Point(PrintRect.X + PrintRect.Width, PrintRect.Y + ActPrintInfo.FontRegulare.Height / 2));

                        PrintRect.Y += ActPrintInfo.FontRegulare.Height;
                        

                        // Resumes at the row saved by the previous page, which is 0 for the first
                        // page if nothing else has set it.
                        for (int Index = ActPrintInfo.PrintRaw; Index < foundRows.Length; Index++)
                        {
                            // Checked before each row is drawn, using the top margin as the
                            // reserve at the bottom. With a page height of 1169 and a top margin
                            // of 100, a row starting at Y 1070 moves to the next page, while one
                            // starting at exactly 1069 is still drawn here.
                            if (PrintRect.Y > ReportPageEvent.PageSettings.Bounds.Height - ReportPageEvent.PageSettings.Margins.Top)
                            {
                                ActPrintInfo.PrintRaw = Index;
                                ReportPageEvent.HasMorePages = true;
                                break;
                            }
                            // Cleared for every row that gets drawn, so the flag is false when the
                            // loop runs out of rows. If the loop body never runs, the flag keeps
                            // the value the event arrived with.
                            ReportPageEvent.HasMorePages = false;

                            DataRow dr = foundRows[Index];

                            // print Raw
                            PrintRect.Width = (int)ActPrintInfo.col_EmName;
                            // Names longer than 20 characters are cut to 17 characters plus "...",
                            // which keeps them at 20 characters. A 25-character name therefore
                            // prints as its first 17 characters followed by "...".
                            if (dr["EMName"].ToString().Length > 20)
                                gr.DrawString(dr["EMName"].ToString().Substring(0, 17) + "...", ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, sf_l);
                            else
                                gr.DrawString(dr["EMName"].ToString(), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, sf_l);
                            // The serial column starts col_step to the left of its heading so the
                            // right-aligned serial sits a step inward. The hours column is shifted
                            // back by the same amount further on.
                            PrintRect.X += (int)ActPrintInfo.col_EmName - (int)ActPrintInfo.col_step;

                            PrintRect.Width = (int)ActPrintInfo.col_EmSerial;
                            gr.DrawString(dr["EMSerial"].ToString(), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, sf_r);
                            PrintRect.X += (int)ActPrintInfo.col_EmSerial;

                            PrintRect.Width = (int)ActPrintInfo.col_TdLast_h;
                            // Unboxes LastTdHours as an int, so the column must hold Int32 values.
                            // A DBNull or other type throws, and the catch below ends the page.
                            // Values of 255 or more print as "> 254".
                            gr.DrawString((int)dr["LastTdHours"] < 255 ? ((int)dr["LastTdHours"]).ToString() : "> 254", ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, sf_r);
                            // Adding col_step here undoes the earlier shift. The success column
                            // then starts at the same X as its heading: left margin + name +
                            // serial + hours.
                            PrintRect.X += (int)ActPrintInfo.col_TdLast_h + (int)ActPrintInfo.col_step;

                            PrintRect.Width = (int)ActPrintInfo.col_TdSuccess;
                            // A row counts as successful when its text form is "True" or "1", so
                            // both a boolean and a numeric flag work. Any other value, including
                            // DBNull, whose text is empty, prints as failed.
                            gr.DrawString((dr["LastTdSuccess"].ToString() == "True" || dr["LastTdSuccess"].ToString() == "1" ? Texte.TD_OK : Texte.TD_Failed), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, sf_l);

                            PrintRect.Y += ActPrintInfo.FontRegulare.Height;
                            PrintRect.X = ReportPageEvent.PageSettings.Margins.Left;
                        }
                        break;

                    // The fixed and the dynamic hygiene cases draw the same three columns and read
                    // the same LastFlashHours field.
                    case 2: // fix. Hyg.

                        // print Headline
                        PrintRect.Width = (int)ActPrintInfo.col_EmName;
                        gr.DrawString(Texte.Col_EmName, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, sf_l);
                        PrintRect.X += (int)ActPrintInfo.col_EmName;

                        PrintRect.Width = (int)ActPrintInfo.col_EmSerial;
                        gr.DrawString(Texte.Col_EmSerial, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, sf_l);
                        PrintRect.X += (int)ActPrintInfo.col_EmSerial;

                        PrintRect.Width = (int)ActPrintInfo.col_Hyg_h;
                        gr.DrawString(Texte.Col_HygLast_h, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, sf_l);

                        PrintRect.Y += ActPrintInfo.FontRegulare.Height;
                        PrintRect.X = ReportPageEvent.PageSettings.Margins.Left;
                        PrintRect.Width = ReportPageEvent.MarginBounds.Width;

                        gr.DrawLine(ActPrintInfo.PenLine1, new Point(PrintRect.X, PrintRect.Y + ActPrintInfo.FontRegulare.Height / 2),
                                                           new Point(PrintRect.X + PrintRect.Width, PrintRect.Y + ActPrintInfo.FontRegulare.Height / 2));

                        PrintRect.Y += ActPrintInfo.FontRegulare.Height;


                        for (int Index = ActPrintInfo.PrintRaw; Index < foundRows.Length; Index++)
                        {
                            if (PrintRect.Y > ReportPageEvent.PageSettings.Bounds.Height - ReportPageEvent.PageSettings.Margins.Top)
                            {
                                ActPrintInfo.PrintRaw = Index;
                                ReportPageEvent.HasMorePages = true;
                                break;
                            }
                            ReportPageEvent.HasMorePages = false;

                            DataRow dr = foundRows[Index];

                            // print Raw
                            PrintRect.Width = (int)ActPrintInfo.col_EmName;
                            if (dr["EMName"].ToString().Length > 20)
                                gr.DrawString(dr["EMName"].ToString().Substring(0, 17) + "...", ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, sf_l);
                            else
                                gr.DrawString(dr["EMName"].ToString(), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, sf_l);
                            PrintRect.X += (int)ActPrintInfo.col_EmName - (int)ActPrintInfo.col_step;

                            PrintRect.Width = (int)ActPrintInfo.col_EmSerial;
                            gr.DrawString(dr["EMSerial"].ToString(), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, sf_r);
                            PrintRect.X += (int)ActPrintInfo.col_EmSerial;

                            PrintRect.Width = (int)ActPrintInfo.col_Hyg_h;
                            // Applies the same 255 cap and int unboxing rules as the hours column
                            // in the TD layout.
                            gr.DrawString((int)dr["LastFlashHours"] < 255 ? ((int)dr["LastFlashHours"]).ToString() : "> 254",
                                          ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, sf_r);

                            PrintRect.Y += ActPrintInfo.FontRegulare.Height;
                            PrintRect.X = ReportPageEvent.PageSettings.Margins.Left;
                        }
                        break;
                    // This case has the same layout and data as case 2.
                    case 3: // dyn. Hyg.

                        // print Headline
                        PrintRect.Width = (int)ActPrintInfo.col_EmName;
                        gr.DrawString(Texte.Col_EmName, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, sf_l);
                        PrintRect.X += (int)ActPrintInfo.col_EmName;

                        PrintRect.Width = (int)ActPrintInfo.col_EmSerial;
                        gr.DrawString(Texte.Col_EmSerial, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, sf_l);
                        PrintRect.X += (int)ActPrintInfo.col_EmSerial;

                        PrintRect.Width = (int)ActPrintInfo.col_Hyg_h;
                        gr.DrawString(Texte.Col_HygLast_h, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, sf_l);

                        PrintRect.Y += ActPrintInfo.FontRegulare.Height;
                        PrintRect.X = ReportPageEvent.PageSettings.Margins.Left;
                        PrintRect.Width = ReportPageEvent.MarginBounds.Width;

                        gr.DrawLine(ActPrintInfo.PenLine1, new Point(PrintRect.X, PrintRect.Y + ActPrintInfo.FontRegulare.Height / 2),
                                                           new Point(PrintRect.X + PrintRect.Width, PrintRect.Y + ActPrintInfo.FontRegulare.Height / 2));

                        PrintRect.Y += ActPrintInfo.FontRegulare.Height;


                        for (int Index = ActPrintInfo.PrintRaw; Index < foundRows.Length; Index++)
                        {
                            if (PrintRect.Y > ReportPageEvent.PageSettings.Bounds.Height - ReportPageEvent.PageSettings.Margins.Top)
                            {
                                ActPrintInfo.PrintRaw = Index;
                                ReportPageEvent.HasMorePages = true;
                                break;
                            }
                            ReportPageEvent.HasMorePages = false;

                            DataRow dr = foundRows[Index];

                            // print Raw
                            PrintRect.Width = (int)ActPrintInfo.col_EmName;
                            if (dr["EMName"].ToString().Length > 20)
                                gr.DrawString(dr["EMName"].ToString().Substring(0, 17) + "...", ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, sf_l);
                            else
                                gr.DrawString(dr["EMName"].ToString(), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, sf_l);
                            PrintRect.X += (int)ActPrintInfo.col_EmName - (int)ActPrintInfo.col_step;

                            PrintRect.Width = (int)ActPrintInfo.col_EmSerial;
                            gr.DrawString(dr["EMSerial"].ToString(), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, sf_r);
                            PrintRect.X += (int)ActPrintInfo.col_EmSerial;

                            PrintRect.Width = (int)ActPrintInfo.col_Hyg_h;
                            gr.DrawString((int)dr["LastFlashHours"] < 255 ? ((int)dr["LastFlashHours"]).ToString() : "> 254",
                                          ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, sf_r);

                            PrintRect.Y += ActPrintInfo.FontRegulare.Height;
                            PrintRect.X = ReportPageEvent.PageSettings.Margins.Left;
                        }
                        break;

                    // The status layout has nine columns. The two actor counters share
                    // col_Counter, the two runtimes share col_Runtime, and the two action counters
                    // share col_Action.
                    case 4: // Eccs status

                        // print Headline
                        PrintRect.Width = (int)ActPrintInfo.col_EmName;
                        gr.DrawString(Texte.Col_EmName, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, sf_l);
                        PrintRect.X += (int)ActPrintInfo.col_EmName;

                        PrintRect.Width = (int)ActPrintInfo.col_EmSerial;
                        gr.DrawString(Texte.Col_EmSerial, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, sf_l);
                        PrintRect.X += (int)ActPrintInfo.col_EmSerial;

                        PrintRect.Width = (int)ActPrintInfo.col_Counter;
                        // The headings advance by the full width of each column, matching the data
                        // cells below after the col_step offset on the serial.
                        gr.DrawString(Texte.Col_A1Counter, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, sf_l);
                        PrintRect.X += (int)ActPrintInfo.col_Counter;

                        PrintRect.Width = (int)ActPrintInfo.col_Counter;
                        gr.DrawString(Texte.Col_A2Counter, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, sf_l);
                        PrintRect.X += (int)ActPrintInfo.col_Counter;

                        PrintRect.Width = (int)ActPrintInfo.col_Runtime;
                        gr.DrawString(Texte.Col_A1Runtime, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, sf_l);
                        PrintRect.X += (int)ActPrintInfo.col_Runtime;

                        PrintRect.Width = (int)ActPrintInfo.col_Runtime;
                        gr.DrawString(Texte.Col_A2Runtime, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, sf_l);
                        PrintRect.X += (int)ActPrintInfo.col_Runtime;

                        PrintRect.Width = (int)ActPrintInfo.col_Action;
                        gr.DrawString(Texte.Col_Action1Counter, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, sf_l);
                        PrintRect.X += (int)ActPrintInfo.col_Action;

                        PrintRect.Width = (int)ActPrintInfo.col_Action;
                        gr.DrawString(Texte.Col_Action2Counter, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, sf_l);
                        PrintRect.X += (int)ActPrintInfo.col_Action;

                        PrintRect.Width = (int)ActPrintInfo.col_OpTime;
                        gr.DrawString(Texte.Col_OpTime, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, sf_l);
                        PrintRect.X += (int)ActPrintInfo.col_OpTime;

                        PrintRect.Y += ActPrintInfo.FontRegulare.Height;
                        PrintRect.X = ReportPageEvent.PageSettings.Margins.Left;
                        PrintRect.Width = ReportPageEvent.MarginBounds.Width;

                        gr.DrawLine(ActPrintInfo.PenLine1, new Point(PrintRect.X, PrintRect.Y + ActPrintInfo.FontRegulare.Height / 2),
                                                           new Point(PrintRect.X + PrintRect.Width, PrintRect.Y + ActPrintInfo.FontRegulare.Height / 2));

                        PrintRect.Y += ActPrintInfo.FontRegulare.Height;

                        for (int Index = ActPrintInfo.PrintRaw; Index < foundRows.Length; Index++)
                        {
                            if (PrintRect.Y > ReportPageEvent.PageSettings.Bounds.Height - ReportPageEvent.PageSettings.Margins.Top)
                            {
                                ActPrintInfo.PrintRaw = Index;
                                ReportPageEvent.HasMorePages = true;
                                break;
                            }
                            ReportPageEvent.HasMorePages = false;

                            DataRow dr = foundRows[Index];

                            // print Raw
                            PrintRect.Width = (int)ActPrintInfo.col_EmName;
                            if (dr["EMName"].ToString().Length > 20)
                                gr.DrawString(dr["EMName"].ToString().Substring(0, 17) + "...", ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, sf_l);
                            else
                                gr.DrawString(dr["EMName"].ToString(), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, sf_l);
                            // Unlike the TD layout, no column later adds col_step back. Every data
                            // cell from the serial onward therefore sits col_step left of its
                            // heading.
                            PrintRect.X += (int)ActPrintInfo.col_EmName - (int)ActPrintInfo.col_step;

                            PrintRect.Width = (int)ActPrintInfo.col_EmSerial;
                            gr.DrawString(dr["EMSerial"].ToString(), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, sf_r);
                            PrintRect.X += (int)ActPrintInfo.col_EmSerial;

                            PrintRect.Width = (int)ActPrintInfo.col_Counter;
                            // The counter, runtime and time fields are printed with ToString as
                            // stored, with no cap or formatting. A DBNull value prints as an empty
                            // cell.
                            gr.DrawString(dr["ActorCounter1"].ToString(), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, sf_r);
                            PrintRect.X += (int)ActPrintInfo.col_Counter;

                            PrintRect.Width = (int)ActPrintInfo.col_Counter;
                            gr.DrawString(dr["ActorCounter2"].ToString(), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, sf_r);
                            PrintRect.X += (int)ActPrintInfo.col_Counter;

                            PrintRect.Width = (int)ActPrintInfo.col_Runtime;
                            gr.DrawString(dr["ActorRuntime1"].ToString(), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, sf_r);
                            PrintRect.X += (int)ActPrintInfo.col_Runtime;

                            PrintRect.Width = (int)ActPrintInfo.col_Runtime;
                            gr.DrawString(dr["ActorRuntime2"].ToString(), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, sf_r);
                            PrintRect.X += (int)ActPrintInfo.col_Runtime;

                            PrintRect.Width = (int)ActPrintInfo.col_Action;
                            gr.DrawString(dr["ActionCounter1"].ToString(), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, sf_r);
                            PrintRect.X += (int)ActPrintInfo.col_Action;

                            PrintRect.Width = (int)ActPrintInfo.col_Action;
                            gr.DrawString(dr["ActionCounter2"].ToString(), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, sf_r);
                            PrintRect.X += (int)ActPrintInfo.col_Action;

                            PrintRect.Width = (int)ActPrintInfo.col_OpTime;
                            gr.DrawString(dr["OperationTime"].ToString(), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, sf_r);
                            // This last X advance has no effect because X returns to the left
                            // margin two lines down.
                            PrintRect.X += (int)ActPrintInfo.col_OpTime;

                            PrintRect.Y += ActPrintInfo.FontRegulare.Height;
                            PrintRect.X = ReportPageEvent.PageSettings.Margins.Left;
                        }
                        break;
                }
                // The page number is drawn at the bottom of the inflated rectangle. The
                // post-increment then moves the shared counter on for the next page.
                ReportPageEvent.Graphics.DrawString(Texte.Page + " " + ActPrintInfo.PrintPage++.ToString(),
                                                    ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PageNrRect, sf_b);
            }
            catch (Exception e)
            {
                // Any drawing or cast error is only written to the console. The rest of the page,
                // including its page number, is skipped, and HasMorePages keeps whatever value it
                // last had.
                Console.WriteLine("DoEcc1Report-Error > " + e.Message);
            }
            finally
            {
                // Runs even after an error, so whatever line this page started on, the following
                // pages start at the top margin.
                ActPrintInfo.PrintLine = ReportPageEvent.PageSettings.Margins.Top;
            }
        }
        /// <summary>
        /// Asks the user where to save the ReportEcc1 table, writes it, and then opens the saved
        /// file. content becomes part of the suggested name and selects the column set in the
        /// writer ("thd", "hyg" or "sts").
        /// </summary>
        private void ReportEcc1ToCSV(string content)
        {
            DataTable reportresult = dataSetStatistic.Tables["ReportEcc1"];

            string filename = string.Empty;
            // The suggested name is StatiticReport_, the content tag, then the report date as
            // year, month and day, an underscore, and the hour and minute. Each part is
            // zero-padded, so a month of 3 becomes 03 and an hour of 7 becomes 07.
            if (filename == string.Empty)
                filename = "StatiticReport_" + content + "_"
                    + ActReportInfo.ReportDate.Year.ToString("0000")
                    + ActReportInfo.ReportDate.Month.ToString("00")
                    + ActReportInfo.ReportDate.Day.ToString("00") + "_"
                    + ActReportInfo.ReportDate.Hour.ToString("00")
                    + ActReportInfo.ReportDate.Minute.ToString("00");

            // ShowDialog with FileName
            SaveFileDialog sfd = new SaveFileDialog();
            // The dialog borrows its title from the report menu item's tooltip and starts in the
            // remembered DataDirectory.
            sfd.Title = tsmi_Report.ToolTipText;
            sfd.InitialDirectory = DataDirectory;
            sfd.FileName = filename;
            sfd.Filter = Texte.ReportFilesSaveCSV;

            if (sfd.ShowDialog() == DialogResult.OK)
            {
                // The extension test is case-insensitive because of ToLower, so "REPORT.CSV" is
                // written too. The directory update and the open call below run for any name the
                // dialog returns.
                if (sfd.FileName.ToLower().EndsWith(".csv"))
                {
                    WriteReportEcc1ToCSV(reportresult, sfd.FileName, content);
                }

                // Open Report after Save
                FileInfo selFileInfo = new System.IO.FileInfo(sfd.FileName);
                // Remembers the chosen folder so the next save dialog opens there.
                DataDirectory = selFileInfo.DirectoryName;

                OpenReport(selFileInfo.FullName);
            }
        }
        /// <summary>
        /// Writes the report as UTF-16 text with tab-separated columns, a heading line first and
        /// then one line per row in EMName order. FileMode.Create overwrites an existing file. A
        /// content value other than the three handled leaves the file holding only what the
        /// StreamWriter writes on its own.
        /// </summary>
        private void WriteReportEcc1ToCSV(DataTable reportresult, string filename, string content)
        {
            using (FileStream fs = new FileStream(filename, FileMode.Create))
            {
                // Create new output-File
                using (StreamWriter sw = new StreamWriter(fs, Encoding.Unicode))
                {
                    try
                    {
                        StringBuilder LineString = new StringBuilder();

                        // "hyg" serves both hygiene variants, because both read LastFlashHours.
                        switch (content)
                        {
                            case "thd":     // TD's

                                // write Headline
                                LineString.Append(Texte.Col_EmName + "\t");
                                LineString.Append(Texte.Col_EmSerial + "\t");
                                LineString.Append(Texte.Col_TdLast_h + "\t");
                                LineString.Append(Texte.Col_TdSuccess + "\t");
                                // TrimEnd removes the last separator, but also any tabs left by
                                // empty trailing cells. For example, a status row with an empty
                                // OperationTime ends after ActionCounter2, one field short of the
                                // heading.
                                sw.WriteLine(LineString.ToString().TrimEnd('\t'));

                                // Uses the same name sort as the printed report so both outputs
                                // list rows in the same order.
                                DataRow[] foundThds = reportresult.Select("", "EMName");
                                for (int Index = 0; Index < foundThds.Length; Index++)
                                {
                                    LineString = new StringBuilder();
                                    DataRow dr = foundThds[Index];

                                    // write Raw
                                    LineString.Append(dr["EMName"].ToString() + "\t");
                                    LineString.Append(dr["EMSerial"].ToString() + "\t");
                                    // Applies the same 255 cap and success test as the printed
                                    // report. Names, however, are written at full length, without
                                    // the 20-character cut.
                                    LineString.Append(((int)dr["LastTdHours"] < 255 ? ((int)dr["LastTdHours"]).ToString() : "> 254") + "\t");
                                    LineString.Append((dr["LastTdSuccess"].ToString() == "True" || dr["LastTdSuccess"].ToString() == "1" ? Texte.TD_OK : Texte.TD_Failed) + "\t");
                                    sw.WriteLine(LineString.ToString().TrimEnd('\t'));
                                }
                                break;
                            case "hyg":     // fix/dyn Hyg's

                                // write Headline
                                LineString.Append(Texte.Col_EmName + "\t");
                                LineString.Append(Texte.Col_EmSerial + "\t");
                                LineString.Append(Texte.Col_HygLast_h + "\t");
                                sw.WriteLine(LineString.ToString().TrimEnd('\t'));

                                DataRow[] foundHygs = reportresult.Select("", "EMName");
                                for (int Index = 0; Index < foundHygs.Length; Index++)
                                {
                                    LineString = new StringBuilder();
                                    DataRow dr = foundHygs[Index];

                                    // write Raw
                                    LineString.Append(dr["EMName"].ToString() + "\t");
                                    LineString.Append(dr["EMSerial"].ToString() + "\t");
                                    // This last cell gets no tab of its own, so the TrimEnd below
                                    // only matters when the cell text itself ends in a tab.
                                    LineString.Append((int)dr["LastFlashHours"] < 255 ? ((int)dr["LastFlashHours"]).ToString() : "> 254");
                                    sw.WriteLine(LineString.ToString().TrimEnd('\t'));
                                }
                                break;
                            case "sts":     // Eccs Status

                                // write Headline
                                LineString.Append(Texte.Col_EmName + "\t");
                                LineString.Append(Texte.Col_EmSerial + "\t");
                                LineString.Append(Texte.Col_A1Counter + "\t");
                                LineString.Append(Texte.Col_A2Counter + "\t");
                                LineString.Append(Texte.Col_A1Runtime + "\t");
                                LineString.Append(Texte.Col_A2Runtime + "\t");
                                LineString.Append(Texte.Col_Action1Counter + "\t");
                                LineString.Append(Texte.Col_Action2Counter + "\t");
                                LineString.Append(Texte.Col_OpTime + "\t");
                                sw.WriteLine(LineString.ToString().TrimEnd('\t'));

                                DataRow[] foundEcSt = reportresult.Select("", "EMName");
                                for (int Index = 0; Index < foundEcSt.Length; Index++)
                                {
                                    LineString = new StringBuilder();
                                    DataRow dr = foundEcSt[Index];

                                    // write Raw
                                    LineString.Append(dr["EMName"].ToString() + "\t");          // Ecc Name
                                    LineString.Append(dr["EMSerial"].ToString() + "\t");        // Ecc Serial
                                    LineString.Append(dr["ActorCounter1"].ToString() + "\t");    // Actor1
                                    LineString.Append(dr["ActorCounter2"].ToString() + "\t");    // Actor2

                                    LineString.Append(dr["ActorRuntime1"].ToString() + "\t");
                                    LineString.Append(dr["ActorRuntime2"].ToString() + "\t");

                                    LineString.Append(dr["ActionCounter1"].ToString() + "\t");
                                    LineString.Append(dr["ActionCounter2"].ToString() + "\t");

                                    LineString.Append(dr["OperationTime"].ToString() + "\t");
                                    sw.WriteLine(LineString.ToString().TrimEnd('\t'));
                                }
                                break;
                        }
                    }
                    catch (Exception e)
                    {
                        // Errors are only logged. The using blocks still close the file, which
                        // keeps every line written before the failure.
                        Console.WriteLine("DoReport-Error > " + e.Message);
                    }
                }
            }
        }
        #endregion


        #region Statistic-Ecc2-Report
        /// <summary>
        /// Builds the ReportEcc2 table and sends it to an output. period chooses all rows (1) or a
        /// date range (2). content chooses the builder (1 to 5), and output chooses CSV, text or
        /// printer (1 to 3). modules 1 walks every module in cbEcc2Ems, while 0 uses only the
        /// current selection. ifevent is passed to the TD and hygiene builders.
        /// </summary>
        private void ReportEcc2(int period, int content, int output, int modules, bool ifevent)
        {
            DataTable EcEvTable = null;
            DataTable Ecc2Info = dataSetStatistic.Tables["Ecc2Info"];
            string filename = string.Empty;

            // sets standard header parameter
            ActReportInfo.EccFile = this.LastLoadDBName;
            ActReportInfo.EccName = cbEcc2Eccs.Text;
            switch (period)
            {
                case 1:    // all
                    EcEvTable = dataSetStatistic.Tables["FoundEcc2EmRows"];
                    // Takes the first and last rows of Ecc2Info as they stand, with no sorting
                    // here, so that table needs at least one row. The "g" format gives the
                    // culture's short date and short time.
                    ActReportInfo.FirstDate = ((DateTime)Ecc2Info.Rows[0]["DATETIME"]).ToString("g");
                    ActReportInfo.LastDate = ((DateTime)Ecc2Info.Rows[Ecc2Info.Rows.Count - 1]["DATETIME"]).ToString("g");
                    break;
                case 2:    // period
                    EcEvTable = dataSetStatistic.Tables["FoundEcc2EmPeriodRows"];
                    // In period mode the header dates come from the range already stored in
                    // ActReportInfo.
                    ActReportInfo.FirstDate = ActReportInfo.PeriodFirstDate;
                    ActReportInfo.LastDate = ActReportInfo.PeriodLastDate;
                    break;
            }

            // execute report over all Modules depending on content selection
            for (int Index = 0; Index < cbEcc2Ems.Items.Count; Index++)
            {
                if (modules == 1)   // all modules
                    cbEcc2Ems.SelectedIndex = Index;

                switch (content)
                {
                    case 1:     // TD's
                        // The append flag is false only for the first pass. With three modules,
                        // pass 0 clears the report table and passes 1 and 2 add to it. With
                        // modules 0 the single pass also clears.
                        ReportEcc2OverTDs(EcEvTable, (modules == 1 && Index > 0), ifevent);
                        // The tag set here is what reaches the output step. If cbEcc2Ems has no
                        // items, no builder runs and the tag stays empty.
                        filename = "thd";
                        break;
                    case 2:     // fix. Hyg.
                        ReportEcc2OverFixHygs(EcEvTable, (modules == 1 && Index > 0), ifevent);
                        filename = "hyf";
                        break;
                    case 3:     // dyn. Hyg.
                        ReportEcc2OverDynHygs(EcEvTable, (modules == 1 && Index > 0), ifevent);
                        filename = "hyd";
                        break;
                    case 4:     // Ecc Status basic
                        ReportEcc2OverStatus(EcEvTable, (modules == 1 && Index > 0));
                        filename = "sts";
                        break;
                    case 5:     // Ecc Status plus
                        // Cases 4 and 5 run the same builder and differ only in the tag passed to
                        // the output step.
                        ReportEcc2OverStatus(EcEvTable, (modules == 1 && Index > 0));
                        filename = "stp";
                        break;
                }
                // With modules 0 only the first pass runs, and it uses whichever module is already
                // selected.
                if (modules == 0)
                    break;
            }

            // finish report
            if (dataSetStatistic.Tables.Contains("ReportEcc2") && dataSetStatistic.Tables["ReportEcc2"].Rows.Count > 0)
            {
                switch (output)
                {
                    case 1:     // CSV
                        ReportEcc2ToCSV(filename);
                        break;
                    case 2:     // TXT
                        ReportEcc2ToText(filename);
                        break;
                    case 3:     // Print
                        ReportEcc2ToPrinter(filename);
                        break;
                }
            }
            else
            {
                MessageBox.Show(Texte.Report_NoData, tsb_Report.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Adds rows from table that mark a TD reset to the ReportEcc2 table. On first use that
        /// table is created as an empty copy of table's schema and bound to the grid. Afterwards it
        /// is cleared unless allModules says to append. When ifevent is false and no reset is
        /// found, the last row with a serial is added instead, so each module gives at least one
        /// line.
        /// </summary>
        private void ReportEcc2OverTDs(DataTable table, bool allModules, bool ifevent)
        {
            // Starting this at true when ifevent is set turns off the fallback below, so a module
            // without resets adds nothing.
            bool rowAdded = ifevent;

            if (!dataSetStatistic.Tables.Contains("ReportEcc2"))
            {
                DataTable reportTable = table.Clone();
                reportTable.TableName = "ReportEcc2";
                dataSetStatistic.Tables.Add(reportTable);

                // The grid is bound only when the table is created. Later calls clear or fill the
                // same table object, so the binding stays valid.
                dataGridViewReport.DataMember = "ReportEcc2";
            }
            else if (!allModules)
                dataSetStatistic.Tables["ReportEcc2"].Clear();

            // first Row is no TD (could be reset)
            // every row after a reset
            for (int Index = 1; Index < table.Rows.Count; Index++)
            {
                // Each row is compared with the one before it, which is why the loop starts at 1.
                // Row 0 can never be reported as a reset.
                DataRow drPR = table.Rows[Index - 1];
                DataRow drAR = table.Rows[Index];

                // look for Reset
                if ((int)drAR["TD_PHASE"] == 0 && (DateTime)drAR["LAST_TD"] > (DateTime)drPR["LAST_TD"])
                {
                    // ImportRow copies the row's values into the report table, which has the same
                    // schema because it was cloned from a source table.
                    dataSetStatistic.Tables["ReportEcc2"].ImportRow(drAR);
                    rowAdded = true;
                }
            }
            
            // no TD or Reset has occured, add last Row
            if (!rowAdded && table.Rows.Count > 0)
            {
                // Walks back from the last row past rows with an empty EM_SERIAL. If every row is
                // empty, row 0 is imported anyway. A table without rows adds nothing.
                int rCnt = table.Rows.Count - 1;
                // rCnt already points one row above dr after this line. For serials "A", "", "" in
                // rows 0 to 2, the walk passes rows 2 and 1 and imports row 0.
                DataRow dr = table.Rows[rCnt--];
                while (rCnt >= 0 && dr["EM_SERIAL"].ToString() == string.Empty)
                    dr = table.Rows[rCnt--];

                dataSetStatistic.Tables["ReportEcc2"].ImportRow(dr);
            }
        }
        #endregion
    }
}
