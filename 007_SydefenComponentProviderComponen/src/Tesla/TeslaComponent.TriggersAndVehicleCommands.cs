/*
 * Applies configuration changes and turns shared-property writes into vehicle commands for a
 * partial component class. AfterLoad copies the persisted _Property_* values into working fields
 * and builds two lookup maps with FillChannelMap. TriggerValue sends configuration writes to the
 * Trigger* methods. Each SPHandler_* command handler resolves its vehicle through
 * GetVehicleFromSpName, which reads those maps, then calls _tesla and logs the outcome through
 * PrintCommandResult. _DriverActivated is shared by all of them: every vehicle command handler
 * here returns at once while it is false, and the CleanUp and InitTesla calls it triggers run on
 * background tasks.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Sydefen.Definitions;
using Sydefen.Definitions.Info;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Utils.Conversion;
using Sydefen.Definitions.Tesla;
using Sydefen.ComponentUtils.Tesla;
using Sydefen.ComponentUtils.Tesla.JSON;
using Sydefen.Utils.Information;
using Sydefen.Definitions.Info.ComponentSpecific;
using Sydefen.Utils.Information.ComponentSpecific;

namespace Sydefen.ComponentProvider.Components.Tesla
{
    public partial class TeslaComponent : SydefenComponent, IDataConfigAccess
    {
        /// <summary>
        /// Always returns true, whatever the component's state.
        /// </summary>
        public override bool ShowInDataPointListWindow()
        {
            return true;
        }
        /// <summary>
        /// Building the connection data points is handed to TeslaConnectionComponentInfoCreator,
        /// which gets this component and the lazily created shared property list.
        /// </summary>
        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            return TeslaConnectionComponentInfoCreator.Create(this, lst);
        }

        /// <summary>
        /// Rebuilds runtime state from the persisted properties after loading. The channel maps
        /// must be filled before any command handler can resolve a vehicle.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();

            // Each stored vehicle takes the SPID of the shared property whose internal name equals
            // the vehicle's Name. A vehicle with no matching property keeps the SPID it already
            // had.
            foreach (TeslaVehicle v in _Property_Vehicles.Values)
            {
                SharedProperty t = this.SharedProperties.GetSharedPropertyByInternalName(v.Name);

                if (t != null)
                {
                    v.SPID = t.SPID;
                }
            }
            // Activation follows the Autostart setting, so a component loaded without autostart
            // ignores every vehicle command until the driver is switched on.
            _DriverActivated = _Property_Autostart;

            FillChannelMap();

            // Working copies are separate from the persisted values. SPHandler_CyclicUpdate and
            // SPHandler_CyclicUpdateDelay later change only these copies.
            _CyclicUpdateDelay = _Property_UpdateDelay;
            _CyclicUpdate = _Property_CyclicUpdate;

            RuntimeValuesLoad();

            // Points the vehicle list at the component's current connection object.
            _Property_Vehicles.Connection = _Property_Connection;
        }

        /// <summary>
        /// CleanUp is only started on a task and not awaited, so base.Dispose runs at once and
        /// CleanUp may still be running after Dispose returns.
        /// </summary>
        public override void Dispose()
        {
            Task.Factory.StartNew(() =>
            {
                this.CleanUp();
            });

            base.Dispose();
        }

        public override void TurnOn()
        {
            // The base class turns the component on first; activation is then taken again from
            // Autostart, the same way as in AfterLoad.
            base.TurnOn();

            _DriverActivated = _Property_Autostart;
        }
        /// <summary>
        /// Same pattern as Dispose: CleanUp runs in the background while base.TurnOff continues
        /// without waiting.
        /// </summary>
        public override void TurnOff()
        {
            Task.Factory.StartNew(() =>
            {
                this.CleanUp();
            });

            base.TurnOff();
        }
        /// <summary>
        /// The base class handles the write first. The component's own property names are tried
        /// only when the base reports failure. An unknown name leaves success false and
        /// errorMessage as the base left it.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool success = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (!success)
            {
                // This check stands alone, outside the else-if chain below. "Connection" matches
                // none of the other names, so at most one handler runs.
                if (sInternalPropertyName == "Connection")
                {
                    success = this.TriggerConnection(value, ref errorMessage);
                }

                if (sInternalPropertyName == "Vehicles")
                {
                    success = this.TriggerVehicles(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "DriverOnOff")
                {
                    success = this.TriggerAutostart(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "CyclicStatusUpdate")
                {
                    success = this.TriggerCyclicUpdate(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "CyclicStatusUpdateDelay")
                {
                    success = this.TriggerCyclicUpdateDelay(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "ValetPin")
                {
                    success = this.TriggerValetPin(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "DistanceUnit")
                {
                    success = this.TriggerDistanceUnit(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "RefreshAllIntervall")
                {
                    success = this.TriggerRefreshAll(value, ref errorMessage);
                }
            }
            return success;
        }
        /// <summary>
        /// A value that is not a TeslaVehicleList fails the cast and lands in the catch, with the
        /// message returned through ErrorMessage.
        /// </summary>
        bool TriggerVehicles(object Value, ref string ErrorMessage)
        {
            bool success = false;

            try
            {
                TeslaVehicleList lst = (TeslaVehicleList)Value;
                // Only the access token is taken from the incoming list's connection; every other
                // setting of the existing connection stays as it is.
                this._Property_Connection.AccessToken = lst.Connection.AccessToken;
                this._Property_Vehicles.Connection = this._Property_Connection;

                RuntimeValuesStore();
                
                // The result depends only on whether trimming throws. SetDynamicSharedProperties
                // fills in no error text, so a failure there leaves ErrorMessage unchanged.
                success = SetDynamicSharedProperties(lst);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            // Runs outside the try, so the maps are rebuilt from the current _Property_Vehicles
            // even when the update failed.
            FillChannelMap();

            return success;
        }

        /// <summary>
        /// Builds two maps: channel name to vehicle ID string, and VehicleId to channel name. For
        /// duplicate keys the first vehicle wins. Example: two vehicles both named "Car" map the
        /// name to the first vehicle's ID, so a command for the second vehicle resolves to the
        /// first one.
        /// </summary>
        void FillChannelMap()
        {
            // Both maps are cleared first, so a vehicle that has been removed stops resolving.
            this.VehicleChannelNameToChannelIdMap.Clear();
            this._VehicleIdToChannelNameMap.Clear();
            foreach (TeslaVehicle v in _Property_Vehicles.Values)
            {
                if (!VehicleChannelNameToChannelIdMap.ContainsKey(v.Name))
                {
                    VehicleChannelNameToChannelIdMap.Add(v.Name, v.ID.ToString());
                }

                if (!this._VehicleIdToChannelNameMap.ContainsKey(v.VehicleId))
                {
                    this._VehicleIdToChannelNameMap.Add(v.VehicleId, v.Name);
                }
            }
        }

        /// <summary>
        /// Hands the command handlers, the old and new vehicle lists and the communication facade
        /// to the trimmer. The arguments are positional, so their order must match the Trim
        /// parameters. Returns true unless Trim throws.
        /// </summary>
        bool SetDynamicSharedProperties(TeslaVehicleList newList)
        {
            bool success = true;

            try
            {
                TeslaVehiclesSharedPropertyCandidateListTrimmer.Trim(
                    GetID,
                    SharedProperties,
                    SPHandler_Wakeup,
                    SPHandler_ChargerPortOpen,
                    SPHandler_SetChargeLimitToStd,
                    SPHandler_SetChargeLimitToMax,
                    SPHandler_SetChargeLimitToValue,
                    SPHandler_StartStopCharging,
                    SPHandler_FlashLights,
                    SPHandler_HonkHorn,
                    SPHandler_LockUnlockDoors,
                    SPHandler_SetTemperature,
                    SPHandler_StartStopHVAC,
                    SPHandler_MovePanoramaRoof,
                    SPHandler_RemoteStart,
                    SPHandler_SetValetMode,
                    SPHandler_ResetValetPin,
                    SPHandler_OpenTrunk,
                    SPHandler_OpenFrunk,
                    SPHandler_AutoparkForward,
                    SPHandler_AutoparkReverse,
                    SPHandler_AutoparkAbort,
                    SPHandler_TriggerHomeLink,
                    SPHandler_SpeedLimitSet,
                    SPHandler_SpeedLimitActivate,
                    SPHandler_SpeedLimitDeactivate,
                    SPHandler_SpeedLimitClearPin,
                    SPHandler_SetSentryMode,
                    SPHandler_ActuateFrontTrunk,
                    SPHandler_ActuateRearTrunk,
                    SPHandler_WindowControlClose,
                    SPHandler_WindowControlVent,
                    SPHandler_ChargerPortClose,
                    SPHandler_SetPReconditioningMax,
                    SPHandler_RemoteSeatHeaterRequestDriver,
                    SPHandler_RemoteSeatHeaterRequestPassenger,
                    SPHandler_RemoteSeatHeaterRequestRearLeft,
                    SPHandler_RemoteSeatHeaterRequestRearCenter,
                    SPHandler_RemoteSeatHeaterRequestRearRight,
                    SPHandler_RemoteSteeringWheelHeaterRequest,
                    SPHandler_MediaTogglePlayback,
                    SPHandler_MediaNextTrack,
                    SPHandler_MediaPreviousTrack,
                    SPHandler_MediaNextFavorite,
                    SPHandler_MediaPreviousFavorite,
                    SPHandler_MediaVolUp,
                    SPHandler_MediaVolDown,
                    SPHandler_Share,
                    SPHandler_SoftwareUpdateSchedule,
                    SPHandler_SoftwareUpdateCancel,
                    newList,
                    this._Property_Vehicles,
                    ComponentCommunicationFacade.Singleton);
            }
            catch (Exception ex)
            {
                // The exception is only traced; the caller sees false and gets no message text.
                SimpleTrace.Error(ex.ToString());
                success = false;
            }

            return success;

        }
        /// <summary>
        /// Replaces the whole connection and gives the vehicle list the same object. A failed cast
        /// throws before either field is assigned, so both keep their old values.
        /// </summary>
        bool TriggerConnection(object Value, ref string ErrorMessage)
        {
            bool success = false;

            try
            {
                this._Property_Connection = (TeslaConnection)Value;
                this._Property_Vehicles.Connection = this._Property_Connection;


                // Runtime values are stored only after both assignments have succeeded.
                RuntimeValuesStore();

                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return success;
        }
        /// <summary>
        /// A value that cannot be unboxed to DistanceUnit throws InvalidCastException, which is
        /// reported through ErrorMessage. SPHandler_SpeedLimitSet reads this unit to scale the
        /// limit.
        /// </summary>
        bool TriggerDistanceUnit(object Value, ref string ErrorMessage)
        {
            bool success = false;

            try
            {
                this._Property_DistanceUnit = (DistanceUnit)Value;

                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return success;
        }

        /// <summary>
        /// Convert.ToString turns a null value into an empty string. SetValetMode (when switching
        /// off) and SpeedLimitActivate then refuse with "PIN not defined".
        /// </summary>
        bool TriggerValetPin(object Value, ref string ErrorMessage)
        {
            bool success = false;

            try
            {
                this._Property_ValetPin = Convert.ToString(Value);

                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return success;
        }

        /// <summary>
        /// Convert.ToBoolean accepts booleans, "true"/"false" strings and numbers (nonzero means
        /// true). Both the persisted value and the working copy are updated.
        /// </summary>
        bool TriggerCyclicUpdate(object Value, ref string ErrorMessage)
        {
            bool success = false;

            try
            {
                this._Property_CyclicUpdate = Convert.ToBoolean(Value);
                this._CyclicUpdate = this._Property_CyclicUpdate;

                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return success;
        }

        /// <summary>
        /// Convert.ToUInt16 only accepts 0 to 65535. For example, 70000 throws OverflowException
        /// and is reported as a failure. Only the persisted property changes here; no working copy
        /// is updated.
        /// </summary>
        bool TriggerRefreshAll(object Value, ref string ErrorMessage)
        {
            bool success = false;

            try
            {
                _Property_RefreshInterval = Convert.ToUInt16(Value);

                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return success;
        }

        /// <summary>
        /// Same range rule as TriggerRefreshAll, but the working delay is updated too, so the new
        /// value applies without reloading.
        /// </summary>
        bool TriggerCyclicUpdateDelay(object Value, ref string ErrorMessage)
        {
            bool success = false;

            try
            {
                this._Property_UpdateDelay = Convert.ToUInt16(Value);
                this._CyclicUpdateDelay = this._Property_UpdateDelay;

                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return success;
        }

        /// <summary>
        /// Only the flag changes here. Unlike SPHandler_DriverOnOff, neither InitTesla nor CleanUp
        /// is started.
        /// </summary>
        bool TriggerAutostart(object Value, ref string ErrorMessage)
        {
            bool success = false;

            try
            {
                this._Property_Autostart = Convert.ToBoolean(Value);

                this._DriverActivated = this._Property_Autostart;

                success = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return success;
        }

        /// <summary>
        /// Only the working flag changes; the persisted setting is untouched. Non-boolean values
        /// are ignored without any message.
        /// </summary>
        void SPHandler_CyclicUpdate(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                    this._CyclicUpdate = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// A numeric value outside the ushort range, such as 70000, makes Convert.ToUInt16 throw.
        /// The exception is traced and the old delay stays.
        /// </summary>
        void SPHandler_CyclicUpdateDelay(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsNumeric(value))
                    this._CyclicUpdateDelay = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Reacts only to a change in state. A switch from false to true starts InitTesla, a switch
        /// from true to false starts CleanUp, and writing the current value does nothing. The flag
        /// is set right away, before the background task finishes. Non-boolean values are ignored.
        /// </summary>
        void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool newVal = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if (newVal == true && _DriverActivated == false)
                {
                    Task.Factory.StartNew(() =>
                    {
                        this.InitTesla();
                    });
                }
                else if (newVal == false && _DriverActivated == true)
                {
                    Task.Factory.StartNew(() =>
                    {
                        this.CleanUp();
                    });
                }
                this._DriverActivated = newVal;
            }
        }

        /// <summary>
        /// Only sets _ManualUpdateRequested, and only while the driver is active; when it is
        /// inactive the request is dropped.
        /// </summary>
        void SPHandler_RequestAllStates(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_DriverActivated)
            {
                _ManualUpdateRequested = true;
            }
        }

        void SPHandler_CreateLoginUrl(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
        }

        /// <summary>
        /// Template followed by the command handlers below: return while inactive, find the
        /// vehicle, send the command, then always log. If no vehicle is found, success stays false
        /// and response stays null, so the log reads "failed." followed by an empty error.
        /// </summary>
        void SPHandler_FlashLights(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!this._DriverActivated) return;

            bool success = false;
            JsonTaskResponse response = null;
            string answer;
            string error = "";

            try
            {
                // The vehicle is identified by the shared property's name; the written value is
                // not used by this command.
                TeslaVehicle veh = GetVehicleFromSpName(sharedProperty.Name);

                if (veh != null)
                {
                    success = this._tesla.FlashLight(veh.VehicleId, out response, out answer, out error);
                }
            }
            catch (Exception ex)
            {
                // After this message, PrintCommandResult still runs below, so a failure caused by
                // an exception is logged twice.
                this.PrintMessageToDebugSp("SPHandler_FlashLights Exception: " + ex.Message, true);
            }


            this.PrintCommandResult("FlashLights()", success, response, error);
        }

        /// <summary>
        /// Writes one of three messages. The server's reason is preferred when both the response
        /// and its inner response exist; otherwise the local error text is used, which may be
        /// empty.
        /// </summary>
        void PrintCommandResult(string task, bool success, JsonTaskResponse result, string error)
        {
            if (success)
            {
                PrintMessageToDebugSp("Send " + task + " Command -> success", false);
            }
            else
            {
                if (result != null && result.response != null)
                    PrintMessageToDebugSp("Send " + task + " Command -> failed: " + result.response.reason, false);
                else
                    PrintMessageToDebugSp("Send " + task + " Command -> failed. " + error, false);
            }
        }

        /// <summary>
        /// Resolves the vehicle in three steps: the vehicle id parsed from the name, then the
        /// channel name, then the ID string, then the vehicle list. A miss at any step returns
        /// null, so results depend on FillChannelMap having run after the latest list change.
        /// </summary>
        TeslaVehicle GetVehicleFromSpName(string spName)
        {
            TeslaVehicle v = null;

            long vehicleId = HelperFunctions.GetVehicleIdFromSpName(spName);

            if (this._VehicleIdToChannelNameMap.ContainsKey(vehicleId))
            {
                string name = this._VehicleIdToChannelNameMap[vehicleId];
                if (VehicleChannelNameToChannelIdMap.ContainsKey(name))
                {
                    string id = VehicleChannelNameToChannelIdMap[name];

                    if (_Property_Vehicles.Contains(id))
                    {
                        v = _Property_Vehicles[id];
                    }
                }
            }

            return v;
        }

        /// <summary>
        /// Same flow as SPHandler_FlashLights; the value is ignored.
        /// </summary>
        void SPHandler_HonkHorn(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!this._DriverActivated) return;

            bool success = false;
            JsonTaskResponse response = null;
            string answer;
            string error = "";


            try
            {
                TeslaVehicle veh = GetVehicleFromSpName(sharedProperty.Name);

                if (veh != null)
                {
                    success = this._tesla.HonkHorn(veh.VehicleId, out response, out answer, out error);
                }
            }
            catch (Exception ex)
            {
                this.PrintMessageToDebugSp("SPHandler_HonkHorn Exception: " + ex.Message, true);
            }


            this.PrintCommandResult("HonkHorn()", success, response, error);
        }

        /// <summary>
        /// True locks and false unlocks. A non-boolean value sends nothing, but the handler still
        /// logs a failure with an empty error.
        /// </summary>
        void SPHandler_LockUnlockDoors(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!this._DriverActivated) return;

            bool success = false;
            JsonTaskResponse response = null;
            string answer;
            string error = "";

            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    bool lockIt = Convert.ToBoolean(SydefenValueConverter.ConvertToBooleanDotNetType(value));
                    TeslaVehicle veh = GetVehicleFromSpName(sharedProperty.Name);

                    if (veh != null)
                    {
                        if (lockIt)
                        {
                            success = this._tesla.LockDoors(veh.VehicleId, out response, out answer, out error);
                        }
                        else
                        {
                            success = this._tesla.UnlockDoors(veh.VehicleId, out response, out answer, out error);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.PrintMessageToDebugSp("SPHandler_LockUnlockDoors Exception: " + ex.Message, true);
            }


            this.PrintCommandResult("LockUnlockDoors()", success, response, error);
        }

        /// <summary>
        /// The action is chosen from the property name's suffix. If no suffix matches, the state
        /// stays Invalid and the percentage stays 0, and the call is still made.
        /// </summary>
        void SPHandler_MovePanoramaRoof(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!this._DriverActivated) return;

            bool success = false;
            JsonTaskResponse response = null;
            // Initialised because it is read after the try block. If an exception is thrown before
            // the call, the out argument is never assigned.
            string answer = "";
            string error = "";

            try
            {
                TeslaVehicle veh = GetVehicleFromSpName(sharedProperty.Name);

                if (veh != null)
                {

                    Sydefen.ComponentUtils.Tesla.SunRoofStates state = Sydefen.ComponentUtils.Tesla.SunRoofStates.Invalid;
                    ushort percentage = 0;

                    if (sharedProperty.Name.EndsWith("SpNameSuffixTaskMovePanoramaRoof"))
                    {
                        // A Move needs a numeric percentage. For example, 150 is rejected and the
                        // handler returns before PrintCommandResult. A negative number makes
                        // Convert.ToUInt16 throw, which is handled by the catch below.
                        if (SydefenValueChecker.IsNumeric(value))
                        {
                            percentage = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
                            state = SunRoofStates.Move;

                            if (percentage < 0 || percentage > 100)
                            {
                                PrintMessageToDebugSp("SPHandler_MovePanoramaRoof Error: No valid percentage given", false);
                                return;
                            }
                        }
                        else
                        {
                            PrintMessageToDebugSp("SPHandler_MovePanoramaRoof Error: No valid percentage given", false);
                            return;
                        }
                    }
                    else if (sharedProperty.Name.EndsWith("SpNameSuffixTaskOpenPanoramaRoof"))
                    {
                        state = SunRoofStates.Open;
                    }
                    else if (sharedProperty.Name.EndsWith("SpNameSuffixTaskClosePanoramaRoof"))
                    {
                        state = SunRoofStates.Close;
                    }
                    else if (sharedProperty.Name.EndsWith("SpNameSuffixTaskVentPanoramaRoof"))
                    {
                        state = SunRoofStates.Vent;
                    }
                    else if (sharedProperty.Name.EndsWith("SpNameSuffixTaskComfortPanoramaRoof"))
                    {
                        state = SunRoofStates.Comfort;
                    }

                    success = this._tesla.MovePanoramaRoof(veh.VehicleId, state, percentage, out response, out answer, out error);
                }
            }
            catch (Exception ex)
            {
                this.PrintMessageToDebugSp("SPHandler_MovePanoramaRoof Exception: " + ex.Message, true);
            }

            // When the call gives no error text, the raw answer is used instead, so the failure
            // log still shows something.
            if (success == false && string.IsNullOrEmpty(error))
            {
                error = answer;
            }
            this.PrintCommandResult("MovePanoramaRoof()", success, response, error);
        }

        /// <summary>
        /// Same flow as SPHandler_FlashLights. The log label here carries the SPHandler_ prefix,
        /// unlike FlashLights().
        /// </summary>
        void SPHandler_ChargerPortOpen(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!this._DriverActivated) return;

            bool success = false;
            JsonTaskResponse response = null;
            string answer;
            string error = "";

            try
            {
                TeslaVehicle veh = GetVehicleFromSpName(sharedProperty.Name);

                if (veh != null)
                {
                    success = this._tesla.ChargePortOpen(veh.VehicleId, out response, out answer, out error);
                }
            }
            catch (Exception ex)
            {
                this.PrintMessageToDebugSp("SPHandler_ChargerPortOpen Exception: " + ex.Message, true);
            }


            this.PrintCommandResult("SPHandler_ChargerPortOpen()", success, response, error);
        }

        /// <summary>
        /// Mirror of SPHandler_ChargerPortOpen, calling ChargePortClose instead.
        /// </summary>
        void SPHandler_ChargerPortClose(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!this._DriverActivated) return;

            bool success = false;
            JsonTaskResponse response = null;
            string answer;
            string error = "";

            try
            {
                TeslaVehicle veh = GetVehicleFromSpName(sharedProperty.Name);

                if (veh != null)
                {
                    success = this._tesla.ChargePortClose(veh.VehicleId, out response, out answer, out error);
                }
            }
            catch (Exception ex)
            {
                this.PrintMessageToDebugSp("SPHandler_ChargerPortClose Exception: " + ex.Message, true);
            }

            this.PrintCommandResult("SPHandler_ChargerPortClose()", success, response, error);
        }

        /// <summary>
        /// Switching valet mode on is sent even when the PIN is empty; switching it off needs a
        /// PIN. Example: PIN "" and value false writes the PIN error, sends nothing, and then a
        /// failure is logged as well.
        /// </summary>
        void SPHandler_SetValetMode(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!this._DriverActivated) return;

            bool success = false;
            JsonTaskResponse response = null;
            string answer;
            string error = "";

            try
            {
                TeslaVehicle veh = GetVehicleFromSpName(sharedProperty.Name);



                if (veh != null)
                {
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        bool on = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                        if (!on && string.IsNullOrEmpty(this._Property_ValetPin))
                        {
                            PrintMessageToDebugSp("SPHandler_SetValetMode Error: PIN not defined.", false);
                        }
                        else
                        {
                            success = this._tesla.SetValetMode(veh.VehicleId, on, this._Property_ValetPin, out response, out answer, out error);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.PrintMessageToDebugSp("SPHandler_SetValetMode Exception: " + ex.Message, true);
            }


            this.PrintCommandResult("SetValetMode()", success, response, error);
        }

        /// <summary>
        /// The value is ignored; any write to this property sends the reset for the resolved
        /// vehicle.
        /// </summary>
        void SPHandler_ResetValetPin(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!this._DriverActivated) return;

            bool success = false;
            JsonTaskResponse response = null;
            string answer;
            string error = "";

            try
            {
                TeslaVehicle veh = GetVehicleFromSpName(sharedProperty.Name);

                if (veh != null)
                {

                    success = this._tesla.ResetValetPin(veh.VehicleId, out response, out answer, out error);
                }
            }
            catch (Exception ex)
            {
                this.PrintMessageToDebugSp("SPHandler_ResetValetPin Exception: " + ex.Message, true);
            }

            this.PrintCommandResult("ResetValetPin()", success, response, error);
        }

        void SPHandler_TriggerHomeLink(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!this._DriverActivated) return;

            bool success = false;
            JsonTaskResponse response = null;
            string answer;
            string error = "";

            try
            {
                TeslaVehicle veh = GetVehicleFromSpName(sharedProperty.Name);

                if (veh != null)
                {

                    // Sends the vehicle's last stored coordinates, longitude first and then
                    // latitude, in the order the call takes them.
                    success = this._tesla.TriggerHomeLink(veh.VehicleId, veh.LastLongitude, veh.LastLatitude, out response, out answer, out error);
                }
            }
            catch (Exception ex)
            {
                this.PrintMessageToDebugSp("SPHandler_TriggerHomeLink Exception: " + ex.Message, true);
            }


            this.PrintCommandResult("SPHandler_TriggerHomeLink()", success, response, error);
        }

        /// <summary>
        /// A non-numeric value returns without any log, because PrintCommandResult sits inside the
        /// numeric branch.
        /// </summary>
        void SPHandler_SpeedLimitSet(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!this._DriverActivated) return;

            bool success = false;
            JsonTaskResponse response = null;
            string answer;
            string error = "";

            if (SydefenValueChecker.IsNumeric(value))
            {
                double newLimit = Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value));

                // With Miles selected the value is divided by 1.60934. Example: 100 becomes about
                // 62.14, which Convert.ToByte rounds to 62.
                if (this._Property_DistanceUnit == DistanceUnit.Miles)
                {
                    newLimit = newLimit / 1.60934;
                }

                try
                {
                    TeslaVehicle veh = GetVehicleFromSpName(sharedProperty.Name);

                    if (veh != null)
                    {
                        // Convert.ToByte rounds to the nearest whole number and accepts only 0 to
                        // 255. A result such as 300 throws OverflowException, which is logged by
                        // the catch below.
                        success = this._tesla.SpeedLimitSet(veh.VehicleId, Convert.ToByte(newLimit), out response, out answer, out error);
                    }
                }
                catch (Exception ex)
                {
                    this.PrintMessageToDebugSp("SPHandler_SpeedLimitSet Exception: " + ex.Message, true);
                }

                this.PrintCommandResult("SPHandler_SpeedLimitSet()", success, response, error);
            }
        }

        /// <summary>
        /// The valet PIN is also used as the speed-limit PIN, so activation is refused while no PIN
        /// has been set.
        /// </summary>
        void SPHandler_SpeedLimitActivate(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!this._DriverActivated) return;

            bool success = false;
            JsonTaskResponse response = null;
            string answer;
            string error = "";

            try
            {
                TeslaVehicle veh = GetVehicleFromSpName(sharedProperty.Name);

                if (veh != null)
                {
                    if (string.IsNullOrEmpty(this._Property_ValetPin))
                    {
                        PrintMessageToDebugSp("SPHandler_SpeedLimitActivate Error: PIN not defined.", false);
                    }
                    else
                    {
                        success = this._tesla.SpeedLimitActivate(veh.VehicleId, this._Property_ValetPin, out response, out answer, out error);
                    }
                }
            }
            catch (Exception ex)
            {
                this.PrintMessageToDebugSp("SPHandler_SpeedLimitActivate Exception: " + ex.Message, true);
            }

            this.PrintCommandResult("SPHandler_SpeedLimitActivate()", success, response, error);
        }
    }


}
