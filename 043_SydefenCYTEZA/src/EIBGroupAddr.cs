/*
 * Holds a group address as a byte array and compares, clones and serializes it by value. The
 * address can be built from a string, an int, or two- or three-level parts. The part constructors
 * pack the first part into the top five bits of byte 0 and the rest below it. ToInt reads the two
 * bytes back as a big-endian 16-bit number, and the XML form stores just that int, which ReadXml
 * turns back into bytes through SetGroupAddr(int).
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Sydefen.Definitions;
using Sydefen.Definitions.Serialization;
using Sydefen.Resources;

namespace Sydefen.CYTEZA
{
    /// <summary>
    /// Summary description for EIBGroupAddr.
    /// </summary>
    [Serializable()]
    [XmlRoot("EGA")]
    public class EIBGroupAddr : ICloneable, IXmlSerializable
    {
        /// <summary>
        /// Error text thrown by the part constructors on out-of-range input; InitStaticStrings
        /// passes it by ref to ResXHelper.GetString together with the resource manager.
        /// </summary>
        static string ELT_EIBDevices_EIBGroupAddr_306_0_falsches_gruppenadressenformat           = "Falsches Gruppenadressen-Format";
        /// <summary> group address used by EIBDevice internally</summary>
        private byte[] _Addr;

        /// <summary>
        /// Konstruktor des Gruppen-Adressen-Objektes :      x/x ,      2 byte
        /// </summary>
        public EIBGroupAddr()
        {
        }

        #region Create

        public static EIBGroupAddr Create(string sGroupAddr)
        {
            EIBGroupAddr eibaddr = new EIBGroupAddr();
            eibaddr.SetGroupAddr(sGroupAddr);
            return eibaddr;
        }

        #endregion

        #region StaticStrings

        /// <summary>
        /// Runs once before the type is first used, so the error text is looked up before any
        /// constructor can throw it.
        /// </summary>
        static EIBGroupAddr()
        {
            InitStaticStrings();
        }

        private static void InitStaticStrings()
        {
            System.Resources.ResourceManager resman = new System.Resources.ResourceManager("Sydefen.Resources.ComponentsEIBRes", ResUtil.GetAssembly());
            ResXHelper.GetString(resman, "ELT_EIBDevices_EIBGroupAddr_306_0_falsches_gruppenadressenformat",            ref ELT_EIBDevices_EIBGroupAddr_306_0_falsches_gruppenadressenformat);
        }

        #endregion

		/// <summary>
		/// Gruppenadresse als 2-byte array
		/// </summary>
		public byte[] Addr
        {
            get
            {
                return _Addr;
            }
        }

        /// <summary>
        /// Stores the caller's array reference as it is, with no length check, so later changes to
        /// that array show through Addr, ToInt and Equals.
        /// </summary>
        public void SetGroupAddr(byte[] AAddr)
        {
            _Addr = AAddr;
        }

        /// <summary>
        /// Gruppenadresse aus String in "Addr" einlesen
        /// String-Format kann sein "X/X", "X/X/X", "XXX"
        /// </summary>
        /// <param name="sAddress"></param>
        public void SetGroupAddr(string sAddress)
        {
            // A null string leaves the current address untouched; otherwise the bytes come from
            // GAUtils.StringToGroupAddr.
            if (sAddress != null)
            {
                SetGroupAddr(GAUtils.StringToGroupAddr(sAddress));
            }
        }

        /// <summary>
        /// Byte 0 is the high byte: {10, 3} gives 10*256+3 = 2563.
        /// </summary>
        public int ToInt()
        {
            return ((Addr[0] * 256) + Addr[1]);
        }

        /// <summary>
        /// Keeps only the low 16 bits: 2563 gives {10, 3}, and 65541 (65536+5) gives {0, 5}.
        /// </summary>
        public void SetGroupAddr(int one)
        {
            byte two = (byte)(one & 0xff);
            byte first = (byte)((one>>8) & 0xff);
            _Addr = new byte[2]{first, two};
        }
		/// <summary>
		/// Erstellt einne Gruppenadresse, "freies" Levelmodell
		/// </summary>
		/// <param name="one"></param>
        public EIBGroupAddr(int one)
        {
            byte two = (byte)(one & 0xff);
            byte first = (byte)((one>>8) & 0xff);
            _Addr = new byte[2]{first, two};
        }

		/// <summary>
		/// Erstellt einne Gruppenadresse, 2-Ebenen
		/// </summary>
		/// <param name="firstPart"></param>
		/// <param name="secndPart"></param>
        public EIBGroupAddr(int firstPart, int secndPart)
        {
			// A first part from 0 to 31 fits the five bits above bit 2 of byte 0, and a second
			// part from 0 to 2047 fills the remaining 11 bits.
			if (firstPart>31 || firstPart<0 || secndPart>2047 || secndPart<0)
				throw new Exception(ELT_EIBDevices_EIBGroupAddr_306_0_falsches_gruppenadressenformat);

			// Example 5/1000: 5<<3 is 40, and 1000 = 0x3E8 gives high bits 3 and low byte 232.
			// Addr is then {43, 232} and ToInt is 11240, which equals 5*2048+1000.
			int secondByte = (firstPart<<3);
			int firstByte = (secndPart&0x700)>>8;
			int thirdByte = (secndPart&0xff);
			_Addr = new byte[2]{(byte)(secondByte|firstByte), (byte)thirdByte};
        }

		/// <summary>
		/// Erstellt einne Gruppenadresse, 3-Ebenen
		/// </summary>
		/// <param name="firstPart"></param>
		/// <param name="secndPart"></param>
		/// <param name="thirdPart"></param>
        public EIBGroupAddr(int firstPart, int secndPart, int thirdPart)
        {
			// The three-level limits are 0 to 31, 0 to 7 and 0 to 255, which fill 5, 3 and 8 bits.
			if (firstPart>31 || firstPart<0 || secndPart>7 || secndPart<0 || thirdPart>255 || thirdPart<0)
				throw new Exception(ELT_EIBDevices_EIBGroupAddr_306_0_falsches_gruppenadressenformat);
            
			// Example 1/2/3: (1<<3)|2 is 10 and byte 1 is 3, so Addr is {10, 3} and ToInt is 2563,
			// the same as 1*2048+2*256+3.
			int secondByte = (firstPart<<3);
			int firstByte = secndPart;
			int thirdByte = thirdPart;
            
			_Addr = new byte[2]{(byte)(secondByte|firstByte), (byte)thirdByte};
        }

        public override int GetHashCode()
        {
            return (_Addr[0] * 256 + _Addr[1]);
        }

        #region ICloneable Members

        /// <summary>
        /// Copies the bytes into a new array of the same length, so writing into the clone's array
        /// leaves this one unchanged; a null Addr stays null.
        /// </summary>
        public object Clone()
        {
            EIBGroupAddr clone = new EIBGroupAddr();
            if (this._Addr != null)
            {
                int clonelen = this._Addr.GetLength(0);
                clone._Addr = new byte[clonelen];
                for (int i = 0; i < clonelen; i++)
                    clone._Addr[i] = this._Addr[i];
            }
            return clone;
        }

        #endregion

        #region Vergleichoperatoren

        static public bool operator ==(EIBGroupAddr ega1, EIBGroupAddr ega2)
        {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(ega1, ega2))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)ega1 == null) || ((object)ega2 == null))
            {
                return false;
            }

            return ega1.Equals(ega2);
        }
        static public bool operator !=(EIBGroupAddr ega1, EIBGroupAddr ega2)
        {
            return !(ega1 == ega2);
        }
        /// <summary>
        /// Null gives false, and an argument of any other type throws ArgumentException, so callers
        /// must not compare against other types.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj != null)
            {
                if (obj is EIBGroupAddr)
                {
                    EIBGroupAddr ga = obj as EIBGroupAddr;
                    // Two null addresses count as equal; otherwise both arrays need the same
                    // length and the same bytes in order.
                    if (ga._Addr != null)
                    {
                        if (_Addr != null && (_Addr.Length == ga._Addr.Length))
                        {
                            bool equal = true;
                            for (int i = 0; i < _Addr.Length; i++)
                            {
                                if (_Addr[i] != ga._Addr[i])
                                {
                                    equal = false;
                                    break;
                                }
                            }
                            return equal;
                        }
                        else
                            return false;
                    }
                    else
                        return _Addr == null;
                }
                else
                    throw new ArgumentException("Value is not of type EIBGroupAddr");
            }
            else
                return false;
        }

        #endregion

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Expects a container element holding one serialized int; an empty container leaves the
        /// address as it was.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            reader.MoveToContent();
            bool isEmpty = reader.IsEmptyElement;
            // Read the container element.
            reader.ReadStartElement();

            if (!isEmpty)
            {
                XmlSerializer sr = XmlSerializerProvider.Singleton.GetSerializer(typeof(Int32));
                // The int goes through SetGroupAddr(int), so the address read back always has two
                // bytes.
                SetGroupAddr((Int32)sr.Deserialize(reader));
                reader.ReadEndElement();
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            XmlSerializer sr = XmlSerializerProvider.Singleton.GetSerializer(typeof(Int32));
            sr.Serialize(writer, ToInt());
        }
        #endregion
    }
}
