/*
 * Registers a display name and a description for each M4M component property, then fixes their
 * order in the settings group. InitPropertyDescriptions lets the base class register first, then
 * adds each entry by component type name and property name, with text looked up from PDRes by
 * resource key. It ends by calling SortProperties, which places eight settings properties after
 * the basic ones.
 */
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.M4M
{
    /// <summary>
    /// Überschreibt die Property Descriptions des M4MComponent 
    /// </summary>
    public class M4MComponentPropertyDescription : ComponentTypePropertyDescriptions
    {
        #region ComponentTypePropertyDescriptions

        /// <summary>
        /// Property Descriptions des Components bzw. des View Models initailisieren.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // M4MComponent
            AddPropertyDescription("M4MComponent", "Channels", PDRes.GetPropertyName("M4M.Channels"), PDRes.GetPropertyDescription("M4M.Channels"), 0x408);
            AddPropertyDescription("M4MComponent", "Connection", PDRes.GetPropertyName("M4M.Connection"), PDRes.GetPropertyDescription("M4M.Connection"), 0);
            // UpdateInterval and ReadDelay below look up the same M4M.UpdateDelay keys, so both
            // show the same text.
            AddPropertyDescription("M4MComponent", "UpdateInterval", PDRes.GetPropertyName("M4M.UpdateDelay"), PDRes.GetPropertyDescription("M4M.UpdateDelay"), 0);

            // These two entries are registered under the type name ModbusComponent rather than
            // M4MComponent; the second still uses an M4M resource key.
            AddPropertyDescription("ModbusComponent", "UseLegacy", PDRes.GetPropertyName("ModbusNew.UseLegacy"), PDRes.GetPropertyDescription("ModbusNew.UseLegacy"), 0);
            AddPropertyDescription("ModbusComponent", "SendNullOnError", PDRes.GetPropertyName("M4M.SendNullOnError"), PDRes.GetPropertyDescription("M4M.SendNullOnError"), 0);

            AddPropertyDescription("M4MComponent", "Autostart", PDRes.GetPropertyName("M4M.Autostart"), PDRes.GetPropertyDescription("M4M.Autostart"), 0);
            AddPropertyDescription("M4MComponent", "DriverOnOff", PDRes.GetPropertyName("M4M.DriverOnOff"), PDRes.GetPropertyDescription("M4M.DriverOnOff"), 0);
            AddPropertyDescription("M4MComponent", "ReadScalarRegisters", PDRes.GetPropertyName("M4M.ReadScalarRegisters"), PDRes.GetPropertyDescription("M4M.ReadScalarRegisters"), 0);
            // SpDriverOnOff reuses the M4M.DriverOnOff keys, so it shows the same text as
            // DriverOnOff.
            AddPropertyDescription("M4MComponent", "SpDriverOnOff", PDRes.GetPropertyName("M4M.DriverOnOff"), PDRes.GetPropertyDescription("M4M.DriverOnOff"), 0);
            AddPropertyDescription("M4MComponent", "DebugVerbose", PDRes.GetPropertyName("M4M.DebugVerbose"), PDRes.GetPropertyDescription("M4M.DebugVerbose"), 0);
            // The property name is spelled SingeRequest while its key is M4M.SingleRequest; the
            // property name must match as spelled.
            AddPropertyDescription("M4MComponent", "SingeRequest", PDRes.GetPropertyName("M4M.SingleRequest"), PDRes.GetPropertyDescription("M4M.SingleRequest"), 0);
            AddPropertyDescription("M4MComponent", "CyclicRequest", PDRes.GetPropertyName("M4M.CyclicRequest"), PDRes.GetPropertyDescription("M4M.CyclicRequest"), 0);
            AddPropertyDescription("M4MComponent", "DebugOutput", PDRes.GetPropertyName("M4M.DebugOutput"), PDRes.GetPropertyDescription("M4M.DebugOutput"), 0);
            AddPropertyDescription("M4MComponent", "Connected", PDRes.GetPropertyName("M4M.Connected"), PDRes.GetPropertyDescription("M4M.Connected"), 0);
            AddPropertyDescription("M4MComponent", "ReadDelay", PDRes.GetPropertyName("M4M.UpdateDelay"), PDRes.GetPropertyDescription("M4M.UpdateDelay"), 0);
            SortProperties();
        }

        private void SortProperties()
        {
            AddBasicProperties();
            // Positions follow call order, not registration order: ReadScalarRegisters, registered
            // late, comes third. Entries such as DebugVerbose or Connected get no position here.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Connection");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ReadScalarRegisters");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UpdateInterval");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Autostart");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UseLegacy");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SendNullOnError");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }

        #endregion //ComponentTypePropertyDescriptions
    }
}
