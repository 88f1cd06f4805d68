/*
 * Describes the five chart style choices, Area, Line, Scatter, Stick and Impulse, each tied to a
 * translation key. DisplayName reads the key's text through a shared ResourceWrapper on every
 * access, and UpdateTranslation re-notifies DisplayName so that bindings fetch the current
 * language's text.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.ConsumptionValue;
using Sydefen.Utils.WpfUtils;
using System;
using System.Collections.Generic;

namespace Sydefen.ComponentProvider.ViewModelVisible.ConsumptionValue
{
    public class ChartTypeInfo : NotificationObject
    {
        static ResourceWrapper _ResourceWrapper = new ResourceWrapper();

        public String DisplayName { get { return _ResourceWrapper[TranslationKey]; } }
        public string TranslationKey { get; private set; }
        public ConsumptionRenderSeriesType ChartRenderSeriesType { get; private set; }

        static ChartTypeInfo()
        {
            _ResourceWrapper.ControlName = "CONSUMPTIONVALUECONTROL";
        }

        public void UpdateTranslation()
        {
            base.RaisePropertyChanged(() => DisplayName);
        }
        /// <summary>
        /// New instances are created on every enumeration, in the order listed.
        /// </summary>
        public static IEnumerable<ChartTypeInfo> Load()
        {
            yield return new ChartTypeInfo { ChartRenderSeriesType = ConsumptionRenderSeriesType.Area, TranslationKey = "CONSUMPTIONVALUECONTROL_cboChartStyle_Item0_Content_PROPERTY" };
            yield return new ChartTypeInfo { ChartRenderSeriesType = ConsumptionRenderSeriesType.Line, TranslationKey = "CONSUMPTIONVALUECONTROL_cboChartStyle_Item1_Content_PROPERTY" };
            yield return new ChartTypeInfo { ChartRenderSeriesType = ConsumptionRenderSeriesType.Scatter, TranslationKey = "CONSUMPTIONVALUECONTROL_cboChartStyle_Item2_Content_PROPERTY" };
            yield return new ChartTypeInfo { ChartRenderSeriesType = ConsumptionRenderSeriesType.Stick, TranslationKey = "CONSUMPTIONVALUECONTROL_cboChartStyle_Item3_Content_PROPERTY" };
            yield return new ChartTypeInfo { ChartRenderSeriesType = ConsumptionRenderSeriesType.Impulse, TranslationKey = "CONSUMPTIONVALUECONTROL_cboChartStyle_Item4_Content_PROPERTY" };
        }

        /// <summary>
        /// Changes only the render type and notifies about it; TranslationKey stays the same, so
        /// DisplayName still shows the text of the entry as loaded.
        /// </summary>
        public void ChangeSeriesType(ConsumptionRenderSeriesType RenderSeriesType)
        {
            ChartRenderSeriesType = RenderSeriesType;
            base.RaisePropertyChanged(() => ChartRenderSeriesType);
        }
    }
}
