/*
 * Handles the settings and command controls of the main form and routes typed or button-driven
 * requests to a device as reads or writes of named commands. Most handlers use one guard: they
 * refuse to act unless meState is NOT_APPLICABLE and no other action holds mbBusy, then set
 * mbBusy/msBusy around the work. Text input is parsed into a read or write and validated against
 * dCommandNames, or against dCommandBytes for command-byte keys. It then goes through
 * ReadSetting_OuterFunction or WriteSetting_OuterFunction, which check readability, writeability
 * and test-only status before calling the inner send functions. SendCommand_Read performs one read
 * with a bounded retry on transmitter-to-sensor communication failures. Saving and loading whole
 * settings files picks the dump or write routine by UTIL.SelectedStartupProduct.
 */
#region USINGS

using System;
using System.Reflection;
using System.Collections.Generic;
// system imports
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Management;
using System.Windows.Forms;

using Output;

#endregion USINGS

namespace PriteNo
{
    public partial class Form1 : Form
    {
        #region BUTTON_EVENTS
        /// <summary>
        /// Saves every current device value to a settings file tagged "UserSaved". This runs only
        /// when no state-driven process is active (meState is NOT_APPLICABLE) and no other guarded
        /// action is running. The dump routine is chosen by the selected product. Any other product
        /// selection writes nothing but still clears the busy flag.
        /// </summary>
        private void ButtonSaveSettings_Click(Object sender, EventArgs e)
        {
            string stringMethod = MethodBase.GetCurrentMethod().Name;
            FunctionOut(stringMethod);

            // A running process owns the device, so the handler just echoes the state as a banner
            // padded with dashes to 60 characters and does nothing else.
            if (meState != ProgramState.NOT_APPLICABLE)
            {
                cLogger.Out("----- STATE: " + (meState.ToString() + " ").PadRight(60, '-'));
            }

            else if (mbBusy)
            {
                cLogger.Out("Ignoring, " + msBusy + " is in process.");
            }
            else
            {
                // Claim the busy flag and record this handler's name so that competing handlers
                // can report what is in progress.
                mbBusy = true;
                msBusy = stringMethod;
                cLogger.Out("Please wait, saving all current values ..");

                if (UTIL.SelectedStartupProduct == ProductSelected.AG_TRANSMITTER_ONLY)
                {
                    // The filename comes from UTIL for the SETTINGS_FILE type. A false return is
                    // only logged; the busy flag is still released below.
                    if (DumpV2AllSettingsToFile(UTIL.GetOutputFilename(FileTypeEnum.SETTINGS_FILE, cLogger), "UserSaved", true, true) == false)
                    {
                        cLogger.Out(stringMethod + " Error: Unable to save existing device settings");
                    }
                }
                else if (UTIL.SelectedStartupProduct == ProductSelected.FT_ONLY)
                {
                    if (DumpV2FTAllSettingsToFile(UTIL.GetOutputFilename(FileTypeEnum.SETTINGS_FILE, cLogger), "UserSaved", true, true) == false)
                    {
                        cLogger.Out(stringMethod + " Error: Unable to save existing device settings");
                    }
                }
                // Release the busy guard whether or not the dump succeeded.
                mbBusy = false;
                msBusy = "";
            }
        }

        /// <summary>
        /// Opens the currently loaded command file in the shell's default viewer, but only for the
        /// two supported products and only when a file name is stored and the commands are marked
        /// loaded.
        /// </summary>
        private void ButtonOpenCommands_Click(Object sender, EventArgs e)
        {
            string stringMethod = MethodBase.GetCurrentMethod().Name;
            FunctionOut(stringMethod);
            if (UTIL.SelectedStartupProduct == ProductSelected.AG_TRANSMITTER_ONLY || UTIL.SelectedStartupProduct == ProductSelected.FT_ONLY)
            {
                if (msLoadedCommandFile.Length > 0 && mbCommandsLoaded == true)
                {
                    // If a process is running and not already paused, pause it first through the
                    // pause button handler, so the update is halted while the file is viewed.
                    if (mbPauseBurn == false && meState != ProgramState.NOT_APPLICABLE)
                    {
                        ButtonPauseUpdate_Click(sender, e);
                        UTIL.Wait(1);
                    }
                    cLogger.Out(stringMethod + " Viewing Command File: " + msLoadedCommandFile);
                    // One-unit waits bracket the shell call, giving the log and the pause time to
                    // take effect before and after the viewer opens.
                    UTIL.Wait(1);
                    UTIL.ShellFile(msLoadedCommandFile);
                    UTIL.Wait(1);
                }
                else
                {
                    cLogger.Out(stringMethod + " Error: No Command File Loaded");
                }
            }
        }


        /// <summary>
        /// Lets the user browse for an existing settings file under the same idle and busy guard.
        /// The chosen path in stringTemp is discarded, so opening and viewing is left to
        /// BrowseForExistingFile with its third argument true.
        /// </summary>
        private void ButtonOpenSettings_Click(Object sender, EventArgs e)
        {
            string stringMethod = MethodBase.GetCurrentMethod().Name;
            FunctionOut(stringMethod);

            if (meState != ProgramState.NOT_APPLICABLE)
            {
                cLogger.Out("----- STATE: " + (meState.ToString() + " ").PadRight(60, '-'));
            }

            else if (mbBusy)
            {
                cLogger.Out("Ignoring, " + msBusy + " is in process.");
            }
            else
            {
                mbBusy = true;
                msBusy = stringMethod;

                string stringTemp = "";
                UTIL.BrowseForExistingFile(FileTypeEnum.SETTINGS_FILE, cLogger, true, ref stringTemp);
                mbBusy = false;
                msBusy = "";
            }
        }

