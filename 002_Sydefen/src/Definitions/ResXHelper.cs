using System;
using System.Resources;

namespace Sydefen.Definitions
{
    /// <summary>
    /// Fills text fields from resources while keeping their built-in text when the resources have
    /// none.
    /// </summary>
    public static class ResXHelper
    {
        /// <summary>
        /// Sets sValue to the resource text of sKey; leaves it as it is when the resource manager
        /// is missing, has no resources or no text for the key.
        /// </summary>
        public static void GetString(ResourceManager res, string sKey, ref string sValue)
        {
            if (res == null)
            {
                return;
            }
            try
            {
                string text = res.GetString(sKey);
                if (text != null)
                {
                    sValue = text;
                }
            }
            catch (MissingManifestResourceException)
            {
            }
        }
    }
}
