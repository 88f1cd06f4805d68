/*
 * Turns Modbus channel definitions into grouped request plans and moves values between .NET
 * objects and 16-bit register words. GetChannelList and PrepareBlockRequests filter channels by
 * function. For each device ID and block function, PrepareBlockRequests merges the sorted register
 * addresses into contiguous RegisterBlocks, capped by a maximum size. On the write path,
 * HandleWriteRequest casts a value with CastValue, records the value or its bit masks on the
 * channel, and queues a ModbusWriteRequest; EncodeValue turns a value into words in the channel's
 * byte and word order. On the read path, GetRegisterDataFromBlock gathers words from an
 * address-keyed map, and ConvertValue and GetCastedValue turn them back into typed values. Apart
 * from channel fields and the caller's queue, the methods keep no state.
 */
using Sydefen.Definitions;
using Sydefen.Utils.Conversion;
using Sydefen.Definitions.Modbus;
using Sydefen.Definitions.DataPoint;
using System;
using System.Collections.Generic;

namespace Sydefen.ComponentUtils.Modbus
{
	/// <summary>
	/// Contains diverse static methods, which can be used with Modbus, by programs using Modbus channel definitions and
	/// with the Modbus Driver Components.
	/// </summary>
	public static class ModbusWrapperHelperFunctions
	{

		/// <summary>
		/// Returns a sub list with readable or writable ModbusChannels from a complete ModbusChannel list.
		/// </summary>
		/// <param name="channels"></param>
		/// <param name="readableChannels"></param>
		/// <returns></returns>
		public static List<ModbusChannel> GetChannelList( List<ModbusChannel> channels, bool readableChannels)
		{
			// Builds a new list, so the input list is not changed and channel order is kept. An
			// empty input gives an empty list.
			List<ModbusChannel> result = new List<ModbusChannel>();

			foreach (ModbusChannel channel in channels)
			{
				// Read functions go only to the readable list and plain write functions only to
				// the writable list. The IO_WRITE functions go to both, since PrepareBlockRequests
				// also maps them to read functions. Any function not named here,
				// ReadHoldingRegistersAsSingle among them, is left out of both lists.
				switch (channel.Function)
				{
					case ModbusFunction.COILS_READ:
					case ModbusFunction.DISCRETE_INPUT:
					case ModbusFunction.REGISTERS_OUTPUT_READ:
					case ModbusFunction.REGISTER_INPUT_READ:
					case ModbusFunction.BIT_ACCESS_INPUT_READ:
					case ModbusFunction.READ_SERIAL_NUMBER:
						if (readableChannels)
						{
							result.Add(channel);
						}
						break;

					case ModbusFunction.COIL_WRITE:
					case ModbusFunction.REGISTER_OUTPUT_WRITE:
					case ModbusFunction.COILS_WRITE:
					case ModbusFunction.REGISTERS_OUTPUT_WRITE:
					case ModbusFunction.SINGLE_BIT_ACCESS_INPUT_WRITE:
						if (!readableChannels)
						{
							result.Add(channel);
						}
						break;
					case ModbusFunction.BIT_ACCESS_IO_WRITE:
					case ModbusFunction.REGISTER_IO_WRITE:
					case ModbusFunction.REGISTERS_IO_WRITE:
					case ModbusFunction.COIL_IO_WRITE:
					case ModbusFunction.COILS_IO_WRITE:
						result.Add(channel);
						break;
				}
			}

			return result;
		}

