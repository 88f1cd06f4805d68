using System;
using Sydefen.Definitions;
using Sydefen.Definitions.SolutionConversion;
using System.Xml;
using System.Windows.Forms;

namespace Sydefen.Utils.SolutionConversion.V16_V17
{
	/// <summary>
	/// Ver3:   add xml node "SIGNATURE" containing a encrypted string of 
	///         "SOLUTIONINFO.ID.ID"
	/// </summary>
	public class SolutionInfo_V16_V17_Converter: Sydefen.Definitions.SolutionConversion.IXmlNodeConverter, IXmlNodeManipulator
	{
		/// <summary>
		/// Appends a SIGNATURE child containing the AES-encrypted ID attribute of the node's ID
		/// child. Any failure becomes a generic conversion error.
		/// </summary>
		public void Convert(XmlDocument xdoc, XmlNode node)
		{
			try
			{
				// extract SOLUTIONINFO.ID.ID from xml
				string id = GetSolutionId(node);
				// combine and encrypt with secret phrase, add result to xml node "SIGNATURE"
				AddSignatureNode(xdoc, node, id);
			}
			catch (Exception e)
			{
				throw new Exception(string.Format(UtilsRes.Singleton.GetString("CONVERT_ERROR_MSG"), "Component_V15_V16_Converter"));
			}
		}

		private void AddSignatureNode(XmlDocument xdoc, XmlNode node, string id)
		{
			// Reading the signature back requires the same passphrase, and no salt argument is
			// passed.
			string encryptedValue = Crypto.EncryptStringAES(id, "SIGNATURE_PASSPHRASE_PLACEHOLDER", null);
			XmlNode signatureNode = xdoc.CreateNode(XmlNodeType.Element, "SIGNATURE", null);
			signatureNode.InnerText = encryptedValue;
			node.AppendChild(signatureNode);
		}

		private string GetSolutionId(XmlNode node)
		{
			XmlNode solutionInfoIdIdNode = node.SelectSingleNode("ID");
			// Throws if the ID child or its ID attribute is missing.
			return solutionInfoIdIdNode.Attributes["ID"].Value;
		}

		public void ConvertScadaComp(XmlDocument xdoc)
		{
		}
	}
}
