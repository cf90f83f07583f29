/*
 * Produces the ReportNet table of dataSetStatistic in two forms: printed pages and a tab-separated
 * text file. NetReport_PrintRaws is a per-page print handler. It picks one of four column layouts
 * by ActReportInfo.ContentIndex, draws a header, a rule and as many rows as fit, and keeps its
 * place between pages in ActPrintInfo.PrintRaw, PrintLine and PrintPage. ReportNetToCSV asks for a
 * target path and runs WriteReportNetToCSV through WriteReport, so a failed write only shows a
 * message box. It then stores the folder in DataDirectory and hands the file to OpenReport. The
 * export layouts thd, hyf, hyd and sts carry the value columns of print layouts 1 to 4, and sts
 * also adds a date column.
 */
namespace A3000.Statistic {
    public partial class Statistic : System.Windows.Forms.Form {
        /// <summary>
        /// Runs once per printed page and keeps no state of its own between calls; everything that
        /// carries over lives in ActPrintInfo. Rows resume at ActPrintInfo.PrintRaw, so that field
        /// has to hold the first row index before a print job's first page. The first page starts
        /// at ActPrintInfo.PrintLine and every later page at the top margin. A ContentIndex outside
        /// 1 to 4 draws only the page number. HasMorePages is set true only when rows are left
        /// over, and it is not assigned at all when no rows remain from PrintRaw on.
        /// </summary>
        private void NetReport_PrintRaws(System.Drawing.Printing.PrintPageEventArgs ReportPageEvent) {
            // If the dataset has no ReportNet table this is null, and the first use of Rows then
            // throws inside the try below, where it is only logged.
            System.Data.DataTable reportTable = dataSetStatistic.Tables["ReportNet"];
            System.Drawing.Graphics g = ReportPageEvent.Graphics;
            System.Drawing.StringFormat f_Left = new System.Drawing.StringFormat();
            f_Left.Alignment = System.Drawing.StringAlignment.Near;
            System.Drawing.StringFormat f_Right = new System.Drawing.StringFormat();
            f_Right.Alignment = System.Drawing.StringAlignment.Far;
            // f_Far sets only the vertical alignment, so the footer text sits on the bottom edge
            // of its rectangle while staying left-aligned by default; f_Right is used for the
            // numeric and serial cells.
            System.Drawing.StringFormat f_Far = new System.Drawing.StringFormat();
            f_Far.LineAlignment = System.Drawing.StringAlignment.Far;
            // Only X, Y and Width of this rectangle change as cells are drawn. Height stays at the
            // full margin height, so it bounds width and wrapping but not line height; line
            // spacing comes only from the explicit Y steps of one font height.
            System.Drawing.Rectangle PrintRect = new System.Drawing.Rectangle(ReportPageEvent.PageSettings.Margins.Left,
                                       ActPrintInfo.PrintLine,
                                       ReportPageEvent.MarginBounds.Width,
                                       ReportPageEvent.MarginBounds.Height);
            // Worked example: with MarginBounds at top 100 and height 900 (bottom 1000) and a font
            // height of 15, inflating by 30 on each side gives top 70 and bottom 1030, so the page
            // number lands 30 units below the bottom margin.
            System.Drawing.RectangleF footerRect = System.Drawing.RectangleF.Inflate(ReportPageEvent.MarginBounds, 0, 2 * ActPrintInfo.FontRegulare.Height);
            try {
                // Each case repeats the same frame: header cells, a rule, then detail rows with
                // paging. They differ only in which columns and widths are used.
                switch (ActReportInfo.ContentIndex) {
                    case 1:
                        // Header cells advance by the full column width with no col_step, whereas
                        // detail rows shift by col_step around the right-aligned columns.
                        PrintRect.Width = (int)ActPrintInfo.col_EmName;
                        g.DrawString(A3000.Statistic.Properties.Texte.Col_EmName, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, f_Left);
                        PrintRect.X += (int)ActPrintInfo.col_EmName;
                        PrintRect.Width = (int)ActPrintInfo.col_EmSerial;
                        g.DrawString(A3000.Statistic.Properties.Texte.Col_EmSerial, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, f_Left);
                        PrintRect.X += (int)ActPrintInfo.col_EmSerial;
                        PrintRect.Width = (int)ActPrintInfo.col_Date;
                        g.DrawString(A3000.Statistic.Properties.Texte.Col_DateTime, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, f_Left);
                        PrintRect.X += (int)ActPrintInfo.col_Date;
                        PrintRect.Width = (int)ActPrintInfo.col_TdLast_h;
                        g.DrawString(A3000.Statistic.Properties.Texte.Col_TdLast_h, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, f_Left);
                        PrintRect.X += (int)ActPrintInfo.col_TdLast_h;
                        PrintRect.Width = (int)ActPrintInfo.col_TdSuccess;
                        g.DrawString(A3000.Statistic.Properties.Texte.Col_TdSuccess, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, f_Left);
                        //New Line 1
                        PrintRect.Y += ActPrintInfo.FontRegulare.Height;
                        // X and Width are reset so the rule spans the full margin width; the
                        // following header or row code sets a column width again before drawing.
                        PrintRect.X = ReportPageEvent.PageSettings.Margins.Left;
                        PrintRect.Width = ReportPageEvent.MarginBounds.Width;
                        // The rule sits half a font height into an empty line between header and
                        // rows. With font height 16 and the header at Y 100, Y becomes 116, the
                        // rule is drawn at 124 and rows start at 132.
                        g.DrawLine(ActPrintInfo.PenLine1, // Pen
                              new System.Drawing.Point(PrintRect.X, PrintRect.Y + ActPrintInfo.FontRegulare.Height / 2),
                              new System.Drawing.Point(PrintRect.X + PrintRect.Width, PrintRect.Y + ActPrintInfo.FontRegulare.Height / 2));
                        //New Line 2
                        PrintRect.Y += ActPrintInfo.FontRegulare.Height;
                        // Starting at PrintRaw instead of 0 is what lets a later page continue
                        // where the previous page stopped.
                        for (int row = ActPrintInfo.PrintRaw; row < reportTable.Rows.Count; row++) { // Reportdetails
                            // The limit is page height minus top margin, checked before a row is
                            // drawn. With Bounds.Height 1100 and Margins.Top 100, a row starting
                            // at Y 1000 is still drawn and one at Y 1016 moves to the next page.
                            if (PrintRect.Y > (ReportPageEvent.PageSettings.Bounds.Height - ReportPageEvent.PageSettings.Margins.Top)) {
                                // The row stored here has not been drawn yet, so the next call
                                // begins with it.
                                ActPrintInfo.PrintRaw = row;
                                ReportPageEvent.HasMorePages = true;
                                break;
                            }
                            else {
                                // Reset on every drawn row so that the page which reaches the end
                                // of the table finishes the print job.
                                ReportPageEvent.HasMorePages = false;
                                System.Data.DataRow rowData = reportTable.Rows[row];
                                PrintRect.Width = (int)ActPrintInfo.col_EmName;
                                // Names longer than 20 characters are cut to 17 plus "...", giving
                                // exactly 20. A 25-character name prints as its first 17
                                // characters followed by the dots; a name of exactly 20 prints
                                // whole.
                                if (rowData["EMName"].ToString().Length > 20) {
                                    g.DrawString(rowData["EMName"].ToString().Substring(0, 17) + "...", ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, f_Left);
                                }
                                else {
                                    g.DrawString(rowData["EMName"].ToString(), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, f_Left);
                                }
                                // Pulling X back by col_step moves the right-aligned serial cell
                                // left. With left margin 50, col_EmName 200, col_step 10 and
                                // col_EmSerial 100, the serial cell spans 240 to 340. The next
                                // step adds 110, so the date cell starts at 350, the same X as its
                                // header.
                                PrintRect.X += (int)ActPrintInfo.col_EmName - (int)ActPrintInfo.col_step;
                                PrintRect.Width = (int)ActPrintInfo.col_EmSerial;
                                g.DrawString(rowData["EMSerial"].ToString(), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, f_Right);
                                PrintRect.X += (int)ActPrintInfo.col_EmSerial + (int)ActPrintInfo.col_step;
                                PrintRect.Width = (int)ActPrintInfo.col_Date;
                                // Date is printed with the stored value's own ToString, so its
                                // format follows that value's type and the current culture.
                                g.DrawString(rowData["Date"].ToString(), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, f_Left);
                                // The step is subtracted again so the right-aligned hours cell
                                // also sits col_step left of its header column.
                                PrintRect.X += (int)ActPrintInfo.col_Date - (int)ActPrintInfo.col_step;
                                PrintRect.Width = (int)ActPrintInfo.col_TdLast_h;
                                // The cast requires a boxed int; any other type throws, and the
                                // catch then ends the page without a page number. Values from 255
                                // up print as "> 254": 300 prints "> 254", 254 prints "254".
                                g.DrawString(((int)rowData["LastTdHours"]) < 255 ? ((int)rowData["LastTdHours"]).ToString() : "> 254", ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, f_Right);
                                PrintRect.X += (int)ActPrintInfo.col_TdLast_h + (int)ActPrintInfo.col_step;
                                PrintRect.Width = (int)ActPrintInfo.col_TdSuccess;
                                // Only the exact, case-sensitive text "yes" counts as success;
                                // "Yes", an empty value or DBNull all print the failure text.
                                g.DrawString((rowData["LastTdSuccess"].ToString() == "yes") ? A3000.Statistic.Properties.Texte.TD_OK : A3000.Statistic.Properties.Texte.TD_Failed, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, f_Left);
                                // Moving down one font height and back to the left margin prepares
                                // the next row; the next loop pass checks this new Y against the
                                // page limit.
                                PrintRect.Y += ActPrintInfo.FontRegulare.Height;
                                PrintRect.X = ReportPageEvent.PageSettings.Margins.Left;
                            }
                        }
                        break;
                    // Same frame as layout 1 with name, serial and date, but it ends in a single
                    // hours column sized by col_FixHyg_h and has no success column.
                    case 2:
                        PrintRect.Width = (int)ActPrintInfo.col_EmName;
                        g.DrawString(A3000.Statistic.Properties.Texte.Col_EmName, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, f_Left);
                        PrintRect.X += (int)ActPrintInfo.col_EmName;
                        PrintRect.Width = (int)ActPrintInfo.col_EmSerial;
                        g.DrawString(A3000.Statistic.Properties.Texte.Col_EmSerial, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, f_Left);
                        PrintRect.X += (int)ActPrintInfo.col_EmSerial;
                        PrintRect.Width = (int)ActPrintInfo.col_Date;
                        g.DrawString(A3000.Statistic.Properties.Texte.Col_DateTime, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, f_Left);
                        PrintRect.X += (int)ActPrintInfo.col_Date;
                        PrintRect.Width = (int)ActPrintInfo.col_FixHyg_h;
                        g.DrawString(A3000.Statistic.Properties.Texte.Col_HyfLast_h, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, f_Left);
                        //New Line 1
                        PrintRect.Y += ActPrintInfo.FontRegulare.Height;
                        PrintRect.X = ReportPageEvent.PageSettings.Margins.Left;
                        PrintRect.Width = ReportPageEvent.MarginBounds.Width;
                        g.DrawLine(ActPrintInfo.PenLine1, // Pen
                              new System.Drawing.Point(PrintRect.X, PrintRect.Y + ActPrintInfo.FontRegulare.Height / 2),
                              new System.Drawing.Point(PrintRect.X + PrintRect.Width, PrintRect.Y + ActPrintInfo.FontRegulare.Height / 2));
                        //New Line 2
                        PrintRect.Y += ActPrintInfo.FontRegulare.Height;
                        for (int row = ActPrintInfo.PrintRaw; row < reportTable.Rows.Count; row++) { // Reportdetails
                            if (PrintRect.Y > (ReportPageEvent.PageSettings.Bounds.Height - ReportPageEvent.PageSettings.Margins.Top)) {
                                ActPrintInfo.PrintRaw = row;
                                ReportPageEvent.HasMorePages = true;
                                break;
                            }
                            else {
                                ReportPageEvent.HasMorePages = false;
                                System.Data.DataRow rowData = reportTable.Rows[row];
                                PrintRect.Width = (int)ActPrintInfo.col_EmName;
                                if (rowData["EMName"].ToString().Length > 20) {
                                    g.DrawString(rowData["EMName"].ToString().Substring(0, 17) + "...", ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, f_Left);
                                }
                                else {
                                    g.DrawString(rowData["EMName"].ToString(), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, f_Left);
                                }
                                PrintRect.X += (int)ActPrintInfo.col_EmName - (int)ActPrintInfo.col_step;
                                PrintRect.Width = (int)ActPrintInfo.col_EmSerial;
                                g.DrawString(rowData["EMSerial"].ToString(), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, f_Right);
                                PrintRect.X += (int)ActPrintInfo.col_EmSerial + (int)ActPrintInfo.col_step;
                                PrintRect.Width = (int)ActPrintInfo.col_Date;
                                g.DrawString(rowData["Date"].ToString(), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, f_Left);
                                PrintRect.X += (int)ActPrintInfo.col_Date - (int)ActPrintInfo.col_step;
                                PrintRect.Width = (int)ActPrintInfo.col_FixHyg_h;
                                // Same int cast and "> 254" cap as in layout 1, applied to
                                // LastFixedFlashHours.
                                g.DrawString(((int)rowData["LastFixedFlashHours"]) < 255 ? ((int)rowData["LastFixedFlashHours"]).ToString() : "> 254", ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, f_Right);
                                PrintRect.Y += ActPrintInfo.FontRegulare.Height;
                                PrintRect.X = ReportPageEvent.PageSettings.Margins.Left;
                            }
                        }
                        break;
                    // Same frame as layout 2; only the hours column differs, sized by
                    // col_DynHyg_h.
                    case 3:
                        PrintRect.Width = (int)ActPrintInfo.col_EmName;
                        g.DrawString(A3000.Statistic.Properties.Texte.Col_EmName, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, f_Left);
                        PrintRect.X += (int)ActPrintInfo.col_EmName;
                        PrintRect.Width = (int)ActPrintInfo.col_EmSerial;
                        g.DrawString(A3000.Statistic.Properties.Texte.Col_EmSerial, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, f_Left);
                        PrintRect.X += (int)ActPrintInfo.col_EmSerial;
                        PrintRect.Width = (int)ActPrintInfo.col_Date;
                        g.DrawString(A3000.Statistic.Properties.Texte.Col_DateTime, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, f_Left);
                        PrintRect.X += (int)ActPrintInfo.col_Date;
                        PrintRect.Width = (int)ActPrintInfo.col_DynHyg_h;
                        g.DrawString(A3000.Statistic.Properties.Texte.Col_HydLast_h, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, f_Left);
                        //New Line 1
                        PrintRect.Y += ActPrintInfo.FontRegulare.Height;
                        PrintRect.X = ReportPageEvent.PageSettings.Margins.Left;
                        PrintRect.Width = ReportPageEvent.MarginBounds.Width;
                        g.DrawLine(ActPrintInfo.PenLine1, // Pen
                              new System.Drawing.Point(PrintRect.X, PrintRect.Y + ActPrintInfo.FontRegulare.Height / 2),
                              new System.Drawing.Point(PrintRect.X + PrintRect.Width, PrintRect.Y + ActPrintInfo.FontRegulare.Height / 2));
                        //New Line 2
                        PrintRect.Y += ActPrintInfo.FontRegulare.Height;
                        for (int row = ActPrintInfo.PrintRaw; row < reportTable.Rows.Count; row++) { // Reportdetails
                            if (PrintRect.Y > (ReportPageEvent.PageSettings.Bounds.Height - ReportPageEvent.PageSettings.Margins.Top)) {
                                ActPrintInfo.PrintRaw = row;
                                ReportPageEvent.HasMorePages = true;
                                break;
                            }
                            else {
                                ReportPageEvent.HasMorePages = false;
                                System.Data.DataRow rowData = reportTable.Rows[row];
                                PrintRect.Width = (int)ActPrintInfo.col_EmName;
                                if (rowData["EMName"].ToString().Length > 20) {
                                    g.DrawString(rowData["EMName"].ToString().Substring(0, 17) + "...", ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, f_Left);
                                }
                                else {
                                    g.DrawString(rowData["EMName"].ToString(), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, f_Left);
                                }
                                PrintRect.X += (int)ActPrintInfo.col_EmName - (int)ActPrintInfo.col_step;
                                PrintRect.Width = (int)ActPrintInfo.col_EmSerial;
                                g.DrawString(rowData["EMSerial"].ToString(), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, f_Right);
                                PrintRect.X += (int)ActPrintInfo.col_EmSerial + (int)ActPrintInfo.col_step;
                                PrintRect.Width = (int)ActPrintInfo.col_Date;
                                g.DrawString(rowData["Date"].ToString(), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, f_Left);
                                PrintRect.X += (int)ActPrintInfo.col_Date - (int)ActPrintInfo.col_step;
                                PrintRect.Width = (int)ActPrintInfo.col_DynHyg_h;
                                // LastDynFlashHours has to be a boxed int as well, and values of
                                // 255 and above print as "> 254".
                                g.DrawString(((int)rowData["LastDynFlashHours"]) < 255 ? ((int)rowData["LastDynFlashHours"]).ToString() : "> 254", ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, f_Right);
                                PrintRect.Y += ActPrintInfo.FontRegulare.Height;
                                PrintRect.X = ReportPageEvent.PageSettings.Margins.Left;
                            }
                        }
                        break;
                    // This layout has no date column. Both counter columns use the same
                    // col_Counter width, followed by the voltage column.
                    case 4:
                        PrintRect.Width = (int)ActPrintInfo.col_EmName;
                        g.DrawString(A3000.Statistic.Properties.Texte.Col_EmName, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, f_Left);
                        PrintRect.X += (int)ActPrintInfo.col_EmName;
                        PrintRect.Width = (int)ActPrintInfo.col_EmSerial;
                        g.DrawString(A3000.Statistic.Properties.Texte.Col_EmSerial, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, f_Left);
                        PrintRect.X += (int)ActPrintInfo.col_EmSerial;
                        PrintRect.Width = (int)ActPrintInfo.col_Counter;
                        g.DrawString(A3000.Statistic.Properties.Texte.Col_A1Counter, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, f_Left);
                        PrintRect.X += (int)ActPrintInfo.col_Counter;
                        PrintRect.Width = (int)ActPrintInfo.col_Counter;
                        g.DrawString(A3000.Statistic.Properties.Texte.Col_A2Counter, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, f_Left);
                        PrintRect.X += (int)ActPrintInfo.col_Counter;
                        PrintRect.Width = (int)ActPrintInfo.col_OpVoltage;
                        g.DrawString(A3000.Statistic.Properties.Texte.Col_OpVoltage, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, f_Left);
                        //New Line 1
                        PrintRect.Y += ActPrintInfo.FontRegulare.Height;
                        PrintRect.X = ReportPageEvent.PageSettings.Margins.Left;
                        PrintRect.Width = ReportPageEvent.MarginBounds.Width;
                        g.DrawLine(ActPrintInfo.PenLine1, // Pen
                              new System.Drawing.Point(PrintRect.X, PrintRect.Y + ActPrintInfo.FontRegulare.Height / 2),
                              new System.Drawing.Point(PrintRect.X + PrintRect.Width, PrintRect.Y + ActPrintInfo.FontRegulare.Height / 2));
                        //New Line 2
                        PrintRect.Y += ActPrintInfo.FontRegulare.Height;
                        for (int row = ActPrintInfo.PrintRaw; row < reportTable.Rows.Count; row++) { // Reportdetails
                            if (PrintRect.Y > (ReportPageEvent.PageSettings.Bounds.Height - ReportPageEvent.PageSettings.Margins.Top)) {
                                ActPrintInfo.PrintRaw = row;
                                ReportPageEvent.HasMorePages = true;
                                break;
                            }
                            else {
                                ReportPageEvent.HasMorePages = false;
                                System.Data.DataRow rowData = reportTable.Rows[row];
                                PrintRect.Width = (int)ActPrintInfo.col_EmName;
                                if (rowData["EMName"].ToString().Length > 20) {
                                    g.DrawString(rowData["EMName"].ToString().Substring(0, 17) + "...", ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, f_Left);
                                }
                                else {
                                    g.DrawString(rowData["EMName"].ToString(), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, f_Left);
                                }
                                PrintRect.X += (int)ActPrintInfo.col_EmName - (int)ActPrintInfo.col_step;
                                PrintRect.Width = (int)ActPrintInfo.col_EmSerial;
                                g.DrawString(rowData["EMSerial"].ToString(), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, f_Right);
                                PrintRect.X += (int)ActPrintInfo.col_EmSerial;
                                PrintRect.Width = (int)ActPrintInfo.col_Counter;
                                // Counter values print with their stored ToString, right-aligned
                                // like the serial, and get no cap.
                                g.DrawString(rowData["ActorCounter1"].ToString(), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, f_Right);
                                PrintRect.X += (int)ActPrintInfo.col_Counter;
                                PrintRect.Width = (int)ActPrintInfo.col_Counter;
                                g.DrawString(rowData["ActorCounter2"].ToString(), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, f_Right);
                                PrintRect.X += (int)ActPrintInfo.col_Counter;
                                PrintRect.Width = (int)ActPrintInfo.col_OpVoltage;
                                // The cast requires a boxed float, so a double in this column
                                // throws. Format "00.0" pads to two integer digits and one
                                // decimal: 5.2 prints "05.2", 12.34 prints "12.3".
                                g.DrawString(((float)rowData["SupplyVoltage"]).ToString("00.0"), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, PrintRect, f_Right);
                                PrintRect.Y += ActPrintInfo.FontRegulare.Height;
                                PrintRect.X = ReportPageEvent.PageSettings.Margins.Left;
                            }
                        }
                        break;
                }
                // PrintPage is post-incremented, so the current number is printed and the next
                // page gets one more. An exception earlier in the try skips the number for that
                // page.
                g.DrawString(A3000.Statistic.Properties.Texte.Page + " " + (ActPrintInfo.PrintPage++).ToString(), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, footerRect, f_Far);
            } catch (System.Exception ex) {
                // Errors are only written to the console; the print job goes on with whatever
                // HasMorePages was last set to.
                System.Console.WriteLine("DoReport-Error > " + ex.Message);
            } finally {
                // Resetting here, even after an error, makes every page after the first start at
                // the top margin rather than at the first page's start line.
                ActPrintInfo.PrintLine = ReportPageEvent.PageSettings.Margins.Top;
            }
        }
        /// <summary>
        /// The content code appears in the suggested file name and is passed on unchanged to pick
        /// the export layout. Nothing is written unless the user confirms the dialog.
        /// </summary>
        private void ReportNetToCSV(string content) {
            System.Data.DataTable reportTable = dataSetStatistic.Tables["ReportNet"];
            string reportFilename = string.Empty;
            // Create filename
            if (reportFilename == string.Empty) {
                // The suggested name is the prefix, the content code and ReportDate as zero-padded
                // yyyyMMdd_HHmm. For content "thd", month 3, day 7, 09:05, the date part ends in
                // "0307_0905".
                reportFilename = "StatiticReport_" + content + "_" +
                                 ActReportInfo.ReportDate.Year.ToString("0000") +
                                 ActReportInfo.ReportDate.Month.ToString("00") +
                                 ActReportInfo.ReportDate.Day.ToString("00") + "_" +
                                 ActReportInfo.ReportDate.Hour.ToString("00") +
                                 ActReportInfo.ReportDate.Minute.ToString("00");
            }
            // The using disposes the dialog once the save path has been handled, whether or not
            // the user confirmed.
            using (System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog()) {
                saveFileDialog.Title = this.tsmi_Report.ToolTipText;
                // DataDirectory is updated after each confirmed save, so the next dialog opens in
                // the last folder used.
                saveFileDialog.InitialDirectory = DataDirectory;
                saveFileDialog.FileName = reportFilename;
                saveFileDialog.Filter = A3000.Statistic.Properties.Texte.ReportFilesSaveCSV;
                // Cancelling writes nothing, leaves DataDirectory unchanged and opens nothing.
                if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                    // The table is written only when the chosen name ends in ".csv", compared
                    // case-insensitively. Whatever the name, the directory is still remembered and
                    // an existing file at that path is still opened, unless the write fails.
                    if (saveFileDialog.FileName.ToLower().EndsWith(".csv") &&
                        !WriteReport(() => WriteReportNetToCSV(reportTable, saveFileDialog.FileName, content)))
                        return;
                    // FileInfo gives both the folder to remember and the full path for OpenReport.
                    System.IO.FileInfo fi = new System.IO.FileInfo(saveFileDialog.FileName);
                    DataDirectory = fi.DirectoryName;
                    // OpenReport does nothing if no file exists at this path.
                    OpenReport(fi.FullName);
                }
            }
        }
        /// <summary>
        /// Writes one header line and one line per row of the given table, in a single pass with no
        /// paging. Fields are separated by tabs even though the dialog asks for a .csv name. Any
        /// exception is logged and then rethrown, so the caller decides how it is shown.
        /// </summary>
        private void WriteReportNetToCSV(System.Data.DataTable reportresult, string filename, string content) {
            // FileMode.Create replaces an existing file before anything is written, so a failure
            // partway through leaves a shorter file behind.
            using (System.IO.FileStream fs = new System.IO.FileStream(filename, System.IO.FileMode.Create)) {
                // Encoding.Unicode writes UTF-16 little-endian text.
                using (System.IO.StreamWriter sr = new System.IO.StreamWriter(fs, System.Text.Encoding.Unicode)) {
                    try {
                        // The header reuses this builder; each data row gets a fresh one.
                        System.Text.StringBuilder sb = new System.Text.StringBuilder();
                        // Only the four codes below write anything; any other content string
                        // leaves the new file without a header or rows.
                        switch (content) {
                            case "thd":
                                sb.Append(A3000.Statistic.Properties.Texte.Col_EmName + "\t");
                                sb.Append(A3000.Statistic.Properties.Texte.Col_EmSerial + "\t");
                                sb.Append(A3000.Statistic.Properties.Texte.Col_DateTime + "\t");
                                sb.Append(A3000.Statistic.Properties.Texte.Col_TdLast_h + "\t");
                                sb.Append(A3000.Statistic.Properties.Texte.Col_TdSuccess + "\t");
                                // TrimEnd removes the separator after the last field. It also
                                // drops tabs left by trailing empty fields, so a row ending in two
                                // empty values comes out two fields short.
                                sr.WriteLine(sb.ToString().TrimEnd('\t'));
                                for (int i = 0; i < reportresult.Rows.Count; i++) {
                                    sb = new System.Text.StringBuilder();
                                    var rowData = reportresult.Rows[i];
                                    sb.Append(rowData["EMName"].ToString() + "\t");
                                    sb.Append(rowData["EMSerial"].ToString() + "\t");
                                    sb.Append(rowData["Date"].ToString() + "\t");
                                    // The check is the mirror image of the print code's "< 255":
                                    // 255 and above become "> 254", for example 255 gives "> 254"
                                    // and 12 gives "12".
                                    sb.Append((((int)rowData["LastTdHours"]) >= 255 ? "> 254" : ((int)rowData["LastTdHours"]).ToString()) + "\t");
                                    // As in print, only the exact text "yes" yields the OK text.
                                    sb.Append((rowData["LastTdSuccess"].ToString() == "yes" ? A3000.Statistic.Properties.Texte.TD_OK : A3000.Statistic.Properties.Texte.TD_Failed) + "\t");
                                    sr.WriteLine(sb.ToString().TrimEnd('\t'));
                                }
                                break;
                            // Hours column from LastFixedFlashHours, with the same int cast and
                            // cap.
                            case "hyf":
                                sb.Append(A3000.Statistic.Properties.Texte.Col_EmName + "\t");
                                sb.Append(A3000.Statistic.Properties.Texte.Col_EmSerial + "\t");
                                sb.Append(A3000.Statistic.Properties.Texte.Col_DateTime + "\t");
                                sb.Append(A3000.Statistic.Properties.Texte.Col_HyfLast_h + "\t");
                                sr.WriteLine(sb.ToString().TrimEnd('\t'));
                                for (int i = 0; i < reportresult.Rows.Count; i++) {
                                    sb = new System.Text.StringBuilder();
                                    var rowData = reportresult.Rows[i];
                                    sb.Append(rowData["EMName"].ToString() + "\t");
                                    sb.Append(rowData["EMSerial"].ToString() + "\t");
                                    sb.Append(rowData["Date"].ToString() + "\t");
                                    sb.Append((((int)rowData["LastFixedFlashHours"]) >= 255 ? "> 254" : ((int)rowData["LastFixedFlashHours"]).ToString()) + "\t");
                                    sr.WriteLine(sb.ToString().TrimEnd('\t'));
                                }
                                break;
                            // Hours column from LastDynFlashHours, with the same int cast and cap.
                            case "hyd":
                                sb.Append(A3000.Statistic.Properties.Texte.Col_EmName + "\t");
                                sb.Append(A3000.Statistic.Properties.Texte.Col_EmSerial + "\t");
                                sb.Append(A3000.Statistic.Properties.Texte.Col_DateTime + "\t");
                                sb.Append(A3000.Statistic.Properties.Texte.Col_HydLast_h + "\t");
                                sr.WriteLine(sb.ToString().TrimEnd('\t'));
                                for (int i = 0; i < reportresult.Rows.Count; i++) {
                                    sb = new System.Text.StringBuilder();
                                    var rowData = reportresult.Rows[i];
                                    sb.Append(rowData["EMName"].ToString() + "\t");
                                    sb.Append(rowData["EMSerial"].ToString() + "\t");
                                    sb.Append(rowData["Date"].ToString() + "\t");
                                    sb.Append((((int)rowData["LastDynFlashHours"]) >= 255 ? "> 254" : ((int)rowData["LastDynFlashHours"]).ToString()) + "\t");
                                    sr.WriteLine(sb.ToString().TrimEnd('\t'));
                                }
                                break;
                            // Unlike print layout 4, this export includes the Date column between
                            // serial and counters.
                            case "sts":
                                sb.Append(A3000.Statistic.Properties.Texte.Col_EmName + "\t");
                                sb.Append(A3000.Statistic.Properties.Texte.Col_EmSerial + "\t");
                                sb.Append(A3000.Statistic.Properties.Texte.Col_DateTime + "\t");
                                sb.Append(A3000.Statistic.Properties.Texte.Col_A1Counter + "\t");
                                sb.Append(A3000.Statistic.Properties.Texte.Col_A2Counter + "\t");
                                sb.Append(A3000.Statistic.Properties.Texte.Col_OpVoltage + "\t");
                                sr.WriteLine(sb.ToString().TrimEnd('\t'));
                                for (int i = 0; i < reportresult.Rows.Count; i++) {
                                    sb = new System.Text.StringBuilder();
                                    var rowData = reportresult.Rows[i];
                                    sb.Append(rowData["EMName"].ToString() + "\t");
                                    sb.Append(rowData["EMSerial"].ToString() + "\t");
                                    sb.Append(rowData["Date"].ToString() + "\t");
                                    sb.Append(rowData["ActorCounter1"].ToString() + "\t");
                                    sb.Append(rowData["ActorCounter2"].ToString() + "\t");
                                    // Same float cast and "00.0" format as the printed voltage, so
                                    // a value stored as double throws here.
                                    sb.Append(((float)rowData["SupplyVoltage"]).ToString("00.0") + "\t");
                                    sr.WriteLine(sb.ToString().TrimEnd('\t'));
                                }
                                break;
                        }
                    }
                    catch (System.Exception ex) {
                        // Rethrowing after logging lets WriteReport show the message and return
                        // false. The usings still close the stream, so the partial file is not
                        // left open.
                        System.Console.WriteLine("DoReport-Error > " + ex.Message);
                        throw;
                    }
                }
            }

        }
        /// <summary>
        /// Runs a report writer. A write that fails shows its error and gives false, so the caller
        /// opens no half-written report.
        /// </summary>
        private bool WriteReport(System.Action write) {
            // Any exception from the delegate ends up in the catch below; nothing is retried.
            try {
                write();
                return true;
            }
            catch (System.Exception ex) {
                // Only the exception message is shown, without a title or stack trace; returning
                // false tells ReportNetToCSV to skip opening the file.
                System.Windows.Forms.MessageBox.Show(ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Opens an existing report file by passing its full path to Process.Start, and silently
        /// does nothing for a path that does not exist.
        /// </summary>
        private void OpenReport(string filename) {
            string fileToOpen = string.Empty;
            System.IO.FileInfo fi = new System.IO.FileInfo(filename);
            // A missing file leaves fileToOpen empty, which skips the start attempt.
            if (fi.Exists) {
                fileToOpen = fi.FullName;
            }
            if (fileToOpen != string.Empty) {
                // Only Win32Exception is caught and logged with its native error code; any other
                // exception from Process.Start reaches the caller.
                try {
                    // Disposing the Process component releases this handle only and does not wait
                    // for or close the program that opened the file.
                    using (System.Diagnostics.Process myProcess = new System.Diagnostics.Process()) {
                        myProcess.StartInfo.FileName = fileToOpen;
                        myProcess.Start();
                    }
                }
                catch (System.ComponentModel.Win32Exception f) { System.Console.WriteLine("openReport-Error: " + f.NativeErrorCode.ToString() + " " + f.Message); }
            }
        }
    }
}
