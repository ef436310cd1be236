/*
 * Runs whole firmware upgrades on Form1 and checks the result labels, the device files and the
 * form's state afterwards. Each test sets up a device and a hex file and opens the form. It starts
 * a run by auto start or a click, then polls meState until the run is back in WAITING, waiting at
 * most 120. Failure cases use a programmer script that prints only an error, remove the devices,
 * or cancel midway. Other tests pause and resume a run, or burn each older firmware listed in the
 * regression CSV.
 */
extern alias framework;
using System.IO;
using System.Windows.Forms;
using PriteNo;
using Xunit;

namespace PriteNo.Tests
{
    public class UpgradeRunTests
    {
        /// <summary>
        /// An AG at 04.09 with a 04.11 hex file, so a run has newer firmware to burn.
        /// </summary>
        private static Form1 OpenAGWithNewerFirmware(out string[] asDevices)
        {
            asDevices = Devices.Use(Devices.AG("COM3", "CP-14276_04.09"));
            Form1Driver.Firmware("CP-14276_04.11.hex");
            return Form1Driver.Open(ProductSelected.AG_TRANSMITTER_ONLY, "COM3");
        }

        [Fact]
        public void AGRun_BurnsTheNewestFirmware_AndRestoresTheSettings()
        {
            string[] asDevices = Devices.Use(Devices.AG("COM3", "CP-14276_04.09"));
            Form1Driver.Firmware("CP-14276_04.11.hex");
            Form1 f = Form1Driver.Open(ProductSelected.AG_TRANSMITTER_ONLY, "COM3", boolAutoStart: true);

            // Waiting first for the run to leave WAITING keeps the second wait from passing at
            // once on the idle start state.
            Assert.True(Form1Driver.Pump(() => f.meState != ProgramState.WAITING, 10));
            Assert.True(Form1Driver.Pump(() => f.meState == ProgramState.WAITING, 120));

            Assert.Equal("SUCCESS", Form1Driver.Get<Label>(f, "labelResult").Text);
            // The new firmware is on the device and q1 is back at 12.5, and the update button is
            // enabled again.
            Assert.Equal("CP-14276_04.11", Devices.Value(asDevices[0], "firmware"));
            Assert.Equal("12.5", Devices.Value(asDevices[0], "q1"));
            Assert.True(Form1Driver.Get<Button>(f, "ButtonUpdateTransmitter").Enabled);
            Form1Driver.Close(f);
        }
    
        [Fact]
        public void FTRun_BurnsThroughTheIPEProgrammer()
        {
            string[] asDevices = Devices.Use(Devices.FT("COM4", "CP-14119_40.22"));
            Form1Driver.Firmware("CP-14119_40.23.hex");
            Form1 f = Form1Driver.Open(ProductSelected.FT_ONLY, "COM4");

            Form1Driver.Click(f, "ButtonUpdateFT");
            Assert.True(Form1Driver.Pump(() => f.meState == ProgramState.WAITING, 120));

            Assert.Equal("SUCCESS", Form1Driver.Get<Label>(f, "labelResult").Text);
            Assert.Equal("CP-14119_40.23", Devices.Value(asDevices[0], "firmware"));
            // After the FT run the device's lcd value is 1.
            Assert.Equal("1", Devices.Value(asDevices[0], "lcd"));
            Form1Driver.Close(f);
        }

        [Fact]
        public void ABurnWithoutTheSuccessLine_EndsFailed()
        {
            Form1 f = OpenAGWithNewerFirmware(out string[] asDevices);
            string sFailing = Path.Combine(Path.GetTempPath(), "PriteNoFailingProgrammer") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(sFailing);
            // The script named ST-LINK_CLI.exe prints an error and no success line. The INI points
            // the STLinkFolder entry at it, and chmod makes it executable.
            File.WriteAllText(sFailing + "ST-LINK_CLI.exe", "#!/bin/sh\necho \"Error: No target connected\"\n");
            INI.WriteINIValue("Programmer", "STLinkFolder", sFailing, INI.GetApplicationIniFilePath());
            framework::System.Diagnostics.Process.Start("chmod", "+x " + sFailing + "ST-LINK_CLI.exe").WaitForExit();

            Form1Driver.Click(f, "ButtonUpdateTransmitter");
            Assert.True(Form1Driver.Pump(() => f.meState == ProgramState.WAITING, 120));

            Assert.Equal("FAILED", Form1Driver.Get<Label>(f, "labelResult").Text);
            // The burn step turns red and the device keeps 04.09.
            Assert.Equal(System.Drawing.Color.Red, Form1Driver.Get<Label>(f, "label_08_BURN").BackColor);
            Assert.Equal("CP-14276_04.09", Devices.Value(asDevices[0], "firmware"));
            Form1Driver.Close(f);
        }

