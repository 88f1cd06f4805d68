/*
 * Hosts a visible, lockable component whose configured channel list is published as shared
 * properties, alongside a view-model container kept as data config. InitDynamicProperties
 * registers one shared property per channel, and AfterLoad re-links each channel to its property's
 * SPID by internal name. When a new "Channels" value is triggered,
 * MakroPanelChannelSharedPropertyTrimmer reconciles it against the current Channels list: it adds,
 * removes or renames shared properties and updates that list in place. The component also reports
 * itself as a connection component and builds its data-point table through
 * MakroPanelConnectionComponentInfoCreator.
 */
using System;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Lists;
using Sydefen.Definitions.HttpListener;
using Sydefen.Definitions.MakroPanel;

namespace Sydefen.ComponentProvider.Components.MakroPanel
{
    public class MakroPanelComponent : SydefenVisibleComponent, IViewModelContainer
    {
        public MakroPanelComponent()
            : base()
        {
            this.IsLockable = true;
        }

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            // Both properties start with empty instances, so Channels.Values and Container can be
            // read before any configuration is applied.
            base.AddProperty("Channels", typeof(MakroPanelChannelList), (ushort)PROPERTY_TYPE.NORMAL, new MakroPanelChannelList());
            base.AddProperty("Container", typeof(ViewModelContainer), (ushort)PROPERTY_TYPE.DATA_CONFIG, new ViewModelContainer());
            // The macro container ID is taken from AutoIncrementID here and again in TurnOn, so it
            // follows whatever the base counter holds at each of those points.
            base.MakroContainerAutoID = base.AutoIncrementID;
        }

        public MakroPanelChannelList Channels
        {
            get
            {
                return (MakroPanelChannelList)base.GetValue("Channels");
            }

            set
            {
                base.SetValue("Channels", value);
            }
        }

        public ViewModelContainer Container
        {
            get
            {
                return (ViewModelContainer)base.GetValue("Container");
            }

            set
            {
                base.SetValue("Container", value);
            }
        }

        public override void AfterLoad()
        {
            base.AfterLoad();

            // A channel with no matching shared property keeps its previous SPID; only channels
            // found by internal name are updated.
            foreach (var chan in Channels.Values)
            {
                var spsearch = base.SharedProperties.GetSharedPropertyByInternalName(chan.Name);
                if (spsearch != null)
                {
                    chan.SPID = spsearch.SPID;
                }
            }
        }

        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            // Channel types other than the three handled here get no shared property at all.
            foreach (var chan in Channels.Values)
            {
                if (chan.ChannelType == ChannelTypeEnum.ClientToComponent)
                {
                    // Client-to-component channels take their send and receive types from the
                    // channel and deliver incoming values to SPInChannelReceived.
                    base.SharedProperties.AddSharedProperty(base.GetID, chan.Name, chan.GetTypeSending(), chan.GetTypeReceiving(), SPInChannelReceived, null, false, true);
                }
                else if (chan.ChannelType == ChannelTypeEnum.ComponentToClient)
                {
                    // Component-to-client channels are registered send-only, without receive types
                    // or a receive callback.
                    base.SharedProperties.AddSharedProperty(base.GetID, chan.Name, chan.GetTypeSending(), null, false);
                }
                else if (chan.ChannelType == ChannelTypeEnum.ClientComponentBidirectional)
                {
                    // Bidirectional channels are registered with object as both send and receive
                    // type, unlike the other directions, which use the channel's own types.
                    base.SharedProperties.AddSharedProperty(base.GetID, chan.Name, typeof(object), new Type[] { typeof(object) }, SPInChannelReceived, null, false, true);
                }
            }
        }

        public override void TurnOn()
        {
            base.TurnOn();
            base.MakroContainerAutoID = base.AutoIncrementID;
        }

        private void SPInChannelReceived(object value, DateTime TimeStamp, SharedProperty sp)
        {
        }

        public override Boolean TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            // The base call always runs first, but for "Channels" its result is replaced by the
            // channel reconciliation result. As a result, a base failure is not reported when the
            // trim succeeds.
            var base_result = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (sInternalPropertyName.Equals("Channels"))
            {
                base_result = TriggerChannelsValue(value, ref errorMessage);
            }

            return base_result;
        }

        private Boolean TriggerChannelsValue(object value, ref String errMsg)
        {
            var bOK = true;
            try
            {
                var newcl = value as MakroPanelChannelList;
                if (newcl != null)
                {
                    // Trim receives the current Channels list as the old list and modifies it
                    // directly. It is given SPInChannelReceived as the receive callback and no
                    // request callback. A value that is not a MakroPanelChannelList is silently
                    // accepted and returns true.
                    MakroPanelChannelSharedPropertyTrimmer.Trim(this.GetID, this.SPInChannelReceived, null, this.SharedProperties, newcl, this.Channels, ComponentCommunicationFacade.Singleton);
                }
            }
            catch (Exception ex)
            {
                bOK = false;
                // The exception message is returned to the caller through errMsg, while the full
                // exception text goes to the trace.
                errMsg = ex.Message;
                Definitions.SimpleTrace.Error(ex.ToString());
            }

            return bOK;
        }

        public override void OnSave()
        {
            base.OnSave();
        }

        // Is used for creation of a connection component
        public override Boolean IsConnection()
        {
            return true;
        }
        // Is used for creation of a connection component
        public override Boolean ShowInDataPointListWindow()
        {
            return true;
        }

        public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
        {
            return MakroPanelConnectionComponentInfoCreator.Create(this, lst);
        }
    }
}
