/*
 * Loads Document as XML and returns the inner text of the first node selected by FilterPattern,
 * used as an XPath expression. It returns null when no node matches or when loading or selecting
 * throws, and the error is traced.
 */
using System;
using System.Xml;
using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.Components.MultiIO
{
   public class MultiIOFilterXml : IMultiIOFilter
   {
		#region IMultiIOFilter Members

        public String Document
        {
         	get
            {
               return _Document;
            }
            set
            {
					_Document = value;
            }
        }

        public String FilterPattern
        {
         	get
           	{
					return _FilterPattern;
            }
            set
            {
					_FilterPattern = value;
            }
        }
		#endregion

		private string _Document = string.Empty;
			
      private string _FilterPattern = string.Empty;
				
      public MultiIOFilterXml()
      {
      }

      public string GetValue()
      {
			// define return value
         string returnValue = null;

			try
			{
				// create xml document with xml help file contents
				XmlDocument doc = new XmlDocument();
				// Without a resolver, external resources such as DTDs are not fetched while the
				// document is loaded.
				doc.XmlResolver = null;
				doc.LoadXml(Document);

				// select from filter pattern node value
				XmlNode node = doc.SelectSingleNode(FilterPattern);
				if (node != null)
				{
					// InnerText joins the text of all descendant nodes, so selecting an element
					// with children returns their combined text.
					returnValue = node.InnerText;
				}
			}catch(Exception ex)
			{
            // Malformed XML, a null Document or an invalid XPath expression lands here and gives
            // null.
            SimpleTrace.Error(ex.ToString());
			}

			return returnValue;
      }
   }   
}
