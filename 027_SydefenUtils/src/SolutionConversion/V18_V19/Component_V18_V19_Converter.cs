/*
 * Restructures the settings of three component types in a solution XML document. For Gnuplot
 * components it folds XRangeMinutes into a new XRange property and moves LineWidth onto each
 * channel. For OCPP and DLMv2 components it removes the separate mail-related properties and
 * rebuilds their values as one SendMailsConfiguration property; DLMv2 also gains an
 * ExternalMeasurementValiation property. Convert works on COMP elements and ConvertScadaComp on
 * ComponentPacket elements whose properties sit under EPROPLIST, and both call the three steps in
 * the same order. Each step reads the old values, deletes the old EP elements and appends new
 * ones, so a second run would find nothing to read, fall back to defaults and append duplicate
 * properties.
 */
using System;
using Sydefen.Definitions;
using Sydefen.Definitions.SolutionConversion;
using System.Xml;
using System.Windows.Forms;
using Sydefen.Utils.Sorting;

namespace Sydefen.Utils.SolutionConversion.V18_V19
{
	/// <summary>
	/// ITQ-5187: Anpassung Dokumentationsklasse (Definitionsklassen SolutionConversion + Utilities-Komponente)
	/// </summary>
	public class Component_V18_V19_Converter : Sydefen.Definitions.SolutionConversion.IXmlNodeConverter, IXmlNodeManipulator
	{
		public void Convert(XmlDocument xdoc, XmlNode node)
		{
			// Any exception from the three steps, for example an old EP with no child or generated
			// markup that does not parse, is replaced by a new Exception. That exception carries
			// the localized error message and this converter's name.
			try
			{
				ConvertGnuplotComponent(xdoc, node);
				ConvertOcppComponent(xdoc, node);
				ConvertDlmComponent(xdoc, node);
			}
			catch
			{
				throw new Exception(string.Format(UtilsRes.Singleton.GetString("CONVERT_ERROR_MSG"), "Component_V18_V19_Converter"));
			}
		}

		public void ConvertScadaComp(XmlDocument xdoc)
		{
			// node is null here because in ScadaComp mode every step searches from
			// DocumentElement. Exceptions on this path are not wrapped.
			ConvertGnuplotComponent(xdoc, null, true);
			ConvertOcppComponent(xdoc, null, true);
			ConvertDlmComponent(xdoc, null, true);
		}

