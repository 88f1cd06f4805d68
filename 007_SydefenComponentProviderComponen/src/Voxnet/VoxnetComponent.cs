/*
 * Runs a Voxnet audio connection as a Sydefen component and gives its shared properties readable,
 * localized names. InitStaticProperties registers the configuration values (resource items, zones,
 * server, port, driver switch) and the shared properties for debug text, events, sent messages,
 * driver on/off and a request for all states, then calls UpdateConnection.
 * SendValuesAfterAllComponentsAreTurnedOn starts InitVoxnet on a background task when the driver
 * is active and publishes the driver state. GetAdditionalInfo rewrites dynamic shared property
 * names from their prefix, '#' parts and suffix into display text through PDRes. SimulationOff
 * runs CleanUp in the background, which detaches from and closes the VoxnetWrapper held in
 * _voxnet.
 */
using System;
using System.Threading.Tasks;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils.Voxnet;
using Sydefen.Definitions;
using Sydefen.Definitions.Voxnet;
using Sydefen.Definitions.DataPoint;
using System.Timers;

namespace Sydefen.ComponentProvider.Components.Voxnet
{
    public partial class VoxnetComponent : SydefenComponent
    {
        #region Member

        /// <summary>
        /// Set to true by CleanUp before the wrapper is closed; this file only ever sets it to
        /// true.
        /// </summary>
        private bool _StopRequested;
        private System.Timers.Timer _TimerTrackPlaytime;

        /// <summary>
        /// Connection wrapper whose debug, event and sent-message events this component handles;
        /// CleanUp unhooks those handlers, closes it and sets it back to null, so a second CleanUp
        /// skips the block.
        /// </summary>
        private VoxnetWrapper _voxnet;

        #endregion

        #region Shared Properties

        /// <summary>
        /// Handles returned by SharedProperties.AddSharedProperty in InitStaticProperties; they
        /// stay null until that method has run, so anything that sends on them must come after it.
        /// </summary>
        private SharedProperty _spOutDebug;
        private SharedProperty _spOutEvent;
        private SharedProperty _spOutDebugSentMessages;
        private SharedProperty _spInOutDriverOnOff;
        private SharedProperty _spInManualRequestState;

        #endregion

        #region External Properties

        /// <summary>
        /// Typed view over the stored "ResourceItems" value; the cast holds because
        /// InitStaticProperties registers that key with type VoxnetResourceItemList and an empty
        /// list as default.
        /// </summary>
        public VoxnetResourceItemList _Property_ResourceItems
        {
            get
            {
                return (VoxnetResourceItemList)GetValue("ResourceItems");
            }
            set
            {
                SetValue("ResourceItems", value);
            }
        }

        public VoxnetZoneList _Property_Zones
        {
            get
            {
                return (VoxnetZoneList)GetValue("Zones");
            }
            set
            {
                SetValue("Zones", value);
            }
        }

        /// <summary>
        /// Reads and writes the "DriverOnOff" key, the same stored value that InitStaticProperties
        /// registers with default false, so setting this property changes that stored value.
        /// </summary>
        public bool _Property_Autostart
        {
            get
            {
                return (bool)GetValue("DriverOnOff");
            }
            set
            {
                SetValue("DriverOnOff", value);
            }
        }

        public string _Property_Server
        {
            get
            {
                return (string)GetValue("Server");
            }
            set
            {
                SetValue("Server", value);
            }
        }

        /// <summary>
        /// Unboxes the stored value, so it only works while "Port" holds a boxed int, as registered
        /// with default 11224 in InitStaticProperties.
        /// </summary>
        public int _Property_Port
        {
            get
            {
                return (int)GetValue("Port");
            }
            set
            {
                SetValue("Port", value);
            }
        }

