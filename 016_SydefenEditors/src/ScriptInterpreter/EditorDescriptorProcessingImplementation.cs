/* Klasse zur Präsentaion aller Prozessierungsmethoden */

using System;
using System.Text;
using System.Resources;
using Sydefen.Resources;
using Sydefen.Definitions;

namespace Sydefen.Editors.ScriptInterpreter
{
  public class EditorDescriptorProcessingImplementation : Sydefen.Editors.EditorDescriptorEnum
  {
    /// <summary>
    /// Display texts for the three processing choices; the initializers are defaults that
    /// InitStaticStrings may replace, via the ref arguments, with text from the VisualRes
    /// resources.
    /// </summary>
    static string PROCESSING_DIRECT = "PROCESSING_DIRECT";
    static string PROCESSING_THREAD = "PROCESSING_THREAD";
    static string PROCESSING_TASK = "PROCESSING_TASK";

    static void InitStaticStrings()
    {
      ResourceManager res_mgr = new ResourceManager("Sydefen.Resources.VisualRes",
          ResUtil.GetAssembly());
      ResXHelper.GetString(res_mgr, "PROCESSING_DIRECT", ref PROCESSING_DIRECT);
      ResXHelper.GetString(res_mgr, "PROCESSING_THREAD", ref PROCESSING_THREAD);
      ResXHelper.GetString(res_mgr, "PROCESSING_TASK", ref PROCESSING_TASK);
    }

    /// <summary>
    /// Turns a display string back into an enum value of PropertyType. Null stays null, non-strings
    /// pass through, and with no TranslationTable the string is returned unparsed.
    /// </summary>
    protected override object ConvertValue(object value)
    {
      if (value == null)
        return null;
      if (!(value is string))
        return value;

      if (TranslationTable != null)
      {
        string symbol = (string)value;
        System.Collections.ArrayList list = new System.Collections.ArrayList();
        // Orders enum values by descending length of their translated text: each value goes before
        // the first entry whose text is not longer, so among equal lengths a later value comes
        // first.
        foreach (Enum i in Enum.GetValues(PropertyType))
        {
          int j = 0;
          while (j < list.Count && ((string)TranslationTable[list[j]]).Length > ((string)TranslationTable[i]).Length)
            j++;
          if (j >= list.Count)
            list.Add(i);
          else
            list.Insert(j, i);
        }
        // The first exact text match supplies the enum name; without a match the raw string itself
        // is parsed, as a name or a number.
        foreach (Enum i in list)
        {
          string s = (string)TranslationTable[i];
          if (s == (string)value)
          {
            symbol = i.ToString();
            break;
          }
        }
        try
        {
          value = Enum.Parse(PropertyType, symbol);
        }
        catch (Exception ex)
        {
          SimpleTrace.Error(ex.ToString());
          // On a parse failure the error is traced and the value with numeric 0 is used.
          value = Enum.Parse(PropertyType, "0");
        }
      }
      return value;
    }

    /// <summary>
    /// Runs once, before the type is first used, so the texts are loaded before Initialize reads
    /// them.
    /// </summary>
    static EditorDescriptorProcessingImplementation()
    {
      InitStaticStrings();
    }

    protected override void Initialize(Type AType, object value, object data)
    {
      // Only null data gets the default list, in the order direct, thread, task.
      if (data == null)
        data = new string[] { PROCESSING_DIRECT, PROCESSING_THREAD, PROCESSING_TASK };
      base.Initialize(AType, value, data);
    }
  }
}
