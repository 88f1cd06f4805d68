/*
 * Turns value changes on BACnet objects into typed values and pushes them to shared properties and
 * driver gateways, and answers incoming BACnet service requests. HandlePropertyChangedSydefenStuff
 * looks up the channel, converts the raw value by the channel's object type, refreshes trend
 * record counts, then fills shared properties: the decoded value, the limit flag, the date and
 * time parts and, through UpdateTextRepresentation, a readable text. Device control, who-has and
 * file transfer callbacks answer directly. The property and COV callbacks either enqueue a request
 * object on _handlePropertyRequestsQueue or call the matching Handle method under m_lockObject,
 * depending on _Property_PriorizeRemotePropertyRequests. Every callback except OnWhoHas does
 * nothing while _DriverActivated is false.
 */
using System;
using System.Threading;
using System.IO;
using System.Collections.Generic;
using System.IO.BACnet;
using System.IO.BACnet.Storage;
using System.Collections.Concurrent;
using Sydefen.Definitions;
using Sydefen.Definitions.BacNet;
using Sydefen.Definitions.BacNetServer;
using Sydefen.Definitions.DataPoint;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.ConfigData;
using Sydefen.Component.Definitions.ConfigData.Requests;
using System.CodeDom.Compiler;
using System.Linq;
using Object = System.IO.BACnet.Storage.Object;

