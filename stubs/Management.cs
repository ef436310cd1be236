// STAND-IN, built in only with -p:StandIns=true: replaces the WMI query classes of
// System.Management (Windows only). The Plug and Play entities are the simulated devices of
// SerialPort.cs, captioned "Simulated <product> transmitter (<port>)"; a query
// "SELECT * FROM <class> WHERE Caption like '<pattern>'" returns those whose caption fits the
// pattern (% any text, _ one character).
using System.Collections;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ManagementBaseObject
    {
        private readonly Dictionary<string, object> dProperties;

        internal ManagementBaseObject(Dictionary<string, object> d) { dProperties = d; }

        public object this[string sProperty] { get { return dProperties[sProperty]; } }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementBaseObject> lObjects;

        internal ManagementObjectCollection(List<ManagementBaseObject> l) { lObjects = l; }

        public IEnumerator GetEnumerator() { return lObjects.GetEnumerator(); }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        private readonly string sQuery;

        public ManagementObjectSearcher(string queryString) { sQuery = queryString; }

        public ManagementObjectCollection Get()
        {
            Match m = Regex.Match(sQuery, @"WHERE\s+Caption\s+like\s+'([^']*)'", RegexOptions.IgnoreCase);
            Regex rLike = new Regex("^" + Regex.Escape(m.Success ? m.Groups[1].Value : "%").Replace("%", ".*").Replace("_", ".") + "$", RegexOptions.IgnoreCase);
            return new ManagementObjectCollection(SerialPort.DeviceFiles().Select(SerialPort.ReadState)
                .Select(d => "Simulated " + d["product"] + " transmitter (" + d["port"] + ")")
                .Where(s => rLike.IsMatch(s))
                .Select(s => new ManagementBaseObject(new Dictionary<string, object> { ["Caption"] = s })).ToList());
        }

        public void Dispose() { }
    }
}
