/*
 * Edits a Modbus-over-IP transport mode as a localized choice list, and converts a chosen display
 * text back into the edited enum member. Four texts are loaded from resources, but the default
 * choice list offers three of them: TCP/IP, RTU over TCP and ASCII over TCP.
 */
using System;

namespace Sydefen.Editors.Modbus
{
  public class EditorDescriptorModbusTcpMode : EditorDescriptorEnum
  {
    private static string MODE_TCP_IP= "TCP_IP";
    private static string MODE_RTU_OVER_TCP = "RTU_OVER_TCP";
    private static string MODE_ASCII_OVER_TCP = "ASCII_OVER_TCP";
    private static string MODE_UDP_IP = "UDP_IP";

    /// <summary>
    /// Looks up localized texts once, from the static constructor; a literal stays in effect
    /// wherever ResXHelper.GetString leaves the ref argument unchanged.
    /// </summary>
    private static void InitStaticStrings()
    {
      System.Resources.ResourceManager rm = new System.Resources.ResourceManager("Sydefen.Resources.VisualRes",
                                                                                  Sydefen.Resources.ResUtil.GetAssembly());
      Sydefen.Definitions.ResXHelper.GetString(rm, "MODBUS_IP_MODE_TCP", ref MODE_TCP_IP);
      Sydefen.Definitions.ResXHelper.GetString(rm, "MODBUS_IP_MODE_RTU_OVER_TCP", ref MODE_RTU_OVER_TCP);
      Sydefen.Definitions.ResXHelper.GetString(rm, "MODBUS_IP_MODE_ASCII_OVER_TCP", ref MODE_ASCII_OVER_TCP);
      Sydefen.Definitions.ResXHelper.GetString(rm, "MODBUS_IP_MODE_UDP", ref MODE_UDP_IP);
    }

    #region Constructors

    static EditorDescriptorModbusTcpMode()
    {
      // setzt statische Inhalte
      InitStaticStrings();
    }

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
        // Insertion sort by descending text length: each member goes before the first entry whose
        // text is not longer. For example, texts of lengths 6, 12 and 14 arriving in that order
        // end as 14, 12, 6. With two equal lengths the later member goes first, so it wins if both
        // texts are equal.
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
          // Falls back to the enum value 0 when neither the member name nor the raw input can be
          // parsed.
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
          MODE_TCP_IP
        , MODE_RTU_OVER_TCP
        , MODE_ASCII_OVER_TCP
        };
      }
      base.Initialize(AType, value, data);
    }
    #endregion

  }
}