		/// <summary>
		/// Returns a sorted dictionary, which contains a sorted dictionary that has the individual register blocks as
		/// values of a particular register function. The root dictionary only contains blocks relative to the specific
		/// DeviceId, which is the key of the sorted dictionary. See example below.
		/// </summary>
		/// <example>
		/// SortedDictionary<byte, SortedDictionary<ModbusFunction, FunctionSpecificBlockInformation>>
		/// with byte = deviceId and ModbusFunction is the register function (read, write, ...). The last item in the
		/// sorted dictionary is the block and the struct called FunctionSpecificBlockInformation
		/// </example>
		/// <param name="filteredChannelsList"></param>
		/// <param name="readableRegister"></param>
		/// <param name="onlyConnected"></param>
		/// <param name="useBlocks"></param>
		/// <param name="maxBlockSize"></param>
		/// <param name="driverSpConnected"></param>
		/// <returns></returns>
		public static SortedDictionary<byte, SortedDictionary<ModbusFunction, FunctionSpecificBlockInformation>> PrepareBlockRequests(
			List<ModbusChannel> filteredChannelsList, bool readableRegister, bool onlyConnected, bool useBlocks,
			int maxBlockSize, bool driverSpConnected = false, bool ignoreStaticRegisters = false)
		{
			// Result keyed by device ID. SortedDictionary keeps devices in ascending ID order, and
			// each inner dictionary keeps block functions in enum order.
			SortedDictionary<byte, SortedDictionary<ModbusFunction, FunctionSpecificBlockInformation>> IdDict =
				new SortedDictionary<byte, SortedDictionary<ModbusFunction, FunctionSpecificBlockInformation>>();

			// Distinct device IDs in first-seen order; the ID order of the result comes from
			// IdDict's sorting, not from this list.
			List<byte> deviceIdList = new List<byte>();

			//Prepare deviceIdList
			foreach (ModbusChannel channel in filteredChannelsList)
			{
				// With ignoreStaticRegisters set, static channels are skipped both here and in the
				// per-device pass below, so a device whose channels are all static gets no entry.
				if(ignoreStaticRegisters)
				{
					if (channel.StaticRegister)
					{
						continue;
					}
				}

				if (!deviceIdList.Contains(channel.DeviceID))
				{
					deviceIdList.Add(channel.DeviceID);
				}
			}

			//Sort out all addresses of channels with certain DeviceId
			foreach (byte deviceId in deviceIdList)
			{
				// Block counters for this device. oldRegisterNumber holds the address a register
				// must have to extend the current block.
				int currentBlockSize = 0;
				int oldRegisterNumber = 0;
				SortedDictionary<ModbusFunction, FunctionSpecificBlockInformation> functionDict =
					new SortedDictionary<ModbusFunction, FunctionSpecificBlockInformation>();

				/* Sort out all function specific addresses with same DeviceId and sort them. For each different 
				 * register function the list with addresses is stored in the dictionary functionAddressListsDict
				 * with the specific function as key. */
				Dictionary<ModbusFunction, List<int>> functionAddressListsDict = new Dictionary<ModbusFunction, List<int>>();

				/* Sort out all function specific addresses with same DeviceId and associate a channel with them. For each different 
				 * register function a dictionary with addresses of the matching channel is stored to that function. Only
				 * one dictionary for each function.
				 * The functionAddressToModbusChannelDictDict is a dictionary for all dictionaries that associate an address
				 * to a particular channel for a specific modbus fuction. */
				Dictionary<ModbusFunction, Dictionary<int, ModbusChannel>> functionAddressToModbusChannelDictDict =
					new Dictionary<ModbusFunction, Dictionary<int, ModbusChannel>>();

				// Each channel of this device is mapped to the block function its request will
				// use, then every register address it covers is collected under that function.
				foreach (ModbusChannel channel in filteredChannelsList)
				{
					if (ignoreStaticRegisters)
					{
						if (channel.StaticRegister)
						{
							continue;
						}
					}

					if (channel.DeviceID == deviceId)
					{
						// Placeholder only; every switch branch below either assigns blockFunction
						// or skips the channel with continue.
						ModbusFunction blockFunction = ModbusFunction.COILS_READ;
						// For reads, IO_WRITE channels are read back with a read function: coils
						// through COILS_READ, bit and register IO channels through
						// REGISTERS_OUTPUT_READ. Input bit access shares REGISTER_INPUT_READ with
						// input registers, so both can land in the same blocks.
						if (readableRegister)
						{
							switch (channel.Function)
							{
								// A continue inside the switch moves on to the next channel of the
								// foreach, so this channel adds nothing for reads.
								case ModbusFunction.SINGLE_BIT_ACCESS_INPUT_WRITE:
									// not readable
									continue;

								case ModbusFunction.DISCRETE_INPUT:
									blockFunction = ModbusFunction.DISCRETE_INPUT;
									break;

								case ModbusFunction.COILS_READ:
								case ModbusFunction.COIL_IO_WRITE:
								case ModbusFunction.COILS_IO_WRITE:
									blockFunction = ModbusFunction.COILS_READ;
									break;

								case ModbusFunction.REGISTER_INPUT_READ:
								case ModbusFunction.BIT_ACCESS_INPUT_READ:
									blockFunction = ModbusFunction.REGISTER_INPUT_READ;
									break;

								case ModbusFunction.REGISTERS_OUTPUT_READ:
								case ModbusFunction.BIT_ACCESS_IO_WRITE:
								case ModbusFunction.REGISTER_IO_WRITE:
								case ModbusFunction.REGISTERS_IO_WRITE:
								case ModbusFunction.READ_SERIAL_NUMBER:
								case ModbusFunction.ReadHoldingRegistersAsSingle:
									blockFunction = ModbusFunction.REGISTERS_OUTPUT_READ;
									break;

								// Write-only functions such as COIL_WRITE have no read form here
								// and are skipped.
								default:
									continue;
							}
						}
						else
						{
							// writeable
							switch (channel.Function)
							{
								// For writes, IO_WRITE variants are folded into the plain write
								// function of the same kind, for example a single coil into
								// COIL_WRITE and several registers into REGISTERS_OUTPUT_WRITE.
								// BIT_ACCESS_IO_WRITE and SINGLE_BIT_ACCESS_INPUT_WRITE keep their
								// own keys, and read-only functions fall to default and are
								// skipped.
								case ModbusFunction.COIL_WRITE:
								case ModbusFunction.COIL_IO_WRITE:
									blockFunction = ModbusFunction.COIL_WRITE;
									break;

								case ModbusFunction.COILS_WRITE:
								case ModbusFunction.COILS_IO_WRITE:
									blockFunction = ModbusFunction.COILS_WRITE;
									break;

								case ModbusFunction.REGISTER_OUTPUT_WRITE:
								case ModbusFunction.REGISTER_IO_WRITE:
									blockFunction = ModbusFunction.REGISTER_OUTPUT_WRITE;
									break;

								case ModbusFunction.SINGLE_BIT_ACCESS_INPUT_WRITE:
									blockFunction = ModbusFunction.SINGLE_BIT_ACCESS_INPUT_WRITE;
									break;

								case ModbusFunction.REGISTERS_OUTPUT_WRITE:
								case ModbusFunction.REGISTERS_IO_WRITE:
									blockFunction = ModbusFunction.REGISTERS_OUTPUT_WRITE;
									break;

								case ModbusFunction.BIT_ACCESS_IO_WRITE:
									blockFunction = ModbusFunction.BIT_ACCESS_IO_WRITE;
									break;

								default:
									continue;
							}
						}

						//Add lists to the dictionaries that are necessary for a particular deviceId.
						if (!functionAddressListsDict.ContainsKey(blockFunction))
						{
							// The three per-function containers are created together on first use,
							// so the later indexing by blockFunction cannot miss a key.
							functionAddressListsDict.Add(blockFunction, new List<int>());
						}

						if (!functionAddressToModbusChannelDictDict.ContainsKey(blockFunction))
						{
							functionAddressToModbusChannelDictDict.Add(blockFunction, new Dictionary<int, ModbusChannel>());
						}

						//This creates a dict element for each used register block function
						if (!functionDict.ContainsKey(blockFunction))
						{
							functionDict.Add(
								blockFunction,
								new FunctionSpecificBlockInformation()
								{
									RegisterBlocks = new List<RegisterBlock>(),
									Channels = new List<ModbusChannel>()
								});
						}

						// The channel is listed under its function even if the connection filter
						// below adds none of its registers.
						functionDict[blockFunction].Channels.Add(channel);

						//Without allow to read 4 bits in a register, this loop is obsolete (in case of channel.ValueType == BOOLEAN)
						int wordCountOfValueType = HelperFunctions.GetWordCountOfOneValue(channel);

						//If a variable is of the type wider than register width (bigger than 16 bit), multiple registers
						//are required to provide the bits
						for (int count = 0; count < channel.Count; count++)
						{
							// Each of the channel's Count values is checked on its own. Its
							// registers are collected when filtering is off, when IsRegisterUsed
							// reports that value index as used, or when driverSpConnected is set.
							bool registerNumberUsed = channel.IsRegisterUsed(count);

							if ((!onlyConnected) || (registerNumberUsed) || (driverSpConnected))
							{
								// A value spans wordCountOfValueType consecutive addresses.
								// Example: Address 100, Count 3 and two words per value give
								// 100-101, 102-103 and 104-105.
								for (int count2 = 0; count2 < wordCountOfValueType; count2++)
								{
									//channel.Address is the start registers address of the particular modbus channel
									int registerAddress = channel.Address + (count * wordCountOfValueType) + count2;
									
									//Fill the addressListsDict (function specific) and the dictFunctionRegisterNumberToModbusChannelDictDict.
									if (!functionAddressListsDict[blockFunction].Contains(registerAddress))
									{
										// Addresses are kept unique per function, so overlapping
										// channels do not cause a register to be requested twice.
										functionAddressListsDict[blockFunction].Add(registerAddress);
									}

									if (!functionAddressToModbusChannelDictDict[blockFunction].ContainsKey(registerAddress))
									{
										// When two channels share an address, the first one seen
										// keeps it; the block channel lists below come from this
										// map.
										functionAddressToModbusChannelDictDict[blockFunction].Add(registerAddress, channel);
									}
								}
							}

							//Stop after the first pass for string channels
							if ( ( channel.ValueType == ModbusValueTypes.MODBUS_STRING) ||
								 ( channel.ValueType == ModbusValueTypes.MODBUS_PACKED_STRING) )
							{
								// String channels contribute only the first value's words,
								// whatever their Count.
								break;
							}
						}
					}
				}

				/* Having collected all needed register address information in the previous foreach loop, define the blocks
				 * of registers that have to be read or written. Each block is stored in the BLOCK structure. The following
				 * code makes sure that the addresses are held in ascending order to reduce the overall number of blocks. */

				//Create a sorted list for each dictionary entry wit function as key.
				foreach (List<int> tempRegisterList in functionAddressListsDict.Values)
				{
					// Sorting puts neighbouring addresses next to each other so the scan below can
					// join runs into blocks.
					tempRegisterList.Sort();
				}

				//Look for each function and its belonging address list a particular dictFunctionRegisterNumberToModbusChannelDictDict
				foreach (ModbusFunction function in functionAddressListsDict.Keys)
				{
					// Each function gets its own block list. StartAddress -1 marks a block whose
					// start has not been set yet; the first register placed in it fills it.
					currentBlockSize = 0;
					RegisterBlock block = new RegisterBlock() { StartAddress = -1, Function = function };
					Dictionary<string, int> tempChannelAddressCounts = new Dictionary<string, int>();
					foreach (int registerNumber in functionAddressListsDict[function])
					{
						bool startNewBlock = false;

						// A new block starts when the address breaks the run or when one more
						// register would exceed maxBlockSize. Example with maxBlockSize 3 and
						// addresses 10, 11, 12, 13, 20: the blocks are 10 (3 registers), 13 (1)
						// and 20 (1). A maxBlockSize of zero or less puts every register in its
						// own block.
						if ((registerNumber != oldRegisterNumber) || (currentBlockSize + 1 > maxBlockSize))
						{
							startNewBlock = true;
						}

						// Without block reading, a new block is forced once the current block
						// already holds at least as many registers as the word count of the
						// channel owning this address, so a multi-word value stays whole. Example:
						// a two-word channel at 10 and a one-word channel at 12 give blocks 10 (2)
						// and 12 (1), even though the addresses are contiguous.
						if (!useBlocks)
						{
							bool validRegisterSet = true;
							// channel is a set of multiple registers that need to be processed together

							// verify that there are enough addresses
							if (functionAddressToModbusChannelDictDict.ContainsKey(function) &&
								functionAddressToModbusChannelDictDict[function].ContainsKey(registerNumber))
							{
								int wordCountOfValueType = HelperFunctions.GetWordCountOfOneValue(functionAddressToModbusChannelDictDict[function][registerNumber]);
								if (currentBlockSize < wordCountOfValueType)
								{
									validRegisterSet = false;
								}
							}

							if (validRegisterSet)
							{
								startNewBlock = true;
							}
						}

						if (startNewBlock)
						{
							// The size check keeps an empty block from being stored when the very
							// first register of a function starts a block.
							if (currentBlockSize > 0)
							{
								block.Count = currentBlockSize;
								functionDict[function].RegisterBlocks.Add(block);
								block = new RegisterBlock() { StartAddress = -1, Function = function };
								tempChannelAddressCounts.Clear();
							}
							currentBlockSize = 0;
							// Setting the expected address to this register lets the following
							// register extend the new block when it is contiguous.
							oldRegisterNumber = registerNumber;
						}
						if (block.StartAddress == -1)
						{
							block.StartAddress = registerNumber;
						}

						// Each owning channel is listed once per block, so a caller can tell which
						// channels a block's data feeds.
						if (!block.Channels.Contains(functionAddressToModbusChannelDictDict[function][registerNumber]))
						{
							block.Channels.Add(functionAddressToModbusChannelDictDict[function][registerNumber]);
						}
						currentBlockSize++;
						// oldRegisterNumber now names the next address that would continue this
						// block.
						oldRegisterNumber++;
					}
					// The last open block is stored after the scan; a function with no collected
					// addresses gets no block.
					if (currentBlockSize > 0)
					{
						block.Count = currentBlockSize;
						functionDict[function].RegisterBlocks.Add(block);
					}
				}

				// A device whose channels were all skipped by the function switches still gets an
				// entry, with an empty function dictionary.
				if (!IdDict.ContainsKey(deviceId))
				{
					IdDict.Add(deviceId, functionDict);
				}
			}

			return IdDict;
		}