namespace Sydefen.ComponentProvider.Components.BacNetServer
{
    public partial class BacNetServerComponent : SydefenComponent, IDataConfigAccess
	{
        #region Private message handling methods
        /// <summary>
        /// Handle communication with Gateway. Check if custom sydefen object and forword to gateway.
        /// </summary>
        /// <param name="value">COV subscription value</param>
        /// <param name="object_id">given object id</param>
        private BacNetServerChannel HandlePropertyChangedSydefenStuff(IList<BacnetValue> value, BacnetObjectId object_id)
		{
			// Determine type of object where the COV notification is from.
			BacNetServerChannel channel = null;

		    // Only the first element decides the conversion. An empty list, or a null first value,
		    // throws here before any channel lookup is done.
		    object valueObject = value[0].Value;

		    // This runtime type is checked later only by the date and time cases, to choose
		    // between DateTime decoding and tick decoding.
		    Type valueType = valueObject.GetType();

			// ReSharper disable once InconsistentNaming
			bool toBeForwardedToDriverGateways = false;
			// The placeholder object stays in place for object types with no conversion case, and
			// for octet strings that are neither byte[] nor char[]. ValueChanged then receives
			// that placeholder.
			object convertedValue = new object();

			// The key is built from the object type and instance in the same format used to fill
			// channelMapTypeIdToChannel. An object with no channel skips all processing, and the
			// method returns null.
			string identifier = GetChannelSpecificString(object_id.type, object_id.instance);

			if (channelMapTypeIdToChannel.ContainsKey(identifier))
			{
				channel = channelMapTypeIdToChannel[identifier];

				// The channel's configured ObjectType picks the conversion, not object_id.type. A
				// channel's own type therefore wins if the two differ.
				switch (channel.ObjectType)
				{
		    		case BacnetObjectTypes.OBJECT_INTEGER_VALUE:
			    		// Convert throws OverflowException or FormatException for values outside
			    		// the Int32 range. Nothing here catches it, so the exception reaches the
			    		// caller.
			    		convertedValue = Convert.ToInt32(value[0].Value);
			    		toBeForwardedToDriverGateways = true;
			    		break;
		    		case BacnetObjectTypes.OBJECT_POSITIVE_INTEGER_VALUE:
			    		convertedValue = Convert.ToUInt32(value[0].Value);
			    		toBeForwardedToDriverGateways = true;
			    		break;
		    		case BacnetObjectTypes.OBJECT_OCTETSTRING_VALUE:
			    		// Octet strings can arrive as raw bytes or as characters. Both forms
			    		// become a string through the shared helpers, so the channel always stores
			    		// text for this type.
			    		if (value[0].Value.GetType() == typeof(byte[]))
			    		{
			    		    convertedValue = GetStringFromByteArray((byte[])value[0].Value);
			    		}
			    		else if (value[0].Value.GetType() == typeof(char[]))
			    		{
			    		    convertedValue = GetStringFromCharArray((char[])value[0].Value);
			    		}
			    		toBeForwardedToDriverGateways = true;
			    		break;
		    		case BacnetObjectTypes.OBJECT_CHARACTERSTRING_VALUE:
			    		convertedValue = Convert.ToString(value[0].Value);
			    		toBeForwardedToDriverGateways = true;
			    		break;
		    		// Binary states are stored as uint (0 or 1). Later, for outputs and values
		    		// only, Convert.ToBoolean maps any nonzero value to true before sending.
		    		case BacnetObjectTypes.OBJECT_BINARY_INPUT:
		    		case BacnetObjectTypes.OBJECT_BINARY_OUTPUT:
		    		case BacnetObjectTypes.OBJECT_BINARY_VALUE:
			    		convertedValue = Convert.ToUInt32(value[0].Value);
			    		toBeForwardedToDriverGateways = true;
			    		break;
		    		case BacnetObjectTypes.OBJECT_ANALOG_INPUT:
		    		case BacnetObjectTypes.OBJECT_ANALOG_OUTPUT:
		    		case BacnetObjectTypes.OBJECT_ANALOG_VALUE:
			    		// Analog objects are narrowed to float. Large analog values keep double
			    		// precision in the next case.
			    		convertedValue = Convert.ToSingle(value[0].Value);
			    		toBeForwardedToDriverGateways = true;
			    		break;
		    		case BacnetObjectTypes.OBJECT_LARGE_ANALOG_VALUE:
			    		convertedValue = Convert.ToDouble(value[0].Value);
			    		toBeForwardedToDriverGateways = true;
			    		break;
		    		case BacnetObjectTypes.OBJECT_MULTI_STATE_INPUT:
		    		case BacnetObjectTypes.OBJECT_MULTI_STATE_OUTPUT:
		    		case BacnetObjectTypes.OBJECT_MULTI_STATE_VALUE:
			    		convertedValue = Convert.ToUInt32(value[0].Value);
			    		toBeForwardedToDriverGateways = true;
			    		break;
		    		case BacnetObjectTypes.OBJECT_DATETIME_VALUE:
			    		// With DateTime input, value[0] supplies the day and value[1] supplies the
			    		// time of day, so two elements are required. For example, a time element
			    		// of 13:45:10.250 is merged onto the day taken from value[0].
			    		if (valueType == typeof (DateTime))
			    		{
			    		    DateTime date = Convert.ToDateTime(value[0].Value);
			    		    DateTime time = Convert.ToDateTime(value[1].Value);
 
			    		    convertedValue = new DateTime(date.Year, date.Month, date.Day,
			    		        time.Hour, time.Minute, time.Second, time.Millisecond);
			    		}
						// when connecting to a loxone miniserver, BacnetClient class delivers date infos as 64 bit integer
			    		// this now is a workaround, because usually this would be handled by a correctly decoded object
			    		else if (valueType == typeof (long))
			    		{
			    		    // A long is taken as DateTime ticks. Going through Convert.ToUInt64
			    		    // makes a negative long throw OverflowException.
			    		    convertedValue = new DateTime((long)Convert.ToUInt64(value[0].Value));
			    		}
			    		toBeForwardedToDriverGateways = true;
			    		break;
		    		case BacnetObjectTypes.OBJECT_DATE_VALUE:
			    		if (valueType == typeof (DateTime))
			    		{
			    		    DateTime dateTime = Convert.ToDateTime(value[0].Value);

			    		    // Only the calendar day is kept. The time part is zeroed to midnight.
			    		    convertedValue = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day,
			    		        0, 0, 0, 0);
			    		}
			    		else if (valueType == typeof (long))
			    		{
			    		    convertedValue = new DateTime((long)Convert.ToUInt64(value[0].Value));
			    		}
			    		toBeForwardedToDriverGateways = true;
			    		break;
		    		case BacnetObjectTypes.OBJECT_TIME_VALUE:
			    		if (valueType == typeof (DateTime))
			    		{
			    		    DateTime time = Convert.ToDateTime(value[0].Value);
			    		    // Only the time of day is kept, placed on day 1 of month 1 of year 1.
			    		    convertedValue = new DateTime(1, 1, 1,
			    		        time.Hour, time.Minute, time.Second, time.Millisecond);
			    		}
			    		else if (valueType == typeof (long))
			    		{
			    		    convertedValue = new DateTime((long)Convert.ToUInt64(value[0].Value));
			    		}
			    		toBeForwardedToDriverGateways = true;
			    		break;
		    		// These types leave convertedValue as the placeholder and leave the forwarding
		    		// flag false, so they never reach the driver gateways.
		    		case BacnetObjectTypes.OBJECT_CALENDAR:
		    		case BacnetObjectTypes.OBJECT_COMMAND:
		    		case BacnetObjectTypes.OBJECT_DEVICE:
		    		case BacnetObjectTypes.OBJECT_EVENT_ENROLLMENT:
		    		case BacnetObjectTypes.OBJECT_FILE:
		    		case BacnetObjectTypes.OBJECT_GROUP:
		    		case BacnetObjectTypes.OBJECT_LOOP:
		    		case BacnetObjectTypes.OBJECT_DATEPATTERN_VALUE:
		    		case BacnetObjectTypes.OBJECT_DATETIMEPATTERN_VALUE:
		    		case BacnetObjectTypes.OBJECT_TIMEPATTERN_VALUE:
			    		break;
					default:
						break;
				}

				//
				// handling of supported properties of object of type processed above
				bool valueChanged = channel.ValueChanged("DecodedValue", convertedValue, true);

			    // The trend update runs whether or not the value changed. It looks for the trend
			    // log object that shares the channel's instance number.
			    if (channel.TrendSupport)
			    {
                    //
                    // Update trend log record count of trend object
			    	Object trendLogObject = m_storage.FindObject(new BacnetObjectId(BacnetObjectTypes.OBJECT_TREND_LOG, object_id.instance));
					if (trendLogObject != null)
					{
						foreach (Property p in trendLogObject.Properties)
						{
							if (p.Id.Equals(BacnetPropertyIds.PROP_RECORD_COUNT))
							{
								// Counts are stored as one-element string arrays in decimal text,
								// the same form other storage property values use in this code.
								p.Value = new string[] { String.Format("{0}", channel.TrendLog.Count) };
							}
							else if (p.Id.Equals(BacnetPropertyIds.PROP_TOTAL_RECORD_COUNT))
							{
								p.Value = new string[] { String.Format("{0}", channel.TrendLogTotalRecordCount) };
							}
						}
					}
				}
			    
			    // Only a change reported by ValueChanged reaches the shared properties, the text
			    // representation and the gateways.
			    if (valueChanged)
			    {
				    //
				    // special handling of sydefen gateway properties
			    	SharedProperty sharedProperty =
			    		SharedProperties.GetSharedPropertyByInternalName(
			    			HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpValue"));
			    	// The property name is derived from the channel name with the "DynSpValue"
			    	// suffix. When no such property exists, the value is not sent there, but the
			    	// steps below still run.
			    	if (sharedProperty != null)
			    	{
			    		// Binary inputs are left out here, so they send the uint state, while
			    		// binary outputs and values send a bool.
			    		if (channel.ObjectType == BacnetObjectTypes.OBJECT_BINARY_OUTPUT ||
			    			channel.ObjectType == BacnetObjectTypes.OBJECT_BINARY_VALUE)
			    		{
							//
							// Send boolean to binary sydefen object
			    			sharedProperty.SendValue(Convert.ToBoolean(convertedValue));
			    		}
			    		else
			    		{
							//
							// Send others to convert sydefen data object
                            sharedProperty.SendValue(convertedValue);
			    		}
			    	}

					//
					// Show "limit exceeded" for analog and integer types
                    // if the value is outside of lower and upper limit
			    	if (channel.ObjectType == BacnetObjectTypes.OBJECT_INTEGER_VALUE 
                        || channel.ObjectType == BacnetObjectTypes.OBJECT_POSITIVE_INTEGER_VALUE 
                        || channel.ObjectType == BacnetObjectTypes.OBJECT_ANALOG_OUTPUT
                        || channel.ObjectType == BacnetObjectTypes.OBJECT_ANALOG_VALUE 
                        || channel.ObjectType == BacnetObjectTypes.OBJECT_LARGE_ANALOG_VALUE)
			    	{
			    		// The limit check covers integer, positive integer, analog output, analog
			    		// value and large analog objects. Analog inputs and multi-state objects
			    		// get no limit flag.
			    		SharedProperty sharedPropLimitExceeded =
			    			SharedProperties.GetSharedPropertyByInternalName(
			    				HelperFunctions.GetSpNameFromChannelName(channel.Name, 
                                    "DynSpLimitExceeded"));
			    		// Both bounds are inclusive. With LowerLimit 0 and UpperLimit 100, a value
			    		// of 100 sends false and 100.5 sends true.
			    		if(channel.LowerLimit <= Convert.ToDouble(convertedValue) && 
			    		   Convert.ToDouble(convertedValue) <= channel.UpperLimit)
			    		{
			    			if (sharedPropLimitExceeded != null)
			    			{
			    				sharedPropLimitExceeded.SendValue(new DataPointBooleanValue(false));
			    			}
			    		}
			    		else
			    		{
			    			if (sharedPropLimitExceeded != null)
			    			{
			    				sharedPropLimitExceeded.SendValue(new DataPointBooleanValue(true));
			    			}
			    		}
			    	}
			    
					//
					// Handle dated object
			    	if (channel.ObjectType == BacnetObjectTypes.OBJECT_DATETIME_VALUE)
			    	{
			    	    // Both wrappers are built from the same converted DateTime. The casts
			    	    // expect the DATETIME case above to have produced a DateTime.
			    	    DataPointDateValue dpwr = new DataPointDateValue((DateTime) convertedValue);
			    	    DataPointTimeValue tpwr = new DataPointTimeValue((DateTime) convertedValue);

			    	    // sharedProperty is reused for the time-part property and then for the
			    	    // date-part property. Each is sent only when it exists.
			    	    sharedProperty =
			    			SharedProperties.GetSharedPropertyByInternalName(
			    				HelperFunctions.GetSpNameFromChannelName(channel.Name, 
                                    "DynSpSpNameSuffixDateTime_Time"));
			    		if (sharedProperty != null)
			    		{
			    			sharedProperty.SendValue(tpwr);
			    		}

			    		sharedProperty =
			    			SharedProperties.GetSharedPropertyByInternalName(
			    				HelperFunctions.GetSpNameFromChannelName(channel.Name, 
                                    "DynSpSpNameSuffixDateTime_Date"));
			    		if (sharedProperty != null)
			    		{
			    			sharedProperty.SendValue(dpwr);
			    		}
				    }

					//
					// Update current String representation
					UpdateTextRepresentation(channel, convertedValue);

					// The flag is set only by the cases that convert a value, so placeholder
					// values are never echoed to gateways.
					if (toBeForwardedToDriverGateways)
					{
                        // echo value to driver gateway of IEC104 connection subscription
                        SendValueToDriverGateways(channel, convertedValue);
                    }
			    }

        	}
        	// The result is null when no channel matches the object, otherwise it is the matched
        	// channel even if nothing changed.
        	return channel;
        }

