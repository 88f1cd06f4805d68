/*
 * Reads and writes a layout as XML. Load opens the file and asks the logic factory for an empty
 * layout. It fills the layout with elements, each created from its template and then given point
 * inversions, parameter values and a name. It then adds links through XmlLinkLoader and records
 * the result as the last loaded layout. Save builds a fresh document, writes an Elements section,
 * then hands the same root to XmlLinkLoader for the Links section before writing to the same file
 * name. Elements must be in the layout before links, because links find their ends by element id.
 */
using System;
using System.Collections;
using System.Xml;
using LorviTor;
using GarroNixInternalInterfaces;
using GarroNix.SELDATROUtilities;
using LoggingFramework;

namespace GarroNix.SELDATROLoader
{
	/// <summary>
	/// The s_s node-name constants, GetFileName and ProvideRootNode come from AllLoader; this class
	/// supplies the root node name through GetRootNodeName.
	/// </summary>
	public class XmlLayoutLoader : AllLoader, ILayoutLoader
	{

		//---------------------- construction -----------------------
		public XmlLayoutLoader(string sXmlFileName) : base(sXmlFileName)
		{
		}

		//---------------------- ILayoutLoader -----------------------
		public ILayout Load()
			{
			// The stream is read-only and opened with FileShare.Read, so other readers can open
			// the file at the same time. A missing file throws before the try, so there is nothing
			// to close.
			System.IO.FileStream fs = new System.IO.FileStream(base.GetFileName(), System.IO.FileMode.Open,System.IO.FileAccess.Read, System.IO.FileShare.Read);
			try
				{
				ILayout layout = LogicRegistry.LogicFactory.CreateLayout();

				XmlDocument xmlDoc = new XmlDocument();
				// With no resolver, the parser does not fetch external DTDs or entities that the
				// file refers to.
				xmlDoc.XmlResolver = null;
				// An empty file yields the freshly created empty layout and leaves
				// LogicRegistry.LastLoadedLayout unchanged; xmlDoc.Load would throw on zero bytes.
				if(fs.Length>0)
					{
					// load it into the xml document
					xmlDoc.Load(fs);

					// FindChildByName checks the root's direct children first and then searches
					// deeper, so an Elements node nested lower still matches. A missing one leaves
					// the layout without elements.
					XmlNode elementsNode = XMLHelper.FindChildByName(xmlDoc.DocumentElement, s_sElementsNodeName);
					if(elementsNode != null)
						{
						LoadElements(layout, elementsNode);
						}

					// Links are read only after every element is in the layout, since
					// XmlLinkLoader resolves each link end by element id.
					XmlNode linksNode = XMLHelper.FindChildByName(xmlDoc.DocumentElement, s_sLinksNodeName);
					if(linksNode != null)
						{
						XmlLinkLoader	linkLoader = new XmlLinkLoader(layout, linksNode);
						linkLoader.LoadLinks();
						}

					LogicRegistry.LastLoadedLayout = layout;
					}

				return layout;
				}
			finally
				{
				// Close runs both on success and on any exception raised while parsing or building
				// the layout.
				fs.Close();
				}
			}

		/// <summary>
		/// For each child of the parameters node, finds the Name and Value children and assigns the
		/// value to the element's parameter of that name. The parameters already exist from the
		/// element's template, so this only overwrites their values.
		/// </summary>
		protected void LoadParameters(GarroNixInternalInterfaces.IElementInternal element, XmlNode elementNode)
			{
			XmlNode parametersNode = XMLHelper.FindChildByName(elementNode, s_sParametersNodeName);
			if(parametersNode != null)
				{
				foreach(XmlNode	parameterNode in parametersNode.ChildNodes)
					{
					XmlNode nameNode = XMLHelper.FindChildByName(parameterNode, s_sParameterNameNodeName);
					XmlNode valueNode = XMLHelper.FindChildByName(parameterNode, s_sParameterValueNodeName);
					XmlNode typeNode = XMLHelper.FindChildByName(parameterNode, s_sParameterTypeNodeName);

					IParameterInternal 	parameter = (element as IElement).GetParameter(nameNode.InnerText) as IParameterInternal;
							// value shall be already loaded and checked when loading template parameters.
							// only this way we can assure that value is of correct type and
							// none of template validators are needed.
							// (currently there are no validators running for element parameters but this may change
							// if we decide to use INSTANCE and CLASS qualifiers for parameters)
					parameter.Value = valueNode.InnerText;
					}
				}
			}

