/*
 * Looks up localized property names and descriptions in the resource set
 * "Sydefen.ComponentProvider.Descriptions.PDRes" of the assembly that contains this class. The
 * ResourceManager is created on first use and reused for every later lookup.
 */
using System.ComponentModel;
using Sydefen.Resources.PropertyGroup;
using Sydefen.Editors;
using System.Resources;

namespace Sydefen.ComponentProvider.Descriptions
{
    public partial class PDRes
    {
        public PDRes()
        {
        }




        private static ResourceManager _PPDRes;
        private static ResourceManager Singleton
        {
            get
            {
                if (_PPDRes == null)
                {
                    System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();

                    _PPDRes = new ResourceManager("Sydefen.ComponentProvider.Descriptions.PDRes", assembly);
                }
                return _PPDRes;
            }
        }

        /// <summary>
        /// Appends ".Name" to the key, so "SydefenPage.Width" reads "SydefenPage.Width.Name".
        /// ResourceManager.GetString returns null when the key is absent.
        /// </summary>
        public static string GetPropertyName(string sPropertyInternalName)
        {
            string sLookupName = sPropertyInternalName + ".Name";
            return Singleton.GetString(sLookupName);
        }
        public static string GetPropertyDescription(string sPropertyInternalName)
        {
            string sLookupName = sPropertyInternalName + ".Description";
            return Singleton.GetString(sLookupName);
        }



    }
}
