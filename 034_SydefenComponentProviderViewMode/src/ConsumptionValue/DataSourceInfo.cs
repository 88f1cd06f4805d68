/*
 * Describes the chart data-source choices for a consumption value view. Each instance pairs a
 * chart type with a translation key, DevExpress date-time axis settings and a crosshair label
 * pattern. Load yields a fixed sequence of eight such entries. Display names come from one static
 * ResourceWrapper shared by all instances, and UpdateTranslation tells bindings to read the name
 * again. Equality and hashing depend only on the translation key.
 */
using DevExpress.Xpf.Charts;
using Sydefen.Definitions.ConsumptionValue;
using Sydefen.Utils.WpfUtils;

using System;
using System.Collections.Generic;

namespace Sydefen.ComponentProvider.ViewModelVisible.ConsumptionValue
{
   public class DataSourceInfo : NotificationObject
   {
      #region Fields

      /// <summary>
      /// Shared by every instance and configured once in the static constructor, so all display
      /// names resolve against the same control name.
      /// </summary>
      private static readonly ResourceWrapper _ResourceWrapper;

      #endregion Fields

      #region Properties

      public ConsumptionValueChartType ChartType { get; private set; }

      /// <summary>
      /// Looked up on each read rather than stored, so a language change shows in the UI only after
      /// UpdateTranslation raises the notification.
      /// </summary>
      public string DisplayName { get { return _ResourceWrapper[TranslationKey]; } }

      /// <summary>
      /// Set only through the object initializers in Load; it also serves as the identity used by
      /// Equals and GetHashCode.
      /// </summary>
      public string TranslationKey { get; private set; }

      public DateTimeMeasurementUnit DateTimeMeasureUnit { get; private set; }

      /// <summary>
      /// In every entry from Load this matches DateTimeMeasureUnit, so grid lines fall on the same
      /// unit the axis measures in.
      /// </summary>
      public DateTimeMeasurementUnit DateTimeGridAlignment { get; private set; }

      public DateTimeOptions DateTimeOptions { get; private set; }

      /// <summary>
      /// Placeholder A is the argument, formatted with a .NET date format string, and V is the
      /// value with two decimals; for example "{A:t}: {V:N2}" shows a short time, a colon, then a
      /// value such as 12.50.
      /// </summary>
      public string CrosshairLabelPattern { get; private set; }

      #endregion Properties

      #region Constructors

      /// <summary>
      /// Runs before any instance's DisplayName can be read, so ControlName is always set before
      /// the first lookup.
      /// </summary>
      static DataSourceInfo()
      {
         _ResourceWrapper = new ResourceWrapper();
         _ResourceWrapper.ControlName = "CONSUMPTIONVALUECONTROL";
      }

      #endregion Constructors

      #region Public Methods

      /// <summary>
      /// Call after the UI language changes; DisplayName itself holds no state, so raising the
      /// notification is enough.
      /// </summary>
      public void UpdateTranslation()
      {
         RaisePropertyChanged(() => DisplayName);
      }

      #endregion Public Methods

      #region Other Methods

