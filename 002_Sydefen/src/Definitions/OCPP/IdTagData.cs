using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Sydefen.Definitions.Common;

namespace Sydefen.Definitions.OCPP
{
    /// <summary>
    /// A user (ID tag) as the charging components use it at run time, made from the users'
    /// channel list (GenerateIdTagData): the settings of the tag and what an authorization found
    /// (accepted locally, the account it belongs to, the error text).
    /// </summary>
    [Serializable]
    public class IdTagData
    {
        public Guid guid { get; set; } = Guid.NewGuid();

        public string IdTag { get; set; } = "";

        public string Name { get; set; } = "";

        /// <summary>
        /// Expiry of the tag; null: it does not expire.
        /// </summary>
        public DateTime? ExpirationDate { get; set; }

        public bool RestrictAccessToSpecificChargingPoints { get; set; }

        public List<string> AllowedChargingPoints { get; set; } = new List<string>();

        public bool RestrictAccessByCalendar { get; set; }

        public string MailAddresses { get; set; } = "";

        public bool SendAfterTransaction { get; set; }

        public bool SendMonthly { get; set; }

        public int Priority { get; set; } = 1;

        public double MinCurrent { get; set; } = 6;

        public double MaxCurrent { get; set; } = 32;

        public bool PvOnly { get; set; }

        /// <summary>
        /// The tag was accepted by the local list (not by a backend).
        /// </summary>
        public bool LocalAcceptStatum { get; set; }

        /// <summary>
        /// The tag of the account the tag belongs to (its parent ID tag).
        /// </summary>
        public string AccountNumber { get; set; } = "";

        public string AuthErrorMessage { get; set; } = "";

        public IdTagData Copy()
        {
            IdTagData copy = (IdTagData)MemberwiseClone();
            copy.AllowedChargingPoints = new List<string>(AllowedChargingPoints ?? new List<string>());
            return copy;
        }

        /// <summary>
        /// The users of the list by their ID tag (a tag given twice: the first).
        /// </summary>
        public static Dictionary<string, IdTagData> GenerateIdTagData(IdTagChannelList users)
        {
            Dictionary<string, IdTagData> result = new Dictionary<string, IdTagData>();
            if (users == null)
            {
                return result;
            }
            foreach (IdTagChannel user in users.Values)
            {
                if (user.IdTag == null || result.ContainsKey(user.IdTag))
                {
                    continue;
                }
                result.Add(user.IdTag, new IdTagData()
                {
                    guid = user.Guid,
                    IdTag = user.IdTag,
                    Name = user.Name,
                    ExpirationDate = user.ExpirationDate,
                    RestrictAccessToSpecificChargingPoints = user.RestrictAccessToSpecificChargingPoints,
                    AllowedChargingPoints = new List<string>(user.AllowedChargingPoints ?? new List<string>()),
                    RestrictAccessByCalendar = user.RestrictAccessByCalendar,
                    MailAddresses = user.MailAddresses,
                    SendAfterTransaction = user.SendAfterTransaction,
                    SendMonthly = user.SendMonthly,
                    Priority = user.Priority,
                    MinCurrent = user.MinCurrent,
                    MaxCurrent = user.MaxCurrent,
                    PvOnly = user.PvOnly,
                });
            }
            return result;
        }
    
        #region CSV

        private const string CsvHeader = "IdTag;Name;ExpirationDate;RestrictAccessToSpecificChargingPoints;AllowedChargingPoints;RestrictAccessByCalendar;MailAddresses;SendAfterTransaction;SendMonthly;Priority;MinCurrent;MaxCurrent;PvOnly";

