/*
 * Pushes vehicle readings into shared properties, runs a background polling loop that requests
 * fresh vehicle state, and links the component to a runtime configuration store. Five per-category
 * helpers each build a shared-property name from the vehicle and a suffix and send the value
 * through UpdateSp. They send only on a forced refresh or when the vehicle reports the value as
 * changed. UpdateThreadFunction wakes every 100 ms until a stop is requested, calling
 * RequestDynamicStates on a timer or on demand. The configuration methods read and write values
 * keyed by this component's AutoIncrementID while a store is connected.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.Tesla;
using Sydefen.Utils;
using Sydefen.Utils.ConfigDBManager;
using System;
using System.Threading;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Web;
using Sydefen.Definitions.Common;
using Sydefen.Definitions;
using System.Net.WebSockets;

namespace Sydefen.ComponentProvider.Components.Tesla
{
    public partial class TeslaComponent : SydefenComponent, IDataConfigAccess
    {
        bool _DriverActivated = true;
        DateTime LastFullRefresh = DateTime.MinValue;
        Dictionary<long, string> _VehicleIdToChannelNameMap = new Dictionary<long, string>();
        Dictionary<string, string> VehicleChannelNameToChannelIdMap = new Dictionary<string, string>();
        string CodeVerifier = "";

        public TeslaComponent()
        {
        }

        /// <summary>
        /// Treats the input as seconds since the Unix epoch, which is UTC, and converts the result
        /// to the machine's local time zone. A null input gives null rather than a default date.
        /// </summary>
        private DateTime? GetDateTime(long? unixEpoch)
        {
            if (unixEpoch.HasValue)
            {
                DateTimeOffset offset = DateTimeOffset.FromUnixTimeSeconds(unixEpoch.Value);
                DateTime localTime = offset.DateTime.ToLocalTime();
                return localTime;
            }
            return null;
        }

        private object ConvertToMilesOrKilometers(object value)
        {
            double? result = null;

            if (value != null)
            {
                try
                {
                    result = Convert.ToDouble(value);

                    if (_Property_DistanceUnit == DistanceUnit.Kilometer)
                    {
                        result *= 1.60934;
                    }
                }
                catch { }
            }

            if (result.HasValue)
            {
                return Math.Round(result.Value, 3);
            }
            return null;
        }

        /// <summary>
        /// Does nothing if no shared property exists under the derived name. Otherwise it sends
        /// when refresh is set or when the vehicle's ValueChanged check for this suffix says the
        /// value differs.
        /// </summary>
        private void UpdateVehicleStateSp(TeslaVehicle vehicle, string spNameSuffix, object data, bool refresh, Type type)
        {
            SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetVehicleStatusSpName(vehicle, spNameSuffix));
            if (sp != null)
            {
                if (refresh || vehicle.ValueChanged(spNameSuffix, data))
                {
                    this.UpdateSp(vehicle, sp, data, type);
                }
            }
        }

        /// <summary>
        /// Same flow as UpdateVehicleStateSp, but the name comes from the driver-and-position
        /// naming helper.
        /// </summary>
        private void UpdateDriveStateSp(TeslaVehicle vehicle, string spNameSuffix, object data, bool refresh, Type type)
        {
            SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetDriverAndPositionSpName(vehicle, spNameSuffix));
            if (sp != null)
            {
                if (refresh || vehicle.ValueChanged(spNameSuffix, data))
                {
                    this.UpdateSp(vehicle, sp, data, type);
                }
            }
        }

        /// <summary>
        /// Same flow as UpdateVehicleStateSp, but the name comes from the climate-state naming
        /// helper.
        /// </summary>
        private void UpdateClimateStateSp(TeslaVehicle vehicle, string spNameSuffix, object data, bool refresh, Type type)
        {
            SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetClimateStateSpName(vehicle, spNameSuffix));
            if (sp != null)
            {
                if (refresh || vehicle.ValueChanged(spNameSuffix, data))
                {
                    this.UpdateSp(vehicle, sp, data, type);
                }
            }
        }

        /// <summary>
        /// Same flow as UpdateVehicleStateSp, but the name comes from the charge-state naming
        /// helper.
        /// </summary>
        private void UpdateChargeStateSp(TeslaVehicle vehicle, string spNameSuffix, object data, bool refresh, Type type)
        {
            SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetChargeStateSpName(vehicle, spNameSuffix));
            if (sp != null)
            {
                if (refresh || vehicle.ValueChanged(spNameSuffix, data))
                {
                    this.UpdateSp(vehicle, sp, data, type);
                }
            }
        }

        /// <summary>
        /// Same flow as UpdateVehicleStateSp, but the name comes from the vehicle-config naming
        /// helper.
        /// </summary>
        private void UpdateVehicleConfigSp(TeslaVehicle vehicle, string spNameSuffix, object data, bool refresh, Type type)
        {
            SharedProperty sp = this.SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetVehicleConfigSpName(vehicle, spNameSuffix));
            if (sp != null)
            {
                if (refresh || vehicle.ValueChanged(spNameSuffix, data))
                {
                    this.UpdateSp(vehicle, sp, data, type);
                }
            }
        }

        /// <summary>
        /// Sends data unchanged, and a null shared property is ignored through the null-conditional
        /// call.
        /// </summary>
        private void UpdateSp(TeslaVehicle vehicle, SharedProperty sp, object data, Type type)
        {
            object valueToSend = data;

            sp?.SendValue(valueToSend);
        }

        /// <summary>
        /// Scans all known vehicles linearly and returns the first with a matching VehicleId, or
        /// null when none matches.
        /// </summary>
        private TeslaVehicle GetVehicleById(long vehicleId)
        {
            TeslaVehicle result = null;
            foreach (var vehicle in _Property_Vehicles.Values)
            {
                if (vehicle.VehicleId == vehicleId)
                {
                    result = vehicle;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Starts with doRefresh true, so the first pass requests states at once if cyclic updates
        /// are on.
        /// </summary>
        public void UpdateThreadFunction()
        {
            bool doRefresh = true;
            bool doFullRefresh = true;
            int stateRefreshOffset = Environment.TickCount;
            while (!this._StopRequested)
            {
                _UpdateThreadWorking = true;
                try
                {
                    // && binds tighter than ||, so a manual request triggers a refresh even when
                    // cyclic updating is off. Each refresh restarts the delay timer.
                    if (_CyclicUpdate && doRefresh || _ManualUpdateRequested)
                    {
                        this.RequestDynamicStates();
                        _ManualUpdateRequested = false;
                        stateRefreshOffset = Environment.TickCount;
                        doRefresh = false;
                    }

                    // The delay is in seconds and is converted to milliseconds, so a delay of 30
                    // re-arms doRefresh once 30000 ms have passed since the last refresh.
                    if (Sydefen.Utils.TimeFunctions.IsTimeoutEllapsed(stateRefreshOffset, (_CyclicUpdateDelay * 1000)))
                    {
                        doRefresh = true;
                    }
                }
                catch (Exception e)
                {
                    // Exceptions are only logged, so the loop keeps running after a failed pass.
                    PrintMessageToDebugSp("UpdateThreadFunction() Exception: " + e.Message, true);
                }


                // This 100 ms pause sets how often the loop checks for stop, manual and timer
                // conditions.
                System.Threading.Thread.Sleep(100);
            }
            // Cleared only after the loop ends, so the flag stays true for as long as the loop is
            // running.
            _UpdateThreadWorking = false;
        }

        public override bool IsConnection()
        {
            return true;
        }

        public override int GetComponentLicenseValue()
        {
            return 200;
        }

        #region PersistentConfigValues

        public void ConnectToRTConfigDataStore(ConfigDbAccessManager acc)
        {
            _RTConfigValues = acc;
        }

        public void DisconnectFromRTConfigDataStore()
        {
            _RTConfigValues = null;
        }

        /// <summary>
        /// Reads the value stored under this component's AutoIncrementID and the given name from
        /// the connected store.
        /// </summary>
        public object ConfigValuesLoad(string sName)
        {
            return _RTConfigValues.GetValue(AutoIncrementID, sName);
        }

        /// <summary>
        /// Writes are skipped silently while no store is connected.
        /// </summary>
        public void ConfigValuesStore(string sName, object Value)
        {
            if (_RTConfigValues != null)
            {
                _RTConfigValues.SetValue(AutoIncrementID, sName, Value);
            }
        }

        public ConfigDbAccessManager GetConfigManager()
        {
            return _RTConfigValues;
        }
        #endregion PersistentConfigValues

        public StringList GetPropertyNames()
        {
            StringList result = new StringList();
            result.Add("Connection");
            return result;
        }
    }
}
