using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.DataPackets;
using Sydefen.DataPackets.HardwareMonitor;
using Sydefen.Definitions;
using Sydefen.Definitions.HardwareMonitor;
using Sydefen.Utils.Conversion;
using LibreHardwareMonitor.Hardware;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sydefen.ComponentProvider.Components.HardwareMonitor
{
    /// <summary>
    /// The hardware monitor: its view (034 HardwareMonitorViewModel) reads the sensors of the
    /// machine it runs on and sends them here (SERVER_UPDATE); the component hands the list on to
    /// the other views and publishes the values (with their minimum and maximum) on its data
    /// points: CPU, memory, GPU, and the first four drives and network adapters. Refresh and reset
    /// of minimum and maximum are sent to the views as commands.
    /// </summary>
    public class HardwareMonitorComponent : SydefenVisibleComponent
    {
        #region Fields

        private enum Part { Value, Min, Max }

        /// <summary>
        /// Data points of one sensor each: hardware, sensor kind, sensor name (as the hardware
        /// monitor names it) and which of its values.
        /// </summary>
        private static readonly List<Tuple<string, HardwareType[], SensorType, string, Part>> _Points = new List<Tuple<string, HardwareType[], SensorType, string, Part>>();
        /// <summary>
        /// The same for the drives and network adapters, found by their order in the list.
        /// </summary>
        private static readonly List<Tuple<string, HardwareType[], SensorType, string, Part>> _DevicePoints = new List<Tuple<string, HardwareType[], SensorType, string, Part>>();
        private const int DeviceCount = 4;

        private SharedProperty _SpInRefreshHwMonitor;
        private SharedProperty _SpInResetMinMax;

        #endregion Fields

        static HardwareMonitorComponent()
        {
            HardwareType[] cpu = { HardwareType.Cpu };
            HardwareType[] memory = { HardwareType.Memory };
            HardwareType[] gpu = { HardwareType.GpuNvidia, HardwareType.GpuAmd, HardwareType.GpuIntel };
            HardwareType[] storage = { HardwareType.Storage };
            HardwareType[] network = { HardwareType.Network };

            AddWithMinMax(_Points, "SpOutCPUBusSpeed", cpu, SensorType.Clock, "Bus Speed");
            AddWithMinMax(_Points, "SpOutCPUTemperaturesPackage", cpu, SensorType.Temperature, "CPU Package");
            AddWithMinMax(_Points, "SpOutCPULoadTotal", cpu, SensorType.Load, "CPU Total");
            AddWithMinMax(_Points, "SpOutCPUPowersPackage", cpu, SensorType.Power, "CPU Package");
            AddWithMinMax(_Points, "SpOutCPUPowersCore", cpu, SensorType.Power, "CPU Cores");
            AddWithMinMax(_Points, "SpOutCPUPowersGraphic", cpu, SensorType.Power, "CPU Graphics");
            AddWithMinMax(_Points, "SpOutMemoryLoad", memory, SensorType.Load, "Memory");
            AddWithMinMax(_Points, "SpOutMemoryDataUsed", memory, SensorType.Data, "Memory Used");
            AddWithMinMax(_Points, "SpOutMemoryDataAvailable", memory, SensorType.Data, "Memory Available");
            AddWithMinMax(_Points, "SpOutGPUClocksCore", gpu, SensorType.Clock, "GPU Core");
            AddWithMinMax(_Points, "SpOutGPUClocksMemory", gpu, SensorType.Clock, "GPU Memory");
            AddWithMinMax(_Points, "SpOutGPUClocksShader", gpu, SensorType.Clock, "GPU Shader");
            AddWithMinMax(_Points, "SpOutGPUTemperaturesCore", gpu, SensorType.Temperature, "GPU Core");
            AddWithMinMax(_Points, "SpOutSpOutGPULoadCore", gpu, SensorType.Load, "GPU Core");
            AddWithMinMax(_Points, "SpOutGPULoadMemoryController", gpu, SensorType.Load, "GPU Memory Controller");
            AddWithMinMax(_Points, "SpOutGPULoadVideoEngine", gpu, SensorType.Load, "GPU Video Engine");
            AddWithMinMax(_Points, "SpOutGPULoadMemory", gpu, SensorType.Load, "GPU Memory");
            _Points.Add(Tuple.Create("SpOutCPUTemperaturesCoreMax", cpu, SensorType.Temperature, "Core Max", Part.Value));
            _Points.Add(Tuple.Create("SpOutCPUTemperaturesCoreAvg", cpu, SensorType.Temperature, "Core Average", Part.Value));
            _Points.Add(Tuple.Create("SpOutCPUTemperatureMarginCoreMin", cpu, SensorType.Temperature, "Distance to TjMax", Part.Value));
            _Points.Add(Tuple.Create("SpOutCPUTemperatureMarginCoreMinMin", cpu, SensorType.Temperature, "Distance to TjMax", Part.Min));
            _Points.Add(Tuple.Create("SpOutCPUCoreSpeed_Highest", cpu, SensorType.Clock, "Cores (Max)", Part.Value));
            _Points.Add(Tuple.Create("SpOutCPUCoreSpeed_Avg", cpu, SensorType.Clock, "Cores (Average)", Part.Value));

            AddDevicePoint("SpOutHDDTemperature", storage, SensorType.Temperature, "Temperature", true);
            AddDevicePoint("SpOutHDDLoadUsedSpace", storage, SensorType.Load, "Used Space", false);
            AddDevicePoint("SpOutHDDReadActivity", storage, SensorType.Load, "Read Activity", true);
            AddDevicePoint("SpOutHDDWriteActivity", storage, SensorType.Load, "Write Activity", true);
            AddDevicePoint("SpOutHDDWriteRate", storage, SensorType.Throughput, "Write Rate", true);
            _DevicePoints.Add(Tuple.Create("SpOutHDDReadRate", storage, SensorType.Throughput, "Read Rate", Part.Value));
            _DevicePoints.Add(Tuple.Create("SpOutHDDReadRateMAx", storage, SensorType.Throughput, "Read Rate", Part.Max));
            AddDevicePoint("SpOutNetworkLoad", network, SensorType.Load, "Network Utilization", true);
            AddDevicePoint("SpOutNetworkUploaded", network, SensorType.Data, "Data Uploaded", false);
            AddDevicePoint("SpOutNetworkDownloaded", network, SensorType.Data, "Data Downloaded", false);
            AddDevicePoint("SpOutNetworkUploadSpeed", network, SensorType.Throughput, "Upload Speed", true);
            AddDevicePoint("SpOutNetworkDownloadSpeed", network, SensorType.Throughput, "Download Speed", true);
        }

        private static void AddWithMinMax(List<Tuple<string, HardwareType[], SensorType, string, Part>> points, string name, HardwareType[] hardware, SensorType type, string sensor)
        {
            points.Add(Tuple.Create(name, hardware, type, sensor, Part.Value));
            points.Add(Tuple.Create(name + "Min", hardware, type, sensor, Part.Min));
            points.Add(Tuple.Create(name + "Max", hardware, type, sensor, Part.Max));
        }

        private static void AddDevicePoint(string name, HardwareType[] hardware, SensorType type, string sensor, bool withMax)
        {
            _DevicePoints.Add(Tuple.Create(name, hardware, type, sensor, Part.Value));
            if (withMax)
                _DevicePoints.Add(Tuple.Create(name + "Max", hardware, type, sensor, Part.Max));
        }

        /// <summary>
        /// The data point name of the i-th drive or adapter: no suffix for the first, "_i" for the others.
        /// </summary>
        private static string DeviceSpName(string name, int i)
        {
            return i > 0 ? name + "_" + i : name;
        }

        #region Properties

        public bool _Property_ShowServerHw
        {
            get { return (bool)GetValue("ShowServerHw"); }
            set { SetValue("ShowServerHw", value); }
        }

        /// <summary>
        /// Seconds between two readings of the sensors (by the view).
        /// </summary>
        public int _Property_RefreshInterval
        {
            get { return (int)GetValue("RefreshInterval"); }
            set { SetValue("RefreshInterval", value); }
        }

        #endregion Properties

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            AddProperty("ShowServerHw", typeof(bool), (ushort)PropertyFlags.None, true);
            AddProperty("RefreshInterval", typeof(int), (ushort)PropertyFlags.None, 1);

            foreach (var point in _Points)
            {
                SharedProperties.AddSharedProperty(GetID, point.Item1, typeof(double), null, true);
            }
            for (int i = 0; i < DeviceCount; i++)
            {
                foreach (var point in _DevicePoints)
                {
                    SharedProperties.AddSharedProperty(GetID, DeviceSpName(point.Item1, i), typeof(double), null, true);
                }
                SharedProperties.AddSharedProperty(GetID, DeviceSpName("SpOutHDDName", i), typeof(string), null, true);
                SharedProperties.AddSharedProperty(GetID, DeviceSpName("SpOutNetworkName", i), typeof(string), null, true);
            }

            _SpInRefreshHwMonitor = SharedProperties.AddSharedProperty(GetID, "SpInRefreshHwMonitor", new Type[] { typeof(bool) }, SPHandler_Refresh, null, true);
            _SpInResetMinMax = SharedProperties.AddSharedProperty(GetID, "SpInResetMinMax", new Type[] { typeof(bool) }, SPHandler_ResetMinMax, null, true);
        }

        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool ok = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (!ok && (sInternalPropertyName == "ShowServerHw" || sInternalPropertyName == "RefreshInterval") && value != null)
            {
                SetValue(sInternalPropertyName, value);
                ok = true;
            }
            return ok;
        }

        #region Shared property handler

        private void SPHandler_Refresh(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value) && SydefenValueConverter.ConvertToBooleanDotNetType(value))
                SendCommandToView(new HwMonitorRefreshCmdPacket(ID));
        }

        private void SPHandler_ResetMinMax(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value) && SydefenValueConverter.ConvertToBooleanDotNetType(value))
                SendCommandToView(new HwMonitorResetCmdPacket(ID));
        }

        #endregion Shared property handler

        /// <summary>
        /// The sensors a view read: published on the data points and handed on to the views.
        /// </summary>
        public override void DataReceivedFromViewModel(SydefenDataPacket value)
        {
            base.DataReceivedFromViewModel(value);

            HardwareMonitorDataPacket packet = value as HardwareMonitorDataPacket;
            if (packet == null || packet.Action != HwMonitorPacketAction.SERVER_UPDATE || packet.SensorValueList == null)
                return;

            try
            {
                PublishSensors(packet.SensorValueList);
                SendDataToView(packet);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("HardwareMonitor: " + ex);
            }
        }

        private void PublishSensors(SensorList sensors)
        {
            foreach (var point in _Points)
            {
                Publish(point.Item1, sensors.FirstOrDefault(s => point.Item2.Contains(s.HwType) && s.HardwareSensorType == point.Item3 && s.HardwareSensorName == point.Item4), point.Item5);
            }

            PublishDevices(sensors, HardwareType.Storage, "SpOutHDDName");
            PublishDevices(sensors, HardwareType.Network, "SpOutNetworkName");
        }

        /// <summary>
        /// The drives (or adapters) in the order of the list, each with its name and its sensors.
        /// </summary>
        private void PublishDevices(SensorList sensors, HardwareType type, string nameSp)
        {
            List<string> devices = sensors.Where(s => s.HwType == type).Select(s => s.HwName).Distinct().Take(DeviceCount).ToList();
            for (int i = 0; i < devices.Count; i++)
            {
                SharedProperties.GetSharedPropertyByInternalName(DeviceSpName(nameSp, i))?.SendValue(devices[i]);
                foreach (var point in _DevicePoints.Where(p => p.Item2.Contains(type)))
                {
                    Publish(DeviceSpName(point.Item1, i), sensors.FirstOrDefault(s => s.HwType == type && s.HwName == devices[i] && s.HardwareSensorType == point.Item3 && s.HardwareSensorName == point.Item4), point.Item5);
                }
            }
        }

        private void Publish(string spName, HardwareSensor sensor, Part part)
        {
            if (sensor == null)
                return;
            double value = part == Part.Min ? sensor.dHardwareSensorMin : part == Part.Max ? sensor.dHardwareSensorMax : sensor.dHardwareSensorValue;
            SharedProperties.GetSharedPropertyByInternalName(spName)?.SendValue(value);
        }
    }
}