        /// <summary>
        /// Loads a user-chosen settings file into the device. It uses early returns for the state
        /// and busy guards instead of the if/else nesting used in the save handler.
        /// </summary>
        private void ButtonLoadSettings_Click(Object sender, EventArgs e)
        {
            string stringMethod = MethodBase.GetCurrentMethod().Name;
            FunctionOut(stringMethod);
            if (meState != ProgramState.NOT_APPLICABLE)
            {
                cLogger.Out("----- STATE: " + (meState.ToString() + " ").PadRight(60, '-'));
                return;
            }
            else if (mbBusy)
            {
                cLogger.Out("Ignoring, " + msBusy + " is in process.");
                return;
            }
            mbBusy = true;
            msBusy = stringMethod;
            // Passing false makes LoadSettingsFromFile prompt with a file browser rather than use
            // the last exported file.
            LoadSettingsFromFile(false);
            mbBusy = false;
            msBusy = "";

        }

        /// <summary>
        /// Find and store the most recent settings file
        /// </summary>
        /// <returns>true if successful</returns>
        public bool GetMostRecentSettingsFile(ref string stringFile)
        {

            string stringMethod = MethodBase.GetCurrentMethod().Name;
            bool boolReturn = false;
            try
            {
                stringFile = msSettingsLastExportFile;
                boolReturn = true;
            }

            catch (Exception ex)
            {
                string stringError = "Error Finding Most Recent Settings File";
                cLogger.OutError(stringMethod, stringError, ex, false, eLogInfoType.ERROR, new clsLogLevel(eLogInfoOutput.FILE_ONLY, eLogInfoOutput.BOTH_FILE_AND_SCREEN, eLogInfoOutput.BOTH_FILE_AND_SCREEN));
            }
            return boolReturn;
        }

        /// <summary>
        /// Reloads the last exported settings file. Unlike the other load handler it applies
        /// neither the state guard nor the busy guard before writing settings to the device.
        /// </summary>
        private void ButtonLoadMostRecentSettingsFromFile_Click(Object sender, EventArgs e)
        {
            string stringMethod = MethodBase.GetCurrentMethod().Name;
            FunctionOut(stringMethod);
            LoadSettingsFromFile(true);
        }

        /// <summary>
        /// Resolves a settings file path and writes all of its settings to the device. With
        /// boolMostRecent true it uses the last exported file and fails if that path is empty or
        /// the file is not valid. Otherwise it opens a browse dialog and returns false on cancel.
        /// Returns the writer's result, or false on any early exit or exception.
        /// </summary>
        public bool LoadSettingsFromFile(bool boolMostRecent)
        {
            string stringMethod = MethodBase.GetCurrentMethod().Name;
            string stringFileWithPath = "";
            bool boolReturn = false;
            try
            {
                if (boolMostRecent)
                {
                    // Three checks in sequence: the lookup itself, an empty path meaning nothing
                    // has been exported yet, and the file's validity on disk. Each one stops the
                    // load with false.
                    if (GetMostRecentSettingsFile(ref stringFileWithPath) == false)
                    {
                        return boolReturn;
                    }
                    if (stringFileWithPath.Length == 0)
                    {
                        cLogger.Out("No Settings Exported, Cannot Continue");
                        return boolReturn;
                    }
                    if (UTIL.IsFileValid(stringFileWithPath, cLogger) == false)
                    {
                        cLogger.Out("Cannot Locate Settings File " + stringFileWithPath);
                        return boolReturn;
                    }
                }
                else if (UTIL.BrowseForExistingFile(FileTypeEnum.SETTINGS_FILE, cLogger, false, ref stringFileWithPath))
                {
                    cLogger.Out("Settings File Selected: " + stringFileWithPath);

                }
                else
                {
                    cLogger.Out("Cancelled..");
                    return boolReturn;
                }
                // The FT product uses its own writer. Any selection other than the two named
                // products falls back to the transmitter writer, unlike the save handler, which
                // writes nothing in that case.
                if (UTIL.SelectedStartupProduct == ProductSelected.AG_TRANSMITTER_ONLY)
                {
                    boolReturn = WriteV2AllSettingsFromFile(stringFileWithPath);
                }
                else if (UTIL.SelectedStartupProduct == ProductSelected.FT_ONLY)
                {
                    boolReturn = WriteV2FTAllSettingsFromFile(stringFileWithPath);
                }
                else
                {
                    boolReturn = WriteV2AllSettingsFromFile(stringFileWithPath);
                }
            }

            catch (Exception ex)
            {
                string stringError = "Error Loading Settings File: " + stringFileWithPath;
                cLogger.OutError(stringMethod, stringError, ex, true, eLogInfoType.ERROR, new clsLogLevel(eLogInfoOutput.FILE_ONLY, eLogInfoOutput.BOTH_FILE_AND_SCREEN, eLogInfoOutput.BOTH_FILE_AND_SCREEN));
            }

            return boolReturn;

        }

