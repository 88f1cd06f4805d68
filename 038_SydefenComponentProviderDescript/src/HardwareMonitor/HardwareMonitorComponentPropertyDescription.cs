/*
 * Registers a display name and description for each property of the hardware monitor component,
 * then fills the sort order for part of them. InitPropertyDescriptions first lets the base class
 * register its own entries. It then calls AddPropertyDescription once per property with four
 * arguments: the component type literal, the property name, and a name and a description text
 * looked up in PDRes under the key "HardwareMonitorComponent." plus a property name. Fixed entries
 * cover settings, CPU, RAM, GPU, two inputs and aggregated CPU values, and two loops repeat a
 * block of drive and network entries four times each with a numeric suffix. SortProperties runs
 * last, once every description has been added.
 */
using Sydefen.Component.Definitions;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.HardwareMonitor
{
    /// <summary>
    /// Declares no fields of its own. All of its work happens in the InitPropertyDescriptions
    /// override and the private SortProperties helper it calls at the end.
    /// </summary>
    public class HardwareMonitorComponentPropertyDescription : ComponentTypePropertyDescriptions
    {
        #region Overrides of ComponentTypePropertyDescriptions

        /// <summary>
        /// Builds 145 entries in total: 61 fixed ones, plus four copies each of 12 drive entries
        /// and 9 network entries. The component type argument is the same literal in every call.
        /// Each resource key is that literal, a dot and the resource property name, so a new entry
        /// needs its name typed in both places with the same spelling.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // Runs before any entry of this class is added, so whatever the base registers comes
            // first in call order.
            base.InitPropertyDescriptions();
            #region Basis

            // These two settings entries are the only registered properties that SortProperties
            // later places into a category by name. They take their text straight from the
            // resources, with no group prefix.
            AddPropertyDescription("HardwareMonitorComponent", "RefreshInterval", PDRes.GetPropertyName("HardwareMonitorComponent.RefreshInterval"), PDRes.GetPropertyDescription("HardwareMonitorComponent.RefreshInterval"));
            AddPropertyDescription("HardwareMonitorComponent", "ShowServerHw", PDRes.GetPropertyName("HardwareMonitorComponent.ShowServerHw"), PDRes.GetPropertyDescription("HardwareMonitorComponent.ShowServerHw"));
            
            #endregion

            #region CPU
            // From here each reading is registered as a triple: the plain name, then the same name
            // with Min and with Max appended, each under its own resource key. This region holds
            // six CPU triples, 18 entries in all.
            AddPropertyDescription("HardwareMonitorComponent", "SpOutCPUBusSpeed", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutCPUBusSpeed"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutCPUBusSpeed"));
            AddPropertyDescription("HardwareMonitorComponent", "SpOutCPUBusSpeedMin", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutCPUBusSpeedMin"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutCPUBusSpeedMin"));
            AddPropertyDescription("HardwareMonitorComponent", "SpOutCPUBusSpeedMax", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutCPUBusSpeedMax"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutCPUBusSpeedMax"));

            // The package temperature triple follows the same value, Min, Max pattern as the bus
            // speed above.
            AddPropertyDescription("HardwareMonitorComponent", "SpOutCPUTemperaturesPackage", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutCPUTemperaturesPackage"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutCPUTemperaturesPackage"));
            AddPropertyDescription("HardwareMonitorComponent", "SpOutCPUTemperaturesPackageMin", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutCPUTemperaturesPackageMin"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutCPUTemperaturesPackageMin"));
            AddPropertyDescription("HardwareMonitorComponent", "SpOutCPUTemperaturesPackageMax", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutCPUTemperaturesPackageMax"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutCPUTemperaturesPackageMax"));

            AddPropertyDescription("HardwareMonitorComponent", "SpOutCPULoadTotal", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutCPULoadTotal"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutCPULoadTotal"));
            AddPropertyDescription("HardwareMonitorComponent", "SpOutCPULoadTotalMin", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutCPULoadTotalMin"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutCPULoadTotalMin"));
            AddPropertyDescription("HardwareMonitorComponent", "SpOutCPULoadTotalMax", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutCPULoadTotalMax"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutCPULoadTotalMax"));

            // Three power readings (package, core and graphic) follow, each as its own separate
            // triple.
            AddPropertyDescription("HardwareMonitorComponent", "SpOutCPUPowersPackage", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutCPUPowersPackage"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutCPUPowersPackage"));
            AddPropertyDescription("HardwareMonitorComponent", "SpOutCPUPowersPackageMin", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutCPUPowersPackageMin"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutCPUPowersPackageMin"));
            AddPropertyDescription("HardwareMonitorComponent", "SpOutCPUPowersPackageMax", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutCPUPowersPackageMax"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutCPUPowersPackageMax"));

            AddPropertyDescription("HardwareMonitorComponent", "SpOutCPUPowersCore", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutCPUPowersCore"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutCPUPowersCore"));
            AddPropertyDescription("HardwareMonitorComponent", "SpOutCPUPowersCoreMin", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutCPUPowersCoreMin"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutCPUPowersCoreMin"));
            AddPropertyDescription("HardwareMonitorComponent", "SpOutCPUPowersCoreMax", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutCPUPowersCoreMax"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutCPUPowersCoreMax"));

            AddPropertyDescription("HardwareMonitorComponent", "SpOutCPUPowersGraphic", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutCPUPowersGraphic"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutCPUPowersGraphic"));
            AddPropertyDescription("HardwareMonitorComponent", "SpOutCPUPowersGraphicMin", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutCPUPowersGraphicMin"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutCPUPowersGraphicMin"));
            AddPropertyDescription("HardwareMonitorComponent", "SpOutCPUPowersGraphicMax", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutCPUPowersGraphicMax"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutCPUPowersGraphicMax"));
            #endregion

            #region RAM
            // Three RAM triples (load, data used and data available) give nine entries, using the
            // same value, Min, Max pattern.
            AddPropertyDescription("HardwareMonitorComponent", "SpOutMemoryLoad", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutMemoryLoad"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutMemoryLoad"));
            AddPropertyDescription("HardwareMonitorComponent", "SpOutMemoryLoadMin", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutMemoryLoadMin"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutMemoryLoadMin"));
            AddPropertyDescription("HardwareMonitorComponent", "SpOutMemoryLoadMax", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutMemoryLoadMax"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutMemoryLoadMax"));

            AddPropertyDescription("HardwareMonitorComponent", "SpOutMemoryDataUsed", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutMemoryDataUsed"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutMemoryDataUsed"));
            AddPropertyDescription("HardwareMonitorComponent", "SpOutMemoryDataUsedMin", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutMemoryDataUsedMin"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutMemoryDataUsedMin"));
            AddPropertyDescription("HardwareMonitorComponent", "SpOutMemoryDataUsedMax", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutMemoryDataUsedMax"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutMemoryDataUsedMax"));

            AddPropertyDescription("HardwareMonitorComponent", "SpOutMemoryDataAvailable", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutMemoryDataAvailable"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutMemoryDataAvailable"));
            AddPropertyDescription("HardwareMonitorComponent", "SpOutMemoryDataAvailableMin", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutMemoryDataAvailableMin"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutMemoryDataAvailableMin"));
            AddPropertyDescription("HardwareMonitorComponent", "SpOutMemoryDataAvailableMax", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutMemoryDataAvailableMax"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutMemoryDataAvailableMax"));
            #endregion

            #region GPU
            // Eight GPU triples follow, 24 entries in all: three clock readings, one core
            // temperature and four load readings.
            AddPropertyDescription("HardwareMonitorComponent", "SpOutGPUClocksCore", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutGPUClocksCore"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutGPUClocksCore"));
            AddPropertyDescription("HardwareMonitorComponent", "SpOutGPUClocksCoreMin", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutGPUClocksCoreMin"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutGPUClocksCoreMin"));
            AddPropertyDescription("HardwareMonitorComponent", "SpOutGPUClocksCoreMax", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutGPUClocksCoreMax"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutGPUClocksCoreMax"));

            AddPropertyDescription("HardwareMonitorComponent", "SpOutGPUClocksMemory", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutGPUClocksMemory"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutGPUClocksMemory"));
            AddPropertyDescription("HardwareMonitorComponent", "SpOutGPUClocksMemoryMin", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutGPUClocksMemoryMin"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutGPUClocksMemoryMin"));
            AddPropertyDescription("HardwareMonitorComponent", "SpOutGPUClocksMemoryMax", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutGPUClocksMemoryMax"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutGPUClocksMemoryMax"));
            
            AddPropertyDescription("HardwareMonitorComponent", "SpOutGPUClocksShader", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutGPUClocksShader"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutGPUClocksShader"));
            AddPropertyDescription("HardwareMonitorComponent", "SpOutGPUClocksShaderMin", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutGPUClocksShaderMin"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutGPUClocksShaderMin"));
            AddPropertyDescription("HardwareMonitorComponent", "SpOutGPUClocksShaderMax", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutGPUClocksShaderMax"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutGPUClocksShaderMax"));

            AddPropertyDescription("HardwareMonitorComponent", "SpOutGPUTemperaturesCore", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutGPUTemperaturesCore"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutGPUTemperaturesCore"));
            AddPropertyDescription("HardwareMonitorComponent", "SpOutGPUTemperaturesCoreMin", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutGPUTemperaturesCoreMin"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutGPUTemperaturesCoreMin"));
            AddPropertyDescription("HardwareMonitorComponent", "SpOutGPUTemperaturesCoreMax", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutGPUTemperaturesCoreMax"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutGPUTemperaturesCoreMax"));

            // Both the property name and the resource key use the string as written, with the
            // prefix twice. Changing one without the other would make the lookup key differ from
            // the registered property name.
            AddPropertyDescription("HardwareMonitorComponent", "SpOutSpOutGPULoadCore", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutSpOutGPULoadCore"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutSpOutGPULoadCore"));
            AddPropertyDescription("HardwareMonitorComponent", "SpOutSpOutGPULoadCoreMin", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutSpOutGPULoadCoreMin"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutSpOutGPULoadCoreMin"));
            AddPropertyDescription("HardwareMonitorComponent", "SpOutSpOutGPULoadCoreMax", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutSpOutGPULoadCoreMax"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutSpOutGPULoadCoreMax"));

            AddPropertyDescription("HardwareMonitorComponent", "SpOutGPULoadMemoryController", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutGPULoadMemoryController"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutGPULoadMemoryController"));
            AddPropertyDescription("HardwareMonitorComponent", "SpOutGPULoadMemoryControllerMin", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutGPULoadMemoryControllerMin"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutGPULoadMemoryControllerMin"));
            AddPropertyDescription("HardwareMonitorComponent", "SpOutGPULoadMemoryControllerMax", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutGPULoadMemoryControllerMax"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutGPULoadMemoryControllerMax"));
            
            // The video engine load triple is registered after the memory controller triple and
            // before the memory load triple, like the others in this region.
            AddPropertyDescription("HardwareMonitorComponent", "SpOutGPULoadVideoEngine", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutGPULoadVideoEngine"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutGPULoadVideoEngine"));
            AddPropertyDescription("HardwareMonitorComponent", "SpOutGPULoadVideoEngineMin", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutGPULoadVideoEngineMin"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutGPULoadVideoEngineMin"));
            AddPropertyDescription("HardwareMonitorComponent", "SpOutGPULoadVideoEngineMax", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutGPULoadVideoEngineMax"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutGPULoadVideoEngineMax"));

            AddPropertyDescription("HardwareMonitorComponent", "SpOutGPULoadMemory", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutGPULoadMemory"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutGPULoadMemory"));
            AddPropertyDescription("HardwareMonitorComponent", "SpOutGPULoadMemoryMin", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutGPULoadMemoryMin"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutGPULoadMemoryMin"));
            AddPropertyDescription("HardwareMonitorComponent", "SpOutGPULoadMemoryMax", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutGPULoadMemoryMax"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutGPULoadMemoryMax"));
            
            #endregion

            #region RESET
            // These are the only SpIn entries. They are registered the same way as the outputs,
            // with no Min or Max variants.
            AddPropertyDescription("HardwareMonitorComponent", "SpInRefreshHwMonitor", PDRes.GetPropertyName("HardwareMonitorComponent.SpInRefreshHwMonitor"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpInRefreshHwMonitor"));
            AddPropertyDescription("HardwareMonitorComponent", "SpInResetMinMax", PDRes.GetPropertyName("HardwareMonitorComponent.SpInResetMinMax"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpInResetMinMax"));
            #endregion

            #region Aggregierte Werte
            // Six single entries with no generated triples. The Max, Avg, Min and _Highest parts
            // belong to the property names themselves. For example,
            // SpOutCPUTemperatureMarginCoreMinMin is one entry with its own resource key.
            AddPropertyDescription("HardwareMonitorComponent", "SpOutCPUTemperaturesCoreMax", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutCPUTemperaturesCoreMax"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutCPUTemperaturesCoreMax"));
            AddPropertyDescription("HardwareMonitorComponent", "SpOutCPUTemperaturesCoreAvg", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutCPUTemperaturesCoreAvg"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutCPUTemperaturesCoreAvg"));
            AddPropertyDescription("HardwareMonitorComponent", "SpOutCPUTemperatureMarginCoreMin", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutCPUTemperatureMarginCoreMin"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutCPUTemperatureMarginCoreMin"));
            AddPropertyDescription("HardwareMonitorComponent", "SpOutCPUTemperatureMarginCoreMinMin", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutCPUTemperatureMarginCoreMinMin"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutCPUTemperatureMarginCoreMinMin"));
            AddPropertyDescription("HardwareMonitorComponent", "SpOutCPUCoreSpeed_Highest", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutCPUCoreSpeed_Highest"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutCPUCoreSpeed_Highest"));
            AddPropertyDescription("HardwareMonitorComponent", "SpOutCPUCoreSpeed_Avg", PDRes.GetPropertyName("HardwareMonitorComponent.SpOutCPUCoreSpeed_Avg"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutCPUCoreSpeed_Avg"));
            #endregion

            #region HDD
            // Registers the same twelve drive entries four times, for i from 0 to 3, which gives
            // 48 entries.
            for (int i = 0; i < 4; i++)
            {
                // The first drive keeps the bare property name, and later ones get an underscore
                // and the loop index. So i = 0 gives "", i = 1 gives "_1" and i = 3 gives "_3".
                // The second drive therefore has suffix _1, while its label number below is i + 1
                // = 2.
                var postfix = "";
                if (i > 0) postfix = "_" + i.ToString();

                // The label is the resource name for the drive group, followed by "#HDD ", the
                // one-based number and a closing "#"; for i = 2 it ends in "#HDD 3#". It is built
                // once per pass and prepended to every display name in that pass.
                var groupLabel = PDRes.GetPropertyName("HardwareMonitorComponent.HDD") + "#HDD " + (i+1).ToString() + "#";

                // Only the property name gets the suffix, not the resource keys. All four drives
                // therefore share one name text and one description per reading, and differ only
                // in the label prefix. For i = 1 this registers SpOutHDDTemperature_1, whose
                // display name is the label followed by the temperature text.
                AddPropertyDescription("HardwareMonitorComponent", "SpOutHDDTemperature" + postfix, groupLabel + PDRes.GetPropertyName("HardwareMonitorComponent.SpOutHDDTemperature"),  PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutHDDTemperature"));
                AddPropertyDescription("HardwareMonitorComponent", "SpOutHDDTemperatureMax" + postfix, groupLabel + PDRes.GetPropertyName("HardwareMonitorComponent.SpOutHDDTemperatureMax"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutHDDTemperatureMax"));
                AddPropertyDescription("HardwareMonitorComponent", "SpOutHDDLoadUsedSpace" + postfix, groupLabel + PDRes.GetPropertyName("HardwareMonitorComponent.SpOutHDDLoadUsedSpace"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutHDDLoadUsedSpace"));
                // The name entry and the used-space entry above have no Max partner, unlike the
                // temperature entry.
                AddPropertyDescription("HardwareMonitorComponent", "SpOutHDDName" + postfix, groupLabel + PDRes.GetPropertyName("HardwareMonitorComponent.SpOutHDDName"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutHDDName"));

                // Read and write activity and read and write rate each come as a value plus a Max
                // entry, with no Min.
                AddPropertyDescription("HardwareMonitorComponent", "SpOutHDDReadActivity" + postfix, groupLabel + PDRes.GetPropertyName("HardwareMonitorComponent.SpOutHDDReadActivity"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutHDDReadActivity"));
                AddPropertyDescription("HardwareMonitorComponent", "SpOutHDDReadActivityMax" + postfix, groupLabel + PDRes.GetPropertyName("HardwareMonitorComponent.SpOutHDDReadActivityMax"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutHDDReadActivityMax"));
                AddPropertyDescription("HardwareMonitorComponent", "SpOutHDDWriteActivity" + postfix, groupLabel + PDRes.GetPropertyName("HardwareMonitorComponent.SpOutHDDWriteActivity"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutHDDWriteActivity"));
                AddPropertyDescription("HardwareMonitorComponent", "SpOutHDDWriteActivityMax" + postfix, groupLabel + PDRes.GetPropertyName("HardwareMonitorComponent.SpOutHDDWriteActivityMax"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutHDDWriteActivityMax"));
                AddPropertyDescription("HardwareMonitorComponent", "SpOutHDDReadRate" + postfix, groupLabel + PDRes.GetPropertyName("HardwareMonitorComponent.SpOutHDDReadRate"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutHDDReadRate"));
                // The property name and the resource key both use the spelling ReadRateMAx as
                // written. For i = 3 the registered name is SpOutHDDReadRateMAx_3.
                AddPropertyDescription("HardwareMonitorComponent", "SpOutHDDReadRateMAx" + postfix, groupLabel + PDRes.GetPropertyName("HardwareMonitorComponent.SpOutHDDReadRateMAx"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutHDDReadRateMAx"));
                AddPropertyDescription("HardwareMonitorComponent", "SpOutHDDWriteRate" + postfix, groupLabel + PDRes.GetPropertyName("HardwareMonitorComponent.SpOutHDDWriteRate"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutHDDWriteRate"));
                AddPropertyDescription("HardwareMonitorComponent", "SpOutHDDWriteRateMax" + postfix, groupLabel + PDRes.GetPropertyName("HardwareMonitorComponent.SpOutHDDWriteRateMax"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutHDDWriteRateMax"));
            }
            #endregion

            #region Network
            // Uses the same scheme as the drive loop: four passes, with an empty suffix for the
            // first and _1 to _3 after. Nine entries per pass give 36 network entries.
            for (int i = 0; i < 4; i++)
            {
                var postfix = "";
                if (i > 0) postfix = "_" + i.ToString();

                // The label is the network group resource name plus "#Net ", the one-based number
                // and "#"; i = 0 yields a label ending in "#Net 1#". As with the drives, the
                // resource keys below stay unsuffixed.
                var groupLabel = PDRes.GetPropertyName("HardwareMonitorComponent.Networks") + "#Net " + (i + 1).ToString() + "#";

                // The name entry is single, as are Uploaded and Downloaded below. Load and the two
                // speeds each have a Max entry and no Min.
                AddPropertyDescription("HardwareMonitorComponent", "SpOutNetworkName" + postfix, groupLabel + PDRes.GetPropertyName("HardwareMonitorComponent.SpOutNetworkName"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutNetworkName"));
                AddPropertyDescription("HardwareMonitorComponent", "SpOutNetworkLoad" + postfix, groupLabel + PDRes.GetPropertyName("HardwareMonitorComponent.SpOutNetworkLoad"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutNetworkLoad"));
                AddPropertyDescription("HardwareMonitorComponent", "SpOutNetworkLoadMax" + postfix, groupLabel + PDRes.GetPropertyName("HardwareMonitorComponent.SpOutNetworkLoadMax"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutNetworkLoadMax"));
                AddPropertyDescription("HardwareMonitorComponent", "SpOutNetworkUploaded" + postfix, groupLabel + PDRes.GetPropertyName("HardwareMonitorComponent.SpOutNetworkUploaded"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutNetworkUploaded"));
                AddPropertyDescription("HardwareMonitorComponent", "SpOutNetworkDownloaded" + postfix, groupLabel + PDRes.GetPropertyName("HardwareMonitorComponent.SpOutNetworkDownloaded"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutNetworkDownloaded"));

                // The upload and download speed pairs close the pass. Each uses the same label
                // prefix and unsuffixed keys as the entries above.
                AddPropertyDescription("HardwareMonitorComponent", "SpOutNetworkUploadSpeed" + postfix, groupLabel + PDRes.GetPropertyName("HardwareMonitorComponent.SpOutNetworkUploadSpeed"),  PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutNetworkUploadSpeed"));
                AddPropertyDescription("HardwareMonitorComponent", "SpOutNetworkUploadSpeedMax" + postfix, groupLabel + PDRes.GetPropertyName("HardwareMonitorComponent.SpOutNetworkUploadSpeedMax"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutNetworkUploadSpeedMax")); 
                AddPropertyDescription("HardwareMonitorComponent", "SpOutNetworkDownloadSpeed" + postfix, groupLabel + PDRes.GetPropertyName("HardwareMonitorComponent.SpOutNetworkDownloadSpeed"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutNetworkDownloadSpeed"));
                AddPropertyDescription("HardwareMonitorComponent", "SpOutNetworkDownloadSpeedMax" + postfix, groupLabel + PDRes.GetPropertyName("HardwareMonitorComponent.SpOutNetworkDownloadSpeedMax"), PDRes.GetPropertyDescription("HardwareMonitorComponent.SpOutNetworkDownloadSpeedMax"));
            }
            #endregion

            // Called last, so the ordering step runs after the complete set of descriptions,
            // including the base class entries, has been registered.
            SortProperties();
        }

        #endregion
        /// <summary>
        /// Calls the inherited AddBasicProperties first, then six look-category entries and the two
        /// settings entries. None of the SpOut or SpIn properties registered above is named here.
        /// </summary>
        private void SortProperties() {
            // Runs before the specific entries below, so whatever it adds precedes them in call
            // order.
            AddBasicProperties();

            // CornerRadius, BorderBrush, BorderThicknessSurrogateValue, Visible, Opacity and
            // ToolTip get no AddPropertyDescription call in this class. This method only places
            // them into the look category.
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "CornerRadius");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderThicknessSurrogateValue");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Visible");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Opacity");

            // ToolTip goes into the same look category as the five visual entries, after Opacity
            // in call order.
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "ToolTip");

            // The two settings properties described at the top of InitPropertyDescriptions go into
            // the settings category, with RefreshInterval added before ShowServerHw.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "RefreshInterval");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ShowServerHw");
        }
    }
}
