/*
 * Restores device settings from a CSV settings file by reading it into a dictionary, checking
 * every entry against the loaded command tables, and then writing a fixed list of commands back to
 * the device. ImportDumpCSVFile reads the raw rows and GetDictionaryAfterParsingDumpCSVRows turns
 * them into a lowercase name → {value, bytes} map. Two write paths share that map: a short one
 * that writes only "lcd", and a longer one that turns calibration on, writes thirteen commands in
 * a set order and soft-resets the device at the end. Both paths read the form's shared cancel
 * flags, pause flag, last port and last version between steps, and both always finish through the
 * exitit block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;

using static PriteNo.Globals;
using Microsoft.VisualBasic.FileIO;
using Output;
using System.Reflection;

namespace PriteNo
{
	public partial class Form1 : Form
	{

        /// <summary>
        /// Writes only the "lcd" setting from the file, after a pre-scan that lets the operator
        /// confirm or abort when entries are unknown or blank. Device detection runs before any
        /// write and can reload the command tables if the firmware version changed. Returns true
        /// only when the file imported and the write loop finished with no command exhausting its
        /// retries. Returns false on cancel, an operator Cancel in either dialog, a failed
        /// detection, a missing command, or an exception.
        /// </summary>
        public bool WriteV2FTAllSettingsFromFile(string stringFileToLoad)
        {
            // The method's own name prefixes its log lines so messages from the two import paths
            // can be told apart.
            string stringMethod = MethodBase.GetCurrentMethod().Name;

            // Starts false and becomes true only after the summary, so every goto exitit and the
            // catch path return false.
            bool boolRtn = false;

            // Messages pile up here and are handed to cLogger.OutAndClear at each checkpoint
            // instead of being logged one by one.
            List<string> lsOut = new List<string>();
            Dictionary<string, string[]> dictDump;

            try
            {

                lsOut.Add(stringMethod + ": Importing Settings File: " + stringFileToLoad);
                // Fails when the file cannot be read or when parsing left no keys at all, because
                // ImportDumpCSVFile returns true only for a non-empty dictionary.
                if (!ImportDumpCSVFile(stringFileToLoad, ref lsOut, out dictDump))
                {
                    lsOut.Add(stringMethod + " Unable to Import " + stringFileToLoad);
                    goto exitit;
                }          

                // Any one of the four cancel flags aborts the import. The same four-way test is
                // repeated before device detection, before each command and inside each retry, so
                // a cancel takes effect at the next checkpoint.
                if (mbCancelRequested == true || mbCancelHandled == true || mbCancelExecute == true || mbCancelExecuted == true)
                {
                    lsOut.Add(stringMethod + " ERROR!  Operator chose to cancel..");
                    goto exitit;
                }

                // This counts unique lowercase names. Rows that were too short and duplicate names
                // were already dropped in parsing, so it can be smaller than the number of lines
                // in the file.
                int intLinesRead = dictDump.Keys.Count;
                
                int intLoadedOK = 0;
                int intLoadedError = 0;
                int intLinesNotFoundInDictionary = 0;

                lsOut.Add("Processing " + dictDump.Keys.Count + " Device Settings from file ..");


                // The pre-scan fills two independent tallies. One is for names the command tables
                // don't know, and one is for entries whose value is blank. A single row can land
                // in both.
                int liNotImported = 0;
                string stringSkippedCommands = "";

                int liCommandCountNotFoundInDictionary = 0;
                string stringMissingCommands = "";

                // ********************************* Check to see if all commands are known ... if not show a messagebox asking whether we want to continue or not..
                foreach (KeyValuePair<string, string[]> pair in dictDump)
                {
                    // "lcd" is exempt from the unknown-name tally when the current firmware's name
                    // table lacks it. The write loop skips it in the same case, so it is not
                    // reported as missing.
                    if (pair.Key.CompareTo("lcd") == 0 && clsCommands.IsKeyInDictionary(pair.Key, dCommandNames) == false)
                    {
                        if (boolExpertMode == true)
                            lsOut.Add("Skipping " + pair.Key + ", it was in the Export file and is likely not supported as 'Writable' by the new firmware..");
                    }
                    // Determine if there are any invalid commands in the .csv even if we continue or not.
                    else if (clsCommands.IsKeyInDictionary(pair.Key, dCommandNames) == false && clsCommands.IsKeyInDictionary(pair.Value[1], dCommandBytes) == false)
                    { // Both Name and Bytes are NOT in the Dictionary
                        // A row counts as unknown only if its name is absent from dCommandNames
                        // and its bytes field is also absent from dCommandBytes. A match on either
                        // one keeps it out of this tally. Value[1] always exists because the
                        // parser builds every entry as a two-element array.
                        lsOut.Add("Setting: " + pair.Key + ", " + pair.Value[0] + ", " + pair.Value[1] + " not found in Command List." );
                        liNotImported++;
                        if (liNotImported > 1)
                            stringSkippedCommands += Environment.NewLine;
                        stringSkippedCommands += pair.Key + ", " + pair.Value[0] + ", " + pair.Value[1];
                    }
                    // A row with both an empty name and an empty bytes field is left out of the
                    // blank-value check. Any other row whose value trims to empty is listed. A
                    // value of spaces only counts as blank.
                    if(pair.Key.Length > 0 || pair.Value[1].Length > 0)
                    { 
                        // we need to check that the Value isn't blank...
                        if(pair.Value[0].Trim().Length == 0)
                        { // Null or blank Value... 
                            lsOut.Add("Setting: " + pair.Key + ", " + pair.Value[0] + ", " + pair.Value[1] + " has no Value in the Setting File.");
                            liCommandCountNotFoundInDictionary++;
                            if (liCommandCountNotFoundInDictionary > 1)
                                stringMissingCommands += Environment.NewLine;
                            stringMissingCommands += pair.Key + ", " + pair.Value[0] + ", " + pair.Value[1];
                        }
                    }
                }


                // Warns about the unknown names before touching the device. OK continues with the
                // rest, and Cancel ends the import with no write performed.
                if (liNotImported > 0) // message about what commands aren't in the database...
                {
                    lsOut.Add("There were " + liNotImported + " Settings in the Setting file not found in the database ..");
                    string stringMessage = "There were " + liNotImported + " Settings in the Settings file not found in the database: ";
                    stringMessage += stringSkippedCommands;
                    stringMessage += Environment.NewLine;
                    stringMessage += Environment.NewLine;
                    // The offered count is total keys minus unknown ones. For example, 20 keys
                    // with 3 unknown asks about reloading 17.
                    stringMessage += "Do you want to Reload the remaining " + (dictDump.Keys.Count-liNotImported) + " Settings that were found?";
                    if (MessageBox.Show(stringMessage, MessageBoxTitleStartBlock + "Settings Not Found", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Cancel)
                    {
                        lsOut.Add(stringMethod + " Cancelling Import of Settings File");
                        goto exitit;
                    }
                    else
                        lsOut.Add("Operator chose to ignore " + liNotImported + " Missing or Unsupported Settings.");
                }
                else
                {
                    lsOut.Add("All " + dictDump.Keys.Count + " Settings in the Saved Settings file were found in the database");
                }

                // This second dialog appears only after the first one was accepted or not needed.
                // Its count subtracts only the blank entries. For example, 20 keys with 2 blank
                // values reports 18, regardless of how many were also unknown.
                if (liCommandCountNotFoundInDictionary > 0) // message about what settings have no value...
                {
                    lsOut.Add("There were " + liCommandCountNotFoundInDictionary + " Settings in the Setting file with no Value ..");
                    string stringMessage = "There were " + liCommandCountNotFoundInDictionary + " Settings in the Settings file with no Value: ";
                    stringMessage += stringMissingCommands;
                    stringMessage += Environment.NewLine;
                    stringMessage += "You can edit this file manually and enter the appropriate settings, or they will be skipped when importing.";
                    stringMessage += Environment.NewLine;
                    stringMessage += Environment.NewLine;
                    stringMessage += "Do you want to Reload the remaining " + (dictDump.Keys.Count - liCommandCountNotFoundInDictionary) + " Settings that were found?";
                    if (MessageBox.Show(stringMessage, MessageBoxTitleStartBlock + "Blank Setting(s) Detected", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Cancel)
                    {
                        lsOut.Add(stringMethod + " Cancelling Import of Settings File");
                        goto exitit;
                    }
                    else
                        lsOut.Add("Operator chose to ignore " + liCommandCountNotFoundInDictionary + " Blank Settings.");
                }
                // *********************************

                string stringVersionFinal;

                // The version known before detection is saved so that a change made by
                // TestComPorts, which receives msLastVersion by ref, can be detected right after.
                stringVersionFinal = msLastVersion;

                // Detection must succeed before any write. On failure the import stops and nothing
                // is sent to the device.
                if (!TestComPorts(ref msLastPort, ref msLastVersion, ref lsOut))
                {
                    lsOut.Add(stringMethod + ", Unable to detect device..");              
                    goto exitit;
                }

                // When the version reported after detection differs from the saved one, the
                // command tables are reloaded. This ensures the later name lookups and write
                // commands match the firmware now connected.
                if (msLastVersion.CompareTo(stringVersionFinal) != 0) // the firmware has been upgraded...so we need to reload all the commands...
                {
                    string stringVer = msLastVersion;
                    // Nulls are replaced only in the copy used for the log line. LoadAllCommands
                    // still receives the raw msLastVersion.
                    stringVer = stringVer.Replace('\0', ' ');
                    lsOut.Add("Version Changed: " + stringVersionFinal + " ==> " +stringVer + " , Reloading new commands ...");
                    LoadAllCommands(UTIL.SelectedStartupProduct, msLastVersion); // this forces new commands to be loaded for this firmware...
                }

                // Confirm the Cancel Button wasn't pressed ...
                if (mbCancelRequested == true || mbCancelHandled == true || mbCancelExecute == true || mbCancelExecuted == true)
                {
                    lsOut.Add(stringMethod + " ERROR!  Operator chose to cancel..");              
                    goto exitit;
                }

                // This path writes a single command, so the retry, skip and counting logic below
                // runs once.
                string[] lsStrings = new string[] { "lcd" } ;

                foreach (string stringCommand in lsStrings)
                {
                    // This gate runs before each command. It logs, waits, aborts on cancel, and
                    // keeps looping while mbPauseBurn is set. It leaves through the break only
                    // when neither flag is raised.
                    while (true)
                    {
                        cLogger.OutAndClear(ref lsOut);
                        UTIL.Wait(1.0d);
    

                        // we have to accomodate the cancel....
                        if (mbCancelRequested == true || mbCancelHandled == true || mbCancelExecute == true || mbCancelExecuted == true)
                        {
                            boolRtn = false;
                            lsOut.Add(stringMethod + " ERROR!  Operator chose to cancel..");
                            goto exitit;
                        }
                        // While the pause flag stays set, the loop calls NotifyPauseDuration and
                        // waits, then tests cancel and pause again on the next pass.
                        if (mbPauseBurn == true)
                        { // this isn't a "real pause" to user because the setting occurs just after the plug is unplugged, and pausing here doesn't help..but call it anyway ...
                            NotifyPauseDuration();
                            UTIL.Wait(1000);
                            continue;
                        }


                        break;
                    }

                    // Retry state is per command. boolRetryWrite starts true and is cleared only
                    // when both writes in one attempt succeed. intRetryCounter counts attempts.
                    clsCommand cCmd = new clsCommand();
                    bool boolRetryWrite = true;
                    int intRetryCounter = 0;

                    if (stringCommand.CompareTo("tunit") == 0 && dictDump.ContainsKey(stringCommand) == false)
                    { // TUNIT is needed in the original export DB, but may not be available in the new Firmware for reading/writing...
                        if (boolExpertMode == true)
                            lsOut.Add("Skipping " + stringCommand + ", " + cCmd.Name + " wasn't in the Export file and is likely not supported as 'Readable' by the original firmware..");
                        continue;
                    }
                    // Don't allow lcd to be written if it wasn't in new firmware.
                    if(stringCommand.CompareTo("lcd" ) == 0 && clsCommands.IsKeyInDictionary( stringCommand, dCommandNames) == false)
                    {
                        if (boolExpertMode == true)
                            lsOut.Add("Skipping " + stringCommand + ", it was in the Export file and is likely not supported as 'Writeable' by the new firmware..");
                        continue;
                    }

                    // A listed command that is not in the name table, other than the skipped cases
                    // above, aborts the whole import rather than being skipped.
                    if (clsCommands.IsKeyInDictionary(stringCommand, dCommandNames))
                    {
                        // Index 0 of the stored pair is the value and index 1 is the bytes. If the
                        // file has no row for this name, this lookup throws KeyNotFoundException,
                        // and the catch block handles it with boolRtn still false.
                        string stringValue = dictDump[stringCommand][0];

                        // Fills cCmd from the name table. A false return aborts the import because
                        // the write needs the command's flags and name.
                        if (clsCommands.GetCommandByName(stringCommand, dCommandNames, ref cCmd, ref lsOut))
                        {
                            // The skip checks run in order: not writable, then not implemented,
                            // then test. Only a command that passes all three is written, and the
                            // skip messages appear only in expert mode.
                            if (cCmd.IsWriteable == false)
                            {
                                if (boolExpertMode == true)
                                    lsOut.Add("Skipping Non-writable Fn: " + cCmd.Name);
                            }
                            else if (cCmd.IsNotImplemented == true)
                            {
                                if (boolExpertMode == true)
                                    lsOut.Add("Skipping Not-Implemented Fn: " + cCmd.Name);
                            }
                            else if (cCmd.IsTest == true)
                            {
                                if (boolExpertMode == true)
                                    lsOut.Add("Skipping Test Fn: " + cCmd.Name);
                            }
                            else
                            {
                                // Each pass is one attempt. It logs, waits, honours cancel, and
                                // then writes the same value twice.
                                while (true)
                                {
                                    cLogger.OutAndClear(ref lsOut);
                                    UTIL.Wait(1.0d);

                                    // we have to accomodate the cancel....
                                    if (mbCancelRequested == true || mbCancelHandled == true || mbCancelExecute == true || mbCancelExecuted == true)
                                    {
                                        boolRtn = false;
                                        lsOut.Add(stringMethod + " ERROR!  Operator chose to cancel..");
                                        goto exitit;
                                    }

                                    // Write the Value from .csv file...
                                    intRetryCounter++;

                                    string stringNewValue = stringValue;

                                    // The same value and the file's bytes field are sent twice in
                                    // a row. The attempt counts as successful only if both calls
                                    // return Success, so one failed call forces a retry.
                                    WriteSettingResult iWriteResult = WriteSetting_OuterFunction(cCmd.Name, stringNewValue, ref lsOut, dictDump[stringCommand][1]);
                                    Form1.WriteSettingResult iWriteResult2 = WriteSetting_OuterFunction(cCmd.Name, stringNewValue, ref lsOut, dictDump[stringCommand][1]);
                                    if (iWriteResult == WriteSettingResult.Success && iWriteResult2 == WriteSettingResult.Success)
                                        boolRetryWrite = false;

                                    // for exceptions we want to print the failure info...
                                    if (boolRetryWrite == true)
                                    {
                                        // The failure block records the attempt number, the
                                        // command's write command and both results. This lets the
                                        // log show which of the two writes failed on each try.
                                        string stringFailure = "=========================================";
                                        stringFailure += cCmd.Name + ": " + Environment.NewLine;
                                        stringFailure += UTIL.PadLead("Setting, Try#") + cCmd.Name + ", " + intRetryCounter + Environment.NewLine;
                                        stringFailure += UTIL.PadLead("Write Command") + cCmd.WriteCommand + Environment.NewLine;
                                        stringFailure += UTIL.PadLead("Write 1 Result") + iWriteResult + Environment.NewLine;
                                        stringFailure += UTIL.PadLead("Write 2 Result") + iWriteResult2 + Environment.NewLine;
                                        lsOut.Add(stringFailure);
                                    }

                                    // The counter is incremented before this test, so attempts 1
                                    // to 3 may continue and attempt 4 always breaks. That allows
                                    // at most four attempts, or eight writes. Trace: failing on
                                    // every try gives counter 1, 2 and 3 with continue, then 4
                                    // with break.
                                    if (intRetryCounter <= 3 && boolRetryWrite == true)// Retry 3 times...
                                        continue;
                                    else
                                    {
                                        cLogger.OutAndClear(ref lsOut);
                                        break;
                                    }
                                }
                            }

                            // A command counts as an error only when it used all four attempts and
                            // the last one still failed. Success on the fourth attempt leaves
                            // boolRetryWrite false and counts as OK.
                            if (intRetryCounter > 3 && boolRetryWrite)
                                intLoadedError++;
                            else
                                intLoadedOK++;
                        }
                        else
                        {
                            // Reached when the name was in the table but its command object could
                            // not be retrieved. The import stops here.
                            lsOut.Add(stringMethod + " Unable to load required Command: " + stringCommand + "; Cannot continue");
                            goto exitit;
                        }
                    }
                    else
                    {
                        lsOut.Add(stringMethod + " Unable to find required Command: " + stringCommand + "; Cannot continue");
                        goto exitit;
                    }
                }

                // The summary is logged only when the loop completes. Aborts through goto skip it.
                lsOut.Add("Imported Settings File and Restored Settings to Device..");
                lsOut.Add(UTIL.PadLead("Settings File") + stringFileToLoad);
                lsOut.Add(UTIL.PadLead("Settings Found in File") + intLinesRead);
                lsOut.Add(UTIL.PadLead("Failures") + intLoadedError);
                lsOut.Add(UTIL.PadLead("Successful") + intLoadedOK);
                lsOut.Add(UTIL.PadLead("Not in Attribute Database") + intLinesNotFoundInDictionary);

                // Added 2019-08-23, return Success only if all settings are successful, for the Command Line, if it detects a false positive, imports fail...
                if (intLoadedOK >= 0 && intLoadedError == 0)
                    boolRtn = true;
                else
                    lsOut.Add("There were failures loading settings from the file ... refer to the log file for more information.");

                cLogger.OutAndClear(ref lsOut);
                UTIL.Wait(1.0d);

            }
            catch (Exception ex)
            {
                string stringException = "Error Writing Settings from File: " + stringFileToLoad;
               // An exception anywhere in the body, including a missing key in dictDump, is logged
               // here. Execution then falls through into exitit with boolRtn still false.
               cLogger.OutError(stringMethod, stringException, ex, true, Output.eLogInfoType.ERROR, new Output.clsLogLevel(Output.eLogInfoOutput.FILE_ONLY, Output.eLogInfoOutput.BOTH_FILE_AND_SCREEN, Output.eLogInfoOutput.BOTH_FILE_AND_SCREEN));
            }


            // Every path reaches this block: each goto, normal completion, and fall-through from
            // the catch. It makes sure any messages still in lsOut are handed to the logger before
            // returning.
            exitit:
            {
                cLogger.OutAndClear(ref lsOut);
                UTIL.Wait(1.0d);

                cLogger.OutAndClear(ref lsOut);
                UTIL.Wait(1.0d);
            }

            return boolRtn;
        }

        /// <summary>
        /// Restores a fixed set of calibration and identity settings from the file. Unlike the
        /// "lcd"-only path, it records the version before and after device detection so "tunit" can
        /// be converted between versions. It turns calibration on before writing and soft-resets
        /// the device on exit once device writes have begun. Returns true only when at least one
        /// command was counted OK and none failed after all retries.
        /// </summary>
        public bool WriteV2AllSettingsFromFile(string stringFileToLoad)
        {
            string stringMethod = MethodBase.GetCurrentMethod().Name;

            bool boolRtn = false;

            List<string> lsOut = new List<string>();
            Dictionary<string, string[]> dictDump;

            // Set true once the device has been detected and no cancel is pending. It tells exitit
            // whether to send a soft reset, so aborts that happen before any device write leave
            // the device untouched.
            bool boolResetAFE = false;

            try
            {

                lsOut.Add(stringMethod + ": Importing Settings File: " + stringFileToLoad);
                if (!ImportDumpCSVFile(stringFileToLoad, ref lsOut, out dictDump))
                {
                    lsOut.Add(stringMethod + " Unable to Import " + stringFileToLoad);
                    goto exitit;
                }

                if (mbCancelRequested == true || mbCancelHandled == true || mbCancelExecute == true || mbCancelExecuted == true)
                {
                    lsOut.Add(stringMethod + " ERROR!  Operator chose to cancel..");
                    goto exitit;
                }

                int intLinesRead = dictDump.Keys.Count;

                int intLoadedOK = 0;
                int intLoadedError = 0;
                int intLinesNotFoundInDictionary = 0;

                lsOut.Add("Processing " + dictDump.Keys.Count + " Device Settings from file ..");


                int liNotImported = 0;
                string stringSkippedCommands = "";

                int liCommandCountNotFoundInDictionary = 0;
                string stringMissingCommands = "";

                // ********************************* Check to see if all commands are known ... if not show a messagebox asking whether we want to continue or not..
                foreach (KeyValuePair<string, string[]> pair in dictDump)
                {
                    // Same pre-scan as the "lcd"-only path, except that "tunit" is also exempt
                    // from the unknown-name tally when the current name table lacks it. This
                    // matches the write loop, which skips it in that case.
                    if (pair.Key.CompareTo("lcd") == 0 && clsCommands.IsKeyInDictionary(pair.Key, dCommandNames) == false)
                    {
                        if (boolExpertMode == true)
                            lsOut.Add("Skipping " + pair.Key + ", it was in the Export file and is likely not supported as 'Writable' by the new firmware..");
                    }
                    else if (pair.Key.CompareTo("tunit") == 0 && clsCommands.IsKeyInDictionary(pair.Key, dCommandNames) == false)
                    {
                        if (boolExpertMode == true)
                            lsOut.Add("Skipping " + pair.Key + ", it was in the Export file and is likely not supported as 'Writable' by the new firmware..");
                    }
                    // Determine if there are any invalid commands in the .csv even if we continue or not.
                    else if (clsCommands.IsKeyInDictionary(pair.Key, dCommandNames) == false && clsCommands.IsKeyInDictionary(pair.Value[1], dCommandBytes) == false)
                    { // Both Name and Bytes are NOT in the Dictionary
                        lsOut.Add("Setting: " + pair.Key + ", " + pair.Value[0] + ", " + pair.Value[1] + " not found in Command List.");
                        liNotImported++;
                        if (liNotImported > 1)
                            stringSkippedCommands += Environment.NewLine;
                        stringSkippedCommands += pair.Key + ", " + pair.Value[0] + ", " + pair.Value[1];
                    }
                    if (pair.Key.Length > 0 || pair.Value[1].Length > 0)
                    {
                        // we need to check that the Value isn't blank...
                        if (pair.Value[0].Trim().Length == 0)
                        { // Null or blank Value... 
                            lsOut.Add("Setting: " + pair.Key + ", " + pair.Value[0] + ", " + pair.Value[1] + " has no Value in the Setting File.");
                            liCommandCountNotFoundInDictionary++;
                            if (liCommandCountNotFoundInDictionary > 1)
                                stringMissingCommands += Environment.NewLine;
                            stringMissingCommands += pair.Key + ", " + pair.Value[0] + ", " + pair.Value[1];
                        }
                    }
                }


                if (liNotImported > 0) // message about what commands aren't in the database...
                {
                    lsOut.Add("There were " + liNotImported + " Settings in the Setting file not found in the database ..");
                    string stringMessage = "There were " + liNotImported + " Settings in the Settings file not found in the database: ";
                    stringMessage += stringSkippedCommands;
                    stringMessage += Environment.NewLine;
                    stringMessage += Environment.NewLine;
                    stringMessage += "Do you want to Reload the remaining " + (dictDump.Keys.Count - liNotImported) + " Settings that were found?";
                    if (MessageBox.Show(stringMessage, MessageBoxTitleStartBlock + "Settings Not Found", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Cancel)
                    {
                        lsOut.Add(stringMethod + " Cancelling Import of Settings File");
                        goto exitit;
                    }
                    else
                        lsOut.Add("Operator chose to ignore " + liNotImported + " Missing or Unsupported Settings.");
                }
                else
                {
                    lsOut.Add("All " + dictDump.Keys.Count + " Settings in the Saved Settings file were found in the database");
                }

                if (liCommandCountNotFoundInDictionary > 0) // message about what settings have no value...
                {
                    lsOut.Add("There were " + liCommandCountNotFoundInDictionary + " Settings in the Setting file with no Value ..");
                    string stringMessage = "There were " + liCommandCountNotFoundInDictionary + " Settings in the Settings file with no Value: ";
                    stringMessage += stringMissingCommands;
                    stringMessage += Environment.NewLine;
                    stringMessage += "You can edit this file manually and enter the appropriate settings, or they will be skipped when importing.";
                    stringMessage += Environment.NewLine;
                    stringMessage += Environment.NewLine;
                    stringMessage += "Do you want to Reload the remaining " + (dictDump.Keys.Count - liCommandCountNotFoundInDictionary) + " Settings that were found?";
                    if (MessageBox.Show(stringMessage, MessageBoxTitleStartBlock + "Blank Setting(s) Detected", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == System.Windows.Forms.DialogResult.Cancel)
                    {
                        lsOut.Add(stringMethod + " Cancelling Import of Settings File");
                        goto exitit;
                    }
                    else
                        lsOut.Add("Operator chose to ignore " + liCommandCountNotFoundInDictionary + " Blank Settings.");
                }
                // *********************************

                string stringVersionInitial;
                string stringVersionAfterSettingsReset;
                string stringVersionFinal;

                // Three versions are tracked. The initial one is taken from the form's version
                // label. The one "after settings reset" comes from detection, with nulls removed.
                // The final one is the pre-detection msLastVersion, used only to decide whether to
                // reload the command tables.
                stringVersionInitial = labelVersionCurrent.Text;
                stringVersionAfterSettingsReset = msLastVersion;
                stringVersionFinal = msLastVersion;

                if (!TestComPorts(ref msLastPort, ref msLastVersion, ref lsOut))
                {
                    lsOut.Add(stringMethod + ", Unable to detect device..");                    
                    goto exitit;
                }

                stringVersionAfterSettingsReset = msLastVersion;
                // Nulls become spaces and are then trimmed. For example, a version ending in two
                // null characters compares cleanly in the "3.6a" test and in
                // GetUpdatedTUNITSetting.
                stringVersionAfterSettingsReset = stringVersionAfterSettingsReset.Replace('\0', ' ').Trim(); // replace any nulls...

                if (msLastVersion.CompareTo(stringVersionFinal) != 0) // the firmware has been upgraded...so we need to reload all the commands...
                {
                    string stringVer = msLastVersion;
                    stringVer = stringVer.Replace('\0', ' ');
                    lsOut.Add("Version Changed: " + stringVersionFinal + " ==> " + stringVer + " , Reloading new commands ...");
                    LoadAllCommands(UTIL.SelectedStartupProduct, msLastVersion); // this forces new commands to be loaded for this firmware...
                }

                // Confirm the Cancel Button wasn't pressed ...
                if (mbCancelRequested == true || mbCancelHandled == true || mbCancelExecute == true || mbCancelExecuted == true)
                {
                    lsOut.Add(stringMethod + " ERROR!  Operator chose to cancel..");                 
                    goto exitit;
                }

                // Set before the first device write below, so any abort from here on still
                // triggers the soft reset in exitit.
                boolResetAFE = true;


                // Only for the transmitter-only product is a soft reset sent before the writes.
                // Other products go straight to the cancel check and the calibration write.
                if (UTIL.SelectedStartupProduct == ProductSelected.AG_TRANSMITTER_ONLY)
                {
                    WriteSimple(clsCommands.ResetSoft.ToString(), true, ref lsOut ); // do a Reset:Soft so some commands can work
                    cLogger.OutAndClear(ref lsOut);
                    UTIL.Wait( 1.0d );
                }

                // Confirm the Cancel Button wasn't pressed ...
                if (mbCancelRequested == true || mbCancelHandled == true || mbCancelExecute == true || mbCancelExecuted == true)
                {
                    lsOut.Add(stringMethod + " ERROR!  Operator chose to cancel..");                  
                    goto exitit;
                }

                
                // need to set the CAL On before we continue ..
                WriteSimple(clsCommands.CalOn.ToString(), true, ref lsOut); // Turn Cal On.
                // The calibration-on write just above happens once, before the loop. Its result is
                // not checked, and the loop proceeds even if the device did not accept it.
                cLogger.OutAndClear(ref lsOut);
                UTIL.Wait(1.0d);

                // Confirm the Cancel Button wasn't pressed ...
                if (mbCancelRequested == true || mbCancelHandled == true || mbCancelExecute == true || mbCancelExecuted == true)
                {
                    lsOut.Add(stringMethod + " ERROR!  Operator chose to cancel..");                 
                    goto exitit;
                }

                // The commands are written in this fixed order. Each lowercase name must match a
                // key from the file, since parsing lowercased all keys.
                string[] lsStrings = new string[] { "q1", "q4", "cutoff", "version.lower", "serial.lower", "model.lower", "fsadc", "zradc", "config", "hz.cycle", "fsflow", "tunit" ,"lcd" };

                foreach (string stringCommand in lsStrings)
                {
                    while(true)
                    {
                        cLogger.OutAndClear(ref lsOut);
                        UTIL.Wait(1.0d);


                        // we have to accomondate the cancel....
                        if (mbCancelRequested == true || mbCancelHandled == true || mbCancelExecute == true || mbCancelExecuted == true)
                        {
                            boolRtn = false;
                            lsOut.Add(stringMethod + " ERROR!  Operator chose to cancel..");
                            goto exitit;
                        }
                        if (mbPauseBurn == true)
                        { // this isn't a "real pause" to user because the setting occurs just after the plug is unplugged, and pausing here doesn't help..but call it anyway ...
                            NotifyPauseDuration();
                            UTIL.Wait(1000);
                            continue;
                        }


                        break;
                    }

                    clsCommand cCmd = new clsCommand();
                    bool boolRetryWrite = true;
                    int intRetryCounter = 0;

                    // "tunit" is skipped without error when the file has no row for it. The loop
                    // reaches this check before the dictDump lookup, which would otherwise throw.
                    // cCmd.Name here is still the value from a freshly constructed command.
                    if (stringCommand.CompareTo("tunit") == 0 && dictDump.ContainsKey(stringCommand) == false)
                    { // TUNIT is needed in the original export DB, but may not be available in the new Firmware for reading/writing...
                        if (boolExpertMode == true)
                            lsOut.Add("Skipping " + stringCommand + ", " + cCmd.Name + " wasn't in the Export file and is likely not supported as 'Readable' by the original firmware..");
                        continue;
                    }
                    // Don't allow lcd to be written if it wasn't in new firmware.
                    if (stringCommand.CompareTo("lcd") == 0 && clsCommands.IsKeyInDictionary(stringCommand, dCommandNames) == false)
                    {
                        if (boolExpertMode == true)
                            lsOut.Add("Skipping " + stringCommand + ", it was in the Export file and is likely not supported as 'Writeable' by the new firmware..");
                        continue;
                    }
                    // Don't allow tunit to be written if it wasn't in new firmware.
                    if (stringCommand.CompareTo("tunit") == 0 && clsCommands.IsKeyInDictionary(stringCommand, dCommandNames) == false)
                    {
                        if (boolExpertMode == true)
                            lsOut.Add("Skipping " + stringCommand + ", it was in the Export file and is likely not supported as 'Writeable' by the new firmware..");
                        continue;
                    }

                    if (clsCommands.IsKeyInDictionary(stringCommand, dCommandNames))
                    {
                        // For every listed name other than "tunit", a missing row in the file
                        // throws here, and the catch path ends the import with false.
                        string stringValue = dictDump[stringCommand][0];

                        // If TUNIT is being copied between firmware versions, then use an updated value for the new firmware

                        if (clsCommands.GetCommandByName(stringCommand, dCommandNames, ref cCmd, ref lsOut))
                        {
                            if (cCmd.IsWriteable == false)
                            {
                                if(boolExpertMode == true)
                                    lsOut.Add("Skipping Non-writable Fn: " + cCmd.Name);
                            }
                            else if (cCmd.IsNotImplemented == true)
                            {
                                if (boolExpertMode == true)
                                    lsOut.Add("Skipping Not-Implemented Fn: " + cCmd.Name);
                            }
                            else if (cCmd.IsTest == true)
                            {
                                if (boolExpertMode == true)
                                    lsOut.Add("Skipping Test Fn: " + cCmd.Name);
                            }
                            // Because 3.6A doesn't properly support TUNIT, skip this setting...
                            else if (cCmd.Name.ToLowerInvariant().CompareTo("tunit") == 0 && stringVersionAfterSettingsReset.ToLowerInvariant().Contains("3.6a") == true)
                            {
                                // This skip applies when the command is "tunit" and the trimmed
                                // post-detection version contains "3.6a", compared
                                // case-insensitively. Like the other skips, it logs only in expert
                                // mode.
                                if (boolExpertMode == true)
                                    lsOut.Add("3.6A doesn't support reading of TUNIT");
                            }
                            else
                            {
                                while (true)
                                {
                                    cLogger.OutAndClear(ref lsOut);
                                    UTIL.Wait(1.0d);

                                    // we have to accomondate the cancel....
                                    if (mbCancelRequested == true || mbCancelHandled == true || mbCancelExecute == true || mbCancelExecuted == true)
                                    {
                                        boolRtn = false;
                                        lsOut.Add(stringMethod + " ERROR!  Operator chose to cancel..");
                                        goto exitit;
                                    }

                                    // Write the Value from .csv file...
                                    intRetryCounter++;

                                    string stringNewValue = stringValue;

                                    // Only "tunit" has its value rewritten, and it is rewritten
                                    // freshly on every attempt from the original file value. This
                                    // means retries never stack conversions.
                                    if (cCmd.Name.ToLowerInvariant().CompareTo("tunit") == 0)
                                    {
                                        // The conversion uses the version from before detection
                                        // and the version after it. If no conversion is found, the
                                        // file's value is written unchanged and the log records
                                        // that it may be invalid.
                                        if (GetUpdatedTUNITSetting(stringVersionInitial, stringVersionAfterSettingsReset,
                                                                               stringValue, out string stringUpdatedTUNIT) == false)
                                        {
                                            lsOut.Add(stringMethod + " ERROR!  Unable to determine Correct TUNIT Value for new Firmware Version");
                                            lsOut.Add(stringMethod + "         Using original value which may be invalid: " + stringValue);
                                        }
                                        else
                                        {
                                            lsOut.Add(stringMethod + " Updating TUNIT based on Firmware Version Change");
                                            lsOut.Add(stringMethod + "\tOriginal Firmware Version: " + stringVersionInitial + ", New: " + stringVersionAfterSettingsReset);
                                            lsOut.Add(stringMethod + "\tTUNIT Value, Original: " + stringValue + ", New: " + stringUpdatedTUNIT);
                                            stringNewValue = stringUpdatedTUNIT;
                                        }
                                    }

                                    // Both writes send the possibly converted value with the
                                    // file's bytes field. Success requires both calls to return
                                    // Success.
                                    WriteSettingResult iWriteResult = WriteSetting_OuterFunction(cCmd.Name, stringNewValue, ref lsOut, dictDump[stringCommand][1]);
                                    Form1.WriteSettingResult iWriteResult2 = WriteSetting_OuterFunction(cCmd.Name, stringNewValue, ref lsOut, dictDump[stringCommand][1]);
                                    // We need to Write Twice cuz for some reason we
                                    // don't get a response to the 1st write?  ... but it updates the setting...????
                                    if (iWriteResult == WriteSettingResult.Success && iWriteResult2 == WriteSettingResult.Success)
                                        boolRetryWrite = false;

                                    // for exceptions we want to print the failure info...
                                    if (boolRetryWrite == true)
                                    {
                                        string stringFailure = "=========================================";
                                        stringFailure += cCmd.Name + ": " + Environment.NewLine;
                                        stringFailure += UTIL.PadLead("Setting, Try#") + cCmd.Name + ", " + intRetryCounter + Environment.NewLine;
                                        stringFailure += UTIL.PadLead("Write Command") + cCmd.WriteCommand + Environment.NewLine;
                                        stringFailure += UTIL.PadLead("Write 1 Result") + iWriteResult + Environment.NewLine;
                                        stringFailure += UTIL.PadLead("Write 2 Result") + iWriteResult2 + Environment.NewLine;

                                        lsOut.Add(stringFailure);
                                    }

                                    // Same limit as the other path: the counter runs 1 to 4, so
                                    // there are at most four attempts and the fourth always breaks
                                    // out.
                                    if (intRetryCounter <= 3 && boolRetryWrite == true)// Retry 3 times...
                                        continue;
                                    else
                                    {
                                        cLogger.OutAndClear(ref lsOut);
                                        break;
                                    }
                                }
                            }

                            // Commands skipped before the retry loop leave intRetryCounter at 0,
                            // so this test is false for them.
                            if (intRetryCounter > 3 && boolRetryWrite)
                                intLoadedError++;
                            else
                                intLoadedOK++;
                        }
                        else
                        {
                            lsOut.Add(stringMethod + " Unable to load required Command: " + stringCommand + "; Cannot continue");
                            goto exitit;
                        }
                    }
                    else
                    {
                        lsOut.Add(stringMethod + " Unable to find required Command: " + stringCommand + "; Cannot continue");
                        goto exitit;
                    }
                }

                lsOut.Add("Imported Settings File and Restored Settings to Device..");
                lsOut.Add(UTIL.PadLead("Settings File") + stringFileToLoad);
                lsOut.Add(UTIL.PadLead("Settings Found in File") + intLinesRead);
                lsOut.Add(UTIL.PadLead("Failures") + intLoadedError);
                lsOut.Add(UTIL.PadLead("Successful") + intLoadedOK);
                lsOut.Add(UTIL.PadLead("Not in Attribute Database") + intLinesNotFoundInDictionary);

                // Added 2019-08-23, return Success only if all settings are successful, for the Command Line, if it detects a false positive, imports fail...
                if (intLoadedOK > 0 && intLoadedError == 0)
                    boolRtn = true;
                else
                    lsOut.Add("There were failures loading settings from the file ... refer to the log file for more information.");

                // boolRtn is true at this point only if at least one command was counted OK and
                // intLoadedError is zero. For example, one command that failed all four attempts
                // makes the whole import return false.
                cLogger.OutAndClear(ref lsOut);
                UTIL.Wait(1.0d);

            }
            catch (Exception ex)
            {
                string stringException = "Error Writing Settings from File: " + stringFileToLoad;
                cLogger.OutError(stringMethod, stringException, ex, true, Output.eLogInfoType.ERROR, new Output.clsLogLevel(Output.eLogInfoOutput.FILE_ONLY, Output.eLogInfoOutput.BOTH_FILE_AND_SCREEN, Output.eLogInfoOutput.BOTH_FILE_AND_SCREEN));
            }

            // Besides flushing the log, this sends a soft reset whenever boolResetAFE was set.
            // That includes aborts and exceptions that occurred after device writes began.
            // Messages from the reset are flushed by the second OutAndClear.
            exitit:
            {
                cLogger.OutAndClear(ref lsOut);
                UTIL.Wait(1.0d);
                // do a Reset:Soft to return things to 'normal'...
                if (boolResetAFE == true)
                    WriteSimple(clsCommands.ResetSoft.ToString(), true, ref lsOut);

                cLogger.OutAndClear(ref lsOut);
                UTIL.Wait(1.0d);
            }

            return boolRtn;
        }


        // Validate a single setting value before writing it:
        // 1. That if there is a parm for the command that is required, it is not blank.
        // 2. That if there is a parm for the command that is not required, it is blank.
        // 3. That the value is not a NAK or NACK response.
        public bool ConfirmSettingValueIsValidToWrite(clsCommand cCmd, string stringValue, ref List<string> lsOut )
        {
           
            // The command name is lowercased before asking whether its write takes a parameter. A
            // null stringValue would throw at the Length checks that follow.
            if (IsWriteCommandParameterRequired(cCmd.Name.ToLower(), ref lsOut))
            {
                if (stringValue.Length == 0)
                {
                    lsOut.Add(cCmd.Name + " parameter is required");
                    return false;
                }
            }
            else
            {
                // When no parameter is expected, any non-empty value is rejected, including one
                // made only of spaces, because Length is tested without trimming.
                if (stringValue.Length > 0)
                {
                    lsOut.Add(cCmd.Name + " parameter must be <blank> instead of '" + stringValue + "'");
                    return false;
                }
            }
            

            // The value is rejected when it matches "NAK" or "NACK" exactly, case included. A
            // value such as "nak" passes. This test runs only after the parameter-presence check,
            // so a command that takes no parameter fails earlier with the "must be <blank>"
            // message instead.
            if (stringValue.CompareTo("NAK") == 0)
            {
                lsOut.Add(cCmd.Name + " Parameter not valid, Ignoring Write of " + stringValue);
                return false;
            }
            if (stringValue.CompareTo("NACK") == 0)
            {
                lsOut.Add(cCmd.Name + " Parameter not valid, Ignoring Write of " + stringValue);
                return false;
            }
            
            // True means the value passed the presence check and is not one of the two rejected
            // strings.
            return true;
        }

        // Reads in a .csv file line-by-line and returns the contents in a Dictionary with the KEY = name and with a single value = a string[] {value, bytes}
        public bool ImportDumpCSVFile(string stringFile, ref List<string> lsOut, out Dictionary<string, string[]> dictDump )
        {
            // Reads every CSV row first and parses afterwards. A read error therefore leaves
            // dictDump as the empty dictionary created below, and the method returns false.
            string stringMethod = MethodBase.GetCurrentMethod().Name;

            bool rtn = false;
            // The out parameter is assigned before the try so callers always receive a non-null
            // dictionary, even after an exception.
            dictDump = new Dictionary<string, string[]>();

            List<string[]> lsaRows = new List<string[]>();
            try
            {
                // TextFieldParser opens the file by path. The using block closes it before parsing
                // starts.
                using (var MyReader = new Microsoft.VisualBasic.FileIO.TextFieldParser(stringFile))
                {
                    MyReader.TextFieldType = Microsoft.VisualBasic.FileIO.FieldType.Delimited;
                    // The file is split on commas only. With the parser's default quote handling,
                    // a quoted field containing commas stays a single field.
                    MyReader.SetDelimiters(","); // NOTE: THIS SHOULD BE THE SAME DELIMETER AS WriteDumpCSVFile();  -- DON'T CHANGE THIS TO A VARIABLE !!!
                    while (MyReader.EndOfData != true)
                    {
                        // Rows can have any number of fields here. The parse step rejects rows
                        // with fewer than three and ignores any fields beyond the third.
                        string[] lsRow = MyReader.ReadFields();
                        lsaRows.Add(lsRow);
                    }
                }
                // Replaces the empty dictionary with the parsed one. If this call throws, dictDump
                // keeps whatever it held before.
                dictDump = GetDictionaryAfterParsingDumpCSVRows(stringFile, lsaRows, ref lsOut);
            }
            catch (Exception ex)
            {
                string stringException = "Error Reading Settings File " + stringFile;
                cLogger.OutError(stringMethod, stringException, ex, false, Output.eLogInfoType.ERROR, new Output.clsLogLevel(Output.eLogInfoOutput.FILE_ONLY, Output.eLogInfoOutput.BOTH_FILE_AND_SCREEN, Output.eLogInfoOutput.BOTH_FILE_AND_SCREEN));
            }

            // Success means at least one distinct name was read. A file containing only short or
            // duplicate rows returns false.
            if (dictDump.Keys.Count > 0)
                rtn = true;

            
            // In expert mode the parse messages go through OutAndClear. Otherwise they are handed
            // to OutAndClearFileOnly.
            if (boolExpertMode == true)
                cLogger.OutAndClear(ref lsOut);
            else
                cLogger.OutAndClearFileOnly(ref lsOut);

            return rtn;
        }

        /// <summary>
        /// Builds the name → {value, bytes} map from the raw rows. Names are stored lowercase and
        /// the first occurrence of a name wins. Rows that are too short, and later duplicates, are
        /// reported in lsOut rather than failing the call. On an exception it returns the entries
        /// added so far.
        /// </summary>
        public Dictionary<string, string[]> GetDictionaryAfterParsingDumpCSVRows(string stringFile, List<string[]> lsaRows, ref List<string> lsOut)
        {
            string stringMethod = MethodBase.GetCurrentMethod().Name;

            // Declared outside the try so the catch can log the text of the row being parsed when
            // the error happened.
            string stringLine = "";
            int iRowCount = 0;
            // Counts only duplicate names. Rows rejected for having too few fields are reported
            // individually but not added to this total.
            int iRowTotal = 0;
            Dictionary<string, string[]> dRtn = new Dictionary<string, string[]>();;

            try
            {
                string stringError;
                string stringName;
                string stringValue;
                string stringBytes;

                foreach (string[] lsRow in lsaRows)
                {
                    iRowCount++;
                    stringLine = "Line #" + iRowCount + ": " + string.Join(", ", lsRow);

                    // Rows with fewer than three fields are skipped with a message. For example, a
                    // one-field row "q1" is reported as "not enough fields" and never enters the
                    // map.
                    if (lsRow.Count() < 3)
                    { // corrupted data .. maybe a blank line ... skip
                        stringError = stringMethod + " Error Loading CSV:" + Environment.NewLine;
                        stringError += "  - Parsing < " + stringLine + " >" + Environment.NewLine;
                        stringError += "  - There are not enough fields to read." + Environment.NewLine;
                        lsOut.Add(stringError);

                        continue;
                    }



                    // Only the first three fields are used, as name, value and bytes. Any further
                    // fields in the row are dropped.
                    stringName = lsRow[0];
                    stringValue = lsRow[1];
                    stringBytes = lsRow[2];

                    // Confirm there are no other Versions of this command in the list already

                    string[] arrStringByNameValueBytes;

                    // Array is determined as Key=Setting, Value={0=Value, 1=Bytes}
                    if (dRtn.ContainsKey(stringName.ToLower()) == true)
                    { // error because already in the dictionary ...
                        // Names are compared after lowercasing, so "Q1,5,x" followed by "q1,6,x"
                        // keeps value "5". The second row is logged and raises the ignored count
                        // to 1.
                        iRowTotal++;
                        stringError = stringMethod + " Error Loading CSV:" + Environment.NewLine;
                        stringError += "  - Parsing < " + stringLine + " >" + Environment.NewLine;
                        stringError += "  - Key < " + stringName.ToLower() + " > is already in the dictionary" + Environment.NewLine;
                        stringError += "  - Look for other cases of Key < " + stringName + " >";
                        lsOut.Add(stringError);
                    }
                    else
                    {
                        // is added as Key=Name, Value=Value&Bytes
                       arrStringByNameValueBytes = new string[2] { stringValue, stringBytes };
                       // The key is stored lowercase, which is why the write paths can look up
                       // entries with lowercase names such as "lcd" and "tunit".
                       dRtn.Add(stringName.ToLower(), arrStringByNameValueBytes);
                    }

                }


            }
            catch (Exception ex)
            {
                // The file name and the current row are logged on their own before the error,
                // because the exception message alone does not identify which line failed.
                string stringException = "";
                cLogger.Out(UTIL.PadLead("Reading") + stringFile, eLogInfoType.MESSAGE, null );
                cLogger.Out(UTIL.PadLead("Parsing") + stringLine, eLogInfoType.MESSAGE, null);
                cLogger.OutError(stringMethod, stringException, ex, false, Output.eLogInfoType.ERROR, new Output.clsLogLevel(Output.eLogInfoOutput.FILE_ONLY, Output.eLogInfoOutput.BOTH_FILE_AND_SCREEN, Output.eLogInfoOutput.BOTH_FILE_AND_SCREEN));
            }

            // These summary lines are added on both the normal and the exception path. The
            // imported count is the number of distinct names actually stored.
            lsOut.Add(UTIL.PadLead("Reading") + stringFile);
            lsOut.Add(UTIL.PadLead("Imported") + dRtn.Keys.Count + " Settings");
            if (iRowTotal > 0)
            {
                lsOut.Add(UTIL.PadLead("Ignored") + iRowTotal + " Invalid Lines, Names, or Values..");
            }
            // Callers treat an empty result as a failed import, since ImportDumpCSVFile returns
            // true only when this map has at least one key.
            return dRtn;
        }

     
    }

}
