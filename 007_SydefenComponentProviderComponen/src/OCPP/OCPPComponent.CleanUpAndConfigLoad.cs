/*
 * Shuts down the OCPP component's connections and loads its stored configuration. SimulationOff
 * starts CleanUp on a background task; CleanUp stops the timers, closes the OCPP, MQTT, mailer and
 * history-logger objects and detaches their handlers, all while holding initLock.
 * InitDynamicProperties runs the base setup first. It then calls LoadConfigValues, which merges
 * stored settings into the existing channels and proxy backends by ID and replaces the user list
 * and IdTags. Only after that do FillChannelMap and the two-argument InitDynamicProperties run, so
 * they see the merged values. Problems during loading go into LoadDebugMessages instead of being
 * thrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Remoting.Messaging;
using System.Threading.Tasks;
using Sydefen.Component.Communication.Definitions;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.Info;
using Sydefen.ComponentProvider.Components.DLMv2;
using Sydefen.ComponentUtils.Mqtt;
using Sydefen.ComponentUtils.OCPP;
using Sydefen.ComponentUtils.OCPP.Request;
using Sydefen.ComponentUtils.OCPP.Response;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.OCPP;
using Sydefen.Interfaces;
using Sydefen.Utils.TimeTools;
using Sydefen.Utils.Tools.Localization;
using DevExpress.XtraScheduler.Outlook;
using MongoDB.Driver;
using Newtonsoft.Json;

namespace Sydefen.ComponentProvider.Components.OCPP
{
    public partial class OCPPComponent : SydefenComponent, IDataConfigAccess, IDataStoreAccess
    {
        /// <summary>
        /// Returns early on an empty name or null info. Otherwise it translates the display name of
        /// non-static entries and copies any non-empty result onto the matching shared property.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            if (string.IsNullOrEmpty(spName) ||
                spinf == null)
                return;

            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);

            // Static entries keep the display name they were given.
            if (!spinf.IsStatic)
                spinf.DisplayName = TranslateSp(spName, spinf.DisplayName);

            // If no shared property has this internal name, only the info object is changed.
            if (sp != null &&
                !string.IsNullOrEmpty(spinf.DisplayName))
            {
                sp.DisplayName = spinf.DisplayName;
            }
        }

        /// <summary>
        /// Keeps everything up to and including the last '#' and replaces the rest with the
        /// resource text for resKeySuffix. On any failure it returns spName unchanged.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKeyMidFix, string resKeySuffix)
        {
            string result;
            try
            {
                // With no '#', index is -1 and Substring throws. The catch below then returns the
                // original name, as it also does for a null spName.
                int index = spName.LastIndexOf("#", StringComparison.Ordinal);
                // For "Station#Power" this gives "Station#"; if the resource text is "X", the
                // result is "Station#X".
                result = spName.Substring(0, index) + "#";

                string tmpName = PDRes.GetString(resKeySuffix);
                if (!string.IsNullOrEmpty(tmpName))
                {
                    result = result + tmpName;
                }
                else
                {
                    // A missing or empty resource leaves the name as it was, not just the prefix.
                    result = spName;
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                result = spName;
            }

            return result;
        }

        public override void SimulationOff()
        {
            // The cleanup task is started but not awaited, so base.SimulationOff can run before
            // CleanUp has finished.
            System.Threading.Tasks.Task.Factory.StartNew
            (() =>
            {
                CleanUp();
            }
            );
            
            base.SimulationOff();
        }

        private void CleanUp()
        {
            // A cleanup that is already running makes later calls return at once.
            if (cleanupRunning) 
                return;

            cleanupRunning = true;
            // stopRequested is set here and is not reset anywhere in this method.
            stopRequested = true;

            // The running output is set to false before taking the lock, so it changes even while
            // initLock is held elsewhere.
            _spOutRunning?.SendValue(false);

            // The whole teardown holds initLock, so other code locking initLock waits until
            // cleanup is done.
            lock (initLock)
            {
                try
                {
                    SimpleTrace.Info("Component CleanUp started: " + Name);
                    PrintMessageToDebugSp("CleanUp()", false, false, 1);
                    // The map is locked separately because other code can reach it without holding
                    // initLock.
                    lock (_mapSerialToWebsocketConnection)
                    {
                        _mapSerialToWebsocketConnection.Clear();
                    }
                    // The null-conditional calls do nothing when there is no timer provider.
                    _cyclicTimerProvider?.UnregisterRegisterTimer(_secondTimerGuid);
                    _cyclicTimerProvider?.UnregisterRegisterTimer(_minuteTimerGuid);
                    _cyclicTimerProvider?.UnregisterRegisterTimer(_rampUpTimerGuid);

                    // The start tick gives the elapsed time in the trace; a start of 1000 and an
                    // end of 1250 log "250ms".
                    int tick = Environment.TickCount;

                    try
                    {
                        if (_ocpp != null)
                        {
                            // Close runs before the handlers are removed, so events raised while
                            // closing still reach this component.
                            _ocpp.Close();

                            _ocpp.OnDebug -= _occp_OnDebug;
                            _ocpp.OnMessage -= _occp_OnMessage;
                            _ocpp.OnTransmission -= _occp_OnTransmission;
                            _ocpp.OnConnection -= _occp_OnConnection;
                            _ocpp.OnBackendConnection -= _occp_OnBackendConnection;
                            _ocpp.OnCommand -= _ocpp_OnCommand;
                            _ocpp = null;
                        }

                        // Unlike _ocpp, the MQTT client reference is kept after it is closed and
                        // unsubscribed.
                        if (_mqtt != null)
                        {
                            _mqtt.Close(true);
                            _mqtt.OnConnectionChanged -= _mqtt_OnConnectionChanged;
                            _mqtt.OnDebug -= _mqtt_OnDebug;
                            _mqtt.OnMessagePublished -= _mqtt_OnMessagePublished;
                            _mqtt.OnMessageReceived -= _mqtt_OnMessageReceived;
                        }

                        if (_mailer != null)
                        {
                            // The mailer is unsubscribed before Close, so its debug output during
                            // closing is not received.
                            _mailer.OnDebug -= _mailer_OnDebug;
                            _mailer.Close();
                            _mailer = null;
                        }
                        if (_historyLogger != null)
                        {
                            _historyLogger.OnDebug -= _historyLogger_OnDebug;
                            _historyLogger = null;
                        }
                    }
                    catch (Exception e)
                    {
                        // An exception skips the rest of the block; if _ocpp.Close throws, MQTT,
                        // mailer and logger are left as they were.
                        SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + e.Message);
                    }

                    // The flag is cleared even after a caught exception, so a later CleanUp can
                    // run again.
                    cleanupRunning = false;

                    SimpleTrace.Info(
                        $"Component CleanUp done: {Name} -> {Environment.TickCount - tick}ms");

                    PrintMessageToDebugSp("Clean up done.", false, false, 1);

                }
                catch
                {
                    // ignore
                }
            }
        }

        private void LoadConfigValues()
        {
            try
            {
                // Each type check is exact; a subclass of the expected list type counts as no
                // config data.
                object oChannels = ConfigValuesLoad("Channels");
                if (oChannels != null && oChannels.GetType() == typeof(OCPPChannelList) )
                {
                    // merge with previously defined values
                    foreach (OCPPChannel channel in _Property_Channels.Values)
                    {
                        // Only entries already in _Property_Channels are updated, and only these
                        // three fields are copied. Stored channels with no matching ID are
                        // ignored, and the first stored match wins.
                        bool bMatch = false;
                        foreach (OCPPChannel sc in ((OCPPChannelList)oChannels).Values)
                        {
                            try
                            {
                                int ID = sc.ID;
                                if (ID.Equals(channel.ID))
                                {
                                    channel.StationId = sc.StationId;
                                    channel.StationOnOff = sc.StationOnOff;
                                    channel.AuthorizationActive = sc.AuthorizationActive;
                                    bMatch = true;
                                    break;
                                }
                            }
                            catch (Exception e)
                            {
                                // A failing stored entry is logged and the search moves on to the
                                // next entry.
                                LoadDebugMessages.Add("Channels LoadConfigValues(" + channel.Name + ") Exception: " +
                                                      e.Message);
                            }
                        }

                        // A channel with no stored match keeps its defaults and is logged.
                        if (!bMatch)
                        {
                            LoadDebugMessages.Add("Channels LoadConfigValues(" + channel.Name +
                                                  ") Error: Did not find station in config data");
                        }
                    }
                }
                else
                {
                    LoadDebugMessages.Add("Channels LoadConfigValues() -> no config data found");
                }

                //================================================
                object oBackends = ConfigValuesLoad("ProxyBackends");
                if (oBackends != null && oBackends.GetType() == typeof(OCPPProxyConfigList))
                {
                    // merge with previously defined values
                    foreach (OCPPProxyConfig backend in _Property_ProxyBackends.Values)
                    {
                        // Backends are merged the same way as channels, copying the three proxy
                        // flags by matching ID.
                        bool bMatch = false;
                        foreach (OCPPProxyConfig pc in ((OCPPProxyConfigList)oBackends).Values)
                        {
                            try
                            {
                                int ID = pc.ID;
                                if (ID.Equals(backend.ID))
                                {
                                    backend.LocalAuthorization = pc.LocalAuthorization;
                                    backend.FullTransparentProxy = pc.FullTransparentProxy;
                                    backend.BackendRequired = pc.BackendRequired;
                                    bMatch = true;
                                    break;
                                }
                            }
                            catch (Exception e)
                            {
                                LoadDebugMessages.Add("Backends LoadConfigValues(" + backend.Name + ") Exception: " +
                                                      e.Message);
                            }
                        }

                        if (!bMatch)
                        {
                            LoadDebugMessages.Add("Backends LoadConfigValues(" + backend.Name +
                                                  ") Error: Did not find backend in config data");
                        }
                    }
                }
                else
                {
                    LoadDebugMessages.Add("Backends LoadConfigValues() -> no config data found");
                }

                //================================================
                object oUsers = ConfigValuesLoad("Users");
                // Users are not merged: the stored list replaces _Property_Users outright. If no
                // list is stored, users and IdTags stay unchanged and nothing is logged.
                if (oUsers != null && oUsers.GetType() == typeof(IdTagChannelList))
                {
                    _Property_Users = oUsers as IdTagChannelList;
                    InitIdTagWithUserList(_Property_Users);

                }
                
            }
            catch (Exception e)
            {
                // Any exception outside the per-entry catches stops the remaining sections; for
                // example, a channel failure skips backends and users.
                LoadDebugMessages.Add("LoadConfigValues() Exception: " + e.Message);
            }

        }
 

        /// <summary>
        /// Builds the lookup from _Property_Users and keys each entry by its IdTag string.
        /// </summary>
        private void InitIdTagWithUserList(IdTagChannelList users)
        {
            // Replacing the dictionary drops tags from a previous load.
            this.IdTags = new Dictionary<string, IdTagData>();
            foreach (var user in _Property_Users.Values)
            {
                // With duplicate IdTags, the first user wins; a null IdTag throws, and
                // LoadConfigValues catches and logs it.
                if(!IdTags.ContainsKey(user.IdTag))
                    IdTags.Add(user.IdTag, new IdTagData()
                    {
                        AllowedChargingPoints = user.AllowedChargingPoints,
                        ExpirationDate = user.ExpirationDate,
                        IdTag = user.IdTag,
                        MailAddresses = user.MailAddresses,
                        Name = user.Name,
                        RestrictAccessByCalendar = user.RestrictAccessByCalendar,
                        RestrictAccessToSpecificChargingPoints = user.RestrictAccessToSpecificChargingPoints,
                        SendAfterTransaction = user.SendAfterTransaction,
                        SendMonthly = user.SendMonthly
                    });
            }
            
        }

        public override void InitDynamicProperties()
        {
            // The base setup runs first so the property collections exist before stored values are
            // merged into them.
            base.InitDynamicProperties();
            LoadConfigValues();
            FillChannelMap();
            InitDynamicProperties(true, false);
        }
    }
}
