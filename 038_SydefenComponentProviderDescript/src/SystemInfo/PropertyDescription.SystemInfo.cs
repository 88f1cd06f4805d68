/*
 * Describes the system info component's properties. These are a driver switch, settings with
 * integer range rules for CpuWindow and the CPU and RAM thresholds, two debug flags, and a "Data"
 * block of read-out values. The read-out values cover versions, license and connector state, CPU
 * and RAM use for the machine, the service, the client and the MongoDB service, memory totals,
 * uptime and warnings. Every label and help text comes from a PDRes key "SystemInfo.<property>",
 * except Sp_DriverOnOff, which reuses the DriverOnOff texts. The sort step then places only the
 * five range-limited settings and DriverOnOff; the debug flags and data values get no explicit
 * place.
 */
using Sydefen.ClassProvider.DeviceDescription;
using Sydefen.ComponentProvider.Descriptions;
using Sydefen.ClassProvider.DeviceDescriptionLists;
using Sydefen.Resources.PropertyGroup;
using Sydefen.Definitions.ValidationRules;

namespace Sydefen.ComponentProvider.Descriptions.SystemInfo
{
    public class SystemInfoPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // DriverOnOff is described first but sorted last among the settings. Sp_DriverOnOff,
            // further down, shows the same label and help text.
            AddPropertyDescription("SystemInfoComponent", "DriverOnOff", PDRes.GetPropertyName("SystemInfo.DriverOnOff"), PDRes.GetPropertyDescription("SystemInfo.DriverOnOff"));

            // setting
            AddPropertyDescription("SystemInfoComponent", "CpuWindow", PDRes.GetPropertyName("SystemInfo.CpuWindow"), PDRes.GetPropertyDescription("SystemInfo.CpuWindow"), 0, new IntegerRangeValidationRule(0, 600));
            // CpuTotalThreshold is limited to 10 through 100, so 5 falls below the lower bound
            // while 50 passes; CpuWindow above allows 0 through 600.
            AddPropertyDescription("SystemInfoComponent", "CpuTotalThreshold", PDRes.GetPropertyName("SystemInfo.CpuTotalThreshold"), PDRes.GetPropertyDescription("SystemInfo.CpuTotalThreshold"), 0, new IntegerRangeValidationRule(10, 100));
            // The three RAM thresholds share the range 50 to 16000, so a value such as 20000 is
            // outside it for each of them, and changing the limit means editing all three lines.
            AddPropertyDescription("SystemInfoComponent", "RamTotalThreshold", PDRes.GetPropertyName("SystemInfo.RamTotalThreshold"), PDRes.GetPropertyDescription("SystemInfo.RamTotalThreshold"), 0, new IntegerRangeValidationRule(50, 16000));
            AddPropertyDescription("SystemInfoComponent", "RamServiceThreshold", PDRes.GetPropertyName("SystemInfo.RamServiceThreshold"), PDRes.GetPropertyDescription("SystemInfo.RamServiceThreshold"), 0, new IntegerRangeValidationRule(50, 16000));
            AddPropertyDescription("SystemInfoComponent", "RamMongoDbServiceThreshold", PDRes.GetPropertyName("SystemInfo.RamMongoDbServiceThreshold"), PDRes.GetPropertyDescription("SystemInfo.RamMongoDbServiceThreshold"), 0, new IntegerRangeValidationRule(50, 16000));
            // Debug and DebugVerbose are described but have no entry in the sort order below.
            AddPropertyDescription("SystemInfoComponent", "Debug", PDRes.GetPropertyName("SystemInfo.Debug"), PDRes.GetPropertyDescription("SystemInfo.Debug"));
            AddPropertyDescription("SystemInfoComponent", "DebugVerbose", PDRes.GetPropertyName("SystemInfo.DebugVerbose"), PDRes.GetPropertyDescription("SystemInfo.DebugVerbose"));

