/*
 * Records program output in three ways. LOGFILE appends text straight to files: the application
 * log, which is moved to a backup path once per process when it grows too large, or any given
 * file. Log routes each message by its category (bytes, message or error) and a clsLogLevel into
 * in-memory lists for the log, a report and the console. Only OutImmediate writes straight to the
 * ListBox. When a file write fails, LOGFILE reports it back through Log, and the levels it picks
 * there decide whether the error reaches the log list.
 */
using System;
using System.Collections.Generic;
using PriteNo;
using System.IO;

namespace Output
{
    /// <summary>
    /// Holds, for each of the three message categories, whether output goes to the file, the screen
    /// or both; Log.Out reads the field that matches the message's category.
    /// </summary>
    public class clsLogLevel
    {
        public eLogInfoOutput eBytes { get; set; } 
        public eLogInfoOutput eMessages { get; set; }
        public eLogInfoOutput eErrors { get; set; }

        /// <summary>
        /// The defaults keep raw byte dumps in the file only and send messages and errors to both.
        /// Object initializers elsewhere start from these defaults and then overwrite the fields
        /// they set.
        /// </summary>
        public clsLogLevel(eLogInfoOutput eBytesOut = eLogInfoOutput.FILE_ONLY, 
                           eLogInfoOutput eMessagesOut = eLogInfoOutput.BOTH_FILE_AND_SCREEN,
                           eLogInfoOutput eErrorsOut = eLogInfoOutput.BOTH_FILE_AND_SCREEN)
        {
            eBytes = eBytesOut;
            eMessages = eMessagesOut;
            eErrors = eErrorsOut;
        }

        /// <summary>
        /// Gives an independent instance, so a caller can change a level without changing a shared
        /// one such as Log.mcLoggingLevel.
        /// </summary>
        public clsLogLevel ReturnCopy()
        {
            return new clsLogLevel(eBytes, eMessages, eErrors );
        }
    }

    public static class LOGFILE
    {
        /// <summary>
        /// Static and set before the size check runs, so the size check and rollover happen at most
        /// once per process, even if that first attempt throws.
        /// </summary>
        private static bool mbHaveChecked;

        public static bool WriteToLogFile(string s, Log cLog)
        {
            string sFXN = System.Reflection.MethodBase.GetCurrentMethod().Name;
            bool bRetVal = false;
            string sFile = INI.GetApplicationLogFilePath();
            try
            {
                // Only the first call to either WriteToLogFile overload in the process reaches
                // this block, because both overloads share the flag.
                if (!mbHaveChecked)
                {
                    mbHaveChecked = true;
                    if (UTIL.IsFileValid(sFile,cLog))
                    {
                        // 10485760 bytes is 10 × 1024 × 1024. A log over that size is moved aside
                        // so appending starts a fresh file. If File.Move throws, for example
                        // because the backup file already exists, the catch handles it and this
                        // line is not written.
                        if (UTIL.GetFileinfoForPath(sFile, cLog).Length > 10485760L)
                        {
                            string sNewPathForBigLog = INI.GetApplicationBackupLogFilePath();
                            File.Move(sFile, sNewPathForBigLog);
                        }
                    }
                }
                // FileMode.Append creates the file when it is missing, which covers the case right
                // after a rollover; the file is opened and closed on every call.
                using (FileStream fs = new FileStream(sFile, FileMode.Append, FileAccess.Write))
                {
                    using (StreamWriter wr = new StreamWriter(fs))
                    {
                        wr.WriteLine(s);
                    }
                }
                bRetVal = true;
            }
            catch (Exception e)
            {
                if (cLog != null)
                {
                    // Errors are set to SCREEN_ONLY, so the failure goes to the console list but
                    // is not added to LogListFull, the list of lines bound for the log. The true
                    // argument also shows a message box.
                    clsLogLevel level = new clsLogLevel {  eBytes = eLogInfoOutput.FILE_ONLY, eMessages = eLogInfoOutput.BOTH_FILE_AND_SCREEN, eErrors = eLogInfoOutput.SCREEN_ONLY };
                    cLog.OutError(sFXN, s, e, true, eLogInfoType.ERROR, level);
                }
                else
                {
                    cLog?.OutputRecursionAndFileSystemSafeMessages(s);
                    cLog?.OutputRecursionAndFileSystemSafeMessages(sFXN + System.Environment.NewLine + UTIL.GetErrorString(e));
                }
            }
            return bRetVal;
        }