		/// <summary>
		/// Restores only the Inverted flag of each in point, matched by name on the element, since
		/// the points already exist from the template. AllLoader.GetInvertedFromString turns the
		/// text back into a bool; it is the counterpart of GetStringForInverted used in SavePoint.
		/// </summary>
		protected  void LoadPoints(GarroNixInternalInterfaces.IElementInternal element, XmlNode elementNode)
			{
			XmlNode	pointsNode = XMLHelper.FindChildByName(elementNode, s_sElementPropertyInPoints);
			if(pointsNode != null)
				{
				foreach(XmlNode	pointNode in pointsNode.ChildNodes)
					{
					XmlNode nameNode = XMLHelper.FindChildByName(pointNode, s_sPointPropertyName);
					XmlNode typeIdNode = XMLHelper.FindChildByName(pointNode, s_sPointPropertyTypeId);
					XmlNode invertedNode = XMLHelper.FindChildByName(pointNode, s_sPointPropertyInverted);

					IPointInternal 	point = (element as IElement).GetInPoint(nameNode.InnerText) as IPointInternal;
					point.Inverted = AllLoader.GetInvertedFromString(invertedNode.InnerText);
					}
				}

			// Out points get the same treatment, looked up with GetOutPoint under the out-points
			// node.
			XmlNode	outpointsNode = XMLHelper.FindChildByName(elementNode, s_sElementPropertyOutPoints);
			if(outpointsNode != null)
				{
				foreach(XmlNode	outpointNode in outpointsNode.ChildNodes)
					{
					XmlNode nameNode = XMLHelper.FindChildByName(outpointNode, s_sPointPropertyName);
					XmlNode typeIdNode = XMLHelper.FindChildByName(outpointNode, s_sPointPropertyTypeId);
					XmlNode invertedNode = XMLHelper.FindChildByName(outpointNode, s_sPointPropertyInverted);

					IPointInternal 	outpoint = (element as IElement).GetOutPoint(nameNode.InnerText) as IPointInternal;
					outpoint.Inverted = AllLoader.GetInvertedFromString(invertedNode.InnerText);
					}
				}
			}

		/// <summary>
		/// Writes the whole layout into a new document and saves it over the loader's file name,
		/// elements first and then links under the same root. Any failure is logged and rethrown
		/// with a bare throw, so the caller still sees the original exception and stack trace.
		/// </summary>
		public  void Save(ILayout layout)
			{
			try
				{
				XmlDocument xmlDoc = new XmlDocument();
				XmlNode rootNode = this.ProvideRootNode(xmlDoc);

				// RemoveAll clears any children and attributes the root came with, so the output
				// holds only what this method writes.
				rootNode.RemoveAll();

				this.SaveElements(layout, rootNode);

										// save links as well
				XmlLinkLoader	linkLoader = new XmlLinkLoader(layout, rootNode);
				linkLoader.SaveLinks();
				xmlDoc.Save(this.GetFileName());
				}
			catch(Exception e)
				{
				LogService.Log.LogException(e);
				throw;
				}
			}

		//--------------------- load operations ---------------------
		private	void LoadElements(ILayout layout, XmlNode elementsNode)
			{
			// Only direct children named as element nodes are used; other children are ignored. An
			// element with no ID child gets id 0 and is skipped entirely. A missing template id
			// falls back to the unknown-template Guid from GetTemplateIdentifier.
			XmlNodeList		nodeList = elementsNode.ChildNodes;
			IEnumerator		iterator = nodeList.GetEnumerator();

			while(iterator.MoveNext() == true)
				{
				XmlNode	childNode = (XmlNode)iterator.Current;
									// iterate through all child nodes
				if(childNode.Name == s_sElementNodeName)
					{
					ulong id = GetElementIdentifier(childNode);
					System.Guid templateId = GetTemplateIdentifier(childNode);

					if(id != 0)
						{
						// The template decides which points and parameters the new element has;
						// LoadElement then fills these in by name.
						IElementTemplate	template = LogicRegistry.BuildingBlocks.GetTemplate(templateId);

						IElementInternal	element = (IElementInternal) LogicRegistry.LogicFactory.CreateElement(template, id);
						this.LoadElement(element, childNode);

						ILayoutInternal		layoutInternal = (ILayoutInternal)layout;
						// The element joins the layout only after its points, parameters and name
						// are set.
						layoutInternal.Populate((IElement)element);
						}
					}
				}
			}

