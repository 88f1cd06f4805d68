/*
 * Describes the JsonXmlNodesComponent properties for the property grid: channels, update timing,
 * text input and response, status flags and the Update action. Names and descriptions come from
 * PDRes keys prefixed "JsonXmlNodes.", not the component type name, while the editor registry keys
 * use "JsonXmlNodesComponent.". Registration follows the base call, and the settings order is
 * built once at the end.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Definitions.ValidationRules.Controls;
using Sydefen.Resources.PropertyGroup;
using Sydefen.ComponentProvider.Descriptions.Helper;
using Sydefen.Editors;
using Sydefen.Definitions.GridInformation;
using Sydefen.ComponentProvider.Descriptions;

namespace Sydefen.ComponentProvider.Descriptions.JsonXmlNodes
{
  public class JsonXmlNodesComponentPropertyDescriptions : ComponentTypePropertyDescriptions
  {
    #region public
    public override void InitPropertyDescriptions()
    {
      base.InitPropertyDescriptions();

      AddPropertyDescription("JsonXmlNodesComponent", "Channels", PDRes.GetPropertyName("JsonXmlNodes.Channels"), PDRes.GetPropertyDescription("JsonXmlNodes.Channels"), 1024 + 8);

      // UpdateDelay is checked by an IntegerRangeValidationRule built with the bounds 1 and 86400;
      // the 0 before it fills the same extra argument slot that Channels fills with 1024 + 8.
      AddPropertyDescription("JsonXmlNodesComponent", "UpdateDelay", PDRes.GetPropertyName("JsonXmlNodes.UpdateDelay"), PDRes.GetPropertyDescription("JsonXmlNodes.UpdateDelay"), 0, new IntegerRangeValidationRule(1, 86400));
      // AutoStart reads its name and description from the CyclicUpdate keys, so it gets the same
      // text as the CyclicUpdate property below.
      AddPropertyDescription("JsonXmlNodesComponent", "AutoStart", PDRes.GetPropertyName("JsonXmlNodes.CyclicUpdate"), PDRes.GetPropertyDescription("JsonXmlNodes.CyclicUpdate"));
      AddPropertyDescription("JsonXmlNodesComponent", "Debug", PDRes.GetPropertyName("JsonXmlNodes.Debug"), PDRes.GetPropertyDescription("JsonXmlNodes.Debug"));


      AddPropertyDescription("JsonXmlNodesComponent", "TextInput", PDRes.GetPropertyName("JsonXmlNodes.TextInput"), PDRes.GetPropertyDescription("JsonXmlNodes.TextInput"));
      AddPropertyDescription("JsonXmlNodesComponent", "LastResponse", PDRes.GetPropertyName("JsonXmlNodes.LastResponse"), PDRes.GetPropertyDescription("JsonXmlNodes.LastResponse"));

      AddPropertyDescription("JsonXmlNodesComponent", "LastUpdate", PDRes.GetPropertyName("JsonXmlNodes.LastUpdate"), PDRes.GetPropertyDescription("JsonXmlNodes.LastUpdate"));
      AddPropertyDescription("JsonXmlNodesComponent", "UpdateInProgress", PDRes.GetPropertyName("JsonXmlNodes.UpdateInProgress"), PDRes.GetPropertyDescription("JsonXmlNodes.UpdateInProgress"));
      AddPropertyDescription("JsonXmlNodesComponent", "CyclicUpdate", PDRes.GetPropertyName("JsonXmlNodes.CyclicUpdate"), PDRes.GetPropertyDescription("JsonXmlNodes.CyclicUpdate"));
      // CyclicUpdateInterval likewise reuses the UpdateDelay keys, but gets no validation rule of
      // its own.
      AddPropertyDescription("JsonXmlNodesComponent", "CyclicUpdateInterval", PDRes.GetPropertyName("JsonXmlNodes.UpdateDelay"), PDRes.GetPropertyDescription("JsonXmlNodes.UpdateDelay"));

      AddPropertyDescription("JsonXmlNodesComponent", "Update", PDRes.GetPropertyName("JsonXmlNodes.Update"), PDRes.GetPropertyDescription("JsonXmlNodes.Update"));

      this.SortProperties();
    }
    #endregion public

    #region private
    /// <summary>
    /// Only Channels, UpdateDelay and AutoStart are given a settings position; the text, status and
    /// action properties registered above are not ordered here.
    /// </summary>
    private void SortProperties()
    {
      this.AddBasicProperties();
      this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
      this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UpdateDelay");
      this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AutoStart");
    }
    #endregion private
  }
}