        /// <summary>
        /// Does the same as the single-string overload, but writes all lines through one open
        /// stream. On failure it reports a fixed placeholder instead of the lines.
        /// </summary>
        public static bool WriteToLogFile(string[] sa, Log cLog)
        {
            string sFXN = System.Reflection.MethodBase.GetCurrentMethod().Name;
            bool bRetVal = false;
            string sFile = INI.GetApplicationLogFilePath();
            try
            {
                if (!mbHaveChecked)
                {
                    mbHaveChecked = true;
                    if (UTIL.IsFileValid(sFile, cLog))
                    {
                        if (UTIL.GetFileinfoForPath(sFile, cLog).Length > 10485760L)
                        {
                            string sNewPathForBigLog = INI.GetApplicationBackupLogFilePath();
                            File.Move(sFile, sNewPathForBigLog);
                        }
                    }
                }
                using (FileStream fs = new FileStream(sFile, FileMode.Append, FileAccess.Write))
                {
                    using (StreamWriter wr = new StreamWriter(fs))
                    {
                        // Lines are written in array order; an empty array still opens, and so
                        // creates, the file and returns true.
                        foreach (string s in sa)
                        {
                            wr.WriteLine(s);
                        }   
                    }
                }
                bRetVal = true;
            }
            catch (Exception e)
            {
                if (cLog != null)
                {
                    clsLogLevel level = new clsLogLevel { eBytes = eLogInfoOutput.FILE_ONLY, eMessages = eLogInfoOutput.BOTH_FILE_AND_SCREEN, eErrors = eLogInfoOutput.SCREEN_ONLY };
                    cLog.OutError(sFXN, " ... Logging array of strings ... ", e, true, eLogInfoType.ERROR, level);
                }
                else
                {
                    cLog?.OutputRecursionAndFileSystemSafeMessages(" ... Logging array of strings ... ");
                    cLog?.OutputRecursionAndFileSystemSafeMessages(sFXN + "\n" + UTIL.GetErrorString(e));
                }
            }
            return bRetVal;

        }
        /// <summary>
        /// Appends to an arbitrary file, with no size check or rollover; the writer is opened with
        /// append set to true, which creates the file if it does not exist.
        /// </summary>
        public static void AppendStringArrayToFile(string[] sa, string sFile, Log cLog)
        {
            string sFXN = System.Reflection.MethodBase.GetCurrentMethod().Name;
            try
            {
                // An empty path is reported as a plain message and the method returns without
                // touching the file system.
                if (sFile.Length == 0)
                {
                    cLog.Out(sFXN + " Error: Unable to write to <Empty> ..", eLogInfoType.MESSAGE);
                    return;
                }
                using StreamWriter w = new StreamWriter(sFile, true);
                foreach (string s in sa)
                {
                    w.WriteLine(s);
                }
                w.Flush();
                w.Close();
            }
            catch (Exception e)
            {
                string sMessage = "Error Appending StringArray of " + sa.Length + " strings to File: " + sFile;
                if (cLog != null)
                {
                    // Unlike WriteToLogFile, errors here go to both file and screen, and no
                    // message box is shown.
                    clsLogLevel level = new clsLogLevel { eBytes = eLogInfoOutput.FILE_ONLY, eMessages = eLogInfoOutput.BOTH_FILE_AND_SCREEN, eErrors = eLogInfoOutput.BOTH_FILE_AND_SCREEN };
                    cLog.OutError(sFXN, sMessage, e, false, eLogInfoType.ERROR, level);
                }
                else
                {
                    cLog?.OutputRecursionAndFileSystemSafeMessages(sMessage);
                    cLog?.OutputRecursionAndFileSystemSafeMessages(sFXN + "\n" + UTIL.GetErrorString(e));
                }
            }
        }

