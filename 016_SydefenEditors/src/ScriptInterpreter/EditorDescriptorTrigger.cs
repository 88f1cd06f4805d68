/* Klasse zur Triggerkonfiguration */

using System;
using System.Text;
using System.Resources;
using Sydefen.Resources;
using Sydefen.Definitions;

namespace Sydefen.Editors.ScriptInterpreter
{
  public class EditorDescriptorTrigger : Sydefen.Editors.EditorDescriptorEnum
  {
    /// <summary>
    /// Display texts for the trigger modes; defaults that InitStaticStrings can replace from the
    /// LUA_TRIGGER_ resource keys.
    /// </summary>
    static string TRIGGER_INPUT = "Input Trigger";
    static string TRIGGER_CYCLIC = "Cyclic Trigger";
    static string TRIGGER_InNPUT_AND_CYCLIC = "Input and Cyclic Trigger";

    static void InitStaticStrings()
    {
      ResourceManager res_mgr = new ResourceManager("Sydefen.Resources.VisualRes",
          ResUtil.GetAssembly());
      ResXHelper.GetString(res_mgr, "LUA_TRIGGER_INPUT", ref TRIGGER_INPUT);
      ResXHelper.GetString(res_mgr, "LUA_TRIGGER_CYCLIC", ref TRIGGER_CYCLIC);
      ResXHelper.GetString(res_mgr, "LUA_TRIGGER_InNPUT_AND_CYCLIC", ref TRIGGER_InNPUT_AND_CYCLIC);
    }

    /// <summary>
    /// Maps a display string to an enum value of PropertyType. Null stays null and non-strings are
    /// returned as they are. Without a TranslationTable, the string comes back unparsed.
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
        // Insertion sort by translated text length, longest first; a value goes in before the
        // first entry whose text is equal or shorter.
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
        foreach (Enum i in list)
        {
          // The first equal text gives the enum name; otherwise the incoming string goes to
          // Enum.Parse directly, which also accepts numbers.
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
          // Parse failures are traced and replaced by the enum's numeric value 0.
          SimpleTrace.Error(ex.ToString());
          value = Enum.Parse(PropertyType, "0");
        }
      }
      return value;
    }

    /// <summary>
    /// Loads the localized texts once, before any instance or static member is used.
    /// </summary>
    static EditorDescriptorTrigger()
    {
      InitStaticStrings();
    }

    protected override void Initialize(Type AType, object value, object data)
    {
      // Caller-supplied data wins; otherwise the three trigger texts are passed in the order
      // input, cyclic, both.
      if (data == null)
        data = new string[] { TRIGGER_INPUT, 
                              TRIGGER_CYCLIC,
                              TRIGGER_InNPUT_AND_CYCLIC };
      base.Initialize(AType, value, data);
    }
  }
}
