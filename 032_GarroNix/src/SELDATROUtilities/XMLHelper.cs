using System.Xml;
using System.Collections;

namespace GarroNix.SELDATROUtilities
{
	public sealed class XMLHelper
	{
		public XMLHelper()
		{
		}

		/// <summary>
		/// Searches direct children first, then descends depth-first into each child in turn. A
		/// direct child therefore wins over a deeper node with the same name. Returns null when
		/// nothing matches.
		/// </summary>
		public static XmlNode FindChildByName(XmlNode node, string nodeName)
			{
			XmlNodeList childNodes = node.ChildNodes;
			IEnumerator enumerator = childNodes.GetEnumerator();
			XmlNode retNode = null;

			while(enumerator.MoveNext() == true)
			{
				XmlNode childNode = (XmlNode)enumerator.Current;
										// check if this is what we are looking for
				if(childNode.Name == nodeName)
					return childNode;
			}

			// retNode is never assigned, so this branch always runs after the direct scan fails.
			if(retNode == null)
				{
					// reset and iterate whole to the bottom of hierarchy
				enumerator.Reset();
				while(enumerator.MoveNext() == true)
					{
					XmlNode childNode = (XmlNode)enumerator.Current;

					XmlNode found = FindChildByName(childNode, nodeName);
					if(found != null)
						return found;
					}
				}

			return null;
			}
	}
}
