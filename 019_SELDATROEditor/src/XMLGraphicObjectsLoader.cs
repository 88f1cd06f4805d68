/*
 * Persists where the graphical elements sit to an XML file and rebuilds that placement from it.
 * Save writes a GraphicalElements node with one GraphicalElement child per element holding Id,
 * XPos, YPos, Width and Height. Load reads each such child, looks up the logic element by Id in
 * the given ILayout, creates its graphical element, places it and populates the LayoutGraphic. The
 * link helpers write GraphicalLink nodes with RoutePoint lists, and GetRoutePoints turns such a
 * list back into points; Load itself creates no links.
 */
using System;
using System.Drawing;
using System.IO;
using System.Collections;
using System.Xml;

using LoggingFramework;

using GarroNix;
using GarroNix.SELDATROLoader;
using GarroNix.SELDATROUtilities;
using LorviTor;
using LorviTor.SELDATROUndoInterfaces;
using LorviTor.SELDATROComand;

namespace SELDATRO.Editor
{
	/// <summary>
	/// Loads and saves the positions and sizes of the graphical elements as XML.
	/// </summary>
	internal class XMLGraphicObjectsLoader : AllLoader
	{
		/// <summary>
		/// Node names shared by Save and Load; both sides must use the same strings for a saved
		/// file to load back.
		/// </summary>
		private static string s_rootNodeName = "GraphicalLayout";
		private static string s_elementsNodeName = "GraphicalElements";
		private static string s_linksNodeName = "GraphicalLinks";
		private static string s_elementNodeName = "GraphicalElement";
		private static string s_linkNodeName = "GraphicalLink";
		private static string s_idNodeName = "Id";
		private static string s_xPosNodeName = "XPos";
		private static string s_yPosNodeName = "YPos";
		private static string s_widthNodeName = "Width";
		private static string s_heightNodeName = "Height";

		private static string s_linkRoute = "Route";
		private static string s_routePoint = "RoutePoint";
		private string _fileName;
		internal XMLGraphicObjectsLoader(string xmlFileName) : base(xmlFileName)
		{
			_fileName = xmlFileName;
		}

		/// <summary>
		/// The file is opened read-only and shared for reading, and it is closed in the finally
		/// block even when parsing or number conversion throws; such exceptions reach the caller.
		/// An empty file is skipped, leaving the graphic unchanged.
		/// </summary>
		public void Load(ILayout layout, LayoutGraphic graphic)
		{
			FileStream fs = new FileStream(GetFileName(), FileMode.Open, FileAccess.Read, FileShare.Read);

			try
			{
				XmlDocument doc = new XmlDocument();
				// With no resolver, the document loads without fetching external DTDs or entities.
				doc.XmlResolver = null;
				if(fs.Length > 0)
				{
					doc.Load(fs);

					//get the elements
					XmlNode elements = XMLHelper.FindChildByName(doc.DocumentElement, s_elementsNodeName);
					if(elements != null)
					{
						LoadElements(layout, graphic, elements);
					}

					//get the links
					XmlNode links = XMLHelper.FindChildByName(doc.DocumentElement, s_linksNodeName);
				}
			}
			finally
			{
				fs.Close();
			}
		}

		private void LoadElements(ILayout layout, LayoutGraphic graphic, XmlNode parentNode)
		{
			foreach(XmlNode elementNode in parentNode.ChildNodes)
			{
				LoadElement(layout, graphic, elementNode);
			}
		}

		/// <summary>
		/// Each child needs both XPos and YPos to become a Point, e.g. XPos 10 and YPos 20 give
		/// (10,20); children lacking either are skipped. Any exception is logged and null is
		/// returned instead of a partial list.
		/// </summary>
		ArrayList GetRoutePoints(XmlNode routePoints)
		{
			try
			{
				ArrayList points = new ArrayList();
				foreach(XmlNode pointNode in routePoints)
				{
					XmlNode xPos = pointNode[s_xPosNodeName];
					XmlNode yPos = pointNode[s_yPosNodeName];
					if(xPos != null && yPos != null)
					{
						Point p = new Point(XmlConvert.ToInt32(xPos.InnerText),XmlConvert.ToInt32(yPos.InnerText));
						points.Add(p);
					}
				}
				return points;
			}
			catch(Exception e)
			{
				LogService.Log.LogException(e);
			}
			return null;
		}
		/// <summary>
		/// Nodes missing Id, XPos or YPos are ignored, and an Id with no matching logic element in
		/// the layout is skipped; Width and Height are not read back. A non-numeric value makes
		/// XmlConvert throw out of Load.
		/// </summary>
		private void LoadElement(ILayout layout, LayoutGraphic graphic, XmlNode elementNode)
		{
			XmlNode idNode = elementNode[s_idNodeName];
			XmlNode xPos = elementNode[s_xPosNodeName];
			XmlNode yPos = elementNode[s_yPosNodeName];
			if(idNode != null && xPos != null && yPos != null)
			{
				ulong id = XmlConvert.ToUInt64(idNode.InnerText);
				IElement logicElement = layout.GetElement(id);
				//check wether exists
					if(logicElement != null)
					{
						GraphicalElement element = graphic.CreateGraphicalElementForLogicElement(logicElement);
						int x = XmlConvert.ToInt32(xPos.InnerText);
						int y = XmlConvert.ToInt32(yPos.InnerText);
						element.Position = new Point(x,y);
						graphic.Populate(element);
					}
	
			}
		}