        #endregion
        #region init static properties
        /// <summary>
        /// Declares every stored property and shared property of the component and then calls
        /// UpdateConnection; the shared property fields used by the other methods are assigned
        /// here.
        /// </summary>
        public override void InitStaticProperties()
        {
            // Base registration runs first so the base class properties exist before the Voxnet
            // ones are added.
            base.InitStaticProperties();
            // Both lists start as fresh empty instances, so the typed getters above return an
            // empty list rather than null until something else is stored.
            AddProperty("ResourceItems", typeof(VoxnetResourceItemList), (ushort)8, new VoxnetResourceItemList());
            AddProperty("Zones", typeof(VoxnetZoneList), (ushort)8, new VoxnetZoneList());

            // Connection defaults: an empty server string, port 11224 and the driver switched off.
            AddProperty("Server", typeof(string), (ushort)0, "");
            AddProperty("Port", typeof(int), (ushort)0, 11224);
            AddProperty("DriverOnOff", typeof(bool), (ushort)0, false);

            // Driver switch input and output: it accepts either a plain bool or a
            // DataPointBooleanValue, and incoming values go to SPHandler_DriverOnOff; the same
            // handle is used to send the state out in SendValuesAfterAllComponentsAreTurnedOn.
            _spInOutDriverOnOff =
                SharedProperties.AddSharedProperty(GetID, "SpDriverOnOff", typeof(DataPointBooleanValue),
                                                   new[] { typeof(bool), typeof(DataPointBooleanValue) },
                                                   SPHandler_DriverOnOff, null, true, false);


            // Debug, Events and DebugMessageSent take no input types and no handler, so they only
            // carry string values outward.
            _spOutDebug = SharedProperties.AddSharedProperty(GetID, "Debug", typeof (string), null,
                                                            true);

            _spOutEvent = SharedProperties.AddSharedProperty(GetID, "Events", typeof(string), null,
                                                            true);

            _spOutDebugSentMessages = SharedProperties.AddSharedProperty(GetID, "DebugMessageSent", typeof(string), null,
                                                            true);

            // Accepts a value of any type and passes it to SPHandler_RequestAllStates.
            _spInManualRequestState = SharedProperties.AddSharedProperty(GetID, "RequestAllStates",
                                                                          new[] { typeof(object) },
                                                                          SPHandler_RequestAllStates, null, true,
                                                                          false);

            // Called last so that every property and shared property above is already registered
            // when UpdateConnection runs.
            UpdateConnection();
        }
        #endregion
        #region send values
        /// <summary>
        /// After the base step, starts the Voxnet setup when the driver is active and always
        /// reports the current driver state.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            if (_DriverActivated)
            {
                // InitVoxnet runs on a thread pool task, so this method returns without waiting
                // for it and the state send below can happen before the setup has finished.
                Task.Factory.StartNew(() =>
                                          {
                                              InitVoxnet();
                                          });
            }

