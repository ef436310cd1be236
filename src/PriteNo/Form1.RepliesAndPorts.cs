/*
 * Writes device settings, parses the framed replies, and finds the device again over the COM ports
 * when contact is lost. A write goes from SendCommand_Write to SendCommand, then
 * ParseByteArrayForResponse takes the frame off the reply and hands it to StripCommand, which
 * splits it into echo, status and value by a layout chosen per command. The parser then applies
 * null and status checks to give a SensorStatus. When a send fails, TestComPorts probes each port
 * with a version read through the same parser and stores the port and version it finds in the
 * msLastPort and msLastVersion fields, which are passed by reference. The retry loops poll four
 * cancel flags, so a cancel click ends them. The other members reset the burn screen, check value
 * ranges, toggle expert mode and load the version list.
 */
using System;
using System.Collections.Generic;
using MessageBox = System.Windows.Forms.MessageBox;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxOptions = System.Windows.Forms.MessageBoxOptions;
using DialogResult = System.Windows.Forms.DialogResult;
using System.Net.NetworkInformation;
using Output;
using eOut = Output.eLogInfoOutput;

namespace PriteNo {
    public partial class Form1 : System.Windows.Forms.Form {

        /// <summary>
        /// Writes sValue to the setting cCmd and returns true only when the parsed reply is OK.
        /// lsOut collects log lines, which are flushed to cLogger along the way. When the send
        /// itself fails, the ports are searched again and the write is retried with no count. A
        /// comms-status failure is retried up to intRetryMax times, with a soft reset in between.
        /// Any other status, or an exception, returns false.
        /// </summary>
        private bool SendCommand_Write(clsCommand cCmd, string sValue, ref List<string> lsOut) {
            string stringMethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            bool boolSuccess = false;
            try {
                // Counts only COMMS_FAILURE replies; failed sends from SendCommand do not change
                // this counter.
                Int32 intRetryCounter = 0;
                Int32 intRetryMax = 3;
                // cInfo is created once and passed by reference to every attempt, so SendCommand
                // and the parser can fill in the port, command and reply fields that the log lines
                // below read.
                clsOutputInfoForCommand cInfo = new clsOutputInfoForCommand(cCmd);
                cInfo.sAction = "Write";
                cInfo.sSetting = cCmd.Name;
                cInfo.sValue = sValue;

                while (true) {
                    // Checked at the top of every pass, so a cancel raised during a wait, a dialog
                    // or TestComPorts stops the loop before another send is made.
                    if (mbCancelRequested || mbCancelHandled || mbCancelExecute || mbCancelExecuted) {
                        boolSuccess = false;
                        break;
                    }
                    // New empty buffers on each pass; SendCommand fills them by reference with the
                    // received and transmitted bytes that the parser needs.
                    byte[] aRx = new byte[] { };
                    byte[] aTx = new byte[] { };
                    bool boolFramed = true;
                    // boolW makes the parser and StripCommand split the reply with the write
                    // layout, meaning the write-command length and the write status length in the
                    // default case.
                    bool boolW = true;

                    // A false return means the exchange itself failed, not that the device refused
                    // the value; the device is then searched for again and the same write is
                    // repeated.
                    if (SendCommand(ref cInfo, cCmd, sValue, stringMethodName, ref aRx, ref aTx, boolFramed, ref lsOut) == false) {
                        lsOut.Add($"{UTIL.PadLead($"{cInfo.sAction} {cInfo.sSetting} failed")}{cInfo.sPort}, {cInfo.sCommand}");

                        // The version is saved before the search because TestComPorts overwrites
                        // msLastVersion by reference; comparing the old and new values shows
                        // whether the device now reports a different version.
                        string sVersionBeforeFindDevice = msLastVersion;

                        // TestComPorts can block on an operator dialog. A false return here is
                        // only logged, and the loop still comes back round; it ends only if the
                        // operator's Cancel has set mbCancelRequested.
                        if (TestComPorts(ref msLastPort, ref msLastVersion, ref lsOut) == false) {
                            lsOut.Add(stringMethodName + ", Unable to detect device..");
                        } else {
                            // A changed version makes LoadAllCommands reload the commands for the
                            // selected product with the new version. cCmd itself is not replaced,
                            // so the retry uses the same command object.
                            if (msLastVersion.CompareTo(sVersionBeforeFindDevice) != 0) {
                                // Nulls become spaces only in the log text; msLastVersion keeps
                                // its nulls and is what LoadAllCommands receives.
                                string stringLastVersionNoNulls = msLastVersion.Replace('\0', ' ');
                                lsOut.Add("Version Changed: " + sVersionBeforeFindDevice + " ==> " + stringLastVersionNoNulls + " , Reloading new commands ...");
                                LoadAllCommands(UTIL.SelectedStartupProduct, msLastVersion);
                            }
                        }
                        cLogger.OutAndClear(ref lsOut);
                        UTIL.Wait(1d);
                        // No counter is bumped on this path, so repeated send failures keep
                        // looping until a cancel flag is set or an exception leaves the loop.
                        continue;
                    } else {
                        //OK or Failure
                        SensorStatus eSensorStatus = SensorStatus.UNKNOWN;
                        string stringReturn = "";
                        // true is passed as boolWrite so the reply is split with the write layout.
                        // For a write only the resulting status matters; stringReturn is not used.
                        ParseByteArrayForResponse(ref cInfo, cCmd, aRx, aTx, boolW, ref eSensorStatus, ref stringReturn, ref lsOut);
                        if (eSensorStatus == SensorStatus.OK) {
                            boolSuccess = true;
                            // The value is shown only when one was written; an empty sValue gives
                            // the shorter line without the colon.
                            if (cInfo.sValue.Length > 0) {
                                lsOut.Add($"{UTIL.PadLead($"{cInfo.sAction} {cInfo.sSetting}")}{cInfo.sPort}, {cInfo.sCommand}: {cInfo.sValue}");
                            } else {
                                lsOut.Add($"{UTIL.PadLead($"{cInfo.sAction} {cInfo.sSetting}")}{cInfo.sPort}, {cInfo.sCommand}");
                            }
                            break;
                        } else if (eSensorStatus == SensorStatus.COMMS_FAILURE) {
                            //handle comms failure
                            intRetryCounter++;
                            // With intRetryMax at 3, the first and second failures log and retry.
                            // The third reaches this branch, which logs, pauses, shows a modal box
                            // and returns false. So at most two reset-and-retry cycles run.
                            if (intRetryCounter >= intRetryMax) {
                                boolSuccess = false;
                                lsOut.Add("Writing Setting: " + cCmd.Name + " Transmitter and Sensor COMMS Failure #" + intRetryCounter.ToString() + ", Limit of retries exceeded.");
                                lsOut.Add("The Transmitter (Upper board) is unable to communicate with the Sensor(Lower Board), verify the cables are connected and the display of the Transmitter board is visible.");
                                cLogger.OutAndClear(ref lsOut);
                                UTIL.Wait(1d);
                                MessageBox.Show("The Transmitter (Upper board) is unable to communicate with the Sensor (Lower Board), verify the cables are connected and the display of the Transmitter board is visible.", Globals.MessageBoxTitleStartBlock + "Transmitter/Sensor Comms Error", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                                break;
                            }
                            lsOut.Add("Writing Setting: " + cCmd.Name + " Transmitter and Sensor COMMS Failure #" + intRetryCounter.ToString() + ", retrying ....");
                            cLogger.OutAndClear(ref lsOut);
                            // The recovery before a retry is a soft reset followed by CalOn. Each
                            // is sent through WriteSimple with the same framing and followed by a
                            // flush and a pause, and neither result is checked.
                            WriteSimple(clsCommands.ResetSoft.ToString(), boolFramed, ref lsOut);
                            cLogger.OutAndClear(ref lsOut);
                            UTIL.Wait(1d);

                            WriteSimple(clsCommands.CalOn.ToString(), boolFramed, ref lsOut);
                            cLogger.OutAndClear(ref lsOut);
                            UTIL.Wait(1d);
                            continue;
                        } else {
                            //failed, break look 
                            boolSuccess = false;
                            // Any other status, including UNKNOWN from a reply that is too short
                            // or that StripCommand rejects, ends the write as failed with no
                            // retry.
                            break;
                        }
                    } 
                }
            } catch (Exception e) {
                // The exception is logged and the method returns boolSuccess, which is false
                // unless the OK branch had already set it.
                string strErrMsg = "Error Sending Command to Write " + cCmd.Name + ", " + sValue;
                cLogger.OutError(stringMethodName, strErrMsg, e, false, eLogInfoType.ERROR, new clsLogLevel(eOut.FILE_ONLY, eOut.BOTH_FILE_AND_SCREEN, eOut.BOTH_FILE_AND_SCREEN));
            }
            return boolSuccess;
        }


        /// <summary>
        /// Turns a raw framed reply into a SensorStatus and, when every check passes, puts the
        /// value text in stringReturn. cInfo and lsOut receive the parsed parts and the log lines.
        /// boolWrite selects the write or read layout in StripCommand. tx is unframed the same way
        /// so StripCommand can tell which request the reply answers, which it needs for lcd.
        /// </summary>
        public void ParseByteArrayForResponse(ref clsOutputInfoForCommand cInfo, clsCommand cCmd, byte[] ba, byte[] tx, bool boolWrite, ref SensorStatus eSensorStatus, ref string stringReturn, ref List<string> lsOut) {
            string stringMethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            string stringTx = "";
            string stringRx = "";

            // Cleared first so that a failed parse never leaves a caller's old value in
            // stringReturn.
            stringReturn = "";
            // Status starts as UNKNOWN and is OK only once StripCommand accepts the reply; the
            // null and status checks below can still lower it. A response of three bytes or
            // fewer, or one that StripCommand rejects, therefore comes back UNKNOWN.
            eSensorStatus = SensorStatus.UNKNOWN;

            try {
                if (ba.Length > 2) {
                    // Trailing 0x00 bytes are trimmed only when 0x02, 0x03 and 0x00 all appear.
                    // Each pass cuts ba at its last 0x00 while that 0x00 lies after the first
                    // 0x03. Example: {02,41,42,03,00,00} has its last null at index 5, which is
                    // above 3, so it is cut to five bytes. The next null is at 4, so it is cut to
                    // four. With no null left the loop stops. Nulls before the 0x03 are kept for
                    // the null test below.
                    if (Array.IndexOf(ba, Convert.ToByte(0x02)) > -1 && Array.IndexOf(ba, Convert.ToByte(0x03)) > -1 && Array.IndexOf(ba, Convert.ToByte(0x00)) > -1) {
                        int stringEndNull = Array.LastIndexOf(ba, Convert.ToByte(0x00));
                        while (stringEndNull > Array.IndexOf(ba, Convert.ToByte(0x03))) {
                            ba = UTIL.ByteArraySubArray(ba, 0, stringEndNull);
                            stringEndNull = Array.LastIndexOf(ba, Convert.ToByte(0x00));
                        }
                    }

                    // Both buffers are sliced the same way, from index 1 with Length - 2, so the
                    // leading byte is left out of the text that StripCommand splits.
                    stringRx = UTIL.ByteArrayToString(UTIL.ByteArraySubArray(ba, 1, ba.Length - 2));
                    stringTx = UTIL.ByteArrayToString(UTIL.ByteArraySubArray(tx, 1, tx.Length - 2));

                    // Two characters or fewer are treated as unparseable: the reply is only logged
                    // and the status stays UNKNOWN.
                    if (stringRx.Length <= 2) {
                        lsOut.Add(stringMethodName + " Reponse too short to parse: " + stringRx.Length.ToString() + " bytes");
                    } else {
                        string stringCommand, stringStatus, stringResponse;
                        //Get a string representation of the transmitted and received data
                        if (StripCommand(ref cInfo, stringTx, stringRx, cCmd, boolWrite, ref lsOut, out stringCommand, out stringStatus, out stringResponse)) {
                            // OK is set for now. The two switches below can lower it to
                            // COMMS_FAILURE, and their flags decide whether the value is returned.
                            eSensorStatus = SensorStatus.OK;
                            bool boolFailedNullTest = false;
                            bool boolFailedComms = false;
                            string stringR = boolWrite ? "Write" : "Read";

                            //check for nulls in value; if first char is null, probably can ignore...
                            switch (cCmd.Name.ToLower()) {
                                // For the three .lower identity reads, two or more 0x00 characters
                                // in the response count as a comms failure, while a single null is
                                // allowed. Example: "12" followed by two nulls cleans from length
                                // 4 to 2, a difference of 2, so it fails. "12" with one null
                                // differs by only 1 and passes.
                                case "version.lower":
                                case "serial.lower":
                                case "model.lower":
                                    string stringResponseCleaned = stringResponse;
                                    stringResponseCleaned = stringResponseCleaned.Replace("\0", string.Empty);
                                    if (stringResponse.Length - stringResponseCleaned.Length >= 2) {
                                        lsOut.Add("Too many Nulls in " + stringR + " response for " + cCmd.Name);
                                        eSensorStatus = SensorStatus.COMMS_FAILURE;
                                        boolFailedNullTest = true;
                                    }
                                    break;
                                default:
                                    break;
                            }
                            // For these commands the status text from StripCommand must be exactly
                            // "1"; anything else, an empty string included, is a comms failure.
                            // Other commands skip this check. COMMS_FAILURE is the status that
                            // SendCommand_Write answers with a reset and a retry.
                            switch (cCmd.Name.ToLower()) {
                                case "serial.lower":
                                case "model.lower":
                                case "cutoff":
                                case "fsadc":
                                case "zradc":
                                case "fsflow":

                                    //Check for low-level Comms Failure of the Transmitter/Sensor
                                    if (stringStatus.CompareTo("1") != 0) {
                                        lsOut.Add("Transmitter/Sensor Comms Status Failure: Status = " + stringStatus + " for " + stringR + " of " + cCmd.Name);
                                        eSensorStatus = SensorStatus.COMMS_FAILURE;
                                        boolFailedComms = true;
                                    }
                                    break;
                                default:
                                    break;
                            }
                            // The value is handed back only when both checks passed, so a caller
                            // gets an empty stringReturn alongside a failure status.
                            if (!boolFailedComms && !boolFailedNullTest) {
                                stringReturn = stringResponse;
                            }
                        }
                    }
                }
            } catch (Exception e) {
                // The catch logs the received bytes as hex and forces UNKNOWN, undoing any OK set
                // before the exception.
                string stringM = "Error Parsing Response for " + cCmd.Name + ": " + UTIL.ByteArrayToHexForDisplay(ba);
                cLogger.OutError(stringMethodName, stringM, e, false, eLogInfoType.ERROR, new clsLogLevel(eOut.FILE_ONLY, eOut.BOTH_FILE_AND_SCREEN, eOut.BOTH_FILE_AND_SCREEN));
                eSensorStatus = SensorStatus.UNKNOWN;
            }
        }

        /// <summary>
        /// Splits an unframed reply into command echo, status and response by a layout chosen from
        /// the command name, and returns true when the reply fits that layout. The named special
        /// layouts put the response before a trailing status. The default layout, built from the
        /// command's own lengths, puts the status before the response. Every branch sets boolFound,
        /// so the parts are logged to file and copied into cInfo whenever no exception occurs.
        /// </summary>
        public bool StripCommand(ref clsOutputInfoForCommand cInfo, string stringUnframedTransmit, string stringUnframedResponse, clsCommand cCmd, bool boolWrite, ref List<string> lsOut, out string stringCommand, out string stringStatus, out string stringResponse) {
            string stringMethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            bool boolSuccess = false;
            stringCommand = "";
            stringStatus = "";
            stringResponse = "";
            int intCharactersReceived = 0;
            int intCharactersCommand = 0;
            int intCharactersStatus = 0;
            int intCharactersResponse = 0;
            try {
                // Pending log lines are flushed and a pause is taken before any parsing starts.
                cLogger.OutAndClear(ref lsOut);
                UTIL.Wait(1d);

                bool boolFound = false;
                // config and hz.cycle have two echo characters, then the value, then one status
                // character at the end. Example: "AB0421" has length 6, giving command "AB",
                // response "042" and status "1".
                if (cCmd.Name.ToLower().CompareTo("config") == 0 || cCmd.Name.ToLower().CompareTo("hz.cycle") == 0) {
                    intCharactersCommand = 2;
                    intCharactersStatus = 1;
                    intCharactersResponse = stringUnframedResponse.Length - intCharactersCommand - intCharactersStatus;
                    boolFound = true;
                    if (stringUnframedResponse.Length < (intCharactersCommand + intCharactersStatus + intCharactersResponse)) {
                        lsOut.Add("NOT ENOUGH CHARACTERS TO PARSE " + cCmd.Name + ": " + stringUnframedResponse);
                    } else {
                        //remove command echo - makes no sense to compare with FT echo of setting characters.
                        stringCommand = stringUnframedResponse.Substring(0, intCharactersCommand);
                        stringResponse = stringUnframedResponse.Substring(intCharactersCommand, intCharactersResponse);
                        stringStatus = stringUnframedResponse.Substring((intCharactersCommand + intCharactersResponse), intCharactersStatus);
                        boolSuccess = true;
                    }
                } else if (cCmd.Name.ToLower().CompareTo("pdamp") == 0 || cCmd.Name.ToLower().CompareTo("fullpdamp") == 0) {
                    // A pdamp or fullpdamp write reply is a four-character echo only, so response
                    // and status stay empty. A read reply is a two-character echo followed by the
                    // value, with an empty status.
                    if (boolWrite) {
                        intCharactersCommand = 4;
                        intCharactersStatus = 0;
                        intCharactersResponse = 0;
                    } else {
                        //Read
                        intCharactersCommand = 2;
                        intCharactersStatus = 0;
                        intCharactersResponse = stringUnframedResponse.Length - intCharactersCommand;
                    }
                    boolFound = true;
                    if (stringUnframedResponse.Length < (intCharactersCommand + intCharactersStatus + intCharactersResponse)) {
                        lsOut.Add("NOT ENOUGH CHARACTERS TO PARSE " + cCmd.Name + ": " + stringUnframedResponse);
                    } else {
                        //remove command echo - makes no sense to compare with FT echo of setting characters.
                        stringCommand = stringUnframedResponse.Substring(0, intCharactersCommand);
                        stringResponse = stringUnframedResponse.Substring(intCharactersCommand, intCharactersResponse);
                        stringStatus = stringUnframedResponse.Substring((intCharactersCommand + intCharactersResponse), intCharactersStatus);
                        boolSuccess = true;
                    }
                } else if (cCmd.Name.ToLower().CompareTo("lcd") == 0 && stringUnframedTransmit.CompareTo("3E0") == 0) {
                    boolFound = true;
                    intCharactersCommand = 2;
                    intCharactersResponse = 1;
                    intCharactersStatus = 1;
                    if (stringUnframedResponse.CompareTo("3E01") == 0 || stringUnframedResponse.CompareTo("3E11") == 0) {
                        stringCommand = stringUnframedResponse.Substring(0, intCharactersCommand);
                        stringResponse = stringUnframedResponse.Substring(intCharactersCommand, intCharactersResponse);
                        stringStatus = stringUnframedResponse.Substring((intCharactersCommand + intCharactersResponse), intCharactersStatus);
                        boolSuccess = true;
                    } else {
                        lsOut.Add("INVALID FT LCD SETTING RESPONSE: " + cCmd.Name + ": " + stringUnframedResponse);
                    }
                } else if (cCmd.Name.ToLower().CompareTo("tunit") == 0) {
                    // A tunit write reply has three echo characters and one status character with
                    // no value, for example "XYZ1". A read reply is a two-character echo followed
                    // by the value, with no status.
                    if (boolWrite) {
                        //Write
                        intCharactersCommand = 3;
                        intCharactersResponse = 0;
                        intCharactersStatus = 1;
                    } else {
                        //Read
                        intCharactersCommand = 2;
                        intCharactersResponse = stringUnframedResponse.Length - intCharactersCommand;
                        intCharactersStatus = 0;
                    }
                    boolFound = true;
                    if (stringUnframedResponse.Length < (intCharactersCommand + intCharactersStatus + intCharactersResponse)) {
                        lsOut.Add("NOT ENOUGH CHARACTERS TO PARSE " + cCmd.Name + ": " + stringUnframedResponse);
                    } else {
                        //remove command echo - makes no sense to compare with FT echo of setting characters.
                        stringCommand = stringUnframedResponse.Substring(0, intCharactersCommand);
                        stringResponse = stringUnframedResponse.Substring(intCharactersCommand, intCharactersResponse);
                        stringStatus = stringUnframedResponse.Substring((intCharactersCommand + intCharactersResponse), intCharactersStatus);
                        boolSuccess = true;
                    }
                } else {
                    //use defaults
                    if (boolWrite) {
                        //Write
                        intCharactersCommand = cCmd.WriteCommand.Length;
                        intCharactersStatus = cCmd.WriteCommandStatusLength;
                    } else {
                        //Read
                        intCharactersCommand = cCmd.ReadCommand.Length;
                        intCharactersStatus = cCmd.ReadCommandStatusLength;
                    }
                    intCharactersResponse = stringUnframedResponse.Length - intCharactersCommand - intCharactersStatus;
                    boolFound = true;
                    // Only the echo plus the status must fit here, so a reply of exactly that
                    // length succeeds with an empty response.
                    if (stringUnframedResponse.Length < (intCharactersCommand + intCharactersStatus)) {
                        lsOut.Add("NOT ENOUGH CHARACTERS TO PARSE " + cCmd.Name + ": " + stringUnframedResponse);
                    } else {
                        boolFound = true;
                        intCharactersReceived = stringUnframedResponse.Length;
                        //remove command echo - makes no sense to compare with FT echo of setting characters.
                        if (intCharactersCommand > 0) {
                            stringCommand = stringUnframedResponse.Substring(0, intCharactersCommand);
                        }
                        if (intCharactersStatus > 0) {
                            stringStatus = stringUnframedResponse.Substring(intCharactersCommand, intCharactersStatus);
                        }
                        if ((intCharactersReceived - (intCharactersCommand + intCharactersStatus)) > 0) {
                            stringResponse = stringUnframedResponse.Substring((intCharactersCommand + intCharactersStatus), intCharactersReceived - (intCharactersCommand + intCharactersStatus));
                        } else if (intCharactersResponse > 0) {
                            lsOut.Add("No Response ..");
                        }
                        boolSuccess = true;
                    }
                }
                // Nulls become " <Null>" only in the copies that are logged and stored. The
                // stringResponse handed back keeps its nulls, and the null test in
                // ParseByteArrayForResponse relies on them.
                if (boolFound) {
                    //always show nulls and filter out nulls

                    string stringReceivedNoNulls = stringUnframedResponse;
                    if (stringUnframedResponse.IndexOf(Convert.ToChar(0)) > -1) {
                        stringReceivedNoNulls = string.Copy(stringUnframedResponse).Replace("\0", " <Null>");
                    }

                    string stringResponseNoNulls = stringResponse;
                    if (stringResponse.IndexOf(Convert.ToChar(0)) > -1) {
                        stringResponseNoNulls = string.Copy(stringResponse).Replace("\0", " <Null>");
                    }

                    // Earlier lines go to the normal outputs first; the four-line breakdown then
                    // goes to the log file only, through OutAndClearFileOnly.
                    cLogger.OutAndClear(ref lsOut);
                    lsOut.Add(UTIL.PadLead("Received") + stringReceivedNoNulls);
                    lsOut.Add(UTIL.PadLead("Command") + stringCommand);
                    lsOut.Add(UTIL.PadLead("Status") + stringStatus);
                    lsOut.Add(UTIL.PadLead("Response") + stringResponseNoNulls);
                    lsOut.Add(" ");
                    cLogger.OutAndClearFileOnly(ref lsOut);

                    // cInfo keeps the display copies with their <Null> markers, not the raw text.
                    cInfo.sReceived = stringReceivedNoNulls;
                    cInfo.sRxCmd = stringCommand;
                    cInfo.sRxSts = stringStatus;
                    cInfo.sRxRsp = stringResponseNoNulls;
                }
                cLogger.OutAndClear(ref lsOut);
            } catch (Exception e) {
                string stringM = "Error Parsing Unframed Reponse " + stringUnframedResponse + " for Setting: " + cCmd.Name;
                cLogger.OutError(stringMethodName, stringM, e, false, eLogInfoType.ERROR, new clsLogLevel(eOut.FILE_ONLY, eOut.BOTH_FILE_AND_SCREEN, eOut.BOTH_FILE_AND_SCREEN));
            }
            return boolSuccess;
        }


        /// <summary>
        /// Resets the burn screen before an update run. It clears the info labels, hides the result
        /// label, paints every step label white, re-arms the cancel and pause buttons and clears
        /// mbPauseBurn. It then marks the selected product's update button as in use and names the
        /// upgrade step by whether a regression run is active.
        /// </summary>
        public void InitializeBurnLabels() {
            labelPort.Text = "";
            labelDevice.Text = "";
            labelSerialNumber.Text = "";
            labelFirmwareFile.Text = "";
            labelVersionCurrent.Text = "";
            labelVersionNew.Text = "";
            labelSensorVersion.Text = "";
            labelDuration.Text = "";
            UTIL.SetColor(labelResult, UTIL.ColorState.button_clicked_ignoring_clicks_LT_GRAY);
            labelResult.Visible = false;
            labelResult.Text = "";
            UTIL.SetColor(label_01_INIT, UTIL.ColorState.button_unprocessed_WHITE);
            UTIL.SetColor(label_02_SOFTWARE, UTIL.ColorState.button_unprocessed_WHITE);
            UTIL.SetColor(label_03_PROGRAMMER, UTIL.ColorState.button_unprocessed_WHITE);
            UTIL.SetColor(label_04_COMPORT, UTIL.ColorState.button_unprocessed_WHITE);
            UTIL.SetColor(label_05_TARGET, UTIL.ColorState.button_unprocessed_WHITE);
            UTIL.SetColor(label_06_FIRMWAREFILE, UTIL.ColorState.button_unprocessed_WHITE);
            UTIL.SetColor(label_07_ARCHIVESETTINGS, UTIL.ColorState.button_unprocessed_WHITE);
            UTIL.SetColor(label_08_BURN, UTIL.ColorState.button_unprocessed_WHITE);
            UTIL.SetColor(label_09_NEWUPGRADESETTINGS, UTIL.ColorState.button_unprocessed_WHITE);
            UTIL.SetColor(label_10_RESTORESETTINGS, UTIL.ColorState.button_unprocessed_WHITE);
            UTIL.SetColor(label_11_POSTBURNEXPORTSETTINGS, UTIL.ColorState.button_unprocessed_WHITE);
            UTIL.SetColor(label_12_CONFIRMSETTINGS, UTIL.ColorState.button_unprocessed_WHITE);
            UTIL.SetColor(label13, UTIL.ColorState.button_unprocessed_WHITE);
            UTIL.SetColor(label14, UTIL.ColorState.button_unprocessed_WHITE);
            UTIL.SetColor(label15, UTIL.ColorState.button_unprocessed_WHITE);
            UTIL.SetColor(label16a, UTIL.ColorState.button_unprocessed_WHITE);
            UTIL.SetColor(label17a, UTIL.ColorState.button_unprocessed_WHITE);
            UTIL.SetColor(label18a, UTIL.ColorState.button_unprocessed_WHITE);
            UTIL.SetColor(buttonCancelBurn, UTIL.ColorState.button_ready_LIME);
            buttonCancelBurn.Enabled = true;
            buttonCancelBurn.Visible = true;
            mbPauseBurn = false;
            UTIL.SetColor(buttonPauseUpdate, UTIL.ColorState.button_ready_LIME);
            buttonPauseUpdate.Text = "Pause Update";
            buttonPauseUpdate.Enabled = true;
            buttonPauseUpdate.Visible = true;
            // Only the transmitter and FT buttons are disabled and recoloured here. The sensor
            // button gets just its new caption in the next switch, and other product selections
            // change no button.
            switch (UTIL.SelectedStartupProduct) {
                case ProductSelected.AG_TRANSMITTER_ONLY:
                    UTIL.SetColor(ButtonUpdateTransmitter, UTIL.ColorState.button_already_clicked_YELLOW);
                    ButtonUpdateTransmitter.Enabled = false;
                    break;
                case ProductSelected.FT_ONLY:
                    UTIL.SetColor(ButtonUpdateFT, UTIL.ColorState.button_already_clicked_YELLOW);
                    ButtonUpdateFT.Enabled = false;
                    break;
                default:
                    break;
            }
            switch (UTIL.SelectedStartupProduct) {
                case ProductSelected.AG_TRANSMITTER_ONLY:
                    ButtonUpdateTransmitter.Text = "Updating AG Transmitter Firmware..";
                    break;
                case ProductSelected.AG_SENSOR_ONLY:
                    buttonUpdateSensor.Text = "Updating AG Sensor Firmware..";
                    break;
                case ProductSelected.FT_ONLY:
                    ButtonUpdateFT.Text = "Updating FT Firmware..";
                    break;
                default:
                    break;
            }

            if (mbRegressionInProcess) {
                label_08_BURN.Text = "REGRESSION";
            } else {
                label_08_BURN.Text = "UPGRADE";
            }
        }

        /// <summary>
        /// Wraps SendCommand_Read, logging a failed read and catching exceptions into both lsOut
        /// and the logger. stringValue is always assigned: it holds whatever SendCommand_Read
        /// produced, even when the read returned false, so callers must check the bool before using
        /// it.
        /// </summary>
        public bool ReadSetting_InnerFunction(clsCommand cCmd, out string stringValue, ref List<string> lsOut) {
            string stringMethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            bool boolSuccess = false;
            string stringV = "";
            try {
                if (SendCommand_Read(cCmd, out stringV, ref lsOut) == false) {
                    lsOut.Add("Unable to Read " + cCmd.Name);
                } else {
                    boolSuccess = true;
                }
            } catch (Exception e) {
                string stringM = "Error Reading Setting: " + cCmd.Name;
                lsOut.AddRange(UTIL.GetErrorListStringForLog(stringMethodName, stringM, e));
                cLogger.OutError(stringMethodName, stringM, e, false, eLogInfoType.ERROR, new clsLogLevel(eOut.FILE_ONLY, eOut.BOTH_FILE_AND_SCREEN, eOut.BOTH_FILE_AND_SCREEN));
            }
            stringValue = stringV;
            return boolSuccess;
        }

        /// <summary>
        /// Checks the value against the command's range, then writes it with SendCommand_Write, and
        /// returns true only when the write succeeded. An empty stringVal skips the range check and
        /// is sent as it is.
        /// </summary>
        public bool WriteSetting_InnerFunction(clsCommand cCmd, string stringVal, ref List<string> lsOut) {
            string stringMethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            bool boolSuccess = false;
            try {
                if ((stringVal.Length > 0)) {
                    string stringresult;
                    // An out-of-range value is logged with the reason text, and the method returns
                    // false at once without contacting the device; that path flushes lsOut itself.
                    if (IsFieldBetweenMinAndMax(cCmd, stringVal, out stringresult) == false) {
                        lsOut.Add("Unable to write " + stringVal + " to " + cCmd.Name + ": " + Environment.NewLine + stringresult);
                        cLogger.OutAndClear(ref lsOut);
                        return boolSuccess;
                    }
                }
                if (SendCommand_Write(cCmd, stringVal, ref lsOut) == false) {
                    lsOut.Add("Unable to upgrade " + cCmd.Name + ", cannot continue");
                } else {
                    boolSuccess = true;
                }
            } catch (Exception e) {
                string stringM = "Error Writing Setting: " + cCmd.Name + ", " + stringVal;
                cLogger.OutError(stringMethodName, stringM, e, false, eLogInfoType.ERROR, new clsLogLevel(eOut.FILE_ONLY, eOut.BOTH_FILE_AND_SCREEN, eOut.BOTH_FILE_AND_SCREEN));
            }
            // Flushes lsOut after a success, a failed write or a caught exception.
            cLogger.OutAndClear(ref lsOut);
            return boolSuccess;
        }

        /// <summary>
        /// Parses both bounds with UTIL.ReturnValidDecimal. When both come out as 0, the range
        /// counts as unset and any value passes. Otherwise both ends are inclusive. Example: with
        /// Min 1 and Max 10, "1" and "10" pass and "10.5" fails. A null command always fails, and
        /// stringResult always gets a sentence for the log.
        /// </summary>
        public bool IsFieldBetweenMinAndMax(clsCommand cCmd, string stringValue, out string stringResult) {
            string stringMethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            bool boolSuccess = false;
            if (cCmd != null) {
                if (UTIL.ReturnValidDecimal(cCmd.ValueMin) == System.Convert.ToDecimal(0)
                && UTIL.ReturnValidDecimal(cCmd.ValueMax) == System.Convert.ToDecimal(0)) {
                    stringResult = "Value allowed, Min/max are not set: Value=" + stringValue;
                    boolSuccess = true;
                } else {
                    decimal decValue = UTIL.ReturnValidDecimal(stringValue);
                    if (decValue >= UTIL.ReturnValidDecimal(cCmd.ValueMin) && decValue <= UTIL.ReturnValidDecimal(cCmd.ValueMax)) {
                        stringResult = "Value is in range: Value=" + stringValue + ", Min=" + cCmd.ValueMin + ", Max=" + cCmd.ValueMax;
                        boolSuccess = true;
                    } else {
                        stringResult = "Value is out of range: Value=" + stringValue + ", Min=" + cCmd.ValueMin + ", Max=" + cCmd.ValueMax;
                    }
                }
            } else {
                stringResult = "Value not allowed, Command is Null, Value: " + stringValue;
            }
            return boolSuccess;
        }

        /// <summary>
        /// Uses the same unset-range rule as IsFieldBetweenMinAndMax, but compares only for q1 and
        /// cutoff. They pass whenever the parsed value is not equal to the parsed ValueMin.
        /// Example: with Min 0.5, "0.5" fails and "2" passes. Every other command passes without
        /// any comparison.
        /// </summary>
        public bool IsSpecificFieldAboveMin(clsCommand cCmd, string stringValue, out string stringResult) {
            string stringMethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            bool boolSuccess = false;
            if (cCmd != null) {
                if (UTIL.ReturnValidDecimal(cCmd.ValueMin) == System.Convert.ToDecimal(0)
                && UTIL.ReturnValidDecimal(cCmd.ValueMax) == System.Convert.ToDecimal(0)) {
                    stringResult = "Value allowed, Min/max are not set: Value=" + stringValue;
                    boolSuccess = true;
                } else {
                    if (cCmd.Name.ToLower().CompareTo("q1") == 0 || cCmd.Name.ToLower().CompareTo("cutoff") == 0) {
                        if (UTIL.ReturnValidDecimal(stringValue).CompareTo(UTIL.ReturnValidDecimal(cCmd.ValueMin)) != 0) {
                            stringResult = "Value is above Min: Value=" + stringValue + ", Min=" + cCmd.ValueMin;
                            boolSuccess = true;
                        } else {
                            stringResult = "Value is Equal to Min: Value=" + stringValue + ", Min=" + cCmd.ValueMin;
                        }
                    } else {
                        stringResult = "Value allowed, Min Equality Test only for Q1, Cutoff";
                        boolSuccess = true;
                    }
                }
            } else {
                stringResult = "Value not allowed, Command is Null, Value: " + stringValue;
            }
            return boolSuccess;
        }

        /// <summary>
        /// Searches the COM ports for the device by sending a version read: the upper-version
        /// command for the AG transmitter or the FT version command for FT. It parses the reply
        /// with the read layout. On success it stores the port in sLastPort and the version text in
        /// stringReturnVersion, and shows the port on labelPort. When no port answers, the operator
        /// is asked to retry or cancel; Cancel sets mbCancelRequested, which the other loops also
        /// watch.
        /// </summary>
        public bool TestComPorts(ref string sLastPort, ref string stringReturnVersion, ref List<string> lsOut) {
            string stringMethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            clsOutputInfoForCommand cInfo;
            bool boolConnected = false;

            clsCommand cTransmitter = new clsCommand();
            clsCommand cFT = new clsCommand();
            clsCommand cAny = new clsCommand();
            //Create an array the same size as the Ports List
            List<int> SearchRetries = new List<int>();
            // Each pass of this loop lists the ports again and tries every one of them. Another
            // pass runs only when the operator chooses retry.
            while (true) {
                boolConnected = false;
                var Ports = COM.GetListOfPorts();
                cLogger.OutAndClear(ref lsOut);
                UTIL.Wait(1d);
                try {
                    // The startup-selected port goes first unless a regression run is active;
                    // otherwise the last working port goes first. Ports are reordered only when
                    // more than one is listed.
                    if (UTIL.SelectedStartupCOMPort.Length > 0 && Ports.Count > 1 && !mbRegressionInProcess) {
                        Ports.Remove(UTIL.SelectedStartupCOMPort);
                        Ports.Insert(0, UTIL.SelectedStartupCOMPort);
                    } else if (sLastPort.Length > 0 && Ports.Count > 1) {
                        Ports.Remove(sLastPort);
                        Ports.Insert(0, sLastPort);
                    }

                    //define command to use for read transmitter and FT
                    if (meProduct == ProductSelected.AG_TRANSMITTER_ONLY) {
                        cAny = cTransmitter;
                        clsCommands.GetCommandByName(clsCommands.VersionUpper, dCommandNames, ref cAny, ref lsOut);
                    } else if (meProduct == ProductSelected.FT_ONLY) {
                        cAny = cFT;
                        clsCommands.GetCommandByName(clsCommands.VersionFT, dCommandNames, ref cAny, ref lsOut);
                    }

                    byte[] aRx = new byte[0];
                    byte[] aTx = new byte[0];
                    Int32 intIndex = -1;

                    //Make Search Attempt List equal to the Number of Ports
                    for (Int32 i = 0; i <= (Ports.Count - 1); i++) {
                        SearchRetries.Add(0);
                    }

                    bool boolCancelled = false;
                    // Each port gets at most two sends. After the first failure the counter is 1
                    // and the send repeats; after the second it is 2, above 1, and the port is
                    // skipped.
                    foreach (string stringPort in Ports) {
                        intIndex += 1;
                        bool boolPortFailed = false;
                        while (true) {
                            SearchRetries[intIndex]++;
                            lsOut.Add($"Port {stringPort} Attempt # {SearchRetries[intIndex]} ...");
                            cInfo = new clsOutputInfoForCommand(cAny);
                            cInfo.sAction = "Read";
                            cInfo.sSetting = cAny.Name;
                            cLogger.OutAndClear(ref lsOut);
                            UTIL.Wait(1d);
                            // Sends the read to this specific port with an empty value and framing
                            // set to false. On success aRx and aTx hold the exchange for parsing.
                            if (SendCommandViaPort(ref cInfo, stringPort, cAny, "", stringMethodName, ref aRx, ref aTx, false, ref lsOut)) {
                                break;
                            } else {
                                // A cancel found after a failed send stops the whole search, not
                                // just this port.
                                if (mbCancelRequested || mbCancelHandled || mbCancelExecute || mbCancelExecuted) {
                                    boolCancelled = true;
                                    break;
                                }
                                lsOut.Add(UTIL.PadLead($"{cInfo.sAction} {cInfo.sSetting}") + cInfo.sPort + ", " + cInfo.sCommand
                                    + $" .... Attempt # {SearchRetries[intIndex]}");
                                if (SearchRetries[intIndex] > 1) {
                                    boolPortFailed = true;
                                    break;
                                }
                                continue;
                            }
                        }
                        if (boolCancelled) {
                            break;
                        }
                        if (boolPortFailed) {
                            continue;
                        }

                        // The reply is parsed when the port answered on either of its two
                        // tries.
                        if (aRx.Length != 0) {
                            SensorStatus eSensorStatus = SensorStatus.UNKNOWN;
                            stringReturnVersion = "";
                            // false selects the read layout. A reply that parses but is not OK
                            // moves on to the next port without another try, and the first OK port
                            // ends the pass.
                            ParseByteArrayForResponse(ref cInfo, cAny, aRx, aTx, false, ref eSensorStatus, ref stringReturnVersion, ref lsOut);
                            if (eSensorStatus == SensorStatus.OK) {
                                sLastPort = stringPort;
                                boolConnected = true;
                                // Nulls become spaces only in the log text; stringReturnVersion
                                // keeps them.
                                string stringTemp = stringReturnVersion;
                                stringTemp = stringTemp.Replace('\0', ' ');
                                lsOut.Add("Device found on " + stringPort + ", Version: " + stringTemp);
                                labelPort.Text = stringPort;
                                break;
                            }
                        }
                    }
                } catch (Exception e) {
                    string stringM = "Error Testing COM Ports";
                    cLogger.OutError(stringMethodName, stringM, e, false, eLogInfoType.ERROR, new clsLogLevel(eOut.FILE_ONLY, eOut.BOTH_FILE_AND_SCREEN, eOut.BOTH_FILE_AND_SCREEN));
                    lsOut.Add(stringMethodName + " " + stringM + Environment.NewLine + UTIL.GetErrorString(e));
                }
                // A pass ends the method on a found device or a set cancel flag. Otherwise a modal
                // OK/Cancel box decides, and OK resets the per-port counters before the next pass.
                if (boolConnected) {
                    break;
                }

                if (mbCancelRequested || mbCancelHandled || mbCancelExecute || mbCancelExecuted) {
                    break;
                } else {
                    string stringTitle = "Unable to Detect Device";
                    string stringText = string.Format("Device not detected; confirm the cables are connected, the device is powered, and the display is ON.\n\nTested {0} COM Port(s); confirm that the COM Port for the device is available.", Ports.Count);

                    lsOut.Add(stringText);
                    if (MessageBox.Show(stringText + "\n\nDo you want to retry?  Select OK to Retry, or select Cancel to Stop.", Globals.MessageBoxTitleStartBlock + stringTitle, MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Error) != DialogResult.OK) {
                        mbCancelRequested = true;
                        lsOut.Add("\nOperator chose to cancel..");
                        break;
                    } else {
                        lsOut.Add("\nOperator chose to retry..");
                        for (Int32 n = 0; n <= (Ports.Count - 1); n++) {
                            SearchRetries[n] = 0;
                        }
                    }
                }
            }
            // When the search ends with no device, the stored port and version are both cleared,
            // but only if both were non-empty, so callers do not keep an old port.
            if (!boolConnected && sLastPort.Length > 0 && stringReturnVersion.Length > 0) {
                sLastPort = "";
                stringReturnVersion = "";
            }
            cLogger.OutAndClear(ref lsOut);
            UTIL.Wait(1d);
            return boolConnected;
        }

        /// <summary>
        /// Marks a cancel by setting mbCancelHandled, which the retry loops here poll along with
        /// three other flags. The first click paints the button yellow, and any later click paints
        /// it red. The handler ends with UTIL.Wait(100d).
        /// </summary>
        private void ButtonCancelBurn_Click(object sender, EventArgs e) {
            string stringMethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            FunctionOut(stringMethodName);

            if (mbCancelHandled) {
                UTIL.SetColor(buttonCancelBurn, UTIL.ColorState.button_error_RED);
            } else {
                UTIL.SetColor(buttonCancelBurn, UTIL.ColorState.button_in_process_YELLOW);
            }
            mbCancelHandled = true;
            cLogger.Out("Cancel Requested, this may take a few seconds please wait..", eLogInfoType.MESSAGE, null);
            cLogger.Out(Environment.NewLine, eLogInfoType.MESSAGE, null);
            UTIL.Wait(100d);

        }

        /// <summary>
        /// Flips expert mode and copies it to UTIL.ExpertMode so that code reading UTIL sees the
        /// same value. It keeps the button visible and refreshes the screen through SetModeDisplay.
        /// </summary>
        private void ButtonExpert_Click(object sender, EventArgs e) {
            string stringMethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            FunctionOut(buttonExpert.Text);
            boolExpertMode = !boolExpertMode;
            UTIL.ExpertMode = boolExpertMode;
            if (!buttonExpert.Visible) {
                buttonExpert.Visible = true;
            }
            SetModeDisplay();
        }


        /// <summary>
        /// Loads the version list file for Product into dVersions through
        /// ReadVersionsIntoDictionary, passing intDuplicates and boolShowVersionList through to it.
        /// Being static, it logs through cLog. A file that UTIL.IsFileValid rejects counts as
        /// success with nothing loaded; only a failed import or an exception returns false.
        /// stringLoadedVersionFile gets the path tried, even for a rejected file, but is empty
        /// after an exception because the catch clears the path.
        /// </summary>
        public static bool LoadVersions(ProductSelected Product, ref Dictionary<string, string> dVersions, ref string stringLoadedVersionFile, Output.Log cLog, ref int intDuplicates, bool boolShowVersionList) {
            string stringMethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            bool boolSuccess = false;
            string stringFullPath = "";
            stringLoadedVersionFile = "";
            try {
                stringFullPath = UTIL.GenerateVersionListFileFullPath(Product);
                if (!UTIL.IsFileValid(stringFullPath, cLog)) {
                    boolSuccess = true;
                } else {
                    if (!ReadVersionsIntoDictionary(stringFullPath, ref dVersions, cLog, ref intDuplicates, boolShowVersionList)) {
                        cLog.Out(stringMethodName + " Unable to Import Versions file: " + stringFullPath, eLogInfoType.MESSAGE, null);
                    } else {
                        boolSuccess = true;
                    }
                }
            } catch (Exception e) {
                string stringM = "Error Loading Versions " + stringFullPath;
                stringFullPath = "";
                cLog.OutError(stringMethodName, stringM, e, false, eLogInfoType.ERROR, new clsLogLevel(eOut.FILE_ONLY, eOut.BOTH_FILE_AND_SCREEN, eOut.BOTH_FILE_AND_SCREEN));
            }
            stringLoadedVersionFile = stringFullPath;
            return boolSuccess;
        }
    }
}
