using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;

namespace Sydefen.CYTEZA
{
	using Sydefen.Definitions.Common;
	using Sydefen.Definitions.Serialization;

	/// <summary>
	/// One building node of the CYTEZA project.
	/// It holds identifiers to devices and other building nodes to
	/// form a tree structure.
	/// </summary>
	[Serializable]
	[XmlRootAttribute(ElementName = "EBN")]
	public class EIBBuildingNode : ICloneable, IXmlSerializable
	{
		/// <summary>
		/// All child building nodes
		/// </summary>
		[XmlArray("BNodes")]
		[XmlArrayItem("BNode", typeof(EIBBuildingNode))]
		private EIBBuildingNodeList _Nodes = new EIBBuildingNodeList();

		/// <summary>
		/// All devices, that belongs to this node
		/// </summary>
		private StringList	_DeviceIDs = new StringList();

		#region Properties
		/// <summary>
		/// Gets the list with all child nodes
		/// </summary>
		public EIBBuildingNodeList Nodes
		{
			get { return _Nodes; }
		}

		/// <summary>
		/// Gets or sets the name of the node
		/// </summary>
		public String Name { get; set; }

		/// <summary>
		/// Gets or sets the description of the node
		/// </summary>
		public String Description { get; set; }

		/// <summary>
		/// Gets or sets the comment of the node
		/// </summary>
		public String Comment { get; set; }

		/// <summary>
		/// Gets or sets the number that is assigned to this node
		/// in the residential entity
		/// </summary>
		public String Number { get; set; }

		/// <summary>
		/// Gets or sets the type of the node
		/// </summary>
		public String Type { get; set; }

		/// <summary>
		/// Gets or sets the list of all devices that belongs to this node	
		/// </summary>
		public StringList DeviceIDs 
		{ 
			get { return _DeviceIDs; }
			set { _DeviceIDs = value; }
		}

		#endregion

		#region ICloneable Members

		/// <summary>
		/// Makes a copy of this node (no parents)
		/// </summary>
		/// <returns>The new copy</returns>
		public object Clone()
		{
			EIBBuildingNode an = new EIBBuildingNode();
            // Copies the IDs into the clone's own list so the two nodes do not share one list.
            an.DeviceIDs.AddRange(this._DeviceIDs);
            an.Name = Name;
			an.Description = Description;
			an.Comment = Comment;
			an.Number = Number;
			an.Type = Type;
			// Children are cloned recursively, so the result is a deep copy of the subtree.
			foreach ( EIBBuildingNode bn in Nodes )
			{
				an.Nodes.Add( (EIBBuildingNode)bn.Clone() );
			}
			return an;

		} // Clone

		#endregion

		#region IXmlSerializable Members

		/// <summary>
		/// Not used
		/// </summary>
		/// <returns></returns>
		public XmlSchema GetSchema()
		{
			return null;
		}

		/// <summary>
		/// Deserialization of all data
		/// </summary>
		/// <param name="reader">Stream to read data from</param>
		public void ReadXml(XmlReader reader)
		{
			reader.MoveToContent();
			Name = XMLRWTools.ReadStringAttribute(reader, "Name");
			Description = XMLRWTools.ReadStringAttribute(reader, "Des");
			Comment = XMLRWTools.ReadStringAttribute(reader, "Com");
			Number = XMLRWTools.ReadStringAttribute(reader, "Num");
			Type = XMLRWTools.ReadStringAttribute(reader, "Typ");
			// Read before ReadStartElement moves past the element; an empty element has neither
			// children nor an end tag to consume.
			Boolean wasEmpty = reader.IsEmptyElement;
			reader.ReadStartElement();

			if (!wasEmpty)
			{
				System.Xml.Serialization.XmlSerializer IndexSerializer;

				// Order must match WriteXml: the device list first, then the child nodes.
				IndexSerializer = XmlSerializerProvider.Singleton.GetSerializer(typeof(StringList));
				_DeviceIDs = (StringList)IndexSerializer.Deserialize(reader);

				IndexSerializer = XmlSerializerProvider.Singleton.GetSerializer(typeof(EIBBuildingNodeList));
				_Nodes = (EIBBuildingNodeList)IndexSerializer.Deserialize(reader);

				reader.ReadEndElement();
			}
		}

