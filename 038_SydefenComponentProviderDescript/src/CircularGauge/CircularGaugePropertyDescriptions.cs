/*
 * Registers the circular gauge's designer properties and their display order.
 * InitPropertyDescriptions builds on the base descriptions and adds view-model properties for the
 * scale, five colored ranges, the needle and the style. It also adds component-level properties
 * such as the value, factor, unit and five intervals. The scale bounds and range bounds are
 * registered with flag value 512, and each receives the same list naming all twelve of them;
 * colors, needle and style use PropertyDescription.NONE_FLAGS. SortProperties then places the
 * basic entries, the frame look entries, the gauge entries and finally Visible and ToolTip into
 * categories in that sequence.
 */
using Sydefen.Component.Definitions;
using Sydefen.Definitions;
using Sydefen.Definitions.ComponentInterfaces;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Definitions.VisiRule;
using Sydefen.Resources.PropertyGroup;
using Sydefen.ComponentProvider.Descriptions.Properties;
using System;
using System.Collections.Generic;

namespace Sydefen.ComponentProvider.Descriptions.CircularGauge
{
	public class CircularGaugePropertyDescriptions : ComponentTypePropertyDescriptions
	{
		/// <summary>
		/// Names the twelve bound properties: the scale minimum and maximum and the start and end
		/// of ranges 1 to 5. The one static instance is passed to each of those twelve
		/// registrations, so every bound property's list includes itself along with the other
		/// eleven. A new bound property needs an entry here as well as its own registration call.
		/// </summary>
		private static List<String> _DependentPropertiesChangeIntervall = new List<String> {
			"Range1StartValue",
			"Range1EndValue",
			"Range2StartValue",
			"Range2EndValue",
			"Range3StartValue",
			"Range3EndValue",
			"Range4StartValue",
			"Range4EndValue",
			"Range5StartValue",
			"Range5EndValue",
			"MinValueScale",
			"MaxValueScale"
		};

