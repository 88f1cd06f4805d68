using System;
using System.Collections.Generic;
using System.Linq;

namespace Sydefen.Definitions.MqttBroker
{
    /// <summary>
    /// Names of the data points of the MQTT broker's channels, clients and users.
    /// </summary>
    public static class HelperFunctions
    {
        /// <summary>
        /// A data point of a channel: its topic ("#" for "/"), the name in brackets when it has
        /// one, and the suffix ("a/b", "x", "_Value" gives "a#b (x)_Value").
        /// </summary>
        public static string GetSpNameFromChannelName(string name, string topic, string suffix)
        {
            return MqttCommon.HelperFunctions.GetSpNameFromChannelName(name, topic, suffix);
        }

        /// <summary>
        /// The data point of a field of the channel's payload profile (the field's path).
        /// </summary>
        public static string GetSpNameFromDeviceField(this MqttBrokerChannel channel, string fieldPath)
        {
            return MqttCommon.HelperFunctions.GetSpNameFromDeviceField(channel, fieldPath);
        }

        /// <summary>
        /// A data point of a client (its ID) with the suffix.
        /// </summary>
        public static string GetSpNameForClient(this string clientName, string suffix)
        {
            return "Client_" + clientName + suffix;
        }

        /// <summary>
        /// A data point of a user with the suffix.
        /// </summary>
        public static string GetSpNameForUser(this string userName, string suffix)
        {
            return "User_" + userName + suffix;
        }

        /// <summary>
        /// Whether the topic (or topic filter) falls under the filter: level by level, "+" in the
        /// filter stands for one level, "#" for the rest ("a/#" also takes "a"); by default without
        /// regard to case.
        /// </summary>
        public static bool TopicMatch(string filter, string topic, bool ignoreCase = true)
        {
            if (filter == null || topic == null)
            {
                return false;
            }
            StringComparison comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            string[] filterLevels = filter.Split('/');
            string[] topicLevels = topic.Split('/');
            for (int i = 0; i < filterLevels.Length; i++)
            {
                if (filterLevels[i] == "#")
                {
                    return true;
                }
                if (i >= topicLevels.Length)
                {
                    return false;
                }
                if (filterLevels[i] != "+" && !string.Equals(filterLevels[i], topicLevels[i], comparison))
                {
                    return false;
                }
            }
            return filterLevels.Length == topicLevels.Length;
        }

        #region Import and export
        private const string CSV_SEPARATOR = ";";

        /// <summary>
        /// The users as lines "Name;Password;AllowAnyClient;Clients;Quota;MaxTopics;TopicBase",
        /// the first line naming the columns when header is set.
        /// </summary>
        public static List<string> ExportUser(MqttUserList users, bool header, string separator)
        {
            List<string> lines = new List<string>();
            if (header)
            {
                lines.Add(string.Join(separator, "Name", "Password", "AllowAnyClient", "Clients", "Quota", "MaxTopics", "TopicBase"));
            }
            foreach (MqttUser user in users.Values)
            {
                lines.Add(string.Join(separator, user.Name, user.Password, user.AllowAnyClient, user.Clients, user.Quota, user.MaxTopics, user.TopicBase));
            }
            return lines;
        }

        /// <summary>
        /// Adds the users of the lines ExportUser writes (with ";" between the columns; a header
        /// line and empty lines are skipped) under new IDs. A line that cannot be read, or a user
        /// already in the list when replaceExisting is not set, counts as an error.
        /// </summary>
        public static void ImportAndAddUsersToList(List<string> lines, MqttUserList users, ref int errorCounter, bool replaceExisting)
        {
            int nextId = users.Values.Select(u => u.ID).DefaultIfEmpty(0).Max() + 1;
            foreach (string line in lines)
            {
                string[] fields = line.Split(new[] { CSV_SEPARATOR }, StringSplitOptions.None);
                if (line.Trim().Length == 0 || fields[0] == "Name")
                {
                    continue;
                }
                MqttUser user = new MqttUser();
                bool allowAny;
                int quota = -1;
                int maxTopics = -1;
                if (fields.Length < 2 || fields[0].Trim().Length == 0
                    || (fields.Length > 2 && !bool.TryParse(fields[2], out allowAny))
                    || (fields.Length > 4 && !int.TryParse(fields[4], out quota))
                    || (fields.Length > 5 && !int.TryParse(fields[5], out maxTopics)))
                {
                    errorCounter++;
                    continue;
                }
                user.Name = fields[0].Trim();
                user.Password = fields[1];
                user.AllowAnyClient = fields.Length <= 2 || bool.Parse(fields[2]);
                user.Clients = fields.Length > 3 ? fields[3] : string.Empty;
                user.Quota = quota;
                user.MaxTopics = maxTopics;
                user.TopicBase = fields.Length > 6 ? fields[6] : string.Empty;
                MqttUser existing = users.Values.FirstOrDefault(u => u.Name == user.Name);
                if (existing != null)
                {
                    if (!replaceExisting)
                    {
                        errorCounter++;
                        continue;
                    }
                    user.ID = existing.ID;
                    users[existing.ID.ToString()] = user;
                    continue;
                }
                user.ID = nextId++;
                users.Add(user.ID.ToString(), user);
            }
        }

        /// <summary>
        /// The access rules as lines "Topic;UsersPublishAllowed;UsersSubscribeAllowed", the first
        /// line naming the columns when header is set.
        /// </summary>
        public static List<string> ExportAcl(MqttClientAccessControlChannelList acl, bool header, string separator)
        {
            List<string> lines = new List<string>();
            if (header)
            {
                lines.Add(string.Join(separator, "Topic", "UsersPublishAllowed", "UsersSubscribeAllowed"));
            }
            foreach (MqttClientAccessControlChannel rule in acl.Values)
            {
                lines.Add(string.Join(separator, rule.Name, rule.UsersPublishAllowed, rule.UsersSubscribeAllowed));
            }
            return lines;
        }

        /// <summary>
        /// Adds the access rules of the lines ExportAcl writes (";" between the columns; a header
        /// line and empty lines are skipped) under new IDs. A line without the three columns, or a
        /// topic already in the list when replaceExisting is not set, counts as an error.
        /// </summary>
        public static void ImportAndAddAclToList(List<string> lines, MqttClientAccessControlChannelList acl, ref int errorCounter, bool replaceExisting)
        {
            int nextId = acl.Values.Select(a => a.ID).DefaultIfEmpty(0).Max() + 1;
            foreach (string line in lines)
            {
                string[] fields = line.Split(new[] { CSV_SEPARATOR }, StringSplitOptions.None);
                if (line.Trim().Length == 0 || fields[0] == "Topic")
                {
                    continue;
                }
                if (fields.Length < 3 || fields[0].Trim().Length == 0)
                {
                    errorCounter++;
                    continue;
                }
                MqttClientAccessControlChannel rule = new MqttClientAccessControlChannel();
                rule.Name = fields[0].Trim();
                rule.UsersPublishAllowed = fields[1];
                rule.UsersSubscribeAllowed = fields[2];
                MqttClientAccessControlChannel existing = acl.Values.FirstOrDefault(a => a.Name == rule.Name);
                if (existing != null)
                {
                    if (!replaceExisting)
                    {
                        errorCounter++;
                        continue;
                    }
                    rule.ID = existing.ID;
                    acl[existing.ID.ToString()] = rule;
                    continue;
                }
                rule.ID = nextId++;
                acl.Add(rule.ID.ToString(), rule);
            }
        }
        #endregion Import and export
    }
}
