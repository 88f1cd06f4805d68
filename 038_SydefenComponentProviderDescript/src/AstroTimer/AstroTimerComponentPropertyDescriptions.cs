/*
 * Registers the display names and descriptions of the AstroTimerComponent properties, then sets
 * the order of its settings entries. InitPropertyDescriptions runs the inherited setup first. It
 * then passes each property name with a name and description looked up in PDRes under an
 * "AstroTimer." key, and ends by calling SortProperties. SortProperties refers to properties by
 * the same name strings used here, so a renamed property has to be renamed in both places. Some
 * property names share one resource key and therefore show identical text.
 */
namespace Sydefen.ComponentProvider.Descriptions.AstroTimer
{
	using Sydefen.Resources.PropertyGroup;

    /// <summary>
    ///     Definitions for the properties of the AstroTimerComponent.
    /// </summary>
    public class AstroTimerComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        /// <summary>
        ///     Initializes the property descriptions of the AstroTimerComponent.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // The inherited setup runs before any AstroTimer entry is added, so every entry below
            // is added after whatever the base class registers.
            base.InitPropertyDescriptions();
            // Each call gives the component type name, the property name, and the name and
            // description text read from PDRes; the resource key usually mirrors the property
            // name, but several calls below break that pattern.
            this.AddPropertyDescription(
                "AstroTimerComponent",
                "Timezone",
                PDRes.GetPropertyName("AstroTimer.Timezone"),
                PDRes.GetPropertyDescription("AstroTimer.Timezone"));
            this.AddPropertyDescription(
                "AstroTimerComponent",
                "Position",
                PDRes.GetPropertyName("AstroTimer.Position"),
                PDRes.GetPropertyDescription("AstroTimer.Position"));
            this.AddPropertyDescription(
                "AstroTimerComponent",
                "SunPositionOutputInterval",
                PDRes.GetPropertyName("AstroTimer.SunPositionOutputInterval"),
                PDRes.GetPropertyDescription("AstroTimer.SunPositionOutputInterval"));
            this.AddPropertyDescription(
                "AstroTimerComponent",
                "ValueToSendOnSunrise",
                PDRes.GetPropertyName("AstroTimer.ValueToSendOnSunrise"),
                PDRes.GetPropertyDescription("AstroTimer.ValueToSendOnSunrise"));
            this.AddPropertyDescription(
                "AstroTimerComponent",
                "ValueToSendOnSunriseOffset",
                PDRes.GetPropertyName("AstroTimer.ValueToSendOnSunriseOffset"),
                PDRes.GetPropertyDescription("AstroTimer.ValueToSendOnSunriseOffset"));
            this.AddPropertyDescription(
                "AstroTimerComponent",
                "ValueToSendOnSunset",
                PDRes.GetPropertyName("AstroTimer.ValueToSendOnSunset"),
                PDRes.GetPropertyDescription("AstroTimer.ValueToSendOnSunset"));
            this.AddPropertyDescription(
                "AstroTimerComponent",
                "ValueToSendOnSunsetOffset",
                PDRes.GetPropertyName("AstroTimer.ValueToSendOnSunsetOffset"),
                PDRes.GetPropertyDescription("AstroTimer.ValueToSendOnSunsetOffset"));
            // PropertySunsetOffset reads its texts from AstroTimer.SunsetOffset, the same key the
            // SunsetOffset entry further down uses, so both properties appear with the same name
            // and description.
            this.AddPropertyDescription(
                "AstroTimerComponent",
                "PropertySunsetOffset",
                PDRes.GetPropertyName("AstroTimer.SunsetOffset"),
                PDRes.GetPropertyDescription("AstroTimer.SunsetOffset"));
            // PropertySunriseOffset shares the key AstroTimer.SunriseOffset with the later
            // SunriseOffset entry, so the two show identical text.
            this.AddPropertyDescription(
                "AstroTimerComponent",
                "PropertySunriseOffset",
                PDRes.GetPropertyName("AstroTimer.SunriseOffset"),
                PDRes.GetPropertyDescription("AstroTimer.SunriseOffset"));
            // The property name carries a Property prefix that its key AstroTimer.SendAtStartup
            // lacks; SortProperties uses the property name string, not the key.
            this.AddPropertyDescription(
                "AstroTimerComponent",
                "PropertySendAtStartup",
                PDRes.GetPropertyName("AstroTimer.SendAtStartup"),
                PDRes.GetPropertyDescription("AstroTimer.SendAtStartup"));
            
            // The ten entries registered above are exactly the ones SortProperties places in the
            // settings category; this entry and all that follow receive descriptions but no
            // position from SortProperties.
            this.AddPropertyDescription(
                "AstroTimerComponent",
                "SunHours",
                PDRes.GetPropertyName("AstroTimer.SunHours"),
                PDRes.GetPropertyDescription("AstroTimer.SunHours"));

            this.AddPropertyDescription(
                "AstroTimerComponent",
                "SunPosition",
                PDRes.GetPropertyName("AstroTimer.SunPosition"),
                PDRes.GetPropertyDescription("AstroTimer.SunPosition"));

