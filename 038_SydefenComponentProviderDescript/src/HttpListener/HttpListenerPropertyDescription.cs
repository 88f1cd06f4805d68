/*
 * Describes the properties of HttpListenerComponent. After the base entries, it adds the channel
 * grid, the URL and prefix settings, the port, the auto-start flag and several Sp-prefixed
 * entries. Each entry has a component type name, a property name, display texts and a UI control
 * type. SortOrder runs last and places four of these properties in the settings category after the
 * basic properties.
 */
using Sydefen.ComponentProvider.Descriptions;
using Sydefen.Definitions.ValidationRules;

namespace Sydefen.ComponentProvider.Descriptions.HttpListener
{
  /// <summary>
  /// Description of all Properties available inside an HttpListenerComponent
  /// </summary>
  public class HttpListenerPropertyDescription : ComponentTypePropertyDescriptions
  {
    #region description entries:

    public override void InitPropertyDescriptions()
    {
      base.InitPropertyDescriptions();
      // The property is named HttpServiceChannels, but its texts come from the
      // HttpListenerComponent.Channels resource keys. The two trailing arguments are passed as
      // null.
      AddPropertyDescription("HttpListenerComponent",
        "HttpServiceChannels",
        PDRes.GetPropertyName("HttpListenerComponent.Channels"),
        PDRes.GetPropertyDescription("HttpListenerComponent.Channels"),
        PropertyDescriptionInfo.UiControlDevExpressControlTypes.GridView, null, null);

      // AcceptedUrls is described as a TextBox here, while HttpListenerPropertyEditorInfos
      // registers a dedicated editor descriptor under the same component and property name.
      AddPropertyDescription("HttpListenerComponent",
        "AcceptedUrls",
        PDRes.GetPropertyName("HttpListenerComponent.AcceptedUrls"),
        PDRes.GetPropertyDescription("HttpListenerComponent.AcceptedUrls"),
        PropertyDescriptionInfo.UiControlDevExpressControlTypes.TextBox, null, null);


      AddPropertyDescription("HttpListenerComponent",
        "Prefixes",
        PDRes.GetPropertyName("HttpListenerComponent.Prefixes"),
        PDRes.GetPropertyDescription("HttpListenerComponent.Prefixes"),
        PropertyDescriptionInfo.UiControlDevExpressControlTypes.TextBox);

      // Unlike the other entries, Port passes the literal string Port as both display name and
      // description instead of looking them up in PDRes, so these texts do not come from the
      // resources.
      AddPropertyDescription("HttpListenerComponent",
       "Port",
       "Port",
       "Port",
       PropertyDescriptionInfo.UiControlDevExpressControlTypes.TextBox);

      AddPropertyDescription("HttpListenerComponent",
        "StartAutomatic",
        PDRes.GetPropertyName("HttpListenerComponent.StartAutomatic"),
        PDRes.GetPropertyDescription("HttpListenerComponent.StartAutomatic"),
        PropertyDescriptionInfo.UiControlDevExpressControlTypes.TextBox);


      // The Sp-prefixed entries from here on are described, but none of them is added to the sort
      // order.
      AddPropertyDescription("HttpListenerComponent",
        "SpOutIsListening",
        PDRes.GetPropertyName("HttpListenerComponent.SpOutIsListening"),
        PDRes.GetPropertyDescription("HttpListenerComponent.SpOutIsListening"),
        PropertyDescriptionInfo.UiControlDevExpressControlTypes.TextBox);

      AddPropertyDescription("HttpListenerComponent",
        "SpOutLastRequestUrl",
        PDRes.GetPropertyName("HttpListenerComponent.SpOutLastRequestUrl"),
        PDRes.GetPropertyDescription("HttpListenerComponent.SpOutLastRequestUrl"),
        PropertyDescriptionInfo.UiControlDevExpressControlTypes.TextBox);

      AddPropertyDescription("HttpListenerComponent",
        "SpOutLastRequest",
        PDRes.GetPropertyName("HttpListenerComponent.SpOutLastRequest"),
        PDRes.GetPropertyDescription("HttpListenerComponent.SpOutLastRequest"),
        PropertyDescriptionInfo.UiControlDevExpressControlTypes.TextBox);

      AddPropertyDescription("HttpListenerComponent",
        "SpInStartStopListener",
        PDRes.GetPropertyName("HttpListenerComponent.SpInStartStopListener"),
        PDRes.GetPropertyDescription("HttpListenerComponent.SpInStartStopListener"),
        PropertyDescriptionInfo.UiControlDevExpressControlTypes.TextBox);

      AddPropertyDescription("HttpListenerComponent",
        "SpOutDebug",
        PDRes.GetPropertyName("HttpListenerComponent.SpOutDebug"),
        PDRes.GetPropertyDescription("HttpListenerComponent.SpOutDebug"),
        PropertyDescriptionInfo.UiControlDevExpressControlTypes.TextBox);
      
      SortOrder();
    }

    #endregion

    #region SortOrder

    /// <summary>
    /// Adds the basic properties first, then HttpServiceChannels, AcceptedUrls, Prefixes and
    /// StartAutomatic to the settings category. Port is described above but receives no sort entry.
    /// </summary>
    private void SortOrder()
    {
      AddBasicProperties();

      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "HttpServiceChannels");

      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AcceptedUrls");

      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Prefixes");

      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "StartAutomatic");
    }

    #endregion
  }
}