        /// <summary>
        /// Resolves a settings file the same way as LoadSettingsFromFile, then checks its values
        /// instead of writing them. FirmwareVersionToReport is passed through for the verifier to
        /// report. The boolean comes from the verifier. The error summary is reported separately
        /// whenever it is non-empty, even if the verifier returned true.
        /// </summary>
        public bool VerifySettingsFileWrapper(bool boolMostRecent, string FirmwareVersionToReport )
        {
            string stringMethod = MethodBase.GetCurrentMethod().Name;
            string stringFileWithPath = "";
            bool boolReturn = false;
            try
            {
                if (boolMostRecent)
                {
                    if (GetMostRecentSettingsFile(ref stringFileWithPath) == false)
                    {
                        return boolReturn;
                    }
                    if (stringFileWithPath.Length == 0)
                    {
                        cLogger.Out("No Settings Exported, Cannot Continue");
                        return boolReturn;
                    }
                    if (UTIL.IsFileValid(stringFileWithPath, cLogger) == false)
                    {
                        cLogger.Out("Cannot Locate Settings File " + stringFileWithPath);
                        return boolReturn;
                    }
                }
                else if (UTIL.BrowseForExistingFile(FileTypeEnum.SETTINGS_FILE, cLogger, false, ref stringFileWithPath))
                {
                    cLogger.Out("Settings File Selected: " + stringFileWithPath);

                }
                else
                {
                    cLogger.Out("Cancelled..");
                    return boolReturn;
                }

                string stringErrorSummary = "";
                // The verifier fills stringErrorSummary with one line per problem, and those lines
                // are reported below.
                boolReturn = VerifySettingsFileHasValidValues(stringFileWithPath, ref stringErrorSummary, FirmwareVersionToReport);
                if (stringErrorSummary.Length > 0)
                {
                    string stringMsg = stringErrorSummary;
                    // The support-contact text is appended only while a process is running
                    // (meState is not NOT_APPLICABLE), because that is when invalid values halt
                    // the upgrade.
                    if (meState != ProgramState.NOT_APPLICABLE)
                    {
                        stringMsg = stringMsg + "The Upgrade Process cannot be completed because the values above are not valid and indicate there may be a problem with the Transmitter or the Sensor.";
                        stringMsg = stringMsg + System.Environment.NewLine;
                        stringMsg = stringMsg + System.Environment.NewLine;
                        stringMsg = stringMsg + "Contact Dorvirio Tech Support and reference Error 'Firmware Upgrade Utility Detected Invalid Value(s)'.";
                    }
                    // Each non-blank line is logged on its own at MESSAGE level. Splitting on '\n'
                    // leaves any '\r' from Environment.NewLine on the previous line, which Trim
                    // removes for the blank-line test.
                    foreach (string stringLine in stringMsg.Split('\n'))
                    {
                        if (stringLine.Trim().Length > 0)
                        {
                            cLogger.Out(stringLine, eLogInfoType.MESSAGE, new clsLogLevel(eLogInfoOutput.FILE_ONLY, eLogInfoOutput.BOTH_FILE_AND_SCREEN, eLogInfoOutput.BOTH_FILE_AND_SCREEN));
                        }
                    }
                    // After a pause of 10 units, the whole message is raised once more as a single
                    // error entry with the true flag that the other error paths also pass.
                    UTIL.Wait(10);
                    cLogger.OutError("Verify Settings:", stringMsg, null, true, Output.eLogInfoType.ERROR, new clsLogLevel(eLogInfoOutput.FILE_ONLY, eLogInfoOutput.BOTH_FILE_AND_SCREEN, eLogInfoOutput.BOTH_FILE_AND_SCREEN));
                }
            }

            catch (Exception ex)
            {
                string stringError = "Error Processing & Verifying Settings in Settings File: " + stringFileWithPath;
                cLogger.OutError(stringMethod, stringError, ex, true, eLogInfoType.ERROR, new clsLogLevel(eLogInfoOutput.FILE_ONLY, eLogInfoOutput.BOTH_FILE_AND_SCREEN, eLogInfoOutput.BOTH_FILE_AND_SCREEN));
            }

            return boolReturn;
        }

        public bool ConfirmProgrammerStateOnSensor(bool boolShouldbeConnected)
        {
            string stringMethod = MethodBase.GetCurrentMethod().Name;
            bool boolReturn = false;

            return boolReturn;
        }



        /// <summary>
        /// Only raises mbUpdatePorts; no port scan runs inside this handler. It is refused while a
        /// process is running but does not check the busy flag.
        /// </summary>
        private void ButtonCOMPorts_Click(Object sender, EventArgs e)
        {
            string stringMethod = MethodBase.GetCurrentMethod().Name;
            FunctionOut(stringMethod);
            if (meState != ProgramState.NOT_APPLICABLE)
            {
                cLogger.Out("----- STATE: " + (meState.ToString() + " ").PadRight(60, '-'));
                return;
            }
            mbUpdatePorts = true;
        }
        /// <summary>
        /// Opens the application log through UTIL.ViewFile with no guards, so it works during a
        /// running process.
        /// </summary>
        private void ButtonViewLogFle_Click(object sender, EventArgs e)
        {
            string stringMethod = MethodBase.GetCurrentMethod().Name;
            FunctionOut(stringMethod);
            UTIL.ViewFile(FileTypeEnum.APPLICATION_LOG_FILE, cLogger, "");

        }