    	/// <summary>
    	/// Used to translate communication string from sydefen package into user readable string, for
    	/// forwarded values in list, if this object id is in the list
    	/// </summary>
    	/// <param name="channel"></param>
    	/// <param name="currentObjectValue"></param>
    	private void UpdateTextRepresentation(BacNetServerChannel channel, object currentObjectValue)
    	{
			// An unknown unit code yields an empty unit string, not an error.
			int unitCode = channel.UnitCode;
    		string unit = GetUnitFromUnitId(unitCode);
			string representation = "";

			int referenceId = channel.TextReferenceId;

			// A TextReferenceId of -1 means the channel has no state-text list. Any other id takes
			// the value as a uint index into that list.
			if (referenceId != -1)
    		{
                //
                // No conversion needed, because representation list itself is based on human
                // readable descriptions, no like following that provides representations based
                // on numbers
    		    representation = GetMultiStateRepresentation(Convert.ToUInt32(currentObjectValue), referenceId);
    		}
    		else
    		{
    			// A null value leaves the representation empty. The empty text is still sent below
    			// when the property exists.
    			if (currentObjectValue != null)
    			{
    				// Octet strings show only the decoded text, without a unit. Any other runtime
    				// type leaves the representation empty.
    				if (channel.ObjectType == BacnetObjectTypes.OBJECT_OCTETSTRING_VALUE)
    				{
    	    			if (currentObjectValue.GetType() == typeof(byte[])) 
					    {
						    representation = GetStringFromByteArray((byte[])currentObjectValue);
					    }
					    else if (currentObjectValue.GetType() == typeof(char[])) 
					    {
						    representation = GetStringFromCharArray((char[])currentObjectValue);
					    }
    				}
    				else
    				{
    					// The value is formatted with the current culture and a space plus the
    					// unit text is appended. For example, 21.5 with unit "kW" gives "21.5 kW",
    					// and an unknown unit gives "21.5 " with a trailing space.
    					representation = currentObjectValue + " " + unit;
    				}
    			}
    		}

    		// The text goes to the property derived with the "DynSpTextRepresentation" suffix.
    		SharedProperty sharedProp =
    			SharedProperties.GetSharedPropertyByInternalName(
    				HelperFunctions.GetSpNameFromChannelName(channel.Name, 
                        "DynSpTextRepresentation"));
    		if (sharedProp != null)
    		{
    			sharedProp.SendValue(representation);
    		}
    	}

