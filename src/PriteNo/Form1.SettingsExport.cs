using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using Output;
using System.Reflection;
using System.Diagnostics;

namespace PriteNo
{
    public partial class Form1 : Form
    {

        #region File operations and verification


        /// <summary>
        /// Copies a settings file into its own folder under a name prefixed by the serial number
        /// and an optional label, e.g. C:\Logs\Settings\dump.csv with serial "250904837" and label
        /// "Original" becomes C:\Logs\Settings\250904837.Original.dump.csv. Returns false on a
        /// blank serial, an invalid source or an exception, and flushes lsOut to cLog on every
        /// path.
        /// </summary>
        public bool CopySettingsFileForSerialNumber(
            string sFile,
            string stringSerialNumber,
            string stringLabel,
            Output.Log cLog,
            ref System.Collections.Generic.List<string> lsOut)
        {
            string sFunction = System.Reflection.MethodBase.GetCurrentMethod().Name;
            bool bRetVal = false;

            string sFileNew = string.Empty;
            try
            {
                // NUL characters are removed before trimming, so a serial made only of NULs or
                // spaces counts as blank and stops the copy.
                stringSerialNumber = stringSerialNumber.Replace("\0", string.Empty).Trim();
                if (stringSerialNumber.Length > 0)
                {
                    if (UTIL.IsFileValid(sFile, cLog))
                    {
                        System.IO.FileInfo aFile = new System.IO.FileInfo(sFile);
                        sFileNew = aFile.DirectoryName + "\\" + stringSerialNumber + ".";
                        // An empty label adds no extra dot, giving "serial.file" instead of
                        // "serial..file".
                        if (stringLabel.Length > 0)
                        {
                            sFileNew += stringLabel + ".";
                        } //End of IF a label was given

                        // /Logs/Settings/250904837.Dump.Current.prj.20230814_11.34.12.csv
                        sFileNew += aFile.Name;
                        lsOut.Add("Copying " + sFile + " for Serial Number to " + sFileNew);
                        // Overwrite is on, so repeating a dump replaces the earlier copy instead
                        // of throwing because the file exists.
                        aFile.CopyTo(sFileNew, true);
                        bRetVal = true;
                    }
                    else
                    {
                        lsOut.Add(sFunction + " ERROR: Source File is not VALID: " + sFile + " , cannot continue..");
                    } //End of IF/Else source File is VALID
                }
                else
                {
                    lsOut.Add(sFunction + " ERROR: Serial Number is BLANK: " + stringSerialNumber + " , cannot continue..");
                } //End of IF/Else Serial Number is NOT blank
            }
            catch (Exception ex)
            {
                string sMsg = "Error Copying file for Serial #: " + sFile + ", " + stringSerialNumber + ", New File = " + sFileNew;
                cLog.OutError(sFunction, sMsg, ex, true, Output.eLogInfoType.ERROR, new Output.clsLogLevel(
                    eLogInfoOutput.FILE_ONLY, eLogInfoOutput.BOTH_FILE_AND_SCREEN, eLogInfoOutput.BOTH_FILE_AND_SCREEN));
            }
            // This runs after the catch as well, so messages queued before an exception still
            // reach the log.
            cLog.OutAndClear(ref lsOut);
            return bRetVal;
        }


