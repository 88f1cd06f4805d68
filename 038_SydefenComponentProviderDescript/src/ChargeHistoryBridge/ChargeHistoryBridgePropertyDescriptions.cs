/*
 * Registers descriptions for the "ChargeHistoryBridgeComponent" properties and gives its settings
 * a sort order. After the base setup, entries are added in groups: configuration switches,
 * Sp-named counterparts and Connection, energy figures, History_ entries, and consumption-plot
 * entries. The plot entries come in pairs, an HTTP URL and a local file, for five time spans. Each
 * entry takes its name and description from PDRes under a "ChargeHistoryBridge." key.
 * SortProperties runs last, adding the basic properties and then three settings in order.
 */
using Sydefen.Definitions;
using Sydefen.Resources.PropertyGroup;
using Sydefen.Default;
using System.Windows.Controls;
using Sydefen.Component.Definitions;
using Sydefen.Editors;

namespace Sydefen.ComponentProvider.Descriptions.ChargeHistoryBridge
{
    /// <summary>
    /// Follows the same pattern as the other description classes here: one public override that
    /// adds entries, and a private helper that builds the sort order.
    /// </summary>
    public class ChargeHistoryBridgePropertyDescriptions : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            // The base class's own setup runs before any ChargeHistoryBridge entry is added.
            base.InitPropertyDescriptions();

            // IdTag, UseStationName and DriverOnOff are the three entries that SortProperties
            // later places under settings.
            this.AddPropertyDescription("ChargeHistoryBridgeComponent", "IdTag", PDRes.GetPropertyName("ChargeHistoryBridge.IdTag"), PDRes.GetPropertyDescription("ChargeHistoryBridge.IdTag"));
            this.AddPropertyDescription("ChargeHistoryBridgeComponent", "UseStationName", PDRes.GetPropertyName("ChargeHistoryBridge.UseStationName"), PDRes.GetPropertyDescription("ChargeHistoryBridge.UseStationName")); 
            this.AddPropertyDescription("ChargeHistoryBridgeComponent", "DriverOnOff", PDRes.GetPropertyName("ChargeHistoryBridge.DriverOnOff"), PDRes.GetPropertyDescription("ChargeHistoryBridge.DriverOnOff"));
            // Debug and DebugVerbose are described but get no sort position.
            this.AddPropertyDescription("ChargeHistoryBridgeComponent", "Debug", PDRes.GetPropertyName("ChargeHistoryBridge.Debug"), PDRes.GetPropertyDescription("ChargeHistoryBridge.Debug"));
            this.AddPropertyDescription("ChargeHistoryBridgeComponent", "DebugVerbose", PDRes.GetPropertyName("ChargeHistoryBridge.DebugVerbose"), PDRes.GetPropertyDescription("ChargeHistoryBridge.DebugVerbose"));

            // Sp_DriverOnOff looks up "ChargeHistoryBridge.DriverOnOff", so it shows the same name
            // and description as DriverOnOff. Its name has an underscore after Sp, unlike SpIdTag
            // and SpName below, and changing the string changes which property this entry
            // describes.
            this.AddPropertyDescription("ChargeHistoryBridgeComponent", "Sp_DriverOnOff", PDRes.GetPropertyName("ChargeHistoryBridge.DriverOnOff"), PDRes.GetPropertyDescription("ChargeHistoryBridge.DriverOnOff"));
            // Connection has its own key and, like every entry from here down, is not placed in
            // the sort order.
            this.AddPropertyDescription("ChargeHistoryBridgeComponent", "Connection", PDRes.GetPropertyName("ChargeHistoryBridge.Connection"), PDRes.GetPropertyDescription("ChargeHistoryBridge.Connection"));
            // SpIdTag reads the "ChargeHistoryBridge.IdTag" key, giving it the same text as IdTag.
            this.AddPropertyDescription("ChargeHistoryBridgeComponent", "SpIdTag", PDRes.GetPropertyName("ChargeHistoryBridge.IdTag"), PDRes.GetPropertyDescription("ChargeHistoryBridge.IdTag"));
            // SpName reads "ChargeHistoryBridge.Name"; no entry in this class is itself named
            // Name.
            this.AddPropertyDescription("ChargeHistoryBridgeComponent", "SpName", PDRes.GetPropertyName("ChargeHistoryBridge.Name"), PDRes.GetPropertyDescription("ChargeHistoryBridge.Name"));
            // Four energy figures, each with its own key: total, last session, current month and
            // last month.
            this.AddPropertyDescription("ChargeHistoryBridgeComponent", "EnergyTotal", PDRes.GetPropertyName("ChargeHistoryBridge.EnergyTotal"), PDRes.GetPropertyDescription("ChargeHistoryBridge.EnergyTotal"));
            this.AddPropertyDescription("ChargeHistoryBridgeComponent", "EnergyLastSession", PDRes.GetPropertyName("ChargeHistoryBridge.EnergyLastSession"), PDRes.GetPropertyDescription("ChargeHistoryBridge.EnergyLastSession"));
            this.AddPropertyDescription("ChargeHistoryBridgeComponent", "EnergyCurrentMonth", PDRes.GetPropertyName("ChargeHistoryBridge.EnergyCurrentMonth"), PDRes.GetPropertyDescription("ChargeHistoryBridge.EnergyCurrentMonth"));
            this.AddPropertyDescription("ChargeHistoryBridgeComponent", "EnergyLastMonth", PDRes.GetPropertyName("ChargeHistoryBridge.EnergyLastMonth"), PDRes.GetPropertyDescription("ChargeHistoryBridge.EnergyLastMonth"));
            
