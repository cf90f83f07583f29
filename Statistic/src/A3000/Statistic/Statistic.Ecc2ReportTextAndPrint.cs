/*
 * Builds the ECC2 report as a data table and outputs it as a text file or a printout. Three fill
 * methods copy selected rows from one module's data table into a shared "ReportEcc2" table in
 * dataSetStatistic, which the report grid is bound to: rows where the fixed or dynamic hygiene
 * timestamp advanced, or just the last row for status. The text export reads that table, writes a
 * header from ActReportInfo, then writes padded columns chosen by a content code ("thd", "hyf",
 * "hyd", "sts"). Printing resets the ActPrintInfo state before Print; the page handler draws the
 * header once and then the rows. The ReportEcc2 table must be filled before either output runs.
 */
using System;
using System.Drawing;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Text;
using A3000.Statistic.Properties;


namespace A3000.Statistic
{
/*-------------------------------------------------*/
public partial class Statistic : Form
{
  // Statistic Report 
  // Letzte Wartung
  private void ReportEcc2OverFixHygs(DataTable table, bool allModules, bool ifevent)
  {
    // When true, no fallback row is imported even if no timestamp change is found in this table.
    bool eccEvent = ifevent;

    // The first call creates ReportEcc2 as an empty copy of the input schema and binds the grid to
    // it. Later calls reuse it, and it is only cleared when a single module is reported, so with
    // allModules the rows of several modules accumulate.
    if (!this.dataSetStatistic.Tables.Contains("ReportEcc2"))
    {
      DataTable Table = table.Clone();
      Table.TableName = "ReportEcc2";
      this.dataSetStatistic.Tables.Add(Table);
      this.dataGridViewReport.DataMember = "ReportEcc2";
    }
    else if (!allModules)
    { 
       this.dataSetStatistic.Tables["ReportEcc2"].Clear();       
    }

    // Letzter Tag der Daten
    DataRow rowTo = table.Rows[0];
    // rowTo is the first row and rowFrom the last, so the range test below only admits anything
    // when DATETIME rises from the first row to the last. An empty table throws here.
    DataRow rowFrom = table.Rows[table.Rows.Count - 1];
    
    // Starts at 1 because each row is compared with its predecessor. Example: LAST_HYGFIX values
    // A, A, B with B later than A and inside the range import only the third row.
    for (int r = 1; r < table.Rows.Count; r++)
    {
      DataRow rowPrevious = table.Rows[r - 1];
      DataRow row = table.Rows[r];

      if((DateTime) row["LAST_HYGFIX"] > (DateTime) rowPrevious["LAST_HYGFIX"]
         && (DateTime) row["LAST_HYGFIX"] >= (DateTime) rowTo["DATETIME"]
         && (DateTime) row["LAST_HYGFIX"] <= (DateTime) rowFrom["DATETIME"])
      {        
        this.dataSetStatistic.Tables["ReportEcc2"].ImportRow(row);
        eccEvent = true;
      }      
    }

    // No change was found, so one row is still reported for this module.
    if (!eccEvent)
    {
      // Try to get a datarow with valid serial number
      int ir = table.Rows.Count - 1;
      DataRow row = table.Rows[ir--];
      // Walks backwards to the latest row whose EM_SERIAL is not blank (DBNull also prints as
      // blank). If every row is blank, the loop ends on row 0 and imports it anyway.
      while (ir >= 0 && row["EM_SERIAL"].ToString() == string.Empty)
      {
        row = table.Rows[ir--];
      }
      this.dataSetStatistic.Tables["ReportEcc2"].ImportRow(row);
    }
  }

