using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;

namespace A3000.Statistic.Properties
{
    [CompilerGenerated, DebuggerNonUserCode, GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    internal class Texte
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal Texte()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("A3000.Statistic.Properties.Texte", typeof(Texte).Assembly);
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string Col_A1Counter
        {
            get
            {
                return ResourceManager.GetString("Col_A1Counter", resourceCulture);
            }
        }

        internal static string Col_A1Runtime
        {
            get
            {
                return ResourceManager.GetString("Col_A1Runtime", resourceCulture);
            }
        }

        internal static string Col_A2Counter
        {
            get
            {
                return ResourceManager.GetString("Col_A2Counter", resourceCulture);
            }
        }

        internal static string Col_A2Runtime
        {
            get
            {
                return ResourceManager.GetString("Col_A2Runtime", resourceCulture);
            }
        }

        internal static string Col_Action1Counter
        {
            get
            {
                return ResourceManager.GetString("Col_Action1Counter", resourceCulture);
            }
        }

        internal static string Col_Action2Counter
        {
            get
            {
                return ResourceManager.GetString("Col_Action2Counter", resourceCulture);
            }
        }

        internal static string Col_DateTime
        {
            get
            {
                return ResourceManager.GetString("Col_DateTime", resourceCulture);
            }
        }

        internal static string Col_EmName
        {
            get
            {
                return ResourceManager.GetString("Col_EmName", resourceCulture);
            }
        }

        internal static string Col_EmSerial
        {
            get
            {
                return ResourceManager.GetString("Col_EmSerial", resourceCulture);
            }
        }

        internal static string Col_HydLast
        {
            get
            {
                return ResourceManager.GetString("Col_HydLast", resourceCulture);
            }
        }

        internal static string Col_HydLast_h
        {
            get
            {
                return ResourceManager.GetString("Col_HydLast_h", resourceCulture);
            }
        }

        internal static string Col_HyfLast
        {
            get
            {
                return ResourceManager.GetString("Col_HyfLast", resourceCulture);
            }
        }

        internal static string Col_HyfLast_h
        {
            get
            {
                return ResourceManager.GetString("Col_HyfLast_h", resourceCulture);
            }
        }

        internal static string Col_HygLast
        {
            get
            {
                return ResourceManager.GetString("Col_HygLast", resourceCulture);
            }
        }

        internal static string Col_HygLast_h
        {
            get
            {
                return ResourceManager.GetString("Col_HygLast_h", resourceCulture);
            }
        }

        internal static string Col_OpTime
        {
            get
            {
                return ResourceManager.GetString("Col_OpTime", resourceCulture);
            }
        }

        internal static string Col_OpVoltage
        {
            get
            {
                return ResourceManager.GetString("Col_OpVoltage", resourceCulture);
            }
        }

        internal static string Col_TdLast
        {
            get
            {
                return ResourceManager.GetString("Col_TdLast", resourceCulture);
            }
        }

        internal static string Col_TdLast_h
        {
            get
            {
                return ResourceManager.GetString("Col_TdLast_h", resourceCulture);
            }
        }

        internal static string Col_TdPhase
        {
            get
            {
                return ResourceManager.GetString("Col_TdPhase", resourceCulture);
            }
        }

        internal static string Col_TdSuccess
        {
            get
            {
                return ResourceManager.GetString("Col_TdSuccess", resourceCulture);
            }
        }

        internal static string Days
        {
            get
            {
                return ResourceManager.GetString("Days", resourceCulture);
            }
        }

        internal static string DownloadDate
        {
            get
            {
                return ResourceManager.GetString("DownloadDate", resourceCulture);
            }
        }

        internal static string DownloadDateCaption
        {
            get
            {
                return ResourceManager.GetString("DownloadDateCaption", resourceCulture);
            }
        }

        internal static string Header_Info
        {
            get
            {
                return ResourceManager.GetString("Header_Info", resourceCulture);
            }
        }

        internal static string Header_Report
        {
            get
            {
                return ResourceManager.GetString("Header_Report", resourceCulture);
            }
        }

        internal static string Hours
        {
            get
            {
                return ResourceManager.GetString("Hours", resourceCulture);
            }
        }

        internal static string Hygflash_pink
        {
            get
            {
                return ResourceManager.GetString("Hygflash_pink", resourceCulture);
            }
        }

        internal static string HygflashDyn_aqua
        {
            get
            {
                return ResourceManager.GetString("HygflashDyn_aqua", resourceCulture);
            }
        }

        internal static string HygflashFix_pink
        {
            get
            {
                return ResourceManager.GetString("HygflashFix_pink", resourceCulture);
            }
        }

        internal static string HygFlush
        {
            get
            {
                return ResourceManager.GetString("HygFlush", resourceCulture);
            }
        }

        internal static string HygFlushFix
        {
            get
            {
                return ResourceManager.GetString("HygFlushFix", resourceCulture);
            }
        }

        internal static string Info_Period_Total
        {
            get
            {
                return ResourceManager.GetString("Info_Period_Total", resourceCulture);
            }
        }

        internal static string Minutes
        {
            get
            {
                return ResourceManager.GetString("Minutes", resourceCulture);
            }
        }

        internal static string Page
        {
            get
            {
                return ResourceManager.GetString("Page", resourceCulture);
            }
        }

        internal static string ReadingDate
        {
            get
            {
                return ResourceManager.GetString("ReadingDate", resourceCulture);
            }
        }

        internal static string Report_Content
        {
            get
            {
                return ResourceManager.GetString("Report_Content", resourceCulture);
            }
        }

        internal static string Report_DateTime
        {
            get
            {
                return ResourceManager.GetString("Report_DateTime", resourceCulture);
            }
        }

        internal static string Report_EccFile
        {
            get
            {
                return ResourceManager.GetString("Report_EccFile", resourceCulture);
            }
        }

        internal static string Report_EccName
        {
            get
            {
                return ResourceManager.GetString("Report_EccName", resourceCulture);
            }
        }

        internal static string Report_Modules
        {
            get
            {
                return ResourceManager.GetString("Report_Modules", resourceCulture);
            }
        }

        internal static string Report_NoData
        {
            get
            {
                return ResourceManager.GetString("Report_NoData", resourceCulture);
            }
        }

        internal static string Report_Option
        {
            get
            {
                return ResourceManager.GetString("Report_Option", resourceCulture);
            }
        }

        internal static string Report_OptionEvent
        {
            get
            {
                return ResourceManager.GetString("Report_OptionEvent", resourceCulture);
            }
        }

        internal static string Report_Period
        {
            get
            {
                return ResourceManager.GetString("Report_Period", resourceCulture);
            }
        }

        internal static string ReportFilesSaveCSV
        {
            get
            {
                return ResourceManager.GetString("ReportFilesSaveCSV", resourceCulture);
            }
        }

        internal static string ReportFilesSaveTXT
        {
            get
            {
                return ResourceManager.GetString("ReportFilesSaveTXT", resourceCulture);
            }
        }

        internal static string Seconds
        {
            get
            {
                return ResourceManager.GetString("Seconds", resourceCulture);
            }
        }

        internal static string StatisticFilesLoad
        {
            get
            {
                return ResourceManager.GetString("StatisticFilesLoad", resourceCulture);
            }
        }

        internal static string StatisticFilesSave
        {
            get
            {
                return ResourceManager.GetString("StatisticFilesSave", resourceCulture);
            }
        }

        internal static string TD_End
        {
            get
            {
                return ResourceManager.GetString("TD_End", resourceCulture);
            }
        }

        internal static string TD_Failed
        {
            get
            {
                return ResourceManager.GetString("TD_Failed", resourceCulture);
            }
        }

        internal static string TD_OK
        {
            get
            {
                return ResourceManager.GetString("TD_OK", resourceCulture);
            }
        }

        internal static string TD_Start
        {
            get
            {
                return ResourceManager.GetString("TD_Start", resourceCulture);
            }
        }

        internal static string TDmin_gold
        {
            get
            {
                return ResourceManager.GetString("TDmin_gold", resourceCulture);
            }
        }

        internal static string TDokNot_blue
        {
            get
            {
                return ResourceManager.GetString("TDokNot_blue", resourceCulture);
            }
        }

        internal static string TDokNot_red
        {
            get
            {
                return ResourceManager.GetString("TDokNot_red", resourceCulture);
            }
        }

        internal static string TDokYes_green
        {
            get
            {
                return ResourceManager.GetString("TDokYes_green", resourceCulture);
            }
        }

        internal static string TDokYes_red
        {
            get
            {
                return ResourceManager.GetString("TDokYes_red", resourceCulture);
            }
        }

        internal static string TDstart_black
        {
            get
            {
                return ResourceManager.GetString("TDstart_black", resourceCulture);
            }
        }

        internal static string TDstart_red
        {
            get
            {
                return ResourceManager.GetString("TDstart_red", resourceCulture);
            }
        }

        internal static string Temp1
        {
            get
            {
                return ResourceManager.GetString("Temp1", resourceCulture);
            }
        }

        internal static string Temp1_red
        {
            get
            {
                return ResourceManager.GetString("Temp1_red", resourceCulture);
            }
        }

        internal static string Temp2
        {
            get
            {
                return ResourceManager.GetString("Temp2", resourceCulture);
            }
        }

        internal static string Temp2_blue
        {
            get
            {
                return ResourceManager.GetString("Temp2_blue", resourceCulture);
            }
        }

        internal static string TempTd
        {
            get
            {
                return ResourceManager.GetString("TempTd", resourceCulture);
            }
        }

        internal static string TempTD_orange
        {
            get
            {
                return ResourceManager.GetString("TempTD_orange", resourceCulture);
            }
        }

        internal static string Voltage
        {
            get
            {
                return ResourceManager.GetString("Voltage", resourceCulture);
            }
        }

        internal static string Voltage_green
        {
            get
            {
                return ResourceManager.GetString("Voltage_green", resourceCulture);
            }
        }

        internal static string Voltage_grey
        {
            get
            {
                return ResourceManager.GetString("Voltage_grey", resourceCulture);
            }
        }

        internal static string WeakShort_Fri
        {
            get
            {
                return ResourceManager.GetString("WeakShort_Fri", resourceCulture);
            }
        }

        internal static string WeakShort_Mon
        {
            get
            {
                return ResourceManager.GetString("WeakShort_Mon", resourceCulture);
            }
        }

        internal static string WeakShort_Sat
        {
            get
            {
                return ResourceManager.GetString("WeakShort_Sat", resourceCulture);
            }
        }

        internal static string WeakShort_Sun
        {
            get
            {
                return ResourceManager.GetString("WeakShort_Sun", resourceCulture);
            }
        }

        internal static string WeakShort_Thu
        {
            get
            {
                return ResourceManager.GetString("WeakShort_Thu", resourceCulture);
            }
        }

        internal static string WeakShort_Tue
        {
            get
            {
                return ResourceManager.GetString("WeakShort_Tue", resourceCulture);
            }
        }

        internal static string WeakShort_Wed
        {
            get
            {
                return ResourceManager.GetString("WeakShort_Wed", resourceCulture);
            }
        }
    }
}
