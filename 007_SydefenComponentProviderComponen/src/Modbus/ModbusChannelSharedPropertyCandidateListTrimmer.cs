/*
 * Brings an applied Modbus channel list in line with a newly configured one by creating, renaming
 * and deleting shared properties in the bag and on the network. Trim first compares device IDs and
 * adds or deletes each device's deactivation and state properties. It then lets
 * CompareListsAndUpdateEqualSharedProperties sort channels into removals and additions, which also
 * renames the properties of channels that keep their layout. Removals delete the properties the
 * channel's layout implies and drop it from oldList, and additions create them and register the
 * channel in oldList, so oldList ends up as the live list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Modbus;
using Sydefen.Definitions.SharedPropertyCandidate;


namespace Sydefen.ComponentProvider.Components.Modbus
{
	/// <summary>
	/// Stateless helper: all work goes through the static Trim entry point and its two private
	/// helpers.
	/// </summary>
	public class ModbusChannelSharedPropertyCandidateListTrimmer
	{
		/// <summary>
		/// Both lists are cast to ModbusChannelList and their entries to ModbusChannel without
		/// checks, so other implementations throw. oldList is changed in place, while newList is
		/// only read.
		/// </summary>
		public static void Trim(GetComponentIDDelegate delcompid, ISharedPropertyBag spbag,
									SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate receiveHandler,
									SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate activateHandler, 
									ISharedPropertyCandidateList newList, ISharedPropertyCandidateList oldList, 
									IComponentCommunicationFacade cfac)
		{
			List<ISharedPropertyCandidate> NewCandidates = new List<ISharedPropertyCandidate>();
			List<ISharedPropertyCandidate> RemoveCandidates = new List<ISharedPropertyCandidate>();



			// Distinct device IDs of the current channels. Several channels can share one device,
			// and the Contains check keeps each ID once.
			List<int> oldDeviceIDList = new List<int>();
			foreach (ModbusChannel channel in ((ModbusChannelList)oldList).Values)
			{
				if (!oldDeviceIDList.Contains(channel.DeviceID))
				{
					oldDeviceIDList.Add(channel.DeviceID);
				}
			}

			List<int> newDeviceIDList = new List<int>();
			foreach (ModbusChannel channel in ((ModbusChannelList)newList).Values)
			{
				if (!newDeviceIDList.Contains(channel.DeviceID))
				{
					newDeviceIDList.Add(channel.DeviceID);
				}
			}

			// Two set differences. Example: old devices {1,2} and new devices {2,3} give removals
			// {1} and additions {3}. Device 2 keeps its properties untouched.
			List<int> removeDevivceIDList = new List<int>();
			List<int> newDevivceIDList = new List<int>();
			foreach (int deviceID in oldDeviceIDList)
			{
				if (!newDeviceIDList.Contains(deviceID))
				{
					removeDevivceIDList.Add(deviceID);
				}
			}
			foreach (int deviceID in newDeviceIDList)
			{
				if (!oldDeviceIDList.Contains(deviceID))
				{
					newDevivceIDList.Add(deviceID);
				}
			}

			// Each property is deleted from the network before it leaves the bag. A missing
			// property is skipped without a log entry, unlike in RemoveSp.
			foreach (int deleteItem in removeDevivceIDList)
			{
				SharedProperty sp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetDevicespecificSpName(deleteItem, "Suffix_DeviceDeActivation"));
				if (sp != null)
				{
					cfac.DeleteSPFromNet(sp);
					spbag.RemoveSharedProperty(sp);
				}

				sp = spbag.GetSharedPropertyByInternalName(HelperFunctions.GetDevicespecificSpName(deleteItem, "Suffix_DeviceState"));
				if (sp != null)
				{
					cfac.DeleteSPFromNet(sp);
					spbag.RemoveSharedProperty(sp);
				}
			}

			foreach (int newItem in newDevivceIDList)
			{
				// The deactivation property accepts bool writes routed to activateHandler. The
				// state property gets no receive types and no handler.
				spbag.AddSharedProperty(delcompid, HelperFunctions.GetDevicespecificSpName(newItem, "Suffix_DeviceDeActivation"), typeof(bool), new Type[] { typeof(bool) }, activateHandler, null, false, false);
				spbag.AddSharedProperty(delcompid, HelperFunctions.GetDevicespecificSpName(newItem, "Suffix_DeviceState"), typeof(bool), null, null, null, false, false);
			}

			// Fills both candidate lists and renames, in the bag, the properties of channels whose
			// layout is unchanged. oldList itself is not added to or removed from there.
			CompareListsAndUpdateEqualSharedProperties(newList, oldList, NewCandidates, RemoveCandidates, spbag);

			// The property layout depends on the channel. tLXN/tdSXN use one property named after
			// the channel. A non-bit channel with count 1 uses the base, unit and factor
			// properties at index 0, and with count n it uses all three for indices 1..n. A
			// bit-access channel has 16 bit properties per register, so count 3 gives 48 removals.
			foreach (ISharedPropertyCandidate channel in RemoveCandidates)
			{
				ModbusChannel modbusChannel = (ModbusChannel)channel;
				if ((modbusChannel.ValueType == ModbusValueTypes.tLXN) || (modbusChannel.ValueType == ModbusValueTypes.tdSXN))
				{
					RemoveSp(channel, spbag, cfac, channel.GetName());
				}
				else if (!modbusChannel.IsBitAccess())
				{
					if (modbusChannel.Count == 1)
					{
						RemoveSp(channel, spbag, cfac, channel.GetName());
						RemoveSp(channel, spbag, cfac, HelperFunctions.GetFactorValueSpName(channel.GetName(), 0));
						RemoveSp(channel, spbag, cfac, HelperFunctions.GetUnitSpName(channel.GetName(), 0));
					}
					else
					{
						for(int i = 1; i <= modbusChannel.Count; i++)
						{
							RemoveSp(channel, spbag, cfac, HelperFunctions.GetMultiCountChannelName(channel.GetName(), i));
							RemoveSp(channel, spbag, cfac, HelperFunctions.GetFactorValueSpName(channel.GetName(), i));
							RemoveSp(channel, spbag, cfac, HelperFunctions.GetUnitSpName(channel.GetName(), i));
						}
					}
				}
				else if (modbusChannel.Count == 1)
				{
					for (int i = 0; i < 16; i++)
					{
						RemoveSp(channel, spbag, cfac, HelperFunctions.GetBitAccessChannelName(channel.GetName(), i));
					}
				}
				else
				{
					for (int j = 1; j <= modbusChannel.Count; j++)
					{
						for (int i = 0; i < 16; i++)
						{
							RemoveSp(channel, spbag, cfac, HelperFunctions.GetMultiCountBitAccessChannelName(channel.GetName(), j, i));
						}
					}
				}

				// RemoveSp swallows every failure, so the candidate always leaves oldList even if
				// some of its properties could not be deleted.
				oldList.RemoveCandidate(channel);
			}

			// Creation mirrors the removal layout. A channel enters oldList only when its first
			// property was created. Its SPID is set to that first property's ID.
			foreach (ISharedPropertyCandidate channel in NewCandidates)
			{
				ModbusChannel modbusChannel = (ModbusChannel)channel;

				if ((modbusChannel.ValueType == ModbusValueTypes.tLXN) || (modbusChannel.ValueType == ModbusValueTypes.tdSXN))
				{
					SharedProperty sp = spbag.AddSharedProperty(delcompid, channel.GetName(), channel.GetTypeSending(), channel.GetTypeReceiving(), receiveHandler, null, false, false);
					if (sp != null)
					{
						channel.SetSPID(sp.SPID);
						oldList.AddCandidate(channel);
					}
				}
				else if (!modbusChannel.IsBitAccess())
				{
					if (modbusChannel.Count == 1)
					{
						SharedProperty sp = spbag.AddSharedProperty(delcompid, channel.GetName(), channel.GetTypeSending(), channel.GetTypeReceiving(), receiveHandler, null, false, false);
						if (sp != null)
						{
							channel.SetSPID(sp.SPID);

							oldList.AddCandidate(channel);

							// Unit (string) and factor (float) companions are added only after the
							// main property exists, and their results are not checked.
							spbag.AddSharedProperty(delcompid, HelperFunctions.GetUnitSpName(channel.GetName(), 0), typeof(string), null, null, null, false, false);
							spbag.AddSharedProperty(delcompid, HelperFunctions.GetFactorValueSpName(channel.GetName(), 0), typeof(float), null, null, null, false, false);
						}
					}
					else
					{
						// For index 1 the channel, unit and factor properties are all created
						// before the null check. Indices 2..n are added only if the index-1
						// channel property succeeded.
						SharedProperty sp = spbag.AddSharedProperty(delcompid, HelperFunctions.GetMultiCountChannelName(channel.GetName(), 1),
																	channel.GetTypeSending(), channel.GetTypeReceiving(), receiveHandler, null, false, false);

						spbag.AddSharedProperty(delcompid, HelperFunctions.GetUnitSpName(channel.GetName(), 1),
													typeof(string), null, null, null, false, false);
						spbag.AddSharedProperty(delcompid, HelperFunctions.GetFactorValueSpName(channel.GetName(), 1),
													typeof(float), null, null, null, false, false);
						
						if (sp != null)
						{
							channel.SetSPID(sp.SPID);
							for(int i = 2; i <= modbusChannel.Count; i++)
							{
								spbag.AddSharedProperty(delcompid, HelperFunctions.GetMultiCountChannelName(channel.GetName(), i),
															channel.GetTypeSending(), channel.GetTypeReceiving(), receiveHandler, null, false, false);
								spbag.AddSharedProperty(delcompid, HelperFunctions.GetUnitSpName(channel.GetName(), i),
															typeof(string), null, null, null, false, false);
								spbag.AddSharedProperty(delcompid, HelperFunctions.GetFactorValueSpName(channel.GetName(), i),
															typeof(float), null, null, null, false, false);
							}
							oldList.AddCandidate(channel);
						}
					}
				}
				else
				{
					if (modbusChannel.Count == 1)
					{
						// Bit 0 carries the channel's SPID, and bits 1..15 follow. The bit
						// properties use the channel's own send and receive types.
						SharedProperty sp = spbag.AddSharedProperty(delcompid, HelperFunctions.GetBitAccessChannelName(channel.GetName(), 0), channel.GetTypeSending(), channel.GetTypeReceiving(), receiveHandler, null, false, false);
						if (sp != null)
						{
							channel.SetSPID(sp.SPID);

							for (int i = 1; i < 16; i++)
							{
								spbag.AddSharedProperty(delcompid, HelperFunctions.GetBitAccessChannelName(channel.GetName(), i), channel.GetTypeSending(), channel.GetTypeReceiving(), receiveHandler, null, false, false);
							}

							oldList.AddCandidate(channel);
						}
					}
					else
					{
						// Register 1, bit 0 is created first and carries the SPID. The loops then
						// add the rest of register 1 and all 16 bits of registers 2..n, so count 2
						// yields 32 properties.
						SharedProperty sp = spbag.AddSharedProperty(delcompid, HelperFunctions.GetMultiCountBitAccessChannelName(channel.GetName(), 1, 0), channel.GetTypeSending(), channel.GetTypeReceiving(), receiveHandler, null, false, false);
						if (sp != null)
						{
							channel.SetSPID(sp.SPID);

							for (int i = 1; i < 16; i++)
							{
								spbag.AddSharedProperty(delcompid, HelperFunctions.GetMultiCountBitAccessChannelName(channel.GetName(), 1, i), channel.GetTypeSending(), channel.GetTypeReceiving(), receiveHandler, null, false, false);
							}

							for(int j = 2; j <= modbusChannel.Count; j++)
							{
								for (int i = 0; i < 16; i++)
								{
									spbag.AddSharedProperty(delcompid, HelperFunctions.GetMultiCountBitAccessChannelName(channel.GetName(), j, i), channel.GetTypeSending(), channel.GetTypeReceiving(), receiveHandler, null, false, false);
								}
							}

							oldList.AddCandidate(channel);
						}
					}
				}
			}
		}

		/// <summary>
		/// Looks up a property by internal name and deletes it from network and bag. A missing
		/// property or an exception is only logged, so it never throws and one failure does not
		/// stop the caller's loop. candidate serves only the log text.
		/// </summary>
		static void RemoveSp(ISharedPropertyCandidate candidate, ISharedPropertyBag spbag, IComponentCommunicationFacade cfac, string spName)
		{
			try
			{
				SharedProperty sp = spbag.GetSharedPropertyByInternalName(spName);
				if (sp != null)
				{
					cfac.DeleteSPFromNet(sp);
					spbag.RemoveSharedProperty(sp);
				}
				else
				{
					SimpleTrace.Error("Modbus Trimmer - Remove Error for channel " + candidate.GetName() + ". SP not found: " + spName);
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error("Modbus Trimmer - Remove Exception for channel " + candidate.GetName() + ". SP = " + spName + " :" + ex.Message );
			}
		}


		/// <summary>
		/// Each old candidate is paired with newList.GetCandidate. Without a match it is removed.
		/// When the count, the function code or a switch to or from tLXN/tdSXN changes the layout,
		/// the old candidate is removed and the new one added. Otherwise the old object takes the
		/// new settings and its properties are renamed. New candidates absent from oldList are
		/// queued as additions.
		/// </summary>
		static void CompareListsAndUpdateEqualSharedProperties(ISharedPropertyCandidateList newList, 
																ISharedPropertyCandidateList oldList,
																List<ISharedPropertyCandidate> NewCandidates,
																List<ISharedPropertyCandidate> RemoveCandidates,
																ISharedPropertyBag spbag)
		{
			// Renames whose target name already exists are collected here under the current name.
			// They are then passed together to SharedPropertyCandidateUtils.SwapNames after the
			// loop instead of being renamed one by one.
			Hashtable SwapTable = new Hashtable();

			IEnumerator l = oldList.GetSharedPropertyCandidateListEnumerator();
			while (l.MoveNext())
			{
				ISharedPropertyCandidate oldValue = (ISharedPropertyCandidate)l.Current;
				ISharedPropertyCandidate newValue = newList.GetCandidate(oldValue);

				if (newValue != null)
				{
					string oldName = oldValue.GetName();
					string newName = newValue.GetName();

					StringList NameList = new StringList();
					StringList NewNameList = new StringList();

					ModbusChannel oldChannel = (ModbusChannel)oldValue;
					ModbusChannel newChannel = (ModbusChannel)newValue;
					ushort oldCount = oldChannel.Count;
					ushort newCount = newChannel.Count;
					ModbusFunction oldFunctionCode = oldChannel.Function;
					ModbusFunction newFunctionCode = newChannel.Function;
					ModbusValueTypes oldValueType = oldChannel.ValueType;
					ModbusValueTypes newValueType = newChannel.ValueType;
					bool oldBitAccess = oldChannel.IsBitAccess();
					bool newBitAccess = newChannel.IsBitAccess();

                    // True only if the value type changed and either side is tLXN or tdSXN,
                    // because those use a single property. Example: tLXN to another type, or back,
                    // forces remove and add. A change between two other value types keeps the
                    // properties.
                    bool changedSpecialTypeConfig = oldValueType != newValueType
                                                    && (oldValueType == ModbusValueTypes.tLXN || newValueType == ModbusValueTypes.tLXN
                                                    || oldValueType == ModbusValueTypes.tdSXN || newValueType == ModbusValueTypes.tdSXN);

                    if (((oldCount != newCount) || (oldFunctionCode != newFunctionCode)) || changedSpecialTypeConfig)
					{
                        RemoveCandidates.Add(oldValue);
						NewCandidates.Add(newValue);
					}
					else
					{
                        // Copies the new configuration into the object already held by oldList, so
                        // that object stays in the list.
                        oldValue.CopyFrom(newValue);
                        
                        // The name lists are filled only on a rename. Otherwise both stay empty
                        // and the loop below does nothing. The layout chosen here depends on bit
                        // access and count as read after CopyFrom.
                        if (oldName != newName)
						{
							ModbusChannel oldChannelTemp = (ModbusChannel)oldValue;

							if (!oldChannelTemp.IsBitAccess())
							{
								if (oldChannelTemp.Count == 1)
								{
									NameList.Add(oldName);
									NameList.Add(HelperFunctions.GetUnitSpName(oldName, 0));
									NameList.Add(HelperFunctions.GetFactorValueSpName(oldName, 0));

									NewNameList.Add(newName);
									NewNameList.Add(HelperFunctions.GetUnitSpName(newName, 0));
									NewNameList.Add(HelperFunctions.GetFactorValueSpName(newName, 0));
								}
								else
								{
									for(int i = 1; i <= oldChannelTemp.Count; i++)
									{
										NameList.Add(HelperFunctions.GetMultiCountChannelName(oldName, i));

										NameList.Add(HelperFunctions.GetUnitSpName(oldName, i));
										NameList.Add(HelperFunctions.GetFactorValueSpName(oldName, i));

										NewNameList.Add(HelperFunctions.GetMultiCountChannelName(newName, i));

										NewNameList.Add(HelperFunctions.GetUnitSpName(newName, i));
										NewNameList.Add(HelperFunctions.GetFactorValueSpName(newName, i));
									}
								}
							}
							else
							{
								if (oldChannelTemp.Count == 1)
								{
									for (int i = 0; i < 16; i++)
									{
										NameList.Add(HelperFunctions.GetBitAccessChannelName(oldName, i));
										NewNameList.Add(HelperFunctions.GetBitAccessChannelName(newName, i));
									}
								}
								else
								{
									for(int j = 1; j <= oldChannelTemp.Count; j++)
									{
										for (int i = 0; i < 16; i++)
										{
											NameList.Add(HelperFunctions.GetMultiCountBitAccessChannelName(oldName, j, i));
											NewNameList.Add(HelperFunctions.GetMultiCountBitAccessChannelName(newName, j, i));
										}
									}
								}
							}
						}

						// NameList and NewNameList are built in step, so index i pairs an old name
						// with its new name. Example: renaming A to B with count 1 pairs A→B,
						// unit(A,0)→unit(B,0) and factor(A,0)→factor(B,0).
						for (int i = 0; i < NameList.Count; i++)
						{
							if (NameList[i] != NewNameList[i])
							{
								SharedProperty sp = spbag.GetSharedPropertyByInternalName(NameList[i]);
								if (sp != null)
								{
									// If the target name is taken, the rename is deferred to the
									// swap table. Otherwise it is applied directly.
									if (spbag.ExistSharedProperty(NewNameList[i]))
									{
										SwapCandidate sc = SwapCandidate.Create(sp.SPID, sp.Name, NewNameList[i]);
										SwapTable[sp.Name] = sc;
									}
									else
									{
										spbag.ChangeSharedPropertyName(sp.SPID, sp.Name, NewNameList[i]);
									}
								}
								else
								{
									SimpleTrace.Warning("Shared Property not found: " + NameList[i]);
								}
							}
						}
					}
				}
				else
				{
					// No matching entry in the new list, so the channel and all its properties are
					// scheduled for removal.
					RemoveCandidates.Add(oldValue);
				}
			}

			SharedPropertyCandidateUtils.SwapNames(spbag, SwapTable);


			// Collects channels present only in the new list. Channels matched above are already
			// handled there.
			IEnumerator k = newList.GetSharedPropertyCandidateListEnumerator();
			while (k.MoveNext())
			{
				ISharedPropertyCandidate newValue = (ISharedPropertyCandidate)k.Current;
				if (!oldList.Contains(newValue))
				{
					NewCandidates.Add(newValue);
				}
			}
		}
	}
}
