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
            ButtonExit.BackColor = Color.Red;
            ButtonExit.Location = new Point(1029, 694);
            ButtonExit.Name = "ButtonExit";
            ButtonExit.Size = new Size(75, 27);
            ButtonExit.TabIndex = 0;
            ButtonExit.Text = "Exit";
            ButtonExit.UseVisualStyleBackColor = false;
            ButtonExit.Click += ButtonExit_Click;
            // 
            // label_Port
            // 
            label_Port.AutoSize = true;
            label_Port.BackColor = Color.LightGray;
            label_Port.BorderStyle = BorderStyle.FixedSingle;
            label_Port.Location = new Point(29, 195);
            label_Port.MinimumSize = new Size(163, 23);
            label_Port.Name = "label_Port";
            label_Port.Size = new Size(163, 23);
            label_Port.TabIndex = 2;
            label_Port.Click += new System.EventHandler(LabelBurnProcessStatus_Click);
            label_Port.Text = "Selected COM Port:";
            // 
            // labelPort
            // 
            labelPort.AutoSize = true;
            labelPort.Location = new Point(208, 195);
            labelPort.MinimumSize = new Size(300, 18);
            labelPort.Name = "labelPort";
            labelPort.Padding = new Padding(3);
            labelPort.Size = new Size(300, 21);
            labelPort.TabIndex = 3;
            labelPort.Click += new System.EventHandler(LabelBurnProcessStatus_Click);
            // 
            // label_Device
            // 
            label_Device.AutoSize = true;
            label_Device.BackColor = Color.LightGray;
            label_Device.BorderStyle = BorderStyle.FixedSingle;
            label_Device.Location = new Point(29, 225);
            label_Device.MinimumSize = new Size(163, 13);
            label_Device.Name = "label_Device";
            label_Device.Size = new Size(163, 23);
            label_Device.TabIndex = 4;
            label_Device.Click += new System.EventHandler(LabelBurnProcessStatus_Click);
            label_Device.Text = "Detected Device:";
            // 
            // labelDevice
            // 
            labelDevice.AutoSize = true;
            labelDevice.Location = new Point(208, 225);
            labelDevice.MinimumSize = new Size(300, 18);
            labelDevice.Name = "labelDevice";
            labelDevice.Padding = new Padding(3);
            labelDevice.Size = new Size(300, 21);
            labelDevice.TabIndex = 5;
            labelDevice.Click += new System.EventHandler(LabelBurnProcessStatus_Click);
            // 
            // labelVersionNew
            // 
            labelVersionNew.AutoSize = true;
            labelVersionNew.Location = new Point(208, 287);
            labelVersionNew.MinimumSize = new Size(300, 18);
            labelVersionNew.Name = "labelVersionNew";
            labelVersionNew.Padding = new Padding(3);
            labelVersionNew.Size = new Size(300, 21);
            labelVersionNew.TabIndex = 9;
            labelVersionNew.Click += new System.EventHandler(LabelBurnProcessStatus_Click);
            // 
            // label_VersionNew
            // 
            label_VersionNew.AutoSize = true;
            label_VersionNew.BackColor = Color.LightGray;
            label_VersionNew.BorderStyle = BorderStyle.FixedSingle;
            label_VersionNew.Location = new Point(29, 287);
            label_VersionNew.MinimumSize = new Size(163, 13);
            label_VersionNew.Name = "label_VersionNew";
            label_VersionNew.Size = new Size(163, 23);
            label_VersionNew.TabIndex = 8;
            label_VersionNew.Click += new System.EventHandler(LabelBurnProcessStatus_Click);
            label_VersionNew.Text = "Selected New Version:";
            // 
            // labelVersionCurrent
            // 
            labelVersionCurrent.AutoSize = true;
            labelVersionCurrent.Location = new Point(208, 257);
            labelVersionCurrent.MinimumSize = new Size(300, 18);
            labelVersionCurrent.Name = "labelVersionCurrent";
            labelVersionCurrent.Padding = new Padding(3);
            labelVersionCurrent.Size = new Size(300, 21);
            labelVersionCurrent.TabIndex = 7;
            labelVersionCurrent.Click += new System.EventHandler(LabelBurnProcessStatus_Click);
            // 
            // label_VersionCurrent
            // 
            label_VersionCurrent.AutoSize = true;
            label_VersionCurrent.BackColor = Color.LightGray;
            label_VersionCurrent.BorderStyle = BorderStyle.FixedSingle;
            label_VersionCurrent.Location = new Point(29, 257);
            label_VersionCurrent.MinimumSize = new Size(163, 13);
            label_VersionCurrent.Name = "label_VersionCurrent";
            label_VersionCurrent.Size = new Size(163, 23);
            label_VersionCurrent.TabIndex = 6;
            label_VersionCurrent.Click += new System.EventHandler(LabelBurnProcessStatus_Click);
            label_VersionCurrent.Text = "Device Version:";
            // 
            // listOutput
            // 
            listOutput.ItemHeight = 15;
            listOutput.Location = new Point(4, 729);
            listOutput.Name = "listOutput";
            listOutput.Size = new Size(1100, 79);
            listOutput.TabIndex = 21;
            // 
            // timer1
            // 
            timer1.Interval = 500;
            timer1.Tick += timer1_Tick;
            // 
            // serialPort1
            // 
            serialPort1.BaudRate = 9600;
            serialPort1.PortName = "COM4";
            serialPort1.StopBits = System.IO.Ports.StopBits.Two;
            serialPort1.DataReceived += serialPort1_DataReceived;
            // 
            // ButtonCOMPorts
            // 
            ButtonCOMPorts.Location = new Point(5, 195);
            ButtonCOMPorts.Margin = new Padding(0);
            ButtonCOMPorts.Name = "ButtonCOMPorts";
            ButtonCOMPorts.Tag = "expert";
            ButtonCOMPorts.Size = new Size(23, 23);
            ButtonCOMPorts.TabIndex = 22;
            ButtonCOMPorts.Text = "V";
            ButtonCOMPorts.UseVisualStyleBackColor = true;
            ButtonCOMPorts.Click += ButtonCOMPorts_Click;
            // 
            // ButtonViewLogFle
            // 
            ButtonViewLogFle.Location = new Point(511, 693);
            ButtonViewLogFle.Margin = new Padding(0);
            ButtonViewLogFle.Name = "ButtonViewLogFle";
            ButtonViewLogFle.Size = new Size(143, 27);
            ButtonViewLogFle.TabIndex = 23;
            ButtonViewLogFle.Text = "Open Log File";
            ButtonViewLogFle.UseVisualStyleBackColor = true;
            ButtonViewLogFle.Click += new System.EventHandler(ButtonViewLogFle_Click);
            // 
            // textInput
            // 
            textInput.Location = new Point(294, 694);
            textInput.Name = "textInput";
            textInput.Tag = "expert";
            textInput.Size = new Size(214, 23);
            textInput.TabIndex = 25;
            textInput.Visible = false;
            textInput.KeyPress += new KeyPressEventHandler(TextInput_KeyPress);
            // 
            // ButtonSaveSettings
            // 
            ButtonSaveSettings.BackColor = Color.White;
            ButtonSaveSettings.Location = new Point(508, 339);
            ButtonSaveSettings.Name = "ButtonSaveSettings";
            ButtonSaveSettings.Size = new Size(146, 22);
            ButtonSaveSettings.TabIndex = 26;
            ButtonSaveSettings.Tag = "expert";
            ButtonSaveSettings.Text = "Save Settings EXPORT";
            ButtonSaveSettings.UseVisualStyleBackColor = false;
            ButtonSaveSettings.Visible = false;
            ButtonSaveSettings.Click += ButtonSaveSettings_Click;
            // 
            // ButtonLoadSettings
            // 
            ButtonLoadSettings.BackColor = Color.White;
            ButtonLoadSettings.Location = new Point(360, 339);
            ButtonLoadSettings.Name = "ButtonLoadSettings";
            ButtonLoadSettings.Size = new Size(146, 22);
            ButtonLoadSettings.TabIndex = 27;
            ButtonLoadSettings.Tag = "expert";
            ButtonLoadSettings.Text = "Load Settings RESTORE";
            ButtonLoadSettings.UseVisualStyleBackColor = false;
            ButtonLoadSettings.Visible = false;
            ButtonLoadSettings.Click += ButtonLoadSettings_Click;
            // 
            // ButtonOpenSettings
            // 
            ButtonOpenSettings.BackColor = Color.White;
            ButtonOpenSettings.Location = new Point(212, 339);
            ButtonOpenSettings.Name = "ButtonOpenSettings";
            ButtonOpenSettings.Size = new Size(146, 22);
            ButtonOpenSettings.TabIndex = 30;
            ButtonOpenSettings.Tag = "expert";
            ButtonOpenSettings.Text = "Open Settings";
            ButtonOpenSettings.UseVisualStyleBackColor = false;
            ButtonOpenSettings.Visible = false;
            ButtonOpenSettings.Click += ButtonOpenSettings_Click;
            // 
            // ButtonOpenCommands
            // 
            ButtonOpenCommands.BackColor = Color.White;
            ButtonOpenCommands.Location = new Point(300, 369);
            ButtonOpenCommands.Name = "ButtonOpenCommands";
            ButtonOpenCommands.Size = new Size(206, 22);
            ButtonOpenCommands.TabIndex = 31;
            ButtonOpenCommands.Tag = "expert";
            ButtonOpenCommands.Text = "Open Commands\nEXPERTS ONLY!\n";
            ButtonOpenCommands.UseVisualStyleBackColor = false;
            ButtonOpenCommands.Visible = false;
            ButtonOpenCommands.Click += ButtonOpenCommands_Click;
            // 
            // ButtonLoadCommands
            // 
            ButtonLoadCommands.BackColor = Color.White;
            ButtonLoadCommands.Location = new Point(508, 369);
            ButtonLoadCommands.Name = "ButtonLoadCommands";
            ButtonLoadCommands.Size = new Size(206, 22);
            ButtonLoadCommands.TabIndex = 32;
            ButtonLoadCommands.Tag = "expert";
            ButtonLoadCommands.Text = "LOAD Commands\nEXPERTS ONLY!\n";
            ButtonLoadCommands.UseVisualStyleBackColor = false;
            ButtonLoadCommands.Visible = false;
            ButtonLoadCommands.Click += ButtonLoadCommands_Click;
            // 
            // ButtonWriteCalOn
            // 
            ButtonWriteCalOn.BackColor = Color.White;
            ButtonWriteCalOn.Location = new Point(360, 369);
            ButtonWriteCalOn.Name = "ButtonWriteCalOn";
            ButtonWriteCalOn.Size = new Size(146, 22);
            ButtonWriteCalOn.TabIndex = 34;
            ButtonWriteCalOn.Tag = "expert";
            ButtonWriteCalOn.Text = "Put Cal Back ON";
            ButtonWriteCalOn.UseVisualStyleBackColor = false;
            ButtonWriteCalOn.Visible = false;
            ButtonWriteCalOn.Click += ButtonWriteCalOn_Click;
            // 
            // ButtonResetSoft
            // 
            ButtonResetSoft.BackColor = Color.White;
            ButtonResetSoft.Location = new Point(300, 399);
            ButtonResetSoft.Name = "ButtonResetSoft";
            ButtonResetSoft.Size = new Size(146, 22);
            ButtonResetSoft.TabIndex = 35;
            ButtonResetSoft.Tag = "expert";
            ButtonResetSoft.Text = "Reset Soft";
            ButtonResetSoft.UseVisualStyleBackColor = false;
            ButtonResetSoft.Visible = false;
            ButtonResetSoft.Click += ButtonResetSoft_Click;
            // 
            // ButtonSendDampingConfiguration
            // 
            ButtonSendDampingConfiguration.BackColor = Color.White;
            ButtonSendDampingConfiguration.Location = new Point(508, 399);
            ButtonSendDampingConfiguration.Name = "ButtonSendDampingConfiguration";
            ButtonSendDampingConfiguration.Size = new Size(206, 22);
            ButtonSendDampingConfiguration.TabIndex = 38;
            ButtonSendDampingConfiguration.Tag = "expert";
            ButtonSendDampingConfiguration.Text = "Send Damping Configuration";
            ButtonSendDampingConfiguration.TextAlign = ContentAlignment.TopCenter;
            ButtonSendDampingConfiguration.UseVisualStyleBackColor = false;
            ButtonSendDampingConfiguration.Visible = false;
            ButtonSendDampingConfiguration.Click += ButtonSendDampingConfiguration_Click;
            // 
            // buttonExpert
            // 
            buttonExpert.BackColor = Color.White;
            buttonExpert.Location = new Point(919, 694);
            buttonExpert.Name = "buttonExpert";
            buttonExpert.Size = new Size(114, 27);
            buttonExpert.TabIndex = 39;
            buttonExpert.Text = "InExpertModeButton?";
            buttonExpert.UseVisualStyleBackColor = false;
            buttonExpert.Click += new System.EventHandler(ButtonExpert_Click);
            // 
            // ButtonUpdateTransmitter
            // 
            ButtonUpdateTransmitter.BackColor = Color.White;
            ButtonUpdateTransmitter.Location = new Point(6, 31);
            ButtonUpdateTransmitter.Name = "ButtonUpdateTransmitter";
            ButtonUpdateTransmitter.Size = new Size(244, 24);
            ButtonUpdateTransmitter.TabIndex = 40;
            ButtonUpdateTransmitter.Text = "Begin Update\nTransmitter Firmware";
            ButtonUpdateTransmitter.UseVisualStyleBackColor = false;
            ButtonUpdateTransmitter.Click += new System.EventHandler(ButtonUpdateTransmitter_Click);
            // 
            // labelResult
            // 
            labelResult.AutoSize = true;
            labelResult.Location = new Point(208, 317);
            labelResult.MinimumSize = new Size(300, 18);
            labelResult.Name = "labelResult";
            labelResult.Padding = new Padding(3);
            labelResult.Size = new Size(300, 21);
            labelResult.TabIndex = 41;
            // 
            // label_01_INIT
            // 
            label_01_INIT.AutoSize = true;
            label_01_INIT.BackColor = Color.White;
            label_01_INIT.BorderStyle = BorderStyle.FixedSingle;
            label_01_INIT.Location = new Point(29, 317);
            label_01_INIT.MinimumSize = new Size(163, 13);
            label_01_INIT.Name = "label_01_INIT";
            label_01_INIT.Size = new Size(163, 23);
            label_01_INIT.TabIndex = 42;
            label_01_INIT.Text = "Software/Device Version:";
            // 
            // label_02_SOFTWARE
            // 
            label_02_SOFTWARE.AutoSize = true;
            label_02_SOFTWARE.BackColor = Color.White;
            label_02_SOFTWARE.BorderStyle = BorderStyle.FixedSingle;
            label_02_SOFTWARE.Location = new Point(510, 317);
            label_02_SOFTWARE.MinimumSize = new Size(163, 13);
            label_02_SOFTWARE.Name = "label_02_SOFTWARE";
            label_02_SOFTWARE.Size = new Size(153, 23);
            label_02_SOFTWARE.TabIndex = 43;
            label_02_SOFTWARE.Text = "Step 02 Upgrader";
            // 
            // label_03_PROGRAMMER
            // 
            label_03_PROGRAMMER.AutoSize = true;
            label_03_PROGRAMMER.BackColor = Color.White;
            label_03_PROGRAMMER.BorderStyle = BorderStyle.FixedSingle;
            label_03_PROGRAMMER.Location = new Point(566, 465);
            label_03_PROGRAMMER.MinimumSize = new Size(137, 23);
            label_03_PROGRAMMER.Name = "label_03_PROGRAMMER";
            label_03_PROGRAMMER.Size = new Size(138, 23);
            label_03_PROGRAMMER.TabIndex = 48;
            label_03_PROGRAMMER.Tag = "";
            label_03_PROGRAMMER.Text = "Step 03 Programmer";
            // 
            // label_06_FIRMWAREFILE
            // 
            label_06_FIRMWAREFILE.AutoSize = true;
            label_06_FIRMWAREFILE.BackColor = Color.White;
            label_06_FIRMWAREFILE.BorderStyle = BorderStyle.FixedSingle;
            label_06_FIRMWAREFILE.Location = new Point(212, 397);
            label_06_FIRMWAREFILE.MinimumSize = new Size(163, 13);
            label_06_FIRMWAREFILE.Name = "label_06_FIRMWAREFILE";
            label_06_FIRMWAREFILE.Size = new Size(146, 23);
            label_06_FIRMWAREFILE.TabIndex = 49;
            label_06_FIRMWAREFILE.Text = "Step 06 Firmware file";
            // 
            // label_05_TARGET
            // 
            label_05_TARGET.AutoSize = true;
            label_05_TARGET.BackColor = Color.White;
            label_05_TARGET.BorderStyle = BorderStyle.FixedSingle;
            label_05_TARGET.Location = new Point(212, 465);
            label_05_TARGET.MinimumSize = new Size(137, 23);
            label_05_TARGET.Name = "label_05_TARGET";
            label_05_TARGET.Size = new Size(117, 23);
            label_05_TARGET.TabIndex = 52;
            label_05_TARGET.Text = "Step 05 Target";
            // 
            // label_04_COMPORT
            // 
            label_04_COMPORT.AutoSize = true;
            label_04_COMPORT.BackColor = Color.White;
            label_04_COMPORT.BorderStyle = BorderStyle.FixedSingle;
            label_04_COMPORT.Location = new Point(211, 429);
            label_04_COMPORT.MinimumSize = new Size(93, 13);
            label_04_COMPORT.Name = "label_04_COMPORT";
            label_04_COMPORT.Size = new Size(93, 23);
            label_04_COMPORT.TabIndex = 53;
            label_04_COMPORT.Text = "Step 04 Port";
            // 
            // label_12_CONFIRMSETTINGS
            // 
            label_12_CONFIRMSETTINGS.AutoSize = true;
            label_12_CONFIRMSETTINGS.BackColor = Color.White;
            label_12_CONFIRMSETTINGS.BorderStyle = BorderStyle.FixedSingle;
            label_12_CONFIRMSETTINGS.Location = new Point(212, 369);
            label_12_CONFIRMSETTINGS.MinimumSize = new Size(137, 23);
            label_12_CONFIRMSETTINGS.Name = "label_12_CONFIRMSETTINGS";
            label_12_CONFIRMSETTINGS.Size = new Size(200, 23);
            label_12_CONFIRMSETTINGS.TabIndex = 59;
            label_12_CONFIRMSETTINGS.Text = "Step 12 Confirm/Load Settings";
            // 
            // label_11_POSTBURNEXPORTSETTINGS
            // 
            label_11_POSTBURNEXPORTSETTINGS.AutoSize = true;
            label_11_POSTBURNEXPORTSETTINGS.BackColor = Color.White;
            label_11_POSTBURNEXPORTSETTINGS.BorderStyle = BorderStyle.FixedSingle;
            label_11_POSTBURNEXPORTSETTINGS.Location = new Point(212, 339);
            label_11_POSTBURNEXPORTSETTINGS.MinimumSize = new Size(137, 23);
            label_11_POSTBURNEXPORTSETTINGS.Name = "label_11_POSTBURNEXPORTSETTINGS";
            label_11_POSTBURNEXPORTSETTINGS.Size = new Size(243, 23);
            label_11_POSTBURNEXPORTSETTINGS.TabIndex = 60;
            label_11_POSTBURNEXPORTSETTINGS.Text = "Step 11 Post Burn Export Settings";
            // 
            // label_10_RESTORESETTINGS
            // 
            label_10_RESTORESETTINGS.AutoSize = true;
            label_10_RESTORESETTINGS.BackColor = Color.White;
            label_10_RESTORESETTINGS.BorderStyle = BorderStyle.FixedSingle;
            label_10_RESTORESETTINGS.Location = new Point(212, 309);
            label_10_RESTORESETTINGS.MinimumSize = new Size(137, 23);
            label_10_RESTORESETTINGS.Name = "label_10_RESTORESETTINGS";
            label_10_RESTORESETTINGS.Size = new Size(180, 23);
            label_10_RESTORESETTINGS.TabIndex = 61;
            label_10_RESTORESETTINGS.Text = "Step 10 Restore Settings";
            // 
            // label_09_NEWUPGRADESETTINGS
            // 
            label_09_NEWUPGRADESETTINGS.AutoSize = true;
            label_09_NEWUPGRADESETTINGS.BackColor = Color.White;
            label_09_NEWUPGRADESETTINGS.BorderStyle = BorderStyle.FixedSingle;
            label_09_NEWUPGRADESETTINGS.Location = new Point(212, 279);
            label_09_NEWUPGRADESETTINGS.MinimumSize = new Size(137, 23);
            label_09_NEWUPGRADESETTINGS.Name = "label_09_NEWUPGRADESETTINGS";
            label_09_NEWUPGRADESETTINGS.Size = new Size(222, 23);
            label_09_NEWUPGRADESETTINGS.TabIndex = 62;
            label_09_NEWUPGRADESETTINGS.Text = "Step 09 New Upgrade Settings";
            // 
            // label_08_BURN
            // 
            label_08_BURN.AutoSize = true;
            label_08_BURN.BackColor = Color.White;
            label_08_BURN.BorderStyle = BorderStyle.FixedSingle;
            label_08_BURN.Location = new Point(212, 249);
            label_08_BURN.MinimumSize = new Size(137, 23);
            label_08_BURN.Name = "label_08_BURN";
            label_08_BURN.Size = new Size(97, 23);
            label_08_BURN.TabIndex = 63;
            label_08_BURN.Text = "Step 08 Burn";
            // 
            // label_07_ARCHIVESETTINGS
            // 
            label_07_ARCHIVESETTINGS.AutoSize = true;
            label_07_ARCHIVESETTINGS.BackColor = Color.White;
            label_07_ARCHIVESETTINGS.BorderStyle = BorderStyle.FixedSingle;
            label_07_ARCHIVESETTINGS.Location = new Point(212, 219);
            label_07_ARCHIVESETTINGS.MinimumSize = new Size(137, 23);
            label_07_ARCHIVESETTINGS.Name = "label_07_ARCHIVESETTINGS";
            label_07_ARCHIVESETTINGS.Size = new Size(199, 23);
            label_07_ARCHIVESETTINGS.TabIndex = 64;
            label_07_ARCHIVESETTINGS.Text = "Step 07 Archive Current Settings";
            // 
            // label18a
            // 
            label18a.Anchor = AnchorStyles.Top;
            label18a.AutoSize = true;
            label18a.BackColor = Color.Lime;
            label18a.BorderStyle = BorderStyle.FixedSingle;
            label18a.Location = new Point(1048, 671);
            label18a.MinimumSize = new Size(45, 0);
            label18a.Name = "label18a";
            label18a.Size = new Size(45, 21);
            label18a.TabIndex = 72;
            label18a.Text = "Ready";
            label18a.Visible = false;
            // 
            // label17a
            // 
            label17a.Anchor = AnchorStyles.Top;
            label17a.AutoSize = true;
            label17a.BackColor = Color.White;
            label17a.BorderStyle = BorderStyle.FixedSingle;
            label17a.Location = new Point(869, 671);
            label17a.MinimumSize = new Size(75, 0);
            label17a.Name = "label17a";
            label17a.Size = new Size(75, 21);
            label17a.TabIndex = 71;
            label17a.Text = "SM2200";
            label17a.Visible = false;
            // 
            // label16a
            // 
            label16a.Anchor = AnchorStyles.Top;
            label16a.AutoSize = true;
            label16a.BackColor = Color.White;
            label16a.BorderStyle = BorderStyle.FixedSingle;
            label16a.Location = new Point(682, 671);
            label16a.MinimumSize = new Size(75, 0);
            label16a.Name = "label16a";
            label16a.Size = new Size(75, 21);
            label16a.TabIndex = 70;
            label16a.Text = "....no-file..";
            label16a.Visible = false;
            // 
            // label15
            // 
            label15.Anchor = AnchorStyles.Top;
            label15.AutoSize = true;
            label15.BackColor = Color.White;
            label15.BorderStyle = BorderStyle.FixedSingle;
            label15.Location = new Point(445, 671);
            label15.MinimumSize = new Size(65, 0);
            label15.Name = "label15";
            label15.Size = new Size(155, 21);
            label15.TabIndex = 69;
            label15.Text = "COMx 115200";
            label15.Visible = false;
            // 
            // label14
            // 
            label14.Anchor = AnchorStyles.Top;
            label14.AutoSize = true;
            label14.BackColor = Color.White;
            label14.BorderStyle = BorderStyle.FixedSingle;
            label14.Location = new Point(284, 671);
            label14.MinimumSize = new Size(60, 0);
            label14.Name = "label14";
            label14.Size = new Size(155, 21);
            label14.TabIndex = 68;
            label14.Text = "..not connected..";
            label14.Visible = false;
            // 
            // label13
            // 
            label13.Anchor = AnchorStyles.Top;
            label13.AutoSize = true;
            label13.BackColor = Color.White;
            label13.BorderStyle = BorderStyle.FixedSingle;
            label13.Location = new Point(21, 671);
            label13.MinimumSize = new Size(60, 0);
            label13.Name = "label13";
            label13.Size = new Size(260, 21);
            label13.TabIndex = 67;
            label13.Text = "..open-close-port..";
            label13.Visible = false;
            // 
            // buttonTestComms
            // 
            buttonTestComms.BackColor = Color.White;
            buttonTestComms.Location = new Point(211, 499);
            buttonTestComms.Name = "buttonTestComms";
            buttonTestComms.Size = new Size(172, 22);
            buttonTestComms.TabIndex = 76;
            buttonTestComms.Tag = "expert";
            buttonTestComms.Text = "Send One Output Command";
            buttonTestComms.UseVisualStyleBackColor = false;
            buttonTestComms.Visible = false;
            buttonTestComms.Click += new System.EventHandler(ButtonTestComms_Click);
            // 
            // buttonCancelBurn
            // 
            buttonCancelBurn.BackColor = Color.White;
            buttonCancelBurn.Location = new Point(508, 489);
            buttonCancelBurn.Name = "buttonCancelBurn";
            buttonCancelBurn.Size = new Size(206, 22);
            buttonCancelBurn.TabIndex = 77;
            buttonCancelBurn.Tag = "";
            buttonCancelBurn.Text = "Cancel Burn";
            buttonCancelBurn.UseVisualStyleBackColor = false;
            buttonCancelBurn.Visible = false;
            buttonCancelBurn.Click += new System.EventHandler(ButtonCancelBurn_Click);
            // 
            // buttonPauseUpdate
            // 
            buttonPauseUpdate.BackColor = Color.White;
            buttonPauseUpdate.Location = new Point(508, 428);
            buttonPauseUpdate.Name = "buttonPauseUpdate";
            buttonPauseUpdate.Size = new Size(206, 22);
            buttonPauseUpdate.TabIndex = 78;
            buttonPauseUpdate.Tag = "";
            buttonPauseUpdate.Text = "Pause Next Instruction";
            buttonPauseUpdate.UseVisualStyleBackColor = false;
            buttonPauseUpdate.Visible = false;
            buttonPauseUpdate.Click += new System.EventHandler(ButtonPauseUpdate_Click);
            // 
            // labelDuration
            // 
            labelDuration.AutoSize = true;
            labelDuration.Location = new Point(945, 258);
            labelDuration.MinimumSize = new Size(90, 0);
            labelDuration.Name = "labelDuration";
            labelDuration.Padding = new Padding(3);
            labelDuration.Size = new Size(90, 21);
            labelDuration.TabIndex = 79;
            labelDuration.Click += new System.EventHandler(LabelBurnProcessStatus_Click);
            labelDuration.Visible = false;
            // 
            // label_Duration
            // 
            label_Duration.AutoSize = true;
            label_Duration.BackColor = Color.White;
            label_Duration.BorderStyle = BorderStyle.FixedSingle;
            label_Duration.Location = new Point(918, 258);
            label_Duration.Name = "label_Duration";
            label_Duration.Size = new Size(21, 23);
            label_Duration.TabIndex = 80;
            label_Duration.Click += new System.EventHandler(LabelBurnProcessStatus_Click);
            label_Duration.Text = "HH:MM:SSasaaa";
            label_Duration.Visible = false;
            // 
            // timer2
            // 
            timer2.Enabled = true;
            timer2.Interval = 1017;
            timer2.Tick += new System.EventHandler(Timer2_Tick);
            // 
            // label_Cycles
            // 
            label_Cycles.AutoSize = true;
            label_Cycles.BackColor = Color.White;
            label_Cycles.BorderStyle = BorderStyle.FixedSingle;
            label_Cycles.Location = new Point(1029, 258);
            label_Cycles.Name = "label_Cycles";
            label_Cycles.Size = new Size(37, 23);
            label_Cycles.TabIndex = 81;
            label_Cycles.Click += new System.EventHandler(LabelBurnProcessStatus_Click);
            label_Cycles.Text = "Cycles";
            label_Cycles.Visible = false;
            // 
            // labelCycles
            // 
            labelCycles.AutoSize = true;
            labelCycles.Location = new Point(1072, 258);
            labelCycles.MinimumSize = new Size(40, 0);
            labelCycles.Name = "labelCycles";
            labelCycles.Padding = new Padding(3);
            labelCycles.Size = new Size(40, 21);
            labelCycles.TabIndex = 83;
            labelCycles.Click += new System.EventHandler(LabelBurnProcessStatus_Click);
            labelCycles.Visible = false;
            // 
            // labelControlClick
            // 
            labelControlClick.AutoSize = true;
            labelControlClick.Location = new Point(945, 232);
            labelControlClick.MinimumSize = new Size(300, 18);
            labelControlClick.Name = "labelControlClick";
            labelControlClick.Padding = new Padding(3);
            labelControlClick.Size = new Size(300, 21);
            labelControlClick.TabIndex = 85;
            labelControlClick.Click += new System.EventHandler(LabelBurnProcessStatus_Click);
            labelControlClick.Visible = false;
            // 
            // buttonBurnFirmware
            // 
            buttonBurnFirmware.BackColor = Color.White;
            buttonBurnFirmware.Location = new Point(508, 309);
            buttonBurnFirmware.Name = "buttonBurnFirmware";
            buttonBurnFirmware.Size = new Size(153, 22);
            buttonBurnFirmware.TabIndex = 88;
            buttonBurnFirmware.Tag = "expert";
            buttonBurnFirmware.Text = "Burn Firmware";
            buttonBurnFirmware.UseVisualStyleBackColor = false;
            buttonBurnFirmware.Visible = false;
            buttonBurnFirmware.Click += new System.EventHandler(ButtonBurnFirmware_Click);
            // 
            // buttonCompareSettings
            // 
            buttonCompareSettings.BackColor = Color.White;
            buttonCompareSettings.Location = new Point(669, 339);
            buttonCompareSettings.Name = "buttonCompareSettings";
            buttonCompareSettings.Size = new Size(45, 22);
            buttonCompareSettings.TabIndex = 90;
            buttonCompareSettings.Tag = "expert";
            buttonCompareSettings.Text = "Compare Settings";
            buttonCompareSettings.UseVisualStyleBackColor = false;
            buttonCompareSettings.Visible = false;
            buttonCompareSettings.Click += new System.EventHandler(ButtonCompareSettings_Click);
            // 
            // buttonLoadVersionsFile
            // 
            buttonLoadVersionsFile.BackColor = Color.White;
            buttonLoadVersionsFile.Location = new Point(669, 369);
            buttonLoadVersionsFile.Name = "buttonLoadVersionsFile";
            buttonLoadVersionsFile.Size = new Size(113, 22);
            buttonLoadVersionsFile.TabIndex = 92;
            buttonLoadVersionsFile.Tag = "expert";
            buttonLoadVersionsFile.Text = "Load Versions File";
            buttonLoadVersionsFile.UseVisualStyleBackColor = false;
            buttonLoadVersionsFile.Visible = false;
            buttonLoadVersionsFile.Click += new System.EventHandler(ButtonLoadVersionsFile_Click);
            // 
            // buttonOpenVersionsFile
            // 
            buttonOpenVersionsFile.BackColor = Color.White;
            buttonOpenVersionsFile.Location = new Point(511, 369);
            buttonOpenVersionsFile.Name = "buttonOpenVersionsFile";
            buttonOpenVersionsFile.Size = new Size(149, 22);
            buttonOpenVersionsFile.TabIndex = 93;
            buttonOpenVersionsFile.Tag = "expert";
            buttonOpenVersionsFile.Text = "Open Versions File";
            buttonOpenVersionsFile.UseVisualStyleBackColor = false;
            buttonOpenVersionsFile.Visible = false;
            buttonOpenVersionsFile.Click += new System.EventHandler(ButtonOpenVersionsFile_Click);
            // 
            // buttonUpdateSensor
            // 
            buttonUpdateSensor.BackColor = Color.White;
            buttonUpdateSensor.Location = new Point(261, 31);
            buttonUpdateSensor.Name = "buttonUpdateSensor";
            buttonUpdateSensor.Size = new Size(244, 24);
            buttonUpdateSensor.TabIndex = 96;
            buttonUpdateSensor.Tag = "";
            buttonUpdateSensor.Text = "Update Sensor Firmware";
            buttonUpdateSensor.UseVisualStyleBackColor = false;
            buttonUpdateSensor.Click += new System.EventHandler(ButtonUpdateSensor_Click);
            // 
            // buttonVerifySettingsInFile
            // 
            buttonVerifySettingsInFile.BackColor = Color.White;
            buttonVerifySettingsInFile.Location = new Point(836, 339);
            buttonVerifySettingsInFile.Name = "buttonVerifySettingsInFile";
            buttonVerifySettingsInFile.Size = new Size(113, 22);
            buttonVerifySettingsInFile.TabIndex = 97;
            buttonVerifySettingsInFile.Tag = "expert";
            buttonVerifySettingsInFile.Text = "Verify Settings In File";
            buttonVerifySettingsInFile.UseVisualStyleBackColor = false;
            buttonVerifySettingsInFile.Visible = false;
            buttonVerifySettingsInFile.Click += new System.EventHandler(ButtonVerifySettingsInFile_Click);
            // 
            // labelSensorVersion
            // 
            labelSensorVersion.AutoSize = true;
            labelSensorVersion.Location = new Point(208, 378);
            labelSensorVersion.MinimumSize = new Size(300, 18);
            labelSensorVersion.Name = "labelSensorVersion";
            labelSensorVersion.Padding = new Padding(3);
            labelSensorVersion.Size = new Size(300, 21);
            labelSensorVersion.TabIndex = 99;
            labelSensorVersion.Click += new System.EventHandler(LabelBurnProcessStatus_Click);
            labelSensorVersion.Visible = false;
            // 
            // label_SensorVersion
            // 
            label_SensorVersion.AutoSize = true;
            label_SensorVersion.BackColor = Color.White;
            label_SensorVersion.BorderStyle = BorderStyle.FixedSingle;
            label_SensorVersion.Location = new Point(29, 378);
            label_SensorVersion.MinimumSize = new Size(163, 13);
            label_SensorVersion.Name = "label_SensorVersion";
            label_SensorVersion.Size = new Size(163, 23);
            label_SensorVersion.TabIndex = 98;
            label_SensorVersion.Click += new System.EventHandler(LabelBurnProcessStatus_Click);
            label_SensorVersion.Text = "Sensor Version";
            label_SensorVersion.Visible = false;
            // 
            // labelSerialNumber
            // 
            labelSerialNumber.AutoSize = true;
            labelSerialNumber.Location = new Point(208, 348);
            labelSerialNumber.MinimumSize = new Size(300, 18);
            labelSerialNumber.Name = "labelSerialNumber";
            labelSerialNumber.Padding = new Padding(3);
            labelSerialNumber.Size = new Size(300, 21);
            labelSerialNumber.TabIndex = 101;
            labelSerialNumber.Click += new System.EventHandler(LabelBurnProcessStatus_Click);
            labelSerialNumber.Visible = false;
            // 
            // label_SerialNumber
            // 
            label_SerialNumber.AutoSize = true;
            label_SerialNumber.BackColor = Color.White;
            label_SerialNumber.BorderStyle = BorderStyle.FixedSingle;
            label_SerialNumber.Location = new Point(29, 348);
            label_SerialNumber.MinimumSize = new Size(163, 13);
            label_SerialNumber.Name = "label_SerialNumber";
            label_SerialNumber.Size = new Size(163, 23);
            label_SerialNumber.TabIndex = 100;
            label_SerialNumber.Click += new System.EventHandler(LabelBurnProcessStatus_Click);
            label_SerialNumber.Text = "Serial Number";
            label_SerialNumber.Visible = false;
            // 
            // ButtonUpdateFT
            // 
            ButtonUpdateFT.BackColor = Color.White;
            ButtonUpdateFT.Location = new Point(513, 31);
            ButtonUpdateFT.Name = "ButtonUpdateFT";
            ButtonUpdateFT.Size = new Size(244, 24);
            ButtonUpdateFT.TabIndex = 102;
            ButtonUpdateFT.Tag = "";
            ButtonUpdateFT.Text = "Update FT Firmware";
            ButtonUpdateFT.UseVisualStyleBackColor = false;
            ButtonUpdateFT.Click += new System.EventHandler(ButtonUpdateFT_Click);
            // 
            // ButtonToggleLCDSetting
            // 
            ButtonToggleLCDSetting.BackColor = Color.White;
            ButtonToggleLCDSetting.Location = new Point(811, 399);
            ButtonToggleLCDSetting.Name = "ButtonToggleLCDSetting";
            ButtonToggleLCDSetting.Size = new Size(136, 22);
            ButtonToggleLCDSetting.TabIndex = 103;
            ButtonToggleLCDSetting.Tag = "expert";
            ButtonToggleLCDSetting.Text = "Toggle LCD Setting";
            ButtonToggleLCDSetting.UseVisualStyleBackColor = false;
            ButtonToggleLCDSetting.Visible = false;
            ButtonToggleLCDSetting.Click += new System.EventHandler(buttonToggleLCDSetting_Click);
            // 
            // ButtonMainMenu
            // 
            ButtonMainMenu.BackColor = Color.White;
            ButtonMainMenu.Location = new Point(842, 694);
            ButtonMainMenu.Name = "ButtonMainMenu";
            ButtonMainMenu.Size = new Size(68, 27);
            ButtonMainMenu.TabIndex = 104;
            ButtonMainMenu.Text = "MainMenu";
            ButtonMainMenu.UseVisualStyleBackColor = false;
            ButtonMainMenu.Click += ButtonMainMenu_Click;
            // 
            // TimerAutoStart
            // 
            TimerAutoStart.Enabled = true;
            TimerAutoStart.Interval = 1500;
            TimerAutoStart.Tick += TimerAutoStart_Tick;
            // 
            // labelFirmwareFile
            // 
            labelFirmwareFile.AutoSize = true;
            labelFirmwareFile.Location = new Point(359, 397);
            labelFirmwareFile.MinimumSize = new Size(300, 18);
            labelFirmwareFile.Name = "labelFirmwareFile";
            labelFirmwareFile.Padding = new Padding(3);
            labelFirmwareFile.Size = new Size(300, 21);
            labelFirmwareFile.TabIndex = 105;
            labelFirmwareFile.Click += new System.EventHandler(LabelBurnProcessStatus_Click);
            // 
            // label_FirmwareFile
            // 
            label_FirmwareFile.AutoSize = true;
            label_FirmwareFile.BackColor = Color.White;
            label_FirmwareFile.BorderStyle = BorderStyle.FixedSingle;
            label_FirmwareFile.Location = new Point(510, 238);
            label_FirmwareFile.MinimumSize = new Size(163, 13);
            label_FirmwareFile.Name = "label_FirmwareFile";
            label_FirmwareFile.Size = new Size(74, 23);
            label_FirmwareFile.TabIndex = 106;
            label_FirmwareFile.Click += new System.EventHandler(LabelBurnProcessStatus_Click);
            label_FirmwareFile.Text = "Firmware:";
            // 
            // Form1
            // 
            AutoScaleDimensions = new SizeF(8F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1112, 724);
            Controls.Add(label_FirmwareFile);
            Controls.Add(labelFirmwareFile);
            Controls.Add(ButtonMainMenu);
            Controls.Add(ButtonToggleLCDSetting);
            Controls.Add(ButtonUpdateFT);
            Controls.Add(labelSerialNumber);
            Controls.Add(label_SerialNumber);
            Controls.Add(labelSensorVersion);
            Controls.Add(label_SensorVersion);
            Controls.Add(buttonVerifySettingsInFile);
            Controls.Add(buttonUpdateSensor);
            Controls.Add(buttonOpenVersionsFile);
            Controls.Add(buttonLoadVersionsFile);
            Controls.Add(buttonCompareSettings);
            Controls.Add(buttonBurnFirmware);
            Controls.Add(labelControlClick);
            Controls.Add(labelCycles);
            Controls.Add(label_Cycles);
            Controls.Add(label_Duration);
            Controls.Add(labelDuration);
            Controls.Add(buttonPauseUpdate);
            Controls.Add(buttonCancelBurn);
            Controls.Add(buttonTestComms);
            Controls.Add(label13);
            Controls.Add(label14);
            Controls.Add(label15);
            Controls.Add(label16a);
            Controls.Add(label17a);
            Controls.Add(label18a);
            Controls.Add(label_07_ARCHIVESETTINGS);
            Controls.Add(label_08_BURN);
            Controls.Add(label_09_NEWUPGRADESETTINGS);
            Controls.Add(label_10_RESTORESETTINGS);
            Controls.Add(label_11_POSTBURNEXPORTSETTINGS);
            Controls.Add(label_12_CONFIRMSETTINGS);
            Controls.Add(label_04_COMPORT);
            Controls.Add(label_05_TARGET);
            Controls.Add(label_06_FIRMWAREFILE);
            Controls.Add(label_03_PROGRAMMER);
            Controls.Add(label_02_SOFTWARE);
            Controls.Add(label_01_INIT);
            Controls.Add(labelResult);
            Controls.Add(ButtonUpdateTransmitter);
            Controls.Add(buttonExpert);
            Controls.Add(ButtonSendDampingConfiguration);
            Controls.Add(ButtonResetSoft);
            Controls.Add(ButtonWriteCalOn);
            Controls.Add(ButtonLoadCommands);
            Controls.Add(ButtonOpenCommands);
            Controls.Add(ButtonOpenSettings);
            Controls.Add(ButtonLoadSettings);
            Controls.Add(ButtonSaveSettings);
            Controls.Add(textInput);
            Controls.Add(ButtonViewLogFle);
            Controls.Add(ButtonCOMPorts);
            Controls.Add(listOutput);
            Controls.Add(labelVersionNew);
            Controls.Add(label_VersionNew);
            Controls.Add(labelVersionCurrent);
            Controls.Add(label_VersionCurrent);
            Controls.Add(labelDevice);
            Controls.Add(label_Device);
            Controls.Add(labelPort);
            Controls.Add(label_Port);
            Controls.Add(ButtonExit);
            Name = "Form1";
            Text = "Form1";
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
