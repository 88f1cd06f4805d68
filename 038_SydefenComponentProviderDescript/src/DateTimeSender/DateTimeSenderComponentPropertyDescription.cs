/*
 * Registers designer descriptions for three DateTimeSenderComponent properties: Trigger, Date and
 * Time. Each display name and help text is read from PDRes under a key that starts with
 * "DateTimeSender.". Only the shared basic sort entries are then requested.
 */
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

namespace Sydefen.ComponentProvider.Descriptions.DateTimeSender
{
    /// <summary>
    /// Description of date time sender component properties.
    /// </summary>
    public class DateTimeSenderComponentPropertyDescription : ComponentTypePropertyDescriptions
    {
        /// <summary>
        /// Initilizes (adds) a property description of provided component type.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // Base setup runs first, ahead of the three entries below.
            base.InitPropertyDescriptions();

            // To add a PropertyDescription for a properety of a component, take this.
            AddPropertyDescription("DateTimeSenderComponent", "DateTimeSender_SP_Trigger",
                                            PDRes.GetPropertyName("DateTimeSender.Trigger"),
                                            PDRes.GetPropertyDescription("DateTimeSender.Trigger"),
                                            0, null, null);

            // Like Trigger, this passes 0 and two nulls. The first null sits where SnmpManager
            // passes an IntegerRangeValidationRule, so no range rule is attached here.
            AddPropertyDescription("DateTimeSenderComponent", "DateTimeSender_SP_Date",
                                            PDRes.GetPropertyName("DateTimeSender.Date"),
                                            PDRes.GetPropertyDescription("DateTimeSender.Date"),
                                            0, null, null);

            AddPropertyDescription("DateTimeSenderComponent", "DateTimeSender_SP_Time",
                                            PDRes.GetPropertyName("DateTimeSender.Time"),
                                            PDRes.GetPropertyDescription("DateTimeSender.Time"),
                                            0, null, null);
            // Called after all three descriptions are added.
            SortProperties();
        }

        private void SortProperties()
        {
            // No component-specific AddToSortOrder calls follow, unlike the receiver, so none of
            // Trigger, Date or Time gets its own sort entry.
            AddBasicProperties();
        }
    }
}
