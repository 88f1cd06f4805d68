/*
 * Registers the HttpClientComponent property descriptions on top of the base entries, then places
 * the channel grid and the service URL in the settings category. InitPropertyDescriptions adds
 * each entry with a PDRes-localized name and description before calling SortOrder.
 */
using Sydefen.ComponentProvider.Descriptions;
using Sydefen.Definitions.ValidationRules;

namespace Sydefen.ComponentProvider.Descriptions.HttpClient
{
  /// <summary>
  /// Description of all Properties available inside an HttpClientComponent
  /// </summary>
  public class HttpClientPropertyDescription : ComponentTypePropertyDescriptions
  {
    #region description entries:

    public override void InitPropertyDescriptions()
    {
      base.InitPropertyDescriptions();
      
      // This overload takes two further arguments, both passed as null here, unlike the
      // five-argument calls below.
      AddPropertyDescription("HttpClientComponent",
        "HttpClientChannels",
        PDRes.GetPropertyName("HttpClientComponent.HttpClientChannels"),
        PDRes.GetPropertyDescription("HttpClientComponent.HttpClientChannels"),
        PropertyDescriptionInfo.UiControlDevExpressControlTypes.GridView, null, null);

      /*parameters for the http client */
      AddPropertyDescription("HttpClientComponent",
        "HttpServiceUrl",
        PDRes.GetPropertyName("HttpClientComponent.HttpServiceUrl"),
        PDRes.GetPropertyDescription("HttpClientComponent.HttpServiceUrl"),
        PropertyDescriptionInfo.UiControlDevExpressControlTypes.TextBox);

      // SpInTriggerRequest is described here but gets no entry in SortOrder.
      AddPropertyDescription("HttpClientComponent",
        "SpInTriggerRequest",
        PDRes.GetPropertyName("HttpClientComponent.SpInTriggerRequest"),
        PDRes.GetPropertyDescription("HttpClientComponent.SpInTriggerRequest"),
        PropertyDescriptionInfo.UiControlDevExpressControlTypes.TextBox);
      
      SortOrder();
    }

    #endregion

    #region SortOrder

    /// <summary>
    /// Adds the basic properties first, then HttpClientChannels ahead of HttpServiceUrl in the
    /// settings category.
    /// </summary>
    private void SortOrder()
    {
      AddBasicProperties();

      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "HttpClientChannels");

      AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "HttpServiceUrl");
    }

    #endregion
  }
}
