/*
 * Holds one level of a tree of group-address nodes, where each node's Nodes list is again an
 * EIBGroupAddrNodeList. Lookups by Id or by name search only this level. RecursiveGetAddrNode
 * searches the whole subtree depth-first. GetGroupAddrNodeByString walks a slash path one level
 * per segment and creates any level that is missing. Nodes added by these methods get no Parent,
 * so SetParents has to run to link the tree. ReadXml and WriteXml store the nodes as a flat run of
 * serialized elements inside the list's own element.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Sydefen.Definitions;
using Sydefen.Definitions.Serialization;

namespace Sydefen.CYTEZA
{
	[Serializable]
	public class EIBGroupAddrNodeList : List<EIBGroupAddrNode>, ICloneable, IXmlSerializable
	{
		public new EIBGroupAddrNode this[int index]
		{
			get
			{
				return base[index];
			}
			set
			{
				base[index] = value;
			}
		}

		/// <summary>
		/// Returns the first node on this level whose Name matches exactly. A null name, or no
		/// match, gives null.
		/// </summary>
		public EIBGroupAddrNode this[string name]
		{
			get
			{
				if (name != null)
				{
					foreach (EIBGroupAddrNode node in this)
					{
						if (node.Name != null)
						{
							if (node.Name == name)
								return node;
						}
					}
				}
				return null;
			}
		}

		public EIBGroupAddrNode byId(int Id)
		{
			foreach (EIBGroupAddrNode node in this)
			{
				if (node.Id == Id)
				{
					return node;
				}
			}
			return null;
		}

		public EIBGroupAddrNodeList() : base()
		{
		}

		/// <summary>
		/// Sets each node's Parent to the given node, then recurses so that each child points to
		/// its own node. The overload without an argument makes this level the root, with a null
		/// Parent.
		/// </summary>
		public void SetParents(EIBGroupAddrNode parent)
		{
			foreach (EIBGroupAddrNode node in this)
			{
				node.Parent = parent;
				node.Nodes.SetParents(node);
			}
		}

		public void SetParents()
		{
			SetParents(null);
		}

		/// <summary>
		/// Walks a path such as "1/2/3": it finds or creates node 1 here, then resolves "2/3" in
		/// that node's Nodes. This lookup can therefore add nodes to the tree. A non-numeric
		/// segment makes Int32.Parse throw.
		/// </summary>
		public EIBGroupAddrNode GetGroupAddrNodeByString(string b)
		{
			if (b == null || b == "")
				return null;
			//Abschließender / löschen
			b = b.Replace("/-", "");

			string[] path = b.Split('/');
			if (path.Length == 0)
				return null;
			EIBGroupAddrNode node = this.byId(Int32.Parse(path[0]));
			if (node == null)
			{
				node = new EIBGroupAddrNode();
				node.Id = Int32.Parse(path[0]);
				this.Add(node);
			}
			string str = "";
			// Rebuilds the rest of the path and drops empty segments, so "1//2" continues with
			// "2".
			if (path.Length > 1)
				for (int i = 1; i < path.Length; i++)
				{
					if (path[i] != null && path[i] != "")
					{
						if (str != "")
							str += "/";
						str += path[i];
					}
				}
			if (str != "")
				return node.Nodes.GetGroupAddrNodeByString(str);
			else
				return node;
		}

		/// <summary>
		/// Sucht auch in den Sub Nodes
		/// </summary>
		/// <param name="sAddr"></param>
		/// <returns></returns>
		public EIBGroupAddrNode GetGroupAddrNodeByAddress(string sAddr)
		{
			EIBGroupAddrNode retValue = null;
			if (sAddr != null && sAddr != "")
			{
				// -1 marks a failed conversion, so the input "-1" also gives null.
				int nAddr = -1;
				try
				{
					nAddr = System.Convert.ToInt32(sAddr);
				}
				catch (Exception ex)
				{
					SimpleTrace.Error("Converting GA: " + ex.ToString());
				}
				if (nAddr != -1)
				{
					retValue = this.RecursiveGetAddrNode(nAddr);
				}
			}

			return retValue;
		}


		/// <summary>
		/// Checks each node's Id first and descends into its children only when it does not match.
		/// The first match in list order wins.
		/// </summary>
		private EIBGroupAddrNode RecursiveGetAddrNode(int nAddr)
		{
			EIBGroupAddrNode retValue = null;

			foreach (EIBGroupAddrNode node in this)
			{
				if (node.Id == nAddr)
				{
					retValue = node;
					break;
				}
				else if (node.Nodes.Count > 0)
				{
					EIBGroupAddrNode subRetValue = node.Nodes.RecursiveGetAddrNode(nAddr);
					if (subRetValue != null && subRetValue.Id == nAddr)
					{
						retValue = subRetValue;
						break;
					}
				}
			}
			return retValue;
		}



		/// <summary>
		/// Gibt den bereits existierende Gruppenadresse zurück oder erzeugt
		/// eine neue und fügt sie in diese Liste ein
		/// </summary>
		/// <param name="sAddr"></param>
		/// <returns></returns>
		public EIBGroupAddrNode GetExistingOrCreateGroupAddrNodeByAddress(string sAddr)
		{
			EIBGroupAddrNode retValue = null;
			if (sAddr != null && sAddr != "")
			{
				int nAddr = -1;
				try
				{
					nAddr = System.Convert.ToInt32(sAddr);
				}
				catch (Exception ex)
				{
					SimpleTrace.Error("Converting GA: " + ex.ToString());
				}
				if (nAddr != -1)
				{
					retValue = this.RecursiveGetAddrNode(nAddr);
				}
				// A new node is added to this level, not nested under a parent. If sAddr is not a
				// number, the failed conversion is logged and Int32.Parse then throws.
				if (retValue == null)
				{
					retValue = new EIBGroupAddrNode();
					retValue.Id = Int32.Parse(sAddr);

					this.Add(retValue);
				}
			}
			return retValue;
		}

		public void Dispose()
		{
			foreach (EIBGroupAddrNode node in this)
			{
				node.Dispose();
			}
		}

		public object Clone()
		{
			EIBGroupAddrNodeList clone = new EIBGroupAddrNodeList();
			foreach (EIBGroupAddrNode node in this)
			{
				// The copy depends on EIBGroupAddrNode.Clone for each child.
				clone.Add((EIBGroupAddrNode)node.Clone());
			}
			return clone;
		}

		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(System.Xml.XmlReader reader)
		{
			reader.MoveToContent();
			// An empty element such as <list/> has no end tag, so reading the end element only
			// happens when content was present.
			bool wasEmpty = reader.IsEmptyElement;
			reader.ReadStartElement();
			if (!wasEmpty)
			{
				XmlSerializer x = XmlSerializerProvider.Singleton.GetSerializer(typeof(EIBGroupAddrNode));
				// Deserializes one child node per loop until the list's end tag; null results are
				// skipped.
				while (reader.NodeType != XmlNodeType.EndElement)
				{
					EIBGroupAddrNode dto = (EIBGroupAddrNode)x.Deserialize(reader);
					if (dto != null)
					{
						Add(dto);
					}
				}
				reader.ReadEndElement();
			}
		}

		public void WriteXml(System.Xml.XmlWriter writer)
		{
			// Writes only the node elements. The enclosing element comes from the XmlSerializer
			// that calls this method.
			XmlSerializer x = XmlSerializerProvider.Singleton.GetSerializer(typeof(EIBGroupAddrNode));

			foreach (EIBGroupAddrNode dto in this)
			{
				x.Serialize(writer, dto);
			}
		}
	}
}
