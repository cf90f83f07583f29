/*
 * Holds the shared static state and helper types for the Statistic form. The folder paths are
 * built once, when the class is first used, from the startup path and the common application data
 * folder. A few public static strings start empty, and CurrentDataTyp starts at Non, until other
 * code sets them. ReportInfo carries one report's choices and dates, and PrintInfo carries column
 * positions, drawing objects and paging counters for printing.
 */
using A3000;
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;

namespace A3000.Statistic
{
  public partial class Statistic : Form
  {
    /// <summary>
    /// Static field initializers run in textual order, so each path must stay below the one it
    /// builds on; if StatisticDirectory were declared above AppDataDirectory, it would read null
    /// and become just "\Statistic".
    /// </summary>
    private static string AppDirectory = Application.StartupPath;
    private static string ManualsDirectory = AppDirectory + "\\Manuals";
    /// <summary>
    /// Application.CompanyName comes from the assembly's company attribute, so changing that
    /// attribute moves this folder.
    /// </summary>
    private static string AppDataDirectory = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\" + Application.CompanyName + "\\Aqua3000open";
    private static string StatisticDirectory = Statistic.AppDataDirectory + "\\Statistic";
    private static string DataDirectory = Statistic.StatisticDirectory;
    public static string BetaVersion = string.Empty;
    public static string prmDb = string.Empty;
    public static string prmEcc = string.Empty;
    public static string prmEm = string.Empty;
    /// <summary>
    /// Non is the enum's zero value, so the type also reads as Non wherever it is left unset.
    /// </summary>
    public static Statistic.DataTyp CurrentDataTyp = Statistic.DataTyp.Non;
    /// <summary>
    /// Created once and shared, so German formatting can be applied regardless of the machine's
    /// current culture.
    /// </summary>
    public static CultureInfo Culture_de = CultureInfo.CreateSpecificCulture("de-DE");

    public class ReportInfo
    {
      public string Content;
      public string Modules;
      public string Period;
      public string Option;
      public string Output;
      public int ContentIndex;
      public int ModulesIndex;
      public int PeriodIndex;
      public bool OptionIfEvent;
      public int OutputIndex;

      public string FirstDate;

      public string LastDate;

      public DateTime ReportDate;

      public string EccFile;

      public string EccName;

      public string PeriodFirstDate;

      public string PeriodLastDate;

      /// <summary>
      /// ReportDate records when this object was built, not when the report is output; the string
      /// and index fields stay null and 0 until set.
      /// </summary>
      public ReportInfo()
      {
        this.OptionIfEvent = false;
        this.ReportDate = DateTime.Now;
      }
    }

    public enum DataTyp
    {
      Non,
      CSV,
      XML,
      DAT,
      ECC1,
      NET,
      ECC2,
    }

    public delegate void PrintInfosDelegate();

    public class PrintInfo
    {
      public int col_numFFFF;
      public int col_char06;
      public int col_char20;
      public int col_DateTime;
      public int col_step;
      public int col_spaceMes;
      public string col_spaceTxt;
      public int col_Date;
      public int col_EmSerial;
      public int col_EmName;
      public int col_TdLast_h;
      public int col_TdSuccess;
      public int col_FixHyg;
      public int col_DynHyg;
      public int col_Hyg_h;
      public int col_FixHyg_h;
      public int col_DynHyg_h;
      public int col_Counter;
      public int col_Runtime;
      public int col_Action;
      public int col_OpTime;
      public int col_OpVoltage;
      public Font FontHeader;
      public Font FontUnderline;
      public Font FontRegulare;
      public Font FontTableText;
      public Pen PenLine1;
      public SolidBrush BrushBlack;
      public bool SetMeasures;
      public bool PrintHeader;
      public int PrintPage;
      public int PrintLine;
      public int PrintRaw;

      /// <summary>
      /// PrintPage starts at 1 while PrintLine and PrintRaw start at 0, and SetMeasures and
      /// PrintHeader start true, so a fresh instance begins a print job with a header on page one.
      /// </summary>
      public PrintInfo()
      {
        this.FontHeader = new Font("Arial", 9f, FontStyle.Bold | FontStyle.Underline);
        this.FontUnderline = new Font("Arial", 9f, FontStyle.Underline);
        this.FontRegulare = new Font("Arial", 9f, FontStyle.Regular);
        this.FontTableText = new Font("Arial", 9f, FontStyle.Regular);
        this.PenLine1 = new Pen(Color.Black, 1f);
        this.BrushBlack = new SolidBrush(Color.Black);
        this.SetMeasures = true;
        this.PrintHeader = true;
        this.PrintPage = 1;
        this.PrintLine = 0;
        this.PrintRaw = 0;
      }
    }
  }
}
