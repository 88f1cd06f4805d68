/*
 * Provides the property editor for a BACnet communication-type enum. Three static display strings
 * start as enum names and are then passed by reference to ResXHelper.GetString for lookup in the
 * VisualRes resources. They are handed to the base enum editor as its data. ConvertValue maps a
 * chosen display string back to its enum value. The static constructor runs before any instance
 * exists, so the strings are set before Initialize reads them.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.BacNet;
using Sydefen.Resources;

namespace Sydefen.Editors.BacNet
{
  /// <summary>
  /// Editor für Einstellung Kommunikationstyp
  /// </summary>
  public class EditorDescriptorCommunicationType : EditorDescriptorEnum
  {
    #region Statische Strings
    private static string UDP;
    private static string TCP;
    private static string SECURE;
    private static void InitStaticStrings()
    {
      System.Resources.ResourceManager rescManager = new System.Resources.ResourceManager("Sydefen.Resources.VisualRes", ResUtil.GetAssembly());

      // Each field is passed by ref, so the helper can overwrite the enum-name value assigned in
      // the static constructor.
      ResXHelper.GetString(rescManager, "BACNET_UDP", ref UDP);
      ResXHelper.GetString(rescManager, "BACNET_TCP", ref TCP);
      ResXHelper.GetString(rescManager, "BACNET_SECURE", ref SECURE);
    }
    #endregion

    static EditorDescriptorCommunicationType()
    {
      //Start with UDP to match the default behavior!
      UDP = CommunicationType.BACNET_IP.ToString();
      
      TCP = CommunicationType.BACNET_MSTP.ToString();
      SECURE = CommunicationType.BACNET_IP_SECURE.ToString();

      InitStaticStrings();
    }

    protected override object ConvertValue(object value)
    {
      if (value == null)
        return null;

      if (!(value is string))
        return value;

      if (TranslationTable != null)
      {
        string targetValue = (string)value;
        System.Collections.ArrayList list = new System.Collections.ArrayList();

        foreach (System.Enum key in System.Enum.GetValues(PropertyType))
        {
          int insertAt = 0;

          // Insertion sort on translated text length, longest first, and a key whose text has the
          // same length as an entry goes in front of it; for example, texts "UDP" and "Secure"
          // give the order Secure, UDP.
          while ((insertAt < list.Count) && (((string)TranslationTable[list[insertAt]]).Length > ((string)TranslationTable[key]).Length))
            insertAt++;

          if (insertAt >= list.Count)
            list.Add(key);
          else
            list.Insert(insertAt, key);
        }

        foreach (System.Enum key in list)
        {
          string value2 = (string)TranslationTable[key];

          // Matching is exact and case-sensitive, and the first hit in the sorted list wins. With
          // no hit, targetValue keeps the raw string, so Enum.Parse then tries it as an enum name
          // or number.
          if (value2 == (string)value)
          {
            targetValue = key.ToString();
            break;
          }
        }

        //Rekonvertierungen!!!
        try
        {
          value = System.Enum.Parse(PropertyType, targetValue);
        }
        catch (System.Exception ex)
        {
          SimpleTrace.Error(ex.ToString());
          // The fallback parses "0", which gives the enum member whose numeric value is 0.
          value = System.Enum.Parse(PropertyType, "0");
        }
      }

      return value;
    }

    protected override void Initialize(System.Type AType, object value, object data)
    {

      // The three localized strings are used only when the caller passes no data.
      if(data == null)
      {
        data = new string[]
        {
          UDP,
          TCP,
          SECURE
        };
      }

      base.Initialize(AType, value, data);
    }
  }
}
