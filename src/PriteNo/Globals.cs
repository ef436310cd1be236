/*
 * Holds user-facing message text as public static strings that any code can read.
 * MessageBoxTitleStartBlock builds a title prefix from the version string returned by
 * UTIL.GetAppVersionString.
 */
namespace PriteNo
{
    public static class Globals
    {
        public static string RequiredProducts = "Firmware must be either '-14276_' (AG/iMAG), '-14533_' (AG/EX), '-15003_' (AG/EX/iMAG), '-14119_','-14122_', or '-14123_' (FT).";
        public static string SensorRequiredProducts = "Sensor Firmware must be either '-14453_' or '-14459_'.";
        public static string FirmwareVersionCannotParseForUnderscore = "Firmware Version Cannot be Parsed to Determine Numeric Firmware Version; Cannot Continue.";
        public static string FirmwareVersionCannotParseToDecimal = "Firmware Version Cannot be Parsed to Decimal; Cannot Continue.";
        public static string AGEXSupportedSampleFirmwareVersions = "AG/EX Supported Versions Include 3.86, 9x.xx, 31.xx";
        public static string AGIMAGSupportedSampleFirmwareVersions = "AG/iMAG Supported Versions Include 03.04, 03.05, 03.6A, 04.xx, 3x.xx";
        public static string FTSupportedSampleFirmwareVersions = "FT Supported Versions Include 1.08, 1.27, 2.03, 3.00, 40.01, 40.11, 40.22, 40.23";
        /// <summary>
        /// Built once when the class is first initialized, so the version shown is the one read at
        /// that moment. Callers append a short title after the trailing " - ", as Program.cs does.
        /// </summary>
        public static string MessageBoxTitleStartBlock = "PriteNo v" + UTIL.GetAppVersionString() + " - ";
    }
}