		// OCPP
		private void ConvertOcppComponent(XmlDocument xDoc, XmlNode node, bool ScadaComp = false)
		{
			XmlNodeList ocppNodes = null;
			if (ScadaComp)
			{
				ocppNodes = xDoc.DocumentElement.SelectNodes("//ComponentPacket[@CompType='Sydefen.ComponentProvider.Components.OCPP.OCPPComponent']");
			}
			else
			{
				// The leading // makes the search cover the whole document, not just the subtree
				// under node.
				ocppNodes = node.SelectNodes("//COMP[@Type='Sydefen.ComponentProvider.Components.OCPP.OCPPComponent']");
			}
			foreach (XmlNode ocppNode in ocppNodes)
			{
				// get old properties
				XmlNode epNode_SendMailToUsers = null;
				XmlNode epNode_SendMailOnEvSuspend = null;
				XmlNode epNode_EMailSendTo = null;
				XmlNode epNode_EMailSendToService = null;
				XmlNode epNode_EMailSendToUnknownUser = null;
				XmlNode epNode_AutoSummaryMails = null;
				// ComponentPacket elements keep their EP children inside EPROPLIST while COMP
				// elements hold them directly, hence the two sets of paths.
				if (ScadaComp)
				{
					epNode_SendMailToUsers = ocppNode.SelectSingleNode("EPROPLIST/EP[@Name='SendMailToUsers']");
					epNode_SendMailOnEvSuspend = ocppNode.SelectSingleNode("EPROPLIST/EP[@Name='SendMailOnEvSuspend']");
					epNode_EMailSendTo = ocppNode.SelectSingleNode("EPROPLIST/EP[@Name='EMailSendTo']");
					epNode_EMailSendToService = ocppNode.SelectSingleNode("EPROPLIST/EP[@Name='EMailSendToService']");
					epNode_EMailSendToUnknownUser = ocppNode.SelectSingleNode("EPROPLIST/EP[@Name='EMailSendToUnknownUser']");
					epNode_AutoSummaryMails = ocppNode.SelectSingleNode("EPROPLIST/EP[@Name='AutoSummaryMails']");
				}
				else
				{
					epNode_SendMailToUsers = ocppNode.SelectSingleNode("EP[@Name='SendMailToUsers']");
					epNode_SendMailOnEvSuspend = ocppNode.SelectSingleNode("EP[@Name='SendMailOnEvSuspend']");
					epNode_EMailSendTo = ocppNode.SelectSingleNode("EP[@Name='EMailSendTo']");
					epNode_EMailSendToService = ocppNode.SelectSingleNode("EP[@Name='EMailSendToService']");
					epNode_EMailSendToUnknownUser = ocppNode.SelectSingleNode("EP[@Name='EMailSendToUnknownUser']");
					epNode_AutoSummaryMails = ocppNode.SelectSingleNode("EP[@Name='AutoSummaryMails']");
				}
				string value_SendMailToUsers = null;
				string value_SendMailOnEvSuspend = null;
				string value_EMailSendTo = null;
				string value_EMailSendToService = null;
				string value_EMailSendToUnknownUser = null;
				string value_AutoSummaryMails = null;
				// remove properties
				if (epNode_SendMailToUsers != null)
				{
					// Each old value is read from the first child of its EP before that EP is
					// removed, and an EP with no child node throws here. An absent property leaves
					// its value null, so it gets the default below.
					value_SendMailToUsers= epNode_SendMailToUsers.FirstChild.InnerText;
					epNode_SendMailToUsers.ParentNode.RemoveChild(epNode_SendMailToUsers);
				}
				if (epNode_SendMailOnEvSuspend != null)
				{
					value_SendMailOnEvSuspend = epNode_SendMailOnEvSuspend.FirstChild.InnerText;
					epNode_SendMailOnEvSuspend.ParentNode.RemoveChild(epNode_SendMailOnEvSuspend);
				}
				if (epNode_EMailSendTo != null)
				{
					value_EMailSendTo = epNode_EMailSendTo.FirstChild.InnerText;
					epNode_EMailSendTo.ParentNode.RemoveChild(epNode_EMailSendTo);
				}
				if (epNode_EMailSendToService != null)
				{
					value_EMailSendToService = epNode_EMailSendToService.FirstChild.InnerText;
					epNode_EMailSendToService.ParentNode.RemoveChild(epNode_EMailSendToService);
				}
				if (epNode_EMailSendToUnknownUser != null)
				{
					value_EMailSendToUnknownUser = epNode_EMailSendToUnknownUser.FirstChild.InnerText;
					epNode_EMailSendToUnknownUser.ParentNode.RemoveChild(epNode_EMailSendToUnknownUser);
				}
				if (epNode_AutoSummaryMails != null)
				{
                    value_AutoSummaryMails = epNode_AutoSummaryMails.FirstChild.InnerText;
					epNode_AutoSummaryMails.ParentNode.RemoveChild(epNode_AutoSummaryMails);
				}
				// evaluate data types
				bool SendToUsersTxSummary = false;
				bool SendToUsersOnSuspend = false;
				string MailAddresses_Admin = "";
				string MailAddresses_Service = "";
				string MailAddresses_UnknownUserAlternative = "";
				string SendSummaryToAdmin_Interval = "";
				if (value_SendMailToUsers != null)
				{
					// bool.TryParse sets the out value to false when parsing fails, so an
					// unreadable flag such as "yes" ends up false.
					bool.TryParse(value_SendMailToUsers, out SendToUsersTxSummary);
				}
				if (value_SendMailOnEvSuspend != null )
				{
					bool.TryParse(value_SendMailOnEvSuspend, out SendToUsersOnSuspend);
				}
				// Address lists are copied verbatim; an absent property leaves an empty string.
				if (value_EMailSendTo != null)
				{
					MailAddresses_Admin = value_EMailSendTo;
				}
				if (value_EMailSendToService != null)
				{
					MailAddresses_Service = value_EMailSendToService;
				}
				if (value_EMailSendToUnknownUser != null)
				{
					MailAddresses_UnknownUserAlternative = value_EMailSendToUnknownUser;
				}
				if (value_AutoSummaryMails != null)
				{
					// The branches are else-if, so each stored value is remapped once: Yearly
					// becomes Quarterly, Quarterly becomes Semiannual and Semiannual becomes
					// Yearly. Any other value passes through unchanged.
					SendSummaryToAdmin_Interval = value_AutoSummaryMails;
					// Yearly und Quarterly vertauscht im UI  #4566
					if (SendSummaryToAdmin_Interval == "Yearly")
					{
						SendSummaryToAdmin_Interval = "Quarterly";
					}
					else if (SendSummaryToAdmin_Interval == "Quarterly")
					{
						SendSummaryToAdmin_Interval = "Semiannual";
					}
					else if (SendSummaryToAdmin_Interval == "Semiannual")
					{
						SendSummaryToAdmin_Interval = "Yearly";
					}
				}
				// create new ep / net xml Node / structure
				XmlNode newSendMailsConfigurationNode = xDoc.CreateNode(XmlNodeType.Element, "EP", null);
				XmlAttribute newAttribute = xDoc.CreateAttribute("Name");
				newAttribute.Value = "SendMailsConfiguration";
				newSendMailsConfigurationNode.Attributes.Append(newAttribute);
				newAttribute = xDoc.CreateAttribute("Type");
				// Definiton im Core zu xmlNode/XmlNode geändert   #4965
				newAttribute.Value = "Sydefen.Definitions.OCPP.SendMailsConfiguration";
				newSendMailsConfigurationNode.Attributes.Append(newAttribute);
				newAttribute = xDoc.CreateAttribute("IXMLS");
				// The new property is marked IXMLS="true", unlike the Gnuplot XRange EP, which
				// uses "false".
				newAttribute.Value = "true";
				newSendMailsConfigurationNode.Attributes.Append(newAttribute);
				// Values are inserted without XML escaping, so a quote, < or & in an address list
				// makes the InnerXml assignment throw. Booleans format as True or False, while
				// SendToAdminTxSummary is a literal true. The old SendMailToUsers flag feeds both
				// SendToUsersTxSummary and SendToUsersAfterTxDone. For example, SendMailToUsers
				// "true" with SendMailOnEvSuspend absent gives "True", "True" and "False" for the
				// first three placeholders.
				string newSendMailsConfigurationNode_innerXml = string.Format("<SendMailsConfiguration SendToAdminTxSummary = \"true\" SendToUsersTxSummary = \"{0}\" SendToUsersAfterTxDone = \"{1}\" SendToUsersOnSuspend = \"{2}\" SendSummaryToAdmin_Interval = \"{3}\" SendSummaryToAdmin_IncludeStations = \"{4}\" SendSummaryToAdmin_IncludeUsers = \"{5}\" MailAddresses_Admin = \"{6}\" MailAddresses_Service = \"{7}\" MailAddresses_UnknownUserAlternative = \"{8}\"/>",
					SendToUsersTxSummary, SendToUsersTxSummary, SendToUsersOnSuspend, SendSummaryToAdmin_Interval, true, true,
					MailAddresses_Admin, MailAddresses_Service, MailAddresses_UnknownUserAlternative);
				// The property is then appended as the last child of EPROPLIST in ScadaComp mode,
				// or of the component itself otherwise. A ComponentPacket without EPROPLIST makes
				// that append throw.
				newSendMailsConfigurationNode.InnerXml = newSendMailsConfigurationNode_innerXml;
				// add property
				(ScadaComp ? ocppNode.SelectSingleNode("EPROPLIST") : ocppNode).AppendChild(newSendMailsConfigurationNode);
			}
		}

