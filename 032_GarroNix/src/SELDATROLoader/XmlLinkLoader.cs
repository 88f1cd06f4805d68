/*
 * Loads and saves the links of a layout as XML, working from a start node given at construction.
 * When loading, the start node is the Links node and each child is read as one link: its ID text
 * plus the ElementId and PointName attributes of its ElementFrom and ElementTo children. Each
 * link's ends are resolved through elements already in the layout, taking the out point on the
 * from element and the in point on the to element. The link built by the logic factory is then
 * populated into the layout. When saving, the start node is the document root, under which a new
 * Links node is appended.
 */
using System.Collections;
using System.Xml;
using LorviTor;
using GarroNixInternalInterfaces;

namespace GarroNix.SELDATROLoader
{
	public class XmlLinkLoader
		{
		private	ILayout _layout;
		/// <summary>
		/// The meaning of _startNode depends on the call: for LoadLinks it is the node whose
		/// children are links, and for SaveLinks it is the parent of a new Links node.
		/// </summary>
		private XmlNode _startNode;

		static	private string s_sLinksNodeName="Links";
		static	private string s_sLinkNodeName="Link";
		static	private string s_sLinkPropertyElementFrom="ElementFrom";
		static	private string s_sLinkPropertyElementTo="ElementTo";
		static	private string s_sLinkElementAttributeId="ElementId";
		static	private string s_sLinkElementAttributePointName="PointName";
		static private string s_sLinkPropertyId="ID";

		public XmlLinkLoader(ILayout layout, XmlNode startNode)
			{
			_layout = layout;
			_startNode  = startNode;
			}

		/// <summary>
		/// Example: a Link with ID text 7, ElementFrom ElementId="3" PointName="q" and ElementTo
		/// ElementId="5" PointName="a" makes link 7 from out point q of element 3 to in point a of
		/// element 5. Every child is treated as a link; absent parts default to id 0 and an empty
		/// point name.
		/// </summary>
		public void LoadLinks()
			{
			IEnumerator		iterator = _startNode.GetEnumerator();
			while(iterator.MoveNext() == true)
				{
				XmlNode childNode = (XmlNode)iterator.Current;
				ulong	linkId = this.GetLinkIdentifier(childNode);
				
				ulong	elementFromId = this.GetElementFromIdetifier(childNode);
				ulong	elementToId = this.GetElementToIdetifier(childNode);

				string	elementFromPoint = this.GetElementFromPoint(childNode);
				string	elementToPoint = this.GetElementToPoint(childNode);

				// Both elements must already be in the layout, which is why Load populates all
				// elements before calling LoadLinks.
				IElement	elementFrom = _layout.GetElement(elementFromId);
				IElement	elementTo = _layout.GetElement(elementToId);
				IInPoint	inPoint = elementTo.GetInPoint(elementToPoint);
				IOutPoint	outPoint = elementFrom.GetOutPoint(elementFromPoint);

				// The stored id is passed to the factory, so link ids survive a save and load.
				ILink link = LogicRegistry.LogicFactory.CreateLink(linkId, outPoint, inPoint);
				ILayoutInternal layoutInternal = (ILayoutInternal)_layout;
				layoutInternal.Populate(link);
				}
			}

		public void SaveLinks()
			{
			XmlDocument	xmlDoc = _startNode.OwnerDocument;
			// Each SaveLinks call appends another Links node; Save calls it once per fresh
			// document.
			XmlNode	linksNode = xmlDoc.CreateNode(XmlNodeType.Element, s_sLinksNodeName, "");
			_startNode.AppendChild(linksNode);

			foreach(ILink link in _layout.GetLinks())
				{
				SaveLink(link, linksNode);
				}
			}

