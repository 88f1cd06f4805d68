/*
 * Keeps an ordered list of EIBGroupAddr objects on top of ArrayList. The list can be filled from
 * text, from another list or from XML, and it can be written back as text for the two-level,
 * three-level or free address layouts. Add rejects every other type, and the typed indexer's cast
 * relies on that. The text form separates addresses with a space, which is one of the characters
 * SetGroupAdress splits on. The XML form writes one address element after another, and ReadXml
 * reads them until the closing tag.
 */
using System;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;
using Sydefen.Definitions.Serialization;
using Sydefen.CYTEZA.ETSImport;
using Sydefen.Definitions;

namespace Sydefen.CYTEZA
{
    /// <summary>
    /// Zusammenfassung für EIBGroupAddrList.
    /// </summary>
    [Serializable()]
    [XmlRoot("EGAL")]
    public class EIBGroupAddrList : ArrayList, IXmlSerializable, System.ICloneable
    {
        /// <summary>
        /// List of group addresses
        /// </summary>
        public EIBGroupAddrList() : base()
        {
        }

        /// <summary>
        /// List of EIBGroupAddr
        /// </summary>
        public new EIBGroupAddr this[int index]
        {
            get
            {
                return (EIBGroupAddr)base[index];
            }
            set
            {
                base[index] = value;
            }
        }

        public override int Add(object value)
        {
            // Other types are rejected here so that the typed indexer and the foreach loops below,
            // which cast every item to EIBGroupAddr, do not fail.
            if(!(value is EIBGroupAddr))
                throw new Exception("Add(value) -> value has to be IDEAction!");
            
            int ret = base.Add(value);	
            return ret;
        }

        /// <summary>
        /// A match needs both the argument and the stored address to have exactly two bytes; a null
        /// or other-length argument gives false.
        /// </summary>
        public bool ContainsHWAddr(byte[] Addr)
        {
            if (Addr != null && Addr.Length == 2)
            {
                foreach (EIBGroupAddr ega in this)
                {
                    if (ega.Addr != null && ega.Addr.Length == 2)
                    {
                        if (ega.Addr[0] == Addr[0] && ega.Addr[1] == Addr[1])
                        {
                            return true;
                        }
                    }
                }

            }
            return false;
        }

        /// <summary>
        /// The counter advances for every entry, including skipped ones, so the result is a real
        /// list index; it is -1 when nothing matches or the argument is not two bytes.
        /// </summary>
        public int IndexOfHWAddr(byte[] Addr)
        {
            int indexHits = 0;
            if (Addr != null && Addr.Length == 2)
            {
                foreach (EIBGroupAddr ega in this)
                {
                    if (ega.Addr != null && ega.Addr.Length == 2)
                    {
                        if (ega.Addr[0] == Addr[0] && ega.Addr[1] == Addr[1])
                        {
                            return indexHits;
                        }
                    }
                    indexHits++;
                }
            }
            return -1;
        }

        public void SetGroupAdress(string value)
        {
            // The list is cleared first, so a null or blank string leaves it empty.
            Clear();
            if (value != null)
            {
                // Example: " 1/2/3, 4/5 ;" is trimmed to "1/2/3, 4/5" and then split into "1/2/3"
                // and "4/5".
                while (value.StartsWith(" ") || value.StartsWith(",") || value.StartsWith(";"))
                    value = value.Remove(0, 1);
                while (value.EndsWith(" ") || value.EndsWith(",") || value.EndsWith(";"))
                    value = value.Remove(value.Length - 1, 1);

                // Inner runs such as ", " produce empty parts, which are dropped; each part becomes
                // an address via SetGroupAddr.
                string[] gaStrings = value.Split(ListDividerChar, StringSplitOptions.RemoveEmptyEntries);

                foreach (string gaString in gaStrings)
                {
                    EIBGroupAddr ga = new EIBGroupAddr();
                    ga.SetGroupAddr(gaString);
                    Add(ga);
                }
            }
        }

        public void SetGroupAddressForFreeGAStructure(string sGA)
        {
            // Takes one decimal number; for example "2563" gives one address {10, 3}.
            // Convert.ToInt32 throws FormatException on non-numeric text, and by then the list has
            // already been cleared.
            Clear();
            if(sGA != null && sGA.Length > 0)
            {
               EIBGroupAddr GA  = new EIBGroupAddr(Convert.ToInt32(sGA));
               Add(GA);
            }
        }

