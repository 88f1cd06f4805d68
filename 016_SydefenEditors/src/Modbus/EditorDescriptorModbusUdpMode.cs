/*
 * Edits a Modbus-over-UDP transport mode as a localized choice list, and maps a chosen display
 * text back to the edited enum member. Three texts are resolved from resources, while the default
 * choice list holds only the plain UDP entry.
 */
using System;

namespace Sydefen.Editors.Modbus
{
  public class EditorDescriptorModbusUdpMode : EditorDescriptorEnum
  {
    /// <summary>
    /// MODE_UDP shares the MODBUS_IP_MODE_UDP resource key with the TCP mode editor's UDP text.
    /// </summary>
    private static string MODE_UDP = "UDP_IP";
    private static string MODE_RTU_OVER_UDP = "RTU_OVER_UDP";
    private static string MODE_ASCII_OVER_UDP = "ASCII_OVER_UDP";

    private static void InitStaticStrings()
    {
      System.Resources.ResourceManager rm = new System.Resources.ResourceManager("Sydefen.Resources.VisualRes",
                                                                                  Sydefen.Resources.ResUtil.GetAssembly());
      Sydefen.Definitions.ResXHelper.GetString(rm, "MODBUS_IP_MODE_UDP", ref MODE_UDP);
      Sydefen.Definitions.ResXHelper.GetString(rm, "MODBUS_IP_MODE_RTU_OVER_UDP", ref MODE_RTU_OVER_UDP);
      Sydefen.Definitions.ResXHelper.GetString(rm, "MODBUS_IP_MODE_ASCII_OVER_UDP", ref MODE_ASCII_OVER_UDP);
    }

    #region Constructors

    static EditorDescriptorModbusUdpMode()
    {
      // setzt statische Inhalte
      InitStaticStrings();
    }

    /// <summary>
    /// Returns null for null and passes non-strings through. A string is compared exactly with each
    /// member's TranslationTable text, longest first, and the first equal one is replaced by its
    /// member name before Enum.Parse. An input with no matching text is parsed as written, so an
    /// enum member name or a number also works.
    /// </summary>
    protected override object ConvertValue(object value)
    {
      if (value == null)
        return null;
      if (!(value is string))
        return value;

      //Hole Übersetzung sortiert nach Textlänge
      if (TranslationTable != null)
      {
        string newVal = (string)value;
        System.Collections.ArrayList ReverseSortedTranslationTable = new System.Collections.ArrayList();
        foreach (Enum en in Enum.GetValues(PropertyType))
        {
          int i = 0;
          while (i < ReverseSortedTranslationTable.Count && ((string)TranslationTable[ReverseSortedTranslationTable[i]]).Length > ((string)TranslationTable[en]).Length)
            i++;
          if (i >= ReverseSortedTranslationTable.Count)
            ReverseSortedTranslationTable.Add(en);
          else
            ReverseSortedTranslationTable.Insert(i, en);
        }
        foreach (Enum en in ReverseSortedTranslationTable)
        {
          string test = (string)TranslationTable[en];
          if (test == (string)value)
          {
            newVal = en.ToString();
            break;
          }
        }
        try
        {
          value = Enum.Parse(PropertyType, newVal);
        }
        catch (Exception e)
        {
          Sydefen.Definitions.SimpleTrace.Error(e.ToString());
          value = Enum.Parse(PropertyType, "0");
        }
      }
      return value;
    }

    protected override void Initialize(System.Type AType, object value, object data)
    {
      // Data from the caller replaces the one-entry default list entirely.
      if (data == null)
      {
        data = new string[] {
          MODE_UDP
        };
      }
      base.Initialize(AType, value, data);
    }
    #endregion

  }
}