  /// <summary>
  /// Same selection as ReportEcc2OverFixHygs, but it tracks changes in LAST_HYGDYN, the dynamic
  /// hygiene timestamp.
  /// </summary>
  private void ReportEcc2OverDynHygs(DataTable table, bool allModules, bool ifevent)
  {
    bool eccEvent = ifevent;

    if (!this.dataSetStatistic.Tables.Contains("ReportEcc2"))
    {
      DataTable Table = table.Clone();
      Table.TableName = "ReportEcc2";
      this.dataSetStatistic.Tables.Add(Table);
      this.dataGridViewReport.DataMember = "ReportEcc2";
    }
    else if (!allModules)
    {
      this.dataSetStatistic.Tables["ReportEcc2"].Clear();
    }

    // Letzter Tag der Daten
    DataRow rowTo = table.Rows[0];
    // Assumes rows are ordered by ascending DATETIME, first to last, as in the fixed-hygiene
    // variant.
    DataRow rowFrom = table.Rows[table.Rows.Count - 1];

    for (int r = 1; r < table.Rows.Count; r++)
    {
      DataRow rowPrevious = table.Rows[r - 1];
      DataRow row = table.Rows[r];

      if ((DateTime) row["LAST_HYGDYN"] > (DateTime) rowPrevious["LAST_HYGDYN"]
         && (DateTime) row["LAST_HYGDYN"] >= (DateTime) rowTo["DATETIME"]
         && (DateTime) row["LAST_HYGDYN"] <= (DateTime) rowFrom["DATETIME"])
      {
        this.dataSetStatistic.Tables["ReportEcc2"].ImportRow(row);
        eccEvent = true;
      }
    }

    // The fallback prefers the newest row with a serial number and imports row 0 if none has one.
    if (!eccEvent)
    {
      // Try to get a datarow with valid serial number
      int ir = table.Rows.Count - 1;
      DataRow row = table.Rows[ir--];
      while (ir >= 0 && row["EM_SERIAL"].ToString() == string.Empty)
      {
        row = table.Rows[ir--];
      }
      this.dataSetStatistic.Tables["ReportEcc2"].ImportRow(row);
    }
  }


  /// <summary>
  /// Reports module status as a single snapshot: only the final row of the table is imported.
  /// </summary>
  private void ReportEcc2OverStatus(DataTable table, bool allModules)
  {
    if (!this.dataSetStatistic.Tables.Contains("ReportEcc2"))
    {
      DataTable Table = table.Clone();
      Table.TableName = "ReportEcc2";
      this.dataSetStatistic.Tables.Add(Table);
      this.dataGridViewReport.DataMember = "ReportEcc2";
    }
    else if (!allModules)
    {
      this.dataSetStatistic.Tables["ReportEcc2"].Clear();
    }

    // Letzter Tag der Daten
    DataRow row = table.Rows[table.Rows.Count - 1];
    // An empty table makes the index -1 and throws before the import.
    this.dataSetStatistic.Tables["ReportEcc2"].ImportRow(row);

  }



  // ECC2Report ToText
  private void ReportEcc2ToText(string content)
  {
    // Reads the table that a ReportEcc2Over* method filled earlier.
    DataTable reportresult = dataSetStatistic.Tables["ReportEcc2"];

    // Define Filename
    string filename = string.Empty;        
    
    // filename is always empty at this point, so the default name is always built.
    if (filename == string.Empty)
    {
      // The name looks like StatiticReport_<content>_YYYYMMDD_HHMM, with zero-padded fields taken
      // from the report timestamp.
      filename = "StatiticReport_" + content +"_" +
               ActReportInfo.ReportDate.Year.ToString("0000") +
               ActReportInfo.ReportDate.Month.ToString("00") + 
               ActReportInfo.ReportDate.Day.ToString("00") + "_" + 
               ActReportInfo.ReportDate.Hour.ToString("00") +
               ActReportInfo.ReportDate.Minute.ToString("00");
    }  

    SaveFileDialog saveFileDialog1 = new SaveFileDialog();
    saveFileDialog1.Title = this.tsmi_Report.ToolTipText;
    saveFileDialog1.InitialDirectory = DataDirectory;
    saveFileDialog1.FileName = filename;
    saveFileDialog1.Filter = Texte.ReportFilesSaveTXT;
    if (saveFileDialog1.ShowDialog() == DialogResult.OK)
    {
      // The file is only written for a name ending in ".txt", compared case-insensitively. If
      // WriteReport returns false, the method returns before the folder is remembered or the file
      // opened.
      if (saveFileDialog1.FileName.ToLower().EndsWith(".txt"))
      {
        if (!WriteReport(() => WriteReportEcc2ToText(reportresult, saveFileDialog1.FileName, content)))
          return;
      }

      FileInfo F = new FileInfo(saveFileDialog1.FileName);
      // Remembers the chosen folder so the next dialog starts there.
      DataDirectory = F.DirectoryName;
      OpenReport(F.FullName);
    }  
  }

