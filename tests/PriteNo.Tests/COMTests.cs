/*
 * Tests COM's fast read and write calls against simulated transmitters. Each test writes fresh
 * device files through Devices, then hands COM a port wired by Port. COM keeps the port and its
 * Closing flag in static fields, so the constructor and Port set both anew for every test.
 */
using System.IO.Ports;
using System.Windows.Forms;
using Output;
using PriteNo;
using Xunit;

namespace PriteNo.Tests
{
    public class COMTests
    {
        private Log cLog;

        public COMTests()
        {
            ListBox lb = new ListBox();
            cLog = new Log(ref lb);
            // Clears the static flag that an earlier test or form may have left set.
            COM.Closing = false;
        }

        private SerialPort Port(string sName)
        {
            // The device menu joins the port to COM's receive handler this way.
            COM.ThisSerialPort = new SerialPort { PortName = sName };
            // Without this handler, the reply that the device raises through DataReceived would
            // never reach COM.
            COM.ThisSerialPort.DataReceived += COM.serialPort1_DataReceived;
            return COM.ThisSerialPort;
        }

        [Fact]
        public void ReadVersionFast_FindsEachProductOnItsPort_AndRefusesTheOther()
        {
            // The expected version strings are the firmware defaults of Devices.AG and Devices.FT,
            // which the device echoes back.
            Devices.Use(Devices.AG("COM3"), Devices.FT("COM4"));
            string sVersion = "";

            Assert.True(COM.SendCommand_ReadVersionFast(Port("COM3"), ProductSelected.AG_TRANSMITTER_ONLY, ref cLog, ref sVersion));
            Assert.Equal("CP-14276_04.09", sVersion);
            Assert.True(COM.SendCommand_ReadVersionFast(Port("COM4"), ProductSelected.FT_ONLY, ref cLog, ref sVersion));
            Assert.Equal("CP-14119_40.22", sVersion);
            // Asking the wrong product's question on a live port must fail rather than report a
            // version.
            Assert.False(COM.SendCommand_ReadVersionFast(Port("COM4"), ProductSelected.AG_TRANSMITTER_ONLY, ref cLog, ref sVersion));
            Assert.False(COM.SendCommand_ReadVersionFast(Port("COM3"), ProductSelected.FT_ONLY, ref cLog, ref sVersion));
        }

        [Theory]
        [InlineData(ProductSelected.AG_TRANSMITTER_ONLY)]
        [InlineData(ProductSelected.FT_ONLY)]
        public void LCDSettingFast_ReadsWhatAWriteLeft(ProductSelected eProduct)
        {
            string[] asFiles = Devices.Use(eProduct == ProductSelected.FT_ONLY ? Devices.FT("COM3") : Devices.AG("COM3"));
            string sValue = "";

            Assert.True(COM.SendCommand_ReadLCDSettingFast(Port("COM3"), eProduct, ref cLog, ref sValue));
            // Both device layouts start with lcd=1.
            Assert.Equal("1", sValue);
            Assert.True(COM.SendCommand_WriteLCDSettingFast(Port("COM3"), eProduct, "0", ref cLog, ref sValue));
            // Reading the device file proves the write was stored, not just echoed in the reply.
            Assert.Equal("0", Devices.Value(asFiles[0], "lcd"));
            Assert.True(COM.SendCommand_ReadLCDSettingFast(Port("COM3"), eProduct, ref cLog, ref sValue));
            Assert.Equal("0", sValue);
        }

        [Fact]
        public void SoftResetFast_AnswersForAGOnly()
        {
            Devices.Use(Devices.AG("COM3"), Devices.FT("COM4"));
            string sValue = "";

            Assert.True(COM.SendCommand_WriteAGSoftResetFast(Port("COM3"), ProductSelected.AG_TRANSMITTER_ONLY, ref cLog, ref sValue));
            Assert.False(COM.SendCommand_WriteAGSoftResetFast(Port("COM4"), ProductSelected.FT_ONLY, ref cLog, ref sValue));
        }

        [Fact]
        public void AnAbsentPortIsRefused()
        {
            Devices.Use(Devices.AG("COM3"));
            string sValue = "";

            // The port check ignores case, and COM9 is absent because no device file names it.
            Assert.False(COM.IsCOMPortValid("COM9"));
            Assert.True(COM.IsCOMPortValid("com3"));
            // Opening a port with no device file throws, and the read reports false.
            Assert.False(COM.SendCommand_ReadVersionFast(Port("COM9"), ProductSelected.AG_TRANSMITTER_ONLY, ref cLog, ref sValue));
        }
    }
}
