/*
 * Runs a device firmware upgrade one step per call: each call performs the work of the current
 * meState value and sets the next one, so a run is spread over many calls and ends only by
 * reaching the result states. Every failure jumps to UPGRADE_PROCESS_ERROR, which shares the
 * result and report path with UPGRADE_COMPLETE. Control then falls to EndRun through the default
 * case, which re-arms the buttons and may chain the next regression cycle. StepStart and StepDone
 * share mlblStep, so a StepDone colors whatever label the last StepStart set. The cancel checks
 * and the exception handler rely on every run state ordering below UPGRADE_COMPLETE in
 * ProgramState.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Output;

namespace PriteNo
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// The step label of the phase that is running; it turns red when the run fails there.
        /// </summary>
        private Label mlblStep;

        /// <summary>
        /// The firmware upgrade run, one state per timer1 tick: detect the device, choose the
        /// firmware file, archive the settings, burn, restore and verify the settings, report, and
        /// return to WAITING. Cancel ends the run and Pause holds it between steps.
        /// </summary>
        private void DoProgramStateMachine()
        {
            // The method name prefixes the error lines written to the log and report.
            string sFXN = MethodBase.GetCurrentMethod().Name;
            // When idle, or while mbBusy is set, the call returns with meState unchanged, so the
            // same step runs on a later call.
            if (meState == ProgramState.WAITING || mbBusy)
            {
                return;
            }
            // Helpers append their output lines here, and OutAndClear flushes them to the log
            // after each call.
            List<string> lsOut = new List<string>();
            // Cancel and Pause are honored only in run states, so a cancelled run still passes
            // through the result and report states.
            if (meState < ProgramState.UPGRADE_COMPLETE)
            {
                // Any one of the four cancel flags ends the run; EndRun clears all four.
                if (mbCancelRequested || mbCancelHandled || mbCancelExecute || mbCancelExecuted)
                {
                    cLogger.Out(sFXN + " ERROR!  Operator chose to cancel..");
                    meState = ProgramState.UPGRADE_PROCESS_ERROR;
                    return;
                }
                // Pausing returns without changing meState, so the run resumes at the same step
                // once mbPauseBurn is cleared.
                if (mbPauseBurn)
                {
                    NotifyPauseDuration();
                    return;
                }
            }
            try
            {
                // Filled by the helpers that take an out error text.
                string sError = "";
                switch (meState)
                {
                    #region INIT
                    // Per-run counters and file names are reset here, so a regression cycle that
                    // starts again does not inherit the last run's retries or files.
                    case ProgramState.INITIALIZE:
                        miAttemptsToBurn = 0;
                        miAttemptsRestoreSettings = 0;
                        miSettingsReloadRetryCount = 0;
                        msSettingsUpdateOriginalFile = "";
                        msSettingsUpdateFinalFile = "";
                        msSettingsComparisonOutputString = "";
                        msReportFile = "";
                        dtBurnEnd = DateTime.MinValue;
                        // Whether this run is a regression cycle is decided once, here, and read
                        // by the file choice, the results file and EndRun.
                        mbRegressionInProcess = TestToDoRegression();
                        InitializeBurnLabels();
                        ResetAllFirmwareVariables();
                        StepStart(label_01_INIT);
                        meState = ProgramState.INIT_VALID_TARGET;
                        break;
                    case ProgramState.INIT_VALID_TARGET:
                        // The run goes on only for an AG or FT product that equals the product
                        // chosen at startup, with its commands loaded; for example, FT chosen at
                        // startup with meProduct AG fails here.
                        if ((meProduct != ProductSelected.AG_TRANSMITTER_ONLY && meProduct != ProductSelected.FT_ONLY) || meProduct != UTIL.SelectedStartupProduct || !mbCommandsLoaded)
                        {
                            cLogger.Out(sFXN + " Error: Product " + meProduct.ToString() + " cannot be upgraded here, or its commands are not loaded.");
                            meState = ProgramState.UPGRADE_PROCESS_ERROR;
                            break;
                        }
                        meState = ProgramState.INIT_REPORT;
                        break;
                    case ProgramState.INIT_REPORT:
                        // The report goes in the log file's folder, named Report_ plus the start
                        // time in yyyyMMdd_HHmmss form, with a .txt extension.
                        msReportFile = Path.Combine(Path.GetDirectoryName(INI.GetApplicationLogFilePath()), "Report_" + dtBurnStart.ToString("yyyyMMdd_HHmmss") + ".txt");
                        // From here until REPORT_COMPLETE, lines logged through cLogger are also
                        // collected into ReportListFull.
                        cLogger.ReportListFull.Clear();
                        cLogger.ReportFileActive = true;
                        mbReportFileActive = true;
                        cLogger.Out(this.Text + ", " + meProduct.ToString() + (mbRegressionInProcess ? ", REGRESSION" : "") + ", Started: " + dtBurnStart.ToString());
                        StepDone();
                        meState = ProgramState.INIT_CHECK_PROGRAM_UPDATE;
                        break;
                    case ProgramState.INIT_CHECK_PROGRAM_UPDATE:
                        // The application update was offered before this form opened.
                        StepStart(label_02_SOFTWARE);
                        meState = ProgramState.INIT_CHECK_FIRMWARE_UPDATE;
                        break;
                    case ProgramState.INIT_CHECK_FIRMWARE_UPDATE:
                        // Loads the version data for the product before the programmer and the
                        // firmware file are chosen.
                        LoadAllVersions(meProduct);
                        StepDone();
                        meState = ProgramState.PROGRAMMER_LOCATE_FILES;
                        break;
                    #endregion

                    #region PROGRAMMER
                    case ProgramState.PROGRAMMER_LOCATE_FILES:
                        StepStart(label_03_PROGRAMMER);
                        // AG transmitters use the programmer set up by the STL states, and FT
                        // devices the one set up by the IPE states.
                        meState = meProduct == ProductSelected.AG_TRANSMITTER_ONLY ? ProgramState.PROG_DETERMINE_STL : ProgramState.PROG_DETERMINE_IPE;
                        break;
                    case ProgramState.PROG_DETERMINE_IPE:
                        SetProgrammer("IPEFolder", @"C:\Program Files (x86)\Microchip\MPLABX\v5.20\mplab_platform\mplab_ipe\", "ipecmd.exe");
                        meState = ProgramState.PROG_DETERMINE_IPE_TOOLS_INIT;
                        break;
                    case ProgramState.PROG_DETERMINE_STL:
                        SetProgrammer("STLinkFolder", @"C:\Program Files (x86)\STMicroelectronics\STM32 ST-LINK Utility\ST-LINK Utility\", "ST-LINK_CLI.exe");
                        meState = ProgramState.PROG_DETERMINE_STL_TOOLS_INIT;
                        break;
                    case ProgramState.PROG_DETERMINE_IPE_TOOLS_INIT:
                        // Only the IPE burn arguments use the chip type; both programmers keep
                        // their tool type in IPEToolType.
                        cFirmware.IPEChipType = "16LF1947";
                        cFirmware.IPEToolType = "PK4";
                        meState = ProgramState.PROG_SELECT_TOOL;
                        break;
                    case ProgramState.PROG_DETERMINE_STL_TOOLS_INIT:
                        cFirmware.IPEToolType = "SWD";
                        meState = ProgramState.PROG_SELECT_TOOL;
                        break;
                    case ProgramState.PROG_SELECT_TOOL:
                        cLogger.Out(UTIL.PadLead("Programmer") + cFirmware.IPEFileFullPath + ", " + cFirmware.IPEToolType);
                        meState = ProgramState.PROG_TEST_TOOL;
                        break;
                    case ProgramState.PROG_TEST_TOOL:
                        // Fails the run when the programmer executable at the configured or
                        // default path is not a valid file.
                        if (!UTIL.IsFileValid(cFirmware.IPEFileFullPath, cLogger))
                        {
                            cLogger.Out(sFXN + " Error: Unable to locate the programmer " + cFirmware.IPEFileFullPath);
                            meState = ProgramState.UPGRADE_PROCESS_ERROR;
                            break;
                        }
                        StepDone();
                        meState = ProgramState.DETECT_USB_DATA_PORTS;
                        break;
                    #endregion

                    #region DETECT
                    case ProgramState.DETECT_USB_DATA_PORTS:
                        StepStart(label_04_COMPORT);
                        // With no ports listed, the run waits in DET_USB_DATA_PORTS_WAITING, which
                        // checks msaPorts on each call; Cancel is the other way out.
                        if (msaPorts.Length == 0)
                        {
                            cLogger.Out("No COM Ports found: connect the device USB cable, or Cancel.");
                            meState = ProgramState.DET_USB_DATA_PORTS_WAITING;
                            break;
                        }
                        meState = ProgramState.DET_DEVICE_TYPE;
                        break;
                    case ProgramState.DET_USB_DATA_PORTS_WAITING:
                        if (msaPorts.Length > 0)
                        {
                            meState = ProgramState.DET_DEVICE_TYPE;
                        }
                        break;
                    case ProgramState.DET_DEVICE_TYPE:
                        // The version seen before the test is kept, so the command set is reloaded
                        // only when the detected version text changes.
                        string sVersionBefore = msLastVersion;
                        // TestComPorts updates the port and the version text through ref.
                        if (!TestComPorts(ref msLastPort, ref msLastVersion, ref lsOut))
                        {
                            cLogger.OutAndClear(ref lsOut);
                            cLogger.Out(sFXN + " Error: Unable to detect the device.");
                            meState = ProgramState.UPGRADE_PROCESS_ERROR;
                            break;
                        }
                        if (msLastVersion.CompareTo(sVersionBefore) != 0)
                        {
                            LoadAllCommands(UTIL.SelectedStartupProduct, msLastVersion);
                        }
                        cLogger.OutAndClear(ref lsOut);
                        // An empty family means the version text holds none of the part numbers
                        // accepted for this product.
                        if (DeviceFamily().Length == 0)
                        {
                            // The version text can hold NUL characters, which are shown as spaces
                            // in the log.
                            cLogger.Out(sFXN + " Error: Device version '" + msLastVersion.Replace('\0', ' ') + "' is not supported. " + Globals.RequiredProducts);
                            meState = ProgramState.UPGRADE_PROCESS_ERROR;
                            break;
                        }
                        labelDevice.Text = meProduct.ToString() + " (" + DeviceFamily() + ")";
                        cLogger.Out(UTIL.PadLead("Device") + labelDevice.Text + " on " + msLastPort + ", " + msLastVersion.Replace('\0', ' '));
                        StepDone();
                        // The target step starts here and is marked done only after the device
                        // answers, and for AG also after the firmware and sensor checks.
                        StepStart(label_05_TARGET);
                        meState = ProgramState.DET_TEST_DEVICE_COMMUNICATIONS;
                        break;
                    case ProgramState.DET_TEST_DEVICE_COMMUNICATIONS:
                        string sVersion = "";
                        // AG devices are asked with VersionUpper and FT devices with VersionFT;
                        // the answer, without NULs, becomes the current version label.
                        bool boolRead = ReadSimple(IsAG() ? clsCommands.VersionUpper : clsCommands.VersionFT, ref sVersion, false, ref lsOut);
                        cLogger.OutAndClear(ref lsOut);
                        if (!boolRead)
                        {
                            cLogger.Out(sFXN + " Error: The device does not answer.");
                            meState = ProgramState.UPGRADE_PROCESS_ERROR;
                            break;
                        }
                        labelVersionCurrent.Text = sVersion.Replace("\0", "");
                        // Only AG devices go through the minimum firmware and sensor status
                        // checks; FT devices go straight to the firmware file.
                        if (IsAG())
                        {
                            meState = ProgramState.DET_CONFIRM_MINIMUM_REQUIRED_FIRMWARE;
                            break;
                        }
                        StepDone();
                        meState = ProgramState.BINARY_FIND_FILES;
                        break;
                    case ProgramState.DET_CONFIRM_MINIMUM_REQUIRED_FIRMWARE:
                        meState = ConfirmTransmitterUpgradeMinimumFirmwareVersion(out sError) ? ProgramState.DET_CONFIRM_SENSOR_STATUS : ProgramState.UPGRADE_PROCESS_ERROR;
                        break;
                    case ProgramState.DET_CONFIRM_SENSOR_STATUS:
                        if (!ConfirmSensorStatus(out sError))
                        {
                            meState = ProgramState.UPGRADE_PROCESS_ERROR;
                            break;
                        }
                        StepDone();
                        meState = ProgramState.BINARY_FIND_FILES;
                        break;
                    #endregion

                    #region BINARY
                    case ProgramState.BINARY_FIND_FILES:
                        StepStart(label_06_FIRMWAREFILE);
                        if (mbRegressionInProcess)
                        {
                            // A regression run takes its next file from a list that persists
                            // across runs by ref, together with the last file and the populated
                            // flag.
                            NextRegressionFile = GetNextRegressionTestHexFile(ref LastRegressionFile, ref RegressionFileList, ref RegressionFileListPopulated);
                            cFirmware.BinaryFileName = NextRegressionFile;
                        }
                        else
                        {
                            // The chosen file is the last match by case-insensitive ordinal sort;
                            // for CP-14119_1.02.hex and CP-14119_1.10.hex the second wins, because
                            // '1' sorts after '0'. With no match, LastOrDefault gives null and the
                            // ?? turns it into "".
                            cFirmware.BinaryFileName = UTIL.GetStringArrayOfMatchingFiles("CP-" + DeviceFamily() + "_*.hex", INI.UserDocumentsAppFolder, cLogger)
                                .OrderBy(s => s, StringComparer.OrdinalIgnoreCase).LastOrDefault() ?? "";
                        }
                        if (cFirmware.BinaryFileName.Length == 0)
                        {
                            cLogger.Out(sFXN + " Error: No firmware file CP-" + DeviceFamily() + "_*.hex found in " + INI.UserDocumentsAppFolder);
                            meState = ProgramState.UPGRADE_PROCESS_ERROR;
                            break;
                        }
                        meState = ProgramState.BIN_SELECT_FIRMWARE_SOURCE_FILE;
                        break;
                    case ProgramState.BIN_SELECT_FIRMWARE_SOURCE_FILE:
                        labelFirmwareFile.Text = Path.GetFileName(cFirmware.BinaryFileName);
                        // The new version label is the file name without its extension, so
                        // CP-14119_1.10.hex shows CP-14119_1.10.
                        labelVersionNew.Text = Path.GetFileNameWithoutExtension(cFirmware.BinaryFileName);
                        cLogger.Out(UTIL.PadLead("Firmware File") + cFirmware.BinaryFileName);
                        meState = ProgramState.BIN_SELECT_FIRMWARE_CONFIRM_SOURCE;
                        break;
                    case ProgramState.BIN_SELECT_FIRMWARE_CONFIRM_SOURCE:
                        // The file must have a positive length and a version label accepted by
                        // TestFirmwareVersion with boolAny set.
                        if (GetFileLength(cFirmware.BinaryFileName) <= 0 || !TestFirmwareVersion(labelVersionNew.Text, "", 0.01M, out sError, ref lsOut, boolAny: true))
                        {
                            cLogger.Out(sFXN + " Error: Firmware file is not valid: " + cFirmware.BinaryFileName + " " + sError);
                            meState = ProgramState.UPGRADE_PROCESS_ERROR;
                            break;
                        }
                        StepDone();
                        meState = ProgramState.ARCHIVE_START;
                        break;
                    #endregion

                    #region ARCHIVE
                    case ProgramState.ARCHIVE_START:
                        StepStart(label_07_ARCHIVESETTINGS);
                        // This original settings file is what the restore states later write back
                        // to the device.
                        msSettingsUpdateOriginalFile = UTIL.GetOutputFilename(FileTypeEnum.SETTINGS_FILE, cLogger);
                        meState = ProgramState.ARCH_SAVE_SETTINGS;
                        break;
                    case ProgramState.ARCH_SAVE_SETTINGS:
                        // The archive dump passes true for boolCopyBySerial; the final dump passes
                        // false.
                        meState = DumpAllSettings(msSettingsUpdateOriginalFile, "Original", true) ? ProgramState.ARCH_VERIFY_SETTINGS_VALID : ProgramState.UPGRADE_PROCESS_ERROR;
                        break;
                    case ProgramState.ARCH_VERIFY_SETTINGS_VALID:
                        // The archived settings are checked against the version the device has
                        // before the burn.
                        if (!VerifySettingsFileWrapper(true, labelVersionCurrent.Text))
                        {
                            meState = ProgramState.UPGRADE_PROCESS_ERROR;
                            break;
                        }
                        StepDone();
                        meState = ProgramState.BURN_PROCESS;
                        break;
                    #endregion

                    #region BURN
                    case ProgramState.BURN_PROCESS:
                        StepStart(label_08_BURN);
                        // Counts every pass through this state, first burn and retries alike; only
                        // INITIALIZE resets it.
                        miAttemptsToBurn++;
                        // AG and FT burns use different argument forms; both pass the chosen
                        // firmware file quoted.
                        string sArguments = meProduct == ProductSelected.AG_TRANSMITTER_ONLY
                            ? "-c " + cFirmware.IPEToolType + " -P \"" + cFirmware.BinaryFileName + "\" -V -Rst"
                            : "-P" + cFirmware.IPEChipType + " -TP" + cFirmware.IPEToolType + " -M -F\"" + cFirmware.BinaryFileName + "\"";
                        // Standard output and standard error both go to the redirect file, which
                        // ProcessBurnBATOutput reads to decide whether the burn succeeded.
                        string sCommandLine = "\"" + cFirmware.IPEFileFullPath + "\" " + sArguments + " > \"" + cFirmware.BatchConsoleOutputRedirectFile + "\" 2>&1";
                        // The batch file is rewritten on each attempt, so a retry runs the latest
                        // command line.
                        File.WriteAllText(Path.Combine(cFirmware.BatchFileFolderOnly, cFirmware.BatchFileNameOnly), "@echo off" + Environment.NewLine + sCommandLine + Environment.NewLine);
                        cLogger.Out(UTIL.PadLead("Burn Attempt #" + miAttemptsToBurn.ToString()) + sCommandLine);
                        meState = ProgramState.BURN_EXECUTE_AND_SAVE_OUTPUT;
                        break;
                    case ProgramState.BURN_EXECUTE_AND_SAVE_OUTPUT:
                        // The batch must have finished writing its output file before it is parsed
                        // on the next line.
                        RunBurnBatchFile();
                        meState = ProcessBurnBATOutput(cFirmware, cFirmware.BatchConsoleOutputRedirectFile) ? ProgramState.BURN_OK_CLEANUP : ProgramState.BURN_ERROR_CANCEL;
                        break;
                    case ProgramState.BURN_OK_CLEANUP:
                        StepDone();
                        meState = ProgramState.SETTINGS_RELOAD_BEGIN;
                        break;
                    case ProgramState.BURN_ERROR_CANCEL:
                        // The operator decides: Retry returns to BURN_PROCESS, which starts the
                        // burn step again, logs the next attempt number and rewrites the batch;
                        // any other choice fails the run.
                        meState = PromptForBurnErrorNextAction("Firmware Burn Failed") == BurnRetryAction.RETRY ? ProgramState.BURN_PROCESS : ProgramState.UPGRADE_PROCESS_ERROR;
                        break;
                    #endregion

                    #region SETTINGS
                    case ProgramState.SETTINGS_RELOAD_BEGIN:
                        msSettingsUpdateFinalFile = UTIL.GetOutputFilename(FileTypeEnum.SETTINGS_FILE, cLogger);
                        // Every failure in the restore states passes through SETT_PRE_RETRY_SEND
                        // back to SETT_SEND, which counts attempts against
                        // miMaxAttemptsRestoreSettings.
                        miAttemptsRestoreSettings = 0;
                        meState = ProgramState.SETT_SEND;
                        break;
                    case ProgramState.SETT_SEND:
                        miAttemptsRestoreSettings++;
                        // With a maximum of 3, passes 1 to 3 go on to send, and the 4th pass goes
                        // to SETT_ERROR.
                        meState = miAttemptsRestoreSettings > miMaxAttemptsRestoreSettings ? ProgramState.SETT_ERROR : ProgramState.SETT_SEND_PRE_RELOAD_COMMANDS;
                        break;
                    case ProgramState.SETT_SEND_PRE_RELOAD_COMMANDS:
                        // FT devices take no pre-reload commands, so their label is greyed to show
                        // the step was skipped.
                        if (!IsAG())
                        {
                            UTIL.SetColor(label_09_NEWUPGRADESETTINGS, UTIL.ColorState.button_clicked_ignoring_clicks_LT_GRAY);
                            meState = ProgramState.SETT_SEND_RELOAD;
                            break;
                        }
                        StepStart(label_09_NEWUPGRADESETTINGS);
                        // StepDoneThen marks the running step done and returns the next state; on
                        // failure the label stays yellow and the restore is retried.
                        meState = SendTransmitterRequiredUpgradeCommands(out _) ? StepDoneThen(ProgramState.SETT_SEND_RELOAD) : ProgramState.SETT_PRE_RETRY_SEND;
                        break;
                    case ProgramState.SETT_SEND_RELOAD:
                        StepStart(label_10_RESTORESETTINGS);
                        // The settings saved before the burn are written back with the writer for
                        // the device's product.
                        bool boolRestored = IsAG() ? WriteV2AllSettingsFromFile(msSettingsUpdateOriginalFile) : WriteV2FTAllSettingsFromFile(msSettingsUpdateOriginalFile);
                        meState = boolRestored ? StepDoneThen(ProgramState.SETT_READ_FINAL) : ProgramState.SETT_PRE_RETRY_SEND;
                        break;
                    case ProgramState.SETT_PRE_RETRY_SEND:
                        // Unlike miAttemptsRestoreSettings, this count is kept for the whole run
                        // and only logged.
                        miSettingsReloadRetryCount++;
                        cLogger.Out("Settings restore retry #" + miSettingsReloadRetryCount.ToString());
                        meState = ProgramState.SETT_SEND;
                        break;
                    case ProgramState.SETT_READ_FINAL:
                        StepStart(label_11_POSTBURNEXPORTSETTINGS);
                        // The settings as they are after the restore are read back into the final
                        // file.
                        meState = DumpAllSettings(msSettingsUpdateFinalFile, "Final", false) ? StepDoneThen(ProgramState.SETT_VERIFY_FINAL) : ProgramState.SETT_PRE_RETRY_SEND;
                        break;
                    case ProgramState.SETT_VERIFY_FINAL:
                        StepStart(label_12_CONFIRMSETTINGS);
                        // The final settings are checked against the version of the new firmware
                        // file.
                        meState = VerifySettingsFileWrapper(true, labelVersionNew.Text) ? ProgramState.SETT_CONFIRM : ProgramState.SETT_PRE_RETRY_SEND;
                        break;
                    case ProgramState.SETT_CONFIRM:
                        // Compares the original and final files; the comparison text is kept
                        // whether or not they match.
                        bool boolConfirmed = ConfirmSettings(msSettingsUpdateOriginalFile, msSettingsUpdateFinalFile, ref lsOut, out string sComparison);
                        msSettingsComparisonOutputString = sComparison;
                        cLogger.OutAndClear(ref lsOut);
                        meState = boolConfirmed ? ProgramState.SETT_VALID : ProgramState.SETT_PRE_RETRY_SEND;
                        break;
                    case ProgramState.SETT_ERROR:
                        cLogger.Out(sFXN + " Error: Unable to restore settings after " + miMaxAttemptsRestoreSettings.ToString() + " attempts");
                        meState = ProgramState.UPGRADE_PROCESS_ERROR;
                        break;
                    case ProgramState.SETT_VALID:
                        StepDone();
                        meState = ProgramState.UPGRADE_COMPLETE;
                        break;
                    #endregion

                    #region RESULT AND REPORT
                    case ProgramState.UPGRADE_COMPLETE:
                    case ProgramState.UPGRADE_PROCESS_ERROR:
                        // Both result states share this code; only UPGRADE_COMPLETE counts as
                        // success.
                        bool boolSuccess = meState == ProgramState.UPGRADE_COMPLETE;
                        dtBurnEnd = DateTime.Now;
                        labelDuration.Text = dtBurnEnd.Subtract(dtBurnStart).ToString(UTIL.gcsDurationFormatString);
                        // mlblStep is the step running when the run failed; it is null before any
                        // StepStart after EndRun cleared it.
                        if (!boolSuccess && mlblStep != null)
                        {
                            UTIL.SetColor(mlblStep, UTIL.ColorState.button_error_RED);
                        }
                        labelResult.Text = boolSuccess ? "SUCCESS" : "FAILED";
                        UTIL.SetColor(labelResult, boolSuccess ? UTIL.ColorState.button_ready_LIME : UTIL.ColorState.button_error_RED);
                        labelResult.Visible = true;
                        // Reporting is still active here, so this summary line ends the report.
                        cLogger.Out("Upgrade " + labelResult.Text + ": " + labelVersionCurrent.Text + " ==> " + labelVersionNew.Text
                            + ", File: " + labelFirmwareFile.Text + ", Duration: " + labelDuration.Text + " " + UTIL.gcsDurationFormatLabel);
                        if (mbRegressionInProcess)
                        {
                            UpdateRegressionResultsFile(boolSuccess);
                        }
                        meState = ProgramState.REPORT_COMPLETE;
                        break;
                    case ProgramState.REPORT_COMPLETE:
                        // Reporting stops before the save, so the lines logged while saving are
                        // not part of the report.
                        cLogger.ReportFileActive = false;
                        mbReportFileActive = false;
                        meState = ProgramState.REP_SAVE;
                        break;
                    case ProgramState.REP_SAVE:
                        // msReportFile stays empty when the run failed before INIT_REPORT, so no
                        // file is written, but the collected lines are still cleared.
                        if (msReportFile.Length > 0)
                        {
                            LOGFILE.AppendStringArrayToFile(cLogger.ReportListFull.ToArray(), msReportFile, cLogger);
                            cLogger.Out(UTIL.PadLead("Report") + msReportFile);
                        }
                        cLogger.ReportListFull.Clear();
                        meState = ProgramState.REP_SEND;
                        break;
                    case ProgramState.REP_SEND:
                        // The report is kept beside the log; it is sent nowhere.
                        meState = ProgramState.CLEANUP;
                        break;
                    default:
                        // Reached for CLEANUP and any state without a case of its own; WAITING
                        // never gets here because of the early return.
                        EndRun();
                        break;
                    #endregion
                }
            }
            catch (Exception ex)
            {
                cLogger.OutError(sFXN, "Error in State " + meState.ToString(), ex, false, eLogInfoType.ERROR,
                    new clsLogLevel(eLogInfoOutput.FILE_ONLY, eLogInfoOutput.BOTH_FILE_AND_SCREEN, eLogInfoOutput.BOTH_FILE_AND_SCREEN));
                // An exception in a run state still yields a result and report; one in a result or
                // report state skips to CLEANUP; one in CLEANUP goes straight to WAITING, so a
                // failing EndRun does not repeat.
                meState = meState < ProgramState.UPGRADE_COMPLETE ? ProgramState.UPGRADE_PROCESS_ERROR
                    : (meState == ProgramState.CLEANUP ? ProgramState.WAITING : ProgramState.CLEANUP);
            }
        }

        /// <summary>
        /// Makes the start button usable again, greys Cancel and Pause, clears the cancel and pause
        /// flags and returns to WAITING. A regression run with files left starts its next cycle.
        /// </summary>
        private void EndRun()
        {
            // Read before the flags are cleared below, so a cancel stops the next regression cycle
            // from starting.
            bool boolCancelled = mbCancelRequested || mbCancelHandled || mbCancelExecute || mbCancelExecuted;
            Button btnStart = UTIL.SelectedStartupProduct == ProductSelected.FT_ONLY ? ButtonUpdateFT : ButtonUpdateTransmitter;
            btnStart.Text = UTIL.SelectedStartupProduct == ProductSelected.FT_ONLY ? "Begin Update FT Firmware" : "Begin Update AG Transmitter Firmware";
            UTIL.SetColor(btnStart, UTIL.ColorState.button_ready_LIME);
            btnStart.Enabled = true;
            UTIL.SetColor(buttonCancelBurn, UTIL.ColorState.button_clicked_ignoring_clicks_LT_GRAY);
            UTIL.SetColor(buttonPauseUpdate, UTIL.ColorState.button_clicked_ignoring_clicks_LT_GRAY);
            buttonCancelBurn.Enabled = false;
            buttonPauseUpdate.Enabled = false;
            buttonPauseUpdate.Text = "Pause Update";
            mbPauseBurn = false;
            mbCancelRequested = false;
            mbCancelHandled = false;
            mbCancelExecute = false;
            mbCancelExecuted = false;
            // Cleared so a later failure does not color a label from this run.
            mlblStep = null;
            meState = ProgramState.WAITING;
            // An exhausted regression list has its populated flag reset; otherwise, unless the run
            // was cancelled, TimerAutoStart is enabled to start the next cycle.
            if (mbRegressionInProcess && RegressionFileListPopulated)
            {
                if (RegressionFileList.Count == 0)
                {
                    RegressionFileListPopulated = false;
                }
                else if (!boolCancelled)
                {
                    TimerAutoStart.Enabled = true;
                }
            }
        }

        /// <summary>
        /// The programmer's folder is the INI setting (section Programmer), the usual install
        /// folder when it is not set.
        /// </summary>
        private void SetProgrammer(string sFolderKey, string sDefaultFolder, string sProgram)
        {
            cFirmware.IPEFileFolder = INI.ReadINIValue("Programmer", sFolderKey, INI.GetApplicationIniFilePath(), sDefaultFolder);
            cFirmware.IPEFileNameOnly = sProgram;
            // The full path tested in PROG_TEST_TOOL and used in the burn command line.
            cFirmware.IPEFileFullPath = Path.Combine(cFirmware.IPEFileFolder, sProgram);
        }

        /// <summary>
        /// Dumps with the AG or FT routine for meProduct; the third argument is always false here.
        /// </summary>
        private bool DumpAllSettings(string sFile, string sLabel, bool boolCopyBySerial)
        {
            return IsAG() ? DumpV2AllSettingsToFile(sFile, sLabel, false, boolCopyBySerial) : DumpV2FTAllSettingsToFile(sFile, sLabel, false, boolCopyBySerial);
        }

        private bool IsAG()
        {
            return meProduct == ProductSelected.AG_TRANSMITTER_ONLY;
        }

        /// <summary>
        /// The firmware family (part number) in the device's version, "" for none of the product's.
        /// </summary>
        private string DeviceFamily()
        {
            // The first family whose number occurs in msLastVersion is returned, so AG version
            // text containing 15003 gives "15003", and the same text gives "" for an FT product.
            string[] asFamilies = IsAG() ? new[] { "14276", "14533", "15003" } : new[] { "14119", "14122", "14123" };
            return asFamilies.FirstOrDefault(msLastVersion.Contains) ?? "";
        }

        /// <summary>
        /// Records the label so that StepDone and the error path color the same step.
        /// </summary>
        private void StepStart(Label lbl)
        {
            mlblStep = lbl;
            UTIL.SetColor(lbl, UTIL.ColorState.button_in_process_YELLOW);
        }

        private void StepDone()
        {
            // Colors the label set by the last StepStart, so every StepDone needs a StepStart
            // before it.
            UTIL.SetColor(mlblStep, UTIL.ColorState.button_ready_LIME);
        }

        /// <summary>
        /// Lets a ternary mark the step done and choose the next state in one expression.
        /// </summary>
        private ProgramState StepDoneThen(ProgramState eNext)
        {
            StepDone();
            return eNext;
        }
    }
}
