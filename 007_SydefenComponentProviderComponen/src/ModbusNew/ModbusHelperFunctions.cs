/*
 * Maps raw Modbus register readings onto shared properties in a property bag, and reports whether
 * a register has any bound property. IsRegisterUsed builds the same property names that
 * UpdateRegisterValue writes to: plain, factor-value, per-element or per-bit names derived from
 * the channel name. It counts a register as used when one of those properties exists with a
 * nonzero NETID. UpdateRegisterValue compares a reading with the channel's stored last value. On a
 * change it casts, scales, range-checks and sends it, and collects what it sent in a dictionary.
 * It then stores the reading as the new last value, so the next call compares against it.
 */
using System;

namespace Sydefen.ComponentProvider.Components.ModbusNew
{
    public static class ModbusHelperFunctions
    {
        /// <summary>
        /// The result stays true once set, and every candidate name is still looked up because the
        /// loops never break. For single-count channels index is ignored. For multi-count channels
        /// element numbers in names are index+1, so index 2 checks element 3.
        /// </summary>
        public static bool IsRegisterUsed(Sydefen.Component.Definitions.Communication.ISharedPropertyBag spbag, Sydefen.Definitions.Modbus.ModbusChannel channel, int index)
		{
			bool result = false;
			Sydefen.Component.Definitions.Communication.SharedProperty sharedPropertyByInternalName = null;
			if (channel.ValueType == Sydefen.Definitions.Modbus.ModbusValueTypes.DateTime || channel.ValueType == Sydefen.Definitions.Modbus.ModbusValueTypes.Json)
			{
				// DateTime and Json channels check only the plain channel name, whatever the
				// index.
				sharedPropertyByInternalName = spbag.GetSharedPropertyByInternalName(channel.GetName());
				if (sharedPropertyByInternalName != null)
				{
					result = (sharedPropertyByInternalName.NETID != 0u);
				}
			}
			else if (!channel.IsBitAccess())
			{
				if (channel.Count == 1)
				{
					sharedPropertyByInternalName = spbag.GetSharedPropertyByInternalName(channel.GetName());
					if (sharedPropertyByInternalName != null && sharedPropertyByInternalName.NETID != 0u)
					{
						result = true;
					}
					sharedPropertyByInternalName = spbag.GetSharedPropertyByInternalName(Sydefen.Definitions.Modbus.HelperFunctions.GetFactorValueSpName(channel.GetName(), 0));
					if (sharedPropertyByInternalName != null && sharedPropertyByInternalName.NETID != 0u)
					{
						result = true;
					}
				}
				else
				{
					sharedPropertyByInternalName = spbag.GetSharedPropertyByInternalName(Sydefen.Definitions.Modbus.HelperFunctions.GetMultiCountChannelName(channel.GetName(), index + 1));
					if (sharedPropertyByInternalName != null && sharedPropertyByInternalName.NETID != 0u)
					{
						result = true;
					}
					sharedPropertyByInternalName = spbag.GetSharedPropertyByInternalName(Sydefen.Definitions.Modbus.HelperFunctions.GetFactorValueSpName(channel.GetName(), index + 1));
					if (sharedPropertyByInternalName != null && sharedPropertyByInternalName.NETID != 0u)
					{
						result = true;
					}
				}
			}
			else if (channel.Count == 1)
			{
				// A bit-access register is used if any of its 16 per-bit properties is bound.
				for (int i = 0; i < 16; i++)
				{
					sharedPropertyByInternalName = spbag.GetSharedPropertyByInternalName(Sydefen.Definitions.Modbus.HelperFunctions.GetBitAccessChannelName(channel.GetName(), i));
					if (sharedPropertyByInternalName != null && sharedPropertyByInternalName.NETID != 0u)
					{
						result = true;
					}
				}
			}
			else
			{
				for (int j = 0; j < 16; j++)
				{
					sharedPropertyByInternalName = spbag.GetSharedPropertyByInternalName(Sydefen.Definitions.Modbus.HelperFunctions.GetMultiCountBitAccessChannelName(channel.GetName(), index + 1, j));
					if (sharedPropertyByInternalName != null && sharedPropertyByInternalName.NETID != 0u)
					{
						result = true;
					}
				}
			}
			return result;
		}
        /// <summary>
        /// register is the zero-based element index within the channel. delay only applies when the
        /// value changed. With doNotSetSps nothing is sent, but UpdatedSpData is still filled. info
        /// holds the last message produced. The return value is true only when this register's
        /// value was not known before the call.
        /// </summary>
        public static bool UpdateRegisterValue(Sydefen.Definitions.Modbus.ModbusChannel channel, int register, object value, Sydefen.Component.Definitions.Communication.ISharedPropertyBag spbag, out System.Collections.Generic.Dictionary<string, object> UpdatedSpData, out string info, int delay = 0, bool doNotSetSps = false)
		{
			int index = register;
			bool flag = true;
			object obj = null;
			info = "";
			bool result = false;
			UpdatedSpData = new System.Collections.Generic.Dictionary<string, object>();
			// A locked channel returns at once: the known flag, last value and properties stay
			// untouched.
			if (channel.IsValueLocked())
			{
				return false;
			}
			try
			{
				if (!channel.IsBitAccess())
				{
					if (channel.ValueType == Sydefen.Definitions.Modbus.ModbusValueTypes.DateTime || channel.ValueType == Sydefen.Definitions.Modbus.ModbusValueTypes.Json)
					{
						// DateTime and Json keep their known flag in slot 0 and their last value
						// in slot -1. They compare the cast value, while the other paths compare
						// the raw reading.
						if (!channel.IsValueKnown(0))
						{
							result = true;
						}
						channel.SetValueKnown(0);
						obj = Sydefen.ComponentUtils.Modbus.ModbusWrapperHelperFunctions.GetCastedValue(value, channel.ValueType);
						object lastValue = channel.GetLastValue(-1);
						if (lastValue != null)
						{
							// flag starts true, so a first reading with no stored last value is
							// always sent.
							flag = !lastValue.Equals(obj);
						}
						if (flag)
						{
							if (delay > 0)
							{
								System.Threading.Thread.Sleep(delay);
							}
							Sydefen.Component.Definitions.Communication.SharedProperty sharedPropertyByInternalName = spbag.GetSharedPropertyByInternalName(channel.Name);
							if (sharedPropertyByInternalName != null)
							{
								if (!doNotSetSps)
								{
									sharedPropertyByInternalName.SendValue(obj);
								}
								UpdatedSpData.Add(sharedPropertyByInternalName.Name, obj);
							}
							else
							{
								info = "UpdateChannelValue(): SP not found(" + channel.Name + ")";
								Sydefen.Definitions.SimpleTrace.Error("Modbus: " + info);
							}
						}
					}
					else
					{
						if (!channel.IsValueKnown(index))
						{
							result = true;
						}
						channel.SetValueKnown(index);
						object lastValue2 = channel.GetLastValue(index);
						if (lastValue2 != null)
						{
							flag = !lastValue2.Equals(value);
						}
						if (flag)
						{
							if (delay > 0)
							{
								System.Threading.Thread.Sleep(delay);
							}
							obj = Sydefen.ComponentUtils.Modbus.ModbusWrapperHelperFunctions.GetCastedValue(value, channel.ValueType);
							object obj2 = null;
							if (obj != null)
							{
								Type type = obj.GetType();
								if (type != typeof(DateTime) && type != typeof(string))
								{
									try
									{
										// The scaled value is raw times Factor plus Offset. For
										// example raw 250 with Factor 0.1 and Offset -5 gives 20.
										// A failed conversion silently leaves obj2 null, and
										// DateTime and string values are never scaled.
										obj2 = Convert.ToDouble(obj) * channel.Factor + channel.Offset;
									}
									catch
									{
									}
								}
							}
							string internalName = channel.Name;
							if (channel.Count > 1)
							{
								internalName = Sydefen.Definitions.Modbus.HelperFunctions.GetMultiCountChannelName(channel.GetName(), index + 1);
							}
							bool flag2 = true;
							// The range check only runs when MinValidValue < MaxValidValue, so
							// equal bounds disable it. It tests the scaled value but decides
							// numericity from the cast value. With bounds 0..100, a scaled 120 is
							// invalid.
							if (channel.MinValidValue < channel.MaxValidValue)
							{
								bool flag3 = Sydefen.Utils.Conversion.SydefenValueChecker.IsNumeric(obj);
								double num = Sydefen.Utils.Conversion.SydefenValueConverter.ConvertToDoubleDotNetType(obj2);
								if (flag3)
								{
									if (num < channel.MinValidValue || num > channel.MaxValidValue)
									{
										flag2 = false;
									}
								}
							}
							bool flag4 = true;
							object obj3 = obj;
							object obj4 = obj2;
							if (!flag2)
							{
								// An invalid reading sends null when NullOnReadError is set.
								// Otherwise nothing is sent and the properties keep their old
								// values. Either way the reading is stored as last value, so an
								// identical repeat counts as unchanged.
								if (channel.NullOnReadError)
								{
									obj3 = null;
									obj4 = null;
								}
								else
								{
									flag4 = false;
								}
								info = string.Format("Invalid value for channel {0} (Value={1}, MinValue={2}, MaxValue={3})", new object[]
								{
									channel.Name,
									obj2,
									channel.MinValidValue,
									channel.MaxValidValue
								});
							}
							else if (!channel.IsValid)
							{
								// This message only appears on the first valid reading after an
								// invalid one.
								info = string.Format("Value for channel {0} is valid again (Value={1}, MinValue={2}, MaxValue={3})", new object[]
								{
									channel.Name,
									obj2,
									channel.MinValidValue,
									channel.MaxValidValue
								});
							}
							channel.IsValid = flag2;
							if (flag4)
							{
								// The main property receives the unscaled cast value, while the
								// dictionary records the scaled value.
								Sydefen.Component.Definitions.Communication.SharedProperty sharedPropertyByInternalName2 = spbag.GetSharedPropertyByInternalName(internalName);
								if (sharedPropertyByInternalName2 != null)
								{
									if (!doNotSetSps)
									{
										sharedPropertyByInternalName2.SendValue(obj3);
									}
									UpdatedSpData.Add(sharedPropertyByInternalName2.Name, obj4);
								}
								else
								{
									info = "UpdateChannelValue(): SP not found(" + channel.Name + ")";
									Sydefen.Definitions.SimpleTrace.Error("Modbus: " + info);
								}
								// The factor-value property receives the scaled value, or null
								// when an invalid reading was nulled. It is not added to
								// UpdatedSpData.
								sharedPropertyByInternalName2 = spbag.GetSharedPropertyByInternalName(Sydefen.Definitions.Modbus.HelperFunctions.GetFactorValueSpName(channel.Name, 0));
								if (sharedPropertyByInternalName2 != null)
								{
									if (obj3 == null)
									{
										if (!doNotSetSps)
										{
											sharedPropertyByInternalName2.SendValue(null);
										}
									}
									else if (!doNotSetSps)
									{
										sharedPropertyByInternalName2.SendValue(obj4);
									}
								}
							}
						}
					}
				}
				else
				{
					if (!channel.IsValueKnown(index))
					{
						result = true;
					}
					channel.SetValueKnown(index);
					object lastValue3 = channel.GetLastValue(index);
					if (lastValue3 != null)
					{
						flag = !lastValue3.Equals(value);
					}
					if (flag)
					{
						if (delay > 0)
						{
							System.Threading.Thread.Sleep(delay);
						}
						// A null reading sets every bit property to null. Convert.ToUInt16(null)
						// then gives 0, and the per-bit pass below sends nothing.
						if (value == null)
						{
							for (int i = 0; i < 16; i++)
							{
								string internalName;
								if (channel.Count == 1)
								{
									internalName = Sydefen.Definitions.Modbus.HelperFunctions.GetBitAccessChannelName(channel.GetName(), i);
								}
								else
								{
									internalName = Sydefen.Definitions.Modbus.HelperFunctions.GetMultiCountBitAccessChannelName(channel.GetName(), index + 1, i);
								}
								Sydefen.Component.Definitions.Communication.SharedProperty sharedPropertyByInternalName3 = spbag.GetSharedPropertyByInternalName(internalName);
								if (sharedPropertyByInternalName3 != null)
								{
									if (!doNotSetSps)
									{
										sharedPropertyByInternalName3.SendValue(null);
									}
									UpdatedSpData.Add(sharedPropertyByInternalName3.Name, null);
								}
							}
						}
						ushort num2 = 0;
						ushort num3 = 0;
						try
						{
							// A value outside 0..65535, or one that cannot be converted, throws
							// here. The catch below then skips the bit writes and the write-value
							// update.
							num2 = Convert.ToUInt16(value);
							if (lastValue3 != null)
							{
								num3 = Convert.ToUInt16(lastValue3);
							}
							for (int j = 0; j < 16; j++)
							{
								bool flag5 = false;
								bool flag6 = false;
								if (((int)num3 & 1 << j) > 0)
								{
									flag5 = true;
								}
								if (((int)num2 & 1 << j) > 0)
								{
									flag6 = true;
								}
								// Only bits that differ from the last value are sent, or all 16
								// when there is no last value. For example, last 0x0005 and new
								// 0x0004 sends just bit 0, as false.
								if (value != null && (lastValue3 == null || flag5 != flag6))
								{
									string internalName2;
									if (channel.Count == 1)
									{
										internalName2 = Sydefen.Definitions.Modbus.HelperFunctions.GetBitAccessChannelName(channel.GetName(), j);
									}
									else
									{
										internalName2 = Sydefen.Definitions.Modbus.HelperFunctions.GetMultiCountBitAccessChannelName(channel.GetName(), index + 1, j);
									}
									Sydefen.Component.Definitions.Communication.SharedProperty sharedPropertyByInternalName4 = spbag.GetSharedPropertyByInternalName(internalName2);
									if (sharedPropertyByInternalName4 != null)
									{
										if (!doNotSetSps)
										{
											sharedPropertyByInternalName4.SendValue(flag6);
										}
										UpdatedSpData.Add(sharedPropertyByInternalName4.Name, flag6);
									}
									else
									{
										info = "UpdateChannelValue(): SP not found(" + channel.Name + ")";
										Sydefen.Definitions.SimpleTrace.Error("Modbus: " + info);
									}
								}
							}
							// Keeps only the writable bits of the new reading. With mask 0x00F0
							// and value 0x1234 the stored write value is 0x0030.
							channel.bitAccessWriteValues[index] = (ushort)(channel.bitAccessWriteMasks[index] & num2);
						}
						catch (Exception ex)
						{
							info = "Error converting value for bit decomposer: " + ex.Message;
							Sydefen.Definitions.SimpleTrace.Error("Modbus: " + info);
						}
					}
				}
			}
			catch (Exception ex2)
			{
				// The outer catch records the message and falls through, so the last value below
				// is still stored.
				info = "UpdateChannelValue() Exception: " + ex2.Message;
				Sydefen.Definitions.SimpleTrace.Error("Modbus: " + info);
			}
			// Each type stores the value in the same form and slot that the comparisons above read
			// back.
			if (channel.ValueType == Sydefen.Definitions.Modbus.ModbusValueTypes.DateTime || channel.ValueType == Sydefen.Definitions.Modbus.ModbusValueTypes.Json)
			{
				channel.SetLastValue(obj, -1, false);
			}
			else
			{
				channel.SetLastValue(value, index, false);
			}
			// The return value reports only first-time knowledge, not whether anything was sent.
			return result;
		}
    }
}