        /// <summary>
        /// Runs the typed command when Return (character 13) is pressed and the box is not empty.
        /// Other keys fall through and are left for the text box to handle normally. Refusals set
        /// e.Handled so the Return key is swallowed.
        /// </summary>
        private void TextInput_KeyPress(object sender, KeyPressEventArgs e)
        {
            string stringMethod = MethodBase.GetCurrentMethod().Name;
            List<string> lsOut = new List<string>();
            if (e.KeyChar == Convert.ToChar(Keys.Return) && textInput.Text.Length > 0)
            {
                if (meState != ProgramState.NOT_APPLICABLE)
                {
                    cLogger.Out("----- STATE: " + (meState.ToString() + " ").PadRight(60, '-'));
                    e.Handled = true;
                    return;
                }
                if (mbBusy)
                {
                    cLogger.Out("Ignoring, " + msBusy + " is in process.");
                    e.Handled = true;
                    return;
                }
                mbBusy = true;
                msBusy = stringMethod;

                FunctionOut(stringMethod);
                // The out value is discarded; results reach the log through lsOut, which the
                // wrapper also flushes itself.
                ProcessTextInputSettingWrapper(textInput.Text, out _, ref lsOut);
                cLogger.OutAndClear(ref lsOut);
                mbBusy = false;
                // msBusy keeps this handler's name after mbBusy is cleared. Other handlers only
                // read msBusy when mbBusy is true, so the stale name is never shown.
                msBusy = stringMethod;
            }
            // Flushes anything still queued, including on the path where the key was not Return.
            cLogger.OutAndClear(ref lsOut);
        }

        /// <summary>
        /// Reads the device version under the usual idle and busy guards and logs whatever
        /// ReadSimple queued. The value placed in stringMsg is not used further here.
        /// </summary>
        private void ButtonGetVersion_Click(object sender, EventArgs e)
        {
            string stringMethod = MethodBase.GetCurrentMethod().Name;
            FunctionOut(stringMethod);
            if (meState != ProgramState.NOT_APPLICABLE)
            {
                cLogger.Out("----- STATE: " + (meState.ToString() + " ").PadRight(60, '-'));
                return;
            }
            if (mbBusy)
            {
                cLogger.Out("Ignoring, " + msBusy + " is in process.");
                return;
            }
            mbBusy = true;
            msBusy = stringMethod;

            string stringMsg = "";
            List<string> lsTemp = new List<string>();
            // The command is named by calling ToString on clsCommands.VersionUpper, so the lookup
            // key is that value's string form. The false argument disallows test-only commands.
            ReadSimple(clsCommands.VersionUpper.ToString(), ref stringMsg, false, ref lsTemp);
            cLogger.OutAndClear(ref lsTemp);

            mbBusy = false;
            msBusy = "";
        }
        #endregion BUTTON_EVENTS


        #region COMMANDS

        /// <summary>
        /// Writes a command that takes no value, by name, for the two supported products only. The
        /// name must resolve in dCommandNames first; otherwise a note about the missing entry is
        /// queued. For any other product it returns false without queuing anything.
        /// </summary>
        public bool WriteSimple(string stringSetting, bool boolIsTest, ref  List<string> lsOut)
        {
            string stringMethod = MethodBase.GetCurrentMethod().Name;
            bool boolReturn = false;
            clsCommand cCmd = new clsCommand();

            if (UTIL.SelectedStartupProduct == ProductSelected.AG_TRANSMITTER_ONLY ||
                UTIL.SelectedStartupProduct == ProductSelected.FT_ONLY)
            {
                if (clsCommands.GetCommandByName(stringSetting, dCommandNames, ref cCmd, ref lsOut))
                {
                    // An empty value and empty command-byte string are passed. Success means
                    // exactly WriteSettingResult.Success; every other result maps to false.
                    boolReturn = WriteSetting_OuterFunction(stringSetting, "", ref lsOut, "", boolIsTest) == WriteSettingResult.Success;
                }
                else
                {
                    lsOut.Add("Update clsCommands.GetCommandByName() code for command '" + stringSetting + "'");
                }

            }
            return boolReturn;
        }

        /// <summary>
        /// Read with commands
        /// </summary>
        /// <param name="stringSetting"></param>
        /// <param name="stringReturn"></param>
        /// <param name="boolIsTest"></param>
        /// <param name="lsOut"></param>
        /// <returns></returns>
        public bool ReadSimple(string stringSetting, ref string stringReturn, bool boolIsTest, ref List<string> lsOut)
        {
            string stringMethod = MethodBase.GetCurrentMethod().Name;
            bool boolReturn = false;
            clsCommand cCmd = new clsCommand();

            if (UTIL.SelectedStartupProduct == ProductSelected.AG_TRANSMITTER_ONLY ||
                UTIL.SelectedStartupProduct == ProductSelected.FT_ONLY)
            {
                if (clsCommands.GetCommandByName(stringSetting, dCommandNames, ref cCmd, ref lsOut))
                {
                    boolReturn = ReadSetting_OuterFunction(stringSetting, out stringReturn, ref lsOut, "", boolIsTest) == ReadSettingResult.Success;
                }
                else
                {
                    lsOut.Add("Update clsCommands.GetCommandByName() code for command '" + stringSetting + "'");
                }
            }
            return boolReturn;
        }

