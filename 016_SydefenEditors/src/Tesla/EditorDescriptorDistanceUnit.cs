/*
 * Supplies an enum editor descriptor whose choices are two distance-unit strings, which are set at
 * type initialization and then passed to a resource lookup. Initialize offers those strings as
 * default data, and ConvertValue turns an edited display string back into an enum value of
 * PropertyType through TranslationTable.
 */
using System;
using System.Linq;
using System.Resources;
using System.Text;
using Sydefen.Definitions;


namespace Sydefen.Editors.Tesla
{
  public class EditorDescriptorDistanceUnit : EditorDescriptorEnum
  {
    private static string KILOMETER;
    private static string MILES;

    private static void InitStaticStrings()
    {
      var res = new ResourceManager("Sydefen.Resources.VisualRes", Sydefen.Resources.ResUtil.GetAssembly());
      ResXHelper.GetString(res, "TESLA_DISTANCE_UNIT_KILIMETER", ref KILOMETER);
      ResXHelper.GetString(res, "TESLA_DISTANCE_UNIT_MILES", ref MILES);
    }

    static EditorDescriptorDistanceUnit()
    {
      // Defaults are assigned before the lookup receives these fields by reference.
      KILOMETER = "KILOMETER";
      MILES = "MILES";
      InitStaticStrings();
    }

    protected override object ConvertValue(object value)
    {
      if (value == null) return null;

      if (!(value is string)) return value;

      if (TranslationTable != null)
      {
        var aTmp = (string)value;
        var alStrings = new System.Collections.ArrayList();
        foreach (Enum v in Enum.GetValues(PropertyType))
        {
          int i = 0;
          while (i < alStrings.Count && ((string)TranslationTable[alStrings[i]]).Length > ((string)TranslationTable[v]).Length) i++;
          if (i >= alStrings.Count) alStrings.Add(v);
          else alStrings.Insert(i, v);
        }

        foreach (Enum v in alStrings)
        {
          string key = (string)TranslationTable[v];
          if (key == (string)value)
          {
            // The first exact match wins; if none matches, the raw string is parsed as an enum
            // name.
            aTmp = v.ToString();
            break;
          }
        }

        try
        {
          value = Enum.Parse(PropertyType, aTmp);
        }
        catch (Exception exc)
        {
          SimpleTrace.Error(exc.ToString());
          // Numeric text parses to the enum value 0.
          value = Enum.Parse(PropertyType, "0");
        }
      }
      return value;
    }

    protected override void Initialize(Type AType, object value, object data)
    {
      if (data == null) data = new string[] { KILOMETER, MILES };
      base.Initialize(AType, value, data);
    }

    public EditorDescriptorDistanceUnit() : base() { }
  }
}
