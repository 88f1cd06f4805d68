/*
 * Converts between the three localized send-trigger labels and the enum in PropertyType for the
 * text-edit editor. The labels are read once from resources when the type is first used.
 * Initialize passes them as the default editor data, and ConvertValue resolves a selected label
 * string to its enum value.
 */
using System;
using System.Collections;
using System.Resources;
using Sydefen.Definitions;
using Sydefen.Resources;

namespace Sydefen.Editors.SydefenTextEdit
{
  public class TextEditSendTriggerEditorDescriptor : EditorDescriptorEnum
  {
    static string SEND_IF_ON_REVEIVED = "";
    static string SEND_IF_OFF_REVEIVED = "";
    static string SEND_IF_ON_OR_OFF_REVEIVED = "";
    static private void InitStaticStrings()
    {
      ResourceManager resEditor = new ResourceManager("Sydefen.Resources.VisualRes", ResUtil.GetAssembly());
      ResXHelper.GetString(resEditor, "SEND_IF_ON_REVEIVED", ref SEND_IF_ON_REVEIVED);
      ResXHelper.GetString(resEditor, "SEND_IF_OFF_REVEIVED", ref SEND_IF_OFF_REVEIVED);
      ResXHelper.GetString(resEditor, "SEND_IF_ON_OR_OFF_REVEIVED", ref SEND_IF_ON_OR_OFF_REVEIVED);
    }

    /// <summary>
    /// The static constructor fills the three shared label fields once for all instances.
    /// </summary>
    static TextEditSendTriggerEditorDescriptor()
    {
      InitStaticStrings();
    }

    protected override object ConvertValue(object value)
    {
      if (value == null)
        return null;
      // Anything already not a string, such as an enum value, is passed through as is.
      if ((value is String) == false)
        return value;
      if (this.TranslationTable != null)
      {
        string myValue = (string)value;
        ArrayList sortedEnums = new ArrayList();
        // Keeps sortedEnums ordered longest translation first. Translations of lengths 4, 8 and 6
        // come out as 8, 6, 4. An equal-length newcomer is inserted ahead of the existing one, so
        // a later enum value wins over an earlier one with the same label.
        foreach (Enum enumElem in Enum.GetValues(PropertyType))
        {
          // ordering by size of translation string
          int i = 0;
          while ((i < sortedEnums.Count) &&
                        (((string)TranslationTable[sortedEnums[i]]).Length >
                         ((string)TranslationTable[enumElem]).Length))
            ++i;
          if (i >= sortedEnums.Count)
          {
            sortedEnums.Add(enumElem);
          }
          else
          {
            sortedEnums.Insert(i, enumElem);
          }
        }

        foreach (Enum x in sortedEnums)
        {
          string Translation = (string)TranslationTable[x];
          // The label must match exactly. Otherwise myValue stays the input text and is parsed as
          // an enum name or number.
          if (Translation == (string)value)
          {
            myValue = x.ToString();
            break;
          }
        }

        try
        {
          value = Enum.Parse(PropertyType, myValue);
        }
        catch (Exception ex)
        {
          SimpleTrace.Error($"{ex}");
          // A failed parse is logged as an error, and the enum value numbered 0 is used instead.
          value = Enum.Parse(PropertyType, "0");
        }
      }
      return value;
    }

    protected override void Initialize(Type AType, object value, object data)
    {
      // Only a null data argument is replaced, so a caller's own labels take precedence.
      if (data == null)
      {
        data = new string[] {
          SEND_IF_ON_REVEIVED,
          SEND_IF_OFF_REVEIVED,
          SEND_IF_ON_OR_OFF_REVEIVED
        };
      }
      base.Initialize(AType, value, data);
    }
  }
}
