/*
 * Finds the user languages set up for the whole program by scanning the translation folder for
 * files whose names, without their extension, are valid culture names. It can count those
 * languages or list them, and ConfigTranslatorDictionary passes the list to TranslatorDictionary.
 */
using System;
using Sydefen.Components.Resources;
using Sydefen.Definitions;
using Sydefen.Definitions.Paths;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Sydefen.Utils.TranslationDictionaryHelper
{
  public static class TranslationDictionaryHelper
  {
    #region Static Methods

    public static bool IsValidCultureName(string cultureName)
    {
      bool valid = false;
      // GetCultureInfo throws for a name the runtime does not know; the exception is logged and
      // the name is reported invalid.
      try
      {
        CultureInfo ci = CultureInfo.GetCultureInfo(cultureName);
        valid = true;
      }
      catch (Exception ex)
      {
        SimpleTrace.DebugError(ex.ToString());
      }
      return valid;
    }

    public static int CountOfProgramwideConfiguredUserLanguages()
    {
      int retVal = 0;

      if (!Directory.Exists(PathDef.TranslationFolder))
      {
        return 0;
      }

      string[] filePaths = Directory.GetFiles(PathDef.TranslationFolder);
      foreach (string s in filePaths)
      {
        // For example, "de-DE.xml" counts as a language, while "readme.txt" is skipped because
        // "readme" is no culture name.
        if (IsValidCultureName(Path.GetFileNameWithoutExtension(s)))
        {
          retVal++;
        }
      }
      return retVal;
    }

    public static List<string> ProgramwideConfiguredUserLanguages()
    {
      List<string> languages = new List<string>();

      if (!Directory.Exists(PathDef.TranslationFolder))
      {
        // Unlike the count method, which returns 0 here, this returns null rather than an empty
        // list, and that null is what ConfigTranslatorDictionary passes on.
        return null;
      }

      string[] filePaths = Directory.GetFiles(PathDef.TranslationFolder);
      foreach (string s in filePaths)
      {
        if (IsValidCultureName(Path.GetFileNameWithoutExtension(s)))
        {
          languages.Add(Path.GetFileNameWithoutExtension(s));
        }
      }
      return languages;
    }

    public static void ConfigTranslatorDictionary()
    {
      TranslatorDictionary.SetAvailableLanguages(ProgramwideConfiguredUserLanguages());
    }

    #endregion

  }
}
