using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using Sydefen.Definitions.Paths;

namespace Sydefen.Definitions.CustomVariables
{
    /// <summary>
    /// The customer's own variables of the current language: the VARIABLE entries (Key, text) of
    /// the CUSTOMVARIABLES section of the language's file ("xx-yy.xml") in Folder. The translation
    /// editor reloads it after changing the files, a language switch of the views chooses the
    /// language.
    /// </summary>
    public class CustomVariablesCache
    {
        #region Attributes
        private static readonly CustomVariablesCache _Singleton = new CustomVariablesCache();
        private readonly Dictionary<string, string> _Variables = new Dictionary<string, string>();
        private readonly object _Lock = new object();
        private int _LCID = CultureInfo.CurrentUICulture.LCID;
        #endregion Attributes

        #region Properties
        public static CustomVariablesCache Singleton
        {
            get { return _Singleton; }
        }

        /// <summary>
        /// Folder of the language files.
        /// </summary>
        public string Folder { get; set; } = PathDef.ProjectCustomVariablePath;
        #endregion Properties

        #region Methods
        /// <summary>
        /// The text of a variable in the current language; the key itself if it has none.
        /// </summary>
        public string GetValue(string sKey)
        {
            lock (_Lock)
            {
                string sValue;
                return _Variables.TryGetValue(sKey, out sValue) ? sValue : sKey;
            }
        }

        public void SetCurrentCultureAndReloadCustomVariables(int LCID)
        {
            _LCID = LCID;
            Reload();
        }

        /// <summary>
        /// Reads the variables of the current language again; none if its file is missing or
        /// unreadable (traced).
        /// </summary>
        public void Reload()
        {
            Dictionary<string, string> variables = new Dictionary<string, string>();
            try
            {
                string sFile = Path.Combine(Folder, CultureInfo.GetCultureInfo(_LCID).Name.ToLowerInvariant() + ".xml");
                XElement section = File.Exists(sFile) ? XElement.Load(sFile).Element("CUSTOMVARIABLES") : null;
                if (section != null)
                {
                    foreach (XElement variable in section.Elements())
                    {
                        string sKey = (string)variable.Attribute("Key");
                        if (sKey != null)
                        {
                            variables[sKey] = variable.Value;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning("Custom variables not read: " + ex.Message);
            }
            lock (_Lock)
            {
                _Variables.Clear();
                foreach (KeyValuePair<string, string> kv in variables)
                {
                    _Variables.Add(kv.Key, kv.Value);
                }
            }
        }
        #endregion Methods
    }
}