        /// <summary>
        /// Does the same as AppendStringArrayToFile for a single line.
        /// </summary>
        public static void AppendStringToFile(string sOut, string sFile, Log cLog)
        {
            string sFXN = System.Reflection.MethodBase.GetCurrentMethod().Name;
            try
            {
                if (sFile.Length == 0)
                {
                    cLog.Out(sFXN + " Error: Unable to write to <Empty> ..", eLogInfoType.MESSAGE);
                    return;
                }
                using StreamWriter w = new StreamWriter(sFile, true);
                w.WriteLine(sOut);
                w.Flush();
                w.Close();
            }
            catch (Exception e)
            {
                // Despite the wording, the count is of characters in sOut, not encoded bytes.
                string sMessage = "Error Appending String of " + sOut.Length.ToString() + " bytes to File: " + sFile;
                if (cLog != null)
                {
                    clsLogLevel level = new clsLogLevel { eBytes = eLogInfoOutput.FILE_ONLY, eMessages = eLogInfoOutput.BOTH_FILE_AND_SCREEN, eErrors = eLogInfoOutput.BOTH_FILE_AND_SCREEN };
                    cLog.OutError(sFXN, sMessage, e, false, eLogInfoType.ERROR, level);
                }
                else
                {
                    cLog?.OutputRecursionAndFileSystemSafeMessages(sMessage);
                    cLog?.OutputRecursionAndFileSystemSafeMessages(sFXN + "\n" + UTIL.GetErrorString(e));
                }
            }
        }
    }

    /// <summary>
    /// Builds up output in three lists: ConsoleListFull for display, LogListFull for the log and
    /// ReportListFull for a report. The only direct ListBox writes are from AddToConsole while
    /// mbImmediate is set.
    /// </summary>
    public class Log
    {
        private readonly System.Windows.Forms.ListBox lbConsole;
        /// <summary>
        /// Set only for the span of an OutImmediate call; while true, Out(string) sends console
        /// lines straight to the ListBox instead of ConsoleListFull.
        /// </summary>
        private bool mbImmediate;

        public clsLogLevel mcLoggingLevel { get; set; }
        public List<string> ConsoleListFull {get; set;}
        public List<string> LogListFull { get; set; }
        public List<string> ReportListFull { get; set; }
        /// <summary>
        /// When true, each line that Out(string) writes to the log is also copied, with the same
        /// time tag, into ReportListFull.
        /// </summary>
        public bool ReportFileActive { get; set; }

        public Log(ref System.Windows.Forms.ListBox lb)
        {
            lbConsole = lb;
            mcLoggingLevel = new clsLogLevel(eLogInfoOutput.FILE_ONLY,
                                             eLogInfoOutput.BOTH_FILE_AND_SCREEN,
                                             eLogInfoOutput.BOTH_FILE_AND_SCREEN);
            ConsoleListFull = new List<string>();
            LogListFull = new List<string>();
            ReportListFull = new List<string>();
        }
        public void OutputRecursionAndFileSystemSafeMessages(string s)
        {
            if (s.Contains("\x00"))  //Needed for AutoFTP output which otherwise goes into endless loop because message TO and FROM logfile result in new messages
                s = s.Replace('\x0000', '-');
        }
        public void OutputRecursionAndFileSystemSafeMessages(List<string> ls)
        {
            foreach (string s in ls)
                OutputRecursionAndFileSystemSafeMessages(s);
        }

        /// <summary>
        /// Sends one message through Out with immediate console display, then calls UTIL.Wait
        /// before clearing the flag.
        /// </summary>
        public void OutImmediate(string sOut, eLogInfoType eLogType = eLogInfoType.MESSAGE, clsLogLevel cLogLevel = null)
        {
            mbImmediate = true;
            Out(sOut, eLogType, cLogLevel);
            UTIL.Wait(1);
            mbImmediate = false;
        }
        /// <summary>
        /// Uses cLogLevel when given, otherwise the instance default mcLoggingLevel; a null sOut
        /// throws at the first Contains call.
        /// </summary>
        public void Out(string sOut, eLogInfoType eLogType = eLogInfoType.MESSAGE, clsLogLevel cLogLevel = null)

