/// <summary>
/// Shared constants for the Excel add-in. SoftwareID numbers the components for the native log
/// calls, with implicit values counting up from 0, so kIdAddinEXCEL is 6. ConstDefine holds the
/// Excel version thresholds, log texts, file names and the characters used to turn tab-separated
/// clipboard text into quoted CSV.
/// </summary>
enum SoftwareID
{
    kIdUnkown           = 0,
    kIdSmartLabelCreator  ,
    kIdPrinterDriver      ,
    kIdLanguageMonitor    ,
    kIdPortMonitor        ,
    kIdAddinWORD          ,
    kIdAddinEXCEL         ,
    kIdAddinACCESS        ,
    kIdAddinOUTLOOK       ,
    kIdCopyText             // Text Item Copy
}

namespace SlpImDB
{
    class ConstDefine
    {
        /// <summary>
        /// Excel's major version numbers; GetOfficeVersion treats each one as the lower bound of a
        /// band.
        /// </summary>
        public const double VERSION_2007 = 12.0;
        public const double VERSION_2010 = 14.0;
        public const double VERSION_2013 = 15.0;

        //ログ文
        public const string MSG_EXCEL2007 = "Office2007";
        public const string MSG_EXCEL2010 = "Office2010";
        public const string MSG_EXCEL2013 = "Office2013";

        public const string MSG_NG = "NotSupportedVersion";
        public const string MSG_BTN_CLICK = "kInfoMessageAdExcelClick ";

        //ファイル名
        public const string CSV_NAME      = "SlpApp.csv";
        /// <summary>
        /// The leading backslash lets this be appended directly to a directory path.
        /// </summary>
        public const string SLAP_EXE      = "\\SlpApp.exe";
        public const string LOG_CODE   = "[8000]";
        public const string LOG_FILE     = "Connect.cs";

        // エンコード文字
        public const string DOUBLE_QUOT   = "\"";
        public const string COMMA         = ",";
        public const string TAB           = "\t";
        public const string CR            = "\r";
        public const string LN            = "\n";
        public const string LINE_SPLIT    = CR + LN;
        public const string UTF_8         = "utf-8";

        public const string BLANK         = "";
        public const char DOUBLE_QUOT_S = '"';

    }
}
