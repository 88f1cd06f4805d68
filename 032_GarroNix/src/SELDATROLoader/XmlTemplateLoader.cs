/*
 * Reads element templates from an XML file into a building-blocks collection and writes such a
 * collection back to the file. Load opens the file named by the base loader and finds the
 * ElementTemplates container under the root. For each ElementTemplate with an ID, it creates a
 * template through the LogicRegistry factory and fills in its points, parameters, name and nested
 * sub-templates, recursing through LoadElementTemplate and LoadSubElementTemplates. Save builds a
 * new document in memory and writes each template's name, ID, points and parameters, then replaces
 * the file.
 */
using System;
using System.Xml;
using LorviTor;
using GarroNixInternalInterfaces;
using GarroNix.SELDATROUtilities;
using GarroNix.SELDATROLoader;
using LoggingFramework;

namespace GarroNix.SELDATROLoader
{
    public class XmlTemplateLoader : AllLoader, ITemplateLoader
    {
        #region Template List
        /// <summary>
        /// These element names are used for both reading and writing, so changing one changes the
        /// file layout in both directions.
        /// </summary>
        private static string s_sElementTemplatesNodeName  = "ElementTemplates";
        private static string s_sElementTemplateNodeName   = "ElementTemplate";
        private static string s_sElementTemplatePropertyName = "Name";
        private static string s_sElementTemplatePropertyID = "ID";
        #endregion
        #region Construction
        #region Constructors on base
        /// <summary>
        /// The file name goes to the base loader, and Load and Save read it back through
        /// GetFileName.
        /// </summary>
        public XmlTemplateLoader(string sXmlFileName) : base(sXmlFileName)
        {
        }
        #endregion
        #endregion
        #region ITemplateLoader Members
        /// <summary>
        /// Loads the item templates.
        /// </summary>
        public IBuildingBlocks Load()
        {
            // The collection starts empty and is returned empty when the file has no templates
            // container.
            IBuildingBlocks descriptorTemplates
                = LogicRegistry.LogicFactory.CreateBuildingBlocks();
            XmlDocument xDoc = new XmlDocument();
            // A null resolver stops the document from fetching external entities or DTDs while it
            // loads.
            xDoc.XmlResolver = null;
            // A missing file or malformed XML throws here, and Load does not catch it.
            xDoc.Load(GetFileName());

            XmlNode templatesNode
                = XMLHelper.FindChildByName(xDoc.DocumentElement, s_sElementTemplatesNodeName);

            // With no templates container, nothing is loaded and the empty collection is returned.
            if (templatesNode != null)
            {
                XmlNodeList templateNodes = templatesNode.ChildNodes;
                foreach(XmlNode templateNode in templateNodes)
                {
                    // Comments, whitespace nodes and differently named elements are skipped.
                    if (templateNode.Name == s_sElementTemplateNodeName)
                    {
                        Guid templateGuid = GetTemplateIdentifier(templateNode);
                        // A template with no ID child is skipped entirely, while ID text that is
                        // not a GUID throws from XmlConvert.ToGuid instead.
                        if (templateGuid != Guid.Empty)
                        {
                            IElementTemplateInternal elementTemplate
                                = (IElementTemplateInternal)LogicRegistry.LogicFactory.CreateElementTemplate(templateGuid);

                            // The template is fully filled, including any nested sub-templates,
                            // before it is added to the collection.
                            LoadElementTemplate(elementTemplate, templateNode);

                            descriptorTemplates.Populate((IElementTemplate)elementTemplate);
                        }
                    }
                }
            }
            return descriptorTemplates;
        }

        public void Save(IBuildingBlocks buildingblocks)
        {
            // Any failure, from building the root node to writing the file, is logged and then
            // rethrown with its original stack, so callers still see it.
            try
            {
                XmlDocument xDoc = new XmlDocument();

                XmlNode rootNode = ProvideRootNode(xDoc);

                SaveTemplates(buildingblocks, rootNode);

                // The file is written only after the whole document has been built in memory, so a
                // failure while building leaves the existing file unchanged.
                xDoc.Save(GetFileName());
            }
            catch(Exception ex)
            {
                LogService.Log.LogException(ex);
                throw;
            }
        }

        private void SaveTemplates(IBuildingBlocks buildingblocks, XmlNode rootNode)
        {
            XmlDocument xDoc = rootNode.OwnerDocument;

            // One container is written per save, under the root node supplied by the base loader.
            XmlNode templatesNode = xDoc.CreateNode(XmlNodeType.Element, s_sElementTemplatesNodeName, null);
            rootNode.AppendChild(templatesNode);

            System.Collections.ICollection templates = buildingblocks.GetElementTemplates();
            // The foreach cast to IElementTemplate throws InvalidCastException if the collection
            // holds any other type.
            foreach (IElementTemplate template in templates)
            {
                SaveTemplate(template, templatesNode);
            }
        }

