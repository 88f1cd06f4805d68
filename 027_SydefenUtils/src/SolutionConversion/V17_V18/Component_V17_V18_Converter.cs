/*
 * Encrypts stored account settings in place, both for QR-code components and for the email
 * settings of the emailer, DLMv2, OCPP, fault-manager and Dali components. Convert selects COMP
 * elements, while ConvertScadaComp selects ComponentPacket elements whose properties sit under
 * EPROPLIST. Both run the QR-code step first and then the five email paths in the same order.
 * Every listed attribute is overwritten with the output of Encrypt, which uses the emailer key for
 * email data and the QR-code key otherwise. Because plain values are replaced by ciphertext, the
 * conversion expects to run once per document; a second run would encrypt the ciphertext again.
 */
using System;
using Sydefen.Definitions;
using Sydefen.Definitions.SolutionConversion;
using System.Xml;
using System.Windows.Forms;
using Sydefen.Utils.Sorting;

namespace Sydefen.Utils.SolutionConversion.V17_V18
{
	/// <summary>
	/// Ver4: Verschlüsselung der Benutzerdaten im Emailer
	/// </summary>
	public class Component_V17_V18_Converter : Sydefen.Definitions.SolutionConversion.IXmlNodeConverter, IXmlNodeManipulator
	{
		public void Convert(XmlDocument xdoc, XmlNode node)
		{
			try
			{
				ConvertQRCodeComponent(xdoc, node);    // #4024

				// Each path starts with //, so it searches the whole document regardless of node.
				// The fourth argument is only read in ScadaComp mode.
				string xPath = "//COMP[@Type='Sydefen.ComponentProvider.Components.Emailer.EmailerComponent']/EP[@Name='EmailAccountSettings']/EmailAccountData";
				ConvertEmailAccountSetting(xdoc, node, xPath, string.Empty);
				xPath = "//COMP[@Type='Sydefen.ComponentProvider.Components.DLMv2.DLMv2Component']/EP[@Name='EMailSettings']/EmailAccountData";
				ConvertEmailAccountSetting(xdoc, node, xPath, string.Empty);
				xPath = "//COMP[@Type='Sydefen.ComponentProvider.Components.OCPP.OCPPComponent']/EP[@Name='EMailSettings']/EmailAccountData";
				ConvertEmailAccountSetting(xdoc, node, xPath, string.Empty);
				xPath = "//COMP[@Type='Sydefen.ComponentProvider.Components.FaultManager.FaultManagerComponent']/EP[@Name='EmailAccountSettings']/EmailAccountData";
				ConvertEmailAccountSetting(xdoc, node, xPath, string.Empty);
				xPath = "//COMP[@Type='Sydefen.ComponentProvider.Components.Dali.DaliComponent']/EP[@Name='EMailSettings']/EmailAccountData";
				ConvertEmailAccountSetting(xdoc, node, xPath, string.Empty);
			}
			catch
			{
				// Any failure, such as a matched element lacking one of the expected attributes,
				// is rethrown as a new Exception with the localized conversion error message; the
				// original exception is not attached.
				throw new Exception(string.Format(UtilsRes.Singleton.GetString("CONVERT_ERROR_MSG"), "Component_V16_V17_Converter"));
			}
		}

		public void ConvertScadaComp(XmlDocument xdoc)
		{
			// node is null because the ScadaComp paths search from DocumentElement and never read
			// it. Exceptions on this path are not wrapped.
			ConvertQRCodeComponent(xdoc, null, true);
			string xPath = "//ComponentPacket[@CompType='Sydefen.ComponentProvider.Components.Emailer.EmailerComponent']/EPROPLIST/EP[@Name='EmailAccountSettings']/EmailAccountData";
			ConvertEmailAccountSetting(xdoc, null, string.Empty, xPath, true);
			xPath = "//ComponentPacket[@CompType='Sydefen.ComponentProvider.Components.DLMv2.DLMv2Component']/EPROPLIST/EP[@Name='EMailSettings']/EmailAccountData";
			ConvertEmailAccountSetting(xdoc, null, string.Empty, xPath, true);
			xPath = "//ComponentPacket[@CompType='Sydefen.ComponentProvider.Components.OCPP.OCPPComponent']/EPROPLIST/EP[@Name='EMailSettings']/EmailAccountData";
			ConvertEmailAccountSetting(xdoc, null, string.Empty, xPath, true);
			xPath = "//ComponentPacket[@CompType='Sydefen.ComponentProvider.Components.FaultManager.FaultManagerComponent']/EPROPLIST/EP[@Name='EmailAccountSettings']/EmailAccountData";
			ConvertEmailAccountSetting(xdoc, null, string.Empty, xPath, true);
			xPath = "//ComponentPacket[@CompType='Sydefen.ComponentProvider.Components.Dali.DaliComponent']/EPROPLIST/EP[@Name='EMailSettings']/EmailAccountData";
			ConvertEmailAccountSetting(xdoc, null, string.Empty, xPath, true);
		}

