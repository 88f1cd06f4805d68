/*
 * Describes four LastTimeValueReceivedComponent properties, reading each name and help text from
 * PDRes under keys that start with "LastTimeValueReceivedComponent.". The sort order is then built
 * from the basic entries plus two settings entries.
 */
using Sydefen.ComponentProvider;
using Sydefen.WpfComponents.RoundedLabel;
using Sydefen.Editors;
using Sydefen.Definitions.Common.Descriptions;
using Sydefen.Definitions;
using Sydefen.Editors.StringArrayEditorComponent;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Editors.CytezaAphysEditorComponent;
using Sydefen.Editors.DateTimeController;
using Sydefen.ComponentProvider.Descriptions;
using Sydefen.Editors.EnumListEditor;
using System.Windows.Media.Effects;

namespace Sydefen.ComponentProvider.Descriptions.LastTimeValueReceived
{
    /// <summary>
    /// Description of <see cref="ILastTimeValueReceivedComponent"/> properties.
    /// </summary>
    public class LastTimeValueReceivedComponentPropertyDescription : ComponentTypePropertyDescriptions
    {
        /// <summary>
        /// Initilizes (adds) a property description of provided component type.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // Base setup runs before the four entries.
            base.InitPropertyDescriptions();

            // DateFormatString and the OnlyIfValueChanged entry below are the two that
            // SortProperties places in the settings category.
            AddPropertyDescription("LastTimeValueReceivedComponent", "DateFormatString",
            PDRes.GetPropertyName("LastTimeValueReceivedComponent.DateFormatString"),
            PDRes.GetPropertyDescription("LastTimeValueReceivedComponent.DateFormatString"), 0, null, null);

            AddPropertyDescription("LastTimeValueReceivedComponent", "OnlyIfValueChanged",
                       PDRes.GetPropertyName("LastTimeValueReceivedComponent.OnlyIfValueChanged"),
                       PDRes.GetPropertyDescription("LastTimeValueReceivedComponent.OnlyIfValueChanged"), 0, null, null);

            // SPInputLastTime and SPOutputLastTime get descriptions but no AddToSortOrder entry
            // below.
            AddPropertyDescription("LastTimeValueReceivedComponent", "SPInputLastTime",
                                      PDRes.GetPropertyName("LastTimeValueReceivedComponent.SPInputLastTime"),
                                      PDRes.GetPropertyDescription("LastTimeValueReceivedComponent.SPInputLastTime"), 0, null, null);

            AddPropertyDescription("LastTimeValueReceivedComponent", "SPOutputLastTime",
                                                  PDRes.GetPropertyName("LastTimeValueReceivedComponent.SPOutputLastTime"),
                                                  PDRes.GetPropertyDescription("LastTimeValueReceivedComponent.SPOutputLastTime"), 0, null, null);

            // Called after all four descriptions are added.
            SortProperties();

        }

        private void SortProperties()
        {
            // The basic entries are requested before the two settings entries.
            AddBasicProperties();

            // The property names here are plain strings that must match the ones given to
            // AddPropertyDescription above.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DateFormatString");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "OnlyIfValueChanged");
        }
    }
}
