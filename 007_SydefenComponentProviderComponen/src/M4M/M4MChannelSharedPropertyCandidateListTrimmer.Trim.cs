using System;
using System.Collections.Generic;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.ComponentProvider.Components.M4M
{
    /// <summary>
    /// The trimmer's entry point, as the component calls it when its meter list changes: meters
    /// found in both lists keep their points (renamed with the meter), a removed meter's points
    /// leave the bag, and a new meter gets its "#CHANNEL_INFO" point and one point a value of the
    /// component's register map (its name and the value's suffix); points of writable values
    /// (the outputs) take the values received through receiveHandler.
    /// </summary>
    public partial class M4MChannelSharedPropertyCandidateListTrimmer
    {
        public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate receiveHandler,
            ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
        {
            List<ISharedPropertyCandidate> newCandidates = new List<ISharedPropertyCandidate>();
            List<ISharedPropertyCandidate> removeCandidates = new List<ISharedPropertyCandidate>();
            // Channels gone from the new list lose their points first, before a kept channel can take over their names.
            removeCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

            // The register map is the component's (GetID is its method).
            M4MComponent component = delcompid.Target as M4MComponent;
            IEnumerable<DatapointData> datapoints = component != null ? component.Datapoints : new DatapointData[0];

            foreach (ISharedPropertyCandidate candidate in removeCandidates)
            {
                Remove(spbag, cfac, candidate.GetName() + "#CHANNEL_INFO");
                foreach (DatapointData datapoint in datapoints)
                {
                    Remove(spbag, cfac, candidate.GetName() + datapoint.SpNameSuffix);
                }
                oldList.RemoveCandidate(candidate);
            }

            // Runs after the removals, so renamed points cannot collide with the points of removed channels.
            CompareListsAndUpdateEqualSharedProperties(newList, oldList, newCandidates, removeCandidates, spbag);

            foreach (ISharedPropertyCandidate candidate in newCandidates)
            {
                SharedProperty sp = spbag.AddSharedProperty(delcompid, candidate.GetName() + "#CHANNEL_INFO", typeof(string), null, null, null, false, false);
                if (sp == null)
                {
                    continue;
                }
                candidate.SetSPID(sp.SPID);
                foreach (DatapointData datapoint in datapoints)
                {
                    Type sending = datapoint.TypeRead == typeof(bool) ? typeof(bool) : typeof(double);
                    if (datapoint.TypeWrite != null)
                    {
                        spbag.AddSharedProperty(delcompid, candidate.GetName() + datapoint.SpNameSuffix, sending,
                            new Type[] { datapoint.TypeWrite, typeof(bool), typeof(double) }, receiveHandler, null, false, false);
                    }
                    else
                    {
                        spbag.AddSharedProperty(delcompid, candidate.GetName() + datapoint.SpNameSuffix, sending, null, null, null, false, false);
                    }
                }
                oldList.AddCandidate(candidate);
            }
        }

        private static void Remove(ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string name)
        {
            SharedProperty sp = spbag.GetSharedPropertyByInternalName(name);
            if (sp != null)
            {
                cfac.DeleteSPFromNet(sp);
                spbag.RemoveSharedProperty(sp);
            }
        }
    }
}
