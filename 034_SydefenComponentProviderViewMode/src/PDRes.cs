/*
 * Looks up display names and descriptions for properties in the PDRes resource table of the
 * executing assembly. The ResourceManager is created on first use and then reused. Each lookup
 * builds a key from the internal property name and returns what GetString gives for the current UI
 * culture, which is null when the key is absent.
 */
using System.Reflection;
using System.Resources;

namespace Sydefen.ComponentProvider.ViewModelVisible
{
    public class PDRes
    {
        private static ResourceManager _PPDRes = null;

        public PDRes()
        {
        }

        static ResourceManager Singleton
        {
            get

            {
                if (_PPDRes == null)
                {
                    Assembly _a = System.Reflection.Assembly.GetExecutingAssembly();
                    _PPDRes = new ResourceManager("Sydefen.ComponentProvider.ViewModelVisible.PDRes", _a);
                }
                return _PPDRes;
            }
        }

        public static string GetPropertyName(string sPropertyInternalName)
        {
            // The key is the internal name plus a suffix, so "Url" becomes "Url.Name" here and
            // "Url.Description" in the method below.
            string sResName = sPropertyInternalName + ".Name";
            return Singleton.GetString(sResName);
        }

        public static string GetPropertyDescription(string sPropertyInternalName)
        {
            string sResName = sPropertyInternalName + ".Description";
            return Singleton.GetString(sResName);
        }

    }
}