        /// <summary>
        /// Parses one line of typed input into a read or a write. "Name?" reads; "Name=Value"
        /// writes, with the value taken as the raw text after the first '='; a bare name reads if
        /// readable, else writes if no parameter is needed; "list" or "help" prints the command
        /// table. Anything else prints the table plus the unrecognized text in hex. Example:
        /// "Name=5" splits to ["Name","5"], so stringSetting becomes "Name" and stringValue becomes
        /// "5".
        /// </summary>
        public bool ProcessTextInputSettingWrapper(string stringSetting, out string stringValue, ref List<string> lsOut)
        {
            string stringMethod = MethodBase.GetCurrentMethod().Name;
            bool boolReturn = false;
            stringValue = "";

            bool boolDoRead = false;
            bool boolDoWrite = false;

            string[] stringsetting = new string[0];
            // '?' is tested before '=', so input that contains both is handled as a read of the
            // text before the '?'.
            if (stringSetting.Contains("?"))
            {
                stringsetting = stringSetting.Split('?');
                stringSetting = stringsetting[0].Trim();
                // Existence is checked against the lower-cased name, but the read and write checks
                // below receive the name with its typed case.
                if (clsCommands.IsKeyInDictionary(stringSetting.ToLower(), dCommandNames))
                // exists
                {
                    if (IsWordReadCommand(stringSetting, ref lsOut))
                    {
                        boolDoRead = true;
                    }
                    else
                    {
                        lsOut.Add("Command " + stringSetting + " is not Readable");
                    }
                }
                else
                {
                    lsOut.Add("Command/Property              Read     Write");
                    lsOut.Add("-------------------------- ---------- ----------");
                    lsOut.AddRange(clsCommands.OutputCommandNamesAsList(dCommandNames, cLogger));
                    lsOut.Add("================================================");
                    // Printing the input in hex makes hidden characters such as stray control
                    // bytes visible in the log.
                    lsOut.Add("Unrecognized Or Invalid Command: " + stringSetting + " [" + UTIL.ByteArrayToHexForDisplay(UTIL.StringToByteArray(stringSetting)) + "]");
                }
            }
            else if (stringSetting.Contains("="))
            {
                stringsetting = stringSetting.Split('=');
                stringSetting = stringsetting[0].Trim();
                if (clsCommands.IsKeyInDictionary(stringSetting.ToLower(), dCommandNames))
                // exists
                {
                    if (IsWordWriteCommand(stringSetting, ref lsOut))
                    {
                        if (IsWriteCommandParameterRequired(stringSetting, ref lsOut) == false)
                        {
                            boolDoWrite = true;
                            stringValue = "";
                        }
                        else
                        {
                            // Only the part between the first and second '=' is used as the value,
                            // and it is not trimmed, so "Name= 5" writes " 5". The empty case,
                            // "Name=", is refused here.
                            if (stringsetting[1].Length == 0)
                            {
                                lsOut.Add("Command " + stringSetting + " requires a parameter to Write");
                            }
                            else
                            {
                                boolDoWrite = true;
                                stringValue = stringsetting[1];
                            }
                        }
                    }
                    else
                    {
                        lsOut.Add("Command " + stringSetting + " is not Writeable");
                    }
                }
                else
                {
                    lsOut.Add("Command/Property              Read     Write");
                    lsOut.Add("-------------------------- ---------- ----------");
                    lsOut.AddRange(clsCommands.OutputCommandNamesAsList(dCommandNames, cLogger));
                    lsOut.Add("================================================");
                    lsOut.Add("Unrecognized Or Invalid Command: " + stringSetting + " [" + UTIL.ByteArrayToHexForDisplay(UTIL.StringToByteArray(stringSetting)) + "]");
                }
            }
            else if (clsCommands.IsKeyInDictionary(stringSetting.ToLower(), dCommandNames))
            {
                /* looks like an exact match but could respond to diff commands due to case-insensitivity*/
                if (IsWordReadCommand(stringSetting, ref lsOut))
                {
                    boolDoRead = true;
                }
                else if (IsWordWriteCommand(stringSetting, ref lsOut))
                {
                    if (IsWriteCommandParameterRequired(stringSetting, ref lsOut) == false)
                    {
                        boolDoWrite = true;
                    }
                    else
                    {
                        lsOut.Add("Command " + stringSetting + " requires a parameter to Write");
                    }
                }
                else
                {
                    /*write out the command line */
                    lsOut.Add("Command/Property              Read     Write");
                    lsOut.Add("-------------------------- ---------- ----------");
                    lsOut.AddRange(clsCommands.OutputCommandNamesAsList(dCommandNames, cLogger));
                    lsOut.Add("================================================");
                    lsOut.Add("Unrecognized Or Invalid Command: " + stringSetting + " [" + UTIL.ByteArrayToHexForDisplay(UTIL.StringToByteArray(stringSetting)) + "]");
                }
            }
            else if (stringSetting.ToLower().CompareTo("list") == 0 || stringSetting.ToLower().CompareTo("help") == 0)
            {
                lsOut.Add("Command/Property              Read     Write");
                lsOut.Add("-------------------------- ---------- ----------");
                lsOut.AddRange(clsCommands.OutputCommandNamesAsList(dCommandNames, cLogger));
                lsOut.Add(" ");
            }
            else
            {
                lsOut.Add("Command/Property              Read     Write");
                lsOut.Add("-------------------------- ---------- ----------");
                lsOut.AddRange(clsCommands.OutputCommandNamesAsList(dCommandNames, cLogger));
                lsOut.Add("================================================");
                lsOut.Add("Unrecognized Or Invalid Command: " + stringSetting + " [" + UTIL.ByteArrayToHexForDisplay(UTIL.StringToByteArray(stringSetting)) + "]");
            }
            // Parse messages are flushed before the device call, so the log shows them ahead of
            // the read or write output. A one-unit wait follows.
            cLogger.OutAndClear(ref lsOut);

            UTIL.Wait(1);
            if (boolDoRead)
            {
                // read it
                if (ReadSetting_OuterFunction(stringSetting, out stringValue, ref lsOut, "", true) != ReadSettingResult.Success)
                {
                    lsOut.Add("Unable to read " + stringSetting + ", cannot continue");
                }
                else
                {
                    lsOut.Add(stringSetting + ": " + stringValue);
                    boolReturn = true;
                }
            }
            else if (boolDoWrite)
            {
                // write it
                if (IsWriteCommandParameterRequired(stringSetting, ref lsOut))
                {
                    lsOut.Add("Updating " + stringSetting + " = " + stringValue);
                }
                else
                {
                    lsOut.Add("Writing " + stringSetting);
                }
                if (WriteSetting_OuterFunction(stringSetting, stringValue, ref lsOut, "", true) != WriteSettingResult.Success)
                {
                    lsOut.Add("Unable to Write " + stringSetting);

                }
                else
                {
                    if (IsWriteCommandParameterRequired(stringSetting, ref lsOut))
                    {
                        lsOut.Add(stringSetting + " = " + stringValue);
                    }
                    else
                    {
                        lsOut.Add(stringSetting + " complete");
                    }
                    boolReturn = true;
                }
            }
            cLogger.OutAndClear(ref lsOut);

            return boolReturn;
        }

