/*
 * Registers the property descriptions of the PrayTimerComponent type and then sets the order in
 * which its settings are listed. InitPropertyDescriptions first runs the base registration. It
 * then calls AddPropertyDescription once per property, passing the component type name, the
 * property name, and a display name and description fetched from PDRes under a "PrayTimer." key.
 * Last it calls SortProperties, which calls AddBasicProperties and then places only the
 * configuration properties in the settings category, one AddToSortOrder call each. The property
 * names here are the same strings that PrayTimerPropertyEditorInfos joins to "PrayTimerComponent."
 * when it registers editors, so the two files must be kept in step.
 */
#region Usings
using Sydefen.Component.Definitions;
#endregion
namespace Sydefen.ComponentProvider.Descriptions.PrayTimer
{
    /// <summary>
    /// Holds no fields of its own. AddPropertyDescription, AddBasicProperties and AddToSortOrder
    /// are called unqualified and come from ComponentTypePropertyDescriptions, so all state built
    /// here lives in the base class.
    /// </summary>
    public class PrayTimerComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            // Runs the base implementation before any PrayTimer entry is added. Without this call,
            // whatever the base class registers would be skipped.
            base.InitPropertyDescriptions();

            // The arguments are the component type name, the property name, display text and
            // description text read from PDRes under the same key, the number 0 and two nulls. The
            // property name is what other code refers to, while the key only selects text, so the
            // two need not match (see AdjustmentMethod below).
            AddPropertyDescription("PrayTimerComponent", "Timezone", PDRes.GetPropertyName("PrayTimer.Timezone"), PDRes.GetPropertyDescription("PrayTimer.Timezone"), 0, null, null);
            AddPropertyDescription("PrayTimerComponent", "Position", PDRes.GetPropertyName("PrayTimer.Position"), PDRes.GetPropertyDescription("PrayTimer.Position"), 0, null, null);
            AddPropertyDescription("PrayTimerComponent", "Duration", PDRes.GetPropertyName("PrayTimer.Duration"), PDRes.GetPropertyDescription("PrayTimer.Duration"), 0, null, null);
            AddPropertyDescription("PrayTimerComponent", "StartOffset", PDRes.GetPropertyName("PrayTimer.StartOffset"), PDRes.GetPropertyDescription("PrayTimer.StartOffset"), 0, null, null);
            AddPropertyDescription("PrayTimerComponent", "EndOffset", PDRes.GetPropertyName("PrayTimer.EndOffset"), PDRes.GetPropertyDescription("PrayTimer.EndOffset"), 0, null, null);
            // There is one ValueToSendOnStart and one ValueToSendOnEnd property for each of the
            // seven periods, Fajr, Sunrise, Dhuhr, Asr, Sunset, Maghrib and Isha.
            AddPropertyDescription("PrayTimerComponent", "ValueToSendOnStartFajr", PDRes.GetPropertyName("PrayTimer.ValueToSendOnStartFajr"), PDRes.GetPropertyDescription("PrayTimer.ValueToSendOnStartFajr"), 0, null, null);
            AddPropertyDescription("PrayTimerComponent", "ValueToSendOnEndFajr", PDRes.GetPropertyName("PrayTimer.ValueToSendOnEndFajr"), PDRes.GetPropertyDescription("PrayTimer.ValueToSendOnEndFajr"), 0, null, null);
            AddPropertyDescription("PrayTimerComponent", "ValueToSendOnStartSunrise", PDRes.GetPropertyName("PrayTimer.ValueToSendOnStartSunrise"), PDRes.GetPropertyDescription("PrayTimer.ValueToSendOnStartSunrise"), 0, null, null);
            AddPropertyDescription("PrayTimerComponent", "ValueToSendOnEndSunrise", PDRes.GetPropertyName("PrayTimer.ValueToSendOnEndSunrise"), PDRes.GetPropertyDescription("PrayTimer.ValueToSendOnEndSunrise"), 0, null, null);
            AddPropertyDescription("PrayTimerComponent", "ValueToSendOnStartDhuhr", PDRes.GetPropertyName("PrayTimer.ValueToSendOnStartDhuhr"), PDRes.GetPropertyDescription("PrayTimer.ValueToSendOnStartDhuhr"), 0, null, null);
            AddPropertyDescription("PrayTimerComponent", "ValueToSendOnEndDhuhr", PDRes.GetPropertyName("PrayTimer.ValueToSendOnEndDhuhr"), PDRes.GetPropertyDescription("PrayTimer.ValueToSendOnEndDhuhr"), 0, null, null);
            AddPropertyDescription("PrayTimerComponent", "ValueToSendOnStartAsr", PDRes.GetPropertyName("PrayTimer.ValueToSendOnStartAsr"), PDRes.GetPropertyDescription("PrayTimer.ValueToSendOnStartAsr"), 0, null, null);
            AddPropertyDescription("PrayTimerComponent", "ValueToSendOnEndAsr", PDRes.GetPropertyName("PrayTimer.ValueToSendOnEndAsr"), PDRes.GetPropertyDescription("PrayTimer.ValueToSendOnEndAsr"), 0, null, null);
            AddPropertyDescription("PrayTimerComponent", "ValueToSendOnStartSunset", PDRes.GetPropertyName("PrayTimer.ValueToSendOnStartSunset"), PDRes.GetPropertyDescription("PrayTimer.ValueToSendOnStartSunset"), 0, null, null);
            AddPropertyDescription("PrayTimerComponent", "ValueToSendOnEndSunset", PDRes.GetPropertyName("PrayTimer.ValueToSendOnEndSunset"), PDRes.GetPropertyDescription("PrayTimer.ValueToSendOnEndSunset"), 0, null, null);
            AddPropertyDescription("PrayTimerComponent", "ValueToSendOnStartMaghrib", PDRes.GetPropertyName("PrayTimer.ValueToSendOnStartMaghrib"), PDRes.GetPropertyDescription("PrayTimer.ValueToSendOnStartMaghrib"), 0, null, null);
            AddPropertyDescription("PrayTimerComponent", "ValueToSendOnEndMaghrib", PDRes.GetPropertyName("PrayTimer.ValueToSendOnEndMaghrib"), PDRes.GetPropertyDescription("PrayTimer.ValueToSendOnEndMaghrib"), 0, null, null);
            AddPropertyDescription("PrayTimerComponent", "ValueToSendOnStartIsha", PDRes.GetPropertyName("PrayTimer.ValueToSendOnStartIsha"), PDRes.GetPropertyDescription("PrayTimer.ValueToSendOnStartIsha"), 0, null, null);
            AddPropertyDescription("PrayTimerComponent", "ValueToSendOnEndIsha", PDRes.GetPropertyName("PrayTimer.ValueToSendOnEndIsha"), PDRes.GetPropertyDescription("PrayTimer.ValueToSendOnEndIsha"), 0, null, null);
            // These three property names equal the names PrayTimerPropertyEditorInfos registers
            // the calculation, juristic and adjustment editors for.
            AddPropertyDescription("PrayTimerComponent", "CalculationMethod", PDRes.GetPropertyName("PrayTimer.CalculationMethod"), PDRes.GetPropertyDescription("PrayTimer.CalculationMethod"), 0, null, null);
            AddPropertyDescription("PrayTimerComponent", "JuristicMethod", PDRes.GetPropertyName("PrayTimer.JuristicMethod"), PDRes.GetPropertyDescription("PrayTimer.JuristicMethod"), 0, null, null);
            // The property is named AdjustmentMethod, but its text comes from the
            // PrayTimer.HighLatitudeAdjustment key. If the property is renamed,
            // "PrayTimerComponent.AdjustmentMethod" in PrayTimerPropertyEditorInfos and the
            // AddToSortOrder call below must change with it. The resource key can stay as it is.
            AddPropertyDescription("PrayTimerComponent", "AdjustmentMethod", PDRes.GetPropertyName("PrayTimer.HighLatitudeAdjustment"), PDRes.GetPropertyDescription("PrayTimer.HighLatitudeAdjustment"), 0, null, null);
            
