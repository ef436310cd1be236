/*
 * Holds the programmer, batch-file and tool paths and the captured output for one firmware burn.
 * Every string starts empty and the list starts allocated, so none of them is null before use.
 */
using System.Collections.Generic;

namespace PriteNo
{
    /// <summary>
    /// The files and programmer settings of one firmware burn.
    /// </summary>
    public class clsFirmware
    {
        /// <summary>
        /// NONE until a product is assigned.
        /// </summary>
        public ProductSelected UpgradeType { get; set; } = ProductSelected.NONE;
        public string BatchConsoleOutputRedirectFile { get; set; } = "";
        public List<string> BatchConsoleOutputRedirectText { get; set; } = new List<string>();
        public string BatchFileNameOnly { get; set; } = "";
        public string BatchFileFolderOnly { get; set; } = "";
        public string BatchFileFullPath { get; set; } = "";
        public string IPEChipType { get; set; } = "";
        public string IPEFileNameOnly { get; set; } = "";
        public string IPEFileFolder { get; set; } = "";
        public string IPEFileFullPath { get; set; } = "";
        public string IPEToolType { get; set; } = "";
        public string BinaryFileName { get; set; } = "";
        public string ExeOutputText { get; set; } = "";
    }
}