        /// <summary>
        /// Returns true when the word names a command with a non-empty ReadCommand. The word is
        /// looked up first among command names. Only if it is not a name and is non-empty is it
        /// tried as a key of dCommandBytes.
        /// </summary>
        public bool IsWordReadCommand(string stringWord, ref List<string> lsOut)
        {
            string stringMethod = MethodBase.GetCurrentMethod().Name;
            bool boolReturn = false;
            clsCommand cCmd = new clsCommand();

            if (clsCommands.IsKeyInDictionary(stringWord, dCommandNames))
            {
                if (clsCommands.GetCommandByName(stringWord, dCommandNames, ref cCmd, ref lsOut))
                {
                    if (cCmd.ReadCommand.Length > 0)
                    {
                        boolReturn = true;
                    }
                }
            }
            else if (stringWord.Length > 0 && clsCommands.IsKeyInDictionary(stringWord, dCommandBytes))
            {
                if (clsCommands.GetCommandByCommandBytes(stringWord, dCommandBytes, ref cCmd, ref lsOut))
                {
                    if (cCmd.ReadCommand.Length > 0)
                    {
                        boolReturn = true;
                    }
                }
            }
            return boolReturn;
        }

        /// <summary>
        /// Same two-dictionary lookup as IsWordReadCommand, but it tests for a non-empty
        /// WriteCommand.
        /// </summary>
        public bool IsWordWriteCommand(string stringWord, ref List<string> lsOut)
        {
            string stringMethod = MethodBase.GetCurrentMethod().Name;
            bool boolReturn = false;
            clsCommand cCmd = new clsCommand();

            if (clsCommands.IsKeyInDictionary(stringWord, dCommandNames))
            {
                if (clsCommands.GetCommandByName(stringWord, dCommandNames, ref cCmd, ref lsOut))
                {
                    if (cCmd.WriteCommand.Length > 0)
                    {
                        boolReturn = true;
                    }
                }
            }
            else if (stringWord.Length > 0 && clsCommands.IsKeyInDictionary(stringWord, dCommandBytes))
            {
                if (clsCommands.GetCommandByCommandBytes(stringWord, dCommandBytes, ref cCmd, ref lsOut))
                {
                    if (cCmd.WriteCommand.Length > 0)
                    {
                        boolReturn = true;
                    }
                }
            }
            return boolReturn;
        }

        /// <summary>
        /// Returns the command's IsWriteParameterRequired flag, but only for a command that has a
        /// non-empty WriteCommand; unknown or unwritable words give false.
        /// </summary>
        public bool IsWriteCommandParameterRequired(string stringWord, ref List<string> lsOut)
        {
            string stringMethod = MethodBase.GetCurrentMethod().Name;
            bool boolReturn = false;
            clsCommand cCmd = new clsCommand();

            if (clsCommands.IsKeyInDictionary(stringWord, dCommandNames))
            {
                if (clsCommands.GetCommandByName(stringWord, dCommandNames, ref cCmd, ref lsOut))
                {
                    if (cCmd.WriteCommand.Length > 0)
                    {
                        boolReturn = cCmd.IsWriteParameterRequired;
                    }
                }
            }
            else if (stringWord.Length > 0 && clsCommands.IsKeyInDictionary(stringWord, dCommandBytes))
            {
                if (clsCommands.GetCommandByCommandBytes(stringWord, dCommandBytes, ref cCmd, ref lsOut))
                {
                    if (cCmd.WriteCommand.Length > 0)
                    {
                        boolReturn = cCmd.IsWriteParameterRequired;
                    }
                }
            }
            return boolReturn;
        }


