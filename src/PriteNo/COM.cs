/*
 * Sends short framed commands to a device over a serial port, reads back framed replies, and
 * offers helpers that list and check the machine's COM ports. Each public SendCommand_*Fast method
 * picks a fixed frame for the product and calls SendCommandFast. That method reopens the port,
 * clears a shared receive buffer, writes the frame and polls until serialPort1_DataReceived has
 * appended a 0x02…0x03 frame, then closes the port again. The reply is unframed by
 * ParseByteArrayForResponseFast and StripCommandFast and checked against the values each command
 * accepts. The buffer baBuffer1 is shared between the DataReceived handler and the sender under
 * SerialPort_Locker, and the static Closing flag is checked between steps so that sends end early
 * once it is set.
 */
using System.IO.Ports;
using System.Management;

using System.Collections.Generic;
using System.Linq;
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Output;
using System.Threading;

namespace PriteNo {
    public static class COM
    {

        public delegate void DataCOMAcquired(object sender);

        /// <summary>
        /// The handler serialPort1_DataReceived reads from this field rather than from its sender,
        /// so it must hold the same SerialPort object that is passed to the send methods and has
        /// the handler attached, or replies never reach baBuffer1.
        /// </summary>
        public static SerialPort ThisSerialPort;
        /// <summary>
        /// Guards replacement of baBuffer1 between the DataReceived handler, which SerialPort
        /// raises on a worker thread, and SendCommandFast, which clears and copies it.
        /// </summary>
        private static object SerialPort_Locker = new object();

        /// <summary>
        /// Bytes received since the last transmit; SendCommandFast empties it before each write and
        /// copies it out once it holds a complete frame.
        /// </summary>
        private static byte[] baBuffer1 = new byte[0];

        /// <summary>
        /// Once set true, every send method returns false at its next check and SendCommandFast
        /// leaves its wait loops; nothing in this class sets it back to false.
        /// </summary>
        public static bool Closing { get; set; } = false;

        /// <summary>
        /// Returns whether the port ended up open; any exception from Close, the settings or Open
        /// is swallowed, so a busy or missing port simply yields false.
        /// </summary>
        public static bool OpenSerialPort(System.IO.Ports.SerialPort SerialPort, string sPort)
        {
            try
            {
                // Closing first lets PortName be changed, since SerialPort does not accept a new
                // name while the port is open.
                if (SerialPort.IsOpen)
                {
                    SerialPort.Close();
                }

                SerialPort.PortName = sPort;
                SerialPort.BaudRate = 19200;
                SerialPort.ReadBufferSize = 8192;
                SerialPort.WriteBufferSize = 8192;
                // A threshold of 1 raises DataReceived as soon as any byte is waiting, so
                // serialPort1_DataReceived may run several times for one reply.
                SerialPort.ReceivedBytesThreshold = 1;

                if (!SerialPort.IsOpen)
                {
                    SerialPort.Open();
                    // Drops bytes the driver received before this open so they cannot be taken for
                    // the reply to the next command.
                    SerialPort.DiscardInBuffer();
                }


            }
            catch
            {
            }

            return SerialPort.IsOpen;
        }

        //Attempts to Close the COM Port
        public static void CloseSerialPort(System.IO.Ports.SerialPort SerialPort, Output.Log cLog)
        {
            // Errors during Close are ignored, so the port may still be open afterwards;
            // OpenSerialPort closes it again if so.
            try
            {
                if (SerialPort.IsOpen) { SerialPort.Close(); }
            }
            catch
            {
            }
        }

        public static bool IsCOMPortValid(int intcomport)
        {
            // The comparison is exact and case-sensitive, so 3 builds "COM3" and matches only a
            // port listed as "COM3".
            string sPortToCheck = "COM" + intcomport.ToString();
            foreach(string sPort in SerialPort.GetPortNames())
            {
                if (sPortToCheck.CompareTo(sPort) == 0) { return true; }
            }
            return false;
        }
        public static bool IsCOMPortValid(string sPort)
        {
            foreach (string sPortToCheck in SerialPort.GetPortNames())
            {
                // Both sides are upper-cased, so "com3" matches "COM3"; no trimming is done, so
                // "COM3 " does not.
                if (sPort.ToUpper().CompareTo(sPortToCheck.ToUpper()) == 0) { return true; }
            }
            return false;
                
        }
        public static bool ConfirmCOMPortsExist()
        {
            // True when the system reports at least one serial port name.
            return SerialPort.GetPortNames().Length != 0;
        }