		/// <summary>
		/// Serialization of all data
		/// </summary>
		/// <param name="writer">Stream to store date into</param>
		public void WriteXml(XmlWriter writer)
		{
			// Attributes must be written before any child element.
			XMLRWTools.WriteStringAttribute(writer, "Name", Name);
			XMLRWTools.WriteStringAttribute(writer, "Des", Description);
			XMLRWTools.WriteStringAttribute(writer, "Com", Comment);
			XMLRWTools.WriteStringAttribute(writer, "Num", Number);
			XMLRWTools.WriteStringAttribute(writer, "Typ", Type);

			System.Xml.Serialization.XmlSerializer IndexSerializer;

			// ReadXml expects this order: the device IDs, then the child node list.
			IndexSerializer = XmlSerializerProvider.Singleton.GetSerializer(typeof(StringList));
			IndexSerializer.Serialize(writer, _DeviceIDs);

			IndexSerializer = XmlSerializerProvider.Singleton.GetSerializer(typeof(EIBBuildingNodeList));
			IndexSerializer.Serialize(writer, _Nodes);
		}

		#endregion // IXmlSerializable Members

	} // EIBBuildingNode

	/// <summary>
	/// List for all EIBBuildingNode elements
	/// </summary>
	[Serializable]
	[XmlRootAttribute(ElementName = "EBNL")]
	public class EIBBuildingNodeList
		: List<EIBBuildingNode>, ICloneable, IXmlSerializable
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public EIBBuildingNodeList()
		{
		} // EIBBuildingNodeList

		#region ICloneable Members

		/// <summary>
		/// Makes a deep copy of all nodes in this list
		/// </summary>
		/// <returns>The copy</returns>
		public object Clone()
		{
			EIBBuildingNodeList ans = new EIBBuildingNodeList();
			foreach (EIBBuildingNode an in this)
			{
				ans.Add( (EIBBuildingNode)an.Clone() );
			}
			return ans;

		} // Clone

		#endregion

		#region IXmlSerializable Members

		/// <summary>
		/// Not used
		/// </summary>
		/// <returns></returns>
		public XmlSchema GetSchema()
		{
			return null;
		}

		/// <summary>
		/// Deserialization of all data
		/// </summary>
		/// <param name="reader">Stream to read data from</param>
		public void ReadXml(XmlReader reader)
		{
			reader.MoveToContent();
			// An empty list element has no end tag, so ReadEndElement is skipped.
			Boolean wasEmpty = reader.IsEmptyElement;
			reader.ReadStartElement();

			if (!wasEmpty)
			{

				System.Xml.Serialization.XmlSerializer IndexSerializer;
				IndexSerializer = XmlSerializerProvider.Singleton.GetSerializer(typeof(EIBBuildingNode));
				// Reads nodes until the list's closing tag; null results are dropped.
				while (reader.NodeType != XmlNodeType.EndElement)
				{
					EIBBuildingNode wc = (EIBBuildingNode)IndexSerializer.Deserialize(reader);
					if (wc != null)
						this.Add(wc);
				} // while
				reader.ReadEndElement();
			} // if
		} // ReadXml

		/// <summary>
		/// Serialization of all data
		/// </summary>
		/// <param name="writer">Stream to store data into</param>
		public void WriteXml(XmlWriter writer)
		{
			System.Xml.Serialization.XmlSerializer IndexSerializer;
			IndexSerializer = XmlSerializerProvider.Singleton.GetSerializer(typeof(EIBBuildingNode));

			// Each node is written as its own element directly inside the list element.
			foreach (EIBBuildingNode wc in this)
			{
				IndexSerializer.Serialize(writer, wc);
			} // foreach
		}

		#endregion // IXmlSerializable Members
	} // EIBBuildingNodeList
} // Sydefen.CYTEZA