        /// <summary>
        /// Validates and performs a write, returning the first check that fails in a fixed order:
        /// NotFound, ReadOnly, TestOnly unless allowed, Ignored_Or_Invalid from value validation,
        /// then Failed from the inner write, else Success. The setting name is tried first;
        /// stringCommand is used only when the name is unknown. Messages in lsOut are flushed to
        /// the log before returning.
        /// </summary>
        public WriteSettingResult WriteSetting_OuterFunction(string stringSetting, string stringValue, ref List<string> lsOut, string stringCommand = "", bool boolAllowTestCommand  = false)
        {
            string stringMethod = MethodBase.GetCurrentMethod().Name;
            WriteSettingResult pReturn = WriteSettingResult.Unknown;
            clsCommand cCmd = new clsCommand();

            bool boolFound = false;

            // A name match takes precedence over the command bytes. A known name with a failed
            // lookup is reported as NotFound and does not fall through to the bytes.
            if (clsCommands.IsKeyInDictionary(stringSetting, dCommandNames))
            {
                if (clsCommands.GetCommandByName(stringSetting, dCommandNames, ref cCmd, ref lsOut))
                {
                    boolFound = true;
                }
            }
            else if (stringCommand.Length > 0 && clsCommands.IsKeyInDictionary(stringCommand, dCommandBytes))
            {
                if (clsCommands.GetCommandByCommandBytes(stringCommand, dCommandBytes, ref cCmd, ref lsOut))
                {
                    boolFound = true;
                }
            }

            if (boolFound == false)
            {
                pReturn = WriteSettingResult.NotFound;
                lsOut.Add(stringSetting + ", " + stringValue + ", " + stringCommand + ": Setting/Command Not found.");
            }
            else if (cCmd.IsWriteable == false)
            {
                pReturn = WriteSettingResult.ReadOnly;
                lsOut.Add(stringSetting + ", " + stringValue + ", " + stringCommand + ": Setting is READ-ONLY, skipping ..");
            }
            else if (cCmd.IsTest == true && boolAllowTestCommand == false)
            {
                pReturn = WriteSettingResult.TestOnly;
                lsOut.Add(stringSetting + ", " + stringValue + ", " + stringCommand + ": Setting is TEST-ONLY and not valid in this mode, skipping ..");
            }
            else if (ConfirmSettingValueIsValidToWrite(cCmd, stringValue, ref lsOut) == false)
            {
                pReturn = WriteSettingResult.Ignored_Or_Invalid;
                lsOut.Add(stringSetting + ": Value '" + stringValue + "' (" + stringCommand + ") is not valid, ignoring..");
            }
            else if (WriteSetting_InnerFunction(cCmd, stringValue, ref lsOut) == false)
            {
                pReturn = WriteSettingResult.Failed;
                lsOut.Add(stringSetting + ", " + stringValue + ", " + stringCommand + ": Write Failed ..");
            }
            else
            {
                pReturn = WriteSettingResult.Success;
            }
            // Flushed on every path, so callers see an empty lsOut after this returns.
            cLogger.OutAndClear(ref lsOut);
            return pReturn;
        }

        /// <summary>
        /// Read counterpart of WriteSetting_OuterFunction, with checks in order: NotFound,
        /// WriteOnly when not readable, TestOnly unless allowed, Failed from the inner read, else
        /// Success. Unlike the write path it does not flush lsOutput, leaving that to the caller.
        /// </summary>
        public ReadSettingResult ReadSetting_OuterFunction(string stringSetting, out string stringValue, ref List<string> lsOutput, string stringCommand = "", bool boolAllowTestCommand = false)
        {
            string stringMethod = MethodBase.GetCurrentMethod().Name;
            ReadSettingResult pReturn = ReadSettingResult.Unknown;
            clsCommand cCmd = new clsCommand();

            bool boolFound = false;
            string stringTemp = "";
            if (clsCommands.IsKeyInDictionary(stringSetting, dCommandNames))
            {
                if (clsCommands.GetCommandByName(stringSetting, dCommandNames, ref cCmd, ref lsOutput))
                {
                    boolFound = true;
                }
            }
            else if (stringCommand.Length > 0 && clsCommands.IsKeyInDictionary(stringCommand, dCommandBytes))
            {
                if (clsCommands.GetCommandByCommandBytes(stringCommand, dCommandBytes, ref cCmd, ref lsOutput))
                {
                    boolFound = true;
                }
            }

            if (boolFound == false)
            {
                pReturn = ReadSettingResult.NotFound;
                lsOutput.Add(stringSetting + " not found.");
            }
            else if (cCmd.IsReadable == false)
            {
                pReturn = ReadSettingResult.WriteOnly;
                lsOutput.Add(stringSetting + " (" + stringCommand  + ") is NOT readable, skipping ..");
            }
            else if (cCmd.IsTest == true && boolAllowTestCommand == false )
            {
                pReturn = ReadSettingResult.TestOnly;
                lsOutput.Add(stringSetting + " (" + stringCommand + ") is a Test command is not valid at this time, skipping ..");
            }
            else if (ReadSetting_InnerFunction(cCmd, out stringTemp, ref lsOutput) == false)
            {
                pReturn = ReadSettingResult.Failed;
            }
            else
            {
                pReturn = ReadSettingResult.Success;
            }
            // stringValue is always assigned: it stays empty for every non-success result unless
            // the inner read filled it before failing.
            stringValue = stringTemp;
            return pReturn;
        }

