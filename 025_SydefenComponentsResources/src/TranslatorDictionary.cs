using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Threading;
using System.Globalization;
using Sydefen.Definitions;
using Sydefen.Definitions.Paths;
using TranslatorDictionaryDef = Sydefen.Definitions.TranslatorDictionary.TranslatorDictionaryDef;

namespace Sydefen.Components.Resources
{
    // a DefaultLanguage-XML-file must be deployed for each new/added language!

    public class TranslatorDictionary
    {
        /// <summary>
        /// Initialze
        /// </summary>
        public static void Initialze()
        {
            // Unlike the field initializer, this does not lower-case the tag, so the culture code
            // may keep its mixed case after this call.
            _CurrentCultureCode = Thread.CurrentThread.CurrentCulture.IetfLanguageTag;
            // wichtig: BE-Komponenten dürfen CurrentUICulture nicht verwenden !!!!
        }

        /// <summary>
        /// Copy the deployed language files into the translation folder
        /// </summary>
        public static void CopyDeployedLanguageFiles()
        {
            try
            {
                var deployedLanguageFileDir = AppDomain.CurrentDomain.BaseDirectory;
                var translationLocalAppDataDir = PathDef.TranslationFolder;
                foreach (string dlf in _DeployedLanguageFiles)
                {
                    // A shipped file is copied only if neither it nor an underscore-prefixed copy
                    // exists in the translation folder, so edited files are never overwritten.
                    if ((!File.Exists(Path.Combine(translationLocalAppDataDir, dlf))) &&
                        (!File.Exists(Path.Combine(translationLocalAppDataDir, "_" + dlf))) && 
                        (File.Exists(Path.Combine(deployedLanguageFileDir, "Translation", dlf))))
                        File.Copy(Path.Combine(deployedLanguageFileDir, "Translation", dlf), Path.Combine(translationLocalAppDataDir, dlf));
                }
            }
            catch (Exception ex)
            {
                // A failed copy aborts the remaining files but is only traced.
                SimpleTrace.DebugError(ex.ToString());
            }
            return;
        }

        /// <summary>
        /// Property AvailableLanguagesList
        /// </summary>
        public static List<string> AvailableLanguagesList
        {
            get
            {
                return _AvailableLanguagesList;
            }
        }


        /// <summary>
        /// Property DeployedLanguageFiles
        /// </summary>
        public static List<string> DeployedLanguageFiles
        {
            get
            {
                return _DeployedLanguageFiles;
            }
        }


        /// <summary>
        /// Add an available Language to the List
        /// </summary>
        /// <param name="CultureCode"></param>
        public static void AddAvailableLanguage(string CultureCode)
        {
            // No duplicate check; repeated codes appear more than once.
            _AvailableLanguagesList.Add(CultureCode);
        }


        /// <summary>
        /// Language Changed Delegatte Event to trigger UI-Refreh for TranslatorControls
        /// </summary>
        /// <param name="CurrentCultureCode"></param>
        public delegate void LanguageChangedDelegate(string CurrentCultureCode);

        /// <summary>
        /// Event for Language Changing
        /// </summary>
        public static event LanguageChangedDelegate OnLanguageChanged;

        /// <summary>
        /// LanguageChanged-Method fires the OnLanguageChanged-Event with a new CultureCode
        /// </summary>
        public static void LanguageChanged(string NewCultureCode)
        {
            // With no subscriber the whole change is skipped: culture code, thread culture and
            // cache stay unchanged.
            if (OnLanguageChanged != null)
            {
                // The code is set before the cache reload so dictionaries rebuilt by listeners
                // read the new language.
                CurrentCultureCode = NewCultureCode;

                // Throws for an unknown culture name before the cache is cleared or listeners are
                // told.
                SetCurrentCulture(NewCultureCode);
                ResourceCache.Instance.Reload();

                OnLanguageChanged(NewCultureCode);
            }
        }

        /// <summary>
        /// Property CurrentCultureCode
        /// </summary>
        public static string CurrentCultureCode
        {
            get
            {
                return _CurrentCultureCode;
            }
            set
            {
                _CurrentCultureCode = value;
            }
        }

        /// <summary>
        /// Property XMLExtension
        /// </summary>
        public static string XMLExtension
        {
            get { return _XMLExtension; }
            set
            {
                _XMLExtension = value;
            }
        }

