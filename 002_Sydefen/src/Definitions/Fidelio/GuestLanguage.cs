using System.Globalization;

namespace Sydefen.Definitions.Fidelio
{
    /// <summary>
    /// A guest's language as the hotel system codes it (GL field: EA English, GE German, FR French,
    /// IT Italian, SP Spanish, JA Japanese).
    /// </summary>
    public class GuestLanguage
    {
        public string _language;

        public GuestLanguage(string language)
        {
            _language = language;
        }

        /// <summary>
        /// The culture of the language code; the invariant culture for a code not known here.
        /// </summary>
        public CultureInfo GetLanguage()
        {
            switch ((_language ?? "").Trim().ToUpperInvariant())
            {
                case "EA":
                    return CultureInfo.GetCultureInfo("en-GB");
                case "GE":
                    return CultureInfo.GetCultureInfo("de-DE");
                case "FR":
                    return CultureInfo.GetCultureInfo("fr-FR");
                case "IT":
                    return CultureInfo.GetCultureInfo("it-IT");
                case "SP":
                    return CultureInfo.GetCultureInfo("es-ES");
                case "JA":
                    return CultureInfo.GetCultureInfo("ja-JP");
                default:
                    return CultureInfo.InvariantCulture;
            }
        }

        public override string ToString()
        {
            return _language;
        }
    }
}
