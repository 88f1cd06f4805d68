/*
 * An enum editor for the marquee direction that offers four localized labels as display texts and
 * converts a chosen label back into the enum member. The labels are loaded once in the static
 * constructor from the VisualRes resources and fill the base class's data when the caller passes
 * none.
 */
using System;
using System.Collections;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;
using Sydefen.Resources;

namespace Sydefen.Editors.MarqueeText
{
  public class EditorDescriptorMarqueeDirection : EditorDescriptorEnum
  {
    #region Translation

    /// <summary>
    /// These English texts are initial values that InitStaticStrings passes by reference for the
    /// resource lookup to overwrite.
    /// </summary>
    private static string MARQUEE_DIRECTION_LEFT_TO_RIGHT = "Left to Right";
    private static string MARQUEE_DIRECTION_RIGHT_TO_LEFT = "Right to Left";
    private static string MARQUEE_DIRECTION_TOP_TO_BOTTOM = "Top to Bottom";
    private static string MARQUEE_DIRECTION_BOTTOM_TO_TOP = "Bottom to Top";

    private static void InitStaticStrings()
    {
      //get ressource keys
      System.Resources.ResourceManager res_man = new System.Resources.ResourceManager("Sydefen.Resources.VisualRes", ResUtil.GetAssembly());

      ResXHelper.GetString(res_man, "MARQUEE_DIRECTION_LEFT_TO_RIGHT", ref MARQUEE_DIRECTION_LEFT_TO_RIGHT);
      ResXHelper.GetString(res_man, "MARQUEE_DIRECTION_RIGHT_TO_LEFT", ref MARQUEE_DIRECTION_RIGHT_TO_LEFT);
      ResXHelper.GetString(res_man, "MARQUEE_DIRECTION_TOP_TO_BOTTOM", ref MARQUEE_DIRECTION_TOP_TO_BOTTOM);
      ResXHelper.GetString(res_man, "MARQUEE_DIRECTION_BOTTOM_TO_TOP", ref MARQUEE_DIRECTION_BOTTOM_TO_TOP);
    }

    static EditorDescriptorMarqueeDirection()
    {
      InitStaticStrings();
    }

    #endregion

    /// <summary>
    /// Null stays null and non-strings pass through unchanged. A string is matched exactly against
    /// the translation table's texts. The keys are first ordered by text length, longest first; an
    /// equal-length key is inserted ahead of the earlier ones, so among duplicate texts the longest
    /// and latest wins. When no text matches, the input itself is parsed as a member name or
    /// number. If parsing fails, the error is logged and "0" is parsed instead, giving the enum
    /// value zero.
    /// </summary>
    protected override object ConvertValue(object value)
    {
      if (value == null)
      {
        return null;
      }

      if (!(value is string))
      {
        return value;
      }

      //Translation table
      if (TranslationTable != null)
      {
        string enumValue = (string)value;
        ArrayList sortedList = new ArrayList();
        foreach (Enum key in Enum.GetValues(PropertyType))
        {
          //Elemente nach Textlaenge absteigend sortiert in Liste einfügen
          int index = 0;
          while (index < sortedList.Count)
          {
            if (((string)TranslationTable[sortedList[index]]).Length <= ((string)TranslationTable[key]).Length)
            {
              break;
            }
            index++;
          }
          if (index >= sortedList.Count)
          {
            sortedList.Add(key);
          }
          else
          {
            sortedList.Insert(index, key);
          }
        }

        foreach (Enum enumKey in sortedList)
        {
          string transValue = (string)TranslationTable[enumKey];
          if (transValue == (string)value)
          {
            enumValue = enumKey.ToString();
            break;
          }
        }

        try
        {
          value = Enum.Parse(PropertyType, enumValue);
        }
        catch (Exception exc)
        {
          SimpleTrace.Error(exc.ToString());
          value = Enum.Parse(PropertyType, "0");
        }
      }

      return value;
    }

    /// <summary>
    /// When data is null, the four labels are passed to the base class in this fixed order.
    /// </summary>
    protected override void Initialize(Type AType, object value, object data)
    {
      if (data == null)
      {
        data = new string[4] { MARQUEE_DIRECTION_LEFT_TO_RIGHT, MARQUEE_DIRECTION_RIGHT_TO_LEFT, MARQUEE_DIRECTION_TOP_TO_BOTTOM, MARQUEE_DIRECTION_BOTTOM_TO_TOP };
      }

      base.Initialize(AType, value, data);
    }
  }
}
