/*
 * Turns device XML replies into simple structures: a flat name-to-text dictionary built from a
 * reply's root and its direct children, and a preset list built from a node's children. Both
 * swallow every exception and return what was collected up to that point, so malformed input
 * yields an empty or partial result rather than an error.
 */
using System.Collections.Generic;
using System.Xml;
using Sydefen.ComponentUtils.BoseSoundTouch.FunctionGroups.Control;

namespace Sydefen.ComponentUtils.BoseSoundTouch
{
    #region BoseSoundTouchCommon

    static class BoseSoundTouchCommon
    {
        /// <summary>
        /// Keys are element names for inner text and "element | attribute" for attribute values;
        /// for &lt;volume id="7"&gt;&lt;actualvolume&gt;20&lt;/actualvolume&gt;&lt;/volume&gt; this
        /// gives volume=20, volume | id=7 and actualvolume=20.
        /// </summary>
        public static Dictionary<string, string> GetResponseList(string response)
        {
            Dictionary<string, string> list = new Dictionary<string, string>();
            try
            {
                XmlDocument xml = new XmlDocument();
                xml.LoadXml(response);
                XmlElement roots = xml.DocumentElement;
                list.Add(roots.Name, roots.InnerText);
                if (roots.Attributes != null)
                {
                    foreach (XmlAttribute attribut in roots.Attributes)
                    {
                        string name = roots.Name + " | " + attribut.Name;
                        if (!list.ContainsKey(name))
                            list.Add(name, attribut.Value);
                    }
                }
                if (roots.HasChildNodes)
                {
                    foreach (XmlNode node in roots.ChildNodes)
                    {
                        if (node.Attributes != null)
                        {
                            foreach (XmlAttribute attribut in node.Attributes)
                            {
                                string name = node.Name + " | " + attribut.Name;
                                if (!list.ContainsKey(name))
                                    list.Add(name, attribut.Value);
                            }
                        }
                        // Only the first occurrence of a key is kept, so among repeated child
                        // elements with the same name only the first one's values count.
                        if (!list.ContainsKey(node.Name))
                            list.Add(node.Name, node.InnerText);
                    }
                }
            }
            catch { }
            return list;
        }

        /// <summary>
        /// Passes every child node, whatever its name, to Preset.Parse and adds the result as is; a
        /// null node or a throwing parse ends the loop and returns the presets gathered so far.
        /// </summary>
        public static List<Preset> ParsePresets(XmlNode node)
        {
            List<Preset> presets = new List<Preset>();
            try
            {
                if (node.HasChildNodes)
                {
                    foreach (XmlNode n in node.ChildNodes)
                    {
                        Preset p = Preset.Parse(n);
                        presets.Add(p);
                    }
                }
            }
            catch { }
            return presets;
        }

    }
    #endregion
}
