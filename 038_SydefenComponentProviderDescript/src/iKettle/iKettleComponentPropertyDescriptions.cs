/*
 * Describes the properties of iKettleComponent for the property grid. InitPropertyDescriptions
 * runs the inherited setup, then adds one entry per property, with a display name and description
 * from PDRes under an "iKettle.<Key>" key. The numeric connection and sensor settings also get an
 * IntegerRangeValidationRule. SortProperties then places the connection, sensor-range and driver
 * switch settings in the settings category, and the remaining entries get no place in that order.
 */
using Sydefen.Components.iKettle;
using Sydefen.Editors.Common;
using Sydefen.Editors.iKettle;
using Sydefen.Editors.Ftp;

using Sydefen.Components.Ftp;
using Sydefen.Resources.PropertyGroup;
using Sydefen.Definitions;
using Sydefen.Definitions.ValidationRules;

namespace Sydefen.ComponentProvider.Descriptions.iKettle
{
    public class iKettleComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {

        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            AddPropertyDescription("iKettleComponent", "Ip",   PDRes.GetPropertyName("iKettle.Ip"),   PDRes.GetPropertyDescription("iKettle.Ip"));
            // Port is bounded to 1–65535, the range of TCP and UDP port numbers, so 0 lies outside
            // the range.
            AddPropertyDescription("iKettleComponent", "Port", PDRes.GetPropertyName("iKettle.Port"), PDRes.GetPropertyDescription("iKettle.Port"), new IntegerRangeValidationRule(1, 65535));
            // Interval is bounded by 0 and 10; unlike Port, 0 falls inside the range.
            AddPropertyDescription("iKettleComponent", "Interval", PDRes.GetPropertyName("iKettle.Interval"), PDRes.GetPropertyDescription("iKettle.Interval"), new IntegerRangeValidationRule(0, 10));

            // WaterSensorMin and WaterSensorMax each get their own 0–4096 range rule. Each value
            // is checked on its own, so nothing in these descriptions requires Min to stay below
            // Max.
            AddPropertyDescription("iKettleComponent", "WaterSensorMin", PDRes.GetPropertyName("iKettle.WaterSensorMin"), PDRes.GetPropertyDescription("iKettle.WaterSensorMin"), new IntegerRangeValidationRule(0, 4096));
            AddPropertyDescription("iKettleComponent", "WaterSensorMax", PDRes.GetPropertyName("iKettle.WaterSensorMax"), PDRes.GetPropertyDescription("iKettle.WaterSensorMax"), new IntegerRangeValidationRule(0, 4096));



            // KeepConnectionOpen is described here but is not listed in the settings sort order
            // below.
            AddPropertyDescription("iKettleComponent", "KeepConnectionOpen",      PDRes.GetPropertyName("iKettle.KeepConnectionOpen"),      PDRes.GetPropertyDescription("iKettle.KeepConnectionOpen"));
            AddPropertyDescription("iKettleComponent", "DriverOnOff",           PDRes.GetPropertyName("iKettle.DriverOnOff"),           PDRes.GetPropertyDescription("iKettle.DriverOnOff"));

            AddPropertyDescription("iKettleComponent", "Debug",                 PDRes.GetPropertyName("iKettle.Debug"),                 PDRes.GetPropertyDescription("iKettle.Debug"));
            AddPropertyDescription("iKettleComponent", "DebugVerbose",          PDRes.GetPropertyName("iKettle.DebugVerbose"),                 PDRes.GetPropertyDescription("iKettle.DebugVerbose"));

            // Sp_DriverOnOff reuses the iKettle.DriverOnOff resource keys, so it shows the same
            // display name and description as the DriverOnOff entry above.
            AddPropertyDescription("iKettleComponent", "Sp_DriverOnOff",        PDRes.GetPropertyName("iKettle.DriverOnOff"),               PDRes.GetPropertyDescription("iKettle.DriverOnOff"));

            AddPropertyDescription("iKettleComponent", "Boil",                  PDRes.GetPropertyName("iKettle.Boil"),          PDRes.GetPropertyDescription("iKettle.Boil"));
            AddPropertyDescription("iKettleComponent", "Interrupt",             PDRes.GetPropertyName("iKettle.Interrupt"),     PDRes.GetPropertyDescription("iKettle.Interrupt"));

            // The three heat settings pass no validation rule, unlike Port, Interval and the water
            // sensor bounds.
            AddPropertyDescription("iKettleComponent", "HeatTemperatureTrigger",            PDRes.GetPropertyName("iKettle.HeatTemperatureTrigger"),            PDRes.GetPropertyDescription("iKettle.HeatTemperatureTrigger"));
            AddPropertyDescription("iKettleComponent", "HeatKeepWarmMinutes",               PDRes.GetPropertyName("iKettle.HeatKeepWarmMinutes"),            PDRes.GetPropertyDescription("iKettle.HeatKeepWarmMinutes"));
            AddPropertyDescription("iKettleComponent", "HeatFormularTemperatureTrigger",    PDRes.GetPropertyName("iKettle.HeatFormularTemperatureTrigger"),    PDRes.GetPropertyDescription("iKettle.HeatFormularTemperatureTrigger"));

            // The Status property looks up its texts under iKettle.StatusString rather than under
            // a key matching its own name.
            AddPropertyDescription("iKettleComponent", "Status",                PDRes.GetPropertyName("iKettle.StatusString"),          PDRes.GetPropertyDescription("iKettle.StatusString"));
            AddPropertyDescription("iKettleComponent", "StatusNumber",          PDRes.GetPropertyName("iKettle.StatusNumber"),          PDRes.GetPropertyDescription("iKettle.StatusNumber"));
            AddPropertyDescription("iKettleComponent", "Temperature",           PDRes.GetPropertyName("iKettle.Temperature"),           PDRes.GetPropertyDescription("iKettle.Temperature"));
            AddPropertyDescription("iKettleComponent", "WaterSensor",           PDRes.GetPropertyName("iKettle.WaterSensor"),           PDRes.GetPropertyDescription("iKettle.WaterSensor"));
            AddPropertyDescription("iKettleComponent", "WaterPercent",          PDRes.GetPropertyName("iKettle.WaterPercent"),          PDRes.GetPropertyDescription("iKettle.WaterPercent"));
            AddPropertyDescription("iKettleComponent", "OnBase",                PDRes.GetPropertyName("iKettle.OnBase"),                PDRes.GetPropertyDescription("iKettle.OnBase"));

            SortProperties();
        }

        /// <summary>
        /// After AddBasicProperties, lists six settings in the order Ip, Port, Interval,
        /// WaterSensorMin, WaterSensorMax, DriverOnOff. Properties such as KeepConnectionOpen,
        /// Debug, Boil or Temperature are described but get no sort entry here.
        /// </summary>
        private void SortProperties()
        {
            AddBasicProperties();

            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Ip");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Port");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Interval");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "WaterSensorMin");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "WaterSensorMax");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }

    }
}
