/*
 * Configuration data for an IGS connection: a one-byte project identifier on top of the shared
 * interface settings, with XML reading left to the base class.
 */
using System.Xml.Serialization;

namespace Sydefen.CYTEZA.Configuration
{
    public class IGSConfigurationData : CYTEZAInterfaceConfigurationData, IXmlSerializable
    {
        private byte _ProjectID;

        public IGSConfigurationData()
            : base()
        {
        }

        public byte ProjectID
        {
            get 
            {
                return _ProjectID; 
            }
            set
            {
                _ProjectID = value;
            }
        }

        #region IXmlSerializable Members

        public void ReadXml(System.Xml.XmlReader reader)
        {
            base.ReadXml(reader);
        }

        #endregion

        /// <summary>
        /// Renders as "IGS-ID: " followed by the IGSProjectID value.
        /// </summary>
        public override string ToString()
        {
            return "IGS-ID: " + IGSProjectID.ToString();
        }
    }

}
