/*
 * Registers property descriptions for a simple pie chart and sets their order within the property
 * categories. InitPropertyDescriptions runs the base setup, adds one description under
 * "SimplePieChartComponent" for the channel list and fourteen under "SimplePieChartViewModel", and
 * then calls SortOrder. SortOrder runs AddBasicProperties and lists seven look names. It then
 * lists the chart settings in groups: channels, titles, animation, visibility and text patterns,
 * and theming.
 */
using Sydefen.Definitions;
using Sydefen.Resources.PropertyGroup;
using System.Windows;

namespace Sydefen.ComponentProvider.Descriptions.SimplePieChart
{
    public class SimplePieChartPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // The channel list is the only property in this class that passes change-type flags;
            // ItemChanged and ItemDeleted are joined with a bitwise OR.
            this.AddPropertyDescription("SimplePieChartComponent", "PieChartChannels", PDRes.GetPropertyName("SimplePieChartComponent.PieChartChannels"), PDRes.GetPropertyDescription("SimplePieChartComponent.PieChartChannels"), ListChangedType.ItemChanged | ListChangedType.ItemDeleted);

            // Texts for this block and the next come from keys prefixed with
            // SimplePieChartViewModel.
            this.AddPropertyDescription("SimplePieChartViewModel", "Title", PDRes.GetPropertyName("SimplePieChartViewModel.Title"), PDRes.GetPropertyDescription("SimplePieChartViewModel.Title"));
            this.AddPropertyDescription("SimplePieChartViewModel", "AnimationEnabled", PDRes.GetPropertyName("SimplePieChartViewModel.AnimationEnabled"), PDRes.GetPropertyDescription("SimplePieChartViewModel.AnimationEnabled"));
            this.AddPropertyDescription("SimplePieChartViewModel", "ClickAnimationEnabled", PDRes.GetPropertyName("SimplePieChartViewModel.ClickAnimationEnabled"), PDRes.GetPropertyDescription("SimplePieChartViewModel.ClickAnimationEnabled"));
            this.AddPropertyDescription("SimplePieChartViewModel", "SeriesLabelVisibleProperty", PDRes.GetPropertyName("SimplePieChartViewModel.SeriesLabelVisibleProperty"), PDRes.GetPropertyDescription("SimplePieChartViewModel.SeriesLabelVisibleProperty"));
            this.AddPropertyDescription("SimplePieChartViewModel", "LegendVisibleProperty", PDRes.GetPropertyName("SimplePieChartViewModel.LegendVisibleProperty"), PDRes.GetPropertyDescription("SimplePieChartViewModel.LegendVisibleProperty"));

            this.AddPropertyDescription("SimplePieChartViewModel", "TitleBottomProperty", PDRes.GetPropertyName("SimplePieChartViewModel.TitleBottomProperty"), PDRes.GetPropertyDescription("SimplePieChartViewModel.TitleBottomProperty"));
            this.AddPropertyDescription("SimplePieChartViewModel", "LegendPointTextPatternProperty", PDRes.GetPropertyName("SimplePieChartViewModel.LegendPointTextPatternProperty"), PDRes.GetPropertyDescription("SimplePieChartViewModel.LegendPointTextPatternProperty"));
            // The property name, its resource keys and the later AddToSortOrder call all use the
            // same spelling, SeriesLableTextPatternProperty.
            this.AddPropertyDescription("SimplePieChartViewModel", "SeriesLableTextPatternProperty", PDRes.GetPropertyName("SimplePieChartViewModel.SeriesLableTextPatternProperty"), PDRes.GetPropertyDescription("SimplePieChartViewModel.SeriesLableTextPatternProperty"));
            this.AddPropertyDescription("SimplePieChartViewModel", "ToolTipTextPatternProperty", PDRes.GetPropertyName("SimplePieChartViewModel.ToolTipTextPatternProperty"), PDRes.GetPropertyDescription("SimplePieChartViewModel.ToolTipTextPatternProperty"));

            // The theming block uses bare resource keys with no SimplePieChartViewModel prefix,
            // such as ThemeingOnOffProperty.
            this.AddPropertyDescription("SimplePieChartViewModel", "ThemeingOnOffProperty", PDRes.GetPropertyName("ThemeingOnOffProperty"), PDRes.GetPropertyDescription("ThemeingOnOffProperty"));
            this.AddPropertyDescription("SimplePieChartViewModel", "SeriesLabelFontColor", PDRes.GetPropertyName("SeriesLabelFontColor"), PDRes.GetPropertyDescription("SeriesLabelFontColor"));
            this.AddPropertyDescription("SimplePieChartViewModel", "SeriesLabelFontSize", PDRes.GetPropertyName("SeriesLabelFontSize"), PDRes.GetPropertyDescription("SeriesLabelFontSize"));
            this.AddPropertyDescription("SimplePieChartViewModel", "LegendBackground", PDRes.GetPropertyName("LegendBackground"), PDRes.GetPropertyDescription("LegendBackground"));
            this.AddPropertyDescription("SimplePieChartViewModel", "LegendForeground", PDRes.GetPropertyName("LegendForeground"), PDRes.GetPropertyDescription("LegendForeground"));

            this.SortOrder();
        }

        private void SortOrder()
        {
            this.AddBasicProperties();

            // BackgroundBrush leads the look entries; the other six look names appear in the same
            // order as in SimpleCalendarPropertyDescription.
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BackgroundBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "CornerRadius");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderThicknessSurrogateValue");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Visible");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Opacity");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "ToolTip");

            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PieChartChannels");

            // TitleBottomProperty is placed right after Title, although it was described in a
            // later block.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Title");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "TitleBottomProperty");

            // LegendVisibleProperty comes before SeriesLabelVisibleProperty here, the reverse of
            // their order in InitPropertyDescriptions.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AnimationEnabled");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "LegendVisibleProperty");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SeriesLabelVisibleProperty");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "LegendPointTextPatternProperty");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SeriesLableTextPatternProperty");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ToolTipTextPatternProperty");

            // The theming names keep the order in which they were described.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ThemeingOnOffProperty");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SeriesLabelFontColor");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SeriesLabelFontSize");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "LegendBackground");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "LegendForeground");
        }
    }
}
