/*
 * Runs the application's start through reflection, working its windows from a WinForms timer and
 * recording what each showed. RunProgram starts a 200 ms timer and then invokes the private
 * Program.Main. The timer fires only while Main pumps messages, so each tick looks at the open
 * forms and acts on whichever one is ready. Serve writes a loopback base URL into the INI for the
 * length of one action and clears it afterwards. The extern alias framework reaches networking and
 * process types through a separately aliased reference.
 */
extern alias framework;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PriteNo;
using Xunit;

namespace PriteNo.Tests
{
    /// <summary>
    /// The start: the device menu, the Program loop and the update check.
    /// </summary>
    public class ProgramTests
    {
        /// <summary>
        /// Runs Program.Main while an operator works the windows it opens: in the update offer
        /// Install, in the menu the device on sPort and its product button (or Exit once iMenus
        /// menus were shown), in Form1 Main Menu once the form is idle. Returns what each window
        /// showed.
        /// </summary>
        private static List<string> RunProgram(string sPort, string sProductButton, int iMenus)
        {
            List<string> lsSeen = new List<string>();
            int iMenusSeen = 0;
            Timer tm = new Timer { Interval = 200 };
            tm.Tick += (s, e) =>
            {
                foreach (Form fm in Application.OpenForms.Cast<Form>().ToList())
                {
                    // The menu is acted on only after its startup state reaches LIST_NO_PORTS or
                    // later. A menu that is being disposed is skipped, so it is not counted twice.
                    if (fm is FormSelectDevice fsd && fsd.meStartupState >= StartupStates.LIST_NO_PORTS && !fsd.Disposing)
                    {
                        ListBox lb = (ListBox)fsd.Controls["listDevices"];
                        lsSeen.Add("menu: " + string.Join(" | ", lb.Items.Cast<string>()));
                        // With iMenus = 2, menus one and two pick a device and menu three clicks
                        // Exit. continue skips the selection for that one.
                        if (++iMenusSeen > iMenus)
                        {
                            ((Button)fsd.Controls["buttonExit"]).PerformClick();
                            continue;
                        }
                        // Selects the first entry starting with sPort; for example "COM4" matches
                        // "COM4   FT   CP-14119_40.22". If no entry matches, FindIndex gives -1
                        // and nothing is selected.
                        lb.SelectedIndex = lb.Items.Cast<string>().ToList().FindIndex(i => i.StartsWith(sPort));
                        ((Button)fsd.Controls[sProductButton]).PerformClick();
                    }
                    else if (fm is FormUpdateApp fua && fm.Visible)
                    {
                        lsSeen.Add("update: " + fua.Controls["labelCurrentVersion"].Text + ", " + fua.Controls["labelOfferedVersion"].Text);
                        ((Button)fua.Controls["buttonInstall"]).PerformClick();
                    }
                    else if (fm is Form1 f && f.meState == ProgramState.WAITING && fm.Visible)
                    {
                        // Form1 is recorded only once it is visible and idle in WAITING, then sent
                        // back to the menu.
                        lsSeen.Add("form1: " + f.SelectedProduct + " " + f.SelectedCOMPort + " " + f.meProduct);
                        ((Button)fm.Controls["ButtonMainMenu"]).PerformClick();
                    }
                }
            };
            tm.Start();
            // Invoke returns only when Main returns, after which the timer is disposed.
            typeof(Form1).Assembly.GetType("PriteNo.Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
            tm.Dispose();
            return lsSeen;
        }

        [Fact]
        public void TheMenuListsBothDevices_HandsTheChoiceToForm1_AndComesBackUntilExit()
        {
            Devices.Use(Devices.AG("COM3"), Devices.FT("COM4"));
            // Without firmware files, an upgrade that Form1 starts by itself changes no device.
            Directory.CreateDirectory(INI.UserDocumentsAppFolder);
            foreach (string sHex in Directory.GetFiles(INI.UserDocumentsAppFolder, "*.hex")) { File.Delete(sHex); }
            List<string> lsSeen = RunProgram("COM4", "buttonFT", 2);

            // Trace: menu, form1, menu, form1, then a third menu that exits, giving five entries.
            Assert.Equal(5, lsSeen.Count);
            Assert.Equal("menu: COM3   AG Transmitter   CP-14276_04.09 | COM4   FT   CP-14119_40.22", lsSeen[0]);
            Assert.Equal("form1: FT_ONLY COM4 FT_ONLY", lsSeen[1]);
            Assert.Equal(lsSeen[0], lsSeen[2]);
            Assert.Equal(lsSeen[1], lsSeen[3]);
            Assert.Equal(lsSeen[0], lsSeen[4]);
            // After Exit, no startup product remains selected.
            Assert.Equal(ProductSelected.NONE, UTIL.SelectedStartupProduct);
        }

        [Fact]
        public void TheMenuSaysWhenThereAreNoDevicesOrNoPorts()
        {
            // A port with a firmware the menu does not know gives LIST_NO_DEVICES. With no devices
            // at all, the status reports no COM ports.
            Devices.Use(Devices.FT("COM5", "CP-99999_01.00"));
            using (FormSelectDevice fsd = new FormSelectDevice())
            {
                fsd.ScanPorts();
                Assert.Equal(StartupStates.LIST_NO_DEVICES, fsd.meStartupState);
                Assert.StartsWith("No devices found", fsd.Controls["labelStatus"].Text);
                Devices.Use();
                fsd.ScanPorts();
                Assert.StartsWith("No COM Ports found", fsd.Controls["labelStatus"].Text);
            }
        }

        /// <summary>
        /// Serves the folder at 127.0.0.1 with Python's http.server while the action runs.
        /// </summary>
        private static void Serve(string sFolder, Action a)
        {
            // Port 0 lets the system pick a free loopback port. The listener is stopped at once so
            // the server can bind that port.
            var listener = new framework::System.Net.Sockets.TcpListener(framework::System.Net.IPAddress.Loopback, 0);
            listener.Start();
            int iPort = ((framework::System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            INI.WriteINIValue("Update", "BaseUrl", "http://127.0.0.1:" + iPort + "/", INI.GetApplicationIniFilePath());
            using (var server = framework::System.Diagnostics.Process.Start(new framework::System.Diagnostics.ProcessStartInfo("python3",
                "-m http.server " + iPort + " --bind 127.0.0.1 --directory \"" + sFolder + "\"") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true }))
            {
                try
                {
                    // Polls until a TCP connect succeeds, which shows the server is listening
                    // before the action runs.
                    Form1Driver.Pump(() => { try { new framework::System.Net.Sockets.TcpClient("127.0.0.1", iPort).Close(); return true; } catch { return false; } }, 10);
                    a();
                }
                finally
                {
                    // Killing the server and blanking BaseUrl in finally keeps later tests from
                    // seeing this server.
                    server.Kill();
                    INI.WriteINIValue("Update", "BaseUrl", "", INI.GetApplicationIniFilePath());
                }
            }
        }

        [Fact]
        public void AnOfferedUpdate_IsInstalledInsteadOfShowingTheMenu()
        {
            string sInstalled = Form1Driver.Record("msiexec.exe");
            List<string> lsSeen = null;
            // Even with iMenus = 1, the only entry is the update offer: installing takes the place
            // of the menu.
            Serve(Path.Combine(Form1Driver.StubsFolder, "update-server"), () => lsSeen = RunProgram("COM3", "buttonAGTransmitter", 1));

            Assert.Equal(new[] { "update: Current Version: " + UTIL.GetAppVersionString() + ", New Version: 1.0.1.0" }, lsSeen);
            string sInstaller = INI.UserDocumentsAppFolder + "PriteNoSetup.msi";
            // The downloaded installer must match the served file byte for byte as text.
            Assert.Equal(File.ReadAllText(Path.Combine(Form1Driver.StubsFolder, "update-server", "PriteNo", "PriteNoSetup.msi")), File.ReadAllText(sInstaller));
            // msiexec.exe is expected to be started with the downloaded installer's path.
            Assert.True(Form1Driver.Pump(() => File.ReadAllText(sInstalled).Trim() == sInstaller, 10));
        }

        [Fact]
        public void AServerOfTheSameVersion_OrNoServer_OffersNoUpdate()
        {
            string sFolder = Path.Combine(Path.GetTempPath(), "PriteNoSameVersion");
            Directory.CreateDirectory(Path.Combine(sFolder, "PriteNo"));
            // The server reports the app's own version, so no update is offered. After Serve
            // returns there is no server, and still no update is offered.
            File.WriteAllText(Path.Combine(sFolder, "PriteNo", "version.txt"), UTIL.GetAppVersionString());
            Serve(sFolder, () => Assert.False(UTIL.AppUpdate_IsUpdateAvailable("PriteNo")));
            Assert.False(UTIL.AppUpdate_IsUpdateAvailable("PriteNo"));
        }
    }
}
