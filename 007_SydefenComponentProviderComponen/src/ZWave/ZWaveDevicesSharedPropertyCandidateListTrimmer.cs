/*
 * Reconciles the shared properties (data points) of Z-Wave channels when a fresh candidate list
 * arrives, treating the stored old list as the current state. Trim first finds old channels that
 * vanished or whose actions, interfaces or sub channel count changed. It deletes their points
 * through RemoveSp and drops them from the old list. It then calls
 * CompareListsAndUpdateEqualSharedProperties, which updates matching channels in place, renames
 * their points when the hierarchical name changed, and collects channels missing from the old
 * list. Trim finally creates points for those channels and adds them to the old list. Point names
 * in all three steps come from the same HelperFunctions calls with matching suffix sets.
 */
using System;
using System.Collections.Generic;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.ZWave;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Component.Definitions;
using Sydefen.Definitions;

namespace Sydefen.ComponentProvider.Components.ZWave
{
    // Driver is the Z-Wave driver enum, not the Sydefen.Driver namespace.
    using Driver = Sydefen.Definitions.ZWave.Driver;

  /// <summary>
  /// Holds no state; every member is static, so each call works only on the lists, bag and facade
  /// passed in.
  /// </summary>
  public class ZWaveDevicesSharedPropertyCandidateListTrimmer
  {
    /// <summary>
    /// Every candidate in both lists is cast to ZWaveDevice, so both lists must hold only that type
    /// or the casts throw. oldList is changed in place: stale channels are removed and new ones
    /// added, so after the call it matches newList. delcompid and actionReceivedHandler are used
    /// only when creating points, and cfac only when deleting them.
    /// </summary>
    public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, Driver driver,
      SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate actionReceivedHandler,
      ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac)
    {
      // NewCandidates is filled only by CompareListsAndUpdateEqualSharedProperties;
      // RemoveCandidates is filled by the loop below and also by that method.
      var NewCandidates = new List<ISharedPropertyCandidate>();
      var RemoveCandidates = new List<ISharedPropertyCandidate>();
      // Channels gone from the new list, or whose actions, interfaces or sub channel count changed, lose their points first, before a kept channel can take over their names.
      System.Collections.IEnumerator removedEnumerator = oldList.GetSharedPropertyCandidateListEnumerator();
      while (removedEnumerator.MoveNext())
      {
        // The enumerator is non-generic, so Current has to be cast to the candidate interface.
        ISharedPropertyCandidate removedCandidate = (ISharedPropertyCandidate)removedEnumerator.Current;
        // A null result means the old channel has no counterpart in the new list.
        ISharedPropertyCandidate keptCandidate = newList.GetCandidate(removedCandidate);
        // Actions and interfaces are compared as the strings that GetActionsAsCsv and
        // GetInterfacesAsCsv produce, so any difference in that text counts as a change and the
        // channel is rebuilt rather than updated.
        if (keptCandidate == null || ((ZWaveDevice)removedCandidate).GetActionsAsCsv().Equals(((ZWaveDevice)keptCandidate).GetActionsAsCsv()) == false || ((ZWaveDevice)removedCandidate).GetInterfacesAsCsv().Equals(((ZWaveDevice)keptCandidate).GetInterfacesAsCsv()) == false || ((ZWaveDevice)removedCandidate).NumberOfSubChannels != ((ZWaveDevice)keptCandidate).NumberOfSubChannels)
        {
          RemoveCandidates.Add(removedCandidate);
        }
      }
      // The foreach casts each entry to ZWaveDevice implicitly, so a candidate of another type
      // would throw here.
      foreach (ZWaveDevice oldone in RemoveCandidates)
      {
        // The fixed device points and the points tied to command classes exist only under this
        // driver, matching the creation code further down.
        if (driver == Driver.FibaroZWaveUsb)
        {
          RemoveSp(oldone, spbag, cfac, HelperFunctions.GetDeviceSpName(oldone, "SpSuffixDeviceValue"));
          RemoveSp(oldone, spbag, cfac, HelperFunctions.GetDeviceSpName(oldone, "SpSuffixDeviceUnit"));
          RemoveSp(oldone, spbag, cfac, HelperFunctions.GetDeviceSpName(oldone, "SpSuffixDeviceDead"));
          RemoveSp(oldone, spbag, cfac, HelperFunctions.GetDeviceSpName(oldone, "SpSuffixDeviceUserDescription"));

          // Each command class block removes exactly the names the matching block in the creation
          // loop adds for that class, so a channel loses every point it was given.
          if (oldone.CommandClassList.Contains(CommandClasses.SensorAlarm))
          {
            RemoveSp(oldone, spbag, cfac, HelperFunctions.GetDeviceSpName(oldone, "SpSuffixFibaroAlarm"));
            RemoveSp(oldone, spbag, cfac, HelperFunctions.GetDeviceSpName(oldone, "SpSuffixFibaroAlarmDelay"));
            RemoveSp(oldone, spbag, cfac, HelperFunctions.GetDeviceSpName(oldone, "SpSuffixFibaroAlarmExclude"));
            RemoveSp(oldone, spbag, cfac, HelperFunctions.GetDeviceSpName(oldone, "SpSuffixFibaroAlarmTimeStamp"));            
          }
          if (oldone.CommandClassList.Contains(CommandClasses.SensorAlarmArmControl))
          {
            RemoveSp(oldone, spbag, cfac, HelperFunctions.GetDeviceSpName(oldone, "SpSuffixFibaroAlarmArmCondition"));
            RemoveSp(oldone, spbag, cfac, HelperFunctions.GetDeviceSpName(oldone, "SpSuffixFibaroAlarmArmConfig"));
            RemoveSp(oldone, spbag, cfac, HelperFunctions.GetDeviceSpName(oldone, "SpSuffixFibaroAlarmArmDelay"));
            RemoveSp(oldone, spbag, cfac, HelperFunctions.GetDeviceSpName(oldone, "SpSuffixFibaroAlarmArmError"));            
            RemoveSp(oldone, spbag, cfac, HelperFunctions.GetDeviceSpName(oldone, "SpSuffixFibaroAlarmArmTimeStamp"));
            RemoveSp(oldone, spbag, cfac, HelperFunctions.GetDeviceSpName(oldone, "SpSuffixDeviceArmed"));            
          }
          if (oldone.CommandClassList.Contains(CommandClasses.BasicWindowCovering))
          {
            RemoveSp(oldone, spbag, cfac, HelperFunctions.GetDeviceSpName(oldone, "SpSuffixFibaroLastBreachedTimestamp"));
          }
          if (oldone.CommandClassList.Contains(CommandClasses.Version))
          {
            RemoveSp(oldone, spbag, cfac, HelperFunctions.GetDeviceSpName(oldone, "SpSuffixDeviceZwaveCompany"));
            RemoveSp(oldone, spbag, cfac, HelperFunctions.GetDeviceSpName(oldone, "SpSuffixDeviceZwaveInfo"));
            RemoveSp(oldone, spbag, cfac, HelperFunctions.GetDeviceSpName(oldone, "SpSuffixDeviceZwaveVersion"));
          }
          if (oldone.CommandClassList.Contains(CommandClasses.Battery)) //0x80
          {
            RemoveSp(oldone, spbag, cfac, HelperFunctions.GetDeviceSpName(oldone, "SpSuffixDeviceBatteryLevel"));
            RemoveSp(oldone, spbag, cfac, HelperFunctions.GetDeviceSpName(oldone, "SpSuffixDeviceBatteryLowNotification"));
          }
          if (oldone.CommandClassList.Contains(CommandClasses.Alarm))
          {
            RemoveSp(oldone, spbag, cfac, HelperFunctions.GetDeviceSpName(oldone, "SpSuffixDeviceTamper"));
          }
          if (oldone.CommandClassList.Contains(CommandClasses.WakeUp)) //0x84
          {
            RemoveSp(oldone, spbag, cfac, HelperFunctions.GetDeviceSpName(oldone, "SpSuffixDeviceWakeupTime"));
          }
          if (oldone.CommandClassList.Contains(CommandClasses.Meter))
          {
            RemoveSp(oldone, spbag, cfac, HelperFunctions.GetDeviceSpName(oldone, "SpSuffixDevicePower"));
          }
          if (oldone.CommandClassList.Contains(CommandClasses.MeterEnergy))
          {
            RemoveSp(oldone, spbag, cfac, HelperFunctions.GetDeviceSpName(oldone, "SpSuffixDeviceEnergy"));
          }
          if (oldone.CommandClassList.Contains(CommandClasses.CentralScene)) //0x5b
          {
            // One set of three button points exists per sub channel, numbered from 1; a channel
            // with 4 sub channels loses 12 names here.
            for (int i = 1; i <= oldone.NumberOfSubChannels; i++)
            {
              RemoveSp(oldone, spbag, cfac, HelperFunctions.GetDeviceCentralSceneSpName(oldone, i, "SpSuffixSceneControlerButtonPressed"));
              RemoveSp(oldone, spbag, cfac, HelperFunctions.GetDeviceCentralSceneSpName(oldone, i, "SpSuffixSceneControlerButtonReleased"));
              RemoveSp(oldone, spbag, cfac, HelperFunctions.GetDeviceCentralSceneSpName(oldone, i, "SpSuffixSceneControlerButtonHeldDown"));
            }
          }
        }
        // Unlike the blocks above, action and property points are removed for any driver, not only
        // FibaroZWaveUsb.
        foreach (KeyValuePair<string, int> pair in oldone.FibaroActions)
        {
          // A count of 0 or 1 maps to a single point built with index -1. A count of 3 maps to
          // three points with indexes 1, 2 and 3.
          if (pair.Value <= 1)
          {
            RemoveSp(oldone, spbag, cfac, HelperFunctions.GetDeviceActionSpName(oldone, pair.Key, -1));
            // The combined turnOnOff point exists only when the channel has both turnOn and
            // turnOff actions, so it is removed under the same test.
            if (pair.Key == "turnOn" && oldone.FibaroActions.ContainsKey("turnOff"))
            {
              RemoveSp(oldone, spbag, cfac, HelperFunctions.GetDeviceActionSpName(oldone, "turnOnOff", -1));
            }
          }
          else
          {
            for (int i = 1; i <= pair.Value; i++)
            {
              RemoveSp(oldone, spbag, cfac, HelperFunctions.GetDeviceActionSpName(oldone, pair.Key, i));
            }
          }
        }
        foreach (var pair in oldone.FibaroProperties)
        {
          RemoveSp(oldone, spbag, cfac, HelperFunctions.GetDevicePropertiesSpName(oldone, pair));
        }
        // The candidate is dropped only after its points are gone. From then on the compare step
        // no longer sees it, and its counterpart in newList, if any, is treated as a new channel.
        oldList.RemoveCandidate(oldone);
      }

      // Runs after the removals, so renamed points cannot collide with the points of removed channels.
      CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag, driver);