  private void WriteReportEcc2ToText(DataTable reportresult, string filename, string content)
  {
    // FileMode.Create overwrites an existing file. StreamWriter with Encoding.Unicode writes
    // UTF-16 little-endian with a byte order mark.
    using (FileStream FS = new FileStream(filename, FileMode.Create))
    {
      using (StreamWriter V = new StreamWriter(FS, Encoding.Unicode))
      {
        try
        {
          // Runs before any ActPrintInfo column width is used below.
          SetTextMeasures();          
        
          V.WriteLine(Texte.Header_Report + " - " + CurrentSoftware + " - Version " + CurrentVersion);
          V.WriteLine();

          V.WriteLine(Texte.Report_DateTime + ": " + ActReportInfo.ReportDate.ToString("g")); 
          V.WriteLine(Texte.Report_EccFile + ": " + ActReportInfo.EccFile);
          V.WriteLine(Texte.Report_EccName + ": " + ActReportInfo.EccName);          
          V.WriteLine();
          V.WriteLine(Texte.Report_Content + ": " + ActReportInfo.Content);
          V.WriteLine(Texte.Report_Modules + ": " + ActReportInfo.Modules);
          // PeriodIndex 1 takes the stored period text; any other index uses what the period combo
          // box shows.
          string period = ActReportInfo.PeriodIndex == 1 ? ActReportInfo.Period : cbEcc2Period.Text;
          // The status report is a single snapshot, so only the last date is shown; the other
          // contents show a first–last range.
          if (content == "sts")
          {
            V.WriteLine(Texte.Report_Period + ": " + period + " (" + ActReportInfo.LastDate + ")");
          }
          else
          {
            V.WriteLine(Texte.Report_Period + ": " + period + 
                        " (" + ActReportInfo.FirstDate + " - " + ActReportInfo.LastDate + ")");
          }            
          V.WriteLine(Texte.Report_Option + ": " + ActReportInfo.Option);
          V.WriteLine();
                    
          // Text
          StringBuilder textLine = new StringBuilder();
          // Each content code writes a heading, a dashed rule and one line per row. An unknown
          // code writes only the header block.
          switch (content)
          {
            case "thd":
              // Column Headings        
              textLine.Append(Texte.Col_EmName.PadRight(ActPrintInfo.col_EmName, ' ') + ActPrintInfo.col_spaceTxt);
              textLine.Append(Texte.Col_EmSerial.PadRight(ActPrintInfo.col_EmSerial, ' ') + ActPrintInfo.col_spaceTxt);
              textLine.Append(Texte.Col_TdLast.PadRight(ActPrintInfo.col_Date, ' ') + ActPrintInfo.col_spaceTxt);
              textLine.Append(Texte.Col_TdSuccess.PadRight(ActPrintInfo.col_TdSuccess, ' ') + ActPrintInfo.col_spaceTxt);
              // Each cell is padded to its column width and followed by col_spaceTxt. TrimEnd
              // removes trailing tabs, so a tab separator after the last column is not written.
              // PadRight never truncates, so an overlong value shifts the later columns.
              V.WriteLine(textLine.ToString().TrimEnd(new char[] { '\t' }));

              string lineTHD = string.Empty;
              // The rule length is the sum of the widths plus two characters per gap between
              // columns (3 gaps → 6). Example: widths 20, 10, 19, 6 give 55 + 6 = 61 dashes.
              V.WriteLine(lineTHD.PadRight(ActPrintInfo.col_EmName + ActPrintInfo.col_EmSerial + ActPrintInfo.col_Date + ActPrintInfo.col_TdSuccess + 6, '-'));

              // Rows
              for (int r = 0; r < reportresult.Rows.Count; r++)
              {
                textLine = new StringBuilder();

                DataRow row = reportresult.Rows[r];

                textLine.Append(row["EM_NAME"].ToString().PadRight(ActPrintInfo.col_EmName) + ActPrintInfo.col_spaceTxt);

                // Serial numbers are right-aligned with PadLeft; names and dates stay
                // left-aligned.
                textLine.Append(row["EM_SERIAL"].ToString().PadLeft(ActPrintInfo.col_EmSerial, ' ') + ActPrintInfo.col_spaceTxt);

                textLine.Append(row["LAST_TD"].ToString().PadRight(ActPrintInfo.col_Date) + ActPrintInfo.col_spaceTxt);

                // Only the exact text "OK" prints TD_OK; anything else, blank included, prints
                // TD_Failed.
                textLine.Append((row["LAST_TDSUCC"].ToString() == "OK" ? Texte.TD_OK.PadRight(ActPrintInfo.col_TdSuccess) : Texte.TD_Failed.PadRight(ActPrintInfo.col_TdSuccess)) + ActPrintInfo.col_spaceTxt);

                V.WriteLine(textLine.ToString().TrimEnd(new char[] { '\t' }));
                
              }
             break;
            case "hyf":              
              textLine.Append(Texte.Col_EmName.PadRight(ActPrintInfo.col_EmName, ' ') + ActPrintInfo.col_spaceTxt);
              textLine.Append(Texte.Col_EmSerial.PadRight(ActPrintInfo.col_EmSerial, ' ') + ActPrintInfo.col_spaceTxt);
              textLine.Append(Texte.Col_HyfLast.PadRight(ActPrintInfo.col_FixHyg, ' ') + ActPrintInfo.col_spaceTxt);
              V.WriteLine(textLine.ToString().TrimEnd(new char[] { '\t' }));

              string lineHYF = string.Empty;
              // Three columns have two gaps, hence + 4.
              V.WriteLine(lineHYF.PadRight(ActPrintInfo.col_EmName + ActPrintInfo.col_EmSerial + ActPrintInfo.col_FixHyg + 4, '-'));

              // Rows
              for (int r = 0; r < reportresult.Rows.Count; r++)
              {
                textLine = new StringBuilder();

                DataRow row = reportresult.Rows[r];

                textLine.Append(row["EM_NAME"].ToString().PadRight(ActPrintInfo.col_EmName) + ActPrintInfo.col_spaceTxt);
                textLine.Append(row["EM_SERIAL"].ToString().PadLeft(ActPrintInfo.col_EmSerial, ' ') + ActPrintInfo.col_spaceTxt);

                textLine.Append(row["LAST_HYGFIX"].ToString().PadRight(ActPrintInfo.col_FixHyg) + ActPrintInfo.col_spaceTxt);
                V.WriteLine(textLine.ToString().TrimEnd(new char[] { '\t' }));
              }
              break;

            case "hyd":
              textLine.Append(Texte.Col_EmName.PadRight(ActPrintInfo.col_EmName, ' ') + ActPrintInfo.col_spaceTxt);
              textLine.Append(Texte.Col_EmSerial.PadRight(ActPrintInfo.col_EmSerial, ' ') + ActPrintInfo.col_spaceTxt);
              textLine.Append(Texte.Col_HydLast.PadRight(ActPrintInfo.col_DynHyg, ' ') + ActPrintInfo.col_spaceTxt);
              V.WriteLine(textLine.ToString().TrimEnd(new char[] { '\t' }));

              string lineHYD = string.Empty;
              // Three columns have two gaps, hence + 4.
              V.WriteLine(lineHYD.PadRight(ActPrintInfo.col_EmName + ActPrintInfo.col_EmSerial + ActPrintInfo.col_DynHyg + 4, '-'));

              // Rows
              for (int r = 0; r < reportresult.Rows.Count; r++)
              {
                textLine = new StringBuilder();

                DataRow row = reportresult.Rows[r];

                textLine.Append(row["EM_NAME"].ToString().PadRight(ActPrintInfo.col_EmName) + ActPrintInfo.col_spaceTxt);
                textLine.Append(row["EM_SERIAL"].ToString().PadLeft(ActPrintInfo.col_EmSerial, ' ') + ActPrintInfo.col_spaceTxt);

                textLine.Append(row["LAST_HYGDYN"].ToString().PadRight(ActPrintInfo.col_DynHyg) + ActPrintInfo.col_spaceTxt);
                V.WriteLine(textLine.ToString().TrimEnd(new char[] { '\t' }));
              }
              break;

            case "sts":
              textLine.Append(Texte.Col_EmName.PadRight(ActPrintInfo.col_EmName, ' ') + ActPrintInfo.col_spaceTxt);
              textLine.Append(Texte.Col_EmSerial.PadRight(ActPrintInfo.col_EmSerial, ' ') + ActPrintInfo.col_spaceTxt);
              textLine.Append(Texte.Col_A1Counter.PadRight(ActPrintInfo.col_Counter, ' ') + ActPrintInfo.col_spaceTxt);
              textLine.Append(Texte.Col_A2Counter.PadRight(ActPrintInfo.col_Counter, ' ') + ActPrintInfo.col_spaceTxt);
              textLine.Append(Texte.Col_A1Runtime.PadRight(ActPrintInfo.col_Runtime, ' ') + ActPrintInfo.col_spaceTxt);
              textLine.Append(Texte.Col_A2Runtime.PadRight(ActPrintInfo.col_Runtime, ' ') + ActPrintInfo.col_spaceTxt);
              textLine.Append(Texte.Col_Action1Counter.PadRight(ActPrintInfo.col_Action, ' ') + ActPrintInfo.col_spaceTxt);
              textLine.Append(Texte.Col_Action2Counter.PadRight(ActPrintInfo.col_Action, ' ') + ActPrintInfo.col_spaceTxt);
              textLine.Append(Texte.Col_OpTime.PadRight(ActPrintInfo.col_OpTime, ' ') + ActPrintInfo.col_spaceTxt);
              textLine.Append(Texte.Col_OpVoltage.PadRight(ActPrintInfo.col_OpVoltage, ' ') + ActPrintInfo.col_spaceTxt);
              V.WriteLine(textLine.ToString().TrimEnd(new char[] { '\t' }));

              string line = string.Empty;
              // Ten columns have nine gaps, hence + 18.
              V.WriteLine(line.PadRight(ActPrintInfo.col_EmName + ActPrintInfo.col_EmSerial + ActPrintInfo.col_Counter + ActPrintInfo.col_Counter + ActPrintInfo.col_Runtime + ActPrintInfo.col_Runtime + ActPrintInfo.col_Action + ActPrintInfo.col_Action + ActPrintInfo.col_OpTime + ActPrintInfo.col_OpVoltage + 18, '-'));
              // Rows
              for (int r = 0; r < reportresult.Rows.Count; r++)
              {
                textLine = new StringBuilder();

                DataRow row = reportresult.Rows[r];

                textLine.Append(row["EM_NAME"].ToString().PadRight(ActPrintInfo.col_EmName) + ActPrintInfo.col_spaceTxt);
                textLine.Append(row["EM_SERIAL"].ToString().PadLeft(ActPrintInfo.col_EmSerial, ' ') + ActPrintInfo.col_spaceTxt);

                textLine.Append(row["A1_COUNTER"].ToString().PadLeft(ActPrintInfo.col_Counter, ' ') + ActPrintInfo.col_spaceTxt);
                textLine.Append(row["A2_COUNTER"].ToString().PadLeft(ActPrintInfo.col_Counter, ' ') + ActPrintInfo.col_spaceTxt);

                textLine.Append(row["A1_RUNTIME"].ToString().PadLeft(ActPrintInfo.col_Runtime, ' ') + ActPrintInfo.col_spaceTxt);
                textLine.Append(row["A2_RUNTIME"].ToString().PadLeft(ActPrintInfo.col_Runtime, ' ') + ActPrintInfo.col_spaceTxt);

                // A value of -1 or below prints as an empty column of the same width. The (int)
                // unboxing cast throws InvalidCastException if the cell is DBNull or of another
                // type.
                textLine.Append((((int)row["ACTION1_COUNTER"]) > -1 ? row["ACTION1_COUNTER"].ToString().PadLeft(ActPrintInfo.col_Action, ' ') : string.Empty.PadLeft(ActPrintInfo.col_Action, ' ')) + ActPrintInfo.col_spaceTxt);
                textLine.Append((((int)row["ACTION2_COUNTER"]) > -1 ? row["ACTION2_COUNTER"].ToString().PadLeft(ActPrintInfo.col_Action, ' ') : string.Empty.PadLeft(ActPrintInfo.col_Action, ' ')) + ActPrintInfo.col_spaceTxt);

                textLine.Append(row["OP_TIME"].ToString().PadLeft(ActPrintInfo.col_OpTime, ' ') + ActPrintInfo.col_spaceTxt);
                // The value is unboxed as float and formatted with the current culture's decimal
                // separator. Example: 5.6 becomes "05.6" and 12.34 becomes "12.3".
                textLine.Append(((float)row["OP_VOLTAGE"]).ToString("00.0").PadLeft(ActPrintInfo.col_OpVoltage, ' ') + ActPrintInfo.col_spaceTxt);

                V.WriteLine(textLine.ToString().TrimEnd(new char[] { '\t' }));
                
              }
              break;
            default:
              break;
          }
        }
        catch (Exception Ex)
        {
          Console.WriteLine("DoReport-Error > " + Ex.Message);
          // The error is logged to the console and rethrown, so it leaves the lambda and reaches
          // WriteReport; the using blocks still close the file.
          throw;
        }
      }
    }
  }