        private void SaveTemplate(IElementTemplate template, XmlNode templatesNode)
        {
            XmlDocument xDoc = templatesNode.OwnerDocument;

            XmlNode templateNode = xDoc.CreateNode(XmlNodeType.Element, s_sElementTemplateNodeName, null);
            templatesNode.AppendChild(templateNode);

            // Name and ID are child elements, not attributes, which is the form
            // LoadElementTemplate and GetTemplateIdentifier look for.
            XmlNode nameNode = xDoc.CreateNode(XmlNodeType.Element, s_sElementTemplatePropertyName, "");
            nameNode.InnerText = template.GetName();
            templateNode.AppendChild(nameNode);

            XmlNode idNode = xDoc.CreateNode(XmlNodeType.Element, s_sElementTemplatePropertyID, "");
            // Guid.ToString uses the default hyphenated 8-4-4-4-12 hex form, which
            // XmlConvert.ToGuid parses back on load.
            idNode.InnerText = template.GetId().ToString();
            templateNode.AppendChild(idNode);

            // Name, ID, points and parameters are written here; sub-templates are not
            // emitted by this path.
            SavePoints(xDoc, template, templateNode);

            // This cast throws if the template does not also implement IElementTemplateInternal.
            SaveParameters(xDoc, (IElementTemplateInternal)template, templateNode);
        }
        #endregion

        #region Loading

        protected void LoadPoints(IElementTemplateInternal element, XmlNode elementNode)
        {
            // In-points and out-points are each read from their own container, and a missing
            // container means there are no points of that kind.
            XmlNode pointsNode = XMLHelper.FindChildByName(elementNode, s_sElementPropertyInPoints);
            if (pointsNode != null)
            {
                foreach (XmlNode pointNode in pointsNode.ChildNodes)
                {
                    XmlNode nameNode = XMLHelper.FindChildByName(pointNode, s_sPointPropertyName);
                    XmlNode typeIdNode = XMLHelper.FindChildByName(pointNode, s_sPointPropertyTypeId);
                  
                    // Every child of the container is treated as a point whatever its element
                    // name, and it must have both a name and a type ID child, or reading InnerText
                    // on a null node throws NullReferenceException.
                    element.Populate(
                        LogicRegistry.LogicFactory.CreateInPointTemplate(nameNode.InnerText, (ulong)XmlConvert.ToInt32(typeIdNode.InnerText)));
                }
            }

            XmlNode outPointsNode = XMLHelper.FindChildByName(elementNode, s_sElementPropertyOutPoints);
            if (outPointsNode != null)
            {
                foreach (XmlNode pointNode in outPointsNode.ChildNodes)
                {
                    XmlNode nameNode = XMLHelper.FindChildByName(pointNode, s_sPointPropertyName);
                    XmlNode typeIdNode = XMLHelper.FindChildByName(pointNode, s_sPointPropertyTypeId);
                    element.Populate(
                        LogicRegistry.LogicFactory.CreateOutPointTemplate(nameNode.InnerText, (ulong)XmlConvert.ToInt32(typeIdNode.InnerText)));
                }
            }
        }

        protected void SavePoints(XmlDocument doc, IElementTemplate element, XmlNode parentNode)
        {
            // Both containers are always written, so a template with no points still gets two
            // empty elements.
            XmlNode ipNode = parentNode.AppendChild(doc.CreateNode(XmlNodeType.Element, s_sElementPropertyInPoints, null));
            foreach (IElementTemplatePoint ip in element.GetInPointTemplates())
            {
                XmlNode point = ipNode.AppendChild(doc.CreateNode(XmlNodeType.Element, s_sInPointNodeName, null));
                SavePoint(doc, ip, point);
            }

            XmlNode opNode = parentNode.AppendChild(doc.CreateNode(XmlNodeType.Element, s_sElementPropertyOutPoints, null));
            foreach (IElementTemplatePoint op in element.GetOutPointTemplates())
            {
                // Loading reads only the children of each point element and ignores the point
                // element's own name.
                XmlNode point = opNode.AppendChild(doc.CreateNode(XmlNodeType.Element, s_sInPointNodeName, null));
                SavePoint(doc, op, point);
            }
        }

        /// <summary>
        /// Name and type ID are written as child elements, matching the lookups in LoadPoints.
        /// </summary>
        protected void SavePoint(XmlDocument doc, IElementTemplatePoint point, XmlNode parentNode)
        {
            XmlNode name = parentNode.AppendChild(doc.CreateNode(XmlNodeType.Element, s_sPointPropertyName, null));
            name.InnerText = point.GetName();

            XmlNode typeId = parentNode.AppendChild(doc.CreateNode(XmlNodeType.Element, s_sPointPropertyTypeId, null));
            typeId.InnerText = point.GetTypeId().ToString();
        }


