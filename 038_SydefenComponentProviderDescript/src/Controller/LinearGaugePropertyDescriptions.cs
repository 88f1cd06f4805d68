/*
 * Registers property descriptions for the linear gauge and then its ordering. Most entries use the
 * owner LinearGaugeViewModel. MarkerValue, Factor, Unit, Wertanzeige and the five Interval entries
 * use LinearGaugeComponent instead. The scale bounds and the start and end of each of the five
 * ranges are marked double_value and receive the shared static name list. Colours and the
 * remaining entries use category 0 with no list. SortProperties adds the basic properties and then
 * places the gauge's look-related properties in LOOK_CATEGORY_NAME.
 */
using Sydefen.Definitions;
using Sydefen.Resources.PropertyGroup;
using System;
using System.Collections.Generic;

namespace Sydefen.ComponentProvider.Descriptions.Controller
{
    public class LinearGaugePropertyDescriptions : ComponentTypePropertyDescriptions
    {
        /// <summary>
        /// A list of property names passed as the last AddPropertyDescription argument for every
        /// double_value entry. Its eight names cover MinValueScale, MaxValueScale and the start and
        /// end values of ranges 1 to 3. The Range4 and Range5 start and end values are handed this
        /// list but are not members of it. Because the field is static, one instance serves every
        /// object of this class.
        /// </summary>
        private static List<String> _DependentPropertiesChangeIntervall = new List<String>() { "Range1StartValue", "Range1EndValue", "Range2StartValue", "Range2EndValue", "Range3StartValue", "Range3EndValue", "MinValueScale", "MaxValueScale" };