        [Fact]
        public void TheTransmitterAndSensorChecks_FailWhenTheDeviceIsGone()
        {
            Form1 f = OpenAGWithNewerFirmware(out _);
            // With no devices left and Cancel as the reply, both checks must return false.
            Devices.Use();
            using (new Form1Driver.Answers("Cancel"))
            {
                Assert.False(f.ConfirmTransmitterUpgradeMinimumFirmwareVersion(out _));
                Assert.False(f.ConfirmSensorStatus(out _));
            }
            Form1Driver.Close(f);
        }

        [Fact]
        public void Cancel_EndsTheRun_AndLeavesTheFormUsable()
        {
            Form1 f = OpenAGWithNewerFirmware(out _);

            Form1Driver.Click(f, "ButtonUpdateTransmitter");
            // Cancels once the run reaches ARCHIVE_START or later. The run ends FAILED, and a
            // second run from the same form must still succeed.
            Assert.True(Form1Driver.Pump(() => f.meState >= ProgramState.ARCHIVE_START, 60));
            Form1Driver.Get<Button>(f, "buttonCancelBurn").PerformClick();
            Assert.True(Form1Driver.Pump(() => f.meState == ProgramState.WAITING, 120));

            Assert.Equal("FAILED", Form1Driver.Get<Label>(f, "labelResult").Text);
            Assert.True(Form1Driver.Get<Button>(f, "ButtonUpdateTransmitter").Enabled);
            Form1Driver.Click(f, "ButtonUpdateTransmitter");
            Assert.True(Form1Driver.Pump(() => f.meState == ProgramState.WAITING, 120));
            Assert.Equal("SUCCESS", Form1Driver.Get<Label>(f, "labelResult").Text);
            Form1Driver.Close(f);
        }
    
        [Fact]
        public void Pause_HoldsTheRunUntilResumed()
        {
            Form1 f = OpenAGWithNewerFirmware(out _);

            Form1Driver.Click(f, "ButtonUpdateTransmitter");
            Assert.True(Form1Driver.Pump(() => f.meState >= ProgramState.DETECT_USB_DATA_PORTS, 60));
            Form1Driver.Get<Button>(f, "buttonPauseUpdate").PerformClick();
            // A condition that never holds makes Pump simply wait out its limit, two and then one.
            Form1Driver.Pump(() => false, 2);
            ProgramState eHeld = f.meState;
            Form1Driver.Pump(() => false, 1);
            Assert.Equal(eHeld, f.meState);
            // The state sampled after pausing must stay the same and be short of UPGRADE_COMPLETE.
            // The second click resumes the run to SUCCESS.
            Assert.True(eHeld < ProgramState.UPGRADE_COMPLETE);

            Form1Driver.Get<Button>(f, "buttonPauseUpdate").PerformClick();
            Assert.True(Form1Driver.Pump(() => f.meState == ProgramState.WAITING, 120));
            Assert.Equal("SUCCESS", Form1Driver.Get<Label>(f, "labelResult").Text);
            Form1Driver.Close(f);
        }

        [Fact]
        public void RegressionRun_BurnsEachListedOlderFirmware_AndRecordsTheResults()
        {
            string[] asDevices = Devices.Use(Devices.AG("COM3", "CP-14276_04.09"));
            // Puts 04.10 in the Older Firmware location, and the regression CSV lists 04.10 as the
            // version to burn.
            Form1Driver.Firmware("CP-14276_04.10.hex", "Older Firmware");
            string sFlag = INI.UserDocumentsAppRegressionFolder + "regression_tests_ag.csv";
            Directory.CreateDirectory(INI.UserDocumentsAppRegressionFolder);
            File.WriteAllText(sFlag, "04.10\n");
            try
            {
                Form1 f = Form1Driver.Open(ProductSelected.AG_TRANSMITTER_ONLY, "COM3", boolAutoStart: true);
                string[] asResults = new string[0];
                // Waits for exactly one results file holding two lines while the form is idle.
                // Each line must show New:CP-14276_04.10 with Result:True.
                Assert.True(Form1Driver.Pump(() => (asResults = Directory.GetFiles(INI.UserDocumentsAppRegressionFolder, "regression_test_results_ag_*.csv")).Length == 1
                    && File.ReadAllLines(asResults[0]).Length == 2 && f.meState == ProgramState.WAITING, 120));

                Assert.All(File.ReadAllLines(asResults[0]), s => Assert.Contains("New:CP-14276_04.10, Result:True", s));
                Assert.Equal("REGRESSION", Form1Driver.Get<Label>(f, "label_08_BURN").Text);
                Assert.Equal("CP-14276_04.10", Devices.Value(asDevices[0], "firmware"));
                Form1Driver.Close(f);
            }
            finally
            {
                // The regression list is deleted in finally so later tests do not find it.
                File.Delete(sFlag);
            }
        }
    }
}