        {
            if (sOut.Contains("\0"))  //Needed for AutoFTP output which otherwise goes into endless loop because message TO and FROM logfile result in new messages
                sOut = sOut.Replace('\x0000', '-');
            clsLogLevel clevel;
            if (cLogLevel == null)
                clevel = mcLoggingLevel;
            else
                clevel = cLogLevel;

            bool bShowOnConsole = false;
            bool bWriteToLog = false;

            // Each category maps to one clsLogLevel field: FILE_ONLY sets only bWriteToLog,
            // SCREEN_ONLY only bShowOnConsole, and BOTH_FILE_AND_SCREEN sets both. With the
            // default level, BYTES finds eBytes = FILE_ONLY, so the line is logged but not shown.
            // Any category without a case leaves both flags false, and nothing is recorded.
            switch (eLogType)
            {
                case eLogInfoType.BYTES:
                    bWriteToLog = (clevel.eBytes == eLogInfoOutput.BOTH_FILE_AND_SCREEN || clevel.eBytes == eLogInfoOutput.FILE_ONLY);
                    bShowOnConsole = (clevel.eBytes == eLogInfoOutput.BOTH_FILE_AND_SCREEN || clevel.eBytes == eLogInfoOutput.SCREEN_ONLY);
                    break;
                case eLogInfoType.ERROR:
                    bWriteToLog = (clevel.eErrors == eLogInfoOutput.BOTH_FILE_AND_SCREEN || clevel.eErrors == eLogInfoOutput.FILE_ONLY);
                    bShowOnConsole = (clevel.eErrors == eLogInfoOutput.BOTH_FILE_AND_SCREEN || clevel.eErrors == eLogInfoOutput.SCREEN_ONLY);
                    break;
                case eLogInfoType.MESSAGE:
                    bWriteToLog = (clevel.eMessages == eLogInfoOutput.BOTH_FILE_AND_SCREEN || clevel.eMessages == eLogInfoOutput.FILE_ONLY);
                    bShowOnConsole = (clevel.eMessages == eLogInfoOutput.BOTH_FILE_AND_SCREEN || clevel.eMessages == eLogInfoOutput.SCREEN_ONLY);
                    break;
            }

            // The time tag uses DateTime.Now in the current culture's format and is added only to
            // log and report lines; console lines carry no time.
            string sTimeTag = DateTime.Now.ToString() + " ";
            string sRevised = sOut.Replace('\0', '-');
            OutputRecursionAndFileSystemSafeMessages(sRevised);
            if (bWriteToLog)
            {
                AddToFullLogList(sTimeTag + sRevised);
                if (ReportFileActive)
                    AddToFullReportList(sTimeTag + sRevised);
            }

            // Console display does not depend on bWriteToLog, so a SCREEN_ONLY message appears
            // without being logged.
            if (bShowOnConsole)
            {
                if(mbImmediate)
                    AddToConsole(sRevised);
                else
                    AddToFullConsoleList(sRevised);
            }
        }

        /// <summary>
        /// The lines are copied into the buffers by AddRange before ls is cleared, so clearing the
        /// caller's list leaves the buffered lines intact.
        /// </summary>
        public void OutAndClear(ref List<string> ls)
        {
            Out(ls);
            ls.Clear();
        }
        public void OutAndClearFileOnly(ref List<string> ls)
        {
            // The MESSAGE category with eMessages = FILE_ONLY means these lines reach LogListFull
            // only, never the console.
            Out(ls, eLogInfoType.MESSAGE, new clsLogLevel(eLogInfoOutput.FILE_ONLY,eLogInfoOutput.FILE_ONLY,eLogInfoOutput.BOTH_FILE_AND_SCREEN));
            ls.Clear();
        }
        public void OutFileOnly(string sOut)
        {
            Out(sOut, eLogInfoType.MESSAGE, new clsLogLevel(eLogInfoOutput.FILE_ONLY, eLogInfoOutput.FILE_ONLY, eLogInfoOutput.BOTH_FILE_AND_SCREEN));
        }
        /// <summary>
        /// An empty list returns before anything is recorded. Otherwise the log gets one time-tag
        /// line ending in ":" followed by the lines as given, with no time tag of their own.
        /// Console lines always go to ConsoleListFull, whatever mbImmediate is, and ReportListFull
        /// is not updated here.
        /// </summary>
        public void Out(List<string> ls, eLogInfoType eLogType = eLogInfoType.MESSAGE, clsLogLevel cLogLevel = null)
        {
            clsLogLevel clevel;
            if (cLogLevel == null)
                clevel = mcLoggingLevel;
            else
                clevel = cLogLevel;

            if (ls.Count == 0)
                return;

            bool bShowOnConsole = false;
            bool bWriteToLog = false;

            switch (eLogType)
            {
                case eLogInfoType.BYTES:
                    bWriteToLog = (clevel.eBytes == eLogInfoOutput.BOTH_FILE_AND_SCREEN || clevel.eBytes == eLogInfoOutput.FILE_ONLY);
                    bShowOnConsole = (clevel.eBytes == eLogInfoOutput.BOTH_FILE_AND_SCREEN || clevel.eBytes == eLogInfoOutput.SCREEN_ONLY);
                    break;
                case eLogInfoType.ERROR:
                    bWriteToLog = (clevel.eErrors == eLogInfoOutput.BOTH_FILE_AND_SCREEN || clevel.eErrors == eLogInfoOutput.FILE_ONLY);
                    bShowOnConsole = (clevel.eErrors == eLogInfoOutput.BOTH_FILE_AND_SCREEN || clevel.eErrors == eLogInfoOutput.SCREEN_ONLY);
                    break;
                case eLogInfoType.MESSAGE:
                    bWriteToLog = (clevel.eMessages == eLogInfoOutput.BOTH_FILE_AND_SCREEN || clevel.eMessages == eLogInfoOutput.FILE_ONLY);
                    bShowOnConsole = (clevel.eMessages == eLogInfoOutput.BOTH_FILE_AND_SCREEN || clevel.eMessages == eLogInfoOutput.SCREEN_ONLY);
                    break;
            }

            string sTimeTag = DateTime.Now.ToString() + ":";
            OutputRecursionAndFileSystemSafeMessages(ls);
            if (bWriteToLog)
            {
                AddToFullLogList(sTimeTag);
                AddToFullLogList(ls);
            }

            if (bShowOnConsole)
            {
                AddToFullConsoleList(ls);
            }
        }

