/*
 * Offers the Modbus serial baud rates 2400 to 115200 as the choices of an enum editor, and turns a
 * picked display string back into a member of the edited enum type.
 */
using System;

namespace Sydefen.Editors.Modbus
{
  public class EditorDescriptorModbusBaudRates : EditorDescriptorEnum
  {
    /// <summary>
    /// Display texts for the default choice list, in ascending order.
    /// </summary>
    static private string BAUD2400 = "2400";
    static private string BAUD4800 = "4800";
    static private string BAUD9600 = "9600";
    static private string BAUD19200 = "19200";
    static private string BAUD38400 = "38400";
    static private string BAUD57600 = "57600";
    static private string BAUD115200 = "115200";

    private static void InitStaticStrings()
    {
    }

    #region Constructors

    static EditorDescriptorModbusBaudRates()
    {
      // setzt statische Inhalte
      InitStaticStrings();
    }

    /// <summary>
    /// Null stays null and non-strings pass through. Otherwise members are ordered by descending
    /// length of their TranslationTable text. The first member whose text equals the input gives
    /// its member name, and that name is parsed; with no match, the input itself is parsed as a
    /// name or number. Every member needs a text in the table, or reading its Length throws.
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
        // A failed parse is logged and replaced by the enum value 0, which Enum.Parse accepts as a
        // numeric string.
        try
        {
          value = Enum.Parse(this.PropertyType, newVal);
        }
        catch (Exception e)
        {
          Sydefen.Definitions.SimpleTrace.Error(e.ToString());
          value = Enum.Parse(this.PropertyType, "0");
        }
      }
      return value;
    }

    protected override void Initialize(System.Type AType, object value, object data)
    {
      // Caller-supplied choices take precedence; the seven rates are only the default.
      if (data == null)
      {
        data = new string[] {
          BAUD2400
        , BAUD4800
        , BAUD9600
        , BAUD19200
        , BAUD38400
        , BAUD57600
        , BAUD115200
        };
      }
      base.Initialize(AType, value, data);
    }
    #endregion

  }
}