        /// <summary>
        /// Reads only the "version" and "lcd" settings and writes one "name,value,command" line per
        /// setting to stringFile. The do/while(true) acts as a block that break can leave. Only the
        /// copy-retry continue runs it a second time. Returns true once the file is written, even
        /// if the later copy by serial fails.
        /// </summary>
        public bool DumpV2FTAllSettingsToFile(string stringFile, string stringLabel, bool boolOpenFileAfterDump, bool boolCopyBySerialAfterDump)
        {
            string sFunction = System.Reflection.MethodBase.GetCurrentMethod().Name;
            bool bRetVal = false;
            List<string> lsOut = new List<string>();
            bool boolRetriedOnce = false;
            bool boolCopyBackupFile = false;
            do
            {
                try
                {
                    cLogger.OutAndClear(ref lsOut);
                    List<string[]> lsData = new List<string[]>();
                    string[] sSettings = new string[3];

                    // The previous version is saved here because TestComPorts can overwrite
                    // msLastVersion through its ref argument.
                    string sVersionPrevious = msLastVersion;
                    if (!TestComPorts(ref msLastPort, ref msLastVersion, ref lsOut))
                    {
                        lsOut.Add(sFunction + ", Unable to detect device..");
                        break;
                    } //End of IF not able to detect the reference device port
                    // When the detected version differs, the command database is reloaded so that
                    // the name lookups below match the connected firmware.
                    if (msLastVersion.CompareTo(sVersionPrevious) != 0)
                    {
                        string sVersionNew = msLastVersion;
                        sVersionNew = sVersionNew.Replace('\0', ' ');
                        lsOut.Add("Version Changed: " + sVersionPrevious + " ==> " + sVersionNew + " , Reloading new commands ...");
                        LoadAllCommands(UTIL.SelectedStartupProduct, msLastVersion);
                    } //End of IF the version changed since last time
                    cLogger.OutAndClear(ref lsOut);
                    UTIL.Wait(1);
                    boolCopyBackupFile = true;
                    // update the New-Label as soon as able
                    if (stringLabel.ToLowerInvariant() == "final")
                    {
                        // For the "final" label the new-version label is set from the detected
                        // version before any setting is read, so the operator sees it even if the
                        // dump stops early.
                        this.labelVersionNew.Text = this.msLastVersion.Replace("\0", "");
                    } //End of IF this is the FINAL File

                    if (this.mbCancelRequested || this.mbCancelHandled || this.mbCancelExecute || this.mbCancelExecuted)
                    {
                        lsOut.Add(sFunction + " ERROR!  Operator chose to cancel..");
                        break;
                    } //End of IF cancel was requested

                    // The version row is filled from this value taken at detection, not from a
                    // fresh device read.
                    string sDUT_SENSOR_VERSION = this.msLastVersion;
                    cLogger.OutAndClear(ref lsOut);
                    UTIL.Wait(1);

                    if (this.mbCancelRequested || this.mbCancelHandled || this.mbCancelExecute || this.mbCancelExecuted)
                    {
                        lsOut.Add(sFunction + " ERROR!  Operator chose to cancel..");
                        break;
                    } //End of IF cancel was requested

                    /*
                    just get these 2
                        [Name]     [Command]     Desc
                        version	                1F1		r	r	-	5.3.0	-	-	Read Sensor Version
                        lcd	                    3E0     r	r   -   1.1.14  -   -   Read SubArray1 (LCD Limits)
                     */

                    string[] sCommandsToSave = new string[2] { "version", "lcd" };
                    bool boolAborted = false;

                    for (int i = 0; i < sCommandsToSave.Length; i++)
                    {
                        // While the burn is paused this polls once a second. Cancel is checked on
                        // every pass, so a cancel still takes effect during a pause.
                        while (true)
                        {
                            if (this.mbCancelRequested || this.mbCancelHandled || this.mbCancelExecute || this.mbCancelExecuted)
                            {
                                bRetVal = false;
                                boolAborted = true;
                                lsOut.Add(sFunction + " ERROR!  Operator chose to cancel..");
                                break;
                            } //End of IF cancel was requested

                            cLogger.OutAndClear(ref lsOut);
                            UTIL.Wait(1);

                            if (this.mbPauseBurn)
                            {
                                NotifyPauseDuration();
                                UTIL.Wait(1000);
                            }
                            else
                            {
                                break;
                            } //End of IF/Else the burn is Paused
                        } //End of WHILE True
                        // A cancel inside the pause loop only leaves the while, so this second
                        // break is needed to leave the for as well.
                        if (boolAborted)
                        {
                            break;
                        } //End of IF cancel was requested while paused

                        string sName = sCommandsToSave[i];
                        clsCommand aCommand = new clsCommand();
                        bool bRead = true;
                        int iTry = 0;
                        string sValueGood = string.Empty;



                        // When the database has no "lcd" command, a row is still written so the
                        // file keeps a fixed shape. The value is "0" when the firmware supports
                        // the LCD command and "1" when it does not, and the command column is
                        // fixed.
                        if ((sName.CompareTo("lcd") == 0) && (!clsCommands.IsKeyInDictionary(sName, this.dCommandNames)))
                        {
                            if (boolExpertMode)
                            {
                                lsOut.Add("Forcing Export of Non-readable Fn: " + aCommand.Name);
                            } //End of IF verbose logging is desired
                            sSettings = new string[] { aCommand.Name, "", aCommand.ReadCommand };
                            sSettings[0] = clsCommands.LCDSetting;
                            string stringMessageOutLCDCheck = "";
                            sSettings[1] = (UTIL.DoesFirmwareVersionSupportLCDCommand(msLastVersion, out stringMessageOutLCDCheck, ref cLogger) ? "0" : "1");
                            sSettings[2] = "3E0";
                            lsData.Add(sSettings);
                            cLogger.OutAndClear(ref lsOut);
                        }
                        else if ((sName.CompareTo("version") == 0) && (clsCommands.IsKeyInDictionary(sName, this.dCommandNames)))
                        {
                            if (boolExpertMode)
                            {
                                lsOut.Add("Forcing Known Export:  " + aCommand.Name);
                            } //End of IF verbose logging is desired

                            sSettings = new string[] { aCommand.Name, "", aCommand.ReadCommand };
                            sSettings[0] = clsCommands.VersionFT;
                            sSettings[1] = sDUT_SENSOR_VERSION;
                            sSettings[2] = "1F1";
                            lsData.Add(sSettings);
                            cLogger.OutAndClear(ref lsOut);
                        }
                        else
                        {
                            if (clsCommands.IsKeyInDictionary(sName, this.dCommandNames))
                            {
                                if (clsCommands.GetCommandByName(sName, this.dCommandNames, ref aCommand, ref lsOut))
                                {
                                    // There are a few logical reasons we would skip
                                    // the data on read or write,  process those first
                                    if (!aCommand.IsReadable)
                                    {
                                        if (boolExpertMode)
                                        {
                                            lsOut.Add("Skipping Non-readable Fn: " + aCommand.Name);
                                        } //End of IF verbose logging is desired
                                        // continue moves to the next setting without adding a row,
                                        // so a skipped command leaves no line in the file.
                                        continue;
                                    } //End of IF this command is NOT readable
                                    else if (aCommand.IsNotImplemented)
                                    {
                                        if (boolExpertMode)
                                        {
                                            lsOut.Add("Skipping Not-Implemented Fn: " + aCommand.Name);
                                        } //End of IF verbose logging is desired
                                        continue;
                                    } //End of IF this command is NOT implemented
                                    else if (aCommand.IsTest)
                                    {
                                        if (boolExpertMode)
                                        {
                                            lsOut.Add("Skipping Test Fn: " + aCommand.Name);
                                        } //End of IF verbose logging is desired
                                        continue;
                                    } //End of IF this command is a Test Command
                                }
                                else
                                {
                                    lsOut.Add(sFunction + " Unable to load required Command: " + sName + "; Cannot continue");
                                    boolAborted = true;
                                    // A missing or unloadable command stops the whole dump and no
                                    // file is written, because boolAborted breaks out before the
                                    // writer.
                                    break;
                                } //End of IF/Else able to find this key
                            }
                            else
                            {
                                lsOut.Add(sFunction + " Unable to find required Command: " + sName + "; Cannot continue");
                                boolAborted = true;
                                break;
                            } //End of IF/Else able to find this key

                            // Each attempt reads the setting twice and accepts it only when both
                            // reads succeed and return identical text. iTry stops the loop after
                            // the fourth failed attempt (iTry 1 through 4).
                            while (true)
                            {
                                if (this.mbCancelRequested || this.mbCancelHandled || this.mbCancelExecute || this.mbCancelExecuted)
                                {
                                    bRead = false;
                                    boolAborted = true;
                                    lsOut.Add(sFunction + " ERROR!  Operator chose to cancel..");
                                    break;
                                } //End of IF cancel was requested
                                cLogger.OutAndClear(ref lsOut);
                                UTIL.Wait(1);

                                sSettings = new string[] { aCommand.Name, "", aCommand.ReadCommand };
                                // iTry counts attempts, not single reads, so four attempts mean up
                                // to eight device reads.
                                iTry++;
                                string sResponse = UTIL.NACK;
                                ReadSettingResult boolSuccessDestination = ReadSetting_OuterFunction(aCommand.Name, out sResponse, ref lsOut, string.Empty, false);

                                /*
                                 * Potential issue is the burn attempt came in while fixturing so the DUT was not burning
                                 * process it by reading again..
                                 */
                                string sResponseCompare = UTIL.NACK;
                                ReadSettingResult bCompareSuccess = ReadSetting_OuterFunction(aCommand.Name, out sResponseCompare, ref lsOut, string.Empty, false);

                                // The comparison is ordinal text equality, so a difference only in
                                // padding or NULs still counts as a mismatch.
                                if ((boolSuccessDestination == ReadSettingResult.Success) && (bCompareSuccess == ReadSettingResult.Success) && (sResponse.CompareTo(sResponseCompare) == 0))
                                {
                                    bRead = false;
                                    sValueGood = sResponse;
                                } //End of IF both reads were SUCCESSFUL and returned the same value
                                if (bRead)
                                {
                                    string sOut = "=========================================";
                                    sOut += ("Read of " + aCommand.Name + " Failed: " + Environment.NewLine);
                                    sOut += UTIL.PadLead("Setting, Try, Cmd") + aCommand.Name + ", " + iTry.ToString() + ", " + aCommand.ReadCommand + Environment.NewLine;
                                    sOut += UTIL.PadLead("Read 1: Result, Value") + boolSuccessDestination.ToString() + ", " + sResponse.ToString() + Environment.NewLine;
                                    sOut += UTIL.PadLead("Read 2: Result, Value") + bCompareSuccess.ToString() + ", " + sResponseCompare.ToString() + Environment.NewLine;
                                    lsOut.Add(sOut);
                                } //End of IF the read wasn't successful

                                if (!bRead)
                                {
                                    break;
                                }
                                else if (iTry > 3)
                                {
                                    break;
                                } //End of IF/Else bRead is still TRUE
                            } //End of WHILE true
                            // A cancel inside the read loop only leaves the while, so the for is
                            // left here.
                            if (boolAborted)
                            {
                                break;
                            } //End of IF cancel was requested during the read
                            cLogger.OutAndClear(ref lsOut);
                            UTIL.Wait(1);

                            // After four failed attempts the setting is written with the literal
                            // value "NACK" instead of stopping the dump.
                            if (bRead)
                            {
                                sSettings[1] = "NACK";
                            }
                            else
                            {
                                sSettings[1] = sValueGood;
                                // The name match ignores case, so the labels update whether the
                                // database stores the name in upper or lower case.
                                if (aCommand.Name.ToLower().CompareTo(clsCommands.VersionFT.ToLower()) == 0)
                                {
                                    if (stringLabel.CompareTo("Original") == 0)
                                    {
                                        this.labelVersionCurrent.Text = sValueGood;
                                    }
                                    else if (stringLabel.CompareTo("Final") == 0)
                                    {
                                        this.labelVersionNew.Text = sValueGood;
                                    } //End of IF this is the initial File
                                } //End of IF this is the sensor version (SW)
                            } //End of IF the read was successful or not (whether to set the DUT version or not)

                            lsData.Add(sSettings);
                            cLogger.OutAndClear(ref lsOut);
                        }//End of IF we had to force the export because we cannot find the LCD's min/max in the database for old firmware (no read command available)
                    } //End loop to get all settings into the file and keep track of writing errors
                    if (boolAborted)
                    {
                        break;
                    } //End of IF the dump was aborted

                    cLogger.OutAndClear(ref lsOut);
                    UTIL.Wait(1);

                    //StreamWriter writes to files
                    using (StreamWriter writer_file = new StreamWriter(stringFile))
                    {
                        string sOut = string.Empty;
                        //'Write each row, separated by commas:
                        foreach (var data_row in lsData)
                        {
                            sOut = data_row[0] + "," +
                                data_row[1] + "," +
                                data_row[2];
                            writer_file.WriteLine(sOut);
                        } // End of Cycle through Data to print out
                    } // End of new file or existing file

                    // Success is set before the copy, so a failed copy after its retry still
                    // returns true.
                    bRetVal = true;
                    lsOut.Add("File created: " + stringFile);
                    msSettingsLastExportFile = stringFile;
                    cLogger.OutAndClear(ref lsOut);
                    UTIL.Wait(1);
                    if (boolCopyBySerialAfterDump)
                    {
                        if (!CopySettingsFileForSerialNumber(stringFile, "FT", stringLabel, cLogger, ref lsOut))
                        {
                            //Error is in the function above
                            if (!boolRetriedOnce)
                            {
                                boolRetriedOnce = true;
                                lsOut.Add("FAILURE: Unable to Export Pre-Update Device Settings for FT, retrying 1 time..");
                                // continue jumps back to the do, so detection, every read and the
                                // file write all repeat. boolRetriedOnce limits this to one
                                // repeat.
                                continue;
                            }
                            else
                            {
                                lsOut.Add("FAILURE: Unable to Export Pre-Update Device Settings for FT..");
                            } //End of IF/Else this is our FIRST time here                           
                        } //End of IF copying failed
                    } //End of IF we want to copy the file to a file with the SERIAL NUMBER because the VERSION is SPECIAL
                    cLogger.OutAndClear(ref lsOut);
                    UTIL.Wait(1);
                    if (boolOpenFileAfterDump)
                    {
                        UTIL.ViewFile(FileTypeEnum.SETTINGS_FILE, cLogger, stringFile);
                    } //End of IF the file should be opened
                    cLogger.OutAndClear(ref lsOut);
                    UTIL.Wait(1);

                }
                catch (Exception ex)
                {
                    string sMsg = "Error Creating Settings File: " + stringFile;
                    cLogger.OutError(sFunction, sMsg, ex, true, Output.eLogInfoType.ERROR, new Output.clsLogLevel(
                        eLogInfoOutput.FILE_ONLY, eLogInfoOutput.BOTH_FILE_AND_SCREEN, eLogInfoOutput.BOTH_FILE_AND_SCREEN));
                }
                // This break ends the do after success or after an exception. Only the explicit
                // continue above loops.
                break;
            } while (true);

            cLogger.OutAndClear(ref lsOut);
            UTIL.Wait(1);

            cLogger.OutAndClear(ref lsOut);
            UTIL.Wait(1);
            return bRetVal;
        }


