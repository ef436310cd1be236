/*
 * Declares nested types on the form: a sender-only callback delegate and three status enums.
 */
using System.ComponentModel;
using System.IO.Ports;
using System.Resources;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Management;

namespace PriteNo
{
	public partial class Form1 : System.Windows.Forms.Form
	{
		public delegate void DataCOMAcquired(object sender);

		/// <summary>
		/// Unknown is member zero, so an unassigned field of either result enum reads as Unknown.
		/// </summary>
		public enum ReadSettingResult { Unknown, NotFound, WriteOnly, Failed, Success, TestOnly }
		public enum WriteSettingResult { Unknown, NotFound, Ignored_Or_Invalid, ReadOnly, Failed, Success, TestOnly }
		/// <summary>
		/// UNKNOWN is zero and therefore the default value.
		/// </summary>
		public enum SensorStatus { UNKNOWN, COMMS_FAILURE, OK }
	}
}