            // Sent whether or not the driver is active, so listeners also learn the off state.
            _spInOutDriverOnOff.SendValue(new DataPointBooleanValue(_DriverActivated));
        }
        #endregion
        #region get additional infos
        /// <summary>
        /// Builds spinf.DisplayName for the shared property named spName: a known suffix picks a
        /// translated ending, then raw prefixes and '#'-wrapped tokens are swapped for their PDRes
        /// texts, and the result is copied to the registered shared property.
        /// </summary>
        public override void GetAdditionalInfo(string spName, Definitions.Info.SharedPropertyInfo spinf)
        {
            
            // Nothing to name without a name or an info object to fill.
            if (String.IsNullOrEmpty(spName) || spinf == null)
                return;

            // Looked up by the raw internal name before any rewriting, so the lookup is not
            // affected by the translated text.
            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);
                        // Each branch tests the exact ending of the name, so at most one matches;
                        // when none does, spinf.DisplayName keeps the value it came in with and
                        // only the prefix and token steps below apply.
                        if (spName.EndsWith("SpNameSuffixBalanceLoad"))
            {
                spinf.DisplayName = TranslateRootSpName(spName, "SpNameSuffixBalanceLoad", "Voxnet.SpNameSuffixBalanceLoad");
            }
            else if (spName.EndsWith("SpNameSuffixBalanceSave"))
            {
                spinf.DisplayName = TranslateRootSpName(spName, "SpNameSuffixBalanceSave", "Voxnet.SpNameSuffixBalanceSave");
            }
            else if (spName.EndsWith("SpNameSuffixBalancePlus"))
            {
                spinf.DisplayName = TranslateRootSpName(spName, "SpNameSuffixBalancePlus", "Voxnet.SpNameSuffixBalancePlus");
            }
            else if (spName.EndsWith("SpNameSuffixBalanceMinus"))
            {
                spinf.DisplayName = TranslateRootSpName(spName, "SpNameSuffixBalanceMinus", "Voxnet.SpNameSuffixBalanceMinus");
            }
            else if (spName.EndsWith("SpNameSuffixBalanceSet"))
            {
                spinf.DisplayName = TranslateRootSpName(spName, "SpNameSuffixBalanceSet", "Voxnet.SpNameSuffixBalanceSet");
            }
            else if (spName.EndsWith("SpNameSuffixVolumeLoad"))
            {
                spinf.DisplayName = TranslateRootSpName(spName, "SpNameSuffixVolumeLoad", "Voxnet.SpNameSuffixVolumeLoad");
            }
            else if (spName.EndsWith("SpNameSuffixVolumeSave"))
            {
                spinf.DisplayName = TranslateRootSpName(spName, "SpNameSuffixVolumeSave", "Voxnet.SpNameSuffixVolumeSave");
            }
            else if (spName.EndsWith("SpNameSuffixVolumePlus"))
            {
                spinf.DisplayName = TranslateRootSpName(spName, "SpNameSuffixVolumePlus", "Voxnet.SpNameSuffixVolumePlus");
            }
            else if (spName.EndsWith("SpNameSuffixVolumeMinus"))
            {
                spinf.DisplayName = TranslateRootSpName(spName, "SpNameSuffixVolumeMinus", "Voxnet.SpNameSuffixVolumeMinus");
            }
            else if (spName.EndsWith("SpNameSuffixVolumeSet"))
            {
                spinf.DisplayName = TranslateRootSpName(spName, "SpNameSuffixVolumeSet", "Voxnet.SpNameSuffixVolumeSet");
            }
            else if (spName.EndsWith("SpNameSuffixBassLoad"))
            {
                spinf.DisplayName = TranslateRootSpName(spName, "SpNameSuffixBassLoad", "Voxnet.SpNameSuffixBassLoad");
            }
            else if (spName.EndsWith("SpNameSuffixBassSave"))
            {
                spinf.DisplayName = TranslateRootSpName(spName, "SpNameSuffixBassSave", "Voxnet.SpNameSuffixBassSave");
            }
            else if (spName.EndsWith("SpNameSuffixBassPlus"))
            {
                spinf.DisplayName = TranslateRootSpName(spName, "SpNameSuffixBassPlus", "Voxnet.SpNameSuffixBassPlus");
            }
            else if (spName.EndsWith("SpNameSuffixBassMinus"))
            {
                spinf.DisplayName = TranslateRootSpName(spName, "SpNameSuffixBassMinus", "Voxnet.SpNameSuffixBassMinus");
            }
            else if (spName.EndsWith("SpNameSuffixBassSet"))
            {
                spinf.DisplayName = TranslateRootSpName(spName, "SpNameSuffixBassSet", "Voxnet.SpNameSuffixBassSet");
            }
            else if (spName.EndsWith("SpNameSuffixTrebleLoad"))
            {
                spinf.DisplayName = TranslateRootSpName(spName, "SpNameSuffixTrebleLoad", "Voxnet.SpNameSuffixTrebleLoad");
            }
            else if (spName.EndsWith("SpNameSuffixTrebleSave"))
            {
                spinf.DisplayName = TranslateRootSpName(spName, "SpNameSuffixTrebleSave", "Voxnet.SpNameSuffixTrebleSave");
            }
            else if (spName.EndsWith("SpNameSuffixTreblePlus"))
            {
                spinf.DisplayName = TranslateRootSpName(spName, "SpNameSuffixTreblePlus", "Voxnet.SpNameSuffixTreblePlus");
            }
            else if (spName.EndsWith("SpNameSuffixTrebleMinus"))
            {
                spinf.DisplayName = TranslateRootSpName(spName, "SpNameSuffixTrebleMinus", "Voxnet.SpNameSuffixTrebleMinus");
            }
            else if (spName.EndsWith("SpNameSuffixTrebleSet"))
            {
                spinf.DisplayName = TranslateRootSpName(spName, "SpNameSuffixTrebleSet", "Voxnet.SpNameSuffixTrebleSet");
            }
            else if (spName.EndsWith("SpNameSuffixMute"))
            {
                // "SpNameSuffixMute" does not match a name ending in "SpNameSuffixMuteToggle",
                // because EndsWith compares the whole tail; the toggle case reaches its own branch
                // below.
                spinf.DisplayName = TranslateRootSpName(spName, "SpNameSuffixMute", "Voxnet.SpNameSuffixMute");
            }
            else if (spName.EndsWith("SpNameSuffixMuteToggle"))
            {
                spinf.DisplayName = TranslateRootSpName(spName, "SpNameSuffixMuteToggle", "Voxnet.SpNameSuffixMuteToggle");
            }
            else if (spName.EndsWith("SpNameSuffixRoomAmplifierOnOff"))
            {
                spinf.DisplayName = TranslateRootSpName(spName, "SpNameSuffixRoomAmplifierOnOff", "Voxnet.SpNameSuffixRoomAmplifierOnOff");
            }
            else if (spName.EndsWith("SpNameSuffixReferRoomByText"))
            {
                spinf.DisplayName = TranslateRootSpName(spName, "SpNameSuffixReferRoomByText", "Voxnet.SpNameSuffixReferRoomByText");
            }
            else if (spName.EndsWith("SpNameSuffixReferUserByText"))
            {
                spinf.DisplayName = TranslateRootSpName(spName, "SpNameSuffixReferUserByText", "Voxnet.SpNameSuffixReferUserByText");
            }
            else if (spName.EndsWith("SpNameSuffixRevertSource"))
            {
                spinf.DisplayName = TranslateRootSpName(spName, "SpNameSuffixRevertSource", "Voxnet.SpNameSuffixRevertSource");
            }
            else if (spName.EndsWith("SpNameSuffixRevertSourceIfUserSelected"))
            {
                spinf.DisplayName = TranslateRootSpName(spName, "SpNameSuffixRevertSourceIfUserSelected", "Voxnet.SpNameSuffixRevertSourceIfUserSelected");
            }
            else if (spName.EndsWith("SpNameSuffixRevertSourceIsSourceSelected"))
            {
                spinf.DisplayName = TranslateRootSpName(spName, "SpNameSuffixRevertSourceIsSourceSelected", "Voxnet.SpNameSuffixRevertSourceIsSourceSelected");
            }
            else if (spName.EndsWith("SpNameSuffixRevertByText"))
            {
                spinf.DisplayName = TranslateRootSpName(spName, "SpNameSuffixRevertByText", "Voxnet.SpNameSuffixRevertByText");
            }
            else if (spName.EndsWith("SpNameSuffixSelectByText"))
            {
                spinf.DisplayName = TranslateRootSpName(spName, "SpNameSuffixSelectByText", "Voxnet.SpNameSuffixSelectByText");
            }
            else if (spName.EndsWith("SpNameSuffixSystemOff"))
            {
                spinf.DisplayName = TranslateRootSpName(spName, "SpNameSuffixSystemOff", "Voxnet.SpNameSuffixSystemOff");
            }
            else if (spName.EndsWith("SpNameSuffixLocalSourceAnalog"))
            {
                spinf.DisplayName = TranslateRootSpName(spName, "SpNameSuffixLocalSourceAnalog", "Voxnet.SpNameSuffixLocalSourceAnalog");
            }
            else if (spName.EndsWith("SpNameSuffixLocalSourceCoaxial"))
            {
                spinf.DisplayName = TranslateRootSpName(spName, "SpNameSuffixLocalSourceCoaxial", "Voxnet.SpNameSuffixLocalSourceCoaxial");
            }
            else if (spName.EndsWith("SpNameSuffixLocalSourceOptical"))
            {
                spinf.DisplayName = TranslateRootSpName(spName, "SpNameSuffixLocalSourceOptical", "Voxnet.SpNameSuffixLocalSourceOptical");
            }
            else if (spName.EndsWith("SpNameSuffixPlayControlNext"))
            {
                spinf.DisplayName = TranslateRootSpName(spName, "SpNameSuffixPlayControlNext", "Voxnet.SpNameSuffixPlayControlNext");
            }
            else if (spName.EndsWith("SpNameSuffixPlayControlPlay"))
            {
                spinf.DisplayName = TranslateRootSpName(spName, "SpNameSuffixPlayControlPlay", "Voxnet.SpNameSuffixPlayControlPlay");
            }
            else if (spName.EndsWith("SpNameSuffixPlayControlPrevious"))
            {
                spinf.DisplayName = TranslateRootSpName(spName, "SpNameSuffixPlayControlPrevious", "Voxnet.SpNameSuffixPlayControlPrevious");
            }
            else if (spName.EndsWith("SpNameSuffixReferToRoom"))
            {
                spinf.DisplayName = TranslateRootSpName(spName, "SpNameSuffixReferToRoom", "Voxnet.SpNameSuffixReferToRoom");
            }
            else if (spName.EndsWith("SpNameSuffixReferToUser"))
            {
                spinf.DisplayName = TranslateRootSpName(spName, "SpNameSuffixReferToUser", "Voxnet.SpNameSuffixReferToUser");
            }
            else if (spName.EndsWith("SpNameSuffixSelect"))
            {
                // Names ending in "SpNameSuffixSelectByText" were already taken by the earlier
                // branch and do not end in "SpNameSuffixSelect", so this branch only sees the
                // plain select suffix.
                spinf.DisplayName = TranslateRootSpName(spName, "SpNameSuffixSelect", "Voxnet.SpNameSuffixSelect");
            }
            else if (spName.EndsWith("SpNameSuffixUserOff"))
            {
                spinf.DisplayName = TranslateRootSpName(spName, "SpNameSuffixUserOff", "Voxnet.SpNameSuffixUserOff");
            }
            else if (spName.EndsWith("SpNameSuffixPlaySourceFavorite"))
            {
                spinf.DisplayName = TranslateRootSpName(spName, "SpNameSuffixPlaySourceFavorite", "Voxnet.SpNameSuffixPlaySourceFavorite");
            }
            else if (spName.EndsWith("SpNameSuffixPlaySourceInternetRadio"))
            {
                spinf.DisplayName = TranslateRootSpName(spName, "SpNameSuffixPlaySourceInternetRadio", "Voxnet.SpNameSuffixPlaySourceInternetRadio");
            }
            else if (spName.EndsWith("SpNameSuffixPlaySourceMusicServer"))
            {
                spinf.DisplayName = TranslateRootSpName(spName, "SpNameSuffixPlaySourceMusicServer", "Voxnet.SpNameSuffixPlaySourceMusicServer");
            }
            else if (spName.EndsWith("SpNameSuffixPlaySourceRevoxRadio"))
            {
                spinf.DisplayName = TranslateRootSpName(spName, "SpNameSuffixPlaySourceRevoxRadio", "Voxnet.SpNameSuffixPlaySourceRevoxRadio");
            }