        /// <summary>
        /// Reads fourteen settings in list order and writes one "name,value,command" line each to
        /// stringFile. A soft reset is sent before the reads, and again at the end once detection
        /// has passed. Cal_On is sent just before the setting at iCalOnIndex. The return value and
        /// the retry behave as in the FT variant.
        /// </summary>
        public bool DumpV2AllSettingsToFile(string stringFile, string stringLabel, bool boolOpenFileAfterDump, bool boolCopyBySerialAfterDump)
        {
            string sFunction = System.Reflection.MethodBase.GetCurrentMethod().Name;
            bool bRetVal = false;
            List<string> lsOut = new List<string>();
            bool boolRetriedOnce = false;
            bool boolCopyBackupFile = false;
            do
            {
                // The serial is declared inside the do, so a retry starts with it blank and must
                // read it again.
                string stringSerial_Code = string.Empty;
                try
                {
                    cLogger.OutAndClear(ref lsOut);
                    List<string[]> lsData = new List<string[]>();
                    string[] sSettings = new string[3];

                    string sVersionPrevious = msLastVersion;
                    if (!TestComPorts(ref msLastPort, ref msLastVersion, ref lsOut))
                    {
                        lsOut.Add(sFunction + ", Unable to detect device..");
                        break;
                    } //End of IF not able to detect the reference device port
                    if (msLastVersion.CompareTo(sVersionPrevious) != 0)
                    {
                        string sVersionNew = msLastVersion;
                        sVersionNew = sVersionNew.Replace('\0', ' ');
                        lsOut.Add("Version Changed: " + sVersionPrevious + " ==> " + sVersionNew + " , Reloading new commands ...");
                        LoadAllCommands(UTIL.SelectedStartupProduct, msLastVersion);
                    } //End of IF the version changed since last time
                    cLogger.OutAndClear(ref lsOut);
                    UTIL.Wait(1);
                    // This is set only after detection succeeds, so the closing soft reset is
                    // never sent when no device was found.
                    boolCopyBackupFile = true;

                    if (this.mbCancelRequested || this.mbCancelHandled || this.mbCancelExecute || this.mbCancelExecuted)
                    {
                        lsOut.Add(sFunction + " ERROR!  Operator chose to cancel..");
                        break;
                    } //End of IF cancel was requested

                    // A soft reset is sent before any setting is read.
                    WriteSimple(clsCommands.ResetSoft.ToString(), true, ref lsOut);
                    cLogger.OutAndClear(ref lsOut);
                    UTIL.Wait(1);

                    if (this.mbCancelRequested || this.mbCancelHandled || this.mbCancelExecute || this.mbCancelExecuted)
                    {
                        lsOut.Add(sFunction + " ERROR!  Operator chose to cancel..");
                        break;
                    } //End of IF cancel was requested


                    // isVersion3plus and boolTunitUnsupported are not changed anywhere below, so
                    // they keep these starting values for the whole dump.
                    bool isVersion3plus = false;
                    bool boolTunitUnsupported = false;
                    string stringMessageOutVersionUpper = string.Empty;
                    // The version.upper response is held only to name the firmware in the TUNIT
                    // message further down.
                    ReadSimple(clsCommands.VersionUpper, ref stringMessageOutVersionUpper, false, ref lsOut);
                    cLogger.OutAndClear(ref lsOut);
                    UTIL.Wait(1);

                    cLogger.OutAndClear(ref lsOut);
                    UTIL.Wait(1);



                    if (this.mbCancelRequested || this.mbCancelHandled || this.mbCancelExecute || this.mbCancelExecuted)
                    {
                        lsOut.Add(sFunction + " ERROR!  Operator chose to cancel..");
                        break;
                    } //End of IF cancel was requested

                    //Definition of commands to save
                    string[] sCommandsToSave = new string[] { "version.upper", "q1", "q4", "cutoff","fsflow", "version.lower", "serial.lower", "model.lower", "fsadc", "zradc",
                       "config", "hz.cycle", "tunit", "lcd"};
                    //Index of the command before which Cal_On is activated
                    int iCalOnIndex = (isVersion3plus ? 5 : 1);
                    bool boolAborted = false;
                    for (int i = 0; i < sCommandsToSave.Length; i++)
                    {
                        while (true)
                        {
                            if (this.mbCancelRequested || this.mbCancelHandled || this.mbCancelExecute || this.mbCancelExecuted)
                            {
                                bRetVal = false;
                                boolAborted = true;
                                lsOut.Add(sFunction + " ERROR!  Operator chose to cancel..");
                                break;
                            } //End of IF cancel was requested

                            cLogger.OutAndClear(ref lsOut);
                            UTIL.Wait(1);

                            if (this.mbPauseBurn)
                            {
                                NotifyPauseDuration();
                                UTIL.Wait(1000);
                            }
                            else
                            {
                                break;
                            } //End of IF/Else the burn is Paused
                        } //End of WHILE True
                        if (boolAborted)
                        {
                            break;
                        } //End of IF cancel was requested while paused

                        // Cal_On is written only once per dump, at the single index that matches.
                        if (i == iCalOnIndex)
                        {
                            WriteSimple(clsCommands.CalOn.ToString(), true, ref lsOut);
                            cLogger.OutAndClear(ref lsOut);
                            UTIL.Wait(1);
                        } //End of IF this is the spot in the commands where we should activate Cal_On

                        string sName = sCommandsToSave[i];
                        clsCommand aCommand = new clsCommand();
                        bool bRead = true;
                        int iTry = 0;
                        string sValueGood = string.Empty;



                        // For a missing "lcd" command the row is forced with value "0" or "1" by
                        // LCD support, and the command column here is "13".
                        if ((sName.CompareTo("lcd") == 0) && (!clsCommands.IsKeyInDictionary(sName, this.dCommandNames)))
                        {
                            if (boolExpertMode)
                            {
                                lsOut.Add("Forcing Export of Non-readable Fn: " + aCommand.Name);
                            } //End of IF verbose logging is desired
                            sSettings = new string[] { aCommand.Name, "", aCommand.ReadCommand };
                            sSettings[0] = clsCommands.LCDSetting;
                            string stringMessageOutLCDCheck = string.Empty;
                            sSettings[1] = (UTIL.DoesFirmwareVersionSupportLCDCommand(msLastVersion, out stringMessageOutLCDCheck, ref cLogger)? "0": "1");
                            // This command column is "13", while the FT dump uses "3E0".
                            sSettings[2] = "13";
                            lsData.Add(sSettings);
                            cLogger.OutAndClear(ref lsOut);
                        }
                        else if ((sName.CompareTo("tunit") == 0) && (!clsCommands.IsKeyInDictionary(sName, this.dCommandNames)))
                        {
                            if (boolExpertMode)
                            {
                                lsOut.Add("Skipping Export of Non-readable Fn: " + aCommand.Name);
                            } //End of IF verbose logging is desired
                            cLogger.OutAndClear(ref lsOut);
                        }
                        else
                        {
                            if (clsCommands.IsKeyInDictionary(sName, this.dCommandNames))
                            {
                                if (clsCommands.GetCommandByName(sName, this.dCommandNames, ref aCommand, ref lsOut))
                                {
                                    // There are a few logical reasons we would skip
                                    // the data on read or write,  process those first
                                    if (!aCommand.IsReadable)
                                    {
                                        if (boolExpertMode)
                                        {
                                            lsOut.Add("Skipping Non-readable Fn: " + aCommand.Name);
                                        } //End of IF verbose logging is desired
                                        // continue skips the setting with no row written, so the
                                        // file can have fewer than fourteen lines.
                                        continue;
                                    } //End of IF this command is NOT readable
                                    else if (aCommand.IsNotImplemented)
                                    {
                                        if (boolExpertMode)
                                        {
                                            lsOut.Add("Skipping Not-Implemented Fn: " + aCommand.Name);
                                        } //End of IF verbose logging is desired
                                        continue;
                                    }
                                    else if (aCommand.IsTest)
                                    {
                                        if (boolExpertMode)
                                        {
                                            lsOut.Add("Skipping Test Fn: " + aCommand.Name);
                                        } //End of IF verbose logging is desired
                                        continue;
                                    } //End of IF this command is a Test Command
                                    else if ((aCommand.Name.ToLowerInvariant().CompareTo("tunit") == 0) && (boolTunitUnsupported))
                                    {

                                        if (boolExpertMode)
                                        {
                                            lsOut.Add(stringMessageOutVersionUpper + " doesn't support reading of TUNIT");
                                        } //End of IF verbose logging is desired
                                        continue;
                                    } //End of IF TUNIT is not supported

                                }
                                else
                                {
                                    lsOut.Add(sFunction + " Unable to load required Command: " + sName + "; Cannot continue");
                                    boolAborted = true;
                                    // A missing or unloadable command stops the dump, and neither
                                    // the file nor the copy is made.
                                    break;
                                } //End of IF/Else able to find this key
                            }
                            else
                            {
                                lsOut.Add(sFunction + " Unable to find required Command: " + sName + "; Cannot continue");
                                boolAborted = true;
                                break;
                            } //End of IF/Else able to find this key

                            // The double-read rule is the same as in the FT dump: both reads must
                            // succeed with identical text, and there are up to four attempts.
                            while (true)
                            {
                                if (this.mbCancelRequested || this.mbCancelHandled || this.mbCancelExecute || this.mbCancelExecuted)
                                {
                                    bRead = false;
                                    boolAborted = true;
                                    lsOut.Add(sFunction + " ERROR!  Operator chose to cancel..");
                                    break;
                                } //End of IF cancel was requested
                                cLogger.OutAndClear(ref lsOut);
                                UTIL.Wait(1);

                                sSettings = new string[] { aCommand.Name, "", aCommand.ReadCommand };
                                iTry++;
                                string sOut = string.Empty;
                                string sResponse = UTIL.NACK;
                                ReadSettingResult boolSuccessDestination = ReadSetting_OuterFunction(aCommand.Name, out sResponse, ref lsOut, string.Empty, false);

                                /*
                                 * Potential issue is the burn attempt came in while fixturing so the DUT was not burning
                                 * process it by reading again..
                                 */
                                string sResponseCompare = UTIL.NACK;
                                ReadSettingResult bCompareSuccess = ReadSetting_OuterFunction(aCommand.Name, out sResponseCompare, ref lsOut, string.Empty, false);

                                // Both results must be Success and the texts must match exactly
                                // before the value is accepted.
                                if ((boolSuccessDestination == ReadSettingResult.Success) && (bCompareSuccess == ReadSettingResult.Success) && (sResponse.CompareTo(sResponseCompare) == 0))
                                {
                                    //We're done here, move on to the next setting
                                    bRead = false;
                                    sValueGood = sResponse;
                                } //End of IF both reads were SUCCESSFUL and returned the same value
                                if (bRead)
                                {
                                    sOut = "=========================================";
                                    sOut += ("Read of " + aCommand.Name + " Failed: " + Environment.NewLine);
                                    sOut += UTIL.PadLead("Setting, Try, Cmd") + aCommand.Name + ", " + iTry.ToString() + ", " + aCommand.ReadCommand + Environment.NewLine;
                                    sOut += UTIL.PadLead("Read 1: Result, Value") + boolSuccessDestination.ToString() + ", " + sResponse.ToString() + Environment.NewLine;
                                    sOut += UTIL.PadLead("Read 2: Result, Value") + bCompareSuccess.ToString() + ", " + sResponseCompare.ToString() + Environment.NewLine;
                                    lsOut.Add(sOut);
                                } //End of IF the read wasn't successful

                                if (!bRead)
                                {
                                    break;
                                }
                                else if (iTry > 3)
                                {
                                    break;
                                } //End of IF/Else bRead is still TRUE
                            } //End of WHILE true
                            // Leaves the for loop after a cancel inside the read loop.
                            if (boolAborted)
                            {
                                break;
                            } //End of IF cancel was requested during the read
                            cLogger.OutAndClear(ref lsOut);
                            UTIL.Wait(1);

                            // After four failures the value column holds "NACK", and the dump goes
                            // on.
                            if (bRead)
                            {
                                sSettings[1] = "NACK";
                            }
                            else
                            {
                                sSettings[1] = sValueGood;
                                // The serial comes only from a successful serial.lower read. If
                                // that read ends in NACK the serial stays blank, and the copy by
                                // serial fails with a blank-serial error.
                                if (aCommand.Name.ToLower().CompareTo(clsCommands.SerialLower.ToLower()) == 0)
                                {
                                    // NULs are removed here as well as in the copy routine, so the
                                    // file name never contains padding characters.
                                    stringSerial_Code = sValueGood.Replace("\0", "");
                                }
                                else if (aCommand.Name.ToLower().CompareTo(clsCommands.VersionLower.ToLower()) == 0)
                                {
                                    this.labelSensorVersion.Text = sValueGood.Replace("\0", "");
                                }
                                else if (aCommand.Name.ToLower().CompareTo(clsCommands.VersionUpper.ToLower()) == 0)
                                {
                                    // The label check is case sensitive, so only "Original" and
                                    // "Final" exactly update the version labels.
                                    if (stringLabel.CompareTo("Original") == 0)
                                    {
                                        this.labelVersionCurrent.Text = sValueGood.Replace("\0", "");
                                    }
                                    else if (stringLabel.CompareTo("Final") == 0)
                                    {
                                        this.labelVersionNew.Text = sValueGood.Replace("\0", "");
                                    } //End of IF this is the initial File
                                } //End of IF this is the sensor version (SW)
                            } //End of IF the read was successful or not (whether to set the DUT version or not)

                            lsData.Add(sSettings);
                            cLogger.OutAndClear(ref lsOut);
                        }//End of IF we had to force the export because we cannot find the LCD's min/max in the database for old firmware (no read command available)
                    } //End loop to get all settings into the file and keep track of writing errors
                    if (boolAborted)
                    {
                        break;
                    } //End of IF the dump was aborted

                    cLogger.OutAndClear(ref lsOut);
                    UTIL.Wait(1);

                    //StreamWriter writes to files
                    using (StreamWriter writer_file = new StreamWriter(stringFile))
                    {
                        string sOut = string.Empty;
                        //'Write each row, separated by commas:
                        foreach (var data_row in lsData)
                        {
                            sOut = data_row[0] + "," +
                                data_row[1] + "," +
                                data_row[2];
                            writer_file.WriteLine(sOut);
                        } // End of Cycle through Data to print out
                    } // End of new file or existing file

                    // Success is recorded before the copy, so the copy result does not change the
                    // return value.
                    bRetVal = true;
                    lsOut.Add("File created: " + stringFile);
                    msSettingsLastExportFile = stringFile;
                    cLogger.OutAndClear(ref lsOut);
                    UTIL.Wait(1);

                    if (boolCopyBySerialAfterDump)
                    {
                        // The copy uses the serial read in this pass, and overwrites any earlier
                        // copy with the same serial and label.
                        if (!CopySettingsFileForSerialNumber(stringFile, stringSerial_Code, stringLabel, cLogger, ref lsOut))
                        {
                            //Error is in the function above
                            if (!boolRetriedOnce)
                            {
                                boolRetriedOnce = true;
                                lsOut.Add("FAILURE: Unable to Export Pre-Update Device Settings by Serial Number, retrying 1 time ..");
                                // The retry repeats the soft reset, Cal_On and every read, once
                                // only.
                                continue;
                            }
                            else
                            {
                                lsOut.Add("FAILURE: Unable to Export Pre-Update Device Settings by Serial Number..");
                            } //End of IF/Else this is our FIRST time here
                        } //End of IF copying failed
                    } //End of IF we want to copy the file to a file with the SERIAL NUMBER because the VERSION is SPECIAL
                    cLogger.OutAndClear(ref lsOut);
                    UTIL.Wait(1);
                    if (boolOpenFileAfterDump)
                    {
                        UTIL.ViewFile(FileTypeEnum.SETTINGS_FILE, cLogger, stringFile);
                    } //End of IF the file should be opened
                    cLogger.OutAndClear(ref lsOut);
                    UTIL.Wait(1);

                }
                catch (Exception ex)
                {
                    string sMsg = "Error Creating Settings File: " + stringFile;
                    cLogger.OutError(sFunction, sMsg, ex, true, Output.eLogInfoType.ERROR, new Output.clsLogLevel(
                        eLogInfoOutput.FILE_ONLY, eLogInfoOutput.BOTH_FILE_AND_SCREEN, eLogInfoOutput.BOTH_FILE_AND_SCREEN));
                }
                break;
            } while (true);

            cLogger.OutAndClear(ref lsOut);
            UTIL.Wait(1);

            // The closing soft reset runs after a cancel, an abort or an exception too, as long as
            // detection had passed.
            if (boolCopyBackupFile)
            {
                WriteSimple(clsCommands.ResetSoft.ToString(), true, ref lsOut);
            }

            cLogger.OutAndClear(ref lsOut);
            UTIL.Wait(1);
            return bRetVal;
        }

