/*
 * Runs serial exchanges with a connected device and the form's timer-driven upkeep. SendCommand
 * checks a command definition and opens the port named by msLastPort. It sends the read or write
 * frame and polls the shared baBuffer1 through IsByteBufferResponseComplete until a framed reply
 * arrives or the retries run out, then closes the port. Most button handlers share one guard
 * sequence and hold mbBusy/msBusy around their work, while the two update buttons instead arm the
 * state machine that timer1_Tick advances. Timers move queued logger lines to the list box and log
 * file, refresh the labels and watch for COM port changes, and SafeToClose gates every exit path.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace PriteNo
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Sends one read (boolWrite false) or write command and waits for a reply, returning true
        /// only when a complete frame was received. Results come back through the ref parameters:
        /// baResponse holds the received bytes, baTransmit the last frame sent, cInfo the port,
        /// command, delay, timeout, timings and hex dumps, and lsOut the log lines, which are
        /// flushed to cLogger at several points. Closing the port is attempted before returning on
        /// every branch.
        /// </summary>
        private bool SendCommand(ref clsOutputInfoForCommand cInfo, clsCommand cCmd, string sValue, string stringCaller, ref byte[] baResponse, ref byte[] baTransmit, bool boolWrite, ref List<string> lsOut)
        {
			string sFunctionName = MethodInfo.GetCurrentMethod().Name;
			bool boolReturn = false;
            string sTemp = "";
            // Set before anything can fail, so the catch block and log lines can name the port
            // even when the exchange never starts.
            string sCOMPort = msLastPort;

            // These four checks reject an incomplete command definition before the port is
            // touched. Only the first failing check is reported, and boolReturn stays false, so
            // the method returns false after the close step.
            if (boolWrite && cCmd.WriteCommand.Length == 0)
            {
                sTemp = "Write Response Length Definition for " + cCmd.Name + " = 0, INVALID .. cannot continue";
                lsOut.Add(sTemp);
            }
            else if (!boolWrite && cCmd.ReadCommand.Length == 0)
            {
                sTemp = "Read Response Length Definition for " + cCmd.Name + " = 0, INVALID .. cannot continue";
                lsOut.Add(sTemp);
            }
            else if (cCmd.Timeout == 0)
            {
                sTemp = "Timeout Definition for " + cCmd.Name + " = 0, INVALID .. cannot continue";
                lsOut.Add(sTemp);
            }
            else if (cCmd.TriesMax == 0)
            {
                sTemp = "Maximum Retries Definition for " + cCmd.Name + " = 0, INVALID .. cannot continue";
                lsOut.Add(sTemp);
            }
            else
            {
				// Cleared up front so a caller never sees a stale response when the exchange
				// fails; it is only filled on success.
				baResponse = new byte[0];
				// Counts retries, not attempts, because the first send is not counted. A command
				// with TriesMax = 2 is sent up to three times (counts 0, 1 and 2) before the loop
				// gives up.
				int intRetryCount = 0;
                try
                {
                    sCOMPort = msLastPort;
                    if (!COM.IsCOMPortValid(sCOMPort))
                    {
                        sTemp = "Caller: " + stringCaller + ", Port " + sCOMPort + ": INVALID COM PORT!";
                        lsOut.Add(sTemp);
                    }
                    else
                    {
                        // An already open port is closed and reopened, so every exchange starts
                        // from a fresh open of the port named by msLastPort.
                        if (serialPort1.IsOpen)
                        {
                            sTemp = "Caller: " + stringCaller + ", Port " + sCOMPort + ": PORT ALREADY OPEN, CLOSING";
                            lsOut.Add(sTemp);
                            COM.CloseSerialPort(serialPort1, cLogger);
                        }

                        if (!COM.OpenSerialPort(serialPort1, sCOMPort))
                        {
                            sTemp = "========================================\nCaller: " + stringCaller + ", Port " + sCOMPort + ": ERROR INITIALIZING COM PORT\n========================================";
                            lsOut.Add(sTemp);
                        }
                        else
                        {
                            // Declared outside the retry loop because the success path after the
                            // loop uses the final attempt's values to compute the response time.
                            DateTime dtStartTime = DateTime.Now;
                            DateTime dtSecondTimeoutCheck = DateTime.Now;
                            bool boolReceived = false;
                            bool boolCancelled = false;

                            // Each pass is one attempt: clear the receive buffer, build and send
                            // the frame, poll until the timeout, wait the extra delay, then check
                            // again. The loop exits on a complete reply, on cancellation, or once
                            // the retry count reaches TriesMax.
                            while(true)
                            {
                                // Any one of the four cancel flags aborts before the next send.
                                // boolCancelled then suppresses the max-retries message.
                                // ButtonUpdateTransmitter_Click and ButtonUpdateFT_Click reset all
                                // four flags when a new run starts.
                                if (mbCancelRequested || mbCancelHandled || mbCancelExecute || mbCancelExecuted)
                                {
                                    //SAFELY LEAVE AND CLOSE
                                    lsOut.Add(sFunctionName + " ERROR!  Operator chose to cancel..");
                                    boolCancelled = true;
                                    break;
                                }

                                //SEND COMMAND
                                lock (SerialPort_Locker)
                                {
                                    // Emptied under SerialPort_Locker before each send, so
                                    // IsByteBufferResponseComplete only judges bytes present after
                                    // this attempt begins. The same lock guards the copy into
                                    // baResponse on success.
                                    baBuffer1 = new byte[0];
                                }
					
                                //READ BYTE ARRAY
                                int ilRespDelay = 0;
                                // The settle delay comes from WriteDelay or ReadDelay when that
                                // value is positive; otherwise 1000 ms is used. Example: a read
                                // with ReadDelay 0 waits 1000 ms, while one with ReadDelay 250
                                // waits 250 ms.
                                if (boolWrite && cCmd.WriteDelay > 0)
                                {
                                    ilRespDelay = cCmd.WriteDelay;
                                }
                                else if (!boolWrite && cCmd.ReadDelay > 0)
                                {
                                    ilRespDelay = cCmd.ReadDelay;
                                }
                                else
                                {
                                    ilRespDelay = 1000;
                                }
					
                                //1.  BUILD COMMAND TO SEND.. 
                                baTransmit = new byte[0];
                                string sRW = "";
                                // Write frames are built from sValue, while read frames come from
                                // a fixed property, so sValue only matters when boolWrite is true.
                                if (boolWrite)
                                {
                                    baTransmit = cCmd.ByteArrayWriteToSend(sValue);
                                    sRW = "Write";
                                }
                                else
                                {
                                    baTransmit = cCmd.ByteArrayReadToSend;
                                    sRW = "Read";
                                }
					
                                // Pending lines are flushed first so this attempt's header block
                                // goes out on its own, and OutAndClearFileOnly sends it to the
                                // file only.
                                cLogger.OutAndClear(ref lsOut);
                                lsOut.Add(UTIL.PadLead("Port") + sCOMPort);
                                lsOut.Add(UTIL.PadLead("Action") + sRW);
                                lsOut.Add(UTIL.PadLead("Setting") + cCmd.Name);
                                lsOut.Add(UTIL.PadLead("Command") + (boolWrite ? cCmd.WriteCommand.PadRight(10) : cCmd.ReadCommand.PadRight(10)));
                                lsOut.Add(UTIL.PadLead("Delay") + (ilRespDelay.ToString() + " ms").PadRight(10));
                                lsOut.Add(UTIL.PadLead("Timeout") + (cCmd.Timeout.ToString() + " ms").PadRight(10));
                                cLogger.OutAndClearFileOnly(ref lsOut);
					
                                // Overwritten on every attempt, so after retries cInfo describes
                                // the last attempt.
                                cInfo.sPort = sCOMPort;
                                cInfo.sCommand = boolWrite ? cCmd.WriteCommand : cCmd.ReadCommand;
                                cInfo.sDelay = ilRespDelay.ToString() + " ms";
                                cInfo.sTimeout = cCmd.Timeout.ToString() + " ms";
					
                                //2.  SEND COMMAND
                                serialPort1.Write(baTransmit, 0, baTransmit.Length);
					
                                //BEGIN TIMER FOR RESPONSE TIMEOUT
                                dtStartTime = DateTime.Now;
					
                                //3.  TEST FOR RESPONSE
                                DateTime dtFinishTime = dtStartTime.AddMilliseconds(cCmd.Timeout);
                                // The clock starts after Write returns, and polling stops Timeout
                                // milliseconds later. Example: with Timeout 2000, a send finishing
                                // at time t polls until t + 2000 ms unless a frame completes
                                // sooner.
                                boolReceived = IsByteBufferResponseComplete();
                                while (DateTime.Now < dtFinishTime && !boolReceived)
                                {
                                    // Polls about once a millisecond while pumping the message
                                    // loop with DoEvents, so queued UI events such as timer ticks
                                    // and button clicks are handled during the wait.
                                    Application.DoEvents();
                                    System.Threading.Thread.Sleep(1);
                                    boolReceived = IsByteBufferResponseComplete();
                                }
					
                                //RESPONSE RECEIVED OR TIMEOUT EXCEEDED.
					
                                //TIMEOUT ANALYSIS
                                dtSecondTimeoutCheck = DateTime.Now;
					
                                //WAIT ON BYTE BUFFER AN ADDITIONAL DELAY (BASED ON RESPONSE CLASS PROPERTIES) TO COMPLETE ACTION
                                UTIL.Wait(ilRespDelay);
					
                                //4.  TEST FOR RESPONSE AGAIN.. 
                                boolReceived = IsByteBufferResponseComplete();
					
                                // The reply is judged again after the settle delay, so a frame
                                // that completes during the delay still counts as success.
                                if (boolReceived)
                                {
                                    //RESPONDED SOMEHOW
                                    break;
                                }
                                else
                                {
                                    //FAILED TO RESPOND
                                    lsOut.Add(UTIL.PadLead("Port") + sCOMPort);
                                    // The failure dump records the start and end of the poll
                                    // window and their difference. It also shows the hex of the
                                    // frame sent and of whatever bytes baBuffer1 holds at this
                                    // point.
                                    lsOut.Add(UTIL.PadLead("Action") + sRW);
                                    lsOut.Add(UTIL.PadLead("Setting") + cCmd.Name);
                                    lsOut.Add(UTIL.PadLead("Start") + dtStartTime.ToString());
                                    lsOut.Add(UTIL.PadLead("Timeout") + dtSecondTimeoutCheck.ToString());
                                    lsOut.Add(UTIL.PadLead("INVALID RESPONSE OR TIMEOUT EXCEEDED") + cCmd.Timeout.ToString() + " MS");
                                    lsOut.Add(UTIL.PadLead("Response Timeout") + dtSecondTimeoutCheck.Subtract(dtStartTime).ToString());
                                    lsOut.Add(UTIL.PadLead("TX " + baTransmit.Length.ToString() + " BYTES") + UTIL.ByteArrayToHexForDisplay(baTransmit));
                                    lsOut.Add(UTIL.PadLead("RX " + baBuffer1.Length.ToString() + " BYTES") + UTIL.ByteArrayToHexForDisplay(baBuffer1));
					
                                    //RETRY?
                                    if (intRetryCount >= cCmd.TriesMax) break;
					
                                    //RETRY!
                                    intRetryCount++;
                                    UTIL.Wait(1000);                        //ARBITRARY DELAY BEFORE RETRY
                                    lsOut.Add(" ");
                                    // intRetryCount is incremented before this message, so the
                                    // first retry reads 'TRY # 1 OF n' and the last reads 'TRY # n
                                    // OF n'.
                                    lsOut.Add("TRY # " + intRetryCount.ToString() + " OF " + cCmd.TriesMax.ToString() + ", PLEASE WAIT ..");
                                    cLogger.OutAndClear(ref lsOut);
                                }
                            }

                            // boolReceived is false both after cancellation and after the retries
                            // run out; boolCancelled tells the two apart so the retry message is
                            // only logged for the latter.
                            if (boolReceived)
                            {
                                boolReturn = true;
                                lock (SerialPort_Locker)
                                {
                                    // A new array sized to the buffer is filled under the lock, so
                                    // baResponse holds its own copy of baBuffer1's contents at
                                    // this moment.
                                    baResponse = new byte[baBuffer1.Length];
                                    baBuffer1.CopyTo(baResponse, 0);
                                }

                                cLogger.OutAndClear(ref lsOut);

                                // Measured from the send to the end of polling, so the settle
                                // delay is excluded. Example: a reply detected 180.6 ms after the
                                // send shows as '180 ms' because the cast to int truncates.
                                string sResponseTime = ((int)dtSecondTimeoutCheck.Subtract(dtStartTime).TotalMilliseconds).ToString() + " ms";
                                lsOut.Add(UTIL.PadLead("Response Time") + sResponseTime);
                                lsOut.Add(UTIL.PadLead("TX " + baTransmit.Length.ToString() + " BYTES") + UTIL.ByteArrayToHexForDisplay(baTransmit));
                                lsOut.Add(UTIL.PadLead("RX " + baBuffer1.Length.ToString() + " BYTES") + UTIL.ByteArrayToHexForDisplay(baBuffer1));

                                cLogger.OutAndClearFileOnly(ref lsOut);

                                cInfo.sResponseTime = sResponseTime;
                                cInfo.sRxBytes = baBuffer1.Length.ToString() + " bytes: " + UTIL.ByteArrayToHexForDisplay(baBuffer1);
                                cInfo.sTxBytes = baTransmit.Length.ToString() + " bytes: " + UTIL.ByteArrayToHexForDisplay(baTransmit);
                            }
                            else if (!boolCancelled)
                            {
                                //EXHAUSTED MAX NUMBER OF RETRIES.. 
                                lsOut.Add("MAX OF " + cCmd.TriesMax.ToString() + " RETRIES REACHED");
                            }
                        }
                    }
                }
                catch(Exception exc) 
                {
                    // Any exception inside the exchange (port open, write, logging) is logged here
                    // and leaves boolReturn false. Execution then falls through to the close step
                    // below.
                    string sError = "Error Sending Command";
                    lsOut.Add(sError);
                    lsOut.Add(UTIL.PadLead("Caller") + stringCaller);
                    lsOut.Add(UTIL.PadLead("Command") + sCOMPort + ", " + cCmd.Name);
                    cLogger.OutError(sFunctionName, sError, exc, false, Output.eLogInfoType.ERROR, new Output.clsLogLevel(Output.eLogInfoOutput.FILE_ONLY, Output.eLogInfoOutput.BOTH_FILE_AND_SCREEN, Output.eLogInfoOutput.BOTH_FILE_AND_SCREEN));

                }
            }

            //CLOSE COM PORT
            try
            {
                // Runs on every path, including definition failures where the port was never
                // opened, which is why it closes only when IsOpen is true.
                if (serialPort1.IsOpen)
                {
                    COM.CloseSerialPort(serialPort1, cLogger);
                }
            }
            catch (Exception exc)
            {
                string sError = "Error Closing Port " + serialPort1.PortName.ToString();
                cLogger.OutError(sFunctionName, sError, exc, false, Output.eLogInfoType.ERROR, new Output.clsLogLevel(Output.eLogInfoOutput.FILE_ONLY, Output.eLogInfoOutput.BOTH_FILE_AND_SCREEN, Output.eLogInfoOutput.BOTH_FILE_AND_SCREEN));
            }

            // Timestamps change only on success. mdtLastResetSoft is also set when the command
            // name equals 'reset.soft', ignoring case.
            if (boolReturn)
            {
                mdtLastCommunications = DateTime.Now;
                if (cCmd.Name.ToLower().CompareTo("reset.soft") == 0)
                {
                    mdtLastResetSoft = DateTime.Now;
                }
            }

            cLogger.OutAndClear(ref lsOut);

            return boolReturn;
        }

        /// <summary>
        /// Treats baBuffer1 as complete when it holds at least three bytes, contains a byte of
        /// value 2 and a byte of value 3, and the first 3 comes after the first 2. Example: {2, 65,
        /// 3} gives indices 0 and 2, so it returns true. {3, 2, 65, 3} has its first 3 at index 0,
        /// before the 2 at index 1, so it returns false despite the later 3. Bytes around the two
        /// markers are not checked.
        /// </summary>
        public bool IsByteBufferResponseComplete()
        {
            if (baBuffer1.Length < 3) return false;
            int intWBL = Array.IndexOf(baBuffer1, (byte)2);
            if (intWBL < 0) return false;
            int intWBR = Array.IndexOf(baBuffer1, (byte)3);
            if (intWBR < 0) return false;
            if (intWBR <= intWBL) return false;

            return true;
        }

        /// <summary>
        /// Probes the COM ports through TestComPorts, which updates msLastPort and msLastVersion by
        /// reference. When the reported version differs from the one held before the probe, the
        /// command set is reloaded for the new version.
        /// </summary>
        private void ButtonTestComms_Click(object sender, EventArgs e)
        {
            string sFunctionName = MethodInfo.GetCurrentMethod().Name;
            FunctionOut(sFunctionName);

            // Shared guard pattern: refuse while the burn state machine runs, refuse while another
            // handler holds mbBusy, and only then claim mbBusy and store this handler's name in
            // msBusy for the 'Ignoring' message.
            if (meState != ProgramState.NONE)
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
            msBusy = sFunctionName;

            List<string> lsOut = new List<string>();
            // Kept because TestComPorts can overwrite msLastVersion through its ref parameter, and
            // the comparison below needs the earlier value.
            string sVersionBackup = msLastVersion;
            if (!TestComPorts(ref msLastPort, ref msLastVersion, ref lsOut))
            {
                lsOut.Add(sFunctionName + ", Unable to detect device..");
            }
            else if (msLastVersion.CompareTo(sVersionBackup) != 0)
            {
                string sVersion = msLastVersion;
                // NUL characters become spaces only in the logged text; LoadAllCommands receives
                // the unchanged msLastVersion.
                sVersion = sVersion.Replace('\0', ' ');
                lsOut.Add("Version Changed: " + sVersionBackup + " ==> " + sVersion + " , Reloading new commands ...");

                LoadAllCommands(UTIL.SelectedStartupProduct,msLastVersion);
            }

            cLogger.OutAndClear(ref lsOut);
            UTIL.Wait();

            mbBusy = false;
            msBusy = "";

        }

        /// <summary>
        /// Valid only for the transmitter product; it sends the required upgrade command set under
        /// the usual guards.
        /// </summary>
        private void ButtonSendDampingConfiguration_Click(object sender, EventArgs e)
        {
            string sFunctionName = MethodInfo.GetCurrentMethod().Name;
            FunctionOut(sFunctionName);

            if (meState != ProgramState.NONE)
            {
                cLogger.Out("----- STATE: " + (meState.ToString() + " ").PadRight(60, '-'));
                return;
            }

            if (mbBusy)
            {
                cLogger.Out("Ignoring, " + msBusy + " is in process.");
                return;
            }



            // The product check comes after the busy check but before mbBusy is claimed, so a
            // rejected click leaves the busy state untouched.
            if (UTIL.SelectedStartupProduct != ProductSelected.AG_TRANSMITTER_ONLY)
            {
                cLogger.Out(string.Format("Ignoring, Invalid for {0}", UTIL.SelectedStartupProduct.ToString()));
                return;
            }

            mbBusy = true;
            msBusy = sFunctionName;

            //SEND COMMANDS LIKE TRANSMITTER UPGRADE TOOL.. 
            bool boolBurnSuccessful;
            SendTransmitterRequiredUpgradeCommands(out boolBurnSuccessful);

            mbBusy = false;
            msBusy = "";

        }

        /// <summary>
        /// Writes the command named by clsCommands.CalOn through WriteSimple, for the transmitter
        /// product only, then flushes the gathered log lines.
        /// </summary>
        private void ButtonWriteCalOn_Click(object sender, EventArgs e)
        {
            string sFunctionName = MethodInfo.GetCurrentMethod().Name;
            FunctionOut(sFunctionName);

            if (meState != ProgramState.NONE)
            {
                cLogger.Out("----- STATE: " + (meState.ToString() + " ").PadRight(60, '-'));
                return;
            }

            if (mbBusy)
            {
                cLogger.Out("Ignoring, " + msBusy + " is in process.");
                return;
            }



            if (UTIL.SelectedStartupProduct != ProductSelected.AG_TRANSMITTER_ONLY)
            {
                cLogger.Out(string.Format("Ignoring, Invalid for {0}", UTIL.SelectedStartupProduct.ToString()));
                return;
            }

            mbBusy = true;
            msBusy = sFunctionName;

            List<string> lsOut = new List<string>();
            WriteSimple(clsCommands.CalOn.ToString(), true, ref lsOut);

            cLogger.OutAndClear(ref lsOut);

            mbBusy = false;
            msBusy = "";
        }

        /// <summary>
        /// Same guards and flow as ButtonWriteCalOn_Click, but with the ResetSoft command.
        /// </summary>
        private void ButtonResetSoft_Click(object sender, EventArgs e)
        {
            string sFunctionName = MethodInfo.GetCurrentMethod().Name;
            FunctionOut(sFunctionName);


            if (meState != ProgramState.NONE)
            {
                cLogger.Out("----- STATE: " + (meState.ToString() + " ").PadRight(60, '-'));
                return;
            }

            if (mbBusy)
            {
                cLogger.Out("Ignoring, " + msBusy + " is in process.");
                return;
            }

            if (UTIL.SelectedStartupProduct != ProductSelected.AG_TRANSMITTER_ONLY)
            {
                cLogger.Out(string.Format("Ignoring, Invalid for {0}", UTIL.SelectedStartupProduct.ToString()));
                return;
            }

            mbBusy = true;
            msBusy = sFunctionName;

            List<string> lsOut = new List<string>();
            WriteSimple(clsCommands.ResetSoft.ToString(), true, ref lsOut);

            cLogger.OutAndClear(ref lsOut);

            mbBusy = false;
            msBusy = "";
        }

        /// <summary>
        /// Reloads the command definitions for the selected product and the last detected version,
        /// under the same guards.
        /// </summary>
        private void ButtonLoadCommands_Click(object sender, EventArgs e)
        {
            string sFunctionName = MethodInfo.GetCurrentMethod().Name;
            FunctionOut(sFunctionName);

            if (meState != ProgramState.NONE)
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
            msBusy = sFunctionName;

            LoadAllCommands(UTIL.SelectedStartupProduct, msLastVersion);

            mbBusy = false;
            msBusy = "";

        }

        /// <summary>
        /// Returns false, after logging and waiting, when closing would interrupt work. That is the
        /// case when the update button for the selected product is disabled, a handler holds
        /// mbBusy, or the state machine is not idle. The checks run in that order, so only the
        /// first matching message is logged. Both exit buttons and Form1_FormClosing rely on it.
        /// </summary>
        public bool SafeToClose()
        {
            if (!ButtonUpdateTransmitter.Enabled && UTIL.SelectedStartupProduct == ProductSelected.AG_TRANSMITTER_ONLY)
            {
                cLogger.Out(" .... busy, CloseProgram() ignored.");
                UTIL.Wait();
                return false;
            }
            if(!ButtonUpdateFT.Enabled && UTIL.SelectedStartupProduct == ProductSelected.FT_ONLY)
            {
                cLogger.Out(" .... busy, CloseProgram() ignored.");
                UTIL.Wait();
                return false;
            }
            if (mbBusy || meState != ProgramState.NONE)
            {
                cLogger.Out("Ignoring, " + msBusy + " is in process.");
                UTIL.Wait();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sets ProgramFormExitShowMainMenu to false, then closes. Close raises FormClosing, which
        /// runs SafeToClose again before settings are saved.
        /// </summary>
        private void ButtonExit_Click(object sender, EventArgs e)
        {
            string sFunctionName = MethodInfo.GetCurrentMethod().Name;
            FunctionOut(sFunctionName);

            if (!SafeToClose())
            {
                return;
            }

            //PROGRAM
            UTIL.ProgramFormExitShowMainMenu = false;

            cLogger.Out("  close WinForms app.");
            Close();
        }
        /// <summary>
        /// Same flow as ButtonExit_Click, except that ProgramFormExitShowMainMenu is set to true.
        /// </summary>
        private void ButtonMainMenu_Click(object sender, EventArgs e)
        {
            string sFunctionName = MethodInfo.GetCurrentMethod().Name;
            FunctionOut(sFunctionName);

            if (!SafeToClose())
            {
                return;
            }

            //PROGRAM
            UTIL.ProgramFormExitShowMainMenu = true;

            cLogger.Out("  close WinForm, show MainMenu.");
            Close();
        }

        /// <summary>
        /// Disabling the timer while pending lines are moved stops further Tick events until the
        /// list box update has finished.
        /// </summary>
        private void timConsole_Tick(object sender, EventArgs e)
        {
            if (cLogger.ConsoleListFull.Count > 0)
            {
                timConsole.Enabled = false;
                ConsoleAddAllPendingToList();
                timConsole.Enabled = true;
            }
        }

        /// <summary>
        /// Drains cLogger.ConsoleListFull into listOutput. Entries are copied to an array and the
        /// source cleared, and an entry holding newlines becomes one item per line. NUL characters
        /// appear as '-', and the last item is selected so the list scrolls to the newest line.
        /// Example: 'A\nB' becomes the two items 'A' and 'B'.
        /// </summary>
        private void ConsoleAddAllPendingToList()
        {
            try
            {
                if (cLogger.ConsoleListFull.Count > 0)
                {
                    string[] arrTemp = new string[cLogger.ConsoleListFull.Count];
                    cLogger.ConsoleListFull.CopyTo(arrTemp, 0);
                    cLogger.ConsoleListFull.Clear();

                    foreach (string sTemp in arrTemp)
                    {
                        if (sTemp.Contains("\n"))
                        {
                            string[] stemp2 = sTemp.Replace("\0", "-").Split('\n');
                            listOutput.Items.AddRange(stemp2);
                        }
                        else
                        {
                            listOutput.Items.Add(sTemp.Replace("\0", "-"));
                        }


                    }

                    listOutput.SelectedIndex = (listOutput.Items.Count - 1);
                }
            }
            catch (Exception exc)
            {
                cLogger.OutputRecursionAndFileSystemSafeMessages(UTIL.GetErrorString(exc));
            }
            // Cleared again outside the try, so when an exception occurs the pending lines are
            // dropped rather than kept for the next tick.
            cLogger.ConsoleListFull.Clear();
        }

        /// <summary>
        /// Same pattern as timConsole_Tick, applied to the log-file queue.
        /// </summary>
        private void timLogFile_Tick(object sender, EventArgs e)
        {
            if (cLogger.LogListFull.Count > 0)
            {
                timLogFile.Enabled = false;
                LogAllPendingToFile();
                timLogFile.Enabled = true;
            }
        }

        /// <summary>
        /// Writes a snapshot of cLogger.LogListFull to the log file. The list is cleared after the
        /// attempt, outside the try, so lines whose write failed are not kept for a later tick.
        /// </summary>
        private void LogAllPendingToFile()
        {
            try
            {
                if (cLogger.LogListFull.Count > 0)
                {
                    string[] arrTemp = new string[cLogger.LogListFull.Count];
                    cLogger.LogListFull.CopyTo(arrTemp, 0);

                    Output.LOGFILE.WriteToLogFile(arrTemp, cLogger);
                }
            }
            catch (Exception exc)
            {
                cLogger.OutputRecursionAndFileSystemSafeMessages(UTIL.GetErrorString(exc));
            }
            cLogger.LogListFull.Clear();
        }

        /// <summary>
        /// Updates the cycle label (lifetime : session) only when mbSetCycleDisplay was raised.
        /// While a burn runs, it also shows the time elapsed since dtBurnStart in
        /// UTIL.gcsDurationFormatString. Formatting errors are ignored, and the timer stays off
        /// once mbClosing is set.
        /// </summary>
        private void Timer2_Tick(object sender, EventArgs e)
        {
            //DISPLAY BURN CYCLES
            if (mbSetCycleDisplay)
            {
                labelCycles.Text = miLifetimeBurnCycles.ToString() + " : " + miSessionBurnCycles.ToString();
                mbSetCycleDisplay = false;
            }

            //BURN TIMER
            if (meState != ProgramState.NONE)
            {
                try
                {
                    TimeSpan ts = DateTime.Now.Subtract(dtBurnStart);
                    string sTime = ts.ToString(UTIL.gcsDurationFormatString);
                    if (labelDuration.Text.CompareTo(sTime) != 0)
                    {
                        //only write value if a change is made
                        labelDuration.Text = sTime;
                    }
                }
                catch { }
            }

            timer2.Enabled = !mbClosing;

        }

        /// <summary>
        /// Keeps listOutput inside the form. In expert mode its right edge is pulled back to 10 px
        /// left of ButtonCOMPorts; otherwise its width is set to the form width less Left less 30
        /// whenever it overflows the form or ends short of ButtonCOMPorts. Example: Width 800 and
        /// Left 12 give a width of 758. In both modes an overflowing height becomes Height - Top -
        /// 50, and nothing changes while the form is minimized.
        /// </summary>
        public void SetListSize()
        {
            if (WindowState != FormWindowState.Minimized)
            {
                if (boolExpertMode)
                {
                    if ((listOutput.Left + listOutput.Width) > ButtonCOMPorts.Left)
                    {
                        listOutput.Width = ButtonCOMPorts.Left - listOutput.Left - 10;
                    }

                    if ((listOutput.Top + listOutput.Height) > Height)
                    {
                        listOutput.Height = Height - listOutput.Top - 50;
                    }
                }
                else
                {
                    if (((listOutput.Left + listOutput.Width) > Width) ||
                            (listOutput.Left + listOutput.Width) < ButtonCOMPorts.Left)
                    {
                        listOutput.Width = Width - listOutput.Left - 30;
                    }

                    if ((listOutput.Top + listOutput.Height) > Height)
                    {
                        listOutput.Height = Height - listOutput.Top - 50;
                    }
                }

            }
        }

        /// <summary>
        /// Main polling tick, disabled on entry so the work is not re-entered. It refreshes the
        /// extended port list when the port names changed or mbUpdatePorts was raised, runs
        /// ListBytes, then advances DoProgramStateMachine one step.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            timer1.Enabled = false;

            string[] arrCurrent = COM.GetArrayOfPorts();
            object[] cAB = arrCurrent;
            object[] cB = this.msaPorts;
            if (!UTIL.ArraysCompare(cAB, cB) || mbUpdatePorts)
            {
                mbUpdatePorts = false;
                COM.GetListOfExtendedNamePorts(cLogger, true);
                // msaPorts keeps its own copy of the port names, so the next tick compares against
                // this snapshot.
                msaPorts = new string[arrCurrent.Length];
                arrCurrent.CopyTo(msaPorts, 0);
            }

            //READ STRING VALUES
            ListBytes();

            //STATE MACHINE           
            DoProgramStateMachine();
            // While the state machine runs, the tick repeats every 1 ms and the log queue is
            // written on each step; when idle, it slows to once a second.
            if (meState != ProgramState.NONE)
            {
                LogAllPendingToFile();
                timer1.Interval = 1;
            }
            else
            {
                timer1.Interval = 1000;
            }

            // Re-enabled only while the form is not closing, so Form1_FormClosing stops this loop
            // by setting mbClosing.
            timer1.Enabled = !mbClosing;
        }

        /// <summary>
        /// Cancels the close when SafeToClose refuses. Otherwise it flushes the log, stops the
        /// timers, closes the serial port and saves settings, in that order.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            string sFunctionName = MethodInfo.GetCurrentMethod().Name;
            FunctionOut(sFunctionName);

            if (!SafeToClose())
            {
                e.Cancel = true;

                cLogger.Out("CANNOT CLOSE FORM..");
                return;
            }
            else
            {
                cLogger.Out("CLOSING FORM");

                // Calls the tick handler directly, with null sender and args, so queued log lines
                // reach the file before the timer that normally writes them is disabled.
                timLogFile_Tick(null, null);

                // Set before the timers are disabled, because the timer1 and timer2 handlers
                // re-enable themselves from !mbClosing.
                mbClosing = true;
                timer1.Enabled = false;
                timer2.Enabled = false;
                timConsole.Enabled = false;
                timLogFile.Enabled = false;

                serialPort1.Close();

                SaveAllSettings();
            }
        }

        /// <summary>
        /// Arms a transmitter update run instead of doing the work here. It clears the cancel flags
        /// checked by SendCommand, sets state INITIALIZE with the transmitter product and records
        /// dtBurnStart for Timer2's duration label. It also drops timer1's interval to 1 ms so
        /// DoProgramStateMachine is driven quickly. Both cycle counts are incremented and the
        /// lifetime count is written to the application INI file. A click during a run only logs
        /// the current state.
        /// </summary>
        private void ButtonUpdateTransmitter_Click(object sender, EventArgs e)
        {
            string sFunctionName = MethodInfo.GetCurrentMethod().Name;
            FunctionOut(sFunctionName);

            if (meState == ProgramState.NONE)
            {
                cLogger.Out(this.Text);
                cLogger.Out(" ");

                mbCancelRequested = false;
                mbCancelHandled = false;
                mbCancelExecute = false;
                mbCancelExecuted = false;

                meState = ProgramState.INITIALIZE;
                meProduct = ProductSelected.AG_TRANSMITTER_ONLY;

                dtBurnStart = DateTime.Now;
                timer1.Interval = 1;

                miSessionBurnCycles++;
                miLifetimeBurnCycles++;
                INI.WriteINIValue("Main", "LifetimeBurnCycles", miLifetimeBurnCycles.ToString(), INI.GetApplicationIniFilePath());
                mbSetCycleDisplay = true;

            }
            else
            {
                cLogger.Out(" State Machine Busy: " + meState.ToString());
            }

        }

        private void ButtonProgramLower_Click(object sender, EventArgs e)
        {
            string sFunctionName = MethodInfo.GetCurrentMethod().Name;
            FunctionOut(sFunctionName);

            cLogger.Out("Sensor Update Not Implemented ..");
        }


        /// <summary>
        /// Same as ButtonUpdateTransmitter_Click, but arms the run for the FT product.
        /// </summary>
        private void ButtonUpdateFT_Click(object sender, EventArgs e)
        {
            string sFunctionName = MethodInfo.GetCurrentMethod().Name;
            FunctionOut(sFunctionName);

            if (meState == ProgramState.NONE)
            {
                cLogger.Out(this.Text);
                cLogger.Out(" ");

                mbCancelRequested = false;
                mbCancelHandled = false;
                mbCancelExecute = false;
                mbCancelExecuted = false;

                meState = ProgramState.INITIALIZE;
                meProduct = ProductSelected.FT_ONLY;

                dtBurnStart = DateTime.Now;
                timer1.Interval = 1;

                miSessionBurnCycles++;
                miLifetimeBurnCycles++;
                INI.WriteINIValue("Main", "LifetimeBurnCycles", miLifetimeBurnCycles.ToString(), INI.GetApplicationIniFilePath());
                mbSetCycleDisplay = true;

            }
            else
            {
                cLogger.Out(" State Machine Busy: " + meState.ToString());
            }

        }

        /// <summary>
        /// RETURN TRUE FOR SUCCESS, FALSE FOR FAILURE
        /// PARSE CONSOLE OUTPUT TO SEARCH FOR VERIFICAION SUCCESS STRING.. 
        /// </summary>
        /// <param name="cFirmware"></param>
        /// <param name="sBATOutputRedirectFile"></param>
        /// <returns></returns>
        public bool ProcessBurnBATOutput(clsFirmware cFirmware, string sBATOutputRedirectFile)
        {
            // The search text depends on cFirmware.UpgradeType: 'Operation Succeeded' for the
            // sensor and 'Verification...OK' for the transmitter. The file named by
            // cFirmware.BatchConsoleOutputRedirectFile is searched with the lowercased text. The
            // lines returned in lsTextOut are stored on cFirmware as a copy and echoed to the log
            // before the result message.
            string sFunctionName = MethodInfo.GetCurrentMethod().Name;
            FunctionOut(sFunctionName);

            bool boolReturn = false;
            string sReturn = "";
            List<string> lsOut = new List<string>(); //for logging output
            List<string> lsTextOut = new List<string>(); //line by line for preservation and display on PNE Box

            string sSearchString = "";
            if (cFirmware.UpgradeType == ProductSelected.AG_SENSOR_ONLY)
            {
                sSearchString = "Operation Succeeded";
            }
            else if (cFirmware.UpgradeType == ProductSelected.AG_TRANSMITTER_ONLY)
            {
                sSearchString = "Verification...OK";
            }

            //SEARCH TEXT FILE
            lsOut.Add("Searching for Console Output from " + cFirmware.BatchConsoleOutputRedirectFile);
            cLogger.OutAndClear(ref lsOut);
            bool boolSuccess = UTIL.SearchTextFileForString(cFirmware.BatchConsoleOutputRedirectFile, sSearchString.ToLower(), cLogger, ref lsTextOut);
            //poulate batch console redirect text

            cFirmware.BatchConsoleOutputRedirectText = UTIL.CopyListWithoutReference(lsTextOut);

            if (boolSuccess)
            {
                sReturn = sFunctionName + ": '" + sSearchString + "' found, Firmware Burn successful.";
                boolReturn = true;
            }
            else
            {
                sReturn = sFunctionName + ": Unable to locate '" + sSearchString + "'... refer to error information above";
            }

            //output console lines
            cLogger.Out(lsTextOut);
            cLogger.OutAndClear(ref lsOut);
            cLogger.Out(sReturn);

            return boolReturn;
        }

        public bool ProcessBurnEXEOutput()
        {
            // Looks for 'Operation Succeeded' in the form's cFirmware.ExeOutputText, lowercasing
            // both sides so case is ignored; a match at any position, including 0, counts as
            // found. The whole output is logged before the verdict.
            string sFunctionName = MethodInfo.GetCurrentMethod().Name;
            FunctionOut(sFunctionName);

            bool boolReturn = false;
            string sReturn = "";
            List<string> lsOut = new List<string>(); //for logging output

            //SEARCH CONSOLE OUTPUT
            string sSearchString = "Operation Succeeded";
            if (cFirmware.ExeOutputText.ToLower().IndexOf(sSearchString.ToLower()) > -1)
            {
                sReturn = "'Operation Succeeded' found: Firmware Burn success.";
                boolReturn = true;
            }
            else
            {
                sReturn = "Unable to locate 'Operation Succeeded' ... refer to error information above";
            }

            //output console lines
            cLogger.Out(cFirmware.ExeOutputText);
            cLogger.Out(sReturn);

            return boolReturn;
        }

        public BurnRetryAction PromptForBurnErrorNextAction(string stringTitle)
        {
            string sFunctionName = MethodInfo.GetCurrentMethod().Name;
            FunctionOut(sFunctionName);

            // Returns CANCEL whatever title is passed in.
            return BurnRetryAction.CANCEL;

        }
    }
}
