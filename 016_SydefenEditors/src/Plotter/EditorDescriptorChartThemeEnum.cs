/*
 * Provides a property-grid enum editor for chart themes that shows localized theme names instead
 * of raw enum member names. The static constructor fills seven display strings before any instance
 * exists. Initialize hands those strings to the base editor when the caller gives no data of its
 * own. ConvertValue maps an edited display string back to an enum value through the inherited
 * TranslationTable.
 */
using Sydefen.Definitions;
using System;
using System.Collections;
using System.Data;
using System.Drawing.Design;
using System.Resources;

namespace Sydefen.Editors.Plotter
{
  public class EditorDescriptorChartThemeEnum : EditorDescriptorEnum
  {
    /// <summary>
    /// Display texts for the seven themes, shared by all instances and filled once by the static
    /// constructor.
    /// </summary>
    static private string PLOTTER_CHARTTHEME_BLACKSTEEL;
    static private string PLOTTER_CHARTTHEME_BRIGHTSPARK;
    static private string PLOTTER_CHARTTHEME_CHROME;
    static private string PLOTTER_CHARTTHEME_ELECTRIC;
    static private string PLOTTER_CHARTTHEME_EXPRESSIONDARK;
    static private string PLOTTER_CHARTTHEME_EXPRESSIONLIGHT;
    static private string PLOTTER_CHARTTHEME_OSCILLOSCOPE;
    static private void InitStaticStrings()
    {
      // Loads the texts from the VisualRes resource set, passing each field by ref to the lookup
      // helper.
      ResourceManager rm = new ResourceManager("Sydefen.Resources.VisualRes", Sydefen.Resources.ResUtil.GetAssembly());
      ResXHelper.GetString(rm, "PLOTTER_CHARTTHEME_BLACKSTEEL", ref PLOTTER_CHARTTHEME_BLACKSTEEL);
      ResXHelper.GetString(rm, "PLOTTER_CHARTTHEME_BRIGHTSPARK", ref PLOTTER_CHARTTHEME_BRIGHTSPARK);
      ResXHelper.GetString(rm, "PLOTTER_CHARTTHEME_CHROME", ref PLOTTER_CHARTTHEME_CHROME);
      ResXHelper.GetString(rm, "PLOTTER_CHARTTHEME_ELECTRIC", ref PLOTTER_CHARTTHEME_ELECTRIC);
      ResXHelper.GetString(rm, "PLOTTER_CHARTTHEME_EXPRESSIONDARK", ref PLOTTER_CHARTTHEME_EXPRESSIONDARK);
      ResXHelper.GetString(rm, "PLOTTER_CHARTTHEME_EXPRESSIONLIGHT", ref PLOTTER_CHARTTHEME_EXPRESSIONLIGHT);
      ResXHelper.GetString(rm, "PLOTTER_CHARTTHEME_OSCILLOSCOPE", ref PLOTTER_CHARTTHEME_OSCILLOSCOPE);
    }
    static EditorDescriptorChartThemeEnum()
    {
      // English defaults come first so a field still has text if the resource lookup leaves it
      // unchanged.
      PLOTTER_CHARTTHEME_BLACKSTEEL = "Black Steel";
      PLOTTER_CHARTTHEME_BRIGHTSPARK = "Bright Spark";
      PLOTTER_CHARTTHEME_CHROME = "Chrome";
      PLOTTER_CHARTTHEME_ELECTRIC = "Electric";
      PLOTTER_CHARTTHEME_EXPRESSIONDARK = "Expression Dark";
      PLOTTER_CHARTTHEME_EXPRESSIONLIGHT = "Expression Light";
      PLOTTER_CHARTTHEME_OSCILLOSCOPE = "Oscilloscope";
      InitStaticStrings();
    }
    protected override object ConvertValue(object value)
    {
      // Null passes through, and non-string values are returned as they are.
      if (value == null)
      {
        return null;
      }
      if (!(value is string))
      { // only string value has to be translated
        return value;
      }
      // With no TranslationTable, a string value is returned unchanged rather than parsed.
      if (TranslationTable != null)
      {
        string key = (string)value;
        ArrayList keys = new ArrayList();
        
        // Orders the members so that longer translated texts come first.
        foreach (Enum aKey in Enum.GetValues(PropertyType))
        {
          int index = 0;
          while ((index < keys.Count) && ((string)TranslationTable[keys[index]]).Length > ((string)TranslationTable[aKey]).Length)
          {
            index++;
          }
          if (index >= keys.Count)
          {
            keys.Add(aKey);
          }
          else
          {
            keys.Insert(index, aKey);
          }
        }
        // Finds the first member whose translated text equals the value exactly, for example
        // "Chrome". With no match, the raw string is kept as the key, so a member name or a number
        // string can still parse.
        foreach (Enum aKey in keys)
        {
          string v = (string)TranslationTable[aKey];
          if (v == (string)value)
          {
            key = aKey.ToString();
            break;
          }
        }
        try 
        {
          value = Enum.Parse(PropertyType, key);
        }
        catch (Exception ex)
        {
          SimpleTrace.Error(ex.ToString());
          // If the key does not parse, the error is traced and the member with value 0 is used.
          value = Enum.Parse(PropertyType, "0");
        }
      }
      return value;
    }
    
    protected override void Initialize(Type AType, object value, object data)
    {
      if (data == null)
      {
        // Array order is the order of the themes passed to the base editor.
        data = new string[] { PLOTTER_CHARTTHEME_BLACKSTEEL, PLOTTER_CHARTTHEME_BRIGHTSPARK,
                              PLOTTER_CHARTTHEME_CHROME, PLOTTER_CHARTTHEME_ELECTRIC,
                              PLOTTER_CHARTTHEME_EXPRESSIONDARK, PLOTTER_CHARTTHEME_EXPRESSIONLIGHT,
                              PLOTTER_CHARTTHEME_OSCILLOSCOPE };
      }
      base.Initialize(AType, value, data);
    }
  }
}