        /// <summary>
        /// The users as CSV lines (';' separated, the allowed charge points by ','; numbers and
        /// dates invariant), with the header line first when withHeader is set and each user's
        /// GUID as the last column when withGuid is set, so ImportCsvLines reads them back alike.
        /// </summary>
        public static List<string> GetCsvLines(Dictionary<string, IdTagData> idTags, bool withHeader = true, bool withGuid = false)
        {
            List<string> lines = new List<string>();
            if (withHeader)
            {
                lines.Add(CsvHeader + (withGuid ? ";Guid" : ""));
            }
            if (idTags == null)
            {
                return lines;
            }
            foreach (IdTagData tag in idTags.Values)
            {
                string line = string.Join(";", tag.IdTag, tag.Name,
                    tag.ExpirationDate.HasValue ? tag.ExpirationDate.Value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) : "",
                    tag.RestrictAccessToSpecificChargingPoints, string.Join(",", tag.AllowedChargingPoints ?? new List<string>()),
                    tag.RestrictAccessByCalendar, tag.MailAddresses, tag.SendAfterTransaction, tag.SendMonthly,
                    tag.Priority, tag.MinCurrent.ToString(CultureInfo.InvariantCulture), tag.MaxCurrent.ToString(CultureInfo.InvariantCulture), tag.PvOnly);
                lines.Add(withGuid ? line + ";" + tag.guid : line);
            }
            return lines;
        }

        /// <summary>
        /// Reads users from CSV lines as GetCsvLines writes them (a header line is skipped). A user
        /// keeps the GUID of its line, else the one guidLookUp has for its name (not for an import
        /// of old runtime data), else gets a new one. Lines that cannot be read are given back in
        /// corruptEntries; true when there were none.
        /// </summary>
        public static bool ImportCsvLines(string[] lines, out Dictionary<string, IdTagData> idTags, out List<string> corruptEntries, bool oldRuntimeDataImport, Dictionary<string, Guid> guidLookUp)
        {
            idTags = new Dictionary<string, IdTagData>();
            corruptEntries = new List<string>();
            foreach (string line in lines ?? new string[0])
            {
                if (string.IsNullOrWhiteSpace(line) || line.StartsWith("IdTag;"))
                {
                    continue;
                }
                string[] parts = line.Split(';');
                IdTagData tag = new IdTagData();
                DateTime expiration;
                bool restrictCp, restrictCal, sendAfter, sendMonthly, pvOnly;
                int priority;
                double min, max;
                if (parts.Length < 13 || parts[0].Length == 0
                    || (parts[2].Length > 0 && !DateTime.TryParse(parts[2], CultureInfo.InvariantCulture, DateTimeStyles.None, out expiration))
                    || !bool.TryParse(parts[3], out restrictCp) || !bool.TryParse(parts[5], out restrictCal)
                    || !bool.TryParse(parts[7], out sendAfter) || !bool.TryParse(parts[8], out sendMonthly)
                    || !int.TryParse(parts[9], out priority)
                    || !double.TryParse(parts[10], NumberStyles.Float, CultureInfo.InvariantCulture, out min)
                    || !double.TryParse(parts[11], NumberStyles.Float, CultureInfo.InvariantCulture, out max)
                    || !bool.TryParse(parts[12], out pvOnly) || idTags.ContainsKey(parts[0]))
                {
                    corruptEntries.Add(line);
                    continue;
                }
                tag.IdTag = parts[0];
                tag.Name = parts[1];
                tag.ExpirationDate = parts[2].Length > 0 ? DateTime.Parse(parts[2], CultureInfo.InvariantCulture) : (DateTime?)null;
                tag.RestrictAccessToSpecificChargingPoints = restrictCp;
                tag.AllowedChargingPoints = parts[4].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                tag.RestrictAccessByCalendar = restrictCal;
                tag.MailAddresses = parts[6];
                tag.SendAfterTransaction = sendAfter;
                tag.SendMonthly = sendMonthly;
                tag.Priority = priority;
                tag.MinCurrent = min;
                tag.MaxCurrent = max;
                tag.PvOnly = pvOnly;
                Guid guid;
                if (parts.Length > 13 && Guid.TryParse(parts[13], out guid))
                {
                    tag.guid = guid;
                }
                else if (!oldRuntimeDataImport && guidLookUp != null && guidLookUp.TryGetValue(tag.Name, out guid))
                {
                    tag.guid = guid;
                }
                idTags.Add(tag.IdTag, tag);
            }
            return corruptEntries.Count == 0;
        }

        #endregion CSV
    }
}
