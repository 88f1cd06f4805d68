/*
 * Applies lifecycle hooks and property changes for the Voxnet component, and maps shared-property
 * events to Voxnet device calls. AfterLoad links resource items to their shared properties by
 * internal name, sets the activation flag from autostart, rebuilds the name and ID lookup maps,
 * loads runtime values and pushes server and port into the connection. TriggerValue lets the base
 * class try first, then routes the component's own properties. Resource-item and zone changes
 * rebuild the dynamic shared properties through the trimmers and then refill the maps. The
 * shared-property handlers check _DriverActivated and resolve the target item through those maps
 * before calling _voxnet.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.ControlDefinition;
using Sydefen.Component.Definitions.Datapoint;
using Sydefen.Component.Definitions.Runlevel;
using Sydefen.ComponentUtils.Voxnet;
using Sydefen.Definitions;
using Sydefen.Definitions.InitRelated;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Voxnet;
using Sydefen.ComponentModel;
using Sydefen.Component.Definitions.ItemRelated;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.Random;
namespace Sydefen.ComponentProvider.Components.Voxnet
{
    public partial class VoxnetComponent : SydefenComponent
    {
        #region SydefenComponent 
        public override bool ShowInDataPointListWindow()
        {
            return true;
        }
        /// <summary>
        /// Building the connection info is left entirely to VoxnetConnectionComponentInfoCreator,
        /// which gets this component and the lazily built shared property list.
        /// </summary>
        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            return VoxnetConnectionComponentInfoCreator.Create(this, lst);
        }



        public override void AfterLoad()
        {
            base.AfterLoad();


            // Each resource item whose Name matches a shared property's internal name takes that
            // property's SPID. An item with no match keeps the SPID it already had.
            foreach (VoxnetResourceItem RessourceItem in this._Property_ResourceItems.Values)
            {
                SharedProperty tmpSp = this.SharedProperties.GetSharedPropertyByInternalName(RessourceItem.Name);

                if (tmpSp != null)
                {
                    RessourceItem.SPID = tmpSp.SPID;
                }
            }

            // On load, activation just mirrors the autostart setting; this method does not call
            // InitVoxnet itself.
            _DriverActivated = this._Property_Autostart;

            // The maps must be filled before any shared-property handler runs, since each handler
            // resolves its item through them.
            FillResourceItemChannelMap();

            RuntimeValuesLoad();

            // This runs last, so the server and port loaded above reach _Connection, and the
            // resource item list is given that same connection object.
            UpdateConnection();
        }

        /// <summary>
        /// This is called from AfterLoad, TriggerServer and TriggerPort, so every change of server
        /// or port reaches the connection and the resource item list. The timeout is a fixed 2000,
        /// whatever was configured before.
        /// </summary>
        private void UpdateConnection()
        {
            _Connection.Server = _Property_Server;
            _Connection.Port = _Property_Port;
            _Connection.Timeout = 2000;

            _Property_ResourceItems.Connection = _Connection;
        }


        public override void Dispose()
        {
            // CleanUp runs on a separate task, so Dispose does not wait for it and base.Dispose
            // may finish before or during the cleanup.
            Task.Factory.StartNew(() => { CleanUp(); });
            base.Dispose();
        }


        public override void TurnOn()
        {
            base.TurnOn();

            // TurnOn only resets the activation flag from autostart; it starts no driver task
            // here.
            _DriverActivated = _Property_Autostart;
        }

        public override void TurnOff()
        {
            // As in Dispose, CleanUp runs in the background and base.TurnOff does not wait for it.
            Task.Factory.StartNew(() => { CleanUp(); });
            base.TurnOff();
        }



        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            // The base class gets the first chance to handle the property. The names below are
            // checked only if it returns false, and an unknown name leaves the result false.
            bool ret = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (!ret)
            {
                switch (sInternalPropertyName)
                {
                    case "ResourceItems":
                        ret = TriggerResourceItems(value, ref errorMessage);
                        break;

                    case "Zones":
                        ret = TriggerZones(value, ref errorMessage);
                        break;

                    case "Server":
                        ret = TriggerServer(value, ref errorMessage);
                        break;

                    case "Port":
                        ret = TriggerPort(value, ref errorMessage);
                        break;

                    case "DriverOnOff":
                        // The "DriverOnOff" property goes to TriggerAutostart. That sets the
                        // stored autostart flag and the activation flag but neither starts nor
                        // stops the driver, unlike SPHandler_DriverOnOff.
                        ret = TriggerAutostart(value, ref errorMessage);
                        break;

                    default:

                        break;
                }
            }


            return ret;
        }

        private bool TriggerZones(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                // A value that is not a VoxnetZoneList throws an InvalidCastException here. It is
                // caught below, its message goes into ErrorMessage, and the method returns false.
                VoxnetZoneList RecievedList = (VoxnetZoneList)Value;

                ret = SetZonesDynamicSharedProperties(RecievedList);

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;

            }
            // The maps are refilled whether or not the update worked, so they always match what
            // the zone and resource item lists now hold.
            FillResourceItemChannelMap();

            return ret;
        }


        private bool TriggerResourceItems(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {


                VoxnetResourceItemList RecievedList = (VoxnetResourceItemList)Value;
                // The connection carried by the received list replaces the current one before
                // trimming. A later UpdateConnection will replace it again with _Connection.
                _Property_ResourceItems.Connection = RecievedList.Connection;

                ret = SetRoomAmplifierDynamicSharedProperties(RecievedList);

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;

            }
            FillResourceItemChannelMap();

            return ret;
        }


        /// <summary>
        /// Returns true unless the trimmer throws. In that case the error is only traced and false
        /// is returned, so TriggerZones reports failure while its ErrorMessage stays as the caller
        /// passed it.
        /// </summary>
        private bool SetZonesDynamicSharedProperties(VoxnetZoneList newList)
        {
            bool ret = true;

            try
            {
                // The resource item list is passed twice, once for rooms and once for users, since
                // a single list holds both.
                // The trimmer takes the handlers by position (bass, treble, refer ... to the
                // current room user); they are passed under the names the handlers have here.
                VoxnetZonesSharedPropertyCandidateListTrimmer.Trim(
                GetID
                , this.SharedProperties
                , SPHandler_zone_AmplifierOnOff
                , SPHandler_zone_volumeSet
                , SPHandler_zone_volumeSave
                , SPHandler_zone_volumeLoad
                , SPHandler_zone_volumePlus
                , SPHandler_zone_volumeMinus
                , SPHandler_zone_balanceSet
                , SPHandler_zone_balanceSave
                , SPHandler_zone_balanceLoad
                , SPHandler_zone_balancePlus
                , SPHandler_zone_balanceMinus
                , SPHandler_zone_bassSet
                , SPHandler_zone_bassSave
                , SPHandler_zone_bassLoad
                , SPHandler_zone_bassPlus
                , SPHandler_zone_bassMinus
                , SPHandler_zone_trebleSet
                , SPHandler_zone_trebleSave
                , SPHandler_zone_trebleLoad
                , SPHandler_zone_treblePlus
                , SPHandler_zone_trebleMinus
                , SPHandler_zone_mute
                , SPHandler_zone_muteToggle
                , SPHandler_zone_revert
                , SPHandler_zone_selectByText
                , SPHandler_zone_revertByText
                , SPHandler_zone_referRoomByText
                , SPHandler_zone_referUserByText
                , SPHandler_zone_selectSource
                , SPHandler_zone_selectUser
                , SPHandler_zone_selectCurrentUserSource
                , SPHandler_zone_revertIfSourceSelected
                , SPHandler_zone_revertIfUserSelected
                , SPHandler_zone_referUserSourceToRoom
                , SPHandler_zone_referOtherRoomToRoom
                , SPHandler_zone_referUserSourceToCurrentRoomUser
                , SPHandler_zone_referOtherRoomToCurrentRoomUser
                , this._Property_ResourceItems
                , this._Property_ResourceItems
                , newList
                , this._Property_Zones
                , ComponentCommunicationFacade.Singleton);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Works like the zone method, but the trimmer gets the new list and the current resource
        /// item list with no zone list. Failures are again traced only, with no message for the
        /// caller.
        /// </summary>
        private bool SetRoomAmplifierDynamicSharedProperties(VoxnetResourceItemList newList)
        {
            bool ret = true;

            try
            {
                // As for zones: the handlers go by the trimmer's positions (bass, treble, the
                // four play variants, which one handler tells apart by the name's suffix, ...).
                VoxnetRoomAmplifiersSharedPropertyCandidateListTrimmer.Trim(
                GetID
                , this.SharedProperties
                , SPHandler_room_AmplifierOnOff
                , SPHandler_system_off
                , SPHandler_room_volumeSet
                , SPHandler_room_volumeSave
                , SPHandler_room_volumeLoad
                , SPHandler_room_volumePlus
                , SPHandler_room_volumeMinus
                , SPHandler_room_balanceSet
                , SPHandler_room_balanceSave
                , SPHandler_room_balanceLoad
                , SPHandler_room_balancePlus
                , SPHandler_room_balanceMinus
                , SPHandler_room_bassSet
                , SPHandler_room_bassSave
                , SPHandler_room_bassLoad
                , SPHandler_room_bassPlus
                , SPHandler_room_bassMinus
                , SPHandler_room_trebleSet
                , SPHandler_room_trebleSave
                , SPHandler_room_trebleLoad
                , SPHandler_room_treblePlus
                , SPHandler_room_trebleMinus
                , SPHandler_room_mute
                , SPHandler_room_muteToggle
                , SPHandler_room_revert
                , SPHandler_room_selectByText
                , SPHandler_room_revertByText
                , SPHandler_room_referRoomByText
                , SPHandler_room_referUserByText
                , SPHandler_room_selectSource
                , SPHandler_room_selectUser
                , SPHandler_room_selectCurrentUserSource
                , SPHandler_room_selectLocalSource
                , SPHandler_room_selectCurrentUserLocalSource
                , SPHandler_room_playSourceForCurrentUser
                , SPHandler_room_playSourceForCurrentUser
                , SPHandler_room_playSourceForCurrentUser
                , SPHandler_room_playSourceForCurrentUser
                , SPHandler_room_playSource
                , SPHandler_room_playSource
                , SPHandler_room_playSource
                , SPHandler_room_playSource
                , SPHandler_room_revertIfSourceSelected
                , SPHandler_room_revertIfUserSelected
                , SPHandler_room_referUserSourceToRoom
                , SPHandler_room_referOtherRoomToRoom
                , SPHandler_room_referUserSourceToCurrentRoomUser
                , SPHandler_room_referOtherRoomToCurrentRoomUser
                , SPHandler_user_off
                , SPHandler_user_volumeSet
                , SPHandler_user_volumeSave
                , SPHandler_user_volumeLoad
                , SPHandler_user_volumePlus
                , SPHandler_user_volumeMinus
                , SPHandler_user_balanceSet
                , SPHandler_user_balanceSave
                , SPHandler_user_balanceLoad
                , SPHandler_user_balancePlus
                , SPHandler_user_balanceMinus
                , SPHandler_user_bassSet
                , SPHandler_user_bassSave
                , SPHandler_user_bassLoad
                , SPHandler_user_bassPlus
                , SPHandler_user_bassMinus
                , SPHandler_user_trebleSet
                , SPHandler_user_trebleSave
                , SPHandler_user_trebleLoad
                , SPHandler_user_treblePlus
                , SPHandler_user_trebleMinus
                , SPHandler_user_mute
                , SPHandler_user_muteToggle
                , SPHandler_user_revert
                , SPHandler_user_selectByText
                , SPHandler_user_revertByText
                , SPHandler_user_referRoomByText
                , SPHandler_user_referUserByText
                , SPHandler_user_selectSource
                , SPHandler_user_revertIfSourceSelected
                , SPHandler_user_playSource
                , SPHandler_user_playSource
                , SPHandler_user_playSource
                , SPHandler_user_playSource
                , SPHandler_user_referUserSourceToUser
                , SPHandler_user_referRoomSourceToUser
                , SPHandler_room_PlayCtrlPlay
                , SPHandler_room_PlayCtrlNext
                , SPHandler_room_PlayCtrlPrevious
                , SPHandler_user_PlayCtrlPlay
                , SPHandler_user_PlayCtrlNext
                , SPHandler_user_PlayCtrlPrevious
                , SPHandler_source_PlayCtrlPlay
                , SPHandler_source_PlayCtrlNext
                , SPHandler_source_PlayCtrlPrevious
                , newList
                , this._Property_ResourceItems
                , ComponentCommunicationFacade.Singleton);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Rebuilds the lookups the handlers use: name to ID string, and device ResourceItemId to
        /// name. The first item wins on duplicates: if two items are named "Kitchen" with IDs 5 and
        /// 9, "Kitchen" maps to "5" and the second is unreachable by name.
        /// </summary>
        private void FillResourceItemChannelMap()
        {
            _RessourceItemChannelNameToChannelIdMap.Clear();
            _RessourceItemIdToChannelNameMap.Clear();


            foreach (VoxnetResourceItem RessourceItem in _Property_ResourceItems.Values)
            {
                if (!_RessourceItemChannelNameToChannelIdMap.ContainsKey(RessourceItem.Name))
                {
                    _RessourceItemChannelNameToChannelIdMap.Add(RessourceItem.Name, RessourceItem.ID.ToString());
                }

                if (!_RessourceItemIdToChannelNameMap.ContainsKey(RessourceItem.ResourceItemId))
                {
                    _RessourceItemIdToChannelNameMap.Add(RessourceItem.ResourceItemId, RessourceItem.Name);
                }

                // _Users is not cleared here, so user names only build up across refills. A user
                // that has left the list still stays in it.
                if (RessourceItem.ResourceItemType == ResourceItemType.User)
                {
                    if (!_Users.Contains(RessourceItem.ResourceItemName))
                    {
                        _Users.Add(RessourceItem.ResourceItemName);
                    }
                }
            }


            // The zone map is rebuilt on its own, with the same first-name-wins rule for duplicate
            // zone names.
            _ZoneNameToChannelIdMap.Clear();


            foreach (VoxnetZone Zone in _Property_Zones.Values)
            {
                if (!_ZoneNameToChannelIdMap.ContainsKey(Zone.Name))
                {
                    _ZoneNameToChannelIdMap.Add(Zone.Name, Zone.ID.ToString());
                }
            }
        }


        private bool TriggerServer(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                // The field is set before UpdateConnection, so the new server reaches the
                // connection at once.
                _Property_Server = Convert.ToString(Value);

                UpdateConnection();

                ret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;

            }

            return ret;
        }

        private bool TriggerPort(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                // Convert.ToInt32 throws for non-numeric text such as "abc" or for values outside
                // the int range. The assignment then never happens, so the port and the connection
                // keep their old values. "8080" becomes 8080.
                _Property_Port = Convert.ToInt32(Value);

                UpdateConnection();

                ret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;

            }

            return ret;
        }

        private bool TriggerAutostart(object Value, ref string ErrorMessage)
        {
            bool ret = false;
            try
            {
                // Convert.ToBoolean takes "true" or "False" as text and any nonzero number as
                // true, so 1 gives true. Text such as "1" throws FormatException, and then both
                // flags stay unchanged.
                _Property_Autostart = Convert.ToBoolean(Value);
                _DriverActivated = _Property_Autostart;
                ret = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;

            }

            return ret;
        }


        /// <summary>
        /// Acts only on a change of state: true while inactive starts InitVoxnet, and false while
        /// active starts CleanUp. For example, true while already active starts nothing.
        /// Non-boolean values are ignored completely.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool bVal = SydefenValueConverter.ConvertToBooleanDotNetType(value);


                if (bVal && !_DriverActivated)
                {
                    Task.Factory.StartNew(() => { InitVoxnet(); });
                }
                else if (!bVal && _DriverActivated)
                {
                    Task.Factory.StartNew(() => { CleanUp(); });
                }

                // The flag changes at once, before the background InitVoxnet or CleanUp task has
                // finished, so the handlers below follow the new state right away.
                _DriverActivated = bVal;
            }
        }
        #endregion

        #region State update methods


        private void SPHandler_RequestAllStates(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // While the driver is inactive, a request for all states does nothing.
            if (_DriverActivated)
            {
                GetDeviceInfo();
            }
        }
        #endregion

        #region Ressource Item specific methods


        private void SPHandler_system_off(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Like the other device handlers, this returns at once while the driver is inactive,
            // so nothing is sent to _voxnet.
            if (!_DriverActivated)
            {
                return;
            }

            try
            {
                // The helper gets the shared property's name, a suffix key and the ID-to-name map,
                // and returns the base resource item name. The lookups below depend on that name
                // matching a key filled by FillResourceItemChannelMap.
                string RessourceItemName = HelperFunctions.GetBaseResourceItemNameFromSpName(sharedProperty.Name, "SpNameSuffixSystemOff", _RessourceItemIdToChannelNameMap);

                // Both steps are checked: the name must map to an ID string, and that ID must
                // still be in _Property_ResourceItems. A map entry left over from a removed item
                // is skipped without error.
                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(RessourceItemName) && _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[RessourceItemName]))
                {

                    VoxnetResourceItem RessourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[RessourceItemName]];

                    // The device call takes the item's ResourceItemId, not the ID string used as
                    // the key in the component's list.
                    _voxnet.SystemOff(RessourceItem.ResourceItemId);
                }
            }
            catch (Exception ex)
            {
                // Exceptions go to the debug shared property with a handler prefix instead of
                // being rethrown to whatever raised the shared-property event.
                PrintMessageToDebugSp("SPHandler_system_off Exception: " + ex.Message, true);
            }
        }


        private void SPHandler_room_AmplifierOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!_DriverActivated)
            {
                return;
            }

            try
            {
                // The name is resolved the same way as in SPHandler_system_off, but with this
                // handler's own suffix key.
                string RessourceItemName = HelperFunctions.GetBaseResourceItemNameFromSpName(sharedProperty.Name, "SpNameSuffixRoomAmplifierOnOff", _RessourceItemIdToChannelNameMap);

                if (_RessourceItemChannelNameToChannelIdMap.ContainsKey(RessourceItemName) && _Property_ResourceItems.Contains(_RessourceItemChannelNameToChannelIdMap[RessourceItemName]))
                {

                    VoxnetResourceItem RessourceItem = _Property_ResourceItems[_RessourceItemChannelNameToChannelIdMap[RessourceItemName]];

                    // The item is looked up before the value is checked, and a non-boolean value
                    // is then ignored without any message.
                    if (SydefenValueChecker.IsBoolean(value))
                    {
                        bool bVal = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                        // A true value switches the room on and a false value switches it off,
                        // both with the device-side ResourceItemId.
                        _voxnet.Room_SwitchOnOff(RessourceItem.ResourceItemId, bVal);
                    }
                }
            }
            catch (Exception ex)
            {
                PrintMessageToDebugSp("SPHandler_room_AmplifierOnOff Exception: " + ex.Message, true);
            }
        }

        #endregion
    }
}
