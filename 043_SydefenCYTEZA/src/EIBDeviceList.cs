/*
 * Holds a project's EIB devices in a string-keyed dictionary by device name, together with
 * building, physical-address and group-address node lists and the group address structure setting.
 * A second hashtable indexes devices by the hash code of their physical address. That index is
 * filled only by RegeneratePhysAddrCollection and SetDeviceByPhysicalAddress. The whole state
 * moves through three paths: binary serialization via GetObjectData and the matching constructor,
 * XML via WriteXml and ReadXml, and copying via Clone or SpecialCopyFrom. Shared-property
 * candidates map onto the same dictionary by their string identifier, and display strings come
 * from a resource file read once in the static constructor.
 */
using System;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using Sydefen.Utils;
using System.Drawing.Design;
using System.ComponentModel;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions.Serialization;
using System.Collections.Generic;
using static Sydefen.CYTEZA.ETSImport.ETSDef;
using Sydefen.Definitions;
using System.Collections;
using System.Runtime.Serialization;
using Sydefen.Definitions.Common;

namespace Sydefen.CYTEZA
{
    /// <summary>
    /// Links the type to EIBDeviceListEditor for property-grid editing and marks it
    /// binary-serializable. Because it implements ISerializable, the runtime uses GetObjectData and
    /// the (SerializationInfo, StreamingContext) constructor instead of copying fields one by one.
    /// </summary>
    [Serializable,
        Editor(typeof(Sydefen.CYTEZA.EIBDeviceListEditor), typeof(UITypeEditor)),
        Designer(typeof(Sydefen.CYTEZA.EIBDeviceListEditor))
    ]    
    public class EIBDeviceList : System.Collections.DictionaryBase, System.Runtime.Serialization.ISerializable, Definitions.SharedPropertyCandidate.ISharedPropertyCandidateList, System.Xml.Serialization.IXmlSerializable, System.ICloneable
    {
        public StringList UnallowedNames { get; set; }

        public string ProjectName = "EIB";

        /// <summary>
        /// Keyed by EIBPhysAddr.GetHashCode() rather than by the address object, so addresses with
        /// equal hash codes share one slot. Add, Remove and the indexer do not update it.
        /// </summary>
        System.Collections.Hashtable _PhysAddrTable = new System.Collections.Hashtable();

        public EIBDeviceList()
        {
        }

        /// <summary>
        /// Rebuilds the physical-address index from the current devices; when two devices give the
        /// same hash code, the one enumerated last wins. Call it after changing the device set so
        /// GetDeviceByPhysicalAddress sees the change.
        /// </summary>
        public void RegeneratePhysAddrCollection()
        {
            _PhysAddrTable.Clear();
            foreach (EIBDevice edev in this.Values)
                _PhysAddrTable[edev.PhysAddr.GetHashCode()] = edev;
        }

        public void ClearPhysAddrCollection()
        {
            _PhysAddrTable.Clear();
        }

        /// <summary>
        /// Returns null for a name that is not present, because the underlying Hashtable indexer
        /// does so; SpecialCopyFrom relies on this to find missing devices. Setting adds or
        /// replaces without throwing on duplicates.
        /// </summary>
        public EIBDevice this[string key]
        {
            get { return ((EIBDevice)Dictionary[key]); }
            set { Dictionary[key] = value; }
        }

        /// <summary>
        /// Returns null when no device was registered for the hash code of this address.
        /// </summary>
        public EIBDevice GetDeviceByPhysicalAddress(EIBPhysAddr PhysAddr)
        {
            return (EIBDevice)(_PhysAddrTable[PhysAddr.GetHashCode()]);
        }

        /// <summary>
        /// Registers or replaces the device under the address's hash code without touching the name
        /// dictionary.
        /// </summary>
        public void SetDeviceByPhysicalAddress(EIBPhysAddr PhysAddr, EIBDevice dev)
        {
            _PhysAddrTable[PhysAddr.GetHashCode()] = dev;
        }