        /// <summary>
        /// The title and message are output as two separate lines with the same category and level,
        /// so both land in the same lists. The message box joins them with a blank line between.
        /// </summary>
        public void OutError(string sFunction, string sOut, Exception e, bool boolShowMessageBox, eLogInfoType eLogType = eLogInfoType.ERROR, clsLogLevel cLogLevel = null)
        {
            string sErrorMessage, sErrorTitle;
            GetErrorMessages(sFunction, sOut, e, out sErrorMessage, out sErrorTitle);
            Out(sErrorTitle, eLogType, cLogLevel);
            Out(sErrorMessage, eLogType, cLogLevel);
            if (boolShowMessageBox)
                System.Windows.Forms.MessageBox.Show(sErrorTitle + "\n\n" + sErrorMessage, Globals.MessageBoxTitleStartBlock.Replace(" - ",""),
                                                       System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
        }
        /// <summary>
        /// For example, sFunction "Save" gives the title "Save Error" and a message of "Error:",
        /// sOut and the error text from UTIL.GetErrorString(e), each on its own line.
        /// </summary>
        public void GetErrorMessages(string sFunction, string sOut, Exception e, out string sErrorMessage, out string sErrorTitle)
        {
            sErrorTitle = sFunction + " Error";
            sErrorMessage = "Error: " + System.Environment.NewLine + sOut + System.Environment.NewLine + UTIL.GetErrorString(e);
        }

        /// <summary>
        /// Called only from Out(string) while mbImmediate is set; it writes directly to the ListBox
        /// rather than buffering.
        /// </summary>
        private void AddToConsole(string sOut)
        {
            if (sOut.Contains("\x00"))  //Needed for AutoFTP output which otherwise goes into endless loop because message TO and FROM logfile result in new messages
                sOut = sOut.Replace('\x0000', '-');

            try
            {
                lbConsole.Items.Add(sOut);
                // Selecting the last item keeps the newest line in view.
                lbConsole.SelectedIndex = lbConsole.Items.Count - 1;
            }
            catch(Exception e)  //System.AccessViolationException --  attempted to read or write protected memory. This is often an indication that other memory is corrupt
            {
                OutputRecursionAndFileSystemSafeMessages(sOut);
                OutputRecursionAndFileSystemSafeMessages(UTIL.GetErrorString(e));
            }            
        }

        /// <summary>
        /// Null characters are replaced with '-' before buffering, as in AddToFullLogList and
        /// AddToFullReportList.
        /// </summary>
        private void AddToFullConsoleList(string sOut)
        {
            ConsoleListFull.Add(sOut.Replace('\x0000', '-')); 
        }
        private void AddToFullLogList(string sOut)
        {
            if (sOut.Contains("\x00"))  //Needed for AutoFTP output which otherwise goes into endless loop because message TO and FROM logfile result in new messages
                sOut = sOut.Replace('\x0000', '-');
            LogListFull.Add( sOut.Replace('\x0000', '-'));
        }
        private void AddToFullReportList(string sOut)
        {
            ReportListFull.Add(sOut.Replace('\x0000', '-'));
        }
        /// <summary>
        /// These list overloads add the strings unchanged, without the null-character replacement
        /// that the single-string versions apply.
        /// </summary>
        private void AddToFullConsoleList(List<string> ls)
        {
            ConsoleListFull.AddRange(ls);
        }
        private void AddToFullLogList(List<string> ls)
        {
            LogListFull.AddRange(ls);
        }

    }
}
