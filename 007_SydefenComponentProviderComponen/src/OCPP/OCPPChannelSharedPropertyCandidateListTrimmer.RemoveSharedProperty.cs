/*
 * Deletes a channel's shared property, found by internal name, from the network and then from the
 * bag; failures are only traced.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.SharedPropertyCandidate;
using System;
using Sydefen.Utils.Threading;
using Sydefen.Component.Definitions.Communication;

namespace Sydefen.ComponentProvider.Components.OCPP
{
    public partial class OCPPChannelSharedPropertyCandidateListTrimmer
    {
        private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
        {
            try
            {
                SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);

                if (sp != null)
                {
                    // Network deletion comes first, so if it throws, the catch below runs and the
                    // property stays in the bag.
                    cfac.DeleteSPFromNet(sp);
                    spbag.RemoveSharedProperty(sp);
                }
                else 
                {
                    SimpleTrace.Error("OCPP Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged and swallowed, so callers never see the failure.
                SimpleTrace.Error("OCPP Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + e.Message);
            }
        }
    }
}
