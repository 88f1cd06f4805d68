using System;
using System.Collections.Generic;
using Sydefen.Definitions.ConsumptionValueStorage;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.EisTouchLightBar
{
    /// <summary>
    /// The channels of a light bar controller, by their ID as text.
    /// </summary>
    [Serializable]
    public class TouchLightBarChannelList : SharedPropertyCandidateDictionary<TouchLightBarChannel>
    {
        /// <summary>
        /// Brings each channel's machine choice in line with the known client machines: machines
        /// no longer known are dropped, new ones are added unchosen.
        /// </summary>
        public void UpdateList(List<string> machineNames)
        {
            List<string> known = machineNames ?? new List<string>();
            foreach (TouchLightBarChannel channel in Values)
            {
                SelectedUserList machines = channel.SelectedClientMachines ?? new SelectedUserList();
                machines.RemoveAll(m => !known.Contains(m.UserName));
                foreach (string name in known)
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
