/*
 * Upgrades two component types in a solution XML document, editing it in place. Convert works on
 * COMP elements and ConvertScadaComp on ComponentPacket elements, and both run the file-logger
 * step before the OCPP-client step, with each step choosing its XPath from the ScadaComp flag. The
 * file-logger step gives every logger channel a SortOrder attribute, which is its position when
 * the channel names are sorted. The OCPP-client step appends a DataPointValue element to each
 * channel.
 */
using System;
using Sydefen.Definitions;
using Sydefen.Definitions.SolutionConversion;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using Sydefen.Utils.Sorting;

namespace Sydefen.Utils.SolutionConversion.V16_V17
{
	/// <summary>
	/// Ver3: add new xMLNode attribut xsi:nil="true" to provide nil for value
	/// </summary>
	public class Component_V16_V17_Converter: Sydefen.Definitions.SolutionConversion.IXmlNodeConverter, IXmlNodeManipulator
	{
		public void Convert(XmlDocument xdoc, XmlNode node)
		{
			// Any exception from either step, such as a channel without a Name attribute or two
			// channels with the same name, is replaced by a new Exception. That exception carries
			// the localized error message formatted with the converter's name.
			try
			{
				ConvertFileloggerComponent(xdoc, node);
				ConvertOcppClientComponent(xdoc, node);
			}
			catch (Exception e)
			{
				throw new Exception(string.Format(UtilsRes.Singleton.GetString("CONVERT_ERROR_MSG"), "Component_V16_V17_Converter"));
			}
		}

		/// <summary>
		/// Builds a detached EP element with Name, Type and IXMLS="false" attributes and the given
		/// inner markup; the caller must append it.
		/// </summary>
		private XmlNode GenerateProperty(XmlDocument xDoc, string name, string type, string innerXml)
		{
			XmlNode ret = xDoc.CreateNode(XmlNodeType.Element, "EP", null);
			XmlAttribute newatt = xDoc.CreateAttribute("Name");
			newatt.Value = name;
			ret.Attributes.Append(newatt);
			newatt = xDoc.CreateAttribute("Type");
			newatt.Value = type;
			ret.Attributes.Append(newatt);
			newatt = xDoc.CreateAttribute("IXMLS");
			newatt.Value = "false";
			ret.Attributes.Append(newatt);
			ret.InnerXml = innerXml;
			return ret;
		}

		private void ConvertOcppClientComponent(XmlDocument xDoc, XmlNode node, bool ScadaComp = false)
		{
			XmlNodeList ocppClientNodes = null;
			if (ScadaComp)
			{
				ocppClientNodes = xDoc.DocumentElement.SelectNodes("//ComponentPacket[@CompType='Sydefen.ComponentProvider.Components.OcppClient.OcppClientComponent']");
			}
			else
			{
				// A path starting with // searches the whole document from its root, so node is
				// only the context and does not limit which components match.
				ocppClientNodes = node.SelectNodes("//COMP[@Type='Sydefen.ComponentProvider.Components.OcppClient.OcppClientComponent']");
			}
			foreach (XmlNode ocppClientNode in ocppClientNodes)
			{
				XmlNodeList ocppClientChanneNodes = ocppClientNode.SelectNodes("EP[@Type='Sydefen.Definitions.OcppClient.ChannelList']/ChannelList/Channel");
				foreach (XmlNode ocppClientChanneNode in ocppClientChanneNodes)
				{
					// Each matched channel gets a new DataPointValue child after its existing
					// children, with its inner markup set from the fixed string.
					XmlNode dataPointValueNode = xDoc.CreateNode(XmlNodeType.Element, "DataPointValue", null);
					dataPointValueNode.InnerXml = "xsi:nil=\"true\"";
					ocppClientChanneNode.AppendChild(dataPointValueNode);
				}
			}
		}

		private void ConvertFileloggerComponent(XmlDocument xDoc, XmlNode node, bool ScadaComp = false)
		{
			XmlNodeList fileLoggerNodes = null;
			if (ScadaComp)
			{
				fileLoggerNodes = xDoc.DocumentElement.SelectNodes("//ComponentPacket[@CompType='Sydefen.ComponentProvider.Components.FileLogger.FileLoggerComponent']");
			}
			else
			{
				fileLoggerNodes = node.SelectNodes("//COMP[@Type='Sydefen.ComponentProvider.Components.FileLogger.FileLoggerComponent']");
			}
			foreach (XmlNode fileLoggerNode in fileLoggerNodes)
			{
				XmlNodeList fileLoggerChannelListNodes = null;
				// Holds this logger's channel names so that their sorted positions can become
				// SortOrder values.
				ArrayList arr = new ArrayList();
				if (ScadaComp)
				{
					fileLoggerChannelListNodes = fileLoggerNode.SelectNodes("EPROPLIST/EP[@Type='Sydefen.Definitions.FileLogger.FileLoggerChannelList']/FileLoggerChannelList/FileLoggerChannel");
				}
				else
				{
					fileLoggerChannelListNodes = fileLoggerNode.SelectNodes("EP[@Type='Sydefen.Definitions.FileLogger.FileLoggerChannelList']/FileLoggerChannelList/FileLoggerChannel");
				}
				foreach (XmlNode fileLoggerChannelNode in fileLoggerChannelListNodes)
				{
					string name = fileLoggerChannelNode.Attributes["Name"].Value;
					arr.Add(name);
				}
				// Positions come from CompareStringsWithDigits and are 1-based, so three channels
				// sorted as X, Y, Z get SortOrder 1, 2 and 3.
				IComparer comparer = new CompareStringsWithDigits();
				arr.Sort(comparer);
				Dictionary<string, int> dict = new Dictionary<string, int>();
				for (int i=0;i<arr.Count;++i)
				{
					// Dictionary.Add throws on a second channel with the same Name, which stops
					// the conversion.
					dict.Add((string)arr[i], i + 1);
				}
				foreach (XmlNode fileLoggerChannelNode in fileLoggerChannelListNodes)
				{
					string name = fileLoggerChannelNode.Attributes["Name"].Value;
					int sortOrder = -1;
					if (dict.ContainsKey(name))
					{
						sortOrder = dict[name];
					}
					// SetNamedItem replaces any existing SortOrder attribute rather than adding a
					// second one.
					XmlAttribute newatt = xDoc.CreateAttribute("SortOrder");
					newatt.Value = sortOrder.ToString();
					fileLoggerChannelNode.Attributes.SetNamedItem(newatt);
				}
			}
		}

		public void ConvertScadaComp(XmlDocument xdoc)
		{
			ConvertFileloggerComponent(xdoc, xdoc.DocumentElement, true);
			ConvertOcppClientComponent(xdoc, xdoc.DocumentElement, true);
		}
	}
}
