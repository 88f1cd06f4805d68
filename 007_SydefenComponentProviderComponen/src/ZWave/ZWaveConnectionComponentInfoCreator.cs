/*
 * Builds the table of data points for a Z-Wave connection component and returns it as a
 * ConnectionComponentInfo. Create first defines eight columns, each as a ColumnInfo in ColumnList
 * and as a matching DataColumn in the DPs table. Only when the connection's driver is
 * Driver.FIBARO does it then add rows for the gateway, its network settings, each device, room and
 * scene. Each of those rows is added only if the component has a shared property with the
 * generated internal name. Rows for every static shared property come last, named through the
 * lazily loaded SharedPropertyInfoList.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Sydefen.Definitions.Info;
using Sydefen.Resources;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.ZWave;

namespace Sydefen.ComponentProvider.Components.ZWave
{
    // Driver is the Z-Wave driver enum, not the Sydefen.Driver namespace.
    using Driver = Sydefen.Definitions.ZWave.Driver;


    /// <summary>
    /// Erzeugt eine ConnectionComponentInfo für die ZWave-Komponente
    /// </summary>
    public class ZWaveConnectionComponentInfoCreator
    {


        /// <summary>
        /// Erzeugt die CreateConnectionComponentInfo zur ZWaveComponent
        /// </summary>
        /// <param name="component">Komponente</param>
        /// <param name="lst">SP-Liste</param>
        public static ConnectionComponentInfo Create(ZWaveComponent component,
                                                        Lazy<SharedPropertyInfoList> lst)
        {

            // The result carries two parallel structures: ColumnList holds the column metadata and
            // DPs holds the DataTable. Each ColumnInfo below is paired with a DataColumn in the
            // same order, so the two stay aligned.
            ConnectionComponentInfo cci = new ConnectionComponentInfo();

            // colNr is post-incremented, so the eight columns get indices 0 to 7 in the order they
            // are added. Every row array built later in this class must use that same order: Name,
            // ZWaveName, Section, Room, ZWaveId, ZWaveType, SPType, SPID.
            int colNr = 0;

            // The Name column is the only visible column that passes false as the first flag; the
            // other visible columns pass true, true, true.
            cci.ColumnList.Add(new ColumnInfo(colNr++,
                                             int.MaxValue,
                                             DPTViewRes.DPTVIEW_NAME_NAME,
                                             false,
                                             true,
                                             true,
                                             null));

            // ReadOnly on a DataColumn blocks changes to a value after its row exists, but
            // Rows.Add can still supply the value, and every row here is filled that way.
            cci.DPs.Columns.Add(new DataColumn()
                                          {
                                              Caption = DPTViewRes.DPTVIEW_NAME_NAME,
                                              ColumnName = "Name",
                                              ReadOnly = true,
                                              DataType = typeof (String)
                                          });

            cci.ColumnList.Add(new ColumnInfo(colNr++,
                                              int.MaxValue,
                                              DPTViewRes.DPTVIEW_ZWAVE_NAME,
                                              true,
                                              true,
                                              true,
                                              null));

            cci.DPs.Columns.Add(new DataColumn()
                                          {
                                              Caption = DPTViewRes.DPTVIEW_ZWAVE_NAME,
                                              ColumnName = "ZWaveName",
                                              ReadOnly = true,
                                              DataType = typeof (String)
                                          });

            cci.ColumnList.Add(new ColumnInfo(colNr++,
                                              int.MaxValue,
                                              DPTViewRes.DPTVIEW_ZWAVE_SECTION,
                                              true,
                                              true,
                                              true,
                                              null));

            cci.DPs.Columns.Add(new DataColumn()
                                          {
                                              Caption = DPTViewRes.DPTVIEW_ZWAVE_SECTION,
                                              ColumnName = "Section",
                                              ReadOnly = true,
                                              DataType = typeof (String),
                                              
                                          });


            cci.ColumnList.Add(new ColumnInfo(colNr++,
                                              int.MaxValue,
                                              DPTViewRes.DPTVIEW_ZWAVE_ROOM,
                                              true,
                                              true,
                                              true,
                                              null));

            cci.DPs.Columns.Add(new DataColumn()
                                          {
                                              Caption = DPTViewRes.DPTVIEW_ZWAVE_ROOM,
                                              ColumnName = "Room",
                                              ReadOnly = true,
                                              DataType = typeof (String)
                                          });

            cci.ColumnList.Add(new ColumnInfo(colNr++,
                                              int.MaxValue,
                                              DPTViewRes.DPTVIEW_ZWAVE_ID,
                                              true,
                                              true,
                                              true,
                                              null));

            // ZWaveId is typed int, so rows without a real device, room or scene id put -1 here. A
            // placeholder text such as "n.a." could not be converted to int.
            cci.DPs.Columns.Add(new DataColumn()
                                          {
                                              Caption = DPTViewRes.DPTVIEW_ZWAVE_ID,
                                              ColumnName = "ZWaveId",
                                              ReadOnly = true,
                                              DataType = typeof (int)
                                          });

            cci.ColumnList.Add(new ColumnInfo(colNr++,
                                             int.MaxValue,                       
                                             DPTViewRes.DPTVIEW_ZWAVE_TYPE,
                                             true,
                                             true,
                                             true,
                                             null));

            cci.DPs.Columns.Add(new DataColumn()
            {
                Caption = DPTViewRes.DPTVIEW_ZWAVE_TYPE,
                ColumnName = "ZWaveType", 
                ReadOnly = true,
                DataType = typeof(String)
            });


            cci.ColumnList.Add(new ColumnInfo(colNr++,
                                            int.MaxValue,
                                            DPTViewRes.DPTVIEW_ZWAVE_SPTYPE,
                                            true,
                                            true,
                                            true,
                                            null));

            cci.DPs.Columns.Add(new DataColumn()
            {
                Caption = DPTViewRes.DPTVIEW_ZWAVE_SPTYPE,
                ColumnName = "SPType",
                ReadOnly = true,
                DataType = typeof(String)
            });


            // The SPID column uses a literal caption instead of a resource string, and it passes
            // false for all three flags, unlike every other column.
            cci.ColumnList.Add(new ColumnInfo(colNr++,
                                             int.MaxValue,
                                             "SPID",
                                             false,
                                             false,
                                             false,
                                             null));

            // The column is typed SharedPropertyID, so each row holds the id object itself and not
            // its text. Rows.Add needs a value of that type in the last position.
            cci.DPs.Columns.Add(new DataColumn()
            {                                                  
                Caption = "SPID",
                ColumnName = "SPID",
                ReadOnly = true,
                DataType = typeof(SharedPropertyID)
            });


            // Every dynamic row depends on this driver test. For any other driver the table gets
            // only the static shared property rows added after this block.
            if (component._Property_Connection.Driver == Driver.FIBARO)
            {
                // These are the gateway-level info rows. For each call, the first argument is the
                // internal SP name and the second is the resource key, which is that name with a
                // "ZWave." prefix. A name that the component does not know adds no row and raises
                // no error.
                AddExtraSPDriverInfo("FibaroSPOutInfoSerial", "ZWave.FibaroSPOutInfoSerial", component, cci);
                AddExtraSPDriverInfo("FibaroSPOutInfoMac", "ZWave.FibaroSPOutInfoMac", component, cci);
                AddExtraSPDriverInfo("FibaroSPOutInfoSoftwareVersion", "ZWave.FibaroSPOutInfoSoftwareVersion", component, cci);
                AddExtraSPDriverInfo("FibaroSPOutInfoBeta", "ZWave.FibaroSPOutInfoBeta", component, cci);
                AddExtraSPDriverInfo("FibaroSPOutInfoZwaveRegion", "ZWave.FibaroSPOutInfoZwaveRegion", component, cci);
                AddExtraSPDriverInfo("FibaroSPOutInfoServerStatus", "ZWave.FibaroSPOutInfoServerStatus", component, cci);
                AddExtraSPDriverInfo("FibaroSPOutInfoSunset", "ZWave.FibaroSPOutInfoSunset", component, cci);
                AddExtraSPDriverInfo("FibaroSPOutInfoSunrise", "ZWave.FibaroSPOutInfoSunrise", component, cci);
                AddExtraSPDriverInfo("FibaroSPOutInfoHotelMode", "ZWave.FibaroSPOutInfoHotelMode", component, cci);
                AddExtraSPDriverInfo("FibaroSPOutInfoUpdateStableAvailabe", "ZWave.FibaroSPOutInfoUpdateStableAvailabe", component, cci);
                AddExtraSPDriverInfo("FibaroSPOutInfoUpdateBetaAvailabe", "ZWave.FibaroSPOutInfoUpdateBetaAvailabe", component, cci);
                AddExtraSPDriverInfo("FibaroSPOutInfoNewestStableVersion", "ZWave.FibaroSPOutInfoNewestStableVersion", component, cci);
                AddExtraSPDriverInfo("FibaroSPOutInfoNewestBetaVersion", "ZWave.FibaroSPOutInfoNewestBetaVersion", component, cci);
                AddExtraSPDriverInfo("FibaroSPOutInfoTemperatureUnit", "ZWave.FibaroSPOutInfoTemperatureUnit", component, cci);
                AddExtraSPDriverInfo("FibaroSPOutInfoBatteryLowNotification", "ZWave.FibaroSPOutInfoBatteryLowNotification", component, cci);
                AddExtraSPDriverInfo("FibaroSPOutInfoSmsManagement", "ZWave.FibaroSPOutInfoSmsManagement", component, cci);
                AddExtraSPDriverInfo("FibaroSPOutInfoZwaveVersion", "ZWave.FibaroSPOutInfoZwaveVersion", component, cci);

                // The network rows follow the same pattern as the info rows above. Their display
                // name comes from a different resource prefix; see AddExtraSPDriverNetworkInfo.
                AddExtraSPDriverNetworkInfo("FibaroSPOutNetworkDhcp", "ZWave.FibaroSPOutNetworkDhcp", component, cci);
                AddExtraSPDriverNetworkInfo("FibaroSPOutNetworkDns", "ZWave.FibaroSPOutNetworkDns", component, cci);
                AddExtraSPDriverNetworkInfo("FibaroSPOutNetworkGateway", "ZWave.FibaroSPOutNetworkGateway", component, cci);
                AddExtraSPDriverNetworkInfo("FibaroSPOutNetworkIp", "ZWave.FibaroSPOutNetworkIp", component, cci);
                AddExtraSPDriverNetworkInfo("FibaroSPOutNetworkMask", "ZWave.FibaroSPOutNetworkMask", component, cci);
                AddExtraSPDriverNetworkInfo("FibaroSPOutNetworkRemoteAccess", "ZWave.FibaroSPOutNetworkRemoteAccess", component, cci);

                // For each device, the four general entries come first. After them come the groups
                // gated by command class, then the action rows and finally the property rows. Row
                // order in the table follows this sequence.
                foreach (ZWaveDevice device in component._Property_Devices.Values)
                {
                    // These four suffixes are tried for every device, whatever its command
                    // classes. HelperFunctions.GetDeviceSpName builds the internal name that
                    // AddExtraSPChannel looks up.
                    AddExtraSPChannel(HelperFunctions.GetDeviceSpName(device, "SpSuffixDeviceValue"), "ZWave.SpSuffixDeviceValue", component, cci, device);
                    AddExtraSPChannel(HelperFunctions.GetDeviceSpName(device, "SpSuffixDeviceUnit"), "ZWave.SpSuffixDeviceUnit", component, cci, device);
                    AddExtraSPChannel(HelperFunctions.GetDeviceSpName(device, "SpSuffixDeviceDead"), "ZWave.SpSuffixDeviceDead", component, cci, device);
                    AddExtraSPChannel(HelperFunctions.GetDeviceSpName(device, "SpSuffixDeviceUserDescription"), "ZWave.SpSuffixDeviceUserDescription", component, cci, device);
                    
                    // Each command class group adds its suffixes only when the device lists that
                    // class in CommandClassList. Without the class, none of the group's rows are
                    // added.
                    if (device.CommandClassList.Contains(CommandClasses.CLASS_FIBARO_BINARY_SENSOR))
                    {
                        AddExtraSPChannel(HelperFunctions.GetDeviceSpName(device, "SpSuffixFibaroAlarm"), "ZWave.SpSuffixFibaroAlarm", component, cci, device);
                        AddExtraSPChannel(HelperFunctions.GetDeviceSpName(device, "SpSuffixFibaroAlarmDelay"), "ZWave.SpSuffixFibaroAlarmDelay", component, cci, device);
                        AddExtraSPChannel(HelperFunctions.GetDeviceSpName(device, "SpSuffixFibaroAlarmExclude"), "ZWave.SpSuffixFibaroAlarmExclude", component, cci, device);
                        AddExtraSPChannel(HelperFunctions.GetDeviceSpName(device, "SpSuffixFibaroAlarmTimeStamp"), "ZWave.SpSuffixFibaroAlarmTimeStamp", component, cci, device);
                    }

                    if (device.CommandClassList.Contains(CommandClasses.CLASS_FIBARO_ARM_DISARM))
                    {
                        AddExtraSPChannel(HelperFunctions.GetDeviceSpName(device, "SpSuffixFibaroAlarmArmCondition"), "ZWave.SpSuffixFibaroAlarmArmCondition", component, cci, device);
                        AddExtraSPChannel(HelperFunctions.GetDeviceSpName(device, "SpSuffixFibaroAlarmArmConfig"), "ZWave.SpSuffixFibaroAlarmArmConfig", component, cci, device);
                        AddExtraSPChannel(HelperFunctions.GetDeviceSpName(device, "SpSuffixFibaroAlarmArmDelay"), "ZWave.SpSuffixFibaroAlarmArmDelay", component, cci, device);
                        AddExtraSPChannel(HelperFunctions.GetDeviceSpName(device, "SpSuffixFibaroAlarmArmError"), "ZWave.SpSuffixFibaroAlarmArmError", component, cci, device);
                        AddExtraSPChannel(HelperFunctions.GetDeviceSpName(device, "SpSuffixFibaroAlarmArmTimeStamp"), "ZWave.SpSuffixFibaroAlarmArmTimeStamp", component, cci, device);
                    }

                    // This uses the same command class test as the block above. The last-breached
                    // row is therefore added for exactly the same devices, right after their arm
                    // rows.
                    if (device.CommandClassList.Contains(CommandClasses.CLASS_FIBARO_ARM_DISARM))
                    {
                        AddExtraSPChannel(HelperFunctions.GetDeviceSpName(device, "SpSuffixFibaroLastBreachedTimestamp"), "ZWave.SpSuffixFibaroLastBreachedTimestamp", component, cci, device);
                    }
                    

                    if (device.CommandClassList.Contains(CommandClasses.CLASS_VERSION))
                    {
                        AddExtraSPChannel(HelperFunctions.GetDeviceSpName(device, "SpSuffixDeviceZwaveCompany"), "ZWave.SpSuffixDeviceZwaveCompany", component, cci, device);
                        AddExtraSPChannel(HelperFunctions.GetDeviceSpName(device, "SpSuffixDeviceZwaveInfo"), "ZWave.SpSuffixDeviceZwaveInfo", component, cci, device);
                        AddExtraSPChannel(HelperFunctions.GetDeviceSpName(device, "SpSuffixDeviceZwaveVersion"), "ZWave.SpSuffixDeviceZwaveVersion", component, cci, device);
                    }

                    if (device.CommandClassList.Contains(CommandClasses.CLASS_BATTERY))
                    {
                        AddExtraSPChannel(HelperFunctions.GetDeviceSpName(device, "SpSuffixDeviceBatteryLevel"), "ZWave.SpSuffixDeviceBatteryLevel", component, cci, device);
                        AddExtraSPChannel(HelperFunctions.GetDeviceSpName(device, "SpSuffixDeviceBatteryLowNotification"), "ZWave.SpSuffixDeviceBatteryLowNotification", component, cci, device);
                    }

                    if (device.CommandClassList.Contains(CommandClasses.CLASS_FIBARO_TAMPER_SENSOR))
                    {
                        AddExtraSPChannel(HelperFunctions.GetDeviceSpName(device, "SpSuffixDeviceTamper"), "ZWave.SpSuffixDeviceTamper", component, cci, device);
                        AddExtraSPChannel(HelperFunctions.GetDeviceSpName(device, "SpSuffixDeviceArmed"), "ZWave.SpSuffixDeviceArmed", component, cci, device);
                    }

                    if (device.CommandClassList.Contains(CommandClasses.CLASS_WAKE_UP))
                    {
                        AddExtraSPChannel(HelperFunctions.GetDeviceSpName(device, "SpSuffixDeviceWakeupTime"), "ZWave.SpSuffixDeviceWakeupTime", component, cci, device);
                    }

                    if (device.CommandClassList.Contains(CommandClasses.CLASS_POWERLEVEL))
                    {
                        AddExtraSPChannel(HelperFunctions.GetDeviceSpName(device, "SpSuffixDevicePower"), "ZWave.SpSuffixDevicePower", component, cci, device);
                    }

                    if (device.CommandClassList.Contains(CommandClasses.CLASS_METER))
                    {
                        AddExtraSPChannel(HelperFunctions.GetDeviceSpName(device, "SpSuffixDeviceEnergy"), "ZWave.SpSuffixDeviceEnergy", component, cci, device);
                    }

                    if (device.CommandClassList.Contains(CommandClasses.CLASS_SCENE_ACTIVATION))
                    {
                        // The sub-channel loop is 1-based and inclusive. With NumberOfSubChannels
                        // = 2 it tries buttons 1 and 2, three suffixes each, so up to six rows.
                        // With 0 or less it adds nothing.
                        for (int j = 1; j <= device.NumberOfSubChannels; j++)
                        {
                            AddExtraSPChannel(HelperFunctions.GetDeviceCentralSceneSpName(device, j, "SpSuffixSceneControlerButtonPressed"), "ZWave.SpSuffixSceneControlerButtonPressed", component, cci, device);
                            AddExtraSPChannel(HelperFunctions.GetDeviceCentralSceneSpName(device, j, "SpSuffixSceneControlerButtonReleased"), "ZWave.SpSuffixSceneControlerButtonReleased", component, cci, device);
                            AddExtraSPChannel(HelperFunctions.GetDeviceCentralSceneSpName(device, j, "SpSuffixSceneControlerButtonHeldDown"), "ZWave.SpSuffixSceneControlerButtonHeldDown", component, cci, device);
                        }
                    }

                    // FibaroActions maps an action name to a count. The count decides whether the
                    // action gets one unnumbered row or one row per index.
                    foreach (KeyValuePair<String, int> action in device.FibaroActions)
                    {
                        // A count of 0 or 1, or a negative count, gives a single row built with
                        // index -1.
                        if (action.Value <= 1)
                        {
                            AddExtraSPChannelAction(HelperFunctions.GetDeviceActionSpName(device, action.Key, -1), action.Key, component, cci, device);
                            // When the device has both "turnOn" and "turnOff", one more row is
                            // added for a name built from "turnOnOff". Its SPType column still
                            // shows "turnOn", because action.Key is passed. The row appears only
                            // while the loop is on the "turnOn" key, so it is added at most once
                            // per device.
                            if (action.Key == "turnOn" && device.FibaroActions.ContainsKey("turnOff"))
                            {
                                AddExtraSPChannelAction(HelperFunctions.
                                                            GetDeviceActionSpName(device,
                                                                                  "turnOnOff",
                                                                                  -1),
                                                        action.Key,
                                                        component,
                                                        cci,
                                                        device);

                            }
                        }
                        else
                        {
                            // A count above 1 gives numbered rows and no -1 row. For example, a
                            // count of 3 tries indices 1, 2 and 3.
                            for (int j = 1; j <= action.Value; j++)
                            {
                                AddExtraSPChannelAction(HelperFunctions.GetDeviceActionSpName(device, action.Key, j), action.Key, component, cci, device);
                            }
                        }
                    }

                    // Each property name becomes one row through the action helper. Its Name and
                    // SPType columns therefore show the raw internal name and the raw property
                    // string, not resource texts.
                    foreach (string method in device.FibaroProperties)
                    {
                        AddExtraSPChannelAction(HelperFunctions.GetDevicePropertiesSpName(device, method), method, component, cci, device);
                    }

                }

                // Four rows are tried for every room, whether or not any device is assigned to it.
                foreach (ZWaveRoom room in component._Property_Rooms.Values)
                {
                    AddExtraSPRoom(HelperFunctions.GetRoomSpName(room, "SpSuffixRoomHumidity"), "ZWave.SpSuffixRoomHumidity", component, cci, room);
                    AddExtraSPRoom(HelperFunctions.GetRoomSpName(room, "SpSuffixRoomLight"), "ZWave.SpSuffixRoomLight", component, cci, room);
                    AddExtraSPRoom(HelperFunctions.GetRoomSpName(room, "SpSuffixRoomTemperature"), "ZWave.SpSuffixRoomTemperature", component, cci, room);
                    AddExtraSPRoom(HelperFunctions.GetRoomSpName(room, "SpSuffixRoomThermostat"), "ZWave.SpSuffixRoomThermostat", component, cci, room);
                }

                // Three rows are tried for every scene. Room and section come from the scene's own
                // RoomId.
                foreach (ZWaveScene scen in component._Property_Scenes.Values)
                {
                    AddExtraSPScene(HelperFunctions.GetSceneSpName(scen, "SpSuffixSceneCall"), "ZWave.SpSuffixSceneCall", component, cci, scen);
                    AddExtraSPScene(HelperFunctions.GetSceneSpName(scen, "SpSuffixSceneStop"), "ZWave.SpSuffixSceneStop", component, cci, scen);
                    AddExtraSPScene(HelperFunctions.GetSceneSpName(scen, "SpSuffixSceneState"), "ZWave.SpSuffixSceneState", component, cci, scen);
                }
            }

            // This step runs for every driver. Static rows are therefore always appended after any
            // dynamic rows.
            IEnumerator sps = component.GetSharedProperties();

            // static SPs hinzufügen
            while (sps.MoveNext())
            {
                // The enumerator is not generic, so each element is cast. An element that is not a
                // SharedProperty would throw InvalidCastException here.
                SharedProperty sp = (SharedProperty) sps.Current;
                // Non-static properties are skipped here. They reach the table only through the
                // name lookups in the driver block above.
                if (sp.IsStatic)
                {
                    // Only this call forces the lazy list. If the component has no static
                    // property, lst.Value is never read.
                    string name = GetDisplayName(sp.SPID, lst);
                    // Static rows have no device context, so the text columns hold "n.a." and the
                    // int ZWaveId column holds -1. The array keeps the same eight-column order as
                    // the table.
                    cci.DPs.Rows.Add(new object[] { name, "n.a.", "n.a.", "n.a.", -1, "n.a.", "n.a.", sp.SPID });
                }
            }

            return cci;
        }

       
        /// <summary>
        /// Übersetzt eine SP-ID in den anzuzeigenden Namen
        /// </summary>
        /// <param name="spid">ID</param>
        /// <param name="lst">SP-Liste</param>
        private static string GetDisplayName(SharedPropertyID spid,
                                             Lazy<SharedPropertyInfoList> lst)
        {
            // This text is the result when the list has no entry with a matching SPID.
            string result = "<Not found>";
            // The first access to lst.Value creates the list. Every later call for another static
            // property reuses that same instance, so the list is built once per Create call.
            SharedPropertyInfo spii =
                lst.Value.Find(x => x.SPID == spid);

            if (spii != null)
            {
                result = spii.DisplayName;
            }

            return result;
        }

            

        /// <summary>
        /// Fügt eine SP zur Liste hinzu
        /// </summary>
        /// <param name="sSPName">Name der SP</param>
        /// <param name="action">genutztes Action Plugin (= ResKey)</param>
        /// <param name="component">Komponente</param>
        /// <param name="cci">Ausgabeliste</param>
        /// <param name="chan">Kanal</param>
        private static void AddExtraSPChannelAction(string sSPName, string action, ZWaveComponent component, ConnectionComponentInfo cci, ZWaveDevice chan)
        {
            // A null result means the component has no shared property under this name. No row is
            // added then.
            SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);
            // Room and section are looked up before the null check, so the two scans of the room
            // list run even when no row follows.
            string roomName = GetRoomName(chan.ZWaveAssociatedRoomId, component);
            string sectionName = GetSectionName(chan.ZWaveAssociatedRoomId, component);

            if (sp != null)
            {
                // Unlike AddExtraSPChannel, this keeps the raw internal name in the Name column
                // and the raw action or property string in the SPType column. Neither goes through
                // resource translation.
                cci.DPs.Rows.Add(new object[] { sSPName, chan.Name, sectionName, roomName, chan.ZWaveDeviceId, PDRes.GetString("ZWave.Device"), action, sp.SPID });
            }
        }

        /// <summary>
        /// Finds the section name in two steps: first the room with the given id, then the section
        /// whose SectionId matches that room's SectionId. If either step finds no match, the result
        /// is the localized "ZWave.NotAssigned" text.
        /// </summary>
        private static string GetSectionName(int roomId, ZWaveComponent component)
        {
            string result = PDRes.GetString("ZWave.NotAssigned");
            // The outer loop does not stop at the first matching room. If several rooms share an
            // id, a later one whose section is found overwrites the earlier result. A later one
            // with no matching section keeps the earlier result.
            foreach (ZWaveRoom room in component._Property_Rooms.Values)
            {
                if (room.RoomId == roomId)
                {
                    int sectionId = room.SectionId;
                    // The inner break leaves only the section loop, so the first section with the
                    // matching id gives the name.
                    foreach (ZWaveSection section in component._Property_Sections.Values)
                    {
                        if (section.SectionId == sectionId)
                        {
                            result = section.SectionName;
                            break;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the name of the first room whose RoomId equals roomId, or the localized
        /// "ZWave.NotAssigned" text. Both scans are linear, so every device, action and scene row
        /// walks the room list twice.
        /// </summary>
        private static string GetRoomName(int roomId, ZWaveComponent component)
        {
            string result = PDRes.GetString("ZWave.NotAssigned");
            foreach (ZWaveRoom room in component._Property_Rooms.Values)
            {
                if (room.RoomId == roomId)
                {
                    result = room.RoomName;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Fügt eine SP zur Liste hinzu
        /// </summary>
        /// <param name="sSPName">Name der SP</param>
        /// <param name="suffixResKey">Suffix-ResKey</param>
        /// <param name="component">Komponente</param>
        /// <param name="cci">Ausgabeliste</param>
        /// <param name="chan">Kanal</param>
        private static void AddExtraSPChannel(string sSPName, string suffixResKey, ZWaveComponent component, ConnectionComponentInfo cci, ZWaveDevice chan)
        {
            // Room and section come from the device's associated room id. A device whose room id
            // matches no room shows "not assigned" in both columns.
            string roomName = GetRoomName(chan.ZWaveAssociatedRoomId, component);
            string sectionName = GetSectionName(chan.ZWaveAssociatedRoomId, component);

            SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);

            if (sp != null)
            {
                // The Name column gets the internal name with its last segment replaced by the
                // translated suffix. The type column is the localized device label, the SPType
                // column is the translated suffix, and ZWaveId is the device id.
                cci.DPs.Rows.Add(new object[] { TranslateDynSpName(sSPName, suffixResKey), chan.Name, sectionName, roomName, chan.ZWaveDeviceId, PDRes.GetString("ZWave.Device"), PDRes.GetString(suffixResKey), sp.SPID });
            }
        }

        /// <summary>
        /// Fügt eine SP zur Liste hinzu
        /// </summary>
        /// <param name="sSPName">Name der SP</param>
        /// <param name="suffixResKey">Suffix-ResKey</param>
        /// <param name="component">Komponente</param>
        /// <param name="cci">Ausgabeliste</param>
        /// <param name="room">Raum</param>
        private static void AddExtraSPRoom(string sSPName, string suffixResKey, ZWaveComponent component, ConnectionComponentInfo cci, ZWaveRoom room)
        {
            // The section comes from the room's own id, so its lookup follows the same two steps
            // as for devices.
            string sectionName = GetSectionName(room.RoomId, component);

            SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);

            if (sp != null)
            {
                // The room name is written to both the ZWaveName and Room columns, and RoomId goes
                // into the int ZWaveId column.
                cci.DPs.Rows.Add(new object[] { TranslateDynSpName(sSPName, suffixResKey), room.RoomName, sectionName, room.RoomName, room.RoomId, PDRes.GetString("ZWave.Room"), PDRes.GetString(suffixResKey), sp.SPID });
            }

        }


        /// <summary>
        /// Fügt eine SP zur Liste hinzu
        /// </summary>
        /// <param name="sSPName">Name der SP</param>
        /// <param name="suffixResKey">Suffix-ResKey</param>
        /// <param name="component">Komponente</param>
        /// <param name="cci">Ausgabeliste</param>
        /// <param name="scene">Scene</param>
        private static void AddExtraSPScene(string sSPName, string suffixResKey, ZWaveComponent component, ConnectionComponentInfo cci, ZWaveScene scene)
        {
            // The section and room for a scene both come from its RoomId. A scene without a
            // matching room shows "not assigned".
            string roomName = GetRoomName(scene.RoomId, component);
            string sectionName = GetSectionName(scene.RoomId, component);

            SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);

            if (sp != null)
            {
                // The scene's name and SceneId take the device name and id positions, and the type
                // column holds the localized scene label.
                cci.DPs.Rows.Add(new object[] { TranslateDynSpName(sSPName, suffixResKey), scene.SceneName, sectionName, roomName, scene.SceneId, PDRes.GetString("ZWave.Scene"), PDRes.GetString(suffixResKey), sp.SPID });
            }

        }


        /// <summary>
        /// Fügt zusätzliche Elemente der SP-Liste hinzu
        /// </summary>
        private static void AddExtraSPDriverInfo(string sSPName, string suffixResKey, ZWaveComponent component, ConnectionComponentInfo cci)
        {
            // Gateway rows have no device, room or scene, so they use the same placeholders as
            // static rows: "n.a." and -1.
            SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);

            if (sp != null)
            {
                // The suffix key is translated once. The same text becomes the SPType column and
                // the part after "#" in the Name column.
                string resKey = PDRes.GetString(suffixResKey);
                string resKey2 = PDRes.GetString("ZWave.FibaroInfo") + "#" + resKey;
                string device = PDRes.GetString("ZWave.Gateway");

                // The Name column is the translated info heading, then "#", then the translated
                // suffix, so the UI can show heading and item as one name.
                cci.DPs.Rows.Add(new object[] { PDRes.GetString("ZWave.FibaroInfo") + "#" + resKey, "n.a.", "n.a.", "n.a.", -1, PDRes.GetString("ZWave.Gateway"), resKey, sp.SPID });
            }
        }


        /// <summary>
        /// Fügt zusätzliche Elemente der SP-Liste hinzu
        /// </summary>
        private static void AddExtraSPDriverNetworkInfo(string sSPName, string suffixResKey, ZWaveComponent component, ConnectionComponentInfo cci)
        {
            // Same logic as AddExtraSPDriverInfo. Only the heading resource used before "#" in the
            // Name column differs.
            SharedProperty sp = component.GetSharedPropertyByInternalName(sSPName);

            if (sp != null)
            {
                string resKey = PDRes.GetString(suffixResKey);
                // The network heading is placed before "#" in the Name column. The remaining
                // columns match the gateway info rows.
                cci.DPs.Rows.Add(new object[] { PDRes.GetString("ZWave.FibaroNetworkInfo") + "#" + resKey, "n.a.", "n.a.", "n.a.", -1, PDRes.GetString("ZWave.Gateway"), resKey, sp.SPID });
            }
        }

        /// <summary>
        /// Fügt an das Ende den ResKey-String an
        /// </summary>
        /// <param name="spName">genutzer SP-Name</param>
        /// <param name="resKey">ResKey</param>
        private static string TranslateDynSpName(string spName, string resKey)
        {
            // Keeps everything up to and including the last "#" of spName and replaces the rest
            // with the translated resKey. For example, "A#B#Raw" becomes "A#B#" followed by the
            // translation.
            string result;

            try
            {
                // An ordinal search, so the result does not depend on the current culture. It
                // returns -1 when spName contains no "#".
                int pos = spName.LastIndexOf("#", StringComparison.Ordinal);

                // With pos = -1, Substring(0, -1) throws ArgumentOutOfRangeException. That case
                // reaches the catch below, so a name without "#" comes back unchanged.
                result = spName.Substring(0, pos) + "#";
                result += PDRes.GetString(resKey);
            }
            catch (Exception ex)
            {
                // Any failure is logged, including a null spName or an exception from the resource
                // lookup. The untranslated name is then used, so building the table does not stop.
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
                result = spName;
            }

            return result;
        }
    }
}
