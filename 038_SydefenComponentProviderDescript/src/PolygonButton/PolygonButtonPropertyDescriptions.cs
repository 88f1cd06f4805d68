/*
 * Extends the button property descriptions with a PolygonBackground entry and replaces the texts
 * of eight inherited entries. It derives from ButtonComponentPropertyDescriptions, so
 * base.InitPropertyDescriptions runs the button set-up before anything here. The
 * UpdatePropertyDescription calls then address existing entries by type-name string,
 * "ButtonViewModel" or "SydefenViewModel", and pass 1 as the numeric argument. SortProperties only
 * positions the new entry.
 */
using Sydefen.ComponentProvider.Descriptions.Button;

using Sydefen.ComponentProvider.PolygonButton;

using Sydefen.Component.Definitions;


using Sydefen.Resources.Property;
using Sydefen.Resources.PropertyGroup;

using SydefenViewModel = Sydefen.Component.Definitions.ComponentViewModel;
using ConfigMDTypes = Sydefen.Definitions.MetaData.Configuration.ConfigurationTypes.ConfigurationTypes.ConfigMetaDataTypes;
using MetaDataTypes = Sydefen.Definitions.MetaData.PropertyMetaData.PropertyMetaDataTypes.PropertyMetaDataTypes;


namespace Sydefen.ComponentProvider.Descriptions.PolygonButton
{
    /// <summary>
    /// Inherits the button descriptions instead of ComponentTypePropertyDescriptions, which puts
    /// the button entries in place for the updates below.
    /// </summary>
    public class PolygonButtonPropertyDescriptions : ButtonComponentPropertyDescriptions
    {
        /// <summary>
        /// The sequence is base button set-up, then the new entry, then the text updates, then
        /// sorting.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // Must run first, because the updates that follow act on entries under
            // "ButtonViewModel" and "SydefenViewModel".
            base.InitPropertyDescriptions();
            //
            // PolygonButtonViewModel
            //

            AddPropertyDescription("PolygonButtonViewModel", "PolygonBackground",
                                   PDRes.GetPropertyName("PolygonButtonViewModel.PolygonBackground"),
                                   PDRes.GetPropertyDescription("PolygonButtonViewModel.PolygonBackground"),
                                   0,
                                   null, null);


            // Alte Beschreibungen mit neuen Texten überschreiben

            UpdatePropertyDescription("ButtonViewModel", "TextOn", 
                                      PDRes.GetPropertyName("DevExpressButton.Text1"),
                                      PDRes.GetPropertyDescription("DevExpressButton.Text1"),
                                      1,
                                      null, null);

            // TextOn takes the resource keys ending in Text1 and TextOff those ending in Text2, so
            // the numbering of the keys, not their names, decides which text each gets.
            UpdatePropertyDescription("ButtonViewModel", "TextOff",
                                      PDRes.GetPropertyName("DevExpressButton.Text2"),
                                      PDRes.GetPropertyDescription("DevExpressButton.Text2"),
                                      1,
                                      null, null);

            // TextUndefined and IsAnimated keep their property names in the resource keys.
            UpdatePropertyDescription("ButtonViewModel", "TextUndefined",
                                      PDRes.GetPropertyName("DevExpressButton.TextUndefined"),
                                      PDRes.GetPropertyDescription("DevExpressButton.TextUndefined"),
                                      1,
                                      null, null);

            UpdatePropertyDescription("ButtonViewModel", "IsAnimated",
                                      PDRes.GetPropertyName("DevExpressButton.IsAnimated"),
                                      PDRes.GetPropertyDescription("DevExpressButton.IsAnimated"),
                                      1,
                                      null, null);

            // Targets the "SydefenViewModel" type name, not "ButtonViewModel". The string must
            // match the name under which the base registered the property.
            UpdatePropertyDescription("SydefenViewModel", "TextFormat",
                                      PDRes.GetPropertyName("TextFormat"),
                                      PDRes.GetPropertyDescription("TextFormat"),
                                      1,
                                      null, null);

            // The type name here is a string literal, so the SydefenViewModel using alias for
            // ComponentViewModel at the top of this class has no effect on it.
            UpdatePropertyDescription("SydefenViewModel", "BorderBrush",
                                      PDRes.GetPropertyName("BorderBrush"),
                                      PDRes.GetPropertyDescription("BorderBrush"),
                                      1,
                                      null, null);

            // As with TextFormat, BorderBrush and Factor, the resource key is just the property
            // name, with no type prefix.
            UpdatePropertyDescription("SydefenViewModel", "BorderThicknessSurrogateValue",
                                      PDRes.GetPropertyName("BorderThicknessSurrogateValue"),
                                      PDRes.GetPropertyDescription("BorderThicknessSurrogateValue"),
                                      1,
                                      null, null);

            UpdatePropertyDescription("SydefenViewModel", "Factor",
                                      PDRes.GetPropertyName("Factor"),
                                      PDRes.GetPropertyDescription("Factor"),
                                      1,
                                      null, null);

            // Sorting comes after the updates and orders only what this class added.
            SortProperties();
        }

        /// <summary>
        /// Being private, this method cannot override any like-named method in the base class; it
        /// is separate from it.
        /// </summary>
        private void SortProperties()
        {
            // Puts PolygonBackground into LOOK_CATEGORY_NAME. Any positions the inherited entries
            // have come from the base set-up.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "PolygonBackground");
        }
    }
}
