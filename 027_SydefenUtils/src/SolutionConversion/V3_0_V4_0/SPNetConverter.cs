/*
 * Gives every NET element in a net XML file a Name child and records the highest net id on the
 * root element. Convert returns quietly when the file does not exist. Otherwise it loads the file,
 * lets ConvertNets walk all NET nodes while tracking the largest NETID through a ref argument,
 * adds a MaxNetId attribute to the document element and saves the file over itself.
 */
using System;
using System.Linq;
using System.Xml;
using System.IO;
using Sydefen.Definitions;

namespace Sydefen.Utils.SolutionConversion.V3_0_V4_0
{
    public class SPNetConverter
    {
        public void Convert(string NetFile)
        {
            if (!File.Exists(NetFile))
            {
                return;
            }

            XmlDocument xdoc = new XmlDocument();
            xdoc.Load(NetFile);

            XmlNodeList nodesNet = xdoc.SelectNodes("//NET");
            // Starting at zero means a file with no NET elements gets MaxNetId="0".
            uint uMaxNetId = 0;
            ConvertNets(nodesNet, ref uMaxNetId);

            XmlElement root = xdoc.DocumentElement;
            XmlAttribute attr = root.OwnerDocument.CreateAttribute("MaxNetId");
            attr.Value = uMaxNetId.ToString();
            root.Attributes.Append(attr);

            xdoc.Save(NetFile);
        }

        private void ConvertNets(XmlNodeList nodes, ref uint MaxId)
        {
            foreach (XmlNode node in nodes)
            {
                XmlNode netIdNode = node.SelectSingleNode("NETID");
                // A NET without a NETID child, or with non-numeric or negative text, throws here;
                // nothing in this class catches it, so the file is not saved.
                uint NetId = uint.Parse(netIdNode.InnerText);

                // remember id for next net
                if (NetId > MaxId)
                    MaxId = NetId;

                // create new Name element
                string NetName = CommonDef.GetNetName(NetId);
                XmlNode nameNode = node.OwnerDocument.CreateNode(XmlNodeType.Element, "Name", null);
                nameNode.InnerText = NetName;

                // insert new element after NETID
                node.InsertAfter(nameNode, netIdNode);
            }
        }
    }
}
