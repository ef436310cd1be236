// STAND-IN, built in only with -p:StandIns=true: replaces System.IO.Ports.SerialPort (whose Mono
// version cannot raise DataReceived) with a simulated transmitter on each port. Each device is one
// plain text file of key=value lines (port, product AG or FT, firmware, then one line per setting
// name); PRITENO_DEVICES lists those files, separated as PATH is. The device understands the
// commands of its product's table (Commands_AG.txt / Commands_FT.txt beside the program) and
// answers each framed request in the layout the program's parsers read. Writes are saved to the
// file, and the file is read again for every request, so another process may change it.
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;

namespace System.IO.Ports
{
    public delegate void SerialDataReceivedEventHandler(object sender, SerialDataReceivedEventArgs e);

    public class SerialDataReceivedEventArgs : EventArgs
    {
        public SerialData EventType { get; } = SerialData.Chars;
    }

    public class SerialPort : Component
    {
        public const string DevicesVariable = "PRITENO_DEVICES";

        private readonly List<byte> lbReceived = new List<byte>();

        public SerialPort() { }
        public SerialPort(IContainer container) { container.Add(this); }

        public event SerialDataReceivedEventHandler DataReceived;
        public string PortName { get; set; } = "COM1";
        public int BaudRate { get; set; } = 9600;
        public StopBits StopBits { get; set; } = StopBits.One;
        public int ReadBufferSize { get; set; } = 4096;
        public int WriteBufferSize { get; set; } = 2048;
        public int ReceivedBytesThreshold { get; set; } = 1;
        public bool IsOpen { get; private set; }

        public int BytesToRead { get { lock (lbReceived) { return lbReceived.Count; } } }

        public static string[] GetPortNames()
        {
            return DeviceFiles().Select(s => ReadState(s)["port"]).ToArray();
        }

        public void Open()
        {
            if (IsOpen) { throw new InvalidOperationException("The port is already open."); }
            if (DeviceFileForPort(PortName) == null) { throw new IOException("The port '" + PortName + "' does not exist."); }
            IsOpen = true;
        }

        public void Close() { IsOpen = false; }

        public void DiscardInBuffer() { lock (lbReceived) { lbReceived.Clear(); } }

        public int Read(byte[] buffer, int offset, int count)
        {
            lock (lbReceived)
            {
                count = Math.Min(count, lbReceived.Count);
                lbReceived.CopyTo(0, buffer, offset, count);
                lbReceived.RemoveRange(0, count);
                return count;
            }
        }

        /// <summary>
        /// The device answers on a worker thread, as the real port raises DataReceived.
        /// </summary>
        public void Write(byte[] buffer, int offset, int count)
        {
            if (!IsOpen) { throw new InvalidOperationException("The port is closed."); }
            string sFile = DeviceFileForPort(PortName);
            string sRequest = new string(buffer.Skip(offset).Take(count).Select(b => (char)b).ToArray());
            string sReply = sFile == null ? null : Answer(sFile, sRequest);
            if (sReply == null) { return; }
            ThreadPool.QueueUserWorkItem(_ =>
            {
                Thread.Sleep(2);
                lock (lbReceived) { lbReceived.AddRange(sReply.Select(c => (byte)c)); }
                DataReceived?.Invoke(this, new SerialDataReceivedEventArgs());
            });
        }

        #region The simulated transmitter
        internal static IEnumerable<string> DeviceFiles()
        {
            string s = Environment.GetEnvironmentVariable(DevicesVariable) ?? "";
            return s.Split(new[] { Path.PathSeparator }, StringSplitOptions.RemoveEmptyEntries).Where(File.Exists);
        }

        private static string DeviceFileForPort(string sPort)
        {
            return DeviceFiles().FirstOrDefault(s => string.Equals(ReadState(s)["port"], sPort, StringComparison.OrdinalIgnoreCase));
        }

        internal static Dictionary<string, string> ReadState(string sFile)
        {
            var d = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) { ["port"] = "" };
            foreach (string sLine in File.ReadAllLines(sFile).Where(l => l.Contains("=")))
            {
                d[sLine.Substring(0, sLine.IndexOf('=')).Trim()] = sLine.Substring(sLine.IndexOf('=') + 1).Trim();
            }
            return d;
        }

        private static void WriteState(string sFile, Dictionary<string, string> dState)
        {
            File.WriteAllLines(sFile, dState.Select(kv => kv.Key + "=" + kv.Value));
        }

        /// <summary>
        /// Computes the reply frame to one request frame, or null for a request the device does not
        /// understand.
        /// </summary>
        private static string Answer(string sFile, string sRequest)
        {
            if (sRequest.Length < 2 || sRequest[0] != '\x02' || sRequest[sRequest.Length - 1] != '\x03') { return null; }
            string sPayload = sRequest.Substring(1, sRequest.Length - 2);
            var dState = ReadState(sFile);
            // mute=N: the device misses its next N requests, as one still starting up does.
            int iMute = dState.ContainsKey("mute") ? int.Parse(dState["mute"]) : 0;
            if (iMute > 0)
            {
                dState["mute"] = (iMute - 1).ToString();
                WriteState(sFile, dState);
                return null;
            }
            string sTable = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Commands_" + dState["product"] + ".txt");
            // Rows: name, read command, write command, ... type (column 15)
            var lRows = File.ReadAllLines(sTable).Where(l => !l.StartsWith("#")).Select(l => l.Split(',')).Where(a => a.Length > 14).ToList();
            string[] aRead = lRows.FirstOrDefault(a => a[1].Length > 0 && a[1] == sPayload);
            string[] aWrite = lRows.Where(a => a[2].Length > 0 && sPayload.StartsWith(a[2])).OrderByDescending(a => a[2].Length).FirstOrDefault();
            string sReply;
            if (aRead != null)
            {
                string sName = aRead[0].ToLower();
                string sKey = (sName == "version.upper" || sName == "version") ? "firmware" : sName;
                string sValue = dState.ContainsKey(sKey) ? dState[sKey] : "0";
                string sEcho2 = sPayload.Substring(0, 2);
                if (sName == "config" || sName == "hz.cycle" || (sName == "lcd" && dState["product"] == "FT")) { sReply = sEcho2 + sValue + "1"; }
                else if (sName == "pdamp" || sName == "fullpdamp" || sName == "tunit") { sReply = sEcho2 + sValue; }
                else { sReply = sPayload + (aRead[14].ToLower().Contains("y") ? "" : "1") + sValue; }
            }
            else if (aWrite != null)
            {
                string sName = aWrite[0].ToLower();
                string sParameter = sPayload.Substring(aWrite[2].Length);
                if (!aWrite[14].ToLower().Contains("x"))
                {
                    dState[sName] = sParameter;
                    WriteState(sFile, dState);
                }
                if (sName == "pdamp" || sName == "fullpdamp") { sReply = sPayload; }
                else if (sName == "config" || sName == "hz.cycle" || sName == "tunit" || sName == "lcd") { sReply = sPayload + "1"; }
                else { sReply = aWrite[2] + (aWrite[14].ToLower().Contains("z") ? "" : "1") + sParameter; }
            }
            else
            {
                return null;
            }
            return "\x02" + sReply + "\x03";
        }
        #endregion
    }
}
