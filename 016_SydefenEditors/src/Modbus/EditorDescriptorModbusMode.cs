/*
 * Edits a Modbus serial mode, RTU or ASCII, as a localized choice list, and maps a chosen display
 * text back to a member of the edited enum type.
 */
using System;

namespace Sydefen.Editors.Modbus
{
  public class EditorDescriptorModbusMode : EditorDescriptorEnum
  {
    private static string MODE_RTU = "RTU";
    private static string MODE_ASCII = "ASCII";

    /// <summary>
    /// Each literal is the fallback passed by reference to ResXHelper.GetString, which may
    /// overwrite it from the VisualRes resources; the static constructor runs this once per type
    /// before first use.
    /// </summary>
    private static void InitStaticStrings()
    {
      System.Resources.ResourceManager rm = new System.Resources.ResourceManager("Sydefen.Resources.VisualRes",
                                                                                  Sydefen.Resources.ResUtil.GetAssembly());
      Sydefen.Definitions.ResXHelper.GetString(rm, "MODBUS_MODE_RTU", ref MODE_RTU);
      Sydefen.Definitions.ResXHelper.GetString(rm, "MODBUS_MODE_ASCII", ref MODE_ASCII);
    }

    #region Constructors

    static EditorDescriptorModbusMode()
    {
      // setzt statische Inhalte
      InitStaticStrings();
    }

    /// <summary>
    /// Null returns null and non-string values pass through. A string is matched exactly against
    /// each member's TranslationTable text, visited longest text first. A match swaps in the member
    /// name; otherwise the input is parsed as given. For example, if a member's text is "RTU",
    /// input "RTU" yields that member's name and then the member itself.
    /// </summary>
    protected override object ConvertValue(object value)
    {
      if (value == null)
        return null;
      if (!(value is string))
        return value;

      //Hole Übersetzung sortiert nach Textlänge
      if (this.TranslationTable != null)
      {
        string newVal = (string)value;
        System.Collections.ArrayList ReverseSortedTranslationTable = new System.Collections.ArrayList();
        foreach (Enum en in Enum.GetValues(this.PropertyType))
        {
          int i = 0;
          while (i < ReverseSortedTranslationTable.Count && ((string)this.TranslationTable[ReverseSortedTranslationTable[i]]).Length > ((string)this.TranslationTable[en]).Length)
            i++;
          if (i >= ReverseSortedTranslationTable.Count)
            ReverseSortedTranslationTable.Add(en);
          else
            ReverseSortedTranslationTable.Insert(i, en);
        }
        foreach (Enum en in ReverseSortedTranslationTable)
        {
          string test = (string)this.TranslationTable[en];
          if (test == (string)value)
          {
            newVal = en.ToString();
            break;
          }
        }
        try
        {
          value = Enum.Parse(this.PropertyType, newVal);
        }
        catch (Exception e)
        {
          Sydefen.Definitions.SimpleTrace.Error(e.ToString());
          // On parse failure, the value becomes the enum value 0 after the error is logged.
          value = Enum.Parse(this.PropertyType, "0");
        }
      }
      return value;
    }

    protected override void Initialize(System.Type AType, object value, object data)
    {
      if (data == null)
      {
        data = new string[] {
          MODE_RTU
         ,MODE_ASCII
        };
      }
      base.Initialize(AType, value, data);
    }
    #endregion

  }
}