            this.AddPropertyDescription(
                "AstroTimerComponent",
                "SunAzimuth",
                PDRes.GetPropertyName("AstroTimer.SunAzimuth"),
                PDRes.GetPropertyDescription("AstroTimer.SunAzimuth"));

            this.AddPropertyDescription(
                "AstroTimerComponent",
                "SunAzimuthNorth",
                PDRes.GetPropertyName("AstroTimer.SunAzimuthNorth"),
                PDRes.GetPropertyDescription("AstroTimer.SunAzimuthNorth"));

            this.AddPropertyDescription(
                "AstroTimerComponent",
                "MoonVisibleArea",
                PDRes.GetPropertyName("AstroTimer.MoonVisibleArea"),
                PDRes.GetPropertyDescription("AstroTimer.MoonVisibleArea"));

            this.AddPropertyDescription(
                "AstroTimerComponent",
                "MoonPhaseNumber",
                PDRes.GetPropertyName("AstroTimer.MoonPhaseNumber"),
                PDRes.GetPropertyDescription("AstroTimer.MoonPhaseNumber"));
            
            // SunriseOffset differs from PropertySunriseOffset only in its property name string;
            // both read AstroTimer.SunriseOffset.
            this.AddPropertyDescription(
                 "AstroTimerComponent",
                 "SunriseOffset",
                 PDRes.GetPropertyName("AstroTimer.SunriseOffset"),
                 PDRes.GetPropertyDescription("AstroTimer.SunriseOffset"));

            this.AddPropertyDescription(
                 "AstroTimerComponent",
                 "SunriseOffsetSwitch",
                 PDRes.GetPropertyName("AstroTimer.SunriseOffsetSwitch"),
                 PDRes.GetPropertyDescription("AstroTimer.SunriseOffsetSwitch"));

            this.AddPropertyDescription(
                 "AstroTimerComponent",
                 "SunriseSwitch",
                 PDRes.GetPropertyName("AstroTimer.SunriseSwitch"),
                 PDRes.GetPropertyDescription("AstroTimer.SunriseSwitch"));

            this.AddPropertyDescription(
                 "AstroTimerComponent",
                 "SunriseTime",
                 PDRes.GetPropertyName("AstroTimer.SunriseTime"),
                 PDRes.GetPropertyDescription("AstroTimer.SunriseTime"));

            // SunsetOffset and PropertySunsetOffset likewise share AstroTimer.SunsetOffset.
            this.AddPropertyDescription(
                 "AstroTimerComponent",
                 "SunsetOffset",
                 PDRes.GetPropertyName("AstroTimer.SunsetOffset"),
                 PDRes.GetPropertyDescription("AstroTimer.SunsetOffset"));

            this.AddPropertyDescription(
                 "AstroTimerComponent",
                 "SunsetOffsetSwitch",
                 PDRes.GetPropertyName("AstroTimer.SunsetOffsetSwitch"),
                 PDRes.GetPropertyDescription("AstroTimer.SunsetOffsetSwitch"));

            this.AddPropertyDescription(
                 "AstroTimerComponent",
                 "SunsetSwitch",
                 PDRes.GetPropertyName("AstroTimer.SunsetSwitch"),
                 PDRes.GetPropertyDescription("AstroTimer.SunsetSwitch"));

            this.AddPropertyDescription(
                 "AstroTimerComponent",
                 "SunsetTime",
                 PDRes.GetPropertyName("AstroTimer.SunsetTime"),
                 PDRes.GetPropertyDescription("AstroTimer.SunsetTime"));
            
            this.AddPropertyDescription(
                 "AstroTimerComponent",
                 "SunsetOffsetTime",
                 PDRes.GetPropertyName("AstroTimer.SunsetOffsetTime"),
                 PDRes.GetPropertyDescription("AstroTimer.SunsetOffsetTime"));
            
            this.AddPropertyDescription(
                 "AstroTimerComponent",
                 "SunriseOffsetTime",
                 PDRes.GetPropertyName("AstroTimer.SunriseOffsetTime"),
                 PDRes.GetPropertyDescription("AstroTimer.SunriseOffsetTime"));

            // Ordering runs last, after every description has been added, and affects only the ten
            // settings entries named in SortProperties.
            this.SortProperties();
        }

        /// <summary>
        ///     Determines in which order the properties are displayed in the UI.
        /// </summary>
        private void SortProperties()
        {
            // The AstroTimer settings are added to the sort order after the call to
            // AddBasicProperties, so they come after whatever entries that call adds.
            this.AddBasicProperties();
            this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Timezone");
            this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Position");
            this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SunPositionOutputInterval");
            // Sunrise entries form one block: the value sent at sunrise, the value sent at the
            // offset, then the offset itself. The sunset block that follows repeats this pattern.
            this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ValueToSendOnSunrise");
            this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ValueToSendOnSunriseOffset");
            this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PropertySunriseOffset");
            this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ValueToSendOnSunset");
            this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ValueToSendOnSunsetOffset");
            this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PropertySunsetOffset");
            // PropertySendAtStartup is placed last in the settings category.
            this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PropertySendAtStartup");
        }
    }
}