        /// <summary>
        /// Property XMLPath
        /// </summary>
        public static string XMLPath
        {
            get
            {
                return _XMLAppLocalizationPath;
            }
            set
            {
                _XMLAppLocalizationPath = value;
            }
        }

        /// <summary>
        /// Property XMLComponentSectionName
        /// </summary>
        public static string XMLComponentSectionName
        {
            get
            {
                return _XMLComponentSectionName;
            }
            set
            {
                _XMLComponentSectionName = value;
            }
        }

        /// <summary>
        /// Get a Dictionary<string,string> with all elements of a requested ComponentType from XMLLocalizationData
        /// </summary>
        /// <param name="ComponentTyp"></param>
        /// <returns></returns>
        public static Dictionary<string, string> GetTranslationDictionaryFromXML(string ComponentTyp)
        {
            var emptyTranslationDictionary = new Dictionary<string, string>();

            var defaultTranslationDictionary = new Dictionary<string, string>();


            try
            {
                // Built-in languages take precedence over any file on disk; the path is used only
                // for other languages.
                string fileName = GetFullPathOfLanguageFile(CurrentCultureCode);

                if (TranslatorDictionaryDef.DefaultLanguagesList.Contains(CurrentCultureCode))
                {

                    // Every descendant under the component element becomes a key; a duplicate
                    // element name throws and lands in the catch below. Line breaks are stripped
                    // from values.
                    defaultTranslationDictionary = XElement.Parse(DefaultLanguageResources.GetResourceTextFile(CurrentCultureCode + ".xml")).Element(_XMLComponentSectionName).Elements(ComponentTyp)
                                                           .Descendants().Select(el => el).ToDictionary(d => d.Name.LocalName, d => d.Value.Replace("\n", ""));
                }
                else if (File.Exists(fileName))
                {
                    defaultTranslationDictionary = XElement.Load(fileName).Element(_XMLComponentSectionName).Elements(ComponentTyp)
                                                           .Descendants().Select(el => el).ToDictionary(d => d.Name.LocalName, d => d.Value.Replace("\n", ""));
                }
                else
                {
                    // no XMLFileFound => loading resource-cache !!!

                    defaultTranslationDictionary = XElement.Parse(DefaultLanguageResources.GetResourceTextFile(_DefaultCultureCode + ".xml")).Element(_XMLComponentSectionName).Elements(ComponentTyp)
                                                           .Descendants().Select(el => el).ToDictionary(d => d.Name.LocalName, d => d.Value.Replace("\n", ""));

                    // Side effect: a language with no file switches the current culture code back
                    // to the fallback for all later lookups.
                    _CurrentCultureCode = _DefaultCultureCode;
                }
            }
            catch (Exception ex)
            {
                // try to get the variables without ComponentName framework -> e.g. Translation Tool

                defaultTranslationDictionary = XElement.Parse(DefaultLanguageResources.GetResourceTextFile(_DefaultCultureCode + ".xml")).Elements(ComponentTyp)
                                                           .Descendants().Select(el => el).ToDictionary(d => d.Name.LocalName, d => d.Value.Replace("\n", ""));
                // The fallback here reads the component directly under the root, for documents
                // without the COMPONENTS section; if this parse also throws, the exception leaves
                // the method.
                _CurrentCultureCode = _DefaultCultureCode;
                SimpleTrace.Error(ex.ToString());
            }

            return defaultTranslationDictionary;
        }

        /// <summary>
        /// Set current CultureInfo
        /// </summary>
        /// <param name="CultureCode"></param>
        public static void SetCurrentCulture(string CultureCode)
        {
            // Set the current language;
            Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo(CultureCode);
            // wichtig: BE-Komponenten dürfen CurrentUICulture nicht verwenden !!!!
        }

        /// <summary>
        /// CreateFileNameForLanguageFile
        /// </summary>
        /// <param name="CultureCode"></param>
        /// <returns></returns>
        public static string GetFullPathOfLanguageFile(string CultureCode)
        {
            // For "fr-fr" with the default extension this yields "fr-fr.xml".
            string filename = String.Format("{0}{1}{2}", CultureCode, ".", _XMLExtension);

            return Path.Combine(_XMLAppLocalizationPath, filename);
        }