        public System.Collections.ICollection Keys
        {
            get { return (Dictionary.Keys); }
        }

        /// <summary>
        /// Enumerates in Hashtable order, not insertion order; GetObjectData and WriteXml store
        /// devices in this order.
        /// </summary>
        public System.Collections.ICollection Values
        {
            get { return (Dictionary.Values); }
        }

        /// <summary>
        /// Throws on a name that is already present, unlike the setter of this[string].
        /// </summary>
        public void Add(string key, EIBDevice value)
        {
            Dictionary.Add(key, value);
        }

        public bool Contains(string key)
        {
            return (Dictionary.Contains(key));
        }

        public void Remove(string key)
        {
            Dictionary.Remove(key);
        }

        /// <summary>
        /// Returns the fully qualified name of the group node matching the device's sender address,
        /// or an empty string when the device has no sender or no node matches. With the free
        /// structure, the node is looked up by the address's integer value as a decimal string.
        /// Otherwise GAUtils formats the raw address for the current structure, and the node is
        /// looked up by that text.
        /// </summary>
        public string GetGroupAddressName(EIBDevice device)
        {
            string str = string.Empty;

            if (this.AddressStructure == GroupAddressStructure.eFree)
            {
                if (device.SenderAddr != null)
                {
                    EIBGroupAddrNode group = this.GroupAddrNodes.GetGroupAddrNodeByAddress(device.SenderAddr.ToInt().ToString());
                    if (group != null)
                    {
                        str = group.FQName;
                    }
                }
            }
            else
            {
                if (device.SenderAddr != null)
                {
                    EIBGroupAddrNode group = this.GroupAddrNodes.GetGroupAddrNodeByString(GAUtils.GroupAddressToString(device.SenderAddr.Addr,this.AddressStructure));
                    if (group != null)
                    {
                        str = group.FQName;
                    }
                }
            }
            return str;
        }                

        public void SetGroupAddressName(EIBGroupAddr gaa, string sValue)
        {
        }

        /// <summary>
        /// Writes Count and then each device as values0, values1 and so on, in Values order,
        /// followed by the node lists and settings. The deserialization constructor reads the same
        /// names.
        /// </summary>
        public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            info.AddValue("Count", Count);
            int i = 0;
            foreach (EIBDevice em in Values)
            {
                // The cast to object makes AddValue record the runtime type of the device.
                info.AddValue("values" + i.ToString(), (object)em);
                i++;
            }
            info.AddValue("Buildings", this.BuildingNodes, typeof(EIBBuildingNodeList));
            info.AddValue("PhysAddrs", this.PhysAddrNodes, typeof(EIBPhysAddrNodeList));
            info.AddValue("GroupAddrs", this.GroupAddrNodes, typeof(EIBGroupAddrNodeList));            
            info.AddValue("GroupAddressStructure", _AddressStructure, typeof(GroupAddressStructure));
            info.AddValue("DPsImported", _DPsImported, typeof(bool));
        }

        /// <summary>
        /// Defaults to three-level; ReadXml keeps the current value when ASTRUCT is absent or
        /// empty.
        /// </summary>
        GroupAddressStructure _AddressStructure = GroupAddressStructure.eThreeLevel;
        public GroupAddressStructure AddressStructure
        {
            get { return _AddressStructure; }
            set { _AddressStructure = value; }
        }

        private bool _DPsImported;
        public bool DPsImported
        {
            get { return _DPsImported; }
            set { _DPsImported = value; }
        }

