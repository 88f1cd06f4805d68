/*
 * Registers the grid descriptions of the DBLoggerComponent's connection settings and its data
 * input list, then builds their order in the settings category. Each display name and description
 * is looked up from PDRes under a "DBLoggerComponent.<property>" key. InitPropertyDescriptions
 * runs the base registration first and the ordering last.
 */
using Sydefen.Definitions;
using Sydefen.ComponentProvider.Descriptions.Helper;
using Sydefen.Editors;
using Sydefen.Definitions.GridInformation;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.DBLogger
{
  public class DBLoggerPropertyDescription : ComponentTypePropertyDescriptions
  {
    #region public

    public override void InitPropertyDescriptions()
    {
      base.InitPropertyDescriptions();

      AddPropertyDescription("DBLoggerComponent", "Server", PDRes.GetPropertyName("DBLoggerComponent.Server"), PDRes.GetPropertyDescription("DBLoggerComponent.Server"));
      AddPropertyDescription("DBLoggerComponent", "Port", PDRes.GetPropertyName("DBLoggerComponent.Port"), PDRes.GetPropertyDescription("DBLoggerComponent.Port"));
      AddPropertyDescription("DBLoggerComponent", "User", PDRes.GetPropertyName("DBLoggerComponent.User"), PDRes.GetPropertyDescription("DBLoggerComponent.User"));
      AddPropertyDescription("DBLoggerComponent", "Password", PDRes.GetPropertyName("DBLoggerComponent.Password"), PDRes.GetPropertyDescription("DBLoggerComponent.Password"));
      AddPropertyDescription("DBLoggerComponent", "Database", PDRes.GetPropertyName("DBLoggerComponent.Database"), PDRes.GetPropertyDescription("DBLoggerComponent.Database"));



      // Only DataInputList passes the extra trailing argument 8; the five connection fields use
      // the shorter overload without it.
      AddPropertyDescription("DBLoggerComponent", "DataInputList", PDRes.GetPropertyName("DBLoggerComponent.DataInputList"), PDRes.GetPropertyDescription("DBLoggerComponent.DataInputList"), 8);

      this.SortOrder();
    }

    #endregion public

    #region private

    /// <summary>
    /// Basic properties go in before the settings entries. DataInputList is listed first even
    /// though it is registered after the connection fields, so the grid order is set here and not
    /// by registration order.
    /// </summary>
    private void SortOrder()
    {
      this.AddBasicProperties();
      this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DataInputList");
      this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Server");
      this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Port");
      this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "User");
      this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Password");
      this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Database");

    }
    #endregion private
  }
}