        /// <summary>
        /// Deep copy: every address is cloned, so later edits to the source's byte arrays do not
        /// reach this list.
        /// </summary>
        public void CopyFrom(EIBGroupAddrList li)
        {
            Clear();
            foreach (EIBGroupAddr ega in li)
            {
                EIBGroupAddr clone = (EIBGroupAddr)ega.Clone();
                Add(clone);
            }
        }

        public void CopyFromForFreeGAStructure(EIBGroupAddrList li)
        {
            Clear();

            foreach (EIBGroupAddr ega in li)
            {
                // Contains uses Equals against the entries copied so far, so a duplicate in the
                // source appears only once; each copy is rebuilt from ToInt and therefore has two
                // bytes.
                if (!Contains(ega))
                {
                    EIBGroupAddr clone = new EIBGroupAddr(ega.ToInt());
                    Add(clone);
                }
            }
        }

        public string GetGroupAddressesAsString(ETSDef.GroupAddressStructure gasRepresentation)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            // Every address is preceded by a space, the first one included, and the final Trim
            // removes the leading space. For example, free addresses 2563 and 11240 give "2563
            // 11240". A layout value not handled here gives an empty string.
            switch (gasRepresentation)
            {
                case ETSDef.GroupAddressStructure.eTwoLevel:
                    foreach (EIBGroupAddr ega in this)
                    {
                        if (Count > 0)
                        {
                            sb.Append(ListDivider);
                        }
                        // The flag is false for the two-level form and true for the three-level
                        // form below.
                        sb.Append(GAUtils.GroupAddrToString(ega.Addr, false));
                    }
                    break;
                case ETSDef.GroupAddressStructure.eThreeLevel:
                    foreach (EIBGroupAddr ega in this)
                    {
                        if (Count > 0)
                        {
                            sb.Append(ListDivider);
                        }
                        sb.Append(GAUtils.GroupAddrToString(ega.Addr, true));
                    }
                    break;
                case ETSDef.GroupAddressStructure.eFree:
                    foreach (EIBGroupAddr ega in this)
                    {
                        if (Count > 0)
                        {
                            sb.Append(ListDivider);
                        }
                        sb.Append(ega.ToInt().ToString());
                    }
                    break;
            }


            return sb.ToString().Trim();
        }

        #region IXmlSerializable Members

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Reads EIBGroupAddr elements until the container's end tag and does not add null results.
        /// The list is not cleared first, and an empty container leaves it unchanged.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            reader.MoveToContent();
            bool isEmpty = reader.IsEmptyElement;
            // Read the container element.
            reader.ReadStartElement();

            if (!isEmpty)
            {
                XmlSerializer sr = XmlSerializerProvider.Singleton.GetSerializer(typeof(EIBGroupAddr));
                while (reader.NodeType != System.Xml.XmlNodeType.EndElement)
                {
                    EIBGroupAddr ega = (EIBGroupAddr)sr.Deserialize(reader);
                    if (ega != null)
                        Add(ega);
                }

                reader.ReadEndElement();
            }
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            XmlSerializer sr = XmlSerializerProvider.Singleton.GetSerializer(typeof(EIBGroupAddr));
            foreach (EIBGroupAddr ega in this)
            {
                // Addresses with a null Addr are not written, so they are gone after a write and
                // read.
                if(ega.Addr != null)
                    sr.Serialize(writer, ega);
            }
        }

        #endregion

        private static string ListDivider = " ";

        private static char[] ListDividerChar = new char[3]{',', ';', ' '};
        #region ICloneable Members

        /// <summary>
        /// Explicit implementation, reachable only through an ICloneable reference; like CopyFrom,
        /// it clones each address into the new list.
        /// </summary>
        object ICloneable.Clone()
        {
            EIBGroupAddrList clonedList = new EIBGroupAddrList();

            foreach (EIBGroupAddr gaOrig in this)
            {
                EIBGroupAddr gaNew = (EIBGroupAddr)gaOrig.Clone();
                clonedList.Add(gaNew);         
            }
                
            return clonedList;
        }

        #endregion
    }
}
