using System;
using Sydefen.Definitions.ConsumptionValueStorage;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.ClientController
{
    /// <summary>
    /// A channel of the client controller: any value on its shared property makes the chosen
    /// client machines do its action.
    /// </summary>
    [Serializable]
    public class ClientControllerChannel : SharedPropertyCandidateEntry
    {
        /// <summary>
        /// Key of the channel in its list; stays when the channel is renamed.
        /// </summary>
        public int ID { get; set; }

        public ClientControllerAction Action { get; set; }

        /// <summary>
        /// The client machines, each marked whether the channel addresses it.
        /// </summary>
        public SelectedUserList SelectedClientMachines { get; set; } = new SelectedUserList();

        public override object GetIdentifier()
        {
            return ID.ToString();
        }

        public override void CopyFrom(ISharedPropertyCandidate isc)
        {
            ClientControllerChannel other = (ClientControllerChannel)isc;
            ID = other.ID;
            Name = other.Name;
            Action = other.Action;
            SelectedClientMachines = other.SelectedClientMachines;
            SPID = other.SPID;
        }

        public override Type GetTypeSending()
        {
            return null;
        }

        /// <summary>
        /// Any value triggers the action.
        /// </summary>
        public override Type[] GetTypeReceiving()
        {
            return new Type[] { typeof(object) };
        }
    }
}
