/*
 * Registers property descriptions for the min/max/average component and then applies only the
 * basic sort order. The entries come in groups: debug switches, the input value and reset
 * triggers, an overall Min, Max and Avg, and then a Min, Max and Avg triple for each period and
 * for its preceding period. The periods are day, week, month and year. Every entry uses the owner
 * MinMaxAvgComponent and takes its text from PDRes under a key of the form MinMaxAvg plus a
 * property suffix.
 */
namespace Sydefen.ComponentProvider.Descriptions.MinMaxAvg
{
    public class MinMaxAvgComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // The three debug entries differ only in property name and key, and like every call in
            // this class they pass 0 and two nulls.
            AddPropertyDescription("MinMaxAvgComponent", "DebugVerbose", PDRes.GetPropertyName("MinMaxAvg.DebugVerbose"), PDRes.GetPropertyDescription("MinMaxAvg.DebugVerbose"), 0, null, null);
            AddPropertyDescription("MinMaxAvgComponent", "Debug", PDRes.GetPropertyName("MinMaxAvg.Debug"), PDRes.GetPropertyDescription("MinMaxAvg.Debug"), 0, null, null);
            AddPropertyDescription("MinMaxAvgComponent", "DebugError", PDRes.GetPropertyName("MinMaxAvg.DebugError"), PDRes.GetPropertyDescription("MinMaxAvg.DebugError"), 0, null, null);
            // Value and the two reset entries are registered ahead of the statistics.
            // SortProperties gives none of these names a position.
            AddPropertyDescription("MinMaxAvgComponent", "Value", PDRes.GetPropertyName("MinMaxAvg.Value"), PDRes.GetPropertyDescription("MinMaxAvg.Value"), 0, null, null);
            AddPropertyDescription("MinMaxAvgComponent", "Reset", PDRes.GetPropertyName("MinMaxAvg.Reset"), PDRes.GetPropertyDescription("MinMaxAvg.Reset"), 0, null, null);
            AddPropertyDescription("MinMaxAvgComponent", "ResetAll", PDRes.GetPropertyName("MinMaxAvg.ResetAll"), PDRes.GetPropertyDescription("MinMaxAvg.ResetAll"), 0, null, null);

            // Each triple has the same shape: Min, Max and Avg, with display-name keys
            // MinMaxAvg.Min, MinMaxAvg.Max and MinMaxAvg.Avg. A new period needs three more calls
            // of this shape, one per statistic.
            AddPropertyDescription("MinMaxAvgComponent", "Min", PDRes.GetPropertyName("MinMaxAvg.Min"), PDRes.GetPropertyDescription("MinMaxAvg.Min"), 0, null, null);
            AddPropertyDescription("MinMaxAvgComponent", "Max", PDRes.GetPropertyName("MinMaxAvg.Max"), PDRes.GetPropertyDescription("MinMaxAvg.Max"), 0, null, null);
            AddPropertyDescription("MinMaxAvgComponent", "Avg", PDRes.GetPropertyName("MinMaxAvg.Avg"), PDRes.GetPropertyDescription("MinMaxAvg.Avg"), 0, null, null);

            // Each current-period triple comes before its Last counterpart. For the day group, the
            // six properties read DayMin, DayMax, DayAvg, then LastDayMin, LastDayMax, LastDayAvg.
            AddPropertyDescription("MinMaxAvgComponent", "DayMin", PDRes.GetPropertyName("MinMaxAvg.DayMin"), PDRes.GetPropertyDescription("MinMaxAvg.DayMin"), 0, null, null);
            AddPropertyDescription("MinMaxAvgComponent", "DayMax", PDRes.GetPropertyName("MinMaxAvg.DayMax"), PDRes.GetPropertyDescription("MinMaxAvg.DayMax"), 0, null, null);
            AddPropertyDescription("MinMaxAvgComponent", "DayAvg", PDRes.GetPropertyName("MinMaxAvg.DayAvg"), PDRes.GetPropertyDescription("MinMaxAvg.DayAvg"), 0, null, null);

            AddPropertyDescription("MinMaxAvgComponent", "LastDayMin", PDRes.GetPropertyName("MinMaxAvg.LastDayMin"), PDRes.GetPropertyDescription("MinMaxAvg.LastDayMin"), 0, null, null);
            AddPropertyDescription("MinMaxAvgComponent", "LastDayMax", PDRes.GetPropertyName("MinMaxAvg.LastDayMax"), PDRes.GetPropertyDescription("MinMaxAvg.DayMax"), 0, null, null);
            AddPropertyDescription("MinMaxAvgComponent", "LastDayAvg", PDRes.GetPropertyName("MinMaxAvg.LastDayAvg"), PDRes.GetPropertyDescription("MinMaxAvg.LasDayAvg"), 0, null, null);

