/*
 * Keeps a configurable list of client-controller channels and a list of touch machine names,
 * exposes each channel as a shared property, and, on the server, sends a packet to the view layer
 * when a channel's shared property receives a value. Static properties are registered first, then
 * one shared property per channel. AfterLoad refreshes the channels against the machine names and
 * copies each shared property's SPID onto its channel, which is what lets incoming values be
 * matched back to channels. Configuration edits arrive through TriggerValue, which routes them to
 * the machine-name or channel handlers.
 */
using System;

using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Component.Definitions.Communication.Context;

using Sydefen.Layer.Communication.Definitions.Defs;
using Sydefen.Layer.Communication.Facade;

using Sydefen.DataPackets;
using Sydefen.Definitions.ClientController;
using System.Diagnostics.Contracts;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Component.Definitions.Communication.SharedPropertyCandidate;
using Sydefen.ComponentModel.Editors.Definitions;
using Sydefen.Definitions.EisTouchLightBar;

namespace Sydefen.ComponentProvider.Components.ClientController
{
    public class ClientControllerComponent : SydefenComponent
    {
        #region static propeties
        public ClientControllerChannelList Channels
        {
            // A direct cast, so a stored value of another type throws here, whereas MachineNames
            // uses 'as' and yields null instead.
            get { return (ClientControllerChannelList)GetValue(nameof(Channels)); }
            set
            {
                SetValue(nameof(Channels), value);
            }
        }

        public EisTouchMachineList MachineNames
        {
            get { return GetValue(nameof(MachineNames)) as EisTouchMachineList; }
            set { SetValue(nameof(MachineNames), value); }
        }

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            AddProperty(nameof(MachineNames), typeof(EisTouchMachineList),
               (ushort)0, new EisTouchMachineList());

            AddProperty(nameof(Channels), typeof(ClientControllerChannelList),
                (ushort)8, new ClientControllerChannelList());
        }
        #endregion

        #region dynamic Properties
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            foreach (ClientControllerChannel channel in Channels.Values)
            {
                // Each channel's Name is the shared property's internal name, which AfterLoad
                // later uses to look the property up again; every channel routes received values
                // to the same SPInChannelReceived handler.
                SharedProperties.AddSharedProperty(new GetComponentIDDelegate(GetID), channel.Name , channel.GetTypeSending(),
                    channel.GetTypeReceiving(), SPInChannelReceived, null);
            }
        }

        public override void AfterLoad()
        {
            base.AfterLoad();
            // The channel list is refreshed against the machine names before SPIDs are copied.
            Channels.UpdateList(MachineNames);

            foreach (ClientControllerChannel channel in Channels.Values)
            {
                SharedProperty sharedProperty = SharedProperties.GetSharedPropertyByInternalName(channel.Name);
                // A channel with no shared property of its name keeps whatever SPID it already
                // had.
                if (sharedProperty != null)
                {
                    channel.SPID = sharedProperty.SPID;
                }
            }
        }
        #endregion

        #region events
        private void SPInChannelReceived(Object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                // On a non-server instance, received values are ignored and nothing is sent.
                if (!AppFunctions.IsServer())
                    return;

                foreach (var channel in Channels.Values)
                {
                    // The received value itself is not forwarded; each channel whose SPID matches
                    // sends its own configured machines and action, so two channels sharing an
                    // SPID produce two packets.
                    if ((channel as ISharedPropertyCandidate).GetSPID() == sharedProperty.SPID)
                    {
                        SendToClient(channel as ClientControllerChannel);
                    }
                }
            }
            catch(Exception exc)
            {
                // Failures are only traced, so the shared-property callback never sees an
                // exception.
                SimpleTrace.DebugError(exc.ToString());
            }
        }

        private void SendToClient(ClientControllerChannel channel)
        {
            ClientControllerPacket packet = new ClientControllerPacket(ID);
            packet.ClientMachineNameList = channel.SelectedClientMachines.GetListOfSelectedUsers();
            packet.Action = channel.Action;

            LayerCommunicationFacade.Singleton.SendCommandToView(packet);
        }
        #endregion

        #region configuration behaviour
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool retVal = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            // The base class gets the first chance at the property; the channel and machine
            // handlers run only if it returns false.
            if (!retVal)
            {
                if (sInternalPropertyName == nameof(Channels))
                {
                    retVal = TriggerChannelsChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName.Equals(nameof(MachineNames)))
                {
                    retVal = TriggerMachineNamesChanged(value, ref errorMessage);
                }
            }
            return retVal;
        }

        public bool TriggerMachineNamesChanged(object value, ref string errMsg)
        {
            bool bRetVal = true;
            try
            {
                // If value is not an EisTouchMachineList, MachineNames becomes null; any exception
                // from this or the list update becomes a false result with its message.
                MachineNames = value as EisTouchMachineList;

                Channels.UpdateList(MachineNames);
            }
            catch (Exception exc)
            {
                bRetVal = false;

                errMsg = exc.Message;
            }
            return bRetVal;
        }

        public bool TriggerChannelsChanged(object value, ref string errorMessage)
        {
            bool retVal = true;
            try
            {
                // Reconciles the registered shared properties from the current Channels to the new
                // list, using the same ID getter and receive callback that InitDynamicProperties
                // registers.
                SharedPropertyCandidateListTrimmer.Trim(GetID, SPInChannelReceived, null, SharedProperties, (ClientControllerChannelList)value, Channels, ComponentCommunicationFacade.Singleton);
            }
            catch (Exception exc)
            {
                retVal = false;
                errorMessage = exc.Message;

                SimpleTrace.DebugError(exc.ToString());
            }
            return retVal;
        }
        #endregion
    }
}
