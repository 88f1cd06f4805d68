/*
 * Holds network IP interface settings: an IP address that starts empty, port 3671 and the address
 * "15.15.15".
 */
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Sydefen.CYTEZA.Configuration
{
	public class CYTEZANetIPConfigurationData : CYTEZAInterfaceConfigurationData, IXmlSerializable
	{
		public CYTEZANetIPConfigurationData()
		{
		}
		string _IPAddress = string.Empty;
		ushort _Port = 3671;
		string _CYTEZAAddress = "15.15.15";

		public string IPAddress
		{
			get { return _IPAddress; }
			set { _IPAddress = value; }
		}

		public ushort Port
		{
			get { return _Port; }
			set { _Port = value; }
		}

		public string CYTEZAAddress
		{
			get { return _CYTEZAAddress; }
			set { _CYTEZAAddress = value; }
		}

		#region IXmlSerializable Member

		/// <summary>
		/// Because this is declared with new, it hides the base method rather than overriding it;
		/// calls through a base-typed reference skip it, though it only delegates anyway.
		/// </summary>
		public new void ReadXml(XmlReader reader)
		{
			base.ReadXml(reader);

		}


		#endregion

		/// <summary>
		/// The text is built from the inherited tunneling properties, not from IPAddress or Port.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("KNXnet/IP: ");
			sb.Append(TunnelingIPAddress.ToString());
			sb.Append(";");
			sb.Append(TunnelingPort.ToString());
			return sb.ToString();
		}
	}
}
