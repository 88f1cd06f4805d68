/*
 * Maps a controller UI style enum to and from its display names for an editor built on
 * EditorDescriptorEnum. A static constructor loads the names from the VisualRes resources into
 * static strings. Initialize hands these names to the base class as data when the caller gives
 * none. ConvertValue turns an edited string back into a value of PropertyType through
 * TranslationTable.
 */
using System;
using System.Collections;
using System.Resources;
using Sydefen.Editors.Data;
using Sydefen.Definitions;
using Sydefen.Resources;

namespace Sydefen.Editors.Controller
{
  public class EditorDescriptorControllerUiStyle : EditorDescriptorEnum
  {
	  #region static translation

	  /// <summary>
	  /// These are default display names; InitStaticStrings passes each one by ref, with its
	  /// resource key, to ResXHelper.GetString.
	  /// </summary>
	  private static string CONTROLLER_UISTYLE_NONE="Standard";
	  private static string CONTROLLER_WINDOW_STYLE="Jalousie";
    private static string CONTROLLER_WINDOW_FLIP_STYLE = "Jalousie Winkel";
    private static string CONTROLLER_WINDOW_SLIDER_STYLE = "Rolladen";
	  private static string CONTROLLER_LIGHTSLIDER_STYLE="Licht Slider";
    private static string CONTROLLER_LIGHTSLIDER_TICK_STYLE = "Licht Slider Ticks";
    private static string CONTROLLER_DARKSLIDER_STYLE = "Dunkler Slider";
    private static string CONTROLLER_DARKSLIDER_TICKS_STYLE = "Dunkler Slider Ticks";
	  private static string CONTROLLER_THERMOMETER_STYLE="Thermometer";
    private static string CONTROLLER_VOLUME_DISPLAY_STYLE = "Lautstärkeregler";
    private static string CONTROLLER_THERMOMETER2_STYLE = "Thermometer2";
    private static string CONTROLLER_LIGHT_BULB_STYLE = "Glühlampe";
    private static string CONTROLLER_BUB_KNOB_STYLE = "Drehknopf";

	  private static void InitStaticStrings()
	  {
		  // One ResourceManager serves every key below, from Sydefen.Resources.VisualRes in the
		  // assembly that ResUtil.GetAssembly returns.
		  ResourceManager rm = new ResourceManager("Sydefen.Resources.VisualRes",ResUtil.GetAssembly());
		  ResXHelper.GetString(rm,"CONTROLLER_UISTYLE_NONE",ref CONTROLLER_UISTYLE_NONE);
		  ResXHelper.GetString(rm,"CONTROLLER_WINDOW_STYLE",ref CONTROLLER_WINDOW_STYLE);
      ResXHelper.GetString(rm, "CONTROLLER_WINDOW_FLIP_STYLE", ref CONTROLLER_WINDOW_FLIP_STYLE);
		  ResXHelper.GetString(rm,"CONTROLLER_LIGHTSLIDER_STYLE",ref CONTROLLER_LIGHTSLIDER_STYLE);
      ResXHelper.GetString(rm, "CONTROLLER_LIGHTSLIDER_TICK_STYLE", ref CONTROLLER_LIGHTSLIDER_TICK_STYLE);
      ResXHelper.GetString(rm, "CONTROLLER_DARKSLIDER_STYLE", ref CONTROLLER_DARKSLIDER_STYLE);
      ResXHelper.GetString(rm, "CONTROLLER_DARKSLIDER_TICKS_STYLE", ref CONTROLLER_DARKSLIDER_TICKS_STYLE);
		  ResXHelper.GetString(rm,"CONTROLLER_THERMOMETER_STYLE",ref CONTROLLER_THERMOMETER_STYLE);
      ResXHelper.GetString(rm, "CONTROLLER_WINDOW_SLIDER_STYLE", ref CONTROLLER_WINDOW_SLIDER_STYLE);
      ResXHelper.GetString(rm, "CONTROLLER_THERMOMETER2_STYLE", ref CONTROLLER_THERMOMETER2_STYLE);
      ResXHelper.GetString(rm, "CONTROLLER_BUB_KNOB_STYLE", ref CONTROLLER_BUB_KNOB_STYLE);
      ResXHelper.GetString(rm, "CONTROLLER_LIGHT_BULB_STYLE", ref CONTROLLER_LIGHT_BULB_STYLE);
      ResXHelper.GetString(rm, "CONTROLLER_VOLUME_DISPLAY_STYLE", ref CONTROLLER_VOLUME_DISPLAY_STYLE);
    }
	  #endregion

