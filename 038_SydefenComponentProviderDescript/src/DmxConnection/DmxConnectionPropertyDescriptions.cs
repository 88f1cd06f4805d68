/*
 * Registers display names and descriptions for the DMX connection component's properties and
 * orders its settings in the property list. Every entry uses the type name DmxConnectionComponent
 * and PDRes text keyed by the property name prefixed with "DmxConnection.". Three entries pass
 * extra arguments to AddPropertyDescription, and one of these carries a range validation rule.
 * SortProperties runs after all descriptions are added, placing the basic properties first and
 * then twelve settings entries in call order. GetDmxChannelName builds a channel label from a
 * resource name and a three-character suffix.
 */
using Sydefen.Definitions;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.DmxConnection
{
  public class DmxConnectionPropertyDescriptions : ComponentTypePropertyDescriptions
  {
    public override void InitPropertyDescriptions()
    {
      base.InitPropertyDescriptions();

      // Channels and DriverType pass an extra integer to an AddPropertyDescription overload, 1024
      // and 2 respectively.
      AddPropertyDescription("DmxConnectionComponent", "Channels", PDRes.GetPropertyName("DmxConnection.Channels"), PDRes.GetPropertyDescription("DmxConnection.Channels"), 1024);
      AddPropertyDescription("DmxConnectionComponent", "UDPPort", PDRes.GetPropertyName("DmxConnection.UDPPort"), PDRes.GetPropertyDescription("DmxConnection.UDPPort"));
      AddPropertyDescription("DmxConnectionComponent", "DriverActive", PDRes.GetPropertyName("DmxConnection.DriverActive"), PDRes.GetPropertyDescription("DmxConnection.DriverActive"));
      AddPropertyDescription("DmxConnectionComponent", "IPAddr", PDRes.GetPropertyName("DmxConnection.IPAddr"), PDRes.GetPropertyDescription("DmxConnection.IPAddr"));
      AddPropertyDescription("DmxConnectionComponent", "LocalIPAddr", PDRes.GetPropertyName("DmxConnection.LocalIPAddr"), PDRes.GetPropertyDescription("DmxConnection.LocalIPAddr"));
      AddPropertyDescription("DmxConnectionComponent", "EnableReceiver", PDRes.GetPropertyName("DmxConnection.EnableReceiver"), PDRes.GetPropertyDescription("DmxConnection.EnableReceiver"));
      AddPropertyDescription("DmxConnectionComponent", "Universe", PDRes.GetPropertyName("DmxConnection.Universe"), PDRes.GetPropertyDescription("DmxConnection.Universe"));
      AddPropertyDescription("DmxConnectionComponent", "DriverType", PDRes.GetPropertyName("DmxConnection.DriverType"), PDRes.GetPropertyDescription("DmxConnection.DriverType"), 2);
      AddPropertyDescription("DmxConnectionComponent", "CyclicSending", PDRes.GetPropertyName("DmxConnection.CyclicSending"), PDRes.GetPropertyDescription("DmxConnection.CyclicSending"));
      AddPropertyDescription("DmxConnectionComponent", "CyclicSendIntervall", PDRes.GetPropertyName("DmxConnection.CyclicSendIntervall"), PDRes.GetPropertyDescription("DmxConnection.CyclicSendIntervall"));
      // SendDelay passes 0 plus an integer range rule bounded by 0 and 1000, so edited values are
      // checked against that range.
      AddPropertyDescription("DmxConnectionComponent", "SendDelay", PDRes.GetPropertyName("DmxConnection.SendDelay"), PDRes.GetPropertyDescription("DmxConnection.SendDelay"), 0, new Sydefen.Definitions.ValidationRules.IntegerRangeValidationRule( 0, 1000));
      // OutDmxState, InOutDriverOnOff and Debug are described here but get no position in
      // SortProperties.
      AddPropertyDescription("DmxConnectionComponent", "OutDmxState", PDRes.GetPropertyName("DmxConnection.OutDmxState"), PDRes.GetPropertyDescription("DmxConnection.OutDmxState"));
      AddPropertyDescription("DmxConnectionComponent", "InOutDriverOnOff", PDRes.GetPropertyName("DmxConnection.InOutDriverOnOff"), PDRes.GetPropertyDescription("DmxConnection.InOutDriverOnOff"));
      AddPropertyDescription("DmxConnectionComponent", "Debug", PDRes.GetPropertyName("DmxConnection.Debug"), PDRes.GetPropertyDescription("DmxConnection.Debug"));
      SortProperties();
    }

    private void SortProperties()
    {
      AddBasicProperties();
      AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
      AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverType");
      // ComPort is ranked here although this class adds no description for it.
      AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ComPort");
      AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "IPAddr");
      AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UDPPort");
      AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Universe");
      AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CyclicSending");
      AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CyclicSendIntervall");
      AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SendDelay");
      AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "EnableReceiver");
      AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "LocalIPAddr");
      AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverActive");
    }

    /// <summary>
    /// Builds the label from the localized DmxConnection.Channel name followed by the last three
    /// characters of the internal name. For example, "Ch012" yields the channel name followed by
    /// "012".
    /// </summary>
    private string GetDmxChannelName(string DmxChannelInternalName)
    {
      string result = null;
      result = PDRes.GetPropertyName("DmxConnection.Channel");
      // Substring(Length - 3) needs at least three characters. A shorter name gives a negative
      // start index and throws ArgumentOutOfRangeException, and a null name throws
      // NullReferenceException.
      result += DmxChannelInternalName.Substring(DmxChannelInternalName.Length - 3);
      return result;
    }
  }
}