		/// <summary>
		/// Appends one Elements node to the root and one element node per layout element, in the
		/// order GetElements yields them.
		/// </summary>
		private void SaveElements(ILayout layout, XmlNode rootNode)
		{
			XmlDocument doc = rootNode.OwnerDocument;
			XmlNode elementsNode = doc.CreateNode(XmlNodeType.Element, s_sElementsNodeName, null);
			rootNode.AppendChild(elementsNode);

			IEnumerator		iterator = layout.GetElements().GetEnumerator();
			while(iterator.MoveNext() == true)
			{
				IElement element = (IElement)iterator.Current;

				this.SaveElement(element, elementsNode);
			}
		}

		
		/// <summary>
		/// Child order is Name, ID, TemplateId, then the point lists and Parameters. Loading finds
		/// children by name, so the order is not relied on when reading back. The ID text must be a
		/// decimal unsigned number that XmlConvert.ToUInt64 accepts on load.
		/// </summary>
		private void SaveElement(IElement element, XmlNode elementsNode)
			{
			XmlDocument xmlDoc = elementsNode.OwnerDocument;
			XmlNode elementNode = xmlDoc.CreateNode(XmlNodeType.Element, s_sElementNodeName, null);
			elementsNode.AppendChild(elementNode);

			XmlNode nameNode = xmlDoc.CreateNode(XmlNodeType.Element, s_sElementPropertyName, "");
			nameNode.InnerText = element.GetName();
			elementNode.AppendChild(nameNode);

			XmlNode idNode = xmlDoc.CreateNode(XmlNodeType.Element, s_sElementPropertyID, "");
			idNode.InnerText = element.GetId().ToString(); 
			elementNode.AppendChild(idNode);

			XmlNode templateIdNode = xmlDoc.CreateNode(XmlNodeType.Element, s_sElementPropertyTemplateId, "");
			templateIdNode.InnerText = element.TemplateId.ToString(); 
			elementNode.AppendChild(templateIdNode);

			this.SavePoints(xmlDoc, element, elementNode);

			this.SaveParameters(xmlDoc, (IElementInternal)element, elementNode);
			}

		/// <summary>
		/// Points and parameters are applied before the name. Only direct children are scanned for
		/// the name, and if several name nodes exist the last one wins.
		/// </summary>
		private void LoadElement(IElementInternal element, XmlNode elementNode)
			{
				this.LoadPoints(element, elementNode);
				this.LoadParameters(element, elementNode);

				// load name at last
				IEnumerator		iterator = elementNode.ChildNodes.GetEnumerator();
				while(iterator.MoveNext() == true)
				{
					XmlNode	childNode = (XmlNode)iterator.Current;
					if(childNode.Name == s_sElementPropertyName)
					{
						element.SetName(childNode.InnerText);
					}
				}
			}

		/// <summary>
		/// Writes every parameter as a Name, Value and Type triple, with the type text coming from
		/// AllLoader.GetStringFromType.
		/// </summary>
		protected void SaveParameters(XmlDocument doc, IElementInternal element, XmlNode parentNode)
			{
			XmlNode	parametersNode = parentNode.AppendChild(doc.CreateNode(XmlNodeType.Element, s_sParametersNodeName, null));
						// save all parameters
			foreach(IParameter parameter in ((IElement)element).GetParameters())
				{
				XmlNode parameterNode = parametersNode.AppendChild(doc.CreateNode(XmlNodeType.Element, s_sParameterNodeName, null));
				XmlNode parameterName = parameterNode.AppendChild(doc.CreateNode(XmlNodeType.Element, s_sParameterNameNodeName, null));
				parameterName.InnerText = parameter.Name;
				XmlNode parameterValue = parameterNode.AppendChild(doc.CreateNode(XmlNodeType.Element, s_sParameterValueNodeName, null));
				parameterValue.InnerText = parameter.Value;

				XmlNode typeName = parameterNode.AppendChild(doc.CreateNode(XmlNodeType.Element, s_sParameterTypeNodeName, null));
				typeName.InnerText = AllLoader.GetStringFromType(parameter.Type);
				}
			}