        /// <summary>
        /// Each stored part is read in its own try block, so a stream without an entry keeps the
        /// field's default and only logs a warning. Count is read outside any try block, so if it
        /// is missing, construction ends with the exception. When a device name repeats, Add
        /// throws, the exception is caught, and the first device with that name stays.
        /// </summary>
        public EIBDeviceList(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            try
            {
                _BuildingNodes = (EIBBuildingNodeList)info.GetValue("Buildings", typeof(EIBBuildingNodeList));
            }
            catch (Exception e) { SimpleTrace.Warning(e.ToString()); }

            try
            {
                _PhysAddrNodes = (EIBPhysAddrNodeList)info.GetValue("PhysAddrs", typeof(EIBPhysAddrNodeList));
            }
            catch (Exception e) { SimpleTrace.Warning(e.ToString()); }


            try
            {
                _GroupAddrNodes = (EIBGroupAddrNodeList)info.GetValue("GroupAddrs", typeof(EIBGroupAddrNodeList));
            }
            catch (Exception e) { SimpleTrace.Warning(e.ToString()); }
            
            Clear();
            int c = info.GetInt32("Count");
            for (int i = 0; i < c; i++)
            {
                try
                {
                    EIBDevice em = (EIBDevice)info.GetValue("values" + i.ToString(), typeof(EIBDevice));
                    Add(em.Name, em);
                }
                catch (Exception e) { SimpleTrace.Warning(e.ToString()); }

            }


            //Für die Vorgängerversionen ohne vorhandene Struktur
            bool structRetrieved = false;
            try
            {
                _AddressStructure = (GroupAddressStructure)info.GetValue("GroupAddressStructure", typeof(GroupAddressStructure));
                structRetrieved = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Warning(e.ToString());
            }

            try
            {
                _DPsImported = (bool)info.GetValue("DPsImported", typeof(bool));
            }
            catch (Exception e)
            {
                // Streams without the flag count as imported when at least one device was
                // restored.
                _DPsImported = (this.Count > 0);
                SimpleTrace.Warning(e.ToString());
            }


            // Runs after the devices are loaded because the guess looks at their sender addresses.
            if (!structRetrieved)
            {
                _AddressStructure = DetermineExistingAddressStructure(this);
            }
        }

        /// <summary>
        /// Guesses the structure from the first device whose sender address has non-null text.
        /// Exactly two '/'-separated parts give two-level; anything else stops the scan and keeps
        /// three-level. For example "1/2" splits into 2 parts and gives eTwoLevel, while "1/2/3"
        /// splits into 3 and gives eThreeLevel. An empty list, or one without sender addresses,
        /// also gives eThreeLevel.
        /// </summary>
        GroupAddressStructure DetermineExistingAddressStructure(EIBDeviceList edl)
        {
           GroupAddressStructure structure = GroupAddressStructure.eThreeLevel;

            if (edl.Count > 0)
            {
                foreach (EIBDevice em in edl.Values)
                {
                    if (em.SenderAddr == null)
                    {
                        continue;
                    }
                    string senderText = em.SenderAddr.ToString();
                    if (senderText == null)
                    {
                        continue;
                    }
                    string[] sa = senderText.Split('/');
                    if (sa.GetLength(0) != 2)
                    {                       
                        break;
                    }
                    else
                    {
                        structure = GroupAddressStructure.eTwoLevel;
                        break;
                    }
                }
            }

            return structure;
        }




        private EIBBuildingNodeList _BuildingNodes = new EIBBuildingNodeList();
        public EIBBuildingNodeList BuildingNodes
        {
            get { return _BuildingNodes; }
            set { _BuildingNodes = value; }
        }
        private EIBPhysAddrNodeList _PhysAddrNodes = new EIBPhysAddrNodeList();
        public EIBPhysAddrNodeList PhysAddrNodes
        {
            get { return _PhysAddrNodes; }
            // Assigning a list also runs SetParents on it; BuildingNodes has no such step.
            set { _PhysAddrNodes = value; _PhysAddrNodes.SetParents(); }
        }
        private EIBGroupAddrNodeList _GroupAddrNodes = new EIBGroupAddrNodeList();
        public EIBGroupAddrNodeList GroupAddrNodes
        {
            get { return _GroupAddrNodes; }
            set { _GroupAddrNodes = value; _GroupAddrNodes.SetParents(); }
        }

