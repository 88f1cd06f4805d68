/*
 * Describes the properties of the consumption value component and its view model.
 * InitPropertyDescriptions runs the base setup and registers nine chart and appearance properties
 * under the ConsumptionValueViewModel type name and two under ConsumptionValueComponent. Every
 * entry takes its texts from PDRes, and the method ends by calling SortProperties. The sort list
 * spans three categories: component, settings and look.
 */
using Sydefen.Resources.PropertyGroup;
using Sydefen.ComponentProvider.Descriptions;

namespace Sydefen.ComponentProvider.Descriptions.ConsumptionValue
{
    /// <summary>
    /// One description class fills in entries for two type names, the view model and the component.
    /// </summary>
    public class ConsumptionValueComponentPropertyDescription : ComponentTypePropertyDescriptions
    {
		#region methods

        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();
            
            // ViewModel
            AddPropertyDescription("ConsumptionValueViewModel", "ChartViewType", PDRes.GetPropertyName("ConsumptionValue.ChartViewType"), PDRes.GetPropertyDescription("ConsumptionValue.ChartViewType"));
            // ChartViewType is the only view-model property left out of the sort list; SeriesCount
            // goes to settings and the rest go to look.
            AddPropertyDescription("ConsumptionValueViewModel", "SeriesCount", PDRes.GetPropertyName("ConsumptionValue.SeriesCount"), PDRes.GetPropertyDescription("ConsumptionValue.SeriesCount"));
# pragma warning disable S1075
            // The S1075 suppression starts here, so it does not cover the first two view-model
            // lines.
            AddPropertyDescription("ConsumptionValueViewModel", "ForegroundTextFormat", PDRes.GetPropertyName("ConsumptionValue.ForegroundTextFormat"), PDRes.GetPropertyDescription("ConsumptionValue.ForegroundTextFormat"));
            AddPropertyDescription("ConsumptionValueViewModel", "ChartTitleTextFormat", PDRes.GetPropertyName("ConsumptionValue.ChartTitleTextFormat"), PDRes.GetPropertyDescription("ConsumptionValue.ChartTitleTextFormat"));
            AddPropertyDescription("ConsumptionValueViewModel", "ChartFooterTextFormat", PDRes.GetPropertyName("ConsumptionValue.ChartFooterTextFormat"), PDRes.GetPropertyDescription("ConsumptionValue.ChartFooterTextFormat"));
            AddPropertyDescription("ConsumptionValueViewModel", "ChartBackground", PDRes.GetPropertyName("ConsumptionValue.ChartBackground"), PDRes.GetPropertyDescription("ConsumptionValue.ChartBackground"));
            AddPropertyDescription("ConsumptionValueViewModel", "LegendBackground", PDRes.GetPropertyName("ConsumptionValue.LegendBackground"), PDRes.GetPropertyDescription("ConsumptionValue.LegendBackground"));
            AddPropertyDescription("ConsumptionValueViewModel", "GridLineColor", PDRes.GetPropertyName("ConsumptionValue.GridLineColor"), PDRes.GetPropertyDescription("ConsumptionValue.GridLineColor"));
            AddPropertyDescription("ConsumptionValueViewModel", "StripColor", PDRes.GetPropertyName("ConsumptionValue.StripColor"), PDRes.GetPropertyDescription("ConsumptionValue.StripColor"));

            // Both component-level properties start with SP and are not placed in any category by
            // SortProperties.
            AddPropertyDescription("ConsumptionValueComponent", "SPConsumptionValueStorageConnect", PDRes.GetPropertyName("ConsumptionValue.SPConsumptionValueStorageConnect"), PDRes.GetPropertyDescription("ConsumptionValue.SPConsumptionValueStorageConnect"));
            AddPropertyDescription("ConsumptionValueComponent", "SPTriggerReload", PDRes.GetPropertyName("ConsumptionValue.SPTriggerReload"), PDRes.GetPropertyDescription("ConsumptionValue.SPTriggerReload"));

#pragma warning restore S1075


            SortProperties();
        }
        #endregion methods

        private void SortProperties()
        {
            AddBasicProperties();

            // AutoIncrementID is sorted into the component category although no description for it
            // is added in this class.
            AddToSortOrder(PropertyGroupRes.COMPONENT_CATEGORY_NAME, "AutoIncrementID");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SeriesCount");
            // The look category first receives the seven chart appearance properties, in their
            // registration order.
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "ForegroundTextFormat");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "ChartTitleTextFormat");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "ChartFooterTextFormat");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "ChartBackground");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "LegendBackground");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "GridLineColor");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "StripColor");
            // From here on, the look entries name properties not described in this class: the six
            // the alarm clock editor lists, plus BackgroundBrush and ControlBackgroundImage.
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BackgroundBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "CornerRadius");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderThicknessSurrogateValue");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Visible");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Opacity");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "ToolTip");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "ControlBackgroundImage");
        }
    }
}
