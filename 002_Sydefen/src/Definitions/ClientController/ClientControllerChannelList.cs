using Sydefen.Definitions.Common;
using System;
using System.Collections.Generic;
using Sydefen.Definitions.ConsumptionValueStorage;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.ClientController
{
    /// <summary>
    /// The channels of a client controller, by their ID as text, and the client machines they can
    /// address.
    /// </summary>
    [Serializable]
    public class ClientControllerChannelList : SharedPropertyCandidateDictionary<ClientControllerChannel>
    {
        /// <summary>
        /// Names the editor must not give to a channel (names of the component's other properties).
        /// </summary>
        public StringList UnallowedNames { get; set; } = new StringList();

        /// <summary>
        /// The client machines known to the project.
        /// </summary>
        public List<string> MachineNameList { get; set; } = new List<string>();

        /// <summary>
        /// Takes the known machines and brings each channel's machine choice in line with them:
        /// machines no longer known are dropped, new ones are added unchosen.
        /// </summary>
        public void UpdateList(List<string> machineNames)
        {
            MachineNameList = machineNames == null ? new List<string>() : new List<string>(machineNames);
            foreach (ClientControllerChannel channel in Values)
            {
                SelectedUserList machines = channel.SelectedClientMachines ?? new SelectedUserList();
                machines.RemoveAll(m => !MachineNameList.Contains(m.UserName));
                foreach (string name in MachineNameList)
                {
                    if (!machines.IsUserInList(name))
                    {
                        machines.Add(new SelectedUser { UserName = name, Selected = false });
                    }
                }
                channel.SelectedClientMachines = machines;
            }
        }
    }
}
