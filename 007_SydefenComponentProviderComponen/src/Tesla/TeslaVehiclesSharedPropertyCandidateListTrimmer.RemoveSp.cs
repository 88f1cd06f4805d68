/*
 * Removes one named shared property from the network and then from the given bag, logging failures
 * instead of throwing them.
 */
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.ComponentProvider.Components.Tesla
{
  public partial class TeslaVehiclesSharedPropertyCandidateListTrimmer
  {
    static private void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spname)
    {
      try
      {
        var sp = spbag.GetSharedPropertyByInternalName(spname);
        // The object cast makes this a plain reference null check that skips any overloaded
        // equality operator.
        if ((object)sp != null)
        {
          // If this network delete throws, the bag removal below is skipped and the property stays
          // in the bag.
          cfac.DeleteSPFromNet(sp);
          spbag.RemoveSharedProperty(sp);
        }
        else
        {
          SimpleTrace.Error("TESLA Channel Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spname);
        }
      }
      catch (System.Exception ex)
      {
        // The exception is logged and swallowed, so callers never see the failure.
        SimpleTrace.Error("TESLA Client Channel - Remove Exception for channel " + candidate.GetName() + ". SP = " + spname + " :" + ex.Message);
      }
    }
  }
}
