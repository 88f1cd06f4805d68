/*
 * Registers designer descriptions for four DateTimeReceiverComponent properties and then builds
 * their sort order. Each display name and help text comes from PDRes under a key that starts with
 * "DateTimeReceiver.". InitPropertyDescriptions adds all the descriptions first and calls
 * SortProperties as its last step.
 */
using System;
using Sydefen.ComponentProvider;
using Sydefen.WpfComponents.RoundedLabel;
using Sydefen.Editors;
using Sydefen.Definitions.Common.Descriptions;
using Sydefen.Definitions;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Editors.CytezaAphysEditorComponent;
using Sydefen.Editors.DateTimeController;
using Sydefen.Editors.EnumListEditor;
using System.Windows.Media.Effects;

namespace Sydefen.ComponentProvider.Descriptions.DateTimeReceiver
{
    /// <summary>
    /// Description of date time receiver component properties.
    /// </summary>
    public class DateTimeReceiverComponentPropertyDescription : ComponentTypePropertyDescriptions
    {
        /// <summary>
        /// Initilizes (adds) a property description of provided component type.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // The base override runs before any entry here is added, so whatever it sets up is in
            // place first.
            base.InitPropertyDescriptions();

            // To add a PropertyDescription for a properety of a component, take this.
            AddPropertyDescription("DateTimeReceiverComponent", "DateTimeReceiver_Property_Interval",
                                            PDRes.GetPropertyName("DateTimeReceiver.Interval"),
                                            PDRes.GetPropertyDescription("DateTimeReceiver.Interval"),
                                            0, null, null);

            // The component type name, a dot and this property name form the key that
            // DateTimeReceiverPropertyEditorInfos uses to register EditorDescriptorDateTimeType,
            // so renaming either string means renaming both.
            AddPropertyDescription("DateTimeReceiverComponent", "DateTimeReceiver_Property_Type",
                                            PDRes.GetPropertyName("DateTimeReceiver.Type"),
                                            PDRes.GetPropertyDescription("DateTimeReceiver.Type"),
                                            0, null, null);

            // Date and Time get descriptions but no AddToSortOrder entry in SortProperties; only
            // Interval and Type are placed in the settings category.
            AddPropertyDescription("DateTimeReceiverComponent", "DateTimeReceiver_SP_Date",
                                            PDRes.GetPropertyName("DateTimeReceiver.Date"),
                                            PDRes.GetPropertyDescription("DateTimeReceiver.Date"),
                                            0, null, null);

            AddPropertyDescription("DateTimeReceiverComponent", "DateTimeReceiver_SP_Time",
                                            PDRes.GetPropertyName("DateTimeReceiver.Time"),
                                            PDRes.GetPropertyDescription("DateTimeReceiver.Time"),
                                            0, null, null);

            // Runs after all four descriptions have been added.
            SortProperties();
        }

        private void SortProperties()
        {
            // The shared basic entries are requested before the two component-specific settings
            // entries below.
            AddBasicProperties();

            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DateTimeReceiver_Property_Interval");
            // Each name passed here is a plain string with no compile-time link to the names in
            // AddPropertyDescription, so a typo fails silently.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DateTimeReceiver_Property_Type");

        }
    }
}
