/*
 * Builds the property-grid metadata for the alarm indicator. Each property of
 * AlarmIndicatorComponent or AlarmIndicatorViewModel is registered with a display name and a
 * description looked up in PDRes under a resource key, and is then placed in the Look or Settings
 * category. InitPropertyDescriptions runs the base initialisation first, then adds every
 * description, and calls SortProperties only at the end, so all descriptions exist before any sort
 * entry is added. Renaming a property means changing both its description call and its sort entry,
 * because both refer to it by the same plain string.
 */
namespace Sydefen.ComponentProvider.Descriptions.AlarmIndicator
{
    /// <summary>
    /// Derives from ComponentTypePropertyDescriptions and overrides only InitPropertyDescriptions;
    /// AddPropertyDescription, AddToSortOrder and AddBasicProperties all come from that base.
    /// </summary>
    public class AlarmIndicatorComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        #region Methods

        public override void InitPropertyDescriptions()
        {
            // The base set-up runs before the alarm-specific entries are added.
            base.InitPropertyDescriptions();
            // Each call passes the owning type name, the property name on that type, and a
            // localized name and description fetched from PDRes with one resource key. For
            // example, property Alarmmeldung on AlarmIndicatorComponent reads both texts from key
            // AlarmIndicator.Alarmmeldung.
            AddPropertyDescription("AlarmIndicatorComponent", "Alarmmeldung", PDRes.GetPropertyName("AlarmIndicator.Alarmmeldung"), PDRes.GetPropertyDescription("AlarmIndicator.Alarmmeldung"));
            AddPropertyDescription("AlarmIndicatorComponent", "Quittierung", PDRes.GetPropertyName("AlarmIndicator.Quittierung"), PDRes.GetPropertyDescription("AlarmIndicator.Quittierung"));
            AddPropertyDescription("AlarmIndicatorViewModel", "BlinkingFrequency", PDRes.GetPropertyName("AlarmIndicator.BlinkingFrequency"), PDRes.GetPropertyDescription("AlarmIndicator.BlinkingFrequency"));
            // Here the resource key and the property name differ: ManualAlarmState is shown with
            // the text stored under AlarmIndicator.StateIndex, and UseBeeper below uses
            // AlarmIndicator.AcousticOutput. Renaming a resource entry therefore has to be matched
            // by key, not by property name.
            AddPropertyDescription("AlarmIndicatorViewModel", "ManualAlarmState", PDRes.GetPropertyName("AlarmIndicator.StateIndex"), PDRes.GetPropertyDescription("AlarmIndicator.StateIndex"));
            AddPropertyDescription("AlarmIndicatorViewModel", "AcousticAlarm", PDRes.GetPropertyName("AlarmIndicator.AcousticAlarm"), PDRes.GetPropertyDescription("AlarmIndicator.AcousticAlarm"));
            AddPropertyDescription("AlarmIndicatorViewModel", "UseBeeper", PDRes.GetPropertyName("AlarmIndicator.AcousticOutput"), PDRes.GetPropertyDescription("AlarmIndicator.AcousticOutput"));
            AddPropertyDescription("AlarmIndicatorViewModel", "ChangePage", PDRes.GetPropertyName("AlarmIndicator.ChangePage"), PDRes.GetPropertyDescription("AlarmIndicator.ChangePage"));
            AddPropertyDescription("AlarmIndicatorViewModel", "ImageError", PDRes.GetPropertyName("AlarmIndicator.ImageError"), PDRes.GetPropertyDescription("AlarmIndicator.ImageError"));
            AddPropertyDescription("AlarmIndicatorViewModel", "ImageNoError", PDRes.GetPropertyName("AlarmIndicator.ImageNoError"), PDRes.GetPropertyDescription("AlarmIndicator.ImageNoError"));
            AddPropertyDescription("AlarmIndicatorViewModel", "ImageNotConfirmed", PDRes.GetPropertyName("AlarmIndicator.ImageNotConfirmed"), PDRes.GetPropertyDescription("AlarmIndicator.ImageNotConfirmed"));
            AddPropertyDescription("AlarmIndicatorViewModel", "ImageUnknown", PDRes.GetPropertyName("AlarmIndicator.ImageUnknown"), PDRes.GetPropertyDescription("AlarmIndicator.ImageUnknown"));
            AddPropertyDescription("AlarmIndicatorViewModel", "FaultText", PDRes.GetPropertyName("AlarmIndicator.FaultText"), PDRes.GetPropertyDescription("AlarmIndicator.FaultText"));
            // From here on the keys use the AlarmIndicatorViewModel prefix rather than
            // AlarmIndicator. The key is a separate string from the owner type name and has to
            // match the resource entry as written.
            AddPropertyDescription("AlarmIndicatorViewModel", "WaveFileName", PDRes.GetPropertyName("AlarmIndicatorViewModel.WaveFileName"), PDRes.GetPropertyDescription("AlarmIndicatorViewModel.WaveFileName"));
            AddPropertyDescription("AlarmIndicatorViewModel", "SetToForeground", PDRes.GetPropertyName("AlarmIndicatorViewModel.SetToForeground"), PDRes.GetPropertyDescription("AlarmIndicatorViewModel.SetToForeground"));
            AddPropertyDescription("AlarmIndicatorViewModel", "RespectVisibleRight", PDRes.GetPropertyName("AlarmIndicatorViewModel.RespectVisibleRight"), PDRes.GetPropertyDescription("AlarmIndicatorViewModel.RespectVisibleRight"));

            // The remaining entries belong to AlarmIndicatorComponent rather than to the view
            // model.
            AddPropertyDescription("AlarmIndicatorComponent", "FaultState", PDRes.GetPropertyName("AlarmIndicator.FaultState"), PDRes.GetPropertyDescription("AlarmIndicator.FaultState"));
            // The resource key here does not follow the property name SendAlarmConfirmation; the
            // text is looked up under the key exactly as spelled.
            AddPropertyDescription("AlarmIndicatorComponent", "SendAlarmConfirmation", PDRes.GetPropertyName("AlarmindicatorComponent.SendAlarmConfirm"), PDRes.GetPropertyDescription("AlarmindicatorComponent.SendAlarmConfirm"));
            AddPropertyDescription("AlarmIndicatorComponent", "ConfirmAlarmTriggered", PDRes.GetPropertyName("AlarmIndicatorComponent.ConfirmAlarmTriggered"), PDRes.GetPropertyDescription("AlarmIndicatorComponent.ConfirmAlarmTriggered"));
            AddPropertyDescription("AlarmIndicatorComponent", "ConfirmAlarmEnded", PDRes.GetPropertyName("AlarmIndicatorComponent.ConfirmAlarmEnded"), PDRes.GetPropertyDescription("AlarmIndicatorComponent.ConfirmAlarmEnded"));
            // SpInAcousticAlarmBySp and SpInWaveFileName reuse the resource keys of the view
            // model's AcousticAlarm and WaveFileName. Both pairs therefore show identical names
            // and descriptions, and editing one resource entry changes both.
            AddPropertyDescription("AlarmIndicatorComponent", "SpInAcousticAlarmBySp", PDRes.GetPropertyName("AlarmIndicator.AcousticAlarm"), PDRes.GetPropertyDescription("AlarmIndicator.AcousticAlarm"));
            AddPropertyDescription("AlarmIndicatorComponent", "SpInWaveFileName", PDRes.GetPropertyName("AlarmIndicatorViewModel.WaveFileName"), PDRes.GetPropertyDescription("AlarmIndicatorViewModel.WaveFileName"));

            // Sorting is called last, after every description above has been registered.
            SortProperties();
        }

        /// <summary>
        /// Lays out the grid: AddBasicProperties first, then the Look entries, then the Settings
        /// entries. Each call carries only a category and a property name, so within a category the
        /// call sequence is the only thing that separates one position from the next.
        /// </summary>
        private void SortProperties()
        {
            AddBasicProperties();
            // Here BackgroundBrush opens the Look group ahead of CornerRadius, whereas the analog
            // clock lists it last among its shared Look entries.
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "BackgroundBrush");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "CornerRadius");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderBrush");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderThicknessSurrogateValue");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "Visible");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "Opacity");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "ToolTip");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "ControlBackgroundImage");
            // The Settings group mixes names from the component (FaultState) and from the view
            // model (FaultText), because a sort entry names only the property and not its owning
            // type.
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "FaultState");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "FaultText");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "BlinkingFrequency");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AcousticAlarm");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UseBeeper");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ManualAlarmState");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ChangePage");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SendAlarmConfirmation");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ConfirmAlarmTriggered");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ConfirmAlarmEnded");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ImageError");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ImageNoError");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ImageNotConfirmed");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ImageUnknown");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SetToForeground");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "WaveFileName");
            AddToSortOrder(Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "RespectVisibleRight");
        }

        #endregion
    }
}
