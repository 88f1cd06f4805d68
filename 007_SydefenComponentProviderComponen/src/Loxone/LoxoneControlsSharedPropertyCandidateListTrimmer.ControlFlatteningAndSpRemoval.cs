/*
 * Flattens a tree of controls into one dictionary keyed by UUID string, and deletes a named shared
 * property from both the network and its bag, tracing failures instead of throwing.
 */
using Sydefen.Definitions;
using System;
using System.Collections.Generic;
using Sydefen.Definitions.Loxone;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Layer.Communication.Definitions;

namespace Sydefen.ComponentProvider.Components.Loxone
{
  public partial class LoxoneControlsSharedPropertyCandidateListTrimmer
  {
    private static void AddControlsWithSubcontrols(Control control, Dictionary<string, Control> allControls)
    {
      // The first control seen for a UUID is kept, and later duplicates are skipped so Add cannot
      // throw. Their subcontrols are still walked.
      if (!allControls.ContainsKey(control.UuidString))
      {
        allControls.Add(control.UuidString, control);
      }

      foreach (Control subctrl in control.Subcontrols.Values)
      {
        AddControlsWithSubcontrols(subctrl, allControls);
      }
    }

    private static void RemoveSp(string nameOfChannel, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
    {
      try
      {
        SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);
        if ((object)sp != null)
        {
          // If the network delete throws, the catch skips the bag removal, so the property stays
          // in the bag.
          cfac.DeleteSPFromNet(sp);
          spbag.RemoveSharedProperty(sp);
        }
        else
        {
          SimpleTrace.Error("Loxone Trimmer - Remove Error for channel " + nameOfChannel + ". SP not found: " + spName);
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error("Loxone - Remove Exception for channel " + nameOfChannel + ". SP = " + spName + " :" + ex.Message);
      }
    }
  }
}
