/*
 * Edits the number of serial stop bits, one or two, as a choice list, and turns a chosen display
 * text back into the edited enum member.
 */
using System;

namespace Sydefen.Editors.Modbus
{
  public class EditorDescriptorStopBits : EditorDescriptorEnum
  {
    private static string STOP_BITS_1 = "1";
    private static string STOP_BITS_2 = "2";

    private static void InitStaticStrings()
    {
    }

    #region Constructors

    static EditorDescriptorStopBits()
    {
      // setzt statische Inhalte
      InitStaticStrings();
    }

    /// <summary>
    /// Builds a member list ordered by descending TranslationTable text length, then takes the name
    /// of the first member whose text equals the input. For example, with two one-character texts
    /// the second member is inserted ahead of the first, since neither is longer. An exact match
    /// still selects the right member, and unmatched input is parsed as written.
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
          // The enum value 0 is the fallback when parsing fails.
          value = Enum.Parse(this.PropertyType, "0");
        }
      }
      return value;
    }

    protected override void Initialize(System.Type AType, object value, object data)
    {
      // The default one and two choices apply only when no data is passed.
      if (data == null)
      {
        data = new string[] {
          STOP_BITS_1
        , STOP_BITS_2
       };
      }
      base.Initialize(AType, value, data);
    }
    #endregion

  }
}