            // Every History_ entry carries the prefix in both the property name and the key; for
            // example, History_SessionEnded reads "ChargeHistoryBridge.History_SessionEnded".
            this.AddPropertyDescription("ChargeHistoryBridgeComponent", "History_NextSession", PDRes.GetPropertyName("ChargeHistoryBridge.History_NextSession"), PDRes.GetPropertyDescription("ChargeHistoryBridge.History_NextSession"));
            this.AddPropertyDescription("ChargeHistoryBridgeComponent", "History_PreviousSession", PDRes.GetPropertyName("ChargeHistoryBridge.History_PreviousSession"), PDRes.GetPropertyDescription("ChargeHistoryBridge.History_PreviousSession"));
            // History_TransactionId, History_TransactionIdIndex and History_TransactionIds are
            // three separate properties with three keys, differing only in their suffix.
            this.AddPropertyDescription("ChargeHistoryBridgeComponent", "History_TransactionId", PDRes.GetPropertyName("ChargeHistoryBridge.History_TransactionId"), PDRes.GetPropertyDescription("ChargeHistoryBridge.History_TransactionId"));
            this.AddPropertyDescription("ChargeHistoryBridgeComponent", "History_TransactionIdIndex", PDRes.GetPropertyName("ChargeHistoryBridge.History_TransactionIdIndex"), PDRes.GetPropertyDescription("ChargeHistoryBridge.History_TransactionIdIndex"));
            this.AddPropertyDescription("ChargeHistoryBridgeComponent", "History_TransactionIds", PDRes.GetPropertyName("ChargeHistoryBridge.History_TransactionIds"), PDRes.GetPropertyDescription("ChargeHistoryBridge.History_TransactionIds"));
            // Station, id tag and connector each get one key of the form
            // "ChargeHistoryBridge.History_Session" plus the field name.
            this.AddPropertyDescription("ChargeHistoryBridgeComponent", "History_SessionStation", PDRes.GetPropertyName("ChargeHistoryBridge.History_SessionStation"), PDRes.GetPropertyDescription("ChargeHistoryBridge.History_SessionStation"));
            this.AddPropertyDescription("ChargeHistoryBridgeComponent", "History_SessionIdTag", PDRes.GetPropertyName("ChargeHistoryBridge.History_SessionIdTag"), PDRes.GetPropertyDescription("ChargeHistoryBridge.History_SessionIdTag"));
            this.AddPropertyDescription("ChargeHistoryBridgeComponent", "History_SessionConnector", PDRes.GetPropertyName("ChargeHistoryBridge.History_SessionConnector"), PDRes.GetPropertyDescription("ChargeHistoryBridge.History_SessionConnector"));
            this.AddPropertyDescription("ChargeHistoryBridgeComponent", "History_SessionStarted", PDRes.GetPropertyName("ChargeHistoryBridge.History_SessionStarted"), PDRes.GetPropertyDescription("ChargeHistoryBridge.History_SessionStarted"));
            this.AddPropertyDescription("ChargeHistoryBridgeComponent", "History_SessionEnded", PDRes.GetPropertyName("ChargeHistoryBridge.History_SessionEnded"), PDRes.GetPropertyDescription("ChargeHistoryBridge.History_SessionEnded"));
            // The Formatted entries are properties separate from History_SessionStarted and
            // History_SessionEnded, each with its own key.
            this.AddPropertyDescription("ChargeHistoryBridgeComponent", "History_SessionStartedFormatted", PDRes.GetPropertyName("ChargeHistoryBridge.History_SessionStartedFormatted"), PDRes.GetPropertyDescription("ChargeHistoryBridge.History_SessionStartedFormatted"));
            this.AddPropertyDescription("ChargeHistoryBridgeComponent", "History_SessionEndedFormatted", PDRes.GetPropertyName("ChargeHistoryBridge.History_SessionEndedFormatted"), PDRes.GetPropertyDescription("ChargeHistoryBridge.History_SessionEndedFormatted"));
            // Three meter entries follow: start, end and transferred, the last spelled
            // "Transfered" in both the property name and the key.
            this.AddPropertyDescription("ChargeHistoryBridgeComponent", "History_SessionMeterStart", PDRes.GetPropertyName("ChargeHistoryBridge.History_SessionMeterStart"), PDRes.GetPropertyDescription("ChargeHistoryBridge.History_SessionMeterStart"));
            this.AddPropertyDescription("ChargeHistoryBridgeComponent", "History_SessionMeterEnd", PDRes.GetPropertyName("ChargeHistoryBridge.History_SessionMeterEnd"), PDRes.GetPropertyDescription("ChargeHistoryBridge.History_SessionMeterEnd"));
            this.AddPropertyDescription("ChargeHistoryBridgeComponent", "History_SessionMeterTransfered", PDRes.GetPropertyName("ChargeHistoryBridge.History_SessionMeterTransfered"), PDRes.GetPropertyDescription("ChargeHistoryBridge.History_SessionMeterTransfered"));

