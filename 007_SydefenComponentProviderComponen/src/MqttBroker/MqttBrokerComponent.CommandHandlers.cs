/*
 * Receives shared-property commands and incoming driver data for the MQTT broker component and
 * turns them into broker actions, property outputs or files. Modbus and CYTEZA packets are matched
 * to a configured channel, echoed to that channel's value property, encoded and queued for
 * publishing through HandleDriverConnect. User and ACL lists are imported from files or CSV
 * strings, stored as configuration and pushed to the running broker under a lock on the component.
 * The report and quota handlers do nothing while the broker instance is null. The import paths use
 * null-conditional calls, so configuration is still stored when no broker is running.
 */
using Dart.Snmp;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils.Mqtt;
using Sydefen.Definitions;
using Sydefen.Definitions.MqttBroker;
using Sydefen.Utils.Common;
using Sydefen.Utils.Conversion;
using MQTTnet;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Sydefen.ComponentProvider.Components.MqttBroker
{
    /// <summary>
    /// This component provides a configurable MQTT broker
    /// </summary>
    public partial class MqttBrokerComponent : SydefenComponent, IDataConfigAccess
    {
        /// <summary>
        /// Forwards a Modbus value to MQTT only when it differs from the channel's last decoded
        /// value. There is no timeout resend as in the CYTEZA handler, so an unchanged Modbus value
        /// is never republished.
        /// </summary>
        private void SpDriverConnectModbusRecievedHandler(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                // Any value that is not a driver-connect packet is ignored without a trace.
                DriverConnectNetPacket InputPacket = value as DriverConnectNetPacket;
                if (InputPacket == null)
                {
                    return;
                }

                // The packet name is used unchanged as the key into the Modbus name map, unlike
                // CYTEZA names, which are converted to topics first.
                string ChannelName = InputPacket.Name;

                //search for modbus channel
                if (_mapModbusNameToChannel.ContainsKey(ChannelName))
                {
                    MqttBrokerChannel Channel = _mapModbusNameToChannel[ChannelName];
                    //check modbus value changed switch
                    if (Channel.ValueChanged("DecodedValue", InputPacket.Value))
                    {
                        // Stamps the time of this forward under the Modbus key, separate from the
                        // CYTEZA stamp that the timeout check reads.
                        Channel.SetTimeStamp("ModbusValue");

                        // The property name is built from the channel name, its topic and the
                        // "_Value" suffix. If no property has that name, the local echo is skipped
                        // but the value is still queued for MQTT.
                        string PropertyName = HelperFunctions.GetSpNameFromChannelName(Channel.Name, Channel.Topic, "_Value");

                        SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(PropertyName);
                        if (sp != null)
                        {
                            sp.SendValue(InputPacket.Value);
                        }

                        // The local property is updated before the MQTT queueing, so the echo
                        // happens even if encoding or queueing later fails inside
                        // HandleDriverConnect.
                        HandleDriverConnect(Channel, InputPacket.Value);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are traced and swallowed so a bad packet never propagates back into
                // the code that raised the property event.
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Forwards a CYTEZA value to MQTT when it changed or when the channel's value-change timeout
        /// has run out.
        /// </summary>
        private void SpDriverConnectCytezaRecievedHandler(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                DriverConnectNetPacket InputPacket = value as DriverConnectNetPacket;
                if (InputPacket == null)
                {
                    return;
                }

                // CYTEZA names use dots where topics use slashes, so the name is converted before the
                // lookup in the topic map; a name with no matching topic is ignored.
                string ChannelName = InputPacket.Name.Replace(".", "/");

                //search for cyteza channel value
                if (_mapTopicToChannel.ContainsKey(ChannelName))
                {
                    MqttBrokerChannel Channel = _mapTopicToChannel[ChannelName];
                    //check cyteza value changed switch
                    if (Channel.ValueChanged("DecodedValue", InputPacket.Value) || Channel.ValueChangeTimedOut("CytezaValue", 500))
                    {
                        // An unchanged value passes the check above once the 500 timeout on the
                        // "CytezaValue" stamp has run out. Restamping here restarts that period,
                        // so an unchanged value is resent at most once per period.
                        Channel.SetTimeStamp("CytezaValue");

                        string PropertyName = HelperFunctions.GetSpNameFromChannelName(Channel.Name, Channel.Topic, "_Value");

                        SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(PropertyName);
                        if (sp != null)
                        {
                            sp.SendValue(InputPacket.Value);
                        }

                        HandleDriverConnect(Channel, InputPacket.Value);
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Handle incoming driver connect data and transform modbus or cyteza traffic to mqtt
        /// </summary>
        private void HandleDriverConnect(MqttBrokerChannel channel, object value)
        {
            try
            {
                // Returns when the driver is switched off, or when initialization has finished
                // without creating a broker. Before initialization finishes, a null broker does
                // not stop a value from being queued.
                if (!DriverActivated || (_mqtt == null && _initializationDone))
                {
                    return;
                }

                // A null channel is ignored. Both handlers above always pass a channel found in a
                // map.
                if (channel != null)
                {
                    byte[] byteArray;
                    string payload;

                    // The text payload produced by the encoder is not used here; only the byte
                    // array goes into the process queue.
                    EncodeValue(channel, value, out byteArray, out payload);

                    AddToProcessQueue(channel, byteArray);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Resets the component-wide publish statistics and zeroes every global counter property:
        /// the total plus the current and last minute, hour, day, week, month and year.
        /// </summary>
        private void ResetMessageCounter()
        {
            // The component statistics are kept under the single key "single", which is the key
            // reset here.
            _publishCountStatistics_Component.Reset(true, "single");
            _spOutNumberOfPublishedMessagesTotal.SendValue(0);

            _spOutNumberOfPublishedMessagesCurrentMinute.SendValue(0);
            _spOutNumberOfPublishedMessagesCurrentHour.SendValue(0);
            _spOutNumberOfPublishedMessagesCurrentDay.SendValue(0);
            _spOutNumberOfPublishedMessagesCurrentWeek.SendValue(0);
            _spOutNumberOfPublishedMessagesCurrentMonth.SendValue(0);
            _spOutNumberOfPublishedMessagesCurrentYear.SendValue(0);

            _spOutNumberOfPublishedMessagesLastMinute.SendValue(0);
            _spOutNumberOfPublishedMessagesLastHour.SendValue(0);
            _spOutNumberOfPublishedMessagesLastDay.SendValue(0);
            _spOutNumberOfPublishedMessagesLastWeek.SendValue(0);
            _spOutNumberOfPublishedMessagesLastMonth.SendValue(0);
            _spOutNumberOfPublishedMessagesLastYear.SendValue(0);
        }

        /// <summary>
        /// Resets one client's publish statistics and zeroes its dynamic counter properties. Only
        /// the total and the minute, hour and day counters are zeroed here, because those are the
        /// only per-client properties looked up.
        /// </summary>
        private void ResetMessageCounterPerClient(string client, bool store = true)
        {
            // The lock keeps this reset from running at the same time as other code that locks the
            // same statistics object. If the reset fails, it is only logged, and the property
            // zeroing below still runs.
            lock (_publishCountStatistics_Clients)
            {
                try
                {
                    _publishCountStatistics_Clients.Reset(store, client);
                }
                catch (Exception)
                {
                    PrintMessageToDebugSp($"Exception resetting statistics for client {client}", true, false, 1);
                }
            }

            SharedProperty Property;

            // Per-client properties are found by a name derived from the client id. A client
            // without such a property is skipped instead of failing.
            Property = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameForClient(client, "_dynNumberOfPublishedMessagesCurrentMinute"));
            if (Property != null)
            {
                Property.SendValue(0);
            }

            Property = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameForClient(client, "_dynNumberOfPublishedMessagesCurrentHour"));
            if (Property != null)
            {
                Property.SendValue(0);
            }

            Property = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameForClient(client, "_dynNumberOfPublishedMessagesCurrentDay"));
            if (Property != null)
            {
                Property.SendValue(0);
            }

            Property = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameForClient(client, "_dynNumberOfPublishedMessagesTotal"));
            if (Property != null)
            {
                Property.SendValue(0);
            }

            Property = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameForClient(client, "_dynNumberOfPublishedMessagesLastMinute"));
            if (Property != null)
            {
                Property.SendValue(0);
            }

            Property = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameForClient(client, "_dynNumberOfPublishedMessagesLastHour"));
            if (Property != null)
            {
                Property.SendValue(0);
            }

            Property = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameForClient(client, "_dynNumberOfPublishedMessagesLastDay"));
            if (Property != null)
            {
                Property.SendValue(0);
            }
        }

        /// <summary>
        /// Does the same as the per-client reset, but for a user's statistics and user-derived
        /// property names. The store flag is passed through to the statistics reset unchanged.
        /// </summary>
        private void ResetMessageCounterPerUser(string user, bool store = true)
        {
            lock (_publishCountStatistics_Users)
            {
                try
                {
                    _publishCountStatistics_Users.Reset(store, user);
                }
                catch (Exception)
                {
                    PrintMessageToDebugSp($"Exception resetting statistics for user {user}", true, false, 1);
                }
            }

            SharedProperty Property;

            Property = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameForUser(user, "_dynNumberOfPublishedMessagesCurrentMinute"));
            if (Property != null)
            {
                Property.SendValue(0);
            }

            Property = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameForUser(user, "_dynNumberOfPublishedMessagesCurrentHour"));
            if (Property != null)
            {
                Property.SendValue(0);
            }

            Property = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameForUser(user, "_dynNumberOfPublishedMessagesCurrentDay"));
            if (Property != null)
            {
                Property.SendValue(0);
            }

            Property = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameForUser(user, "_dynNumberOfPublishedMessagesTotal"));
            if (Property != null)
            {
                Property.SendValue(0);
            }

            Property = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameForUser(user, "_dynNumberOfPublishedMessagesLastMinute"));
            if (Property != null)
            {
                Property.SendValue(0);
            }

            Property = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameForUser(user, "_dynNumberOfPublishedMessagesLastHour"));
            if (Property != null)
            {
                Property.SendValue(0);
            }

            Property = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameForUser(user, "_dynNumberOfPublishedMessagesLastDay"));
            if (Property != null)
            {
                Property.SendValue(0);
            }
        }

        /// <summary>
        /// Replaces the whole user list with the users parsed from the given lines rather than
        /// merging them. The importer's error count is collected but not acted on here.
        /// </summary>
        private void ImportUser(List<string> lines)
        {
            MqttUserList users = new MqttUserList();
            int errorCounter = 0;
            HelperFunctions.ImportAndAddUsersToList(lines, users, ref errorCounter, false);

            _Property_Users = users;
            // The ACL is pointed at the new user list so that its user references match the
            // imported users.
            _Property_ClientAccessControlList.Users = _Property_Users;
            // The list is persisted under the "Users" key before the broker is updated, so the
            // import survives even when no broker is running.
            ConfigValuesStore("Users", _Property_Users);
            Dictionary<string, MqttUser> UserList = GetUsers(users);

            // Locking the component serializes this broker update with other code that locks on
            // the component instance. When the broker is null, only the stored configuration
            // changes.
            lock (this)
            {
                _mqtt?.UpdateUserList(UserList);
            }
        }

        /// <summary>
        /// Produces semicolon-separated lines of the current users, with the header requested from
        /// the helper.
        /// </summary>
        private List<string> ExportUser(bool addHeader)
        {
            List<string> lines = HelperFunctions.ExportUser(_Property_Users, true, ";");
            return lines;
        }

        /// <summary>
        /// Replaces the whole ACL with the entries parsed from the lines. The current user list is
        /// attached again because the new ACL object starts without one.
        /// </summary>
        private void ImportAcl(List<string> lines)
        {
            MqttClientAccessControlChannelList ACL = new MqttClientAccessControlChannelList();
            int errorCounter = 0;
            HelperFunctions.ImportAndAddAclToList(lines, ACL, ref errorCounter, false);

            _Property_ClientAccessControlList = ACL;
            _Property_ClientAccessControlList.Users = _Property_Users;
            ConfigValuesStore("ClientAccessControl", _Property_ClientAccessControlList);
            // Subscribe and publish restrictions are derived from the new ACL and handed to the
            // running broker together in one call.
            Dictionary<string, List<string>> SubscribeRestrictions = GetSubscripeRestrictions(_Property_ClientAccessControlList);
            Dictionary<string, List<string>> PublishRestrictions = GetPublishRestrictions(_Property_ClientAccessControlList);

            lock (this)
            {
                _mqtt?.UpdateAcl(SubscribeRestrictions, PublishRestrictions);
            }
        }

        /// <summary>
        /// Produces semicolon-separated lines of the current ACL, with the header requested from
        /// the helper.
        /// </summary>
        private List<string> ExportAcl(bool addHeader)
        {
            List<string> lines = HelperFunctions.ExportAcl(_Property_ClientAccessControlList, true, ";");
            return lines;
        }

        /// <summary>
        /// Imports users from a file path. A relative path is resolved by File.Exists against the
        /// process working directory, and a missing file is ignored silently. Read or parse errors
        /// are written to the debug property.
        /// </summary>
        private void SPHandler_ImportUserFile(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsString(value))
            {
                string path = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                if (File.Exists(path))
                {
                    try
                    {
                        List<string> lines = File.ReadAllLines(path).ToList();
                        ImportUser(lines);

                    }
                    catch (Exception ex)
                    {
                        PrintMessageToDebugSp($"Exception during user import: {ex.Message}", true, false, 1);
                    }
                }
            }
        }

        private void SPHandler_ImportUserCsv(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsString(value))
            {
                string csvString = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));
                // Windows line endings are turned into plain newlines before splitting, so both
                // CRLF and LF text split into the same lines. A trailing newline leaves an empty
                // last line, which is passed to the importer.
                List<string> lines = csvString.Replace("\r\n", "\n").Split('\n').ToList();
                ImportUser(lines);
            }
        }

        private void SPHandler_ExportUserFile(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsString(value))
            {
                string path = (string)SydefenValueConverter.ConvertToStringDotNetType(value);

                List<string> lines = ExportUser(true);

                try
                {
                    if (!Path.IsPathRooted(path))
                    {
                        path = LoadedSolutionProperties.Singleton.ProjectPath + "\\Export\\" + path;
                    }
                    File.WriteAllLines(path, lines);
                }
                catch (Exception ex)
                {
                    PrintMessageToDebugSp($"Error during export of user data: {ex.Message}", true, false, 1);
                }
            }
        }

        /// <summary>
        /// The value is ignored: any write to this property sends the full user export, joined with
        /// the platform newline.
        /// </summary>
        private void SPHandler_ExportUserCsv(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            List<string> lines = ExportUser(true);
            _spOutExportUserCsv.SendValue(string.Join(Environment.NewLine, lines));
        }

        /// <summary>
        /// Imports the ACL from a file path. It follows the same rules as the user file import: a
        /// missing file is ignored and errors are logged.
        /// </summary>
        private void SPHandler_ImportAclFile(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsString(value))
            {
                string path = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                if (File.Exists(path))
                {
                    try
                    {
                        List<string> lines = File.ReadAllLines(path).ToList();
                        ImportAcl(lines);

                    }
                    catch (Exception ex)
                    {
                        PrintMessageToDebugSp($"Exception during ACL import: {ex.Message}", true, false, 1);
                    }
                }
            }
        }

        private void SPHandler_ExportAclFile(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsString(value))
            {
                string path = (string)SydefenValueConverter.ConvertToStringDotNetType(value);

                List<string> lines = ExportAcl(true);

                try
                {
                    // A relative path is resolved under the project's Export folder, as in the
                    // user export.
                    if (!Path.IsPathRooted(path))
                    {
                        path = LoadedSolutionProperties.Singleton.ProjectPath + "\\Export\\" + path;
                    }
                    File.WriteAllLines(path, lines);
                }
                catch (Exception ex)
                {
                    PrintMessageToDebugSp($"Error during export of acl data: {ex.Message}", true, false, 1);
                }
            }
        }

        private void SPHandler_ImportAclCsv(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsString(value))
            {
                string csvString = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));
                // Line endings are normalized the same way as in the user CSV import.
                List<string> lines = csvString.Replace("\r\n", "\n").Split('\n').ToList();
                ImportAcl(lines);
            }
        }

        /// <summary>
        /// The value is ignored: any trigger sends the full ACL export as one string.
        /// </summary>
        private void SPHandler_ExportAclCsv(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            List<string> lines = ExportAcl(true);
            _spOutExportAclCsv.SendValue(string.Join(Environment.NewLine, lines));
        }

        /// <summary>
        /// Handler to trigger the debug output chat window with a list of active client connections
        /// </summary>
        /// <param name="value"></param>
        /// <param name="timestamp"></param>
        /// <param name="sharedProperty"></param>
        private void SPHandler_PrintClientList(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_mqtt == null)
            {
                return;
            }
            // The chosen mode is recorded in a field before the list is built.
            extendedClientList = false;
            PrintClientList(false);
        }

        private void SPHandler_PrintClientListExtended(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_mqtt == null)
            {
                return;
            }
            extendedClientList = true;
            PrintClientList(true);
        }

        private void PrintClientList(bool extended)
        {
            string output = "";

            // The client keys are copied and sorted under a lock on the dictionary the broker
            // returns. If that copy fails, the list stays empty and an empty string is sent.
            Dictionary<string, List<string>> clientSubscriptions = _mqtt.GetClientSubscriptions();
            List<string> clientList = new List<string>();
            lock (clientSubscriptions)
            {
                try
                {
                    clientList = clientSubscriptions.Keys.ToList();
                    clientList.Sort();
                }
                catch
                {
                }
            }

            // Plain mode writes one client id per CRLF line. In extended mode each line is the id
            // followed by its subscriptions, each ending in a semicolon; for example, client "c1"
            // with "a/b" and "c" gives "c1;a/b;c;".
            if (!extended)
            {
                foreach (string item in clientList)
                {
                    output += item + "\r\n";
                }
            }
            else
            {
                foreach (string item in clientList)
                {
                    output += item + ";";

                    // Subscriptions are read outside the lock, using client ids taken from the
                    // snapshot above.
                    foreach (string sub in clientSubscriptions[item])
                    {
                        output += sub + ";";
                    }
                    output += "\r\n";
                }

            }

            _spOutClientList.SendValue(output);
        }

        private void SPHandler_PrintUserStats(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_mqtt == null)
            {
                return;
            }
            PrintUserList(false, false);
        }

        private void SPHandler_PrintUserStatsExtended(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_mqtt == null)
            {
                return;
            }
            bool export = false;
            // This handler serves both the show and export properties. The text goes to a file
            // only when the trigger came from the export property.
            if (sharedProperty.Equals(_spInExportExtendedUserStats))
            {
                export = true;
            }

            PrintUserList(true, export);
        }

        private void PrintUserList(bool extended, bool export)
        {
            // Returns a map from each user to its topics, with a message count per topic.
            Dictionary<string, Dictionary<string, int>> userTopics = _mqtt.GetUserTopics();
            List<string> userList = new List<string>();
            lock (userTopics)
            {
                try
                {
                    userList = userTopics.Keys.ToList();
                    userList.Sort();
                }
                catch
                {
                }
            }

            StringBuilder sb = null;

            if (!extended)
            {
                // The summary has a header row and then one "user;count" row per user; for
                // example, a user "u1" with three known topics gives "u1;3".
                sb = new StringBuilder("User;NumberOfTopics\r\n");
                foreach (var user in userTopics.Keys)
                {
                    sb.AppendLine($"{user};{userTopics[user].Count}");
                }
            }
            else
            {
                // The extended text has one block per user, listing each topic as "topic ->
                // messages".
                sb = new StringBuilder("Known topics (as well as the number of messages per topic) grouped by users\r\n");
                foreach (var user in userTopics.Keys)
                {
                    sb.AppendLine("\r\nTopics (and number of messages per topic) of user <" + user + ">:");
                    foreach (var topic in userTopics[user].Keys)
                    {
                        sb.AppendLine($"{topic} -> {userTopics[user][topic]}");
                    }
                }
            }

            if (sb != null)
            {
                if (!extended)
                {
                    _spOutUserStats.SendValue(sb.ToString());
                }
                else
                {
                    if (!export)
                    {
                        _spOutExtendedUserStats.SendValue(sb.ToString());
                    }
                    else
                    {
                        // The file name includes the component name and its AutoIncrementID, so
                        // each instance writes its own file and overwrites its previous export.
                        string myPath = Sydefen.Definitions.Paths.PathDef.CommonAppDataExportPath + $"\\mqtt_broker_published_topics_{Name}-({AutoIncrementID}).txt";

                        if (!Directory.Exists(Sydefen.Definitions.Paths.PathDef.CommonAppDataExportPath))
                        {
                            Directory.CreateDirectory(Sydefen.Definitions.Paths.PathDef.CommonAppDataExportPath);
                        }
                        File.WriteAllText(myPath, sb.ToString());
                        PrintMessageToDebugSp($"Exported known published topics to {myPath}", false, false, 1);
                    }
                }
            }
        }

        private void SPHandler_ExportSubscriptions(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_mqtt == null)
            {
                return;
            }
            // One map gives each user's client ids and the other gives each client's
            // subscriptions. They are joined below to group subscriptions by user.
            Dictionary<string, List<string>> userClients = _mqtt.GetUserClients();
            Dictionary<string, List<string>> clientSubscriptions = _mqtt.GetClientSubscriptions();

            List<string> allDifferentTopics = new List<string>();

            StringBuilder sb = new StringBuilder("Subscribed topics grouped by users.\r\n");

            lock (clientSubscriptions)
            {
                try
                {
                    // Each user's section lists a topic only once, even if several of the user's
                    // clients subscribe to it. A second list collects every distinct topic across
                    // all users. For example, clients c1 {a,b} and c2 {b,c} of one user give the
                    // section a, b, c. An error stops the loop silently, and the partial text is
                    // still written.
                    foreach (string user in userClients.Keys)
                    {
                        List<string> userTopics = new List<string>();

                        sb.AppendLine("\r\n\r\nSubscibed topics for user " + user);
                        foreach (string client in clientSubscriptions.Keys)
                        {
                            if (userClients[user].Contains(client))
                            {
                                foreach (string item in clientSubscriptions[client])
                                {
                                    if (!allDifferentTopics.Contains(item))
                                    {
                                        allDifferentTopics.Add(item);
                                    }
                                    if (!userTopics.Contains(item))
                                    {
                                        userTopics.Add(item);
                                        sb.AppendLine(item);
                                    }
                                }
                            }
                        }
                    }
                }
                catch
                {
                }
            }

            // Two files are written: the grouped text and the distinct topics, one per line. Any
            // file error is swallowed without a message.
            try
            {
                if (!Directory.Exists(Sydefen.Definitions.Paths.PathDef.CommonAppDataExportPath))
                {
                    Directory.CreateDirectory(Sydefen.Definitions.Paths.PathDef.CommonAppDataExportPath);
                }

                var myPath = Sydefen.Definitions.Paths.PathDef.CommonAppDataExportPath + $"\\mqtt_broker_subscribed_topics_by_user_{Name}-({AutoIncrementID}).txt";
                File.WriteAllText(myPath, sb.ToString());
                PrintMessageToDebugSp($"Exported subscriptions (by user) to {myPath}", false, false, 1);

                myPath = Sydefen.Definitions.Paths.PathDef.CommonAppDataExportPath + $"\\mqtt_broker_subscribed_topics_all_{Name}-({AutoIncrementID}).txt";
                File.WriteAllLines(myPath, allDifferentTopics);
                PrintMessageToDebugSp($"Exported subscriptions (all different) to {myPath}", false, false, 1);
            }
            catch
            {
            }
        }

        /// <summary>
        /// A boolean turns verbosity on or off. Turning it on raises the level to at least 1 and
        /// keeps any higher level. A number sets the level directly, and only 0 disables verbosity;
        /// for example, 3 enables it at level 3. Any other value type changes nothing, but the
        /// status message is still printed.
        /// </summary>
        private void SPHandler_DebugVerbose(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                Verbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if (Verbose && VerboseLevel < 1)
                {
                    VerboseLevel = 1;
                }
            }
            else if (SydefenValueChecker.IsNumeric(value))
            {
                int level = Convert.ToInt32(SydefenValueConverter.ConvertToInt32(value));
                if (level == 0)
                {
                    Verbose = false;
                }
                else
                {
                    Verbose = true;
                }

                VerboseLevel = level;
            }

            if (!Verbose)
            {
                PrintMessageToDebugSp("Disable verbose debug output", false, false, 1);
            }
            else
            {
                PrintMessageToDebugSp($"Enable verbose debug output with level {VerboseLevel}", false, false, 1);
            }
        }

        /// <summary>
        /// Starting or stopping the broker runs on a background task so the handler returns at
        /// once. The flag is set right away, before that task has necessarily finished.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool on = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                // Only a real state change starts work, so sending true twice starts the broker
                // once. Values that are not boolean are ignored.
                if (on && !DriverActivated)
                {
                    Task.Factory.StartNew(() =>
                    {
                        InitMqttBroker();
                    });
                }
                else if (!on && DriverActivated)
                {
                    Task.Factory.StartNew(() =>
                    {
                        CleanUp();
                    });
                }
                DriverActivated = on;
            }
        }

        private void SPHandler_SelectedTopicForPlotting(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsString(value))
            {
                // The selected topic is remembered and its plot data is sent immediately.
                SelectedTopicToPlot = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
                CreatePlotDataForTopic(SelectedTopicToPlot);
            }
        }

        /// <summary>
        /// Sends the stored samples of one topic as CRLF-separated "timestamp;value" lines, with
        /// timestamps to the millisecond. Nothing is sent for an unknown topic, and errors are
        /// swallowed.
        /// </summary>
        private void CreatePlotDataForTopic(string topic)
        {
            lock (PlotterData)
            {
                try
                {
                    if (PlotterData.ContainsKey(topic))
                    {
                        List<string> lines = new List<string>();
                        foreach (var item in PlotterData[topic])
                        {
                            lines.Add($"{item.Key.ToString("yyyy-MM-dd HH:mm:ss.fff")};{item.Value}");
                        }

                        // The null-conditional call skips sending when the output property does
                        // not exist.
                        _spOutPlotData?.SendValue(string.Join("\r\n", lines));
                    }
                }
                catch
                {
                }
            }
        }

        private void SPHandler_ResetUserQuotas(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            if (_mqtt != null)
            {
                // Quotas and known topics are reset together on the running broker. Nothing
                // happens while no broker exists.
                _mqtt.ResetUserQuotas(false);
                _mqtt.ResetKnownTopics(false);
            }
        }
    }
}