            // Data
            AddPropertyDescription("SystemInfoComponent", "Sp_DriverOnOff", PDRes.GetPropertyName("SystemInfo.DriverOnOff"), PDRes.GetPropertyDescription("SystemInfo.DriverOnOff"));
            // From here to the end, each entry reads its texts from the "SystemInfo." key matching
            // its own property name, and none carries a validation rule or numeric argument.
            AddPropertyDescription("SystemInfoComponent", "WindowsUpdates", PDRes.GetPropertyName("SystemInfo.WindowsUpdates"), PDRes.GetPropertyDescription("SystemInfo.WindowsUpdates"));
            AddPropertyDescription("SystemInfoComponent", "PortalConnectorRunning", PDRes.GetPropertyName("SystemInfo.PortalConnectorRunning"), PDRes.GetPropertyDescription("SystemInfo.PortalConnectorRunning"));
            AddPropertyDescription("SystemInfoComponent", "LicenseValid", PDRes.GetPropertyName("SystemInfo.LicenseValid"), PDRes.GetPropertyDescription("SystemInfo.LicenseValid"));
            AddPropertyDescription("SystemInfoComponent", "InstalledSydefenVersion", PDRes.GetPropertyName("SystemInfo.InstalledSydefenVersion"), PDRes.GetPropertyDescription("SystemInfo.InstalledSydefenVersion"));
            AddPropertyDescription("SystemInfoComponent", "AvailableSydefenVersion", PDRes.GetPropertyName("SystemInfo.AvailableSydefenVersion"), PDRes.GetPropertyDescription("SystemInfo.AvailableSydefenVersion"));
            AddPropertyDescription("SystemInfoComponent", "NewSydefenVersionAvailable", PDRes.GetPropertyName("SystemInfo.NewSydefenVersionAvailable"), PDRes.GetPropertyDescription("SystemInfo.NewSydefenVersionAvailable"));
            AddPropertyDescription("SystemInfoComponent", "CpuUsageTotal", PDRes.GetPropertyName("SystemInfo.CpuUsageTotal"), PDRes.GetPropertyDescription("SystemInfo.CpuUsageTotal"));
            AddPropertyDescription("SystemInfoComponent", "CpuUsageTotalMean", PDRes.GetPropertyName("SystemInfo.CpuUsageTotalMean"), PDRes.GetPropertyDescription("SystemInfo.CpuUsageTotalMean"));

            // The service group has thread count, CPU use, CPU mean and RAM use. The client group
            // below has no thread count, and the MongoDB group has no CPU mean but adds a RAM
            // warning.
            AddPropertyDescription("SystemInfoComponent", "ServiceThreadCount", PDRes.GetPropertyName("SystemInfo.ServiceThreadCount"), PDRes.GetPropertyDescription("SystemInfo.ServiceThreadCount"));
            AddPropertyDescription("SystemInfoComponent", "ServiceCpuUsage", PDRes.GetPropertyName("SystemInfo.ServiceCpuUsage"), PDRes.GetPropertyDescription("SystemInfo.ServiceCpuUsage"));
            AddPropertyDescription("SystemInfoComponent", "ServiceCpuUsageMean", PDRes.GetPropertyName("SystemInfo.ServiceCpuUsageMean"), PDRes.GetPropertyDescription("SystemInfo.ServiceCpuUsageMean"));
            AddPropertyDescription("SystemInfoComponent", "ServiceRamUsage", PDRes.GetPropertyName("SystemInfo.ServiceRamUsage"), PDRes.GetPropertyDescription("SystemInfo.ServiceRamUsage"));

            AddPropertyDescription("SystemInfoComponent", "ClientCpuUsage", PDRes.GetPropertyName("SystemInfo.ClientCpuUsage"), PDRes.GetPropertyDescription("SystemInfo.ClientCpuUsage"));
            AddPropertyDescription("SystemInfoComponent", "ClientCpuUsageMean", PDRes.GetPropertyName("SystemInfo.ClientCpuUsageMean"), PDRes.GetPropertyDescription("SystemInfo.ClientCpuUsageMean"));
            AddPropertyDescription("SystemInfoComponent", "ClientRamUsage", PDRes.GetPropertyName("SystemInfo.ClientRamUsage"), PDRes.GetPropertyDescription("SystemInfo.ClientRamUsage"));