            // Position of the first '#' in the display name as it stands after the suffix step;
            // the prefix replacements below keep everything from this '#' onward.
            int hasIndex = spinf.DisplayName.IndexOf("#");
            // Example: "RoomAmplifier#3#Volume" has its first '#' at index 13, so the result is
            // the "Voxnet.Rooms" text followed by "#3#Volume".
            if (spinf.DisplayName.StartsWith("RoomAmplifier#"))
            {
                spinf.DisplayName = spinf.DisplayName = PDRes.GetString("Voxnet.Rooms") + spinf.DisplayName.Substring(hasIndex, spinf.DisplayName.Length - hasIndex);
            }
            if (spinf.DisplayName.StartsWith("User#"))
            {
                spinf.DisplayName = spinf.DisplayName = PDRes.GetString("Voxnet.User") + spinf.DisplayName.Substring(hasIndex, spinf.DisplayName.Length - hasIndex);
            }
            if (spinf.DisplayName.StartsWith("Zones#"))
            {
                spinf.DisplayName = spinf.DisplayName = PDRes.GetString("Voxnet.Zones") + spinf.DisplayName.Substring(hasIndex, spinf.DisplayName.Length - hasIndex);
            }

            // Middle tokens are replaced with their '#' delimiters kept, e.g. "…#PlayControl#…"
            // becomes "…#" + the "Voxnet.PlayControl" text + "#…".
            if (spinf.DisplayName.Contains("#PlayControl#"))
            {
                spinf.DisplayName = spinf.DisplayName.Replace("#PlayControl#", "#" + PDRes.GetString("Voxnet.PlayControl") + "#");
            }
            if (spinf.DisplayName.Contains("#RoomSources#"))
            {
                spinf.DisplayName = spinf.DisplayName.Replace("#RoomSources#", "#" + PDRes.GetString("Voxnet.RoomSources") + "#");
            }
            if (spinf.DisplayName.Contains("#Sources#"))
            {
                spinf.DisplayName = spinf.DisplayName.Replace("#Sources#", "#" + PDRes.GetString("Voxnet.Sources") + "#");
            }
            if (spinf.DisplayName.Contains("#CurrentUserSources#"))
            {
                spinf.DisplayName = spinf.DisplayName.Replace("#CurrentUserSources#", "#" + PDRes.GetString("Voxnet.CurrentUserSources") + "#");
            }
            if (spinf.DisplayName.Contains("#ReferRooms#"))
            {
                spinf.DisplayName = spinf.DisplayName.Replace("#ReferRooms#", "#" + PDRes.GetString("Voxnet.ReferRooms") + "#");
            }
            if (spinf.DisplayName.Contains("#ReferUsers#"))
            {
                spinf.DisplayName = spinf.DisplayName.Replace("#ReferUsers#", "#" + PDRes.GetString("Voxnet.ReferUsers") + "#");
            }
            if (spinf.DisplayName.Contains("#User#"))
            {
                spinf.DisplayName = spinf.DisplayName.Replace("#User#", "#" + PDRes.GetString("Voxnet.User") + "#");
            }

