/*
 * Selects rows from per-module statistic tables into a shared "ReportNet" table and writes that
 * table to a text file or a printer. Four ReportNetOver methods fill the table: it is created from
 * the source table's schema on first use and bound to dataGridViewReport. Three of them take rows
 * where a value changes between neighbouring rows, and the status variant takes only the last
 * module. ReportNetToText writes the table as fixed-width columns through WriteReportNetToText,
 * with a layout chosen by a content code. ReportNetToPrinter resets the page state in ActPrintInfo
 * and starts printing, and NetReport_PrintPage draws the header once before handing the rows to
 * NetReport_PrintRaws.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows;
using System.Windows.Forms;
using System.Data;

namespace A3000.Statistic
{
  public partial class Statistic : Form
  {

    #region ==========   Report over Tds   ==========

    /// <summary>
    /// Adds every row of one module's table where TdPhase falls from a positive value to 0 compared
    /// with the row before. If none is found and ifevent is false, it adds the last row that has a
    /// serial instead. Passing ifevent = true skips that fallback, so a module without such a
    /// change adds nothing. The table needs at least one row, because the fallback reads Rows[Count
    /// - 1].
    /// </summary>
    private void ReportNetOverTDs(DataTable table, bool allModules, bool ifevent)
    { bool overfind = ifevent;

      // Clone copies only the columns, so the first call creates an empty "ReportNet" with the
      // source schema and points the grid at it. On later calls, allModules = true keeps the rows
      // of earlier calls so several modules can collect into one report, and false starts the
      // report again from empty.
      if (!dataSetStatistic.Tables.Contains("ReportNet"))
      { DataTable report = table.Clone();
        report.TableName = "ReportNet";
        dataSetStatistic.Tables.Add (report);
        dataGridViewReport.DataMember = "ReportNet";
      }
      else
      { if (!allModules) {dataSetStatistic.Tables["ReportNet"].Clear();}
      }
      
      // Search and save the devices with the specified event
      for(int i=1; i<table.Rows.Count; i++)
      { DataRow rowlast = table.Rows[i-1];
        DataRow row     = table.Rows[i];
        // Each row is compared with its predecessor, so row 0 is never a candidate. Rows without
        // an EMSerial on either side are ignored. Example TdPhase sequence 2, 1, 0, 0, 3, 0
        // imports rows 2 and 5. The (int) unboxing requires TdPhase to hold an Int32; DBNull or
        // another numeric type throws InvalidCastException.
        if (row["EMSerial"].ToString() != String.Empty &&
            rowlast["EMSerial"].ToString() != String.Empty &&
            (int)row["TdPhase"] == 0 &&
            (int)rowlast["TdPhase"] > 0)
        { dataSetStatistic.Tables["ReportNet"].ImportRow (row);
          // Once set, this suppresses the last-module fallback below.
          overfind = true;
        }
      }
      
      // Otherwise, save the last module
      if (!overfind)
      { int index = table.Rows.Count - 1;
        // Post-decrement reads the row at index and then moves index one step back, so the loop
        // can walk backwards from the last row.
        DataRow row = table.Rows[index--];
        // Walks back over rows with an empty EMSerial. If every row is empty, the walk ends at row
        // 0 and that row is imported as it is.
        while (index >= 0 && row["EMSerial"].ToString() == String.Empty) {row = table.Rows[index--];}
        dataSetStatistic.Tables["ReportNet"].ImportRow (row);
      }
    }

    #endregion
    
    #region ==========   Report over Fix HYGs   ==========
    
    /// <summary>
    /// Works like ReportNetOverTDs, but it selects rows where LastFixedFlashHours is lower than in
    /// the row before. The other rules are the same: the first row is never selected, ifevent =
    /// true skips the fallback, and at least one row is needed.
    /// </summary>
    private void ReportNetOverFixHygs (DataTable table, bool allModules, bool ifevent)
    { bool overfind = ifevent;

      if (!dataSetStatistic.Tables.Contains("ReportNet"))
      { DataTable report = table.Clone();
        report.TableName = "ReportNet";
        dataSetStatistic.Tables.Add (report);
        dataGridViewReport.DataMember = "ReportNet";
      }
      else
      { if (!allModules) {dataSetStatistic.Tables["ReportNet"].Clear();}
      }
      
      // Search and save the devices with the specified event
      for(int i=1; i<table.Rows.Count; i++)
      { DataRow rowlast = table.Rows[i-1];
        DataRow     row = table.Rows[i];
        // Example LastFixedFlashHours sequence 120, 130, 5, 7 imports only row 2, because 5 < 130.
        // An equal value does not count, since the comparison is strict.
        if (row["EMSerial"].ToString() != String.Empty &&
            rowlast["EMSerial"].ToString() != String.Empty &&
            (int)row["LastFixedFlashHours"] < (int)rowlast["LastFixedFlashHours"])
        { dataSetStatistic.Tables["ReportNet"].ImportRow (row);
          overfind = true;
        }
      }
      
      // Otherwise, save the last module
      if (!overfind)
      { int index = table.Rows.Count - 1;
        // The fallback is the same backward walk as in ReportNetOverTDs: it takes the last row
        // with a non-empty EMSerial, or row 0 if none has one.
        DataRow row = table.Rows[index--];
        while (index >= 0 && row["EMSerial"].ToString() == String.Empty) {row = table.Rows[index--];}
        dataSetStatistic.Tables["ReportNet"].ImportRow (row);
      }
    }
    
    #endregion
    
    #region ==========   Report over Dyn HYGs   ==========
    
    /// <summary>
    /// Same selection as ReportNetOverFixHygs, applied to the LastDynFlashHours column instead of
    /// LastFixedFlashHours.
    /// </summary>
    private void ReportNetOverDynHygs (DataTable table, bool allModules, bool ifevent)
    { bool overfind = ifevent;

      if (!dataSetStatistic.Tables.Contains("ReportNet"))
      { DataTable report = table.Clone();
        report.TableName = "ReportNet";
        dataSetStatistic.Tables.Add (report);
        dataGridViewReport.DataMember = "ReportNet";
      }
      else
      { if (!allModules) {dataSetStatistic.Tables["ReportNet"].Clear();}
      }
      
      // Search and save the devices with the specified event
      for(int i=1; i<table.Rows.Count; i++)
      { DataRow rowlast = table.Rows[i-1];
        DataRow     row = table.Rows[i];
        // A row is taken only when both it and its predecessor have a serial and LastDynFlashHours
        // drops. For example, 40, 3 selects the second row, while 3, 40 selects nothing.
        if (row["EMSerial"].ToString() != String.Empty &&
            rowlast["EMSerial"].ToString() != String.Empty &&
            (int)row["LastDynFlashHours"] < (int)rowlast["LastDynFlashHours"])
        { dataSetStatistic.Tables["ReportNet"].ImportRow (row);
          overfind = true;
        }
      }
      
      // Otherwise, save the last module
      if (!overfind)
      { int index = table.Rows.Count - 1;
        DataRow row = table.Rows[index--];
        while (index >= 0 && row["EMSerial"].ToString() == String.Empty) {row = table.Rows[index--];}
        dataSetStatistic.Tables["ReportNet"].ImportRow (row);
      }
    }
    
    #endregion

    #region ==========   Report over Status   ==========
    
    /// <summary>
    /// Adds exactly one row per call, the last row of the table that has a non-empty EMSerial, with
    /// no event search and no ifevent flag. As in the other variants, allModules decides whether
    /// earlier rows in "ReportNet" are kept.
    /// </summary>
    private void ReportNetOverStatus(DataTable table, bool allModules)
    { int index;
      DataRow row;

      if (!dataSetStatistic.Tables.Contains("ReportNet"))
      { DataTable report = table.Clone();
        report.TableName = "ReportNet";
        dataSetStatistic.Tables.Add (report);
        dataGridViewReport.DataMember = "ReportNet";
      }
      else
      { if (!allModules) {dataSetStatistic.Tables["ReportNet"].Clear();}
      }
      
      // Save the last module in each case
      index = 0;
      // Backward walk from the last row. If every EMSerial is empty, row 0 is imported; an empty
      // table throws on Rows[-1].
      index = table.Rows.Count - 1;
      row = table.Rows[index--];
      while (index >= 0 && row["EMSerial"].ToString() == String.Empty) {row = table.Rows[index--];}
      dataSetStatistic.Tables["ReportNet"].ImportRow (row);
    }
    
    #endregion

    #region ==========   ReprotNetToText   ==========
    
    /// <summary>
    /// Builds a default file name from the content code and the report date, then lets the user
    /// pick a path. The file is written only for a .txt name, and the chosen directory is stored in
    /// DataDirectory for the next dialog before the file is opened with OpenReport.
    /// </summary>
    private void ReportNetToText(string content)
    { DataTable dataTableReport = dataSetStatistic.Tables["ReportNet"];
      string reportname = String.Empty;  // Report name is not imported
      
      // reportname is always empty at this point, so the generated name is always used. Its form
      // is StatiticReport_<content>_YYYYMMDD_HHMM, with zero-padded parts taken from
      // ActReportInfo.ReportDate.
      if (reportname == String.Empty)
      { reportname = "StatiticReport_" + content 
                   + "_" + ActReportInfo.ReportDate.Year.ToString ("0000") + ActReportInfo.ReportDate.Month.ToString ("00") + ActReportInfo.ReportDate.Day.ToString ("00") 
                   + "_" + ActReportInfo.ReportDate.Hour.ToString ("00") + ActReportInfo.ReportDate.Minute.ToString ("00")
                   ;
      }
      
      SaveFileDialog dlg = new SaveFileDialog();
      dlg.Title = tsmi_Report.ToolTipText;
      dlg.InitialDirectory = DataDirectory;
      dlg.FileName = reportname;
      dlg.Filter = Properties.Texte.ReportFilesSaveTXT;
      if (dlg.ShowDialog() == DialogResult.OK)
      { if (dlg.FileName.ToLower().EndsWith (".txt")) 
        { if (!WriteReport(() => WriteReportNetToText(dataTableReport, dlg.FileName, content)))
            return;
        }
        
        // FileInfo derives the folder of the chosen path for the next dialog and gives the full
        // path to OpenReport.
        FileInfo fi = new FileInfo (dlg.FileName);
        DataDirectory = fi.DirectoryName;
        OpenReport(fi.FullName);
      }
    }
    
    /// <summary>
    /// Writes the header block from ActReportInfo and then one fixed-width table whose columns
    /// depend on content: "thd", "hyf", "hyd" or "sts". Any other code writes only the header
    /// block. Column widths and the separator come from ActPrintInfo.
    /// </summary>
    private void WriteReportNetToText(DataTable reportresult, string filename, string content)
    { string reporttitel = String.Empty;

      // FileMode.Create overwrites an existing file. Encoding.Unicode writes UTF-16 with a
      // byte-order mark, and both streams are closed by the using blocks even when an exception
      // leaves the try.
      using (FileStream fs = new FileStream (filename, FileMode.Create))
      { using (StreamWriter sw = new StreamWriter (fs, Encoding.Unicode))
        { try
          { string eccaddress = dataSetStatistic.Tables["AllNetEccs"].Rows[cbNetEccs.SelectedIndex]["ECCAddress"].ToString();
            eccaddress = ActReportInfo.EccName != AllEccs ? " [" + eccaddress + "]" : "";
            // SetTextMeasures runs before any ActPrintInfo column width is read below.
            SetTextMeasures();

            sw.WriteLine (Properties.Texte.Header_Report + " - " + CurrentSoftware + " - Version " + CurrentVersion); sw.WriteLine();
            sw.WriteLine (Properties.Texte.Report_DateTime + ": " + ActReportInfo.ReportDate.ToString ("g"));
            sw.WriteLine (Properties.Texte.Report_EccFile + ": " + ActReportInfo.EccFile);
            sw.WriteLine (Properties.Texte.Report_EccName + ": " + ActReportInfo.EccName + eccaddress); sw.WriteLine();
            sw.WriteLine (Properties.Texte.Report_Content +": " + ActReportInfo.Content);
            sw.WriteLine (Properties.Texte.Report_Modules +": " + ActReportInfo.Modules);
            // The status report shows only LastDate as its period, while the other reports show
            // the range FirstDate - LastDate.
            if (content == "sts")
            { sw.WriteLine (Properties.Texte.Report_Period +": " + ActReportInfo.Period + " (" + ActReportInfo.LastDate + ")");}
            else
            { sw.WriteLine (Properties.Texte.Report_Period +": " + ActReportInfo.Period + " (" + ActReportInfo.FirstDate + " - " + ActReportInfo.LastDate + ")");}
            sw.WriteLine (Properties.Texte.Report_Option + ": " + ActReportInfo.Option); sw.WriteLine();
            
            StringBuilder sb = new StringBuilder ();
            // Each case writes a header row, a dash line and one line per report row, and every
            // cell is padded to its column width and followed by col_spaceTxt.
            switch (content)
            { case "thd":
                #region ==========   Print Report TDs   ==========
                  sb.Append (Properties.Texte.Col_EmName.PadRight ((int)ActPrintInfo.col_EmName, ' ') + ActPrintInfo.col_spaceTxt);
                  sb.Append (Properties.Texte.Col_EmSerial.PadRight ((int)ActPrintInfo.col_EmSerial, ' ') + ActPrintInfo.col_spaceTxt);
                  sb.Append (Properties.Texte.Col_DateTime.PadRight ((int)ActPrintInfo.col_Date, ' ') + ActPrintInfo.col_spaceTxt);
                  sb.Append (Properties.Texte.Col_TdLast_h.PadRight ((int)ActPrintInfo.col_TdLast_h, ' ') + ActPrintInfo.col_spaceTxt);
                  sb.Append (Properties.Texte.Col_TdSuccess.PadRight ((int)ActPrintInfo.col_TdSuccess, ' ') + ActPrintInfo.col_spaceTxt);

                  // TrimEnd removes trailing tab characters, so a line does not end with the last
                  // column's separator.
                  sw.WriteLine (sb.ToString().TrimEnd ('\t'));
                  reporttitel = String.Empty;
                  // The dash line is as long as the sum of the five column widths plus 8. For
                  // example, widths 20, 10, 16, 6 and 8 give 60 + 8 = 68 dashes.
                  sw.WriteLine ( reporttitel.PadRight ((int)ActPrintInfo.col_EmName 
                                                    + (int)ActPrintInfo.col_EmSerial
                                                    + (int)ActPrintInfo.col_Date 
                                                    + (int)ActPrintInfo.col_TdLast_h 
                                                    + (int)ActPrintInfo.col_TdSuccess 
                                                    + 8 , '-') );
                  for (int i=0; i < reportresult.Rows.Count; i++)
                  { StringBuilder sb1 = new StringBuilder ();
                    DataRow ReportRow1 = reportresult.Rows[i];

                    // Names longer than the column are cut to width - 3 characters plus "...", so
                    // the cell keeps the exact width. For example, width 12 with a 15-character
                    // name gives 9 characters + "...". Shorter names are padded on the right.
                    if (ReportRow1["EMName"].ToString().Length > (int)ActPrintInfo.col_EmName)
                    { sb1.Append (ReportRow1["EMName"].ToString().Substring(0,(int)ActPrintInfo.col_EmName-3) + "..." + ActPrintInfo.col_spaceTxt);
                    }
                    else
                    { sb1.Append (ReportRow1["EMName"].ToString().PadRight ((int)ActPrintInfo.col_EmName, ' ') + ActPrintInfo.col_spaceTxt);
                    }
                    // PadLeft right-aligns the serial in its column, while the date is
                    // left-aligned by PadRight.
                    sb1.Append (ReportRow1["EMSerial"].ToString().PadLeft ((int)ActPrintInfo.col_EmSerial, ' ') + ActPrintInfo.col_spaceTxt);
                    sb1.Append (ReportRow1["Date"].ToString().PadRight ((int)ActPrintInfo.col_Date, ' ') + ActPrintInfo.col_spaceTxt);
                    // Values of 255 or more are printed as "> 254" rather than the number,
                    // right-aligned like the numeric values.
                    if ((int)ReportRow1["LastTdHours"] >= 255)
                    { sb1.Append ("> 254".PadLeft ((int)ActPrintInfo.col_TdLast_h, ' ') + ActPrintInfo.col_spaceTxt);
                    }
                    else
                    { sb1.Append (((int)ReportRow1["LastTdHours"]).ToString().PadLeft ((int)ActPrintInfo.col_TdLast_h, ' ') + ActPrintInfo.col_spaceTxt);
                    }
                    // Only the exact string "yes" shows TD_OK; any other value, including empty,
                    // shows TD_Failed.
                    sb1.Append ((ReportRow1["LastTdSuccess"].ToString() == "yes" 
                        ? Properties.Texte.TD_OK.PadRight ((int)ActPrintInfo.col_TdSuccess, ' ') 
                        : Properties.Texte.TD_Failed.PadRight ((int)ActPrintInfo.col_TdSuccess, ' ')  
                        ) + ActPrintInfo.col_spaceTxt);
                    
                    sw.WriteLine (sb1.ToString().TrimEnd ('\t'));
                  }
                break;
                #endregion
                
              // Four columns, so the dash line adds 6 instead of 8 to the sum of the widths. The
              // hours cell uses the same "> 254" cap for LastFixedFlashHours.
              case "hyf":
                #region ==========   Print Report Fix-HYGs   ==========
                  sb.Append (Properties.Texte.Col_EmName.PadRight ((int)ActPrintInfo.col_EmName, ' ') + ActPrintInfo.col_spaceTxt);
                  sb.Append (Properties.Texte.Col_EmSerial.PadRight ((int)ActPrintInfo.col_EmSerial, ' ') + ActPrintInfo.col_spaceTxt);
                  sb.Append (Properties.Texte.Col_DateTime.PadRight ((int)ActPrintInfo.col_Date, ' ') + ActPrintInfo.col_spaceTxt);
                  sb.Append (Properties.Texte.Col_HyfLast_h.PadRight ((int)ActPrintInfo.col_FixHyg_h, ' ') + ActPrintInfo.col_spaceTxt);

                  sw.WriteLine (sb.ToString().TrimEnd ('\t'));
                  reporttitel = String.Empty;
                  // For example, widths 20, 10, 16 and 6 give 52 + 6 = 58 dashes.
                  sw.WriteLine ( reporttitel.PadRight ((int)ActPrintInfo.col_EmName 
                                                    + (int)ActPrintInfo.col_EmSerial
                                                    + (int)ActPrintInfo.col_Date 
                                                    + (int)ActPrintInfo.col_FixHyg_h 
                                                    + 6 , '-') );
                  for (int i=0; i < reportresult.Rows.Count; i++)
                  { StringBuilder sb1 = new StringBuilder ();
                    DataRow ReportRow1 = reportresult.Rows[i];

                    if (ReportRow1["EMName"].ToString().Length > (int)ActPrintInfo.col_EmName)
                    { sb1.Append (ReportRow1["EMName"].ToString().Substring(0,(int)ActPrintInfo.col_EmName-3) + "..." + ActPrintInfo.col_spaceTxt);
                    }
                    else
                    { sb1.Append (ReportRow1["EMName"].ToString().PadRight ((int)ActPrintInfo.col_EmName, ' ') + ActPrintInfo.col_spaceTxt);
                    }
                    sb1.Append (ReportRow1["EMSerial"].ToString().PadLeft ((int)ActPrintInfo.col_EmSerial, ' ') + ActPrintInfo.col_spaceTxt);
                    sb1.Append (ReportRow1["Date"].ToString().PadRight ((int)ActPrintInfo.col_Date, ' ') + ActPrintInfo.col_spaceTxt);
                    // LastFixedFlashHours must be an Int32 for this unboxing cast. Values of 255
                    // or more print as "> 254".
                    if ((int)ReportRow1["LastFixedFlashHours"] >= 255)
                    { sb1.Append ("> 254".PadLeft ((int)ActPrintInfo.col_FixHyg_h, ' ') + ActPrintInfo.col_spaceTxt);
                    }
                    else
                    { sb1.Append (((int)ReportRow1["LastFixedFlashHours"]).ToString().PadLeft ((int)ActPrintInfo.col_FixHyg_h, ' ') + ActPrintInfo.col_spaceTxt);
                    }

                    sw.WriteLine (sb1.ToString().TrimEnd ('\t'));
                  }
                break;
                #endregion
                
              // Same layout as "hyf", with the Col_HydLast_h title, the col_DynHyg_h width and the
              // LastDynFlashHours value.
              case "hyd":
                #region ==========   Print Report Dyn-HYGs   ==========
                  sb.Append (Properties.Texte.Col_EmName.PadRight ((int)ActPrintInfo.col_EmName, ' ') + ActPrintInfo.col_spaceTxt);
                  sb.Append (Properties.Texte.Col_EmSerial.PadRight ((int)ActPrintInfo.col_EmSerial, ' ') + ActPrintInfo.col_spaceTxt);
                  sb.Append (Properties.Texte.Col_DateTime.PadRight ((int)ActPrintInfo.col_Date, ' ') + ActPrintInfo.col_spaceTxt);
                  sb.Append (Properties.Texte.Col_HydLast_h.PadRight ((int)ActPrintInfo.col_DynHyg_h, ' ') + ActPrintInfo.col_spaceTxt);

                  sw.WriteLine (sb.ToString().TrimEnd ('\t'));
                  reporttitel = String.Empty;
                  sw.WriteLine ( reporttitel.PadRight ((int)ActPrintInfo.col_EmName 
                                                    + (int)ActPrintInfo.col_EmSerial
                                                    + (int)ActPrintInfo.col_Date 
                                                    + (int)ActPrintInfo.col_DynHyg_h 
                                                    + 6 , '-') );
                  for (int i=0; i < reportresult.Rows.Count; i++)
                  { StringBuilder sb1 = new StringBuilder ();
                    DataRow ReportRow1 = reportresult.Rows[i];

                    if (ReportRow1["EMName"].ToString().Length > (int)ActPrintInfo.col_EmName)
                    { sb1.Append (ReportRow1["EMName"].ToString().Substring(0,(int)ActPrintInfo.col_EmName-3) + "..." + ActPrintInfo.col_spaceTxt);
                    }
                    else
                    { sb1.Append (ReportRow1["EMName"].ToString().PadRight ((int)ActPrintInfo.col_EmName, ' ') + ActPrintInfo.col_spaceTxt);
                    }
                    sb1.Append (ReportRow1["EMSerial"].ToString().PadLeft ((int)ActPrintInfo.col_EmSerial, ' ') + ActPrintInfo.col_spaceTxt);
                    sb1.Append (ReportRow1["Date"].ToString().PadRight ((int)ActPrintInfo.col_Date, ' ') + ActPrintInfo.col_spaceTxt);
                    if ((int)ReportRow1["LastDynFlashHours"] >= 255)
                    { sb1.Append ("> 254".PadLeft ((int)ActPrintInfo.col_DynHyg_h, ' ') + ActPrintInfo.col_spaceTxt);
                    }
                    else
                    { sb1.Append (((int)ReportRow1["LastDynFlashHours"]).ToString().PadLeft ((int)ActPrintInfo.col_DynHyg_h, ' ') + ActPrintInfo.col_spaceTxt);
                    }

                    sw.WriteLine (sb1.ToString().TrimEnd ('\t'));
                  }
                break;
                #endregion
                
              // The status layout has no date column. It shows two actor counters and the supply
              // voltage per module.
              case "sts":
                #region ==========   Print Report Status   ==========
                  sb.Append (Properties.Texte.Col_EmName.PadRight ((int)ActPrintInfo.col_EmName, ' ') + ActPrintInfo.col_spaceTxt);
                  sb.Append (Properties.Texte.Col_EmSerial.PadRight ((int)ActPrintInfo.col_EmSerial, ' ') + ActPrintInfo.col_spaceTxt);
                  // Both counter columns share the col_Counter width, which is why it is counted
                  // twice in the dash line below.
                  sb.Append (Properties.Texte.Col_A1Counter.PadRight ((int)ActPrintInfo.col_Counter, ' ') + ActPrintInfo.col_spaceTxt);
                  sb.Append (Properties.Texte.Col_A2Counter.PadRight ((int)ActPrintInfo.col_Counter, ' ') + ActPrintInfo.col_spaceTxt);
                  sb.Append (Properties.Texte.Col_OpVoltage.PadRight ((int)ActPrintInfo.col_OpVoltage, ' ') + ActPrintInfo.col_spaceTxt);

                  sw.WriteLine (sb.ToString().TrimEnd ('\t'));
                  reporttitel = String.Empty;
                  sw.WriteLine ( reporttitel.PadRight ((int)ActPrintInfo.col_EmName 
                                                    + (int)ActPrintInfo.col_EmSerial
                                                    + (int)ActPrintInfo.col_Counter 
                                                    + (int)ActPrintInfo.col_Counter 
                                                    + (int)ActPrintInfo.col_OpVoltage 
                                                    + 8 , '-') );
                  for (int i=0; i < reportresult.Rows.Count; i++)
                  { StringBuilder sb1 = new StringBuilder ();
                    DataRow ReportRow1 = reportresult.Rows[i];

                    if (ReportRow1["EMName"].ToString().Length > (int)ActPrintInfo.col_EmName)
                    { sb1.Append (ReportRow1["EMName"].ToString().Substring(0,(int)ActPrintInfo.col_EmName-3) + "..." + ActPrintInfo.col_spaceTxt);
                    }
                    else
                    { sb1.Append (ReportRow1["EMName"].ToString().PadRight ((int)ActPrintInfo.col_EmName, ' ') + ActPrintInfo.col_spaceTxt);
                    }
                    sb1.Append (ReportRow1["EMSerial"].ToString().PadLeft ((int)ActPrintInfo.col_EmSerial, ' ') + ActPrintInfo.col_spaceTxt);
                    sb1.Append (ReportRow1["ActorCounter1"].ToString().PadLeft ((int)ActPrintInfo.col_Counter, ' ') + ActPrintInfo.col_spaceTxt);
                    sb1.Append (ReportRow1["ActorCounter2"].ToString().PadLeft ((int)ActPrintInfo.col_Counter, ' ') + ActPrintInfo.col_spaceTxt);
                    // SupplyVoltage must be stored as a float (Single) for this cast. The "00.0"
                    // format keeps at least two integer digits and one decimal using the current
                    // culture's separator, so 7 prints as "07.0" and 12.34 as "12.3".
                    sb1.Append (((float)ReportRow1["SupplyVoltage"]).ToString("00.0").PadLeft ((int)ActPrintInfo.col_OpVoltage, ' ') + ActPrintInfo.col_spaceTxt);

                    sw.WriteLine (sb1.ToString().TrimEnd ('\t'));
                  }
                break;
                #endregion
            }
          }
          catch (Exception ex)
          { Console.WriteLine ("DoReport-Error > " + ex.Message);
            // The message is logged and the exception is thrown again, so the caller WriteReport
            // sees the failure after the using blocks have closed the file.
            throw;
          }
        }
      }
    }
    
    #endregion

    #region ==========   PrintReport   ==========
 
    /// <summary>
    /// Applies the stored page setup to printNetReportDoc and shows the print dialog. Only after OK
    /// does it reset the print state and call Print. Any exception is only written to the console
    /// and not passed on.
    /// </summary>
    private void ReportNetToPrinter (string content)
    { try
      {  printNetReportDoc.DefaultPageSettings = setupDlg.PageSettings;
      
         PrintDialog printDlg = new PrintDialog();
         printDlg.UseEXDialog = true;
         printDlg.Document = printNetReportDoc;
         if (printDlg.ShowDialog() == DialogResult.OK)
         { ActPrintInfo.SetMeasures = true;
           ActPrintInfo.PrintHeader = true;
           ActPrintInfo.PrintRaw    = 0;
           ActPrintInfo.PrintLine   = 0;
           printNetReportDoc.Print();
         }
      }
      catch (Exception ex)
      { Console.WriteLine ("PrintDocument-Error > " + ex.Message);
      }
    }
    
    /// <summary>
    /// Recalculates measures when SetMeasures is set, starts the line position at the top margin,
    /// draws the header when it is still pending, and then leaves the rest of the page to
    /// NetReport_PrintRaws.
    /// </summary>
    private void NetReport_PrintPage (object sender, PrintPageEventArgs e)
    { if (ActPrintInfo.SetMeasures) { SetPrintMeasures(e.Graphics);} 
      // Reset on each call, so every page starts at the top margin. NetReport_PrintHeader then
      // moves this position below the header.
      ActPrintInfo.PrintLine = e.PageSettings.Margins.Top;
      if (ActPrintInfo.PrintHeader) { NetReport_PrintHeader(e);}
      NetReport_PrintRaws(e);
    }
    
    /// <summary>
    /// Draws the report header at the top margin, one text line per FontRegulare.Height and two
    /// heights where a blank line separates groups. It takes the bracketed ECC address rule from
    /// the text report.
    /// </summary>
    private void NetReport_PrintHeader(PrintPageEventArgs ReportPageEvent)
    { string eccaddress = dataSetStatistic.Tables["AllNetEccs"].Rows[cbNetEccs.SelectedIndex]["ECCAddress"].ToString();
      eccaddress = ActReportInfo.EccName != AllEccs ? " [" + eccaddress + "]" : "";

      Graphics g = ReportPageEvent.Graphics;
      StringFormat stringFormat = new StringFormat();
      stringFormat.Alignment = StringAlignment.Near;
      // The drawing rectangle starts at the left and top margins with the margin area's size.
      // DrawString wraps long text inside its width.
      Rectangle printRectClient = new Rectangle (ReportPageEvent.PageSettings.Margins.Left,
                                                 ReportPageEvent.PageSettings.Margins.Top,
                                                 ReportPageEvent.MarginBounds.Width,
                                                 ReportPageEvent.MarginBounds.Height);
      try
      { g.DrawString (Properties.Texte.Header_Report + " - " + CurrentSoftware + " - Version " + CurrentVersion, ActPrintInfo.FontHeader, ActPrintInfo.BrushBlack, printRectClient, stringFormat);
        // Worked spacing with FontRegulare.Height = 15: the date is at top + 30, the ECC file at
        // 45, the name at 60, the content at 90, the modules at 105, the period at 120 and the
        // option at 135, and PrintLine ends at top + 165.
        printRectClient.Y += 2 * ActPrintInfo.FontRegulare.Height;
        g.DrawString (Properties.Texte.Report_DateTime + ": " + ActReportInfo.ReportDate.ToString ("g"), ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, printRectClient, stringFormat);
        printRectClient.Y += ActPrintInfo.FontRegulare.Height;
        g.DrawString (Properties.Texte.Report_EccFile + ": " + ActReportInfo.EccFile, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, printRectClient, stringFormat);
        printRectClient.Y += ActPrintInfo.FontRegulare.Height;
        g.DrawString (Properties.Texte.Report_EccName + ": " + ActReportInfo.EccName + eccaddress, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, printRectClient, stringFormat);
        printRectClient.Y += 2 * ActPrintInfo.FontRegulare.Height;
        g.DrawString (Properties.Texte.Report_Content + ": " + ActReportInfo.Content, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, printRectClient, stringFormat);
        printRectClient.Y += ActPrintInfo.FontRegulare.Height;
        g.DrawString (Properties.Texte.Report_Modules + ": " + ActReportInfo.Modules, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, printRectClient, stringFormat);
        printRectClient.Y += ActPrintInfo.FontRegulare.Height;
        // When ContentIndex is 4, only LastDate is printed as the period; otherwise the FirstDate
        // - LastDate range is printed.
        if (ActReportInfo.ContentIndex == 4)
        { g.DrawString (Properties.Texte.Report_Period + ": " + ActReportInfo.Period + " (" + ActReportInfo.LastDate + ")", ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, printRectClient, stringFormat);
        }
        else
        { g.DrawString (Properties.Texte.Report_Period + ": " + ActReportInfo.Period + " (" + ActReportInfo.FirstDate + " - " + ActReportInfo.LastDate + ")", ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, printRectClient, stringFormat);
        }
        printRectClient.Y += ActPrintInfo.FontRegulare.Height;
        g.DrawString (Properties.Texte.Report_Option + ": " + ActReportInfo.Option, ActPrintInfo.FontRegulare, ActPrintInfo.BrushBlack, printRectClient, stringFormat);
        printRectClient.Y += 2 * ActPrintInfo.FontRegulare.Height;
      }
      catch (Exception ex)
      { Console.WriteLine ("PrintReport-Error > " + ex.Message);
      }
      finally
      { ActPrintInfo.PrintHeader = false;
        // These steps run even if drawing failed. PrintHeader is cleared so later pages skip the
        // header, PrintLine records where the rows begin, and the page counter is set to 1.
        ActPrintInfo.PrintLine = printRectClient.Y;
        ActPrintInfo.PrintPage = 1;
        // HasMorePages is set here before NetReport_PrintRaws runs on the same event args.
        ReportPageEvent.HasMorePages = true;
      }
    }
    #endregion
  }
}
