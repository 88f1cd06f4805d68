using System;
using System.IO;
using System.Reflection;
using Sydefen.Definitions;

namespace Sydefen.Components.Resources
{
    /// <summary>
    /// Reads XML text embedded in this assembly under the "Sydefen.Components.Resources.Resources."
    /// prefix, so "en-us.xml" is looked up as "Sydefen.Components.Resources.Resources.en-us.xml".
    /// </summary>
    public class DefaultLanguageResources
    {
        /// <summary>
        /// Get ResourceTextFile from Compiled files
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static string GetResourceTextFile(string filename)
        {
            string result = string.Empty;

            // Any failure, including a missing resource, is traced and yields an empty string
            // rather than an exception.
            try
            {
                using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Sydefen.Components.Resources.Resources." + filename))
                {
                    using (StreamReader sr = new StreamReader(stream))
                    {
                        result = sr.ReadToEnd();
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            return result;
        }
    }
}
