/*
 * Holds the settings for one interface link of several kinds (a routing link, two tunneling links
 * and a USB link) and turns them into XML attributes and connector text. ReadXml and WriteXml
 * store each setting as one attribute of a single element, and both sides must use the same
 * attribute name and the same plain or encrypted helper. ReadXml also maps a misspelled config
 * type found in older files and rebuilds the USB connector string. ToString picks one link by
 * ConfigType and, for the IP links, returns the semicolon-separated text that
 * GetConfigConnectorString builds. Clone copies through the public properties, so setter clamps
 * and getter fallbacks also act on the copy.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Cyteza.Falcon.Configuration;
using Sydefen.Definitions;
using Sydefen.Definitions.CYTEZA;
using Cyteza.Falcon.KnxnetIp;
using Sydefen.Definitions.Serialization;
using Sydefen.Utils.Cyteza;

namespace Sydefen.CYTEZA.Configuration
{
    /// <summary>
    /// Each persisted setting appears in three places: ReadXml, WriteXml and Clone. A setting added
    /// to only one of them is lost on a save and load or on a clone.
    /// </summary>
    public class CYTEZAInterfaceConfigurationData : IComparable, ICloneable, IXmlSerializable
    {
        /// <summary>
        /// Only ToString reads this flag, to put a prefix in front of the connector text.
        /// </summary>
        public bool IsGeneric { get; set; } = false;

        //
        // CYTEZA Domain Address;
        private string _IAString = string.Empty;
        /// <summary>
        /// Round-tripped as the "IAString" attribute. None of the connector strings built in this
        /// class uses it.
        /// </summary>
        public string IAString
        {
            get { return _IAString; }
            set { _IAString = value; }

        }

        //
        // Local IP Address (binded to)
        private string _LocalIpAddress = "127.0.0.1";
        /// <summary>
        /// Only the routing connector text uses this. Because the default is non-empty, a new
        /// object's routing text ends with a Local_IP field until this is set to empty.
        /// </summary>
        public string LocalIpAddress
        {
            get { return _LocalIpAddress; }
            set { _LocalIpAddress = value; }
        }

        /// <summary>
        /// This is neither among the XML attributes nor copied by Clone, so after a load or a clone
        /// it holds eThreeLevel.
        /// </summary>
        private ETSImport.ETSDef.GroupAddressStructure _GrpAdrStructure = ETSImport.ETSDef.GroupAddressStructure.eThreeLevel;
        public ETSImport.ETSDef.GroupAddressStructure GrpAddrStructure
        {
            get
            {
                return _GrpAdrStructure;
            }
            set
            {
                _GrpAdrStructure = value;
            }
        }

        //
        // Tunneling connection
        //
        private bool _TunnelUseFalcon = true;
        public bool TunnelUseFalcon
        {
            get { return _TunnelUseFalcon; }
            set { _TunnelUseFalcon = value; }
        }
        public bool TunnelingUseNAT { get; set; } = false;

        /// <summary>
        /// There is no initializer, so this holds the enum's zero value until ReadXml finds a
        /// parsable "IpProtocolType" attribute or a caller sets it.
        /// </summary>
        public IpProtocol IpProtocolType { get; set; }

        public bool AutoReconnect { get; set; } = true;

        public IpProtocol IpProtocolType_2 { get; set; }

        public bool AutoReconnect_2 { get; set; } = true;

        public bool PromiscousMode { get; set; } = false;
        public bool PromiscousMode_2 { get; set; } = false;

        //
        // Routing connection
        //
        private bool _RouteUseFalcon = true;
        public bool RouteUseFalcon
        {
            get { return _RouteUseFalcon; }
            set { _RouteUseFalcon = value; }
        }

        //
        // USB connection
        //
        private bool _UsbUseFalcon = true;
        public bool UsbUseFalcon
        {
            get { return _UsbUseFalcon; }
            set { _UsbUseFalcon = value; }
        }


        private string _TunnelSecurityKey = string.Empty;

        /// <summary>
        /// When this is non-empty, the first tunnel's connector text carries Secure:1; otherwise it
        /// carries Secure:0. It is stored as a plain attribute, not through the encrypted helpers.
        /// </summary>
        public string TunnelSecurityKey
        {
            get { return _TunnelSecurityKey; }
            set { _TunnelSecurityKey = value; }
        }

        private string _RoutingSecurityKey = string.Empty;
        /// <summary>
        /// A non-empty key gives Secure:1 in the routing connector text. It is stored as a plain
        /// attribute.
        /// </summary>
        public string RoutingSecurityKey
        {
            get { return _RoutingSecurityKey; }
            set { _RoutingSecurityKey = value; }
        }

        private string _RouteBackboneKey = string.Empty;

        /// <summary>
        /// Stored through the encrypted attribute helpers, and not used in any connector text.
        /// </summary>
        public string RouteBackboneKey
        {
            get { return _RouteBackboneKey; }
            set { _RouteBackboneKey = value; }
        }

        private string _TunnelingIndividualAddress = "15.15.15";
        public string TunnelingIndividualAddress
        {
            get
            {
                // An empty or null value reads back as "15.15.15", but the field itself keeps the
                // empty value. For example, after setting "" the getter returns "15.15.15", while
                // WriteXml and GetConfigConnectorString, which use the field, see "".
                return !string.IsNullOrEmpty(_TunnelingIndividualAddress) ? _TunnelingIndividualAddress : "15.15.15";
            }
            set { _TunnelingIndividualAddress = value; }
        }

        private int _TunnelingHeartBeatInterval = 1; //sec
        /// <summary>
        /// In seconds. ReadXml puts back 1 when the helper reports the attribute as absent.
        /// </summary>
        public int TunnelingHeartBeatInterval
        {
            get { return _TunnelingHeartBeatInterval; }
            set { _TunnelingHeartBeatInterval = value; }
        }      

        private string _TestGrpAddress = "31/7/255";
        /// <summary>
        /// The setter accepts an empty string. Only ReadXml puts "31/7/255" back when the loaded
        /// value is empty.
        /// </summary>
        public string TestGrpAddress
        {
            get { return _TestGrpAddress; }
            set { _TestGrpAddress = value; }
        }


        private int _UsbHeartbeatInterval = 1; //sec
        public int UsbHeartbeatInterval
        {
            get { return _UsbHeartbeatInterval; }
            set { _UsbHeartbeatInterval = value; }
        }




        private string _RoutingKeyExportPwd = string.Empty;
        public string RoutingKeyExportPwd
        {
            get { return _RoutingKeyExportPwd; }
            set { _RoutingKeyExportPwd = value; }
        }

        private string _TunnelingKeyExportPwd = string.Empty;
        public string TunnelingKeyExportPwd
        {
            get { return _TunnelingKeyExportPwd; }
            set { _TunnelingKeyExportPwd = value; }
        }

        private string _UsbConnectorString = string.Empty;

        /// <summary>
        /// For the eUSBCytezaInterface type, ToString returns this text unchanged. ReadXml rebuilds
        /// it from the "UsbConParams" attribute when that gives parameters.
        /// </summary>
        public string UsbConnectorString
        {
            get { return _UsbConnectorString; }
            set { _UsbConnectorString = value; }
        }

        private string _TunnelingConnectorString = string.Empty;
        public string TunnelingConnectorString
        {
            get { return _TunnelingConnectorString; }
            set { _TunnelingConnectorString = value; }
        }

        private string _RoutingConnectorString = string.Empty;

        public string RoutingConnectorString
        {
            get { return _RoutingConnectorString; }
            set { _RoutingConnectorString = value; }
        }
        
        /// <summary>
        /// Selects which link ToString describes. It is saved as the "SELDRV" attribute.
        /// </summary>
        public CYTEZAConfigType ConfigType { get; set; } = CYTEZAConfigType.eIPCytezaInterface;

        //
        // Routing (multicast) parameters
        //
        private string _RoutingIPAddress = "224.0.23.12";
        public string RoutingIPAddress
        {
            get { return _RoutingIPAddress; }
            set { _RoutingIPAddress = value; }
        }

        private UInt16 _RoutingPort = 3671; // cyteza fixed port
        public UInt16 RoutingPort
        {
            get { return _RoutingPort; }
            set { _RoutingPort = value; }
        }

        private string _RoutingCYTEZAAddress = "15.15.15";
        public string RoutingCYTEZAAddress
        {
            get { return _RoutingCYTEZAAddress; }
            set { _RoutingCYTEZAAddress = value; }
        }

        //
        // Tunneling connection
        //
        private string _TunnelingIPAddress = string.Empty; //it identifies the CYTEZA Gateway
        /// <summary>
        /// The default is empty, so until this is set the tunneling connector text holds an empty
        /// value after "IP_Address:".
        /// </summary>
        public string TunnelingIPAddress
        {
            get { return _TunnelingIPAddress; }
            set { _TunnelingIPAddress = value; }
        }

        private UInt16 _TunnelingPort = 3671;
        public UInt16 TunnelingPort
        {
            get { return _TunnelingPort; }
            set { _TunnelingPort = value; }
        }



        private string _TunnelingIPAddress_2 = "127.0.0.1";
        public string TunnelingIPAddress_2
        {
            get { return _TunnelingIPAddress_2; }
            set { _TunnelingIPAddress_2 = value; }
        }

        private UInt16 _TunnelingPort_2 = 3671;
        public UInt16 TunnelingPort_2
        {
            get { return _TunnelingPort_2; }
            set { _TunnelingPort_2 = value; }
        }

        private bool _TunnelUseFalcon_2 = true;
        public bool TunnelUseFalcon_2
        {
            get { return _TunnelUseFalcon_2; }
            set { _TunnelUseFalcon_2 = value; }
        }
        public bool TunnelingUseNAT_2 { get; set; } = false;

        //
        // CYTEZA Tunnel Individual address
        private string _TunnelingIndividualAddress_2 = "15.15.15";
        public string TunnelingIndividualAddress_2
        {
            get
            {
                // This uses the same fallback as the first tunnel's getter: an empty field reads
                // as "15.15.15", while WriteXml and the connector text use the raw field.
                return !string.IsNullOrEmpty(_TunnelingIndividualAddress_2) ? _TunnelingIndividualAddress_2 : "15.15.15";
            }
            set { _TunnelingIndividualAddress_2 = value; }
        }

        private string _TunnelingConnectorString_2 = string.Empty;
        public string TunnelingConnectorString_2
        {
            get { return _TunnelingConnectorString_2; }
            set { _TunnelingConnectorString_2 = value; }
        }

        private int _AutoTunnelingSwitch = 0;
        public int AutoTunnelingSwitch
        {
            get
            {
                return _AutoTunnelingSwitch;
            }
            set
            {
                // Negative values are stored as 0. For example, setting -3 keeps 0 and setting 2
                // keeps 2. ReadXml and Clone both go through this setter, so loaded and copied
                // values are clamped too.
                if (value < 0)
                    _AutoTunnelingSwitch = 0;
                else
                    _AutoTunnelingSwitch = value;
            }
        }

        //
        // USB connection
        //
        private string _USBUSBDevice = string.Empty;
        public string USBUSBDevice
        {
            get { return _USBUSBDevice; }
            set { _USBUSBDevice = value; }
        }

        private short _USBVendorID = -1;
        /// <summary>
        /// -1 is the unset marker for the vendor ID, the product ID and USBVersionNumber. ToString
        /// shows the version number as -1 while it is unset.
        /// </summary>
        public short USBVendorID { 
            get { return _USBVendorID; }
            set { _USBVendorID = value; }
        }
        private short _USBProductID = -1;
        public short USBProductID { 
            get { return _USBProductID; }
            set { _USBProductID = value; }
        }

        private short _USBVersionNumber = -1;
        public short USBVersionNumber { 
            get { return _USBVersionNumber; }
            set { _USBVersionNumber = value; }
        }

        private string _USBManufacturerString = string.Empty;
        public string USBManufacturerString { 
            get { return _USBManufacturerString; }
            set { _USBManufacturerString = value; }
        }
        private string _USBProductString = string.Empty;
        public string USBProductString { 
            get { return _USBProductString; }
            set { _USBProductString = value; }
        }

        private string _USBSerialNumberString = string.Empty;
        public string USBSerialNumberString
        {
            get { return _USBSerialNumberString; }
            set { _USBSerialNumberString = value; }
        }

        public string _USBKeyExportPwd = string.Empty;
        public string USBKeyExportPwd
        {
            get { return _USBKeyExportPwd; }
            set { _USBKeyExportPwd = value; }
        }

        private string _USBSecurityKey = string.Empty;
        public string USBSecurityKey
        {
            get { return _USBSecurityKey; }
            set { _USBSecurityKey = value; }
        }     

        public string CytezaComponentName { get ; set ; } = string.Empty;

        /// <summary>
        /// ID of the ETS project, but only lower 8 bits, since only a byte is reserved.
        /// </summary>
        private byte _IGSProjectID = 0;
        public byte IGSProjectID
        {
            get { return _IGSProjectID; }
            set { _IGSProjectID = value; }
        }

        /// <summary>
        /// Returning null is the usual answer for an IXmlSerializable type that supplies no schema.
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// All settings are read from attributes of the current element before the reader moves
        /// past it. A value whose helper yields nothing usable, as in the enum reads, leaves the
        /// property as it was.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            // This skips whitespace, comments and declarations so that the reader sits on the
            // element whose attributes follow.
            reader.MoveToContent();

            
            // A null result means the attribute value could not be parsed as a CYTEZAConfigType,
            // which leads to the upgrade attempt below.
            var cfgType = XMLRWTools.ReadEnumAttribute(reader, typeof(CYTEZAConfigType), "SELDRV");

            // upgrade from the misspelled Falcon IP tunneling config type
            if (cfgType == null)
            {
                // Only the exact text "eFaclonIPTunneling" is mapped, to eFalconIPTunneling. Any
                // exception here is logged and swallowed, so loading goes on with ConfigType
                // unchanged.
                try
                {
					string cytezaConfigType = XMLRWTools.ReadStringAttribute(reader, "SELDRV");
					if (cytezaConfigType.Equals("eFaclonIPTunneling"))
						cfgType = (CYTEZAConfigType)Enum.Parse(typeof(CYTEZAConfigType), "eFalconIPTunneling");
				}
				catch (Exception ex)
                {

                    SimpleTrace.DebugError(ex.ToString());
                }
            }

            // If neither parse worked, ConfigType keeps its current value, which is
            // eIPCytezaInterface on a new object.
            if (cfgType != null)
                ConfigType = (CYTEZAConfigType)cfgType;
            RoutingIPAddress = XMLRWTools.ReadStringAttribute(reader, "RIPA");
            RoutingPort = XMLRWTools.ReadUInt16Attribute(reader, "RPORT");
            RoutingCYTEZAAddress = XMLRWTools.ReadStringAttribute(reader, "RKNXA");
            RouteUseFalcon = XMLRWTools.ReadBooleanAttribute(reader, "RouteUseFalcon");
            // Encrypted values must be read with the encrypted helper that matches
            // WriteEncrytedStringAttribute in WriteXml. Reading one with the plain helper would
            // give the stored text, not the original.
            RouteBackboneKey = XMLRWTools.ReadEncryptedStringAttribute(reader, "RouteBackboneKey");
            RoutingSecurityKey = XMLRWTools.ReadStringAttribute(reader, "RoutingSecurityKey");
            RoutingKeyExportPwd = XMLRWTools.ReadEncryptedStringAttribute(reader, "RoutingKeyExportPwd");
            RoutingConnectorString = XMLRWTools.ReadStringAttribute(reader, "RoutingConnectorString");
            TunnelingIPAddress = XMLRWTools.ReadStringAttribute(reader, "TIPA");
            TunnelingPort = XMLRWTools.ReadUInt16Attribute(reader, "TPORT");
            TunnelUseFalcon = XMLRWTools.ReadBooleanAttribute(reader, "TunnelUseFalcon");
            TunnelSecurityKey = XMLRWTools.ReadStringAttribute(reader, "TunnelSecurityKey");
            TunnelingKeyExportPwd = XMLRWTools.ReadEncryptedStringAttribute(reader, "TunnelingKeyExportPwd");
            TunnelingIndividualAddress = XMLRWTools.ReadStringAttribute(reader, "TunnelingIndividualAddress");
            TunnelingUseNAT = XMLRWTools.ReadBooleanAttribute(reader, "TunnelingUseNAT");
            TestGrpAddress = XMLRWTools.ReadStringAttribute(reader, "TestGrpAddress");
            // An empty or missing attribute would otherwise leave the test address empty, so the
            // default is restored here.
            if (string.IsNullOrEmpty(TestGrpAddress))
            {
                TestGrpAddress = "31/7/255";
            }

            TunnelingIPAddress_2 = XMLRWTools.ReadStringAttribute(reader, "TunnelingIPAddress_2");
            TunnelingPort_2 = XMLRWTools.ReadUInt16Attribute(reader, "TunnelingPort_2");
            TunnelUseFalcon_2 = XMLRWTools.ReadBooleanAttribute(reader, "TunnelUseFalcon_2");
            TunnelingIndividualAddress_2 = XMLRWTools.ReadStringAttribute(reader, "TunnelingIndividualAddress_2");
            TunnelingUseNAT_2 = XMLRWTools.ReadBooleanAttribute(reader, "TunnelingUseNAT_2");

            bool hbFlag = true;
            // When the helper clears hbFlag, the saved value is replaced by the 1-second default.
            TunnelingHeartBeatInterval = XMLRWTools.ReadInt32AttributeCheckExists(reader, "TunnelingHeartBeatInterval", ref hbFlag);
            if (!hbFlag)
            {
                TunnelingHeartBeatInterval = 1; //sec
            }

            AutoReconnect = XMLRWTools.ReadBooleanAttribute(reader, "AutoReconnect");
            AutoReconnect_2 = XMLRWTools.ReadBooleanAttribute(reader, "AutoReconnect_2");

            // Assigning through the property applies the clamp, so a saved -5 loads as 0.
            AutoTunnelingSwitch = XMLRWTools.ReadInt32Attribute(reader, "AutoTunnelingSwitch");
            var igsPrtType = XMLRWTools.ReadEnumAttribute(reader, typeof(IpProtocol), "IpProtocolType");

            if (igsPrtType != null)
                IpProtocolType = (IpProtocol)igsPrtType;

            // The same local is reused for the second tunnel. A null result again leaves
            // IpProtocolType_2 unchanged.
            igsPrtType = XMLRWTools.ReadEnumAttribute(reader, typeof(IpProtocol), "IpProtocolType_2");

            if (igsPrtType != null)
                IpProtocolType_2 = (IpProtocol)igsPrtType;

            PromiscousMode = XMLRWTools.ReadBooleanAttribute(reader, "PromiscousMode");
            PromiscousMode_2 = XMLRWTools.ReadBooleanAttribute(reader, "PromiscousMode_2");

            UsbHeartbeatInterval = XMLRWTools.ReadInt32AttributeCheckExists(reader, "UsbHeartbeatInterval", ref hbFlag);
            if (!hbFlag)
            {
                UsbHeartbeatInterval = 1; //sec
            }

            USBUSBDevice = XMLRWTools.ReadStringAttribute(reader, "UUDEV", string.Empty, true);
            USBVendorID = XMLRWTools.ReadShortAttribute(reader, "UVID");
            USBProductID = XMLRWTools.ReadShortAttribute(reader, "UPID");
            USBVersionNumber = XMLRWTools.ReadShortAttribute(reader, "UVNR");
            USBManufacturerString = XMLRWTools.ReadStringAttribute(reader, "UMS");
            USBProductString = XMLRWTools.ReadStringAttribute(reader, "UPS");
            USBSerialNumberString = XMLRWTools.ReadStringAttribute(reader, "USNS");
            UsbUseFalcon = XMLRWTools.ReadBooleanAttribute(reader, "UsbUseFalcon");

            //always generate the usb connector string form the new/old individual variables
            UsbConnectorParameters connparams = XMLRWTools.ReadUsbConnectorParametersAttribute(reader, "UsbConParams");
            // The connector string is built from the parameters when the "UsbConParams" attribute
            // gives any. Otherwise the "UsbConConnectorString" attribute is used, and that is the
            // only USB connector attribute WriteXml emits.
            if (connparams != null)
            {
                UsbConnectorString = connparams.ToConnectionString();
            }
            else
            {
                //for backwards compatibility... if exists... -> take it
                UsbConnectorString = XMLRWTools.ReadStringAttribute(reader, "UsbConConnectorString", string.Empty, true);
            }
            
            USBSecurityKey = XMLRWTools.ReadStringAttribute(reader, "USBSecurityKey");
            USBKeyExportPwd = XMLRWTools.ReadEncryptedStringAttribute(reader, "USBKeyExportPwd");

            IAString = XMLRWTools.ReadStringAttribute(reader, "IAString");

            LocalIpAddress = XMLRWTools.ReadStringAttribute(reader, "LocalIpAddress");

            IGSProjectID = XMLRWTools.ReadByteAttribute(reader, "IGSPID");

            // IsEmptyElement describes the current node, so it has to be taken before
            // ReadStartElement moves the reader on.
            bool isEmptyElement = reader.IsEmptyElement;
            reader.ReadStartElement();

            // A self-closing element has no end tag, so ReadEndElement is only called when the
            // element was written with one.
            if (false == isEmptyElement)
            {
                reader.ReadEndElement();
            }
        }     

        /// <summary>
        /// Only attributes are written, so the caller must already have opened the element. The
        /// attribute names must stay identical to those in ReadXml, or existing saved files stop
        /// loading those settings.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            // The enum is written by name. ReadXml parses it back and falls back to the
            // misspelled-name mapping only when parsing fails.
            XMLRWTools.WriteEnumAttribute(writer, "SELDRV", ConfigType);

            XMLRWTools.WriteStringAttribute(writer, "RIPA", _RoutingIPAddress);
            XMLRWTools.WriteUInt16Attribute(writer, "RPORT", _RoutingPort);
            XMLRWTools.WriteStringAttribute(writer, "RKNXA", _RoutingCYTEZAAddress);
            XMLRWTools.WriteBooleanAttribute(writer, "RouteUseFalcon", _RouteUseFalcon);
            // This uses the encrypted writer; RoutingSecurityKey on the next-but-one line uses the
            // plain writer. Each must match its counterpart in ReadXml.
            XMLRWTools.WriteEncrytedStringAttribute(writer, "RouteBackboneKey", _RouteBackboneKey);
            XMLRWTools.WriteStringAttribute(writer, "RoutingSecurityKey", _RoutingSecurityKey);
            XMLRWTools.WriteEncrytedStringAttribute(writer, "RoutingKeyExportPwd", _RoutingKeyExportPwd);
            XMLRWTools.WriteStringAttribute(writer, "RoutingConnectorString", _RoutingConnectorString);

            XMLRWTools.WriteStringAttribute(writer, "TIPA", _TunnelingIPAddress);
            XMLRWTools.WriteUInt16Attribute(writer, "TPORT", _TunnelingPort);
            XMLRWTools.WriteBooleanAttribute(writer, "TunnelUseFalcon", _TunnelUseFalcon);
            XMLRWTools.WriteStringAttribute(writer, "TunnelSecurityKey", _TunnelSecurityKey);
            XMLRWTools.WriteEncrytedStringAttribute(writer, "TunnelingKeyExportPwd", _TunnelingKeyExportPwd);
            // The raw field is written, so an empty individual address is saved as empty, even
            // though the getter reports "15.15.15".
            XMLRWTools.WriteStringAttribute(writer, "TunnelingIndividualAddress", _TunnelingIndividualAddress);
            // TunnelingConnectorString, TunnelingConnectorString_2, CytezaComponentName and
            // IsGeneric are not written. After a save and load they keep their defaults.
            XMLRWTools.WriteStringAttribute(writer, "IAString", _IAString);
            XMLRWTools.WriteBooleanAttribute(writer, "TunnelingUseNAT", TunnelingUseNAT);
            XMLRWTools.WriteInt32Attribute(writer, "TunnelingHeartBeatInterval", _TunnelingHeartBeatInterval);
            XMLRWTools.WriteStringAttribute(writer, "TestGrpAddress", _TestGrpAddress);
            XMLRWTools.WriteBooleanAttribute(writer, "AutoReconnect", AutoReconnect);
            XMLRWTools.WriteBooleanAttribute(writer, "AutoReconnect_2", AutoReconnect_2);


            XMLRWTools.WriteEnumAttribute(writer, "IpProtocolType", IpProtocolType);
            XMLRWTools.WriteEnumAttribute(writer, "IpProtocolType_2", IpProtocolType_2);
            XMLRWTools.WriteBooleanAttribute(writer, "PromiscousMode", PromiscousMode);
            XMLRWTools.WriteBooleanAttribute(writer, "PromiscousMode_2", PromiscousMode_2);

            XMLRWTools.WriteStringAttribute(writer, "TunnelingIPAddress_2", _TunnelingIPAddress_2);
            XMLRWTools.WriteUInt16Attribute(writer, "TunnelingPort_2", _TunnelingPort_2);
            XMLRWTools.WriteBooleanAttribute(writer, "TunnelUseFalcon_2", _TunnelUseFalcon_2);
            XMLRWTools.WriteStringAttribute(writer, "TunnelingIndividualAddress_2", _TunnelingIndividualAddress_2);
            XMLRWTools.WriteBooleanAttribute(writer, "TunnelingUseNAT_2", TunnelingUseNAT_2);

            XMLRWTools.WriteInt32Attribute(writer, "AutoTunnelingSwitch", _AutoTunnelingSwitch);

            XMLRWTools.WriteInt32Attribute(writer, "UsbHeartbeatInterval", _UsbHeartbeatInterval);

            XMLRWTools.WriteStringAttribute(writer, "UUDEV", _USBUSBDevice);

            XMLRWTools.WriteShortAttribute(writer, "UVID", _USBVendorID);
            XMLRWTools.WriteShortAttribute(writer, "UPID", _USBProductID);
            XMLRWTools.WriteShortAttribute(writer, "UVNR", _USBVersionNumber);
            XMLRWTools.WriteStringAttribute(writer, "UMS", _USBManufacturerString);
            XMLRWTools.WriteStringAttribute(writer, "UPS", _USBProductString);
            XMLRWTools.WriteStringAttribute(writer, "USNS", _USBSerialNumberString);
            XMLRWTools.WriteBooleanAttribute(writer, "UsbUseFalcon", _UsbUseFalcon);
            XMLRWTools.WriteStringAttribute(writer, "USBSecurityKey", _USBSecurityKey);
            XMLRWTools.WriteEncrytedStringAttribute(writer, "USBKeyExportPwd", _USBKeyExportPwd);
            // The USB connector text is saved under the name that ReadXml uses as its fallback, so
            // it loads back through that branch when no "UsbConParams" parameters are found.
            XMLRWTools.WriteStringAttribute(writer, "UsbConConnectorString", this.UsbConnectorString);

            XMLRWTools.WriteStringAttribute(writer, "LocalIpAddress", _LocalIpAddress);

            // Saved as a single byte, matching ReadByteAttribute in ReadXml.
            XMLRWTools.WriteByteAttribute(writer, "IGSPID", _IGSProjectID);
        }





        #region IComparable Members

        /// <summary>
        /// Every call returns 1; obj is not inspected, so null is accepted as well.
        /// </summary>
        public virtual int CompareTo(object obj)
        {
            // let them all be unsorted
            return 1;
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// This is a field-by-field copy through the public properties. A new setting has to be
        /// added here as well, or clones lose it. CytezaComponentName is not copied and starts empty
        /// on the clone.
        /// </summary>
        public virtual object Clone()
        {
            // The new object starts from the field defaults, so any property not assigned below,
            // such as GrpAddrStructure, keeps its default rather than the source's value.
            CYTEZAInterfaceConfigurationData clone = new CYTEZAInterfaceConfigurationData();

            clone.ConfigType = ConfigType;
            clone.RoutingIPAddress = RoutingIPAddress;
            clone.RoutingPort = RoutingPort;
            clone.RoutingCYTEZAAddress = RoutingCYTEZAAddress;
            clone.RouteBackboneKey = RouteBackboneKey;

            clone.RouteUseFalcon = RouteUseFalcon;
            clone.RoutingKeyExportPwd = RoutingKeyExportPwd;
            clone.RoutingConnectorString = RoutingConnectorString;
            clone.RoutingSecurityKey = RoutingSecurityKey;


            clone.TunnelingIPAddress = TunnelingIPAddress;
            clone.TunnelingPort = TunnelingPort;
            clone.TunnelSecurityKey = TunnelSecurityKey;
            clone.TunnelUseFalcon = TunnelUseFalcon;
            clone.TunnelingKeyExportPwd = TunnelingKeyExportPwd;
            clone.TunnelingUseNAT = TunnelingUseNAT;
            clone.TunnelingConnectorString = TunnelingConnectorString;
            // The value is copied through the getter, so a source with an empty individual address
            // gives the clone "15.15.15".
            clone.TunnelingIndividualAddress = TunnelingIndividualAddress;
            clone.AutoReconnect = AutoReconnect;
            clone.IpProtocolType = IpProtocolType;
            clone.PromiscousMode = PromiscousMode;

            clone.TunnelingIPAddress_2 = TunnelingIPAddress_2;
            clone.TunnelingPort_2 = TunnelingPort_2;
            clone.TunnelUseFalcon_2 = TunnelUseFalcon_2;
            clone.TunnelingUseNAT_2 = TunnelingUseNAT_2;
            clone.TunnelingConnectorString_2 = TunnelingConnectorString_2;
            clone.TunnelingIndividualAddress_2 = TunnelingIndividualAddress_2;
            clone.AutoReconnect_2 = AutoReconnect_2;
            clone.IpProtocolType_2 = IpProtocolType_2;
            clone.PromiscousMode_2 = PromiscousMode_2;

            // Goes through the clamping setter, though the source value is already non-negative.
            clone.AutoTunnelingSwitch = AutoTunnelingSwitch;

            clone.TestGrpAddress = TestGrpAddress;
            clone.TunnelingHeartBeatInterval = TunnelingHeartBeatInterval;

            clone.UsbHeartbeatInterval = UsbHeartbeatInterval;

            clone.USBUSBDevice = USBUSBDevice;

            clone.USBVendorID = USBVendorID;
            clone.USBProductID = USBProductID;
            clone.USBVersionNumber = USBVersionNumber;
            clone.USBManufacturerString = USBManufacturerString;
            clone.USBProductString = USBProductString;
            clone.USBSerialNumberString = USBSerialNumberString;
            clone.UsbConnectorString = UsbConnectorString;
            clone.UsbUseFalcon = UsbUseFalcon;

            clone.IAString = IAString;

            clone.USBKeyExportPwd = USBKeyExportPwd;
            clone.USBSecurityKey = USBSecurityKey;

            clone.IsGeneric = IsGeneric;
            clone.IGSProjectID = IGSProjectID;
            clone.LocalIpAddress = LocalIpAddress;

            return clone;
        }
        #endregion

        /// <summary>
        /// Generates the connector string info necessary for establishing of the connection.
        /// </summary>
        public string GetConfigConnectorString(CytezaConfigDataTypes cytezaConfigData)
        {
            // The text is gathered in sb, and sb is what the method returns.
            string connectorString = string.Empty;
            var sb = new StringBuilder();
            try
            {
                // Each case emits a link kind, the library choice ("Falcon" or "SydeFen"), then
                // Key:value fields joined by ';'. Any other value of cytezaConfigData gives an
                // empty string.
                switch (cytezaConfigData)
                {
                    // With the defaults and no key this yields
                    // "Tunneling;Falcon;Secure:0;IP_Address:;Port:3671;IA:15.15.15;NAT:0", because
                    // TunnelingIPAddress starts empty.
                    case CytezaConfigDataTypes.eConfigTunneling:
                        sb.Append("Tunneling");
                        sb.Append(';');
                        sb.Append(this.TunnelUseFalcon ? "Falcon" : "SydeFen");
                        sb.Append(';');
                        sb.Append("Secure");
                        sb.Append(':');
                        sb.Append(!string.IsNullOrEmpty(this.TunnelSecurityKey) ? "1" : "0");
                        sb.Append(';');
                        sb.Append("IP_Address");
                        sb.Append(':');
                        // The fields are read directly, so the individual address's getter
                        // fallback does not apply: an empty field produces "IA:" with no value.
                        sb.Append(this._TunnelingIPAddress);
                        sb.Append(';');
                        sb.Append("Port");
                        sb.Append(':');
                        // The port is appended as a decimal number, for example 3671.
                        sb.Append(this._TunnelingPort);
                        sb.Append(';');
                        sb.Append("IA");
                        sb.Append(':');
                        sb.Append(this._TunnelingIndividualAddress);
                        sb.Append(';');
                        sb.Append("NAT");
                        sb.Append(":");
                        sb.Append(this.TunnelingUseNAT ? "1" : "0");
                        break;
                    case CytezaConfigDataTypes.eConfigTunneling_2:
                        sb.Append("Tunneling");
                        sb.Append(';');
                        sb.Append(this.TunnelUseFalcon_2 ? "Falcon" : "SydeFen");
                        sb.Append(';');
                        sb.Append("Secure");
                        sb.Append(':');
                        sb.Append(!string.IsNullOrEmpty(this.TunnelSecurityKey) ? "1" : "0");
                        sb.Append(';');
                        sb.Append("IP_Address");
                        sb.Append(':');
                        sb.Append(this._TunnelingIPAddress_2);
                        sb.Append(';');
                        sb.Append("Port");
                        sb.Append(':');
                        sb.Append(this._TunnelingPort_2);
                        sb.Append(';');
                        sb.Append("IA");
                        sb.Append(':');
                        sb.Append(this._TunnelingIndividualAddress_2);
                        sb.Append(';');
                        sb.Append("NAT");
                        sb.Append(":");
                        sb.Append(this.TunnelingUseNAT_2 ? "1" : "0");
                        break;
                    // The routing text ends with IA and has no NAT field, unlike the tunneling
                    // texts.
                    case CytezaConfigDataTypes.eConfigRouting:
                        sb.Append("Routing");
                        sb.Append(';');
                        sb.Append(this._RouteUseFalcon ? "Falcon" : "SydeFen");
                        sb.Append(';');
                        sb.Append("Secure");
                        sb.Append(':');
                        sb.Append(!string.IsNullOrEmpty(this.RoutingSecurityKey) ? "1" : "0");
                        sb.Append(';');
                        sb.Append("IP_Address");
                        sb.Append(':');
                        sb.Append(this.RoutingIPAddress);
                        sb.Append(';');
                        sb.Append("Port");
                        sb.Append(':');
                        sb.Append(this.RoutingPort);
                        sb.Append(';');
                        sb.Append("IA");
                        sb.Append(':');
                        sb.Append(this._RoutingCYTEZAAddress);

                        // The separator and the Local_IP field share the same test, so the text
                        // never ends with a stray ';' when LocalIpAddress is empty.
                        if (!string.IsNullOrEmpty(this.LocalIpAddress))
                            sb.Append(';');
                        if (!string.IsNullOrEmpty(this.LocalIpAddress))
                        {
                            sb.Append("Local_IP");
                            sb.Append(':');
                            sb.Append(this._LocalIpAddress);
                        }
                        break;
                    default:
                        break;

                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }

            return sb.ToString();
        }

        /// <summary>
        /// The text follows ConfigType. USB uses the stored connector string. The ETS USB type uses
        /// "Sydefen:manufacturer:product:version". Both tunnel types and both routing types
        /// delegate to GetConfigConnectorString. Unknown types give only the prefix.
        /// </summary>
        public override string ToString()
        {
            // Remains empty for any ConfigType without a case below, so only the prefix, if any,
            // is returned.
            string cfgString = string.Empty;
            try
            {
                switch (ConfigType)
                {
                    
                    case CYTEZAConfigType.eUSBCytezaInterface:
                        cfgString = this.UsbConnectorString;
                        break;
                    case CYTEZAConfigType.eEtsUsbCytezaInterface:
                        // USBVersionNumber is formatted as a signed number, so an unset version
                        // shows as -1, for example "Sydefen:Maker:Stick:-1".
                        cfgString = string.Format("{0}:{1}:{2}:{3}", "Sydefen", this.USBManufacturerString, this.USBProductString, this.USBVersionNumber);
                        break;
                    case CYTEZAConfigType.eFalconIPTunneling:
                        cfgString = GetConfigConnectorString(CytezaConfigDataTypes.eConfigTunneling);
                        break;
                    case CYTEZAConfigType.eFalconIPTunneling_2:
                        cfgString = GetConfigConnectorString(CytezaConfigDataTypes.eConfigTunneling_2);
                        break;
                    // Both routing types produce identical text; the two differ in the output only
                    // through the Local_IP field, which depends on LocalIpAddress.
                    case CYTEZAConfigType.eIPCytezaInterface:
                        cfgString = GetConfigConnectorString(CytezaConfigDataTypes.eConfigRouting); // routing
                        break;
                    case CYTEZAConfigType.eIPCytezaInterface_Binded:
                        cfgString = GetConfigConnectorString(CytezaConfigDataTypes.eConfigRouting); // binded routing
                        break;
                    // This type reuses the first tunnel's connector text, so it is
                    // indistinguishable from eFalconIPTunneling in the output.
                    case CYTEZAConfigType.eEIBCytezaInterface:
                        cfgString = GetConfigConnectorString(CytezaConfigDataTypes.eConfigTunneling); // ETS Compatibility tunnel old label
                        break;
                    default:
                        break;

                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }

            // The prefix is added even when cfgString is empty, so a generic configuration of an
            // unhandled type returns just "Generic config:".
            string prefix = this.IsGeneric ? "Generic config:" : string.Empty;
            return prefix + cfgString;
        }
    }
}