		/// <summary>
		/// Casts values to avoid exceptions when converting value and register to bytes
		/// </summary>
		public static object CastValue( object value, ModbusValueTypes modbusValueType)
		{
			// The input object is returned unchanged for any type not listed. The same holds for
			// string or boolean types when the checker rejects the value.
			object oRetVal = value;

			// Numeric types are converted with System.Convert, which rounds fractional input and
			// throws OverflowException when the number does not fit, e.g. 70000 for an INT16 type;
			// HandleWriteRequest catches it. The byte-order suffix does not affect the cast, and
			// MODBUS_UINT32_DCBA_DATE_TIME falls to default.
			switch (modbusValueType)
			{
				case ModbusValueTypes.MODBUS_STRING:
				case ModbusValueTypes.MODBUS_PACKED_STRING:
					if (SydefenValueChecker.IsString(value))
					{
						oRetVal = SydefenValueConverter.ConvertToStringDotNetType(value);
					}
					break;

				case ModbusValueTypes.BOOLEAN:
					if (SydefenValueChecker.IsBoolean(value))
					{
						oRetVal = SydefenValueConverter.ConvertToBooleanDotNetType(value);
					}
					break;

				case ModbusValueTypes.MODBUS_REAL64_BA:
				case ModbusValueTypes.MODBUS_REAL64_BADC:
				case ModbusValueTypes.MODBUS_REAL64_CDAB:
				case ModbusValueTypes.MODBUS_REAL64_DCBA:
					oRetVal = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
					break;

				case ModbusValueTypes.MODBUS_REAL32_BA:
				case ModbusValueTypes.MODBUS_REAL32_BADC:
				case ModbusValueTypes.MODBUS_REAL32_CDAB:
				case ModbusValueTypes.MODBUS_REAL32_DCBA:
					oRetVal = Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value));
					break;

				case ModbusValueTypes.MODBUS_INT16_BA:
				case ModbusValueTypes.MODBUS_INT16_DCBA:
					oRetVal = Convert.ToInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
					break;

