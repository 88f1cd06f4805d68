using System;
using System.Globalization;
using System.Resources;
using Sydefen.Resources.ValidationRules;

namespace Sydefen.Definitions.ValidationRules
{
    /// <summary>
    /// Texts of the range rules, from ValidationRulesRes; the key stands in when the resources
    /// hold no text for it.
    /// </summary>
    internal static class RangeValidationMessages
    {
        public static string Get(string sKey, CultureInfo culture, params object[] args)
        {
            string text = null;
            try
            {
                text = ValidationRulesRes.GetString(sKey, culture);
            }
            catch (MissingManifestResourceException)
            {
            }
            if (string.IsNullOrEmpty(text))
            {
                text = sKey;
            }
            return string.Format(culture, text, args);
        }
    }
}
