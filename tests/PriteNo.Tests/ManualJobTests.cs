using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PriteNo;
using Xunit;

namespace PriteNo.Tests
{
    /// <summary>
    /// The manual jobs of Form1 on an AG transmitter (FT where it differs), as the buttons run them.
    /// </summary>
    public class ManualJobTests : IDisposable
    {
        private readonly string[] asDevices;
        private readonly Form1 f;

        public ManualJobTests()
        {
            asDevices = Devices.Use(Devices.AG("COM3"), Devices.FT("COM4"));
            f = Program1.Open(ProductSelected.AG_TRANSMITTER_ONLY, "COM3");
        }

        public void Dispose()
        {
            Program1.Close(f);
        }

        private string Type(string sText)
        {
            long lStart = Program1.LogLength();
            Program1.Get<TextBox>(f, "textInput").Text = sText;
            typeof(Form1).GetMethod("TextInput_KeyPress", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(f, new object[] { null, new KeyPressEventArgs('\r') });
            return Program1.LogSince(f, lStart);
        }

        [Fact]
        public void TestComms_FindsTheDevice_AndSaysSoInTheLogFileAndTheScreenList()
        {
            long lStart = Program1.LogLength();
            Program1.Click(f, "buttonTestComms");
            Assert.Equal("COM3", Program1.Get<Label>(f, "labelPort").Text);
            Assert.Contains("Device found on COM3, Version: CP-14276_04.09", Program1.LogSince(f, lStart));
            ListBox lb = Program1.Get<ListBox>(f, "listOutput");
            Assert.True(Program1.Pump(() => lb.Items.Cast<string>().Any(s => s.Contains("Device found on COM3")), 5));

            File.AppendAllText(asDevices[0], "\nmute=3");
            lStart = Program1.LogLength();
            using (new Program1.Answers("Cancel"))
            {
                Program1.Click(f, "buttonTestComms");
            }
            Assert.Contains("Device found on COM3", Program1.LogSince(f, lStart));
        }

        [Fact]
        public void TypedCommands_ReadAndWrite_AndRefuseWhatTheTableRefuses()
        {
            Type("q1=20");
            Assert.Equal("20", Devices.Value(asDevices[0], "q1"));
            Assert.Contains("q1: 20", Type("q1?"));
            Assert.Contains("Unrecognized Or Invalid Command: nosuch", Type("nosuch?"));
            Assert.Contains("Value is out of range: Value=20000", Type("q1=20000"));
            Assert.Equal("20", Devices.Value(asDevices[0], "q1"));

            Devices.Use();
            using (new Program1.Answers("Cancel"))
            {
                Assert.Contains("Unable to read q1, cannot continue", Type("q1?"));
            }
        }

        [Fact]
        public void SaveSettings_ThenLoadSettings_PutsTheSavedValuesBack()
        {
            string sViewed = Program1.Record("notepad.exe");
            Program1.Click(f, "ButtonSaveSettings");
            string sCopy = Directory.GetFiles(INI.UserDocumentsAppFolder + "Settings", "250904837.UserSaved.*.csv").OrderBy(s => s).Last();
            Assert.Contains("q1,12.5,210", File.ReadAllLines(sCopy));
            Assert.True(Program1.Pump(() => File.ReadAllText(sViewed).Length > 0, 10));

            Type("q1=99");
            using (new Program1.Answers("No", sCopy))
            {
                Program1.Click(f, "ButtonLoadSettings");
            }
            Assert.Equal("12.5", Devices.Value(asDevices[0], "q1"));
        }

        [Fact]
        public void OpenSettings_ShowsTheChosenFile_AndVerifySettingsInFile_ReportsAValueOutOfRange()
        {
            string sViewed = Program1.Record("notepad.exe");
            string sFile = Path.Combine(INI.UserDocumentsAppFolder, "OutOfRange.csv");
            File.WriteAllText(sFile, "q1,20000,210\nq4,40,230\n");
            long lStart = Program1.LogLength();
            using (new Program1.Answers("OK", sFile))
            {
                Program1.Click(f, "ButtonOpenSettings");
                Program1.Click(f, "buttonVerifySettingsInFile");
            }

            Assert.True(Program1.Pump(() => File.ReadAllText(sViewed).Contains("OutOfRange.csv"), 10));
            string sLog = Program1.LogSince(f, lStart);
            Assert.Contains("Value is out of range: Value=20000", sLog);
            Assert.Contains("q4: 40 [230]:                  Valid", sLog);
        }

        [Fact]
        public void OpenCommands_OpenVersions_AndViewLog_ShowTheirFiles()
        {
            string sViewed = Program1.Record("notepad.exe");
            Program1.Click(f, "ButtonOpenCommands");
            Program1.Click(f, "buttonLoadVersionsFile");
            Program1.Click(f, "buttonOpenVersionsFile");
            Program1.Click(f, "ButtonViewLogFle");

            Assert.True(Program1.Pump(() => File.ReadAllLines(sViewed).Length == 3, 10));
            string[] asViewed = File.ReadAllLines(sViewed);
            Assert.EndsWith("Commands_AG.txt", asViewed[0]);
            Assert.EndsWith("Versions_AG.txt", asViewed[1]);
            Assert.Equal(INI.GetApplicationLogFilePath(), asViewed[2]);
        }

        [Fact]
        public void LoadCommands_FollowsTheDeviceVersion()
        {
            File.WriteAllText(asDevices[0], Devices.AG("COM3", "CP-14276_03.6A"));
            Program1.Click(f, "buttonTestComms");
            Assert.Contains("Unrecognized Or Invalid Command: tunit", Type("tunit?"));

            File.WriteAllText(asDevices[0], Devices.AG("COM3", "CP-14276_04.11"));
            Program1.Click(f, "buttonTestComms");
            Program1.Click(f, "ButtonLoadCommands");
            Assert.Contains("tunit: 3", Type("tunit?"));
        }

        [Fact]
        public void ToggleLCD_FlipsTheDisplaySetting()
        {
            Program1.Click(f, "ButtonToggleLCDSetting");
            Assert.Equal("0", Devices.Value(asDevices[0], "lcd"));
            Program1.Click(f, "ButtonToggleLCDSetting");
            Assert.Equal("1", Devices.Value(asDevices[0], "lcd"));
        }

        [Fact]
        public void ResetSoft_CalOn_AndDamping_AreSentToTheTransmitter()
        {
            Type("damp=10");
            long lStart = Program1.LogLength();
            Program1.Click(f, "ButtonResetSoft");
            Program1.Click(f, "ButtonWriteCalOn");
            Program1.Click(f, "ButtonSendDampingConfiguration");
            string sLog = Program1.LogSince(f, lStart);

            Assert.Contains("Write reset.soft", sLog);
            Assert.Contains("Write cal.on", sLog);
            Assert.Equal("30", Devices.Value(asDevices[0], "damp"));
            Assert.Equal("00", Devices.Value(asDevices[0], "pdamp"));
        }

        [Fact]
        public void ExpertMode_ShowsAndHidesTheExpertControls()
        {
            Assert.True(Program1.Get<TextBox>(f, "textInput").Visible);
            Program1.Click(f, "buttonExpert");
            Assert.False(Program1.Get<TextBox>(f, "textInput").Visible);
            Assert.False(Program1.Get<Button>(f, "ButtonLoadCommands").Visible);
            Assert.False(UTIL.ExpertMode);
            Program1.Click(f, "buttonExpert");
            Assert.True(Program1.Get<Button>(f, "ButtonLoadCommands").Visible);
        }

        [Fact]
        public void COMPorts_ListsEachPortWithItsDeviceName()
        {
            long lStart = Program1.LogLength();
            Program1.Click(f, "ButtonCOMPorts");
            Assert.True(Program1.Pump(() => Program1.LogSince(f, lStart).Contains("COM4: Simulated FT transmitter (COM4)"), 10));
        }

        [Fact]
        public void ExitAndMainMenu_CloseTheForm_ButNotDuringARun()
        {
            Program1.Firmware("CP-14276_04.11.hex");
            Program1.Click(f, "ButtonUpdateTransmitter");
            Program1.Pump(() => f.meState > ProgramState.INITIALIZE, 10);
            Program1.Click(f, "ButtonExit");
            Assert.True(f.Visible);
            Program1.Pump(() => f.meState == ProgramState.WAITING, 120);

            Program1.Click(f, "ButtonMainMenu");
            Assert.False(f.Visible);
            Assert.True(UTIL.ProgramFormExitShowMainMenu);

            Form1 f2 = Program1.Open(ProductSelected.FT_ONLY, "COM4");
            Program1.Click(f2, "ButtonExit");
            Assert.False(f2.Visible);
            Assert.False(UTIL.ProgramFormExitShowMainMenu);
        }
    }
}