        /// <summary>
        /// Runs the base initialisation, then all the descriptions, then SortProperties, so every
        /// gauge property has a description before it is ordered.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // The twelve calls that pass _DependentPropertiesChangeIntervall are exactly the
            // double_value ones: the two scale bounds plus the start and end values of five
            // ranges.
            AddPropertyDescription("LinearGaugeViewModel", "MinValueScale", PDRes.GetPropertyName("LinearGauge.MinValueScale"), PDRes.GetPropertyDescription("LinearGauge.MinValueScale"), (int)PropertyDefinitionDescriptionCategory.double_value, null, _DependentPropertiesChangeIntervall);
            AddPropertyDescription("LinearGaugeViewModel", "MaxValueScale", PDRes.GetPropertyName("LinearGauge.MaxValueScale"), PDRes.GetPropertyDescription("LinearGauge.MaxValueScale"), (int)PropertyDefinitionDescriptionCategory.double_value, null, _DependentPropertiesChangeIntervall);
            // Each range is a colour entry (category 0, no list) followed by a start and end pair
            // that uses double_value and the shared list.
            AddPropertyDescription("LinearGaugeViewModel", "Range1Color", PDRes.GetPropertyName("LinearGauge.Range1Color"), PDRes.GetPropertyDescription("LinearGauge.Range1Color"), 0, null, null);
            AddPropertyDescription("LinearGaugeViewModel", "Range1StartValue", PDRes.GetPropertyName("LinearGauge.Range1StartValue"), PDRes.GetPropertyDescription("LinearGauge.Range1StartValue"), (int)PropertyDefinitionDescriptionCategory.double_value, null, _DependentPropertiesChangeIntervall);
            AddPropertyDescription("LinearGaugeViewModel", "Range1EndValue", PDRes.GetPropertyName("LinearGauge.Range1EndValue"), PDRes.GetPropertyDescription("LinearGauge.Range1EndValue"), (int)PropertyDefinitionDescriptionCategory.double_value, null, _DependentPropertiesChangeIntervall);
            AddPropertyDescription("LinearGaugeViewModel", "Range2Color", PDRes.GetPropertyName("LinearGauge.Range2Color"), PDRes.GetPropertyDescription("LinearGauge.Range2Color"), 0, null, null);
            AddPropertyDescription("LinearGaugeViewModel", "Range2StartValue", PDRes.GetPropertyName("LinearGauge.Range2StartValue"), PDRes.GetPropertyDescription("LinearGauge.Range2StartValue"), (int)PropertyDefinitionDescriptionCategory.double_value, null, _DependentPropertiesChangeIntervall);
            AddPropertyDescription("LinearGaugeViewModel", "Range2EndValue", PDRes.GetPropertyName("LinearGauge.Range2EndValue"), PDRes.GetPropertyDescription("LinearGauge.Range2EndValue"), (int)PropertyDefinitionDescriptionCategory.double_value, null, _DependentPropertiesChangeIntervall);
            AddPropertyDescription("LinearGaugeViewModel", "Range3Color", PDRes.GetPropertyName("LinearGauge.Range3Color"), PDRes.GetPropertyDescription("LinearGauge.Range3Color"), 0, null, null);
            AddPropertyDescription("LinearGaugeViewModel", "Range3StartValue", PDRes.GetPropertyName("LinearGauge.Range3StartValue"), PDRes.GetPropertyDescription("LinearGauge.Range3StartValue"), (int)PropertyDefinitionDescriptionCategory.double_value, null, _DependentPropertiesChangeIntervall);
            AddPropertyDescription("LinearGaugeViewModel", "Range3EndValue", PDRes.GetPropertyName("LinearGauge.Range3EndValue"), PDRes.GetPropertyDescription("LinearGauge.Range3EndValue"), (int)PropertyDefinitionDescriptionCategory.double_value, null, _DependentPropertiesChangeIntervall);
            // Ranges 4 and 5 read their display texts from CircularGauge resource keys, not
            // LinearGauge keys. Those entries must therefore exist under the CircularGauge prefix.
            AddPropertyDescription("LinearGaugeViewModel", "Range4Color", PDRes.GetPropertyName("CircularGauge.Range4Color"), PDRes.GetPropertyDescription("CircularGauge.Range4Color"), 0, null, null);
            AddPropertyDescription("LinearGaugeViewModel", "Range4StartValue", PDRes.GetPropertyName("CircularGauge.Range4StartValue"), PDRes.GetPropertyDescription("CircularGauge.Range4StartValue"), (int)PropertyDefinitionDescriptionCategory.double_value, null, _DependentPropertiesChangeIntervall);
            AddPropertyDescription("LinearGaugeViewModel", "Range4EndValue", PDRes.GetPropertyName("CircularGauge.Range4EndValue"), PDRes.GetPropertyDescription("CircularGauge.Range4EndValue"), (int)PropertyDefinitionDescriptionCategory.double_value, null, _DependentPropertiesChangeIntervall); 
            AddPropertyDescription("LinearGaugeViewModel", "Range5Color", PDRes.GetPropertyName("CircularGauge.Range5Color"), PDRes.GetPropertyDescription("CircularGauge.Range5Color"), 0, null, null);
            AddPropertyDescription("LinearGaugeViewModel", "Range5StartValue", PDRes.GetPropertyName("CircularGauge.Range5StartValue"), PDRes.GetPropertyDescription("CircularGauge.Range5StartValue"), (int)PropertyDefinitionDescriptionCategory.double_value, null, _DependentPropertiesChangeIntervall);
            AddPropertyDescription("LinearGaugeViewModel", "Range5EndValue", PDRes.GetPropertyName("CircularGauge.Range5EndValue"), PDRes.GetPropertyDescription("CircularGauge.Range5EndValue"), (int)PropertyDefinitionDescriptionCategory.double_value, null, _DependentPropertiesChangeIntervall);
            AddPropertyDescription("LinearGaugeViewModel", "MarkerColor", PDRes.GetPropertyName("LinearGauge.MarkerColor"), PDRes.GetPropertyDescription("LinearGauge.MarkerColor"), 0, null, null);
            // MarkerValue switches the owner to LinearGaugeComponent, while MarkerColor before it
            // and LinearGaugeLayoutMode after it stay on LinearGaugeViewModel. The owner is chosen
            // per call, not by the position of the call.
            AddPropertyDescription("LinearGaugeComponent", "MarkerValue", PDRes.GetPropertyName("LinearGauge.MarkerValue"), PDRes.GetPropertyDescription("LinearGauge.MarkerValue"), 0, null, null);
            AddPropertyDescription("LinearGaugeViewModel", "LinearGaugeLayoutMode", PDRes.GetPropertyName("LinearGauge.LinearGaugeLayoutMode"), PDRes.GetPropertyDescription("LinearGauge.LinearGaugeLayoutMode"), 0, null, null);
            AddPropertyDescription("LinearGaugeComponent", "Factor", PDRes.GetPropertyName("LinearGauge.Factor"), PDRes.GetPropertyDescription("LinearGauge.Factor"), 0, null, null);
            AddPropertyDescription("LinearGaugeComponent", "Unit", PDRes.GetPropertyName("LinearGauge.Unit"), PDRes.GetPropertyDescription("LinearGauge.Unit"), 0, null, null);
            // Wertanzeige is described here but has no AddToSortOrder call in SortProperties.
            AddPropertyDescription("LinearGaugeComponent", "Wertanzeige", PDRes.GetPropertyName("LinearGauge.Wertanzeige"), PDRes.GetPropertyDescription("LinearGauge.Wertanzeige"), 0, null, null);
                             
