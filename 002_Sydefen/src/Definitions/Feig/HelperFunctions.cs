using System;
using System.Collections.Generic;
using System.Linq;

namespace Sydefen.Definitions.Feig
{
    /// <summary>
    /// Names of the FEIG readers' shared properties, and the users' text file: one user a line,
    /// "name;card ID or PIN;user number;readers;groups;restricted to the calendars" (readers by name
    /// or address and groups by name or ID, each comma separated; "#" starts a comment); the runtime store
    /// keeps the user's unique ID as a seventh field.
    /// </summary>
    public static class HelperFunctions
    {
        public const string UserFileHeader = "# Name;CardIdOrPin;UserId;Readers;Groups;RestrictAccess";

        /// <summary>
        /// A reader's shared property: its name, its address in brackets, "#" and the suffix (the
        /// display text's resource key).
        /// </summary>
        public static string GetScannerSpNameFromChannelName(string name, string address, string suffix)
        {
            return name + " (" + address + ")#" + suffix;
        }

        /// <summary>
        /// The users of the text lines, by their card ID or PIN (upper case). A user keeps the unique
        /// ID the map gives for its name (else the runtime store's, else a new one). Lines that cannot
        /// be read (too few fields, no number, a group no list holds, a card given twice) are
        /// returned in errorLines.
        /// </summary>
        public static Dictionary<string, UserData> ImpoprtUser(List<string> lines, bool runtimeDb, Dictionary<string, string> guidMap, GroupList groups, out List<string> errorLines)
        {
            Dictionary<string, UserData> users = new Dictionary<string, UserData>();
            errorLines = new List<string>();
            foreach (string line in lines)
            {
                int comment = line.IndexOf('#');
                string clean = (comment < 0 ? line : line.Substring(0, comment)).Trim();
                if (clean.Length == 0)
                {
                    continue;
                }
                string[] parts = clean.Split(';');
                UserData user = new UserData();
                bool restrict = false;
                if (parts.Length < 5 || !int.TryParse(parts[2].Trim(), out user.UserId)
                    || (parts.Length > 5 && parts[5].Trim().Length > 0 && !bool.TryParse(parts[5].Trim(), out restrict)))
                {
                    errorLines.Add(line);
                    continue;
                }
                user.Name = parts[0].Trim();
                user.UniqueCardId = parts[1].Trim().ToUpper();
                user.RestrictAccess = restrict;
                user.AllowedReaderAdresses.AddRange(Split(parts[3]));
                bool groupsKnown = true;
                foreach (string groupName in Split(parts[4]))
                {
                    Group group = groups == null ? null : groups.Values.FirstOrDefault(g => g.Name == groupName || g.ID.ToString() == groupName);
                    groupsKnown &= group != null;
                    if (group != null)
                    {
                        user.Groups.Add(group.ID.ToString());
                    }
                }
                Guid guid;
                string mapped;
                if (guidMap != null && guidMap.TryGetValue(user.Name, out mapped) && Guid.TryParse(mapped, out guid))
                {
                    user.guid = guid;
                }
                else if (runtimeDb && parts.Length > 6 && Guid.TryParse(parts[6].Trim(), out guid))
                {
                    user.guid = guid;
                }
                if (!groupsKnown || user.UniqueCardId.Length == 0 || users.ContainsKey(user.UniqueCardId))
                {
                    errorLines.Add(line);
                    continue;
                }
                users.Add(user.UniqueCardId, user);
            }
            return users;
        }

        /// <summary>
        /// The users as text lines (the file's format), with the header comment first when asked and
        /// the unique ID as seventh field when asked. Groups are written by their IDs (which the import reads as well).
        /// </summary>
        public static List<string> ExportUsers(Dictionary<string, UserData> users, bool withHeader, bool withGuid)
        {
            List<string> lines = new List<string>();
            if (withHeader)
            {
                lines.Add(UserFileHeader + (withGuid ? ";Guid" : string.Empty));
            }
            foreach (UserData user in users.Values)
            {
                string line = string.Join(";", user.Name, user.UniqueCardId, user.UserId, string.Join(",", user.AllowedReaderAdresses),
                    string.Join(",", user.Groups.Where(g => !Guid.TryParse(g, out _))), user.RestrictAccess ? "true" : "false");
                lines.Add(withGuid ? line + ";" + user.guid : line);
            }
            return lines;
        }

        private static IEnumerable<string> Split(string list)
        {
            return list.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0);
        }
    }
}
