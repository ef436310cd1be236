/*
 * Holds the upgrade steps of the main form: device checks before a burn, running the external
 * programmer or a generated batch file, writing required defaults after the burn, and comparing
 * settings dumped before and after. The device methods share form state: msLastPort and
 * msLastVersion, which TestComPorts refreshes by reference and which trigger LoadAllCommands when
 * the version changes, plus dCommandNames, dVersionMaps and cFirmware. Each long step collects
 * messages in a local lsOut list, flushes it through cLogger between steps, and checks the four
 * mbCancel flags so that an operator cancel ends the step with a false result. ConfirmSettings
 * reads labelVersionNew, which SendTransmitterRequiredUpgradeCommands fills with the version read
 * from the device.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Output;
using static Output.Log;
using PriteNo;
using static PriteNo.Globals;
using Microsoft.VisualBasic;
using System.Diagnostics;
using System.Reflection;

namespace PriteNo
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// This function confirms Settings
        /// 
        /// Logic is to confirm that the original value is in the new file
        /// Assumes the new version has added new settings
        /// </summary>
        /// <param name="sOriginalFile"></param>
        /// <param name="sNewFile"></param>
        /// <param name="lsOut"></param>
        /// <param name="sOutputResultString"></param>
        /// <returns></returns>
        public bool ConfirmSettings(
                string sOriginalFile,
                string sNewFile,
                ref List<string> lsOut,
                out string sOutputResultString)
        {
            // The name is read by reflection, so it matches the method and can prefix each message
            // written below.
            string cs_sMETHOD_NAME = System.Reflection.MethodBase.GetCurrentMethod().Name;
            FunctionOut(cs_sMETHOD_NAME);

            // Stays false on every early return and on an exception; only the tally after the loop
            // can set it true.
            bool boolReturn = false;
            sOutputResultString = "";

            try
            {
                lsOut.Add("Importing Original Settings Into Dictionary: " + sOriginalFile);

                Dictionary<string, string[]> dResultOriginal;
                // Each dump is parsed into a dictionary keyed by setting name, and only element 0
                // of each value array is used below as the setting's value. A failed import ends
                // the comparison with false.
                if (!ImportDumpCSVFile(
                       sOriginalFile,
                       ref lsOut,
                       out dResultOriginal))
                {
                    lsOut.Add(
                        cs_sMETHOD_NAME + " Unable to Import Original Settings for Comparison: " +
                        sOriginalFile + ", cannot continue..");
                    return boolReturn;
                }

                // Cancel is checked after each import, so an operator cancel is honoured before
                // the second file is read and again before the per-setting loop starts.
                if (mbCancelRequested ||
                    mbCancelHandled ||
                    mbCancelExecute ||
                    mbCancelExecuted)
                {
                    lsOut.Add(cs_sMETHOD_NAME + " ERROR!  Operator chose to cancel..");
                    return boolReturn;
                }

                lsOut.Add("Importing New Settings Into Dictionary: " + sNewFile);

                Dictionary<string, string[]> dResultNew;
                if (!ImportDumpCSVFile(
                        sNewFile,
                        ref lsOut,
                        out dResultNew))
                {
                    lsOut.Add(
                        cs_sMETHOD_NAME + " Unable to Import New Settings for Comparison: " +
                        sNewFile + ", cannot continue..");
                    return boolReturn;
                }

                if (mbCancelRequested ||
                    mbCancelHandled ||
                    mbCancelExecute ||
                    mbCancelExecuted)
                {
                    lsOut.Add(cs_sMETHOD_NAME + " ERROR!  Operator chose to cancel..");
                    return boolReturn;
                }

                // Differences count as failures. OK counts only settings that were readable and
                // compared EQUAL, so ignored, read-only and excused entries add to neither tally.
                int iSettingDifferenceCount = 0;
                int iSettingOkCount = 0;


                // This assumes the product has a new field not in the old firmware
                // Do NOT add new fields that are not supported in the old fields, else routine will break
                // Do NOT add new VERSION changes in this area - use "special cases"

                string ICANTSETTHESE = "meas.ext.pwr version.upper version.lower version";
                // ICANTSETTHESE is searched as one string with Contains, so a key is skipped when
                // it appears anywhere inside it. That covers 'version.upper' and 'meas.ext.pwr',
                // and also any key that is a substring of the text, such as 'ext.pwr' or
                // 'version'.
                string sMessage;
                // Only keys from the original dump drive the loop. A key present only in the new
                // dump is never examined, so settings added by newer firmware do not affect the
                // result.
                foreach (KeyValuePair<string, string[]> kvpOrigValues in dResultOriginal)
                {
                    // Pause loop: on every pass it flushes output and checks cancel. It leaves as
                    // soon as mbPauseBurn is false; otherwise it notifies and waits one second
                    // before checking again, so a paused run holds here between settings.
                    while (true)
                    {
                        cLogger.OutAndClear(ref lsOut);
                        UTIL.Wait();

                        if (mbCancelRequested ||
                            mbCancelHandled ||
                            mbCancelExecute ||
                            mbCancelExecuted)
                        {
                            boolReturn = false;
                            lsOut.Add(cs_sMETHOD_NAME + " ERROR!  Operator chose to cancel..");
                            return boolReturn;
                        }

                        if (mbPauseBurn == false)
                            break;

                        NotifyPauseDuration();
                        UTIL.Wait(
                            iWaitInMilliseconds: 1000);
                    }

                    // An original entry whose first value is empty is skipped entirely and counted
                    // nowhere.
                    if (kvpOrigValues.Value[0].Length > 0)
                    {
                        if (dResultNew.ContainsKey(kvpOrigValues.Key))
                        {
                            // DO NOT Add any Multi-variable commands to this list as these are rejected
                            clsCommand cSetting = new clsCommand();
                            // The command lookup uses the lower-cased key, while dResultNew is
                            // indexed with the key as written in the dump. A key with no command
                            // definition counts as a difference unless it is 'lcd'.
                            if (clsCommands.GetCommandByName(
                                kvpOrigValues.Key.ToLower(),
                                dCommandNames,
                                ref cSetting,
                                ref lsOut) == false)
                            {
                                // LCD commands are deprecated!   Do not throw error..
                                if (kvpOrigValues.Key.ToLower().CompareTo("lcd") == 0)
                                {
                                    // An 'lcd' entry is only logged with its original value and
                                    // adds to neither tally.
                                    sMessage = UTIL.PadLead("Confirm " + kvpOrigValues.Key) +
                                        "Ignoring new firmware unsupported setting ... " +
                                        kvpOrigValues.Key + ":" +
                                        kvpOrigValues.Value[0];

                                    lsOut.Add(sMessage);
                                }
                                else
                                {
                                    lsOut.Add(cs_sMETHOD_NAME + " ERROR!  Cannot load data for Original Setting: " + kvpOrigValues.Key);
                                    iSettingDifferenceCount++;
                                }
                            }
                            else if (ICANTSETTHESE.ToLower().Contains(kvpOrigValues.Key.ToLower()) == false)
                            {
                                // Only settings whose command is marked readable are compared; the
                                // others are logged as read-only and left out of both tallies.
                                if (cSetting.IsReadable == true)
                                {
                                    // The command is passed so that tunit and decimal-flagged
                                    // settings get their looser comparisons. Any result other than
                                    // EQUAL, UNKNOWN included, counts as a difference.
                                    if (CompareValues(
                                            cSetting,
                                            kvpOrigValues.Value[0],
                                            dResultNew[kvpOrigValues.Key][0],
                                            ref lsOut,
                                            cLogger
                                        ) != SettingComparisonResult.EQUAL)
                                    {
                                        iSettingDifferenceCount++;


                                        // The error line shows both raw values side by side, for
                                        // example Before='30', After='31', so the log shows what
                                        // changed without opening either dump.
                                        sMessage = UTIL.PadLead("Confirm " + cSetting.Name) +
                                            "ERROR: Before='" + kvpOrigValues.Value[0] +
                                            "', After='" + dResultNew[kvpOrigValues.Key][0] + "'";

                                        lsOut.Add(sMessage);
                                    }
                                    else
                                    {
                                        iSettingOkCount++;
                                        sMessage = UTIL.PadLead("Confirm " + cSetting.Name) + "Valid: " +
                                            kvpOrigValues.Value[0] + " = " + dResultNew[kvpOrigValues.Key][0];

                                        lsOut.Add(sMessage);
                                    }
                                }
                                else
                                {
                                    sMessage = UTIL.PadLead("Confirm " + cSetting.Name) + "Read-Only... " +
                                        kvpOrigValues.Key + ":" + kvpOrigValues.Value[0];

                                    lsOut.Add(sMessage);
                                }
                            }
                            else
                            {
                                // Settings listed in ICANTSETTHESE are logged with their original
                                // value and counted nowhere.
                                sMessage = UTIL.PadLead("Confirm " + kvpOrigValues.Key) + "Ignoring ... " +
                                    kvpOrigValues.Key + ":" + kvpOrigValues.Value[0];

                                lsOut.Add(sMessage);
                            }
                        }
                        else
                        {
                            // The key is missing from the new dump. A tunit setting is excused
                            // when labelVersionNew contains '3.6', '3.05' or '3.04' as a
                            // substring. Every other missing key counts as a difference and writes
                            // no message.
                            if (!dResultNew.ContainsKey(kvpOrigValues.Key) &&
                                kvpOrigValues.Key == "tunit" &&
                                labelVersionNew.Text.ToLowerInvariant().Contains("3.6"))
                            {
                                sMessage = UTIL.PadLead("Confirm " + kvpOrigValues.Key) + " 3.6A doesn't support TUNIT, Ignoring ... " +
                                    kvpOrigValues.Key + ":" + kvpOrigValues.Value[0];

                                lsOut.Add(sMessage);
                            }
                            else if (!dResultNew.ContainsKey(kvpOrigValues.Key) &&
                                kvpOrigValues.Key == "tunit" &&
                                labelVersionNew.Text.ToLowerInvariant().Contains("3.05"))
                            {
                                sMessage = UTIL.PadLead("Confirm " + kvpOrigValues.Key) + " " + labelVersionNew.Text + " doesn't support TUNIT, Ignoring ... " +
                                    kvpOrigValues.Key + ":" + kvpOrigValues.Value[0];

                                lsOut.Add(sMessage);
                            }
                            else if (!dResultNew.ContainsKey(kvpOrigValues.Key) &&
                                kvpOrigValues.Key == "tunit" &&
                                labelVersionNew.Text.ToLowerInvariant().Contains("3.04"))
                            {
                                sMessage = UTIL.PadLead("Confirm " + kvpOrigValues.Key) + " 3.6A doesn't support TUNIT, Ignoring ... " +
                                    kvpOrigValues.Key + ":" + kvpOrigValues.Value[0];

                                lsOut.Add(sMessage);
                            }
                            else
                                iSettingDifferenceCount++;
                        }
                    }
                }

                // Success needs zero differences and at least one confirmed setting, so two dumps
                // with nothing comparable fail. For FT_ONLY the OK test is always true because the
                // counter never goes below zero. With 0 differences and 0 OK, only FT_ONLY returns
                // true.
                if (iSettingDifferenceCount == 0 && iSettingOkCount > 0)
                    boolReturn = true;
                else if (
                    UTIL.SelectedStartupProduct == ProductSelected.FT_ONLY &&
                    iSettingDifferenceCount == 0 &&
                    iSettingOkCount >= 0)
                {
                    boolReturn = true;
                }

            }
            catch (Exception ex)
            {

                // Any exception is logged together with both file paths, and the method returns
                // false.
                string TEMP_sMYMESSAGE = "Error Comparing Setting Files: " + Environment.NewLine;
                TEMP_sMYMESSAGE += UTIL.PadLead("Original File") + sOriginalFile + Environment.NewLine;
                TEMP_sMYMESSAGE += UTIL.PadLead("Final File") + sNewFile + Environment.NewLine;

                cLogger.OutError(
                      cs_sMETHOD_NAME,
                      TEMP_sMYMESSAGE,
                      ex,
                      true,
                      eLogInfoType.ERROR,
                      new clsLogLevel(
                       eBytesOut: eLogInfoOutput.FILE_ONLY,
                       eMessagesOut: eLogInfoOutput.BOTH_FILE_AND_SCREEN,
                       eErrorsOut: eLogInfoOutput.BOTH_FILE_AND_SCREEN));
            }
            finally
            {
                // The finally flush writes whatever lsOut still holds on every exit path,
                // including the early import-failure and cancel returns.
                cLogger.OutAndClear(ref lsOut);
            }

            return boolReturn;
        }

        /// <summary>
        /// Returns UNKNOWN when cCmd is null. Otherwise tunit is compared as integers with a
        /// tolerance of one, decimal-flagged commands are compared by parsed decimal value, and
        /// everything else is compared as strings.
        /// </summary>
        public static SettingComparisonResult CompareValues(
            clsCommand cCmd,
            string sVal1,
            string sVal2,
            ref List<string> lsOut,
            Log cLog)
        {
            SettingComparisonResult eReturn = SettingComparisonResult.UNKNOWN;

            if (cCmd != null)
            {
                // For tunit, any null, empty or non-numeric side gives UNEQUAL_STRING, and two
                // integers that differ by at most one are EQUAL. For example, '0' and '1' give
                // EQUAL, while '0' and '2' give UNEQUAL_STRING.
                if (cCmd.Name.ToLowerInvariant().CompareTo("tunit") == 0)
                {
                    // 23-FEB-2022 Fix - hardcoded logic for bug in ver 14336 which returns 
                    // 0 or 1 depending when queried
                    if (sVal1 == null)
                    {
                        eReturn = SettingComparisonResult.UNEQUAL_STRING;
                    }
                    else if (sVal2 == null)
                    {
                        eReturn = SettingComparisonResult.UNEQUAL_STRING;
                    }
                    else if (sVal1.Length == 0)
                    {
                        eReturn = SettingComparisonResult.UNEQUAL_STRING;
                    }
                    else if (sVal2.Length == 0)
                    {
                        eReturn = SettingComparisonResult.UNEQUAL_STRING;
                    }
                    else 
                    if (!UTIL.IsNumeric(sVal1))
                    {
                        eReturn = SettingComparisonResult.UNEQUAL_STRING;
                    }
                    else if (!UTIL.IsNumeric(sVal2))
                    {
                        eReturn = SettingComparisonResult.UNEQUAL_STRING;
                    }
                    else 
                    {
                        // Both strings have passed IsNumeric by this point, so they are parsed
                        // with ReturnValidInt for the tolerance test.
                        int i1 = UTIL.ReturnValidInt(sVal1);
                        int i2 = UTIL.ReturnValidInt(sVal2);
                        
                        if (i1 == i2)
                        {
                            eReturn = SettingComparisonResult.EQUAL;
                        }
                        else if (Math.Abs(i2 - i1) <= 1)
                        {
                            eReturn = SettingComparisonResult.EQUAL;
                        }
                        else
                        {
                            eReturn = SettingComparisonResult.UNEQUAL_STRING;
                        }
                    }
                }
                else if (cCmd.IsComparisonDecimal == true)
                {
                    if (UTIL.ReturnValidDecimal(sVal1) == UTIL.ReturnValidDecimal(sVal2))
                    {
                        eReturn = SettingComparisonResult.EQUAL;
                    }
                    else
                    {
                        eReturn = SettingComparisonResult.UNEQUAL_DECIMAL;
                    }
                }
                else if (sVal1.CompareTo(sVal2) == 0)
                {
                    eReturn = SettingComparisonResult.EQUAL;
                }
                else
                {
                    eReturn = SettingComparisonResult.UNEQUAL_STRING;
                }
            }

            return eReturn;
        }

        /// <summary>
        /// Replaces cFirmware with a new object, which drops every value from a previous upgrade.
        /// It then fills in the product and batch-file names derived from meProduct and blanks the
        /// programmer and binary fields. BinaryFileName therefore has to be set again after this
        /// call before RunBurnProgram builds its command line.
        /// </summary>
        public void ResetAllFirmwareVariables()
        {
            const string cs_sMETHOD_NAME = "ResetAllFirmwareVariables";
            FunctionOut(cs_sMETHOD_NAME);

            // Create New Firmware Object with (new) defaults
            cFirmware = new clsFirmware();

            cFirmware.UpgradeType = meProduct;

            cFirmware.BatchConsoleOutputRedirectFile = UTIL.GenerateBatchFileConsoleOutputRedirectFileName();
            cLogger.Out("Initialize Batch Console Output Redirect File: " + cFirmware.BatchConsoleOutputRedirectFile);
            cFirmware.BatchConsoleOutputRedirectFile = UTIL.GenerateBatchFileConsoleOutputRedirectFileName();

            // The batch file name and full path depend on meProduct; the folder does not.
            cFirmware.BatchFileNameOnly = UTIL.GenerateBatchFileName(meProduct);
            cFirmware.BatchFileFolderOnly = UTIL.GenerateBatchFileFolder();
            cFirmware.BatchFileFullPath = UTIL.GenerateBatchFileFullPath(meProduct);

            // Only AG_SENSOR_ONLY sets a chip type here, and the other products keep the value the
            // new clsFirmware starts with. An unknown product is only logged, and the method
            // carries on.
            switch (meProduct)
            {
                case ProductSelected.AG_SENSOR_ONLY:
                    cFirmware.IPEChipType = "16LF1947";
                    break;
                case ProductSelected.AG_TRANSMITTER_ONLY:
                    break;
                case ProductSelected.FT_ONLY:
                    break;
                default:
                    cLogger.Out(cs_sMETHOD_NAME + " Unknown Product Selected: " + meProduct.ToString() + " , Cannot Continue..");
                    break;
            }

            // A new list, so console text captured for an earlier batch run is not carried into
            // this one.
            cFirmware.BatchConsoleOutputRedirectText = new List<string>();

            cFirmware.IPEFileNameOnly = "";
            cFirmware.IPEFileFolder = "";
            cFirmware.IPEFileFullPath = "";
            cFirmware.IPEToolType = "";

            cFirmware.BinaryFileName = "";
        }

        /// <summary>
        /// Drains the receive buffer barx and the transmit buffer batx. Each non-empty buffer is
        /// copied, replaced with an empty array and logged as hex, with received bytes logged
        /// first. An empty buffer produces no log line.
        /// </summary>
        public void ListBytes()
        {
            if (barx.Length > 0)
            {
                // The hex text is built from a copy, and barx is reset to a zero-length array
                // rather than null, so the Length check stays valid on the next call.
                byte[] bt1 = new byte[barx.Length];
                barx.CopyTo(bt1, 0);
                string sbt1 = UTIL.ByteArrayToHexForDisplay(bt1);
                barx = new byte[0];
                cLogger.Out("Rx: " + sbt1);
            }

            if (batx.Length > 0)
            {
                byte[] bt2 = new byte[batx.Length];
                batx.CopyTo(bt2, 0);
                string sbt2 = UTIL.ByteArrayToHexForDisplay(bt2);
                batx = new byte[0];
                cLogger.Out("Tx: " + sbt2);
            }
        }

        /// <summary>
        /// Runs the command-line programmer once, from a fixed install folder, to burn
        /// cFirmware.BinaryFileName with a fixed chip, tool and memory setting. RunExternalExe
        /// returns the console output and elapsed time, which this method does not pass on.
        /// </summary>
        public void RunBurnProgram()
        {
            const string cs_sMETHOD_NAME = "RunBurnProgram";
            FunctionOut(cs_sMETHOD_NAME);

            // Get Program Folder Location
            string sIPEFolder = @"C:\Program Files (x86)\Microchip\MPLABX\v5.20\mplab_platform\mplab_ipe\";

            // Get Program Location
            string sIPETool = @"ipecmd.exe";

            // Get CPU Type
            string sCPU_IC = "16LF1947";

            // Get Tool Type
            string sIPEbin = @"PK4";

            // Get CPU Memory Type
            // To see list....Run ipecmd.exe /? | more
            // FLASH
            // ROM
            // MTP
            string sMem = "";

            // IPE File Path to Burn
            string sIPEhex = '"' + cFirmware.BinaryFileName +'"';


            // The binary path is wrapped in double quotes so that a path with spaces stays one
            // argument. For example, BinaryFileName C:\fw\a b.hex becomes -F"C:\fw\a b.hex" at the
            // end of the line.
            string sCmdLine = "-P" + sCPU_IC;
            sCmdLine += " -TP" + sIPEbin;
            sCmdLine += " -M" + sMem;
            sCmdLine += " -F" + sIPEhex;

            string sConsoleOutput;
            TimeSpan tsElapsedTime;

            UTIL.RunExternalExe(
                sIPETool,
                sIPEFolder,
                sCmdLine,
                cLogger,
                out sConsoleOutput,
                out tsElapsedTime);

        }

        /// <summary>
        /// Returns a run of spaces as long as the current DateTime.Now.ToString() text. The width
        /// follows the current culture and the date itself; for example, a 19-character timestamp
        /// gives 19 spaces.
        /// </summary>
        public string GetDatePadder()
        {
            int iTime = DateTime.Now.ToString().Length;

            string sPad = new string(' ', iTime);

            return sPad;
        }

        // Have to build batch file to run burn from somewhere outside Windows10 system
        // folders.  They have a malware protection scheme that blocks editing files
        // in protected areas.
        public void RunBurnBatchFile()
        {
            // The batch file is run by its bare name, with its folder as the second argument and
            // an empty command line. Both names come from ResetAllFirmwareVariables, so that
            // method has to have filled cFirmware first.
            string sBatchFolder = cFirmware.BatchFileFolderOnly;
            string sBatchFilename = cFirmware.BatchFileNameOnly;
            string sCmdLine = "";

            // Delete Redirect File if needed
            if (UTIL.IsFileValid(
                cFirmware.BatchConsoleOutputRedirectFile,
                cLogger))
            {
                // A redirect file left by an earlier run is deleted first. If it cannot be deleted
                // the batch file is not run, so old console output is not left in place for this
                // run.
                if (!UTIL.DeleteFile(
                    cFirmware.BatchConsoleOutputRedirectFile,
                    cLogger))
                {
                    cLogger.Out(
                        "ERROR: Unable to delete last output redirect file '" +
                        cFirmware.BatchConsoleOutputRedirectFile + "', cannot continue.");

                    return;
                }
            }

            string sConsoleOutput;
            TimeSpan tsElapsedTime;
            // The method has no return value, so a failed run shows up only in the log.
            if (!UTIL.RunExternalExe(
                sBatchFilename,
                sBatchFolder,
                sCmdLine,
                cLogger,
                out sConsoleOutput,
                out tsElapsedTime))
            {
                cLogger.Out(
                    "ERROR: Unable to run firmware upgrade batch file, cannot continue.");
            }
        }

        /// <summary>
        /// Returns the file size in bytes as a decimal, or zero when IsFileValid rejects the path.
        /// A missing file and an empty file therefore both give 0.
        /// </summary>
        public Decimal GetFileLength(string sFile)
        {
            Decimal decReturn = Decimal.Zero;

            if (UTIL.IsFileValid(sFile, cLogger))
            {
                decReturn = UTIL.GetFileinfoForPath(sFile, cLogger).Length;
            }

            return decReturn;
        }

        /// <summary>
        /// This is the build 8000 update process for transmitter only (AG/AV),
        /// 
        ///  Process is
        ///  - resets microcontroller to force new configuration that requires major upgrade
        ///  - forces enabling of calibration to set updated settings to defaults
        ///  - forces rewrite of key sample rate and damping settings to defaults
        ///  
        ///  Settings were developed by software CHanges that require commands to be already active.  The developers now need
        ///  these settings to be manually applied by this process since the commands arent working once the product version
        ///  is adjusted.
        /// </summary>
        /// <returns></returns>
        public bool SendTransmitterRequiredUpgradeCommands(
            out bool DampingNotRequired)
        {
            // Returns true when every default was written or the damping step was skipped;
            // DampingNotRequired tells the caller which of the two happened. Device loss, cancel,
            // a missing command or an exception return false.
            string METHOD_NAME = System.Reflection.MethodBase.GetCurrentMethod().Name;

            List<string> lsOut = new List<string>();
            bool boolReturn = false;
            int iErrorCount = 0;
            // boolNormalReturn is set once the version check finishes. From then on the finally
            // block sends a soft reset on every exit, including cancel and missing-command
            // returns; exits before that point send none.
            bool boolNormalReturn = false;
            DampingNotRequired = false;

            try
            {
                string sVersionBefore = msLastVersion;
                // TestComPorts updates msLastPort and msLastVersion by reference. If the version
                // differs from the one held before the call, the command table is reloaded before
                // any command name is looked up.
                if (!TestComPorts(ref msLastPort, ref msLastVersion, ref lsOut))
                {
                    lsOut.Add(METHOD_NAME + ", Unable to detect device..");
                    return boolReturn;
                }

                if (msLastVersion.CompareTo(sVersionBefore) != 0)
                {
                    string TEMP = msLastVersion;
                    // Null characters are replaced only in this display copy; msLastVersion itself
                    // is passed to LoadAllCommands unchanged.
                    TEMP = TEMP.Replace('\0', ' ');

                    lsOut.Add("Version Changed: " + sVersionBefore +
                        " ==> " + TEMP +
                        " , Reloading new commands ...");

                    LoadAllCommands(UTIL.SelectedStartupProduct, msLastVersion);
                }

                if (mbCancelRequested ||
                    mbCancelHandled ||
                    mbCancelExecute ||
                    mbCancelExecuted)
                {
                    lsOut.Add(METHOD_NAME + " ERROR!  Operator chose to cancel..");
                    return boolReturn;
                }

                string sVer1 = "";

                string sVer2;

                // Get Version
                ReadSimple(clsCommands.VersionUpper.ToString(), ref sVer1, false, ref lsOut);
                cLogger.OutAndClear(ref lsOut);
                // The label shows the version read back without nulls, and ConfirmSettings later
                // checks this label for its tunit exceptions.
                labelVersionNew.Text = sVer1.Replace("\0", "");
                UTIL.Wait();

                // Both tests use boolAtLeast: the version must contain '14276' and be at least
                // 4.0, or contain '15003' and be at least 31.01. Failing both skips the reset and
                // the default writes and sets DampingNotRequired, and the method then still
                // returns true.
                if (TestFirmwareVersion(
                        sVer1,
                        "14276",
                        4.0M, out sVer2, ref lsOut, true) == false &&
                    TestFirmwareVersion(
                        sVer1,
                        "15003",
                        31.01M, out sVer2, ref lsOut, true) == false)
                {
                    lsOut.Add("Device firmware '" + sVer1 + "' does not support the Damping commands, skipping..");
                    DampingNotRequired = true;
                }

                cLogger.OutAndClear(ref lsOut);
                UTIL.Wait();


                // Flag to get Power/Rate values resetted at bottom
                boolNormalReturn = true;

                if (DampingNotRequired == false)
                {
                    if (mbCancelRequested ||
                        mbCancelHandled ||
                        mbCancelExecute ||
                        mbCancelExecuted)
                    {
                        lsOut.Add(METHOD_NAME + " ERROR!  Operator chose to cancel..");
                        return boolReturn;
                    }
                    // REQUIRED - Reset to change how firmware is handling settings
                    WriteSimple(clsCommands.ResetSoft.ToString(), true, ref lsOut);
                    cLogger.OutAndClear(ref lsOut);
                    UTIL.Wait();

                    if (mbCancelRequested ||
                        mbCancelHandled ||
                        mbCancelExecute ||
                        mbCancelExecuted)
                    {
                        lsOut.Add(METHOD_NAME + " ERROR!  Operator chose to cancel..");
                        return boolReturn;
                    }
                    WriteSimple(clsCommands.CalOn.ToString(), true, ref lsOut);
                    cLogger.OutAndClear(ref lsOut);
                    UTIL.Wait();

                    if (mbCancelRequested ||
                        mbCancelHandled ||
                        mbCancelExecute ||
                        mbCancelExecuted)
                    {
                        lsOut.Add(METHOD_NAME + " ERROR!  Operator chose to cancel..");
                        return boolReturn;
                    }

                    // REQUIRED - Make sure firmware defaults are set.
                    string[] sCmdArray = {
                        "sample.rate.boost",
                        "sample.rate.rate",
                        "dual.filter",
                        "damp",
                        "pdamp" };

                    // sParamArray is parallel to sCmdArray: the value at an index is written to
                    // the command at the same index, so both arrays must keep the same order and
                    // length. 'damp' gets '30', and 'pdamp' gets the two-character string '00'.
                    string[] sParamArray = {
                    "1",
                    "0",
                    "0",
                    "30",
                    "00" };
                    // iListSize is incremented before use, so iListSize - 1 is the index of the
                    // current command. On the fourth pass ('damp') it is 4, and sParamArray[3] =
                    // '30' is written.
                    int iListSize = 0;

                    foreach (string sCommand in sCmdArray)
                    {
                        // The same pause and cancel loop as in ConfirmSettings runs before each
                        // setting.
                        while (true)
                        {
                            cLogger.OutAndClear(ref lsOut);
                            UTIL.Wait();

                            if (mbCancelRequested ||
                                mbCancelHandled ||
                                mbCancelExecute ||
                                mbCancelExecuted)
                            {
                                boolReturn = false;
                                lsOut.Add(METHOD_NAME + " ERROR!  Operator chose to cancel..");
                                return boolReturn;
                            }

                            if (mbPauseBurn == false)
                                break;

                            NotifyPauseDuration();
                            UTIL.Wait(
                                iWaitInMilliseconds: 1000);
                        }

                        iListSize++;
                        clsCommand c1 = new clsCommand();
                        // Each Get Command For Below is Hardcoded Data - these never will change
                        if (clsCommands.IsKeyInDictionary(sCommand, dCommandNames))
                        {
                            // A command missing from dCommandNames, or one that cannot be loaded,
                            // ends the whole method with false at once, and the remaining settings
                            // are not written.
                            if (clsCommands.GetCommandByName(
                                    sCommand,
                                    dCommandNames,
                                    ref c1,
                                    ref lsOut
                                    ))
                            {
                                // REQUIRED - Attempt to rewrite setting twice before giving up
                                // Firmware 8055 seems to not write these first two times, and 3rd time it writes and throws error.
                                // The additional configuration changes seem to set default values required.
                                bool boolLockDownTries = true;
                                // Allows up to four tries: iWriteTryCount is checked against 3
                                // before it is incremented, so the tries run with counts 1 to 4.
                                // Each try writes the value twice.
                                int iWriteTryCount = 0;
                                while (boolLockDownTries && iWriteTryCount <= 3)
                                {
                                    cLogger.OutAndClear(ref lsOut);
                                    UTIL.Wait();

                                    if (mbCancelRequested ||
                                        mbCancelHandled ||
                                        mbCancelExecute ||
                                        mbCancelExecuted)
                                    {
                                        boolReturn = false;
                                        lsOut.Add(METHOD_NAME + " ERROR!  Operator chose to cancel..");
                                        return boolReturn;
                                    }

                                    iWriteTryCount++;

                                    // Both writes send the same command and value. A setting
                                    // counts as written only when both return Success within the
                                    // same try; a try where only the second write fails repeats
                                    // both.
                                    Form1.WriteSettingResult wsResult1 =
                                        WriteSetting_OuterFunction(
                                            c1.Name,
                                            sParamArray[iListSize - 1],
                                            ref lsOut,
                                            "",
                                            true);

                                    Form1.WriteSettingResult wsResult2 =
                                        WriteSetting_OuterFunction(
                                            c1.Name,
                                            sParamArray[iListSize - 1],
                                            ref lsOut,
                                            "",
                                            true);

                                    if (wsResult1 == WriteSettingResult.Success &&
                                        wsResult2 == WriteSettingResult.Success)
                                    {
                                        boolLockDownTries = false;
                                    }

                                    // A failed try logs a block with the try number, the write
                                    // command and both results before the next try starts.
                                    if (boolLockDownTries == true)
                                    {
                                        string sOut = "=========================================";
                                        sOut += c1.Name + ": " + Environment.NewLine;
                                        sOut += UTIL.PadLead("Setting, Try#") + c1.Name + ", " + iWriteTryCount.ToString() + Environment.NewLine;
                                        sOut += UTIL.PadLead("Write Command") + c1.WriteCommand + Environment.NewLine;
                                        sOut += UTIL.PadLead("Write 1 Result") + wsResult1.ToString() + Environment.NewLine;
                                        sOut += UTIL.PadLead("Write 2 Result") + wsResult2.ToString() + Environment.NewLine;
                                        lsOut.Add(sOut);
                                    }
                                }

                                // One error is recorded per setting that none of the four tries
                                // could write.
                                if (boolLockDownTries)
                                {
                                    iErrorCount++;
                                }

                                cLogger.OutAndClear(ref lsOut);
                            }
                            else
                            {
                                lsOut.Add(METHOD_NAME + " Unable to load required Command: " + sCommand + "; Cannot continue");
                                return boolReturn;
                            }
                        }
                        else
                        {
                            lsOut.Add(METHOD_NAME + " Unable to fine required Command: " + sCommand + "; Cannot continue");
                            return boolReturn;
                        }
                    }
                }

                // When damping was skipped, iErrorCount stays 0 here, so the result is true.
                if (iErrorCount == 0)
                {
                    boolReturn = true;
                }
            }
            catch (Exception ex)
            {
                string TEMP = "Error Updating Transmitter for v4 Firmware: ";

                cLogger.OutError(
                    METHOD_NAME,
                    TEMP,
                    ex,
                    true,
                    eLogInfoType.ERROR,
                    new clsLogLevel(
                      eBytesOut: eLogInfoOutput.FILE_ONLY,
                      eMessagesOut: eLogInfoOutput.BOTH_FILE_AND_SCREEN,
                      eErrorsOut: eLogInfoOutput.BOTH_FILE_AND_SCREEN));
            }
            finally
            {
                // The finally block runs after every return from the try, so the flush, the
                // conditional reset and the failure count happen even after a cancel.
                cLogger.OutAndClear(ref lsOut);
                UTIL.Wait();
                // Fix for firmware 8010 - seems to drop values sometimes..wants to be restarted to set things straight.
                // Added 25-SEP-2019 - Should also fix any changes report required by V4 
                if (boolNormalReturn)
                {
                    WriteSimple(clsCommands.ResetSoft.ToString(), true, ref lsOut);
                }

                if (iErrorCount > 0)
                {
                    // The failure count is reported after the reset, so it is logged even when a
                    // later setting ended the method early.
                    lsOut.Add("There were " + iErrorCount.ToString() + " settings that could not be written...");
                }

                cLogger.OutAndClear(ref lsOut);
                UTIL.Wait();
            }

            return boolReturn;
        }

        /// <summary>
        /// Checks that the connected transmitter's version and its sensor's version are a supported
        /// pair, and returns true when iErrorCount stays 0. An unsupported pair is fatal unless
        /// Expert Mode is on and the operator clicks OK; stringFirmwareVersionError then still
        /// holds the incompatibility text.
        /// </summary>
        public bool ConfirmTransmitterUpgradeMinimumFirmwareVersion(
            out string stringFirmwareVersionError)
        {
            string METHOD_NAME = System.Reflection.MethodBase.GetCurrentMethod().Name;

            List<string> lsOut = new List<string>();
            stringFirmwareVersionError = "";
            int iErrorCount = 0;

            try
            {
                string sVersionBefore = msLastVersion;
                // If no device answers, one error is counted and the method returns false at once.
                // As in the other device checks, the port and version fields are refreshed by
                // reference.
                if (!TestComPorts(ref msLastPort, ref msLastVersion, ref lsOut))
                {
                    lsOut.Add(METHOD_NAME + ", Unable to detect device..");
                    iErrorCount++;
                    return iErrorCount == 0;
                }

                if (msLastVersion.CompareTo(sVersionBefore) != 0)
                {
                    string TEMP = msLastVersion;
                    TEMP = TEMP.Replace('\0', ' ');

                    lsOut.Add("Version Changed: " + sVersionBefore +
                        " ==> " + TEMP +
                        " , Reloading new commands ...");

                    LoadAllCommands(UTIL.SelectedStartupProduct, msLastVersion);
                }

                // A cancel counts as an error, so the method returns false.
                if (mbCancelRequested ||
                    mbCancelHandled ||
                    mbCancelExecute ||
                    mbCancelExecuted)
                {
                    lsOut.Add(METHOD_NAME + " ERROR!  Operator chose to cancel..");
                    iErrorCount++;
                    return iErrorCount == 0;
                }
                // Get Versions
                string sVer1 = msLastVersion;
                // The transmitter version comes from msLastVersion as TestComPorts just left it;
                // only the sensor version is read from the device, through VersionLower.
                string sSupport;
                string sVer2 = "";
                string sDescription = "";
                stringFirmwareVersionError = "";

                // Get Version

                ReadSimple(clsCommands.VersionLower, ref sVer2, false, ref lsOut);
                cLogger.OutAndClear(ref lsOut);
                // Nulls are stripped from both versions before they are shown and passed to the
                // compatibility check.
                sVer1 = sVer1.Replace("\0", "");
                sVer2 = sVer2.Replace("\0", "");
                labelVersionCurrent.Text = sVer1;
                labelSensorVersion.Text = sVer2.Replace("\0", "");
                UTIL.Wait();
                // IsSensorVersionValidForTransmitter decides whether the pair is supported, and
                // the success branch does nothing further.
                if (UTIL.IsSensorVersionValidForTransmitter(
                    t_sTransmitterVersion: sVer1,
                    t_sSensorVersion: sVer2,
                    out sSupport,
                    out sDescription,
                    ref cLogger))
                {

                }
                else
                {
                    stringFirmwareVersionError = "Transmitter/Sensor Firmware Are Unsupported\n\n" +
                        "Transmitter: '" + sVer1 + "'\n" +
                        "Sensor: '" + sVer2 + "'.";

                    // 1.6xJ set so that Expert mode allows user to proceed the upgrade...
                    bool boolTreatErrorAsFatal = true;
                    // In Expert Mode a modal OK/Cancel box asks whether to go on. OK clears the
                    // fatal flag so iErrorCount stays 0, while Cancel or closing the box leaves it
                    // set. sVersionBefore is reused as the dialog title, built from
                    // MessageBoxTitleStartBlock with ' - ' removed.
                    if (boolExpertMode)
                    {
                        string stringMessage = stringFirmwareVersionError + "\n\nExpert Mode Enabled: Ignore Transmitter/Sensor Incompatibility?\n\n" +
                            "Select OK to Ignore and Continue Upgrade, select CANCEL to Cancel Upgrade.";
                        sVersionBefore = Globals.MessageBoxTitleStartBlock.Replace(" - ", "");
                        lsOut.Add(sVersionBefore);
                        lsOut.Add(stringMessage);

                        if (DialogResult.OK == MessageBox.Show(stringMessage, sVersionBefore, MessageBoxButtons.OKCancel, MessageBoxIcon.Hand))
                        {
                            lsOut.Add("Operator chose 'OK' to IGNORE incompatibility error in Expert Mode.");
                            boolTreatErrorAsFatal = false;
                        }
                        else
                        {
                            lsOut.Add("Operator chose 'CANCEL' to treat incompatibility as error in Expert Mode; cannot continue.");
                        }
                    }

                    if (boolTreatErrorAsFatal)
                    {
                        iErrorCount++;
                    }
                }

                cLogger.OutAndClear(ref lsOut);
                UTIL.Wait();

                // Below is only to make sure values get set right.
                WriteSimple(clsCommands.ResetSoft.ToString(), true, ref lsOut);
                cLogger.OutAndClear(ref lsOut);
                UTIL.Wait();


                // The soft reset above is sent whether or not the versions matched, and only after
                // it is the error written through OutError with the collected message.
                if (iErrorCount > 0)
                {
                    cLogger.OutError(
                        METHOD_NAME,
                        stringFirmwareVersionError,
                        null,
                        true,
                        eLogInfoType.ERROR,
                        new clsLogLevel(
                          eBytesOut: eLogInfoOutput.FILE_ONLY,
                          eMessagesOut: eLogInfoOutput.BOTH_FILE_AND_SCREEN,
                          eErrorsOut: eLogInfoOutput.BOTH_FILE_AND_SCREEN));
                }
            }
            catch (Exception ex)
            {
                // Any exception counts as one error, so the method returns false.
                string TEMP = "Error Confirming AG/EX/iMAG Transmitter/Sensor Firmware Versions: ";
                iErrorCount++;

                cLogger.OutError(
                    METHOD_NAME,
                    TEMP,
                    ex,
                    true,
                    eLogInfoType.ERROR,
                    new clsLogLevel(
                      eBytesOut: eLogInfoOutput.FILE_ONLY,
                      eMessagesOut: eLogInfoOutput.BOTH_FILE_AND_SCREEN,
                      eErrorsOut: eLogInfoOutput.BOTH_FILE_AND_SCREEN));
            }
            finally
            {
                cLogger.OutAndClear(ref lsOut);
                UTIL.Wait();
            }

            return iErrorCount == 0;
        }

        /// <summary>
        /// Reads the sensor's serial and model numbers while calibration mode is on, and returns
        /// true only if neither is reported by DoesModelOrSerialContainInvalidChars. Both values
        /// are read and checked even when the serial is bad, so stringSensorStatusError can hold
        /// one line for each bad value.
        /// </summary>
        public bool ConfirmSensorStatus(
                out string stringSensorStatusError)
        {
            string METHOD_NAME = System.Reflection.MethodBase.GetCurrentMethod().Name;

            List<string> lsOut = new List<string>();
            stringSensorStatusError = "";
            string sLocalMessage = "";
            int iErrorCount = 0;

            try
            {
                string sVersionBefore = msLastVersion;
                if (!TestComPorts(ref msLastPort, ref msLastVersion, ref lsOut))
                {
                    lsOut.Add(METHOD_NAME + ", Unable to detect device..");
                    iErrorCount++;
                    return iErrorCount == 0;
                }

                if (msLastVersion.CompareTo(sVersionBefore) != 0)
                {
                    string TEMP = msLastVersion;
                    TEMP = TEMP.Replace('\0', ' ');

                    lsOut.Add("Version Changed: " + sVersionBefore +
                        " ==> " + TEMP +
                        " , Reloading new commands ...");

                    LoadAllCommands(UTIL.SelectedStartupProduct, msLastVersion);
                }

                // A cancel counts as an error, so the method returns false before calibration mode
                // is switched on.
                if (mbCancelRequested ||
                    mbCancelHandled ||
                    mbCancelExecute ||
                    mbCancelExecuted)
                {
                    lsOut.Add(METHOD_NAME + " ERROR!  Operator chose to cancel..");
                    iErrorCount++;
                    return iErrorCount == 0;
                }

                // 30-MAR-22 TFS2113 - Instead of Checking for PPC Changes, we will instead confirm sensor's serial/model numbers are 
                //                     valid - replaced functions and error messages throughout

                // Turn on Calibrate mode to read meter data
                WriteSimple(clsCommands.CalOn.ToString(), true, ref lsOut);
                cLogger.OutAndClear(ref lsOut);
                UTIL.Wait();

                // The serial is read after calibration mode is on. The label shows it with nulls
                // removed, but the raw value, nulls included, is what gets validated.
                string sSerialNumber = "";
                ReadSimple(
                        clsCommands.SerialLower.ToString(),
                        ref sSerialNumber,
                        false,
                        ref lsOut);

                cLogger.OutAndClear(ref lsOut);
                labelSerialNumber.Text = sSerialNumber.Replace("\0", "");
                UTIL.Wait();

                // If Corrupt? stop process, cannot continue upgrade
                if (UTIL.DoesModelOrSerialContainInvalidChars(sSerialNumber, cLogger) == true)
                {
                    // The error text shows the value without nulls plus a hex dump of the raw
                    // string from StringToByteArray, so unprintable bytes in a bad serial still
                    // appear in the log.
                    sLocalMessage =
                        "The Meter cannot be upgraded: " +
                        "Sensor Serial# '" + sSerialNumber.Replace("\0", string.Empty) +
                        "' [Hex=" + UTIL.ByteArrayToHexForDisplay(UTIL.StringToByteArray(sSerialNumber)) + "] " +
                        "is not valid, Contact Dorvirio Tech Support.";

                    // Each bad value adds one line, and nulls are stripped again from the whole
                    // message.
                    stringSensorStatusError += sLocalMessage.Replace("\0", string.Empty) + Environment.NewLine;

                    lsOut.Add(sLocalMessage);
                    iErrorCount++;
                }

                // The model number is checked the same way as the serial but is not shown on the
                // form.
                string sModelNumber = "";
                ReadSimple(
                        clsCommands.ModelLower.ToString(),
                        ref sModelNumber,
                        false,
                        ref lsOut);

                cLogger.OutAndClear(ref lsOut);
                UTIL.Wait();

                // If Corrupt? stop process, cannot continue upgrade
                if (UTIL.DoesModelOrSerialContainInvalidChars(sModelNumber, cLogger) == true)
                {
                    sLocalMessage =
                        "The Meter cannot be upgraded: " +
                        "Sensor Model# '" + sModelNumber.Replace("\0", string.Empty) +
                        "' [Hex=" + UTIL.ByteArrayToHexForDisplay(UTIL.StringToByteArray(sModelNumber)) + "] " +
                        "is not valid, Contact Dorvirio Tech Support.";

                    stringSensorStatusError += sLocalMessage.Replace("\0", string.Empty) + Environment.NewLine;

                    lsOut.Add(sLocalMessage);
                    iErrorCount++;
                }

                // The soft reset is sent after both reads whatever their outcome, and before any
                // error is logged.
                WriteSimple(clsCommands.ResetSoft.ToString(), true, ref lsOut);
                cLogger.OutAndClear(ref lsOut);
                UTIL.Wait();

                if (iErrorCount > 0)
                {
                    cLogger.OutError(
                        METHOD_NAME,
                        stringSensorStatusError,
                        null,
                        true,
                        eLogInfoType.ERROR,
                        new clsLogLevel(
                          eBytesOut: eLogInfoOutput.FILE_ONLY,
                          eMessagesOut: eLogInfoOutput.BOTH_FILE_AND_SCREEN,
                          eErrorsOut: eLogInfoOutput.BOTH_FILE_AND_SCREEN));
                }
            }
            catch (Exception ex)
            {
                // Any exception counts as one error, so the method returns false.
                string TEMP = "Error Confirming Transmitter/Sensor Firmware Versions: ";
                iErrorCount++;

                cLogger.OutError(
                    METHOD_NAME,
                    TEMP,
                    ex,
                    true,
                    eLogInfoType.ERROR,
                    new clsLogLevel(
                      eBytesOut: eLogInfoOutput.FILE_ONLY,
                      eMessagesOut: eLogInfoOutput.BOTH_FILE_AND_SCREEN,
                      eErrorsOut: eLogInfoOutput.BOTH_FILE_AND_SCREEN));
            }
            finally
            {
                cLogger.OutAndClear(ref lsOut);
                UTIL.Wait();
            }

            return iErrorCount == 0;
        }


        /// <summary>
        /// Checks one firmware version string against a required decimal version under exactly one
        /// of four tests: at least, at most, only (equal) or any non-zero. The text after the first
        /// underscore is reduced to digits by GetNumericVersion, mapped through dVersionMaps when
        /// listed there, parsed as a decimal and compared. Any failure returns false with the
        /// reason in stringRequired.
        /// </summary>
        public bool TestFirmwareVersion(
            string sVersionToTest,
            string stringProductRequired,
            decimal decimalVersionRequired,
            out string stringRequired,
            ref List<string> lsOut,
            bool boolAtLeast = false,
            bool boolAtMost = false,
            bool boolOnly = false,
            bool boolAny = false
            )
        {
            const string METHOD_NAME = "TestFirmwareVersion";
            bool boolReturn = false;
            stringRequired = "";
            string sSubVersion = "";

            // Version maps are loaded on first use. This call sits outside the try, so an
            // exception here reaches the caller.
            if (mbVersionsLoaded == false)
            {
                LoadAllVersions(UTIL.SelectedStartupProduct);

                cLogger.OutAndClear(ref lsOut);
            }

            try
            {
                // A null sVersionToTest throws here and is caught below, which returns false with
                // stringRequired still empty.
                if (sVersionToTest.Length == 0)
                {
                    stringRequired = METHOD_NAME + ":  Version '" + sVersionToTest + "' is BLANK, upgrade process cannot continue.";
                    return boolReturn;
                }

                // Only ONE test type specified....
                int iTestCount = 0;

                // Each flag that is set is counted and logged. None, or more than one, is rejected
                // as a program error; for example, boolAtLeast and boolOnly together give a count
                // of 2.
                if (boolAtLeast) { iTestCount++; lsOut.Add("At Least = TRUE"); }
                if (boolOnly) { iTestCount++; lsOut.Add("Only = TRUE"); }
                if (boolAtMost) { iTestCount++; lsOut.Add("At Most = TRUE"); }
                if (boolAny)
                {
                    iTestCount++;
                    lsOut.Add("Any = TRUE");
                }

                if (iTestCount != 1)
                {
                    if (iTestCount == 0) lsOut.Add("No Firmware Test Conditions specified, cannot continue");
                    stringRequired = METHOD_NAME + " Program Error, One and only 1 Test Condition is required, contact vendor";
                    return boolReturn;
                }

                // must specifiy the requirement...
                if (decimalVersionRequired <= 0.0M)
                {
                    // A required version of zero or less is rejected as a caller error before the
                    // version string is examined further.
                    stringRequired = decimalVersionRequired.ToString() + " is not a valid Firmware Version to test, contact vendor";
                    return boolReturn;
                }

                // An empty stringProductRequired skips this check. Otherwise it must appear
                // somewhere in the version string; the position does not matter.
                if (stringProductRequired.Length > 0 && sVersionToTest.Contains(stringProductRequired) == false)
                {
                    stringRequired = sVersionToTest + " is not valid for Product '" + stringProductRequired + "'";
                    return boolReturn;
                }

                sSubVersion = sVersionToTest;

                // Only the text after the first underscore is used as the version part, and with
                // no underscore the whole string is used. For example, 'ABC_4.10' gives '4.10'.
                int iVersionPos = sVersionToTest.IndexOf("_");

                if (iVersionPos > -1)
                {
                    sSubVersion = sVersionToTest.Substring(iVersionPos + 1);
                }

                // strip off any leading/lagging letters and just get the version as an int
                string sNumericVersion = UTIL.GetNumericVersion(sSubVersion);

                // If GetNumericVersion leaves nothing, the test fails here before any parse.
                if (sNumericVersion.Length == 0)
                {
                    stringRequired = sVersionToTest + " does not contain valid numerics: " + sNumericVersion + ", cannot continue";
                    return boolReturn;
                }

                string sMappedTo = "";

                // dVersionMaps can replace the numeric version with another value before parsing,
                // so a listed version is compared as its mapped value.
                if (dVersionMaps.ContainsKey(sNumericVersion))
                {
                    sMappedTo = dVersionMaps[sNumericVersion];

                    lsOut.Add("Using " + sMappedTo + " for version comparisons instead of " + sNumericVersion +
                        " due to Versions_XX.txt file substitution...");
                }
                else
                {
                    sMappedTo = sNumericVersion;
                }

                // convert it to a decimal
                decimal decimalVersion = UTIL.ReturnValidDecimal(sMappedTo);

                // A parsed value of zero or less fails here, before any of the four tests.
                if (decimalVersion <= 0.0M)
                {
                    stringRequired = "Version " + decimalVersion.ToString() + " is not a valid decimal Firmware Version, contact vendor";
                    return boolReturn;
                }

                // Test for condition
                if (boolAtMost && decimalVersion > decimalVersionRequired)
                {
                    stringRequired = "Version " + decimalVersion.ToString() + " is Greater than Required Version: " + decimalVersionRequired.ToString();
                    return boolReturn;
                }

                // Decimal comparison ignores trailing zeros. With a required 4.0, version 4.10
                // fails the at-most test and passes the at-least test, and 4.10 equals 4.1 for the
                // only test.
                if (boolAtLeast && decimalVersion < decimalVersionRequired)
                {
                    stringRequired = "Version " + decimalVersion.ToString() + " is Less than Required Version: " + decimalVersionRequired.ToString();
                    return boolReturn;
                }

                if (boolOnly && decimalVersion != decimalVersionRequired)
                {
                    stringRequired = "Test Version " + decimalVersion.ToString() + " is not Required Version: " + decimalVersionRequired.ToString();
                    return boolReturn;
                }

                // For the any test, the value is formatted and parsed again, and it is rejected
                // only if that gives 0.
                if (boolAny && UTIL.ReturnValidDecimal(decimalVersion.ToString()) == 0.0M)
                {
                    stringRequired = "Test Version " + decimalVersion.ToString() + " is not a Valid Number (must be != 0.0)";
                    return boolReturn;
                }

                // Reached only when the chosen test passed; stringRequired stays empty.
                boolReturn = true;
            }
            catch (Exception ex)
            {
                string TEMP = "Error Testing Firmware Version: " + sVersionToTest;
                TEMP += "Product: " + stringProductRequired + Environment.NewLine;
                TEMP += "Version: " + decimalVersionRequired.ToString() + Environment.NewLine;
                if (boolAtLeast) { TEMP += " At Least = TRUE" + Environment.NewLine; }
                if (boolOnly) { TEMP += " Only = TRUE" + Environment.NewLine; }
                if (boolAtMost) { TEMP += " At Most = TRUE" + Environment.NewLine; }
                if (boolAny) { TEMP += " Any = TRUE" + Environment.NewLine; }

                cLogger.OutError(
                    METHOD_NAME,
                    TEMP,
                    ex,
                    true,
                    eLogInfoType.ERROR,
                    new clsLogLevel(
                      eBytesOut: eLogInfoOutput.FILE_ONLY,
                      eMessagesOut: eLogInfoOutput.BOTH_FILE_AND_SCREEN,
                      eErrorsOut: eLogInfoOutput.BOTH_FILE_AND_SCREEN));
            }
            finally
            {
                // Messages collected here are flushed with OutAndClearFileOnly, unlike the
                // OutAndClear used by the other methods.
                cLogger.OutAndClearFileOnly(ref lsOut);
            }

            return boolReturn;
        }
    }
}
