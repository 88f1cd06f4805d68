/*
 * Brings a component's shared properties into line with a fresh list of Casambi channel
 * candidates, with oldList as the record of what is registered. Trim works in three phases in a
 * fixed order. First, channels that have left the list lose their points from the network and the
 * bag and are dropped from oldList. Next, CompareListsAndUpdateEqualSharedProperties refreshes
 * kept channels, renames their points when the hierarchical name changed, and collects
 * unregistered candidates. Finally those candidates get points and join oldList. Each channel
 * type, and for state and level channels the CasambiType text, maps to one fixed suffix set,
 * repeated identically in all three phases.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using static Sydefen.Component.Definitions.Communication.SharedProperty;
using Sydefen.Definitions;
using Sydefen.Definitions.Casambi;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.ComponentProvider.Components.Casambi
{
 using Casambi = Sydefen.Definitions.Casambi;

 /// <summary>
 /// Holds no fields; everything Trim reads or changes arrives through its parameters, and oldList
 /// is both an input and an output.
 /// </summary>
 public class CasambiChannelSharedPropertyCandidateListTrimmer
 {
  /// <summary>
  /// newList is only read, while oldList is edited in place by removals, CopyFrom updates and
  /// additions. cfac is used only when deleting points and delcompid only when creating them. The
  /// six delegates only ever become receive handlers of command points; valueReciveHandler is
  /// attached solely to the command point of White level channels.
  /// </summary>
  public static void Trim( GetComponentIDDelegate delcompid,
             ISharedPropertyBag spbag,
             ReceivedValueFromCommunicationFrameworkDelegate onOffReciveHandler,
             ReceivedValueFromCommunicationFrameworkDelegate valueReciveHandler,
             ReceivedValueFromCommunicationFrameworkDelegate dimValueReciveHandler,
             ReceivedValueFromCommunicationFrameworkDelegate verticalValueReciveHandler,
             ReceivedValueFromCommunicationFrameworkDelegate ctValueReciveHandler,
             ReceivedValueFromCommunicationFrameworkDelegate colorValueReciveHandler,
             ISharedPropertyCandidateList newList,
             ISharedPropertyCandidateList oldList,
             IComponentCommunicationFacade cfac
            )
  {
   // Stays empty in Trim itself. CompareListsAndUpdateEqualSharedProperties fills it with the
   // newList candidates that oldList does not contain, which is why creation has to wait until
   // that call returns.
   List <ISharedPropertyCandidate > NewCandidates = new List < ISharedPropertyCandidate > ();
   // Collects the channels whose points are deleted in the loop below.
   List <ISharedPropertyCandidate > RemoveCandidates = new List < ISharedPropertyCandidate > ();

   // Channels gone from the new list lose their points first, before a kept channel can take over their names.
   RemoveCandidates.AddRange(SharedPropertyCandidateUtils.GetRemovedCandidates(newList, oldList));

   // Remove the shared properties of all candidates which do not exist anymore
   foreach( ISharedPropertyCandidate candidate in RemoveCandidates)
   {
    // The cast sits outside any try block here, so a candidate that is not a CasambiChannel throws
    // out of Trim before the rename and creation phases run; in the creation loop the same cast is
    // caught.
    Casambi.CasambiChannel chan = (Casambi.CasambiChannel)candidate;
    // A type that matches none of the branches below has no points to delete, yet still falls
    // through to RemoveCandidate and leaves oldList.
    if(chan.ChannelType == Casambi.ChannelType.stdonoff)
    {
     // Names come from the channel's current hierarchical name plus a suffix name. RemoveSp only
     // logs names it cannot find, so listing a point the channel never received does not abort the
     // loop.
     RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixCommandValue"));
     RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixCommandOnOff"));
    }
    else if(chan.ChannelType == Casambi.ChannelType.stdvalue)
    {
     // A stdvalue channel owns the same two command points as stdonoff plus the DimLevel value
     // point, three in total.
     RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixDimLevel"));
     RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixCommandValue"));
     RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixCommandOnOff"));
    }
    else if (chan.ChannelType == Casambi.ChannelType.light)
    {
     // Light channels own twelve points, all of them commands: on/off, value, vertical value,
     // colour temperature and eight colour commands; this type has no readback points.
     RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixCommandOnOff"));
     RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixCommandValue"));
     RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixCommandVerticalValue"));
     RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixCommandCTValue"));
     RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixColorCommandX"));
     RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixColorCommandY"));
     RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixColorCommandRGB_Hex"));
     RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixColorCommandRGB_R"));
     RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixColorCommandRGB_G"));
     RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixColorCommandRGB_B"));
     RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixColorCommandHue"));
     RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixColorCommandSaturation"));
    }
    else if (chan.ChannelType == Casambi.ChannelType.state)
    {
     // State channels own points only when the CasambiType is Luminaire or Driver. Any other state
     // channel is dropped from oldList without a single deletion, matching the creation phase,
     // which gives it none.
     if (chan.CasambiType.Equals("Luminaire") || chan.CasambiType.Equals("Driver"))
     {
      RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixDimLevel"));
      RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixOnline"));
      RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixIsOn"));
      RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixStatus"));
      RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixActiveScene"));
      RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixCommandValue"));
      RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixCommandOnOff"));
     }
    }
    else if (chan.ChannelType == Casambi.ChannelType.level)
    {
     // This is a separate if rather than part of the else-if chain, so a Dimmer channel also runs
     // through the Vertical, CCT, Colorsource, Color and White checks; none match, so only its two
     // points are removed.
     if (chan.CasambiType.Equals("Dimmer"))
     {
      RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixValue"));
      RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixCommandValue"));
     }
     if (chan.CasambiType.Equals("Vertical"))
     {
      RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixValue"));
      RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixCommandValue"));
     }
     else if (chan.CasambiType.Equals("CCT"))
     {
      // A CCT channel has five value points and one command point, and all six are removed.
      RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixTw"));
      RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixMin"));
      RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixMax"));
      RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixValue"));
      RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixLevel"));
      RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixCommandValue"));
     }
     else if (chan.CasambiType.Equals("Colorsource"))
     {
      // Colorsource has a single value point and no command point.
      RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixColorSource"));
     }
     else if (chan.CasambiType.Equals("Color"))
     {
      // Color channels own eight readback points followed by eight command points, sixteen names
      // in all, matching the creation branch.
      RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixColorX"));
      RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixColorY"));
      RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixColorRGB_String"));
      RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixColorRGB_R"));
      RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixColorRGB_G"));
      RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixColorRGB_B"));
      RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixColorHue"));
      RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixColorSaturation"));
      RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixColorCommandX"));
      RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixColorCommandY"));
      RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixColorCommandRGB_Hex"));
      RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixColorCommandRGB_R"));
      RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixColorCommandRGB_G"));
      RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixColorCommandRGB_B"));
      RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixColorCommandHue"));
      RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixColorCommandSaturation"));
     }
     else if (chan.CasambiType.Equals("White"))
     {
      // White uses the same two suffixes as Dimmer and Vertical, so its names differ from theirs
      // only by the channel's hierarchical name.
      RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixValue"));
      RemoveSp(candidate, spbag, cfac, HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixCommandValue"));
     }
    }

   //  So now that all shared properties of this candidate are removed from the component
   //   it can be removed from the commands list
   oldList.RemoveCandidate(candidate);
  }

   // Runs after the removals, so renamed points cannot collide with the points of removed channels.
   CompareListsAndUpdateEqualSharedProperties( newList, oldList, NewCandidates, RemoveCandidates, spbag, cfac, delcompid);

  // the new candidates shall be added now to the sharedpropertybag and oldlist
  // so that afterwards they can be stored in the ini file and so that they are
  // available for the next change calculation
  foreach (ISharedPropertyCandidate candidate in NewCandidates)
  {
   // Create shared properties for all new candidates
   //    add new candidates to the list of candidates
   try
   {
    // Cast and registration share one try block. If the cast or any AddSharedProperty call throws,
    // the remaining points of this candidate are not created and the exception is discarded.
    Casambi.CasambiChannel chan = (Casambi.CasambiChannel)candidate;
    // A channel type outside these branches gets no points but is still recorded in oldList by the
    // AddCandidate call at the end.
    if (chan.ChannelType == Casambi.ChannelType.stdonoff)
    {
     // This six-argument form leaves the value type null and registers bool as the accepted input
     // with onOffReciveHandler as the receive handler.
     spbag.AddSharedProperty(delcompid, 
         HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixCommandOnOff"),
         null,
         new Type[] { typeof(bool) },
         onOffReciveHandler,
         null);
     // The five-argument form takes only accepted input types and a handler. A byte written here
     // goes to dimValueReciveHandler, which is also the handler for the command value of stdvalue,
     // light, state and Dimmer channels.
     spbag.AddSharedProperty(delcompid, 
         HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixCommandValue"),
         new Type[] { typeof(byte) },
         dimValueReciveHandler,
         null);
    }
    else if (chan.ChannelType == Casambi.ChannelType.stdvalue)
    {
     // DimLevel is registered with a byte value type and no accepted inputs or handler, unlike the
     // two command points that follow it.
     spbag.AddSharedProperty(delcompid, 
      HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixDimLevel"),
      typeof(byte),
      null,
      null,
      null);
     spbag.AddSharedProperty(delcompid, 
      HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixCommandOnOff"),
      null,
      new Type[] { typeof(bool) },
      onOffReciveHandler,
      null);
     spbag.AddSharedProperty(delcompid, 
      HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixCommandValue"),
      new Type[] { typeof(byte) },
      dimValueReciveHandler,
      null);
    }
    else if (chan.ChannelType == Casambi.ChannelType.light)
    {
     // Light channels get the same twelve names that the removal and rename phases list, in a
     // different order; each point is addressed by its name, so the order here does not affect
     // those phases.
     spbag.AddSharedProperty(delcompid, 
         HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixCommandOnOff"),
         null,
         new Type[] { typeof(bool) },
         onOffReciveHandler,
         null);
     // The plain value command of a light shares dimValueReciveHandler with stdonoff and stdvalue
     // channels.
     spbag.AddSharedProperty(delcompid, 
         HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixCommandValue"),
         new Type[] { typeof(byte) },
         dimValueReciveHandler,
         null);
     // Vertical value commands go to their own handler, not to dimValueReciveHandler.
     spbag.AddSharedProperty(delcompid, 
         HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixCommandVerticalValue"),
         new Type[] { typeof(byte) },
         verticalValueReciveHandler,
         null);
     // Here the colour temperature command accepts a byte, while the CCT level channel's command
     // value further down accepts UInt16; both go to ctValueReciveHandler.
     spbag.AddSharedProperty(delcompid, 
         HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixCommandCTValue"),
         new Type[] { typeof(byte) },
         ctValueReciveHandler,
         null);
     // All eight colour command points of a light channel share colorValueReciveHandler; hue and
     // saturation accept UInt16.
     spbag.AddSharedProperty(delcompid, 
         HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixColorCommandHue"),
         new Type[] { typeof(UInt16) },
         colorValueReciveHandler,
         null);
     spbag.AddSharedProperty(delcompid, 
         HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixColorCommandSaturation"),
         new Type[] { typeof(UInt16) },
         colorValueReciveHandler,
         null);
     // The X and Y colour coordinates are the only float inputs of this channel type.
     spbag.AddSharedProperty(delcompid, 
         HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixColorCommandX"),
         new Type[] { typeof(float) },
         colorValueReciveHandler,
         null);
     spbag.AddSharedProperty(delcompid, 
         HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixColorCommandY"),
         new Type[] { typeof(float) },
         colorValueReciveHandler,
         null);
     spbag.AddSharedProperty(delcompid, 
         HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixColorCommandRGB_R"),
         new Type[] { typeof(byte) },
         colorValueReciveHandler,
         null);
     spbag.AddSharedProperty(delcompid, 
         HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixColorCommandRGB_G"),
         new Type[] { typeof(byte) },
         colorValueReciveHandler,
         null);
     spbag.AddSharedProperty(delcompid, 
         HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixColorCommandRGB_B"),
         new Type[] { typeof(byte) },
         colorValueReciveHandler,
         null);
     // The hex colour command is the one string input, and it goes to the same colour handler as
     // the numeric parts.
     spbag.AddSharedProperty(delcompid, 
         HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixColorCommandRGB_Hex"),
         new Type[] { typeof(string) },
         colorValueReciveHandler,
         null);
    }
    else if (chan.ChannelType == Casambi.ChannelType.state)
    {
     // Only Luminaire and Driver state channels get points: five read values and two commands, the
     // same seven names the other phases list.
     if (chan.CasambiType.Equals("Luminaire") || chan.CasambiType.Equals("Driver"))
     {
      spbag.AddSharedProperty(delcompid, 
          HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixDimLevel"),
          typeof(byte),
          null,
          null,
          null);
      // Online and IsOn are bool values, Status is a string and ActiveScene an int; none of them
      // accepts input.
      spbag.AddSharedProperty(delcompid, 
          HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixOnline"),
          typeof(bool),
          null,
          null,
          null);
      spbag.AddSharedProperty(delcompid, 
          HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixIsOn"),
          typeof(bool),
          null,
          null,
          null);
      spbag.AddSharedProperty(delcompid, 
          HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixStatus"),
          typeof(string),
          null,
          null,
          null);
      spbag.AddSharedProperty(delcompid, 
          HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixActiveScene"),
          typeof(int),
          null,
          null,
          null);
      // The on/off and value commands of a state channel go to the same handlers as those of
      // stdonoff channels.
      spbag.AddSharedProperty(delcompid, 
          HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixCommandOnOff"),
          null,
          new Type[] { typeof(bool) },
          onOffReciveHandler,
          null);
      spbag.AddSharedProperty(delcompid, 
          HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixCommandValue"),
          new Type[] { typeof(byte) },
          dimValueReciveHandler,
          null);
     }
    }
    else if (chan.ChannelType == Casambi.ChannelType.level)
    {
     // Unlike in the removal phase, Dimmer is part of the else-if chain here, so at most one level
     // branch runs; the resulting set of points is the same.
     if (chan.CasambiType.Equals("Dimmer"))
     {
      spbag.AddSharedProperty(delcompid, 
          HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixValue"),
          typeof(byte),
          null,
          null,
          null);
      spbag.AddSharedProperty(delcompid, 
          HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixCommandValue"),
          new Type[] { typeof(byte) },
          dimValueReciveHandler,
          null);
     }
     else if (chan.CasambiType.Equals("Vertical"))
     {
      // Vertical shares the Value and CommandValue suffixes with Dimmer and White but routes its
      // command to verticalValueReciveHandler.
      spbag.AddSharedProperty(delcompid, 
          HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixValue"),
          typeof(byte),
          null,
          null,
          null);
      spbag.AddSharedProperty(delcompid, 
          HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixCommandValue"),
          new Type[] { typeof(byte) },
          verticalValueReciveHandler,
          null);
     }
     else if (chan.CasambiType.Equals("CCT"))
     {
      // Tw is a float value, Min, Max and Value are int, and Level is a byte; none of these five
      // accepts input.
      spbag.AddSharedProperty(delcompid, 
          HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixTw"),
          typeof(float),
          null,
          null,
          null);
      spbag.AddSharedProperty(delcompid, 
          HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixMin"),
          typeof(int),
          null,
          null,
          null);
      spbag.AddSharedProperty(delcompid, 
          HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixMax"),
          typeof(int),
          null,
          null,
          null);
      spbag.AddSharedProperty(delcompid, 
          HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixValue"),
          typeof(int),
          null,
          null,
          null);
      spbag.AddSharedProperty(delcompid, 
          HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixLevel"),
          typeof(byte),
          null,
          null,
          null);
      // The CCT command accepts UInt16 and is handed to ctValueReciveHandler.
      spbag.AddSharedProperty(delcompid, 
          HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixCommandValue"),
          new Type[] { typeof(UInt16) },
          ctValueReciveHandler,
          null);
     }
     else if (chan.CasambiType.Equals("Colorsource"))
     {
      // Colorsource gets a single string value and no command point.
      spbag.AddSharedProperty(delcompid, 
          HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixColorSource"),
          typeof(string),
          null,
          null,
          null);
     }
     else if (chan.CasambiType.Equals("Color"))
     {
      // Color channels get eight read values first, then eight commands routed to
      // colorValueReciveHandler.
      spbag.AddSharedProperty(delcompid, 
          HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixColorX"),
          typeof(float),
          null,
          null,
          null);
      spbag.AddSharedProperty(delcompid, 
          HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixColorY"),
          typeof(float),
          null,
          null,
          null);
      spbag.AddSharedProperty(delcompid, 
          HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixColorRGB_String"),
          typeof(string),
          null,
          null,
          null);
      spbag.AddSharedProperty(delcompid, 
          HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixColorRGB_R"),
          typeof(byte),
          null,
          null,
          null);
      spbag.AddSharedProperty(delcompid, 
          HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixColorRGB_G"),
          typeof(byte),
          null,
          null,
          null);
      spbag.AddSharedProperty(delcompid, 
          HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixColorRGB_B"),
          typeof(byte),
          null,
          null,
          null);
      spbag.AddSharedProperty(delcompid, 
          HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixColorHue"),
          typeof(UInt16),
          null,
          null,
          null);
      // The read saturation is a byte, while the saturation command below accepts UInt16; the read
      // hue and the hue command are both UInt16.
      spbag.AddSharedProperty(delcompid, 
          HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixColorSaturation"),
          typeof(byte),
          null,
          null,
          null);
      spbag.AddSharedProperty(delcompid, 
          HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixColorCommandHue"),
          new Type[] { typeof(UInt16) },
          colorValueReciveHandler,
          null);
      spbag.AddSharedProperty(delcompid, 
          HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixColorCommandSaturation"),
          new Type[] { typeof(UInt16) },
          colorValueReciveHandler,
          null);
      spbag.AddSharedProperty(delcompid, 
          HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixColorCommandX"),
          new Type[] { typeof(float) },
          colorValueReciveHandler,
          null);
      spbag.AddSharedProperty(delcompid, 
          HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixColorCommandY"),
          new Type[] { typeof(float) },
          colorValueReciveHandler,
          null);
      spbag.AddSharedProperty(delcompid, 
          HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixColorCommandRGB_R"),
          new Type[] { typeof(byte) },
          colorValueReciveHandler,
          null);
      spbag.AddSharedProperty(delcompid, 
          HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixColorCommandRGB_G"),
          new Type[] { typeof(byte) },
          colorValueReciveHandler,
          null);
      spbag.AddSharedProperty(delcompid, 
          HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixColorCommandRGB_B"),
          new Type[] { typeof(byte) },
          colorValueReciveHandler,
          null);
      spbag.AddSharedProperty(delcompid, 
          HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixColorCommandRGB_Hex"),
          new Type[] { typeof(string) },
          colorValueReciveHandler,
          null);
     }
     else if (chan.CasambiType.Equals("White"))
     {
      // White has a byte read value, like Dimmer and Vertical.
      spbag.AddSharedProperty(delcompid, 
          HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixValue"),
          typeof(byte),
          null,
          null,
          null);
      // valueReciveHandler is attached here and nowhere else in the file.
      spbag.AddSharedProperty(delcompid, 
          HelperFunctions.GetSpNameFromChannelName(chan.HierarchicalName, "SpNameSuffixCommandValue"),
          new Type[] { typeof(byte) },
          valueReciveHandler,
          null);
     }
    }
    // Recording the candidate last means a candidate whose registration threw never reaches
    // oldList, so the next comparison sees it as new again and creation is retried.
    oldList.AddCandidate(candidate);
   }
   catch(Exception)
   {
    // If the candidate cannot be handled, it is skipped
   }
  }
 }

    /*******************************************************************************************/
    /* Removes the given SharedProperty with the given spName from the given component         */
    /* Moreover, the SP is removed from the broker side so that all accordingly connected      */
    /* components are informed that this SP is not available anymore.                          */
    /*                                                                                         */
    /* Attention: The methods uses SharedPropertyBag.GetSharedPropertyByInternalName. So this  */
    /*             can only be used to handle SP names which have internal names (e.g. all     */
    /*             published sps and all BSM Framework central SPs.                            */
    /*******************************************************************************************/
    private static void RemoveSp(ISharedPropertyCandidate candidate,
                                 ISharedPropertyBag       spbag,
                                 IComponentCommunicationFacade cfac, 
                                 String spName)
    {
        // Everything sits inside one try, so a failure for one name is logged and the caller moves
        // on to the channel's next name.
        try
        {
            // Looked up by internal name; a name with no point in the bag yields null and takes
            // the error branch.
            SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);
            //  so now it has to be removed in the broker part of the sp framework
            if (sp != null)
            {
                // The point leaves the network first, while the bag still holds it. The bag
                // removal follows only if this call returns without throwing.
                cfac.DeleteSPFromNet(sp);
                //  and remove the shared properties from the ISharedPropertyBag
                spbag.RemoveSharedProperty(sp);
            }
            else
            {
                // A missing point is only traced and nothing is thrown, so Trim carries on and
                // still removes the candidate from oldList.
                SimpleTrace.Error("Casambi Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
            }
        }
        catch (Exception exp)
        {
            // Exceptions from the lookup, the network deletion or the bag removal land here, and
            // the trace records both the channel name and the point name.
            SimpleTrace.Error("Casambi Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + exp.Message);
        }
    }

    /*******************************************************************************************/
    /* Compares the candidates of the old and the new list and updates changed names of spToBe */
    /* The new candidates are stored in "NewCandidates"                                        */
    /*******************************************************************************************/
    private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList    newList,
                                                                   ISharedPropertyCandidateList    oldList,
                                                                   List<ISharedPropertyCandidate>  NewCandidates,
                                                                   List<ISharedPropertyCandidate>  RemoveCandidates,
                                                                   ISharedPropertyBag              spbag,
                                                                   IComponentCommunicationFacade   cfac,
                                                                   GetComponentIDDelegate          delcompid)
    {
        // The swap names must not only be done for one component but for all components which are attached.
        //    So for every shared property which name has to be swapped, a SwapCandididate is created which then
        //    contains the pair of shared property id, old name and new name
        //    The function to process all new and old spnames for all attached components is the method
        //    SwapNames in  SharedPropertyCandidateUtils which expects a hashtable with key (the old name) entries 
        //    of SwapCandidate.
        //    The ohter reason is, that the name can only be exchanged in order. So if old list (before the computation)
        //    would be Name1->Name2 and the new list would be Name2->Name1, we will have a problem.

        Hashtable NewSharedPropertyNames = new Hashtable();

        // Run through all candidates of the oldlist
        IEnumerator candEnum = oldList.GetSharedPropertyCandidateListEnumerator();
        // Walks oldList after the removal phase. Each entry either has a counterpart in newList
        // and is refreshed and possibly renamed, or has none and is appended to RemoveCandidates.
        while (candEnum.MoveNext())
        {
            ISharedPropertyCandidate candidate = (ISharedPropertyCandidate)candEnum.Current;
            // If the candidate is in the newList, it is still in, so we look if it needs to be changed
            ISharedPropertyCandidate newListCandidate = newList.GetCandidate(candidate);
            // GetCandidate returns the matching entry of newList, or null when there is none; the
            // list itself decides how two candidates match.
            if (newListCandidate != null)
            {
                // Clone the candidates as they are modified in the following CopyFrom command in order
                //   to reflect the new buissness as the candidates are exchanged for the settings in the ini file.
                Casambi.CasambiChannel oldChan = (Casambi.CasambiChannel)(((Casambi.CasambiChannel)candidate).Clone());
                // After CopyFrom below overwrites candidate, only the oldChan clone still holds
                // the old hierarchical name, type and CasambiType, and it alone chooses the suffix
                // lists.
                Casambi.CasambiChannel newChan = (Casambi.CasambiChannel)(((Casambi.CasambiChannel)newListCandidate).Clone());

                // Both names are read from the clones before CopyFrom, so the old name survives
                // the update.
                String oldHierarchicalNamePart = oldChan.HierarchicalName;
                String newHierarchicalNamePart = newChan.HierarchicalName;

                // Every matched candidate is updated in place, even when its name is unchanged, so
                // oldList keeps the same object while taking on the new settings.
                candidate.CopyFrom(newListCandidate);
                // String operands make this a value comparison, so equal names skip all renaming
                // for this channel. Changed names lead to existing points being renamed rather
                // than deleted and recreated.
                if (oldHierarchicalNamePart != newHierarchicalNamePart)
                {
                    // for each channel type all SPNames are stored in a StringList depending on
                    //   if the new channels or if the old channels shall be computed.
                    // So parts of the names might be exchanged in so that the new names persist
                    Sydefen.Definitions.Common.StringList oldSharedPropertyNames = new Sydefen.Definitions.Common.StringList();
                    // Both lists are filled in the same branch with the same suffixes in the same
                    // order, so index i of each names the same point before and after the rename.
                    Sydefen.Definitions.Common.StringList newSharedPropertyNames = new Sydefen.Definitions.Common.StringList();

                    // The branch is chosen by the old channel's type and CasambiType for both
                    // lists. A type outside these branches leaves both lists empty, and the loop
                    // below then does nothing.
                    if (oldChan.ChannelType == Casambi.ChannelType.stdonoff)
                    {
                        oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixCommandOnOff"));
                        oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixCommandValue"));
                        newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixCommandOnOff"));
                        newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixCommandValue"));
                    }
                    else if (oldChan.ChannelType == Casambi.ChannelType.stdvalue)
                    {
                        oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixDimLevel"));
                        oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixCommandOnOff"));
                        oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixCommandValue"));
                        newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixDimLevel"));
                        newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixCommandOnOff"));
                        newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixCommandValue"));
                    }
                    else if (oldChan.ChannelType == Casambi.ChannelType.light)
                    {
                        // Light channels pair twelve command names, one pair per command point.
                        oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixCommandOnOff"));
                        oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixCommandValue"));
                        oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixCommandVerticalValue"));
                        oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixCommandCTValue"));
                        oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixColorCommandX"));
                        oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixColorCommandY"));
                        oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixColorCommandRGB_Hex"));
                        oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixColorCommandRGB_R"));
                        oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixColorCommandRGB_G"));
                        oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixColorCommandRGB_B"));
                        oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixColorCommandHue"));
                        oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixColorCommandSaturation"));
                        newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixCommandOnOff"));
                        newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixCommandValue"));
                        newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixCommandVerticalValue"));
                        newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixCommandCTValue"));
                        newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixColorCommandX"));
                        newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixColorCommandY"));
                        newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixColorCommandRGB_Hex"));
                        newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixColorCommandRGB_R"));
                        newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixColorCommandRGB_G"));
                        newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixColorCommandRGB_B"));
                        newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixColorCommandHue"));
                        newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixColorCommandSaturation"));
                    }
                    else if (oldChan.ChannelType == Casambi.ChannelType.state)
                    {
                        // State channels of any other CasambiType have no points, so their lists
                        // stay empty.
                        if (oldChan.CasambiType.Equals("Luminaire") || oldChan.CasambiType.Equals("Driver"))
                        {
                            oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixDimLevel"));
                            oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixOnline"));
                            oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixIsOn"));
                            oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixStatus"));
                            oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixActiveScene"));
                            oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixCommandOnOff"));
                            oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixCommandValue"));
                            newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixDimLevel"));
                            newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixOnline"));
                            newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixIsOn"));
                            newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixStatus"));
                            newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixActiveScene"));
                            newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixCommandOnOff"));
                            newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixCommandValue"));
                        }
                    }
                    else if (oldChan.ChannelType == Casambi.ChannelType.level)
                    {
                        // As in the removal loop, this if is separate from the chain below, so a
                        // Dimmer channel also runs the remaining checks, none of which match.
                        if (oldChan.CasambiType.Equals("Dimmer"))
                        {
                            oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixValue"));
                            oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixCommandValue"));
                            newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixValue"));
                            newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixCommandValue"));
                        }
                        if (oldChan.CasambiType.Equals("Vertical"))
                        {
                            oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixValue"));
                            oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixCommandValue"));
                            newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixValue"));
                            newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixCommandValue"));
                        }
                        else if (oldChan.CasambiType.Equals("CCT"))
                        {
                            // CCT channels pair six names: five value points and their one command
                            // point.
                            oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixTw"));
                            oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixMin"));
                            oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixMax"));
                            oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixValue"));
                            oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixLevel"));
                            oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixCommandValue"));
                            newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixTw"));
                            newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixMin"));
                            newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixMax"));
                            newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixValue"));
                            newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixLevel"));
                            newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixCommandValue"));
                        }
                        else if (oldChan.CasambiType.Equals("Colorsource"))
                        {
                            oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixColorSource"));
                            newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixColorSource"));
                        }
                        else if (oldChan.CasambiType.Equals("Color"))
                        {
                            // The sixteen Color names pair readback and command points one to one
                            // between the two lists.
                            oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixColorX"));
                            oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixColorY"));
                            oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixColorRGB_String"));
                            oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixColorRGB_R"));
                            oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixColorRGB_G"));
                            oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixColorRGB_B"));
                            oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixColorHue"));
                            oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixColorSaturation"));
                            oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixColorCommandX"));
                            oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixColorCommandY"));
                            oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixColorCommandRGB_Hex"));
                            oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixColorCommandRGB_R"));
                            oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixColorCommandRGB_G"));
                            oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixColorCommandRGB_B"));
                            oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixColorCommandHue"));
                            oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixColorCommandSaturation"));
                            newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixColorX"));
                            newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixColorY"));
                            newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixColorRGB_String"));
                            newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixColorRGB_R"));
                            newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixColorRGB_G"));
                            newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixColorRGB_B"));
                            newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixColorHue"));
                            newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixColorSaturation"));
                            newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixColorCommandX"));
                            newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixColorCommandY"));
                            newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixColorCommandRGB_Hex"));
                            newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixColorCommandRGB_R"));
                            newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixColorCommandRGB_G"));
                            newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixColorCommandRGB_B"));
                            newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixColorCommandHue"));
                            newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixColorCommandSaturation"));
                        }
                        else if (oldChan.CasambiType.Equals("White"))
                        {
                            oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixValue"));
                            oldSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(oldChan.HierarchicalName, "SpNameSuffixCommandValue"));
                            newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixValue"));
                            newSharedPropertyNames.Add(HelperFunctions.GetSpNameFromChannelName(newChan.HierarchicalName, "SpNameSuffixCommandValue"));
                        }
                    }

                    // now check if the shared property name needs to be changed
                    // for all entries which differ..
                    for (int i = 0; i < oldSharedPropertyNames.Count; i++)
                    {
                        // Indexing the new list with i is safe because both lists were built with
                        // the same count. Pairs whose names come out equal are left alone.
                        if (oldSharedPropertyNames[i] != newSharedPropertyNames[i])
                        {
                            // get the shared property with this name
                            SharedProperty sp = spbag.GetSharedPropertyByInternalName(oldSharedPropertyNames[i]);
                            if (sp != null)
                            {
                                // now change the name
                                if (spbag.ExistSharedProperty(newSharedPropertyNames[i]))
                                {
                                    // The target name is still taken, so the pair is deferred.
                                    // Example: P moves from A to B and Q from B to C, and P is
                                    // read first. P's point for a suffix finds B's point still
                                    // present and is queued, Q's point moves straight to C, and
                                    // SwapNames later receives P's pair with B already free.
                                    SwapCandidate swapCandidate = SwapCandidate.Create(sp.SPID, sp.Name, newSharedPropertyNames[i]);
                                    // The Hashtable indexer replaces any entry already stored
                                    // under this key instead of throwing, so a second pair for the
                                    // same current name overwrites the first.
                                    NewSharedPropertyNames[sp.Name] = swapCandidate;
                                }
                                else
                                {
                                    // When the target name is free the point is renamed at once,
                                    // which can in turn free its old name for a pair deferred
                                    // earlier.
                                    spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, newSharedPropertyNames[i]);
                                }
                            }
                            else
                            {
                                // it might occur that the shared properties are not available when the 
                                // component is currently disabled and therefore gets changed channels.
                                // But in this case the channels do not need to be changed as this will then
                                // be done the next time the config is reloaded. So it is only a warning! Not an error!
                                SimpleTrace.Warning("Shared Property not found: " + oldSharedPropertyNames[i]);
                            }
                        }
                    }
                }

            }
            else
            {
                // candidate does not exist
                RemoveCandidates.Add(candidate);
            }
        }

        // Now apply the changes in the locative component.
        SharedPropertyCandidateUtils.SwapNames(spbag, NewSharedPropertyNames);

        // if there are candidates left in the newList, then they are new, so we
        // store the new entries in a locallist
        IEnumerator newEnum = newList.GetSharedPropertyCandidateListEnumerator();
        // Runs after SwapNames has handled the deferred pairs; each newList candidate that oldList
        // does not contain is handed back to Trim for creation.
        while (newEnum.MoveNext())
        {
            ISharedPropertyCandidate candidate = (ISharedPropertyCandidate)newEnum.Current;
            if (oldList.Contains(candidate) == false)
            {
                // These are the only candidates the creation loop in Trim gives points to.
                NewCandidates.Add(candidate);
            }
        }
    }

 }
}
