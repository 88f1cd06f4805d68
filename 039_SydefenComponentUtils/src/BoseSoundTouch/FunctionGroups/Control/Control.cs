/*
 * Turns XML nodes into plain objects: Time reads a play position and its total length, and
 * ZoneInfo reads a zone master and its list of members.
 */
using System.Collections.Generic;
using System.Xml;

namespace Sydefen.ComponentUtils.BoseSoundTouch.FunctionGroups.Control
{
    public class Time
    {
        public int TotalPlayed = 0;
        public int Length = 0;
        
        /// <summary>
        /// For &lt;time total="240"&gt;35&lt;/time&gt; Length is 240 and TotalPlayed 35; a missing
        /// or non-numeric value leaves 0, since int.TryParse writes 0 on failure.
        /// </summary>
        static public Time Parse(XmlNode node)
        {
            Time time = new Time();
            if(node.Attributes != null)
            {
                foreach (XmlAttribute attribute in node.Attributes)
                {
                    if(attribute.Name == "total")
                    {
                        int.TryParse(attribute.Value, out time.Length);
                    }
                }
            }
            int.TryParse(node.InnerText, out time.TotalPlayed); 

            return time;
        }
    }

    public class ZoneInfo
    {
        public string Master;
        public List<MemberItem> Members = null;

        /// <summary>
        /// After Parse, Members is always a new list, empty when there are no children; every child
        /// node, text nodes included, goes to MemberItem.Parse, and Master stays null without a
        /// master attribute.
        /// </summary>
        static public ZoneInfo Parse(XmlNode node)
        {
            ZoneInfo zoneInfo = new ZoneInfo();
            if(node.Attributes != null)
            {
                foreach (XmlAttribute attribute in node.Attributes)
                {
                    if(attribute.Name == "master")
                        zoneInfo.Master = attribute.Value;
                }
            }
            zoneInfo.Members = new List<MemberItem>();
            if (node.HasChildNodes)
            {
                foreach (XmlNode child in node.ChildNodes)
                {
                    zoneInfo.Members.Add(MemberItem.Parse(child));
                }
            }
            return zoneInfo;
        }

    }
}
