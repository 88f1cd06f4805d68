/*
 * Reconciles the shared properties of Philips Hue sensors when a fresh sensor list replaces the
 * stored one. Trim first calls CompareListsAndUpdateEqualSharedProperties. That call updates
 * matching sensors in place, renames their properties when a sensor's name changed, and sorts the
 * rest into sensors to drop and sensors to add. Trim then deletes each dropped sensor's properties
 * through RemoveSp and takes it out of oldList. Last, it creates the typed properties for each new
 * sensor and appends it to oldList. After Trim, oldList is the stored record for the next
 * comparison. Property names always come from HelperFunctions.GetSpNameFromSensorName with the
 * sensor name and a fixed suffix, so the suffix sets for adding, removing and renaming must stay
 * in step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.PhillipsHue;
using Sydefen.Definitions.SharedPropertyCandidate;


namespace Sydefen.ComponentProvider.Components.PhillipsHue
{
	/// <summary>
	/// Stateless helper: every member is static and all state is passed in, so one call to Trim
	/// does the whole reconciliation.
	/// </summary>
	public class PhillipsHueSensorSharedPropertyCandidateListTrimmer {
	  /// <summary>
	  /// Mutates oldList and spbag in place and returns nothing. Every candidate in either list is
	  /// cast to PhillipsHueSensor, so the lists may only hold that type. delcompid is only
	  /// forwarded to AddSharedProperty, and cfac is only used when removing properties from the
	  /// network.
	  /// </summary>
	  public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag, ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, IComponentCommunicationFacade cfac) {
	    
	    // Filled by the comparison below with candidates present in newList but not in oldList.
	    // Each one gets its properties created and is then appended to oldList.
	    List<ISharedPropertyCandidate> newCandidates = new List<ISharedPropertyCandidate>();
	    // Filled by the comparison with old candidates that vanished from newList or whose sensor
	    // type changed. These are still in oldList until the removal loop takes them out.
	    List<ISharedPropertyCandidate> removeCandidates = new List<ISharedPropertyCandidate>();
	    // Must run before both loops. It copies updated data into surviving candidates and applies
	    // renames, so the removal and addition steps only see what truly disappeared or appeared.
	    CompareListsAndUpdateEqualSharedProperties(newList, oldList, newCandidates, removeCandidates, spbag);

	    foreach (ISharedPropertyCandidate removeCandidate in removeCandidates) {
	      // The cast sits outside any try block. A candidate of another type throws
	      // InvalidCastException out of Trim and stops the remaining removals.
	      PhillipsHueSensor sensor = (PhillipsHueSensor)removeCandidate;

	      // Each branch lists the same suffixes the addition loop creates for that type, just in a
	      // different order. Order does not matter here because each name is removed
	      // independently.
	      if (sensor.SensorType == SensorTypes.DimmSwitch) {
	  	    RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "DimmSwitchButtonDecrease"));
	  	    RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "DimmSwitchButtonIncrease"));
	  	    RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "SpNameSuffixSensorDimmswitchOffShortReleased"));
	  	    RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "SpNameSuffixSensorDimmswitchOnShortReleased"));
	  	    RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "SpNameSuffixSensorDimmswitchOffLongReleased"));
	  	    RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "SpNameSuffixSensorDimmswitchOnLongReleased"));
	  	    RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "DimmSwitchBattery"));
	  	  } else if (sensor.SensorType == SensorTypes.TapSwitch) {
	  	  	RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "TapButton1"));
	  	  	RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "TapButton2"));
	  	  	RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "TapButton3"));
	  	  	RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "TapButton4"));
	      } else if (sensor.SensorType == SensorTypes.ZLLPresence) {
	        RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "SpNameSuffixSensorZLLPresence_Sensitivity"));
	        RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "SpNameSuffixSensorZLLPresence_SensitivityMax"));
	        RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "SpNameSuffixSensorZLLPresence_Presence"));
	      } else if (sensor.SensorType == SensorTypes.ZLLTemperature) {
	        RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "SpNameSuffixSensorZLLTemperature_Temperature"));
	      } else if ((sensor.SensorType == SensorTypes.ZLLLightLevel)||(sensor.SensorType == SensorTypes.Geofence)) {
	        RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "SpNameSuffixSensorLightLevel_LightLevel"));
	        RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "SpNameSuffixSensorLightLevel_Dark"));
	        RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "SpNameSuffixSensorLightLevel_Daylight"));
	      } else if (sensor.SensorType == SensorTypes.CLIPOpenClose) {
	        RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "SpNameSuffixSensorCLIPOpenClose_Open"));
	      } else if (sensor.SensorType == SensorTypes.CLIPPresence) {
	        RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "SpNameSuffixSensorCLIPPresence_Presence"));
	      } else if (sensor.SensorType == SensorTypes.CLIPTemperature) {
	        RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "SpNameSuffixSensorCLIPTemperature_Temperature"));
	      } else if (sensor.SensorType == SensorTypes.CLIPHumidity) {
	        RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "SpNameSuffixSensorCLIPHumidity_Humidity"));
	      } else if (sensor.SensorType == SensorTypes.Daylight) {
	        RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "SpNameSuffixSensorDaylight_Daylight"));
	      } else if (sensor.SensorType == SensorTypes.CLIPGenericFlag) {
	        RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "SpNameSuffixSensorCLIPGenericFlag_Flag"));
	      } else if (sensor.SensorType == SensorTypes.CLIPGenericStatus) {
	        RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "SpNameSuffixSensorCLIPGenericStatus_Status"));
	      }

	      // The four common properties are attempted for every removed sensor whatever its type,
	      // including GenericCLIP, which the addition loop never gives them. For such a sensor,
	      // RemoveSp finds nothing and logs an error for each of the four names.
	      RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "SpNameSuffixSensorCommonManufacturerName"));
	      RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "SpNameSuffixSensorCommonModelId"));
	      RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "SpNameSuffixSensorCommonSwVersion"));
	      RemoveSp(removeCandidate, spbag, cfac, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "SpNameSuffixSensorCommonUniqueId"));

	      // Only after its properties are gone is the candidate dropped from oldList, so the
	      // stored list stops referring to it.
	      oldList.RemoveCandidate(removeCandidate);
	    }

	    // Creates properties for sensors that were not in the stored list, choosing a data point
	    // type per suffix.
	    foreach (ISharedPropertyCandidate newCandidate in newCandidates) {
	      // An exception anywhere in one sensor's additions is swallowed. It skips that sensor's
	      // remaining properties and its AddCandidate call, so the sensor stays out of oldList,
	      // while properties already added stay in spbag.
	      try {
	        PhillipsHueSensor sensor = (PhillipsHueSensor)newCandidate;

	        if (sensor.SensorType == SensorTypes.TapSwitch) {
	      	  // A tap switch gets four boolean button properties. A dimmer switch gets six boolean
	      	  // button properties and an 8-bit unsigned battery value.
	      	  spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "TapButton1"), typeof(DataPointBooleanValue), null, null, null, false, false);
	  	      spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "TapButton2"), typeof(DataPointBooleanValue), null, null, null, false, false);
	  	      spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "TapButton3"), typeof(DataPointBooleanValue), null, null, null, false, false);
	  	      spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "TapButton4"), typeof(DataPointBooleanValue), null, null, null, false, false);
	        } else if (sensor.SensorType == SensorTypes.DimmSwitch) {
	  	      spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "SpNameSuffixSensorDimmswitchOnShortReleased"), typeof(DataPointBooleanValue), null, null, null, false, false);
	  	      spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "SpNameSuffixSensorDimmswitchOffShortReleased"), typeof(DataPointBooleanValue), null, null, null, false, false);
	  	      spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "SpNameSuffixSensorDimmswitchOnLongReleased"), typeof(DataPointBooleanValue), null, null, null, false, false);
	  	      spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "SpNameSuffixSensorDimmswitchOffLongReleased"), typeof(DataPointBooleanValue), null, null, null, false, false);
	  	      spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "DimmSwitchButtonIncrease"), typeof(DataPointBooleanValue), null, null, null, false, false);
	  	      spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "DimmSwitchButtonDecrease"), typeof(DataPointBooleanValue), null, null, null, false, false);
	  	      spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "DimmSwitchBattery"), typeof(DataPoint8BitUnsignedValue), null, null, null, false, false);
	  	    } else if (sensor.SensorType == SensorTypes.ZLLPresence) {
	      	  // Presence sensors expose sensitivity and its maximum as 8-bit unsigned values and
	      	  // presence itself as a boolean.
	      	  spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "SpNameSuffixSensorZLLPresence_Sensitivity"), typeof(DataPoint8BitUnsignedValue), null, null, null, false, false);
	  	      spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "SpNameSuffixSensorZLLPresence_SensitivityMax"), typeof(DataPoint8BitUnsignedValue), null, null, null, false, false);
	  	      spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "SpNameSuffixSensorZLLPresence_Presence"), typeof(DataPointBooleanValue), null, null, null, false, false);
	  	    } else if (sensor.SensorType == SensorTypes.ZLLTemperature) {
	      	  // Temperatures, ZLL or CLIP, use the 2-octet float type. The light level below uses
	      	  // the 2-octet unsigned type, and the dark and daylight flags are booleans.
	      	  spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "SpNameSuffixSensorZLLTemperature_Temperature"), typeof(DataPoint2OctetFloatValue), null, null, null, false, false);
	  	    } else if ((sensor.SensorType == SensorTypes.ZLLLightLevel)||(sensor.SensorType == SensorTypes.Geofence)) {
	      	  spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "SpNameSuffixSensorLightLevel_LightLevel"), typeof(DataPoint2OctetUnsignedValue), null, null, null, false, false);
	  	      spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "SpNameSuffixSensorLightLevel_Dark"), typeof(DataPointBooleanValue), null, null, null, false, false);
	  	      spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "SpNameSuffixSensorLightLevel_Daylight"), typeof(DataPointBooleanValue), null, null, null, false, false);
	  	    } else if (sensor.SensorType == SensorTypes.CLIPOpenClose) {
	  	      spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "SpNameSuffixSensorCLIPOpenClose_Open"), typeof(DataPointBooleanValue), null, null, null, false, false);
	  	    } else if (sensor.SensorType == SensorTypes.CLIPPresence) {
	  	      spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "SpNameSuffixSensorCLIPPresence_Presence"), typeof(DataPointBooleanValue), null, null, null, false, false);
	  	    } else if (sensor.SensorType == SensorTypes.CLIPTemperature) {
	  	      spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "SpNameSuffixSensorCLIPTemperature_Temperature"), typeof(DataPoint2OctetFloatValue), null, null, null, false, false);
	  	    } else if (sensor.SensorType == SensorTypes.CLIPHumidity) {
	  	      spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "SpNameSuffixSensorCLIPHumidity_Humidity"), typeof(DataPoint2OctetFloatValue), null, null, null, false, false);
	  	    } else if (sensor.SensorType == SensorTypes.Daylight) {
	  	      spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "SpNameSuffixSensorDaylight_Daylight"), typeof(DataPointBooleanValue), null, null, null, false, false);
	  	    } else if (sensor.SensorType == SensorTypes.CLIPGenericFlag) {
	  	      spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "SpNameSuffixSensorCLIPGenericFlag_Flag"), typeof(DataPointBooleanValue), null, null, null, false, false);
	  	    } else if (sensor.SensorType == SensorTypes.CLIPGenericStatus) {
	  	      // A CLIP generic status is the only 4-octet signed value.
	  	      spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "SpNameSuffixSensorCLIPGenericStatus_Status"), typeof(DataPoint4OctetSignedValue), null, null, null, false, false);
	  	    }
	  	    // GenericCLIP sensors get no properties at all: they match no typed branch above and
	  	    // are excluded here. Any other type that matches no branch still gets these four
	  	    // string properties.
	  	    if (sensor.SensorType!=SensorTypes.GenericCLIP) {
		  	    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "SpNameSuffixSensorCommonManufacturerName"), typeof(string), null, null, null, false, false);
		  	    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "SpNameSuffixSensorCommonModelId"), typeof(string), null, null, null, false, false);
		  	    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "SpNameSuffixSensorCommonSwVersion"), typeof(string), null, null, null, false, false);
		  	    spbag.AddSharedProperty(delcompid, HelperFunctions.GetSpNameFromSensorName(sensor.Name, "SpNameSuffixSensorCommonUniqueId"), typeof(string), null, null, null, false, false);
	  	    }
	  	    // Appending to oldList makes the sensor count as existing on the next Trim, so its
	  	    // properties are not created twice.
	  	    oldList.AddCandidate(newCandidate);
	      }
	      catch (Exception) {
	      }
	    }
	  }

	  /// <summary>
	  /// Removes one property by its internal name. Failure of one name never stops the caller's
	  /// next RemoveSp call.
	  /// </summary>
	  private static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName) {
	    try {
	      // A missing name gives null rather than an exception, which is handled by the else
	      // branch below.
	      SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);
	      if (sp!=null) {
	        // The property is deleted from the network before it leaves the bag. If the network
	        // deletion throws, the property stays in spbag and the catch logs the message.
	        cfac.DeleteSPFromNet(sp);
	        spbag.RemoveSharedProperty(sp);
	      }
	      else {
	        // Not finding the property is logged as an error and otherwise ignored.
	        SimpleTrace.Error("Philips Hue Sensor Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
	      }
	    }
	    catch (Exception ex) {
	      // Any exception from lookup, network deletion or bag removal is logged with the sensor
	      // and property name and then dropped.
	      SimpleTrace.Error("Philips Hue Sensor Trimmer- Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + ex.Message);
	    }
	  }

    /// <summary>
    /// Walks oldList against newList. Surviving sensors of unchanged type are updated in place and
    /// their properties renamed. Vanished or retyped sensors go into RemoveCandidates, and sensors
    /// not yet stored go into NewCandidates. Renames that would collide with an existing name are
    /// only applied after every old candidate has been visited.
    /// </summary>
    private static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, List<ISharedPropertyCandidate> NewCandidates, List<ISharedPropertyCandidate> RemoveCandidates, ISharedPropertyBag spbag) {
      // Collects deferred renames, keyed by the current property name with a SwapCandidate as
      // value. Assigning the same key twice keeps only the later entry.
      Hashtable renameDictionary = new Hashtable();

      IEnumerator sharedPropertyCandidateListEnumerator = oldList.GetSharedPropertyCandidateListEnumerator();
      while (sharedPropertyCandidateListEnumerator.MoveNext()) {
        ISharedPropertyCandidate oldCandidate = (ISharedPropertyCandidate)sharedPropertyCandidateListEnumerator.Current;

				// Looks up the counterpart of this old sensor in the new list. null means the
				// sensor no longer exists.
				ISharedPropertyCandidate newCandidate = newList.GetCandidate(oldCandidate);
				if (newCandidate!=null) {
					PhillipsHueSensor oldSensor = (PhillipsHueSensor)oldCandidate;
					PhillipsHueSensor newSensor = (PhillipsHueSensor)newCandidate;

					// A changed sensor type is treated as removal. Its property set differs, so
					// renaming by position would not line up.
					if (oldSensor.SensorType==newSensor.SensorType) {
						// Both names are read before CopyFrom, so the name the old candidate had
						// before the update is kept for building its old property names.
						string oldName = oldCandidate.GetName();
					  string newName = newCandidate.GetName();
					
					  oldCandidate.CopyFrom(newCandidate);
					
					  // Properties only need renaming when the sensor name changed. Otherwise
					  // CopyFrom alone is enough.
					  if (oldName!=newName) {
					  	// Holds the property names as they are currently registered, derived from
					  	// the name before the update.
					  	StringList oldSPNamesFromOldName = new StringList();
					  	if (oldSensor.SensorType == SensorTypes.TapSwitch) {
					  	  oldSPNamesFromOldName.Add(HelperFunctions.GetSpNameFromSensorName(oldName, "TapButton1"));
					  	  oldSPNamesFromOldName.Add(HelperFunctions.GetSpNameFromSensorName(oldName, "TapButton2"));
					  	  oldSPNamesFromOldName.Add(HelperFunctions.GetSpNameFromSensorName(oldName, "TapButton3"));
					  	  oldSPNamesFromOldName.Add(HelperFunctions.GetSpNameFromSensorName(oldName, "TapButton4"));
					  	  
					  	  //CommonProperties
					  	  oldSPNamesFromOldName.Add(HelperFunctions.GetSpNameFromSensorName(oldName, "SpNameSuffixSensorCommonManufacturerName"));
					      oldSPNamesFromOldName.Add(HelperFunctions.GetSpNameFromSensorName(oldName, "SpNameSuffixSensorCommonModelId"));
					      oldSPNamesFromOldName.Add(HelperFunctions.GetSpNameFromSensorName(oldName, "SpNameSuffixSensorCommonSwVersion"));
					      oldSPNamesFromOldName.Add(HelperFunctions.GetSpNameFromSensorName(oldName, "SpNameSuffixSensorCommonUniqueId"));
					  	} else if (oldSensor.SensorType == SensorTypes.DimmSwitch) {
					  		oldSPNamesFromOldName.Add(HelperFunctions.GetSpNameFromSensorName(oldName, "SpNameSuffixSensorDimmswitchOnShortReleased"));
					  		oldSPNamesFromOldName.Add(HelperFunctions.GetSpNameFromSensorName(oldName, "SpNameSuffixSensorDimmswitchOffShortReleased"));
					  		oldSPNamesFromOldName.Add(HelperFunctions.GetSpNameFromSensorName(oldName, "SpNameSuffixSensorDimmswitchOnLongReleased"));
					  		oldSPNamesFromOldName.Add(HelperFunctions.GetSpNameFromSensorName(oldName, "SpNameSuffixSensorDimmswitchOffLongReleased"));
					  		oldSPNamesFromOldName.Add(HelperFunctions.GetSpNameFromSensorName(oldName, "DimmSwitchButtonIncrease"));
					  		oldSPNamesFromOldName.Add(HelperFunctions.GetSpNameFromSensorName(oldName, "DimmSwitchButtonDecrease"));
					  		oldSPNamesFromOldName.Add(HelperFunctions.GetSpNameFromSensorName(oldName, "DimmSwitchBattery"));
					  		
					  		//CommonProperties
					  		oldSPNamesFromOldName.Add(HelperFunctions.GetSpNameFromSensorName(oldName, "SpNameSuffixSensorCommonManufacturerName"));
					      oldSPNamesFromOldName.Add(HelperFunctions.GetSpNameFromSensorName(oldName, "SpNameSuffixSensorCommonModelId"));
					      oldSPNamesFromOldName.Add(HelperFunctions.GetSpNameFromSensorName(oldName, "SpNameSuffixSensorCommonSwVersion"));
					      oldSPNamesFromOldName.Add(HelperFunctions.GetSpNameFromSensorName(oldName, "SpNameSuffixSensorCommonUniqueId"));
					  	} else if (oldSensor.SensorType == SensorTypes.ZLLPresence) {
					      oldSPNamesFromOldName.Add(HelperFunctions.GetSpNameFromSensorName(oldName, "SpNameSuffixSensorZLLPresence_Sensitivity"));
					      oldSPNamesFromOldName.Add(HelperFunctions.GetSpNameFromSensorName(oldName, "SpNameSuffixSensorZLLPresence_SensitivityMax"));
					      oldSPNamesFromOldName.Add(HelperFunctions.GetSpNameFromSensorName(oldName, "SpNameSuffixSensorZLLPresence_Presence"));
					  	} else if (oldSensor.SensorType == SensorTypes.ZLLTemperature) {
					      oldSPNamesFromOldName.Add(HelperFunctions.GetSpNameFromSensorName(oldName, "SpNameSuffixSensorZLLTemperature_Temperature"));
					  	}	else if ((oldSensor.SensorType == SensorTypes.ZLLLightLevel)||(oldSensor.SensorType == SensorTypes.Geofence)) {
					      oldSPNamesFromOldName.Add(HelperFunctions.GetSpNameFromSensorName(oldName, "SpNameSuffixSensorLightLevel_LightLevel"));
					      oldSPNamesFromOldName.Add(HelperFunctions.GetSpNameFromSensorName(oldName, "SpNameSuffixSensorLightLevel_Dark"));
					      oldSPNamesFromOldName.Add(HelperFunctions.GetSpNameFromSensorName(oldName, "SpNameSuffixSensorLightLevel_Daylight"));
					  	}
					  	else if (oldSensor.SensorType == SensorTypes.CLIPOpenClose) {
					      oldSPNamesFromOldName.Add(HelperFunctions.GetSpNameFromSensorName(oldName, "SpNameSuffixSensorCLIPOpenClose_Open"));
					  	}
					  	else if (oldSensor.SensorType == SensorTypes.CLIPPresence) {
					      oldSPNamesFromOldName.Add(HelperFunctions.GetSpNameFromSensorName(oldName, "SpNameSuffixSensorCLIPPresence_Presence"));
					  	}
					  	else if (oldSensor.SensorType == SensorTypes.CLIPTemperature) {
					      oldSPNamesFromOldName.Add(HelperFunctions.GetSpNameFromSensorName(oldName, "SpNameSuffixSensorCLIPTemperature_Temperature"));
					  	}
					  	else if (oldSensor.SensorType == SensorTypes.CLIPHumidity) {
					      oldSPNamesFromOldName.Add(HelperFunctions.GetSpNameFromSensorName(oldName, "SpNameSuffixSensorCLIPHumidity_Humidity"));
					  	}
					  	else if (oldSensor.SensorType == SensorTypes.Daylight) {
					      oldSPNamesFromOldName.Add(HelperFunctions.GetSpNameFromSensorName(oldName, "SpNameSuffixSensorDaylight_Daylight"));
					  	}
					  	else if (oldSensor.SensorType == SensorTypes.CLIPGenericFlag) {
					      oldSPNamesFromOldName.Add(HelperFunctions.GetSpNameFromSensorName(oldName, "SpNameSuffixSensorCLIPGenericFlag_Flag"));
					  	}
					  	else if (oldSensor.SensorType == SensorTypes.CLIPGenericStatus) {
					      oldSPNamesFromOldName.Add(HelperFunctions.GetSpNameFromSensorName(oldName, "SpNameSuffixSensorCLIPGenericStatus_Status"));
					  	}
					  	// Types other than tap and dimmer switches, which already added them, and
					  	// GenericCLIP get the four common names last. A ZLLPresence sensor
					  	// therefore yields 3 + 4 = 7 names, and a GenericCLIP sensor yields none.
					  	if ((oldSensor.SensorType != SensorTypes.TapSwitch) && (oldSensor.SensorType != SensorTypes.DimmSwitch) && (oldSensor.SensorType != SensorTypes.GenericCLIP)) {
					      oldSPNamesFromOldName.Add(HelperFunctions.GetSpNameFromSensorName(oldName, "SpNameSuffixSensorCommonManufacturerName"));
					      oldSPNamesFromOldName.Add(HelperFunctions.GetSpNameFromSensorName(oldName, "SpNameSuffixSensorCommonModelId"));
					      oldSPNamesFromOldName.Add(HelperFunctions.GetSpNameFromSensorName(oldName, "SpNameSuffixSensorCommonSwVersion"));
					      oldSPNamesFromOldName.Add(HelperFunctions.GetSpNameFromSensorName(oldName, "SpNameSuffixSensorCommonUniqueId"));
					  	}
					  	
					  	// Built with the same branches from the new name. Because the types are
					  	// equal, both lists have the same length and the same suffix at each
					  	// index, so index i pairs an old name with its target. For example, a tap
					  	// switch yields eight pairs: four buttons, then four common properties.
					  	StringList oldSPNamesFromNewName = new StringList();
					  	if (newSensor.SensorType == SensorTypes.TapSwitch) {
					  	  oldSPNamesFromNewName.Add(HelperFunctions.GetSpNameFromSensorName(newName, "TapButton1"));
					  	  oldSPNamesFromNewName.Add(HelperFunctions.GetSpNameFromSensorName(newName, "TapButton2"));
					  	  oldSPNamesFromNewName.Add(HelperFunctions.GetSpNameFromSensorName(newName, "TapButton3"));
					  	  oldSPNamesFromNewName.Add(HelperFunctions.GetSpNameFromSensorName(newName, "TapButton4"));

					  	  //CommonProperties
					  	  oldSPNamesFromNewName.Add(HelperFunctions.GetSpNameFromSensorName(newName, "SpNameSuffixSensorCommonManufacturerName"));
					      oldSPNamesFromNewName.Add(HelperFunctions.GetSpNameFromSensorName(newName, "SpNameSuffixSensorCommonModelId"));
					      oldSPNamesFromNewName.Add(HelperFunctions.GetSpNameFromSensorName(newName, "SpNameSuffixSensorCommonSwVersion"));
					      oldSPNamesFromNewName.Add(HelperFunctions.GetSpNameFromSensorName(newName, "SpNameSuffixSensorCommonUniqueId"));
					  	} else if (newSensor.SensorType == SensorTypes.DimmSwitch) {
					  		oldSPNamesFromNewName.Add(HelperFunctions.GetSpNameFromSensorName(newName, "SpNameSuffixSensorDimmswitchOnShortReleased"));
					  		oldSPNamesFromNewName.Add(HelperFunctions.GetSpNameFromSensorName(newName, "SpNameSuffixSensorDimmswitchOffShortReleased"));
					  		oldSPNamesFromNewName.Add(HelperFunctions.GetSpNameFromSensorName(newName, "SpNameSuffixSensorDimmswitchOnLongReleased"));
					  		oldSPNamesFromNewName.Add(HelperFunctions.GetSpNameFromSensorName(newName, "SpNameSuffixSensorDimmswitchOffLongReleased"));
					  		oldSPNamesFromNewName.Add(HelperFunctions.GetSpNameFromSensorName(newName, "DimmSwitchButtonIncrease"));
					  		oldSPNamesFromNewName.Add(HelperFunctions.GetSpNameFromSensorName(newName, "DimmSwitchButtonDecrease"));
					  		oldSPNamesFromNewName.Add(HelperFunctions.GetSpNameFromSensorName(newName, "DimmSwitchBattery"));

					  		//CommonProperties
					  		oldSPNamesFromNewName.Add(HelperFunctions.GetSpNameFromSensorName(newName, "SpNameSuffixSensorCommonManufacturerName"));
					      oldSPNamesFromNewName.Add(HelperFunctions.GetSpNameFromSensorName(newName, "SpNameSuffixSensorCommonModelId"));
					      oldSPNamesFromNewName.Add(HelperFunctions.GetSpNameFromSensorName(newName, "SpNameSuffixSensorCommonSwVersion"));
					      oldSPNamesFromNewName.Add(HelperFunctions.GetSpNameFromSensorName(newName, "SpNameSuffixSensorCommonUniqueId"));
					  	} else if (newSensor.SensorType == SensorTypes.ZLLPresence) {
					      oldSPNamesFromNewName.Add(HelperFunctions.GetSpNameFromSensorName(newName, "SpNameSuffixSensorZLLPresence_Sensitivity"));
					      oldSPNamesFromNewName.Add(HelperFunctions.GetSpNameFromSensorName(newName, "SpNameSuffixSensorZLLPresence_SensitivityMax"));
					      oldSPNamesFromNewName.Add(HelperFunctions.GetSpNameFromSensorName(newName, "SpNameSuffixSensorZLLPresence_Presence"));
					  	} else if (newSensor.SensorType == SensorTypes.ZLLTemperature) {
					      oldSPNamesFromNewName.Add(HelperFunctions.GetSpNameFromSensorName(newName, "SpNameSuffixSensorZLLTemperature_Temperature"));
					  	}	else if ((newSensor.SensorType == SensorTypes.ZLLLightLevel)||(newSensor.SensorType == SensorTypes.Geofence)) {
					      oldSPNamesFromNewName.Add(HelperFunctions.GetSpNameFromSensorName(newName, "SpNameSuffixSensorLightLevel_LightLevel"));
					      oldSPNamesFromNewName.Add(HelperFunctions.GetSpNameFromSensorName(newName, "SpNameSuffixSensorLightLevel_Dark"));
					      oldSPNamesFromNewName.Add(HelperFunctions.GetSpNameFromSensorName(newName, "SpNameSuffixSensorLightLevel_Daylight"));
					  	}
					  	else if (newSensor.SensorType == SensorTypes.CLIPOpenClose) {
					      oldSPNamesFromNewName.Add(HelperFunctions.GetSpNameFromSensorName(newName, "SpNameSuffixSensorCLIPOpenClose_Open"));
					  	}
					  	else if (newSensor.SensorType == SensorTypes.CLIPPresence) {
					      oldSPNamesFromNewName.Add(HelperFunctions.GetSpNameFromSensorName(newName, "SpNameSuffixSensorCLIPPresence_Presence"));
					  	}
					  	else if (newSensor.SensorType == SensorTypes.CLIPTemperature) {
					      oldSPNamesFromNewName.Add(HelperFunctions.GetSpNameFromSensorName(newName, "SpNameSuffixSensorCLIPTemperature_Temperature"));
					  	}
					  	else if (newSensor.SensorType == SensorTypes.CLIPHumidity) {
					      oldSPNamesFromNewName.Add(HelperFunctions.GetSpNameFromSensorName(newName, "SpNameSuffixSensorCLIPHumidity_Humidity"));
					  	}
					  	else if (newSensor.SensorType == SensorTypes.Daylight) {
					      oldSPNamesFromNewName.Add(HelperFunctions.GetSpNameFromSensorName(newName, "SpNameSuffixSensorDaylight_Daylight"));
					  	}
					  	else if (newSensor.SensorType == SensorTypes.CLIPGenericFlag) {
					      oldSPNamesFromNewName.Add(HelperFunctions.GetSpNameFromSensorName(newName, "SpNameSuffixSensorCLIPGenericFlag_Flag"));
					  	}
					  	else if (newSensor.SensorType == SensorTypes.CLIPGenericStatus) {
					      oldSPNamesFromNewName.Add(HelperFunctions.GetSpNameFromSensorName(newName, "SpNameSuffixSensorCLIPGenericStatus_Status"));
					  	}
					  	if ((newSensor.SensorType != SensorTypes.TapSwitch) && (newSensor.SensorType != SensorTypes.DimmSwitch) && (newSensor.SensorType != SensorTypes.GenericCLIP)) {
					      oldSPNamesFromNewName.Add(HelperFunctions.GetSpNameFromSensorName(newName, "SpNameSuffixSensorCommonManufacturerName"));
					      oldSPNamesFromNewName.Add(HelperFunctions.GetSpNameFromSensorName(newName, "SpNameSuffixSensorCommonModelId"));
					      oldSPNamesFromNewName.Add(HelperFunctions.GetSpNameFromSensorName(newName, "SpNameSuffixSensorCommonSwVersion"));
					      oldSPNamesFromNewName.Add(HelperFunctions.GetSpNameFromSensorName(newName, "SpNameSuffixSensorCommonUniqueId"));
					  	}
					  	
					    // Indexing the second list by the first list's count relies on that equal
					    // length.
					    for (int i=0; i<oldSPNamesFromOldName.Count; i++) {
					    	// Pairs whose names already agree need no rename.
					    	if (oldSPNamesFromOldName[i] != oldSPNamesFromNewName[i]) {
					    		SharedProperty sp = spbag.GetSharedPropertyByInternalName(oldSPNamesFromOldName[i]);
					    		if (sp!=null) {
					    		  // If the target name is already taken, for example by another
					    		  // sensor's property when two sensors exchange names, a direct
					    		  // rename would clash. The rename is recorded for SwapNames
					    		  // instead.
					    		  if (spbag.ExistSharedProperty(oldSPNamesFromNewName[i])) {
					               //rewrite is required
					               SwapCandidate sc = SwapCandidate.Create(sp.SPID, sp.Name, oldSPNamesFromNewName[i]);
					               // Keyed by the property's current name, so two renames of the
					               // same property in one pass leave only the last.
					               renameDictionary[sp.Name] = sc;
					             }
					             else {
					             	//clean from rename
						           spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, oldSPNamesFromNewName[i]);
						         }
					    		}
					    		else {
					    			// A property expected under the old name but missing is logged
					    			// as a warning and skipped, and the other pairs are still
					    			// processed.
					    			SimpleTrace.Warning("Shared Property not found: " + oldSPNamesFromOldName[i]);
					    		}
					      }
					    }
					  }	
					}
					else {
						// Retyped sensors are removed with their old type's property set.
						RemoveCandidates.Add(oldCandidate);
					}
				}
				else {
					// Sensors absent from the new list are removed.
					RemoveCandidates.Add(oldCandidate);
				}
      }
      
      // Deferred renames run after every direct rename, so the whole batch of conflicting names is
      // resolved at once.
      SharedPropertyCandidateUtils.SwapNames(spbag, renameDictionary);
            
      // Second pass: every new candidate that oldList does not contain becomes a new sensor.
      sharedPropertyCandidateListEnumerator = newList.GetSharedPropertyCandidateListEnumerator();
      while (sharedPropertyCandidateListEnumerator.MoveNext()) {
        ISharedPropertyCandidate newCandidate = (ISharedPropertyCandidate)sharedPropertyCandidateListEnumerator.Current;
        // oldList still holds the candidates just queued for removal, because Trim removes them
        // only after this method returns.
        if (!oldList.Contains(newCandidate)) {
          NewCandidates.Add(newCandidate);
        }
      }
    }
	}
}
