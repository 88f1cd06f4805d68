/*
 * Sets up the property grid for the macro panel component. It adds entries under two type names,
 * "MakroPanelComponent" and "MakroPanelViewModel", and replaces the TextFormat entry of
 * "SydefenVisibleComponentViewModel" with empty texts. Several entries borrow resource keys from
 * other components rather than using MakroPanelComponent keys. Unlike the driver descriptions,
 * SortProperties does not call AddBasicProperties. It writes out the full order across the
 * component, alignment, look, rights and settings categories.
 */
using Sydefen.Resources.Property;

using Sydefen.Resources.PropertyGroup;

using SydefenViewModel = Sydefen.Component.Definitions.ComponentViewModel;
using ConfigMDTypes = Sydefen.Definitions.MetaData.Configuration.ConfigurationTypes.ConfigurationTypes.ConfigMetaDataTypes;
using MetaDataTypes = Sydefen.Definitions.MetaData.PropertyMetaData.PropertyMetaDataTypes.PropertyMetaDataTypes;

using Property = Sydefen.Resources.Property;

namespace Sydefen.ComponentProvider.Descriptions.MakroPanel
{
    /// <summary>
    /// Derives directly from ComponentTypePropertyDescriptions and only overrides
    /// InitPropertyDescriptions.
    /// </summary>
    public class MakroPanelPropertyDescription : ComponentTypePropertyDescriptions
    {
        /// <summary>
        /// The sequence is base set-up, then the additions and the update, then sorting last.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // Runs first, so the UpdatePropertyDescription call below comes after anything the
            // base registered.
            base.InitPropertyDescriptions();

            // MakroPanelViewModel
            AddPropertyDescription("MakroPanelComponent", "ViewModelContainer",
                                   "",
                                   "",
                                   1,
                                   null, null);

            // SydefenVisibleComponentViewModel
            UpdatePropertyDescription("SydefenVisibleComponentViewModel", "TextFormat",
                                   "",
                                   "",
                                   1,
                                   null, null);

            // MakroPanelViewModel                                          
            AddPropertyDescription("MakroPanelComponent", "Channels",
                                   PDRes.GetPropertyName("MakroPanelComponent.Channels"),
                                   PDRes.GetPropertyDescription("MakroPanelComponent.Channels"),
                                   8,
                                   null, null);

           // Reuses the "MulticonverterComponent.Pwd" resource keys and passes 64, a value no
           // other entry in these descriptions uses. It is edited through
           // PwdChangeEditorDescriptor.
           AddPropertyDescription("MakroPanelComponent", "Pwd",
                                   PDRes.GetPropertyName("MulticonverterComponent.Pwd"),
                                   PDRes.GetPropertyDescription("MulticonverterComponent.Pwd"),
                                   64,
                                   null, null);

            // Registered under "MakroPanelViewModel", not "MakroPanelComponent", and takes its
            // texts from the "EiSController.CDisplayOnly" keys.
            AddPropertyDescription("MakroPanelViewModel", "LockedProperty",
                                   PDRes.GetPropertyName("EiSController.CDisplayOnly"),
                                   PDRes.GetPropertyDescription("EiSController.CDisplayOnly"),
                                   0,
                                   null, null);

            // Must stay after the descriptions, since it orders the properties named above.
            SortProperties();
        }

        /// <summary>
        /// Gives every property an explicit category and position, because no AddBasicProperties
        /// call supplies the common ones. A property left out of this list gets no position from
        /// here; for example, ViewModelContainer is never added.
        /// </summary>
        private void SortProperties()
        {
            // MakroPanelComponent                                          
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.COMPONENT_CATEGORY_NAME, "Name");
            // X, Y, Z and RotationAngle fill ALIGNMENT_CATEGORY_NAME in this order.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "X");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Y");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Z");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "RotationAngle");
            // Placed in LOOK_CATEGORY_NAME even though its description was replaced above with
            // empty texts.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "TextFormat");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "Effect");
            // The only entry in RIGHTS_CATEGORY_NAME.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.RIGHTS_CATEGORY_NAME, "Rights");

            // MakroPanelViewModel                                          
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "BackgroundBrush");
            // These continue LOOK_CATEGORY_NAME after TextFormat and Effect, so the look category
            // runs from TextFormat to ToolTip in call order.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "CornerRadius");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderBrush");
            // Uses the property name BorderThicknessSurrogateValue, the same string that
            // PolygonButton updates for its own border thickness entry.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderThicknessSurrogateValue");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "Visible");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "Opacity");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "ToolTip");

            // Channels, Pwd and LockedProperty are the settings entries described in this class,
            // sorted in the same order as they were added.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Pwd");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "LockedProperty");
        }
    }
}
