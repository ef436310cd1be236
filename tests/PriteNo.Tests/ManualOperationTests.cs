/*
 * Drives Form1's buttons and typed commands against two devices, COM3 as AG and COM4 as FT.
 * Results are checked in the device files, the log text and the form's controls. xUnit builds a
 * new instance for each test, so each test gets its own form, opened in the constructor and closed
 * in Dispose. Type sets textInput and calls the private key handler with Enter, then returns only
 * the log written since. Answers blocks carry the reply strings used by clicks made inside them.
 * Pump polls a condition up to a limit, for effects that arrive later, such as a viewer launch or
 * a list box update.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PriteNo;
using Xunit;

namespace PriteNo.Tests
{
    /// <summary>
    /// The manual operations of Form1 on an AG transmitter (FT where it differs), as the buttons run them.
    /// </summary>
    public class ManualOperationTests : IDisposable
    {
        /// <summary>
        /// Device file paths, in the order given to Devices.Use; asDevices[0] is the AG on COM3
        /// that tests read and edit.
        /// </summary>
        private readonly string[] asDevices;
        private readonly Form1 f;

        public ManualOperationTests()
        {
            asDevices = Devices.Use(Devices.AG("COM3"), Devices.FT("COM4"));
            f = Form1Driver.Open(ProductSelected.AG_TRANSMITTER_ONLY, "COM3");
        }

        public void Dispose()
        {
            Form1Driver.Close(f);
        }

        private string Type(string sText)
        {
            // Taking the log length first means only output caused by this command is returned.
            long lStart = Form1Driver.LogLength();
            Form1Driver.Get<TextBox>(f, "textInput").Text = sText;
            // The private handler is called directly, with '\r' as the key that runs the typed
            // command.
            typeof(Form1).GetMethod("TextInput_KeyPress", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(f, new object[] { null, new KeyPressEventArgs('\r') });
            return Form1Driver.LogSince(f, lStart);
        }

        [Fact]
        public void TestComms_FindsTheDevice_AndSaysSoInTheLogFileAndTheScreenList()
        {
            long lStart = Form1Driver.LogLength();
            Form1Driver.Click(f, "buttonTestComms");
            Assert.Equal("COM3", Form1Driver.Get<Label>(f, "labelPort").Text);
            Assert.Contains("Device found on COM3, Version: CP-14276_04.09", Form1Driver.LogSince(f, lStart));
            ListBox lb = Form1Driver.Get<ListBox>(f, "listOutput");
            // The list box is filled later than the log file, so it is polled.
            Assert.True(Form1Driver.Pump(() => lb.Items.Cast<string>().Any(s => s.Contains("Device found on COM3")), 5));

            // Adds a mute=3 line to the AG's device file. With Cancel as the reply, Test Comms is
            // still expected to report the device.
            File.AppendAllText(asDevices[0], "\nmute=3");
            lStart = Form1Driver.LogLength();
            using (new Form1Driver.Answers("Cancel"))
            {
                Form1Driver.Click(f, "buttonTestComms");
            }
            Assert.Contains("Device found on COM3", Form1Driver.LogSince(f, lStart));
        }

        [Fact]
        public void TypedCommands_ReadAndWrite_AndRefuseWhatTheTableRefuses()
        {
            // A write changes the value in the device file, and a read echoes it back as "name:
            // value".
            Type("q1=20");
            Assert.Equal("20", Devices.Value(asDevices[0], "q1"));
            Assert.Contains("q1: 20", Type("q1?"));
            Assert.Contains("Unrecognized Or Invalid Command: nosuch", Type("nosuch?"));
            // 20000 is refused as out of range, and the device keeps the 20 written before.
            Assert.Contains("Value is out of range: Value=20000", Type("q1=20000"));
            Assert.Equal("20", Devices.Value(asDevices[0], "q1"));

            // Calling Use with no devices makes the read fail; Cancel is the reply given while it
            // runs.
            Devices.Use();
            using (new Form1Driver.Answers("Cancel"))
            {
                Assert.Contains("Unable to read q1, cannot continue", Type("q1?"));
            }
        }

        [Fact]
        public void SaveSettings_ThenLoadSettings_PutsTheSavedValuesBack()
        {
            // Record returns a file whose contents show what notepad.exe was started with, polled
            // below.
            string sViewed = Form1Driver.Record("notepad.exe");
            Form1Driver.Click(f, "ButtonSaveSettings");
            // Takes the last of the UserSaved copies by sorted name.
            string sCopy = Directory.GetFiles(INI.UserDocumentsAppFolder + "Settings", "250904837.UserSaved.*.csv").OrderBy(s => s).Last();
            // Saved rows read name, value, read command, as in q1,12.5,210.
            Assert.Contains("q1,12.5,210", File.ReadAllLines(sCopy));
            Assert.True(Form1Driver.Pump(() => File.ReadAllText(sViewed).Length > 0, 10));

            Type("q1=99");
            // Replies No and the saved copy's path during the load, which puts 12.5 back over the
            // typed 99.
            using (new Form1Driver.Answers("No", sCopy))
            {
                Form1Driver.Click(f, "ButtonLoadSettings");
            }
            Assert.Equal("12.5", Devices.Value(asDevices[0], "q1"));
        }

        [Fact]
        public void OpenSettings_ShowsTheChosenFile_AndVerifySettingsInFile_ReportsAValueOutOfRange()
        {
            string sViewed = Form1Driver.Record("notepad.exe");
            string sFile = Path.Combine(INI.UserDocumentsAppFolder, "OutOfRange.csv");
            // Row one is out of range for q1 and row two is valid.
            File.WriteAllText(sFile, "q1,20000,210\nq4,40,230\n");
            long lStart = Form1Driver.LogLength();
            using (new Form1Driver.Answers("OK", sFile))
            {
                Form1Driver.Click(f, "ButtonOpenSettings");
                Form1Driver.Click(f, "buttonVerifySettingsInFile");
            }

            Assert.True(Form1Driver.Pump(() => File.ReadAllText(sViewed).Contains("OutOfRange.csv"), 10));
            string sLog = Form1Driver.LogSince(f, lStart);
            Assert.Contains("Value is out of range: Value=20000", sLog);
            // The exact column spacing of the verify line is part of what is checked.
            Assert.Contains("q4: 40 [230]:                  Valid", sLog);
        }

        [Fact]
        public void OpenCommands_OpenVersions_AndViewLog_ShowTheirFiles()
        {
            string sViewed = Form1Driver.Record("notepad.exe");
            Form1Driver.Click(f, "ButtonOpenCommands");
            Form1Driver.Click(f, "buttonLoadVersionsFile");
            Form1Driver.Click(f, "buttonOpenVersionsFile");
            Form1Driver.Click(f, "ButtonViewLogFle");

            // Each launch adds one line, in click order: commands file, versions file, then the
            // log file path.
            Assert.True(Form1Driver.Pump(() => File.ReadAllLines(sViewed).Length == 3, 10));
            string[] asViewed = File.ReadAllLines(sViewed);
            Assert.EndsWith("Commands_AG.txt", asViewed[0]);
            Assert.EndsWith("Versions_AG.txt", asViewed[1]);
            Assert.Equal(INI.GetApplicationLogFilePath(), asViewed[2]);
        }

        [Fact]
        public void LoadCommands_FollowsTheDeviceVersion()
        {
            // With the device reporting 03.6A, the commands loaded after Test Comms do not include
            // tunit. After moving to 04.11 and clicking Load Commands, tunit reads as 3.
            File.WriteAllText(asDevices[0], Devices.AG("COM3", "CP-14276_03.6A"));
            Form1Driver.Click(f, "buttonTestComms");
            Assert.Contains("Unrecognized Or Invalid Command: tunit", Type("tunit?"));

            File.WriteAllText(asDevices[0], Devices.AG("COM3", "CP-14276_04.11"));
            Form1Driver.Click(f, "buttonTestComms");
            Form1Driver.Click(f, "ButtonLoadCommands");
            Assert.Contains("tunit: 3", Type("tunit?"));
        }

        [Fact]
        public void ToggleLCD_FlipsTheDisplaySetting()
        {
            // lcd starts at 1 here, so the first click writes 0 and the second writes 1 again.
            Form1Driver.Click(f, "ButtonToggleLCDSetting");
            Assert.Equal("0", Devices.Value(asDevices[0], "lcd"));
            Form1Driver.Click(f, "ButtonToggleLCDSetting");
            Assert.Equal("1", Devices.Value(asDevices[0], "lcd"));
        }

        [Fact]
        public void ResetSoft_CalOn_AndDamping_AreSentToTheTransmitter()
        {
            // The typed damp=10 is replaced: after Send Damping Configuration the device holds
            // damp 30 and pdamp 00.
            Type("damp=10");
            long lStart = Form1Driver.LogLength();
            Form1Driver.Click(f, "ButtonResetSoft");
            Form1Driver.Click(f, "ButtonWriteCalOn");
            Form1Driver.Click(f, "ButtonSendDampingConfiguration");
            string sLog = Form1Driver.LogSince(f, lStart);

            Assert.Contains("Write reset.soft", sLog);
            Assert.Contains("Write cal.on", sLog);
            Assert.Equal("30", Devices.Value(asDevices[0], "damp"));
            Assert.Equal("00", Devices.Value(asDevices[0], "pdamp"));
        }

        [Fact]
        public void ExpertMode_ShowsAndHidesTheExpertControls()
        {
            // Expert controls start visible. The first click hides them and clears
            // UTIL.ExpertMode, and the second click shows them again.
            Assert.True(Form1Driver.Get<TextBox>(f, "textInput").Visible);
            Form1Driver.Click(f, "buttonExpert");
            Assert.False(Form1Driver.Get<TextBox>(f, "textInput").Visible);
            Assert.False(Form1Driver.Get<Button>(f, "ButtonLoadCommands").Visible);
            Assert.False(UTIL.ExpertMode);
            Form1Driver.Click(f, "buttonExpert");
            Assert.True(Form1Driver.Get<Button>(f, "ButtonLoadCommands").Visible);
        }

        [Fact]
        public void COMPorts_ListsEachPortWithItsDeviceName()
        {
            long lStart = Form1Driver.LogLength();
            Form1Driver.Click(f, "ButtonCOMPorts");
            Assert.True(Form1Driver.Pump(() => Form1Driver.LogSince(f, lStart).Contains("COM4: Simulated FT transmitter (COM4)"), 10));
        }

        [Fact]
        public void ExitAndMainMenu_CloseTheForm_ButNotDuringARun()
        {
            // A hex file gives the update run something to burn, so the form is busy when Exit is
            // clicked and stays open.
            Form1Driver.Firmware("CP-14276_04.11.hex");
            Form1Driver.Click(f, "ButtonUpdateTransmitter");
            Form1Driver.Pump(() => f.meState > ProgramState.INITIALIZE, 10);
            Form1Driver.Click(f, "ButtonExit");
            Assert.True(f.Visible);
            // The run must end in WAITING before Main Menu can close the form.
            Form1Driver.Pump(() => f.meState == ProgramState.WAITING, 120);

            // Main Menu hides the form and sets the flag to show the menu. Exit on a second, idle
            // FT form hides it and leaves the flag false.
            Form1Driver.Click(f, "ButtonMainMenu");
            Assert.False(f.Visible);
            Assert.True(UTIL.ProgramFormExitShowMainMenu);

            Form1 f2 = Form1Driver.Open(ProductSelected.FT_ONLY, "COM4");
            Form1Driver.Click(f2, "ButtonExit");
            Assert.False(f2.Visible);
            Assert.False(UTIL.ProgramFormExitShowMainMenu);
        }
    }
}
