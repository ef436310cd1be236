/*
 * Loads a two-column CSV of versions into a dictionary whose keys are unique ignoring case, and
 * can log the result as a sorted list. It also works out a new TUNIT setting when firmware changes
 * between two groups of versions, and handles the form's buttons. ReadVersionsIntoDictionary
 * parses the file and keeps rows whose first two fields are not blank.
 * GetDictionaryAfterParsingVersionCSVRows then builds a fresh dictionary from those rows, and
 * OutputVersionsAsList formats it. The button handlers share meState, the mbBusy/msBusy pair that
 * keeps a second action from starting, and mbPauseBurn. The pause timestamps that
 * NotifyPauseDuration reads are set when a pause starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;


namespace PriteNo
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Returns true only when parsing, building the dictionary and the optional listing all
        /// finish without an exception. Any failure is logged to file and screen and gives false.
        /// dVersions and intDuplicates are filled by the parsing step below, which replaces the
        /// caller's dictionary with a new one.
        /// </summary>
        static bool ReadVersionsIntoDictionary(string stringFile, ref Dictionary<string, string> dVersions, Output.Log cLog, ref int intDuplicates, bool boolShowVersionList)
        {
            bool returnResult = false;

            string stringMethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;

            // Rows are gathered first and the dictionary is built only after the parser is
            // disposed, so the file is closed before any logging or duplicate checks happen.
            List<string[]> listOfRows = new List<string[]>();

            try
            {
                using (Microsoft.VisualBasic.FileIO.TextFieldParser csvReader =
                    new Microsoft.VisualBasic.FileIO.TextFieldParser(stringFile))
                {
                    csvReader.TextFieldType = Microsoft.VisualBasic.FileIO.FieldType.Delimited;
                    csvReader.SetDelimiters(new string[] { "," });

                    //Process rows
                    bool stop = false;
                    while (!csvReader.EndOfData && (!stop))
                    {
                        string[] fields = csvReader.ReadFields();
                        // A row with fewer than two fields makes this indexing throw. That ends
                        // the whole read in the catch below, so the method returns false without
                        // building a dictionary. Rows with a blank key or blank value are silently
                        // dropped and never counted as errors.
                        if ((fields[0].Trim().Length > 0) && (fields[1].Trim().Length > 0))
                        {
                            listOfRows.Add(fields);
                        }
                    }
                }

                // This call catches its own exceptions, so a bad row there does not make this
                // method return false.
                GetDictionaryAfterParsingVersionCSVRows(listOfRows, ref dVersions, cLog, ref intDuplicates, boolShowVersionList);

                // The header columns line up with the seven-space gap OutputVersionsAsList puts
                // between key and value.
                if (boolShowVersionList)
                {
                    cLog.Out(" ", Output.eLogInfoType.MESSAGE);
                    cLog.Out("Actual  Implied Version", Output.eLogInfoType.MESSAGE);
                    cLog.Out("------  ---------------", Output.eLogInfoType.MESSAGE);
                    cLog.Out(Form1.OutputVersionsAsList(dVersions, cLog), Output.eLogInfoType.MESSAGE);
                }

                returnResult = true;
            }
            catch (System.Exception e)
            {
                string errorMessage = "Error Reading Versions into Dictionary " + stringFile;
                cLog.OutError(stringMethodName, errorMessage, e, false, Output.eLogInfoType.ERROR, new Output.clsLogLevel(Output.eLogInfoOutput.FILE_ONLY, Output.eLogInfoOutput.BOTH_FILE_AND_SCREEN, Output.eLogInfoOutput.BOTH_FILE_AND_SCREEN));
            }

            return returnResult;
        }

        /// <summary>
        /// Each entry becomes "key", seven spaces, "value", and the lines are then sorted with
        /// culture-aware String.Compare. For example, {"B1":"x", "a2":"y"} gives "a2       y"
        /// before "B1       x". An empty dictionary gives an empty list.
        /// </summary>
        public static List<string> OutputVersionsAsList(Dictionary<string, string> dVersions, Output.Log cLog)
        {
            List<string> result = new List<string>();

            string lineParts = "";
            foreach (var version in dVersions)
            {
                lineParts = version.Key + "       " + version.Value;
                result.Add(lineParts);
            }

            string[] arrayResult = result.ToArray();
            System.Array.Sort(arrayResult, delegate (string x, string y) { return String.Compare(x, y); });

            return UTIL.StringArrayToList(arrayResult);
        }

        /// <summary>
        /// Always starts from a new dictionary and resets intDuplicateCount to zero, so earlier
        /// contents are discarded. The first row for a key wins. A later row whose key differs only
        /// in case is logged and skipped. For example, rows ("A","1") and ("a","2") give {A:1},
        /// with one duplicate and one error counted.
        /// </summary>
        public static void GetDictionaryAfterParsingVersionCSVRows(List<string[]> lsaRows, ref Dictionary<string, string> dVersions, Output.Log cLog, ref int intDuplicateCount, bool boolShowVersionList)
        {
            string stringMethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            string stringError = "";
            int count = 0;
            int countError = 0;
            intDuplicateCount = 0;

            dVersions = new Dictionary<string, string>();

            try
            {
                foreach (var row in lsaRows)
                {
                    ++count;

                    // stringError is updated before the row is used so the catch block can name
                    // the line that was being parsed when an exception occurred.
                    string rowString = string.Join(", ", row);
                    stringError = "Line #" + count.ToString() + ": " + rowString;

                    string key = row[0];
                    string value = row[1];

                    //check for duplicate keys
                    if (dVersions.Keys.Any(k => string.Equals(k, key, StringComparison.OrdinalIgnoreCase)))
                    {
                        ++countError;

                        cLog.Out(stringMethodName + " Error Loading Versions:", Output.eLogInfoType.MESSAGE);
                        cLog.Out(" Parsing < " + stringError + " >", Output.eLogInfoType.MESSAGE);
                        cLog.Out(" Version < " + key + " > is already in the Version dictionary", Output.eLogInfoType.MESSAGE);
                        cLog.Out(" Look for other cases of Version < " + key + " >", Output.eLogInfoType.MESSAGE);

                        ++intDuplicateCount;
                    }
                    else
                    {
                        dVersions.Add(key, value);
                    }
                }
            }
            catch (Exception e)
            {
                // If an exception stops the loop, rows added before it stay in dVersions, and the
                // summary below still runs.
                string stringMessage = "Error Importing " + lsaRows.Count.ToString() + " Versions" + Environment.NewLine;
                stringMessage += "Error occurred while parsing: " + stringError;

                cLog.OutError(stringMethodName, stringMessage, e, false, Output.eLogInfoType.ERROR, new Output.clsLogLevel(Output.eLogInfoOutput.FILE_ONLY, Output.eLogInfoOutput.BOTH_FILE_AND_SCREEN, Output.eLogInfoOutput.BOTH_FILE_AND_SCREEN));
            }

            if (boolShowVersionList)
            {
                cLog.Out(UTIL.PadLead("Loaded") + dVersions.Count.ToString() + " Versions", Output.eLogInfoType.MESSAGE);
                if (countError > 0)
                {
                    cLog.Out(UTIL.PadLead("Ignored") + countError.ToString() + " Invalid Records, See Errors Above", Output.eLogInfoType.MESSAGE);
                }
                if (intDuplicateCount > 0)
                {
                    cLog.Out(UTIL.PadLead("Duplicates") + countError.ToString() + " Invalid Duplicate Records", Output.eLogInfoType.MESSAGE);

                }
            }
        }

        /// <summary>
        /// Puts the original and updated firmware into one of two groups: the listed "older"
        /// versions set the flag true, and the other listed versions set it false. An unrecognised
        /// version asks the user through a Yes/No dialog, which blocks until answered. If both fall
        /// in the same group the value is kept. Otherwise values of 6 or more move by one, and
        /// smaller values stay as they are. Returns true when a value was computed.
        /// </summary>
        private bool GetUpdatedTUNITSetting(string VersionOriginal, string VersionUpdated, string ValueOriginal, out string ValueNew)
        {
            string stringMethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            bool bResult = false;

            //assume original value is correct
            ValueNew = ValueOriginal;

            try
            {
                // Lowercasing lets the lowercase "03.6a" case match input in any case, and
                // removing NUL characters lets padded strings match the case labels.
                string originalFWVersionLower = VersionOriginal.ToLowerInvariant().Replace("\0", "");
                string updatedFWVersionLower = VersionUpdated.ToLowerInvariant().Replace("\0", "");

                bool bOldFWVersion = false;
                bool bNewFWVersion = false;

                switch (UTIL.GetFirmwareVersionNumberOnly(originalFWVersionLower, ref cLogger))
                {
                    case "03.04":
                    case "03.05":
                    case "03.6a":
                    case "3.86":
                    case "04.02":
                    case "04.03":
                    case "04.05":
                    case "90.00":
                    case "90.01":
                    case "90.11":
                        bOldFWVersion = true;
                        break;

                    case "04.08":
                    case "04.09":
                    case "04.10":
                    case "04.11":
                    case "30.01":
                    case "30.02":
                    case "30.03":
                    case "30.10":
                    case "30.11":
                    case "30.12":
                    case "30.13":
                    case "31.01":
                        bOldFWVersion = false;
                        break;

                    case "31.10":
                        bOldFWVersion = false;
                        break;
                    default:
                        // Answering Yes puts the version in the older group. The same question is
                        // asked separately for the new version below.
                        if (DialogResult.Yes == MessageBox.Show("The Original Firmware Version is Either Not a Standard Version or is Unknown: '" + originalFWVersionLower.ToUpperInvariant() + "'.  In order to write the TUNIT Setting it is required to determine if the Original Firmware Version is OLDER than 4.08." + "\n\n" + "Is the Original Firmware Version OLDER than 4.08?", Globals.MessageBoxTitleStartBlock + "Unknown Original Firmware Version", MessageBoxButtons.YesNo))
                        {
                            bOldFWVersion = true;
                        }
                        else
                        {
                            bOldFWVersion = false;
                        }
                        break;
                }

                switch (UTIL.GetFirmwareVersionNumberOnly(updatedFWVersionLower, ref cLogger))
                {
                    case "03.04":
                    case "03.05":
                    case "03.6a":
                    case "3.86":
                    case "04.02":
                    case "04.03":
                    case "04.05":
                    case "90.00":
                    case "90.01":
                    case "90.11":
                        bNewFWVersion = true;
                        break;

                    case "04.08":
                    case "04.09":
                    case "04.10":
                    case "04.11":
                    case "30.01":
                    case "30.02":
                    case "30.03":
                    case "30.10":
                    case "30.11":
                    case "30.12":
                    case "30.13":
                    case "31.01":
                        bNewFWVersion = false;
                        break;

                    case "31.10":
                        bNewFWVersion = false;
                        break;

                    default:
                        if (DialogResult.Yes == MessageBox.Show("The NEW Firmware Version is Either Not a Standard Version or is Unknown: '" + updatedFWVersionLower.ToUpperInvariant() + "'.  In order to write the TUNIT Setting it is required to determine if the NEW Firmware Version is OLDER than 4.08." + "\n\n" + "Is the NEW Firmware Version OLDER than 4.08?", Globals.MessageBoxTitleStartBlock + "Unknown New Firmware Version", MessageBoxButtons.YesNo))
                        {
                            bNewFWVersion = true;
                        }
                        else
                        {
                            bNewFWVersion = false;
                        }
                        break;

                }

                int intValueOriginal = UTIL.ReturnValidInt(ValueOriginal);
                int intValueNew = intValueOriginal;

                // Example: original "04.09" (not older) and updated "04.05" (older) with value "7"
                // gives "6". The same move with value "5" keeps "5". Going the other way, "7"
                // becomes "8".
                if (bNewFWVersion == bOldFWVersion)
                {
                    intValueNew = intValueOriginal;
                }
                else
                {
                    if (bNewFWVersion && !bOldFWVersion)
                    {
                        //values below 6 are kept unchanged
                        if (intValueOriginal < 6)
                        {
                            intValueNew = intValueOriginal;
                        }
                        else
                        {
                            intValueNew = intValueOriginal - 1;
                        }
                    }
                    else
                    {
                        if (!bNewFWVersion && bOldFWVersion)
                        {
                            //values below 6 are kept unchanged
                            if (intValueOriginal < 6)
                            {
                                intValueNew = intValueOriginal;
                            }
                            else
                            {
                                intValueNew = intValueOriginal + 1;
                            }


                        }
                        else
                        {
                            intValueNew = intValueOriginal;
                        }
                    }
                }

                ValueNew = intValueNew.ToString();


                bResult = true;
                // The before and after values are logged only on success, so the log shows each
                // change that was made.
                cLogger.Out("TUNIT Setting .. Old: " + ValueOriginal + ", New: " + ValueNew);

            }
            catch (Exception e)
            {
                string stringError = "Error Determining correct TUNIT Value: FWVersionOriginal: " + VersionOriginal + ", FWVersionsNew: " + VersionUpdated + ", TUNITValueOriginal: " + ValueOriginal;
                cLogger.OutError(stringMethodName, stringError, e, true, Output.eLogInfoType.ERROR, new Output.clsLogLevel(Output.eLogInfoOutput.FILE_ONLY, Output.eLogInfoOutput.BOTH_FILE_AND_SCREEN, Output.eLogInfoOutput.BOTH_FILE_AND_SCREEN));
            }

            return bResult;
        }


        #region  MAIN_APP_CONTROLS

        private void Form1_SizeChanged(object sender, EventArgs e)
        {
            string stringMethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            // The list is not resized while the window is minimized; it is resized again when the
            // window is restored.
            if (WindowState != FormWindowState.Minimized)
            {
                SetListSize();
            }
        }
        #endregion

        #region BUTTON_EVENTS

        private void ButtonCompareSettings_Click(object sender, EventArgs e)
        {
            string stringMethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            FunctionOut(stringMethodName);
            cLogger.Out("Under development ..");

        }

        private void ButtonBurnFirmware_Click(object sender, EventArgs e)
        {
            string stringMethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            FunctionOut(stringMethodName);
            cLogger.Out("Under development ..");

        }

        /// <summary>
        /// Runs only when the state is READY and no other action holds the busy flag. The flag and
        /// the handler's name are set around the call that loads all versions. Because the load
        /// runs on the UI thread, msBusy lets a rejected click name the action already in progress.
        /// </summary>
        private void ButtonLoadVersionsFile_Click(object sender, EventArgs e)
        {
            string stringMethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            FunctionOut(stringMethodName);

            if (meState != ProgramState.READY)
            {
                // In any state other than READY, the click only logs the current state, padded
                // with dashes into a marker line.
                cLogger.Out("----- STATE: " + (meState.ToString() + " ").PadRight(60, '-'));
            }
            else
            {
                if (mbBusy)
                {
                    cLogger.Out("Ignoring, " + msBusy + " is in process.");

                }
                else
                {
                    mbBusy = true;
                    msBusy = stringMethodName;
                    LoadAllVersions(UTIL.SelectedStartupProduct);
                    mbBusy = false;
                    msBusy = "";
                }
            }
        }

        /// <summary>
        /// Needs both a file path and the loaded flag. If updating is not already paused and the
        /// state is not READY, it pauses first by calling the pause handler directly. It then opens
        /// the file through UTIL.ShellFile, with calls to UTIL.Wait between the steps.
        /// </summary>
        private void ButtonOpenVersionsFile_Click(object sender, EventArgs e)
        {
            string stringMethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            FunctionOut(stringMethodName);
            if ((msLoadedVersionFile.Length > 0) && (mbVersionsLoaded))
            {
                if (!mbPauseBurn)
                {
                    if (meState != ProgramState.READY)
                    {
                        ButtonPauseUpdate_Click(sender, e);
                        UTIL.Wait(1);
                    }
                }
                cLogger.Out(stringMethodName + " Viewing Versions File: " + msLoadedVersionFile);
                UTIL.Wait(1);
                UTIL.ShellFile(msLoadedVersionFile);
                UTIL.Wait(1);
            }
            else
            {
                cLogger.Out(stringMethodName + " Error: No Version File Loaded");
            }
        }

        private void ButtonUpdateSensor_Click(object sender, EventArgs e)
        {
            string stringMethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            FunctionOut(stringMethodName);
            cLogger.Out("Under development ..");

        }

        /// <summary>
        /// Uses the same READY-state check and busy-flag pattern as the load button, and calls the
        /// verify wrapper with false and a fixed label.
        /// </summary>
        private void ButtonVerifySettingsInFile_Click(object sender, EventArgs e)
        {
            string stringMethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            FunctionOut(stringMethodName);

            if (meState != ProgramState.READY)
            {
                cLogger.Out("----- STATE: " + (meState.ToString() + " ").PadRight(60, '-'));
            }
            else
            {
                if (mbBusy)
                {
                    cLogger.Out("Ignoring, " + msBusy + " is in process.");

                }
                else
                {
                    mbBusy = true;
                    msBusy = stringMethodName;
                    VerifySettingsFileWrapper(false, "Version Unknown, Expert Mode Function");
                    mbBusy = false;
                    msBusy = "";
                }
            }
        }

        /// <summary>
        /// Toggles between paused and running, and changes the button colour and text to match.
        /// </summary>
        private void ButtonPauseUpdate_Click(object sender, EventArgs e)
        {
            string stringMethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            FunctionOut(stringMethodName);

            if (!mbPauseBurn)
            {
                mbPauseBurn = true;
                UTIL.SetColor(buttonPauseUpdate, UTIL.ColorState.button_in_process_YELLOW);
                buttonPauseUpdate.Text = "RESUME UPDATE";
                // The last-notify time is set 31 seconds in the past, so the next
                // NotifyPauseDuration call passes its 10-second check and reports the pause at
                // once. Example: pausing at 12:00:00 sets it to 11:59:29, whose 10-second mark,
                // 11:59:39, has already passed.
                dtLastPauseNotify = DateTime.Now.Subtract(new TimeSpan(0, 0, 31));
                dtPauseStarted = DateTime.Now;
            }
            else
            {
                mbPauseBurn = false;
                UTIL.SetColor(buttonPauseUpdate, UTIL.ColorState.button_ready_LIME);
                buttonPauseUpdate.Text = "Pause Update";
            }
        }

        #endregion

        private void LabelBurnProcessStatus_Click(object sender, EventArgs e)
        {
            string stringMethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            // Only Ctrl held alone matches; Ctrl+Shift does not. Once shown, the expert button is
            // not hidden again by this handler.
            if ((Control.ModifierKeys == Keys.Control) && (!buttonExpert.Visible))
            {
                buttonExpert.Visible = true;
            }
        }

        /// <summary>
        /// Writes a blank line and then a marker of the function name padded with '=' to 80
        /// characters. For example, the 23-character "ButtonPauseUpdate_Click" gets 56 '='
        /// characters (23 + 1 + 56 = 80). A name longer than 79 characters makes the count
        /// negative, and the string constructor then throws.
        /// </summary>
        private void FunctionOut(string Function)
        {
            cLogger.Out(" ");
            string stringMarker = Function + " " + new string('=', 79 - Function.Length);
            cLogger.Out(stringMarker);
        }

        /// <summary>
        /// Logs the pause start time and elapsed time at most once every 10 seconds, measured from
        /// the last report. Repeated calls within that window do nothing. The elapsed value is the
        /// default TimeSpan text followed by UTIL.gcsDurationFormatLabel.
        /// </summary>
        public void NotifyPauseDuration()
        {
            if (dtLastPauseNotify.AddSeconds(10) <= DateTime.Now)
            {
                cLogger.Out("Burn process PAUSED at " + dtPauseStarted.ToString() + ", elapsed: " + (DateTime.Now.Subtract(dtPauseStarted)).ToString() + " " + UTIL.gcsDurationFormatLabel);
                cLogger.Out(Environment.NewLine);
                dtLastPauseNotify = DateTime.Now;
            }
        }
    }
}
