/*
 * Shared base for loaders of XML files whose root node name each subclass supplies. It defines the
 * node names used in those files, makes sure a file exists and is not empty before loading it, and
 * finds or creates the root node in the loaded document. It also converts parameter types and the
 * Inverted flag to and from the strings stored in the XML. The name strings are static fields that
 * are not readonly, so reassigning one changes both reading and writing for every loader.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using GarroNix.SELDATROUtilities;

namespace GarroNix.SELDATROLoader
{
    public abstract class AllLoader
    {
        public static string s_ParameterTypeCustomName = "custom";
        public static string s_ParameterTypeDoubleName = "double";
        public static string s_ParameterTypeLongName = "long";


        public static string s_elementPointInvertedTrue = "true";
        public static string s_elementPointInvertedFalse = "false";

        //
        //global element names
        //
        protected static string s_sRootNodeName = "SELDATROLayout";

        protected static string s_sElementsNodeName = "Elements";
        protected static string s_sElementNodeName = "Element";
        protected static string s_sElementPropertyName = "Name";
        protected static string s_sElementPropertyTemplateId = "TemplateId";
        protected static string s_sElementPropertyID = "ID";

        protected static string s_sLinksNodeName = "Links";


        protected static string s_sParametersNodeName = "Parameters";
        protected static string s_sParameterNodeName = "Parameter";
        protected static string s_sParameterNameNodeName = "Name";
        protected static string s_sParameterValueNodeName = "Value";
        protected static string s_sParameterTypeNodeName = "Type";

        protected static string s_sElementPropertyInPoints = "InPoints";
        protected static string s_sElementPropertyOutPoints = "OutPoints";
        protected static string s_sInPointNodeName = "InPoint";
        protected static string s_sOutPointNodeName = "OutPoint";
        protected static string s_sPointPropertyName = "Name";
        protected static string s_sPointPropertyTypeId = "TypeId";
        protected static string s_sPointPropertyInverted = "Inverted";
   
        private string _sFileName;

        public AllLoader(string fileName)
        {
            _sFileName = fileName;
        }

        protected abstract string GetRootNodeName();

        /// <summary>
        /// Loads the file into the given document, first creating it when it is missing or empty,
        /// and returns the node named by GetRootNodeName. A document element with that name is used
        /// directly. Otherwise a child with that name is searched for, and if the search gives null
        /// a new node is appended under the document element. That new node exists only in memory,
        /// because the file is not saved here.
        /// </summary>
        protected XmlNode ProvideRootNode(XmlDocument doc)
        {
            //
            //make sure the file exists and load
            //
            EnsureFileExists();

            doc.Load(_sFileName);

            //
            //look for the root node
            //
            XmlNode layoutNode = doc.DocumentElement;
            if (layoutNode.Name != GetRootNodeName())
            {
                layoutNode = XMLHelper.FindChildByName(doc.DocumentElement, GetRootNodeName());
            }

            if (layoutNode == null)
            {
                //
                //create the root node
                //
                layoutNode = doc.CreateNode(XmlNodeType.Element, GetRootNodeName(), null);
                doc.DocumentElement.AppendChild(layoutNode);
            }

            return layoutNode;
        }
        
        protected string GetFileName(){
	        return _sFileName;
        }

        protected void EnsureFileExists()
        {
            if (!File.Exists(_sFileName))
            {
                //
                //create a new layout
                //
                CreateEmptyFile();
            }
            else
            {
                FileInfo fi = new FileInfo(_sFileName);

                // A zero-byte file cannot be loaded as XML, so it is overwritten with an empty
                // layout, the same as a missing file.
                if (fi.Length == 0)
                {
                    CreateEmptyFile();
                }
            }
        }

        /// <summary>
        /// Writes a new file holding only an XML declaration and an empty root element, replacing
        /// anything already at the path. For a root name R the text is the declaration with version
        /// 1.0, encoding utf-8 and standalone no, followed by &lt;R/&gt;.
        /// </summary>
        public void CreateEmptyFile()
        {
            XmlDocument tmpDoc = new XmlDocument();

            //
            //try to create a layout file that contains a version tag
            //
            XmlDeclaration newXmlDec = tmpDoc.CreateXmlDeclaration("1.0", System.Text.Encoding.UTF8.WebName, "no");
            
            //
            //load the empty layout
            //
            string sXmlBasic = string.Format("{0}<{1}/>", newXmlDec.OuterXml, GetRootNodeName());
            
            tmpDoc.LoadXml(sXmlBasic);
            tmpDoc.Save(_sFileName);
            tmpDoc = null;
        }



        /// <summary>
        /// Matches exactly and case-sensitively: custom, double and long map to their
        /// ParameterType. Any other text, including null or Double, throws ArgumentException.
        /// </summary>
        public static LorviTor.ParameterType GetTypeFromString(string typename)
        {
            if (typename == s_ParameterTypeCustomName){
                return LorviTor.ParameterType.CUSTOM_TYPE;
            }
            else if (typename == s_ParameterTypeDoubleName){
                return LorviTor.ParameterType.DOUBLE;
            }
            else if (typename == s_ParameterTypeLongName){
                return LorviTor.ParameterType.LONG;
            }else{
                throw new ArgumentException("invalid string for ParameterType: " + typename, typename);
            }
        }

        /// <summary>
        /// The inverse of GetTypeFromString, so a type written with this reads back as the same
        /// value; any type other than these three throws.
        /// </summary>
        public static string GetStringFromType(LorviTor.ParameterType type)
        {
            if (type == LorviTor.ParameterType.CUSTOM_TYPE)
            {
                return s_ParameterTypeCustomName;
            }
            else if (type == LorviTor.ParameterType.DOUBLE)
            {
                return s_ParameterTypeDoubleName;
            }
            else if (type == LorviTor.ParameterType.LONG)
            {
                return s_ParameterTypeLongName;
            }
            else
            {
                throw new ArgumentException("No string for ParameterType: " + type, "type");
            }
        }

        public static string GetStringForInverted(bool inverted)
        {
            if (inverted)
            {
                return s_elementPointInvertedTrue;
            }
            return s_elementPointInvertedFalse;
        }

        public static bool GetInvertedFromString(string inverted)
        {
            // Only the exact text true yields true; True, an empty string or null all read as
            // false.
            if (inverted == s_elementPointInvertedTrue)
            {
                return true;
            }
            return false;
        }
    }
}
