using System;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.DataPackets;
using System.Collections.Generic;
using Sydefen.Definitions;
using Sydefen.Definitions.BacNet;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.IDs;
using Sydefen.Utils.Conversion;

namespace Sydefen.ComponentProvider.Components.BACnetClientDisplay
{
    /// <summary>
    /// A component to display BACnet client data
    /// </summary>
    public class BACnetClientDisplayComponent : SydefenVisibleComponent
    {
        /// <summary>
        /// Last data received, kept so GetActualValue can replay it to a view that connects later.
        /// </summary>
        BACnetClientToDisplayData _LastReceivedBACnetClientToDisplayData = null;
        bool? _LastReceivedLockUsage = null;

        SharedProperty _SPInOutClient { get; set; }

        public BACnetClientDisplayComponent()
        {
            IsLockable = true;
        }

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            //Received Shared Properties
            _SPInOutClient = SharedProperties.AddSharedProperty(GetID, "BACnetClient", typeof(BACnetClientToDisplayData), new Type[] { typeof(BACnetClientToDisplayData) },SPHandler_Client, null, true);
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool result = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            return result;
        }

        private void SPHandler_LockUsage(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                _LastReceivedLockUsage = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                SendLockUsageStateToViewModel(_LastReceivedLockUsage.Value); //Send lock command to view and ViewModel
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void SPHandler_Client(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            BACnetClientToDisplayData Data = null;
            try
            {
                // A value of another type throws here and is only logged.
                Data = (BACnetClientToDisplayData)value;
                if (Data != null)
                {
                    // Tags the data with the shared property's client so the packet reaches that
                    // client's view.
                    Data.ClientID = sharedProperty.ClientID;

                    //Prevent loop
                    if(Data.Sender == BACnetClientDataSender.Component)
                        SendDataToViewModel(Data);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Initial value for a view: the last data plus the lock state if known. Returns null until
        /// data has been received once, since PrepareDataPacket needs it.
        /// </summary>
        public override SydefenDataPacket GetActualValue(int ClientId)
        {
            try
            {
                BACnetClientDisplayTCDP pck = PrepareDataPacket(_LastReceivedBACnetClientToDisplayData);
                pck.IsGetLVRequest = true;

                // The lock state is only included once one has been received.
                if (_LastReceivedLockUsage != null)
                {
                    pck.LockUsage = _LastReceivedLockUsage.Value;
                }

                SetVisibility(pck);

                return pck;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            return null;
        }

        private void SendDataToViewModel(BACnetClientToDisplayData data)
        {
            try
            {
                _LastReceivedBACnetClientToDisplayData = data;

                BACnetClientDisplayTCDP pck = PrepareDataPacket(data);
                pck.Data.TestText = data.TestText;

                // Null marks the lock state as not included. It is sent separately by
                // SendLockUsageStateToViewModel.
                pck.LockUsage = null;

                SendDataToView(pck);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Update the Locked-State in the ViewModel
        /// Sends a new DataPacket only containing LockUsage.
        /// If true, ViewModel should prevent View changes from Main Client
        /// If false, ViewModel should allow View changes from Main Client
        /// </summary>
        /// <param name="LockUsageState">True or False </param>
        private void SendLockUsageStateToViewModel(Boolean? LockUsageState)
        {
            try
            {
                //Send pck
                BACnetClientDisplayTCDP pckLock = new BACnetClientDisplayTCDP(ID);
                pckLock.LockUsage = LockUsageState;
                // Null data makes this a lock-only packet.
                pckLock.Data = null;
                SendDataToView(pckLock);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Prepare an DataPacket to send to the View. Because LockUsage is set in different places, it is not included here.
        /// </summary>
        /// <param name="data">Data send by SharedProperty</param>
        BACnetClientDisplayTCDP PrepareDataPacket(BACnetClientToDisplayData data)
        {
            BACnetClientDisplayTCDP pck = new BACnetClientDisplayTCDP(ID);
            pck.ClientID = data.ClientID;

            pck.Data.TestText = data.TestText;

            return pck;

        }

        public override void DataReceivedFromViewModel(SydefenDataPacket value)
        {
            if (value is BACnetClientDisplayTCDP)
            {
                SendDataToCalendarComponent((BACnetClientDisplayTCDP)value);
            }
        }

        /// <summary>
        /// Put the data received from the ViewModel to SharedProperty and thus to "anyone" in the system who is listening...
        /// </summary>
        /// <param name="value">Data from ViewModel</param>
        private void SendDataToCalendarComponent(BACnetClientDisplayTCDP value)
        {
            try
            {
                BACnetClientToDisplayData SendData = new BACnetClientToDisplayData();
                SendData.ClientID = value.ClientID;
                SendData.TestText = value.Data?.TestText;
                // Marked as Client so SPHandler_Client ignores it when it returns through the
                // shared property.
                SendData.Sender = BACnetClientDataSender.Client;

                _SPInOutClient.SendValue(SendData);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
    }
}
