using System;
using Sydefen.Definitions;
using System.Xml;

namespace Sydefen.Utils.DataFilter
{
	/// <summary>
	/// String filter with an xml expression
	/// </summary>
	public class FilterXml : IFilter
	{
		/// <summary>
		/// document to parse
		/// </summary>
		public string Document
		{
			get{return _Document;}
			set{_Document=value;}
		}
		/// <summary>
		/// Filter expression
		/// </summary>
		public string FilterPattern
		{
			get{return _FilterPattern;}
			set{_FilterPattern=value;}
		}
		string _Document = string.Empty;
		string _FilterPattern = string.Empty;

		/// <summary>
		/// ctor
		/// </summary>
		public FilterXml()
		{
		}
		public string GetValue()
		{
			string sRet = null;
			try
			{
				XmlDocument doc = new XmlDocument();
				// No external entities or DTDs are fetched while loading.
				doc.XmlResolver = null;
				doc.LoadXml(Document);
				// FilterPattern is an XPath; only the first matching node is used, and its
				// InnerText joins all descendant text.
				XmlNode n = doc.SelectSingleNode(FilterPattern);
				if(n!=null)
				{
					sRet = n.InnerText;
				}
			}
			catch(Exception e)
			{
				SimpleTrace.Error(e.ToString());
			}
			// Null when no node matches or the XML or XPath is invalid.
			return sRet;
		}
	}
}
