using System;
using System.Windows.Forms;
using System.Threading;
using System.Media;
using System.ComponentModel;
using System.IO.Ports;
using PBar = System.Windows.Forms.ProgressBar;

namespace PriteNo
{
    /// <summary>
    /// One configurable device command. Type is a string of letter flags, matched
    /// case-insensitively: w and r restrict direction, t marks a test, n marks not implemented, d
    /// marks a decimal comparison, x omits the write parameter, and y and z mean no status byte on
    /// read and on write.
    /// </summary>
    public class clsCommand
    {
        public string _OriginalString { get; set; } = "";
        public string Name { get; set; } = "";
        public string ReadCommand { get; set; } = "";
        public string WriteCommand { get; set; } = "";
        public string VersionMinRead { get; set; } = "";
        public string VersionMaxRead { get; set; } = "";
        public string VersionMinWrite { get; set; } = "";
        public string VersionMaxWrite { get; set; } = "";
        public string ValueMin { get; set; } = "";
        public string ValueMax { get; set; } = "";
        public string DefaultValue { get; set; } = "";
        public string Type { get; set; } = "";
        public string Sequence { get; set; } = "";

		public int Timeout { get; set; }
        public int TriesMax { get; set; }
        public int ReadDelay { get; set; }
        public int WriteDelay { get; set; }
        public clsCommand()
        {
            
        }

   
        /// <summary>
        /// Readable needs a read command and a Type without "w". A blank Type allows both
        /// directions.
        /// </summary>
        public bool IsReadable
        {
            get { return ((ReadCommand.Length > 0) && (((Type.Length == 0) || ((Type.Length > 0) && (!Type.ToLower().Contains("w")))))); }
        }

        public bool IsWriteable
        {
            get { return ((WriteCommand.Length > 0) && (((Type.Length == 0) || ((Type.Length > 0) && (!Type.ToLower().Contains("r")))))); }
        }

        /// <summary>
        /// Type.Length &gt;= 0 is always true, so only the "t" flag decides this.
        /// </summary>
        public bool IsTest
        {
            get { return ((Type.Length >= 0) && (Type.ToLower().Contains("t"))); }

        }

        public bool IsNotImplemented
        {
            get { return ((Type.Length >= 0) && (Type.ToLower().Contains("n"))); }

        }

        public bool IsComparisonDecimal
        {
            get { return ((Type.Length >= 0) && (Type.ToLower().Contains("d"))); }

        }

        /// <summary>
        /// Required unless a write command exists and Type contains "x". Because every path except
        /// that one returns true, the blank-Type check returns the same result as the default.
        /// </summary>
        public bool IsWriteParameterRequired
        {
            get
            {
                //when the type is blank, assume the parameter is required when writing
                //when type = "" (blank), include the paremeter - write cmd 0x30 and Y/N
                //when type contains "x", DO NOT include the parameter - write cmd 0x30
                
                bool boolTypeBlank = ((WriteCommand.Length > 0) && (Type.Length == 0));
                bool boolTypeContainsX = ((WriteCommand.Length > 0) && (Type.Length > 0) && (Type.ToLower().Contains("x")));
                if (boolTypeBlank) { return true; }
                if(boolTypeContainsX) { return false; }
                return true;

            }

        }

        /// <summary>
        /// Default is 1 (ie:  One status byte for most commands)
        /// </summary>
        public int ReadCommandStatusLength
        {
            // Returns 0 only with a read command and a "y" in Type. Otherwise it returns 1.
            get {
                bool boolTypeBlank = ((ReadCommand.Length > 0) && (Type.Length == 0));
                bool boolTypeContainsY = ((ReadCommand.Length > 0) && (Type.Length > 0) && (Type.ToLower().Contains("y")));
                if (boolTypeBlank) { return 1; }
                if (boolTypeContainsY) { return 0; }
                return 1;

            }

        }

        /// <summary>
        /// Default is 1 (ie:  One status byte for most commands)
        /// </summary>
        public int WriteCommandStatusLength
        {
            get
            {
                bool boolTypeBlank = ((WriteCommand.Length > 0) && (Type.Length == 0));
                bool boolTypeContainsZ = ((WriteCommand.Length > 0) && (Type.Length > 0) && (Type.ToLower().Contains("z")));
                if (boolTypeBlank) { return 1; }
                if (boolTypeContainsZ) { return 0; }
                return 1;

            }

        }

        /// <summary>
        /// Returns the Byte Array to transmit for a read command
        /// </summary>
        public byte[] ByteArrayReadToSend
        {
            
            // Frames the command text between STX (0x02) and ETX (0x03), the same framing that COM
            // parses.
            get { return UTIL.StringToByteArray(UTIL.Chr(02) + ReadCommand + UTIL.Chr(03)); }


        }


        /// <summary>
        /// Returns the Byte Array to transmit for a write command
        /// </summary>
        public byte[] ByteArrayWriteToSend(string sParameter)
        {
            // The parameter is placed directly after the command inside the frame. Omit it, or
            // pass an empty string, when IsWriteParameterRequired is false.
            return UTIL.StringToByteArray((UTIL.Chr(02) + WriteCommand + sParameter + UTIL.Chr(03)));
            
        }

    }
}
