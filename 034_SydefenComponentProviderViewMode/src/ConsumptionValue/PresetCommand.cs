/*
 * Defines the fixed set of period presets for the consumption chart. Each preset holds a
 * translation key, a chart type, a preset type and two delegates that compute its start and finish
 * dates from DateTime.Now each time they are read. Load lazily yields eight presets, and each
 * enumeration creates new instances. DisplayName is resolved through one static ResourceWrapper,
 * and UpdateTranslation re-raises it so bindings fetch the text again. Presets compare equal by
 * TranslationKey alone.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.ConsumptionValue;
using Sydefen.Utils;
using Sydefen.Utils.WpfUtils;
using System;
using System.Collections.Generic;

namespace Sydefen.ComponentProvider.ViewModelVisible.ConsumptionValue
{

    public class PresetCommand : NotificationObject
    {
        /// <summary>
        /// Signature of the delegates that compute a preset's boundary date on demand.
        /// </summary>
        public delegate DateTime DateCalcualtor();

        /// <summary>
        /// Shared by all instances and set up once in the static constructor, before the first
        /// PresetCommand is used.
        /// </summary>
        private static ResourceWrapper _ResourceWrapper;

        public string DisplayName { get { return _ResourceWrapper[TranslationKey]; } }

        public ConsumptionValueChartType ChartType { get; set; }

        public ConsumptionValuePeriodPresetType PresetType { get; set; }

        /// <summary>
        /// The date is recomputed on every read, so a view left open past midnight gets the new
        /// day; reading it without a calculator throws.
        /// </summary>
        public DateTime StartDate
        {
            get
            {
                if (StartDateCalcualtor != null)
                {
                    return StartDateCalcualtor();
                }

                throw new Exception("StartDateCalcualtor is null");
            }
        }

        public DateTime FinishDate
        {
            get
            {
                if (FinishDateCalcualtor != null)
                {
                    return FinishDateCalcualtor();
                }

                throw new Exception("FinishDateCalcualtor is null");
            }
        }

        public string TranslationKey { get; private set; }

        public DateCalcualtor StartDateCalcualtor { get; set; }
        public DateCalcualtor FinishDateCalcualtor { get; set; }

        static PresetCommand()
        {
            _ResourceWrapper = new ResourceWrapper();
            _ResourceWrapper.ControlName = "CONSUMPTIONVALUECONTROL";
        }

        /// <summary>
        /// Only a change notification is raised; the text itself is looked up again when bindings
        /// re-read DisplayName.
        /// </summary>
        public void UpdateTranslation()
        {
            RaisePropertyChanged(() => DisplayName);
        }

        /// <summary>
        /// An iterator: each enumeration builds fresh objects, so presets from separate Load calls
        /// are distinct instances that Equals still treats as equal by key.
        /// </summary>
        public static IEnumerable<PresetCommand> Load()
        {
            // Start and finish are both today's date, so the range covers a single day.
            yield return new PresetCommand()
            {
                TranslationKey = "CONSUMPTIONVALUECONTROL_PresetCommand_Item1_PROPERTY",
                StartDateCalcualtor = () => DateTime.Now.Date,
                FinishDateCalcualtor = () => DateTime.Now.Date,
                ChartType = ConsumptionValueChartType.BarVertical,
                PresetType = ConsumptionValuePeriodPresetType.Today
            };

            yield return new PresetCommand()
            {
                TranslationKey = "CONSUMPTIONVALUECONTROL_PresetCommand_Item2_PROPERTY",
                StartDateCalcualtor = () => DateTime.Now.AddDays(-1).Date,
                FinishDateCalcualtor = () => DateTime.Now.AddDays(-1).Date,
                ChartType = ConsumptionValueChartType.BarVertical,
                PresetType = ConsumptionValuePeriodPresetType.Yesterday
            };

            // The week starts on Monday, and both ends are cut to whole dates.
            yield return new PresetCommand()
            {
                TranslationKey = "CONSUMPTIONVALUECONTROL_PresetCommand_Item3_PROPERTY",
                StartDateCalcualtor = () => DateTimeExtensions.StartOfWeek(DateTime.Now, DayOfWeek.Monday).Date,
                FinishDateCalcualtor = () => DateTimeExtensions.EndOfWeek(DateTime.Now).Date,
                ChartType = ConsumptionValueChartType.BarHorizontal,
                PresetType = ConsumptionValuePeriodPresetType.ThisWeek
            };

            // Starts seven days before this week's Monday. If StartOfWeek yields that Monday at
            // midnight, subtracting one millisecond steps back to Sunday, and .Date keeps that
            // Sunday as the finish.
            yield return new PresetCommand()
            {
                TranslationKey = "CONSUMPTIONVALUECONTROL_PresetCommand_Item4_PROPERTY",
                StartDateCalcualtor = () => DateTimeExtensions.StartOfWeek(DateTime.Now, DayOfWeek.Monday).AddDays(-7).Date,
                FinishDateCalcualtor = () => DateTimeExtensions.StartOfWeek(DateTime.Now, DayOfWeek.Monday).AddMilliseconds(-1).Date,
                ChartType = ConsumptionValueChartType.BarHorizontal,
                PresetType = ConsumptionValuePeriodPresetType.LastWeek
            };

            yield return new PresetCommand()
            {
                TranslationKey = "CONSUMPTIONVALUECONTROL_PresetCommand_Item5_PROPERTY",
                StartDateCalcualtor = () => DateTimeExtensions.StartOfMonth(DateTime.Now).Date,
                FinishDateCalcualtor = () => DateTimeExtensions.EndOfMonth(DateTime.Now).Date,
                ChartType = ConsumptionValueChartType.BarHorizontal,
                PresetType = ConsumptionValuePeriodPresetType.ThisMonth
            };

            // The same pattern one level up: it starts one month before this month's start and
            // finishes on the day just before this month's start.
            yield return new PresetCommand()
            {
                TranslationKey = "CONSUMPTIONVALUECONTROL_PresetCommand_Item6_PROPERTY",
                StartDateCalcualtor = () => DateTimeExtensions.StartOfMonth(DateTime.Now).AddMonths(-1).Date,
                FinishDateCalcualtor = () => DateTimeExtensions.StartOfMonth(DateTime.Now).AddMilliseconds(-1).Date,
                ChartType = ConsumptionValueChartType.BarHorizontal,
                PresetType = ConsumptionValuePeriodPresetType.LastMonth
            };

            yield return new PresetCommand()
            {
                TranslationKey = "CONSUMPTIONVALUECONTROL_PresetCommand_Item7_PROPERTY",
                StartDateCalcualtor = () => DateTimeExtensions.StartOfYear(DateTime.Now).Date,
                FinishDateCalcualtor = () => DateTimeExtensions.EndOfYear(DateTime.Now).Date,
                ChartType = ConsumptionValueChartType.Line,
                PresetType = ConsumptionValuePeriodPresetType.ThisYear
            };

            // It starts one year before this year's start and finishes on the day before it.
            yield return new PresetCommand()
            {
                TranslationKey = "CONSUMPTIONVALUECONTROL_PresetCommand_Item8_PROPERTY",
                StartDateCalcualtor = () => DateTimeExtensions.StartOfYear(DateTime.Now).AddYears(-1).Date,
                FinishDateCalcualtor = () => DateTimeExtensions.StartOfYear(DateTime.Now).AddMilliseconds(-1).Date,
                ChartType = ConsumptionValueChartType.Line,
                PresetType = ConsumptionValuePeriodPresetType.LastYear
            };
        }

        /// <summary>
        /// Equality ignores dates, chart type and preset type, and GetHashCode uses the same key so
        /// the two stay consistent in hashed collections.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is PresetCommand)) return false;
            PresetCommand pObj = (PresetCommand)obj;
            return this.TranslationKey.Equals(pObj.TranslationKey);
        }

        public override int GetHashCode()
        {
            return this.TranslationKey.GetHashCode();
        }
    }

}
