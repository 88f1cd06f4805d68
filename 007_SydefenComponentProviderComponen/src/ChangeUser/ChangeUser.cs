/*
 * Relays credentials between the shared-property network and one client view, and publishes the
 * outcome. A string arriving on SPInCredentials is wrapped in a ChangeUserTCDP and sent only to
 * the client identified by the property's ClientID. When the view model sends back a
 * ChangeUserTCDP, its User and Group values go out on SPOutUserName and SPOutGroupName. Both
 * output properties are created in InitStaticProperties, which must run before
 * DataReceivedFromViewModel can publish on them.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.DataPackets;
using Sydefen.DataPackets.ComponentParams;
using Sydefen.DataPackets.DataDeliveryService;
using Sydefen.DataPackets.DateTimeEdit;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Utils.Conversion;
using System;
using System.ComponentModel.Composition;
using Sydefen.Utils.Util;

namespace Sydefen.ComponentProvider.Components.ChangeUser
{
    [Export(typeof(SydefenComponent))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public sealed class ChangeUserComponentEntry : ChangeUserComponent
    {
        public ChangeUserComponentEntry()
        { }
    }

    public class ChangeUserComponent : SydefenVisibleComponent
    {
        /// <summary>
        /// These output properties are kept for DataReceivedFromViewModel to publish on, and stay
        /// null until InitStaticProperties runs.
        /// </summary>
        private SharedProperty _SPOutUserName;
        private SharedProperty _SPOutGroupName;

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            // This is an input-only registration that accepts string values and routes them to
            // SPInCredentialsReceived.
            SharedProperties.AddSharedProperty(GetID, "SPInCredentials", null, new Type[] { typeof(string) }, SPInCredentialsReceived);

            _SPOutUserName = SharedProperties.AddSharedProperty(GetID, "SPOutUserName", typeof(string));
            _SPOutGroupName = SharedProperties.AddSharedProperty(GetID, "SPOutGroupName", typeof(string));
        }

        public ChangeUserComponent()
        {
            IsLockable = true;
            HasTextColorSp = true;
        }

        private void SPInCredentialsReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                var tmp = SydefenValueConverter.ConvertToStringDotNetType(value);
                // If the conversion yields null, nothing is sent to the view.
                if (tmp != null)
                {
                    SendCredentialsToView(tmp as string, sharedProperty.ClientID);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void SendCredentialsToView(string val, int ClientID)
        {
            // The packet carries the sender's ClientID, so only the view that set the property
            // receives the credentials.
            SendDataToSingleView(new DataPackets.ChangeUserTCDP() { ID = GetID(), ClientID = ClientID, Credentials = val });
        }

        public override void DataReceivedFromViewModel(SydefenDataPacket value)
        {
            // Base handling runs first. Only ChangeUserTCDP packets then publish user and group;
            // other packet types are ignored here.
            base.DataReceivedFromViewModel(value);

            try
            {
                if (value is DataPackets.ChangeUserTCDP cutcdp)
                {
                    // User is published before Group. If the first SendValue throws, the group is
                    // not published and the error is only logged.
                    _SPOutUserName.SendValue(cutcdp.User);
                    _SPOutGroupName.SendValue(cutcdp.Group);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        public override SydefenDataPacket GetActualValue(int ClienId)
        {
            // The reply carries only ID and visibility, so no credentials or user data are
            // replayed to a newly requesting view.
            SydefenDataPacket val = new SydefenDataPacket(ID);

            SetVisibility(val);

            return val;
        }
    }
}