        /// <summary>
        /// Sends one read command and parses the reply into sValue. It gives up at once on
        /// cancellation, send failure, exception or any status other than OK or COMMS_FAILURE. On
        /// COMMS_FAILURE it resets and retries: the third consecutive failure (intRetry reaches 3)
        /// ends the loop, so there are at most three attempts. The while loop repeats only through
        /// the continue in the retry branch; every other path hits the break at the end.
        /// </summary>
        private bool SendCommand_Read(clsCommand cCmd, out string sValue, ref List<string> lsOut)
        {
            string stringMethod = MethodBase.GetCurrentMethod().Name;
            bool boolReturn = false;
            int intRetry = 0;
            int intRetryThreshold = 3;

            clsOutputInfoForCommand SCmdObject = new clsOutputInfoForCommand(cCmd);
            SCmdObject.sAction = "Read";
            SCmdObject.sSetting = cCmd.Name;

            while (true)
            {
                sValue = "";
                // Any of the four cancel flags stops the read before a command is sent, including
                // on a retry pass.
                if (mbCancelRequested || mbCancelHandled || mbCancelExecute || mbCancelExecuted)
                {
                    sValue = "";
                    boolReturn = false;
                    break;
                }
                try
                {

                    // Set before sending; a failed send, an exception and the non-OK status
                    // branches below set it back to false.
                    boolReturn = true;

                    byte[] iBytesIn = new byte[0];
                    byte[] iBytesOut = new byte[0];
                    bool boolForVerifyHeaderOnly = false;
                    if (SendCommand(ref SCmdObject, cCmd, "", stringMethod, ref iBytesIn, ref iBytesOut, boolForVerifyHeaderOnly, ref lsOut) == false)
                    {
                        lsOut.Add(UTIL.PadLead(SCmdObject.sAction + " " + SCmdObject.sSetting + " failed") + SCmdObject.sPort + ", " + SCmdObject.sCommand);
                        boolReturn = false;

                        // After a send failure the ports are probed again. If the reported version
                        // differs from before, commands are reloaded for the new version, but this
                        // read is not retried.
                        string stringLastVersion = msLastVersion;
                        if (TestComPorts(ref msLastPort, ref msLastVersion, ref lsOut) == false)
                        {
                            lsOut.Add(stringMethod + ", Unable to detect device..");
                        }
                        else if (msLastVersion.CompareTo(stringLastVersion) != 0)
                        {
                            string stringMsg = msLastVersion;
                            // Null characters are replaced with spaces only in the logged copy;
                            // LoadAllCommands receives msLastVersion unchanged.
                            stringMsg = stringMsg.Replace('\0', ' ');
                            lsOut.Add("Version Changed: " + stringLastVersion + " ==> " + stringMsg + " , Reloading new commands ...");
                            LoadAllCommands(UTIL.SelectedStartupProduct, msLastVersion);

                        }
                        cLogger.OutAndClear(ref lsOut);
                        UTIL.Wait(1);
                    }
                    else
                    {
                        Form1.SensorStatus iStatus = Form1.SensorStatus.UNKNOWN;
                        sValue = "";

                        // The parser sets iStatus from the response bytes, and that status decides
                        // the branch below. The false argument is passed through to the parser
                        // unchanged.
                        ParseByteArrayForResponse(ref SCmdObject, cCmd, iBytesIn, iBytesOut, false, ref iStatus, ref sValue, ref lsOut);
                        if (iStatus == Form1.SensorStatus.OK)
                        {
                            SCmdObject.sValue = sValue;
                            if (SCmdObject.sValue.Length > 0)
                            {
                                lsOut.Add(UTIL.PadLead( SCmdObject.sAction + " " + SCmdObject.sSetting) + SCmdObject.sPort + ", " + SCmdObject.sCommand + ": " + SCmdObject.sValue);
                            }
                            else
                            {
                                lsOut.Add(UTIL.PadLead( SCmdObject.sAction + " " + SCmdObject.sSetting) + SCmdObject.sPort + ", " + SCmdObject.sCommand);
                            }
                        }
                        else if (iStatus == Form1.SensorStatus.COMMS_FAILURE)
                        {
                            sValue = "";
                            intRetry++;
                            // Worked count: the first failure sets intRetry to 1 and the second to
                            // 2, both below 3, so each retries. The third sets it to 3 and falls
                            // to the limit branch.
                            if (intRetry < intRetryThreshold)
                            {
                                lsOut.Add("Reading Setting: " + cCmd.Name + " Transmitter and Sensor COMMS Failure #" + intRetry.ToString() + ", retrying ....");
                                // reset comms
                                cLogger.OutAndClear(ref lsOut);

                                // Recovery sends a soft reset and then CalOn, both as writes with
                                // test commands allowed, with a one-unit wait after each before
                                // the read is repeated.
                                WriteSimple(clsCommands.ResetSoft.ToString(), true, ref lsOut);
                                cLogger.OutAndClear(ref lsOut);
                                UTIL.Wait(1);
                                WriteSimple(clsCommands.CalOn.ToString(), true, ref lsOut);
                                cLogger.OutAndClear(ref lsOut);
                                UTIL.Wait(1);

                                continue;
                            }
                            else
                            {
                                boolReturn = false;
                                lsOut.Add("Reading Setting: " + cCmd.Name + " Transmitter and Sensor COMMS Failure #" + intRetry.ToString() + ", Limit of retries exceeded.");
                                lsOut.Add("The Transmitter (Upper board) is unable to communicate with the Sensor (Lower Board) and the Sensor must be connected to continue, verify the cables are connected and the display of the Transmitter board is visible.");
                                cLogger.OutAndClear(ref lsOut);
                                UTIL.Wait(1);
                                // Besides logging, the user gets a modal box, and execution stops
                                // here until it is dismissed.
                                MessageBox.Show("The Transmitter (Upper board) is unable to communicate with the Sensor (Lower Board) and the Sensor must be connected to continue, verify the cables are connected and the display of the Transmitter board is visible.", Globals.MessageBoxTitleStartBlock + "Transmitter/Sensor Comms Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }
                        }
                        else
                        {
                            sValue = "";
                            boolReturn = false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    string stringError = "Error Sending Command to Read " + cCmd.Name;
                    boolReturn = false;
                    cLogger.OutError(stringMethod, stringError, ex, false, eLogInfoType.ERROR, new clsLogLevel(eLogInfoOutput.FILE_ONLY, eLogInfoOutput.BOTH_FILE_AND_SCREEN, eLogInfoOutput.BOTH_FILE_AND_SCREEN));
                }
                // Reached on every path except the retry continue, so each pass through the loop
                // body ends the loop.
                break;
            }
            return boolReturn;
        }
        #endregion COMMANDS
    }
}
