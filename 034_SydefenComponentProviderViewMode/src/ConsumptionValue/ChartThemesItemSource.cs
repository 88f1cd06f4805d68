/*
 * Supplies the chart theme choices as six fixed entries, each pairing a translation key with a
 * SciChart theme. The displayed name is looked up on every read, through one ResourceWrapper that
 * the static constructor points at the CONSUMPTIONVALUECONTROL resources. After a language change,
 * UpdateTranslation therefore only needs to raise a change for DisplayName. Equality is decided by
 * translation key.
 */
using Sydefen.Definitions.Plotter;
using Sydefen.Utils.WpfUtils;
using System;
using System.Collections.Generic;
using System.Windows;

namespace Sydefen.ComponentProvider.ViewModelVisible.ConsumptionValue
{
    public class ChartThemesItemSource : NotificationObject
    {
        /// <summary>
        /// Static, so every entry reads from the same wrapper and ControlName.
        /// </summary>
        static ResourceWrapper _ResourceWrapper = new ResourceWrapper();

        public string TranslationKey { get; private set; }
        public String DisplayName { get { return _ResourceWrapper[TranslationKey]; } }
        public SciChartThemes ChartTheme { get; set; }

        static ChartThemesItemSource()
        {
            _ResourceWrapper.ControlName = "CONSUMPTIONVALUECONTROL";
        }

        public void UpdateTranslation()
        {
            base.RaisePropertyChanged(() => DisplayName);
        }

        /// <summary>
        /// Each enumeration yields new instances, so two calls give distinct objects that still
        /// compare equal through Equals.
        /// </summary>
        public static IEnumerable<ChartThemesItemSource> Load()
        {
            yield return new ChartThemesItemSource { TranslationKey = "CONSUMPTIONVALUECONTROL_ChartTheme_BlackSteel", ChartTheme = SciChartThemes.BlackSteel };
            yield return new ChartThemesItemSource { TranslationKey = "CONSUMPTIONVALUECONTROL_ChartTheme_BrightSpark", ChartTheme = SciChartThemes.BrightSpark };
            yield return new ChartThemesItemSource { TranslationKey = "CONSUMPTIONVALUECONTROL_ChartTheme_Chrome", ChartTheme = SciChartThemes.Chrome };
            yield return new ChartThemesItemSource { TranslationKey = "CONSUMPTIONVALUECONTROL_ChartTheme_Electric", ChartTheme = SciChartThemes.Electric };
            yield return new ChartThemesItemSource { TranslationKey = "CONSUMPTIONVALUECONTROL_ChartTheme_ExpressionDark", ChartTheme = SciChartThemes.ExpressionDark };
            yield return new ChartThemesItemSource { TranslationKey = "CONSUMPTIONVALUECONTROL_ChartTheme_ExpressionLight", ChartTheme = SciChartThemes.ExpressionLight };
        }

        /// <summary>
        /// A PresetCommand or another ChartThemesItemSource with the same translation key
        /// compares equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is PresetCommand)
            {
                return (TranslationKey as string).Equals((obj as PresetCommand).TranslationKey);
            }
            if (obj is ChartThemesItemSource)
            {
                // string.Equals also treats two null keys as equal.
                return string.Equals(TranslationKey, (obj as ChartThemesItemSource).TranslationKey);
            }
            return false;
        }
    }
}