        /// <summary>
        /// Works like the top-level loop in Load but attaches each result to its parent through
        /// PopulateSubTemplate. Because it calls LoadElementTemplate, which can call back here,
        /// templates can nest to any depth.
        /// </summary>
        private void LoadSubElementTemplates(IElementTemplateInternal elementTemplate, XmlNode templatesNode)
        {
            XmlNodeList templateNodes = templatesNode.ChildNodes;
            foreach(XmlNode templateNode in templateNodes)
            {
                if (templateNode.Name == s_sElementTemplateNodeName)
                {
                    Guid templateGuid = GetTemplateIdentifier(templateNode);
                    if (templateGuid != Guid.Empty)
                    {
                        IElementTemplateInternal subTemplate
                            = (IElementTemplateInternal)LogicRegistry.LogicFactory.CreateElementTemplate(templateGuid);

                        LoadElementTemplate(subTemplate, templateNode);

                        elementTemplate.PopulateSubTemplate(subTemplate);
                    }
                }
            }
        }

        /// <summary>
        /// Points and parameters are loaded first, then the children are scanned for the name and
        /// nested containers. With no Name child the name is left unset, and with several Name
        /// children the last one wins.
        /// </summary>
        private void LoadElementTemplate(IElementTemplateInternal elementTemplate, XmlNode templateNode)
        {
            LoadPoints(elementTemplate, templateNode);

            LoadParameters(elementTemplate, templateNode);

            // Check for name.
            XmlNodeList templateNodes = templateNode.ChildNodes;
            foreach(XmlNode node in templateNodes)
            {
                if (node.Name == s_sElementTemplatePropertyName)
                {
                    elementTemplate.SetName(node.InnerText);
                }
                else if (node.Name == s_sElementTemplatesNodeName)
                {
                    // Each nested templates container found is loaded, so several containers are
                    // all merged into this template.
                    LoadSubElementTemplates(elementTemplate, node);
                }
            }
        }

        protected void LoadParameters(IElementTemplateInternal elementTemplate, XmlNode templateNode)
        {
            // Find the parameters node.
            XmlNode parameters = XMLHelper.FindChildByName(templateNode, s_sParametersNodeName);
            // A template with no parameters container gets no parameters.
            if (parameters != null)
            {
                // Iterate them
                foreach (XmlNode node in parameters.ChildNodes)
                {
                    XmlNode name = XMLHelper.FindChildByName(node, s_sParameterNameNodeName);
                    XmlNode val  = XMLHelper.FindChildByName(node, s_sParameterValueNodeName);
                    XmlNode type = XMLHelper.FindChildByName(node, s_sParameterTypeNodeName);
                    // Add them to the element
                    elementTemplate.Populate(
                        LogicRegistry.LogicFactory.CreateParameterTemplate(name.InnerText, val.InnerText, GetTypeFromString(type.InnerText)));
                }
            }
        }

        protected void SaveParameters(XmlDocument doc, IElementTemplateInternal elementTemplate, XmlNode parentNode)
        {
            // The parameters container is written even when there are no parameters.
            XmlNode parameters = parentNode.AppendChild(doc.CreateNode(XmlNodeType.Element, s_sParametersNodeName, null));
            
            foreach (IParameterTemplate param in ((IElementTemplate)elementTemplate).GetParameterTemplates())
            {
                XmlNode parameter = parameters.AppendChild(doc.CreateNode(XmlNodeType.Element, s_sParameterNodeName, null));

                XmlNode name = parameter.AppendChild(doc.CreateNode(XmlNodeType.Element, s_sParameterNameNodeName, null));
                name.InnerText = param.Name;

                XmlNode val = parameter.AppendChild(doc.CreateNode(XmlNodeType.Element, s_sParameterValueNodeName, null));
                val.InnerText = param.Value;

                XmlNode type = parameter.AppendChild(doc.CreateNode(XmlNodeType.Element, s_sParameterTypeNodeName, null));
                // GetStringFromType is the reverse of the GetTypeFromString call used in
                // LoadParameters.
                type.InnerText = GetStringFromType(param.Type);
            }
        }


        #endregion
        /// <summary>
        /// Returns the GUID from the first ID child, or Guid.Empty when there is none; ID text that
        /// is not a GUID throws FormatException.
        /// </summary>
        private Guid GetTemplateIdentifier(XmlNode templateNode)
        {
            XmlNodeList templateNodes = templateNode.ChildNodes;
            foreach(XmlNode node in templateNodes)
            {
                if (node.Name == s_sElementTemplatePropertyID)
                {
                    return XmlConvert.ToGuid(node.InnerText);
                }
            }
            return Guid.Empty;
        }

        /// <summary>
        /// Supplies the root element name to the base loader.
        /// </summary>
        protected override string GetRootNodeName()
        {
            return s_sRootNodeName;
        }
    }
}