		// DLM
		private void ConvertDlmComponent(XmlDocument xDoc, XmlNode node, bool ScadaComp = false)
		{
			// Follows the same scheme as the OCPP step, but DLMv2 has no service address property,
			// so MailAddresses_Service is written as an empty value.
			XmlNodeList dlmNodes = null;
			if (ScadaComp)
			{
				dlmNodes = xDoc.DocumentElement.SelectNodes("//ComponentPacket[@CompType='Sydefen.ComponentProvider.Components.DLMv2.DLMv2Component']");
			}
			else
			{
				dlmNodes = node.SelectNodes("//COMP[@Type='Sydefen.ComponentProvider.Components.DLMv2.DLMv2Component']");
			}
			foreach (XmlNode dlmNode in dlmNodes)
			{
				// get old properties
				XmlNode epNode_SendMailToUsers = null;
				XmlNode epNode_SendMailOnEvSuspend = null;
				XmlNode epNode_EMailSendTo = null;
				XmlNode epNode_EMailSendToUnknownUser = null;
				XmlNode epNode_AutoSummaryMails = null;
				if (ScadaComp)
				{
					epNode_SendMailToUsers = dlmNode.SelectSingleNode("EPROPLIST/EP[@Name='SendMailToUsers']");
					epNode_SendMailOnEvSuspend = dlmNode.SelectSingleNode("EPROPLIST/EP[@Name='SendMailOnEvSuspend']");
					epNode_EMailSendTo = dlmNode.SelectSingleNode("EPROPLIST/EP[@Name='EMailSendTo']");
					epNode_EMailSendToUnknownUser = dlmNode.SelectSingleNode("EPROPLIST/EP[@Name='EMailSendToUnknownUser']");
					epNode_AutoSummaryMails = dlmNode.SelectSingleNode("EPROPLIST/EP[@Name='AutoSummaryMails']");
				}
				else
				{
					epNode_SendMailToUsers = dlmNode.SelectSingleNode("EP[@Name='SendMailToUsers']");
					epNode_SendMailOnEvSuspend = dlmNode.SelectSingleNode("EP[@Name='SendMailOnEvSuspend']");
					epNode_EMailSendTo = dlmNode.SelectSingleNode("EP[@Name='EMailSendTo']");
					epNode_EMailSendToUnknownUser = dlmNode.SelectSingleNode("EP[@Name='EMailSendToUnknownUser']");
					epNode_AutoSummaryMails = dlmNode.SelectSingleNode("EP[@Name='AutoSummaryMails']");
				}
				string value_SendMailToUsers = null;
				string value_SendMailOnEvSuspend = null;
				string value_EMailSendTo = null;
				string value_EMailSendToUnknownUser = null;
				string value_AutoSummaryMails = null;
				// remove properties
				if (epNode_SendMailToUsers != null)
				{
					// As in the OCPP step, reading FirstChild throws when the old EP has no child
					// node.
					value_SendMailToUsers = epNode_SendMailToUsers.FirstChild.InnerText;
					epNode_SendMailToUsers.ParentNode.RemoveChild(epNode_SendMailToUsers);
				}
				if (epNode_SendMailOnEvSuspend != null)
				{
					value_SendMailOnEvSuspend = epNode_SendMailOnEvSuspend.FirstChild.InnerText;
					epNode_SendMailOnEvSuspend.ParentNode.RemoveChild(epNode_SendMailOnEvSuspend);
				}
				if (epNode_EMailSendTo != null)
				{
					value_EMailSendTo = epNode_EMailSendTo.FirstChild.InnerText;
					epNode_EMailSendTo.ParentNode.RemoveChild(epNode_EMailSendTo);
				}
				if (epNode_EMailSendToUnknownUser != null)
				{
					value_EMailSendToUnknownUser = epNode_EMailSendToUnknownUser.FirstChild.InnerText;
					epNode_EMailSendToUnknownUser.ParentNode.RemoveChild(epNode_EMailSendToUnknownUser);
				}
				if (epNode_AutoSummaryMails != null)
				{
					value_AutoSummaryMails = epNode_AutoSummaryMails.FirstChild.InnerText;
					epNode_AutoSummaryMails.ParentNode.RemoveChild(epNode_AutoSummaryMails);
				}
				// evaluate data types
				bool SendToUsersTxSummary = false;
				bool SendToUsersOnSuspend = false;
				string MailAddresses_Admin = "";
				string MailAddresses_UnknownUserAlternative = "";
				string SendSummaryToAdmin_Interval = "";
				if (value_SendMailToUsers != null)
				{
					bool.TryParse(value_SendMailToUsers, out SendToUsersTxSummary);
				}
				if (value_SendMailOnEvSuspend != null )
				{
					bool.TryParse(value_SendMailOnEvSuspend, out SendToUsersOnSuspend);
				}
				if (value_EMailSendTo != null)
				{
					MailAddresses_Admin = value_EMailSendTo;
				}
				if (value_EMailSendToUnknownUser != null)
				{
					MailAddresses_UnknownUserAlternative = value_EMailSendToUnknownUser;
				}
				if (value_AutoSummaryMails != null)
				{
					SendSummaryToAdmin_Interval = value_AutoSummaryMails;
					// Yearly und Quarterly vertauscht im UI  #4566
					if (SendSummaryToAdmin_Interval == "Yearly")
					{
						SendSummaryToAdmin_Interval = "Quarterly";
					}
					else if (SendSummaryToAdmin_Interval == "Quarterly")
					{
						SendSummaryToAdmin_Interval = "Semiannual";
					}
					else if (SendSummaryToAdmin_Interval == "Semiannual")
					{
						SendSummaryToAdmin_Interval = "Yearly";
					}
				}
				// create new ep / net xml Node / structure
				XmlNode newSendMailsConfigurationNode = xDoc.CreateNode(XmlNodeType.Element, "EP", null);
				XmlAttribute newAttribute = xDoc.CreateAttribute("Name");
				newAttribute.Value = "SendMailsConfiguration";
				newSendMailsConfigurationNode.Attributes.Append(newAttribute);
				newAttribute = xDoc.CreateAttribute("Type");
				// Definiton im Core zu xmlNode/XmlNode geändert   #4965
				newAttribute.Value = "Sydefen.Definitions.OCPP.SendMailsConfiguration";
				newSendMailsConfigurationNode.Attributes.Append(newAttribute);
				newAttribute = xDoc.CreateAttribute("IXMLS");
				newAttribute.Value = "true";
				newSendMailsConfigurationNode.Attributes.Append(newAttribute);
				// The placeholders follow a different attribute order than the OCPP string, with
				// the interval last as {7}. XML ignores attribute order, but each index must still
				// match its argument.
				string newSendMailsConfigurationNode_innerXml = string.Format("<SendMailsConfiguration SendToAdminTxSummary = \"true\" SendToUsersTxSummary = \"{0}\" SendToUsersAfterTxDone = \"{1}\" SendToUsersOnSuspend = \"{2}\" SendSummaryToAdmin_IncludeStations = \"{3}\" SendSummaryToAdmin_IncludeUsers = \"{4}\" MailAddresses_Admin = \"{5}\" MailAddresses_Service = \"\" MailAddresses_UnknownUserAlternative = \"{6}\" SendSummaryToAdmin_Interval = \"{7}\"/>",
					SendToUsersTxSummary, SendToUsersTxSummary, SendToUsersOnSuspend, true, true,
					MailAddresses_Admin, MailAddresses_UnknownUserAlternative, SendSummaryToAdmin_Interval);
				newSendMailsConfigurationNode.InnerXml = newSendMailsConfigurationNode_innerXml;
				// add new EP mit Daten
				(ScadaComp ? dlmNode.SelectSingleNode("EPROPLIST") : dlmNode).AppendChild(newSendMailsConfigurationNode);
				// add new EP ohne Daten
				XmlNode newMeasurementNode = xDoc.CreateNode(XmlNodeType.Element, "EP", null);
				newAttribute = xDoc.CreateAttribute("Name");
				newAttribute.Value = "ExternalMeasurementValiation";
				newMeasurementNode.Attributes.Append(newAttribute);
				newAttribute = xDoc.CreateAttribute("Type");
				newAttribute.Value = "System.Boolean";
				newMeasurementNode.Attributes.Append(newAttribute);
				newAttribute = xDoc.CreateAttribute("IXMLS");
				newAttribute.Value = "true";
				newMeasurementNode.Attributes.Append(newAttribute);

				string newMeasurementNode_innerXml = string.Format("<boolean>false</boolean>");

				// This EP is appended after SendMailsConfiguration, so the two new properties end
				// up last in that order.
				newMeasurementNode.InnerXml = newMeasurementNode_innerXml;
				// add new EP ohne Daten
				(ScadaComp ? dlmNode.SelectSingleNode("EPROPLIST") : dlmNode).AppendChild(newMeasurementNode);
			}
		}

