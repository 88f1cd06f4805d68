/*
 * Maps localized display strings for byte-divide ordering back to enum values. A static
 * constructor loads three strings, IN_ORDER, FIRST_OFF and FIRST_ON, from the VisualRes resources.
 * Initialize passes them to the base enum descriptor when no data is given. ConvertValue turns a
 * display string from the editor into an enum value, using the base TranslationTable.
 */
using System;
using Sydefen.Definitions;

namespace Sydefen.Editors.ByteDivide
{
  public class EditorDescriptorOrder : EditorDescriptorEnum
  {
    private static string ORDER_INORDER = "IN_ORDER";
    private static string ORDER_FIRSTOFF = "FIRST_OFF";
    private static string ORDER_FIRSTON = "FIRST_ON";

    static EditorDescriptorOrder()
    {
      InitStaticStrings();
    }

    private static void InitStaticStrings()
    {
      System.Resources.ResourceManager manager = new System.Resources.ResourceManager("Sydefen.Resources.VisualRes", Resources.ResUtil.GetAssembly());
      ResXHelper.GetString(manager, "ORDER_INORDER", ref ORDER_INORDER);
      ResXHelper.GetString(manager, "ORDER_FIRSTOFF", ref ORDER_FIRSTOFF);
      ResXHelper.GetString(manager, "ORDER_FIRSTON", ref ORDER_FIRSTON);
    }
    protected override object ConvertValue(object value)
    {
      if (value == null)
      {
        return null;
      }
      else if (!(value is string))
      {
        // Values that are already non-string, for example an enum, pass through unconverted.
        return value;
      }

      if (TranslationTable != null)
      {
        string valueString = (string)value;
        System.Collections.ArrayList sortedValues = new System.Collections.ArrayList();
        // Insertion sort by descending translation length; an entry goes before the first entry
        // whose text is not longer. For lengths 5, 8, 3 the order becomes 8, 5, 3.
        foreach (Enum entry in Enum.GetValues(PropertyType))
        {
          int pos = 0;
          while (pos < sortedValues.Count && ((string)TranslationTable[sortedValues[pos]]).Length > ((string)TranslationTable[entry]).Length)
          {
            pos++;
          }
          if (pos >= sortedValues.Count)
          {
            sortedValues.Add(entry);
          }
          else
          {
            sortedValues.Insert(pos, entry);
          }
        }
        foreach (Enum entry in sortedValues)
        {
          string tr = (string)TranslationTable[entry];
          if (tr == (string)value)
          {
            // On an exact match the enum name replaces the display text; with no match the
            // original string is parsed as given.
            valueString = entry.ToString();
            break;
          }
        }

        try
        {
          value = Enum.Parse(PropertyType, valueString);
        }
        catch(Exception ex)
        {
          SimpleTrace.Error(ex.ToString());
          // An unparsable string falls back to the enum value 0.
          value = Enum.Parse(PropertyType, "0");
        }
      }
      return value;
    }

    protected override void Initialize(System.Type AType, object value, object data)
    {
      if(data == null)
      {
        data = new string[] { ORDER_INORDER, ORDER_FIRSTOFF, ORDER_FIRSTON };
      }
      base.Initialize(AType, value, data);
    }
  }
}
