/*
 * Writes a report on ECC modules either to a Unicode text file or to a printer, as part of the
 * Statistic form, with the ECC address taken from the row selected in cbEcc1Eccs. The text path
 * writes a fixed header from ActReportInfo and then, for the content code "thd", "hyg" or "sts", a
 * column heading, a dashed rule and one padded line per row of the result table, sorted by EMName.
 * The print path resets the shared ActPrintInfo state in ReportEcc1ToPrinter before calling Print.
 * Each PrintPage event then measures once, sets the drawing position to the top margin, draws the
 * header on the first page only and hands the rest to Ecc1Report_PrintRaws. Both paths read column
 * widths, fonts and flags from ActPrintInfo, after calling SetTextMeasures or SetPrintMeasures.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace A3000.Statistic
{
    public partial class Statistic : Form
    {
        /// <summary>
        /// Writes the whole text report to filename, replacing any existing file; reportresult
        /// supplies the rows and content picks the column set. The file is opened before the try,
        /// so a bad path or a locked file throws to the caller, while any later failure is only
        /// logged and leaves the lines written so far.
        /// </summary>
        private void WriteReportEcc1ToText(DataTable reportresult, string filename, string content)
        {
            using (FileStream output = new FileStream(filename, FileMode.Create))
            {
                // Encoding.Unicode writes UTF-16 little-endian; the nested usings dispose the
                // writer before the stream, so text already written is flushed even when the catch
                // returns early.
                using (StreamWriter DestinationFile = new StreamWriter((Stream)output, Encoding.Unicode))
                {
                    try
                    {
                        DataTable table = this.dataSetStatistic.Tables["AllEcc1Eccs"];
                        // The row is chosen by the combo box's SelectedIndex, so the combo and the
                        // AllEcc1Eccs table must list ECCs in the same order; an index of -1 with
                        // nothing selected makes Rows throw, and the catch ends the report before
                        // any header line is written.
                        string str = table.Rows[this.cbEcc1Eccs.SelectedIndex]["ECCAddress"].ToString();
                        // An address of "0" or empty gives no suffix; any other value is appended
                        // to the ECC name in brackets, for example " [12]".
                        string text = str == "0" || str == "" ? "" : " [" + str + "]";
                        table.Rows[this.cbEcc1Eccs.SelectedIndex]["ECCName"].ToString();
                        // Runs before the first read of an ActPrintInfo column width below.
                        this.SetTextMeasures();
                        // The header block follows Ecc1Report_PrintHeader line for line, with an
                        // empty WriteLine wherever the printed header skips two font heights.
                        DestinationFile.WriteLine(Properties.Texte.Header_Report + " - " + CurrentSoftware + " - Version " + CurrentVersion);
                        DestinationFile.WriteLine();
                        DestinationFile.WriteLine(Properties.Texte.Report_DateTime + ": " + ActReportInfo.ReportDate.ToString("g"));
                        DestinationFile.WriteLine(Properties.Texte.Report_EccFile + ": " + ActReportInfo.EccFile);
                        DestinationFile.WriteLine(Properties.Texte.Report_EccName + ": " + ActReportInfo.EccName + text);
                        DestinationFile.WriteLine();
                        DestinationFile.WriteLine(Properties.Texte.Report_Content + ": " + ActReportInfo.Content);
                        DestinationFile.WriteLine(Properties.Texte.Report_Modules + ": " + ActReportInfo.Modules);
                        DestinationFile.WriteLine(Properties.Texte.Report_Period + ": " + ActReportInfo.Period + " (" + ActReportInfo.FirstDate + ")");
                        DestinationFile.WriteLine(Properties.Texte.Report_Option + ": " + ActReportInfo.Option);
                        DestinationFile.WriteLine();
                        StringBuilder stringBuilder = new StringBuilder();
                        string str1;
                        string str2;
                        string str3;
                        // Only "thd", "hyg" and "sts" produce a table; any other content returns
                        // after the header, so the file holds the header block alone.
                        switch (content)
                        {
                            case "thd":
                                // Each heading is padded to its column width and followed by
                                // col_spaceTxt, exactly as the data cells are, so headings and
                                // values line up.
                                stringBuilder.Append(Properties.Texte.Col_EmName.PadRight((int)ActPrintInfo.col_EmName, ' ') + ActPrintInfo.col_spaceTxt);
                                stringBuilder.Append(Properties.Texte.Col_EmSerial.PadRight((int)ActPrintInfo.col_EmSerial, ' ') + ActPrintInfo.col_spaceTxt);
                                stringBuilder.Append(Properties.Texte.Col_TdLast_h.PadRight((int)ActPrintInfo.col_TdLast_h, ' ') + ActPrintInfo.col_spaceTxt);
                                stringBuilder.Append(Properties.Texte.Col_TdSuccess.PadRight((int)ActPrintInfo.col_TdSuccess, ' ') + ActPrintInfo.col_spaceTxt);
                                // TrimEnd('\t') strips only tab characters, removing the separator
                                // after the last column when col_spaceTxt consists of tabs.
                                DestinationFile.WriteLine(stringBuilder.ToString().TrimEnd('\t'));
                                str1 = string.Empty;
                                // The rule spans the four widths plus 2 per gap between columns, 6
                                // in all; widths 20, 10, 8 and 8 give 52 dashes.
                                DestinationFile.WriteLine(str1.PadRight((int)ActPrintInfo.col_EmName + (int)ActPrintInfo.col_EmSerial + (int)ActPrintInfo.col_TdLast_h + (int)ActPrintInfo.col_TdSuccess + 6, '-'));
                                // An empty filter selects every row, and the sort string orders
                                // them by EMName ascending.
                                foreach (DataRow dataRow1 in reportresult.Select("", "EMName"))
                                {
                                    StringBuilder stringBuilder1 = new StringBuilder();
                                    // A name longer than the column keeps its first width minus 3
                                    // characters plus "...", so it fills the column exactly: with
                                    // width 20, a 25-character name becomes 17 characters and
                                    // "...".
                                    if (dataRow1["EMName"].ToString().Length > (int)ActPrintInfo.col_EmName)
                                        stringBuilder1.Append(dataRow1["EMName"].ToString().Substring(0, (int)ActPrintInfo.col_EmName - 3) + "..." + ActPrintInfo.col_spaceTxt);
                                    else
                                        stringBuilder1.Append(dataRow1["EMName"].ToString().PadRight((int)ActPrintInfo.col_EmName, ' ') + ActPrintInfo.col_spaceTxt);
                                    // Serial numbers are right-aligned; PadLeft never shortens, so
                                    // a value wider than the column pushes the later cells of that
                                    // line to the right.
                                    stringBuilder1.Append(dataRow1["EMSerial"].ToString().PadLeft((int)ActPrintInfo.col_EmSerial, ' ') + ActPrintInfo.col_spaceTxt);
                                    // The cast unboxes, so LastTdHours must hold an Int32; DBNull
                                    // or another type throws and the catch stops the report at
                                    // this row. Values of 255 and up print as "> 254": 300 gives
                                    // "> 254", 12 gives "12".
                                    stringBuilder1.Append(((int)dataRow1["LastTdHours"] < 255 ? ((int)dataRow1["LastTdHours"]).ToString() : "> 254").PadLeft((int)ActPrintInfo.col_TdLast_h, ' ') + ActPrintInfo.col_spaceTxt);
                                    // The flag is compared as text so that both a Boolean column
                                    // ("True") and a numeric one ("1") count as success; "False",
                                    // "0", DBNull and anything else print TD_Failed.
                                    stringBuilder1.Append((dataRow1["LastTdSuccess"].ToString() == "True" || dataRow1["LastTdSuccess"].ToString() == "1" ? Properties.Texte.TD_OK.PadRight((int)ActPrintInfo.col_TdSuccess, ' ') : Properties.Texte.TD_Failed.PadRight((int)ActPrintInfo.col_TdSuccess, ' ')) + ActPrintInfo.col_spaceTxt);
                                    DestinationFile.WriteLine(stringBuilder1.ToString().TrimEnd('\t'));
                                }
                                break;
                            case "hyg":
                                stringBuilder.Append(Properties.Texte.Col_EmName.PadRight((int)ActPrintInfo.col_EmName, ' ') + ActPrintInfo.col_spaceTxt);
                                stringBuilder.Append(Properties.Texte.Col_EmSerial.PadRight((int)ActPrintInfo.col_EmSerial, ' ') + ActPrintInfo.col_spaceTxt);
                                stringBuilder.Append(Properties.Texte.Col_HygLast_h.PadRight((int)ActPrintInfo.col_Hyg_h, ' ') + ActPrintInfo.col_spaceTxt);
                                DestinationFile.WriteLine(stringBuilder.ToString().TrimEnd('\t'));
                                str2 = string.Empty;
                                // Three columns leave two gaps, hence the 4 extra dashes.
                                DestinationFile.WriteLine(str2.PadRight((int)ActPrintInfo.col_EmName + (int)ActPrintInfo.col_EmSerial + (int)ActPrintInfo.col_Hyg_h + 4, '-'));
                                foreach (DataRow dataRow2 in reportresult.Select("", "EMName"))
                                {
                                    StringBuilder stringBuilder2 = new StringBuilder();
                                    if (dataRow2["EMName"].ToString().Length > (int)ActPrintInfo.col_EmName)
                                        stringBuilder2.Append(dataRow2["EMName"].ToString().Substring(0, (int)ActPrintInfo.col_EmName - 3) + "..." + ActPrintInfo.col_spaceTxt);
                                    else
                                        stringBuilder2.Append(dataRow2["EMName"].ToString().PadRight((int)ActPrintInfo.col_EmName, ' ') + ActPrintInfo.col_spaceTxt);
                                    stringBuilder2.Append(dataRow2["EMSerial"].ToString().PadLeft((int)ActPrintInfo.col_EmSerial, ' ') + ActPrintInfo.col_spaceTxt);
                                    // Same 255 cap and Int32 requirement as the TD hours, applied
                                    // to LastFlashHours.
                                    stringBuilder2.Append(((int)dataRow2["LastFlashHours"] < 255 ? ((int)dataRow2["LastFlashHours"]).ToString() : "> 254").PadLeft((int)ActPrintInfo.col_Hyg_h, ' ') + ActPrintInfo.col_spaceTxt);
                                    DestinationFile.WriteLine(stringBuilder2.ToString().TrimEnd('\t'));
                                }
                                break;
                            case "sts":
                                stringBuilder.Append(Properties.Texte.Col_EmName.PadRight((int)ActPrintInfo.col_EmName, ' ') + ActPrintInfo.col_spaceTxt);
                                stringBuilder.Append(Properties.Texte.Col_EmSerial.PadRight((int)ActPrintInfo.col_EmSerial, ' ') + ActPrintInfo.col_spaceTxt);
                                // Both actor counters share col_Counter, both runtimes col_Runtime
                                // and both action counters col_Action, so each pair has equal
                                // width.
                                stringBuilder.Append(Properties.Texte.Col_A1Counter.PadRight((int)ActPrintInfo.col_Counter, ' ') + ActPrintInfo.col_spaceTxt);
                                stringBuilder.Append(Properties.Texte.Col_A2Counter.PadRight((int)ActPrintInfo.col_Counter, ' ') + ActPrintInfo.col_spaceTxt);
                                stringBuilder.Append(Properties.Texte.Col_A1Runtime.PadRight((int)ActPrintInfo.col_Runtime, ' ') + ActPrintInfo.col_spaceTxt);
                                stringBuilder.Append(Properties.Texte.Col_A2Runtime.PadRight((int)ActPrintInfo.col_Runtime, ' ') + ActPrintInfo.col_spaceTxt);
                                stringBuilder.Append(Properties.Texte.Col_Action1Counter.PadRight((int)ActPrintInfo.col_Action, ' ') + ActPrintInfo.col_spaceTxt);
                                stringBuilder.Append(Properties.Texte.Col_Action2Counter.PadRight((int)ActPrintInfo.col_Action, ' ') + ActPrintInfo.col_spaceTxt);
                                stringBuilder.Append(Properties.Texte.Col_OpTime.PadRight((int)ActPrintInfo.col_OpTime, ' ') + ActPrintInfo.col_spaceTxt);
                                DestinationFile.WriteLine(stringBuilder.ToString().TrimEnd('\t'));
                                str3 = string.Empty;
                                // Nine columns leave eight gaps, hence the 16 extra dashes.
                                DestinationFile.WriteLine(str3.PadRight((int)ActPrintInfo.col_EmName + (int)ActPrintInfo.col_EmSerial + (int)ActPrintInfo.col_Counter + (int)ActPrintInfo.col_Counter + (int)ActPrintInfo.col_Runtime + (int)ActPrintInfo.col_Runtime + (int)ActPrintInfo.col_Action + (int)ActPrintInfo.col_Action + (int)ActPrintInfo.col_OpTime + 16, '-'));
                                foreach (DataRow dataRow3 in reportresult.Select("", "EMName"))
                                {
                                    StringBuilder stringBuilder3 = new StringBuilder();
                                    if (dataRow3["EMName"].ToString().Length > (int)ActPrintInfo.col_EmName)
                                        stringBuilder3.Append(dataRow3["EMName"].ToString().Substring(0, (int)ActPrintInfo.col_EmName - 3) + "..." + ActPrintInfo.col_spaceTxt);
                                    else
                                        stringBuilder3.Append(dataRow3["EMName"].ToString().PadRight((int)ActPrintInfo.col_EmName, ' ') + ActPrintInfo.col_spaceTxt);
                                    stringBuilder3.Append(dataRow3["EMSerial"].ToString().PadLeft((int)ActPrintInfo.col_EmSerial, ' ') + ActPrintInfo.col_spaceTxt);
                                    // Counter, runtime and operation-time values are written as
                                    // ToString gives them and right-aligned without truncation,
                                    // unlike the name column.
                                    stringBuilder3.Append(dataRow3["ActorCounter1"].ToString().PadLeft((int)ActPrintInfo.col_Counter, ' ') + ActPrintInfo.col_spaceTxt);
                                    stringBuilder3.Append(dataRow3["ActorCounter2"].ToString().PadLeft((int)ActPrintInfo.col_Counter, ' ') + ActPrintInfo.col_spaceTxt);
                                    stringBuilder3.Append(dataRow3["ActorRuntime1"].ToString().PadLeft((int)ActPrintInfo.col_Runtime, ' ') + ActPrintInfo.col_spaceTxt);
                                    stringBuilder3.Append(dataRow3["ActorRuntime2"].ToString().PadLeft((int)ActPrintInfo.col_Runtime, ' ') + ActPrintInfo.col_spaceTxt);
                                    stringBuilder3.Append(dataRow3["ActionCounter1"].ToString().PadLeft((int)ActPrintInfo.col_Action, ' ') + ActPrintInfo.col_spaceTxt);
                                    stringBuilder3.Append(dataRow3["ActionCounter2"].ToString().PadLeft((int)ActPrintInfo.col_Action, ' ') + ActPrintInfo.col_spaceTxt);
                                    stringBuilder3.Append(dataRow3["OperationTime"].ToString().PadLeft((int)ActPrintInfo.col_OpTime, ' ') + ActPrintInfo.col_spaceTxt);
                                    DestinationFile.WriteLine(stringBuilder3.ToString().TrimEnd('\t'));
                                }
                                break;
                            default:
                                return;
                        }
                    }
                    catch (Exception ex)
                    {
                        // The error goes only to the console; the user sees no message, and the
                        // file keeps whatever lines were written before the failure.
                        Console.WriteLine("DoReport-Error > " + ex.Message);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Shows the print dialog and, once it is confirmed, starts printing printEcc1ReportDoc;
        /// any exception on the way is logged to the console.
        /// </summary>
        private void ReportEcc1ToPrinter(string content)
        {
            try
            {
                // Page settings from setupDlg are applied before the dialog opens, so the paper
                // and margins chosen there carry into the print job.
                this.printEcc1ReportDoc.DefaultPageSettings = this.setupDlg.PageSettings;
                PrintDialog printDialog = new PrintDialog();
                printDialog.UseEXDialog = true;
                printDialog.Document = this.printEcc1ReportDoc;
                // Cancelling returns before the ActPrintInfo state is reset, so the state left by
                // any earlier print stays as it was.
                if (printDialog.ShowDialog() != DialogResult.OK)
                    return;
                // These resets must come before Print: SetMeasures and PrintHeader make the first
                // page measure and draw the header, and PrintRaw and PrintLine start at zero.
                // Print raises the PrintPage events before it returns.
                ActPrintInfo.SetMeasures = true;
                ActPrintInfo.PrintHeader = true;
                ActPrintInfo.PrintRaw = 0;
                ActPrintInfo.PrintLine = 0;
                this.printEcc1ReportDoc.Print();
            }
            catch (Exception ex)
            {
                Console.WriteLine("PrintECC1Document-Error > " + ex.Message);
            }
        }

        /// <summary>
        /// Handles each page: measurements are taken with this page's Graphics while SetMeasures is
        /// set, the header is drawn only while PrintHeader is set, and Ecc1Report_PrintRaws then
        /// draws from PrintLine.
        /// </summary>
        private void Ecc1Report_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            if (ActPrintInfo.SetMeasures)
                this.SetPrintMeasures(e.Graphics);
            // Reset on every page so each page starts at its top margin; on the first page the
            // header then moves it down.
            ActPrintInfo.PrintLine = e.PageSettings.Margins.Top;
            if (ActPrintInfo.PrintHeader)
                this.Ecc1Report_PrintHeader(e);
            this.Ecc1Report_PrintRaws(e);
        }

        /// <summary>
        /// Draws the report header at the top-left margin, advancing layoutRect.Y by one regular
        /// font height per line and two for a gap.
        /// </summary>
        private void Ecc1Report_PrintHeader(System.Drawing.Printing.PrintPageEventArgs ReportPageEvent)
        {
            DataTable table = this.dataSetStatistic.Tables["AllEcc1Eccs"];
            string str = table.Rows[this.cbEcc1Eccs.SelectedIndex]["ECCAddress"].ToString();
            string Value = str == "0" || str == "" ? "" : " [" + str + "]";
            table.Rows[this.cbEcc1Eccs.SelectedIndex]["ECCName"].ToString();
            Graphics graphics = ReportPageEvent.Graphics;
            StringFormat stringFormat = new StringFormat();
            stringFormat.Alignment = StringAlignment.Near;
            // The position comes from the left and top margins and the size from MarginBounds;
            // only Y changes while drawing.
            Rectangle layoutRect = new Rectangle(ReportPageEvent.PageSettings.Margins.Left, ReportPageEvent.PageSettings.Margins.Top, ReportPageEvent.MarginBounds.Width, ReportPageEvent.MarginBounds.Height);
            try
            {
                graphics.DrawString(Properties.Texte.Header_Report + " - " + CurrentSoftware + " - Version " + CurrentVersion, ActPrintInfo.FontHeader, ActPrintInfo.BrushBlack, layoutRect, stringFormat);
                // The gap after the title is two regular-font heights, whatever the height of
                // FontHeader.
                layoutRect.Y += 2 * ActPrintInfo.FontRegulare.Height;
                graphics.DrawString(Properties.Texte.Report_DateTime + ": " + ActReportInfo.ReportDate.ToString("g"), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, layoutRect, stringFormat);
                layoutRect.Y += ActPrintInfo.FontRegulare.Height;
                graphics.DrawString(Properties.Texte.Report_EccFile + ": " + ActReportInfo.EccFile, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, layoutRect, stringFormat);
                layoutRect.Y += ActPrintInfo.FontRegulare.Height;
                graphics.DrawString(Properties.Texte.Report_EccName + ": " + ActReportInfo.EccName + Value, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, layoutRect, stringFormat);
                layoutRect.Y += 2 * ActPrintInfo.FontRegulare.Height;
                graphics.DrawString(Properties.Texte.Report_Content + ": " + ActReportInfo.Content, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, layoutRect, stringFormat);
                layoutRect.Y += ActPrintInfo.FontRegulare.Height;
                graphics.DrawString(Properties.Texte.Report_Modules + ": " + ActReportInfo.Modules, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, layoutRect, stringFormat);
                layoutRect.Y += ActPrintInfo.FontRegulare.Height;
                graphics.DrawString(Properties.Texte.Report_Period + ": " + ActReportInfo.Period + " (" + ActReportInfo.FirstDate + ")", ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, layoutRect, stringFormat);
                layoutRect.Y += ActPrintInfo.FontRegulare.Height;
                graphics.DrawString(Properties.Texte.Report_Option + ": " + ActReportInfo.Option, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, layoutRect, stringFormat);
                layoutRect.Y += 2 * ActPrintInfo.FontRegulare.Height;
            }
            catch (Exception ex)
            {
                Console.WriteLine("PrintReport-Error > " + ex.Message);
            }
            finally
            {
                // The finally runs even when drawing fails. PrintHeader is cleared so later pages
                // skip the header, and PrintPage becomes 1. PrintLine takes the Y reached: a top
                // margin of 100 with a 15-unit font gives 100 + 11 × 15 = 265 after a complete
                // header.
                ActPrintInfo.PrintHeader = false;
                ActPrintInfo.PrintLine = layoutRect.Y;
                ActPrintInfo.PrintPage = 1;
                // HasMorePages is set to true here, but Ecc1Report_PrintRaws runs afterwards with
                // the same event arguments and can still change it before the page ends.
                ReportPageEvent.HasMorePages = true;
            }
        }
    }
}
