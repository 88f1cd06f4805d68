namespace Sydefen.Resources
{
    /// <summary>
    /// Texts of the components' properties and shared properties (names, descriptions, suffixes
    /// of dynamic shared properties), looked up by key in the embedded "Sydefen.Resources.PDRes"
    /// table.
    /// </summary>
    public class PDRes
    {
        private static System.Resources.ResourceManager _PDRes;

        public PDRes()
        {
        }

        public static System.Resources.ResourceManager Singleton
        {
            get
            {
                if (_PDRes == null)
                {
                    System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
                    _PDRes = new System.Resources.ResourceManager("Sydefen.Resources.PDRes", assembly);
                }
                return _PDRes;
            }
        }

        /// <summary>
        /// The text of the key.
        /// </summary>
        public static string GetString(string sKey)
        {
            return Singleton.GetString(sKey);
        }
    }
}
