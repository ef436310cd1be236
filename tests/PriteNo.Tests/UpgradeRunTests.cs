using System.IO;
using System.Windows.Forms;
using PriteNo;
using Xunit;

namespace PriteNo.Tests
{
    public class UpgradeRunTests
    {
        [Fact]
        public void AGRun_BurnsTheNewestFirmware_AndRestoresTheSettings()
        {
            string[] asDevices = Devices.Use(Devices.AG("COM3", "CP-14276_04.09"));
            Program1.Firmware("CP-14276_04.11.hex");
            Form1 f = Program1.Open(ProductSelected.AG_TRANSMITTER_ONLY, "COM3", boolAutoStart: true);

            Assert.True(Program1.Pump(() => f.meState != ProgramState.WAITING, 10));
            Assert.True(Program1.Pump(() => f.meState == ProgramState.WAITING, 120));

            Assert.Equal("SUCCESS", Program1.Get<Label>(f, "labelResult").Text);
            Assert.Equal("CP-14276_04.11", Devices.Value(asDevices[0], "firmware"));
            Assert.Equal("12.5", Devices.Value(asDevices[0], "q1"));
            Assert.True(Program1.Get<Button>(f, "ButtonUpdateTransmitter").Enabled);
            Program1.Close(f);
        }
    }
}
