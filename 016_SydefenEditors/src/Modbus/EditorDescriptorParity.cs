/*
 * Edits a serial parity setting, none, even or odd, as a localized choice list, and converts a
 * chosen display text back to the edited enum member.
 */
using System;

namespace Sydefen.Editors.Modbus
{
  public class EditorDescriptorParity : EditorDescriptorEnum
  {
    private static string PARITY_NONE = "NONE";
    private static string PARITY_EVEN = "EVEN";
    private static string PARITY_ODD = "ODD";

    /// <summary>
    /// Called once from the static constructor; each ref literal serves as the fallback if
    /// ResXHelper.GetString does not replace it from VisualRes.
    /// </summary>
    private static void InitStaticStrings()
    {
      System.Resources.ResourceManager rm = new System.Resources.ResourceManager("Sydefen.Resources.VisualRes",
                                                                                  Sydefen.Resources.ResUtil.GetAssembly());
      Sydefen.Definitions.ResXHelper.GetString(rm, "PARITY_NONE", ref PARITY_NONE);
      Sydefen.Definitions.ResXHelper.GetString(rm, "PARITY_EVEN", ref PARITY_EVEN);
      Sydefen.Definitions.ResXHelper.GetString(rm, "PARITY_ODD", ref PARITY_ODD);
    }

    #region Constructors

    static EditorDescriptorParity()
    {
      // setzt statische Inhalte
      InitStaticStrings();
    }

    /// <summary>
    /// A non-null string is resolved against TranslationTable: members are sorted by descending
    /// text length, the first whose text equals the input supplies its name, and that name is
    /// parsed. For example, an input equal to one member's text becomes that member, while an input
    /// matching no text is parsed as is. Each member must have a table entry, because a missing one
    /// makes the length comparison throw.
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
          // A parse failure is traced as an error and yields the enum value 0.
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
          PARITY_NONE
        , PARITY_EVEN
        , PARITY_ODD
        };
      }
      base.Initialize(AType, value, data);
    }
    #endregion

  }
}