		// Gnuplot
		private void ConvertGnuplotComponent(XmlDocument xDoc, XmlNode node, bool ScadaComp = false)
		{
			XmlNodeList gnuplotNodes = null;
			if (ScadaComp)
			{
				gnuplotNodes = xDoc.DocumentElement.SelectNodes("//ComponentPacket[@CompType='Sydefen.ComponentProvider.Components.Gnuplot.GnuplotComponent']");
			}
			else
			{
				gnuplotNodes = node.SelectNodes("//COMP[@Type='Sydefen.ComponentProvider.Components.Gnuplot.GnuplotComponent']");
			}
			foreach (XmlNode gnuplotNode in gnuplotNodes)
			{
				// These defaults apply when the component has no old XRangeMinutes or LineWidth
				// EP.
				int xrangeplot = 60;
				int linewidth = 4; // wegen WebClient; DataGraph hat hiervon abweichende Default Werte

				XmlNode epNode_xrangeplot = null;
				XmlNode epNode_linewidth = null;

				if (ScadaComp)
				{
					epNode_xrangeplot = gnuplotNode.SelectSingleNode("EPROPLIST/EP[@Name='XRangeMinutes']");
					epNode_linewidth = gnuplotNode.SelectSingleNode("EPROPLIST/EP[@Name='LineWidth']");
				}
				else
				{
					epNode_xrangeplot = gnuplotNode.SelectSingleNode("EP[@Name='XRangeMinutes']");
					epNode_linewidth = gnuplotNode.SelectSingleNode("EP[@Name='LineWidth']");
				}
								
				// get old values from existing properties
				if (epNode_xrangeplot != null)
				{
					// Reading FirstChild throws if the old EP has no child node.
					string value_xrangeplot = epNode_xrangeplot.FirstChild.InnerText;
					// altes EP mit altem Wert entfernen
					epNode_xrangeplot.ParentNode.RemoveChild(epNode_xrangeplot);
					if (value_xrangeplot != null)
					{
						// int.TryParse sets the out value to 0 on failure, so a non-numeric
						// XRangeMinutes yields an XRange_Plot of 0, not the default 60; LineWidth
						// behaves the same way.
						int.TryParse(value_xrangeplot, out xrangeplot);
					}
				}
				if (epNode_linewidth != null)
				{
					string value_linewidth = epNode_linewidth.FirstChild.InnerText;
					// altes EP mit altem Wert entfernen
					epNode_linewidth.ParentNode.RemoveChild(epNode_linewidth);
					if (value_linewidth != null)
					{
						int.TryParse(value_linewidth, out linewidth);
					}
				}

				// create new ep / net xml Node / structure
				XmlNode newnode = xDoc.CreateNode(XmlNodeType.Element, "EP", null);
				XmlAttribute newatt = xDoc.CreateAttribute("Name");
				newatt.Value = "XRange";
				newnode.Attributes.Append(newatt);
				newatt = xDoc.CreateAttribute("Type");
				newatt.Value = "Sydefen.Definitions.Gnuplot.XRange";
				newnode.Attributes.Append(newatt);
				newatt = xDoc.CreateAttribute("IXMLS");
				newatt.Value = "false";
				newnode.Attributes.Append(newatt);

				// Only XRange_Plot carries over; the other two values are fixed. For example, an
				// old XRangeMinutes of 120 gives XRange_Store="1440" XRange_Plot="120"
				// XRange_Forecast="0".
				string xRangeInnerXml = string.Format(
					"<XRange XRange_Store = \"{0}\" XRange_Plot = \"{1}\" XRange_Forecast = \"{2}\" />",
					1440,         // 1 Tag 
					xrangeplot,
					0      // Prognose deaktivieren für Auto - Defaultwerte nehmen
					);
				// The XRange EP is appended to EPROPLIST in ScadaComp mode and to the component
				// element otherwise.
				newnode.InnerXml = xRangeInnerXml;
				// add new ep (EP indicates an xml formatted string!)
				(ScadaComp ? gnuplotNode.SelectSingleNode("EPROPLIST") : gnuplotNode).AppendChild(newnode);

				// ChannelList
				XmlNodeList gnuplotChannelNodes = gnuplotNode.SelectNodes("EP[@Type='Sydefen.Definitions.Gnuplot.ChannelList']/ChannelList/Channel");
				// Every channel in the ChannelList gets LineWidth set to the carried-over or
				// default value, and SetNamedItem overwrites an existing LineWidth attribute. For
				// example, an old LineWidth of 2 puts LineWidth="2" on each channel.
				foreach (XmlNode gnuplotChannelNode in gnuplotChannelNodes)
				{
					// set new value
					XmlAttribute at = xDoc.CreateAttribute("LineWidth");
					at.Value = linewidth.ToString();
					gnuplotChannelNode.Attributes.SetNamedItem(at);
				}
			}
		}

	}
}
