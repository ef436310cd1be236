/*
 * Holds two serial-device features of the main form: toggling the device's LCD setting, and
 * running a firmware regression driven by a flag file in RegressionFlagFolder. The LCD path goes
 * from a guarded button handler to ToggleLCDSetting, which finds the device, checks that its
 * firmware supports the command, flips the "lcd" value and soft-resets AG transmitters. The
 * regression helpers read the flag file's version lines, build a queue of matching hex files, hand
 * them out one per call and append each outcome to a CSV. GetNextRegressionTestHexFile must build
 * the queue before results are written, because it sets DateTimeRegressionTestStartedAt, which
 * names the results file.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.IO.Ports;
using System.Management;
using System.Reflection;
using System.Net.Http;

using Microsoft.VisualBasic;
using clsOut = Output;

namespace PriteNo
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Runs only when meState is IDLE and no other operation holds mbBusy. msBusy records this
        /// handler's name so a rejected caller can log what is running. The flag is cleared after
        /// ToggleLCDSetting returns, and the completion message is logged whatever that method
        /// returns.
        /// </summary>
        private void buttonToggleLCDSetting_Click(object sender, EventArgs e)
        {
            string sCallerName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
            FunctionOut(sCallerName);
            if (meState != ProgramState.IDLE)
            {
                cLogger.Out("----- STATE: " + (meState.ToString() + " ").PadRight(60, '-'), clsOut.eLogInfoType.MESSAGE);
                return;
            }
            if (mbBusy)
            {
                cLogger.Out("Ignoring, " + msBusy + " is in process.", clsOut.eLogInfoType.MESSAGE);
                return;
            }
            mbBusy = true;
            msBusy = sCallerName;
            ToggleLCDSetting();
            cLogger.Out("\n\n**** ToggleLCD Complete ****\n\n", clsOut.eLogInfoType.MESSAGE);
            mbBusy = false;
            msBusy = "";
        }

        /// <summary>
        /// Every exit from the try, including failures and exceptions, jumps to Cleanup, so the log
        /// is flushed and any needed reset runs on every path. Returns true only when the try
        /// reaches its end. For example, a read of "1" writes "0", and any other read, including
        /// "0" or empty, writes "1".
        /// </summary>
        private bool ToggleLCDSetting()
        {
            string sCallerName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
            bool bRetVal = false;
            List<string> sLogList = new List<string>();
            bool bNeedReboot = false;
            string sVersion = "";
            string sLCD_Current = "";
            string sLCD_New = "";
            string sLCD_Result = "";
            // Keeps the version from before TestComPorts, which overwrites msLastVersion by ref,
            // so a changed device can be detected.
            string sVersion_Original = msLastVersion;

            try
            {
                if (!TestComPorts(ref msLastPort, ref msLastVersion, ref sLogList))
                {
                    sLogList.Add(sCallerName + ", Unable to detect device..");
                    goto Cleanup;
                }
                if (msLastVersion.CompareTo(sVersion_Original) != 0)
                {
                    string sVersionShown = msLastVersion;
                    // NUL characters are replaced only in the logged copy; LoadAllCommands still
                    // receives msLastVersion unchanged.
                    sVersionShown = sVersionShown.Replace((char)0x00, ' ');

                    sLogList.Add("Version Changed: " + sVersion_Original + " ==> " + sVersionShown + " , Reloading new commands ...");
                    LoadAllCommands(UTIL.SelectedStartupProduct, msLastVersion);
                }
                // Any of the four cancel flags stops the method before commands go to the device,
                // while bNeedReboot is still false, so no reset is sent.
                if (mbCancelRequested || mbCancelHandled || mbCancelExecute || mbCancelExecuted)
                {
                    sLogList.Add(sCallerName + " ERROR!  Operator chose to cancel..");
                    goto Cleanup;
                }

                // The version command depends on the product; for any other product sVersion stays
                // empty and the support check below decides.
                sVersion = "";
                if (UTIL.SelectedStartupProduct == ProductSelected.AG_TRANSMITTER_ONLY)
                {
                    ReadSimple(clsCommands.VersionUpper.ToString(), ref sVersion, false, ref sLogList);
                }
                else if (UTIL.SelectedStartupProduct == ProductSelected.FT_ONLY)
                {
                    ReadSimple(clsCommands.VersionFT, ref sVersion, false, ref sLogList);
                }
                cLogger.OutAndClear(ref sLogList);

                // NULs are removed so the support check and the "40.22" test see only printable
                // text.
                sVersion = sVersion.Replace("\0", "");
                UTIL.Wait(1.0);
                if (!UTIL.DoesFirmwareVersionSupportLCDCommand(sVersion, out string sSupportVersion, ref cLogger))
                {
                    sLogList.Add("Device firmware '" + sVersion + "' does not support the LCD commands, cancelled.");
                    goto Cleanup;
                }
                // Any version containing "40.22" is rejected even when it passed the support
                // check.
                if (sVersion.Contains("40.22"))
                {
                    sLogList.Add("Device firmware '" + sVersion + "' does not support the LCD commands, cancelled.");
                    goto Cleanup;
                }
                cLogger.OutAndClear(ref sLogList);
                UTIL.Wait(1.0);

                // From here on the device may be reset or written, so every later exit sends the
                // soft reset in Cleanup.
                bNeedReboot = true;

                ReadSimple("lcd", ref sLCD_Current, false, ref sLogList);
                sLCD_New = "1";
                if (sLCD_Current.CompareTo("1") == 0)
                    sLCD_New = "0";

                if (UTIL.SelectedStartupProduct == ProductSelected.AG_TRANSMITTER_ONLY)
                {
                    // AG transmitters get a soft reset before the write and another one in Cleanup
                    // afterwards.
                    WriteSimple(clsCommands.ResetSoft.ToString(), true, ref sLogList);
                    cLogger.OutAndClear(ref sLogList);
                    UTIL.Wait(1.0);
                }
                if (UTIL.SelectedStartupProduct == ProductSelected.AG_TRANSMITTER_ONLY)
                {
                    WriteSetting_OuterFunction("lcd", sLCD_New, ref sLogList, "", false);
                }
                else if (UTIL.SelectedStartupProduct == ProductSelected.FT_ONLY)
                {
                    WriteSetting_OuterFunction("lcd", sLCD_New, ref sLogList, "", false);
                }
                cLogger.OutAndClear(ref sLogList);
                UTIL.Wait(1.0);

                // The read-back value is only logged through sLogList; the result does not depend
                // on it matching sLCD_New.
                ReadSimple("lcd", ref sLCD_Result, false, ref sLogList);
                bRetVal = true;
                goto Cleanup;
            }
            catch (Exception ex)
            {
                // Logs the exception and goes to Cleanup, so a reset already made necessary still
                // happens and false is returned.
                string sMessage = "Error Toggling LCD Setting..";
                cLogger.OutError(sCallerName, sMessage, ex, true, clsOut.eLogInfoType.ERROR, new clsOut.clsLogLevel(clsOut.eLogInfoOutput.FILE_ONLY, clsOut.eLogInfoOutput.BOTH_FILE_AND_SCREEN, clsOut.eLogInfoOutput.BOTH_FILE_AND_SCREEN));
                goto Cleanup;
            }
        Cleanup:
            cLogger.OutAndClear(ref sLogList);
            UTIL.Wait(1.0);

            if (bNeedReboot)
            {
                if (UTIL.SelectedStartupProduct == ProductSelected.AG_TRANSMITTER_ONLY)
                {
                    WriteSimple(clsCommands.ResetSoft.ToString(), true, ref sLogList);
                    cLogger.OutAndClear(ref sLogList);
                    UTIL.Wait(1.0);
                }
            }
            return bRetVal;
        }
        /// <summary>
        /// Returns true when at least one file matching the product's flag-file name exists in
        /// RegressionFlagFolder. Other products search for "_unknown_". A lookup exception is
        /// logged and gives false.
        /// </summary>
        private bool TestToDoRegression()
        {
            string sCallerName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
            bool bRetVal = false;
            string DefDir = RegressionFlagFolder;
            string DefFile = UTIL.SelectedStartupProduct == ProductSelected.AG_TRANSMITTER_ONLY ? RegressionAGFlagFile :
                             UTIL.SelectedStartupProduct == ProductSelected.FT_ONLY ? RegressionFTFlagFile : "_unknown_";

            try
            {

                string[] sFiles = UTIL.GetStringArrayOfMatchingFiles(DefFile, DefDir, cLogger);
                if (sFiles.Length > 0)
                {
                    bRetVal = true;
                }



            }
            catch (Exception ex)
            {
                string sMessage = "Error looking for Regression test flag file: " + DefDir + DefFile;
                cLogger.OutError(sCallerName, sMessage, ex, false, clsOut.eLogInfoType.ERROR, new clsOut.clsLogLevel(clsOut.eLogInfoOutput.FILE_ONLY, clsOut.eLogInfoOutput.BOTH_FILE_AND_SCREEN, clsOut.eLogInfoOutput.BOTH_FILE_AND_SCREEN));
            }
            return bRetVal;
        }
        /// <summary>
        /// Appends one line per call. The file name carries a product tag and
        /// DateTimeRegressionTestStartedAt in yyyyMMdd_HHmmss form, so every result from a run with
        /// the same start time goes to the same CSV.
        /// </summary>
        private void UpdateRegressionResultsFile(bool Result)
        {
            string sCallerName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
            string DefDir = RegressionFlagFolder;
            string sAppendAg = UTIL.SelectedStartupProduct == ProductSelected.AG_TRANSMITTER_ONLY ? "_ag_" :
                               UTIL.SelectedStartupProduct == ProductSelected.FT_ONLY ? "_ft_" : "_unknown_";
            string DefFile = $"regression_test_results{sAppendAg}{DateTimeRegressionTestStartedAt.ToString("yyyyMMdd_HHmmss")}.csv";

            try
            {
                if (labelVersionNew.Text.Length == 0)
                {
                    string sTemp = cFirmware.BinaryFileName;
                }

                // The Current, New and Duration values are read from the form's labels at call
                // time; Result is written as True or False.
                UTIL.AppendStringToFile(DefDir + DefFile, $"Current:{ labelVersionCurrent.Text}, New:{ labelVersionNew.Text}, Result:{ Result.ToString()}, Duration:{ labelDuration.Text}", cLogger);
            }
            catch (Exception ex)
            {
                string sMessage = $"Error appending results to Regression test results file: {DefDir}{DefFile}:{Result.ToString()}";
                cLogger.OutError(sCallerName, sMessage, ex, false, clsOut.eLogInfoType.ERROR, new clsOut.clsLogLevel(clsOut.eLogInfoOutput.FILE_ONLY, clsOut.eLogInfoOutput.BOTH_FILE_AND_SCREEN, clsOut.eLogInfoOutput.BOTH_FILE_AND_SCREEN));
            }
        }
        /// <summary>
        /// The caller owns the queue and its populated flag through ref, so they persist between
        /// calls. The first call, with FileListPopulated false, builds the queue, stamps the start
        /// time and sets the flag. Each call then removes and returns the front entry. It returns
        /// "" when the queue is empty, when an FT version is unknown, or on an exception.
        /// </summary>
        private string GetNextRegressionTestHexFile(ref string LastFile, ref List<string> FileList, ref bool FileListPopulated)
        {
            string sCallerName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
            string Result = "";
            string DefProgramDir = INI.UserDocumentsAppFolder;
            string DefDir = DefProgramDir + "Older Firmware\\";
            string DefFile = "";
            string DefRegressionFlagFile = RegressionAGFlagFile;
            if (UTIL.SelectedStartupProduct == ProductSelected.FT_ONLY)
                DefRegressionFlagFile = RegressionFTFlagFile;

            try
            {
                if (FileListPopulated == false)
                {
                    string ProductName = "";
                    if (UTIL.SelectedStartupProduct == ProductSelected.FT_ONLY)
                    {
                        // FT file names are narrowed by a pattern taken from the device version,
                        // so an empty version leaves the queue empty.
                        if (msLastVersion.Length == 0)
                        {
                            cLogger.Out($"{sCallerName}:  Unknown FT Device, cannot continue.", clsOut.eLogInfoType.MESSAGE);

                            FileList = new List<string>();
                            return Result;
                        }
                        // Takes the five characters from index 3 and wraps them in wildcards. A
                        // version shorter than eight characters throws and is handled by the
                        // catch.
                        ProductName = "*" + msLastVersion.Substring(3, 5) + "*";
                    }

                    List<string> DefVersions = GetRegressionVersionsFromFlagFile();
                    FileList = new List<string>();
                    if (DefVersions.Count == 0)
                    {
                        cLogger.Out($"{sCallerName}:  '{RegressionFlagFolder}{DefRegressionFlagFile}' Returned no versions, cannot continue.", clsOut.eLogInfoType.MESSAGE);
                    }
                    else
                    {
                        cLogger.Out($"{sCallerName}:  '{RegressionFlagFolder}{DefRegressionFlagFile}' Returned {DefVersions.Count} versions...", clsOut.eLogInfoType.MESSAGE);

                        string[] saMatchingFiles;

                        saMatchingFiles = new string[0];

                        // For each upper version, the inner loop runs over it and every later
                        // line, adding the lower file and then the upper file. With versions A and
                        // B, and each found, the queue is A, A, B, A, B, B.
                        for (int ctr = 0; ctr < DefVersions.Count; ctr++)
                        {
                            string VersionUpper = DefVersions[ctr];

                            for (int ctr2 = ctr; ctr2 < DefVersions.Count; ctr2++)
                            {
                                string VersionLower = DefVersions[ctr2];

                                DefFile = ProductName + "*" + VersionLower + "*.hex";
                                // Only the first file matching each pattern is queued.
                                saMatchingFiles = UTIL.GetStringArrayOfMatchingFiles(DefFile, DefDir, cLogger);
                                if (saMatchingFiles.Length > 0)
                                {
                                    FileList.Add(saMatchingFiles[0]);
                                }


                                DefFile = ProductName + "*" + VersionUpper + "*.hex";
                                saMatchingFiles = UTIL.GetStringArrayOfMatchingFiles(DefFile, DefDir, cLogger);
                                if (saMatchingFiles.Length > 0)
                                {
                                    FileList.Add(saMatchingFiles[0]);
                                }
                            }
                        }

                        if (FileList.Count == 0)
                        {
                            cLogger.Out(sCallerName + ": Versions from '" + RegressionFlagFolder + DefRegressionFlagFile + "' Resulted in NO FILES, cannot continue.", clsOut.eLogInfoType.MESSAGE);
                        }
                        else
                        {
                            cLogger.Out($"{sCallerName}: {FileList.Count} files from {DefVersions.Count} Versions from '{RegressionFlagFolder}{DefRegressionFlagFile}'...", clsOut.eLogInfoType.MESSAGE);
                        }
                    }

                    // The start time is set once per run, when the queue is built, even when it
                    // ends up empty.
                    DateTimeRegressionTestStartedAt = DateTime.Now;

                    FileListPopulated = true;
                }

                // An exhausted or empty queue returns "", which callers can take as the end of the
                // run.
                if (FileList.Count == 0)
                {
                    cLogger.Out(sCallerName + ": No More Versions to Test.", clsOut.eLogInfoType.MESSAGE);
                    return Result;
                }
                Result = FileList[0];
                FileList.RemoveAt(0);
                cLogger.Out($"{sCallerName}: {FileList.Count} Regression File(s) Remaining...", clsOut.eLogInfoType.MESSAGE);

            }
            catch (Exception ex)
            {
                string sMessage = "Error looking for versions from Regression test flag file: " + DefDir + DefFile;
                cLogger.OutError(sCallerName, sMessage, ex, false, clsOut.eLogInfoType.ERROR, new clsOut.clsLogLevel(clsOut.eLogInfoOutput.FILE_ONLY, clsOut.eLogInfoOutput.BOTH_FILE_AND_SCREEN, clsOut.eLogInfoOutput.BOTH_FILE_AND_SCREEN));
            }


            return Result;
        }
        /// <summary>
        /// Returns each line of the product's flag file unchanged and in file order, blank lines
        /// included. The list is empty when the file is not valid or the read throws.
        /// </summary>
        private List<string> GetRegressionVersionsFromFlagFile()
        {
            string sCallerName = System.Reflection.MethodInfo.GetCurrentMethod().Name;
            string DefDir = RegressionFlagFolder;
            string DefFile = RegressionAGFlagFile;
            if (UTIL.SelectedStartupProduct == ProductSelected.FT_ONLY)
                DefFile = RegressionFTFlagFile;
            List<string> Result = new List<string>();



            try
            {
                if (UTIL.IsFileValid(RegressionFlagFolder + DefFile, cLogger) == true)
                {
                    var FileContents = File.ReadAllLines(RegressionFlagFolder + DefFile);
                    if (FileContents.Length > 0)
                    {
                        foreach (string sLine in FileContents)
                        {
                            Result.Add(sLine);
                        }
                    }
                }
                else
                {
                    cLogger.Out($"{sCallerName}:  {DefDir}{DefFile} Not Found, cannot continue.", clsOut.eLogInfoType.MESSAGE);
                }
            }
            catch (Exception ex)
            {
                string sMessage = "Error reading Regression test flag file: " + DefDir + DefFile;
                cLogger.OutError(sCallerName, sMessage, ex, false, clsOut.eLogInfoType.ERROR, new clsOut.clsLogLevel(clsOut.eLogInfoOutput.FILE_ONLY, clsOut.eLogInfoOutput.BOTH_FILE_AND_SCREEN, clsOut.eLogInfoOutput.BOTH_FILE_AND_SCREEN));
            }

            return Result;
        }
        /// <summary>
        /// Disabling the timer first makes this a single tick. It then starts the update for the
        /// selected product with a null sender and null arguments, and does nothing for other
        /// products.
        /// </summary>
        private void TimerAutoStart_Tick(object sender, EventArgs e)
        {
            TimerAutoStart.Enabled = false;
            switch (UTIL.SelectedStartupProduct)
            {
                case ProductSelected.AG_TRANSMITTER_ONLY:
                    ButtonUpdateTransmitter_Click(null, null);
                    break;
                case ProductSelected.FT_ONLY:
                    ButtonUpdateFT_Click(null, null);
                    break;
                default:
                    break;
            }
        }

    }
}