      /// <summary>
      /// An iterator, so each enumeration builds new instances; code that matches a chosen item
      /// against a fresh sequence depends on Equals rather than reference identity.
      /// </summary>
      public static IEnumerable<DataSourceInfo> Load()
      {
         // The day view works at minute level and labels the axis with short times.
         yield return
            new DataSourceInfo
            {
               ChartType = ConsumptionValueChartType.Byday,
               TranslationKey = "CONSUMPTIONVALUECONTROL_cbocboAverageValueCollection_Item0_PROPERTY",
               DateTimeMeasureUnit = DateTimeMeasurementUnit.Minute,
               DateTimeGridAlignment = DateTimeMeasurementUnit.Minute,
               DateTimeOptions = new DateTimeOptions { Format = DateTimeFormat.ShortTime },
               CrosshairLabelPattern = "{A:t}: {V:N2}",
            };

         yield return
            new DataSourceInfo
            {
               ChartType = ConsumptionValueChartType.ByMonth,
               TranslationKey = "CONSUMPTIONVALUECONTROL_cbocboAverageValueCollection_Item1_PROPERTY",
               DateTimeMeasureUnit = DateTimeMeasurementUnit.Day,
               DateTimeGridAlignment = DateTimeMeasurementUnit.Day,
               DateTimeOptions = new DateTimeOptions { Format = DateTimeFormat.MonthAndDay },
               CrosshairLabelPattern = "{A:d}: {V:N2}",
            };

         yield return
            new DataSourceInfo
            {
               ChartType = ConsumptionValueChartType.Billing,
               TranslationKey = "CONSUMPTIONVALUECONTROL_cbocboAverageValueCollection_Item3_PROPERTY",
               DateTimeMeasureUnit = DateTimeMeasurementUnit.Day,
               DateTimeGridAlignment = DateTimeMeasurementUnit.Day,
               DateTimeOptions = new DateTimeOptions { Format = DateTimeFormat.MonthAndDay },
               CrosshairLabelPattern = "{A:d}: {V:N2}",
            };

         yield return
            new DataSourceInfo
            {
               ChartType = ConsumptionValueChartType.Billingday,
               TranslationKey = "CONSUMPTIONVALUECONTROL_cbocboAverageValueCollection_Item4_PROPERTY",
               DateTimeMeasureUnit = DateTimeMeasurementUnit.Day,
               DateTimeGridAlignment = DateTimeMeasurementUnit.Day,
               DateTimeOptions = new DateTimeOptions { Format = DateTimeFormat.MonthAndDay },
               CrosshairLabelPattern = "{A:d}: {V:N2}",
            };

         // The year views work at month level, and their crosshair uses the year-month pattern
         // "y".
         yield return
            new DataSourceInfo
            {
               ChartType = ConsumptionValueChartType.Byyear,
               TranslationKey = "CONSUMPTIONVALUECONTROL_cbocboAverageValueCollection_Item5_PROPERTY",
               DateTimeMeasureUnit = DateTimeMeasurementUnit.Month,
               DateTimeGridAlignment = DateTimeMeasurementUnit.Month,
               DateTimeOptions = new DateTimeOptions { Format = DateTimeFormat.MonthAndYear },
               CrosshairLabelPattern = "{A:y}: {V:N2}",
            };

         yield return
            new DataSourceInfo
            {
               ChartType = ConsumptionValueChartType.Billingyear,
               TranslationKey = "CONSUMPTIONVALUECONTROL_cbocboAverageValueCollection_Item6_PROPERTY",
               DateTimeMeasureUnit = DateTimeMeasurementUnit.Month,
               DateTimeGridAlignment = DateTimeMeasurementUnit.Month,
               DateTimeOptions = new DateTimeOptions { Format = DateTimeFormat.MonthAndYear },
               CrosshairLabelPattern = "{A:y}: {V:N2}",
            };

         // The last two entries use a year-level axis with quarter-and-year labels, while their
         // crosshair shows a short date.
         yield return
            new DataSourceInfo
            {
               ChartType = ConsumptionValueChartType.Week,
               TranslationKey = "CONSUMPTIONVALUECONTROL_cbocboAverageValueCollection_Item7_PROPERTY",
               DateTimeMeasureUnit = DateTimeMeasurementUnit.Year,
               DateTimeGridAlignment = DateTimeMeasurementUnit.Year,
               DateTimeOptions = new DateTimeOptions { Format = DateTimeFormat.QuarterAndYear },
               CrosshairLabelPattern = "{A:d}: {V:N2}",
            };

         yield return
            new DataSourceInfo
            {
               ChartType = ConsumptionValueChartType.ActualYear,
               TranslationKey = "CONSUMPTIONVALUECONTROL_cbocboAverageValueCollection_Item8_PROPERTY",
               DateTimeMeasureUnit = DateTimeMeasurementUnit.Year,
               DateTimeGridAlignment = DateTimeMeasurementUnit.Year,
               DateTimeOptions = new DateTimeOptions { Format = DateTimeFormat.QuarterAndYear },
               CrosshairLabelPattern = "{A:d}: {V:N2}",
            };
      }

      public override bool Equals(object obj)
      {
         // A null or foreign object fails the type test and yields false; otherwise two entries
         // are equal when their translation keys match.
         return (obj is DataSourceInfo) && TranslationKey.Equals(((DataSourceInfo) obj).TranslationKey);
      }

      public override int GetHashCode()
      {
         // Matches Equals so that equal entries hash alike in dictionaries and sets.
         return TranslationKey.GetHashCode();
      }

      #endregion Other Methods
   }
}
