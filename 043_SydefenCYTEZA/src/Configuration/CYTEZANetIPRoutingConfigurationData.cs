/*
 * Configuration for the KNXnet/IP routing connector: a multicast address, a UDP port and an
 * address string, each with a default. It reads from XML through the base class and renders as one
 * semicolon-separated summary line.
 */
using System.Xml.Serialization;

namespace Sydefen.CYTEZA.Configuration
{
    public class CYTEZANetIPRoutingConfigurationData : CYTEZAInterfaceConfigurationData, IXmlSerializable
    {
        /// <summary>
        /// The defaults are the standard KNXnet/IP routing multicast group and port, kept until a
        /// setter overrides them.
        /// </summary>
        private string _IPAddress = "224.0.23.12";
        private ushort _Port = 3671;
        private string _CYTEZAAddress = "15.15.15";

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

        #region IXmlSerializable Members

        /// <summary>
        /// Delegates entirely to the base class; nothing here reads the routing fields itself.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            base.ReadXml(reader);
        }

        #endregion

        public override string ToString()
        {
            // Produces the prefix, then three values joined by semicolons, in the form
            // "KNXnet/IP-Routing: a;b;c".
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("KNXnet/IP-Routing: ");
            sb.Append(RoutingIPAddress.ToString());
            sb.Append(";");
            sb.Append(RoutingPort.ToString());
            sb.Append(";");
            sb.Append(RoutingCYTEZAAddress);
            return sb.ToString();
        }
    }

}
