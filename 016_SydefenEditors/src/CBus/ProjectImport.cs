/*
 * Reads a C-Bus project XML file and turns each group of a supported application into a
 * CBusChannel in a CBusChannelList. Import first reloads the static unit-type table from a text
 * file beside the assembly. Then, for every Network node, GetGroupUnits records which unit types
 * are bound to each application/group pair, and ParseApplications uses that map to build the
 * channels, picking a group type for lighting groups. Helpers turn node text into bytes and enums
 * and log problems through SimpleTrace instead of throwing, so bad values mostly become 0 or
 * UNKNOWN rather than stopping the import.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Xml;

using Sydefen.Definitions.CBus;

using Sydefen.Definitions;
using Sydefen.Utils;
using Sydefen.Utils.Files;

namespace Sydefen.Editors.CBus
{
    /// <summary>
    /// Holds no per-import state except the Units table, which every Import call refills when the
    /// unit type file exists.
    /// </summary>
    static class ProjectImport
    {
        /// <summary>
        /// Maps a lower-cased unit type name from the project file to the category read from
        /// cbus_unit_types.txt. It is static, so entries stay between imports, and GetUnitType
        /// relies on every key being lower-cased.
        /// </summary>
        static Dictionary<string, UnitTypes> Units = new Dictionary<string, UnitTypes>();



        /// <summary>
        /// Returns an empty list, not null, when the file cannot be loaded or parsed as XML. In
        /// that case an error is logged.
        /// </summary>
        public static CBusChannelList Import(string filename)
        {
            // Must run before any network is parsed, because GetGroupUnits classifies units
            // through the Units table.
            LoadUnitTypes();

            CBusChannelList channels = new CBusChannelList();

            XmlDocument xmlDoc = GetXmlDocument(filename);
            if (xmlDoc != null)
            {
                // The absolute path only matches Network nodes under the Installation/Project
                // root, so a file with another root yields no channels.
                XmlNodeList networks = xmlDoc.SelectNodes("/Installation/Project/Network");
                foreach (XmlNode network in networks)
                {
                    // A missing or unparsable Address gives 0, because GetByteValue falls back to
                    // 0.
                    byte networkAddress = GetByteValue(GetNodeInnerText(network.SelectSingleNode("Address")));

                    // The route holds just this network's address. ParseApplications copies it
                    // into each channel's NetworkRoute array.
                    List<byte> networkRoute = new List<byte>();
                    networkRoute.Add(networkAddress);

                    ParseNetwork(ref channels, network, networkRoute);
                }
            }
            else
            {
                SimpleTrace.Error("C-Bus Project Import: Error reading project file " + filename);
            }
            return channels;

        }


        private static void ParseNetwork(ref CBusChannelList channels, XmlNode network, List<byte> networkRoute)
        {
            Dictionary<byte, Dictionary<byte, List<UnitTypes>>> applicationGroups = GetGroupUnits(network);

            ParseApplications(ref channels, network, applicationGroups, networkRoute);
        }


        /// <summary>
        /// Builds application address -&gt; group address -&gt; distinct unit types for one network
        /// from its Unit nodes. For example, a unit whose Application property is "0x38" and whose
        /// GroupAddress property is "3 4" adds its type under [56][3] and [56][4]. Unit types that
        /// are not recognised are still recorded as UNKNOWN after the error is logged.
        /// </summary>
        private static Dictionary<byte, Dictionary<byte, List<UnitTypes>>> GetGroupUnits(XmlNode network)
        {
            Dictionary<byte, Dictionary<byte, List<UnitTypes>>> applicationGroups = new Dictionary<byte, Dictionary<byte, List<UnitTypes>>>();

            XmlNodeList units = network.SelectNodes("Unit");
            foreach (XmlNode unit in units)
            {
                string unitName = GetNodeInnerText(unit.SelectSingleNode("UnitName"));
                string unitTypeString = GetNodeInnerText(unit.SelectSingleNode("UnitType"));
                UnitTypes unitType = GetUnitType(unitTypeString);
                string unitAddress = GetNodeInnerText(unit.SelectSingleNode("Address"));

                if (unitType == UnitTypes.UNKNOWN)
                {
                    SimpleTrace.Error("CBUS Import -  unsupported unit type <" + unitTypeString + "> for unit <" + unitName + "> (Address <" + unitAddress + ">)");
                }


                // A unit without the PP property yields "", which splits to a single empty string.
                // For applications, that converts to address 0. For groups, the empty entry is
                // skipped below.
                string[] applicationStrings = GetCBusUnitProperty(unit, "Application").Split(' ');
                string[] groupAddressStrings = GetCBusUnitProperty(unit, "GroupAddress").Split(' ');

                foreach (string applicationString in applicationStrings)
                {
                    byte applicationAddress = GetByteValue(applicationString);
                    // An application address of 0xff is skipped, so no group entries are created
                    // for it.
                    if (applicationAddress == 0xff)
                        continue;

                    if (applicationGroups.ContainsKey(applicationAddress) == false)
                    {
                        // add
                        applicationGroups.Add(applicationAddress, new Dictionary<byte, List<UnitTypes>>());
                    }

                    foreach (string groupAddressString in groupAddressStrings)
                    {
                        if (groupAddressString == "")
                            continue;
    
                        byte groupAddress = GetByteValue(groupAddressString);

                        if (applicationGroups[applicationAddress].ContainsKey(groupAddress) == false)
                        {
                            // add
                            applicationGroups[applicationAddress].Add(groupAddress, new List<UnitTypes>());
                        }

                        // Keeps each type only once per group, so GetGroupType sees a set of
                        // distinct types in first-seen order.
                        if (applicationGroups[applicationAddress][groupAddress].Contains(unitType) == false)
                        {
                            // add unit type
                            applicationGroups[applicationAddress][groupAddress].Add(unitType);
                        }
                    }
                }
            }

            return applicationGroups;
        }

        /// <summary>
        /// Creates one channel per Group node of each lighting, clock or trigger application. Group
        /// nodes whose address parses to 0xff are left out.
        /// </summary>
        private static void ParseApplications(ref CBusChannelList channels, XmlNode network, Dictionary<byte, Dictionary<byte, List<UnitTypes>>> applicationGroups, List<byte> networkRoute)
        {
            string networkName = GetNodeInnerText(network.SelectSingleNode("TagName"));
            // Network name, address, number and interface are read once here and copied into every
            // channel of this network.
            byte networkAddress = GetByteValue(GetNodeInnerText(network.SelectSingleNode("Address")));
            byte networkNumber = GetByteValue(GetNodeInnerText(network.SelectSingleNode("NetworkNumber")));

            InterfaceTypes networkInterface = GetNetworkInterfaceType(GetNodeInnerText(network.SelectSingleNode("Interface/InterfaceType")));
            string networkInterfaceAddress = GetNodeInnerText(network.SelectSingleNode("Interface/InterfaceAddress"));

            // application blocks
            XmlNodeList applications = network.SelectNodes("Application");
            foreach (XmlNode application in applications)
            {
                string applicationName = GetNodeInnerText(application.SelectSingleNode("TagName"));
                string applicationString = GetNodeInnerText(application.SelectSingleNode("Address"));
                byte applicationAddress = GetByteValue(applicationString);

                // Lighting covers application addresses 48 to 95 (0x30–0x5f). Clock is only 0xca
                // and trigger only 0xcb. Any other application is logged and skipped with all its
                // groups.
                bool lightingApp = (applicationAddress >= 0x30 && applicationAddress <= 0x5f);
                bool clockApp = (applicationAddress == 0xca);
                bool trigggerApp = (applicationAddress == 0xcb);



                if (!lightingApp && !clockApp && !trigggerApp)
                {
                    SimpleTrace.Error(string.Format("CBus Import - Unsupported Application <{0}> ({1})", applicationName, applicationAddress));
                    continue;
                }

                XmlNodeList groups = application.SelectNodes("Group");
                foreach (XmlNode group in groups)
                {
                    string groupName = GetNodeInnerText(group.SelectSingleNode("TagName"));
                    byte groupAddress = GetByteValue(GetNodeInnerText(group.SelectSingleNode("Address")));

                    // Wraps the work for each group so that a failure for one group is logged and
                    // the loop moves on to the next group.
                    try
                    {
                    Dictionary<byte, string> tags = new Dictionary<byte, string>();
                    // Only clock and trigger groups get a tag table, mapping each Level address to
                    // its tag name. Lighting channels get an empty dictionary.
                    if (clockApp || trigggerApp)
                    {
                        // get tag table
                        XmlNodeList levels = group.SelectNodes("Level");
                        foreach (XmlNode level in levels)
                        {
                            string tagLevelName = GetNodeInnerText(level.SelectSingleNode("TagName"));
                            byte tagLevelAddress = GetByteValue(GetNodeInnerText(level.SelectSingleNode("Address")));
                            // Dictionary.Add throws on a repeated level address. The catch below
                            // then logs the error and drops the whole group.
                            tags.Add(tagLevelAddress, tagLevelName);
                        }
                    }

                    // Once set, the fallback name also applies to the remaining groups of this
                    // application, because the variable is reused across the loop.
                    if (applicationName == "")
                        applicationName = string.Format("Unnamed Application {0}", applicationAddress);

                    if (groupName == "")
                        groupName = string.Format("Unnamed Group {0}", groupAddress);

                        if (groupAddress != 0xff)
                        {
                            CBusChannel channel = new CBusChannel();
                            int idx = 0;

                            channel.NetworkName = networkName;
                            channel.NetworkAddress = networkAddress;
                            channel.NetworkNumber = networkNumber;

                            // Each channel gets its own array copy of the route, so channels do
                            // not share the list.
                            channel.NetworkRoute = new byte[networkRoute.Count];
                            foreach (byte routeAddress in networkRoute)
                            {
                                channel.NetworkRoute[idx++] = routeAddress;
                            }

                            channel.NetworkInterfaceType = networkInterface;
                            channel.NetworkInterfaceAddress = networkInterfaceAddress;

                            // Byte values print in decimal. For example, application 0x38 with
                            // group 3 ends in "#Lighting(56)#Kitchen(3)".
                            channel.Name = networkName + "(" + networkNumber.ToString() + "|" + networkAddress.ToString() + " - " + networkInterface.ToString() + "->" + networkInterfaceAddress + ")#" + applicationName + "(" + applicationAddress.ToString() + ")#" + groupName + "(" + groupAddress.ToString() + ")";

                            channel.ApplicationName = applicationName;
                            channel.ApplicationAddress = applicationAddress;
                            channel.GroupName = groupName;
                            channel.GroupAddress = groupAddress;
                            channel.Tags = tags;

                            // Only lighting groups look at the unit types. Trigger and clock
                            // groups get a fixed group type.
                            if (lightingApp)
                            {
                                // lighting
                                channel.GroupType = GetGroupType(applicationAddress, groupAddress, applicationGroups);
                            }
                            else if (trigggerApp)
                            {
                                // scene
                                channel.GroupType = GroupTypes.Trigger;
                            }
                            else if (clockApp)
                            {
                                // clock
                                channel.GroupType = GroupTypes.CLOCK;
                            }



                            channel.SPID = new Sydefen.Definitions.IDs.SharedPropertyID();
                            // The ID is the number of channels already in the list, so IDs run 0,
                            // 1, 2… across all networks and also serve as the string key.
                            channel.ID = channels.Count;

                            channels.Add(channel.ID.ToString(), channel);
                        }
                    }
                    catch (Exception)
                    {
                        SimpleTrace.Error(string.Format("CBus Import Exception importing application  <{0}> ({1}) / Group <{2}> ({3})", applicationName, applicationAddress, groupName, groupAddress));
                    }
                }

            }
        }

        /// <summary>
        /// Chooses a lighting group's type from the unit types bound to it. [SHUTTER] gives
        /// Shutter. [SHUTTER, DIMMER] gives Lighting, because the later type overwrites. [DIMMER,
        /// SHUTTER] stays Lighting, because SHUTTER only applies while the type is still UNKNOWN.
        /// Groups with only RELAY or IGNORE units stay UNKNOWN.
        /// </summary>
        private static GroupTypes GetGroupType(byte applicationAddress, byte groupAddress, Dictionary<byte, Dictionary<byte, List<UnitTypes>>> applicationGroups)
        {
            GroupTypes groupType = GroupTypes.UNKNOWN;

            List<UnitTypes> groupUnits = new List<UnitTypes>();
            // If no unit uses this application at all, the result is UNKNOWN. If the application
            // is known but this group has no units, the result is Lighting.
            if (applicationGroups.ContainsKey(applicationAddress))
            {
                if (applicationGroups[applicationAddress].ContainsKey(groupAddress))
                {
                    groupUnits = applicationGroups[applicationAddress][groupAddress];

                    foreach (UnitTypes unitType in groupUnits)
                    {
                        switch (unitType)
                        {
                            case UnitTypes.SHUTTER:
                                if (groupType == GroupTypes.UNKNOWN)
                                    groupType = GroupTypes.Shutter;
                                break;
                            case UnitTypes.IGNORE:  // do not add
                            case UnitTypes.RELAY:   // do not add
                                break;
                            case UnitTypes.UNKNOWN:
                            case UnitTypes.DIMMER:
                                groupType = GroupTypes.Lighting;
                                break;
                            default:
                                groupType = GroupTypes.Lighting;
                                break;
                        }
                    }
                }
                else
                {
                    groupType = GroupTypes.Lighting;
                    // general output
                }
            }
            return groupType;
        }




        /// <summary>
        /// Enum.Parse is case-sensitive here, so text that does not exactly match an InterfaceTypes
        /// name, including an empty string, throws. In that case a warning is logged and UNKNOWN is
        /// returned.
        /// </summary>
        private static InterfaceTypes GetNetworkInterfaceType(string networkIfTypeString)
        {
            InterfaceTypes networkIfType = InterfaceTypes.UNKNOWN;
            Enum en = null;

            try
            {
                en = (Enum)Enum.Parse(typeof(InterfaceTypes), networkIfTypeString);
                networkIfType = (InterfaceTypes)(object)en;
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }

            return networkIfType;
        }

        /// <summary>
        /// Reads lines of the form "name;category" from cbus_unit_types.txt in the assembly's
        /// directory. The categories shutter, dimmer, digital_actor and ignore are matched ignoring
        /// case, and any other category becomes UNKNOWN.
        /// </summary>
        private static void LoadUnitTypes()
        {
            // CodeBase is a URI, so the combined path is passed through GetFileNameFromUri before
            // File.Exists checks it.
            string curDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);

            string cbusUnitTypeFile = Sydefen.Utils.Files.FileFunctions.GetFileNameFromUri(string.Format("{0}\\{1}", curDir, "cbus_unit_types.txt"));

            if (File.Exists(cbusUnitTypeFile))
            {
                // The table is cleared only when the file exists. If the file is missing, entries
                // from an earlier import stay in use, and on the first import the table stays
                // empty, so every unit becomes UNKNOWN.
                Units.Clear();

                string[] lines = File.ReadAllLines(cbusUnitTypeFile);
                foreach (string line in lines)
                {
                    string[] sA = line.Split(';');
                    // Lines must have exactly one ';'. The duplicate check uses the lower-cased key,
                    // as entries are stored lower-cased, so a later line differing only in case
                    // is ignored.
                    if (sA.Length == 2 && Units.ContainsKey(sA[0].ToLower()) == false)
                    {
                        if (sA[1].ToLower() == "shutter")
                        {
                            Units.Add(sA[0].ToLower(), UnitTypes.SHUTTER);
                        }
                        else if (sA[1].ToLower() == "dimmer")
                        {
                            Units.Add(sA[0].ToLower(), UnitTypes.DIMMER);
                        }
                        else if (sA[1].ToLower() == "digital_actor")
                        {
                            Units.Add(sA[0].ToLower(), UnitTypes.RELAY);
                        }
                        else if (sA[1].ToLower() == "ignore")
                        {
                            Units.Add(sA[0].ToLower(), UnitTypes.IGNORE);
                        }
                        else
                        {
                            Units.Add(sA[0].ToLower(), UnitTypes.UNKNOWN);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lookup is case-insensitive because both the stored keys and the lookup string are
        /// lower-cased. Names missing from the table give UNKNOWN.
        /// </summary>
        private static UnitTypes GetUnitType(string unitTypeString)
        {
            UnitTypes unitType = UnitTypes.UNKNOWN;
            if (Units.ContainsKey(unitTypeString.ToLower()))
            {
                unitType = Units[unitTypeString.ToLower()];
            }
            return unitType;
        }


        /// <summary>
        /// Text containing "0x" is read as hex and anything else as decimal. For example, "0x3" is
        /// padded to "03" and gives 3, and "0x38" gives 56. Empty text, or text that fails to
        /// convert, returns 0 after logging an error. Convert.ToByte fails on values above 255.
        /// </summary>
        private static byte GetByteValue(string byteString)
        {
            byte ret = 0;

            if (byteString != "")
            {
                if (byteString.Contains("0x"))
                {
                    try
                    {
                        string hexString = byteString.Replace("0x", "");
                        if (hexString.Length == 1)
                            hexString = "0" + hexString;


                        // Only the first byte of the converted array is used, so any extra hex
                        // digits after the first two are ignored.
                        ret = ByteArrayFunctions.HexStringToByteArray(hexString)[0];
                    }
                    catch
                    {
                        SimpleTrace.Error("CBus - Import: Error converting Byte");
                    }
                }
                else
                {
                    try
                    {
                        ret = Convert.ToByte(byteString);
                    }
                    catch
                    {
                        SimpleTrace.Error("CBus - Import: Error converting Byte");
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Looks for a PP child element with exactly two attributes, Name and Value, and returns
        /// the Value of the first one whose Name matches. If there is no match, it returns "",
        /// which callers split and parse as above.
        /// </summary>
        private static string GetCBusUnitProperty(XmlNode node, string propertyName)
        {
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.Name == "PP")
                {
                    if (child.Attributes.Count == 2)
                    {
                        if (child.Attributes["Name"].InnerText == propertyName)
                            return child.Attributes["Value"].InnerText;
                    }
                }

            }

            return "";
        }

        /// <summary>
        /// Turns a missing node into an empty string, so callers can chain SelectSingleNode lookups
        /// without null checks.
        /// </summary>
        private static string GetNodeInnerText(XmlNode node)
        {
            string ret = "";
            try
            {
                if (node != null)
                    ret = node.InnerText;
            }
            catch (Exception)
            {

            }
            return ret;
        }


        /// <summary>
        /// Any load or parse exception makes this return null, which Import treats as an unreadable
        /// file. The XmlResolver is set to null before loading, so external resources referenced by
        /// the document are not resolved.
        /// </summary>
        private static XmlDocument GetXmlDocument(string filename)
        {
            XmlDocument xmlDoc = null;
            try
            {
                xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(filename);
            }
            catch (Exception)
            {
                xmlDoc = null;
            }
            return xmlDoc;
        }
    }
}
