/*
 * Reads volume levels from a Bose system and publishes one value per configured channel each time
 * the trigger shared property receives a value. InitStaticProperties registers the Channels and IP
 * Address properties and the trigger. InitDynamicProperties adds one shared property per channel,
 * named after the channel, and AfterLoad looks each one up by that name to store its SPID on the
 * channel. The connection object is only created in Init, which runs from
 * SendValuesAfterAllComponentsAreTurnedOn. The trigger handler checks that connection, reconnects
 * with the current IP when the check fails, and then reads every channel.
 */
using Sydefen.Component.Definitions;
using Sydefen.Definitions;
using Sydefen.Component.Definitions.Communication;
using System;
using Sydefen.Utils.Conversion;
using Sydefen.Definitions.BoseVolumeCheck;
using Sydefen.ComponentUtils.BOSE;

namespace Sydefen.ComponentProvider.Components.BoseVolumeCheck
{
    public class BoseVolumeCheckComponent : SydefenVisibleComponent
    {
        /// <summary>
        /// Set in InitStaticProperties; the handler ignores the incoming value, so any value sent
        /// here only starts a read of all channels.
        /// </summary>
        public SharedProperty SPInTrigger { get; set; }
        #region Properties
        /// <summary>
        /// The key "IP Address" also appears in AddProperty and in the TriggerValue switch, so all
        /// three must be renamed together.
        /// </summary>
        public string _Property_IP
        {
            get { return (string)GetValue("IP Address"); }
            set { SetValue("IP Address", value); }
        }
        /// <summary>
        /// The key "Channels" is shared the same way with AddProperty and TriggerValue.
        /// </summary>
        public BoseVolumeCheckChannelList _Property_Channels
        {
            get { return (BoseVolumeCheckChannelList)GetValue("Channels"); }
            set { SetValue("Channels", value); }
        }
        #endregion


        #region Init / AfterLoad / Dispose
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            // Defaults to an empty list, so a trigger reads nothing until channels are configured.
            AddProperty("Channels", typeof(BoseVolumeCheckChannelList), CATEGORY_PROPERTIES_MAIN, new BoseVolumeCheckChannelList());
            AddProperty("IP Address", typeof(string), CATEGORY_PROPERTIES_MAIN, "127.0.0.1");

