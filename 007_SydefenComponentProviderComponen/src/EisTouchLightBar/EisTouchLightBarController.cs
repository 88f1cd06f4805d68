/*
 * Runs a component that holds a list of light-bar channels and a list of machine names as
 * properties. It gives each channel a shared property, and on the server it turns a value arriving
 * on one of those shared properties into an RGB packet for the view. InitStaticProperties
 * registers the two lists. InitDynamicProperties creates one shared property per channel.
 * AfterLoad updates the channels against the machine names and copies each channel's
 * shared-property SPID into the channel, which the receive handler needs in order to match
 * incoming values. Later edits arrive through TriggerValue, which either reconciles a new channel
 * list with the existing shared properties or applies new machine names.
 */
using System;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.Export;
using Sydefen.ComponentUtils.Export;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.EisTouchLightBar;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Layer.Communication.Facade;
using Sydefen.Resources;

namespace Sydefen.ComponentProvider.Components.EisTouchLightBar
{
    public class EisTouchLightBarController : SydefenComponent
    {
        public TouchLightBarChannelList Channels
        {
            // This is a direct cast, so a stored value of another type throws here, whereas
            // MachineNames uses as and yields null.
            get { return (TouchLightBarChannelList)GetValue("Channels"); }
            set { SetValue("Channels", value); }
        }

        public EisTouchMachineList MachineNames
        {
            get { return GetValue("MachineNames") as EisTouchMachineList; }
            set { SetValue("MachineNames", value); }
        }

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            AddProperty("MachineNames",
                typeof(EisTouchMachineList),
                0,
                new EisTouchMachineList()
                );

            AddProperty("Channels",
              typeof(TouchLightBarChannelList),
              8,
              new TouchLightBarChannelList()
              );
        }

        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();
            // Every channel gets a shared property named after the channel, typed by the channel,
            // and routed to the same handler, so the handler can tell channels apart only by SPID.
            foreach (TouchLightBarChannel currentChannel in Channels.Values)
            {
                SharedProperties.AddSharedProperty(new GetComponentIDDelegate(this.GetID),
                  currentChannel.Name,
                  currentChannel.GetTypeSending(),
                  currentChannel.GetTypeReceiving(),
                  ReceivedValueFromCommunicationFrameworkHandler_SPIn_Channel,
                  null,
                  false,
                  IsSPGroupEnum.WorkingGroup);
            }
        }

        public override void AfterLoad()
        {
            base.AfterLoad();

            // The channels are updated against the loaded machine names before the SPIDs are
            // copied.
            Channels.UpdateList(MachineNames);
            foreach (TouchLightBarChannel currentChannel in Channels.Values)
            {
                SharedProperty FoundSharedProperty = this.SharedProperties.GetSharedPropertyByInternalName(currentChannel.Name);
                // A channel with no shared property of its name keeps its current SPID, so
                // incoming values are matched to it only if that SPID happens to fit.
                if (FoundSharedProperty != null)
                {
                    currentChannel.SPID = FoundSharedProperty.SPID;
                }
            }
        }


        private void ReceivedValueFromCommunicationFrameworkHandler_SPIn_Channel(Object value,
                                                                                  DateTime timestamp,
                                                                                  SharedProperty sharedProperty)
        {
            try
            {
                // Clients ignore incoming values, and only the server forwards them to the view.
                if (AppFunctions.IsServer() == false)
                {
                    return;
                }

                // Each channel whose SPID equals the sending shared property's SPID gets a packet.
                // Exceptions are logged and swallowed, so none reaches the communication framework
                // that called the handler.
                foreach (TouchLightBarChannel tlChannel in Channels.Values)
                {
                    if (((ISharedPropertyCandidate)tlChannel).GetSPID() == sharedProperty.SPID)
                    {
                        SendToClient(tlChannel);
                    }
                }
            }
            catch (Exception Ex)
            {
                SimpleTrace.DebugError(Ex.ToString());
            }

        }

        private void SendToClient(TouchLightBarChannel channel)
        {

            // The received value itself is not sent. The packet carries the component ID, the
            // channel's selected client machines, and the channel's configured colour as three
            // bytes in R, G, B order.
            EisTouchRgbPacket EisRGBPacket = new EisTouchRgbPacket(this.ID);
            EisRGBPacket.ClientMachineNameList = channel.SelectedClientMachines.GetListOfSelectedUsers();

            EisRGBPacket.RGB = new byte[] { channel.ChannelColor.R, channel.ChannelColor.G, channel.ChannelColor.B };

            LayerCommunicationFacade.Singleton.SendCommandToView(EisRGBPacket);
        }


        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            // Default
            bool success = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            // if base out false, trigger myself
            if (!success)
            {
                // These names are checked only when the base class did not handle the property.
                // Both comparisons are ordinal, and any other name keeps the base result.
                if (sInternalPropertyName == "Channels")
                {
                    success = TriggerChannelsChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName.Equals("MachineNames"))
                {
                    success = TriggerMachineNamesChanged(value, ref errorMessage);
                }
            }
            return success;
        }

        public bool TriggerMachineNamesChanged(object value, ref string errMsg)
        {
            bool bSuccess = true;

            try
            {
                // Because of as, a value of another type becomes null before it reaches
                // UpdateList. Any exception comes back as false with its message in errMsg.
                this.MachineNames = value as EisTouchMachineList;
                this.Channels.UpdateList(this.MachineNames);
            }
            catch (Exception Ex)
            {


                bSuccess = false;
                errMsg = Ex.Message;
            }
            

            return bSuccess;
        }

        public bool TriggerChannelsChanged(object value, ref string errorMessage)
        {
            bool bSuccess = true;

            try
            {
                // The new list is the first list argument, and the current Channels object is
                // passed as the old list instead of being replaced. The same receive handler as in
                // InitDynamicProperties is passed along. A value that is not a
                // TouchLightBarChannelList fails the cast, and that exception is caught below like
                // the others.
                SharedPropertyCandidateListTrimmer.Trim(new GetComponentIDDelegate(this.GetID),
                  ReceivedValueFromCommunicationFrameworkHandler_SPIn_Channel,
                  null,
                  this.SharedProperties,
                  (TouchLightBarChannelList)value,
                  this.Channels,
                  ComponentCommunicationFacade.Singleton);
            }
            catch (Exception Ex)
            {
                bSuccess = false;
                errorMessage = Ex.Message;
                SimpleTrace.DebugError(Ex.ToString());
            }

            return bSuccess;
        }
    }
}
