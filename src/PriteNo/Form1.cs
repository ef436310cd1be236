/*
 * Runs the firmware-update window for the product picked at startup: it arranges the start
 * buttons, resets the step labels, applies expert mode and starts the timers. The constructor
 * fixes the order of startup work: it builds the designer controls, then the logger over
 * listOutput, then reads the INI settings, loads the command tables, prunes firmware files from
 * the user documents folder and only then enables the timers. Serial bytes arrive on
 * serialPort1_DataReceived and are appended to baBuffer1 under SerialPort_Locker. msLastPort is
 * shared by LoadAllSettings, SaveAllSettings and SendCommandViaPort, which swaps it for the length
 * of one SendCommand call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Windows.Forms;
using Output;

namespace PriteNo
{
    public partial class Form1 : Form
    {
        public ProductSelected SelectedProduct;

        #region Fields
        public bool mbReportFileActive { get; set; }

        public string SelectedCOMPort = "";

        /// <summary>
        /// dCommandNames and dCommandBytes are filled together by clsCommands.LoadCommands in
        /// LoadAllCommands. Both are replaced with empty dictionaries before every load, so a load
        /// that fails or is skipped leaves them empty rather than holding the previous product's
        /// commands.
        /// </summary>
        Dictionary<string, clsCommand> dCommandNames = new Dictionary<string, clsCommand>();
        Dictionary<string, clsCommand> dCommandBytes = new Dictionary<string, clsCommand>();
        /// <summary>
        /// Passed by ref to the command loader together with the two dictionaries, so the loader
        /// can set it.
        /// </summary>
        string msLoadedCommandFile = "";

        /// <summary>
        /// Replaced with a new dictionary in LoadAllVersions before LoadVersions is called, so it
        /// never keeps entries from an earlier load.
        /// </summary>
        Dictionary<string, String> dVersionMaps = new Dictionary<string, string>();
        string msLoadedVersionFile = "";

        /// <summary>
        /// Copied once from UTIL.ExpertMode in the constructor. It drives which "expert" tagged
        /// controls SetModeDisplay shows, and it is passed to both the command and the version
        /// loaders.
        /// </summary>
        bool boolExpertMode;
        bool mbCommandsLoaded = false;
        /// <summary>
        /// Passed by ref to clsCommands.LoadCommands and never reset by LoadAllCommands, so it
        /// holds whatever value the last load left in it.
        /// </summary>
        int miDuplicateCommandsIgnored = 0;
        bool mbVersionsLoaded = false;
        int miDuplicateVersionsIgnored = 0;


        /// <summary>
        /// Field initializers run before the constructor body, so the INI folder value is read when
        /// the form object is created.
        /// </summary>
        string RegressionFlagFolder = INI.UserDocumentsAppRegressionFolder;
        string RegressionAGFlagFile = @"regression_tests_ag.csv";
        string RegressionFTFlagFile = @"regression_tests_ft.csv";
        string NextRegressionFile = @"";
        string LastRegressionFile = @"";
        bool RegressionFileListPopulated = false;
        List<string> RegressionFileList = new List<string>();
        DateTime DateTimeRegressionTestStartedAt = DateTime.Now;
        public int miAttemptsRestoreSettings { get; set; } = 0;
        public int miAttemptsToBurn { get; set; } = 0;
        public int miSettingsReloadRetryCount { get; set; } = 0;

        clsFirmware cFirmware;

        bool mbUpdatePorts = false;
        public string msSettingsLastExportFile { get; set; } = "";
        // used during burn
        public string msSettingsUpdateOriginalFile { get; set; } = "";
        // during update of settings
        public string msSettingsUpdateFinalFile { get; set; } = "";

        public string msReportFile { get; set; } = "";

        public int miMaxAttemptsRestoreSettings { get; set; } = 3;

        // when comparing two sets of settings, working with files, this holds result

        public string msSettingsComparisonOutputString { get; set; } = "";

        /// <summary>
        /// These start as empty arrays rather than null, so their Length can be read before any
        /// transfer has filled them.
        /// </summary>
        public byte[] barx = new byte[0];
        public byte[] batx = new byte[0];

        /// <summary>
        /// Accumulates bytes from serialPort1_DataReceived, which SerialPort raises on a worker
        /// thread rather than the UI thread. Any code that reads or clears this buffer should hold
        /// SerialPort_Locker too.
        /// </summary>
        public byte[] baBuffer1 = new byte[0];
        private readonly object SerialPort_Locker = new object();

        public string[] msaPorts = new string[0];
        public string[] saDownloadRates = new string[0];

        /// <summary>
        /// Loaded from the INI key "LastCOMPort" by LoadAllSettings and written back by
        /// SaveAllSettings only when it is non-empty. SendCommandViaPort overwrites it for the
        /// length of one SendCommand call and then puts the old value back.
        /// </summary>
        private string msLastPort = "";
        private string msLastVersion = "";
        /// <summary>
        /// The program starts idle, on the product chosen in the device menu.
        /// </summary>
        public ProgramState meState = ProgramState.pgmInit;
        /// <summary>
        /// Taken from UTIL.SelectedStartupProduct when the form is created, the same value the
        /// constructor and ResetAllControls switch on.
        /// </summary>
        public ProductSelected meProduct = UTIL.SelectedStartupProduct;
        private string msBusy = "";
        public string msShowType = "";
        public string msShowCmd = "";
        public string msShowPort = "";
        public string msShowValue = "";
        public string msShowResult = "";
        public Log cLogger;
        /// <summary>
        /// Guards the expert-mode setup in the constructor so that it runs only once.
        /// </summary>
        private Boolean boolModeInit = false;
        private DateTime mdtLastResetSoft = DateTime.MinValue;

        private DateTime mdtLastCommunications = DateTime.MinValue;

        private bool mbClosing = false;



        private DateTime dtBurnStart = DateTime.MinValue;
        private DateTime dtBurnEnd = DateTime.MinValue;


        private bool mbCalculateBurn = false;
        private bool mbBusy = false;
        private bool mbCancelRequested = false;
        private bool mbCancelHandled = false;
        private bool mbCancelExecute = false;
        private bool mbCancelExecuted = false;

        private bool mbRegressionInProcess = false;

        /// <summary>
        /// Read from the INI key "LifetimeBurnCycles" in LoadAllSettings and always written back by
        /// SaveAllSettings. miSessionBurnCycles starts at zero for each run.
        /// </summary>
        private int miLifetimeBurnCycles = 0;
        private int miSessionBurnCycles = 0;


        /// <summary>
        /// Set to true by LoadAllSettings once the lifetime counter is loaded, as a signal that the
        /// cycle display has a new value to show.
        /// </summary>
        private bool mbSetCycleDisplay = false;

        /// <summary>
        /// Both timers are created here, but their intervals and Tick handlers are set, and the
        /// timers started, in ResetAllControls.
        /// </summary>
        System.Windows.Forms.Timer timLogFile = new System.Windows.Forms.Timer();
        System.Windows.Forms.Timer timConsole = new System.Windows.Forms.Timer();

        DateTime dtLastPauseNotify = DateTime.MinValue;
        DateTime dtPauseStarted = DateTime.MinValue;
        bool mbPauseBurn = false;

        int intStepCount = 0;
        
        #endregion
        public Form1()
        {
            // This must come first. It creates listOutput, which the logger takes by ref, and the
            // buttons that are repositioned below.
            InitializeComponent();
            // our debug log

            cLogger = new Output.Log(ref listOutput);


            // Copies the transmitter button's geometry so that all three start buttons share one
            // spot. The designer puts the FT button at (8,73) sized 162x53; after these lines it
            // sits at (8,10) sized 162x114, exactly over the transmitter button.
            ButtonUpdateFT.Top = ButtonUpdateTransmitter.Top;
            ButtonUpdateFT.Left = ButtonUpdateTransmitter.Left;
            ButtonUpdateFT.Width = ButtonUpdateTransmitter.Width;
            ButtonUpdateFT.Height = ButtonUpdateTransmitter.Height;

            // Same copy for the sensor button, which the designer also puts at 162x53 below the
            // transmitter button.
            buttonUpdateSensor.Top = ButtonUpdateTransmitter.Top;
            buttonUpdateSensor.Left = ButtonUpdateTransmitter.Left;
            buttonUpdateSensor.Width = ButtonUpdateTransmitter.Width;
            buttonUpdateSensor.Height = ButtonUpdateTransmitter.Height;

            // Hides all three start buttons and the sensor and serial-number rows first. The
            // switch below then shows only those that belong to the chosen product. A product
            // value that matches no case leaves every start button hidden.
            ButtonUpdateTransmitter.Visible = false;
            buttonUpdateSensor.Visible = false;
            ButtonUpdateFT.Visible = false;

            label_SensorVersion.Visible = false;
            labelSensorVersion.Visible = false;

            label_SerialNumber.Visible = false;
            labelSerialNumber.Visible = false;

            switch (UTIL.SelectedStartupProduct)
            {
                // Only the transmitter product shows the sensor-version and serial-number rows.
                case ProductSelected.AG_TRANSMITTER_ONLY:
                    ButtonUpdateTransmitter.Text = "Begin Update AG Transmitter Firmware";
                    ButtonUpdateTransmitter.Visible = true;
                    label_SensorVersion.Visible = true;
                    labelSensorVersion.Visible = true;
                    label_SerialNumber.Visible = true;
                    labelSerialNumber.Visible = true;
                    break;
                case ProductSelected.AG_SENSOR_ONLY:
                    buttonUpdateSensor.Visible = true;
                    buttonUpdateSensor.Text = "Begin Update AG Sensor Firmware";
                    break;
                case ProductSelected.FT_ONLY:
                    ButtonUpdateFT.Visible = true;
                    ButtonUpdateFT.Text = "Begin Update FT Firmware";
                    break;
            }


            UTIL.ProgramFormExitShowMainMenu = true;
            // Called before any startup line is logged. ResetAllControls clears listOutput, so
            // this order keeps the banner below on screen.
            ResetAllControls();

            if (!boolModeInit)
            {
                // The designer hides buttonExpert. It is shown here only when expert mode is
                // already on; otherwise only the Ctrl-click path on the status labels can show it.
                boolExpertMode = UTIL.ExpertMode;
                // buttonExpert is hidden by the designer until expert mode is on, or until a
                // Ctrl-click on a status label (LabelBurnProcessStatus_Click) shows it.
                if (buttonExpert.Visible == false && UTIL.ExpertMode == true)
                {
                    buttonExpert.Visible = true;
                }
                // Must run after boolExpertMode is set, because it shows or hides every "expert"
                // tagged control from that flag.
                SetModeDisplay();
                boolModeInit = true;
            }

            // The title is set before logging, so the startup lines record the application
            // version.
            this.Text = "Dorvirio - PriteNo  v" + UTIL.GetAppVersionString();


            // output a bit to the log file to set off any activity from previous sessions.
            cLogger.OutFileOnly("\n\n\n");
            cLogger.Out("Application Startup ****************************************************************",
                eLogInfoType.MESSAGE);
            cLogger.Out(DateTime.Now.ToString(), eLogInfoType.MESSAGE);
            cLogger.Out(this.Text + "\n", eLogInfoType.MESSAGE);

            // Settings and commands are loaded after boolExpertMode is set, since LoadAllCommands
            // passes that flag to the loader. The timers are enabled only after these steps, so no
            // tick runs against unloaded state.
            LoadAllSettings();
            LoadAllCommands(UTIL.SelectedStartupProduct);
            ProcessFirmwareFiles();
            // The designer leaves the timers disabled; they are started here.
            timer1.Enabled = true;
            timer2.Enabled = true;
            TimerAutoStart.Enabled = true;
        }

        
        /// <summary>
        /// Returns the form to its idle look. It blanks every value label, turns all step labels
        /// and the cancel and pause buttons light grey, turns the start buttons lime, and restores
        /// the start button captions. It then sets up the console timer (100 ms) and the log file
        /// timer (1000 ms) and starts both.
        /// </summary>
        public void ResetAllControls()
        {
            string sMethodname = MethodBase.GetCurrentMethod().Name;
            listOutput.Items.Clear();
            textInput.Text = "";
            labelPort.Text = "";
            labelDevice.Text = "";
            labelSerialNumber.Text = "";
            labelVersionNew.Text = "";
            labelFirmwareFile.Text = "";
            labelVersionCurrent.Text = "";
            labelSensorVersion.Text = "";
            labelDuration.Text = "";
            labelCycles.Text = "";

            // grey all archive steps
            UTIL.cButtonBackground = label_Port.BackColor;

            // The grey state also covers buttonCancelBurn and buttonPauseUpdate. The designer
            // creates these two buttons disabled and hidden.
            UTIL.SetColor(buttonCancelBurn, UTIL.ColorState.button_clicked_ignoring_clicks_LT_GRAY);
            UTIL.SetColor(buttonPauseUpdate, UTIL.ColorState.button_clicked_ignoring_clicks_LT_GRAY);
            UTIL.SetColor(label_01_INIT, UTIL.ColorState.button_clicked_ignoring_clicks_LT_GRAY);
            UTIL.SetColor(label_02_SOFTWARE, UTIL.ColorState.button_clicked_ignoring_clicks_LT_GRAY);
            UTIL.SetColor(label_03_PROGRAMMER, UTIL.ColorState.button_clicked_ignoring_clicks_LT_GRAY);
            UTIL.SetColor(label_04_COMPORT, UTIL.ColorState.button_clicked_ignoring_clicks_LT_GRAY);
            UTIL.SetColor(label_05_TARGET, UTIL.ColorState.button_clicked_ignoring_clicks_LT_GRAY);
            UTIL.SetColor(label_06_FIRMWAREFILE, UTIL.ColorState.button_clicked_ignoring_clicks_LT_GRAY);
            UTIL.SetColor(label_07_ARCHIVESETTINGS, UTIL.ColorState.button_clicked_ignoring_clicks_LT_GRAY);
            UTIL.SetColor(label_08_BURN, UTIL.ColorState.button_clicked_ignoring_clicks_LT_GRAY);
            UTIL.SetColor(label_09_NEWUPGRADESETTINGS, UTIL.ColorState.button_clicked_ignoring_clicks_LT_GRAY);
            UTIL.SetColor(label_10_RESTORESETTINGS, UTIL.ColorState.button_clicked_ignoring_clicks_LT_GRAY);
            UTIL.SetColor(label_11_POSTBURNEXPORTSETTINGS, UTIL.ColorState.button_clicked_ignoring_clicks_LT_GRAY);
            UTIL.SetColor(label_12_CONFIRMSETTINGS, UTIL.ColorState.button_clicked_ignoring_clicks_LT_GRAY);

            UTIL.SetColor(label13, UTIL.ColorState.button_clicked_ignoring_clicks_LT_GRAY);
            UTIL.SetColor(label14, UTIL.ColorState.button_clicked_ignoring_clicks_LT_GRAY);
            UTIL.SetColor(label15, UTIL.ColorState.button_clicked_ignoring_clicks_LT_GRAY);
            UTIL.SetColor(label16a, UTIL.ColorState.button_clicked_ignoring_clicks_LT_GRAY);
            UTIL.SetColor(label17a, UTIL.ColorState.button_clicked_ignoring_clicks_LT_GRAY);
            UTIL.SetColor(label18a, UTIL.ColorState.button_clicked_ignoring_clicks_LT_GRAY);

            // set the start button(s) back to ready-LIME
            UTIL.SetColor(ButtonUpdateTransmitter, UTIL.ColorState.button_ready_LIME);
            UTIL.SetColor(buttonUpdateSensor, UTIL.ColorState.button_ready_LIME);
            UTIL.SetColor(ButtonUpdateFT, UTIL.ColorState.button_ready_LIME);

            // Sets the same captions the constructor sets, so the visible start button's text
            // matches the startup text after any change.
            switch (UTIL.SelectedStartupProduct)
            {
                case ProductSelected.AG_TRANSMITTER_ONLY:
                    ButtonUpdateTransmitter.Text = "Begin Update AG Transmitter Firmware";
                    break;
                case ProductSelected.AG_SENSOR_ONLY:
                    buttonUpdateSensor.Text = "Begin Update AG Sensor Firmware";
                    break;
                case ProductSelected.FT_ONLY:
                    ButtonUpdateFT.Text = "Begin Update FT Firmware";
                    break;
            }
            
            UTIL.SetColor(ButtonExit, UTIL.ColorState.button_error_RED);
            UTIL.SetColor(ButtonMainMenu, UTIL.ColorState.button_error_PINK);

            // The console timer ticks ten times as often as the log file timer.
            timConsole.Interval = 100;

            timConsole.Tick += new EventHandler(timConsole_Tick);
            timLogFile.Interval = 1000;
            timLogFile.Tick += new EventHandler(timLogFile_Tick);
            timConsole.Enabled = true;
            timLogFile.Enabled = true;
        }
        
        
        /// <summary>
        /// Reads the INI file. A missing "LastCOMPort" key gives an empty port.
        /// "LifetimeBurnCycles" defaults to "0", and its text is turned into a number by
        /// UTIL.ReturnValidInt.
        /// </summary>
        public void LoadAllSettings()
        {
            string sFileName = INI.GetApplicationIniFilePath();
            string s = INI.ReadINIValue("Main", "LastCOMPort", sFileName, "");
            msLastPort = s;
            cLogger.Out("Last COM Port: " + msLastPort, eLogInfoType.MESSAGE);
            string burnCycles = INI.ReadINIValue("Main", "LifetimeBurnCycles", sFileName, "0");
            miLifetimeBurnCycles = UTIL.ReturnValidInt(burnCycles);
            mbSetCycleDisplay = true;
        }
        public void SetModeDisplay()
        {
            string sMethodname = MethodBase.GetCurrentMethod().Name;
            // The "\n" in each caption puts the button text on two lines inside the 100x35 button.
            buttonExpert.Text = (boolExpertMode ? "In Expert\nPush to Basic " : "In Basic\nPushTo Expert");

            // Only top-level controls whose Tag contains "expert" are shown or hidden with the
            // mode; controls with an empty Tag, such as ButtonExit, keep their own
            // visibility here.
            foreach (Control cTmp in this.Controls)
            {
                // Interpolating the Tag turns a null Tag into an empty string, so ToString is
                // never called on null. Contains is case-sensitive, so only the lowercase "expert"
                // used in the designer matches. Only direct children of the form are checked.
                if (string.IsNullOrEmpty($"{cTmp.Tag}") == false && cTmp.Tag.ToString().Contains("expert"))
                {
                    // Enabled and Visible are written only when they differ from the mode, so
                    // unchanged controls are not set again.
                    if (cTmp.Enabled != boolExpertMode)
                    {
                        cTmp.Enabled = boolExpertMode;
                    }
                    if (cTmp.Visible != boolExpertMode)
                    {
                        cTmp.Visible = boolExpertMode;
                    }
                }
            }

            // Runs after the visibility changes, so the list is sized against the expert panel as
            // it now stands.
            SetListSize();
        }
        /// <summary>
        /// Builds full paths in the user documents app folder for a fixed set of firmware file
        /// names and sorts them into two groups. Files in the older group that UTIL.IsFileValid
        /// accepts are deleted. Files in the newest group are only reported as present or missing.
        /// A name that fails validation in the older group is skipped without a message.
        /// </summary>
        public void ProcessFirmwareFiles()
        {
            string sMethod = MethodBase.GetCurrentMethod().Name;
            try
            {
                string filepath = UTIL.GenerateUserDocsAppFolderFullFilePath(@"CP-14276_03.6A.hex");

                // AG Transmitter
                // 14533 FW Archive
                string fwCARRI036B = UTIL.GenerateUserDocsAppFolderFullFilePath(@"CP-14533_03.86.hex");
                string fwCARRI0386_File = UTIL.GenerateUserDocsAppFolderFullFilePath(@"CP-14533_3.86.hex");
                string fwCARRI0900 = UTIL.GenerateUserDocsAppFolderFullFilePath(@"CP-14533_90.00.hex");
                string fwTYPE1CARRI0911 = UTIL.GenerateUserDocsAppFolderFullFilePath(@"T1-14533_90.11.hex");
                string fwTYPE2CARRI0911 = UTIL.GenerateUserDocsAppFolderFullFilePath(@"T2-14533_90.11.hex");
                string fwCARRI0911 = UTIL.GenerateUserDocsAppFolderFullFilePath(@"CP-14533_90.11.hex");
                string fwTYPE3CARRI0911 = UTIL.GenerateUserDocsAppFolderFullFilePath(@"T3-15003_31.01.hex");
                string fwTYPE4CARRI0911 = UTIL.GenerateUserDocsAppFolderFullFilePath(@"T4-15003_31.01.hex");
                string fwTYPE5CARRI0911 = UTIL.GenerateUserDocsAppFolderFullFilePath(@"T5-15003_31.01.hex");
                string fwTYPE6CARRI0911 = UTIL.GenerateUserDocsAppFolderFullFilePath(@"T6-15003_31.01.hex");
                string fwCARRI0911A = UTIL.GenerateUserDocsAppFolderFullFilePath(@"CP-15003_31.01.hex");
                string fwCARRI3101 = UTIL.GenerateUserDocsAppFolderFullFilePath(@"CP-15003_31.10.hex");


                // 14276 FW Archive
                string fwCARR0402 = UTIL.GenerateUserDocsAppFolderFullFilePath(@"CP-14276_04.02.hex");
                string fwCARR0403 = UTIL.GenerateUserDocsAppFolderFullFilePath(@"CP-14276_04.03.hex");
                string fwCARR0405 = UTIL.GenerateUserDocsAppFolderFullFilePath(@"CP-14276_04.05.hex");
                string fwCARR0408 = UTIL.GenerateUserDocsAppFolderFullFilePath(@"CP-14276_04.08.hex");
                string fwCARR0409 = UTIL.GenerateUserDocsAppFolderFullFilePath(@"CP-14276_04.09.hex");
                string fwCARR0410T1 = UTIL.GenerateUserDocsAppFolderFullFilePath(@"T1-14276_04.10.hex");
                string fwCARR0410 = UTIL.GenerateUserDocsAppFolderFullFilePath(@"CP-14276_04.10.hex");
                string fwCARR0411T1 = UTIL.GenerateUserDocsAppFolderFullFilePath(@"T1-14276_04.11.hex");
                string fwCARR0411T2 = UTIL.GenerateUserDocsAppFolderFullFilePath(@"T2-14276_04.11.hex");
                string fwCARR0411T3 = UTIL.GenerateUserDocsAppFolderFullFilePath(@"T3-14276_04.11.hex");
                string fwCARR0411 = UTIL.GenerateUserDocsAppFolderFullFilePath(@"CP-14276_04.11.hex");
                string fwFT3001File = UTIL.GenerateUserDocsAppFolderFullFilePath(@"CP-14276_30.01.hex");
                string fwFT3002 = UTIL.GenerateUserDocsAppFolderFullFilePath(@"CP-14276_30.02.hex");
                string fwFT3003 = UTIL.GenerateUserDocsAppFolderFullFilePath(@"CP-14276_30.03.hex");
                string fwFT3010 = UTIL.GenerateUserDocsAppFolderFullFilePath(@"CP-14276_30.10.hex");
                string fwFT3011 = UTIL.GenerateUserDocsAppFolderFullFilePath(@"CP-14276_30.11.hex");
                string fwFT3012T1 = UTIL.GenerateUserDocsAppFolderFullFilePath(@"T1-14276_30.12.hex");
                string fwFT3013T1 = UTIL.GenerateUserDocsAppFolderFullFilePath(@"T1-14276_30.13.hex");
                string fwFT3013T2 = UTIL.GenerateUserDocsAppFolderFullFilePath(@"T2-14276_30.13.hex");
                string fwFT3013T3 = UTIL.GenerateUserDocsAppFolderFullFilePath(@"T3-14276_30.13.hex");
                string fwFT3013 = UTIL.GenerateUserDocsAppFolderFullFilePath(@"CP-14276_30.13.hex");
                // Every entry here ends up in the deletion group through saFWArchiveFilesOlder.
                string[] saFWArchiveFileAGFT = { fwCARRI036B, fwCARRI0386_File, fwCARRI0900, fwTYPE1CARRI0911, fwTYPE2CARRI0911,
                                filepath, fwCARR0402, fwCARR0403, fwCARR0405, fwCARR0408, fwCARR0409, fwCARR0410T1, fwCARR0410,
                                fwCARR0411T1, fwCARR0411T2, fwCARR0411T3, fwFT3001File, fwFT3002, fwFT3003,
                                fwFT3010, fwFT3011, fwFT3012T1, fwFT3013T1, fwFT3013T2, fwFT3013T3, fwFT3013,
                                fwTYPE3CARRI0911, fwTYPE4CARRI0911, fwTYPE5CARRI0911, fwTYPE6CARRI0911, fwCARRI0911A,};

                // These three paths join the newest sensor files in the group that is kept, never
                // deleted.
                string[] saFWArchiveFileAG = { fwCARRI0911, fwCARR0411, fwCARRI3101, };


                // AG Sensor
                string fwT1File = UTIL.GenerateUserDocsAppFolderFullFilePath(@"CP-14119_01.08.hex");
                string fwT2File = UTIL.GenerateUserDocsAppFolderFullFilePath(@"CP-14119_01.27.hex");
                string fwT3File = UTIL.GenerateUserDocsAppFolderFullFilePath(@"CP-14119_02.03.hex");
                string fwT4File = UTIL.GenerateUserDocsAppFolderFullFilePath(@"CP-14119_03.00.hex");

                string fwFT4001File = UTIL.GenerateUserDocsAppFolderFullFilePath(@"CP-14119_40.01.hex");
                string fwFT4010File = UTIL.GenerateUserDocsAppFolderFullFilePath(@"CP-14119_40.10.hex");
                string fwFT4011 = UTIL.GenerateUserDocsAppFolderFullFilePath(@"CP-14119_40.11.hex");
                string fwFT4022 = UTIL.GenerateUserDocsAppFolderFullFilePath(@"CP-14119_40.22.hex");
                string fwFT4023 = UTIL.GenerateUserDocsAppFolderFullFilePath(@"CP-14119_40.23.hex");

                string fwAGT1File = UTIL.GenerateUserDocsAppFolderFullFilePath(@"CP-14122_01.08.hex");
                string fwAGT2File = UTIL.GenerateUserDocsAppFolderFullFilePath(@"CP-14122_01.27.hex");
                string fwAGT3File = UTIL.GenerateUserDocsAppFolderFullFilePath(@"CP-14122_02.03.hex");
                string fwAGT4File = UTIL.GenerateUserDocsAppFolderFullFilePath(@"CP-14122_03.00.hex");

                string fwAGT4001File = UTIL.GenerateUserDocsAppFolderFullFilePath(@"CP-14122_40.01.hex");
                string fwAGT4010File = UTIL.GenerateUserDocsAppFolderFullFilePath(@"CP-14122_40.10.hex");
                string fwAGT4011 = UTIL.GenerateUserDocsAppFolderFullFilePath(@"CP-14122_40.11.hex");
                string fwAGT4022 = UTIL.GenerateUserDocsAppFolderFullFilePath(@"CP-14122_40.22.hex");
                string fwAGT4023 = UTIL.GenerateUserDocsAppFolderFullFilePath(@"CP-14122_40.23.hex");

                string fwCMR_FLOW_T1File = UTIL.GenerateUserDocsAppFolderFullFilePath(@"CP-14123_01.08.hex");
                string fwCMR_FLOW_T2File = UTIL.GenerateUserDocsAppFolderFullFilePath(@"CP-14123_01.27.hex");
                string fwCMR_FLOW_T3File = UTIL.GenerateUserDocsAppFolderFullFilePath(@"CP-14123_02.03.hex");
                string fwCMR_FLOW_T4File = UTIL.GenerateUserDocsAppFolderFullFilePath(@"CP-14123_03.00.hex");

                string fwCMR_FLOW_T4001File = UTIL.GenerateUserDocsAppFolderFullFilePath(@"CP-14123_40.01.hex");
                string fwCMR_FLOW_T4010File = UTIL.GenerateUserDocsAppFolderFullFilePath(@"CP-14123_40.10.hex");
                string fwCMR_FLOW_T4011 = UTIL.GenerateUserDocsAppFolderFullFilePath(@"CP-14123_40.11.hex");
                string fwCMR_FLOW_T4022 = UTIL.GenerateUserDocsAppFolderFullFilePath(@"CP-14123_40.22.hex");
                string fwCMR_FLOW_T4023 = UTIL.GenerateUserDocsAppFolderFullFilePath(@"CP-14123_40.23.hex");


                // Sensor archive paths that are deleted. The 40.23 files are left out of this list
                // and go into saFWNewestSensorFiles instead.
                string[] saFWArchiveFilesAll = { fwT1File, fwT2File, fwT3File, fwT4File,
                                fwFT4001File, fwFT4010File, fwFT4011, fwFT4022,
                                fwAGT1File, fwAGT2File, fwAGT3File, fwAGT4File,
                                fwAGT4001File, fwAGT4010File, fwAGT4011, fwAGT4022,
                                fwCMR_FLOW_T1File, fwCMR_FLOW_T2File, fwCMR_FLOW_T3File, fwCMR_FLOW_T4File,
                                fwCMR_FLOW_T4001File, fwCMR_FLOW_T4010File, fwCMR_FLOW_T4011, fwCMR_FLOW_T4022,};

                string[] saFWNewestSensorFiles = { fwFT4023, fwAGT4023, fwCMR_FLOW_T4023 };

                // Joins the two deletion lists into one array and the two keep lists into another.
                // The logger is passed in for any error the concatenation reports.
                string[] saFWArchiveFilesOlder = UTIL.StringArrayConcatenate(saFWArchiveFilesAll, saFWArchiveFileAGFT, cLogger);
                string[] saFWArchiveAG = UTIL.StringArrayConcatenate(saFWNewestSensorFiles, saFWArchiveFileAG, cLogger);

                // Deletion pass. Each path that passes the validity check is logged and then
                // removed.
                foreach (string T in saFWArchiveFilesOlder)
                {
                    // can call with any string, even empty, returned value indicates file exists and is correct size and length and this application is reading
                    if (UTIL.IsFileValid(T, cLogger))
                    {
                        cLogger.Out($"Removing {T}", eLogInfoType.MESSAGE);
                        UTIL.DeleteFile(T, cLogger);
                    }
                }
                // Reporting pass only. Nothing in the keep group is removed, and a missing file is
                // logged rather than treated as an error.
                foreach (string T in saFWArchiveAG)
                {
                    // can call with any string, even empty, returned value indicates file exists and is correct size and length and this application is reading
                    if (UTIL.IsFileValid(T, cLogger))
                    {
                        cLogger.Out($"Newest Version, Leaving {T}", eLogInfoType.MESSAGE);
                    }
                    else
                    {
                        cLogger.Out($"Unable to locate: {T}", eLogInfoType.MESSAGE);
                    }
                }
            }
            catch (Exception ex1)
            {
                // The error is logged and startup goes on. Because the exception leaves the loop,
                // files after the one that failed are neither deleted nor reported.
                string sOut = "Error Archving Firmware File(s)..";
                cLogger.OutError(sMethod, sOut, ex1, true, eLogInfoType.ERROR,
                    new clsLogLevel(eLogInfoOutput.FILE_ONLY, eLogInfoOutput.BOTH_FILE_AND_SCREEN, eLogInfoOutput.BOTH_FILE_AND_SCREEN));

            }
        }
        /// <summary>
        /// Only AG_TRANSMITTER_ONLY and FT_ONLY load commands. For AG_SENSOR_ONLY the dictionaries
        /// stay empty and mbCommandsLoaded stays false. stringTargetVersion defaults to empty and
        /// is passed through to clsCommands.LoadCommands unchanged.
        /// </summary>
        public void LoadAllCommands(ProductSelected Product, string stringTargetVersion = "")
        {
            string sMethod = MethodBase.GetCurrentMethod().Name;
            try
            {
                // The tables and the loaded flag are reset before the product check. A skipped or
                // failed load therefore always leaves empty tables with mbCommandsLoaded false.
                dCommandNames = new Dictionary<string, clsCommand>();
                dCommandBytes = new Dictionary<string, clsCommand>();
                mbCommandsLoaded = false;

                if (Product == ProductSelected.AG_TRANSMITTER_ONLY || Product == ProductSelected.FT_ONLY)
                {
                    mbCommandsLoaded = clsCommands.LoadCommands(Product, ref dCommandNames, ref dCommandBytes, ref msLoadedCommandFile, cLogger, 
                        ref miDuplicateCommandsIgnored, boolExpertMode, stringTargetVersion);
                    if (mbCommandsLoaded)
                    {
                        int iDuplicatesowned = miDuplicateCommandsIgnored;
                    }
                }
            }
            catch (Exception ex1)
            {
                // If LoadCommands throws, its result is never assigned, so mbCommandsLoaded
                // remains false from the reset above.
                string stringOut = $"Error Loading Commands: ";
                cLogger.OutError(sMethod, stringOut, ex1, false, eLogInfoType.ERROR,
                    new clsLogLevel(eLogInfoOutput.FILE_ONLY, eLogInfoOutput.BOTH_FILE_AND_SCREEN, eLogInfoOutput.BOTH_FILE_AND_SCREEN));
            }
        }

        /// <summary>
        /// Load up the package for the specified version packaging.. 
        /// </summary>
        /// <param name="Product"></param>
        public void LoadAllVersions(ProductSelected Product)
        {
            // dVersionMaps is replaced before LoadVersions runs. mbVersionsLoaded is assigned only
            // from its return value, so if LoadVersions throws, the flag keeps its earlier value
            // while the map is already empty.
            string sMethod = MethodBase.GetCurrentMethod().Name;
            try
            {
                dVersionMaps = new Dictionary<string, string>();
                mbVersionsLoaded = LoadVersions(Product, ref dVersionMaps, ref msLoadedVersionFile, cLogger,
                    ref miDuplicateVersionsIgnored, boolExpertMode);
            }
            catch (Exception ex1)
            {
                // process output/logging for this error..
                string stringOut = $"Error Loading Versions ";
                cLogger.OutError(sMethod, stringOut, ex1, false, eLogInfoType.ERROR,
                    new clsLogLevel(eLogInfoOutput.FILE_ONLY, eLogInfoOutput.BOTH_FILE_AND_SCREEN, eLogInfoOutput.BOTH_FILE_AND_SCREEN));
            }
        }

        /// <summary>
        /// The burn-cycle counter is always written. The port is written only when it is non-empty,
        /// so an empty msLastPort never erases a stored port.
        /// </summary>
        public void SaveAllSettings()
        {
            string sMethod = MethodBase.GetCurrentMethod().Name;

            string sFileName = INI.GetApplicationIniFilePath();

            if (msLastPort.Length > 0) INI.WriteINIValue("Main", "LastCOMPort", msLastPort, sFileName);
            INI.WriteINIValue("Main", "LifetimeBurnCycles", miLifetimeBurnCycles.ToString(), sFileName);
        }
        private void serialPort1_DataReceived(object sender, System.IO.Ports.SerialDataReceivedEventArgs e)
        {
            // The lock keeps this append from interleaving with code elsewhere that takes or
            // clears baBuffer1 under the same lock.
            lock (SerialPort_Locker)
            {
                try
                {
                    // return a filled array of what has been received
                    int iBytesAvailabe = serialPort1.BytesToRead;
                    byte[] baReceived = new byte[iBytesAvailabe];

                    serialPort1.Read(baReceived, 0, iBytesAvailabe);
                    // New bytes are appended after any bytes still waiting. For example, 10 unread
                    // bytes plus 5 new ones give a 15-byte buffer in arrival order.
                    if (baBuffer1.Length != 0)
                    {
                        // merge previous data in buffer that has not been read in (should not happen, but is protecting data..), with the new stuff...
                        byte[] baMergeInto = new byte[baBuffer1.Length];
                        baBuffer1.CopyTo(baMergeInto, 0);
                        baBuffer1 = new byte[iBytesAvailabe + baBuffer1.Length];
                        baBuffer1 = UTIL.ByteArrayConcatenate(baMergeInto, baReceived);
                    }
                    else
                    {
                        // all there is in the buffer is loaded..
                        baBuffer1 = new byte[iBytesAvailabe];
                        baReceived.CopyTo(baBuffer1, 0);
                    }
                    // guards against a runaway buffer when the serial port misbehaves
                    if (baBuffer1.Length > serialPort1.ReadBufferSize)
                    {
                        baBuffer1 = new byte[0];
                    }
                }
                catch { }
            }


        }
        /// <summary>
        /// Sends one command through sPort by pointing msLastPort at it for the SendCommand call,
        /// then restoring the caller's port. Example: msLastPort "COM3", sPort "COM7". SendCommand
        /// runs with "COM7". If it changes the port to "COM9", lsOut gets "Before: COM7, After:
        /// COM9", SaveAllSettings stores COM9 in the INI, and msLastPort goes back to "COM3".
        /// </summary>
        private bool SendCommandViaPort(ref clsOutputInfoForCommand cInfo, string sPort, clsCommand cCmd, string sValue, string stringCaller,
            ref byte[] baResponse, ref byte[] baTransmit, bool boolWrite,
            ref List<string> lsOut)
        {

            // mechanism to send commands via a specific port rather than open another port for it;
            string sPortHold = msLastPort;
            msLastPort = sPort;
            bool res = SendCommand(ref cInfo, cCmd, sValue, stringCaller, ref baResponse, ref baTransmit, boolWrite, ref lsOut);
            if (msLastPort != sPort)
            {
                // send command has changed it for some reason.. can;t put a message back anymore..
                lsOut.Add($"LastPort Changed, Before: {sPort}, After: {msLastPort}");
                // This saves while msLastPort still holds the value SendCommand set, so the INI
                // gets that port rather than the restored one.
                SaveAllSettings();
            }
            msLastPort = sPortHold; // reset this
            return res;
        }
        
    }

}
