/*
 * Converts BACnet channel lists to and from text files. ImportEde turns pre-split rows of an EDE
 * table into client channels. The export methods write a server channel list either as an EDE
 * table plus side files for state texts, object-type codes and unit codes, or as a single EPICS
 * document. Object types travel as numeric codes and are mapped through a caller-supplied
 * dictionary from BacnetObjectTypes to int, searched in reverse on import and looked up directly
 * on export. ImportEde needs an EDEindex giving each column's position, with -1 marking absent
 * optional columns, and a shared ID counter passed by ref that it advances, while ExportEPICSFile
 * gathers the device block and one block per channel in memory before writing the file in a fixed
 * section order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Sydefen.Definitions;
using Sydefen.Definitions.BacNet;
using Sydefen.Definitions.BacNetClient;
using Sydefen.Definitions.BacNetServer;
using Sydefen.Definitions.SerializableKeyValuePairs;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Editors.BacNetClient;

namespace Sydefen.Editors.BacNetCommon {
    /// <summary>
    /// Every member is static and no fields are held, so each result depends only on the arguments
    /// passed in and the files written.
    /// </summary>
    public static class BacNetExportHelper {
        /// <summary>
        /// Imports the EDE lines
        /// Fills the newList with the data
        /// returns false on file parsing errors
        /// </summary>
        /// <param name="definedChannels"></param>
        /// <param name="seperatorToUse"></param>
        /// <param name="ObjectTypeIds"></param>
        /// <param name="indexOf"></param>
        /// <param name="_NextEntryID"></param>
        /// <param name="newList"></param>
        /// <param name="errors"></param>
        /// <returns></returns>
        public static bool ImportEde(List<string[]> definedChannels, char seperatorToUse, Dictionary<BacnetObjectTypes, int> ObjectTypeIds, EDEindex indexOf, ref int _NextEntryID, out BacNetClientChannelList newList, out string errors) {
            // Holds each channel Name accepted so far; a later row whose Name (keyname plus device
            // ID) is already present here is rejected as a duplicate.
            List<string> usedNames = new List<string>();
            // Names of rejected rows, reported in errors after the loop; a name that occurs three
            // times in the input appears twice in this list.
            List<string> doublettes = new List<string>();
            errors = "";
            newList = new BacNetClientChannelList();
            // Set by any row that throws, has an unparsable state text reference, or repeats a
            // name; the rows that did import stay in newList even when the method returns false.
            bool hasError = false;
            // The en-US culture makes '.' the decimal mark for the float columns; commas are
            // rewritten to dots before parsing, so "12,5" and "12.5" both read as 12.5.
            CultureInfo culture = CultureInfo.CreateSpecificCulture("en-US");
            foreach (string[] ll in definedChannels) {
                for (int i = 0; i < ll.Length; i++) {
                    // Restores the separator character inside fields where it was stored as a
                    // placeholder, editing the caller's arrays in place; with ';' the field
                    // "a#SEPERATOR#b" becomes "a;b".
                    ll[i] = ll[i].Replace("#SEPERATOR#", seperatorToUse.ToString());
                }

                // Any exception from a conversion or an out-of-range column index ends only the
                // current row: the catch below logs it, marks the import as failed, and the loop
                // moves on to the next row.
                try {

                    // check for empty lines
                    bool emptyLine = true;
                    // A row counts as empty only when every field is blank after trimming; such
                    // rows are skipped silently and do not consume an ID from the counter.
                    foreach (string s in ll) {
                        if (s.Trim() != "") {
                            emptyLine = false;
                            break;
                        }
                    }
                    if (emptyLine) {
                        continue;
                    }
                    

                    // read object types internally
                    BacnetObjectTypes objectType = GetBacnetObjectTypeFromInternalDictionary(Convert.ToInt32(ll[indexOf.objectType].Replace("\"", "")), ObjectTypeIds);

                    // Rows whose code maps to the device type describe the device itself rather
                    // than a channel, so they produce no entry in newList.
                    if (objectType != BacnetObjectTypes.BACNET_OBJECT_TYPE_DEVICE)  // do not override device
                    {
                        BacNetClientChannel channel = new BacNetClientChannel();

                        channel.BacNetObjectName = ll[indexOf.objectName].Replace("\"", "");
                        // The shared counter advances here, before the remaining columns are
                        // parsed, so a row that later throws or turns out to be a duplicate still
                        // uses up an ID.
                        channel.ID = _NextEntryID++;
                        channel.ObjectInstance = Convert.ToUInt32(ll[indexOf.objectInstance].Replace("\"", ""));
                        // The raw numeric code is kept alongside the mapped enum, so a code
                        // unknown to ObjectTypeIds is preserved even though ObjectType becomes
                        // UNDEFINED.
                        channel.ObjectTypeId = Convert.ToInt32(ll[indexOf.objectType].Replace("\"", ""));
                        channel.ObjectType = GetBacnetObjectTypeFromInternalDictionary(channel.ObjectTypeId, ObjectTypeIds);

                        if (indexOf.description != -1) {
                            // The description is copied as it stands, without the quote stripping
                            // applied to the other columns.
                            channel.BacNetDescription = ll[indexOf.description];
                        }

                        channel.DeviceID = Convert.ToUInt32(ll[indexOf.deviceID].Replace("\"", ""));
                        // The display name joins keyname and device ID: keyname "AHU1_Temp" on
                        // device 1001 gives "AHU1_Temp (1001)". This composite is the value the
                        // duplicate check compares.
                        channel.Name = ll[indexOf.keyName].Replace("\"", "") + " (" + channel.DeviceID.ToString() + ")";
                        channel.KeyName = ll[indexOf.keyName].Replace("\"", "");

                        channel.UseAsStatusIndicator = false;

                        // The column must exist and be non-blank after quotes are removed. A value
                        // that is not an integer is logged and flags the import as failed, but the
                        // channel is still added, with TextReferenceId left at its initial value.
                        if (indexOf.textRefID > -1 && !string.IsNullOrEmpty(ll[indexOf.textRefID].Replace("\"", ""))) {
                            int textRefId; if (int.TryParse(ll[indexOf.textRefID].Replace("\"", ""), out textRefId)) {
                                channel.TextReferenceId = textRefId;
                            } else {
                                SimpleTrace.Warning("BacnetClient EDE Import Warning: Can not parse state text reference id <" + ll[indexOf.textRefID] + ">. Ignore this column.");
                                hasError = true;
                            }
                        }

                        // Unlike the text reference, a non-numeric unit code throws from
                        // Convert.ToInt32 and drops the whole row through the catch.
                        if (indexOf.unitCode > -1 && !string.IsNullOrEmpty(ll[indexOf.unitCode].Replace("\"", ""))) {
                            channel.UnitCode = Convert.ToInt32(ll[indexOf.unitCode].Replace("\"", ""));
                        }

                        if (indexOf.presentValueMax > -1) {
                            // tmp starts at MaxValue, so a blank cell keeps the unbounded default;
                            // TryParse is not even called for blank cells because the &&
                            // short-circuits.
                            float tmp = float.MaxValue;
                            string parameter = ll[indexOf.presentValueMax];
                            // A failed TryParse sets tmp to 0, which is why the fallback below
                            // assigns MaxValue again instead of relying on the initial value.
                            if (!string.IsNullOrEmpty(parameter) && !float.TryParse(parameter.Replace("\"", "").Replace(",", "."), NumberStyles.Float, culture, out tmp)) {
                                SimpleTrace.Warning("BacnetClient EDE Import Warning: MaxPresentValue : Could not convert " + ll[indexOf.presentValueMax].Replace("\"", "") + " to double. setting to double.MaxValue.");
                                tmp = float.MaxValue;
                            }
                            channel.MaxPresentValue = tmp;
                        }

                        if (indexOf.presentValueMin > -1) {
                            // Mirrors the maximum: a blank or unreadable cell gives
                            // float.MinValue, the lowest finite float, as the open lower bound.
                            float tmp = float.MinValue;
                            string parameter = ll[indexOf.presentValueMin];
                            if (!string.IsNullOrEmpty(parameter) && !float.TryParse(parameter.Replace("\"", "").Replace(",", "."), NumberStyles.Float, culture, out tmp)) {
                                SimpleTrace.Warning("BacnetClient EDE Import Warning: MinPresentValue: Could not convert " + ll[indexOf.presentValueMin].Replace("\"", "") + " to double. setting to double.MinValue.");
                                tmp = float.MinValue;
                            }
                            channel.MinPresentValue = tmp;
                        }

                        // The limit columns follow the same pattern as the present value range: a
                        // blank or unparsable hi-limit becomes MaxValue, and a low-limit becomes
                        // MinValue.
                        if (indexOf.highLimit > -1) {
                            float tmp = float.MaxValue;
                            string parameter = ll[indexOf.highLimit];
                            if (!string.IsNullOrEmpty(parameter) && !float.TryParse(parameter.Replace("\"", "").Replace(",", "."), NumberStyles.Float, culture, out tmp)) {
                                SimpleTrace.Warning("BacnetClient EDE Import Warning: hi-limit : Could not convert " + ll[indexOf.highLimit].Replace("\"", "") + " to double. setting to double.MaxValue.");
                                tmp = float.MaxValue;
                            }
                            channel.UpperLimit = tmp;
                        }

                        if (indexOf.lowLimit > -1) {
                            float tmp = float.MinValue;
                            string parameter = ll[indexOf.lowLimit];
                            if (!string.IsNullOrEmpty(parameter) && !float.TryParse(parameter.Replace("\"", "").Replace(",", "."), NumberStyles.Float, culture, out tmp)) {
                                SimpleTrace.Warning("BacnetClient EDE Import Warning: low-limit : Could not convert " + ll[indexOf.lowLimit].Replace("\"", "") + " to double. setting to double.MinValue.");
                                tmp = float.MinValue;
                            }
                            channel.LowerLimit = tmp;
                        }

                        if (indexOf.commandable > -1) {
                            // Settable defaults to true. Any 'n' in the lowercased cell, as in "N"
                            // or "no", makes it false, and a cell with neither letter keeps true
                            // but logs a warning.
                            bool tmp = true;
                            if (ll[indexOf.commandable].ToLower().Contains("n")) {
                                tmp = false;
                            } else if (!ll[indexOf.commandable].ToLower().Contains("y")) {
                                SimpleTrace.Warning("BacnetClient EDE Import Warning: Commandable: entry does not contain Y or N, setting default to Y. Entry is " + ll[indexOf.commandable]);
                            }
                            channel.Setable = tmp;
                        }

                        // A pair of limits that are both zero is read as "no limits set" and
                        // widened to the full float range; a pair such as 0 and -5 is kept as is.
                        if (channel.UpperLimit == channel.LowerLimit && channel.UpperLimit == 0) {
                            channel.UpperLimit = float.MaxValue;
                            channel.LowerLimit = float.MinValue;
                        }
                        // The same rule applies to the present value range, so a row with 0 in
                        // both min and max ends up with MaxValue and MinValue.
                        if (channel.MaxPresentValue == channel.MinPresentValue && channel.MaxPresentValue == 0) {
                            channel.MaxPresentValue = float.MaxValue;
                            channel.MinPresentValue = float.MinValue;
                        }

                        // The first occurrence of a name wins; later rows with the same name are
                        // recorded in doublettes and never reach newList.
                        if (!usedNames.Contains(channel.Name)) {
                            usedNames.Add(channel.Name);
                            newList.AddCandidate(channel as ISharedPropertyCandidate);
                        } else {
                            doublettes.Add(channel.Name);
                            hasError = true;
                        }
                    }

                } catch (Exception ex) {
                    hasError = true;
                    // The row is logged rejoined with the separator after placeholder replacement,
                    // so the message shows the cell contents as they were parsed.
                    SimpleTrace.Error(string.Format("BacnetClient EDE Import Exception parsing line <{0}>: {1}", string.Join(seperatorToUse.ToString(), ll), ex.Message));
                }
            }

            // errors lists only duplicates; parse problems go to the trace log and reach the
            // caller only through the false return value.
            if (doublettes.Count > 0) {
                errors = "Doublettes (Name + ID) found:\r\n";
                foreach (string s in doublettes) {
                    errors += s + Environment.NewLine;
                }
            }

            return !hasError;
        }




        /// <summary>
        /// Returns the code of BacnetObject type from a given dictionary
        /// </summary>
        /// <param name="number"></param>
        /// <param name="ObjectTypeIds"></param>
        /// <returns></returns>
        private static BacnetObjectTypes GetBacnetObjectTypeFromInternalDictionary(int number, Dictionary<BacnetObjectTypes, int> ObjectTypeIds) {
            // Reverse lookup by a linear scan over the keys, returning the first type whose code
            // equals number. If two types share a code, the one returned depends on the
            // dictionary's enumeration order.
            foreach (BacnetObjectTypes t in ObjectTypeIds.Keys) {
                if (ObjectTypeIds[t].Equals(number)) {
                    return t;
                }
            }
            // Codes absent from the dictionary map to UNDEFINED instead of throwing, and ImportEde
            // then treats the row like any other non-device type.
            return BacnetObjectTypes.BACNET_OBJECT_TYPE_UNDEFINED;
        }




        /// <summary>
        /// Exports the BACnetServer channel list to an EDE Referenz file and additional files
        /// </summary>
        /// <param name="channels"></param>
        /// <param name="textStrings"></param>
        /// <param name="objectTypes"></param>
        /// <param name="ObjectTypeIds"></param>
        /// <param name="units"></param>
        /// <param name="edeFilename"></param>
        /// <param name="deviceId"></param>
        /// <param name="instanceObjectName"></param>
        /// <param name="seperator"></param>
        public static void ExportEDEAndAdditionalFiles(BacNetServerChannelList channels, SerializableIntStringListKeyValuePairList textStrings, SerializableBacNetObjectTypeIntKeyValuePairList objectTypes, Dictionary<BacnetObjectTypes, int> ObjectTypeIds, SerializableStringLongKeyValuePairList units, string edeFilename, uint deviceId, string instanceObjectName, char seperator) {
            // The side file names insert a suffix before the extension: "plant.csv" gives
            // "plant_stateTexts.csv", "plant_objectTypeIds.csv" and "plant_units.csv" in the same
            // folder.
            FileInfo fileInfo = new FileInfo(edeFilename);
            string textsFilename = fileInfo.FullName.Replace(fileInfo.Extension, "_stateTexts" + fileInfo.Extension);
            string ObjectTypeIdsFilename = fileInfo.FullName.Replace(fileInfo.Extension, "_objectTypeIds" + fileInfo.Extension);
            string unitsFilename = fileInfo.FullName.Replace(fileInfo.Extension, "_units" + fileInfo.Extension);

            // The four files are written one after another, each replacing any existing file of
            // that name; an exception in one write stops the writes that follow it.
            ExportEDEFile(channels, edeFilename, deviceId, instanceObjectName, ObjectTypeIds, seperator);
            ExportMultiStateValues(textStrings, textsFilename, seperator);
            ExportObjectTypeIds(objectTypes, ObjectTypeIdsFilename, seperator);
            ExportUnitIds(units, unitsFilename, seperator);
        }




        /// <summary>
        /// Exports the BACnetServer channel list to an EDE Referenz file
        /// </summary>
        /// <param name="channels"></param>
        /// <param name="filename"></param>
        /// <param name="deviceId"></param>
        /// <param name="instanceObjectName"></param>
        /// <param name="ObjectTypeIds"></param>
        /// <param name="seperator"></param>
        public static void ExportEDEFile(BacNetServerChannelList channels, string filename, uint deviceId, string instanceObjectName, Dictionary<BacnetObjectTypes, int> ObjectTypeIds, char seperator) {

            // The same device ID fills the device instance column of every row and is also the
            // device row's own object instance.
            uint deviceEntryId = deviceId;
            string seperatorAsString = seperator.ToString();

            StringBuilder s = new StringBuilder();
            // Rows are written as given: five key/value header rows, a row marking the first five
            // columns mandatory, the sixteen column titles, and then the device row with only its
            // first five cells filled.
            string[][] tmpheader = new string[][]{
                new string[]{ "PROJECT_NAME", "Sydefen Project"},
                new string[]{ "VERSION_OF_REFERENCEFILE", ""},
                new string[]{ "TIMESTAMP_OF_LAST_CHANGE", DateTime.Now.ToLongDateString()},
                new string[]{ "AUTHOR_OF_LAST_CHANGE", "Sydefen generated file"},
                new string[]{ "VERSION_OF_LAYOUT", "2.1"},
                new string[]{"mandatory", "mandatory", "mandatory", "mandatory", "mandatory", "optional", "optional", "optional", "optional", "optional", "optional", "optional", "optional", "optional", "optional", "optional"},
                new string[]{ "keyname", "device obj.-instance", "object-name", "object-type", "object-instance", "description", "present-value-default", "min-present-value", "max-present-value", "settable", "supports COV", "hi-limit", "low-limit", "state-text-reference", "unit-code", "vendor-specific-address" },
                new string[]{ instanceObjectName + " (" + deviceEntryId.ToString() + ")", deviceEntryId.ToString(), instanceObjectName, Convert.ToString((int)BacnetObjectTypes.BACNET_OBJECT_TYPE_DEVICE), deviceEntryId.ToString()}
            };


            // Each header array is joined with the separator, so a row shorter than sixteen cells
            // simply ends early instead of being padded.
            for (int i = 0; i < tmpheader.GetLength(0); i++) {
                s.AppendLine(string.Join(seperatorAsString, tmpheader[i]));
            }

            foreach (BacNetServerChannel channel in channels.Values) {
                // Each channel becomes one sixteen-column row in the order of the titles above,
                // and string.Join writes null entries, such as a missing description, as empty
                // cells. The floats use ToString with the current culture, so large bounds come
                // out in exponent notation, which ImportEde accepts through NumberStyles.Float
                // after turning any comma decimal mark into a dot.
                s.Append(string.Join(seperatorAsString, new string[] {
                            channel.Name,                                       // keyname
                            deviceEntryId.ToString(),                                    // device object instance
                            channel.BacNetObjectName,                           // object-name
                            GetObjectTypeFromInternalDictionary(channel.ObjectType,ObjectTypeIds),          // object-type
                            channel.ObjectInstanceNumber.ToString(),                     // object-instance
                            channel.Description,                                // description
                            "",                                                 // present-value-default
                            channel.MinPresentValue.ToString(),                 // min-present-value
                            channel.MaxPresentValue.ToString(),                 // max-present-value
                            GetSettableString(channel.Setable),                             // settable
                            "",                                                 // supports COV
                            channel.UpperLimit.ToString(),                      // hi-limit
                            channel.LowerLimit.ToString(),                      // low-limit
                            GetNumberIfNotNegative(channel.TextReferenceId),        // state-text-reference
                            GetNumberIfNotNegative(channel.UnitCode),               // unit-code
                            ""                                                  // vendor-specific-address
                            }));
                s.AppendLine();

                // A channel with trend support gets a second row right after its own. The row
                // appends "_Trend" to keyname and object-name and uses the trend log code from
                // ObjectTypeIds. It keeps the same instance number and unit code, is marked
                // settable N, and has no ranges or limits.
                if (channel.TrendSupport) {
                    s.Append(string.Join(seperatorAsString, new string[] {
                            channel.Name + "_Trend",                                       // keyname
                            deviceEntryId.ToString(),                                    // device object instance
                            channel.BacNetObjectName + "_Trend",                           // object-name
                            GetObjectTypeFromInternalDictionary(BacnetObjectTypes.BACNET_OBJECT_TYPE_TRENDLOG,ObjectTypeIds),          // object-type
                            channel.ObjectInstanceNumber.ToString(),                     // object-instance
                            channel.Description,                                // description
                            "",                                                 // present-value-default
                            "",                 // min-present-value
                            "",                 // max-present-value
                            GetSettableString(false),                             // settable
                            "",                                                 // supports COV
                            "",                      // hi-limit
                            "",                      // low-limit
                            "",        // state-text-reference
                            GetNumberIfNotNegative(channel.UnitCode),               // unit-code
                            ""                                                  // vendor-specific-address
                            }));
                    s.AppendLine();
                }

            }
            // The whole table is built in memory and written in one call, replacing any existing
            // file.
            File.WriteAllText(filename, s.ToString());
        }




        /// <summary>
        /// Produces the "Y"/"N" letters that ImportEde reads back through its test for an 'n' in
        /// the cell.
        /// </summary>
        private static string GetSettableString(bool settable) {
            if (settable) {
                return "Y";
            } else return "N";
        }




        /// <summary>
        /// A type missing from ObjectTypeIds produces an empty object-type cell instead of an
        /// exception.
        /// </summary>
        private static string GetObjectTypeFromInternalDictionary(BacnetObjectTypes bacnetObjectType, Dictionary<BacnetObjectTypes, int> ObjectTypeIds) {
            if (ObjectTypeIds.ContainsKey(bacnetObjectType)) {
                return ObjectTypeIds[bacnetObjectType].ToString();
            } else return "";
        }




        /// <summary>
        /// -1 is the "not set" value for the text reference and unit code and becomes an empty
        /// cell; only exactly -1 is blanked, and any other value is written as its number.
        /// </summary>
        private static string GetNumberIfNotNegative(int p) {
            if (p == -1) {
                return "";
            } else return p.ToString();
        }




        /// <summary>
        /// Exports the multiState texts file
        /// </summary>
        /// <param name="textStrings"></param>
        /// <param name="filename"></param>
        /// <param name="seperator"></param>
        public static void ExportMultiStateValues(SerializableIntStringListKeyValuePairList textStrings, string filename, char seperator) {
            // Writes one line per text list: the key, then each text, all joined by the separator.
            List<string> s = new List<string>();

            foreach (SerializableIntStringListKeyValuePair pair in textStrings) {
                string line = pair.Key.ToString() + seperator.ToString();
                foreach (string text in pair.Value) {
                    line += text + seperator.ToString();
                }
                // Each loop step appends a trailing separator, so the last character is cut. Key 3
                // with texts "Off" and "On" builds "3;Off;On;" and ends as "3;Off;On", while a key
                // with no texts ends as "3".
                line = line.Substring(0, line.Length - 1);
                s.Add(line);
            }

            // WriteAllLines replaces any existing file, and an empty textStrings list yields an
            // empty file.
            File.WriteAllLines(filename, s);

        }




        /// <summary>
        /// Exports the ObjectTypeIds File
        /// </summary>
        /// <param name="objectTypes"></param>
        /// <param name="fileName"></param>
        /// <param name="seperator"></param>
        public static void ExportObjectTypeIds(SerializableBacNetObjectTypeIntKeyValuePairList objectTypes, string fileName, char seperator) {
            List<string> lines = new List<string>();
            // The two header lines are fixed text using ';', while each data line below uses the
            // given separator.
            lines.Add("# Encoding of BACnet Object Types;");
            lines.Add("# Code;Object Type");

            foreach (SerializableBacNetObjectTypeIntKeyValuePair pair in objectTypes) {
                // Each line puts the numeric code first and the type name second, so a pair with
                // key X and value 7 is written as "7;X" when ';' is the separator.
                lines.Add(pair.Value.ToString() + seperator.ToString() + pair.Key.ToString());
            }

            File.WriteAllLines(fileName, lines);
        }




        /// <summary>
        /// Exports the UnitId file
        /// </summary>
        /// <param name="units"></param>
        /// <param name="fileName"></param>
        /// <param name="seperator"></param>
        public static void ExportUnitIds(SerializableStringLongKeyValuePairList units, string fileName, char seperator) {
            List<string> lines = new List<string>();
            lines.Add("# Encoding of BACnet Engineering Units;");
            // Same layout as the object type file: fixed header lines, then one line per pair with
            // the numeric code (pair.Value) before the unit text (pair.Key).
            lines.Add("# Code;Unit Text");

            foreach (SerializableStringLongKeyValuePair pair in units) {
                lines.Add(pair.Value.ToString() + seperator.ToString() + pair.Key.ToString());
            }

            File.WriteAllLines(fileName, lines);
        }




        /// <summary>
        /// Prepares a bacnet value object string
        /// </summary>
        /// <param name="objectType"></param>
        /// <param name="objectName"></param>
        /// <param name="objectInstance"></param>
        /// <param name="objectDescription"></param>
        /// <param name="tmpTexts"></param>
        /// <param name="textReference"></param>
        /// <returns></returns>
        private static List<string> ValueObject(BacnetObjectTypes objectType, string objectName, uint objectInstance, string objectDescription, SerializableIntStringListKeyValuePairList tmpTexts, int textReference) {
            // Builds one EPICS object block as lines between braces; properties whose value the
            // export does not know are written as "?".
            List<string> objectToAdd = new List<string>();
            // The hyphenated type name is used twice, inside object-identifier and as object-type;
            // an analog value with instance 4 gives "object-identifier: (analog-value,4)".
            string objectTypeString = GetObjectTypeString(objectType);
            objectToAdd.Add("{");
            objectToAdd.Add("object-identifier: (" + objectTypeString + "," + objectInstance.ToString() + ")");
            objectToAdd.Add("object-name: \"" + objectName + "\"");
            objectToAdd.Add("object-type: " + objectTypeString);
            objectToAdd.Add("present-value: ?");
            objectToAdd.Add("description: \"" + objectDescription + "\"");
            objectToAdd.Add("status-flags: ?");
            objectToAdd.Add("event-state: ?");
            objectToAdd.Add("out-of-service: false");
            // units is listed for the four analog types and the two integer types only.
            if (IsAnalog(objectType) || IsInteger(objectType)) {
                objectToAdd.Add("units: ?");
            }
            // relinquish-default and priority-array are listed for every type except the three
            // input types and datetime value, so both output and value objects get them.
            if (!IsInput(objectType) && !IsDate(objectType)) {
                objectToAdd.Add("relinquish-default: ?");
                objectToAdd.Add("priority-array: ?");
            }
            if (IsDate(objectType)) {
                objectToAdd.Add("is-utc: T");
            }

            // Binary objects default to "False" and "True". The first text list whose key equals
            // textReference and that has at least two entries replaces them, with entry 0 as
            // inactive-text and entry 1 as active-text. Any further entries are ignored.
            if (IsBinary(objectType)) {
                string inactiveText = "False";
                string activeText = "True";

                // -1 means there is no text reference, so the defaults are kept without searching
                // the lists.
                if (textReference != -1) {
                    foreach (SerializableIntStringListKeyValuePair pair in tmpTexts) {
                        if (pair.Key == textReference && pair.Value.Count > 1) {
                            inactiveText = pair.Value[0];
                            activeText = pair.Value[1];
                            break;
                        }
                    }
                }

                objectToAdd.Add("inactive-text: \"" + inactiveText + "\"");
                objectToAdd.Add("active-text: \"" + activeText + "\"");
            }
            // polarity is added for binary input and output, but not for binary value.
            if (IsBinarylAndNotValue(objectType)) {
                objectToAdd.Add("polarity: ?");
            }
            // Multi-state objects default both properties to "?". A matching non-empty text list
            // supplies its count and all its entries, so texts Off, Low and High produce
            // "number-of-states: 3" and "state-text: {"Off","Low","High"}".
            if (IsMultiState(objectType)) {
                string numberOfStates = "?";
                string stateText = "?";
                if (textReference != -1) {
                    foreach (SerializableIntStringListKeyValuePair pair in tmpTexts) {
                        if (pair.Key == textReference && pair.Value.Count > 0) {
                            numberOfStates = pair.Value.Count.ToString();
                            stateText = "{\"";
                            // Joining with "\",\"" and wrapping the result in {" and "} quotes
                            // every entry; a single entry A gives {"A"}.
                            stateText += string.Join("\",\"", pair.Value.ToArray());
                            stateText += "\"}";
                            break;
                        }
                    }
                }
                objectToAdd.Add("number-of-states: " + numberOfStates);
                objectToAdd.Add("state-text: " + stateText);
            }
            objectToAdd.Add("Property-List: ?");
            objectToAdd.Add("}");
            return objectToAdd;
        }

        /// <summary>
        /// Datetime value is the only date type here. ValueObject leaves out its commandable
        /// properties and adds is-utc.
        /// </summary>
        private static bool IsDate(BacnetObjectTypes objectType) {
            if (objectType == BacnetObjectTypes.BACNET_OBJECT_TYPE_DATETIME_VALUE) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Integer value and positive integer value; like the analog types, they get a units
        /// property.
        /// </summary>
        private static bool IsInteger(BacnetObjectTypes objectType) {
            if (
                   objectType == BacnetObjectTypes.BACNET_OBJECT_TYPE_INTEGER_VALUE
                || objectType == BacnetObjectTypes.BACNET_OBJECT_TYPE_POSITIVE_INTEGER_VALUE
                ) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The three binary types, each of which receives inactive-text and active-text.
        /// </summary>
        private static bool IsBinary(BacnetObjectTypes objectType) {
            if (
                    objectType == BacnetObjectTypes.BACNET_OBJECT_TYPE_BINARY_INPUT
                    || objectType == BacnetObjectTypes.BACNET_OBJECT_TYPE_BINARY_OUTPUT
                    || objectType == BacnetObjectTypes.BACNET_OBJECT_TYPE_BINARY_VALUE
                    ) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The three multi-state types, each of which receives number-of-states and state-text.
        /// </summary>
        private static bool IsMultiState(BacnetObjectTypes objectType) {
            if (
                objectType == BacnetObjectTypes.BACNET_OBJECT_TYPE_MULTI_STATE_INPUT
                || objectType == BacnetObjectTypes.BACNET_OBJECT_TYPE_MULTI_STATE_OUTPUT
                || objectType == BacnetObjectTypes.BACNET_OBJECT_TYPE_MULTI_STATE_VALUE
                ) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Binary input and output only; binary value is excluded, which keeps polarity off value
        /// objects.
        /// </summary>
        private static bool IsBinarylAndNotValue(BacnetObjectTypes objectType) {
            if (
                       objectType == BacnetObjectTypes.BACNET_OBJECT_TYPE_BINARY_INPUT
                    || objectType == BacnetObjectTypes.BACNET_OBJECT_TYPE_BINARY_OUTPUT
                    ) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Exactly three input types count here, and ValueObject omits the commandable properties
        /// only for these and for datetime value.
        /// </summary>
        private static bool IsInput(BacnetObjectTypes objectType) {
            if (
                       objectType == BacnetObjectTypes.BACNET_OBJECT_TYPE_BINARY_INPUT
                    || objectType == BacnetObjectTypes.BACNET_OBJECT_TYPE_ANALOG_INPUT
                    || objectType == BacnetObjectTypes.BACNET_OBJECT_TYPE_MULTI_STATE_INPUT
                    ) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Includes large analog value alongside the three standard analog types.
        /// </summary>
        private static bool IsAnalog(BacnetObjectTypes objectType) {
            if (
                             objectType == BacnetObjectTypes.BACNET_OBJECT_TYPE_ANALOG_INPUT
                          || objectType == BacnetObjectTypes.BACNET_OBJECT_TYPE_ANALOG_OUTPUT
                          || objectType == BacnetObjectTypes.BACNET_OBJECT_TYPE_ANALOG_VALUE
                          || objectType == BacnetObjectTypes.BACNET_OBJECT_TYPE_LARGE_ANALOG_VALUE
                          ) {
                return true;
            }
            return false;
        }




        /// <summary>
        /// Prepares a string list witch describes a device object
        /// </summary>
        /// <param name="objectName"></param>
        /// <param name="objectInstance"></param>
        /// <param name="objectDescription"></param>
        /// <param name="supportedObjectTypes"></param>
        /// <returns></returns>
        private static List<string> DeviceObject(string objectName, int objectInstance, string objectDescription, string[] supportedObjectTypes) {
            // Builds the device object block for the EPICS file. Apart from the name, instance,
            // description and supported-types flags, every line is constant text.
            List<string> deviceObject = new List<string>();

            deviceObject.Add("{");
            deviceObject.Add("object-identifier: (device," + objectInstance.ToString() + ")");
            deviceObject.Add("object-name: \"" + objectName + "\"");
            deviceObject.Add("object-type: device");
            deviceObject.Add("system-status: operational");
            deviceObject.Add("vendor-name: \"Example Vendor Inc.\"");
            deviceObject.Add("vendor-identifier: ?");
            deviceObject.Add("model-name: ?");
            deviceObject.Add("firmware-revision: ?");
            deviceObject.Add("application-software-version: \"Sydefen SCADA\"");
            deviceObject.Add("location: ?");
            deviceObject.Add("description: \"" + objectDescription + "\"");
            deviceObject.Add("protocol-version: 1");
            deviceObject.Add("protocol-revision: 14");
            // Each flag line gives T or F for one service, followed by a comment naming it. The
            // enabled services (COV notification and subscription, readProperty, writeProperty,
            // i-Am) are the ones listed as supported in the PICS header built by ExportEPICSFile.
            deviceObject.Add("protocol-services-supported:");
            deviceObject.Add("(");
            deviceObject.Add("F, -- acknowledgeAlarm");
            deviceObject.Add("T, -- confirmedCOVNotification");
            deviceObject.Add("F, -- confirmedEventNotification");
            deviceObject.Add("F, -- getAlarmSummary");
            deviceObject.Add("F, -- getEnrollmentSummary");
            deviceObject.Add("T, -- subscribeCOV");
            deviceObject.Add("F, -- atomicReadFile");
            deviceObject.Add("F, -- atomicWriteFile");
            deviceObject.Add("F, -- addListElement");
            deviceObject.Add("F, -- removeListElement");
            deviceObject.Add("F, -- createObject");
            deviceObject.Add("F, -- deleteObject");
            deviceObject.Add("T, -- readProperty");
            deviceObject.Add("F, -- readPropertyConditional (deprecated)");
            deviceObject.Add("F, -- readPropertyMultiple");
            deviceObject.Add("T, -- writeProperty");
            deviceObject.Add("F, -- writePropertyMultiple");
            deviceObject.Add("F, -- deviceCommunicationControl");
            deviceObject.Add("F, -- confirmedPrivateTransfer");
            deviceObject.Add("F, -- confirmedTextMessage");
            deviceObject.Add("F, -- reinitializeDevice");
            deviceObject.Add("F, -- vtOpen");
            deviceObject.Add("F, -- vtClose");
            deviceObject.Add("F, -- vtData");
            deviceObject.Add("F, -- authenticate");
            deviceObject.Add("F, -- requestKey");
            deviceObject.Add("T, -- i-Am");
            deviceObject.Add("F, -- i-Have");
            deviceObject.Add("T, -- unconfirmedCOVNotification");
            deviceObject.Add("F, -- unconfirmedEventNotification");
            deviceObject.Add("F, -- unconfirmedPrivateTransfer");
            deviceObject.Add("F, -- unconfirmedTextMessage");
            deviceObject.Add("F, -- timeSynchronization");
            deviceObject.Add("F, -- who-Has");
            deviceObject.Add("F, -- who-Is");
            deviceObject.Add("F, -- readRange");
            deviceObject.Add("F, -- utcTimeSynchronization");
            deviceObject.Add("F, -- lifeSafetyOperation");
            deviceObject.Add("T, -- subscribeCOVProperty");
            deviceObject.Add("F, -- getEventInformation");
            // The last entry has no comma, which closes the list inside the parentheses.
            deviceObject.Add("F  -- writeGroup ");
            deviceObject.Add(")");
            deviceObject.Add("protocol-object-types-supported: ( ");
            // The T/F flags prepared by ExportEPICSFile are joined with commas on a single line,
            // in array position order.
            deviceObject.Add(string.Join(",", supportedObjectTypes));
            deviceObject.Add(")");
            deviceObject.Add("object-list: ?");
            deviceObject.Add("max-apdu-length-accepted: 1476");
            deviceObject.Add("segmentation-supported: no-segmentation");
            deviceObject.Add("apdu-timeout: ?");
            deviceObject.Add("number-of-APDU-retries: ?");
            deviceObject.Add("device-address-binding: ?");
            deviceObject.Add("database-revision: ?");
            deviceObject.Add("property-list: ?");
            deviceObject.Add("active-cov-subscriptions: ?");
            deviceObject.Add("}");

            return deviceObject;
        }




        /// <summary>
        /// Returns a bacnetObjectTexttString
        /// </summary>
        /// <param name="objectType"></param>
        /// <returns></returns>
        private static string GetObjectTypeString(BacnetObjectTypes objectType) {
            // Starts from the enum name, so any type without a mapping below, including the device
            // type, falls back to text such as "BACNET_OBJECT_TYPE_DEVICE".
            string objectTypeString = objectType.ToString();
            // Only the value-type cases rename the type; the remaining cases and the default are
            // no-ops that keep the enum name.
            switch (objectType) {
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_BINARY_INPUT:
                    objectTypeString = "binary-input";
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_BINARY_OUTPUT:
                    objectTypeString = "binary-output";
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_BINARY_VALUE:
                    objectTypeString = "binary-value";
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_ANALOG_INPUT:
                    objectTypeString = "analog-input";
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_ANALOG_OUTPUT:
                    objectTypeString = "analog-output";
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_ANALOG_VALUE:
                    objectTypeString = "analog-value";
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_LARGE_ANALOG_VALUE:
                    objectTypeString = "large-analog-value";
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_MULTI_STATE_INPUT:
                    objectTypeString = "multi-state-input";
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_MULTI_STATE_OUTPUT:
                    objectTypeString = "multi-state-output";
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_MULTI_STATE_VALUE:
                    objectTypeString = "multi-state-value";
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_DATETIME_VALUE:
                    objectTypeString = "datetime-value";
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_INTEGER_VALUE:
                    objectTypeString = "integer-value";
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_POSITIVE_INTEGER_VALUE:
                    objectTypeString = "positive-integer-value";
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_OCTET_STRING_VALUE:
                    objectTypeString = "octetstring-value";
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_CHARACTERSTRING_VALUE:
                    objectTypeString = "characterstring-value";
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_ACCESS_DOOR:
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_ACCESS_POINT:
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_DEVICE:
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_ENVIRONMENT:
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_EVENT_ENROLLMENT:
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_FILE:
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_NORMAL:
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_NORMAL_GROUP:
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_SELECTOR_GROUP:
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_SECURITY_ZONE:
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_UNDEFINED:
                    break;
                default:
                    break;
            }

            return objectTypeString;
        }




        /// <summary>
        /// Exports the server channel list to a EPICS file
        /// </summary>
        /// <param name="channels"></param>
        /// <param name="tmpTexts"></param>
        /// <param name="tmpObjectTypes"></param>
        /// <param name="ObjectTypeIds"></param>
        /// <param name="tmpUnits"></param>
        /// <param name="fileName"></param>
        /// <param name="deviceId"></param>
        internal static void ExportEPICSFile(BacNetServerChannelList channels, SerializableIntStringListKeyValuePairList tmpTexts, SerializableBacNetObjectTypeIntKeyValuePairList tmpObjectTypes, Dictionary<BacnetObjectTypes, int> ObjectTypeIds, SerializableStringLongKeyValuePairList tmpUnits, string fileName, uint deviceId) {

            // content of file
            List<List<string>> objectDescriptions = new List<List<string>>();

            // Collects the "Standard Object-Types Supported" section, where each type label is
            // added once no matter how many channels use it.
            List<string> standardObjectTypesSupported = new List<string>();
            // Fixed PICS header describing the vendor, product, BIBBs, services, data link and
            // character sets; none of it depends on the channels.
            List<string> pics = new List<string>();
            List<string> epics = new List<string>();


            // pics
            pics.Add("PICS 0");
            pics.Add("BACnet Protocol Implementation Conformance Statement");
            pics.Add("Vendor Name: \"Example Vendor Inc.\"");
            pics.Add("Product Name: \"Sydefen SCADA\"");
            pics.Add("Product Model Number: \"\"");
            pics.Add("Product Description: \"\"");
            pics.Add("BIBBs Supported:");
            pics.Add("{");
            pics.Add("DS-RP-B");
            pics.Add("DS-WP-B");
            pics.Add("DS-COV-B");
            pics.Add("DS-COVP-B");
            pics.Add("}");
            pics.Add("BACnet Standard Application Services Supported:");
            pics.Add("{");
            pics.Add("ConfirmedCOVNotification        Initiate Execute");
            pics.Add("UnconfirmedCOVNotification      Initiate Execute");
            pics.Add("SubscribeCOV                    Initiate Execute");
            pics.Add("SubscribeCOVProperty            Initiate Execute ");
            pics.Add("ReadProperty                    Initiate Execute");
            pics.Add("WriteProperty                   Initiate Execute");
            pics.Add("I-Am                            Initiate Execute");
            pics.Add("}");
            pics.Add("Data Link Layer Option:");
            pics.Add("{");
            pics.Add("BACnet/IP, 'DIX' Ethernet");
            pics.Add("BACnet/IP, PPP");
            pics.Add("}");
            pics.Add("Character Sets Supported:");
            pics.Add("{");
            pics.Add("ANSI X3.4");
            pics.Add("IBM/Microsoft DBCS");
            pics.Add("JIS C 6226");
            pics.Add("ISO 10646 (UCS-4)");
            pics.Add("ISO 10646 (UCS-2)");
            pics.Add("ISO 8859-1");
            pics.Add("}");

            standardObjectTypesSupported.Add("Standard Object-Types Supported:");
            standardObjectTypesSupported.Add("{");


            // create device object
            string[] supportedObjectTypes = new string[55];
            // Every position starts as "F"; only the positions set by AddToSuppoertedStringArray
            // for the device type and the channels' types become "T".
            for (int i = 0; i < supportedObjectTypes.Length; i++) {
                supportedObjectTypes[i] = "F";
            }

            // The device type is marked first because the file always contains a device object,
            // even when there are no channels.
            AddToSuppoertedStringArray(BacnetObjectTypes.BACNET_OBJECT_TYPE_DEVICE, supportedObjectTypes);

            // All channels must be processed before DeviceObject is called, because its flag line
            // is joined from this array at that moment.
            foreach (BacNetServerChannel channel in channels.Values) {
                AddToSuppoertedStringArray(channel.ObjectType, supportedObjectTypes);
            }

            // The device block goes first in objectDescriptions, so it comes before every channel
            // object in the file; the uint device ID is cast to int for the object identifier.
            objectDescriptions.Add(DeviceObject("BACnetServer", (int)deviceId, "Sydefen SCADA BACnet Server", supportedObjectTypes));

            // create objecttypes supported string
            AddObjectTypeToSupportedTypes(BacnetObjectTypes.BACNET_OBJECT_TYPE_DEVICE, standardObjectTypesSupported);

            // create all channel based object descriptions
            foreach (BacNetServerChannel channel in channels.Values) {
                // Each channel adds its type label (at most once) and its own object block. The
                // block uses channel.Name as the object name and the channel's TextReferenceId to
                // pick state texts from tmpTexts.
                AddObjectTypeToSupportedTypes(channel.ObjectType, standardObjectTypesSupported);
                objectDescriptions.Add(ValueObject(channel.ObjectType, channel.Name, channel.ObjectInstanceNumber, channel.Description, tmpTexts, channel.TextReferenceId));
            }
            // The closing brace must follow the loop so that every label collected from the
            // channels lands inside the section.
            standardObjectTypesSupported.Add("}");

            epics.Add("List of Objects in Test Device:");
            epics.Add("{");





            // write pics first
            File.WriteAllLines(fileName, pics);

            // add objecttypes supported
            File.AppendAllLines(fileName, standardObjectTypesSupported);

            // add epics
            File.AppendAllLines(fileName, epics);

            // add device object and all others
            foreach (List<string> objectInstance in objectDescriptions) {
                // Sections reach the file in this order: the PICS header, written with
                // WriteAllLines so that any existing file is replaced; the object types section;
                // the opening of the object list; the device block; the channel blocks; and the
                // closing lines. Each section is appended by a separate call that opens the file
                // again.
                File.AppendAllLines(fileName, objectInstance);
            }

            // write ending
            List<string> endingLine = new List<string>();
            // The first line closes the "List of Objects" brace opened in the epics list, and the
            // second ends the statement.
            endingLine.Add("}");
            endingLine.Add("End of BACnet Protocol Implementation Conformance Statement");
            File.AppendAllLines(fileName, endingLine);
        }




        /// <summary>
        /// adds a supported object type to the string array
        /// </summary>
        /// <param name="bacnetObjectTypes"></param>
        /// <param name="supportedObjectTypes"></param>
        private static void AddToSuppoertedStringArray(BacnetObjectTypes bacnetObjectTypes, string[] supportedObjectTypes) {
            // Marks a type as supported by setting "T" at a fixed position in the flag array for
            // each type handled below. Types not listed, including large analog value and trend
            // log, leave the array unchanged, and setting the same position twice has no further
            // effect.
            switch (bacnetObjectTypes) {
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_BINARY_INPUT:
                    supportedObjectTypes[3] = "T";
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_BINARY_OUTPUT:
                    supportedObjectTypes[4] = "T";
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_BINARY_VALUE:
                    supportedObjectTypes[5] = "T";
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_ANALOG_INPUT:
                    supportedObjectTypes[0] = "T";
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_ANALOG_OUTPUT:
                    supportedObjectTypes[1] = "T";
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_ANALOG_VALUE:
                    supportedObjectTypes[2] = "T";
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_MULTI_STATE_INPUT:
                    supportedObjectTypes[13] = "T";
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_MULTI_STATE_OUTPUT:
                    supportedObjectTypes[14] = "T";
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_MULTI_STATE_VALUE:
                    supportedObjectTypes[19] = "T";
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_DEVICE:
                    supportedObjectTypes[8] = "T";
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_DATETIME_VALUE:
                    supportedObjectTypes[44] = "T";
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_INTEGER_VALUE:
                    supportedObjectTypes[45] = "T";
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_POSITIVE_INTEGER_VALUE:
                    supportedObjectTypes[48] = "T";
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_OCTET_STRING_VALUE:
                    supportedObjectTypes[47] = "T";
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_CHARACTERSTRING_VALUE:
                    supportedObjectTypes[40] = "T";
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_LARGE_ANALOG_VALUE:
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_ACCESS_DOOR:
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_ACCESS_POINT:
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_ENVIRONMENT:
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_EVENT_ENROLLMENT:
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_FILE:
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_NORMAL:
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_NORMAL_GROUP:
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_SELECTOR_GROUP:
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_SECURITY_ZONE:
                default:
                    break;
            }
        }




        /// <summary>
        /// adds a Bacnet object type to the supported list of standard object types
        /// </summary>
        /// <param name="bacnetObjectTypes"></param>
        /// <param name="standardObjectTypesSupported"></param>
        private static void AddObjectTypeToSupportedTypes(BacnetObjectTypes bacnetObjectTypes, List<string> standardObjectTypesSupported) {
            // Maps a type to the label shown in the standard object types list. The Contains check
            // below keeps the list free of repeats, so ten analog input channels add "Analog
            // Input" only once.
            string objectTypeString = "";
            switch (bacnetObjectTypes) {
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_BINARY_INPUT:
                    objectTypeString = "Binary Input";
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_BINARY_OUTPUT:
                    objectTypeString = "Binary Output";
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_BINARY_VALUE:
                    objectTypeString = "Binary Value";
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_ANALOG_INPUT:
                    objectTypeString = "Analog Input";
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_ANALOG_OUTPUT:
                    objectTypeString = "Analog Output";
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_ANALOG_VALUE:
                    objectTypeString = "Analog Value";
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_LARGE_ANALOG_VALUE:
                    objectTypeString = "Large Analog Value";
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_TRENDLOG:
                    objectTypeString = "Trend Log";
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_MULTI_STATE_INPUT:
                    objectTypeString = "Multi-State Input";
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_MULTI_STATE_OUTPUT:
                    objectTypeString = "Multi-State Output";
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_MULTI_STATE_VALUE:
                    objectTypeString = "Multi-State Value";
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_DEVICE:
                    objectTypeString = "Device";
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_DATETIME_VALUE:
                    objectTypeString = "Datetime Value";
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_INTEGER_VALUE:
                    objectTypeString = "Integer Value";
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_POSITIVE_INTEGER_VALUE:
                    objectTypeString = "Positive Integer Value";
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_OCTET_STRING_VALUE:
                    objectTypeString = "Octetstring Value";
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_CHARACTERSTRING_VALUE:
                    objectTypeString = "Characterstring Value";
                    break;
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_ACCESS_DOOR:
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_ACCESS_POINT:
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_ENVIRONMENT:
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_EVENT_ENROLLMENT:
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_FILE:
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_NORMAL:
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_NORMAL_GROUP:
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_SELECTOR_GROUP:
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_SECURITY_ZONE:
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_PROPRIETARY_MIN:
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_PROPRIETARY_MAX:
                case BacnetObjectTypes.BACNET_OBJECT_TYPE_UNDEFINED:
                default:
                    break;
            }

            if (!standardObjectTypesSupported.Contains(objectTypeString)) {
                standardObjectTypesSupported.Add(objectTypeString);
            }
        }

    }
}
