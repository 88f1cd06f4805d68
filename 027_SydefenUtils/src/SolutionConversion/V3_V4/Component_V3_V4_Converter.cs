/*
 * Updates the Parse method signature inside the encrypted multiconverter scripts of a component
 * file, so that both C# and VB code gain an optional OutputNames list parameter. Convert and
 * ConvertScadaComp share the same routine, with the latter starting at the document element.
 * Either one reports any failure as a single localized conversion error.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.SolutionConversion;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Xml;


namespace Sydefen.Utils.SolutionConversion.V3_V4
{
    public class Component_V3_V4_Converter : IXmlNodeConverter
    {

        /// <summary>
        /// Konvertierung der Componenten 
        /// </summary>
        /// <param name="xdoc"></param>
        /// <param name="node"></param>
        public void Convert(XmlDocument xdoc, XmlNode node)
        {
            try
            {
                //multiconverter
                ConvertMulticonverter(node);
            }
            catch
            {
                throw new Exception(string.Format(UtilsRes.Singleton.GetString("CONVERT_ERROR_MSG"), "Component_V3_V4_Converter"));
            }
        }

        /// <summary>
        /// Konvertierung von .scadacomps
        /// </summary>
        /// <param name="xdoc"></param>
        public void ConvertScadaComp(XmlDocument xdoc)
        {
            try
            {
                ConvertMulticonverter(xdoc.DocumentElement);
            }
            catch
            {
                throw new Exception(string.Format(UtilsRes.Singleton.GetString("CONVERT_ERROR_MSG"), "Component_V3_V4_Converter"));
            }
        }

        private void ConvertMulticonverter(XmlNode node)
        {
            string sFind = "public override void Parse( string sInputName, Hashtable htInputValues, Hashtable htOutputValues )";
            string sReplace = "public override void Parse( string sInputName, Hashtable htInputValues, Hashtable htOutputValues, System.Collections.Generic.List<string> OutputNames = null )";

            // A path starting with // searches the whole owning document, whichever node is passed
            // in.
            XmlNodeList nl = node.SelectNodes("//EP[@Type='Sydefen.Definitions.Multiconverter.MulticonverterCodeData']/MulticonverterCodeData/CSharpCode");
            foreach (XmlNode crypted in nl)
            {
                string sCrypted = crypted.InnerText;
                // Each code block is decrypted, changed as plain text and encrypted again with the
                // same passphrase. Replace only touches exact matches, so a signature with other
                // spacing stays as it is. A second run finds nothing, because the new text no
                // longer has htOutputValues followed directly by the closing parenthesis.
                string sCode = Crypto.DecryptStringAES(sCrypted, "<AES_PASSPHRASE>");
                sCode = sCode.Replace(sFind, sReplace);
                crypted.InnerText = Crypto.EncryptStringAES(sCode, "<AES_PASSPHRASE>");
            }

            // The VB pass works the same way on VBCode elements. Its replaced header also no
            // longer contains the search text, so repeated runs leave it alone.
            sFind = "Public Overrides Sub Parse(ByVal sInputName As String, ByVal htInputValues As Hashtable, ByVal htOutputValues As Hashtable)";
            sReplace = "Public Overrides Sub Parse(ByVal sInputName As String, ByVal htInputValues As Hashtable, ByVal htOutputValues As Hashtable, Optional ByVal OutputNames As System.Collections.Generic.List(Of String) = Nothing)";

            nl = node.SelectNodes("//EP[@Type='Sydefen.Definitions.Multiconverter.MulticonverterCodeData']/MulticonverterCodeData/VBCode");
            foreach (XmlNode crypted in nl)
            {
                string sCrypted = crypted.InnerText;
                string sVBCode = Crypto.DecryptStringAES(sCrypted, "<AES_PASSPHRASE>");
                sVBCode = sVBCode.Replace(sFind, sReplace);
                crypted.InnerText = Crypto.EncryptStringAES(sVBCode, "<AES_PASSPHRASE>");
            }
        }
    }
}