  // ECC2Report ToPrinter
  private void ReportEcc2ToPrinter(string content)
  {
    // Errors from the dialog or from printing are only written to the console and not passed on.
    try
    {
      // Choose Printer and Papersize
      printEcc2ReportDoc.DefaultPageSettings = this.setupDlg.PageSettings;

      PrintDialog dlg = new PrintDialog();
      // UseEXDialog selects the newer print dialog style, which is needed for the dialog to appear
      // on 64-bit Windows.
      dlg.UseEXDialog = true;
      dlg.Document = printEcc2ReportDoc;
      if (dlg.ShowDialog() == DialogResult.OK)
      {
        // Resets the shared page state that Ecc2Report_PrintPage reads, so every print job starts
        // with measuring, the header and the first row.
        ActPrintInfo.SetMeasures = true;
        ActPrintInfo.PrintHeader = true;
        ActPrintInfo.PrintRaw = 0;
        ActPrintInfo.PrintLine = 0;        

        printEcc2ReportDoc.Print();
      }
    }

    catch (Exception Ex)
    {
      Console.WriteLine("PrintEcc2Document-Error > " + Ex.Message);
    }
  }
  #region PrintEcc2Report

  #region EcccReportPrintPage
  /// <summary>
  /// Runs once per printed page and uses ActPrintInfo to carry state from one page to the next.
  /// </summary>
  private void Ecc2Report_PrintPage(object sender, PrintPageEventArgs e)
  {
    if (ActPrintInfo.SetMeasures)
    {
      // Measures are taken from the printer's Graphics, and only while SetMeasures is true.
      SetPrintMeasures(e.Graphics);
    }
  
    // Set PrintPoint
    ActPrintInfo.PrintLine = e.PageSettings.Margins.Top;

    // PrintHeader is cleared inside the header method, so only the first page gets the header.
    if (ActPrintInfo.PrintHeader)
    {
      Ecc2Report_PrintHeader(e);
    }

    // Row printing starts at ActPrintInfo.PrintLine, which is either the top margin or the line
    // just below the header.
    Ecc2Report_PrintRaws(e);

  }


