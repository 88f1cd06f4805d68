/*
 * Defines the plotter's property-grid entries and their display order. InitPropertyDescriptions
 * runs the inherited setup, then registers four entries under "PlotterComponent" and fifteen chart
 * appearance and axis entries under "PlotterViewModel". The component entries are Channels,
 * UpdateInterval and two export entries. All nineteen take their PDRes text from keys with a
 * "Plotter." prefix, and the method finishes with SortProperties. As in
 * ColorPickerPropertyDescriptions, the sort step lists the common component, alignment, look and
 * rights entries itself instead of calling AddBasicProperties, then orders nine chart settings.
 */
using Sydefen.Resources.Categories;
using Sydefen.Resources.PropertyGroup;
using Sydefen.Resources;

namespace Sydefen.ComponentProvider.Descriptions.Controller
{
    public class PlotterPropertyDescriptions: ComponentTypePropertyDescriptions 
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // Channels combines the WriteOnly and Basic CategoryType flags with a bitwise OR;
            // every other entry in this file uses Basic alone.
            AddPropertyDescription("PlotterComponent", "Channels", PDRes.GetPropertyName("Plotter.Channels"), PDRes.GetPropertyDescription("Plotter.Channels"), CategoryType.WriteOnly | CategoryType.Basic, null, null);
            AddPropertyDescription("PlotterComponent", "UpdateInterval", PDRes.GetPropertyName("Plotter.Updateinterval"), PDRes.GetPropertyDescription("Plotter.Updateinterval"), CategoryType.Basic, null, null);

            // From here to XWindowSize the owner key is "PlotterViewModel", so these fifteen
            // entries are separate from the PlotterComponent entries above and below.
            AddPropertyDescription("PlotterViewModel", "ForegroundTextFormat", PDRes.GetPropertyName("Plotter.ForegroundTextFormat"), PDRes.GetPropertyDescription("Plotter.ForegroundTextFormat"), CategoryType.Basic, null, null);
            AddPropertyDescription("PlotterViewModel", "ChartTitleTextFormat", PDRes.GetPropertyName("Plotter.ChartTitleTextFormat"), PDRes.GetPropertyDescription("Plotter.ChartTitleTextFormat"), CategoryType.Basic, null, null);
            AddPropertyDescription("PlotterViewModel", "ChartFooterTextFormat", PDRes.GetPropertyName("Plotter.ChartFooterTextFormat"), PDRes.GetPropertyDescription("Plotter.ChartFooterTextFormat"), CategoryType.Basic, null, null);
            AddPropertyDescription("PlotterViewModel", "ChartBackground", PDRes.GetPropertyName("Plotter.ChartBackground"), PDRes.GetPropertyDescription("Plotter.ChartBackground"), CategoryType.Basic, null, null);
            AddPropertyDescription("PlotterViewModel", "LegendBackground", PDRes.GetPropertyName("Plotter.LegendBackground"), PDRes.GetPropertyDescription("Plotter.LegendBackground"), CategoryType.Basic, null, null);
            AddPropertyDescription("PlotterViewModel", "GridLineColor", PDRes.GetPropertyName("Plotter.GridLineColor"), PDRes.GetPropertyDescription("Plotter.GridLineColor"), CategoryType.Basic, null, null);
            AddPropertyDescription("PlotterViewModel", "StripColor", PDRes.GetPropertyName("Plotter.StripColor"), PDRes.GetPropertyDescription("Plotter.StripColor"), CategoryType.Basic, null, null);
            AddPropertyDescription("PlotterViewModel", "ChartThemeEnum", PDRes.GetPropertyName("Plotter.ChartThemeEnum"), PDRes.GetPropertyDescription("Plotter.ChartThemeEnum"), CategoryType.Basic, null, null);
            // YRangeMax and YRangeMin are registered as independent entries; no relation between
            // them is enforced here.
            AddPropertyDescription("PlotterViewModel", "YRangeMax", PDRes.GetPropertyName("Plotter.YRangeMax"), PDRes.GetPropertyDescription("Plotter.YRangeMax"), CategoryType.Basic, null, null);
            AddPropertyDescription("PlotterViewModel", "YRangeMin", PDRes.GetPropertyName("Plotter.YRangeMin"), PDRes.GetPropertyDescription("Plotter.YRangeMin"), CategoryType.Basic, null, null);
            AddPropertyDescription("PlotterViewModel", "CurveThickness", PDRes.GetPropertyName("Plotter.CurveThickness"), PDRes.GetPropertyDescription("Plotter.CurveThickness"), CategoryType.Basic, null, null);
            AddPropertyDescription("PlotterViewModel", "ChartTitle", PDRes.GetPropertyName("Plotter.ChartTitle"), PDRes.GetPropertyDescription("Plotter.ChartTitle"), CategoryType.Basic, null, null);
            AddPropertyDescription("PlotterViewModel", "XAxisTitle", PDRes.GetPropertyName("Plotter.XAxisTitle"), PDRes.GetPropertyDescription("Plotter.XAxisTitle"), CategoryType.Basic, null, null);
            AddPropertyDescription("PlotterViewModel", "YAxisTitle", PDRes.GetPropertyName("Plotter.YAxisTitle"), PDRes.GetPropertyDescription("Plotter.YAxisTitle"), CategoryType.Basic, null, null);
            AddPropertyDescription("PlotterViewModel", "XWindowSize", PDRes.GetPropertyName("Plotter.XWindowSize"), PDRes.GetPropertyDescription("Plotter.XWindowSize"), CategoryType.Basic, null, null);

            // The export entries return to the owner key PlotterComponent.
            // ConsumptionValueStorageComponentPropertyDescription registers the same property
            // names under its own owner key and resource prefix.
            AddPropertyDescription("PlotterComponent", "SPTriggerExport", PDRes.GetPropertyName("Plotter.SPTriggerExport"), PDRes.GetPropertyDescription("Plotter.SPTriggerExport"), CategoryType.Basic, null, null);
            AddPropertyDescription("PlotterComponent", "SPExportOutput", PDRes.GetPropertyName("Plotter.SPExportOutput"), PDRes.GetPropertyDescription("Plotter.SPExportOutput"), CategoryType.Basic, null, null);

            // Ordering follows once all nineteen entries are registered.
            SortProperties();
        }

        /// <summary>
        /// Lays out the full display order by hand. The common part repeats the sequence of
        /// ColorPickerPropertyDescriptions, with AutoIncrementID inserted after Name.
        /// </summary>
        private void SortProperties()
        {
            #region Sort Properties
            AddToSortOrder(PropertyGroupRes.COMPONENT_CATEGORY_NAME, "Name");
            AddToSortOrder(PropertyGroupRes.COMPONENT_CATEGORY_NAME, "AutoIncrementID");

            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Width");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Height");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "X");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Y");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Z");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "RotationAngle");

            // In call order, Effect comes before the rights entry and the rest of the look group.
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Effect");

            AddToSortOrder(PropertyGroupRes.RIGHTS_CATEGORY_NAME, "Rights");
            
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BackgroundBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "CornerRadius");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderThicknessSurrogateValue");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Visible");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Opacity");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "ToolTip");

            // YAxisTitle is placed before the Y range and XAxisTitle after it, next to
            // XWindowSize. Text formats, colors, ChartThemeEnum and the two export entries get no
            // settings position.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UpdateInterval");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CurveThickness");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ChartTitle");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "YAxisTitle");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "YRangeMax");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "YRangeMin");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "XAxisTitle");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "XWindowSize");
            #endregion
        }
    }
}
