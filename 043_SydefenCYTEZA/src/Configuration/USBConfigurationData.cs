/*
 * Describes a selected USB interface by a device string, numeric vendor, product and version
 * identifiers, and the descriptor strings. The value -1 and the empty string mark unset values.
 * Reset returns an instance to that unset state, and ToString joins manufacturer, product and
 * version for display.
 */
using System.Xml.Serialization;

namespace Sydefen.CYTEZA.Configuration
{
    public class USBConfigurationData : CYTEZAInterfaceConfigurationData, IXmlSerializable
    {
        private string _USBDevice = string.Empty;
        /// <summary>
        /// -1 means not set, and Reset writes the same value back.
        /// </summary>
        private short _VendorID = -1;
        private short _ProductID = -1;
        private short _VersionNumber = -1;
        private string _ManufacturerString = string.Empty;
        private string _ProductString = string.Empty;
        private string _SerialNumberString = string.Empty;

        public USBConfigurationData() : base()
        {
        }

        public string USBDevice
        {
            get { return _USBDevice; }
            set { _USBDevice = value; }
        }

        public short VendorID
        {
            get { return _VendorID; }
            set { _VendorID = value; }
        }

        public short ProductID
        {
            get { return _ProductID; }
            set { _ProductID = value; }
        }

        public short VersionNumber
        {
            get { return _VersionNumber; }
            set { _VersionNumber = value; }
        }

        public string ManufacturerString
        {
            get { return _ManufacturerString; }
            set { _ManufacturerString = value; }
        }

        public string ProductString
        {
            get { return _ProductString; }
            set { _ProductString = value; }
        }

        public string SerialNumberString
        {
            get { return _SerialNumberString; }
            set { _SerialNumberString = value; }
        }
        #region public

        /// <summary>
        /// Sets every field back to its initializer value, so a reused instance looks unconfigured.
        /// Any field added to the class needs a matching line here.
        /// </summary>
        public void Reset()
        {
            _USBDevice = string.Empty;
            _VendorID = -1;
            _ProductID = -1;
            _VersionNumber = -1;
            _ManufacturerString = string.Empty;
            _ProductString = string.Empty;
            _SerialNumberString = string.Empty;
        }

        #endregion

        #region IXmlSerializable Members

        /// <summary>
        /// Delegates to the base class without reading the USB fields here.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            base.ReadXml(reader);
        }

        #endregion

        public override string ToString()
        {
            // The output has the form "manufacturer : product : version".
            return USBManufacturerString + " : " + USBProductString + " : " + USBVersionNumber.ToString();
        }
    }

}