            AddPropertyDescription("SystemInfoComponent", "MongoDbServiceRamUsage", PDRes.GetPropertyName("SystemInfo.MongoDbServiceRamUsage"), PDRes.GetPropertyDescription("SystemInfo.MongoDbServiceRamUsage"));
            AddPropertyDescription("SystemInfoComponent", "MongoDbServiceCpuUsage", PDRes.GetPropertyName("SystemInfo.MongoDbServiceCpuUsage"), PDRes.GetPropertyDescription("SystemInfo.MongoDbServiceCpuUsage"));
            AddPropertyDescription("SystemInfoComponent", "MongoDbServiceRamWarning", PDRes.GetPropertyName("SystemInfo.MongoDbServiceRamWarning"), PDRes.GetPropertyDescription("SystemInfo.MongoDbServiceRamWarning"));
            AddPropertyDescription("SystemInfoComponent", "MemTotal", PDRes.GetPropertyName("SystemInfo.MemTotal"), PDRes.GetPropertyDescription("SystemInfo.MemTotal"));
            AddPropertyDescription("SystemInfoComponent", "MemUsed", PDRes.GetPropertyName("SystemInfo.MemUsed"), PDRes.GetPropertyDescription("SystemInfo.MemUsed"));
            AddPropertyDescription("SystemInfoComponent", "MemFree", PDRes.GetPropertyName("SystemInfo.MemFree"), PDRes.GetPropertyDescription("SystemInfo.MemFree"));
            AddPropertyDescription("SystemInfoComponent", "MemUsedPercentage", PDRes.GetPropertyName("SystemInfo.MemUsedPercentage"), PDRes.GetPropertyDescription("SystemInfo.MemUsedPercentage"));
            AddPropertyDescription("SystemInfoComponent", "MemFreePercentage", PDRes.GetPropertyName("SystemInfo.MemFreePercentage"), PDRes.GetPropertyDescription("SystemInfo.MemFreePercentage"));

            AddPropertyDescription("SystemInfoComponent", "Uptime", PDRes.GetPropertyName("SystemInfo.Uptime"), PDRes.GetPropertyDescription("SystemInfo.Uptime"));
            AddPropertyDescription("SystemInfoComponent", "UptimeSeconds", PDRes.GetPropertyName("SystemInfo.UptimeSeconds"), PDRes.GetPropertyDescription("SystemInfo.UptimeSeconds"));

            // These warnings carry the names of the CpuTotal, RamTotal and RamService thresholds.
            // MongoDbServiceRamWarning, named for the fourth threshold, sits with the MongoDB
            // entries above.
            AddPropertyDescription("SystemInfoComponent", "CpuTotalWarning", PDRes.GetPropertyName("SystemInfo.CpuTotalWarning"), PDRes.GetPropertyDescription("SystemInfo.CpuTotalWarning"));
            AddPropertyDescription("SystemInfoComponent", "RamTotalWarning", PDRes.GetPropertyName("SystemInfo.RamTotalWarning"), PDRes.GetPropertyDescription("SystemInfo.RamTotalWarning"));
            AddPropertyDescription("SystemInfoComponent", "RamServiceWarning", PDRes.GetPropertyName("SystemInfo.RamServiceWarning"), PDRes.GetPropertyDescription("SystemInfo.RamServiceWarning"));

            SortProperties();
        }


        /// <summary>
        /// Appends the basic properties, then lists the settings category in call order: CpuWindow
        /// and the four thresholds first, DriverOnOff last. A new setting without a call here gets
        /// no place in this explicit order.
        /// </summary>
        private void SortProperties()
        {
            AddBasicProperties();

            // Settings
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CpuWindow");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CpuTotalThreshold");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "RamTotalThreshold");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "RamServiceThreshold");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "RamMongoDbServiceThreshold");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }
    }
}