        /// <summary>
        /// Makes this list match value while keeping existing device objects whose names match.
        /// Settings are copied, and the three node lists are deep-copied by a BinaryFormatter round
        /// trip through a memory stream. Each source device is copied into the same-named device
        /// here, created if missing, using the source's address structure. Names present here but
        /// absent from value are removed.
        /// </summary>
        public void SpecialCopyFrom(EIBDeviceList value)
        {
            this.AddressStructure = value.AddressStructure;
            this.DPsImported = value.DPsImported;

            //Gebäudestruktur kopieren
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            bf.Serialize(ms, value.BuildingNodes);
            // Rewinds the stream so Deserialize reads the bytes just written.
            ms.Seek(0, System.IO.SeekOrigin.Begin);
            this.BuildingNodes = (EIBBuildingNodeList)bf.Deserialize(ms);
            ms.Close();
            ms.Dispose();

            //Gruppenadressstruktur kopieren
            ms = new System.IO.MemoryStream();
            bf.Serialize(ms, value.GroupAddrNodes);
            ms.Seek(0, System.IO.SeekOrigin.Begin);
            this.GroupAddrNodes = (EIBGroupAddrNodeList)bf.Deserialize(ms);
            this.GroupAddrNodes.SetParents();
            ms.Close();
            ms.Dispose();

            //Physikalische Struktur kopieren
            ms = new System.IO.MemoryStream();
            bf.Serialize(ms, value.PhysAddrNodes);
            ms.Seek(0, System.IO.SeekOrigin.Begin);
            this.PhysAddrNodes = (EIBPhysAddrNodeList)bf.Deserialize(ms);
            this.PhysAddrNodes.SetParents();
            ms.Close();
            ms.Dispose();

            //Erste Schritt: zu behaltende Geräte feststellen
            ArrayList deviceNames = new ArrayList();
            // The snapshot is taken before new devices are added, so only devices that already
            // existed can end up deleted.
            foreach (EIBDevice dv in this.Values)
            {
                deviceNames.Add(dv.Name);
            }

            //Kopiere Geräte, erstelle fehlende
            ArrayList newdevs = new ArrayList();
            foreach (EIBDevice ndv in value.Values)
            {
                newdevs.Add(ndv);
            }

            foreach (EIBDevice ndv in newdevs)
            {
                EIBDevice edv = this[ndv.Name];
                if (edv == null)
                {
                    edv = new EIBDevice();
                    this.Add(ndv.Name, edv);
                }

                edv.CopyFrom(ndv, value.AddressStructure);

                if (this.Contains(ndv.Name))
                {
                    this[ndv.Name].CopyFrom(ndv, value.AddressStructure);
                }

                // Removing a name that is not in the snapshot does nothing, because
                // ArrayList.Remove ignores missing items.
                deviceNames.Remove(ndv.Name);
            }

            //Lösche übrige Geräte
            foreach (string deviceName in deviceNames)
            {
                this.Remove(deviceName);
            }
        }

        /// <summary>
        /// With the default strings, a list of 3 devices gives "(3 Datenpunkte)"; resource values
        /// may replace both parts.
        /// </summary>
        public override string ToString()
        {
            return ELT_EIBDevices_EIBDeviceList_1835_0_+ this.Count + ELT_EIBDevices_EIBDeviceList_1835_1__geraete;
        }





        #region SharedPropertyCandidate

        /// <summary>
        /// Candidates are keyed by GetIdentifier cast to string, so a non-string identifier throws
        /// InvalidCastException.
        /// </summary>
        public void RemoveCandidate(Definitions.SharedPropertyCandidate.ISharedPropertyCandidate candidate)
        {
            Remove((string)candidate.GetIdentifier());
        }

        public void AddCandidate(Definitions.SharedPropertyCandidate.ISharedPropertyCandidate candidate)
        {
            // The candidate must also be an EIBDevice, or the cast throws.
            Add((string)candidate.GetIdentifier(), (EIBDevice)candidate);
        }

        public bool Contains(Definitions.SharedPropertyCandidate.ISharedPropertyCandidate candidate)
        {
            return Dictionary.Contains(candidate.GetIdentifier());
        }