        /// <summary>
        /// CreateFileNameForCustomVariableFile
        /// </summary>
        /// <param name="CultureCode"></param>
        /// <returns></returns>
        public static string GetFullPathOfCustomVariableFile(string CultureCode)
        {
            string filename = String.Format("{0}{1}{2}", CultureCode, ".", _XMLExtension);

            // Kundenspezifische Variablen in ProjectPath hinterlegen!!
            return Path.Combine(_XMLProjectCustomVariablePath, filename);
        }

        // ProjectPath für CustomVariablenXmlFile
        public static string _XMLProjectCustomVariablePath = PathDef.ProjectCustomVariablePath;

        /// <summary>
        /// Set AvailableLanguageList
        /// </summary>
        /// <param name="AvailableLanguages"></param>
        public static void SetAvailableLanguages(List<string> AvailableLanguages)
        {
            // Clear List to Ensure all needed entries@start are present
            _AvailableLanguagesList.Clear();

            try
            {
                // A null list still ends with only the two fallback entries, added in finally.
                if (AvailableLanguages != null)
                {
                    // Loop through the list of AvailableLanguages
                    foreach (string lang in AvailableLanguages)
                    {
                        // ignore all fallback values (default language and de-de)
                        if (lang.ToLower() != _DefaultCultureCode && lang.ToLower() != "de-de")
                        {
                            // Codes are stored lower-case; the fallback and "de-de" are skipped
                            // here so each appears exactly once, at the end.
                            _AvailableLanguagesList.Add(lang.ToLower());
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                var errExceptionInfoString = ex.ToString();
                // The finally block still runs on this return, so the fallback entries are always
                // appended.
                return;
            }
            finally
            {
                // do this at end to ensure default valus are present
                _AvailableLanguagesList.Add(_DefaultCultureCode);
                _AvailableLanguagesList.Add("de-de");
            }
        }


        /// <summary>
        /// Get the value of a custom variable for a specific language
        /// </summary>
        /// <param name="VariableName"></param>
        /// <param name="CultureCode"></param>
        /// <returns></returns>
        public static string GetProjectCustomVariable(string VariableName, string CultureCode)
        {

            // set default return value
            string ReturnValue = VariableName;

            // get customvariable xml file name
            string _XMLCustomVariableFileName = GetFullPathOfCustomVariableFile(CultureCode);

            // Matches elements by their Key attribute; an element without Key throws, and the
            // catch then returns the variable name.
            List<string> elementValues = null;

            try
            {
                // load the desired resource file
                if (File.Exists(_XMLCustomVariableFileName))
                {
                    // get customvariable element text
                    elementValues = XElement.Load(_XMLCustomVariableFileName).Element(_XMLCustomVariableSectionName)
                        .Descendants().Where(el => el.Attribute("Key").Value == VariableName).Select(el => el.Value).ToList();
                                                         
                    // return value found in file
                    if (elementValues.Count() > 0)
                    {
                        // With several matches, the first in document order wins.
                        ReturnValue = elementValues[0].ToString();

                    }
                }

                // return value
                return ReturnValue;
            }
            catch (Exception ex)
            {
                // get exception info
                var exceptionInfoString = ex.ToString();

                // return value
                return ReturnValue;
            }
        }





        private static string _DefaultCultureCode = TranslatorDictionaryDef.FallBackDefaultLanguage;
        private static string _XMLExtension = "xml";
        /// <summary>
        /// Default folder for per-language files: the translation folder that CopyDeployedLanguageFiles
        /// fills; XMLPath may replace it.
        /// </summary>
        private static string _XMLAppLocalizationPath = PathDef.TranslationFolder;

        private static string _XMLComponentSectionName = "COMPONENTS";
        private static string _XMLCustomVariableSectionName = "CUSTOMVARIABLES";

        private static List<string> _AvailableLanguagesList = new List<string>();
        private static List<string> _DeployedLanguageFiles = new List<string>() {
                                                                                 "el-gr.xml",
                                                                                 "es-es.xml",
                                                                                 "fi-fi.xml",
                                                                                 "fr-fr.xml",
                                                                                 "hi-in.xml",
                                                                                 "hu-hu.xml",
                                                                                 "it-it.xml",
                                                                                 "nl-nl.xml"                                                                                 
                                                                               };
        /// <summary>
        /// Read once at type load from the thread culture, lower-cased to match file names such as
        /// "fr-fr.xml".
        /// </summary>
        private static string _CurrentCultureCode = Thread.CurrentThread.CurrentCulture.IetfLanguageTag.ToLower();
    }
}
