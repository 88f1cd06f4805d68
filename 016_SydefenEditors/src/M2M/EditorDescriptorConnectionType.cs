/*
 * Presents a connection-type enum property as localized display labels and turns a chosen label
 * back into the enum value. The static constructor loads the four labels from the VisualRes
 * resources once per type. Initialize supplies them as the default label data. ConvertValue maps
 * label text back to an enum member through TranslationTable, checking keys ordered by label
 * length.
 */
using System;
using Sydefen.Definitions;
using System.Resources;
using Sydefen.Resources;
using System.Collections;

namespace Sydefen.Editors.M2M
{
  public class EditorDescriptorConnectionType : EditorDescriptorEnum
  {
    static string Type_RTU = "Type_RTU";
    static string Type_TCP = "Type_TCP";
    static string Type_TCP_RTU = "Type_TCP_RTU";
    static string Type_UDP = "Type_UDP";

    static EditorDescriptorConnectionType()
    {
      InitStaticStrings();
    }

    static void InitStaticStrings()
    {
      ResourceManager rm = new ResourceManager("Sydefen.Resources.VisualRes", ResUtil.GetAssembly());
      // Each field starts with key-like text and goes by ref, so the helper can put the resource
      // string in its place.
      ResXHelper.GetString(rm, "M2M_Type_RTU", ref Type_RTU);

      ResXHelper.GetString(rm, "M2M_Type_TCP", ref Type_TCP);

      ResXHelper.GetString(rm, "M2M_Type_TCP_RTU", ref Type_TCP_RTU);

      ResXHelper.GetString(rm, "M2M_Type_UDP", ref Type_UDP);

    }

    protected override object ConvertValue(object value)
    {
      if (value == null)
        return null;
      if (!(value is string))
        return value;

      if (TranslationTable != null)
      {
        string sval = (string)value;
        ArrayList list = new ArrayList();
        foreach (Enum key in Enum.GetValues(PropertyType))
        {
          int i = 0;
          // Insertion sort by descending label length: a key goes before the first entry whose
          // label is no longer than its own.
          while ((i < list.Count) && (((string)TranslationTable[list[i]]).Length > ((string)TranslationTable[key]).Length))
            i++;
          if (i >= list.Count)
            list.Add(key);
          else
            list.Insert(i, key);
        }
        // The first exact match wins; if none matches, sval keeps the input text, so Enum.Parse
        // tries it as a member name or number.
        foreach (Enum key in list)
        {
          string enumvalue = (string)TranslationTable[key];
          if (enumvalue == (string)value)
          {
            sval = key.ToString();
            break;
          }
        }
        try
        {
          value = Enum.Parse(PropertyType, sval);
        }
        catch (Exception e)
        {
          SimpleTrace.Error(e.ToString());
          // Parsing "0" gives the member whose underlying value is zero.
          value = Enum.Parse(PropertyType, "0");
        }
      }
      return value;

    }

    protected override void Initialize(Type AType, object value, object data)
    {
      // These labels are used only when the caller passes no data of its own.
      if (data == null)
        data = new string[] { Type_RTU, Type_TCP, Type_TCP_RTU, Type_UDP };

      base.Initialize(AType, value, data);
    }

  }
}
