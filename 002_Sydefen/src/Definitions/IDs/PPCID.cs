using System;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Sydefen.Definitions.IDs
{
    /// <summary>
    /// Project / page / component id. One value names a project (only ProjID set), a page of a
    /// project (ProjID and PageID set) or a component on a page (all three set). All parts 0 is the
    /// empty id. The id travels in files and packets as one decimal number: ProjID in the upper 16
    /// bits, PageID in the next 16 bits and CompID in the lower 32 bits, so the empty id is "0".
    /// MakroPanelID only tags a component shown inside a macro panel; it is not part of the identity.
    /// </summary>
    [Serializable]
    [XmlRoot("PPCID")]
    public struct PPCID : SydefenID, IXmlSerializable, IComparable<PPCID>, IComparable
    {
        #region constants

        /// <summary>
        /// The id that names nothing, same as new PPCID().
        /// </summary>
        public static readonly PPCID EMPTY_ID = new PPCID(0, 0, 0);

        private const int PROJ_SHIFT = 48;
        private const int PAGE_SHIFT = 32;

        #endregion

        #region members

        private ushort _ProjID;
        private ushort _PageID;
        private uint _CompID;
        private uint _MakroPanelID;

        #endregion

        #region ctor

        public PPCID(ushort ProjID, ushort PageID, uint CompID)
        {
            _ProjID = ProjID;
            _PageID = PageID;
            _CompID = CompID;
            _MakroPanelID = 0;
        }

        /// <summary>
        /// Returns the empty id; callers fill it or keep it as "no id yet".
        /// </summary>
        public static PPCID Create()
        {
            return new PPCID(0, 0, 0);
        }

        #endregion

        #region properties

        public ushort ProjID
        {
            get { return _ProjID; }
            set { _ProjID = value; }
        }

        public ushort PageID
        {
            get { return _PageID; }
            set { _PageID = value; }
        }

        public uint CompID
        {
            get { return _CompID; }
            set { _CompID = value; }
        }

        /// <summary>
        /// Id of the macro panel the component is shown in, 0 when it is not in one.
        /// </summary>
        public uint MakroPanelID
        {
            get { return _MakroPanelID; }
            set { _MakroPanelID = value; }
        }

        #endregion

        #region kind of id

        public bool IsEmpty()
        {
            return _ProjID == 0 && _PageID == 0 && _CompID == 0;
        }

        public bool IsProject()
        {
            return _ProjID != 0 && _PageID == 0 && _CompID == 0;
        }

        public bool IsPage()
        {
            return _PageID != 0 && _CompID == 0;
        }

        public bool IsComponent()
        {
            return _CompID != 0;
        }

        #endregion

        #region conversions

        /// <summary>
        /// The id of the project this id belongs to.
        /// </summary>
        public PPCID ToProjID()
        {
            return new PPCID(_ProjID, 0, 0);
        }

        /// <summary>
        /// The id of the page this id belongs to; a project id stays a project id.
        /// </summary>
        public PPCID ToPageID()
        {
            return new PPCID(_ProjID, _PageID, 0);
        }

        /// <summary>
        /// The number of the most specific part: CompID of a component, PageID of a page, ProjID
        /// of a project, 0 for the empty id.
        /// </summary>
        public uint ToUInt32()
        {
            if (IsComponent())
            {
                return _CompID;
            }
            if (_PageID != 0)
            {
                return _PageID;
            }
            return _ProjID;
        }

        /// <summary>
        /// All three parts packed into one number (see the class description).
        /// </summary>
        public ulong ToUInt64()
        {
            return ((ulong)_ProjID << PROJ_SHIFT) | ((ulong)_PageID << PAGE_SHIFT) | _CompID;
        }

        /// <summary>
        /// The packed number of ToUInt64; 0 is the empty id.
        /// </summary>
        public ulong Bitfield
        {
            get { return ToUInt64(); }
        }

        public PPCID Clone()
        {
            return this;
        }

        public override string ToString()
        {
            return ToUInt64().ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads the form ToString writes. Throws FormatException for text that is no number and
        /// OverflowException for a number beyond 64 bits.
        /// </summary>
        public static PPCID Parse(string sValue)
        {
            if (sValue == null)
            {
                throw new ArgumentNullException("sValue");
            }
            ulong value = UInt64.Parse(sValue.Trim(), NumberStyles.None, CultureInfo.InvariantCulture);
            return new PPCID((ushort)(value >> PROJ_SHIFT), (ushort)(value >> PAGE_SHIFT), (uint)value);
        }

        #endregion

        #region equality

        public override bool Equals(object obj)
        {
            return obj is PPCID && Equals((PPCID)obj);
        }

        public bool Equals(PPCID other)
        {
            return _ProjID == other._ProjID && _PageID == other._PageID && _CompID == other._CompID;
        }

        public override int GetHashCode()
        {
            return ToUInt64().GetHashCode();
        }

        public int CompareTo(PPCID other)
        {
            return ToUInt64().CompareTo(other.ToUInt64());
        }

        int IComparable.CompareTo(object obj)
        {
            return CompareTo((PPCID)obj);
        }

        public static bool operator ==(PPCID a, PPCID b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(PPCID a, PPCID b)
        {
            return !a.Equals(b);
        }

        #endregion

        #region IXmlSerializable

        XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }

        /// <summary>
        /// The element holds the id as text, e.g. &lt;PPCID&gt;0&lt;/PPCID&gt;.
        /// </summary>
        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            this = Parse(reader.ReadElementContentAsString());
        }

        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            writer.WriteString(ToString());
        }

        #endregion
    }
}