		/// <summary>
		/// Of the two paths it uses only the one for the current mode: xPath evaluated from node,
		/// or xPathScadaComp evaluated from DocumentElement.
		/// </summary>
		private void ConvertEmailAccountSetting(XmlDocument xdoc, XmlNode node, string xPath, string xPathScadaComp, bool ScadaComp=false)
		{
			XmlNodeList eadNodes = null;
			if(ScadaComp)
			{
				eadNodes = xdoc.DocumentElement.SelectNodes(xPathScadaComp);
			}
			else
			{
				eadNodes = node.SelectNodes(xPath);
			}
			foreach(XmlNode ead in eadNodes)
			{
				// All nine attributes must exist on every matched EmailAccountData element. A
				// missing one throws a NullReferenceException, and attributes of that element
				// written before the throw stay encrypted.
				ead.Attributes["POP3_AttachmentStorage"].Value = Encrypt(ead.Attributes["POP3_AttachmentStorage"].Value, true);
				ead.Attributes["POP3_Password"].Value = Encrypt(ead.Attributes["POP3_Password"].Value, true);
				ead.Attributes["POP3_Server"].Value = Encrypt(ead.Attributes["POP3_Server"].Value, true);
				ead.Attributes["POP3_User"].Value = Encrypt(ead.Attributes["POP3_User"].Value, true);
				ead.Attributes["SMTP_Password"].Value = Encrypt(ead.Attributes["SMTP_Password"].Value, true);
				ead.Attributes["SMTP_Server"].Value = Encrypt(ead.Attributes["SMTP_Server"].Value, true);
				ead.Attributes["SMTP_User"].Value = Encrypt(ead.Attributes["SMTP_User"].Value, true);
				ead.Attributes["SMTP_YourName"].Value = Encrypt(ead.Attributes["SMTP_YourName"].Value, true);
				ead.Attributes["SMTP_EMail_Address"].Value = Encrypt(ead.Attributes["SMTP_EMail_Address"].Value, true);
			}
		}

		private void ConvertQRCodeComponent(XmlDocument xDoc, XmlNode node, bool ScadaComp = false)
		{
			XmlNodeList qrServerAccountNodes = null;
			if (ScadaComp)
			{
				qrServerAccountNodes = xDoc.DocumentElement.SelectNodes("//ComponentPacket[@CompType='Sydefen.ComponentProvider.Components.QrCode.QrCodeComponent']/EPROPLIST/EP[@Name='ServerAccountSetting']/QRServerAccountSetting");
			}
			else
			{
				qrServerAccountNodes = node.SelectNodes("//COMP[@Type='Sydefen.ComponentProvider.Components.QrCode.QrCodeComponent']/EP[@Name='ServerAccountSetting']/QRServerAccountSetting");
			}
			foreach (XmlNode qrServerAccountNode in qrServerAccountNodes)
			{
				// IsEmailer is left at its default false here, so these values use the QR-code
				// key.
				qrServerAccountNode.Attributes["ServerUrl"].Value = Encrypt(qrServerAccountNode.Attributes["ServerUrl"].Value);
				qrServerAccountNode.Attributes["ServerName"].Value = Encrypt(qrServerAccountNode.Attributes["ServerName"].Value);
				qrServerAccountNode.Attributes["ServerUser"].Value = Encrypt(qrServerAccountNode.Attributes["ServerUser"].Value);
				qrServerAccountNode.Attributes["ServerPassword"].Value = Encrypt(qrServerAccountNode.Attributes["ServerPassword"].Value);
				qrServerAccountNode.Attributes["ExpirationTime"].Value = Encrypt(qrServerAccountNode.Attributes["ExpirationTime"].Value);
				qrServerAccountNode.Attributes["PortalUserName"].Value = Encrypt(qrServerAccountNode.Attributes["PortalUserName"].Value);
				qrServerAccountNode.Attributes["PortalUserPassword"].Value = Encrypt(qrServerAccountNode.Attributes["PortalUserPassword"].Value);
			}
		}

		/// <summary>
		/// Returns the encrypted string, or an empty string when s is null or encryption throws. A
		/// failure is only traced, so the attribute is blanked instead of stopping the conversion.
		/// </summary>
		private string Encrypt(string s, bool IsEmailer = false)
		{
			string result = string.Empty;
			try
			{
				if (s != null)
				{
					string key = IsEmailer ? Crypto.GetEmailerKey() : Crypto.GetQRCodeKey();
					result = Crypto.EncryptString(s, key);
				}
			}
			catch(Exception ex)
			{
				SimpleTrace.DebugError(ex.ToString());
			}
			return result;
		}
	}
}
