/*
 * Describes the KoubachiComponent's grid properties: the channel list, timeout and credential
 * fields, update timing, driver switches, a debug flag and an Update action, plus SP-prefixed
 * counterparts. Text is looked up from PDRes under "Koubachi." keys. The base registration runs
 * first, and SortProperties runs after every description has been added.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Definitions.ValidationRules.Controls;
using Sydefen.Resources.PropertyGroup;
using Sydefen.ComponentProvider.Descriptions.Helper;
using Sydefen.Editors;
using Sydefen.Definitions.GridInformation;
using Sydefen.ComponentProvider.Descriptions;

namespace Sydefen.ComponentProvider.Descriptions.Koubachi
{
  public class KoubachiComponentPropertyDescriptions : ComponentTypePropertyDescriptions
  {
    #region public
    public override void InitPropertyDescriptions()
    {
      base.InitPropertyDescriptions();

      // Channels passes 1024+8, which evaluates to 1032, the same extra value used for the channel
      // and node lists in the other description classes here.
      AddPropertyDescription("KoubachiComponent", "Channels", PDRes.GetPropertyName("Koubachi.Channels"), PDRes.GetPropertyDescription("Koubachi.Channels"), 1024+8);

      AddPropertyDescription("KoubachiComponent", "Timeout", PDRes.GetPropertyName("Koubachi.Timeout"), PDRes.GetPropertyDescription("Koubachi.Timeout"));
      AddPropertyDescription("KoubachiComponent", "UserCredentials", PDRes.GetPropertyName("Koubachi.UserCredentials"), PDRes.GetPropertyDescription("Koubachi.UserCredentials"));
      AddPropertyDescription("KoubachiComponent", "AppKey", PDRes.GetPropertyName("Koubachi.AppKey"), PDRes.GetPropertyDescription("Koubachi.AppKey"));

      AddPropertyDescription("KoubachiComponent", "UpdateInterval", PDRes.GetPropertyName("Koubachi.UpdateInterval"), PDRes.GetPropertyDescription("Koubachi.UpdateInterval"));
      AddPropertyDescription("KoubachiComponent", "CyclicUpdate", PDRes.GetPropertyName("Koubachi.CyclicUpdate"), PDRes.GetPropertyDescription("Koubachi.CyclicUpdate"));
      
      AddPropertyDescription("KoubachiComponent", "DriverOnOff", PDRes.GetPropertyName("Koubachi.DriverOnOff"), PDRes.GetPropertyDescription("Koubachi.DriverOnOff"));
      // SpDriverOnOff reuses the DriverOnOff keys, so both entries carry the same name and
      // description.
      AddPropertyDescription("KoubachiComponent", "SpDriverOnOff", PDRes.GetPropertyName("Koubachi.DriverOnOff"), PDRes.GetPropertyDescription("Koubachi.DriverOnOff"));
      AddPropertyDescription("KoubachiComponent", "Debug", PDRes.GetPropertyName("Koubachi.Debug"), PDRes.GetPropertyDescription("Koubachi.Debug"));

      AddPropertyDescription("KoubachiComponent", "Update", PDRes.GetPropertyName("Koubachi.Update"), PDRes.GetPropertyDescription("Koubachi.Update"));
      

      // The SP timing properties reuse the UpdateInterval and CyclicUpdate keys in the same way
      // and are not added to the sort order.
      AddPropertyDescription("KoubachiComponent", "SPUpdateInterval", PDRes.GetPropertyName("Koubachi.UpdateInterval"), PDRes.GetPropertyDescription("Koubachi.UpdateInterval"));
      AddPropertyDescription("KoubachiComponent", "SPCyclicUpdate", PDRes.GetPropertyName("Koubachi.CyclicUpdate"), PDRes.GetPropertyDescription("Koubachi.CyclicUpdate"));

      this.SortProperties();
    }
    #endregion public

    #region private
    /// <summary>
    /// CyclicUpdate is placed before UpdateInterval, the reverse of their registration order.
    /// Debug, Update and the Sp/SP properties get no settings position.
    /// </summary>
    private void SortProperties()
    {
      this.AddBasicProperties();
      
      this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");

      this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Timeout");
      this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UserCredentials");
      this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AppKey");

      this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CyclicUpdate");
      this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UpdateInterval");
      
      this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
    }
    #endregion private
  }
}