            // SpStartOffset and SpEndOffset reuse the StartOffset and EndOffset resource keys.
            // They therefore show the same name and description as those two settings, although
            // they are separate properties.
            AddPropertyDescription("PrayTimerComponent", "SpStartOffset", PDRes.GetPropertyName("PrayTimer.StartOffset"), PDRes.GetPropertyDescription("PrayTimer.StartOffset"), 0, null, null);
            AddPropertyDescription("PrayTimerComponent", "SpEndOffset", PDRes.GetPropertyName("PrayTimer.EndOffset"), PDRes.GetPropertyDescription("PrayTimer.EndOffset"), 0, null, null);
            // The entries from here on cover the next prayer's name and countdown, and for each
            // period a StartTime, an Active and an ActiveOffset property.
            AddPropertyDescription("PrayTimerComponent", "NextPrayTimeName", PDRes.GetPropertyName("PrayTimer.NextPrayTimeName"), PDRes.GetPropertyDescription("PrayTimer.NextPrayTimeName"), 0, null, null);
            AddPropertyDescription("PrayTimerComponent", "NextPrayTimeCountdown", PDRes.GetPropertyName("PrayTimer.NextPrayTimeCountdown"), PDRes.GetPropertyDescription("PrayTimer.NextPrayTimeCountdown"), 0, null, null);
            // This is the Fajr group. The same StartTime, Active and ActiveOffset pattern repeats
            // for Sunrise, Dhuhr, Asr, Sunset, Maghrib and Isha, each with its own resource key.
            AddPropertyDescription("PrayTimerComponent", "FajrStartTime", PDRes.GetPropertyName("PrayTimer.FajrStartTime"), PDRes.GetPropertyDescription("PrayTimer.FajrStartTime"), 0, null, null);
            AddPropertyDescription("PrayTimerComponent", "FajrActive", PDRes.GetPropertyName("PrayTimer.FajrActive"), PDRes.GetPropertyDescription("PrayTimer.FajrActive"), 0, null, null);
            AddPropertyDescription("PrayTimerComponent", "FajrActiveOffset", PDRes.GetPropertyName("PrayTimer.FajrActiveOffset"), PDRes.GetPropertyDescription("PrayTimer.FajrActiveOffset"), 0, null, null);
            AddPropertyDescription("PrayTimerComponent", "SunriseStartTime", PDRes.GetPropertyName("PrayTimer.SunriseStartTime"), PDRes.GetPropertyDescription("PrayTimer.SunriseStartTime"), 0, null, null);
            AddPropertyDescription("PrayTimerComponent", "SunriseActive", PDRes.GetPropertyName("PrayTimer.SunriseActive"), PDRes.GetPropertyDescription("PrayTimer.SunriseActive"), 0, null, null);
            AddPropertyDescription("PrayTimerComponent", "SunriseActiveOffset", PDRes.GetPropertyName("PrayTimer.SunriseActiveOffset"), PDRes.GetPropertyDescription("PrayTimer.SunriseActiveOffset"), 0, null, null);
            AddPropertyDescription("PrayTimerComponent", "DhuhrStartTime", PDRes.GetPropertyName("PrayTimer.DhuhrStartTime"), PDRes.GetPropertyDescription("PrayTimer.DhuhrStartTime"), 0, null, null);
            AddPropertyDescription("PrayTimerComponent", "DhuhrActive", PDRes.GetPropertyName("PrayTimer.DhuhrActive"), PDRes.GetPropertyDescription("PrayTimer.DhuhrActive"), 0, null, null);
            AddPropertyDescription("PrayTimerComponent", "DhuhrActiveOffset", PDRes.GetPropertyName("PrayTimer.DhuhrActiveOffset"), PDRes.GetPropertyDescription("PrayTimer.DhuhrActiveOffset"), 0, null, null);
            AddPropertyDescription("PrayTimerComponent", "AsrStartTime", PDRes.GetPropertyName("PrayTimer.AsrStartTime"), PDRes.GetPropertyDescription("PrayTimer.AsrStartTime"), 0, null, null);
            AddPropertyDescription("PrayTimerComponent", "AsrActive", PDRes.GetPropertyName("PrayTimer.AsrActive"), PDRes.GetPropertyDescription("PrayTimer.AsrActive"), 0, null, null);
            AddPropertyDescription("PrayTimerComponent", "AsrActiveOffset", PDRes.GetPropertyName("PrayTimer.AsrActiveOffset"), PDRes.GetPropertyDescription("PrayTimer.AsrActiveOffset"), 0, null, null);
            AddPropertyDescription("PrayTimerComponent", "SunsetStartTime", PDRes.GetPropertyName("PrayTimer.SunsetStartTime"), PDRes.GetPropertyDescription("PrayTimer.SunsetStartTime"), 0, null, null);
            AddPropertyDescription("PrayTimerComponent", "SunsetActive", PDRes.GetPropertyName("PrayTimer.SunsetActive"), PDRes.GetPropertyDescription("PrayTimer.SunsetActive"), 0, null, null);
            AddPropertyDescription("PrayTimerComponent", "SunsetActiveOffset", PDRes.GetPropertyName("PrayTimer.SunsetActiveOffset"), PDRes.GetPropertyDescription("PrayTimer.SunsetActiveOffset"), 0, null, null);
            AddPropertyDescription("PrayTimerComponent", "MaghribStartTime", PDRes.GetPropertyName("PrayTimer.MaghribStartTime"), PDRes.GetPropertyDescription("PrayTimer.MaghribStartTime"), 0, null, null);
            AddPropertyDescription("PrayTimerComponent", "MaghribActive", PDRes.GetPropertyName("PrayTimer.MaghribActive"), PDRes.GetPropertyDescription("PrayTimer.MaghribActive"), 0, null, null);
            AddPropertyDescription("PrayTimerComponent", "MaghribActiveOffset", PDRes.GetPropertyName("PrayTimer.MaghribActiveOffset"), PDRes.GetPropertyDescription("PrayTimer.MaghribActiveOffset"), 0, null, null);
            AddPropertyDescription("PrayTimerComponent", "IshaStartTime", PDRes.GetPropertyName("PrayTimer.IshaStartTime"), PDRes.GetPropertyDescription("PrayTimer.IshaStartTime"), 0, null, null);
            AddPropertyDescription("PrayTimerComponent", "IshaActive", PDRes.GetPropertyName("PrayTimer.IshaActive"), PDRes.GetPropertyDescription("PrayTimer.IshaActive"), 0, null, null);
            AddPropertyDescription("PrayTimerComponent", "IshaActiveOffset", PDRes.GetPropertyName("PrayTimer.IshaActiveOffset"), PDRes.GetPropertyDescription("PrayTimer.IshaActiveOffset"), 0, null, null);


