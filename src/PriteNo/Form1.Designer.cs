using System;
using System.Drawing;
using System.Windows.Forms;

namespace PriteNo
{
    partial class Form1
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ButtonExit = new Button();
            label_Port = new Label();
            labelPort = new Label();
            label_Device = new Label();
            labelDevice = new Label();
            labelVersionNew = new Label();
            label_VersionNew = new Label();
            labelVersionCurrent = new Label();
            label_VersionCurrent = new Label();
            listOutput = new ListBox();
            timer1 = new System.Windows.Forms.Timer(components);
            serialPort1 = new System.IO.Ports.SerialPort(components);
            ButtonCOMPorts = new Button();
            ButtonViewLogFle = new Button();
            textInput = new TextBox();
            ButtonSaveSettings = new Button();
            ButtonLoadSettings = new Button();
            ButtonOpenSettings = new Button();
            ButtonOpenCommands = new Button();
            ButtonLoadCommands = new Button();
            ButtonWriteCalOn = new Button();
            ButtonResetSoft = new Button();
            ButtonSendDampingConfiguration = new Button();
            buttonExpert = new Button();
            ButtonUpdateTransmitter = new Button();
            labelResult = new Label();
            label_01_INIT = new Label();
            label_02_SOFTWARE = new Label();
            label_03_PROGRAMMER = new Label();
            label_06_FIRMWAREFILE = new Label();
            label_05_TARGET = new Label();
            label_04_COMPORT = new Label();
            label_12_CONFIRMSETTINGS = new Label();
            label_11_POSTBURNEXPORTSETTINGS = new Label();
            label_10_RESTORESETTINGS = new Label();
            label_09_NEWUPGRADESETTINGS = new Label();
            label_08_BURN = new Label();
            label_07_ARCHIVESETTINGS = new Label();
            label18a = new Label();
            label17a = new Label();
            label16a = new Label();
            label15 = new Label();
            label14 = new Label();
            label13 = new Label();
            buttonTestComms = new Button();
            buttonCancelBurn = new Button();
            buttonPauseUpdate = new Button();
            labelDuration = new Label();
            label_Duration = new Label();
            timer2 = new System.Windows.Forms.Timer(components);
            label_Cycles = new Label();
            labelCycles = new Label();
            labelControlClick = new Label();
            buttonBurnFirmware = new Button();
            buttonCompareSettings = new Button();
            buttonLoadVersionsFile = new Button();
            buttonOpenVersionsFile = new Button();
            buttonUpdateSensor = new Button();
            buttonVerifySettingsInFile = new Button();
            labelSensorVersion = new Label();
            label_SensorVersion = new Label();
            labelSerialNumber = new Label();
            label_SerialNumber = new Label();
            ButtonUpdateFT = new Button();
            ButtonToggleLCDSetting = new Button();
            ButtonMainMenu = new Button();
            TimerAutoStart = new System.Windows.Forms.Timer(components);
            labelFirmwareFile = new Label();
            label_FirmwareFile = new Label();
            SuspendLayout();
            // 
            // ButtonExit
            // 
            ButtonExit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            ButtonExit.Location = new System.Drawing.Point(8, 501);
            ButtonExit.Name = "ButtonExit";
            ButtonExit.Size = new System.Drawing.Size(100, 35);
            ButtonExit.TabIndex = 1;
            ButtonExit.Tag = "";
            ButtonExit.Text = "Exit";
            ButtonExit.UseVisualStyleBackColor = true;
            ButtonExit.Click += new System.EventHandler(ButtonExit_Click);
            // 
            // label_Port
            // 
            label_Port.Location = new System.Drawing.Point(191, 7);
            label_Port.Name = "label_Port";
            label_Port.Size = new System.Drawing.Size(85, 13);
            label_Port.TabIndex = 2;
            label_Port.Tag = "";
            label_Port.Text = "Port: ";
            label_Port.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            label_Port.Click += new System.EventHandler(LabelBurnProcessStatus_Click);
            // 
            // labelPort
            // 
            labelPort.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            labelPort.Location = new System.Drawing.Point(276, 7);
            labelPort.Name = "labelPort";
            labelPort.Size = new System.Drawing.Size(130, 13);
            labelPort.TabIndex = 3;
            labelPort.Tag = "";
            labelPort.Text = "P O R T ";
            labelPort.Click += new System.EventHandler(LabelBurnProcessStatus_Click);
            // 
            // label_Device
            // 
            label_Device.Location = new System.Drawing.Point(191, 20);
            label_Device.Name = "label_Device";
            label_Device.Size = new System.Drawing.Size(85, 13);
            label_Device.TabIndex = 4;
            label_Device.Tag = "";
            label_Device.Text = "Device: ";
            label_Device.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            label_Device.Click += new System.EventHandler(LabelBurnProcessStatus_Click);
            // 
            // labelDevice
            // 
            labelDevice.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            labelDevice.Location = new System.Drawing.Point(276, 20);
            labelDevice.Name = "labelDevice";
            labelDevice.Size = new System.Drawing.Size(130, 13);
            labelDevice.TabIndex = 5;
            labelDevice.Tag = "";
            labelDevice.Text = "D E V I C E";
            labelDevice.Click += new System.EventHandler(LabelBurnProcessStatus_Click);
            // 
            // labelVersionNew
            // 
            labelVersionNew.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            labelVersionNew.Location = new System.Drawing.Point(276, 72);
            labelVersionNew.Name = "labelVersionNew";
            labelVersionNew.Size = new System.Drawing.Size(130, 13);
            labelVersionNew.TabIndex = 9;
            labelVersionNew.Tag = "";
            labelVersionNew.Text = "V E R S I O N";
            labelVersionNew.Click += new System.EventHandler(LabelBurnProcessStatus_Click);
            // 
            // label_VersionNew
            // 
            label_VersionNew.Location = new System.Drawing.Point(191, 72);
            label_VersionNew.Name = "label_VersionNew";
            label_VersionNew.Size = new System.Drawing.Size(85, 13);
            label_VersionNew.TabIndex = 8;
            label_VersionNew.Tag = "";
            label_VersionNew.Text = "New Version: ";
            label_VersionNew.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            label_VersionNew.Click += new System.EventHandler(LabelBurnProcessStatus_Click);
            // 
            // labelVersionCurrent
            // 
            labelVersionCurrent.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            labelVersionCurrent.Location = new System.Drawing.Point(276, 46);
            labelVersionCurrent.Name = "labelVersionCurrent";
            labelVersionCurrent.Size = new System.Drawing.Size(130, 13);
            labelVersionCurrent.TabIndex = 7;
            labelVersionCurrent.Tag = "";
            labelVersionCurrent.Text = "V E R S I O N";
            labelVersionCurrent.Click += new System.EventHandler(LabelBurnProcessStatus_Click);
            // 
            // label_VersionCurrent
            // 
            label_VersionCurrent.Location = new System.Drawing.Point(191, 46);
            label_VersionCurrent.Name = "label_VersionCurrent";
            label_VersionCurrent.Size = new System.Drawing.Size(85, 13);
            label_VersionCurrent.TabIndex = 6;
            label_VersionCurrent.Tag = "";
            label_VersionCurrent.Text = "Current Version: ";
            label_VersionCurrent.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            label_VersionCurrent.Click += new System.EventHandler(LabelBurnProcessStatus_Click);
            // 
            // listOutput
            // 
            listOutput.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            listOutput.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            listOutput.FormattingEnabled = true;
            listOutput.HorizontalScrollbar = true;
            listOutput.ItemHeight = 14;
            listOutput.Location = new System.Drawing.Point(118, 132);
            listOutput.Name = "listOutput";
            listOutput.ScrollAlwaysVisible = true;
            listOutput.Size = new System.Drawing.Size(503, 396);
            listOutput.TabIndex = 11;
            // 
            // timer1
            // 
            timer1.Interval = 1000;
            timer1.Tick += new System.EventHandler(timer1_Tick);
            // 
            // serialPort1
            // 
            serialPort1.PortName = "COM5";
            serialPort1.DataReceived += new System.IO.Ports.SerialDataReceivedEventHandler(serialPort1_DataReceived);
            // 
            // ButtonCOMPorts
            // 
            ButtonCOMPorts.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            ButtonCOMPorts.Location = new System.Drawing.Point(627, 132);
            ButtonCOMPorts.Name = "ButtonCOMPorts";
            ButtonCOMPorts.Size = new System.Drawing.Size(71, 28);
            ButtonCOMPorts.TabIndex = 12;
            ButtonCOMPorts.Tag = "expert";
            ButtonCOMPorts.Text = "Ports";
            ButtonCOMPorts.UseVisualStyleBackColor = true;
            ButtonCOMPorts.Visible = false;
            ButtonCOMPorts.Click += new System.EventHandler(ButtonCOMPorts_Click);
            // 
            // ButtonViewLogFle
            // 
            ButtonViewLogFle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            ButtonViewLogFle.Location = new System.Drawing.Point(8, 427);
            ButtonViewLogFle.Name = "ButtonViewLogFle";
            ButtonViewLogFle.Size = new System.Drawing.Size(100, 35);
            ButtonViewLogFle.TabIndex = 14;
            ButtonViewLogFle.Tag = "";
            ButtonViewLogFle.Text = "Log File";
            ButtonViewLogFle.UseVisualStyleBackColor = true;
            ButtonViewLogFle.Click += new System.EventHandler(ButtonViewLogFle_Click);
            // 
            // textInput
            // 
            textInput.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            textInput.Font = new System.Drawing.Font("Courier New", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            textInput.Location = new System.Drawing.Point(627, 502);
            textInput.Name = "textInput";
            textInput.Size = new System.Drawing.Size(147, 26);
            textInput.TabIndex = 16;
            textInput.Tag = "expert";
            textInput.Text = " ";
            textInput.Visible = false;
            textInput.KeyPress += new KeyPressEventHandler(TextInput_KeyPress);
            // 
            // ButtonSaveSettings
            // 
            ButtonSaveSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            ButtonSaveSettings.Location = new System.Drawing.Point(627, 282);
            ButtonSaveSettings.Name = "ButtonSaveSettings";
            ButtonSaveSettings.Size = new System.Drawing.Size(147, 28);
            ButtonSaveSettings.TabIndex = 17;
            ButtonSaveSettings.Tag = "expert";
            ButtonSaveSettings.Text = "Save Settings to File";
            ButtonSaveSettings.UseVisualStyleBackColor = true;
            ButtonSaveSettings.Visible = false;
            ButtonSaveSettings.Click += new System.EventHandler(ButtonSaveSettings_Click);
            // 
            // ButtonLoadSettings
            // 
            ButtonLoadSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            ButtonLoadSettings.Location = new System.Drawing.Point(627, 312);
            ButtonLoadSettings.Name = "ButtonLoadSettings";
            ButtonLoadSettings.Size = new System.Drawing.Size(147, 28);
            ButtonLoadSettings.TabIndex = 18;
            ButtonLoadSettings.Tag = "expert";
            ButtonLoadSettings.Text = "Write Settings from File";
            ButtonLoadSettings.UseVisualStyleBackColor = true;
            ButtonLoadSettings.Visible = false;
            ButtonLoadSettings.Click += new System.EventHandler(ButtonLoadSettings_Click);
            // 
            // ButtonOpenSettings
            // 
            ButtonOpenSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            ButtonOpenSettings.Location = new System.Drawing.Point(627, 342);
            ButtonOpenSettings.Name = "ButtonOpenSettings";
            ButtonOpenSettings.Size = new System.Drawing.Size(147, 28);
            ButtonOpenSettings.TabIndex = 19;
            ButtonOpenSettings.Tag = "expert";
            ButtonOpenSettings.Text = "Open Settings File";
            ButtonOpenSettings.UseVisualStyleBackColor = true;
            ButtonOpenSettings.Visible = false;
            ButtonOpenSettings.Click += new System.EventHandler(ButtonOpenSettings_Click);
            // 
            // ButtonOpenCommands
            // 
            ButtonOpenCommands.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            ButtonOpenCommands.Location = new System.Drawing.Point(627, 222);
            ButtonOpenCommands.Name = "ButtonOpenCommands";
            ButtonOpenCommands.Size = new System.Drawing.Size(71, 28);
            ButtonOpenCommands.TabIndex = 22;
            ButtonOpenCommands.Tag = "expert";
            ButtonOpenCommands.Text = "Open Cmds";
            ButtonOpenCommands.UseVisualStyleBackColor = true;
            ButtonOpenCommands.Visible = false;
            ButtonOpenCommands.Click += new System.EventHandler(ButtonOpenCommands_Click);
            // 
            // ButtonLoadCommands
            // 
            ButtonLoadCommands.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            ButtonLoadCommands.Location = new System.Drawing.Point(703, 222);
            ButtonLoadCommands.Name = "ButtonLoadCommands";
            ButtonLoadCommands.Size = new System.Drawing.Size(71, 28);
            ButtonLoadCommands.TabIndex = 25;
            ButtonLoadCommands.Tag = "expert";
            ButtonLoadCommands.Text = "Load Cmds";
            ButtonLoadCommands.UseVisualStyleBackColor = true;
            ButtonLoadCommands.Visible = false;
            ButtonLoadCommands.Click += new System.EventHandler(ButtonLoadCommands_Click);
            // 
            // ButtonWriteCalOn
            // 
            ButtonWriteCalOn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            ButtonWriteCalOn.Location = new System.Drawing.Point(627, 162);
            ButtonWriteCalOn.Name = "ButtonWriteCalOn";
            ButtonWriteCalOn.Size = new System.Drawing.Size(71, 28);
            ButtonWriteCalOn.TabIndex = 26;
            ButtonWriteCalOn.Tag = "expert";
            ButtonWriteCalOn.Text = "Cal.On";
            ButtonWriteCalOn.UseVisualStyleBackColor = true;
            ButtonWriteCalOn.Visible = false;
            ButtonWriteCalOn.Click += new System.EventHandler(ButtonWriteCalOn_Click);
            // 
            // ButtonResetSoft
            // 
            ButtonResetSoft.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            ButtonResetSoft.Location = new System.Drawing.Point(703, 162);
            ButtonResetSoft.Name = "ButtonResetSoft";
            ButtonResetSoft.Size = new System.Drawing.Size(71, 28);
            ButtonResetSoft.TabIndex = 27;
            ButtonResetSoft.Tag = "expert";
            ButtonResetSoft.Text = "ResetSoft";
            ButtonResetSoft.UseVisualStyleBackColor = true;
            ButtonResetSoft.Visible = false;
            ButtonResetSoft.Click += new System.EventHandler(ButtonResetSoft_Click);
            // 
            // ButtonSendDampingConfiguration
            // 
            ButtonSendDampingConfiguration.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            ButtonSendDampingConfiguration.Location = new System.Drawing.Point(627, 372);
            ButtonSendDampingConfiguration.Name = "ButtonSendDampingConfiguration";
            ButtonSendDampingConfiguration.Size = new System.Drawing.Size(147, 28);
            ButtonSendDampingConfiguration.TabIndex = 28;
            ButtonSendDampingConfiguration.Tag = "expert";
            ButtonSendDampingConfiguration.Text = "Send Damping Cmds";
            ButtonSendDampingConfiguration.UseVisualStyleBackColor = true;
            ButtonSendDampingConfiguration.Visible = false;
            ButtonSendDampingConfiguration.Click += new System.EventHandler(ButtonSendDampingConfiguration_Click);
            // 
            // buttonExpert
            // 
            buttonExpert.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            buttonExpert.ForeColor = System.Drawing.SystemColors.ControlText;
            buttonExpert.Location = new System.Drawing.Point(8, 390);
            buttonExpert.Name = "buttonExpert";
            buttonExpert.Size = new System.Drawing.Size(100, 35);
            buttonExpert.TabIndex = 29;
            buttonExpert.Tag = "";
            buttonExpert.Text = "Expert Mode";
            buttonExpert.UseVisualStyleBackColor = true;
            buttonExpert.Visible = false;
            buttonExpert.Click += new System.EventHandler(ButtonExpert_Click);
            // 
            // ButtonUpdateTransmitter
            // 
            ButtonUpdateTransmitter.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            ButtonUpdateTransmitter.Location = new System.Drawing.Point(8, 10);
            ButtonUpdateTransmitter.Name = "ButtonUpdateTransmitter";
            ButtonUpdateTransmitter.Size = new System.Drawing.Size(162, 114);
            ButtonUpdateTransmitter.TabIndex = 30;
            ButtonUpdateTransmitter.Tag = "";
            ButtonUpdateTransmitter.Text = "Update Transmitter";
            ButtonUpdateTransmitter.UseVisualStyleBackColor = true;
            ButtonUpdateTransmitter.Click += new System.EventHandler(ButtonUpdateTransmitter_Click);
            // 
            // labelResult
            // 
            labelResult.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            labelResult.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            labelResult.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            labelResult.Location = new System.Drawing.Point(512, 9);
            labelResult.Name = "labelResult";
            labelResult.Size = new System.Drawing.Size(261, 115);
            labelResult.TabIndex = 32;
            labelResult.Tag = "";
            labelResult.Text = "FAILED";
            labelResult.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            labelResult.Visible = false;
            // 
            // label_01_INIT
            // 
            label_01_INIT.BackColor = Color.Fuchsia;
            label_01_INIT.BorderStyle = BorderStyle.FixedSingle;
            label_01_INIT.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            label_01_INIT.Location = new System.Drawing.Point(8, 132);
            label_01_INIT.Name = "label_01_INIT";
            label_01_INIT.Size = new System.Drawing.Size(100, 18);
            label_01_INIT.TabIndex = 33;
            label_01_INIT.Tag = "";
            label_01_INIT.Text = "INIT";
            // 
            // label_02_SOFTWARE
            // 
            label_02_SOFTWARE.BackColor = Color.Fuchsia;
            label_02_SOFTWARE.BorderStyle = BorderStyle.FixedSingle;
            label_02_SOFTWARE.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            label_02_SOFTWARE.Location = new System.Drawing.Point(8, 152);
            label_02_SOFTWARE.Name = "label_02_SOFTWARE";
            label_02_SOFTWARE.Size = new System.Drawing.Size(100, 18);
            label_02_SOFTWARE.TabIndex = 34;
            label_02_SOFTWARE.Tag = "";
            label_02_SOFTWARE.Text = "SOFTWARE";
            // 
            // label_03_PROGRAMMER
            // 
            label_03_PROGRAMMER.BackColor = Color.Fuchsia;
            label_03_PROGRAMMER.BorderStyle = BorderStyle.FixedSingle;
            label_03_PROGRAMMER.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            label_03_PROGRAMMER.Location = new System.Drawing.Point(8, 172);
            label_03_PROGRAMMER.Name = "label_03_PROGRAMMER";
            label_03_PROGRAMMER.Size = new System.Drawing.Size(100, 18);
            label_03_PROGRAMMER.TabIndex = 35;
            label_03_PROGRAMMER.Tag = "";
            label_03_PROGRAMMER.Text = "TOOL";
            // 
            // label_06_FIRMWAREFILE
            // 
            label_06_FIRMWAREFILE.BackColor = Color.Fuchsia;
            label_06_FIRMWAREFILE.BorderStyle = BorderStyle.FixedSingle;
            label_06_FIRMWAREFILE.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            label_06_FIRMWAREFILE.Location = new System.Drawing.Point(8, 232);
            label_06_FIRMWAREFILE.Name = "label_06_FIRMWAREFILE";
            label_06_FIRMWAREFILE.Size = new System.Drawing.Size(100, 18);
            label_06_FIRMWAREFILE.TabIndex = 38;
            label_06_FIRMWAREFILE.Tag = "";
            label_06_FIRMWAREFILE.Text = "FIRMWARE";
            // 
            // label_05_TARGET
            // 
            label_05_TARGET.BackColor = Color.Fuchsia;
            label_05_TARGET.BorderStyle = BorderStyle.FixedSingle;
            label_05_TARGET.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            label_05_TARGET.Location = new System.Drawing.Point(8, 212);
            label_05_TARGET.Name = "label_05_TARGET";
            label_05_TARGET.Size = new System.Drawing.Size(100, 18);
            label_05_TARGET.TabIndex = 37;
            label_05_TARGET.Tag = "";
            label_05_TARGET.Text = "DEVICE";
            // 
            // label_04_COMPORT
            // 
            label_04_COMPORT.BackColor = Color.Fuchsia;
            label_04_COMPORT.BorderStyle = BorderStyle.FixedSingle;
            label_04_COMPORT.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            label_04_COMPORT.Location = new System.Drawing.Point(8, 192);
            label_04_COMPORT.Name = "label_04_COMPORT";
            label_04_COMPORT.Size = new System.Drawing.Size(100, 18);
            label_04_COMPORT.TabIndex = 36;
            label_04_COMPORT.Tag = "";
            label_04_COMPORT.Text = "COM PORT";
            // 
            // label_12_CONFIRMSETTINGS
            // 
            label_12_CONFIRMSETTINGS.BackColor = Color.Fuchsia;
            label_12_CONFIRMSETTINGS.BorderStyle = BorderStyle.FixedSingle;
            label_12_CONFIRMSETTINGS.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            label_12_CONFIRMSETTINGS.Location = new System.Drawing.Point(8, 352);
            label_12_CONFIRMSETTINGS.Name = "label_12_CONFIRMSETTINGS";
            label_12_CONFIRMSETTINGS.Size = new System.Drawing.Size(100, 18);
            label_12_CONFIRMSETTINGS.TabIndex = 44;
            label_12_CONFIRMSETTINGS.Tag = "";
            label_12_CONFIRMSETTINGS.Text = "VERIFY";
            // 
            // label_11_POSTBURNEXPORTSETTINGS
            // 
            label_11_POSTBURNEXPORTSETTINGS.BackColor = Color.Fuchsia;
            label_11_POSTBURNEXPORTSETTINGS.BorderStyle = BorderStyle.FixedSingle;
            label_11_POSTBURNEXPORTSETTINGS.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            label_11_POSTBURNEXPORTSETTINGS.Location = new System.Drawing.Point(8, 332);
            label_11_POSTBURNEXPORTSETTINGS.Name = "label_11_POSTBURNEXPORTSETTINGS";
            label_11_POSTBURNEXPORTSETTINGS.Size = new System.Drawing.Size(100, 18);
            label_11_POSTBURNEXPORTSETTINGS.TabIndex = 43;
            label_11_POSTBURNEXPORTSETTINGS.Tag = "";
            label_11_POSTBURNEXPORTSETTINGS.Text = "EXPORT";
            // 
            // label_10_RESTORESETTINGS
            // 
            label_10_RESTORESETTINGS.BackColor = Color.Fuchsia;
            label_10_RESTORESETTINGS.BorderStyle = BorderStyle.FixedSingle;
            label_10_RESTORESETTINGS.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            label_10_RESTORESETTINGS.Location = new System.Drawing.Point(8, 312);
            label_10_RESTORESETTINGS.Name = "label_10_RESTORESETTINGS";
            label_10_RESTORESETTINGS.Size = new System.Drawing.Size(100, 18);
            label_10_RESTORESETTINGS.TabIndex = 42;
            label_10_RESTORESETTINGS.Tag = "";
            label_10_RESTORESETTINGS.Text = "RESTORE";
            // 
            // label_09_NEWUPGRADESETTINGS
            // 
            label_09_NEWUPGRADESETTINGS.BackColor = Color.Fuchsia;
            label_09_NEWUPGRADESETTINGS.BorderStyle = BorderStyle.FixedSingle;
            label_09_NEWUPGRADESETTINGS.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            label_09_NEWUPGRADESETTINGS.Location = new System.Drawing.Point(8, 292);
            label_09_NEWUPGRADESETTINGS.Name = "label_09_NEWUPGRADESETTINGS";
            label_09_NEWUPGRADESETTINGS.Size = new System.Drawing.Size(100, 18);
            label_09_NEWUPGRADESETTINGS.TabIndex = 41;
            label_09_NEWUPGRADESETTINGS.Tag = "";
            label_09_NEWUPGRADESETTINGS.Text = "UPDATE";
            // 
            // label_08_BURN
            // 
            label_08_BURN.BackColor = Color.Fuchsia;
            label_08_BURN.BorderStyle = BorderStyle.FixedSingle;
            label_08_BURN.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            label_08_BURN.Location = new System.Drawing.Point(8, 272);
            label_08_BURN.Name = "label_08_BURN";
            label_08_BURN.Size = new System.Drawing.Size(100, 18);
            label_08_BURN.TabIndex = 40;
            label_08_BURN.Tag = "";
            label_08_BURN.Text = "BURN";
            // 
            // label_07_ARCHIVESETTINGS
            // 
            label_07_ARCHIVESETTINGS.BackColor = Color.Fuchsia;
            label_07_ARCHIVESETTINGS.BorderStyle = BorderStyle.FixedSingle;
            label_07_ARCHIVESETTINGS.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            label_07_ARCHIVESETTINGS.Location = new System.Drawing.Point(8, 252);
            label_07_ARCHIVESETTINGS.Name = "label_07_ARCHIVESETTINGS";
            label_07_ARCHIVESETTINGS.Size = new System.Drawing.Size(100, 18);
            label_07_ARCHIVESETTINGS.TabIndex = 39;
            label_07_ARCHIVESETTINGS.Tag = "";
            label_07_ARCHIVESETTINGS.Text = "ARCHIVE";
            // 
            // label18a
            // 
            label18a.BackColor = Color.Magenta;
            label18a.BorderStyle = BorderStyle.FixedSingle;
            label18a.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            label18a.Location = new System.Drawing.Point(8, 458);
            label18a.Name = "label18a";
            label18a.Size = new System.Drawing.Size(80, 18);
            label18a.TabIndex = 50;
            label18a.Tag = "";
            label18a.Text = "P O R T ";
            label18a.Visible = false;
            // 
            // label17a
            // 
            label17a.BackColor = Color.Magenta;
            label17a.BorderStyle = BorderStyle.FixedSingle;
            label17a.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            label17a.Location = new System.Drawing.Point(8, 441);
            label17a.Name = "label17a";
            label17a.Size = new System.Drawing.Size(80, 18);
            label17a.TabIndex = 49;
            label17a.Tag = "";
            label17a.Text = "P O R T ";
            label17a.Visible = false;
            // 
            // label16a
            // 
            label16a.BackColor = Color.Magenta;
            label16a.BorderStyle = BorderStyle.FixedSingle;
            label16a.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            label16a.Location = new System.Drawing.Point(8, 424);
            label16a.Name = "label16a";
            label16a.Size = new System.Drawing.Size(80, 18);
            label16a.TabIndex = 48;
            label16a.Tag = "";
            label16a.Text = "P O R T ";
            label16a.Visible = false;
            // 
            // label15
            // 
            label15.BackColor = Color.Magenta;
            label15.BorderStyle = BorderStyle.FixedSingle;
            label15.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            label15.Location = new System.Drawing.Point(8, 407);
            label15.Name = "label15";
            label15.Size = new System.Drawing.Size(80, 18);
            label15.TabIndex = 47;
            label15.Tag = "";
            label15.Text = "P O R T ";
            label15.Visible = false;
            // 
            // label14
            // 
            label14.BackColor = Color.Magenta;
            label14.BorderStyle = BorderStyle.FixedSingle;
            label14.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            label14.Location = new System.Drawing.Point(8, 390);
            label14.Name = "label14";
            label14.Size = new System.Drawing.Size(80, 18);
            label14.TabIndex = 46;
            label14.Tag = "";
            label14.Text = "P O R T ";
            label14.Visible = false;
            // 
            // label13
            // 
            label13.BackColor = Color.Fuchsia;
            label13.BorderStyle = BorderStyle.FixedSingle;
            label13.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            label13.Location = new System.Drawing.Point(8, 372);
            label13.Name = "label13";
            label13.Size = new System.Drawing.Size(80, 18);
            label13.TabIndex = 45;
            label13.Tag = "";
            label13.Text = "PORT";
            label13.Visible = false;
            // 
            // buttonTestComms
            // 
            buttonTestComms.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            buttonTestComms.Location = new System.Drawing.Point(627, 192);
            buttonTestComms.Name = "buttonTestComms";
            buttonTestComms.Size = new System.Drawing.Size(147, 28);
            buttonTestComms.TabIndex = 51;
            buttonTestComms.Tag = "expert";
            buttonTestComms.Text = "Communication Test";
            buttonTestComms.UseVisualStyleBackColor = true;
            buttonTestComms.Visible = false;
            buttonTestComms.Click += new System.EventHandler(ButtonTestComms_Click);
            // 
            // buttonCancelBurn
            // 
            buttonCancelBurn.Enabled = false;
            buttonCancelBurn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            buttonCancelBurn.Location = new System.Drawing.Point(423, 10);
            buttonCancelBurn.Name = "buttonCancelBurn";
            buttonCancelBurn.Size = new System.Drawing.Size(83, 54);
            buttonCancelBurn.TabIndex = 52;
            buttonCancelBurn.Tag = "";
            buttonCancelBurn.Text = "Cancel Update";
            buttonCancelBurn.UseVisualStyleBackColor = true;
            buttonCancelBurn.Visible = false;
            buttonCancelBurn.Click += new System.EventHandler(ButtonCancelBurn_Click);
            // 
            // buttonPauseUpdate
            // 
            buttonPauseUpdate.Enabled = false;
            buttonPauseUpdate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            buttonPauseUpdate.Location = new System.Drawing.Point(423, 70);
            buttonPauseUpdate.Name = "buttonPauseUpdate";
            buttonPauseUpdate.Size = new System.Drawing.Size(83, 54);
            buttonPauseUpdate.TabIndex = 53;
            buttonPauseUpdate.Tag = "";
            buttonPauseUpdate.Text = "Pause Update";
            buttonPauseUpdate.UseVisualStyleBackColor = true;
            buttonPauseUpdate.Visible = false;
            buttonPauseUpdate.Click += new System.EventHandler(ButtonPauseUpdate_Click);
            // 
            // labelDuration
            // 
            labelDuration.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            labelDuration.Location = new System.Drawing.Point(276, 98);
            labelDuration.Name = "labelDuration";
            labelDuration.Size = new System.Drawing.Size(130, 13);
            labelDuration.TabIndex = 55;
            labelDuration.Tag = "";
            labelDuration.Text = "D U R A T I O N";
            labelDuration.Click += new System.EventHandler(LabelBurnProcessStatus_Click);
            // 
            // label_Duration
            // 
            label_Duration.Location = new System.Drawing.Point(191, 98);
            label_Duration.Name = "label_Duration";
            label_Duration.Size = new System.Drawing.Size(85, 13);
            label_Duration.TabIndex = 54;
            label_Duration.Tag = "";
            label_Duration.Text = "Duration: ";
            label_Duration.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            label_Duration.Click += new System.EventHandler(LabelBurnProcessStatus_Click);
            // 
            // timer2
            // 
            timer2.Interval = 1000;
            timer2.Tick += new System.EventHandler(Timer2_Tick);
            // 
            // label_Cycles
            // 
            label_Cycles.Location = new System.Drawing.Point(191, 111);
            label_Cycles.Name = "label_Cycles";
            label_Cycles.Size = new System.Drawing.Size(85, 13);
            label_Cycles.TabIndex = 56;
            label_Cycles.Tag = "";
            label_Cycles.Text = "Cycles: ";
            label_Cycles.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            label_Cycles.Click += new System.EventHandler(LabelBurnProcessStatus_Click);
            // 
            // labelCycles
            // 
            labelCycles.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            labelCycles.Location = new System.Drawing.Point(276, 111);
            labelCycles.Name = "labelCycles";
            labelCycles.Size = new System.Drawing.Size(130, 13);
            labelCycles.TabIndex = 57;
            labelCycles.Tag = "";
            labelCycles.Text = "1 2 3 : 4 5 6";
            labelCycles.Click += new System.EventHandler(LabelBurnProcessStatus_Click);
            // 
            // labelControlClick
            // 
            labelControlClick.BackColor = Color.Transparent;
            labelControlClick.Font = new System.Drawing.Font("Microsoft Sans Serif", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            labelControlClick.Location = new System.Drawing.Point(176, 9);
            labelControlClick.Name = "labelControlClick";
            labelControlClick.Size = new System.Drawing.Size(226, 141);
            labelControlClick.TabIndex = 58;
            labelControlClick.Tag = "";
            labelControlClick.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            labelControlClick.Click += new System.EventHandler(LabelBurnProcessStatus_Click);
            // 
            // buttonBurnFirmware
            // 
            buttonBurnFirmware.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            buttonBurnFirmware.Location = new System.Drawing.Point(627, 432);
            buttonBurnFirmware.Name = "buttonBurnFirmware";
            buttonBurnFirmware.Size = new System.Drawing.Size(147, 28);
            buttonBurnFirmware.TabIndex = 59;
            buttonBurnFirmware.Tag = "";
            buttonBurnFirmware.Text = "Burm Firmware";
            buttonBurnFirmware.UseVisualStyleBackColor = true;
            buttonBurnFirmware.Visible = false;
            buttonBurnFirmware.Click += new System.EventHandler(ButtonBurnFirmware_Click);
            // 
            // buttonCompareSettings
            // 
            buttonCompareSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            buttonCompareSettings.Location = new System.Drawing.Point(627, 462);
            buttonCompareSettings.Name = "buttonCompareSettings";
            buttonCompareSettings.Size = new System.Drawing.Size(147, 28);
            buttonCompareSettings.TabIndex = 60;
            buttonCompareSettings.Tag = "";
            buttonCompareSettings.Text = "Compare Settings";
            buttonCompareSettings.UseVisualStyleBackColor = true;
            buttonCompareSettings.Visible = false;
            buttonCompareSettings.Click += new System.EventHandler(ButtonCompareSettings_Click);
            // 
            // buttonLoadVersionsFile
            // 
            buttonLoadVersionsFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            buttonLoadVersionsFile.Location = new System.Drawing.Point(703, 252);
            buttonLoadVersionsFile.Name = "buttonLoadVersionsFile";
            buttonLoadVersionsFile.Size = new System.Drawing.Size(71, 28);
            buttonLoadVersionsFile.TabIndex = 62;
            buttonLoadVersionsFile.Tag = "expert";
            buttonLoadVersionsFile.Text = "Load Vers";
            buttonLoadVersionsFile.UseVisualStyleBackColor = true;
            buttonLoadVersionsFile.Visible = false;
            buttonLoadVersionsFile.Click += new System.EventHandler(ButtonLoadVersionsFile_Click);
            // 
            // buttonOpenVersionsFile
            // 
            buttonOpenVersionsFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            buttonOpenVersionsFile.Location = new System.Drawing.Point(627, 252);
            buttonOpenVersionsFile.Name = "buttonOpenVersionsFile";
            buttonOpenVersionsFile.Size = new System.Drawing.Size(71, 28);
            buttonOpenVersionsFile.TabIndex = 61;
            buttonOpenVersionsFile.Tag = "expert";
            buttonOpenVersionsFile.Text = "Open Vers";
            buttonOpenVersionsFile.UseVisualStyleBackColor = true;
            buttonOpenVersionsFile.Visible = false;
            buttonOpenVersionsFile.Click += new System.EventHandler(ButtonOpenVersionsFile_Click);
            // 
            // buttonUpdateSensor
            // 
            buttonUpdateSensor.Enabled = false;
            buttonUpdateSensor.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            buttonUpdateSensor.Location = new System.Drawing.Point(8, 73);
            buttonUpdateSensor.Name = "buttonUpdateSensor";
            buttonUpdateSensor.Size = new System.Drawing.Size(162, 53);
            buttonUpdateSensor.TabIndex = 63;
            buttonUpdateSensor.Tag = "";
            buttonUpdateSensor.Text = "Update Sensor";
            buttonUpdateSensor.UseVisualStyleBackColor = true;
            buttonUpdateSensor.Visible = false;
            buttonUpdateSensor.Click += new System.EventHandler(ButtonUpdateSensor_Click);
            // 
            // buttonVerifySettingsInFile
            // 
            buttonVerifySettingsInFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            buttonVerifySettingsInFile.Location = new System.Drawing.Point(703, 132);
            buttonVerifySettingsInFile.Name = "buttonVerifySettingsInFile";
            buttonVerifySettingsInFile.Size = new System.Drawing.Size(71, 28);
            buttonVerifySettingsInFile.TabIndex = 64;
            buttonVerifySettingsInFile.Tag = "expert";
            buttonVerifySettingsInFile.Text = "Verify File";
            buttonVerifySettingsInFile.UseVisualStyleBackColor = true;
            buttonVerifySettingsInFile.Visible = false;
            buttonVerifySettingsInFile.Click += new System.EventHandler(ButtonVerifySettingsInFile_Click);
            // 
            // labelSensorVersion
            // 
            labelSensorVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            labelSensorVersion.Location = new System.Drawing.Point(276, 85);
            labelSensorVersion.Name = "labelSensorVersion";
            labelSensorVersion.Size = new System.Drawing.Size(130, 13);
            labelSensorVersion.TabIndex = 66;
            labelSensorVersion.Tag = "";
            labelSensorVersion.Text = "V E R S I O N";
            labelSensorVersion.Click += new System.EventHandler(LabelBurnProcessStatus_Click);
            // 
            // label_SensorVersion
            // 
            label_SensorVersion.Location = new System.Drawing.Point(191, 85);
            label_SensorVersion.Name = "label_SensorVersion";
            label_SensorVersion.Size = new System.Drawing.Size(85, 13);
            label_SensorVersion.TabIndex = 65;
            label_SensorVersion.Tag = "";
            label_SensorVersion.Text = "Sensor: ";
            label_SensorVersion.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            label_SensorVersion.Click += new System.EventHandler(LabelBurnProcessStatus_Click);
            // 
            // labelSerialNumber
            // 
            labelSerialNumber.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            labelSerialNumber.Location = new System.Drawing.Point(276, 33);
            labelSerialNumber.Name = "labelSerialNumber";
            labelSerialNumber.Size = new System.Drawing.Size(130, 13);
            labelSerialNumber.TabIndex = 68;
            labelSerialNumber.Tag = "";
            labelSerialNumber.Text = "S E R I A L # ";
            labelSerialNumber.Click += new System.EventHandler(LabelBurnProcessStatus_Click);
            // 
            // label_SerialNumber
            // 
            label_SerialNumber.Location = new System.Drawing.Point(191, 33);
            label_SerialNumber.Name = "label_SerialNumber";
            label_SerialNumber.Size = new System.Drawing.Size(85, 13);
            label_SerialNumber.TabIndex = 67;
            label_SerialNumber.Tag = "";
            label_SerialNumber.Text = "Serial Number: ";
            label_SerialNumber.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            label_SerialNumber.Click += new System.EventHandler(LabelBurnProcessStatus_Click);
            // 
            // ButtonUpdateFT
            // 
            ButtonUpdateFT.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            ButtonUpdateFT.Location = new System.Drawing.Point(33, 73);
            ButtonUpdateFT.Name = "ButtonUpdateFT";
            ButtonUpdateFT.Size = new System.Drawing.Size(162, 53);
            ButtonUpdateFT.TabIndex = 69;
            ButtonUpdateFT.Tag = "";
            ButtonUpdateFT.Text = "Update FT";
            ButtonUpdateFT.UseVisualStyleBackColor = true;
            ButtonUpdateFT.Visible = false;
            ButtonUpdateFT.Click += new System.EventHandler(ButtonUpdateFT_Click);
            // 
            // ButtonToggleLCDSetting
            // 
            ButtonToggleLCDSetting.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            ButtonToggleLCDSetting.Location = new System.Drawing.Point(627, 402);
            ButtonToggleLCDSetting.Name = "ButtonToggleLCDSetting";
            ButtonToggleLCDSetting.Size = new System.Drawing.Size(147, 28);
            ButtonToggleLCDSetting.TabIndex = 70;
            ButtonToggleLCDSetting.Tag = "expert";
            ButtonToggleLCDSetting.Text = "Toggle LCD";
            ButtonToggleLCDSetting.UseVisualStyleBackColor = true;
            ButtonToggleLCDSetting.Visible = false;
            ButtonToggleLCDSetting.Click += new System.EventHandler(buttonToggleLCDSetting_Click);
            // 
            // ButtonMainMenu
            // 
            ButtonMainMenu.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            ButtonMainMenu.Location = new System.Drawing.Point(8, 464);
            ButtonMainMenu.Name = "ButtonMainMenu";
            ButtonMainMenu.Size = new System.Drawing.Size(100, 35);
            ButtonMainMenu.TabIndex = 71;
            ButtonMainMenu.Tag = "";
            ButtonMainMenu.Text = "Main Menu";
            ButtonMainMenu.UseVisualStyleBackColor = true;
            ButtonMainMenu.Click += new System.EventHandler(ButtonMainMenu_Click);
            // 
            // TimerAutoStart
            // 
            TimerAutoStart.Interval = 500;
            TimerAutoStart.Tick += new System.EventHandler(TimerAutoStart_Tick);
            // 
            // labelFirmwareFile
            // 
            labelFirmwareFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            labelFirmwareFile.Location = new System.Drawing.Point(276, 59);
            labelFirmwareFile.Name = "labelFirmwareFile";
            labelFirmwareFile.Size = new System.Drawing.Size(130, 13);
            labelFirmwareFile.TabIndex = 73;
            labelFirmwareFile.Tag = "";
            labelFirmwareFile.Text = "F I L E . H E X ";
            labelFirmwareFile.Click += new System.EventHandler(LabelBurnProcessStatus_Click);
            // 
            // label_FirmwareFile
            // 
            label_FirmwareFile.Location = new System.Drawing.Point(191, 59);
            label_FirmwareFile.Name = "label_FirmwareFile";
            label_FirmwareFile.Size = new System.Drawing.Size(85, 13);
            label_FirmwareFile.TabIndex = 72;
            label_FirmwareFile.Tag = "";
            label_FirmwareFile.Text = "Firmware File: ";
            label_FirmwareFile.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            label_FirmwareFile.Click += new System.EventHandler(LabelBurnProcessStatus_Click);
            // 
            // Form1
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(789, 560);
            Controls.Add(labelFirmwareFile);
            Controls.Add(label_FirmwareFile);
            Controls.Add(ButtonMainMenu);
            Controls.Add(ButtonToggleLCDSetting);
            Controls.Add(ButtonUpdateFT);
            Controls.Add(labelSerialNumber);
            Controls.Add(label_SerialNumber);
            Controls.Add(labelSensorVersion);
            Controls.Add(label_SensorVersion);
            Controls.Add(buttonVerifySettingsInFile);
            Controls.Add(ButtonViewLogFle);
            Controls.Add(buttonUpdateSensor);
            Controls.Add(buttonLoadVersionsFile);
            Controls.Add(buttonOpenVersionsFile);
            Controls.Add(buttonCompareSettings);
            Controls.Add(buttonBurnFirmware);
            Controls.Add(labelCycles);
            Controls.Add(label_Cycles);
            Controls.Add(ButtonExit);
            Controls.Add(buttonExpert);
            Controls.Add(labelDuration);
            Controls.Add(label_Duration);
            Controls.Add(buttonPauseUpdate);
            Controls.Add(buttonCancelBurn);
            Controls.Add(buttonTestComms);
            Controls.Add(label18a);
            Controls.Add(label17a);
            Controls.Add(label16a);
            Controls.Add(label15);
            Controls.Add(label14);
            Controls.Add(label13);
            Controls.Add(label_12_CONFIRMSETTINGS);
            Controls.Add(label_11_POSTBURNEXPORTSETTINGS);
            Controls.Add(label_10_RESTORESETTINGS);
            Controls.Add(label_09_NEWUPGRADESETTINGS);
            Controls.Add(label_08_BURN);
            Controls.Add(label_07_ARCHIVESETTINGS);
            Controls.Add(label_06_FIRMWAREFILE);
            Controls.Add(label_05_TARGET);
            Controls.Add(label_04_COMPORT);
            Controls.Add(label_03_PROGRAMMER);
            Controls.Add(label_02_SOFTWARE);
            Controls.Add(label_01_INIT);
            Controls.Add(labelResult);
            Controls.Add(ButtonUpdateTransmitter);
            Controls.Add(ButtonSendDampingConfiguration);
            Controls.Add(ButtonResetSoft);
            Controls.Add(ButtonWriteCalOn);
            Controls.Add(ButtonLoadCommands);
            Controls.Add(ButtonOpenCommands);
            Controls.Add(ButtonOpenSettings);
            Controls.Add(ButtonLoadSettings);
            Controls.Add(ButtonSaveSettings);
            Controls.Add(textInput);
            Controls.Add(ButtonCOMPorts);
            Controls.Add(labelVersionNew);
            Controls.Add(label_VersionNew);
            Controls.Add(labelVersionCurrent);
            Controls.Add(label_VersionCurrent);
            Controls.Add(labelDevice);
            Controls.Add(label_Device);
            Controls.Add(labelPort);
            Controls.Add(label_Port);
            Controls.Add(listOutput);
            Controls.Add(labelControlClick);
            MinimumSize = new System.Drawing.Size(805, 599);
            Name = "Form1";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Dorvirio - PriteNo";
            FormClosing += new System.Windows.Forms.FormClosingEventHandler(Form1_FormClosing);
            SizeChanged += new EventHandler(Form1_SizeChanged);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
        private Button ButtonExit;
        private Label label_Port;
        private Label labelPort;
        private Label label_Device;
        private Label labelDevice;
        private Label labelVersionNew;
        private Label label_VersionNew;
        private Label labelVersionCurrent;
        private Label label_VersionCurrent;
        private ListBox listOutput;
        private System.Windows.Forms.Timer timer1;
        private System.IO.Ports.SerialPort serialPort1;
        private Button ButtonCOMPorts;
        private Button ButtonViewLogFle;
        private TextBox textInput;
        private Button ButtonSaveSettings;
        private Button ButtonLoadSettings;
        private Button ButtonOpenSettings;
        private Button ButtonOpenCommands;
        private Button ButtonLoadCommands;
        private Button ButtonWriteCalOn;
        private Button ButtonResetSoft;
        private Button ButtonSendDampingConfiguration;
        private Button buttonExpert;
        private Button ButtonUpdateTransmitter;
        private Label labelResult;
        private Label label_01_INIT;
        private Label label_02_SOFTWARE;
        private Label label_03_PROGRAMMER;
        private Label label_06_FIRMWAREFILE;
        private Label label_05_TARGET;
        private Label label_04_COMPORT;
        private Label label_12_CONFIRMSETTINGS;
        private Label label_11_POSTBURNEXPORTSETTINGS;
        private Label label_10_RESTORESETTINGS;
        private Label label_09_NEWUPGRADESETTINGS;
        private Label label_08_BURN;
        private Label label_07_ARCHIVESETTINGS;
        private Label label18a;
        private Label label17a;
        private Label label16a;
        private Label label15;
        private Label label14;
        private Label label13;
        private Button buttonTestComms;
        private Button buttonCancelBurn;
        private Button buttonPauseUpdate;
        private Label labelDuration;
        private Label label_Duration;
        private System.Windows.Forms.Timer timer2;
        private Label label_Cycles;
        private Label labelCycles;
        private Label labelControlClick;
        private Button buttonBurnFirmware;
        private Button buttonCompareSettings;
        private Button buttonLoadVersionsFile;
        private Button buttonOpenVersionsFile;
        private Button buttonUpdateSensor;
        private Button buttonVerifySettingsInFile;
        private Label labelSensorVersion;
        private Label label_SensorVersion;
        private Label labelSerialNumber;
        private Label label_SerialNumber;
        private Button ButtonUpdateFT;
        private Button ButtonToggleLCDSetting;
        private Button ButtonMainMenu;
        private System.Windows.Forms.Timer TimerAutoStart;
        private Label labelFirmwareFile;
        private Label label_FirmwareFile;
    }
}
