using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using Sydefen.Definitions.Paths;

namespace Sydefen.Definitions.CustomVariables
{
    /// <summary>
    /// The project's custom variables (texts by key, one file a culture: &lt;culture&gt;.xml in
    /// PathDef.ProjectCustomVariablePath, CUSTOMVARIABLES elements with a Key attribute) of the current
    /// culture, read again when the culture changes or the editor changed the files. A missing or
    /// unreadable file leaves no variables.
    /// </summary>
    public sealed class CustomVariablesCache
    {
        private static readonly CustomVariablesCache _Singleton = new CustomVariablesCache();

        private readonly object _Lock = new object();
        private Dictionary<string, string> _Variables = new Dictionary<string, string>();
        private int _CurrentLCID = CultureInfo.CurrentUICulture.LCID;

        private CustomVariablesCache()
        {
        }

        public static CustomVariablesCache Singleton
        {
            get { return _Singleton; }
        }

        public void SetCurrentCultureAndReloadCustomVariables(int lcid)
        {
            lock (_Lock)
            {
                _CurrentLCID = lcid;
            }
            Reload();
        }

        public void Reload()
        {
            Dictionary<string, string> variables = new Dictionary<string, string>();
            try
            {
                string file = Path.Combine(PathDef.ProjectCustomVariablePath, CultureInfo.GetCultureInfo(_CurrentLCID).Name.ToLower() + ".xml");
                if (File.Exists(file))
                {
                    XElement section = XElement.Load(file).Element("CUSTOMVARIABLES");
                    if (section != null)
                    {
                        foreach (XElement variable in section.Descendants())
                        {
                            string key = (string)variable.Attribute("Key");
                            if (key != null && !variables.ContainsKey(key))
                            {
                                variables.Add(key, variable.Value);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Custom variables not read: " + ex.Message);
            }
            lock (_Lock)
            {
                _Variables = variables;
            }
        }
    }
}