            // Ten plot entries in pairs, an HttpUrl and a LocalFile for each of CurrentMonth,
            // LastMonth, CurrentYear, LastYear and AllYears, each half with its own key.
            this.AddPropertyDescription("ChargeHistoryBridgeComponent", "ConsumptionPlotHttpUrlCurrentMonth", PDRes.GetPropertyName("ChargeHistoryBridge.ConsumptionPlotHttpUrlCurrentMonth"), PDRes.GetPropertyDescription("ChargeHistoryBridge.ConsumptionPlotHttpUrlCurrentMonth"));
            this.AddPropertyDescription("ChargeHistoryBridgeComponent", "ConsumptionPlotLocalFileCurrentMonth", PDRes.GetPropertyName("ChargeHistoryBridge.ConsumptionPlotLocalFileCurrentMonth"), PDRes.GetPropertyDescription("ChargeHistoryBridge.ConsumptionPlotLocalFileCurrentMonth"));
            this.AddPropertyDescription("ChargeHistoryBridgeComponent", "ConsumptionPlotHttpUrlLastMonth", PDRes.GetPropertyName("ChargeHistoryBridge.ConsumptionPlotHttpUrlLastMonth"), PDRes.GetPropertyDescription("ChargeHistoryBridge.ConsumptionPlotHttpUrlLastMonth"));
            this.AddPropertyDescription("ChargeHistoryBridgeComponent", "ConsumptionPlotLocalFileLastMonth", PDRes.GetPropertyName("ChargeHistoryBridge.ConsumptionPlotLocalFileLastMonth"), PDRes.GetPropertyDescription("ChargeHistoryBridge.ConsumptionPlotLocalFileLastMonth"));
            this.AddPropertyDescription("ChargeHistoryBridgeComponent", "ConsumptionPlotHttpUrlCurrentYear", PDRes.GetPropertyName("ChargeHistoryBridge.ConsumptionPlotHttpUrlCurrentYear"), PDRes.GetPropertyDescription("ChargeHistoryBridge.ConsumptionPlotHttpUrlCurrentYear"));
            this.AddPropertyDescription("ChargeHistoryBridgeComponent", "ConsumptionPlotLocalFileCurrentYear", PDRes.GetPropertyName("ChargeHistoryBridge.ConsumptionPlotLocalFileCurrentYear"), PDRes.GetPropertyDescription("ChargeHistoryBridge.ConsumptionPlotLocalFileCurrentYear"));
            this.AddPropertyDescription("ChargeHistoryBridgeComponent", "ConsumptionPlotHttpUrlLastYear", PDRes.GetPropertyName("ChargeHistoryBridge.ConsumptionPlotHttpUrlLastYear"), PDRes.GetPropertyDescription("ChargeHistoryBridge.ConsumptionPlotHttpUrlLastYear"));
            this.AddPropertyDescription("ChargeHistoryBridgeComponent", "ConsumptionPlotLocalFileLastYear", PDRes.GetPropertyName("ChargeHistoryBridge.ConsumptionPlotLocalFileLastYear"), PDRes.GetPropertyDescription("ChargeHistoryBridge.ConsumptionPlotLocalFileLastYear"));
            this.AddPropertyDescription("ChargeHistoryBridgeComponent", "ConsumptionPlotHttpUrlAllYears", PDRes.GetPropertyName("ChargeHistoryBridge.ConsumptionPlotHttpUrlAllYears"), PDRes.GetPropertyDescription("ChargeHistoryBridge.ConsumptionPlotHttpUrlAllYears"));
            // The AllYears pair closes the list; none of the plot, energy or History_ entries gets
            // a sort position.
            this.AddPropertyDescription("ChargeHistoryBridgeComponent", "ConsumptionPlotLocalFileAllYears", PDRes.GetPropertyName("ChargeHistoryBridge.ConsumptionPlotLocalFileAllYears"), PDRes.GetPropertyDescription("ChargeHistoryBridge.ConsumptionPlotLocalFileAllYears"));

            // Sorting runs once every description above has been added.
            this.SortProperties();
        }

        /// <summary>
        /// Adds the basic properties, then places IdTag, UseStationName and DriverOnOff in that
        /// order under settings.
        /// </summary>
        private void SortProperties()
        {
            // AddBasicProperties runs before the settings calls, so the basic properties come
            // first in the order built here.
            this.AddBasicProperties();
            // The settings order here matches the order in which these three were registered
            // above.
            this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "IdTag"); 
            this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UseStationName");
            this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }

    }
}
