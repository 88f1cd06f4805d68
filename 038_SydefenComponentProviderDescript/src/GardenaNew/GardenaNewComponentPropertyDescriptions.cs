/*
 * Registers display names, descriptions and order for the properties of the component type
 * "GardenaNewComponent". InitPropertyDescriptions runs the base setup, adds each entry through
 * AddPropertyDescription with PDRes lookups, then calls SortProperties. SortProperties appends the
 * basic properties and places six settings in the settings category. Editors for Channels,
 * UpdateInterval and Connection are registered separately by GardenaNewPropertyEditorInfos under
 * matching "GardenaNewComponent.<property>" keys.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.ValidationRules;

namespace Sydefen.ComponentProvider.Descriptions.GardenaNew
{
    /// <summary>
    /// Stores nothing itself; all registrations go into the ComponentTypePropertyDescriptions base.
    /// </summary>
    public class GardenaNewComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        /// <summary>
        /// Only Channels passes 0x408 as the fifth argument; every other entry passes 0. No entry
        /// here carries a validation rule; UpdateInterval's editor is registered as
        /// EditorDescriptorUIntRangeUpdateInterval instead. Connection reads its name from
        /// "GardenaNew.Connection" but its description from "Connection.Connection". SpDriverOnOff,
        /// SPUpdateInterval and SPCyclicUpdate reuse the keys of DriverOnOff, UpdateInterval and
        /// CyclicUpdate, so each pair shows identical text.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // Base registrations run first; without this call only the Gardena entries would be
            // added.
            base.InitPropertyDescriptions();
            #region main

            ////// description for property Channels
            AddPropertyDescription("GardenaNewComponent", "Channels", PDRes.GetPropertyName("GardenaNew.Channels"),
                PDRes.GetPropertyDescription("GardenaNew.Channels"), 0x408, null ,  null);

            ////// description for property Connection
            AddPropertyDescription("GardenaNewComponent", "Connection", PDRes.GetPropertyName("GardenaNew.Connection"),
                PDRes.GetPropertyDescription("Connection.Connection"), 0, null ,  null);

            ////// description for property UpdateInterval
            AddPropertyDescription("GardenaNewComponent", "UpdateInterval", PDRes.GetPropertyName("GardenaNew.UpdateInterval"),
                PDRes.GetPropertyDescription("GardenaNew.UpdateInterval"), 0, null ,  null);

            ////// description for property CyclicUpdate
            AddPropertyDescription("GardenaNewComponent", "CyclicUpdate", PDRes.GetPropertyName("GardenaNew.CyclicUpdate"),
                PDRes.GetPropertyDescription("GardenaNew.CyclicUpdate"), 0, null ,  null);

            ////// description for property RenewWebsocketsOnTokenRefresh
            AddPropertyDescription("GardenaNewComponent", "RenewWebsocketsOnTokenRefresh", PDRes.GetPropertyName("GardenaNew.RenewWebsocketsOnTokenRefresh"),
                PDRes.GetPropertyDescription("GardenaNew.RenewWebsocketsOnTokenRefresh"), 0, null ,  null);

            ////// description for property DriverOnOff
            AddPropertyDescription("GardenaNewComponent", "DriverOnOff", PDRes.GetPropertyName("GardenaNew.DriverOnOff"),
                PDRes.GetPropertyDescription("GardenaNew.DriverOnOff"), 0, null, null);

            ////// description for property SpDriverOnOff
            AddPropertyDescription("GardenaNewComponent", "SpDriverOnOff", PDRes.GetPropertyName("GardenaNew.DriverOnOff"),
                PDRes.GetPropertyDescription("GardenaNew.DriverOnOff"), 0, null, null);

            ////// description for property Debug
            AddPropertyDescription("GardenaNewComponent", "Debug", PDRes.GetPropertyName("GardenaNew.Debug"),
                PDRes.GetPropertyDescription("GardenaNew.Debug"), 0, null, null);

            ////// description for property DebugVerbose
            AddPropertyDescription("GardenaNewComponent", "DebugVerbose", PDRes.GetPropertyName("GardenaNew.DebugVerbose"),
                PDRes.GetPropertyDescription("GardenaNew.DebugVerbose"), 0, null, null);

            ////// description for property Update
            AddPropertyDescription("GardenaNewComponent", "Update", PDRes.GetPropertyName("GardenaNew.Update"),
                PDRes.GetPropertyDescription("GardenaNew.Update"), 0, null, null);

            // SPUpdateInterval has no marker comment and reads both texts from the
            // GardenaNew.UpdateInterval keys.
            AddPropertyDescription("GardenaNewComponent", "SPUpdateInterval", PDRes.GetPropertyName("GardenaNew.UpdateInterval"),
                                PDRes.GetPropertyDescription("GardenaNew.UpdateInterval"), 0, null, null);

            ////// description for property SPCyclicUpdate
            AddPropertyDescription("GardenaNewComponent", "SPCyclicUpdate", PDRes.GetPropertyName("GardenaNew.CyclicUpdate"),
                PDRes.GetPropertyDescription("GardenaNew.CyclicUpdate"), 0, null, null);
            

            #endregion main
            // Sorting runs only after all entries have been added.
            SortProperties();
        }

        /// <summary>
        /// Order set here: the basic properties, then Connection, Channels, CyclicUpdate,
        /// UpdateInterval, RenewWebsocketsOnTokenRefresh and DriverOnOff in the settings category.
        /// Debug, DebugVerbose, Update and the SP entries receive no settings position.
        /// </summary>
        private void SortProperties()
        {
            // Basic properties are appended before the Gardena settings.
            AddBasicProperties();
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Connection");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CyclicUpdate");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UpdateInterval");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "RenewWebsocketsOnTokenRefresh");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }

    }
}
