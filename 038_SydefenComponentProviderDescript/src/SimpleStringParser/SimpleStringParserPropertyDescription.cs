/*
 * Describes the two SimpleStringParserComponent properties and puts the output list into the
 * settings sort group after the basic entries. The output passes 1032 where the input passes 0.
 * Its editor is registered as "SimpleStringParserComponent.SimpleStringParserOutput" in
 * SimpleStringParserPropertyEditorInfos.
 */
using Sydefen.ComponentProvider;
using Sydefen.WpfComponents.RoundedLabel;
using Sydefen.Editors;
using Sydefen.Definitions.Common.Descriptions;
using Sydefen.Definitions;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Editors.CytezaAphysEditorComponent;
using Sydefen.Editors.DateTimeController;
using Sydefen.ComponentProvider.Descriptions;
using Sydefen.Editors.EnumListEditor;
using System.Windows.Media.Effects;

namespace Sydefen.ComponentProvider.Descriptions.SimpleStringParser
{
    /// <summary>
    /// Description of <see cref="ISimpleStringParserComponent"/> properties.
    /// </summary>
    public class SimpleStringParserPropertyDescription : ComponentTypePropertyDescriptions
    {
        /// <summary>
        /// Initilizes (adds) a property description of provided component type.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // Base setup runs before both entries.
            base.InitPropertyDescriptions();

            // To add a PropertyDescription for a properety of a component, take this.
            AddPropertyDescription("SimpleStringParserComponent", "SimpleStringParserOutput",
                                    PDRes.GetPropertyName("SimpleStringParserComponent.SimpleStringParserOutput"),
                                    PDRes.GetPropertyDescription("SimpleStringParserComponent.SimpleStringParserOutput"),
                                    1032,
                                    null,
                                    null);
            // The input's PDRes keys are the bare "SimpleStringParser_SP_Input", not keys prefixed
            // with "SimpleStringParserComponent.", so its resource entries are looked up under
            // that exact string.
            AddPropertyDescription("SimpleStringParserComponent", "SimpleStringParser_SP_Input",
                                    PDRes.GetPropertyName("SimpleStringParser_SP_Input"),
                                    PDRes.GetPropertyDescription("SimpleStringParser_SP_Input"),
                                        0, null, null);

            // Called after both descriptions exist.
            SortProperties();
        }

        private void SortProperties()
        {
            AddBasicProperties();

            // Only the output gets a sort entry; the input has none.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SimpleStringParserOutput");

        }


    }
}
