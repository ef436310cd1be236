/*
 * Builds text state files for simulated AG and FT transmitters in a new temporary folder per call.
 * It publishes their paths in the devices variable, which the serial port rereads on every
 * request. Value reads a key back from a file after the program has written it.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Linq;

namespace PriteNo.Tests
{
    /// <summary>
    /// Lays out simulated devices for the serial stand-in: one state file each, listed in its
    /// environment variable.
    /// </summary>
    public static class Devices
    {
        /// <summary>
        /// Setting lines that follow port, product and firmware in an AG file. The FT layout
        /// carries only lcd.
        /// </summary>
        public const string AGSettings = "version.lower=CP-14453_02.10\nserial.lower=250904837\nmodel.lower=AGM100\nq1=12.5\nq4=40\ncutoff=5\nfsflow=1500\n"
            + "fsadc=30000\nzradc=1200\nconfig=A1B2\nhz.cycle=60\ntunit=3\nlcd=1\nsample.rate.boost=1\nsample.rate.rate=0\ndual.filter=0\ndamp=30\npdamp=00";

        public static string AG(string sPort = "COM3", string sFirmware = "CP-14276_04.09")
        {
            return $"port={sPort}\nproduct=AG\nfirmware={sFirmware}\n{AGSettings}";
        }

        public static string FT(string sPort = "COM4", string sFirmware = "CP-14119_40.22")
        {
            return $"port={sPort}\nproduct=FT\nfirmware={sFirmware}\nlcd=1";
        }

        /// <summary>
        /// Writes each device's state file and returns their paths.
        /// </summary>
        public static string[] Use(params string[] asStates)
        {
            // A new folder per call keeps tests from sharing device files. Earlier folders are
            // left in place.
            string sFolder = Path.Combine(Path.GetTempPath(), "PriteNoDevices", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(sFolder);
            string[] asFiles = asStates.Select((s, i) => Path.Combine(sFolder, "device" + i + ".txt")).ToArray();
            for (int i = 0; i < asFiles.Length; i++) { File.WriteAllText(asFiles[i], asStates[i]); }
            // The variable is replaced, not extended, so only the devices of the latest Use are
            // visible.
            Environment.SetEnvironmentVariable(SerialPort.DevicesVariable, string.Join(Path.PathSeparator.ToString(), asFiles));
            return asFiles;
        }

        public static string Value(string sFile, string sKey)
        {
            // Matches the exact "key=" prefix. First throws when the key is absent.
            return File.ReadAllLines(sFile).First(l => l.StartsWith(sKey + "=")).Substring(sKey.Length + 1);
        }
    }
}