        /// <summary>
        /// Get string representation from multi state value
        /// </summary>
        /// <param name="value"></param>
        /// <param name="referenceIndex"></param>
        /// <returns></returns>
        private string GetMultiStateRepresentation(uint value, int referenceIndex)
        {
        	// "n.a." is returned when the list id is unknown or the value points past the end of
        	// the list.
        	string retValue = "n.a.";
            // The list must exist and hold more entries than value. With the states
            // ["Off","On","Auto"], value 2 gives "Auto" and value 3 gives "n.a.".
            if (value >= 0 &&
                _MultiStateRepresentations.ContainsKey(referenceIndex) &&
                _MultiStateRepresentations[referenceIndex].Count > value)
            {
                // The index is zero-based, so the state numbers used here start at 0.
                retValue = _MultiStateRepresentations[referenceIndex][(int)value];
            }
            return retValue;
        }

        /// <summary>
        /// Get string of BACnet/Sydefen ids
        /// </summary>
        /// <param name="unitID"></param>
        /// <returns></returns>
        private string GetUnitFromUnitId(int unitID)
        {
        	// Unknown unit ids give an empty string, and callers append it without checking.
        	string retValue = "";
            if (_Units.ContainsKey(unitID))
            {
                retValue = _Units[unitID];
            }
            return retValue;
        }

        #endregion

        /// <summary>
        /// Drops expired subscriptions, then drops any object left with no subscribers.
        /// </summary>
        private void RemoveOldSubscriptions()
        {
            // Emptied object ids are collected first and removed after the loop, so
            // m_subscriptions is not changed while it is being enumerated.
            LinkedList<BacnetObjectId> remObjectIds = new LinkedList<BacnetObjectId>();
            // Go over all objects.
            foreach (KeyValuePair<BacnetObjectId, List<Subscription>> pair in m_subscriptions)
            {
                // Expired entries are removed in place from each object's list.
                for (int i = 0; i < pair.Value.Count; i++)
                {
                    // If expired, remove
                    if (pair.Value[i].GetTimeRemaining() < 0)
                    {
                        // A negative remaining time counts as expired. Exactly zero is still kept.
                        pair.Value.RemoveAt(i);
                        // Stepping back makes the element that shifted into slot i get checked
                        // too. With expired entries at 1 and 2, removing 1 moves the old 2 to slot
                        // 1, which is checked next.
                        i--;
                    }
                }
                // If no subscription remains delete list of subscriptions
                if (pair.Value.Count == 0)
                    remObjectIds.AddLast(pair.Key);
            }
            // Remove objects that has no subscribers
            foreach (BacnetObjectId objectId in remObjectIds)
            {
                // Only ids whose lists became empty in the loop above are removed.
                m_subscriptions.Remove(objectId);
            }

            //
            // in debugging mode print subscriptions
            CountSubscriptions();
        }

        #region BACnet callback methods

        #region RemoteQuery_Administrate_Device_Communication_and_Commands

        /// <summary>
        /// The password and time_duration arguments are not used. Only enable_disable decides the
        /// reply.
        /// </summary>
        private void OnDeviceCommunicationControl(BacnetClient sender, BacnetAddress adr, byte invoke_id,
            uint time_duration, uint enable_disable, string password, BacnetMaxSegments max_segments)
        {
            //
            // if driver is not activated return and do nothing
            if (!_DriverActivated)
            {
                return;
            }

            try
            {
                // Code 0 enables and code 1 disables, and both are acknowledged, though disable
                // changes nothing. Code 2 disables initiation, and it and any unknown code get a
                // device error.
                switch (enable_disable)
                {
                    case 0:
                        PrintDevelopmentDebugMessage("Enable communication? Sure!");
                        sender.SimpleAckResponse(adr, BacnetConfirmedServices.SERVICE_CONFIRMED_DEVICE_COMMUNICATION_CONTROL, invoke_id);
                        break;
                    case 1:
                        PrintDevelopmentDebugMessage("Disable communication? ... smile and wave (ignored)");
                        sender.SimpleAckResponse(adr, BacnetConfirmedServices.SERVICE_CONFIRMED_DEVICE_COMMUNICATION_CONTROL, invoke_id);
                        break;
                    case 2:
                        PrintDevelopmentDebugMessage("Disable initiation? I don't think so!");
                        sender.ErrorResponse(adr, BacnetConfirmedServices.SERVICE_CONFIRMED_DEVICE_COMMUNICATION_CONTROL, invoke_id, BacnetErrorClasses.ERROR_CLASS_DEVICE, BacnetErrorCodes.ERROR_CODE_OTHER);
                        break;
                    default:
                        PrintDevelopmentDebugMessage("Now, what is this device_communication code: " + enable_disable + "!!!!");
                        sender.ErrorResponse(adr, BacnetConfirmedServices.SERVICE_CONFIRMED_DEVICE_COMMUNICATION_CONTROL, invoke_id, BacnetErrorClasses.ERROR_CLASS_DEVICE, BacnetErrorCodes.ERROR_CODE_OTHER);
                        break;
                }
            }
            catch (Exception e)
            {
                // A failure while sending the reply is logged and swallowed, so the client gets no
                // further response.
                SimpleTrace.Error("BacNetServer - OnDeviceCommunicationControl() Exception: " + e.Message);
                PrintRuntimeDebugMessage(
                    "OnDeviceCommunicationControl() Exception: " +
                    e.Message, false);
            }
        }