		/// <summary>
		/// Mirrors the format LoadLinks reads: the ID as element text and each end as an element
		/// with ElementId and PointName attributes. The from end is the link's out side and the to
		/// end is its in side.
		/// </summary>
		private void SaveLink(ILink link, XmlNode linksNode)
			{
			XmlDocument	xmlDoc = linksNode.OwnerDocument;
			XmlNode	linkNode = xmlDoc.CreateNode(XmlNodeType.Element, s_sLinkNodeName, "");
			linksNode.AppendChild(linkNode);

			XmlNode	linkIdNode = xmlDoc.CreateNode(XmlNodeType.Element, s_sLinkPropertyId, "");
			linkNode.AppendChild(linkIdNode); 
			linkIdNode.InnerText = link.GetId().ToString();
			

			XmlNode	elementFromNode= xmlDoc.CreateNode(XmlNodeType.Element, s_sLinkPropertyElementFrom, "");
			linkNode.AppendChild(elementFromNode);
								// add element id
			XmlAttribute	elementFromIdAttribute= xmlDoc.CreateAttribute("", s_sLinkElementAttributeId, "");
			elementFromNode.Attributes.Append(elementFromIdAttribute);
			elementFromIdAttribute.Value = link.GetOutElement().GetId().ToString(); 

								// add point name
			XmlAttribute	elementFromPointAttribute= xmlDoc.CreateAttribute("", s_sLinkElementAttributePointName, "");
			elementFromNode.Attributes.Append(elementFromPointAttribute);
			elementFromPointAttribute.Value = link.GetOutPoint().GetName(); 

			XmlNode	elementToNode= xmlDoc.CreateNode(XmlNodeType.Element, s_sLinkPropertyElementTo, "");
			linkNode.AppendChild(elementToNode);

								// add element id
			XmlAttribute	elementToIdAttribute= xmlDoc.CreateAttribute("", s_sLinkElementAttributeId, "");
			elementToNode.Attributes.Append(elementToIdAttribute);
			elementToIdAttribute.Value = link.GetInElement().GetId().ToString(); 

								// add point name
			XmlAttribute	elementToPointAttribute= xmlDoc.CreateAttribute("", s_sLinkElementAttributePointName, "");
			elementToNode.Attributes.Append(elementToPointAttribute);
			elementToPointAttribute.Value = link.GetInPoint().GetName(); 
			}

		/// <summary>
		/// Reads the PointName attribute of the first direct ElementFrom child, or returns an empty
		/// string if there is no such child. If that child lacks the attribute, GetNamedItem gives
		/// null and reading Value throws.
		/// </summary>
		private string GetElementFromPoint(XmlNode linkNode)
			{
			IEnumerator		iterator = linkNode.ChildNodes.GetEnumerator();
			while(iterator.MoveNext() == true)
				{
				XmlNode childNode = (XmlNode)iterator.Current;
									// iterate through all child nodes
				if(childNode.Name == s_sLinkPropertyElementFrom)
					{
					XmlAttribute	att = (XmlAttribute)childNode.Attributes.GetNamedItem(s_sLinkElementAttributePointName);
					return att.Value;
					}
				}

			return "";
			}

		/// <summary>
		/// Same as GetElementFromPoint, but for the ElementTo child.
		/// </summary>
		private string GetElementToPoint(XmlNode linkNode)
			{
			IEnumerator		iterator = linkNode.ChildNodes.GetEnumerator();
			while(iterator.MoveNext() == true)
				{
				XmlNode childNode = (XmlNode)iterator.Current;
				// iterate through all child nodes
				if(childNode.Name == s_sLinkPropertyElementTo)
					{
					XmlAttribute	att = (XmlAttribute)childNode.Attributes.GetNamedItem(s_sLinkElementAttributePointName);
					return att.Value;
					}
				}

			return "";
			}

		/// <summary>
		/// Parses the ElementId attribute of the first ElementFrom child as a ulong, or returns 0
		/// when there is no such child; malformed digits make XmlConvert.ToUInt64 throw.
		/// </summary>
		private ulong GetElementFromIdetifier(XmlNode linkNode)
			{
			IEnumerator		iterator = linkNode.ChildNodes.GetEnumerator();
			while(iterator.MoveNext() == true)
				{
				XmlNode childNode = (XmlNode)iterator.Current;
													// iterate through all child nodes
				if(childNode.Name == s_sLinkPropertyElementFrom)
					{
					XmlAttribute	att = (XmlAttribute)childNode.Attributes.GetNamedItem(s_sLinkElementAttributeId);
					return XmlConvert.ToUInt64(att.Value);
					}
				}

			return 0;
			}

		private ulong GetElementToIdetifier(XmlNode linkNode)
			{
			IEnumerator		iterator = linkNode.ChildNodes.GetEnumerator();
			while(iterator.MoveNext() == true)
				{
				XmlNode childNode = (XmlNode)iterator.Current;
				// iterate through all child nodes
				if(childNode.Name == s_sLinkPropertyElementTo)
					{
					XmlAttribute	att = (XmlAttribute)childNode.Attributes.GetNamedItem(s_sLinkElementAttributeId);
					return XmlConvert.ToUInt64(att.Value);
					}
				}

			return 0;
			}

		/// <summary>
		/// The link id is read from the ID child's text, unlike the element ids, which are
		/// attributes; it is 0 when absent.
		/// </summary>
		private ulong GetLinkIdentifier(XmlNode linkNode)
			{
			IEnumerator		iterator = linkNode.ChildNodes.GetEnumerator();
			while(iterator.MoveNext() == true)
			{
				XmlNode childNode = (XmlNode)iterator.Current;
									// iterate through all child nodes
				if(childNode.Name == s_sLinkPropertyId)
				{
					return XmlConvert.ToUInt64(childNode.InnerText);
				}
			}

			return 0;
			}
		}
	}
