/*
 * Builds MQTT client channel lists from other protocols' channel files: BACnet client and server
 * XML, Modbus XML, and CYTEZA group-address XML or tab-separated CSV. Each public Import method
 * opens a file dialog and returns an empty list if it is cancelled. Otherwise it reads the file
 * and turns each source entry into MqttClientChannel records with a topic, direction flags, a
 * retain flag and a coding type mapped from the source's data type. IDs start at 1 on every call
 * and the out parameter returns the next free ID. Exceptions are caught inside each method, so a
 * failed import returns the channels added before the failure.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Sydefen.CYTEZA;
using Sydefen.CYTEZA.ETSImport;
using System.Xml.Serialization;
using Sydefen.Definitions.MqttClient;
using Sydefen.Definitions;
using System;
using Sydefen.Definitions.BacNet;
using Sydefen.Definitions.BacNetServer;
using Sydefen.Definitions.BacNetClient;
using System.IO;
using Sydefen.Definitions.Modbus;

namespace Sydefen.Editors.MqttClient
{
	// Sydefen.Editors.CYTEZA would hide the CYTEZA library's namespace; Modbus's helper names the channels.
	using CYTEZA = Sydefen.CYTEZA;
	using HelperFunctions = Sydefen.Definitions.Modbus.HelperFunctions;

	/// <summary>
	/// Stateless static helpers; the only state passed between calls is the nextEntyId counter,
	/// handed along by out or ref.
	/// </summary>
	public static class ImportHelper
	{
		/// <summary>
		/// Reads a serialized BacNetClientChannelList and makes one channel per entry, referencing
		/// the object by type, instance and device ID. On cancel or error the result holds only the
		/// channels added so far, and nextEntyId is one past the last assigned ID, or 1 if nothing
		/// was added.
		/// </summary>
		public static MqttClientChannelList ImportBacnetClient(out int nextEntyId)
		{
			nextEntyId = 1;
            MqttClientChannelList newList = new MqttClientChannelList();
			TextReader tr = null;
			OpenFileDialog openFileDialog = new OpenFileDialog();
			BacNetClientChannelList list = new BacNetClientChannelList();

			openFileDialog.Filter = "XML files |*.xml|All files (*.*)|*.*";
			openFileDialog.DefaultExt = "xml";
			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				try
				{
					tr = new StreamReader(openFileDialog.FileName);
					// The serializer is built for the list's runtime type, so the chosen file must
					// contain that list type; any other root element fails deserialization and
					// ends in the catch.
					XmlSerializer xmls = new XmlSerializer(list.GetType());
					list = (BacNetClientChannelList)(xmls.Deserialize(tr));

					foreach (var channel in list.Values)
					{
                        MqttClientChannel newChannel = new MqttClientChannel();
						newChannel.SetBacnetReference(channel.ObjectType, channel.ObjectInstance, channel.DeviceID);
						newChannel.Name = channel.BacNetObjectName;
						// Example: DeviceID 5, ObjectType OBJECT_ANALOG_INPUT, KeyName "a#b" and
						// instance 3 give the topic "Device 5/OBJECT_ANALOG_INPUT/a/b (3)"; each
						// "#" in the key becomes a topic level.
						newChannel.Topic = $"Device {channel.DeviceID}/{channel.ObjectType}/{channel.KeyName.Replace("#", "/")}"+ $" ({channel.ObjectInstance})";
						newChannel.ID = nextEntyId++;
						GetAccessOfBacnetObject(channel.ObjectType, out bool readable, out bool writable);
						// Both flags are negated here, unlike the server import. Traced: an analog
						// input (false, true) ends with Publish true and Subscribe false, an
						// output with Subscribe true and Publish false, and value objects or any
						// type outside the switch (true, true) with neither flag set.
						readable = !readable;
						writable = !writable;
						newChannel.Subscribe = writable;
						newChannel.Publish = readable;
						newChannel.Retain = true;
						newChannel.CodingType = GetCodingType(channel.ObjectType);
						newList.AddCandidate(newChannel);
					}
				}
				catch (Exception exc)
				{
					// Only the exception message is traced; channels added before the exception
					// stay in the returned list.
					SimpleTrace.Error($"MQTT-Bacnet Client Channel Editor - Error importing channels: {exc.Message}");
				}
			}

			return newList;
		}
        /// <summary>
        /// Same flow as the client import, but the reference has no device ID, the topic is the
        /// server channel's GetName with "#" turned into "/", and the access flags are used as
        /// returned.
        /// </summary>
        public static MqttClientChannelList ImportBacnetServer(out int nextEntyId)
        {
            nextEntyId = 1;
            MqttClientChannelList newList = new MqttClientChannelList();
            TextReader tr = null;
            OpenFileDialog openFileDialog = new OpenFileDialog();
            BacNetServerChannelList list = new BacNetServerChannelList();

            openFileDialog.Filter = "XML files |*.xml|All files (*.*)|*.*";
            openFileDialog.DefaultExt = "xml";
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    tr = new StreamReader(openFileDialog.FileName);
                    XmlSerializer xmls = new XmlSerializer(list.GetType());
                    list = (BacNetServerChannelList)(xmls.Deserialize(tr));

                    foreach (var channel in list.Values)
                    {
                        MqttClientChannel newChannel = new MqttClientChannel();
                        newChannel.SetBacnetReference(channel.ObjectType, channel.ObjectInstanceNumber);
                        newChannel.Name = channel.BacNetObjectName;
                        newChannel.Topic = channel.GetName().Replace("#", "/");
                        newChannel.ID = nextEntyId++;
                        // No negation here: an input (false, true) is subscribed but not
                        // published, an output is published only, and value objects are both.
                        GetAccessOfBacnetObject(channel.ObjectType, out bool readable, out bool writeable);
                        newChannel.Subscribe = writeable;
                        newChannel.Publish = readable;
                        newChannel.Retain = true;
                        newChannel.CodingType = GetCodingType(channel.ObjectType);
                        newList.AddCandidate(newChannel);
                    }
                }
                catch (Exception exc)
                {
                    SimpleTrace.Error($"MQTT-Bacnet Server Channel Editor - Error importing channels: {exc.Message}");
                }
            }

            return newList;
        }

		/// <summary>
		/// Maps a BACnet object type to the two direction flags used by the importers. Inputs give
		/// readable false and writeable true, outputs the reverse. Both flags start at true, so the
		/// third case list and every type not listed end with both true; that list only names those
		/// types explicitly.
		/// </summary>
		static void GetAccessOfBacnetObject(BacnetObjectTypes type, out bool readable, out bool writeable)
		{
			readable = true;
			writeable = true;

			switch (type)
			{
				case BacnetObjectTypes.OBJECT_ANALOG_INPUT:
                case BacnetObjectTypes.OBJECT_BINARY_INPUT:
				case BacnetObjectTypes.OBJECT_MULTI_STATE_INPUT:
					readable = false;
					writeable = true;
					return;

				case BacnetObjectTypes.OBJECT_ANALOG_OUTPUT:
                case BacnetObjectTypes.OBJECT_BINARY_OUTPUT:
				case BacnetObjectTypes.OBJECT_MULTI_STATE_OUTPUT:
					readable = true;
					writeable = false;
					return;

				case BacnetObjectTypes.OBJECT_ANALOG_VALUE:
                case BacnetObjectTypes.OBJECT_BINARY_VALUE:
                case BacnetObjectTypes.OBJECT_MULTI_STATE_VALUE:
				case BacnetObjectTypes.OBJECT_CALENDAR:
				case BacnetObjectTypes.OBJECT_COMMAND:
				case BacnetObjectTypes.OBJECT_DEVICE:
				case BacnetObjectTypes.OBJECT_EVENT_ENROLLMENT:
				case BacnetObjectTypes.OBJECT_FILE:
				case BacnetObjectTypes.OBJECT_GROUP:
				case BacnetObjectTypes.OBJECT_LOOP:
				case BacnetObjectTypes.OBJECT_TRENDLOG:
				case BacnetObjectTypes.OBJECT_CHARACTERSTRING_VALUE:
				case BacnetObjectTypes.OBJECT_DATE_PATTERN_VALUE:
				case BacnetObjectTypes.OBJECT_DATE_VALUE:
				case BacnetObjectTypes.OBJECT_DATETIME_PATTERN_VALUE:
				case BacnetObjectTypes.OBJECT_DATETIME_VALUE:
				case BacnetObjectTypes.OBJECT_INTEGER_VALUE:
				case BacnetObjectTypes.OBJECT_LARGE_ANALOG_VALUE:
				case BacnetObjectTypes.OBJECT_OCTETSTRING_VALUE:
				case BacnetObjectTypes.OBJECT_POSITIVE_INTEGER_VALUE:
				case BacnetObjectTypes.OBJECT_TIME_PATTERN_VALUE:
				case BacnetObjectTypes.OBJECT_TIME_VALUE:
					readable = true;
					writeable = true;
					return;
			}
		}

		/// <summary>
		/// Chooses the payload coding from the object type: binary types as JSON bool, analog and
		/// large analog as JSON number, integer value as JSON string, multi-state and positive
		/// integer as JSON unsigned. The string, date and time types share the default branch, so
		/// they and any unlisted type get FriendlyText.
		/// </summary>
		static CodingTypes GetCodingType(BacnetObjectTypes otype)
		{
			CodingTypes coding = CodingTypes.FriendlyText;
			switch (otype)
			{
                case BacnetObjectTypes.OBJECT_BINARY_INPUT:
				case BacnetObjectTypes.OBJECT_BINARY_OUTPUT:
                case BacnetObjectTypes.OBJECT_BINARY_VALUE:
					coding = CodingTypes.JsonBool;
					break;

                case BacnetObjectTypes.OBJECT_ANALOG_INPUT:
				case BacnetObjectTypes.OBJECT_ANALOG_OUTPUT:
				case BacnetObjectTypes.OBJECT_ANALOG_VALUE:
                case BacnetObjectTypes.OBJECT_LARGE_ANALOG_VALUE:
					coding = CodingTypes.JsonNumber;
					break;

                case BacnetObjectTypes.OBJECT_INTEGER_VALUE:
					coding = CodingTypes.JsonString;
					break;

				case BacnetObjectTypes.OBJECT_MULTI_STATE_INPUT:
				case BacnetObjectTypes.OBJECT_MULTI_STATE_OUTPUT:
				case BacnetObjectTypes.OBJECT_MULTI_STATE_VALUE:
				case BacnetObjectTypes.OBJECT_POSITIVE_INTEGER_VALUE:
					coding = CodingTypes.JsonUnsigned;
					break;

				case BacnetObjectTypes.OBJECT_CHARACTERSTRING_VALUE:
				case BacnetObjectTypes.OBJECT_DATE_PATTERN_VALUE:
				case BacnetObjectTypes.OBJECT_DATE_VALUE:
				case BacnetObjectTypes.OBJECT_DATETIME_PATTERN_VALUE:
				case BacnetObjectTypes.OBJECT_DATETIME_VALUE:
				case BacnetObjectTypes.OBJECT_TIME_PATTERN_VALUE:
				case BacnetObjectTypes.OBJECT_TIME_VALUE:
				default:
					coding = CodingTypes.FriendlyText;
					break;
			}
			return coding;
		}

		/// <summary>
		/// Reads a serialized ModbusChannelList and expands each entry into one or more MQTT
		/// channels. Every created channel subscribes, publishes and retains, carries the entry's
		/// factor, and takes its coding from the entry's value type.
		/// </summary>
		public static MqttClientChannelList ImportModbus(out int nextEntyId)
		{
            MqttClientChannelList newList = new MqttClientChannelList();
            nextEntyId = 1;
			TextReader tr = null;
			OpenFileDialog openFileDialog = new OpenFileDialog();
			ModbusChannelList list = new ModbusChannelList();

			openFileDialog.Filter = "XML files |*.xml|All files (*.*)|*.*";
			openFileDialog.DefaultExt = "xml";
			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				try
				{
					tr = new StreamReader(openFileDialog.FileName);
					XmlSerializer xmls = new XmlSerializer(list.GetType());
					list = (ModbusChannelList)(xmls.Deserialize(tr));

					foreach (var channel in list.Values)
					{
						// The special coil and input bit types give exactly one channel, whatever
						// Count or bit access would say.
						if ((channel.ValueType == ModbusValueTypes.VT_SPECIAL_COIL_BIT)
						|| (channel.ValueType == ModbusValueTypes.VT_SPECIAL_INPUT_BIT))
						{
							AddModbusChannelTo(newList, channel.GetName(), GetCodingType(channel), channel.Factor,
											   true, true, true, ref nextEntyId);
						}
						else if (!channel.IsBitAccess())
						{
							// Count above 1 gives one channel per register, numbered 1 to Count
							// through the helper's multi-count naming; a Count of 0 or less takes
							// the loop path and adds nothing.
							if (channel.Count == 1)
							{
								AddModbusChannelTo(newList, channel.GetName(), GetCodingType(channel), channel.Factor,
												   true, true, true, ref nextEntyId);
							}
							else
							{
								for (int i = 1; i <= channel.Count; i++)
								{
									AddModbusChannelTo(newList, HelperFunctions.GetMultiCountChannelName(channel.GetName(), i), GetCodingType(channel), channel.Factor,
													   true, true, true, ref nextEntyId);
								}
							}
						}
						else
						{
							// Bit-access entries give 16 channels per register, bits 0 to 15.
							// Example: Count 3 gives 3 × 16 = 48 channels and advances nextEntyId
							// by 48.
							if (channel.Count == 1)
							{
								for (int bitAddr = 0; bitAddr < 16; bitAddr++)
								{
									AddModbusChannelTo(newList, HelperFunctions.GetBitAccessChannelName(channel.GetName(), bitAddr), GetCodingType(channel), channel.Factor,
													   true, true, true, ref nextEntyId);
								}
							}
							else
							{
								for (int i = 1; i <= channel.Count; i++)
								{
									for (int bitAddr = 0; bitAddr < 16; bitAddr++)
									{
										AddModbusChannelTo(newList, HelperFunctions.GetMultiCountBitAccessChannelName(channel.GetName(), i, bitAddr), GetCodingType(channel), channel.Factor,
														   true, true, true, ref nextEntyId);
									}
								}
							}
						}
					}
				}
				catch (Exception exc)
				{
					SimpleTrace.Error($"MQTT-Modbus Channel Editor - Error importing channels: {exc.Message}");
				}
			}

			return newList;
		}
		/// <summary>
		/// Creates one Modbus-backed channel, leaving Name empty and deriving the topic from the
		/// reference name. The ref counter is read for the ID and then incremented, so consecutive
		/// calls yield consecutive IDs.
		/// </summary>
		static void AddModbusChannelTo(MqttClientChannelList newList, string name, CodingTypes codingType, double factor,
									   bool subscribe, bool publish, bool retain, ref int nextEntyId)
		{
            MqttClientChannel newChannel = new MqttClientChannel();
			newChannel.ModbusReference = name;
			newChannel.Name = "";
			// Example: the reference "dev#reg" gives the topic "dev/reg".
			newChannel.Topic = name.Replace("#", "/");
			newChannel.ID = nextEntyId++;
			newChannel.Subscribe = subscribe;
			newChannel.Publish = publish;
			newChannel.Retain = retain;
			newChannel.CodingType = codingType;
			newChannel.Factor = factor;
			newList.AddCandidate(newChannel);
		}

		/// <summary>
		/// Maps the Modbus value type to a coding: bit as bool, byte as byte, the float layouts as
		/// number, the VT_DW_ variants as decimal, VT_B, VT_W and the rest of that list as integer,
		/// ASCII and UTF8 as string, the VT_S group as DeciStringInt and the VT_SW_ group as
		/// unsigned. Any other type is FriendlyText.
		/// </summary>
		static CodingTypes GetCodingType(ModbusChannel modbusChannel)
		{
			CodingTypes coding = CodingTypes.FriendlyText;
			switch (modbusChannel.ValueType)
			{
				case ModbusValueTypes.VT_BIT:
					coding = CodingTypes.JsonBool;
					break;

				case ModbusValueTypes.VT_BYTE:
					coding = CodingTypes.JsonByte;
					break;

				case ModbusValueTypes.VT_DW_FLOAT_BE:
				case ModbusValueTypes.VT_DW_FLOAT_BW:
				case ModbusValueTypes.VT_DW_FLOAT_WB:
				case ModbusValueTypes.VT_DW_FLOAT_WL:
					coding = CodingTypes.JsonNumber;
					break;

				case ModbusValueTypes.VT_DW_B:
				case ModbusValueTypes.VT_DW_W:
				case ModbusValueTypes.VT_DW_BW:
				case ModbusValueTypes.VT_DW_WB:
					coding = CodingTypes.JsonDecimal;
					break;

				case ModbusValueTypes.VT_B:
				case ModbusValueTypes.VT_W:
				case ModbusValueTypes.VT_WB:
				case ModbusValueTypes.VT_WL:
				case ModbusValueTypes.VT_DW:
				case ModbusValueTypes.VT_DW_BS:
				case ModbusValueTypes.VT_WL_CNTLED:
					coding = CodingTypes.JsonInteger;
					break;

				case ModbusValueTypes.VT_ASCII:
				case ModbusValueTypes.VT_ASCII_LS:
				case ModbusValueTypes.VT_ASCII_MS:
				case ModbusValueTypes.VT_UTF8:
					coding = CodingTypes.JsonString;
					break;

				case ModbusValueTypes.VT_SB:
				case ModbusValueTypes.VT_SW:
				case ModbusValueTypes.VT_SWB:
				case ModbusValueTypes.VT_SWL:
				case ModbusValueTypes.VT_SDW:
				case ModbusValueTypes.VT_SDW_BS:
					coding = CodingTypes.DeciStringInt;
					break;

				case ModbusValueTypes.VT_SW_B:
				case ModbusValueTypes.VT_SW_FLOAT_WL:
				case ModbusValueTypes.VT_SW_WB:
				case ModbusValueTypes.VT_SW_WL:
					coding = CodingTypes.JsonUnsigned;
					break;

				default:
					coding = CodingTypes.FriendlyText;
					break;
			}
			return coding;
		}
		/// <summary>
		/// Imports a CYTEZA group-address XML file. Two dialogs run in order: the file dialog, then
		/// GA_XmlImportForm, owned by owner, for the address structure. The library importer fills
		/// an EIBDeviceList, and each device with a non-empty name becomes a publish-only channel.
		/// Any exception goes to DebugError and the list built so far is returned.
		/// </summary>
		public static MqttClientChannelList ImportCytezaXml(Form owner, out int nextEntyId)
		{
			nextEntyId = 1;
            MqttClientChannelList newList = new MqttClientChannelList();
			try
			{
				OpenFileDialog fd = new OpenFileDialog();

				fd.RestoreDirectory = true;
				fd.Title = "";
				fd.Filter = "xml (*.xml)|*.xml|All Files (*.*)|*.*";

				if (fd.ShowDialog() == DialogResult.OK)
				{
					string pathXml = fd.FileName;

					// After the file check, a second dialog asks for the group address structure.
					// Cancelling that dialog leaves CYTEZA_Devices null, so nothing is imported.
					if (System.IO.File.Exists(pathXml) == true)
					{
						ETSDef.GroupAddressStructure adrStruct = ETSDef.GroupAddressStructure.None;
						EIBDeviceList CYTEZA_Devices = null;

						EIBDeviceList ImportCYTEZA_Devices = new EIBDeviceList();
						using (GA_XmlImportForm dlg = new CYTEZA.ETSImport.GA_XmlImportForm())
						{
							dlg.Owner = owner;
							if (dlg.ShowDialog() == DialogResult.OK)
							{
								adrStruct = dlg.GetAddressStructure();
								CYTEZA_Devices = new EIBDeviceList();
								CYTEZA_Devices.AddressStructure = adrStruct;
							}
						}

						if (CYTEZA_Devices != null)
						{
							EIBConnectionMenu ebconn = new CYTEZA.EIBConnectionMenu();
							// The connection menu is given the chosen structure before GAXmlImport
							// is built on it, and the same structure is passed again to Import.
							ebconn.SelectAddressStructure(CYTEZA_Devices.AddressStructure, CYTEZA_Devices.DPsImported);

							GAXmlImport ga_importer = new GAXmlImport(ebconn);
							ga_importer.Import(pathXml, CYTEZA_Devices, CYTEZA_Devices.AddressStructure);
							// The devices are copied into ImportCYTEZA_Devices before the source list
							// is cleared, so the loop below reads the copy.
							ImportCYTEZA_Devices.SpecialCopyFrom(CYTEZA_Devices);
							CYTEZA_Devices.Clear();
							CYTEZA_Devices = null;

							foreach (EIBDevice dev in ImportCYTEZA_Devices.Values)
							{
                                MqttClientChannel newChannel = new MqttClientChannel();
								int count = 0;
								// The ID is taken before the name check below, so a device skipped
								// for an empty name still uses an ID and leaves a gap.
								newChannel.ID = nextEntyId++;


								string ga = " ";
								if (ImportCYTEZA_Devices.AddressStructure == CYTEZA.ETSImport.ETSDef.GroupAddressStructure.Level3)
								{
									if (dev.GroupAddr != null)
									{
										ga = dev.GroupAddr.GetGroupAddressesAsString(CYTEZA.ETSImport.ETSDef.GroupAddressStructure.Level3);
									}
								}
								else
								{
									if (dev.GroupAddr != null)
									{
										ga = dev.GroupAddr.GetGroupAddressesAsString(ImportCYTEZA_Devices.AddressStructure);
									}
								}
								if (ga == null)
								{
									ga = "";
								}

								// sa stays empty when the device has no sender address, which
								// gives the channel an empty Name.
								string sa = "";
								if (dev.SenderAddr != null)
								{
									sa = ImportCYTEZA_Devices.GetGroupAddressName(dev);
								}

								string sEGA = dev.Name;

								string sDescr = dev.Name;
								string sLocation = "";
								string sName = dev.Name;
								string internalChannelName = sa;
								CYTEZA.DatapointType dpt = dev.DatapointType;

								if (!string.IsNullOrEmpty(sEGA))
								{
									newChannel.CytezaReference = sEGA;
									// Example: "Floor 1/Light+Fan#2" becomes "Floor
									// 1|Light_&_Fan_hashtag_2", so the MQTT wildcards "+" and "#"
									// and the level separator "/" don't appear in the name.
									newChannel.Name = internalChannelName.Replace("/", "|").Replace("+", "_&_").Replace("#", "_hashtag_");
									// Each "." in the device name becomes a topic level, e.g.
									// "a.b.c" gives "a/b/c".
									newChannel.Topic = sEGA.Replace(".", "/");
									newChannel.Subscribe = false;
									newChannel.Publish = true;
									// Datapoint types not listed leave CodingType at whatever a
									// new MqttClientChannel holds.
									switch (dpt)
									{
										case CYTEZA.DatapointType.DPT_Switch:
											newChannel.CodingType = Definitions.MqttClient.CodingTypes.JsonBool;
											break;

										case CYTEZA.DatapointType.DPT_Bool:
										case CYTEZA.DatapointType.DPT_StepValue:
										case CYTEZA.DatapointType.DPT_Percent:
										case CYTEZA.DatapointType.DPT_Value_1_Count:
											newChannel.CodingType = Definitions.MqttClient.CodingTypes.JsonByte;
											break;

										case CYTEZA.DatapointType.DPT_Value_2_Count:
										case CYTEZA.DatapointType.DPT_Value_4_Count:
											newChannel.CodingType = Definitions.MqttClient.CodingTypes.JsonInteger;
											break;

										case CYTEZA.DatapointType.DPT_Value_DateTime:
											newChannel.CodingType = Definitions.MqttClient.CodingTypes.JsonString;
											break;

										case CYTEZA.DatapointType.DPT_Value_2_Ucount:
										case CYTEZA.DatapointType.DPT_Value_4_Ucount:
											newChannel.CodingType = Definitions.MqttClient.CodingTypes.DeciStringInt;
											break;

										case CYTEZA.DatapointType.DPT_Temperature:
										case CYTEZA.DatapointType.DPT_Value_Common:
											newChannel.CodingType = Definitions.MqttClient.CodingTypes.JsonDecimal;
											break;

										case CYTEZA.DatapointType.DPT_TimeOfDay:
										case CYTEZA.DatapointType.DPT_Date:
										case CYTEZA.DatapointType.DPT_ValueString:
											newChannel.CodingType = Definitions.MqttClient.CodingTypes.FriendlyText;
											break;
									}

									// Only step values are not retained; every other imported
									// channel keeps its last value on the broker.
									if (dpt.Equals(CYTEZA.DatapointType.DPT_StepValue))
									{
										newChannel.Retain = false;
									}
									else
									{
										newChannel.Retain = true;
									}

									newList.AddCandidate(newChannel);
								}
							}
						}
					}
				}
			}
			catch (Exception exc)
			{
				SimpleTrace.DebugError(exc.ToString());
			}

			return newList;
		}

		/// <summary>
		/// Imports a tab-separated CSV export read as ISO-8859-1. The first line is skipped as a
		/// header. A row needs at least 10 columns: column 1 gives the reference and topic, column
		/// 9 the name, and column 7 the coding and retain flag. An error in a row skips only that
		/// row; an error reading the file returns an empty list.
		/// </summary>
		public static MqttClientChannelList ImportCytezaCsv(out int nextEntyId)
		{
			MqttClientChannelList newList = new MqttClientChannelList();
			nextEntyId = 1;

			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.Filter = "CSV files |*.csv|All files (*.*)|*.*";
			openFileDialog.DefaultExt = "csv";
			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				try
				{
					List<string> linesList = new List<string>();

					linesList = System.IO.File.ReadAllLines(openFileDialog.FileName, Encoding.GetEncoding("iso-8859-1")).ToList();
					int lineNo = 1;
					foreach (string line in linesList)
					{
						if (lineNo++ == 1) //first line contains headers
						{
							continue;
						}

						try
						{
                            MqttClientChannel newChannel = new MqttClientChannel();

							string[] words = line.Split('\t');
							// Rows with fewer than 10 tab-separated fields are skipped without
							// using an ID.
							if (words.Length >= 10)
							{
								int count = 0;
								// As in the XML import, the ID is assigned before the
								// empty-reference check, so rows skipped there leave gaps in the
								// IDs.
								newChannel.ID = nextEntyId++;
								string sEGA = words[1].TrimEnd();
								string sMA = words[2].TrimEnd();
								string sSA = words[3].TrimEnd();
								string sDescr = words[4].TrimEnd();
								string sLocation = words[9].TrimEnd();
								string sDPT = words[7].TrimEnd();

								if (string.IsNullOrEmpty(sEGA))
								{
									continue;
								}

								newChannel.CytezaReference = sEGA;
								newChannel.Name = sLocation.Replace("/", "|").Replace("+", "_&_").Replace("#", "_hashtag_");
								newChannel.Topic = sEGA.Replace(".", "/");
								newChannel.Subscribe = false;
								newChannel.Publish = true;
								// The checks run in order on substrings of the DPT column, e.g.
								// "DPT 9.001" gives JsonDecimal and "DPT 3.007" JsonByte. A main
								// number not listed, such as DPT 4, falls through to FriendlyText.
								// The trailing dot keeps "DPT 1." from matching "DPT 12." and "DPT
								// 2." from matching "DPT 29.".
								if (sDPT.Contains("DPT 1."))
								{
									newChannel.CodingType = Definitions.MqttClient.CodingTypes.JsonBool;
								}
								else if (sDPT.Contains("DPT 2."))
								{
									newChannel.CodingType = Definitions.MqttClient.CodingTypes.JsonByte;
								}
								else if (sDPT.Contains("DPT 3."))
								{
									newChannel.CodingType = Definitions.MqttClient.CodingTypes.JsonByte;
								}
								else if (sDPT.Contains("DPT 5."))
								{
									newChannel.CodingType = Definitions.MqttClient.CodingTypes.JsonByte;
								}
								else if (sDPT.Contains("DPT 6."))
								{
									newChannel.CodingType = Definitions.MqttClient.CodingTypes.JsonByte;
								}
								else if (sDPT.Contains("DPT 7."))
								{
									newChannel.CodingType = Definitions.MqttClient.CodingTypes.DeciStringInt;
								}
								else if (sDPT.Contains("DPT 9."))
								{
									newChannel.CodingType = Definitions.MqttClient.CodingTypes.JsonDecimal;
								}
								else if (sDPT.Contains("DPT 10."))
								{
									newChannel.CodingType = Definitions.MqttClient.CodingTypes.FriendlyText;
								}
								else if (sDPT.Contains("DPT 11."))
								{
									newChannel.CodingType = Definitions.MqttClient.CodingTypes.FriendlyText;
								}
								else if (sDPT.Contains("DPT 12."))
								{
									newChannel.CodingType = Definitions.MqttClient.CodingTypes.DeciStringInt;
								}
								else if (sDPT.Contains("DPT 13."))
								{
									newChannel.CodingType = Definitions.MqttClient.CodingTypes.JsonInteger;
								}
								else if (sDPT.Contains("DPT 14."))
								{
									newChannel.CodingType = Definitions.MqttClient.CodingTypes.JsonDecimal;
								}
								else if (sDPT.Contains("DPT 16."))
								{
									newChannel.CodingType = Definitions.MqttClient.CodingTypes.FriendlyText;
								}
								else if (sDPT.Contains("DPT 29."))
								{
									newChannel.CodingType = Definitions.MqttClient.CodingTypes.JsonString;
								}
								else if (sDPT.Contains("String Extended"))
								{
									newChannel.CodingType = Definitions.MqttClient.CodingTypes.FriendlyText;
								}
								else if (sDPT.Contains("Byte array"))
								{
									newChannel.CodingType = Definitions.MqttClient.CodingTypes.Json64;
								}
								else
								{
                                    newChannel.CodingType = Definitions.MqttClient.CodingTypes.FriendlyText;
								}

								// DPT 3 rows are not retained; all other rows are.
								if (sDPT.Contains("DPT 3."))
								{
									newChannel.Retain = false;
								}
								else
								{
									newChannel.Retain = true;
								}

								newList.AddCandidate(newChannel);
							}
						}
						catch
						{
						}
					}
				}
				catch
				{
				}
			}

			return newList;
		}
	}
}
