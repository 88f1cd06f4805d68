/*
 * Maps three localized send-trigger labels to values of the enum in PropertyType. The static
 * constructor loads the labels once from resources. Initialize supplies them as editor data when
 * the caller gives none. ConvertValue turns a chosen label string back into its enum value.
 */
using System;
using System.Collections;
using System.Resources;
using Sydefen.Definitions;
using Sydefen.Resources;

namespace Sydefen.Editors.RichText
{
  public class RichTextSendTriggerEditorDescriptor : EditorDescriptorEnum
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
    /// Runs once before the class is first used, so every instance shares the same loaded strings.
    /// </summary>
    static RichTextSendTriggerEditorDescriptor()
    {
      InitStaticStrings();
    }

    protected override object ConvertValue(object value)
    {
      if (value == null)
        return null;
      // Values that are not strings are returned unchanged.
      if ((value is String) == false)
        return value;
      if (this.TranslationTable != null)
      {
        string myValue = (string)value;
        ArrayList sortedEnums = new ArrayList();
        // This is an insertion sort by descending translation length: lengths 5, 9 and 7 end up
        // ordered 9, 7, 5. A value whose translation is as long as one already placed goes before
        // it, so among identical labels the later enum value matches first.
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
          // Only an exact match counts. With no match, myValue keeps the raw string, which
          // Enum.Parse then reads as an enum name or number.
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
          // If parsing fails, the result falls back to the enum value whose number is 0.
          value = Enum.Parse(PropertyType, "0");
        }
      }
      return value;
    }

    protected override void Initialize(Type AType, object value, object data)
    {
      if (data == null)
      {
        // Data passed in by the caller is kept; only a null gets the resource labels.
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