      // These are channels in newList with no entry left in oldList, so each gets a full set of
      // points.
      foreach (ZWaveDevice newone in NewCandidates)
      {
        if (driver == Driver.FibaroZWaveUsb)
        {
          // Status points get a value type and no handler. The action points below get a null
          // value type, a parameter type array and actionReceivedHandler, so values arriving for
          // them go to that delegate.
          spbag.AddSharedProperty(delcompid, HelperFunctions.GetDeviceSpName(newone, "SpSuffixDeviceValue"), typeof(object), null);
          spbag.AddSharedProperty(delcompid, HelperFunctions.GetDeviceSpName(newone, "SpSuffixDeviceUnit"), typeof(string), null);
          spbag.AddSharedProperty(delcompid, HelperFunctions.GetDeviceSpName(newone, "SpSuffixDeviceDead"), typeof(DataPointBooleanValue), null);
          spbag.AddSharedProperty(delcompid, HelperFunctions.GetDeviceSpName(newone, "SpSuffixDeviceUserDescription"), typeof(string), null);

          // The command class blocks mirror those in the removal loop and in the rename step, so
          // the three places build the same names for the same classes.
          if (newone.CommandClassList.Contains(CommandClasses.SensorAlarm))
          {
            spbag.AddSharedProperty(delcompid, HelperFunctions.GetDeviceSpName(newone, "SpSuffixFibaroAlarm"), typeof(bool), null);
            spbag.AddSharedProperty(delcompid, HelperFunctions.GetDeviceSpName(newone, "SpSuffixFibaroAlarmDelay"), typeof(uint), null);
            spbag.AddSharedProperty(delcompid, HelperFunctions.GetDeviceSpName(newone, "SpSuffixFibaroAlarmExclude"), typeof(bool), null);
            spbag.AddSharedProperty(delcompid, HelperFunctions.GetDeviceSpName(newone, "SpSuffixFibaroAlarmTimeStamp"), typeof(DateTime), null);
          }
          if (newone.CommandClassList.Contains(CommandClasses.SensorAlarmArmControl))
          {
            spbag.AddSharedProperty(delcompid, HelperFunctions.GetDeviceSpName(newone, "SpSuffixFibaroAlarmArmCondition"), typeof(string), null);
            spbag.AddSharedProperty(delcompid, HelperFunctions.GetDeviceSpName(newone, "SpSuffixFibaroAlarmArmConfig"), typeof(string), null);
            spbag.AddSharedProperty(delcompid, HelperFunctions.GetDeviceSpName(newone, "SpSuffixFibaroAlarmArmDelay"), typeof(uint), null);
            spbag.AddSharedProperty(delcompid, HelperFunctions.GetDeviceSpName(newone, "SpSuffixFibaroAlarmArmError"), typeof(string), null);
            spbag.AddSharedProperty(delcompid, HelperFunctions.GetDeviceSpName(newone, "SpSuffixFibaroAlarmArmTimeStamp"), typeof(DateTime), null);
            spbag.AddSharedProperty(delcompid, HelperFunctions.GetDeviceSpName(newone, "SpSuffixDeviceArmed"), typeof(DataPointBooleanValue), null);
          }
          if (newone.CommandClassList.Contains(CommandClasses.BasicWindowCovering))
          {
            spbag.AddSharedProperty(delcompid, HelperFunctions.GetDeviceSpName(newone, "SpSuffixFibaroLastBreachedTimestamp"), typeof(DateTime), null);
          }
          if (newone.CommandClassList.Contains(CommandClasses.Version))
          {
            spbag.AddSharedProperty(delcompid, HelperFunctions.GetDeviceSpName(newone, "SpSuffixDeviceZwaveCompany"), typeof(string), null);
            spbag.AddSharedProperty(delcompid, HelperFunctions.GetDeviceSpName(newone, "SpSuffixDeviceZwaveInfo"), typeof(string), null);
            spbag.AddSharedProperty(delcompid, HelperFunctions.GetDeviceSpName(newone, "SpSuffixDeviceZwaveVersion"), typeof(string), null);
          }
          if (newone.CommandClassList.Contains(CommandClasses.Battery)) //0x80
          {
            spbag.AddSharedProperty(delcompid, HelperFunctions.GetDeviceSpName(newone, "SpSuffixDeviceBatteryLevel"), typeof(DataPoint8BitUnsignedValue), null);
            spbag.AddSharedProperty(delcompid, HelperFunctions.GetDeviceSpName(newone, "SpSuffixDeviceBatteryLowNotification"), typeof(DataPointBooleanValue), null);
          }
          if (newone.CommandClassList.Contains(CommandClasses.Alarm))
          {
            spbag.AddSharedProperty(delcompid, HelperFunctions.GetDeviceSpName(newone, "SpSuffixDeviceTamper"), typeof(DataPointBooleanValue), null);
          }
          if (newone.CommandClassList.Contains(CommandClasses.WakeUp)) //0x84
          {
            spbag.AddSharedProperty(delcompid, HelperFunctions.GetDeviceSpName(newone, "SpSuffixDeviceWakeupTime"), typeof(DataPoint2OctetUnsignedValue), null);
          }
          if (newone.CommandClassList.Contains(CommandClasses.Meter))
          {
            spbag.AddSharedProperty(delcompid, HelperFunctions.GetDeviceSpName(newone, "SpSuffixDevicePower"), typeof(DataPoint4OctetFloatValue), null);
          }
          if (newone.CommandClassList.Contains(CommandClasses.MeterEnergy))
          {
            spbag.AddSharedProperty(delcompid, HelperFunctions.GetDeviceSpName(newone, "SpSuffixDeviceEnergy"), typeof(DataPoint4OctetFloatValue), null);
          }


          if (newone.CommandClassList.Contains(CommandClasses.CentralScene)) //0x5b
          {
            // The same count rule as in removal: three boolean button points per sub channel,
            // indexes starting at 1.
            for (int i = 1; i <= newone.NumberOfSubChannels; i++)
            {
              spbag.AddSharedProperty(delcompid, HelperFunctions.GetDeviceCentralSceneSpName(newone, i, "SpSuffixSceneControlerButtonPressed"), typeof(DataPointBooleanValue), null);
              spbag.AddSharedProperty(delcompid, HelperFunctions.GetDeviceCentralSceneSpName(newone, i, "SpSuffixSceneControlerButtonReleased"), typeof(DataPointBooleanValue), null);
              spbag.AddSharedProperty(delcompid, HelperFunctions.GetDeviceCentralSceneSpName(newone, i, "SpSuffixSceneControlerButtonHeldDown"), typeof(DataPointBooleanValue), null);
            }
          }

          foreach (KeyValuePair<string, int> pair in newone.FibaroActions)
          {
            // Single actions, with a count of 0 or 1, get one point without index; larger counts
            // get one point per index from 1 to the count.
            if (pair.Value <= 1)
            {
              // unsetArmed[PIN] is the one action whose parameter type is string; every other
              // action point takes object.
              if (pair.Key == "unsetArmed[PIN]")
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetDeviceActionSpName(newone, pair.Key, -1), null, new Type[] { typeof(string) }, actionReceivedHandler);
              else
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetDeviceActionSpName(newone, pair.Key, -1), null, new Type[] { typeof(object) }, actionReceivedHandler);
              if (pair.Key == "turnOn" && newone.FibaroActions.ContainsKey("turnOff"))
              {
                // The combined point is the only action point with a value type of its own, bool,
                // as well as a bool parameter.
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetDeviceActionSpName(newone, "turnOnOff", -1), typeof(bool), new Type[] { typeof(bool) }, actionReceivedHandler);
              }
            }
            else
            {
              for (int i = 1; i <= pair.Value; i++)
              {
                spbag.AddSharedProperty(delcompid, HelperFunctions.GetDeviceActionSpName(newone, pair.Key, i), null, new Type[] { typeof(object) }, actionReceivedHandler);
              }
            }
          }
          // FibaroProperties is enumerated as strings; each one becomes an object-typed point with
          // no handler.
          foreach (string pair in newone.FibaroProperties)
          {
            spbag.AddSharedProperty(delcompid, HelperFunctions.GetDevicePropertiesSpName(newone, pair), typeof(object), null);
          }
        }


        // Registering the channel in oldList lets the next call compare against it.
        oldList.AddCandidate(newone);
      }
    }
    /// <summary>
    /// Deletes one point by internal name, first from the network through cfac and then from the
    /// bag.
    /// </summary>
    private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
    {
      try
      {

        // The point is looked up by internal name, the same kind of name the helpers build.
        var sp = spbag.GetSharedPropertyByInternalName(spName);
        if (sp != null)
        {
          cfac.DeleteSPFromNet(sp);
          spbag.RemoveSharedProperty(sp);
        }
        else
        {
          // A missing name is only logged, so removing a channel whose points were partly created
          // still goes on.
          SimpleTrace.Error("ZWave Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
        }
      }
      catch (Exception e)
      {
        SimpleTrace.Error("ZWave - Remove Exception for channel "+candidate.GetName()+". SP = "+ spName +" :"+e.Message);
      }
    }

    /// <summary>
    /// Function to compare two lists and copy equal shared properties (sp.Name!) to new candidates
    /// There are two reasons why we replace the shared property with its name
    /// 1. The same shared property can be used for two givven ISharedPropertyCandidate's.
    ///    Therefore we replace the leted shared property by a new one, which will be added to the Candidate from the _NEW_ list
    /// 2. If the sharedpropertycandidates are different, we remove them and add the candidates residing in the new list to
    ///     the list of candidates otherwise
    /// </summary>
    /// <param name="newList">IsspareParts that can be handlded by the component</param>
    /// <param name="oldList">List of spareParts classified so far. This may already contain known SpareParts (either providec by the device manager or by the component itself. The caller knows this.)</param>
    /// <param name="NewCandidates">List of new Candidates</param>
    /// <param name="RemoveCandidates">List of Candidates to remove</param>
    private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag, Driver driver)
    {

      // Holds renames whose target name is already taken in the bag, keyed by the point's current
      // name; a second entry under the same name replaces the first.
      var swaps = new System.Collections.Hashtable();
      // Runs over oldList as left by Trim, so channels removed there are not visited.
      var enumOld = oldList.GetSharedPropertyCandidateListEnumerator();

      //running over all SharedPropertyCandidates of the oldList
      //  copying equal sharedproperties from the oldlist to the newlist
      //  putting differences in different list
      while (enumOld.MoveNext())
      {
        ISharedPropertyCandidate smallSpOld = (ISharedPropertyCandidate)enumOld.Current;
        ISharedPropertyCandidate smallSpNew = newList.GetCandidate(smallSpOld);
        if (smallSpNew != null)  // there is a sharedpropertycandidate in the new list which matchies the index of the old list
        {
          ZWaveDevice device = (ZWaveDevice)smallSpOld;
          ZWaveDevice newDevice = (ZWaveDevice)smallSpNew;

          // Both names are read before CopyFrom below overwrites the old candidate.
          var oldDeviceName = device.HierarchicalName;
          var newDeviceName = newDevice.HierarchicalName;

          // The clones are snapshots taken before CopyFrom. newOne keeps the old channel's data,
          // so old point names are built from it, and newOld keeps the new channel's data for the
          // target names.
          ZWaveDevice newOne = (ZWaveDevice)device.Clone();
          ZWaveDevice newOld = (ZWaveDevice)newDevice.Clone();

          // The same change test that Trim applies before removing channels.
          if (device.GetActionsAsCsv().Equals(newDevice.GetActionsAsCsv()) == false
            || device.GetInterfacesAsCsv().Equals(newDevice.GetInterfacesAsCsv()) == false || device.NumberOfSubChannels != newDevice.NumberOfSubChannels) //swap
          {
            RemoveCandidates.Add(smallSpOld);
            NewCandidates.Add(smallSpNew);
          }
          else //maybe swap
          {
            // The new data is copied into the object already in oldList, so that object stays
            // registered while its content changes.
            smallSpOld.CopyFrom(smallSpNew);
            // Points are renamed only when the hierarchical name differs; with an equal name they
            // keep their names.
            if (oldDeviceName != newDeviceName)
            {
              // Each Add to oldspn is paired with an Add to newspn, so index i in both lists
              // refers to the same point before and after the rename.
              StringList oldspn = new StringList();
              StringList newspn = new StringList();
              if (driver == Driver.FibaroZWaveUsb)
              {
                oldspn.Add(HelperFunctions.GetDeviceSpName(newOne, "SpSuffixDeviceValue"));
                oldspn.Add(HelperFunctions.GetDeviceSpName(newOne, "SpSuffixDeviceUnit"));
                oldspn.Add(HelperFunctions.GetDeviceSpName(newOne, "SpSuffixDeviceDead"));
                oldspn.Add(HelperFunctions.GetDeviceSpName(newOne, "SpSuffixDeviceUserDescription"));

                newspn.Add(HelperFunctions.GetDeviceSpName(newOld, "SpSuffixDeviceValue"));
                newspn.Add(HelperFunctions.GetDeviceSpName(newOld, "SpSuffixDeviceUnit"));
                newspn.Add(HelperFunctions.GetDeviceSpName(newOld, "SpSuffixDeviceDead"));
                newspn.Add(HelperFunctions.GetDeviceSpName(newOld, "SpSuffixDeviceUserDescription"));

                // Which names to include is decided by the new device's command classes.
                if (newDevice.CommandClassList.Contains(CommandClasses.SensorAlarm))
                {
                  oldspn.Add(HelperFunctions.GetDeviceSpName(newOne, "SpSuffixFibaroAlarm"));
                  oldspn.Add(HelperFunctions.GetDeviceSpName(newOne, "SpSuffixFibaroAlarmDelay"));
                  oldspn.Add(HelperFunctions.GetDeviceSpName(newOne, "SpSuffixFibaroAlarmExclude"));
                  oldspn.Add(HelperFunctions.GetDeviceSpName(newOne, "SpSuffixFibaroAlarmTimeStamp"));

                  newspn.Add(HelperFunctions.GetDeviceSpName(newOld, "SpSuffixFibaroAlarm"));
                  newspn.Add(HelperFunctions.GetDeviceSpName(newOld, "SpSuffixFibaroAlarmDelay"));
                  newspn.Add(HelperFunctions.GetDeviceSpName(newOld, "SpSuffixFibaroAlarmExclude"));
                  newspn.Add(HelperFunctions.GetDeviceSpName(newOld, "SpSuffixFibaroAlarmTimeStamp"));

                }
                if (newDevice.CommandClassList.Contains(CommandClasses.SensorAlarmArmControl))
                {
                  oldspn.Add(HelperFunctions.GetDeviceSpName(newOne, "SpSuffixFibaroAlarmArmCondition"));
                  oldspn.Add(HelperFunctions.GetDeviceSpName(newOne, "SpSuffixFibaroAlarmArmConfig"));
                  oldspn.Add(HelperFunctions.GetDeviceSpName(newOne, "SpSuffixFibaroAlarmArmDelay"));
                  oldspn.Add(HelperFunctions.GetDeviceSpName(newOne, "SpSuffixFibaroAlarmArmError"));
                  oldspn.Add(HelperFunctions.GetDeviceSpName(newOne, "SpSuffixFibaroAlarmArmTimeStamp"));
                  oldspn.Add(HelperFunctions.GetDeviceSpName(newOne, "SpSuffixDeviceArmed"));

                  newspn.Add(HelperFunctions.GetDeviceSpName(newOld, "SpSuffixFibaroAlarmArmCondition"));
                  newspn.Add(HelperFunctions.GetDeviceSpName(newOld, "SpSuffixFibaroAlarmArmConfig"));
                  newspn.Add(HelperFunctions.GetDeviceSpName(newOld, "SpSuffixFibaroAlarmArmDelay"));
                  newspn.Add(HelperFunctions.GetDeviceSpName(newOld, "SpSuffixFibaroAlarmArmError"));
                  newspn.Add(HelperFunctions.GetDeviceSpName(newOld, "SpSuffixFibaroAlarmArmTimeStamp"));
                  newspn.Add(HelperFunctions.GetDeviceSpName(newOld, "SpSuffixDeviceArmed"));
                }
                if (newDevice.CommandClassList.Contains(CommandClasses.BasicWindowCovering))
                {
                  oldspn.Add(HelperFunctions.GetDeviceSpName(newOne, "SpSuffixFibaroLastBreachedTimestamp"));
                  newspn.Add(HelperFunctions.GetDeviceSpName(newOld, "SpSuffixFibaroLastBreachedTimestamp"));
                }
                if (newDevice.CommandClassList.Contains(CommandClasses.Version))
                {
                  oldspn.Add(HelperFunctions.GetDeviceSpName(newOne, "SpSuffixDeviceZwaveCompany"));
                  oldspn.Add(HelperFunctions.GetDeviceSpName(newOne, "SpSuffixDeviceZwaveInfo"));
                  oldspn.Add(HelperFunctions.GetDeviceSpName(newOne, "SpSuffixDeviceZwaveVersion"));

                  newspn.Add(HelperFunctions.GetDeviceSpName(newOld, "SpSuffixDeviceZwaveCompany"));
                  newspn.Add(HelperFunctions.GetDeviceSpName(newOld, "SpSuffixDeviceZwaveInfo"));
                  newspn.Add(HelperFunctions.GetDeviceSpName(newOld, "SpSuffixDeviceZwaveVersion"));
                }
                if (newDevice.CommandClassList.Contains(CommandClasses.Battery)) //0x80
                {
                  oldspn.Add(HelperFunctions.GetDeviceSpName(newOne, "SpSuffixDeviceBatteryLevel"));
                  oldspn.Add(HelperFunctions.GetDeviceSpName(newOne, "SpSuffixDeviceBatteryLowNotification"));

                  newspn.Add(HelperFunctions.GetDeviceSpName(newOld, "SpSuffixDeviceBatteryLevel"));
                  newspn.Add(HelperFunctions.GetDeviceSpName(newOld, "SpSuffixDeviceBatteryLowNotification"));
                }
                if (newDevice.CommandClassList.Contains(CommandClasses.Alarm))
                {
                  oldspn.Add(HelperFunctions.GetDeviceSpName(newOne, "SpSuffixDeviceTamper"));

                  newspn.Add(HelperFunctions.GetDeviceSpName(newOld, "SpSuffixDeviceTamper"));
                }
                if (newDevice.CommandClassList.Contains(CommandClasses.WakeUp)) //0x84
                {
                  oldspn.Add(HelperFunctions.GetDeviceSpName(newOne, "SpSuffixDeviceWakeupTime"));

                  newspn.Add(HelperFunctions.GetDeviceSpName(newOld, "SpSuffixDeviceWakeupTime"));
                }
                if (newDevice.CommandClassList.Contains(CommandClasses.Meter))
                {
                  oldspn.Add(HelperFunctions.GetDeviceSpName(newOne, "SpSuffixDevicePower"));

                  newspn.Add(HelperFunctions.GetDeviceSpName(newOld, "SpSuffixDevicePower"));
                }
                if (newDevice.CommandClassList.Contains(CommandClasses.MeterEnergy))
                {
                  oldspn.Add(HelperFunctions.GetDeviceSpName(newOne, "SpSuffixDeviceEnergy"));

                  newspn.Add(HelperFunctions.GetDeviceSpName(newOld, "SpSuffixDeviceEnergy"));
                }
                if (newDevice.CommandClassList.Contains(CommandClasses.CentralScene)) //0x5b
                {
                  // The loop bound comes from newOld, but this branch is reached only when the old
                  // and new sub channel counts are equal.
                  for (int i = 1; i <= newOld.NumberOfSubChannels; i++)
                  {
                    oldspn.Add(HelperFunctions.GetDeviceCentralSceneSpName(newOne, i, "SpSuffixSceneControlerButtonPressed"));
                    oldspn.Add(HelperFunctions.GetDeviceCentralSceneSpName(newOne, i, "SpSuffixSceneControlerButtonReleased"));
                    oldspn.Add(HelperFunctions.GetDeviceCentralSceneSpName(newOne, i, "SpSuffixSceneControlerButtonHeldDown"));

                    newspn.Add(HelperFunctions.GetDeviceCentralSceneSpName(newOld, i, "SpSuffixSceneControlerButtonPressed"));
                    newspn.Add(HelperFunctions.GetDeviceCentralSceneSpName(newOld, i, "SpSuffixSceneControlerButtonReleased"));
                    newspn.Add(HelperFunctions.GetDeviceCentralSceneSpName(newOld, i, "SpSuffixSceneControlerButtonHeldDown"));
                  }
                }

                // The actions come from newOld; the action strings of both devices were equal at
                // the test above, and names are paired with the same key and index.
                foreach (KeyValuePair<string, int> pair in newOld.FibaroActions)
                {
                  if (pair.Value <= 1)
                  {
                    oldspn.Add(HelperFunctions.GetDeviceActionSpName(newOne, pair.Key, -1));
                    newspn.Add(HelperFunctions.GetDeviceActionSpName(newOld, pair.Key, -1));
                    if (pair.Key == "turnOn" && newOld.FibaroActions.ContainsKey("turnOff"))
                    {
                      oldspn.Add(HelperFunctions.GetDeviceActionSpName(newOne, "turnOnOff", -1));
                      newspn.Add(HelperFunctions.GetDeviceActionSpName(newOld, "turnOnOff", -1));
                    }
                  }
                  else
                  {
                    for (int i = 1; i <= pair.Value; i++)
                    {
                      oldspn.Add(HelperFunctions.GetDeviceActionSpName(newOne, pair.Key, i));
                      newspn.Add(HelperFunctions.GetDeviceActionSpName(newOld, pair.Key, i));
                    }
                  }
                }
                foreach (string pair in newOld.FibaroProperties)
                {
                  oldspn.Add(HelperFunctions.GetDevicePropertiesSpName(newOne, pair));
                  newspn.Add(HelperFunctions.GetDevicePropertiesSpName(newOld, pair));
                }
              }

              // For example, if oldspn[2] is A and newspn[2] is B, the point named A is renamed to
              // B, either at once or through the swap table when B already exists.
              for (int i = 0; i < oldspn.Count; i++)
              {
                // Equal names need no rename.
                if (oldspn[i] == newspn[i])
                  continue;                //the sharedproperty has already been swaped, nothing to do here

                SharedProperty sp;
                // Only a point that is still in the bag under its old name can be renamed.
                if ((sp = spbag.GetSharedPropertyByInternalName(oldspn[i])) != null)
                {
                  // The target name is held by another point, for instance when two channels
                  // exchange names. A direct rename would collide, so the pair is recorded in
                  // swaps and resolved after the loop.
                  if (spbag.ExistSharedProperty(newspn[i]))
                  {
                    var vvs = SwapCandidate.Create(sp.SPID, sp.Name, newspn[i]);
                    swaps[sp.Name] = vvs;
                  }
                  else
                  {
                    // The target name is free, so the point is renamed at once by its SPID.
                    spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, newspn[i]);
                  }
                }
                else
                {
                  // A missing old point is logged as a warning and skipped; no point is created
                  // for the new name here.
                  SimpleTrace.Warning("Shared Property not found: " + oldspn[i]);
                }
              }
            }
          }
        }
        else  //the sharedproperty has been deleted, remove corresponding candidate
        {
          // The old candidate has no match in the new list.
          RemoveCandidates.Add(smallSpOld);
        }
      }

      // Deferred swaps are applied once, after every old channel has been processed and all direct
      // renames are done.
      Sydefen.Component.Definitions.SharedPropertyCandidateUtils.SwapNames(spbag, swaps);

      //finally enumerating over the new list, and adding all shared properties not already available
      //in the old list, corresponding to the new ones to the NewCandidates List
      enumOld = newList.GetSharedPropertyCandidateListEnumerator();
      while (enumOld.MoveNext())
      {
        ISharedPropertyCandidate smallSpNew = (ISharedPropertyCandidate)enumOld.Current;
        // Channels that Trim removed from oldList fail this test, so their counterparts in the new
        // list are created again as new.
        if (oldList.Contains(smallSpNew) == false) //not available, add it finally to the new list
        {
          NewCandidates.Add(smallSpNew);
        }
      }
    }
  }
}