        public Definitions.SharedPropertyCandidate.ISharedPropertyCandidate GetCandidate(Definitions.SharedPropertyCandidate.ISharedPropertyCandidate candidate)
        {
            return this[(string)candidate.GetIdentifier()];
        }

        public System.Collections.IEnumerator GetSharedPropertyCandidateListEnumerator()
        {
            return this.Dictionary.Values.GetEnumerator();
        }

        #endregion


        #region IXmlSerializable Members

        /// <summary>
        /// No schema is supplied; IXmlSerializable allows null here.
        /// </summary>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }


        static string ELT_EIBDevices_EIBDeviceList_1835_0_;
        static string ELT_EIBDevices_EIBDeviceList_1835_1__geraete;

        /// <summary>
        /// Sets built-in defaults first, then lets InitStaticStrings replace them from the
        /// ComponentsEIBRes resources. The fields are passed by ref so the helper can assign them.
        /// </summary>
        static EIBDeviceList()
        {            
            ELT_EIBDevices_EIBDeviceList_1835_0_ = "(";
            ELT_EIBDevices_EIBDeviceList_1835_1__geraete = " Datenpunkte)";

            InitStaticStrings();
        }
        
        private static void InitStaticStrings()
        {            
            System.Resources.ResourceManager rm = new System.Resources.ResourceManager("Sydefen.Resources.ComponentsEIBRes", Sydefen.Resources.ResUtil.GetAssembly());
            ResXHelper.GetString(rm, "ELT_EIBDevices_EIBDeviceList_1835_0_", ref ELT_EIBDevices_EIBDeviceList_1835_0_);
            ResXHelper.GetString(rm, "ELT_EIBDevices_EIBDeviceList_1835_1__geraete", ref ELT_EIBDevices_EIBDeviceList_1835_1__geraete);
        }

        /// <summary>
        /// Reads an optional ASTRUCT attribute, then optional DEVLIST, EGANLIST and BLDLIST
        /// children, checked only in that order. Devices are stored through the indexer, so a
        /// repeated name replaces the earlier device instead of throwing.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            reader.MoveToContent();
            // The attribute must be read before ReadStartElement moves the reader past the start
            // tag.
            string astruct = reader.GetAttribute("ASTRUCT");
            if (!string.IsNullOrEmpty(astruct))
            {
                _AddressStructure = (Sydefen.CYTEZA.ETSImport.ETSDef.GroupAddressStructure)(XMLRWTools.ReadEnumAttribute(reader, typeof(Sydefen.CYTEZA.ETSImport.ETSDef.GroupAddressStructure), "ASTRUCT"));
            }

            // Captured first because ReadStartElement consumes an empty element whole, which
            // leaves no end tag for the closing ReadEndElement.
            bool isEmptyElement = reader.IsEmptyElement;
            reader.ReadStartElement();