        public static string[] GetArrayOfPorts()
        {
            string[] asPorts = SerialPort.GetPortNames();
            // Ordering is character by character, not numeric, so COM1, COM2 and COM10 come out as
            // COM1, COM10, COM2.
            Array.Sort(asPorts, delegate (string x, string y) { return string.Compare(x, y); });
            return asPorts;
        }
        

        public static List<string> GetListOfPorts()
        {
            // Keeps the sorted order of GetArrayOfPorts.
            return UTIL.StringArrayToList(GetArrayOfPorts());
        }

        public static List<string> GetListOfExtendedNamePorts(Output.Log cLogger, bool boolOutput = false)
        {
            string sFunctionName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            List<string> asPorts = new List<string>();
            try
            {
                //using statement is used so that object is disposed automatically after
                //it is used. Using is same as calling ms.Dispose() in finally block.
                using (var ms = new ManagementObjectSearcher("SELECT * FROM Win32_PnPEntity WHERE Caption like '%(COM%'"))
                {
                    // Entries follow GetPortNames order, which is not sorted here; e.g. COM3 with
                    // a device captioned "USB Serial Device (COM3)" becomes "COM3: USB Serial
                    // Device (COM3)".
                    string[] PortNames = SerialPort.GetPortNames();
                    var ports = ms.Get().Cast<ManagementBaseObject>().ToList().Select(p => p["Caption"].ToString());
                    // The port is matched with its parentheses, so "COM1" does not match "(COM10)".
                    // If no caption matches, the entry ends in ": " with nothing after it.
                    asPorts = PortNames.Select(n => n + ": " + ports.FirstOrDefault(s => s.Contains("(" + n + ")"))).ToList();
                    // Logging the list is optional; the list is returned either way.
                    if (boolOutput)
                    {
                        cLogger.Out("VALID COM PORTS:");
                        foreach (string s in asPorts)
                        {
                            cLogger.Out(s);
                        }
                        cLogger.Out(asPorts.Count.ToString() + " COM Port(s) found");
                    }
                }
            }
            catch (Exception e)
            {
                string sMessage = "Error Building List of Extended COM Port Names";
                // If the query fails before the list is built, the empty list created above is
                // returned after logging.
                cLogger.OutError(sFunctionName, sMessage, e, false, eLogInfoType.ERROR, new clsLogLevel(eLogInfoOutput.FILE_ONLY, eLogInfoOutput.BOTH_FILE_AND_SCREEN, eLogInfoOutput.BOTH_FILE_AND_SCREEN));
            }

            //Do Not need to close SerialPort on  this operation 
            return asPorts;
        }
         /// <summary>
         /// Sends the product's version request and returns true only when the parsed reply
         /// contains one of the three strings listed for that product. ResponseString receives any
         /// non-empty reply even when it is not accepted, so a caller can still show what the
         /// device answered.
         /// </summary>
         public static bool SendCommand_ReadVersionFast(System.IO.Ports.SerialPort sp, ProductSelected TargetProduct, ref Log cLog, ref string ResponseString)
        {
            string sFunctionName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            bool boolReturn = false;
            ResponseString = "";

            try
            {
                byte[] baTransmit = new byte[0];
                byte[] baResponse = new byte[0];
                string sReturn = "";

                // Checked before touching the port and again after the reply, so a shutdown
                // started during the wait makes the method return false without parsing.
                if (Closing) { return false; }

                baResponse = new byte[0];

                // Each frame begins with 0x02 and ends with 0x03, the same markers
                // IsByteBufferResponseComplete searches for and ParseByteArrayForResponseFast
                // strips.
                if (TargetProduct == ProductSelected.FT_ONLY)
                {
                    baTransmit = new byte[] { 0x02, 0x31, 0x46, 0x31, 0x03 }; // Get Version
                }
                else if (TargetProduct == ProductSelected.AG_TRANSMITTER_ONLY)
                {
                    baTransmit = new byte[] { 0x02, 0x46, 0x39, 0x31, 0x03 }; // Get Version
                }

                if (SendCommandFast(sp, TargetProduct, baTransmit, ref cLog, ref baResponse))
                {
                    if (Closing) { return false; }

                    // sReturn stays empty when the reply is too short or cannot be parsed, which
                    // the length check below treats as failure.
                    ParseByteArrayForResponseFast(baResponse, baTransmit, ref sReturn, ref cLog);

                    if ((sReturn != null) && (sReturn.Length > 0))
                    {
                        ResponseString = sReturn;

                        if (TargetProduct == ProductSelected.AG_TRANSMITTER_ONLY)
                        {
                            // These are substring checks, so a reply with extra characters around
                            // an accepted value still passes.
                            if (sReturn.Contains("14276") || sReturn.Contains("14533") || sReturn.Contains("15003"))
                            { boolReturn = true; }

                        }
                        else if (TargetProduct == ProductSelected.FT_ONLY)
                        {
                            if (sReturn.Contains("14119") || sReturn.Contains("14122") || sReturn.Contains("14123"))
                            { boolReturn = true; }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                string sMessage = String.Format("Error Sending Command to Read GetVersionForProduct: {0}", TargetProduct);
                cLog.OutError(sFunctionName, sMessage, e, false, eLogInfoType.ERROR, new clsLogLevel(eLogInfoOutput.FILE_ONLY, eLogInfoOutput.BOTH_FILE_AND_SCREEN, eLogInfoOutput.BOTH_FILE_AND_SCREEN));
            }

            return boolReturn;
        }

        /// <summary>
        /// Reads the display setting; success requires the parsed reply to be exactly "0" or "1",
        /// so a reply such as "01" leaves the result false while still filling ResponseString.
        /// </summary>
        public static bool SendCommand_ReadLCDSettingFast(System.IO.Ports.SerialPort sp, ProductSelected TargetProduct, ref Log cLog, ref string ResponseString)
        {
            string sFunctionName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            bool boolReturn = false;
            ResponseString = "";

            try
            {
                byte[] baTransmit = new byte[0];
                byte[] baResponse = new byte[0];
                string sReturn = "";

                if (Closing) { return false; }

                baResponse = new byte[0];

                if (TargetProduct == ProductSelected.FT_ONLY)
                {
                    baTransmit = new byte[] { 0x02, 0x33, 0x45, 0x30, 0x03 }; // Get LCD Setting
                }
                else if (TargetProduct == ProductSelected.AG_TRANSMITTER_ONLY)
                {
                    baTransmit = new byte[] { 0x02, 0x31, 0x34, 0x30, 0x03 }; // Get LCD Setting
                }

                if (SendCommandFast(sp, TargetProduct, baTransmit, ref cLog, ref baResponse))
                {
                    if (Closing) { return false; }

                    ParseByteArrayForResponseFast(baResponse, baTransmit, ref sReturn, ref cLog);

                    if ((sReturn != null) && (sReturn.Length > 0))
                    {
                        ResponseString = sReturn;

                        if (TargetProduct == ProductSelected.AG_TRANSMITTER_ONLY)
                        {
                            if (sReturn == "1" || sReturn == "0")
                            { boolReturn = true; }

                        }
                        else if (TargetProduct == ProductSelected.FT_ONLY)
                        {
                            if (sReturn == "1" || sReturn == "0")
                            { boolReturn = true; }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                string sMessage = String.Format("Error Sending Command to Read LCDSetting ForProduct: {0}", TargetProduct);
                cLog.OutError(sFunctionName, sMessage, e, false, eLogInfoType.ERROR, new clsLogLevel(eLogInfoOutput.FILE_ONLY, eLogInfoOutput.BOTH_FILE_AND_SCREEN, eLogInfoOutput.BOTH_FILE_AND_SCREEN));
            }

            return boolReturn;
        }
        /// <summary>
        /// Any LCDSettingValue other than "0", including "" or "2", selects the enable frame;
        /// success for either setting requires the parsed reply to be exactly "1".
        /// </summary>
        public static bool SendCommand_WriteLCDSettingFast(System.IO.Ports.SerialPort sp, ProductSelected TargetProduct, string LCDSettingValue, ref Log cLog, ref string ResponseString)
        {
            string sFunctionName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            bool boolReturn = false;
            ResponseString = "";

            try
            {
                byte[] baTransmit = new byte[0];
                byte[] baResponse = new byte[0];
                string sReturn = "";

                if (Closing) { return false; }

                baResponse = new byte[0];

                if (TargetProduct == ProductSelected.FT_ONLY)
                {

                    if (LCDSettingValue == "0")
                    {
                        baTransmit = new byte[] { 0x02, 0x33, 0x44, 0x30, 0x03 }; // Disable LCD
                    }
                    else
                    {
                        baTransmit = new byte[] { 0x02, 0x33, 0x44, 0x31, 0x03 }; // Enable LCD
                    }
                }
                else if (TargetProduct == ProductSelected.AG_TRANSMITTER_ONLY)
                {
                    if (LCDSettingValue == "0")
                    {
                        baTransmit = new byte[] { 0x02, 0x31, 0x33, 0x30, 0x03 }; // Disable LCD
                    }
                    else
                    {
                        baTransmit = new byte[] { 0x02, 0x31, 0x33, 0x31, 0x03 }; // Enable LCD
                    }

                }

                if (SendCommandFast(sp, TargetProduct, baTransmit, ref cLog, ref baResponse))
                {
                    if (Closing) { return false; }

                    ParseByteArrayForResponseFast(baResponse, baTransmit, ref sReturn, ref cLog);

                    if ((sReturn != null) && (sReturn.Length > 0))
                    {
                        ResponseString = sReturn;

                        if (TargetProduct == ProductSelected.AG_TRANSMITTER_ONLY)
                        {
                            if (sReturn == "1")
                            { boolReturn = true; }

                        }
                        else if (TargetProduct == ProductSelected.FT_ONLY)
                        {
                            if (sReturn == "1")
                            { boolReturn = true; }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                string sMessage = String.Format("Error Sending Command to Write LCDSetting ForProduct: {0}", TargetProduct);
                cLog.OutError(sFunctionName, sMessage, e, false, eLogInfoType.ERROR, new clsLogLevel(eLogInfoOutput.FILE_ONLY, eLogInfoOutput.BOTH_FILE_AND_SCREEN, eLogInfoOutput.BOTH_FILE_AND_SCREEN));
            }

            return boolReturn;
        }
		
		/// <summary>
		/// Only AG_TRANSMITTER_ONLY has a frame here; FT_ONLY returns false before the port is
		/// opened, and success needs a parsed reply of exactly "1".
		/// </summary>
		public static bool SendCommand_WriteAGSoftResetFast(System.IO.Ports.SerialPort sp, ProductSelected TargetProduct, ref Log cLog, ref string ResponseString)
        {
            string sFunctionName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            bool boolReturn = false;
            ResponseString = "";

            try
            {
                byte[] baTransmit = new byte[0];
                byte[] baResponse = new byte[0];
                string sReturn = "";

                if (Closing) { return false; }

                baResponse = new byte[0];

                if (TargetProduct == ProductSelected.FT_ONLY)
                {
                    return false;
                }
                else if (TargetProduct == ProductSelected.AG_TRANSMITTER_ONLY)
                {
                    baTransmit = new byte[] { 0x02, 0x44, 0x30, 0x32, 0x03 }; // Soft Reset
                }

                if (SendCommandFast(sp, TargetProduct, baTransmit, ref cLog, ref baResponse))
                {
                    if (Closing) { return false; }

                    ParseByteArrayForResponseFast(baResponse, baTransmit, ref sReturn, ref cLog);

                    if ((sReturn != null) && (sReturn.Length > 0))
                    {
                        ResponseString = sReturn;

                        if (TargetProduct == ProductSelected.AG_TRANSMITTER_ONLY)
                        {
                            if (sReturn == "1")
                            { boolReturn = true; }

                        }
                    }
                }
            }
            catch (Exception e)
            {
                string sMessage = String.Format("Error Sending Command to Write AG SoftReset ForProduct: {0}", TargetProduct);
                cLog.OutError(sFunctionName, sMessage, e, false, eLogInfoType.ERROR, new clsLogLevel(eLogInfoOutput.FILE_ONLY, eLogInfoOutput.BOTH_FILE_AND_SCREEN, eLogInfoOutput.BOTH_FILE_AND_SCREEN));
            }

            return boolReturn;
        }	

        /// <summary>
        /// Opens the port fresh for each command and tries to close it again at the end, collecting
        /// log lines and writing them in one batch. Returns true only when a complete frame was
        /// received, with baResponse holding a copy of the whole receive buffer, which can include
        /// bytes around the frame.
        /// </summary>
        static bool SendCommandFast(System.IO.Ports.SerialPort sp, ProductSelected TargetProduct, byte[] baToTransmit, ref Log cLog, ref byte[] baResponse)
        {
            string sFunctionName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            bool boolReturn = false;

            string sLogLine;
            string sPort = sp.PortName;


            List<string> asLogLines = new List<string>();
            // Reset up front so that a false return never hands back an earlier response.
            baResponse = new byte[0];
            int iTry = 0;

            DateTime timeoutTick;
            Stopwatch stopWatch = new Stopwatch();

            stopWatch.Start(); 

            try
            {
                // When Closing is already set, nothing is sent and the method falls through to the
                // cleanup and returns false.
                if (Closing)
                {
                }
                else if (!IsCOMPortValid(sPort))
                {
                    // Only logged; the method then returns false without opening anything.
                    sLogLine = "Port " + sPort + ": INVALID COM PORT!";
                    asLogLines.Add(sLogLine);
                }
                else
                {
                    // Closed here and reopened below so the settings are reapplied and the input
                    // buffer discarded; this branch exists to log that the port was found open.
                    if (sp.IsOpen) // Close COMx if already opened
                    {
                        sLogLine = "Port " + sPort + ": PORT ALREADY OPEN, CLOSING";
                        asLogLines.Add(sLogLine);
                        CloseSerialPort(sp, cLog);
                    }

                    if (!OpenSerialPort(sp, sPort))
                    {
                        sLogLine = "========================================\nPort " + sPort + ": ERROR INITIALIZING COM PORT\n========================================";
                        asLogLines.Add(sLogLine);
                    }
                    else
                    {
                        bool boolAborted = false;

                        // Each pass clears the buffer, writes the frame and waits up to 100 ms; a
                        // failed pass pauses 200 ms and retries, so there are at most six writes
                        // and about 1.6 s in the worst case (6 × 100 ms + 5 × 200 ms).
                        while (true)
                        {
                            if (Closing) { break; }

                            lock (SerialPort_Locker)
                            {
                                // Cleared under the lock before writing so bytes from an earlier
                                // attempt or command cannot satisfy the check for this one.
                                baBuffer1 = new byte[0];
                            }
                            sp.Write(baToTransmit, 0, baToTransmit.Length);

                            //Timeout
                            timeoutTick = DateTime.Now.AddMilliseconds(100);

                            Boolean boolLoopDone = IsByteBufferResponseComplete(ref cLog);

                            while ((DateTime.Now < timeoutTick) && (!boolLoopDone))
                            {

                                // Application.DoEvents runs pending window messages while this
                                // thread waits, so the form stays responsive and a UI action that
                                // sets Closing can be noticed within this loop.
                                Application.DoEvents();
                                Thread.Sleep(1);
                                Application.DoEvents();
                                boolLoopDone = IsByteBufferResponseComplete(ref cLog);
                                if (Closing) { boolAborted = true; break; }
                            }

                            if (boolAborted) { break; }

                            // Checked once more because the wait loop can end on its deadline just
                            // after the last bytes arrived.
                            boolLoopDone = IsByteBufferResponseComplete(ref cLog);
                            //Valid Response                         
                            if (boolLoopDone)
                            {
                                boolReturn = true;

                                lock (SerialPort_Locker)
                                {
                                    // The copy is made under the lock so later appends by the
                                    // DataReceived handler cannot change the returned array.
                                    baResponse = new byte[baBuffer1.Length];
                                    baBuffer1.CopyTo(baResponse, 0);
                                }
                                break;
                            }
                            else
                            {
                                // iTry holds the number of retries made so far; once it reaches 5,
                                // the sixth failed write ends the loop.
                                if (iTry >= 5) { break; }

                                iTry++;
                                timeoutTick = DateTime.Now.AddMilliseconds(200);

                                // Pauses before resending, still pumping messages and watching
                                // Closing.
                                while (DateTime.Now < timeoutTick)
                                {
                                    Application.DoEvents();
                                    Thread.Sleep(25);
                                    Application.DoEvents();
                                    if (Closing) { boolAborted = true; break; }
                                }

                                if (boolAborted) { break; }
                            }

                        }
                    }
                }
            }

            catch (Exception e)
            {
                // An exception from the port or the write ends all attempts; it is logged here,
                // and the port is still closed below.
                string sMessage = "Error Sending Command";
                asLogLines.Add(sMessage);
                asLogLines.Add(UTIL.PadLead("Command") + sPort + String.Format(", [GetVersionForProduct:{0}]", TargetProduct));

                cLog.OutError(sFunctionName, sMessage, e, false, eLogInfoType.ERROR, new clsLogLevel(eLogInfoOutput.FILE_ONLY, eLogInfoOutput.BOTH_FILE_AND_SCREEN, eLogInfoOutput.BOTH_FILE_AND_SCREEN));

            }

            try
            {
                // Runs after success, failure or exception alike, so the next command starts from
                // a closed port.
                if (sp.IsOpen) { CloseSerialPort(sp, cLog); }

            }
            catch (Exception e)
            {
                string sMessageTitle = "Error Closing Port " + sp.PortName.ToString();
                cLog.OutError(sFunctionName, sMessageTitle, e, false, eLogInfoType.ERROR, new clsLogLevel(eLogInfoOutput.FILE_ONLY, eLogInfoOutput.BOTH_FILE_AND_SCREEN, eLogInfoOutput.BOTH_FILE_AND_SCREEN));

            }

            try
            {
                stopWatch.Stop();
            }
            catch (Exception e)
            {
                string sMessage = "Error Finalizing and Reporting Stopwatch";
                cLog.OutError(sFunctionName, sMessage, e, false, eLogInfoType.ERROR, new clsLogLevel(eLogInfoOutput.FILE_ONLY, eLogInfoOutput.BOTH_FILE_AND_SCREEN, eLogInfoOutput.BOTH_FILE_AND_SCREEN));

            }

            // All queued log lines are written together here, after the port is closed.
            cLog.OutAndClear(ref asLogLines);
            return boolReturn;

        }

        /// <summary>
        /// A frame counts as complete when the buffer has at least 3 bytes and the first 0x03 comes
        /// after the first 0x02. For example, 02 41 03 passes, while 03 02 41 03 fails because its
        /// first 0x03 is at index 0, so that buffer keeps waiting until the timeout.
        /// </summary>
        private static bool IsByteBufferResponseComplete(ref Log cLogger)
        {
            try
            {
                if (baBuffer1.Length < 3) { return false; }

                int iIndexOfByteStart = Array.IndexOf(baBuffer1, (byte)0x02);
                if (iIndexOfByteStart < 0) { return false; }

                int iIndexOfByteEnd = Array.IndexOf(baBuffer1, (byte)0x03);
                if (iIndexOfByteEnd < 0) { return false; }

                if (iIndexOfByteEnd <= iIndexOfByteStart) { return false; }

                return true;
            }
            catch (Exception e)
            {
                string sMessage = "Error Reading Rx Buffer";
                cLogger.OutError(System.Reflection.MethodBase.GetCurrentMethod().Name, sMessage, e, false, eLogInfoType.ERROR, new clsLogLevel(eLogInfoOutput.FILE_ONLY, eLogInfoOutput.BOTH_FILE_AND_SCREEN, eLogInfoOutput.BOTH_FILE_AND_SCREEN));
            }

            return false;
        }


        /// <summary>
        /// Turns a raw reply into a value. It trims zero bytes after the end marker, drops the
        /// first and last byte of both the reply and the transmitted frame, then either takes one
        /// character for the "3E0" command or lets StripCommandFast remove a three-character
        /// prefix. stringReturn stays "" on any short or failed parse.
        /// </summary>
        private static void ParseByteArrayForResponseFast(byte[] ba, byte[] tx, ref string stringReturn, ref Log cLog)
        {

            string sFunctionName = System.Reflection.MethodBase.GetCurrentMethod().Name;

            string stringUnframedResponse = "";
            string stringUnframedTransmit = "";

            string stringMessageTitle;
            stringReturn = "";

            try
            {
                //short fix that ensures that no ending null strings are passed
                if (ba.Length > 2)
                {
                    // Trimming runs only when the reply holds a start byte, an end byte and a zero
                    // byte.
                    if ((Array.IndexOf(ba, (byte)0x02) > -1) && (Array.IndexOf(ba, (byte)0x03) > -1) && (Array.IndexOf(ba, (byte)0x00) > -1))
                    {
                        // Cuts the array at its last zero byte for as long as that zero lies
                        // beyond the first 0x03. For example, 02 41 42 03 00 00 becomes 02 41 42
                        // 03 00 and then 02 41 42 03, where no zero remains and the loop stops.
                        for (int i = Array.LastIndexOf(ba, (byte)0x00); i > Array.IndexOf(ba, (byte)0x03); ba = UTIL.ByteArraySubArray(ba, 0, i), i = Array.LastIndexOf(ba, (byte)0x00)) ;
                    }

                    // Assumes the reply's first byte is 0x02 and its last is 0x03, because the
                    // markers are removed by position, not found by searching.
                    stringUnframedResponse = UTIL.ByteArrayToString(UTIL.ByteArraySubArray(ba, 1, ba.Length - 2));
                    stringUnframedTransmit = UTIL.ByteArrayToString(UTIL.ByteArraySubArray(tx, 1, tx.Length - 2));


                    // Two or fewer characters are rejected, so the value taken by either branch
                    // below comes from an unframed reply of at least three characters.
                    if (stringUnframedResponse.Length <= 2)
                    {
                        stringMessageTitle = sFunctionName + " Reponse too short to parse: " + stringReturn.Length + " bytes";
                        cLog.Out(stringMessageTitle);
                    }

                    else
                    {
                        // For this command the value is the single third character; e.g. unframed
                        // "XY1" gives "1", and any characters after it are ignored.
                        if (stringUnframedTransmit.CompareTo("3E0") == 0)
                        {
                            //((0x3e)(3E) + '0' (30))
                            stringReturn = stringUnframedResponse.Substring(2, 1); //eliminate CHR(3E) and CHR(30)
                        }
                        else
                        {
                            string stringStripped;
                            // If stripping fails, stringReturn stays empty.
                            if (StripCommandFast(stringUnframedTransmit, stringUnframedResponse, ref cLog, out stringStripped))
                            {
                                stringReturn = stringStripped;
                            }
                        }

                    }

                }
            }
            catch (Exception e)
            {
                string sMessageTitle = "Error Parsing Response for [GET_VERSION]: " + UTIL.ByteArrayToHexForDisplay(ba);
                cLog.OutError(sFunctionName, sMessageTitle, e, false, eLogInfoType.ERROR, new clsLogLevel(eLogInfoOutput.FILE_ONLY, eLogInfoOutput.BOTH_FILE_AND_SCREEN, eLogInfoOutput.BOTH_FILE_AND_SCREEN));
            }
        }
        
        /// <summary>
        /// Removes a fixed prefix of iCommandPrefix (3) characters plus iStatusLength (0) status
        /// characters. For example, "ABC123" gives "123" and "ABC" gives "" with a true result,
        /// while fewer than three characters is logged and returns false.
        /// </summary>
        private static bool StripCommandFast(string stringUnframedTransmit, string stringUnframedResponse, ref Log cLog, out string stringResponse)
        {
            string sFunctionName = System.Reflection.MethodBase.GetCurrentMethod().Name;

            bool boolReturn = false;
            stringResponse = "";
            int stringLen = 0;
            int iCommandPrefix = 0;
            int iStatusLength = 0;

            List<string> asLogLines = new List<string>();

            try
            {

                int boolSideBandQ = 1;
                iCommandPrefix = 3;
                iStatusLength = 0;

                if (stringUnframedResponse.Length < iCommandPrefix + iStatusLength)
                {
                    asLogLines.Add("NOT ENOUGH CHARACTERS TO PARSE [VERSION]: " + stringUnframedResponse);
                }
                else
                {
                    //Only When Reading Data
                    stringLen = stringUnframedResponse.Length;

                    // With exactly three characters nothing remains, so stringResponse stays ""
                    // while the method still reports success.
                    if (stringLen - (iCommandPrefix + iStatusLength) > 0)
                    {
                        stringResponse = stringUnframedResponse.Substring(iCommandPrefix + iStatusLength, stringLen - (iCommandPrefix + iStatusLength));
                    }

                    boolReturn = true;
                }

                if (boolSideBandQ == 1)
                {
                    cLog.OutAndClear(ref asLogLines);
                }
                cLog.OutAndClear(ref asLogLines);

            }

            catch (Exception e)
            {
                string sMessage = "Error Parsing Unframed Reponse " + stringUnframedResponse + " for [GET_VERSION]";
                cLog.OutError(sFunctionName, sMessage, e, false, eLogInfoType.ERROR, new clsLogLevel(eLogInfoOutput.FILE_ONLY, eLogInfoOutput.BOTH_FILE_AND_SCREEN, eLogInfoOutput.BOTH_FILE_AND_SCREEN));
            }

            cLog.OutAndClear(ref asLogLines);

            return boolReturn;

        }



        /// <summary>
        /// Attached as the DataReceived handler, it reads every byte waiting on ThisSerialPort and
        /// appends it to baBuffer1 under the same lock SendCommandFast uses when it clears or
        /// copies the buffer; any exception is swallowed.
        /// </summary>
        public static void serialPort1_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {

            lock (SerialPort_Locker)
            {
                try
                {
                    int iBytesToRead = ThisSerialPort.BytesToRead;
                    byte[] baIn = new byte[iBytesToRead];
                    ThisSerialPort.Read(baIn, 0, iBytesToRead);

                    if (baBuffer1.Length > 0)
                    {

                        // baBuffer1 is always replaced by a new array built from its old contents
                        // plus the new bytes, never grown in place.
                        byte[] bab = new byte[baBuffer1.Length];
                        baBuffer1.CopyTo(bab, 0);

                        baBuffer1 = UTIL.ByteArrayConcatenate(bab, baIn);

                    }
                    else
                    {
                        baBuffer1 = new byte[iBytesToRead];
                        baIn.CopyTo(baBuffer1, 0);
                    }

                    // If more than ReadBufferSize bytes (8192 after OpenSerialPort) pile up before
                    // a new command clears them, the whole buffer is dropped rather than trimmed,
                    // including any partly received frame.
                    if (baBuffer1.Length > ThisSerialPort.ReadBufferSize)
                    {
                        baBuffer1 = new byte[0];
                    }


                }
                catch (Exception)
                {
                }
            }
        }

    }
}
