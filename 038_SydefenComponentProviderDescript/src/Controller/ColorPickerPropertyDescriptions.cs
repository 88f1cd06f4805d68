/*
 * Declares the properties that the color picker component exposes in the property grid and sets
 * their display order. InitPropertyDescriptions runs the inherited setup, registers sixteen
 * outputs under the owner key "ColorPickerComponent", then calls SortProperties. The outputs are
 * the red, green and blue channels, a color string, the HSL and HSV components, and an unscaled
 * variant of each HSL and HSV component. All sixteen use CategoryType.Basic and take their text
 * from PDRes keys of the form "ColorPicker.<Property>". SortProperties builds the order by hand
 * rather than calling AddBasicProperties, so the common component, alignment, look and rights
 * entries are each listed explicitly.
 */
using Sydefen.Resources;
using Sydefen.Resources.Categories;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.Controller
{
    public class ColorPickerPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        #region Public Methods

        public override void InitPropertyDescriptions()
        {
            // Inherited entries are registered before the color outputs.
            base.InitPropertyDescriptions();

            #region Component Specific Property

            // The first four entries expose the color as separate red, green and blue values and
            // as a string. The two null arguments are passed for every entry in this file.
            AddPropertyDescription("ColorPickerComponent",
                                      "OutRed",
                                      PDRes.GetPropertyName("ColorPicker.OutRed"),
                                      PDRes.GetPropertyDescription("ColorPicker.OutRed"),
                                      CategoryType.Basic,
                                      null, null);

            AddPropertyDescription("ColorPickerComponent",
                                    "OutGreen",
                                    PDRes.GetPropertyName("ColorPicker.OutGreen"),
                                    PDRes.GetPropertyDescription("ColorPicker.OutGreen"),
                                    CategoryType.Basic,
                                    null, null);

            AddPropertyDescription("ColorPickerComponent",
                                    "OutBlue",
                                    PDRes.GetPropertyName("ColorPicker.OutBlue"),
                                    PDRes.GetPropertyDescription("ColorPicker.OutBlue"),
                                    CategoryType.Basic,
                                    null, null);

            AddPropertyDescription("ColorPickerComponent",
                                    "OutColorString",
                                    PDRes.GetPropertyName("ColorPicker.OutColorString"),
                                    PDRes.GetPropertyDescription("ColorPicker.OutColorString"),
                                    CategoryType.Basic,
                                    null, null);
            // Scaled HSL components follow, one entry per channel. Each resource key repeats the
            // property name after the "ColorPicker." prefix, so a renamed property needs its two
            // resource keys changed as well to keep its text.
            AddPropertyDescription("ColorPickerComponent",
                                    "ColorHslH",
                                    PDRes.GetPropertyName("ColorPicker.ColorHslH"),
                                    PDRes.GetPropertyDescription("ColorPicker.ColorHslH"),
                                    CategoryType.Basic,
                                    null, null);

            AddPropertyDescription("ColorPickerComponent",
                                    "ColorHslS",
                                    PDRes.GetPropertyName("ColorPicker.ColorHslS"),
                                    PDRes.GetPropertyDescription("ColorPicker.ColorHslS"),
                                    CategoryType.Basic,
                                    null, null);

            AddPropertyDescription("ColorPickerComponent",
                                    "ColorHslL",
                                    PDRes.GetPropertyName("ColorPicker.ColorHslL"),
                                    PDRes.GetPropertyDescription("ColorPicker.ColorHslL"),
                                    CategoryType.Basic,
                                    null, null);

            // The HSV components follow the same pattern as the HSL ones, with channels H, S and
            // V.
            AddPropertyDescription("ColorPickerComponent",
                                    "ColorHsvH",
                                    PDRes.GetPropertyName("ColorPicker.ColorHsvH"),
                                    PDRes.GetPropertyDescription("ColorPicker.ColorHsvH"),
                                    CategoryType.Basic,
                                    null, null);

            AddPropertyDescription("ColorPickerComponent",
                                    "ColorHsvS",
                                    PDRes.GetPropertyName("ColorPicker.ColorHsvS"),
                                    PDRes.GetPropertyDescription("ColorPicker.ColorHsvS"),
                                    CategoryType.Basic,
                                    null, null);

            AddPropertyDescription("ColorPickerComponent",
                                    "ColorHsvV",
                                    PDRes.GetPropertyName("ColorPicker.ColorHsvV"),
                                    PDRes.GetPropertyDescription("ColorPicker.ColorHsvV"),
                                    CategoryType.Basic,
                                    null, null);

            // Unscaled
            AddPropertyDescription("ColorPickerComponent",
                                    "ColorHslH_Unscaled",
                                    PDRes.GetPropertyName("ColorPicker.ColorHslH_Unscaled"),
                                    PDRes.GetPropertyDescription("ColorPicker.ColorHslH_Unscaled"),
                                    CategoryType.Basic,
                                    null, null);

            // Like ColorHslH_Unscaled above, each of the remaining unscaled entries adds _Unscaled
            // to both the property name and the resource key of its scaled counterpart, giving six
            // entries in all.
            AddPropertyDescription("ColorPickerComponent",
                                    "ColorHslS_Unscaled",
                                    PDRes.GetPropertyName("ColorPicker.ColorHslS_Unscaled"),
                                    PDRes.GetPropertyDescription("ColorPicker.ColorHslS_Unscaled"),
                                    CategoryType.Basic,
                                    null, null);

            AddPropertyDescription("ColorPickerComponent",
                                    "ColorHslL_Unscaled",
                                    PDRes.GetPropertyName("ColorPicker.ColorHslL_Unscaled"),
                                    PDRes.GetPropertyDescription("ColorPicker.ColorHslL_Unscaled"),
                                    CategoryType.Basic,
                                    null, null);

            AddPropertyDescription("ColorPickerComponent",
                                    "ColorHsvH_Unscaled",
                                    PDRes.GetPropertyName("ColorPicker.ColorHsvH_Unscaled"),
                                    PDRes.GetPropertyDescription("ColorPicker.ColorHsvH_Unscaled"),
                                    CategoryType.Basic,
                                    null, null);

            AddPropertyDescription("ColorPickerComponent",
                                    "ColorHsvS_Unscaled",
                                    PDRes.GetPropertyName("ColorPicker.ColorHsvS_Unscaled"),
                                    PDRes.GetPropertyDescription("ColorPicker.ColorHsvS_Unscaled"),
                                    CategoryType.Basic,
                                    null, null);

            AddPropertyDescription("ColorPickerComponent",
                                    "ColorHsvV_Unscaled",
                                    PDRes.GetPropertyName("ColorPicker.ColorHsvV_Unscaled"),
                                    PDRes.GetPropertyDescription("ColorPicker.ColorHsvV_Unscaled"),
                                    CategoryType.Basic,
                                    null, null);




            #endregion

            // Ordering is applied once all sixteen entries are in place.
            SortProperties();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Produces the display order category by category. None of the sixteen color properties is
        /// given a position here, so this method orders only the shared properties.
        /// </summary>
        private void SortProperties()
        {
            // Unlike ControllerPropertyDescriptions and
            // ConsumptionValueStorageComponentPropertyDescription, this class does not call
            // AddBasicProperties and lists the common entries itself, starting with Name in the
            // component category.
            AddToSortOrder(PropertyGroupRes.COMPONENT_CATEGORY_NAME, "Name");


            // Alignment entries follow in the order size, then position X, Y and Z, then rotation.
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Width");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Height");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "X");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Y");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Z");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "RotationAngle");

            // Effect goes into the look category ahead of the remaining look entries below. Rights
            // sits between them in call order but is assigned to the rights category.
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Effect");
            AddToSortOrder(PropertyGroupRes.RIGHTS_CATEGORY_NAME, "Rights");

            // The look entries from BackgroundBrush to ToolTip follow the same sequence as in
            // PlotterPropertyDescriptions.
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BackgroundBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "CornerRadius");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderThicknessSurrogateValue");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Visible");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Opacity");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "ToolTip");
        }

        #endregion
    }
}
