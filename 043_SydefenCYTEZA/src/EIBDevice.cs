using System;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Serialization;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.CYTEZA
{
    /// <summary>
    /// Representing a device in the Sydefen CYTEZA system. The address is not yet part of this object since
    /// the address may be changed afterwards.
    /// A device may be a converted ETS2 device as well.
    /// </summary>
    public class EIBDevice: ICloneable, ISharedPropertyCandidate, IComparable, IXmlSerializable
	{
		/// <summary>
		/// the datapoint is able to read. It is the same as checkbox "Lesen" (CB~ is the prefix for checkboxes)
		/// </summary>
		public bool Readable;

		private string _OriginalDpt = string.Empty;

		private EIBPriority _ReadPriority;

		private string _Building = string.Empty;
		private EIBPhysAddr _PhysAddr = new EIBPhysAddr();
		private string _EtsImportDeviceID = string.Empty;
		private string _Name = string.Empty;
		private SharedPropertyID _SPID = new SharedPropertyID(Guid.Empty);
		private EIBGroupAddrList _GroupAddr = new EIBGroupAddrList();
		private EISType _Type = EISType.Bit1;
		private DatapointType _DatapointType = DatapointType.Boolean;
		private bool _NondescriptType;
		private string _ObjectFunction = string.Empty;

		private bool _TypeLocked;

		[NonSerialized]
		private bool _InUse;

		private string HelpBuilding;
		private string HelpPhysAddr;
		private string HelpGroupAddr;

		#region Construction and Initialisation
		public EIBDevice()
		{	
		}
		/// <summary>
		/// Group and physical addresses are cloned so the copy can be edited independently; SPID
		/// and the strings are shared, and the Help fields are not copied.
		/// </summary>
		public object Clone()
		{
			EIBDevice erg = new EIBDevice();
			erg._OriginalDpt = this._OriginalDpt;
			erg._Building = this._Building;
			// Reads through the property, which returns the same field.
			erg._DatapointType = this.DatapointType;
			erg._GroupAddr = (EIBGroupAddrList)this._GroupAddr.Clone();
			erg._Name = this._Name;
			erg._NondescriptType = this._NondescriptType;
			erg._ObjectFunction = this._ObjectFunction;
			erg._PhysAddr = (EIBPhysAddr)this._PhysAddr.Clone();
			erg._ReadPriority = this._ReadPriority;
			erg._SPID = this._SPID;
			erg._Type = this._Type;
			erg._TypeLocked = this._TypeLocked;
			erg._EtsImportDeviceID = this._EtsImportDeviceID;
			erg.SetInUse(this.GetInUse());
			erg.Readable = this.Readable;
			return erg;
		}
		public string OriginalDpt
		{
			get{return this._OriginalDpt;}
			set{this._OriginalDpt = value;}
		}
		public string Building
		{
			get{return _Building;}
			set{_Building = value;}
		}
		/// <summary> Get/Set <see cref="EIBPhysAddr"/> </summary>
		public EIBPhysAddr PhysAddr
		{
			get{return _PhysAddr;}
			set{_PhysAddr = value;}
		}
		/// <summary> Get/Set DeviceID In ETS File</summary>
		public string EtsImportDeviceId
		{
			get{return _EtsImportDeviceID;}
			set{_EtsImportDeviceID = value;}
		}
		/// <summary>
		/// Copy all data except the names and the group addresses.
	    /// </summary>
		public void CopyFrom(EIBDevice dev, ETSImport.ETSDef.GroupAddressStructure gasstruct)
		{
			if (this.Name != dev.Name)
			{
				this.Name = dev.Name;
			}

			this.Building = dev.Building;
			this.PhysAddr = dev.PhysAddr;

			// GroupAddr has no setter, so a missing list is recreated through the field before
			// copying into it.
			if (this.GroupAddr == null)
			{
				this._GroupAddr = new EIBGroupAddrList();
			}

			// With a free group address structure the ETS file has no ordering, so a separate copy
			// routine is used.
			if (gasstruct==ETSImport.ETSDef.GroupAddressStructure.eFree)
			{ // special treatment of group addresses if they are unsorted in the ETS file
				this.GroupAddr.CopyFromForFreeGAStructure(dev.GroupAddr);
			}
			else
			{
				this.GroupAddr.CopyFrom(dev.GroupAddr);
			}
			
			// EIS Type only for datapoint types that do not exist early
			if (this.Type != dev.Type)
			{
				this.Type = dev.Type;
			}

			// always accept datapoint type from ETS
			if (this.DatapointType != dev.DatapointType)
			{
				this.DatapointType = dev.DatapointType;
			}

			this.ReadPriority = dev.ReadPriority;
			this.Readable = dev.Readable;
			this.NondescriptType = dev.NondescriptType;
			this.ObjectFunction = dev.ObjectFunction;
			this.TypeLocked = dev.TypeLocked;
			this.EtsImportDeviceId = dev.EtsImportDeviceId;
			this.OriginalDpt = dev.OriginalDpt;

			// InUse is taken over here, but not by CopyFrom(ISharedPropertyCandidate).
			SetInUse(dev.GetInUse());
  }
		#endregion Construction and Initialisation

		#region EIB-Device-Methods

		/// <summary> Get/Set device name.</summary>
		public string Name
		{
			get{return this._Name;}
			set{this._Name = value;}
		}

		/// <summary> Get/Set the SPID (Shared Property ID) of this property. </summary>
		/// <remarks> When a device is created that depends on this SPID the SPID will
		/// be checked against other SPIDs of this version of datapoints already known
		/// and the common SPID will be taken or the first one found will be taken if
		/// no such SPID exists. </remarks>
		public SharedPropertyID SPID
		{
			get{return _SPID;}
			set{_SPID = value;}
		}

		/// <summary> Get the list of group addresses. First of all main addresses.</summary>
		public EIBGroupAddrList GroupAddr
		{
			get{return this._GroupAddr;}
		}
		/// <summary> Get the first (main) group address.</summary>
		public EIBGroupAddr SenderAddr
		{
			// The first entry counts as the main (sending) address; an empty or missing list gives
			// null.
			get
			{
				if ((GroupAddr!=null) && (GroupAddr.Count>0))
				{
					return GroupAddr[0];
				}
				else
				{
					return null;
				}
			}
		}
		/// <summary> Get/Set the read priority.</summary>
		public EIBPriority ReadPriority
		{
			get{return this._ReadPriority;	}
			set{this._ReadPriority=value;}
		}
		/// <summary>
		/// Get/Set the type of the value.
		/// </summary>
		public EISType Type
		{
			get{return this._Type;}
			set{this._Type=value;}
		}

		private void SetTypeOldStyle(EISType tp)
		{
			this._Type = tp;
			_DatapointType = EISTypeConverter.GetDatapointTypeFromEISType(tp, ref _NondescriptType);
		}
		/// <summary>
		/// create the EIS datapoint type according to ETS datapoint type
		/// </summary>
		/// <param name="sEisType"></param>
		/// <param name="sETSType"></param>
		public void SetDataTypeAccordingToETSDataType(string sEisType, string sETSType)
		{
			// The EIS type is always taken from sEisType. The datapoint type comes from the ETS
			// type only when one is given; null and empty both fall back to the EIS-only mapping.
			EISType eistp = EISTypeConverter.StringToEISType(sEisType);
			this._Type = eistp;
			if (sETSType!=null)
			{
				if (sETSType != string.Empty)
				{
					_DatapointType = EISTypeConverter.GetDatapointTypeFromEISTypeAndETSType(eistp, sETSType, ref _NondescriptType);
					// A recognised ETS type clears the nondescript flag even if the converter set
					// it; with Unknown the converter's flag is kept.
					if (_DatapointType != DatapointType.Unknown)
					{
						_NondescriptType = false;
					}
				}
				else
				{
					_DatapointType = EISTypeConverter.GetDatapointTypeFromEISType(eistp, ref _NondescriptType);
				}

			}
			else			
			{
				_DatapointType = EISTypeConverter.GetDatapointTypeFromEISType(eistp, ref _NondescriptType);
			}
		}

		/// <summary>
		/// create the EIS datapoint type according to ETS4+ datapoint type
		/// </summary>
		/// <param name="sEisType"></param>
		/// <param name="sETS4Type"></param>
		public void SetDataTypeAccordingToETS4DataType(string sEisType, string sETS4Type)
		{
			EISType eistp = EISTypeConverter.StringToEISType(sEisType);
			this._Type = eistp;
			if (sETS4Type!=null)
			{
				if (sETS4Type != string.Empty)
				{
					_DatapointType = EISTypeConverter.GetDatapointTypeFromEISTypeAndETS4Type(eistp, sETS4Type, ref _NondescriptType);
		
					// Same rule as the ETS variant: any known datapoint type clears the
					// nondescript flag.
					if (_DatapointType != DatapointType.Unknown)
					{
						_NondescriptType = false;
					}
				}
				else
				{
					_DatapointType = EISTypeConverter.GetDatapointTypeFromEISType(eistp, ref _NondescriptType);
				}

			}
			else			
			{
				_DatapointType = EISTypeConverter.GetDatapointTypeFromEISType(eistp, ref _NondescriptType);
			}
		}

		/// <summary>
		/// Created from datapoint this is the backwards determination of the EIS and datapoint type
		/// </summary>
		/// <param name="dpv"></param>
		public void SetTypeFromDataPointValue(DataPointValue dpv)
		{
			// The datapoint type comes first, and the EIS type is then derived from it via its
			// string form, so both stay consistent with the value's type.
			_DatapointType = EISTypeConverter.TypeToDatapointType(dpv);
			_Type = EISTypeConverter.StringToEISType(EISTypeConverter.EISTypeToString(_DatapointType));
		}

		/// <summary>
		/// Get/Set the type of the datapoint
		/// </summary>
		public DatapointType DatapointType
		{
			get{return _DatapointType;}
			set{_DatapointType = value;}
		}

		/// <summary>
		/// It was possible to import data points from the ETS software with counting semaphores 
		/// values with 16 bit. Couinting semaphores must have 8 bit. The datapoints are converted
		/// correctly but the type under ETS is not clear so far. This flag will signal a nondescript type.
		/// This information is only shown on the settings dialog.
		/// </summary>
		public bool NondescriptType
		{
			get{return _NondescriptType;}
			set{_NondescriptType = value;}
		}
		/// <summary>
		/// This variable has no meaning in this software. It may hold any string.
		/// In the ETS this string is important for intercommunication between devices.
		/// </summary>
		public string ObjectFunction
		{
			get{return _ObjectFunction;}
			set{_ObjectFunction = value;}
		}
		public bool TypeLocked
		{
			get{return _TypeLocked;}
			set{_TypeLocked = value;}
		}
		#endregion EIB-Device-Methods

		#region Sydefen specific services
		/// <summary>
		/// Return its own name. Needed for the ISharedPropertyCandidate interface.
		/// </summary>
		/// <returns>own name</returns>
		public string GetName()
		{
			return this._Name;
		}

		/// <summary>
		/// Return its own name. Needed for the ISharedPropertyCandidate interface.
		/// </summary>
		/// <returns>own name</returns>
		public object GetIdentifier()
		{
			return this._Name;
		}

		/// <summary>
		/// Get the SPID. Needed for the ISharedPropertyCandidate interface.
		/// </summary>
		/// <returns>Returns the object's assigned SPID.</returns>
		public SharedPropertyID GetSPID()
		{
			return this._SPID;
		}

		/// <summary>
		/// Take over a new spid.
		/// </summary>
		/// <param name="spidNew">new SPID</param>
		public void SetSPID(SharedPropertyID spidNew)
		{
			this.SPID = spidNew;
		}

		/// <summary>
		/// Each element may be used by an address space or in any other way. This information
		/// is internal so that elements that are in use may not be modified or deleted.
		/// </summary>
		/// <param name="bInUse">new enabled state</param>
		public void SetInUse(bool bInUse)
		{
			this._InUse = bInUse;
		}

		/// <summary>
		/// Returns true when an element is used. Needed for the ISharedPropertyCandidate interface.
		/// </summary>
		/// <returns>Returns the in use state</returns>
		public bool GetInUse()
		{
			return this._InUse;
		}
		#endregion Sydefen specific services

		#region Serializable
		/// <summary>
		/// The Help* fields, InUse, SPID and EtsImportDeviceId are not written here, so they do not
		/// survive this serialization path.
		/// </summary>
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("Building",this.Building.ToString(),typeof(string));
			info.AddValue("PhysAddr",this.PhysAddr.ToString(),typeof(string));
			info.AddValue("GroupAddr",this.GroupAddr.ToString(),typeof(string));
			info.AddValue("Name",this.Name,typeof(string));
			info.AddValue("Readable",this.Readable,typeof(bool));
			info.AddValue("ReadPriority",this.ReadPriority,typeof(EIBPriority));
			info.AddValue("Type",this.Type,typeof(EISType));
			info.AddValue("DatapointType",this.DatapointType,typeof(DatapointType));
			info.AddValue("NondescriptType",this.NondescriptType,typeof(bool));
			info.AddValue("ObjectFunction",this.ObjectFunction,typeof(string));
			info.AddValue("TypeLocked",this.TypeLocked,typeof(bool));
			info.AddValue("OriginalDpt",this.OriginalDpt,typeof(string));
		}

		/// <summary>
		/// Deserialization constructor. Each member is read in its own try block, so a stream
		/// missing a member only traces it and leaves that field at its initializer default. For
		/// example, data lacking OriginalDpt keeps string.Empty, and data lacking DatapointType
		/// keeps Boolean.
		/// </summary>
		public EIBDevice(SerializationInfo info, StreamingContext context)
		{
			try
			{
				// Building, PhysAddr and GroupAddr are saved as strings and land only in the Help
				// fields; the Building, PhysAddr and GroupAddr properties are not set from them in
				// this constructor.
				this.HelpBuilding = (string)info.GetValue("Building",typeof(string));
			}
			catch (System.Exception e)
			{
				Sydefen.Definitions.SimpleTrace.Info("Member Building: " + e.Message);
			}
			try
			{
				this.HelpPhysAddr = (string)info.GetValue("PhysAddr",typeof(string));
			}
			catch (System.Exception e)
			{
				Sydefen.Definitions.SimpleTrace.Info("Member PhysAddr: " + e.Message);
			}
			try
			{
				this.HelpGroupAddr = (string)info.GetValue("GroupAddr",typeof(string));
			}
			catch (System.Exception e)
			{
				Sydefen.Definitions.SimpleTrace.Info("Member GroupAddr: " + e.Message);
			}
			try
			{
				this._Name = (string)info.GetValue("Name",typeof(string));
			}
			catch (System.Exception e)
			{
				Sydefen.Definitions.SimpleTrace.Info("Member Name: " + e.Message);
			}
			try
			{
				this.Readable = (bool)info.GetValue("Readable",typeof(bool));
			}
			catch (System.Exception e)
			{
				Sydefen.Definitions.SimpleTrace.Info("Member Readable: " + e.Message);
			}
			try
			{
				this._ReadPriority = (EIBPriority)info.GetValue("ReadPriority",typeof(EIBPriority));
			}
			catch (System.Exception e)
			{
				Sydefen.Definitions.SimpleTrace.Info("Member ReadPriority: " + e.Message);
			}
			try
			{
				this._Type = (EISType)info.GetValue("Type",typeof(EISType));
			}
			catch (System.Exception e)
			{
				Sydefen.Definitions.SimpleTrace.Info("Member Type: " + e.Message);
			}
			try
			{
				// GetValue is called twice, once as a presence test and once to read. A missing
				// member throws and is caught below, so the null test alone does not guard
				// absence.
				if (info.GetValue("DatapointType",typeof(DatapointType))!= null)
				{
					this._DatapointType = (DatapointType)info.GetValue("DatapointType",typeof(DatapointType));
				}
			}
			catch (System.Exception e)
			{
				Sydefen.Definitions.SimpleTrace.Info("Member DatapointType: " + e.Message);
			}
			try
			{
				if (info.GetValue("NondescriptType",typeof(bool)) != null)
				{
					this._NondescriptType = (bool)info.GetValue("NondescriptType",typeof(bool));
				}
			}
			catch (System.Exception e)
			{
				Sydefen.Definitions.SimpleTrace.Info("Member NondescriptType: " + e.Message);
			}
			try
			{
				object ob = info.GetValue("ObjectFunction",typeof(string));
				if (ob != null)
				{
					this._ObjectFunction = Convert.ToString(ob);
				}
			}
			catch (System.Exception e)
			{
				Sydefen.Definitions.SimpleTrace.Info("Member ObjectFunction: " + e.Message);
			}
			try
			{
				object ob = info.GetValue("TypeLocked",typeof(bool));
				if (ob != null)
				{
					this._TypeLocked = Convert.ToBoolean(ob);
				}
			}
			catch (System.Exception e)
			{
				Sydefen.Definitions.SimpleTrace.Info("Member TypeLocked: " + e.Message);
			}
			try
			{
				object ob = info.GetValue("OriginalDpt",typeof(string));
				if (ob != null)
				{
					this._OriginalDpt = Convert.ToString(ob);
				}
			}
			catch (System.Exception e)
			{
				Sydefen.Definitions.SimpleTrace.Info("Member OriginalDpt: " + e.Message);
			}
		}
		#endregion Serializable

		/// <summary>
		/// Called from the SharedPropertyList after all objects are deserialized.
		/// </summary>
		/// <param name="isc">A compatible object (the implementation needs to assume that!).</param>
		public void CopyFrom(ISharedPropertyCandidate isc)
		{
			EIBDevice gad = ((EIBDevice) isc);
			this.Building = gad.Building;
			this.PhysAddr = gad.PhysAddr;
			this.GroupAddr.Clear();
			this.GroupAddr.AddRange(gad.GroupAddr);

			this.Name = gad.Name;
			this.Readable = gad.Readable;
			this.ReadPriority = gad.ReadPriority;

			// this one only for types that did not exist inmeditaley
			if (this.Type != gad.Type)
			{
				this.Type = gad.Type;
			}

			// always overtake
			if (this.DatapointType != gad.DatapointType)
			{
				this.DatapointType = gad.DatapointType;
			}

			this.NondescriptType = gad.NondescriptType;

			this.ObjectFunction = gad.ObjectFunction;
			this.TypeLocked = gad.TypeLocked;
			this.EtsImportDeviceId = gad.EtsImportDeviceId;
			this.OriginalDpt = gad.OriginalDpt;
		}

		/// <summary>
		/// Compare the name from this object to the name of that object.
		/// </summary>
		/// <param name="obj">Other object that must be an EIBDevice</param>
		/// <returns>
		///		&lt; 0 : this &lt; that<br />
		///		= 0 : this == that<br />
		///		&gt; 0 : this &gt; that
		/// </returns>
		public int CompareTo(Object obj)
		{
			if (obj != null)
			{
				if(obj is EIBDevice)
				{
					EIBDevice that = (EIBDevice) obj;
					if (this.Name != null)
					{
						return this.Name.CompareTo(that.Name);
					}
				}	
				else
				{
					throw new System.ArgumentException("Element should be of type EIBDevice");
				}
			}
			return -1;
		}

		/// <summary>
		/// No schema is supplied; the layout is fixed by ReadXml and WriteXml.
		/// </summary>
		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}
		public void ReadXml(System.Xml.XmlReader reader)
		{
			reader.MoveToContent();

			// Set only when the NDT attribute is present. Its presence marks the newer file
			// layout, so attributes must be checked before ReadStartElement moves past them.
			bool NewStyleType = false;

			// check new style type
			if (reader.GetAttribute("NDT")!=null)
			{
				this.NondescriptType = XMLRWTools.ReadBooleanAttribute(reader, "NDT");
				NewStyleType = true;
			}

			// ETS import dev id ETSIDI
			if (reader.GetAttribute("ETSIDI") != null)
			{
				this.EtsImportDeviceId = XMLRWTools.ReadStringAttribute(reader, "ETSIDI");	
			}

			// Original Dpt
			if (reader.GetAttribute("OriginalDpt") != null)
			{
				this.OriginalDpt = XMLRWTools.ReadStringAttribute(reader, "OriginalDpt");	
			}

			// IsEmptyElement has to be taken before ReadStartElement. For an empty element there
			// is no end tag, so ReadEndElement must be skipped, and all members keep their current
			// values.
			bool isEmpty = reader.IsEmptyElement;
			reader.ReadStartElement(); // variable

			if (!isEmpty)
			{
				// The child elements are read strictly in the order WriteXml emits them: BLD, PA,
				// group address list, Name, RDBL, priority, EIS type, datapoint type, OBJF, TYPEL.
				// Adding, removing or reordering an element on one side breaks reading on the
				// other.
				this.Building = reader.ReadElementString("BLD");

				string pa = reader.ReadElementString("PA");
				this.PhysAddr = new EIBPhysAddr();
				this.PhysAddr.SetPhysAddr(pa);

				XmlSerializer xsadr = XmlSerializerProvider.Singleton.GetSerializer(typeof(EIBGroupAddrList));
				this._GroupAddr =(EIBGroupAddrList)xsadr.Deserialize(reader);

				this.Name = reader.ReadElementString("Name");
				this.Readable = Boolean.Parse(reader.ReadElementString("RDBL"));
				XmlSerializer xsprio = XmlSerializerProvider.Singleton.GetSerializer(typeof(EIBPriority));
				this.ReadPriority = (EIBPriority)xsprio.Deserialize(reader);
				XmlSerializer xstype = XmlSerializerProvider.Singleton.GetSerializer(typeof(EISType));
				// Files without the NDT attribute carry no trustworthy datapoint type flag, so the
				// EIS type is converted with SetTypeOldStyle, which also derives DatapointType and
				// NondescriptType from it. The DatapointType element read next still overwrites
				// that derived datapoint type.
				if (NewStyleType)
				{
					this.Type = (EISType)xstype.Deserialize(reader);
				}
				else
				{
					// SetTypeOldStyle writes the fields directly and can set NondescriptType
					// through the converter's ref parameter.
					this.SetTypeOldStyle((EISType)xstype.Deserialize(reader));
				}
				XmlSerializer xsdptype = XmlSerializerProvider.Singleton.GetSerializer(typeof(DatapointType));
				this.DatapointType = (DatapointType)xsdptype.Deserialize(reader);
				this.ObjectFunction = reader.ReadElementString("OBJF");
				this.TypeLocked = Boolean.Parse(reader.ReadElementString("TYPEL"));

				reader.ReadEndElement(); // variable
			}
		}

		public void WriteXml(System.Xml.XmlWriter writer)
		{
			// NDT is always written, so every file saved here is read back as the newer layout.
			XMLRWTools.WriteBooleanAttribute(writer, "NDT", _NondescriptType);

			// Etsimport DeviceId
			XMLRWTools.WriteStringAttribute(writer, "ETSIDI", this.EtsImportDeviceId);

			// Original Dpt
			XMLRWTools.WriteStringAttribute(writer, "OriginalDpt", this.OriginalDpt);

			// BLD member
			writer.WriteStartElement("BLD");
			writer.WriteString(this.Building);
			writer.WriteEndElement();

			// PA member
			writer.WriteStartElement("PA");
			writer.WriteString(this.PhysAddr.AsString);
			writer.WriteEndElement();

			XmlSerializer xsadr = XmlSerializerProvider.Singleton.GetSerializer(typeof(EIBGroupAddrList));
			xsadr.Serialize(writer, this.GroupAddr);

			writer.WriteStartElement("Name");
			writer.WriteString(this.Name);
			writer.WriteEndElement();

			writer.WriteStartElement("RDBL");
			writer.WriteString(this.Readable.ToString());
			writer.WriteEndElement();

			XmlSerializer xsprio = XmlSerializerProvider.Singleton.GetSerializer(typeof(EIBPriority));
			xsprio.Serialize(writer, this.ReadPriority);
			// A failure while serializing the EIS type is swallowed. In that case the EIS type
			// element is missing from the output, and ReadXml, which expects it in sequence, will
			// then read the datapoint type element in its place.
			try
			{
				XmlSerializer xstype = XmlSerializerProvider.Singleton.GetSerializer(typeof(EISType));
				xstype.Serialize(writer, this.Type);
			}
			catch
			{
			}

			XmlSerializer xsdptype = XmlSerializerProvider.Singleton.GetSerializer(typeof(DatapointType));
			xsdptype.Serialize(writer, this.DatapointType);

			writer.WriteStartElement("OBJF");
			writer.WriteString(this.ObjectFunction);
			writer.WriteEndElement();

			writer.WriteStartElement("TYPEL");
			writer.WriteString(this.TypeLocked.ToString());
			writer.WriteEndElement();
		}

		/// <summary>
		/// The value type sent is fixed by DatapointType alone.
		/// </summary>
		public Type GetTypeSending()
		{
			return EISTypeConverter.DatapointTypeToDataPointValueType(DatapointType);
		}

		/// <summary>
		/// In ETS you can give some addresses another datapoint type than the common.
		/// This method returns all possible types for this GA where 0 may be used as datapoint type of a device too.
		/// </summary>
		/// <returns></returns>
		public Type[] GetTypeReceiving()
		{
			// Several value types can be accepted because ETS allows single addresses to deviate
			// from the device's common datapoint type.
			return EISTypeConverter.TypesForDatapoint(DatapointType);
		}
	}
}