        /// <summary>
        /// Loads a dump CSV into a dictionary keyed by setting name, with Value[0] the value and
        /// Value[1] the command, and checks each entry against the command database. Returns true
        /// only when at least one setting is valid and none is bad, so an empty file gives false.
        /// sErrors is overwritten only when the import succeeds and no cancel is pending.
        /// </summary>
        public bool VerifySettingsFileHasValidValues(string stringFileToVerify, ref string sErrors, string FirmwareVersionToReport)
        {
            string sFunction = System.Reflection.MethodBase.GetCurrentMethod().Name;
            bool bRetVal = false;
            List<string> lsOut = new List<string>();
            try
            {
                lsOut.Add(sFunction + ", Verifying Settings File: " + stringFileToVerify);
                Dictionary<string, string[]> dAllSettings;
                if (!ImportDumpCSVFile(stringFileToVerify, ref lsOut, out dAllSettings))
                {
                    lsOut.Add(sFunction + " Unable to Import " + stringFileToVerify);
                } //End of IF we cancelled or failed to Import the required file in column format
                else if (this.mbCancelRequested || this.mbCancelHandled || this.mbCancelExecute || this.mbCancelExecuted)
                {
                    lsOut.Add(sFunction + " ERROR!  Operator chose to cancel..");
                } //End of IF cancel was requested
                else
                {
                    // Each setting adds to at most one bad counter, so the sum of the bad counters
                    // below equals the number of bad entries.
                    int iSettingsToProcess = dAllSettings.Keys.Count;
                    int iSettingsGood = 0;
                    int iSettingsNotInDBCount = 0;
                    string sSettingsNotInDB = "";
                    int iSettingsBlankCount = 0;
                    string sSettingsBlank = "";
                    int iSettingsCommandBadCount = 0;
                    string sSettingsCommandBad = "";
                    int iSettingsOutOfRange = 0;
                    string sSettingsOutOfRange = "";
                    lsOut.Add(UTIL.PadLead("Settings File") + stringFileToVerify);
                    lsOut.Add(UTIL.PadLead("Device Settings to Process") + iSettingsToProcess.ToString());
                    foreach (KeyValuePair<string, string[]> entry in dAllSettings)
                    {
                        cLogger.OutAndClear(ref lsOut);
                        UTIL.Wait(1);

                        //see if the setting was found with its name
                        bool bFound = false;
                        bool bValid = false;
                        // The name is looked up first, then the command bytes, so a row whose name
                        // changed but whose command is still known is still treated as found.
                        if (clsCommands.IsKeyInDictionary(entry.Key, this.dCommandNames))
                        {
                            bFound = true;
                        }
                        else if (clsCommands.IsKeyInDictionary(entry.Value[1], this.dCommandBytes))
                        {
                            bFound = true;
                        }

                        if (!bFound)
                        {
                            //Could be because this function does not exist in the currently detected device version
                            if (entry.Key.CompareTo("lcd") == 0)
                            {
                                lsOut.Add(UTIL.PadLead(entry.Key + ": " + entry.Value[0] +
                                " [" + entry.Value[1] +
                                "]") + "Not found in Command List, but is only required for New LCD panels.");
                                bValid = true;

                            }
                            else
                            {
                                lsOut.Add(UTIL.PadLead(entry.Key + ": " + entry.Value[0] +
                                " [" + entry.Value[1] +
                                "]") + "Not found in Command List.");
                                iSettingsNotInDBCount += 1;
                                sSettingsNotInDB += entry.Key + ", " + entry.Value[0] + ", " + entry.Value[1] + Environment.NewLine;
                            }
                            
                        }
                        else
                        {
                            //Check the value of the setting

                            if ((entry.Key.Length > 0) || (entry.Value[1].Length > 0))
                            {
                                if (entry.Value[0].Trim().Length == 0)
                                {
                                    lsOut.Add(UTIL.PadLead(entry.Key + ": " + entry.Value[0] +
                                        " [" + entry.Value[1] +
                                        "]") + "Has no Value in the Setting File.");
                                    iSettingsBlankCount += 1;
                                    sSettingsBlank += entry.Key + ", " + entry.Value[0] + ", " + entry.Value[1] + Environment.NewLine;
                                    continue;
                                }//End of IF There's no value
                            } //End IF we know SOMETHING about this setting

                            clsCommand aCommand = new clsCommand();
                            // The command is loaded by name only. An entry found only by its
                            // command bytes fails here and is counted as a bad command.
                            if (!clsCommands.GetCommandByName(entry.Key, this.dCommandNames, ref aCommand, ref lsOut))
                            {
                                lsOut.Add(UTIL.PadLead(entry.Key + ": " + entry.Value[0] +
                                    " [" + entry.Value[1] +
                                    "]") + "Unable to load Command data.");
                                iSettingsCommandBadCount += 1;
                                sSettingsCommandBad += entry.Key + ", " + entry.Value[0] + ", " + entry.Value[1] + Environment.NewLine;
                            }
                            else
                            {
                                // The blank check above makes this branch unreachable for blank
                                // values, since those already took continue.
                                if (entry.Value[0].Length > 0)
                                {
                                    string stringMessageOut;
                                    // A value outside the database minimum and maximum is counted
                                    // as out of range with no prompt.
                                    if (!IsFieldBetweenMinAndMax(aCommand, entry.Value[0], out stringMessageOut))
                                    {
                                        
                                        lsOut.Add(UTIL.PadLead(entry.Key + ": " + entry.Value[0] +
                                            " [" + entry.Value[1] +
                                            "]") + stringMessageOut);
                                        iSettingsOutOfRange += 1;
                                        sSettingsOutOfRange += "Setting '"+ entry.Key + "' Value: " + entry.Value[0] +
                                            " (Command: " + entry.Value[1] + ")\n"+ stringMessageOut + "\n";
                                    }
                                    else
                                    {
                                        //Also check if the Setting is below Min and display a message to give the Operator a chance to cancel the Upgrade!
                                        bValid = true;
                                        string stringMessageOutSub;
                                        // A value that passes the range check but fails the
                                        // specific minimum check asks the operator. No makes it
                                        // out of range, and Yes keeps it valid.
                                        if (!IsSpecificFieldAboveMin(aCommand, entry.Value[0], out stringMessageOutSub))
                                        {                                       
                                            lsOut.Add(UTIL.PadLead(entry.Key + ": " + entry.Value[0] +
                                                " [" + entry.Value[1] +
                                                "]") + stringMessageOutSub);

                                            string strCaption = "Verify Settings: Minimum Value Warning";
                                            string strMessage = "Current Firmware: '" + FirmwareVersionToReport + "'\n\nWARNING:\n\nSetting '" + entry.Key + "' Value: " + entry.Value[0] +
                                            " (Command: " + entry.Value[1] + ")\n" + stringMessageOutSub + "\n";
                                            lsOut.Add(strCaption + ": " + strMessage);

                                            strMessage += "\nThis value is not necessarily valid.. do you want to continue the Upgrade Process?\n\nSelect Yes to Contine, or NO to Cancel.\n\nIf you are unsure Contact Contoso Tech Support and reference Error 'Firmware Upgrade Utility Detected Minimum/Invalid Value(s)'.";
                                            // MessageBox.Show is modal, so verification waits on
                                            // the UI thread until the operator answers each
                                            // warning.
                                            if (MessageBox.Show(strMessage, Globals.MessageBoxTitleStartBlock + strCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                                            {
                                                lsOut.Add("Operator Chose NO, Cancelling..");
                                                bValid = false;
                                                // Choosing No adds to the out-of-range count, which
                                                // alone makes the whole verification return false.
                                                iSettingsOutOfRange += 1;
                                                sSettingsOutOfRange += "Setting '" + entry.Key + "' Value: " + entry.Value[0] +
                                                " (Command: " + entry.Value[1] + ")\n" + stringMessageOutSub + "\n";
                                            }
                                            else
                                            {
                                                //if the Operator decides to continue we must mark this setting as valid
                                                lsOut.Add("Operator Chose YES, Continuing..");
                                                bValid = true;
                                            }
                                        }
                                        else
                                        {
                                            bValid = true;
                                        }
                                    }
                                }
                                else
                                {
                                    bValid = true;
                                }
                            }
                        }
                        // An entry the operator rejects is counted as out of range only, not
                        // as valid.
                        if (bValid)
                        {
                            iSettingsGood += 1;
                            if (boolExpertMode)
                            {
                                lsOut.Add(UTIL.PadLead(entry.Key + ": " + entry.Value[0] +
                                              " [" + entry.Value[1] +
                                              "]") + "Valid");
                            } //End of IF verbose logging is desired
                        }
                    }// End of loop through all settings from the file

                    string sOut = string.Empty;
                    // sErrors is rebuilt from empty, one block per non-empty category, in a fixed
                    // order: not in the database, blank, bad command, out of range.
                    sErrors = string.Empty;
                    if (iSettingsNotInDBCount > 0)
                    {
                        sOut = iSettingsNotInDBCount.ToString() + " Setting(s) in the Settings file were not found in the Command Database.";
                        sSettingsNotInDB = sOut + Environment.NewLine + sSettingsNotInDB;
                        lsOut.Add(sOut);
                        sErrors += sSettingsNotInDB + Environment.NewLine;
                    }
                    if (iSettingsBlankCount > 0)
                    {
                        sOut = iSettingsBlankCount.ToString() + " Setting(s) in the Settings file have no Value.";
                        sSettingsBlank = sOut + Environment.NewLine + sSettingsBlank;
                        lsOut.Add(sOut);
                        sErrors += sSettingsBlank + Environment.NewLine;
                    }
                    if (iSettingsCommandBadCount > 0)
                    {
                        sOut = iSettingsCommandBadCount.ToString() + " Setting(s) in the Settings file have a Command that could not be loaded.";
                        sSettingsCommandBad = sOut + Environment.NewLine + sSettingsCommandBad;
                        lsOut.Add(sOut);
                        sErrors += sSettingsCommandBad + Environment.NewLine;
                    }
                    if (iSettingsOutOfRange > 0)
                    {
                        sOut = string.Format("\n{0} Setting(s) have an Invalid Value (Out Of Range).", iSettingsOutOfRange);
                        sSettingsOutOfRange = sOut + Environment.NewLine + Environment.NewLine + sSettingsOutOfRange;
                        lsOut.Add(sOut);
                        sErrors += sSettingsOutOfRange + Environment.NewLine;
                    }
                    // Example: 14 settings with 1 blank and 1 out of range give 2 bad entries, and
                    // the method returns false.
                    int iSettingsBad = iSettingsNotInDBCount + iSettingsBlankCount + iSettingsCommandBadCount + iSettingsOutOfRange;
                    lsOut.Add(UTIL.PadLead("Settings File") + stringFileToVerify);
                    lsOut.Add(UTIL.PadLead("Settings Found in File") + iSettingsToProcess.ToString());
                    lsOut.Add(UTIL.PadLead("Valid Values") + iSettingsGood.ToString());
                    lsOut.Add(UTIL.PadLead("Invalid Values") + iSettingsBad.ToString());
                    if (iSettingsNotInDBCount > 0)
                    {
                        lsOut.Add(UTIL.PadLead("*Not in Attribute DB") + iSettingsNotInDBCount.ToString());
                    }
                    if (iSettingsBlankCount > 0)
                    {
                        lsOut.Add(UTIL.PadLead("*Blank Values") + iSettingsBlankCount.ToString());
                    }
                    if (iSettingsCommandBadCount > 0)
                    {
                        lsOut.Add(UTIL.PadLead("*Invalid Commands") + iSettingsCommandBadCount.ToString());
                    }
                    if (iSettingsOutOfRange > 0)
                    {
                        lsOut.Add(UTIL.PadLead("*Values Out of Range") + iSettingsOutOfRange.ToString());
                    }
                    // Both conditions are needed. A file with no valid rows fails even when
                    // nothing was counted as bad.
                    if ((iSettingsGood > 0) && (iSettingsBad == 0))
                    {
                        bRetVal = true;
                        lsOut.Add("===== ALL SETTINGS ARE VALID =====");
                    } //End of IF all of the settings in the File are valid
                    cLogger.OutAndClear(ref lsOut);
                    UTIL.Wait(1);
                } //End of IF/Else the file was imported and no cancel was requested

            }
            catch (Exception ex)
            {
                string sMsg = "Error Verifying Settings from File: " + stringFileToVerify;
                cLogger.OutError(sFunction, sMsg, ex, true, Output.eLogInfoType.ERROR, new Output.clsLogLevel(
                    eLogInfoOutput.FILE_ONLY, eLogInfoOutput.BOTH_FILE_AND_SCREEN, eLogInfoOutput.BOTH_FILE_AND_SCREEN));
            }
            // Runs on every path, so messages from a failed import or an exception are still
            // flushed.
            cLogger.OutAndClear(ref lsOut);
            UTIL.Wait(1);
            return bRetVal;
        }//End of VerifySettingsFileHasValidValues

        #endregion


    } //End of Class Form1
} //End of Namespace PriteNo