            if (!isEmptyElement)
            {
                if (reader.Name == "DEVLIST")
                {
                    if (!reader.IsEmptyElement)
                    {
                        reader.ReadStartElement();                            
                        XmlSerializer serializer = Definitions.Serialization.XmlSerializerProvider.Singleton.GetSerializer(typeof(EIBDevice));
                        // Each Deserialize call consumes one device element, so the loop ends at
                        // the DEVLIST end tag.
                        while (reader.NodeType != XmlNodeType.EndElement)
                        {
                            EIBDevice dev = (EIBDevice)serializer.Deserialize(reader);
                            if (dev != null)
                            {
                                this[dev.Name] = dev;
                            }
                        }

                        reader.ReadEndElement();
                    }
                }         

                                

                if (reader.Name == "EGANLIST")
                {
                    if (!reader.IsEmptyElement)
                    {
                        reader.ReadStartElement();
                        XmlSerializer serializer = Definitions.Serialization.XmlSerializerProvider.Singleton.GetSerializer(typeof(EIBGroupAddrNodeList));
                        this.GroupAddrNodes = (EIBGroupAddrNodeList)serializer.Deserialize(reader);
                        reader.ReadEndElement();
                    }
                }

                if (reader.Name == "BLDLIST")
                {
                    if (!reader.IsEmptyElement)
                    {
                        reader.ReadStartElement();
                        XmlSerializer serializer = Definitions.Serialization.XmlSerializerProvider.Singleton.GetSerializer(typeof(EIBBuildingNodeList));
                        this.BuildingNodes = (EIBBuildingNodeList)serializer.Deserialize(reader);
                        reader.ReadEndElement();
                    }
                }

                reader.ReadEndElement();
            }           
        }

        /// <summary>
        /// Writes only non-empty sections, in the order ReadXml checks them. ASTRUCT is written
        /// only when there is at least one device.
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            if (Values.Count > 0)
            {
                XMLRWTools.WriteEnumAttribute(writer, "ASTRUCT", AddressStructure);

                writer.WriteStartElement("DEVLIST");
                XmlSerializer serializer = Definitions.Serialization.XmlSerializerProvider.Singleton.GetSerializer(typeof(EIBDevice));
                foreach (EIBDevice dev in Values)
                {
                    serializer.Serialize(writer, dev);
                }
                writer.WriteEndElement();
            }

            if (this.GroupAddrNodes.Count>0)
            {
                writer.WriteStartElement("EGANLIST");
                XmlSerializer serializer = Definitions.Serialization.XmlSerializerProvider.Singleton.GetSerializer(typeof(EIBGroupAddrNodeList));
                serializer.Serialize(writer, this.GroupAddrNodes);
                writer.WriteEndElement();
            }

            if (this.BuildingNodes.Count > 0)
            {
                writer.WriteStartElement("BLDLIST");
                XmlSerializer serializer = Definitions.Serialization.XmlSerializerProvider.Singleton.GetSerializer(typeof(EIBBuildingNodeList));
                serializer.Serialize(writer, this.BuildingNodes);
                writer.WriteEndElement();
            }
        }

        #endregion


        private void ClearGroupAddressList()
        {
            try
            {
                List<EIBGroupAddrNode> GroupAddrsToRemove = new List<EIBGroupAddrNode>();
                foreach (EIBGroupAddrNode gan in GroupAddrNodes)
                {
                    bool found =false;
                    foreach (EIBDevice em in Values)
                    {
                        string s = GetGroupAddressName(em);
                        if (s.Contains(gan.FQName))
                        {
                            found =true;
                        }
                    }
                    if(!found && !GroupAddrsToRemove.Contains(gan))
                    { 
                        GroupAddrsToRemove.Add(gan);
                    }
                }                

            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }
        }


        #region ICloneable
        /// <summary>
        /// Builds an independent copy: settings and ProjectName are copied, and the group-address
        /// node list and each device are cloned. The cloned building nodes are added to the new
        /// list's own building list.
        /// </summary>
        public object Clone()
        {
            EIBDeviceList evls = new EIBDeviceList();

            //Settings übernehmen
            evls.AddressStructure = this.AddressStructure;
            evls.DPsImported = this.DPsImported;

            evls.GroupAddrNodes = (EIBGroupAddrNodeList)this.GroupAddrNodes.Clone();
            evls.ProjectName = ProjectName;

            //Gebäudestruktur kopieren
            evls.BuildingNodes.AddRange((this.BuildingNodes as ICloneable).Clone() as EIBBuildingNodeList);

            foreach (string key in this.Keys)
            {
                EIBDevice edev = this[key];
                evls[key] = (EIBDevice)edev.Clone();
            }

            return evls;
        }


        /// <summary>
        /// Replaces the group-address nodes with a clone of eganl. It writes the field directly, so
        /// the property setter's SetParents call is not made.
        /// </summary>
        public void ImportGroupAddressNodes(EIBGroupAddrNodeList eganl)
        {
            if (this._GroupAddrNodes != null)
            {
                _GroupAddrNodes = null;
            }

            this._GroupAddrNodes = (EIBGroupAddrNodeList)eganl.Clone();
        }


        #endregion


   
       
        
    }

}
