/*
 * Describes two SlidingSwitchComponent properties and puts the outputs list into the settings
 * category. It also registers a list editor for that same list under
 * "SlidingSwitchComponent.SlidingSwitchOutputs".
 */
using Sydefen.Editors;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.SlidingSwitch
{
    public class SlidingSwitchComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            AddPropertyDescription("SlidingSwitchComponent", "SlidingSwitchOutputs", PDRes.GetPropertyName("SlidingSwitch.SlidingSwitchOutputs"), PDRes.GetPropertyDescription("SlidingSwitch.SlidingSwitchOutputs"), 8);
            // TickPlacement passes 0 where SlidingSwitchOutputs passes 8, and it gets no settings
            // sort entry.
            AddPropertyDescription("SlidingSwitchComponent", "TickPlacement", PDRes.GetPropertyName("SlidingSwitch.TickPlacement"), PDRes.GetPropertyDescription("SlidingSwitch.TickPlacement"), 0);

            SortProperties();
        }

        private void SortProperties()
        {
            AddBasicProperties();
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SlidingSwitchOutputs");
        }
    }

    public class SlidingSwitchPropertyEditorInfos
    {

        public static void InitPropertyEditorInfos()
        {
            // The key joins the two names used for the SlidingSwitchOutputs description above with
            // a dot.
            EditorsProvider.Singleton.RegisterEditorDescriptor("SlidingSwitchComponent.SlidingSwitchOutputs", typeof(Editors.SlidingSwitch.SlidingSwitchOutputEntryListEditorDescriptor));
        }
    }
}