        /// <summary>
        /// Only cold and warm start restart the server. Every other reinitialize state gets a
        /// device error.
        /// </summary>
        private void OnReinitializedDevice(BacnetClient sender, BacnetAddress adr, byte invoke_id,
            BacnetReinitializedStates state, string password, BacnetMaxSegments max_segments)
        {
            //
            // if driver is not activated return and do nothing
            if (!_DriverActivated)
            {
                return;
            }

            PrintDevelopmentDebugMessage("Reboot requested (" + state + ")");
            try
            {
                if (state == BacnetReinitializedStates.REINIT_COLDSTART || state == BacnetReinitializedStates.REINIT_WARMSTART)
                {
                    // The acknowledgement goes out before CleanUp, so the reply is sent while the
                    // client object is still in use.
                    sender.SimpleAckResponse(adr, BacnetConfirmedServices.SERVICE_CONFIRMED_REINITIALIZE_DEVICE, invoke_id);
                    CleanUp();
                    // InitBacNetServer rebuilds the server after CleanUp has torn it down. Both
                    // run on the callback thread.
                    InitBacNetServer();
                }
                else
                    sender.ErrorResponse(adr, BacnetConfirmedServices.SERVICE_CONFIRMED_REINITIALIZE_DEVICE, invoke_id, BacnetErrorClasses.ERROR_CLASS_DEVICE, BacnetErrorCodes.ERROR_CODE_OTHER);

            }
            catch (Exception e)
            {
                SimpleTrace.Error("BacNetServer - OnReinitializedDevice() Exception: " + e.Message);
                PrintRuntimeDebugMessage(
                    "OnReinitializedDevice() Exception: " +
                    e.Message, false);
            }
        }

        /// <summary>
        /// Time synchronization is accepted and ignored, and no reply is sent.
        /// </summary>
        private void OnTimeSynchronize(BacnetClient sender, BacnetAddress adr, DateTime dateTime, bool utc)
        {
            //
            // if driver is not activated return and do nothing
            if (!_DriverActivated)
            {
                return;
            }

            //
            // No handling implemented
        }

        #endregion RemoteQuery_Administrate_Device_Communication_and_Commands

