/*
 * Describes the analog clock's properties for the property grid: hand and centre-cap colours, tick
 * marks, labels, icon and a time-zone value. Each is registered on AnalogClockViewModel with
 * PDRes-localized text and then sorted into the Look or Settings category. The two label switches
 * share one dependency list, and sorting runs only after every description has been added.
 */
using System.Collections.Generic;

namespace Sydefen.ComponentProvider.Descriptions.AnalogClock
{
    public class AnalogClockPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        /// <summary>
        /// Shared by the ShowDefaultLabels and ShowCustomLabels descriptions. Because the field is
        /// static, one list instance is created for the type and handed to both calls on every
        /// initialisation, so adding a name here changes both properties' dependency lists.
        /// </summary>
        private static List<string> _DependentPropertiesShowLabels = new List<string> { "ShowDefaultLabels", "ShowCustomLabels" };

        #region Methods

        public override void InitPropertyDescriptions()
        {
            // The base set-up runs before the clock-specific entries are added.
            base.InitPropertyDescriptions();
            AddPropertyDescription("AnalogClockViewModel", "HourNeedleColor", PDRes.GetPropertyName("AnalogClock.HourNeedleColor"), PDRes.GetPropertyDescription("AnalogClock.HourNeedleColor"));
            AddPropertyDescription("AnalogClockViewModel", "MinuteNeedleColor", PDRes.GetPropertyName("AnalogClock.MinuteNeedleColor"), PDRes.GetPropertyDescription("AnalogClock.MinuteNeedleColor"));
            AddPropertyDescription("AnalogClockViewModel", "SecondNeedleColor", PDRes.GetPropertyName("AnalogClock.SecondNeedleColor"), PDRes.GetPropertyDescription("AnalogClock.SecondNeedleColor"));
            AddPropertyDescription("AnalogClockViewModel", "CenterCapColor", PDRes.GetPropertyName("AnalogClock.CenterCapColor"), PDRes.GetPropertyDescription("AnalogClock.CenterCapColor"));


            AddPropertyDescription("AnalogClockViewModel", "ShowMajorTickmarks", PDRes.GetPropertyName("AnalogClock.ShowMajorTickmarks"), PDRes.GetPropertyDescription("AnalogClock.ShowMajorTickmarks"));
            AddPropertyDescription("AnalogClockViewModel", "ShowMinorTickmarks", PDRes.GetPropertyName("AnalogClock.ShowMinorTickmarks"), PDRes.GetPropertyDescription("AnalogClock.ShowMinorTickmarks"));
            // Both label properties receive the same list, and it names both of them, so each
            // property's dependency list contains itself and its partner.
            AddPropertyDescription("AnalogClockViewModel", "ShowDefaultLabels", PDRes.GetPropertyName("AnalogClock.ShowDefaultLabels"), PDRes.GetPropertyDescription("AnalogClock.ShowDefaultLabels"), pDependencyList: _DependentPropertiesShowLabels);
            AddPropertyDescription("AnalogClockViewModel", "ShowCustomLabels", PDRes.GetPropertyName("AnalogClock.ShowCustomLabels"), PDRes.GetPropertyDescription("AnalogClock.ShowCustomLabels"), pDependencyList: _DependentPropertiesShowLabels);
            AddPropertyDescription("AnalogClockViewModel", "ClockIcon", PDRes.GetPropertyName("AnalogClock.ClockIcon"), PDRes.GetPropertyDescription("AnalogClock.ClockIcon"));
            AddPropertyDescription("AnalogClockViewModel", "ShowIcon", PDRes.GetPropertyName("AnalogClock.ShowIcon"), PDRes.GetPropertyDescription("AnalogClock.ShowIcon"));


            // The property is TimeZoneSurrogate, but its text comes from the
            // AnalogClock.TimeZoneOffset key. The editor registration in
            // AnalogClockPropertyEditorInfos uses the same surrogate name.
            AddPropertyDescription("AnalogClockViewModel", "TimeZoneSurrogate", PDRes.GetPropertyName("AnalogClock.TimeZoneOffset"), PDRes.GetPropertyDescription("AnalogClock.TimeZoneOffset"));
            
            SortProperties();
        }

        private void SortProperties()
        {
            // Basic properties are added before the clock's own entries.
            AddBasicProperties();
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "CornerRadius");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderBrush");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderThicknessSurrogateValue");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "Visible");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "Opacity");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "ToolTip");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "BackgroundBrush");


            // The shared Look entries end with BackgroundBrush. The clock-specific hand, cap and
            // tick-mark entries follow in the same sequence as their descriptions.
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "HourNeedleColor");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "MinuteNeedleColor");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "SecondNeedleColor");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "CenterCapColor");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "ShowMajorTickmarks");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "ShowMinorTickmarks");

            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "ShowDefaultLabels");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "ShowCustomLabels");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "ClockIcon");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "ShowIcon");

            // TimeZoneSurrogate is the only Settings entry; every other clock property sits in
            // Look.
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "TimeZoneSurrogate");
        }

        #endregion
    }
}