            // Interval property names contain a space. For intervals 1 to 3 the resource key keeps
            // that space, for example LinearGauge.Interval 1. Intervals 4 and 5 use CircularGauge
            // keys without it, such as CircularGauge.Interval4. None of the five is given a sort
            // entry.
            AddPropertyDescription("LinearGaugeComponent", "Interval 1", PDRes.GetPropertyName("LinearGauge.Interval 1"), PDRes.GetPropertyDescription("LinearGauge.Interval 1"), 0, null, null);
            AddPropertyDescription("LinearGaugeComponent", "Interval 2", PDRes.GetPropertyName("LinearGauge.Interval 2"), PDRes.GetPropertyDescription("LinearGauge.Interval 2"), 0, null, null);
            AddPropertyDescription("LinearGaugeComponent", "Interval 3", PDRes.GetPropertyName("LinearGauge.Interval 3"), PDRes.GetPropertyDescription("LinearGauge.Interval 3"), 0, null, null);
            AddPropertyDescription("LinearGaugeComponent", "Interval 4", PDRes.GetPropertyName("CircularGauge.Interval4"), PDRes.GetPropertyDescription("CircularGauge.Interval4"), 0, null, null);
            AddPropertyDescription("LinearGaugeComponent", "Interval 5", PDRes.GetPropertyName("CircularGauge.Interval5"), PDRes.GetPropertyDescription("CircularGauge.Interval5"), 0, null, null);
            // Called last, once every description above is in place.
            SortProperties();
        }

        /// <summary>
        /// After the basic properties, every call uses LOOK_CATEGORY_NAME. The general look
        /// properties come first, then the gauge values in the same sequence as their descriptions,
        /// and finally Visible and ToolTip.
        /// </summary>
        private void SortProperties()
        {
            AddBasicProperties();

            // BackgroundBrush, CornerRadius, BorderBrush, BorderThicknessSurrogateValue and
            // Opacity have no AddPropertyDescription call in this class. They are named here only
            // to place them in the order.
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BackgroundBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "CornerRadius");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderThicknessSurrogateValue");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Opacity");
            // From MinValueScale through Unit, the sequence matches InitPropertyDescriptions:
            // scale bounds, each range's colour, start and end, the marker, layout mode, factor
            // and unit.
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "MinValueScale");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "MaxValueScale");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Range1Color");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Range1StartValue");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Range1EndValue");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Range2Color");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Range2StartValue");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Range2EndValue");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Range3Color");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Range3StartValue");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Range3EndValue");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Range4Color");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Range4StartValue");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Range4EndValue");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Range5Color");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Range5StartValue");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Range5EndValue");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "MarkerColor");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "MarkerValue");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "LinearGaugeLayoutMode");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Factor");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Unit");
            // Visible and ToolTip close the look group, after all the gauge-specific entries.
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Visible");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "ToolTip");
        }
    }
}