            SPInTrigger = SharedProperties.AddSharedProperty(GetID, "BoseVolumeCheck_SP_Trigger", new Type[] { typeof(object) }, SPHandler_Trigger);
        }

        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            // Init creates the connection here, after all components are on, and the trigger
            // handler depends on it.
            Init();
        }

        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            foreach (BoseVolumeCheckChannel chan in _Property_Channels.Values)
            {
                // The channel's Name becomes the internal name of its shared property, and
                // AfterLoad uses that name to find it again.
                SharedProperties.AddSharedProperty(GetID, chan.Name, chan.GetTypeSending(), chan.GetTypeReceiving());
            }
        }

        public override void AfterLoad()
        {
            base.AfterLoad();

            foreach (BoseVolumeCheckChannel chan in _Property_Channels.Values)
            {
                // Resolves the SPID that the trigger handler sends to; when no property is found,
                // chan.SPID is left as it was.
                Sydefen.Component.Definitions.Communication.SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(chan.Name);
                if (sp != null)
                    chan.SPID = sp.SPID;

            }
        }
        public override void Dispose()
        {
            base.Dispose();

            // The connection exists only once Init has run, so a component disposed before then
            // has nothing to close.
            if(_BoseConnection != null)
            {
                _BoseConnection.Close();
            }
        }
        #endregion

        #region Working State Implementation
        /// <summary>
        /// No connection work happens here; the connection lives from Init until Dispose.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();
        }

        public override void TurnOff()
        {
            base.TurnOff();
        }
        #endregion

        #region Shared Property Handling
        private void SPHandler_Trigger(object value, DateTime timestamp, Sydefen.Component.Definitions.Communication.SharedProperty sharedProperty)
        {
            try
            {
                // Passed by ref and overwritten by each successful GetVolume before it is sent, so
                // a failed read never resends a stale level.
                double volume = 0;
                string error = "";
                // The existing connection is probed first, and Init is re-run only when the probe
                // fails. An IP changed through TriggerIPChanged is therefore used only at the next
                // failed check.
                bool bSuccess = _BoseConnection.CheckConnection(ref error);

                if(!bSuccess)
                {
                    bSuccess = _BoseConnection.Init(_Property_IP, ref error);
                    if (!bSuccess)
                    {
                        Sydefen.Definitions.SimpleTrace.Error("BoseVolumeCheck - Error reconnecting to BOSE System (" + _Property_IP + ")");
                    }
                }

                // If the reconnect also failed, this trigger reads no channels; the next trigger
                // tries again.
                if(bSuccess)
                {
                    foreach (BoseVolumeCheckChannel chan in _Property_Channels.Values)
                    {
                        // A failed read is logged per channel, and the loop goes on with the
                        // remaining channels.
                        bool bSuccessVolume = _BoseConnection.GetVolume(chan.SlotNumber, chan.ChannelNumber, ref volume, ref error);
                        if (bSuccessVolume)
                        {
                            SharedProperty sp = SharedProperties.GetSharedProperty(chan.SPID);
                            // If no shared property is found for the channel's SPID, the volume is
                            // dropped without a log entry.
                            if (sp != null)
                            {
                                sp.SendValue(volume);
                            }
                        }
                        else
                        {
                            Sydefen.Definitions.SimpleTrace.Error("BoseVolumeCheck - Error reading volume of slot " + chan.SlotNumber + " / Channel " + chan.ChannelNumber + ": " + error);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error("BoseVolumeCheck - Error on trigger volume request: " + ex.ToString());
            }
        }
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            // The base class handles its own properties first; only when it returns false are
            // Channels and IP Address tried here, and any other name keeps the base result.
            bool bSuccess = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (bSuccess == false)
            {
                switch (sInternalPropertyName)
                {
                    case "Channels":
                        {
                            bSuccess = TriggerChannelsChanged(value, ref errorMessage);
                            break;
                        }
                    case "IP Address":
                        {
                            bSuccess = TriggerIPChanged(value, ref errorMessage);
                            break;
                        }
                }
            }

            return bSuccess;
        }
        #endregion

        #region Input Triggers Methods
        public bool TriggerChannelsChanged(object value, ref string ErrorMessage)
        {
            bool bTriggered = false;

            try
            {
                // A value of any other type throws InvalidCastException, which the catch turns
                // into a false result carrying the exception message.
                BoseVolumeCheckChannelList lst = (BoseVolumeCheckChannelList)value;

                // lockOutputList is used only here, so only concurrent channel-list updates are
                // serialized against each other.
                lock (lockOutputList)
                {
                    // The trimmer receives both the incoming list and the current
                    // _Property_Channels together with the component's shared properties.
                    Sydefen.Component.Definitions.SharedPropertyCandidateListTrimmer.Trim(GetID,
                                                                              null,
                                                                              null,
                                                                              SharedProperties,
                                                                              lst,
                                                                              _Property_Channels,
                                                                              Sydefen.Component.Definitions.Communication.ComponentCommunicationFacade.Singleton);
                }

             
                bTriggered = true;
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bTriggered;
        }

        public bool TriggerIPChanged(object value, ref string ErrorMessage)
        {
            bool bTriggered = false;

            try
            {
                // A non-string value leaves the IP unchanged but still reports success. The open
                // connection is not re-initialized; the new address takes effect at the next
                // reconnect in the trigger handler.
                if (Sydefen.Utils.Conversion.SydefenValueChecker.IsString(value))
                {
                    _Property_IP = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                }

                bTriggered = true;
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bTriggered;
        }
        #endregion

        #region Helper Methods
        private void Init()
        {
            string error = "";
            // The new protocol object is kept even when Init fails, so the trigger handler's
            // CheckConnection/Init path can retry later.
            _BoseConnection = new BoseControlSpaceProtocol();
            if(!_BoseConnection.Init(_Property_IP, ref error))
            {
                Sydefen.Definitions.SimpleTrace.Error("Error initiating BoseVolumeChecker");
            }
        }
        #endregion

        #region Fields
        private object lockOutputList = new object();
        private BoseControlSpaceProtocol _BoseConnection;
        #endregion
    }
}