		/// <summary>
		/// Both point-list nodes are always written, even when empty, so each saved element has
		/// in-point and out-point sections for LoadPoints to find.
		/// </summary>
		protected void SavePoints(XmlDocument doc, IElement element, XmlNode parentNode)
			{
			XmlNode inpointsNode = parentNode.AppendChild(doc.CreateNode(XmlNodeType.Element, s_sElementPropertyInPoints, null));
			foreach(IInPoint inpoint in element.GetInPoints())
				{
				XmlNode inpointNode = inpointsNode.AppendChild(doc.CreateNode(XmlNodeType.Element, s_sInPointNodeName, null));
				this.SavePoint(doc, inpoint, inpointNode);
				}

			XmlNode outpointsNode = parentNode.AppendChild(doc.CreateNode(XmlNodeType.Element, s_sElementPropertyOutPoints, null));
			foreach(IOutPoint outpoint in element.GetOutPoints())
				{
				XmlNode outpointNode = outpointsNode.AppendChild(doc.CreateNode(XmlNodeType.Element, s_sInPointNodeName, null));
				this.SavePoint(doc, outpoint, outpointNode);
				}
			}

		/// <summary>
		/// Each point is stored as its name, its type id text and the inversion text from
		/// AllLoader.GetStringForInverted.
		/// </summary>
		protected void SavePoint(XmlDocument doc, IElementPoint point, XmlNode parentNode)
			{
			XmlNode pointNameNode = parentNode.AppendChild(doc.CreateNode(XmlNodeType.Element, s_sPointPropertyName, ""));
			pointNameNode.InnerText = point.GetName();

			XmlNode pointTypeNode = parentNode.AppendChild(doc.CreateNode(XmlNodeType.Element, s_sPointPropertyTypeId, ""));
			pointTypeNode.InnerText = point.GetTypeId().ToString();

			XmlNode pointInvertedNode = parentNode.AppendChild(doc.CreateNode(XmlNodeType.Element, s_sPointPropertyInverted, ""));
			pointInvertedNode.InnerText = AllLoader.GetStringForInverted(point.Inverted);	
			}

		/// <summary>
		/// Returns the first direct ID child parsed as a ulong, or 0 when there is none, which
		/// LoadElements treats as no element. Text that is not a plain unsigned integer, such as
		/// "-1" or a value above 18446744073709551615, makes XmlConvert throw.
		/// </summary>
		private ulong GetElementIdentifier(XmlNode elementNode)
			{
			XmlNodeList		nodeList = elementNode.ChildNodes;
			IEnumerator		iterator = nodeList.GetEnumerator();

			while(iterator.MoveNext() == true)
				{
				XmlNode	childNode = (XmlNode)iterator.Current;
									// iterate through all child nodes
				if(childNode.Name == s_sElementPropertyID)
					{
					// Saved ids are ulong and are read back as 64-bit unsigned values.
					return XmlConvert.ToUInt64(childNode.InnerText);
					}
				}

			return 0;
			}

		/// <summary>
		/// Returns the Guid from the first direct TemplateId child, and XmlConvert.ToGuid throws on
		/// malformed text. Without such a child the value from GuidForUnknownTemplateId.Get() is
		/// returned, so the element is still created.
		/// </summary>
		private System.Guid GetTemplateIdentifier(XmlNode elementNode)
			{
			XmlNodeList		nodeList = elementNode.ChildNodes;
			IEnumerator		iterator = nodeList.GetEnumerator();

			while(iterator.MoveNext() == true)
				{
				XmlNode	childNode = (XmlNode)iterator.Current;
									// iterate through all child nodes
				if(childNode.Name == s_sElementPropertyTemplateId)
					{
					return XmlConvert.ToGuid(childNode.InnerText);
					}
				}

				return LorviTor.GuidForUnknownTemplateId.Get();
			}

		/// <summary>
		/// Overrides AllLoader's hook for the name of the document's root node.
		/// </summary>
		protected override string GetRootNodeName()
		{
			return s_sRootNodeName;
		}
	}
}
