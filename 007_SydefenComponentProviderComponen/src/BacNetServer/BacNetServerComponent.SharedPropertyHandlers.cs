/*
 * Handles the shared-property callbacks of the BACnet server component and moves values between
 * shared properties, the BACnet object storage (m_storage) and the Modbus, MQTT and
 * DriverConnectCYTEZA driver gateways. Value handlers find a channel by its name through
 * _channelMapNameToId, so FillChannelMap must run whenever _Property_Channels changes. Values
 * arriving on a channel's value property are queued on _handleValuesFromNetQueue and forwarded to
 * the gateways. Values arriving from the DriverConnectCYTEZA gateway are written into storage by
 * HandleValue, which clamps them, checks the channel's limits and sends limit events. Other
 * handlers switch the driver on and off, change the device instance, reset statistics and toggle
 * debug behaviour.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO.BACnet;
using System.IO.BACnet.Storage;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.BacNet;
using Sydefen.Definitions.BacNetServer;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DataPoint;
using Sydefen.Utils.Conversion;


namespace Sydefen.ComponentProvider.Components.BacNetServer
{
	public partial class BacNetServerComponent : SydefenComponent, IDataConfigAccess
	{
		/// <summary>
		/// Rebuilds the dynamic channel shared properties for newList through the trimmer and
		/// registers the value, time and date handlers. Returns false only when the trimmer throws,
		/// after the exception is logged.
		/// </summary>
		private bool SetDynamicSharedProperties_Channels(BacNetServerChannelList newList)
		{
			bool result = true;
			try
			{
				BacNetServerChannelSharedPropertyCandidateListTrimmer_Channels.Trim(GetID, base.SharedProperties, SPHandler_ValueChannelReceived, SPHandler_DatetimeTimeReceived, 
					SPHandler_DatetimeDateReceived, newList, _Property_Channels, 
					ComponentCommunicationFacade.Singleton);
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
				result = false;
			}
			return result;
		}

		private void SPHandler_DatetimeDateReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			if (_DriverActivated)
			{
				// The channel name is the shared-property name with the date suffix removed. Names
				// that map to no current channel are ignored.
				string text = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "DynSpSpNameSuffixDateTime_Date");
				if (_channelMapNameToId.ContainsKey(text) && _Property_Channels.Contains(_channelMapNameToId[text]))
				{
					BacNetServerChannel channel = _Property_Channels[_channelMapNameToId[text]];
					// MinValue marks "no usable value". Any other incoming type, or a failed
					// conversion, leaves it there and the stored date is not changed.
					DateTime val = DateTime.MinValue;
					try
					{
						if ((object)value.GetType() == typeof(DataPointTimeValue))
						{
							val = ((DataPointValue)(DataPointTimeValue)value).ToDateTime((IFormatProvider)null);
						}
						else if ((object)value.GetType() == typeof(DataPointDateValue))
						{
							val = ((DataPointValue)(DataPointDateValue)value).ToDateTime((IFormatProvider)null);
						}
					}
					catch (Exception)
					{
					}
					if (val != DateTime.MinValue)
					{
						// Only caches the date on the channel. Nothing is written to storage here;
						// the time handler reads this cache when it builds the full date-time, so
						// a date has to arrive before the matching time.
						channel._LastDateValue = new DataPointDateValue(val);
					}
				}
			}
		}

		private void SPHandler_DatetimeTimeReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			if (!_DriverActivated)
			{
				return;
			}
			string key = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "DynSpSpNameSuffixDateTime_Time");
			if (!_channelMapNameToId.ContainsKey(key) || !_Property_Channels.Contains(_channelMapNameToId[key]))
			{
				return;
			}
			BacNetServerChannel channel = _Property_Channels[_channelMapNameToId[key]];
			// Finds the storage object whose type and instance match the channel. The break after
			// the first match ends the search.
			foreach (System.IO.BACnet.Storage.Object item in m_storage.Objects)
			{
				if (item.Type != channel.ObjectType || item.Instance != channel.ObjectInstanceNumber)
				{
					continue;
				}
				foreach (Property property in item.Properties)
				{
					if (property.Id != BacnetPropertyIds.PROP_PRESENT_VALUE)
					{
						continue;
					}
					// With no cached date yet, the date part falls back to year 1, January 1.
					DateTime val = new DateTime(1, 1, 1);
					if (channel._LastDateValue != null)
					{
						val = ((DataPointValue)channel._LastDateValue).ToDateTime((IFormatProvider)null);
					}
					// Assumes the incoming value is a DataPointTimeValue. Any other type makes the
					// cast throw, and nothing catches it here.
					DateTime val2 = ((DataPointValue)(DataPointTimeValue)value).ToDateTime((IFormatProvider)null);
					BacnetObjectId objectId = new BacnetObjectId(item.Type, item.Instance);
					BacnetValue value2 = default(BacnetValue);
					value2.Tag = (BacnetApplicationTags)property.Tag;
					BacnetPropertyIds id = property.Id;
					BacnetValue value3 = default(BacnetValue);
					value3.Tag = (BacnetApplicationTags.BAC_APPLTAG_DATE);
					BacnetValue value4 = default(BacnetValue);
					value4.Tag = (BacnetApplicationTags.BAC_APPLTAG_TIME);
					value3.Value = val;
					value4.Value = val2;
					// Joins the cached date with the incoming time. For example, a cached day D
					// and an incoming time of 14:30:05.250 give D at 14:30:05.250. This joined
					// value is saved as the channel's DecodedValue.
					DateTime value5 = new DateTime(val.Year, val.Month, val.Day, val2.Hour, val2.Minute, val2.Second, val2.Millisecond);
					channel.SaveValue("DecodedValue", value5);
					// Writes the present value as a pair: a BACnet DATE element followed by a
					// BACnet TIME element.
					m_storage.WriteProperty(objectId, id, 4294967295u, new List<BacnetValue> { value3, value4 }, false);
				}
				break;
			}
		}

		private void SPHandler_PropertyReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			_ = _DriverActivated;
		}

		private void SPHandler_ValueChannelReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			if (_DriverActivated)
			{
				string key = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "DynSpValue");
				if (_channelMapNameToId.ContainsKey(key) && _Property_Channels.Contains(_channelMapNameToId[key]))
				{
					// Takes two paths: the value is queued on _handleValuesFromNetQueue (skipped
					// when the queue is null) and also forwarded to the driver gateways right
					// away.
					BacNetServerChannel item = _Property_Channels[_channelMapNameToId[key]];
					_handleValuesFromNetQueue?.Enqueue(new HandleValueFromNetData(item, value));
					SendValueToDriverGateways(item, value);
				}
			}
		}

		/// <summary>
		/// Forwards to every gateway that is connected (NETID not 0) and accepted by the channel.
		/// CYTEZA goes through the throttling queue, while Modbus and MQTT are sent directly. MQTT is
		/// addressed by channel name, with object type and instance attached; CYTEZA and Modbus use
		/// DriverGatewayReference.
		/// </summary>
		private void SendValueToDriverGateways(BacNetServerChannel channel, object value)
		{
			try
			{
				// A channel with no sending type is never forwarded to any gateway.
				if (channel.GetTypeSending() != null)
				{
					if (_spDriverConnectCYTEZA.NETID != 0 && channel.SendToGateway(Gateways.DriverConnectCYTEZA, value))
					{
						AddToCytezaQueue(new CytezaQueueObject
						{
							channel = channel,
							packet = new DriverConnectNetPacket
							{
								AutoIdSender = AutoIncrementID,
								Name = channel.DriverGatewayReference,
								Value = value
							}
						});
					}
					if (_spDriverConnectModbus.NETID != 0 && channel.SendToGateway(Gateways.DriverConnectModbus, value))
					{
						_spDriverConnectModbus.SendValue(new DriverConnectNetPacket
						{
							AutoIdSender = AutoIncrementID,
							Name = channel.DriverGatewayReference,
							Value = value
						});
					}
					if (_spDriverConnectMqtt.NETID != 0 && channel.SendToGateway(Gateways.DriverConnectMqtt, value))
					{
						_spDriverConnectMqtt.SendValue(new DriverConnectNetPacket
						{
							AutoIdSender = AutoIncrementID,
							Name = channel.Name,
							Value = new DriverInterconnectObject
							{
								ObjectInstanceNumber = channel.ObjectInstanceNumber,
								ObjectType = channel.ObjectType,
								Value = value
							}
						});
					}
				}
			}
			catch (Exception e)
			{
				// Errors are only logged. A gateway that throws stops forwarding to the gateways
				// after it in this call.
				PrintRuntimeDebugMessage("SendValueToDriverGateways(channel <" + channel.Name + "> <- " + value?.ToString() + " ) Exception: " + e.Message, false);
			}
		}

		/// <summary>
		/// A CYTEZA delay of 0 bypasses the queue. Otherwise the queue is bounded by the configured
		/// size, and a new value arriving when it is full is dropped and logged, while queued
		/// values are kept.
		/// </summary>
		private void AddToCytezaQueue(CytezaQueueObject cytezaQueueObject)
		{
			if (_spDriverConnectCYTEZA.NETID != 0)
			{
				try
				{
					if (_Property_CytezaDelay == 0)
					{
						SendObjectToCyteza(cytezaQueueObject);
					}
					else if (_cytezaQueue.Count < _Property_CytezaQueuesize)
					{
						// The count check and the enqueue are two separate steps on a concurrent
						// queue.
						_cytezaQueue.Enqueue(cytezaQueueObject);
					}
					else
					{
						PrintRuntimeDebugMessage($"AddToCytezaQueue() Error - CYTEZA queue is full ({_cytezaQueue.Count} elements). Ignore new value {cytezaQueueObject.ToString()}", false);
					}
				}
				catch
				{
				}
			}
		}

		private void HandleValue(BacNetServerChannel channel, object value, Gateways? gw = null)
		{
			try
			{
				// Until storage exists, every value is silently dropped.
				if (m_storage == null)
				{
					return;
				}
				foreach (System.IO.BACnet.Storage.Object @object in m_storage.Objects)
				{
					if (@object.Type != channel.ObjectType || @object.Instance != channel.ObjectInstanceNumber)
					{
						continue;
					}
					foreach (Property property in @object.Properties)
					{
						if (property.Id != BacnetPropertyIds.PROP_PRESENT_VALUE)
						{
							continue;
						}
						BacnetObjectId objectId = new BacnetObjectId(@object.Type, @object.Instance);
						BacnetValue value2 = default(BacnetValue);
						value2.Tag = (BacnetApplicationTags)property.Tag;
						BacnetPropertyIds id = property.Id;
						// Upper and lower limit results. Only the numeric cases set them; every
						// other type leaves both false.
						bool flag = false;
						bool flag2 = false;
						// Each typed case converts and clamps the value into value2, then jumps to
						// default, which does the write shared by all of them.
						// OBJECT_NOTIFICATION_CLASS is the one case that writes on its own and
						// skips default.
						switch (@object.Type)
						{
						default:
							if (gw.HasValue)
							{
								channel.SetGatewayData(gw.Value, value2.Value);
							}
							if (channel.ObjectType == BacnetObjectTypes.OBJECT_OCTETSTRING_VALUE)
							{
								// Octet-string objects store the string's UTF-8 bytes rather than
								// the string.
								value2.Value = Encoding.UTF8.GetBytes(Convert.ToString(value2.Value));
							}
							m_storage.WriteProperty(objectId, id, 4294967295u, new List<BacnetValue> { value2 }, false);
							UpdateTextRepresentation(channel, value2.Value);
							// An event is sent only when the new limit state differs from the
							// state stored on the channel, so an unchanged violation raises one
							// event and not one per value.
							if (flag != channel.UpperLimitExceeded || flag2 != channel.LowerLimitExceeded)
							{
								SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "DynSpLimitExceeded"))?.SendValue(new DataPointBooleanValue(flag == true || flag2 == true));
								// The "from" state comes from the channel's previous flags. When
								// both flags are set, high limit wins over low limit.
								BacnetEventNotificationData.BacnetEventStates eventFromStateOld = BacnetEventNotificationData.BacnetEventStates.EVENT_STATE_NORMAL;
								if (channel.UpperLimitExceeded)
								{
									eventFromStateOld = BacnetEventNotificationData.BacnetEventStates.EVENT_STATE_HIGH_LIMIT;
								}
								else if (channel.LowerLimitExceeded)
								{
									eventFromStateOld = BacnetEventNotificationData.BacnetEventStates.EVENT_STATE_LOW_LIMIT;
								}
								BacnetEventNotificationData.BacnetEventStates eventFromState = BacnetEventNotificationData.BacnetEventStates.EVENT_STATE_NORMAL;
								if (flag == true)
								{
									eventFromState = BacnetEventNotificationData.BacnetEventStates.EVENT_STATE_HIGH_LIMIT;
								}
								else if (flag2 == true)
								{
									eventFromState = BacnetEventNotificationData.BacnetEventStates.EVENT_STATE_LOW_LIMIT;
								}
								// Stores the new flags, so the next value is compared against
								// them.
								channel.UpperLimitExceeded = flag == true;
								channel.LowerLimitExceeded = flag2 == true;
								SendIntrinsectEvent(new BacnetObjectId(channel.ObjectType, channel.ObjectInstanceNumber), BacnetEventNotificationData.BacnetNotifyTypes.NOTIFY_EVENT, BacnetEventNotificationData.BacnetEventTypes.EVENT_OUT_OF_RANGE, eventFromStateOld, eventFromState, "Limit violation changed");
							}
							break;
						case BacnetObjectTypes.OBJECT_INTEGER_VALUE:
							// Clamping example: with MinPresentValue 0 and MaxPresentValue 100, an
							// input of 150 becomes 100. With UpperLimit 90, that also sets the
							// upper flag, because the test is >=.
							value = Sydefen.Utils.Conversion.SydefenValueConverter.ConvertToNumericDotNetType(value);
							if (Convert.ToInt32(value) > channel.MaxPresentValue)
							{
								value = channel.MaxPresentValue;
							}
							else if (Convert.ToInt32(value) < channel.MinPresentValue)
							{
								value = channel.MinPresentValue;
							}
							flag = Convert.ToInt32(value) >= channel.UpperLimit;
							flag2 = Convert.ToInt32(value) <= channel.LowerLimit;
							value2.Value = Convert.ToInt32(value);
							goto default;
						case BacnetObjectTypes.OBJECT_POSITIVE_INTEGER_VALUE:
							value = Sydefen.Utils.Conversion.SydefenValueConverter.ConvertToNumericDotNetType(value);
							if (Convert.ToInt64(value) > channel.MaxPresentValue)
							{
								value = channel.MaxPresentValue;
							}
							else if (Convert.ToInt64(value) < channel.MinPresentValue)
							{
								value = channel.MinPresentValue;
							}
							flag = Convert.ToInt64(value) >= channel.UpperLimit;
							flag2 = Convert.ToInt64(value) <= channel.LowerLimit;
							// A value that is still negative after clamping is possible only when
							// MinPresentValue is negative. The method then returns with nothing
							// written and no limit event.
							if (Convert.ToInt64(value) < 0)
							{
								PrintRuntimeDebugMessage("value for object type <POSITIVE INTEGER> should be greater than 0. Do not send value.", false);
								return;
							}
							value2.Value = Convert.ToUInt32(value);
							goto default;
						case BacnetObjectTypes.OBJECT_ANALOG_INPUT:
						case BacnetObjectTypes.OBJECT_ANALOG_OUTPUT:
						case BacnetObjectTypes.OBJECT_ANALOG_VALUE:
							value = Sydefen.Utils.Conversion.SydefenValueConverter.ConvertToNumericDotNetType(value);
							if (Convert.ToSingle(value) > channel.MaxPresentValue)
							{
								value = channel.MaxPresentValue;
							}
							else if (Convert.ToSingle(value) < channel.MinPresentValue)
							{
								value = channel.MinPresentValue;
							}
							flag = Convert.ToSingle(value) >= channel.UpperLimit;
							flag2 = Convert.ToSingle(value) <= channel.LowerLimit;
							value2.Value = Convert.ToSingle(value);
							goto default;
						case BacnetObjectTypes.OBJECT_CHARACTERSTRING_VALUE:
						case BacnetObjectTypes.OBJECT_OCTETSTRING_VALUE:
							// String objects skip clamping and the limit checks.
							value2.Value = Convert.ToString(Sydefen.Utils.Conversion.SydefenValueConverter.ConvertToStringDotNetType(value));
							goto default;
						case BacnetObjectTypes.OBJECT_LARGE_ANALOG_VALUE:
							value = Sydefen.Utils.Conversion.SydefenValueConverter.ConvertToNumericDotNetType(value);
							if (Convert.ToDouble(value) > channel.MaxPresentValue)
							{
								value = channel.MaxPresentValue;
							}
							else if (Convert.ToDouble(value) < channel.MinPresentValue)
							{
								value = channel.MinPresentValue;
							}
							flag = Convert.ToDouble(value) >= channel.UpperLimit;
							flag2 = Convert.ToDouble(value) <= channel.LowerLimit;
							value2.Value = Convert.ToDouble(value);
							goto default;
						case BacnetObjectTypes.OBJECT_BINARY_INPUT:
						case BacnetObjectTypes.OBJECT_BINARY_OUTPUT:
						case BacnetObjectTypes.OBJECT_BINARY_VALUE:
							// Binary objects store either a bool or 0/1 as a uint, depending on
							// _Property_UseBooleanForBinaryObjects.
							if (_Property_UseBooleanForBinaryObjects)
							{
								value2.Value = Sydefen.Utils.Conversion.SydefenValueConverter.ConvertToBooleanDotNetType(value);
							}
							else
							{
								value2.Value = Convert.ToUInt32(Sydefen.Utils.Conversion.SydefenValueConverter.ConvertToBooleanDotNetType(value));
							}
							goto default;
						case BacnetObjectTypes.OBJECT_MULTI_STATE_INPUT:
						case BacnetObjectTypes.OBJECT_MULTI_STATE_OUTPUT:
						case BacnetObjectTypes.OBJECT_MULTI_STATE_VALUE:
							// Multi-state values are compared as float against the channel bounds
							// and stored as uint.
							value = Convert.ToUInt32(Sydefen.Utils.Conversion.SydefenValueConverter.ConvertToNumericDotNetType(value));
							if ((float)Convert.ToUInt32(value) > channel.MaxPresentValue)
							{
								value = channel.MaxPresentValue;
							}
							else if ((float)Convert.ToUInt32(value) < channel.MinPresentValue)
							{
								value = channel.MinPresentValue;
							}
							flag = (float)Convert.ToUInt32(value) >= channel.UpperLimit;
							flag2 = (float)Convert.ToUInt32(value) <= channel.LowerLimit;
							value2.Value = Convert.ToUInt32(value);
							goto default;
						case BacnetObjectTypes.OBJECT_TIME_VALUE:
						{
							DateTime val = Convert.ToDateTime(value);
							DateTime minValue = DateTime.MinValue;
							// Keeps only hour, minute and second. The date part is fixed to
							// DateTime.MinValue's date, and milliseconds are dropped.
							value2.Value = new DateTime(minValue.Year, minValue.Month, minValue.Day, val.Hour, val.Minute, val.Second);
							goto default;
						}
						case BacnetObjectTypes.OBJECT_DATE_VALUE:
						{
							DateTime val2 = Convert.ToDateTime(value);
							// Keeps only the date part; the time of day is set to midnight.
							value2.Value = new DateTime(val2.Year, val2.Month, val2.Day);
							goto default;
						}
						case BacnetObjectTypes.OBJECT_DATETIME_VALUE:
						{
							DateTime? val3 = null;
							try
							{
								// A value that cannot be converted is written as null instead of
								// failing the whole call.
								val3 = Convert.ToDateTime(value);
							}
							catch (Exception)
							{
							}
							value2.Value = ((!val3.HasValue) ? null : new DateTime?(val3.Value));
							goto default;
						}
						case BacnetObjectTypes.OBJECT_NOTIFICATION_CLASS:
							// Writes the raw value unconverted and raises a change-of-value event
							// whose message is the value's text. It does no limit handling and no
							// text update.
							value2.Value = value;
							m_storage.WriteProperty(objectId, id, 4294967295u, new List<BacnetValue> { value2 }, false);
							SendIntrinsectEvent(new BacnetObjectId(channel.ObjectType, channel.ObjectInstanceNumber), BacnetEventNotificationData.BacnetNotifyTypes.NOTIFY_EVENT, BacnetEventNotificationData.BacnetEventTypes.EVENT_CHANGE_OF_VALUE, BacnetEventNotificationData.BacnetEventStates.EVENT_STATE_NORMAL, BacnetEventNotificationData.BacnetEventStates.EVENT_STATE_NORMAL, value?.ToString() ?? "null");
							break;
						}
					}
					// Only the first storage object matching the channel's type and instance is
					// updated.
					break;
				}
			}
			catch (Exception e)
			{
				PrintRuntimeDebugMessage("HandleValue(channel <" + channel.Name + "> <- " + value?.ToString() + " ) Exception: " + e.Message, false);
			}
		}

		private void FillChannelMap()
		{
			// All four lookup maps are rebuilt from scratch, so any handler running during the
			// rebuild may briefly see no channel.
			channelMapTypeIdToChannel.Clear();
			_channelMapNameToId.Clear();
			_mapDriverReferenceToChannel.Clear();
			_mapBacnetObjectToChannel.Clear();
			foreach (BacNetServerChannel value2 in _Property_Channels.Values)
			{
				// When names, references or type/instance keys are duplicated, the first channel
				// in _Property_Channels.Values keeps the entry.
				if (!_channelMapNameToId.ContainsKey(value2.Name))
				{
					_channelMapNameToId.Add(value2.Name, ((object)value2.ID).ToString());
				}
				if (!_mapDriverReferenceToChannel.ContainsKey(value2.DriverGatewayReference))
				{
					_mapDriverReferenceToChannel.Add(value2.DriverGatewayReference, value2);
				}
				string channelSpecificString = GetChannelSpecificString(value2.ObjectType, value2.ObjectInstanceNumber);
				// Schedule channels are keyed as OBJECT_SCHEDULE instead of their own object type.
				if (value2.IsSchedule)
				{
					channelSpecificString = GetChannelSpecificString(BacnetObjectTypes.OBJECT_SCHEDULE, value2.ObjectInstanceNumber);
				}
				if (!channelMapTypeIdToChannel.ContainsKey(channelSpecificString))
				{
					channelMapTypeIdToChannel.Add(channelSpecificString, value2);
				}
				// Trend-enabled channels get a second key, for example "OBJECT_TREND_LOG-5" for
				// instance 5, which points to the same channel.
				if (value2.TrendSupport)
				{
					channelSpecificString = GetChannelSpecificString(BacnetObjectTypes.OBJECT_TREND_LOG, value2.ObjectInstanceNumber);
					if (!channelMapTypeIdToChannel.ContainsKey(channelSpecificString))
					{
						channelMapTypeIdToChannel.Add(channelSpecificString, value2);
					}
					if (!channelMapTypeIdToChannel.ContainsKey(channelSpecificString))
					{
						channelMapTypeIdToChannel.Add(channelSpecificString, value2);
					}
				}
				// Two-level lookup: first by object type, then by instance number.
				if (!_mapBacnetObjectToChannel.ContainsKey(value2.ObjectType))
				{
					_mapBacnetObjectToChannel.Add(value2.ObjectType, new Dictionary<uint, BacNetServerChannel>());
				}
				if (!_mapBacnetObjectToChannel[value2.ObjectType].ContainsKey(value2.ObjectInstanceNumber))
				{
					_mapBacnetObjectToChannel[value2.ObjectType].Add(value2.ObjectInstanceNumber, value2);
				}
			}
		}

		private string GetChannelSpecificString(BacnetObjectTypes type, uint id)
		{
			// Builds a key such as "OBJECT_ANALOG_INPUT-3" for type OBJECT_ANALOG_INPUT and
			// instance 3.
			return type.ToString() + "-" + id;
		}

		private void SPHandler_DebugVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			try
			{
				// Values that are not boolean leave the verbose flag unchanged.
				if (Sydefen.Utils.Conversion.SydefenValueChecker.IsBoolean(value))
				{
					_DebugVerbose = Sydefen.Utils.Conversion.SydefenValueConverter.ConvertToBooleanDotNetType(value);
				}
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
			}
		}

		/// <summary>
		/// Discards every pending CYTEZA value without sending it.
		/// </summary>
		private void SPHandler_CytezaQueueClear(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			try
			{
				CytezaQueueObject result;
				// Drains the queue one item at a time until TryDequeue reports it empty.
				while (_cytezaQueue.TryDequeue(out result))
				{
				}
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
			}
		}

		private void SPHandler_DebugAlterObjectValues(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			try
			{
				// Test helper that queues a changed value for every numeric and binary channel.
				// All other object types are skipped through continue.
				foreach (BacNetServerChannel value2 in _Property_Channels.Values)
				{
					object obj = null;
					object obj2 = null;
					switch (value2.ObjectType)
					{
					default:
						continue;
					case BacnetObjectTypes.OBJECT_ANALOG_INPUT:
					case BacnetObjectTypes.OBJECT_ANALOG_VALUE:
					case BacnetObjectTypes.OBJECT_INTEGER_VALUE:
					case BacnetObjectTypes.OBJECT_POSITIVE_INTEGER_VALUE:
					case BacnetObjectTypes.OBJECT_LARGE_ANALOG_VALUE:
						// Numeric channels are stepped by +1.0 from DecodedValue, with null
						// counting as 0. For example, 20.5 becomes 21.5. If the conversion fails,
						// 0 is queued.
						obj = value2.GetValue("DecodedValue");
						if (obj == null)
						{
							obj = 0;
						}
						obj2 = 0;
						try
						{
							obj2 = Convert.ToDouble(obj) + 1.0;
						}
						catch
						{
						}
						_handleValuesFromNetQueue?.Enqueue(new HandleValueFromNetData(value2, obj2));
						break;
					case BacnetObjectTypes.OBJECT_BINARY_INPUT:
					case BacnetObjectTypes.OBJECT_BINARY_VALUE:
						// Binary channels are inverted, with null counting as false, so it turns
						// into true. If the conversion fails, false is queued.
						obj = value2.GetValue("DecodedValue");
						obj2 = false;
						if (obj == null)
						{
							obj = false;
						}
						try
						{
							obj2 = !Convert.ToBoolean(obj);
						}
						catch
						{
						}
						_handleValuesFromNetQueue?.Enqueue(new HandleValueFromNetData(value2, obj2));
						break;
					}
				}
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
			}
		}

		private void SPHandler_InstanceId(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			// Non-numeric values, negative values and the current ID are all ignored.
			if (SydefenValueChecker.IsNumeric(value))
			{
				int num = SydefenValueConverter.ConvertToInt32(value).Value;
				if (_Property_DeviceInstanceId != num && num >= 0)
				{
					_Property_DeviceInstanceId = (uint)num;
					// The new ID is applied to the channel list and persisted before the restart.
					_Property_Channels.DeviceInstanceID = _Property_DeviceInstanceId;
					ConfigValuesStore("DeviceInstanceId", _Property_DeviceInstanceId);
					// The server is rebuilt on a background task: CleanUp first, then
					// InitBacNetServer. The handler therefore returns before the new ID is live.
					Task.Factory.StartNew(delegate
					{
						CleanUp();
						InitBacNetServer();
					});
				}
			}
		}

		private void SPHandler_CovStatsReset(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			try
			{
				// Clears the counters and peak values, then publishes 0 to every maximum output
				// that exists.
				covStats_messagesCount = 0L;
				covStats_processingTimeTicksMax = 0L;
				covStats_eventCountPerSecondMax = 0L;
				covStats_messagesCountPerSecondMax = 0L;
				covStats_subscriptionsPerSecondMax = 0L;
				covStats_subscriptionUpdatesPerSecondMax = 0L;
				readPropertyStats_processingTimeTicksMax = 0L;
				readPropertyStats_eventCountPerSecondMax = 0L;
				_spOutCovStatsTimeInProcessingPercentageMax?.SendValue(0);
				_spOutCovStatsEventsPerSecondMax?.SendValue(0);
				_spOutCovStatsMessagesPerSecondMax?.SendValue(0);
				_spOutCovStatsSubscriptionsPerSecondMax?.SendValue(0);
				_spOutCovStatsSubscriptionUpdatesPerSecondMax?.SendValue(0);
				_spOutReadPropertyStatsTimeInProcessingPercentageMax?.SendValue(0);
				_spOutReadPropertyStatsEventsPerSecondMax?.SendValue(0);
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
			}
		}

		private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			// Non-boolean values leave the driver state unchanged.
			if (!SydefenValueChecker.IsBoolean(value))
			{
				return;
			}
			bool flag = SydefenValueConverter.ConvertToBooleanDotNetType(value);
			try
			{
				// Start and stop run only on a real state change, each on a background task.
				if (flag && !_DriverActivated)
				{
					Task.Factory.StartNew(delegate
					{
						InitBacNetServer();
					});
				}
				else if (!flag && _DriverActivated)
				{
					Task.Factory.StartNew(delegate
					{
						CleanUp();
						PrintRuntimeDebugMessage("Component stopped", false);
					});
				}
				// The flag changes right away, before the background init or cleanup finishes.
				// Handlers gated on _DriverActivated react to the new state at once.
				_DriverActivated = flag;
			}
			catch (Exception ex)
			{
				PrintRuntimeDebugMessage("Error while stopping component: " + ex.Message, false);
			}
			_DriverActivated = flag;
		}

		/// <summary>
		/// Incoming CYTEZA values are matched by DriverGatewayReference. Each one is forwarded only
		/// when it differs from the last decoded value or when the "CytezaValue" timestamp is older
		/// than 500. This limits repeated identical telegrams.
		/// </summary>
		private void SpDriverConnectCytezaRecievedHandler(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			try
			{
				// Values that are not DriverConnectNetPacket are ignored, as are packets whose
				// Name matches no channel's DriverGatewayReference.
				DriverConnectNetPacket driverConnectNetPacket = value as DriverConnectNetPacket;
				if (driverConnectNetPacket == null)
				{
					return;
				}
				if (_mapDriverReferenceToChannel.ContainsKey(driverConnectNetPacket.Name))
				{
					BacNetServerChannel bacNetServerChannel = _mapDriverReferenceToChannel[driverConnectNetPacket.Name];
					_ = bacNetServerChannel.ID;
					// Channels with no receiving type ignore incoming gateway values.
					if (bacNetServerChannel.GetTypeReceiving() == null)
					{
						return;
					}
					if (bacNetServerChannel.ValueChanged("DecodedValue", driverConnectNetPacket.Value, true) || bacNetServerChannel.ValueChangeTimedOut("CytezaValue", 500))
					{
						// Resets the "CytezaValue" timestamp, so an identical value is forwarded
						// again only after that timeout passes.
						bacNetServerChannel.SetTimeStamp("CytezaValue");
						string spNameFromChannelName = HelperFunctions.GetSpNameFromChannelName(bacNetServerChannel.Name, "DynSpValue");
						SharedProperty sharedPropertyByInternalName = SharedProperties.GetSharedPropertyByInternalName(spNameFromChannelName);
						if (sharedPropertyByInternalName != null)
						{
							// Publishes the value on the channel's value property when that
							// property exists. HandleValue below writes it into storage either
							// way.
							sharedPropertyByInternalName.SendValue(driverConnectNetPacket.Value);
						}
						// Passing the gateway lets the channel record the value as coming from
						// CYTEZA.
						HandleValue(bacNetServerChannel, driverConnectNetPacket.Value, Gateways.DriverConnectCYTEZA);
					}
				}
			}
			catch (Exception e)
			{
				SimpleTrace.DebugError(e.ToString());
			}
		}
	}
}
