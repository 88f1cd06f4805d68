/*
 * Applies configuration objects handed to the component. Each Trigger method casts the value,
 * stores it in a _Property_ field and links the other lists to it. On failure it leaves
 * returnValue false and copies the exception message into ErrorMessage. Updates to users and
 * clients get old-to-new rename maps from the trimmers and rewrite the names held in
 * access-control entries and users. The channel map is then rebuilt. The
 * SetDynamicSharedProperties methods pass the new lists to trimmer classes together with the
 * handlers from the other part of the class.
 */
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.MqttBridge;
using Sydefen.Definitions.MqttBroker;
using Sydefen.Definitions.MqttClient;
using System;
using System.Collections.Generic;
using Sydefen.Utils.Mqtt;
using Sydefen.Utils;
using Sydefen.Utils.Conversion;

namespace Sydefen.ComponentProvider.Components.MqttBroker
{
    public partial class MqttBrokerComponent
    { 
        /// <summary>
        /// Returns the trimmer's result. The new list goes only to the trimmer, and
        /// _Property_Profiles itself is not replaced here. The channel list is then pointed at the
        /// profile list.
        /// </summary>
        private bool TriggerProfiles(object Value, ref string ErrorMessage)
        {
            bool returnValue = false;
            try
            {
                DeviceProfileList tmpList = (DeviceProfileList)Value;

                returnValue = SetDynamicSharedPropertiesProfiles(tmpList);

                _Property_Channels._Profiles = _Property_Profiles;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return returnValue;
        }

        /// <summary>
        /// Returns true whenever no exception escapes, even if the trimmer reported false. Users
        /// are stored and linked to clients and the access-control list before the ACL strings are
        /// renamed.
        /// </summary>
        private bool TriggerUsers(object Value, ref string ErrorMessage)
        {
            bool returnValue = false;
            try
            {
                MqttUserList tmpList = (MqttUserList)Value;

                Dictionary<string, string> userRenamings;
                returnValue = SetDynamicSharedPropertiesUsers(tmpList, out userRenamings);

                _Property_Users = (MqttUserList)Value;
                _Property_Users.Clients = _Property_Clients;
                _Property_ClientAccessControlList.Users = _Property_Users;
                ConfigValuesStore("Users", _Property_Users);

                // Rewrites both permission strings so that users renamed in this update keep their
                // publish and subscribe rights.
                foreach(MqttClientAccessControlChannel channel in _Property_ClientAccessControlList.Values)
                {
                    channel.UsersPublishAllowed = RenameUsers(channel, channel.UsersPublishAllowed, userRenamings);
                    channel.UsersSubscribeAllowed = RenameUsers(channel, channel.UsersSubscribeAllowed, userRenamings);
                }

                FillChannelMap();

                returnValue = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return returnValue;
        }

        /// <summary>
        /// Maps each user from the ACL string through userRenamings, old name to new, and keeps
        /// names without an entry. The result is joined with UserSeperator. For example, "a", "b"
        /// with {a→x} gives "x", "b".
        /// </summary>
        private string RenameUsers(MqttClientAccessControlChannel aclChannel, string usersString, Dictionary<string, string> userRenamings)
        {
            List<string> tmpUsers = new List<string>();

            foreach (string user in aclChannel.GetUsers(usersString))
            {
                if (userRenamings.ContainsKey(user))
                {
                    tmpUsers.Add(userRenamings[user]);
                }
                else
                {
                    tmpUsers.Add(user);
                }
            }

            return string.Join(MiscValues.UserSeperator.ToString(), tmpUsers);
        }

        private string RenameClients(MqttUser userChannel, Dictionary<string, string> clientRenamings)
        {
            List<string> tmpClients = new List<string>();

            foreach (string client in userChannel.GetClients())
            {
                if (clientRenamings.ContainsKey(client))
                {
                    tmpClients.Add(clientRenamings[client]);
                }
                else
                {
                    tmpClients.Add(client);
                }
            }

            return string.Join(MiscValues.ClientSeperator.ToString(), tmpClients);
        }

        /// <summary>
        /// Replaces the whole access-control list, links it to the current users and persists it.
        /// </summary>
        private bool TriggerClientAccessControl(object Value, ref string ErrorMessage)
        {
            bool returnValue = false;
            try
            {
                _Property_ClientAccessControlList = (MqttClientAccessControlChannelList)Value;
                _Property_ClientAccessControlList.Users = _Property_Users;
                ConfigValuesStore("ClientAccessControl", _Property_ClientAccessControlList);
                returnValue = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return returnValue;
        }

        /// <summary>
        /// The trimmer's out map holds the client renamings, although the local is named
        /// userRenamings. Each user's client list is rewritten with it before FillChannelMap.
        /// </summary>
        private bool TriggerClients(object Value, ref string ErrorMessage)
        {
            bool returnValue = false;
            try
            {
                MqttBrokerClientList tmpList = (MqttBrokerClientList)Value;

                Dictionary<string, string> userRenamings;
                returnValue = SetDynamicSharedPropertiesClients(tmpList, out userRenamings);
                _Property_Channels.Clients = _Property_Clients;
                _Property_Users.Clients = _Property_Clients;


                foreach (MqttUser userChannel in _Property_Users.Values)
                {
                    userChannel.Clients = RenameClients(userChannel, userRenamings);
                }

                FillChannelMap();

                returnValue = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return returnValue;
        }

        /// <summary>
        /// After the trimmer runs, the channel list is linked to the clients and profiles again and
        /// the map is rebuilt, so topic lookups in the handlers see the new channels.
        /// </summary>
        private bool TriggerChannelsChanged(object Value, ref string ErrorMessage)
        {
            bool returnValue = false;
            try
            {
                MqttBrokerChannelList tmpList = (MqttBrokerChannelList)Value;

                returnValue = SetDynamicSharedProperties(tmpList);
                _Property_Channels.Clients = _Property_Clients;
                _Property_Channels._Profiles = _Property_Profiles;
                FillChannelMap();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return returnValue;
        }

        private bool TriggerBridgeChannelsChanged(object Value, ref string ErrorMessage)
        {
            bool returnValue = false;
            try
            {
                MqttBridgeChannelList tmpList = (MqttBridgeChannelList)Value;
                _Property_BridgeChannels = tmpList;
                returnValue = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return returnValue;
        }

        /// <summary>
        /// The map is created beforehand, so callers still have an empty map if Trim throws before
        /// assigning one.
        /// </summary>
        private bool SetDynamicSharedPropertiesUsers(MqttUserList newList, out Dictionary<string, string> userRenamings)
        {
            bool success = true;
            userRenamings = new Dictionary<string, string>();
            try
            {
                MqttBrokerUsersSharedPropertyCandidateListTrimmer.Trim(
                        GetID, SharedProperties, SPHandler_ResetMessageCountUser, SPHandler_ResetUserQuota,
                        newList, _Property_Users, ComponentCommunicationFacade.Singleton, out userRenamings);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                success = false;
            }

            return success;
        }

        private bool SetDynamicSharedPropertiesClients(MqttBrokerClientList newList, out Dictionary<string, string> userRenamings)
        {
            bool success = true;
            userRenamings = new Dictionary<string, string>();
            try
            {
                MqttBrokerClientsSharedPropertyCandidateListTrimmer.Trim(
                        GetID, SharedProperties, SPHandler_ResetMessageCountClient,
                        newList, _Property_Clients, ComponentCommunicationFacade.Singleton, out userRenamings);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                success = false;
            }

            return success;
        }

        private bool SetDynamicSharedPropertiesProfiles(DeviceProfileList newList)
        {
            bool success = true;
            try
            {
                ProfilesSharedPropertyCandidateListTrimmer.Trim(
                        GetID, SharedProperties, SpHandler_FieldValueReceived,
                        newList, _Property_Profiles, _Property_Channels, ComponentCommunicationFacade.Singleton);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Wires the value, payload, field and trigger handlers from the shared-property part to
        /// the channels' properties.
        /// </summary>
        private bool SetDynamicSharedProperties(MqttBrokerChannelList newList)
        {
            bool success = true;
            try
            {
                MqttBrokerChannelSharedPropertyCandidateListTrimmer.Trim(
                        GetID, SharedProperties, SpHandler_EncodedValueReceived, SpHandler_RawPayloadReceived, SpHandler_FieldValueReceived, SpHandler_TriggerFieldDownlink,
                        newList, _Property_Channels, _Property_Profiles, ComponentCommunicationFacade.Singleton);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                success = false;
            }

            return success;
        }

        public bool TriggerBrokerConnection(object Value, ref string ErrorMessage)
        {
            bool returnValue = false;
            try
            {
                _Property_BrokerConnection = (MqttBrokerConnectionConfig)Value;
                returnValue = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return returnValue;
        }

        public bool TriggerClientConnection(object Value, ref string ErrorMessage)
        {
            bool returnValue = false;
            try
            {
                _Property_ClientConnection = (MqttClientConnectionConfig)Value;
                returnValue = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return returnValue;
        }


        /// <summary>
        /// DriverActivated is the flag that the shared-property handlers check before doing
        /// anything.
        /// </summary>
        private bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            bool returnValue = false;
            try
            {
                _Property_DriverOnOff = Convert.ToBoolean(Value);
                DriverActivated = _Property_DriverOnOff;
                returnValue = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return returnValue;
        }
    }
}
