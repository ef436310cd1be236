/*
 * Finds devices by asking every serial port for a version, first as an AG transmitter and then as
 * an FT, and lists one line per port that answers. The list is built when the window is shown and
 * on each Rescan, with mlDevices kept index-aligned to listDevices so a selected line maps to its
 * port and product. A product button only accepts a selected line of that same product; it then
 * stores the product and port in UTIL and closes. After each scan, the log lines are copied to the
 * window list and to the log file, then cleared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Output;

namespace PriteNo
{
    /// <summary>
    /// The device menu: scans every port for an AG transmitter or an FT, lists what answers, and
    /// hands the chosen product and port to Program. Leaving without a choice leaves the product
    /// NONE, which ends the program.
    /// </summary>
    public partial class FormSelectDevice : Form
    {
        /// <summary>
        /// Writes into listOutput, so scan messages appear in the window.
        /// </summary>
        public Log cLogger;
        /// <summary>
        /// The last step reached by ScanPorts, which its status switch reads.
        /// </summary>
        public StartupStates meStartupState = StartupStates.WAITING;

        /// <summary>
        /// Port and product of each line of listDevices, in the same order.
        /// </summary>
        private readonly List<KeyValuePair<string, ProductSelected>> mlDevices = new List<KeyValuePair<string, ProductSelected>>();

        public FormSelectDevice()
        {
            InitializeComponent();
            cLogger = new Log(ref listOutput);
            // Starting from NONE and no port means closing the window any other way than a product
            // button leaves no choice.
            UTIL.SelectedStartupProduct = ProductSelected.NONE;
            UTIL.SelectedStartupCOMPort = "";
            // COM's receive handler reads the port it is handed here.
            COM.ThisSerialPort = serialPort1;
            serialPort1.DataReceived += COM.serialPort1_DataReceived;
            this.Text = "PriteNo v" + UTIL.GetAppVersionString() + " - Select Device";
        }

        private void FormSelectDevice_Shown(object sender, EventArgs e)
        {
            ScanPorts();
        }

        private void ButtonRescan_Click(object sender, EventArgs e)
        {
            ScanPorts();
        }

        /// <summary>
        /// Walks the StartupStates steps: build the port list, then ask each port for each
        /// product's version, and show the outcome.
        /// </summary>
        public void ScanPorts()
        {
            string sMethod = MethodBase.GetCurrentMethod().Name;
            // The previous lines are kept to tell whether a rescan changed the list.
            string[] asBefore = listDevices.Items.Cast<string>().ToArray();
            try
            {
                meStartupState = StartupStates.BUILD_PORT_LIST;
                labelStatus.Text = "Scanning ports, please wait ..";
                // Repaints the status text before the scan.
                Refresh();
                string[] asPorts = COM.GetArrayOfPorts();
                mlDevices.Clear();
                listDevices.Items.Clear();
                if (asPorts.Length == 0)
                {
                    meStartupState = StartupStates.LIST_NO_PORTS;
                }
                else
                {
                    meStartupState = StartupStates.SCAN_EACH_PORT_INIT;
                    // COM.Closing is set false before any port is queried.
                    COM.Closing = false;
                    meStartupState = StartupStates.SCANNING_PORTS;
                    foreach (string sPort in asPorts)
                    {
                        // AG is tried first and the loop stops at the first answer, so a port
                        // answering as AG is never asked as FT and gives at most one line.
                        foreach (ProductSelected eProduct in new[] { ProductSelected.AG_TRANSMITTER_ONLY, ProductSelected.FT_ONLY })
                        {
                            string sVersion = "";
                            serialPort1.PortName = sPort;
                            if (COM.SendCommand_ReadVersionFast(serialPort1, eProduct, ref cLogger, ref sVersion))
                            {
                                mlDevices.Add(new KeyValuePair<string, ProductSelected>(sPort, eProduct));
                                // Each line shows port, product name and version, with NULs turned
                                // into spaces and the ends trimmed.
                                listDevices.Items.Add(sPort + "   " + DeviceProductName(eProduct) + "   " + sVersion.Replace('\0', ' ').Trim());
                                break;
                            }
                        }
                    }
                    // An unchanged list and a changed one both reach the default status message
                    // with the device count.
                    meStartupState = mlDevices.Count == 0 ? StartupStates.LIST_NO_DEVICES
                        : (UTIL.ArraysCompare(listDevices.Items.Cast<string>().ToArray(), asBefore) ? StartupStates.LIST_VALID_NO_CHANGE : StartupStates.LIST_FOUND_DEVICES);
                }
            }
            catch (Exception ex)
            {
                meStartupState = StartupStates.SCAN_PORTS_ERROR;
                cLogger.OutError(sMethod, "Error Scanning Ports", ex, false);
            }
            switch (meStartupState)
            {
                case StartupStates.LIST_NO_PORTS:
                    labelStatus.Text = "No COM Ports found: connect the device USB cable, then Rescan.";
                    break;
                case StartupStates.LIST_NO_DEVICES:
                    labelStatus.Text = "No devices found: confirm the device is powered and connected, then Rescan.";
                    break;
                case StartupStates.SCAN_PORTS_ERROR:
                    labelStatus.Text = "Error scanning the ports, see the log.";
                    break;
                default:
                    labelStatus.Text = mlDevices.Count.ToString() + " device(s) found: select one, then its product.";
                    break;
            }
            cLogger.Out(labelStatus.Text);
            // The console lines are shown, and the log lines written, then cleared, so each scan
            // outputs only its own lines.
            listOutput.Items.AddRange(cLogger.ConsoleListFull.ToArray());
            cLogger.ConsoleListFull.Clear();
            LOGFILE.WriteToLogFile(cLogger.LogListFull.ToArray(), cLogger);
            cLogger.LogListFull.Clear();
        }

        private static string DeviceProductName(ProductSelected eProduct)
        {
            return eProduct == ProductSelected.FT_ONLY ? "FT" : "AG Transmitter";
        }

        private void ButtonAGTransmitter_Click(object sender, EventArgs e)
        {
            ChooseDevice(ProductSelected.AG_TRANSMITTER_ONLY);
        }

        private void ButtonFT_Click(object sender, EventArgs e)
        {
            ChooseDevice(ProductSelected.FT_ONLY);
        }

        /// <summary>
        /// Goes on with the selected device when it is of the product of the button pressed.
        /// </summary>
        private void ChooseDevice(ProductSelected eProduct)
        {
            int i = listDevices.SelectedIndex;
            // SelectedIndex is -1 with no selection; choosing an FT line and pressing the AG
            // button leaves the form open with a hint.
            if (i < 0 || mlDevices[i].Value != eProduct)
            {
                labelStatus.Text = "Select a listed " + DeviceProductName(eProduct) + " device first.";
                return;
            }
            UTIL.SelectedStartupProduct = eProduct;
            UTIL.SelectedStartupCOMPort = mlDevices[i].Key;
            Close();
        }

        private void ButtonExit_Click(object sender, EventArgs e)
        {
            // Exit clears the product, which ends the program as the class comment describes.
            UTIL.SelectedStartupProduct = ProductSelected.NONE;
            Close();
        }
    }
}