		protected override string GetRootNodeName()
		{
			return s_rootNodeName;
		}

		#region save graphics
		public void Save(LayoutGraphic graphic)
		{
			try
			{
				XmlDocument doc = new XmlDocument();
				XmlNode node = ProvideRootNode(doc);
				// The root node's old content is cleared first, so each save replaces rather than
				// appends; any failure is logged and rethrown.
				node.RemoveAll();
				SaveGraphicalElements(graphic.GraphicElements, node);
				doc.Save(GetFileName());
			}
			catch(Exception e)
			{
				LogicRegistry.Logger.LogException(e);
				throw;
			}
		}

		private void SaveGraphicalElements(ICollection graphicalElements, XmlNode rootNode)
		{
			XmlDocument doc = rootNode.OwnerDocument;
			XmlNode node = doc.CreateNode(XmlNodeType.Element, s_elementsNodeName, null);
			rootNode.AppendChild(node);
			foreach(GraphicalElement graphicElement in graphicalElements)
			{
				SaveGraphicalElement(graphicElement, node);
			}
		}

		/// <summary>
		/// For example, an element with Id 7 at (40,25) sized 60 by 30 yields a GraphicalElement
		/// node with Id 7, XPos 40, YPos 25, Width 60 and Height 30.
		/// </summary>
		private void SaveGraphicalElement(GraphicalElement graphicElement, XmlNode parentNode)
		{
			XmlNode node = parentNode.OwnerDocument.CreateNode(XmlNodeType.Element, s_elementNodeName, null);
			parentNode.AppendChild(node);
			AppendIdAndPosition(node, graphicElement.LogicElement.GetId(), graphicElement.Position);
			AppendSize(node, graphicElement.Size);
		}

		/// <summary>
		/// Writes a GraphicalLinks node with one GraphicalLink child per link, each holding the
		/// link Id and a Route of RoutePoint children in the link's route order, the shape
		/// GetRoutePoints reads back.
		/// </summary>
		private void SaveGraphicalLinks(ICollection graphicalLinks, XmlNode rootNode)
		{
			XmlDocument doc = rootNode.OwnerDocument;
			XmlNode node = doc.CreateNode(XmlNodeType.Element, s_linksNodeName, null);
			rootNode.AppendChild(node);
			foreach(GraphicalLink graphicalLink in graphicalLinks)
			{
				SaveGraphicalLink(graphicalLink, node);
			}
		}

		private void SaveGraphicalLink(GraphicalLink graphicLink, XmlNode parentNode)
		{
			XmlNode node = parentNode.OwnerDocument.CreateNode(XmlNodeType.Element, s_linkNodeName, null);
			parentNode.AppendChild(node);
			AppendId(node, graphicLink.LogicLink.GetId());
			SaveLinkRoute(graphicLink, node);
		}

		private void SaveLinkRoute(GraphicalLink graphicLink, XmlNode parentNode)
		{
			XmlNode node = parentNode.OwnerDocument.CreateNode(XmlNodeType.Element, s_linkRoute, null);
			parentNode.AppendChild(node);
			foreach(Point point in graphicLink.Route)
			{
				SaveRoutePoint(point, node);
			}
		}

		private void SaveRoutePoint(Point point, XmlNode parentNode)
		{
			XmlNode node = parentNode.OwnerDocument.CreateNode(XmlNodeType.Element, s_routePoint, null);
			parentNode.AppendChild(node);
			AppendPosition(node, point);
		}

		private void AppendId(XmlNode parentNode, ulong id)
		{
			XmlNode node = parentNode.AppendChild(parentNode.OwnerDocument.CreateNode(XmlNodeType.Element, s_idNodeName, null));
			node.InnerText = id.ToString();
		}

		/// <summary>
		/// XPos and YPos are appended as sibling nodes under the given parent, the names
		/// LoadElement and GetRoutePoints look up.
		/// </summary>
		private void AppendPosition(XmlNode parentNode, Point point)
		{
			XmlNode node = parentNode.AppendChild(parentNode.OwnerDocument.CreateNode(XmlNodeType.Element, s_xPosNodeName, null));
			node.InnerText = point.X.ToString();
			node = parentNode.AppendChild(parentNode.OwnerDocument.CreateNode(XmlNodeType.Element, s_yPosNodeName, null));
			node.InnerText = point.Y.ToString();
		}

		protected void AppendSize(XmlNode parentNode, Size size)
		{
			XmlNode node = parentNode.AppendChild(parentNode.OwnerDocument.CreateNode(XmlNodeType.Element, s_widthNodeName, null));
			node.InnerText = size.Width.ToString();
			node = parentNode.AppendChild(parentNode.OwnerDocument.CreateNode(XmlNodeType.Element, s_heightNodeName, null));
			node.InnerText = size.Height.ToString();
		}

		protected void AppendIdAndPosition(XmlNode parentNode, ulong id, Point point)
		{
			AppendId(parentNode, id);
			AppendPosition(parentNode, point);
		}

		#endregion
	}
}
