/*
 * Converts an XML file into a JSON file in the temporary folder. ConvertXmlFileToJsonFile loads
 * the document and chooses the output name from the caller's tag and the page ID. XmlToJson then
 * drops the declaration and turns every attribute into a child element before Json.NET serializes
 * the document without the root name. PatchJson replaces each null property value with an empty
 * array before the text is written. The view models branch names its file from the PageId passed
 * in, which the page view model branch fills in.
 */
using Sydefen.Definitions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Xml;

namespace Sydefen.Utils.JsonXmlNodes
{
    public class XmlJsonConverter
    {
        /// <summary>
        /// Convert xml file to json
        /// </summary>
        /// <param name="XmlFileName"></param>
        /// <param name="JsonFileName"></param>
        /// <returns></returns>
        public static string ConvertXmlFileToJsonFile(string XmlFileName, ref string JsonFileName, ref string PageId)
        {
            // The returned string stays empty on every path. Results come back through the written
            // file and the ref parameters.
            string retVal = string.Empty;

            string SelectedPageId = string.Empty;
            try
            {
                // A missing file makes the method do nothing: no file is written, and JsonFileName
                // and PageId keep the values passed in.
                if (System.IO.File.Exists(XmlFileName))
                {
                    System.Xml.XmlDocument document = new System.Xml.XmlDocument();

                    document.Load(XmlFileName);
                    // JsonFileName enters as a tag naming the content and leaves as the real file
                    // name. Any other value is used unchanged as the output name.
                    if (JsonFileName.Equals("Page.SydefenPageViewModel"))
                    {
                        PatchEmptyXmlStringNodes(document);

                        // This lookup reads the Name attribute, so it must run before XmlToJson,
                        // whose attribute conversion removes every attribute from the document.
                        XmlNode node = document.SelectSingleNode("//PAG/EP[@Name='ID']");
                        if (node != null)
                        {
                            SelectedPageId = node.InnerText;
                            // When the page has no ID node, JsonFileName stays
                            // "Page.SydefenPageViewModel" and the file is written under that name.
                            JsonFileName = string.Format("PVM_{0}.json", SelectedPageId);
                            PageId = SelectedPageId;
                        }

                    }
                    else if (JsonFileName.Equals("Page.SydefenViewModels"))
                    {
                        PatchEmptyXmlStringNodes(document);
                        // With PageId "7" the name becomes "VM_7.json". An empty PageId gives
                        // "VM_.json".
                        JsonFileName = string.Format("VM_{0}.json", PageId);
                    }

                    string JsonString = XmlJsonConverter.XmlToJson(document);
                    string PatchedJsonString = PatchJson(JsonFileName, JsonString);
                    // A document that serializes to JSON null (see PatchJson) is written as an
                    // empty object.
                    if (PatchedJsonString.Equals("null"))
                        PatchedJsonString = "{}";

                    // Any exception from loading, converting or writing is logged through
                    // SimpleTrace and swallowed, so the file may simply not appear.
                    System.IO.File.WriteAllText(System.IO.Path.Combine(System.IO.Path.GetTempPath(), JsonFileName), PatchedJsonString);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }

            return retVal;
        }

        /// <summary>
        /// Gives each element named string that has empty text an explicit empty text value.
        /// Elements with text are left as they are.
        /// </summary>
        private static void PatchEmptyXmlStringNodes(System.Xml.XmlDocument xDoc)
        {
            XmlNodeList xNodeList = xDoc.SelectNodes("//string");
            if (xNodeList != null)
            {
                foreach (XmlNode Node in xNodeList)
                {
                    if (string.IsNullOrEmpty(Node.InnerText))
                    {
                        Node.InnerText = string.Empty;
                    }
                }
            }
        }
        /// <summary>
        /// Parses the JSON, patches null values in place and serializes it again compactly. For the
        /// literal text null, the cast yields null, the patch does nothing and "null" comes back,
        /// which the caller replaces with "{}".
        /// </summary>
        private static string PatchJson(string JsonFileName, string JsonString)
        {

            JObject root = (JObject)JsonConvert.DeserializeObject(JsonString);
            PatchJsonToken(string.Empty, root);

            JsonSerializerSettings jss = new JsonSerializerSettings();
            jss.NullValueHandling = NullValueHandling.Ignore;

            string PatchedJsonString = JsonConvert.SerializeObject(root);

            return PatchedJsonString;
        }

        /// <summary>
        /// Walks the tree depth first. A null value held directly by a property is replaced with an
        /// empty array, so {"a":null} becomes {"a":[]}. Null items inside an array have no property
        /// parent and stay null.
        /// </summary>
        private static void PatchJsonToken(string Key, JToken token)
        {
            if (token is JObject)
            {
                foreach (var p in token as JObject)
                {
                    PatchJsonToken(p.Key, p.Value);
                }
            }
            else if (token is JArray)
            {
                for (int index = 0; index < token.Children().Count(); index++)
                {
                    JToken item = ((JArray)token)[index];
                    PatchJsonToken(Key, item);
                }
            }
            else if (token is JValue)
            {
                JValue value = token as JValue;
                if (((JValue)token).Value == null)
                {
                    JArray array = new JArray();
                    JProperty parent = ((JToken)value).Parent as JProperty;
                    if (parent != null)
                    {
                        (((JToken)value).Parent as JProperty).Value = array;
                    }
                }
            }
        }

        private static string XmlToJson(XmlDocument xmlDocument)
        {
            if (xmlDocument == null)
                return null;
            // Drops the document's first node when it is the XML declaration, before
            // serializing. A file without one keeps all its nodes.
            if (xmlDocument.FirstChild is XmlDeclaration)
                xmlDocument.RemoveChild(xmlDocument.FirstChild);

            XmlJsonConverter.ElementifyAllAttributes(xmlDocument);
            // The true argument omits the root element's name, so the JSON starts with the root's
            // content.
            return JsonConvert.SerializeXmlNode(xmlDocument, Newtonsoft.Json.Formatting.None, true);
        }

        /// <summary>
        /// Moves every attribute into a child element that has the attribute's name and value, then
        /// clears the element's attributes. For example, &lt;EP Name="ID"&gt;5&lt;/EP&gt; becomes
        /// &lt;EP&gt;5&lt;Name&gt;ID&lt;/Name&gt;&lt;/EP&gt;. The IXMLS, xmlns:xsi and xmlns:xsd
        /// attributes get no element, but RemoveAll still removes them, so they vanish from the
        /// output.
        /// </summary>
        public static void ElementifyAllAttributes(XmlDocument xmlDocument)
        {
            if (xmlDocument == null || !xmlDocument.HasChildNodes)
                return;
            IEnumerable<XmlElement> enumerable1 = xmlDocument.SelectNodes(".//*").Cast<XmlElement>();
            Func<XmlElement, bool> func = (Func<XmlElement, bool>)(xmlElement => xmlElement.HasAttributes);
            foreach (XmlElement parentElement in enumerable1.Where<XmlElement>(func))
            {
                XmlAttributeCollection attributes = parentElement.Attributes;
                foreach (XmlAttribute xmlAttribute in attributes)
                {
                    if (!xmlAttribute.Name.Equals("IXMLS") && !xmlAttribute.Name.Equals("xmlns:xsi") && !xmlAttribute.Name.Equals("xmlns:xsd"))
                        parentElement.AppendChild((System.Xml.XmlNode)xmlDocument.CreateElement(xmlAttribute.Name)).InnerText = xmlAttribute.Value;
                }
                parentElement.Attributes.RemoveAll();
            }
        }
    }
}
