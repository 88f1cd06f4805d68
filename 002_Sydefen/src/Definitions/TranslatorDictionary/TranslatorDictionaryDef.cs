using System.Collections.Generic;

namespace Sydefen.Definitions.TranslatorDictionary
{
    /// <summary>
    /// Languages of the component texts. Codes are lower-case culture names, as the language files
    /// are named ("de-de.xml").
    /// </summary>
    public static class TranslatorDictionaryDef
    {
        /// <summary>
        /// Language used when the current culture has no texts.
        /// </summary>
        public const string FallBackDefaultLanguage = "en-us";

        /// <summary>
        /// Languages whose texts are built into the program (read from its resources, not from the
        /// translation folder).
        /// </summary>
        public static readonly List<string> DefaultLanguagesList = new List<string>() { FallBackDefaultLanguage, "de-de" };

        /// <summary>
        /// All languages the user can choose: the built-in ones and the shipped language files.
        /// </summary>
        public static readonly List<string> AvailableLanguagesList = new List<string>()
        {
            FallBackDefaultLanguage, "de-de", "el-gr", "es-es", "fi-fi", "fr-fr", "hi-in", "hu-hu", "it-it", "nl-nl"
        };
    }
}