  /// <summary>
  /// Draws the report header down the page and leaves the next free Y position in
  /// ActPrintInfo.PrintLine.
  /// </summary>
  private void Ecc2Report_PrintHeader(PrintPageEventArgs ReportPageEvent)
  {
    Graphics graphics = ReportPageEvent.Graphics;
    
    // Print String Alignment
    StringFormat strFormat = new StringFormat();
    strFormat.Alignment = StringAlignment.Near;

    // Printing rectangle area
    Rectangle printrectangle = new Rectangle(ReportPageEvent.PageSettings.Margins.Left, ReportPageEvent.PageSettings.Margins.Top, ReportPageEvent.MarginBounds.Width, ReportPageEvent.MarginBounds.Height);

    try
    {
      // Header
      graphics.DrawString(Texte.Header_Report + " - " + CurrentSoftware + " - Version " + CurrentVersion, ActPrintInfo.FontHeader, ActPrintInfo.BrushBlack, printrectangle, strFormat);
      // A doubled font height leaves a blank line. Example: with top margin 100 and font height
      // 15, lines are drawn at 100, 130, 145, 160, 190, 205, 220 and 235, and PrintLine ends at
      // 265.
      printrectangle.Y += 2 * ActPrintInfo.FontRegulare.Height;

      graphics.DrawString(Texte.Report_DateTime + ": " + ActReportInfo.ReportDate.ToString("g"), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, printrectangle, strFormat);
      printrectangle.Y += ActPrintInfo.FontRegulare.Height;

      graphics.DrawString(Texte.Report_EccFile + ": " + ActReportInfo.EccFile, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, printrectangle, strFormat);
      printrectangle.Y += ActPrintInfo.FontRegulare.Height;
      
      graphics.DrawString(Texte.Report_EccName + ": " + ActReportInfo.EccName, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, printrectangle, strFormat);
      printrectangle.Y += 2 * ActPrintInfo.FontRegulare.Height;

      graphics.DrawString(Texte.Report_Content + ": " + ActReportInfo.Content, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, printrectangle, strFormat);
      printrectangle.Y += ActPrintInfo.FontRegulare.Height;

      graphics.DrawString(Texte.Report_Modules + ": " + ActReportInfo.Modules, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, printrectangle, strFormat);
      printrectangle.Y += ActPrintInfo.FontRegulare.Height;
      
      string period = ActReportInfo.PeriodIndex == 1 ? ActReportInfo.Period : cbEcc2Period.Text;

      // ContentIndex 4 shows only the last date, like the "sts" text report.
      if (ActReportInfo.ContentIndex == 4)
      {
        graphics.DrawString(Texte.Report_Period + ": " + period + " (" + ActReportInfo.LastDate + ")", ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, printrectangle, strFormat);
      }
      else
      {
        graphics.DrawString(Texte.Report_Period + ": " + period + " (" + ActReportInfo.FirstDate + " - " + ActReportInfo.LastDate + ")", ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, printrectangle, strFormat);
      }
      printrectangle.Y += ActPrintInfo.FontRegulare.Height;

      graphics.DrawString(Texte.Report_Option + ": " + ActReportInfo.Option, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, printrectangle, strFormat);
      printrectangle.Y += 2 * ActPrintInfo.FontRegulare.Height;
    }
    catch (Exception ex)
    {
      Console.WriteLine("PrintEcc2Report-Error > " + ex.Message);
    }
    finally
    {
      // Set PrintPoint
      ActPrintInfo.PrintHeader = false;
      // This runs even after a drawing error, so the rows still start below whatever was drawn.
      // HasMorePages is set true here, but Ecc2Report_PrintRaws runs afterwards on the same event
      // args and can change it.
      ActPrintInfo.PrintLine = printrectangle.Y;
      ActPrintInfo.PrintPage = 1;
      ReportPageEvent.HasMorePages = true;
    }
  }

  #endregion

  #endregion
 
}

}