				case ModbusValueTypes.MODBUS_INT32_BA:
				case ModbusValueTypes.MODBUS_INT32_BADC:
				case ModbusValueTypes.MODBUS_INT32_CDAB:
				case ModbusValueTypes.MODBUS_INT32_DCBA:
					oRetVal = Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));
					break;

				case ModbusValueTypes.MODBUS_INT64_BA:
				case ModbusValueTypes.MODBUS_INT64_BADC:
				case ModbusValueTypes.MODBUS_INT64_CDAB:
				case ModbusValueTypes.MODBUS_INT64_DCBA:
					oRetVal = Convert.ToInt64(SydefenValueConverter.ConvertToNumericDotNetType(value));
					break;

				case ModbusValueTypes.MODBUS_UINT16_BA:
				case ModbusValueTypes.MODBUS_UINT16_DCBA:
					oRetVal = Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value));
					break;

				case ModbusValueTypes.MODBUS_UINT32_BA:
				case ModbusValueTypes.MODBUS_UINT32_BADC:
				case ModbusValueTypes.MODBUS_UINT32_CDAB:
				case ModbusValueTypes.MODBUS_UINT32_DCBA:
					oRetVal = Convert.ToUInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));
					break;

				case ModbusValueTypes.MODBUS_UINT64_BA:
				case ModbusValueTypes.MODBUS_UINT64_BADC:
				case ModbusValueTypes.MODBUS_UINT64_CDAB:
				case ModbusValueTypes.MODBUS_UINT64_DCBA:
					oRetVal = Convert.ToUInt64(SydefenValueConverter.ConvertToNumericDotNetType(value));
					break;

				default:
					break;
			}


			return oRetVal;
		}

		/// <summary>
		/// Converts a .Net value according to the defined value type to an array of short values.
		/// </summary>
		/// <param name="value"></param>
		/// <param name="modbusValueType"></param>
		/// <returns></returns>
		public static short[] EncodeValue(object value, ModbusValueTypes modbusValueType)
		{
			// bytes is filled in send order, with the high byte of each word first, and then
			// packed into shorts at the end. A type without a case leaves bytes empty, which
			// yields an empty array.
			byte[] bytes = new byte[0];
			short[] retVal;

			switch (modbusValueType)
			{
				// Boolean returns early with one word holding 1 for true and 0 for false, taken
				// from BitConverter's single byte.
				case ModbusValueTypes.BOOLEAN:
					bytes = BitConverter.GetBytes(Convert.ToBoolean(SydefenValueConverter.ConvertToBooleanDotNetType(value)));
					short[] shorts = new short[1];
					shorts[0] = bytes[0];
					return shorts;

				case ModbusValueTypes.MODBUS_STRING:
				case ModbusValueTypes.MODBUS_PACKED_STRING:
					// A value that is not exactly a String leaves bytes empty, producing no words.
					if (value.GetType() == typeof(String))
					{
						String valueString = (String)value;
						// The buffer is always even in length and holds at least one zero byte
						// after the text. Example: "AB" gives A,B,0,0 and "ABC" gives A,B,C,0.
						// Only the low byte of each char is kept.
						if (valueString.Length % 2 == 0)
						{
							bytes = new byte[valueString.Length + 2];
						}
						else
						{
							bytes = new byte[valueString.Length + 1];
						}
						for (int counter = 0; counter < valueString.Length; counter++)
						{
							bytes[counter] = (byte)valueString[counter];
						}
						bytes[valueString.Length] = (byte)0;

						// Packed strings swap each byte pair and are then cut at the first word
						// made of two zero bytes, so the byte count stays even for the word
						// conversion below.
						if (modbusValueType == ModbusValueTypes.MODBUS_PACKED_STRING)
						{
							// Example: "ABC", stored as A,B,C,0, becomes B,A,0,C and is kept
							// whole, while "AB" becomes B,A,0,0 and is cut to B,A.
							byte[] tempBytes = new byte[bytes.Length];
							for (int i = 1; i <= bytes.Length; i++)
							{
								if (i % 2 > 0)
								{
									tempBytes[i - 1] = bytes[i];
								}
								else
								{
									tempBytes[i - 1] = bytes[i - 2];
								}
							}
							int gap = tempBytes.Length;
							for (int i = 0; i < tempBytes.Length - 1; i += 2)
							{
								if (tempBytes[i] == 0 && tempBytes[i + 1] == 0)
								{
									gap = i;
									break;
								}
							}
							Array.Resize(ref tempBytes, gap);
							bytes = tempBytes;
						}
					}
					break;

				// Byte-order traces in this method assume BitConverter's little-endian output,
				// with b0 the least significant byte. BA reverses the bytes to put the most
				// significant byte first, so the word equals the value; example 0x1234 gives word
				// 0x1234.
				case ModbusValueTypes.MODBUS_INT16_BA:
				case ModbusValueTypes.MODBUS_UINT16_BA:
					if (modbusValueType == ModbusValueTypes.MODBUS_INT16_BA)
					{
						bytes = BitConverter.GetBytes(Convert.ToInt16(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}
					else if (modbusValueType == ModbusValueTypes.MODBUS_UINT16_BA)
					{
						bytes = BitConverter.GetBytes(Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}
					Array.Reverse(bytes);
					break;

				// DCBA keeps BitConverter's order, so the word has its two bytes swapped: 0x1234
				// gives word 0x3412.
				case ModbusValueTypes.MODBUS_INT16_DCBA:
				case ModbusValueTypes.MODBUS_UINT16_DCBA:
					if (modbusValueType == ModbusValueTypes.MODBUS_INT16_DCBA)
					{
						bytes = BitConverter.GetBytes(Convert.ToInt16(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}
					else if (modbusValueType == ModbusValueTypes.MODBUS_UINT16_DCBA)
					{
						bytes = BitConverter.GetBytes(Convert.ToUInt16(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}
					break;

				// Full reversal puts a 32-bit value most significant byte first: 0x11223344
				// becomes the words 0x1122, 0x3344. MODBUS_UINT32_DCBA_DATE_TIME is encoded the
				// same way.
				case ModbusValueTypes.MODBUS_INT32_BA:
				case ModbusValueTypes.MODBUS_UINT32_BA:
				case ModbusValueTypes.MODBUS_REAL32_BA:
				case ModbusValueTypes.MODBUS_UINT32_DCBA_DATE_TIME:
					if (modbusValueType == ModbusValueTypes.MODBUS_INT32_BA)
					{
						bytes = BitConverter.GetBytes(Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}
					else if (modbusValueType == ModbusValueTypes.MODBUS_UINT32_BA)
					{
						bytes = BitConverter.GetBytes(Convert.ToUInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}
					else if (modbusValueType == ModbusValueTypes.MODBUS_UINT32_DCBA_DATE_TIME)
					{
						bytes = BitConverter.GetBytes(Convert.ToUInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}
					else if (modbusValueType == ModbusValueTypes.MODBUS_REAL32_BA)
					{
						bytes = BitConverter.GetBytes(Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}
					Array.Reverse(bytes);
					break;

				// Without reordering the bytes stay b0,b1,b2,b3: 0x11223344 becomes 0x4433,
				// 0x2211, low word first with each word's bytes swapped.
				case ModbusValueTypes.MODBUS_INT32_BADC:
				case ModbusValueTypes.MODBUS_UINT32_BADC:
				case ModbusValueTypes.MODBUS_REAL32_BADC:
					if (modbusValueType == ModbusValueTypes.MODBUS_INT32_BADC)
					{
						bytes = BitConverter.GetBytes(Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}
					else if (modbusValueType == ModbusValueTypes.MODBUS_UINT32_BADC)
					{
						bytes = BitConverter.GetBytes(Convert.ToUInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}
					else if (modbusValueType == ModbusValueTypes.MODBUS_REAL32_BADC)
					{
						bytes = BitConverter.GetBytes(Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}
					break;

				// Reversal followed by swapping each half gives b2,b3,b0,b1: 0x11223344 becomes
				// 0x2211, 0x4433, high word first with the bytes inside each word swapped.
				case ModbusValueTypes.MODBUS_INT32_CDAB:
				case ModbusValueTypes.MODBUS_UINT32_CDAB:
				case ModbusValueTypes.MODBUS_REAL32_CDAB:
					if (modbusValueType == ModbusValueTypes.MODBUS_INT32_CDAB)
					{
						bytes = BitConverter.GetBytes(Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}
					else if (modbusValueType == ModbusValueTypes.MODBUS_UINT32_CDAB)
					{
						bytes = BitConverter.GetBytes(Convert.ToUInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}
					else if (modbusValueType == ModbusValueTypes.MODBUS_REAL32_CDAB)
					{
						bytes = BitConverter.GetBytes(Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}
					Array.Reverse(bytes);
					Array.Reverse(bytes, 0, 2);
					Array.Reverse(bytes, 2, 2);
					break;

				// The CDAB steps plus one more full reversal give b1,b0,b3,b2: 0x11223344 becomes
				// 0x3344, 0x1122, low word first with normal byte order inside each word.
				case ModbusValueTypes.MODBUS_INT32_DCBA:
				case ModbusValueTypes.MODBUS_UINT32_DCBA:
				case ModbusValueTypes.MODBUS_REAL32_DCBA:
					if (modbusValueType == ModbusValueTypes.MODBUS_INT32_DCBA)
					{
						bytes = BitConverter.GetBytes(Convert.ToInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}
					else if (modbusValueType == ModbusValueTypes.MODBUS_UINT32_DCBA)
					{
						bytes = BitConverter.GetBytes(Convert.ToUInt32(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}
					else if (modbusValueType == ModbusValueTypes.MODBUS_REAL32_DCBA)
					{
						bytes = BitConverter.GetBytes(Convert.ToSingle(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}
					Array.Reverse(bytes);
					Array.Reverse(bytes, 0, 2);
					Array.Reverse(bytes, 2, 2);
					Array.Reverse(bytes);
					break;

				// The 64-bit cases follow the same four patterns over four words: BA gives most
				// significant byte first, BADC keeps b0..b7, CDAB gives b6,b7,b4,b5,b2,b3,b0,b1
				// and DCBA gives b1,b0,b3,b2,b5,b4,b7,b6.
				case ModbusValueTypes.MODBUS_INT64_BA:
				case ModbusValueTypes.MODBUS_UINT64_BA:
				case ModbusValueTypes.MODBUS_REAL64_BA:
					if (modbusValueType == ModbusValueTypes.MODBUS_INT64_BA)
					{
						bytes = BitConverter.GetBytes(Convert.ToInt64(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}
					else if (modbusValueType == ModbusValueTypes.MODBUS_UINT64_BA)
					{
						bytes = BitConverter.GetBytes(Convert.ToUInt64(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}
					else if (modbusValueType == ModbusValueTypes.MODBUS_REAL64_BA)
					{
						bytes = BitConverter.GetBytes(Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}
					Array.Reverse(bytes);
					break;

				case ModbusValueTypes.MODBUS_INT64_BADC:
				case ModbusValueTypes.MODBUS_UINT64_BADC:
				case ModbusValueTypes.MODBUS_REAL64_BADC:
					if (modbusValueType == ModbusValueTypes.MODBUS_INT64_BADC)
					{
						bytes = BitConverter.GetBytes(Convert.ToInt64(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}
					else if (modbusValueType == ModbusValueTypes.MODBUS_UINT64_BADC)
					{
						bytes = BitConverter.GetBytes(Convert.ToUInt64(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}
					else if (modbusValueType == ModbusValueTypes.MODBUS_REAL64_BADC)
					{
						bytes = BitConverter.GetBytes(Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}
					break;

				// Example: 0x1122334455667788 becomes 0x2211, 0x4433, 0x6655, 0x8877.
				case ModbusValueTypes.MODBUS_INT64_CDAB:
				case ModbusValueTypes.MODBUS_UINT64_CDAB:
				case ModbusValueTypes.MODBUS_REAL64_CDAB:
					if (modbusValueType == ModbusValueTypes.MODBUS_INT64_CDAB)
					{
						bytes = BitConverter.GetBytes(Convert.ToInt64(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}
					else if (modbusValueType == ModbusValueTypes.MODBUS_UINT64_CDAB)
					{
						bytes = BitConverter.GetBytes(Convert.ToUInt64(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}
					else if (modbusValueType == ModbusValueTypes.MODBUS_REAL64_CDAB)
					{
						bytes = BitConverter.GetBytes(Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}
					Array.Reverse(bytes);
					Array.Reverse(bytes, 0, 2);
					Array.Reverse(bytes, 2, 2);
					Array.Reverse(bytes, 4, 2);
					Array.Reverse(bytes, 6, 2);
					break;

				// Example: 0x1122334455667788 becomes 0x7788, 0x5566, 0x3344, 0x1122.
				case ModbusValueTypes.MODBUS_INT64_DCBA:
				case ModbusValueTypes.MODBUS_UINT64_DCBA:
				case ModbusValueTypes.MODBUS_REAL64_DCBA:
					if (modbusValueType == ModbusValueTypes.MODBUS_INT64_DCBA)
					{
						bytes = BitConverter.GetBytes(Convert.ToInt64(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}
					else if (modbusValueType == ModbusValueTypes.MODBUS_UINT64_DCBA)
					{
						bytes = BitConverter.GetBytes(Convert.ToUInt64(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}
					else if (modbusValueType == ModbusValueTypes.MODBUS_REAL64_DCBA)
					{
						bytes = BitConverter.GetBytes(Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value)));
					}
					Array.Reverse(bytes);
					Array.Reverse(bytes, 0, 2);
					Array.Reverse(bytes, 2, 2);
					Array.Reverse(bytes, 4, 2);
					Array.Reverse(bytes, 6, 2);
					Array.Reverse(bytes);
					break;
			}

			// Bytes are joined two at a time, the first byte as the high half. An odd trailing
			// byte would be dropped by the integer division; the string padding above keeps string
			// lengths even.
			retVal = null;
			if (bytes != null)
			{
				retVal = new short[bytes.Length / 2];
				for (int counter = 0; counter < retVal.Length; counter++)
				{
					// The shifted high byte is cast to short first and the low byte is added
					// after; e.g. bytes 0xFF, 0x01 give 0xFF01, stored as the short -255.
					retVal[counter] = (short)(bytes[(counter * 2)] << 8);
					retVal[counter] += bytes[(counter * 2) + 1];
				}
			}

			return retVal;
		}

		/// <summary>
		/// Looks for a register/bit address associated value in the channels list and converts it to
		/// the appropriate type. Bit addresses are only found for processing of request with bit access block
		/// and the data array is in this case an array of booleans
		/// </summary>
		public static object GetRegisterDataFromBlock(ModbusChannel channel, Dictionary<int, object> data, int address, out string error)
		{
			// Returns null when any needed address is missing from data, or when the channel's
			// function is not one of the read or IO functions listed below.
			object oRetVal = null;
			error = "";

			// Number of consecutive addresses one value of this channel occupies; it sets both
			// array sizes and how many entries are read from data.
			ushort registerCountPerValue = HelperFunctions.GetWordCountOfOneValue(channel);

			//Initialize arrays
			bool[] boolResult = new bool[registerCountPerValue];
			short[] shortResult = new short[registerCountPerValue];
			bool isShortResult = false;

			switch (channel.Function)
			{
				// Coil-type functions expect the data values to be boxed bools. The result is a
				// single bool for a one-address value, or a bool array otherwise, with no
				// conversion by ValueType.
				case ModbusFunction.COILS_READ:
				case ModbusFunction.DISCRETE_INPUT:
				case ModbusFunction.COIL_IO_WRITE:
				case ModbusFunction.COILS_IO_WRITE:

					//register access (data is of type boolean)
					int counter1 = 0;
					for (int count = address; count < (address + registerCountPerValue); count++)
					{
						if (!data.ContainsKey(count))
						{
							return null;
						}
						// The direct unbox throws if an entry is not a bool; no catch covers this
						// switch, so the exception reaches the caller.
						boolResult[counter1++] = (bool)data[count];
					}

					// Return type: Bool or Bool[]
					if (registerCountPerValue == 1)
					{
						oRetVal = boolResult[0];
					}
					else
					{
						oRetVal = boolResult;
					}
					break;


				// Register functions, including the IO_WRITE ones, expect boxed shorts; the unbox
				// below throws for any other type. The words are decoded further down according to
				// ValueType.
				case ModbusFunction.REGISTERS_OUTPUT_READ:
				case ModbusFunction.REGISTER_INPUT_READ:
				case ModbusFunction.BIT_ACCESS_INPUT_READ:

				case ModbusFunction.REGISTER_IO_WRITE:
				case ModbusFunction.REGISTERS_IO_WRITE:
				case ModbusFunction.BIT_ACCESS_IO_WRITE:

				case ModbusFunction.READ_SERIAL_NUMBER:
				case ModbusFunction.ReadHoldingRegistersAsSingle:

					int counter2 = 0;
					for (int count = address; count < (address + registerCountPerValue); count++)
					{
						if (!data.ContainsKey(count))
						{
							return null;
						}
						shortResult[counter2++] = (short)data[count];
					}

					isShortResult = true;
					break;

				default:
					break;
			}


			// arg2 starts as a plain object and is returned as it stands if conversion throws
			// before it is reassigned.
			object arg2 = new object();
			if (isShortResult)
			{
				try
				{
					// Strings become an object array of chars, two per word with the high byte
					// first, for GetCastedValue to join. Other types go through ConvertValue using
					// exactly registerCountPerValue words.
					if ( (channel.ValueType == ModbusValueTypes.MODBUS_STRING) ||
						(channel.ValueType == ModbusValueTypes.MODBUS_PACKED_STRING))
					{
						arg2 = new object[channel.Count * 2];
						for (int index = 0; index < channel.Count; index++)
						{
							char char0 = (char)((shortResult[index] & 0xFF00) >> 8);
							char char1 = (char)(shortResult[index] & 0x00FF);
							((object[])arg2)[index * 2] = char0;
							((object[])arg2)[index * 2 + 1] = char1;
						}
					}
					else
					{
						short[] registersData = new short[registerCountPerValue];
						Array.Copy(shortResult, 0, registersData, 0, registerCountPerValue);
						arg2 = ConvertValue(registersData, channel.ValueType);
					}
				}
				catch (Exception ex)
				{
					// Failures are reported through error and the trace rather than thrown, and
					// the method still returns arg2.
					error = "GetRegisterDataFromBlock() Exception: " + ex.Message;
					SimpleTrace.Error("ModbusGeneric: Error converting some of read values");
				}

				oRetVal = arg2;
			}
			return oRetVal;
		}

		/// <summary>
		/// This method converts short arrays to their proper datatypes
		/// Dataformat A: [0][1] = A, [2](3] = B, [4][5] = C, [6][7] = D
		/// Dataformat B: [0][1] = B, [2](3] = A, [4][5] = D, [6][7] = C
		/// Dataformat C: [0][1] = D, [2](3] = C, [4][5] = B, [6][7] = A
		/// Dataformat D: [0][1] = C, [2](3] = D, [4][5] = A, [6][7] = B
		/// </summary>
		/// <param name="data"></param>
		/// <param name="dataType"></param>
		/// <returns></returns>
		public static object ConvertValue( short[] data, ModbusValueTypes dataType)
		{
			//Multiple shorts
			byte[] bytes = new byte[data.Length * 2];

			// convertedData starts as a plain object, not null; that object is what comes back on
			// a length mismatch or for an unlisted type.
			object convertedData = new object();
			for (int index = 0; index < data.Length; index++)
			{
				// Words are split high byte first, so bytes match what EncodeValue built before
				// its packing step, and each case then undoes its EncodeValue ordering.
				bytes[index * 2] = (byte)((data[index] & 0xFF00) >> 8);
				bytes[(index * 2) + 1] = (byte)(data[index] & 0x00FF);
			}

			switch (dataType)
			{
				case ModbusValueTypes.MODBUS_STRING:
				case ModbusValueTypes.MODBUS_PACKED_STRING:
					// Only the low byte of the first word is returned, as a single char;
					// GetRegisterDataFromBlock decodes strings itself and does not call this for
					// them.
					convertedData = (char)bytes[1];
					break;

				case ModbusValueTypes.BOOLEAN:
				// BOOLEAN is decoded like UINT16_BA, so it comes back as a ushort such as 1, not a
				// bool. Each case checks that the word count matches its width: one word here, two
				// for 32-bit types, four for 64-bit types.
				case ModbusValueTypes.MODBUS_INT16_BA:  
				case ModbusValueTypes.MODBUS_UINT16_BA: // only one short.
					if (bytes.Length != 2)
					{
						SimpleTrace.Error("Modbus: ConvertValue() wrong number of bytes received.");
						return convertedData;
					}
					// Reversal turns the big-endian word into BitConverter's little-endian input;
					// example word 0x1234 reads as 0x1234.
					Array.Reverse(bytes);
					if (dataType == ModbusValueTypes.MODBUS_INT16_BA)
					{
						convertedData = BitConverter.ToInt16(bytes, 0);
					}
					else
					{
						convertedData = BitConverter.ToUInt16(bytes, 0);
					}
					break;

				case ModbusValueTypes.MODBUS_INT16_DCBA:
				case ModbusValueTypes.MODBUS_UINT16_DCBA:
					if (bytes.Length != 2)
					{
						SimpleTrace.Error("Modbus: ConvertValue() wrong number of bytes received.");
						return convertedData;
					}

					// DCBA words are read without reversal, so word 0x3412 decodes to 0x1234, the
					// inverse of EncodeValue.
					if (dataType == ModbusValueTypes.MODBUS_INT16_DCBA)
					{
						convertedData = BitConverter.ToInt16(bytes, 0);
					}
					else if (dataType == ModbusValueTypes.MODBUS_UINT16_DCBA)
					{
						convertedData = BitConverter.ToUInt16(bytes, 0);
					}
					break;

				case ModbusValueTypes.MODBUS_INT32_BA:     
				case ModbusValueTypes.MODBUS_UINT32_BA:            
				case ModbusValueTypes.MODBUS_UINT32_DCBA_DATE_TIME:   
				case ModbusValueTypes.MODBUS_REAL32_BA:
					if (bytes.Length != 4)
					{
						SimpleTrace.Error("Modbus: ConvertValue() wrong number of bytes received.");
						return convertedData;
					}
					// Example: words 0x1122, 0x3344 give bytes 11,22,33,44, which are reversed to
					// 44,33,22,11 and read as 0x11223344.
					Array.Reverse(bytes);

					if (dataType == ModbusValueTypes.MODBUS_INT32_BA)
					{
						convertedData = BitConverter.ToInt32(bytes, 0);
					}
					else if (dataType == ModbusValueTypes.MODBUS_UINT32_BA)
					{
						convertedData = BitConverter.ToUInt32(bytes, 0);
					}
					else if (dataType == ModbusValueTypes.MODBUS_UINT32_DCBA_DATE_TIME)
					{
						convertedData = BitConverter.ToUInt32(bytes, 0);
					}
					else if (dataType == ModbusValueTypes.MODBUS_REAL32_BA)
					{
						convertedData = BitConverter.ToSingle(bytes, 0);
					}
					break;

				case ModbusValueTypes.MODBUS_INT32_BADC:       
				case ModbusValueTypes.MODBUS_UINT32_BADC:
				case ModbusValueTypes.MODBUS_REAL32_BADC:
					if (bytes.Length != 4)
					{
						SimpleTrace.Error("Modbus: ConvertValue() wrong number of bytes received.");
						return convertedData;
					}

					// BADC words are already in BitConverter order: 0x4433, 0x2211 read as
					// 0x11223344.
					if (dataType == ModbusValueTypes.MODBUS_INT32_BADC)
					{
						convertedData = BitConverter.ToInt32(bytes, 0);
					}
					else if (dataType == ModbusValueTypes.MODBUS_UINT32_BADC)
					{
						convertedData = BitConverter.ToUInt32(bytes, 0);
					}
					else if (dataType == ModbusValueTypes.MODBUS_REAL32_BADC)
					{
						convertedData = BitConverter.ToSingle(bytes, 0);
					}

					break;

				case ModbusValueTypes.MODBUS_INT32_CDAB:            
				case ModbusValueTypes.MODBUS_UINT32_CDAB:
				case ModbusValueTypes.MODBUS_REAL32_CDAB:

					if (bytes.Length != 4)
					{
						SimpleTrace.Error("Modbus: ConvertValue() wrong number of bytes received.");
						return convertedData;
					}

					// Example: words 0x2211, 0x4433 give 22,11,44,33, then 33,44,11,22 after the
					// full reversal, then 44,33,22,11 after the half swaps, read as 0x11223344.
					Array.Reverse(bytes);
					Array.Reverse(bytes, 0, 2);
					Array.Reverse(bytes, 2, 2);

					if (dataType == ModbusValueTypes.MODBUS_INT32_CDAB)
					{
						convertedData = BitConverter.ToInt32(bytes, 0);
					}
					else if (dataType == ModbusValueTypes.MODBUS_UINT32_CDAB)
					{
						convertedData = BitConverter.ToUInt32(bytes, 0);
					}
					else if (dataType == ModbusValueTypes.MODBUS_REAL32_CDAB)
					{
						convertedData = BitConverter.ToSingle(bytes, 0);
					}
					break;

				case ModbusValueTypes.MODBUS_INT32_DCBA:                          
				case ModbusValueTypes.MODBUS_UINT32_DCBA:
				case ModbusValueTypes.MODBUS_REAL32_DCBA:

					if (bytes.Length != 4)
					{
						SimpleTrace.Error("Modbus: ConvertValue() wrong number of bytes received.");
						return convertedData;
					}

					// Example: words 0x3344, 0x1122 give 33,44,11,22, which the four steps turn
					// into 44,33,22,11, read as 0x11223344.
					Array.Reverse(bytes);
					Array.Reverse(bytes, 0, 2);
					Array.Reverse(bytes, 2, 2);
					Array.Reverse(bytes);

					if (dataType == ModbusValueTypes.MODBUS_INT32_DCBA)
					{
						convertedData = BitConverter.ToInt32(bytes, 0);
					}
					else if (dataType == ModbusValueTypes.MODBUS_UINT32_DCBA)
					{
						convertedData = BitConverter.ToUInt32(bytes, 0);
					}
					else if (dataType == ModbusValueTypes.MODBUS_REAL32_DCBA)
					{
						convertedData = BitConverter.ToSingle(bytes, 0);
					}
					break;

				// MODBUS_UINT64_DCBA_DATE_TIME is read here as a plain big-endian ulong, the raw
				// form that GetCastedValue's date-time case unpacks.
				case ModbusValueTypes.MODBUS_INT64_BA:
				case ModbusValueTypes.MODBUS_UINT64_BA: 
				case ModbusValueTypes.MODBUS_UINT64_DCBA_DATE_TIME:
				case ModbusValueTypes.MODBUS_REAL64_BA:
					if (bytes.Length != 8)
					{
						SimpleTrace.Error("Modbus: ConvertValue() wrong number of bytes received.");
						return convertedData;
					}
					Array.Reverse(bytes);

					if (dataType == ModbusValueTypes.MODBUS_INT64_BA)
					{
						convertedData = BitConverter.ToInt64(bytes, 0);
					}
					else if (dataType == ModbusValueTypes.MODBUS_UINT64_BA)
					{
						convertedData = BitConverter.ToUInt64(bytes, 0);
					}
					else if (dataType == ModbusValueTypes.MODBUS_UINT64_DCBA_DATE_TIME)
					{
						convertedData = BitConverter.ToUInt64(bytes, 0);
					}
					else if (dataType == ModbusValueTypes.MODBUS_REAL64_BA)
					{
						convertedData = BitConverter.ToDouble(bytes, 0);
					}
					break;

				case ModbusValueTypes.MODBUS_INT64_BADC:
				case ModbusValueTypes.MODBUS_UINT64_BADC:
				case ModbusValueTypes.MODBUS_REAL64_BADC:
					if (bytes.Length != 8)
					{
						SimpleTrace.Error("Modbus: ConvertValue() wrong number of bytes received.");
						return convertedData;
					}

					if (dataType == ModbusValueTypes.MODBUS_INT64_BADC)
					{
						convertedData = BitConverter.ToInt64(bytes, 0);
					}
					else if (dataType == ModbusValueTypes.MODBUS_UINT64_BADC)
					{
						convertedData = BitConverter.ToUInt64(bytes, 0);
					}
					else if (dataType == ModbusValueTypes.MODBUS_REAL64_BADC)
					{
						convertedData = BitConverter.ToDouble(bytes, 0);
					}
					break;


				case ModbusValueTypes.MODBUS_INT64_CDAB:
				case ModbusValueTypes.MODBUS_UINT64_CDAB:
				case ModbusValueTypes.MODBUS_REAL64_CDAB:
					if (bytes.Length != 8)
					{
						SimpleTrace.Error("Modbus: ConvertValue() wrong number of bytes received.");
						return convertedData;
					}

					// 64-bit CDAB swaps the bytes of each word first and then reverses all of
					// them, the inverse of EncodeValue's order: 0x2211, 0x4433, 0x6655, 0x8877
					// read as 0x1122334455667788.
					Array.Reverse(bytes, 0, 2);
					Array.Reverse(bytes, 2, 2);
					Array.Reverse(bytes, 4, 2);
					Array.Reverse(bytes, 6, 2);
					Array.Reverse(bytes);

					if (dataType == ModbusValueTypes.MODBUS_INT64_CDAB)
					{
						convertedData = BitConverter.ToInt64(bytes, 0);
					}
					else if (dataType == ModbusValueTypes.MODBUS_UINT64_CDAB)
					{
						convertedData = BitConverter.ToUInt64(bytes, 0);
					}
					else if (dataType == ModbusValueTypes.MODBUS_REAL64_CDAB)
					{
						convertedData = BitConverter.ToDouble(bytes, 0);
					}
					break;


				case ModbusValueTypes.MODBUS_INT64_DCBA:
				case ModbusValueTypes.MODBUS_UINT64_DCBA:
				case ModbusValueTypes.MODBUS_REAL64_DCBA:
					if (bytes.Length != 8)
					{
						SimpleTrace.Error("Modbus: ConvertValue() wrong number of bytes received.");
						return convertedData;
					}

					// Example: 0x7788, 0x5566, 0x3344, 0x1122 read as 0x1122334455667788.
					Array.Reverse(bytes);
					Array.Reverse(bytes, 0, 2);
					Array.Reverse(bytes, 2, 2);
					Array.Reverse(bytes, 4, 2);
					Array.Reverse(bytes, 6, 2);
					Array.Reverse(bytes);

					if (dataType == ModbusValueTypes.MODBUS_INT64_DCBA)
					{
						convertedData = BitConverter.ToInt64(bytes, 0);
					}
					else if (dataType == ModbusValueTypes.MODBUS_UINT64_DCBA)
					{
						convertedData = BitConverter.ToUInt64(bytes, 0);
					}
					else if (dataType == ModbusValueTypes.MODBUS_REAL64_DCBA)
					{
						convertedData = BitConverter.ToDouble(bytes, 0);
					}
					break;
			}
			return convertedData;
		}

		/// <summary>
		/// This method stores the value and queues it to be written.
		/// </summary>
		/// <param name="channel"></param>
		/// <param name="value"></param>
		/// <param name="spName"></param>
		/// <param name="writeQueue"></param>
		/// <param name="writeImideatly"></param>
		/// <param name="lockValue"></param>
		/// <returns>Returns true if this is the first time a value for this channel is written.</returns>
		public static bool HandleWriteRequest(ModbusChannel channel, object value, string spName,ref Queue<ModbusWriteRequest> writeQueue, bool writeImideatly, bool lockValue)
		{
			// firstWrite reports whether the addressed value index had no known value before this
			// call. It stays false when the value is rejected or when an exception is logged
			// before it is set.
			bool firstWrite = false;
			try
			{
				// Only numeric, boolean or string values are accepted; anything else is ignored
				// without queueing or logging.
				if (SydefenValueChecker.IsNumeric(value) ||
					SydefenValueChecker.IsBoolean(value) ||
					SydefenValueChecker.IsString(value))
				{
					// CastValue can throw, e.g. on overflow; the outer catch then logs the
					// exception and nothing is stored or queued.
					value = CastValue(value, channel.ValueType);
					ModbusWriteRequest MWR = new ModbusWriteRequest();
					MWR.channel = channel;
					// registerNumber picks the value index inside a multi-value channel. One-value
					// and string channels always use index 0, and others take the index from
					// spName. SINGLE_BIT_ACCESS_INPUT_WRITE is not in this list, so its
					// registerNumber keeps whatever MWR was created with.
					if (	(channel.Function == ModbusFunction.BIT_ACCESS_IO_WRITE) ||
							(channel.Function == ModbusFunction.COIL_WRITE) ||
							(channel.Function == ModbusFunction.REGISTER_OUTPUT_WRITE) ||
							(channel.Function == ModbusFunction.COILS_WRITE) ||
							(channel.Function == ModbusFunction.REGISTERS_OUTPUT_WRITE) ||
							(channel.Function == ModbusFunction.COIL_IO_WRITE) ||
							(channel.Function == ModbusFunction.REGISTER_IO_WRITE) ||
							(channel.Function == ModbusFunction.COILS_IO_WRITE) ||
							(channel.Function == ModbusFunction.REGISTERS_IO_WRITE)
					   )
					{
						if (channel.Count == 1 || 
							channel.ValueType == ModbusValueTypes.MODBUS_STRING ||
							channel.ValueType == ModbusValueTypes.MODBUS_PACKED_STRING)
						{
							MWR.registerNumber = 0;
						}
						else
						{
							MWR.registerNumber = HelperFunctions.GetRegisterNumberFromSpName(spName);
						}
					}
					if (channel.Function == ModbusFunction.BIT_ACCESS_IO_WRITE)
					{
						MWR.bitNumber = HelperFunctions.GetBitnumberFromSpName(spName);
						// The AND mask clears the target bit, and the OR mask sets it only for
						// true. Example: bitNumber 3 with true gives AND 0xFFF7 and OR 0x0008;
						// with false the OR mask stays 0.
						MWR.bitAccessAndMask = (UInt16)(~(UInt16)(1 << MWR.bitNumber));
						MWR.bitAccessOrMask = 0;
						if (Convert.ToBoolean(value))
						{
							MWR.bitAccessOrMask = (UInt16)(1 << MWR.bitNumber);
						}
						// The mask and value arrays are created together on the first bit write,
						// with one UInt16 per value index of the channel.
						if (channel.bitAccessWriteValues == null)
						{
							channel.bitAccessWriteMasks = new UInt16[channel.Count];
							channel.bitAccessWriteValues = new UInt16[channel.Count];
						}
						// firstWrite is decided before SetValueKnown marks the index, so only the
						// first write to an index returns true.
						if (!channel.IsValueKnown((int)MWR.registerNumber))
						{
							firstWrite = true;
						}
						channel.SetValueKnown((int)MWR.registerNumber);
						// bitAccessWriteMasks collects every bit written so far for that index,
						// and bitAccessWriteValues holds their current states, so several bit
						// writes to one register accumulate.
						channel.bitAccessWriteMasks[(int)MWR.registerNumber] = (UInt16)(channel.bitAccessWriteMasks[(int)MWR.registerNumber] | (1 << MWR.bitNumber));
						// The unbox needs value to be a bool at this point; any other type throws
						// into the outer catch.
						if ((bool)value)
						{
							channel.bitAccessWriteValues[(int)MWR.registerNumber] =
								(UInt16)(channel.bitAccessWriteValues[(int)MWR.registerNumber] | (1 << MWR.bitNumber));
						}
						else
						{
							channel.bitAccessWriteValues[(int)MWR.registerNumber] =
								(UInt16)(channel.bitAccessWriteValues[(int)MWR.registerNumber] & ~(1 << MWR.bitNumber));
						}

					}
					else if (channel.Function == ModbusFunction.SINGLE_BIT_ACCESS_INPUT_WRITE)
					{
						// Single-bit input writes only update bitAccessWriteValues, without masks.
						MWR.bitNumber = HelperFunctions.GetBitnumberFromSpName(spName);
						if (channel.bitAccessWriteValues == null)
						{
							channel.bitAccessWriteValues = new UInt16[channel.Count];
						}
						if (!channel.IsValueKnown((int)MWR.registerNumber))
						{
							firstWrite = true;
						}
						channel.SetValueKnown((int)MWR.registerNumber);
						if ((bool)value)
						{
							channel.bitAccessWriteValues[(int)MWR.registerNumber] =
								(UInt16)(channel.bitAccessWriteValues[(int)MWR.registerNumber] | (1 << MWR.bitNumber));
						}
						else
						{
							channel.bitAccessWriteValues[(int)MWR.registerNumber] =
								(UInt16)(channel.bitAccessWriteValues[(int)MWR.registerNumber] & ~(1 << MWR.bitNumber));
						}
					}
					else
					{
						// Whole-value writes carry the cast value in the request itself.
						MWR.value = value;
						if (channel.Count == 1 ||
							channel.ValueType == ModbusValueTypes.MODBUS_STRING ||
							channel.ValueType == ModbusValueTypes.MODBUS_PACKED_STRING)
						{
							if (!channel.IsValueKnown(0))
							{
								firstWrite = true;
							}

							channel.SetValueKnown(0);
							// Single and string channels store the GetCastedValue result under
							// index -1, while multi-value channels store the raw cast value under
							// their register index.
							channel.SetLastValue(GetCastedValue(value, channel.ValueType), -1, lockValue);
						}
						else
						{
							if (!channel.IsValueKnown((int)MWR.registerNumber))
							{
								firstWrite = true;
							}

							channel.SetValueKnown((int)MWR.registerNumber);
							channel.SetLastValue(value, (int)MWR.registerNumber, lockValue);
						}
					}	
					// Queueing is skipped when the caller defers writing or the channel has
					// TriggerWriteAll set; the value is still recorded on the channel above. The
					// lock serialises with other code that locks the same queue object, and
					// enqueue errors are swallowed.
					if (writeImideatly && !channel.TriggerWriteAll)
					{
						lock (writeQueue)
						{
							try
							{
								writeQueue.Enqueue(MWR);
							}
							catch 
							{
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}

			return firstWrite;
		}

		/// <summary>
		/// Return a casted value the prevents exceptions if channel and value doesn't naturally match
		/// </summary>
		public static object GetCastedValue(object value, ModbusValueTypes type)
		{
			// Null input gives null. Any exception during conversion is logged and also gives
			// null.
			object oRetVal = null;
			if (value == null)
			{
				return null;
			}
			try
			{
				switch (type)
				{
					case ModbusValueTypes.MODBUS_STRING:
					case ModbusValueTypes.MODBUS_PACKED_STRING:
						string result = "";
						// An object[] of chars (as built by GetRegisterDataFromBlock) is
						// converted and a plain string is kept; any other value leaves the
						// result null.
						if (value.GetType() == typeof(object[]))
						{
							// Each element must be a boxed char; any other element ends the inner
							// try and leaves the result null.
							object[] chars = (object[])value;
							try
							{
								foreach (object ob in chars)
								{
									result += ((char)ob).ToString();
								}
								// Packed strings hold each pair of chars swapped, as EncodeValue
								// writes them. The chars at odd positions (firstbyte) and even
								// positions (secondbyte) are interleaved back, skipping zero
								// chars. Example: B,A,0,C gives firstbyte "AC" and secondbyte "B"
								// plus a zero, which rebuild "ABC".
								if (type == ModbusValueTypes.MODBUS_PACKED_STRING)
								{
									string firstbyte = "";
									string secondbyte = "";
									for (int iCounter = 1; iCounter <= result.Length; iCounter++)
									{
										if (iCounter % 2 == 0)
										{
											firstbyte = firstbyte + result[iCounter - 1].ToString();
										}
										else
										{
											secondbyte = secondbyte + result[iCounter - 1].ToString();
										}
									}
									string unpackedResult = "";
									for (int iCounter = 0; iCounter < firstbyte.Length; iCounter++)
									{
										if (firstbyte[iCounter] != 0)
										{
											unpackedResult = unpackedResult + firstbyte[iCounter].ToString();
										}
										if (secondbyte[iCounter] != 0)
										{
											unpackedResult = unpackedResult + secondbyte[iCounter].ToString();
										}
									}
									// With an odd char count, secondbyte has one extra char that
									// the loop above did not reach; it is appended here.
									if (secondbyte.Length > firstbyte.Length)
									{
										unpackedResult = unpackedResult + secondbyte[secondbyte.Length - 1].ToString();
									}
									result = unpackedResult;
								}
								// Remaining zero chars, such as trailing padding, are removed.
								oRetVal = result.Replace("\0", "");
							}
							catch
							{
							}
							// never overwrite oRetVal with null when converting invalid string---> exception
						}
						else if (value.GetType() == typeof(string))
						{
							oRetVal = value;
						}
						break;
					case ModbusValueTypes.BOOLEAN:
						 // Most cases below wrap the result in a DataPoint value type; the cases
						 // that return null or a bare value say so.
						 oRetVal = new DataPointBooleanValue(Convert.ToBoolean(value));
						break;
					case ModbusValueTypes.MODBUS_REAL64_BA:
					case ModbusValueTypes.MODBUS_REAL64_BADC:
					case ModbusValueTypes.MODBUS_REAL64_CDAB:
					case ModbusValueTypes.MODBUS_REAL64_DCBA:
						// NaN gives null. A double that survives a round trip through float
						// unchanged, such as 1.5, is wrapped as a 4-octet float; one that does
						// not, such as 0.1, is kept as a double.
						double vDouble = Convert.ToDouble(value);
						if (Double.IsNaN(vDouble))
						{
							oRetVal = null;
						}
						else if ((double)Convert.ToSingle(vDouble) == vDouble) // check for identity mapping to 32bit
						{ oRetVal = new DataPoint4OctetFloatValue(Convert.ToSingle(value)); }
						else // map to 64bit
						{ oRetVal = Convert.ToDouble(value); }
						break;
						// real32 can be set from unnatural e.g. double value
					case ModbusValueTypes.MODBUS_REAL32_BA:			
					case ModbusValueTypes.MODBUS_REAL32_BADC:
					case ModbusValueTypes.MODBUS_REAL32_CDAB:
					case ModbusValueTypes.MODBUS_REAL32_DCBA:
						// Double input is narrowed to float by Convert.ToSingle, and NaN gives
						// null.
						if (Single.IsNaN(Convert.ToSingle(value)))
						{
							oRetVal = null;
						}
						else
						{
                            oRetVal = new DataPoint4OctetFloatValue(Convert.ToSingle(value));
						}
						break;

					case ModbusValueTypes.MODBUS_INT16_BA:			// in case double gets casted
					case ModbusValueTypes.MODBUS_INT16_DCBA:		// in case double gets casted
						// Convert rounds fractional input and throws for values outside the target
						// range, which the catch turns into null.
						oRetVal = new DataPoint2OctetSignedValue(Convert.ToInt16(value));
						break;

					case ModbusValueTypes.MODBUS_UINT16_DCBA:
					case ModbusValueTypes.MODBUS_UINT16_BA:       // in case double gets casted
						oRetVal = new DataPoint2OctetUnsignedValue(Convert.ToUInt16(value));
						break;
					case ModbusValueTypes.MODBUS_INT32_BA:        // in case double gets casted
					case ModbusValueTypes.MODBUS_INT32_BADC:      // in case value is too large for short cast, next value
					case ModbusValueTypes.MODBUS_INT32_CDAB:
					case ModbusValueTypes.MODBUS_INT32_DCBA:
						oRetVal = new DataPoint4OctetSignedValue(Convert.ToInt32(value));
						break;

					case ModbusValueTypes.MODBUS_UINT32_BA:        // in case double gets casted
					case ModbusValueTypes.MODBUS_UINT32_BADC:      
					case ModbusValueTypes.MODBUS_UINT32_CDAB:
					case ModbusValueTypes.MODBUS_UINT32_DCBA:
						oRetVal = new DataPoint4OctetUnsignedValue(Convert.ToUInt32(value));
						break;

					case ModbusValueTypes.MODBUS_UINT32_DCBA_DATE_TIME:
						// The value counts seconds from the Unix epoch, and the resulting DateTime
						// has unspecified kind.
						oRetVal = new DateTime(1970, 1, 1).AddSeconds(Convert.ToUInt32(value));
						break;

					case ModbusValueTypes.MODBUS_INT64_BA:       
					case ModbusValueTypes.MODBUS_INT64_BADC:      
					case ModbusValueTypes.MODBUS_INT64_CDAB:
					case ModbusValueTypes.MODBUS_INT64_DCBA:
						oRetVal = new DataPoint8OctetSignedValue(Convert.ToInt64(value));
						break;

					case ModbusValueTypes.MODBUS_UINT64_BA:        
					case ModbusValueTypes.MODBUS_UINT64_BADC:
					case ModbusValueTypes.MODBUS_UINT64_CDAB:
					case ModbusValueTypes.MODBUS_UINT64_DCBA:
						// The direct unbox needs value to be a boxed ulong; other boxed types
						// throw and end as null. Values up to Int64.MaxValue are wrapped as signed
						// 8-octet values, and larger ones stay a bare ulong.
						if (((UInt64)value <= Int64.MaxValue))
						{ oRetVal = new DataPoint8OctetSignedValue(Convert.ToInt64(value)); }
						else
						{ oRetVal = Convert.ToUInt64(value); }
						break;

					case ModbusValueTypes.MODBUS_UINT64_DCBA_DATE_TIME:

						// The 64-bit value holds four 16-bit words, from the top: year, month, day
						// and milliseconds. The low 7 bits of the year word are added to 2000. The
						// month word gives the month from bits 8-11 and the day from bits 0-4. The
						// day word gives the hour from bits 8-12 and the minute from bits 0-5. The
						// last word splits into seconds and milliseconds. Example: month word
						// 0x0305 gives month 3, day 5; day word 0x0A1E gives 10:30; 30000 gives 30
						// s and 0 ms. Invalid fields throw and yield null.
						UInt64 ldt = Convert.ToUInt64(value);
						UInt16 year = (UInt16)((ldt >> 48) & 0xFFFF);
						UInt16 month = (UInt16)((ldt >> 32) & 0xFFFF);
						UInt16 day = (UInt16)((ldt >> 16) & 0xFFFF);
						UInt16 milliseconds = (UInt16)(ldt & 0xFFFF);
						UInt16 iyear = (UInt16)(year & 0x7F); // mask away ss/mm
						UInt16 imonth = (UInt16)((month & 0x0F00) >> 8);  // mask away hh/dd
						UInt16 iday = (UInt16)((month & 0x001F));  ;
						UInt16 ihour = (UInt16)((day & 0x1F00) >> 8);   // hh
						UInt16 iminute = (UInt16)(day & 0x3F);
						int isecond = (int)(milliseconds / 1000);
						UInt16 imilliseconds = (UInt16)(milliseconds % 1000);
						oRetVal = new DateTime(2000 + iyear, imonth, iday, ihour, iminute, isecond, imilliseconds);

						break;

					default:
						// Unlisted types pass the value through unchanged.
						oRetVal = value;
						break;
				}
			}
			catch (Exception)
			{
				SimpleTrace.Error(String.Format("Exception casting value {0} to type {1}", value, type));
				oRetVal = null; //  invalid valued (e.g. due to wrong casting) all listeners should get a null value
			}

			
			return oRetVal;
		}


		/// <summary>
		/// Get the contents of a data array as string, mostly used for trace output.
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		public static string GetArrayString(object data)
		{
			// Bool arrays are formatted as "[True | False]" and short arrays as four-digit hex
			// words such as "[0x002a | 0xff01]"; negative shorts show their 16-bit pattern. Any
			// other type, including int arrays, gives an empty string.
			string retVal = "";
			if (data == null)
			{
				retVal = "[null]";
			}
			else if (data.GetType() == typeof(bool[]))
			{
				bool[] array = (bool[])data;
				retVal = "[";
				foreach (bool single in array)
				{
					// A separator goes before every element except the first, which is detected by
					// the buffer still being just "[".
					if (retVal != "[")
					{
						retVal += " | ";
					}
					retVal += single.ToString();
				}
				retVal += "]";
			}
			else if (data.GetType() == typeof(short[]))
			{
				short[] array = (short[])data;
				retVal = "[";
				foreach (short single in array)
				{
					if (retVal != "[")
					{
						retVal += " | ";
					}
					retVal += "0x" + single.ToString("x4");
				}
				retVal += "]";
			}
			return retVal;
		}
	}
}