		/// <summary>
		/// Calls the base first and SortProperties last, after every description is registered.
		/// </summary>
		public override void InitPropertyDescriptions()
		{
			base.InitPropertyDescriptions();

			//Eigene Eigenschaften
			AddPropertyDescription("CircularGaugeViewModel", "MinValueScale", PDRes.GetPropertyName("CircularGauge.MinValueScale"), PDRes.GetPropertyDescription("CircularGauge.MinValueScale"), 512, null, _DependentPropertiesChangeIntervall);
			AddPropertyDescription("CircularGaugeViewModel", "MaxValueScale", PDRes.GetPropertyName("CircularGauge.MaxValueScale"), PDRes.GetPropertyDescription("CircularGauge.MaxValueScale"), 512, null, _DependentPropertiesChangeIntervall);

			// Colors use the flags overload with NONE_FLAGS and pass no dependent list.
			AddPropertyDescription("CircularGaugeViewModel", "Range1Color", PDRes.GetPropertyName("CircularGauge.Range1Color"), PDRes.GetPropertyDescription("CircularGauge.Range1Color"), PropertyDescription.NONE_FLAGS);
			AddPropertyDescription("CircularGaugeViewModel", "Range1StartValue", PDRes.GetPropertyName("CircularGauge.Range1StartValue"), PDRes.GetPropertyDescription("CircularGauge.Range1StartValue"), 512, null, _DependentPropertiesChangeIntervall);
			AddPropertyDescription("CircularGaugeViewModel", "Range1EndValue", PDRes.GetPropertyName("CircularGauge.Range1EndValue"), PDRes.GetPropertyDescription("CircularGauge.Range1EndValue"), 512, null, _DependentPropertiesChangeIntervall);

			AddPropertyDescription("CircularGaugeViewModel", "Range2Color", PDRes.GetPropertyName("CircularGauge.Range2Color"), PDRes.GetPropertyDescription("CircularGauge.Range2Color"), PropertyDescription.NONE_FLAGS);
			AddPropertyDescription("CircularGaugeViewModel", "Range2StartValue", PDRes.GetPropertyName("CircularGauge.Range2StartValue"), PDRes.GetPropertyDescription("CircularGauge.Range2StartValue"), 512, null, _DependentPropertiesChangeIntervall);
			AddPropertyDescription("CircularGaugeViewModel", "Range2EndValue", PDRes.GetPropertyName("CircularGauge.Range2EndValue"), PDRes.GetPropertyDescription("CircularGauge.Range2EndValue"), 512, null, _DependentPropertiesChangeIntervall);

			AddPropertyDescription("CircularGaugeViewModel", "Range3Color", PDRes.GetPropertyName("CircularGauge.Range3Color"), PDRes.GetPropertyDescription("CircularGauge.Range3Color"), PropertyDescription.NONE_FLAGS);
			AddPropertyDescription("CircularGaugeViewModel", "Range3StartValue", PDRes.GetPropertyName("CircularGauge.Range3StartValue"), PDRes.GetPropertyDescription("CircularGauge.Range3StartValue"), 512, null, _DependentPropertiesChangeIntervall);
			AddPropertyDescription("CircularGaugeViewModel", "Range3EndValue", PDRes.GetPropertyName("CircularGauge.Range3EndValue"), PDRes.GetPropertyDescription("CircularGauge.Range3EndValue"), 512, null, _DependentPropertiesChangeIntervall);

			AddPropertyDescription("CircularGaugeViewModel", "Range4Color", PDRes.GetPropertyName("CircularGauge.Range4Color"), PDRes.GetPropertyDescription("CircularGauge.Range4Color"), PropertyDescription.NONE_FLAGS);
			AddPropertyDescription("CircularGaugeViewModel", "Range4StartValue", PDRes.GetPropertyName("CircularGauge.Range4StartValue"), PDRes.GetPropertyDescription("CircularGauge.Range4StartValue"), 512, null, _DependentPropertiesChangeIntervall);
			AddPropertyDescription("CircularGaugeViewModel", "Range4EndValue", PDRes.GetPropertyName("CircularGauge.Range4EndValue"), PDRes.GetPropertyDescription("CircularGauge.Range4EndValue"), 512, null, _DependentPropertiesChangeIntervall);

			AddPropertyDescription("CircularGaugeViewModel", "Range5Color", PDRes.GetPropertyName("CircularGauge.Range5Color"), PDRes.GetPropertyDescription("CircularGauge.Range5Color"), PropertyDescription.NONE_FLAGS);
			AddPropertyDescription("CircularGaugeViewModel", "Range5StartValue", PDRes.GetPropertyName("CircularGauge.Range5StartValue"), PDRes.GetPropertyDescription("CircularGauge.Range5StartValue"), 512, null, _DependentPropertiesChangeIntervall);
			AddPropertyDescription("CircularGaugeViewModel", "Range5EndValue", PDRes.GetPropertyName("CircularGauge.Range5EndValue"), PDRes.GetPropertyDescription("CircularGauge.Range5EndValue"), 512, null, _DependentPropertiesChangeIntervall);

			// The style index, needle color and needle value also use NONE_FLAGS. The style index
			// additionally gets its own editor in CircularGaugePropertyEditorInfos under the same
			// "CircularGaugeViewModel.CircularGaugeStyleIndex" key.
			AddPropertyDescription("CircularGaugeViewModel", "CircularGaugeStyleIndex", PDRes.GetPropertyName("CircularGauge.CircularGaugeStyleIndex"), PDRes.GetPropertyDescription("CircularGauge.CircularGaugeStyleIndex"), PropertyDescription.NONE_FLAGS);
			AddPropertyDescription("CircularGaugeViewModel", "NeedleColor", PDRes.GetPropertyName("CircularGauge.NeedleColor"), PDRes.GetPropertyDescription("CircularGauge.NeedleColor"), PropertyDescription.NONE_FLAGS);
			AddPropertyDescription("CircularGaugeViewModel", "NeedleValue", PDRes.GetPropertyName("CircularGauge.NeedleValue"), PDRes.GetPropertyDescription("CircularGauge.NeedleValue"), PropertyDescription.NONE_FLAGS);

			// From here the owner is CircularGaugeComponent and the short overload without flags
			// is used. The resource keys still carry the "CircularGauge." prefix rather than the
			// owner name.
			AddPropertyDescription("CircularGaugeComponent", "WertFloat", PDRes.GetPropertyName("CircularGauge.WertFloat"), PDRes.GetPropertyDescription("CircularGauge.WertFloat"));
			AddPropertyDescription("CircularGaugeComponent", "Factor", PDRes.GetPropertyName("CircularGauge.Factor"), PDRes.GetPropertyDescription("CircularGauge.Factor"));
			AddPropertyDescription("CircularGaugeComponent", "Unit", PDRes.GetPropertyName("CircularGauge.Unit"), PDRes.GetPropertyDescription("CircularGauge.Unit"));
			AddPropertyDescription("CircularGaugeComponent", "Interval1", PDRes.GetPropertyName("CircularGauge.Interval1"), PDRes.GetPropertyDescription("CircularGauge.Interval1"));
			AddPropertyDescription("CircularGaugeComponent", "Interval2", PDRes.GetPropertyName("CircularGauge.Interval2"), PDRes.GetPropertyDescription("CircularGauge.Interval2"));
			AddPropertyDescription("CircularGaugeComponent", "Interval3", PDRes.GetPropertyName("CircularGauge.Interval3"), PDRes.GetPropertyDescription("CircularGauge.Interval3"));
			AddPropertyDescription("CircularGaugeComponent", "Interval4", PDRes.GetPropertyName("CircularGauge.Interval4"), PDRes.GetPropertyDescription("CircularGauge.Interval4"));
			AddPropertyDescription("CircularGaugeComponent", "Interval5", PDRes.GetPropertyName("CircularGauge.Interval5"), PDRes.GetPropertyDescription("CircularGauge.Interval5"));
			AddPropertyDescription("CircularGaugeComponent", "Value", PDRes.GetPropertyName("CircularGauge.Value"), PDRes.GetPropertyDescription("CircularGauge.Value"));
			//Sortierreihenfolge bestimmen...
			SortProperties();
		}

		/// <summary>
		/// Fills the sort order with the basic entries first and the frame look entries next. The
		/// scale and the ranges follow, then needle and style, then Factor and Unit, with Visible
		/// and ToolTip last.
		/// </summary>
		private void SortProperties()
		{
			AddBasicProperties();


			// Unlike the ChangeUser and DaliManager lists, Visible is left out of this frame block
			// and placed at the end.
			AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BackgroundBrush");
			AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "CornerRadius");
			AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderBrush");
			AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderThicknessSurrogateValue");
			AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Opacity");

			// The scale bounds come before the ranges, and each range then adds color, start and
			// end in that order. For example, range 2 adds Range2Color, Range2StartValue and
			// Range2EndValue.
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
			AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "NeedleColor");
			AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "NeedleValue");
			AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "CircularGaugeStyleIndex");
			// Factor and Unit are registered on the component but are grouped under the look
			// category here. WertFloat, Value and Interval1 to Interval5 get no sort entry.
			AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Factor");
			AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Unit");

			// Visible and ToolTip close the look group after all gauge-specific entries.
			AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Visible");
			AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "ToolTip");
		}

	}
}