	  /// <summary>
	  /// Runs once, before the type is first used, so Initialize builds its default array from the
	  /// looked-up strings.
	  /// </summary>
	  static EditorDescriptorControllerUiStyle()
	  {
		  InitStaticStrings();
	  }

    protected override object ConvertValue(object value)
    {
      // Null stays null and any non-string value comes back unchanged; only strings are
      // translated.
      if (value == null) return null;
      else if(!(value is string))
      {
        return value;
      }

      // Without a TranslationTable the string is returned as given, not parsed.
      if (null != TranslationTable)
      {
        string tmpValue = (string)value;

        ArrayList enumOrder = new ArrayList();
        
        foreach (Enum item in Enum.GetValues(PropertyType))
        {
          
          //insertion sort that orders the entries so that
          //the one with the longest translation comes first.
          int indexOf = 0;
          // A value moves past only those entries whose translations are strictly longer, so of
          // two translations with equal length the later enum value comes first. For example,
          // "Licht Slider" (12) and "Licht Slider Ticks" (18) give the order Ticks, then Slider.
          // Each value is expected to have a string in TranslationTable, because its Length is
          // read here.
          while (indexOf < enumOrder.Count && ((string)TranslationTable[enumOrder[indexOf]]).Length > ((string)TranslationTable[item]).Length)
          {
            indexOf++;
          }
          if( indexOf >= enumOrder.Count )
            enumOrder.Add(item);
          else
            enumOrder.Insert(indexOf,item);
        }
        
        // The match is exact string equality, so the order only decides which value wins when two
        // values share one translation; the first one in the order wins.
        foreach (Enum itterator in enumOrder)
        {
          string s = (string) TranslationTable[itterator];
          if( s== (string)value )
          {
            // A match swaps the display text for the enum member name; with no match the input
            // itself goes to Enum.Parse, so a member name works too.
            tmpValue = itterator.ToString();
            break;
          }
        }
        try
        {
          value = Enum.Parse(PropertyType,tmpValue);
        }
        catch(Exception exc2)
        {
          SimpleTrace.Error(exc2.ToString());
          // A failed parse is traced, and the result is PropertyType's value with underlying
          // number 0, since Enum.Parse reads "0" as a number.
          value = Enum.Parse(PropertyType,"0");
        }
      }
      return value;
    }
 
    protected override void Initialize(Type AType, object value , object data) 
    {
      // With no data from the caller, the current localized names are passed in the order listed
      // here.
      if(null == data)
        data = new string[]{CONTROLLER_UISTYLE_NONE,
                            CONTROLLER_WINDOW_STYLE,
                            CONTROLLER_WINDOW_FLIP_STYLE,
                            CONTROLLER_WINDOW_SLIDER_STYLE,
                            CONTROLLER_LIGHTSLIDER_STYLE,
                            CONTROLLER_LIGHTSLIDER_TICK_STYLE,
                            CONTROLLER_DARKSLIDER_STYLE,
                            CONTROLLER_DARKSLIDER_TICKS_STYLE,
                            CONTROLLER_THERMOMETER_STYLE,
                            CONTROLLER_LIGHT_BULB_STYLE,
                            CONTROLLER_BUB_KNOB_STYLE,
                            CONTROLLER_THERMOMETER2_STYLE,
                            CONTROLLER_VOLUME_DISPLAY_STYLE} ;
      base.Initialize(AType, value, data);
	  }
  }
}