        #region RemoteQuery_Objects_Device_Search
        /// <summary>
        /// Unlike the other callbacks, this one answers even when the driver is not activated.
        /// </summary>
        private void OnWhoHas(BacnetClient sender, BacnetAddress adr, int low_limit, int high_limit, BacnetObjectId ObjId, string ObjName)
        {
            // Limits of -1 and -1 mean no range was given. Otherwise the device id must lie in the
            // range, inclusive; with limits 1000..2000, device 1234 answers and device 2001 stays
            // silent.
            if ((low_limit == -1 && high_limit == -1) || 
                (m_storage.DeviceId >= low_limit && m_storage.DeviceId <= high_limit))
            {
                BacnetObjectId bacnetObjectId = new BacnetObjectId(BacnetObjectTypes.OBJECT_DEVICE, m_storage.DeviceId);
                lock (m_lockObject)
                {
                    // A name query scans every object, and the first object with a
                    // character-string name equal to ObjName is reported. With no match, nothing
                    // is sent.
                    if (ObjName != null)
                    {
                        foreach (Object obj in m_storage.Objects)
                        {
                            foreach (Property p in obj.Properties)
                            {
                                if (p.Id == BacnetPropertyIds.PROP_OBJECT_NAME && p.Tag == BacnetApplicationTags.BACNET_APPLICATION_TAG_CHARACTER_STRING && p.Value[0] == ObjName)
                                {
                                    BacnetObjectId foundObjectId = new BacnetObjectId(obj.Type, obj.Instance);
                                    sender.IHave(bacnetObjectId, foundObjectId, ObjName);
                                    return;
                                }
                            }
                        }
                    }
                    else
                    {
                        // An id query reports the object's stored name. Unknown ids, or objects
                        // with no character-string name, get no reply.
                        Object obj = m_storage.FindObject(ObjId);
                        if (obj != null)
                        {
                            foreach (Property p in obj.Properties)
                            {
                                if (p.Id == BacnetPropertyIds.PROP_OBJECT_NAME && p.Tag == BacnetApplicationTags.BACNET_APPLICATION_TAG_CHARACTER_STRING)
                                {
                                    sender.IHave(bacnetObjectId, ObjId, p.Value[0]);
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region RemoteQuery_FileTransfer_Read_File_Request_and_Write_File_Request

        /// <summary>
        /// The lock is held for the whole request, including disk I/O, so other storage users wait
        /// until the read finishes.
        /// </summary>
        private void OnAtomicReadFileRequest(BacnetClient sender, BacnetAddress adr, byte invoke_id,
            bool is_stream, BacnetObjectId object_id, int position, uint count, BacnetMaxSegments max_segments)
        {
            //
            // if driver is not activated return and do nothing
            if (!_DriverActivated)
            {
                return;
            }

            lock (m_lockObject)
            {
                try
                {
                    // Requests for non-file objects, and for unknown files, return with no BACnet
                    // response.
                    if (object_id.type != BacnetObjectTypes.OBJECT_FILE)
                    {
                        PrintRuntimeDebugMessage(
                            "File Reading on non file objects",
                            true);
                        PrintDevelopmentDebugMessage("File Reading on non file objects");
                        return;
                    }
                    // Existence is judged from the storage object, not from the file on disk.
                    if (!BACnetFileExists(object_id))
                    {
                        Sydefen.Definitions.SimpleTrace.Info("File does not exist");
                        PrintDevelopmentDebugMessage("File does not exist");
                        return;
                    }
                    // The size comes from the stored PROP_FILE_SIZE property, not from the file on
                    // disk.
                    int filesize = m_storage.ReadPropertyValue(object_id, BacnetPropertyIds.PROP_FILE_SIZE);
                    if (position >= filesize)
                    {
                        sender.ErrorResponse(adr, BacnetConfirmedServices.SERVICE_CONFIRMED_READ_PROPERTY,
                            invoke_id, BacnetErrorClasses.ERROR_CLASS_DEVICE,
                            BacnetErrorCodes.ERROR_CODE_INVALID_FILE_START_POSITION);
                        return;
                    }
                    // count is clamped to the bytes left. For example, size 1000, position 900 and
                    // count 500 give count 100 with end_of_file true.
                    bool end_of_file = ((position + count) >= filesize);
                    count = (uint)Math.Min(count, filesize - position);

                    int buffersize = sender.GetFileBufferMaxSize();
                    // When segmentation is allowed, large requests keep their length. Otherwise
                    // count is capped at the buffer size, so a 1000-byte request with a 480-byte
                    // buffer returns 480 bytes.
                    if (count > buffersize && max_segments > BacnetMaxSegments.MAX_SEGMENTS_0)
                    {
                        // device supports segmentation, the configured buffer size is ignored
                    }
                    else
                    {
                        count = (uint)Math.Min(count, buffersize);
                    }
                    // end_of_file is recomputed because the buffer cap may have shortened the
                    // read. In the example above, 0 + 480 < 1000, so end_of_file is false.
                    end_of_file = ((position + count) >= filesize);
                        


                    IList<BacnetValue> unused;

                    string filename;
                    // The file object's PROP_DESCRIPTION holds the disk path of the file.
                    DeviceStorage.ErrorCodes res = m_storage.ReadProperty(object_id, BacnetPropertyIds.PROP_DESCRIPTION, 1, out unused);
                    filename = (string)unused[0].Value;

                    // The buffer is sized to the clamped count, so the reply always carries count
                    // bytes whatever the read returned.
                    byte[] buffer = new byte[count];
                    if (res == DeviceStorage.ErrorCodes.Good)
                    {
                        using (FileStream fs = File.Open(filename, FileMode.Open))
                        {
                            fs.Position = position;
                            int countRead = fs.Read(buffer, 0, (int)count);
                        }

                        if (buffer == null || buffer.Length == 0)
                        {
                            sender.ErrorResponse(adr, BacnetConfirmedServices.SERVICE_CONFIRMED_READ_PROPERTY,
                                invoke_id, BacnetErrorClasses.ERROR_CLASS_DEVICE,
                                BacnetErrorCodes.ERROR_CODE_OTHER);
                            return;
                        }

                        position += (int)count;

                        // position minus count gives the original requested position, so the reply
                        // reports where the data starts.
                        sender.ReadFileResponse(adr, invoke_id, sender.GetSegmentBuffer(max_segments), position - (int)count, count, end_of_file, buffer);
                    }
                }
                catch (Exception e)
                {
                    SimpleTrace.Error("BacNetServer - OnAtomicReadFileRequest() Exception: " + e.Message);
                    PrintRuntimeDebugMessage("OnAtomicReadFileRequest() Exception: " + e.Message, false);
                    // Any exception gets an error reply after being logged.
                    sender.ErrorResponse(adr, BacnetConfirmedServices.SERVICE_CONFIRMED_ATOMIC_READ_FILE, invoke_id,
                        BacnetErrorClasses.ERROR_CLASS_DEVICE, BacnetErrorCodes.ERROR_CODE_OTHER);
                    PrintDevelopmentDebugMessage("Atomic read file error: " + e.Message);
                }
            }
        }

        private void OnAtomicWriteFileRequest(BacnetClient sender, BacnetAddress adr, byte invoke_id, bool is_stream,
            BacnetObjectId object_id, int position, uint block_count, byte[][] blocks, int[] counts,
            BacnetMaxSegments max_segments)
        {
            //
            // if driver is not activated return and do nothing
            if (!_DriverActivated)
            {
                return;
            }

            // The lock is held across the size update and the disk writes.
            lock (m_lockObject)
            {
                try
                {
                    if (object_id.type != BacnetObjectTypes.OBJECT_FILE)
                    {
                        Sydefen.Definitions.SimpleTrace.Info("File Reading on non file objects");
                        return;
                    }
                    if (!BACnetFileExists(object_id))
                    {
                        Sydefen.Definitions.SimpleTrace.Info("Don't know this file");
                        return;
                    }

                    int filesize = m_storage.ReadPropertyValue(object_id, BacnetPropertyIds.PROP_FILE_SIZE);
                    // position may equal the stored size, which appends, but may not exceed it.
                    // With size 100, position 100 passes and 101 gets an error.
                    if (position < 0 || position > filesize)
                    {
                        sender.ErrorResponse(adr, BacnetConfirmedServices.SERVICE_CONFIRMED_ATOMIC_WRITE_FILE,
                            invoke_id, BacnetErrorClasses.ERROR_CLASS_DEVICE,
                            BacnetErrorCodes.ERROR_CODE_INVALID_FILE_START_POSITION);
                        return;
                    }
                    // Both arrays must exist, be non-empty and hold at least block_count entries
                    // before any block is read.
                    if (counts == null || blocks == null || counts.Length == 0 ||
                        counts.Length < block_count || blocks.Length < block_count)
                    {
                        sender.ErrorResponse(adr, BacnetConfirmedServices.SERVICE_CONFIRMED_ATOMIC_WRITE_FILE,
                            invoke_id, BacnetErrorClasses.ERROR_CLASS_DEVICE,
                            BacnetErrorCodes.ERROR_CODE_OTHER);
                        return;
                    }
                    // The stored size grows to position plus the first block's count when that is
                    // larger. Later blocks do not change it.
                    int calcFilesize = position + counts[0];
                    if (calcFilesize > filesize)
                        m_storage.WritePropertyValue(object_id, BacnetPropertyIds.PROP_FILE_SIZE, calcFilesize);

                    // A zero-length first block resets the stored size to 0.
                    if (counts[0] == 0)
                        m_storage.WritePropertyValue(object_id, BacnetPropertyIds.PROP_FILE_SIZE, 0);

                    IList<BacnetValue> unused;

                    string filename;
                    // The disk path again comes from PROP_DESCRIPTION.
                    DeviceStorage.ErrorCodes res = m_storage.ReadProperty(object_id, BacnetPropertyIds.PROP_DESCRIPTION, 1, out unused);
                    filename = (string)unused[0].Value;

                    bool currentWriteOK = false;
                    try
                    {
                        using (FileStream fs = File.Open(filename, FileMode.Open))
                        {
                            fs.Position = position;

                            // For each block, the bytes after its first one are written,
                            // counts[i]-1 of them, and position advances by the same amount. With
                            // position 100 and counts {11}, 10 bytes are written and the reply
                            // reports 110.
                            for (int i = 0; i < block_count; i++)
                            {
                                int count = counts[i]-1;
                                position += count;
                                var buffer = blocks[i];

                                fs.Write(buffer, 1, count);
                                // The flag turns true after the first block is written. A failure
                                // on a later block is caught below but still leads to the success
                                // reply.
                                currentWriteOK = true;

                            }
                        }
                    }
                    catch (Exception) 
                    {

                    }


                    // The reply carries the final position after all written blocks.
                    if (currentWriteOK)
                    {
                        sender.WriteFileResponse(adr, invoke_id, sender.GetSegmentBuffer(max_segments), position);
                    }
                    else
                    {
                        sender.ErrorResponse(adr, BacnetConfirmedServices.SERVICE_CONFIRMED_READ_PROPERTY, invoke_id, BacnetErrorClasses.ERROR_CLASS_DEVICE, BacnetErrorCodes.ERROR_CODE_OTHER);
                    }
                }
                catch (Exception e)
                {
                    // Failures outside the disk write, such as storage or reply errors, get an
                    // error reply and are logged.
                    sender.ErrorResponse(adr, BacnetConfirmedServices.SERVICE_CONFIRMED_ATOMIC_WRITE_FILE, invoke_id, BacnetErrorClasses.ERROR_CLASS_DEVICE, BacnetErrorCodes.ERROR_CODE_OTHER);
                    SimpleTrace.Error("BACnetServer Atomic Write File Error: " + e.Message);
                }
            }
        }

        /// <summary>
        /// Returns false without storage. Otherwise the object counts as existing when reading its
        /// PROP_OBJECT_NAME succeeds.
        /// </summary>
        private bool BACnetFileExists(BacnetObjectId obID)
        {
            if (m_storage == null)
            {
                return false;
            }

            IList<BacnetValue> unused;
            DeviceStorage.ErrorCodes res = m_storage.ReadProperty(obID, BacnetPropertyIds.PROP_OBJECT_NAME, 0, out unused);
            if (res == DeviceStorage.ErrorCodes.Good)
                return true;

            return false;
        }

        #endregion RemoteQuery_FileTransfer_Read_File_Request_and_Write_File_Request

        #region RemoteQuery_Object_and_Property_Access__Read_Property_Multiple_Request
        /// <summary>
        /// The same pattern serves the four property callbacks below: queue the request when
        /// prioritizing, otherwise handle it at once under m_lockObject.
        /// </summary>
        private void OnReadPropertyMultipleRequest(BacnetClient sender, BacnetAddress adr, byte invoke_id,
            IList<BacnetReadAccessSpecification> properties, BacnetMaxSegments max_segments)
        {
            //
            // if driver is not activated return and do nothing
            if (!_DriverActivated)
            {
                return;
            }

            if (_Property_PriorizeRemotePropertyRequests)
            {
                // buffer query to prioritize them in main component thread
                HandleReadPropertyMultipleRequestData data = new HandleReadPropertyMultipleRequestData
                {
                    Sender = sender,
                    Adr = adr,
                    Invoke_id = invoke_id,
                    Properties = properties,
                    Max_segments = max_segments
                };
                // With a null queue the request is dropped and no reply is sent. A queued request
                // is answered later by whatever drains the queue.
                _handlePropertyRequestsQueue?.Enqueue(data);
            }
            else
            {
                lock (m_lockObject)
                {
                    // The lock keeps inline handling from running at the same time as other
                    // storage access guarded by m_lockObject.
                    HandleReadPropertyMultipleRequest(sender, adr, invoke_id, properties, max_segments);
                }
            }
        }
#endregion

#region RemoteQuery_Object_and_Property_Access_Read_Property_Request
        /// <summary>
        /// Single-property reads follow the same queue-or-handle-inline choice, keeping object_id
        /// and property for the handler.
        /// </summary>
        private void OnReadPropertyRequest(BacnetClient sender, BacnetAddress adr, byte invoke_id,
            BacnetObjectId object_id, BacnetPropertyReference property, BacnetMaxSegments max_segments)
        {
            //
            // if driver is not activated return and do nothing
            if (!_DriverActivated)
            {
                return;
            }

            if (_Property_PriorizeRemotePropertyRequests)
            {
                // buffer query to prioritize them in main component thread
                HandleReadPropertyRequestData data = new HandleReadPropertyRequestData
                {
                    Sender = sender,
                    Adr = adr,
                    Invoke_id = invoke_id,
                    Object_id = object_id,
                    Property = property,
                    Max_segments = max_segments
                };
                _handlePropertyRequestsQueue?.Enqueue(data);
            }
            else
            {
                lock (m_lockObject)
                {
                    HandleReadPropertyRequest(sender, adr, invoke_id, object_id, property, max_segments);
                }
            }
        }
#endregion

#region RemoteQuery_Object_and_Property_Access_Write_Property_Request
        /// <summary>
        /// Writes carry the BacnetPropertyValue through unchanged to HandleWritePropertyRequest or
        /// the queued request data.
        /// </summary>
        private void OnWritePropertyRequest(BacnetClient sender, BacnetAddress adr, byte invoke_id,
            BacnetObjectId object_id, BacnetPropertyValue value, BacnetMaxSegments max_segments)
        {
            //
            // if driver is not activated return and do nothing
            if (!_DriverActivated)
            {
                return;
            }

            if (_Property_PriorizeRemotePropertyRequests)
            {
                // buffer query to prioritize them in main component thread
                HandleWritePropertyRequestData data = new HandleWritePropertyRequestData
                {
                    Sender = sender,
                    Adr = adr,
                    Invoke_id = invoke_id,
                    Object_id = object_id,
                    Value = value,
                    Max_segments = max_segments
                };
                _handlePropertyRequestsQueue?.Enqueue(data);
            }
            else
            {
                lock (m_lockObject)
                {
                    HandleWritePropertyRequest(sender, adr, invoke_id, object_id, value, max_segments);
                }
            }
        }
#endregion


#region RemoteQuery_Object_and_Property_Access_Write_Property_Multiple_Request

        /// <summary>
        /// Multiple writes pass the whole specification list to the handler, so per-property
        /// results are decided there.
        /// </summary>
        private void OnWritePropertyMultipleRequest(BacnetClient sender, BacnetAddress adr, byte invoke_id,
            IList<BacnetWriteAccessSpecification> properties, BacnetMaxSegments max_segments)
        {
            //
            // if driver is not activated return and do nothing
            if (!_DriverActivated)
            {
                return;
            }

            if (_Property_PriorizeRemotePropertyRequests)
            {
                // buffer query to prioritize them in main component thread
                HandleWritePropertyMultipleRequestData data = new HandleWritePropertyMultipleRequestData
                {
                    Sender = sender,
                    Adr = adr,
                    Invoke_id = invoke_id,
                    Properties = properties,
                    Max_segments = max_segments
                };
                _handlePropertyRequestsQueue?.Enqueue(data);

            }
            else
            {
                lock (m_lockObject)
                {
                    HandleWritePropertyMultipleRequest(sender, adr, invoke_id, properties, max_segments);
                }
            }

        }
#endregion RemoteQuery_Object_and_Property_Access_Write_Property_Multiple_Request

#region RemoteQuery_Subscribe_COV_and_Subscribe_COV_Property
        /// <summary>
        /// Reply to a COV subscription request of an external BACnet client.
        /// </summary>
        private void OnSubscribeCOV(BacnetClient sender, BacnetAddress adr, byte invoke_id,
            uint subscriberProcessIdentifier, BacnetObjectId monitoredObjectIdentifier, bool cancellationRequest, bool issueConfirmedNotifications,
            uint lifetime, BacnetMaxSegments max_segments)
        {
            //
            // if driver is not activated return and do nothing
            if (!_DriverActivated)
            {
                return;
            }

            // The debug delay blocks the callback thread before queueing or handling, so it also
            // holds up later requests on that thread.
            if (DEBUG_MODE && DEBUG_COV_SUB_DELAY > 0)
            {
                //
                // simulate a small query time delay for communication debugging
                System.Threading.Thread.Sleep(DEBUG_COV_SUB_DELAY);
            }

            // Cancellation, lifetime and confirmation flags are passed on unchanged. Subscriptions
            // are added or removed only by HandleSubscribeCov.
            if(_Property_PriorizeRemotePropertyRequests)
			{
				// buffer query to prioritize them in main component thread
				HandleSubscribeCovRequestData data = new HandleSubscribeCovRequestData
				{
					Sender = sender,
					Adr = adr,
					Invoke_id = invoke_id,
					subscriberProcessIdentifier = subscriberProcessIdentifier,
					monitoredObjectIdentifier = monitoredObjectIdentifier,
					cancellationRequest = cancellationRequest,
					issueConfirmedNotifications = issueConfirmedNotifications,
					lifetime = lifetime,
					max_segments = max_segments
				};
				_handlePropertyRequestsQueue?.Enqueue(data);

			}
			else
			{
                lock (m_lockObject)
                {
                    HandleSubscribeCov(sender, adr, invoke_id, 
                        subscriberProcessIdentifier, monitoredObjectIdentifier, cancellationRequest, 
                        issueConfirmedNotifications, lifetime, max_segments);
                }
			}
        }

        /// <summary>
        /// Property subscriptions also carry monitoredProperty and covIncrement to
        /// HandleSubscripeCovProperty, using the same queue-or-lock choice.
        /// </summary>
        private void OnSubscribeCOVProperty(BacnetClient sender, BacnetAddress adr, byte invoke_id,
            uint subscriberProcessIdentifier, BacnetObjectId monitoredObjectIdentifier, BacnetPropertyReference monitoredProperty,
            bool cancellationRequest, bool issueConfirmedNotifications, uint lifetime, float covIncrement, BacnetMaxSegments max_segments)
        {
            //
            // if driver is not activated return and do nothing
            if (!_DriverActivated)
            {
                return;
            }

            if (_Property_PriorizeRemotePropertyRequests)
            {
                // buffer query to prioritize them in main component thread
                HandleSubscribeCovPropertyRequestData data = new HandleSubscribeCovPropertyRequestData
                {
                    Sender = sender,
                    Adr = adr,
                    Invoke_id = invoke_id,
                    subscriberProcessIdentifier = subscriberProcessIdentifier,
                    monitoredObjectIdentifier = monitoredObjectIdentifier,
                    monitoredProperty = monitoredProperty,
                    cancellationRequest = cancellationRequest,
                    issueConfirmedNotifications = issueConfirmedNotifications,
                    lifetime = lifetime,
                    covIncrement = covIncrement,
                    max_segments = max_segments
                };
                _handlePropertyRequestsQueue?.Enqueue(data);

            }
            else
            {
                lock (m_lockObject)
                {
                    HandleSubscripeCovProperty(sender, adr, invoke_id,
                        subscriberProcessIdentifier, monitoredObjectIdentifier, monitoredProperty,
                        cancellationRequest, issueConfirmedNotifications, lifetime, covIncrement, max_segments);
                }
            }
        }
#endregion RemoteQuery_Subscribe_COV_and_Subscribe_COV_Property

#endregion BACnet callback methods
    }
}