            // The order is set only after every description above has been added.
            SortProperties();

        }

        /// <summary>
        /// Builds the display order: first AddBasicProperties, then the settings in the sequence of
        /// the AddToSortOrder calls below. In places this sequence differs from the order in which
        /// the properties were registered above.
        /// </summary>
        private void SortProperties()
        {
            // Called ahead of any of this component's own AddToSortOrder calls.
            AddBasicProperties();

            // Every call in this method uses SETTINGS_CATEGORY_NAME as the category. Time zone and
            // position come first.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Timezone");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Position");

            // The three calculation choices are placed right after Position and ahead of Duration,
            // although they were registered last among the settings.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CalculationMethod");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "JuristicMethod");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AdjustmentMethod");

            // Duration and the two offsets follow the calculation choices.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Duration");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "StartOffset");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "EndOffset");

            // The start and end values follow the periods in sequence, except that Maghrib is
            // listed before Sunset here, while the registration above has Sunset first.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ValueToSendOnStartFajr");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ValueToSendOnEndFajr");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ValueToSendOnStartSunrise");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ValueToSendOnEndSunrise");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ValueToSendOnStartDhuhr");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ValueToSendOnEndDhuhr");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ValueToSendOnStartAsr");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ValueToSendOnEndAsr");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ValueToSendOnStartMaghrib");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ValueToSendOnEndMaghrib");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ValueToSendOnStartSunset");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ValueToSendOnEndSunset");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ValueToSendOnStartIsha");
            // This is the last entry. NextPrayTimeName, NextPrayTimeCountdown, the StartTime,
            // Active and ActiveOffset properties and the two Sp offsets get no AddToSortOrder
            // call.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ValueToSendOnEndIsha");


        }
    }
}