            // The shared property is only renamed when it exists and the computed name is not null
            // or empty.
            if (sp != null && !String.IsNullOrEmpty(spinf.DisplayName))
            {
                sp.DisplayName = spinf.DisplayName;
            }
        }

        /// <summary>
        /// Turns a name of the form Prefix#…#Suffix into the translated prefix, the unchanged
        /// middle part from the first '#' up to where the suffix starts, and the text for
        /// resString; a prefix other than the four below leaves spName unchanged.
        /// </summary>
        private string TranslateRootSpName(string spName, string suffix, string resString)
        {
            string ret = spName;
            int hasIndex = spName.IndexOf("#");
            // Example: for "Zones#2#SpNameSuffixVolumePlus" the first '#' is at index 5 and the
            // suffix starts at index 8, so hasString is the three characters "#2#".
            string hasString = spName.Substring(hasIndex, spName.LastIndexOf(suffix) - hasIndex);

            // Checked in this order with StartsWith on the raw name; "RoomAmplifier" and "Zones"
            // come before "User" and "Sources".
            if (spName.StartsWith("RoomAmplifier"))
            {
                ret = PDRes.GetString("Voxnet.Rooms") + hasString + PDRes.GetString(resString);
            }
            else if (spName.StartsWith("Zones"))
            {
                ret = PDRes.GetString("Voxnet.Zones") + hasString + PDRes.GetString(resString);
            }
            else if (spName.StartsWith("User"))
            {
                ret = PDRes.GetString("Voxnet.User") + hasString + PDRes.GetString(resString);
            }
            else if (spName.StartsWith("Sources"))
            {
                ret = PDRes.GetString("Voxnet.Sources") + hasString + PDRes.GetString(resString);
            }
            return ret;
        }

        /// <summary>
        /// Keeps everything up to and including the last '#' of spName and replaces the rest with
        /// the PDRes text for resKey, e.g. "Zones#2#Foo" becomes "Zones#2#" + that text.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKey)
        {
            string ret;
            try
            {
                // Ordinal search, so the match does not depend on the current culture.
                int hasIndex = spName.LastIndexOf("#", System.StringComparison.Ordinal);
                ret = spName.Substring(0, hasIndex) + "#";
                ret += PDRes.GetString(resKey);
            }
            catch (Exception e)
            {
                // Without any '#' the index is -1 and Substring throws; the error is traced and
                // the untranslated spName is returned instead.
                SimpleTrace.Error(e.ToString());
                ret = spName;
            }
            return ret;
        }
        #endregion

        /// <summary>
        /// Starts CleanUp on a background task and calls the base step right away without waiting,
        /// so the base step can finish before the connection is closed.
        /// </summary>
        public override void SimulationOff()
        {
            Task.Factory.StartNew(() => 
            { 
                CleanUp();
            });
            base.SimulationOff();
        }

        /// <summary>
        /// Raises the stop flag, detaches the wrapper's events, closes and drops it, and logs how
        /// long this took; a failure is logged and the closing messages are still written.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + Name);
            // Start time in milliseconds, subtracted at the end to report the duration.
            int tickCount = Environment.TickCount;

            try
            {
                _StopRequested = true;

                if (_voxnet != null)
                {
                    // Handlers are removed before Close, so events the wrapper raises while
                    // closing are no longer handled by this component.
                    _voxnet.OnDebugInfo -= _voxnet_OnDebugInfo;
                    _voxnet.OnEventReceived -= _voxnet_OnEventReceived;
                    _voxnet.OnMessageSent -= _voxnet_OnMessageSent;
                    _voxnet.Close();
                    _voxnet = null;
                }

            }
            catch (Exception e)
            {
                // Only the exception message is logged, and the method goes on to the closing
                // messages instead of rethrowing.
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + e.Message);
            }

            // Written even when the try block failed, with the elapsed milliseconds taken from the
            // Environment.TickCount difference.
            SimpleTrace.Info(string.Format("Component CleanUp done: {0} -> {1}ms", Name, Environment.TickCount - tickCount));
            PrintMessageToDebugSp("Clean up done.",false);
        }

    }
}