            // The week, month and year groups repeat the day pattern, with only the period word
            // changing in the property name and the display-name key.
            AddPropertyDescription("MinMaxAvgComponent", "WeekMin", PDRes.GetPropertyName("MinMaxAvg.WeekMin"), PDRes.GetPropertyDescription("MinMaxAvg.WeekMin"), 0, null, null);
            AddPropertyDescription("MinMaxAvgComponent", "WeekMax", PDRes.GetPropertyName("MinMaxAvg.WeekMax"), PDRes.GetPropertyDescription("MinMaxAvg.WeekMax"), 0, null, null);
            AddPropertyDescription("MinMaxAvgComponent", "WeekAvg", PDRes.GetPropertyName("MinMaxAvg.WeekAvg"), PDRes.GetPropertyDescription("MinMaxAvg.WeekAvg"), 0, null, null);

            AddPropertyDescription("MinMaxAvgComponent", "LastWeekMin", PDRes.GetPropertyName("MinMaxAvg.LastWeekMin"), PDRes.GetPropertyDescription("MinMaxAvg.LastWeekMin"), 0, null, null);
            AddPropertyDescription("MinMaxAvgComponent", "LastWeekMax", PDRes.GetPropertyName("MinMaxAvg.LastWeekMax"), PDRes.GetPropertyDescription("MinMaxAvg.WeekMax"), 0, null, null);
            AddPropertyDescription("MinMaxAvgComponent", "LastWeekAvg", PDRes.GetPropertyName("MinMaxAvg.LastWeekAvg"), PDRes.GetPropertyDescription("MinMaxAvg.LastWeekAvg"), 0, null, null);

            AddPropertyDescription("MinMaxAvgComponent", "MonthMin", PDRes.GetPropertyName("MinMaxAvg.MonthMin"), PDRes.GetPropertyDescription("MinMaxAvg.MonthMin"), 0, null, null);
            AddPropertyDescription("MinMaxAvgComponent", "MonthMax", PDRes.GetPropertyName("MinMaxAvg.MonthMax"), PDRes.GetPropertyDescription("MinMaxAvg.MonthMax"), 0, null, null);
            AddPropertyDescription("MinMaxAvgComponent", "MonthAvg", PDRes.GetPropertyName("MinMaxAvg.MonthAvg"), PDRes.GetPropertyDescription("MinMaxAvg.MonthAvg"), 0, null, null);

            AddPropertyDescription("MinMaxAvgComponent", "LastMonthMin", PDRes.GetPropertyName("MinMaxAvg.LastMonthMin"), PDRes.GetPropertyDescription("MinMaxAvg.LastMonthMin"), 0, null, null);
            AddPropertyDescription("MinMaxAvgComponent", "LastMonthMax", PDRes.GetPropertyName("MinMaxAvg.LastMonthMax"), PDRes.GetPropertyDescription("MinMaxAvg.MonthMax"), 0, null, null);
            AddPropertyDescription("MinMaxAvgComponent", "LastMonthAvg", PDRes.GetPropertyName("MinMaxAvg.LastMonthAvg"), PDRes.GetPropertyDescription("MinMaxAvg.LastMonthAvg"), 0, null, null);

            AddPropertyDescription("MinMaxAvgComponent", "YearMin", PDRes.GetPropertyName("MinMaxAvg.YearMin"), PDRes.GetPropertyDescription("MinMaxAvg.YearMin"), 0, null, null);
            AddPropertyDescription("MinMaxAvgComponent", "YearMax", PDRes.GetPropertyName("MinMaxAvg.YearMax"), PDRes.GetPropertyDescription("MinMaxAvg.YearMax"), 0, null, null);
            AddPropertyDescription("MinMaxAvgComponent", "YearAvg", PDRes.GetPropertyName("MinMaxAvg.YearAvg"), PDRes.GetPropertyDescription("MinMaxAvg.YearAvg"), 0, null, null);

            // The year group closes the list. With four periods of two triples each, plus the
            // overall triple, 27 statistics entries are registered alongside six debug and control
            // entries.
            AddPropertyDescription("MinMaxAvgComponent", "LastYearMin", PDRes.GetPropertyName("MinMaxAvg.LastYearMin"), PDRes.GetPropertyDescription("MinMaxAvg.LastYearMin"), 0, null, null);
            AddPropertyDescription("MinMaxAvgComponent", "LastYearMax", PDRes.GetPropertyName("MinMaxAvg.LastYearMax"), PDRes.GetPropertyDescription("MinMaxAvg.YearMax"), 0, null, null);
            AddPropertyDescription("MinMaxAvgComponent", "LastYearAvg", PDRes.GetPropertyName("MinMaxAvg.LastYearAvg"), PDRes.GetPropertyDescription("MinMaxAvg.LastYearAvg"), 0, null, null);

            // Sorting runs only after all 33 entries exist.
            SortProperties();

        }

        /// <summary>
        /// This sort step only adds the basic properties and places no component entry in any
        /// category, unlike the other description classes here.
        /// </summary>
        private void SortProperties()
        {
            AddBasicProperties();
        }
    }
}
